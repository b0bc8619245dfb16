/*
 * Sharpens or median-filters a GDI+ Bitmap in place, inside the rectangle of a selection.
 * UnsharpRadius runs a sliding box sum along each row and then down each column. Each output pixel
 * is the centre pixel scaled up minus that box sum. MedianCustom and MedianCustomThreshold replace
 * each pixel with the middle value of the neighbours picked by a kernel matrix. Every method
 * builds a SelectionProcessor first and locks only its SelectionRectangle. It reports progress
 * through progressBar.Invoke with code 1 to start, 3 per step and 2 at the end. Last, it unlocks
 * the bits and calls ImplementMask and then Dispose on the processor.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Security.Cryptography;


namespace BelreRia
{
    public partial class ImageProc
    {
        #region REMARKABLE class functions
        #region Radius Unsharp Filter
                /// <summary>
                /// Sharpens in two passes. The horizontal pass reads bmp and writes the clone
                /// bmpTemp, and the vertical pass reads bmpTemp and writes back into bmp, so bmp
                /// sees both passes. Returns false for a negative radius and true otherwise.
                /// </summary>
                public static unsafe bool UnsharpRadius(Bitmap bmp, float fRadius, Selection objSelection)
                {
            // A computed value is stored only when it differs from the pixel already in the
            // destination by more than 5 levels, so differences of 0 to 5 leave that pixel as it
            // was.
            int unsharp_threshold = 5;
            // Created before any locking; its SelectionRectangle bounds every read and write
            // below, and ImplementMask is called on it only after both bitmaps are unlocked.
            SelectionProcessor objSelectionProcessor = new SelectionProcessor(bmp, objSelection);
            Rectangle selectionRectangle = objSelectionProcessor.SelectionRectangle;
            progressBar.Invoke(1, 200.ToString() + ";" + 20.ToString());
            // Number of rows per progress step, about a tenth of the height; Math.Max keeps it at
            // least 1 so the later division cannot hit zero on selections under 10 rows high.
            int percentage = Math.Max(1, selectionRectangle.Height / 10);
            int percentageIndex = 1;

            if (fRadius < 0)
                return false;
            // Box width from the radius, truncated: 1.0 gives 3, 1.5 gives 4, and 0.4 gives 1.
            int iKernelWidth = (int)( (fRadius*2.0) + 1.0);
            // A one-pixel box cannot change anything, so the method returns before cloning or
            // locking.
            if(iKernelWidth==1)
                return true;


           // Weights chosen so a flat area keeps its value. For radius 1: width 3, threshold 3+2+3
           // = 8, threshold_sum 8-1-2 = 5. A flat value v then gives (8v - 3v) / 5 = v. For radius
           // 2 the weights are 13 and 8, and (13v - 5v) / 8 = v again.
           int threshold =iKernelWidth+2+(int)(fRadius*3);
           int threshold_sum = threshold-1-(int)(fRadius*2);
            // Guards the divisor used for every output pixel against zero.
            if(threshold_sum ==0)
                threshold_sum = 1;

            // Window half-widths. For an odd width both are equal (3 gives 1 and 1). For an even
            // width iMedian is one less (4 gives 1 and 2).
            int iMedian = (iKernelWidth-1)/2;
            int i_Half = (iKernelWidth/2);

            LineKernel objKernel = new LineKernel();

            // The clone starts as an exact copy of bmp. The first pass can therefore compare each
            // new value against the original pixel already sitting in the destination.
            Bitmap bmpTemp = (Bitmap)bmp.Clone();

            // Both bitmaps are locked with the same rectangle and 24-bit format. The stride read
            // from bmpData is used for both buffers, which relies on the clone having the same
            // size and format. Each pixel is three bytes in blue, green, red order.
            BitmapData bmpData = bmp.LockBits(selectionRectangle, ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
            BitmapData bmpDataTemp = bmpTemp.LockBits(selectionRectangle, ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
            int stride = bmpData.Stride;
            IntPtr scan0 = bmpData.Scan0;
            IntPtr scan0Temp = bmpDataTemp.Scan0;

            unsafe
            {
                // Pointer roles in both passes: ptrTempR reads the pixels that seed a window sum,
                // ptrTempW trails at the pixel leaving the window, and p leads at the pixel
                // entering it. pStart walks the pass's source pixel and pw walks its destination
                // pixel.
                byte * ptrTempR = (byte *)(void*)scan0;
                byte* ptrTempW = (byte*)(void*)scan0;
                byte * p = (byte *)(void *)scan0 + ((iKernelWidth-1)*3);
                byte * pStart = (byte *)(void *)scan0 + iMedian*3;
                byte * pw = (byte *)(void *)scan0Temp + iMedian*3;
                int width = selectionRectangle.Width;
                int height = selectionRectangle.Height;
                int widthMedian = iMedian;
                // Last pixel index handled by the middle run. With width 10 and box 3 it is 8, so
                // pixel 9 is left for the right-edge run.
                int widthEnd = selectionRectangle.Width-i_Half-1;

                // Byte distances from the window centre back to its first pixel and forward to the
                // pixel that enters next.
                long lMedianOffset = iMedian*3;
                long lHalfOffset = (i_Half+1)*3;


                int nSum;
                #region horizontal pass
                // Each row is handled in three runs: the left edge with a padded seed, the middle
                // with an exact sliding window, and the right edge with a padded seed.
                for(int y=0; y< selectionRectangle.Height; y++)
                {
                    // Rows start at y*stride rather than y*width*3 because GDI+ pads each row to a
                    // multiple of four bytes.
                    pStart = (byte *)scan0 + (y*stride);
                    pw = (byte *)scan0Temp + (y*stride);
                    ptrTempR = pStart;
                    ptrTempW = pStart;
                    p = (byte*)(pStart+((iKernelWidth/2)*3));

                    // Seeds the left-edge window. The first pixel counts (iKernelWidth/2)+1 times
                    // to stand in for the pixels left of the row, so box 3 gives 2*p0 + p1.
                    objKernel.ClearSum();
                    int width_weight = 1;
                    for(int x=0; x <= widthMedian; ++x)
                    {
                        if(x==0)
                            width_weight = (iKernelWidth/2)+1;
                        else
                            width_weight = 1;
                        objKernel.SumB = (objKernel.SumB + (width_weight*(*(ptrTempR++))));
                        objKernel.SumG = (objKernel.SumG + (width_weight*(*(ptrTempR++))));
                        objKernel.SumR = (objKernel.SumR + (width_weight*(*(ptrTempR++))));
                    }


                    // Outputs the iMedian pixels before the first full window fits.
                    for(int x=0; x <widthMedian; ++x)
                    {
                        // Output = (centre*threshold - box sum) / threshold_sum, clamped to
                        // 0..255. For radius 1 with neighbours 80, 100, 80 the sum is 260, and
                        // (100*8 - 260) / 5 = 108. That differs from the stored 100 by 8, so 108
                        // is written.
                        nSum = (int)((-objKernel.SumB + ((*(pStart))*threshold)) / threshold_sum);
                        if(nSum<0)
                            nSum = 0;
                        if(nSum>255)
                            nSum = 255;
                        if(Math.Abs((*(pw))-((byte)nSum))>unsharp_threshold)
                            (*(pw)) = ((byte)nSum);
                        pw++;
                        pStart++;

                        nSum = (int)((-objKernel.SumG + ((*(pStart))*threshold)) / threshold_sum);
                        if(nSum<0)
                            nSum = 0;
                        if(nSum>255)
                            nSum = 255;
                        if(Math.Abs((*(pw))-((byte)nSum))>unsharp_threshold)
                            (*(pw)) = ((byte)nSum);
                        pw++;
                        pStart++;
                        nSum = (int)((-objKernel.SumR + ((*(pStart))*threshold)) / threshold_sum);
                        if(nSum<0)
                            nSum = 0;
                        if(nSum>255)
                            nSum = 255;
                        if(Math.Abs((*(pw))-((byte)nSum))>unsharp_threshold)
                            (*(pw)) = ((byte)nSum);
                        pw++;
                        pStart++;
    
                        // Slides the sum by one pixel. ptrTempW is not advanced in this run, so
                        // each step subtracts the row's first pixel, the padded left edge.
                        objKernel.SumB = objKernel.SumB+((*(p))-(*(ptrTempW)));
                        p++;
                        objKernel.SumG = objKernel.SumG+((*(p))-(*(ptrTempW+1)));
                        p++;
                        objKernel.SumR = objKernel.SumR+((*(p))-(*(ptrTempW+2)));
                        p++;
                    }
                    // The middle run rebuilds the sum from scratch, centred on pixel iMedian, so
                    // the approximate edge sums above do not carry into it.
                    long offset = (y*stride)+iMedian*3;
                    pStart = (byte *)scan0 + offset;
                    pw = (byte *)scan0Temp + offset;
                    ptrTempR = pStart-(lMedianOffset);
                    objKernel.ClearSum();
                    // Exact sum of pixels 0 through iKernelWidth-1, the window centred at iMedian.
                    for(int x=0; x < iKernelWidth; ++x)
                    {
                        objKernel.SumB = objKernel.SumB + ((*(ptrTempR++)));
                        objKernel.SumG = objKernel.SumG + ((*(ptrTempR++)));
                        objKernel.SumR = objKernel.SumR + ((*(ptrTempR++)));
                    }
    

                    // For box 3 the first middle window covers pixels 0 to 2. After pixel 1 is
                    // output, pixel 0 (ptrTempW) leaves and pixel 3 (p, i_Half+1 pixels ahead)
                    // enters.
                    ptrTempW = pStart-(lMedianOffset);
                    p = pStart+(lHalfOffset);
                    // With width 10 and box 3 this loop outputs pixels 1 to 7. Its last step adds
                    // pixel 9, the row's last pixel.
                    for(int x=widthMedian; x < widthEnd; ++x)
                    {
                        nSum = (int)((-objKernel.SumB + ((*(pStart))*threshold)) / threshold_sum);
                        if(nSum<0)
                            nSum = 0;
                        if(nSum>255)
                            nSum = 255;
                        if(Math.Abs((*(pw))-((byte)nSum))>unsharp_threshold)
                            (*(pw)) = ((byte)nSum);
                        pw++;
                        pStart++;
                        nSum = (int)((-objKernel.SumG + ((*(pStart))*threshold)) / threshold_sum);
                        if(nSum<0)
                            nSum = 0;
                        if(nSum>255)
                            nSum = 255;
                        if(Math.Abs((*(pw))-((byte)nSum))>unsharp_threshold)
                            (*(pw)) = ((byte)nSum);
                        pw++;
                        pStart++;
                        nSum = (int)((-objKernel.SumR + ((*(pStart))*threshold)) / threshold_sum);
                        if(nSum<0)
                            nSum = 0;
                        if(nSum>255)
                            nSum = 255;
                        if(Math.Abs((*(pw))-((byte)nSum))>unsharp_threshold)
                            (*(pw)) = ((byte)nSum);
                        pw++;
                        pStart++;
    
                        objKernel.SumB = objKernel.SumB+((*(p))-(*(ptrTempW)));
                        ptrTempW++;
                        p++;
                        objKernel.SumG = objKernel.SumG+((*(p))-(*(ptrTempW)));
                        ptrTempW++;
                        p++;
                        objKernel.SumR = objKernel.SumR+((*(p))-(*(ptrTempW)));
                        ptrTempW++;
                        p++;
                    }
    
                    // Outputs pixel widthEnd with the sum left by the final slide, without sliding
                    // again; the pointers are reset just below.
                    nSum = (int)((-objKernel.SumB + ((*(pStart))*threshold)) / threshold_sum);
                    if(nSum<0)
                        nSum = 0;
                    if(nSum>255)
                        nSum = 255;
                    if(Math.Abs((*(pw))-((byte)nSum))>unsharp_threshold)
                        (*(pw)) = ((byte)nSum);
                    pw++;
                    pStart++;
                    nSum = (int)((-objKernel.SumG + ((*(pStart))*threshold)) / threshold_sum);
                    if(nSum<0)
                        nSum = 0;
                    if(nSum>255)
                        nSum = 255;
                    if(Math.Abs((*(pw))-((byte)nSum))>unsharp_threshold)
                        (*(pw)) = ((byte)nSum);
                    pw++;
                    pStart++;
                    nSum = (int)((-objKernel.SumR + ((*(pStart))*threshold)) / threshold_sum);
                    if(nSum<0)
                        nSum = 0;
                    if(nSum>255)
                        nSum = 255;
                    if(Math.Abs((*(pw))-((byte)nSum))>unsharp_threshold)
                        (*(pw)) = ((byte)nSum);
                    // The right-edge run starts at widthEnd+1 and restarts its pointers from the
                    // row base.
                    offset = (y*stride)+(widthEnd+1)*3;
                    pStart = (byte *)scan0 + offset;
                    pw = (byte *)scan0Temp + offset;


                    ptrTempR = (pStart-(i_Half*3));
                    ptrTempW = (pStart-(i_Half*3));
                    p = pStart+((i_Half-1)*3);
                    objKernel.ClearSum();
                    width_weight = 1;
                    // First pixel of the right-edge seed; it is counted twice. With width 10 and
                    // box 3, iTemp is 8 and the seed is 2*p8 + p9.
                    int iTemp = selectionRectangle.Width-iKernelWidth+1;
                    for(int x=iTemp; x < selectionRectangle.Width ;++x)
                    {
                        if(x==iTemp)
                            width_weight = 2;
                        else
                            width_weight = 1;
                        objKernel.SumB = objKernel.SumB + (width_weight*(*(ptrTempR++)));
                        objKernel.SumG = objKernel.SumG + (width_weight*(*(ptrTempR++)));
                        objKernel.SumR = objKernel.SumR + (width_weight*(*(ptrTempR++)));
                    }

                    // Outputs the last i_Half pixels of the row from the padded right-edge sum.
                    for(int x=widthEnd+1; x < selectionRectangle.Width ; ++x)
                    {
                        nSum = (int)((-objKernel.SumB + ((*(pStart))*threshold)) / threshold_sum);
                        if(nSum<0)
                            nSum = 0;
                        if(nSum>255)
                            nSum = 255;
                        if(Math.Abs((*(pw))-((byte)nSum))>unsharp_threshold)
                            (*(pw)) = ((byte)nSum);
                        pw++;
                        pStart++;
                        nSum = (int)((-objKernel.SumG + ((*(pStart))*threshold)) / threshold_sum);
                        if(nSum<0)
                            nSum = 0;
                        if(nSum>255)
                            nSum = 255;
                        if(Math.Abs((*(pw))-((byte)nSum))>unsharp_threshold)
                            (*(pw)) = ((byte)nSum);
                        pw++;
                        pStart++;
                        nSum = (int)((-objKernel.SumR + ((*(pStart))*threshold)) / threshold_sum);
                        if(nSum<0)
                            nSum = 0;
                        if(nSum>255)
                            nSum = 255;
                        if(Math.Abs((*(pw))-((byte)nSum))>unsharp_threshold)
                            (*(pw)) = ((byte)nSum);
                        pw++;
                        pStart++;

                        // p is not advanced in this run, so the three channels are read at p, p+1
                        // and p+2.
                        objKernel.SumB = objKernel.SumB+((*(p))-(*(ptrTempW)));
                        ptrTempW++;
                        objKernel.SumG = objKernel.SumG+((*(p+1))-(*(ptrTempW)));
                        ptrTempW++;
                        objKernel.SumR = objKernel.SumR+((*(p+2))-(*(ptrTempW)));
                        ptrTempW++;
                    }
                    // Steps the progress bar once each time y passes another multiple of
                    // percentage rows. With a height of 100, rows 10, 20, …, 90 each trigger a
                    // step.
                    if (((y/percentage)+1)>percentageIndex)
                    {
                        percentageIndex++;
                        progressBar.Invoke(3, "");
                    }
                }
                #endregion
                // Adds the remaining step when the row loop stopped short of 11, so the horizontal
                // pass normally shows ten steps.
                if (percentageIndex < 11)
                {
                    percentageIndex++;
                    progressBar.Invoke(3, "");
                }

                // Progress for the vertical pass counts columns, again about a tenth of the width
                // per step.
                percentage = Math.Max(1, selectionRectangle.Width/10);
                percentageIndex = 0;
                #region vertical filter

                // After the blue and green bytes are read with ++ and red without, adding stride-2
                // lands on the blue byte of the same column in the next row. For example, offset
                // 30 goes to 32 and then to 30+stride.
                int strideMinus2 = (stride-2);
                widthMedian = iMedian;
                // Row counterpart of widthEnd: the last row handled by the middle run.
                widthEnd = selectionRectangle.Height - i_Half-1;
                // Window offsets are now whole rows, so they are multiples of stride.
                lMedianOffset = iMedian*stride;
                lHalfOffset = (i_Half+1)*stride;
                // The vertical pass reads the horizontal result in bmpTemp and writes into bmp,
                // one column at a time.
                for(int x=0; x<selectionRectangle.Width; ++x)
                {
                    // pStart is the column's top pixel in bmp (destination); pw is the same pixel
                    // in bmpTemp (source).
                    pStart = (byte *)scan0 + (x* 3);
                    pw = (byte *)scan0Temp + (x* 3);

                    ptrTempR = pw;
                    ptrTempW = pw;
                    p = (byte*)(pw+((iKernelWidth/2)*(stride)));

                    objKernel.ClearSum();
                    int width_weight = 1;
                    // Seeds the top-edge window, counting the top pixel (iKernelWidth/2)+1 times.
                    for(int y=0; y <= (widthMedian); ++y)
                    {
                        if(y==0)
                            width_weight = (iKernelWidth/2)+1;
                        else 
                            width_weight = 1;
                        objKernel.SumB = (objKernel.SumB + (width_weight*(*(ptrTempR++))));
                        objKernel.SumG = (objKernel.SumG + (width_weight*(*(ptrTempR++))));
                        objKernel.SumR = (objKernel.SumR + (width_weight*(*(ptrTempR))));
                        ptrTempR += strideMinus2;
                    }


                    // Outputs the rows above the first full window. Each value is compared against
                    // bmp's own pixel, which the horizontal pass did not touch.
                    for(int y=0; y <widthMedian; ++y)
                    {
                        nSum = (int)((-objKernel.SumB + ((*(pw))*threshold)) / threshold_sum);
                        if(nSum<0)
                            nSum = 0;
                        if(nSum>255)
                            nSum = 255;
                        if(Math.Abs((*(pStart))-((byte)nSum))>unsharp_threshold)
                            (*(pStart)) = ((byte)nSum);
                        pw++;
                        pStart++;

                        nSum = (int)((-objKernel.SumG + ((*(pw))*threshold)) / threshold_sum);
                        if(nSum<0)
                            nSum = 0;
                        if(nSum>255)
                            nSum = 255;
                        if(Math.Abs((*(pStart))-((byte)nSum))>unsharp_threshold)
                            (*(pStart)) = ((byte)nSum);
                        pw++;
                        pStart++;
                        nSum = (int)((-objKernel.SumR + ((*(pw))*threshold)) / threshold_sum);
                        if(nSum<0)
                            nSum = 0;
                        if(nSum>255)
                            nSum = 255;
                        if(Math.Abs((*(pStart))-((byte)nSum))>unsharp_threshold)
                            (*(pStart)) = ((byte)nSum);
    
                        objKernel.SumB = objKernel.SumB+((*(p))-(*(ptrTempW)));
                        p++;
                        objKernel.SumG = objKernel.SumG+((*(p))-(*(ptrTempW+1)));
                        p++;
                        objKernel.SumR = objKernel.SumR+((*(p))-(*(ptrTempW+2)));
                        // Moves every walking pointer down one row in the same column.
                        p += strideMinus2;
                        pStart += strideMinus2;
                        pw += strideMinus2;
                    }
                    // Rebuilds the column sum from scratch, centred on row iMedian, as the
                    // horizontal middle run does.
                    pw = (byte *)scan0Temp + (x*3)+(iMedian*(stride));
                    pStart = (byte *)scan0 + (x*3)+(iMedian*(stride));
                    ptrTempR = pw-lMedianOffset;
                    objKernel.ClearSum();
                    for(int y=0; y < iKernelWidth; ++y)
                    {
                        objKernel.SumB = objKernel.SumB + ((*(ptrTempR++)));
                        objKernel.SumG = objKernel.SumG + ((*(ptrTempR++)));
                        objKernel.SumR = objKernel.SumR + ((*(ptrTempR)));
                        ptrTempR += strideMinus2;
                    }
    

                    // Trailing pointer at the top row of the window, leading pointer i_Half+1 rows
                    // below its centre.
                    ptrTempW = pw-lMedianOffset;
                    p = pw+lHalfOffset;
                    for(int y=widthMedian; y < widthEnd; ++y)
                    {
                        nSum = (int)((-objKernel.SumB + ((*(pw))*threshold)) / threshold_sum);
                        if(nSum<0)
                            nSum = 0;
                        if(nSum>255)
                            nSum = 255;
                        if(Math.Abs((*(pStart))-((byte)nSum))>unsharp_threshold)
                            (*(pStart)) = ((byte)nSum);
                        pw++;
                        pStart++;
                        nSum = (int)((-objKernel.SumG + ((*(pw))*threshold)) / threshold_sum);
                        if(nSum<0)
                            nSum = 0;
                        if(nSum>255)
                            nSum = 255;
                        if(Math.Abs((*(pStart))-((byte)nSum))>unsharp_threshold)
                            (*(pStart)) = ((byte)nSum);
                        pw++;
                        pStart++;
                        nSum = (int)((-objKernel.SumR + ((*(pw))*threshold)) / threshold_sum);
                        if(nSum<0)
                            nSum = 0;
                        if(nSum>255)
                            nSum = 255;
                        if(Math.Abs((*(pStart))-((byte)nSum))>unsharp_threshold)
                            (*(pStart)) = ((byte)nSum);
    
                        objKernel.SumB = objKernel.SumB+((*(p))-(*(ptrTempW)));
                        ptrTempW++;
                        p++;
                        objKernel.SumG = objKernel.SumG+((*(p))-(*(ptrTempW)));
                        ptrTempW++;
                        p++;
                        objKernel.SumR = objKernel.SumR+((*(p))-(*(ptrTempW)));
                        ptrTempW+=strideMinus2;
                        p+=strideMinus2;
                        pw+=strideMinus2;
                        pStart+=strideMinus2;
                    }
    
                    // Outputs row widthEnd with the final slid sum.
                    nSum = (int)((-objKernel.SumB + ((*(pw))*threshold)) / threshold_sum);
                    if(nSum<0)
                        nSum = 0;
                    if(nSum>255)
                        nSum = 255;
                    if(Math.Abs((*(pStart))-((byte)nSum))>unsharp_threshold)
                        (*(pStart)) = ((byte)nSum);
                    pw++;
                    pStart++;
                    nSum = (int)((-objKernel.SumG + ((*(pw))*threshold)) / threshold_sum);
                    if(nSum<0)
                        nSum = 0;
                    if(nSum>255)
                        nSum = 255;
                    if(Math.Abs((*(pStart))-((byte)nSum))>unsharp_threshold)
                        (*(pStart)) = ((byte)nSum);
                    pw++;
                    pStart++;
                    nSum = (int)((-objKernel.SumR + ((*(pw))*threshold)) / threshold_sum);
                    if(nSum<0)
                        nSum = 0;
                    if(nSum>255)
                        nSum = 255;
                    if(Math.Abs((*(pStart))-((byte)nSum))>unsharp_threshold)
                        (*(pStart)) = ((byte)nSum);

                    // The bottom-edge run begins at row widthEnd+1 of column x.
                    long offset = (x*3)+((widthEnd+1)*stride);
                    pStart = (byte *)scan0 + offset;
                    pw = (byte *)scan0Temp + offset;


                    // Seeds the bottom-edge sum from bmpTemp, counting the first row read twice.
                    ptrTempR = (byte *)scan0Temp + ((selectionRectangle.Height-iKernelWidth)*stride) + (x*3);
                    ptrTempW = (pw-(i_Half*stride));
                    p = pw+((i_Half-1)*stride);
                    objKernel.ClearSum();
                    width_weight = 1;
                    int iTemp = selectionRectangle.Height-iKernelWidth+1;
                    for(int y=iTemp; y < selectionRectangle.Height ;++y)
                    {
                        if(y==iTemp)
                            width_weight = 2;
                        else
                            width_weight = 1;
                        objKernel.SumB = objKernel.SumB + (width_weight*(*(ptrTempR++)));
                        objKernel.SumG = objKernel.SumG + (width_weight*(*(ptrTempR++)));
                        objKernel.SumR = objKernel.SumR + (width_weight*(*(ptrTempR)));
                        ptrTempR += strideMinus2;
                    }

                    // Outputs the last i_Half rows of the column.
                    for(int y=widthEnd+1; y < selectionRectangle.Height ; ++y)
                    {
                        nSum = (int)((-objKernel.SumB + ((*(pw))*threshold)) / threshold_sum);
                        if(nSum<0)
                            nSum = 0;
                        if(nSum>255)
                            nSum = 255;
                        if(Math.Abs((*(pStart))-((byte)nSum))>unsharp_threshold)
                            (*(pStart)) = ((byte)nSum);
                        pw++;
                        pStart++;
                        nSum = (int)((-objKernel.SumG + ((*(pw))*threshold)) / threshold_sum);
                        if(nSum<0)
                            nSum = 0;
                        if(nSum>255)
                            nSum = 255;
                        if(Math.Abs((*(pStart))-((byte)nSum))>unsharp_threshold)
                            (*(pStart)) = ((byte)nSum);
                        pw++;
                        pStart++;
                        nSum = (int)((-objKernel.SumR + ((*(pw))*threshold)) / threshold_sum);
                        if(nSum<0)
                            nSum = 0;
                        if(nSum>255)
                            nSum = 255;
                        if(Math.Abs((*(pStart))-((byte)nSum))>unsharp_threshold)
                            (*(pStart)) = ((byte)nSum);

                        objKernel.SumB = objKernel.SumB+((*(p))-(*(ptrTempW)));
                        ptrTempW++;
                        objKernel.SumG = objKernel.SumG+((*(p+1))-(*(ptrTempW)));
                        ptrTempW++;
                        objKernel.SumR = objKernel.SumR+((*(p+2))-(*(ptrTempW)));
                        ptrTempW+=strideMinus2;
                        pw+=strideMinus2;
                        pStart+=strideMinus2;

                    }
                    // Steps the progress bar once each time x passes another multiple of
                    // percentage columns.
                    if (((x/percentage)+1)>percentageIndex)
                    {
                        percentageIndex++;
                        progressBar.Invoke(3, "");
                    }
                }
                #endregion
                // Adds one closing step whenever the column counter is under 20.
                if (percentageIndex < 20)
                {
                    percentageIndex++;
                    progressBar.Invoke(3, "");
                }
            }
        
            // Both buffers are unlocked before ImplementMask runs on the processor. The clone is
            // disposed only after it is unlocked.
            bmp.UnlockBits(bmpData);

            bmpTemp.UnlockBits(bmpDataTemp);
            progressBar.Invoke(2, "");
            objSelectionProcessor.ImplementMask();
            objSelectionProcessor.Dispose();
            bmpTemp.Dispose();
            // Forces a full collection so the freed clone's memory is reclaimed at once.
            System.GC.Collect();
            return true;
        }
        #endregion

        #region MEDIAN
        /// <summary>
        /// Median filter over the neighbours picked by the kernel matrix, with edge pixels repeated
        /// at the borders. If kernel.Recursive is set, it reads from the same buffer it writes, so
        /// pixels already filtered earlier in raster order feed later windows. Otherwise it reads
        /// from an unlocked-then-disposed clone. Always returns true.
        /// </summary>
        public static unsafe bool MedianCustom(Bitmap bmp, CustomKernel kernel, Selection objSelection) 
        {
            SelectionProcessor objSelectionProcessor=new SelectionProcessor(bmp,objSelection);
            Rectangle selectionRectangle=objSelectionProcessor.SelectionRectangle;
            // Starts progress; rows per step below are a twentieth of the height, at least 1.
            progressBar.Invoke(1, 200.ToString()+";"+10.ToString());
            int percentage = Math.Max(1, selectionRectangle.Height/20);
            int percentageIndex = 1;
            int iKernelWidth = kernel.KernelWidth;
            int iKernelHeight = kernel.KernelHeight;
            int[] array = kernel.Matrix;

            int length = iKernelWidth*iKernelHeight;
            int offsetW = kernel.KernelWidth/2;
            int offsetH = kernel.KernelHeight/2;
            int offsetN = kernel.KernelWidth/2;
            int values_count = 0;
            // values_count counts matrix cells greater than zero. It sets how many samples are
            // sorted and which index is the median. A 3x3 matrix of ones gives 9 samples and index
            // 4. The sample buffer below holds 49 values, so at most 49 cells may be selected.
            for (int i=0; i<length; ++i)
            {
                if (array[i] > 0)
                    ++values_count;
            }
            // we have N pixels to add to the pixel array
            uint[] pixel_array = new uint[49] ;
            // index of the pixel value in the sorted pixel array that represents the median
            int pixel_array_median = values_count/2;
	
            // Recursive mode reads through the same bitmap it writes; otherwise a clone is made
            // before bmp is locked.
            Bitmap tempBitmap;
            BitmapData bmDataTarget = null;
            if (kernel.Recursive)
                tempBitmap = bmp;
            else
                tempBitmap = (Bitmap)bmp.Clone();

            // lock images
            BitmapData bmDataSrc = (bmp).LockBits(selectionRectangle, ImageLockMode.ReadWrite, PixelFormat.Format32bppRgb);
            // In 32-bit format each pixel is one uint. The read base defaults to the written
            // buffer, which is what recursive mode uses.
            IntPtr Scan0 = (bmDataSrc).Scan0;
            IntPtr Scan0Target = Scan0;
            // Only the clone needs its own lock, giving a separate read-only source that the
            // writes into bmp never touch.
            if (!kernel.Recursive)
            {
                bmDataTarget = (tempBitmap).LockBits(selectionRectangle, ImageLockMode.ReadWrite, PixelFormat.Format32bppRgb);
                Scan0Target = (bmDataTarget).Scan0;
            }

            int stride=bmDataSrc.Stride;

            int oh=iKernelHeight/2;
            int ow=iKernelWidth/2;

            // Largest valid row and column, used to clamp window positions so border pixels are
            // repeated.
            int maxRow = selectionRectangle.Height-1;
            int maxCol = selectionRectangle.Width-1;

            unsafe
            {
                // p steps through the output one uint per pixel in raster order, while pData stays
                // fixed as the base for reads.
                uint * p = (uint*)(void *)Scan0;

                uint * pData;
                pData = (kernel.Recursive)?p:((uint*)(void *)Scan0Target);
                int iRowStride=0;
                int r,c;

                int y;
                int x;
                for(y=0; y<selectionRectangle.Height; y++)
                {
                    // Top row of the window; with a 3-row kernel, y = 0 gives r = -1, which the
                    // clamp turns into row 0.
                    r = (y - oh);
                    for(x=0; x<selectionRectangle.Width; x++)
                    {
                        c= (x - ow);
                        int i=0;
                        int count=0;
                        int j;
                        int k;
                        int channel;
                        // i advances by one matrix row per kernel row, so array[k+i] is cell (j,
                        // k) in row-major order.
                        for(j=0; j<iKernelHeight; j++, i+=iKernelWidth)
                        {
                            int l=j+r;
                            if(l < 0) 
                            {
                                l=0;
                            }
                            else if(l > maxRow) 
                            {
                                l=maxRow; 
                            }
                            // Converts the clamped row to a uint index as row times the locked
                            // width.
                            iRowStride = l*bmDataSrc.Width;
                            for(k=0; k<iKernelWidth; k++) 
                            {
                                channel=array[k+i];

                                // Only nonzero cells of the matrix sample a neighbour; zero cells
                                // are skipped.
                                if(channel!=0) {
                                    l=k+c;
                                    if(l < 0) 
                                    {
                                        l=0;
                                    }
                                    else if(l > maxCol) 
                                    {
                                        // Clamping the column repeats the edge pixel: at x = 0
                                        // with a 3-wide kernel, column -1 reads column 0 a second
                                        // time.
                                        l=maxCol; 
                                    }
                                    pixel_array[count++]=pData[l + iRowStride];
                                }

                            }
                        }
                        // Sorts whole packed 32-bit pixels rather than separate channels. The
                        // result is one pixel taken from the window, ordered by its upper bytes
                        // first.
                        System.Array.Sort(pixel_array, 0,values_count);
                        // Writes the median sample over the current pixel and advances to the next
                        // one.
                        p[0]=pixel_array[pixel_array_median];
                        p++;
                    }
                    // Steps the progress bar once for every percentage rows completed.
                    if (((y/percentage)+1)>percentageIndex)
                    {
                        percentageIndex++;
                        progressBar.Invoke(3, "");
                    }
                }
            }
            // Adds a final step if the row loop produced fewer than 20.
            if (percentageIndex < 20)
            {
                percentageIndex++;
                progressBar.Invoke(3, "");
            }
            // unlock destination images
            (bmp).UnlockBits(bmDataSrc);
            // In non-recursive mode the clone is unlocked and disposed; in recursive mode
            // tempBitmap is bmp itself and is left alone.
            if (!kernel.Recursive)
            {
                (tempBitmap).UnlockBits(bmDataTarget);
                tempBitmap.Dispose();
            }
            // Ends the progress display, then applies the selection mask before disposing the
            // processor.
            progressBar.Invoke(2, "");
            objSelectionProcessor.ImplementMask();
            objSelectionProcessor.Dispose();
            System.GC.Collect();
            return true;
        }


        /// <summary>
        /// Same gathering, sorting and edge handling as MedianCustom, but the median replaces a
        /// pixel only when it is close to that pixel in every channel. Pixels that differ strongly
        /// from their neighbourhood keep their value.
        /// </summary>
        public static unsafe bool MedianCustomThreshold(Bitmap bmp, CustomKernel kernel, Selection objSelection,int nThreshold) 
        {
            SelectionProcessor objSelectionProcessor=new SelectionProcessor(bmp,objSelection);
            Rectangle selectionRectangle=objSelectionProcessor.SelectionRectangle;
            progressBar.Invoke(1, 200.ToString()+";"+10.ToString());
            // Progress uses a twentieth of the height per step, at least 1.
            int percentage = Math.Max(1, selectionRectangle.Height/20);
            int percentageIndex = 1;
            int iKernelWidth = kernel.KernelWidth;
            int iKernelHeight = kernel.KernelHeight;
            int[] array = kernel.Matrix;

            int length = iKernelWidth*iKernelHeight;
            int offsetW = kernel.KernelWidth/2;
            int offsetH = kernel.KernelHeight/2;
            int offsetN = kernel.KernelWidth/2;
            int values_count = 0;
            // Counts the positive cells that fix the sort length and median index, as in
            // MedianCustom.
            for (int i=0; i<length; ++i)
            {
                if (array[i] > 0)
                    ++values_count;
            }
            // we have N pixels to add to the pixel array
            uint[] pixel_array = new uint[49] ;
            // index of the pixel value in the sorted pixel array that represents the median
            int pixel_array_median = values_count/2;
	
            Bitmap tempBitmap;
            BitmapData bmDataTarget = null;
            // Recursive mode reads and writes one bitmap; otherwise reads come from a clone.
            if (kernel.Recursive)
                tempBitmap = bmp;
            else
                tempBitmap = (Bitmap)bmp.Clone();

            // lock images
            BitmapData bmDataSrc = (bmp).LockBits(selectionRectangle, ImageLockMode.ReadWrite, PixelFormat.Format32bppRgb);
            IntPtr Scan0 = (bmDataSrc).Scan0;
            IntPtr Scan0Target = Scan0;
            if (!kernel.Recursive)
            {
                // The clone is locked in the same 32-bit format so pData indexing matches bmp.
                bmDataTarget = (tempBitmap).LockBits(selectionRectangle, ImageLockMode.ReadWrite, PixelFormat.Format32bppRgb);
                Scan0Target = (bmDataTarget).Scan0;
            }

            int stride=bmDataSrc.Stride;

            int oh=iKernelHeight/2;
            int ow=iKernelWidth/2;

            // Limits used to clamp window rows and columns to the selection.
            int maxRow = selectionRectangle.Height-1;
            int maxCol = selectionRectangle.Width-1;

            unsafe
            {
                uint * p = (uint*)(void *)Scan0;

                uint * pData;
                // Reads come from pData, the clone or bmp itself, while p walks the output.
                pData = (kernel.Recursive)?p:((uint*)(void *)Scan0Target);
                int iRowStride=0;
                int r,c;

                int y;
                int x;
                uint cur;
                uint med;
                for(y=0; y<selectionRectangle.Height; y++)
                {
                    r = (y - oh);
                    for(x=0; x<selectionRectangle.Width; x++)
                    {
                        c= (x - ow);
                        int i=0;
                        int count=0;
                        int j;
                        int k;
                        int channel;
                        for(j=0; j<iKernelHeight; j++, i+=iKernelWidth)
                        {
                            // Clamps the window row to 0..maxRow so top and bottom rows repeat.
                            int l=j+r;
                            if(l < 0) 
                            {
                                l=0;
                            }
                            else if(l > maxRow) 
                            {
                                l=maxRow; 
                            }
                            // Uint index of the start of the clamped row, computed as row times
                            // the locked width.
                            iRowStride = l*bmDataSrc.Width;
                            for(k=0; k<iKernelWidth; k++) 
                            {
                                channel=array[k+i];

                                // Nonzero matrix cells choose the sampled neighbours; each column
                                // is clamped to 0..maxCol.
                                if(channel!=0) {
                                    l=k+c;
                                    if(l < 0) 
                                    {
                                        l=0;
                                    }
                                    else if(l > maxCol) 
                                    {
                                        l=maxCol; 
                                    }
                                    pixel_array[count++]=pData[l + iRowStride];
                                }

                            }
                        }
                        // Sorts the first values_count samples; the median is then read at
                        // values_count/2.
                        System.Array.Sort(pixel_array, 0,values_count);
                        // cur is read from the written buffer before any change to this pixel, so
                        // it is the value under test.
                        cur=p[0];
                        med=pixel_array[pixel_array_median]; 

                        // All three channel differences must be below nThreshold. With nThreshold
                        // 10, differences of 3, 4 and 12 keep the original pixel. With nThreshold
                        // 0 or less no pixel can pass, and the image is unchanged.
                        if(Math.Abs(GetR(cur)-GetR(med))<nThreshold&&Math.Abs(GetG(cur)-GetG(med))<nThreshold&&Math.Abs(GetB(cur)-GetB(med))<nThreshold)
                        {
                            p[0]=pixel_array[pixel_array_median]; 
                        }
                        // Advances to the next output pixel whether or not it was replaced.
                        p++;
                    }
                    // Steps the progress bar once for every percentage rows completed.
                    if (((y/percentage)+1)>percentageIndex)
                    {
                        percentageIndex++;
                        progressBar.Invoke(3, "");
                    }
                }
            }
            // Adds one closing progress step when fewer than 20 were issued.
            if (percentageIndex < 20)
            {
                percentageIndex++;
                progressBar.Invoke(3, "");
            }
            // unlock destination images
            (bmp).UnlockBits(bmDataSrc);
            // The clone exists only in non-recursive mode, so only then is it unlocked and
            // disposed.
            if (!kernel.Recursive)
            {
                (tempBitmap).UnlockBits(bmDataTarget);
                tempBitmap.Dispose();
            }
            // Ends progress and applies the selection mask before disposing the processor, then
            // forces a collection.
            progressBar.Invoke(2, "");
            objSelectionProcessor.ImplementMask();
            objSelectionProcessor.Dispose();
            System.GC.Collect();
            return true;
        }
        #endregion
        #endregion
    }
}
