using System;
using System.Drawing;
using System.Windows.Forms;

namespace PrilaRen
{
	public partial class HistogramCurveCtl
	{
		/// <summary>
		/// Keeps the point under the mouse for CurrentPoint. While dragging it moves the selected
		/// point there; otherwise it sets the mode the next press acts in (select a point, add one,
		/// or none).
		/// </summary>
		private void HistogramCtl_MouseMove(object sender, MouseEventArgs e)
		{
			this.currentPoint = new Point(e.X, e.Y);
			if (this.nWorkMode == (int)WorkMode.Drag)
			{
				this.ChangeSelectedPointPosition(this.currentPoint);
				this.Refresh(null);
				return;
			}
			this.nWorkMode = CurveHitTest.Find(this.slHistogram, this.currentPoint, this.nStartX, this.nStartY, this.nPointDistance, out this.nNearestPont);
		}
	}
}
