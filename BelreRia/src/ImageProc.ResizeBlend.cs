/*
 * Runs pixel-level operations on System.Drawing bitmaps: a convolution with a caller-supplied
 * kernel applied in place inside a selection, a Graphics-based resize, a primary-screen capture,
 * two-layer compositing with opacity fades, and arithmetic combinations of two layers. The unsafe
 * routines lock a rectangle as 24bpp RGB, walk it row by row with raw byte pointers three bytes
 * per pixel in blue, green, red order, skip each row's padding (stride minus width times three)
 * and then unlock. AlphaBlending and Arithmetic build a canvas big enough for both layers and fill
 * it with a background colour. They then hand the per-pixel work to the helpers below, which write
 * straight into that canvas.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace BelreRia
{
	public partial class ImageProc
	{
		#region UserDefined
		///<summary>
		///Apply user defined kernels
		///</summary>
		///<param name="bmp">bmp image to be processed</param>
		///<param name="kernel">convolution kernel
		///Eg.(Emboss Laplacian)
		///-1 -1 -1
		///-1  8 -1
		///-1 -1 -1
		///</param>
		///<param name="objSelection">Selection Object</param>
		///<returns>bool indicating success or failure</returns>
		unsafe public static bool UserDefined(Bitmap bmp, CustomKernel kernel, Selection objSelection)
		{
			//new class to handle selections
			SelectionProcessor objSelectionProcessor = new SelectionProcessor(bmp, objSelection);

			// GDI+ returns format better on Rectangle structure rather than Rect
			Rectangle rect = objSelectionProcessor.SelectionRectangle;

			// The kernel is read row-major: entry (i, j) sits at index j * filterWidth + i,
			// because xw steps by filterWidth for each kernel row.
			int filterWidth = kernel.KernelWidth;
			int filterHeight = kernel.KernelHeight;

			int[] filter = kernel.Matrix;
			// Factor divides each weighted sum and is held as a long like the sums. Offset is
			// added after that division and before clamping to 0..255.
			long factor = kernel.Factor;
			if (factor == 0)
				factor = 1;		//if 0 change to 1 to avoid divide by zero

			int offset = kernel.Offset;

			//full image clone
			Bitmap bmpCopy = (Bitmap)bmp.Clone();

			// lock source bitmaps:
			BitmapData prSource = bmp.LockBits(rect, ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
			// Sums are read only from the copy and written only to the original, so pixels already
			// filtered in this pass never feed the windows of later pixels.
			BitmapData prCopy = bmpCopy.LockBits(rect, ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);

			int srcStride = prSource.Stride;
			IntPtr Scan0 = prSource.Scan0;
			IntPtr Canv = prCopy.Scan0;

			// Half-sizes centre the kernel on the output pixel; for a 3x3 kernel both are 1, so
			// the window spans x-1..x+1 and y-1..y+1.
			int filterOffset = filterHeight / 2;
			int filterOffset1 = filterWidth / 2;
			int calcOffset = 0;
			// byteOffset is the start of the current output row in the source, byteOffset2 the
			// start of the kernel row being read in the copy.
			int byteOffset = 0;
			int byteOffset2 = 0;

			int rgb;
			int yp, yw;
			int xp, xw;

			// scan columns
			int Height = rect.Height - 1;
			// Last valid column and row indices inside the locked rectangle, used to clamp window
			// reads to the border.
			int Width = rect.Width - 1;

			byte* pSrc = (byte*)(void*)Scan0;
			byte* pCanv = (byte*)(void*)Canv;

			long blue = 0;
			long green = 0;
			long red = 0;

			// Coordinates here are relative to the selection rectangle, since both locks start at
			// its top-left corner.
			for (int y = 0; y < rect.Height; ++y)
			{
				yw = y - filterOffset;
				int pixel = 0;

				for (int x = 0; x < rect.Width; ++x)
				{
					int xOffset = x - filterOffset1;
					blue = 0;
					green = 0;
					red = 0;

					xw = 0;

					for (int j = 0; j < filterHeight; ++j)
					{
						// Rows outside the rectangle are clamped to the edge row, which repeats
						// it: at y = 0 with a 3x3 kernel, j = 0 and j = 1 both read row 0, and j =
						// 2 reads row 1.
						yp = j + yw;
						if (yp < 0)
							yp = 0;
						else
							if (yp > Height)
								yp = Height;
						byteOffset2 = yp * prCopy.Stride;

						for (int i = 0; i < filterWidth; ++i)
						{
							// xw is the index of the first weight in kernel row j, so i + xw
							// selects column i of that row.
							rgb = filter[i + xw];
							// A zero weight adds nothing, so the pixel read and clamp are skipped.
							if (rgb != 0)				// ignore 0 values in array
							{
								xp = i + xOffset;
								if (xp < 0)
									xp = 0;		//replicate border
								else
									if (xp > Width)
										xp = Width;

								// Byte offset of the clamped neighbour in the copy: blue here,
								// green one byte later, red two bytes later.
								calcOffset = xp * 3 + byteOffset2;

								// A weight of 1 takes the branch without the multiply; both
								// branches add the same amounts.
								if (rgb != 1)			// *1 is the same as just adding.
								{
									blue += pCanv[calcOffset] * rgb;
									calcOffset++;
									green += pCanv[calcOffset] * rgb;
									calcOffset++;
									red += pCanv[calcOffset] * rgb;
								}
								else
								{
									blue += pCanv[calcOffset];
									calcOffset++;
									green += pCanv[calcOffset];
									calcOffset++;
									red += pCanv[calcOffset];
								}
							}
						}

						xw += filterWidth;
					}

					// pixel is the byte offset of the current column in the output row.
					calcOffset = pixel + byteOffset;
					if (kernel.Blue)
					{
						// Integer division truncates toward zero, then the value is clamped. With
						// the Laplacian from the summary, a flat area of 100 gives 800 - 800 = 0,
						// while a 200 pixel among 100s gives 1600 - 800 = 800, clamped to 255.
						int b = (int)((blue / factor) + offset);
						if (b > 255)
							b = 255;
						else
							if (b < 0)
								b = 0;
						// A disabled channel keeps its original byte; only the write position
						// moves on to the next channel.
						pSrc[calcOffset++] = (byte)b;
					}
					else
					{
						//EG. NO adjustments to image
						calcOffset++;
					}

					if (kernel.Green)
					{
						int b = (int)((green / factor) + offset);
						if (b > 255)
							b = 255;
						else
							if (b < 0)
								b = 0;
						pSrc[calcOffset++] = (byte)b;
					}
					else
					{
						//EG. NO adjustments to image
						calcOffset++;
					}

					if (kernel.Red)
					{
						int b = (int)((red / factor) + offset);
						if (b > 255)
							b = 255;
						else
							if (b < 0)
								b = 0;
						// Red is the last byte of the pixel, so there is no increment here; pixel
						// += 3 moves to the next one.
						pSrc[calcOffset] = (byte)b;
					}

					pixel += 3;
				}
				// Advancing by the stride, not by width * 3, steps over the row padding.
				byteOffset += srcStride;
			}

			// Unlock
			bmp.UnlockBits(prSource);
			// Both locks must be released before the selection processor and the copy are used or
			// disposed below.
			bmpCopy.UnlockBits(prCopy);

			objSelectionProcessor.ImplementMask();
			objSelectionProcessor.Dispose();
			bmpCopy.Dispose();
			GC.Collect();

			// Every path that finishes returns true; exceptions from locking or the selection
			// processor propagate to the caller.
			return true;
		}
		#endregion UserDefined

		#region Resize
		/// <summary>
		/// Draws the whole source, scaled, into a new bitmap of sizeNew using the given
		/// interpolation mode; the source is left unchanged and the caller owns the returned
		/// bitmap.
		/// </summary>
		public static Bitmap Resize(Bitmap bmp, Size sizeNew, InterpolationMode mode)
		{
			Bitmap bmpTemp = bmp;
			Bitmap bmpNew = new Bitmap(sizeNew.Width, sizeNew.Height);
			Graphics grTemp = System.Drawing.Graphics.FromImage(bmpNew);
			grTemp.InterpolationMode = mode;
			grTemp.SmoothingMode = SmoothingMode.AntiAlias;
			Rectangle rcSource = new Rectangle(0, 0, bmpTemp.Width, bmpTemp.Height);
			// The destination starts at (-1, -1) and is one pixel larger, so its right and bottom
			// edges still meet the bitmap edge. For a 100x50 target the image spans (-1, -1) to
			// (100, 50), and one pixel is clipped at the top and left.
			Rectangle rcDest = new Rectangle(-1, -1, sizeNew.Width + 1, sizeNew.Height + 1);
			grTemp.DrawImage(bmpTemp, rcDest, rcSource, GraphicsUnit.Pixel);

			return bmpNew;
		}
		#endregion Resize

		#region Capture
		unsafe public static Bitmap PerformCapture()
		{
			Bitmap bmpCapture;
			// The display device context only sets the format of the capture bitmap; drRoot is
			// replaced by GetHdc below.
			IntPtr drRoot = CreateDC("DISPLAY", null, null, (System.IntPtr)0);
			Graphics grRoot = Graphics.FromHdc(drRoot);

			Graphics grCapture;
			IntPtr hRoot;

			// The capture covers just the primary screen's bounds, copied from source point (0,
			// 0).
			bmpCapture = new Bitmap(System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width,
				System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height, grRoot);
			grCapture = Graphics.FromImage(bmpCapture);

			// Each GetHdc here is paired with a ReleaseHdc below; neither Graphics can be drawn on
			// while its HDC is held.
			drRoot = grRoot.GetHdc();
			hRoot = grCapture.GetHdc();

			// BitBlt copies the screen contents into the bitmap's device context, using the
			// raster-operation code given as its last argument.
			BitBlt(hRoot, 0, 0, System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width,
				System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height, drRoot, 0, 0, 0x00CC0020);

			grRoot.ReleaseHdc(drRoot);
			grCapture.ReleaseHdc(hRoot);

			return bmpCapture;
		}
		#endregion Capture

		#region AlphaBlending
		/// <summary>
		/// The canvas grows so both layers fit. A 100x100 request with a 50x50 fore image at (80,
		/// 10) has Right 130 &gt; 100, so the width becomes 131. The back layer is blended first
		/// and the fore layer over it, each in the mode named by its transition type. A type not
		/// tested here leaves that layer undrawn.
		/// </summary>
		public static Bitmap AlphaBlending(Size szResult, System.Drawing.Bitmap bmpBack, System.Drawing.Bitmap bmpFore,
			System.Drawing.Point ptBack, System.Drawing.Point ptFore, System.Drawing.Color clrBack, float fBackOpacity,
			float fForeOpacity, enTransitionType typeBack, enTransitionType typeFore, int BackTransition, int ForeTransition)
		{
			Rectangle rcFore = new Rectangle(ptFore, bmpFore.Size);
			Rectangle rcBack = new Rectangle(ptBack, bmpBack.Size);
			if (rcFore.Right > szResult.Width)
				szResult.Width = rcFore.Right + 1;
			if (rcFore.Bottom > szResult.Height)
				szResult.Height = rcFore.Bottom + 1;

			if (rcBack.Right > szResult.Width)
				szResult.Width = rcBack.Right + 1;
			if (rcBack.Bottom > szResult.Height)
				szResult.Height = rcBack.Bottom + 1;

			Bitmap bmpTemp = new Bitmap(szResult.Width, szResult.Height);
			Graphics grTemp = System.Drawing.Graphics.FromImage(bmpTemp);
			// The background colour shows wherever no layer covers the canvas and underlies any
			// blend with opacity below 1.
			grTemp.FillRectangle(new SolidBrush(clrBack), 0, 0, szResult.Width, szResult.Height);

			//Add backImage - NOR
			if (typeBack == enTransitionType.None)
				AddAlphaImage(bmpTemp, bmpBack, rcBack, fBackOpacity);

			if (typeBack == enTransitionType.Left || typeBack == enTransitionType.Right ||
				typeBack == enTransitionType.Top || typeBack == enTransitionType.Bottom)
				//Add backImage - DIR
				AddAlphaImageDirection(bmpTemp, bmpBack, rcBack, fBackOpacity, typeBack, BackTransition);

			//Add backImage - RECT
			if (typeBack == enTransitionType.Rectangular)
				AddAlphaImageRectangle(bmpTemp, bmpBack, rcBack, fBackOpacity, BackTransition);

			//Add backImage - Circle
			if (typeBack == enTransitionType.Circular)
				AddAlphaImageCircle(bmpTemp, bmpBack, rcBack, fBackOpacity, BackTransition);

			//Add foreImage - NOR
			if (typeFore == enTransitionType.None)
				AddAlphaImage(bmpTemp, bmpFore, rcFore, fForeOpacity);

			if (typeFore == enTransitionType.Left || typeFore == enTransitionType.Right ||
				typeFore == enTransitionType.Top || typeFore == enTransitionType.Bottom)
				//Add foreImage - DIR
				AddAlphaImageDirection(bmpTemp, bmpFore, rcFore, fForeOpacity, typeFore, ForeTransition);

			//Add foreImage - RECT
			if (typeFore == enTransitionType.Rectangular)
				AddAlphaImageRectangle(bmpTemp, bmpFore, rcFore, fForeOpacity, ForeTransition);

			//Add foreImage - Circle
			if (typeFore == enTransitionType.Circular)
				AddAlphaImageCircle(bmpTemp, bmpFore, rcFore, fForeOpacity, ForeTransition);

			return bmpTemp;
		}

		/// <summary>
		/// Each channel becomes final * (1 - o) + image * o, truncated to a byte. Final 200, image
		/// 100 and o = 0.25 give 150 + 25 = 175.
		/// </summary>
		unsafe public static void AddAlphaImage(Bitmap bmpFinal, Bitmap bmpImage, Rectangle rcImage, float fOpacity)
		{
			Rectangle rcSource = rcImage;
			// rcSource is rcImage moved to the origin: the image is read from its own top-left
			// while the same-sized area at rcImage in the canvas is written.
			rcSource.X -= rcImage.X;
			rcSource.Y -= rcImage.Y;
			BitmapData prFinal = bmpFinal.LockBits(rcImage, ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
			BitmapData prImage = bmpImage.LockBits(rcSource, ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);

			int finalStride = prFinal.Stride;
			IntPtr Scan0 = prFinal.Scan0;
			IntPtr ImageScan0 = prImage.Scan0;
			// Bytes left in each row after width * 3; adding them at the end of the row moves the
			// pointer to the next row's start.
			int byteOffset = finalStride - (rcImage.Width * 3);
			int imageOffset = prImage.Stride - (rcImage.Width * 3);

			byte* pFinal = (byte*)(void*)Scan0;
			byte* pImage = (byte*)(void*)ImageScan0;

			for (int y = 0; y < rcImage.Height; ++y)
			{
				for (int x = 0; x < rcImage.Width; ++x, pFinal += 3, pImage += 3)
				{
					*(pFinal) = (byte)((*pFinal * (1f - fOpacity)) + (*pImage * fOpacity));
					*(pFinal + 1) = (byte)((*(pFinal + 1) * (1f - fOpacity)) + (*(pImage + 1) * fOpacity));
					*(pFinal + 2) = (byte)((*(pFinal + 2) * (1f - fOpacity)) + (*(pImage + 2) * fOpacity));
				}
				pFinal += byteOffset;
				pImage += imageOffset;
			}

			bmpFinal.UnlockBits(prFinal);
			bmpImage.UnlockBits(prImage);
		}

		/// <summary>
		/// Fades opacity in along one edge over nTransition pixels. For Top with nTransition 10 and
		/// opacity 0.8, row 5 gets 0.4. For Bottom with height 100, row 95 gets 5/10 * 0.8 = 0.4
		/// and the last row 0.08. With nTransition 0 no ramp test is ever true, so opacity stays
		/// full and nothing is divided.
		/// </summary>
		unsafe public static void AddAlphaImageDirection(Bitmap bmpFinal, Bitmap bmpImage, Rectangle rcImage, float fOpacity, enTransitionType type, int nTransition)
		{
			float fCO = fOpacity;

			Rectangle rcSource = rcImage;
			rcSource.X -= rcImage.X;
			rcSource.Y -= rcImage.Y;
			BitmapData prFinal = bmpFinal.LockBits(rcImage, ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
			BitmapData prImage = bmpImage.LockBits(rcSource, ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);

			int finalStride = prFinal.Stride;
			IntPtr Scan0 = prFinal.Scan0;
			IntPtr ImageScan0 = prImage.Scan0;
			int byteOffset = finalStride - (rcImage.Width * 3);
			int imageOffset = prImage.Stride - (rcImage.Width * 3);

			byte* pFinal = (byte*)(void*)Scan0;
			byte* pImage = (byte*)(void*)ImageScan0;

			for (int y = 0; y < rcImage.Height; ++y)
			{
				// Vertical fades are computed once per row and horizontal ones per pixel; fCO is
				// reset first each time so a ramp value never carries over.
				if (type == enTransitionType.Bottom || type == enTransitionType.Top)
				{
					fCO = fOpacity;

					if (type == enTransitionType.Top && y < nTransition)
						fCO = ((float)y / (float)nTransition) * fOpacity;
					if (type == enTransitionType.Bottom && rcImage.Height - y < nTransition)
						fCO = ((float)(rcImage.Height - y) / (float)nTransition) * fOpacity;
				}

				for (int x = 0; x < rcImage.Width; ++x, pFinal += 3, pImage += 3)
				{
					if (type == enTransitionType.Left || type == enTransitionType.Right)
					{
						fCO = fOpacity;
						if (type == enTransitionType.Left && x < nTransition)
							fCO = ((float)x / (float)nTransition) * fOpacity;
						if (type == enTransitionType.Right && rcImage.Width - x < nTransition)
							fCO = ((float)(rcImage.Width - x) / (float)nTransition) * fOpacity;
					}

					*(pFinal) = (byte)((*pFinal * (1f - fCO)) + (*pImage * fCO));
					*(pFinal + 1) = (byte)((*(pFinal + 1) * (1f - fCO)) + (*(pImage + 1) * fCO));
					*(pFinal + 2) = (byte)((*(pFinal + 2) * (1f - fCO)) + (*(pImage + 2) * fCO));
				}
				pFinal += byteOffset;
				pImage += imageOffset;
			}

			bmpFinal.UnlockBits(prFinal);
			bmpImage.UnlockBits(prImage);
		}

		/// <summary>
		/// Applies both ramps and uses the smaller, so all four edges fade and corners take the
		/// stronger fade. With nTransition 10 and opacity 1, pixel (2, 5) gets min(0.2, 0.5) = 0.2.
		/// </summary>
		unsafe public static void AddAlphaImageRectangle(Bitmap bmpFinal, Bitmap bmpImage, Rectangle rcImage, float fOpacity, int nTransition)
		{
			float fCO = fOpacity;
			float fCX = fOpacity;
			float fCY = fOpacity;

			Rectangle rcSource = rcImage;
			rcSource.X -= rcImage.X;
			rcSource.Y -= rcImage.Y;
			BitmapData prFinal = bmpFinal.LockBits(rcImage, ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
			BitmapData prImage = bmpImage.LockBits(rcSource, ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);

			int finalStride = prFinal.Stride;
			IntPtr Scan0 = prFinal.Scan0;
			IntPtr ImageScan0 = prImage.Scan0;
			int byteOffset = finalStride - rcImage.Width * 3;
			int imageOffset = prImage.Stride - (rcImage.Width * 3);

			byte* pFinal = (byte*)(void*)Scan0;
			byte* pImage = (byte*)(void*)ImageScan0;

			for (int y = 0; y < rcImage.Height; ++y)
			{
				fCY = fOpacity;
				if (y < nTransition)
					fCY = ((float)y / (float)nTransition) * fOpacity;
				// Near-side and far-side tests both run. When the image is under 2 * nTransition
				// wide or tall, the far-side value replaces the near-side one: width 10, x = 3
				// gives 0.3, then 0.7.
				if (rcImage.Height - y < nTransition)
					fCY = ((float)(rcImage.Height - y) / (float)nTransition) * fOpacity;

				for (int x = 0; x < rcImage.Width; ++x, pFinal += 3, pImage += 3)
				{
					fCX = fOpacity;
					if (x < nTransition)
						fCX = ((float)x / (float)nTransition) * fOpacity;
					if (rcImage.Width - x < nTransition)
						fCX = ((float)(rcImage.Width - x) / (float)nTransition) * fOpacity;

					fCO = (float)Math.Min(fCX, fCY);

					*(pFinal) = (byte)((*pFinal * (1f - fCO)) + (*pImage * fCO));
					*(pFinal + 1) = (byte)((*(pFinal + 1) * (1f - fCO)) + (*(pImage + 1) * fCO));
					*(pFinal + 2) = (byte)((*(pFinal + 2) * (1f - fCO)) + (*(pImage + 2) * fCO));
				}
				pFinal += byteOffset;
				pImage += imageOffset;
			}

			bmpFinal.UnlockBits(prFinal);
			bmpImage.UnlockBits(prImage);
		}

		/// <summary>
		/// Fades by distance from the centre. The full radius is the larger half-size, and opacity
		/// ramps to zero over the last nTransition pixels inside it; points beyond it get opacity 0
		/// and keep the canvas pixel. In a 200x100 image nR is 100, the corner lies 111.8 away and
		/// stays untouched. With nTransition 20, a point 90 away gets 10/20 of the opacity.
		/// </summary>
		unsafe public static void AddAlphaImageCircle(Bitmap bmpFinal, Bitmap bmpImage, Rectangle rcImage, float fOpacity, int nTransition)
		{
			float fCO = fOpacity;

			Rectangle rcSource = rcImage;
			rcSource.X -= rcImage.X;
			rcSource.Y -= rcImage.Y;
			BitmapData prFinal = bmpFinal.LockBits(rcImage, ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
			BitmapData prImage = bmpImage.LockBits(rcSource, ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);

			int finalStride = prFinal.Stride;
			IntPtr Scan0 = prFinal.Scan0;
			IntPtr ImageScan0 = prImage.Scan0;
			int byteOffset = finalStride - (rcImage.Width * 3);
			int imageOffset = prImage.Stride - (rcImage.Width * 3);

			int midX = rcImage.Width / 2;
			int midY = rcImage.Height / 2;
			double nR = Math.Max(midX, midY);

			byte* pFinal = (byte*)(void*)Scan0;
			byte* pImage = (byte*)(void*)ImageScan0;

			for (int y = 0; y < rcImage.Height; ++y)
			{
				// ny and nx are absolute distances from the centre row and column.
				int ny = y;
				if (y > midY)
					ny = y - midY;
				else
					ny = midY - y;

				for (int x = 0; x < rcImage.Width; ++x, pFinal += 3, pImage += 3)
				{
					int nx = x;
					if (x > midX)
						nx = x - midX;
					else
						nx = midX - x;

					double dR = System.Math.Sqrt((double)(nx * nx) + (ny * ny));

					fCO = fOpacity;
					// The test truncates nR - dR to an int, but the ramp uses the exact double,
					// clamped at 0 for points outside the radius.
					if ((int)(nR - dR) < nTransition)
						fCO = ((float)Math.Max(nR - dR, 0) / (float)nTransition) * fOpacity;

					*(pFinal) = (byte)((*pFinal * (1f - fCO)) + (*pImage * fCO));
					*(pFinal + 1) = (byte)((*(pFinal + 1) * (1f - fCO)) + (*(pImage + 1) * fCO));
					*(pFinal + 2) = (byte)((*(pFinal + 2) * (1f - fCO)) + (*(pImage + 2) * fCO));
				}
				pFinal += byteOffset;
				pImage += imageOffset;
			}

			bmpFinal.UnlockBits(prFinal);
			bmpImage.UnlockBits(prImage);
		}
		#endregion AlphaBlending

		#region Arithmetic
		/// <summary>
		/// Sizes and fills the canvas as AlphaBlending does, draws the back layer and then the fore
		/// layer unscaled, and combines the two only where their rectangles overlap. Outside the
		/// overlap each layer appears as drawn. An operation value with no case leaves the overlap
		/// showing the back image.
		/// </summary>
		public static Bitmap Arithmetic(Size szResult, System.Drawing.Bitmap bmpBack, System.Drawing.Bitmap bmpFore,
			System.Drawing.Point ptBack, System.Drawing.Point ptFore, enArithmeticOperation operation, Color clrBack, enColorChannel RGBChannel)
		{
			Rectangle rcFore = new Rectangle(ptFore, bmpFore.Size);
			Rectangle rcBack = new Rectangle(ptBack, bmpBack.Size);
			if (rcFore.Right > szResult.Width)
				szResult.Width = rcFore.Right + 1;
			if (rcFore.Bottom > szResult.Height)
				szResult.Height = rcFore.Bottom + 1;

			if (rcBack.Right > szResult.Width)
				szResult.Width = rcBack.Right + 1;
			if (rcBack.Bottom > szResult.Height)
				szResult.Height = rcBack.Bottom + 1;

			// Starts as the back rectangle in canvas coordinates; Intersect below narrows it to
			// the overlap with the fore rectangle.
			Rectangle rcProcess = rcBack;

			Bitmap bmpTemp = new Bitmap(szResult.Width, szResult.Height);
			Graphics grTemp = System.Drawing.Graphics.FromImage(bmpTemp);
			grTemp.FillRectangle(new SolidBrush(clrBack), 0, 0, szResult.Width, szResult.Height);

			grTemp.DrawImageUnscaled(bmpBack, ptBack);
			grTemp.DrawImageUnscaled(bmpFore, ptFore);

			if (rcProcess.IntersectsWith(rcFore))
			{
				// Redrawing the back image restores back pixels in the overlap, which the fore
				// draw covered, so the helpers combine back (from the canvas) with fore (from
				// bmpFore).
				grTemp.DrawImageUnscaled(bmpBack, ptBack);

				rcProcess.Intersect(rcFore);

				switch (operation)
				{
					case enArithmeticOperation.Add:
						AddImages(bmpTemp, bmpFore, rcProcess, rcFore, RGBChannel); break;
					case enArithmeticOperation.Substract:
						SubtractImages(bmpTemp, bmpFore, rcProcess, rcFore, RGBChannel); break;
					case enArithmeticOperation.Lightest:
						Lightest(bmpTemp, bmpFore, rcProcess, rcFore, RGBChannel); break;
					case enArithmeticOperation.Darkest:
						Darkest(bmpTemp, bmpFore, rcProcess, rcFore, RGBChannel); break;
					case enArithmeticOperation.Difference:
						Difference(bmpTemp, bmpFore, rcProcess, rcFore, RGBChannel); break;
					case enArithmeticOperation.Average:
						Average(bmpTemp, bmpFore, rcProcess, rcFore, RGBChannel); break;
					case enArithmeticOperation.OR:
						LogicalOR(bmpTemp, bmpFore, rcProcess, rcFore, RGBChannel); break;
					case enArithmeticOperation.AND:
						LogicalAND(bmpTemp, bmpFore, rcProcess, rcFore, RGBChannel); break;
					case enArithmeticOperation.Multiply:
						MultiplyImages(bmpTemp, bmpFore, rcProcess, rcFore, RGBChannel); break;
				}
			}
			return bmpTemp;
		}

		/// <summary>
		/// Saturating add over the overlap. Gray adds each channel (200 + 100 gives 255). Red,
		/// Green or Blue adds only that channel and writes the sum into all three bytes, giving a
		/// grey pixel.
		/// </summary>
		unsafe public static void AddImages(Bitmap bmpResult, Bitmap bmpFore, Rectangle rcProcess, Rectangle rcFore, enColorChannel channel)
		{
			Rectangle rcSource = rcProcess;
			// Moves the overlap into fore coordinates: an overlap at canvas (50, 40) with fore at
			// (30, 20) reads fore from (20, 20).
			rcSource.X -= rcFore.X;
			rcSource.Y -= rcFore.Y;
			BitmapData prResult = bmpResult.LockBits(rcProcess, ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
			BitmapData prFore = bmpFore.LockBits(rcSource, ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);

			int srcStride = prResult.Stride;
			IntPtr Scan0 = prResult.Scan0;
			IntPtr ImageScan0 = prFore.Scan0;
			int byteOffset = srcStride - (rcProcess.Width * 3);
			int foreOffset = prFore.Stride - (rcProcess.Width * 3);

			byte* pSrc = (byte*)(void*)Scan0;
			byte* pImage = (byte*)(void*)ImageScan0;

			for (int y = 0; y < rcProcess.Height; ++y)
			{
				for (int x = 0; x < rcProcess.Width; ++x, pSrc += 3, pImage += 3)
				{
					switch (channel)
					{
						case enColorChannel.Gray:
							*(pSrc) = (byte)Math.Min((*pSrc + *pImage), 255);
							*(pSrc + 1) = (byte)Math.Min((*(pSrc + 1) + *(pImage + 1)), 255);
							*(pSrc + 2) = (byte)Math.Min((*(pSrc + 2) + *(pImage + 2)), 255);
							break;
						case enColorChannel.Red:
							*(pSrc) = *(pSrc + 1) = *(pSrc + 2) = (byte)Math.Min((*(pSrc + 2) + *(pImage + 2)), 255);
							break;
						case enColorChannel.Green:
							*(pSrc) = *(pSrc + 1) = *(pSrc + 2) = (byte)Math.Min((*(pSrc + 1) + *(pImage + 1)), 255);
							break;
						case enColorChannel.Blue:
							*(pSrc) = *(pSrc + 1) = *(pSrc + 2) = (byte)Math.Min((*pSrc + *pImage), 255);
							break;
					}
				}
				pSrc += byteOffset;
				pImage += foreOffset;
			}

			bmpResult.UnlockBits(prResult);
			bmpFore.UnlockBits(prFore);
		}

		/// <summary>
		/// Subtracts fore from the canvas with a floor of 0, so 50 - 80 gives 0. The channel modes
		/// match AddImages.
		/// </summary>
		unsafe public static void SubtractImages(Bitmap bmpResult, Bitmap bmpFore, Rectangle rcProcess, Rectangle rcFore, enColorChannel channel)
		{
			Rectangle rcSource = rcProcess;
			rcSource.X -= rcFore.X;
			rcSource.Y -= rcFore.Y;
			BitmapData prResult = bmpResult.LockBits(rcProcess, ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
			BitmapData prFore = bmpFore.LockBits(rcSource, ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);

			int srcStride = prResult.Stride;
			IntPtr Scan0 = prResult.Scan0;
			IntPtr ImageScan0 = prFore.Scan0;
			int byteOffset = srcStride - (rcProcess.Width * 3);
			int foreOffset = prFore.Stride - (rcProcess.Width * 3);

			byte* pSrc = (byte*)(void*)Scan0;
			byte* pImage = (byte*)(void*)ImageScan0;

			for (int y = 0; y < rcProcess.Height; ++y)
			{
				for (int x = 0; x < rcProcess.Width; ++x, pSrc += 3, pImage += 3)
				{
					switch (channel)
					{
						case enColorChannel.Gray:
							*(pSrc) = (byte)Math.Max((*pSrc - *pImage), 0);
							*(pSrc + 1) = (byte)Math.Max((*(pSrc + 1) - *(pImage + 1)), 0);
							*(pSrc + 2) = (byte)Math.Max((*(pSrc + 2) - *(pImage + 2)), 0);
							break;
						case enColorChannel.Red:
							*(pSrc) = *(pSrc + 1) = *(pSrc + 2) = (byte)Math.Max((*(pSrc + 2) - *(pImage + 2)), 0);
							break;
						case enColorChannel.Green:
							*(pSrc) = *(pSrc + 1) = *(pSrc + 2) = (byte)Math.Max((*(pSrc + 1) - *(pImage + 1)), 0);
							break;
						case enColorChannel.Blue:
							*(pSrc) = *(pSrc + 1) = *(pSrc + 2) = (byte)Math.Max((*pSrc - *pImage), 0);
							break;
					}
				}
				pSrc += byteOffset;
				pImage += foreOffset;
			}

			bmpResult.UnlockBits(prResult);
			bmpFore.UnlockBits(prFore);
		}

		/// <summary>
		/// Absolute difference, so 50 and 80 give 30 in either order; the result always fits a
		/// byte, so it is not clamped.
		/// </summary>
		unsafe public static void Difference(Bitmap bmpResult, Bitmap bmpFore, Rectangle rcProcess, Rectangle rcFore, enColorChannel channel)
		{
			Rectangle rcSource = rcProcess;
			rcSource.X -= rcFore.X;
			rcSource.Y -= rcFore.Y;
			BitmapData prResult = bmpResult.LockBits(rcProcess, ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
			BitmapData prFore = bmpFore.LockBits(rcSource, ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);

			int srcStride = prResult.Stride;
			IntPtr Scan0 = prResult.Scan0;
			IntPtr ImageScan0 = prFore.Scan0;
			int byteOffset = srcStride - (rcProcess.Width * 3);
			int foreOffset = prFore.Stride - (rcProcess.Width * 3);

			byte* pSrc = (byte*)(void*)Scan0;
			byte* pImage = (byte*)(void*)ImageScan0;

			for (int y = 0; y < rcProcess.Height; ++y)
			{
				for (int x = 0; x < rcProcess.Width; ++x, pSrc += 3, pImage += 3)
				{
					switch (channel)
					{
						case enColorChannel.Gray:
							*(pSrc) = (byte)Math.Abs(*pSrc - *pImage);
							*(pSrc + 1) = (byte)Math.Abs(*(pSrc + 1) - *(pImage + 1));
							*(pSrc + 2) = (byte)Math.Abs(*(pSrc + 2) - *(pImage + 2));
							break;
						case enColorChannel.Red:
							*(pSrc) = *(pSrc + 1) = *(pSrc + 2) = (byte)Math.Abs(*(pSrc + 2) - *(pImage + 2));
							break;
						case enColorChannel.Green:
							*(pSrc) = *(pSrc + 1) = *(pSrc + 2) = (byte)Math.Abs(*(pSrc + 1) - *(pImage + 1));
							break;
						case enColorChannel.Blue:
							*(pSrc) = *(pSrc + 1) = *(pSrc + 2) = (byte)Math.Abs(*pSrc - *pImage);
							break;
					}
				}
				pSrc += byteOffset;
				pImage += foreOffset;
			}

			bmpResult.UnlockBits(prResult);
			bmpFore.UnlockBits(prFore);
		}

		/// <summary>
		/// Keeps the larger value, per channel in Gray mode, or of the chosen channel copied to all
		/// three bytes otherwise.
		/// </summary>
		unsafe public static void Lightest(Bitmap bmpResult, Bitmap bmpFore, Rectangle rcProcess, Rectangle rcFore, enColorChannel channel)
		{
			Rectangle rcSource = rcProcess;
			rcSource.X -= rcFore.X;
			rcSource.Y -= rcFore.Y;
			BitmapData prResult = bmpResult.LockBits(rcProcess, ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
			BitmapData prFore = bmpFore.LockBits(rcSource, ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);

			int srcStride = prResult.Stride;
			IntPtr Scan0 = prResult.Scan0;
			IntPtr ImageScan0 = prFore.Scan0;
			int byteOffset = srcStride - (rcProcess.Width * 3);
			int foreOffset = prFore.Stride - (rcProcess.Width * 3);

			byte* pSrc = (byte*)(void*)Scan0;
			byte* pImage = (byte*)(void*)ImageScan0;

			for (int y = 0; y < rcProcess.Height; ++y)
			{
				for (int x = 0; x < rcProcess.Width; ++x, pSrc += 3, pImage += 3)
				{
					switch (channel)
					{
						case enColorChannel.Gray:
							*(pSrc) = (byte)Math.Max(*pSrc, *pImage);
							*(pSrc + 1) = (byte)Math.Max(*(pSrc + 1), *(pImage + 1));
							*(pSrc + 2) = (byte)Math.Max(*(pSrc + 2), *(pImage + 2));
							break;
						case enColorChannel.Red:
							*(pSrc) = *(pSrc + 1) = *(pSrc + 2) = (byte)Math.Max(*(pSrc + 2), *(pImage + 2));
							break;
						case enColorChannel.Green:
							*(pSrc) = *(pSrc + 1) = *(pSrc + 2) = (byte)Math.Max(*(pSrc + 1), *(pImage + 1));
							break;
						case enColorChannel.Blue:
							*(pSrc) = *(pSrc + 1) = *(pSrc + 2) = (byte)Math.Max(*pSrc, *pImage);
							break;
					}
				}
				pSrc += byteOffset;
				pImage += foreOffset;
			}

			bmpResult.UnlockBits(prResult);
			bmpFore.UnlockBits(prFore);
		}
		#endregion Arithmetic
	}
}
