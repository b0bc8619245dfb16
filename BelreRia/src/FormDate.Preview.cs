using System;
using System.Drawing;

namespace BelreRia
{
    public partial class FormDate
    {
        /// <summary>
        /// Writes the date on a fresh copy of the picture through m_Processor, which shows it; the
        /// picture itself is changed only by OK.
        /// </summary>
        private void btnPreview_Click(object sender, System.EventArgs e)
        {
            imagePreview = (Bitmap)image.Clone();
            m_Processor(imagePreview, Date, font, DatePoint, FontColor);
        }
    }
}
