/*
 * Blurs the pixels inside a selection's bounding rectangle of a bitmap in place, with three
 * variants. Two are separable: a row pass writes into a cloned temp bitmap, then a column pass
 * writes back into the original. The third applies one full 2D kernel. Each method builds a
 * SelectionProcessor, clones the bitmap, locks the same rectangle of both as 24-bit BGR and walks
 * raw pointers with one stride; the rectangle's borders act as the image edges. On the path that
 * finishes, each unlocks both bitmaps, calls ImplementMask, disposes the processor and the clone,
 * and forces a garbage collection.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;


// Image Processing 모듈

namespace BelreRia
{
	public partial class ImageProc
	{
		// 가우스 블러 - 선택영역 적용 //
		public unsafe static bool BlurRadiusL(System.Drawing.Bitmap bmp, float fRadius, Selection objSelection)
		{
			// Separable blur. The row pass reads bmp and writes the clone, and the column pass
			// reads the clone and writes bmp, so the result ends in bmp. Along each line, leading
			// pixels repeat the first pixel into the kernel, the middle uses the full weighted
			// kernel, and the far end switches to a sliding box sum blended with the pixel itself.
			// Returns false for a negative radius, and true with no change when the kernel has one
			// tap.
			SelectionProcessor objSelectionProcessor = new SelectionProcessor(bmp, objSelection);
			Rectangle rcSelection = objSelectionProcessor.SelectionRectangle;

			progressBar.Invoke(1, "200"+ ";" + 20);
			
			// Ticks about every tenth of the rows, and Math.Max keeps the divisor at least 1.
			// Height 95 gives 9: prog starts at 1, so ticks fire at rows 9, 18, 27 and so on.
			int progCheck = Math.Max(1, rcSelection.Height / 10);
			int prog = 1;
			
			if (fRadius < 0f)
				return false;
			// Kernel length is truncated from the radius: fRadius 2 gives 5 taps, 2.7 gives 6, and
			// anything below 0.5 gives 1, which returns with the bitmap unchanged.
			int numBlur = (int)(fRadius * 2 + 1);
			if (numBlur == 1)
				return true;

			long nSumWeight = 0;
			int[] pWeight = new int[numBlur];
			int nTotalLoops;
			int nIndex;
			int chIndex;
			// Fills a ramp symmetric about the centre, counting a shared middle tap once: numBlur
			// 5 gives 1,2,3,2,1 with a sum of 9.
			for (nIndex = 0; nIndex < (int)(fRadius + 1); nIndex++)
			{
				pWeight[nIndex] = nIndex + 1;
				pWeight[numBlur - nIndex - 1] = nIndex + 1;
				if (numBlur - nIndex - 1 != nIndex)
					nSumWeight += 2 * pWeight[nIndex];
				else
					nSumWeight += pWeight[nIndex];
			}
			// The sum is reset and rebuilt from pWeight after InitGMatrix has had the array, so
			// the divisor matches the weights the kernel loops actually multiply by.
			nSumWeight = 0;
			InitGMatrix(fRadius, pWeight, numBlur);
			for (nIndex = 0; nIndex < numBlur; nIndex++)
				nSumWeight += pWeight[nIndex];
			// Constants for the far-end blend: for odd numBlur the box sum there carries a total
			// weight of numBlur, the pixel itself adds keisu1, and keisu is the matching divisor.
			// For fRadius 5: numBlur 11, buff 1, keisu1 3, keisu 14.
			int buff = (int)(fRadius * 0.3);
			int keisu = numBlur + 2 + buff;
			int keisu1 = 2+buff;
			
			LineKernel lapLine = default(LineKernel);
			// nZeroLength counts the leading pixels whose kernel would reach before the line
			// start, and nHalfNumBlur is used for the far end. They are equal for odd numBlur; for
			// even numBlur 6 they are 2 and 3.
			int nZeroLength = (numBlur - 1) / 2;
			int nHalfNumBlur = numBlur / 2;
			int nDXBlur, nDXLoops;
			int nDYBlur, nDYLoops;
 
			// The clone receives the row pass, so the column pass can read it while overwriting
			// bmp. Both locks use the same rectangle and format, which is why the clone is
			// addressed with bmp's stride.
			Bitmap pTempBitmap = (System.Drawing.Bitmap)bmp.Clone();
			// Scan0 points at the rectangle's top-left, so every offset below is relative to the
			// selection. Format24bppRgb stores each pixel as B, G, R bytes, and rows are reached
			// through Stride, which may include padding.
			BitmapData bitmapData = bmp.LockBits(rcSelection, ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
			BitmapData TempbitmapData = pTempBitmap.LockBits(rcSelection, ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
			int bitmapStride = bitmapData.Stride;
			IntPtr pScan0 = bitmapData.Scan0;
			IntPtr pTempScan0 = TempbitmapData.Scan0;
			byte* pSrc = (byte*)(void*)pScan0;
			byte* pDst = (byte*)(void*)pScan0;
			byte* pEnd = pSrc + (numBlur - 1) * 3;
			byte* pSrcLine = (byte*)(void*)pScan0 + nZeroLength * 3;
			byte* pDstLine = (byte*)(void*)pTempScan0 + nZeroLength * 3;
			nTotalLoops = rcSelection.Width;
			nTotalLoops = rcSelection.Width;
			nDXLoops = nZeroLength;
			// nDYLoops is the last column that gets the full kernel. Width 10 with numBlur 5 gives
			// 7: columns 0-1 are clamped, 2-7 use the full kernel, and 8-9 use the blend.
			nDYLoops = rcSelection.Width - nHalfNumBlur - 1;
			long lFirstLineSrc = nZeroLength * 3;
			long lFirstLineDst = (nHalfNumBlur + 1) * 3;
			int nHorizDY;
			long lDstOffset;
			int nLineDX;
			int nLongBuffStep;
			long lVerticalOffset;
			int nVerticalLoop;

			for (nDYBlur = 0; nDYBlur < rcSelection.Height; ++nDYBlur)
			{    
				// Each row restarts from its own stride offset in both buffers, so padding bytes
				// between rows are never read as pixels.
				pSrcLine = (byte*)(void*)pScan0 + bitmapStride * nDYBlur;
				pDstLine = (byte*)(void*)pTempScan0 + bitmapStride * nDYBlur;   
				pSrc = pSrcLine;
				pEnd = pSrcLine + (numBlur / 2) * 3;  
				
				// These are the first nZeroLength columns, where the full kernel would reach left
				// of the row. The leading taps reuse the row's first pixel at pDst, which is not
				// advanced; the taps after them read on from there.
				for (nIndex = 0; nIndex < nDXLoops; ++nIndex)
				{
					pDst = pSrcLine - nIndex * 3;
					lapLine.ClearSum();
					for (chIndex = 0; chIndex < (numBlur / 2 - nIndex); chIndex++)
					{
						lapLine.SumB += pWeight[chIndex] * (*pDst);
						lapLine.SumG += pWeight[chIndex] * (*(pDst + 1));
						lapLine.SumR += pWeight[chIndex] * (*(pDst + 2));
					}
					for (chIndex = numBlur / 2 - nIndex; chIndex < numBlur; ++chIndex)
					{
						lapLine.SumB += pWeight[chIndex] * (*pDst++);
						lapLine.SumG += pWeight[chIndex] * (*pDst++);
						lapLine.SumR += pWeight[chIndex] * (*pDst++);
					}
					(*pDstLine++) = (byte)(lapLine.SumB / nSumWeight);
					pSrcLine++;
					(*pDstLine++) = (byte)(lapLine.SumG / nSumWeight);
					pSrcLine++; 
					(*pDstLine++) = (byte)(lapLine.SumR / nSumWeight);
					pSrcLine++; 
					pEnd += 3;
					pEnd += 3;
					pEnd += 3; 
				}              
				nHorizDY = nHalfNumBlur   * 3;
				lDstOffset = nDYBlur * bitmapStride + nZeroLength * 3;
				pSrcLine = (byte*)(void*)pScan0 + lDstOffset;
				pDstLine = (byte*)(void*)pTempScan0 + lDstOffset;   
				pSrc = pSrcLine - lFirstLineSrc;
				pEnd = pSrcLine + lFirstLineDst;    

				for (nDXBlur = nDXLoops; nDXBlur < nDYLoops; ++nDXBlur)
				{
					// The window starts nZeroLength pixels left of the current one and reads
					// numBlur consecutive pixels from bmp. This pass never writes bmp, so earlier
					// outputs never feed later sums.
					pDst = pSrcLine - lFirstLineSrc;
					lapLine.ClearSum();
					for (nIndex = 0; nIndex < numBlur; ++nIndex)
					{
						lapLine.SumB += pWeight[nIndex] * (*(pDst++));
						lapLine.SumG += pWeight[nIndex] * (*(pDst++));
						lapLine.SumR += pWeight[nIndex] * (*(pDst++));
					}
					(*pDstLine++) = (byte)(lapLine.SumB / nSumWeight);
					pSrcLine++;
					(*pDstLine++) = (byte)(lapLine.SumG / nSumWeight);
					pSrcLine++;
					(*pDstLine++) = (byte)(lapLine.SumR / nSumWeight);
					pSrcLine++;
					pSrc++;
					pEnd++;
					pSrc++;
					pEnd++;
					pSrc++;
					pEnd++;
				}         
				// Column nDYLoops gets one more full-kernel output after the loop. Its last store
				// leaves pDstLine on the R byte, which is fine because pDstLine is reset right
				// after.
				pDst = pSrcLine - lFirstLineSrc;
				lapLine.ClearSum();
				for (nIndex = 0; nIndex < numBlur; ++nIndex)
				{
					lapLine.SumB += pWeight[nIndex] * (*(pDst++));
					lapLine.SumG += pWeight[nIndex] * (*(pDst++));
					lapLine.SumR += pWeight[nIndex] * (*(pDst++));
				}
				(*pDstLine++) = (byte)(lapLine.SumB / nSumWeight);
				pSrcLine++;
				(*pDstLine++) = (byte)(lapLine.SumG / nSumWeight);
				pSrcLine++;
				(*pDstLine) = (byte)(lapLine.SumR / nSumWeight);
				// Far-end setup for odd numBlur: pSrcLine is at column nDYLoops+1, pDst and pSrc
				// are at Width-2*nHalfNumBlur, and pEnd is on the last column, Width-1.
				lDstOffset = nDYBlur * bitmapStride + (nDYLoops + 1) * 3;
				pSrcLine = (byte*)(void*)pScan0 + lDstOffset;
				pDstLine = (byte*)(void*)pTempScan0 + lDstOffset;
				pSrc = pSrcLine - nHorizDY;
				pEnd = pSrcLine + (nHalfNumBlur - 1) * 3;
				nLineDX = 1;
				lapLine.ClearSum();
				pDst = pSrcLine - nHorizDY;
				nLongBuffStep = rcSelection.Width - numBlur + 1;
				
				// Primes the box sum over numBlur-1 pixels from pDst, counting the first twice.
				// With Width 10 and numBlur 5 it covers columns 6 (twice), 7, 8 and 9, a total
				// weight of 5.
				for (nDXBlur = nLongBuffStep; nDXBlur < rcSelection.Width; ++nDXBlur)
				{
					if (nDXBlur == nLongBuffStep)
					{
						nLineDX = 2;
					}
					else
					{
						nLineDX = 1;
					}
					lapLine.SumB += nLineDX * (*(pDst++));
					lapLine.SumG += nLineDX * (*(pDst++));
					lapLine.SumR += nLineDX * (*(pDst++));
				}
        
				// Each far-end pixel is (box sum + own value * keisu1) / keisu, and then the
				// window slides. pEnd never moves, so the last pixel is added again while the
				// oldest pixel at pSrc is dropped. With keisu1 2 and keisu 7, column 8 =
				// (2p6+p7+p8+p9+2p8)/7, and the sum becomes p6+p7+p8+2p9 for column 9.
				for (nDXBlur = nDYLoops + 1; nDXBlur < rcSelection.Width; ++nDXBlur)
				{
					(*pDstLine++) = (byte)((lapLine.SumB + (*pSrcLine) * keisu1) / keisu);
					pSrcLine++;
					(*pDstLine++) = (byte)((lapLine.SumG + (*pSrcLine) * keisu1) / keisu);
					pSrcLine++;
					(*pDstLine++) = (byte)((lapLine.SumR + (*pSrcLine) * keisu1) / keisu);
					pSrcLine++;
					lapLine.SumB = lapLine.SumB + ((*pEnd) - (*(pSrc)));
					pSrc++;
					lapLine.SumG = lapLine.SumG + ((*(pEnd + 1)) - (*(pSrc)));
					pSrc++; 
					lapLine.SumR = lapLine.SumR + ((*(pEnd + 2)) - (*(pSrc)));
					pSrc++;
				}

				if (nDYBlur / progCheck + 1 > prog)
				{
					prog++;
					progressBar.Invoke(3, "");
				}
			}

			if (prog < 11)
			{
				prog++;
				progressBar.Invoke(3, "");
			}
			
			// Column pass setup: progress now ticks per tenth of the columns. nVerticalStep
			// (stride-2) moves a pointer that has already passed B and G on one row to B on the
			// next row.
			progCheck = Math.Max(1, rcSelection.Width / 10);
			prog = 0;
			int nVerticalStep = bitmapStride - 2;
			nTotalLoops = nZeroLength;
			nDYLoops = rcSelection.Height - nHalfNumBlur - 1;
			lFirstLineSrc = nZeroLength * bitmapStride;
			lFirstLineDst = (nHalfNumBlur + 1) * bitmapStride;

			for (nVerticalLoop = 0; nVerticalLoop < rcSelection.Width; ++nVerticalLoop)
			{
				// Roles flip in this pass: pSrcLine walks bmp and receives the results, while
				// pDstLine and pDst read the row-blurred clone.
				pSrcLine = (byte*)(void*)pScan0 + nVerticalLoop * 3;
				pDstLine = (byte*)(void*)pTempScan0 + nVerticalLoop * 3;
				pSrc = pDstLine;
				pEnd = pDstLine + (numBlur / 2) * bitmapStride;
				// Top rows mirror the left-edge clamp. pDstLine moves down one row per output, so
				// pDst = pDstLine - nDYBlur*stride always lands on the column's top pixel, and the
				// leading taps repeat it.
				for (nDYBlur = 0; nDYBlur < nTotalLoops; ++nDYBlur)
				{
					pDst = pDstLine - nDYBlur * bitmapStride;
					lapLine.ClearSum();
					for (nIndex = 0; nIndex < numBlur / 2 - nDYBlur; nIndex++)
					{
						lapLine.SumB += pWeight[nIndex] * (*pDst);
						lapLine.SumG += pWeight[nIndex] * (*(pDst + 1));
						lapLine.SumR += pWeight[nIndex] * (*(pDst + 2));
					}
					for (nIndex = numBlur / 2 - nDYBlur; nIndex < numBlur; ++nIndex)
					{
						lapLine.SumB += pWeight[nIndex] * (*pDst++);
						lapLine.SumG += pWeight[nIndex] * (*pDst++);
						lapLine.SumR += pWeight[nIndex] * (*pDst); 
						// After B and G the pointer sits on R, and adding stride-2 lands on B of
						// the next row, one row per tap.
						pDst +=nVerticalStep; 
				  }              
					 (*pSrcLine++) = (byte)(lapLine.SumB / nSumWeight);
					 pDstLine++;
					 (*pSrcLine++) = (byte)(lapLine.SumG / nSumWeight);
					 pDstLine++; 
					 (*pSrcLine) = (byte)(lapLine.SumR / nSumWeight);
					 pEnd++;  
					 pEnd++;   
					 pEnd +=nVerticalStep; 
					 pSrcLine += nVerticalStep;
					 pDstLine += nVerticalStep;
				}        
				lVerticalOffset = nZeroLength * bitmapStride + nVerticalLoop * 3;
				pSrcLine = (byte*)(void*)pScan0 + lVerticalOffset;
				pDstLine = (byte*)(void*)pTempScan0 + lVerticalOffset;  
				pSrc = pDstLine - lFirstLineSrc;
				pEnd = pDstLine + lFirstLineDst;    
				// Middle rows read numBlur clone pixels down the column, starting nZeroLength rows
				// above the current one, and write the result into bmp.
				for (nDYBlur = nTotalLoops; nDYBlur < nDYLoops; ++nDYBlur)
				{
					pDst = pDstLine - lFirstLineSrc;
					lapLine.ClearSum();
					for (nIndex = 0; nIndex < numBlur; ++nIndex)
					{
						lapLine.SumB += pWeight[nIndex] * (*(pDst++));
						lapLine.SumG += pWeight[nIndex] * (*(pDst++));
						lapLine.SumR += pWeight[nIndex] * (*(pDst));			
						pDst += nVerticalStep;
					}
					(*pSrcLine++) = (byte)(lapLine.SumB / nSumWeight);
					pDstLine++;
					(*pSrcLine++) = (byte)(lapLine.SumG / nSumWeight);
					pDstLine++;
					(*pSrcLine) = (byte)(lapLine.SumR / nSumWeight);
					pSrc++;
					pEnd++;
					pSrc++;
					pEnd++;
					pSrc += nVerticalStep;  
					pEnd += nVerticalStep;  
					pSrcLine += nVerticalStep;
					pDstLine += nVerticalStep;
				}         
				pDst = pDstLine - lFirstLineSrc;
				lapLine.ClearSum();
				for (nIndex = 0; nIndex < numBlur; ++nIndex)
				{
					lapLine.SumB += pWeight[nIndex] * (*(pDst++));
					lapLine.SumG += pWeight[nIndex] * (*(pDst++));
					lapLine.SumR += pWeight[nIndex] * (*(pDst));
					pDst += nVerticalStep;
				}
				(*pSrcLine++) = (byte)(lapLine.SumB / nSumWeight);
				pDstLine++;
				(*pSrcLine++) = (byte)(lapLine.SumG / nSumWeight);
				pDstLine++;
				(*pSrcLine) = (byte)(lapLine.SumR / nSumWeight);
					// Bottom setup anchors the output at row nDYLoops. For odd numBlur, pDst and
					// pSrc start at row Height-numBlur and pEnd sits at row Height-2, all in this
					// column.
					pSrcLine = (byte*)(void*)pScan0 + nDYLoops * bitmapStride + nVerticalLoop * 3;
					pDstLine = (byte*)(void*)pTempScan0 + nDYLoops * bitmapStride + nVerticalLoop * 3;  
					pDst = (byte*)(void*)pTempScan0 + (rcSelection.Height - numBlur) * bitmapStride + nVerticalLoop * 3;
					pSrc = pDstLine - nHalfNumBlur * bitmapStride;
					pEnd = pDstLine + (nHalfNumBlur - 1) * bitmapStride;   

				lapLine.ClearSum();
				nLineDX = 1;
				nLongBuffStep = (rcSelection.Height - numBlur) + 1;

				// Primes the column box sum over numBlur-1 clone pixels from pDst, counting the
				// first twice, as the row pass does.
				for (nDYBlur = nLongBuffStep; nDYBlur < rcSelection.Height; ++nDYBlur)
				{
					if (nDYBlur == nLongBuffStep)
					{
						nLineDX = 2;
					}
					else
					{
						nLineDX = 1;
					}
					lapLine.SumB += nLineDX * (*(pDst++));
					lapLine.SumG += nLineDX * (*(pDst++));
					lapLine.SumR += nLineDX * (*(pDst));

					pDst += nVerticalStep;  

				}
				// Writes nHalfNumBlur outputs down from the anchor row using the same blend, (box
				// sum + clone pixel * keisu1) / keisu. After each output, pEnd's row is added and
				// pSrc's row is dropped, while pEnd stays put.
				for (nDYBlur = nDYLoops + 1; nDYBlur < rcSelection.Height; ++nDYBlur)
				{
					(*pSrcLine++) = (byte)((lapLine.SumB + (*pDstLine) * keisu1) / keisu); 
					pDstLine++;

					(*pSrcLine++) = (byte)((lapLine.SumG + (*pDstLine) * keisu1) / keisu); 
					pDstLine++;

					(*pSrcLine) = (byte)((lapLine.SumR + (*pDstLine) * keisu1) / keisu); 
				
					lapLine.SumB = lapLine.SumB + ((*pEnd) - (*(pSrc)));
					pSrc++;
					lapLine.SumG = lapLine.SumG + ((*(pEnd + 1)) - (*(pSrc)));
					pSrc++; 
					lapLine.SumR = lapLine.SumR + ((*(pEnd + 2)) - (*(pSrc)));
					pSrc += nVerticalStep; 

					pSrcLine += nVerticalStep; 
					pDstLine += nVerticalStep;
				}
	
				if (nVerticalLoop / progCheck + 1 > prog)
				{
					prog++;
					progressBar.Invoke(3, "");
				}
			}
			if (prog < 20)
			{
				prog++;
				progressBar.Invoke(3, "");
			}
			
			// Both buffers are unlocked before the mask step, and the clone is disposed only after
			// ImplementMask and the processor's Dispose have run.
			bmp.UnlockBits(bitmapData);
			pTempBitmap.UnlockBits(TempbitmapData);
   
			progressBar.Invoke(2, "");

			// 처리영역 마스크
			objSelectionProcessor.ImplementMask();

			// 소멸
			objSelectionProcessor.Dispose();

			// 임시 트루칼라 비트맵 소멸
			pTempBitmap.Dispose();
			System.GC.Collect();

			return true;
		}


    //가로와 세로로 어스가우시안 블러
		public unsafe static bool GaussianBlurRadius(System.Drawing.Bitmap bmp, float fRadius, Selection objSelection)
		{
			// Separable blur with a rounded radius: rows go from bmp into the clone, then columns
			// go from the clone back into bmp. Each output is the pWeight-weighted sum of numBlur
			// pixels divided by their total, and out-of-range taps take the nearest pixel of the
			// rectangle. Returns false for a negative radius, and true with no change when the
			// radius rounds to 0.
			SelectionProcessor objSelectionProcessor = new SelectionProcessor(bmp, objSelection);
			Rectangle rcSelection = objSelectionProcessor.SelectionRectangle;

			if (fRadius < 0f)
			{
				return false;
			}
			// The radius is rounded to the nearest integer: 1.4 gives 1 and 3 taps, 1.5 gives 2
			// and 5 taps. numBlur is therefore always odd and the kernel centred.
			int blurOffset = (int)(fRadius + 0.5);
			int nWidth = rcSelection.Width;
			int nHeight = rcSelection.Height;

      // nCloneWidth and nBottomLimit are the counter values at which a tap reaches the last pixel;
      // from there the clamped loops stop advancing. size3, sizeThree and sizeLarge are the centre
      // tap's B, G and R offsets from the leftmost tap.
      int nCloneWidth = rcSelection.Width  - 1 + blurOffset;
      int nBottomLimit = rcSelection.Height - 1 + blurOffset;
      int size3 = blurOffset * 3;
      int sizeThree = size3 + 1;
      int sizeLarge = size3 + 2;

			int numBlur = blurOffset * 2 + 1;
			if (numBlur == 1)
			{
				return true;
			}

			int[] pWeight = new int[numBlur];

			ImageProc.Progress progressBar = ImageProc.progressBar;
			progressBar.Invoke(1, string.Concat(200.ToString(), ";", 10.ToString()));
			int progCheck = Math.Max(1, rcSelection.Height / 10);
			int prog = 1;

			long nSumWeight = 0L;
			InitGMatrix(fRadius, pWeight, numBlur);
      int w = 0;
			for (; w < numBlur; w++)
			{
				nSumWeight += pWeight[w];
			}

			LineKernel lapLine = default(LineKernel);
			int nZeroLength = (numBlur - 1) / 2;

			Bitmap pTempBitmap = (Bitmap)bmp.Clone();
			BitmapData bitmapData = bmp.LockBits(rcSelection, ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
			BitmapData TempbitmapData = pTempBitmap.LockBits(rcSelection, ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
			int bitmapStride = bitmapData.Stride;
			IntPtr pScan0 = bitmapData.Scan0;
			IntPtr pTempScan0 = TempbitmapData.Scan0;

			int bitmapIncreaseStride = bitmapStride - 2;
			int nTotalLoops = rcSelection.Width;
			int nHalfNumBlur = numBlur / 2;
			int nDYLoops = rcSelection.Width - nHalfNumBlur - 1;

			// startLimit equals blurOffset: a tap counter below it means a tap left of the row
			// start.
			int startLimit = nHalfNumBlur;

			bool bStep = true;
			byte* pSrc = (byte*)(void*)pScan0;
			byte* pDst = (byte*)(void*)pTempScan0;
			byte* pKernel;
      long lRowOffset = 0L;

			for (int nDYBlur = 0; nDYBlur < rcSelection.Height; ++nDYBlur)
      {
            pSrc = (byte*)(void*)pScan0 + lRowOffset;
            pDst = (byte*)(void*)pTempScan0 + lRowOffset;
            for (int nDXBlur2 = 0; nDXBlur2 < rcSelection.Width; ++nDXBlur2)
            {
              int nColumn = nDXBlur2;
							// From blurOffset on, pKernel starts at the leftmost tap,
							// x-blurOffset. The fast path runs only when the rightmost tap,
							// x+blurOffset, is also inside the row. Nearer the start, pKernel is
							// the row's first pixel and the clamped path runs.
							if (nDXBlur2 >= blurOffset)
              {
                    pKernel = pSrc - size3;
		                if (nDXBlur2 + blurOffset >= rcSelection.Width)
			              {
				              bStep = false;
			              }
			              else
			              {
                        bStep = true;
                    }
      					}
      					else
      					{
      						bStep = false;
                  pKernel = pSrc - (long)nDXBlur2 * 3L;
      					}
      					lapLine.SumR = lapLine.SumG = lapLine.SumB = 0L;
		
      					// The fast path pairs tap t from the left with tap numBlur-1-t from the
      					// right under pWeight[t]. It equals the plain weighted sum only if pWeight
      					// is symmetric. nBufferStride starts at the last tap's B byte and steps
      					// back 3 per pair.
      					if (bStep)
      					{
      						int nStepPos = 0;
      						int nBufferStride = (numBlur - 1) * 3;
      						for (int tmp = 0; tmp < blurOffset; tmp++)
                    {
                      lapLine.SumB += pWeight[tmp] * (*(pKernel + nStepPos) + *(pKernel + nBufferStride));
                      nStepPos++;
                      lapLine.SumG += pWeight[tmp] * (*(pKernel + nStepPos) + *(pKernel + nBufferStride + 1));
                      nStepPos++;
                      lapLine.SumR += pWeight[tmp] * (*(pKernel + nStepPos) + *(pKernel + nBufferStride + 2));
                      nStepPos++;
                      nBufferStride -= 3;
                    }
      						lapLine.SumB += pWeight[blurOffset] * *(pKernel + size3);
      						lapLine.SumG += pWeight[blurOffset] * *(pKernel + sizeThree);
      						lapLine.SumR += pWeight[blurOffset] * *(pKernel + sizeLarge);
      					}
      					else
      					{
      						// Clamped path: nColumn runs from x, so tap j lies at x-blurOffset+j.
      						// Taps before the row reread the first pixel without advancing, and
      						// from the last pixel on the pointer stops and repeats it. Width 6,
      						// blurOffset 2, x 5 reads columns 3,4,5,5,5; x 0 reads 0,0,0,1,2.
      						for (int j = 0; j < numBlur; j++)
      						{
                    if (nColumn < startLimit || nColumn >= nCloneWidth)
                    {
                        lapLine.SumB += pWeight[j] * *pKernel;
                        lapLine.SumG += pWeight[j] * *(pKernel + 1);
                        lapLine.SumR += pWeight[j] * *(pKernel + 2);
                    }
                    else
                    {
                        lapLine.SumB += pWeight[j] * *pKernel++;
                        lapLine.SumG += pWeight[j] * *pKernel++;
                        lapLine.SumR += pWeight[j] * *pKernel++;
                    }
      							nColumn++;
								}
      					}
      					*pDst = (byte)(lapLine.SumB / nSumWeight); pDst++; pSrc++;
      					*pDst = (byte)(lapLine.SumG / nSumWeight); pDst++; pSrc++;
      					*pDst = (byte)(lapLine.SumR / nSumWeight); pDst++; pSrc++; 
      				}
      				if (nDYBlur / progCheck + 1 > prog)
      				{
      					prog++;
      					progressBar.Invoke(3, "");
      				}
              // Rows advance by whole strides from the rectangle's top-left.
              lRowOffset +=(long)bitmapStride;
        }

				if (prog < 11)
				{
					prog++;
					progressBar.Invoke(3, "");
				}

				progCheck = Math.Max(1, rcSelection.Width / 10);
				prog = 0;

        // size1, size2 and size3p reach the centre tap's B, G and R, blurOffset rows below
        // pKernel. nBufferSelection reaches the last tap. mulStep (stride+2) takes a pointer from
        // a tap's R byte back to the previous row's B.
        int size1 = blurOffset * bitmapStride;
		    int size2 = size1 + 1;
		    int size3p = size1 + 2;
        int size4;
      	int nBufferSelection = (numBlur - 1) * bitmapStride;
      	int mulStep = 2 + bitmapStride;

				long offSet = 0L;

				for (int nVerticalLoop = 0; nVerticalLoop < rcSelection.Width; ++nVerticalLoop)
				{
          
          // pDst walks the clone, holding the row result, and is read through pKernel; pSrc walks
          // bmp and receives the output.
          pSrc = (byte*)(void*)pScan0 + offSet;
					pDst = (byte*)(void*)pTempScan0 + offSet;

					for (int nDYBlur2 = 0; nDYBlur2 < rcSelection.Height; ++nDYBlur2)
					{
						int nDYBlur = nDYBlur2;
						if (nDYBlur2 >= blurOffset)
						{
							pKernel = pDst - (long)size1;
							if (nDYBlur2 + blurOffset >= rcSelection.Height)
							{
								bStep = false;
							}
							else
							{
								bStep = true;
							}
						}
						else
						{
							bStep = false;
							pKernel = pDst - (long)nDYBlur2 * (long)bitmapStride;
						}
        
        				lapLine.SumB =(lapLine.SumG = (lapLine.SumR = 0L));
						if (bStep)
						{
							int nPos = 0;
							size4 = nBufferSelection;
							// Pairs row t above with row numBlur-1-t below: per pair, nPos moves
							// down a row and size4 moves up a row.
							for (int i = 0; i < blurOffset; i++)
							{
								lapLine.SumB += pWeight[i] * (*(pKernel + nPos) + *(pKernel + size4));
								nPos++;
								size4++;
								lapLine.SumG += pWeight[i] * (*(pKernel + nPos) + *(pKernel + size4));
								nPos++;
								size4++;
								lapLine.SumR += pWeight[i] * (*(pKernel + nPos) + *(pKernel + size4));
								size4 -= mulStep;
								nPos += bitmapIncreaseStride;
							}
							lapLine.SumB += pWeight[blurOffset] * *(pKernel + size1);
							lapLine.SumG += pWeight[blurOffset] * *(pKernel + size2);
							lapLine.SumR += pWeight[blurOffset] * *(pKernel + size3p);
						}
						else
						{
							// The clamped path uses realRow in place of nColumn. Rows above the
							// rectangle reread the top pixel, and from the last row on the pointer
							// stops and repeats it. The R-to-next-row step is stride-2.
							int realRow = nDYBlur;
							int i = 0;
							while (i < numBlur)
							{
								if (realRow < blurOffset || realRow >= nBottomLimit)
								{
									lapLine.SumB += pWeight[i] * *pKernel;
									lapLine.SumG += pWeight[i] * *(pKernel + 1);
									lapLine.SumR += pWeight[i] * *(pKernel + 2);
								}
								else
								{
									lapLine.SumB += pWeight[i] * *pKernel++;
									lapLine.SumG += pWeight[i] * *pKernel++;
									lapLine.SumR += pWeight[i] * *pKernel;
									pKernel += bitmapIncreaseStride;
								}
								i++;
								realRow++;
							}
						}
						*pSrc = (byte)(lapLine.SumB / nSumWeight); pDst++; pSrc++;
						*pSrc = (byte)(lapLine.SumG / nSumWeight); pDst++; pSrc++;
						*pSrc = (byte)(lapLine.SumR / nSumWeight);
						pSrc += bitmapIncreaseStride;  
						pDst += bitmapIncreaseStride;
					}
	
				if (nVerticalLoop / progCheck + 1 > prog)
				{
					prog++;
					progressBar.Invoke(3, "");
				}
				// Moves to the next column: 3 bytes right, back at the rectangle's top row.
				offSet +=3;
        }
				if (prog < 20)
				{
					prog++;
					progressBar.Invoke(3, "");
				}
			
				// Both buffers are unlocked before the mask step; the clone outlives ImplementMask
				// and is disposed last.
				bmp.UnlockBits(bitmapData);
				pTempBitmap.UnlockBits(TempbitmapData);
   
				progressBar.Invoke(2, "");

				// 처리영역 마스크
				objSelectionProcessor.ImplementMask();

				// 소멸
				objSelectionProcessor.Dispose();

				// 임시 트루칼라 비트맵 소멸
				pTempBitmap.Dispose();
				System.GC.Collect();

			return true;
		}

    //모든 방향으로 블러
  public unsafe static bool BlurRadiusAll(System.Drawing.Bitmap bmp, float fRadius, Selection objSelection)
		{
			// Direct 2D blur: convolves each interior pixel of the rectangle with a normalised
			// square kernel. It reads the unchanged clone, so outputs never feed later sums, and
			// writes into bmp. Pixels within nWidth/2 of the rectangle's border keep their values,
			// and no progress is reported.
			SelectionProcessor objSelectionProcessor = new SelectionProcessor(bmp, objSelection);
			Rectangle rcSelection = objSelectionProcessor.SelectionRectangle;

			// The kernel side is truncated from the radius: fRadius 1 gives 3x3, 2.5 gives 6x6.
			int nWidth = (int)(2.0f * fRadius + 1.0f);
			int nHeight = (int)(2.0f * fRadius + 1.0f);
			double[] GMatrix = new double[nWidth * nHeight];
			double SumGMatrix = 0.0;
			// The falloff exp(-0.35 * d²) is fixed and does not scale with fRadius, so a larger
			// radius only widens the window. For 3x3 the raw weights are centre 1, edge neighbours
			// exp(-0.35) ≈ 0.705 and corners exp(-0.7) ≈ 0.497.
			double divisor = -0.35;

			for (var i = 0; i < nHeight; i++)
			{
				for (var j = 0; j < nWidth; j++)
				{
					double x = j - (nWidth - 1) / 2.0;
					double y = i - (nHeight - 1) / 2.0;
					double arg = x * x + y * y;
					SumGMatrix += System.Math.Exp(divisor * arg);
				}
			}

			// Weights are divided by their total so they sum to 1. In the 3x3 case the total of
			// about 5.805 gives centre ≈ 0.172, edge ≈ 0.121 and corner ≈ 0.086. Each channel sum
			// then stays within 0-255, and adding 0.5 before the byte cast rounds it.
			SumGMatrix = 1.0 / SumGMatrix;
			for (var i = 0; i < nHeight; i++)
			{
				for (var j = 0; j < nWidth; j++)
				{
					double x = j - (nWidth - 1) / 2.0;
					double y = i - (nHeight - 1) / 2.0;
					double arg = x * x + y * y;
					GMatrix[i * nWidth + j] = SumGMatrix * System.Math.Exp(divisor * arg);
				}
			}

			// 임시 트루칼라 이미지 로드
			Bitmap pTempBitmap = (Bitmap)bmp.Clone();
			BitmapData bitmapData = bmp.LockBits(rcSelection, ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
			BitmapData TempbitmapData = pTempBitmap.LockBits(rcSelection, ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
			int bitmapStride = bitmapData.Stride;
			IntPtr pScan0 = bitmapData.Scan0;
			IntPtr pTempScan0 = TempbitmapData.Scan0;


			byte* pSrc = (byte*)(void*)pScan0;
			byte* pTemp = (byte*)(void*)pTempScan0;

			// The loops skip nHeight/2 rows and nWidth/2 columns at each side so every tap stays
			// inside the locked rectangle. A 3x3 kernel on a 100x80 rectangle processes columns
			// 1-98 and rows 1-78.
			for (int dy = nHeight / 2; dy < rcSelection.Height - nHeight / 2; dy++)
			{
				for (int dx = nWidth / 2; dx < rcSelection.Width - nWidth / 2; dx++)
				{
					double r_sum = 0, g_sum = 0, b_sum = 0;
					byte rr, gg, bb;
              
					for (int my = 0; my < nHeight; my++)
					{
						for (int mx = 0; mx < nWidth; mx++)
						{
							// This is the byte offset of tap (mx, my) in the clone. The index mx +
							// my*nWidth matches GMatrix's row-major layout.
							int pSrcIndex = ((dx + mx - nWidth / 2) * 3 + (dy + my - nHeight / 2) * TempbitmapData.Stride); 
							bb = pTemp[pSrcIndex++];
							gg = pTemp[pSrcIndex++];
							rr = pTemp[pSrcIndex];
							int pIndex = mx + my * nWidth;
							b_sum += bb * GMatrix[pIndex];
							g_sum += gg * GMatrix[pIndex];
							r_sum += rr * GMatrix[pIndex];
						}
					}
					int pDstIndex = dx * 3 + dy * bitmapStride;
					pSrc[pDstIndex++] = (byte)(b_sum + 0.5);
					pSrc[pDstIndex++] = (byte)(g_sum + 0.5);
					pSrc[pDstIndex] = (byte)(r_sum + 0.5);
				}
			}

			bmp.UnlockBits(bitmapData);
			pTempBitmap.UnlockBits(TempbitmapData);

			// 처리영역 마스크
			objSelectionProcessor.ImplementMask();

			// 소멸
			objSelectionProcessor.Dispose();

			// 임시 트루칼라 비트맵 소멸
			pTempBitmap.Dispose();
			System.GC.Collect();

			return true;
		}
	}
}
