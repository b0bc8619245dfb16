using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using PrilaRen;
using Xunit;

namespace Tests
{
	/// <summary>
	/// Each PrilaRen control driven through its own mouse, key, paint or resize handling, checking
	/// the level, range, point or colour it computes.
	/// </summary>
	public class PrilaRenTests
	{
		#region Helpers

		const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

		/// <summary>
		/// Raises a control's MouseDown/MouseMove/MouseUp as the window would ("Down", x, y).
		/// </summary>
		static void Mouse(Control ctl, string strWhat, int x, int y, MouseButtons button = MouseButtons.Left)
		{
			typeof(Control).GetMethod("OnMouse" + strWhat, Any).Invoke(ctl, new object[] { new MouseEventArgs(button, 1, x, y, 0) });
		}

		/// <summary>
		/// Paints the control into a bitmap of its size.
		/// </summary>
		static Bitmap Paint(Control ctl)
		{
			Bitmap bmp = new Bitmap(ctl.Width, ctl.Height);
			using (Graphics g = Graphics.FromImage(bmp))
				typeof(Control).GetMethod("OnPaint", Any).Invoke(ctl, new object[] { new PaintEventArgs(g, ctl.ClientRectangle) });
			return bmp;
		}

		static object Call(object obj, string strMethod, params object[] args)
		{
			return obj.GetType().GetMethod(strMethod, Any).Invoke(obj, args);
		}

		static object Field(object obj, string strField)
		{
			return obj.GetType().GetField(strField, Any).GetValue(obj);
		}

		static void AssertColor(Color expected, Color actual, int nTolerance = 2)
		{
			Assert.True(Math.Abs(expected.R - actual.R) <= nTolerance && Math.Abs(expected.G - actual.G) <= nTolerance
				&& Math.Abs(expected.B - actual.B) <= nTolerance, "expected " + expected + ", got " + actual);
		}

		#endregion

		[Fact]
		public void ColorRangeBar_DraggingTheLeftMarkSetsTheMinimum()
		{
			ColorRangeBar bar = new ColorRangeBar();
			bar.Size = new Size(271, 24);
			int nChanged = 0;
			bar.RangeChanged += delegate { nChanged++; };
			// Level 0 lies at x 8, one pixel a level.
			Mouse(bar, "Down", 8, 18);
			Mouse(bar, "Move", 108, 18);
			Assert.True(bar.ChangingMode);
			Mouse(bar, "Move", 300, 18);
			Mouse(bar, "Up", 300, 18);
			Assert.False(bar.ChangingMode);
			// The left mark stops at the right one.
			Assert.Equal(255, bar.RangeMinimum);
			Assert.Equal(1, nChanged);
		}

		[Fact]
		public void HSLRangeBar_ShowsHuesAlongItsBar()
		{
			HSLRangeBar bar = new HSLRangeBar();
			bar.Size = new Size(255, 25);
			Bitmap bmp = Paint(bar);
			// The bar runs from x 8 over 239 pixels; hue 80 of 240 is green, hue 160 blue.
			AssertColor(Color.Red, bmp.GetPixel(9, 6), 20);
			AssertColor(Color.Lime, bmp.GetPixel(8 + 80 * 239 / 255, 6), 20);
			AssertColor(Color.Blue, bmp.GetPixel(8 + 160 * 239 / 255, 6), 20);
		}

