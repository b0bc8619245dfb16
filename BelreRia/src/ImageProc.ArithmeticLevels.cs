/*
 * Applies pixel-level filters to 24bpp bitmaps by locking a rectangle with LockBits and walking it
 * with unsafe byte pointers, editing the pixels in place. Darkest, LogicalOR, LogicalAND, Average
 * and MultiplyImages merge a foreground bitmap into a result bitmap over rcProcess, with rcFore
 * giving where the foreground sits in result coordinates. The single-image methods take their
 * rectangle from a SelectionProcessor, lock it, rewrite the pixels, unlock, then call
 * ImplementMask and Dispose. Several derive their per-channel mappings from a Histogram returned
 * by GetHistogram, and AutoLevels passes a curve from prepareNewLevels to HistogramCurves. Each
 * pixel is stored as B, G, R bytes, so offsets 0, 1 and 2 are blue, green and red.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace BelreRia {
    /// <summary>
    /// This is the class performs the actual image processing.  
    /// </summary>
    public partial class ImageProc {
        /// <summary>
        /// Keeps the smaller byte of the result and foreground pixels. Gray mode compares each
        /// channel on its own, so colour is kept. Red, Green and Blue modes compare only that
        /// channel and write the minimum into all three bytes, so the output is grey. Example:
        /// result B10 G200 R50 and foreground B30 G100 R80 give B10 G100 R50 in Gray mode and
        /// 50,50,50 in Red mode.
        /// </summary>
        public static unsafe void Darkest(Bitmap bmpResult, Bitmap bmpFore,
            Rectangle rcProcess, Rectangle rcFore, enColorChannel channel) {
            // rcFore is the foreground's origin in result coordinates, so subtracting it moves
            // rcProcess into the foreground's own pixel space. With rcProcess at (50,40) and
            // rcFore at (30,30), the foreground is read from (20,10). That shifted rectangle must
            // lie inside bmpFore, or LockBits throws.
            Rectangle rectFore = rcProcess;
            rectFore.X -= rcFore.X;
            rectFore.Y -= rcFore.Y;

            BitmapData bmDataResult = bmpResult.LockBits(rcProcess,
                ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
            // Both bitmaps are locked as 24bpp, so every pixel is three bytes in B, G, R order no
            // matter what format they are stored in.
            BitmapData bmDataFore = bmpFore.LockBits(rectFore,
                ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);

            // image stride 
            int stride = bmDataResult.Stride;
            // image pixel data scan-line
            IntPtr scanResult = bmDataResult.Scan0;
            IntPtr scanFore = bmDataFore.Scan0;

            // offset
            int nOffset = stride - rcProcess.Width * 3;
            // The two bitmaps can have different strides, so each pointer gets its own skip past
            // the row padding after Width*3 bytes.
            int nForeOffset = bmDataFore.Stride - rcProcess.Width * 3;

            // source pointers
            byte* ptrResult = (byte*) (void*) scanResult;
            byte* ptrFore = (byte*)(void*)scanFore;

            // Both pointers advance one pixel at a time, so result pixel (x,y) is always paired
            // with pixel (x,y) of the shifted foreground rectangle.
            for (int y = 0; y < rcProcess.Height; y++) {
                for (int x = 0; x < rcProcess.Width; x++, ptrResult += 3, ptrFore += 3) {
                    switch (channel) {
                        case enColorChannel.Gray:
                            *ptrResult = Math.Min(*ptrResult, *ptrFore);
                            *(ptrResult + 1) = Math.Min(*(ptrResult + 1), *(ptrFore + 1));
                            *(ptrResult + 2) = Math.Min(*(ptrResult + 2), *(ptrFore + 2));
                            break;
                        // Offset 2 is red in this layout. The chained assignment evaluates Min
                        // first and then copies it into red, green and blue.
                        case enColorChannel.Red:
                            *(ptrResult + 2) = *(ptrResult + 1) = *ptrResult =
                                Math.Min(*(ptrResult + 2), *(ptrFore + 2));
                            break;
                        case enColorChannel.Green:
                            *(ptrResult + 2) = *(ptrResult + 1) = *ptrResult =
                                Math.Min(*(ptrResult + 1), *(ptrFore + 1));
                            break;
                        // Offset 0 is blue, so this mode compares only the blue bytes.
                        case enColorChannel.Blue:
                            *(ptrResult + 2) = *(ptrResult + 1) = *ptrResult =
                                Math.Min(*ptrResult, *ptrFore);
                            break;
                    }
                }
                // Skips the padding at the end of the row so the next row starts at the next scan
                // line.
                ptrResult += nOffset;
                ptrFore += nForeOffset;
            }

            bmpResult.UnlockBits(bmDataResult);
            bmpFore.UnlockBits(bmDataFore);
        }

        /// <summary>
        /// Works like Darkest but combines the bytes with a bitwise OR, which can only set bits, so
        /// the result is never below either input. Example: 12 | 5 = 13. The cast back to byte is
        /// needed because C# promotes byte operands to int.
        /// </summary>
        public static unsafe void LogicalOR(Bitmap bmpResult, Bitmap bmpFore,
            Rectangle rcProcess, Rectangle rcFore, enColorChannel channel) {
            Rectangle rectFore = rcProcess;
            rectFore.X -= rcFore.X;
            rectFore.Y -= rcFore.Y;

            BitmapData bmDataResult = bmpResult.LockBits(rcProcess,
                ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
            BitmapData bmDataFore = bmpFore.LockBits(rectFore,
                ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);

            // image stride 
            int stride = bmDataResult.Stride;
            // image pixel data scan-line
            IntPtr scanResult = bmDataResult.Scan0;
            IntPtr scanFore = bmDataFore.Scan0;

            // offset
            int nOffset = stride - rcProcess.Width * 3;
            int nForeOffset = bmDataFore.Stride - rcProcess.Width * 3;

            // source pointers
            byte* ptrResult = (byte*)(void*)scanResult;
            byte* ptrFore = (byte*)(void*)scanFore;

            for (int y = 0; y < rcProcess.Height; y++) {
                for (int x = 0; x < rcProcess.Width; x++, ptrResult += 3, ptrFore += 3) {
                    switch (channel) {
                        case enColorChannel.Gray:
                            *ptrResult = (byte) (*ptrResult | *ptrFore);
                            *(ptrResult + 1) = (byte) (*(ptrResult + 1) | *(ptrFore + 1));
                            *(ptrResult + 2) = (byte) (*(ptrResult + 2) | *(ptrFore + 2));
                            break;
                        case enColorChannel.Red:
                            *(ptrResult + 2) = *(ptrResult + 1) = *ptrResult =
                                (byte) (*(ptrResult + 2) | *(ptrFore + 2));
                            break;
                        case enColorChannel.Green:
                            *(ptrResult + 2) = *(ptrResult + 1) = *ptrResult =
                                (byte) (*(ptrResult + 1) | *(ptrFore + 1));
                            break;
                        case enColorChannel.Blue:
                            *(ptrResult + 2) = *(ptrResult + 1) = *ptrResult = (byte) (*ptrResult | *ptrFore);
                            break;
                    }
                }
                ptrResult += nOffset;
                ptrFore += nForeOffset;
            }

            bmpResult.UnlockBits(bmDataResult);
            bmpFore.UnlockBits(bmDataFore);
        }

        /// <summary>
        /// Works like Darkest but with a bitwise AND, which can only clear bits, so the result is
        /// never above either input. Example: 12 &amp; 5 = 4.
        /// </summary>
        public static unsafe void LogicalAND(Bitmap bmpResult, Bitmap bmpFore,
            Rectangle rcProcess, Rectangle rcFore,enColorChannel channel) {
            Rectangle rectFore = rcProcess;
            rectFore.X -= rcFore.X;
            rectFore.Y -= rcFore.Y;

            BitmapData bmDataResult = bmpResult.LockBits(rcProcess,
                ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
            BitmapData bmDataFore = bmpFore.LockBits(rectFore,
                ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);

            // image stride 
            int stride = bmDataResult.Stride;
            // image pixel data scan-line
            IntPtr scanResult = bmDataResult.Scan0;
            IntPtr scanFore = bmDataFore.Scan0;

            // offset
            int nOffset = stride - rcProcess.Width * 3;
            int nForeOffset = bmDataFore.Stride - rcProcess.Width * 3;

            // source pointers
            byte* ptrResult = (byte*)(void*)scanResult;
            byte* ptrFore = (byte*)(void*)scanFore;

            for (int y = 0; y < rcProcess.Height; y++) {
                for (int x = 0; x < rcProcess.Width; x++, ptrResult += 3, ptrFore += 3) {
                    switch (channel) {
                        case enColorChannel.Gray:
                            *ptrResult = (byte) (*ptrResult & *ptrFore);
                            *(ptrResult + 1) = (byte) (*(ptrResult + 1) & *(ptrFore + 1));
                            *(ptrResult + 2) = (byte) (*(ptrResult + 2) & *(ptrFore + 2));
                            break;
                        case enColorChannel.Red:
                            *(ptrResult + 2) = *(ptrResult + 1) = *ptrResult =
                                (byte) (*(ptrResult + 2) & *(ptrFore + 2));
                            break;
                        case enColorChannel.Green:
                            *(ptrResult + 2) = *(ptrResult + 1) = *ptrResult =
                                (byte) (*(ptrResult + 1) & *(ptrFore + 1));
                            break;
                        case enColorChannel.Blue:
                            *(ptrResult + 2) = *(ptrResult + 1) = *ptrResult = (byte) (*ptrResult & *ptrFore);
                            break;
                    }
                }
                ptrResult += nOffset;
                ptrFore += nForeOffset;
            }

            bmpResult.UnlockBits(bmDataResult);
            bmpFore.UnlockBits(bmDataFore);
        }

        /// <summary>
        /// Takes the mean of the two bytes. The sum is computed in int, so 255+255 = 510 does not
        /// wrap before the halving. Integer division truncates: (3+4)/2 gives 3.
        /// </summary>
        public static unsafe void Average(Bitmap bmpResult, Bitmap bmpFore,
            Rectangle rcProcess, Rectangle rcFore, enColorChannel channel) {
            Rectangle rectFore = rcProcess;
            rectFore.X -= rcFore.X;
            rectFore.Y -= rcFore.Y;

            BitmapData bmDataResult = bmpResult.LockBits(rcProcess,
                ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
            BitmapData bmDataFore = bmpFore.LockBits(rectFore,
                ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);

            // image stride 
            int stride = bmDataResult.Stride;
            // image pixel data scan-line
            IntPtr scanResult = bmDataResult.Scan0;
            IntPtr scanFore = bmDataFore.Scan0;

            // offset
            int nOffset = stride - rcProcess.Width * 3;
            int nForeOffset = bmDataFore.Stride - rcProcess.Width * 3;

            // source pointers
            byte* ptrResult = (byte*)(void*)scanResult;
            byte* ptrFore = (byte*)(void*)scanFore;

            for (int y = 0; y < rcProcess.Height; y++) {
                for (int x = 0; x < rcProcess.Width; x++, ptrResult += 3, ptrFore += 3) {
                    switch (channel) {
                        case enColorChannel.Gray:
                            *ptrResult = (byte) ((*ptrResult + *ptrFore) / 2);
                            *(ptrResult + 1) = (byte) ((*(ptrResult + 1) + *(ptrFore + 1)) / 2);
                            *(ptrResult + 2) = (byte) ((*(ptrResult + 2) + *(ptrFore + 2)) / 2);
                            break;
                        case enColorChannel.Red:
                            *(ptrResult + 2) = *(ptrResult + 1) = *ptrResult =
                                (byte) ((*(ptrResult + 2) + *(ptrFore + 2)) / 2);
                            break;
                        case enColorChannel.Green:
                            *(ptrResult + 2) = *(ptrResult + 1) = *ptrResult =
                                (byte) ((*(ptrResult + 1) + *(ptrFore + 1)) / 2);
                            break;
                        case enColorChannel.Blue:
                            *(ptrResult + 2) = *(ptrResult + 1) = *ptrResult = (byte) ((*ptrResult + *ptrFore) / 2);
                            break;
                    }
                }
                ptrResult += nOffset;
                ptrFore += nForeOffset;
            }

            bmpResult.UnlockBits(bmDataResult);
            bmpFore.UnlockBits(bmDataFore);
        }

        /// <summary>
        /// Multiplies the two bytes and divides by 255, so 255 in the foreground leaves the result
        /// unchanged and 0 turns it black. The float quotient is truncated by the cast: 128*128/255
        /// = 64.25 becomes 64.
        /// </summary>
        public static unsafe void MultiplyImages(Bitmap bmpResult, Bitmap bmpFore,
            Rectangle rcProcess, Rectangle rcFore, enColorChannel channel) {
            Rectangle rectFore = rcProcess;
            rectFore.X -= rcFore.X;
            rectFore.Y -= rcFore.Y;

            BitmapData bmDataResult = bmpResult.LockBits(rcProcess,
                ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
            BitmapData bmDataFore = bmpFore.LockBits(rectFore,
                ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);

            // image stride 
            int stride = bmDataResult.Stride;
            // image pixel data scan-line
            IntPtr scanResult = bmDataResult.Scan0;
            IntPtr scanFore = bmDataFore.Scan0;

            // offset
            int nOffset = stride - rcProcess.Width * 3;
            int nForeOffset = bmDataFore.Stride - rcProcess.Width * 3;

            // source pointers
            byte* ptrResult = (byte*)(void*)scanResult;
            byte* ptrFore = (byte*)(void*)scanFore;

            for (int y = 0; y < rcProcess.Height; y++) {
                for (int x = 0; x < rcProcess.Width; x++, ptrResult += 3, ptrFore += 3) {
                    switch (channel) {
                        case enColorChannel.Gray:
                            *ptrResult = (byte) (*ptrResult * *ptrFore / 255F);
                            *(ptrResult + 1) = (byte) (*(ptrResult + 1) * *(ptrFore + 1) / 255F);
                            *(ptrResult + 2) = (byte) (*(ptrResult + 2) * *(ptrFore + 2) / 255F);
                            break;
                        case enColorChannel.Red:
                            *(ptrResult + 2) = *(ptrResult + 1) = *ptrResult =
                                (byte) (*(ptrResult + 2) * *(ptrFore + 2) / 255F);
                            break;
                        case enColorChannel.Green:
                            *(ptrResult + 2) = *(ptrResult + 1) = *ptrResult =
                                (byte) (*(ptrResult + 1) * *(ptrFore + 1) / 255F);
                            break;
                        case enColorChannel.Blue:
                            *(ptrResult + 2) = *(ptrResult + 1) = *ptrResult = (byte) (*ptrResult * *ptrFore / 255F);
                            break;
                    }
                }
                ptrResult += nOffset;
                ptrFore += nForeOffset;
            }

            bmpResult.UnlockBits(bmDataResult);
            bmpFore.UnlockBits(bmDataFore);
        }

        /// <summary>
        /// Remaps every pixel through the cumulative gray histogram of the selection, spreading
        /// frequently used tones across the full 0 to 255 range.
        /// </summary>
        public static unsafe void HistogramEqualization(Bitmap bmp, Selection objSelection) {
            SelectionProcessor objSelProc = new SelectionProcessor(bmp, objSelection);
            Rectangle rcProcess = objSelProc.SelectionRectangle;

            // The histogram is gathered before the bitmap is locked, so it reflects the pixels as
            // they were before this pass.
            Histogram objHisto = GetHistogram(bmp, objSelection);
            objHisto.PrepareMinMax(0);

            BitmapData bmData = bmp.LockBits(rcProcess,
                ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);

            // image stride 
            int stride = bmData.Stride;
            // image pixel data scan-line
            IntPtr scan0 = bmData.Scan0;

            double[] arGray = new double[256];
            double[] arRed = new double[256];
            double[] arGreen = new double[256];
            double[] arBlue = new double[256];

            double dbSumGray = 0,
                dbSumRed = 0,
                dbSumGreen = 0,
                dbSumBlue = 0;

            int nPixels = rcProcess.Width * rcProcess.Height;

            // Builds running sums, so arGray[v] is the share of pixels whose gray is at most v.
            // The divisor is the bounding rectangle's pixel count, so the sum reaches 1 only if
            // the histogram counted exactly that many pixels. Example: if 25% of pixels have gray
            // ≤ 60, then arGray[60] is 0.25.
            for (int gray = 0; gray < 256; gray++) {
                dbSumGray += objHisto.arHistoGray[gray] / (double) nPixels;
                dbSumRed += objHisto.arHistoRed[gray] / (double) nPixels;
                dbSumGreen += objHisto.arHistoGreen[gray] / (double) nPixels;
                dbSumBlue += objHisto.arHistoBlue[gray] / (double) nPixels;

                arGray[gray] = dbSumGray;
                arRed[gray] = dbSumRed;
                arGreen[gray] = dbSumGreen;
                arBlue[gray] = dbSumBlue;
            }

            // offset
            int nOffset = stride - rcProcess.Width * 3;
            int nWidth = rcProcess.Width, nHeight = rcProcess.Height;

            // source pointers
            byte* ptr = (byte*) (void*) scan0;

            // Red, green and blue are all looked up in the same gray table, and v becomes
            // arGray[v]*255 rounded. In the example above, 60 becomes (byte)(0.25*255+0.5) = 64.
            int i, j;

            // for each line
            for (i = 0; i < nHeight; i++) {
                // for each pixel
                for (j = 0; j < nWidth; j++, ptr += 3) {
                    *ptr = (byte) (arGray[*ptr] * 255 + 0.5);
                    *(ptr + 1) = (byte) (arGray[*(ptr + 1)] * 255 + 0.5);
                    *(ptr + 2) = (byte) (arGray[*(ptr + 2)] * 255 + 0.5);
                }
                ptr += nOffset;
            }

            bmp.UnlockBits(bmData);

            // The pixel pass covers the whole bounding rectangle. ImplementMask is called only
            // after UnlockBits, and Dispose comes last.
            objSelProc.ImplementMask();
            objSelProc.Dispose();
        }

        /// <summary>
        /// Builds a 256-entry level table for a three-point curve: inputs up to nMin map to nMin,
        /// nMid maps to the middle of the output range, and nMax and above map to the top of the
        /// output range. The two segments in between are linear.
        /// </summary>
        public static byte[] prepareNewLevels(int nMin, int nMid, int nMax) {
            byte[] arLevels = new byte[256];

            // These are the slopes of the lower and upper segments, each spanning 128 output
            // steps. If nMid equals nMin, fKoef1 becomes infinite in float arithmetic, but its
            // branch needs nMin < i ≤ nMid, so it never runs.
            float fKoef1 = 128.0f / (nMid - nMin);
            float fKoef2 = 128.0f / (nMax - nMid);

            // Scales the 0 to 255 curve value back into the nMin to nMax range. For nMin 0 and
            // nMax 255 this is 255/256.
            float fKoef = (nMax - nMin) / 256.0f;

            int nNew = 0;
            for(int i = 0; i < 256; i++) {
                // The conditions are tested in sequence and later matches overwrite earlier ones.
                // Inputs at or below nMin keep 0, and inputs at or above nMax end at 255 before
                // rescaling.
                if(i <= nMax)
                    nNew = 0;
                if(i <= nMid && i > nMin)
                    nNew = (int)(fKoef1 * (i - nMin) + 0.5f);
                if(i > nMid && i < nMax)
                    nNew = (int)(128.0f + fKoef2 * (i - nMid) + 0.5f);
                if(i >= nMax)
                    nNew = 255;

                // Example with (0, 138, 255) at i = 138: fKoef1 is 128/138, so the first step
                // gives 128. Then 128*255/256 + 0.5 = 128.0, which stores 128. At i = 0 the stored
                // value is 0.
                nNew = (int)(nMin + nNew * fKoef + 0.5f);
                // The clamp keeps rounding from pushing an entry above nMax.
                if(nNew > nMax) nNew = nMax;

                arLevels[i] = (byte)nNew;
            }

            return arLevels;
        }

        /// <summary>
        /// Fixes the colors on the image, so the average color becomes gray
        /// </summary>
        /// <param name="bmp">Source image for histogram calculation</param>
        public static unsafe void AutoLevels(Bitmap bmp, Selection objSelection) {
            // Stretches each channel linearly toward the full range, using bounds tied to the
            // extremes of all three channels. If the stretch shifted little, it then applies a
            // small midtone curve based on the gray median.
            SelectionProcessor objSelProc = new SelectionProcessor(bmp, objSelection);
            Rectangle rcProcess = objSelProc.SelectionRectangle;

            Histogram objHisto = GetHistogram(bmp, objSelection);

            // Uses the whole bitmap's size, not the selection rectangle's, so the value passed to
            // PrepareMinMax is 1% of all pixels. For 640×480 that is 3072.
            int nPixels = bmp.Size.Height * bmp.Size.Width;
            objHisto.PrepareMinMax(nPixels / 100);

            BitmapData bmData = bmp.LockBits(rcProcess,
                ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);

            // image stride 
            int stride = bmData.Stride;
            // image pixel data scan-line
            IntPtr scan0 = bmData.Scan0;

            // Despite the name, nMinRed ends up as the smallest minimum of red, green and blue,
            // and nMaxRed below ends up as the largest maximum.
            int nMinRed = objHisto.MinRed;
            if(nMinRed > objHisto.MinGreen)
                nMinRed = objHisto.MinGreen;
            if(nMinRed > objHisto.MinBlue)
                nMinRed = objHisto.MinBlue;

            int nMaxRed = objHisto.MaxRed;
            if(nMaxRed < objHisto.MaxGreen)
                nMaxRed = objHisto.MaxGreen;
            if(nMaxRed < objHisto.MaxBlue)
                nMaxRed = objHisto.MaxBlue;

            // Sets a band 15 levels inside the overall extremes. A channel's low bound is its own
            // minimum or this band's low edge, whichever is lower, and its high bound is its
            // maximum or the band's high edge, whichever is higher.
            int nMinGray = nMinRed + 15;
            int nMaxGray = nMaxRed - 15;
            int nOffsGray = -Math.Min(nMinGray, objHisto.MinGray);
            double dbFuncGray = 255.0 / (Math.Max(objHisto.MaxGray, nMaxGray) - Math.Min(nMinGray, objHisto.MinGray));

            // Example: mins R20 G30 B50 and maxes R230 G220 B200 give a band of 35 to 215. Red
            // maps from 20 to 230 (offset -20, scale 255/210). Blue maps from 35 to 215 (offset
            // -35, scale 255/180), so a blue value of 50 becomes (int)(15*1.4167+0.5) = 21.
            int nOffsRed = -Math.Min(nMinGray, objHisto.MinRed);
            double dbFuncRed = 255.0 / (Math.Max(objHisto.MaxRed, nMaxGray) - Math.Min(nMinGray, objHisto.MinRed));

            int nOffsGreen = -Math.Min(nMinGray, objHisto.MinGreen);
            double dbFuncGreen = 255.0 / (Math.Max(objHisto.MaxGreen, nMaxGray) - Math.Min(nMinGray, objHisto.MinGreen));

            int nOffsBlue = -Math.Min(nMinGray, objHisto.MinBlue);
            double dbFuncBlue = 255.0 / (Math.Max(objHisto.MaxBlue, nMaxGray) - Math.Min(nMinGray, objHisto.MinBlue));

            // offset
            int nOffset = stride - rcProcess.Width * 3;
            int nWidth = rcProcess.Width, nHeight = rcProcess.Height;
            int nVal;

            // source pointers
            byte* ptr = (byte*) (void*) scan0;
            int y,x;
            // for each line
            for(y = 0; y < nHeight; y++) {
                // for each pixel
                for(x = 0; x < nWidth; x++, ptr += 3) {
                    // blue
                    nVal = (int)((*ptr + nOffsBlue) * dbFuncBlue + 0.5);
                    // Clamping is needed because values below a channel's low bound go negative
                    // and values above its high bound exceed 255.
                    if(nVal > 255) nVal = 255;
                    if(nVal < 0) nVal = 0;
                    *ptr = (byte) nVal;
                    // green
                    nVal = (int)((*(ptr + 1) + nOffsGreen) * dbFuncGreen + 0.5);
                    if(nVal > 255) nVal = 255;
                    if(nVal < 0) nVal = 0;
                    *(ptr + 1) = (byte) nVal;
                    // red
                    nVal = (int)((*(ptr + 2) + nOffsRed) * dbFuncRed + 0.5);
                    if(nVal > 255) nVal = 255;
                    if(nVal < 0) nVal = 0;
                    *(ptr + 2) = (byte) nVal;
                }
                ptr += nOffset;
            }

            bmp.UnlockBits(bmData);

            // The stretch is masked and the processor disposed before the optional curve step,
            // which creates its own SelectionProcessor through HistogramCurves.
            objSelProc.ImplementMask();
            objSelProc.Dispose();

            // The offsets are minus the low bounds, so a total under 15 means every channel's low
            // bound was already near 0, and the stretch barely moved the dark end.
            int nDelta = Math.Abs(nOffsGray) + Math.Abs(nOffsRed) +
                Math.Abs(nOffsGreen) + Math.Abs(nOffsBlue);

            if (nDelta < 15) {
                long lTotal = 0;

                for (int i = 0; i < 256; i++)
                    lTotal += objHisto.arHistoGray[i];

                long lSum = 0;
                // Half of the counted pixels is the target for locating the median gray level in
                // the histogram taken before the stretch.
                long lMean = lTotal / 2;

                int nMeanGray = 0;
                
                // nMeanGray is set before its bin is added, so the loop stops at the first bin
                // where the running total reaches half. If the histogram is empty, lMean is 0, the
                // loop never runs, and nMeanGray stays 0.
                for (int i = 0; i < 256 && lSum < lMean; i++) {
                    nMeanGray = i;
                    lSum += objHisto.arHistoGray[i];
                }

                if (nMeanGray != 128)
                {
                    // The correction is limited to ±10. A median of 140 gives nChange 10, so the
                    // curve sends 138 to 128 and darkens the midtones. A median of 100 gives -10
                    // and brightens them.
                    int nChange = ((nMeanGray - 128));
                    if (nChange > 10) nChange = 10;
                    if (nChange < -10) nChange = -10;
                    // Channel 3 makes HistogramCurves apply the table to blue, green and red
                    // alike.
                    byte[] arCurves = prepareNewLevels(0, 128 + nChange, 255);
                    HistogramCurves(bmp, arCurves, 3, objSelection);
                }

            }
        }

        /// <summary>
        /// Expands the histogram of each channel to the full range
        /// </summary>
        /// <param name="bmp">Source image for histogram calculation</param>
        public static unsafe void HistogramStretch(Bitmap bmp, Selection objSelection) {
            // Maps each channel's histogram range linearly onto 0 to 255: v becomes (v - Min) *
            // 255 / (Max - Min), rounded.
            SelectionProcessor objSelProc = new SelectionProcessor(bmp, objSelection);
            Rectangle rcProcess = objSelProc.SelectionRectangle;

            Histogram objHisto = GetHistogram(bmp, objSelection);
            objHisto.PrepareMinMax(10);

            BitmapData bmData = bmp.LockBits(rcProcess,
                ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);

            // image stride 
            int stride = bmData.Stride;
            // image pixel data scan-line
            IntPtr scan0 = bmData.Scan0;

            int nOffsGray = -objHisto.MinGray;
            double dbFuncGray = 255.0 / (objHisto.MaxGray - objHisto.MinGray);

            // A channel whose maximum is not above its minimum (one colour) is left as it is.
            int nOffsRed = objHisto.MaxRed > objHisto.MinRed ? -objHisto.MinRed : 0;
            // Example: MinRed 40 and MaxRed 200 give a scale of 255/160, so 120 becomes
            // (int)(80*1.59375+0.5) = 128.
            double dbFuncRed = objHisto.MaxRed > objHisto.MinRed ? 255.0 / (objHisto.MaxRed - objHisto.MinRed) : 1;

            int nOffsGreen = objHisto.MaxGreen > objHisto.MinGreen ? -objHisto.MinGreen : 0;
            double dbFuncGreen = objHisto.MaxGreen > objHisto.MinGreen ? 255.0 / (objHisto.MaxGreen - objHisto.MinGreen) : 1;

            int nOffsBlue = objHisto.MaxBlue > objHisto.MinBlue ? -objHisto.MinBlue : 0;
            double dbFuncBlue = objHisto.MaxBlue > objHisto.MinBlue ? 255.0 / (objHisto.MaxBlue - objHisto.MinBlue) : 1;


            // offset
            int nOffset = stride - rcProcess.Width * 3;
            int nWidth = rcProcess.Width, nHeight = rcProcess.Height;
            int nVal;

            // source pointers
            byte* ptr = (byte*) (void*) scan0;

            // for each line
            for (int y = 0; y < nHeight; y++) {
                // for each pixel
                for (int x = 0; x < nWidth; x++, ptr += 3) {
                    // blue
                    nVal = (int)((*ptr + nOffsBlue) * dbFuncBlue + 0.5);
                    // The clamps cover pixel values outside a channel's Min to Max range, which
                    // would otherwise fall below 0 or rise above 255.
                    if (nVal > 255) nVal = 255;
                    if (nVal < 0) nVal = 0;
                    *ptr = (byte) nVal;
                    // green
                    nVal = (int) ((*(ptr + 1) + nOffsGreen) * dbFuncGreen + 0.5);
                    if (nVal > 255) nVal = 255;
                    if (nVal < 0) nVal = 0;
                    *(ptr + 1) = (byte) nVal;
                    // red
                    nVal = (int) ((*(ptr + 2) + nOffsRed) * dbFuncRed + 0.5);
                    if (nVal > 255) nVal = 255;
                    if (nVal < 0) nVal = 0;
                    *(ptr + 2) = (byte) nVal;
                }
                ptr += nOffset;
            }

            bmp.UnlockBits(bmData);

            objSelProc.ImplementMask();
            objSelProc.Dispose();
        }

        /// <summary>
        /// Binarises the selection: a pixel becomes white (255,255,255) when its chosen value lies
        /// within the inclusive range nLeftTreshold to nRightTreshold, and black otherwise.
        /// </summary>
        public static unsafe bool HistogramTreshold( Bitmap bmp, 
            int nLeftTreshold, int nRightTreshold, int channel, Selection objSelection) {
            SelectionProcessor objSelProc = new SelectionProcessor(bmp, objSelection);
            Rectangle rcProcess = objSelProc.SelectionRectangle;

            BitmapData bmData = bmp.LockBits(rcProcess,
                ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);

            // The Kernel's first row holds the luma weights 0.299, 0.587 and 0.114. After
            // FillArrays, ac11, ac12 and ac13 are indexed by red, green and blue bytes and summed
            // to give a gray value.
            Kernel krnGray = new Kernel();
            krnGray.SetMatrix(0.299F, 0.587F, 0.114F, 0.0F, 0.0F, 0.0F, 0.0F, 0.0F, 0.0F);
            krnGray.Factor = 1;
            krnGray.FillArrays();

            Histogram objHisto = new Histogram();

            // image stride 
            int stride = bmData.Stride;
            // image pixel data scan-line
            IntPtr scan0 = bmData.Scan0;

            // offset
            int nOffset = stride - rcProcess.Width * 3;
            int nWidth = rcProcess.Width, nHeight = rcProcess.Height;
            byte Val;

            // source pointers
            byte* ptr = (byte*) (void*) scan0;

            // for each line
            for (int y = 0; y < nHeight; y++) {
                // for each pixel
                for (int x = 0; x < nWidth; x++, ptr += 3) {
                    // Channel 3 selects the weighted gray value. Any other value reads that byte
                    // directly, so 0 is blue, 1 is green and 2 is red.
                    if (channel == 3)
                    {
                        Val = (byte)(krnGray.ac11[*(ptr + 2)] +
                            krnGray.ac12[*(ptr + 1)] +
                            krnGray.ac13[*ptr]);
                    }
                    else
                    {
                        Val = ptr[channel];
                    }
                    
                    byte Byte = 255;
                    // Example: with thresholds 100 and 200, a value of 150 gives white, while 99
                    // or 201 gives black.
                    if (Val < nLeftTreshold || Val > nRightTreshold) Byte = 0;
                    *ptr = *(ptr + 1) = *(ptr + 2) = Byte;
                }
                ptr += nOffset;
            }

            bmp.UnlockBits(bmData);

            objSelProc.ImplementMask();
            objSelProc.Dispose();

            // Returns true once the pass and the masking are done.
            return true;
        }

        /// <summary>
        /// Replaces pixel bytes through arCurves, a lookup table that must hold at least 256
        /// entries because it is indexed by byte values.
        /// </summary>
        public static unsafe void HistogramCurves(Bitmap bmp, byte[] arCurves, int channel, Selection objSelection) {
            SelectionProcessor objSelProc = new SelectionProcessor(bmp, objSelection);
            Rectangle rcProcess = objSelProc.SelectionRectangle;

            Histogram objHisto = GetHistogram(bmp, objSelection);
            objHisto.PrepareMinMax(0);

            BitmapData bmData = bmp.LockBits(rcProcess,
                ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);

            // image stride 
            int stride = bmData.Stride;
            // image pixel data scan-line
            IntPtr scan0 = bmData.Scan0;

            // offset
            int nOffset = stride - rcProcess.Width * 3;
            int nWidth = rcProcess.Width, nHeight = rcProcess.Height;
            // source pointers
            byte* ptr = (byte*) (void*) scan0;

            // Channel 3 maps blue, green and red through the same table.
            if (channel == 3) {
                for (int y = 0; y < nHeight; y++) {
                    // for each pixel
                    for (int x = 0; x < nWidth; x++, ptr += 3) {
                        *ptr = arCurves[*ptr];
                        *(ptr + 1) = arCurves[*(ptr + 1)];
                        *(ptr + 2) = arCurves[*(ptr + 2)];
                    }
                    ptr += nOffset;
                }
            } else {
                // Channels 0, 1 and 2 map only blue, green or red. Any other channel value leaves
                // every pixel as it was.
                for (int y = 0; y < nHeight; y++) {
                    // for each pixel
                    for (int x = 0; x < nWidth; x++, ptr += 3) {
                        if (channel == 0) *ptr = arCurves[*ptr];
                        if (channel == 1) *(ptr + 1) = arCurves[*(ptr + 1)];
                        if (channel == 2) *(ptr + 2) = arCurves[*(ptr + 2)];
                    }
                    ptr += nOffset;
                }
            }

            bmp.UnlockBits(bmData);

            objSelProc.ImplementMask();
            objSelProc.Dispose();
        }

        /// <summary>
        /// Adjusts each pixel in HSL space: fHue is added to the hue, the saturation is multiplied
        /// by fSaturation, and the lightness is moved toward a target.
        /// </summary>
        public static unsafe void HSLCorrection(Bitmap bmp, float fHue, float fSaturation, float fLightness, 
            Selection objSelection, Range filter) {
            SelectionProcessor objSelProc = new SelectionProcessor(bmp, objSelection);
            Rectangle rcProcess = objSelProc.SelectionRectangle;

            BitmapData bmData = bmp.LockBits(rcProcess,
                                             ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);

            // image stride 
            int stride = bmData.Stride;
            // image pixel data scan-line
            IntPtr scan0 = bmData.Scan0;

            float fH = 0, fS = 0, fL = 0;
            float fR = 0, fG = 0, fB = 0;
            // A positive fLightness moves L that fraction of the way toward 239. Zero or negative
            // sets the target to 0 and uses the magnitude. Example: L 100 with 0.5 becomes 169.5,
            // and with -0.5 becomes 50. With 0, L stays unchanged.
            int nLum = 239;
                if (fLightness <= 0) {
                    nLum = 0;
                    fLightness = -fLightness;
                }

            // source pointers
            byte* ptr = (byte*) (void*) scan0;

            {
                // offset
                int nOffset = stride - rcProcess.Width * 3;
                int nWidth = rcProcess.Width, nHeight = rcProcess.Height;

                if ( filter.Active == false ) {
                    // for each line
                    for ( int y = 0; y < nHeight; y++ ) {
                        // for each pixel
                        for ( int x = 0; x < nWidth; x++, ptr += 3 ) {
                            // The original bytes are loaded first, so they are the values written
                            // back whenever no conversion replaces them.
                            fR = *( ptr + 2 );
                            fG = *( ptr + 1 );
                            fB = *( ptr );
                            RGBToHSL( *( ptr + 2 ), *( ptr + 1 ), *( ptr ),
                                     ref fH, ref fS, ref fL );
                            // HSLToRGB writes the new colour through the ref parameters.
                            HSLToRGB( fH + fHue, fS * fSaturation, fL + ( nLum - fL ) * fLightness,
                                     ref fR, ref fG, ref fB );
                            // HSLToRGB can return values outside 0 to 255, so they are clamped
                            // before the truncating byte cast.
                            if ( fR < 0 ) fR = 0;
                            if ( fG < 0 ) fG = 0;
                            if ( fB < 0 ) fB = 0;
                            if ( fR > 255 ) fR = 255;
                            if ( fG > 255 ) fG = 255;
                            if ( fB > 255 ) fB = 255;
                            *( ptr + 2 ) = (byte)fR;
                            *( ptr + 1 ) = (byte)fG;
                            *( ptr ) = (byte)fB;
                        }
                        ptr += nOffset;
                    }
                } else {

                    // for each line
                    for ( int y = 0; y < nHeight; y++ ) {
                        // for each pixel
                        for ( int x = 0; x < nWidth; x++, ptr += 3 ) {
                            fR = *( ptr + 2 );
                            fG = *( ptr + 1 );
                            fB = *( ptr );
                            RGBToHSL( *( ptr + 2 ), *( ptr + 1 ), *( ptr ),
                                     ref fH, ref fS, ref fL );
                            // With the filter active, only pixels whose rounded hue passes
                            // filter.Check and whose lightness is below 200 are converted. All
                            // other pixels are written back with their original bytes.
                            if ( filter.Check( (int)( fH + 0.5 ) ) && fL < 200 ) {
                                HSLToRGB( fH + fHue, fS * fSaturation, fL + ( nLum - fL ) * fLightness,
                                         ref fR, ref fG, ref fB );
                                if ( fR < 0 ) fR = 0;
                                if ( fG < 0 ) fG = 0;
                                if ( fB < 0 ) fB = 0;
                                if ( fR > 255 ) fR = 255;
                                if ( fG > 255 ) fG = 255;
                                if ( fB > 255 ) fB = 255;
                            }
                            *( ptr + 2 ) = (byte) fR;
                            *( ptr + 1 ) = (byte) fG;
                            *( ptr ) = (byte) fB;
                        }
                        ptr += nOffset;
                    }
                }
            }

            bmp.UnlockBits(bmData);

            objSelProc.ImplementMask();
            objSelProc.Dispose();
        }

        /// <summary>
        /// Pixelates the selection rectangle: it tiles the rectangle into nSize×nSize blocks
        /// starting at its top-left corner and paints each block with the block's average colour.
        /// </summary>
        public static unsafe void Mosaic(Bitmap bmp, int nSize, Selection objSelection) {
            SelectionProcessor objSelProc = new SelectionProcessor(bmp, objSelection);
            Rectangle rcProcess = objSelProc.SelectionRectangle;

            // Sizes below 2 leave the image unchanged, and the method returns before the bitmap is
            // locked.
            if (nSize < 2) return;
            int nWidth = nSize, nHeight = nSize; //this is the size of the unit of mosaic
            long nPixelG, nPixelR, nPixelB; // R G B component of the sampling point
            int W, H; // the real processing width and height at the edge
            // declare the lockdata and scan pointer of the image
            BitmapData bmData = bmp.LockBits(rcProcess,
                ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
            int stride = bmData.Stride;
            IntPtr scan0 = bmData.Scan0;
            long nOffset; // the offset value for pointer move
            long nOverRun = bmData.Stride; // bitmap stride
            byte vColorB, vColorG, vColorR;
            long nlPixelSize;
            byte* ptr = (byte*) (void*) scan0;
            // Tiles at the bottom and right edges are trimmed to fit. For a width of 10 and nSize
            // 4, tiles start at x = 0, 4 and 8 with widths 4, 4 and 2.
            for ( int y = 0; y < rcProcess.Height; y += nHeight) {
                // calculate the current processing height of the image
                if ( ( y + nHeight) > rcProcess.Height )
                    H = rcProcess.Height - y;
                else H = nHeight;
                long lScanLine = y * nOverRun;
                for ( int x = 0; x < rcProcess.Width; x += nWidth ) {
                    // calculate the current processing width of the image
                    if ( ( x + nWidth ) > rcProcess.Width )
                        W = rcProcess.Width - x;
                    else W = nWidth;
                    nPixelG = nPixelR = nPixelB = 0;
                    // After each sampled row of W pixels, this skip moves the pointer to the same
                    // column in the next scan line.
                    nOffset = nOverRun - W * 3;
                    // The pointer is rebuilt from scan0 for each tile, so position errors cannot
                    // carry over between tiles.
                    ptr = (byte*) (void*) scan0 + lScanLine + x * 3;
                    // make sampling & calculation
                    for (int j = 0; j < H; j++) {
                        for (int k = 0; k < W; k++) {
                            // get current rgb data of the pixel
                            nPixelB += *ptr++;
                            nPixelG += *ptr++;
                            nPixelR += *ptr++;
                        }
                        ptr += nOffset;
                    }
                    // The average color value is asigned to the current processed block
                    nlPixelSize = H * W;
                    // Sums are kept in long to avoid overflow, and the average truncates. Red
                    // values 10, 20, 30 and 41 in a 2×2 block give 101/4 = 25.
                    vColorR = (byte) (nPixelR / nlPixelSize);
                    vColorG = (byte) (nPixelG / nlPixelSize);
                    vColorB = (byte) (nPixelB / nlPixelSize);
                    for (int j = 0; j < H; j++) {
                        // Each row of the tile is addressed from scan0 again before it is filled
                        // with the averaged colour.
                        ptr = (byte*)(void*)scan0 + (y + j) * nOverRun+x*3;
                        for (int k = 0; k < W; k++) {
                            *ptr++ = vColorB;
                            *ptr++ = vColorG;
                            *ptr++ = vColorR;
                        }
                    }
                }
            } // make the process end
            bmp.UnlockBits(bmData);

            objSelProc.ImplementMask();
            objSelProc.Dispose();
        }
    }
}
