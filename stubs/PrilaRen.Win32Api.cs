// Stand-in for the GDI calls of PrilaRen's Win32Api (gdi32 GetPixel and the COLORREF macros),
// which these machines lack: GetPixel answers CLR_INVALID, GDI's answer for a point it cannot read.
using System;

namespace PrilaRen
{
	/// <summary>
	/// GDI helpers used by ColorField.ColorFromPoint.
	/// </summary>
	public static class Win32Api
	{
		/// <summary>
		/// GDI's answer for a pixel it cannot read.
		/// </summary>
		public const uint CLR_INVALID = 0xFFFFFFFF;

		public static uint GetPixel(IntPtr hdc, int x, int y)
		{
			return CLR_INVALID;
		}

		/// <summary>
		/// A COLORREF is 0x00BBGGRR.
		/// </summary>
		public static byte GetRValue(uint clrref)
		{
			return (byte)clrref;
		}

		public static byte GetGValue(uint clrref)
		{
			return (byte)(clrref >> 8);
		}

		public static byte GetBValue(uint clrref)
		{
			return (byte)(clrref >> 16);
		}
	}
}
