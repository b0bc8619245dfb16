/*
 * Dialog for editing a 7×7 grid of integer weights plus a factor, a bias and red, green and blue
 * switches, which are packed into a CustomKernel and tried on an image through a delegate the
 * caller supplies. The caller sets Bitmap and m_Processor, shows the form, and reads Matrix once
 * OK is clicked. PrepareMatrix, Set all, Load, Save and the cell handler all visit the 49 boxes by
 * walking the panel's tab order from M11, so they share one row-major cell order. Editing a cell
 * clamps it to -999..999 and rewrites the factor box with the sum of all cells. Load and Save use
 * one space-separated line of 54 tokens in a .flt file.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;

namespace BelreRia
{
	/// <summary>
	/// Summary description for CustomFilter.
	/// </summary>
	public class CustomFilter : System.Windows.Forms.Form, IPreviewForm
	{
		private System.Windows.Forms.Button btnLoad;
		private System.Windows.Forms.Button btnSave;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnOK;

		/// <summary>
		/// Created in the constructor and refilled by PrepareMatrix on Preview and OK; Matrix can
		/// replace it from outside.
		/// </summary>
		private CustomKernel	matrix;
		/// <summary>
		/// Both are set to the same clone by the Bitmap setter; Preview then gives m_bmpPreview a
		/// fresh clone of the original each time.
		/// </summary>
		private Bitmap			m_bmpOriginal;
		private Bitmap			m_bmpPreview;
		/// <summary>
		/// Preview always passes true for bRefresh.
		/// </summary>
		public delegate void ImageProcessor( Bitmap bmpPreview, CustomKernel matrix, bool bRefresh );
		/// <summary>
		/// Assigned by the caller; while it is null, Preview only prepares the matrix and clones
		/// the image.
		/// </summary>
		public ImageProcessor	m_Processor;


		private System.Windows.Forms.Panel panelBack;
		private System.Windows.Forms.Button btnSetAll;
		private System.Windows.Forms.TextBox tbSetAll;
		private System.Windows.Forms.Button btnPreview;
		
		/// <summary>
		/// The 49 grid cells: by their Location, the first digit is the row (top to bottom) and the
		/// second the column (left to right). Their TabIndex values run 49..97 in row-major order,
		/// which the tab-order walks depend on.
		/// </summary>
		private System.Windows.Forms.TextBox M77;
		private System.Windows.Forms.TextBox M75;
		private System.Windows.Forms.TextBox M76;
		private System.Windows.Forms.TextBox M74;
		private System.Windows.Forms.TextBox M72;
		private System.Windows.Forms.TextBox M73;
		private System.Windows.Forms.TextBox M71;
		private System.Windows.Forms.TextBox M67;
		private System.Windows.Forms.TextBox M65;
		private System.Windows.Forms.TextBox M66;
		private System.Windows.Forms.TextBox M64;
		private System.Windows.Forms.TextBox M62;
		private System.Windows.Forms.TextBox M63;
		private System.Windows.Forms.TextBox M61;
		private System.Windows.Forms.TextBox M57;
		private System.Windows.Forms.TextBox M55;
		private System.Windows.Forms.TextBox M56;
		private System.Windows.Forms.TextBox M54;
		private System.Windows.Forms.TextBox M52;
		private System.Windows.Forms.TextBox M53;
		private System.Windows.Forms.TextBox M51;
		private System.Windows.Forms.TextBox M47;
		private System.Windows.Forms.TextBox M45;
		private System.Windows.Forms.TextBox M46;
		private System.Windows.Forms.TextBox M44;
		private System.Windows.Forms.TextBox M42;
		private System.Windows.Forms.TextBox M43;
		private System.Windows.Forms.TextBox M41;
		private System.Windows.Forms.TextBox M37;
		private System.Windows.Forms.TextBox M35;
		private System.Windows.Forms.TextBox M36;
		private System.Windows.Forms.TextBox M34;
		private System.Windows.Forms.TextBox M27;
		private System.Windows.Forms.TextBox M25;
		private System.Windows.Forms.TextBox M26;
		private System.Windows.Forms.TextBox M24;
		private System.Windows.Forms.TextBox M17;
		private System.Windows.Forms.TextBox M32;
		private System.Windows.Forms.TextBox M33;
		private System.Windows.Forms.TextBox M31;
		private System.Windows.Forms.TextBox M15;
		private System.Windows.Forms.TextBox M16;
		private System.Windows.Forms.TextBox M14;
		private System.Windows.Forms.TextBox M22;
		private System.Windows.Forms.TextBox M23;
		private System.Windows.Forms.TextBox M21;
		private System.Windows.Forms.TextBox M12;
		private System.Windows.Forms.TextBox M13;
		private System.Windows.Forms.TextBox M11;

		private System.Windows.Forms.GroupBox gbFilterParameters;
		private System.Windows.Forms.Label labelBias;
		private System.Windows.Forms.TextBox Offset;
		private System.Windows.Forms.TextBox Factor;
		private System.Windows.Forms.Label labelFactor;
		private System.Windows.Forms.GroupBox gbColorChannels;
		private System.Windows.Forms.Label lbG;
		private System.Windows.Forms.Label lbR;
		private System.Windows.Forms.Label lbB;
		private System.Windows.Forms.CheckBox cbR;
		private System.Windows.Forms.CheckBox cbG;
		private System.Windows.Forms.CheckBox cbB;
		private System.Windows.Forms.Label label1;

		/// <summary>
		/// Prefix of the window title; Load, Save and form load append " - " and a file name or
		/// "New".
		/// </summary>
		private string strTitle  = "User Defined Filter";
		
        /// <summary>
        /// Required designer variable.
        /// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// InitializeComponent must run first, because it creates the boxes that later handlers
		/// read.
		/// </summary>
		public CustomFilter()
		{
			InitializeComponent();

			matrix = new CustomKernel();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(CustomFilter));
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnLoad = new System.Windows.Forms.Button();
			this.btnSave = new System.Windows.Forms.Button();
			this.panelBack = new System.Windows.Forms.Panel();
			this.gbFilterParameters = new System.Windows.Forms.GroupBox();
			this.labelBias = new System.Windows.Forms.Label();
			this.Offset = new System.Windows.Forms.TextBox();
			this.Factor = new System.Windows.Forms.TextBox();
			this.labelFactor = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.gbColorChannels = new System.Windows.Forms.GroupBox();
			this.lbG = new System.Windows.Forms.Label();
			this.lbR = new System.Windows.Forms.Label();
			this.lbB = new System.Windows.Forms.Label();
			this.cbR = new System.Windows.Forms.CheckBox();
			this.cbG = new System.Windows.Forms.CheckBox();
			this.cbB = new System.Windows.Forms.CheckBox();
			this.M77 = new System.Windows.Forms.TextBox();
			this.M76 = new System.Windows.Forms.TextBox();
			this.M75 = new System.Windows.Forms.TextBox();
			this.M74 = new System.Windows.Forms.TextBox();
			this.M73 = new System.Windows.Forms.TextBox();
			this.M72 = new System.Windows.Forms.TextBox();
			this.M71 = new System.Windows.Forms.TextBox();
			this.M67 = new System.Windows.Forms.TextBox();
			this.M66 = new System.Windows.Forms.TextBox();
			this.M65 = new System.Windows.Forms.TextBox();
			this.M64 = new System.Windows.Forms.TextBox();
			this.M63 = new System.Windows.Forms.TextBox();
			this.M62 = new System.Windows.Forms.TextBox();
			this.M61 = new System.Windows.Forms.TextBox();
			this.M57 = new System.Windows.Forms.TextBox();
			this.M56 = new System.Windows.Forms.TextBox();
			this.M55 = new System.Windows.Forms.TextBox();
			this.M54 = new System.Windows.Forms.TextBox();
			this.M53 = new System.Windows.Forms.TextBox();
			this.M52 = new System.Windows.Forms.TextBox();
			this.M51 = new System.Windows.Forms.TextBox();
			this.M47 = new System.Windows.Forms.TextBox();
			this.M46 = new System.Windows.Forms.TextBox();
			this.M45 = new System.Windows.Forms.TextBox();
			this.M44 = new System.Windows.Forms.TextBox();
			this.M43 = new System.Windows.Forms.TextBox();
			this.M42 = new System.Windows.Forms.TextBox();
			this.M41 = new System.Windows.Forms.TextBox();
			this.M37 = new System.Windows.Forms.TextBox();
			this.M36 = new System.Windows.Forms.TextBox();
			this.M35 = new System.Windows.Forms.TextBox();
			this.M34 = new System.Windows.Forms.TextBox();
			this.M32 = new System.Windows.Forms.TextBox();
			this.M33 = new System.Windows.Forms.TextBox();
			this.M31 = new System.Windows.Forms.TextBox();
			this.M27 = new System.Windows.Forms.TextBox();
			this.M26 = new System.Windows.Forms.TextBox();
			this.M25 = new System.Windows.Forms.TextBox();
			this.M24 = new System.Windows.Forms.TextBox();
			this.M23 = new System.Windows.Forms.TextBox();
			this.M22 = new System.Windows.Forms.TextBox();
			this.M21 = new System.Windows.Forms.TextBox();
			this.M17 = new System.Windows.Forms.TextBox();
			this.M16 = new System.Windows.Forms.TextBox();
			this.M15 = new System.Windows.Forms.TextBox();
			this.M14 = new System.Windows.Forms.TextBox();
			this.M13 = new System.Windows.Forms.TextBox();
			this.M12 = new System.Windows.Forms.TextBox();
			this.M11 = new System.Windows.Forms.TextBox();
			this.btnSetAll = new System.Windows.Forms.Button();
			this.tbSetAll = new System.Windows.Forms.TextBox();
			this.btnPreview = new System.Windows.Forms.Button();
			this.panelBack.SuspendLayout();
			this.gbFilterParameters.SuspendLayout();
			this.gbColorChannels.SuspendLayout();
			this.SuspendLayout();
			// 
			// btnCancel
			// 
			this.btnCancel.BackColor = System.Drawing.Color.LightSteelBlue;
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnCancel.Location = new System.Drawing.Point(292, 216);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(57, 23);
			this.btnCancel.TabIndex = 57;
			this.btnCancel.Text = "Cancel";
			// 
			// btnOK
			// 
			this.btnOK.BackColor = System.Drawing.Color.LightSteelBlue;
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnOK.Location = new System.Drawing.Point(224, 216);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(57, 23);
			this.btnOK.TabIndex = 56;
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnLoad
			// 
			this.btnLoad.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnLoad.Location = new System.Drawing.Point(224, 174);
			this.btnLoad.Name = "btnLoad";
			this.btnLoad.Size = new System.Drawing.Size(57, 21);
			this.btnLoad.TabIndex = 53;
			this.btnLoad.Text = "Load";
			this.btnLoad.Click += new System.EventHandler(this.btnLoad_Click);
			// 
			// btnSave
			// 
			this.btnSave.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnSave.Location = new System.Drawing.Point(292, 174);
			this.btnSave.Name = "btnSave";
			this.btnSave.Size = new System.Drawing.Size(57, 21);
			this.btnSave.TabIndex = 54;
			this.btnSave.Text = "Save";
			this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
			// 
			// panelBack
			// 
			this.panelBack.BackColor = System.Drawing.Color.Silver;
			this.panelBack.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.panelBack.Controls.Add(this.gbFilterParameters);
			this.panelBack.Controls.Add(this.label1);
			this.panelBack.Controls.Add(this.gbColorChannels);
			this.panelBack.Controls.Add(this.M77);
			this.panelBack.Controls.Add(this.M76);
			this.panelBack.Controls.Add(this.M75);
			this.panelBack.Controls.Add(this.M74);
			this.panelBack.Controls.Add(this.M73);
			this.panelBack.Controls.Add(this.M72);
			this.panelBack.Controls.Add(this.M71);
			this.panelBack.Controls.Add(this.M67);
			this.panelBack.Controls.Add(this.M66);
			this.panelBack.Controls.Add(this.M65);
			this.panelBack.Controls.Add(this.M64);
			this.panelBack.Controls.Add(this.M63);
			this.panelBack.Controls.Add(this.M62);
			this.panelBack.Controls.Add(this.M61);
			this.panelBack.Controls.Add(this.M57);
			this.panelBack.Controls.Add(this.M56);
			this.panelBack.Controls.Add(this.M55);
			this.panelBack.Controls.Add(this.M54);
			this.panelBack.Controls.Add(this.M53);
			this.panelBack.Controls.Add(this.M52);
			this.panelBack.Controls.Add(this.M51);
			this.panelBack.Controls.Add(this.M47);
			this.panelBack.Controls.Add(this.M46);
			this.panelBack.Controls.Add(this.M45);
			this.panelBack.Controls.Add(this.M44);
			this.panelBack.Controls.Add(this.M43);
			this.panelBack.Controls.Add(this.M42);
			this.panelBack.Controls.Add(this.M41);
			this.panelBack.Controls.Add(this.M37);
			this.panelBack.Controls.Add(this.M36);
			this.panelBack.Controls.Add(this.M35);
			this.panelBack.Controls.Add(this.M34);
			this.panelBack.Controls.Add(this.M32);
			this.panelBack.Controls.Add(this.M33);
			this.panelBack.Controls.Add(this.M31);
			this.panelBack.Controls.Add(this.M27);
			this.panelBack.Controls.Add(this.M26);
			this.panelBack.Controls.Add(this.M25);
			this.panelBack.Controls.Add(this.M24);
			this.panelBack.Controls.Add(this.M23);
			this.panelBack.Controls.Add(this.M22);
			this.panelBack.Controls.Add(this.M21);
			this.panelBack.Controls.Add(this.M17);
			this.panelBack.Controls.Add(this.M16);
			this.panelBack.Controls.Add(this.M15);
			this.panelBack.Controls.Add(this.M14);
			this.panelBack.Controls.Add(this.M13);
			this.panelBack.Controls.Add(this.M12);
			this.panelBack.Controls.Add(this.M11);
			this.panelBack.Location = new System.Drawing.Point(16, 16);
			this.panelBack.Name = "panelBack";
			this.panelBack.Size = new System.Drawing.Size(345, 190);
			this.panelBack.TabIndex = 33;
			// 
			// gbFilterParameters
			// 
			this.gbFilterParameters.Controls.Add(this.labelBias);
			this.gbFilterParameters.Controls.Add(this.Offset);
			this.gbFilterParameters.Controls.Add(this.Factor);
			this.gbFilterParameters.Controls.Add(this.labelFactor);
			this.gbFilterParameters.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.gbFilterParameters.Location = new System.Drawing.Point(207, 4);
			this.gbFilterParameters.Name = "gbFilterParameters";
			this.gbFilterParameters.Size = new System.Drawing.Size(124, 85);
			this.gbFilterParameters.TabIndex = 98;
			this.gbFilterParameters.TabStop = false;
			this.gbFilterParameters.Text = "Filter parameters";
			// 
			// labelBias
			// 
			this.labelBias.BackColor = System.Drawing.Color.Silver;
			this.labelBias.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.labelBias.Location = new System.Drawing.Point(49, 50);
			this.labelBias.Name = "labelBias";
			this.labelBias.Size = new System.Drawing.Size(31, 16);
			this.labelBias.TabIndex = 52;
			this.labelBias.Text = "Bias:";
			this.labelBias.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// Offset
			// 
			this.Offset.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(206)), ((System.Byte)(204)), ((System.Byte)(189)));
			this.Offset.Location = new System.Drawing.Point(80, 48);
			this.Offset.Name = "Offset";
			this.Offset.Size = new System.Drawing.Size(36, 20);
			this.Offset.TabIndex = 54;
			this.Offset.Text = "0";
			this.Offset.Validating += new System.ComponentModel.CancelEventHandler(this.Offset_Validating);
			// 
			// Factor
			// 
			this.Factor.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(206)), ((System.Byte)(204)), ((System.Byte)(189)));
			this.Factor.Location = new System.Drawing.Point(80, 24);
			this.Factor.Name = "Factor";
			this.Factor.Size = new System.Drawing.Size(36, 20);
			this.Factor.TabIndex = 53;
			this.Factor.Text = "1";
			this.Factor.Validating += new System.ComponentModel.CancelEventHandler(this.Factor_Validating);
			// 
			// labelFactor
			// 
			this.labelFactor.BackColor = System.Drawing.Color.Silver;
			this.labelFactor.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.labelFactor.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.labelFactor.Location = new System.Drawing.Point(3, 26);
			this.labelFactor.Name = "labelFactor";
			this.labelFactor.Size = new System.Drawing.Size(80, 16);
			this.labelFactor.TabIndex = 51;
			this.labelFactor.Text = "Division factor:";
			this.labelFactor.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// label1
			// 
			this.label1.BackColor = System.Drawing.Color.Silver;
			this.label1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.label1.Location = new System.Drawing.Point(121, 158);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(69, 19);
			this.label1.TabIndex = 100;
			this.label1.Text = "(-999 : 999)";
			// 
			// gbColorChannels
			// 
			this.gbColorChannels.Controls.Add(this.lbG);
			this.gbColorChannels.Controls.Add(this.lbR);
			this.gbColorChannels.Controls.Add(this.lbB);
			this.gbColorChannels.Controls.Add(this.cbR);
			this.gbColorChannels.Controls.Add(this.cbG);
			this.gbColorChannels.Controls.Add(this.cbB);
			this.gbColorChannels.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.gbColorChannels.Location = new System.Drawing.Point(207, 102);
			this.gbColorChannels.Name = "gbColorChannels";
			this.gbColorChannels.Size = new System.Drawing.Size(124, 45);
			this.gbColorChannels.TabIndex = 99;
			this.gbColorChannels.TabStop = false;
			this.gbColorChannels.Text = "Color channels";
			// 
			// lbG
			// 
			this.lbG.AutoSize = true;
			this.lbG.BackColor = System.Drawing.Color.Silver;
			this.lbG.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			this.lbG.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(192)), ((System.Byte)(0)));
			this.lbG.Location = new System.Drawing.Point(65, 21);
			this.lbG.Name = "lbG";
			this.lbG.Size = new System.Drawing.Size(13, 16);
			this.lbG.TabIndex = 11;
			this.lbG.Text = "G";
			// 
			// lbR
			// 
			this.lbR.AutoSize = true;
			this.lbR.BackColor = System.Drawing.Color.Silver;
			this.lbR.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			this.lbR.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(192)), ((System.Byte)(0)), ((System.Byte)(0)));
			this.lbR.Location = new System.Drawing.Point(26, 21);
			this.lbR.Name = "lbR";
			this.lbR.Size = new System.Drawing.Size(13, 16);
			this.lbR.TabIndex = 9;
			this.lbR.Text = "R";
			// 
			// lbB
			// 
			this.lbB.AutoSize = true;
			this.lbB.BackColor = System.Drawing.Color.Silver;
			this.lbB.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			this.lbB.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(0)), ((System.Byte)(192)));
			this.lbB.Location = new System.Drawing.Point(104, 21);
			this.lbB.Name = "lbB";
			this.lbB.Size = new System.Drawing.Size(12, 16);
			this.lbB.TabIndex = 10;
			this.lbB.Text = "B";
			// 
			// cbR
			// 
			this.cbR.BackColor = System.Drawing.Color.Silver;
			this.cbR.Checked = true;
			this.cbR.CheckState = System.Windows.Forms.CheckState.Checked;
			this.cbR.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.cbR.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			this.cbR.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(192)), ((System.Byte)(0)), ((System.Byte)(0)));
			this.cbR.Location = new System.Drawing.Point(10, 20);
			this.cbR.Name = "cbR";
			this.cbR.Size = new System.Drawing.Size(28, 16);
			this.cbR.TabIndex = 6;
			// 
			// cbG
			// 
			this.cbG.BackColor = System.Drawing.Color.Silver;
			this.cbG.Checked = true;
			this.cbG.CheckState = System.Windows.Forms.CheckState.Checked;
			this.cbG.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.cbG.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			this.cbG.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(192)), ((System.Byte)(0)));
			this.cbG.Location = new System.Drawing.Point(49, 20);
			this.cbG.Name = "cbG";
			this.cbG.Size = new System.Drawing.Size(28, 16);
			this.cbG.TabIndex = 7;
			// 
			// cbB
			// 
			this.cbB.BackColor = System.Drawing.Color.Silver;
			this.cbB.Checked = true;
			this.cbB.CheckState = System.Windows.Forms.CheckState.Checked;
			this.cbB.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.cbB.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			this.cbB.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(0)), ((System.Byte)(192)));
			this.cbB.Location = new System.Drawing.Point(88, 20);
			this.cbB.Name = "cbB";
			this.cbB.Size = new System.Drawing.Size(28, 16);
			this.cbB.TabIndex = 8;
			// 
			// M77
			// 
			this.M77.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(243)), ((System.Byte)(241)), ((System.Byte)(226)));
			this.M77.Location = new System.Drawing.Point(170, 127);
			this.M77.Name = "M77";
			this.M77.Size = new System.Drawing.Size(27, 20);
			this.M77.TabIndex = 97;
			this.M77.Text = "0";
			this.M77.Validating += new System.ComponentModel.CancelEventHandler(this.Cell_Validating);
			this.M77.TextChanged += new System.EventHandler(this.Cell_TextChanged);
			// 
			// M76
			// 
			this.M76.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(243)), ((System.Byte)(241)), ((System.Byte)(226)));
			this.M76.Location = new System.Drawing.Point(143, 127);
			this.M76.Name = "M76";
			this.M76.Size = new System.Drawing.Size(27, 20);
			this.M76.TabIndex = 96;
			this.M76.Text = "0";
			this.M76.Validating += new System.ComponentModel.CancelEventHandler(this.Cell_Validating);
			this.M76.TextChanged += new System.EventHandler(this.Cell_TextChanged);
			// 
			// M75
			// 
			this.M75.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(243)), ((System.Byte)(241)), ((System.Byte)(226)));
			this.M75.Location = new System.Drawing.Point(116, 127);
			this.M75.Name = "M75";
			this.M75.Size = new System.Drawing.Size(27, 20);
			this.M75.TabIndex = 95;
			this.M75.Text = "0";
			this.M75.Validating += new System.ComponentModel.CancelEventHandler(this.Cell_Validating);
			this.M75.TextChanged += new System.EventHandler(this.Cell_TextChanged);
			// 
			// M74
			// 
			this.M74.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(226)), ((System.Byte)(224)), ((System.Byte)(209)));
			this.M74.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			this.M74.Location = new System.Drawing.Point(89, 127);
			this.M74.Name = "M74";
			this.M74.Size = new System.Drawing.Size(27, 20);
			this.M74.TabIndex = 94;
			this.M74.Text = "0";
			this.M74.Validating += new System.ComponentModel.CancelEventHandler(this.Cell_Validating);
			this.M74.TextChanged += new System.EventHandler(this.Cell_TextChanged);
			// 
			// M73
			// 
			this.M73.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(243)), ((System.Byte)(241)), ((System.Byte)(226)));
			this.M73.Location = new System.Drawing.Point(62, 127);
			this.M73.Name = "M73";
			this.M73.Size = new System.Drawing.Size(27, 20);
			this.M73.TabIndex = 93;
			this.M73.Text = "0";
			this.M73.Validating += new System.ComponentModel.CancelEventHandler(this.Cell_Validating);
			this.M73.TextChanged += new System.EventHandler(this.Cell_TextChanged);
			// 
			// M72
			// 
			this.M72.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(243)), ((System.Byte)(241)), ((System.Byte)(226)));
			this.M72.Location = new System.Drawing.Point(35, 127);
			this.M72.Name = "M72";
			this.M72.Size = new System.Drawing.Size(27, 20);
			this.M72.TabIndex = 92;
			this.M72.Text = "0";
			this.M72.Validating += new System.ComponentModel.CancelEventHandler(this.Cell_Validating);
			this.M72.TextChanged += new System.EventHandler(this.Cell_TextChanged);
			// 
			// M71
			// 
			this.M71.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(243)), ((System.Byte)(241)), ((System.Byte)(226)));
			this.M71.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			this.M71.Location = new System.Drawing.Point(8, 127);
			this.M71.Name = "M71";
			this.M71.Size = new System.Drawing.Size(27, 20);
			this.M71.TabIndex = 91;
			this.M71.Text = "0";
			this.M71.Validating += new System.ComponentModel.CancelEventHandler(this.Cell_Validating);
			this.M71.TextChanged += new System.EventHandler(this.Cell_TextChanged);
			// 
			// M67
			// 
			this.M67.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(243)), ((System.Byte)(241)), ((System.Byte)(226)));
			this.M67.Location = new System.Drawing.Point(170, 107);
			this.M67.Name = "M67";
			this.M67.Size = new System.Drawing.Size(27, 20);
			this.M67.TabIndex = 90;
			this.M67.Text = "0";
			this.M67.Validating += new System.ComponentModel.CancelEventHandler(this.Cell_Validating);
			this.M67.TextChanged += new System.EventHandler(this.Cell_TextChanged);
			// 
			// M66
			// 
			this.M66.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(243)), ((System.Byte)(241)), ((System.Byte)(226)));
			this.M66.Location = new System.Drawing.Point(143, 107);
			this.M66.Name = "M66";
			this.M66.Size = new System.Drawing.Size(27, 20);
			this.M66.TabIndex = 89;
			this.M66.Text = "0";
			this.M66.Validating += new System.ComponentModel.CancelEventHandler(this.Cell_Validating);
			this.M66.TextChanged += new System.EventHandler(this.Cell_TextChanged);
			// 
			// M65
			// 
			this.M65.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(243)), ((System.Byte)(241)), ((System.Byte)(226)));
			this.M65.Location = new System.Drawing.Point(116, 107);
			this.M65.Name = "M65";
			this.M65.Size = new System.Drawing.Size(27, 20);
			this.M65.TabIndex = 88;
			this.M65.Text = "0";
			this.M65.Validating += new System.ComponentModel.CancelEventHandler(this.Cell_Validating);
			this.M65.TextChanged += new System.EventHandler(this.Cell_TextChanged);
			// 
			// M64
			// 
			this.M64.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(226)), ((System.Byte)(224)), ((System.Byte)(209)));
			this.M64.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			this.M64.Location = new System.Drawing.Point(89, 107);
			this.M64.Name = "M64";
			this.M64.Size = new System.Drawing.Size(27, 20);
			this.M64.TabIndex = 87;
			this.M64.Text = "0";
			this.M64.Validating += new System.ComponentModel.CancelEventHandler(this.Cell_Validating);
			this.M64.TextChanged += new System.EventHandler(this.Cell_TextChanged);
			// 
			// M63
			// 
			this.M63.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(243)), ((System.Byte)(241)), ((System.Byte)(226)));
			this.M63.Location = new System.Drawing.Point(62, 107);
			this.M63.Name = "M63";
			this.M63.Size = new System.Drawing.Size(27, 20);
			this.M63.TabIndex = 86;
			this.M63.Text = "0";
			this.M63.Validating += new System.ComponentModel.CancelEventHandler(this.Cell_Validating);
			this.M63.TextChanged += new System.EventHandler(this.Cell_TextChanged);
			// 
			// M62
			// 
			this.M62.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(243)), ((System.Byte)(241)), ((System.Byte)(226)));
			this.M62.Location = new System.Drawing.Point(35, 107);
			this.M62.Name = "M62";
			this.M62.Size = new System.Drawing.Size(27, 20);
			this.M62.TabIndex = 85;
			this.M62.Text = "0";
			this.M62.Validating += new System.ComponentModel.CancelEventHandler(this.Cell_Validating);
			this.M62.TextChanged += new System.EventHandler(this.Cell_TextChanged);
			// 
			// M61
			// 
			this.M61.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(243)), ((System.Byte)(241)), ((System.Byte)(226)));
			this.M61.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			this.M61.Location = new System.Drawing.Point(8, 107);
			this.M61.Name = "M61";
			this.M61.Size = new System.Drawing.Size(27, 20);
			this.M61.TabIndex = 84;
			this.M61.Text = "0";
			this.M61.Validating += new System.ComponentModel.CancelEventHandler(this.Cell_Validating);
			this.M61.TextChanged += new System.EventHandler(this.Cell_TextChanged);
			// 
			// M57
			// 
			this.M57.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(243)), ((System.Byte)(241)), ((System.Byte)(226)));
			this.M57.Location = new System.Drawing.Point(170, 87);
			this.M57.Name = "M57";
			this.M57.Size = new System.Drawing.Size(27, 20);
			this.M57.TabIndex = 83;
			this.M57.Text = "0";
			this.M57.Validating += new System.ComponentModel.CancelEventHandler(this.Cell_Validating);
			this.M57.TextChanged += new System.EventHandler(this.Cell_TextChanged);
			// 
			// M56
			// 
			this.M56.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(243)), ((System.Byte)(241)), ((System.Byte)(226)));
			this.M56.Location = new System.Drawing.Point(143, 87);
			this.M56.Name = "M56";
			this.M56.Size = new System.Drawing.Size(27, 20);
			this.M56.TabIndex = 82;
			this.M56.Text = "0";
			this.M56.Validating += new System.ComponentModel.CancelEventHandler(this.Cell_Validating);
			this.M56.TextChanged += new System.EventHandler(this.Cell_TextChanged);
			// 
			// M55
			// 
			this.M55.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(243)), ((System.Byte)(241)), ((System.Byte)(226)));
			this.M55.Location = new System.Drawing.Point(116, 87);
			this.M55.Name = "M55";
			this.M55.Size = new System.Drawing.Size(27, 20);
			this.M55.TabIndex = 81;
			this.M55.Text = "0";
			this.M55.Validating += new System.ComponentModel.CancelEventHandler(this.Cell_Validating);
			this.M55.TextChanged += new System.EventHandler(this.Cell_TextChanged);
			// 
			// M54
			// 
			this.M54.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(226)), ((System.Byte)(224)), ((System.Byte)(209)));
			this.M54.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			this.M54.Location = new System.Drawing.Point(89, 87);
			this.M54.Name = "M54";
			this.M54.Size = new System.Drawing.Size(27, 20);
			this.M54.TabIndex = 80;
			this.M54.Text = "0";
			this.M54.Validating += new System.ComponentModel.CancelEventHandler(this.Cell_Validating);
			this.M54.TextChanged += new System.EventHandler(this.Cell_TextChanged);
			// 
			// M53
			// 
			this.M53.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(243)), ((System.Byte)(241)), ((System.Byte)(226)));
			this.M53.Location = new System.Drawing.Point(62, 87);
			this.M53.Name = "M53";
			this.M53.Size = new System.Drawing.Size(27, 20);
			this.M53.TabIndex = 79;
			this.M53.Text = "0";
			this.M53.Validating += new System.ComponentModel.CancelEventHandler(this.Cell_Validating);
			this.M53.TextChanged += new System.EventHandler(this.Cell_TextChanged);
			// 
			// M52
			// 
			this.M52.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(243)), ((System.Byte)(241)), ((System.Byte)(226)));
			this.M52.Location = new System.Drawing.Point(35, 87);
			this.M52.Name = "M52";
			this.M52.Size = new System.Drawing.Size(27, 20);
			this.M52.TabIndex = 78;
			this.M52.Text = "0";
			this.M52.Validating += new System.ComponentModel.CancelEventHandler(this.Cell_Validating);
			this.M52.TextChanged += new System.EventHandler(this.Cell_TextChanged);
			// 
			// M51
			// 
			this.M51.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(243)), ((System.Byte)(241)), ((System.Byte)(226)));
			this.M51.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			this.M51.Location = new System.Drawing.Point(8, 87);
			this.M51.Name = "M51";
			this.M51.Size = new System.Drawing.Size(27, 20);
			this.M51.TabIndex = 77;
			this.M51.Text = "0";
			this.M51.Validating += new System.ComponentModel.CancelEventHandler(this.Cell_Validating);
			this.M51.TextChanged += new System.EventHandler(this.Cell_TextChanged);
			// 
			// M47
			// 
			this.M47.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(226)), ((System.Byte)(224)), ((System.Byte)(209)));
			this.M47.Location = new System.Drawing.Point(170, 67);
			this.M47.Name = "M47";
			this.M47.Size = new System.Drawing.Size(27, 20);
			this.M47.TabIndex = 76;
			this.M47.Text = "0";
			this.M47.Validating += new System.ComponentModel.CancelEventHandler(this.Cell_Validating);
			this.M47.TextChanged += new System.EventHandler(this.Cell_TextChanged);
			// 
			// M46
			// 
			this.M46.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(226)), ((System.Byte)(224)), ((System.Byte)(209)));
			this.M46.Location = new System.Drawing.Point(143, 67);
			this.M46.Name = "M46";
			this.M46.Size = new System.Drawing.Size(27, 20);
			this.M46.TabIndex = 75;
			this.M46.Text = "0";
			this.M46.Validating += new System.ComponentModel.CancelEventHandler(this.Cell_Validating);
			this.M46.TextChanged += new System.EventHandler(this.Cell_TextChanged);
			// 
			// M45
			// 
			this.M45.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(226)), ((System.Byte)(224)), ((System.Byte)(209)));
			this.M45.Location = new System.Drawing.Point(116, 67);
			this.M45.Name = "M45";
			this.M45.Size = new System.Drawing.Size(27, 20);
			this.M45.TabIndex = 74;
			this.M45.Text = "0";
			this.M45.Validating += new System.ComponentModel.CancelEventHandler(this.Cell_Validating);
			this.M45.TextChanged += new System.EventHandler(this.Cell_TextChanged);
			// 
			// M44
			// 
			this.M44.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(206)), ((System.Byte)(204)), ((System.Byte)(189)));
			this.M44.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			this.M44.Location = new System.Drawing.Point(89, 67);
			this.M44.Name = "M44";
			this.M44.Size = new System.Drawing.Size(27, 20);
			this.M44.TabIndex = 73;
			this.M44.Text = "0";
			this.M44.Validating += new System.ComponentModel.CancelEventHandler(this.Cell_Validating);
			this.M44.TextChanged += new System.EventHandler(this.Cell_TextChanged);
			// 
			// M43
			// 
			this.M43.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(226)), ((System.Byte)(224)), ((System.Byte)(209)));
			this.M43.Location = new System.Drawing.Point(62, 67);
			this.M43.Name = "M43";
			this.M43.Size = new System.Drawing.Size(27, 20);
			this.M43.TabIndex = 72;
			this.M43.Text = "0";
			this.M43.Validating += new System.ComponentModel.CancelEventHandler(this.Cell_Validating);
			this.M43.TextChanged += new System.EventHandler(this.Cell_TextChanged);
			// 
			// M42
			// 
			this.M42.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(226)), ((System.Byte)(224)), ((System.Byte)(209)));
			this.M42.Location = new System.Drawing.Point(35, 67);
			this.M42.Name = "M42";
			this.M42.Size = new System.Drawing.Size(27, 20);
			this.M42.TabIndex = 71;
			this.M42.Text = "0";
			this.M42.Validating += new System.ComponentModel.CancelEventHandler(this.Cell_Validating);
			this.M42.TextChanged += new System.EventHandler(this.Cell_TextChanged);
			// 
			// M41
			// 
			this.M41.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(226)), ((System.Byte)(224)), ((System.Byte)(209)));
			this.M41.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			this.M41.Location = new System.Drawing.Point(8, 67);
			this.M41.Name = "M41";
			this.M41.Size = new System.Drawing.Size(27, 20);
			this.M41.TabIndex = 70;
			this.M41.Text = "0";
			this.M41.Validating += new System.ComponentModel.CancelEventHandler(this.Cell_Validating);
			this.M41.TextChanged += new System.EventHandler(this.Cell_TextChanged);
			// 
			// M37
			// 
			this.M37.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(243)), ((System.Byte)(241)), ((System.Byte)(226)));
			this.M37.Location = new System.Drawing.Point(170, 47);
			this.M37.Name = "M37";
			this.M37.Size = new System.Drawing.Size(27, 20);
			this.M37.TabIndex = 69;
			this.M37.Text = "0";
			this.M37.Validating += new System.ComponentModel.CancelEventHandler(this.Cell_Validating);
			this.M37.TextChanged += new System.EventHandler(this.Cell_TextChanged);
			// 
			// M36
			// 
			this.M36.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(243)), ((System.Byte)(241)), ((System.Byte)(226)));
			this.M36.Location = new System.Drawing.Point(143, 47);
			this.M36.Name = "M36";
			this.M36.Size = new System.Drawing.Size(27, 20);
			this.M36.TabIndex = 68;
			this.M36.Text = "0";
			this.M36.Validating += new System.ComponentModel.CancelEventHandler(this.Cell_Validating);
			this.M36.TextChanged += new System.EventHandler(this.Cell_TextChanged);
			// 
			// M35
			// 
			this.M35.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(243)), ((System.Byte)(241)), ((System.Byte)(226)));
			this.M35.Location = new System.Drawing.Point(116, 47);
			this.M35.Name = "M35";
			this.M35.Size = new System.Drawing.Size(27, 20);
			this.M35.TabIndex = 67;
			this.M35.Text = "0";
			this.M35.Validating += new System.ComponentModel.CancelEventHandler(this.Cell_Validating);
			this.M35.TextChanged += new System.EventHandler(this.Cell_TextChanged);
			// 
			// M34
			// 
			this.M34.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(226)), ((System.Byte)(224)), ((System.Byte)(209)));
			this.M34.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			this.M34.Location = new System.Drawing.Point(89, 47);
			this.M34.Name = "M34";
			this.M34.Size = new System.Drawing.Size(27, 20);
			this.M34.TabIndex = 66;
			this.M34.Text = "0";
			this.M34.Validating += new System.ComponentModel.CancelEventHandler(this.Cell_Validating);
			this.M34.TextChanged += new System.EventHandler(this.Cell_TextChanged);
			// 
			// M32
			// 
			this.M32.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(243)), ((System.Byte)(241)), ((System.Byte)(226)));
			this.M32.Location = new System.Drawing.Point(35, 47);
			this.M32.Name = "M32";
			this.M32.Size = new System.Drawing.Size(27, 20);
			this.M32.TabIndex = 64;
			this.M32.Text = "0";
			this.M32.Validating += new System.ComponentModel.CancelEventHandler(this.Cell_Validating);
			this.M32.TextChanged += new System.EventHandler(this.Cell_TextChanged);
			// 
			// M33
			// 
			this.M33.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(243)), ((System.Byte)(241)), ((System.Byte)(226)));
			this.M33.Location = new System.Drawing.Point(62, 47);
			this.M33.Name = "M33";
			this.M33.Size = new System.Drawing.Size(27, 20);
			this.M33.TabIndex = 65;
			this.M33.Text = "0";
			this.M33.Validating += new System.ComponentModel.CancelEventHandler(this.Cell_Validating);
			this.M33.TextChanged += new System.EventHandler(this.Cell_TextChanged);
			// 
			// M31
			// 
			this.M31.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(243)), ((System.Byte)(241)), ((System.Byte)(226)));
			this.M31.Location = new System.Drawing.Point(8, 47);
			this.M31.Name = "M31";
			this.M31.Size = new System.Drawing.Size(27, 20);
			this.M31.TabIndex = 63;
			this.M31.Text = "0";
			this.M31.Validating += new System.ComponentModel.CancelEventHandler(this.Cell_Validating);
			this.M31.TextChanged += new System.EventHandler(this.Cell_TextChanged);
			// 
			// M27
			// 
			this.M27.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(243)), ((System.Byte)(241)), ((System.Byte)(226)));
			this.M27.Location = new System.Drawing.Point(170, 27);
			this.M27.Name = "M27";
			this.M27.Size = new System.Drawing.Size(27, 20);
			this.M27.TabIndex = 62;
			this.M27.Text = "0";
			this.M27.Validating += new System.ComponentModel.CancelEventHandler(this.Cell_Validating);
			this.M27.TextChanged += new System.EventHandler(this.Cell_TextChanged);
			// 
			// M26
			// 
			this.M26.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(243)), ((System.Byte)(241)), ((System.Byte)(226)));
			this.M26.Location = new System.Drawing.Point(143, 27);
			this.M26.Name = "M26";
			this.M26.Size = new System.Drawing.Size(27, 20);
			this.M26.TabIndex = 61;
			this.M26.Text = "0";
			this.M26.Validating += new System.ComponentModel.CancelEventHandler(this.Cell_Validating);
			this.M26.TextChanged += new System.EventHandler(this.Cell_TextChanged);
			// 
			// M25
			// 
			this.M25.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(243)), ((System.Byte)(241)), ((System.Byte)(226)));
			this.M25.Location = new System.Drawing.Point(116, 27);
			this.M25.Name = "M25";
			this.M25.Size = new System.Drawing.Size(27, 20);
			this.M25.TabIndex = 60;
			this.M25.Text = "0";
			this.M25.Validating += new System.ComponentModel.CancelEventHandler(this.Cell_Validating);
			this.M25.TextChanged += new System.EventHandler(this.Cell_TextChanged);
			// 
			// M24
			// 
			this.M24.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(226)), ((System.Byte)(224)), ((System.Byte)(209)));
			this.M24.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			this.M24.Location = new System.Drawing.Point(89, 27);
			this.M24.Name = "M24";
			this.M24.Size = new System.Drawing.Size(27, 20);
			this.M24.TabIndex = 59;
			this.M24.Text = "0";
			this.M24.Validating += new System.ComponentModel.CancelEventHandler(this.Cell_Validating);
			this.M24.TextChanged += new System.EventHandler(this.Cell_TextChanged);
			// 
			// M23
			// 
			this.M23.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(243)), ((System.Byte)(241)), ((System.Byte)(226)));
			this.M23.Location = new System.Drawing.Point(62, 27);
			this.M23.Name = "M23";
			this.M23.Size = new System.Drawing.Size(27, 20);
			this.M23.TabIndex = 58;
			this.M23.Text = "0";
			this.M23.Validating += new System.ComponentModel.CancelEventHandler(this.Cell_Validating);
			this.M23.TextChanged += new System.EventHandler(this.Cell_TextChanged);
			// 
			// M22
			// 
			this.M22.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(243)), ((System.Byte)(241)), ((System.Byte)(226)));
			this.M22.Location = new System.Drawing.Point(35, 27);
			this.M22.Name = "M22";
			this.M22.Size = new System.Drawing.Size(27, 20);
			this.M22.TabIndex = 57;
			this.M22.Text = "0";
			this.M22.Validating += new System.ComponentModel.CancelEventHandler(this.Cell_Validating);
			this.M22.TextChanged += new System.EventHandler(this.Cell_TextChanged);
			// 
			// M21
			// 
			this.M21.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(243)), ((System.Byte)(241)), ((System.Byte)(226)));
			this.M21.Location = new System.Drawing.Point(8, 27);
			this.M21.Name = "M21";
			this.M21.Size = new System.Drawing.Size(27, 20);
			this.M21.TabIndex = 56;
			this.M21.Text = "0";
			this.M21.Validating += new System.ComponentModel.CancelEventHandler(this.Cell_Validating);
			this.M21.TextChanged += new System.EventHandler(this.Cell_TextChanged);
			// 
			// M17
			// 
			this.M17.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(243)), ((System.Byte)(241)), ((System.Byte)(226)));
			this.M17.Location = new System.Drawing.Point(170, 7);
			this.M17.Name = "M17";
			this.M17.Size = new System.Drawing.Size(27, 20);
			this.M17.TabIndex = 55;
			this.M17.Text = "0";
			this.M17.Validating += new System.ComponentModel.CancelEventHandler(this.Cell_Validating);
			this.M17.TextChanged += new System.EventHandler(this.Cell_TextChanged);
			// 
			// M16
			// 
			this.M16.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(243)), ((System.Byte)(241)), ((System.Byte)(226)));
			this.M16.Location = new System.Drawing.Point(143, 7);
			this.M16.Name = "M16";
			this.M16.Size = new System.Drawing.Size(27, 20);
			this.M16.TabIndex = 54;
			this.M16.Text = "0";
			this.M16.Validating += new System.ComponentModel.CancelEventHandler(this.Cell_Validating);
			this.M16.TextChanged += new System.EventHandler(this.Cell_TextChanged);
			// 
			// M15
			// 
			this.M15.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(243)), ((System.Byte)(241)), ((System.Byte)(226)));
			this.M15.Location = new System.Drawing.Point(116, 7);
			this.M15.Name = "M15";
			this.M15.Size = new System.Drawing.Size(27, 20);
			this.M15.TabIndex = 53;
			this.M15.Text = "0";
			this.M15.Validating += new System.ComponentModel.CancelEventHandler(this.Cell_Validating);
			this.M15.TextChanged += new System.EventHandler(this.Cell_TextChanged);
			// 
			// M14
			// 
			this.M14.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(226)), ((System.Byte)(224)), ((System.Byte)(209)));
			this.M14.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			this.M14.Location = new System.Drawing.Point(89, 7);
			this.M14.Name = "M14";
			this.M14.Size = new System.Drawing.Size(27, 20);
			this.M14.TabIndex = 52;
			this.M14.Text = "0";
			this.M14.Validating += new System.ComponentModel.CancelEventHandler(this.Cell_Validating);
			this.M14.TextChanged += new System.EventHandler(this.Cell_TextChanged);
			// 
			// M13
			// 
			this.M13.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(243)), ((System.Byte)(241)), ((System.Byte)(226)));
			this.M13.Location = new System.Drawing.Point(62, 7);
			this.M13.Name = "M13";
			this.M13.Size = new System.Drawing.Size(27, 20);
			this.M13.TabIndex = 51;
			this.M13.Text = "0";
			this.M13.Validating += new System.ComponentModel.CancelEventHandler(this.Cell_Validating);
			this.M13.TextChanged += new System.EventHandler(this.Cell_TextChanged);
			// 
			// M12
			// 
			this.M12.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(243)), ((System.Byte)(241)), ((System.Byte)(226)));
			this.M12.Location = new System.Drawing.Point(35, 7);
			this.M12.Name = "M12";
			this.M12.Size = new System.Drawing.Size(27, 20);
			this.M12.TabIndex = 50;
			this.M12.Text = "0";
			this.M12.Validating += new System.ComponentModel.CancelEventHandler(this.Cell_Validating);
			this.M12.TextChanged += new System.EventHandler(this.Cell_TextChanged);
			// 
			// M11
			// 
			this.M11.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(243)), ((System.Byte)(241)), ((System.Byte)(226)));
			this.M11.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			this.M11.Location = new System.Drawing.Point(8, 7);
			this.M11.Name = "M11";
			this.M11.Size = new System.Drawing.Size(27, 20);
			this.M11.TabIndex = 49;
			this.M11.Text = "0";
			this.M11.Validating += new System.ComponentModel.CancelEventHandler(this.Cell_Validating);
			this.M11.TextChanged += new System.EventHandler(this.Cell_TextChanged);
			// 
			// btnSetAll
			// 
			this.btnSetAll.BackColor = System.Drawing.Color.LightSteelBlue;
			this.btnSetAll.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnSetAll.Location = new System.Drawing.Point(26, 174);
			this.btnSetAll.Name = "btnSetAll";
			this.btnSetAll.Size = new System.Drawing.Size(71, 21);
			this.btnSetAll.TabIndex = 51;
			this.btnSetAll.Text = "Set all with";
			this.btnSetAll.Click += new System.EventHandler(this.btnSetAll_Click);
			// 
			// tbSetAll
			// 
			this.tbSetAll.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(206)), ((System.Byte)(204)), ((System.Byte)(189)));
			this.tbSetAll.Location = new System.Drawing.Point(102, 174);
			this.tbSetAll.Name = "tbSetAll";
			this.tbSetAll.Size = new System.Drawing.Size(35, 20);
			this.tbSetAll.TabIndex = 52;
			this.tbSetAll.Text = "0";
			this.tbSetAll.Validating += new System.ComponentModel.CancelEventHandler(this.Cell_Validating);
			this.tbSetAll.TextChanged += new System.EventHandler(this.Cell_TextChanged);
			// 
			// btnPreview
			// 
			this.btnPreview.BackColor = System.Drawing.Color.LightSteelBlue;
			this.btnPreview.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnPreview.Location = new System.Drawing.Point(26, 216);
			this.btnPreview.Name = "btnPreview";
			this.btnPreview.Size = new System.Drawing.Size(74, 24);
			this.btnPreview.TabIndex = 55;
			this.btnPreview.Text = "Preview";
			this.btnPreview.Click += new System.EventHandler(this.btnPreview_Click);
			// 
			// CustomFilter
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(376, 250);
			this.Controls.Add(this.tbSetAll);
			this.Controls.Add(this.btnSetAll);
			this.Controls.Add(this.btnLoad);
			this.Controls.Add(this.btnPreview);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnSave);
			this.Controls.Add(this.panelBack);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.Name = "CustomFilter";
			this.Text = "User Defined Filter";
			this.Load += new System.EventHandler(this.CustomFilter_Load);
			this.panelBack.ResumeLayout(false);
			this.gbFilterParameters.ResumeLayout(false);
			this.gbColorChannels.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion


		/// <summary>
		/// Shared by all 49 cells and by tbSetAll, so typing in the Set all box also recomputes the
		/// factor.
		/// </summary>
		private void Cell_TextChanged(object sender, System.EventArgs e)
		{
			System.Windows.Forms.TextBox	box = (System.Windows.Forms.TextBox)sender;
			string		str = box.Text.Trim( );

			// A lone minus sign is let through so a negative number can be typed; Cell_Validating
			// turns it into 0 if focus leaves with it still there.
			if ( box.Text == "-" )
			{
				return;
			}

			int			n = 0;

			try
			{
				n = Convert.ToInt32( box.Text );
			}
			catch ( Exception )
			{
				// Setting Text raises this handler again with "0", so the factor is recomputed
				// inside that nested call before this one goes on.
				box.Text = "0";
			}

			// check range
			if ( n > 999 )
			{
				// Clamping also raises the handler again. For example, typing 1500 leaves n at
				// 1500, the box becomes 999, and the sum below reads 999 from the box.
				box.Text = "999";
			}
			if ( n < -999 )
			{
				box.Text = "-999";
			}

			// calculate factor's value
			long		fltSum = 0;
			// Walks from M11 in tab order. If the next control is not a TextBox, Mixel stays where
			// it is; after M77 the next control is a group box, and that happens only on the final
			// increment, which is not used.
			TextBox		Mixel = M11;

			for( int i=0; i< 49; i++, Mixel = ( this.panelBack.GetNextControl( Mixel, true ).GetType( ) == typeof( TextBox ) ) ? (TextBox)this.panelBack.GetNextControl(Mixel, true) : Mixel )
			{
				fltSum += Convert.ToInt32( Mixel.Text );
			}
			// The factor becomes the plain sum of the weights. For example, all cells at 1 give
			// 49, and a centre of 9 with every other cell at -1 gives 9 - 48 = -39.
			Factor.Text = fltSum.ToString( );
		}

		private void Factor_TextChanged(object sender, System.EventArgs e)
		{
			System.Windows.Forms.TextBox	box = (System.Windows.Forms.TextBox)sender;
			string		str = box.Text.Trim( );

			if ( box.Text == "-" )
			{
				return;
			}

			int			n = 0;

			try
			{
				n = Convert.ToInt32( box.Text );

				if(n == 0)
				{
					box.Text = "1";
				}
			}
			catch ( Exception )
			{
				box.Text = "1";
			}
		}

		private void Offset_TextChanged(object sender, System.EventArgs e)
		{
			System.Windows.Forms.TextBox	box = (System.Windows.Forms.TextBox)sender;
			string		str = box.Text.Trim( );

			if ( box.Text == "-" )
			{
				return;
			}

			try
			{
				int		n = Convert.ToInt32( box.Text );

				// check range
				if ( n > 255 )
				{
					box.Text = "255";
				}
				if ( n < -255 )
				{
					box.Text = "-255";
				}
			}
			catch ( Exception )
			{
				box.Text = "0";
			}
		}

		/// <summary>
		/// Reads the grid in tab order, row-major from M11 to M77, into a 49-element array. It then
		/// copies the factor, the bias and the channel switches into matrix and hands the array
		/// over.
		/// </summary>
		void PrepareMatrix( )
		{
			int[]		values = new int[49];

			try
			{
				TextBox	 Mixel = M11;
				for (int i=0; i<49; i++, Mixel = ( this.panelBack.GetNextControl( Mixel, true ).GetType( ) == typeof( TextBox ) ) ? (TextBox)this.panelBack.GetNextControl(Mixel, true) : Mixel )
				{
					values[i] = Convert.ToInt32( Mixel.Text );
				}

				matrix.Factor = Convert.ToInt32( Factor.Text );
				matrix.Offset = Convert.ToInt32( Offset.Text );
				matrix.Red	  = cbR.Checked;
				matrix.Green  = cbG.Checked;
				matrix.Blue   = cbB.Checked;

				matrix.KernelWidth  = 7;
				matrix.KernelHeight = 7;
			}
			catch ( Exception )
			{
				// Any parse failure replaces the whole kernel with 49 ones, factor 49, bias 0 and
				// all channels on, so matrix is never left with half-read values.
				for ( int n = 0; n < 49; n++ )
					values[n] = 1;

				matrix.Factor   = 49;
				matrix.Offset   = 0;
				matrix.Red		= true;
				matrix.Green	= true;
				matrix.Blue		= true;
			}

			matrix.Matrix = values;

			// optimize filter
			matrix.Optimize( );
		}

		/// <summary>
		/// btnOK has DialogResult.OK, so the form closes after this handler returns, and the caller
		/// then reads the freshly prepared Matrix.
		/// </summary>
		private void btnOK_Click(object sender, System.EventArgs e)
		{
			PrepareMatrix( );
		}

		/// <summary>
		/// Bitmap must be assigned before this runs, because m_bmpOriginal is cloned without a null
		/// check.
		/// </summary>
		private void btnPreview_Click(object sender, System.EventArgs e)
		{
			// prepare matrix
			PrepareMatrix( );

			// do processing ...
			m_bmpPreview = (Bitmap) m_bmpOriginal.Clone( );

			// Cloning from the original each time means repeated previews do not stack filters on
			// top of each other.
			if ( m_Processor != null )
				m_Processor( m_bmpPreview, matrix, true );
		}

		/// <summary>
		/// Every assignment raises Cell_TextChanged, so the factor ends up as 49 times the value.
		/// For example, 2 gives 98.
		/// </summary>
		private void btnSetAll_Click(object sender, System.EventArgs e)
		{
			TextBox	Mixel = M11;
			for (int i=0; i<49; i++, Mixel = ( this.panelBack.GetNextControl( Mixel, true ).GetType( ) == typeof( TextBox ) ) ? (TextBox)this.panelBack.GetNextControl(Mixel, true) : Mixel )
			{
				Mixel.Text = tbSetAll.Text;
			}
		}

		/// <summary>
		/// Reads only the first line of the file. Tokens 0..48 are the cells in row-major order,
		/// then factor, bias, and the R, G and B flags, where only "1" turns a switch on.
		/// </summary>
		private void btnLoad_Click(object sender, System.EventArgs e)
		{
			OpenFileDialog openFileDialog1 = new OpenFileDialog();

			openFileDialog1.Title				= "Open Filter File";
			openFileDialog1.InitialDirectory	= @"c:\";
			openFileDialog1.Filter				= "Filter files (*.flt)|*.flt";
			openFileDialog1.FilterIndex			= 1 ;
			openFileDialog1.RestoreDirectory	= true;

			if(DialogResult.OK == openFileDialog1.ShowDialog())
			{
				FileStream		fs;
				StreamReader	r;
				string[]		strToken;
				string			strFromFile;

				try
				{
					fs = new FileStream( openFileDialog1.FileName, FileMode.Open, FileAccess.Read, FileShare.Read );
					r = new StreamReader( fs );

					strFromFile = r.ReadLine( );
					// Split() with no arguments splits on whitespace. The trailing space that Save
					// writes yields an empty 55th token, which is ignored.
					strToken = strFromFile.Split();

					TextBox	Mixel = M11;
					for(int i=0; i< 49; i++, Mixel = ( this.panelBack.GetNextControl( Mixel, true ).GetType( ) == typeof( TextBox ) ) ? (TextBox)this.panelBack.GetNextControl(Mixel, true) : Mixel )
					{
						// Each assignment runs Cell_TextChanged, which clamps the value, turns
						// non-numbers into 0, and overwrites Factor with the running sum.
						Mixel.Text = strToken[i];
					}

					// The factor is set after the cells so that the stored value replaces the sum
					// the cell handler wrote.
					Factor.Text	= strToken[49];
					Offset.Text	= strToken[50];

					cbR.Checked=false;
					if(strToken[51]=="1")
					{
						cbR.Checked=true;
					}

					cbG.Checked=false;
					if(strToken[52]=="1")
					{
						cbG.Checked=true;
					}

					cbB.Checked=false;
					if(strToken[53]=="1")
					{
						cbB.Checked=true;
					}


					// Close the reader
					r.Close();
				}
				catch(Exception)
				{
					// An empty file (null line) or fewer than 54 tokens lands here. Cells already
					// assigned keep their new values.
					MessageBox.Show("Invalid content of the file", "Error", MessageBoxButtons.OK);
					return;
				}

				string str;

				// Extracting file name
				str = openFileDialog1.FileName.Replace(".flt","");
				// The title shows the text after the last backslash once every ".flt" has been
				// removed. For example, C:\f\edge.flt becomes "edge".
				int nPos = str.LastIndexOf("\\");
				str = str.Substring(nPos+1);

				// Showing filename in title bar
				this.Text = strTitle + " - " + str;
			}
		}

		/// <summary>
		/// Writes the same 54-token layout that Load reads, each token followed by a space. The
		/// flags are written as 1 or 0.
		/// </summary>
		private void btnSave_Click(object sender, System.EventArgs e)
		{
			string		strToFile="";

			TextBox	Mixel = M11;
			for(int i=0; i< 49; i++, Mixel = ( this.panelBack.GetNextControl( Mixel, true ).GetType( ) == typeof( TextBox ) ) ? (TextBox)this.panelBack.GetNextControl(Mixel, true) : Mixel )
			{
				strToFile = strToFile + Mixel.Text + " ";
			}
			strToFile = strToFile + Factor.Text + " ";
			strToFile = strToFile + Offset.Text + " " ;

			if(cbR.Checked)
			{
				strToFile += "1 ";
			}
			else
			{
				strToFile += "0 " ;
			}
			if(cbG.Checked)
			{
				strToFile += "1 ";
			}
			else
			{
				strToFile += "0 " ;
			}
			if(cbB.Checked)
			{
				strToFile += "1 ";
			}
			else
			{
				strToFile += "0 " ;
			}

			SaveFileDialog SaveFileDialog1 = new SaveFileDialog();

			SaveFileDialog1.Title				= "Save Filter File";
			SaveFileDialog1.InitialDirectory	= @"c:\";
			SaveFileDialog1.Filter				= "Filter files (*.flt)|*.flt";
			SaveFileDialog1.FilterIndex			= 1 ;
			SaveFileDialog1.RestoreDirectory	= true;

			if(DialogResult.OK == SaveFileDialog1.ShowDialog())
			{
				FileStream		fs;
				StreamWriter	w;

				// FileMode.Create overwrites an existing file of the same name.
				fs = new FileStream( SaveFileDialog1.FileName, FileMode.Create, FileAccess.Write, FileShare.None );
				w = new StreamWriter( fs );

				w.Write(strToFile);

				w.Flush();

				// Close the writer
				w.Close();

				string str;

				str = SaveFileDialog1.FileName.Replace(".flt","");
				int i = str.LastIndexOf("\\");
				str = str.Substring(i+1);

				// Showing filename in title bar
				this.Text = strTitle + " - "+str;
			}
		}

		private void CustomFilter_Load(object sender, System.EventArgs e)
		{
			this.Text = strTitle + " - " + "New";
		}



		/// <summary>
		/// Runs when focus leaves a cell and catches what TextChanged let through, such as a lone
		/// "-". Anything that does not parse becomes 0, and values are clamped to -999..999.
		/// </summary>
		private void Cell_Validating( object sender, CancelEventArgs e )
		{
			System.Windows.Forms.TextBox cell = (TextBox)sender;

			try
			{
				int n = Convert.ToInt32( cell.Text );
				// check range
				if ( n > 999 )	cell.Text = "999"; else
				if ( n < -999 )	cell.Text = "-999";
			}
			catch ( Exception )
			{
				cell.Text = "0";
			}
		}

		private void Factor_Validating( object sender, CancelEventArgs e )
		{
			System.Windows.Forms.TextBox box = (TextBox)sender;

			try
			{
				long n = Convert.ToInt64( box.Text );
				if ( n > 99999 )  box.Text = "99999"; else
				if ( n < -999 )	  box.Text = "-99999";
			}
			catch ( Exception )
			{
				box.Text = "0";
			}
		}

		/// <summary>
		/// Clamps the bias to -255..255, and text that does not parse becomes 0.
		/// </summary>
		private void Offset_Validating( object sender, CancelEventArgs e )
		{
			System.Windows.Forms.TextBox box = (TextBox)sender;

			try
			{
				int n = Convert.ToInt32( box.Text );
				// check range
				if ( n > 255 ) box.Text = "255"; else
				if ( n < -255 ) box.Text = "-255";
			}
			catch ( Exception )
			{
				box.Text = "0";
			}
		}

		#region IPreviewForm member implementation
        /// <summary>
        /// Bitmap image on which filter is applyed.
        /// </summary>
		public Bitmap Bitmap
		{
			// Stores a clone of the given image, so the caller's bitmap is not touched by
			// previews.
			set {  m_bmpPreview = m_bmpOriginal = (Bitmap) value.Clone( ); }
			get {  return m_bmpOriginal;  }
		}

		public Bitmap PreviewBitmap
		{
			// The image produced by the most recent Preview, or the original clone if Preview has
			// not run.
			get {  return m_bmpPreview;  }
		}

		public bool Preview
		{
			// Always true for this form.
			get {  return true;  }
		}
		#endregion


		/// <summary>
		/// Gets kernel matrix of custom filter.
		/// </summary>
		public CustomKernel Matrix
		{
			// Replacing the kernel does not update the text boxes; the next PrepareMatrix
			// overwrites its contents from the grid.
			set { matrix = value; }
			get { return matrix; }
		}
	}
}
