/*
 * A control that holds a foreground color and a background color and lets the user edit them with
 * the mouse. A click in the foreground or background rectangle opens a color dialog seeded with
 * that color, and a click in the arrow rectangle swaps the two colors. Mouse movement over those
 * same rectangles switches between two cursors loaded from embedded resources. Every color change
 * calls Refresh, so the control repaints at once.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace PrilaRen
{
	/// <summary>
	/// Summary description for ColorBox.
	/// </summary>
	public partial class ColorBox : System.Windows.Forms.UserControl
	{
        /// <summary>
        /// Hit areas for the foreground swatch, the background swatch and the swap arrow; the mouse
        /// handlers test them in that order.
        /// </summary>
        private Rectangle m_rectFore;
        private Rectangle m_rectBack;
        private Rectangle m_rectArrow;
        private Color m_colorFore;
        private Color m_colorBack;
        private ImageList m_imgList;
        private System.ComponentModel.IContainer components;
        private Cursor m_cursorPip;
        private Cursor m_cursorArr;
        private System.Windows.Forms.ColorDialog colorDialog;

        /// <summary>
        /// Setting either color repaints the control immediately through Refresh.
        /// </summary>
        public Color foreColor
        {
            get
            {
                return m_colorFore;
            }
            set
            {
                m_colorFore = value;
                this.Refresh();
            }
        }

        public Color backColor
        {
            get
            {
                return m_colorBack;
            }
            set
            {
                m_colorBack = value;
                this.Refresh();
            }
        }

        public ColorBox()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();

            m_colorFore = Color.Blue;
            m_colorBack = Color.Red;
            // The cursors are read from manifest resource streams under these exact names. A
            // different resource name or namespace would break loading here, in the constructor.
            m_cursorPip = new Cursor(this.GetType().Assembly.GetManifestResourceStream("PrilaRen.CursorPip.cur"));
            m_cursorArr = new Cursor(this.GetType().Assembly.GetManifestResourceStream("PrilaRen.CursorArr.cur"));
        }

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

        private void ColorBox_Load(object sender, System.EventArgs e)
        {
            this.Cursor = m_cursorPip;
        }

        /// <summary>
        /// The pipette cursor is shown over either swatch and the arrow cursor over the swap area;
        /// anywhere else the standard arrow is shown.
        /// </summary>
        private void ColorBox_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if ( m_rectFore.Contains(e.X,e.Y) || m_rectBack.Contains(e.X,e.Y) )
            {
                this.Cursor = m_cursorPip;
            }
            else if ( m_rectArrow.Contains(e.X,e.Y) )
            {
                this.Cursor = m_cursorArr;
            }
            else
            {
                this.Cursor = Cursors.Arrow;
            }
        }

        private void ColorBox_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if ( m_rectFore.Contains(e.X,e.Y) )
            {
                colorDialog.Color = m_colorFore;
                // Passing this as the owner makes the dialog modal to the form. Cancel leaves the
                // color unchanged and skips the repaint.
                if ( colorDialog.ShowDialog(this) == DialogResult.OK )
                {
                    m_colorFore = colorDialog.Color;
                    this.Refresh();
                }
            }
            else if( m_rectBack.Contains(e.X,e.Y) )
            {
                colorDialog.Color = m_colorBack;
                if ( colorDialog.ShowDialog(this) == DialogResult.OK )
                {
                    m_colorBack = colorDialog.Color;
                    this.Refresh();
                }
            }
            else if ( m_rectArrow.Contains(e.X,e.Y) )
            {
                // Swaps the colors through a temporary and repaints once.
                Color col = m_colorBack;
                m_colorBack = m_colorFore;
                m_colorFore = col;
                this.Refresh();
            }
        }

        /// <summary>
        /// Repaints the whole control after a resize so the drawing matches the new size.
        /// </summary>
        private void ColorBox_SizeChanged(object sender, System.EventArgs e)
        {
            this.Refresh();
        }

        /// <summary>
        /// Restores the pipette cursor when the control receives focus.
        /// </summary>
        private void ColorBox_Enter(object sender, System.EventArgs e)
        {
            this.Cursor = m_cursorPip;
        }
    }
}
