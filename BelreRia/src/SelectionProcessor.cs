using System;
using System.Drawing.Imaging;
using System.Drawing;

namespace BelreRia
{
    unsafe public class SelectionProcessor
    {
        Bitmap bmpImage;
        Bitmap selImage;
        Rectangle rcSelection;
        Selection objSelection;

        /// <summary>
        /// rcSelection is the selection's bounds clipped to the bitmap, or the whole bitmap when
        /// there is no selection. For a freehand selection selImage keeps the untouched pixels of
        /// that area for ImplementMask.
        /// </summary>
        public SelectionProcessor(Bitmap bmp, Selection objSelection)
        {
            bmpImage = bmp;
            this.objSelection = objSelection;
            rcSelection = new Rectangle(0, 0, bmp.Width, bmp.Height);

            if (objSelection == null || !objSelection.HasSelection)
                return;

            if (objSelection.SelType == SelectionType.Free)
            {
                RectangleF rcBounds = objSelection.FreeSelection.GetBounds();
                rcSelection.Intersect(Rectangle.FromLTRB((int)Math.Floor(rcBounds.Left), (int)Math.Floor(rcBounds.Top),
                    (int)Math.Ceiling(rcBounds.Right) + 1, (int)Math.Ceiling(rcBounds.Bottom) + 1));
                selImage = bmp.Clone(rcSelection, PixelFormat.Format24bppRgb);
            }
            else
            {
                rcSelection.Intersect(objSelection.SelectionRect);
                // A selection that holds no pixels, such as a straight drag, changes none: the
                // whole picture is worked on, then ImplementMask puts all of it back.
                if (rcSelection.Width == 0 || rcSelection.Height == 0)
                {
                    rcSelection = new Rectangle(0, 0, bmp.Width, bmp.Height);
                    selImage = bmp.Clone(rcSelection, PixelFormat.Format24bppRgb);
                }
            }
        }

        public void Dispose()
        {
            if (selImage != null)
                selImage.Dispose();
        }

        /// <summary>
        /// Inside rcSelection, every byte whose mask byte is black, meaning outside the freehand
        /// area, is taken from selImage. Bytes under white keep bmpImage's value.
        /// </summary>
        public void ImplementMask()
        {
            // get a pointer to an existing image
            // get pixels from the DUPLICATE selection mask (so our main image is kept in its original size...)

            if (selImage == null)
                return;

            // Builds a fresh full-size mask on every call; all black, so all put back, for a
            // rectangle that holds no pixels.
            Bitmap selectMaskBmp = objSelection.SelType == SelectionType.Free ? objSelection.FreeSelectionMask : new Bitmap(bmpImage.Width, bmpImage.Height);

            // Lock the selected area of the mask
            BitmapData sfData = selectMaskBmp.LockBits(rcSelection,
                                               ImageLockMode.ReadWrite,
                                               PixelFormat.Format24bppRgb);

            // rcSelection must lie inside both the mask and bmpImage, or LockBits throws. selImage
            // is locked from (0,0) because it holds only the selection-sized area.
            IntPtr maskScan0 = sfData.Scan0;

            BitmapData bmData = bmpImage.LockBits(rcSelection,
                                               ImageLockMode.ReadWrite,
                                               PixelFormat.Format24bppRgb);
            int stride = bmData.Stride;
            IntPtr bmScan0 = bmData.Scan0;

            Rectangle rcImageTemp = new Rectangle(0, 0, rcSelection.Width, rcSelection.Height);
            BitmapData dgData = selImage.LockBits(rcImageTemp,
                                               ImageLockMode.ReadWrite,
                                               PixelFormat.Format24bppRgb);
            IntPtr dgScan0 = dgData.Scan0;

            // 24bpp gives 3 bytes per pixel. The mask is tested per byte, and its B, G and R are
            // equal since it holds only black and white.
            byte* pMask = (byte*)(void*)maskScan0;
            byte* pImage = (byte*)(void*)bmScan0;
            byte* pImage2 = (byte*)(void*)dgScan0;

            // Rows are padded to a multiple of 4 bytes. A width of 10 gives 30 bytes per row,
            // stride 32, so 2 bytes are skipped.
            int nOffset = stride - rcSelection.Width*3;
            int nWidth = rcSelection.Width*3;
            int nMaskOffset = sfData.Stride - nWidth;
            int nOffset2 = dgData.Stride - nWidth;

            for (int y = 0; y < rcSelection.Height; ++y)
            {
                for (int x = 0; x < nWidth; ++x)
                {
                    // Filled-path pixels are white (0xFF). 0x00 marks pixels outside the freehand
                    // outline.
                    if (*pMask == 0x00) // match only black pixels
                    {
                        *pImage = *pImage2;
                    }

                    ++pMask;
                    ++pImage;
                    ++pImage2;
                }

                pMask += nMaskOffset;
                pImage += nOffset;
                pImage2 += nOffset2;
            }

            // allow access again!!!
            selectMaskBmp.UnlockBits(sfData);
            selectMaskBmp.Dispose();
            bmpImage.UnlockBits(bmData);

            selImage.UnlockBits(dgData);
        }
        public Rectangle SelectionRectangle
        {
            get { return rcSelection; }
            set { rcSelection = value; }
        }
    }
}
