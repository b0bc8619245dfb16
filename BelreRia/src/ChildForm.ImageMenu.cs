using System;
using System.Drawing;
using System.Windows.Forms;

namespace BelreRia
{
	/// <summary>
	/// ChildForm's Image menu, the rotate buttons, the commands of the Colors menu
	/// without a dialog, and the shared one-value dialog.
	/// </summary>
	public partial class ChildForm
	{
		#region one-value dialog
		/// <summary>
		/// Shows the configured FormContrast over this window, previewing through processor, and
		/// disposes it. On OK the picture is processed with the dialog's value and true is returned;
		/// Cancel leaves it as it was.
		/// </summary>
		internal bool ShowValueDialog(string strOperation, FormContrast dlg, FormContrast.ImageProcessor processor)
		{
			dlg.Bitmap = Bitmap;
			dlg.m_Processor = processor;
			// LevelValue's setter wrote the text with the Factor of that moment; a Factor set later
			// changes what the slider's value reads as.
			dlg.Controls["levelValue"].Text = (dlg.LevelValue / dlg.Factor).ToString();
			bool bOK = dlg.ShowDialog(this) == DialogResult.OK;
			if (bOK)
			{
				AddUndo(strOperation);
				processor(Bitmap, (int)(dlg.LevelValue / dlg.Factor), true, ImageSelection);
				UpdateImage();
			}
			dlg.Dispose();
			return bOK;
		}

		/// <summary>
		/// A FormContrast for one whole-number value.
		/// </summary>
		private static FormContrast NewValueDialog(string strText, string strControlText, int nMin, int nMax, int nValue)
		{
			FormContrast dlg = new FormContrast();
			dlg.Text = strText;
			dlg.ControlText = strControlText;
			dlg.Min = nMin;
			dlg.Max = nMax;
			dlg.LevelValue = nValue;
			return dlg;
		}

		#endregion

		#region commands
		/// <summary>
		/// The Image menu's commands and the Colors menu's Gray Scale, Invert, Equalization and
		/// Stretch, applied to the picture (or its selection) with undo.
		/// </summary>
		internal void OnMenuCommand(string strCommand, EventArgs e)
		{
			AddUndo(strCommand);
			switch (strCommand)
			{
				case "Smooth":
					ImageProc.Smooth(Bitmap, 1, ImageSelection);
					break;
				case "Blur":
					ImageProc.Blur(Bitmap, ImageSelection);
					break;
				case "Blur More":
					ImageProc.BlurMore(Bitmap, ImageSelection);
					break;
				case "Gausian Blur":
					ImageProc.GaussianBlur(Bitmap, ImageSelection);
					break;
				case "Sharpen":
					ImageProc.Sharpen(Bitmap, ImageSelection);
					break;
				case "Sharpen More":
					ImageProc.SharpenMore(Bitmap, ImageSelection);
					break;
				case "Edge Horizontal":
					ImageProc.EdgeHorizontal(Bitmap, ImageSelection);
					break;
				case "Edge Vertical":
					ImageProc.EdgeVertical(Bitmap, ImageSelection);
					break;
				case "Find All":
					ImageProc.FindAll(Bitmap, ImageSelection);
					break;
				case "Prewitt":
					FilterTurned(4, -1, -1, -1, 0, 0, 0, 1, 1, 1);
					break;
				case "Sobel":
					FilterTurned(4, -1, -2, -1, 0, 0, 0, 1, 2, 1);
					break;
				case "Kirsh":
					FilterTurned(8, 5, 5, 5, -3, 0, -3, -3, -3, -3);
					break;
				case "Edge Enhance":
					Filter3x3(Bitmap, 2, 0, -1, -1, -1, -1, 10, -1, -1, -1, -1);
					break;
				case "Emboss":
					// The Emboss Laplacian kernel of ImageProc.UserDefined's summary, on mid gray.
					Filter3x3(Bitmap, 1, 127, -1, -1, -1, -1, 8, -1, -1, -1, -1);
					break;
				case "Median Cut":
					Median(3, 3, 0);
					break;
				case "Median Horizontal":
					Median(3, 1, 0);
					break;
				case "Median Vertical":
					Median(1, 3, 0);
					break;
				case "Noise Reduction":
					Median(3, 3, 20);
					break;
				case "Purple Fringing":
					// Hues from violet to magenta (about 255 to 315 degrees) lose their colour.
					ImageProc.HSLCorrection(Bitmap, 0, 0, 0, ImageSelection, new Range(170, 210));
					break;
				case "Auto Levels":
					ImageProc.AutoLevels(Bitmap, ImageSelection);
					break;
				case "Gray Scale":
					ImageProc.GrayScale(Bitmap, ImageSelection);
					break;
				case "Invert":
					ImageProc.Invert(Bitmap, ImageSelection);
					break;
				case "Equalization":
					ImageProc.HistogramEqualization(Bitmap, ImageSelection);
					break;
				case "Stretch":
					ImageProc.HistogramStretch(Bitmap, ImageSelection);
					break;
			}
			UpdateImage();
		}