		[Fact]
		public void MenuImage_DrawsTheItemsImageTextAndShortcut()
		{
			ImageList images = new ImageList();
			foreach (Color color in new Color[] { Color.Blue, Color.Red })
			{
				Bitmap bmpImage = new Bitmap(16, 16);
				Graphics.FromImage(bmpImage).Clear(color);
				images.Images.Add(bmpImage);
			}
			MenuImage menuImage = new MenuImage(new System.ComponentModel.Container());
			menuImage.BarColor = Color.Silver;
			MenuItem item = new MenuItem("Open", (EventHandler)null, Shortcut.CtrlO);
			menuImage.SetMenuImage(item, "1");
			menuImage.ImageList = images;
			Assert.True(item.OwnerDraw);

			Bitmap bmp = new Bitmap(200, 22);
			Graphics g = Graphics.FromImage(bmp);
			MeasureItemEventArgs measure = new MeasureItemEventArgs(g, 0);
			Call(item, "OnMeasureItem", measure);
			Assert.True(measure.ItemWidth > 24 + g.MeasureString("Open     Ctrl+O", SystemInformation.MenuFont).Width);
			Call(item, "OnDrawItem", new DrawItemEventArgs(g, SystemInformation.MenuFont, new Rectangle(0, 0, 200, 22), 0, DrawItemState.None));
			AssertColor(Color.Red, bmp.GetPixel(12, 11), 0);
			AssertColor(Color.Silver, bmp.GetPixel(1, 1), 0);
			// Dark text pixels in the text part and in the shortcut part.
			Func<int, int, bool> hasText = (x0, x1) => { for (int x = x0; x < x1; x++) for (int y = 0; y < 22; y++) if (bmp.GetPixel(x, y).GetBrightness() < 0.3) return true; return false; };
			Assert.True(hasText(30, 60));
			Assert.True(hasText(150, 192));

			// Mono asks a hidden item to draw as well, in a rectangle of no height: it draws nothing.
			item.Visible = false;
			g.Clear(Color.White);
			Call(item, "OnDrawItem", new DrawItemEventArgs(g, SystemInformation.MenuFont, new Rectangle(0, 11, 200, 0), 0, DrawItemState.None));
			AssertColor(Color.White, bmp.GetPixel(12, 11), 0);
			Assert.False(hasText(0, 200));
		}

		[Fact]
		public void ColorBox_ClickOnTheArrowSwapsTheColors()
		{
			ColorBox box = new ColorBox();
			box.Size = new Size(49, 46);
			box.foreColor = Color.Blue;
			box.backColor = Color.Red;
			Bitmap bmp = Paint(box);
			AssertColor(Color.Blue, bmp.GetPixel(5, 5), 0);
			AssertColor(Color.Red, bmp.GetPixel(44, 41), 0);
			// The arrow sits in the free top-right corner.
			Mouse(box, "Up", 38, 8);
			Assert.Equal(Color.Red.ToArgb(), box.foreColor.ToArgb());
			Assert.Equal(Color.Blue.ToArgb(), box.backColor.ToArgb());
		}

		[Fact]
		public void ColorField_ConvertsRgbToHslAndBackAndShowsTheColour()
		{
			float h = 0, s = 0, l = 0, r = 0, g = 0, b = 0;
			ColorField.RGBToHSL(0, 0, 255, ref h, ref s, ref l);
			Assert.Equal(160, h, 0);
			Assert.Equal(240, s, 0);
			Assert.Equal(120, l, 0);
			ColorField.HSLToRGB(h, s, l, ref r, ref g, ref b);
			ColorField field = new ColorField();
			field.SelectedColor = Color.FromArgb((int)r, (int)g, (int)b);
			AssertColor(Color.Blue, Paint(field).GetPixel(75, 36), 1);
		}

		[Fact]
		public void ColorSelector_ClickPicksTheCellUnderTheMouse()
		{
			ColorSelector selector = new ColorSelector();
			Color picked = Color.Empty;
			selector.m_ForeHandle += delegate(Color color) { picked = color; };
			Bitmap bmp = Paint(selector);
			// Cell (7, 0) of 8x8 cells holds the first base colour, red; the last cell of the row is white.
			Mouse(selector, "Move", 7 * 8 + 3, 3);
			Mouse(selector, "Up", 7 * 8 + 3, 3);
			AssertColor(Color.Red, picked, 0);
			AssertColor(bmp.GetPixel(7 * 8 + 3, 3), selector.m_foreColor, 0);
			Mouse(selector, "Move", 17 * 8 + 3, 3);
			Mouse(selector, "Up", 17 * 8 + 3, 3, MouseButtons.Right);
			AssertColor(Color.White, selector.m_backColor, 0);
		}

