using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace PrilaRen
{
	/// <summary>
	/// A bar from TotalMinimum to TotalMaximum with two marks under it that the user drags: the
	/// left mark (RangeLeftColor) sets RangeMinimum, the right one (RangeRightColor) RangeMaximum.
	/// </summary>
	public class ColorRangeBar : System.Windows.Forms.UserControl
	{
		#region Delegates and events

		public delegate void RangeChangingEventHandler(object sender, System.EventArgs e);
		public delegate void RangeChangedEventHandler(object sender, System.EventArgs e);

		/// <summary>
		/// Raised on every move of a dragged mark.
		/// </summary>
		public event RangeChangingEventHandler RangeChanging;
		/// <summary>
		/// Raised when a dragged mark is let go, and when RangeMinimum or RangeMaximum is set.
		/// </summary>
		public event RangeChangedEventHandler RangeChanged;

		#endregion

		#region Private instance variables

		private Color colorLeftRange = Color.Black;
		private Color colorRightRange = Color.White;
		private int nTotalMin = 0, nTotalMax = 255;
		private int nRangeMin = 0, nRangeMax = 255;
		/// <summary>
		/// The mark being dragged: 0 none, 1 left, 2 right.
		/// </summary>
		private int nActiveMark = 0;
		/// <summary>
		/// TotalMinimum sits MarkWidth/2+1 from the left edge and TotalMaximum as far from the right
		/// one, so a bar 271 wide gives one pixel per level from 0 to 255.
		/// </summary>
		private const int MarkWidth = 14;
		private const int BarHeight = 12;

		#endregion

		public ColorRangeBar()
		{
			SetStyle(ControlStyles.DoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
			this.Size = new Size(271, 24);
		}

		#region Positions and painting

		protected int LevelToPos(int nLevel)
		{
			return MarkWidth / 2 + 1 + (nLevel - nTotalMin) * (Width - MarkWidth - 2) / Math.Max(nTotalMax - nTotalMin, 1);
		}

		/// <summary>
		/// The level at x, kept within TotalMinimum..TotalMaximum.
		/// </summary>
		protected int PosToLevel(int x)
		{
			int nLevel = nTotalMin + (int)Math.Round((x - MarkWidth / 2 - 1) * (double)(nTotalMax - nTotalMin) / (Width - MarkWidth - 2));
			return Math.Min(Math.Max(nLevel, nTotalMin), nTotalMax);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			Rectangle rcBar = new Rectangle(LevelToPos(nTotalMin), 0, LevelToPos(nTotalMax) - LevelToPos(nTotalMin), BarHeight);
			FillBar(e.Graphics, rcBar);
			e.Graphics.DrawRectangle(Pens.Black, rcBar);
			DrawMark(e.Graphics, LevelToPos(nRangeMin), colorLeftRange);
			DrawMark(e.Graphics, LevelToPos(nRangeMax), colorRightRange);
		}

		/// <summary>
		/// Paints the bar: a gradient from RangeLeftColor to RangeRightColor.
		/// </summary>
		protected virtual void FillBar(Graphics g, Rectangle rcBar)
		{
			g.FillRectangle(new LinearGradientBrush(rcBar, colorLeftRange, colorRightRange, LinearGradientMode.Horizontal), rcBar);
		}

		/// <summary>
		/// A triangle under the bar pointing up at x.
		/// </summary>
		private void DrawMark(Graphics g, int x, Color color)
		{
			Point[] arPoints = { new Point(x, BarHeight + 1), new Point(x + MarkWidth / 2, Height - 1), new Point(x - MarkWidth / 2, Height - 1) };
			g.FillPolygon(new SolidBrush(color), arPoints);
			g.DrawPolygon(Pens.Black, arPoints);
		}

		#endregion

		#region Mouse

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			int nLeft = Math.Abs(e.X - LevelToPos(nRangeMin));
			int nRight = Math.Abs(e.X - LevelToPos(nRangeMax));
			if (Math.Min(nLeft, nRight) > MarkWidth / 2)
				return;
			// Of two marks on one spot, a press left of it takes the left mark.
			nActiveMark = (nLeft < nRight || (nLeft == nRight && e.X < LevelToPos(nRangeMin))) ? 1 : 2;
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			if (nActiveMark == 0)
				return;
			// A mark stops at the other one.
			if (nActiveMark == 1)
				nRangeMin = Math.Min(PosToLevel(e.X), nRangeMax);
			else
				nRangeMax = Math.Max(PosToLevel(e.X), nRangeMin);
			Invalidate();
			if (RangeChanging != null)
				RangeChanging(this, EventArgs.Empty);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			if (nActiveMark == 0)
				return;
			nActiveMark = 0;
			OnRangeChanged();
		}

		private void OnRangeChanged()
		{
			if (RangeChanged != null)
				RangeChanged(this, EventArgs.Empty);
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// True while a mark is dragged.
		/// </summary>
		[Browsable(false)]
		public bool ChangingMode
		{
			get { return nActiveMark != 0; }
		}

		public int RangeMinimum
		{
			get { return nRangeMin; }
			set
			{
				nRangeMin = Math.Min(Math.Max(value, nTotalMin), nRangeMax);
				Invalidate();
				OnRangeChanged();
			}
		}

		public int RangeMaximum
		{
			get { return nRangeMax; }
			set
			{
				nRangeMax = Math.Max(Math.Min(value, nTotalMax), nRangeMin);
				Invalidate();
				OnRangeChanged();
			}
		}

		public int TotalMinimum
		{
			get { return nTotalMin; }
			set
			{
				nTotalMin = value;
				nRangeMin = Math.Max(nRangeMin, value);
				nRangeMax = Math.Max(nRangeMax, value);
				Invalidate();
			}
		}

		public int TotalMaximum
		{
			get { return nTotalMax; }
			set
			{
				nTotalMax = value;
				nRangeMin = Math.Min(nRangeMin, value);
				nRangeMax = Math.Min(nRangeMax, value);
				Invalidate();
			}
		}

		public Color RangeLeftColor
		{
			get { return colorLeftRange; }
			set
			{
				colorLeftRange = value;
				Invalidate();
			}
		}

		public Color RangeRightColor
		{
			get { return colorRightRange; }
			set
			{
				colorRightRange = value;
				Invalidate();
			}
		}

		#endregion
	}
}
