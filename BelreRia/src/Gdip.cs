using System;
using System.Runtime.InteropServices;

namespace BelreRia
{
	/// <summary>
	/// GDI+ flat API calls.
	/// </summary>
	public class Gdip
	{
		/// <summary>
		/// Makes a GDI+ bitmap from a DIB header and its pixels; answers a GDI+ Status (0 = Ok).
		/// </summary>
		[DllImport("gdiplus.dll", ExactSpelling = true)]
		public static extern int GdipCreateBitmapFromGdiDib(IntPtr bitmapInfo, IntPtr pixelData, ref IntPtr gpBitmap);

		/// <summary>
		/// Releases a GDI+ image made by the flat API.
		/// </summary>
		[DllImport("gdiplus.dll", ExactSpelling = true)]
		public static extern int GdipDisposeImage(IntPtr image);
	}
}