		[Fact]
		public void HistogramCtl_DragSelectsLevelsAndCountsTheirPixels()
		{
			HistogramCtl histogram = new HistogramCtl();
			int[] arHistogram = new int[256];
			for (int i = 0; i < 256; i++)
				arHistogram[i] = i;
			histogram.Histogram = arHistogram;
			histogram.EnableSelection = true;
			// x 11 is level 10 behind the 1-pixel border.
			Mouse(histogram, "Down", 11, 20);
			Mouse(histogram, "Move", 21, 20);
			Assert.Equal("10 - 20", histogram.Level);
			Assert.Equal(165, histogram.Count);
		}

		[Fact]
		public void HistogramCurveCtl_NewPointBendsTheResultLevels()
		{
			HistogramCurveCtl curve = new HistogramCurveCtl();
			Assert.Equal(128, curve.ResultLevels[128]);
			// The plot starts at (15, 1); level 128 raised to 200 is (143, 56).
			Mouse(curve, "Move", 143, 56);
			Mouse(curve, "Down", 143, 56);
			Mouse(curve, "Up", 143, 56);
			Assert.Equal(new Point(128, 200), curve.SelectedPoint);
			// Setting the point its getter gave leaves it in place.
			curve.SelectedPoint = curve.SelectedPoint;
			Assert.Equal(new Point(128, 200), curve.SelectedPoint);
			Assert.InRange(curve.ResultLevels[128], 199, 201);
			// Delete removes the point again.
			Call(curve, "OnKeyDown", new KeyEventArgs(Keys.Delete));
			Assert.False(curve.ExistSelectedPoint);
			Assert.Equal(128, curve.ResultLevels[128]);
		}

		[Fact]
		public void HistogramCurveCtl_PointsStayInOrderBetweenTheEnds()
		{
			HistogramCurveCtl curve = new HistogramCurveCtl();
			string strPoints = curve.CurvePoints;
			// A press away from where the mouse last found room adds no point on the start
			// point's level, nor left of the plot.
			Mouse(curve, "Move", 143, 56);
			Mouse(curve, "Down", 15, 56);
			Mouse(curve, "Down", 10, 56);
			Assert.Equal(strPoints, curve.CurvePoints);
			// A click just below the start point keeps it on level 0.
			Mouse(curve, "Move", 15, 258);
			Mouse(curve, "Down", 15, 258);
			Mouse(curve, "Up", 15, 258);
			Assert.Equal(0, curve.ResultLevels[0]);
			// A point dragged between neighbours closer than 32 stays between them.
			curve.CurvePoints = "{X=15,Y=256} {X=20,Y=101} {X=30,Y=150} {X=270,Y=1} {X=278,Y=9}";
			Mouse(curve, "Move", 20, 101);
			Mouse(curve, "Down", 20, 101);
			Mouse(curve, "Move", 100, 101);
			Mouse(curve, "Move", 110, 101);
			Mouse(curve, "Up", 110, 101);
			Assert.Equal(new Point(8, 155), curve.SelectedPoint);
			Assert.StartsWith("{X=15,Y=256} {X=23,Y=101} {X=30,Y=150} ", curve.CurvePoints);
		}

		[Fact]
		public void CurveEditors_ShowTheGradientBarAgain()
		{
			HistogramCurveCtl curve = new HistogramCurveCtl();
			curve.ShowGradientBar = false;
			curve.ShowGradientBar = true;
			// The bottom bar runs from black on the left.
			AssertColor(Color.Black, Paint(curve).GetPixel(20, curve.Height - 7), 8);
			PseudoColorCtl pseudo = new PseudoColorCtl();
			pseudo.ShowGradientBar = false;
			pseudo.ShowGradientBar = true;
			AssertColor(Color.Black, Paint(pseudo).GetPixel(20, pseudo.Height - 7), 8);
		}

