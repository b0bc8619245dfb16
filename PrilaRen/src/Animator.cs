/*
 * Plays the images of an ImageList as an animation in a picture box, under Start, Pause, Stop,
 * single-step and frame-rate controls. A WinForms timer drives AnimateTimer_Tick, which moves
 * nCurrentFrame according to the direction mode that the lblDirection image index holds. The
 * Images setter supplies the frames and sets nFrameCount, which StartAnimation and the step
 * buttons check before they index into the list. The public Start, Pause and Stop methods and the
 * button handlers share one enable/disable pattern, so the buttons show which actions fit the
 * current state.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace PrilaRen
{
	/// <summary>
	/// Summary description for Animator.
	/// </summary>
	public partial class Animator : System.Windows.Forms.UserControl
	{
        private System.Windows.Forms.Timer AnimateTimer;
        private System.Windows.Forms.Panel ControlPanel;
        private System.Windows.Forms.CheckBox btPause;
        private System.Windows.Forms.Button btFrameForeward;
        private System.Windows.Forms.Button btFrameBackward;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label labelFPS;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TrackBar trackBarFPS;
        private System.Windows.Forms.Button btStop;
        private System.Windows.Forms.Button btStart;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.ImageList DirectionImages;
        private System.Windows.Forms.Label lblDirection;
        private System.Windows.Forms.Label label2;
        /// <summary>
        /// Frames per second; trackBarFPS_ValueChanged keeps it in step with the slider.
        /// </summary>
        private int nFrameRate = 25;
        private int nCurrentFrame = 0;
        /// <summary>
        /// Taken from the Images setter; zero means no frames, and the methods that show a frame
        /// check it first.
        /// </summary>
        private int nFrameCount = 0;
        /// <summary>
        /// Only used in ping-pong mode (2): true while frames count up, false while they count
        /// down.
        /// </summary>
        private bool bAllDirCW = true;

        /// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
        private System.Windows.Forms.ImageList ilImages;

        /// <summary>
        /// Kept only for the getter; the setter also resizes the control from it.
        /// </summary>
        private System.Drawing.Size theImageSize;
        public Animator()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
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

        // Event Handlers
        private void AnimateTimer_Tick(object sender, System.EventArgs e)
        {
            // The direction label's image index is the play mode: 0 loops forward, 1 loops
            // backward, and 2 bounces between the ends.
            switch(lblDirection.ImageIndex)
            {
                case 0 :    // AD CW
                    if ( nCurrentFrame+1 >= nFrameCount )
                    {
                        nCurrentFrame = 0;
                    }
                    else
                    {
                        nCurrentFrame++;
                    }
                    break;
                case 1 :    // AD CCW
                    if ( nCurrentFrame-1 < 0 )
                    {
                        nCurrentFrame = nFrameCount-1;
                    }
                    else
                    {
                        nCurrentFrame--;
                    }
                    break;
                case 2 :    // AD CWCCW
                    if ( bAllDirCW )
                    {
                        if ( nCurrentFrame+1 >= nFrameCount )
                        {
                            // Ping-pong turns around at the last frame without showing it twice:
                            // with 4 frames the sequence is 0 1 2 3 2 1 0 1 ... With a single
                            // frame it stays at 0.
                            nCurrentFrame = ( nFrameCount > 1 ) ? nCurrentFrame-1 : 0;
                            bAllDirCW = false;
                        }
                        else
                        {
                            nCurrentFrame++;
                        }
                    }
                    else
                    {
                        if ( nCurrentFrame-1 < 0 )
                        {
                            // Turns around at frame 0 by stepping to 1, so frame 0 is not repeated
                            // either.
                            nCurrentFrame = ( nFrameCount > 1 ) ? nCurrentFrame+1 : 0;
                            bAllDirCW = true;
                        }
                        else
                        {
                            nCurrentFrame--; 
                        }
                    }
                    break;
            }
            pictureBox1.Image = (Image) ilImages.Images[nCurrentFrame];
        }
        // Properties

        public int FrameRate 
        {
            get
            {
                return nFrameRate;
            }
            set
            {
                // Sets only the slider; its ValueChanged handler then updates nFrameRate, the
                // label and the timer interval. The value must lie in the slider's range of 1 to
                // 40.
                this.trackBarFPS.Value = value;
            }
        }

        public ImageList Images 
        {
            get
            {
                return this.ilImages;
            }
            set
            {
                ilImages = value;
                // A null list gives a frame count of zero, which keeps Start and the step buttons
                // from indexing into it. The shown picture is not changed here.
                nFrameCount = (( ilImages != null ) ? ilImages.Images.Count : 0);
                nCurrentFrame = 0;
            }
        }

        public System.Drawing.Size ImageSize 
        {
            get 
            {
                return theImageSize;
            }
            set 
            {
                // The control gets the image height plus the control panel's height, and the
                // widest of the panel, the image and 324 pixels. A 200x150 image with the 81-pixel
                // panel gives 324x231.
                theImageSize = value;
                // Compute Control Size
                int nHeight = theImageSize.Height + ControlPanel.Height;
                int nWidth  = ControlPanel.Width;
                if ( nWidth < theImageSize.Width ) nWidth = theImageSize.Width;
                if ( nWidth < 324 ) nWidth = 324;
                this.Size = new System.Drawing.Size( nWidth, nHeight);
            }
        }

        // Methods
        public void StartAnimation()
        {
            // With no frames there is nothing to play, so the buttons stay as they are.
            if ( nFrameCount == 0 ) return;
            // btPause's handler is wired to Click, not CheckedChanged, so clearing Checked here
            // does not call PauseAnimation; the button states are set directly below.
            if ( btPause.Checked ) btPause.Checked = false;
            btStart.Enabled = false;
            btPause.Enabled = true;
            btStop.Enabled = true;
            // Single-stepping is allowed only while the timer is stopped.
            btFrameBackward.Enabled = false;
            btFrameForeward.Enabled = false;
            AnimateTimer.Start();
        }
        /// <summary>
        /// bChecked true means paused: the timer stops and stepping is enabled. False resumes, but
        /// only starts the timer when there are frames.
        /// </summary>
        public void PauseAnimation(bool bChecked)
        {
            btStop.Enabled = true;
            if ( bChecked ) 
            {
                btStart.Enabled = true;
                btFrameBackward.Enabled = true;
                btFrameForeward.Enabled = true;
                AnimateTimer.Stop();
            }
            else
            {
                btStart.Enabled = false;
                btFrameBackward.Enabled = false;
                btFrameForeward.Enabled = false;
                if ( nFrameCount > 0 ) AnimateTimer.Start();
            }
        }
        /// <summary>
        /// Resets to the first frame and shows it. The frame index is reset even when the list is
        /// empty, and the early return avoids indexing into it.
        /// </summary>
        public void StopAnimation()
        {
            if ( btPause.Checked ) btPause.Checked = false;
            btStart.Enabled = true;
            btPause.Enabled = false;
            btStop.Enabled = false;
            btFrameBackward.Enabled = true;
            btFrameForeward.Enabled = true;
            AnimateTimer.Stop();
            nCurrentFrame = 0;
            if ( nFrameCount == 0 ) return;
            pictureBox1.Image = (Image) ilImages.Images[nCurrentFrame];
        }
        // Control Events
        private void btStart_Click(object sender, System.EventArgs e)
        {
            // The timer's Enabled check keeps a second Start click from restarting a running
            // animation.
            if ( !AnimateTimer.Enabled ) StartAnimation();
        }
        private void btPause_CheckedChanged(object sender, System.EventArgs e)
        {
            PauseAnimation(btPause.Checked);
        }

        /// <summary>
        /// Steps one frame back and wraps from the first frame to the last. With 5 frames, frame 0
        /// goes to 4.
        /// </summary>
        private void btFrameBackward_Click(object sender, System.EventArgs e)
        {
            if ( nFrameCount == 0 ) return;
            if ( nCurrentFrame-1 < 0 ) 
            {
                nCurrentFrame = nFrameCount-1;
            }
            else
            {
                nCurrentFrame--;
            }
            pictureBox1.Image = (Image) ilImages.Images[nCurrentFrame];
        }

        /// <summary>
        /// Steps one frame forward and wraps from the last frame to 0.
        /// </summary>
        private void btFrameForeward_Click(object sender, System.EventArgs e)
        {
            if ( nFrameCount == 0 ) return;
            if ( nCurrentFrame+1 >= nFrameCount ) 
            {
                nCurrentFrame = 0;
            }
            else
            {
                nCurrentFrame++;
            }
            pictureBox1.Image = (Image) ilImages.Images[nCurrentFrame];
        }

        private void btStop_Click(object sender, System.EventArgs e)
        {
            StopAnimation();
        }
        private void trackBarFPS_ValueChanged(object sender, System.EventArgs e)
        {
            nFrameRate = trackBarFPS.Value;
            labelFPS.Text = nFrameRate.ToString();
            // Integer division gives whole milliseconds: 25 fps is 40 ms, 40 fps is 25 ms, and 3
            // fps is 333 ms. The slider's minimum of 1 keeps the divisor above zero.
            AnimateTimer.Interval = 1000/nFrameRate;
        }

        /// <summary>
        /// Cycles through the three direction images 0, 1, 2 and back to 0, which changes the
        /// tick's play mode. bAllDirCW keeps its value across these changes.
        /// </summary>
        private void lblDirection_Click(object sender, System.EventArgs e)
        {
            if ( lblDirection.ImageIndex == 2 )
            {
                lblDirection.ImageIndex = 0;
            }
            else
            {
                lblDirection.ImageIndex = lblDirection.ImageIndex +   1;
            }
        }
    }
}
