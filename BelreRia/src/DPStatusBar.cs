/*
 * Status bar with a context text panel, a progress area and an image-information panel, plus a
 * real ProgressBar child laid over the progress area. Callers drive it through UpdateStastusBar,
 * passing one of the mode constants and a semicolon-separated string, or through UpdateProgressBar
 * and ShowMousePosition1. StatusBar_Resize repositions the progress control and stretches the
 * filler panel. It runs on every resize and after the mode calls that change panel widths.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace BelreRia
{
	public class DPStatusBar : System.Windows.Forms.StatusBar
	{
		/// <summary>
		/// Mode codes accepted by UpdateStastusBar's nMode argument; any other value matches no
		/// case and changes no panel.
		/// </summary>
		public const short INIT_PROGRESS_BAR = 1;
		public const short END_PROGRESS_BAR = 2;
		public const short UPDATE_PROGRESS_BAR = 3;
		public const short UPDATE_MOUSE_POSITION = 4;
		public const short UPDATE_IMAGE_INFORMATION = 5;

		private System.Windows.Forms.StatusBarPanel contextInfo;
		private System.Windows.Forms.StatusBarPanel empty;
		private System.Windows.Forms.StatusBarPanel progressBar;
		private System.Windows.Forms.StatusBarPanel progressBarText;
		private System.Windows.Forms.StatusBarPanel imageInfo;
        /// <summary>
        /// Child control placed by StatusBar_Resize just after the contextInfo and progressBarText
        /// panels, so it sits over the space the progressBar panel reserves.
        /// </summary>
        public System.Windows.Forms.ProgressBar progressCtrl;
        
		private System.ComponentModel.Container components = null;

		public DPStatusBar()
		{ 			
			InitializeComponent();

			// Runs the resize layout once before any Resize event fires; the handler ignores its
			// sender and arguments, so nulls are fine.
			StatusBar_Resize(null, null);

			// InitializeComponent leaves the control visible, so it is hidden here until
			// INIT_PROGRESS_BAR shows it.
			progressCtrl.Visible = false;
			imageInfo.AutoSize = StatusBarPanelAutoSize.Contents;
			contextInfo.AutoSize = StatusBarPanelAutoSize.Contents;
			progressBarText.AutoSize = StatusBarPanelAutoSize.Contents;
		}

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

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			progressCtrl = new ProgressBar();
			this.contextInfo = new System.Windows.Forms.StatusBarPanel();
			this.progressBar = new System.Windows.Forms.StatusBarPanel();
			this.progressBarText = new System.Windows.Forms.StatusBarPanel();
			this.imageInfo = new System.Windows.Forms.StatusBarPanel();
			this.empty = new System.Windows.Forms.StatusBarPanel();
			((System.ComponentModel.ISupportInitialize)(this.empty)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.contextInfo)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.progressBar)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.imageInfo)).BeginInit();
			// 
			// empty
			// 
			this.empty.BorderStyle = StatusBarPanelBorderStyle.Raised;
			this.empty.MinWidth = 0;
			this.empty.Width = 200;
			// 
			// contextInfo
			// 
			this.contextInfo.BorderStyle = StatusBarPanelBorderStyle.Raised;
			this.contextInfo.MinWidth = 0;
			this.contextInfo.Width = 200;
			// 
			// progressBarText
			// 
			this.progressBarText.BorderStyle = StatusBarPanelBorderStyle.Raised;
			this.progressBarText.MinWidth = 0;
			this.progressBarText.Width = 100;
			// 
			// progressBar
			// 
			this.progressBar.BorderStyle = StatusBarPanelBorderStyle.Raised;
			this.progressBar.MinWidth = 0;
			this.progressBar.Width = 300;
			// 
			// imageInfo
			// 
			this.imageInfo.BorderStyle = StatusBarPanelBorderStyle.Raised;
			this.imageInfo.MinWidth = 0;
			this.imageInfo.Text = "";
			this.imageInfo.Width = 200;
			// 
			// StatusBarControl
			// 
			this.Panels.AddRange(new System.Windows.Forms.StatusBarPanel[] {
				this.contextInfo,
				this.progressBarText,
				this.progressBar,
				this.empty,
				this.imageInfo});

			this.ShowPanels = true;
			this.Resize += new System.EventHandler(this.StatusBar_Resize);
			((System.ComponentModel.ISupportInitialize)(this.contextInfo)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.progressBar)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.imageInfo)).EndInit();


            progressCtrl.Location = new System.Drawing.Point(18, 34);
            progressCtrl.Name = "progressBar";
            progressCtrl.Size = new System.Drawing.Size(200, 11);
            progressCtrl.TabIndex = 1;
			progressCtrl.Visible = true;
            progressCtrl.Parent = this;

			this.Controls.AddRange(
				new System.Windows.Forms.Control[] { this.progressCtrl });
		}

		public void ShowMousePosition1(Point pntMouse)
		{
			contextInfo.Text = "  "+ pntMouse.ToString();
		}

		/// <summary>
		/// With bUpdate true it advances Value by Step. Otherwise, nValue 0 resets Value to 0, and
		/// any other nValue sets Maximum and Step without touching Value.
		/// </summary>
		public void UpdateProgressBar(bool bUpdate, int nValue, int nStep)
		{
			if (bUpdate)
				progressCtrl.PerformStep();
			else
			{
				if (nValue == 0)
					progressCtrl.Value = nValue;
				else
				{
					progressCtrl.Maximum = nValue;
					progressCtrl.Step = nStep;
				}
			}
		}

		private void StatusBar_Resize(object sender, System.EventArgs e)
		{
		    Point pntStatus;
		    pntStatus = Point.Empty;
		    // This uses the text panel's width from before the re-measure below, so the placement
		    // lags one call behind a width change.
		    pntStatus.X += contextInfo.Width + progressBarText.Width + 5;
		    pntStatus.Y += 5;
		    progressCtrl.Location =pntStatus;

		    Graphics dr;
		    dr = this.CreateGraphics();
		    // Sizes the text panel to the progress caption in the bar's font, so "Applying Filter"
		    // is never clipped.
		    SizeF fResultCheck = dr.MeasureString("Applying Filter", this.Font);
		    progressBarText.Width = (int)fResultCheck.Width;
            

			Size ctrlSize = ClientSize;

            // Space left for the filler panel after the four fixed panels and a 20 pixel margin;
            // with a 700 pixel client and widths 200, 100, 300, 200 it is -120, so narrow windows
            // leave the filler at no width (a panel refuses a negative one).
            int x = ctrlSize.Width - imageInfo.Width - progressBarText.Width - progressBar.Width - contextInfo.Width - 20;

			empty.Width = Math.Max(x, 0);

			dr.Dispose();
			dr =null;
		}

		// updates the status bar with status information
		public void UpdateStastusBar(int nMode, string strInfo)
		{
			// Only the first field is used, except in INIT_PROGRESS_BAR, which needs
			// "maximum;step", for example "50;5" for ten steps to full; both fields must parse as
			// integers or Convert.ToInt32 throws.
			string[] strInfoSplit = strInfo.Split(';');			

			switch (nMode)
			{
				case UPDATE_MOUSE_POSITION:
					// A non-empty text sinks the panel border and an empty one raises it again.
					// The panel then auto-sizes to its contents, so the layout is redone.
					if (strInfoSplit[0] != "")
					{
						contextInfo.BorderStyle = StatusBarPanelBorderStyle.Sunken;
						contextInfo.Text = strInfoSplit[0];
					}
					else
					{
						contextInfo.BorderStyle = StatusBarPanelBorderStyle.Raised;
						contextInfo.Text = strInfoSplit[0];
					}
					StatusBar_Resize(null, null);
					break;
				case UPDATE_IMAGE_INFORMATION:
					if (strInfoSplit[0] != "")
					{
						imageInfo.BorderStyle = StatusBarPanelBorderStyle.Sunken;
						imageInfo.Text = strInfoSplit[0];
					}
					else
					{
						imageInfo.BorderStyle = StatusBarPanelBorderStyle.Raised;
						imageInfo.Text = strInfoSplit[0];
					}
					break;
				case INIT_PROGRESS_BAR:
					progressCtrl.Visible = true;

					progressCtrl.Maximum = Convert.ToInt32(strInfoSplit[0]);
					progressCtrl.Step = Convert.ToInt32(strInfoSplit[1]);
					progressCtrl.Minimum = 0;
					progressCtrl.Value = 0;

					// The panel is 8 pixels wider than the 200-pixel progress control set in
					// InitializeComponent.
					progressBar.Width = 208;
					progressBarText.Text = "Applying Filter";
					
					progressBarText.BorderStyle = StatusBarPanelBorderStyle.Sunken;
					progressBar.BorderStyle =StatusBarPanelBorderStyle.Sunken;

					StatusBar_Resize(null, null);

					// The position is computed again here because StatusBar_Resize placed the
					// control before it re-measured the text panel.
					Point pntStatus;
					pntStatus = Point.Empty;
					pntStatus.X += contextInfo.Width + progressBarText.Width + 5;
					pntStatus.Y += 5;
					
					progressCtrl.Location = pntStatus;

					((Control)(progressBarText.Parent)).Refresh();
			
					break;
				case UPDATE_PROGRESS_BAR:
					progressBarText.Text = "Applying Filter";
					
					// PerformStep adds Step to Value, and ProgressBar clamps the result at
					// Maximum.
					progressCtrl.PerformStep();
					break;
				// Maximum and Value are left as they are; the next INIT_PROGRESS_BAR resets them.
				case END_PROGRESS_BAR:
					progressBarText.Text = "";
					progressBarText.BorderStyle = StatusBarPanelBorderStyle.Raised;
					progressCtrl.Visible = false;
					progressBar.BorderStyle =StatusBarPanelBorderStyle.Raised;
					break;
			} // switch			
					
			GC.Collect();
		}
	}
}
