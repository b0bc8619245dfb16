/*
 * A dialog that sets three per-channel levels, as signed color offsets from -255 to 255 or as
 * gamma values that a 0..500 slider maps onto 0.2..5.0. Moving a slider writes its text box, and
 * typing in a box moves its slider. While linking is on, ImplementLink copies the changed channel
 * to the other two. Each preview rebuild clones the original bitmap and passes it to the
 * caller-supplied m_Processor delegate, together with the three slider values, the Preview check
 * state and the preview viewer's visible rectangle. Bitmap must be set before any rebuild can run,
 * because each rebuild clones bmpOriginal.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace BelreRia
{
	/// <summary>
	/// Implements IPreviewForm; the caller sets IsColor, Bitmap and m_Processor, then reads the
	/// Level properties after the dialog closes.
	/// </summary>
	public class GamaColor : System.Windows.Forms.Form, IPreviewForm
	{
		
		#region Variables
		private System.Windows.Forms.Label labelRMin;
		private System.Windows.Forms.Label labelRMax;
		private System.Windows.Forms.Label labelRMiddle;
		private System.Windows.Forms.TextBox levelRValue;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.TrackBar trackBarRed;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Label labelRed;

		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label labelGreen;
		private System.Windows.Forms.Label labelGMin;
		private System.Windows.Forms.Label labelGMax;
		private System.Windows.Forms.Label labelGMiddle;
		private System.Windows.Forms.TextBox levelGValue;
		private System.Windows.Forms.TrackBar trackBarGreen;

		private System.Windows.Forms.Label labelBMin;
		private System.Windows.Forms.Label labelBMax;
		private System.Windows.Forms.Label labelBMiddle;
		private System.Windows.Forms.TextBox levelBValue;
		private System.Windows.Forms.TrackBar trackBarBlue;
		private System.Windows.Forms.CheckBox checkBoxLink;
		private System.Drawing.Bitmap bmpOriginal;
		/// <summary>
		/// Aliases bmpOriginal until the first rebuild, which is why the rebuilds dispose the old
		/// preview only when it differs from the original.
		/// </summary>
		private System.Drawing.Bitmap bmpPreview;
		private bool m_bColor;
		private bool m_bLink;
		/// <summary>
		/// Slider range for the current mode, assigned by IsColor to all three sliders.
		/// </summary>
		private int m_nMin, m_nMax;
		public ImageProcessor m_Processor;
		/// <summary>
		/// Cleared by trackBar_Scroll so that text written from a slider is not parsed back into
		/// the slider.
		/// </summary>
		private bool bUpdate = true;
		private PrilaRen.ImageViewer panelOriginal;
		private PrilaRen.ImageViewer panelPreview;
		private System.Windows.Forms.ComboBox comboBoxZoom;
		private System.Windows.Forms.Label labelZoom;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.CheckBox cbPreview;
		private Selection selection;
		private System.ComponentModel.Container components = null;
		#endregion

		#region Construct ...
		public GamaColor()
		{
			InitializeComponent();

			m_bLink = true;
			// m_bColor is still false here, so "1" is read as a gamma value: its TextChanged
			// handler maps it to slider 83, and ImplementLink copies it to red and green because
			// m_bLink is already true.
			if (!m_bColor)
			{
				levelBValue.Text = "1";
				ImplementLink(levelBValue);
			}

			// Link viewers
			panelOriginal.RelatedObject = panelPreview;
			panelPreview.RelatedObject = panelOriginal;

			// Its SelectionRect is reset to the preview's visible rectangle before every processor
			// call.
			selection = new Selection(SelectionType.Rect);
		}

		#endregion

		#region Dispose
		/// <summary>
		/// Clean up any resources being used.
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

		#endregion

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support -- do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(GamaColor));
			this.labelRMin = new System.Windows.Forms.Label();
			this.labelRMax = new System.Windows.Forms.Label();
			this.labelRMiddle = new System.Windows.Forms.Label();
			this.levelRValue = new System.Windows.Forms.TextBox();
			this.btnCancel = new System.Windows.Forms.Button();
			this.trackBarRed = new System.Windows.Forms.TrackBar();
			this.btnOK = new System.Windows.Forms.Button();
			this.labelRed = new System.Windows.Forms.Label();
			this.labelGreen = new System.Windows.Forms.Label();
			this.labelGMin = new System.Windows.Forms.Label();
			this.labelGMax = new System.Windows.Forms.Label();
			this.labelGMiddle = new System.Windows.Forms.Label();
			this.levelGValue = new System.Windows.Forms.TextBox();
			this.trackBarGreen = new System.Windows.Forms.TrackBar();
			this.label5 = new System.Windows.Forms.Label();
			this.labelBMin = new System.Windows.Forms.Label();
			this.labelBMax = new System.Windows.Forms.Label();
			this.labelBMiddle = new System.Windows.Forms.Label();
			this.levelBValue = new System.Windows.Forms.TextBox();
			this.trackBarBlue = new System.Windows.Forms.TrackBar();
			this.checkBoxLink = new System.Windows.Forms.CheckBox();
			this.panelOriginal = new PrilaRen.ImageViewer();
			this.panelPreview = new PrilaRen.ImageViewer();
			this.comboBoxZoom = new System.Windows.Forms.ComboBox();
			this.labelZoom = new System.Windows.Forms.Label();
			this.panel1 = new System.Windows.Forms.Panel();
			this.cbPreview = new System.Windows.Forms.CheckBox();
			((System.ComponentModel.ISupportInitialize)(this.trackBarRed)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.trackBarGreen)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.trackBarBlue)).BeginInit();
			this.SuspendLayout();
			// 
			// labelRMin
			// 
			this.labelRMin.BackColor = System.Drawing.SystemColors.Control;
			this.labelRMin.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.labelRMin.Location = new System.Drawing.Point(32, 48);
			this.labelRMin.Name = "labelRMin";
			this.labelRMin.Size = new System.Drawing.Size(36, 13);
			this.labelRMin.TabIndex = 14;
			this.labelRMin.Text = "-255";
			// 
			// labelRMax
			// 
			this.labelRMax.BackColor = System.Drawing.SystemColors.Control;
			this.labelRMax.Location = new System.Drawing.Point(176, 48);
			this.labelRMax.Name = "labelRMax";
			this.labelRMax.Size = new System.Drawing.Size(27, 13);
			this.labelRMax.TabIndex = 16;
			this.labelRMax.Text = "255";
			this.labelRMax.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// labelRMiddle
			// 
			this.labelRMiddle.AutoSize = true;
			this.labelRMiddle.BackColor = System.Drawing.SystemColors.Control;
			this.labelRMiddle.Location = new System.Drawing.Point(114, 48);
			this.labelRMiddle.Name = "labelRMiddle";
			this.labelRMiddle.Size = new System.Drawing.Size(10, 16);
			this.labelRMiddle.TabIndex = 15;
			this.labelRMiddle.Text = "0";
			this.labelRMiddle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// levelRValue
			// 
			this.levelRValue.BackColor = System.Drawing.SystemColors.Window;
			this.levelRValue.Location = new System.Drawing.Point(216, 24);
			this.levelRValue.Name = "levelRValue";
			this.levelRValue.Size = new System.Drawing.Size(40, 20);
			this.levelRValue.TabIndex = 10;
			this.levelRValue.Text = "0";
			this.levelRValue.TextChanged += new System.EventHandler(this.levelValue_TextChanged);
			// 
			// btnCancel
			// 
			this.btnCancel.BackColor = System.Drawing.Color.LightSteelBlue;
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnCancel.Location = new System.Drawing.Point(16, 218);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(64, 23);
			this.btnCancel.TabIndex = 12;
			this.btnCancel.Text = "Cancel";
			// 
			// trackBarRed
			// 
			this.trackBarRed.AutoSize = false;
			this.trackBarRed.BackColor = System.Drawing.SystemColors.Control;
			this.trackBarRed.Location = new System.Drawing.Point(32, 16);
			this.trackBarRed.Maximum = 255;
			this.trackBarRed.Minimum = -255;
			this.trackBarRed.Name = "trackBarRed";
			this.trackBarRed.Size = new System.Drawing.Size(176, 37);
			this.trackBarRed.TabIndex = 9;
			this.trackBarRed.TickFrequency = 10;
			this.trackBarRed.TickStyle = System.Windows.Forms.TickStyle.TopLeft;
			this.trackBarRed.MouseUp += new System.Windows.Forms.MouseEventHandler(this.trackBar_MouseUp);
			this.trackBarRed.MouseWheel += new System.Windows.Forms.MouseEventHandler(this.trackBar_MouseWheel);
			this.trackBarRed.Scroll += new System.EventHandler(this.trackBar_Scroll);
			// 
			// btnOK
			// 
			this.btnOK.BackColor = System.Drawing.Color.LightSteelBlue;
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnOK.Location = new System.Drawing.Point(88, 218);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(64, 23);
			this.btnOK.TabIndex = 13;
			this.btnOK.Text = "OK";
			// 
			// labelRed
			// 
			this.labelRed.BackColor = System.Drawing.SystemColors.Control;
			this.labelRed.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			this.labelRed.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(192)), ((System.Byte)(0)), ((System.Byte)(0)));
			this.labelRed.Location = new System.Drawing.Point(8, 29);
			this.labelRed.Name = "labelRed";
			this.labelRed.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
			this.labelRed.Size = new System.Drawing.Size(16, 16);
			this.labelRed.TabIndex = 17;
			this.labelRed.Text = "R";
			// 
			// labelGreen
			// 
			this.labelGreen.BackColor = System.Drawing.SystemColors.Control;
			this.labelGreen.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			this.labelGreen.ForeColor = System.Drawing.Color.ForestGreen;
			this.labelGreen.Location = new System.Drawing.Point(8, 85);
			this.labelGreen.Name = "labelGreen";
			this.labelGreen.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
			this.labelGreen.Size = new System.Drawing.Size(16, 16);
			this.labelGreen.TabIndex = 23;
			this.labelGreen.Text = "G";
			// 
			// labelGMin
			// 
			this.labelGMin.BackColor = System.Drawing.SystemColors.Control;
			this.labelGMin.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.labelGMin.Location = new System.Drawing.Point(32, 104);
			this.labelGMin.Name = "labelGMin";
			this.labelGMin.Size = new System.Drawing.Size(36, 13);
			this.labelGMin.TabIndex = 20;
			this.labelGMin.Text = "-255";
			// 
			// labelGMax
			// 
			this.labelGMax.BackColor = System.Drawing.SystemColors.Control;
			this.labelGMax.Location = new System.Drawing.Point(176, 104);
			this.labelGMax.Name = "labelGMax";
			this.labelGMax.Size = new System.Drawing.Size(27, 13);
			this.labelGMax.TabIndex = 22;
			this.labelGMax.Text = "255";
			this.labelGMax.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// labelGMiddle
			// 
			this.labelGMiddle.AutoSize = true;
			this.labelGMiddle.BackColor = System.Drawing.SystemColors.Control;
			this.labelGMiddle.Location = new System.Drawing.Point(114, 104);
			this.labelGMiddle.Name = "labelGMiddle";
			this.labelGMiddle.Size = new System.Drawing.Size(10, 16);
			this.labelGMiddle.TabIndex = 21;
			this.labelGMiddle.Text = "0";
			this.labelGMiddle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// levelGValue
			// 
			this.levelGValue.BackColor = System.Drawing.SystemColors.Window;
			this.levelGValue.Location = new System.Drawing.Point(216, 80);
			this.levelGValue.Name = "levelGValue";
			this.levelGValue.Size = new System.Drawing.Size(40, 20);
			this.levelGValue.TabIndex = 19;
			this.levelGValue.Text = "0";
			this.levelGValue.TextChanged += new System.EventHandler(this.levelValue_TextChanged);
			// 
			// trackBarGreen
			// 
			this.trackBarGreen.AutoSize = false;
			this.trackBarGreen.BackColor = System.Drawing.SystemColors.Control;
			this.trackBarGreen.Location = new System.Drawing.Point(32, 72);
			this.trackBarGreen.Maximum = 255;
			this.trackBarGreen.Minimum = -255;
			this.trackBarGreen.Name = "trackBarGreen";
			this.trackBarGreen.Size = new System.Drawing.Size(176, 37);
			this.trackBarGreen.TabIndex = 18;
			this.trackBarGreen.TickFrequency = 10;
			this.trackBarGreen.TickStyle = System.Windows.Forms.TickStyle.TopLeft;
			this.trackBarGreen.MouseUp += new System.Windows.Forms.MouseEventHandler(this.trackBar_MouseUp);
			this.trackBarGreen.MouseWheel += new System.Windows.Forms.MouseEventHandler(this.trackBar_MouseWheel);
			this.trackBarGreen.Scroll += new System.EventHandler(this.trackBar_Scroll);
			// 
			// label5
			// 
			this.label5.BackColor = System.Drawing.SystemColors.Control;
			this.label5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			this.label5.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(0)), ((System.Byte)(192)));
			this.label5.Location = new System.Drawing.Point(8, 141);
			this.label5.Name = "label5";
			this.label5.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
			this.label5.Size = new System.Drawing.Size(16, 16);
			this.label5.TabIndex = 29;
			this.label5.Text = "B";
			// 
			// labelBMin
			// 
			this.labelBMin.BackColor = System.Drawing.SystemColors.Control;
			this.labelBMin.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.labelBMin.Location = new System.Drawing.Point(32, 160);
			this.labelBMin.Name = "labelBMin";
			this.labelBMin.Size = new System.Drawing.Size(36, 13);
			this.labelBMin.TabIndex = 26;
			this.labelBMin.Text = "-255";
			// 
			// labelBMax
			// 
			this.labelBMax.BackColor = System.Drawing.SystemColors.Control;
			this.labelBMax.Location = new System.Drawing.Point(176, 160);
			this.labelBMax.Name = "labelBMax";
			this.labelBMax.Size = new System.Drawing.Size(27, 13);
			this.labelBMax.TabIndex = 28;
			this.labelBMax.Text = "255";
			this.labelBMax.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// labelBMiddle
			// 
			this.labelBMiddle.AutoSize = true;
			this.labelBMiddle.BackColor = System.Drawing.SystemColors.Control;
			this.labelBMiddle.Location = new System.Drawing.Point(114, 160);
			this.labelBMiddle.Name = "labelBMiddle";
			this.labelBMiddle.Size = new System.Drawing.Size(10, 16);
			this.labelBMiddle.TabIndex = 27;
			this.labelBMiddle.Text = "0";
			this.labelBMiddle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// levelBValue
			// 
			this.levelBValue.BackColor = System.Drawing.SystemColors.Window;
			this.levelBValue.Location = new System.Drawing.Point(216, 136);
			this.levelBValue.Name = "levelBValue";
			this.levelBValue.Size = new System.Drawing.Size(40, 20);
			this.levelBValue.TabIndex = 25;
			this.levelBValue.Text = "0";
			this.levelBValue.TextChanged += new System.EventHandler(this.levelValue_TextChanged);
			// 
			// trackBarBlue
			// 
			this.trackBarBlue.AutoSize = false;
			this.trackBarBlue.BackColor = System.Drawing.SystemColors.Control;
			this.trackBarBlue.Location = new System.Drawing.Point(32, 128);
			this.trackBarBlue.Maximum = 255;
			this.trackBarBlue.Minimum = -255;
			this.trackBarBlue.Name = "trackBarBlue";
			this.trackBarBlue.Size = new System.Drawing.Size(176, 37);
			this.trackBarBlue.TabIndex = 24;
			this.trackBarBlue.TickFrequency = 10;
			this.trackBarBlue.TickStyle = System.Windows.Forms.TickStyle.TopLeft;
			this.trackBarBlue.MouseUp += new System.Windows.Forms.MouseEventHandler(this.trackBar_MouseUp);
			this.trackBarBlue.MouseWheel += new System.Windows.Forms.MouseEventHandler(this.trackBar_MouseWheel);
			this.trackBarBlue.Scroll += new System.EventHandler(this.trackBar_Scroll);
			// 
			// checkBoxLink
			// 
			this.checkBoxLink.BackColor = System.Drawing.SystemColors.Control;
			this.checkBoxLink.Checked = true;
			this.checkBoxLink.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkBoxLink.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.checkBoxLink.Location = new System.Drawing.Point(115, 184);
			this.checkBoxLink.Name = "checkBoxLink";
			this.checkBoxLink.Size = new System.Drawing.Size(80, 16);
			this.checkBoxLink.TabIndex = 30;
			this.checkBoxLink.Text = "Link colors";
			this.checkBoxLink.CheckedChanged += new System.EventHandler(this.checkBoxLink_CheckedChanged);
			// 
			// panelOriginal
			// 
			this.panelOriginal.BackColor = System.Drawing.Color.Black;
			this.panelOriginal.Bitmap = null;
			this.panelOriginal.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.panelOriginal.Cursor = System.Windows.Forms.Cursors.SizeAll;
			this.panelOriginal.DragBitmap = null;
			this.panelOriginal.Location = new System.Drawing.Point(277, 13);
			this.panelOriginal.Name = "panelOriginal";
			this.panelOriginal.RelatedObject = null;
			this.panelOriginal.Size = new System.Drawing.Size(110, 110);
			this.panelOriginal.TabIndex = 31;
			this.panelOriginal.ImagePositionChanged += new PrilaRen.ImageViewer.RefreshImageEventHandler(this.panelOriginal_ImagePositionChanged);
			// 
			// panelPreview
			// 
			this.panelPreview.BackColor = System.Drawing.Color.Black;
			this.panelPreview.Bitmap = null;
			this.panelPreview.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.panelPreview.Cursor = System.Windows.Forms.Cursors.SizeAll;
			this.panelPreview.DragBitmap = null;
			this.panelPreview.Location = new System.Drawing.Point(277, 126);
			this.panelPreview.Name = "panelPreview";
			this.panelPreview.RelatedObject = null;
			this.panelPreview.Size = new System.Drawing.Size(110, 110);
			this.panelPreview.TabIndex = 31;
			this.panelPreview.ImagePositionChanged += new PrilaRen.ImageViewer.RefreshImageEventHandler(this.panelPreview_ImagePositionChanged);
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
			this.comboBoxZoom.Location = new System.Drawing.Point(216, 219);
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
			this.labelZoom.Location = new System.Drawing.Point(176, 223);
			this.labelZoom.Name = "labelZoom";
			this.labelZoom.Size = new System.Drawing.Size(33, 16);
			this.labelZoom.TabIndex = 33;
			this.labelZoom.Text = "Zoom";
			// 
			// panel1
			// 
			this.panel1.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(145)), ((System.Byte)(145)), ((System.Byte)(145)));
			this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panel1.Location = new System.Drawing.Point(272, 8);
			this.panel1.Name = "panel1";
			this.panel1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
			this.panel1.Size = new System.Drawing.Size(120, 233);
			this.panel1.TabIndex = 34;
			// 
			// cbPreview
			// 
			this.cbPreview.BackColor = System.Drawing.SystemColors.Control;
			this.cbPreview.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.cbPreview.Location = new System.Drawing.Point(15, 184);
			this.cbPreview.Name = "cbPreview";
			this.cbPreview.Size = new System.Drawing.Size(72, 16);
			this.cbPreview.TabIndex = 39;
			this.cbPreview.Text = "Preview";
			this.cbPreview.CheckedChanged += new System.EventHandler(this.cbPreview_CheckedChanged);
			// 
			// GamaColor
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.SystemColors.Control;
			this.ClientSize = new System.Drawing.Size(407, 255);
			this.Controls.Add(this.labelBMin);
			this.Controls.Add(this.labelBMax);
			this.Controls.Add(this.labelGMin);
			this.Controls.Add(this.labelGMax);
			this.Controls.Add(this.labelRMin);
			this.Controls.Add(this.labelRMax);
			this.Controls.Add(this.labelBMiddle);
			this.Controls.Add(this.labelGMiddle);
			this.Controls.Add(this.labelRMiddle);
			this.Controls.Add(this.labelZoom);
			this.Controls.Add(this.trackBarBlue);
			this.Controls.Add(this.trackBarGreen);
			this.Controls.Add(this.trackBarRed);
			this.Controls.Add(this.cbPreview);
			this.Controls.Add(this.comboBoxZoom);
			this.Controls.Add(this.panelOriginal);
			this.Controls.Add(this.checkBoxLink);
			this.Controls.Add(this.label5);
			this.Controls.Add(this.levelBValue);
			this.Controls.Add(this.labelGreen);
			this.Controls.Add(this.levelGValue);
			this.Controls.Add(this.labelRed);
			this.Controls.Add(this.levelRValue);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.panelPreview);
			this.Controls.Add(this.panel1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "GamaColor";
			this.Text = "GamaColor";
			this.Load += new System.EventHandler(this.GamaColor_Load);
			((System.ComponentModel.ISupportInitialize)(this.trackBarRed)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.trackBarGreen)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.trackBarBlue)).EndInit();
			this.ResumeLayout(false);
		}

		#endregion

		private void GamaColor_Load(object sender, System.EventArgs e)
		{
			// Starts both viewers at 1:1 zoom, because setting SelectedIndex raises
			// comboBoxZoom_SelectedIndexChanged.
			int nIndex = this.comboBoxZoom.FindString("1:1");
			comboBoxZoom.SelectedIndex = nIndex;
		}

		#region Change Level ...
		private void levelValue_TextChanged(object sender, System.EventArgs e)
		{
			// While a slider is writing this box, the slider already holds the value.
			if (!bUpdate) return;

			trackBarRed.CausesValidation = false;
			trackBarGreen.CausesValidation = false;
			trackBarBlue.CausesValidation = false;

			int nLevel;
			string strLevel=
			   ((TextBox)sender).Text;

			try
			{
				// Gamma text maps to a slider position as (x - 0.2) / 0.0096 + 0.5, truncated. For
				// example, "1" gives 83.83, so 83, and "5" gives 500.5, so 500.
				if (m_bColor) nLevel= Convert.ToInt32(strLevel);
				else nLevel = (int)((Convert.ToDouble(strLevel) - 0.2) / 0.0096 + 0.5);
			}
			catch (Exception) 
			{
				// Unparsable text, such as "abc" or an empty box, gets -1000. The clamp below then
				// raises it to the range minimum and rewrites the box, so an empty box becomes
				// -255 in color mode or 0.2 in gamma mode.
				nLevel = -1000;
			}

			bool bChanged = false;
			if (this.m_bColor)
			{
				if (nLevel > 255) 
				{
					nLevel = 255; 
					bChanged = true;
				}
				if (nLevel < -255) 
				{
					nLevel = -255; 
					bChanged = true;
				}

			}
			else
			{
				// The gamma clamp keeps slider units. For example, "0.1" gives -9.9, which
				// truncates to -9 and clamps to 0, and the box is rewritten as 0.2.
				if (nLevel > 500)
				{
					nLevel = 500; 
					bChanged = true;
				}
				if (nLevel < 0)
				{
					nLevel = 0; 
					bChanged = true;
				}
				
			}

			if (sender == levelRValue)
			{
				// Rewriting Text inside this handler raises it again, this time with an in-range
				// value that needs no clamping.
				if (nLevel != - 1000) trackBarRed.Value = nLevel;
				if (bChanged)
				{
					if (m_bColor)
						levelRValue.Text = trackBarRed.Value.ToString();
					else
						levelRValue.Text = (trackBarRed.Value * 0.0096 + 0.2).ToString();
				}
			}

			if (sender == levelGValue)
			{
				if (nLevel != - 1000) trackBarGreen.Value = nLevel;
				if (bChanged)
				{
					if (m_bColor)
						levelGValue.Text = trackBarGreen.Value.ToString();
					else
						levelGValue.Text = (trackBarGreen.Value * 0.0096 + 0.2).ToString();
				}
			}

			if (sender == levelBValue)
			{
				if (nLevel != - 1000) trackBarBlue.Value = nLevel;
				if (bChanged)
				{
					if (m_bColor)
						levelBValue.Text = trackBarBlue.Value.ToString();
					else
						levelBValue.Text = (trackBarBlue.Value * 0.0096 + 0.2).ToString();
				}
			}

			trackBarRed.CausesValidation = true;
			trackBarGreen.CausesValidation = true;
			trackBarBlue.CausesValidation = true;

			ImplementLink(sender);

			// Rebuilds the preview on every accepted edit, but only once a bitmap has been given.
			if (bmpPreview != null) this.cbPreview_CheckedChanged(null, null);
		}


		/// <summary>
		/// Only updates the text boxes. The preview is rebuilt later by trackBar_MouseUp, so
		/// dragging does not run the processor on every step.
		/// </summary>
		private void trackBar_Scroll(object sender, System.EventArgs e)
		{
			bUpdate = false;

			levelRValue.CausesValidation = false;
			levelGValue.CausesValidation = false;
			levelBValue.CausesValidation = false;
		
			if (m_bColor)
			{
				if (sender == trackBarRed)
					levelRValue.Text = trackBarRed.Value.ToString();

				if (sender == trackBarGreen)
					levelGValue.Text = trackBarGreen.Value.ToString();

				if (sender == trackBarBlue)
					levelBValue.Text = trackBarBlue.Value.ToString();

			}
			else
			{
				if (sender == trackBarRed)
					levelRValue.Text = (trackBarRed.Value * 0.0096 + 0.2).ToString();

				if (sender == trackBarGreen)
					levelGValue.Text = (trackBarGreen.Value * 0.0096 + 0.2).ToString();

				if (sender == trackBarBlue)
					levelBValue.Text = (trackBarBlue.Value * 0.0096 + 0.2).ToString();
			}

			ImplementLink(sender);

			levelRValue.CausesValidation = true;
			levelGValue.CausesValidation = true;
			levelBValue.CausesValidation = true;			
			
			bUpdate = true;
		}


		private void cbPreview_CheckedChanged(object sender, System.EventArgs e)
		{
			Bitmap bmpTemp = bmpPreview;
			bmpPreview = null;
			// The guard keeps the caller's original clone alive while the preview still aliases
			// it.
			if (bmpTemp != null && bmpTemp != bmpOriginal)
				bmpTemp.Dispose();
			
			GC.Collect();
			bmpPreview = (Bitmap)bmpOriginal.Clone();
			selection.SelectionRect = panelPreview.VisibleRectangle;

			// With no processor set, the preview shows an unmodified clone.
			if (m_Processor != null)
				m_Processor(bmpPreview, (int)trackBarRed.Value, (int)trackBarGreen.Value, (int)trackBarBlue.Value, cbPreview.Checked, selection);

			panelPreview.Bitmap = bmpPreview;
		}

		#endregion

		#region Link controls action ...
		/// <summary>
		/// Copies both the slider value and the box text of the sender's channel to the other two.
		/// When linking is off, it only toggles CausesValidation.
		/// </summary>
		private void ImplementLink(object sender)
		{
			levelRValue.CausesValidation = false;
			levelGValue.CausesValidation = false;
			levelBValue.CausesValidation = false;
			trackBarRed.CausesValidation = false;
			trackBarGreen.CausesValidation = false;
			trackBarBlue.CausesValidation = false;

			if (m_bLink)
			{
				if (sender == trackBarRed || sender == levelRValue)
				{
					trackBarGreen.Value = trackBarRed.Value;
					trackBarBlue.Value = trackBarRed.Value;
					levelGValue.Text = levelRValue.Text;
					levelBValue.Text = levelRValue.Text;
				}

				if (sender == trackBarGreen || sender == levelGValue)
				{
					trackBarRed.Value = trackBarGreen.Value;
					trackBarBlue.Value = trackBarGreen.Value;	
					levelRValue.Text = levelGValue.Text;
					levelBValue.Text = levelGValue.Text;
				}

				if (sender == trackBarBlue || sender == levelBValue)
				{
					trackBarRed.Value = trackBarBlue.Value;
					trackBarGreen.Value = trackBarBlue.Value;	
					levelRValue.Text = levelBValue.Text;
					levelGValue.Text = levelBValue.Text;
				}
			
			}

			levelRValue.CausesValidation = true;
			levelGValue.CausesValidation = true;
			levelBValue.CausesValidation = true;
			trackBarRed.CausesValidation = true;
			trackBarGreen.CausesValidation = true;
			trackBarBlue.CausesValidation = true;
		}

		#endregion

		#region Link Checked Change
		private void checkBoxLink_CheckedChanged(object sender, System.EventArgs e)
		{
			// Only later changes are linked; channels that already differ are not resynchronised.
			m_bLink = checkBoxLink.Checked;
		}
		#endregion

		/// <summary>
		/// Performs the same rebuild as cbPreview_CheckedChanged, without GC.Collect. The viewer
		/// position handlers also call it with null event arguments.
		/// </summary>
		private void trackBar_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			Bitmap bmpTemp = bmpPreview;
			bmpPreview = null;
			if (bmpTemp != null && bmpTemp != bmpOriginal)
				bmpTemp.Dispose();
			bmpPreview = (Bitmap)bmpOriginal.Clone();
			selection.SelectionRect = panelPreview.VisibleRectangle;

			if (m_Processor != null)
				m_Processor(bmpPreview, (int)trackBarRed.Value, (int)trackBarGreen.Value, (int)trackBarBlue.Value, cbPreview.Checked, selection);

			panelPreview.Bitmap = bmpPreview;
		
		}


		#region Viewer
		private void comboBoxZoom_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			string strZoom = comboBoxZoom.Text;
			// Every zoom item has the form "in:out", so "2:1" gives SetZoomRatio(2, 1) on both
			// viewers.
			System.String[] s = strZoom.Split(':');
			int nZoomIn = Convert.ToInt32(s[0]);
			int nZoomOut = Convert.ToInt32(s[1]);

			panelOriginal.SetZoomRatio(nZoomIn, nZoomOut);
			panelPreview.SetZoomRatio(nZoomIn, nZoomOut);

		}

		private void panelOriginal_ImagePositionChanged(object sender, System.EventArgs e)
		{
			// Panning rebuilds the preview for the newly visible rectangle only while Preview is
			// unchecked.
			if (this.cbPreview.Checked == false) trackBar_MouseUp(sender, null);

		}

		private void panelPreview_ImagePositionChanged(object sender, System.EventArgs e)
		{
			if (this.cbPreview.Checked == false) trackBar_MouseUp(sender, null);
		}
		#endregion

		private void trackBar_MouseWheel(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// A wheel change raises neither Scroll nor MouseUp, so both handlers run here, after the
			// slider has taken the wheel's step.
			BeginInvoke(new System.EventHandler(this.trackBar_Scroll), new object[] { sender, e });
			BeginInvoke(new System.Windows.Forms.MouseEventHandler(this.trackBar_MouseUp), new object[] { sender, e });
		}


		#region Properities
		public bool IsColor
		{
			get {return m_bColor;}
			// Switches modes. Gamma mode relabels the ends 0.2 and 5, hides the middle label and
			// uses the range 0..500. Color mode uses -255..255 and resets blue to 0, which
			// ImplementLink spreads to red and green only while linking is on.
			set 
			{
				m_bColor = value;

				if (! m_bColor)
				{
					m_nMin = 0;
					m_nMax = 500;

					this.labelRMin.Text = "0.2";
					this.labelRMax.Text = "5";
					this.labelRMiddle.Visible = false;

					this.labelGMin.Text = "0.2";
					this.labelGMax.Text = "5";
					this.labelGMiddle.Visible = false;


					this.labelBMin.Text = "0.2";
					this.labelBMax.Text = "5";
					this.labelBMiddle.Visible = false;
				}
				else
				{
					m_nMin = -255;
					m_nMax = 255;

					// Blue is set to 0 before the range changes; 0 lies inside both the gamma and
					// the color range.
					trackBarBlue.Value = 0;
					levelBValue.Text = "0";
					ImplementLink(trackBarBlue);					

				}
				this.trackBarRed.Minimum = m_nMin;
				this.trackBarGreen.Minimum = m_nMin;
				this.trackBarBlue.Minimum = m_nMin;
				this.trackBarRed.Maximum = m_nMax;
				this.trackBarGreen.Maximum = m_nMax;
				this.trackBarBlue.Maximum = m_nMax;

			}
		}

		/// <summary>
		/// Raw slider positions, so in gamma mode these are 0..500 rather than 0.2..5.0.
		/// </summary>
		public int LevelRed {get {return trackBarRed.Value;}}
		public int LevelGreen {get {return trackBarGreen.Value;}}
		public int LevelBlue {get {return trackBarBlue.Value;}}



		public Bitmap Bitmap
		{
			get {return bmpOriginal;}
			set
			{
				// The dialog keeps its own clone of the given bitmap, shown in both viewers, and
				// the preview aliases it until the first rebuild.
				bmpOriginal = (Bitmap)value.Clone();
				panelOriginal.Bitmap = bmpOriginal;
				panelOriginal.DragBitmap = bmpOriginal;
				panelPreview.Bitmap = bmpOriginal;
				panelPreview.DragBitmap = bmpOriginal;
				bmpPreview = bmpOriginal;
			}
		}


		public Bitmap PreviewBitmap
		{
			// Returns the latest processed clone, or the original before any rebuild.
			get {return bmpPreview;}
		}

		/// <summary>
		/// The same flag that is passed as bRefresh to the processor.
		/// </summary>
		public bool Preview {get {return cbPreview.Checked;}}

		public bool IsLink
		{
			get {return m_bLink;}
			set {m_bLink = value;}
		}
		#endregion

		/// <summary>
		/// The processor must change bmpPreview in place, because the form shows that same object
		/// after the call and the delegate returns nothing.
		/// </summary>
		public delegate void ImageProcessor(Bitmap bmpPreview, int nRed, int nGreen, int nBlue, bool bRefresh, Selection selection);
	}
}
