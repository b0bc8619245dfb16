using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace BelreRia
{
	/// <summary>
	/// Asks what to do with scanned pictures: open them in the program, or save them to files
	/// (format, folder and name; the files are numbered after the name).
	/// </summary>
	public class TwainImportDialog : System.Windows.Forms.Form
	{
		private System.Windows.Forms.RadioButton rbImport;
		private System.Windows.Forms.RadioButton rbSave;
		private System.Windows.Forms.Label lbFormat;
		/// <summary>
		/// Items are Jpeg, Tiff, Bmp, Png in that order, and index 0 is preselected.
		/// </summary>
		public System.Windows.Forms.ComboBox cbFormat;
		private System.Windows.Forms.Label lbDirectory;
		private System.Windows.Forms.TextBox tbDirectory;
		private System.Windows.Forms.Label lbName;
		private System.Windows.Forms.TextBox tbName;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;

		public TwainImportDialog()
		{
			InitializeComponent();
			// Set after InitializeComponent, since the text box exists only from then; the user
			// may still edit it.
			tbDirectory.Text = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);
		}

		/// <summary>
		/// True: open the pictures in the program; false: save them to files.
		/// </summary>
		public bool ImportInDP
		{
			get { return rbImport.Checked; }
		}

		public string Directory
		{
			// Returned as typed; nothing here checks that the folder exists or is non-empty.
			get { return tbDirectory.Text; }
		}

		public string ImageName
		{
			get { return tbName.Text; }
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.rbImport = new System.Windows.Forms.RadioButton();
			this.rbSave = new System.Windows.Forms.RadioButton();
			this.lbFormat = new System.Windows.Forms.Label();
			this.cbFormat = new System.Windows.Forms.ComboBox();
			this.lbDirectory = new System.Windows.Forms.Label();
			this.tbDirectory = new System.Windows.Forms.TextBox();
			this.lbName = new System.Windows.Forms.Label();
			this.tbName = new System.Windows.Forms.TextBox();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// rbImport
			// 
			this.rbImport.Checked = true;
			this.rbImport.Location = new System.Drawing.Point(12, 10);
			this.rbImport.Name = "rbImport";
			this.rbImport.Size = new System.Drawing.Size(260, 22);
			this.rbImport.TabIndex = 0;
			this.rbImport.TabStop = true;
			this.rbImport.Text = "Open the pictures";
			// 
			// rbSave
			// 
			this.rbSave.Location = new System.Drawing.Point(12, 34);
			this.rbSave.Name = "rbSave";
			this.rbSave.Size = new System.Drawing.Size(260, 22);
			this.rbSave.TabIndex = 1;
			this.rbSave.Text = "Save the pictures to files";
			// 
			// lbFormat
			// 
			this.lbFormat.Location = new System.Drawing.Point(12, 66);
			this.lbFormat.Name = "lbFormat";
			this.lbFormat.Size = new System.Drawing.Size(70, 16);
			this.lbFormat.TabIndex = 2;
			this.lbFormat.Text = "Format";
			// 
			// cbFormat
			// 
			this.cbFormat.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbFormat.Items.AddRange(new object[] {
														  "Jpeg",
														  "Tiff",
														  "Bmp",
														  "Png"});
			this.cbFormat.Location = new System.Drawing.Point(88, 62);
			this.cbFormat.Name = "cbFormat";
			this.cbFormat.Size = new System.Drawing.Size(100, 21);
			this.cbFormat.TabIndex = 3;
			this.cbFormat.SelectedIndex = 0;
			// 
			// lbDirectory
			// 
			this.lbDirectory.Location = new System.Drawing.Point(12, 94);
			this.lbDirectory.Name = "lbDirectory";
			this.lbDirectory.Size = new System.Drawing.Size(70, 16);
			this.lbDirectory.TabIndex = 4;
			this.lbDirectory.Text = "Folder";
			// 
			// tbDirectory
			// 
			this.tbDirectory.Location = new System.Drawing.Point(88, 90);
			this.tbDirectory.Name = "tbDirectory";
			this.tbDirectory.Size = new System.Drawing.Size(260, 20);
			this.tbDirectory.TabIndex = 5;
			// 
			// lbName
			// 
			this.lbName.Location = new System.Drawing.Point(12, 122);
			this.lbName.Name = "lbName";
			this.lbName.Size = new System.Drawing.Size(70, 16);
			this.lbName.TabIndex = 6;
			this.lbName.Text = "Name";
			// 
			// tbName
			// 
			this.tbName.Location = new System.Drawing.Point(88, 118);
			this.tbName.Name = "tbName";
			this.tbName.Size = new System.Drawing.Size(160, 20);
			this.tbName.TabIndex = 7;
			this.tbName.Text = "scan";
			// 
			// btnOK
			// 
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(196, 152);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(72, 24);
			this.btnOK.TabIndex = 8;
			this.btnOK.Text = "OK";
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(276, 152);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(72, 24);
			this.btnCancel.TabIndex = 9;
			this.btnCancel.Text = "Cancel";
			// 
			// TwainImportDialog
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(360, 186);
			this.Controls.Add(this.rbImport);
			this.Controls.Add(this.rbSave);
			this.Controls.Add(this.lbFormat);
			this.Controls.Add(this.cbFormat);
			this.Controls.Add(this.lbDirectory);
			this.Controls.Add(this.tbDirectory);
			this.Controls.Add(this.lbName);
			this.Controls.Add(this.tbName);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "TwainImportDialog";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Import Scanned Pictures";
			this.ResumeLayout(false);

		}
		#endregion
	}
}
