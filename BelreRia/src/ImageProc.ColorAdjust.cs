/*
 * Applies color adjustments in place to a bitmap handled as 24-bit BGR: brightness, contrast,
 * gamma, per-channel offsets, table recoloring, inversion, solarization, posterization, grayscale
 * and a 3x3 convolution, plus drawing text. Most adjustments share one sequence: a
 * SelectionProcessor built from the bitmap and a Selection supplies the rectangle to lock, the
 * bytes in that rectangle are rewritten row by row through a pointer, and then the bitmap is
 * unlocked before ImplementMask and Dispose are called on the processor. Several of them first
 * build a 256-entry table, so the inner loop does one lookup per byte. Filter1 works on the whole
 * bitmap instead and reads from a clone, so each output uses unchanged neighbours.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace BelreRia
{
    public partial class ImageProc
    {
        public ImageProc()
        { }

        #region ---------- P/Invoke ----------
        /// <summary>
        /// Declares the GDI block transfer between device contexts; dwRop is the raster-operation
        /// code passed straight through to GDI.
        /// </summary>
        [DllImport("gdi32.dll")]
        private static extern bool BitBlt(IntPtr hdcDest,
               int nXDest, int nYDest, int nWidth, int nHeight,
               IntPtr hdcSrc, int nXSrc, int nYSrc,int dwRop);

        /// <summary>
        /// Declares GDI device-context creation; it returns a handle to a context for the given
        /// driver and device names.
        /// </summary>
        [DllImport("gdi32.dll")]
        private static extern IntPtr CreateDC(
            string lpszDriver,
            string lpszDevice,
            string lpszOutput,
            IntPtr lpInitData);
        #endregion

        #region ---------- DrawText ワイド型 変更点----------
        /// <summary>
        /// Draws strText onto bmp at point with font and a solid brush of color; the Graphics is
        /// disposed before returning, and the result is always true.
        /// </summary>
        public static bool DrawText(Bitmap bmp, String strText, Font font, Point point, Color color)
        {
            Graphics g = Graphics.FromImage(bmp);
            Brush brush = new SolidBrush(color);
            g.DrawString(strText, font, brush, point);
            g.Dispose();
            g = null;
            return true;
        }
        #endregion

        #region ---------- Brightness ワイド型 変更点----------
        /// <summary>
        /// Adds nBrightness to every byte inside the selection rectangle, with blue, green and red
        /// treated alike, and clamps the result to 0..255. For example, nBrightness 40 maps 230 to
        /// 255 and 10 to 50, and -40 maps 30 to 0.
        /// </summary>
        public static bool Brightness1(Bitmap bmp, int nBrightness, Selection objSelection)
        {
            //Selection object
            SelectionProcessor objSelectionProcessor = new SelectionProcessor(bmp, objSelection);
            Rectangle bmpRect = objSelectionProcessor.SelectionRectangle;

            // Locking as Format24bppRgb gives every pixel three bytes in B, G, R order, which the
            // byte loops rely on. The lock is released by UnlockBits before ImplementMask is
            // called.
            BitmapData bmd = bmp.LockBits(bmpRect, ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);

            int pixel = 0;

            unsafe
            {
                int nStride = bmd.Stride;

                // 下のループを最小限にするために.
                //一度に全ての色に対して計算しておく。とてもよい。
                byte[] pixelValues = new byte[256];
                // Entry i holds i + nBrightness clamped, so the pixel loop needs no range checks;
                // any nBrightness of 255 or more makes every entry 255.
                for (int i = 0; i < 256; ++i)
                {
                    pixel = i + nBrightness;
                    if (pixel < 0) pixel = 0;
                    if (pixel > 255) pixel = 255;

                    pixelValues[i] = (byte)pixel;
                }

                // 先頭ポインタ。
                byte* pPixel = (byte*)bmd.Scan0;

                //// 各行の右端とオフセット。（パディングバイト分スキップする。）
                int scanStartOffsetX = 0;
                // The byte count of one pixel row of the rectangle. Stride can be larger because
                // locked rows are padded to a multiple of four bytes: a width of 5 gives 15 bytes
                // and a stride of 16.
                int scanEndOffsetX = bmpRect.Width * 3;

                for (int y = 0; y < bmpRect.Height; ++y)
                {
                    for (int x = scanStartOffsetX; x < scanEndOffsetX; x++)
                    {
                        *pPixel = pixelValues[*pPixel];//BGR
                        pPixel++;
                    }

                    // After the inner loop the pointer sits scanEndOffsetX bytes into the row, so
                    // adding Stride minus that lands on the first byte of the next row. With the
                    // 15-byte row and stride of 16, it skips 1 padding byte.
                    pPixel += nStride - scanEndOffsetX;
                }
            }

            bmp.UnlockBits(bmd);
            // ImplementMask runs after the lock is released and before Dispose, the order each
            // selection-based method here keeps after a completed pass.
            objSelectionProcessor.ImplementMask();
            objSelectionProcessor.Dispose();

            return true;
        }
        #endregion

        #region ---------- Brightness ワイド型 変更点----------
        /// <summary>
        /// Gives the same result as Brightness1, but adds and clamps each byte inline instead of
        /// reading from a precomputed table.
        /// </summary>
        public static bool Brightness(Bitmap bmp, int nBrightness, Selection objSelection)
        {
            //Selection object
            SelectionProcessor objSelectionProcessor = new SelectionProcessor(bmp, objSelection);
            Rectangle bmpRect = objSelectionProcessor.SelectionRectangle;

            BitmapData bmd = bmp.LockBits(bmpRect, ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);

            int pixel = 0;

            unsafe
            {
                int nStride = bmd.Stride;

                // 先頭ポインタ。
                byte* pPixel = (byte*)bmd.Scan0;

                //// 各行の右端とオフセット。（パディングバイト分スキップする。）
                int scanStartOffsetX = 0;
                int scanEndOffsetX = bmpRect.Width * 3;

                for (int y = 0; y < bmpRect.Height; ++y)
                {
                    for (int x = scanStartOffsetX; x < scanEndOffsetX; x++)
                    {
                        pixel = *pPixel + nBrightness;
                        if (pixel < 0) pixel = 0;
                        if (pixel > 255) pixel = 255;

                        *pPixel = (byte)pixel;
                        pPixel++;
                    }

                    pPixel += nStride - scanEndOffsetX;
                }
            }

            bmp.UnlockBits(bmd);
            objSelectionProcessor.ImplementMask();
            objSelectionProcessor.Dispose();

            return true;
        }
        #endregion

        #region ---------- Contrast ワイド型 変更点----------
        /// <summary>
        /// Moves each byte away from or toward 128 by a factor equal to the square of (100 +
        /// nContrast) / 100. Because nContrast is clamped to -100..100 first, the factor ranges
        /// from 0 to 4.
        /// </summary>
        public static bool Contrast(Bitmap bmp, int nContrast, Selection objSelection)
        {
            //Selection object
            SelectionProcessor objSelectionProcessor = new SelectionProcessor(bmp, objSelection);
            Rectangle bmpRect = objSelectionProcessor.SelectionRectangle;

            nContrast = Math.Min(nContrast, 100);
            nContrast = Math.Max(nContrast, -100);
            // Example: nContrast 50 gives 1.5, squared 2.25. nContrast -100 gives 0, which maps
            // every byte to 128, and nContrast 0 gives 1, which leaves bytes unchanged.
            double nDoubleContrast = ((100.0 + nContrast) / 100.0);
            nDoubleContrast *= nDoubleContrast;

            BitmapData bmd = bmp.LockBits(bmpRect, ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
            int pixel = 0;
            unsafe
            {
                int nStride = bmd.Stride;

                // 先頭ポインタ。
                byte* pPixel = (byte*)bmd.Scan0;

                // 下のループを最小限にするために.
                //一度に全ての色に対して計算しておく。とてもよい。
                byte[] pixelValues = new byte[256];
                for (int i = 0; i < 256; ++i)
                {
                    // With factor 2.25, i = 200 gives 72 * 2.25 + 128 = 290, which clamps to 255,
                    // and i = 100 gives -63 + 128 = 65. The cast drops any fraction toward zero
                    // before clamping.
                    pixel = (short)((i - 128) * nDoubleContrast + 128);
                    if (pixel < 0) pixel = 0;
                    if (pixel > 255) pixel = 255;
                    pixelValues[i] = (byte)pixel;
                }

                //// 各行の右端とオフセット。（パディングバイト分スキップする。）
                int scanStartOffsetX = 0;
                int scanEndOffsetX = bmpRect.Width * 3;

                for (int y = 0; y < bmpRect.Height; ++y)
                {
                    for (int x = scanStartOffsetX; x < scanEndOffsetX; x++)
                    {
                        *pPixel = pixelValues[*pPixel];//BGR
                        pPixel++;
                    }

                    pPixel += nStride - scanEndOffsetX;
                }
            }

            bmp.UnlockBits(bmd);

            objSelectionProcessor.ImplementMask();
            objSelectionProcessor.Dispose();

            return true;
        }
        #endregion

        #region ---------- GammaCorrection ワイド型 変更点----------
        /// <summary>
        /// Applies a separate gamma to each channel, mapping byte v to 255 * (v / 255)^(1 / gamma),
        /// rounded. A gamma above 1 raises midtones and below 1 lowers them, while 0 and 255 stay
        /// fixed.
        /// </summary>
        public static bool GammaCorrection(Bitmap bmp, double red, double green, double blue, Selection objSelection)
        {
            //Selection object
            SelectionProcessor objSelectionProcessor = new SelectionProcessor(bmp, objSelection);
            Rectangle bmpRect = objSelectionProcessor.SelectionRectangle;
            // Each gamma must lie in 0.2..5.0; otherwise the method returns false before the
            // bitmap is locked, so no pixel changes.
            if (red < 0.2 || red > 5.0) return false;
            if (green < 0.2 || green > 5.0) return false;
            if (blue < 0.2 || blue > 5.0) return false;

            byte[] redGamma = new byte[256];
            byte[] greenGamma = new byte[256];
            byte[] blueGamma = new byte[256];

            for (int i = 0; i < 256; ++i)
            {
                // For gamma 2.0, v = 64 gives 255 * sqrt(0.251), about 127.75, and adding 0.5
                // before truncation rounds it to 128. Min keeps each entry within a byte.
                redGamma[i] = (byte)Math.Min(255, (int)(255.0 * Math.Pow(i / 255.0, 1.0 / red) + 0.5));
                greenGamma[i] = (byte)Math.Min(255, (int)(255.0 * Math.Pow(i / 255.0, 1.0 / green) + 0.5));
                blueGamma[i] = (byte)Math.Min(255, (int)(255.0 * Math.Pow(i / 255.0, 1.0 / blue) + 0.5));
            }

            BitmapData bmd = bmp.LockBits(bmpRect, ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
            unsafe
            {
                IntPtr Scan0 = bmd.Scan0;
                byte* pPixel = (byte*)Scan0;
                // The padding at the end of each locked row, skipped once each row of pixels is
                // done.
                int nOffset = bmd.Stride - bmpRect.Width * 3;

                for (int y = 0; y < bmpRect.Height; ++y)
                {
                    for (int x = 0; x < bmpRect.Width; ++x)
                    {
                        // Bytes within a 24bpp pixel are stored blue, green, red, so the blue
                        // table is applied first and the pointer advances one byte per channel.
                        pPixel[0] = blueGamma[pPixel[0]];
                        ++pPixel;
                        pPixel[0] = greenGamma[pPixel[0]];
                        ++pPixel;
                        pPixel[0] = redGamma[pPixel[0]];
                        ++pPixel;
                    }
                    pPixel += nOffset;
                }
            }
            bmp.UnlockBits(bmd);

            objSelectionProcessor.ImplementMask();
            objSelectionProcessor.Dispose();

            return true;
        }
        #endregion

        #region ---------- ColorAdjustment ワイド型 変更点----------
        /// <summary>
        /// Adds a signed offset to each channel on its own and clamps to 0..255. An offset outside
        /// -255..255 returns false before locking. Example: red 100 turns a red byte of 200 into
        /// 255, and green -50 turns a green byte of 30 into 0.
        /// </summary>
        public static bool ColorAdjustment(Bitmap bmp, int red, int green, int blue, Selection objSelection)
        {
            //Selection object
            SelectionProcessor objSelectionProcessor = new SelectionProcessor(bmp, objSelection);
            Rectangle bmpRect = objSelectionProcessor.SelectionRectangle;
            if (red < -255 || red > 255) return false;
            if (green < -255 || green > 255) return false;
            if (blue < -255 || blue > 255) return false;

            BitmapData bmd = bmp.LockBits(bmpRect, ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);

            unsafe
            {
                IntPtr Scan0 = bmd.Scan0;

                byte* pPixel = (byte*)Scan0;
                int nOffset = bmd.Stride - bmpRect.Width * 3;

                int nPixel;
                for (int y = 0; y < bmpRect.Height; ++y)
                {
                    for (int x = 0; x < bmpRect.Width; ++x)
                    {
                        // Max and then Min clamp the sum, since a byte plus an offset can fall
                        // anywhere from -255 to 510.
                        nPixel = pPixel[0] + blue;
                        nPixel = Math.Max(nPixel, 0);
                        pPixel[0] = (byte)(Math.Min(255, nPixel));
                        ++pPixel;

                        nPixel = pPixel[0] + green;
                        nPixel = Math.Max(nPixel, 0);
                        pPixel[0] = (byte)(Math.Min(255, nPixel));
                        ++pPixel;

                        nPixel = pPixel[0] + red;
                        nPixel = Math.Max(nPixel, 0);
                        pPixel[0] = (byte)(Math.Min(255, nPixel));
                        ++pPixel;
                    }
                    pPixel += nOffset;
                }
            }

            bmp.UnlockBits(bmd);

            objSelectionProcessor.ImplementMask();
            objSelectionProcessor.Dispose();

            return true;
        }
        #endregion

        #region ---------- PseudoColor ワイド型 変更点----------
        /// <summary>
        /// Recolors the selection through three caller-supplied tables, one per channel, each
        /// indexed by the current byte value. Since any byte 0..255 is used as an index, every
        /// table needs at least 256 entries. Unlike the other adjustments, it returns nothing.
        /// </summary>
        public static void PseudoColor(Bitmap bmp, byte[] arRed, byte[] arGreen, byte[] arBlue, Selection objSelection)
        {
            //Selection object
            SelectionProcessor objSelectionProcessor = new SelectionProcessor(bmp, objSelection);
            Rectangle bmpRect = objSelectionProcessor.SelectionRectangle;

            // A histogram of the selection is gathered and PrepareMinMax(0) is called on it before
            // the pixels are locked.
            Histogram objHistogram = ImageProc.GetHistogram(bmp, objSelection);
            objHistogram.PrepareMinMax(0);

            BitmapData bmd = bmp.LockBits(bmpRect, ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);

            unsafe
            {
                int nStride = bmd.Stride;
                IntPtr Scan0 = bmd.Scan0;

                byte* pPixel = (byte*)Scan0;
                int nOffset = nStride - bmpRect.Width * 3;
                int nWidth = bmpRect.Width;
                for (int y = 0, nHeight = bmpRect.Height; y < nHeight; ++y)
                {
                    for (int x = 0; x < nWidth; ++x)
                    {
                        *pPixel = arBlue[*pPixel];
                        *(pPixel + 1) = arGreen[*(pPixel + 1)];
                        *(pPixel + 2) = arRed[*(pPixel + 2)];
                        // Each inner step handles one whole pixel, so the pointer moves by 3.
                        // nOffset then skips the row padding.
                        pPixel += 3;
                    }
                    pPixel += nOffset;
                }
            }

            bmp.UnlockBits(bmd);

            objSelectionProcessor.ImplementMask();
            objSelectionProcessor.Dispose();
        }
        #endregion

        #region ---------- Invert ワイド型 変更点----------
        /// <summary>
        /// Replaces each byte b with 255 - b through bitwise complement, so 0 becomes 255 and 100
        /// becomes 155; running it twice restores the original.
        /// </summary>
        public static bool Invert(Bitmap bmp, Selection objSelection)
        {
            //Selection object
            SelectionProcessor objSelectionProcessor = new SelectionProcessor(bmp, objSelection);
            Rectangle bmpRect = objSelectionProcessor.SelectionRectangle;

            BitmapData bmd = bmp.LockBits(bmpRect, ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);

            unsafe
            {
                int nStride = bmd.Stride;

                byte* pPixel = (byte*)bmd.Scan0;
                int nOffset = nStride - bmpRect.Width * 3;

                int nWidth = bmpRect.Width * 3;
                for (int y = 0; y < bmpRect.Height; ++y)
                {
                    for (int x = 0; x < nWidth; ++x)
                    {
                        *pPixel = (byte)~*pPixel;
                        pPixel++;
                    }
                    pPixel += nOffset;
                }
            }

            bmp.UnlockBits(bmd);
            objSelectionProcessor.ImplementMask();
            objSelectionProcessor.Dispose();

            return true;
        }

        #endregion

        #region ---------- Solarize ワイド型 変更点----------
        /// <summary>
        /// Inverts only bytes strictly greater than nTreshold, with each channel judged on its own.
        /// With 128, a byte of 200 becomes 55 while 128 stays. A threshold of 255 or more changes
        /// nothing, and a negative one inverts every byte.
        /// </summary>
        public static bool Solarize(Bitmap bmp, int nTreshold, Selection objSelection)
        {
            //Selection object
            SelectionProcessor objSelectionProcessor = new SelectionProcessor(bmp, objSelection);
            Rectangle bmpRect = objSelectionProcessor.SelectionRectangle;

            BitmapData bmd = bmp.LockBits(bmpRect, ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);

            unsafe
            {
                int nStride = bmd.Stride;

                byte* pPixel = (byte*)bmd.Scan0;
                int nOffset = nStride - bmpRect.Width * 3;

                int nWidth = bmpRect.Width * 3;
                for (int y = 0; y < bmpRect.Height; ++y)
                {
                    for (int x = 0; x < nWidth; ++x)
                    {
                        if (*pPixel > nTreshold)
                            *pPixel = (byte)~*pPixel;
                        pPixel++;
                    }
                    pPixel += nOffset;
                }
            }

            bmp.UnlockBits(bmd);
            objSelectionProcessor.ImplementMask();
            objSelectionProcessor.Dispose();

            return true;
        }

        #endregion

        #region ---------- Posterize ワイド型 変更点----------
        /// <summary>
        /// Reduces each channel to nLevel evenly spaced values from 0 to 255. For nLevel 4, k2 is
        /// 85, so ar holds 0, 85, 170 and 255.
        /// </summary>
        public static bool Posterize(Bitmap bmp, int nLevel, Selection objSelection)
        {
            //Selection object
            SelectionProcessor objSelectionProcessor = new SelectionProcessor(bmp, objSelection);
            Rectangle bmpRect = objSelectionProcessor.SelectionRectangle;

            // k1 scales a byte onto 0..nLevel, and the decrement in the loop shifts that to an
            // index into ar.
            double k1 = nLevel / 255.0;
            double k2 = 255.0 / (nLevel - 1);

            // ar is an int array reached through Array.SetValue and GetValue, so every read comes
            // back as object and is unboxed to int before the cast to Byte.
            Array ar = Array.CreateInstance(typeof(int), nLevel);
            ar.SetValue(0, 0);
            ar.SetValue(255, nLevel - 1);

            for (int i = 1; i < nLevel - 1; i++)
            {
                int nValue = (int)(i * k2);
                ar.SetValue(nValue, i);
            }

            BitmapData bmd = bmp.LockBits(bmpRect, ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);

            unsafe
            {
                int nStride = bmd.Stride;

                byte* pPixel = (byte*)bmd.Scan0;
                int nOffset = nStride - bmpRect.Width * 3;

                int nWidth = bmpRect.Width * 3;
                for (int y = 0; y < bmpRect.Height; ++y)
                {
                    for (int x = 0; x < nWidth; ++x)
                    {
                        // With nLevel 4 (k1 about 0.0157), byte 100 gives (int)(1.57 + 0.5) = 2,
                        // decremented to 1, and becomes 85. Byte 255 gives 4, then 3, and stays
                        // 255. Byte 10 gives 0, which the guard keeps at 0.
                        int nTemp = (int)(*pPixel * k1 + 0.5);
                        if (nTemp > 0)
                            --nTemp;
                        Byte i = (Byte)(int)ar.GetValue(nTemp);
                        *pPixel = i;
                        pPixel++;
                    }
                    pPixel += nOffset;
                }
            }

            bmp.UnlockBits(bmd);

            objSelectionProcessor.ImplementMask();
            objSelectionProcessor.Dispose();

            return true;
        }

        #endregion

        #region ---------- GrayScale ワイド型 変更点----------
        /// <summary>
        /// Turns each pixel in the selection gray by writing one weighted value into its blue,
        /// green and red bytes.
        /// </summary>
        public static bool GrayScale(Bitmap bmp, Selection objSelection)
        {
            //Selection object
            SelectionProcessor objSelectionProcessor = new SelectionProcessor(bmp, objSelection);
            Rectangle bmpRect = objSelectionProcessor.SelectionRectangle;

            BitmapData bmd = bmp.LockBits(bmpRect, ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);

            Kernel objKern = new Kernel();
            // SetMatrix receives 0.299, 0.587 and 0.114 as its first three entries. The loop below
            // reads the tables ac11, ac12 and ac13 with the red, green and blue bytes
            // respectively.
            objKern.SetMatrix(0.299f, 0.587f, 0.114f, 0, 0, 0, 0, 0, 0);
            objKern.Factor = 1;
            objKern.FillArrays();

            Histogram objHistogram = new Histogram();

            unsafe
            {
                int nStride = bmd.Stride;

                byte* pPixel = (byte*)bmd.Scan0;
                int nOffset = nStride - bmpRect.Width * 3;
                int nWidth = bmpRect.Width;
                for (int y = 0, nHeight = bmpRect.Height; y < nHeight; ++y)
                {
                    for (int x = 0; x < nWidth; ++x)
                    {
                        *pPixel = *(pPixel + 1) = *(pPixel + 2) = (byte)(objKern.ac11[*(pPixel + 2)] + objKern.ac12[*(pPixel + 1)] + objKern.ac13[*pPixel]);
                        pPixel += 3;
                    }
                    pPixel += nOffset;
                }
            }

            bmp.UnlockBits(bmd);

            objSelectionProcessor.ImplementMask();
            objSelectionProcessor.Dispose();

            return true;
        }

        #endregion

        #region ---------- Filter1 ワイド型 変更点----------
        /// <summary>
        /// Applies a 3x3 convolution to the whole bitmap, not a selection: nine table lookups per
        /// channel are summed, divided by Factor, offset by Offset and clamped to 0..255. Reads
        /// come from a clone, so each result uses original neighbours, and the one-pixel outer
        /// border is never written. A Factor of zero returns false before anything is locked.
        /// </summary>
        public static bool Filter1(Bitmap bmp, Kernel m)
        {
            if (0.0f == m.Factor)
                return false;

            Bitmap bmpSrc = (Bitmap)bmp.Clone();
            BitmapData bmd = bmp.LockBits(new Rectangle(0, 0, bmp.Width, bmp.Height), ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
            BitmapData bmdSrc = bmpSrc.LockBits(new Rectangle(0, 0, bmpSrc.Width, bmpSrc.Height), ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);

            int nStride = bmd.Stride;
            // Two strides down from the window's top-left byte reaches the window's third row.
            // nStride alone reaches its second row.
            int nOffset = nStride * 2;

            IntPtr Scan0 = bmd.Scan0;
            IntPtr SrcScan0 = bmdSrc.Scan0;

            unsafe
            {
                byte* pPixel = (byte*)(void*)Scan0;
                byte* pPixelSrc = (byte*)(void*)SrcScan0;
                // After nWidth = Width - 2 steps of 3 bytes, the pointer is 6 pixel bytes short of
                // the row's end. Adding Stride - Width * 3 + 6 therefore lands on the start of the
                // next row. The same skip serves both bitmaps, since the clone has the same size
                // and format.
                int nRowSkip = nStride - bmp.Width * 3 + 6;
                int nWidth = bmp.Width - 2;

                int nValue;

                for (int y = 0, nHeight = bmp.Height - 2; y < nHeight; ++y)
                {
                    for (int x = 0; x < nWidth; ++x)
                    {
                        // Red pass: offsets 2, 5 and 8 are the red bytes of the window's three
                        // pixels in a row. The result goes to 5 + nStride, the red byte of the
                        // window's centre pixel in the destination.
                        nValue = (int)((
                            m.ac11[*(pPixelSrc + 2)] + m.ac12[*(pPixelSrc + 5)] + m.ac13[*(pPixelSrc + 8)] +
                            m.ac21[*(pPixelSrc + 2 + nStride)] + m.ac22[*(pPixelSrc + 5 + nStride)] + m.ac23[*(pPixelSrc + 8 + nStride)] +
                            m.ac31[*(pPixelSrc + 2 + nOffset)] + m.ac32[*(pPixelSrc + 5 + nOffset)] + m.ac33[*(pPixelSrc + 8 + nOffset)]
                            ) / m.Factor) + m.Offset;

                        if (nValue < 0) nValue = 0;
                        if (nValue > 255) nValue = 255;
                        pPixel[5 + nStride] = (byte)nValue;

                        // Green pass: offsets 1, 4 and 7 in each window row, written to the centre
                        // pixel's green byte at 4 + nStride.
                        nValue = (int)((
                            m.ac11[*(pPixelSrc + 1)] + m.ac12[*(pPixelSrc + 4)] + m.ac13[*(pPixelSrc + 7)] +
                            m.ac21[*(pPixelSrc + 1 + nStride)] + m.ac22[*(pPixelSrc + 4 + nStride)] + m.ac23[*(pPixelSrc + 7 + nStride)] +
                            m.ac31[*(pPixelSrc + 1 + nOffset)] + m.ac32[*(pPixelSrc + 4 + nOffset)] + m.ac33[*(pPixelSrc + 7 + nOffset)]
                            ) / m.Factor) + m.Offset;

                        if (nValue < 0) nValue = 0;
                        if (nValue > 255) nValue = 255;
                        pPixel[4 + nStride] = (byte)nValue;

                        // Blue pass: offsets 0, 3 and 6 in each window row, written to the centre
                        // pixel's blue byte at 3 + nStride.
                        nValue = (int)((
                            m.ac11[*pPixelSrc] + m.ac12[*(pPixelSrc + 3)] + m.ac13[*(pPixelSrc + 6)] +
                            m.ac21[*(pPixelSrc + nStride)] + m.ac22[*(pPixelSrc + 3 + nStride)] + m.ac23[*(pPixelSrc + 6 + nStride)] +
                            m.ac31[*(pPixelSrc + nOffset)] + m.ac32[*(pPixelSrc + 3 + nOffset)] + m.ac33[*(pPixelSrc + 6 + nOffset)]
                            ) / m.Factor) + m.Offset;

                        if (nValue < 0) nValue = 0;
                        if (nValue > 255) nValue = 255;
                        pPixel[3 + nStride] = (byte)nValue;

                        pPixel += 3;
                        pPixelSrc += 3;
                    }
                    pPixel += nRowSkip;
                    pPixelSrc += nRowSkip;
                }
            }

            // Both locks are released before the clone is disposed, and the destination bitmap
            // keeps the filtered pixels.
            bmp.UnlockBits(bmd);
            bmpSrc.UnlockBits(bmdSrc);
            bmpSrc.Dispose();
            GC.Collect();

            return true;
        }

        #endregion

        /// <summary>
        /// A static field, so one value is shared by every use of ImageProc.
        /// </summary>
        public static ImageProc.Progress progressBar;
    }
}
