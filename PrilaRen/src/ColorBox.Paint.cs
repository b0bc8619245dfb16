using System;
using System.Drawing;
using System.Windows.Forms;

namespace PrilaRen
{
	public partial class ColorBox
	{
		/// <summary>
		/// Lays out the hit areas for the current size and draws them: the back swatch at the
		/// bottom right, the fore swatch over it at the top left (each 5/8 of the size), and the
		/// swap arrow (image 0 of m_imgList) centred in the free top-right corner.
		/// </summary>
		private void ColorBox_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			int nWidth = this.ClientSize.Width * 5 / 8;
			int nHeight = this.ClientSize.Height * 5 / 8;
			m_rectFore = new Rectangle(0, 0, nWidth, nHeight);
			m_rectBack = new Rectangle(this.ClientSize.Width - nWidth - 1, this.ClientSize.Height - nHeight - 1, nWidth, nHeight);
			m_rectArrow = new Rectangle(nWidth + (m_rectBack.Right - nWidth - 9) / 2, (m_rectBack.Y - 9) / 2, 9, 9);

			e.Graphics.FillRectangle(new SolidBrush(m_colorBack), m_rectBack);
			e.Graphics.DrawRectangle(Pens.Black, m_rectBack);
			e.Graphics.FillRectangle(new SolidBrush(m_colorFore), m_rectFore);
			e.Graphics.DrawRectangle(Pens.Black, m_rectFore);
			m_imgList.Draw(e.Graphics, m_rectArrow.Location, 0);
		}
	}
}
