using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using System.ComponentModel;

namespace PrilaRen
{
	public partial class PseudoColorCtl : System.Windows.Forms.UserControl
	{
		private System.ComponentModel.Container components = null;
		private Color histogramColor = Color.FromArgb(64, 0, 0, 0);
		private Color barColor = Color.White;

		public delegate void LevelPointChangedEventHandler(Object sender, System.EventArgs e);
		public event LevelPointChangedEventHandler LevelPointChanged;

		public delegate void LevelPointChangingEventHandler(Object sender, System.EventArgs e);
		public event LevelPointChangingEventHandler LevelPointChanging;

		private bool bShowGradientBar = true;
		private bool bShowHistogram = false;
		private int nBarHeight = 14;

		/// <summary>
		/// One entry per input level. X is the level and Y is the output row counted down from the
		/// top of the plot, so ResultLevels turns Y into 255 - Y.
		/// </summary>
		private Point[] arResultPoints;
		/// <summary>
		/// Both bitmaps are created at the control size, so this offset is (0, 0) as constructed.
		/// </summary>
		private Point pntResultOffset;

		/// <summary>
		/// the point index in the active array of points
		/// </summary>
		private int nCurPont = -1;

		/// <summary>
		/// an array to hold the values of the histogram
		/// </summary>
		private int[] arHistogram;

		/// <summary>
		/// hold the points of the histogram
		/// </summary>
		private SortedList slHistogram;

		/// <summary>
		/// holds the points of the curve
		/// </summary>
		private Point[] arCurvePoints;

		/// <summary>
		/// holds the max value of the histogram
		/// </summary>
		private int nMax = 0;
		
		/// <summary>
		/// holds the min value of the histogram
		/// </summary>
		private int nMin = 0;

		/// <summary>
		/// holds the nr of pixels of the histogram
		/// </summary>
		private long lPixels = 0;

		/// <summary>
		/// offscreen bitmap for drawing
		/// </summary>
		private Bitmap offScreenBmp;
		private Bitmap testBmp;
		private Graphics offScreenDC; 
		private Graphics testDC; 

		/// <summary>
		/// the image of the histogram
		/// </summary>
		private Bitmap histoBmp;
		private Graphics histoDC;

        /// <summary>
        /// the image of the palette
        /// </summary>
        private Bitmap paletteBmp;

		/// <summary>
		/// the point where the mouse press event occured
		/// </summary>
		private Point currentPoint;

		/// <summary>
		/// the nr. of points for a histogram
		/// </summary>
		private int nPointDistance = 1;

		/// <summary>
		/// nr of points for creating a curve
		/// </summary>
		private int nCurveDistance = 16;

		/// <summary>
		/// the max numbar of points from a histogram
		/// </summary>
		private int nMaxPonts = 30;

		/// <summary>
		/// holds the current status of a selected point
		/// </summary>
		public enum WorkMode 
		{
			Select = 0,
			New,
			Drag,
			None
		};

		/// <summary>
		/// the current mode of mause actions
		/// </summary>
		private int nWorkMode = (int)WorkMode.None;

		private int nStartX;
		private int nStartY;

		/// <summary>
		/// closest histogram point to the mouse cursor
		/// </summary>
		private int nNearestPont = -1;

