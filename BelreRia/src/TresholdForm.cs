/*
 * Holds a private copy of a caller's bitmap and a second copy that serves as the preview, and
 * keeps one threshold pair and a channel index in step across the text boxes, the range bar and
 * the histogram control. A finished range change, a channel switch or panning a viewer goes
 * through colorRange_RangeChanged. That method rebuilds the preview from the original and hands it
 * to the caller-supplied m_Processor delegate along with the visible rectangle. Bitmap and
 * HistogramData need to be set before the form loads or a channel changes, because those paths
 * clone bmpOriginal and read the histogram arrays. After the dialog closes, LeftTreshold,
 * RightTreshold, ColorChannel and Preview expose the choice.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace BelreRia
{
	/// <summary>
	/// Dialog for choosing a threshold range on one color channel of an image.
	/// </summary>
	public class TresholdForm : System.Windows.Forms.Form, IPreviewForm
	{
		private Histogram histogram;
		private int[] arHistogram;
		private int nLeftTreshold = 0;
		private int nRightTreshold = 255;
		/// <summary>
		/// Channel index handed unchanged to m_Processor: 3 gray, 2 red, 1 green, 0 blue; 3 matches
		/// rbGray, which the designer checks before its handler is attached.
		/// </summary>
		private int nChannel = 3;
		private Bitmap bmpPreview = null;
		private Bitmap bmpOriginal = null;
		/// <summary>
		/// Gate for colorRange_RangeChanged: calls with a null sender process only if this was set
		/// true first, and each completed run clears it.
		/// </summary>
		private bool bRefresh;
		private System.Windows.Forms.Label labelZoom;
		private System.Windows.Forms.ComboBox comboBoxZoom;
		private PrilaRen.ImageViewer panelOriginal;
		private PrilaRen.ImageViewer panelPreview;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.CheckBox cbPreview;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnOK;
		private PrilaRen.HistogramCtl histogramCtl;
		public ImageProcessor m_Processor;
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
		private System.Windows.Forms.TextBox tbLeftBound;
		private System.Windows.Forms.TextBox tbRightBound;
		private Selection selection;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// A delegate called to process the preview image
		/// </summary>
		/// <param name="bmpPreview"></param>
		/// <param name="nTreshold1"></param>
		/// <param name="nTreshold2"></param>
		/// <param name="channel"></param>
		/// <param name="bRefresh"></param>
		/// <param name="selection"></param>
		public delegate void ImageProcessor(Bitmap bmpPreview, int nTreshold1, int nTreshold2, int channel, bool bRefresh, Selection selection);

		public TresholdForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Before every processor call its SelectionRect is overwritten with the area currently
			// shown in panelPreview.
			selection = new Selection(SelectionType.Rect);

			this.panelOriginal.RelatedObject = this.panelPreview;
			this.panelPreview.RelatedObject = this.panelOriginal;

            // Load repeats these values and also pushes them into the text boxes and the range
            // bar, so any value set through LeftTreshold or RightTreshold before showing is
            // replaced by 128 and 255.
            nLeftTreshold = 128;
            nRightTreshold = 255;

            this.histogramCtl.LeftBoundPos = this.nLeftTreshold;
            this.histogramCtl.RightBoundPos = this.nRightTreshold;

            this.histogramCtl.Width = 258;
            this.colorRangeBar.Width = 271;

			bRefresh = false;
		}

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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(TresholdForm));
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
            this.colorRangeBar = new PrilaRen.ColorRangeBar();
            this.tbLeftBound = new System.Windows.Forms.TextBox();
            this.tbRightBound = new System.Windows.Forms.TextBox();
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
            this.histogramCtl.Location = new System.Drawing.Point(17, 160);
            this.histogramCtl.Name = "histogramCtl";
            this.histogramCtl.RightBoundPos = 255;
            this.histogramCtl.SelectedLevel = -1;
            this.histogramCtl.ShowBorder = true;
            this.histogramCtl.ShowBoundMarkers = true;
            this.histogramCtl.ShowGradientBar = false;
            this.histogramCtl.ShowSelectedLevel = false;
            this.histogramCtl.Size = new System.Drawing.Size(258, 100);
            this.histogramCtl.TabIndex = 0;
            // 
            // labelZoom
            // 
            this.labelZoom.AutoSize = true;
            this.labelZoom.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(145)), ((System.Byte)(145)), ((System.Byte)(145)));
            this.labelZoom.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.labelZoom.Location = new System.Drawing.Point(273, 60);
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
            this.panelOriginal.Location = new System.Drawing.Point(7, 7);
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
            this.panelPreview.Location = new System.Drawing.Point(137, 7);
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
            this.panel1.Size = new System.Drawing.Size(364, 144);
            this.panel1.TabIndex = 41;
            // 
            // cbPreview
            // 
            this.cbPreview.BackColor = System.Drawing.SystemColors.Control;
            this.cbPreview.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbPreview.Location = new System.Drawing.Point(11, 303);
            this.cbPreview.Name = "cbPreview";
            this.cbPreview.Size = new System.Drawing.Size(80, 16);
            this.cbPreview.TabIndex = 46;
            this.cbPreview.Text = "Preview";
            this.cbPreview.CheckedChanged += new System.EventHandler(this.cbPreview_CheckedChanged);
            // 
            // btnCancel
            // 
            this.btnCancel.BackColor = System.Drawing.SystemColors.Control;
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnCancel.Location = new System.Drawing.Point(253, 295);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(56, 23);
            this.btnCancel.TabIndex = 44;
            this.btnCancel.Text = "Cancel";
            // 
            // btnOK
            // 
            this.btnOK.BackColor = System.Drawing.SystemColors.Control;
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnOK.Location = new System.Drawing.Point(317, 295);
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
            this.groupBox1.Location = new System.Drawing.Point(286, 157);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(88, 80);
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
            // colorRangeBar
            // 
            this.colorRangeBar.BackColor = System.Drawing.SystemColors.Control;
            this.colorRangeBar.Location = new System.Drawing.Point(10, 261);
            this.colorRangeBar.Name = "colorRangeBar";
            this.colorRangeBar.RangeLeftColor = System.Drawing.Color.Black;
            this.colorRangeBar.RangeMaximum = 255;
            this.colorRangeBar.RangeMinimum = 0;
            this.colorRangeBar.RangeRightColor = System.Drawing.Color.White;
            this.colorRangeBar.Size = new System.Drawing.Size(271, 24);
            this.colorRangeBar.TabIndex = 56;
            this.colorRangeBar.TotalMaximum = 255;
            this.colorRangeBar.TotalMinimum = 0;
            this.colorRangeBar.RangeChanging += new PrilaRen.ColorRangeBar.RangeChangingEventHandler(this.colorRangeBar_RangeChanging);
            this.colorRangeBar.RangeChanged += new PrilaRen.ColorRangeBar.RangeChangedEventHandler(this.colorRange_RangeChanged);
            // 
            // tbLeftBound
            // 
            this.tbLeftBound.BackColor = System.Drawing.SystemColors.Window;
            this.tbLeftBound.Location = new System.Drawing.Point(287, 253);
            this.tbLeftBound.Name = "tbLeftBound";
            this.tbLeftBound.Size = new System.Drawing.Size(32, 20);
            this.tbLeftBound.TabIndex = 55;
            this.tbLeftBound.Text = "0";
            this.tbLeftBound.TextChanged += new System.EventHandler(this.tbLeftBound_TextChanged);
            // 
            // tbRightBound
            // 
            this.tbRightBound.BackColor = System.Drawing.SystemColors.Window;
            this.tbRightBound.Location = new System.Drawing.Point(323, 253);
            this.tbRightBound.Name = "tbRightBound";
            this.tbRightBound.Size = new System.Drawing.Size(32, 20);
            this.tbRightBound.TabIndex = 54;
            this.tbRightBound.Text = "255";
            this.tbRightBound.TextChanged += new System.EventHandler(this.tbRightBound_TextChanged);
            // 
            // TresholdForm
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(382, 328);
            this.Controls.Add(this.colorRangeBar);
            this.Controls.Add(this.tbLeftBound);
            this.Controls.Add(this.tbRightBound);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.cbPreview);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.histogramCtl);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TresholdForm";
            this.Text = "Threshold";
            this.Load += new System.EventHandler(this.TresholdForm_Load);
            this.panel1.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion

		private void TresholdForm_Load(object sender, System.EventArgs e)
		{
			// Finds item index 4. Setting SelectedIndex raises comboBoxZoom_SelectedIndexChanged,
			// which applies 1:1 to both viewers.
			int nIndex = this.comboBoxZoom.FindString("1:1");
			this.comboBoxZoom.SelectedIndex = nIndex;

            nLeftTreshold = 128;
            nRightTreshold = 255;

            // Each assignment raises the TextChanged handler, which clamps the value and writes it
            // back to the range bar.
            this.tbLeftBound.Text = this.nLeftTreshold.ToString();
            this.tbRightBound.Text = this.nRightTreshold.ToString();

            this.histogramCtl.LeftBoundPos = this.nLeftTreshold;
            this.histogramCtl.RightBoundPos = this.nRightTreshold;
            this.colorRangeBar.RangeMinimum = nLeftTreshold;
            this.colorRangeBar.RangeMaximum = nRightTreshold;

            histogramCtl.Width = 258;
            colorRangeBar.Width = 271;

            // Histogram at X=17 puts the bar at X=10, its designer location, so the two scales
            // line up.
            this.colorRangeBar.Left = this.histogramCtl.Location.X - 7;

            // A null sender does not force processing, so the flag is raised here to render the
            // first preview.
            bRefresh = true;
            colorRange_RangeChanged(null, null);
		}

		private void comboBoxZoom_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			string sz = comboBoxZoom.Text;
			// "1:3" splits into "1" and "3", giving SetZoomRatio(1, 3); both viewers get the same
			// ratio and stay at one scale.
			string[] sItems = sz.Split(new Char[] { ':' });

			int nRatioX = Convert.ToInt32(sItems[0]);
			int nRatioY = Convert.ToInt32(sItems[1]);

			this.panelOriginal.SetZoomRatio(nRatioX, nRatioY);
			this.panelPreview.SetZoomRatio(nRatioX, nRatioY);
		}

		private void cbPreview_CheckedChanged(object sender, System.EventArgs e)
		{
			// Unchecking passes a non-null sender so the preview is rebuilt with Preview false.
			if (cbPreview.Checked == false)
			{
				colorRange_RangeChanged(sender, null);
				return;
			}

			// The old preview is released before a fresh clone of the original is processed with
			// Preview true.
			Image img = bmpPreview;
			bmpPreview = null;
			img.Dispose();
			System.GC.Collect();

			bmpPreview = (Bitmap)bmpOriginal.Clone();

			selection.SelectionRect = panelPreview.VisibleRectangle;
			if (m_Processor != null)
				m_Processor(bmpPreview, nLeftTreshold, nRightTreshold, nChannel, cbPreview.Checked, selection);
			panelPreview.Bitmap = bmpPreview;

			bRefresh = false;
		}

		private void levelValue_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			bRefresh = true;
		}
        

		/// <summary>
		/// A non-null sender comes from the range bar, the preview box or a viewer and always
		/// forces processing. Each run starts from a new clone of bmpOriginal, so a threshold is
		/// never applied on top of an earlier result.
		/// </summary>
		private void colorRange_RangeChanged(object sender, System.EventArgs e)
		{
			if (sender != null) 
				this.bRefresh = true;

			if (m_Processor != null && bRefresh == true)
			{
				// Field is cleared before disposal so it never refers to a disposed bitmap while
				// the new clone is made.
				Image img = bmpPreview;
				bmpPreview = null;
				img.Dispose();
				System.GC.Collect();

				bmpPreview = (Bitmap) bmpOriginal.Clone();

				selection.SelectionRect = panelPreview.VisibleRectangle;

				m_Processor(bmpPreview, nLeftTreshold, nRightTreshold, nChannel, cbPreview.Checked, selection);
				panelPreview.Bitmap = bmpPreview;

				bRefresh = false;
			}
		}

		/// <summary>
		/// Fires during a drag; it only mirrors the bounds into the state, text boxes and
		/// histogram, and processing waits for RangeChanged.
		/// </summary>
		private void colorRangeBar_RangeChanging(object sender, System.EventArgs e)
		{
			nLeftTreshold = colorRangeBar.RangeMinimum;
			nRightTreshold = colorRangeBar.RangeMaximum;

			this.tbLeftBound.Text = colorRangeBar.RangeMinimum.ToString();
			this.tbRightBound.Text = colorRangeBar.RangeMaximum.ToString();

			this.histogramCtl.LeftBoundPos = nLeftTreshold;
			this.histogramCtl.RightBoundPos = nRightTreshold;
		}

		private void tbLeftBound_TextChanged(object sender, System.EventArgs e)
		{
			// While the bar drives the text during a drag, edits are not fed back into the bar.
			if (colorRangeBar.ChangingMode == false)
			{
				int n = 0;
				try
				{
					n = Convert.ToInt32(tbLeftBound.Text);
					// "300" becomes 255 and "-5" becomes 0; text that fails to parse, empty
					// included, becomes 0.
					if (n > 255)
					{
						n = 255; 
					}

					if (n < 0)
					{
						n = 0; 
					}
				}
				catch (System.Exception)
				{
					n = 0;
				}

				colorRangeBar.RangeMinimum = n;
				// Shows the value the bar accepted. This handler updates state only and does not
				// rerun the processor.
				tbLeftBound.Text = colorRangeBar.RangeMinimum.ToString();

				nLeftTreshold = n;
				histogramCtl.LeftBoundPos = nLeftTreshold;
			}
		}

		private void tbRightBound_TextChanged(object sender, System.EventArgs e)
		{
			if (colorRangeBar.ChangingMode == false)
			{
				// Unparseable text falls back to 255, the top of the range, and the same clamping
				// to 0..255 applies.
				int n = 255;

				try
				{
					n = Convert.ToInt32(tbRightBound.Text);
					if (n > 255)
					{
						n = 255;
					}

					if (n < 0)
					{
						n = 0;
					}
				}
				catch (System.Exception)
				{
					n = 255;
				}

				colorRangeBar.RangeMaximum = n;
				tbRightBound.Text = colorRangeBar.RangeMaximum.ToString();

				nRightTreshold = n;
				histogramCtl.RightBoundPos = nRightTreshold;
			}
		}

		private void rbGray_CheckedChanged(object sender, System.EventArgs e)
		{
			nChannel = 3;
			// Each channel handler swaps in its histogram array and colours, then forces a
			// reprocess with the new channel index.
			histogramCtl.Histogram = histogram.arHistoGray;
			histogramCtl.BarColor = Color.White;
			colorRangeBar.RangeRightColor = Color.White;
			histogramCtl.HistogramColor = Color.Black;

			bRefresh = true;
			colorRange_RangeChanged(null, null);
		}

		private void rbRed_CheckedChanged(object sender, System.EventArgs e)
		{
			nChannel = 2;
			histogramCtl.Histogram = histogram.arHistoRed;
			histogramCtl.BarColor = Color.Red;
			colorRangeBar.RangeRightColor = Color.Red;
			histogramCtl.HistogramColor = Color.FromArgb(255, 185, 0, 0);

			bRefresh = true;
			colorRange_RangeChanged(null, null);
		}

		private void rbGreen_CheckedChanged(object sender, System.EventArgs e)
		{
			nChannel = 1;
			histogramCtl.Histogram = histogram.arHistoGreen;
			histogramCtl.BarColor = Color.LightGreen;
			colorRangeBar.RangeRightColor = Color.LightGreen;
			histogramCtl.HistogramColor = Color.FromArgb(255, 0, 160, 0);

			bRefresh = true;
			colorRange_RangeChanged(null, null);
		}

		private void rbBlue_CheckedChanged(object sender, System.EventArgs e)
		{
			nChannel = 0;
			histogramCtl.Histogram = histogram.arHistoBlue;
			histogramCtl.BarColor = Color.Blue;
			colorRangeBar.RangeRightColor = Color.Blue;
			histogramCtl.HistogramColor = Color.FromArgb(255, 0, 0, 185);

			bRefresh = true;
			colorRange_RangeChanged(null, null);
		}

		private void panelPreview_ImagePositionChanged(object sender, System.EventArgs e)
		{
			// The visible rectangle changed, so the preview is reprocessed, but only while Preview
			// is unchecked.
			if (cbPreview.Checked == false)
			{
				colorRange_RangeChanged(sender, null);
			}
		}

		private void panelOriginal_ImagePositionChanged(object sender, System.EventArgs e)
		{
			if (cbPreview.Checked == false)
			{			
				colorRange_RangeChanged(sender, null);
			}
		}

		/// <summary>
		/// Setter stores the value only; the text boxes, range bar and histogram are not updated.
		/// </summary>
		public int LeftTreshold
		{
			get
			{
				return nLeftTreshold;
			}

			set
			{
				nLeftTreshold = value;
			}
		}

		public int RightTreshold
		{
			get
			{
				return nRightTreshold;
			}

			set
			{
				nRightTreshold = value;
			}
		}

		/// <summary>
		/// Setter does not move the radio buttons or switch the displayed histogram.
		/// </summary>
		public int ColorChannel
		{
			get
			{
				return nChannel;
			}

			set
			{
				nChannel = value;
			}
		}
        

		/// <summary>
		/// Write-only; shows the gray histogram because rbGray is the initial channel.
		/// </summary>
		public Histogram HistogramData
		{
			set
			{
                this.histogram = value;
                this.histogramCtl.Histogram = histogram.arHistoGray;
				arHistogram = value.arHistoGray;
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
				// Stores a clone, so the processor never writes into the caller's bitmap; both
				// viewers show this original until a preview is produced.
				bmpOriginal = (Bitmap)bmp.Clone();

				panelOriginal.Bitmap = bmpOriginal;
				panelOriginal.DragBitmap = bmpOriginal;

				panelPreview.Bitmap = bmpOriginal;
				panelPreview.DragBitmap = bmpOriginal;

				bmpPreview = (Bitmap)bmpOriginal.Clone();
			}
		}
        

		/// <summary>
		/// Returns the latest processed copy; the next refresh disposes this object and replaces
		/// it.
		/// </summary>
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
	}
}
