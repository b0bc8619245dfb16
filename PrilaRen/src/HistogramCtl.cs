/*
 * Draws a 256-level histogram on an off-screen bitmap and copies that bitmap to the control. Each
 * level is one vertical line, and the picture can also show a border, a bottom gradient bar and
 * two bound markers. Assigning Histogram stores the counts, finds their maximum and total, and
 * repaints. The mouse handlers share nPosStart, nPosEnd and bSelectMode: hovering records one
 * level, and a press-drag-release with selection enabled paints a highlighted range straight into
 * the buffer. Count, Percentage and Level read that same state to report the pixels and levels
 * under the pointer or the selection.
 */
namespace PrilaRen
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;

	/// <summary>
	/// Dispaly the histogram 
	/// </summary>
	public class HistogramCtl : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Pixel count per level, indexed 0 to 255. nMax scales the column heights, and lPixels is
		/// the total that Percentage divides by.
		/// </summary>
		private int[] arHistogram;
		private int nMax, nMin;
		private long lPixels;
		/// <summary>
		/// nPosStart is the level where a drag began. nPosEnd is the current hover or drag level,
		/// or -1 when there is none.
		/// </summary>
		private int nPosStart, nPosEnd;
		// Try to avoid delay in drawings
		Bitmap offScreenBmp;
		Graphics offScreenDC;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null; 
		Color histogramColor = Color.Black;
		Color barColor = Color.White;
		Color boundColor = Color.Yellow;
		int nLeftBoundPos = 0;
		int nRightBoundPos = 255;
		bool bShowBoundMarkers = false;
		bool bShowBorder = true;
		bool bShowGradientBar = true;
		/// <summary>
		/// Pixels reserved at the bottom for the gradient bar; every vertical layout value
		/// subtracts it.
		/// </summary>
		int nBarHeight = 14;
		bool bSelectMode = false;
		bool bEnableSelection = false;
		bool bShowSelectedLevel = false;
		bool bShowCustomCursor = true;
		int nSelectedLevel = -1;
		/// <summary>
		/// Result of the last Count read, reused by Percentage.
		/// </summary>
		long lPixelsCount = 0;

		/// <summary>
		/// The buffer and its Graphics are created once and reused by every redraw. They are sized
		/// for 256 level columns plus a one-pixel border on each side.
		/// </summary>
		public HistogramCtl()
		{
			// Initial buffers for the histogram

			offScreenBmp = new Bitmap(258, 200);
			offScreenDC = Graphics.FromImage(offScreenBmp);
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
		private void InitializeComponent()
		{
			// 
			// HistogramCtl
			// 
			this.Name = "HistogramCtl";
			this.Size = new System.Drawing.Size(258, 112);
			this.Load += new System.EventHandler(this.HistogramCtl_Load);
			this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.HistogramCtl_MouseUp);
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.HistogramCtl_Paint);
			this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.HistogramCtl_MouseMove);
			this.MouseLeave += new System.EventHandler(this.HistogramCtl_MouseLeave);
			this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.HistogramCtl_MouseDown);

		}
		#endregion

		private void HistogramCtl_Load(object sender, System.EventArgs e)
		{
			if(bShowBorder)
			{
				// 256 level columns plus one border pixel on each side, so client column x shows
				// level x-1.
				Width = 256+2;
			}
			else
				Width = 256;

			// The custom cursor is loaded from the embedded resource only when both selection and
			// the custom cursor are on.
			if (bEnableSelection & bShowCustomCursor) 
				Cursor = new System.Windows.Forms.Cursor(GetType().Assembly.GetManifestResourceStream("PrilaRen.histo.cur"));
		}

		private void HistogramCtl_Paint(object sender, System.Windows.Forms.PaintEventArgs e) 
		{
			System.Drawing.Graphics g = e.Graphics;
			Refresh(g);
		}


		/// <summary>
		/// Rebuilds the whole picture in the buffer, which also wipes any drag highlight. It then
		/// copies the buffer to g, or to a Graphics created from the control when g is null.
		/// </summary>
		void Refresh(Graphics g) 
		{
			Brush bgBrush = new SolidBrush(this.BackColor);

			// erase all offscreen storage
			offScreenDC.FillRectangle(bgBrush, 0,0, Width, Height);

			// Get a Graphics instance
			if (g == null)
				g = CreateGraphics();

			// Calcul offset if one edge line is paint
			int nOffset = 0;
			g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
			offScreenDC.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

			// Perpared different pen to be used
			Pen borderPen = new Pen(Color.Black, 1);

			// Draw the border
			if(bShowBorder) 
			{
				nOffset++;
				int left, top, width, height;
				left = 0;
				top = 0;
				width = Width-1;
				height = Height-nBarHeight-1;
				offScreenDC.DrawRectangle(borderPen, left, top, width, height);
			}

			// Draw the bottom formment gradient bar
			if (bShowGradientBar) {
				Rectangle rectGradientDst = new Rectangle(0, Height-nBarHeight+1, Width-1, nBarHeight-1-1);
				Brush barBrush = new System.Drawing.Drawing2D.LinearGradientBrush(rectGradientDst, Color.Black, barColor, System.Drawing.Drawing2D.LinearGradientMode.Horizontal);
				offScreenDC.FillRectangle(barBrush, rectGradientDst);
				offScreenDC.DrawRectangle(borderPen, rectGradientDst);
			}
			// With no data yet, only the border and the gradient bar are shown.
			if(arHistogram == null) 
			{
				// Draw the current offscreen buffer to the display
				Rectangle r = new Rectangle(0,0,Width,Height);
				g.DrawImage(offScreenBmp,r,r,GraphicsUnit.Pixel );
				return;
			}

			// Draw the histogram
			Pen histogramPen = new Pen(histogramColor);
			histogramPen.Width = 1;
			// Example with a border, Height 112 and nBarHeight 14: the baseline and the usable
			// height are both 96. With nMax 480 the factor is 0.2, so a level holding 240 pixels
			// draws from y 96 up to y 48.
			int nInterMax = Height-nBarHeight-nOffset-1;
			int nIntHeight = Height-nOffset*2-nBarHeight;
			double dFactor = (double)nIntHeight/(double)nMax;
			for(int i=0; i<256;i++) {
				int nIntPixel = nIntHeight-(int)(arHistogram[i]*dFactor);
				offScreenDC.DrawLine(histogramPen, nOffset+i, nInterMax, nOffset+i, nIntPixel);
			}

			// Draw bound markers
			if(bShowBoundMarkers)
			{
				Pen boundPen = new Pen(boundColor, 1);
				// Markers run from the top inside the border down to the bar, at the x of their
				// level plus the border offset.
				Point ptStart = new Point(nOffset+nLeftBoundPos, nOffset);
				Point ptEnd = new Point(nOffset+nLeftBoundPos, Height-nBarHeight-nOffset-nOffset);
				offScreenDC.DrawLine(boundPen,ptStart, ptEnd);

				ptStart = new Point(nOffset+RightBoundPos, nOffset);
				ptEnd = new Point(nOffset+RightBoundPos, Height-nBarHeight-nOffset-nOffset);
				offScreenDC.DrawLine(boundPen,ptStart, ptEnd);
			}
			// Draw the current offscreen buffer to the display
			Rectangle r2 = new Rectangle(0,0,Width,Height);
			g.DrawImage(offScreenBmp,r2,r2,GraphicsUnit.Pixel );
		}

		/// <summary>
		/// A drag starts only above the gradient bar and only when selection is enabled. The x
		/// position is turned into a level clamped to 0..255.
		/// </summary>
		private void HistogramCtl_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if ((e.Y<(Height-BarHeight))&(bEnableSelection)) 
			{
				bSelectMode = true;
				nPosStart = e.X;
				if (bShowBorder) nPosStart--;
				if (nPosStart>255) nPosStart = 255;
				if (nPosStart<0) nPosStart = 0;
				// -1 tells MouseMove there is no earlier range to restore. The call then paints
				// the one-column selection at once.
				nPosEnd = -1;
				HistogramCtl_MouseMove(sender,e);
			}
		}

		/// <summary>
		/// Ends the drag on a release above the bar. Refresh redraws the plain histogram, and
		/// clearing bSelectMode makes Count and Level report only the release level.
		/// </summary>
		private void HistogramCtl_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (e.Y<(Height-BarHeight))
			{
				nPosEnd = e.X;
				if (bShowBorder) nPosEnd--;
				if (nPosEnd > 255) nPosEnd = 255;
				if (nPosEnd < 0) nPosEnd = 0;
				Refresh(null);
				bSelectMode = false;
			}
		}

		private void HistogramCtl_MouseLeave(object sender, System.EventArgs e)
		{
			// Makes Count return 0 and Level return an empty string until the pointer comes back.
			nPosEnd = -1;
		}

		// Update select levels
		private void HistogramCtl_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			int nOffset = 0;
			if (bShowBorder)
				nOffset++;
			int nCurPos = e.X - nOffset;
			if (nCurPos>255) nCurPos=255;
			if (nCurPos<0) nCurPos = 0;

			// When not dragging, only the hovered level is recorded and nothing is drawn.
			if ((arHistogram == null)|(!bSelectMode)) 
			{
				nPosEnd = nCurPos;
				return;
			}

			// Declare the graphics to draw in
			Graphics g = this.CreateGraphics();
			g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

			// Declare the pen to draw with
			Pen histogramPen = new Pen(Color.White);
			histogramPen.Width = 1;
			int nInterMax = Height-nBarHeight-nOffset*2;
			int nIntHeight = Height-nOffset*2-nBarHeight;
			double dFactor = (double)nIntHeight/(double)nMax;

			int nStart, nEnd, top, bottom, width;
			Pen erasePen;
			Pen drawSelectedPen;
			int l;
			// Redraws in normal colours the span covering nPosStart, the last nPosEnd and the new
			// position. Example: start 50, last 80, now 70 gives 50..80, so columns 71..80 lose
			// their highlight.
			if (nPosEnd>-1) 
			{
				// Restore the previously selected range
				nStart = Math.Min(nPosEnd, nCurPos);
				nStart = Math.Min(nStart, nPosStart);
				nEnd = Math.Max(nPosEnd, nCurPos);
				nEnd = Math.Max(nEnd, nPosStart);
				erasePen = new Pen(BackColor);
				drawSelectedPen = new Pen(histogramColor);
				for (l=nStart;l<=nEnd;l++) {
					int nIntPixel = (int)(arHistogram[l]*dFactor);
					int nEndY = nInterMax - nIntPixel;
					if (nInterMax!=nEndY) 
					{
						offScreenDC.DrawLine(drawSelectedPen, nOffset+l, nInterMax, nOffset+l, nEndY);
						offScreenDC.DrawLine(erasePen, nOffset+l, nEndY-1, nOffset+l, nOffset-1);
					} 
					else
						offScreenDC.DrawLine(erasePen, nOffset+l, nEndY, nOffset+l, nOffset-1);
				}
				erasePen.Dispose();
				drawSelectedPen.Dispose();
			}
			// Draw the select region in black
			nStart = Math.Min(nCurPos, nPosStart);
			// The highlight is a black block from the start level to the pointer, with the columns
			// redrawn in white over it. A zero-width span becomes a single black line.
			nStart = Math.Max(0, nStart);
			nEnd = Math.Max(nCurPos, nPosStart);
			nEnd = Math.Min(255, nEnd);
			int x = nOffset+nStart;
			int y = nOffset;
			width = nEnd-nStart;
			int height = Height - nBarHeight-1-2*nOffset;
			Brush blackBrush = new SolidBrush(Color.Black);
			if (width!=0)
				offScreenDC.FillRectangle(blackBrush,x,y,width,height);
			else {
				Pen blackPen = new Pen(Color.Black, 1);
				offScreenDC.DrawLine(blackPen, x,y, x,y+height);
				blackPen.Dispose();
			}
			// Draw the select histogram part
			for(l=nStart; l<=nEnd;l++) {
				int nIntPixel = (int)(arHistogram[l]*dFactor);
				int nEndY = nInterMax - nIntPixel;
				if (nInterMax!=nEndY)
					offScreenDC.DrawLine(histogramPen, nOffset+l, nInterMax, nOffset+l, nEndY-1);
			}
			// Draw the current offscreen buffer to the display
			Rectangle r = new Rectangle(0,1,Width,Height);
			// Only the buffer is updated here, so the highlight lasts until the next full Refresh.
			g.DrawImage(offScreenBmp,r,r,GraphicsUnit.Pixel );
			g.Dispose();
			histogramPen.Dispose();
			blackBrush.Dispose();

			// Stored so the next move knows which columns to restore.
			nPosEnd = nCurPos;
		}

		[Category("Appearance"),Description("Return the count of pixels for selected level(s)"), Bindable(true)]
		public long Count 
		{
			get 
			{
				// While dragging, sums the levels between start and end in either order; start 120
				// and end 100 sums levels 100..120. Otherwise returns the count of the level under
				// the pointer.
				lPixelsCount = 0;
				if (arHistogram == null) return lPixelsCount;
				if (!bSelectMode) 
				{
					if (nPosEnd > -1)
						lPixelsCount = arHistogram[nPosEnd];	
				} 
				else 
				{
					int nStart = nPosStart;
					int nEnd = nPosEnd;
					if (nPosEnd<nPosStart) 
					{
						nStart = nPosEnd;
						nEnd = nPosStart;
					}
					// Calculs the count for the given level selection
					for(int i=nStart;i<=nEnd;i++) 
					{
						lPixelsCount+=arHistogram[i];
					}
				}
				return lPixelsCount;
			}
		}

		[Category("Appearance"),Description("Return the count of pixels for selected level(s)"), Bindable(true)]
		public string Percentage 
		{
			get 
			{
				// Reuses the value left by the last Count read and recomputes only when it is
				// zero, so read Count first to get a current figure.
				double fPers = lPixelsCount;
				if (lPixelsCount == 0) fPers = Count;
				fPers = fPers*100/lPixels;
				string strPers = fPers.ToString();
				// Cuts the text to five characters, or four below 10: 12.34567 gives "12.34" and
				// 3.14159 gives "3.14".
				int nRemoveChar = 5;
				if (fPers <10) nRemoveChar = 4;
				if (strPers.Length > 5) 
					strPers = strPers.Substring(0,nRemoveChar);
				return strPers;	
			}
		}

		[Category("Appearance"),Description("Return the count of pixels for selected level(s)"), Bindable(true)]
		public string Level 
		{
			get 
			{
				string strLevel;
				// Outside a drag, returns an empty string unless nPosEnd is positive. During a
				// drag, returns "low - high".
				if (!bSelectMode) 
				{
					if (nPosEnd>0)
						strLevel = nPosEnd.ToString();
					else
						return "";
				} 
				else 
				{
					int nStart = nPosStart;
					int nEnd = nPosEnd;
					if (nPosEnd<nPosStart) 
					{
						nStart = nPosEnd;
						nEnd = nPosStart;
					}
					strLevel = nStart.ToString()+" - "+nEnd.ToString();
				}
				return strLevel;
			}
		}

		[Category("Appearance"),Description("Sets the Color for the bottom gradient bar"), Bindable(true)]
		public int BarHeight
		{
			get
			{
				return nBarHeight;
			}
			set
			{
				// Stores one more than the value given, so setting 13 makes the getter return 14.
				nBarHeight = value+1;
				Invalidate();
			}
		}

		[Category("Appearance"),Description("Sets the Color for the bottom gradient bar"), Bindable(true)]
		public Color BarColor
		{
			get
			{
				return barColor;
			}
			set
			{
				// Only stored; the new colour shows on the next repaint.
				barColor = value;
			}
		}

		[Category("Appearance"),Description("Sets the Color for the selected levels of the histogram"), Bindable(true)]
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

		[Category("Appearance"),Description("Show or hide the histogram border"), Bindable(true)]
		public bool ShowBorder
		{
			get
			{
				return bShowBorder;
			}
			set
			{
				bShowBorder = value;
				this.Refresh(null);
			}
		}

		[Category("Appearance"),Description("Enable or disable select mode"), Bindable(true)]
		public bool EnableSelection
		{
			get
			{
				return bEnableSelection;
			}
			set
			{
				bEnableSelection = value;
				// The custom cursor follows this flag whatever bShowCustomCursor holds.
				if (bEnableSelection)
					Cursor = new System.Windows.Forms.Cursor(GetType().Assembly.GetManifestResourceStream("PrilaRen.histo.cur"));
				else
					Cursor = System.Windows.Forms.Cursors.Default;
			}
		}

		[Category("Appearance"),Description("Show or hide the gradient bar"), Bindable(true)]
		public bool ShowGradientBar
		{
			get
			{
				return bShowGradientBar;
			}
			set
			{
				bShowGradientBar = value;
				// Hiding the bar gives its space back to the histogram. Showing it again does not
				// restore the old height; set BarHeight as well.
				if (!bShowGradientBar) nBarHeight = 0;
				Refresh(null);
			}
		}
		
		[Category("Appearance"),Description("Hold the histogram data"), Bindable(true)]
		public int[] Histogram
		{
			set
			{
				// The array must hold at least 256 entries. nMax, nMin and the total are computed
				// once here, so changing the array afterwards leaves them stale.
				arHistogram = value;
				nMin = arHistogram[0];
				nMax = arHistogram[0];
				lPixels = arHistogram[0];
				for(int i=1;i<256;i++) 
				{
					if (arHistogram[i]>nMax) nMax = arHistogram[i];
					if (arHistogram[i]<nMin) nMin = arHistogram[i];
					lPixels += arHistogram[i];
				}
				this.Refresh(null);
			}
		}

		[Category("Appearance"),Description("Sets the Color for the bound marker"), Bindable(true)]
		public Color BoundMarkerColor
		{
			get
			{
				return boundColor;
			}
			set
			{
				boundColor = value;
				Refresh(null);
			}
		}

		[Category("Appearance"),Description("Show or hide the bound markers"), Bindable(true)]
		public bool ShowBoundMarkers
		{
			get
			{
				return bShowBoundMarkers;
			}
			set
			{
				bShowBoundMarkers = value;
				Refresh(null);
			}
		}

		[Category("Appearance"),Description("Show or hide the selected level"), Bindable(true)]
		public bool ShowSelectedLevel
		{
			get
			{
				return bShowSelectedLevel;
			}
			set
			{
				bShowSelectedLevel = value;
				this.Refresh(null);
			}
		}

		[Category("Appearance"),Description("Change the selected level"), Bindable(true)]
		public int SelectedLevel
		{
			get
			{
				return nSelectedLevel;
			}
			set
			{
				nSelectedLevel = value;
				this.Refresh(null);
			}
		}

		[Category("Appearance"),Description("Change the position of the left bound marker"), Bindable(true)]
		public int LeftBoundPos
		{
			get
			{
				return nLeftBoundPos;
			}
			set
			{
				// A level 0..255; the marker is drawn at this level plus the border offset.
				nLeftBoundPos = value;
				this.Refresh(null);
			}
		}

		[Category("Appearance"),Description("Change the position of the right bound marker"), Bindable(true)]
		public int RightBoundPos
		{
			get
			{
				return nRightBoundPos;
			}
			set
			{
				nRightBoundPos = value;
				this.Refresh(null);
			}
		}
	}
}
