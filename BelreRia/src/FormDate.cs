/*
 * Dialog that lets the user set the text, font, color and position of a date stamp for a bitmap,
 * and remembers the last position and color in the current user's registry. A caller sets three
 * properties before the form is shown. Bitmap picks a starting font size from the image height,
 * FileName fixes the date offered by Get from image, and DatePoint seeds the X and Y boxes.
 * FormDate_Load copies the font and point into the controls, so values set after loading don't
 * reach them. The stored position and color are read back on load and written again on OK, so each
 * OK supplies the next dialog's Last used position.
 */
using System;
using System.IO;
using System.Drawing;
using Microsoft.Win32;


using System.Drawing.Imaging;
using System.ComponentModel;
using System.Windows.Forms;


namespace BelreRia
{
    /// <summary>
    /// Date form
    /// </summary>
    public partial class FormDate : System.Windows.Forms.Form
    {
        #region Private veriables

        private System.Windows.Forms.FontDialog fontDialog;
        private System.Windows.Forms.GroupBox gbColor;
        private  ColorButton btnColor;
        private System.Windows.Forms.RadioButton rbBlack;
        private System.Windows.Forms.RadioButton rbWhite;
        private System.Windows.Forms.RadioButton rbCustom;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Button btnFont;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Label lblSelectedFont;
        private System.Windows.Forms.ColorDialog colorDialog;
        string strFileName;
        /// <summary>
        /// Text typed under Custom, kept while Get from image shows the file date so it can be
        /// restored when Custom is chosen again.
        /// </summary>
        string strCustomDate;
        /// <summary>
        /// Short date string set by FileName, shown when Get from image is checked.
        /// </summary>
        string strFileDate;

        /// <summary>
        /// Public callback with the ImageProcessor shape: preview bitmap, text, font, point and
        /// color.
        /// </summary>
        public ImageProcessor m_Processor ;
        private System.Windows.Forms.GroupBox gbDate;
        private System.Windows.Forms.RadioButton rbFromImage;
        private System.Windows.Forms.RadioButton rbCustomDate;
        private System.Windows.Forms.TextBox tbDate;
        private System.Windows.Forms.GroupBox gbPosition;
        private System.Windows.Forms.RadioButton rbLastUsed;
        private System.Windows.Forms.RadioButton rbCurrentPos;
        private System.Windows.Forms.Label lbX1;
        private System.Windows.Forms.Label lbY1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox tbY2;
        private System.Windows.Forms.TextBox tbX2;
        private System.Windows.Forms.DateTimePicker dateTimePicker1;
        private System.Windows.Forms.NumericUpDown tbX1 ;
        private System.Windows.Forms.NumericUpDown tbY1 ;
        private System.ComponentModel.Container components = null;

        #endregion

        #region Public delegate

        /// <summary>
        /// Delegate
        /// </summary>
        public delegate void ImageProcessor(Bitmap bmpPreview, string strText, Font font, Point point, Color color);

        #endregion

        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public FormDate()
        {
           // 
            // Required for Windows Form Designer support
            //
            InitializeComponent();

        }

        #region Public properties

        /// <summary>
        /// Date property
        /// </summary>
        public string Date
        {
            get
            {
                // Returns the text as shown, so under Get from image this is the file date rather
                // than the typed text.
                return tbDate.Text;
            }
        }

        /// <summary>
        /// File name property
        /// </summary>
        public string FileName
        {
            set
            {
                strFileName = value ;
                // An existing file gives its creation date; otherwise today's date is used.
                // ToShortDateString follows the current culture's format.
                if( File.Exists( strFileName))
                {
                    DateTime getTime = File.GetCreationTime( strFileName);
                    strFileDate = getTime.ToShortDateString() ;
                }
                else
                {
                    DateTime now = DateTime.Now ;
                    strFileDate = now.ToShortDateString() ;
                }
            }
        }

        /// <summary>
        /// Font color property set and get
        /// </summary>
        public Color FontColor
        {
            get
            {
                return tbDate.ForeColor;
            }
            set
            {
                // btnColor is updated first because checking Custom fires rbCustom_CheckedChanged,
                // which copies btnColor's color into the text box; the direct assignment after
                // covers the case where Custom was already checked and no event fires.
                btnColor.SelectedColor = value ;
                rbCustom.Checked = true ;
                tbDate.ForeColor = value ;
            }
        }

