/*
 * Runs a levels dialog for a bitmap the caller supplies, along with histogram data and an optional
 * m_Processor callback. The user picks a channel, input black, middle and white points, and an
 * output range, and the form turns these into a 256-entry byte table that maps each source level
 * to a new one. On a finished range change, a channel switch, the Preview box changing, or a pan
 * while Preview is unchecked, the form clones the untouched original into a new preview bitmap,
 * hands it to the callback with the table, channel, Preview state and visible rectangle, and then
 * shows the result. Text boxes mirror the slider values in both directions. Set Bitmap and
 * HistogramData before the dialog is shown, because rebuilds clone bmpOriginal and channel
 * switches read the histogram arrays.
 */
namespace BelreRia
{
	using System;
	using System.Drawing;
	using System.Drawing.Drawing2D;
	using System.ComponentModel;
	using System.Windows.Forms;

	public class LevelsForm : System.Windows.Forms.Form, IPreviewForm
	{
        /// <summary>
        /// The callback edits bmpPreview directly: after it returns, the form shows that same
        /// bitmap in the preview viewer.
        /// </summary>
        public delegate void ImageProcessor(Bitmap bmpPreview, byte[] levels, int channel, bool bRefresh, Selection selection);
        private Histogram histogram;
        /// <summary>
        /// Only the constructor uses these, to place the histogram control's bound markers.
        /// </summary>
        private int     nLeftTreshold = 0;
        private int     nRightTreshold = 255;
        /// <summary>
        /// 3 is gray, 2 red, 1 green and 0 blue, as the radio handlers set it; the value is passed
        /// to the callback unchanged.
        /// </summary>
        private int     nChannel = 3;
 
        private int[]   arHistogram;
        /// <summary>
        /// Index is the source level and the value is the output level. prepareNewLevels refills it
        /// in place, so the array reference never changes.
        /// </summary>
        private byte[]  arLevels;

        /// <summary>
        /// Replaced by a fresh clone of bmpOriginal on every rebuild, and the previous one is
        /// disposed first.
        /// </summary>
        private Bitmap bmpPreview;
        /// <summary>
        /// The form's own clone of the caller's bitmap; both viewers use it as their drag bitmap.
        /// </summary>
        private Bitmap bmpOriginal;
        /// <summary>
        /// Gates the rebuild in colorRange_RangeChanged; a rebuild clears it again.
        /// </summary>
        private bool bRefresh;

        /// <summary>
        /// Before each callback, its rectangle is set to the preview viewer's visible area.
        /// </summary>
        private Selection selection;

        #region Control variables

        private System.Windows.Forms.Label labelZoom;
        private System.Windows.Forms.ComboBox comboBoxZoom;
        private PrilaRen.ImageViewer panelOriginal;
        private PrilaRen.ImageViewer panelPreview;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.CheckBox cbPreview;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
        private PrilaRen.HistogramCtl histogramCtl;
        /// <summary>
        /// When this is null, range changes still rebuild the table but no preview is produced.
        /// </summary>
        public LevelsForm.ImageProcessor m_Processor;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.RadioButton rbRed;
        private System.Windows.Forms.RadioButton rbGreen;
        private System.Windows.Forms.RadioButton rbBlue;
        private System.Windows.Forms.RadioButton rbGray;
        private System.Windows.Forms.Label lbR;
        private System.Windows.Forms.Label lbG;
        private System.Windows.Forms.Label lbB;
        private System.Windows.Forms.Label lbGray;
        private PrilaRen.ColorRangeBar colorRangeBar;
        private System.Windows.Forms.Label lbOutputLevels;
        private System.Windows.Forms.TextBox tbLeftBound;
        private System.Windows.Forms.TextBox tbRightBound;
        private System.Windows.Forms.TextBox tbRightLevel;
        private System.Windows.Forms.TextBox tbLeftLevel;
        private System.Windows.Forms.Label label1;
        private PrilaRen.ColorLevelsCtl colorLevelsCtl;
        private System.Windows.Forms.TextBox tbMiddleLevel;

        private System.ComponentModel.Container components = null;

        #endregion 

        public LevelsForm()
		{
			InitializeComponent();
            
            // The table is allocated after InitializeComponent because prepareNewLevels reads the
            // two range controls. With their defaults (0/128/255 in, 0..255 out) the table is
            // close to identity; for example, 100 maps to 100.
            arLevels = new byte[256];
            prepareNewLevels();

            selection = new Selection(SelectionType.Rect);
         
            panelOriginal.RelatedObject = this.panelPreview;
            panelPreview.RelatedObject = this.panelOriginal;
            
            nLeftTreshold = 128;
            nRightTreshold = 255;
            histogramCtl.LeftBoundPos = nLeftTreshold;
            histogramCtl.RightBoundPos = nRightTreshold;
            bRefresh = false;
        }
		
