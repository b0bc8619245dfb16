/*
 * Lets the user shape a tone curve over a 256-level histogram and reads the curve back as a
 * 256-entry lookup table. Control points live in slHistogram, a SortedList keyed by the X offset
 * from the plot origin (nStartX, nStartY) and holding screen points. Mouse presses add, select or
 * move points, Delete removes interior ones, and the SelectedPoint and CurvePoints properties edit
 * them from code. Refresh paints the histogram image, a cardinal spline through the points, their
 * markers, the frame and the gradient bars into offScreenBmp, then copies it to the screen.
 * ResultLevels redraws the spline in white on the black testBmp and follows it column by column to
 * get one output level per input level. The constructor seeds end points at keys 0 and 255 plus
 * one more at key 256; the editing code treats index 0 and the second-to-last entry as the end
 * points.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Imaging;

namespace PrilaRen
{
	public partial class HistogramCurveCtl : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Press behaviour: Select moves the nearest point to the press, None only clears the
		/// selection, and New or Drag add a point. An accepted press ends in Drag, and a release
		/// turns Drag into Select.
		/// </summary>
		public enum WorkMode
		{
			Select,
			New,
			Drag,
			None
		}
		/// <summary>
		/// One traced point per input level 0 to 255, in plot coordinates with Y 0 on the top row;
		/// PrepareResultPoints fills it.
		/// </summary>
		Point[] arResultPoints;
		/// <summary>
		/// Offset from the plot to testBmp; both bitmaps are made the same size, so it comes out as
		/// (0, 0).
		/// </summary>
		Point pntResultOffset;
		int[] arHistogram;
		/// <summary>
		/// Keys are X - nStartX, so index order runs left to right; values are screen points.
		/// </summary>
		SortedList	slHistogram;
		/// <summary>
		/// Scratch array the spline is drawn from; 0x101 entries give room for keys 0 to 256.
		/// </summary>
		Point[] arCurvePoints;
		int nMax;
		int nMin;
		long lPixels;
		/// <summary>
		/// Back buffer that every Refresh paints into before copying to the screen; it is sized
		/// once in the constructor.
		/// </summary>
		Bitmap offScreenBmp;
		Bitmap testBmp;
		Graphics offScreenDC;
		Graphics testDC;

		/// <summary>
		/// 256 x 160 histogram image, rebuilt only by the Histogram setter.
		/// </summary>
		Bitmap	histoBmp;
		Graphics histoDC;
		private System.ComponentModel.Container components = null;
		private Color histogramColor = Color.FromArgb(0x40, 0x00, 0x00, 0x00);
		private Color barColor = Color.White;
		private Point currentPoint;
		private bool bShowGradientBar = true;
		private bool bShowHistogram = true;
		private int nBarHeight = 14;
		/// <summary>
		/// Index in slHistogram of the selected point, or -1 for none.
		/// </summary>
		private int nCurPont = -1;
		/// <summary>
		/// Index that a press in Select mode selects; while it is -1 such a press moves no point.
		/// </summary>
		private int nNearestPont = -1;
		/// <summary>
		/// Minimum horizontal gap, in pixels, between an interior point and each of its neighbours.
		/// </summary>
		private int nPointDistance = 16;
		/// <summary>
		/// Screen position of the plot's top-left pixel: one right of the left bar and one below
		/// the frame's top edge.
		/// </summary>
		private int nStartX;
		private int nStartY;
		/// <summary>
		/// Largest entry count presses may reach, the key-256 entry included.
		/// </summary>
		private int nMaxPonts = 16;
		private	int nWorkMode = (int)WorkMode.None;
		
		public HistogramCurveCtl()
		{
			try
			{
				// 0x102 is the 256-pixel plot plus a one-pixel frame on each side; nBarHeight adds
				// room for the bars, giving 272.
				base.Width = 0x102 + this.nBarHeight;
				base.Height = 0x102 + this.nBarHeight;
				this.offScreenBmp = new Bitmap(base.Width, base.Height);
				this.offScreenDC = Graphics.FromImage(this.offScreenBmp);
				this.testBmp = new Bitmap(base.Width, base.Height);
				this.testDC = Graphics.FromImage(this.testBmp);
				this.arResultPoints = new Point[0x100];
				this.pntResultOffset.X = (this.testBmp.Width - this.offScreenBmp.Width) / 2;
				this.pntResultOffset.Y = (this.testBmp.Height - this.offScreenBmp.Height) / 2;
				this.nStartX = this.nBarHeight + 1;
				this.nStartY = 1;
				
				this.slHistogram = new SortedList(this.nMaxPonts);
				// Start point at the plot's bottom-left, screen (15, 256): input level 0 maps to
				// output 0.
				Point pStart = new Point(this.nStartX, this.nStartY + 0xff);
				this.slHistogram.Add(0, pStart);
				// End point at the top-right, screen (270, 1): input level 255 maps to output 255.
				Point pEnd = new Point(this.nStartX + 0xff, this.nStartY);
				this.slHistogram.Add(0xff, pEnd);
				// The key-256 entry sits 8 pixels right of and below the end point, past the last
				// level. The spline runs through it, but it gets no marker and Delete can't remove
				// it.
				pEnd.X += 8;
				pEnd.Y += 8;
				this.slHistogram.Add(0x100, pEnd);

				this.arCurvePoints = new Point[0x101];
				InitializeComponent();
			}
			catch (System.Exception exc)
			{
				MessageBox.Show(exc.Message);
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (this.components != null))
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// This Size is applied before the Resize handler is attached, so it holds until Load sets
		/// the fixed size.
		/// </summary>
		private void InitializeComponent()
		{
			this.Name = "HistogramCurveCtl";
			this.Size = new System.Drawing.Size(258, 112);
			this.Resize += new System.EventHandler(this.HistogramCurveCtl_Resize);
			this.Load += new System.EventHandler(this.HistogramCtl_Load);
			this.MouseUp += new MouseEventHandler(this.HistogramCtl_MouseUp);
			this.Paint += new PaintEventHandler(this.HistogramCtl_Paint);
			this.KeyDown += new KeyEventHandler(this.HistogramCurveCtl_KeyDown);
			this.MouseMove += new MouseEventHandler(this.HistogramCtl_MouseMove);
			this.MouseDown += new MouseEventHandler(this.HistogramCtl_MouseDown);
		}

		private void HistogramCtl_Load(object sender, EventArgs e)
		{
			// The no-argument Refresh is the base control's repaint, which raises Paint.
			base.Width = 0x102 + this.nBarHeight;
			base.Height = 0x102 + this.nBarHeight;
			base.Size = new System.Drawing.Size(base.Width, base.Height);
			this.Refresh();
		}
		private void HistogramCtl_Paint(object sender, PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			// Paint hands over its own Graphics; every other caller passes null.
			this.Refresh(g);
		}
		private void Refresh(Graphics g)
		{
			Brush	bgBrush = new System.Drawing.SolidBrush(this.BackColor);
			Brush	textBrush = new System.Drawing.SolidBrush(Color.Black);
			this.offScreenDC.FillRectangle(bgBrush, 0, 0, base.Width, base.Height);
			// Callers outside Paint pass null and draw through a Graphics made for the control.
			if (g == null)
				g = this.CreateGraphics();
			g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
			this.offScreenDC.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;

			Pen brsBorder = new Pen(Color.Black, 1);
			// The frame spans x 14 to 271 and y 0 to 257, one pixel around the 256 x 256 plot at
			// (15, 1), because DrawRectangle covers width + 1 pixels.
			int nLeft = this.nBarHeight;
			int nTop = 0;
			int nWidth = base.Width - this.nBarHeight - 1;
			int nHeight = base.Height - this.nBarHeight - 1;
			
			// Draw Histogram
			if(this.arHistogram != null && this.bShowHistogram)
			{
				Rectangle rSrc = new Rectangle(0, 0, 256, 256);
					// Drawn 1:1 and 96 rows down, so the 160-row histogram image ends at screen
					// row 257, just under the plot's bottom row 256.
					Rectangle rDest = new Rectangle(this.nStartX, this.nStartY + 96, 0x100, 0x100);
					this.offScreenDC.DrawImage(this.histoBmp, rDest, rSrc, GraphicsUnit.Pixel);
			}

			// Draw curve
			Pen curvePen = new Pen(Color.Yellow);
			int i;
			for(i=0; i<this.slHistogram.Count; i++)
			{
				this.arCurvePoints[i] = (Point)this.slHistogram.GetByIndex(i);
			}
	
			// Count - 1 segments pass through every stored point, the key-256 entry included, with
			// tension 0.3.
			int n = this.slHistogram.Count - 1;
			this.offScreenDC.DrawCurve(curvePen, this.arCurvePoints, 0, n, 0.3F);

						// draws points
			Size pSize = new Size(5, 5);
			Point pntOffset;
			Rectangle rect;
			// Markers skip the last entry. Each is a 5 x 5 box centred on its point and pushed
			// inward, so boxes for points on the plot edges stay inside the plot.
			for(i=0; i<this.slHistogram.Count - 1; i++)
			{
				pntOffset = this.arCurvePoints[i];
				pntOffset.Offset(-2, -2);
				if(pntOffset.Y > this.nStartY + 0xfb) pntOffset.Y = this.nStartY + 0xfb;
				if(pntOffset.X > this.nStartX + 0xfb) pntOffset.X = this.nStartX + 0xfb;
				
				if(pntOffset.Y < this.nStartY) pntOffset.Y = this.nStartY;
				if(pntOffset.X < this.nStartX) pntOffset.X = this.nStartX;
				
				rect = new Rectangle(pntOffset, pSize);
				this.offScreenDC.DrawRectangle(brsBorder, rect);
				if(i == this.nCurPont)
				{
					rect.Inflate(-1, -1);
					this.offScreenDC.DrawRectangle(brsBorder, rect);
				}
			}

			// Main rectangle
			this.offScreenDC.DrawRectangle(brsBorder, nLeft, nTop, nWidth, nHeight);
			
			// clear unnesseccery lines
			Pen	clearPen = new Pen(this.BackColor, 1);
			Point clbegin = new Point(nLeft, nTop + nHeight + 1);
			Point clend = new Point(nLeft + nWidth,  nTop + nHeight + 1);
			this.offScreenDC.DrawLine(clearPen, clbegin, clend);
			
			Rectangle myRect;
			Brush HorGradient;
			Brush VertGradient;
			// Bottom gradient bar
			if(this.bShowGradientBar)
			{
				// Bottom bar starts at row 259 and is 12 pixels high, running from black at input
				// level 0 to barColor at 255.
				myRect = new Rectangle(nLeft, this.Height - this.nBarHeight + 1, nWidth, this.nBarHeight - 1 - 1);
				HorGradient = new System.Drawing.Drawing2D.LinearGradientBrush(myRect, Color.Black, this.barColor, System.Drawing.Drawing2D.LinearGradientMode.Horizontal);
				this.offScreenDC.FillRectangle(HorGradient, myRect);
				this.offScreenDC.DrawRectangle(brsBorder, myRect);

				// Left gradient bar
				myRect = new Rectangle(0, 0, this.nBarHeight - 1 - 1, nWidth);
				// Left bar runs from barColor at the top to black at the bottom, matching output
				// levels that rise upward.
				VertGradient = new System.Drawing.Drawing2D.LinearGradientBrush(myRect, this.barColor, Color.Black, System.Drawing.Drawing2D.LinearGradientMode.Vertical);
				this.offScreenDC.FillRectangle(VertGradient, myRect);
				this.offScreenDC.DrawRectangle(brsBorder, myRect);
			}


			Rectangle rect1 = new System.Drawing.Rectangle(0, 0, base.Width, base.Height);
			g.DrawImage(this.offScreenBmp, rect1, rect1, GraphicsUnit.Pixel);
		}
		private void HistogramCtl_MouseDown(object sender, MouseEventArgs e)
		{
			// x is the key a new point would get, e.g. a press at screen X 47 gives key 32.
			int x = e.X - this.nStartX;
			// Deselects when a new point would pass the 16-point limit, take an X that holds a point
			// or lie left of the plot, or when no mode is active.
			if((this.nWorkMode != (int)WorkMode.Select && (this.nMaxPonts == this.slHistogram.Count || this.slHistogram.ContainsKey(x) || x < 0)) || (this.nWorkMode == (int)WorkMode.None))
			{
				this.nCurPont = -1;
				Refresh(null);
				return;
			}
			
			if(this.nWorkMode == (int)WorkMode.Select)
			{
				// The nearest point jumps straight to the press, then the control drags it.
				this.nCurPont = this.nNearestPont;
				Point newpoint = new Point(e.X, e.Y);
				// End points keep their X on selection; every point stays inside the plot.
				if((this.slHistogram.Count - 2 == this.nCurPont) || (this.nCurPont == 0))
				{
					newpoint.X = ((Point)this.slHistogram.GetByIndex(this.nCurPont)).X;
				}
				if(newpoint.Y > this.nStartY + 0xff)
					newpoint.Y = this.nStartY + 0xff;
				if(newpoint.Y < this.nStartY)
					newpoint.Y = this.nStartY;
				// With no nearest point (-1), no point moves, though the mode still becomes Drag.
				if((this.slHistogram.Count > this.nCurPont) && (this.nCurPont >= 0))
				{
					this.slHistogram.SetByIndex(this.nCurPont, newpoint);
				}
			}
			else
			{
				Point pNew = new Point(e.X, e.Y);
				// The X offset is free and not left of the start point: other presses were refused
				// above.
				this.slHistogram.Add(x, pNew);
				// The sorted list may place the new point anywhere, so its index is looked up to
				// select it.
				this.nCurPont = this.slHistogram.IndexOfKey(x);
			}
			this.nWorkMode = (int)WorkMode.Drag;
			Refresh(null);
		}

		private void HistogramCtl_MouseUp(object sender, MouseEventArgs e)
		{
			// Only a release after an accepted press switches to Select, so the next press moves a
			// point instead of adding one.
			if(this.nWorkMode == (int)WorkMode.Drag)
				this.nWorkMode = (int)WorkMode.Select;
		}

		/// <summary>
		/// Moves the selected point to pnt, in screen coordinates, within the same bounds a press
		/// uses; interior points are also held between their neighbours. Does nothing when no point
		/// is selected.
		/// </summary>
		private void ChangeSelectedPointPosition(Point pnt)
		{
			if(this.nCurPont != -1)
			{
				Point newpoint = pnt;
				int x = ((Point)this.slHistogram.GetByIndex(this.nCurPont)).X;
				if((this.slHistogram.Count - 2 == this.nCurPont) || (this.nCurPont == 0))
				{
					newpoint.X = x;
					if(newpoint.Y > this.nStartY + 0xff)
						newpoint.Y = this.nStartY + 0xff;
					if(newpoint.Y < this.nStartY)
						newpoint.Y = this.nStartY;

					if((this.slHistogram.Count > this.nCurPont) && (this.nCurPont >= 0))
					{
						this.slHistogram.SetByIndex(this.nCurPont, newpoint);
					}
					// Moving the right end point drags the key-256 entry along, one pixel to its
					// right at the same height.
					if(this.slHistogram.Count - 2 == this.nCurPont)
					{
						newpoint.X += 1;
						if((this.slHistogram.Count > this.nCurPont + 1) && (this.nCurPont + 1 >= 0))
						{
							this.slHistogram.SetByIndex(this.nCurPont + 1, newpoint);
						}
					}
					Refresh(null);
					return;
				}

				// Only interior points reach here, so indexes nCurPont - 1 and nCurPont + 1 both
				// exist.
				int xLeft = ((Point)this.slHistogram.GetByIndex(this.nCurPont - 1)).X;
				int xRight = ((Point)this.slHistogram.GetByIndex(this.nCurPont + 1)).X;
				if(newpoint.X < this.nStartX)
					newpoint.X = this.nStartX;
				// Interior points stay at least nPointDistance from both neighbours, e.g.
				// neighbours at 15 and 79 allow X from 31 to 63. If the neighbours are closer than
				// 32 apart, the point stays halfway between them.
				if(newpoint.X < xLeft + this.nPointDistance)
					newpoint.X = xLeft + this.nPointDistance;
				if(newpoint.X > xRight - this.nPointDistance)
					newpoint.X = Math.Max(xRight - this.nPointDistance, (xLeft + xRight + 1) / 2);
				if(newpoint.Y > this.nStartY + 0xff)
					newpoint.Y = this.nStartY + 0xff;
				if(newpoint.Y < this.nStartY)
					newpoint.Y = this.nStartY;

				// Remove then Add re-keys the point by its new X. nCurPont is not changed, which
				// relies on the point sorting back into the same slot between its neighbours. This
				// branch doesn't repaint; SelectedPoint's setter does.
				int key = newpoint.X - this.nStartX;
				this.slHistogram.RemoveAt(this.nCurPont);
				this.slHistogram.Add(key,newpoint);
			}
		}

		private void HistogramCurveCtl_Resize(object sender, EventArgs e)
		{
			// Any resize is undone: the control stays a square of 0x102 + nBarHeight pixels.
			base.Width = 0x102 + this.nBarHeight;
			base.Height = 0x102 + this.nBarHeight;
			base.Size = new System.Drawing.Size(base.Width, base.Height);
		}	
		public void HistogramCurveCtl_KeyDown(object sender, KeyEventArgs e)
		{
			// Only interior points can be deleted; index 0, the right end point at Count - 2 and
			// the key-256 entry stay.
			if((e.KeyCode == Keys.Delete) && (this.nCurPont > 0) && (this.nCurPont < this.slHistogram.Count - 2))
			{
				this.slHistogram.RemoveAt(this.nCurPont);
				this.nCurPont = -1;
				this.nWorkMode = (int)WorkMode.None;
				Refresh(null);
			}
		}
		/// <summary>
		/// Redraws the spline alone, 1 pixel wide in white on black, then reads the pixels to get
		/// one Y per input level into arResultPoints.
		/// </summary>
		private void PrepareResultPoints()
		{
			int x;

			this.testDC.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
			Brush bgBrush = new System.Drawing.SolidBrush(Color.Black);
			this.testDC.FillRectangle(bgBrush, 0, 0, this.testBmp.Width, this.testBmp.Height);

			for(int i=0; i<this.slHistogram.Count; i++)
			{
				this.arCurvePoints[i] = (Point)this.slHistogram.GetByIndex(i);
				this.arCurvePoints[i].Offset(this.pntResultOffset.X, this.pntResultOffset.Y);
			}
	
			int n = this.slHistogram.Count - 1;
			Pen curvePen = new Pen(Color.White, 1);
				this.testDC.DrawCurve(curvePen, this.arCurvePoints, 0, n, 0.3F);

			Bitmap shBmp = (Bitmap)this.testBmp.Clone();
			// Locked as 24 bits per pixel, so a pixel is 3 bytes and a row is stride bytes; a
			// non-zero first byte means the white curve touched that pixel.
			BitmapData bmData = shBmp.LockBits(new System.Drawing.Rectangle(0, 0, this.testBmp.Width, this.testBmp.Height),
				ImageLockMode.WriteOnly | 
				ImageLockMode.ReadOnly, 
				PixelFormat.Format24bppRgb);
			unsafe
			{
				IntPtr source = bmData.Scan0;
				int stride = bmData.Stride;
				// Level 0 is the start point in plot coordinates: its screen X becomes 0 and
				// nStartY is taken off Y, so Y 0 is the top row.
				this.arResultPoints[0] = (Point)this.slHistogram.GetByIndex(0);
				x = this.arResultPoints[0].X;
				int	y = nStartY;
				
				this.arResultPoints[0].X -= x;
				this.arResultPoints[0].Y -= y;
				this.arResultPoints[0xff] = (Point)this.slHistogram.GetByIndex(this.slHistogram.Count - 2);
				this.arResultPoints[0xff].X -= x;
				this.arResultPoints[0xff].Y -= y;

				byte* curpixel = (byte*)((void*)source);
				int ws = testBmp.Width;
				int hs = testBmp.Height;
				int ptrBottom = 0;
				int ptrTop = 0;
				// Each level j starts at the previous level's Y in column x + j and searches
				// outward, one row up and one row down per step, until a pointer meets a curve
				// pixel.
				for(int j=1;j<256;j++)
				{
					ptrBottom = stride*this.arResultPoints[j-1].Y + (j + x)*3;
					ptrTop = ptrBottom;					
					this.arResultPoints[j].Y = this.arResultPoints[j-1].Y;
					n = 0;
					int Cy = this.arResultPoints[j].Y + nStartY;
					int h = this.arResultPoints[j].Y;
					// h caps the search at the larger of the distances to the top and bottom, at
					// least 128: previous Y 50 gives 205, Y 200 gives 200.
					if(h < 128) h = 255 - h;
					while((curpixel[ptrBottom] == 0) && (curpixel[ptrTop] == 0) && (n < h))
					{
						n++;
						// Each pointer stops at its plot edge while n keeps counting.
						if((Cy - n) > nStartY)
						{
							ptrBottom = ptrBottom - stride;
						}
						if((Cy + n) < 256)
						{
							ptrTop = ptrTop + stride;
						}
					}
					// n is the distance to the row found; the pointers started one row above the
					// previous level's row, hence the -nStartY. Only one of two hits counts.
					// write result value
					this.arResultPoints[j].X = j;

					// Example: previous Y 100, curve found 3 rows up, so n = 3 and Y = 100 - (3 +
					// 1) = 96, which ResultLevels turns into 255 - 96 = 159. If neither pointer
					// finds the curve, Y keeps the previous level's value.
					if((curpixel[ptrBottom] != 0) && (n >= 0))
						this.arResultPoints[j].Y = this.arResultPoints[j].Y - (n + nStartY);
					else if((curpixel[ptrTop] != 0) && ((n - nStartY) < 256))
						this.arResultPoints[j].Y = this.arResultPoints[j].Y + (n - nStartY);
					if(this.arResultPoints[j].Y < 0)
						this.arResultPoints[j].Y = 0;
				}
			}
			shBmp.UnlockBits(bmData);
		}
		
		[Bindable(true), Category("Appearance"), Description("Hold the Result levels")]
		public byte[] ResultLevels
		{
			get
			{
				// Every read traces the curve afresh and turns each Y into the output level 255 -
				// Y, so a curve on the top row gives 255.
				byte yResult = 0;
				byte[] bytesResult = new byte[256];

				this.PrepareResultPoints();

				for(int i=0; i<0x100; i++)
				{
					yResult = (byte)Math.Min(0xff - arResultPoints[i].Y, 0xff);
					if(yResult < 0)
						yResult = 0;
					bytesResult[i] = yResult;
				}
				return bytesResult;
			}
		}

		[Bindable(true), Category("Appearance"), Description("Hold the array with points of the curve")]
		public string CurvePoints
		{
			get
			{
				// Writes every entry, the key-256 one included, as Point text such as
				// {X=15,Y=256}, separated by spaces.
				String strPoints = "";
				for(int i=0; i<slHistogram.Count; i++)
				{
					strPoints += ((Point)slHistogram.GetByIndex(i)).ToString() + " ";
				}
				return strPoints;
			}
			set
			{
				// Reads the getter's format back: whitespace separates points, braces and X=/Y=
				// are stripped, and the numbers are split at the comma. Two points with one X make
				// Add throw, as do numbers outside the Int16 range; an empty string fails too,
				// since its single element has no second number.
				String strPoints = value;
				SortedList slOld = (SortedList)slHistogram.Clone();
				try
				{
					strPoints = strPoints.Trim();
					String[] ar = strPoints.Split(null);
					// The list is cleared before parsing; on bad input the previous points are put
					// back.
					slHistogram.Clear();
					for(int i=0; i<ar.Length; i++)
					{
						String strEl = ar[i].Replace("{", "");
						strEl = strEl.Replace("}", "");
						strEl = strEl.Replace("X=", "");
						strEl = strEl.Replace("Y=", "");
						
						String[]	arS = strEl.Split(new Char[]{','});

						int	X = System.Convert.ToInt16(arS[0]);
						int	Y = System.Convert.ToInt16(arS[1]);

						int nKey = X - this.nStartX;
						
						Point pCur = new Point(X, Y);
						slHistogram.Add(nKey, pCur);
					}
					this.Refresh(null);
				}
				catch(Exception)
				{
					slHistogram = slOld;
					MessageBox.Show("Invalid content of the file",    
						"Error",   
						MessageBoxButtons.OK );
                }
			}
		}
		[Bindable(true), Category("Appearance"), Description("Sets the Color for the bottom gradient bar")]
		public Color BarColor      
		{
			get
			{
				return this.barColor;
			}
			set
			{
				// The value is only stored, so the new colour shows at the next paint.
				this.barColor = value;
			}
		}

		[Bindable(true), Category("Appearance"), Description("Hold the selected Point")]
		public Point SelectedPoint      
		{
			get
			{
				// Converts to level coordinates with Y flipped: the start point (15, 256) reads as
				// (0, 0) and the end point (270, 1) as (255, 255).
				if(this.nCurPont != -1)
				{
					Point p = (Point)this.slHistogram.GetByIndex(this.nCurPont);
					p.X -= this.nStartX;
					p.Y -= this.nStartY;
					p.Y = 255 - p.Y;
					return p;
				}
				else
				{
					return new Point(-1, -1);
				}
			}
			set
			{
				// Takes level units as the getter gives them: adds the origin and flips Y back.
				Point p = value;
				p.X += nStartX;
				p.Y = 255 - p.Y + nStartY;

				// With no selection nothing moves, and the control just repaints.
				this.ChangeSelectedPointPosition(p);
				this.Refresh(null);
			}
		}

		[Bindable(true), Category("Appearance"), Description("Hold the selected Point")]
		public Point CurrentPoint
		{
			get
			{
				// Same level conversion as SelectedPoint, clamped to 0 to 255 on both axes: e.g.
				// (10, 300) gives (0, 0).
				Point pRes = this.currentPoint;
				pRes.X -= this.nStartX;
				if(pRes.X < 0)
					pRes.X = 0;
				if(pRes.X > 0xff)
					pRes.X = 0xff;

				pRes.Y = 0xff - (pRes.Y - this.nStartY);
				if(pRes.Y < 0)
					pRes.Y = 0;
				if(pRes.Y > 0xff)
					pRes.Y = 0xff
						;
				return pRes;
			}
		}

		[Bindable(true), Category("Appearance"), Description("Show whether a point is selected")]
		public bool ExistSelectedPoint
		{
			get
			{
				return this.nCurPont != -1;
			}
		}

		[Bindable(true), Category("Appearance"), Description("Sets the Color for the selected levels of the histogram")]
		public Color HistogramColor      
		{
			get
			{
				return this.histogramColor;
			}
			set
			{
				// The histogram image is built only in the Histogram setter, so a new colour shows
				// once Histogram is next set.
				this.histogramColor = value;
				this.Refresh(null);
			}
		}

		[Bindable(true), Category("Appearance"), Description("Show or hide the gradient bar")]
		public bool ShowGradientBar      
		{
			get
			{
				return this.bShowGradientBar;
			}
			set
			{
				this.bShowGradientBar = value;
				// Hiding the bar sets nBarHeight to 0; showing it again gives back its 14 pixels.
				if(!(this.bShowGradientBar))
					nBarHeight = 0;
				else
					nBarHeight = 14;
				// nStartX keeps the value set in the constructor, so the plot and its points stay
				// in place while the frame and bars that Refresh derives from nBarHeight change.
				this.Refresh(null);
			}
		}
		
		[Bindable(true), Category("Appearance"), Description("Hold the histogram data")]
		public int[] Histogram      
		{
			set
			{
				// Needs at least 256 entries; null hides the histogram, since Refresh draws it
				// only when arHistogram is set.
				this.arHistogram = value;
				if(this.arHistogram != null)
				{
					this.nMin = this.arHistogram[0];
					this.nMax = this.arHistogram[0];
					this.lPixels = 0;
					int i;
					for(i=1; i<0x100; i++)
					{
						if(this.arHistogram[i] > this.nMax)
							this.nMax = this.arHistogram[i];
						if(this.arHistogram[i] < this.nMin)
							this.nMin = this.arHistogram[i];
						this.lPixels+= this.arHistogram[i];			
					}

					Brush	bgBrush = new System.Drawing.SolidBrush(this.BackColor);
					histoBmp = new Bitmap(256, 160);
					histoDC = Graphics.FromImage(histoBmp);
					this.histoDC.FillRectangle(bgBrush, 0, 0, 256, 256);

					if(this.arHistogram != null)
					{
						Pen histoPen = new Pen(this.histogramColor);
						histoPen.Width = 1;

						int begin = 0xff;
						int end = 160;
						// Scaled so the largest bin reaches row 0: with nMax 1000, a bin of 500
						// gives 500 x 0.16 = 80, a line from row 255 up to row 80, of which rows
						// 80 to 159 fall inside the image.
						double	ratio = (double)end/(double)this.nMax;
						
						for(i=0; i<0x100; i++)
						{
							int	curVal = this.arHistogram[i];
							curVal = (int)(curVal*ratio);
							curVal = end - curVal;
							this.histoDC.DrawLine(histoPen, i, begin, i, curVal);
						}
					}
				}
				this.Refresh(null);
			}
		}
		[Bindable(true), Category("Appearance"), Description("Show/Hide histogram data")]
		public bool ShowHistogram      
		{
			get
			{
				return this.bShowHistogram;
			}
			set
			{
				this.bShowHistogram = value;
				this.Refresh(null);
			}
		}
	}
}
