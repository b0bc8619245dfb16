/*
 * Dialog for choosing text to draw on a picture, with its font, colour and position. The caller
 * assigns Bitmap, which clones the image and sizes an Arial font from its height, and DatePoint
 * before showing it. Load applies both and restores the last colour and position from the current
 * user's registry. Text box colour and font changes show live, and OK saves position and colour
 * back.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using Microsoft.Win32;

namespace BelreRia
{
	public partial class TextForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.FontDialog fontDialog;
		private System.Windows.Forms.GroupBox gbColor;
		private BelreRia.ColorButton btnColor;
		private System.Windows.Forms.RadioButton rbBlack;
		private System.Windows.Forms.RadioButton rbWhite;
		private System.Windows.Forms.RadioButton rbCustom;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Label lblSelectedFont;
		private System.Windows.Forms.Button btnFont;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.ColorDialog colorDialog;
        public ImageProcessor m_Processor;
		string strFileName;
		
        string strCustomDate;
        string strFileDate;
		/// <summary>
		/// Set by the Bitmap setter and by an accepted font dialog; Load and btnFont_Click read it,
		/// so Bitmap must be assigned before the form is shown.
		/// </summary>
		Font font;
        /// <summary>
        /// Holds the value given to DatePoint's setter; Load copies it into the X and Y boxes, and
        /// it stays (0,0) if never set.
        /// </summary>
        Point point;
        Bitmap image;
        Bitmap imagePreview;

		private System.Windows.Forms.GroupBox gbDate;
		private System.Windows.Forms.TextBox tbDate;
		private System.Windows.Forms.GroupBox gbPosition;
		private System.Windows.Forms.RadioButton rbLastUsed;
		private System.Windows.Forms.RadioButton rbCurrentPos;
		private System.Windows.Forms.Label lbX1;
		private System.Windows.Forms.Label lbY1;
		private System.Windows.Forms.TextBox tbY2;
		private System.Windows.Forms.TextBox tbX2;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.NumericUpDown tbX1;
		private System.Windows.Forms.NumericUpDown tbY1;
		private System.Windows.Forms.Button btnPreview;


		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Signature for a callback taking a preview bitmap plus the text, font, position and
		/// colour to draw; m_Processor holds one.
		/// </summary>
		public delegate void ImageProcessor( Bitmap bmpPreview, string strText, System.Drawing.Font font, Point point, Color color );

		public TextForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(TextForm));
			this.fontDialog = new System.Windows.Forms.FontDialog();
			this.gbColor = new System.Windows.Forms.GroupBox();
			this.btnColor = new BelreRia.ColorButton();
			this.rbBlack = new System.Windows.Forms.RadioButton();
			this.rbWhite = new System.Windows.Forms.RadioButton();
			this.rbCustom = new System.Windows.Forms.RadioButton();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.lblSelectedFont = new System.Windows.Forms.Label();
			this.btnFont = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnOK = new System.Windows.Forms.Button();
			this.colorDialog = new System.Windows.Forms.ColorDialog();
			this.gbDate = new System.Windows.Forms.GroupBox();
			this.tbDate = new System.Windows.Forms.TextBox();
			this.gbPosition = new System.Windows.Forms.GroupBox();
			this.tbX1 = new System.Windows.Forms.NumericUpDown();
			this.lbX1 = new System.Windows.Forms.Label();
			this.tbY2 = new System.Windows.Forms.TextBox();
			this.tbX2 = new System.Windows.Forms.TextBox();
			this.rbLastUsed = new System.Windows.Forms.RadioButton();
			this.rbCurrentPos = new System.Windows.Forms.RadioButton();
			this.lbY1 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.tbY1 = new System.Windows.Forms.NumericUpDown();
			this.btnPreview = new System.Windows.Forms.Button();
			this.gbColor.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.gbDate.SuspendLayout();
			this.gbPosition.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.tbX1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.tbY1)).BeginInit();
			this.SuspendLayout();
			// 
			// gbColor
			// 
			this.gbColor.Controls.Add(this.btnColor);
			this.gbColor.Controls.Add(this.rbBlack);
			this.gbColor.Controls.Add(this.rbWhite);
			this.gbColor.Controls.Add(this.rbCustom);
			this.gbColor.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.gbColor.Location = new System.Drawing.Point(11, 64);
			this.gbColor.Name = "gbColor";
			this.gbColor.Size = new System.Drawing.Size(285, 47);
			this.gbColor.TabIndex = 11;
			this.gbColor.TabStop = false;
			this.gbColor.Text = "Color";
			// 
			// btnColor
			// 
			this.btnColor.BottomOffset = 8;
			this.btnColor.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.btnColor.LeftOffset = 7;
			this.btnColor.Location = new System.Drawing.Point(231, 13);
			this.btnColor.Name = "btnColor";
			this.btnColor.RightOffset = 8;
			this.btnColor.SelectedColor = System.Drawing.Color.FromArgb(((System.Byte)(190)), ((System.Byte)(200)), ((System.Byte)(208)));
			this.btnColor.Size = new System.Drawing.Size(38, 26);
			this.btnColor.TabIndex = 7;
			this.btnColor.TopOffset = 7;
			this.btnColor.Transperamcy = 255;
			this.btnColor.Click += new System.EventHandler(this.btnColor_Click);
			// 
			// rbBlack
			// 
			this.rbBlack.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.rbBlack.Location = new System.Drawing.Point(15, 17);
			this.rbBlack.Name = "rbBlack";
			this.rbBlack.Size = new System.Drawing.Size(52, 18);
			this.rbBlack.TabIndex = 0;
			this.rbBlack.Text = "Black";
			this.rbBlack.CheckedChanged += new System.EventHandler(this.rbBlack_CheckedChanged);
			// 
			// rbWhite
			// 
			this.rbWhite.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.rbWhite.Location = new System.Drawing.Point(89, 17);
			this.rbWhite.Name = "rbWhite";
			this.rbWhite.Size = new System.Drawing.Size(52, 18);
			this.rbWhite.TabIndex = 0;
			this.rbWhite.Text = "White";
			this.rbWhite.CheckedChanged += new System.EventHandler(this.rbWhite_CheckedChanged);
			// 
			// rbCustom
			// 
			this.rbCustom.Checked = true;
			this.rbCustom.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.rbCustom.Location = new System.Drawing.Point(160, 17);
			this.rbCustom.Name = "rbCustom";
			this.rbCustom.Size = new System.Drawing.Size(64, 18);
			this.rbCustom.TabIndex = 0;
			this.rbCustom.TabStop = true;
			this.rbCustom.Text = "Custom";
			this.rbCustom.CheckedChanged += new System.EventHandler(this.rbCustom_CheckedChanged);
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.lblSelectedFont);
			this.groupBox1.Controls.Add(this.btnFont);
			this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.groupBox1.Location = new System.Drawing.Point(11, 8);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(285, 51);
			this.groupBox1.TabIndex = 12;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Font";
			// 
			// lblSelectedFont
			// 
			this.lblSelectedFont.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.lblSelectedFont.Location = new System.Drawing.Point(72, 21);
			this.lblSelectedFont.Name = "lblSelectedFont";
			this.lblSelectedFont.Size = new System.Drawing.Size(198, 18);
			this.lblSelectedFont.TabIndex = 1;
			this.lblSelectedFont.Text = " Arial";
			this.lblSelectedFont.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// btnFont
			// 
			this.btnFont.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.btnFont.Location = new System.Drawing.Point(14, 18);
			this.btnFont.Name = "btnFont";
			this.btnFont.Size = new System.Drawing.Size(49, 24);
			this.btnFont.TabIndex = 0;
			this.btnFont.Text = "Font";
			this.btnFont.Click += new System.EventHandler(this.btnFont_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.BackColor = System.Drawing.Color.LightSteelBlue;
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.btnCancel.Location = new System.Drawing.Point(454, 282);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(62, 23);
			this.btnCancel.TabIndex = 13;
			this.btnCancel.Text = "Cancel";
			// 
			// btnOK
			// 
			this.btnOK.BackColor = System.Drawing.Color.LightSteelBlue;
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.btnOK.Location = new System.Drawing.Point(526, 282);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(62, 23);
			this.btnOK.TabIndex = 14;
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// gbDate
			// 
			this.gbDate.Controls.Add(this.tbDate);
			this.gbDate.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.gbDate.Location = new System.Drawing.Point(11, 120);
			this.gbDate.Name = "gbDate";
			this.gbDate.Size = new System.Drawing.Size(578, 149);
			this.gbDate.TabIndex = 12;
			this.gbDate.TabStop = false;
			this.gbDate.Text = "Text";
			// 
			// tbDate
			// 
			this.tbDate.AutoSize = false;
			this.tbDate.Location = new System.Drawing.Point(17, 21);
			this.tbDate.Multiline = true;
			this.tbDate.Name = "tbDate";
			this.tbDate.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.tbDate.Size = new System.Drawing.Size(546, 113);
			this.tbDate.TabIndex = 2;
			this.tbDate.Text = "";
			// 
			// gbPosition
			// 
			this.gbPosition.Controls.Add(this.tbX1);
			this.gbPosition.Controls.Add(this.lbX1);
			this.gbPosition.Controls.Add(this.tbY2);
			this.gbPosition.Controls.Add(this.tbX2);
			this.gbPosition.Controls.Add(this.rbLastUsed);
			this.gbPosition.Controls.Add(this.rbCurrentPos);
			this.gbPosition.Controls.Add(this.lbY1);
			this.gbPosition.Controls.Add(this.label1);
			this.gbPosition.Controls.Add(this.label2);
			this.gbPosition.Controls.Add(this.tbY1);
			this.gbPosition.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.gbPosition.Location = new System.Drawing.Point(304, 8);
			this.gbPosition.Name = "gbPosition";
			this.gbPosition.Size = new System.Drawing.Size(285, 104);
			this.gbPosition.TabIndex = 12;
			this.gbPosition.TabStop = false;
			this.gbPosition.Text = "Position";
			// 
			// tbX1
			// 
			this.tbX1.Location = new System.Drawing.Point(18, 66);
			this.tbX1.Maximum = new System.Decimal(new int[] {
																 1000000,
																 0,
																 0,
																 0});
			this.tbX1.Name = "tbX1";
			this.tbX1.Size = new System.Drawing.Size(55, 20);
			this.tbX1.TabIndex = 7;
			// 
			// lbX1
			// 
			this.lbX1.AutoSize = true;
			this.lbX1.Location = new System.Drawing.Point(39, 48);
			this.lbX1.Name = "lbX1";
			this.lbX1.Size = new System.Drawing.Size(12, 16);
			this.lbX1.TabIndex = 6;
			this.lbX1.Text = "X";
			// 
			// tbY2
			// 
			this.tbY2.Location = new System.Drawing.Point(217, 66);
			this.tbY2.Name = "tbY2";
			this.tbY2.ReadOnly = true;
			this.tbY2.Size = new System.Drawing.Size(53, 20);
			this.tbY2.TabIndex = 5;
			this.tbY2.Text = "";
			// 
			// tbX2
			// 
			this.tbX2.Location = new System.Drawing.Point(162, 66);
			this.tbX2.Name = "tbX2";
			this.tbX2.ReadOnly = true;
			this.tbX2.Size = new System.Drawing.Size(53, 20);
			this.tbX2.TabIndex = 4;
			this.tbX2.Text = "";
			// 
			// rbLastUsed
			// 
			this.rbLastUsed.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.rbLastUsed.Location = new System.Drawing.Point(160, 21);
			this.rbLastUsed.Name = "rbLastUsed";
			this.rbLastUsed.Size = new System.Drawing.Size(80, 19);
			this.rbLastUsed.TabIndex = 1;
			this.rbLastUsed.Text = "Last used";
			// 
			// rbCurrentPos
			// 
			this.rbCurrentPos.Checked = true;
			this.rbCurrentPos.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.rbCurrentPos.Location = new System.Drawing.Point(17, 21);
			this.rbCurrentPos.Name = "rbCurrentPos";
			this.rbCurrentPos.Size = new System.Drawing.Size(103, 19);
			this.rbCurrentPos.TabIndex = 0;
			this.rbCurrentPos.TabStop = true;
			this.rbCurrentPos.Text = "Current";
			this.rbCurrentPos.CheckedChanged += new System.EventHandler(this.rbCurrentPos_CheckedChanged);
			// 
			// lbY1
			// 
			this.lbY1.AutoSize = true;
			this.lbY1.Location = new System.Drawing.Point(96, 48);
			this.lbY1.Name = "lbY1";
			this.lbY1.Size = new System.Drawing.Size(12, 16);
			this.lbY1.TabIndex = 6;
			this.lbY1.Text = "Y";
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(240, 48);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(12, 16);
			this.label1.TabIndex = 6;
			this.label1.Text = "Y";
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(183, 48);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(12, 16);
			this.label2.TabIndex = 6;
			this.label2.Text = "X";
			// 
			// tbY1
			// 
			this.tbY1.Location = new System.Drawing.Point(75, 66);
			this.tbY1.Maximum = new System.Decimal(new int[] {
																 1000000,
																 0,
																 0,
																 0});
			this.tbY1.Name = "tbY1";
			this.tbY1.Size = new System.Drawing.Size(55, 20);
			this.tbY1.TabIndex = 7;
			// 
			// btnPreview
			// 
			this.btnPreview.BackColor = System.Drawing.Color.LightSteelBlue;
			this.btnPreview.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.btnPreview.Location = new System.Drawing.Point(11, 282);
			this.btnPreview.Name = "btnPreview";
			this.btnPreview.Size = new System.Drawing.Size(56, 23);
			this.btnPreview.TabIndex = 65;
			this.btnPreview.Text = "Preview";
			this.btnPreview.Click += new System.EventHandler(this.btnPreview_Click);
			// 
			// TextForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(600, 322);
			this.Controls.Add(this.btnPreview);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.gbColor);
			this.Controls.Add(this.gbDate);
			this.Controls.Add(this.gbPosition);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "TextForm";
			this.Text = "Add Text";
			this.Load += new System.EventHandler(this.FormDate_Load);
			this.gbColor.ResumeLayout(false);
			this.groupBox1.ResumeLayout(false);
			this.gbDate.ResumeLayout(false);
			this.gbPosition.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.tbX1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.tbY1)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Checking Custom first makes the button's colour the active choice. Transperamcy is held
		/// at 255 while the dialog is open and then restored; the text box takes the dialog's
		/// Color.
		/// </summary>
		private void btnColor_Click(object sender, System.EventArgs e)
		{
			rbCustom.Checked = true;
			int iTransp = btnColor.Transperamcy;
			btnColor.Transperamcy = 255;
			colorDialog.Color = btnColor.SelectedColor;

			if ( colorDialog.ShowDialog() == DialogResult.OK )
			{
				btnColor.SelectedColor = colorDialog.Color;
			}
			btnColor.Transperamcy = iTransp;
			tbDate.ForeColor = colorDialog.Color;
		}

		private void btnFont_Click(object sender, System.EventArgs e)
		{
			// A fresh dialog each click, seeded with the current font; cancelling keeps font, and
			// the box and label are refreshed either way.
			this.fontDialog = new System.Windows.Forms.FontDialog();
			fontDialog.Font = font;
			if ( fontDialog.ShowDialog() == DialogResult.OK )
			{
				font = fontDialog.Font;
			}
			tbDate.Font = font;
			lblSelectedFont.Text = font.Name;
		}

		private void FormDate_Load(object sender, System.EventArgs e)
		{
			tbDate.Font = font;
			tbX1.Text = point.X.ToString();
			tbY1.Text = point.Y.ToString();

			string strPos = RegistryManager.ReadFromRegistry( Registry.CurrentUser, @"Software\SmartDigitalPhoto", "LastTextPosition", "" );
			string strRGB = RegistryManager.ReadFromRegistry( Registry.CurrentUser, @"Software\SmartDigitalPhoto", "LastTextColor", "" );

			string k = strRGB;
			// Stored as "R,G,B" by btnOK_Click; an empty or malformed value fails a conversion or
			// index, and the catch keeps the current colour.
			string []parameters = k.Split( new char[] {','} );
			int r = 0, g = 0, b1 = 0;
			try
			{
				r = System.Convert.ToInt32( parameters[0] );
				g = System.Convert.ToInt32( parameters[1] );
				b1 = System.Convert.ToInt32( parameters[2] );
				this.FontColor = Color.FromArgb( r, g, b1 );
			}
			catch {}
            
			// Parses Point.ToString's form: for "{X=10,Y=20}" the first index pair is 3 and 5,
			// giving "10", the second 8 and 10, giving "20".
			if ( strPos != "" )
			{
				int index = 0;
				index = strPos.IndexOf( "=" ) + 1;
				int index1 = strPos.IndexOf( "," );
				this.tbX2.Text = strPos.Substring( index, index1 - index );
				index = strPos.IndexOf( "=", index1 ) + 1;
				index1 = strPos.IndexOf( "}" );
				this.tbY2.Text = strPos.Substring( index, index1 - index );
			}
			else
			{
				this.tbX2.Text = "0";
				this.tbY2.Text = "0";
			}
		}



		private void rbBlack_CheckedChanged(object sender, System.EventArgs e)
		{
			tbDate.ForeColor = Color.Black;	
		}

		private void rbCustom_CheckedChanged(object sender, System.EventArgs e)
		{
			tbDate.ForeColor = btnColor.SelectedColor;
		}

		private void rbWhite_CheckedChanged(object sender, System.EventArgs e)
		{
			tbDate.ForeColor = Color.White;	
		}

		private void rbCurrentPos_CheckedChanged(object sender, System.EventArgs e)
		{
		
		}


		private void btnOK_Click(object sender, System.EventArgs e)
		{
		
			// DatePoint follows the selected radio button, and FontColor is read from the text
			// box, so Black or White is saved as RGB too.
			RegistryManager.WriteToRegistry( Registry.CurrentUser, @"Software\SmartDigitalPhoto", "LastTextPosition", this.DatePoint.ToString() );
			string strRGB = FontColor.R + "," + FontColor.G + "," + FontColor.B;
			RegistryManager.WriteToRegistry( Registry.CurrentUser, @"Software\SmartDigitalPhoto", "LastTextColor", strRGB );
		}

		public string Date
		{
			get { return tbDate.Text; }
		}
		/// <summary>
		/// Records a short date string: the file's creation date if it exists, otherwise today.
		/// </summary>
		public string FileName
		{
			set
			{
				 strFileName = value;
				if ( File.Exists( strFileName ) )
				{
					System.DateTime dt = File.GetCreationTime( strFileName );
					strFileDate = dt.ToShortDateString();
				}
				else
				{
					System.DateTime dt = DateTime.Now;
					strFileDate = dt.ToShortDateString();
				}
			}
		}
		/// <summary>
		/// Setting switches to Custom and updates button and text box; getting returns the text
		/// box's ForeColor, whichever radio button set it.
		/// </summary>
		public System.Drawing.Color FontColor
		{
			get 
			{
                return   tbDate.ForeColor;
			}
			set 
			{
				btnColor.SelectedColor = value;

				this.rbCustom.Checked = true;
				tbDate.ForeColor = value;
			}
		}
		public System.Drawing.Font DateFont
		{
			get 
			{
                return font;
			}
			set
			{
			
			}
		}
		/// <summary>
		/// Set to the clicked point; gives the position chosen in the dialog: the X and Y boxes
		/// (Current) or the one stored by the last OK (Last used).
		/// </summary>
		public System.Drawing.Point DatePoint
		{
			get { return rbLastUsed.Checked ? new Point(Convert.ToInt32(tbX2.Text), Convert.ToInt32(tbY2.Text)) : new Point(Convert.ToInt32(tbX1.Text), Convert.ToInt32(tbY1.Text)); }
			set { point = value; }
		}

		public Bitmap Bitmap
		{
			get { return image; }
			set
			{
				// Font size is height/24.64 rounded, floor 8: 480 px gives 19.98, so 19; 100 px
				// gives 4, raised to 8. imagePreview refers to this same clone.
				image = (Bitmap)value.Clone();
				imagePreview = image;
				int nFontSize = (int)(imagePreview.Size.Height / 24.64f + .5f);
				if ( nFontSize < 8 ) nFontSize = 8;

				font = new Font( "Arial", nFontSize );
			}
		}
	}
}