		protected override void Dispose( bool disposing )
		{
			if(disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			
            base.Dispose( disposing );
		}

        
        // on load
        private void LevelsForm_Load(object sender, EventArgs e)
        {
            // Setting the index raises SelectedIndexChanged, which puts both viewers at a 1:1
            // zoom.
            int index = comboBoxZoom.FindString("1:1");
            comboBoxZoom.SelectedIndex = index;

            bRefresh = true;

            // These sizes and offsets are applied at load time, after the designer layout, so they
            // take precedence over it.
            histogramCtl.Width = 258;
            colorRangeBar.Width = 258 + 13;
            colorLevelsCtl.Width = 258 + 9;

            colorRangeBar.Left = histogramCtl.Location.X - 7;
            colorLevelsCtl.Left = histogramCtl.Location.X - 5;
        }

        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(LevelsForm));
            this.histogramCtl = new PrilaRen.HistogramCtl();
            this.labelZoom = new System.Windows.Forms.Label();
            this.comboBoxZoom = new System.Windows.Forms.ComboBox();
            this.panelOriginal = new PrilaRen.ImageViewer();
            this.panelPreview = new PrilaRen.ImageViewer();
            this.panel1 = new System.Windows.Forms.Panel();
            this.cbPreview = new System.Windows.Forms.CheckBox();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.lbGray = new System.Windows.Forms.Label();
            this.lbG = new System.Windows.Forms.Label();
            this.lbR = new System.Windows.Forms.Label();
            this.rbRed = new System.Windows.Forms.RadioButton();
            this.rbGreen = new System.Windows.Forms.RadioButton();
            this.rbBlue = new System.Windows.Forms.RadioButton();
            this.rbGray = new System.Windows.Forms.RadioButton();
            this.lbB = new System.Windows.Forms.Label();
            this.lbOutputLevels = new System.Windows.Forms.Label();
            this.tbLeftBound = new System.Windows.Forms.TextBox();
            this.tbRightBound = new System.Windows.Forms.TextBox();
            this.tbRightLevel = new System.Windows.Forms.TextBox();
            this.tbLeftLevel = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.tbMiddleLevel = new System.Windows.Forms.TextBox();
            this.colorLevelsCtl = new PrilaRen.ColorLevelsCtl();
            this.colorRangeBar = new PrilaRen.ColorRangeBar();
            this.panel1.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // histogramCtl
            // 
            this.histogramCtl.BackColor = System.Drawing.SystemColors.Control;
            this.histogramCtl.BarColor = System.Drawing.Color.White;
            this.histogramCtl.BarHeight = 0;
            this.histogramCtl.BoundMarkerColor = System.Drawing.Color.Yellow;
            this.histogramCtl.Cursor = System.Windows.Forms.Cursors.Default;
            this.histogramCtl.EnableSelection = false;
            this.histogramCtl.HistogramColor = System.Drawing.Color.Black;
            this.histogramCtl.LeftBoundPos = 0;
            this.histogramCtl.Location = new System.Drawing.Point(17, 184);
            this.histogramCtl.Name = "histogramCtl";
            this.histogramCtl.RightBoundPos = 255;
            this.histogramCtl.SelectedLevel = -1;
            this.histogramCtl.ShowBorder = true;
            this.histogramCtl.ShowBoundMarkers = false;
            this.histogramCtl.ShowGradientBar = false;
            this.histogramCtl.ShowSelectedLevel = false;
            this.histogramCtl.Size = new System.Drawing.Size(258, 104);
            this.histogramCtl.TabIndex = 0;
            // 
            // labelZoom
            // 
            this.labelZoom.AutoSize = true;
            this.labelZoom.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(145)), ((System.Byte)(145)), ((System.Byte)(145)));
            this.labelZoom.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.labelZoom.Location = new System.Drawing.Point(272, 60);
            this.labelZoom.Name = "labelZoom";
            this.labelZoom.Size = new System.Drawing.Size(33, 16);
            this.labelZoom.TabIndex = 40;
            this.labelZoom.Text = "Zoom";
            // 
            // comboBoxZoom
            // 
            this.comboBoxZoom.BackColor = System.Drawing.SystemColors.Window;
            this.comboBoxZoom.DisplayMember = "5";
            this.comboBoxZoom.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxZoom.Items.AddRange(new object[] {
            "5:1",
            "4:1",
            "3:1",
            "2:1",
            "1:1",
            "1:2",
            "1:3",
            "1:4",
            "1:5"});
            this.comboBoxZoom.Location = new System.Drawing.Point(307, 56);
            this.comboBoxZoom.MaxDropDownItems = 4;
            this.comboBoxZoom.Name = "comboBoxZoom";
            this.comboBoxZoom.Size = new System.Drawing.Size(48, 21);
            this.comboBoxZoom.TabIndex = 39;
            this.comboBoxZoom.SelectedIndexChanged += new System.EventHandler(this.comboBoxZoom_SelectedIndexChanged);
            // 
            // panelOriginal
            // 
            this.panelOriginal.BackColor = System.Drawing.Color.Black;
            this.panelOriginal.Bitmap = null;
            this.panelOriginal.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panelOriginal.Cursor = System.Windows.Forms.Cursors.SizeAll;
            this.panelOriginal.DragBitmap = null;
            this.panelOriginal.Location = new System.Drawing.Point(8, 7);
            this.panelOriginal.Name = "panelOriginal";
            this.panelOriginal.RelatedObject = null;
            this.panelOriginal.Size = new System.Drawing.Size(127, 127);
            this.panelOriginal.TabIndex = 38;
            this.panelOriginal.ImagePositionChanged += new PrilaRen.ImageViewer.RefreshImageEventHandler(this.panelOriginal_ImagePositionChanged);
            // 
            // panelPreview
            // 
            this.panelPreview.BackColor = System.Drawing.Color.Black;
            this.panelPreview.Bitmap = null;
            this.panelPreview.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panelPreview.Cursor = System.Windows.Forms.Cursors.SizeAll;
            this.panelPreview.DragBitmap = null;
            this.panelPreview.Location = new System.Drawing.Point(138, 7);
            this.panelPreview.Name = "panelPreview";
            this.panelPreview.RelatedObject = null;
            this.panelPreview.Size = new System.Drawing.Size(127, 127);
            this.panelPreview.TabIndex = 37;
            this.panelPreview.ImagePositionChanged += new PrilaRen.ImageViewer.RefreshImageEventHandler(this.panelPreview_ImagePositionChanged);
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(145)), ((System.Byte)(145)), ((System.Byte)(145)));
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.Controls.Add(this.labelZoom);
            this.panel1.Controls.Add(this.comboBoxZoom);
            this.panel1.Controls.Add(this.panelOriginal);
            this.panel1.Controls.Add(this.panelPreview);
            this.panel1.Location = new System.Drawing.Point(9, 8);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(366, 144);
            this.panel1.TabIndex = 41;
            // 
            // cbPreview
            // 
            this.cbPreview.BackColor = System.Drawing.SystemColors.Control;
            this.cbPreview.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbPreview.Location = new System.Drawing.Point(10, 376);
            this.cbPreview.Name = "cbPreview";
            this.cbPreview.Size = new System.Drawing.Size(80, 15);
            this.cbPreview.TabIndex = 46;
            this.cbPreview.Text = "Preview";
            this.cbPreview.CheckedChanged += new System.EventHandler(this.cbPreview_CheckedChanged);
            // 
            // btnCancel
            // 
            this.btnCancel.BackColor = System.Drawing.Color.LightSteelBlue;
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnCancel.Location = new System.Drawing.Point(255, 370);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(56, 23);
            this.btnCancel.TabIndex = 44;
            this.btnCancel.Text = "Cancel";
            // 
            // btnOK
            // 
            this.btnOK.BackColor = System.Drawing.Color.LightSteelBlue;
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnOK.Location = new System.Drawing.Point(319, 370);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(56, 23);
            this.btnOK.TabIndex = 45;
            this.btnOK.Text = "OK";
            // 
            // groupBox1
            // 
            this.groupBox1.BackColor = System.Drawing.SystemColors.Control;
            this.groupBox1.Controls.Add(this.lbGray);
            this.groupBox1.Controls.Add(this.lbG);
            this.groupBox1.Controls.Add(this.lbR);
            this.groupBox1.Controls.Add(this.rbRed);
            this.groupBox1.Controls.Add(this.rbGreen);
            this.groupBox1.Controls.Add(this.rbBlue);
            this.groupBox1.Controls.Add(this.rbGray);
            this.groupBox1.Controls.Add(this.lbB);
            this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.groupBox1.ForeColor = System.Drawing.Color.Black;
            this.groupBox1.Location = new System.Drawing.Point(285, 178);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(90, 80);
            this.groupBox1.TabIndex = 47;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Color Channels";
            // 
            // lbGray
            // 
            this.lbGray.AutoSize = true;
            this.lbGray.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
            this.lbGray.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(64)), ((System.Byte)(64)), ((System.Byte)(64)));
            this.lbGray.Location = new System.Drawing.Point(31, 61);
            this.lbGray.Name = "lbGray";
            this.lbGray.Size = new System.Drawing.Size(29, 16);
            this.lbGray.TabIndex = 3;
            this.lbGray.Text = "RGB";
            // 
            // lbG
            // 
            this.lbG.AutoSize = true;
            this.lbG.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
            this.lbG.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(192)), ((System.Byte)(0)));
            this.lbG.Location = new System.Drawing.Point(31, 31);
            this.lbG.Name = "lbG";
            this.lbG.Size = new System.Drawing.Size(13, 16);
            this.lbG.TabIndex = 2;
            this.lbG.Text = "G";
            // 
            // lbR
            // 
            this.lbR.AutoSize = true;
            this.lbR.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
            this.lbR.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(192)), ((System.Byte)(0)), ((System.Byte)(0)));
            this.lbR.Location = new System.Drawing.Point(31, 16);
            this.lbR.Name = "lbR";
            this.lbR.Size = new System.Drawing.Size(13, 16);
            this.lbR.TabIndex = 1;
            this.lbR.Text = "R";
            // 
            // rbRed
            // 
            this.rbRed.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rbRed.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
            this.rbRed.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(192)), ((System.Byte)(0)), ((System.Byte)(0)));
            this.rbRed.Location = new System.Drawing.Point(16, 16);
            this.rbRed.Name = "rbRed";
            this.rbRed.Size = new System.Drawing.Size(16, 16);
            this.rbRed.TabIndex = 0;
            this.rbRed.CheckedChanged += new System.EventHandler(this.rbRed_CheckedChanged);
            // 
            // rbGreen
            // 
            this.rbGreen.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rbGreen.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
            this.rbGreen.ForeColor = System.Drawing.Color.Green;
            this.rbGreen.Location = new System.Drawing.Point(16, 31);
            this.rbGreen.Name = "rbGreen";
            this.rbGreen.Size = new System.Drawing.Size(16, 16);
            this.rbGreen.TabIndex = 0;
            this.rbGreen.CheckedChanged += new System.EventHandler(this.rbGreen_CheckedChanged);
            // 
            // rbBlue
            // 
            this.rbBlue.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rbBlue.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
            this.rbBlue.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(0)), ((System.Byte)(192)));
            this.rbBlue.Location = new System.Drawing.Point(16, 46);
            this.rbBlue.Name = "rbBlue";
            this.rbBlue.Size = new System.Drawing.Size(16, 16);
            this.rbBlue.TabIndex = 0;
            this.rbBlue.CheckedChanged += new System.EventHandler(this.rbBlue_CheckedChanged);
            // 
            // rbGray
            // 
            this.rbGray.Checked = true;
            this.rbGray.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rbGray.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
            this.rbGray.ForeColor = System.Drawing.Color.Gray;
            this.rbGray.Location = new System.Drawing.Point(16, 61);
            this.rbGray.Name = "rbGray";
            this.rbGray.Size = new System.Drawing.Size(16, 16);
            this.rbGray.TabIndex = 0;
            this.rbGray.TabStop = true;
            this.rbGray.CheckedChanged += new System.EventHandler(this.rbGray_CheckedChanged);
            // 
            // lbB
            // 
            this.lbB.AutoSize = true;
            this.lbB.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
            this.lbB.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(0)), ((System.Byte)(192)));
            this.lbB.Location = new System.Drawing.Point(31, 46);
            this.lbB.Name = "lbB";
            this.lbB.Size = new System.Drawing.Size(12, 16);
            this.lbB.TabIndex = 2;
            this.lbB.Text = "B";
            // 
            // lbOutputLevels
            // 
            this.lbOutputLevels.BackColor = System.Drawing.SystemColors.Control;
            this.lbOutputLevels.Location = new System.Drawing.Point(69, 314);
            this.lbOutputLevels.Name = "lbOutputLevels";
            this.lbOutputLevels.Size = new System.Drawing.Size(74, 16);
            this.lbOutputLevels.TabIndex = 49;
            this.lbOutputLevels.Text = "Output Levels";
            // 
            // tbLeftBound
            // 
            this.tbLeftBound.BackColor = System.Drawing.SystemColors.Window;
            this.tbLeftBound.Location = new System.Drawing.Point(146, 311);
            this.tbLeftBound.Name = "tbLeftBound";
            this.tbLeftBound.Size = new System.Drawing.Size(32, 20);
            this.tbLeftBound.TabIndex = 50;
            this.tbLeftBound.Text = "0";
            this.tbLeftBound.TextChanged += new System.EventHandler(this.tbLeftBound_TextChanged);
            // 
            // tbRightBound
            // 
            this.tbRightBound.BackColor = System.Drawing.SystemColors.Window;
            this.tbRightBound.Location = new System.Drawing.Point(182, 311);
            this.tbRightBound.Name = "tbRightBound";
            this.tbRightBound.Size = new System.Drawing.Size(32, 20);
            this.tbRightBound.TabIndex = 50;
            this.tbRightBound.Text = "255";
            this.tbRightBound.TextChanged += new System.EventHandler(this.tbRightBound_TextChanged);
            // 
            // tbRightLevel
            // 
            this.tbRightLevel.BackColor = System.Drawing.SystemColors.Window;
            this.tbRightLevel.Location = new System.Drawing.Point(200, 161);
            this.tbRightLevel.Name = "tbRightLevel";
            this.tbRightLevel.Size = new System.Drawing.Size(32, 20);
            this.tbRightLevel.TabIndex = 50;
            this.tbRightLevel.Text = "255";
            this.tbRightLevel.TextChanged += new System.EventHandler(this.tbRightLevel_TextChanged);
            // 
            // tbLeftLevel
            // 
            this.tbLeftLevel.BackColor = System.Drawing.SystemColors.Window;
            this.tbLeftLevel.Location = new System.Drawing.Point(128, 161);
            this.tbLeftLevel.Name = "tbLeftLevel";
            this.tbLeftLevel.Size = new System.Drawing.Size(32, 20);
            this.tbLeftLevel.TabIndex = 50;
            this.tbLeftLevel.Text = "0";
            this.tbLeftLevel.TextChanged += new System.EventHandler(this.tbLeftLevel_TextChanged);
            // 
            // label1
            // 
            this.label1.BackColor = System.Drawing.SystemColors.Control;
            this.label1.Location = new System.Drawing.Point(58, 163);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(65, 16);
            this.label1.TabIndex = 49;
            this.label1.Text = "Input Levels";
            // 
            // tbMiddleLevel
            // 
            this.tbMiddleLevel.BackColor = System.Drawing.SystemColors.Window;
            this.tbMiddleLevel.Location = new System.Drawing.Point(164, 161);
            this.tbMiddleLevel.Name = "tbMiddleLevel";
            this.tbMiddleLevel.Size = new System.Drawing.Size(32, 20);
            this.tbMiddleLevel.TabIndex = 51;
            this.tbMiddleLevel.Text = "128";
            this.tbMiddleLevel.TextChanged += new System.EventHandler(this.tbMiddleLevel_TextChanged);
            // 
            // colorLevelsCtl
            // 
            this.colorLevelsCtl.BackColor = System.Drawing.SystemColors.Control;
            this.colorLevelsCtl.Location = new System.Drawing.Point(12, 291);
            this.colorLevelsCtl.Name = "colorLevelsCtl";
            this.colorLevelsCtl.RangeLeftColor = System.Drawing.Color.Black;
            this.colorLevelsCtl.RangeMaximum = 255;
            this.colorLevelsCtl.RangeMiddle = 128;
            this.colorLevelsCtl.RangeMinimum = 0;
            this.colorLevelsCtl.RangeRightColor = System.Drawing.Color.White;
            this.colorLevelsCtl.Size = new System.Drawing.Size(267, 12);
            this.colorLevelsCtl.TabIndex = 52;
            this.colorLevelsCtl.TotalMaximum = 255;
            this.colorLevelsCtl.TotalMinimum = 0;
            this.colorLevelsCtl.LevelsChanging += new PrilaRen.ColorLevelsCtl.LevelsChangingEventHandler(this.colorLevelsCtl_LevelsChanging);
            this.colorLevelsCtl.LevelsChanged += new PrilaRen.ColorLevelsCtl.LevelsChangedEventHandler(this.colorRange_RangeChanged);
            // 
            // colorRangeBar
            // 
            this.colorRangeBar.BackColor = System.Drawing.SystemColors.Control;
            this.colorRangeBar.Location = new System.Drawing.Point(10, 334);
            this.colorRangeBar.Name = "colorRangeBar";
            this.colorRangeBar.RangeLeftColor = System.Drawing.Color.Black;
            this.colorRangeBar.RangeMaximum = 255;
            this.colorRangeBar.RangeMinimum = 0;
            this.colorRangeBar.RangeRightColor = System.Drawing.Color.White;
            this.colorRangeBar.Size = new System.Drawing.Size(271, 24);
            this.colorRangeBar.TabIndex = 53;
            this.colorRangeBar.TotalMaximum = 255;
            this.colorRangeBar.TotalMinimum = 0;
            this.colorRangeBar.RangeChanging += new PrilaRen.ColorRangeBar.RangeChangingEventHandler(this.colorRangeBar_RangeChanging);
            this.colorRangeBar.RangeChanged += new PrilaRen.ColorRangeBar.RangeChangedEventHandler(this.colorRange_RangeChanged);
            // 
            // LevelsForm
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(384, 401);
            this.Controls.Add(this.colorRangeBar);
            this.Controls.Add(this.colorLevelsCtl);
            this.Controls.Add(this.tbMiddleLevel);
            this.Controls.Add(this.tbLeftBound);
            this.Controls.Add(this.lbOutputLevels);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.cbPreview);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.histogramCtl);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.tbRightBound);
            this.Controls.Add(this.tbRightLevel);
            this.Controls.Add(this.tbLeftLevel);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LevelsForm";
            this.Text = "Levels";
            this.Load += new System.EventHandler(this.LevelsForm_Load);
            this.panel1.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #region Event handlers

        //////////////////////////////////////////////////////////////////////
        // Zoom ratio changed
        private void comboBoxZoom_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Every item has the form "a:b", and DropDownList blocks free text. "1:3" becomes
            // SetZoomRatio(1, 3).
            string text = comboBoxZoom.Text;
            string [] widths = text.Split(':');
            int left = System.Convert.ToInt32(widths[0]);
            int right = System.Convert.ToInt32(widths[1]);

            panelOriginal.SetZoomRatio(left, right);
            panelPreview.SetZoomRatio(left, right);
        }


        // CheckChanged
        private void cbPreview_CheckedChanged(object sender, System.EventArgs e)
        {
            // Unchecking goes through colorRange_RangeChanged with a non-null sender, which forces
            // a rebuild with Preview false; checking rebuilds here with Preview true.
            if(!cbPreview.Checked)
            {
                colorRange_RangeChanged(sender, null);
                return;
            }

            // deleting preview window
            Bitmap b = bmpPreview;
            bmpPreview = null;
            b.Dispose();
            System.GC.Collect();

            // Each rebuild starts again from the original, so adjustments never pile up on an
            // already processed image.
            bmpPreview = (Bitmap)(bmpOriginal.Clone());
            // make a new preview
            selection.SelectionRect = panelPreview.VisibleRectangle;
            if(m_Processor != null)
                m_Processor(bmpPreview, arLevels, nChannel, cbPreview.Checked, selection);
            panelPreview.Bitmap = bmpPreview;
            bRefresh = false;
        }

        //////////////////////////////////////////////////////////////////////
        // manual input of a value
        private void levelValue_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // Makes the next colorRange_RangeChanged call rebuild even when its sender is null.
            bRefresh = true;
        }

        /// <summary>
        /// Each channel handler swaps the histogram and colors, then calls the range handler with a
        /// null sender. That null path rebuilds only because bRefresh is set just before the call.
        /// </summary>
        private void rbGray_CheckedChanged(object sender, System.EventArgs e)
        {
            nChannel = 3;
            histogramCtl.Histogram = histogram.arHistoGray;
            histogramCtl.BarColor = Color.White;
            histogramCtl.HistogramColor = Color.Black;
            colorLevelsCtl.RangeRightColor = Color.White;
            colorRangeBar.RangeRightColor = Color.White;
            bRefresh = true;
            colorRange_RangeChanged(null, null);
        }

        private void rbRed_CheckedChanged(object sender, System.EventArgs e)
        {
            nChannel = 2;
            histogramCtl.Histogram = histogram.arHistoRed;
            histogramCtl.BarColor = Color.Red;
            histogramCtl.HistogramColor = Color.FromArgb(255, 185, 0, 0);
            colorLevelsCtl.RangeRightColor = Color.Red;
            colorRangeBar.RangeRightColor = Color.Red;
            bRefresh = true;
            colorRange_RangeChanged(null, null);
        }

        private void rbGreen_CheckedChanged(object sender, System.EventArgs e)
        {
            nChannel = 1;
            histogramCtl.Histogram = histogram.arHistoGreen;
            histogramCtl.BarColor = Color.LightGreen;
            histogramCtl.HistogramColor = Color.FromArgb(255, 0, 160, 0);
            colorLevelsCtl.RangeRightColor = Color.LightGreen;
            colorRangeBar.RangeRightColor = Color.LightGreen;
            bRefresh = true;
            colorRange_RangeChanged(null, null);
        }

        private void rbBlue_CheckedChanged(object sender, System.EventArgs e)
        {
            nChannel = 0;
            histogramCtl.Histogram = histogram.arHistoBlue;
            histogramCtl.BarColor = Color.Blue;
            histogramCtl.HistogramColor = Color.FromArgb(255, 0, 0, 185);
            colorLevelsCtl.RangeRightColor = Color.Blue;
            colorRangeBar.RangeRightColor = Color.Blue;
            bRefresh = true;
            colorRange_RangeChanged(null, null);
        }

        /// <summary>
        /// Mirrors the bar into the text boxes while it is dragged; their handlers skip writing
        /// back while the bar reports ChangingMode.
        /// </summary>
        private void colorRangeBar_RangeChanging(object sender, System.EventArgs e)
        {
            tbLeftBound.Text = colorRangeBar.RangeMinimum.ToString();
            tbRightBound.Text = colorRangeBar.RangeMaximum.ToString();
        }

        /// <summary>
        /// Shared by both controls' final-change events and called directly. The table is rebuilt
        /// on every call, but the preview is rebuilt only if bRefresh is set; any non-null sender
        /// sets it.
        /// </summary>
        private void colorRange_RangeChanged(object sender, System.EventArgs e)
        {
            prepareNewLevels();
            if(sender != null)
                bRefresh = true;
            if(sender != null)
                bRefresh = true;
            // refreshing image

            if(m_Processor != null && bRefresh)
            {
                // deleting preview window
                Bitmap b = bmpPreview;
                bmpPreview = null;
                b.Dispose();
                System.GC.Collect();

                bmpPreview = (Bitmap)(bmpOriginal.Clone());
                // make a new preview
                selection.SelectionRect = panelPreview.VisibleRectangle;
                // The callback gets the new clone and the rectangle currently visible in the
                // preview viewer.
                m_Processor(bmpPreview, arLevels, nChannel, cbPreview.Checked, selection);
                panelPreview.Bitmap = bmpPreview;
                bRefresh = false;
            }
        }
        /// <summary>
        /// Mirrors the three input points into the text boxes during a drag.
        /// </summary>
        private void colorLevelsCtl_LevelsChanging(object sender, System.EventArgs e)
        {
            tbLeftLevel.Text = colorLevelsCtl.RangeMinimum.ToString();
            tbMiddleLevel.Text = colorLevelsCtl.RangeMiddle.ToString();
            tbRightLevel.Text = colorLevelsCtl.RangeMaximum.ToString();
        }

        #endregion

        #region Levels hadling routines
        // preparing a new levels array
        private void prepareNewLevels()
        {
            // Stage one maps i to 0..255: at or below the minimum gives 0, up to the middle scales
            // linearly to 128, up to the maximum scales on to 255, and at or above the maximum
            // gives 255. When minimum < middle < maximum, each i falls into exactly one branch.
            // With input points 50/100/200, i=75 gives (int)(2.56·25+0.5)=64, and i=150 gives
            // (int)(128+1.28·50+0.5)=192.
            float fMiddleStepLeft;
            float fMiddleStepRight;
            // Each source level i maps first to 0..255 through the input points, then into the
            // output range. With output 50..200, fStepBar is 150/255 ≈ 0.588, so a mapped 128
            // becomes (int)(50 + 75.3 + 0.5) = 125.
            float fStepBar = (colorRangeBar.RangeMaximum - colorRangeBar.RangeMinimum) / 255.0f;
            int value = 0;

            fMiddleStepLeft = 128.0f / (colorLevelsCtl.RangeMiddle - colorLevelsCtl.RangeMinimum);
            fMiddleStepRight = 128.0f / (colorLevelsCtl.RangeMaximum - colorLevelsCtl.RangeMiddle);

            for(int i = 0; i < 256; i++ )
            {
                if (i <= colorLevelsCtl.RangeMinimum)
                    value = 0;
                if (i <= colorLevelsCtl.RangeMiddle && i > colorLevelsCtl.RangeMinimum)
                {
                    value = (int)(fMiddleStepLeft * (i - colorLevelsCtl.RangeMinimum) + 0.5f);
                }
                if (i > colorLevelsCtl.RangeMiddle && i < colorLevelsCtl.RangeMaximum)
                {
                    value = (int)(128.0f + fMiddleStepRight * (i - colorLevelsCtl.RangeMiddle) + 0.5f);
                }
                if (i >= colorLevelsCtl.RangeMaximum)
                    value = 255;

                value = (int)(colorRangeBar.RangeMinimum + value * fStepBar + 0.5f);
                // The middle-to-maximum branch can go past 255. With default points, i=254 gives
                // 256, and the output step then lands above RangeMaximum, so the result is cut
                // back to 255.
                if(value > colorRangeBar.RangeMaximum)
                    value = colorRangeBar.RangeMaximum;

                arLevels[i] = (byte)value;
            }
        }

        #endregion levels

        /// <summary>
        /// The ChangingMode check stops the mirrored text from being pushed back into the control
        /// while the control itself is driving the change.
        /// </summary>
        private void tbLeftLevel_TextChanged(object sender, System.EventArgs e)
        {
            if(colorLevelsCtl.ChangingMode)
                return;

            int value = 0;
            try
            {
                // Values are clamped to 0..255, and text that fails to parse falls back to 0.
                value = System.Convert.ToInt32(tbLeftLevel.Text);

                if (value > 255)
                    value = 255;
                if (value < 0)
                    value = 0;
            }
            catch(System.Exception)
            {
                value = 0;
            }
            colorLevelsCtl.RangeMinimum = value;

            // Both boxes are reread from the control so they show whatever values it now holds.
            tbLeftLevel.Text = colorLevelsCtl.RangeMinimum.ToString();
            tbMiddleLevel.Text = colorLevelsCtl.RangeMiddle.ToString();
        }

        private void tbMiddleLevel_TextChanged(object sender, System.EventArgs e)
        {
            if(colorLevelsCtl.ChangingMode)
                return;

            // The fallback for text that fails to parse is 128, the control's designer default for
            // the middle point.
            int value = 128;
            try
            {
                value = System.Convert.ToInt32(tbMiddleLevel.Text);

                if (value > 255)
                    value = 255;
                if (value < 0)
                    value = 0;
            }
            catch(System.Exception)
            {
                value = 128;
            }
            colorLevelsCtl.RangeMiddle = value;
            tbMiddleLevel.Text = colorLevelsCtl.RangeMiddle.ToString();
        }

        private void tbRightLevel_TextChanged(object sender, System.EventArgs e)
        {
            if(colorLevelsCtl.ChangingMode)
                return;

            // The fallback for text that fails to parse is 255, and the middle box is refreshed
            // afterwards just as it is for the left point.
            int value = 255;
            try
            {
                value = System.Convert.ToInt32(tbRightLevel.Text);

                if (value > 255)
                    value = 255;
                if (value < 0)
                    value = 0;
            }
            catch(System.Exception)
            {
                value = 255;
            }
            colorLevelsCtl.RangeMaximum = value;
            tbRightLevel.Text = colorLevelsCtl.RangeMaximum.ToString();
            tbMiddleLevel.Text = colorLevelsCtl.RangeMiddle.ToString();
        }

        /// <summary>
        /// The output bounds follow the same parse, clamp and write-back steps against the range
        /// bar.
        /// </summary>
        private void tbLeftBound_TextChanged(object sender, System.EventArgs e)
        {
            if(colorRangeBar.ChangingMode)
                return;

            int value = 0;
            try
            {
                value = System.Convert.ToInt32(tbLeftBound.Text);

                if (value > 255)
                    value = 255;
                if (value < 0)
                    value = 0;
            }
            catch(System.Exception)
            {
                value = 0;
            }
            colorRangeBar.RangeMinimum = value;
            tbLeftBound.Text = colorRangeBar.RangeMinimum.ToString();
        }

        private void tbRightBound_TextChanged(object sender, System.EventArgs e)
        {
            if(colorRangeBar.ChangingMode)
                return;

            int value = 255;
            try
            {
                value = System.Convert.ToInt32(tbRightBound.Text);

                if (value > 255)
                    value = 255;
                if (value < 0)
                    value = 0;
            }
            catch(System.Exception)
            {
                value = 255;
            }
            colorRangeBar.RangeMaximum = value;
            tbRightBound.Text = colorRangeBar.RangeMaximum.ToString();
        }

        /// <summary>
        /// Panning rebuilds only while Preview is unchecked, because the callback is given the
        /// visible rectangle.
        /// </summary>
        private void panelOriginal_ImagePositionChanged(object sender, System.EventArgs e)
        {
            if(!cbPreview.Checked)
                colorRange_RangeChanged(sender, null);
        }

        private void panelPreview_ImagePositionChanged(object sender, System.EventArgs e)
        {
            if(!cbPreview.Checked)
                colorRange_RangeChanged(sender, null);
        }

        /// <summary>
        /// Recomputes the table before returning it, so it matches the controls even if no change
        /// event fired. The array is the form's own buffer and is overwritten by later changes.
        /// </summary>
        public byte[] Levels
        {
            get { prepareNewLevels(); return arLevels; }
        }

        public int ColorChannel
        {
            get { return nChannel; }
            set { nChannel = value; }
        }

        /// <summary>
        /// The gray histogram is shown first to match the default gray radio button. The channel
        /// handlers need this setter to have run.
        /// </summary>
        public Histogram HistogramData
        {
            set 
            {   
                histogram = value;
                histogramCtl.Histogram = histogram.arHistoGray;
                // assigning basic histogram
                arHistogram = histogram.arHistoGray;
            }
        }

        /// <summary>
        /// The form keeps its own clone, and both viewers show the original until the first
        /// rebuild.
        /// </summary>
        public Bitmap Bitmap
        {
            set
            { 
                // keeping copy of original bitmap
                Bitmap b = value;
                bmpOriginal = (Bitmap)b.Clone();
                panelOriginal.Bitmap = bmpOriginal;
                panelOriginal.DragBitmap = bmpOriginal;
                panelPreview.Bitmap = bmpOriginal;
                panelPreview.DragBitmap = bmpOriginal;
                
                // creating preview bitmap
                bmpPreview = (Bitmap)bmpOriginal.Clone();
            }
            // Returns the form's clone, not the object the caller passed in.
            get { return bmpOriginal; }
        }

        /// <summary>
        /// The bitmap returned here is disposed and replaced on the next rebuild.
        /// </summary>
        public Bitmap PreviewBitmap
        {
            get { return bmpPreview; }
        }

        public bool Preview
        {
            get { return cbPreview.Checked; }
        }
	}
}
