/*
 * Applies 3×3 and wider neighbourhood filters to 24-bit pixel data inside a selection rectangle,
 * changing the bitmap in place. The unsafe filters build a SelectionProcessor from the bitmap and
 * selection, clone the bitmap as an unchanging source, and lock both over the selection rectangle.
 * They read neighbours from the clone and write results into the original, then unlock both, run
 * ImplementMask, and dispose the processor and clone. FilterCustom evaluates a Kernel's
 * per-position lookup tables and repeats border pixels at the edges. The edge filters work byte by
 * byte on one channel at a time and leave bands near the edges unwritten. The remaining methods
 * only configure a Kernel and pass it to Filter or FilterShift.
 */
namespace BelreRia
{
	using System;
	using System.Drawing;
	using System.Drawing.Imaging; 
	
	/// <summary>
	/// Class with filter implementation.
	/// </summary>
	public partial class ImageProc
	{
		/// <summary>
		/// Custom kernel filter.
		/// </summary>
		public static unsafe bool FilterCustom ( Bitmap bmp ,Kernel m,Selection objSelection)
		{
			// SelectionRectangle bounds every lock and loop below, and all pointer offsets are
			// relative to its top-left corner.
			SelectionProcessor objSelectionProcessor=new SelectionProcessor(bmp,objSelection);
			Rectangle rect=objSelectionProcessor.SelectionRectangle;
			// pixel holds one channel's result before it is clamped to 0..255. A Factor of 0 is
			// rejected next, before anything is cloned or locked, because every channel sum is
			// divided by it.
			int pixel;  
			// Check kernel.
			if (m.Factor == 0.0f)
				return false;
			
			// Clone image.
			Bitmap tmp = (Bitmap) bmp.Clone();
		
			// The clone is the read-only source, so every output uses unfiltered neighbours;
			// reading and writing bmp alike would feed already filtered values into the next
			// pixel's sum. Both lock the same rectangle as 24bpp with ReadWrite, so GDI+ presents
			// other formats in this layout and writes changes back on UnlockBits.
			BitmapData bmData = bmp.LockBits( rect, ImageLockMode.ReadWrite, 
												PixelFormat.Format24bppRgb );
			BitmapData bmTmp = tmp.LockBits( rect, ImageLockMode.ReadWrite,
												PixelFormat.Format24bppRgb );
			// Addition varibles.		
			int pixitr = 0;
			
			// Setup pixel widths.
			int stride = bmData.Stride;
			// Both buffers are walked with bmData's stride; they cover the same rectangle in the
			// same format, so their row layouts match.
			IntPtr pData = bmData.Scan0;
			IntPtr pTmp = bmTmp.Scan0;
			
			// Pixel with widths.
			#region Constatnt varibales.

			int pixit2 = pixitr + 1;
			// pixitr..pixit9 are byte offsets into the row feeding the kernel's middle row, and
			// stride..stride18 into the row feeding its bottom row; adding 0..8 steps through the
			// B,G,R bytes of three pixels. Here both sets start on row 0 and row 1, so row 0 also
			// stands in for the missing row above.
			int pixit3 = pixitr + 2;
			int pixit4 = pixitr + 3;
			int pixit5 = pixitr + 4;
			int pixit6 = pixitr + 5;
			int pixit7 = pixitr + 6;
			int pixit8 = pixitr + 7;
			int pixit9 = pixitr + 8;
			
			int stride1 = stride + 1;
			int stride12 = stride + 2;
			int stride13 = stride + 3;
			int stride14 = stride + 4;
			int stride15 = stride + 5;
			int stride16 = stride + 6;
			int stride17 = stride + 7;
			int stride18 = stride + 8;

			#endregion
			// Get the reference PIXELS.
			byte* pbin = (byte*)(void*)pData;
			byte* pbtmp = (byte*)(void*)pTmp;
			
			// Calc offsets.
			int nOffset = stride - rect.Width * 3+6;
			int nWidth = rect.Width - (2);
			int nHeight = rect.Height - (2);
			
			#region First row.

			// Top-left pixel. In 24bppRgb memory the order is blue, green, red, so red sits at +2,
			// green at +1 and blue at +0. ac11 and ac12 read the same byte, repeating the left
			// column, and the top kernel row reuses row 0, so out-of-image neighbours take the
			// nearest edge value.
			if (m.red)
			{
				// Each acNN table is indexed by a source channel byte 0..255; the nine entries are
				// summed, divided by Factor, truncated toward zero by the int cast, and then
				// Offset is added.
				pixel = (int)(
							(m.ac11[(int)*(pbtmp + 2)] +
							 m.ac12[(int)*(pbtmp + 2)] +
							 m.ac13[(int)*(pbtmp + 5)] +
							 m.ac21[(int)pbtmp[pixit3]] +
							 m.ac22[(int)pbtmp[pixit3]] +
							 m.ac23[(int)pbtmp[pixit6]] +
							 m.ac31[(int)pbtmp[stride12]] +
							 m.ac32[(int)pbtmp[stride12]] +
							 m.ac33[(int)pbtmp[stride15]]
							) / m.Factor)
							+ m.Offset;

				// Clamp to the byte range: a result of -12 stores 0 and one of 300 stores 255.
				if (pixel < 0)
					pixel = 0;
				if (pixel > 255)
					pixel = 255;
				
				pbin[pixit3] = (byte)pixel;
			}
			// Green and blue repeat the red sum one and two bytes lower. Each channel runs only
			// when its flag on the kernel is set, so channels left off keep their original bytes.
			if (m.green)
			{
				pixel = (int)(
							(m.ac11[(int)*(pbtmp + 1)] +
							 m.ac12[(int)*(pbtmp + 1)] +
							 m.ac13[(int)*(pbtmp + 4)] +
							 m.ac21[(int)pbtmp[pixit2]] +
							 m.ac22[(int)pbtmp[pixit2]] +
							 m.ac23[(int)pbtmp[pixit5]] +
							 m.ac31[(int)pbtmp[stride1]] +
							 m.ac32[(int)pbtmp[stride1]] +
							 m.ac33[(int)pbtmp[stride14]]
							) / m.Factor)
							+ m.Offset;
				
				if (pixel < 0)
					pixel = 0;
				if (pixel > 255)
					pixel = 255;
				
				pbin[pixit2] = (byte)pixel;
			}
			if (m.blue)
			{
				pixel = (int)(
							(m.ac11[(int)*pbtmp] +
							 m.ac12[(int)*pbtmp] +
							 m.ac13[(int)*(pbtmp + 3)] +
							 m.ac21[(int)pbtmp[pixitr]] +
							 m.ac22[(int)pbtmp[pixitr]] +
							 m.ac23[(int)pbtmp[pixit4]] +
							 m.ac31[(int)pbtmp[stride]] +
							 m.ac32[(int)pbtmp[stride]] +
							 m.ac33[(int)pbtmp[stride13]]
							) / m.Factor)
							+ m.Offset;
				
				if (pixel < 0)
					pixel = 0;
				if (pixel > 255)
					pixel = 255;
				
				pbin[pixitr] = (byte)pixel;
			}
			
			// Back to the start.
			pbin = (byte*)(void*)pData;
			// The corner code did not move the pointers; this leaves them on the rectangle's first
			// byte for the row scan.
			pbtmp = (byte*)(void*)pTmp;
			
			// Interior of the top row: at step x the source pixels are x, x+1 and x+2, and the
			// result goes to pixel x+1 (offset pixit6 for red, pixit5 green, pixit4 blue). Each
			// pass moves both pointers one pixel, so they end on pixel Width - 2.
			for (int x = 0; x <nWidth; ++x)
			{
				// Calc.	
				
				if (m.red)
				{
					pixel = (int)(
								(m.ac11[(int)*(pbtmp + 2)] +
								 m.ac12[(int)*(pbtmp + 5)] +
								 m.ac13[(int)*(pbtmp + 8)] +
								 m.ac21[(int)pbtmp[pixit3]] +
								 m.ac22[(int)pbtmp[pixit6]] +
								 m.ac23[(int)pbtmp[pixit9]] +
								 m.ac31[(int)pbtmp[stride12]] +
								 m.ac32[(int)pbtmp[stride15]] +
								 m.ac33[(int)pbtmp[stride18]]
								) / m.Factor)
								+ m.Offset;

					// Chech bounds.
					if (pixel < 0)
						pixel = 0;
					if (pixel > 255)
						pixel = 255;

					// Set new pixel.
					pbin[pixit6] = (byte)pixel;
				}
				if (m.green )
				{
					pixel = (int)(
								(m.ac11[(int)*(pbtmp + 1)] +
								 m.ac12[(int)*(pbtmp + 4)] +
								 m.ac13[(int)*(pbtmp + 7)] +
								 m.ac21[(int)pbtmp[pixit2]] +
								 m.ac22[(int)pbtmp[pixit5]] +
								 m.ac23[(int)pbtmp[pixit8]] +
								 m.ac31[(int)pbtmp[stride1]] +
								 m.ac32[(int)pbtmp[stride14]] +
								 m.ac33[(int)pbtmp[stride17]]
								) / m.Factor)
								+ m.Offset;

					// Chech bounds.
					if (pixel < 0)
						pixel = 0;
					if (pixel > 255)
						pixel = 255;

					// Set new pixel.
					pbin[pixit5] = (byte)pixel;
				}
				if (m.blue)
				{
					pixel = (int)(
								(m.ac11[(int)*pbtmp] +
								 m.ac12[(int)*(pbtmp + 3)] +
								 m.ac13[(int)*(pbtmp + 6)] +
								 m.ac21[(int)pbtmp[pixitr]] +
								 m.ac22[(int)pbtmp[pixit4]] +
								 m.ac23[(int)pbtmp[pixit7]] +
								 m.ac31[(int)pbtmp[stride]] +
								 m.ac32[(int)pbtmp[stride13]] +
								 m.ac33[(int)pbtmp[stride16]]
								) / m.Factor)
								+ m.Offset;

					// Chech bounds.
					if (pixel < 0)
						pixel = 0;
					if (pixel > 255)
						pixel = 255;

					// Set new pixel.
					pbin[pixit4] = (byte)pixel;
				}
				// Shift pixels.
				pbin = (byte*)((long)pbin + 3);
				pbtmp = (byte*)((long)pbtmp + 3);

			}
			
			// Top-right pixel: with the pointers on pixel Width - 2, ac13 reads the same byte as
			// ac12, repeating the last column, and the result goes to pixel Width - 1.
			if (m.red)
			{
				pixel = (int)(
							(m.ac11[(int)*(pbtmp + 2)] +
							 m.ac12[(int)*(pbtmp + 5)] +
							 m.ac13[(int)*(pbtmp + 5)] +
							 m.ac21[(int)pbtmp[pixit3]] +
							 m.ac22[(int)pbtmp[pixit6]] +
							 m.ac23[(int)pbtmp[pixit6]] +
							 m.ac31[(int)pbtmp[stride12]] +
							 m.ac32[(int)pbtmp[stride15]] +
							 m.ac33[(int)pbtmp[stride15]]
							) / m.Factor)
							+ m.Offset;

				if (pixel < 0)
					pixel = 0;
				if (pixel > 255)
					pixel = 255;
				
				pbin[pixit6] = (byte)pixel;
			}
			if (m.green)
			{
				pixel = (int)(
							(m.ac11[(int)*(pbtmp + 1)] +
							 m.ac12[(int)*(pbtmp + 4)] +
							 m.ac13[(int)*(pbtmp + 4)] +
							 m.ac21[(int)pbtmp[pixit2]] +
							 m.ac22[(int)pbtmp[pixit5]] +
							 m.ac23[(int)pbtmp[pixit5]] +
							 m.ac31[(int)pbtmp[stride1]] +
							 m.ac32[(int)pbtmp[stride14]] +
							 m.ac33[(int)pbtmp[stride14]]
							) / m.Factor)
							+ m.Offset;

				if (pixel < 0)
					pixel = 0;
				if (pixel > 255)
					pixel = 255;

				pbin[pixit5] = (byte)pixel;
			}
			if (m.blue)
			{
				pixel = (int)(
							(m.ac11[(int)*pbtmp] +
							 m.ac12[(int)*(pbtmp + 3)] +
							 m.ac13[(int)*(pbtmp + 3)] +
							 m.ac21[(int)pbtmp[pixitr]] +
							 m.ac22[(int)pbtmp[pixit4]] +
							 m.ac23[(int)pbtmp[pixit4]] +
							 m.ac31[(int)pbtmp[stride]] +
							 m.ac32[(int)pbtmp[stride13]] +
							 m.ac33[(int)pbtmp[stride13]]
							) / m.Factor)
							+ m.Offset;

				if (pixel < 0)
					pixel = 0;
				if (pixel > 255)
					pixel = 255;
				
				pbin[pixit4] = (byte)pixel;
			}
			#endregion
			
			// Increment the widths.
			pixitr = bmData.Stride;
			// For the middle rows the pointer row feeds the top kernel row, pixitr (one stride
			// down) the middle row, and stride (two strides down) the bottom row. Writes go
			// through the pixit offsets, one row below the pointer.
			stride=pixitr*2;
			
			pixit2 = pixitr + 1;
			pixit3 = pixitr + 2;
			pixit4 = pixitr + 3;
			pixit5 = pixitr + 4;
			pixit6 = pixitr + 5;
			pixit7 = pixitr + 6;
			pixit8 = pixitr + 7;
			pixit9 = pixitr + 8;

			stride1 = stride + 1;
			stride12 = stride + 2;
			stride13 = stride + 3;
			stride14 = stride + 4;
			stride15 = stride + 5;
			stride16 = stride + 6;
			stride17 = stride + 7;
			stride18 = stride + 8;

			// Restarting from the first byte means that loop pass y reads source rows y, y+1 and
			// y+2 and writes output row y+1.
			pbin = (byte*)(void*)pData;
			pbtmp = (byte*)(void*)pTmp;
			#region main rows.

			// nHeight passes cover output rows 1 through Height - 2. Each pass handles a left-edge
			// pixel, Width - 2 interior pixels and a right-edge pixel, with the same column
			// pattern as the top row.
			for (int y = 0; y < nHeight; ++y)
			{
				#region First.
				if (m.red)
				{
					pixel = (int)(
								(m.ac11[(int)*(pbtmp + 2)] +
								 m.ac12[(int)*(pbtmp + 2)] +
								 m.ac13[(int)*(pbtmp + 5)] +
								 m.ac21[(int)pbtmp[pixit3]] +
								 m.ac22[(int)pbtmp[pixit3]] +
								 m.ac23[(int)pbtmp[pixit6]] +
								 m.ac31[(int)pbtmp[stride12]] +
								 m.ac32[(int)pbtmp[stride12]] +
								 m.ac33[(int)pbtmp[stride15]]
								) / m.Factor)
								+ m.Offset;

					if (pixel < 0)
						pixel = 0;
					if (pixel > 255)
						pixel = 255;
					
					pbin[pixit3] = (byte)pixel;
				}
				if (m.green )
				{
					pixel = (int)(
								(m.ac11[(int)*(pbtmp + 1)] +
								 m.ac12[(int)*(pbtmp + 1)] +
								 m.ac13[(int)*(pbtmp + 4)] +
								 m.ac21[(int)pbtmp[pixit2]] +
								 m.ac22[(int)pbtmp[pixit2]] +
								 m.ac23[(int)pbtmp[pixit5]] +
								 m.ac31[(int)pbtmp[stride1]] +
								 m.ac32[(int)pbtmp[stride1]] +
								 m.ac33[(int)pbtmp[stride14]]
								) / m.Factor)
								+ m.Offset;

					if (pixel < 0)
						pixel = 0;
					if (pixel > 255)
						pixel = 255;
					
					pbin[pixit2] = (byte)pixel;
				}
				if (m.blue)
				{
					pixel = (int)(
								(m.ac11[(int)*pbtmp] +
								 m.ac12[(int)*pbtmp] +
								 m.ac13[(int)*(pbtmp + 3)] +
								 m.ac21[(int)pbtmp[pixitr]] +
								 m.ac22[(int)pbtmp[pixitr]] +
								 m.ac23[(int)pbtmp[pixit4]] +
								 m.ac31[(int)pbtmp[stride]] +
								 m.ac32[(int)pbtmp[stride]] +
								 m.ac33[(int)pbtmp[stride13]]
								) / m.Factor)
								+ m.Offset;

					if (pixel < 0)
						pixel = 0;
					if (pixel > 255)
						pixel = 255;
					
					pbin[pixitr] = (byte)pixel;
				}
				#endregion
				for (int x = 0; x < nWidth; ++x)
				{
					if (m.red)
					{
						pixel = (int)(
									(m.ac11[(int)*(pbtmp + 2)] +
									 m.ac12[(int)*(pbtmp + 5)] +
									 m.ac13[(int)*(pbtmp + 8)] +
									 m.ac21[(int)pbtmp[pixit3]] +
									 m.ac22[(int)pbtmp[pixit6]] +
									 m.ac23[(int)pbtmp[pixit9]] +
									 m.ac31[(int)pbtmp[stride12]] +
									 m.ac32[(int)pbtmp[stride15]] +
									 m.ac33[(int)pbtmp[stride18]]
									) / m.Factor)
									+ m.Offset;

						if (pixel < 0)
							pixel = 0;
						if (pixel > 255)
							pixel = 255;
						
						pbin[pixit6] = (byte)pixel;
					}
					if (m.green )
					{
						pixel = (int)(
									(m.ac11[(int)*(pbtmp + 1)] +
									 m.ac12[(int)*(pbtmp + 4)] +
									 m.ac13[(int)*(pbtmp + 7)] +
									 m.ac21[(int)pbtmp[pixit2]] +
									 m.ac22[(int)pbtmp[pixit5]] +
									 m.ac23[(int)pbtmp[pixit8]] +
									 m.ac31[(int)pbtmp[stride1]] +
									 m.ac32[(int)pbtmp[stride14]] +
									 m.ac33[(int)pbtmp[stride17]]
									) / m.Factor)
									+ m.Offset;

						if (pixel < 0)
							pixel = 0;
						if (pixel > 255)
							pixel = 255;
						
						pbin[pixit5] = (byte)pixel;
					}
					if (m.blue)
					{
						pixel = (int)(
									(m.ac11[(int)*pbtmp] +
									 m.ac12[(int)*(pbtmp + 3)] +
									 m.ac13[(int)*(pbtmp + 6)] +
									 m.ac21[(int)pbtmp[pixitr]] +
									 m.ac22[(int)pbtmp[pixit4]] +
									 m.ac23[(int)pbtmp[pixit7]] +
									 m.ac31[(int)pbtmp[stride]] +
									 m.ac32[(int)pbtmp[stride13]] +
									 m.ac33[(int)pbtmp[stride16]]
									) / m.Factor)
									+ m.Offset;

						if (pixel < 0)
							pixel = 0;
						if (pixel > 255)
							pixel = 255;
						
						pbin[pixit4] = (byte)pixel;
					}
					// Shift pixels.
					pbin = (byte*)(void*)((long)pbin+3);
					pbtmp = (byte*)(void*)((long)pbtmp+3);
				}
				#region Last
				if (m.red)
				{
					pixel = (int)(
								(m.ac11[(int)*(pbtmp + 2)] +
								 m.ac12[(int)*(pbtmp + 5)] +
								 m.ac13[(int)*(pbtmp + 5)] +
								 m.ac21[(int)pbtmp[pixit3]] +
								 m.ac22[(int)pbtmp[pixit6]] +
								 m.ac23[(int)pbtmp[pixit6]] +
								 m.ac31[(int)pbtmp[stride12]] +
								 m.ac32[(int)pbtmp[stride15]] +
								 m.ac33[(int)pbtmp[stride15]]
								) / m.Factor)
								+ m.Offset;

					if (pixel < 0)
						pixel = 0;
					if (pixel > 255)
						pixel = 255;
					
					pbin[pixit6] = (byte)pixel;
				}
				if (m.green)
				{
					pixel = (int)(
								(m.ac11[(int)*(pbtmp + 1)] +
								 m.ac12[(int)*(pbtmp + 4)] +
								 m.ac13[(int)*(pbtmp + 4)] +
								 m.ac21[(int)pbtmp[pixit2]] +
								 m.ac22[(int)pbtmp[pixit5]] +
								 m.ac23[(int)pbtmp[pixit5]] +
								 m.ac31[(int)pbtmp[stride1]] +
								 m.ac32[(int)pbtmp[stride14]] +
								 m.ac33[(int)pbtmp[stride14]]
								) / m.Factor)
								+ m.Offset;

					if (pixel < 0)
						pixel = 0;
					if (pixel > 255)
						pixel = 255;
					
					pbin[pixit5] = (byte)pixel;
				}
				if (m.blue)
				{
					pixel = (int)(
								(m.ac11[(int)*pbtmp] +
								 m.ac12[(int)*(pbtmp + 3)] +
								 m.ac13[(int)*(pbtmp + 3)] +
								 m.ac21[(int)pbtmp[pixitr]] +
								 m.ac22[(int)pbtmp[pixit4]] +
								 m.ac23[(int)pbtmp[pixit4]] +
								 m.ac31[(int)pbtmp[stride]] +
								 m.ac32[(int)pbtmp[stride13]] +
								 m.ac33[(int)pbtmp[stride13]]
								) / m.Factor)
								+ m.Offset;

					if (pixel < 0)
						pixel = 0;
					if (pixel > 255)
						pixel = 255;
					
					pbin[pixit4] = (byte)pixel;
				}

				#endregion

				// Add nOffset for next row.
				pbin += nOffset;
				// nOffset moves from pixel Width - 2 to the start of the next row, so the window
				// slides down one row.
				pbtmp += nOffset;
			}
			#endregion
			
			// Set the widths for the last row.
			pixitr = bmData.Stride;
			// The pointer is left on row Height - 2. Setting stride equal to pixitr makes the
			// middle and bottom kernel rows both read the last row, repeating it below the image.
			// The pixit offsets need no update because pixitr has the same value as before.
			stride = bmData.Stride;
			
			stride1 = stride + 1;
			stride12 = stride + 2;
			stride13 = stride + 3;
			stride14 = stride + 4;
			stride15 = stride + 5;
			stride16 = stride + 6;
			stride17 = stride + 7;
			stride18 = stride + 8;

			#region Last row.
			
			// Bottom-left pixel: left column repeated, written one row below the pointer, to row
			// Height - 1.
			if (m.red)
			{
				pixel = (int)(
							(m.ac11[(int)*(pbtmp + 2)] +
							 m.ac12[(int)*(pbtmp + 2)] +
							 m.ac13[(int)*(pbtmp + 5)] +
							 m.ac21[(int)pbtmp[pixit3]] +
							 m.ac22[(int)pbtmp[pixit3]] +
							 m.ac23[(int)pbtmp[pixit6]] +
							 m.ac31[(int)pbtmp[stride12]] +
							 m.ac32[(int)pbtmp[stride12]] +
							 m.ac33[(int)pbtmp[stride15]]
							) / m.Factor)
							+ m.Offset;

				if (pixel < 0)
					pixel = 0;
				if (pixel > 255)
					pixel = 255;
				
				pbin[pixit3] = (byte)pixel;
			}
			if (m.green)
			{
				pixel = (int)(
							(m.ac11[(int)*(pbtmp + 1)] +
							 m.ac12[(int)*(pbtmp + 1)] +
							 m.ac13[(int)*(pbtmp + 4)] +
							 m.ac21[(int)pbtmp[pixit2]] +
							 m.ac22[(int)pbtmp[pixit2]] +
							 m.ac23[(int)pbtmp[pixit5]] +
							 m.ac31[(int)pbtmp[stride1]] +
							 m.ac32[(int)pbtmp[stride1]] +
							 m.ac33[(int)pbtmp[stride14]]
							) / m.Factor)
							+ m.Offset;

				if (pixel < 0)
					pixel = 0;
				if (pixel > 255)
					pixel = 255;
				
				pbin[pixit2] = (byte)pixel;
			}
			if (m.blue)
			{
				pixel = (int)(
							(m.ac11[(int)*pbtmp] +
							 m.ac12[(int)*pbtmp] +
							 m.ac13[(int)*(pbtmp + 3)] +
							 m.ac21[(int)pbtmp[pixitr]] +
							 m.ac22[(int)pbtmp[pixitr]] +
							 m.ac23[(int)pbtmp[pixit4]] +
							 m.ac31[(int)pbtmp[stride]] +
							 m.ac32[(int)pbtmp[stride]] +
							 m.ac33[(int)pbtmp[stride13]]
							) / m.Factor)
							+ m.Offset;

				if (pixel < 0)
					pixel = 0;
				if (pixel > 255)
					pixel = 255;
				
				pbin[pixitr] = (byte)pixel;
			}

			// Interior of the bottom row, with the same column pattern as the top row.
			for (int x = 0; x < nWidth; ++x)
			{
				if (m.red)
				{
					pixel = (int)(
								(m.ac11[(int)*(pbtmp + 2)] +
								 m.ac12[(int)*(pbtmp + 5)] +
								 m.ac13[(int)*(pbtmp + 8)] +
								 m.ac21[(int)pbtmp[pixit3]] +
								 m.ac22[(int)pbtmp[pixit6]] +
								 m.ac23[(int)pbtmp[pixit9]] +
								 m.ac31[(int)pbtmp[stride12]] +
								 m.ac32[(int)pbtmp[stride15]] +
								 m.ac33[(int)pbtmp[stride18]]
								) / m.Factor)
								+ m.Offset;

					if (pixel < 0)
						pixel = 0;
					if (pixel > 255)
						pixel = 255;
					
					pbin[pixit6] = (byte)pixel;
				}
				if (m.green)
				{
					pixel = (int)(
								(m.ac11[(int)*(pbtmp + 1)] +
								 m.ac12[(int)*(pbtmp + 4)] +
								 m.ac13[(int)*(pbtmp + 7)] +
								 m.ac21[(int)pbtmp[pixit2]] +
								 m.ac22[(int)pbtmp[pixit5]] +
								 m.ac23[(int)pbtmp[pixit8]] +
								 m.ac31[(int)pbtmp[stride1]] +
								 m.ac32[(int)pbtmp[stride14]] +
								 m.ac33[(int)pbtmp[stride17]]
								) / m.Factor)
								+ m.Offset;

					if (pixel < 0)
						pixel = 0;
					if (pixel > 255)
						pixel = 255;
					
					pbin[pixit5] = (byte)pixel;
				}
				if (m.blue)
				{
					pixel = (int)(
								(m.ac11[(int)*pbtmp] +
								 m.ac12[(int)*(pbtmp + 3)] +
								 m.ac13[(int)*(pbtmp + 6)] +
								 m.ac21[(int)pbtmp[pixitr]] +
								 m.ac22[(int)pbtmp[pixit4]] +
								 m.ac23[(int)pbtmp[pixit7]] +
								 m.ac31[(int)pbtmp[stride]] +
								 m.ac32[(int)pbtmp[stride13]] +
								 m.ac33[(int)pbtmp[stride16]]
								) / m.Factor)
								+ m.Offset;

					if (pixel < 0)
						pixel = 0;
					if (pixel > 255)
						pixel = 255;
					
					pbin[pixit4] = (byte)pixel;
				}

				// Move to the next.
				pbin = (byte*)(void*)((byte*)pbin + 3);
				pbtmp = (byte*)(void*)((byte*)pbtmp + 3);
			}
			
			// Bottom-right pixel: both the last column and the last row are repeated.
			if (m.red)
			{
				pixel = (int)(
							(m.ac11[(int)*(pbtmp + 2)] +
							 m.ac12[(int)*(pbtmp + 5)] +
							 m.ac13[(int)*(pbtmp + 5)] +
							 m.ac21[(int)pbtmp[pixit3]] +
							 m.ac22[(int)pbtmp[pixit6]] +
							 m.ac23[(int)pbtmp[pixit6]] +
							 m.ac31[(int)pbtmp[stride12]] +
							 m.ac32[(int)pbtmp[stride15]] +
							 m.ac33[(int)pbtmp[stride15]]
							) / m.Factor)
							+ m.Offset;

				if (pixel < 0)
					pixel = 0;
				if (pixel > 255)
					pixel = 255;
				
				pbin[pixit6] = (byte)pixel;
			}
			if (m.green)
			{
				pixel = (int)(
							(m.ac11[(int)*(pbtmp + 1)] +
							 m.ac12[(int)*(pbtmp + 4)] +
							 m.ac13[(int)*(pbtmp + 4)] +
							 m.ac21[(int)pbtmp[pixit2]] +
							 m.ac22[(int)pbtmp[pixit5]] +
							 m.ac23[(int)pbtmp[pixit5]] +
							 m.ac31[(int)pbtmp[stride1]] +
							 m.ac32[(int)pbtmp[stride14]] +
							 m.ac33[(int)pbtmp[stride14]]
							) / m.Factor)
							+ m.Offset;

				if (pixel < 0)
					pixel = 0;
				if (pixel > 255)
					pixel = 255;
				
				pbin[pixit5] = (byte)pixel;
			}
			if (m.blue)
			{
				pixel = (int)(
							(m.ac11[(int)*pbtmp] +
							 m.ac12[(int)*(pbtmp + 3)] +
							 m.ac13[(int)*(pbtmp + 3)] +
							 m.ac21[(int)pbtmp[pixitr]] +
							 m.ac22[(int)pbtmp[pixit4]] +
							 m.ac23[(int)pbtmp[pixit4]] +
							 m.ac31[(int)pbtmp[stride]] +
							 m.ac32[(int)pbtmp[stride13]] +
							 m.ac33[(int)pbtmp[stride13]]
							) / m.Factor)
							+ m.Offset;

				if (pixel < 0)
					pixel = 0;
				if (pixel > 255)
					pixel = 255;
				
				pbin[pixit4] = (byte)pixel;
			}

			#endregion

			// Both bitmaps are unlocked before ImplementMask runs, and tmp is disposed only after
			// its bits are released.
			bmp.UnlockBits( bmData );
			tmp.UnlockBits( bmTmp );
			objSelectionProcessor.ImplementMask();
			objSelectionProcessor.Dispose();
			tmp.Dispose();
			GC.Collect();
			return true;
		}

