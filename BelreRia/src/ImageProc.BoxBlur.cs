/*
 * Blurs the selected rectangle of a bitmap in place with a separable running-sum box filter that
 * gives the centre pixel extra weight, and builds integer Gaussian weight tables. BlurRadius runs
 * two passes over locked 24-bit pixel data: a horizontal pass reads the bitmap and writes a clone,
 * then a vertical pass reads the clone and writes back into the bitmap, so the clone serves only
 * as the intermediate buffer. Each pass splits a line into a leading edge, a sliding centre
 * section and a trailing edge, where samples beyond the selection are made up from repeated edge
 * pixels. Progress goes to progressBar during both passes, and the SelectionProcessor applies its
 * mask after the bits are unlocked. InitGMatrix is independent of the blur and fills a
 * caller-supplied array.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace BelreRia
{
    public partial class ImageProc
    {
        // Fast Box Blur
        public unsafe static bool BlurRadius(Bitmap bmp, float fRadius, Selection objSelection)
        {
            // Coordinates below are relative to this rectangle: LockBits on it makes Scan0 the
            // selection's top-left pixel, so the edge handling clamps to the selection bounds, not
            // to the image bounds.
            SelectionProcessor sProc = new SelectionProcessor(bmp, objSelection);
            Rectangle selectedRect = sProc.SelectionRectangle;

            progressBar.Invoke(1, 200 + ";" + (100/5));
            // percent is the number of lines per progress step, about a tenth of the height;
            // Math.Max keeps it at least 1 so the progress check never divides by zero for
            // selections under ten rows.
            int percent = Math.Max(1, selectedRect.Height / 10);
            int percent2 = 1;

            // Params check
            if (fRadius < 0) return false;
            // The window may not be larger than the selection, so the radius is capped to fit it.
            fRadius = Math.Min(fRadius, (Math.Min(selectedRect.Width, selectedRect.Height) - 1) / 2f);
            // iRadius is the window width in pixels, truncated; fRadius 2 gives 5 and fRadius 2.5
            // gives 6. The cap above keeps iRadius no larger than the smaller side of the
            // selection, so every window fits inside one line.
            int iRadius = (int)(fRadius * 2 + 1);
            // A one-pixel window would leave the image unchanged, so the method returns here,
            // before anything is cloned or locked.
            if (iRadius <= 1) return true;

            // Each output is (window sum + centre * half) / mask, so the centre pixel counts half
            // extra times and mask is the total weight, iRadius + half. Example: fRadius 2 gives
            // half 2 and mask 7, and a flat area of value 100 yields (500 + 200) / 7 = 100.
            int mask = iRadius + 2 + (int)(fRadius * 0.30);
            int half = 2 + (int)(fRadius * 0.30);

            // SumB, SumG and SumR are running sums for the three channels in Format24bppRgb byte
            // order, blue first; ClearSum resets them before each segment's seed loop.
            LineKernel objLine = new LineKernel();

            // nLeft and nRight are the samples taken before and after the centre; they differ only
            // when iRadius is even, e.g. 6 gives 2 and 3.
            int nLeft = (iRadius - 1) / 2, nRight = iRadius / 2;

            // The clone receives the horizontal pass and is then read by the vertical pass, so no
            // source pixel is overwritten while it is still needed as input.
            Bitmap dupBmp = (Bitmap)(bmp.Clone());

            // Both locks cover the same rectangle in the same format on bitmaps of equal size, so
            // srcData.Stride is used for both buffers; with ReadWrite, the 24 bpp data is written
            // back to the bitmap on UnlockBits.
            BitmapData srcData = bmp.LockBits(selectedRect, ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
            BitmapData tempData = dupBmp.LockBits(selectedRect, ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);

            int stride = srcData.Stride;
            IntPtr Scan0 = srcData.Scan0;
            IntPtr TempScan0 = tempData.Scan0;

            byte* src;
            byte* start, sp, end;
            byte* dst;

            // Columns 0..left-1 form the leading edge, left..right the full-window centre, and
            // right+1..Width-1 the trailing edge. ls and rs are byte offsets from the centre to
            // the first sample of the window and to the first sample after it.
            int left = nLeft, right = selectedRect.Width - nRight - 1;
            int ls = nLeft * 3, rs = (nRight + 1) * 3;
            long scan;
            
            // Column
            for (int line = 0; line < selectedRect.Height; ++line)
            {
                // Initialize pointers
                src = (byte*)Scan0 + line * stride;
                dst = (byte*)TempScan0 + line * stride;
                sp = start = (byte*)src;
                end = (byte*)src + (nRight * 3);

                // Initialize sum kernel
                objLine.ClearSum();

                // Process sum kernel
                int nCount = 1;
                // Seeds the edge sum with iRadius samples: pixel 0 counted nRight+1 times,
                // standing in for samples before the line, plus pixels 1..nLeft. Example: iRadius
                // 5 gives 3*p0 + p1 + p2.
                for (int xx = 0; xx <= left; xx++)
                {
                    if (xx == 0)
                        nCount = (iRadius / 2) + 1;
                    else
                        nCount = 1;

                    unchecked { objLine.SumB += nCount * (*(sp++)); }
                    unchecked { objLine.SumG += nCount * (*(sp++)); }
                    unchecked { objLine.SumR += nCount * (*(sp++)); }
                }

                // Process sum kernel with subtracting old pixels and adding new pixels
                for (int xx = 0; xx < left; xx++)
                {
                    unchecked { *(dst++) = (byte)((objLine.SumB + (*src) * half) / mask); }
                    ++src;

                    unchecked { *(dst++) = (byte)((objLine.SumG + (*src) * half) / mask); }
                    ++src;

                    unchecked { *(dst++) = (byte)((objLine.SumR + (*src) * half) / mask); }
                    ++src;

                    unchecked
                    {
                        // start stays on pixel 0 throughout this loop, so each step swaps one copy
                        // of the repeated first pixel for the pixel under end, which begins nRight
                        // pixels into the line.
                        objLine.SumB += (*(end++) - (*start));
                        objLine.SumG += (*(end++) - (*(start + 1)));
                        objLine.SumR += (*(end++) - (*(start + 2)));
                    }
                }

                // Process center kernel
                scan = (long)line * stride + nLeft * 3;
                // The centre section restarts at pixel nLeft with a fresh sum over pixels
                // 0..iRadius-1, which is exactly that pixel's full window.
                src = (byte*)Scan0 + scan;
                dst = (byte*)TempScan0 + scan;

                // Set start pointer of sample area
                sp = (byte*)src - ls;
                end = (byte*)src + rs;

                // Initialize kernel
                objLine.ClearSum();
                for (int xx = 0; xx < iRadius; xx++)
                {
                    unchecked { objLine.SumB += *(sp++); }
                    unchecked { objLine.SumG += *(sp++); }
                    unchecked { objLine.SumR += *(sp++); }
                }
                start = (byte*)src - ls;

                // Running sum: after pixel xx is written, the sum adds pixel xx+nRight+1 (under
                // end) and drops pixel xx-nLeft (under start), so each output costs the same work
                // whatever the radius. The loop runs Width-iRadius times; pixel right is then
                // written from the final sum with no further update, which would read past the
                // line.
                for (int xx = left; xx < right; xx++)
                {
                    unchecked { *(dst++) = (byte)((objLine.SumB + (*src) * half) / mask); }
                    ++src;

                    unchecked { *(dst++) = (byte)((objLine.SumG + (*src) * half) / mask); }
                    ++src;

                    unchecked { *(dst++) = (byte)((objLine.SumR + (*src) * half) / mask); }
                    ++src;

                    objLine.SumB += (*(end++) - *(start++));
                    objLine.SumG += (*(end++) - *(start++));
                    objLine.SumR += (*(end++) - *(start++));
                }

                // Last fragments of right
                unchecked { *(dst++) = (byte)((objLine.SumB + (*src) * half) / mask); } ++src;
                unchecked { *(dst++) = (byte)((objLine.SumG + (*src) * half) / mask); } ++src;
                unchecked { *(dst++) = (byte)((objLine.SumR + (*src) * half) / mask); }

                // Process right kernel

                // Moving dest pointer to right edge
                scan = (long)line * stride + ((right + 1) * 3);
                // The trailing edge mirrors the leading one. It starts at pixel right+1 with a sum
                // of iRadius samples, the first of the last iRadius-1 pixels counted twice. end
                // sits on the last pixel, Width-1, and never moves, so each step adds another copy
                // of it while start drops the oldest sample.
                src = (byte*)Scan0 + scan;
                dst = (byte*)TempScan0 + scan;

                // Move start pointer
                sp = (byte*)src - (nRight * 3);

                // Move end pointer
                end = (byte*)src + (nRight - 1) * 3;

                // Initialize kernel
                objLine.ClearSum();
                nCount = 1;
                // Example: Width 10 and iRadius 5 make xx run 6..9, seeding 2*p6 + p7 + p8 + p9.
                for (int xx = selectedRect.Width - iRadius + 1; xx < selectedRect.Width; xx++)
                {
                    if (xx == selectedRect.Width - iRadius + 1)
                        nCount = 2;
                    else
                        nCount = 1;

                    unchecked { objLine.SumB += nCount * (*(sp++)); }
                    unchecked { objLine.SumG += nCount * (*(sp++)); }
                    unchecked { objLine.SumR += nCount * (*(sp++)); }
                }

                // Set start pointer
                start = (byte*)src - (nRight * 3);

                // Process right kernel
                for (int xx = right + 1; xx < selectedRect.Width; xx++)
                {
                    unchecked { *(dst++) = (byte)((objLine.SumB + (*src) * half) / mask); } ++src;
                    unchecked { *(dst++) = (byte)((objLine.SumG + (*src) * half) / mask); } ++src;
                    unchecked { *(dst++) = (byte)((objLine.SumR + (*src) * half) / mask); } ++src;

                    unchecked
                    {
                        objLine.SumB += (*end - (*start));
                        ++start;
                        objLine.SumG += (*(end + 1) - (*start));
                        ++start;
                        objLine.SumR += (*(end + 2) - (*start));
                        ++start;
                    }
                }

                // -----------------------------------------
                // Progress refreshing
                if (((line / percent) + 1) > percent2)
                {
                    // percent2 counts progress steps posted in this pass, starting at 1, and
                    // advances whenever line/percent+1 passes it, roughly once every percent
                    // lines.
                    percent2++;
                    
                    progressBar.Invoke(3, "");
                }

            }


            // Row
            for (; percent2<11; percent2++) progressBar.Invoke(3, "");

            // The loop above tops percent2 up to 11, so the horizontal pass posts at least ten
            // steps even when its own loop fell short; percent2 then restarts at 0, so the
            // vertical pass posts a step on its first line.
            percent = Math.Max(1, selectedRect.Width / 10);
            percent2 = 0;
            // stride2 is stride minus the two ++ already applied for blue and green, so after the
            // red byte a pointer advanced by stride2 lands on the same column one row down; this
            // is how the vertical pass walks a column.
            int stride2 = stride - 2;

            // The vertical pass repeats the horizontal logic with rows in place of columns: line
            // now indexes a column, edge limits come from Height, and ls and rs become whole-row
            // offsets.
            left = nLeft;
            right = selectedRect.Height - nRight - 1;
            ls = nLeft * stride;
            rs = (nRight + 1) * stride;
            for (int line = 0; line < selectedRect.Width; ++line)
            {
                // Initialize pointers
                dst = (byte*)Scan0 + (long)(line * 3);
                // Reads the horizontally blurred clone and writes final values straight into the
                // original bitmap.
                src = (byte*)TempScan0 + (long)(line * 3);
                sp = start = (byte*)src;
                end = (byte*)src + (nRight * stride);

                // Initialize sum kernel
                objLine.ClearSum();

                // Process sum kernel
                int nCount = 1;
                for (int xx = 0; xx <= left; xx++)
                {
                    if (xx == 0)
                        nCount = (iRadius / 2) + 1;
                    else
                        nCount = 1;

                    unchecked { objLine.SumB += nCount * (*(sp++)); }
                    unchecked { objLine.SumG += nCount * (*(sp++)); }
                    unchecked { objLine.SumR += nCount * (*(sp)); sp += stride2; }
                }

                // Process sum kernel with subtracting old pixels and adding new pixels
                for (int xx = 0; xx < left; xx++)
                {
                    unchecked { *(dst++) = (byte)((objLine.SumB + (*src) * half) / mask); }
                    ++src;

                    unchecked { *(dst++) = (byte)((objLine.SumG + (*src) * half) / mask); }
                    ++src;

                    // Red is written without advancing dst, so the following dst += stride2 moves
                    // exactly one row; src, end and start follow the same pattern throughout this
                    // pass.
                    unchecked { *(dst) = (byte)((objLine.SumR + (*src) * half) / mask); }
                    unchecked
                    {
                        objLine.SumB += (*(end++) - (*start));
                        objLine.SumG += (*(end++) - (*(start + 1)));
                        objLine.SumR += (*(end) - (*(start + 2)));
                    }
                    end += stride2;
                    src += stride2; dst += stride2;

                }


                // Process center kernel
                dst = (byte*)Scan0 + (long)nLeft * stride + (long)line * 3;
                src = (byte*)TempScan0 + (long)nLeft * stride + (long)(line * 3);

                // Set start pointer of sample area
                sp = (byte*)src - ls;
                end = (byte*)src + rs;

                // Initialize kernel
                objLine.ClearSum();
                for (int xx = 0; xx < iRadius; xx++)
                {
                    unchecked { objLine.SumB += *(sp++); }
                    unchecked { objLine.SumG += *(sp++); }
                    unchecked { objLine.SumR += *(sp); sp += stride2; }
                }
                start = (byte*)src - ls;

                for (int xx = left; xx < right; xx++)
                {
                    unchecked { *(dst++) = (byte)((objLine.SumB + (*src) * half) / mask); }
                    ++src;

                    unchecked { *(dst++) = (byte)((objLine.SumG + (*src) * half) / mask); }
                    ++src;

                    unchecked { *(dst) = (byte)((objLine.SumR + (*src) * half) / mask); }

                    objLine.SumB += (*(end++) - *(start++));
                    objLine.SumG += (*(end++) - *(start++));
                    objLine.SumR += (*(end) - *(start));
                    end += stride2; start += stride2;

                    src += stride2; dst += stride2;
                }

                // Last fragments of bottom
                unchecked { *(dst++) = (byte)((objLine.SumB + (*src) * half) / mask); src++; }
                unchecked { *(dst++) = (byte)((objLine.SumG + (*src) * half) / mask); src++; }
                unchecked { *(dst) = (byte)((objLine.SumR + (*src) * half) / mask); }

                // Process bottom kernel

                // Moving dest pointer to bottom edge
                scan = (long)(right + 1) * stride + (long)line * 3;
                // The bottom edge starts at row right+1; end is placed on row Height-1 and stays
                // there, adding the last row's pixel again as the window moves past it.
                dst = (byte*)Scan0 + scan;
                src = (byte*)TempScan0 + scan;

                // Move start pointer
                sp = (byte*)src - (nRight * stride);

                // Move end pointer
                end = (byte*)src + (nRight - 1) * stride;

                // Initialize kernel
                objLine.ClearSum();
                nCount = 1;
                for (int xx = selectedRect.Height - iRadius + 1; xx < selectedRect.Height; xx++)
                {
                    if (xx == selectedRect.Height - iRadius + 1)
                        nCount = 2;
                    else
                        nCount = 1;

                    unchecked { objLine.SumB += nCount * (*(sp++)); }
                    unchecked { objLine.SumG += nCount * (*(sp++)); }
                    unchecked { objLine.SumR += nCount * (*(sp)); sp += stride2; }
                }

                // Set start pointer
                start = (byte*)src - (nRight * stride);

                // Process bottom kernel
                for (int xx = right + 1; xx < selectedRect.Height; xx++)
                {
                    unchecked { *(dst++) = (byte)((objLine.SumB + (*src) * half) / mask); } ++src;
                    unchecked { *(dst++) = (byte)((objLine.SumG + (*src) * half) / mask); } ++src;
                    unchecked { *(dst) = (byte)((objLine.SumR + (*src) * half) / mask); }
                    unchecked
                    {
                        objLine.SumB += (*end - (*start));
                        ++start;
                        objLine.SumG += (*(end + 1) - (*start));
                        ++start;
                        objLine.SumR += (*(end + 2) - (*start));
                        // start moves one full row per step, two increments plus stride2, while
                        // end is never moved.
                        start += stride2;
                    }

                    src += stride2; dst += stride2;
                }

                // -----------------------------------------
                // Progress refreshing
                if (((line / percent) + 1) > percent2)
                {
                    percent2++;
                    
                    progressBar.Invoke(3, "");
                }
            }

            // Row
            for (; percent2<20; percent2++) progressBar.Invoke(3, "");
            
            // Unlock the bits...
            bmp.UnlockBits(srcData);
            // Both bitmaps are unlocked before the mask step and before the clone is disposed.
            dupBmp.UnlockBits(tempData);

            progressBar.Invoke(2, "");
            

            // Runs after UnlockBits, so it works on the written-back blurred bitmap rather than on
            // locked data.
            sProc.ImplementMask();

            // Cleanup
            sProc.Dispose();
            dupBmp.Dispose();
            // Forces a collection once the clone and the processor have been disposed.
            GC.Collect();

            return true;
        }

        /// <summary>
        /// Fills kernel[0..number-1] with integer weights from a Gaussian curve centred at mid,
        /// scaled so kernel[number-1] becomes 1. sigma is radius over a fixed constant; coeff1
        /// cancels in the scaling, so only coeff2 = -2σ² shapes the result. kernel must hold at
        /// least number entries.
        /// </summary>
        public static void InitGMatrix(double radius, int[] kernel, int number)
        {
            double[] pdKernel = new double[number];
            double sigma, coeff1, coeff2;
            int jj;
            int mid = number / 2;

            // For an even number, mid moves one place left, so the curve reaches one place further
            // right than left and the last entry is the smallest. Example with sigma 1 and number
            // 5: values proportional to e^-2, e^-0.5, 1, e^-0.5, e^-2, divided by the last, give
            // about 1, 4.48, 7.39, 4.48, 1, truncated to 1, 4, 7, 4, 1.
            if (number % 2 == 0)
                mid--;

            sigma = radius / 3.329042969;
            coeff1 = 1.0 / Math.Sqrt(2 * Math.PI * sigma);
            coeff2 = -2 * (sigma * sigma);

            // Fills mid..number-1 outward from the centre and mirrors each value to mid-yy; for an
            // even number the last value has no mirror because mid-yy goes negative. Example:
            // number 4 gives mid 1, filling indices 1, 2, 3 and copying index 2's value to 0.
            for (int xx = mid, yy = 0; xx < number; xx++, yy++)
            {
                pdKernel[xx] = coeff1 * Math.Exp((yy * yy) / (coeff2));
                if (mid - yy >= 0)
                    pdKernel[mid - yy] = pdKernel[xx];
            }

            //Normalize the Kernel
            for (jj = 0; jj < number; jj++)
                kernel[jj] = (int)(pdKernel[jj] / pdKernel[number - 1]);

        }

    }
}
