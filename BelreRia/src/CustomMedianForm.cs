/*
 * Implements a dialog where the user marks cells of a 7x7 grid of button-style check boxes and a
 * Recursive option, and turns them into a CustomKernel. PrepareMatrix walks the cells from M11 in
 * tab order and writes 1 or 0 into a 49-value array, setting the kernel size to 7x7 and copying
 * the Recursive flag. Preview clones the original bitmap and passes the clone and the kernel to
 * the caller-supplied m_Processor delegate. Load and Save read and write the same 49 cell values
 * plus the Recursive flag as one line of space-separated tokens. The caller must set Bitmap before
 * Preview is clicked, and reads Matrix once OK closes the dialog.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;


namespace BelreRia {
	/// <summary>
	/// Summary description for CustomMedianForm.
	/// </summary>
	public class CustomMedianForm : System.Windows.Forms.Form {

		private System.Windows.Forms.Button btnSetAll;
		private System.Windows.Forms.Button btnPreview;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Panel panelBack;

		// matrix of the custom median filter
		private CustomKernel matrix;
		
		// function to apply the current filter - is set by user of the class
		// we pass filter matrix for performance
		public CustomMedianForm.ImageProcessor m_Processor;

		// Orignal image
		private System.Drawing.Bitmap m_bmpOriginal;
		/// <summary>
		/// Holds the same object as m_bmpOriginal until the first Preview click, and a fresh
		/// processed clone after each click.
		/// </summary>
		private System.Drawing.Bitmap m_bmpPreview;

		/// <summary>
		/// Each cell is M followed by its row and column. Its location is x = 8 + 20*(col-1), y = 7
		/// + 20*(row-1), so M34 sits at (68,47). Its TabIndex is (row-1)*7 + (col-1), which gives
		/// the row-major order the walking loops depend on.
		/// </summary>
		private System.Windows.Forms.CheckBox M77;
		private System.Windows.Forms.CheckBox M76;
		private System.Windows.Forms.CheckBox M75;
		private System.Windows.Forms.CheckBox M74;
		private System.Windows.Forms.CheckBox M73;
		private System.Windows.Forms.CheckBox M72;
		private System.Windows.Forms.CheckBox M71;
		private System.Windows.Forms.CheckBox M67;
		private System.Windows.Forms.CheckBox M66;
		private System.Windows.Forms.CheckBox M65;
		private System.Windows.Forms.CheckBox M64;
		private System.Windows.Forms.CheckBox M63;
		private System.Windows.Forms.CheckBox M62;
		private System.Windows.Forms.CheckBox M61;
		private System.Windows.Forms.CheckBox M57;
		private System.Windows.Forms.CheckBox M56;
		private System.Windows.Forms.CheckBox M55;
		private System.Windows.Forms.CheckBox M54;
		private System.Windows.Forms.CheckBox M53;
		private System.Windows.Forms.CheckBox M52;
		private System.Windows.Forms.CheckBox M51;
		private System.Windows.Forms.CheckBox M47;
		private System.Windows.Forms.CheckBox M46;
		private System.Windows.Forms.CheckBox M45;
		private System.Windows.Forms.CheckBox M44;
		private System.Windows.Forms.CheckBox M43;
		private System.Windows.Forms.CheckBox M42;
		private System.Windows.Forms.CheckBox M41;
		private System.Windows.Forms.CheckBox M37;
		private System.Windows.Forms.CheckBox M36;
		private System.Windows.Forms.CheckBox M35;
		private System.Windows.Forms.CheckBox M34;
		private System.Windows.Forms.CheckBox M32;
		private System.Windows.Forms.CheckBox M33;
		private System.Windows.Forms.CheckBox M31;
		private System.Windows.Forms.CheckBox M27;
		private System.Windows.Forms.CheckBox M26;
		private System.Windows.Forms.CheckBox M25;
		private System.Windows.Forms.CheckBox M24;
		private System.Windows.Forms.CheckBox M23;
		private System.Windows.Forms.CheckBox M22;
		private System.Windows.Forms.CheckBox M21;
		private System.Windows.Forms.CheckBox M17;
		private System.Windows.Forms.CheckBox M16;
		private System.Windows.Forms.CheckBox M15;
		private System.Windows.Forms.CheckBox M14;
		private System.Windows.Forms.CheckBox M13;
		private System.Windows.Forms.CheckBox M12;
		private System.Windows.Forms.CheckBox M11;
		private System.Windows.Forms.Button btnLoad;
		private System.Windows.Forms.Button btnSave;
		private System.Windows.Forms.GroupBox gbFilterParameters;
		private System.Windows.Forms.CheckBox cbRecursive;
		private System.Windows.Forms.Button btnClearAll;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public CustomMedianForm() {

			InitializeComponent();
			matrix = new CustomKernel();

		}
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(CustomMedianForm));
			this.btnSetAll = new System.Windows.Forms.Button();
			this.btnPreview = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnOK = new System.Windows.Forms.Button();
			this.panelBack = new System.Windows.Forms.Panel();
			this.gbFilterParameters = new System.Windows.Forms.GroupBox();
			this.cbRecursive = new System.Windows.Forms.CheckBox();
			this.M37 = new System.Windows.Forms.CheckBox();
			this.M36 = new System.Windows.Forms.CheckBox();
			this.M35 = new System.Windows.Forms.CheckBox();
			this.M34 = new System.Windows.Forms.CheckBox();
			this.M33 = new System.Windows.Forms.CheckBox();
			this.btnLoad = new System.Windows.Forms.Button();
			this.btnSave = new System.Windows.Forms.Button();
			this.M77 = new System.Windows.Forms.CheckBox();
			this.M76 = new System.Windows.Forms.CheckBox();
			this.M75 = new System.Windows.Forms.CheckBox();
			this.M74 = new System.Windows.Forms.CheckBox();
			this.M73 = new System.Windows.Forms.CheckBox();
			this.M72 = new System.Windows.Forms.CheckBox();
			this.M71 = new System.Windows.Forms.CheckBox();
			this.M67 = new System.Windows.Forms.CheckBox();
			this.M66 = new System.Windows.Forms.CheckBox();
			this.M65 = new System.Windows.Forms.CheckBox();
			this.M64 = new System.Windows.Forms.CheckBox();
			this.M63 = new System.Windows.Forms.CheckBox();
			this.M62 = new System.Windows.Forms.CheckBox();
			this.M61 = new System.Windows.Forms.CheckBox();
			this.M57 = new System.Windows.Forms.CheckBox();
			this.M56 = new System.Windows.Forms.CheckBox();
			this.M55 = new System.Windows.Forms.CheckBox();
			this.M54 = new System.Windows.Forms.CheckBox();
			this.M53 = new System.Windows.Forms.CheckBox();
			this.M52 = new System.Windows.Forms.CheckBox();
			this.M51 = new System.Windows.Forms.CheckBox();
			this.M47 = new System.Windows.Forms.CheckBox();
			this.M46 = new System.Windows.Forms.CheckBox();
			this.M45 = new System.Windows.Forms.CheckBox();
			this.M44 = new System.Windows.Forms.CheckBox();
			this.M43 = new System.Windows.Forms.CheckBox();
			this.M42 = new System.Windows.Forms.CheckBox();
			this.M41 = new System.Windows.Forms.CheckBox();
			this.M32 = new System.Windows.Forms.CheckBox();
			this.M31 = new System.Windows.Forms.CheckBox();
			this.M27 = new System.Windows.Forms.CheckBox();
			this.M26 = new System.Windows.Forms.CheckBox();
			this.M25 = new System.Windows.Forms.CheckBox();
			this.M24 = new System.Windows.Forms.CheckBox();
			this.M23 = new System.Windows.Forms.CheckBox();
			this.M22 = new System.Windows.Forms.CheckBox();
			this.M21 = new System.Windows.Forms.CheckBox();
			this.M17 = new System.Windows.Forms.CheckBox();
			this.M16 = new System.Windows.Forms.CheckBox();
			this.M15 = new System.Windows.Forms.CheckBox();
			this.M14 = new System.Windows.Forms.CheckBox();
			this.M13 = new System.Windows.Forms.CheckBox();
			this.M12 = new System.Windows.Forms.CheckBox();
			this.M11 = new System.Windows.Forms.CheckBox();
			this.btnClearAll = new System.Windows.Forms.Button();
			this.panelBack.SuspendLayout();
			this.gbFilterParameters.SuspendLayout();
			this.SuspendLayout();
			// 
			// btnSetAll
			// 
			this.btnSetAll.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnSetAll.Location = new System.Drawing.Point(9, 153);
			this.btnSetAll.Name = "btnSetAll";
			this.btnSetAll.Size = new System.Drawing.Size(56, 21);
			this.btnSetAll.TabIndex = 59;
			this.btnSetAll.Text = "Set all";
			this.btnSetAll.Click += new System.EventHandler(this.btnSetAll_Click);
			// 
			// btnPreview
			// 
			this.btnPreview.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnPreview.Location = new System.Drawing.Point(25, 203);
			this.btnPreview.Name = "btnPreview";
			this.btnPreview.Size = new System.Drawing.Size(65, 23);
			this.btnPreview.TabIndex = 63;
			this.btnPreview.Text = "Preview";
			this.btnPreview.Click += new System.EventHandler(this.btnPreview_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnCancel.Location = new System.Drawing.Point(241, 203);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(57, 22);
			this.btnCancel.TabIndex = 65;
			this.btnCancel.Text = "Cancel";
			// 
			// btnOK
			// 
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnOK.Location = new System.Drawing.Point(173, 203);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(57, 22);
			this.btnOK.TabIndex = 64;
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// panelBack
			// 
			this.panelBack.BackColor = System.Drawing.Color.Silver;
			this.panelBack.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.panelBack.Controls.Add(this.gbFilterParameters);
			this.panelBack.Controls.Add(this.M37);
			this.panelBack.Controls.Add(this.M36);
			this.panelBack.Controls.Add(this.M35);
			this.panelBack.Controls.Add(this.M34);
			this.panelBack.Controls.Add(this.M33);
			this.panelBack.Controls.Add(this.btnLoad);
			this.panelBack.Controls.Add(this.btnSave);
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
			this.panelBack.Controls.Add(this.M32);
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
			this.panelBack.Controls.Add(this.btnSetAll);
			this.panelBack.Controls.Add(this.btnClearAll);
			this.panelBack.Location = new System.Drawing.Point(15, 12);
			this.panelBack.Name = "panelBack";
			this.panelBack.Size = new System.Drawing.Size(294, 183);
			this.panelBack.TabIndex = 58;
			// 
			// gbFilterParameters
			// 
			this.gbFilterParameters.Controls.Add(this.cbRecursive);
			this.gbFilterParameters.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.gbFilterParameters.Location = new System.Drawing.Point(156, 7);
			this.gbFilterParameters.Name = "gbFilterParameters";
			this.gbFilterParameters.Size = new System.Drawing.Size(124, 46);
			this.gbFilterParameters.TabIndex = 102;
			this.gbFilterParameters.TabStop = false;
			this.gbFilterParameters.Text = "Filter type";
			// 
			// cbRecursive
			// 
			this.cbRecursive.BackColor = System.Drawing.Color.Silver;
			this.cbRecursive.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.cbRecursive.Location = new System.Drawing.Point(10, 18);
			this.cbRecursive.Name = "cbRecursive";
			this.cbRecursive.Size = new System.Drawing.Size(96, 20);
			this.cbRecursive.TabIndex = 104;
			this.cbRecursive.Text = "Recursive";
			this.cbRecursive.CheckedChanged += new System.EventHandler(this.cbRecursive_CheckedChanged);
			// 
			// M37
			// 
			this.M37.Appearance = System.Windows.Forms.Appearance.Button;
			this.M37.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(243)), ((System.Byte)(241)), ((System.Byte)(226)));
			this.M37.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.M37.Location = new System.Drawing.Point(128, 47);
			this.M37.Name = "M37";
			this.M37.Size = new System.Drawing.Size(20, 20);
			this.M37.TabIndex = 20;
			this.M37.CheckedChanged += new System.EventHandler(this.Cell_CheckedChanged);
			// 
			// M36
			// 
			this.M36.Appearance = System.Windows.Forms.Appearance.Button;
			this.M36.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(243)), ((System.Byte)(241)), ((System.Byte)(226)));
			this.M36.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.M36.Location = new System.Drawing.Point(108, 47);
			this.M36.Name = "M36";
			this.M36.Size = new System.Drawing.Size(20, 20);
			this.M36.TabIndex = 19;
			this.M36.CheckedChanged += new System.EventHandler(this.Cell_CheckedChanged);
			// 
			// M35
			// 
			this.M35.Appearance = System.Windows.Forms.Appearance.Button;
			this.M35.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(243)), ((System.Byte)(241)), ((System.Byte)(226)));
			this.M35.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.M35.Location = new System.Drawing.Point(88, 47);
			this.M35.Name = "M35";
			this.M35.Size = new System.Drawing.Size(20, 20);
			this.M35.TabIndex = 18;
			this.M35.CheckedChanged += new System.EventHandler(this.Cell_CheckedChanged);
			// 
			// M34
			// 
			this.M34.Appearance = System.Windows.Forms.Appearance.Button;
			this.M34.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(226)), ((System.Byte)(224)), ((System.Byte)(209)));
			this.M34.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.M34.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			this.M34.Location = new System.Drawing.Point(68, 47);
			this.M34.Name = "M34";
			this.M34.Size = new System.Drawing.Size(20, 20);
			this.M34.TabIndex = 17;
			this.M34.CheckedChanged += new System.EventHandler(this.Cell_CheckedChanged);
			// 
			// M33
			// 
			this.M33.Appearance = System.Windows.Forms.Appearance.Button;
			this.M33.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(243)), ((System.Byte)(241)), ((System.Byte)(226)));
			this.M33.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.M33.Location = new System.Drawing.Point(48, 47);
			this.M33.Name = "M33";
			this.M33.Size = new System.Drawing.Size(20, 20);
			this.M33.TabIndex = 16;
			this.M33.CheckedChanged += new System.EventHandler(this.Cell_CheckedChanged);
			// 
			// btnLoad
			// 
			this.btnLoad.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnLoad.Location = new System.Drawing.Point(156, 64);
			this.btnLoad.Name = "btnLoad";
			this.btnLoad.Size = new System.Drawing.Size(57, 21);
			this.btnLoad.TabIndex = 100;
			this.btnLoad.Text = "Load";
			this.btnLoad.Click += new System.EventHandler(this.btnLoad_Click);
			// 
			// btnSave
			// 
			this.btnSave.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnSave.Location = new System.Drawing.Point(224, 64);
			this.btnSave.Name = "btnSave";
			this.btnSave.Size = new System.Drawing.Size(57, 21);
			this.btnSave.TabIndex = 101;
			this.btnSave.Text = "Save";
			this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
			// 
			// M77
			// 
			this.M77.Appearance = System.Windows.Forms.Appearance.Button;
			this.M77.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(243)), ((System.Byte)(241)), ((System.Byte)(226)));
			this.M77.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.M77.Location = new System.Drawing.Point(128, 127);
			this.M77.Name = "M77";
			this.M77.Size = new System.Drawing.Size(20, 20);
			this.M77.TabIndex = 48;
			this.M77.CheckedChanged += new System.EventHandler(this.Cell_CheckedChanged);
			// 
			// M76
			// 
			this.M76.Appearance = System.Windows.Forms.Appearance.Button;
			this.M76.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(243)), ((System.Byte)(241)), ((System.Byte)(226)));
			this.M76.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.M76.Location = new System.Drawing.Point(108, 127);
			this.M76.Name = "M76";
			this.M76.Size = new System.Drawing.Size(20, 20);
			this.M76.TabIndex = 47;
			this.M76.CheckedChanged += new System.EventHandler(this.Cell_CheckedChanged);
			// 
			// M75
			// 
			this.M75.Appearance = System.Windows.Forms.Appearance.Button;
			this.M75.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(243)), ((System.Byte)(241)), ((System.Byte)(226)));
			this.M75.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.M75.Location = new System.Drawing.Point(88, 127);
			this.M75.Name = "M75";
			this.M75.Size = new System.Drawing.Size(20, 20);
			this.M75.TabIndex = 46;
			this.M75.CheckedChanged += new System.EventHandler(this.Cell_CheckedChanged);
			// 
			// M74
			// 
			this.M74.Appearance = System.Windows.Forms.Appearance.Button;
			this.M74.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(226)), ((System.Byte)(224)), ((System.Byte)(209)));
			this.M74.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.M74.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			this.M74.Location = new System.Drawing.Point(68, 127);
			this.M74.Name = "M74";
			this.M74.Size = new System.Drawing.Size(20, 20);
			this.M74.TabIndex = 45;
			this.M74.CheckedChanged += new System.EventHandler(this.Cell_CheckedChanged);
			// 
			// M73
			// 
			this.M73.Appearance = System.Windows.Forms.Appearance.Button;
			this.M73.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(243)), ((System.Byte)(241)), ((System.Byte)(226)));
			this.M73.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.M73.Location = new System.Drawing.Point(48, 127);
			this.M73.Name = "M73";
			this.M73.Size = new System.Drawing.Size(20, 20);
			this.M73.TabIndex = 44;
			this.M73.CheckedChanged += new System.EventHandler(this.Cell_CheckedChanged);
			// 
			// M72
			// 
			this.M72.Appearance = System.Windows.Forms.Appearance.Button;
			this.M72.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(243)), ((System.Byte)(241)), ((System.Byte)(226)));
			this.M72.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.M72.Location = new System.Drawing.Point(28, 127);
			this.M72.Name = "M72";
			this.M72.Size = new System.Drawing.Size(20, 20);
			this.M72.TabIndex = 43;
			this.M72.CheckedChanged += new System.EventHandler(this.Cell_CheckedChanged);
			// 
			// M71
			// 
			this.M71.Appearance = System.Windows.Forms.Appearance.Button;
			this.M71.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(243)), ((System.Byte)(241)), ((System.Byte)(226)));
			this.M71.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.M71.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			this.M71.Location = new System.Drawing.Point(8, 127);
			this.M71.Name = "M71";
			this.M71.Size = new System.Drawing.Size(20, 20);
			this.M71.TabIndex = 42;
			this.M71.CheckedChanged += new System.EventHandler(this.Cell_CheckedChanged);
			// 
			// M67
			// 
			this.M67.Appearance = System.Windows.Forms.Appearance.Button;
			this.M67.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(243)), ((System.Byte)(241)), ((System.Byte)(226)));
			this.M67.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.M67.Location = new System.Drawing.Point(128, 107);
			this.M67.Name = "M67";
			this.M67.Size = new System.Drawing.Size(20, 20);
			this.M67.TabIndex = 41;
			this.M67.CheckedChanged += new System.EventHandler(this.Cell_CheckedChanged);
			// 
			// M66
			// 
			this.M66.Appearance = System.Windows.Forms.Appearance.Button;
			this.M66.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(243)), ((System.Byte)(241)), ((System.Byte)(226)));
			this.M66.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.M66.Location = new System.Drawing.Point(108, 107);
			this.M66.Name = "M66";
			this.M66.Size = new System.Drawing.Size(20, 20);
			this.M66.TabIndex = 40;
			this.M66.CheckedChanged += new System.EventHandler(this.Cell_CheckedChanged);
			// 
			// M65
			// 
			this.M65.Appearance = System.Windows.Forms.Appearance.Button;
			this.M65.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(243)), ((System.Byte)(241)), ((System.Byte)(226)));
			this.M65.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.M65.Location = new System.Drawing.Point(88, 107);
			this.M65.Name = "M65";
			this.M65.Size = new System.Drawing.Size(20, 20);
			this.M65.TabIndex = 39;
			this.M65.CheckedChanged += new System.EventHandler(this.Cell_CheckedChanged);
			// 
			// M64
			// 
			this.M64.Appearance = System.Windows.Forms.Appearance.Button;
			this.M64.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(226)), ((System.Byte)(224)), ((System.Byte)(209)));
			this.M64.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.M64.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			this.M64.Location = new System.Drawing.Point(68, 107);
			this.M64.Name = "M64";
			this.M64.Size = new System.Drawing.Size(20, 20);
			this.M64.TabIndex = 38;
			this.M64.CheckedChanged += new System.EventHandler(this.Cell_CheckedChanged);
			// 
			// M63
			// 
			this.M63.Appearance = System.Windows.Forms.Appearance.Button;
			this.M63.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(243)), ((System.Byte)(241)), ((System.Byte)(226)));
			this.M63.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.M63.Location = new System.Drawing.Point(48, 107);
			this.M63.Name = "M63";
			this.M63.Size = new System.Drawing.Size(20, 20);
			this.M63.TabIndex = 37;
			this.M63.CheckedChanged += new System.EventHandler(this.Cell_CheckedChanged);
			// 
			// M62
			// 
			this.M62.Appearance = System.Windows.Forms.Appearance.Button;
			this.M62.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(243)), ((System.Byte)(241)), ((System.Byte)(226)));
			this.M62.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.M62.Location = new System.Drawing.Point(28, 107);
			this.M62.Name = "M62";
			this.M62.Size = new System.Drawing.Size(20, 20);
			this.M62.TabIndex = 36;
			this.M62.CheckedChanged += new System.EventHandler(this.Cell_CheckedChanged);
			// 
			// M61
			// 
			this.M61.Appearance = System.Windows.Forms.Appearance.Button;
			this.M61.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(243)), ((System.Byte)(241)), ((System.Byte)(226)));
			this.M61.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.M61.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			this.M61.Location = new System.Drawing.Point(8, 107);
			this.M61.Name = "M61";
			this.M61.Size = new System.Drawing.Size(20, 20);
			this.M61.TabIndex = 35;
			this.M61.CheckedChanged += new System.EventHandler(this.Cell_CheckedChanged);
			// 
			// M57
			// 
			this.M57.Appearance = System.Windows.Forms.Appearance.Button;
			this.M57.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(243)), ((System.Byte)(241)), ((System.Byte)(226)));
			this.M57.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.M57.Location = new System.Drawing.Point(128, 87);
			this.M57.Name = "M57";
			this.M57.Size = new System.Drawing.Size(20, 20);
			this.M57.TabIndex = 34;
			this.M57.CheckedChanged += new System.EventHandler(this.Cell_CheckedChanged);
			// 
			// M56
			// 
			this.M56.Appearance = System.Windows.Forms.Appearance.Button;
			this.M56.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(243)), ((System.Byte)(241)), ((System.Byte)(226)));
			this.M56.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.M56.Location = new System.Drawing.Point(108, 87);
			this.M56.Name = "M56";
			this.M56.Size = new System.Drawing.Size(20, 20);
			this.M56.TabIndex = 33;
			this.M56.CheckedChanged += new System.EventHandler(this.Cell_CheckedChanged);
			// 
			// M55
			// 
			this.M55.Appearance = System.Windows.Forms.Appearance.Button;
			this.M55.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(243)), ((System.Byte)(241)), ((System.Byte)(226)));
			this.M55.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.M55.Location = new System.Drawing.Point(88, 87);
			this.M55.Name = "M55";
			this.M55.Size = new System.Drawing.Size(20, 20);
			this.M55.TabIndex = 32;
			this.M55.CheckedChanged += new System.EventHandler(this.Cell_CheckedChanged);
			// 
			// M54
			// 
			this.M54.Appearance = System.Windows.Forms.Appearance.Button;
			this.M54.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(226)), ((System.Byte)(224)), ((System.Byte)(209)));
			this.M54.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.M54.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			this.M54.Location = new System.Drawing.Point(68, 87);
			this.M54.Name = "M54";
			this.M54.Size = new System.Drawing.Size(20, 20);
			this.M54.TabIndex = 31;
			this.M54.CheckedChanged += new System.EventHandler(this.Cell_CheckedChanged);
			// 
			// M53
			// 
			this.M53.Appearance = System.Windows.Forms.Appearance.Button;
			this.M53.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(243)), ((System.Byte)(241)), ((System.Byte)(226)));
			this.M53.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.M53.Location = new System.Drawing.Point(48, 87);
			this.M53.Name = "M53";
			this.M53.Size = new System.Drawing.Size(20, 20);
			this.M53.TabIndex = 30;
			this.M53.CheckedChanged += new System.EventHandler(this.Cell_CheckedChanged);
			// 
			// M52
			// 
			this.M52.Appearance = System.Windows.Forms.Appearance.Button;
			this.M52.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(243)), ((System.Byte)(241)), ((System.Byte)(226)));
			this.M52.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.M52.Location = new System.Drawing.Point(28, 87);
			this.M52.Name = "M52";
			this.M52.Size = new System.Drawing.Size(20, 20);
			this.M52.TabIndex = 29;
			this.M52.CheckedChanged += new System.EventHandler(this.Cell_CheckedChanged);
			// 
			// M51
			// 
			this.M51.Appearance = System.Windows.Forms.Appearance.Button;
			this.M51.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(243)), ((System.Byte)(241)), ((System.Byte)(226)));
			this.M51.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.M51.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			this.M51.Location = new System.Drawing.Point(8, 87);
			this.M51.Name = "M51";
			this.M51.Size = new System.Drawing.Size(20, 20);
			this.M51.TabIndex = 28;
			this.M51.CheckedChanged += new System.EventHandler(this.Cell_CheckedChanged);
			// 
			// M47
			// 
			this.M47.Appearance = System.Windows.Forms.Appearance.Button;
			this.M47.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(226)), ((System.Byte)(224)), ((System.Byte)(209)));
			this.M47.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.M47.Location = new System.Drawing.Point(128, 67);
			this.M47.Name = "M47";
			this.M47.Size = new System.Drawing.Size(20, 20);
			this.M47.TabIndex = 27;
			this.M47.CheckedChanged += new System.EventHandler(this.Cell_CheckedChanged);
			// 
			// M46
			// 
			this.M46.Appearance = System.Windows.Forms.Appearance.Button;
			this.M46.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(226)), ((System.Byte)(224)), ((System.Byte)(209)));
			this.M46.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.M46.Location = new System.Drawing.Point(108, 67);
			this.M46.Name = "M46";
			this.M46.Size = new System.Drawing.Size(20, 20);
			this.M46.TabIndex = 26;
			this.M46.CheckedChanged += new System.EventHandler(this.Cell_CheckedChanged);
			// 
			// M45
			// 
			this.M45.Appearance = System.Windows.Forms.Appearance.Button;
			this.M45.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(226)), ((System.Byte)(224)), ((System.Byte)(209)));
			this.M45.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.M45.Location = new System.Drawing.Point(88, 67);
			this.M45.Name = "M45";
			this.M45.Size = new System.Drawing.Size(20, 20);
			this.M45.TabIndex = 25;
			this.M45.CheckedChanged += new System.EventHandler(this.Cell_CheckedChanged);
			// 
			// M44
			// 
			this.M44.Appearance = System.Windows.Forms.Appearance.Button;
			this.M44.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(200)), ((System.Byte)(198)), ((System.Byte)(183)));
			this.M44.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.M44.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			this.M44.Location = new System.Drawing.Point(68, 67);
			this.M44.Name = "M44";
			this.M44.Size = new System.Drawing.Size(20, 20);
			this.M44.TabIndex = 24;
			this.M44.CheckedChanged += new System.EventHandler(this.Cell_CheckedChanged);
			// 
			// M43
			// 
			this.M43.Appearance = System.Windows.Forms.Appearance.Button;
			this.M43.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(226)), ((System.Byte)(224)), ((System.Byte)(209)));
			this.M43.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.M43.Location = new System.Drawing.Point(48, 67);
			this.M43.Name = "M43";
			this.M43.Size = new System.Drawing.Size(20, 20);
			this.M43.TabIndex = 23;
			this.M43.CheckedChanged += new System.EventHandler(this.Cell_CheckedChanged);
			// 
			// M42
			// 
			this.M42.Appearance = System.Windows.Forms.Appearance.Button;
			this.M42.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(226)), ((System.Byte)(224)), ((System.Byte)(209)));
			this.M42.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.M42.Location = new System.Drawing.Point(28, 67);
			this.M42.Name = "M42";
			this.M42.Size = new System.Drawing.Size(20, 20);
			this.M42.TabIndex = 22;
			this.M42.CheckedChanged += new System.EventHandler(this.Cell_CheckedChanged);
			// 
			// M41
			// 
			this.M41.Appearance = System.Windows.Forms.Appearance.Button;
			this.M41.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(226)), ((System.Byte)(224)), ((System.Byte)(209)));
			this.M41.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.M41.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			this.M41.Location = new System.Drawing.Point(8, 67);
			this.M41.Name = "M41";
			this.M41.Size = new System.Drawing.Size(20, 20);
			this.M41.TabIndex = 21;
			this.M41.CheckedChanged += new System.EventHandler(this.Cell_CheckedChanged);
			// 
			// M32
			// 
			this.M32.Appearance = System.Windows.Forms.Appearance.Button;
			this.M32.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(243)), ((System.Byte)(241)), ((System.Byte)(226)));
			this.M32.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.M32.Location = new System.Drawing.Point(28, 47);
			this.M32.Name = "M32";
			this.M32.Size = new System.Drawing.Size(20, 20);
			this.M32.TabIndex = 15;
			this.M32.CheckedChanged += new System.EventHandler(this.Cell_CheckedChanged);
			// 
			// M31
			// 
			this.M31.Appearance = System.Windows.Forms.Appearance.Button;
			this.M31.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(243)), ((System.Byte)(241)), ((System.Byte)(226)));
			this.M31.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.M31.Location = new System.Drawing.Point(8, 47);
			this.M31.Name = "M31";
			this.M31.Size = new System.Drawing.Size(20, 20);
			this.M31.TabIndex = 14;
			this.M31.CheckedChanged += new System.EventHandler(this.Cell_CheckedChanged);
			// 
			// M27
			// 
			this.M27.Appearance = System.Windows.Forms.Appearance.Button;
			this.M27.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(243)), ((System.Byte)(241)), ((System.Byte)(226)));
			this.M27.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.M27.Location = new System.Drawing.Point(128, 27);
			this.M27.Name = "M27";
			this.M27.Size = new System.Drawing.Size(20, 20);
			this.M27.TabIndex = 13;
			this.M27.CheckedChanged += new System.EventHandler(this.Cell_CheckedChanged);
			// 
			// M26
			// 
			this.M26.Appearance = System.Windows.Forms.Appearance.Button;
			this.M26.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(243)), ((System.Byte)(241)), ((System.Byte)(226)));
			this.M26.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.M26.Location = new System.Drawing.Point(108, 27);
			this.M26.Name = "M26";
			this.M26.Size = new System.Drawing.Size(20, 20);
			this.M26.TabIndex = 12;
			this.M26.CheckedChanged += new System.EventHandler(this.Cell_CheckedChanged);
			// 
			// M25
			// 
			this.M25.Appearance = System.Windows.Forms.Appearance.Button;
			this.M25.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(243)), ((System.Byte)(241)), ((System.Byte)(226)));
			this.M25.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.M25.Location = new System.Drawing.Point(88, 27);
			this.M25.Name = "M25";
			this.M25.Size = new System.Drawing.Size(20, 20);
			this.M25.TabIndex = 11;
			this.M25.CheckedChanged += new System.EventHandler(this.Cell_CheckedChanged);
			// 
			// M24
			// 
			this.M24.Appearance = System.Windows.Forms.Appearance.Button;
			this.M24.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(226)), ((System.Byte)(224)), ((System.Byte)(209)));
			this.M24.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.M24.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			this.M24.Location = new System.Drawing.Point(68, 27);
			this.M24.Name = "M24";
			this.M24.Size = new System.Drawing.Size(20, 20);
			this.M24.TabIndex = 10;
			this.M24.CheckedChanged += new System.EventHandler(this.Cell_CheckedChanged);
			// 
			// M23
			// 
			this.M23.Appearance = System.Windows.Forms.Appearance.Button;
			this.M23.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(243)), ((System.Byte)(241)), ((System.Byte)(226)));
			this.M23.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.M23.Location = new System.Drawing.Point(48, 27);
			this.M23.Name = "M23";
			this.M23.Size = new System.Drawing.Size(20, 20);
			this.M23.TabIndex = 9;
			this.M23.CheckedChanged += new System.EventHandler(this.Cell_CheckedChanged);
			// 
			// M22
			// 
			this.M22.Appearance = System.Windows.Forms.Appearance.Button;
			this.M22.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(243)), ((System.Byte)(241)), ((System.Byte)(226)));
			this.M22.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.M22.Location = new System.Drawing.Point(28, 27);
			this.M22.Name = "M22";
			this.M22.Size = new System.Drawing.Size(20, 20);
			this.M22.TabIndex = 8;
			this.M22.CheckedChanged += new System.EventHandler(this.Cell_CheckedChanged);
			// 
			// M21
			// 
			this.M21.Appearance = System.Windows.Forms.Appearance.Button;
			this.M21.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(243)), ((System.Byte)(241)), ((System.Byte)(226)));
			this.M21.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.M21.Location = new System.Drawing.Point(8, 27);
			this.M21.Name = "M21";
			this.M21.Size = new System.Drawing.Size(20, 20);
			this.M21.TabIndex = 7;
			this.M21.CheckedChanged += new System.EventHandler(this.Cell_CheckedChanged);
			// 
			// M17
			// 
			this.M17.Appearance = System.Windows.Forms.Appearance.Button;
			this.M17.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(243)), ((System.Byte)(241)), ((System.Byte)(226)));
			this.M17.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.M17.Location = new System.Drawing.Point(128, 7);
			this.M17.Name = "M17";
			this.M17.Size = new System.Drawing.Size(20, 20);
			this.M17.TabIndex = 6;
			this.M17.CheckedChanged += new System.EventHandler(this.Cell_CheckedChanged);
			// 
			// M16
			// 
			this.M16.Appearance = System.Windows.Forms.Appearance.Button;
			this.M16.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(243)), ((System.Byte)(241)), ((System.Byte)(226)));
			this.M16.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.M16.Location = new System.Drawing.Point(108, 7);
			this.M16.Name = "M16";
			this.M16.Size = new System.Drawing.Size(20, 20);
			this.M16.TabIndex = 5;
			this.M16.CheckedChanged += new System.EventHandler(this.Cell_CheckedChanged);
			// 
			// M15
			// 
			this.M15.Appearance = System.Windows.Forms.Appearance.Button;
			this.M15.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(243)), ((System.Byte)(241)), ((System.Byte)(226)));
			this.M15.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.M15.Location = new System.Drawing.Point(88, 7);
			this.M15.Name = "M15";
			this.M15.Size = new System.Drawing.Size(20, 20);
			this.M15.TabIndex = 4;
			this.M15.CheckedChanged += new System.EventHandler(this.Cell_CheckedChanged);
			// 
			// M14
			// 
			this.M14.Appearance = System.Windows.Forms.Appearance.Button;
			this.M14.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(226)), ((System.Byte)(224)), ((System.Byte)(209)));
			this.M14.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.M14.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			this.M14.Location = new System.Drawing.Point(68, 7);
			this.M14.Name = "M14";
			this.M14.Size = new System.Drawing.Size(20, 20);
			this.M14.TabIndex = 3;
			this.M14.CheckedChanged += new System.EventHandler(this.Cell_CheckedChanged);
			// 
			// M13
			// 
			this.M13.Appearance = System.Windows.Forms.Appearance.Button;
			this.M13.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(243)), ((System.Byte)(241)), ((System.Byte)(226)));
			this.M13.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.M13.Location = new System.Drawing.Point(48, 7);
			this.M13.Name = "M13";
			this.M13.Size = new System.Drawing.Size(20, 20);
			this.M13.TabIndex = 2;
			this.M13.CheckedChanged += new System.EventHandler(this.Cell_CheckedChanged);
			// 
			// M12
			// 
			this.M12.Appearance = System.Windows.Forms.Appearance.Button;
			this.M12.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(243)), ((System.Byte)(241)), ((System.Byte)(226)));
			this.M12.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.M12.Location = new System.Drawing.Point(28, 7);
			this.M12.Name = "M12";
			this.M12.Size = new System.Drawing.Size(20, 20);
			this.M12.TabIndex = 1;
			this.M12.CheckedChanged += new System.EventHandler(this.Cell_CheckedChanged);
			// 
			// M11
			// 
			this.M11.Appearance = System.Windows.Forms.Appearance.Button;
			this.M11.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(243)), ((System.Byte)(241)), ((System.Byte)(226)));
			this.M11.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.M11.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			this.M11.Location = new System.Drawing.Point(8, 7);
			this.M11.Name = "M11";
			this.M11.Size = new System.Drawing.Size(20, 20);
			this.M11.TabIndex = 0;
			this.M11.CheckedChanged += new System.EventHandler(this.Cell_CheckedChanged);
			// 
			// btnClearAll
			// 
			this.btnClearAll.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnClearAll.Location = new System.Drawing.Point(72, 153);
			this.btnClearAll.Name = "btnClearAll";
			this.btnClearAll.Size = new System.Drawing.Size(56, 21);
			this.btnClearAll.TabIndex = 59;
			this.btnClearAll.Text = "Clear all";
			this.btnClearAll.Click += new System.EventHandler(this.BtnClearAll_Click);
			// 
			// CustomMedianForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(322, 241);
			this.Controls.Add(this.btnPreview);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.panelBack);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "CustomMedianForm";
			this.Text = "CustomMedianForm";
			this.panelBack.ResumeLayout(false);
			this.gbFilterParameters.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Shades a cell by its state. Checking subtracts 90/80/80 from R/G/B, so (243,241,226)
		/// becomes (153,161,146); unchecking adds the same amounts back. CheckedChanged fires only
		/// on a real change, so the two steps alternate and the colour returns to its start.
		/// </summary>
		private void Cell_CheckedChanged(object sender, System.EventArgs e) {
			CheckBox ch = (CheckBox) sender;

			if( ch.Checked == true ) {
				Color cl = ch.BackColor;
				Color cl2 = System.Drawing.Color.FromArgb(cl.A, cl.R-90, cl.G-80, cl.B-80);
				ch.BackColor = cl2;
			}
			else {
				Color cl = ch.BackColor;
				Color cl2 = System.Drawing.Color.FromArgb(cl.A, cl.R+90, cl.G+80, cl.B+80);
				ch.BackColor = cl2;
			}
		}

		/// <summary>
		/// Walks the 49 cells in tab order, starting at M11. After M77 the next control in the
		/// panel is a button, so the cast is skipped and the loop ends on that cell.
		/// </summary>
		private void btnSetAll_Click(object sender, System.EventArgs e) {
			CheckBox ch = M11;

			for( int i = 0; i < 49; i++ ) {
				ch.Checked = true;
				Control cnt = panelBack.GetNextControl( ch, true );
				if( cnt.GetType() == typeof( CheckBox ) )
					ch = (CheckBox) panelBack.GetNextControl( ch, true );
			}
		}

		private void BtnClearAll_Click(object sender, System.EventArgs e) {
			CheckBox ch = M11;

			for( int i = 0; i < 49; i++ ) {
				ch.Checked = false;
				Control cnt = panelBack.GetNextControl( ch, true );
				if( cnt.GetType() == typeof( CheckBox ) )
					ch = (CheckBox) panelBack.GetNextControl( ch, true );
			}
		}

		/// <summary>
		/// Clones from the original every time, so successive previews do not stack filters. If no
		/// delegate is set, PreviewBitmap is just an unprocessed copy.
		/// </summary>
		private void btnPreview_Click(object sender, System.EventArgs e) {
			PrepareMatrix();

			m_bmpPreview = (System.Drawing.Bitmap)m_bmpOriginal.Clone();

			if(m_Processor != null) {
				// call the delegate ( found in calling object or in derived
				// class ) to apply filter - pass the filter matrix too !
				// !!! IMPORTANT !!! - pass 'true' as bRefresh
                m_Processor(m_bmpPreview, matrix, true);
            }
		}

		/// <summary>
		/// Builds the kernel from the grid. The array index equals the cell's tab index, so M34
		/// maps to values[17].
		/// </summary>
		void PrepareMatrix() {
			int[] values = new int[ 49 ];

			try {
				CheckBox ch = M11;

				for( int i = 0; i < 49; i++ ) {
					if( ch.Checked == true )
						values[i] = 1;
					else
						values[i] = 0;

					Control cnt = panelBack.GetNextControl( ch, true );
					if( cnt.GetType() == typeof( CheckBox ) )
						ch = (CheckBox) panelBack.GetNextControl( ch, true );
				}

				// Factor, Offset and the three channel flags are cleared in both the normal and
				// the fallback path.
				matrix.Factor = 0;
				matrix.Offset = 0;
				matrix.Red = false;
				matrix.Green = false;
				matrix.Blue = false;
				
				matrix.KernelWidth = 7;
				matrix.KernelHeight = 7;
				
				matrix.Recursive = cbRecursive.Checked;			
			}
			catch(Exception) {
				// If walking the cells throws, the kernel falls back to all 49 cells set and
				// recursion off.
				for( int i = 0; i < 49; i++ ) {
					values[i] = 1;
				}

				matrix.Factor = 0;
				matrix.Offset = 0;
				matrix.Red = false;
				matrix.Green = false;
				matrix.Blue = false;

				matrix.Recursive = false;
			}

			// The array is assigned and Optimize is called only after all the other settings, in
			// both paths.
			matrix.Matrix = values;
			matrix.Optimize();
		}

		/// <summary>
		/// The button's DialogResult closes the dialog after this handler runs, so the kernel is
		/// filled before the caller reads Matrix.
		/// </summary>
		private void btnOK_Click(object sender, System.EventArgs e) {
			PrepareMatrix();
		}

		private void cbRecursive_CheckedChanged(object sender, System.EventArgs e) {
			// Keeps the kernel flag in step with the box. PrepareMatrix also copies it on Preview
			// and OK.
			matrix.Recursive = ((CheckBox) sender).Checked;
		}

		private void btnLoad_Click(object sender, System.EventArgs e) {
			OpenFileDialog oFD = new OpenFileDialog();
			oFD.Title = "Open Filter File";
			oFD.InitialDirectory = "c:\\";
			oFD.Filter = "Filter files (*.mfl)|*.mfl";
			oFD.FilterIndex = 1 ;
			oFD.RestoreDirectory = true ;

			if( oFD.ShowDialog() == DialogResult.OK ) {
				try {
					FileStream stmRead = new FileStream( oFD.FileName, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read );
					StreamReader stmTextRead = new StreamReader( stmRead );

					string[] values;
					// Only the first line is read. Split(null) splits on whitespace, and the
					// trailing space written by Save yields an empty last token, which is never
					// read.
					string Line1 = stmTextRead.ReadLine();
					values = Line1.Split(null);

					CheckBox ch = M11;

					// Any token other than "1" clears its cell. If the line has fewer than 50
					// tokens, the exception is caught after the earlier cells have already been
					// changed.
					for( int i = 0; i < 49; i++ ) {
						if( values[i] == "1" )
							ch.Checked = true;
						else
							ch.Checked = false;

						Control cnt = panelBack.GetNextControl( ch, true );
						if( cnt.GetType() == typeof( CheckBox ) )
							ch = (CheckBox) panelBack.GetNextControl( ch, true );
					}

					// PrepareMatrix later overwrites this from cbRecursive, so it lasts only until
					// Preview or OK.
					matrix.Recursive = false;

					if( values[49] == "1" )
						cbRecursive.Checked = true;
					else
						cbRecursive.Checked = false;

					stmTextRead.Close();

				}
				catch( Exception ) {
					// Also reached for an empty file, where ReadLine returns null and Split
					// throws.
					MessageBox.Show( "Invalid content of the file" ,"Error" ,MessageBoxButtons.OK );
				}
			}
		}

		private void btnSave_Click(object sender, System.EventArgs e) {
			string values = "";
			CheckBox ch = M11;

			// Builds 50 tokens, each followed by a space: 49 cells in tab order, then the
			// Recursive flag. An empty grid without recursion gives fifty "0 " pairs.
			for( int i = 0; i < 49; i++ ) {
				if( ch.Checked == true )
					values += "1 ";
				else
					values += "0 ";

				Control cnt = panelBack.GetNextControl( ch, true );
				if( cnt.GetType() == typeof( CheckBox ) )
					ch = (CheckBox) panelBack.GetNextControl( ch, true );
			}

			if( cbRecursive.Checked == true )
				values += "1 ";
			else
				values += "0 ";


			SaveFileDialog sFD = new SaveFileDialog();
			sFD.Title = "Save Filter File";
			sFD.InitialDirectory = "c:\\";
			sFD.Filter = "Filter files (*.mfl)|*.mfl";
			sFD.FilterIndex = 1 ;
			sFD.RestoreDirectory = true ;
			// If the dialog is cancelled, nothing is written.
			if( sFD.ShowDialog() == DialogResult.OK ) {
				// Create a new file stream
				FileStream stmWrite = new FileStream( sFD.FileName, System.IO.FileMode.Create, System.IO.FileAccess.Write, System.IO.FileShare.None );
						
				// Create a StreamWriter using the FileStream
				StreamWriter stmTextWrite = new StreamWriter(stmWrite);

				// Write data to the file
				stmTextWrite.Write( values );
				stmTextWrite.Flush();

				// Close both the StreamWriter and FileStream
				stmTextWrite.Close();
			}
		}



		// Property to set required attributes
		public System.Drawing.Bitmap Bitmap	{
			get { return m_bmpOriginal; }
			set 
			{
				// The incoming bitmap is cloned, so the caller's image is never passed to the
				// processor. A null value throws here.
				m_bmpOriginal = (System.Drawing.Bitmap) value.Clone();
				m_bmpPreview = m_bmpOriginal;
			}
		}

		// Property to get processed image
		public System.Drawing.Bitmap PreviewBitmap {
			get { return m_bmpPreview; }
		}

		public bool Preview {
			// Always returns true.
			get { return true; }
		}

		// property to get matrix
		public CustomKernel Matrix {
			get {
				return matrix;
			}
			// Replaces the kernel object. Later PrepareMatrix calls and Recursive changes write
			// into the new instance.
			set {
				matrix = value;
			}
		}


		// delegate to set
		public delegate void ImageProcessor(System.Drawing.Bitmap bmpPreview, CustomKernel matrix, bool bRefresh);

	}
}
