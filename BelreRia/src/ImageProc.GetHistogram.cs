using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace BelreRia
{
	public partial class ImageProc
	{
		#region Histogram
		/// <summary>
		/// Counts the pixels of the selection rectangle (the whole bitmap when there is no selection)
		/// per level of red, green, blue and gray (0.299 R + 0.587 G + 0.114 B).
		/// </summary>
		public static unsafe Histogram GetHistogram(Bitmap bmp, Selection objSelection)
		{
			SelectionProcessor objSelProc = new SelectionProcessor(bmp, objSelection);
			Rectangle rcProcess = objSelProc.SelectionRectangle;
			objSelProc.Dispose();

			Histogram objHisto = new Histogram();
			BitmapData bmData = bmp.LockBits(rcProcess, ImageLockMode.ReadOnly, PixelFormat.Format24bppRgb);
			for (int y = 0; y < rcProcess.Height; y++)
			{
				byte* ptr = (byte*)bmData.Scan0 + y * bmData.Stride;
				for (int x = 0; x < rcProcess.Width; x++, ptr += 3)
				{
					objHisto.arHistoBlue[*ptr]++;
					objHisto.arHistoGreen[*(ptr + 1)]++;
					objHisto.arHistoRed[*(ptr + 2)]++;
					objHisto.arHistoGray[(int)(0.299 * *(ptr + 2) + 0.587 * *(ptr + 1) + 0.114 * *ptr + 0.5)]++;
				}
			}
			bmp.UnlockBits(bmData);

			return objHisto;
		}
		#endregion
	}
}
