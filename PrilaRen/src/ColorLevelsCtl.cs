/*
 * Provides a horizontal control with three triangular markers that set the left, middle and right
 * levels inside a total range (0 to 255 by default). Level values (rangeMin, rangeMiddle,
 * rangeMax) and marker pixel positions (PosL, PosM, PosR) are kept in step by Range2Pos and
 * Pos2Range. OnPaint recomputes positions from the levels and stores each triangle's vertices. The
 * mouse handlers hit-test against those vertices, move a marker, and convert back to levels. While
 * dragging, the middle marker keeps its proportional place between the outer two, and subscribers
 * get LevelsChanging per move and LevelsChanged on release or on a property set.
 */
#region Using directives

using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

#endregion

namespace PrilaRen
{
	/// <summary>
	/// Control with three markers for adjusting color levels.
	/// </summary>
	public class ColorLevelsCtl : System.Windows.Forms.UserControl
	{
		#region Delegates

		/// <summary>
		/// Both events are raised with EventArgs.Empty, so handlers must read the levels back
		/// through the properties.
		/// </summary>
		public delegate void LevelsChangedEventHandler(object sender, System.EventArgs e);
		public delegate void LevelsChangingEventHandler(object sender, System.EventArgs e);

		#endregion

		#region Events

		public event LevelsChangedEventHandler LevelsChanged;
		public event LevelsChangingEventHandler LevelsChanging;

		#endregion

		#region Instance types

		/// <summary>
		/// Records the marker last pressed; it is reset to none only by OnLeave, not by mouse
		/// release.
		/// </summary>
		private enum ActiveMarkType: int
		{
			none =0,
			left =1,
			middle =2,
			right=3
		};

		#endregion

		#region Private instance variables

		private Color colorLeftRange = Color.Black; 
		private Color colorRightRange = Color.White;
		private Color colorMiddleRange = Color.LightGray;
		private Color colorShadowLight = Color.FromKnownColor(KnownColor.ControlLightLight);
		private Color colorShadowDark = Color.FromKnownColor(KnownColor.ControlDarkDark);
		// Dynamic range
		private double Minimum = 0;
		private double Maximum = 255;
		// range value
		private double rangeMin = 0, rangeMiddle = 128, rangeMax = 255;
		/// <summary>
		/// Ratio (right - left) / (middle - left), used to place the middle proportionally when an
		/// outer marker or level moves. With the defaults 0/128/255 it becomes about 1.992 once a
		/// setter recomputes it.
		/// </summary>
		private double levelKoef = 0.5;
		private ActiveMarkType ActiveMark = ActiveMarkType.none;
		private int BarHeight = 12;
		private int MarkWidth = 10;
		private int MarkHeight = 7;
		/// <summary>
		/// Pixel X of each marker's tip, measured in control coordinates.
		/// </summary>
		private int PosL = 0, PosM = 0, PosR = 0;
		/// <summary>
		/// Triangle vertices from the last paint, tip first, then base right, then base left; the
		/// mouse handlers build hit rectangles from them.
		/// </summary>
		private Point[] LMarkPnt = new Point[3];
		private Point[] MMarkPnt = new Point[3];
		private Point[] RMarkPnt = new Point[3];
		private bool MoveLMark = false;
		private bool MoveMMark = false;
		private bool MoveRMark = false;
		private bool ShowBar=false;
		/// <summary>
		/// Set in OnPaint to half a marker plus one pixel in from each edge (6 and Width-6 for
		/// MarkWidth 10); the conversions and drags depend on these values.
		/// </summary>
		private int XPosMin, XPosMax;
		
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		#endregion

