/*
 * Drives the Colors menu commands of MainForm on a newly opened picture and checks the pixels they
 * leave, the operation name they record, and that Edit, Undo puts the picture back. A command that
 * opens a dialog is handled by registering an answer with Answer before calling Click. The answer
 * sets controls on the dialog and clicks a button. Any exception it throws goes into the shared
 * static error, which Click rethrows once the menu command returns. Pixel checks read child.Bitmap
 * at (5, 5) in the left half and (35, 5) in the right half, and AssertNear allows a per-channel
 * tolerance where the result is rounded.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BelreRia;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The Colors menu dialogs, opened through MainForm's menu on the test picture (left half
	/// 200,40,40; right half 30,90,220) and answered by a timer.
	/// </summary>
	public class ColorsMenuTests
	{
		/// <summary>
		/// Holds the exception from the last answer's set action. It is static so the answer
		/// callback, which runs while the menu click is still in progress, can hand it over to
		/// Click.
		/// </summary>
		static Exception error;

		/// <summary>
		/// Answers the next modal dialog T: set runs, then the named button is clicked even if set failed.
		/// </summary>
		static void Answer<T>(Action<T> set, string strButton = "btnOK") where T : Form
		{
			// Cleared so that an exception left over from an earlier dialog is not rethrown by the
			// next Click.
			error = null;
			// Only a modal form of type T matches, so the main window and modeless forms are
			// passed over.
			TestApp.Answer(frm => frm is T && frm.Modal, dlg =>
			{
				// The exception is caught so the button below is still clicked and the dialog
				// closes; Click rethrows it after the command returns.
				try { set((T)dlg); }
				catch (Exception ex) { error = ex; }
				// The button is found by its field name, btnOK by default; passing btnCancel
				// exercises the cancel path.
				TestApp.Field<Button>(dlg, strButton).PerformClick();
			});
		}

		/// <summary>
		/// Clicks the menu path, then rethrows any exception recorded by the dialog answer, so a
		/// failure inside the dialog fails the test instead of being lost.
		/// </summary>
		static void Click(MainForm frmMain, params string[] path)
		{
			TestApp.Click(frmMain, path);
			if (error != null)
				throw error;
		}

		/// <summary>
		/// Passes when each of R, G and B lies within nTolerance of the expected value; alpha is
		/// not compared. With tolerance 1, both 249 and 251 pass for an expected 250.
		/// </summary>
		static void AssertNear(int nR, int nG, int nB, Color clr, int nTolerance)
		{
			Assert.True(Math.Abs(clr.R - nR) <= nTolerance && Math.Abs(clr.G - nG) <= nTolerance && Math.Abs(clr.B - nB) <= nTolerance,
				string.Format("expected {0},{1},{2} got {3}", nR, nG, nB, clr));
		}

		/// <summary>
		/// Each row gives the menu item, the slider field to set, its value and the expected colour
		/// of the left-half pixel, which is 200,40,40 before the change. For example, Brightness 50
		/// expects 250,90,90, which is 50 added to each channel.
		/// </summary>
		[Theory]
		[InlineData("Brightness", "trackBarValue", 50, 250, 90, 90)]
		[InlineData("Contrast", "trackBarValue", 50, 255, 0, 0)]
		[InlineData("Posterize", "trackBarValue", 4, 170, 0, 0)]
		[InlineData("Solarize", "trackBarValue", 100, 55, 40, 40)]
		[InlineData("Hue/Saturation/Lightness", "trackBarSaturation", -100, 120, 120, 120)]
		[InlineData("Color Balance", "trackBarRed", 55, 255, 40, 40)]
		[InlineData("Gamma", "trackBarRed", 500, 243, 40, 40)]
		public void AdjustSliderAppliesOnOkAndUndoes(string strItem, string strTrackBar, int nValue, int nR, int nG, int nB)
		{
			MainForm frmMain;
			ChildForm child = TestApp.StartWithPicture(out frmMain);
			// The type argument is Form, so whichever modal dialog the item opens matches, and the
			// slider is then found by its field name.
			Answer<Form>(dlg => TestApp.Field<TrackBar>(dlg, strTrackBar).Value = nValue);
			Click(frmMain, "Colors", "Adjust", strItem);
			AssertNear(nR, nG, nB, child.Bitmap.GetPixel(5, 5), 1);
			// The recorded operation carries the menu item's own text.
			Assert.Equal(strItem, child.GetOperationName(true));

			Click(frmMain, "Edit", "Undo");
			// Undo must restore the exact original colour, with no tolerance.
			Assert.Equal(Color.FromArgb(200, 40, 40), child.Bitmap.GetPixel(5, 5));
			TestApp.Close(frmMain);
		}

		[Fact]
		public void HistogramShowsTheChannelsNumbers()
		{
			MainForm frmMain;
			TestApp.StartWithPicture(out frmMain);
			string strShown = null;
			Answer<HistogramForm>(dlg =>
			{
				// Checking rbRed switches the statistics to the red channel before the labels are
				// read.
				TestApp.Field<RadioButton>(dlg, "rbRed").Checked = true;
				// strShown is filled inside the answer while the dialog is open and compared only
				// after Click returns.
				strShown = string.Join(" ", new string[] { "lbMeanVal", "lbMedianVal", "lbPixelsVal", "lbCVVal" }.Select(s => TestApp.Field<Label>(dlg, s).Text));
			});
			Click(frmMain, "Colors", "Histogram", "Histogram");
			// red is 200 on 600 pixels and 30 on 600: mean 115, median 30, CV 85.04 / 115
			Assert.Equal("115 30 1200 73.94", strShown);
			TestApp.Close(frmMain);

			// a one-pixel picture has no deviation
			TestApp.StartWithPicture(out frmMain, 1, 1);
			Answer<HistogramForm>(dlg => strShown = TestApp.Field<Label>(dlg, "lbStdDevVal").Text);
			Click(frmMain, "Colors", "Histogram", "Histogram");
			Assert.Equal("NaN", strShown);
			TestApp.Close(frmMain);
		}

		[Fact]
		public void ThresholdLevelsAndCurvesMapTheLevels()
		{
			MainForm frmMain;
			ChildForm child = TestApp.StartWithPicture(out frmMain);
			// Uses the red channel with a left bound of 100, so red 200 in the left half becomes
			// white and red 30 in the right half becomes black.
			Answer<TresholdForm>(dlg =>
			{
				TestApp.Field<RadioButton>(dlg, "rbRed").Checked = true;
				TestApp.Field<TextBox>(dlg, "tbLeftBound").Text = "100";
			});
			Click(frmMain, "Colors", "Histogram", "Threshold");
			Assert.Equal(Color.FromArgb(255, 255, 255), child.Bitmap.GetPixel(5, 5));
			Assert.Equal(Color.FromArgb(0, 0, 0), child.Bitmap.GetPixel(35, 5));
			TestApp.Close(frmMain);

			child = TestApp.StartWithPicture(out frmMain);
			Answer<LevelsForm>(dlg => TestApp.Field<TextBox>(dlg, "tbRightBound").Text = "100");
			Click(frmMain, "Colors", "Histogram", "Levels");
			Color clrLeft = child.Bitmap.GetPixel(5, 5), clrRight = child.Bitmap.GetPixel(35, 5);
			// Only bounds and order are checked. The left red and the right blue must end at 100
			// or less, the left half must stay redder and the right half bluer.
			Assert.True(clrLeft.R <= 100 && clrRight.B <= 100 && clrLeft.R > clrRight.R && clrRight.B > clrLeft.B, clrLeft + " " + clrRight);
			TestApp.Close(frmMain);

			// an inverting curve: level 0 at the top left, 255 at the bottom right
			child = TestApp.StartWithPicture(out frmMain);
			Answer<CurvesForm>(dlg => TestApp.Field<PrilaRen.HistogramCurveCtl>(dlg, "histogramCurveCtl").CurvePoints = "{X=15,Y=1} {X=270,Y=256} {X=271,Y=256}");
			Click(frmMain, "Colors", "Histogram", "Curves");
			// Inverting 200,40,40 gives 55,215,215, and 30,90,220 below gives 225,165,35; a
			// tolerance of 8 leaves room for the curve not mapping exactly.
			AssertNear(55, 215, 215, child.Bitmap.GetPixel(5, 5), 8);
			AssertNear(225, 165, 35, child.Bitmap.GetPixel(35, 5), 8);
			TestApp.Close(frmMain);
		}

		/// <summary>
		/// Gray levels round to the nearest: on columns of gray 100..131, white and 1, Gray Scale keeps
		/// 128, white and 1, the default Threshold (gray 128 to 255) keeps 128 white, Equalization
		/// keeps the 32 grays of the ramp apart, and the default Levels keep white and 1.
		/// </summary>
		[Fact]
		public void GrayLevelsKeepTheirValue()
		{
			MainForm frmMain = TestApp.Start();
			// Columns 0 to 31 hold gray 100 to 131, column 32 is white and column 33 is gray 1,
			// all four rows high.
			ChildForm child = TestApp.Open(frmMain, TestApp.WritePicture("ramp.bmp", 34, 4, (x, y) =>
				x < 32 ? Color.FromArgb(100 + x, 100 + x, 100 + x) : x == 32 ? Color.FromArgb(255, 255, 255) : Color.FromArgb(1, 1, 1), ImageFormat.Bmp));
			Click(frmMain, "Colors", "Gray Scale");
			// Column 28 is gray 128, column 32 white and column 33 gray 1; each must keep its
			// exact value.
			Assert.Equal(new int[] { 128, 255, 1 }, new int[] { 28, 32, 33 }.Select(x => (int)child.Bitmap.GetPixel(x, 0).R));
			Click(frmMain, "Edit", "Undo");

			// An empty set action just clicks OK, so the dialog's defaults are applied.
			Answer<TresholdForm>(dlg => { });
			Click(frmMain, "Colors", "Histogram", "Threshold");
			// Column 27 (gray 127) falls below 128 and turns black, column 28 (gray 128) turns
			// white, white stays white and gray 1 turns black.
			Assert.Equal(new int[] { 0, 255, 255, 0 }, new int[] { 27, 28, 32, 33 }.Select(x => (int)child.Bitmap.GetPixel(x, 0).R));
			Click(frmMain, "Edit", "Undo");

			Click(frmMain, "Colors", "Histogram", "Equalization");
			// All 32 ramp columns must get distinct reds, so no two neighbouring grays may merge.
			Assert.Equal(32, Enumerable.Range(0, 32).Select(x => child.Bitmap.GetPixel(x, 0).R).Distinct().Count());
			Click(frmMain, "Edit", "Undo");

			// Levels as they open keep white and black.
			Answer<LevelsForm>(dlg => { });
			Click(frmMain, "Colors", "Histogram", "Levels");
			Assert.Equal(new int[] { 255, 1 }, new int[] { 32, 33 }.Select(x => (int)child.Bitmap.GetPixel(x, 0).R));
			TestApp.Close(frmMain);
		}

		[Fact]
		public void PseudoColorMapsThroughThePaletteAndNewOpensGradient()
		{
			byte[] arPal = File.ReadAllBytes(Path.Combine("Palettes", "Rainbow.pal"));
			MainForm frmMain;
			ChildForm child = TestApp.StartWithPicture(out frmMain);
			bool bGradient = false;
			// btnNew opens a GradientDlg, so its answer is registered before the click, and
			// bGradient records that the dialog appeared. The result is still compared against the
			// Rainbow.pal bytes read above, with a tolerance of 16.
			Answer<PseudoColorForm>(dlg =>
			{
				TestApp.Answer<GradientDlg>(dlgGradient => { bGradient = true; TestApp.Field<Button>(dlgGradient, "m_buttonOK").PerformClick(); });
				TestApp.Field<Button>(dlg, "btnNew").PerformClick();
			});
			Click(frmMain, "Colors", "Pseudo Coloring");
			Assert.True(bGradient);
			// each channel goes through its own table: red 200, green 40, blue 40
			AssertNear(arPal[1 + 200 * 3], arPal[1 + 40 * 3 + 1], arPal[1 + 40 * 3 + 2], child.Bitmap.GetPixel(5, 5), 16);
			TestApp.Close(frmMain);
		}

		[Fact]
		public void PseudoColorCancelPutsThePreviewedPictureBack()
		{
			MainForm frmMain;
			ChildForm child = TestApp.StartWithPicture(out frmMain);
			Color clrPreview = Color.Empty;
			// With Preview checked, the picture itself changes while the dialog is open;
			// clrPreview captures that change before Cancel is clicked.
			Answer<PseudoColorForm>(dlg =>
			{
				TestApp.Field<CheckBox>(dlg, "chbPreview").Checked = true;
				clrPreview = child.Bitmap.GetPixel(5, 5);
			}, "btnCancel");
			Click(frmMain, "Colors", "Pseudo Coloring");
			Assert.NotEqual(Color.FromArgb(200, 40, 40), clrPreview);
			Assert.Equal(Color.FromArgb(200, 40, 40), child.Bitmap.GetPixel(5, 5));
			// Cancel records no operation, so there is nothing to undo.
			Assert.Null(child.GetOperationName(true));
			TestApp.Close(frmMain);
		}

		[Fact]
		public void RedEyeGraysTheRedRegionOnly()
		{
			MainForm frmMain;
			ChildForm child = TestApp.StartWithPicture(out frmMain);
			// Mode 0 with RedCorrection 0 is expected to turn the red half gray at 40,40,40, the
			// level of its green and blue, and to leave the blue half exactly as it was.
			Answer<FormRedEyeRemover>(dlg =>
			{
				dlg.CorrectionMode = 0;
				dlg.RedCorrection = 0;
			});
			Click(frmMain, "Colors", "Red Eye Remover");
			AssertNear(40, 40, 40, child.Bitmap.GetPixel(5, 5), 1);
			Assert.Equal(Color.FromArgb(30, 90, 220), child.Bitmap.GetPixel(35, 5));

			// mode 1 at full strength takes a dull pink too
			child = TestApp.Open(frmMain, TestApp.WritePicture("pink.bmp", 40, 30, (x, y) => Color.FromArgb(120, 70, 110), ImageFormat.Bmp));
			// The pink 120,70,110 has red only a little above blue. Mode 1 at LevelValue 100 must
			// still gray it, checked only as R = G = B.
			Answer<FormRedEyeRemover>(dlg =>
			{
				dlg.CorrectionMode = 1;
				dlg.RedCorrection = 0;
				dlg.LevelValue = 100;
			});
			Click(frmMain, "Colors", "Red Eye Remover");
			Color clrPink = child.Bitmap.GetPixel(5, 5);
			Assert.True(clrPink.R == clrPink.G && clrPink.G == clrPink.B, "pink kept: " + clrPink);
			TestApp.Close(frmMain);
		}

		[Fact]
		public void StretchLeavesAOneColourChannel()
		{
			MainForm frmMain = TestApp.Start();
			// Red is 200 in both halves, so that channel has a single value and stays 200. Green
			// (40 and 90) and blue (40 and 220) are stretched out to 0 and 255.
			ChildForm child = TestApp.Open(frmMain, TestApp.WritePicture("onered.bmp", 40, 30,
				(x, y) => x < 20 ? Color.FromArgb(200, 40, 40) : Color.FromArgb(200, 90, 220), ImageFormat.Bmp));
			Click(frmMain, "Colors", "Histogram", "Stretch");
			Assert.Equal(Color.FromArgb(200, 0, 0), child.Bitmap.GetPixel(5, 5));
			Assert.Equal(Color.FromArgb(200, 255, 255), child.Bitmap.GetPixel(35, 5));
			TestApp.Close(frmMain);
		}
	}
}
