/*
 * Applies a 3x3 lookup-table kernel to the 24-bit pixels inside a selection's bounding rectangle
 * and writes the results back into the caller's bitmap. Filter locks the bitmap and a clone of it
 * over the same rectangle. It reads every neighbourhood from the clone and writes each filtered
 * channel byte into the original, so output never feeds into later sums. The rectangle is walked
 * in three passes (top row, interior rows, bottom row), each split into a left-edge pixel, a run
 * of interior pixels and a right-edge pixel, with edge taps repeating the nearest row or column.
 * After unlocking, the same SelectionProcessor that supplied the rectangle has ImplementMask
 * called on it and is disposed.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;

namespace BelreRia
{
	/// <summary>
	/// BelreRia: ImageProc contains most of the primary functionality for image processing in software.
	/// </summary>
	public partial class ImageProc
	{
		// Kernel Image Filter
		//
		// This method performs an Image Filter operation on the region of the
		// input image covered by the given selection.  This filter is designed
		// around a 3x3 matrix.  Each kernel entry is a lookup table indexed by
		// the source pixel value; the summed values are divided by the scale
		// factor "Factor" and shifted by "Offset", then clamped to 0..255.
		//
		// The process works by examining the surrounding 8 pixels, determining
		// the value of the R, G, B pixels respectively, then summing these
		// values up and issuing the resulting byte of data to the target
		// bitmap.  Pixels on the border reuse the nearest row or column.
		public static unsafe bool Filter(Bitmap bmp, Kernel m, Selection objSelection)
		{
			// The processor supplies the rectangle that bounds all reads and writes, and it is
			// used again at the end for ImplementMask and disposal.
			SelectionProcessor objSP = new SelectionProcessor(bmp, objSelection);

			Rectangle rctBoundry = objSP.SelectionRectangle;
			// A zero Factor would divide by zero in every sum, so the method returns false before
			// anything is cloned or locked, leaving the bitmap's pixels untouched.
			if(m.Factor == 0) return false;
			// The clone keeps the pre-filter pixels; all sums read from it (d) while results go
			// into bmp (p), so a pixel already written never becomes a neighbour of the next one.
			Bitmap dest = (Bitmap)bmp.Clone();
			// Both bitmaps are locked over the same rectangle and format, so one byte offset names
			// the same pixel and channel in each. Scan0 is the rectangle's top-left byte and
			// Stride is the byte distance between rows.
			BitmapData bmData = bmp.LockBits(rctBoundry, ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
			BitmapData destData = dest.LockBits(rctBoundry, ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);

			// This is dangerous, and you should understand what you're doing before you things change here.
			int nMidEdge = 0;
			// For the top row the middle-row taps read row 0 (offset 0) and the bottom-row taps
			// read row 1 (one Stride on). The top-row taps use bare offsets from d, which are also
			// row 0, so row 0 stands in for the missing row above.
			int nBotEdge = bmData.Stride; 
			// The _N_Pixel offsets address bytes of a three-pixel window on one row: 0-2 are the
			// first pixel, 3-5 the second, 6-8 the third.
			int nMidEdge_1_Pixel = nMidEdge + 1;
			int nMidEdge_2_Pixel = nMidEdge + 2;
			int nMidEdge_3_Pixel = nMidEdge + 3;
			int nMidEdge_4_Pixel = nMidEdge + 4;
			int nMidEdge_5_Pixel = nMidEdge + 5;
			int nMidEdge_6_Pixel = nMidEdge + 6;
			int nMidEdge_7_Pixel = nMidEdge + 7;
			int nMidEdge_8_Pixel = nMidEdge + 8;
			int nBotEdge_1_Pixel = nBotEdge + 1;
			int nBotEdge_2_Pixel = nBotEdge + 2;
			int nBotEdge_3_Pixel = nBotEdge + 3;
			int nBotEdge_4_Pixel = nBotEdge + 4;
			int nBotEdge_5_Pixel = nBotEdge + 5;
			int nBotEdge_6_Pixel = nBotEdge + 6;
			int nBotEdge_7_Pixel = nBotEdge + 7;
			int nBotEdge_8_Pixel = nBotEdge + 8;

			byte* p = (byte*)bmData.Scan0.ToPointer();
			byte* d = (byte*)destData.Scan0.ToPointer();
			// Net pointer step per row must equal Stride: the interior loop moves 3*(Width-2)
			// bytes and this adds the rest. Example: Width 100, Stride 1200 gives 1200-300+6 =
			// 906, and 294+906 = 1200.
			int nOffset = bmData.Stride - (rctBoundry.Width * 3) + 6;
			// Counts of interior columns and rows; the first and last of each are handled by the
			// edge code. Width 100 gives 98 interior columns (1..98). The edge code reads one
			// pixel right and one row down, so the rectangle is taken to be at least two pixels in
			// each direction.
			int nWidth = rctBoundry.Width - 2;
			int nHeight = rctBoundry.Height - 2;
			
			// Each result is the sum of nine table lookups indexed by neighbour byte values,
			// divided by Factor and truncated to int, plus Offset. Example: identity tables, all
			// nine neighbours 100, Factor 9, Offset 0 gives 900/9 = 100.
			int nValue;
			// Top row
			nValue = (int)( ( m.ac11[d[2]] + m.ac12[d[2]] + m.ac13[d[5]]
				+ m.ac21[d[nMidEdge_2_Pixel]] + m.ac22[d[nMidEdge_2_Pixel]] + m.ac23[d[nMidEdge_5_Pixel]]
				+ m.ac31[d[nBotEdge_2_Pixel]] + m.ac32[d[nBotEdge_2_Pixel]] + m.ac33[d[nBotEdge_5_Pixel]]
				) / m.Factor ) + m.Offset;
			// Clamping keeps the result a valid byte. A sum of -45 with Factor 9 and Offset 0
			// gives -5, stored as 0; with Offset 128 it gives 123.
			if( nValue < 0 ) nValue = 0;
			if( nValue > 255 ) nValue = 255;
			// Offsets 2, 1, 0 are the red, green and blue bytes of a 24bppRgb pixel; each channel
			// is filtered on its own with the same tables. At the top-left corner the pixel itself
			// feeds four taps (ac11, ac12, ac21, ac22) because both the row above and the column
			// to the left are replaced by it.
			p[nMidEdge_2_Pixel] = (byte)nValue;
			nValue = (int)( ( m.ac11[d[1]] + m.ac12[d[1]] + m.ac13[d[4]]
				+ m.ac21[d[nMidEdge_1_Pixel]] + m.ac22[d[nMidEdge_1_Pixel]] + m.ac23[d[nMidEdge_4_Pixel]]
				+ m.ac31[d[nBotEdge_1_Pixel]] + m.ac32[d[nBotEdge_1_Pixel]] + m.ac33[d[nBotEdge_4_Pixel]]
				) / m.Factor ) + m.Offset;
			if( nValue < 0 ) nValue = 0;
			if( nValue > 255 ) nValue = 255;
			p[nMidEdge_1_Pixel] = (byte)nValue;
			nValue = (int)( ( m.ac11[d[0]] + m.ac12[d[0]] + m.ac13[d[3]]
				+ m.ac21[d[nMidEdge]] + m.ac22[d[nMidEdge]] + m.ac23[d[nMidEdge_3_Pixel]]
				+ m.ac31[d[nBotEdge]] + m.ac32[d[nBotEdge]] + m.ac33[d[nBotEdge_3_Pixel]]
				) / m.Factor ) + m.Offset;
			if( nValue < 0 ) nValue = 0;
			if( nValue > 255 ) nValue = 255;
			p[nMidEdge] = (byte)nValue;
			// p and d have not moved yet, so these assignments leave both at the rectangle's first
			// byte.
			p = (byte*)bmData.Scan0.ToPointer();
			d = (byte*)destData.Scan0.ToPointer();
			// Each step reads columns x, x+1, x+2 and writes the centre column x+1 (bytes 3-5),
			// then slides the window one pixel right.
			for(int x = 0; x < nWidth; x++)
			{
				nValue = (int)( ( m.ac11[d[2]] + m.ac12[d[5]] + m.ac13[d[8]]
					+ m.ac21[d[nMidEdge_2_Pixel]] + m.ac22[d[nMidEdge_5_Pixel]] + m.ac23[d[nMidEdge_8_Pixel]]
					+ m.ac31[d[nBotEdge_2_Pixel]] + m.ac32[d[nBotEdge_5_Pixel]] + m.ac33[d[nBotEdge_8_Pixel]]
					) / m.Factor ) + m.Offset;
						if( nValue < 0 ) nValue = 0;
					if( nValue > 255 ) nValue = 255;
				p[nMidEdge_5_Pixel] = (byte)nValue;
				nValue = (int)( ( m.ac11[d[1]] + m.ac12[d[4]] + m.ac13[d[7]]
					+ m.ac21[d[nMidEdge_1_Pixel]] + m.ac22[d[nMidEdge_4_Pixel]] + m.ac23[d[nMidEdge_7_Pixel]]
					+ m.ac31[d[nBotEdge_1_Pixel]] + m.ac32[d[nBotEdge_4_Pixel]] + m.ac33[d[nBotEdge_7_Pixel]]
					) / m.Factor ) + m.Offset;
						if( nValue < 0 ) nValue = 0;
					if( nValue > 255 ) nValue = 255;
				p[nMidEdge_4_Pixel] = (byte)nValue;
				nValue = (int)( ( m.ac11[d[0]] + m.ac12[d[3]] + m.ac13[d[6]]
					+ m.ac21[d[nMidEdge]] + m.ac22[d[nMidEdge_3_Pixel]] + m.ac23[d[nMidEdge_6_Pixel]]
					+ m.ac31[d[nBotEdge]] + m.ac32[d[nBotEdge_3_Pixel]] + m.ac33[d[nBotEdge_6_Pixel]]
					) / m.Factor ) + m.Offset;
						if( nValue < 0 ) nValue = 0;
					if( nValue > 255 ) nValue = 255;
				p[nMidEdge_3_Pixel] = (byte)nValue;
				p += 3;
				d += 3;
			}
			// After the loop the window starts at column Width-2, so bytes 3-5 are the last
			// column. That column is read twice for the second and third taps, standing in for the
			// missing column to the right.
			nValue = (int)( ( m.ac11[d[2]] + m.ac12[d[5]] + m.ac13[d[5]]
				+ m.ac21[d[nMidEdge_2_Pixel]] + m.ac22[d[nMidEdge_5_Pixel]] + m.ac23[d[nMidEdge_5_Pixel]]
				+ m.ac31[d[nBotEdge_2_Pixel]] + m.ac32[d[nBotEdge_5_Pixel]] + m.ac33[d[nBotEdge_5_Pixel]]
				) / m.Factor ) + m.Offset;
			if( nValue < 0 ) nValue = 0;
			if( nValue > 255 ) nValue = 255;
			p[nMidEdge_5_Pixel] = (byte)nValue;
			nValue = (int)( ( m.ac11[d[1]] + m.ac12[d[4]] + m.ac13[d[4]]
				+ m.ac21[d[nMidEdge_1_Pixel]] + m.ac22[d[nMidEdge_4_Pixel]] + m.ac23[d[nMidEdge_4_Pixel]]
				+ m.ac31[d[nBotEdge_1_Pixel]] + m.ac32[d[nBotEdge_4_Pixel]] + m.ac33[d[nBotEdge_4_Pixel]]
				) / m.Factor ) + m.Offset;
			if( nValue < 0 ) nValue = 0;
			if( nValue > 255 ) nValue = 255;
			p[nMidEdge_4_Pixel] = (byte)nValue;
			nValue = (int)( ( m.ac11[d[0]] + m.ac12[d[3]] + m.ac13[d[3]]
				+ m.ac21[d[nMidEdge]] + m.ac22[d[nMidEdge_3_Pixel]] + m.ac23[d[nMidEdge_3_Pixel]]
				+ m.ac31[d[nBotEdge]] + m.ac32[d[nBotEdge_3_Pixel]] + m.ac33[d[nBotEdge_3_Pixel]]
				) / m.Factor ) + m.Offset;
			if( nValue < 0 ) nValue = 0;
						if( nValue > 255 ) nValue = 255;
			p[nMidEdge_3_Pixel] = (byte)nValue;
			
			// Process pixel in the middle
			nMidEdge = bmData.Stride;
			// Interior rows: the top taps read row y (bare offsets), the middle taps row y+1 and
			// the bottom taps row y+2, and results go to row y+1.
			nBotEdge = nMidEdge * 2;
			nMidEdge_1_Pixel = nMidEdge + 1;
			nMidEdge_2_Pixel = nMidEdge + 2;
			nMidEdge_3_Pixel = nMidEdge + 3;
			nMidEdge_4_Pixel = nMidEdge + 4;
			nMidEdge_5_Pixel = nMidEdge + 5;
			nMidEdge_6_Pixel = nMidEdge + 6;
			nMidEdge_7_Pixel = nMidEdge + 7;
			nMidEdge_8_Pixel = nMidEdge + 8;
			nBotEdge_1_Pixel = nBotEdge + 1;
			nBotEdge_2_Pixel = nBotEdge + 2;
			nBotEdge_3_Pixel = nBotEdge + 3;
			nBotEdge_4_Pixel = nBotEdge + 4;
			nBotEdge_5_Pixel = nBotEdge + 5;
			nBotEdge_6_Pixel = nBotEdge + 6;
			nBotEdge_7_Pixel = nBotEdge + 7;
			nBotEdge_8_Pixel = nBotEdge + 8;

			// The top-row pass moved both pointers 3*(Width-2) bytes, so they return to the
			// rectangle's start before the row loop.
			p = (byte*)bmData.Scan0.ToPointer();
			d = (byte*)destData.Scan0.ToPointer();
			// Runs once per interior row. Height 50 gives 48 iterations, writing rows 1 through
			// 48.
			for(int y = 0; y < nHeight; y++)
			{
				// First pixel, left edge
				nValue = (int)( ( m.ac11[d[2]] + m.ac12[d[2]] + m.ac13[d[5]]
					+ m.ac21[d[nMidEdge_2_Pixel]] + m.ac22[d[nMidEdge_2_Pixel]] + m.ac23[d[nMidEdge_5_Pixel]]
					+ m.ac31[d[nBotEdge_2_Pixel]] + m.ac32[d[nBotEdge_2_Pixel]] + m.ac33[d[nBotEdge_5_Pixel]]
					) / m.Factor ) + m.Offset;
							if( nValue < 0 ) nValue = 0;
							if( nValue > 255 ) nValue = 255;
				// Same left-edge duplication as the top-left pixel, but with real rows above and
				// below.
				p[nMidEdge_2_Pixel] = (byte)nValue;
				nValue = (int)( ( m.ac11[d[1]] + m.ac12[d[1]] + m.ac13[d[4]]
					+ m.ac21[d[nMidEdge_1_Pixel]] + m.ac22[d[nMidEdge_1_Pixel]] + m.ac23[d[nMidEdge_4_Pixel]]
					+ m.ac31[d[nBotEdge_1_Pixel]] + m.ac32[d[nBotEdge_1_Pixel]] + m.ac33[d[nBotEdge_4_Pixel]]
					) / m.Factor ) + m.Offset;
							if( nValue < 0 ) nValue = 0;
							if( nValue > 255 ) nValue = 255;
				p[nMidEdge_1_Pixel] = (byte)nValue;
				nValue = (int)( ( m.ac11[d[0]] + m.ac12[d[0]] + m.ac13[d[3]]
					+ m.ac21[d[nMidEdge]] + m.ac22[d[nMidEdge]] + m.ac23[d[nMidEdge_3_Pixel]]
					+ m.ac31[d[nBotEdge]] + m.ac32[d[nBotEdge]] + m.ac33[d[nBotEdge_3_Pixel]]
					) / m.Factor ) + m.Offset;
							if( nValue < 0 ) nValue = 0;
							if( nValue > 255 ) nValue = 255;
				p[nMidEdge] = (byte)nValue;
				// Same window slide as the top row, one row lower.
				for(int x = 0; x < nWidth; x++)
				{
					nValue = (int)( ( m.ac11[d[2]] + m.ac12[d[5]] + m.ac13[d[8]]
						+ m.ac21[d[nMidEdge_2_Pixel]] + m.ac22[d[nMidEdge_5_Pixel]] + m.ac23[d[nMidEdge_8_Pixel]]
						+ m.ac31[d[nBotEdge_2_Pixel]] + m.ac32[d[nBotEdge_5_Pixel]] + m.ac33[d[nBotEdge_8_Pixel]]
						) / m.Factor ) + m.Offset;
								if( nValue < 0 ) nValue = 0;
								if( nValue > 255 ) nValue = 255;
					p[nMidEdge_5_Pixel] = (byte)nValue;
					nValue = (int)( ( m.ac11[d[1]] + m.ac12[d[4]] + m.ac13[d[7]]
						+ m.ac21[d[nMidEdge_1_Pixel]] + m.ac22[d[nMidEdge_4_Pixel]] + m.ac23[d[nMidEdge_7_Pixel]]
						+ m.ac31[d[nBotEdge_1_Pixel]] + m.ac32[d[nBotEdge_4_Pixel]] + m.ac33[d[nBotEdge_7_Pixel]]
						) / m.Factor ) + m.Offset;
								if( nValue < 0 ) nValue = 0;
								if( nValue > 255 ) nValue = 255;
					p[nMidEdge_4_Pixel] = (byte)nValue;
					nValue = (int)( ( m.ac11[d[0]] + m.ac12[d[3]] + m.ac13[d[6]]
						+ m.ac21[d[nMidEdge]] + m.ac22[d[nMidEdge_3_Pixel]] + m.ac23[d[nMidEdge_6_Pixel]]
						+ m.ac31[d[nBotEdge]] + m.ac32[d[nBotEdge_3_Pixel]] + m.ac33[d[nBotEdge_6_Pixel]]
						) / m.Factor ) + m.Offset;
								if( nValue < 0 ) nValue = 0;
								if( nValue > 255 ) nValue = 255;
					p[nMidEdge_3_Pixel] = (byte)nValue;
					p += 3;
					d += 3;
				}
				// End of Line
				nValue = (int)( ( m.ac11[d[2]] + m.ac12[d[5]] + m.ac13[d[5]]
					+ m.ac21[d[nMidEdge_2_Pixel]] + m.ac22[d[nMidEdge_5_Pixel]] + m.ac23[d[nMidEdge_5_Pixel]]
					+ m.ac31[d[nBotEdge_2_Pixel]] + m.ac32[d[nBotEdge_5_Pixel]] + m.ac33[d[nBotEdge_5_Pixel]]
					) / m.Factor ) + m.Offset;
							if( nValue < 0 ) nValue = 0;
							if( nValue > 255 ) nValue = 255;
				// Right-edge pixel of an interior row; the last column is repeated for the missing
				// right neighbour.
				p[nMidEdge_5_Pixel] = (byte)nValue;
				nValue = (int)( ( m.ac11[d[1]] + m.ac12[d[4]] + m.ac13[d[4]]
					+ m.ac21[d[nMidEdge_1_Pixel]] + m.ac22[d[nMidEdge_4_Pixel]] + m.ac23[d[nMidEdge_4_Pixel]]
					+ m.ac31[d[nBotEdge_1_Pixel]] + m.ac32[d[nBotEdge_4_Pixel]] + m.ac33[d[nBotEdge_4_Pixel]]
					) / m.Factor ) + m.Offset;
							if( nValue < 0 ) nValue = 0;
							if( nValue > 255 ) nValue = 255;
				p[nMidEdge_4_Pixel] = (byte)nValue;
				nValue = (int)( ( m.ac11[d[0]] + m.ac12[d[3]] + m.ac13[d[3]]
					+ m.ac21[d[nMidEdge]] + m.ac22[d[nMidEdge_3_Pixel]] + m.ac23[d[nMidEdge_3_Pixel]]
					+ m.ac31[d[nBotEdge]] + m.ac32[d[nBotEdge_3_Pixel]] + m.ac33[d[nBotEdge_3_Pixel]]
					) / m.Factor ) + m.Offset;
							if( nValue < 0 ) nValue = 0;
							if( nValue > 255 ) nValue = 255;
				p[nMidEdge_3_Pixel] = (byte)nValue;
				// Completes the advance to the next row start; see nOffset for why the total is
				// exactly Stride.
				p += nOffset;
				d += nOffset;
			}
			// After the row loop p and d sit at row Height-2, so middle taps read row Height-1
			// (one Stride on).
			nMidEdge = bmData.Stride;
			// Bottom taps also read one Stride on, so the last row stands in for the missing row
			// below. Example: Height 50 places the window on rows 48 and 49 and writes row 49.
			nBotEdge = bmData.Stride;
			nMidEdge_1_Pixel = nMidEdge + 1;
			nMidEdge_2_Pixel = nMidEdge + 2;
			nMidEdge_3_Pixel = nMidEdge + 3;
			nMidEdge_4_Pixel = nMidEdge + 4;
			nMidEdge_5_Pixel = nMidEdge + 5;
			nMidEdge_6_Pixel = nMidEdge + 6;
			nMidEdge_7_Pixel = nMidEdge + 7;
			nMidEdge_8_Pixel = nMidEdge + 8;
			nBotEdge_1_Pixel = nBotEdge + 1;
			nBotEdge_2_Pixel = nBotEdge + 2;
			nBotEdge_3_Pixel = nBotEdge + 3;
			nBotEdge_4_Pixel = nBotEdge + 4;
			nBotEdge_5_Pixel = nBotEdge + 5;
			nBotEdge_6_Pixel = nBotEdge + 6;
			nBotEdge_7_Pixel = nBotEdge + 7;
			nBotEdge_8_Pixel = nBotEdge + 8;

			// Bottom row
			nValue = (int)( ( m.ac11[d[2]] + m.ac12[d[2]] + m.ac13[d[5]]
				+ m.ac21[d[nMidEdge_2_Pixel]] + m.ac22[d[nMidEdge_2_Pixel]] + m.ac23[d[nMidEdge_5_Pixel]]
				+ m.ac31[d[nBotEdge_2_Pixel]] + m.ac32[d[nBotEdge_2_Pixel]] + m.ac33[d[nBotEdge_5_Pixel]]
				) / m.Factor ) + m.Offset;
						if( nValue < 0 ) nValue = 0;
						if( nValue > 255 ) nValue = 255;
			p[nMidEdge_2_Pixel] = (byte)nValue;
			nValue = (int)( ( m.ac11[d[1]] + m.ac12[d[1]] + m.ac13[d[4]]
				+ m.ac21[d[nMidEdge_1_Pixel]] + m.ac22[d[nMidEdge_1_Pixel]] + m.ac23[d[nMidEdge_4_Pixel]]
				+ m.ac31[d[nBotEdge_1_Pixel]] + m.ac32[d[nBotEdge_1_Pixel]] + m.ac33[d[nBotEdge_4_Pixel]]
				) / m.Factor ) + m.Offset;
						if( nValue < 0 ) nValue = 0;
						if( nValue > 255 ) nValue = 255;
			p[nMidEdge_1_Pixel] = (byte)nValue;
			nValue = (int)( ( m.ac11[d[0]] + m.ac12[d[0]] + m.ac13[d[3]]
				+ m.ac21[d[nMidEdge]] + m.ac22[d[nMidEdge]] + m.ac23[d[nMidEdge_3_Pixel]]
				+ m.ac31[d[nBotEdge]] + m.ac32[d[nBotEdge]] + m.ac33[d[nBotEdge_3_Pixel]]
				) / m.Factor ) + m.Offset;
						if( nValue < 0 ) nValue = 0;
						if( nValue > 255 ) nValue = 255;
			p[nMidEdge] = (byte)nValue;
			// Interior pixels of the last row, using the same three-column window.
			for(int x = 0; x < nWidth; x++)
			{
				nValue = (int)( ( m.ac11[d[2]] + m.ac12[d[5]] + m.ac13[d[8]]
					+ m.ac21[d[nMidEdge_2_Pixel]] + m.ac22[d[nMidEdge_5_Pixel]] + m.ac23[d[nMidEdge_8_Pixel]]
					+ m.ac31[d[nBotEdge_2_Pixel]] + m.ac32[d[nBotEdge_5_Pixel]] + m.ac33[d[nBotEdge_8_Pixel]]
					) / m.Factor ) + m.Offset;
							if( nValue < 0 ) nValue = 0;
							if( nValue > 255 ) nValue = 255;
				p[nMidEdge_5_Pixel] = (byte)nValue;
				nValue = (int)( ( m.ac11[d[1]] + m.ac12[d[4]] + m.ac13[d[7]]
					+ m.ac21[d[nMidEdge_1_Pixel]] + m.ac22[d[nMidEdge_4_Pixel]] + m.ac23[d[nMidEdge_7_Pixel]]
					+ m.ac31[d[nBotEdge_1_Pixel]] + m.ac32[d[nBotEdge_4_Pixel]] + m.ac33[d[nBotEdge_7_Pixel]]
					) / m.Factor ) + m.Offset;
							if( nValue < 0 ) nValue = 0;
							if( nValue > 255 ) nValue = 255;
				p[nMidEdge_4_Pixel] = (byte)nValue;
				nValue = (int)( ( m.ac11[d[0]] + m.ac12[d[3]] + m.ac13[d[6]]
					+ m.ac21[d[nMidEdge]] + m.ac22[d[nMidEdge_3_Pixel]] + m.ac23[d[nMidEdge_6_Pixel]]
					+ m.ac31[d[nBotEdge]] + m.ac32[d[nBotEdge_3_Pixel]] + m.ac33[d[nBotEdge_6_Pixel]]
					) / m.Factor ) + m.Offset;
							if( nValue < 0 ) nValue = 0;
							if( nValue > 255 ) nValue = 255;
				p[nMidEdge_3_Pixel] = (byte)nValue;
				p += 3;
				d += 3;
			}
			// At the bottom-right corner the pixel itself feeds four taps (ac22, ac23, ac32,
			// ac33), mirroring the top-left case.
			nValue = (int)( ( m.ac11[d[2]] + m.ac12[d[5]] + m.ac13[d[5]]
				+ m.ac21[d[nMidEdge_2_Pixel]] + m.ac22[d[nMidEdge_5_Pixel]] + m.ac23[d[nMidEdge_5_Pixel]]
				+ m.ac31[d[nBotEdge_2_Pixel]] + m.ac32[d[nBotEdge_5_Pixel]] + m.ac33[d[nBotEdge_5_Pixel]]
				) / m.Factor ) + m.Offset;
						if( nValue < 0 ) nValue = 0;
						if( nValue > 255 ) nValue = 255;
			p[nMidEdge_5_Pixel] = (byte)nValue;
			nValue = (int)( ( m.ac11[d[1]] + m.ac12[d[4]] + m.ac13[d[4]]
				+ m.ac21[d[nMidEdge_1_Pixel]] + m.ac22[d[nMidEdge_4_Pixel]] + m.ac23[d[nMidEdge_4_Pixel]]
				+ m.ac31[d[nBotEdge_1_Pixel]] + m.ac32[d[nBotEdge_4_Pixel]] + m.ac33[d[nBotEdge_4_Pixel]]
				) / m.Factor ) + m.Offset;
						if( nValue < 0 ) nValue = 0;
						if( nValue > 255 ) nValue = 255;
			p[nMidEdge_4_Pixel] = (byte)nValue;
			nValue = (int)( ( m.ac11[d[0]] + m.ac12[d[3]] + m.ac13[d[3]]
				+ m.ac21[d[nMidEdge]] + m.ac22[d[nMidEdge_3_Pixel]] + m.ac23[d[nMidEdge_3_Pixel]]
				+ m.ac31[d[nBotEdge]] + m.ac32[d[nBotEdge_3_Pixel]] + m.ac33[d[nBotEdge_3_Pixel]]
				) / m.Factor ) + m.Offset;
						if( nValue < 0 ) nValue = 0;
						if( nValue > 255 ) nValue = 255;
			p[nMidEdge_3_Pixel] = (byte)nValue;
			
			// Written bytes in bmp take effect when its lock is released; dest is unlocked before
			// it is disposed below.
			bmp.UnlockBits(bmData);
			dest.UnlockBits(destData);

			// Runs only after both locks are released, on the same processor that supplied the
			// rectangle.
			objSP.ImplementMask();
			objSP.Dispose();
			// The clone served only as the read source and is released here; GC.Collect then
			// forces a full collection.
			dest.Dispose();
			GC.Collect();
			// true means the whole rectangle was processed; the only false path is a zero Factor.
			return true;
		}
	}
}
