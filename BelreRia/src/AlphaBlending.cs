/*
 * Lets the user pick two open images as foreground and background, set their opacities and edge
 * transitions, and preview the blend in an ImagePosition control. On load it snapshots the owner's
 * MDI parent's child windows, lists their file names in both image combos, and selects the first
 * entry. The combo and spinner handlers then push the chosen bitmap and opacity into the preview.
 * The transition combos enable a size spinner and cap its maximum by the chosen bitmap's
 * dimensions. After the dialog closes, callers read back the opacities, positions, result size and
 * transition settings through the properties.
 */
#region Using directives

using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using PrilaRen;

#endregion

namespace BelreRia
{
	/// <summary>
	/// Dialog that blends a foreground image over a background image.
	/// </summary>
	public class AlphaBlending : Form
	{
		private Label lbForeOpacity;
		private Label lbBackOpacity;
		private ComboBox cbBackImage;
		private ComboBox cbForeImage;
		private NumericUpDown udForeOpacity;
		private NumericUpDown udBackOpacity;
		private Button btnCancel;
		private Button btnOK;
		private Bitmap bitmapFore;
		private Bitmap bitmapBack;
		private ImagePosition imagePosition;
		private Label lbBakImage;
		private Label lbForeImage;
		private ComboBox cbBackTransitionType;
		private Label lbBackTransitionType;
		private Label lbBackTransitionSize;
		private NumericUpDown udBackTransitionSize;
		private NumericUpDown udForeTransitionSize;
		private ComboBox cbForeTransitionType;
		private Label lbForeTransitionSize;
		private Label lbForeTransitionType;