		/// <summary>
		/// Smooth filter. Creates kernel and passes him to Filter function.
		/// </summary>
		public static bool Smooth ( System.Drawing.Bitmap bmp, int nWeight,Selection objSelection )
		{
			// Every weight is set to 1 and Pixel to nWeight, and Factor is nWeight + 8, so nWeight
			// 2 gives 10. Like every kernel below, FillArrays is called after the weights are set
			// and before the filter call.
			Kernel m = new Kernel(); 
			m.FillAll ( 1 );
			m.Pixel = nWeight;
			m.Factor = nWeight + 8;
			m.FillArrays ( );
			
			// This kernel goes through Filter, which takes no extra integer, unlike the
			// FilterShift calls below.
			return Filter ( bmp,m,objSelection);
		}
		
		/// <summary>
		/// Smooth blur filter. Creates kernel and passes him to Filter function.
		/// </summary>
		public static bool Blur ( Bitmap bmp,Selection objSelection )
		{
			// Same pattern as Smooth, with Pixel fixed at 8 and Factor 16; the extra argument 4
			// goes to FilterShift.
			Kernel m = new Kernel();  // Create kernel.
			m.FillAll ( 1 );
			m.Pixel = 8;
			m.Factor = 8+8;
			m.FillArrays ( );
			
			return FilterShift ( bmp,m,4,objSelection );
		}

