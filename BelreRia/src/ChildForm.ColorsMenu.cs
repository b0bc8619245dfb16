using System;
using System.Drawing;
using System.Windows.Forms;

namespace BelreRia
{
	/// <summary>
	/// The Colors menu: the adjustment and histogram dialogs, pseudo colouring and red eye removal.
	/// Every dialog previews on its own copy; OK applies the same routine to the picture and
	/// ImageSelection, Cancel leaves the picture as it was.
	/// A processor gets bRefresh true when it must work on the whole picture (Preview checked, or
	/// the final apply) and false when only the dialog's visible area (sel) needs to be done.
	/// </summary>
	public partial class ChildForm
	{
		#region Adjust
		/// <summary>
		/// sender is "Brightness" (-255..255) or "Contrast" (-100..100).
		/// </summary>
		internal void menuItemBrightnessContrast(object sender, EventArgs e)
		{
			string strOperation = (string)sender;
			if (strOperation == "Contrast")
				ShowValueDialog(strOperation, NewValueDialog(strOperation, strOperation, -100, 100, 0),
					(bmp, nValue, bRefresh, sel) => ImageProc.Contrast(bmp, nValue, bRefresh ? ImageSelection : sel));
			else
				ShowValueDialog(strOperation, NewValueDialog(strOperation, strOperation, -255, 255, 0),
					(bmp, nValue, bRefresh, sel) => ImageProc.Brightness(bmp, nValue, bRefresh ? ImageSelection : sel));
		}

		internal void menuItemHSL_Click(object sender, EventArgs e)
		{
			HSLForm dlg = new HSLForm();
			dlg.Bitmap = Bitmap;
			// Hue is turned from degrees into the 0..240 units of RGBToHSL, saturation into a
			// factor and lightness into -1..1.
			dlg.m_Processor = (bmp, nHue, nSaturation, nLightness, bRefresh, sel, filter) =>
				ImageProc.HSLCorrection(bmp, nHue * 240f / 360f, 1 + nSaturation / 100f, nLightness / 100f, bRefresh ? ImageSelection : sel, filter);
			if (dlg.ShowDialog(this) == DialogResult.OK)
			{
				AddUndo("Hue/Saturation/Lightness");
				dlg.m_Processor(Bitmap, dlg.LevelHue, dlg.LevelSaturation, dlg.LevelLightness, true, ImageSelection, dlg.FilterRange);
				UpdateImage();
			}
			dlg.Dispose();
		}

		/// <summary>
		/// sender is "Color Balance" (offsets -255..255) or "Gamma" (slider 0..500 for 0.2..5.0).
		/// </summary>
		internal void menuItemGammaColor(object sender, EventArgs e)
		{
			string strOperation = (string)sender;
			bool bColor = strOperation == "Color Balance";
			GamaColor dlg = new GamaColor();
			dlg.IsColor = bColor;
			dlg.Text = strOperation;
			dlg.Bitmap = Bitmap;
			dlg.m_Processor = (bmp, nRed, nGreen, nBlue, bRefresh, sel) =>
			{
				if (bColor)
					ImageProc.ColorAdjustment(bmp, nRed, nGreen, nBlue, bRefresh ? ImageSelection : sel);
				else
					ImageProc.GammaCorrection(bmp, nRed * 0.0096 + 0.2, nGreen * 0.0096 + 0.2, nBlue * 0.0096 + 0.2, bRefresh ? ImageSelection : sel);
			};
			if (dlg.ShowDialog(this) == DialogResult.OK)
			{
				AddUndo(strOperation);
				dlg.m_Processor(Bitmap, dlg.LevelRed, dlg.LevelGreen, dlg.LevelBlue, true, ImageSelection);
				UpdateImage();
			}
			dlg.Dispose();
		}

		internal void menuItemPosterize_Click(object sender, EventArgs e)
		{
			ShowValueDialog("Posterize", NewValueDialog("Posterize", "Levels", 2, 64, 4),
				(bmp, nValue, bRefresh, sel) => ImageProc.Posterize(bmp, nValue, bRefresh ? ImageSelection : sel));
		}

		internal void menuItemSolarize_Click(object sender, EventArgs e)
		{
			ShowValueDialog("Solarize", NewValueDialog("Solarize", "Threshold", 0, 255, 128),
				(bmp, nValue, bRefresh, sel) => ImageProc.Solarize(bmp, nValue, bRefresh ? ImageSelection : sel));
		}
		#endregion