		/// <summary>
		/// Child windows captured at load, in the same order as the items of both image combos, so
		/// a combo index is also an index into this array. It is null until Load runs, so the
		/// BitmapFore and BitmapBack setters only work after that.
		/// </summary>
		private Form[] formWindows = null;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public AlphaBlending()
		{
			//
			// Required for Windows Form Designer support
			//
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(AlphaBlending));
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnOK = new System.Windows.Forms.Button();
			this.cbBackImage = new System.Windows.Forms.ComboBox();
			this.cbForeImage = new System.Windows.Forms.ComboBox();
			this.imagePosition = new PrilaRen.ImagePosition();
			this.lbBakImage = new System.Windows.Forms.Label();
			this.lbForeImage = new System.Windows.Forms.Label();
			this.udForeOpacity = new System.Windows.Forms.NumericUpDown();
			this.lbForeOpacity = new System.Windows.Forms.Label();
			this.lbBackOpacity = new System.Windows.Forms.Label();
			this.udBackOpacity = new System.Windows.Forms.NumericUpDown();
			this.cbBackTransitionType = new System.Windows.Forms.ComboBox();
			this.lbBackTransitionType = new System.Windows.Forms.Label();
			this.lbBackTransitionSize = new System.Windows.Forms.Label();
			this.udBackTransitionSize = new System.Windows.Forms.NumericUpDown();
			this.udForeTransitionSize = new System.Windows.Forms.NumericUpDown();
			this.cbForeTransitionType = new System.Windows.Forms.ComboBox();
			this.lbForeTransitionSize = new System.Windows.Forms.Label();
			this.lbForeTransitionType = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.udForeOpacity)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.udBackOpacity)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.udBackTransitionSize)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.udForeTransitionSize)).BeginInit();
			this.SuspendLayout();
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.btnCancel.Location = new System.Drawing.Point(408, 424);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(72, 22);
			this.btnCancel.TabIndex = 12;
			this.btnCancel.Text = "Cancel";
			// 
			// btnOK
			// 
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.btnOK.Location = new System.Drawing.Point(328, 424);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(72, 22);
			this.btnOK.TabIndex = 11;
			this.btnOK.Text = "OK";
			// 
			// cbBackImage
			// 
			this.cbBackImage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbBackImage.Location = new System.Drawing.Point(93, 344);
			this.cbBackImage.Name = "cbBackImage";
			this.cbBackImage.Size = new System.Drawing.Size(194, 21);
			this.cbBackImage.TabIndex = 10;
			this.cbBackImage.SelectedIndexChanged += new System.EventHandler(this.cbBackImage_SelectedIndexChanged);
			// 
			// cbForeImage
			// 
			this.cbForeImage.CausesValidation = false;
			this.cbForeImage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbForeImage.Location = new System.Drawing.Point(93, 370);
			this.cbForeImage.Name = "cbForeImage";
			this.cbForeImage.Size = new System.Drawing.Size(194, 21);
			this.cbForeImage.TabIndex = 9;
			this.cbForeImage.SelectedIndexChanged += new System.EventHandler(this.cbForeImage_SelectedIndexChanged);
			// 
			// imagePosition
			// 
			this.imagePosition.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(224)), ((System.Byte)(224)), ((System.Byte)(224)));
			this.imagePosition.BackImageOpacity = 0.75F;
			this.imagePosition.ForeImageOpacity = 0.65F;
			this.imagePosition.Location = new System.Drawing.Point(8, 8);
			this.imagePosition.Name = "imagePosition";
			this.imagePosition.Size = new System.Drawing.Size(478, 326);
			this.imagePosition.TabIndex = 8;
			// 
			// lbBakImage
			// 
			this.lbBakImage.AutoSize = true;
			this.lbBakImage.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.lbBakImage.Location = new System.Drawing.Point(8, 347);
			this.lbBakImage.Name = "lbBakImage";
			this.lbBakImage.Size = new System.Drawing.Size(64, 16);
			this.lbBakImage.TabIndex = 14;
			this.lbBakImage.Text = "Back Image";
			this.lbBakImage.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lbForeImage
			// 
			this.lbForeImage.AutoSize = true;
			this.lbForeImage.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.lbForeImage.Location = new System.Drawing.Point(8, 373);
			this.lbForeImage.Name = "lbForeImage";
			this.lbForeImage.Size = new System.Drawing.Size(62, 16);
			this.lbForeImage.TabIndex = 13;
			this.lbForeImage.Text = "Fore Image";
			this.lbForeImage.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// udForeOpacity
			// 
			this.udForeOpacity.Location = new System.Drawing.Point(428, 371);
			this.udForeOpacity.Name = "udForeOpacity";
			this.udForeOpacity.Size = new System.Drawing.Size(52, 20);
			this.udForeOpacity.TabIndex = 15;
			this.udForeOpacity.Value = new System.Decimal(new int[] {
			100,
			0,
			0,
			0});
			this.udForeOpacity.ValueChanged += new System.EventHandler(this.udForeOpacity_ValueChanged);
			this.udForeOpacity.Leave += new System.EventHandler(this.udForeOpacity_Leave);
			// 
			// lbForeOpacity
			// 
			this.lbForeOpacity.AutoSize = true;
			this.lbForeOpacity.Location = new System.Drawing.Point(313, 373);
			this.lbForeOpacity.Name = "lbForeOpacity";
			this.lbForeOpacity.Size = new System.Drawing.Size(103, 16);
			this.lbForeOpacity.TabIndex = 16;
			this.lbForeOpacity.Text = "Fore Image Opacity";
			// 
			// lbBackOpacity
			// 
			this.lbBackOpacity.AutoSize = true;
			this.lbBackOpacity.Location = new System.Drawing.Point(313, 347);
			this.lbBackOpacity.Name = "lbBackOpacity";
			this.lbBackOpacity.Size = new System.Drawing.Size(105, 16);
			this.lbBackOpacity.TabIndex = 18;
			this.lbBackOpacity.Text = "Back Image Opacity";
			// 
			// udBackOpacity
			// 
			this.udBackOpacity.Location = new System.Drawing.Point(428, 345);
			this.udBackOpacity.Name = "udBackOpacity";
			this.udBackOpacity.Size = new System.Drawing.Size(52, 20);
			this.udBackOpacity.TabIndex = 17;
			this.udBackOpacity.Value = new System.Decimal(new int[] {
			100,
			0,
			0,
			0});
			this.udBackOpacity.ValueChanged += new System.EventHandler(this.udBackOpacity_ValueChanged);
			this.udBackOpacity.Leave += new System.EventHandler(this.udBackOpacity_Leave);
			// 
			// cbBackTransitionType
			// 
			this.cbBackTransitionType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbBackTransitionType.Items.AddRange(new object[] {
			"Standard",
			"Left",
			"Right",
			"Top ",
			"Bottom",
			"Rectangular",
			"Circular"});
			this.cbBackTransitionType.Location = new System.Drawing.Point(93, 399);
			this.cbBackTransitionType.Name = "cbBackTransitionType";
			this.cbBackTransitionType.Size = new System.Drawing.Size(96, 21);
			this.cbBackTransitionType.TabIndex = 19;
			this.cbBackTransitionType.SelectedIndexChanged += new System.EventHandler(this.cbBackTransitionType_SelectedIndexChanged);
			// 
			// lbBackTransitionType
			// 
			this.lbBackTransitionType.AutoSize = true;
			this.lbBackTransitionType.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.lbBackTransitionType.Location = new System.Drawing.Point(8, 402);
			this.lbBackTransitionType.Name = "lbBackTransitionType";
			this.lbBackTransitionType.Size = new System.Drawing.Size(82, 16);
			this.lbBackTransitionType.TabIndex = 14;
			this.lbBackTransitionType.Text = "Back Transition";
			this.lbBackTransitionType.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lbBackTransitionSize
			// 
			this.lbBackTransitionSize.AutoSize = true;
			this.lbBackTransitionSize.Enabled = false;
			this.lbBackTransitionSize.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.lbBackTransitionSize.Location = new System.Drawing.Point(205, 401);
			this.lbBackTransitionSize.Name = "lbBackTransitionSize";
			this.lbBackTransitionSize.Size = new System.Drawing.Size(26, 16);
			this.lbBackTransitionSize.TabIndex = 14;
			this.lbBackTransitionSize.Text = "Size";
			this.lbBackTransitionSize.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// udBackTransitionSize
			// 
			this.udBackTransitionSize.Enabled = false;
			this.udBackTransitionSize.Location = new System.Drawing.Point(235, 400);
			this.udBackTransitionSize.Name = "udBackTransitionSize";
			this.udBackTransitionSize.Size = new System.Drawing.Size(52, 20);
			this.udBackTransitionSize.TabIndex = 15;
			this.udBackTransitionSize.Value = new System.Decimal(new int[] {
			100,
			0,
			0,
			0});
			// 
			// udForeTransitionSize
			// 
			this.udForeTransitionSize.Enabled = false;
			this.udForeTransitionSize.Location = new System.Drawing.Point(235, 426);
			this.udForeTransitionSize.Name = "udForeTransitionSize";
			this.udForeTransitionSize.Size = new System.Drawing.Size(52, 20);
			this.udForeTransitionSize.TabIndex = 15;
			this.udForeTransitionSize.Value = new System.Decimal(new int[] {
			100,
			0,
			0,
			0});
			// 
			// cbForeTransitionType
			// 
			this.cbForeTransitionType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbForeTransitionType.Items.AddRange(new object[] {
			"Standard",
			"Left",
			"Right",
			"Top ",
			"Bottom",
			"Rectangular",
			"Circular"});
			this.cbForeTransitionType.Location = new System.Drawing.Point(93, 425);
			this.cbForeTransitionType.Name = "cbForeTransitionType";
			this.cbForeTransitionType.Size = new System.Drawing.Size(96, 21);
			this.cbForeTransitionType.TabIndex = 19;
			this.cbForeTransitionType.SelectedIndexChanged += new System.EventHandler(this.cbForeTransitionType_SelectedIndexChanged);
			// 
			// lbForeTransitionSize
			// 
			this.lbForeTransitionSize.AutoSize = true;
			this.lbForeTransitionSize.Enabled = false;
			this.lbForeTransitionSize.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.lbForeTransitionSize.Location = new System.Drawing.Point(205, 427);
			this.lbForeTransitionSize.Name = "lbForeTransitionSize";
			this.lbForeTransitionSize.Size = new System.Drawing.Size(26, 16);
			this.lbForeTransitionSize.TabIndex = 14;
			this.lbForeTransitionSize.Text = "Size";
			this.lbForeTransitionSize.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lbForeTransitionType
			// 
			this.lbForeTransitionType.AutoSize = true;
			this.lbForeTransitionType.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.lbForeTransitionType.Location = new System.Drawing.Point(8, 428);
			this.lbForeTransitionType.Name = "lbForeTransitionType";
			this.lbForeTransitionType.Size = new System.Drawing.Size(80, 16);
			this.lbForeTransitionType.TabIndex = 14;
			this.lbForeTransitionType.Text = "Fore Transition";
			this.lbForeTransitionType.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// AlphaBlending
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(496, 457);
			this.Controls.Add(this.udBackTransitionSize);
			this.Controls.Add(this.cbBackTransitionType);
			this.Controls.Add(this.lbBackOpacity);
			this.Controls.Add(this.udBackOpacity);
			this.Controls.Add(this.lbForeOpacity);
			this.Controls.Add(this.udForeOpacity);
			this.Controls.Add(this.lbBakImage);
			this.Controls.Add(this.lbForeImage);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.cbBackImage);
			this.Controls.Add(this.cbForeImage);
			this.Controls.Add(this.imagePosition);
			this.Controls.Add(this.lbBackTransitionType);
			this.Controls.Add(this.lbBackTransitionSize);
			this.Controls.Add(this.udForeTransitionSize);
			this.Controls.Add(this.cbForeTransitionType);
			this.Controls.Add(this.lbForeTransitionSize);
			this.Controls.Add(this.lbForeTransitionType);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "AlphaBlending";
			this.Text = "AlphaBlending";
			this.Load += new System.EventHandler(this.AlphaBlending_Load);
			((System.ComponentModel.ISupportInitialize)(this.udForeOpacity)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.udBackOpacity)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.udBackTransitionSize)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.udForeTransitionSize)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		private void AlphaBlending_Load(object sender, EventArgs e)
		{
			// The casts require Owner to have a MainForm as its MdiParent.
			imagePosition.BackColor = ((MainForm)this.Owner.MdiParent).toolForm.UserBackColor;

			formWindows = ((MainForm)this.Owner.MdiParent).MdiChildren;

			object[] windows_name = new object[formWindows.Length];
			
			for(int i = 0; i < formWindows.Length; i++)
			{
				// Every MDI child is cast to ChildForm, and its file name becomes the list text at
				// the same index.
				windows_name[i] = ((ChildForm)formWindows[i]).FileName.ToString();
			}

			cbForeImage.Items.AddRange(windows_name);
			cbBackImage.Items.AddRange(windows_name);

			// Selecting index 0 needs at least one child window. It also raises
			// SelectedIndexChanged, whose handlers already assign the bitmaps that the next lines
			// set again.
			cbForeImage.SelectedIndex = 0;
			cbBackImage.SelectedIndex = 0;

			bitmapFore = ((ChildForm)formWindows[cbForeImage.SelectedIndex]).Bitmap;
			bitmapBack = ((ChildForm)formWindows[cbBackImage.SelectedIndex]).Bitmap;

			imagePosition.ForeImage = bitmapFore;
			imagePosition.BackImage = bitmapBack;

			// Spinner values are percentages converted to fractions, e.g. 100 gives 1.0 and 65
			// gives 0.65. These replace the opacities set in the designer.
			imagePosition.BackImageOpacity = (float)udBackOpacity.Value / 100f;
			imagePosition.ForeImageOpacity = (float)udForeOpacity.Value / 100f;

			// This must run after the bitmaps are assigned, because the transition handlers read
			// bitmap dimensions. Index 0 is Standard, which leaves the size controls disabled.
			cbBackTransitionType.SelectedIndex = 0;
			cbForeTransitionType.SelectedIndex = 0;
		}

		private void cbForeImage_SelectedIndexChanged(object sender, EventArgs e)
		{
			bitmapFore = ((ChildForm)formWindows[cbForeImage.SelectedIndex]).Bitmap;
			imagePosition.ForeImage = bitmapFore;
		}

		private void cbBackImage_SelectedIndexChanged(object sender, EventArgs e)
		{
			bitmapBack = ((ChildForm)formWindows[cbBackImage.SelectedIndex]).Bitmap;
			imagePosition.BackImage = bitmapBack;
		}
		
		private void udForeOpacity_ValueChanged(object sender, EventArgs e)
		{
			imagePosition.ForeImageOpacity = (float)udForeOpacity.Value / 100f;
		}

		private void udBackOpacity_ValueChanged(object sender, EventArgs e)
		{
			imagePosition.BackImageOpacity = (float)udBackOpacity.Value / 100f;
		}

		private void cbBackTransitionType_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Only index 0 (Standard) needs no size. The combo item order must match
			// enTransitionType, because indices are compared against its values.
			lbBackTransitionSize.Enabled = (cbBackTransitionType.SelectedIndex != 0);
			udBackTransitionSize.Enabled = (cbBackTransitionType.SelectedIndex != 0);

			if(udBackTransitionSize.Enabled)
			{
				// Hrizontal.
				if(cbBackTransitionType.SelectedIndex == (int)enTransitionType.Left
					|| cbBackTransitionType.SelectedIndex == (int)enTransitionType.Right)
				{
					// A horizontal transition can span at most the full width of the bitmap.
					udBackTransitionSize.Maximum = bitmapBack.Width;
				}


				// Vertical.
				if(cbBackTransitionType.SelectedIndex == (int)enTransitionType.Top  
					|| cbBackTransitionType.SelectedIndex == (int)enTransitionType.Bottom)
				{
					udBackTransitionSize.Maximum = bitmapBack.Height;
				}

				if(cbBackTransitionType.SelectedIndex == (int)enTransitionType.Rectangular
					|| cbBackTransitionType.SelectedIndex == (int)enTransitionType.Circular)
				{
					// Rectangular and circular transitions are limited to half the shorter side,
					// e.g. a 300x200 bitmap gives a maximum of 100.
					udBackTransitionSize.Maximum = Math.Min(bitmapBack.Height / 2, bitmapBack.Width / 2);
				}

				// Keeps the current size within the new maximum, e.g. the default 100 becomes 60
				// for a 60-pixel-wide bitmap with Left.
				udBackTransitionSize.Value = Math.Min(udBackTransitionSize.Value, udBackTransitionSize.Maximum);
			}
		}

		/// <summary>
		/// Same rules as the back transition handler, applied to the foreground bitmap.
		/// </summary>
		private void cbForeTransitionType_SelectedIndexChanged(object sender, EventArgs e)
		{
			lbForeTransitionSize.Enabled = (cbForeTransitionType.SelectedIndex != 0);
			udForeTransitionSize.Enabled = (cbForeTransitionType.SelectedIndex != 0);

			if(udForeTransitionSize.Enabled)
			{
				// Hrizontal.
				if(cbForeTransitionType.SelectedIndex == (int)enTransitionType.Left
					|| cbForeTransitionType.SelectedIndex == (int)enTransitionType.Right)
				{
					udForeTransitionSize.Maximum = bitmapFore.Width;
				}


				// Vertical.
				if(cbForeTransitionType.SelectedIndex == (int)enTransitionType.Top  
					|| cbForeTransitionType.SelectedIndex == (int)enTransitionType.Bottom)
				{
					udForeTransitionSize.Maximum = bitmapFore.Height;
				}

				if(cbForeTransitionType.SelectedIndex == (int)enTransitionType.Rectangular
					|| cbForeTransitionType.SelectedIndex == (int)enTransitionType.Circular)
				{
					udForeTransitionSize.Maximum = Math.Min(bitmapFore.Height / 2, bitmapFore.Width / 2);
				}

				udForeTransitionSize.Value = Math.Min(udForeTransitionSize.Value, udForeTransitionSize.Maximum);
			}
		}

		/// <summary>
		/// Applies the same percent-to-fraction conversion as ValueChanged when focus leaves the
		/// spinner.
		/// </summary>
		private void udBackOpacity_Leave(object sender, EventArgs e)
		{
			imagePosition.BackImageOpacity = (float)udBackOpacity.Value / 100f;
		}

		private void udForeOpacity_Leave(object sender, EventArgs e)
		{
			imagePosition.ForeImageOpacity = (float)udForeOpacity.Value / 100f;
		}

		/// <summary>
		/// Set sets the opacity.
		/// </summary>
		public float ForeImageOpacity
		{
			get
			{
				return imagePosition.ForeImageOpacity;
			}
			set
			{
				// Values outside 0 to 1 are ignored, which keeps the previous opacity. The spinner
				// is not updated.
				if(value >=0  && value <= 1)
				{
					imagePosition.ForeImageOpacity = value;
				}
			}
		}

		public float BackImageOpacity
		{
			get
			{
				return imagePosition.BackImageOpacity;
			}
			set
			{
				if(value >=0  && value <= 1)
				{
					imagePosition.BackImageOpacity = value;
				}
			}
		}

		public Bitmap BitmapFore
		{
			get
			{
				return bitmapFore;
			}
			set
			{
				bitmapFore = value;

				// Matches child bitmaps by reference. If several children match, the last one is
				// selected; if none match, the combo keeps its selection while the preview shows
				// the given bitmap.
				for(int i = 0; i < formWindows.Length; i++)
				{
					if((formWindows[i] as ChildForm).Bitmap == bitmapFore)
					{
						cbForeImage.SelectedIndex = i;
					}
				}

				imagePosition.ForeImage = bitmapFore;
			}
		}

		public Bitmap BitmapBack
		{
			get
			{
				return bitmapBack;
			}
			set
			{
				bitmapBack = value;

				for(int i = 0; i < formWindows.Length; i++)
				{
					if((formWindows[i] as ChildForm).Bitmap == bitmapBack)
					{
						cbBackImage.SelectedIndex = i;
					}
				}

				imagePosition.BackImage = bitmapBack;
			}
		}

		public Size ResultImageSize
		{
			get
			{
				// Size and positions are read from the preview control's fields as the user
				// arranged them there.
				return new Size(imagePosition.unatied_width, imagePosition.unatied_height);
			}
		}

		public Point ForeImagePosition
		{
			get
			{
				return new Point(imagePosition.x_fore, imagePosition.y_fore);
			}
		}

		public Point BackImagePosition
		{
			get
			{
				return new Point(imagePosition.x_back, imagePosition.y_back);
			}
		}

		public enTransitionType BackTransitionType
		{
			get
			{
				// The cast relies on the combo item order matching enTransitionType.
				return (enTransitionType)cbBackTransitionType.SelectedIndex;
			}
		}

		public enTransitionType ForeTransitionType
		{
			get
			{
				return (enTransitionType)cbForeTransitionType.SelectedIndex;
			}
		}

		public int BackTransitionSize
		{
			get
			{
				// The decimal value is truncated to an int.
				return (int)udBackTransitionSize.Value;
			}
		}

		public int ForeTransitionSize
		{
			get
			{
				return (int)udForeTransitionSize.Value;
			}
		}
	}
}