		/// <summary>
		/// Stronge smooth blur filter. Creates kernel and passes him to Filter function.
		/// </summary>
		public static bool BlurMore ( Bitmap bmp,Selection objSelection )
		{
			Kernel m = new Kernel();  // Create kernel.
			// The nine weights sum to 32 (3+4+3 + 4+4+4 + 3+4+3), which is the value used as
			// Factor.
			m.SetMatrix ( 3,4,3,
				4,4,4,
				3,4,3 );
			m.Factor = 32;
			m.FillArrays( );
			
			return FilterShift (  bmp, m, 5,objSelection );
		}

		/// <summary>
		/// Gaussian blur filter. Creates kernel and passes him to Filter function.
		/// </summary>
		public static bool GaussianBlur ( Bitmap bmp,Selection objSelection )
		{
			Kernel m = new Kernel();  // Create kernel.

			// The weights sum to 16 (1+2+1 + 2+4+2 + 1+2+1), which is the value used as Factor.
			m.SetMatrix ( 1,2,1,
				2,4,2,
				1,2,1 );
			m.Factor = 16;
			m.FillArrays( );
			
			return FilterShift ( bmp,m,4,objSelection );
		}

		/// <summary>
		/// Sharpen filter. Creates kernel and passes him to Filter function.
		/// </summary>
		public static bool Sharpen ( Bitmap bmp,Selection objSelection )
		{
			Kernel m = new Kernel();  // Create kernel.
			// The weights sum to 4 (12 minus four 2s), which is the value used as Factor.
			m.SetMatrix ( 0,-2,0,
				-2,12,-2,
				0,-2,0 );
			m.Factor = 4;
			m.FillArrays ( );
			
			return FilterShift ( bmp,m,2,objSelection );
		}

