using System;
using System.Drawing;

namespace BelreRia
{
	/// <summary>
	/// Holds a bitamp and a string. This is used as the class to hold
	/// Undo Items in the Undo List.
	/// </summary>
	public class ImageUndoItem : IUndoItem
	{
		/// <summary>
		/// Owned by this item and released in Dispose, so it must not be shared with an image still
		/// in use.
		/// </summary>
		private Bitmap bitmap;
		private string strOperationName;

		public ImageUndoItem()
		{
		}

		/// <summary>
		/// Get / Set the Bitmap in member variables
		/// </summary>
		public Bitmap Bitmap
		{
			get { return bitmap; }
			set { bitmap = value; }
		}

		/// <summary>
		/// Get/ SEt the string in member variables
		/// </summary>
		public string OperationName
		{
			get { return strOperationName; }
			set { strOperationName = value; }
		}

		#region IDisposable Members

		/// <summary>
		/// The function is called by the Undo manager when it needs to clear a single Undo
		/// item from the Undo Stack.
		/// </summary>
		public void  Dispose()
		{
			// Dispose member variables
			if (bitmap != null)
				bitmap.Dispose();

			// Dispose does not null the bitmap field, so Bitmap still returns the disposed object
			// afterwards.
			strOperationName = null;

			// Invoke garbage collection
			GC.Collect(0);
		}

		#endregion
	}		// End - Class - ImageUndoItem
}		// End - Namespace - BelreRia
