using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;

namespace BelreRia
{
	/// <summary>
	/// Fills the area of the seed pixel's exact colour that touches the seed (4-connected) with
	/// FillColor, span by span.
	/// </summary>
	public class FloodFiller
	{
		Point ptSeed;
		Bitmap bmpImage;
		FloodFillStyle fillStyle = FloodFillStyle.Linear;
		Color clrFill;

		public Point Pt
		{
			get { return ptSeed; }
			set { ptSeed = value; }
		}

		public Bitmap Bmp
		{
			get { return bmpImage; }
			set { bmpImage = value; }
		}

		public FloodFillStyle FillStyle
		{
			get { return fillStyle; }
			set { fillStyle = value; }
		}

		public Color FillColor
		{
			get { return clrFill; }
			set { clrFill = value; }
		}

		public unsafe void FloodFill()
		{
			int nWidth = bmpImage.Width;
			int nHeight = bmpImage.Height;
			if (ptSeed.X < 0 || ptSeed.Y < 0 || ptSeed.X >= nWidth || ptSeed.Y >= nHeight)
				return;

			BitmapData data = bmpImage.LockBits(new Rectangle(0, 0, nWidth, nHeight), ImageLockMode.ReadWrite, PixelFormat.Format32bppArgb);
			int* p = (int*)(void*)data.Scan0;
			int nOld = p[ptSeed.Y * nWidth + ptSeed.X];
			int nNew = clrFill.ToArgb();

			Stack stack = new Stack();
			if (nOld != nNew)
				stack.Push(ptSeed);

			while (stack.Count > 0)
			{
				Point pt = (Point)stack.Pop();
				int* row = p + pt.Y * nWidth;
				if (row[pt.X] != nOld)
					continue;

				// Widen to the whole span of the old colour on this row, paint it, and seed the
				// rows above and below once per run of old colour.
				int nLeft = pt.X, nRight = pt.X;
				while (nLeft > 0 && row[nLeft - 1] == nOld) nLeft--;
				while (nRight < nWidth - 1 && row[nRight + 1] == nOld) nRight++;

				for (int x = nLeft; x <= nRight; x++)
					row[x] = nNew;

				for (int dy = -1; dy <= 1; dy += 2)
				{
					int y = pt.Y + dy;
					if (y < 0 || y >= nHeight)
						continue;

					int* next = p + y * nWidth;
					bool bInRun = false;
					for (int x = nLeft; x <= nRight; x++)
					{
						if (next[x] == nOld && !bInRun)
							stack.Push(new Point(x, y));
						bInRun = next[x] == nOld;
					}
				}
			}

			bmpImage.UnlockBits(data);
		}
	}
}
