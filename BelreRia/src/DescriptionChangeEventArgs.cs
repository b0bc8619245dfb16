using System;

namespace BelreRia
{
	/// <summary>
	/// Arguments of ImageInfoForm.DescriptionChanged.
	/// </summary>
	public class DescriptionChangeEventArgs : EventArgs
	{
	}
}
