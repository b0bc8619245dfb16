/*
 * A pseudo-color dialog that combines a 256-entry RGB palette, read from .pal files, with an
 * input-to-output level curve edited in pseudoColorCtl, producing one lookup table per color
 * channel. Palettes are loaded into arRedLevels, arGreenLevels and arBlueLevels.
 * PrepareColorLevels then routes each level through the control's ResultLevels to fill the arUser
 * tables that RedLevels, GreenLevels and BlueLevels expose. When preview is on, each change clones
 * bmpOriginal and hands that copy and the user tables to m_Processor, so the Bitmap property must
 * be set before preview is enabled.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;

namespace BelreRia
{
	public class PseudoColorForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Gets a fresh copy of the image plus three 256-entry tables; bRefresh is true when the
		/// tables should be applied and false when preview is switched off.
		/// </summary>
		public delegate void ImageProcessor(Bitmap bmpPreview, byte[] Red, 
			byte[] Green, byte[] Blue, bool bRefresh);

		private Button btnCancel;
		private Button btnOK;
		private Label label1;
		private ComboBox cbPalettes;
		private PrilaRen.PseudoColorCtl pseudoColorCtl;
		private CheckBox chbHistogram;
		private Label label3;
		private Label label2;
		private Label label4;
		private Label lbOutputLevel;
		private TextBox tbInputLevel;
		private TextBox tbOutputLevel;

		private Histogram histogram;

		private Bitmap	bmpOriginal;
		private Bitmap	bmpPreview;

		/// <summary>
		/// Palette colors exactly as read from a file, indexed by palette entry.
		/// </summary>
		private byte[]	arRedLevels;
		private byte[]	arGreenLevels;
		private byte[]	arBlueLevels;

		/// <summary>
		/// Final tables: entry i is the palette color the curve picks for input level i. Only
		/// PrepareColorLevels writes them.
		/// </summary>
		private byte[]	arUserRedLevels;
		private byte[]	arUserGreenLevels;
		private byte[]	arUserBlueLevels;
		/// <summary>
		/// Full paths in the same order as cbPalettes items, so SelectedIndex indexes this array
		/// directly.
		/// </summary>
		private string[] arFiles;

		public ImageProcessor	m_Processor;
		private CheckBox chbPreview;
		private Button btnLoad;
		private Button btnSave;
		private Button btnNew;
		/// <summary>
		/// Set by a key press in a level box and cleared once the point has moved, so that text
		/// written by the mouse handlers does not move the point.
		/// </summary>
		private bool	bChangePointPosition;

		private System.ComponentModel.Container components = null;

		public PseudoColorForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Every table holds one entry per 8-bit level; all the loops below assume 256.
			arRedLevels			= new byte[256];
			arGreenLevels		= new byte[256];
			arBlueLevels		= new byte[256];

			arUserRedLevels		= new byte[256];
			arUserGreenLevels	= new byte[256];
			arUserBlueLevels	= new byte[256];
		}        

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(PseudoColorForm));
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnOK = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.cbPalettes = new System.Windows.Forms.ComboBox();
			this.pseudoColorCtl = new PrilaRen.PseudoColorCtl();
			this.chbHistogram = new System.Windows.Forms.CheckBox();
			this.label3 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.lbOutputLevel = new System.Windows.Forms.Label();
			this.tbInputLevel = new System.Windows.Forms.TextBox();
			this.tbOutputLevel = new System.Windows.Forms.TextBox();
			this.chbPreview = new System.Windows.Forms.CheckBox();
			this.btnLoad = new System.Windows.Forms.Button();
			this.btnSave = new System.Windows.Forms.Button();
			this.btnNew = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// btnCancel
			// 
			this.btnCancel.BackColor = System.Drawing.Color.LightSteelBlue;
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnCancel.Location = new System.Drawing.Point(182, 359);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(50, 21);
			this.btnCancel.TabIndex = 65;
			this.btnCancel.Text = "Cancel";
			// 
			// btnOK
			// 
			this.btnOK.BackColor = System.Drawing.Color.LightSteelBlue;
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnOK.Location = new System.Drawing.Point(236, 359);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(48, 21);
			this.btnOK.TabIndex = 66;
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// label1
			// 
			this.label1.BackColor = System.Drawing.SystemColors.Control;
			this.label1.Location = new System.Drawing.Point(12, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(125, 16);
			this.label1.TabIndex = 68;
			this.label1.Text = "Pseudo Color Palette";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// cbPalettes
			// 
			this.cbPalettes.BackColor = System.Drawing.SystemColors.Window;
			this.cbPalettes.Location = new System.Drawing.Point(13, 28);
			this.cbPalettes.MaxDropDownItems = 5;
			this.cbPalettes.Name = "cbPalettes";
			this.cbPalettes.Size = new System.Drawing.Size(146, 21);
			this.cbPalettes.TabIndex = 69;
			this.cbPalettes.SelectedIndexChanged += new System.EventHandler(this.cbPalettes_SelectedIndexChanged);
			// 
			// pseudoColorCtl
			// 
			this.pseudoColorCtl.BackColor = System.Drawing.SystemColors.Control;
			this.pseudoColorCtl.BarColor = System.Drawing.Color.White;
			this.pseudoColorCtl.CurvePoints = "{X=15,Y=256} {X=270,Y=1} {X=278,Y=9} ";
			this.pseudoColorCtl.HistogramColor = System.Drawing.Color.FromArgb(((System.Byte)(64)), ((System.Byte)(0)), ((System.Byte)(0)), ((System.Byte)(0)));
			this.pseudoColorCtl.Location = new System.Drawing.Point(12, 58);
			this.pseudoColorCtl.Name = "pseudoColorCtl";
			this.pseudoColorCtl.SelectedPoint = new System.Drawing.Point(-1, -1);
			this.pseudoColorCtl.ShowGradientBar = true;
			this.pseudoColorCtl.ShowHistogram = false;
			this.pseudoColorCtl.Size = new System.Drawing.Size(272, 272);
			this.pseudoColorCtl.TabIndex = 70;
			this.pseudoColorCtl.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pseudoColorCtl_MouseMove);
			this.pseudoColorCtl.MouseLeave += new System.EventHandler(this.pseudoColorCtl_MouseLeave);
			this.pseudoColorCtl.LevelPointChanged += new PrilaRen.PseudoColorCtl.LevelPointChangedEventHandler(this.pseudoColorCtl_LevelPointChanged);
			// 
			// chbHistogram
			// 
			this.chbHistogram.BackColor = System.Drawing.SystemColors.Control;
			this.chbHistogram.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.chbHistogram.Location = new System.Drawing.Point(187, 334);
			this.chbHistogram.Name = "chbHistogram";
			this.chbHistogram.Size = new System.Drawing.Size(105, 18);
			this.chbHistogram.TabIndex = 71;
			this.chbHistogram.Text = "Show histogram";
			this.chbHistogram.CheckedChanged += new System.EventHandler(this.chbHistogram_CheckedChanged);
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.BackColor = System.Drawing.SystemColors.Control;
			this.label3.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.label3.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.label3.Location = new System.Drawing.Point(245, 32);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(43, 16);
			this.label3.TabIndex = 77;
			this.label3.Text = "(0..255)";
			this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.BackColor = System.Drawing.SystemColors.Control;
			this.label2.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.label2.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.label2.Location = new System.Drawing.Point(245, 10);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(43, 16);
			this.label2.TabIndex = 76;
			this.label2.Text = "(0..255)";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.BackColor = System.Drawing.SystemColors.Control;
			this.label4.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.label4.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.label4.Location = new System.Drawing.Point(180, 10);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(33, 16);
			this.label4.TabIndex = 75;
			this.label4.Text = "Input:";
			this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lbOutputLevel
			// 
			this.lbOutputLevel.AutoSize = true;
			this.lbOutputLevel.BackColor = System.Drawing.SystemColors.Control;
			this.lbOutputLevel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.lbOutputLevel.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.lbOutputLevel.Location = new System.Drawing.Point(172, 32);
			this.lbOutputLevel.Name = "lbOutputLevel";
			this.lbOutputLevel.Size = new System.Drawing.Size(41, 16);
			this.lbOutputLevel.TabIndex = 74;
			this.lbOutputLevel.Text = "Output:";
			this.lbOutputLevel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// tbInputLevel
			// 
			this.tbInputLevel.BackColor = System.Drawing.SystemColors.Window;
			this.tbInputLevel.Enabled = false;
			this.tbInputLevel.Location = new System.Drawing.Point(213, 7);
			this.tbInputLevel.Name = "tbInputLevel";
			this.tbInputLevel.Size = new System.Drawing.Size(29, 20);
			this.tbInputLevel.TabIndex = 72;
			this.tbInputLevel.Text = "";
			this.tbInputLevel.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tbLevel_KeyDown);
			this.tbInputLevel.TextChanged += new System.EventHandler(this.Level_TextChanged);
			// 
			// tbOutputLevel
			// 
			this.tbOutputLevel.BackColor = System.Drawing.SystemColors.Window;
			this.tbOutputLevel.Enabled = false;
			this.tbOutputLevel.Location = new System.Drawing.Point(213, 29);
			this.tbOutputLevel.Name = "tbOutputLevel";
			this.tbOutputLevel.Size = new System.Drawing.Size(29, 20);
			this.tbOutputLevel.TabIndex = 73;
			this.tbOutputLevel.Text = "";
			this.tbOutputLevel.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tbLevel_KeyDown);
			this.tbOutputLevel.TextChanged += new System.EventHandler(this.Level_TextChanged);
			// 
			// chbPreview
			// 
			this.chbPreview.BackColor = System.Drawing.SystemColors.Control;
			this.chbPreview.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.chbPreview.Location = new System.Drawing.Point(12, 336);
			this.chbPreview.Name = "chbPreview";
			this.chbPreview.Size = new System.Drawing.Size(69, 16);
			this.chbPreview.TabIndex = 78;
			this.chbPreview.Text = "Preview";
			this.chbPreview.CheckedChanged += new System.EventHandler(this.chbPreview_CheckedChanged);
			// 
			// btnLoad
			// 
			this.btnLoad.BackColor = System.Drawing.Color.LightSteelBlue;
			this.btnLoad.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnLoad.Location = new System.Drawing.Point(12, 359);
			this.btnLoad.Name = "btnLoad";
			this.btnLoad.Size = new System.Drawing.Size(45, 21);
			this.btnLoad.TabIndex = 79;
			this.btnLoad.Text = "Load";
			this.btnLoad.Click += new System.EventHandler(this.btnLoad_Click);
			// 
			// btnSave
			// 
			this.btnSave.BackColor = System.Drawing.Color.LightSteelBlue;
			this.btnSave.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnSave.Location = new System.Drawing.Point(61, 359);
			this.btnSave.Name = "btnSave";
			this.btnSave.Size = new System.Drawing.Size(45, 21);
			this.btnSave.TabIndex = 80;
			this.btnSave.Text = "Save";
			this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
			// 
			// btnNew
			// 
			this.btnNew.BackColor = System.Drawing.Color.LightSteelBlue;
			this.btnNew.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnNew.Location = new System.Drawing.Point(110, 359);
			this.btnNew.Name = "btnNew";
			this.btnNew.Size = new System.Drawing.Size(45, 21);
			this.btnNew.TabIndex = 80;
			this.btnNew.Text = "New";
			this.btnNew.Click += new System.EventHandler(this.btnNew_Click);
			// 
			// PseudoColorForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(297, 389);
			this.Controls.Add(this.btnLoad);
			this.Controls.Add(this.btnSave);
			this.Controls.Add(this.chbPreview);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.lbOutputLevel);
			this.Controls.Add(this.pseudoColorCtl);
			this.Controls.Add(this.tbInputLevel);
			this.Controls.Add(this.tbOutputLevel);
			this.Controls.Add(this.chbHistogram);
			this.Controls.Add(this.cbPalettes);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnNew);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "PseudoColorForm";
			this.Text = "Pseudo Coloring";
			this.Load += new System.EventHandler(this.PseudoColorForm_Load);
			this.ResumeLayout(false);
		}
		#endregion

		public byte[] RedLevels{ get{ return arUserRedLevels;}}
		public byte[] GreenLevels{ get{ return arUserGreenLevels;}}
		public byte[] BlueLevels{ get{ return arUserBlueLevels;}}

		public Histogram HistogramData
		{
			set
			{
				histogram = value;
				// Only the gray histogram is passed to the curve control.
				pseudoColorCtl.Histogram = histogram.arHistoGray;
			}
		}
		public Bitmap Bitmap
		{
			set
			{
				// Cloned so that the caller's bitmap is never altered; the preview is a second,
				// separate copy.
				bmpOriginal = (Bitmap)value.Clone();
				bmpPreview = (Bitmap)bmpOriginal.Clone();
			}
			get
			{
				return bmpOriginal;
			}
		}

		#region Private methods
		private void PseudoColorForm_Load(object sender, System.EventArgs e)
		{
			LoadPalettes();
		}

		private void LoadPalettes()
		{
			string PalettePath = "";
			byte[] pal = new byte[768];
			string curDir = "";

			cbPalettes.Items.Clear();

			curDir = Directory.GetCurrentDirectory();
			PalettePath = curDir+"\\Palettes\\";

			// A missing Palettes folder gives an empty list, which leads to the grayscale ramp
			// below.
			arFiles = Directory.Exists(PalettePath) ? Directory.GetFiles(PalettePath,"*.pal") : new String[0];

			// Read file names
			int select=0;
			for (int i = 0; i < arFiles.Length; i++)
			{
				string ss = Path.GetFileNameWithoutExtension (arFiles[i]);
				cbPalettes.Items.Add(ss);
				if(ss=="Rainbow")
				{
					select = i;
				}
			}

			// Read first file
			if(cbPalettes.Items.Count>0)
			{
				// Setting SelectedIndex also raises cbPalettes_SelectedIndexChanged, which loads
				// the same file and calls Preview.
				cbPalettes.SelectedIndex = select;

				try
				{
					FileStream tmpStrm = new FileStream(arFiles[cbPalettes.SelectedIndex],FileMode.Open,FileAccess.Read,FileShare.ReadWrite);
					// File layout: the first byte n gives how many bytes to skip, then 768 bytes
					// of R,G,B triples follow. A header of 0, as btnSave writes it, puts the
					// palette at offset 1. If the file is short, the unread entries stay zero.
					byte b=(byte)tmpStrm.ReadByte();
					tmpStrm.Seek(b,SeekOrigin.Current);
					tmpStrm.Read(pal,0,768);
					for(int i=0, ip=0; i<256; i++)
					{
						arRedLevels[i] = pal[ip++];
						arGreenLevels[i] = pal[ip++];
						arBlueLevels[i] = pal[ip++];
					}
				}
				catch(Exception ex)
				{
					MessageBox.Show(ex.Message);
					// On failure the tables keep their earlier contents and the control is not
					// updated.
					return;
				}
			}
			else
			{
				// Identity palette: entry i is the gray (i,i,i).
				for(int i=0; i<256; i++)
				{
					arRedLevels[i] = (byte)i;
					arGreenLevels[i] = (byte)i;
					arBlueLevels[i] = (byte)i;
				}
			}
			pseudoColorCtl.SetPalette(arRedLevels, arGreenLevels, arBlueLevels);
		}

		private void btnPreview_Click(object sender, System.EventArgs e)
		{
			PrepareColorLevels();
			bmpPreview = (Bitmap)bmpOriginal.Clone();
			if(m_Processor!=null)
				m_Processor(bmpPreview, arUserRedLevels, arUserGreenLevels, arUserBlueLevels, true);
		}

		private void Preview()
		{
			// Does nothing when preview is off, so the user tables are then refreshed only by Save
			// and OK.
			if(chbPreview.Checked)
			{
				PrepareColorLevels();
				bmpPreview = (Bitmap)bmpOriginal.Clone();
				if(m_Processor!=null)
					m_Processor(bmpPreview, arUserRedLevels, arUserGreenLevels, arUserBlueLevels, true);
			}
		}

		private void PrepareColorLevels()
		{
			// ResultLevels maps each input level to a palette index. For example, if
			// idxLevels[100] is 200, input level 100 gets the color of palette entry 200.
			byte[] idxLevels = pseudoColorCtl.ResultLevels;
			for(int i = 0; i<256; i++)
			{
				arUserRedLevels[i] = arRedLevels[idxLevels[i]];
				arUserGreenLevels[i] = arGreenLevels[idxLevels[i]];
				arUserBlueLevels[i] = arBlueLevels[idxLevels[i]];
			}
		}

		private void cbPalettes_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			byte[] pal = new byte[768];

			try
			{
				FileStream tmpStrm = new FileStream(arFiles[cbPalettes.SelectedIndex],FileMode.Open,FileAccess.Read,FileShare.ReadWrite);
				byte b=(byte)tmpStrm.ReadByte();
				tmpStrm.Seek(b,SeekOrigin.Current);
				tmpStrm.Read(pal,0,768);
				for(int i=0, ip=0; i<256; i++)
				{
					arRedLevels[i] = pal[ip++];
					arGreenLevels[i] = pal[ip++];
					arBlueLevels[i] = pal[ip++];
				}
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.Message);
				return;
			}
			pseudoColorCtl.SetPalette(arRedLevels, arGreenLevels, arBlueLevels);
			Preview();
		}

		private void chbHistogram_CheckedChanged(object sender, System.EventArgs e)
		{
			pseudoColorCtl.ShowHistogram = chbHistogram.Checked;
		}

		private void Level_TextChanged(object sender, System.EventArgs e)
		{
			TextBox ptb = (TextBox)sender;
			// Only edits typed by the user count: the box must be enabled, and a key press must
			// have set bChangePointPosition.
			if(!ptb.Enabled || !bChangePointPosition)
				return;

			int iVal;
			try
			{
				iVal = Convert.ToInt32(ptb.Text);
				// Rewriting Text re-enters this handler with the clamped value before the code
				// below runs. Text that does not parse becomes "0".
				if(iVal>255)
				{
					ptb.Text = "255";
				}
				if(iVal<0)
				{
					ptb.Text = "0";
				}
			}
			catch(Exception)
			{
				ptb.Text = "0";
			}

			int x = Convert.ToInt32(tbInputLevel.Text);
			// The typed output level is stored inverted, so an output of 200 becomes y = 55.
			int y = 255 - Convert.ToInt32(tbOutputLevel.Text);
			Point pt = new Point(x ,y);
			pseudoColorCtl.SelectedPoint = pt;
			// Each key press permits one point move.
			bChangePointPosition = false;
		}

		private void tbLevel_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			bChangePointPosition = true;
		}

		private void pseudoColorCtl_MouseMove(object sender, MouseEventArgs e)
		{
			// While a point is selected, the boxes show that point instead of the cursor, and they
			// can be edited only in that state.
			Point pt = pseudoColorCtl.CurrentPoint;
			if(pseudoColorCtl.ExistSelectedPoint)
				pt = pseudoColorCtl.SelectedPoint;

			tbInputLevel.Enabled = pseudoColorCtl.ExistSelectedPoint;
			tbOutputLevel.Enabled = pseudoColorCtl.ExistSelectedPoint;
			// These writes reach Level_TextChanged, which ignores them unless bChangePointPosition
			// is set.
			tbInputLevel.CausesValidation = false;
			tbInputLevel.Text = pt.X.ToString();
			tbOutputLevel.Text = pt.Y.ToString();
			tbInputLevel.CausesValidation = true;
		}

		private void pseudoColorCtl_MouseLeave(object sender, System.EventArgs e)
		{
			tbInputLevel.Enabled = pseudoColorCtl.ExistSelectedPoint;
			tbOutputLevel.Enabled = pseudoColorCtl.ExistSelectedPoint;
			tbInputLevel.CausesValidation = false;
			if(pseudoColorCtl.ExistSelectedPoint)
			{
				Point pt;
				pt = pseudoColorCtl.SelectedPoint;
				tbInputLevel.Text = pt.X.ToString();
				tbOutputLevel.Text = pt.Y.ToString();
			}
			else
			{
				tbInputLevel.Text = "";
				tbOutputLevel.Text = "";
			}
			tbInputLevel.CausesValidation = true;
		}

		private void pseudoColorCtl_LevelPointChanged(object sender, System.EventArgs e)
		{
			// Editing the curve refreshes the preview immediately.
			Preview();
		}

		private void chbPreview_CheckedChanged(object sender, System.EventArgs e)
		{
			// Turning preview off sends an untouched copy with bRefresh false; bmpPreview itself
			// is left unchanged.
			if(!chbPreview.Checked)
			{
				if(m_Processor!=null)
					m_Processor((Bitmap)bmpOriginal.Clone(), arUserRedLevels, arUserGreenLevels, arUserBlueLevels, false);
			}
			else
			{
				PrepareColorLevels();
				// The old preview bitmap is disposed before a new clone replaces it.
				Bitmap tmp = bmpPreview;
				bmpPreview = null;
				tmp.Dispose();
				System.GC.Collect();
				bmpPreview = (Bitmap)bmpOriginal.Clone();
				if(m_Processor!=null)
					m_Processor(bmpPreview, arUserRedLevels, arUserGreenLevels, arUserBlueLevels, true);
			}
		}

		private void btnLoad_Click(object sender, System.EventArgs e)
		{
			OpenFileDialog openFileDialog = new OpenFileDialog();
			
			openFileDialog.Title = "Open Filter File";
			openFileDialog.InitialDirectory = Application.ExecutablePath;
			openFileDialog.Filter = "Filter files (*.pal)|*.pal";
			openFileDialog.FilterIndex = 1 ;
			openFileDialog.RestoreDirectory = true ;

			if(DialogResult.OK == openFileDialog.ShowDialog())
			{
				byte[] pal = new byte[768];

				try
				{
					FileStream File = new FileStream(openFileDialog.FileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
					byte b = (byte)File.ReadByte();
					File.Seek (b, SeekOrigin.Current);
					File.Read (pal, 0, 768);
					for(int i=0, ip=0; i<256; i++)
					{
						arRedLevels[i] = pal[ip++];
						arGreenLevels[i] = pal[ip++];
						arBlueLevels[i] = pal[ip++];
					}
				}
				catch(Exception)
				{
					MessageBox.Show("Wrong file format!");
					return;
				}
				pseudoColorCtl.SetPalette(arRedLevels, arGreenLevels, arBlueLevels);
				Preview();
			}
		}

		private void btnSave_Click(object sender, System.EventArgs e)
		{
			// The remapped tables are saved, so the file reloads as a plain palette with header 0
			// that reproduces the current palette and curve together.
			PrepareColorLevels();
			SaveFileDialog saveFileDialog = new SaveFileDialog();

			saveFileDialog.Title = "Save Filter File";
			saveFileDialog.InitialDirectory = Application.ExecutablePath;
			saveFileDialog.Filter = "Filter files (*.pal)|*.pal";
			saveFileDialog.FilterIndex = 1 ;
			saveFileDialog.RestoreDirectory = true ;

			if(DialogResult.OK == saveFileDialog.ShowDialog())
			{
				FileStream File = new FileStream(saveFileDialog.FileName, FileMode.Create, FileAccess.Write, FileShare.None);
				File.WriteByte(0);
				for(int i=0; i<256; i++)
				{
					File.WriteByte(arUserRedLevels[i]);
					File.WriteByte(arUserGreenLevels[i]);
					File.WriteByte(arUserBlueLevels[i]);
				}
				File.Close();
			}
		}

		private void btnNew_Click(object sender, System.EventArgs e)
		{
			GradientDlg dlg = new GradientDlg();
			dlg.ShowDialog();
			// Reloads the list so that a palette created in GradientDlg appears; the selection
			// resets to Rainbow or to the first file.
			LoadPalettes();
		}

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			// Computes the final tables before the dialog closes with OK, so RedLevels,
			// GreenLevels and BlueLevels hold the result.
			PrepareColorLevels();
		}
		#endregion Private methods
	}
}