		/// <summary>
		/// ImageProc.Filter of bmp with a 3x3 kernel given row by row.
		/// </summary>
		private void Filter3x3(Bitmap bmp, float fFactor, int nOffset, params float[] arWeights)
		{
			Kernel m = new Kernel();
			m.SetMatrix(arWeights[0], arWeights[1], arWeights[2], arWeights[3], arWeights[4], arWeights[5], arWeights[6], arWeights[7], arWeights[8]);
			m.Factor = fFactor;
			m.Offset = nOffset;
			m.FillArrays();
			ImageProc.Filter(bmp, m, ImageSelection);
		}

		/// <summary>
		/// Edges of every direction: per pixel, the lightest result of Filter3x3 with the kernel
		/// turned round its centre nTurns times (4 quarter turns or the 8 compass directions).
		/// </summary>
		private void FilterTurned(int nTurns, params float[] arWeights)
		{
			// The outer weights clockwise from the top left; each turn moves them 8 / nTurns places on.
			int[] arRing = { 0, 1, 2, 5, 8, 7, 6, 3 };
			float[] arTurned = (float[])arWeights.Clone();
			Rectangle rcAll = new Rectangle(Point.Empty, Bitmap.Size);
			Bitmap bmpSource = (Bitmap)Bitmap.Clone();
			Filter3x3(Bitmap, 1, 0, arWeights);
			for (int nTurn = 1; nTurn < nTurns; nTurn++)
			{
				for (int i = 0; i < 8; i++)
					arTurned[arRing[(i + nTurn * 8 / nTurns) % 8]] = arWeights[arRing[i]];
				Bitmap bmpTurned = (Bitmap)bmpSource.Clone();
				Filter3x3(bmpTurned, 1, 0, arTurned);
				ImageProc.Lightest(Bitmap, bmpTurned, rcAll, rcAll, enColorChannel.Gray);
				bmpTurned.Dispose();
			}
			bmpSource.Dispose();
		}

		/// <summary>
		/// ImageProc.MedianCustom over a full nWidth x nHeight mask; with a threshold,
		/// MedianCustomThreshold.
		/// </summary>
		private void Median(int nWidth, int nHeight, int nThreshold)
		{
			CustomKernel kernel = new CustomKernel();
			kernel.KernelWidth = nWidth;
			kernel.KernelHeight = nHeight;
			kernel.Matrix = new int[nWidth * nHeight];
			for (int i = 0; i < kernel.Matrix.Length; i++)
			{
				kernel.Matrix[i] = 1;
			}
			if (nThreshold == 0)
				ImageProc.MedianCustom(Bitmap, kernel, ImageSelection);
			else
				ImageProc.MedianCustomThreshold(Bitmap, kernel, ImageSelection, nThreshold);
		}
		#endregion

