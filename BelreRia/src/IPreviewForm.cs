using System.Drawing;

namespace BelreRia
{
	/// <summary>
	/// A dialog that works on a copy of a bitmap and shows the processed result.
	/// </summary>
	public interface IPreviewForm
	{
		/// <summary>
		/// The source bitmap (the dialog keeps a copy).
		/// </summary>
		Bitmap Bitmap { get; set; }

		/// <summary>
		/// The processed bitmap.
		/// </summary>
		Bitmap PreviewBitmap { get; }

		/// <summary>
		/// True when the whole image is previewed.
		/// </summary>
		bool Preview { get; }
	}
}
