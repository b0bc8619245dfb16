/*
 * Dialog that hosts a multi-color gradient control and can save its colors to a .pal file. Close
 * only shuts the form; Save asks for a file name and writes the gradient's colors out.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;

namespace BelreRia {
	/// <summary>
	/// Summary description for GradientDlg.
/// </summary>
	public class GradientDlg : System.Windows.Forms.Form {
		private System.Windows.Forms.Button m_buttonOK;
		private System.Windows.Forms.Button m_buttonSave;
		private PrilaRen.MutipleColorGradient m_mutipleColorGradient;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		
		public GradientDlg() {
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing ) {
			if( disposing ) {
				if (components != null) {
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
		private void InitializeComponent() {
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(GradientDlg));
			this.m_mutipleColorGradient = new PrilaRen.MutipleColorGradient();
			this.m_buttonOK = new System.Windows.Forms.Button();
			this.m_buttonSave = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// m_mutipleColorGradient
			// 
			this.m_mutipleColorGradient.Location = new System.Drawing.Point(0, 0);
			this.m_mutipleColorGradient.Name = "m_mutipleColorGradient";
			this.m_mutipleColorGradient.Size = new System.Drawing.Size(178, 275);
			this.m_mutipleColorGradient.TabIndex = 0;
			// 
			// m_buttonOK
			// 
			this.m_buttonOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_buttonOK.Location = new System.Drawing.Point(108, 280);
			this.m_buttonOK.Name = "m_buttonOK";
			this.m_buttonOK.TabIndex = 1;
			this.m_buttonOK.Text = "Close";
			this.m_buttonOK.Click += new System.EventHandler(this.m_buttonOK_Click);
			// 
			// m_buttonSave
			// 
			this.m_buttonSave.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_buttonSave.Location = new System.Drawing.Point(10, 280);
			this.m_buttonSave.Name = "m_buttonSave";
			this.m_buttonSave.TabIndex = 3;
			this.m_buttonSave.Text = "Save";
			this.m_buttonSave.Click += new System.EventHandler(this.m_buttonSave_Click);
			// 
			// GradientDlg
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(195, 312);
			this.Controls.Add(this.m_buttonSave);
			this.Controls.Add(this.m_buttonOK);
			this.Controls.Add(this.m_mutipleColorGradient);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "GradientDlg";
			this.Text = "New Palette";
			this.ResumeLayout(false);

		}
#endregion

		private void m_buttonOK_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		/// <summary>
		/// Writes one leading zero byte, then R, G, B bytes for entries 0 to 255 of dpColors,
		/// giving 1 + 256 × 3 = 769 bytes, so dpColors must hold at least 256 colors. Nothing is
		/// written when the save dialog is cancelled.
		/// </summary>
		private void m_buttonSave_Click(object sender, System.EventArgs e)
		{
			SaveFileDialog dlg = new SaveFileDialog();
			Color[]  Palette = m_mutipleColorGradient.dpColors;
			
			dlg.Title = "Save Filter File";
			dlg.InitialDirectory = Application.ExecutablePath;
			dlg.Filter = "Filter files (*.pal)|*.pal";
			dlg.FilterIndex = 1;
			dlg.RestoreDirectory = true;
			if(DialogResult.OK == dlg.ShowDialog()) {
				// FileMode.Create truncates an existing file, and FileShare.None blocks other
				// opens until Close.
				FileStream fs = new FileStream(dlg.FileName, FileMode.Create, FileAccess.Write, FileShare.None);
				fs.WriteByte(0);
				for(int i = 0;i<256;i++) {
					fs.WriteByte(Palette[i].R);
					fs.WriteByte(Palette[i].G);
					fs.WriteByte(Palette[i].B);
				}
				fs.Close();
			}
		

		}
	}
}