		/// <summary>
		/// Sharpen more filter. Creates kernel and passes him to Filter function.
		/// </summary>
		public static bool SharpenMore ( Bitmap bmp ,Selection objSelection)
		{
			Kernel m = new Kernel();  // Create kernel.
			// All weights are -1, with Pixel 9 and Factor 1, so the weighted sum is not scaled
			// down.
			m.FillAll ( -1 );
			m.Pixel = 9;
			m.Factor = 1;
			m.FillArrays( );
			
			return FilterShift ( bmp,m,0,objSelection);
		}

		/// <summary>
		/// Unsharp mask filter. Creates kernel and passes him to Filter function.
		/// </summary>
		public static bool UnsharpMask ( Bitmap bmp,Selection objSelection )
		{
			Kernel m = new Kernel();  // Create kernel.
			
			// All weights are -1, with Pixel 18 and Factor 10. Like Smooth, this kernel goes
			// through Filter rather than FilterShift.
			m.FillAll ( -1 );
			m.Pixel = 18;
			m.Factor = 10;
			m.FillArrays ( );
			
			return Filter ( bmp,m,objSelection );
		}
		
		/// <summary>
		/// Horizontal edgy detection filter.
		/// </summary>
		public static unsafe bool EdgeHorizontal ( Bitmap bmp ,Selection objSelection)
		{
			// Same setup as FilterCustom: the selection rectangle bounds the work, an unchanged
			// clone is the source and the original is the target.
			SelectionProcessor objSelectionProcessor=new SelectionProcessor(bmp,objSelection);
			Rectangle rect=objSelectionProcessor.SelectionRectangle;
			// Clone.
			Bitmap tmp = (Bitmap) bmp.Clone();

			BitmapData bmData = bmp.LockBits( rect, ImageLockMode.ReadWrite,
				PixelFormat.Format24bppRgb );
			BitmapData bmSrc = tmp.LockBits( rect, ImageLockMode.ReadWrite,
				PixelFormat.Format24bppRgb );

			// Get width in bytes
			int nStride = bmData.Stride;
			IntPtr Scan0 = bmData.Scan0;
			IntPtr SrcScan0 = bmSrc.Scan0;
			
			// Get pointers.
			byte* p = (byte*)(void*)Scan0;
			byte* pSrc = (byte*)(void*)SrcScan0;
			// Arrange image for use the margins.

			int nOffset = nStride - rect.Width*3;
			// nWidth is the row length in bytes and nOffset is the row padding. The loops step one
			// byte at a time, so each colour channel is filtered on its own.
			int nWidth = rect.Width*3;

			int s = 0;
			
			// Row 0 is skipped because the sum reads the row above.
			p+=nStride;
			pSrc+=nStride;
			
			// Covers rows 1 to Height - 2. The first and last 9 bytes of each row (three pixels)
			// are skipped because samples reach 9 bytes to either side. Each row advances 9 +
			// (nWidth - 18) + 9 + nOffset = nStride bytes; with Width 10 that is 9 + 12 + 9 +
			// nOffset.
			for(int y=1; y < rect.Height-1; ++y)
			{
				p+=9;
				pSrc+=9;
				for(int x=9; x < nWidth-9; ++x)
				{
					
					// Steps of 3 bytes stay on one channel, so this is seven same-channel samples
					// from pixels -3..+3 in the row below, minus the same seven in the row above.
					// A uniform area gives 0, and only areas brighter below survive the clamp.
					s= *(pSrc+nStride-9) + *(pSrc+nStride-6) + *(pSrc+nStride-3)+ 
						*(pSrc+nStride) + 
						*(pSrc+nStride+3) + *(pSrc+nStride+6) + *(pSrc+nStride+9)-
						
						*(pSrc-nStride-9) - *(pSrc-nStride-6) - *(pSrc-nStride-3) - 
						*(pSrc-nStride) - 
						*(pSrc-nStride+3) - *(pSrc-nStride+6) - *(pSrc-nStride+9);


					if (s<0)
						s=0;
					if (s>255)
						s=255;
					// The result is written to the byte one row below p, not at p itself.
					p[nStride]=(byte)s;
					
					++p;
					++pSrc;
				}
				p+=9+nOffset;
				pSrc+=9+nOffset;
			}
			bmp.UnlockBits( bmData );
			tmp.UnlockBits( bmSrc );
			objSelectionProcessor.ImplementMask();
			objSelectionProcessor.Dispose();
			tmp.Dispose();
			GC.Collect();
			return true;
		}
		/// <summary>
		/// Vertical edgy detection filter.
		/// </summary>
		public static unsafe bool EdgeVertical ( Bitmap bmp ,Selection objSelection)
		{
			SelectionProcessor objSelectionProcessor=new SelectionProcessor(bmp,objSelection);
			Rectangle rect=objSelectionProcessor.SelectionRectangle;
			// Clone.
			Bitmap tmp = (Bitmap) bmp.Clone();

			BitmapData bmData = bmp.LockBits( rect, ImageLockMode.ReadWrite,
				PixelFormat.Format24bppRgb );
			BitmapData bmSrc = tmp.LockBits( rect, ImageLockMode.ReadWrite,
				PixelFormat.Format24bppRgb );

			// Get width in bytes
			int nStride = bmData.Stride;
			IntPtr Scan0 = bmData.Scan0;
			IntPtr SrcScan0 = bmSrc.Scan0;

			// Get pointers.
			byte* p = (byte*)(void*)Scan0;
			byte* pSrc = (byte*)(void*)SrcScan0;
			// Arrange image for use the margins.

			int nOffset = nStride - rect.Width*3;
			int nWidth = rect.Width*3;

			int s = 0;
			
			// Samples reach three rows above and below, so the walk starts three rows down.
			int nStride2=nStride*2;
			int nStride3=nStride*3;
			
			p+=nStride3;
			pSrc+=nStride3;
			
			// Covers rows 3 to Height - 4 and bytes 3 to nWidth - 4. Bytes outside this band keep
			// their original values because bmp is changed in place. Each row advances 3 + (nWidth
			// - 6) + 3 + nOffset = nStride bytes.
			for(int y=3; y < rect.Height-3; ++y)
			{
				p+=3;
				pSrc+=3;
				for(int x=3; x < nWidth-3; ++x)
				{
					
					// Seven same-channel samples one pixel to the right, over rows -3..+3, minus
					// the seven one pixel to the left. An edge that is brighter on the right is
					// positive, and the reverse clamps to 0; a 10-unit step gives 70.
					s= *(pSrc+nStride3+3) +
						*(pSrc+nStride2+3) + 
						*(pSrc+nStride+3) + 
						*(pSrc+3) + 
						*(pSrc-nStride+3) + 
						*(pSrc-nStride2+3)+ 
						*(pSrc-nStride3+3)  -

						*(pSrc+nStride3-3) -  
						*(pSrc+nStride2-3) - 
						*(pSrc+nStride-3) - 
						*(pSrc-3) - 
						*(pSrc-nStride-3) - 
						*(pSrc-nStride2-3) - 
						*(pSrc-nStride3-3);

					// Check bounds.
					if (s<0)
						s=0;
					if (s>255)
						s=255;
					
					// Set picel.
					*p=(byte)s;
					
					// Shift.
					++p;
					++pSrc;
				}
				p+=3+nOffset;
				pSrc+=3+nOffset;
			}

			// Implement masks.
			bmp.UnlockBits( bmData );
			tmp.UnlockBits( bmSrc );
			objSelectionProcessor.ImplementMask();
			objSelectionProcessor.Dispose();
			tmp.Dispose();
			GC.Collect();
			return true;
		}
		
