/*
 * A Windows Forms dialog where the user sets a new pixel size, print size and resolution for an
 * image. The pixel size (sizeImage) and the print size in inches (sizePrint) are kept in step
 * through fResolution: pixels are inches times resolution. Each edit box's TextChanged handler
 * parses the entry, converts it from the unit chosen in its combo, updates both sizes and rewrites
 * the other boxes. The bUnpade flag stops those rewrites from calling the handlers again. The
 * caller sets ImageSize and Resolution before the form loads, and reads ImageSize, Resolution and
 * ResizeType back afterwards.
 */
using System;

using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Windows.Forms;

namespace BelreRia
{
	/// <summary>
	/// Summary description for ResizeForm.
	/// </summary>
	public class ResizeForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.GroupBox gbImageSize;
		/// <summary>
		/// A bordered marker beside the pixel boxes, shown only while chbAspectRatio is checked.
		/// </summary>
		private System.Windows.Forms.Panel panelAspectRatio;
		private System.Windows.Forms.ComboBox cbSizeUnits;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.TextBox tbWidth;
		private System.Windows.Forms.TextBox tbHeight;
		private System.Windows.Forms.Label lbWidth;
		private System.Windows.Forms.Label lbHeight;
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox tbPrintWidth;
		private System.Windows.Forms.TextBox tbPrintHeight;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.ComboBox cbPrintUnits;
		private System.Windows.Forms.Panel panelPrintAspectRatio;
		private System.Windows.Forms.TextBox tbResolution;
		private System.Windows.Forms.ComboBox cbResolutionUnits;
		private System.Windows.Forms.ComboBox cbResizeType;
		private System.Windows.Forms.GroupBox gbPrintSize;
		private System.Windows.Forms.Label lbResolution;
		private System.Windows.Forms.Label lbResizeType;
		private System.Windows.Forms.CheckBox chbAspectRatio;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnOK;
		