		[Fact]
		public void PseudoColorCtl_DraggingTheEndPointLowersTheTopLevel()
		{
			PseudoColorCtl pseudo = new PseudoColorCtl();
			pseudo.CurvePoints = "{X=15,Y=256} {X=270,Y=1} {X=278,Y=9} ";
			int nChanged = 0;
			pseudo.LevelPointChanged += delegate { nChanged++; };
			Mouse(pseudo, "Move", 270, 1);
			Mouse(pseudo, "Down", 270, 1);
			Mouse(pseudo, "Move", 250, 129);
			Mouse(pseudo, "Up", 250, 129);
			// The end point keeps its level and moves down only.
			Assert.Equal(new Point(255, 127), pseudo.SelectedPoint);
			Assert.Equal(1, nChanged);
			Assert.Equal(127, pseudo.ResultLevels[255]);
		}

		[Fact]
		public void PseudoColorCtl_ClickOnTheLastLevelAddsNoPoint()
		{
			// As built, the curve holds level 0 and the hidden last entry, which takes level 255.
			PseudoColorCtl pseudo = new PseudoColorCtl();
			string strPoints = pseudo.CurvePoints;
			Mouse(pseudo, "Move", 270, 100);
			Mouse(pseudo, "Down", 270, 100);
			Mouse(pseudo, "Move", 260, 90);
			Mouse(pseudo, "Up", 260, 90);
			Assert.Equal(strPoints, pseudo.CurvePoints);
			Assert.False(pseudo.ExistSelectedPoint);
			// Nor does a press left of the plot after the mouse found room inside it.
			Mouse(pseudo, "Move", 143, 100);
			Mouse(pseudo, "Down", 10, 100);
			Assert.Equal(strPoints, pseudo.CurvePoints);
			// A click just below the start point keeps it on level 0.
			Mouse(pseudo, "Move", 15, 258);
			Mouse(pseudo, "Down", 15, 258);
			Mouse(pseudo, "Up", 15, 258);
			Assert.Equal(0, pseudo.ResultLevels[0]);
		}

		[Fact]
		public void ColorLevelsCtl_DraggingTheMiddleMarkerSetsTheMiddleLevel()
		{
			ColorLevelsCtl levels = new ColorLevelsCtl();
			levels.Size = new Size(267, 12);
			Paint(levels);
			// Levels run from x 6, one pixel a level; the middle marker of 128 sits at 134.
			Mouse(levels, "Down", 134, 5);
			Mouse(levels, "Move", 70, 5);
			Mouse(levels, "Up", 70, 5);
			Assert.Equal(64, levels.RangeMiddle);
			Assert.Equal(0, levels.RangeMinimum);
			Assert.Equal(255, levels.RangeMaximum);
		}

		[Fact]
		public void WaveFormViewer_ScalesEachSampleIntoItsBand()
		{
			WaveFormViewer viewer = new WaveFormViewer();
			viewer.ChannelsCount = 1;
			short[] arWave = new short[400];
			for (int i = 0; i < arWave.Length; i++)
				arWave[i] = (short)(1000 * Math.Sin(i * Math.PI / 100));
			viewer.WaveData = new short[][] { arWave };
			viewer.Size = new Size(660, 160);
			// One channel in a 160 high view: a band of 150 rows, every second sample a pixel.
			Point[] arPoints = ((Point[][])Field(viewer, "arNormalizedWaves"))[0];
			Assert.Equal(200, arPoints.Length);
			Assert.Equal(new Point(25, 0), arPoints[25]);
			Assert.Equal(new Point(75, 149), arPoints[75]);
			Assert.Equal(74, ((int[])Field(viewer, "arBaseLines"))[0]);
		}

