// Stand-in for the application updater's ChangeDetectionModes, which MainForm only declares.
namespace Microsoft.Samples.AppUpdater
{
	/// <summary>
	/// How the updater would look for a new version.
	/// </summary>
	public enum ChangeDetectionModes
	{
		DirectFileCheck
	}
}
