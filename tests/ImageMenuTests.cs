/*
 * Runs Image and Colors menu commands of MainForm on pictures written for each test. It compares
 * every pixel before and after the command, then checks that Edit, Undo brings the original back
 * exactly. Pixels copies a bitmap into an opaque Color array, Same compares two such arrays, and
 * Undo combines the undo click with that comparison. Dialog commands are answered through
 * TestApp.Answer, registered before the click that opens the dialog. Each test closes MainForm in
 * a finally block, so the window is closed even when an assertion fails.
 */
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
	/// The Image menu (and the Colors commands without a dialog) through MainForm's menus.
	/// </summary>
	public class ImageMenuTests
	{
		/// <summary>
		/// Colour of the square. MedianCustomRemovesTheDot expects the square's middle to keep it
		/// after filtering.
		/// </summary>
		static readonly Color clrRect = Color.FromArgb(150, 60, 200);

		/// <summary>
		/// Opens a 40x30 black picture with a purple square (20..34, 10..24) and a dark gray dot at (8, 8).
		/// </summary>
		static ChildForm OpenTestPicture(MainForm frmMain)
		{
			// A new GUID in the name gives each call its own file. The square covers x < 35 and y
			// < 25 from (20, 10), and every other pixel except the dot is black.
			string strFile = TestApp.WritePicture("img" + Guid.NewGuid().ToString("N") + ".bmp", 40, 30, (x, y) =>
				x >= 20 && x < 35 && y >= 10 && y < 25 ? clrRect : x == 8 && y == 8 ? Color.FromArgb(12, 12, 12) : Color.Black, ImageFormat.Bmp);
			return TestApp.Open(frmMain, strFile);
		}

		static Color[,] Pixels(Bitmap bmp)
		{
			// Indexed [x, y]. Each pixel is forced opaque by OR-ing 0xFF000000 and rebuilt with
			// FromArgb, so alpha differences do not count and Color equality compares plain ARGB
			// values only.
			Color[,] arPixels = new Color[bmp.Width, bmp.Height];
			for (int y = 0; y < bmp.Height; y++)
				for (int x = 0; x < bmp.Width; x++)
					arPixels[x, y] = Color.FromArgb(bmp.GetPixel(x, y).ToArgb() | unchecked((int)0xFF000000));
			return arPixels;
		}

		static bool Same(Color[,] ar1, Color[,] ar2)
		{
			// Arrays of different sizes count as different, which catches a rotate or resize that
			// was not undone.
			if (ar1.GetLength(0) != ar2.GetLength(0) || ar1.GetLength(1) != ar2.GetLength(1))
				return false;
			for (int y = 0; y < ar1.GetLength(1); y++)
				for (int x = 0; x < ar1.GetLength(0); x++)
					if (ar1[x, y] != ar2[x, y])
						return false;
			return true;
		}

		/// <summary>
		/// Undoes the last command and fails unless every pixel, and the size, equal the snapshot
		/// taken before it.
		/// </summary>
		static void Undo(MainForm frmMain, ChildForm child, Color[,] arOriginal)
		{
			TestApp.Click(frmMain, "Edit", "Undo");
			Assert.True(Same(arOriginal, Pixels(child.Bitmap)), "Undo did not restore the picture");
		}

		/// <summary>
		/// bFlatKept says whether pixel (3, 25), in black away from the square and the dot, must
		/// keep its value; rows passing false skip that check.
		/// </summary>
		[Theory]
		[InlineData("Image/Blur/Smooth", true)]
		[InlineData("Image/Blur/Blur", true)]
		[InlineData("Image/Blur/Blur More", true)]
		[InlineData("Image/Blur/Gausian Blur", true)]
		[InlineData("Image/Sharpen/Sharpen", true)]
		[InlineData("Image/Sharpen/Sharpen More", true)]
		[InlineData("Image/Edge Detection/Directional/Edge Horizontal", true)]
		[InlineData("Image/Edge Detection/Directional/Edge Vertical", true)]
		[InlineData("Image/Edge Detection/Directional/Find All", true)]
		[InlineData("Image/Edge Detection/Prewitt", true)]
		[InlineData("Image/Edge Detection/Sobel", true)]
		[InlineData("Image/Edge Detection/Kirsh", true)]
		[InlineData("Image/Edge Detection/Edge Enhance", true)]
		[InlineData("Image/Edge Detection/Emboss Laplacian", false)]
		[InlineData("Image/Median/Median Cut", true)]
		[InlineData("Image/Median/Median Horizontal", true)]
		[InlineData("Image/Median/Median Vertical", true)]
		[InlineData("Image/Auto/Purple Fringing", true)]
		[InlineData("Image/Auto/Levels", true)]
		[InlineData("Image/Auto/Noise Reduction", true)]
		[InlineData("Colors/Gray Scale", true)]
		[InlineData("Colors/Invert Image", false)]
		[InlineData("Colors/Histogram/Equalization", false)]
		[InlineData("Colors/Histogram/Stretch", true)]
		public void CommandChangesThePictureAndUndoRestoresIt(string strPath, bool bFlatKept)
		{
			MainForm frmMain = TestApp.Start();
			try
			{
				ChildForm child = OpenTestPicture(frmMain);
				Color[,] arOriginal = Pixels(child.Bitmap);

				// The path splits into menu captions, so "Image/Blur/Smooth" becomes Image, Blur,
				// Smooth.
				TestApp.Click(frmMain, strPath.Split('/'));

				Color[,] arResult = Pixels(child.Bitmap);
				// Every command must change at least one pixel of this picture.
				Assert.False(Same(arOriginal, arResult), "nothing changed");
				if (bFlatKept)
					Assert.Equal(arOriginal[3, 25], arResult[3, 25]);
				Undo(frmMain, child, arOriginal);
			}
			finally
			{
				TestApp.Close(frmMain);
			}
		}

		/// <summary>
		/// Prewitt, Sobel and Kirsh light every side of the square and keep the flat areas dark, on the
		/// whole picture and inside a selection round the square, which keeps the dot outside it.
		/// </summary>
		[Theory]
		[InlineData("Prewitt")]
		[InlineData("Sobel")]
		[InlineData("Kirsh")]
		public void EdgeDetectorsLightEverySide(string strItem)
		{
			MainForm frmMain = TestApp.Start();
			try
			{
				ChildForm child = OpenTestPicture(frmMain);
				Color[,] arOriginal = Pixels(child.Bitmap);
				// The first pass runs on the whole picture. The second runs after undoing it,
				// inside the rectangle x 15 to 39, y 5 to 29, which holds the square but not the
				// dot at (8, 8).
				foreach (bool bSelection in new bool[] { false, true })
				{
					if (bSelection)
					{
						Undo(frmMain, child, arOriginal);
						// The selection is set on the child directly; the filter is then expected
						// to work only inside SelectionRect.
						child.ImageSelection = new Selection(child, SelectionType.Rect);
						child.ImageSelection.SelectionRect = new Rectangle(15, 5, 25, 25);
					}
					TestApp.Click(frmMain, "Image", "Edge Detection", strItem);
					// the middle of the top, bottom, left and right side
					foreach (Point pt in new Point[] { new Point(27, 10), new Point(27, 24), new Point(20, 17), new Point(34, 17) })
						Assert.True(child.Bitmap.GetPixel(pt.X, pt.Y).R == 255, "dark side at " + pt);
					// (27, 17) is in the flat middle of the square and (17, 7) is flat black
					// inside the selection; both must come out pure black.
					Assert.Equal(Color.Black.ToArgb(), child.Bitmap.GetPixel(27, 17).ToArgb());
					Assert.Equal(Color.Black.ToArgb(), child.Bitmap.GetPixel(17, 7).ToArgb());
				}
				// Undo restored the dot before the second pass, and it lies outside the selection,
				// so it must keep its gray 12.
				Assert.Equal(Color.FromArgb(12, 12, 12).ToArgb(), child.Bitmap.GetPixel(8, 8).ToArgb());
			}
			finally
			{
				TestApp.Close(frmMain);
			}
		}

		[Fact]
		public void PurpleFringingTakesTheColourOfPurpleOnly()
		{
			MainForm frmMain = TestApp.Start();
			try
			{
				// The left half has the square's purple and the right half is blue. Only the
				// purple should turn gray (R = G = B), and the blue must not change at all.
				ChildForm child = TestApp.Open(frmMain, TestApp.WritePicture("purple.bmp", 40, 30,
					(x, y) => x < 20 ? Color.FromArgb(150, 60, 200) : Color.FromArgb(30, 90, 220), ImageFormat.Bmp));
				TestApp.Click(frmMain, "Image", "Auto", "Purple Fringing");
				Color clrPurple = child.Bitmap.GetPixel(5, 5), clrBlue = child.Bitmap.GetPixel(30, 5);
				Assert.True(clrPurple.R == clrPurple.G && clrPurple.G == clrPurple.B, "purple kept its colour: " + clrPurple);
				Assert.Equal(Color.FromArgb(30, 90, 220).ToArgb(), clrBlue.ToArgb());
			}
			finally
			{
				TestApp.Close(frmMain);
			}
		}

		[Fact]
		public void FlipRotateAndUndo()
		{
			MainForm frmMain = TestApp.Start();
			try
			{
				ChildForm child = TestApp.Open(frmMain, TestApp.WritePicture("mark.bmp", 40, 30,
					(x, y) => x == 0 && y == 0 ? Color.White : Color.Black, ImageFormat.Bmp));
				Color[,] arOriginal = Pixels(child.Bitmap);

				// Horizontal moves the pixel to (39, 0), then Vertical below moves it to (39, 29).
				TestApp.Click(frmMain, "Image", "Flip", "Horizontal");
				Assert.Equal(Color.White.ToArgb(), child.Bitmap.GetPixel(39, 0).ToArgb());
				TestApp.Click(frmMain, "Image", "Flip", "Vertical");
				Assert.Equal(Color.White.ToArgb(), child.Bitmap.GetPixel(39, 29).ToArgb());
				// This Undo reverts the vertical flip; the Undo helper then reverts the horizontal
				// one and checks that the original is back.
				TestApp.Click(frmMain, "Edit", "Undo");
				Undo(frmMain, child, arOriginal);

				// Rotate Right turns clockwise: the top left corner goes to the top right.
				ClickToolBar(frmMain, "toolBarRotateButton");
				// Rotating swaps width and height, turning 40x30 into 30x40.
				Assert.Equal(new Size(30, 40), child.Bitmap.Size);
				Assert.Equal(Color.White.ToArgb(), child.Bitmap.GetPixel(29, 0).ToArgb());
				// Rotate left after rotate right must give back the original without an undo.
				ClickToolBar(frmMain, "toolBarRotateLeftButton");
				Assert.True(Same(arOriginal, Pixels(child.Bitmap)));

				// Rotate by the dialog's angle, -90: counter-clockwise, to the bottom left.
				TestApp.Answer<FormContrast>(dlg => { dlg.LevelValue = -90; dlg.DialogResult = DialogResult.OK; });
				TestApp.Click(frmMain, "Image", "Rotate");
				Assert.Equal(new Size(30, 40), child.Bitmap.Size);
				Assert.Equal(Color.White.ToArgb(), child.Bitmap.GetPixel(0, 39).ToArgb());
				Undo(frmMain, child, arOriginal);
			}
			finally
			{
				TestApp.Close(frmMain);
			}
		}

		/// <summary>
		/// Calls MainForm's private toolbar click handler by reflection, with the button's parent
		/// toolbar as sender as a real click would. DoEvents then lets pending window messages run
		/// before the picture is read.
		/// </summary>
		static void ClickToolBar(MainForm frmMain, string strButton)
		{
			ToolBarButton button = TestApp.Field<ToolBarButton>(frmMain, strButton);
			typeof(MainForm).GetMethod("ImageToolBar_ButtonClick", BindingFlags.Instance | BindingFlags.NonPublic)
				.Invoke(frmMain, new object[] { button.Parent, new ToolBarButtonClickEventArgs(button) });
			Application.DoEvents();
		}

		[Fact]
		public void ResizeToTheWidthAskedKeepsTheRatio()
		{
			MainForm frmMain = TestApp.Start();
			try
			{
				ChildForm child = OpenTestPicture(frmMain);
				Color[,] arOriginal = Pixels(child.Bitmap);
				// The resolution is fixed at 96, so print sizes come out in whole pixels; for
				// example, 6 in x 96 gives 576.
				child.Resolution = new SizeF(96, 96);
				// Opens Resize, lets fill set up the dialog, clicks OK, checks the new size and
				// undoes, so every case starts again from the 40x30 original.
				Action<Size, Action<ResizeForm>> resize = (size, fill) =>
				{
					TestApp.Answer<ResizeForm>(dlg =>
					{
						fill(dlg);
						TestApp.Field<Button>(dlg, "btnOK").PerformClick();
					});
					TestApp.Click(frmMain, "Image", "Resize");
					Assert.Equal(size, child.Bitmap.Size);
					Undo(frmMain, child, arOriginal);
				};
				// A width of 20 with the ratio kept gives a height of 15, from 30 * 20 / 40.
				resize(new Size(20, 15), dlg => TestApp.Field<TextBox>(dlg, "tbWidth").Text = "20");
				// A pixel preset is taken as pixels while the units show percent.
				resize(new Size(640, 480), dlg =>
				{
					TestApp.Field<ComboBox>(dlg, "cbSizeUnits").SelectedIndex = 1;
					TestApp.Field<ComboBox>(dlg, "cbStandartSizes4X3").SelectedIndex = 8;
				});
				resize(new Size(640, 425), dlg =>
				{
					TestApp.Field<ComboBox>(dlg, "cbSizeUnits").SelectedIndex = 1;
					TestApp.Field<ComboBox>(dlg, "cbStandartSizes3X2").SelectedIndex = 7;
				});
				// An emptied box in percent falls back to 100 percent.
				foreach (string strBox in new[] { "tbWidth", "tbHeight" })
					resize(new Size(40, 30), dlg =>
					{
						TestApp.Field<ComboBox>(dlg, "cbSizeUnits").SelectedIndex = 1;
						TestApp.Field<TextBox>(dlg, strBox).Text = "";
					});
				// An emptied resolution box keeps the resolution and shows it again in the units chosen.
				string strShown = null, strKept = null;
				// strShown is the box's text after switching units and strKept is its text after
				// emptying it; the box must refill with the same text.
				resize(new Size(40, 30), dlg =>
				{
					TestApp.Field<ComboBox>(dlg, "cbResolutionUnits").SelectedIndex = 1;
					TextBox tbResolution = TestApp.Field<TextBox>(dlg, "tbResolution");
					strShown = tbResolution.Text;
					tbResolution.Text = "";
					strKept = tbResolution.Text;
				});
				Assert.Equal(strShown, strKept);
				// A print preset is taken as inches while the print units show cm: 6 x 4 in at 96 pixels per inch.
				resize(new Size(576, 384), dlg =>
				{
					TestApp.Field<ComboBox>(dlg, "cbPrintUnits").SelectedIndex = 1;
					TestApp.Field<ComboBox>(dlg, "cbStandartPrintSizes").SelectedIndex = 1;
				});
				// A print size typed digit by digit keeps its point: 1.5 in at 96 pixels per inch.
				foreach (string strBox in new[] { "tbPrintWidth", "tbPrintHeight" })
					resize(strBox == "tbPrintWidth" ? new Size(144, 108) : new Size(192, 144), dlg =>
					{
						TextBox tb = TestApp.Field<TextBox>(dlg, strBox);
						tb.Text = "1";
						tb.AppendText(".");
						tb.AppendText("5");
					});
				// So does a resolution, 72.5 pixels/inch or 28.5 pixels/cm (OK keeps it); the print size holds.
				for (int nUnits = 0; nUnits < 2; nUnits++)
				{
					// Reset before each round so both units start from 96.
					child.Resolution = new SizeF(96, 96);
					resize(new Size(30, 23), dlg =>
					{
						TestApp.Field<ComboBox>(dlg, "cbResolutionUnits").SelectedIndex = nUnits;
						TextBox tb = TestApp.Field<TextBox>(dlg, "tbResolution");
						tb.Text = nUnits == 0 ? "72" : "28";
						tb.AppendText(".");
						tb.AppendText("5");
					});
				}
				// At 180 pixels per inch the print size shows rounded (0.17 in for 30 px); OK keeps the pixel size.
				child.Resolution = new SizeF(180, 180);
				resize(new Size(40, 30), dlg => { });
			}
			finally
			{
				TestApp.Close(frmMain);
			}
		}

		/// <summary>
		/// Each one-value dialog previews through its processor (Preview checked) and applies its
		/// value on OK.
		/// </summary>
		[Theory]
		[InlineData("Image/Distortion/Mosaic", 4)]
		[InlineData("Image/Distortion/Twirl", 720)]
		[InlineData("Image/Distortion/Cylinder", 180)]
		[InlineData("Image/Distortion/Ripples", 5)]
		[InlineData("Image/Edge Detection/Edge Threshold", 30)]
		[InlineData("Image/Blur/Average Custom", 20)]
		[InlineData("Image/Blur/Blur Custom", 20)]
		[InlineData("Image/Blur/Gausian Blur Custom", 20)]
		[InlineData("Image/Sharpen/Unsharp Mask", 20)]
		public void ValueDialogPreviewsAndApplies(string strPath, int nValue)
		{
			MainForm frmMain = TestApp.Start();
			try
			{
				ChildForm child = OpenTestPicture(frmMain);
				Color[,] arOriginal = Pixels(child.Bitmap);
				bool bPreviewed = false;
				// Each of these commands opens FormContrast. The answer sets the value, turns on
				// preview, compares PreviewBitmap with the original and then clicks OK.
				TestApp.Answer<FormContrast>(dlg =>
				{
					dlg.LevelValue = nValue;
					TestApp.Field<CheckBox>(dlg, "cbPreview").Checked = true;
					// The preview must differ from the original while the dialog is still open;
					// the flag is checked after Click returns.
					bPreviewed = !Same(arOriginal, Pixels(dlg.PreviewBitmap));
					TestApp.Field<Button>(dlg, "btnOK").PerformClick();
				});
				TestApp.Click(frmMain, strPath.Split('/'));
				Assert.True(bPreviewed, "the preview shows no change");
				Assert.False(Same(arOriginal, Pixels(child.Bitmap)), "nothing changed");
				Undo(frmMain, child, arOriginal);
			}
			finally
			{
				TestApp.Close(frmMain);
			}
		}

		/// <summary>
		/// On a flat picture 8 rows high, lower than the window of Average Custom at radius 10 and
		/// than a tenth of a progress step, the radius commands keep every pixel.
		/// </summary>
		[Theory]
		[InlineData("Image/Blur/Average Custom", 100)]
		[InlineData("Image/Blur/Blur Custom", 20)]
		[InlineData("Image/Sharpen/Unsharp Mask", 20)]
		public void ValueDialogKeepsAFlatLowPictureFlat(string strPath, int nValue)
		{
			MainForm frmMain = TestApp.Start();
			try
			{
				// A flat gray 40x8 picture, on which any change at all fails the test.
				ChildForm child = TestApp.Open(frmMain, TestApp.WritePicture("flat" + Guid.NewGuid().ToString("N") + ".bmp", 40, 8,
					(x, y) => Color.FromArgb(128, 128, 128), ImageFormat.Bmp));
				Color[,] arOriginal = Pixels(child.Bitmap);
				TestApp.Answer<FormContrast>(dlg =>
				{
					dlg.LevelValue = nValue;
					TestApp.Field<Button>(dlg, "btnOK").PerformClick();
				});
				TestApp.Click(frmMain, strPath.Split('/'));
				Assert.True(Same(arOriginal, Pixels(child.Bitmap)), "the flat picture changed");
			}
			finally
			{
				TestApp.Close(frmMain);
			}
		}

		[Fact]
		public void CancelLeavesThePicture()
		{
			MainForm frmMain = TestApp.Start();
			try
			{
				ChildForm child = OpenTestPicture(frmMain);
				Color[,] arOriginal = Pixels(child.Bitmap);
				// Preview is turned on first, so Cancel must also remove the change the preview
				// made.
				TestApp.Answer<FormContrast>(dlg =>
				{
					TestApp.Field<CheckBox>(dlg, "cbPreview").Checked = true;
					TestApp.Field<Button>(dlg, "btnCancel").PerformClick();
				});
				TestApp.Click(frmMain, "Image", "Distortion", "Mosaic");
				Assert.True(Same(arOriginal, Pixels(child.Bitmap)));
				// Null means no operation was recorded for undo.
				Assert.Null(child.GetOperationName(true));
			}
			finally
			{
				TestApp.Close(frmMain);
			}
		}

		/// <summary>
		/// A kernel loaded from a .flt file (-1 at the centre, bias 255: the negative) is previewed in
		/// the picture's window and applied on OK.
		/// </summary>
		[Fact]
		public void UserDefinedFilterAppliesTheKernelOfAFltFile()
		{
			MainForm frmMain = TestApp.Start();
			try
			{
				ChildForm child = OpenTestPicture(frmMain);
				Color[,] arOriginal = Pixels(child.Bitmap);
				string strFile = System.IO.Path.Combine(TestApp.Dir, "negative.flt");
				// The file gets 24 zeros, -1 and 24 more zeros, which makes 49 values, a 7x7
				// kernel with -1 in its centre cell; the values 1 255 1 1 1 follow.
				string strZeros = string.Concat(System.Linq.Enumerable.Repeat("0 ", 24));
				System.IO.File.WriteAllText(strFile, strZeros + "-1 " + strZeros + "1 255 1 1 1 ");
				bool bPreviewed = false;
				TestApp.Answer<CustomFilter>(dlg =>
				{
					// The file dialog (Mono's own form): its file name box and its Open button.
					TestApp.Answer(frm => frm.GetType().Name == "DialogForm", frm =>
					{
						// The file name goes into the editable combo box. The exact type check
						// with DropDown style tells it apart from the other combo boxes on the
						// form.
						foreach (Control control in frm.Controls)
							if (control.GetType() == typeof(ComboBox) && ((ComboBox)control).DropDownStyle == ComboBoxStyle.DropDown)
								control.Text = strFile;
						foreach (Control control in frm.Controls)
							if (control is Button && control.Text == "Open")
								((Button)control).PerformClick();
					});
					TestApp.Field<Button>(dlg, "btnLoad").PerformClick();
					TestApp.Field<Button>(dlg, "btnPreview").PerformClick();
					// Black at (3, 25) negated is 255 - 0, which is white. It is read while the
					// dialog is still open, to show that the preview is drawn in the picture's own
					// window.
					bPreviewed = child.Bitmap.GetPixel(3, 25).ToArgb() == Color.White.ToArgb();
					TestApp.Field<Button>(dlg, "btnOK").PerformClick();
				});
				TestApp.Click(frmMain, "Image", "User Defined");
				Assert.True(bPreviewed);
				Assert.Equal(Color.White.ToArgb(), child.Bitmap.GetPixel(3, 25).ToArgb());
				// The square 150,60,200 negated gives 255 minus each channel: 105,195,55.
				Assert.Equal(Color.FromArgb(105, 195, 55).ToArgb(), child.Bitmap.GetPixel(25, 15).ToArgb());
				Undo(frmMain, child, arOriginal);
			}
			finally
			{
				TestApp.Close(frmMain);
			}
		}

		[Fact]
		public void MedianCustomRemovesTheDot()
		{
			MainForm frmMain = TestApp.Start();
			try
			{
				ChildForm child = OpenTestPicture(frmMain);
				// Three cells of the dialog's mask are checked by field name before OK.
				TestApp.Answer<CustomMedianForm>(dlg =>
				{
					foreach (string strCell in new string[] { "M43", "M44", "M45" })
						TestApp.Field<CheckBox>(dlg, strCell).Checked = true;
					TestApp.Field<Button>(dlg, "btnOK").PerformClick();
				});
				TestApp.Click(frmMain, "Image", "Median", "Median Custom");
				// The one-pixel dot at (8, 8) must become black, while the middle of the square
				// keeps clrRect.
				Assert.Equal(Color.Black.ToArgb(), child.Bitmap.GetPixel(8, 8).ToArgb());
				Assert.Equal(clrRect.ToArgb(), child.Bitmap.GetPixel(25, 15).ToArgb());
			}
			finally
			{
				TestApp.Close(frmMain);
			}
		}

		/// <summary>
		/// Arithmetic (on all channels) and Alpha Blending of the two open pictures open their result
		/// as a third: the dot 12 and the square 150,60,200 with gray 100.
		/// </summary>
		[Theory]
		[InlineData("Arithmetic", enArithmeticOperation.Add, 112, 250, 160, 255)]
		[InlineData("Arithmetic", enArithmeticOperation.Average, 56, 125, 80, 150)]
		[InlineData("Arithmetic", enArithmeticOperation.Multiply, 4, 58, 23, 78)]
		[InlineData("Alpha Blending", enArithmeticOperation.Add, 0, 0, 0, 0)]
		public void TwoPicturesMakeANewOne(string strItem, enArithmeticOperation operation, int nDot, int nR, int nG, int nB)
		{
			// Add gives 12 + 100 = 112, and 250,160,255 with blue capped at 255. Average halves
			// those sums: 56 and 125,80,150. Multiply scales by 100 / 255 and truncates: 12
			// becomes 4, and 150,60,200 becomes 58,23,78.
			MainForm frmMain = TestApp.Start();
			try
			{
				OpenTestPicture(frmMain);
				ChildForm child = TestApp.Open(frmMain, TestApp.WritePicture("gray.bmp", 40, 30, (x, y) => Color.FromArgb(100, 100, 100), ImageFormat.Bmp));
				TestApp.Answer(frm => frm is ArithmeticForm || frm is AlphaBlending, dlg =>
				{
					// Index 1 picks the second entry of the fore image list.
					TestApp.Field<ComboBox>(dlg, "cbForeImage").SelectedIndex = 1;
					if (dlg is AlphaBlending)
						TestApp.Field<NumericUpDown>(dlg, "udForeOpacity").Value = 50;
					else
						TestApp.Field<ComboBox>(dlg, "cbOperation").SelectedIndex = (int)operation;
					// Setting DialogResult closes the modal dialog as OK.
					dlg.DialogResult = DialogResult.OK;
				});
				TestApp.Click(frmMain, "Image", strItem);

				// The result must open as a third MDI child and become the active one.
				Assert.Equal(3, frmMain.MdiChildren.Length);
				Bitmap bmpResult = ((ChildForm)frmMain.ActiveMdiChild).Bitmap;
				Color clrDot = bmpResult.GetPixel(8, 8), clrSquare = bmpResult.GetPixel(25, 15);
				if (strItem == "Arithmetic")
				{
					Assert.Equal(Color.FromArgb(nDot, nDot, nDot).ToArgb(), clrDot.ToArgb());
					Assert.Equal(Color.FromArgb(nR, nG, nB).ToArgb(), clrSquare.ToArgb());
				}
				else
				{
					// Alpha Blending at opacity 50 is checked only by range: the dot lands near
					// 56, halfway between 12 and 100, and the square's red near 125, halfway
					// between 150 and 100.
					Assert.InRange(clrDot.R, 50, 62);
					Assert.InRange(clrSquare.R, 120, 130);
				}
			}
			finally
			{
				TestApp.Close(frmMain);
			}
		}
	}
}
