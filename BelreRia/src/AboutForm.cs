/*
 * Shows a fixed-size About dialog with the product name, build number and license status, and
 * closes when the user presses a mouse button on the form or on several of its labels. The caller
 * should set Licensed and RegistrationPath before showing the form, because AboutForm_Load reads
 * both. When licensed, the form shows the activation key stored under that path. Otherwise it
 * works out the trial days left from a tick count kept in the current user's registry.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Microsoft.Win32;

namespace BelreRia
{
	public class AboutForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label labelName;
		private System.Windows.Forms.Label labelRights;
		private System.Windows.Forms.Label labelSupport;
		private System.Windows.Forms.LinkLabel linkCompany;
		private System.Windows.Forms.LinkLabel linkMail;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Label lblLicense;
		private System.Windows.Forms.Label labelLic;
		private bool bLicensed;
		private string strRegPath;
		private System.Windows.Forms.Label lbBuild;
		private System.Windows.Forms.PictureBox pictureBoxSplash;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public AboutForm()
		{
			bLicensed = false;
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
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
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(AboutForm));
			this.labelName = new System.Windows.Forms.Label();
			this.labelRights = new System.Windows.Forms.Label();
			this.labelSupport = new System.Windows.Forms.Label();
			this.linkCompany = new System.Windows.Forms.LinkLabel();
			this.linkMail = new System.Windows.Forms.LinkLabel();
			this.panel1 = new System.Windows.Forms.Panel();
			this.lblLicense = new System.Windows.Forms.Label();
			this.labelLic = new System.Windows.Forms.Label();
			this.lbBuild = new System.Windows.Forms.Label();
			this.pictureBoxSplash = new System.Windows.Forms.PictureBox();
			this.SuspendLayout();
			// 
			// labelName
			// 
			this.labelName.Font = new System.Drawing.Font("Verdana", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelName.ForeColor = System.Drawing.Color.Black;
			this.labelName.Location = new System.Drawing.Point(184, 18);
			this.labelName.Name = "labelName";
			this.labelName.Size = new System.Drawing.Size(236, 23);
			this.labelName.TabIndex = 1;
			this.labelName.Text = "Smart Digital Photo 1.1";
			this.labelName.MouseDown += new System.Windows.Forms.MouseEventHandler(this.AboutForm_MouseDown);
			// 
			// labelRights
			// 
			this.labelRights.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelRights.ForeColor = System.Drawing.Color.Black;
			this.labelRights.Location = new System.Drawing.Point(182, 70);
			this.labelRights.Name = "labelRights";
			this.labelRights.Size = new System.Drawing.Size(232, 22);
			this.labelRights.TabIndex = 2;
			this.labelRights.Text = "Contoso Software All rights reserved";
			this.labelRights.MouseDown += new System.Windows.Forms.MouseEventHandler(this.AboutForm_MouseDown);
			// 
			// labelSupport
			// 
			this.labelSupport.Location = new System.Drawing.Point(8, 159);
			this.labelSupport.Name = "labelSupport";
			this.labelSupport.Size = new System.Drawing.Size(144, 16);
			this.labelSupport.TabIndex = 4;
			this.labelSupport.Text = "Support && Contacts";
			this.labelSupport.MouseDown += new System.Windows.Forms.MouseEventHandler(this.AboutForm_MouseDown);
			// 
			// linkCompany
			// 
			this.linkCompany.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.linkCompany.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
			this.linkCompany.Location = new System.Drawing.Point(9, 188);
			this.linkCompany.Name = "linkCompany";
			this.linkCompany.Size = new System.Drawing.Size(194, 18);
			this.linkCompany.TabIndex = 5;
			this.linkCompany.TabStop = true;
			this.linkCompany.Text = "http://www.vendor.example";
			this.linkCompany.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkCompany_LinkClicked);
			// 
			// linkMail
			// 
			this.linkMail.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.linkMail.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
			this.linkMail.Location = new System.Drawing.Point(249, 188);
			this.linkMail.Name = "linkMail";
			this.linkMail.Size = new System.Drawing.Size(173, 18);
			this.linkMail.TabIndex = 6;
			this.linkMail.TabStop = true;
			this.linkMail.Text = "support@vendor.example";
			this.linkMail.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkMail_LinkClicked);
			// 
			// panel1
			// 
			this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panel1.Location = new System.Drawing.Point(11, 179);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(393, 3);
			this.panel1.TabIndex = 7;
			this.panel1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.AboutForm_MouseDown);
			// 
			// lblLicense
			// 
			this.lblLicense.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblLicense.Location = new System.Drawing.Point(65, 108);
			this.lblLicense.Name = "lblLicense";
			this.lblLicense.Size = new System.Drawing.Size(338, 36);
			this.lblLicense.TabIndex = 8;
			this.lblLicense.Text = "Trial";
			// 
			// labelLic
			// 
			this.labelLic.AutoSize = true;
			this.labelLic.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelLic.Location = new System.Drawing.Point(8, 109);
			this.labelLic.Name = "labelLic";
			this.labelLic.Size = new System.Drawing.Size(51, 17);
			this.labelLic.TabIndex = 9;
			this.labelLic.Text = "License:";
			// 
			// lbBuild
			// 
			this.lbBuild.Location = new System.Drawing.Point(187, 47);
			this.lbBuild.Name = "lbBuild";
			this.lbBuild.Size = new System.Drawing.Size(201, 18);
			this.lbBuild.TabIndex = 10;
			this.lbBuild.Text = "Build: ";
			this.lbBuild.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// pictureBoxSplash
			// 
			this.pictureBoxSplash.BackColor = System.Drawing.SystemColors.ControlLightLight;
			this.pictureBoxSplash.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.pictureBoxSplash.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxSplash.Image")));
			this.pictureBoxSplash.Location = new System.Drawing.Point(9, 8);
			this.pictureBoxSplash.Name = "pictureBoxSplash";
			this.pictureBoxSplash.Size = new System.Drawing.Size(154, 88);
			this.pictureBoxSplash.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.pictureBoxSplash.TabIndex = 12;
			this.pictureBoxSplash.TabStop = false;
			// 
			// AboutForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.SystemColors.Control;
			this.ClientSize = new System.Drawing.Size(416, 208);
			this.Controls.Add(this.pictureBoxSplash);
			this.Controls.Add(this.lbBuild);
			this.Controls.Add(this.labelLic);
			this.Controls.Add(this.lblLicense);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.linkMail);
			this.Controls.Add(this.linkCompany);
			this.Controls.Add(this.labelSupport);
			this.Controls.Add(this.labelRights);
			this.Controls.Add(this.labelName);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AboutForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Smart Digital Photo";
			this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.AboutForm_MouseDown);
			this.Load += new System.EventHandler(this.AboutForm_Load);
			this.ResumeLayout(false);

		}
		#endregion

		private void AboutForm_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			this.Close();
		}

		private void AboutForm_Load(object sender, System.EventArgs e)
		{
			string strVerRegPath = MainForm.strVersionRegPath;
			string strBuild = "";
			// The empty default lets a missing Build value fall through to the fixed build string
			// below.
			strBuild = RegistryManager.ReadFromRegistry(Registry.LocalMachine, strVerRegPath, "Build", "");
		    if (strBuild != "")
			{
				lbBuild.Text = lbBuild.Text + strBuild;
			}
			else
			{
				lbBuild.Text = lbBuild.Text + "1.1.1001";
			}

			if (bLicensed)
			{
				// The key is read from the current user's hive under the path set through
				// RegistrationPath.
				lblLicense.Text = RegistryManager.ReadFromRegistry(Registry.CurrentUser, strRegPath, "Activation Key", "");
			}
			else
			{
				DateTime date1 = DateTime.Now;
				string id = "";
				try
				{
					id = RegistryManager.ReadFromRegistry (Registry.CurrentUser, "SOFTWARE\\Microsoft\\Shared Settings", "ApplicationID", "");
					// The stored text is read as DateTime ticks, so a missing, empty or
					// non-numeric value throws and lands in the catch.
					date1 = new DateTime (Convert.ToInt64 (id));
				}
				catch
				{
					// Tomorrow makes the difference below just under minus one day, which Days
					// truncates to 0, so the label shows "30/30 days".
					date1 = DateTime.Now.AddDays(1);
				}
				TimeSpan diffTimeSpan = DateTime.Now - date1;
				// Days truncates toward zero. For example, a stored date 12.5 days ago gives 12,
				// which shows "18/30 days".
				string strLic = "UNREGISTERED TRIAL VERSION  " + (30 - diffTimeSpan.Days).ToString () + "/30 days";
				lblLicense.Text = strLic;
				lblLicense.ForeColor = Color.DarkRed;
			}

		}

		private void linkCompany_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			// The label text is handed to the shell as is, so it must stay a full URL.
			System.Diagnostics.Process.Start(linkCompany.Text);
		}

		private void linkMail_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			System.Diagnostics.Process.Start("mailto: " + linkMail.Text);
		}

		public bool Licensed
		{
			get
			{
				return bLicensed;
			}
			set
			{
				bLicensed = value;
			}
		}

		public string RegistrationPath
		{
			get
			{
				return strRegPath;
			}
			set
			{
				strRegPath = value;
			}
		}
		
	}
}