		#region Histogram
		/// <summary>
		/// Also the toolbar's Histogram button (sender is then the toolbar).
		/// </summary>
		internal void menuItemShowHistogram_Click(object sender, EventArgs e)
		{
			HistogramForm dlg = new HistogramForm();
			dlg.HistogramData = ImageProc.GetHistogram(Bitmap, ImageSelection);
			dlg.ShowDialog(this);
			dlg.Dispose();
		}

		internal void menuItemHistogramTreshold_Click(object sender, EventArgs e)
		{
			TresholdForm dlg = new TresholdForm();
			dlg.HistogramData = ImageProc.GetHistogram(Bitmap, ImageSelection);
			dlg.Bitmap = Bitmap;
			dlg.m_Processor = (bmp, nLeft, nRight, nChannel, bRefresh, sel) =>
				ImageProc.HistogramTreshold(bmp, nLeft, nRight, nChannel, bRefresh ? ImageSelection : sel);
			if (dlg.ShowDialog(this) == DialogResult.OK)
			{
				AddUndo("Threshold");
				ImageProc.HistogramTreshold(Bitmap, dlg.LeftTreshold, dlg.RightTreshold, dlg.ColorChannel, ImageSelection);
				UpdateImage();
			}
			dlg.Dispose();
		}

		internal void menuItemHistogramLevels_Click(object sender, EventArgs e)
		{
			LevelsForm dlg = new LevelsForm();
			dlg.HistogramData = ImageProc.GetHistogram(Bitmap, ImageSelection);
			dlg.Bitmap = Bitmap;
			dlg.m_Processor = (bmp, arLevels, nChannel, bRefresh, sel) =>
				ImageProc.HistogramCurves(bmp, arLevels, nChannel, bRefresh ? ImageSelection : sel);
			if (dlg.ShowDialog(this) == DialogResult.OK)
			{
				AddUndo("Levels");
				ImageProc.HistogramCurves(Bitmap, dlg.Levels, dlg.ColorChannel, ImageSelection);
				UpdateImage();
			}
			dlg.Dispose();
		}

		internal void menuItemHistogramCurves_Click(object sender, EventArgs e)
		{
			CurvesForm dlg = new CurvesForm();
			dlg.HistogramData = ImageProc.GetHistogram(Bitmap, ImageSelection);
			if (dlg.ShowDialog(this) == DialogResult.OK)
			{
				AddUndo("Curves");
				ImageProc.HistogramCurves(Bitmap, dlg.Levels, dlg.ColorChannel, ImageSelection);
				UpdateImage();
			}
			dlg.Dispose();
		}
		#endregion

		#region Pseudo colour and red eye
		/// <summary>
		/// The dialog has no preview panel: its preview is shown in this window and the picture
		/// is put back before OK applies the tables.
		/// </summary>
		internal void menuItemPseudoColor_Click(object sender, EventArgs e)
		{
			Bitmap bmpOld = Bitmap;
			PseudoColorForm dlg = new PseudoColorForm();
			dlg.HistogramData = ImageProc.GetHistogram(Bitmap, ImageSelection);
			dlg.Bitmap = Bitmap;
			dlg.m_Processor = (bmp, arRed, arGreen, arBlue, bRefresh) =>
			{
				if (bRefresh)
					ImageProc.PseudoColor(bmp, arRed, arGreen, arBlue, ImageSelection);
				Bitmap = bmp;
			};
			DialogResult result = dlg.ShowDialog(this);
			Bitmap = bmpOld;
			if (result == DialogResult.OK)
			{
				AddUndo("Pseudo Coloring");
				ImageProc.PseudoColor(Bitmap, dlg.RedLevels, dlg.GreenLevels, dlg.BlueLevels, ImageSelection);
			}
			UpdateImage();
			dlg.Dispose();
		}

		/// <summary>
		/// Also the toolbar's Red Eye button.
		/// </summary>
		internal void menuItemRedEye_Click(object sender, EventArgs e)
		{
			FormRedEyeRemover dlg = new FormRedEyeRemover();
			dlg.Bitmap = Bitmap;
			dlg.ImageSelection = ImageSelection;
			dlg.m_Processor = (bmp, nStrength, nMode, nRedCorrection, bRefresh, clrSelected, sel) =>
				ImageProc.RedEyeRemover(bmp, bRefresh ? ImageSelection : sel, nStrength, nMode, clrSelected, nRedCorrection);
			if (dlg.ShowDialog(this) == DialogResult.OK)
			{
				AddUndo("Red Eye Remover");
				ImageProc.RedEyeRemover(Bitmap, ImageSelection, dlg.LevelValue, dlg.CorrectionMode, dlg.SelectedColor, dlg.RedCorrection);
				UpdateImage();
			}
			dlg.Dispose();
		}
		#endregion
	}
}
