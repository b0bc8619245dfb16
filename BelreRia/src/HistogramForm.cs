using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace BelreRia
{
	/// <summary>
	/// Summary description for HistogramForm.
	/// UI portion of histogram
	/// </summary>
    public class HistogramForm : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Button btnOK;
        private Histogram histogram;
        private int[] arHistogram;
        private PrilaRen.HistogramCtl histogramCtl;
        private System.Windows.Forms.Label lbLevel;
        private System.Windows.Forms.Label lbPercentage;
        private System.Windows.Forms.Label lbMean;
        private System.Windows.Forms.Label lbStdDev;
        private System.Windows.Forms.Label lbCount;
        private System.Windows.Forms.Label lbMedian;
        private System.Windows.Forms.Label lbStdDevVal;
        private System.Windows.Forms.Label lbPercentageVal;
        private System.Windows.Forms.Label lbCountVal;
        private System.Windows.Forms.Label lbMeanVal;
        private System.Windows.Forms.Label lbMedianVal;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label lbLevelVal;
        private int nMean = 0;
        private int nMedian = 0;
        private long lAllPixels = 0;
        private double dStdDeviation;
        private double dCV;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label lbGray;
        private System.Windows.Forms.Label lbG;
        private System.Windows.Forms.Label lbR;
        private System.Windows.Forms.RadioButton rbRed;
        private System.Windows.Forms.RadioButton rbGreen;
        private System.Windows.Forms.RadioButton rbBlue;
        private System.Windows.Forms.RadioButton rbGray;
        private System.Windows.Forms.Label lbB;
        private System.Windows.Forms.Label lbCV;
        private System.Windows.Forms.Label lbCVVal;
        private System.Windows.Forms.Label lbPixels;
        private System.Windows.Forms.Label lbPixelsVal;

        private System.ComponentModel.Container components = null;

        public HistogramForm()
        {
            // InitializeComponent checks rbGray before its handler is attached, so no channel
            // handler runs while histogram is still null.
            InitializeComponent();

            // The designer sets EnableSelection to false, so this must come after
            // InitializeComponent.
            histogramCtl.EnableSelection = true;
        }


        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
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
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(HistogramForm));
            this.btnOK = new System.Windows.Forms.Button();
            this.histogramCtl = new PrilaRen.HistogramCtl();
            this.lbLevel = new System.Windows.Forms.Label();
            this.lbPercentage = new System.Windows.Forms.Label();
            this.lbMean = new System.Windows.Forms.Label();
            this.lbStdDev = new System.Windows.Forms.Label();
            this.lbCount = new System.Windows.Forms.Label();
            this.lbMedian = new System.Windows.Forms.Label();
            this.lbCV = new System.Windows.Forms.Label();
            this.lbStdDevVal = new System.Windows.Forms.Label();
            this.lbPercentageVal = new System.Windows.Forms.Label();
            this.lbCountVal = new System.Windows.Forms.Label();
            this.lbMeanVal = new System.Windows.Forms.Label();
            this.lbLevelVal = new System.Windows.Forms.Label();
            this.lbCVVal = new System.Windows.Forms.Label();
            this.lbMedianVal = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.lbGray = new System.Windows.Forms.Label();
            this.lbG = new System.Windows.Forms.Label();
            this.lbR = new System.Windows.Forms.Label();
            this.rbRed = new System.Windows.Forms.RadioButton();
            this.rbGreen = new System.Windows.Forms.RadioButton();
            this.rbBlue = new System.Windows.Forms.RadioButton();
            this.rbGray = new System.Windows.Forms.RadioButton();
            this.lbB = new System.Windows.Forms.Label();
            this.lbPixels = new System.Windows.Forms.Label();
            this.lbPixelsVal = new System.Windows.Forms.Label();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnOK
            // 
            this.btnOK.BackColor = System.Drawing.Color.LightSteelBlue;
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnOK.Location = new System.Drawing.Point(344, 176);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(71, 21);
            this.btnOK.TabIndex = 6;
            this.btnOK.Text = "OK";
            // 
            // histogramCtl
            // 
            this.histogramCtl.BackColor = System.Drawing.SystemColors.Control;
            this.histogramCtl.BarColor = System.Drawing.Color.White;
            this.histogramCtl.BarHeight = 21;
            this.histogramCtl.BoundMarkerColor = System.Drawing.Color.Yellow;
            this.histogramCtl.Cursor = System.Windows.Forms.Cursors.Default;
            this.histogramCtl.EnableSelection = false;
            this.histogramCtl.HistogramColor = System.Drawing.Color.Black;
            this.histogramCtl.LeftBoundPos = 0;
            this.histogramCtl.Location = new System.Drawing.Point(8, 8);
            this.histogramCtl.Name = "histogramCtl";
            this.histogramCtl.RightBoundPos = 255;
            this.histogramCtl.SelectedLevel = -1;
            this.histogramCtl.ShowBorder = true;
            this.histogramCtl.ShowBoundMarkers = false;
            this.histogramCtl.ShowGradientBar = true;
            this.histogramCtl.ShowSelectedLevel = false;
            this.histogramCtl.Size = new System.Drawing.Size(258, 140);
            this.histogramCtl.TabIndex = 9;
            this.histogramCtl.MouseMove += new System.Windows.Forms.MouseEventHandler(this.histogramCtl_MouseMove);
            this.histogramCtl.MouseLeave += new System.EventHandler(this.histogramCtl_MouseLeave);
            // 
            // lbLevel
            // 
            this.lbLevel.BackColor = System.Drawing.SystemColors.ControlLight;
            this.lbLevel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.lbLevel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
            this.lbLevel.Location = new System.Drawing.Point(278, 14);
            this.lbLevel.Name = "lbLevel";
            this.lbLevel.Size = new System.Drawing.Size(64, 15);
            this.lbLevel.TabIndex = 10;
            this.lbLevel.Text = "Level(s):";
            // 
            // lbPercentage
            // 
            this.lbPercentage.BackColor = System.Drawing.SystemColors.ControlLight;
            this.lbPercentage.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.lbPercentage.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
            this.lbPercentage.Location = new System.Drawing.Point(278, 46);
            this.lbPercentage.Name = "lbPercentage";
            this.lbPercentage.Size = new System.Drawing.Size(64, 15);
            this.lbPercentage.TabIndex = 10;
            this.lbPercentage.Text = "Percentage:";
            // 
            // lbMean
            // 
            this.lbMean.BackColor = System.Drawing.SystemColors.ControlLight;
            this.lbMean.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.lbMean.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
            this.lbMean.Location = new System.Drawing.Point(278, 62);
            this.lbMean.Name = "lbMean";
            this.lbMean.Size = new System.Drawing.Size(64, 15);
            this.lbMean.TabIndex = 10;
            this.lbMean.Text = "Mean:";
            // 
            // lbStdDev
            // 
            this.lbStdDev.BackColor = System.Drawing.SystemColors.ControlLight;
            this.lbStdDev.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.lbStdDev.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
            this.lbStdDev.Location = new System.Drawing.Point(278, 78);
            this.lbStdDev.Name = "lbStdDev";
            this.lbStdDev.Size = new System.Drawing.Size(64, 15);
            this.lbStdDev.TabIndex = 10;
            this.lbStdDev.Text = "Std Dev:";
            // 
            // lbCount
            // 
            this.lbCount.BackColor = System.Drawing.SystemColors.ControlLight;
            this.lbCount.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.lbCount.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
            this.lbCount.Location = new System.Drawing.Point(278, 30);
            this.lbCount.Name = "lbCount";
            this.lbCount.Size = new System.Drawing.Size(64, 15);
            this.lbCount.TabIndex = 10;
            this.lbCount.Text = "Count:";
            // 
            // lbMedian
            // 
            this.lbMedian.BackColor = System.Drawing.SystemColors.ControlLight;
            this.lbMedian.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.lbMedian.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
            this.lbMedian.Location = new System.Drawing.Point(278, 94);
            this.lbMedian.Name = "lbMedian";
            this.lbMedian.Size = new System.Drawing.Size(64, 15);
            this.lbMedian.TabIndex = 10;
            this.lbMedian.Text = "Median:";
            // 
            // lbCV
            // 
            this.lbCV.BackColor = System.Drawing.SystemColors.ControlLight;
            this.lbCV.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.lbCV.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
            this.lbCV.Location = new System.Drawing.Point(278, 110);
            this.lbCV.Name = "lbCV";
            this.lbCV.Size = new System.Drawing.Size(64, 15);
            this.lbCV.TabIndex = 10;
            this.lbCV.Text = "CV:";
            // 
            // lbStdDevVal
            // 
            this.lbStdDevVal.BackColor = System.Drawing.SystemColors.ControlLight;
            this.lbStdDevVal.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.lbStdDevVal.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
            this.lbStdDevVal.Location = new System.Drawing.Point(343, 78);
            this.lbStdDevVal.Name = "lbStdDevVal";
            this.lbStdDevVal.Size = new System.Drawing.Size(64, 15);
            this.lbStdDevVal.TabIndex = 10;
            // 
            // lbPercentageVal
            // 
            this.lbPercentageVal.BackColor = System.Drawing.SystemColors.ControlLight;
            this.lbPercentageVal.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.lbPercentageVal.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
            this.lbPercentageVal.Location = new System.Drawing.Point(343, 46);
            this.lbPercentageVal.Name = "lbPercentageVal";
            this.lbPercentageVal.Size = new System.Drawing.Size(64, 15);
            this.lbPercentageVal.TabIndex = 10;
            // 
            // lbCountVal
            // 
            this.lbCountVal.BackColor = System.Drawing.SystemColors.ControlLight;
            this.lbCountVal.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.lbCountVal.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
            this.lbCountVal.Location = new System.Drawing.Point(343, 30);
            this.lbCountVal.Name = "lbCountVal";
            this.lbCountVal.Size = new System.Drawing.Size(64, 15);
            this.lbCountVal.TabIndex = 10;
            // 
            // lbMeanVal
            // 
            this.lbMeanVal.BackColor = System.Drawing.SystemColors.ControlLight;
            this.lbMeanVal.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.lbMeanVal.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
            this.lbMeanVal.Location = new System.Drawing.Point(343, 62);
            this.lbMeanVal.Name = "lbMeanVal";
            this.lbMeanVal.Size = new System.Drawing.Size(64, 15);
            this.lbMeanVal.TabIndex = 10;
            // 
            // lbLevelVal
            // 
            this.lbLevelVal.BackColor = System.Drawing.SystemColors.ControlLight;
            this.lbLevelVal.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.lbLevelVal.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
            this.lbLevelVal.Location = new System.Drawing.Point(343, 14);
            this.lbLevelVal.Name = "lbLevelVal";
            this.lbLevelVal.Size = new System.Drawing.Size(64, 15);
            this.lbLevelVal.TabIndex = 10;
            // 
            // lbCVVal
            // 
            this.lbCVVal.BackColor = System.Drawing.SystemColors.ControlLight;
            this.lbCVVal.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.lbCVVal.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
            this.lbCVVal.Location = new System.Drawing.Point(343, 110);
            this.lbCVVal.Name = "lbCVVal";
            this.lbCVVal.Size = new System.Drawing.Size(64, 15);
            this.lbCVVal.TabIndex = 10;
            // 
            // lbMedianVal
            // 
            this.lbMedianVal.BackColor = System.Drawing.SystemColors.ControlLight;
            this.lbMedianVal.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.lbMedianVal.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
            this.lbMedianVal.Location = new System.Drawing.Point(343, 94);
            this.lbMedianVal.Name = "lbMedianVal";
            this.lbMedianVal.Size = new System.Drawing.Size(64, 15);
            this.lbMedianVal.TabIndex = 10;
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.DarkGray;
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.Location = new System.Drawing.Point(272, 8);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(143, 140);
            this.panel1.TabIndex = 11;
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
            this.groupBox1.Location = new System.Drawing.Point(8, 156);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(198, 41);
            this.groupBox1.TabIndex = 48;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Color Channels";
            // 
            // lbGray
            // 
            this.lbGray.AutoSize = true;
            this.lbGray.BackColor = System.Drawing.SystemColors.Control;
            this.lbGray.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
            this.lbGray.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.lbGray.Location = new System.Drawing.Point(128, 18);
            this.lbGray.Name = "lbGray";
            this.lbGray.Size = new System.Drawing.Size(57, 16);
            this.lbGray.TabIndex = 3;
            this.lbGray.Text = "Grayscale";
            // 
            // lbG
            // 
            this.lbG.AutoSize = true;
            this.lbG.BackColor = System.Drawing.SystemColors.Control;
            this.lbG.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
            this.lbG.ForeColor = System.Drawing.Color.FromArgb(0, 192, 0);
            this.lbG.Location = new System.Drawing.Point(64, 18);
            this.lbG.Name = "lbG";
            this.lbG.Size = new System.Drawing.Size(13, 16);
            this.lbG.TabIndex = 2;
            this.lbG.Text = "G";
            // 
            // lbR
            // 
            this.lbR.AutoSize = true;
            this.lbR.BackColor = System.Drawing.SystemColors.Control;
            this.lbR.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
            this.lbR.ForeColor = System.Drawing.Color.FromArgb(192, 0, 0);
            this.lbR.Location = new System.Drawing.Point(31, 18);
            this.lbR.Name = "lbR";
            this.lbR.Size = new System.Drawing.Size(13, 16);
            this.lbR.TabIndex = 1;
            this.lbR.Text = "R";
            // 
            // rbRed
            // 
            this.rbRed.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rbRed.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
            this.rbRed.ForeColor = System.Drawing.Color.FromArgb(192, 0, 0);
            this.rbRed.Location = new System.Drawing.Point(16, 18);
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
            this.rbGreen.Location = new System.Drawing.Point(48, 18);
            this.rbGreen.Name = "rbGreen";
            this.rbGreen.Size = new System.Drawing.Size(16, 16);
            this.rbGreen.TabIndex = 0;
            this.rbGreen.CheckedChanged += new System.EventHandler(this.rbGreen_CheckedChanged);
            // 
            // rbBlue
            // 
            this.rbBlue.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rbBlue.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
            this.rbBlue.ForeColor = System.Drawing.Color.FromArgb(0, 0, 192);
            this.rbBlue.Location = new System.Drawing.Point(80, 18);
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
            this.rbGray.Location = new System.Drawing.Point(112, 18);
            this.rbGray.Name = "rbGray";
            this.rbGray.Size = new System.Drawing.Size(16, 16);
            this.rbGray.TabIndex = 0;
            this.rbGray.TabStop = true;
            this.rbGray.CheckedChanged += new System.EventHandler(this.rbGray_CheckedChanged);
            // 
            // lbB
            // 
            this.lbB.AutoSize = true;
            this.lbB.BackColor = System.Drawing.SystemColors.Control;
            this.lbB.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
            this.lbB.ForeColor = System.Drawing.Color.FromArgb(0, 0, 192);
            this.lbB.Location = new System.Drawing.Point(96, 18);
            this.lbB.Name = "lbB";
            this.lbB.Size = new System.Drawing.Size(12, 16);
            this.lbB.TabIndex = 2;
            this.lbB.Text = "B";
            // 
            // lbPixels
            // 
            this.lbPixels.BackColor = System.Drawing.SystemColors.ControlLight;
            this.lbPixels.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.lbPixels.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
            this.lbPixels.Location = new System.Drawing.Point(278, 126);
            this.lbPixels.Name = "lbPixels";
            this.lbPixels.Size = new System.Drawing.Size(64, 15);
            this.lbPixels.TabIndex = 10;
            this.lbPixels.Text = "Pixels:";
            // 
            // lbPixelsVal
            // 
            this.lbPixelsVal.BackColor = System.Drawing.SystemColors.ControlLight;
            this.lbPixelsVal.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.lbPixelsVal.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
            this.lbPixelsVal.Location = new System.Drawing.Point(343, 126);
            this.lbPixelsVal.Name = "lbPixelsVal";
            this.lbPixelsVal.Size = new System.Drawing.Size(64, 15);
            this.lbPixelsVal.TabIndex = 49;
            // 
            // HistogramForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(423, 205);
            this.Controls.Add(this.lbPixelsVal);
            this.Controls.Add(this.lbPixels);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.lbLevel);
            this.Controls.Add(this.histogramCtl);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.lbPercentage);
            this.Controls.Add(this.lbMean);
            this.Controls.Add(this.lbStdDev);
            this.Controls.Add(this.lbCount);
            this.Controls.Add(this.lbMedian);
            this.Controls.Add(this.lbCV);
            this.Controls.Add(this.lbStdDevVal);
            this.Controls.Add(this.lbPercentageVal);
            this.Controls.Add(this.lbCountVal);
            this.Controls.Add(this.lbMeanVal);
            this.Controls.Add(this.lbLevelVal);
            this.Controls.Add(this.lbCVVal);
            this.Controls.Add(this.lbMedianVal);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "HistogramForm";
            this.Text = "Histogram";
            this.Load += new System.EventHandler(this.HistogramForm_Load);
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        #region Event functions
        /// <summary>
        /// Channel handlers read histogram, so HistogramData must be set before the user can change
        /// channels.
        /// </summary>
        private void rbRed_CheckedChanged(object sender, System.EventArgs e)
        {
            arHistogram = histogram.arHistoRed;
            histogramCtl.Histogram      = histogram.arHistoRed;
            histogramCtl.BarColor       = Color.Red;
            histogramCtl.HistogramColor = Color.FromArgb(255,185,0,0);

            PrepareHistogramInfo();

            RefreshData();
        }

        private void rbGreen_CheckedChanged(object sender, System.EventArgs e)
        {
            arHistogram = histogram.arHistoGreen;
            histogramCtl.Histogram      = histogram.arHistoGreen;
            histogramCtl.BarColor       = Color.LightGreen;
            histogramCtl.HistogramColor = Color.FromArgb(255,0,160,0);

            PrepareHistogramInfo();

            RefreshData();
        }

        private void rbBlue_CheckedChanged(object sender, System.EventArgs e)
        {
            arHistogram = histogram.arHistoBlue;
            histogramCtl.Histogram      = histogram.arHistoBlue;
            histogramCtl.BarColor       = Color.Blue;
            histogramCtl.HistogramColor = Color.FromArgb(255,0,0,185);

            PrepareHistogramInfo();

            RefreshData();
        }

        private void rbGray_CheckedChanged(object sender, System.EventArgs e)
        {
            arHistogram = histogram.arHistoGray;
            histogramCtl.Histogram      = histogram.arHistoGray;
            histogramCtl.BarColor       = Color.White;
            histogramCtl.HistogramColor = Color.Black;

            PrepareHistogramInfo();

            RefreshData();
        }

        /// <summary>
        /// rbGray is already checked here, so this assignment raises no CheckedChanged.
        /// </summary>
        private void HistogramForm_Load(object sender, System.EventArgs e)
        {
            // set the default histogram color to the color of the gray radio button
            rbGray.Checked = true;

            histogramCtl.Width  = 258;
            // Matches the control's height to the statistics panel beside it.
            histogramCtl.Height = panel1.Height;
        }

        private void histogramCtl_MouseMove(object sender, MouseEventArgs e)
        {
            lbLevelVal.Text = histogramCtl.Level;
            lbCountVal.Text = histogramCtl.Count.ToString();
            lbPercentageVal.Text = histogramCtl.Percentage;
        }
        #endregion

        // Display data
        private void RefreshData()
        {
            lbMeanVal.Text = nMean.ToString();
            lbMedianVal.Text = nMedian.ToString();
            lbPixelsVal.Text = lAllPixels.ToString();

            // ToString can give more digits than this, so the text is cut to two decimals, or one
            // for values of 100 or more; a shorter text (NaN for a one-pixel picture) is shown
            // whole. The 0.005 added in PrepareHistogramInfo turns this cut into rounding.
            string strStdDeviation = dStdDeviation.ToString(), strCV = dCV.ToString();
            if ( dStdDeviation < 10.0 )
                lbStdDevVal.Text = strStdDeviation.Substring(0, Math.Min(4, strStdDeviation.Length));
            else
                lbStdDevVal.Text = strStdDeviation.Substring(0, Math.Min(5, strStdDeviation.Length));

            if (dCV < 10.0)
                lbCVVal.Text = strCV.Substring(0, Math.Min(4, strCV.Length));
            else
                lbCVVal.Text = strCV.Substring(0, Math.Min(5, strCV.Length));
        }

        // Prepare Histogram Info
        private void PrepareHistogramInfo()
        {
            lAllPixels = 0;
            int i;

            // arHistogram must hold at least 256 counts.
            for (i = 0; i < 256; i++)
            {
                lAllPixels += arHistogram[i];
            }

            long lTemp = 0;
            long half = (long)lAllPixels / 2;

            // Stops once the running count reaches half the pixels. nMedian is the last level
            // added. For counts 3, 5, ... with 10 pixels, half is 5 and the median is 1. With zero
            // pixels the loop never runs and nMedian keeps its earlier value.
            for (i = 0; (i < 256 ) && (lTemp < half); i++)
            {
                nMedian = i;
                lTemp += arHistogram[i];
            }

            double sum1 = 0;
            dStdDeviation = 0;

            // Levels are counted from 1, so sum1 is the mean level plus one.
            for (i = 1; i <= 256; i++)
            {
                sum1 += (double) arHistogram[i - 1]*i/lAllPixels;
                // Sample variance is sum(i*i*n)/(N-1) - N*mean*mean/(N-1). Shifting every level by
                // one does not change it.
                dStdDeviation += (double) (i*i)*arHistogram[i - 1]/(lAllPixels - 1);
            }

            // Takes away the +1 shift from the loop above.
            nMean = (int)sum1 - 1;
            dStdDeviation -= (double) ((lAllPixels*sum1)*sum1)/(lAllPixels - 1);
            dStdDeviation = System.Math.Sqrt(dStdDeviation);
            // CV is relative to the mean (sum1 - 1); a black picture has none and shows 0.
            dCV = (sum1 > 1) ? dStdDeviation/(sum1 - 1)*1E2 : 0;
            // For example, 3.456 + 0.005 = 3.461, which shows as "3.46".
            dStdDeviation += 0.005;
            dCV += 0.005;
        }

        private void histogramCtl_MouseLeave(object sender, System.EventArgs e)
        {
            lbLevelVal.Text = "";
            lbCountVal.Text = "";
            lbPercentageVal.Text = "";
        }

        // Public properties
        public Histogram HistogramData
        {
            set
            {
                histogram           = value;
                // Always shows the gray channel, whichever channel was shown before.
                histogramCtl.Histogram = histogram.arHistoGray;
                arHistogram         = histogram.arHistoGray;

                PrepareHistogramInfo();

                RefreshData();
            }
        }
    }
}
