using System;
using System.Drawing;
using System.Windows.Forms;

namespace PrilaRen
{
	public partial class PseudoColorCtl
	{
		/// <summary>
		/// Keeps the point under the mouse for CurrentPoint. While dragging it moves the selected
		/// point there; otherwise it sets the mode the next press acts in. A new point needs
		/// nCurveDistance levels from the others; a dragged one only nPointDistance.
		/// </summary>
		private void HistogramCtl_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			currentPoint = new Point(e.X, e.Y);
			if (nWorkMode == (int)WorkMode.Drag)
			{
				ChangeSelectedPointPosition(currentPoint);
				Refresh(null);
				return;
			}
			nWorkMode = CurveHitTest.Find(slHistogram, currentPoint, nStartX, nStartY, nCurveDistance, out nNearestPont);
		}
	}
}
