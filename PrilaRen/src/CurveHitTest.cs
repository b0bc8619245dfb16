using System;
using System.Collections;
using System.Drawing;

namespace PrilaRen
{
	/// <summary>
	/// Mouse hit test shared by the curve editors HistogramCurveCtl and PseudoColorCtl, whose point
	/// lists are keyed by level and end with an extra point that has no handle.
	/// </summary>
	internal class CurveHitTest
	{
		/// <summary>
		/// Returns the work mode for the mouse at pnt, numbered as in both controls' WorkMode:
		/// Select (0) over a point's handle, whose index goes to nNearest; New (1) inside the
		/// 256x256 plot at nGap or more levels from every point; None (3) elsewhere.
		/// </summary>
		public static int Find(SortedList slPoints, Point pnt, int nStartX, int nStartY, int nGap, out int nNearest)
		{
			nNearest = -1;
			bool bFree = pnt.X >= nStartX && pnt.X <= nStartX + 255 && pnt.Y >= nStartY && pnt.Y <= nStartY + 255;
			for (int i = 0; i < slPoints.Count - 1; i++)
			{
				Point p = (Point)slPoints.GetByIndex(i);
				if (Math.Abs(p.X - pnt.X) <= 3 && Math.Abs(p.Y - pnt.Y) <= 3)
				{
					nNearest = i;
					return 0;
				}
				if (Math.Abs(p.X - pnt.X) < nGap)
					bFree = false;
			}
			return bFree ? 1 : 3;
		}
	}
}
