/*
 * Applies a 3x3 filter in place to the selected rectangle of a bitmap. Each output channel is the
 * sum of nine per-position kernel lookup values divided by the kernel's Factor. A clone of the
 * bitmap supplies unfiltered neighbours while results are written into the original; both are
 * locked as 24-bit pixels stored blue, green, red. The rectangle is walked as a top row, the
 * middle rows and a bottom row, each split into a left pixel, an interior loop and a right pixel.
 * At the border, missing neighbours are replaced by the nearest edge pixel. After unlocking,
 * ImplementMask is called on the selection processor and the clone is disposed.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace BelreRia
{
	
	public partial class ImageProc
	{
		/// <summary>
		/// Returns false without touching the pixels when Factor is zero; otherwise filters the
		/// selection rectangle of bmp in place and returns true.
		/// </summary>
		public static bool FilterMedian ( Bitmap bmp , Kernel m , Selection objSelection )
		{
			SelectionProcessor selprc = new SelectionProcessor ( bmp , objSelection ) ;
			Rectangle rct = selprc.SelectionRectangle ;

			// Checked before any cloning or locking, so no division by zero happens and bmp is
			// left unchanged on this path.
			if ( m.Factor == 0.0 )
				return false ;

			// Without this copy, a pixel's left and upper neighbours would already hold filtered
			// values when it is computed, because results go back into bmp.
			Bitmap bmp2 = (Bitmap) bmp.Clone () ;

			// GDI+ still lies to us - the return format is BGR, NOT RGB. 
			BitmapData srcData = bmp.LockBits (rct, ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
			// Offsets are computed from srcData.Stride and applied to both pointers, so the read
			// and write positions move in step.
			BitmapData dstData = bmp2.LockBits (rct, ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);

			unsafe
			{
				// For the top row the window's upper and middle rows are both row 0.
				// nStride1..nStride9 are therefore byte offsets 0..8 within row 0, which covers
				// three pixels of three channels.
				int cus_stride = 0 ; 
				int nStride1 = cus_stride ; 
				int nStride2 = nStride1 + 1 ; 
				int nStride3 = nStride1 + 2 ; 
				int nStride4 = nStride1 + 3 ; 
				int nStride5 = nStride1 + 4 ; 
				int nStride6 = nStride1 + 5 ; 
				int nStride7 = nStride1 + 6 ; 
				int nStride8 = nStride1 + 7 ; 
				int nStride9 = nStride1 + 8 ; 

				// nStride11..nStride19 address the same three pixels one row down, the real lower
				// neighbour of row 0.
				cus_stride = srcData.Stride;
				int nStride11 = cus_stride ; 
				int nStride12 = nStride11 + 1 ; 
				int nStride13 = nStride11 + 2 ; 
				int nStride14 = nStride11 + 3 ; 
				int nStride15 = nStride11 + 4 ; 
				int nStride16 = nStride11 + 5 ; 
				int nStride17 = nStride11 + 6 ; 
				int nStride18 = nStride11 + 7 ; 
				int nStride19 = nStride11 + 8 ; 
			
				// pDst reads from the unfiltered clone and pSrc writes into bmp, despite what the
				// names suggest.
				byte * pSrc = ( byte * ) (void *) srcData.Scan0 ;
				byte * pDst = ( byte * ) (void *) dstData.Scan0 ;

				// Moves a pointer from where an interior loop stops to the start of the next row.
				// With width 100 and stride 300, the loop stops at byte 294, and 294 + 300 - 300 +
				// 6 = 300.
				int nOffset1 = srcData.Stride - rct.Width * 3 + 6 ;
				// Number of interior columns: with width 5, three iterations write pixels 1, 2 and
				// 3, and the edge steps write pixels 0 and 4.
				int nOffset2 = rct.Width - 2 ;
				// Number of middle rows; the top and bottom rows are handled separately.
				int nOffset3 = rct.Height - 2;
				// top
				// Red
				ClampedPixel nPixel = (int)( ( 
					m.ac11[*( pDst + 2 )] + 
					m.ac12[*( pDst + 2 )] + 
					m.ac13[*( pDst + 5 )] +
					m.ac21[pDst[nStride3]] +
					m.ac22[pDst[nStride3]] +
					m.ac23[pDst[nStride6]] +
					m.ac31[pDst[nStride13]] +
					m.ac32[pDst[nStride13]] +
					m.ac33[pDst[nStride16]]
					) / m.Factor );
				// ac11..ac33 are indexed by a byte value, so each term is a per-position lookup.
				// Their sum divided by Factor is truncated to int and then clamped to 0..255 by the cast to byte.
				pSrc[nStride3] = (byte) nPixel;

				// Green
				nPixel = (int)( ( 
					m.ac11[*( pDst + 1 )] + 
					m.ac12[*( pDst + 1 )] + 
					m.ac13[*( pDst + 4 )] +
					m.ac21[pDst[nStride2]] +
					m.ac22[pDst[nStride2]] +
					m.ac23[pDst[nStride5]] +
					m.ac31[pDst[nStride12]] +
					m.ac32[pDst[nStride12]] +
					m.ac33[pDst[nStride15]]
					) / m.Factor );
				// Green is byte 1 and blue is byte 0 of each pixel, so the same pattern shifts
				// down by one byte per channel.
				pSrc[nStride2] = (byte) nPixel;
				
				// Blue
				nPixel = (int)( ( 
					m.ac11[*( pDst )] + 
					m.ac12[*( pDst )] + 
					m.ac13[*( pDst + 3 )] +
					m.ac21[pDst[nStride1]] +
					m.ac22[pDst[nStride1]] +
					m.ac23[pDst[nStride4]] +
					m.ac31[pDst[nStride11]] +
					m.ac32[pDst[nStride11]] +
					m.ac33[pDst[nStride14]]
					) / m.Factor );
				pSrc[nStride1] = (byte) nPixel;

				pSrc = ( byte * ) (void *) srcData.Scan0 ;
				pDst = ( byte * ) (void *) dstData.Scan0 ;

				// Each pass reads pixels x, x+1 and x+2 and writes pixel x+1, the centre of the
				// window.
				for(int x = 0; x < nOffset2; ++x)
				{	
					// Red
					nPixel = (int)( ( 
						m.ac11[*( pDst + 2 )] + 
						m.ac12[*( pDst + 5 )] +
						m.ac13[*( pDst + 8 )] +
						m.ac21[pDst[nStride3]] +
						m.ac22[pDst[nStride6]] +
						m.ac23[pDst[nStride9]] +
						m.ac31[pDst[nStride13]] +
						m.ac32[pDst[nStride16]] +
						m.ac33[pDst[nStride19]]
						) / m.Factor );
					pSrc[nStride6] = (byte) nPixel;

					// Green
					nPixel = (int)( ( 
						m.ac11[*( pDst + 1 )] + 
						m.ac12[*( pDst + 4 )] +
						m.ac13[*( pDst + 7 )] +
						m.ac21[pDst[nStride2]] +
						m.ac22[pDst[nStride5]] +
						m.ac23[pDst[nStride8]] +
						m.ac31[pDst[nStride12]] +
						m.ac32[pDst[nStride15]] +
						m.ac33[pDst[nStride18]]
						) / m.Factor );
					pSrc[nStride5] = (byte) nPixel;

					// Blue
					nPixel = (int)( ( 
						m.ac11[*( pDst )] + 
						m.ac12[*( pDst + 3 )] +
						m.ac13[*( pDst + 6 )] +
						m.ac21[pDst[nStride1]] +
						m.ac22[pDst[nStride4]] +
						m.ac23[pDst[nStride7]] +
						m.ac31[pDst[nStride11]] +
						m.ac32[pDst[nStride14]] +
						m.ac33[pDst[nStride17]]
						) / m.Factor );
					pSrc[nStride4] = (byte) nPixel;
				
					// Slides the window right by one 3-byte pixel.
					pSrc += 3 ;
					pDst += 3 ;
				}
				// Red
				nPixel = (int)( ( 
					m.ac11[*( pDst + 2 )] + 
					m.ac12[*( pDst + 5 )] + 
					m.ac13[*( pDst + 5 )] +
					m.ac21[pDst[nStride3]] +
					m.ac22[pDst[nStride6]] +
					m.ac23[pDst[nStride6]] +
					m.ac31[pDst[nStride13]] +
					m.ac32[pDst[nStride16]] +
					m.ac33[pDst[nStride16]]
					) / m.Factor );
				// After the loop pDst sits on pixel width-2, so offsets 5 and 8 would fall past
				// the row. The last pixel, at offset 5, is used twice instead.
				pSrc[nStride6] = (byte) nPixel;

				// Green
				nPixel = (int)( ( 
					m.ac11[*( pDst + 1 )] + 
					m.ac12[*( pDst + 4 )] + 
					m.ac13[*( pDst + 4 )] +
					m.ac21[pDst[nStride2]] +
					m.ac22[pDst[nStride5]] +
					m.ac23[pDst[nStride5]] +
					m.ac31[pDst[nStride12]] +
					m.ac32[pDst[nStride15]] +
					m.ac33[pDst[nStride15]]
					) / m.Factor );
				pSrc[nStride5] = (byte) nPixel;

				// Blue
				nPixel = (int)( ( 
					m.ac11[*( pDst )] + 
					m.ac12[*( pDst + 3 )] + 
					m.ac13[*( pDst + 3 )] +
					m.ac21[pDst[nStride1]] +
					m.ac22[pDst[nStride4]] +
					m.ac23[pDst[nStride4]] +
					m.ac31[pDst[nStride11]] +
					m.ac32[pDst[nStride14]] +
					m.ac33[pDst[nStride14]]
					) / m.Factor );
				pSrc[nStride4] = (byte) nPixel;
				
				// middle
				cus_stride = srcData.Stride;
				nStride1 = cus_stride ; 
				// In the middle rows the window spans rows y, y+1 and y+2, and output lands on row
				// y+1 via the nStride offsets.
				nStride11 = cus_stride * 2 ; 
				nStride2 = nStride1 + 1 ;
				nStride3 = nStride1 + 2 ;
				nStride4 = nStride1 + 3 ;
				nStride5 = nStride1 + 4 ;
				nStride6 = nStride1 + 5 ;
				nStride7 = nStride1 + 6 ;
				nStride8 = nStride1 + 7 ;
				nStride9 = nStride1 + 8 ;

				nStride12 = nStride11 + 1 ;
				nStride13 = nStride11 + 2 ;
				nStride14 = nStride11 + 3 ;
				nStride15 = nStride11 + 4 ;
				nStride16 = nStride11 + 5 ;
				nStride17 = nStride11 + 6 ;
				nStride18 = nStride11 + 7 ;
				nStride19 = nStride11 + 8 ;

				// The top loop advanced both pointers along row 0, so they are reset; the first
				// middle window has row 0 as its upper row.
				pSrc = ( byte * ) (void *) srcData.Scan0 ;
				pDst = ( byte * ) (void *) dstData.Scan0 ;

				for(int y = 0; y < nOffset3; ++y)
				{	
					// Red
					nPixel = (int)( ( 
						m.ac11[*( pDst + 2 )] + 
						m.ac12[*( pDst + 2 )] + 
						m.ac13[*( pDst + 5 )] +
						m.ac21[pDst[nStride3]] +
						m.ac22[pDst[nStride3]] +
						m.ac23[pDst[nStride6]] +
						m.ac31[pDst[nStride13]] +
						m.ac32[pDst[nStride13]] +
						m.ac33[pDst[nStride16]]
						) / m.Factor );
					// Left edge of row y+1: column 0 stands in for the missing column to its left.
					pSrc[nStride3] = (byte) nPixel;

					// Green
					nPixel = (int)( ( 
						m.ac11[*( pDst + 1 )] + 
						m.ac12[*( pDst + 1 )] + 
						m.ac13[*( pDst + 4 )] +
						m.ac21[pDst[nStride2]] +
						m.ac22[pDst[nStride2]] +
						m.ac23[pDst[nStride5]] +
						m.ac31[pDst[nStride12]] +
						m.ac32[pDst[nStride12]] +
						m.ac33[pDst[nStride15]]
						) / m.Factor );
					pSrc[nStride2] = (byte) nPixel;

					// Blue
					nPixel = (int)( ( 
						m.ac11[*( pDst )] + 
						m.ac12[*( pDst )] + 
						m.ac13[*( pDst + 3 )] +
						m.ac21[pDst[nStride1]] +
						m.ac22[pDst[nStride1]] +
						m.ac23[pDst[nStride4]] +
						m.ac31[pDst[nStride11]] +
						m.ac32[pDst[nStride11]] +
						m.ac33[pDst[nStride14]]
						) / m.Factor );
					pSrc[nStride1] = (byte) nPixel;

					// The same interior step as in the top row, now shifted down one row by
					// nStride1 = stride.
					for(int x = 0; x < nOffset2; ++x)
					{	
						// Red
						nPixel = (int)( ( 
							m.ac11[*( pDst + 2 )] + 
							m.ac12[*( pDst + 5 )] +
							m.ac13[*( pDst + 8 )] +
							m.ac21[pDst[nStride3]] +
							m.ac22[pDst[nStride6]] +
							m.ac23[pDst[nStride9]] +
							m.ac31[pDst[nStride13]] +
							m.ac32[pDst[nStride16]] +
							m.ac33[pDst[nStride19]]
							) / m.Factor );
						pSrc[nStride6] = (byte) nPixel;

						// Green
						nPixel = (int)( ( 
							m.ac11[*( pDst + 1 )] + 
							m.ac12[*( pDst + 4 )] +
							m.ac13[*( pDst + 7 )] +
							m.ac21[pDst[nStride2]] +
							m.ac22[pDst[nStride5]] +
							m.ac23[pDst[nStride8]] +
							m.ac31[pDst[nStride12]] +
							m.ac32[pDst[nStride15]] +
							m.ac33[pDst[nStride18]]
							) / m.Factor );
						pSrc[nStride5] = (byte) nPixel;

						// Blue
						nPixel = (int)( ( 
							m.ac11[*( pDst )] + 
							m.ac12[*( pDst + 3 )] +
							m.ac13[*( pDst + 6 )] +
							m.ac21[pDst[nStride1]] +
							m.ac22[pDst[nStride4]] +
							m.ac23[pDst[nStride7]] +
							m.ac31[pDst[nStride11]] +
							m.ac32[pDst[nStride14]] +
							m.ac33[pDst[nStride17]]
							) / m.Factor );
						pSrc[nStride4] = (byte) nPixel;
					
						pSrc += 3 ;
						pDst += 3 ;
					}
					// Red
					nPixel = (int)( ( 
						m.ac11[*( pDst + 2 )] + 
						m.ac12[*( pDst + 5 )] + 
						m.ac13[*( pDst + 5 )] +
						m.ac21[pDst[nStride3]] +
						m.ac22[pDst[nStride6]] +
						m.ac23[pDst[nStride6]] +
						m.ac31[pDst[nStride13]] +
						m.ac32[pDst[nStride16]] +
						m.ac33[pDst[nStride16]]
						) / m.Factor );
					// Right edge of row y+1, repeating the last column as in the top row.
					pSrc[nStride6] = (byte) nPixel;

					// Green
					nPixel = (int)( ( 
						m.ac11[*( pDst + 1 )] + 
						m.ac12[*( pDst + 4 )] + 
						m.ac13[*( pDst + 4 )] +
						m.ac21[pDst[nStride2]] +
						m.ac22[pDst[nStride5]] +
						m.ac23[pDst[nStride5]] +
						m.ac31[pDst[nStride12]] +
						m.ac32[pDst[nStride15]] +
						m.ac33[pDst[nStride15]]
						) / m.Factor );
					pSrc[nStride5] = (byte) nPixel;

					// Blue
					nPixel = (int)( ( 
						m.ac11[*( pDst )] + 
						m.ac12[*( pDst + 3 )] + 
						m.ac13[*( pDst + 3 )] +
						m.ac21[pDst[nStride1]] +
						m.ac22[pDst[nStride4]] +
						m.ac23[pDst[nStride4]] +
						m.ac31[pDst[nStride11]] +
						m.ac32[pDst[nStride14]] +
						m.ac33[pDst[nStride14]]
						) / m.Factor );
					pSrc[nStride4] = (byte) nPixel;
					// skip a line
					pSrc += nOffset1 ; 
					// Both pointers take the same jump so they reach the start of row y+1
					// together. After the loop they sit at row height-2, the upper row of the
					// bottom window.
					pDst += nOffset1 ; 
				}
				
				// bottom
				cus_stride = srcData.Stride;
				// Both the middle and lower window rows point at the last row, which repeats it as
				// the row below. nStride2..nStride9 keep their middle-row values, which are still
				// based on stride.
				nStride1 = cus_stride ;
				nStride11 = cus_stride ;
				nStride12 = nStride11 + 1 ;
				nStride13 = nStride11 + 2 ;
				nStride14 = nStride11 + 3 ;
				nStride15 = nStride11 + 4 ;
				nStride16 = nStride11 + 5 ;
				nStride17 = nStride11 + 6 ;
				nStride18 = nStride11 + 7 ;
				nStride19 = nStride11 + 8 ;
				// Red
				nPixel = (int)( ( 
					m.ac11[*( pDst + 2 )] + 
					m.ac12[*( pDst + 2 )] + 
					m.ac13[*( pDst + 5 )] +
					m.ac21[pDst[nStride3]] +
					m.ac22[pDst[nStride3]] +
					m.ac23[pDst[nStride6]] +
					m.ac31[pDst[nStride13]] +
					m.ac32[pDst[nStride13]] +
					m.ac33[pDst[nStride16]]
					) / m.Factor );
				// Writes pixel 0 of the last row, at offset stride from row height-2.
				pSrc[nStride3] = (byte) nPixel;

				// Green
				nPixel = (int)( ( 
					m.ac11[*( pDst + 1 )] + 
					m.ac12[*( pDst + 1 )] + 
					m.ac13[*( pDst + 4 )] +
					m.ac21[pDst[nStride2]] +
					m.ac22[pDst[nStride2]] +
					m.ac23[pDst[nStride5]] +
					m.ac31[pDst[nStride12]] +
					m.ac32[pDst[nStride12]] +
					m.ac33[pDst[nStride15]]
					) / m.Factor );
				pSrc[nStride2] = (byte) nPixel;

				// Blue
				nPixel = (int)( ( 
					m.ac11[*( pDst )] + 
					m.ac12[*( pDst )] + 
					m.ac13[*( pDst + 3 )] +
					m.ac21[pDst[nStride1]] +
					m.ac22[pDst[nStride1]] +
					m.ac23[pDst[nStride4]] +
					m.ac31[pDst[nStride11]] +
					m.ac32[pDst[nStride11]] +
					m.ac33[pDst[nStride14]]
					) / m.Factor );
				pSrc[nStride1] = (byte) nPixel;

				// Interior of the last row; the pointers move from row height-2 column 0 to column
				// width-2.
				for(int x = 0; x < nOffset2; ++x)
				{	
					// Red
					nPixel = (int)( ( 
						m.ac11[*( pDst + 2 )] + 
						m.ac12[*( pDst + 5 )] +
						m.ac13[*( pDst + 8 )] +
						m.ac21[pDst[nStride3]] +
						m.ac22[pDst[nStride6]] +
						m.ac23[pDst[nStride9]] +
						m.ac31[pDst[nStride13]] +
						m.ac32[pDst[nStride16]] +
						m.ac33[pDst[nStride19]]
						) / m.Factor );
					pSrc[nStride6] = (byte) nPixel;

					// Green
					nPixel = (int)( ( 
						m.ac11[*( pDst + 1 )] + 
						m.ac12[*( pDst + 4 )] +
						m.ac13[*( pDst + 7 )] +
						m.ac21[pDst[nStride2]] +
						m.ac22[pDst[nStride5]] +
						m.ac23[pDst[nStride8]] +
						m.ac31[pDst[nStride12]] +
						m.ac32[pDst[nStride15]] +
						m.ac33[pDst[nStride18]]
						) / m.Factor );
					pSrc[nStride5] = (byte) nPixel;

					// Blue
					nPixel = (int)( ( 
						m.ac11[*( pDst )] + 
						m.ac12[*( pDst + 3 )] +
						m.ac13[*( pDst + 6 )] +
						m.ac21[pDst[nStride1]] +
						m.ac22[pDst[nStride4]] +
						m.ac23[pDst[nStride7]] +
						m.ac31[pDst[nStride11]] +
						m.ac32[pDst[nStride14]] +
						m.ac33[pDst[nStride17]]
						) / m.Factor );
					pSrc[nStride4] = (byte) nPixel;
				
					pSrc += 3 ;
					pDst += 3 ;
				}
				// Red
				nPixel = (int)( ( 
					m.ac11[*( pDst + 2 )] + 
					m.ac12[*( pDst + 5 )] + 
					m.ac13[*( pDst + 5 )] +
					m.ac21[pDst[nStride3]] +
					m.ac22[pDst[nStride6]] +
					m.ac23[pDst[nStride6]] +
					m.ac31[pDst[nStride13]] +
					m.ac32[pDst[nStride16]] +
					m.ac33[pDst[nStride16]]
					) / m.Factor );
				// Bottom-right corner: both the last column and the last row are repeated.
				pSrc[nStride6] = (byte) nPixel;

				// Green
				nPixel = (int)( ( 
					m.ac11[*( pDst + 1 )] + 
					m.ac12[*( pDst + 4 )] + 
					m.ac13[*( pDst + 4 )] +
					m.ac21[pDst[nStride2]] +
					m.ac22[pDst[nStride5]] +
					m.ac23[pDst[nStride5]] +
					m.ac31[pDst[nStride12]] +
					m.ac32[pDst[nStride15]] +
					m.ac33[pDst[nStride15]]
					) / m.Factor );
				pSrc[nStride5] = (byte) nPixel;

				// Blue
				nPixel = (int)( ( 
					m.ac11[*( pDst )] + 
					m.ac12[*( pDst + 3 )] + 
					m.ac13[*( pDst + 3 )] +
					m.ac21[pDst[nStride1]] +
					m.ac22[pDst[nStride4]] +
					m.ac23[pDst[nStride4]] +
					m.ac31[pDst[nStride11]] +
					m.ac32[pDst[nStride14]] +
					m.ac33[pDst[nStride14]]
					) / m.Factor );
				// This is the last write; every pixel of the rectangle has now been written
				// exactly once.
				pSrc[nStride4] = (byte) nPixel;
			}
			// Both bitmaps must be unlocked before ImplementMask runs and before the clone is
			// disposed.
			bmp.UnlockBits ( srcData ) ;
			bmp2.UnlockBits ( dstData ) ;

			selprc.ImplementMask () ;
			selprc.Dispose () ;
			bmp2.Dispose () ;

			GC.Collect () ;

			return true ;
		}

		// Holds a filtered channel value; casting it to byte limits it to 0..255.
		private struct ClampedPixel
		{
			/// <summary>
			/// Holds the unclamped quotient; clamping happens only on the conversion to byte.
			/// </summary>
			private int value ;

			/// <summary>
			/// Stores any int unchanged, so the filter sum can exceed the byte range here.
			/// </summary>
			public static implicit operator ClampedPixel ( int v )
			{
				ClampedPixel p ;
				p.value = v ;
				return p ;
			}

			public static explicit operator byte ( ClampedPixel p )
			{
				// For example, 300 becomes 255, -4 becomes 0 and 128 stays 128.
				return (byte) ( p.value < 0 ? 0 : ( p.value > 255 ? 255 : p.value ) ) ;
			}
		}
	}
}
