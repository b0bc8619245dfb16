using System;
using System.Drawing;
using System.Windows.Forms;
using PrilaRen;

namespace Example
{
	/// <summary>
	/// Shows the PrilaRen controls that BelreRia does not host, each on data made here: an Animator
	/// playing a turning spoke, a WaveFormViewer with two sine waves, and a ColorSelector whose
	/// picked colour fills a ColorField and is given in ColorField's HSL scale.
	/// </summary>
	public class Program : Form
	{
		private Animator animator = new Animator();
		private WaveFormViewer waveFormViewer = new WaveFormViewer();
		private ColorSelector colorSelector = new ColorSelector();
		private ColorField colorField = new ColorField();
		private Label labelColor = new Label();

		public Program()
		{
			this.Text = "PrilaRen controls";
			this.ClientSize = new Size(680, 420);

			// 12 frames of a spoke turning by 30 degrees.
			ImageList ilFrames = new ImageList();
			ilFrames.ImageSize = new Size(64, 64);
			for (int i = 0; i < 12; i++)
			{
				Bitmap bmpFrame = new Bitmap(64, 64);
				using (Graphics g = Graphics.FromImage(bmpFrame))
				{
					g.Clear(Color.White);
					g.DrawEllipse(Pens.Gray, 2, 2, 59, 59);
					g.DrawLine(new Pen(Color.DarkBlue, 4), 32, 32, 32 + (int)(28 * Math.Cos(i * Math.PI / 6)), 32 + (int)(28 * Math.Sin(i * Math.PI / 6)));
				}
				ilFrames.Images.Add(bmpFrame);
			}
			animator.Location = new Point(8, 8);
			animator.Images = ilFrames;
			animator.ImageSize = ilFrames.ImageSize;
			animator.FrameRate = 12;

			// Two channels of 1000 samples (500 pixels at the viewer's zoom): a sine and a smaller, faster one.
			short[][] arWaves = new short[2][];
			for (int c = 0; c < 2; c++)
			{
				arWaves[c] = new short[1000];
				for (int i = 0; i < 1000; i++)
					arWaves[c][i] = (short)(20000 / (c + 1) * Math.Sin(i * (c + 1) * Math.PI / 100));
			}
			waveFormViewer.Location = new Point(8, 250);
			waveFormViewer.Size = new Size(664, 160);
			waveFormViewer.ChannelsCount = 2;
			waveFormViewer.WaveData = arWaves;

			colorSelector.Location = new Point(360, 8);
			colorSelector.m_OverHandle += new ColorSelector.eventOverColorChanged(this.ShowColor);
			colorField.Location = new Point(360, 124);
			labelColor.Location = new Point(360, 200);
			labelColor.Size = new Size(300, 20);

			this.Controls.AddRange(new Control[] { animator, waveFormViewer, colorSelector, colorField, labelColor });
			this.Load += new EventHandler(this.Program_Load);
		}

		private void Program_Load(object sender, EventArgs e)
		{
			waveFormViewer.InitViewer();
			animator.StartAnimation();
			ShowColor(Color.FromArgb(255, 127, 0));
		}

		private void ShowColor(Color color)
		{
			float h = 0, s = 0, l = 0;
			ColorField.RGBToHSL(color.R, color.G, color.B, ref h, ref s, ref l);
			colorField.SelectedColor = color;
			labelColor.Text = string.Format("RGB {0},{1},{2}  HSL {3:0},{4:0},{5:0}", color.R, color.G, color.B, h, s, l);
		}

		[STAThread]
		static void Main()
		{
			Application.Run(new Program());
		}
	}
}