		/// <summary>
		/// Vertical and horizontal edgy detection filter.
		/// </summary>
		public static unsafe bool EdgeTreshold( Bitmap bmp ,byte nThreshold,Selection objSelection)
		{
			SelectionProcessor objSelectionProcessor=new SelectionProcessor(bmp,objSelection);
			Rectangle rect=objSelectionProcessor.SelectionRectangle;
			Bitmap tmp = (Bitmap) bmp.Clone();
			
			BitmapData bmData = bmp.LockBits( rect, ImageLockMode.ReadWrite,
											PixelFormat.Format24bppRgb );
			BitmapData bmSrc = tmp.LockBits( rect, ImageLockMode.ReadWrite,
											PixelFormat.Format24bppRgb );
			
			int nStride = bmData.Stride;
			IntPtr Scan0 = bmData.Scan0;
			IntPtr SrcScan0 = bmSrc.Scan0;
			
			byte* p = (byte*)(void*)Scan0;
			byte* pSrc = (byte*)(void*)SrcScan0;

			int nOffset = nStride - rect.Width*3;
			int nWidth = rect.Width*3;

			int s = 0;
			int n=0;
			
			p+=nStride;
			pSrc+=nStride;
			
			// Covers rows 1 to Height - 2 and bytes 3 to nWidth - 4, one byte per step, with the
			// same row advance as the other edge filters.
			for(int y=1; y < rect.Height-1; ++y)
			{
				p+=3;
				pSrc+=3;
				for(int x=3; x < nWidth-3; ++x)
				{
					
					// n becomes the largest absolute difference between this byte and the same
					// channel at left, centre and right in the rows above and below. Same-row
					// neighbours are not sampled, and the repeated centre comparisons leave the
					// maximum unchanged.
					n=Math.Abs(*pSrc - *(pSrc+nStride-3));
					s=Math.Abs(*pSrc - *(pSrc+nStride));
					if (s>n)
						n=s;
					s=Math.Abs(*pSrc - *(pSrc+nStride+3));
					if (s>n)
						n=s;
					s=Math.Abs(*pSrc - *(pSrc-nStride));
					if (s>n)
						n=s;
					s=Math.Abs(*pSrc - *(pSrc+nStride));
					if (s>n)
						n=s;
					s=Math.Abs(*pSrc - *(pSrc-nStride-3));
					if (s>n)
						n=s;
					s=Math.Abs(*pSrc - *(pSrc-nStride));
					if (s>n)
						n=s;
					s=Math.Abs(*pSrc - *(pSrc-nStride+3));
					if (s>n)
						n=s;

					// The output is binary per channel: with nThreshold 30, a largest difference
					// of 40 gives 255 and one of 20 gives 0. With nThreshold 0, every processed
					// byte becomes 255.
					if (n < nThreshold)
						n=0;
					else 
						n=255;
					*p=(byte)n;
					
					++p;
					++pSrc;
				}
			
				p+=3+nOffset;
				pSrc+=3+nOffset;
			}
			bmp.UnlockBits ( bmData );
			tmp.UnlockBits ( bmSrc );
			objSelectionProcessor.ImplementMask();
			objSelectionProcessor.Dispose();
			tmp.Dispose();
			GC.Collect();
			return true;
		}
		
		public static bool FindAll ( Bitmap bmp,Selection objSelection )
		{
			Kernel m = new Kernel(); 

			// These weights sum to zero (12 minus 12), so flat areas give a zero sum. Factor is 1
			// rather than that sum; FilterCustom, for one, rejects a Factor of 0.
			m.SetMatrix ( -1,-2,-1,
				-2,12,-2,
				-1,-2,-1 );
			m.Factor = 1;

			m.FillArrays ( );
			
			return FilterShift ( bmp, m ,0,objSelection);
		}

	}
}
