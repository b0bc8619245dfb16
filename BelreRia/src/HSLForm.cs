/*
 * Runs a dialog where the user picks hue (-180..180), saturation and lightness (-100..100) offsets
 * and a 0–255 filter range, and shows the effect on a copy of an image. The caller sets Bitmap
 * first; that clones the input into bmpOriginal and shows it in both linked viewers. Releasing a
 * slider, turning the wheel, changing the range, toggling Preview or typing a value re-clones
 * bmpOriginal into bmpPreview. That copy goes to the m_Processor delegate with the current values,
 * the preview viewer's visible rectangle and the Preview state. Afterwards the caller reads
 * LevelHue, LevelSaturation, LevelLightness, FilterRange, Preview and PreviewBitmap.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace BelreRia
{
	public class HSLForm : Form, IPreviewForm
	{
		private Label labelHMin;
		private Label labelHMax;
		private Label labelHMiddle;
		private TextBox levelHValue;
		private Button btnCancel;
		private TrackBar trackBarHue;
		private Button btnOK;
		private Label labelSMin;
		private Label labelSMax;
		private Label labelSMiddle;
		private TextBox levelSValue;
		private TrackBar trackBarSaturation;
		private Label labelLMin;
		private Label labelLMax;
		private Label labelLMiddle;
		private TextBox levelLValue;
		private TrackBar trackBarLightness;
		private Bitmap bmpOriginal;
		private Bitmap bmpPreview;
		/// <summary>
		/// Called for every recompute with a fresh clone to modify in place; when null, the preview
		/// shows an unmodified clone.
		/// </summary>
		public ImageProcessor m_Processor;
		private PrilaRen.ImageViewer panelOriginal;
		private PrilaRen.ImageViewer panelPreview;
		private ComboBox comboBoxZoom;
		private Label labelZoom;
		private Panel panel1;
		private CheckBox cbPreview;
		private Selection selection;
		private Label labelHue;
		private Label labelSaturation;
		private Label labelLightness;
		/// <summary>
		/// Cleared while a slider drag writes into its text box, so the text handler does not
		/// re-render on every scroll step.
		/// </summary>
		private bool bRefresh;
		private PrilaRen.HSLRangeBar hslRangeBar;
		private System.ComponentModel.Container components = null;

		public HSLForm()
		{
			bRefresh = true;

			InitializeComponent();
			
			// Each viewer is told about the other before any bitmap is assigned.
			panelOriginal.RelatedObject = panelPreview;
			panelPreview.RelatedObject = panelOriginal;

			// One rectangular selection is reused; its rectangle is overwritten with the preview
			// viewer's visible area before each processor call.
			selection = new Selection(SelectionType.Rect);
		}

		/// <summary>
		/// 清理所有正在使用的资源。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows 窗体设计器生成的
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(HSLForm));
			this.labelHMin = new System.Windows.Forms.Label();
			this.labelHMax = new System.Windows.Forms.Label();
			this.labelHMiddle = new System.Windows.Forms.Label();
			this.levelHValue = new System.Windows.Forms.TextBox();
			this.btnCancel = new System.Windows.Forms.Button();
			this.trackBarHue = new System.Windows.Forms.TrackBar();
			this.btnOK = new System.Windows.Forms.Button();
			this.labelHue = new System.Windows.Forms.Label();
			this.labelSaturation = new System.Windows.Forms.Label();
			this.labelSMin = new System.Windows.Forms.Label();
			this.labelSMax = new System.Windows.Forms.Label();
			this.labelSMiddle = new System.Windows.Forms.Label();
			this.levelSValue = new System.Windows.Forms.TextBox();
			this.trackBarSaturation = new System.Windows.Forms.TrackBar();
			this.labelLightness = new System.Windows.Forms.Label();
			this.labelLMin = new System.Windows.Forms.Label();
			this.labelLMax = new System.Windows.Forms.Label();
			this.labelLMiddle = new System.Windows.Forms.Label();
			this.levelLValue = new System.Windows.Forms.TextBox();
			this.trackBarLightness = new System.Windows.Forms.TrackBar();
			this.panelOriginal = new PrilaRen.ImageViewer();
			this.panelPreview = new PrilaRen.ImageViewer();
			this.comboBoxZoom = new System.Windows.Forms.ComboBox();
			this.labelZoom = new System.Windows.Forms.Label();
			this.panel1 = new System.Windows.Forms.Panel();
			this.cbPreview = new System.Windows.Forms.CheckBox();
			this.hslRangeBar = new PrilaRen.HSLRangeBar();
			((System.ComponentModel.ISupportInitialize)(this.trackBarHue)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.trackBarSaturation)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.trackBarLightness)).BeginInit();
			this.SuspendLayout();
			// 
			// labelHMin
			// 
			this.labelHMin.BackColor = System.Drawing.SystemColors.Control;
			this.labelHMin.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.labelHMin.Location = new System.Drawing.Point(65, 41);
			this.labelHMin.Name = "labelHMin";
			this.labelHMin.Size = new System.Drawing.Size(36, 13);
			this.labelHMin.TabIndex = 14;
			this.labelHMin.Text = "-180";
			// 
			// labelHMax
			// 
			this.labelHMax.BackColor = System.Drawing.SystemColors.Control;
			this.labelHMax.Location = new System.Drawing.Point(193, 41);
			this.labelHMax.Name = "labelHMax";
			this.labelHMax.Size = new System.Drawing.Size(27, 13);
			this.labelHMax.TabIndex = 16;
			this.labelHMax.Text = "180";
			this.labelHMax.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// labelHMiddle
			// 
			this.labelHMiddle.AutoSize = true;
			this.labelHMiddle.BackColor = System.Drawing.SystemColors.Control;
			this.labelHMiddle.Location = new System.Drawing.Point(137, 41);
			this.labelHMiddle.Name = "labelHMiddle";
			this.labelHMiddle.Size = new System.Drawing.Size(10, 16);
			this.labelHMiddle.TabIndex = 15;
			this.labelHMiddle.Text = "0";
			this.labelHMiddle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// levelHValue
			// 
			this.levelHValue.BackColor = System.Drawing.SystemColors.Window;
			this.levelHValue.Location = new System.Drawing.Point(231, 19);
			this.levelHValue.Name = "levelHValue";
			this.levelHValue.Size = new System.Drawing.Size(34, 20);
			this.levelHValue.TabIndex = 10;
			this.levelHValue.Text = "0";
			this.levelHValue.TextChanged += new System.EventHandler(this.levelValue_TextChanged);
			// 
			// btnCancel
			// 
			this.btnCancel.BackColor = System.Drawing.Color.LightSteelBlue;
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnCancel.Location = new System.Drawing.Point(9, 221);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(64, 23);
			this.btnCancel.TabIndex = 12;
			this.btnCancel.Text = "Cancel";
			// 
			// trackBarHue
			// 
			this.trackBarHue.AutoSize = false;
			this.trackBarHue.BackColor = System.Drawing.SystemColors.Control;
			this.trackBarHue.Location = new System.Drawing.Point(62, 9);
			this.trackBarHue.Maximum = 180;
			this.trackBarHue.Minimum = -180;
			this.trackBarHue.Name = "trackBarHue";
			this.trackBarHue.Size = new System.Drawing.Size(163, 37);
			this.trackBarHue.TabIndex = 9;
			this.trackBarHue.TickFrequency = 10;
			this.trackBarHue.TickStyle = System.Windows.Forms.TickStyle.TopLeft;
			this.trackBarHue.MouseUp += new System.Windows.Forms.MouseEventHandler(
				this.trackBar_MouseUp);
			this.trackBarHue.MouseWheel += new System.Windows.Forms.MouseEventHandler(this.trackBar_MouseWheel);
			this.trackBarHue.Scroll += new System.EventHandler(this.trackBar_Scroll);
			// 
			// btnOK
			// 
			this.btnOK.BackColor = System.Drawing.Color.LightSteelBlue;
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnOK.Location = new System.Drawing.Point(82, 221);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(64, 23);
			this.btnOK.TabIndex = 13;
			this.btnOK.Text = "OK";
			// 
			// labelHue
			// 
			this.labelHue.BackColor = System.Drawing.SystemColors.Control;
			this.labelHue.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular,
				System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			this.labelHue.ForeColor = System.Drawing.SystemColors.ControlText;
			this.labelHue.Location = new System.Drawing.Point(8, 22);
			this.labelHue.Name = "labelHue";
			this.labelHue.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.labelHue.Size = new System.Drawing.Size(35, 16);
			this.labelHue.TabIndex = 17;
			this.labelHue.Text = "Hue";
			this.labelHue.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// labelSaturation
			// 
			this.labelSaturation.BackColor = System.Drawing.SystemColors.Control;
			this.labelSaturation.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular,
				System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			this.labelSaturation.ForeColor = System.Drawing.SystemColors.ControlText;
			this.labelSaturation.Location = new System.Drawing.Point(8, 75);
			this.labelSaturation.Name = "labelSaturation";
			this.labelSaturation.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.labelSaturation.Size = new System.Drawing.Size(59, 16);
			this.labelSaturation.TabIndex = 23;
			this.labelSaturation.Text = "Saturation";
			this.labelSaturation.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// labelSMin
			// 
			this.labelSMin.BackColor = System.Drawing.SystemColors.Control;
			this.labelSMin.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.labelSMin.Location = new System.Drawing.Point(65, 94);
			this.labelSMin.Name = "labelSMin";
			this.labelSMin.Size = new System.Drawing.Size(36, 13);
			this.labelSMin.TabIndex = 20;
			this.labelSMin.Text = "-100";
			// 
			// labelSMax
			// 
			this.labelSMax.BackColor = System.Drawing.SystemColors.Control;
			this.labelSMax.Location = new System.Drawing.Point(193, 94);
			this.labelSMax.Name = "labelSMax";
			this.labelSMax.Size = new System.Drawing.Size(27, 13);
			this.labelSMax.TabIndex = 22;
			this.labelSMax.Text = "100";
			this.labelSMax.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// labelSMiddle
			// 
			this.labelSMiddle.AutoSize = true;
			this.labelSMiddle.BackColor = System.Drawing.SystemColors.Control;
			this.labelSMiddle.Location = new System.Drawing.Point(137, 94);
			this.labelSMiddle.Name = "labelSMiddle";
			this.labelSMiddle.Size = new System.Drawing.Size(10, 16);
			this.labelSMiddle.TabIndex = 21;
			this.labelSMiddle.Text = "0";
			this.labelSMiddle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// levelSValue
			// 
			this.levelSValue.BackColor = System.Drawing.SystemColors.Window;
			this.levelSValue.Location = new System.Drawing.Point(231, 72);
			this.levelSValue.Name = "levelSValue";
			this.levelSValue.Size = new System.Drawing.Size(34, 20);
			this.levelSValue.TabIndex = 19;
			this.levelSValue.Text = "0";
			this.levelSValue.TextChanged += new System.EventHandler(this.levelValue_TextChanged);
			// 
			// trackBarSaturation
			// 
			this.trackBarSaturation.AutoSize = false;
			this.trackBarSaturation.BackColor = System.Drawing.SystemColors.Control;
			this.trackBarSaturation.Location = new System.Drawing.Point(62, 62);
			this.trackBarSaturation.Maximum = 100;
			this.trackBarSaturation.Minimum = -100;
			this.trackBarSaturation.Name = "trackBarSaturation";
			this.trackBarSaturation.Size = new System.Drawing.Size(163, 37);
			this.trackBarSaturation.TabIndex = 18;
			this.trackBarSaturation.TickFrequency = 10;
			this.trackBarSaturation.TickStyle = System.Windows.Forms.TickStyle.TopLeft;
			this.trackBarSaturation.MouseUp += new System.Windows.Forms.MouseEventHandler(
				this.trackBar_MouseUp);
			this.trackBarSaturation.MouseWheel += new System.Windows.Forms.MouseEventHandler(this.trackBar_MouseWheel);
			this.trackBarSaturation.Scroll += new System.EventHandler(this.trackBar_Scroll);
			// 
			// labelLightness
			// 
			this.labelLightness.BackColor = System.Drawing.SystemColors.Control;
			this.labelLightness.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular,
				System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			this.labelLightness.ForeColor = System.Drawing.SystemColors.ControlText;
			this.labelLightness.Location = new System.Drawing.Point(8, 128);
			this.labelLightness.Name = "labelLightness";
			this.labelLightness.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.labelLightness.Size = new System.Drawing.Size(54, 16);
			this.labelLightness.TabIndex = 29;
			this.labelLightness.Text = "Lightness";
			this.labelLightness.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// labelLMin
			// 
			this.labelLMin.BackColor = System.Drawing.SystemColors.Control;
			this.labelLMin.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.labelLMin.Location = new System.Drawing.Point(65, 147);
			this.labelLMin.Name = "labelLMin";
			this.labelLMin.Size = new System.Drawing.Size(36, 13);
			this.labelLMin.TabIndex = 26;
			this.labelLMin.Text = "-100";
			// 
			// labelLMax
			// 
			this.labelLMax.BackColor = System.Drawing.SystemColors.Control;
			this.labelLMax.Location = new System.Drawing.Point(193, 147);
			this.labelLMax.Name = "labelLMax";
			this.labelLMax.Size = new System.Drawing.Size(27, 13);
			this.labelLMax.TabIndex = 28;
			this.labelLMax.Text = "100";
			this.labelLMax.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// labelLMiddle
			// 
			this.labelLMiddle.AutoSize = true;
			this.labelLMiddle.BackColor = System.Drawing.SystemColors.Control;
			this.labelLMiddle.Location = new System.Drawing.Point(137, 147);
			this.labelLMiddle.Name = "labelLMiddle";
			this.labelLMiddle.Size = new System.Drawing.Size(10, 16);
			this.labelLMiddle.TabIndex = 27;
			this.labelLMiddle.Text = "0";
			this.labelLMiddle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// levelLValue
			// 
			this.levelLValue.BackColor = System.Drawing.SystemColors.Window;
			this.levelLValue.Location = new System.Drawing.Point(231, 125);
			this.levelLValue.Name = "levelLValue";
			this.levelLValue.Size = new System.Drawing.Size(34, 20);
			this.levelLValue.TabIndex = 25;
			this.levelLValue.Text = "0";
			this.levelLValue.TextChanged += new System.EventHandler(this.levelValue_TextChanged);
			// 
			// trackBarLightness
			// 
			this.trackBarLightness.AutoSize = false;
			this.trackBarLightness.BackColor = System.Drawing.SystemColors.Control;
			this.trackBarLightness.Location = new System.Drawing.Point(62, 115);
			this.trackBarLightness.Maximum = 100;
			this.trackBarLightness.Minimum = -100;
			this.trackBarLightness.Name = "trackBarLightness";
			this.trackBarLightness.Size = new System.Drawing.Size(163, 37);
			this.trackBarLightness.TabIndex = 24;
			this.trackBarLightness.TickFrequency = 10;
			this.trackBarLightness.TickStyle = System.Windows.Forms.TickStyle.TopLeft;
			this.trackBarLightness.MouseUp += new System.Windows.Forms.MouseEventHandler(
				this.trackBar_MouseUp);
			this.trackBarLightness.MouseWheel += new System.Windows.Forms.MouseEventHandler(this.trackBar_MouseWheel);
			this.trackBarLightness.Scroll += new System.EventHandler(this.trackBar_Scroll);
			// 
			// panelOriginal
			// 
			this.panelOriginal.BackColor = System.Drawing.Color.Black;
			this.panelOriginal.Bitmap = null;
			this.panelOriginal.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.panelOriginal.Cursor = System.Windows.Forms.Cursors.SizeAll;
			this.panelOriginal.DragBitmap = null;
			this.panelOriginal.Location = new System.Drawing.Point(282, 15);
			this.panelOriginal.Name = "panelOriginal";
			this.panelOriginal.RelatedObject = null;
			this.panelOriginal.Size = new System.Drawing.Size(110, 110);
			this.panelOriginal.TabIndex = 31;
			this.panelOriginal.ImagePositionChanged += new PrilaRen.ImageViewer.RefreshImageEventHandler(
				this.panelOriginal_ImagePositionChanged);
			// 
			// panelPreview
			// 
			this.panelPreview.BackColor = System.Drawing.Color.Black;
			this.panelPreview.Bitmap = null;
			this.panelPreview.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.panelPreview.Cursor = System.Windows.Forms.Cursors.SizeAll;
			this.panelPreview.DragBitmap = null;
			this.panelPreview.Location = new System.Drawing.Point(282, 128);
			this.panelPreview.Name = "panelPreview";
			this.panelPreview.RelatedObject = null;
			this.panelPreview.Size = new System.Drawing.Size(110, 110);
			this.panelPreview.TabIndex = 31;
			this.panelPreview.ImagePositionChanged += new PrilaRen.ImageViewer.RefreshImageEventHandler(
				this.panelPreview_ImagePositionChanged);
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
			this.comboBoxZoom.Location = new System.Drawing.Point(215, 223);
			this.comboBoxZoom.MaxDropDownItems = 4;
			this.comboBoxZoom.Name = "comboBoxZoom";
			this.comboBoxZoom.Size = new System.Drawing.Size(48, 21);
			this.comboBoxZoom.TabIndex = 32;
			this.comboBoxZoom.SelectedIndexChanged += new System.EventHandler(this.comboBoxZoom_SelectedIndexChanged);
			// 
			// labelZoom
			// 
			this.labelZoom.AutoSize = true;
			this.labelZoom.BackColor = System.Drawing.SystemColors.Control;
			this.labelZoom.Location = new System.Drawing.Point(175, 228);
			this.labelZoom.Name = "labelZoom";
			this.labelZoom.Size = new System.Drawing.Size(33, 16);
			this.labelZoom.TabIndex = 33;
			this.labelZoom.Text = "Zoom";
			// 
			// panel1
			// 
			this.panel1.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(145)), ((System.Byte)(145)),
				((System.Byte)(145)));
			this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panel1.Location = new System.Drawing.Point(277, 10);
			this.panel1.Name = "panel1";
			this.panel1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
			this.panel1.Size = new System.Drawing.Size(121, 234);
			this.panel1.TabIndex = 34;
			// 
			// cbPreview
			// 
			this.cbPreview.BackColor = System.Drawing.SystemColors.Control;
			this.cbPreview.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.cbPreview.Location = new System.Drawing.Point(10, 201);
			this.cbPreview.Name = "cbPreview";
			this.cbPreview.Size = new System.Drawing.Size(72, 16);
			this.cbPreview.TabIndex = 39;
			this.cbPreview.Text = "Preview";
			this.cbPreview.CheckedChanged += new System.EventHandler(this.cbPreview_CheckedChanged);
			// 
			// hslRangeBar
			// 
			this.hslRangeBar.Location = new System.Drawing.Point(9, 172);
			this.hslRangeBar.Name = "hslRangeBar";
			this.hslRangeBar.RangeLeftColor = System.Drawing.Color.Black;
			this.hslRangeBar.RangeMaximum = 255;
			this.hslRangeBar.RangeMinimum = 0;
			this.hslRangeBar.RangeRightColor = System.Drawing.Color.White;
			this.hslRangeBar.Size = new System.Drawing.Size(255, 25);
			this.hslRangeBar.TabIndex = 0;
			this.hslRangeBar.TotalMaximum = 255;
			this.hslRangeBar.TotalMinimum = 0;
			this.hslRangeBar.RangeChanged += new PrilaRen.HSLRangeBar.RangeChangedEventHandler(this.hslRangeBar_RangeChanged);
			// 
			// HSLForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(409, 255);
			this.Controls.Add(this.hslRangeBar);
			this.Controls.Add(this.labelLightness);
			this.Controls.Add(this.labelSaturation);
			this.Controls.Add(this.labelHue);
			this.Controls.Add(this.labelLMiddle);
			this.Controls.Add(this.labelSMiddle);
			this.Controls.Add(this.labelHMiddle);
			this.Controls.Add(this.labelZoom);
			this.Controls.Add(this.labelLMin);
			this.Controls.Add(this.labelLMax);
			this.Controls.Add(this.labelSMin);
			this.Controls.Add(this.labelSMax);
			this.Controls.Add(this.labelHMin);
			this.Controls.Add(this.labelHMax);
			this.Controls.Add(this.cbPreview);
			this.Controls.Add(this.comboBoxZoom);
			this.Controls.Add(this.panelOriginal);
			this.Controls.Add(this.levelLValue);
			this.Controls.Add(this.levelSValue);
			this.Controls.Add(this.levelHValue);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.panelPreview);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.trackBarLightness);
			this.Controls.Add(this.trackBarSaturation);
			this.Controls.Add(this.trackBarHue);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "HSLForm";
			this.Text = "Hue/Saturation/Lightness";
			this.Load += new System.EventHandler(this.GamaColor_Load);
			((System.ComponentModel.ISupportInitialize)(this.trackBarHue)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.trackBarSaturation)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.trackBarLightness)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		private void GamaColor_Load(object sender, System.EventArgs e)
		{
			// Selecting "1:1" raises SelectedIndexChanged, so both viewers start at 1:1 zoom.
			int index = comboBoxZoom.FindString("1:1");
			comboBoxZoom.SelectedIndex = index;
		}
		/// <summary>
		/// Shared by all three text boxes; the sender decides which slider and which range (±180
		/// for hue, ±100 otherwise) apply.
		/// </summary>
		private void levelValue_TextChanged(object sender, System.EventArgs e)
		{
			trackBarHue.CausesValidation = false;
			trackBarSaturation.CausesValidation = false;
			trackBarLightness.CausesValidation = false;

			int value;
			string str = ((TextBox)sender).Text;
			int min = -100;
			int max = 100;
			if (sender == levelHValue)
			{
				min = -180;
				max = 180;
			}

			// Empty or non-numeric text is caught here and treated as 0.
			try
			{
				value = Convert.ToInt32(str);
			}
			catch (Exception)
			{
				value = 0;
			}

			// Out-of-range input is clamped: "250" in the hue box becomes 180, and the box is
			// rewritten to "180", which re-enters this handler with an in-range value.
			bool flag = false;
			if (value > max)
			{ 
				value = max;
				flag = true;
			}

			if (value < min)
			{ 
				value = min;
				flag = true;
			}

			if ( sender == levelHValue )
			{
				trackBarHue.Value = value;
				if (flag)
				{
					levelHValue.Text = trackBarHue.Value.ToString();
				}
			}
			if ( sender == levelSValue )
			{
				trackBarSaturation.Value = value;
				if (flag)
				{
					levelSValue.Text = trackBarSaturation.Value.ToString();
				}
			}
			if ( sender == levelLValue )
			{
				trackBarLightness.Value = value;
				if (flag)
				{
					levelLValue.Text = trackBarLightness.Value.ToString();
				}
			}

			trackBarHue.CausesValidation = true;
			trackBarSaturation.CausesValidation = true;
			trackBarLightness.CausesValidation = true;

			// Skipped during a slider drag (bRefresh false) and before Bitmap has been set
			// (bmpPreview null).
			if (bmpPreview != null && bRefresh)
			{
				cbPreview_CheckedChanged(null, null);
			}
		}

		/// <summary>
		/// Only mirrors the slider into its text box; the preview is recomputed on mouse-up, not
		/// while dragging.
		/// </summary>
		private void trackBar_Scroll(object sender, System.EventArgs e)
		{
			bRefresh = false;
			levelHValue.CausesValidation = false;
			levelSValue.CausesValidation = false;
			levelLValue.CausesValidation = false;

			if (sender == trackBarHue)
			{
				levelHValue.Text = trackBarHue.Value.ToString();
			}
			if (sender == trackBarSaturation)
			{
				levelSValue.Text = trackBarSaturation.Value.ToString();
			}
			if (sender == trackBarLightness)
			{
				levelLValue.Text = trackBarLightness.Value.ToString();
			}

			levelHValue.CausesValidation = true;
			levelSValue.CausesValidation = true;
			levelLValue.CausesValidation = true;
			bRefresh = true;
		}

		/// <summary>
		/// Also called with null arguments from the text handler. bmpOriginal must already be set,
		/// or Clone fails.
		/// </summary>
		private void cbPreview_CheckedChanged(object sender, System.EventArgs e)
		{
			Bitmap bmpTemp = bmpPreview;
			bmpPreview = null;
			// Right after Bitmap is set, bmpPreview is the same object as bmpOriginal, so it must
			// not be disposed.
			if (bmpTemp != null && bmpTemp != bmpOriginal)
			{
				bmpTemp.Dispose();
			}
			GC.Collect();

			bmpPreview = (Bitmap)bmpOriginal.Clone();
			selection.SelectionRect = panelPreview.VisibleRectangle;
			Range filter = new Range(hslRangeBar.RangeMinimum, hslRangeBar.RangeMaximum);
			if (m_Processor != null)
			{
				m_Processor(bmpPreview, trackBarHue.Value, trackBarSaturation.Value, trackBarLightness.Value,
					cbPreview.Checked, selection, filter);
			}
			panelPreview.Bitmap = bmpPreview;
		}

		/// <summary>
		/// Builds and shows the new preview before disposing the old one, so the viewer is never
		/// left holding a disposed bitmap.
		/// </summary>
		private void trackBar_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			Bitmap bmpOld = bmpPreview;
			bmpPreview = (Bitmap)bmpOriginal.Clone();

			selection.SelectionRect = panelPreview.VisibleRectangle;
			Range filter = new Range(hslRangeBar.RangeMinimum, hslRangeBar.RangeMaximum);
			if (m_Processor != null)
			{
				m_Processor(bmpPreview, trackBarHue.Value, trackBarSaturation.Value, trackBarLightness.Value,
					cbPreview.Checked, selection, filter);
			}
			panelPreview.Bitmap = bmpPreview;
			if (bmpOld != null && bmpOld != bmpOriginal)
			{
				bmpOld.Dispose();
			}
		}

		private void comboBoxZoom_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			string zoomStr = comboBoxZoom.Text;
			// "1:4" yields 1 and 4; both numbers go unchanged to both viewers.
			string[] temp = zoomStr.Split(new Char[] { ':' });
			int nZoomOutRatio = Convert.ToInt32(temp[0]);
			int nZoomInRatio = Convert.ToInt32(temp[1]);
			panelOriginal.SetZoomRatio(nZoomOutRatio, nZoomInRatio);
			panelPreview.SetZoomRatio(nZoomOutRatio, nZoomInRatio);
		}

		private void panelOriginal_ImagePositionChanged(object sender, EventArgs e)
		{
			// With Preview checked, panning does not trigger a recompute.
			if (!cbPreview.Checked)
			{
				trackBar_MouseUp(sender, null);
			}
		}

		private void panelPreview_ImagePositionChanged(object sender, EventArgs e)
		{
			if (!cbPreview.Checked)
			{
				trackBar_MouseUp(sender, null);
			}
		}

		/// <summary>
		/// Both calls are queued and run after this handler returns, in order: first sync the text
		/// box, then recompute the preview.
		/// </summary>
		private void trackBar_MouseWheel(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			BeginInvoke(new System.EventHandler(this.trackBar_Scroll), new object[] { sender, e });
			BeginInvoke(new System.Windows.Forms.MouseEventHandler(this.trackBar_MouseUp), new object[] { sender, e });
		}

		private void hslRangeBar_RangeChanged(object sender, EventArgs e)
		{
			Bitmap bmpOld = bmpPreview;
			bmpPreview = (Bitmap)bmpOriginal.Clone();

			selection.SelectionRect = panelPreview.VisibleRectangle;
			Range filter = new Range(hslRangeBar.RangeMinimum, hslRangeBar.RangeMaximum);
			if (m_Processor != null)
			{
				m_Processor(bmpPreview, trackBarHue.Value, trackBarSaturation.Value, trackBarLightness.Value,
					cbPreview.Checked, selection, filter);
			}
			panelPreview.Bitmap = bmpPreview;
			if (bmpOld != null && bmpOld != bmpOriginal)
			{
				bmpOld.Dispose();
			}
		}

		public int LevelHue
		{
			get
			{
				return trackBarHue.Value;
			}
		}

		public int LevelSaturation
		{
			get
			{
				return trackBarSaturation.Value;
			}
		}

		public int LevelLightness
		{
			get
			{
				return trackBarLightness.Value;
			}
		}

		public Range FilterRange
		{
			get
			{
				// A new Range is built on each read from the bar's current bounds.
				Range range = new Range(hslRangeBar.RangeMinimum, hslRangeBar.RangeMaximum);
				return range;
			}
		}

		public Bitmap Bitmap
		{
			get
			{
				return bmpOriginal;
			}
			set
			{
				Bitmap bmp = value;
				// The input is cloned so processing never touches the caller's bitmap; the clone
				// is also the drag image for both viewers.
				bmpOriginal = (Bitmap)bmp.Clone();
				panelOriginal.Bitmap = bmpOriginal;
				panelOriginal.DragBitmap = bmpOriginal;

				panelPreview.Bitmap = bmpOriginal;
				panelPreview.DragBitmap = bmpOriginal;

				// Preview and original start out as the same object, which is why every disposal
				// checks against bmpOriginal.
				bmpPreview = bmpOriginal;
			}
		}

		public Bitmap PreviewBitmap
		{
			get
			{
				return bmpPreview;
			}
		}

		public bool Preview
		{
			get
			{
				return cbPreview.Checked;
			}
		}

		#region ImageProcessor
		/// <summary>
		/// The bool argument receives cbPreview.Checked; the bitmap is a fresh clone that the
		/// processor changes in place.
		/// </summary>
		public delegate void ImageProcessor(Bitmap bmpPreview, int nHue, int nSaturation, int nLightness,
			bool bRefresh, Selection selection, Range filter);
		#endregion
	}
}