		public ColorLevelsCtl()
		{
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
			this.Name = "ColorLevelsCtl";
			this.Size = new System.Drawing.Size(344, 64);
			this.Resize += new System.EventHandler(this.OnResize);
			this.Load += new System.EventHandler(this.OnLoad);
			this.SizeChanged += new System.EventHandler(this.OnSizeChanged);
			this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.OnMouseUp);
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.OnPaint);
			this.Leave += new System.EventHandler(this.OnLeave);
			this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.OnMouseMove);
			this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnMouseDown);

		}
		#endregion

		#region public functions

		/// <summary>
		/// Set current levels.
		/// </summary>
		public void SetLevels(int left, int middle, int right)
		{
			// Middle is assigned last, because the RangeMinimum and RangeMaximum setters each
			// recompute the middle proportionally; this lets the given middle win. Each setter
			// raises LevelsChanged, so one call raises it three times. RangeMinimum is clamped
			// against the current rangeMax, so a left above the old right ends at the old right.
			RangeMinimum    = left;
			RangeMaximum	= right;
			RangeMiddle		= middle;
			Range2Pos();
			this.Invalidate(true);
		}
		
		/// <summary>
		/// Set min and max level.
		/// </summary>
		public void SetRangeLimit(double left, double right)
		{
			// The bounds are stored without clamping the current levels to them; only the marker
			// positions are recomputed.
			Minimum = left;
			Maximum = right;
			Range2Pos();
			this.Invalidate(true);
		}
		#endregion

		#region private functions

		private void Pos2Range()
		{// сместить границы
			int w, ww;
			w = base.Width;// размер поля кнопок
			// Usable pixel span, which equals XPosMax - XPosMin for an even MarkWidth. With Width
			// 344 this is 332.
			ww = w - MarkWidth - 2;
			// Maps pixels back to levels and rounds to whole values. With the defaults, PosM 173
			// gives 255 * 167 / 332 = 128.27, so 128.
			rangeMin    = Minimum + (int)Math.Round((Maximum - Minimum)*(PosL-XPosMin)/(double)ww);
			rangeMiddle = Minimum + (int)Math.Round((Maximum - Minimum)*(PosM-XPosMin)/(double)ww);
			rangeMax    = Minimum + (int)Math.Round((Maximum - Minimum)*(PosR-XPosMin)/(double)ww);
		}

		private void Range2Pos()
		{
			int w, ww;
			w = base.Width;// размер поля кнопок
			ww = w - MarkWidth - 2;
			// Inverse of Pos2Range. With Width 344 and levels 0/128/255, this gives PosL 6, PosM 6
			// + round(332 * 128 / 255) = 173, and PosR 338.
			PosL = XPosMin +(int)Math.Round(ww*(rangeMin - Minimum)/(double)(Maximum - Minimum));
			PosM = XPosMin +(int)Math.Round(ww*(rangeMiddle - Minimum)/(double)(Maximum - Minimum));
			PosR = XPosMin +(int)Math.Round(ww*(rangeMax - Minimum)/(double)(Maximum - Minimum));
		}
		#endregion

		#region Control handlers
		private void OnPaint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			e.Graphics.SmoothingMode = SmoothingMode.HighQuality;

			int dy = base.Height;
			int dx = base.Width;

			Pen boxRightPen		= new Pen(colorRightRange);
			Pen borderPen		= new Pen(Color.Black);
			Pen lineDarkPen		= new Pen(colorShadowLight);
			Pen lineLightPen	= new Pen(colorShadowDark);

			SolidBrush lightBrush	= new SolidBrush(colorShadowLight);
			SolidBrush darkBrush	= new SolidBrush(colorShadowDark);

			SolidBrush leftbarBrush	= new SolidBrush(colorLeftRange);
			SolidBrush middlebarBrush = new SolidBrush(colorMiddleRange);
			SolidBrush rightbarBrush = new SolidBrush(colorRightRange);

			Rectangle	BarRect	= new Rectangle(MarkWidth, 0, dx-MarkWidth, BarHeight-1);
			Brush		BarBrush = new LinearGradientBrush(BarRect, colorLeftRange, colorRightRange, LinearGradientMode.Horizontal);
			
			int middle = base.Width/2;

			XPosMin = MarkWidth/2+1;
			XPosMax = dx-MarkWidth/2-1;

			// control PositionL
			if(PosL<XPosMin)	PosL = XPosMin;
			if(PosL>XPosMax)	PosL = XPosMax;

			// control PositionR
			if(PosR>XPosMax) PosR = XPosMax;
			if(PosR<XPosMin) PosR = XPosMin;
						
			// Make actual level's position
			Range2Pos();

			int MarkBottom = (dy-BarHeight)/2;

			// Рисуем кнопки
			if(ShowBar)
			{

				e.Graphics.FillRectangle(BarBrush,BarRect);
				e.Graphics.DrawRectangle(borderPen,BarRect);
				// The marker tips are placed just under the gradient bar. Without the bar, they
				// sit two pixels under a one-pixel top line.
				MarkBottom =BarHeight+1;
			} 
			else 
			{
				e.Graphics.DrawLine(borderPen, MarkWidth/2, 0, dx-MarkWidth/2, 0);//Полоска бара - верхняя
				MarkBottom = 2;
			}

			// Перемещаем уголки

			// правый уголок
			RMarkPnt[0].X = PosR;
			RMarkPnt[0].Y = MarkBottom;

			RMarkPnt[1].X = PosR + MarkWidth/2;
			RMarkPnt[1].Y = MarkBottom + MarkHeight;

			RMarkPnt[2].X = PosR - MarkWidth/2;
			RMarkPnt[2].Y = MarkBottom + MarkHeight;

			e.Graphics.FillPolygon(rightbarBrush, RMarkPnt);
			e.Graphics.DrawPolygon(borderPen, RMarkPnt);

			// срединный уголок
			MMarkPnt[0].X = PosM;
			MMarkPnt[0].Y = MarkBottom;

			MMarkPnt[1].X = PosM + MarkWidth/2;
			MMarkPnt[1].Y = MarkBottom + MarkHeight;

			MMarkPnt[2].X = PosM - MarkWidth/2;
			MMarkPnt[2].Y = MarkBottom + MarkHeight;

			e.Graphics.FillPolygon(middlebarBrush, MMarkPnt);
			e.Graphics.DrawPolygon(borderPen, MMarkPnt);

			// The left marker is drawn last, so it lies on top where markers overlap.
			LMarkPnt[0].X = PosL;
			LMarkPnt[0].Y = MarkBottom;

			LMarkPnt[1].X = PosL + MarkWidth/2;
			LMarkPnt[1].Y = MarkBottom + MarkHeight;

			LMarkPnt[2].X = PosL - MarkWidth/2;
			LMarkPnt[2].Y = MarkBottom + MarkHeight;

			e.Graphics.FillPolygon(leftbarBrush, LMarkPnt);
			e.Graphics.DrawPolygon(borderPen,LMarkPnt);

			boxRightPen.Dispose(); borderPen.Dispose(); lineDarkPen.Dispose(); lineLightPen.Dispose();
			lightBrush.Dispose(); darkBrush.Dispose(); leftbarBrush.Dispose();
			middlebarBrush.Dispose(); rightbarBrush.Dispose(); BarBrush.Dispose();
		}

		private void OnMouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{

			// Hit areas span each triangle's base width and start one pixel above the tip. They
			// are MarkHeight + 4 tall, so they extend a few pixels below the base.
			Rectangle LMarkArea = new Rectangle(LMarkPnt[2].X, LMarkPnt[0].Y-1, LMarkPnt[1].X-LMarkPnt[2].X, LMarkPnt[1].Y-LMarkPnt[0].Y+4);
			Rectangle MMarkArea = new Rectangle(MMarkPnt[2].X, MMarkPnt[0].Y-1, MMarkPnt[1].X-MMarkPnt[2].X, MMarkPnt[1].Y-MMarkPnt[0].Y+4);
			Rectangle RMarkArea = new Rectangle(RMarkPnt[2].X, RMarkPnt[0].Y-1, RMarkPnt[1].X-RMarkPnt[2].X, RMarkPnt[1].Y-RMarkPnt[0].Y+4);
			
			// The proportion is recaptured at each press. A middle that coincides with an outer
			// marker is nudged 3 pixels inward so that PosM - PosL is not zero in the division.
			if(PosR-PosM >0 || PosM-PosL>0)
			{
				if(PosR == PosM)
					PosM -= 3;
				if(PosL == PosM)
					PosM += 3;
				levelKoef = (PosR-PosL)/(double)(PosM-PosL);
			} 

			int middle = base.Width/2;
			// When markers overlap, the one tested first is grabbed. In the right half, the left
			// marker is tested first; in the left half, the right marker is tested first.
			if(e.X >= middle)// если правая половина
			{
				// сначала черный треугольник
				if(LMarkArea.Contains(e.X, e.Y))
				{
					// Capturing the mouse keeps MouseMove and MouseUp coming to this control while
					// the pointer drags outside it.
					Capture = true;
					MoveLMark = true;
					ActiveMark = ActiveMarkType.left;
					base.Invalidate(true);
				}
					// потом серый (в середине)
				else if(MMarkArea.Contains(e.X, e.Y))
				{
					Capture = true;
					MoveMMark = true;
					ActiveMark = ActiveMarkType.middle;
					base.Invalidate(true);
				}
					// и в конце белый
				else if(RMarkArea.Contains(e.X, e.Y))
				{
					Capture = true;
					MoveRMark = true;
					ActiveMark = ActiveMarkType.right;
					base.Invalidate(true);
				}
			}
			else// левая половина
			{// сначала белый треугольник
				if(RMarkArea.Contains(e.X, e.Y))
				{
					Capture = true;
					MoveRMark = true;
					ActiveMark = ActiveMarkType.right;
					base.Invalidate(true);
				}
				else if(MMarkArea.Contains(e.X, e.Y))
				{
					Capture = true;
					MoveMMark = true;
					ActiveMark = ActiveMarkType.middle;
					base.Invalidate(true);
				}
				else if(LMarkArea.Contains(e.X, e.Y))
				{
					Capture = true;
					MoveLMark = true;
					ActiveMark = ActiveMarkType.left;
					base.Invalidate(true);
				}
			}
		}

		private void OnMouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// LevelsChanged is raised on every release, including a click that grabbed no marker.
			Capture = false;
			MoveLMark = false;
			MoveMMark = false;
			MoveRMark = false;
			// Fire changed event.
			OnLevelsChanged(EventArgs.Empty);
		}

		private void OnMouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			int dy = base.Height;
			int dx = base.Width;

			double lpos = (double)rangeMin*dx/(Maximum - Minimum);
			double rpos = (double)rangeMax*dx/(Maximum - Minimum);

			Rectangle LMarkArea = new Rectangle(LMarkPnt[2].X, LMarkPnt[0].Y, LMarkPnt[1].X-LMarkPnt[2].X, LMarkPnt[1].Y-LMarkPnt[0].Y);
			Rectangle MMarkArea = new Rectangle(MMarkPnt[2].X, MMarkPnt[0].Y, MMarkPnt[1].X-MMarkPnt[2].X, MMarkPnt[1].Y-MMarkPnt[0].Y);
			Rectangle RMarkArea = new Rectangle(RMarkPnt[2].X, RMarkPnt[0].Y, RMarkPnt[1].X-RMarkPnt[2].X, RMarkPnt[1].Y-RMarkPnt[0].Y);

			if(MoveLMark == true)
			{
				PosL = e.X;
				if(PosL < XPosMin)		PosL = XPosMin;
				if(PosL > XPosMax)	PosL = XPosMax;
				
				// Keeps the middle at the same fraction of the span. From 6/173/338 (levelKoef
				// about 1.988), dragging left to 100 gives 238 / 1.988 + 100.5 = 220.2, so 220.
				PosM = (int)((PosR-PosL)/levelKoef + PosL +0.5); 
				
				// Keeps the middle one pixel right of the left marker, then within the right
				// marker.
				if(PosM <= PosL)	PosM = (PosL +1);
				if(PosR < PosM)	PosM = PosR;
				if(PosL > PosM)	PosM = PosL;

				Pos2Range();
				ActiveMark = ActiveMarkType.left;
				// Refresh paints at once, so the marker follows the pointer before subscribers
				// handle LevelsChanging.
				this.Refresh();
				OnLevelsChanging(EventArgs.Empty);
			}
			if(MoveMMark == true)
			{
				PosM = e.X;
				if(PosM < XPosMin)	PosM = XPosMin;
				if(PosM > XPosMax)	PosM = XPosMax;
				
				// The middle marker is bounded by the outer markers and does not push them.
				if(PosR < PosM)	PosM = PosR;
				if(PosL > PosM)	PosM = PosL;

				Pos2Range();
				ActiveMark = ActiveMarkType.middle;
				this.Refresh();
				OnLevelsChanging(EventArgs.Empty);
			}
			if(MoveRMark == true)
			{
				PosR = e.X;
				if(PosR > XPosMax)	PosR = XPosMax;
				if(PosR < XPosMin)	PosR = XPosMin;

				PosM = (int)((PosR-PosL)/levelKoef + PosL +0.5);
				
				// A middle pushed onto or past the right marker is set back 3 pixels, which is the
				// same margin OnMouseDown uses.
				if(PosM >= PosR)	PosM = (PosR-3);
				if(PosR < PosM)	PosM = PosR;
				if(PosL > PosM)	PosM = PosL;

				Pos2Range();
				ActiveMark = ActiveMarkType.right;
				this.Refresh();
				OnLevelsChanging(EventArgs.Empty);
			}
		}

		private void OnResize(object sender, System.EventArgs e)
		{
			base.Invalidate(true);
		}

		private void OnLoad(object sender, System.EventArgs e)
		{
			// These styles enable double-buffered, fully owner-drawn painting, which avoids
			// flicker while dragging.
			SetStyle(ControlStyles.DoubleBuffer, true);
			SetStyle(ControlStyles.AllPaintingInWmPaint, true); 
			SetStyle(ControlStyles.UserPaint, true);

			// XPosMin is still 0 before the first paint, but OnPaint recomputes the positions
			// anyway.
			Range2Pos();
		}

		private void OnSizeChanged(object sender, System.EventArgs e)
		{
			base.Invalidate(true);
			base.Update();
		}

		private void OnLeave(object sender, System.EventArgs e)
		{
			ActiveMark = ActiveMarkType.none;
		}

		// Events
		public virtual void OnLevelsChanged(EventArgs e)
		{
			if (LevelsChanged != null)
				LevelsChanged(this, e);
		}		

		public virtual void OnLevelsChanging(EventArgs e)
		{
			if (LevelsChanging != null)
				LevelsChanging(this, e);
		}		
		#endregion

		#region Public Properties

		/// <summary>
		/// Set or get right side of range
		/// </summary>
		[Category("Appearance")]
		[Description("Set or get right side of range")]
		[Bindable( true ) ]
		public int RangeMaximum
		{
			get{	return (int)rangeMax; }
			set
			{
				// The proportion is taken from the levels before the change, so the middle keeps
				// its fraction. From 0/128/255, setting 200 gives 200 / 1.992 + 0.5 = 100.9, so
				// the middle becomes 100.
				levelKoef = (rangeMax-rangeMin)/(rangeMiddle-rangeMin);
				
				rangeMax = value;

				// контроль рабочего диапазона
				if(rangeMax < Minimum)
					rangeMax = Minimum;
				else if(rangeMax > Maximum)
					rangeMax = Maximum;
				
				// контроль взаимного положения
				if(rangeMax < rangeMin)
					rangeMax = rangeMin;
				
				// The cast truncates after adding 0.5, which rounds non-negative values to the
				// nearest whole number.
				rangeMiddle = (int)((rangeMax-rangeMin)/levelKoef + rangeMin +0.5);

				if(rangeMax < rangeMiddle)
					rangeMiddle = rangeMax;
				
				if(rangeMin > rangeMiddle)
					rangeMiddle = rangeMin;

				Range2Pos();
				base.Invalidate(true);
				// Fire changed event.
				OnLevelsChanged(EventArgs.Empty);
			}
		}

		/// <summary>
		/// Set or get middle value
		/// </summary>
		[Category("Appearance")]
		[Description("Set or get middle value")]
		[Bindable( true )]
		public int RangeMiddle
		{
			get{	return (int)rangeMiddle; }
			set
			{
				// Only the middle changes. It is clamped into the total range and then between the
				// current left and right levels.
				rangeMiddle = value;

				// контроль рабочего диапазона
				if(rangeMiddle< Minimum)
					rangeMiddle = Minimum;
				else if(rangeMiddle > Maximum)
					rangeMiddle = Maximum;
				
				if(rangeMiddle> rangeMax)
					rangeMiddle = rangeMax;
				
				if(rangeMiddle < rangeMin)
					rangeMiddle = rangeMin;

				Range2Pos();
				base.Invalidate(true);
				// Fire changed event.
				OnLevelsChanged(EventArgs.Empty);
			}
		}

		/// <summary>
		/// Set or get left side of range
		/// </summary>
		[Category("Appearance")]
		[Description("Set or get left side of range")]
		[Bindable( true ) ]
		public int RangeMinimum
		{
			get{	return (int)rangeMin; }
			set
			{
				// The proportion is captured before the change, as in RangeMaximum, so moving the
				// left level shifts the middle with it.
				levelKoef = (rangeMax-rangeMin)/(rangeMiddle-rangeMin);

				rangeMin = value;

				// контроль рабочего диапазона
				if(rangeMin < Minimum)
					rangeMin = Minimum;
				else if(rangeMin > Maximum)
					rangeMin = Maximum;
				
				// The left level may not pass the right level; the middle is then placed
				// proportionally and clamped between the two.
				if(rangeMin > rangeMax)
					rangeMin = rangeMax;
					
				rangeMiddle = (int)((rangeMax-rangeMin)/levelKoef + rangeMin +0.5);

				// контроль взаимного положения
				if(rangeMax < rangeMiddle)
					rangeMiddle = rangeMax;
				if(rangeMin > rangeMiddle)
					rangeMiddle = rangeMin;

				Range2Pos();
				base.Invalidate(true);
				// Fire changed event.
				OnLevelsChanged(EventArgs.Empty);
			}
		}

		/// <summary>
		/// Set or get right side of total range
		/// </summary>
		[Category("Appearance")]
		[Description("Set or get right side of total range")]
		[Bindable( true ) ]
		public int TotalMaximum
		{
			get{	return (int)Maximum; }
			set
			{
				// Only rangeMax is clamped to the new bound. No LevelsChanged event is raised
				// here.
				Maximum = value;
				// контроль рабочего диапазона
				if(rangeMax > Maximum)
					rangeMax = Maximum;
				Range2Pos();
				base.Invalidate(true);
			}
		}

		/// <summary>
		/// Set or get left side of total range
		/// </summary>
		[Category("Appearance")]
		[Description("Set or get left side of total range")]
		[Bindable( true ) ]
		public int TotalMinimum
		{
			get{	return (int)Minimum; }
			set
			{
				// Only rangeMin is clamped to the new bound, and no event is raised.
				Minimum = value;
				// контроль рабочего диапазона
				if(rangeMin < Minimum)
					rangeMin = Minimum;
				Range2Pos();
				base.Invalidate(true);
			}
		}

		/// <summary>
		/// Set or get RangeLeftColor
		/// </summary>
		[Category("Appearance")]
		[Description("Set or get RangeLeftColor")]
		[Bindable(true)]
		public Color RangeLeftColor
		{
			get
            {
				return colorLeftRange; 
			}
			set
			{
				colorLeftRange = value;
				// Average of the two colors plus 60 per channel. Black and White give 127 + 60 =
				// 187. Each channel is capped at 255, since FromArgb accepts only
				// 0 to 255.
				colorMiddleRange = Color.FromArgb(
					Math.Min(255, (colorLeftRange.R + colorRightRange.R)/2 + 60),
					Math.Min(255, (colorLeftRange.G + colorRightRange.G)/2 + 60),
					Math.Min(255, (colorLeftRange.B + colorRightRange.B)/2 + 60));
				this.Refresh();
			}
		}

		/// <summary>
		/// Set or get RangeRightColor
		/// </summary>
		[Category("Appearance")]
		[Description("Set or get RangeRightColor")]
		[Bindable(true)]
		public Color RangeRightColor
		{
			get
            {
				return colorRightRange;
			}
			set
			{
				colorRightRange = value;
				// Applies the same formula as RangeLeftColor, so the middle marker's color follows
				// whichever end color was set last.
				colorMiddleRange = Color.FromArgb(
					Math.Min(255, (colorLeftRange.R + colorRightRange.R)/2 + 60),
					Math.Min(255, (colorLeftRange.G + colorRightRange.G)/2 + 60),
					Math.Min(255, (colorLeftRange.B + colorRightRange.B)/2 + 60));
				this.Refresh();
			}
		}
	
		/// <summary>
		/// Show whether one of knobs is active
		/// </summary>
		[Category("Appearance")]
		[Description("Show whether one of knobs is active")]
		[ Bindable( true ) ]
		public bool ChangingMode
		{
			get
			{
				// True from the moment a marker is pressed until the control loses focus, because
				// releasing the mouse leaves ActiveMark set.
				bool res = true;
				if(ActiveMark == ActiveMarkType.none) res = false;
				return res;
			}
		}

		#endregion
	}
}
