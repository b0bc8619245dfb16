using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace PrilaRen
{
    partial class Animator
    {
        #region Component Designer generated code

        /// <summary>
        ///     Required method for Designer support - do not modify
        ///     the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(Animator));
            this.AnimateTimer = new System.Windows.Forms.Timer(this.components);
            this.ControlPanel = new System.Windows.Forms.Panel();
            this.btPause = new System.Windows.Forms.CheckBox();
            this.btFrameForeward = new System.Windows.Forms.Button();
            this.btFrameBackward = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.lblDirection = new System.Windows.Forms.Label();
            this.DirectionImages = new System.Windows.Forms.ImageList(this.components);
            this.label2 = new System.Windows.Forms.Label();
            this.labelFPS = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.trackBarFPS = new System.Windows.Forms.TrackBar();
            this.btStop = new System.Windows.Forms.Button();
            this.btStart = new System.Windows.Forms.Button();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.ControlPanel.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarFPS)).BeginInit();
            this.SuspendLayout();
            // 
            // AnimateTimer
            // 
            this.AnimateTimer.Tick += new System.EventHandler(this.AnimateTimer_Tick);
            // 
            // ControlPanel
            // 
            this.ControlPanel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.ControlPanel.Controls.Add(this.btPause);
            this.ControlPanel.Controls.Add(this.btFrameForeward);
            this.ControlPanel.Controls.Add(this.btFrameBackward);
            this.ControlPanel.Controls.Add(this.panel1);
            this.ControlPanel.Controls.Add(this.btStop);
            this.ControlPanel.Controls.Add(this.btStart);
            this.ControlPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.ControlPanel.Name = "ControlPanel";
            this.ControlPanel.Size = new System.Drawing.Size(324, 81);
            this.ControlPanel.TabIndex = 6;
            // 
            // btPause
            // 
            this.btPause.Appearance = System.Windows.Forms.Appearance.Button;
            this.btPause.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btPause.Location = new System.Drawing.Point(25, 28);
            this.btPause.Name = "btPause";
            this.btPause.Size = new System.Drawing.Size(49, 23);
            this.btPause.TabIndex = 13;
            this.btPause.Text = "Pause";
            this.btPause.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.btPause.Click += new System.EventHandler(this.btPause_CheckedChanged);
            // 
            // btFrameForeward
            // 
            this.btFrameForeward.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btFrameForeward.Location = new System.Drawing.Point(75, 28);
            this.btFrameForeward.Name = "btFrameForeward";
            this.btFrameForeward.Size = new System.Drawing.Size(17, 23);
            this.btFrameForeward.TabIndex = 12;
            this.btFrameForeward.Text = ">";
            this.btFrameForeward.Click += new System.EventHandler(this.btFrameForeward_Click);
            // 
            // btFrameBackward
            // 
            this.btFrameBackward.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btFrameBackward.Location = new System.Drawing.Point(6, 28);
            this.btFrameBackward.Name = "btFrameBackward";
            this.btFrameBackward.Size = new System.Drawing.Size(17, 23);
            this.btFrameBackward.TabIndex = 11;
            this.btFrameBackward.Text = "<";
            this.btFrameBackward.Click += new System.EventHandler(this.btFrameBackward_Click);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.lblDirection);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.labelFPS);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.trackBarFPS);
            this.panel1.Location = new System.Drawing.Point(98, 2);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(216, 71);
            this.panel1.TabIndex = 9;
            // 
            // lblDirection
            // 
            this.lblDirection.BackColor = System.Drawing.SystemColors.Highlight;
            this.lblDirection.Image = ((System.Drawing.Image)(resources.GetObject("lblDirection.Image")));
            this.lblDirection.ImageIndex = 0;
            this.lblDirection.ImageList = this.DirectionImages;
            this.lblDirection.Location = new System.Drawing.Point(69, 46);
            this.lblDirection.Name = "lblDirection";
            this.lblDirection.Size = new System.Drawing.Size(44, 20);
            this.lblDirection.TabIndex = 18;
            this.lblDirection.Click += new System.EventHandler(this.lblDirection_Click);
            // 
            // DirectionImages
            // 
            this.DirectionImages.ColorDepth = System.Windows.Forms.ColorDepth.Depth24Bit;
            this.DirectionImages.ImageSize = new System.Drawing.Size(28, 14);
            this.DirectionImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("DirectionImages.ImageStream")));
            this.DirectionImages.TransparentColor = System.Drawing.Color.White;
            // 
            // label2
            // 
            this.label2.BackColor = System.Drawing.SystemColors.ControlLight;
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point,
                ((byte)(204)));
            this.label2.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.label2.Location = new System.Drawing.Point(5, 46);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(64, 20);
            this.label2.TabIndex = 17;
            this.label2.Text = "Direction";
            this.label2.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // labelFPS
            // 
            this.labelFPS.BackColor = System.Drawing.SystemColors.Highlight;
            this.labelFPS.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point,
                ((byte)(204)));
            this.labelFPS.ForeColor = System.Drawing.SystemColors.Info;
            this.labelFPS.Location = new System.Drawing.Point(163, 42);
            this.labelFPS.Name = "labelFPS";
            this.labelFPS.Size = new System.Drawing.Size(48, 24);
            this.labelFPS.TabIndex = 11;
            this.labelFPS.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // label1
            // 
            this.label1.BackColor = System.Drawing.SystemColors.ControlLight;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point,
                ((byte)(204)));
            this.label1.Location = new System.Drawing.Point(119, 41);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(44, 25);
            this.label1.TabIndex = 10;
            this.label1.Text = "FPS";
            this.label1.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // trackBarFPS
            // 
            this.trackBarFPS.AccessibleRole = System.Windows.Forms.AccessibleRole.Slider;
            this.trackBarFPS.AutoSize = false;
            this.trackBarFPS.BackColor = System.Drawing.SystemColors.ControlLight;
            this.trackBarFPS.Location = new System.Drawing.Point(4, 4);
            this.trackBarFPS.Maximum = 40;
            this.trackBarFPS.Minimum = 1;
            this.trackBarFPS.Name = "trackBarFPS";
            this.trackBarFPS.Size = new System.Drawing.Size(207, 38);
            this.trackBarFPS.TabIndex = 9;
            this.trackBarFPS.TickFrequency = 5;
            this.trackBarFPS.TickStyle = System.Windows.Forms.TickStyle.Both;
            this.trackBarFPS.Value = 1;
            this.trackBarFPS.ValueChanged += new System.EventHandler(this.trackBarFPS_ValueChanged);
            // 
            // btStop
            // 
            this.btStop.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btStop.Location = new System.Drawing.Point(6, 51);
            this.btStop.Name = "btStop";
            this.btStop.Size = new System.Drawing.Size(86, 23);
            this.btStop.TabIndex = 5;
            this.btStop.Text = "Stop";
            this.btStop.Click += new System.EventHandler(this.btStop_Click);
            // 
            // btStart
            // 
            this.btStart.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btStart.Location = new System.Drawing.Point(6, 5);
            this.btStart.Name = "btStart";
            this.btStart.Size = new System.Drawing.Size(86, 23);
            this.btStart.TabIndex = 4;
            this.btStart.Text = "Start";
            this.btStart.Click += new System.EventHandler(this.btStart_Click);
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackColor = System.Drawing.SystemColors.ControlDark;
            this.pictureBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pictureBox1.Location = new System.Drawing.Point(0, 81);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(324, 224);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pictureBox1.TabIndex = 7;
            this.pictureBox1.TabStop = false;
            // 
            // Animator
            // 
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.ControlPanel);
            this.Name = "Animator";
            this.Size = new System.Drawing.Size(324, 305);
            this.ControlPanel.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.trackBarFPS)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
