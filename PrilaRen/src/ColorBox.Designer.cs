using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace PrilaRen
{
    partial class ColorBox
    {
        #region Component Designer generated code

        /// <summary>
        ///     Required method for Designer support - do not modify
        ///     the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ColorBox));
            this.m_imgList = new System.Windows.Forms.ImageList(this.components);
            this.colorDialog = new System.Windows.Forms.ColorDialog();
            // 
            // m_imgList
            // 
            this.m_imgList.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.m_imgList.ImageSize = new System.Drawing.Size(9, 9);
            this.m_imgList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("m_imgList.ImageStream")));
            this.m_imgList.TransparentColor = System.Drawing.Color.Yellow;
            // 
            // colorDialog
            // 
            this.colorDialog.AnyColor = true;
            this.colorDialog.FullOpen = true;
            // 
            // ColorBox
            // 
            this.Name = "ColorBox";
            this.Size = new System.Drawing.Size(120, 128);
            this.SizeChanged += new System.EventHandler(this.ColorBox_SizeChanged);
            this.Enter += new System.EventHandler(this.ColorBox_Enter);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ColorBox_MouseUp);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.ColorBox_Paint);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.ColorBox_MouseMove);
        }

        #endregion
    }
}
