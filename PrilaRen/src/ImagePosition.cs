/*
 * Shows two images on a gray background, scaled to fit. The back image is centred and the fore
 * image can be dragged with the mouse, and each is drawn with its own alpha. The control also
 * reports how the pair would combine at original pixel size. Once both images are set,
 * Images_DoSize picks one scale factor, lays out both screen rectangles and recreates an
 * off-screen bitmap; DrawContent paints into that bitmap and copies it to the control. Mouse down
 * inside the fore rectangle starts a drag, mouse move repositions it and mouse up ends it. The
 * position properties map the rectangles back to image pixels through the same scale and return -1
 * until both images exist.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.ComponentModel;
using System.Windows.Forms;
namespace PrilaRen
{
    public class ImagePosition : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Blank border in control pixels, kept on every side of the layout area.
        /// </summary>
        private int m_iMargin = 4;
        private int m_mouseX;
        private int m_mouseY;
        System.Drawing.Image m_imageFore = null;
        System.Drawing.Image m_imageBack = null;
        /// <summary>
        /// Screen rectangles in control coordinates; their sizes are the image sizes times m_dK.
        /// </summary>
        private Rectangle m_rectFore;
        private Rectangle m_rectBack;
        /// <summary>
        /// Snapshot of the fore rectangle taken at mouse down, so each move is offset from the drag
        /// start rather than accumulated.
        /// </summary>
        private Rectangle m_rectTmp;
        private bool m_bDragOn = false;
        /// <summary>
        /// Off-screen buffer sized to the client area; it stays null until the first successful
        /// Images_DoSize, and DrawContent does nothing until then.
        /// </summary>
        private System.Drawing.Graphics m_offScreenDC;
        private System.Drawing.Bitmap m_offScreenBmp;

        /// <summary>
        /// Scale in control pixels per image pixel, shared by layout, drawing and the image-pixel
        /// properties.
        /// </summary>
        private double m_dK;
        /// <summary>
        /// Identity colour matrix except entry [3][3], which multiplies alpha; the opacity
        /// properties read and write that entry.
        /// </summary>
        private float[][] matrixItemsFore ={
         new float[] {1,  0,  0,  0, 0},
         new float[] {0,  1,  0,  0, 0},
         new float[] {0,  0,  1,  0, 0},
         new float[] {0,  0,  0, (float)0.65, 0},
         new float[] {0, 0, 0, 0, 1}};
        ColorMatrix colorMatrixFore;
        ImageAttributes imageAttFore;
        private float[][] matrixItemsBack ={
         new float[] {1,  0,  0,  0, 0},
         new float[] {0,  1,  0,  0, 0},
         new float[] {0,  0,  1,  0, 0},
         new float[] {0,  0,  0, (float)0.75, 0},
         new float[] {0, 0, 0, 0, 1}};
        ColorMatrix colorMatrixBack;
        ImageAttributes imageAttBack;

        public ImagePosition()
        {
            //This call is required by the Windows.Forms Designer.
            InitializeComponent();

            // Builds the image attributes before any draw can use them.
            RefreshOpacity();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if ( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }
        #region Controls Factory
        private System.ComponentModel.Container components = null;

        private void InitializeComponent()
        {
            // 
            // ImageOverlap
            // 
            this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(224)), ((System.Byte)(224)), ((System.Byte)(224)));
            this.Name = "ImageOverlap";
            this.Resize += new System.EventHandler(this.ImageOverlap_Resize);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ImageOverlap_MouseUp);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.ImageOverlap_Paint);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.ImageOverlap_MouseMove);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ImageOverlap_MouseDown);

        }
        #endregion
        /// <summary>
        /// Nothing is painted until both images are set, since sizing and drawing need both.
        /// </summary>
        private void ImageOverlap_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            if (this.m_imageBack == null || this.m_imageFore == null)
                return;
            DrawContent();
        }

        private void RefreshOpacity()
        {

        /* Observering how it is make:
         * 1   0   0   0   0
         * 0   1   0   0   0
         * 0   0   1   0   0
         * 0   0   0   o   0
         * 0   0   0   0   1
         * 
         * When :
         * 1 = Red Intensity element
         * 2 = Green Intesity element
         * 3 = Blue Intensity element
         * 4 = Transparence element
         * 5 = Final Multiplier
         * o = Opacity element
        */
            colorMatrixFore = new ColorMatrix(matrixItemsFore);
            // New ColorMatrix and ImageAttributes objects are built from the current arrays, so a
            // changed opacity entry takes effect on the next draw.
            colorMatrixBack = new ColorMatrix(matrixItemsBack);
            imageAttFore = new ImageAttributes();
            imageAttFore.SetColorMatrix(colorMatrixFore, ColorMatrixFlag.Default, ColorAdjustType.Bitmap);
            imageAttBack = new ImageAttributes();
            imageAttBack.SetColorMatrix(colorMatrixBack, ColorMatrixFlag.Default, ColorAdjustType.Bitmap);
        }
        private void ImageOverlap_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (this.m_bDragOn)
            {
                this.Cursor = Cursors.SizeAll;

                // The candidate left edge is the snapshot X plus the mouse delta. If the candidate
                // span overlaps the back span, it is used as is.
                if (m_rectBack.X < m_rectTmp.Right + e.X - m_mouseX && m_rectBack.Right > m_rectTmp.X + e.X - m_mouseX)
                {
                    m_rectFore.X = m_rectTmp.X + (e.X - m_mouseX);
                }
                else if (m_rectBack.X >= m_rectTmp.Right + e.X - m_mouseX)
                {
                    // The candidate lies wholly left of the back image, so the fore image snaps
                    // until its right edge touches the back's left edge. Example: back at
                    // 100..200, fore width 50, candidate 20..70 gives fore.X = 50.
                    m_rectFore.X = m_rectBack.X - m_rectFore.Width;
                }
                else if (m_rectBack.Right <= m_rectTmp.X + e.X - m_mouseX)
                {
                    // The candidate lies wholly right of the back image, so the fore image snaps
                    // to start at the back's right edge.
                    m_rectFore.X = m_rectBack.Right;
                }

                // Same rule for the vertical axis, so the fore rectangle never fully separates
                // from the back rectangle on either axis.
                if (m_rectBack.Y < m_rectTmp.Bottom + e.Y - m_mouseY && m_rectBack.Bottom > m_rectTmp.Y + e.Y - m_mouseY)
                {
                    m_rectFore.Y = m_rectTmp.Y + (e.Y - m_mouseY);
                }
                else if (m_rectBack.Bottom <= m_rectTmp.Y + e.Y - m_mouseY)
                {
                    m_rectFore.Y = m_rectBack.Bottom;
                }
                else if (m_rectBack.Y >= m_rectTmp.Bottom + e.Y - m_mouseY)
                {
                    m_rectFore.Y = m_rectBack.Y - m_rectFore.Height;
                }
                // Redraws straight away instead of invalidating, so the image follows the mouse
                // during the drag.
                DrawContent();
            }
            else
            {
                // Hovering with no drag active keeps the default cursor.
                this.m_bDragOn = false;
                this.Cursor = Cursors.Default;
            }
        }

        private void ImageOverlap_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            this.m_bDragOn = false;
            this.Cursor = Cursors.Default;
        }

        private void ImageOverlap_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {

            if (this.m_imageBack == null || this.m_imageFore == null)
                return;
            // A drag starts only when the click lands inside the fore rectangle; clicks elsewhere
            // are ignored.
            if (m_rectFore.Contains(e.X, e.Y))
            {
                this.m_bDragOn = true;
                this.m_mouseX = e.X;
                this.m_mouseY = e.Y;
                this.m_rectTmp = m_rectFore;
            }

        }

        private void ImageOverlap_Resize(object sender, System.EventArgs e)
        {
            if (this.m_imageBack == null || this.m_imageFore == null)
                return;
            Images_DoSize();
        }

        private void Images_DoSize()
        {
            // A minimised or zero-sized control gives a zero size, which a Bitmap cannot be
            // created with, so layout is skipped.
            if (base.ClientRectangle.Width <= 0 || base.ClientRectangle.Height <= 0)
                return;

            int ClientWidth = base.ClientRectangle.Width - 2 * m_iMargin;
            int ClientHeight = base.ClientRectangle.Height - 2 * m_iMargin;

            // The width must hold the back image plus a fore width on each side, so the fore image
            // can be placed beside it. Example: a 400x300 usable area, fore 100x50 and back
            // 200x100 give 400/400 = 1.0 by width and 300/200 = 1.5 by height; the smaller value,
            // 1.0, is kept.
            this.m_dK = (double)ClientWidth / (2 * m_imageFore.Width + m_imageBack.Width);

            if ((double)ClientHeight / (2 * m_imageFore.Height + m_imageBack.Height) < m_dK)
                m_dK = (double)ClientHeight / (2 * m_imageFore.Height + m_imageBack.Height);

            // Convert.ToInt16 rounds to nearest with ties to even, and it throws OverflowException
            // above 32767.
            m_rectBack.Width = System.Convert.ToInt16(m_dK * m_imageBack.Width);
            m_rectBack.Height = System.Convert.ToInt16(m_dK * m_imageBack.Height);
            // Both rectangles start centred in the margin-inset area. In the example above, back
            // lands at (104,104) and fore at (154,129).
            m_rectBack.X = (ClientWidth - m_rectBack.Width) / 2 + m_iMargin;
            m_rectBack.Y = (ClientHeight - m_rectBack.Height) / 2 + m_iMargin;
            m_rectFore.Width = System.Convert.ToInt16(m_dK * m_imageFore.Width);
            m_rectFore.Height = System.Convert.ToInt16(m_dK * m_imageFore.Height);
            m_rectFore.X = (ClientWidth - m_rectFore.Width) / 2 + m_iMargin;
            m_rectFore.Y = (ClientHeight - m_rectFore.Height) / 2 + m_iMargin;

            // The old buffer and its Graphics are released before making ones that match the new
            // client size.
            if (m_offScreenDC != null)
                m_offScreenDC.Dispose();
            if (m_offScreenBmp != null)
                m_offScreenBmp.Dispose();
            m_offScreenBmp = new Bitmap(
              this.ClientRectangle.Width,
              this.ClientRectangle.Height);
            m_offScreenDC = Graphics.FromImage(m_offScreenBmp);

            DrawContent();
        }

        private void DrawContent()
        {
            if (this.m_offScreenDC == null)
                return;

            Region r = new Region(this.ClientRectangle);
            SolidBrush myBrush = new SolidBrush(this.BackColor);
            // Clears the buffer to the control colour, then draws back and then fore, so the fore
            // image always lies on top.
            this.m_offScreenDC.FillRegion(myBrush, r);

            this.m_offScreenDC.DrawImage(
                this.m_imageBack,
                this.m_rectBack,
                0,
                0,
                this.m_imageBack.Width,
                this.m_imageBack.Height,
                GraphicsUnit.Pixel,
                imageAttBack);

            this.m_offScreenDC.DrawImage(
                this.m_imageFore,
                this.m_rectFore,
                0,
                0,
                this.m_imageFore.Width,
                this.m_imageFore.Height,
                GraphicsUnit.Pixel,
                imageAttFore);

            Rectangle mySourceRectangle = new Rectangle(0, 0, this.Width, this.Height);
            // A Graphics from CreateGraphics copies the buffer straight to the screen, outside the
            // Paint event.
            using (Graphics g = this.CreateGraphics())
            g.DrawImage(
               this.m_offScreenBmp,
               mySourceRectangle,
               mySourceRectangle,
               GraphicsUnit.Pixel);
        }

        #region Public properties
        public int unatied_width
        {
            get
            {
                if (m_imageBack == null || m_imageFore == null)
                    return -1;
                // Width of the union of both rectangles on screen. If it equals one rectangle's
                // width, that image spans the union and its exact pixel width is returned, with no
                // rounding through m_dK.
                if (max(m_rectFore.Right, m_rectBack.Right) - min(m_rectFore.X, m_rectBack.X)
                    == this.m_rectFore.Width)
                    return m_imageFore.Width;
                if (max(m_rectFore.Right, m_rectBack.Right) - min(m_rectFore.X, m_rectBack.X)
                    == this.m_rectBack.Width)
                    return m_imageBack.Width;
                // Otherwise the screen width is divided by the scale, and Convert.ToInt32 rounds
                // ties to even.
                return System.Convert.ToInt32((max(m_rectFore.Right, m_rectBack.Right) - min(m_rectFore.X, m_rectBack.X)) / m_dK);
            }
        }

        public int unatied_height
        {
            get
            {
                if (m_imageBack == null || m_imageFore == null)
                    return -1;
                if (max(m_rectFore.Bottom, m_rectBack.Bottom) - min(m_rectFore.Y, m_rectBack.Y) == this.m_rectFore.Height)
                    return m_imageFore.Height;
                if (max(m_rectFore.Bottom, m_rectBack.Bottom) - min(m_rectFore.Y, m_rectBack.Y) == this.m_rectBack.Height)
                    return m_imageBack.Height;
                return System.Convert.ToInt32((max(m_rectFore.Bottom, m_rectBack.Bottom) - min(m_rectFore.Y, m_rectBack.Y)) / m_dK);
            }
        }

        public int x_fore
        {
            get
            {
                if (m_imageBack == null || m_imageFore == null)
                    return -1;
                int dX = m_rectFore.X;
                // Distance from the union's left edge to the fore image, in image pixels; 0 means
                // the fore image is the leftmost.
                return System.Convert.ToInt32((dX - min(m_rectFore.X, m_rectBack.X)) / m_dK);
            }
        }

        public int y_fore
        {
            get
            {
                if (m_imageBack == null || m_imageFore == null)
                    return -1;
                int dY = m_rectFore.Y;
                return System.Convert.ToInt32((dY - min(m_rectFore.Y, m_rectBack.Y)) / m_dK);
            }
        }

        public int x_back
        {
            get
            {
                if (m_imageBack == null || m_imageFore == null)
                    return -1;
                int dX = m_rectBack.X;
                return System.Convert.ToInt32((dX - min(m_rectFore.X, m_rectBack.X)) / m_dK);
            }
        }

        public int y_back
        {
            get
            {
                if (m_imageBack == null || m_imageFore == null)
                    return -1;
                int dY = m_rectBack.Y;
                return System.Convert.ToInt32((dY - min(m_rectFore.Y, m_rectBack.Y)) / m_dK);
            }
        }

        public float ForeImageOpacity
        {
            get
            {
                return matrixItemsFore[3][3];
            }
            set
            {
                // Values outside 0..1 are ignored, but the attributes are still rebuilt and
                // redrawn when both images exist.
                if (value >= 0.0 && value <= 1.0)
                    this.matrixItemsFore[3][3] = value;
                if (m_imageBack == null || m_imageFore == null)
                    return;
                RefreshOpacity();
                DrawContent();
            }
        }

        public float BackImageOpacity
        {
            get
            {
                return matrixItemsBack[3][3];
            }
            set
            {
                if (value >= 0.0 && value <= 1.0)
                    this.matrixItemsBack[3][3] = value;
                if (m_imageBack == null || m_imageFore == null)
                    return;
                RefreshOpacity();
                DrawContent();
            }
        }

        public Image BackImage
        {
            set
            {
                // A null value leaves the current image in place. Layout runs only when both
                // images are present, so they can be set in either order.
                if (value != null)
                    m_imageBack = value;
                if (m_imageBack == null || m_imageFore == null)
                    return;
                Images_DoSize();
                DrawContent();
            }
        }

        public Image ForeImage
        {
            set
            {
                if (value != null)
                    m_imageFore = value;
                if (m_imageBack == null || m_imageFore == null)
                    return;
                Images_DoSize();
                DrawContent();
            }
        }
        #endregion
        #region private components
        /// <summary>
        /// An empty call returns 999999999.
        /// </summary>
        private int min(params int[] values)
        {
            int MINIMUM = 999999999;
            for (int i = 0; i < values.Length; i++)
            {
                if (values[i] < MINIMUM)
                    MINIMUM = values[i];
            }
            return MINIMUM;
        }
        private int max(params int[] values)
        {
            // The maximum starts at 0, so the result is never negative, and an empty call returns
            // 0.
            int MAXIMUM = 0;
            for (int i = 0; i < values.Length; i++)
            {
                if (values[i] > MAXIMUM)
                    MAXIMUM = values[i];
            }
            return MAXIMUM;
        }
        #endregion
    }
}
