/*
 * Applies a 3x3 filter to the selected rectangle of a bitmap. It reads from an unchanged clone and
 * writes into the original, so every output pixel is computed from original neighbours only. Each
 * channel value is the sum of nine table lookups, one table per kernel cell, each indexed by the
 * neighbouring byte; the sum is shifted right by nShift and clamped to 0..255. Edge pixels reuse
 * the nearest row or column in place of a missing neighbour. The work therefore runs in three
 * passes (top row, middle rows, bottom row), each made of a left-edge pixel, an inner run and a
 * right-edge pixel.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace BelreRia
{
	public partial class ImageProc
	{
		/// <summary>
		/// Returns false without touching any pixels when the kernel factor is zero; otherwise it
		/// filters the selection in place and returns true.
		/// </summary>
		public unsafe static bool FilterShift(Bitmap bmp, Kernel m, int nShift, Selection objSelection)
		{

            SelectionProcessor objSelectionProcessor = new SelectionProcessor(bmp, objSelection);
            Rectangle rect = objSelectionProcessor.SelectionRectangle;

			if (m.Factor==0) 
				return false;

			// The clone is the read source; reading from bmp while writing to it would feed
			// already filtered values into later neighbours.
			Bitmap srcBmp = (Bitmap) bmp.Clone();

			// Both bitmaps are locked with the same rectangle and format, and the code uses
			// bmData's stride for both buffers.
			BitmapData bmData = bmp.LockBits(rect,(ImageLockMode) ImageLockMode.ReadWrite, (PixelFormat) PixelFormat.Format24bppRgb);
			BitmapData bmSrc = srcBmp.LockBits(rect, (ImageLockMode) ImageLockMode.ReadWrite, (PixelFormat) PixelFormat.Format24bppRgb);

			int stride1 = bmData.Stride;
			System.IntPtr Scan0 = bmData.Scan0;
			System.IntPtr SrcScan0 = bmSrc.Scan0;

			// Offsets from the current pointer address kernel cells by row and column, with b, g
			// and r at +0, +1 and +2 of each 3-byte pixel. For the top row, kernel rows 1 and 2
			// both point at image row 0, so row 0 stands in for the missing row above.
			int x11b = 0,x11g = 1,x11r = 2,x12b = 3,x12g = 4,x12r = 5,x13b = 6,x13g = 7,x13r = 8;
			int x21b = 0,x21g = 1,x21r = 2,x22b = 3,x22g = 4,x22r = 5,x23b = 6,x23g = 7,x23r = 8;
			int x31b = stride1+0,x31g = stride1+1,x31r = stride1+2,x32b = stride1+3,x32g = stride1+4,x32r = stride1+5,x33b = stride1+6,x33g = stride1+7,x33r = stride1+8;

			byte* p =  (byte*)(void*)Scan0;
			byte* l =  (byte*)(void*)SrcScan0;
			// The inner loop moves the pointers 3*(Width-2) bytes, and adding stride - 3*Width + 6
			// then lands them exactly one stride past the row start. Example: Width 100 and stride
			// 300 give nOffset 6 after 294 bytes, 300 in total.
			int nOffset = stride1 - rect.Width*3+6;
			int nWidth = rect.Width-2;
			int nHeight = rect.Height-2;

			int val;
			
			// Top-left corner: ac11 and ac12 both read column 0 and ac13 reads column 1, so column
			// 0 replaces the missing left column; the result goes to row 0, column 0. Example: a
			// sum of 1100 with nShift 2 gives 275, which is clamped to 255.
			val=(m.ac11[l[x11r]]+m.ac12[l[x11r]]+m.ac13[l[x12r]]+m.ac21[l[x21r]]+m.ac22[l[x21r]]+m.ac23[l[x22r]]+m.ac31[l[x31r]]+m.ac32[l[x31r]]+m.ac33[l[x32r]])>>nShift;
			if (val<0) val=0;	if (val>255) val=255;	p[x21r]=(byte)val;
			
			val=(m.ac11[l[x11g]]+m.ac12[l[x11g]]+m.ac13[l[x12g]]+m.ac21[l[x21g]]+m.ac22[l[x21g]]+m.ac23[l[x22g]]+m.ac31[l[x31g]]+m.ac32[l[x31g]]+m.ac33[l[x32g]])>>nShift;
			if (val<0) val=0;	if (val>255) val=255;	p[x21g]=(byte)val;

			val=(m.ac11[l[x11b]]+m.ac12[l[x11b]]+m.ac13[l[x12b]]+m.ac21[l[x21b]]+m.ac22[l[x21b]]+m.ac23[l[x22b]]+m.ac31[l[x31b]]+m.ac32[l[x31b]]+m.ac33[l[x32b]])>>nShift;
			if (val<0) val=0;	if (val>255) val=255;	p[x21b]=(byte)val;

			p =  (byte*)(void*)Scan0;
			l =  (byte*)(void*)SrcScan0;

			// Each step writes column i+1 from columns i, i+1 and i+2.
			for (int i = 0; i < nWidth; ++i)
			{
				val=(m.ac11[l[x11r]]+m.ac12[l[x12r]]+m.ac13[l[x13r]]+m.ac21[l[x21r]]+m.ac22[l[x22r]]+m.ac23[l[x23r]]+m.ac31[l[x31r]]+m.ac32[l[x32r]]+m.ac33[l[x33r]])>>nShift;
				if (val<0) val=0;	if (val>255) val=255;	p[x22r]=(byte)val;

				val=(m.ac11[l[x11g]]+m.ac12[l[x12g]]+m.ac13[l[x13g]]+m.ac21[l[x21g]]+m.ac22[l[x22g]]+m.ac23[l[x23g]]+m.ac31[l[x31g]]+m.ac32[l[x32g]]+m.ac33[l[x33g]])>>nShift;
				if (val<0) val=0;	if (val>255) val=255;	p[x22g]=(byte)val;

				val=(m.ac11[l[x11b]]+m.ac12[l[x12b]]+m.ac13[l[x13b]]+m.ac21[l[x21b]]+m.ac22[l[x22b]]+m.ac23[l[x23b]]+m.ac31[l[x31b]]+m.ac32[l[x32b]]+m.ac33[l[x33b]])>>nShift;
				if (val<0) val=0;	if (val>255) val=255;	p[x22b]=(byte)val;

				p+=3;
				l+=3;
			}
	
			// p now sits at column Width-2. Reusing the column-2 offsets for the third kernel
			// column repeats the last column, and the value is written to column Width-1.
			val=(m.ac11[l[x11r]]+m.ac12[l[x12r]]+m.ac13[l[x12r]]+m.ac21[l[x21r]]+m.ac22[l[x22r]]+m.ac23[l[x22r]]+m.ac31[l[x31r]]+m.ac32[l[x32r]]+m.ac33[l[x32r]])>>nShift;
			if (val<0) val=0;	if (val>255) val=255;	p[x22r]=(byte)val;
			
			val=(m.ac11[l[x11g]]+m.ac12[l[x12g]]+m.ac13[l[x12g]]+m.ac21[l[x21g]]+m.ac22[l[x22g]]+m.ac23[l[x22g]]+m.ac31[l[x31g]]+m.ac32[l[x32g]]+m.ac33[l[x32g]])>>nShift;
			if (val<0) val=0;	if (val>255) val=255;	p[x22g]=(byte)val;

			val=(m.ac11[l[x11b]]+m.ac12[l[x12b]]+m.ac13[l[x12b]]+m.ac21[l[x21b]]+m.ac22[l[x22b]]+m.ac23[l[x22b]]+m.ac31[l[x31b]]+m.ac32[l[x32b]]+m.ac33[l[x32b]])>>nShift;
			if (val<0) val=0;	if (val>255) val=255;	p[x22b]=(byte)val;

			stride1 = bmData.Stride;
			// From here kernel row 1 is image row j, row 2 is row j+1 and row 3 is row j+2, and
			// results go to row j+1.
			x21b=stride1+0;x21g=stride1+1;x21r=stride1+2;x22b=stride1+3;x22g=stride1+4;x22r=stride1+5;x23b=stride1+6;x23g=stride1+7;x23r=stride1+8;
			x31b=(stride1*2)+0;x31g=(stride1*2)+1;x31r=(stride1*2)+2;x32b=(stride1*2)+3;x32g=(stride1*2)+4;x32r=(stride1*2)+5;x33b=(stride1*2)+6;x33g=(stride1*2)+7;x33r=(stride1*2)+8;

			// Pointers restart at row 0, which serves as the row above output row 1.
			p =  (byte*)(void*)Scan0;
			l =  (byte*)(void*)SrcScan0;


			// Covers output rows 1 through Height-2.
			for(int j = 0; j < nHeight; ++j)
			{
				val=(m.ac11[l[x11r]]+m.ac12[l[x11r]]+m.ac13[l[x12r]]+m.ac21[l[x21r]]+m.ac22[l[x21r]]+m.ac23[l[x22r]]+m.ac31[l[x31r]]+m.ac32[l[x31r]]+m.ac33[l[x32r]])>>nShift;
				if (val<0) val=0;	if (val>255) val=255;	p[x21r]=(byte)val;
			
				val=(m.ac11[l[x11g]]+m.ac12[l[x11g]]+m.ac13[l[x12g]]+m.ac21[l[x21g]]+m.ac22[l[x21g]]+m.ac23[l[x22g]]+m.ac31[l[x31g]]+m.ac32[l[x31g]]+m.ac33[l[x32g]])>>nShift;
				if (val<0) val=0;	if (val>255) val=255;	p[x21g]=(byte)val;

				val=(m.ac11[l[x11b]]+m.ac12[l[x11b]]+m.ac13[l[x12b]]+m.ac21[l[x21b]]+m.ac22[l[x21b]]+m.ac23[l[x22b]]+m.ac31[l[x31b]]+m.ac32[l[x31b]]+m.ac33[l[x32b]])>>nShift;
				if (val<0) val=0;	if (val>255) val=255;	p[x21b]=(byte)val;

				for (int i = 0; i < nWidth; ++i)
				{
					val=(m.ac11[l[x11r]]+m.ac12[l[x12r]]+m.ac13[l[x13r]]+m.ac21[l[x21r]]+m.ac22[l[x22r]]+m.ac23[l[x23r]]+m.ac31[l[x31r]]+m.ac32[l[x32r]]+m.ac33[l[x33r]])>>nShift;
					if (val<0) val=0;	if (val>255) val=255;	p[x22r]=(byte)val;

					val=(m.ac11[l[x11g]]+m.ac12[l[x12g]]+m.ac13[l[x13g]]+m.ac21[l[x21g]]+m.ac22[l[x22g]]+m.ac23[l[x23g]]+m.ac31[l[x31g]]+m.ac32[l[x32g]]+m.ac33[l[x33g]])>>nShift;
					if (val<0) val=0;	if (val>255) val=255;	p[x22g]=(byte)val;

					val=(m.ac11[l[x11b]]+m.ac12[l[x12b]]+m.ac13[l[x13b]]+m.ac21[l[x21b]]+m.ac22[l[x22b]]+m.ac23[l[x23b]]+m.ac31[l[x31b]]+m.ac32[l[x32b]]+m.ac33[l[x33b]])>>nShift;
					if (val<0) val=0;	if (val>255) val=255;	p[x22b]=(byte)val;

					p+=3;
					l+=3;
				}
	
				val=(m.ac11[l[x11r]]+m.ac12[l[x12r]]+m.ac13[l[x12r]]+m.ac21[l[x21r]]+m.ac22[l[x22r]]+m.ac23[l[x22r]]+m.ac31[l[x31r]]+m.ac32[l[x32r]]+m.ac33[l[x32r]])>>nShift;
				if (val<0) val=0;	if (val>255) val=255;	p[x22r]=(byte)val;

				val=(m.ac11[l[x11g]]+m.ac12[l[x12g]]+m.ac13[l[x12g]]+m.ac21[l[x21g]]+m.ac22[l[x22g]]+m.ac23[l[x22g]]+m.ac31[l[x31g]]+m.ac32[l[x32g]]+m.ac33[l[x32g]])>>nShift;
				if (val<0) val=0;	if (val>255) val=255;	p[x22g]=(byte)val;

				val=(m.ac11[l[x11b]]+m.ac12[l[x12b]]+m.ac13[l[x12b]]+m.ac21[l[x21b]]+m.ac22[l[x22b]]+m.ac23[l[x22b]]+m.ac31[l[x31b]]+m.ac32[l[x32b]]+m.ac33[l[x32b]])>>nShift;
				if (val<0) val=0;	if (val>255) val=255;	p[x22b]=(byte)val;

				// Moves both pointers to the start of the next image row.
				p += nOffset;
				l += nOffset;
			}
		
			stride1 = bmData.Stride;
			// Bottom row: p points at row Height-2 and x21 at row Height-1. Setting x31 equal to
			// x21 lets the last row stand in for the missing row below.
			x31b=stride1+0;x31g=stride1+1;x31r=stride1+2;x32b=stride1+3;x32g=stride1+4;x32r=stride1+5;x33b=stride1+6;x33g=stride1+7;x33r=stride1+8;

			val=(m.ac11[l[x11r]]+m.ac12[l[x11r]]+m.ac13[l[x12r]]+m.ac21[l[x21r]]+m.ac22[l[x21r]]+m.ac23[l[x22r]]+m.ac31[l[x31r]]+m.ac32[l[x31r]]+m.ac33[l[x32r]])>>nShift;
			if (val<0) val=0;	if (val>255) val=255;	p[x21r]=(byte)val;
			
			val=(m.ac11[l[x11g]]+m.ac12[l[x11g]]+m.ac13[l[x12g]]+m.ac21[l[x21g]]+m.ac22[l[x21g]]+m.ac23[l[x22g]]+m.ac31[l[x31g]]+m.ac32[l[x31g]]+m.ac33[l[x32g]])>>nShift;
			if (val<0) val=0;	if (val>255) val=255;	p[x21g]=(byte)val;

			val=(m.ac11[l[x11b]]+m.ac12[l[x11b]]+m.ac13[l[x12b]]+m.ac21[l[x21b]]+m.ac22[l[x21b]]+m.ac23[l[x22b]]+m.ac31[l[x31b]]+m.ac32[l[x31b]]+m.ac33[l[x32b]])>>nShift;
			if (val<0) val=0;	if (val>255) val=255;	p[x21b]=(byte)val;
	
			for (int i = 0; i < nWidth; ++i)
			{
				val=(m.ac11[l[x11r]]+m.ac12[l[x12r]]+m.ac13[l[x13r]]+m.ac21[l[x21r]]+m.ac22[l[x22r]]+m.ac23[l[x23r]]+m.ac31[l[x31r]]+m.ac32[l[x32r]]+m.ac33[l[x33r]])>>nShift;
				if (val<0) val=0;	if (val>255) val=255;	p[x22r]=(byte)val;

				val=(m.ac11[l[x11g]]+m.ac12[l[x12g]]+m.ac13[l[x13g]]+m.ac21[l[x21g]]+m.ac22[l[x22g]]+m.ac23[l[x23g]]+m.ac31[l[x31g]]+m.ac32[l[x32g]]+m.ac33[l[x33g]])>>nShift;
				if (val<0) val=0;	if (val>255) val=255;	p[x22g]=(byte)val;

				val=(m.ac11[l[x11b]]+m.ac12[l[x12b]]+m.ac13[l[x13b]]+m.ac21[l[x21b]]+m.ac22[l[x22b]]+m.ac23[l[x23b]]+m.ac31[l[x31b]]+m.ac32[l[x32b]]+m.ac33[l[x33b]])>>nShift;
				if (val<0) val=0;	if (val>255) val=255;	p[x22b]=(byte)val;

				p+=3;
				l+=3;
			}
	
			val=(m.ac11[l[x11r]]+m.ac12[l[x12r]]+m.ac13[l[x12r]]+m.ac21[l[x21r]]+m.ac22[l[x22r]]+m.ac23[l[x22r]]+m.ac31[l[x31r]]+m.ac32[l[x32r]]+m.ac33[l[x32r]])>>nShift;
			if (val<0) val=0;	if (val>255) val=255;	p[x22r]=(byte)val;

			val=(m.ac11[l[x11g]]+m.ac12[l[x12g]]+m.ac13[l[x12g]]+m.ac21[l[x21g]]+m.ac22[l[x22g]]+m.ac23[l[x22g]]+m.ac31[l[x31g]]+m.ac32[l[x32g]]+m.ac33[l[x32g]])>>nShift;
			if (val<0) val=0;	if (val>255) val=255;	p[x22g]=(byte)val;

			val=(m.ac11[l[x11b]]+m.ac12[l[x12b]]+m.ac13[l[x12b]]+m.ac21[l[x21b]]+m.ac22[l[x22b]]+m.ac23[l[x22b]]+m.ac31[l[x31b]]+m.ac32[l[x32b]]+m.ac33[l[x32b]])>>nShift;
			if (val<0) val=0;	if (val>255) val=255;	p[x22b]=(byte)val;

			// UnlockBits commits the written pixels to bmp, and the clone is unlocked before it is
			// disposed.
			bmp.UnlockBits(bmData);
			srcBmp.UnlockBits(bmSrc);

            objSelectionProcessor.ImplementMask();
            
            objSelectionProcessor.Dispose();
			srcBmp.Dispose();
			
			GC.Collect();
			return true;
		}
	}
}
