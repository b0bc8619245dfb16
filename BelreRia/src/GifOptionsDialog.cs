/*
 * Dialog that lets the user choose a GIF palette reduction method, a palette size and a
 * transparent-background flag, kept in three fields. Callers set the dp properties before showing
 * it and read them after it closes. Each setter pushes the fields into the controls through
 * InitControls, and the click and selection handlers write user changes back into the same fields.
 * The method decides which extra controls are enabled: only optimized enables the palette combo,
 * and diffusion disables the transparency checkbox.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace BelreRia
{
	/// <summary>
	/// Summary description for GifOptionsDialog.
	/// </summary>
	public class GifOptionsDialog : System.Windows.Forms.Form
	{
		public enum ReductionMethod
		{
			difusion,
			optimized,
			widows 
		}
		/// <summary>
		/// Values double as the palette combo's SelectedIndex and are cast back from it, so _8bit =
		/// 2 selects the third item, "256 colors".
		/// </summary>
		public enum ColorsNum
		{
			_24bit = 4,
			_16bit = 3,
			_8bit = 2,
			_4bit = 1,
			_2bit = 0
		}

		private ColorsNum m_palette = ColorsNum._8bit;
		private ReductionMethod m_method = ReductionMethod.difusion;
		private bool m_bTransperant = false;
		public ReductionMethod dpReductionMethod
		{
			get {return m_method; }
			set {  m_method = value; InitControls(); }
		}
		public bool dpTranspearntBack
		{
			get {return m_bTransperant; }
			set {  m_bTransperant = value; InitControls(); }
		}
		public ColorsNum dpPalette
		{
			get {return m_palette; }
			set {  m_palette = value; InitControls(); }
		}
		/// <summary>
		/// Rebuilds control state from the three fields: it clears every radio, then checks the one
		/// matching m_method, and applies the same enable rules as the radio click handlers.
		/// Setting SelectedIndex raises SelectedIndexChanged, which writes the same value back into
		/// m_palette.
		/// </summary>
		private void InitControls()
		{
			m_radioDifuion.Checked = false;
			m_radioWindows.Checked = false;
			m_radioOptimized.Checked = false;
			if (m_method == ReductionMethod.difusion)
			{
				m_radioDifuion.Checked = true;
			}
			if (m_method == ReductionMethod.optimized)
			{
				m_radioOptimized.Checked = true;
			}
			if (m_method == ReductionMethod.widows)
			{
				m_radioWindows.Checked = true;
			}
			m_checkTransperant.Enabled = m_method != ReductionMethod.difusion;
			m_comboPalette.Enabled = m_method == ReductionMethod.optimized;
			m_checkTransperant.Checked = m_bTransperant;
			m_comboPalette.SelectedIndex = (int)m_palette;
		
		}
		private System.Windows.Forms.Button button1;
		private System.Windows.Forms.Button button2;
		private System.Windows.Forms.RadioButton m_radioDifuion;
		private System.Windows.Forms.RadioButton m_radioOptimized;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.RadioButton m_radioWindows;
		private System.Windows.Forms.CheckBox m_checkTransperant;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ComboBox m_comboPalette;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public GifOptionsDialog()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

            // Must run after InitializeComponent because it touches controls created there; it
            // replaces the designer defaults with the field values.
            InitControls();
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(GifOptionsDialog));
			this.button1 = new System.Windows.Forms.Button();
			this.button2 = new System.Windows.Forms.Button();
			this.m_radioDifuion = new System.Windows.Forms.RadioButton();
			this.m_radioOptimized = new System.Windows.Forms.RadioButton();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.m_radioWindows = new System.Windows.Forms.RadioButton();
			this.m_checkTransperant = new System.Windows.Forms.CheckBox();
			this.label1 = new System.Windows.Forms.Label();
			this.m_comboPalette = new System.Windows.Forms.ComboBox();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// button1
			// 
			this.button1.Location = new System.Drawing.Point(116, 212);
			this.button1.Name = "button1";
			this.button1.Size = new System.Drawing.Size(68, 22);
			this.button1.TabIndex = 0;
			this.button1.Text = "OK";
			this.button1.Click += new System.EventHandler(this.button1_Click);
			// 
			// button2
			// 
			this.button2.Location = new System.Drawing.Point(188, 212);
			this.button2.Name = "button2";
			this.button2.Size = new System.Drawing.Size(68, 22);
			this.button2.TabIndex = 1;
			this.button2.Text = "Cacel";
			this.button2.Click += new System.EventHandler(this.button2_Click);
			// 
			// m_radioDifuion
			// 
			this.m_radioDifuion.Checked = true;
			this.m_radioDifuion.Location = new System.Drawing.Point(15, 22);
			this.m_radioDifuion.Name = "m_radioDifuion";
			this.m_radioDifuion.Size = new System.Drawing.Size(255, 23);
			this.m_radioDifuion.TabIndex = 2;
			this.m_radioDifuion.TabStop = true;
			this.m_radioDifuion.Text = "Normal Difusion";
			this.m_radioDifuion.Click += new System.EventHandler(this.m_radioDifuion_Click);
			// 
			// m_radioOptimized
			// 
			this.m_radioOptimized.Location = new System.Drawing.Point(15, 50);
			this.m_radioOptimized.Name = "m_radioOptimized";
			this.m_radioOptimized.Size = new System.Drawing.Size(255, 22);
			this.m_radioOptimized.TabIndex = 3;
			this.m_radioOptimized.Text = "Minimal diference optimized";
			this.m_radioOptimized.Click += new System.EventHandler(this.m_radioOptimized_Click);
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.m_radioWindows);
			this.groupBox1.Controls.Add(this.m_radioDifuion);
			this.groupBox1.Controls.Add(this.m_radioOptimized);
			this.groupBox1.Location = new System.Drawing.Point(7, 8);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(351, 112);
			this.groupBox1.TabIndex = 4;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Palette reduction method";
			// 
			// m_radioWindows
			// 
			this.m_radioWindows.Location = new System.Drawing.Point(15, 76);
			this.m_radioWindows.Name = "m_radioWindows";
			this.m_radioWindows.Size = new System.Drawing.Size(255, 23);
			this.m_radioWindows.TabIndex = 4;
			this.m_radioWindows.Text = "Windows fixed palette";
			this.m_radioWindows.Click += new System.EventHandler(this.m_radioWindows_Click);
			// 
			// m_checkTransperant
			// 
			this.m_checkTransperant.Enabled = false;
			this.m_checkTransperant.Location = new System.Drawing.Point(162, 158);
			this.m_checkTransperant.Name = "m_checkTransperant";
			this.m_checkTransperant.Size = new System.Drawing.Size(190, 23);
			this.m_checkTransperant.TabIndex = 5;
			this.m_checkTransperant.Text = "Back color transparent ";
			this.m_checkTransperant.Click += new System.EventHandler(this.m_checkTransperant_Click);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(14, 136);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(62, 16);
			this.label1.TabIndex = 7;
			this.label1.Text = "Palette";
			// 
			// m_comboPalette
			// 
			this.m_comboPalette.Enabled = false;
			this.m_comboPalette.Items.AddRange(new object[] {
																"2 colors",
																"16 colors",
																"256 colors"});
			this.m_comboPalette.Location = new System.Drawing.Point(12, 156);
			this.m_comboPalette.Name = "m_comboPalette";
			this.m_comboPalette.Size = new System.Drawing.Size(126, 21);
			this.m_comboPalette.TabIndex = 6;
			this.m_comboPalette.Text = "256 colors";
			this.m_comboPalette.SelectedIndexChanged += new System.EventHandler(this.m_comboPalette_SelectedIndexChanged);
			// 
			// GifOptionsDialog
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(365, 241);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.m_comboPalette);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.button2);
			this.Controls.Add(this.button1);
			this.Controls.Add(this.m_checkTransperant);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "GifOptionsDialog";
			this.Text = "GifOptionsDialog";
			this.groupBox1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// DialogResult is set before closing so a caller using ShowDialog can tell OK from Cancel.
		/// </summary>
		private void button1_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.OK;
			this.Close();		
		}

		private void button2_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
			this.Close();
		}

		/// <summary>
		/// Each radio handler repeats the enable rules of InitControls: diffusion disables both
		/// extra controls, optimized enables both, and the Windows fixed palette enables only the
		/// transparency checkbox.
		/// </summary>
		private void m_radioDifuion_Click(object sender, System.EventArgs e)
		{
			m_method = ReductionMethod.difusion;
			m_checkTransperant.Enabled = false;
			m_comboPalette.Enabled = false;
		}

		private void m_radioOptimized_Click(object sender, System.EventArgs e)
		{
			m_method = ReductionMethod.optimized;
			m_checkTransperant.Enabled = true;
			m_comboPalette.Enabled = true;
		
		}

		private void m_radioWindows_Click(object sender, System.EventArgs e)
		{
			m_method = ReductionMethod.widows;
			m_checkTransperant.Enabled = true;
			m_comboPalette.Enabled = false;
		}

		/// <summary>
		/// The checkbox has already toggled Checked when Click fires, so the field receives the new
		/// state.
		/// </summary>
		private void m_checkTransperant_Click(object sender, System.EventArgs e)
		{
			m_bTransperant = m_checkTransperant.Checked;
		}

		private void m_comboPalette_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			m_palette = (ColorsNum)m_comboPalette.SelectedIndex;
		}
	}
}