		public PseudoColorCtl()
		{
			// 256 levels plus one border pixel on each side, plus room for the bar; with
			// nBarHeight 14 this gives 272.
			this.Width = 258 + (nBarHeight);
			this.Height  = 258 + (nBarHeight);

			// prepare off screen bitmaps
			offScreenBmp = new Bitmap(Width, Height);
			offScreenDC  = Graphics.FromImage(offScreenBmp);

			testBmp = new Bitmap(Width, Height);
			testDC  = Graphics.FromImage(testBmp);

			arResultPoints = new Point[256];

			pntResultOffset.X = (testBmp.Width - offScreenBmp.Width) / 2;
			pntResultOffset.Y = (testBmp.Height - offScreenBmp.Height) / 2;

			// must start by a selected point
			nStartX = nBarHeight + 1;
			nStartY = 1;

			// init histogram list
			slHistogram = new SortedList(nMaxPonts);
			// Keys are X offsets from nStartX and Y grows downward, so level 0 maps to the bottom
			// row.
			Point ptMin = new Point(nStartX, nStartY + 255);
			slHistogram.Add(0, ptMin);

			// This key-255 entry stays last. It is never drawn as a handle; the entry before it is
			// treated as the visible last point.
			Point ptMax = new Point(nStartX + 255, nStartY);
			slHistogram.Add(255, ptMax);

			// PrepareResultPoints copies every list entry here.
			arCurvePoints = new Point[255];
			
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.Name = "PseudoColorCtl";
			this.Size = new System.Drawing.Size(258, 112);
			this.Resize += new System.EventHandler(this.HistogramCurveCtl_Resize);
			this.Load += new System.EventHandler(this.HistogramCtl_Load);
			this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.HistogramCtl_MouseUp);
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.HistogramCtl_Paint);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.HistogramCurveCtl_KeyDown);
			this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.HistogramCtl_MouseMove);
			this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.HistogramCtl_MouseDown);

		}
		#endregion

		public virtual void OnLevelPointChanging(System.EventArgs e) 
		{
			if (LevelPointChanging != null) 
			{
				LevelPointChanging(this, e);
			}
		}

		public virtual void OnLevelPointChanged(System.EventArgs e) 
		{
			if (LevelPointChanged != null) 
			{
				LevelPointChanged(this, e);
			}
		}

		private void HistogramCtl_Load(object sender, System.EventArgs e)
		{
			// Keeps the control at its fixed plot size, whatever size the designer sets.
			this.Width = 258 + (nBarHeight);
			this.Height  = 258 + (nBarHeight);
			this.Size = new Size(Width, Height);

			Refresh();
		}

		private void HistogramCtl_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			// initialize the graphics object for painting
			System.Drawing.Graphics gfx = e.Graphics;
			Refresh(gfx);
		}

		/// <summary>
		/// Everything is drawn into offScreenBmp and copied to the target in one call. A null
		/// target draws straight to the control.
		/// </summary>
		private void Refresh(Graphics g)
		{
			// a brush for filling with the background color
			SolidBrush  bkgBrush = new SolidBrush(BackColor);
			SolidBrush  blackBrush = new SolidBrush(Color.Black);

			// clear the image with the background color
			offScreenDC.FillRectangle(bkgBrush, 0, 0, Width, Height);

			// if null the current graphics from control is obtained
			if (null == g)
			{
				g = CreateGraphics();
			}

			g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
			offScreenDC.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;

			// the axis lines pen
			Pen axisLinesPen = new Pen(Color.Black, 1.0f);

			#region painting the axis for histoghram
			// axis offset from corner
            int xOffset = nBarHeight;
            int yOffset = 0;

			int axisWidth = this.Width - (nBarHeight) - 1;
			int axisHeight = this.Height - (nBarHeight) - 1;

			// painting the histogram if we have one
			Point[] points = new Point[slHistogram.Count];
			System.Drawing.Drawing2D.GraphicsPath pathGradient;

            pathGradient = new System.Drawing.Drawing2D.GraphicsPath();
            if (arHistogram != null && bShowHistogram)
            {
                // draw the histoghram image
                Rectangle srcRect = new Rectangle(0, 0, 256, 256);
                // histoBmp is 160 rows high, so 96 + 160 = 256 puts its bottom on the bottom of
                // the plot.
                Rectangle dstHistoRect = new Rectangle(nStartX, nStartY + 96, 256, 256);
 
                offScreenDC.DrawImage(histoBmp, dstHistoRect, srcRect, GraphicsUnit.Pixel);
            }
            else if (paletteBmp != null)
            {
                Rectangle dstHistoRect = new Rectangle(nStartX, nStartY, 256, 256);
                Rectangle srcRect = new Rectangle(0, 0, 256, 256);
                offScreenDC.DrawImage(paletteBmp, dstHistoRect, srcRect, GraphicsUnit.Pixel);

                Rectangle gradientRect = new Rectangle(nStartX, nStartY + 1, axisWidth - 1, axisHeight - 1);
                Color gradientStartColor = Color.FromArgb(145, 0, 0, 0);
                Color gradientEndColor = Color.FromArgb(180, barColor.R, barColor.G, barColor.B);

            
                Brush gradientBrush = new System.Drawing.Drawing2D.LinearGradientBrush(gradientRect,
                    gradientStartColor,
                    gradientEndColor,
                    System.Drawing.Drawing2D.LinearGradientMode.Horizontal);

                // The path runs through the points, down the right edge, back along the bottom and
                // up to one pixel left of the first point, so the fill covers the area under the
                // curve.
                for (int i = 1; i < slHistogram.Count; i++)
                {
                    pathGradient.AddLine((Point)slHistogram.GetByIndex(i - 1), (Point)slHistogram.GetByIndex(i));
                }

                // close the path and go to the other end on the bottom
                pathGradient.AddLine((Point)slHistogram.GetByIndex(slHistogram.Count - 1), new Point(this.Width - 1, axisHeight));
                pathGradient.AddLine(new Point(this.Width - 1, axisHeight), new Point(nStartX + 1, axisHeight));
                Point ptClose = (Point)slHistogram.GetByIndex(0);
                ptClose.Offset(-1, 0);
                pathGradient.AddLine(new Point(nStartX, axisHeight), ptClose);

                // draw the path
                offScreenDC.FillPath(gradientBrush, pathGradient);
            }

			// draw the pixel curve
			Pen linePen = new Pen(Color.LightGreen);
			// draw the point lines
			for (int i = 1; i < slHistogram.Count; i++)
			{
				offScreenDC.DrawLine(linePen, (Point)slHistogram.GetByIndex(i - 1),
					(Point)slHistogram.GetByIndex(i));
			}

			// draw the points
			Size pntSize = new Size(5, 5);
			// Stops before the final entry, which gets no handle.
			for (int i = 0; i < slHistogram.Count - 1; i++)
			{
				Point distrPnt = (Point) slHistogram.GetByIndex(i);
				distrPnt.Offset(-2, -2);

				// Handles are 5x5, so the corner is kept within 256 - 5 = 251 of the origin and
				// the handle stays inside the plot.
				if (distrPnt.Y > nStartY + 251)
				{
					distrPnt.Y = nStartY + 251;
				}

				if (distrPnt.X > nStartX + 251)
				{
					distrPnt.X = nStartX + 251;
				}

				if (distrPnt.Y < nStartY)
				{
					distrPnt.Y = nStartY;
				}

				if (distrPnt.X < nStartX)
				{
					distrPnt.X = nStartX;
				}

				Rectangle drawRect = new Rectangle(distrPnt, pntSize);
				offScreenDC.DrawRectangle(axisLinesPen, drawRect);

				// if it is the selected point draw some more
				if (i == nCurPont)
				{
					drawRect.Inflate(-1, -1);
					offScreenDC.DrawRectangle(axisLinesPen, drawRect);
				}
			}

			// draw the axes
			offScreenDC.DrawRectangle(axisLinesPen, xOffset, yOffset, axisWidth, axisHeight);

			// erase part of the axis bottom line
			Pen bkgPen = new Pen(BackColor, 1.0f);
			Point pntStart = new Point(xOffset, yOffset + axisHeight + 1);
			Point pntEnd   = new Point(xOffset + axisWidth, yOffset + axisHeight + 1);
			offScreenDC.DrawLine(bkgPen, pntStart, pntEnd);

            #endregion

            #region painting the histogram rectangle under the axis
            if (bShowGradientBar)
            {
                //draw gradient rectangle under the horizontal axis
                Rectangle gradientRect = new Rectangle(xOffset, (Height - nBarHeight) + 1, axisWidth, nBarHeight - 1 - 1);

                Brush xBrush = new System.Drawing.Drawing2D.LinearGradientBrush(gradientRect,
                    Color.Black,
                    barColor,
                    System.Drawing.Drawing2D.LinearGradientMode.Horizontal);
                offScreenDC.FillRectangle(xBrush, gradientRect);
                offScreenDC.DrawRectangle(axisLinesPen, gradientRect);

                //draw gradient rectangle on the left of vertical axis
                gradientRect = new Rectangle(0, yOffset, nBarHeight - 1 - 1, axisWidth);

                if (paletteBmp == null)
                {
                    Brush gBrush = new System.Drawing.Drawing2D.LinearGradientBrush(gradientRect,
                        barColor, Color.Black,
                        System.Drawing.Drawing2D.LinearGradientMode.Vertical);
                    offScreenDC.FillRectangle(gBrush, gradientRect);
                }
                else
                {
                    // Each palette row is a single color, so its left columns give the same
                    // vertical colors as the full width.
                    Rectangle srcRect = new Rectangle(0, 0, nBarHeight - 1 - 1, axisWidth);
                    Rectangle dstRect = new Rectangle(1, 1, nBarHeight - 1 - 1, axisWidth + 1);

                    offScreenDC.DrawImage(paletteBmp, dstRect, srcRect, GraphicsUnit.Pixel);
                }

                offScreenDC.DrawRectangle(axisLinesPen, gradientRect);
            }
            #endregion

			// draw image on the control screen
			Rectangle rectDst = new Rectangle(0, 0, Width, Height);
			g.DrawImage(offScreenBmp, rectDst, rectDst, GraphicsUnit.Pixel);
		}

		private void HistogramCtl_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			int nNewPoint = e.X - nStartX;

			// if mode is "no selected pont" then do nothing; a new point needs room and a free level
			// not left of the plot
			if ((nWorkMode != (int) WorkMode.Select && (nMaxPonts == slHistogram.Count || slHistogram.ContainsKey(nNewPoint) || nNewPoint < 0)) || nWorkMode == (int) WorkMode.None)
			{
				this.nCurPont = -1;
				Refresh(null);
				return;
			}

			if (nWorkMode == (int)WorkMode.Select)
			{ 
				this.nCurPont = this.nNearestPont;
				Point ptNew = new Point (e.X, e.Y);
	
				// if it is first or last point then tje X coordonate has to conserved equal with the first value
				if ((slHistogram.Count - 2 == nCurPont) || nCurPont == 0)
				{
					// The first and visible last points keep their X, so the curve always spans
					// the whole level range.
					ptNew.X = ((Point)slHistogram.GetByIndex(nCurPont)).X;
				}
				// Every point stays inside the plot.
				if (ptNew.Y > nStartY + 255)
				{
					ptNew.Y = nStartY + 255;
				}
				if (ptNew.Y < nStartY)
				{
					ptNew.Y = nStartY;
				}

				if (slHistogram.Count > nCurPont && nCurPont >= 0)
				{
					slHistogram.SetByIndex(nCurPont, ptNew);
				}
			}
			else
			{
				Point ptNew = new Point (e.X, e.Y);
				// The level is free: a taken one, such as the hidden last entry's 255, or one left of
				// the plot was refused above.
				slHistogram.Add(nNewPoint, ptNew);
				nCurPont = slHistogram.IndexOfKey(nNewPoint);
			}

			// MouseUp turns Drag into Select and raises LevelPointChanged.
			nWorkMode = (int)WorkMode.Drag;
			Refresh(null);
		}

		private void HistogramCtl_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// set work mode
			if (nWorkMode == (int)WorkMode.Drag)
			{
				nWorkMode = (int)WorkMode.Select;
				OnLevelPointChanged(System.EventArgs.Empty);
			}
		}

		/// <summary>
		/// Moves the selected point while keeping the keys in order. Endpoints change only in Y and
		/// raise no LevelPointChanging.
		/// </summary>
		private void ChangeSelectedPointPosition(Point pnt)
		{
			if (nCurPont != -1)
			{
				Point ptResult = pnt;
				// if first or last point then fix x coord
				int nOldKey = ((Point)slHistogram.GetByIndex(nCurPont)).X;
				// Index Count - 2 is the visible last point; index 0 is the first. With only two
				// entries, index 0 is both.
				if ((slHistogram.Count - 2 == nCurPont) || nCurPont == 0)
				{
					ptResult.X = nOldKey;
					if (ptResult.Y > nStartY + 255)
					{
						ptResult.Y = nStartY + 255;
					}

					if (ptResult.Y < nStartY)
					{
						ptResult.Y = nStartY;
					}

					if (slHistogram.Count > nCurPont && nCurPont >= 0)
					{
						slHistogram.SetByIndex(nCurPont, ptResult);
					}
					
					// for last element change the X coordonate to 255
					if ((slHistogram.Count - 2 == nCurPont) && nCurPont != 0)
					{
						// The hidden final entry follows the visible last point, one pixel to its
						// right.
						ptResult.X = ptResult.X + 1;
						if (slHistogram.Count > nCurPont + 1 && nCurPont + 1 >= 0)
						{
							slHistogram.SetByIndex(nCurPont + 1, ptResult);
						}
					}

					Refresh(null);
					return;
				}

				// get the neighbouring points
				int prevKey = ((Point)slHistogram.GetByIndex(nCurPont - 1)).X;
				int nextKey = ((Point)slHistogram.GetByIndex(nCurPont + 1)).X;

				if (ptResult.X < nStartX)
				{
					ptResult.X = nStartX;
				}

				// Clamping between the neighbours, nPointDistance apart, keeps the re-added entry
				// at the same index, so nCurPont stays valid.
				if (ptResult.X < prevKey + nPointDistance)
				{
					ptResult.X = prevKey + nPointDistance;
				}

				if (ptResult.X > nextKey - nPointDistance)
				{
					ptResult.X = nextKey - nPointDistance;
				}
				
				if (ptResult.Y > nStartY + 255)
				{
					ptResult.Y = nStartY + 255;
				}

				if (ptResult.Y < nStartY)
				{
					ptResult.Y = nStartY;
				}

				// The key changes with X, so the entry is removed and added again. For example, X
				// = nStartX + 100 gives key 100.
				int keyPoz = ptResult.X - nStartX;
				slHistogram.RemoveAt(nCurPont);
				slHistogram.Add(keyPoz, ptResult);

				this.OnLevelPointChanging(System.EventArgs.Empty);
			}
		}

		private void HistogramCurveCtl_Resize(object sender, System.EventArgs e)
		{
			this.Width = 258 + (nBarHeight);
			this.Height  = 258 + (nBarHeight);
			this.Size = new Size(Width, Height);
		}

		/// <summary>
		/// Delete removes only interior points (index 1 to Count - 3) and ends selection mode.
		/// </summary>
		public void HistogramCurveCtl_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// if no selected point or point is first or last then exit
			if (Keys.Delete == e.KeyCode && ((nCurPont > 0) && (nCurPont < slHistogram.Count - 2)))
			{
				slHistogram.RemoveAt(nCurPont);
				nCurPont = -1;
				nWorkMode = (int)WorkMode.None;
				Refresh(null);
			}
		}

		/// <summary>
		/// recalculate the resulting array of points for color levels
		/// </summary>
		private void PrepareResultPoints()
		{
			// Without smoothing, every curve pixel is plain white on black, so any nonzero byte
			// marks the curve.
			testDC.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.None;
			Brush bgBrush = new SolidBrush(Color.Black);
			testDC.FillRectangle(bgBrush, 0, 0, testBmp.Width, testBmp.Height);

			// compute an array of points for the selected curve
			arCurvePoints = new Point[slHistogram.Count];
			for (int i = 0; i < slHistogram.Count; i ++)
			{
				arCurvePoints[i] = (Point)slHistogram.GetByIndex(i);
				arCurvePoints[i].Offset(pntResultOffset.X, pntResultOffset.Y);
			}

			int intCount = slHistogram.Count - 1;
			// draw the curve
			Pen curvePen = new Pen(Color.White, 1.0f);
			// Count - 1 segments through the first Count points, with tension 0.3.
			testDC.DrawCurve(curvePen, arCurvePoints, 0, intCount, 0.3f);

			System.Drawing.Bitmap bmp = (System.Drawing.Bitmap)testBmp.Clone();
			System.Drawing.Imaging.BitmapData bd;
			System.IntPtr Scan0;
			int stride;
			
			// lock the bitmap bits with write mode pixel format
			bd = bmp.LockBits(new Rectangle(0, 0, testBmp.Width, testBmp.Height), System.Drawing.Imaging.ImageLockMode.ReadWrite, System.Drawing.Imaging.PixelFormat.Format24bppRgb);

			// get the scan0 pointer
			Scan0 = bd.Scan0;
			// Format24bppRgb means 3 bytes per pixel, so a pixel is at row * stride + column * 3.
			// Only its first byte is tested.
			stride = bd.Stride;

			// set the first and last result points
			arResultPoints[0] = (Point)slHistogram.GetByIndex(0);
			// Result X values are counted from the first point's X, and Y values from nStartY.
			int xOffset = arResultPoints[0].X;
			int yOffset = nStartY;

			arResultPoints[0].X = arResultPoints[0].X - xOffset;
			arResultPoints[0].Y = arResultPoints[0].Y - yOffset;

			arResultPoints[255] = (Point)slHistogram.GetByIndex(slHistogram.Count - 2);
			arResultPoints[255].X = arResultPoints[255].X - xOffset;
			arResultPoints[255].Y = arResultPoints[255].Y - yOffset;

			unsafe
			{
				byte* p = (byte*)(void*)Scan0.ToPointer();

				int imgWidth = testBmp.Width;
				int imgHeight = testBmp.Height;

				long pixelQty = imgWidth * imgHeight;

				int offset;
				int offset1;

				// data is stored hor
				for (int i = 1; i < 256; i++)
				{
					// Each column starts at the row found for the previous column, so the scan
					// follows the drawn curve left to right.
					offset = (arResultPoints[i - 1].Y) * stride + (i + xOffset) * 3;

					offset1 = offset;

					arResultPoints[i].Y = arResultPoints[i - 1].Y;

					// expend the selction outside
					int erodeSize = 0;

					int nPntY = arResultPoints[i].Y + yOffset;
					int absY = arResultPoints[i].Y;
					// The search limit is the distance to the farther plot edge, at least 128; for
					// example, previous Y 40 gives 215.
					if (absY < 128)
					{
						absY = 255 - absY;
					}
					
					// Widens upward (offset) and downward (offset1) one row at a time until either
					// side meets a curve pixel.
					while (p[offset] == 0 && p[offset1] == 0 && erodeSize < absY)
					{
						erodeSize ++;
						
						if (nPntY - erodeSize > yOffset)
						{
							offset -= stride;
						}

						if (nPntY + erodeSize < 256)
						{
							offset1 += stride;
						}
					};

					// erodeSize is the distance to the row found; the offsets started one row above
					// the previous level's row, hence the -yOffset. Only one of two hits counts.
					arResultPoints[i].X = i;

					if (p[offset] != 0 && erodeSize >= 0)
					{
						arResultPoints[i].Y -= erodeSize + yOffset;
					}

					else if (p[offset1] != 0 && erodeSize - yOffset < 256)
					{
						arResultPoints[i].Y += erodeSize - yOffset;
					}

					// Rows above the plot are clamped to the top.
					if (arResultPoints[i].Y < 0)
					{
						arResultPoints[i].Y = 0;
					}
				}
			}

			// unlock the bitmap bits
			bmp.UnlockBits(bd);
		}

        /// <summary>
        /// set the image for rainbow palette
        /// </summary>
        public void SetPalette(byte[] redLevels, byte[] greenLevels, byte[] blueLevels)
        {
            // a brush for filling with the background color
            SolidBrush bkgBrush = new SolidBrush(BackColor);

            if (paletteBmp != null)
            {
                Bitmap bmpTempo = paletteBmp;
                paletteBmp = null;
                bmpTempo.Dispose();
                GC.Collect();
            }
            
            // Level i is drawn on row 255 - i, so level 0 is at the bottom, like the output axis.
            // Each array needs at least 256 entries.
            paletteBmp = new Bitmap(256, 256);
            Graphics paletteDC = Graphics.FromImage(paletteBmp);

            for (int i = 0; i < 256; i++)
            {
                Pen curPen = new Pen(Color.FromArgb(redLevels[i], greenLevels[i], blueLevels[i]));
                curPen.Width = 1;
                paletteDC.DrawLine(curPen, 0, (255 - i), 255, (255 - i));
            }

            Refresh(null);

        }
        
        /// <summary>
		/// get the result color levels
		/// </summary>
		[Category("Appearance"),
		Description("Hold the Result levels"),
		Bindable(true)]
		public byte[] ResultLevels
		{
			get
			{
                // get result resault from histogram curve
				byte[] bArray = new byte[256];

                // recalculate for [0, 255] color change resulting curve
				PrepareResultPoints();

                // calculate result array
				for (int i = 0; i < 256; i ++)
				{
					// Flips rows into levels; row 0 gives 255 and row 255 gives 0.
					bArray[i] = (byte) Math.Min(255 - arResultPoints[i].Y, 255);

					if (bArray[i] < 0)
					{
						bArray[i] = 0;
					}
				}

				return bArray;
			}
		}
			
		/// <summary>
		/// get/set the curve points
		/// </summary>
		[Category("Appearance"),
		Description("Hold the array with points of the curve"),
		Bindable(true)]
		public string CurvePoints
		{
			get
			{
				string curveStr = "";
				for (int i = 0; i < slHistogram.Count; i++)
				{
					// Point.ToString gives "{X=..,Y=..}"; entries are separated by spaces, with a
					// trailing one that the setter trims.
					curveStr = curveStr + ((Point)slHistogram.GetByIndex(i)).ToString() + " ";
				}

				return curveStr;
			}

			set
			{
				string curveStr = value;
				SortedList slOld = (SortedList)slHistogram.Clone();
				try
				{
					// The list is cleared before parsing; on bad input, including an empty string,
					// the previous points are put back.
					curveStr = curveStr.Trim();

					// extract the string
					string[] stringArray = curveStr.Split(null);

					// delete histogram list
					slHistogram.Clear();

					// parse every point
					for (int i = 0; i < stringArray.Length; i++)
					{
						string currentPointStr = stringArray[i].Replace("{", "");
						currentPointStr = currentPointStr.Replace("}", "");
						currentPointStr = currentPointStr.Replace("X=", "");
						currentPointStr = currentPointStr.Replace("Y=", "");

						string[] coord = currentPointStr.Split(new char[]{','});

						// Values outside the Int16 range throw and land in the catch below.
						int valX = Convert.ToInt16(coord[0]);
						int valY = Convert.ToInt16(coord[1]);

						// Keys are rebuilt from the stored control X, so text saved with a
						// different nStartX maps to other levels.
						int key = valX - nStartX;
						Point pnt = new Point(valX, valY);

						slHistogram.Add(key, pnt);
					}

					// redraw the control to reflect changes
					Refresh(null);
				}
				catch (Exception)
				{
					slHistogram = slOld;
					MessageBox.Show("Invalid content of the file", "Error",
						MessageBoxButtons.OK);
				}
			}
		}
		
		/// <summary>
		/// get/set the bottom bar color
		/// </summary>
		[Description("Sets the Color for the bottom gradient bar"),
		Bindable(true),
		Category("Appearance")]
		public Color BarColor
		{
			get
			{
				return barColor;
			}

			set
			{
				barColor = value;
			}
		}
	
		/// <summary>
		/// get/set the selected point of the curve 
		/// histogram relative to control coordonates
		/// </summary>
		[Category("Appearance"),
		Description("Hold the selected Point"),
		Bindable(true)]
		public Point SelectedPoint
		{
			get
			{
				if (nCurPont != -1)
				{
					// get the value
					Point selectedPt = (Point) slHistogram.GetByIndex(this.nCurPont);

					// Returns levels, not control coordinates. For example, (nStartX + 100,
					// nStartY + 55) gives (100, 200).
					selectedPt.X = selectedPt.X - nStartX;
					selectedPt.Y = selectedPt.Y - nStartY;

					// to be referred relative to the imageData area
					selectedPt.Y = 255 - selectedPt.Y;

					// if it is positive then it is a valid value
					return selectedPt;
				}

				// if negative then return (-1, -1)
				return new Point(-1, -1);
			}

			set
			{
				Point pnt = value;
				pnt.X = pnt.X + nStartX;
				pnt.Y = pnt.Y + nStartY;
				this.ChangeSelectedPointPosition(pnt);
				Refresh(null);
				// Raised even when no point is selected and nothing moved.
				this.OnLevelPointChanged(System.EventArgs.Empty);
			}
		}

		/// <summary>
		/// get the current point of the curve 
		/// histogram relative to control coordonates
		/// </summary>
		[Category("Appearance"),
		Description("Hold the selected Point"),
		Bindable(true)]
		public Point CurrentPoint
		{
			get
			{
				Point workPoint = currentPoint;
				workPoint.X = workPoint.X - nStartX;

				// Clamped into 0..255. For example, (nStartX - 5, nStartY + 300) gives (0, 0).
				if (workPoint.X < 0 )
				{
					workPoint.X = 0;
				}
				if (workPoint.X > 255)
				{
					workPoint.X = 255;
				}

				workPoint.Y = 255 - (workPoint.Y - nStartY);
				if (workPoint.Y < 0)
				{
					workPoint.Y = 0;
				}

				if (workPoint.Y > 255)
				{
					workPoint.Y = 255;
				}

				return workPoint;
			}
		}

		/// <summary>
		/// get status of seleced point
		/// </summary>
		[Category("Appearance"),
		Description("Show whether a point is selected"),
		Bindable(true)]
		public bool ExistSelectedPoint
		{
			get
			{
				return (nCurPont != -1);
			}
		}

		/// <summary>
		/// set the histogram color
		/// </summary>
		[Category("Appearance"),
		Description("Sets the Color for the selected levels of the histogram"),
		Bindable(true)]
		public Color HistogramColor
		{
			get
			{
				return histogramColor;
			}
			
			set
			{
				histogramColor = value;
				Refresh(null);
			}
		}

		/// <summary>
		/// show or hide gradient bar
		/// </summary>
		[Category("Appearance"),
		Description("Show or hide the gradient bar"),
		Bindable(true)]
		public bool ShowGradientBar
		{
			get
			{
				return bShowGradientBar;
			}
			
			set
			{
				bShowGradientBar = value;
                if (!bShowGradientBar)
                {
                    // nStartX and nStartY keep their constructor values.
                    nBarHeight = 0;
                }
                else
                {
                    // Showing the bar again gives back its 14 pixels.
                    nBarHeight = 14;
                }
				Refresh(null);
			}
		}

		/// <summary>
		/// set the array of histogram values
		/// </summary>
		[Category("Appearance"),
		Description("Hold the histogram data"),
		Bindable(true)]
		public int[] Histogram
		{
			set
			{
				this.arHistogram = value;

				// do processing
				if (arHistogram != null)
				{
					// The array needs at least 256 entries.
					nMin = arHistogram[0];
					nMax = arHistogram[0];

					lPixels = 0;
					for (int i = 1; i < 256; i ++)
					{
						if (arHistogram[i] > nMax)
						{
							nMax = arHistogram[i];
						}
						
						if (arHistogram[i] < nMin)
						{
							nMin = arHistogram[i];
						}
						
						// get total number of pixels
						lPixels += arHistogram[i];
					}

			
					// create the histogram image
					SolidBrush bkgBrush = new SolidBrush(BackColor);
					histoBmp = new Bitmap(256, 160);
					histoDC = Graphics.FromImage(histoBmp);

					histoDC.FillRectangle(bkgBrush, 0, 0, 256, 256);

					if (arHistogram != null)
					{
						Pen histoPen = new Pen(histogramColor);
						histoPen.Width = 1;
						int bottomAxisPos = 255;
                        const int heightOffset = 160;
					    int axisHeight = 160;

						// do the bar chart graph
						double ratio = axisHeight / (double) nMax;
						for (int i = 0; i < 256; i++)
						{
							// Scales the largest count to the full 160 rows; for example, nMax
							// 1000 and a count of 500 give yPoz 80.
							int yPoz = heightOffset - (int) (arHistogram[i] * ratio);
							// The line starts below the 160-row bitmap, so each bar runs from the
							// bottom edge up to yPoz.
							histoDC.DrawLine(histoPen, i,  bottomAxisPos, i, yPoz);
						}
					}
				}

				// redraw the control to reflect changes
				Refresh(null);
			}
		}

		/// <summary>
		/// show or hide data histogram 
		/// </summary>
		[Category("Appearance"),
		Description("Show/Hide histogram data"),
		Bindable(true)]
		public bool ShowHistogram
		{
			get
			{
				return bShowHistogram;
			}
			
			set
			{
				bShowHistogram = value;

				// redraw the control to reflect changes
				Refresh(null);
			}
		}
	}
}
