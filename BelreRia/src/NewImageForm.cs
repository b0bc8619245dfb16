/*
 * Builds a modal dialog that collects a name, a pixel size, a resolution and a background colour
 * for a new image. The width and height boxes can show the size in pixels, inches or cm. Their
 * TextChanged handlers convert what is typed into pixels in sizeImage, using fResolution, and
 * clamp the result. Whenever code rewrites a box itself, it clears bUpdate first, so the handlers
 * skip reparsing text the code just produced. The results are exposed through the ImageName,
 * ImageColor, ImageSize and Resolution properties.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace BelreRia
{
	public class NewImageForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.ComboBox cbResolutionUnits;
		private System.Windows.Forms.GroupBox gbImageSize;
		private System.Windows.Forms.TextBox tbResolution;
		private System.Windows.Forms.Label lbResolution;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.Label lbImageName;
		private System.Windows.Forms.GroupBox gbColor;
		private System.Windows.Forms.RadioButton rbBlack;
		private System.Windows.Forms.RadioButton rbWhite;
		private System.Windows.Forms.RadioButton rbCustom;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.ColorDialog colorDialog;
		private BelreRia.ColorButton btnColor;
		private System.Windows.Forms.ComboBox cbImageUnits;
		private System.Windows.Forms.TextBox tbWidth;
		private System.Windows.Forms.TextBox tbHeight;
		private System.Windows.Forms.TextBox tbName;
		/// <summary>
		/// Image size in pixels; the boxes only display it in the selected unit.
		/// </summary>
		private System.Drawing.Size sizeImage;
		/// <summary>
		/// Always pixels per inch, even when pixels/cm is selected, because
		/// tbResolution_TextChanged converts cm input to inches.
		/// </summary>
		private float fResolution = 72;
		/// <summary>
		/// Cleared while code writes into the text boxes, which makes their TextChanged handlers
		/// return at once.
		/// </summary>
		private bool bUpdate = true;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public NewImageForm() {
			// The designer writes 320 x 240 into the boxes before it attaches their handlers, so
			// the size behind them is set here to match.
			sizeImage = new Size(320, 240);
			InitializeComponent();
		}
	
		protected override void Dispose( bool disposing ) {
			if( disposing ) {
				if(components != null)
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(NewImageForm));
			this.gbImageSize = new System.Windows.Forms.GroupBox();
			this.cbResolutionUnits = new System.Windows.Forms.ComboBox();
			this.cbImageUnits = new System.Windows.Forms.ComboBox();
			this.panel2 = new System.Windows.Forms.Panel();
			this.tbResolution = new System.Windows.Forms.TextBox();
			this.lbResolution = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.tbWidth = new System.Windows.Forms.TextBox();
			this.tbHeight = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.tbName = new System.Windows.Forms.TextBox();
			this.lbImageName = new System.Windows.Forms.Label();
			this.gbColor = new System.Windows.Forms.GroupBox();
			this.btnColor = new BelreRia.ColorButton();
			this.rbBlack = new System.Windows.Forms.RadioButton();
			this.rbWhite = new System.Windows.Forms.RadioButton();
			this.rbCustom = new System.Windows.Forms.RadioButton();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnOK = new System.Windows.Forms.Button();
			this.colorDialog = new System.Windows.Forms.ColorDialog();
			this.gbImageSize.SuspendLayout();
			this.panel2.SuspendLayout();
			this.gbColor.SuspendLayout();
			this.SuspendLayout();
			// 
			// gbImageSize
			// 
			this.gbImageSize.BackColor = System.Drawing.SystemColors.Control;
			this.gbImageSize.Controls.Add(this.cbResolutionUnits);
			this.gbImageSize.Controls.Add(this.cbImageUnits);
			this.gbImageSize.Controls.Add(this.panel2);
			this.gbImageSize.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.gbImageSize.Location = new System.Drawing.Point(8, 37);
			this.gbImageSize.Name = "gbImageSize";
			this.gbImageSize.Size = new System.Drawing.Size(276, 115);
			this.gbImageSize.TabIndex = 2;
			this.gbImageSize.TabStop = false;
			this.gbImageSize.Text = "Image Size";
			// 
			// cbResolutionUnits
			// 
			this.cbResolutionUnits.BackColor = System.Drawing.SystemColors.Window;
			this.cbResolutionUnits.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbResolutionUnits.Items.AddRange(new object[] {
																														"pixels/inch",
																														"pixels/cm"});
			this.cbResolutionUnits.Location = new System.Drawing.Point(158, 80);
			this.cbResolutionUnits.Name = "cbResolutionUnits";
			this.cbResolutionUnits.Size = new System.Drawing.Size(97, 21);
			this.cbResolutionUnits.TabIndex = 5;
			this.cbResolutionUnits.SelectedIndexChanged += new System.EventHandler(this.cbResolutionUnits_SelectedIndexChanged);
			// 
			// cbImageUnits
			// 
			this.cbImageUnits.BackColor = System.Drawing.SystemColors.Window;
			this.cbImageUnits.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbImageUnits.Items.AddRange(new object[] {
																												"pixels",
																												"inches",
																												"cm"});
			this.cbImageUnits.Location = new System.Drawing.Point(158, 32);
			this.cbImageUnits.Name = "cbImageUnits";
			this.cbImageUnits.Size = new System.Drawing.Size(97, 21);
			this.cbImageUnits.TabIndex = 3;
			this.cbImageUnits.SelectedIndexChanged += new System.EventHandler(this.cbImageUnits_SelectedIndexChanged);
			// 
			// panel2
			// 
			this.panel2.BackColor = System.Drawing.SystemColors.Control;
			this.panel2.Controls.Add(this.tbResolution);
			this.panel2.Controls.Add(this.lbResolution);
			this.panel2.Controls.Add(this.label2);
			this.panel2.Controls.Add(this.tbWidth);
			this.panel2.Controls.Add(this.tbHeight);
			this.panel2.Controls.Add(this.label3);
			this.panel2.Location = new System.Drawing.Point(8, 18);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(131, 89);
			this.panel2.TabIndex = 0;
			// 
			// tbResolution
			// 
			this.tbResolution.BackColor = System.Drawing.SystemColors.Window;
			this.tbResolution.Location = new System.Drawing.Point(70, 63);
			this.tbResolution.Name = "tbResolution";
			this.tbResolution.Size = new System.Drawing.Size(57, 20);
			this.tbResolution.TabIndex = 4;
			this.tbResolution.Text = "72";
			this.tbResolution.TextChanged += new System.EventHandler(this.tbResolution_TextChanged);
			// 
			// lbResolution
			// 
			this.lbResolution.AutoSize = true;
			this.lbResolution.BackColor = System.Drawing.SystemColors.Control;
			this.lbResolution.Location = new System.Drawing.Point(5, 68);
			this.lbResolution.Name = "lbResolution";
			this.lbResolution.Size = new System.Drawing.Size(61, 16);
			this.lbResolution.TabIndex = 7;
			this.lbResolution.Text = "Resolution:";
			this.lbResolution.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.BackColor = System.Drawing.SystemColors.Control;
			this.label2.Location = new System.Drawing.Point(30, 8);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(36, 16);
			this.label2.TabIndex = 5;
			this.label2.Text = "Width:";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// tbWidth
			// 
			this.tbWidth.BackColor = System.Drawing.SystemColors.Window;
			this.tbWidth.Location = new System.Drawing.Point(70, 2);
			this.tbWidth.Name = "tbWidth";
			this.tbWidth.Size = new System.Drawing.Size(57, 20);
			this.tbWidth.TabIndex = 1;
			this.tbWidth.Text = "320";
			this.tbWidth.TextChanged += new System.EventHandler(this.tbWidth_TextChanged);
			// 
			// tbHeight
			// 
			this.tbHeight.BackColor = System.Drawing.SystemColors.Window;
			this.tbHeight.Location = new System.Drawing.Point(70, 28);
			this.tbHeight.Name = "tbHeight";
			this.tbHeight.Size = new System.Drawing.Size(57, 20);
			this.tbHeight.TabIndex = 2;
			this.tbHeight.Text = "240";
			this.tbHeight.TextChanged += new System.EventHandler(this.tbHeight_TextChanged);
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.BackColor = System.Drawing.SystemColors.Control;
			this.label3.Location = new System.Drawing.Point(26, 33);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(40, 16);
			this.label3.TabIndex = 5;
			this.label3.Text = "Height:";
			this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// tbName
			// 
			this.tbName.BackColor = System.Drawing.SystemColors.Window;
			this.tbName.Location = new System.Drawing.Point(87, 8);
			this.tbName.Name = "tbName";
			this.tbName.Size = new System.Drawing.Size(185, 20);
			this.tbName.TabIndex = 0;
			this.tbName.Text = "Untitled";
			// 
			// lbImageName
			// 
			this.lbImageName.BackColor = System.Drawing.SystemColors.Control;
			this.lbImageName.Location = new System.Drawing.Point(46, 12);
			this.lbImageName.Name = "lbImageName";
			this.lbImageName.Size = new System.Drawing.Size(39, 14);
			this.lbImageName.TabIndex = 9;
			this.lbImageName.Text = "Name:";
			// 
			// gbColor
			// 
			this.gbColor.Controls.Add(this.btnColor);
			this.gbColor.Controls.Add(this.rbBlack);
			this.gbColor.Controls.Add(this.rbWhite);
			this.gbColor.Controls.Add(this.rbCustom);
			this.gbColor.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.gbColor.Location = new System.Drawing.Point(8, 160);
			this.gbColor.Name = "gbColor";
			this.gbColor.Size = new System.Drawing.Size(276, 55);
			this.gbColor.TabIndex = 10;
			this.gbColor.TabStop = false;
			this.gbColor.Text = "Color";
			// 
			// btnColor
			// 
			this.btnColor.BottomOffset = 8;
			this.btnColor.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.btnColor.LeftOffset = 7;
			this.btnColor.Location = new System.Drawing.Point(227, 17);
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
			this.rbBlack.Checked = true;
			this.rbBlack.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.rbBlack.Location = new System.Drawing.Point(17, 21);
			this.rbBlack.Name = "rbBlack";
			this.rbBlack.Size = new System.Drawing.Size(52, 18);
			this.rbBlack.TabIndex = 0;
			this.rbBlack.TabStop = true;
			this.rbBlack.Text = "Black";
			// 
			// rbWhite
			// 
			this.rbWhite.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.rbWhite.Location = new System.Drawing.Point(89, 21);
			this.rbWhite.Name = "rbWhite";
			this.rbWhite.Size = new System.Drawing.Size(52, 18);
			this.rbWhite.TabIndex = 0;
			this.rbWhite.Text = "White";
			// 
			// rbCustom
			// 
			this.rbCustom.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.rbCustom.Location = new System.Drawing.Point(163, 21);
			this.rbCustom.Name = "rbCustom";
			this.rbCustom.Size = new System.Drawing.Size(64, 18);
			this.rbCustom.TabIndex = 0;
			this.rbCustom.Text = "Custom";
			// 
			// btnCancel
			// 
			this.btnCancel.BackColor = System.Drawing.Color.LightSteelBlue;
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.btnCancel.Location = new System.Drawing.Point(155, 227);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(62, 23);
			this.btnCancel.TabIndex = 11;
			this.btnCancel.Text = "Cancel";
			// 
			// btnOK
			// 
			this.btnOK.BackColor = System.Drawing.Color.LightSteelBlue;
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.btnOK.Location = new System.Drawing.Point(222, 227);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(62, 23);
			this.btnOK.TabIndex = 12;
			this.btnOK.Text = "OK";
			// 
			// NewImageForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(294, 260);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.gbColor);
			this.Controls.Add(this.lbImageName);
			this.Controls.Add(this.tbName);
			this.Controls.Add(this.gbImageSize);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "NewImageForm";
			this.ShowInTaskbar = false;
			this.Text = "New";
			this.Load += new System.EventHandler(this.NewImageForm_Load);
			this.gbImageSize.ResumeLayout(false);
			this.panel2.ResumeLayout(false);
			this.gbColor.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Picking a colour selects Custom. Transperamcy is saved, forced to 255 while the dialog
		/// runs, then restored. The dialog opens on the current colour, and cancelling it leaves
		/// that colour unchanged.
		/// </summary>
		private void btnColor_Click(object sender, System.EventArgs e)
		{
			rbCustom.Checked = true;
			int nColor = btnColor.Transperamcy;
			btnColor.Transperamcy = 255;
			colorDialog.Color = btnColor.SelectedColor;
			if( colorDialog.ShowDialog() == DialogResult.OK ){
				btnColor.SelectedColor = colorDialog.Color;
			}
			btnColor.Transperamcy = nColor; 
		}

		/// <summary>
		/// Setting each index raises SelectedIndexChanged, which rewrites the boxes from sizeImage
		/// and fResolution in pixels and pixels/inch.
		/// </summary>
		private void NewImageForm_Load(object sender, System.EventArgs e)
		{
			btnColor.SelectedColor = Color.FromArgb(190, 200, 208);
			cbImageUnits.SelectedIndex = 0;
			cbResolutionUnits.SelectedIndex = 0;		}

		private void tbWidth_TextChanged(object sender, System.EventArgs e)
		{
			if( bUpdate == false)
				return;
			try{
				float fValue = 0;
				// Other units are turned into inches and multiplied by pixels per inch, rounding
				// to nearest by adding 0.5 before truncating. For example, 2 cm at 72 ppi gives
				// 0.787 in, then 56.69, then 57.
				if( cbImageUnits.Text == "pixels" )
					sizeImage.Width = Convert.ToInt32(tbWidth.Text);
				else{
					fValue = Convert.ToSingle(tbWidth.Text);
					if( cbImageUnits.Text == "cm" ){
						fValue = fValue/2.54f;
						sizeImage.Width = (int)(fValue*fResolution+0.5f);
					}
					else
						sizeImage.Width = (int)(fValue*fResolution+0.5f);
				}
				// Width is kept within 1..32766. Writing the clamped upper bound raises this handler
				// again, and it parses to the same bound.
				if( sizeImage.Width < 1 ){
					sizeImage.Width = 1;
					bUpdate = false;
					tbWidth.Text = PixelText(1);
					bUpdate = true;
				}
				if( sizeImage.Width > 32766 ){
					sizeImage.Width = 32766;
					tbWidth.Text = "32766";
				}
				
			}
			catch( Exception ){
				// Text that does not parse, such as an empty box, letters, or a fraction in pixel
				// mode, resets the size to 1 pixel. It is shown in the current unit with bUpdate
				// off, so the rewrite is not reparsed.
				bUpdate = false;
				tbWidth.Text = PixelText(1);
				bUpdate = true;
				sizeImage.Width = 1;
			}

		}

		/// <summary>
		/// Mirrors tbWidth_TextChanged for the height.
		/// </summary>
		private void tbHeight_TextChanged(object sender, System.EventArgs e)
		{
			if( bUpdate == false)
				return;
			try{
				float fValue = 0;
				if( cbImageUnits.Text == "pixels" )
					sizeImage.Height = Convert.ToInt32(tbHeight.Text);
				else{
					fValue = Convert.ToSingle(tbHeight.Text);
					if( cbImageUnits.Text == "cm" ){
						fValue = fValue/2.54f;
						sizeImage.Height = (int)(fValue*fResolution+0.5f);
					}
					else
						sizeImage.Height = (int)(fValue*fResolution+0.5f);
				}
				if( sizeImage.Height < 1 ){
					sizeImage.Height = 1;
					bUpdate = false;
					tbHeight.Text = PixelText(1);
					bUpdate = true;
				}
				if( sizeImage.Height > 32766 ){
					sizeImage.Height = 32766;
					tbHeight.Text = "32766";
				}
				
			}
			catch( Exception ){
				bUpdate = false;
				tbHeight.Text = PixelText(1);
				bUpdate = true;
				sizeImage.Height = 1;
			}
		}

		private void tbResolution_TextChanged(object sender, System.EventArgs e)
		{
			if( bUpdate == false )
				return;
			// bUpdate stays off for the whole body, so rewriting width and height below only
			// reformats the display and never changes sizeImage.
			bUpdate = false;
			try{
				fResolution = Convert.ToSingle(tbResolution.Text);
				if( fResolution < 1 ){
					tbResolution.Text = "1";
					fResolution = 1;
				} 

				// Per-cm input becomes per-inch: 28.35 times 2.54 gives about 72.
				if( cbResolutionUnits.SelectedIndex == 1 ) // pixel/cm
					fResolution *= 2.54f;

				if( cbImageUnits.Text == "inches" ){
					tbWidth.Text = Math.Round(sizeImage.Width/fResolution, 2).ToString();
					tbHeight.Text = Math.Round(sizeImage.Height/fResolution, 2).ToString();
				}
				if( cbImageUnits.Text == "cm" ){
					tbWidth.Text = Math.Round(sizeImage.Width*2.54f/fResolution,2).ToString();
					tbHeight.Text = Math.Round(sizeImage.Height*2.54f/fResolution, 2).ToString();
				}
				if( cbResolutionUnits.SelectedIndex == 0 && fResolution == 0 ){
					tbResolution.Text = "72";
					fResolution = 72;
				}
				if(cbResolutionUnits.SelectedIndex == 1 && fResolution == 0){
					tbResolution.Text = "28.35";
					fResolution = 72;
				}
			}
			catch( Exception ){
				// If parsing fails, fResolution keeps its last value and the box shows the default
				// for the selected unit.
				tbResolution.Text = "28.35";
				if( cbResolutionUnits.SelectedIndex == 0 )
					tbResolution.Text = "72";
			}
			bUpdate = true;
		}

		/// <summary>
		/// Only the display changes; 320 px at 72 ppi shows as 4.44 in or 11.29 cm.
		/// </summary>
		private void cbImageUnits_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			bUpdate = false;
			tbWidth.Text = PixelText(sizeImage.Width);
			tbHeight.Text = PixelText(sizeImage.Height);
			bUpdate = true;
		}

		/// <summary>
		/// The number is converted for display only, e.g. 72 pixels/inch shows as 28.35 pixels/cm.
		/// </summary>
		private void cbResolutionUnits_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			bUpdate = false;
			if( cbResolutionUnits.Text == "pixels/cm" ){
				tbResolution.Text = Math.Round(fResolution/2.54f,2).ToString();
			}
			else{
				tbResolution.Text = fResolution.ToString();
			}
			bUpdate = true;
		}

		public string ImageName{
			get{
				return tbName.Text;
			}
			set{
				tbName.Text = value;
			}		
		}
		/// <summary>
		/// The Black and White radios take precedence over the button colour; the setter changes
		/// only the button and does not select Custom.
		/// </summary>
		public Color ImageColor{
			get{
				if( rbBlack.Checked )
					return Color.Black;
				if( rbWhite.Checked )
					return Color.White;	
				return this.btnColor.SelectedColor;
			}
			set{
				this.btnColor.SelectedColor = value;
			}
		}

		/// <summary>
		/// Rounds to two decimals, so 1 pixel at 72 ppi shows as 0.01 inches.
		/// </summary>
		private string PixelText( int nPixels ){
			if( cbImageUnits.Text == "inches" )
				return Math.Round(nPixels/fResolution,2).ToString();
			if( cbImageUnits.Text == "cm" )
				return Math.Round(nPixels*2.54f/fResolution,2).ToString();
			return nPixels.ToString();
		}

		/// <summary>
		/// The setter writes the boxes with bUpdate off, so the stored size is not clamped.
		/// </summary>
		public Size ImageSize{
			get{
				return sizeImage;
			}
			set{
				sizeImage = value;
				bUpdate = false;
				tbWidth.Text = PixelText(sizeImage.Width);
				tbHeight.Text = PixelText(sizeImage.Height);
				bUpdate = true;
			}
		}
		/// <summary>
		/// bUpdate stays on, so writing the box runs tbResolution_TextChanged, which reparses the
		/// text, raises values below 1 to 1, and reformats width and height.
		/// </summary>
		public float Resolution{
			get{
				return fResolution;
			}
			set{
				fResolution = value;
				tbResolution.Text = fResolution.ToString();
			}
		}

	}
}
