using System.Drawing;

namespace BelreRia
{
	/// <summary>
	/// A window that shows a picture (the page setup preview and printing read it).
	/// </summary>
	public interface IImage
	{
		/// <summary>
		/// The picture shown.
		/// </summary>
		Bitmap Bitmap { get; }
	}
}
