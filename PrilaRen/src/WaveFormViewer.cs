/*
 * Draws multi-channel sample data as yellow polylines over a gray 10-pixel grid, with dark red
 * bands separating the channel strips in both the left info panel and the scrolling view panel.
 * Callers set ChannelsCount, which allocates the per-channel arrays and clears the ready flag,
 * then WaveData, then call InitViewer. InitViewer computes strip height, scroll width and each
 * channel's min and max, then stores the normalized points and baselines that painting reads.
 * Resizing reruns InitViewer, and waves are not drawn until it has completed.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace PrilaRen
{
    /// <summary>
    /// Contract for a zoom ratio given as a factor over a denominator.
    /// </summary>
    internal interface IZoomControl
    {
        void SetZoomRatio(int Factor, int Denominator);
        void GetZoomRatio(out int Factor, out int Denominator);
    }
	
    public partial class WaveFormViewer : System.Windows.Forms.UserControl
    {
        private int nChannelsCount = 0;
        private int nChannelHeight;
        /// <summary>
        /// Height in pixels of each separator band between channel strips.
        /// </summary>
        private int nChannelDistance = 10;
        /// <summary>
        /// Divides the sample count to get the scrollable width, so 1000 samples give a 500-pixel
        /// scroll area.
        /// </summary>
        private int nZoomFactor = 2;
        private System.Windows.Forms.Panel panelInfo;
        private System.Windows.Forms.Panel panelView;
        private short[][] arWaveData;
        private Point[][] arNormalizedWaves;
        private int[] arBaseLines;

        private bool bViewerIsInitialized = false;

        private System.ComponentModel.IContainer components;

        public WaveFormViewer()
        {
            // This call is required by the Windows.Forms Form Designer.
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

        #region Component Designer generated code
        private void InitializeComponent()
        {
			this.panelInfo = new System.Windows.Forms.Panel();
			this.panelView = new System.Windows.Forms.Panel();
			this.SuspendLayout();
			// 
			// panelInfo
			// 
			this.panelInfo.BackColor = System.Drawing.SystemColors.ControlDarkDark;
			this.panelInfo.Dock = System.Windows.Forms.DockStyle.Left;
			this.panelInfo.Name = "panelInfo";
			this.panelInfo.Size = new System.Drawing.Size(96, 150);
			this.panelInfo.TabIndex = 1;
			this.panelInfo.Paint += new System.Windows.Forms.PaintEventHandler(this.panelInfo_Paint);
			// 
			// panelView
			// 
			this.panelView.BackColor = System.Drawing.Color.Black;
			this.panelView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelView.Location = new System.Drawing.Point(96, 0);
			this.panelView.Name = "panelView";
			this.panelView.Size = new System.Drawing.Size(564, 150);
			this.panelView.TabIndex = 2;
			this.panelView.Paint += new System.Windows.Forms.PaintEventHandler(this.panelView_Paint);
			// 
			// WaveFormViewer
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.panelView,
																		  this.panelInfo});
			this.Name = "WaveFormViewer";
			this.Size = new System.Drawing.Size(660, 150);
			this.Resize += new System.EventHandler(this.WaveFormViewer_Resize);
			this.ResumeLayout(false);

        }
        #endregion
        #region Paint Handlers
        private void panelInfo_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            // Band i starts below i strips and i-1 earlier bands: with height 150 and two channels
            // each strip is 65, so bands start at y 65 and 140.
            for(int i=1; i<=nChannelsCount; i++)
                e.Graphics.FillRectangle(Brushes.DarkRed, 
                    0, 
                    i*nChannelHeight + (i-1)*nChannelDistance , 
                    panelInfo.ClientSize.Width, 
                    nChannelDistance);
        }

        private void panelView_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            // AutoScrollPosition.X is zero or negative, so content drawn at data x positions
            // shifts left as the panel scrolls; the grid is drawn first so waves paint over it.
            e.Graphics.TranslateTransform(panelView.AutoScrollPosition.X, 0);
            DrawGrid(e.Graphics);
            DrawWaves(e.Graphics);
        }
        #endregion
        #region Drawing functions

        public void DrawWaves(Graphics g)
        {
            if( ! bViewerIsInitialized)
                return;
            for(int i=0; i<nChannelsCount; i++)
            {
                g.DrawLines(Pens.Yellow, arNormalizedWaves[i]);
                // The baseline spans as many pixels as the channel has points.
                g.DrawLine(Pens.LightGreen, 0, arBaseLines[i], arNormalizedWaves[i].Length, arBaseLines[i]);
            }
        }

        public void DrawGrid(Graphics g)
        {
            // With data loaded, the grid spans the first channel's full sample count rather than
            // only the visible width.
            int nViewWidth = (arWaveData != null)? arWaveData[0].Length : panelView.ClientRectangle.Width;
            int nViewHeight = panelView.ClientRectangle.Height;

            for (int i=0; i <= nViewHeight/10; i++)
                g.DrawLine(Pens.DarkGray, 0, i*10, nViewWidth, i*10);
            for (int i=0; i <= nViewWidth/10; i++)
                g.DrawLine(Pens.DarkGray, i*10, 0, i*10, nViewHeight);
            for(int i=1; i<=nChannelsCount; i++)
                g.FillRectangle(Brushes.DarkRed, 0, i*nChannelHeight + (i-1)*nChannelDistance, nViewWidth, nChannelDistance);
        }

        public void GetMinMax(short [] Curve, out short nMin, out short nMax)
        {
            // Curve needs at least one sample, since its first value seeds both extremes.
            nMin = Curve[0];
            nMax = Curve[0];
            foreach(short n in Curve)
            {
                nMax = n>nMax? n : nMax;
                nMin = n<nMin? n : nMin;
            }
        }
        #region Initialization
        public void InitViewer()
        {
            // arNormalizedWaves only exists once ChannelsCount is set, so both values must be
            // present.
            if(nChannelsCount == 0 || arWaveData == null) //WaveData should be intialized first
                return;
            this.panelView.AutoScrollMinSize = new Size(arWaveData[0].Length/nZoomFactor, 0);
            // Subtracts one band per channel before dividing: (150 - 2*10) / 2 = 65.
            this.nChannelHeight = (panelView.ClientSize.Height - (nChannelsCount)*nChannelDistance) / nChannelsCount ;
            short nMin = 0, nMax = 0;
            for(int i=0; i<nChannelsCount; i++)
            {   
                if(arWaveData == null) return;
                GetMinMax(arWaveData[i], out nMin, out nMax);
                this.arNormalizedWaves[i] = this.NormalizeCurve(i, arWaveData[i], nMin, nMax, out arBaseLines[i]);
            }
            bViewerIsInitialized = true;
        }

        #endregion
        #endregion

        private void WaveFormViewer_Resize(object sender, System.EventArgs e)
        {
            // Strip height depends on the panel height, so layout is recomputed; Invalidate(true)
            // repaints both child panels.
            this.InitViewer();
            this.Invalidate(true);
        }

        #region PROPERTIES
        public int ChannelsCount
        {
            set{
                // Replaces the per-channel arrays, dropping earlier curves until InitViewer runs
                // again.
                this.nChannelsCount = value;
                this.bViewerIsInitialized = false;
                this.arBaseLines = new int[nChannelsCount];
                this.arNormalizedWaves = new Point[nChannelsCount][];
            }
            get{
                return this.nChannelsCount;
            }
        }
		
        public short[][] WaveData
        {
            get { return this.arWaveData; }
            // Only stores the reference; InitViewer must be called to recompute the drawn curves.
            set { this.arWaveData = value; }
        }
        #endregion
    }
}
