using System;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Drawing;

namespace BelreRia
{
	/// <summary>
	/// The half of Selection that makes it: the window it draws on, its paths and its two
	/// marching-ants pens, which swap their black and white on every Animate.
	/// </summary>
	public partial class Selection
	{
		public Selection(Form parent, SelectionType type)
		{
			frmParent = parent;
			selType = type;

			dashBrush1 = new HatchBrush(HatchStyle.LargeCheckerBoard, Color.Black, Color.White);
			dashBrush2 = new HatchBrush(HatchStyle.LargeCheckerBoard, Color.White, Color.Black);
			dashPen1 = new Pen(dashBrush1, 1);
			dashPen2 = new Pen(dashBrush2, 1);

			Reset();
		}

		/// <summary>
		/// Forgets the rectangle and empties the three paths, before a new rubber band or stroke.
		/// </summary>
		void Reset()
		{
			if (freeSelection == null)
			{
				freeSelection = new GraphicsPath();
				freeSelection_Zoomed = new GraphicsPath();
				freeSelection_Scrolled = new GraphicsPath();
			}
			else
			{
				freeSelection.Reset();
				freeSelection_Zoomed.Reset();
				freeSelection_Scrolled.Reset();
			}

			rcSelection = Rectangle.Empty;
			rcOldSelection = Rectangle.Empty;
			bSelectionReady = false;
			bHasSelection = false;
			bScrollSelectionIsValid = false;
			fOldZoomFactor = 0;
		}
	}
}
