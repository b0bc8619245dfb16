/*
 * A Windows Forms dialog lets the user collect image files in a folder control and write them to a
 * recordable disc through an XPBurnCD component, or erase the disc. The constructors take or
 * create that component, subscribe the form's handlers to its progress and completion events, then
 * give the folder control's file list and tree view a reference back to the form. Burn and Erase
 * start the component, disable most controls and start a one-second thread-pool timer. The timer's
 * callback moves itself to the UI thread and advances an estimated progress bar while bIsBurning
 * is set. The completion handlers stop the timer and re-enable the controls, and burn completion
 * also replaces the component and clears the file list.
 */
#region Using directives

using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections;
using Microsoft.Win32;
using System.Threading;


using XPBurn;

#endregion

namespace BelreRia
{
	/// <summary>
	/// Form for burning selected files to CD.
	/// </summary>
	public class FormCDWriter : System.Windows.Forms.Form
	{
		private FolderControl ctlFolder;
		private OpenFileDialog openFileDialog;
		private System.Windows.Forms.Button btnFiles;
		private System.Windows.Forms.Label lbFreeSpace;
		private System.Windows.Forms.TextBox tbFreeSpace;
		private System.Windows.Forms.Button btnEject;
		private System.Windows.Forms.Button btnBurn;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.TextBox tbBurnTime;
		private System.Windows.Forms.Label lbBurnTime;
		private System.Windows.Forms.Label lbDrives;
		private System.Windows.Forms.ComboBox cbDrive;
		private System.Windows.Forms.Label lbBurnSpeed;
		private System.Windows.Forms.TextBox tbBurnSpeed;
		private System.Windows.Forms.Label lbMedia;
		private System.Windows.Forms.TextBox tbDriveType;
		private System.Windows.Forms.Button btnErase;
		private System.Windows.Forms.ComboBox cbEraseType;
		private System.Windows.Forms.Button btnRemoveFiles;
		private System.Windows.Forms.Label lbDiscSpace;
		private System.Windows.Forms.TextBox tbDiscSpace;
		private System.Windows.Forms.Label lbSec;
		// used for counting processing steps
		private int nCntStep; 
		// calculated number of estimated seconds for current burning command
		public int nEstimatedTime = 0;  
		// holds duration of burning process
		private int nProcessingTime;   
		private System.Windows.Forms.TextBox tbSelectedSpace;
		private System.Windows.Forms.Label lbSelectedSpace;
		/// <summary>
		/// Created by Burn and Erase with a one-second period; disposed and set to null by both
		/// completion handlers and on closing.
		/// </summary>
		public System.Threading.Timer timer;
		/// <summary>
		/// Gate for RefreshStatus: set by the component's progress events and by Erase, and cleared
		/// on completion and closing, so ticks before the first event do nothing.
		/// </summary>
		public bool bIsBurning = false;
		private System.Windows.Forms.Label lbStatusText;
		private System.Windows.Forms.Label lbProgress;
		private System.Windows.Forms.Label lbStatus;
		private System.Windows.Forms.Button btnExit;
		private System.Windows.Forms.Panel panelStatus;
		private System.Windows.Forms.ProgressBar progressBar;
		private System.Windows.Forms.Label lbPercent;
		private System.ComponentModel.Container components = null;




// CD Burning component
public XPBurn.XPBurnCD xpBurn;




		/// <summary>
		/// Builds its own burning component; the handlers must be subscribed to that same instance,
		/// which OnBurnComplete later replaces.
		/// </summary>
		public FormCDWriter()
		{
			xpBurn = new XPBurnCD();
			InitializeComponent();
			// Add event handlers for XPBurn Control
			xpBurn.AddProgress +=new NotifyCDProgress(this.OnNotifyAddFile);
			xpBurn.BlockProgress +=new NotifyCDProgress(this.OnNotifyBlockProgress);
			xpBurn.PreparingBurn +=new NotifyEstimatedTime(this.OnPrepareBurn);
			xpBurn.ClosingDisc +=new NotifyEstimatedTime(this.OnClosingDisc);
			xpBurn.BurnComplete +=new NotifyCompletionStatus(this.OnBurnComplete);
			xpBurn.EraseComplete +=new NotifyCompletionStatus(this.OnEraseComplete);
			// link FolderControl to this form
			this.ctlFolder.fileListControl.formCDWriter = this;
			this.ctlFolder.treeView.formCDWriter = this;
			nCntStep = 0;
		}



