/*
 * A dialog that keeps its own copy of a source bitmap and shows it in two viewers, the original
 * and a preview. Moving the slider, typing in the text box or rolling the wheel keeps both
 * controls in step and then calls trackBarValue_MouseUp. That method clones the original and hands
 * the clone to the caller-supplied m_Processor together with the slider value divided by Factor.
 * The bRefresh flag decides whether a change actually triggers that recomputation. Bitmap must be
 * set before any event can refresh the preview, because each refresh disposes the current preview
 * and clones the original.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using PrilaRen;

namespace BelreRia
{
	/// <summary>
	/// FormContrast dialog, adjusts a bitmap by a trackbar value with preview
	/// </summary>
	public class FormContrast : Form,IPreviewForm
	{
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.TrackBar trackBarValue;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.TextBox levelValue;
		private System.Windows.Forms.Label labelMin;
		private System.Windows.Forms.Label labelMiddle;
		private System.Windows.Forms.Label labelMax;
		private System.Drawing.Bitmap bmpOriginal = null;
		private System.Drawing.Bitmap bmpPreview = null;
		private PrilaRen.ImageViewer panelOriginal;
		private PrilaRen.ImageViewer panelPreview;
		private System.Windows.Forms.Label labelZoom;
		private System.Windows.Forms.ComboBox comboBoxZoom;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Label controlText;
		private System.Windows.Forms.CheckBox cbPreview;
		/// <summary>
		/// Set by a mouse-up that has a sender and by any key press in the text box, then cleared
		/// after a recomputation, so calls with a null sender only reprocess when a refresh is
		/// already pending.
		/// </summary>
		private bool bRefresh;
		private Selection selection;
		/// <summary>
		/// Called on a fresh clone of the original each time, so effects never accumulate. When it
		/// is null, the preview stays an unprocessed clone.
		/// </summary>
		public ImageProcessor m_Processor = null;
		public delegate void ImageProcessor(Bitmap bmpPreview, int nValue,bool bRefresh,Selection selection);
		/// <summary>
		/// Divisor between the integer slider value and the number shown in the text box; it
		/// defaults to 1.
		/// </summary>
		private float dFactor = 1.0f;
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// constructor
		/// </summary>
		public FormContrast()
		{
			InitializeComponent();

			panelOriginal.RelatedObject = panelPreview;
			panelPreview.RelatedObject = panelOriginal;

			//for Form Design
			panelPreview.Parent = this;
			panelOriginal.Parent = this;
			bRefresh = false;
			selection = new Selection(SelectionType.Rect);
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
				// bmpOriginal is always disposed, but the preview is kept when the dialog closed
				// with OK, so after OK the caller owns PreviewBitmap.
				bmpOriginal.Dispose();

				//dispose the objects
				if (bmpPreview != null && DialogResult != DialogResult.OK)
				{
					PreviewBitmap.Dispose();
				}
				GC.Collect();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// InitializeComponent
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FormContrast));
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
			((System.ComponentModel.ISupportInitialize)(this.trackBarValue)).BeginInit();
			this.SuspendLayout();
			// 
			// btnOK
			// 
			this.btnOK.BackColor = System.Drawing.Color.LightSteelBlue;
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnOK.Location = new System.Drawing.Point(248, 210);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(64, 21);
			this.btnOK.TabIndex = 4;
			this.btnOK.Text = "OK";
			// 
			// trackBarValue
			// 
			this.trackBarValue.AutoSize = false;
			this.trackBarValue.BackColor = System.Drawing.SystemColors.Control;
			this.trackBarValue.Location = new System.Drawing.Point(9, 154);
			this.trackBarValue.Maximum = 255;
			this.trackBarValue.Minimum = -255;
			this.trackBarValue.Name = "trackBarValue";
			this.trackBarValue.Size = new System.Drawing.Size(256, 34);
			this.trackBarValue.TabIndex = 0;
			this.trackBarValue.TickFrequency = 10;
			this.trackBarValue.TickStyle = System.Windows.Forms.TickStyle.TopLeft;
			this.trackBarValue.MouseUp += new System.Windows.Forms.MouseEventHandler(this.trackBarValue_MouseUp);
			this.trackBarValue.MouseWheel += new System.Windows.Forms.MouseEventHandler(this.trackBarValue_MouseWheel);
			this.trackBarValue.Scroll += new System.EventHandler(this.trackBarValue_Scroll);
			// 
			// btnCancel
			// 
			this.btnCancel.BackColor = System.Drawing.Color.LightSteelBlue;
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnCancel.Location = new System.Drawing.Point(176, 210);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(64, 21);
			this.btnCancel.TabIndex = 3;
			this.btnCancel.Text = "Cancel";
			// 
			// levelValue
			// 
			this.levelValue.BackColor = System.Drawing.SystemColors.Window;
			this.levelValue.Location = new System.Drawing.Point(273, 164);
			this.levelValue.Name = "levelValue";
			this.levelValue.Size = new System.Drawing.Size(38, 20);
			this.levelValue.TabIndex = 1;
			this.levelValue.Text = "0";
			this.levelValue.KeyDown += new System.Windows.Forms.KeyEventHandler(this.levelValue_KeyDown);
			this.levelValue.TextChanged += new System.EventHandler(this.levelValue_TextChanged);
			// 
			// labelMin
			// 
			this.labelMin.BackColor = System.Drawing.SystemColors.Control;
			this.labelMin.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.labelMin.Location = new System.Drawing.Point(15, 188);
			this.labelMin.Name = "labelMin";
			this.labelMin.Size = new System.Drawing.Size(32, 16);
			this.labelMin.TabIndex = 6;
			this.labelMin.Text = "-255";
			// 
			// labelMiddle
			// 
			this.labelMiddle.BackColor = System.Drawing.SystemColors.Control;
			this.labelMiddle.Location = new System.Drawing.Point(132, 188);
			this.labelMiddle.Name = "labelMiddle";
			this.labelMiddle.Size = new System.Drawing.Size(16, 16);
			this.labelMiddle.TabIndex = 7;
			this.labelMiddle.Text = "0";
			// 
			// labelMax
			// 
			this.labelMax.BackColor = System.Drawing.SystemColors.Control;
			this.labelMax.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
			this.labelMax.Location = new System.Drawing.Point(228, 188);
			this.labelMax.Name = "labelMax";
			this.labelMax.Size = new System.Drawing.Size(32, 16);
			this.labelMax.TabIndex = 8;
			this.labelMax.Text = "-255";
			this.labelMax.TextAlign = System.Drawing.ContentAlignment.TopRight;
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
			this.controlText.Location = new System.Drawing.Point(25, 138);
			this.controlText.Name = "controlText";
			this.controlText.Size = new System.Drawing.Size(224, 16);
			this.controlText.TabIndex = 37;
			this.controlText.Text = "Brightness";
			this.controlText.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// cbPreview
			// 
			this.cbPreview.BackColor = System.Drawing.SystemColors.Control;
			this.cbPreview.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.cbPreview.Location = new System.Drawing.Point(16, 213);
			this.cbPreview.Name = "cbPreview";
			this.cbPreview.Size = new System.Drawing.Size(80, 16);
			this.cbPreview.TabIndex = 38;
			this.cbPreview.Text = "Preview";
			this.cbPreview.CheckedChanged += new System.EventHandler(this.cbPreview_CheckedChanged);
			// 
			// FormContrast
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(330, 239);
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
			this.Name = "FormContrast";
			this.Text = "Brightness";
			this.Load += new System.EventHandler(this.FormContrast_Load);
			((System.ComponentModel.ISupportInitialize)(this.trackBarValue)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		#region override method

		#endregion

		#region private method
		/// <summary>
		/// panelPreview scrolled, refresh the preview
		/// </summary>
		private void panelPreview_ImagePositionChanged(object sender, EventArgs e)
		{
			if (!cbPreview.Checked)
			{
				// Positions only matter while preview is off, because in that mode the processor
				// receives just the visible rectangle. Passing the sender forces the refresh.
				trackBarValue_MouseUp(sender, null);
			}
		}

		/// <summary>
		/// Scroll the TrackBar
		/// </summary>
		private void trackBarValue_Scroll(object sender, System.EventArgs e)
		{
			//validate
			levelValue.CausesValidation = false;

			//Convert Integer to float
			levelValue.Text = ((float)(trackBarValue.Value / dFactor)).ToString();

			//validate
			levelValue.CausesValidation = true;
		}

		/// <summary>
		/// Text of TextBox has changed.
		/// </summary>
		private void levelValue_TextChanged(object sender, System.EventArgs e)
		{
			// Text is parsed and scaled by Factor. For example, with Factor 10 the text "1.5"
			// becomes 15, while unparsable text keeps the slider's current value.
			trackBarValue.CausesValidation = false;
			
			bool isCorrect = false;
			int value;
			string tbString = levelValue.Text;

			value = trackBarValue.Value;

			try
			{
				value = (int)(Convert.ToDouble(tbString) * dFactor);
			}
			catch(Exception)
			{
				value = trackBarValue.Value;
			}
			
			// Out-of-range input is clamped and written back. For example, "300" with Max 255
			// becomes "255", and that write raises this handler again with an in-range value.
			if(value > trackBarValue.Maximum)
			{
				value = trackBarValue.Maximum;
				isCorrect = true;
			}
			
			if(value < trackBarValue.Minimum)
			{
				value = trackBarValue.Minimum;
				isCorrect = true;
			}
			
			if(isCorrect)
			{
				//convert Integer to float
				levelValue.Text = (value / dFactor).ToString();
				levelValue.SelectionStart = 3;
			}
			
			trackBarValue.Value = value;
			trackBarValue.CausesValidation = true;
			//update the preview.
			this.trackBarValue_MouseUp(null,null);
		}

		/// <summary>
		/// MouseUp,refresh PreviewBitmap
		/// </summary>
		private void trackBarValue_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (sender != null)
			{
				bRefresh = true;
			}

			if (m_Processor != null && bRefresh)
			{
				// Assumes bmpPreview is non-null, which holds once Bitmap has been set.
				Bitmap oldBmp = bmpPreview;

				bmpPreview = null;
				oldBmp.Dispose();
				GC.Collect();

				bmpPreview = (Bitmap)bmpOriginal.Clone();

				selection.SelectionRect = panelPreview.VisibleRectangle;
				// Integer division by Factor truncates. For example, slider 15 with Factor 10
				// passes 1, even though the box shows 1.5.
				m_Processor(bmpPreview, (int)(trackBarValue.Value / dFactor),cbPreview.Checked,selection);

				panelPreview.Bitmap = bmpPreview;

				bRefresh = false;
			}
		}

		/// <summary>
		/// the selected ZoomFactor has changed
		/// </summary>
		private void comboBoxZoom_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			string sZoom = comboBoxZoom.Text;

			string[] zoomArray = sZoom.Split(':');

			// Zoom text such as "1:2" splits into zoomin 1 and zoomout 2, and both viewers get the
			// same ratio.
			int zoomin = Convert.ToInt32(zoomArray[0]);
			int zoomout = Convert.ToInt32(zoomArray[1]);

			panelOriginal.SetZoomRatio(zoomin,zoomout);
			panelPreview.SetZoomRatio(zoomin,zoomout);
		}

		private void cbPreview_CheckedChanged(object sender, System.EventArgs e)
		{
			if(!cbPreview.Checked)
			{
				trackBarValue_MouseUp(sender,null);
			}
			else
			{
				Bitmap oldBmp = bmpPreview;

				bmpPreview = null;
				oldBmp.Dispose();
				GC.Collect();

				bmpPreview = (Bitmap)bmpOriginal.Clone();
				
				if (m_Processor != null)
				{
					// Runs on the whole selection with true as the third argument, and bRefresh is
					// cleared so no further refresh is left pending.
					m_Processor(bmpPreview, (int)(trackBarValue.Value / dFactor),true,selection);
				}

				panelPreview.Bitmap = bmpPreview;

				bRefresh = false;
			}
		}

		private void levelValue_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Any key marks a refresh as pending, so the TextChanged that follows reprocesses the
			// preview.
			bRefresh = true;
		}

		private void FormContrast_Load(object sender, System.EventArgs e)
		{
			//Display Original as "1:1"
			int index = comboBoxZoom.FindString("1:1");
			// Setting the index raises SelectedIndexChanged, which applies 1:1 zoom to both
			// viewers.
			comboBoxZoom.SelectedIndex = index;
		}

		/// <summary>
		/// panelOriginal scrolled , change the image in panelPreview and PreviewBitmap
		/// </summary>
		private void panelOriginal_ImagePositionChanged(object sender, EventArgs e)
		{
			if (!cbPreview.Checked)
			{
				trackBarValue_MouseUp(sender, null);
			}
		}

		private void trackBarValue_MouseWheel(object sender, MouseEventArgs e)
		{
			// The wheel updates the text first and then refreshes, because wheel moves do not come
			// with a MouseUp. Both run after the slider has taken the wheel's step.
			BeginInvoke(new EventHandler(trackBarValue_Scroll), new object[] { sender, e });
			BeginInvoke(new MouseEventHandler(trackBarValue_MouseUp), new object[] { sender, e });
		}

		#endregion

		#region public property
		/// <summary>
		/// the value of trackbar
		/// </summary>
		public int LevelValue
		{
			get
			{
				// This is the raw slider integer, not the value divided by Factor.
				return trackBarValue.Value;
			}
			set
			{
				trackBarValue.Value = value;
				// Syncs the text box, whose TextChanged then clamps the value and may refresh if a
				// refresh is pending.
				trackBarValue_Scroll(null, null);
			}
		}

		/// <summary>
		/// the specified the source bitmap
		/// </summary>
		public Bitmap Bitmap //source bitmap
		{
			get
			{
				return bmpOriginal;
			}
			set
			{
				// The dialog clones the supplied bitmap, so the caller's object is left untouched
				// and can be disposed independently. Both viewers start on the original.
				bmpOriginal = (Bitmap)value.Clone();
				
				panelOriginal.Bitmap = bmpOriginal;
				panelOriginal.DragBitmap = bmpOriginal;

				panelPreview.Bitmap = bmpOriginal;
				panelPreview.DragBitmap = bmpOriginal;
				
				// The preview is a separate clone, so PreviewBitmap is an unprocessed copy until
				// the first refresh.
				bmpPreview = (Bitmap)bmpOriginal.Clone();
			}
		}

		/// <summary>
		/// the result bitmap
		/// </summary>
		public Bitmap PreviewBitmap //Processed Bitmap
		{
			get
			{
				return bmpPreview;
			}
		}

		/// <summary>
		/// activate the preview
		/// </summary>
		public bool Preview 
		{
			get
			{
				return cbPreview.Checked;
			}
		}

		/// <summary>
		/// the minimum value for the trackbar
		/// </summary>
		public int Min //min value
		{
			get
			{
				return trackBarValue.Minimum;
			}
			set
			{
				trackBarValue.Minimum = value;
				labelMin.Text = value.ToString();
				// A non-negative minimum has no centre zero, so the middle label is hidden.
				if (value >= 0)
				{
					labelMiddle.Visible = false;
				}
			}
		}

		/// <summary>
		/// the maximum value for the trackbar
		/// </summary>
		public int Max //max value
		{
			get
			{
				return trackBarValue.Maximum;
			}
			set
			{
				trackBarValue.Maximum = value;
				labelMax.Text = value.ToString();
			}
		}

		/// <summary>
		/// the TickFrenquency property of TrackBar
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
		/// the text of label for contorl
		/// </summary>
		public string ControlText //control text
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
		/// the text of label for min.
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
		/// the text of label for max.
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
		/// the factor of convert from TrackBar.Value(int) to Double(TextBox.Text)
		/// Double = (Int)Value / dFactor;
		/// </summary>
		public float Factor
		{
			get
			{
				return dFactor;
			}
			set
			{
				// Changing Factor does not reformat the current text; the new factor applies from
				// the next slider or text change.
				dFactor = value;
			}
		}

		#endregion
	}
}
