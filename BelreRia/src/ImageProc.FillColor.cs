/*
 * Recolors a 32bpp ARGB bitmap by growing a region from a seed pixel, converts colours between RGB
 * and a 0–240 HSL scale, and splits packed ARGB values into bytes. Fill sweeps square rings around
 * the seed inside a selection and uses Fill_CheckPixel to decide each pixel. FloodFill recurses
 * through 4-connected neighbours over the whole image via FindRegion. Both lock the bitmap, treat
 * each pixel as one int, and find pixel (x, y) at offset y * Width + x from Scan0. RGBToHSL and
 * HSLToRGB scale their results so one can feed the other.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace BelreRia
{
	/// <summary>
	/// Summary description for ImageProc.
	/// </summary>
    public partial class ImageProc
    {


        #region Fill Functions
        //---------------------------Fill Function-----------------------------

        
        public unsafe static void Fill(Bitmap bmp, Color colorNew, Point point, int nThreshold, Selection objSelection)
        {

            // A seed outside the selection ends the fill before the bitmap is locked or touched.
            if(objSelection!= null && !objSelection.Contains(point))
            {
                return;
            }

            // rcClient keeps the selection's bounding rectangle. Fill_CheckPixel gets it as its
            // rcSelection argument and only fills pixels inside it.
            SelectionProcessor objSelectionProc = new SelectionProcessor(bmp, objSelection);
            Rectangle rcSelection = objSelectionProc.SelectionRectangle;

            Rectangle rcClient = rcSelection;
           
            // nMaxSize is the largest distance from the seed to any edge of the selection, so
            // rings up to that radius reach every part of it. Example: seed (10, 4), rectangle
            // Left 0, Top 0, Right 50, Bottom 20 gives distances 4, 16, 10 and 40, so nMaxSize is
            // 40.
            int nMaxSize = Math.Abs(point.Y - rcSelection.Top);
            if (Math.Abs(point.Y - rcSelection.Bottom) > nMaxSize)
                nMaxSize = Math.Abs(point.Y - rcSelection.Bottom);
            if (Math.Abs(point.X - rcSelection.Left) > nMaxSize)
                nMaxSize = Math.Abs(point.X - rcSelection.Left);
            if (Math.Abs(point.X - rcSelection.Right) > nMaxSize)
                nMaxSize = Math.Abs(point.X - rcSelection.Right);


            // rcSelection is reused as the whole-image rectangle. From here on, its Width is the
            // row length used to step pointers between rows, and each row is assumed to hold
            // exactly Width ints.
            rcSelection = new Rectangle(0, 0, bmp.Width, bmp.Height);
            BitmapData bmpData = bmp.LockBits(rcSelection, System.Drawing.Imaging.ImageLockMode.ReadWrite, 
                                                            PixelFormat.Format32bppArgb );

            IntPtr pbase = bmpData.Scan0;
            Size szImage = new Size(bmp.Width, bmp.Height);

            int* pLeft;
            int* pRight;   
            int* pBottom;
            int* pTop; 
            int* p = (int*)pbase;
            int* pStart = p;

            // Runs on the whole locked image before the seed colour is read below.
            ReplaceColor(ref pStart, colorNew, rcSelection);
                       
            int nRowWidth = szImage.Width;
            // Both branches give the same offset, Y * Width + X. For Y = 0 that is just X.
            if (point.Y != 0)
            {
                p += point.Y * szImage.Width + point.X;
            }
            else
            {
                p += point.X;
            }

            // The seed's original colour is the reference for every threshold test. The seed is
            // painted before the rings because Fill_CheckPixel only fills a pixel that already has
            // a 4-neighbour in the new colour, and ring 1 grows from the seed.
            Color colorOldPos = Color.FromArgb(*p);
            *p = colorNew.ToArgb();


            // Outward pass. Ring i is the square border at distance i from the seed. The pass
            // keeps going only while the previous ring filled at least one pixel and i has not
            // passed nMaxSize.
            bool bHasNeighbour = true;
            int i = 0;
            for (i = 1; (i <= nMaxSize) && (bHasNeighbour != false); i++)
            {
                bHasNeighbour = false;

                // First sweep of ring i goes clockwise. pLeft starts at the top-left corner and
                // runs right along the top edge. pRight starts top-right and runs down. pBottom
                // starts bottom-right and runs left. pTop starts bottom-left and runs up.
                pLeft = p - (rcSelection.Width * i) - i;
                pRight = p - (rcSelection.Width * i) + i;
                pBottom = p + (rcSelection.Width * i) + i;
                pTop = p + (rcSelection.Width * i) - i;


                // The Point copies track the same four positions as the pointers. The bounds tests
                // use them, so a pointer is only dereferenced when its coordinate lies inside the
                // image.
                Point ptLeft = new Point(point.X - i, point.Y - i);
                Point ptRight = new Point(point.X + i, point.Y - i);
                Point ptBottom = new Point(point.X + i, point.Y + i);
                Point ptTop = new Point(point.X - i, point.Y + i);

                // Each walker covers 2i+1 pixels, so every corner of the ring is visited by two
                // walkers.
                for (int j = 0; j < ((2 * i) + 1); j++)
                {
                    if ((ptLeft.Y >= 0) && (ptLeft.X >=0) && (ptLeft.Y < szImage.Height) && ( ptLeft.X < szImage.Width ) )
                    {
                        bHasNeighbour |= Fill_CheckPixel(ref pLeft, colorOldPos, colorNew, nThreshold, ptLeft, szImage, rcClient, false );
                    }

                    if ((ptRight.Y >= 0) && (ptRight.X >=0) && (ptRight.Y < szImage.Height) && ( ptRight.X < szImage.Width ) )
                    {
                        bHasNeighbour |= Fill_CheckPixel(ref pRight, colorOldPos, colorNew, nThreshold, ptRight, szImage, rcClient, false );
                    }

                    if ((ptBottom.Y >= 0) && (ptBottom.X >=0) && (ptBottom.Y < szImage.Height) && ( ptBottom.X < szImage.Width ) )
                    {
                        bHasNeighbour |= Fill_CheckPixel(ref pBottom, colorOldPos, colorNew, nThreshold, ptBottom, szImage, rcClient, false);
                    }

                    if ((ptTop.Y >= 0) && (ptTop.X >=0) && (ptTop.Y < szImage.Height) && ( ptTop.X < szImage.Width ) )
                    {
                        bHasNeighbour |= Fill_CheckPixel(ref pTop, colorOldPos, colorNew, nThreshold, ptTop, szImage, rcClient, false );
                    }

                    // These steps keep each pointer in step with its Point: ±1 moves along a row,
                    // ±nRowWidth moves one row down or up.
                    pLeft++;
                    pRight += nRowWidth;
                    pBottom--;
                    pTop -= nRowWidth;

                    ptLeft.X += 1;
                    ptRight.Y += 1;
                    ptBottom.X -= 1;
                    ptTop.Y -= 1;
                }

                // Second sweep of the same ring goes counter-clockwise from the opposite corners.
                // A pixel is filled only next to an already-filled pixel, so a single direction
                // would let the fill spread along an edge only the way it was walked.
                pLeft = p - (rcSelection.Width * i) + i;
                pRight = p + (rcSelection.Width * i) + i;
                pBottom = p + (rcSelection.Width * i) - i;
                pTop = p - (rcSelection.Width * i) - i;

                ptLeft = new Point(point.X + i, point.Y - i);
                ptRight = new Point(point.X + i, point.Y + i);
                ptBottom = new Point(point.X - i, point.Y + i);
                ptTop = new Point(point.X - i, point.Y - i);

                for (int j = 0; j < ((2 * i) + 1); j++)
                {
                    if ((ptLeft.Y >= 0) && (ptLeft.X >=0) && (ptLeft.Y < szImage.Height) && ( ptLeft.X < szImage.Width ) )
                    {
                        bHasNeighbour |= Fill_CheckPixel(ref pLeft, colorOldPos, colorNew, nThreshold, ptLeft, szImage, rcClient, false );
                    }

                    if ((ptRight.Y >= 0) && (ptRight.X >=0) && (ptRight.Y < szImage.Height) && ( ptRight.X < szImage.Width ) )
                    {
                        bHasNeighbour |= Fill_CheckPixel(ref pRight, colorOldPos, colorNew, nThreshold, ptRight, szImage, rcClient, false );
                    }

                    if ((ptBottom.Y >= 0) && (ptBottom.X >=0) && (ptBottom.Y < szImage.Height) && ( ptBottom.X < szImage.Width ) )
                    {
                        bHasNeighbour |= Fill_CheckPixel(ref pBottom, colorOldPos, colorNew, nThreshold, ptBottom, szImage, rcClient, false);
                    }

                    if ((ptTop.Y >= 0) && (ptTop.X >=0) && (ptTop.Y < szImage.Height) && ( ptTop.X < szImage.Width ) )
                    {
                        bHasNeighbour |= Fill_CheckPixel(ref pTop, colorOldPos, colorNew, nThreshold, ptTop, szImage, rcClient, false );
                    }

                    pLeft--;
                    pRight -= nRowWidth;
                    pBottom++;
                    pTop += nRowWidth;

                    ptLeft.X -= 1;
                    ptRight.Y -= 1;
                    ptBottom.X += 1;
                    ptTop.Y += 1;
                }



            }

            bHasNeighbour = true;
            // After the outward loop, i is one past the last ring processed. Subtracting 2 starts
            // the inward pass one ring inside it. Example: if ring 3 fills nothing, i ends at 4
            // and the inward pass starts at ring 2. If ring nMaxSize is the last, i ends at
            // nMaxSize+1 and becomes nMaxSize-1.
            i -= 2;
            // Inward pass, from ring i down to ring 1, using the same two sweeps. It lets colour
            // reached on outer rings flow back into inner rings that the outward pass missed. It
            // stops early when a ring yields no qualifying pixel.
            for (; (i > 0) && (bHasNeighbour != false); i--)
            {
                bHasNeighbour = false;

                pLeft = p - (rcSelection.Width * i) - i;
                pRight = p - (rcSelection.Width * i) + i;
                pBottom = p + (rcSelection.Width * i) + i;
                pTop = p + (rcSelection.Width * i) - i;

                Point ptLeft = new Point(point.X - i, point.Y - i);
                Point ptRight = new Point(point.X + i, point.Y - i);
                Point ptBottom = new Point(point.X + i, point.Y + i);
                Point ptTop = new Point(point.X - i, point.Y + i);

                for (int j = 0; j < ((2 * i) + 1); j++)
                {
                    if ((ptLeft.Y >= 0) && (ptLeft.X >= 0) && (ptLeft.Y < szImage.Height) && (ptLeft.X < szImage.Width))
                    {
                        // With the reverse flag set, pixels already in the new colour also count.
                        // A ring made of filled pixels therefore keeps the inward loop running.
                        bHasNeighbour |= Fill_CheckPixel(ref pLeft, colorOldPos, colorNew, nThreshold, ptLeft, szImage, rcClient, true );
                    }

                    if ((ptRight.Y >= 0) && (ptRight.X >= 0) && (ptRight.Y < szImage.Height) && (ptRight.X < szImage.Width))
                    {
                        bHasNeighbour |= Fill_CheckPixel(ref pRight, colorOldPos, colorNew, nThreshold, ptRight, szImage, rcClient, true );
                    }

                    if ((ptBottom.Y >= 0) && (ptBottom.X >= 0) && (ptBottom.Y < szImage.Height) && (ptBottom.X < szImage.Width))
                    {
                        bHasNeighbour |= Fill_CheckPixel(ref pBottom, colorOldPos, colorNew, nThreshold, ptBottom, szImage, rcClient, true);
                    }

                    if ((ptTop.Y >= 0) && (ptTop.X >= 0) && (ptTop.Y < szImage.Height) && (ptTop.X < szImage.Width))
                    {
                        bHasNeighbour |= Fill_CheckPixel(ref pTop, colorOldPos, colorNew, nThreshold, ptTop, szImage, rcClient, true );
                    }

                    pLeft++;
                    pRight += nRowWidth;
                    pBottom--;
                    pTop -= nRowWidth;

                    ptLeft.X += 1;
                    ptRight.Y += 1;
                    ptBottom.X -= 1;
                    ptTop.Y -= 1;
                }

                pLeft = p - (rcSelection.Width * i) + i;
                pRight = p + (rcSelection.Width * i) + i;
                pBottom = p + (rcSelection.Width * i) - i;
                pTop = p - (rcSelection.Width * i) - i;

                ptLeft = new Point(point.X + i, point.Y - i);
                ptRight = new Point(point.X + i, point.Y + i);
                ptBottom = new Point(point.X - i, point.Y + i);
                ptTop = new Point(point.X - i, point.Y - i);

                for (int j = 0; j < ((2 * i) + 1); j++)
                {
                    if ((ptLeft.Y >= 0) && (ptLeft.X >=0) && (ptLeft.Y < szImage.Height) && ( ptLeft.X < szImage.Width ) )
                    {
                        bHasNeighbour |= Fill_CheckPixel(ref pLeft, colorOldPos, colorNew, nThreshold, ptLeft, szImage, rcClient, true );
                    }

                    if ((ptRight.Y >= 0) && (ptRight.X >=0) && (ptRight.Y < szImage.Height) && ( ptRight.X < szImage.Width ) )
                    {
                        bHasNeighbour |= Fill_CheckPixel(ref pRight, colorOldPos, colorNew, nThreshold, ptRight, szImage, rcClient, true );
                    }

                    if ((ptBottom.Y >= 0) && (ptBottom.X >=0) && (ptBottom.Y < szImage.Height) && ( ptBottom.X < szImage.Width ) )
                    {
                        bHasNeighbour |= Fill_CheckPixel(ref pBottom, colorOldPos, colorNew, nThreshold, ptBottom, szImage, rcClient, true);
                    }

                    if ((ptTop.Y >= 0) && (ptTop.X >=0) && (ptTop.Y < szImage.Height) && ( ptTop.X < szImage.Width ) )
                    {
                        bHasNeighbour |= Fill_CheckPixel(ref pTop, colorOldPos, colorNew, nThreshold, ptTop, szImage, rcClient, true);
                    }

                    pLeft--;
                    pRight -= nRowWidth;
                    pBottom++;
                    pTop += nRowWidth;

                    ptLeft.X -= 1;
                    ptRight.Y -= 1;
                    ptBottom.X += 1;
                    ptTop.Y += 1;
                }
            }


            // The pixel buffer is unlocked before the selection processor is used again.
            bmp.UnlockBits(bmpData);

            // Runs on the filled bitmap, after which the processor is disposed.
            objSelectionProc.ImplementMask();
            objSelectionProc.Dispose();
        }


        /// <summary>
        /// Fills the pixel at p and returns true only if two tests pass. The colour test requires
        /// each of R, G and B to be within nThreshold of colorOldPos, and alpha is ignored. The
        /// position test requires the point to lie inside rcSelection with a 4-neighbour already
        /// equal to colorNew. Example: seed red 100 and threshold 10 accept red 108 (diff 8) but
        /// reject 115 (diff 15).
        /// </summary>
        public unsafe static bool Fill_CheckPixel(ref int* p, Color colorOldPos, Color colorNew, int nThreshold, 
                                                    Point point, Size szImage, Rectangle rcSelection, bool bReverce)
        {

            int* pos = p;
            Color colorPoint = Color.FromArgb(*p);
            int nR = Math.Abs(colorPoint.R - colorOldPos.R);
            int nG = Math.Abs(colorPoint.G - colorOldPos.G);
            int nB = Math.Abs(colorPoint.B - colorOldPos.B);

            int nNewColor = colorNew.ToArgb();

            bool bCheck = false;
            // Forward mode skips pixels already in the new colour. Reverse mode also accepts an
            // exact new-colour pixel even if it is outside the threshold, so filled rings count as
            // progress.
            if (bReverce)
                bCheck = ((nR <= nThreshold) && (nG <= nThreshold) && (nB <= nThreshold)) || (*p == nNewColor) ;
            else
                bCheck = ((nR <= nThreshold) && (nG <= nThreshold) && (nB <= nThreshold)) && (colorPoint.ToArgb() != colorNew.ToArgb());
            
            bool bSelect = false;
            // Neighbour reads are guarded by the rectangle edges, not the image edges, so a pixel
            // on the rectangle border never looks at a neighbour outside it. The comparison is on
            // the full ARGB int, so alpha must match too.
            if ((point.X >= rcSelection.Left) && (point.X < rcSelection.Right) && (point.Y >= rcSelection.Top) && (point.Y < rcSelection.Bottom))
            {

                pos = p + szImage.Width;
                if (point.Y < (rcSelection.Bottom - 1))
                {
                    bSelect |= (nNewColor == *pos);
                }

                pos = p - szImage.Width;
                if (point.Y > rcSelection.Top)
                {
                    bSelect |= (nNewColor == *pos);
                }

                pos = p + 1;
                if (point.X < (rcSelection.Right - 1))
                {
                    bSelect |= (nNewColor == *pos);
                }

                pos = p - 1;
                if (point.X > rcSelection.Left)
                {
                    bSelect |= (nNewColor == *pos);
                }


            }
            
            // Only here is the pixel written. Writing it immediately lets later pixels in the same
            // sweep grow from it.
            if ((bCheck) && (bSelect))
            {
                *p = colorNew.ToArgb();
                return true;
            }
          
            return false;
        }

        /// <summary>
        /// Fills, across the whole image, the 4-connected region of pixels within nThreshold of the
        /// seed's colour. It ignores any selection.
        /// </summary>
        public unsafe static void FloodFill(Bitmap bmp, Color colorNew, Point point, int nThreshold)
        {
            Rectangle rcSelection = new Rectangle(0, 0, bmp.Width, bmp.Height);
            BitmapData bmpData = bmp.LockBits(rcSelection, System.Drawing.Imaging.ImageLockMode.ReadWrite, 
                                                            PixelFormat.Format32bppArgb );


            IntPtr pbase = bmpData.Scan0;
            int* p = (int*)pbase.ToPointer();

            if (point.Y != 0)
            {
                p += point.Y * rcSelection.Width + point.X;
            }
            else
            {
                p += point.X;
            }


            Size szImage = new Size(rcSelection.Width, rcSelection.Height);
            // The seed is not painted here. It is filled only when a matching neighbour's
            // recursion reaches back to it, so a seed with no matching neighbour stays unchanged.
            Color colorOldPos = Color.FromArgb(*p);

            FindRegion(ref p, colorOldPos, colorNew, nThreshold, point, szImage);

            
            bmp.UnlockBits(bmpData);
        }





        /// <summary>
        /// Recursive 4-neighbour fill that checks up, right, down and left in that order. Each
        /// matching neighbour is painted before the recursion into it. A painted pixel then fails
        /// the not-new-colour test, which is what stops a pixel from being entered twice. If
        /// colorNew equals the seed colour exactly, nothing matches and nothing changes.
        /// </summary>
        private unsafe static void FindRegion(ref int* p, Color colorOldPos, Color colorNew, int nThreshold, Point point, Size szImage)
        {

            int* pos = p;
            Color colorPoint = colorOldPos;


            if ((point.Y - 1) >= 0)
            {
                pos -= szImage.Width;
                colorPoint = Color.FromArgb(*pos);
                int nR = Math.Abs(colorPoint.R - colorOldPos.R);
                int nG = Math.Abs(colorPoint.G - colorOldPos.G);
                int nB = Math.Abs(colorPoint.B - colorOldPos.B);
                // Channel differences use the original seed colour, not the current pixel, so the
                // tolerance never drifts as the region grows.
                if ((nR <= nThreshold) && (nG <= nThreshold) && (nB <= nThreshold) && (colorPoint.ToArgb() != colorNew.ToArgb()))
                {
                    *pos = colorNew.ToArgb();
                    Point ptNew = point;
                    --ptNew.Y;
                    FindRegion(ref pos, colorOldPos, colorNew, nThreshold, ptNew, szImage);
                }
            }


            // pos is reset to the current pixel before each direction because the previous branch
            // may have moved it.
            pos = p;
            if ((point.X + 1) < szImage.Width)
            {
                pos++;
                colorPoint = Color.FromArgb(*pos);
                int nR = Math.Abs(colorPoint.R - colorOldPos.R);
                int nG = Math.Abs(colorPoint.G - colorOldPos.G);
                int nB = Math.Abs(colorPoint.B - colorOldPos.B);
                if ((nR <= nThreshold) && (nG <= nThreshold) && (nB <= nThreshold) && (colorPoint.ToArgb() != colorNew.ToArgb()))
                {
                    *pos = colorNew.ToArgb();
                    Point ptNew = point;
                    ++ptNew.X;
                    FindRegion(ref pos, colorOldPos, colorNew, nThreshold, ptNew, szImage);
                }
                else
                {
                    pos = p;
                }
            }


            pos = p;
            if ((point.Y + 1) < szImage.Height)
            {
                pos += szImage.Width;
                colorPoint = Color.FromArgb(*pos);
                int nR = Math.Abs(colorPoint.R - colorOldPos.R);
                int nG = Math.Abs(colorPoint.G - colorOldPos.G);
                int nB = Math.Abs(colorPoint.B - colorOldPos.B);
                if ((nR <= nThreshold) && (nG <= nThreshold) && (nB <= nThreshold) && (colorPoint.ToArgb() != colorNew.ToArgb()))
                {
                    *pos = colorNew.ToArgb();
                    Point ptNew = point;
                    ++ptNew.Y;
                    FindRegion(ref pos, colorOldPos, colorNew, nThreshold, ptNew, szImage);
                }

            }

            pos = p;
            if ((point.X - 1) >= 0)
            {
                pos--;
                colorPoint = Color.FromArgb(*pos);
                int nR = Math.Abs(colorPoint.R - colorOldPos.R);
                int nG = Math.Abs(colorPoint.G - colorOldPos.G);
                int nB = Math.Abs(colorPoint.B - colorOldPos.B);
                if ((nR <= nThreshold) && (nG <= nThreshold) && (nB <= nThreshold) && (colorPoint.ToArgb() != colorNew.ToArgb()))
                {
                    *pos = colorNew.ToArgb();
                    Point ptNew = point;
                    --ptNew.X;
                    FindRegion(ref pos, colorOldPos, colorNew, nThreshold, ptNew, szImage);
                }
            }
        }









        #endregion



        #region HSL To RGB Coversion

        //------------------hsl To RGB Convertsion------------------
        public static void RGBToHSL(int r, int g, int b, ref float h, ref float s, ref float l)
        {


            // Channels are scaled to 0–1. Example: pure red (255, 0, 0) gives v = 1, m = 0, l =
            // 0.5, s = 1 / (2 - 1) = 1 and hue 0, so the output is h 0, s 240, l 120.
            float R = r / 255.0f;
            float G = g / 255.0f;
            float B = b / 255.0f;
            float v, m, vm;
            v = Math.Max(R, Math.Max(G, B));
            m = Math.Min(R, Math.Min(G, B));
            l = (v + m) / 2f;


            // Grey (max equals min) has no hue. Saturation is 0 and hue is set to 240, which
            // becomes about 160 after the final scaling.
            if (v == m)
            {
                s = 0;
                h = 240;
            }
            else
            {
                vm = v - m;
                if (l < 0.5)
                {
                    s = vm / (v + m);
                }
                else
                {
                    s = vm / (2 - (v + m));
                }


                // Hue sector is chosen by the largest channel: red gives -1 to 1, green gives 1 to
                // 3, blue gives 3 to 5. These become degrees after multiplying by 60. Negative
                // results (red with B > G) wrap by adding 360.
                if (R == v)
                {
                    h = (G - B) / vm;
                }
                else if (G == v)
                {
                    h = 2.0f + (B - R) / vm;
                }
                else if (B == v)
                {
                    h = 4.0f + (R - G) / vm;
                }

                h = h * 60;

                if (h < 0)
                {
                    h = h + 360;
                }
            }

            // Luminance and saturation are put on a 0–240 scale. Multiplying hue by 0.6666 maps
            // 0–360 degrees to about 0–240.
            l = l * 240;
            s = s * 240;
            h = h * 0.6666f;
        }
        /// <summary>
        /// Converts a color from HSL color space to RGB.
        /// </summary>
        /// <param name="r">Caller passes reference to the variable to be set.</param>
        /// <param name="g">Caller passes reference to the variable to be set.</param>
        /// <param name="b">Caller passes reference to the variable to be set.</param>

        public static void HSLToRGB(float h, float s, float l, ref float r, ref float g, ref float b)
        {
            // Undoes RGBToHSL's scaling. Hue goes back to degrees (× 1.5), and saturation and
            // luminance go back to 0–1.
            h = h * (240.0f / 160.0f);

            s = s / 240.0f;
            l = l / 240.0f;

            r = r / 255.0f;
            g = g / 255.0f;
            b = b / 255.0f;




            float n1, n2;
            // n2 is the upper bound of the channel values and n1 = 2l − n2 is the lower bound.
            // Example: l 0.5 and s 1 give n2 = 1 and n1 = 0.
            if (l <= .5f)
            {
                n2 = l * (1f + s);
            }
            else
            {
                n2 = l + s - l * s;
            }


            // if saturation is 0 the color is a shade of gray
            // so set all values to luminance
            n1 = 2.0f * l - n2;
            if (s == 0)
            {
                r = g = b = l;
            }
            else
            {
                // Red and blue sample the hue curve 120 degrees on either side of green. Example:
                // h 0 gives red from 120 (n2 = 1), green from 0 (n1 = 0) and blue from -120,
                // wrapped to 240 (n1 = 0). The result is (255, 0, 0), inverting the RGBToHSL
                // example.
                r = getRGBValue(n1, n2, h + 120);
                g = getRGBValue(n1, n2, h);
                b = getRGBValue(n1, n2, h - 120);
            }


            r = r * 255f;
            g = g * 255f;
            b = b * 255f;
        }

        /// <summary>
        /// Returns one channel in 0–1 for a hue in degrees. The curve ramps from n1 up to n2 over
        /// 0–60, holds n2 over 60–180, ramps back to n1 over 180–240, and stays at n1 up to 360.
        /// </summary>
        static float getRGBValue(float n1, float n2, float hue)
        {

            // Callers pass h ± 120 with h in 0–360, so the hue lies between -120 and 480 and one
            // wrap is enough. Exactly 360 is not wrapped but returns n1, the same as hue 0.
            if (hue > 360f)
            {
                hue -= 360f;
            }
            else if (hue < 0)
            {
                hue += 360f;
            }

            if (hue < 60)
            {
                return n1 + (n2 - n1) * hue / 60f;
            }
            else if (hue < 180)
            {
                return n2;
            }
            else if (hue < 240)
            {
                return n1 + (n2 - n1) * (240f - hue) / 60.0f;
            }

            return n1;
        }



        #endregion

        public delegate void Progress(int nMode, string strParams);



        #region Image Handler


        //--------------------Image Handling----------------------//

        /// <summary>
        /// Get color of the pixel from the screen.
        /// This is really slow, use it for obtaining the color of a single pixel.
        /// </summary>
        public static Color ColorFromPoint(System.Drawing.Graphics g, int x, int y)
        {
            // The device context must be released before the Graphics object is used again, so it
            // is held only for the single pixel read. x and y are in the device context's
            // coordinates.
            IntPtr hdc = g.GetHdc();
            uint c = Win32Api.GetPixel(hdc, x, y);
            byte R = Win32Api.GetRValue(c);
            byte G = Win32Api.GetGValue(c);
            byte B = Win32Api.GetBValue(c);
            g.ReleaseHdc(hdc);
            // The three-argument FromArgb gives a fully opaque colour, because the pixel read
            // carries no alpha.
            return Color.FromArgb(R, G, B);
        }

        /// <summary>
        /// Gets the components of an ARGB value.
        /// </summary>

        public static byte GetR(uint ARGB) { return LoByte(HiWord(ARGB)); }
        /// <summary>
        /// Packed layout is 0xAARRGGBB. Alpha is the high byte of the high word, red the low byte
        /// of the high word, green the high byte of the low word, and blue the low byte of the low
        /// word. Example: 0x80FF4020 gives A 0x80, R 0xFF, G 0x40, B 0x20.
        /// </summary>
        public static byte GetG(uint ARGB) { return HiByte(LoWord(ARGB)); }
        public static byte GetB(uint ARGB) { return LoByte(LoWord(ARGB)); }
        public static byte GetA(uint ARGB) { return HiByte(HiWord(ARGB)); }

        /// <summary>
        /// A word of 0x8000 or more becomes a negative short. LoByte and HiByte still return the
        /// right byte because they mask with 0xff after shifting.
        /// </summary>
        public static short LoWord(uint n) { return (short)(n & 0xffff); }
        public static short HiWord(uint n) { return (short)((n >> 16) & 0xffff); }
        public static byte LoByte(short n) { return (byte)(n & 0xff); }
        public static byte HiByte(short n) { return (byte)((n >> 8) & 0xff); }





        #endregion
    }





}
