/*
 * A modal page-setup dialog that edits its owner MainForm's print page settings and three layout
 * flags in place, and redraws a scaled preview after each change. On load it takes the owner's
 * PrinterSettings and DefaultPageSettings, fills the paper lists, shows the margins in millimetres
 * and then snapshots the current state. Each control handler writes straight into pgs or into the
 * owner's flags, then invalidates the preview panel so the paint handler redraws from those
 * values. If the dialog closes without OK, the snapshot is written back, so the live edits
 * disappear. Every handler casts Owner to MainForm, so the dialog must be shown with one.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Printing;

namespace BelreRia
{
	public class PageSetupDlg : System.Windows.Forms.Form
	{
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.ComboBox cbPaperSizes;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.ComboBox cbPaperSources;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.RadioButton radioBtOrientation1;
		private System.Windows.Forms.RadioButton radioBtOrientation2;
		private System.Windows.Forms.GroupBox groupBox3;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.TextBox textMLeft;
		private System.Windows.Forms.TextBox textMTop;
		private System.Windows.Forms.TextBox textMRight;
		private System.Windows.Forms.TextBox textMBottom;
		private System.Windows.Forms.GroupBox groupBox4;
		private System.Windows.Forms.Panel panelPreview;

		/// <summary>
		/// pgs is the object returned by the owner's DefaultPageSettings, so handler writes reach
		/// the print document at once rather than when OK is pressed.
		/// </summary>
		private System.Drawing.Printing.PrinterSettings ps;
		private System.Drawing.Printing.PageSettings pgs;
		private System.Windows.Forms.CheckBox checkFit;
		private System.Windows.Forms.CheckBox checkHCenter;
		private System.Windows.Forms.CheckBox checkVCenter;
		private System.Windows.Forms.GroupBox groupBox5;
		private System.Windows.Forms.Button btOK;
		private System.Windows.Forms.Button btCancel;

		/// <summary>
		/// Snapshot filled by SaveSettings at the end of load and read back only by
		/// RestoreSettings.
		/// </summary>
		private bool oldLandscape;
		private bool oldFit2Page;
		private bool oldCenterHorizontally;
		private bool oldCenterVertically;
		private System.Drawing.Printing.Margins oldMargins;
		private System.Drawing.Printing.PaperSize oldPaperSize;
		private System.Drawing.Printing.PaperSource oldPaperSource;

		private System.ComponentModel.Container components = null;

		public PageSetupDlg()
		{
			InitializeComponent();
		}
		protected override void Dispose( bool disposing )
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(PageSetupDlg));
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.label1 = new System.Windows.Forms.Label();
			this.cbPaperSizes = new System.Windows.Forms.ComboBox();
			this.label2 = new System.Windows.Forms.Label();
			this.cbPaperSources = new System.Windows.Forms.ComboBox();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.radioBtOrientation2 = new System.Windows.Forms.RadioButton();
			this.radioBtOrientation1 = new System.Windows.Forms.RadioButton();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.textMLeft = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.textMTop = new System.Windows.Forms.TextBox();
			this.textMRight = new System.Windows.Forms.TextBox();
			this.textMBottom = new System.Windows.Forms.TextBox();
			this.groupBox4 = new System.Windows.Forms.GroupBox();
			this.panelPreview = new System.Windows.Forms.Panel();
			this.checkFit = new System.Windows.Forms.CheckBox();
			this.checkHCenter = new System.Windows.Forms.CheckBox();
			this.checkVCenter = new System.Windows.Forms.CheckBox();
			this.btOK = new System.Windows.Forms.Button();
			this.btCancel = new System.Windows.Forms.Button();
			this.groupBox5 = new System.Windows.Forms.GroupBox();
			this.groupBox1.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.groupBox3.SuspendLayout();
			this.groupBox4.SuspendLayout();
			this.groupBox5.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBox1
			// 
			this.groupBox1.BackColor = System.Drawing.SystemColors.Control;
			this.groupBox1.Controls.Add(this.label1);
			this.groupBox1.Controls.Add(this.cbPaperSizes);
			this.groupBox1.Controls.Add(this.label2);
			this.groupBox1.Controls.Add(this.cbPaperSources);
			this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBox1.Location = new System.Drawing.Point(8, 8);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(328, 88);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Paper";
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.BackColor = System.Drawing.SystemColors.Control;
			this.label1.Location = new System.Drawing.Point(8, 20);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(32, 16);
			this.label1.TabIndex = 1;
			this.label1.Text = "Size :";
			// 
			// cbPaperSizes
			// 
			this.cbPaperSizes.BackColor = System.Drawing.SystemColors.Window;
			this.cbPaperSizes.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbPaperSizes.Location = new System.Drawing.Point(56, 16);
			this.cbPaperSizes.Name = "cbPaperSizes";
			this.cbPaperSizes.Size = new System.Drawing.Size(264, 21);
			this.cbPaperSizes.TabIndex = 0;
			this.cbPaperSizes.SelectedIndexChanged += new System.EventHandler(this.cbPaperSizes_SelectedIndexChanged);
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.BackColor = System.Drawing.SystemColors.Control;
			this.label2.Location = new System.Drawing.Point(8, 56);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(46, 16);
			this.label2.TabIndex = 1;
			this.label2.Text = "Source :";
			// 
			// cbPaperSources
			// 
			this.cbPaperSources.BackColor = System.Drawing.SystemColors.Window;
			this.cbPaperSources.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbPaperSources.Location = new System.Drawing.Point(56, 52);
			this.cbPaperSources.Name = "cbPaperSources";
			this.cbPaperSources.Size = new System.Drawing.Size(264, 21);
			this.cbPaperSources.TabIndex = 0;
			this.cbPaperSources.SelectedIndexChanged += new System.EventHandler(this.cbPaperSources_SelectedIndexChanged);
			// 
			// groupBox2
			// 
			this.groupBox2.BackColor = System.Drawing.SystemColors.Control;
			this.groupBox2.Controls.Add(this.radioBtOrientation2);
			this.groupBox2.Controls.Add(this.radioBtOrientation1);
			this.groupBox2.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBox2.Location = new System.Drawing.Point(8, 105);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(144, 95);
			this.groupBox2.TabIndex = 1;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Orientation";
			// 
			// radioBtOrientation2
			// 
			this.radioBtOrientation2.BackColor = System.Drawing.SystemColors.Control;
			this.radioBtOrientation2.Location = new System.Drawing.Point(24, 64);
			this.radioBtOrientation2.Name = "radioBtOrientation2";
			this.radioBtOrientation2.Size = new System.Drawing.Size(80, 24);
			this.radioBtOrientation2.TabIndex = 4;
			this.radioBtOrientation2.Text = "Landscape";
			this.radioBtOrientation2.CheckedChanged += new System.EventHandler(this.radioBtOrientation2_CheckedChanged);
			// 
			// radioBtOrientation1
			// 
			this.radioBtOrientation1.BackColor = System.Drawing.SystemColors.Control;
			this.radioBtOrientation1.Location = new System.Drawing.Point(24, 24);
			this.radioBtOrientation1.Name = "radioBtOrientation1";
			this.radioBtOrientation1.Size = new System.Drawing.Size(64, 24);
			this.radioBtOrientation1.TabIndex = 3;
			this.radioBtOrientation1.Text = "Portrait";
			this.radioBtOrientation1.CheckedChanged += new System.EventHandler(this.radioBtOrientation1_CheckedChanged);
			// 
			// groupBox3
			// 
			this.groupBox3.BackColor = System.Drawing.SystemColors.Control;
			this.groupBox3.Controls.Add(this.textMLeft);
			this.groupBox3.Controls.Add(this.label3);
			this.groupBox3.Controls.Add(this.label4);
			this.groupBox3.Controls.Add(this.label5);
			this.groupBox3.Controls.Add(this.label6);
			this.groupBox3.Controls.Add(this.textMTop);
			this.groupBox3.Controls.Add(this.textMRight);
			this.groupBox3.Controls.Add(this.textMBottom);
			this.groupBox3.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBox3.Location = new System.Drawing.Point(8, 208);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.Size = new System.Drawing.Size(328, 80);
			this.groupBox3.TabIndex = 2;
			this.groupBox3.TabStop = false;
			this.groupBox3.Text = "Margins (millimeters)";
			this.groupBox3.Enter += new System.EventHandler(this.groupBox3_Enter);
			// 
			// textMLeft
			// 
			this.textMLeft.BackColor = System.Drawing.SystemColors.Window;
			this.textMLeft.Location = new System.Drawing.Point(56, 20);
			this.textMLeft.Name = "textMLeft";
			this.textMLeft.Size = new System.Drawing.Size(40, 20);
			this.textMLeft.TabIndex = 1;
			this.textMLeft.Text = "";
			this.textMLeft.TextChanged += new System.EventHandler(this.textMLeft_TextChanged);
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.BackColor = System.Drawing.SystemColors.Control;
			this.label3.Location = new System.Drawing.Point(16, 24);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(29, 16);
			this.label3.TabIndex = 0;
			this.label3.Text = "Left :";
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.BackColor = System.Drawing.SystemColors.Control;
			this.label4.Location = new System.Drawing.Point(16, 52);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(30, 16);
			this.label4.TabIndex = 0;
			this.label4.Text = "Top :";
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.BackColor = System.Drawing.SystemColors.Control;
			this.label5.Location = new System.Drawing.Point(208, 52);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(46, 16);
			this.label5.TabIndex = 0;
			this.label5.Text = "Bottom :";
			// 
			// label6
			// 
			this.label6.AutoSize = true;
			this.label6.BackColor = System.Drawing.SystemColors.Control;
			this.label6.Location = new System.Drawing.Point(208, 24);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(37, 16);
			this.label6.TabIndex = 0;
			this.label6.Text = "Right :";
			// 
			// textMTop
			// 
			this.textMTop.BackColor = System.Drawing.SystemColors.Window;
			this.textMTop.Location = new System.Drawing.Point(56, 48);
			this.textMTop.Name = "textMTop";
			this.textMTop.Size = new System.Drawing.Size(40, 20);
			this.textMTop.TabIndex = 1;
			this.textMTop.Text = "";
			this.textMTop.TextChanged += new System.EventHandler(this.textMTop_TextChanged);
			// 
			// textMRight
			// 
			this.textMRight.BackColor = System.Drawing.SystemColors.Window;
			this.textMRight.Location = new System.Drawing.Point(264, 20);
			this.textMRight.Name = "textMRight";
			this.textMRight.Size = new System.Drawing.Size(40, 20);
			this.textMRight.TabIndex = 1;
			this.textMRight.Text = "";
			this.textMRight.TextChanged += new System.EventHandler(this.textMRight_TextChanged);
			// 
			// textMBottom
			// 
			this.textMBottom.BackColor = System.Drawing.SystemColors.Window;
			this.textMBottom.Location = new System.Drawing.Point(264, 48);
			this.textMBottom.Name = "textMBottom";
			this.textMBottom.Size = new System.Drawing.Size(40, 20);
			this.textMBottom.TabIndex = 1;
			this.textMBottom.Text = "";
			this.textMBottom.TextChanged += new System.EventHandler(this.textMBottom_TextChanged);
			// 
			// groupBox4
			// 
			this.groupBox4.BackColor = System.Drawing.SystemColors.Control;
			this.groupBox4.Controls.Add(this.panelPreview);
			this.groupBox4.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBox4.Location = new System.Drawing.Point(344, 8);
			this.groupBox4.Name = "groupBox4";
			this.groupBox4.Size = new System.Drawing.Size(226, 239);
			this.groupBox4.TabIndex = 3;
			this.groupBox4.TabStop = false;
			this.groupBox4.Text = "Preview";
			// 
			// panelPreview
			// 
			this.panelPreview.BackColor = System.Drawing.SystemColors.Control;
			this.panelPreview.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelPreview.Location = new System.Drawing.Point(3, 16);
			this.panelPreview.Name = "panelPreview";
			this.panelPreview.Size = new System.Drawing.Size(220, 220);
			this.panelPreview.TabIndex = 0;
			this.panelPreview.Paint += new System.Windows.Forms.PaintEventHandler(this.panelPreview_Paint);
			// 
			// checkFit
			// 
			this.checkFit.BackColor = System.Drawing.SystemColors.Control;
			this.checkFit.Location = new System.Drawing.Point(16, 24);
			this.checkFit.Name = "checkFit";
			this.checkFit.Size = new System.Drawing.Size(96, 16);
			this.checkFit.TabIndex = 4;
			this.checkFit.Text = "Fit on page";
			this.checkFit.CheckedChanged += new System.EventHandler(this.checkFit_CheckedChanged);
			// 
			// checkHCenter
			// 
			this.checkHCenter.BackColor = System.Drawing.SystemColors.Control;
			this.checkHCenter.Location = new System.Drawing.Point(16, 48);
			this.checkHCenter.Name = "checkHCenter";
			this.checkHCenter.Size = new System.Drawing.Size(120, 16);
			this.checkHCenter.TabIndex = 5;
			this.checkHCenter.Text = "Center Horizontally";
			this.checkHCenter.CheckedChanged += new System.EventHandler(this.checkHCenter_CheckedChanged);
			// 
			// checkVCenter
			// 
			this.checkVCenter.BackColor = System.Drawing.SystemColors.Control;
			this.checkVCenter.Location = new System.Drawing.Point(16, 72);
			this.checkVCenter.Name = "checkVCenter";
			this.checkVCenter.Size = new System.Drawing.Size(112, 16);
			this.checkVCenter.TabIndex = 6;
			this.checkVCenter.Text = "Center Vertically";
			this.checkVCenter.CheckedChanged += new System.EventHandler(this.checkVCenter_CheckedChanged);
			// 
			// btOK
			// 
			this.btOK.BackColor = System.Drawing.SystemColors.Control;
			this.btOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btOK.Location = new System.Drawing.Point(344, 264);
			this.btOK.Name = "btOK";
			this.btOK.Size = new System.Drawing.Size(88, 24);
			this.btOK.TabIndex = 7;
			this.btOK.Text = "Ok";
			this.btOK.Click += new System.EventHandler(this.btOK_Click);
			// 
			// btCancel
			// 
			this.btCancel.BackColor = System.Drawing.SystemColors.Control;
			this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btCancel.Location = new System.Drawing.Point(482, 264);
			this.btCancel.Name = "btCancel";
			this.btCancel.Size = new System.Drawing.Size(88, 24);
			this.btCancel.TabIndex = 8;
			this.btCancel.Text = "Cancel";
			this.btCancel.Click += new System.EventHandler(this.btCancel_Click);
			// 
			// groupBox5
			// 
			this.groupBox5.BackColor = System.Drawing.SystemColors.Control;
			this.groupBox5.Controls.Add(this.checkHCenter);
			this.groupBox5.Controls.Add(this.checkVCenter);
			this.groupBox5.Controls.Add(this.checkFit);
			this.groupBox5.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBox5.Location = new System.Drawing.Point(160, 104);
			this.groupBox5.Name = "groupBox5";
			this.groupBox5.Size = new System.Drawing.Size(176, 96);
			this.groupBox5.TabIndex = 9;
			this.groupBox5.TabStop = false;
			this.groupBox5.Text = "Position";
			// 
			// PageSetupDlg
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(576, 299);
			this.Controls.Add(this.groupBox5);
			this.Controls.Add(this.btCancel);
			this.Controls.Add(this.btOK);
			this.Controls.Add(this.groupBox4);
			this.Controls.Add(this.groupBox3);
			this.Controls.Add(this.groupBox2);
			this.Controls.Add(this.groupBox1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "PageSetupDlg";
			this.ShowInTaskbar = false;
			this.Text = "Page Setup";
			this.Load += new System.EventHandler(this.PageSetupDlg_Load);
			this.groupBox1.ResumeLayout(false);
			this.groupBox2.ResumeLayout(false);
			this.groupBox3.ResumeLayout(false);
			this.groupBox4.ResumeLayout(false);
			this.groupBox5.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// ps and pgs must be assigned first: setting SelectedIndex, Checked and Text below fires
		/// handlers that write into pgs. SaveSettings runs last, so the snapshot already includes
		/// those handler side effects.
		/// </summary>
		private void PageSetupDlg_Load(object sender, System.EventArgs e)
		{
			ps = ((MainForm)base.Owner).ThePrintDocument.PrinterSettings; 
			pgs = ((MainForm)base.Owner).ThePrintDocument.DefaultPageSettings; 

			this.cbPaperSizes.DisplayMember = "PaperName";
			int idx;
			foreach (PaperSize sz in ps.PaperSizes) {
				idx = this.cbPaperSizes.Items.Add(sz);
				// Sizes are matched by Kind, so when several entries share a Kind the last one
				// wins. If none match, nothing is selected and pgs keeps its size.
				if (this.pgs.PaperSize.Kind == sz.Kind) {	
					this.cbPaperSizes.SelectedIndex = idx;
				}
			}
			this.cbPaperSources.DisplayMember = "SourceName";
			int idx2;
			foreach (PaperSource source in ps.PaperSources) {
				idx2 = this.cbPaperSources.Items.Add(source);
				if (this.pgs.PaperSource.Kind == source.Kind) {	
					this.cbPaperSources.SelectedIndex = idx2;
				}
			}

			radioBtOrientation1.Checked = !pgs.Landscape;
			radioBtOrientation2.Checked = pgs.Landscape;
			// Margins are in hundredths of an inch, and 0.254 mm is one hundredth, so 100 shows as
			// 25.4.
			this.textMLeft.Text = (pgs.Margins.Left * 0.254).ToString();
			this.textMRight.Text = (pgs.Margins.Right * 0.254).ToString();
			this.textMTop.Text = (pgs.Margins.Top * 0.254).ToString();
			this.textMBottom.Text = (pgs.Margins.Bottom * 0.254).ToString();
			this.checkFit.Checked = ((MainForm)base.Owner).bFit2Page;
			this.checkHCenter.Checked = ((MainForm)base.Owner).bCenterHorizontally;
			this.checkVCenter.Checked = ((MainForm)base.Owner).bCenterVertically;

			SaveSettings();
		}

		private void panelPreview_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			Graphics g = Graphics.FromHwnd(this.panelPreview.Handle);
			Margins m = pgs.Margins;
			Pen pen = new Pen(Brushes.LightGray, (float)0.1);
			pen.DashStyle = DashStyle.Dot;

			// w holds the page height and h the width. Bounds reflects Landscape, so toggling
			// orientation swaps them. Example: 850x1100 on a 220-pixel panel gives zoom
			// 210/1100≈0.191, h=162, w=210, x=29, y=5.
			int w = pgs.Bounds.Height;
			int h = pgs.Bounds.Width;
			int pw = panelPreview.Width - 10;
			double dblZoom = ((double)pw) / ((w >= h) ? w : h);
			w = (int)(w * dblZoom);
			h = (int)(h * dblZoom);
			int x = (panelPreview.Width - h) / 2;
			int y = (panelPreview.Height - w) / 2;

			// The dark rectangle offset by 4 pixels is drawn before the white page so it shows as
			// a shadow.
			g.FillRectangle(Brushes.DarkGray, x + 4, y + 4, h, w);
			g.FillRectangle(Brushes.White, x, y, h, w);
			// A dotted box marks the area inside the margins at the same zoom.
			g.DrawRectangle(pen, (float)(x + m.Left * dblZoom), (float)(y + m.Top * dblZoom), (float)(h - (m.Left + m.Right) * dblZoom), (float)(w - (m.Top + m.Bottom) * dblZoom));

			IImage theActiveForm = (ChildForm)((MainForm)base.Owner).ActiveMdiChild;			
			// Fit mode stretches the whole bitmap into the margin box without keeping its aspect
			// ratio; the -1 keeps it inside the dotted line.
			if (checkFit.Checked) {
				g.DrawImage(theActiveForm.Bitmap, (float)(x + m.Left * dblZoom), (float)(y + m.Top * dblZoom), (float)(h - (m.Left + m.Right) * dblZoom)-1, (float)(w - (m.Top + m.Bottom) * dblZoom)-1);
				return;
			}

			
			// retain the image's dpi setting
			int nWidth = (int)((float)theActiveForm.Bitmap.Width / theActiveForm.Bitmap.HorizontalResolution  * 100);
			int nHeight = (int)((float)theActiveForm.Bitmap.Height / theActiveForm.Bitmap.VerticalResolution  * 100);

			// nWidth and nHeight are the image size in hundredths of an inch, the unit of Bounds
			// and Margins. For example, 300 px at 150 dpi gives 200.
			RectangleF rcSrc = new RectangleF(0,0,0,0);
			RectangleF rcDst = new RectangleF(0,0,0,0);
			// define the source rect & dest rect here...
			rcSrc.Width = theActiveForm.Bitmap.Width;
			rcSrc.Height = theActiveForm.Bitmap.Height;
			rcDst.X = (float)(x + m.Left * dblZoom);
			rcDst.Y = (float)(y + m.Top * dblZoom);
			// A too-wide image fills the margin width and its source is cropped to the pixels that
			// fit: 650 hundredths at 150 dpi keeps 975 px. Otherwise it keeps its natural width
			// and may be centred in the leftover space.
			if (nWidth > (pgs.Bounds.Width - (m.Left + m.Right))) {
				rcDst.Width = (float)((h - (m.Left + m.Right) * dblZoom));
				rcSrc.Width = (float)((pgs.Bounds.Width - (m.Left + m.Right)) / 100.0 * theActiveForm.Bitmap.HorizontalResolution);
			} else {
				rcDst.Width = (float)(nWidth * dblZoom);
				if (checkHCenter.Checked) 
					rcDst.X += (((int)(h - (m.Left + m.Right) * dblZoom) - rcDst.Width) / 2.0f);
			}
			// Same rule vertically, with Center Vertically applied only when the image is shorter
			// than the printable height.
			if (nHeight > (pgs.Bounds.Height - (m.Top + m.Bottom))) {
				rcDst.Height = ((float)(w - (m.Top + m.Bottom) * dblZoom));
				rcSrc.Height = (float)((pgs.Bounds.Height - (m.Top + m.Bottom)) / 100.0 * theActiveForm.Bitmap.VerticalResolution);
			} else {
				rcDst.Height = (float)(nHeight * dblZoom);
				if (checkVCenter.Checked) 
					rcDst.Y += (((float)(w - (m.Top + m.Bottom) * dblZoom) - rcDst.Height) / 2.0f);
			}
			GraphicsUnit enUnit = GraphicsUnit.Pixel;
			// A DrawImage failure is shown with both rectangles instead of leaving the paint
			// handler.
			try {				
				g.DrawImage(theActiveForm.Bitmap, rcDst, rcSrc, enUnit);
			}
			catch(Exception ex) {
				string s = ex.Message + "\n";
				s += "rcSrc : " + rcSrc.ToString() + "\n";
				s += "rcDst : " + rcDst.ToString();
				MessageBox.Show(s);
			}
		}

		/// <summary>
		/// Each radio handler writes a fixed value whether its button became checked or unchecked.
		/// </summary>
		private void radioBtOrientation1_CheckedChanged(object sender, System.EventArgs e)
		{
			pgs.Landscape = false;
			panelPreview.Invalidate();
		}

		private void radioBtOrientation2_CheckedChanged(object sender, System.EventArgs e)
		{
			pgs.Landscape = true;
			panelPreview.Invalidate();
		}

		/// <summary>
		/// Millimetres convert back to hundredths and are truncated: "10" gives 39.37, stored as
		/// 39. Text that won't parse, including an empty box, is replaced with the current margin.
		/// That replacement raises TextChanged again with a valid value. The preview redraws only
		/// when the stored integer changes.
		/// </summary>
		private void textMLeft_TextChanged(object sender, System.EventArgs e)
		{
			try {
				int nOldLeft = pgs.Margins.Left;
				pgs.Margins.Left = (int)(double.Parse(this.textMLeft.Text) / 0.254);
				if (nOldLeft != pgs.Margins.Left) panelPreview.Invalidate();
			}
			catch {
				this.textMLeft.Text = (pgs.Margins.Left * 0.254).ToString();
			}
		}

		/// <summary>
		/// Same parse, truncation and rewrite-on-failure rule as the left margin, for Top.
		/// </summary>
		private void textMTop_TextChanged(object sender, System.EventArgs e)
		{
			try {
				int nOldLeft = pgs.Margins.Top;
				pgs.Margins.Top = (int)(double.Parse(this.textMTop.Text) / 0.254);
				if (nOldLeft != pgs.Margins.Top) panelPreview.Invalidate();
			}
			catch {
				this.textMTop.Text = (pgs.Margins.Top * 0.254).ToString();
			}
		}

		private void textMRight_TextChanged(object sender, System.EventArgs e)
		{
			try {
				int nOldLeft = pgs.Margins.Right;
				pgs.Margins.Right = (int)(double.Parse(this.textMRight.Text) / 0.254);
				if (nOldLeft != pgs.Margins.Right) panelPreview.Invalidate();
			}
			catch {
				this.textMRight.Text = (pgs.Margins.Right * 0.254).ToString();
			}
		}

		private void textMBottom_TextChanged(object sender, System.EventArgs e)
		{
			try {
				int nOldLeft = pgs.Margins.Bottom;
				pgs.Margins.Bottom = (int)(double.Parse(this.textMBottom.Text) / 0.254);
				if (nOldLeft != pgs.Margins.Bottom) panelPreview.Invalidate();
			}
			catch {
				this.textMBottom.Text = (pgs.Margins.Bottom * 0.254).ToString();
			}
		}

		/// <summary>
		/// The selected PaperSource item itself is stored in pgs, replacing the previous object.
		/// </summary>
		private void cbPaperSources_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			pgs.PaperSource = (PaperSource)this.cbPaperSources.SelectedItem;
			panelPreview.Invalidate();
		}

		private void cbPaperSizes_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			pgs.PaperSize = (PaperSize)this.cbPaperSizes.SelectedItem;
			panelPreview.Invalidate();
		}

		/// <summary>
		/// The owner's flags are written directly, so they change before OK and are undone only by
		/// RestoreSettings.
		/// </summary>
		private void checkFit_CheckedChanged(object sender, System.EventArgs e)
		{
			((MainForm)base.Owner).bFit2Page = checkFit.Checked;
			panelPreview.Invalidate();
		}

		private void checkHCenter_CheckedChanged(object sender, System.EventArgs e)
		{
			((MainForm)base.Owner).bCenterHorizontally = checkHCenter.Checked;
			panelPreview.Invalidate();
		}

		private void checkVCenter_CheckedChanged(object sender, System.EventArgs e)
		{
			((MainForm)base.Owner).bCenterVertically = checkVCenter.Checked;
			panelPreview.Invalidate();		
		}

		private void groupBox3_Enter(object sender, System.EventArgs e)
		{
		
		}

		private void btCancel_Click(object sender, System.EventArgs e)
		{
			// DialogResult Cancel closes the dialog, and closing undoes the live edits.
		}

		protected override void OnClosing(CancelEventArgs e)
		{
			// base.OnClosing runs first so that Closing subscribers can set e.Cancel before the
			// restore check.
			base.OnClosing(e);
			// Closing by any route other than OK puts back the snapshot taken at load.
			if (!e.Cancel && this.DialogResult != DialogResult.OK)
				RestoreSettings();
		}

		private void btOK_Click(object sender, System.EventArgs e)
		{
		
		}

		/// <summary>
		/// Margins is cloned because the text handlers change the pgs.Margins object in place.
		/// PaperSize and PaperSource are only ever replaced, so their references are enough.
		/// </summary>
		void SaveSettings()
		{
			oldLandscape = pgs.Landscape;
			oldFit2Page = ((MainForm)base.Owner).bFit2Page;
			oldCenterHorizontally = ((MainForm)base.Owner).bCenterHorizontally;
			oldCenterVertically = ((MainForm)base.Owner).bCenterVertically;
			oldMargins = (Margins)pgs.Margins.Clone();
			oldPaperSize = pgs.PaperSize;
			oldPaperSource = pgs.PaperSource;
		}

		/// <summary>
		/// Puts back the saved values but not the controls, which is enough because it runs only
		/// while the dialog is closing.
		/// </summary>
		void RestoreSettings()
		{
			pgs.Landscape = oldLandscape;
			((MainForm)base.Owner).bFit2Page = oldFit2Page;
			((MainForm)base.Owner).bCenterHorizontally = oldCenterHorizontally;
			((MainForm)base.Owner).bCenterVertically = oldCenterVertically;
			pgs.Margins = oldMargins;
			pgs.PaperSize = oldPaperSize;
			pgs.PaperSource = oldPaperSource;
		}

	}
}