		#region flip, rotate, resize
		internal void menuItemFlipHorizontal_Click(object sender, EventArgs e)
		{
			AddUndo("Flip Horizontal");
			// libgdiplus leaves some bitmaps as they were on a flip without a turn, so the mirror
			// image is made as a quarter turn back and a quarter turn with the flip.
			Bitmap.RotateFlip(RotateFlipType.Rotate270FlipNone);
			Bitmap.RotateFlip(RotateFlipType.Rotate90FlipX);
			UpdateImage();
		}

		internal void menuItemFlipVertical_Click(object sender, EventArgs e)
		{
			AddUndo("Flip Vertical");
			Bitmap.RotateFlip(RotateFlipType.Rotate270FlipNone);
			Bitmap.RotateFlip(RotateFlipType.Rotate90FlipY);
			UpdateImage();
		}

		/// <summary>
		/// Turns the picture by the angle asked for (clockwise when positive).
		/// </summary>
		internal void menuItemRotate_Click(object sender, EventArgs e)
		{
			using (FormContrast dlg = NewValueDialog("Rotate", "Angle (clockwise)", -180, 180, 90))
			{
				dlg.TickFrequency = 15;
				dlg.Bitmap = Bitmap;
				dlg.m_Processor = new FormContrast.ImageProcessor(PreviewRotation);
				dlg.Controls["levelValue"].Text = dlg.LevelValue.ToString();
				if (dlg.ShowDialog(this) == DialogResult.OK && dlg.LevelValue != 0)
				{
					AddUndo("Rotate");
					Bitmap bmpOld = Bitmap;
					Bitmap = RotateBitmap(Bitmap, dlg.LevelValue);
					if (Bitmap != bmpOld)
						bmpOld.Dispose();
					UpdateImage();
				}
			}
		}

		internal void RotateRight_Click()
		{
			AddUndo("Rotate Right");
			Bitmap = RotateBitmap(Bitmap, 90);
			UpdateImage();
		}

		internal void RotateLeft_Click()
		{
			AddUndo("Rotate Left");
			Bitmap = RotateBitmap(Bitmap, -90);
			UpdateImage();
		}

		/// <summary>
		/// ImageProc.Rotate, clockwise for a positive angle. Right angles turn bmp itself.
		/// </summary>
		private static Bitmap RotateBitmap(Bitmap bmp, int nAngle)
		{
			RotationDirection dir = nAngle < 0 ? RotationDirection.rotCounterClockwise : RotationDirection.rotClockwise;
			return ImageProc.Rotate(bmp, dir, RotationType.rotNormal, Math.Abs(nAngle));
		}

		/// <summary>
		/// Rotate's preview: the turned picture drawn into the preview, scaled to fit it.
		/// </summary>
		private void PreviewRotation(Bitmap bmpPreview, int nAngle, bool bRefresh, Selection selection)
		{
			Bitmap bmpCopy = (Bitmap)bmpPreview.Clone();
			Bitmap bmpTurned = RotateBitmap(bmpCopy, nAngle);
			float fScale = Math.Min((float)bmpPreview.Width / bmpTurned.Width, (float)bmpPreview.Height / bmpTurned.Height);
			using (Graphics g = Graphics.FromImage(bmpPreview))
			{
				g.Clear(Color.Black);
				g.DrawImage(bmpTurned, (bmpPreview.Width - bmpTurned.Width * fScale) / 2, (bmpPreview.Height - bmpTurned.Height * fScale) / 2,
					bmpTurned.Width * fScale, bmpTurned.Height * fScale);
			}
			if (bmpTurned != bmpCopy)
				bmpCopy.Dispose();
			bmpTurned.Dispose();
		}

