// Stand-in for the application updater component, which MainForm only declares: it never
// contacts an update server.
namespace Microsoft.Samples.AppUpdater
{
	/// <summary>
	/// The updater MainForm declares and never creates.
	/// </summary>
	public class AppUpdater
	{
	}
}