		/// <summary>
		/// Enum values mirror the combo item order, because they are cast from SelectedIndex.
		/// </summary>
		public enum SizeUnits
		{
			pixels,
			percent
		};
		public enum PrintUnits
		{
			inches,
			cm,
			percent
		};
		public enum ResolutionUnits
		{
			inch,
			cm
		};
		
	
		private SizeUnits sizeUnits;
		private PrintUnits printUnits;
		private ResolutionUnits resolutionUnits;
		/// <summary>
		/// Current target size in pixels. RefreshImageSize clamps it to 1..32766 before showing it.
		/// </summary>
		private System.Drawing.Size sizeImage;
		/// <summary>
		/// Set only by the ImageSize setter. It is the 100 percent base for both percent modes.
		/// </summary>
		private System.Drawing.Size sizeOriginal;
		/// <summary>
		/// Held in inches in every print unit; cm and percent are converted on display and on
		/// entry.
		/// </summary>
		private System.Drawing.SizeF sizePrint;
		/// <summary>
		/// Always held in pixels per inch, whatever cbResolutionUnits shows; a pixels/cm entry is
		/// multiplied by 2.54 before it is stored.
		/// </summary>
		private float fResolution;
		private float fResolutionOriginal;
		/// <summary>
		/// Width over height of the size given to ImageSize. It does not change afterwards, and
		/// every aspect lock divides or multiplies by it.
		/// </summary>
		private double dRatio;
		private System.Windows.Forms.Label lbStandart;
		/// <summary>
		/// Index 0 is a blank entry, which the handlers select to show that no preset applies.
		/// </summary>
		private System.Windows.Forms.ComboBox cbStandartSizes4X3;
		private System.Windows.Forms.ComboBox cbStandartSizes3X2;
		private System.Windows.Forms.Label lb43;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label lbStandartPrintSizes;
		private System.Windows.Forms.ComboBox cbStandartPrintSizes;
		/// <summary>
		/// Re-entrancy guard. Writing a TextBox.Text raises its TextChanged handler, and the
		/// handlers write each other's boxes, so while this is set every handler and refresh
		/// returns at once.
		/// </summary>
		private bool bUnpade = false;

		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Setting the combo indexes below runs their handlers while the sizes are still zero. They
		/// only write placeholder text, which the ImageSize and Resolution setters later overwrite.
		/// </summary>
		public ResizeForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			cbSizeUnits.SelectedIndex = 0;
			cbPrintUnits.SelectedIndex = 0;
			cbResolutionUnits.SelectedIndex = 0;
			// Index 4 is "Smart Bicubic", which maps to HighQualityBicubic.
			cbResizeType.SelectedIndex = 4;
			sizeUnits = SizeUnits.pixels;
			printUnits = PrintUnits.inches;
			resolutionUnits = ResolutionUnits.inch;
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ResizeForm));
			this.gbImageSize = new System.Windows.Forms.GroupBox();
			this.cbStandartSizes4X3 = new System.Windows.Forms.ComboBox();
			this.lbStandart = new System.Windows.Forms.Label();
			this.panel1 = new System.Windows.Forms.Panel();
			this.lbWidth = new System.Windows.Forms.Label();
			this.tbWidth = new System.Windows.Forms.TextBox();
			this.tbHeight = new System.Windows.Forms.TextBox();
			this.lbHeight = new System.Windows.Forms.Label();
			this.cbSizeUnits = new System.Windows.Forms.ComboBox();
			this.panelAspectRatio = new System.Windows.Forms.Panel();
			this.cbStandartSizes3X2 = new System.Windows.Forms.ComboBox();
			this.lb43 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.gbPrintSize = new System.Windows.Forms.GroupBox();
			this.cbStandartPrintSizes = new System.Windows.Forms.ComboBox();
			this.lbStandartPrintSizes = new System.Windows.Forms.Label();
			this.cbResolutionUnits = new System.Windows.Forms.ComboBox();
			this.panel2 = new System.Windows.Forms.Panel();
			this.tbResolution = new System.Windows.Forms.TextBox();
			this.lbResolution = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.tbPrintWidth = new System.Windows.Forms.TextBox();
			this.tbPrintHeight = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.cbPrintUnits = new System.Windows.Forms.ComboBox();
			this.panelPrintAspectRatio = new System.Windows.Forms.Panel();
			this.cbResizeType = new System.Windows.Forms.ComboBox();
			this.lbResizeType = new System.Windows.Forms.Label();
			this.chbAspectRatio = new System.Windows.Forms.CheckBox();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnOK = new System.Windows.Forms.Button();
			this.gbImageSize.SuspendLayout();
			this.panel1.SuspendLayout();
			this.gbPrintSize.SuspendLayout();
			this.panel2.SuspendLayout();
			this.SuspendLayout();
			// 
			// gbImageSize
			// 
			this.gbImageSize.BackColor = System.Drawing.SystemColors.Control;
			this.gbImageSize.Controls.AddRange(new System.Windows.Forms.Control[] {
																					  this.cbStandartSizes4X3,
																					  this.lbStandart,
																					  this.panel1,
																					  this.cbSizeUnits,
																					  this.panelAspectRatio,
																					  this.cbStandartSizes3X2,
																					  this.lb43,
																					  this.label1});
			this.gbImageSize.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.gbImageSize.Location = new System.Drawing.Point(12, 4);
			this.gbImageSize.Name = "gbImageSize";
			this.gbImageSize.Size = new System.Drawing.Size(293, 112);
			this.gbImageSize.TabIndex = 0;
			this.gbImageSize.TabStop = false;
			this.gbImageSize.Text = "Image Size";
			// 
			// cbStandartSizes4X3
			// 
			this.cbStandartSizes4X3.BackColor = System.Drawing.SystemColors.Window;
			this.cbStandartSizes4X3.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbStandartSizes4X3.Items.AddRange(new object[] {
																	"",
																	"3200 x 2400 ",
																	"2304 x 1728",
																	"2288 x 1712",
																	"2048 x 1536",
																	"1600 x 1200",
																	"1280 x 960",
																	"1024 x 768",
																	"640 x 480"});
			this.cbStandartSizes4X3.Location = new System.Drawing.Point(95, 26);
			this.cbStandartSizes4X3.Name = "cbStandartSizes4X3";
			this.cbStandartSizes4X3.Size = new System.Drawing.Size(85, 21);
			this.cbStandartSizes4X3.TabIndex = 1;
			this.cbStandartSizes4X3.SelectedIndexChanged += new System.EventHandler(this.cbStandartSizes4X3_SelectedIndexChanged);
			// 
			// lbStandart
			// 
			this.lbStandart.AutoSize = true;
			this.lbStandart.BackColor = System.Drawing.SystemColors.Control;
			this.lbStandart.Location = new System.Drawing.Point(14, 27);
			this.lbStandart.Name = "lbStandart";
			this.lbStandart.Size = new System.Drawing.Size(81, 16);
			this.lbStandart.TabIndex = 8;
			this.lbStandart.Text = "Standart Sizes:";
			this.lbStandart.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// panel1
			// 
			this.panel1.BackColor = System.Drawing.SystemColors.Control;
			this.panel1.Controls.AddRange(new System.Windows.Forms.Control[] {
																				 this.lbWidth,
																				 this.tbWidth,
																				 this.tbHeight,
																				 this.lbHeight});
			this.panel1.Location = new System.Drawing.Point(22, 53);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(117, 53);
			this.panel1.TabIndex = 0;
			// 
			// lbWidth
			// 
			this.lbWidth.AutoSize = true;
			this.lbWidth.BackColor = System.Drawing.SystemColors.Control;
			this.lbWidth.Location = new System.Drawing.Point(17, 8);
			this.lbWidth.Name = "lbWidth";
			this.lbWidth.Size = new System.Drawing.Size(36, 16);
			this.lbWidth.TabIndex = 5;
			this.lbWidth.Text = "Width:";
			// 
			// tbWidth
			// 
			this.tbWidth.BackColor = System.Drawing.SystemColors.Window;
			this.tbWidth.Location = new System.Drawing.Point(56, 2);
			this.tbWidth.Name = "tbWidth";
			this.tbWidth.Size = new System.Drawing.Size(57, 20);
			this.tbWidth.TabIndex = 0;
			this.tbWidth.Text = "";
			this.tbWidth.TextChanged += new System.EventHandler(this.tbWidth_TextChanged);
			// 
			// tbHeight
			// 
			this.tbHeight.BackColor = System.Drawing.SystemColors.Window;
			this.tbHeight.Location = new System.Drawing.Point(56, 28);
			this.tbHeight.Name = "tbHeight";
			this.tbHeight.Size = new System.Drawing.Size(57, 20);
			this.tbHeight.TabIndex = 1;
			this.tbHeight.Text = "";
			this.tbHeight.TextChanged += new System.EventHandler(this.tbHeight_TextChanged);
			// 
			// lbHeight
			// 
			this.lbHeight.AutoSize = true;
			this.lbHeight.BackColor = System.Drawing.SystemColors.Control;
			this.lbHeight.Location = new System.Drawing.Point(13, 33);
			this.lbHeight.Name = "lbHeight";
			this.lbHeight.Size = new System.Drawing.Size(40, 16);
			this.lbHeight.TabIndex = 5;
			this.lbHeight.Text = "Height:";
			// 
			// cbSizeUnits
			// 
			this.cbSizeUnits.BackColor = System.Drawing.SystemColors.Window;
			this.cbSizeUnits.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbSizeUnits.Items.AddRange(new object[] {
															 "pixels",
															 "percent"});
			this.cbSizeUnits.Location = new System.Drawing.Point(178, 67);
			this.cbSizeUnits.Name = "cbSizeUnits";
			this.cbSizeUnits.Size = new System.Drawing.Size(99, 21);
			this.cbSizeUnits.TabIndex = 1;
			this.cbSizeUnits.SelectedIndexChanged += new System.EventHandler(this.cbSizeUnits_SelectedIndexChanged);
			// 
			// panelAspectRatio
			// 
			this.panelAspectRatio.BackColor = System.Drawing.SystemColors.Control;
			this.panelAspectRatio.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panelAspectRatio.Location = new System.Drawing.Point(126, 64);
			this.panelAspectRatio.Name = "panelAspectRatio";
			this.panelAspectRatio.Size = new System.Drawing.Size(23, 27);
			this.panelAspectRatio.TabIndex = 0;
			// 
			// cbStandartSizes3X2
			// 
			this.cbStandartSizes3X2.BackColor = System.Drawing.SystemColors.Window;
			this.cbStandartSizes3X2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbStandartSizes3X2.Items.AddRange(new object[] {
																	"",
																	"3200 x 2125",
																	"2288 x 1520",
																	"2048 x 1360",
																	"1600 x 1062",
																	"1280 x 850",
																	"1024 x 680",
																	"640 x 425"});
			this.cbStandartSizes3X2.Location = new System.Drawing.Point(192, 26);
			this.cbStandartSizes3X2.Name = "cbStandartSizes3X2";
			this.cbStandartSizes3X2.Size = new System.Drawing.Size(85, 21);
			this.cbStandartSizes3X2.TabIndex = 1;
			this.cbStandartSizes3X2.SelectedIndexChanged += new System.EventHandler(this.cbStandartSizes3X2_SelectedIndexChanged);
			// 
			// lb43
			// 
			this.lb43.AutoSize = true;
			this.lb43.BackColor = System.Drawing.SystemColors.Control;
			this.lb43.Location = new System.Drawing.Point(121, 9);
			this.lb43.Name = "lb43";
			this.lb43.Size = new System.Drawing.Size(20, 16);
			this.lb43.TabIndex = 8;
			this.lb43.Text = "4:3";
			this.lb43.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.BackColor = System.Drawing.SystemColors.Control;
			this.label1.Location = new System.Drawing.Point(220, 9);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(20, 16);
			this.label1.TabIndex = 8;
			this.label1.Text = "3:2";
			this.label1.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// gbPrintSize
			// 
			this.gbPrintSize.BackColor = System.Drawing.SystemColors.Control;
			this.gbPrintSize.Controls.AddRange(new System.Windows.Forms.Control[] {
																					  this.cbStandartPrintSizes,
																					  this.lbStandartPrintSizes,
																					  this.cbResolutionUnits,
																					  this.panel2,
																					  this.cbPrintUnits,
																					  this.panelPrintAspectRatio});
			this.gbPrintSize.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.gbPrintSize.Location = new System.Drawing.Point(12, 121);
			this.gbPrintSize.Name = "gbPrintSize";
			this.gbPrintSize.Size = new System.Drawing.Size(293, 132);
			this.gbPrintSize.TabIndex = 1;
			this.gbPrintSize.TabStop = false;
			this.gbPrintSize.Text = "Print Size";
			// 
			// cbStandartPrintSizes
			// 
			this.cbStandartPrintSizes.BackColor = System.Drawing.SystemColors.Window;
			this.cbStandartPrintSizes.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbStandartPrintSizes.Items.AddRange(new object[] {
																	  "3.5x5",
																	  "4x6",
																	  "5x7"});
			this.cbStandartPrintSizes.Location = new System.Drawing.Point(95, 15);
			this.cbStandartPrintSizes.Name = "cbStandartPrintSizes";
			this.cbStandartPrintSizes.Size = new System.Drawing.Size(85, 21);
			this.cbStandartPrintSizes.TabIndex = 10;
			this.cbStandartPrintSizes.SelectedIndexChanged += new System.EventHandler(this.cbStandartPrintSizes_SelectedIndexChanged);
			// 
			// lbStandartPrintSizes
			// 
			this.lbStandartPrintSizes.AutoSize = true;
			this.lbStandartPrintSizes.BackColor = System.Drawing.SystemColors.Control;
			this.lbStandartPrintSizes.Location = new System.Drawing.Point(9, 19);
			this.lbStandartPrintSizes.Name = "lbStandartPrintSizes";
			this.lbStandartPrintSizes.Size = new System.Drawing.Size(81, 16);
			this.lbStandartPrintSizes.TabIndex = 9;
			this.lbStandartPrintSizes.Text = "Standart Sizes:";
			this.lbStandartPrintSizes.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// cbResolutionUnits
			// 
			this.cbResolutionUnits.BackColor = System.Drawing.SystemColors.Window;
			this.cbResolutionUnits.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbResolutionUnits.Items.AddRange(new object[] {
																   "pixels/inch",
																   "pixels/cm"});
			this.cbResolutionUnits.Location = new System.Drawing.Point(178, 97);
			this.cbResolutionUnits.Name = "cbResolutionUnits";
			this.cbResolutionUnits.Size = new System.Drawing.Size(99, 21);
			this.cbResolutionUnits.TabIndex = 2;
			this.cbResolutionUnits.SelectedIndexChanged += new System.EventHandler(this.cbResolutionUnits_SelectedIndexChanged);
			// 
			// panel2
			// 
			this.panel2.BackColor = System.Drawing.SystemColors.Control;
			this.panel2.Controls.AddRange(new System.Windows.Forms.Control[] {
																				 this.tbResolution,
																				 this.lbResolution,
																				 this.label2,
																				 this.tbPrintWidth,
																				 this.tbPrintHeight,
																				 this.label3});
			this.panel2.Location = new System.Drawing.Point(8, 42);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(131, 83);
			this.panel2.TabIndex = 0;
			// 
			// tbResolution
			// 
			this.tbResolution.BackColor = System.Drawing.SystemColors.Window;
			this.tbResolution.Location = new System.Drawing.Point(70, 57);
			this.tbResolution.Name = "tbResolution";
			this.tbResolution.Size = new System.Drawing.Size(57, 20);
			this.tbResolution.TabIndex = 2;
			this.tbResolution.Text = "";
			this.tbResolution.TextChanged += new System.EventHandler(this.tbResolution_TextChanged);
			// 
			// lbResolution
			// 
			this.lbResolution.AutoSize = true;
			this.lbResolution.BackColor = System.Drawing.SystemColors.Control;
			this.lbResolution.Location = new System.Drawing.Point(5, 61);
			this.lbResolution.Name = "lbResolution";
			this.lbResolution.Size = new System.Drawing.Size(61, 16);
			this.lbResolution.TabIndex = 7;
			this.lbResolution.Text = "Resolution:";
			this.lbResolution.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.BackColor = System.Drawing.SystemColors.Control;
			this.label2.Location = new System.Drawing.Point(30, 8);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(36, 16);
			this.label2.TabIndex = 5;
			this.label2.Text = "Width:";
			this.label2.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// tbPrintWidth
			// 
			this.tbPrintWidth.BackColor = System.Drawing.SystemColors.Window;
			this.tbPrintWidth.Location = new System.Drawing.Point(70, 2);
			this.tbPrintWidth.Name = "tbPrintWidth";
			this.tbPrintWidth.Size = new System.Drawing.Size(57, 20);
			this.tbPrintWidth.TabIndex = 0;
			this.tbPrintWidth.Text = "";
			this.tbPrintWidth.TextChanged += new System.EventHandler(this.tbPrintWidth_TextChanged);
			// 
			// tbPrintHeight
			// 
			this.tbPrintHeight.BackColor = System.Drawing.SystemColors.Window;
			this.tbPrintHeight.Location = new System.Drawing.Point(70, 28);
			this.tbPrintHeight.Name = "tbPrintHeight";
			this.tbPrintHeight.Size = new System.Drawing.Size(57, 20);
			this.tbPrintHeight.TabIndex = 1;
			this.tbPrintHeight.Text = "";
			this.tbPrintHeight.TextChanged += new System.EventHandler(this.tbPrintHeight_TextChanged);
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.BackColor = System.Drawing.SystemColors.Control;
			this.label3.Location = new System.Drawing.Point(26, 33);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(40, 16);
			this.label3.TabIndex = 5;
			this.label3.Text = "Height:";
			this.label3.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// cbPrintUnits
			// 
			this.cbPrintUnits.BackColor = System.Drawing.SystemColors.Window;
			this.cbPrintUnits.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbPrintUnits.Items.AddRange(new object[] {
															  "inches",
															  "cm",
															  "percent"});
			this.cbPrintUnits.Location = new System.Drawing.Point(178, 56);
			this.cbPrintUnits.Name = "cbPrintUnits";
			this.cbPrintUnits.Size = new System.Drawing.Size(99, 21);
			this.cbPrintUnits.TabIndex = 1;
			this.cbPrintUnits.SelectedIndexChanged += new System.EventHandler(this.cbPrintUnits_SelectedIndexChanged);
			// 
			// panelPrintAspectRatio
			// 
			this.panelPrintAspectRatio.BackColor = System.Drawing.SystemColors.Control;
			this.panelPrintAspectRatio.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panelPrintAspectRatio.Location = new System.Drawing.Point(126, 53);
			this.panelPrintAspectRatio.Name = "panelPrintAspectRatio";
			this.panelPrintAspectRatio.Size = new System.Drawing.Size(23, 27);
			this.panelPrintAspectRatio.TabIndex = 0;
			// 
			// cbResizeType
			// 
			this.cbResizeType.BackColor = System.Drawing.SystemColors.Window;
			this.cbResizeType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbResizeType.Items.AddRange(new object[] {
															  "Nearest Neighbor",
															  "Bilinear",
															  "Bicubic",
															  "Smart Bilinear",
															  "Smart Bicubic"});
			this.cbResizeType.Location = new System.Drawing.Point(73, 259);
			this.cbResizeType.Name = "cbResizeType";
			this.cbResizeType.Size = new System.Drawing.Size(107, 21);
			this.cbResizeType.TabIndex = 2;
			// 
			// lbResizeType
			// 
			this.lbResizeType.BackColor = System.Drawing.SystemColors.Control;
			this.lbResizeType.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
			this.lbResizeType.Location = new System.Drawing.Point(8, 263);
			this.lbResizeType.Name = "lbResizeType";
			this.lbResizeType.Size = new System.Drawing.Size(66, 13);
			this.lbResizeType.TabIndex = 3;
			this.lbResizeType.Text = "Resize type:";
			// 
			// chbAspectRatio
			// 
			this.chbAspectRatio.BackColor = System.Drawing.SystemColors.Control;
			this.chbAspectRatio.Checked = true;
			this.chbAspectRatio.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chbAspectRatio.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.chbAspectRatio.Location = new System.Drawing.Point(189, 263);
			this.chbAspectRatio.Name = "chbAspectRatio";
			this.chbAspectRatio.Size = new System.Drawing.Size(130, 15);
			this.chbAspectRatio.TabIndex = 3;
			this.chbAspectRatio.Text = "Maintain aspect ratio";
			this.chbAspectRatio.CheckedChanged += new System.EventHandler(this.chbAspectRatio_CheckedChanged);
			// 
			// btnCancel
			// 
			this.btnCancel.BackColor = System.Drawing.SystemColors.Control;
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnCancel.Location = new System.Drawing.Point(177, 292);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(62, 23);
			this.btnCancel.TabIndex = 4;
			this.btnCancel.Text = "Cancel";
			// 
			// btnOK
			// 
			this.btnOK.BackColor = System.Drawing.SystemColors.Control;
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnOK.Location = new System.Drawing.Point(244, 292);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(62, 23);
			this.btnOK.TabIndex = 5;
			this.btnOK.Text = "OK";
			// 
			// ResizeForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(318, 327);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.btnCancel,
																		  this.btnOK,
																		  this.chbAspectRatio,
																		  this.cbResizeType,
																		  this.gbPrintSize,
																		  this.gbImageSize,
																		  this.lbResizeType});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "ResizeForm";
			this.Text = "Image Size";
			this.Load += new System.EventHandler(this.ResizeForm_Load);
			this.gbImageSize.ResumeLayout(false);
			this.panel1.ResumeLayout(false);
			this.gbPrintSize.ResumeLayout(false);
			this.panel2.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Gives the starting print size in inches. For example, 1200 px at 300 pixels per inch
		/// gives 4.
		/// </summary>
		private void ResizeForm_Load(object sender, System.EventArgs e)
		{
			double dTmp;

			// sizePrint takes the exact size; the guard keeps the print-size TextChanged handlers
			// from refilling it from the rounded text, which would move the pixel size.
			// ImageSize and Resolution must be set before the form loads.
			bUnpade = true;
			dTmp = (float)(sizeImage.Width / fResolution);
			sizePrint.Width = (float)dTmp;
			tbPrintWidth.Text = Math.Round(dTmp, 2).ToString();
			dTmp = (float)(sizeImage.Height / fResolution);
			sizePrint.Height = (float)dTmp;
			tbPrintHeight.Text = Math.Round(dTmp, 2).ToString();
			bUnpade = false;
		}

		/// <summary>
		/// The setter's writes to tbWidth and tbHeight are not guarded. tbWidth_TextChanged and
		/// tbHeight_TextChanged therefore run and derive sizePrint from whatever fResolution holds
		/// at that moment; ResizeForm_Load recomputes sizePrint later. sizeOriginal is assigned
		/// last.
		/// </summary>
		public Size ImageSize
		{
			set
			{
				sizeImage = value;
				// Width over height, e.g. 1600 x 1200 gives 1.3333. Percent values everywhere are
				// measured against sizeOriginal set below.
				dRatio = (double)sizeImage.Width/(double)sizeImage.Height;
				tbWidth.Text = sizeImage.Width.ToString();
				tbHeight.Text = sizeImage.Height.ToString();
				sizeOriginal = sizeImage;
			}
			get
			{
				return sizeImage;
			}
		}
		
		/// <summary>
		/// Setting this also records the value in fResolutionOriginal. A set made while the guard
		/// is held does nothing.
		/// </summary>
		public float Resolution
		{
			set
			{
				// The guard keeps the tbResolution write from running tbResolution_TextChanged.
				if (bUnpade)
					return;
				bUnpade = true;
				fResolution = value;
				fResolutionOriginal = value;
				tbResolution.Text = fResolution.ToString();
				bUnpade = false;
			}
			get
			{
				return fResolution;
			}
		}
		
		public InterpolationMode ResizeType
		{
			get
			{
				// Indexes must follow the item order of cbResizeType; the two "Smart" entries map
				// to the HighQuality modes.
				switch(cbResizeType.SelectedIndex)
				{
					case 0:
						return InterpolationMode.NearestNeighbor;
					case 1:
						return InterpolationMode.Bilinear;
					case 2:
						return InterpolationMode.Bicubic;
					case 3:
						return InterpolationMode.HighQualityBilinear;
					case 4:
						return InterpolationMode.HighQualityBicubic;
				}
				// Reached when no item is selected (index -1), so the default matches the
				// constructor's choice.
				return InterpolationMode.HighQualityBicubic;
			}
		}
	
		/// <summary>
		/// Writes the clamped sizeImage into the pixel boxes. The guard is held during the writes,
		/// so tbWidth_TextChanged and tbHeight_TextChanged return without reparsing.
		/// </summary>
		private void RefreshImageSize()
		{
			if (bUnpade)
				return;
			bUnpade = true;
			double dTmp;

			// Pixel sizes are kept within 1..32766.
			if (sizeImage.Width <= 0)
				sizeImage.Width = 1;
			if (sizeImage.Height <= 0)
				sizeImage.Height = 1;
			if (sizeImage.Width > 32766)
				sizeImage.Width = 32766;
			if (sizeImage.Height > 32766)
				sizeImage.Height = 32766;
			if (cbSizeUnits.SelectedIndex == 0)
			{
				tbWidth.Text = sizeImage.Width.ToString();
				tbHeight.Text = sizeImage.Height.ToString();
			}
			else
			{
				// Shown as a percentage of sizeOriginal: 800 of 1600 gives 50. With the ratio
				// locked, the height repeats the width's value.
				dTmp = ((double)sizeImage.Width / (double)sizeOriginal.Width) * 100;
				tbWidth.Text = Math.Round(dTmp, 0).ToString();
				if (chbAspectRatio.Checked)
					tbHeight.Text = tbWidth.Text;
				else
				{
					dTmp = (((double)sizeImage.Height / (double)sizeOriginal.Height)) * 100;
					tbHeight.Text = Math.Round(dTmp, 0).ToString();
				}
			}
			bUnpade = false;
		}
		
		/// <summary>
		/// Shows sizePrint in the unit chosen in cbPrintUnits. The guard is held, so the print-size
		/// handlers do not reparse the text written here.
		/// </summary>
		private void RefreshPrintSize()
		{
			if (bUnpade)
				return;
			bUnpade = true;
			double dTmp;

			if (cbPrintUnits.SelectedIndex == 0)
			{
				tbPrintWidth.Text = Math.Round((double)sizePrint.Width, 2).ToString();
				tbPrintHeight.Text = Math.Round((double)sizePrint.Height, 2).ToString();
			}
			else if (cbPrintUnits.SelectedIndex == 1)
			{
				// Cm values are rounded to whole centimetres, e.g. 4 in times 2.54 gives 10.16,
				// shown as 10.
				tbPrintWidth.Text = Math.Round((double)(sizePrint.Width * 2.54f)).ToString();
				tbPrintHeight.Text = Math.Round((double)(sizePrint.Height * 2.54f)).ToString();
			}
			else
			{
				// In percent mode the figure comes from the pixel size, not from sizePrint, and is
				// shown with 2 decimals where the pixel box shows whole numbers.
				dTmp = ((double)sizeImage.Width / (double)sizeOriginal.Width) * 100;
				tbPrintWidth.Text = Math.Round(dTmp, 2).ToString();
				if (chbAspectRatio.Checked)
					tbPrintHeight.Text = tbPrintWidth.Text;
				else
				{
					dTmp = (((double)sizeImage.Height / (double)sizeOriginal.Height)) * 100;
					tbPrintHeight.Text = Math.Round(dTmp, 2).ToString();
				}
			}
			bUnpade = false;
		}
		
		/// <summary>
		/// Only checking the box re-locks the ratio: the height is recomputed from the width.
		/// Unchecking leaves both sizes as they are.
		/// </summary>
		private void chbAspectRatio_CheckedChanged(object sender, System.EventArgs e)
		{
			if (chbAspectRatio.Checked)
			{
				panelAspectRatio.Visible = true;
				panelPrintAspectRatio.Visible = true;
				// Re-derives the height from the width with rounding: 1000 / 1.3333 + 0.5 gives
				// 750.
				sizeImage.Height = (int)(sizeImage.Width / dRatio + 0.5);
				// The print height is not rounded, so sizePrint keeps the exact ratio.
				sizePrint.Height = (float)(sizePrint.Width / dRatio);
				RefreshImageSize();
				RefreshPrintSize();
			}
			else
			{
				panelAspectRatio.Visible = false;
				panelPrintAspectRatio.Visible = false;
			}
			// Any manual change makes the preset no longer apply, so both preset combos return to
			// the blank entry.
			cbStandartSizes3X2.SelectedIndex = 0;
			cbStandartSizes4X3.SelectedIndex = 0;
		}

		/// <summary>
		/// Refreshing with the new unit rewrites the pixel boxes; the pixel values themselves are
		/// unchanged.
		/// </summary>
		private void cbSizeUnits_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			sizeUnits = (SizeUnits)cbSizeUnits.SelectedIndex;
			RefreshImageSize();
			cbStandartSizes3X2.SelectedIndex = 0;
			cbStandartSizes4X3.SelectedIndex = 0;
		}

		private void cbPrintUnits_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			printUnits = (PrintUnits)cbPrintUnits.SelectedIndex;
			RefreshPrintSize();
		}

		private void cbResolutionUnits_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (bUnpade)
				return;
			bUnpade = true;
			resolutionUnits = (ResolutionUnits)cbResolutionUnits.SelectedIndex;
			// Display only. 300 pixels per inch is shown as 118.11 pixels/cm; fResolution itself
			// is unchanged.
			if (resolutionUnits == ResolutionUnits.inch)
				tbResolution.Text = Math.Round((double)fResolution, 3).ToString();
			else
				tbResolution.Text = Math.Round((double)fResolution / 2.54, 3).ToString();
			bUnpade = false;
		}

		/// <summary>
		/// The pixel width was edited. The handler parses it in the chosen unit, derives the pixel
		/// height when the ratio is locked, recomputes the print size from fResolution, and
		/// rewrites both groups of boxes.
		/// </summary>
		private void tbWidth_TextChanged(object sender, System.EventArgs e)
		{
			if (bUnpade)
				return;
			bUnpade = true;
			double dTmp = 0.0f;

			try
			{
				// Math.Abs turns a negative entry positive. In percent mode the 1..32766 clamp
				// applies to the percentage, not to pixels.
				dTmp = Convert.ToDouble(tbWidth.Text);
				dTmp = Math.Abs(dTmp);
				if (dTmp < 1)
					dTmp = 1;
				if (dTmp > 32766)
					dTmp = 32766;
			}
			catch(Exception)
			{
				// The guard is cleared first so the refresh is not skipped. Unparsable text, such
				// as an empty box, falls back to the original width, 100 in percent.
				bUnpade = false;
				RefreshPrintSize();
				// The fallback value flows into sizeImage below, and RefreshImageSize then refills
				// an emptied box with it.
				dTmp = cbSizeUnits.SelectedIndex == 0 ? sizeOriginal.Width : 100;
			}
			if (cbSizeUnits.SelectedIndex == 0)
				sizeImage.Width = (int)dTmp;
			else
			{
				// For example, 50 percent of 1600 gives 800.5, which truncates to 800.
				sizeImage.Width = (int)((dTmp * sizeOriginal.Width) / 100 + 0.5);
				if (sizeImage.Width < 1)
					sizeImage.Width = 1;
			}
			// For example, a width of 640 with a ratio of 1.3333 gives 480.0, plus 0.5, which
			// truncates to 480.
			if (chbAspectRatio.Checked)
				sizeImage.Height = (int)( (double)sizeImage.Width / dRatio + 0.5);
			// Inches, because fResolution is pixels per inch: 1600 px at 300 gives 5.33 in.
			sizePrint.Width = (float)(sizeImage.Width / fResolution);
			sizePrint.Height = (float)(sizeImage.Height / fResolution);
			// The guard is cleared before the refreshes, since they return early while it is set.
			bUnpade = false;
			RefreshImageSize();
			RefreshPrintSize();
			// Selecting index 0 raises the preset handlers, which do nothing for that index.
			cbStandartSizes3X2.SelectedIndex = 0;
			cbStandartSizes4X3.SelectedIndex = 0;
		}

		/// <summary>
		/// Mirrors tbWidth_TextChanged with width and height swapped. When the ratio is locked, the
		/// width follows the height by multiplying by dRatio.
		/// </summary>
		private void tbHeight_TextChanged(object sender, System.EventArgs e)
		{
			if (bUnpade)
				return;
			bUnpade = true;
			double dTmp = 0.0f;

			try
			{
				dTmp = Convert.ToDouble(tbHeight.Text);
				dTmp = Math.Abs(dTmp);
				if (dTmp < 1)
					dTmp = 1;
				if (dTmp > 32766)
					dTmp = 32766;
			}
			catch(Exception)
			{
				bUnpade = false;
				RefreshPrintSize();
				dTmp = cbSizeUnits.SelectedIndex == 0 ? sizeOriginal.Height : 100;
			}
			if (cbSizeUnits.SelectedIndex == 0)
				sizeImage.Height = (int)dTmp;
			else
			{
				sizeImage.Height = (int)((dTmp * sizeOriginal.Height) / 100 + 0.5);
				if (sizeImage.Height < 1)
					sizeImage.Height = 1;
			}
			if (chbAspectRatio.Checked)
				sizeImage.Width = (int)((double)sizeImage.Height * dRatio + 0.5);
			sizePrint.Width = (float)(sizeImage.Width / fResolution);
			sizePrint.Height = (float)(sizeImage.Height / fResolution);
			bUnpade = false;
			RefreshImageSize();
			RefreshPrintSize();
			cbStandartSizes3X2.SelectedIndex = 0;
			cbStandartSizes4X3.SelectedIndex = 0;
		}

		/// <summary>
		/// The print width was edited. The value is converted from the chosen unit to inches, the
		/// pixel size is derived through fResolution, and only the pixel boxes are refreshed.
		/// </summary>
		private void tbPrintWidth_TextChanged(object sender, System.EventArgs e)
		{
			if (bUnpade)
				return;
			bUnpade = true;
			double dTmp = 0.0f;

			try
			{
				dTmp = Convert.ToDouble(tbPrintWidth.Text);
				dTmp = Math.Abs(dTmp);
				// The guard is set, so writing the normalised text back does not re-enter this
				// handler. Only a changed value is written, so "2." or "2.0" stays as typed.
				if (dTmp != Convert.ToDouble(tbPrintWidth.Text))
					tbPrintWidth.Text = dTmp.ToString();
				// The cap of 30000 applies in whatever unit is shown: inches, cm or percent.
				if (dTmp > 30000)
				{
					dTmp = 30000;
					tbPrintWidth.Text = "30000";
				}
			}
			catch(Exception)
			{
				// On a parse failure the boxes are rewritten from sizePrint, and neither size
				// changes.
				bUnpade = false;
				RefreshPrintSize();
				return;
			}
			if (cbPrintUnits.SelectedIndex == 0)
			{
				sizePrint.Width = (float)dTmp;
				if (chbAspectRatio.Checked)
					tbPrintHeight.Text = Math.Round(dTmp / dRatio, 2).ToString();
			}
			else if (cbPrintUnits.SelectedIndex == 1)
			{
				// Centimetres to inches, e.g. 10.16 cm gives 4 in. The height text written next
				// stays in cm, since it is computed from the cm value.
				sizePrint.Width = (float)(dTmp / 2.54);
				if (chbAspectRatio.Checked)
					tbPrintHeight.Text = Math.Round(dTmp / dRatio, 2).ToString();
			}
			else
			{
				// For example, 50 percent of 1600 px at 300 pixels per inch gives 2.667 in.
				sizePrint.Width = (float)((dTmp / 100 * sizeOriginal.Width) / fResolution);
				if (chbAspectRatio.Checked)
					tbPrintHeight.Text = tbPrintWidth.Text;
			}
			// Runs after every unit branch, so the stored print height always matches the ratio
			// while the lock is on.
			if (chbAspectRatio.Checked)
				sizePrint.Height = (float)(sizePrint.Width / dRatio);
			// The print size is floored at 0.01 in, and the pixel size at 1 below.
			if (sizePrint.Width < 0.01)
				sizePrint.Width = 0.01F;
			if (sizePrint.Height < 0.01)
				sizePrint.Height = 0.01F;
			// For example, 5 in at 300 pixels per inch gives 1500.5, which truncates to 1500.
			sizeImage.Width = (int)(sizePrint.Width * fResolution + 0.5F);
			sizeImage.Height = (int)(sizePrint.Height * fResolution + 0.5F);
			if (sizeImage.Width < 1)
				sizeImage.Width = 1;
			if (sizeImage.Height < 1)
				sizeImage.Height = 1;
			bUnpade = false;
			// Only the pixel boxes are refreshed, so the print boxes keep the text as typed.
			RefreshImageSize();
		}

		/// <summary>
		/// Mirrors tbPrintWidth_TextChanged with width and height swapped. The width follows by
		/// multiplying by dRatio.
		/// </summary>
		private void tbPrintHeight_TextChanged(object sender, System.EventArgs e)
		{
			if (bUnpade)
				return;
			bUnpade = true;
			double dTmp = 0.0f;

			try
			{
				dTmp = Convert.ToDouble(tbPrintHeight.Text);
				dTmp = Math.Abs(dTmp);
				if (dTmp != Convert.ToDouble(tbPrintHeight.Text))
					tbPrintHeight.Text = dTmp.ToString();
				if (dTmp > 30000)
				{
					dTmp = 30000;
					tbPrintHeight.Text = "30000";
				}
			}
			catch(Exception)
			{
				bUnpade = false;
				RefreshPrintSize();
				return;
			}
			if (cbPrintUnits.SelectedIndex == 0)
			{
				sizePrint.Height = (float)dTmp;
				if (chbAspectRatio.Checked)
					tbPrintWidth.Text = Math.Round(dTmp * dRatio, 2).ToString();
			}
			else if (cbPrintUnits.SelectedIndex == 1)
			{
				sizePrint.Height = (float)(dTmp / 2.54);
				if (chbAspectRatio.Checked)
					tbPrintWidth.Text = Math.Round(dTmp * dRatio, 2).ToString();
			}
			else
			{
				sizePrint.Height = (float)((dTmp / 100 * sizeOriginal.Height) / fResolution);
				if (chbAspectRatio.Checked)
					tbPrintWidth.Text = tbPrintHeight.Text;
			}
			if (chbAspectRatio.Checked)
				sizePrint.Width = (float)(sizePrint.Height * dRatio);
			if (sizePrint.Width < 0.01)
				sizePrint.Width = 0.01F;
			if (sizePrint.Height < 0.01)
				sizePrint.Height = 0.01F;
			sizeImage.Width = (int)(sizePrint.Width * fResolution + 0.5F);
			sizeImage.Height = (int)(sizePrint.Height * fResolution + 0.5F);
			if (sizeImage.Width < 1)
				sizeImage.Width = 1;
			if (sizeImage.Height < 1)
				sizeImage.Height = 1;
			bUnpade = false;
			RefreshImageSize();
		}

		/// <summary>
		/// The resolution was edited. The print size is kept, the pixel size is recomputed from it,
		/// and only the pixel boxes are refreshed.
		/// </summary>
		private void tbResolution_TextChanged(object sender, System.EventArgs e)
		{
			if (bUnpade)
				return;
			bUnpade = true;
			// The resolution is floored at 1 so the pixel sizes derived from it stay positive.
			if (fResolution < 1)
				fResolution = 1;
			float tmp = 1.0f;
			try
			{
				tmp = (float)Convert.ToDouble(tbResolution.Text);
				if (tmp < 1)
					tmp = 1;
			}
			catch(Exception)
			{
				// Unparsable text, such as an empty box, changes nothing; the box shows the
				// resolution again in the units chosen.
				tbResolution.Text = Math.Round(cbResolutionUnits.SelectedIndex == 0 ? fResolution : fResolution / 2.54, 3).ToString();
				bUnpade = false;
				return;
			}
			// Read here because the unit can change without this handler running.
			resolutionUnits = (ResolutionUnits)cbResolutionUnits.SelectedIndex;
			if (resolutionUnits == ResolutionUnits.inch)
			{
				fResolution = tmp;
				// For example, 4 in at 150 pixels per inch gives 600.5, which truncates to 600.
				sizeImage.Width = (int)(sizePrint.Width * fResolution + 0.5F);
				sizeImage.Height = (int)(sizePrint.Height * fResolution + 0.5F);
				// Only a changed value is written, so "72." or "72.0" stays as typed.
				if (Math.Round((double)fResolution, 3) != Convert.ToDouble(tbResolution.Text))
					tbResolution.Text = Math.Round((double)fResolution, 3).ToString();
			}
			else
			{
				// The print size is held and the pixel size follows, e.g. 118.11 pixels/cm times
				// 2.54 gives 300 pixels per inch.
				fResolution = (float)(tmp * 2.54);
				sizeImage.Width = (int)(sizePrint.Width * fResolution + 0.5F);
				sizeImage.Height = (int)(sizePrint.Height * fResolution + 0.5F);
				if (Math.Round((double)tmp, 3) != Convert.ToDouble(tbResolution.Text))
					tbResolution.Text = Math.Round((double)tmp, 3).ToString();
			}
			bUnpade = false;
			RefreshImageSize();
		}

		private void button1_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			base.OnPaint (e);
		}

		/// <summary>
		/// A blank selection (index 0) does nothing; it is also the index every manual change
		/// resets to.
		/// </summary>
		private void cbStandartSizes4X3_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (cbStandartSizes4X3.SelectedIndex > 0)
			{
				// The text is read before the box is unchecked and the units are set to pixels, because
				// their handlers reset this combo to the blank entry 0.
				string smth = cbStandartSizes4X3.Text;
				// "2304 x 1728" splits into "2304 " and " 1728"; the Trim calls remove the spaces,
				// including the trailing one in "3200 x 2400 ".
				string [] smthsplit = smth.Split('x');
				chbAspectRatio.Checked = false;
				cbSizeUnits.SelectedIndex = 0;
				// These writes go through the pixel TextChanged handlers, which set sizeImage and
				// sizePrint and reset this combo to index 0. That re-enters this handler, which
				// does nothing for index 0.
				tbHeight.Text = smthsplit[1].Trim();
				tbWidth.Text = smthsplit[0].Trim();
			}
		}

		/// <summary>
		/// Same as the 4:3 handler, fed from the 3:2 list.
		/// </summary>
		private void cbStandartSizes3X2_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (cbStandartSizes3X2.SelectedIndex > 0)
			{
				string smth = cbStandartSizes3X2.Text;
				string [] smthsplit = smth.Split('x');
				chbAspectRatio.Checked = false;
				cbSizeUnits.SelectedIndex = 0;
				tbHeight.Text = smthsplit[1].Trim();
				tbWidth.Text = smthsplit[0].Trim();
			}
		}

		/// <summary>
		/// No blank entry is checked for here, so any index change applies the preset. The ratio
		/// lock is turned off so width and height can be set separately. Selecting inches makes the
		/// values below mean inches.
		/// </summary>
		private void cbStandartPrintSizes_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			chbAspectRatio.Checked = false;
			cbPrintUnits.SelectedIndex = 0;
			string smth = cbStandartPrintSizes.Text;
			string [] smthsplit = smth.Split('x');
			// Preset items read short side x long side, so "4x6" gives width 6 and height 4.
			tbPrintWidth.Text = smthsplit[1].Trim();
			tbPrintHeight.Text = smthsplit[0].Trim();
		}
	}
}
