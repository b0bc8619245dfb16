/*
 * Holds the distortion filters (twirl, ripples, cylinder), selection cropping, rotation, red-eye
 * correction, colour replacement and a flood-fill wrapper. The three distortions share one
 * pattern: a SelectionProcessor supplies the rectangle to work on, the bitmap is cloned, both
 * copies are locked as 24-bit data over that rectangle, and each destination pixel is filled from
 * a clamped source coordinate in the untouched clone. Pixels are written in B, G, R byte order
 * with the row padding skipped after each row. After the bits are unlocked, ImplementMask is
 * called on the processor and then it is disposed.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;

namespace BelreRia
{
	public partial class ImageProc
	{
		/// <summary>
		/// Swirls the selection about its centre: each output pixel reads the clone at the same
		/// distance from the centre, with its angle pushed further the farther it lies from the
		/// centre.
		/// </summary>
		public static unsafe void Twirl(Bitmap bmp, int nAngle, Selection objSelection)
		{
			SelectionProcessor b = new SelectionProcessor(bmp, objSelection);
			Rectangle rcImage = b.SelectionRectangle;

			if(nAngle == 0)
			{
				return;
			}

			// The clone is the read source, so pixels already written in this pass never feed
			// later reads.
			Bitmap tempBmp = (Bitmap)bmp.Clone();

			Rectangle rc = rcImage;

			// Source image data
			BitmapData srcData = bmp.LockBits(
				rc,
				ImageLockMode.ReadWrite,
				PixelFormat.Format24bppRgb);
		
			BitmapData tempData = tempBmp.LockBits(
				rc,
				ImageLockMode.ReadWrite,
				PixelFormat.Format24bppRgb);
		
			int stride = srcData.Stride;

			IntPtr Scan0 = srcData.Scan0;
			IntPtr SrcScan0 = tempData.Scan0;

			// Bytes of padding at the end of each locked row; the write pointer jumps over them
			// after each row of Width * 3 bytes.
			long nOffset = stride - rcImage.Width * 3;
			// Width / 2 is integer division before the conversion, so a width of 101 gives a
			// centre of 50.0.
			double nCenterX = rcImage.Width / 2;
			double nCenterY = rcImage.Height / 2;

			int nHeightLimit = rcImage.Height - 1;
			int nWidthLimit = rcImage.Width - 1;

			// Twist in radians per pixel of distance: nAngle 360 gives 0.01, so a pixel 100 pixels
			// from the centre is turned by 1 radian.
			double fAngle = nAngle / 360.0 / 100.0;

			byte* ptrSrc = (byte*)(void*)Scan0;
			byte* ptrTemp = (byte*)(void*)SrcScan0;

			for (int j = 0; j < rcImage.Height; ++j)
			{
				double diffY = j - nCenterY;
				double diffx = -nCenterX;
				int i = 0;
				while(i < rcImage.Width)
				{
					double radDistance = Math.Sqrt(diffx * diffx + diffY * diffY);
					double radAngle = Math.Atan2(diffY, diffx);

					// Atan2 returns -π to π; this moves the angle into 0 to 2π.
					if (radAngle < 0.0)
					{
						radAngle += 2 * Math.PI;
					}

					radAngle += radDistance * fAngle;

					// Coordinates that land outside the rectangle are clamped to the nearest edge
					// row or column, so the corners repeat edge pixels instead of reading outside
					// the locked data.
					int srcX = (int)(nCenterX + radDistance * Math.Cos(radAngle));

					if (srcX < 0)
					{
						srcX = 0;
					}
					if (srcX > nWidthLimit)
					{
						srcX = nWidthLimit;
					}
					int srcY = (int)(nCenterY + radDistance * Math.Sin(radAngle));
					if (srcY < 0)
					{
						srcY = 0;
					}
					if (srcY > nHeightLimit)
					{
						srcY = nHeightLimit;
					}

					// The offset is relative to the top-left of the locked rectangle in the clone
					// and uses the destination's stride for both locked buffers.
					long srcOffset = srcY * stride + srcX * 3;

					*ptrSrc++ = *(byte*)((byte*)SrcScan0 + srcOffset++);
					*ptrSrc++ = *(byte*)((byte*)SrcScan0 + srcOffset++);
					*ptrSrc++ = *(byte*)((byte*)SrcScan0 + srcOffset);

					++i;
					diffx = diffx + 1;
				}
				// Skips the row padding so the pointer starts the next row at its first pixel.
				ptrSrc = (byte*)((byte*)ptrSrc + nOffset);
			}

			// Unlock the bits.
			bmp.UnlockBits(srcData);
			tempBmp.UnlockBits(tempData);

			// Called after both bitmaps are unlocked, so the processor gets the finished pixels.
			b.ImplementMask();
			b.Dispose();
			tempBmp.Dispose();

			GC.Collect();
		}

		/// <summary>
		/// Moves each pixel along its direction from the centre by a sine wave of its distance from
		/// the centre; nWaves only decides whether anything happens.
		/// </summary>
		public static unsafe void Ripples(Bitmap bmp, int nWaves, Selection objSelection)
		{
			SelectionProcessor b = new SelectionProcessor(bmp, objSelection);
			Rectangle rcImage = b.SelectionRectangle;

			if(nWaves == 0)
			{
				return;
			}

			Bitmap tempBmp = (Bitmap)bmp.Clone();

			Rectangle rc = rcImage;

			// Source image data
			BitmapData srcData = bmp.LockBits(
				rc,
				ImageLockMode.ReadWrite,
				PixelFormat.Format24bppRgb);
		
			BitmapData tempData = tempBmp.LockBits(
				rc,
				ImageLockMode.ReadWrite,
				PixelFormat.Format24bppRgb);
		
			int stride = srcData.Stride;

			IntPtr Scan0 = srcData.Scan0;
			IntPtr SrcScan0 = tempData.Scan0;

			long nOffset = stride - rcImage.Width * 3;
			double nCenterX = rcImage.Width / 2;
			double nCenterY = rcImage.Height / 2;

			int nHeightLimit = rcImage.Height - 1;
			int nWidthLimit = rcImage.Width - 1;

		
		
			// Lookup tables indexed by whole degrees: after i steps fRad is i * π, so r is i
			// degrees in radians.
			double[] radSin = new double[360];
			double[] radCos = new double[360];

			double fRad = 0.0;
			for (int i = 0; i < 360; ++i)
			{
				double r = fRad / 180.0;
				radSin[i] = Math.Sin(r);
				radCos[i] = Math.Cos(r);
				fRad += Math.PI;
			}

			// With a wavelength of 10, a 200 x 100 selection has a centre of (100, 50) and
			// dMaxRadius ≈ 111.8; dModCenterV ≈ 32.2 degrees of phase per pixel of radius (ten
			// full waves out to the corner) and dModCenterU ≈ 11.2 pixels of peak displacement.
			double dWaveLength = 10;
			double dMaxRadius = Math.Sqrt(nCenterX * nCenterX + nCenterY * nCenterY);

			double dModCenterV = 360 * dWaveLength / dMaxRadius;
			double dModCenterU = dMaxRadius / dWaveLength;

			// With this at 0, Math.Pow(dRaduis, 0) is 1 for every radius, the centre pixel
			// included, so the displacement is dModCenterU times the table sine.
			double dAmplitue = 0;

			byte* ptrSrc = (byte*)(void*)Scan0;
			byte* ptrTemp = (byte*)(void*)SrcScan0;

			double fRad2Deg =  180.0 / Math.PI;
		
			for (int j = 0; j < rcImage.Height; ++j)
			{
				double diffY = j - nCenterY;
				double diffY2 = diffY * diffY;				
				for (int i = 0; i < rcImage.Width; ++i)
				{
					double diffx = i - nCenterX;

					// The angle is taken with the x offset as the first Atan2 argument, converted
					// to degrees and moved into 0 to 360 so its whole part can index the tables.
					double radAngle = fRad2Deg * Math.Atan2(diffx, diffY);

					if (radAngle < 0.0)
						radAngle += 360.0;
		
					double dRaduis = Math.Sqrt(diffx*diffx + diffY2);
					// The phase index wraps with % 360, so any radius maps into the tables.
					double Tx = dModCenterU / Math.Pow(dRaduis, dAmplitue) * radSin[(int)(dModCenterV * dRaduis) % 360];


					int nDest = (int)radAngle % 360;
					// The pixel is shifted by Tx along the cosine and sine of its angle; the
					// result is clamped to the rectangle below.
					int srcX = (int)(i + Tx * radCos[nDest]);
					int srcY = (int)(j + Tx * radSin[nDest]);

					if (srcX < 0)
						srcX = 0;

					if (srcX > nWidthLimit)
						srcX = nWidthLimit;

				
					if (srcY < 0)
						srcY = 0;

					if (srcY > nHeightLimit)
						srcY = nHeightLimit;

					long srcOffset = srcY * stride + srcX * 3;

					*ptrSrc++ = *(byte*)((byte*)SrcScan0 + srcOffset++);
					*ptrSrc++ = *(byte*)((byte*)SrcScan0 + srcOffset++);
					*ptrSrc++ = *(byte*)((byte*)SrcScan0 + srcOffset);
				}
				ptrSrc = (byte*)((byte*)ptrSrc + nOffset);
			}

			// Unlock the bits.
			bmp.UnlockBits(srcData);
			tempBmp.UnlockBits(tempData);

			b.ImplementMask();
			b.Dispose();

			tempBmp.Dispose();
		}

		/// <summary>
		/// Unwraps the selection around its centre: the angle of an output pixel picks the source
		/// column and its distance from the centre picks the source row.
		/// </summary>
		public static unsafe void Cylinder(Bitmap bmp, int nAngle, Selection objSelection)
		{
			SelectionProcessor b = new SelectionProcessor(bmp, objSelection);
			Rectangle rcImage = b.SelectionRectangle;

			Bitmap tempBmp = (Bitmap)bmp.Clone();

			Rectangle rc = rcImage;

			// Source image data
			BitmapData srcData = bmp.LockBits(
				rc,
				ImageLockMode.ReadWrite,
				PixelFormat.Format24bppRgb);
		
			BitmapData tempData = tempBmp.LockBits(
				rc,
				ImageLockMode.ReadWrite,
				PixelFormat.Format24bppRgb);
		
			int stride = srcData.Stride;

			IntPtr Scan0 = srcData.Scan0;
			IntPtr SrcScan0 = tempData.Scan0;

			long nOffset = stride - rcImage.Width * 3;
			double nCenterX = rcImage.Width / 2;
			double nCenterY = rcImage.Height / 2;

			int nHeightLimit = rcImage.Height - 1;
			int nWidthLimit = rcImage.Width - 1;
			
			// For a centre x greater than 1 this lies just below 2π after the wrap, so fMultiplier
			// spreads angles 0 to fVert over the full width.
			double fVert = Math.Atan2(-1, nCenterX - 1);
			if (fVert < 0)
				fVert =	2 * Math.PI + fVert;

			double fMultiplier = rcImage.Width / fVert;

			double fRadius = Math.Sqrt(nCenterY * nCenterY + nCenterX * nCenterX);
			// Rows per pixel of distance: the corners, at distance fRadius, map to the bottom row.
			// For 100 x 100, fRadius ≈ 70.7 and fHorz ≈ 1.414, so a pixel 35 pixels from the
			// centre reads row 49.
			double fHorz = rcImage.Height / fRadius;

			byte* ptrSrc = (byte*)(void*)Scan0;
			byte* ptrTemp = (byte*)(void*)SrcScan0;

			for (int j = 0; j < rcImage.Height; ++j)
			{
				double diffY = j - nCenterY;
				double diffx = -nCenterX;
				int i = 0;
				while(i < rcImage.Width)
				{
					double radDistance = Math.Sqrt(diffx * diffx + diffY * diffY);
					double radAngle = Math.Atan2(diffY, diffx);

					if (radAngle < 0.0)
					{
						radAngle += 2 * Math.PI;
					}

					// An angle of 0 gives Width, clamped to the last column, and larger angles
					// move left.
					int srcX = (int)(rcImage.Width - fMultiplier * radAngle);

					if (srcX < 0)
						srcX = 0;
					if (srcX > nWidthLimit)
						srcX = nWidthLimit;
					int srcY = (int)(radDistance * fHorz);
					if (srcY < 0)
						srcY = 0;
					if (srcY > nHeightLimit)
						srcY = nHeightLimit;

					long srcOffset = srcY * stride + srcX * 3;

					*ptrSrc++ = *(byte*)((byte*)SrcScan0 + srcOffset++);
					*ptrSrc++ = *(byte*)((byte*)SrcScan0 + srcOffset++);
					*ptrSrc++ = *(byte*)((byte*)SrcScan0 + srcOffset);

					++i;
					diffx = diffx + 1;
				}
				ptrSrc = (byte*)((byte*)ptrSrc + nOffset);
			}

			// Unlock the bits.
			bmp.UnlockBits(srcData);
			tempBmp.UnlockBits(tempData);

			b.ImplementMask();
			b.Dispose();
			tempBmp.Dispose();
		}
		
	
		/// <summary>
		/// Returns a new bitmap holding only the selection, or null when there is no bitmap, no
		/// active selection or a rectangle that holds no pixels. The source pixels are read but not changed.
		/// </summary>
		public static unsafe Bitmap CropTheSelection(Bitmap bmp, Selection sel)
		{
			if(bmp == null || sel == null || !sel.HasSelection
				|| sel.SelType == SelectionType.Rect && (sel.SelectionRect.Width == 0 || sel.SelectionRect.Height == 0))
			{
				return null; 
			}

			Bitmap objNew;

			// Rectangular selections copy every byte of the rectangle, row by row, into a new
			// bitmap of the rectangle's size.
			if((int)sel.SelType == (int)SelectionType.RectType)
			{
				objNew = new Bitmap(
					sel.SelectionRect.Width,
					sel.SelectionRect.Height,
					bmp.PixelFormat);

				// Locking in 24-bit format lets GDI+ convert when the bitmap has another pixel
				// format, so the loops can always step three bytes per pixel.
				BitmapData objData = bmp.LockBits(
					new Rectangle(
						sel.SelectionRect.X,
						sel.SelectionRect.Y,
						sel.SelectionRect.Width,
						sel.SelectionRect.Height),
					ImageLockMode.ReadWrite,
					PixelFormat.Format24bppRgb);

				// new image to store the processed information
				BitmapData destData = objNew.LockBits(
					new Rectangle(0, 0, sel.SelectionRect.Width, sel.SelectionRect.Height), 
					ImageLockMode.ReadWrite, 
					PixelFormat.Format24bppRgb);

				int stride = objData.Stride;

				IntPtr Scan0 = objData.Scan0;
				IntPtr newScan0 = destData.Scan0;

				byte * ptr = (byte *)(void *)Scan0;
				byte * ptr_new = (byte *)(void *)newScan0;

				int nOffset = stride - sel.SelectionRect.Width * 3;
				int nNewOffset = destData.Stride - sel.SelectionRect.Width * 3;
				// Bytes per row of pixels; the inner loop copies bytes, not pixels.
				int nWidth = sel.SelectionRect.Width * 3;

				int nHeight = sel.SelectionRect.Height;

				for(int y = 0; y < nHeight; ++y)
				{
					for(int x = 0; x < nWidth; ++x)
					{
						*ptr_new = *ptr;
						++ptr;
						++ptr_new;
					}
					ptr += nOffset;
					ptr_new += nNewOffset;
				}

				// Unlock the bits.
				bmp.UnlockBits(objData);
				objNew.UnlockBits(destData);
			}
			else
			{
				// Free-form selections use the integer-truncated bounds of the selection path, and
				// the mask bitmap is locked over the same area.
				objNew = new Bitmap(
					(int)sel.FreeSelection.GetBounds().Width,
					(int)sel.FreeSelection.GetBounds().Height,
					bmp.PixelFormat);

				Bitmap maskBitmap = sel.FreeSelectionMask;
				BitmapData objData = bmp.LockBits(
					new Rectangle((int)sel.FreeSelection.GetBounds().X,
					(int)sel.FreeSelection.GetBounds().Y,
					(int)sel.FreeSelection.GetBounds().Width,
					(int)sel.FreeSelection.GetBounds().Height),
					ImageLockMode.ReadWrite,
					PixelFormat.Format24bppRgb);

				BitmapData destData = objNew.LockBits(
					new Rectangle(0, 0, 
					(int)sel.FreeSelection.GetBounds().Width,
					(int)sel.FreeSelection.GetBounds().Height), 
					ImageLockMode.ReadWrite, 
					PixelFormat.Format24bppRgb);

				BitmapData maskData = maskBitmap.LockBits(
					new Rectangle((int)sel.FreeSelection.GetBounds().X,
					(int)sel.FreeSelection.GetBounds().Y,
					(int)sel.FreeSelection.GetBounds().Width,
					(int)sel.FreeSelection.GetBounds().Height),
					ImageLockMode.ReadWrite,
					PixelFormat.Format24bppRgb);

				int stride = objData.Stride;

				IntPtr Scan0 = objData.Scan0;
				IntPtr maskScan0 = maskData.Scan0;
				IntPtr newScan0 = destData.Scan0;

				byte * ptr = (byte *)(void *)Scan0;
				byte * ptr_mask = (byte *)(void *)maskScan0;
				byte * ptr_new = (byte *)(void *)newScan0;

				int nOffset = stride - (int)sel.FreeSelection.GetBounds().Width * 3;
				int nNewOffset = destData.Stride - (int)sel.FreeSelection.GetBounds().Width * 3;
				int nWidth = (int)sel.FreeSelection.GetBounds().Width * 3;

				int nHeight = (int)sel.FreeSelection.GetBounds().Height;

				for(int j = 0; j < nHeight; ++j)
				{
					for(int i = 0; i < nWidth; ++i)
					{
						// Each byte is tested on its own, so a channel whose mask byte is 0 keeps
						// whatever the new bitmap held after construction.
						if(*ptr_mask != 0)
						{
							*ptr_new = *ptr;							
						}
						++ptr;
						++ptr_mask;
						++ptr_new;
					}
					ptr += nOffset;
					// The mask pointer steps with the source's padding, so mask and source rows
					// are taken to have the same stride.
					ptr_mask += nOffset;
					ptr_new += nNewOffset;
				}

				// Unlock the bits.
				bmp.UnlockBits(objData);
				maskBitmap.UnlockBits(maskData);
				objNew.UnlockBits(destData);
			}
			return objNew;
		}

		/// <summary>
		/// Rotates by a quarter turn in place and returns the same instance for 90, 180 and 270;
		/// any other angle returns a new bitmap large enough for the rotated image, with the
		/// uncovered area filled black.
		/// </summary>
		public static Bitmap Rotate(Bitmap bmp, RotationDirection dir, RotationType type, float fAngle)
		{
			if(bmp == null)
			{
				return null;
			}

			Bitmap objNew;

			// Exact float comparison, so 90.0001 takes the general path.
			if(fAngle == 90.0f)
			{
				objNew = bmp;
				if (dir == RotationDirection.rotClockwise)
					objNew.RotateFlip(RotateFlipType.Rotate90FlipNone);
				else
					objNew.RotateFlip(RotateFlipType.Rotate270FlipNone);
			}
			else if(fAngle == 180.0f)
			{
				objNew = bmp;
				objNew.RotateFlip(RotateFlipType.Rotate180FlipNone);
			}
			else if(fAngle == 270.0f)
			{
				objNew = bmp;
				if(dir == RotationDirection.rotClockwise)
					objNew.RotateFlip(RotateFlipType.Rotate270FlipNone);
				else
					objNew.RotateFlip(RotateFlipType.Rotate90FlipNone);

			}
			else
			{
				// Matrix.RotateAt turns clockwise on screen, so counter-clockwise angles are turned
				// into the equivalent clockwise angle.
				if (dir != RotationDirection.rotClockwise)
					fAngle = 360.0f - fAngle;

				Point loc = new Point((int) bmp.Width/2, (int) bmp.Height/2);
				double thetaCos = Math.Cos(fAngle*Math.PI/180.0);
				double thetaSin = Math.Sin(fAngle*Math.PI/180.0);
				
				// The other three corners are rotated about (0, 0). For a 100 x 50 bitmap at 45°:
				// x1 = -35, y1 = 35, x2 = 35, y2 = 106, x3 = 70, y3 = 70.
				int x1 = (int) (-bmp.Height*thetaSin);
				int y1 = (int) (+bmp.Height*thetaCos);
				int x2 = (int) (bmp.Width*thetaCos - bmp.Height * thetaSin);
				int y2 = (int) (bmp.Height*thetaCos + bmp.Width*thetaSin);
				int x3 = (int) (bmp.Width*thetaCos);
				int y3 = (int) (bmp.Width*thetaSin);

				// The origin corner is included through the 0 terms; for the example above this
				// gives w = 70 - (-35) = 105 and h = 106 - 0 = 106.
				int minx = Math.Min(0,Math.Min(x1,Math.Min(x2,x3)));
				int miny = Math.Min(0,Math.Min(y1,Math.Min(y2,y3)));
				int maxx = Math.Max(0,Math.Max(x1,Math.Max(x2,x3)));
				int maxy = Math.Max(0,Math.Max(y1,Math.Max(y2,y3)));

				int w = maxx - minx;
				int h = maxy - miny;

				objNew = new Bitmap(w, h, bmp.PixelFormat);
				
				using(Graphics g = Graphics.FromImage(objNew))
				{
					g.FillRectangle(Brushes.Black, 0, 0, w, h);
				
					PointF[] points = new PointF[] { new PointF((objNew.Width / 2), (objNew.Height / 2)) };
					Matrix m = new Matrix();
					m.RotateAt(fAngle, points[0]);
					g.Transform = m;
					// Drawing at the new centre minus half the old size puts the old image's
					// centre on the rotation point.
					g.DrawImage(bmp, points[0] - new Size((bmp.Width / 2), (bmp.Height / 2)));
				}
			}

		return objNew;
		
		}


		/// <summary>
		/// Finds pixels that look red-eye within the selection by their hue, saturation and
		/// lightness, then either recolours them with the replacement colour's hue and saturation
		/// or turns them grey.
		/// </summary>
		public static unsafe void RedEyeRemover(Bitmap bmp, Selection objSelection, int nStrength, int nMode, Color clrReplace, int nRedCorrection) 
		{			
			float hue_ = 0f;
			float sat_ = 0f;
			float lum_ = 0f;

			// Only the hue and saturation of the replacement colour are used later; each pixel
			// keeps its own lightness.
			RGBToHSL(clrReplace.R, clrReplace.G, clrReplace.B, ref hue_, ref sat_, ref lum_);

			if (nStrength < 0) 
				nStrength = 0;

			if (nStrength > 100) 
				nStrength = 100;
			
			SelectionProcessor b = new SelectionProcessor(bmp, objSelection);
			Rectangle rcImage = b.SelectionRectangle;

			// Lock image.
			BitmapData data = bmp.LockBits(
				rcImage,
				ImageLockMode.ReadWrite, 
				PixelFormat.Format24bppRgb);

			int stride = data.Stride;

			IntPtr Scan0 = data.Scan0;

			byte* p = (byte*)(void*)Scan0;

			int nOffset = stride - rcImage.Width * 3; 
			int nWidth	= rcImage.Width;
			int nHeight = rcImage.Height;

			float fHue_ = 0f;
			float fSat_ = 0f;
			float fLum_ = 0f;

			// max value the three colors: R, G and B
			byte maxValue = 0; 

			// min value the three colors: R, G and B
			byte minValue = 0; 

			float ratio = 0;

			byte gray = 0;
			for (int y = 0; y < nHeight; ++y) 
			{
				for (int x = 0; x < nWidth; ++x) 
				{
					// The locked data is B, G, R, so these are the larger and smaller of blue and
					// green; red is left out.
					maxValue = (System.Math.Max( *p, *(p + 1) ));
					minValue = (System.Math.Min( *p, *(p + 1) ));
					ratio = *(p + 2) / (float)minValue;		
					// Now let's get the Hue, Saturation and Lum values
					RGBToHSL(*(p + 2), *(p + 1), *p, ref fHue_, ref fSat_, ref fLum_);
					bool bReplace = false;

					bool bRedHue = false;
					bool bLowHue = false;
					bool bSat2 = false, bSat3 = false;
					bool bLum2 = false, bLum3 = false;

					bool bLum1 = false;
					
					// Mode 0 tests hue alone. Mode 1 adds saturation and lightness bounds that
					// loosen as nStrength rises. Any other mode replaces nothing.
					switch(nMode)
					{
						case 0:
							bReplace = (( fHue_ > 175 ) || ( fHue_ <= 33 ));
							break;
						case 1:
						{
							// At nStrength 50: red hue above 212, low hue below 12, lightness
							// above 40 and below 206; the (byte) casts truncate, so 0.4 * 50 gives
							// 20.
							bRedHue = (fHue_ > (232 - (byte)(nStrength * 0.4)));

							bLowHue = (fHue_ < (2 + (byte)(nStrength * 0.2)));

							if (*(p + 2) == 207)
							{
								*(p + 2) = (byte)207;
							}
							
							bSat3 = (fSat_ > (System.Math.Max(62 + (fHue_ - 2) * fHue_ * 4 - nStrength*3,26)));
							bSat2 = (fSat_ > (System.Math.Max(60 + (240 - fHue_) * 2 - nStrength*3, 26)));

							bLum3 = (fLum_  > (35 - (byte)(nStrength * 1.8) + (fHue_ - 2) * fHue_ * 4));

							bLum1 = (fLum_ > (55 - (byte)(nStrength * 0.3)));

							bLum2 = (fLum_ < 196 + (byte)(nStrength * 0.2));
		
							bReplace =    ((bSat2 && bRedHue && bLum1) 
										|| (bLowHue && bSat3 && bLum3)) 
										&& (bLum2);
							break;
						}
					}

					if (bReplace) 
					{
						// Mode 1 correction: for pixels with lightness below 180, lightness is
						// recomputed with red replaced by the mean of blue and green, and the
						// pixel is rebuilt from the replacement hue and saturation.
						if (nRedCorrection == 1)
						{
							if (fLum_ < 180)
							{
								RGBToHSL((maxValue + minValue) / 2, (byte)(*(p + 1)), (byte)(*p), ref fHue_, ref fSat_, ref fLum_);
							}

							float fRed = 0f;
							float fGreen = 0f;
							float fBlue = 0f;
							HSLToRGB(hue_, sat_, fLum_, ref fRed, ref fGreen, ref fBlue);

							*(p + 2) = (byte)fRed;
							*(p + 1) = (byte)fGreen;
							*p = (byte)fBlue;
						}
						else
						{
							*(p + 2) = (byte)((maxValue + minValue) / 2);
							gray = (byte)(0.299 * *(p + 2) + 0.587 * *(p + 1) + 0.114 * *p); 
							*p = *(p + 1) = *(p + 2) = gray;
						}
					} 
					p += 3;
				}
				p += nOffset;
			}

			// Unlock the bits.
			bmp.UnlockBits(data);
			b.ImplementMask();
			b.Dispose();
		}

		/// <summary>
		/// Swaps every pixel of the whole bitmap that exactly equals colorOld, alpha included, for
		/// colorNew; no selection is used.
		/// </summary>
		public static unsafe void ReplaceColor(Bitmap bmp, Color colorOld, Color colorNew) 
		{
			Rectangle rcImage = new Rectangle(0, 0, bmp.Width, bmp.Height);

			// Lock image.
			BitmapData data = bmp.LockBits(
				rcImage,
				ImageLockMode.ReadWrite,
				PixelFormat.Format32bppArgb);

			// base point of the bitmap
			IntPtr Scan0 = data.Scan0;

			int nOldColor = colorOld.ToArgb();
			int nNewColor = colorNew.ToArgb();

			// Rows of 32-bit pixels carry no padding, so one pointer walks the whole bitmap
			// without a row skip.
			int* p = (int*)(void*)Scan0;

			for (int y = 0; y < rcImage.Height; ++y) 
			{
				for (int x = 0; x < rcImage.Width; ++x) 
				{
					if(*p == nOldColor)
					{
						*p = nNewColor;
					}
					++p;
				}
			}
			// Unlock the bits.
			bmp.UnlockBits(data);
		}

		/// <summary>
		/// Takes the colour under ptColor as the reference and replaces every pixel in the
		/// selection rectangle whose red, green and blue each lie within nThreshold of it; alpha is
		/// not compared.
		/// </summary>
		public static unsafe void ReplaceColor(
			Bitmap bmp, Point ptColor, Color colorNew, int nThreshold, Selection objSelection) 
		{
			SelectionProcessor b = 
				new SelectionProcessor(bmp, objSelection);
			Rectangle rcImage = b.SelectionRectangle;

			if(objSelection != null && !objSelection.Contains(ptColor))
			{
				return;
			}

			Rectangle rc = new Rectangle(0, 0, bmp.Width, bmp.Height);

			// Lock image.
			BitmapData data = bmp.LockBits(
				rc,
				ImageLockMode.ReadWrite,
				PixelFormat.Format32bppArgb);

			// base point of the bitmap
			IntPtr Scan0 = data.Scan0;

			int* p = (int*)(void*)Scan0;
			int* p_start = p;

			// Both branches give index Y * Width + X.
			if(ptColor.Y != 0)
			{
				p_start += ptColor.Y * rc.Width + ptColor.X;
			}
			else
			{
				p_start += ptColor.X;
			}

			Color clrOld = Color.FromArgb(*p_start);

			p += rcImage.Top * rc.Width + rcImage.Left;

			for (int y = rcImage.Top; y < rcImage.Bottom; ++y) 
			{
				for (int x = rcImage.Left; x < rcImage.Right; ++x) 
				{
					Color c = Color.FromArgb(*p);

					// With threshold 10 and reference (200, 30, 30), a pixel (205, 25, 38) is
					// replaced and (215, 30, 30) is not.
					if(Math.Abs(c.R-clrOld.R) <= nThreshold 
						&& Math.Abs(c.G-clrOld.G) <= nThreshold 
						&& Math.Abs(c.B-clrOld.B) <= nThreshold)
					{
						*p = colorNew.ToArgb();
					}
					++p;
				}
				// Moves from the end of this row's selected span to the start of the next row's
				// span.
				p += rc.Width - rcImage.Width;
			}
			// Unlock the bits.
			bmp.UnlockBits(data);

			b.ImplementMask();
			b.Dispose();
		}

		/// <summary>
		/// Advances the caller's pointer by the rectangle's area with no row skipping, changing
		/// exact matches of colorOld to the same colour with red moved by one (255 becomes 254, 10
		/// becomes 11) and alpha set to 255; on return the pointer sits just past the last pixel
		/// visited.
		/// </summary>
		public static unsafe void ReplaceColor(ref int *p, Color colorOld, Rectangle rcImage) 
		{
			Color colorOld2 = colorOld;

			int nOldColor = colorOld.ToArgb();

			if(colorOld2.R > 254)
			{
				colorOld2 = Color.FromArgb(colorOld2.R-1, colorOld2.G, colorOld2.B);
			}
			else
			{
				colorOld2 = Color.FromArgb(colorOld2.R+1, colorOld2.G, colorOld2.B);
			}

			int nOldColor2 = colorOld2.ToArgb();
			for (int y = rcImage.Top; y < rcImage.Bottom; ++y) 
			{
				for (int x = rcImage.Left; x < rcImage.Right; ++x) 
				{
					if(nOldColor == *p)
					{
						*p = nOldColor2;
					}
					++p;
				}
			}
		}

		/// <summary>
		/// Runs a linear-style fill from point with colorNew, then applies the selection mask; a
		/// point outside the selection leaves the bitmap untouched.
		/// </summary>
		public static void FloodFiller(Bitmap bmp, Color colorNew, Point point, int nThreshold, Selection objSelection)
		{
			if(objSelection != null && !objSelection.Contains(point))
			{
				return;
			}

			SelectionProcessor b = 
				new SelectionProcessor(bmp, objSelection);
			
			FloodFiller ff = new FloodFiller();
			ff.Pt = point;
			ff.Bmp = bmp;
			ff.FillStyle = FloodFillStyle.Linear;
			ff.FillColor = colorNew;
			ff.FloodFill();
			b.ImplementMask();
			b.Dispose();
		}
	}
}
