/*
 * Runs a red-eye correction dialog that shows the original image beside a processed preview. The
 * user picks a strength, a region mode, gray or color replacement and a replacement color. The
 * pixel work is done by the caller-supplied m_Processor delegate: each refresh disposes the old
 * preview, clones bmpOriginal afresh, runs the delegate on the clone and gives the result to
 * panelPreview. Bitmap must be assigned before the form is used, because every refresh path and
 * Dispose read bmpOriginal. The bRefresh flag gates processing, and the replacement color is
 * stored in the current user's registry and read back on load.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Imaging;
using System.Resources;
using Microsoft.Win32;


namespace BelreRia
{
	public class FormRedEyeRemover : System.Windows.Forms.Form , IPreviewForm
	{
		#region UI variable declarations
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.TrackBar trackBarValue;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.TextBox levelValue;
		private System.Windows.Forms.Label labelMin;
		private System.Windows.Forms.Label labelMiddle;
		private System.Windows.Forms.Label labelMax;
		private System.Drawing.Bitmap bmpOriginal;
		private System.Drawing.Bitmap bmpPreview;
		// An image editor that provides image preview
		public FormRedEyeRemover.ImageProcessor m_Processor;
		#endregion

		#region UI controls declarations
		private PrilaRen.ImageViewer panelOriginal;
		private PrilaRen.ImageViewer panelPreview;
		private System.Windows.Forms.Label labelZoom;
		private System.Windows.Forms.ComboBox comboBoxZoom;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Label controlText;
		private System.Windows.Forms.CheckBox cbPreview;
		#endregion

		#region private member variables
		/// <summary>
		/// Pending-refresh flag. It is set by a non-null event sender or by a keystroke in
		/// levelValue, and cleared after each completed processor call.
		/// </summary>
		private bool bRefresh;
		/// <summary>
		/// Region mode handed to the processor: 1 when "User defined region" is checked, 0 for "All
		/// in red region".
		/// </summary>
		private int correctionMode;
		/// <summary>
		/// Replacement style handed to the processor: 1 for "Color", 0 for "Gray Scale".
		/// </summary>
		private int correctionRedLevel;
		/// <summary>
		/// Reused for every refresh; its SelectionRect is overwritten with the preview viewer's
		/// visible rectangle before most processor calls.
		/// </summary>
		private Selection selection;
		private Selection imageSelection;
		private System.Windows.Forms.RadioButton radioButtonUserMode;
		private System.Windows.Forms.RadioButton radioButton1;
		private System.Windows.Forms.RadioButton radioButtonUser;
		private System.Windows.Forms.RadioButton radioButtonAll;
		private System.Windows.Forms.GroupBox groupBoxMode;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.RadioButton radioButtonColor;
		private System.Windows.Forms.RadioButton radioButtonGrayScale;
		private System.Windows.Forms.ColorDialog colorDialog;
		private ColorComboBox btnColor;
		private float dFactor = 1;		// The factor used to convert between integer and real
		// number.
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		#endregion

		#region public properties
		public int CorrectionMode
		{
			get 
			{
				return correctionMode;
			}
			set 
			{
				// Any value other than 1 checks "All in red region". When that changes the check
				// state, radioButtonUser_CheckedChanged rewrites the field to 0 or 1 from the
				// buttons.
				correctionMode = value;
				if( correctionMode == 1 )
				{
					radioButtonUser.Checked = true;
				}
				else
				{
					radioButtonAll.Checked = true;
				}
			}
		}

		public int RedCorrection
		{
			get 
			{
				return correctionRedLevel;
			}
			set 
			{
				// Works like CorrectionMode: the radio button handler recomputes the field from
				// the check state it changes.
				correctionRedLevel = value;
				if( correctionRedLevel == 1 )
				{
					radioButtonColor.Checked = true;
				}
				else
				{
					radioButtonGrayScale.Checked = true;
				}
			}
		}

		public Color SelectedColor
		{
			get 
			{
				return btnColor.SelectedColor;
			}
			set 
			{
				btnColor.SelectedColor = value;
			}
		}
		/// <summary>
		/// Gets/sets the trackbar Value
		/// </summary>
		public int LevelValue
		{
			get 
			{
				return trackBarValue.Value;
			}
			set 
			{
				// Only trackBarValue_Scroll writes levelValue, so setting the level here leaves
				// the text box showing the old number.
				trackBarValue.Value = value;
			}
		}
		/// <summary>
		/// Gets/sets the original image
		/// </summary>
		public Bitmap Bitmap
		{
			get 
			{
				return bmpOriginal;
			}
			set
			{
				// Set the preview bitmap and create a duplicate preview bitmap
				bmpOriginal = (Bitmap) value.Clone();
				panelOriginal.Bitmap = bmpOriginal;
				panelOriginal.DragBitmap = bmpOriginal;
				panelPreview.Bitmap = bmpOriginal;
				panelPreview.DragBitmap = bmpOriginal;
				// Separate copy so processing never alters bmpOriginal.
				bmpPreview = (Bitmap) bmpOriginal.Clone();
			}
		}

		public Selection ImageSelection
		{
			set 
			{
				imageSelection = value;
				// A null selection leaves the viewers where they are.
				if( imageSelection != null )
				{
					// The viewers receive the negated top-left corner of the selection's bounds;
					// for example, a rectangle at Left 40, Top 30 gives (-40, -30).
					Point pt = new Point(0,0);
					if( imageSelection.SelType == SelectionType.Free )
					{
						pt = new Point(-(int)imageSelection.FreeSelection.GetBounds().X,-(int)imageSelection.FreeSelection.GetBounds().Y);
					}
					else
					{
						pt = new Point(-imageSelection.SelectionRect.Left,-imageSelection.SelectionRect.Top);
					}

					panelOriginal.ObjectSync(new Point(0,0),pt,true);
					panelPreview.ObjectSync(new Point(0,0),pt,true);
				}
			}
		}

		/// <summary>
		/// Gets the preview bitmap
		/// </summary>
		public Bitmap PreviewBitmap
		{
			get 
			{
				return bmpPreview;
			}
		}

		/// <summary>
		/// Gets the preview state
		/// </summary>
		public bool Preview
		{
			get
			{
				return cbPreview.Checked;
			}
		}

		/// <summary>
		/// Gets/sets the minimum value of the level
		/// </summary>
		public int Min
		{
			get
			{
				return trackBarValue.Minimum;
			}
			set
			{
				trackBarValue.Minimum = value;
				// Update the Minimum label
				labelMin.Text = value.ToString();
				// Hide the middle label if range is non-negative
				if(value >= 0)
				{
					labelMiddle.Visible = false;
				}
			}
		}

		/// <summary>
		/// Gets/sets the maximum value of the level
		/// </summary>
		public int Max
		{
			get
			{
				return trackBarValue.Maximum;
			}
			set
			{
				trackBarValue.Maximum = value;
				// Update the Maximum label
				labelMax.Text = value.ToString();
			}
		}

		/// <summary>
		/// Gets/sets the tick frequency of the level trackbar
		/// </summary>
		public int TickFrequency
		{
			get
			{
				return trackBarValue.TickFrequency;
			}
			set
			{
				trackBarValue.TickFrequency = value;
			}
		}

		/// <summary>
		/// Gets/sets the visible control text
		/// </summary>
		public string ControlText
		{
			get
			{
				return controlText.Text;
			}
			set
			{
				controlText.Text = value;
			}
		}

		/// <summary>
		/// Gets/sets the label of the min bound
		/// </summary>
		public string LabelMin
		{
			get
			{
				return labelMin.Text;
			}
			set
			{
				labelMin.Text = value;
			}
		}

		/// <summary>
		/// Gets/sets the label of the max bound
		/// </summary>
		public string LabelMax
		{
			get
			{
				return labelMax.Text;
			}
			set
			{
				labelMax.Text = value;
			}
		}

		/// <summary>
		/// Gets/sets the visible control value factor
		/// </summary>
		public float Factor
		{
			get
			{
				return dFactor;
			}
			set
			{
				// Scale between the integer trackbar and the shown number: shown = value / factor
				// and value = (int)(typed * factor). With a factor of 10, a slider value of 25
				// shows "2.5" and typing "1.5" moves the slider to 15.
				dFactor = value;
			}
		}
		#endregion

		#region Constructors & Destructors
		 public FormRedEyeRemover()

		{
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Link both viewers and attach them to the form
			panelOriginal.RelatedObject = panelPreview;
			panelPreview.RelatedObject = panelOriginal;
			panelPreview.Parent = this;
			panelOriginal.Parent = this;

			
			// No refresh is pending until the user acts.
			bRefresh = false;

			selection = new Selection(SelectionType.Rect);

			// These match the designer defaults, where "User defined region" and "Color" start
			// checked.
			correctionMode = 1;
			correctionRedLevel = 1;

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
				bmpOriginal.Dispose();
				// A preview handed out on OK belongs to the caller.
				if( bmpPreview != null && DialogResult != DialogResult.OK )
				{
					PreviewBitmap.Dispose();
				}
				System.GC.Collect();
			}
			base.Dispose( disposing );
		}
		#endregion

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FormRedEyeRemover));
			this.btnOK = new System.Windows.Forms.Button();
			this.trackBarValue = new System.Windows.Forms.TrackBar();
			this.btnCancel = new System.Windows.Forms.Button();
			this.levelValue = new System.Windows.Forms.TextBox();
			this.labelMin = new System.Windows.Forms.Label();
			this.labelMiddle = new System.Windows.Forms.Label();
			this.labelMax = new System.Windows.Forms.Label();
			this.panelOriginal = new PrilaRen.ImageViewer();
			this.panelPreview = new PrilaRen.ImageViewer();
			this.labelZoom = new System.Windows.Forms.Label();
			this.comboBoxZoom = new System.Windows.Forms.ComboBox();
			this.panel1 = new System.Windows.Forms.Panel();
			this.controlText = new System.Windows.Forms.Label();
			this.cbPreview = new System.Windows.Forms.CheckBox();
			this.radioButtonUserMode = new System.Windows.Forms.RadioButton();
			this.radioButton1 = new System.Windows.Forms.RadioButton();
			this.groupBoxMode = new System.Windows.Forms.GroupBox();
			this.radioButtonAll = new System.Windows.Forms.RadioButton();
			this.radioButtonUser = new System.Windows.Forms.RadioButton();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.btnColor = new ColorComboBox();
			this.radioButtonGrayScale = new System.Windows.Forms.RadioButton();
			this.radioButtonColor = new System.Windows.Forms.RadioButton();
			this.colorDialog = new System.Windows.Forms.ColorDialog();
			((System.ComponentModel.ISupportInitialize)(this.trackBarValue)).BeginInit();
			this.groupBoxMode.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// btnOK
			// 
			this.btnOK.BackColor = System.Drawing.Color.LightSteelBlue;
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnOK.Location = new System.Drawing.Point(248, 279);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(64, 21);
			this.btnOK.TabIndex = 4;
			this.btnOK.Text = "OK";
			// 
			// trackBarValue
			// 
			this.trackBarValue.AutoSize = false;
			this.trackBarValue.BackColor = System.Drawing.SystemColors.Control;
			this.trackBarValue.Location = new System.Drawing.Point(9, 223);
			this.trackBarValue.Maximum = 100;
			this.trackBarValue.Name = "trackBarValue";
			this.trackBarValue.Size = new System.Drawing.Size(256, 34);
			this.trackBarValue.TabIndex = 0;
			this.trackBarValue.TickFrequency = 2;
			this.trackBarValue.TickStyle = System.Windows.Forms.TickStyle.TopLeft;
			this.trackBarValue.Value = 25;
			this.trackBarValue.MouseUp += new System.Windows.Forms.MouseEventHandler(this.trackBarValue_MouseUp);
			this.trackBarValue.MouseWheel += new System.Windows.Forms.MouseEventHandler(this.trackBarValue_MouseWheel);
			this.trackBarValue.Scroll += new System.EventHandler(this.trackBarValue_Scroll);
			// 
			// btnCancel
			// 
			this.btnCancel.BackColor = System.Drawing.Color.LightSteelBlue;
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnCancel.Location = new System.Drawing.Point(176, 279);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(64, 21);
			this.btnCancel.TabIndex = 3;
			this.btnCancel.Text = "Cancel";
			// 
			// levelValue
			// 
			this.levelValue.BackColor = System.Drawing.SystemColors.Window;
			this.levelValue.Location = new System.Drawing.Point(273, 233);
			this.levelValue.Name = "levelValue";
			this.levelValue.Size = new System.Drawing.Size(38, 20);
			this.levelValue.TabIndex = 1;
			this.levelValue.Text = "0";
			this.levelValue.KeyDown += new KeyEventHandler(this.levelValue_KeyDown);
			this.levelValue.TextChanged += new System.EventHandler(this.levelValue_TextChanged);
			// 
			// labelMin
			// 
			this.labelMin.BackColor = System.Drawing.SystemColors.Control;
			this.labelMin.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.labelMin.Location = new System.Drawing.Point(15, 257);
			this.labelMin.Name = "labelMin";
			this.labelMin.Size = new System.Drawing.Size(32, 16);
			this.labelMin.TabIndex = 6;
			this.labelMin.Text = "0";
			// 
			// labelMiddle
			// 
			this.labelMiddle.BackColor = System.Drawing.SystemColors.Control;
			this.labelMiddle.Location = new System.Drawing.Point(132, 257);
			this.labelMiddle.Name = "labelMiddle";
			this.labelMiddle.Size = new System.Drawing.Size(20, 16);
			this.labelMiddle.TabIndex = 7;
			this.labelMiddle.Text = "50";
			// 
			// labelMax
			// 
			this.labelMax.BackColor = System.Drawing.SystemColors.Control;
			this.labelMax.ImageAlign = System.Drawing.ContentAlignment.TopRight;
			this.labelMax.Location = new System.Drawing.Point(228, 257);
			this.labelMax.Name = "labelMax";
			this.labelMax.Size = new System.Drawing.Size(32, 16);
			this.labelMax.TabIndex = 8;
			this.labelMax.Text = "100";
			this.labelMax.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// panelOriginal
			// 
			this.panelOriginal.BackColor = System.Drawing.Color.Black;
			this.panelOriginal.Bitmap = null;
			this.panelOriginal.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.panelOriginal.Cursor = System.Windows.Forms.Cursors.SizeAll;
			this.panelOriginal.DragBitmap = null;
			this.panelOriginal.Location = new System.Drawing.Point(22, 14);
			this.panelOriginal.Name = "panelOriginal";
			this.panelOriginal.RelatedObject = null;
			this.panelOriginal.Size = new System.Drawing.Size(112, 112);
			this.panelOriginal.TabIndex = 33;
			this.panelOriginal.ImagePositionChanged += new PrilaRen.ImageViewer.RefreshImageEventHandler(this.panelOriginal_ImagePositionChanged);
			// 
			// panelPreview
			// 
			this.panelPreview.BackColor = System.Drawing.Color.Black;
			this.panelPreview.Bitmap = null;
			this.panelPreview.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.panelPreview.Cursor = System.Windows.Forms.Cursors.SizeAll;
			this.panelPreview.DragBitmap = null;
			this.panelPreview.Location = new System.Drawing.Point(138, 14);
			this.panelPreview.Name = "panelPreview";
			this.panelPreview.RelatedObject = null;
			this.panelPreview.Size = new System.Drawing.Size(112, 112);
			this.panelPreview.TabIndex = 32;
			this.panelPreview.ImagePositionChanged += new PrilaRen.ImageViewer.RefreshImageEventHandler(this.panelPreview_ImagePositionChanged);
			// 
			// labelZoom
			// 
			this.labelZoom.AutoSize = true;
			this.labelZoom.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(145)), ((System.Byte)(145)), ((System.Byte)(145)));
			this.labelZoom.Location = new System.Drawing.Point(262, 40);
			this.labelZoom.Name = "labelZoom";
			this.labelZoom.Size = new System.Drawing.Size(33, 16);
			this.labelZoom.TabIndex = 35;
			this.labelZoom.Text = "Zoom";
			// 
			// comboBoxZoom
			// 
			this.comboBoxZoom.BackColor = System.Drawing.SystemColors.Window;
			this.comboBoxZoom.DisplayMember = "5";
			this.comboBoxZoom.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxZoom.Items.AddRange(new object[] {
															  "5:1",
															  "4:1",
															  "3:1",
															  "2:1",
															  "1:1",
															  "1:2",
															  "1:3",
															  "1:4",
															  "1:5"});
			this.comboBoxZoom.Location = new System.Drawing.Point(256, 56);
			this.comboBoxZoom.MaxDropDownItems = 4;
			this.comboBoxZoom.Name = "comboBoxZoom";
			this.comboBoxZoom.Size = new System.Drawing.Size(48, 21);
			this.comboBoxZoom.TabIndex = 34;
			this.comboBoxZoom.SelectedIndexChanged += new System.EventHandler(this.comboBoxZoom_SelectedIndexChanged);
			// 
			// panel1
			// 
			this.panel1.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(145)), ((System.Byte)(145)), ((System.Byte)(145)));
			this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panel1.Location = new System.Drawing.Point(16, 8);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(296, 124);
			this.panel1.TabIndex = 36;
			// 
			// controlText
			// 
			this.controlText.BackColor = System.Drawing.SystemColors.Control;
			this.controlText.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.controlText.Location = new System.Drawing.Point(26, 207);
			this.controlText.Name = "controlText";
			this.controlText.Size = new System.Drawing.Size(224, 16);
			this.controlText.TabIndex = 37;
			this.controlText.Text = "Strength";
			this.controlText.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// cbPreview
			// 
			this.cbPreview.BackColor = System.Drawing.SystemColors.Control;
			this.cbPreview.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.cbPreview.Location = new System.Drawing.Point(16, 282);
			this.cbPreview.Name = "cbPreview";
			this.cbPreview.Size = new System.Drawing.Size(80, 16);
			this.cbPreview.TabIndex = 38;
			this.cbPreview.Text = "Preview";
			this.cbPreview.CheckedChanged += new System.EventHandler(this.cbPreview_CheckedChanged);
			// 
			// radioButtonUserMode
			// 
			this.radioButtonUserMode.Location = new System.Drawing.Point(0, 0);
			this.radioButtonUserMode.Name = "radioButtonUserMode";
			this.radioButtonUserMode.TabIndex = 0;
			// 
			// radioButton1
			// 
			this.radioButton1.Location = new System.Drawing.Point(0, 0);
			this.radioButton1.Name = "radioButton1";
			this.radioButton1.TabIndex = 0;
			// 
			// groupBoxMode
			// 
			this.groupBoxMode.Controls.Add(this.radioButtonAll);
			this.groupBoxMode.Controls.Add(this.radioButtonUser);
			this.groupBoxMode.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.groupBoxMode.Location = new System.Drawing.Point(16, 137);
			this.groupBoxMode.Name = "groupBoxMode";
			this.groupBoxMode.Size = new System.Drawing.Size(136, 63);
			this.groupBoxMode.TabIndex = 39;
			this.groupBoxMode.TabStop = false;
			this.groupBoxMode.Text = "Correction mode";
			// 
			// radioButtonAll
			// 
			this.radioButtonAll.Location = new System.Drawing.Point(10, 39);
			this.radioButtonAll.Name = "radioButtonAll";
			this.radioButtonAll.Size = new System.Drawing.Size(113, 18);
			this.radioButtonAll.TabIndex = 1;
			this.radioButtonAll.Text = "All in red region";
			this.radioButtonAll.CheckedChanged += new System.EventHandler(this.radioButtonUser_CheckedChanged);
			// 
			// radioButtonUser
			// 
			this.radioButtonUser.Checked = true;
			this.radioButtonUser.Location = new System.Drawing.Point(10, 16);
			this.radioButtonUser.Name = "radioButtonUser";
			this.radioButtonUser.Size = new System.Drawing.Size(123, 18);
			this.radioButtonUser.TabIndex = 0;
			this.radioButtonUser.TabStop = true;
			this.radioButtonUser.Text = "User defined region";
			this.radioButtonUser.CheckedChanged += new System.EventHandler(this.radioButtonUser_CheckedChanged);
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.btnColor);
			this.groupBox1.Controls.Add(this.radioButtonGrayScale);
			this.groupBox1.Controls.Add(this.radioButtonColor);
			this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.groupBox1.Location = new System.Drawing.Point(161, 137);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(151, 63);
			this.groupBox1.TabIndex = 40;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Red level correction";
			// 
			// btnColor
			// 
			this.btnColor.BackColor = System.Drawing.Color.Black;
			this.btnColor.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.btnColor.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.btnColor.Items.AddRange(new object[] {
														  "Black",
														  "Brown",
														  "Green",
														  "Blue"});
			this.btnColor.Location = new System.Drawing.Point(60, 36);
			this.btnColor.Name = "btnColor";
			this.btnColor.SelectedColor = System.Drawing.Color.Black;
			this.btnColor.Size = new System.Drawing.Size(81, 21);
			this.btnColor.TabIndex = 2;
			this.btnColor.SelectedIndexChanged += new System.EventHandler(this.btnColor_SelectedIndexChanged);
			// 
			// radioButtonGrayScale
			// 
			this.radioButtonGrayScale.Location = new System.Drawing.Point(10, 16);
			this.radioButtonGrayScale.Name = "radioButtonGrayScale";
			this.radioButtonGrayScale.Size = new System.Drawing.Size(122, 18);
			this.radioButtonGrayScale.TabIndex = 1;
			this.radioButtonGrayScale.Text = "Gray Scale";
			this.radioButtonGrayScale.CheckedChanged += new System.EventHandler(this.radioButtonColor_CheckedChanged);
			// 
			// radioButtonColor
			// 
			this.radioButtonColor.Checked = true;
			this.radioButtonColor.Location = new System.Drawing.Point(10, 39);
			this.radioButtonColor.Name = "radioButtonColor";
			this.radioButtonColor.Size = new System.Drawing.Size(49, 18);
			this.radioButtonColor.TabIndex = 0;
			this.radioButtonColor.TabStop = true;
			this.radioButtonColor.Text = "Color";
			this.radioButtonColor.CheckedChanged += new System.EventHandler(this.radioButtonColor_CheckedChanged);
			// 
			// FormRedEyeRemover
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(330, 311);
			this.Controls.Add(this.groupBoxMode);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.labelMin);
			this.Controls.Add(this.labelMax);
			this.Controls.Add(this.labelMiddle);
			this.Controls.Add(this.cbPreview);
			this.Controls.Add(this.controlText);
			this.Controls.Add(this.labelZoom);
			this.Controls.Add(this.levelValue);
			this.Controls.Add(this.trackBarValue);
			this.Controls.Add(this.comboBoxZoom);
			this.Controls.Add(this.panelOriginal);
			this.Controls.Add(this.panelPreview);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.panel1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormRedEyeRemover";
			this.Text = "Red Eye Correction";
			this.Load += new System.EventHandler(this.FormContrast_Load);
			((System.ComponentModel.ISupportInitialize)(this.trackBarValue)).EndInit();
			this.groupBoxMode.ResumeLayout(false);
			this.groupBox1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		#region Main Effect Function

		/// <summary>
		/// Dragging a viewer reprocesses the newly visible area while preview is off; a checked
		/// preview already covers the whole image. The non-null sender forces the refresh.
		/// </summary>
		private void panelPreview_ImagePositionChanged(object sender, EventArgs e)
		{
			if( cbPreview.Checked == false )
			{
				trackBarValue_MouseUp( sender, null );
			}
		}
		private void trackBarValue_Scroll(object sender, System.EventArgs e)
		{
			levelValue.CausesValidation = false;
			// Writing the text fires levelValue_TextChanged. That handler sets the slider back to
			// the same value and calls trackBarValue_MouseUp with a null sender, which processes
			// only if bRefresh is already set.
			levelValue.Text = ((float)(trackBarValue.Value / dFactor)).ToString();
			levelValue.CausesValidation = true;
		}
		
		private void levelValue_TextChanged(object sender, System.EventArgs e)
		{
			trackBarValue.CausesValidation = false;
			bool bTrimmed = false;
			string sLevelValue = levelValue.Text;
			int newVal = trackBarValue.Value;
			try
			{
				newVal = (int)(Convert.ToDouble(sLevelValue) * dFactor);
			}// try
			catch (Exception)
			{
				// The user may have clear the textbox.
				newVal = trackBarValue.Value;
			}// catch (Exception)

			if(newVal > trackBarValue.Maximum)
			{
				newVal = trackBarValue.Maximum;
				bTrimmed = true;
			}// if(newVal > trackBarValue.Maximum)
			if(newVal < trackBarValue.Minimum)
			{
				newVal = trackBarValue.Minimum;
				bTrimmed = true;
			}// if(newVal < trackBarValue.Minimum)

			// Clamping example with Max 100 and a factor of 1: typing "250" gives 250, which is
			// cut to 100. The text is rewritten to "100", which re-enters this handler once; that
			// nested run parses "100", finds nothing to trim and processes. The outer run then
			// finds bRefresh cleared and skips processing.
			if(bTrimmed)
			{
				levelValue.Text = (((float)newVal) / dFactor).ToString();
				// Snap to the correct position at the 4th character
				levelValue.SelectionStart = 3;
			}// if(bTrimmed)

			trackBarValue.Value = newVal;
			trackBarValue.CausesValidation = true;

			// The null sender means only a refresh already marked pending, such as one from
			// levelValue_KeyDown, is processed.
			trackBarValue_MouseUp( null, null );
		}

		private void trackBarValue_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Any real sender forces the refresh; a null sender leaves the decision to bRefresh.
			if( sender != null )
			{
				bRefresh = true;
			}

			// Without a processor bRefresh stays set, so the refresh remains pending.
			if( m_Processor != null && bRefresh == true )
			{
				bmpPreview.Dispose();
				bmpPreview = null;
				bmpPreview = (Bitmap) bmpOriginal.Clone();

				// Apply the change
				selection.SelectionRect = panelPreview.VisibleRectangle;
				// The preview checkbox state is passed as the processor's bRefresh argument. The
				// form then displays this same bitmap object, so the processor must write its
				// result into it.
				m_Processor(bmpPreview, trackBarValue.Value, correctionMode, correctionRedLevel, cbPreview.Checked,btnColor.SelectedColor,selection);

				panelPreview.Bitmap = bmpPreview;
				bRefresh = false;
			}

		}

		private void comboBoxZoom_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			string strZoom = comboBoxZoom.Text;
			string[] Numerator;

			int n1;
			int n2;
			// Every list item has the form "a:b", and the list style forbids typing, so Split
			// yields two numbers; "1:2" gives SetZoomRatio(1, 2).
			Numerator = strZoom.Split(':');

			n1 = Convert.ToInt32(Numerator[0]);
			n2 = Convert.ToInt32(Numerator[1]);
			// Change the zoom ratio for all the image panel the form could be extended to
			// merge more than 2 images.
			panelOriginal.SetZoomRatio(n1, n2);
			panelPreview.SetZoomRatio(n1, n2);
		}

		private void cbPreview_CheckedChanged(object sender, System.EventArgs e)
		{
			// Toggle the preview state
			if (cbPreview.Checked == false) 
			{
				// Unchecking reprocesses with the checkbox as sender, which forces a refresh
				// limited to the visible rectangle.
				this.trackBarValue_MouseUp(sender, null);
			}
			else 
			{
				bmpPreview.Dispose();
				System.GC.Collect();

				bmpPreview = null;
				bmpPreview = (Bitmap) bmpOriginal.Clone();

				// Apply the change
				if (m_Processor != null) 
				{
					// Checking runs the processor without updating selection.SelectionRect, so the
					// rectangle from the last refresh is passed again.
					m_Processor(bmpPreview, trackBarValue.Value, correctionMode, correctionRedLevel, cbPreview.Checked,btnColor.SelectedColor, selection);
				}
				panelPreview.Bitmap = bmpPreview;
				bRefresh = false;
			}
		}

		private void levelValue_KeyDown(object sender, KeyEventArgs e)
		{
			// Marks the TextChanged that follows a keystroke as one that should be processed. Text
			// set by code does not go through this, so it is not processed.
			bRefresh = true;
		}


		private void FormContrast_Load(object sender, System.EventArgs e)
		{
			 // Selecting an index fires comboBoxZoom_SelectedIndexChanged, which applies a 1:1
			 // ratio to both viewers.
			 int Index = this.comboBoxZoom.FindString ("1:1") ; 
			 this.comboBoxZoom.SelectedIndex = Index ;

			try
			{
				string sRegVals = RegistryManager.ReadFromRegistry(Registry.CurrentUser, "Software\\SmartDigitalPhoto" , "RedEyeReplaceColor", "");
				// The stored value has the form "R,G,B", as written by
				// btnColor_SelectedIndexChanged; an empty result keeps the designer's Black.
				if (sRegVals != "")
				{
					string[] sKeys;
					Color newColor;
					sKeys = sRegVals.Split(new Char [] {','});
					// Missing parts, non-numeric text or components outside 0 to 255 throw here.
					// The empty catch below then leaves the default color in place.
					newColor = Color.FromArgb(Convert.ToInt32(sKeys[0]),Convert.ToInt32(sKeys[1]),Convert.ToInt32(sKeys[2]));
					btnColor.SelectedColor = newColor;
					trackBarValue_MouseUp( sender, null );
				}

			}
			catch
			{
			}
		}

		private void panelOriginal_ImagePositionChanged(object sender, EventArgs e)
		{
			if( cbPreview.Checked == false )
			{
				trackBarValue_MouseUp( sender, null );
			}
		}

		private void trackBarValue_MouseWheel(object sender, MouseEventArgs e)
		{
			// The text is updated first, then the preview is processed with a non-null sender, so
			// the refresh is forced. Both run after the slider has taken the wheel's step.
			BeginInvoke( new EventHandler( trackBarValue_Scroll ), new object[] { sender, e } );
			BeginInvoke( new MouseEventHandler( trackBarValue_MouseUp ), new object[] { sender, e } );
		}

		private void radioButtonUser_CheckedChanged(object sender, System.EventArgs e)
		{
			// The mode comes from radioButtonUser's state only, not from the sender, so both
			// buttons sharing this handler derive the same value.
			if( radioButtonUser.Checked == true )
			{
				correctionMode = 1;
			}
			else
			{
				correctionMode = 0;
			}

		
			// Any sender, including a check state changed through the CorrectionMode setter,
			// forces reprocessing.
			if( sender != null )
			{
				bRefresh = true;
			}

			if( m_Processor != null && bRefresh == true )
			{
				bmpPreview.Dispose();
				System.GC.Collect();

				bmpPreview = null;
				bmpPreview = (Bitmap) bmpOriginal.Clone();

				// Apply the change
				selection.SelectionRect = panelPreview.VisibleRectangle;
				m_Processor(bmpPreview, trackBarValue.Value, correctionMode, correctionRedLevel, cbPreview.Checked, btnColor.SelectedColor, selection);

				panelPreview.Bitmap = bmpPreview;
				bRefresh = false;
			}
		}

		private void radioButtonColor_CheckedChanged(object sender, System.EventArgs e)
		{
			if( radioButtonColor.Checked == true )
			{
				correctionRedLevel = 1;
			}
			else
			{
				correctionRedLevel = 0;
			}

		
			if( sender != null )
			{
				bRefresh = true;
			}

			if( m_Processor != null && bRefresh == true )
			{
				bmpPreview.Dispose();
				System.GC.Collect();

				bmpPreview = null;
				bmpPreview = (Bitmap) bmpOriginal.Clone();

				// Apply the change
				selection.SelectionRect = panelPreview.VisibleRectangle;
				m_Processor(bmpPreview, trackBarValue.Value, correctionMode, correctionRedLevel, cbPreview.Checked, btnColor.SelectedColor, selection);

				panelPreview.Bitmap = bmpPreview;
				bRefresh = false;
			}
			else
			{
				// If no processing happened here, the decision is passed to trackBarValue_MouseUp
				// with the same sender.
				trackBarValue_MouseUp( sender, null );
			}

		}

		private void btnColor_Click(object sender, System.EventArgs e)
		{
			radioButtonColor.Checked = true;
			colorDialog.Color = btnColor.SelectedColor;
			if( colorDialog.ShowDialog() == DialogResult.OK )
			{
				btnColor.SelectedColor = colorDialog.Color;
			}

			string sKey;
			sKey = btnColor.SelectedColor.R.ToString() + "," + btnColor.SelectedColor.G.ToString() + "," + btnColor.SelectedColor.B.ToString(); 
			RegistryManager.WriteToRegistry(Registry.CurrentUser, "Software\\SmartDigitalPhoto" , "RedEyeReplaceColor", sKey);

			if( cbPreview.Checked == true )
			{
				trackBarValue_MouseUp( sender, null );
			}

		}

		private void btnColor_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Picking a color switches to color replacement. If that changes the check state,
			// radioButtonColor_CheckedChanged may process before the refresh below.
			radioButtonColor.Checked = true;
			string sKey;
			// Stored as decimal components, for example "10,20,30", which is the format
			// FormContrast_Load parses.
			sKey = btnColor.SelectedColor.R.ToString() + "," + btnColor.SelectedColor.G.ToString() + "," + btnColor.SelectedColor.B.ToString(); 
			RegistryManager.WriteToRegistry(Registry.CurrentUser, "Software\\SmartDigitalPhoto" , "RedEyeReplaceColor", sKey);

			trackBarValue_MouseUp( sender, null );
		}
		#endregion

		/// <summary>
		/// Called by every refresh path with a fresh clone of the original. nMode and
		/// nRedCorrection carry the 0 or 1 values from the radio buttons, bRefresh carries the
		/// preview checkbox state, and selection holds the visible rectangle of the preview viewer.
		/// </summary>
		public delegate void ImageProcessor(Bitmap bmpPreview, int nStrength, int nMode, int nRedCorrection, bool bRefresh, Color clrSelected, Selection selection);

	}
}
