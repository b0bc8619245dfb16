using System;
using System.Drawing;
using System.Windows.Forms;
using PrilaRen;

namespace BelreRia
{
	/// <summary>
	/// Dialog that picks two open pictures, their positions, the operation and the channel for
	/// ImageProc.Arithmetic. Shown with a ChildForm as owner, like AlphaBlending.
	/// </summary>
	public class ArithmeticForm : Form
	{
		private ImagePosition imagePosition;
		private Label lbBackImage;
		private Label lbForeImage;
		private Label lbOperation;
		private Label lbChannel;
		private ComboBox cbBackImage;
		private ComboBox cbForeImage;
		private ComboBox cbOperation;
		private ComboBox cbChannel;
		private Button btnOK;
		private Button btnCancel;
		private Bitmap bitmapFore;
		private Bitmap bitmapBack;
		private Form[] formWindows = null;

		public ArithmeticForm()
		{
			InitializeComponent();
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.imagePosition = new PrilaRen.ImagePosition();
			this.lbBackImage = new System.Windows.Forms.Label();
			this.lbForeImage = new System.Windows.Forms.Label();
			this.lbOperation = new System.Windows.Forms.Label();
			this.lbChannel = new System.Windows.Forms.Label();
			this.cbBackImage = new System.Windows.Forms.ComboBox();
			this.cbForeImage = new System.Windows.Forms.ComboBox();
			this.cbOperation = new System.Windows.Forms.ComboBox();
			this.cbChannel = new System.Windows.Forms.ComboBox();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// imagePosition
			// 
			this.imagePosition.Location = new System.Drawing.Point(8, 8);
			this.imagePosition.Name = "imagePosition";
			this.imagePosition.Size = new System.Drawing.Size(478, 326);
			this.imagePosition.TabIndex = 0;
			// 
			// lbBackImage
			// 
			this.lbBackImage.AutoSize = true;
			this.lbBackImage.Location = new System.Drawing.Point(8, 347);
			this.lbBackImage.Name = "lbBackImage";
			this.lbBackImage.Text = "Back Image";
			// 
			// cbBackImage
			// 
			this.cbBackImage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbBackImage.Location = new System.Drawing.Point(93, 344);
			this.cbBackImage.Name = "cbBackImage";
			this.cbBackImage.Size = new System.Drawing.Size(194, 21);
			this.cbBackImage.TabIndex = 1;
			this.cbBackImage.SelectedIndexChanged += new System.EventHandler(this.cbBackImage_SelectedIndexChanged);
			// 
			// lbForeImage
			// 
			this.lbForeImage.AutoSize = true;
			this.lbForeImage.Location = new System.Drawing.Point(8, 373);
			this.lbForeImage.Name = "lbForeImage";
			this.lbForeImage.Text = "Fore Image";
			// 
			// cbForeImage
			// 
			this.cbForeImage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbForeImage.Location = new System.Drawing.Point(93, 370);
			this.cbForeImage.Name = "cbForeImage";
			this.cbForeImage.Size = new System.Drawing.Size(194, 21);
			this.cbForeImage.TabIndex = 2;
			this.cbForeImage.SelectedIndexChanged += new System.EventHandler(this.cbForeImage_SelectedIndexChanged);
			// 
			// lbOperation
			// 
			this.lbOperation.AutoSize = true;
			this.lbOperation.Location = new System.Drawing.Point(313, 347);
			this.lbOperation.Name = "lbOperation";
			this.lbOperation.Text = "Operation";
			// 
			// cbOperation
			// 
			this.cbOperation.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbOperation.Items.AddRange(new object[] {
			"Add",
			"Subtract",
			"Lightest",
			"Darkest",
			"Difference",
			"Average",
			"OR",
			"AND",
			"Multiply"});
			this.cbOperation.Location = new System.Drawing.Point(380, 344);
			this.cbOperation.Name = "cbOperation";
			this.cbOperation.Size = new System.Drawing.Size(100, 21);
			this.cbOperation.TabIndex = 3;
			// 
			// lbChannel
			// 
			this.lbChannel.AutoSize = true;
			this.lbChannel.Location = new System.Drawing.Point(313, 373);
			this.lbChannel.Name = "lbChannel";
			this.lbChannel.Text = "Channel";
			// 
			// cbChannel
			// 
			this.cbChannel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbChannel.Items.AddRange(new object[] {
			"All",
			"Red",
			"Green",
			"Blue"});
			this.cbChannel.Location = new System.Drawing.Point(380, 370);
			this.cbChannel.Name = "cbChannel";
			this.cbChannel.Size = new System.Drawing.Size(100, 21);
			this.cbChannel.TabIndex = 4;
			// 
			// btnOK
			// 
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.btnOK.Location = new System.Drawing.Point(328, 404);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(72, 22);
			this.btnOK.TabIndex = 5;
			this.btnOK.Text = "OK";
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.btnCancel.Location = new System.Drawing.Point(408, 404);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(72, 22);
			this.btnCancel.TabIndex = 6;
			this.btnCancel.Text = "Cancel";
			// 
			// ArithmeticForm
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(496, 436);
			this.Controls.Add(this.imagePosition);
			this.Controls.Add(this.lbBackImage);
			this.Controls.Add(this.cbBackImage);
			this.Controls.Add(this.lbForeImage);
			this.Controls.Add(this.cbForeImage);
			this.Controls.Add(this.lbOperation);
			this.Controls.Add(this.cbOperation);
			this.Controls.Add(this.lbChannel);
			this.Controls.Add(this.cbChannel);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ArithmeticForm";
			this.ShowInTaskbar = false;
			this.Text = "Arithmetic";
			this.Load += new System.EventHandler(this.ArithmeticForm_Load);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		private void ArithmeticForm_Load(object sender, EventArgs e)
		{
			// As in AlphaBlending: the owner is a ChildForm of the MainForm, and every MDI child
			// is a ChildForm.
			imagePosition.BackColor = ((MainForm)this.Owner.MdiParent).toolForm.UserBackColor;
			formWindows = ((MainForm)this.Owner.MdiParent).MdiChildren;

			// Items are added in MdiChildren order, so a combo index is also an index into
			// formWindows; the SelectedIndexChanged handlers rely on that.
			for (int i = 0; i < formWindows.Length; i++)
			{
				cbBackImage.Items.Add(((ChildForm)formWindows[i]).FileName);
				cbForeImage.Items.Add(((ChildForm)formWindows[i]).FileName);
			}
			// The owner is itself an MDI child, so both lists hold at least one entry. Setting the
			// index raises SelectedIndexChanged, which hands the first picture to imagePosition as
			// both back and fore image.
			cbBackImage.SelectedIndex = 0;
			cbForeImage.SelectedIndex = 0;
			cbOperation.SelectedIndex = 0;
			cbChannel.SelectedIndex = 0;
		}

		private void cbBackImage_SelectedIndexChanged(object sender, EventArgs e)
		{
			bitmapBack = ((ChildForm)formWindows[cbBackImage.SelectedIndex]).Bitmap;
			imagePosition.BackImage = bitmapBack;
		}

		private void cbForeImage_SelectedIndexChanged(object sender, EventArgs e)
		{
			bitmapFore = ((ChildForm)formWindows[cbForeImage.SelectedIndex]).Bitmap;
			imagePosition.ForeImage = bitmapFore;
		}

		#region public property
		public Bitmap BitmapBack
		{
			get { return bitmapBack; }
		}

		public Bitmap BitmapFore
		{
			get { return bitmapFore; }
		}

		public Size ResultImageSize
		{
			get { return new Size(imagePosition.unatied_width, imagePosition.unatied_height); }
		}

		public Point BackImagePosition
		{
			get { return new Point(imagePosition.x_back, imagePosition.y_back); }
		}

		public Point ForeImagePosition
		{
			get { return new Point(imagePosition.x_fore, imagePosition.y_fore); }
		}

		/// <summary>
		/// The items of cbOperation follow enArithmeticOperation.
		/// </summary>
		public enArithmeticOperation Operation
		{
			get { return (enArithmeticOperation)cbOperation.SelectedIndex; }
		}

		/// <summary>
		/// The items of cbChannel follow enColorChannel ("All" is Gray: every channel).
		/// </summary>
		public enColorChannel ColorChannel
		{
			get { return (enColorChannel)cbChannel.SelectedIndex; }
		}
		#endregion
	}
}