		[Fact]
		public void Animator_StepsThroughItsFramesInTheChosenDirection()
		{
			Animator animator = new Animator();
			ImageList frames = new ImageList();
			foreach (Color color in new Color[] { Color.Red, Color.Lime, Color.Blue })
			{
				Bitmap bmpFrame = new Bitmap(16, 16);
				Graphics.FromImage(bmpFrame).Clear(color);
				frames.Images.Add(bmpFrame);
			}
			animator.Images = frames;
			PictureBox picture = (PictureBox)Field(animator, "pictureBox1");
			Call(animator, "btFrameForeward_Click", null, EventArgs.Empty);
			AssertColor(Color.Lime, ((Bitmap)picture.Image).GetPixel(8, 8), 0);
			// Direction: forward, backward, forward and back; in the last one the third tick turns back.
			Call(animator, "lblDirection_Click", null, EventArgs.Empty);
			Call(animator, "AnimateTimer_Tick", null, EventArgs.Empty);
			AssertColor(Color.Red, ((Bitmap)picture.Image).GetPixel(8, 8), 0);
			Call(animator, "lblDirection_Click", null, EventArgs.Empty);
			for (int i = 0; i < 3; i++)
				Call(animator, "AnimateTimer_Tick", null, EventArgs.Empty);
			AssertColor(Color.Lime, ((Bitmap)picture.Image).GetPixel(8, 8), 0);
		}

		[Fact]
		public void MutipleColorGradient_DoubleClickAddsAStop()
		{
			MutipleColorGradient gradient = new MutipleColorGradient();
			Paint(gradient);
			// The gradient runs down from y 10: black at the top (entry 255) to white (entry 0).
			Assert.InRange(gradient.dpColors[64].R, 185, 195);
			Assert.Equal(Color.White.ToArgb(), gradient.dpColors[0].ToArgb());
			// A new stop at level 128 takes the black of the stop above it.
			Mouse(gradient, "Move", 40, 10 + 128);
			Call(gradient, "OnDoubleClick", EventArgs.Empty);
			Assert.Equal(3, gradient.m_arrPosition.Length);
			Assert.Equal(128, gradient.m_arrPosition[1]);
			Assert.InRange(gradient.dpColors[128].R, 0, 3);
			Assert.InRange(gradient.dpColors[64].R, 120, 135);
		}

		[Fact]
		public void ImagePosition_DragsTheForeImageBesideTheBackImage()
		{
			ImagePosition position = new ImagePosition();
			position.Size = new Size(400, 200);
			position.BackImage = new Bitmap(200, 100);
			position.ForeImage = new Bitmap(100, 50);
			// Both start centred at 0.96 screen pixels a pixel: fore at (152, 76), back at (104, 52).
			Mouse(position, "Down", 160, 80);
			Mouse(position, "Move", 256, 80);
			Mouse(position, "Up", 256, 80);
			Assert.Equal(250, position.unatied_width);
			Assert.Equal(100, position.unatied_height);
			Assert.Equal(150, position.x_fore);
			Assert.Equal(25, position.y_fore);
			Assert.Equal(0, position.x_back);
		}

		[Fact]
		public void ImageViewer_DragShowsAnotherPartOfTheImage()
		{
			ImageViewer viewer = new ImageViewer();
			viewer.Size = new Size(100, 100);
			viewer.Bitmap = new Bitmap(400, 300);
			viewer.DragBitmap = viewer.Bitmap;
			viewer.SetZoomRatio(1, 1);
			Mouse(viewer, "Down", 50, 50);
			Mouse(viewer, "Move", 0, 20);
			Mouse(viewer, "Up", 0, 20);
			Assert.Equal(new Rectangle(50, 30, 100, 100), viewer.VisibleRectangle);
			// Dragging on stops at the image's edge.
			Mouse(viewer, "Down", 0, 0);
			Mouse(viewer, "Move", -500, -500);
			Assert.Equal(new Rectangle(300, 200, 100, 100), viewer.VisibleRectangle);
		}
	}
}