        /// <summary>
        /// Date font property set and get
        /// </summary>
        public Font DateFont
        {
            get
            {
                // Either the Arial font chosen by the Bitmap setter or the one picked in the font
                // dialog.
                return font ;
            }
            set
            {
            }
        }

        /// <summary>
        /// Set to the clicked point; gives the position chosen in the dialog: the X and Y boxes
        /// (Current) or the one stored by the last OK (Last used).
        /// </summary>
        public Point DatePoint
        {
            get
            {
                // Last used reads the read-only boxes that FormDate_Load fills from the registry
                // or with "0"; Current reads the two NumericUpDown boxes, so the value reflects
                // edits made in the dialog.
                return rbLastUsed.Checked ? new Point(Convert.ToInt32(tbX2.Text), Convert.ToInt32(tbY2.Text)) : new Point(Convert.ToInt32(tbX1.Text), Convert.ToInt32(tbY1.Text)) ;
            }
            set
            {
                // Only stored here; FormDate_Load later copies it into tbX1 and tbY1.
                point = value ;
            }
        }

        /// <summary>
        /// Bitmap property 
        /// </summary>
        public Bitmap Bitmap
        {
            get
            {
                return image ;
            }
            set
            {
                Bitmap bmp = (Bitmap)value ;
                // Works on a clone, so later changes to the caller's bitmap don't affect it;
                // imagePreview refers to the same clone.
                image = (Bitmap)bmp.Clone() ;
                imagePreview = image ;
                // Font size is the height divided by 24.64, rounded to nearest, with 8 as the
                // floor: height 480 gives 19.48 + 0.5 = 19.98, so 19; height 150 gives 6, raised
                // to 8.
                int intFontSize = (int)((float)imagePreview.Size.Height / 24.64f + 0.5f) ;
                if( intFontSize < 8)
                {
                    intFontSize = 8 ;
                }

                font = new Font( "Arial", intFontSize) ;
            }
        }
        private System.Drawing.Font font ;
        /// <summary>
        /// Position set through DatePoint, used to seed the Current X and Y boxes.
        /// </summary>
        private Point point ;
        private Bitmap image ;
        private Bitmap imagePreview ;
        private System.Windows.Forms.Button btnPreview;
        #endregion


        #endregion

        #region Dispose

