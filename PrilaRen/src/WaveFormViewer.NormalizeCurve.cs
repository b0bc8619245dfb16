using System;
using System.Drawing;

namespace PrilaRen
{
	public partial class WaveFormViewer
	{
		/// <summary>
		/// Scales one channel into its band of the view: band i starts at i*(height + distance),
		/// every nZoomFactor-th sample gives one point per pixel, nMax goes to the band's top row and
		/// nMin to its bottom row. nBaseLine is the row of the value 0, kept inside the band.
		/// </summary>
		private Point[] NormalizeCurve(int nChannel, short[] arSamples, short nMin, short nMax, out int nBaseLine)
		{
			int nTop = nChannel * (nChannelHeight + nChannelDistance);
			int nSpan = Math.Max(nMax - nMin, 1);
			Point[] arPoints = new Point[arSamples.Length / nZoomFactor];
			for (int i = 0; i < arPoints.Length; i++)
				arPoints[i] = new Point(i, nTop + (nMax - arSamples[i * nZoomFactor]) * (nChannelHeight - 1) / nSpan);
			nBaseLine = nTop + Math.Min(Math.Max((int)nMax, 0), nSpan) * (nChannelHeight - 1) / nSpan;
			return arPoints;
		}
	}
}
