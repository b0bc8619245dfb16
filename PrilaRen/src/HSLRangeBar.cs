using System;
using System.Drawing;

namespace PrilaRen
{
	/// <summary>
	/// A ColorRangeBar for a hue range: its bar shows level n in the hue n of the 0..240 scale that
	/// ColorField.RGBToHSL gives (HSLForm filters pixels by that hue).
	/// </summary>
	public class HSLRangeBar : ColorRangeBar
	{
		protected override void FillBar(Graphics g, Rectangle rcBar)
		{
			float fR = 0, fG = 0, fB = 0;
			for (int x = rcBar.Left; x < rcBar.Right; x++)
			{
				ColorField.HSLToRGB(PosToLevel(x), 240, 120, ref fR, ref fG, ref fB);
				g.DrawLine(new Pen(Color.FromArgb((int)fR, (int)fG, (int)fB)), x, rcBar.Top, x, rcBar.Bottom);
			}
		}
	}
}
