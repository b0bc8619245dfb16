using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Reflection;
using System.Windows.Forms;
using BelreRia;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The tool palette's instruments on a picture: a palette button is pressed as ToolBar delivers
	/// it (a toggle flips Pushed, then ButtonClick), the mouse is sent to the child's handlers.
	/// The picture is 40x30, red left of x=20, blue from x=20.
	/// </summary>
	public class InstrumentTests
	{
		static readonly Color Red = Color.FromArgb(200, 40, 40), Blue = Color.FromArgb(30, 90, 220);
		const BindingFlags Any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;

		static void Press(MainForm frmMain, string strToolTip)
		{
			// The palette's toolbar lives on toolForm, not on the main window.
			ToolBar toolBar = TestApp.Field<ToolBar>(frmMain.toolForm, "toolBar");
			foreach (ToolBarButton button in toolBar.Buttons)
			{
				if (button.ToolTipText != strToolTip)
					continue;
				// A toggle's Pushed is flipped before the handler runs, as a real click would do,
				// because the handler may read it.
				if (button.Style == ToolBarButtonStyle.ToggleButton)
					button.Pushed = !button.Pushed;
				typeof(ToolForm).GetMethod("toolBar_ButtonClick", Any).Invoke(frmMain.toolForm, new object[] { toolBar, new ToolBarButtonClickEventArgs(button) });
				Application.DoEvents();
				return;
			}
			// Fails when no button has this tooltip, so a renamed button can't make a test pass
			// silently.
			Assert.True(false, "no palette button " + strToolTip);
		}

		/// <summary>
		/// Left button down at the first point, moves through the others, up at the last.
		/// </summary>
		static void Drag(ChildForm child, params int[] xy)
		{
			// xy holds x, y pairs. A single pair is a click: down, then up at the same point.
			for (int i = 0; i < xy.Length; i += 2)
			{
				string strEvent = i == 0 ? "OnMouseDown" : "OnMouseMove";
				typeof(Control).GetMethod(strEvent, Any).Invoke(child, new object[] { new MouseEventArgs(MouseButtons.Left, 1, xy[i], xy[i + 1], 0) });
			}
			typeof(Control).GetMethod("OnMouseUp", Any).Invoke(child, new object[] { new MouseEventArgs(MouseButtons.Left, 1, xy[xy.Length - 2], xy[xy.Length - 1], 0) });
			Application.DoEvents();
		}

		static Color Inverse(Color c)
		{
			return Color.FromArgb(255 - c.R, 255 - c.G, 255 - c.B);
		}

		static void AssertPixel(Color expected, ChildForm child, int x, int y)
		{
			// Only RGB is compared; the alpha byte is masked off.
			Assert.Equal(expected.ToArgb() & 0xFFFFFF, child.Bitmap.GetPixel(x, y).ToArgb() & 0xFFFFFF);
		}

		[Fact]
		public void RectangleSelectionLimitsAnImageCommand()
		{
			MainForm frmMain;
			ChildForm child = TestApp.StartWithPicture(out frmMain);
			Press(frmMain, "Rectangular Selection");
			// A drag from (5, 5) to (15, 20) gives a width of 10 and a height of 15. The far edges
			// are exclusive, so (14, 19) is inside while (15, 10) and (10, 20) are outside.
			Drag(child, 5, 5, 10, 10, 15, 20);
			Assert.Equal(new Rectangle(5, 5, 10, 15), child.ImageSelection.SelectionRect);
			Assert.True(child.SelectionAnimateTimer.Enabled);

			TestApp.Click(frmMain, "Colors", "Invert Image");
			AssertPixel(Inverse(Red), child, 5, 5);
			AssertPixel(Inverse(Red), child, 14, 19);
			AssertPixel(Red, child, 15, 10);
			AssertPixel(Red, child, 10, 20);
			AssertPixel(Red, child, 4, 4);
			TestApp.Close(frmMain);
		}

		[Fact]
		public void FreeHandSelectionLimitsAnImageCommandToItsOutline()
		{
			MainForm frmMain;
			ChildForm child = TestApp.StartWithPicture(out frmMain);
			Press(frmMain, "Freehand Selection");
			// The outline is the triangle (2,2), (18,2), (2,18). (5, 5) is inside it; (15, 15)
			// lies past the long side, where x + y = 20.
			Drag(child, 2, 2, 18, 2, 2, 18);
			Assert.True(child.ImageSelection.HasSelection);

			TestApp.Click(frmMain, "Colors", "Invert Image");
			AssertPixel(Inverse(Red), child, 5, 5);
			AssertPixel(Red, child, 15, 15);
			AssertPixel(Red, child, 1, 1);
			AssertPixel(Blue, child, 30, 5);
			TestApp.Close(frmMain);
		}

		[Fact]
		public void SelectionOfNoAreaChangesNothingAndClickWithTheFreeHandToolSelectsNothing()
		{
			MainForm frmMain;
			ChildForm child = TestApp.StartWithPicture(out frmMain);
			Press(frmMain, "Rectangular Selection");
			// A drag along a line still counts as a selection, but one of no area. Invert and Crop
			// must leave the picture as it is.
			Drag(child, 5, 5, 15, 5);
			Assert.True(child.ImageSelection.HasSelection);
			TestApp.Click(frmMain, "Colors", "Invert Image");
			AssertPixel(Red, child, 5, 5);
			AssertPixel(Red, child, 14, 5);
			AssertPixel(Blue, child, 30, 5);
			TestApp.Click(frmMain, "Image", "Crop");
			Press(frmMain, "Crop");
			Assert.Equal(new Size(40, 30), child.Bitmap.Size);
			TestApp.Click(frmMain, "Edit", "Copy");

			// A click with the free-hand tool leaves no selection: the command takes the whole picture.
			Press(frmMain, "Freehand Selection");
			Drag(child, 10, 10);
			Assert.False(child.ImageSelection.HasSelection);
			TestApp.Click(frmMain, "Colors", "Invert Image");
			AssertPixel(Inverse(Blue), child, 30, 5);
			// The second Invert also covers the whole picture, so it brings red back at (5, 5).
			TestApp.Click(frmMain, "Colors", "Invert Image");
			AssertPixel(Red, child, 5, 5);
			TestApp.Close(frmMain);
		}

		[Fact]
		public void CropKeepsTheSelectedPart()
		{
			MainForm frmMain;
			ChildForm child = TestApp.StartWithPicture(out frmMain);
			Press(frmMain, "Rectangular Selection");
			// The crop takes x 15..24: five red columns, then blue from column 5 of the result.
			Drag(child, 15, 5, 25, 20);
			Press(frmMain, "Crop");
			Assert.Equal(new Size(10, 15), child.Bitmap.Size);
			AssertPixel(Red, child, 4, 0);
			AssertPixel(Blue, child, 5, 14);
			Assert.Equal("Crop", child.GetOperationName(true));
			Assert.False(child.ImageSelection.HasSelection);
			TestApp.Close(frmMain);
		}

		[Fact]
		public void ZoomInByClickAndOutByButton()
		{
			MainForm frmMain;
			ChildForm child = TestApp.StartWithPicture(out frmMain);
			Press(frmMain, "ZoomIn");
			Drag(child, 10, 10);
			Assert.Equal(2f, child.ZoomFactor);
			Press(frmMain, "ZoomOut");
			Assert.Equal(1f, child.ZoomFactor);
			Press(frmMain, "ZoomOut");
			Assert.Equal(0.5f, child.ZoomFactor);
			TestApp.Close(frmMain);
		}

		[Fact]
		public void LensMagnifiesByTheLensFactor()
		{
			MainForm frmMain;
			ChildForm child = TestApp.StartWithPicture(out frmMain);
			Press(frmMain, "Lens");
			Assert.Same(frmMain.LensMenu, child.ContextMenu);
			frmMain.LensFactor = 2;
			// The lens is drawn around the last mouse-down point, so the click comes before the
			// paint.
			typeof(Control).GetMethod("OnMouseDown", Any).Invoke(child, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 10, 15, 0) });

			// Under a lens at x=10 twice as big, the red/blue edge of x=20 moves to x=30.
			using (Bitmap bmp = new Bitmap(60, 40))
			{
				using (Graphics g = Graphics.FromImage(bmp))
					typeof(ChildForm).GetMethod("PaintInstruments", Any).Invoke(child, new object[] { g });
				// The pixels 2 px either side of x = 30: 10 + (20 - 10) * 2 = 30.
				Assert.Equal(Red.ToArgb(), bmp.GetPixel(28, 15).ToArgb());
				Assert.Equal(Blue.ToArgb(), bmp.GetPixel(32, 15).ToArgb());
			}
			TestApp.Close(frmMain);
		}

		[Fact]
		public void FillPaintsTheClickedAreaWithTheForeColour()
		{
			MainForm frmMain;
			ChildForm child = TestApp.StartWithPicture(out frmMain);
			Press(frmMain, "FloodFill");
			frmMain.toolForm.UserForeColor = Color.Lime;
			Drag(child, 5, 5);
			AssertPixel(Color.Lime, child, 0, 0);
			// The fill reaches the whole red half, down to (19, 29), and stops at the blue at x =
			// 20.
			AssertPixel(Color.Lime, child, 19, 29);
			AssertPixel(Blue, child, 20, 0);
			Assert.True(child.Modified);
			Assert.Equal("Fill", child.GetOperationName(true));
			TestApp.Close(frmMain);
		}

		[Fact]
		public void FillOutsideTheSelectionChangesNothing()
		{
			MainForm frmMain;
			ChildForm child = TestApp.StartWithPicture(out frmMain);
			Press(frmMain, "Rectangular Selection");
			Drag(child, 0, 0, 10, 10);
			Press(frmMain, "FloodFill");
			// The click is outside the (0, 0, 10, 10) selection, so nothing is filled and no
			// operation is recorded.
			Drag(child, 15, 15);
			AssertPixel(Red, child, 15, 15);
			Assert.Null(child.GetOperationName(true));
			Drag(child, 5, 5);
			AssertPixel(frmMain.toolForm.UserForeColor, child, 9, 9);
			AssertPixel(frmMain.toolForm.UserForeColor, child, 0, 0);
			// (10, 10) is just past the selection's exclusive edge.
			AssertPixel(Red, child, 10, 10);
			TestApp.Close(frmMain);
		}

		[Fact]
		public void ColorReplaceTakesTheClickedPixel()
		{
			MainForm frmMain = TestApp.Start();
			// Black rows above y=10, red from there: a click on row 10 must replace red, not black.
			ChildForm child = TestApp.Open(frmMain, TestApp.WritePicture("rows.bmp", 20, 20, (x, y) => y < 10 ? Color.Black : Red, ImageFormat.Bmp));
			Press(frmMain, "Color Replacer");
			frmMain.toolForm.UserForeColor = Color.Lime;
			Drag(child, 5, 10);
			AssertPixel(Color.Lime, child, 5, 19);
			AssertPixel(Color.Black, child, 5, 9);
			TestApp.Close(frmMain);
		}

		[Fact]
		public void DropperTakesThePicturesColour()
		{
			MainForm frmMain;
			ChildForm child = TestApp.StartWithPicture(out frmMain);
			Press(frmMain, "Dropper");
			Drag(child, 30, 5);
			Assert.Equal(Blue.ToArgb(), frmMain.toolForm.UserForeColor.ToArgb());
			TestApp.Close(frmMain);
		}

		[Fact]
		public void BrushPaintsWithTheForeColour()
		{
			MainForm frmMain;
			ChildForm child = TestApp.StartWithPicture(out frmMain);
			Press(frmMain, "Brush");
			frmMain.toolForm.UserForeColor = Color.Lime;
			Drag(child, 5, 15, 30, 15);
			AssertPixel(Color.Lime, child, 10, 15);
			AssertPixel(Color.Lime, child, 25, 15);
			AssertPixel(Red, child, 10, 5);
			Assert.Equal("Brush", child.GetOperationName(true));
			TestApp.Close(frmMain);
		}

		static int CountOf(Bitmap bmp, Color c)
		{
			int n = 0;
			for (int y = 0; y < bmp.Height; y++)
				for (int x = 0; x < bmp.Width; x++)
					if (bmp.GetPixel(x, y).ToArgb() == c.ToArgb())
						n++;
			return n;
		}

		/// <summary>
		/// Clicks the picture at (10,8) with the Text or Date instrument; the dialog gets its text,
		/// the position (X typed 30, or Last used), is previewed (the picture stays as it was) and
		/// then answered OK. Returns the top-left of what was written.
		/// </summary>
		static Point WriteWith<T>(string strToolTip, bool bLastUsed) where T : Form
		{
			MainForm frmMain = TestApp.Start();
			ChildForm child = TestApp.Open(frmMain, TestApp.WritePicture("white" + strToolTip.Length + ".bmp", 160, 60, (x, y) => Color.White, ImageFormat.Bmp));
			Press(frmMain, strToolTip);
			int nPreviewed = -1;
			TestApp.Answer<T>(frm =>
			{
				TestApp.Field<TextBox>(frm, "tbDate").Text = "12/31/2024";
				TestApp.Field<RadioButton>(frm, "rbBlack").Checked = true;
				if (bLastUsed)
					TestApp.Field<RadioButton>(frm, "rbLastUsed").Checked = true;
				else
					TestApp.Field<NumericUpDown>(frm, "tbX1").Text = "30";
				TestApp.Field<Button>(frm, "btnPreview").PerformClick();
				// Preview must leave all 160 * 60 = 9600 pixels white.
				nPreviewed = CountOf(child.Bitmap, Color.White);
				TestApp.Field<Button>(frm, "btnOK").PerformClick();
			});
			Drag(child, 10, 8);
			Assert.Equal(160 * 60, nPreviewed);
			// This starts past the picture, so that the minimum X and minimum Y of all ink form
			// the top-left corner. With no ink, the asserts on the range fail.
			Point ptInk = new Point(160, 60);
			for (int y = 0; y < 60; y++)
				for (int x = 0; x < 160; x++)
					if (child.Bitmap.GetPixel(x, y).ToArgb() != Color.White.ToArgb())
						ptInk = new Point(Math.Min(ptInk.X, x), Math.Min(ptInk.Y, y));
			TestApp.Close(frmMain);
			return ptInk;
		}

		/// <summary>
		/// Written from the X typed, then from the position that OK stored.
		/// </summary>
		static void AssertWrittenAtTheChosenPosition<T>(string strToolTip) where T : Form
		{
			// The typed run goes first. Its OK stores the position that the Last used run, started
			// in a new window, reads back.
			foreach (bool bLastUsed in new bool[] { false, true })
			{
				Point ptInk = WriteWith<T>(strToolTip, bLastUsed);
				// Y comes from the click at y = 8 and X from the 30 typed. The ranges leave room
				// for glyph bearing.
				Assert.InRange(ptInk.X, 30, 34);
				Assert.InRange(ptInk.Y, 8, 14);
			}
		}

		[Fact]
		public void TextIsWrittenAtTheChosenPosition()
		{
			AssertWrittenAtTheChosenPosition<TextForm>("Insert text");
		}

		[Fact]
		public void DateIsWrittenAtTheChosenPosition()
		{
			AssertWrittenAtTheChosenPosition<FormDate>("Insert date");
		}
	}
}