		internal void menuItemResize_Click(object sender, EventArgs e)
		{
			using (ResizeForm dlg = new ResizeForm())
			{
				dlg.ImageSize = Bitmap.Size;
				dlg.Resolution = Resolution.Width;
				if (dlg.ShowDialog(this) == DialogResult.OK)
				{
					AddUndo("Resize");
					Bitmap bmpNew = ImageProc.Resize(Bitmap, dlg.ImageSize, dlg.ResizeType);
					// The shown picture keeps the screen resolution; the new print resolution is
					// kept as the file's.
					bmpNew.SetResolution(Bitmap.HorizontalResolution, Bitmap.VerticalResolution);
					Bitmap bmpOld = Bitmap;
					Bitmap = bmpNew;
					bmpOld.Dispose();
					Resolution = new SizeF(dlg.Resolution, dlg.Resolution);
					UpdateImage();
				}
			}
		}
		#endregion

		#region two pictures
		/// <summary>
		/// Shows a dialog whose Load reads Owner.MdiParent with this window as its owner. Mono's
		/// ShowDialog makes the owner's top-level form (the main window) the owner, so the owner
		/// is set again once the handle exists, before Load.
		/// </summary>
		private DialogResult ShowOwnedDialog(Form dlg)
		{
			dlg.HandleCreated += (sender, e) => dlg.Owner = this;
			return dlg.ShowDialog(this);
		}

		/// <summary>
		/// Combines two open pictures where they overlap; the result opens as a new picture.
		/// </summary>
		internal void menuItemArithmetic_Click(object sender, EventArgs e)
		{
			using (ArithmeticForm dlg = new ArithmeticForm())
			{
				if (ShowOwnedDialog(dlg) == DialogResult.OK)
				{
					Bitmap bmp = ImageProc.Arithmetic(dlg.ResultImageSize, dlg.BitmapBack, dlg.BitmapFore, dlg.BackImagePosition,
						dlg.ForeImagePosition, dlg.Operation, ParentMainForm.toolForm.UserBackColor, dlg.ColorChannel);
					ParentMainForm.OpenNewPictureForm("", bmp);
				}
			}
		}

		/// <summary>
		/// Blends two open pictures; the result opens as a new picture.
		/// </summary>
		internal void menuItemAlphaBlending_Click(object sender, EventArgs e)
		{
			using (AlphaBlending dlg = new AlphaBlending())
			{
				if (ShowOwnedDialog(dlg) == DialogResult.OK)
				{
					Bitmap bmp = ImageProc.AlphaBlending(dlg.ResultImageSize, dlg.BitmapBack, dlg.BitmapFore, dlg.BackImagePosition,
						dlg.ForeImagePosition, ParentMainForm.toolForm.UserBackColor, dlg.BackImageOpacity, dlg.ForeImageOpacity,
						dlg.BackTransitionType, dlg.ForeTransitionType, dlg.BackTransitionSize, dlg.ForeTransitionSize);
					ParentMainForm.OpenNewPictureForm("", bmp);
				}
			}
		}
		#endregion

		#region one-value filters
		/// <summary>
		/// The radius filters; sender is the menu caption: "Average Custom", "Blur Custom",
		/// "Gausian Blur Custom" or "Unsharp Mask".
		/// </summary>
		internal void menuItemBlurCustom_Click(object sender, EventArgs e)
		{
			string strOperation = (string)sender;
			FormContrast dlg = NewValueDialog(strOperation, "Radius", 1, 200, 20);
			// The slider counts tenths of a pixel: 0.1 to 20.
			dlg.Factor = 10;
			dlg.LabelMin = "0.1";
			dlg.LabelMax = "20";
			ShowValueDialog(strOperation, dlg, (bmp, nValue, bRefresh, sel) =>
			{
				// The radius is read from the slider, since the value handed on is truncated.
				float fRadius = dlg.LevelValue / dlg.Factor;
				Selection objSelection = bRefresh ? ImageSelection : sel;
				switch (strOperation)
				{
					case "Average Custom":
						ImageProc.BlurRadius(bmp, fRadius, objSelection);
						break;
					case "Blur Custom":
						ImageProc.BlurRadiusL(bmp, fRadius, objSelection);
						break;
					case "Gausian Blur Custom":
						ImageProc.GaussianBlurRadius(bmp, fRadius, objSelection);
						break;
					case "Unsharp Mask":
						ImageProc.UnsharpRadius(bmp, fRadius, objSelection);
						break;
				}
			});
		}

