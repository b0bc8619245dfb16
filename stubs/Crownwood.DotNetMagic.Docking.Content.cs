// Stand-in for the docking library's Content (one docked panel), which no package registry serves.
using System.Windows.Forms;

namespace Crownwood.DotNetMagic.Docking
{
	/// <summary>
	/// A control docked by a DockingManager.
	/// </summary>
	public class Content
	{
		private Control ctlControl;

		public Content(Control control)
		{
			ctlControl = control;
		}

		public Control Control
		{
			get { return ctlControl; }
		}

		public bool Visible
		{
			get { return ctlControl.Visible; }
		}

		/// <summary>
		/// The stand-in never slides a content out of sight, so it is never auto-hidden.
		/// </summary>
		public bool IsAutoHidden
		{
			get { return false; }
		}
	}
}
