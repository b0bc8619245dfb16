using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BelreRia;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The picture window's document side: Save, Save As, Undo and Redo, the clipboard and the zoom.
	/// The test picture is 40x30, red on its left half and blue on its right.
	/// </summary>
	public class DocumentTests
	{
		static readonly Color Red = Color.FromArgb(200, 40, 40);
		static readonly Color Blue = Color.FromArgb(30, 90, 220);

		[Theory]
		[InlineData("bmp")]
		[InlineData("jpg")]
		[InlineData("gif")]
		[InlineData("tif")]
		[InlineData("png")]
		public void SaveAsWritesTheChosenFormat(string strExt)
		{
			MainForm frmMain;
			ChildForm chForm = TestApp.StartWithPicture(out frmMain);
			// A fresh name per run, so a file left by an earlier run or another format is never
			// read back.
			string strFile = Path.Combine(TestApp.Dir, "saved" + Guid.NewGuid().ToString("N") + "." + strExt);
			// Answers are registered before the click, since the click returns only after the
			// modal dialog closes.
			TestApp.Answer(frm => frm.Text == "Save As" && frm.Controls.Count > 0, frm => AnswerSaveDialog(frm, strFile));
			// Saving as GIF opens GifOptionsDialog as well. button1 accepts it, and button2
			// cancels it, as GifOptionsCancelWritesNothing shows.
			if (strExt == "gif")
				TestApp.Answer<GifOptionsDialog>(dlg => TestApp.Field<Button>(dlg, "button1").PerformClick());
			TestApp.Click(frmMain, "File", "Save As");
			using (Bitmap bmp = new Bitmap(strFile))
			{
				// The two arrays are in the same order, so the extension's index picks its format.
				Assert.Equal(new ImageFormat[] { ImageFormat.Bmp, ImageFormat.Jpeg, ImageFormat.Gif, ImageFormat.Tiff, ImageFormat.Png }
					[Array.IndexOf(new[] { "bmp", "jpg", "gif", "tif", "png" }, strExt)], bmp.RawFormat);
				// Sampled well away from the red/blue edge at x 20, where JPEG blends the colours.
				// The loose tolerance covers JPEG's loss.
				AssertNear(Red, bmp.GetPixel(5, 5));
				AssertNear(Blue, bmp.GetPixel(35, 25));
			}
			Assert.Equal(strFile, chForm.FullName);
			Assert.False(chForm.Modified);
			TestApp.Close(frmMain);
		}

		[Fact]
		public void SaveWritesTheEditedPictureInPlaceInItsFormat()
		{
			// A TIFF comes with property items, which Save writes back where it can.
			MainForm frmMain = TestApp.Start();
			string strFile = TestApp.WritePicture("inplace.tif", 40, 30, (x, y) => x < 20 ? Red : Blue, ImageFormat.Tiff);
			ChildForm chForm = TestApp.Open(frmMain, strFile);
			Assert.NotEmpty(chForm.MetaItems);
			TestApp.Click(frmMain, "Colors", "Invert Image");
			Assert.True(chForm.Modified);
			TestApp.Click(frmMain, "File", "Save");
			Assert.False(chForm.Modified);
			using (Bitmap bmp = new Bitmap(strFile))
			{
				Assert.Equal(ImageFormat.Tiff, bmp.RawFormat);
				// TIFF is lossless, so the inverted 55,215,215 must come back exactly.
				Assert.Equal(Color.FromArgb(255 - Red.R, 255 - Red.G, 255 - Red.B).ToArgb(), bmp.GetPixel(0, 0).ToArgb());
			}
			TestApp.Close(frmMain);
		}

		[Fact]
		public void GifOptionsCancelWritesNothing()
		{
			MainForm frmMain;
			ChildForm chForm = TestApp.StartWithPicture(out frmMain);
			TestApp.Answer<GifOptionsDialog>(dlg => TestApp.Field<Button>(dlg, "button2").PerformClick());
			// SaveImage returns false when the GIF options are cancelled, and no file is created.
			Assert.False(chForm.SaveImage(Path.Combine(TestApp.Dir, "cancelled.gif")));
			Assert.False(File.Exists(Path.Combine(TestApp.Dir, "cancelled.gif")));
			TestApp.Close(frmMain);
		}

		[Fact]
		public void UndoAndRedoNameTheOperationOnTheEditMenu()
		{
			MainForm frmMain;
			ChildForm chForm = TestApp.StartWithPicture(out frmMain);
			Color clrInverted = Color.FromArgb(255 - Red.R, 255 - Red.G, 255 - Red.B);
			TestApp.Click(frmMain, "Colors", "Invert Image");
			Assert.Equal(clrInverted.ToArgb(), chForm.Bitmap.GetPixel(0, 0).ToArgb());
			MenuItem miEdit = TestApp.Find(frmMain.Menu, "Edit");
			Popup(miEdit);
			Assert.Equal("Undo Invert", miEdit.MenuItems[0].Text);
			// With nothing undone yet, Redo is disabled.
			Assert.False(miEdit.MenuItems[1].Enabled);
			miEdit.MenuItems[0].PerformClick();
			Assert.Equal(Red.ToArgb(), chForm.Bitmap.GetPixel(0, 0).ToArgb());
			Popup(miEdit);
			Assert.Equal("Redo Invert", miEdit.MenuItems[1].Text);
			Assert.False(miEdit.MenuItems[0].Enabled);
			miEdit.MenuItems[1].PerformClick();
			Assert.Equal(clrInverted.ToArgb(), chForm.Bitmap.GetPixel(0, 0).ToArgb());
			TestApp.Close(frmMain);
		}

		[Fact]
		public void CopyAndPasteOpenANewUntitledWindowWithTheSamePixels()
		{
			MainForm frmMain;
			ChildForm chForm = TestApp.StartWithPicture(out frmMain);
			TestApp.Click(frmMain, "Edit", "Copy");
			TestApp.Click(frmMain, "Edit", "Paste");
			// Paste opens the picture in a new child window, which becomes the active one.
			ChildForm chPasted = (ChildForm)frmMain.ActiveMdiChild;
			Assert.NotSame(chForm, chPasted);
			Assert.Equal("Untitled", chPasted.FullName);
			Assert.True(chPasted.Modified);
			Assert.Equal(chForm.Bitmap.Size, chPasted.Bitmap.Size);
			Assert.Equal(Red.ToArgb(), chPasted.Bitmap.GetPixel(5, 5).ToArgb());
			Assert.Equal(Blue.ToArgb(), chPasted.Bitmap.GetPixel(35, 25).ToArgb());
			// An untitled picture has no file to save to, so Save asks for a name.
			bool bAsked = false;
			TestApp.Answer(frm => frm.Text == "Save As" && frm.Controls.Count > 0, frm => { bAsked = true; frm.Close(); });
			TestApp.Click(frmMain, "File", "Save");
			Assert.True(bAsked);
			Assert.True(chPasted.Modified);
			TestApp.Close(frmMain);
		}

		[Fact]
		public void CopyOfASelectionTakesTheSelectedPart()
		{
			MainForm frmMain;
			ChildForm chForm = TestApp.StartWithPicture(out frmMain);
			chForm.ImageSelection = new Selection(chForm, SelectionType.Rect);
			// Columns 15..24 and rows 5..12, so pasted column 4 is source column 19, the last red
			// one, and column 5 is source column 20, the first blue one.
			chForm.ImageSelection.SelectionRect = new Rectangle(15, 5, 10, 8);
			TestApp.Click(frmMain, "Edit", "Copy");
			TestApp.Click(frmMain, "Edit", "Paste");
			Bitmap bmp = ((ChildForm)frmMain.ActiveMdiChild).Bitmap;
			Assert.Equal(new Size(10, 8), bmp.Size);
			Assert.Equal(Red.ToArgb(), bmp.GetPixel(4, 7).ToArgb());
			Assert.Equal(Blue.ToArgb(), bmp.GetPixel(5, 0).ToArgb());
			TestApp.Close(frmMain);
		}

		[Fact]
		public void ZoomSetsTheScrollSize()
		{
			MainForm frmMain;
			ChildForm chForm = TestApp.StartWithPicture(out frmMain);
			TestApp.Click(frmMain, "View", "Zoom In", "3:1");
			// 40x30 at 3:1 gives 120x90. The 1:2 below gives 20x15, not 60x45, so each zoom is
			// taken from the picture size rather than from the previous zoom.
			Assert.Equal(new Size(120, 90), chForm.AutoScrollMinSize);
			TestApp.Click(frmMain, "View", "Zoom Out", "1:2");
			Assert.Equal(new Size(20, 15), chForm.AutoScrollMinSize);
			TestApp.Close(frmMain);
		}

		static void AssertNear(Color clrExpected, Color clr)
		{
			Assert.True(Math.Abs(clrExpected.R - clr.R) <= 12 && Math.Abs(clrExpected.G - clr.G) <= 12 && Math.Abs(clrExpected.B - clr.B) <= 12,
				clrExpected + " expected, " + clr + " read");
		}

		static void Popup(MenuItem mi)
		{
			// OnPopup is protected, so it is invoked by reflection to make the Edit menu refresh
			// its Undo and Redo items without being opened.
			typeof(MenuItem).GetMethod("OnPopup", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(mi, new object[] { EventArgs.Empty });
		}

		/// <summary>
		/// Types the file name into Mono's file dialog and presses its Save button.
		/// </summary>
		static void AnswerSaveDialog(Form frm, string strFile)
		{
			// The editable combo box is the file name field.
			All(frm).OfType<ComboBox>().First(cb => cb.DropDownStyle == ComboBoxStyle.DropDown).Text = strFile;
			All(frm).OfType<Button>().First(btn => btn.Text.Replace("&", "") == "Save").PerformClick();
		}

		static System.Collections.Generic.IEnumerable<Control> All(Control ctl)
		{
			// Lists every control below ctl, each one followed by its own descendants.
			return ctl.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));
		}
	}
}
