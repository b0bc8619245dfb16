using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace BelreRia
{
	/// <summary>
	/// Asks the JPEG quality (0..100) for saving scanned pictures.
	/// </summary>
	public class JPGOptions : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lbQuality;
		private System.Windows.Forms.NumericUpDown nudQuality;
		private System.Windows.Forms.Button btnOK;

		public JPGOptions()
		{
			InitializeComponent();
		}

		/// <summary>
		/// The JPEG quality.
		/// </summary>
		public int compression
		{
			// NumericUpDown defaults to Minimum 0, Maximum 100 and no decimal places. The cast
			// therefore yields a whole number within 0..100.
			get { return (int)nudQuality.Value; }
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.lbQuality = new System.Windows.Forms.Label();
			this.nudQuality = new System.Windows.Forms.NumericUpDown();
			this.btnOK = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.nudQuality)).BeginInit();
			this.SuspendLayout();
			// 
			// lbQuality
			// 
			this.lbQuality.Location = new System.Drawing.Point(12, 14);
			this.lbQuality.Name = "lbQuality";
			this.lbQuality.Size = new System.Drawing.Size(90, 16);
			this.lbQuality.TabIndex = 0;
			this.lbQuality.Text = "Quality (0-100)";
			// 
			// nudQuality
			// 
			this.nudQuality.Location = new System.Drawing.Point(108, 12);
			this.nudQuality.Name = "nudQuality";
			this.nudQuality.Size = new System.Drawing.Size(60, 20);
			this.nudQuality.TabIndex = 1;
			this.nudQuality.Value = new System.Decimal(new int[] {
																	 75,
																	 0,
																	 0,
																	 0});
			// 
			// btnOK
			// 
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(108, 44);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(60, 24);
			this.btnOK.TabIndex = 2;
			this.btnOK.Text = "OK";
			// 
			// JPGOptions
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(180, 78);
			this.Controls.Add(this.lbQuality);
			this.Controls.Add(this.nudQuality);
			this.Controls.Add(this.btnOK);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "JPGOptions";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "JPEG Options";
			((System.ComponentModel.ISupportInitialize)(this.nudQuality)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
