namespace BelreRia
{
	/// <summary>
	/// The type of FolderControl.formView, which nothing uses.
	/// </summary>
	public class FormView
	{
	}
}
