// Stand-in for the docking library's DockingManager, which no package registry serves: it docks
// each content's control at the right edge of the window it manages, and shows or hides it.
using System.Windows.Forms;

namespace Crownwood.DotNetMagic.Docking
{
	/// <summary>
	/// Docks contents at the right edge of one window.
	/// </summary>
	public class DockingManager
	{
		private Control ctlContainer;

		public DockingManager(Control container)
		{
			ctlContainer = container;
		}

		/// <summary>
		/// Docks the control at the container's right edge, shown, and returns its content.
		/// </summary>
		public Content Add(Control control)
		{
			control.Dock = DockStyle.Right;
			ctlContainer.Controls.Add(control);
			return new Content(control);
		}

		public void ShowContent(Content content)
		{
			content.Control.Show();
		}

		public void HideContent(Content content)
		{
			content.Control.Hide();
		}
	}
}
