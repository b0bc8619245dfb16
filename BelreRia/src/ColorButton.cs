/*
 * Paints a button face as an inset rectangle filled with one color and outlined in black, by
 * intercepting paint messages. Each property setter stores its value and calls Invalidate so the
 * next paint uses it.
 */
using System.Drawing;
using System.Windows.Forms;
namespace BelreRia
{
	public class ColorButton : System.Windows.Forms.Button
	{
		#region Developer Editable Region

		private int nLeftOffset = 5;
		private int nRightOffset = 6;
		private int nTopOffset = 5;
		private int nBottomOffset = 6;
		/// <summary>
		/// Alpha of the outline pen, from 0 to 255.
		/// </summary>
		private int nTransperancy = 255;
		private Color color = Color.FromArgb(255,190,200,208);
		
		#endregion Developer Editable Region
		public ColorButton()
		{
			SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);

			UpdateStyles();
			
		}
		protected override void WndProc(ref System.Windows.Forms.Message message)
		{
			
     
			const int WM_PAINT = 0xf;
			if (message.Msg == WM_PAINT)
			{
				

				// With the default offsets on a 100 by 30 client area, Inflate gives 90 by 20 at
				// 5,5. Each subtraction below then takes 1, giving 89 by 19, which leaves margins
				// of 6 on the right and bottom.
				Rectangle clientArea = Rectangle.Inflate(ClientRectangle, -nLeftOffset, -nTopOffset);
				clientArea.Height -= nBottomOffset-nTopOffset;
				clientArea.Width -= nRightOffset-nLeftOffset;
				Graphics clientArea2 = Graphics.FromHwnd(message.HWnd);

				Brush buttonColor = new SolidBrush(color);
				clientArea2.FillRectangle(buttonColor, clientArea);

				
				base.WndProc(ref message);
				
				// Filling again after the base painting covers whatever it drew inside the
				// rectangle, so the base drawing shows only in the margins.
				clientArea2.FillRectangle(buttonColor, clientArea);
				Pen strokeColor = new Pen(Color.FromArgb(nTransperancy,0,0,0),1);
				clientArea2.DrawRectangle(strokeColor,clientArea);
				clientArea2.Dispose();
		}
		else
			base.WndProc(ref message);
		
	}

		public int LeftOffset
		{
			get {return nLeftOffset;}
			set {nLeftOffset = value;Invalidate();}
		}
		public int RightOffset
		{
			get {return nRightOffset;}
			set {nRightOffset = value;Invalidate();}
		}
		public int TopOffset
		{
			get {return nTopOffset;}
			set {nTopOffset = value;Invalidate();}
		}
		public int BottomOffset
		{
			get {return nBottomOffset;}
			set {nBottomOffset = value;Invalidate();}
		}
		public Color SelectedColor
		{
			get {return color;}
			set {color = value;Invalidate();}
		}
		public int Transperamcy
		{
			get {return nTransperancy;}
			// Also replaces the alpha of the fill color, so fill and outline share the value.
			set {nTransperancy = value;color = Color.FromArgb(value,color.R,color.G,color.B);Invalidate();}
		}
	}
}
