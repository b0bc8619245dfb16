using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace BelreRia
{
	/// <summary>
	/// The mouse and the tool palette's instruments on the picture: selections and their marching
	/// ants, zoom, lens, crop, fill, colour replace, dropper, brush, text and date. All points kept
	/// are image points: client point minus AutoScrollPosition, divided by ZoomFactor.
	/// </summary>
	public partial class ChildForm
	{
		#region Instrument members
		bool bRectSelectionMode = false;
		bool bFreeSelectionMode = false;
		/// <summary>
		/// The instrument the left button went down with; Instruments.Pointer while no button is down.
		/// </summary>
		Instruments nDownInstrument = Instruments.Pointer;
		Point ptBrushLast;
		/// <summary>
		/// Client point under the lens, shown while the left button is down with the Lens.
		/// </summary>
		Point ptLens;
		bool bLens = false;
		const int nLensSize = 120;
		const int nBrushSize = 5;
		/// <summary>
		/// Per-channel tolerance of Fill and Color Replace.
		/// </summary>
		const int nColorThreshold = 20;
		#endregion

		#region Properties
		public bool RectSelectionMode
		{
			get { return bRectSelectionMode; }
			set { bRectSelectionMode = value; }
		}

		public bool FreeSelectionMode
		{
			get { return bFreeSelectionMode; }
			set { bFreeSelectionMode = value; }
		}
		#endregion

		#region Mouse
		Point ToImagePoint(int x, int y)
		{
			return new Point((int)((x - AutoScrollPosition.X) / ZoomFactor), (int)((y - AutoScrollPosition.Y) / ZoomFactor));
		}

		/// <summary>
		/// Keeps a selection corner on the picture; Width and Height are allowed, so the last
		/// column and row can be selected.
		/// </summary>
		Point ClampToImage(Point pt)
		{
			return new Point(Math.Max(0, Math.Min(Bitmap.Width, pt.X)), Math.Max(0, Math.Min(Bitmap.Height, pt.Y)));
		}

		private void ChildForm_MouseDown(object sender, MouseEventArgs e)
		{
			if (e.Button != MouseButtons.Left)
				return;

			Point pt = ToImagePoint(e.X, e.Y);
			bool bOnImage = pt.X >= 0 && pt.Y >= 0 && pt.X < Bitmap.Width && pt.Y < Bitmap.Height;
			// Fill and Color Replace change nothing outside the selection, so they push no undo there.
			bool bInSelection = bOnImage && (ImageSelection == null || ImageSelection.Contains(pt));
			ToolForm toolForm = ParentMainForm.toolForm;
			nDownInstrument = ParentMainForm.ActiveInstrument;

			switch (nDownInstrument)
			{
				case Instruments.RectangleSelection:
				case Instruments.FreeHandSelection:
					SelectionType type = nDownInstrument == Instruments.RectangleSelection ? SelectionType.Rect : SelectionType.Free;
					// The palette sets the selection of the child that was active when its button
					// was pushed; a child activated later gets its own here.
					if (ImageSelection == null || ImageSelection.SelType != type)
					{
						if (ImageSelection != null)
							ImageSelection.Dispose();
						ImageSelection = new Selection(this, type);
					}
					RectSelectionMode = type == SelectionType.Rect;
					FreeSelectionMode = type == SelectionType.Free;

					SelectionAnimateTimer.Stop();
					Refresh();
					pt = ClampToImage(pt);
					ImageSelection.NewSelection(pt, pt);
					ImageSelection.Draw();
					break;

				case Instruments.Zoom:
					ZoomStep(1);
					// The clicked point comes to the middle of the window.
					AutoScrollPosition = new Point((int)(pt.X * ZoomFactor) - ClientSize.Width / 2, (int)(pt.Y * ZoomFactor) - ClientSize.Height / 2);
					break;

				case Instruments.Lens:
					bLens = true;
					ptLens = new Point(e.X, e.Y);
					Invalidate();
					break;

				case Instruments.Fill:
					if (!bInSelection)
						break;
					AddUndo("Fill");
					ImageProc.Fill(Bitmap, toolForm.UserForeColor, pt, nColorThreshold, ImageSelection);
					UpdateImage();
					break;

				case Instruments.ColorReplacer:
					if (!bInSelection)
						break;
					AddUndo("Color Replace");
					ImageProc.ReplaceColor(Bitmap, pt, toolForm.UserForeColor, nColorThreshold, ImageSelection);
					UpdateImage();
					break;

				case Instruments.Dropper:
					if (bOnImage)
						toolForm.UserForeColor = Bitmap.GetPixel(pt.X, pt.Y);
					break;

				case Instruments.Brush:
					AddUndo("Brush");
					ptBrushLast = pt;
					PaintBrush(pt);
					break;

				case Instruments.Text:
					if (bOnImage)
						InsertText(pt);
					break;

				case Instruments.Calendar:
					if (bOnImage)
						InsertDate(pt);
					break;
			}

			// Text and Date ran a dialog: the button is up by now.
			if (nDownInstrument == Instruments.Text || nDownInstrument == Instruments.Calendar)
				nDownInstrument = Instruments.Pointer;
		}

		private void ChildForm_MouseMove(object sender, MouseEventArgs e)
		{
			Point pt = ToImagePoint(e.X, e.Y);

			if (pt.X >= 0 && pt.Y >= 0 && pt.X < Bitmap.Width && pt.Y < Bitmap.Height)
				mouseVisualizer(DPStatusBar.UPDATE_MOUSE_POSITION, "X: " + pt.X + " Y: " + pt.Y);
			else
				mouseVisualizer(DPStatusBar.UPDATE_MOUSE_POSITION, "");

			switch (nDownInstrument)
			{
				case Instruments.RectangleSelection:
				case Instruments.FreeHandSelection:
					// EndPoint keeps the rectangle on screen as the old one, so Erase after it
					// removes that rectangle.
					ImageSelection.EndPoint = ClampToImage(pt);
					ImageSelection.Erase();
					ImageSelection.Draw();
					break;

				case Instruments.Lens:
					ptLens = new Point(e.X, e.Y);
					Invalidate();
					break;

				case Instruments.Brush:
					PaintBrush(pt);
					break;
			}
		}

		private void ChildForm_MouseUp(object sender, MouseEventArgs e)
		{
			Point pt = ToImagePoint(e.X, e.Y);

			switch (nDownInstrument)
			{
				case Instruments.RectangleSelection:
				case Instruments.FreeHandSelection:
					// Erase takes the last rubber band off the screen. A free-hand loop is closed
					// from its first point, so a click with no move still needs one segment.
					if (ImageSelection.SelType == SelectionType.Rectangle || ImageSelection.FreeSelection.PointCount == 0)
					{
						ImageSelection.EndPoint = ClampToImage(pt);
						ImageSelection.Erase();
					}
					ImageSelection.SelectionReady = true;
					Refresh();
					if (ImageSelection.HasSelection)
						SelectionAnimateTimer.Start();
					break;

				case Instruments.Lens:
					bLens = false;
					Invalidate();
					break;

				case Instruments.Brush:
					UpdateImage();
					break;
			}

			nDownInstrument = Instruments.Pointer;
		}

		/// <summary>
		/// A stroke of the palette's fore colour from the last brush point, inside the selection if
		/// there is one.
		/// </summary>
		void PaintBrush(Point pt)
		{
			using (Graphics g = Graphics.FromImage(Bitmap))
			using (Pen pen = new Pen(ParentMainForm.toolForm.UserForeColor, nBrushSize))
			{
				if (ImageSelection != null && ImageSelection.HasSelection)
				{
					if (ImageSelection.SelType == SelectionType.Free)
						g.SetClip(ImageSelection.FreeSelection);
					else
						g.SetClip(ImageSelection.SelectionRect);
				}
				pen.StartCap = LineCap.Round;
				pen.EndCap = LineCap.Round;
				g.SmoothingMode = SmoothingMode.AntiAlias;
				if (pt == ptBrushLast)
					g.FillEllipse(pen.Brush, pt.X - nBrushSize / 2f, pt.Y - nBrushSize / 2f, nBrushSize, nBrushSize);
				else
					g.DrawLine(pen, ptBrushLast, pt);
			}
			ptBrushLast = pt;
			Invalidate();
		}
		#endregion

		#region Paint and timer
		/// <summary>
		/// Called by the Paint handler after the picture: the selection's outline and the lens.
		/// </summary>
		internal void PaintInstruments(Graphics g)
		{
			if (ImageSelection != null && ImageSelection.SelectionReady && ImageSelection.HasSelection)
				ImageSelection.Animate();

			if (bLens)
			{
				// The lens shows the picture under it LensFactor times bigger than the window does.
				float fScale = ZoomFactor * ParentMainForm.LensFactor;
				Point pt = ToImagePoint(ptLens.X, ptLens.Y);
				RectangleF rcSource = new RectangleF(pt.X - nLensSize / fScale / 2, pt.Y - nLensSize / fScale / 2, nLensSize / fScale, nLensSize / fScale);
				Rectangle rcLens = new Rectangle(ptLens.X - nLensSize / 2, ptLens.Y - nLensSize / 2, nLensSize, nLensSize);
				g.InterpolationMode = InterpolationMode.NearestNeighbor;
				g.PixelOffsetMode = PixelOffsetMode.Half;
				g.FillRectangle(SystemBrushes.AppWorkspace, rcLens);
				g.DrawImage(Bitmap, rcLens, rcSource, GraphicsUnit.Pixel);
				g.DrawRectangle(Pens.Black, rcLens);
			}
		}

		private void SelectionAnimateTimer_Tick(object sender, EventArgs e)
		{
			if (ImageSelection != null && ImageSelection.SelectionReady && ImageSelection.HasSelection)
				ImageSelection.Animate();
		}
		#endregion

		#region Zoom and crop
		/// <summary>
		/// One step along the View menu's factors, 1:10 ... 1:2, 1:1, 2:1 ... 10:1.
		/// </summary>
		void ZoomStep(int nStep)
		{
			int nLevel = ZoomFactor >= 1 ? (int)Math.Round(ZoomFactor) - 1 : 1 - (int)Math.Round(1 / ZoomFactor);
			nLevel = Math.Max(-9, Math.Min(9, nLevel + nStep));
			ZoomFactor = nLevel >= 0 ? nLevel + 1 : 1f / (1 - nLevel);
		}

		public void ZoomOut()
		{
			ZoomStep(-1);
		}

		/// <summary>
		/// Keeps only the selected part of the picture (its bounds; outside a free-hand outline
		/// the new picture is black). Also called (null, null) by the palette's Crop button.
		/// </summary>
		internal void menuItemCrop_Click(object sender, EventArgs e)
		{
			Bitmap bmpNew = ImageProc.CropTheSelection(Bitmap, ImageSelection);
			if (bmpNew == null)
				return;

			AddUndo("Crop");
			SelectionAnimateTimer.Stop();
			Bitmap = bmpNew;
			// The outline belonged to the old picture; the selection tool stays ready for a new one.
			ImageSelection.NewSelection(Point.Empty, Point.Empty);
			UpdateImage();
		}
		#endregion

		#region Text and date
		void InsertText(Point pt)
		{
			TextForm frm = new TextForm();
			frm.Bitmap = Bitmap;
			frm.FileName = FullName;
			frm.DatePoint = pt;
			frm.m_Processor = new TextForm.ImageProcessor(PreviewText);
			if (frm.ShowDialog(this) == DialogResult.OK)
			{
				AddUndo("Text");
				DrawText(Bitmap, frm.Date, frm.DateFont, frm.DatePoint, frm.FontColor);
				UpdateImage();
			}
			else
				Invalidate();
			frm.Dispose();
		}

		void InsertDate(Point pt)
		{
			FormDate frm = new FormDate();
			frm.Bitmap = Bitmap;
			frm.FileName = FullName;
			frm.DatePoint = pt;
			frm.m_Processor = new FormDate.ImageProcessor(PreviewText);
			if (frm.ShowDialog(this) == DialogResult.OK)
			{
				AddUndo("Date");
				DrawText(Bitmap, frm.Date, frm.DateFont, frm.DatePoint, frm.FontColor);
				UpdateImage();
			}
			else
				Invalidate();
			frm.Dispose();
		}

		static void DrawText(Bitmap bmp, string strText, Font font, Point pt, Color color)
		{
			using (Graphics g = Graphics.FromImage(bmp))
			using (SolidBrush brush = new SolidBrush(color))
			{
				g.DrawString(strText, font, brush, pt);
			}
		}

		/// <summary>
		/// The dialogs' m_Processor: writes the text on their copy of the picture and shows that
		/// copy in this window until the next repaint.
		/// </summary>
		void PreviewText(Bitmap bmpPreview, string strText, Font font, Point pt, Color color)
		{
			DrawText(bmpPreview, strText, font, pt, color);
			using (Graphics g = CreateGraphics())
			{
				g.DrawImage(bmpPreview, AutoScrollPosition.X, AutoScrollPosition.Y, bmpPreview.Width * ZoomFactor, bmpPreview.Height * ZoomFactor);
			}
		}
		#endregion
	}
}