		internal void menuItemEdgeTrshold_Click(object sender, EventArgs e)
		{
			ShowValueDialog("Edge Threshold", NewValueDialog("Edge Threshold", "Threshold", 0, 255, 50),
				(bmp, nValue, bRefresh, sel) => ImageProc.EdgeTreshold(bmp, (byte)nValue, bRefresh ? ImageSelection : sel));
		}

		internal void menuItemMosaic_Click(object sender, EventArgs e)
		{
			ShowValueDialog("Mosaic", NewValueDialog("Mosaic", "Cell Size", 2, 64, 8),
				(bmp, nValue, bRefresh, sel) => ImageProc.Mosaic(bmp, nValue, bRefresh ? ImageSelection : sel));
		}

		internal void menuItemTwirl_Click(object sender, EventArgs e)
		{
			ShowValueDialog("Twirl", NewValueDialog("Twirl", "Angle", -720, 720, 180),
				(bmp, nValue, bRefresh, sel) => ImageProc.Twirl(bmp, nValue, bRefresh ? ImageSelection : sel));
		}

		internal void menuItemCylinder_Click(object sender, EventArgs e)
		{
			ShowValueDialog("Cylinder", NewValueDialog("Cylinder", "Angle", 0, 360, 180),
				(bmp, nValue, bRefresh, sel) => ImageProc.Cylinder(bmp, nValue, bRefresh ? ImageSelection : sel));
		}

		internal void menuItemRipples_Click(object sender, EventArgs e)
		{
			ShowValueDialog("Ripples", NewValueDialog("Ripples", "Waves", 1, 20, 10),
				(bmp, nValue, bRefresh, sel) => ImageProc.Ripples(bmp, nValue, bRefresh ? ImageSelection : sel));
		}
		#endregion

		#region kernel dialogs
		/// <summary>
		/// Median over the mask chosen in CustomMedianForm. Preview shows its result in this window
		/// until the dialog closes.
		/// </summary>
		internal void menuItemMedianCustom_Click(object sender, EventArgs e)
		{
			using (CustomMedianForm dlg = new CustomMedianForm())
			{
				Bitmap bmpPicture = Bitmap;
				dlg.Bitmap = bmpPicture;
				dlg.m_Processor = (bmp, kernel, bRefresh) =>
				{
					ImageProc.MedianCustom(bmp, kernel, ImageSelection);
					Bitmap = bmp;
				};
				DialogResult result = dlg.ShowDialog(this);
				Bitmap = bmpPicture;
				if (result == DialogResult.OK)
				{
					AddUndo("Median Custom");
					ImageProc.MedianCustom(Bitmap, dlg.Matrix, ImageSelection);
				}
				UpdateImage();
			}
		}

		/// <summary>
		/// The kernel made (or loaded from a .flt file) in CustomFilter. Preview shows its result
		/// in this window until the dialog closes.
		/// </summary>
		internal void menuItemCustom_Click(object sender, EventArgs e)
		{
			using (CustomFilter dlg = new CustomFilter())
			{
				Bitmap bmpPicture = Bitmap;
				dlg.Bitmap = bmpPicture;
				dlg.m_Processor = (bmp, kernel, bRefresh) =>
				{
					ImageProc.UserDefined(bmp, kernel, ImageSelection);
					Bitmap = bmp;
				};
				DialogResult result = dlg.ShowDialog(this);
				Bitmap = bmpPicture;
				if (result == DialogResult.OK)
				{
					AddUndo("User Defined");
					ImageProc.UserDefined(Bitmap, dlg.Matrix, ImageSelection);
				}
				UpdateImage();
			}
		}
		#endregion
	}
}
