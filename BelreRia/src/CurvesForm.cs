namespace BelreRia
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;

	/// <summary>
	/// Curves dialog: a tone curve drawn on the histogram of the chosen channel. The caller
	/// applies Levels to ColorChannel after OK.
	/// </summary>
	public class CurvesForm : System.Windows.Forms.Form
	{
		private Histogram histogram;
		/// <summary>
		/// 0 blue, 1 green, 2 red, 3 all channels, as ImageProc.HistogramCurves takes it.
		/// </summary>
		private int nChannel = 3;

		#region Control variables
		private PrilaRen.HistogramCurveCtl histogramCurveCtl;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.RadioButton rbGray;
		private System.Windows.Forms.RadioButton rbRed;
		private System.Windows.Forms.RadioButton rbGreen;
		private System.Windows.Forms.RadioButton rbBlue;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		private System.ComponentModel.Container components = null;
		#endregion

		public CurvesForm()
		{
			InitializeComponent();
		}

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

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.histogramCurveCtl = new PrilaRen.HistogramCurveCtl();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.rbGray = new System.Windows.Forms.RadioButton();
			this.rbRed = new System.Windows.Forms.RadioButton();
			this.rbGreen = new System.Windows.Forms.RadioButton();
			this.rbBlue = new System.Windows.Forms.RadioButton();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// histogramCurveCtl
			// 
			this.histogramCurveCtl.Location = new System.Drawing.Point(8, 8);
			this.histogramCurveCtl.Name = "histogramCurveCtl";
			this.histogramCurveCtl.TabIndex = 0;
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.rbGray);
			this.groupBox1.Controls.Add(this.rbRed);
			this.groupBox1.Controls.Add(this.rbGreen);
			this.groupBox1.Controls.Add(this.rbBlue);
			this.groupBox1.Location = new System.Drawing.Point(288, 8);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(90, 88);
			this.groupBox1.TabIndex = 1;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Color Channels";
			// 
			// rbGray
			// 
			this.rbGray.Checked = true;
			this.rbGray.Location = new System.Drawing.Point(10, 16);
			this.rbGray.Name = "rbGray";
			this.rbGray.Size = new System.Drawing.Size(70, 16);
			this.rbGray.TabIndex = 0;
			this.rbGray.TabStop = true;
			this.rbGray.Text = "RGB";
			this.rbGray.CheckedChanged += new System.EventHandler(this.rbChannel_CheckedChanged);
			// 
			// rbRed
			// 
			this.rbRed.Location = new System.Drawing.Point(10, 33);
			this.rbRed.Name = "rbRed";
			this.rbRed.Size = new System.Drawing.Size(70, 16);
			this.rbRed.TabIndex = 1;
			this.rbRed.Text = "Red";
			this.rbRed.CheckedChanged += new System.EventHandler(this.rbChannel_CheckedChanged);
			// 
			// rbGreen
			// 
			this.rbGreen.Location = new System.Drawing.Point(10, 50);
			this.rbGreen.Name = "rbGreen";
			this.rbGreen.Size = new System.Drawing.Size(70, 16);
			this.rbGreen.TabIndex = 2;
			this.rbGreen.Text = "Green";
			this.rbGreen.CheckedChanged += new System.EventHandler(this.rbChannel_CheckedChanged);
			// 
			// rbBlue
			// 
			this.rbBlue.Location = new System.Drawing.Point(10, 67);
			this.rbBlue.Name = "rbBlue";
			this.rbBlue.Size = new System.Drawing.Size(70, 16);
			this.rbBlue.TabIndex = 3;
			this.rbBlue.Text = "Blue";
			this.rbBlue.CheckedChanged += new System.EventHandler(this.rbChannel_CheckedChanged);
			// 
			// btnOK
			// 
			this.btnOK.BackColor = System.Drawing.Color.LightSteelBlue;
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnOK.Location = new System.Drawing.Point(322, 256);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(56, 23);
			this.btnOK.TabIndex = 3;
			this.btnOK.Text = "OK";
			// 
			// btnCancel
			// 
			this.btnCancel.BackColor = System.Drawing.Color.LightSteelBlue;
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnCancel.Location = new System.Drawing.Point(322, 226);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(56, 23);
			this.btnCancel.TabIndex = 2;
			this.btnCancel.Text = "Cancel";
			// 
			// CurvesForm
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(386, 288);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.histogramCurveCtl);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "CurvesForm";
			this.Text = "Curves";
			this.groupBox1.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// Shared by the four channel buttons; shows the histogram of the checked one.
		/// </summary>
		private void rbChannel_CheckedChanged(object sender, System.EventArgs e)
		{
			// CheckedChanged fires for the button losing its check and for the one gaining it;
			// only the newly checked one gets past here.
			if (!((RadioButton)sender).Checked)
				return;

			if (sender == rbRed)
			{
				nChannel = 2;
				histogramCurveCtl.BarColor = Color.Red;
				// histogram is null until HistogramData is set, so a channel switch before that
				// throws.
				histogramCurveCtl.Histogram = histogram.arHistoRed;
			}
			else if (sender == rbGreen)
			{
				nChannel = 1;
				histogramCurveCtl.BarColor = Color.LightGreen;
				histogramCurveCtl.Histogram = histogram.arHistoGreen;
			}
			else if (sender == rbBlue)
			{
				nChannel = 0;
				histogramCurveCtl.BarColor = Color.Blue;
				histogramCurveCtl.Histogram = histogram.arHistoBlue;
			}
			else
			{
				nChannel = 3;
				histogramCurveCtl.BarColor = Color.White;
				histogramCurveCtl.Histogram = histogram.arHistoGray;
			}
		}

		/// <summary>
		/// The curve as a 256-entry level table.
		/// </summary>
		public byte[] Levels
		{
			// Read from the control on each call, so it gives the curve as it stands at that
			// moment.
			get { return histogramCurveCtl.ResultLevels; }
		}

		/// <summary>
		/// The channel code last chosen, 3 unless a colour button was checked; meant to be read
		/// together with Levels.
		/// </summary>
		public int ColorChannel
		{
			get { return nChannel; }
		}

		/// <summary>
		/// Must be set before the dialog is shown; the gray histogram is shown first.
		/// </summary>
		public Histogram HistogramData
		{
			set
			{
				histogram = value;
				histogramCurveCtl.Histogram = histogram.arHistoGray;
			}
		}
	}
}