		/// <summary>
		/// Uses the given component when it is not null, otherwise creates one, and subscribes the
		/// handlers to whichever instance is kept.
		/// </summary>
		public FormCDWriter(XPBurn.XPBurnCD objXPBurn)
		{
			if(null != objXPBurn)
			{
				xpBurn = objXPBurn;
			}
			else
			{
				xpBurn = new XPBurnCD();
			}
			
			InitializeComponent();
			
			// Add event handlers for XPBurn Control
			xpBurn.AddProgress +=new NotifyCDProgress(this.OnNotifyAddFile);
			xpBurn.BlockProgress +=new NotifyCDProgress(this.OnNotifyBlockProgress);
			xpBurn.PreparingBurn +=new NotifyEstimatedTime(this.OnPrepareBurn);
			xpBurn.ClosingDisc +=new NotifyEstimatedTime(this.OnClosingDisc);
			xpBurn.BurnComplete +=new NotifyCompletionStatus(this.OnBurnComplete);
			xpBurn.EraseComplete +=new NotifyCompletionStatus(this.OnEraseComplete);


			// link FolderControl to this form
			this.ctlFolder.fileListControl.formCDWriter = this;
			this.ctlFolder.treeView.formCDWriter = this;
			nCntStep = 0;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only designer components are released here; the timer and xpBurn are released in
			// FormCDWriter_Closing and OnExit.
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FormCDWriter));
			this.ctlFolder = new FolderControl();
			this.openFileDialog = new OpenFileDialog();
			this.btnFiles = new System.Windows.Forms.Button();
			this.tbFreeSpace = new System.Windows.Forms.TextBox();
			this.lbFreeSpace = new System.Windows.Forms.Label();
			this.btnEject = new System.Windows.Forms.Button();
			this.btnBurn = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.tbBurnTime = new System.Windows.Forms.TextBox();
			this.lbBurnTime = new System.Windows.Forms.Label();
			this.lbDrives = new System.Windows.Forms.Label();
			this.cbDrive = new System.Windows.Forms.ComboBox();
			this.lbBurnSpeed = new System.Windows.Forms.Label();
			this.tbBurnSpeed = new System.Windows.Forms.TextBox();
			this.lbMedia = new System.Windows.Forms.Label();
			this.tbDriveType = new System.Windows.Forms.TextBox();
			this.btnErase = new System.Windows.Forms.Button();
			this.cbEraseType = new System.Windows.Forms.ComboBox();
			this.btnRemoveFiles = new System.Windows.Forms.Button();
			this.lbDiscSpace = new System.Windows.Forms.Label();
			this.tbDiscSpace = new System.Windows.Forms.TextBox();
			this.lbSec = new System.Windows.Forms.Label();
			this.tbSelectedSpace = new System.Windows.Forms.TextBox();
			this.lbSelectedSpace = new System.Windows.Forms.Label();
			this.panelStatus = new System.Windows.Forms.Panel();
			this.lbPercent = new System.Windows.Forms.Label();
			this.lbStatus = new System.Windows.Forms.Label();
			this.lbProgress = new System.Windows.Forms.Label();
			this.lbStatusText = new System.Windows.Forms.Label();
			this.progressBar = new System.Windows.Forms.ProgressBar();
			this.btnExit = new System.Windows.Forms.Button();
			this.panelStatus.SuspendLayout();
			this.SuspendLayout();
			// 
			// ctlFolder
			// 
			this.ctlFolder.BackColor = System.Drawing.SystemColors.Control;
			this.ctlFolder.Location = new System.Drawing.Point(8, 8);
			this.ctlFolder.Name = "ctlFolder";
			this.ctlFolder.Size = new System.Drawing.Size(544, 466);
			this.ctlFolder.TabIndex = 0;
			// 
			// btnFiles
			// 
			this.btnFiles.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.btnFiles.Location = new System.Drawing.Point(559, 214);
			this.btnFiles.Name = "btnFiles";
			this.btnFiles.Size = new System.Drawing.Size(87, 24);
			this.btnFiles.TabIndex = 1;
			this.btnFiles.Text = "Add Files";
			this.btnFiles.Click += new System.EventHandler(this.btnFiles_Click);
			// 
			// tbFreeSpace
			// 
			this.tbFreeSpace.Location = new System.Drawing.Point(665, 272);
			this.tbFreeSpace.Name = "tbFreeSpace";
			this.tbFreeSpace.ReadOnly = true;
			this.tbFreeSpace.Size = new System.Drawing.Size(74, 20);
			this.tbFreeSpace.TabIndex = 2;
			this.tbFreeSpace.Text = "0";
			// 
			// lbFreeSpace
			// 
			this.lbFreeSpace.Location = new System.Drawing.Point(556, 275);
			this.lbFreeSpace.Name = "lbFreeSpace";
			this.lbFreeSpace.Size = new System.Drawing.Size(98, 16);
			this.lbFreeSpace.TabIndex = 3;
			this.lbFreeSpace.Text = "Free disc space";
			// 
			// btnEject
			// 
			this.btnEject.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.btnEject.Location = new System.Drawing.Point(682, 126);
			this.btnEject.Name = "btnEject";
			this.btnEject.Size = new System.Drawing.Size(57, 24);
			this.btnEject.TabIndex = 1;
			this.btnEject.Text = "Eject";
			this.btnEject.Click += new System.EventHandler(this.btnEject_Click);
			// 
			// btnBurn
			// 
			this.btnBurn.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.btnBurn.Location = new System.Drawing.Point(560, 126);
			this.btnBurn.Name = "btnBurn";
			this.btnBurn.Size = new System.Drawing.Size(57, 24);
			this.btnBurn.TabIndex = 4;
			this.btnBurn.Text = "Burn";
			this.btnBurn.Click += new System.EventHandler(this.btnBurn_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.Enabled = false;
			this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.btnCancel.Location = new System.Drawing.Point(621, 126);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(57, 24);
			this.btnCancel.TabIndex = 4;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// tbBurnTime
			// 
			this.tbBurnTime.Location = new System.Drawing.Point(61, 83);
			this.tbBurnTime.Name = "tbBurnTime";
			this.tbBurnTime.ReadOnly = true;
			this.tbBurnTime.Size = new System.Drawing.Size(42, 20);
			this.tbBurnTime.TabIndex = 5;
			this.tbBurnTime.Text = "";
			// 
			// lbBurnTime
			// 
			this.lbBurnTime.Location = new System.Drawing.Point(2, 86);
			this.lbBurnTime.Name = "lbBurnTime";
			this.lbBurnTime.Size = new System.Drawing.Size(65, 16);
			this.lbBurnTime.TabIndex = 3;
			this.lbBurnTime.Text = "Total time:";
			// 
			// lbDrives
			// 
			this.lbDrives.Location = new System.Drawing.Point(557, 11);
			this.lbDrives.Name = "lbDrives";
			this.lbDrives.Size = new System.Drawing.Size(61, 16);
			this.lbDrives.TabIndex = 3;
			this.lbDrives.Text = "Burn Drive";
			// 
			// cbDrive
			// 
			this.cbDrive.Location = new System.Drawing.Point(623, 8);
			this.cbDrive.Name = "cbDrive";
			this.cbDrive.Size = new System.Drawing.Size(117, 21);
			this.cbDrive.TabIndex = 8;
			this.cbDrive.SelectedIndexChanged += new System.EventHandler(this.cbDrive_SelectedIndexChanged);
			// 
			// lbBurnSpeed
			// 
			this.lbBurnSpeed.Location = new System.Drawing.Point(557, 35);
			this.lbBurnSpeed.Name = "lbBurnSpeed";
			this.lbBurnSpeed.Size = new System.Drawing.Size(65, 16);
			this.lbBurnSpeed.TabIndex = 3;
			this.lbBurnSpeed.Text = "Burn Speed";
			// 
			// tbBurnSpeed
			// 
			this.tbBurnSpeed.Location = new System.Drawing.Point(623, 32);
			this.tbBurnSpeed.Name = "tbBurnSpeed";
			this.tbBurnSpeed.ReadOnly = true;
			this.tbBurnSpeed.Size = new System.Drawing.Size(40, 20);
			this.tbBurnSpeed.TabIndex = 9;
			this.tbBurnSpeed.Text = "4";
			// 
			// lbMedia
			// 
			this.lbMedia.Location = new System.Drawing.Point(557, 57);
			this.lbMedia.Name = "lbMedia";
			this.lbMedia.Size = new System.Drawing.Size(63, 16);
			this.lbMedia.TabIndex = 3;
			this.lbMedia.Text = "Drive Type";
			// 
			// tbDriveType
			// 
			this.tbDriveType.Location = new System.Drawing.Point(623, 56);
			this.tbDriveType.Name = "tbDriveType";
			this.tbDriveType.ReadOnly = true;
			this.tbDriveType.Size = new System.Drawing.Size(117, 20);
			this.tbDriveType.TabIndex = 9;
			this.tbDriveType.Text = "";
			// 
			// btnErase
			// 
			this.btnErase.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.btnErase.Location = new System.Drawing.Point(560, 97);
			this.btnErase.Name = "btnErase";
			this.btnErase.Size = new System.Drawing.Size(57, 24);
			this.btnErase.TabIndex = 4;
			this.btnErase.Text = "Erase";
			this.btnErase.Click += new System.EventHandler(this.btnErase_Click);
			// 
			// cbEraseType
			// 
			this.cbEraseType.Location = new System.Drawing.Point(622, 98);
			this.cbEraseType.Name = "cbEraseType";
			this.cbEraseType.Size = new System.Drawing.Size(118, 21);
			this.cbEraseType.TabIndex = 8;
			// 
			// btnRemoveFiles
			// 
			this.btnRemoveFiles.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.btnRemoveFiles.Location = new System.Drawing.Point(653, 214);
			this.btnRemoveFiles.Name = "btnRemoveFiles";
			this.btnRemoveFiles.Size = new System.Drawing.Size(87, 24);
			this.btnRemoveFiles.TabIndex = 1;
			this.btnRemoveFiles.Text = "Remove Files";
			this.btnRemoveFiles.Click += new System.EventHandler(this.btnRemoveFiles_Click);
			// 
			// lbDiscSpace
			// 
			this.lbDiscSpace.Location = new System.Drawing.Point(556, 297);
			this.lbDiscSpace.Name = "lbDiscSpace";
			this.lbDiscSpace.Size = new System.Drawing.Size(100, 16);
			this.lbDiscSpace.TabIndex = 3;
			this.lbDiscSpace.Text = "Total disc space";
			// 
			// tbDiscSpace
			// 
			this.tbDiscSpace.Location = new System.Drawing.Point(665, 295);
			this.tbDiscSpace.Name = "tbDiscSpace";
			this.tbDiscSpace.ReadOnly = true;
			this.tbDiscSpace.Size = new System.Drawing.Size(74, 20);
			this.tbDiscSpace.TabIndex = 2;
			this.tbDiscSpace.Text = "0";
			// 
			// lbSec
			// 
			this.lbSec.AutoSize = true;
			this.lbSec.Location = new System.Drawing.Point(108, 86);
			this.lbSec.Name = "lbSec";
			this.lbSec.Size = new System.Drawing.Size(46, 16);
			this.lbSec.TabIndex = 7;
			this.lbSec.Text = "seconds";
			// 
			// tbSelectedSpace
			// 
			this.tbSelectedSpace.Location = new System.Drawing.Point(665, 249);
			this.tbSelectedSpace.Name = "tbSelectedSpace";
			this.tbSelectedSpace.ReadOnly = true;
			this.tbSelectedSpace.Size = new System.Drawing.Size(74, 20);
			this.tbSelectedSpace.TabIndex = 2;
			this.tbSelectedSpace.Text = "0";
			// 
			// lbSelectedSpace
			// 
			this.lbSelectedSpace.Location = new System.Drawing.Point(556, 250);
			this.lbSelectedSpace.Name = "lbSelectedSpace";
			this.lbSelectedSpace.Size = new System.Drawing.Size(107, 16);
			this.lbSelectedSpace.TabIndex = 3;
			this.lbSelectedSpace.Text = "Selected files space";
			// 
			// panelStatus
			// 
			this.panelStatus.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.panelStatus.Controls.Add(this.tbBurnTime);
			this.panelStatus.Controls.Add(this.lbPercent);
			this.panelStatus.Controls.Add(this.lbStatus);
			this.panelStatus.Controls.Add(this.lbProgress);
			this.panelStatus.Controls.Add(this.lbStatusText);
			this.panelStatus.Controls.Add(this.progressBar);
			this.panelStatus.Controls.Add(this.lbSec);
			this.panelStatus.Controls.Add(this.lbBurnTime);
			this.panelStatus.Location = new System.Drawing.Point(558, 322);
			this.panelStatus.Name = "panelStatus";
			this.panelStatus.Size = new System.Drawing.Size(181, 113);
			this.panelStatus.TabIndex = 10;
			// 
			// lbPercent
			// 
			this.lbPercent.Location = new System.Drawing.Point(55, 5);
			this.lbPercent.Name = "lbPercent";
			this.lbPercent.Size = new System.Drawing.Size(52, 15);
			this.lbPercent.TabIndex = 11;
			// 
			// lbStatus
			// 
			this.lbStatus.Location = new System.Drawing.Point(5, 42);
			this.lbStatus.Name = "lbStatus";
			this.lbStatus.Size = new System.Drawing.Size(40, 16);
			this.lbStatus.TabIndex = 10;
			this.lbStatus.Text = "Status:";
			// 
			// lbProgress
			// 
			this.lbProgress.Location = new System.Drawing.Point(3, 5);
			this.lbProgress.Name = "lbProgress";
			this.lbProgress.Size = new System.Drawing.Size(53, 16);
			this.lbProgress.TabIndex = 9;
			this.lbProgress.Text = "Progress:";
			// 
			// lbStatusText
			// 
			this.lbStatusText.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.lbStatusText.Location = new System.Drawing.Point(6, 59);
			this.lbStatusText.Name = "lbStatusText";
			this.lbStatusText.Size = new System.Drawing.Size(165, 16);
			this.lbStatusText.TabIndex = 8;
			// 
			// progressBar
			// 
			this.progressBar.Location = new System.Drawing.Point(6, 22);
			this.progressBar.Name = "progressBar";
			this.progressBar.Size = new System.Drawing.Size(165, 12);
			this.progressBar.TabIndex = 0;
			// 
			// btnExit
			// 
			this.btnExit.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnExit.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.btnExit.Location = new System.Drawing.Point(663, 450);
			this.btnExit.Name = "btnExit";
			this.btnExit.Size = new System.Drawing.Size(76, 24);
			this.btnExit.TabIndex = 11;
			this.btnExit.Text = "Exit";
			this.btnExit.Click += new System.EventHandler(this.btnExit_Click);
			// 
			// FormCDWriter
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(746, 482);
			this.Controls.Add(this.btnExit);
			this.Controls.Add(this.tbBurnSpeed);
			this.Controls.Add(this.tbFreeSpace);
			this.Controls.Add(this.tbDriveType);
			this.Controls.Add(this.tbDiscSpace);
			this.Controls.Add(this.tbSelectedSpace);
			this.Controls.Add(this.cbDrive);
			this.Controls.Add(this.btnBurn);
			this.Controls.Add(this.lbFreeSpace);
			this.Controls.Add(this.btnFiles);
			this.Controls.Add(this.ctlFolder);
			this.Controls.Add(this.btnEject);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.lbDrives);
			this.Controls.Add(this.lbBurnSpeed);
			this.Controls.Add(this.lbMedia);
			this.Controls.Add(this.btnErase);
			this.Controls.Add(this.cbEraseType);
			this.Controls.Add(this.btnRemoveFiles);
			this.Controls.Add(this.lbDiscSpace);
			this.Controls.Add(this.lbSelectedSpace);
			this.Controls.Add(this.panelStatus);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "FormCDWriter";
			this.Text = "Smart Digital Photo - CD Burning";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.FormCDWriter_Closing);
			this.Load += new System.EventHandler(this.FormCDWriter_Load);
			this.Closed += new System.EventHandler(this.FormCDWriter_Closed);
			this.panelStatus.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion
		
		/// <summary>
		/// Shows a multi-select image picker and passes the chosen paths to the folder control.
		/// </summary>
		private void btnFiles_Click(object sender, System.EventArgs e)
		{
			// filter
			openFileDialog.Filter = "Bitmap files (*.bmp)|*.bmp|" +
									"Jpeg files (*.jpg)|*.jpg|" +
									"Gif files (*.gif)|*.gif|" +
									"TIFF files (*.tif)|*.tif|" +
									"PNG files (*.png)|*.png|" +
									"DICOM files (*.dcm)|*.dcm|" +
									"All valid files (*.*)|*.*";
			// default selection in registry ?
			string filterIdx = RegistryManager.ReadFromRegistry(Registry.CurrentUser, "Software\\SmartDigitalPhoto", "FileFilterIndex", "2");
			// Filter indexes are 1-based, so the stored default "2" selects the Jpeg entry.
			openFileDialog.FilterIndex = Convert.ToInt32(filterIdx);
			openFileDialog.Multiselect = true;
			openFileDialog.RestoreDirectory = true;
			// show and wait
			if(DialogResult.OK == openFileDialog.ShowDialog())
			{
				// The filter index is saved only when the user confirms the dialog.
				RegistryManager.WriteToRegistry(Registry.CurrentUser, "Software\\SmartDigitalPhoto", "FileFilterIndex", openFileDialog.FilterIndex.ToString());
				this.ctlFolder.AddFiles(openFileDialog.FileNames);
			}			
		}
		private void FormCDWriter_Load(object sender, System.EventArgs e)
		{
			// Any exception while reading drive data shows a single message and leaves the
			// remaining fields and the erase list unset.
			try
			{
				// Whow free disc space in MB
				this.tbFreeSpace.Text = this.xpBurn.FreeDiscSpace.ToString() + " MB";
				// Whow total size of current media (in MB)
				this.tbDiscSpace.Text = ( (float)this.xpBurn.DiscSpace / 1000.00f ).ToString() + " MB";
				// whow available physical drives
				foreach (string strDrive in this.xpBurn.RecorderDrives)
				{
					cbDrive.Items.Add(strDrive);
				}
				// Whow default burning drive
				cbDrive.SelectedItem = this.xpBurn.BurnerDrive;
				// The tree view receives the combo box index of the component's default burner
				// drive.
				this.ctlFolder.treeView.SetActiveBurnDrive(this.cbDrive.SelectedIndex);
				// whow default burning speed
				this.tbBurnSpeed.Text = this.xpBurn.WriteSpeed.ToString();
				//whow drive type
				this.tbDriveType.Text = this.xpBurn.ProductID;
				// whow erase types
				cbEraseType.Items.Add("Quick Erase Type");
				cbEraseType.Items.Add("Full Erase Type");
				// Quick erase must stay at index 0, because btnErase_Click treats any other index
				// as a full erase.
				cbEraseType.SelectedIndex = 0;
				this.bIsBurning = false;

			}
			catch
			{
				MessageBox.Show(this, "Can't created XPBurn componet!");
			}
		}

		private void btnEject_Click(object sender, System.EventArgs e)
		{
			if(null != this.xpBurn)
			{
				this.xpBurn.Eject();
			}
		}

		private void btnBurn_Click(object sender, System.EventArgs e)
		{
			// Cleared so the timer shows nothing until the component's first progress event sets
			// it again.
			bIsBurning = false;
			try
			{

				// This checks fileMap, while the files actually added come from ctlFolder.Files,
				// which has its own empty check below.
				if(this.ctlFolder.fileListControl.fileMap.Count == 0)
				{
					MessageBox.Show(this, "There is no selected files to burn !", "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
					return;
				}
				string question = "Do you want to burn the selected files ?"; 
				if(DialogResult.No == MessageBox.Show(this, question, "", MessageBoxButtons.YesNo, MessageBoxIcon.Question))
					return;

				nCntStep = 0;
				
				// USE dictionary
				IDictionaryEnumerator garb = this.ctlFolder.Files.GetEnumerator();
				string fileName; // file name from thumbnails collection
				string path;     // path to image
				// Each key is the name used on the disc and each value the source path; two
				// adjacent backslashes collapse to one before AddFile.
				while(garb.MoveNext())
				{
					fileName = (string)garb.Key;
					fileName = fileName.Replace("\\\\","\\");//Avoid "\Desktop" issue
					path = (string)garb.Value;
					path = path.Replace("\\\\","\\");//Avoid "\Desktop" issue
					this.xpBurn.AddFile(path, fileName);
				}	

				if(this.ctlFolder.Files.Count == 0)
				{
					return;
				}
				// Recording starts before the controls are disabled, so if it throws, the catch
				// block can restore everything through OnBurnComplete.
				this.xpBurn.RecordDisc(false, false);
			
				this.ctlFolder.Enabled = false;
				this.cbDrive.Enabled = false;
				this.btnBurn.Enabled = false;
				this.btnExit.Enabled = false;
				this.btnEject.Enabled = false;
				this.btnCancel.Enabled = true;
				this.cbEraseType.Enabled = false;
				this.btnFiles.Enabled = false;
				this.btnRemoveFiles.Enabled = false;


				// calculate estimated seconds
				float fDiskSize = (float)(this.ctlFolder.fileListControl.fileMap.DiskSize) / (1000.0f*1000.0f);
				// Seconds = size × 4 / (0.13 × write speed), rounded, with at least 60; e.g. size
				// 100 at speed 4 gives 400 / 0.52 ≈ 769.2, so 769, while size 5 gives 38, raised
				// to 60.
				this.nEstimatedTime = (int)( ((fDiskSize * 4.0f) / (0.13f * (float)(this.xpBurn.WriteSpeed))) + 0.5);
				if(this.nEstimatedTime < 60)
				{
					this.nEstimatedTime = 60;
				}
				progressBar.Minimum = 0;
				progressBar.Maximum = 100;
				this.nProcessingTime = 0;
				TimerCallback timerDelegate = new TimerCallback(RefreshStatus);
				// The first tick comes after one second; the callback runs on a thread-pool
				// thread.
				timer = new System.Threading.Timer(timerDelegate, this, 1000, 1000);
			}
			catch(Exception ex)
			{
				MessageBox.Show(this, ex.Message, "Smart Digital Photo", MessageBoxButtons.OK, MessageBoxIcon.Error);
				// Passing status 0 reuses the completion path to re-enable the controls and
				// replace the component.
				this.OnBurnComplete((uint)0);
			}
		}
		// refresh status panel
		static private void RefreshStatus(object obj)
		{
			// The timer passes the form itself as state.
			FormCDWriter cdFrm = (FormCDWriter)obj;
			// controls are only updated on the thread that owns the form
			if(cdFrm.InvokeRequired)
			{
				// The timer thread can't touch controls, so the call is reposted to the UI thread
				// and that second call does the work.
				cdFrm.BeginInvoke(new TimerCallback(RefreshStatus), new object[] { obj });
				return;
			}
			// check if burning is over
			if(!cdFrm.bIsBurning){ return;}
			// update time
			cdFrm.nProcessingTime++;
			int time = cdFrm.nProcessingTime;
			cdFrm.tbBurnTime.Text = time.ToString();
			//update progress bar
			int progress = 0;
			if(cdFrm.nEstimatedTime > 0)
			{
				// Elapsed share of the estimate, rounded; e.g. 30 of 60 seconds gives 50.
				progress = (int)( ((float)(cdFrm.nProcessingTime)*100.0f / (float)cdFrm.nEstimatedTime) + 0.5f );
			}
			// Capped at 99 so that only a completion handler shows 100; e.g. 70 of 60 seconds
			// gives 117, shown as 99.
			if(progress < 99)
			{
				cdFrm.progressBar.Value = progress;
			}
			else
			{
				cdFrm.progressBar.Value = 99;
			}
			cdFrm.lbPercent.Text = cdFrm.progressBar.Value.ToString() + "%";
		}
		// cancel burning
		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			// Nothing is re-enabled here; the controls stay disabled until a completion handler
			// runs.
			this.xpBurn.Cancel = true;
		}

		// This method is called when a new file is added to the CD burning image.
		public void OnNotifyAddFile(int nCompletedSteps, int nTotalSteps)
		{
			// Any progress event marks the operation active so RefreshStatus starts counting; the
			// step arguments are ignored, and nCntStep just counts events.
			bIsBurning = true;
			this.nCntStep += 1; // count steps
			this.lbStatusText.Text = "Adding the selected files.";
		}

		public void OnNotifyBlockProgress(int nCompletedSteps, int nTotalSteps)
		{
			bIsBurning = true;
			this.nCntStep += 1; // count steps
			this.lbStatusText.Text = "Block progress.";
		}

		public void OnClosingDisc(int nEstimatedSeconds)
		{
			// The component's estimate is ignored; nEstimatedTime keeps the value computed when
			// the burn started.
			bIsBurning = true;
			this.lbStatusText.Text = "Closing Disc.";
		}

		public void OnPrepareBurn(int nEstimatedSeconds)
		{
			bIsBurning = true;
			this.lbStatusText.Text = "Burn preparing.";
		}

		/// <summary>
		/// Serves both as the component's completion handler and as the error path of
		/// btnBurn_Click.
		/// </summary>
		public void OnBurnComplete(uint nStatus)
		{
			this.lbStatusText.Text = "Burn completed.";
			bIsBurning = false;
			this.progressBar.Value = 100;
			this.lbPercent.Text = "100%";
			// Stopping the timer first keeps a pending tick from overwriting the final 100%.
			if(null != this.timer)
			{
				this.timer.Dispose();
				this.timer = null;
			}
			this.ctlFolder.Enabled = true;
			this.cbDrive.Enabled = true;
			this.btnBurn.Enabled = true;
			this.btnExit.Enabled = true;
			this.btnEject.Enabled = true;
			this.btnCancel.Enabled = false;
			this.cbEraseType.Enabled = true;
			this.btnFiles.Enabled = true;
			this.btnRemoveFiles.Enabled = true;
			this.lbStatusText.Text = "";
			this.tbBurnTime.Text = "";
			// Dispose Burning control
			this.xpBurn.Dispose();
			// The used component is disposed and replaced by a new instance, which needs all six
			// handlers subscribed again before the disc space fields are reread from it.
			this.xpBurn = null;
			System.GC.Collect();
			this.xpBurn = new XPBurn.XPBurnCD();
			// Add event handlers for XPBurn Control
			xpBurn.AddProgress +=new NotifyCDProgress(this.OnNotifyAddFile);
			xpBurn.BlockProgress +=new NotifyCDProgress(this.OnNotifyBlockProgress);
			xpBurn.PreparingBurn +=new NotifyEstimatedTime(this.OnPrepareBurn);
			xpBurn.ClosingDisc +=new NotifyEstimatedTime(this.OnClosingDisc);
			xpBurn.BurnComplete +=new NotifyCompletionStatus(this.OnBurnComplete);
			xpBurn.EraseComplete +=new NotifyCompletionStatus(this.OnEraseComplete);
			// Whow free disc space in MB
			this.tbFreeSpace.Text = this.xpBurn.FreeDiscSpace.ToString() + " MB";
			// Whow total size of current media (in MB)
			this.tbDiscSpace.Text = ( (float)this.xpBurn.DiscSpace / 1000.00f ).ToString() + " MB";
			nCntStep = 0;
			this.progressBar.Value = 0;
			this.lbPercent.Text = "";
			// The burned selection is emptied and the list redrawn.
			this.ctlFolder.fileListControl.fileMap.Clear();
			this.ctlFolder.fileListControl.RefreshContent();
		}

		/// <summary>
		/// Unlike burn completion, keeps the same component and the file list and leaves the
		/// progress bar as it is.
		/// </summary>
		public void OnEraseComplete(uint nStatus)
		{
			this.lbStatusText.Text = "Erase completed.";
			bIsBurning = false;
			if(null != this.timer)
			{
				this.timer.Dispose();
				this.timer = null;
			}
			this.ctlFolder.Enabled = true;
			this.cbDrive.Enabled = true;
			this.btnBurn.Enabled = true;
			this.btnExit.Enabled = true;
			this.btnEject.Enabled = true;
			this.btnCancel.Enabled = false;
			this.cbEraseType.Enabled = true;
			this.btnFiles.Enabled = true;
			this.btnRemoveFiles.Enabled = true;
			this.lbStatusText.Text = "";
			this.tbBurnTime.Text = "";
			this.ctlFolder.fileListControl.RefreshContent();
		}

		private void cbDrive_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Keeps the tree view's active drive in step with the combo box index.
			this.ctlFolder.treeView.SetActiveBurnDrive(cbDrive.SelectedIndex);
		}

		private void btnRemoveFiles_Click(object sender, System.EventArgs e)
		{
			// Reuses the folder control's delete menu handler, passing null sender and arguments.
			this.ctlFolder.menuItemDelete_Click(null, null);
		}

		private void btnErase_Click(object sender, System.EventArgs e)
		{
			try
			{
				XPBurn.EraseKind cdEraseKind = XPBurn.EraseKind.edrQuickErase;
				// Any index other than 0 means a full erase.
				bool isFullErase = !(this.cbEraseType.SelectedIndex == 0);
				string strMessage = "Do you want to erase current media using Erase Type: ";
				if(isFullErase)
				{
					strMessage = strMessage + "Full ?";
					cdEraseKind = XPBurn.EraseKind.edrFullErase;
				}
				else
				{
					strMessage = strMessage + "Quick ?";
				}
				if(DialogResult.No == MessageBox.Show(this, strMessage, "", MessageBoxButtons.YesNo, MessageBoxIcon.Question))
					return;

				// The erase starts before the controls are disabled, so if it throws, the catch
				// block leaves the form usable.
				this.xpBurn.Erase(cdEraseKind);
				this.lbStatusText.Text = "Erasing";

				// Set directly, so ticks count from the first second; nEstimatedTime still holds
				// the last burn's value, or 0 before any burn, in which case the bar stays at 0.
				this.bIsBurning = true;
				TimerCallback timerDelegate = new TimerCallback(RefreshStatus);
				this.timer = new System.Threading.Timer(timerDelegate, this, 1000, 1000);

				this.ctlFolder.Enabled = false;
				this.cbDrive.Enabled = false;
				this.btnBurn.Enabled = false;
				this.btnExit.Enabled = false;
				this.btnEject.Enabled = false;
				this.btnCancel.Enabled = true;
				this.cbEraseType.Enabled = false;
				this.btnFiles.Enabled = false;
				this.btnRemoveFiles.Enabled = false;
			}
			catch(Exception ex)
			{
				MessageBox.Show(this, ex.Message, "Smart Digital Photo", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}
		// refresh total selected space in this window
		public void RefreshSelectedSpace()
		{
			// DiskSize is divided by 1,000,000 and rounded to two places; e.g. 2,345,678 shows as
			// 2.35 MB.
			float tmpSpace = (float)(this.ctlFolder.fileListControl.fileMap.DiskSize) / (1000.0f*1000.0f);
			this.tbSelectedSpace.Text = Math.Round(tmpSpace, 2).ToString() + " MB";
		}
		// liberate XPBurn control when the form is closing
		private void FormCDWriter_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// The timer is stopped before the component is released, so no later tick runs against
			// a closing form.
			bIsBurning = false;
			if(null != this.timer)
			{
				this.timer.Dispose();
				this.timer = null;
			}
			if(null != this.xpBurn)
			{
				this.xpBurn.Dispose();
				this.xpBurn = null;
				System.GC.Collect();
			}	
		}

		// liberate XPBUrn control when the form is completed
		public void OnExit()
		{
			// The null check makes a second release, or a release after closing, do nothing.
			if(null != this.xpBurn)
			{
				this.xpBurn.Dispose();
				this.xpBurn = null;
				System.GC.Collect();				
			}
		}
		private void btnExit_Click(object sender, System.EventArgs e)
		{
			// Close raises Closing, which releases the timer and component, then Closed.
			this.Close();
		}
		private void FormCDWriter_Closed(object sender, System.EventArgs e)
		{
			// Owner is set only when the form was shown with an owner; that window is repainted
			// after this one closes.
			if(null != base.Owner)
			{
				base.Owner.Refresh();
			}
		}
    }
}