        /// <summary>
        /// Dispose
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // components holds designer-created components; they are released only on an
                // explicit Dispose.
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
		System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FormDate));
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
		this.rbCustomDate = new System.Windows.Forms.RadioButton();
		this.rbFromImage = new System.Windows.Forms.RadioButton();
		this.dateTimePicker1 = new System.Windows.Forms.DateTimePicker();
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
		this.gbColor.FlatStyle = System.Windows.Forms.FlatStyle.System;
		this.gbColor.Location = new System.Drawing.Point(11, 59);
		this.gbColor.Name = "gbColor";
		this.gbColor.Size = new System.Drawing.Size(285, 47);
		this.gbColor.TabIndex = 11;
		this.gbColor.TabStop = false;
		this.gbColor.Text = "Color";
		// 
		// btnColor
		// 
		this.btnColor.BottomOffset = 8;
		this.btnColor.FlatStyle = System.Windows.Forms.FlatStyle.System;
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
		this.rbBlack.FlatStyle = System.Windows.Forms.FlatStyle.System;
		this.rbBlack.Location = new System.Drawing.Point(17, 17);
		this.rbBlack.Name = "rbBlack";
		this.rbBlack.Size = new System.Drawing.Size(52, 18);
		this.rbBlack.TabIndex = 0;
		this.rbBlack.Text = "Black";
		this.rbBlack.CheckedChanged += new System.EventHandler(this.rbBlack_CheckedChanged);
		// 
		// rbWhite
		// 
		this.rbWhite.FlatStyle = System.Windows.Forms.FlatStyle.System;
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
		this.rbCustom.FlatStyle = System.Windows.Forms.FlatStyle.System;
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
		this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.System;
		this.groupBox1.Location = new System.Drawing.Point(11, 3);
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
		this.btnFont.FlatStyle = System.Windows.Forms.FlatStyle.System;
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
		this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
		this.btnCancel.Location = new System.Drawing.Point(162, 319);
		this.btnCancel.Name = "btnCancel";
		this.btnCancel.Size = new System.Drawing.Size(62, 23);
		this.btnCancel.TabIndex = 13;
		this.btnCancel.Text = "Cancel";
		// 
		// btnOK
		// 
		this.btnOK.BackColor = System.Drawing.Color.LightSteelBlue;
		this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
		this.btnOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
		this.btnOK.Location = new System.Drawing.Point(234, 319);
		this.btnOK.Name = "btnOK";
		this.btnOK.Size = new System.Drawing.Size(62, 23);
		this.btnOK.TabIndex = 14;
		this.btnOK.Text = "OK";
		this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
		// 
		// gbDate
		// 
		this.gbDate.Controls.Add(this.tbDate);
		this.gbDate.Controls.Add(this.rbCustomDate);
		this.gbDate.Controls.Add(this.rbFromImage);
		this.gbDate.Controls.Add(this.dateTimePicker1);
		this.gbDate.FlatStyle = System.Windows.Forms.FlatStyle.System;
		this.gbDate.Location = new System.Drawing.Point(11, 194);
		this.gbDate.Name = "gbDate";
		this.gbDate.Size = new System.Drawing.Size(285, 115);
		this.gbDate.TabIndex = 12;
		this.gbDate.TabStop = false;
		this.gbDate.Text = "Date";
		// 
		// tbDate
		// 
		this.tbDate.AutoSize = false;
		this.tbDate.Location = new System.Drawing.Point(17, 38);
		this.tbDate.Multiline = true;
		this.tbDate.Name = "tbDate";
		this.tbDate.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
		this.tbDate.Size = new System.Drawing.Size(253, 67);
		this.tbDate.TabIndex = 2;
		this.tbDate.Text = "";
		// 
		// rbCustomDate
		// 
		this.rbCustomDate.Checked = true;
		this.rbCustomDate.FlatStyle = System.Windows.Forms.FlatStyle.System;
		this.rbCustomDate.Location = new System.Drawing.Point(17, 13);
		this.rbCustomDate.Name = "rbCustomDate";
		this.rbCustomDate.Size = new System.Drawing.Size(70, 24);
		this.rbCustomDate.TabIndex = 1;
		this.rbCustomDate.TabStop = true;
		this.rbCustomDate.Text = "Custom";
		this.rbCustomDate.CheckedChanged += new System.EventHandler(this.rbCustomDate_CheckedChanged);
		// 
		// rbFromImage
		// 
		this.rbFromImage.FlatStyle = System.Windows.Forms.FlatStyle.System;
		this.rbFromImage.Location = new System.Drawing.Point(160, 13);
		this.rbFromImage.Name = "rbFromImage";
		this.rbFromImage.Size = new System.Drawing.Size(103, 24);
		this.rbFromImage.TabIndex = 0;
		this.rbFromImage.Text = "Get from image";
		this.rbFromImage.CheckedChanged += new System.EventHandler(this.rbFromImage_CheckedChanged);
		// 
		// dateTimePicker1
		// 
		this.dateTimePicker1.Format = System.Windows.Forms.DateTimePickerFormat.Time;
		this.dateTimePicker1.Location = new System.Drawing.Point(88, 15);
		this.dateTimePicker1.Name = "dateTimePicker1";
		this.dateTimePicker1.Size = new System.Drawing.Size(19, 20);
		this.dateTimePicker1.TabIndex = 15;
		this.dateTimePicker1.ValueChanged += new System.EventHandler(this.dateTimePicker1_ValueChanged);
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
		this.gbPosition.FlatStyle = System.Windows.Forms.FlatStyle.System;
		this.gbPosition.Location = new System.Drawing.Point(11, 109);
		this.gbPosition.Name = "gbPosition";
		this.gbPosition.Size = new System.Drawing.Size(285, 80);
		this.gbPosition.TabIndex = 12;
		this.gbPosition.TabStop = false;
		this.gbPosition.Text = "Position";
		// 
		// tbX1
		// 
		this.tbX1.Location = new System.Drawing.Point(18, 49);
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
		this.lbX1.Location = new System.Drawing.Point(39, 33);
		this.lbX1.Name = "lbX1";
		this.lbX1.Size = new System.Drawing.Size(12, 16);
		this.lbX1.TabIndex = 6;
		this.lbX1.Text = "X";
		// 
		// tbY2
		// 
		this.tbY2.Location = new System.Drawing.Point(216, 49);
		this.tbY2.Name = "tbY2";
		this.tbY2.ReadOnly = true;
		this.tbY2.Size = new System.Drawing.Size(53, 20);
		this.tbY2.TabIndex = 5;
		this.tbY2.Text = "";
		// 
		// tbX2
		// 
		this.tbX2.Location = new System.Drawing.Point(161, 49);
		this.tbX2.Name = "tbX2";
		this.tbX2.ReadOnly = true;
		this.tbX2.Size = new System.Drawing.Size(53, 20);
		this.tbX2.TabIndex = 4;
		this.tbX2.Text = "";
		// 
		// rbLastUsed
		// 
		this.rbLastUsed.FlatStyle = System.Windows.Forms.FlatStyle.System;
		this.rbLastUsed.Location = new System.Drawing.Point(160, 13);
		this.rbLastUsed.Name = "rbLastUsed";
		this.rbLastUsed.Size = new System.Drawing.Size(80, 19);
		this.rbLastUsed.TabIndex = 1;
		this.rbLastUsed.Text = "Last used";
		// 
		// rbCurrentPos
		// 
		this.rbCurrentPos.Checked = true;
		this.rbCurrentPos.FlatStyle = System.Windows.Forms.FlatStyle.System;
		this.rbCurrentPos.Location = new System.Drawing.Point(17, 13);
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
		this.lbY1.Location = new System.Drawing.Point(96, 33);
		this.lbY1.Name = "lbY1";
		this.lbY1.Size = new System.Drawing.Size(12, 16);
		this.lbY1.TabIndex = 6;
		this.lbY1.Text = "Y";
		// 
		// label1
		// 
		this.label1.AutoSize = true;
		this.label1.Location = new System.Drawing.Point(239, 33);
		this.label1.Name = "label1";
		this.label1.Size = new System.Drawing.Size(12, 16);
		this.label1.TabIndex = 6;
		this.label1.Text = "Y";
		// 
		// label2
		// 
		this.label2.AutoSize = true;
		this.label2.Location = new System.Drawing.Point(182, 33);
		this.label2.Name = "label2";
		this.label2.Size = new System.Drawing.Size(12, 16);
		this.label2.TabIndex = 6;
		this.label2.Text = "X";
		// 
		// tbY1
		// 
		this.tbY1.Location = new System.Drawing.Point(75, 49);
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
		this.btnPreview.FlatStyle = System.Windows.Forms.FlatStyle.System;
		this.btnPreview.Location = new System.Drawing.Point(11, 319);
		this.btnPreview.Name = "btnPreview";
		this.btnPreview.Size = new System.Drawing.Size(56, 23);
		this.btnPreview.TabIndex = 65;
		this.btnPreview.Text = "Preview";
		this.btnPreview.Click += new System.EventHandler(this.btnPreview_Click);
		// 
		// FormDate
		// 
		this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
		this.ClientSize = new System.Drawing.Size(308, 360);
		this.Controls.Add(this.btnPreview);
		this.Controls.Add(this.btnCancel);
		this.Controls.Add(this.btnOK);
		this.Controls.Add(this.groupBox1);
		this.Controls.Add(this.gbColor);
		this.Controls.Add(this.gbDate);
		this.Controls.Add(this.gbPosition);
		this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
		this.Name = "FormDate";
		this.Text = "Add Date";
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

        #region "Event handler"

        private void btnColor_Click(object sender, System.EventArgs e)
        {
            // Selecting Custom first makes the color button the active color source.
            rbCustom.Checked = true ;
            int trans = btnColor.Transperamcy ;
            // Transparency is forced to 255 while the dialog is open and restored afterwards.
            btnColor.Transperamcy = 255 ;

            colorDialog.Color = btnColor.SelectedColor ;
            if( DialogResult.OK == colorDialog.ShowDialog())
            {
                btnColor.SelectedColor = colorDialog.Color ;
            }

            btnColor.Transperamcy = trans ;
            tbDate.ForeColor = colorDialog.Color ;
        }

        private void btnFont_Click(object sender, System.EventArgs e)
        {
            // A fresh dialog each time, seeded with the current font; Cancel leaves font
            // unchanged.
            fontDialog = new FontDialog();
            fontDialog.Font = font ;
            if( DialogResult.OK == fontDialog.ShowDialog())
            {
                font = fontDialog.Font ;
            }
            // Runs on Cancel as well, reapplying the current font and its name.
            tbDate.Font = font ;
            lblSelectedFont.Text = font.Name ;
        }

        private void FormDate_Load(object sender, System.EventArgs e)
        {
            tbDate.Font = font ;
            // Setting Text on the NumericUpDown boxes shows the point passed through DatePoint.
            tbX1.Text = point.X.ToString() ;
            tbY1.Text = point.Y.ToString() ;

            // Both values default to an empty string when absent.
            string strData = RegistryManager.ReadFromRegistry( Registry.CurrentUser, @"Software\SmartDigitalPhoto", "LastDatePosition", "") ;
            string strColor = RegistryManager.ReadFromRegistry( Registry.CurrentUser, @"Software\SmartDigitalPhoto", "LastDateColor", "") ;

            // Parse font color
            string[] data = strColor.Split( new char[]{ ',' }) ;
            // Components stay 0 until parsed. A missing value, missing parts, non-numbers or
            // components outside 0 to 255 all throw inside the try and are ignored, leaving the
            // designer color in place.
            int R = 0 ;
            int G = 0 ;
            int B = 0 ;
            try
            {
                R = Convert.ToInt32( data[0]) ;
                G = Convert.ToInt32( data[1]) ;
                B = Convert.ToInt32( data[2]) ;

                // Goes through FontColor so Custom is selected and the text box recolored.
                FontColor = Color.FromArgb( R, G, B) ;
            }
            catch
            {
            }

            if( strData != "")
            {
                // Parse Last position
                int iIndexStart ;
                int iIndexEnd ;
                // The value has the form Point.ToString writes: for "{X=10,Y=20}" X spans from
                // after the first '=' (index 3) to ',' (index 5), giving "10". Y spans from after
                // the '=' following the comma (index 8) to '}' (index 10), giving "20".
                iIndexStart = strData.IndexOf( "=") + 1 ;
                iIndexEnd = strData.IndexOf( ",") ;
                tbX2.Text = strData.Substring( iIndexStart, iIndexEnd - iIndexStart) ;

                iIndexStart = strData.IndexOf( "=", iIndexEnd) + 1 ;
                iIndexEnd = strData.IndexOf( "}") ;
                tbY2.Text = strData.Substring( iIndexStart, iIndexEnd - iIndexStart) ;
            }
            else
            {
                // Without a stored position, Last used falls back to the origin.
                tbX2.Text = "0" ;
                tbY2.Text = "0" ;
            }
        }

        private void dateTimePicker1_ValueChanged(object sender, System.EventArgs e)
        {
            // Builds month/day/year with no zero padding, replacing any typed text.
            tbDate.Text = dateTimePicker1.Value.Month.ToString() + "/" ;
            tbDate.Text = tbDate.Text + dateTimePicker1.Value.Day.ToString()+ "/" ;
            tbDate.Text = tbDate.Text + dateTimePicker1.Value.Year.ToString() ;
        }

        private void rbBlack_CheckedChanged(object sender, System.EventArgs e)
        {
            tbDate.ForeColor = Color.Black ;
        }

        private void rbCustom_CheckedChanged(object sender, System.EventArgs e)
        {
            tbDate.ForeColor = btnColor.SelectedColor ;
        }

        private void rbWhite_CheckedChanged(object sender, System.EventArgs e)
        {
            tbDate.ForeColor = Color.White ;
        }

        private void rbFromImage_CheckedChanged(object sender, System.EventArgs e)
        {
            // Checking saves the current text and shows the file date. Unchecking, which happens
            // when Custom is chosen, puts the saved text back.
            if( rbFromImage.Checked)
            {
                strCustomDate = tbDate.Text ;
                tbDate.Text = strFileDate ;
            }
            else
            {
                tbDate.Text = strCustomDate ;

            }
        }

        private void rbCurrentPos_CheckedChanged(object sender, System.EventArgs e)
        {
        }

        private void rbCustomDate_CheckedChanged(object sender, System.EventArgs e)
        {
        }

        #endregion

        /// <summary>
        /// Writes the position from DatePoint, so with Last used checked the stored values are
        /// written back unchanged.
        /// </summary>
        private void btnOK_Click(object sender, System.EventArgs e)
        {
            // This stores the chosen position, written as "{X=..,Y=..}" for FormDate_Load to parse.
            RegistryManager.WriteToRegistry( Registry.CurrentUser, @"Software\SmartDigitalPhoto", "LastDatePosition", DatePoint.ToString());

            // Stored as "R,G,B"; alpha is dropped, and FormDate_Load splits on commas to read it
            // back.
            string strData = FontColor.R + "," + FontColor.G + "," + FontColor.B ;
            RegistryManager.WriteToRegistry( Registry.CurrentUser, @"Software\SmartDigitalPhoto", "LastDateColor", strData);
        }
    }
}
