// Stand-in for the Windows shell and GDI calls of BelreRia's Win32Api (shell32 SHGetFileInfo, user32 DestroyIcon,
// gdi32 GetPixel and the COLORREF macros), which these machines lack. SHGetFileInfo names a type as the shell names
// one it has no entry for ("JPG File") and gives the file's associated icon, kept until DestroyIcon releases it;
// GetPixel answers CLR_INVALID.
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;

namespace BelreRia
{
	/// <summary>
	/// File information filled by SHGetFileInfo.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
	public struct SHFILEINFO
	{
		public IntPtr hIcon;
		public int iIcon;
		public uint dwAttributes;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
		public string szDisplayName;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
		public string szTypeName;
	}

	/// <summary>
	/// Shell and GDI helpers used by FileListControl and ImageProc.ColorFromPoint.
	/// </summary>
	public static class Win32Api
	{
		/// <summary>
		/// GDI's answer for a pixel it cannot read.
		/// </summary>
		public const uint CLR_INVALID = 0xFFFFFFFF;

		/// <summary>
		/// The icons handed out by SHGetFileInfo, by handle.
		/// </summary>
		private static Hashtable htIcons = new Hashtable();

		public static IntPtr SHGetFileInfo(string pszPath, uint dwFileAttributes, ref SHFILEINFO psfi, uint cbFileInfo, uint uFlags)
		{
			// like the shell, nothing is filled for a file it cannot find
			if (!File.Exists(pszPath))
				return IntPtr.Zero;
			string strExt = Path.GetExtension(pszPath).TrimStart('.').ToUpper();
			psfi.szTypeName = strExt == "" ? "File" : strExt + " File";
			// the icon stays alive until DestroyIcon, as the shell's handle does
			Icon icon = Icon.ExtractAssociatedIcon(pszPath);
			psfi.hIcon = icon.Handle;
			htIcons[psfi.hIcon] = icon;
			return new IntPtr(1);
		}

		public static bool DestroyIcon(IntPtr hIcon)
		{
			Icon icon = (Icon)htIcons[hIcon];
			if (icon == null)
				return false;
			htIcons.Remove(hIcon);
			icon.Dispose();
			return true;
		}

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
