using System;
using System.ComponentModel;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace BelreRia
{
	/// <summary>
	/// Image properties and the desktop wallpaper.
	/// </summary>
	public partial class ChildForm
	{
		#region Wallpaper
		private const int SPI_SETDESKWALLPAPER = 20;
		private const int SPIF_UPDATEINIFILE = 0x01;
		private const int SPIF_SENDWININICHANGE = 0x02;

		[DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
		private static extern int SystemParametersInfo(int uAction, int uParam, string lpvParam, int fuWinIni);
		#endregion

		/// <summary>
		/// Shows the EXIF information of the picture's file (or of the picture, when it has no file).
		/// </summary>
		internal void ShowProperties()
		{
			ImageInfoForm frmInfo = new ImageInfoForm(FullName, Bitmap);
			frmInfo.ShowDialog(this);
		}

		/// <summary>
		/// Saves the picture as a bitmap file in the temp folder and tells Windows to make it the desktop wallpaper.
		/// </summary>
		internal void SetDesktop()
		{
			try
			{
				string strFile = Path.Combine(Path.GetTempPath(), "Wallpaper.bmp");
				Bitmap.Save(strFile, ImageFormat.Bmp);
				if (SystemParametersInfo(SPI_SETDESKWALLPAPER, 0, strFile, SPIF_UPDATEINIFILE | SPIF_SENDWININICHANGE) == 0)
					throw new Win32Exception(Marshal.GetLastWin32Error());
			}
			catch (Exception ex)
			{
				MessageBox.Show(this, ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}
	}
}
