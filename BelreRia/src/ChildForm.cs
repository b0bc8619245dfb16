using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;

namespace BelreRia
{
	/// <summary>
	/// The MDI image window: shows Bitmap at ZoomFactor, keeps the Undo and Redo lists, saves the
	/// picture and copies it to the clipboard. Mouse, instruments and the menus are in the other parts.
	/// </summary>
	public partial class ChildForm : System.Windows.Forms.Form, IImage
	{
		/// <summary>
		/// Reports to the status bar (DPStatusBar modes: 4 mouse position, 5 image information).
		/// </summary>
		public delegate void UpdateStastusBar(int nMode, string strInfo);

		#region Members
		public UpdateStastusBar mouseVisualizer;

		/// <summary>
		/// The JPEG quality Save uses (0 to 100).
		/// </summary>
		private const long nJpegQuality = 90;
		/// <summary>
		/// The formats Save As offers, in the order of its filter.
		/// </summary>
		private static readonly ImageFormat[] arrSaveFormats = { ImageFormat.Bmp, ImageFormat.Jpeg, ImageFormat.Gif, ImageFormat.Tiff, ImageFormat.Png };
		private const string strSaveFilter = "Bitmap (*.bmp)|*.bmp|JPEG (*.jpg;*.jpeg)|*.jpg;*.jpeg|GIF (*.gif)|*.gif|TIFF (*.tif;*.tiff)|*.tif;*.tiff|PNG (*.png)|*.png";

		private Bitmap bitmap;
		private float fZoomFactor = 1;
		private Selection selImage;
		private bool bModified;
		private string strFullName;
		private ImageFormat format;
		private SizeF szResolution;
		private PropertyItem[] metaItems;
		private bool bCanWrite;
		private Stream streamBitmap;
		/// <summary>
		/// ImageUndoItems, the last one on top. Each item owns its bitmap.
		/// </summary>
		private ArrayList undoList = new ArrayList();
		private ArrayList redoList = new ArrayList();

		private System.Windows.Forms.Timer selectionAnimateTimer;
		private System.ComponentModel.IContainer components;
		#endregion

		public ChildForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used: the undo items, the picture and the file stream.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null)
				{
					components.Dispose();
				}
				ClearUndoList(undoList);
				ClearUndoList(redoList);
				if (bitmap != null)
				{
					bitmap.Dispose();
					bitmap = null;
				}
				if (streamBitmap != null)
				{
					streamBitmap.Close();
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
			this.components = new System.ComponentModel.Container();
			this.selectionAnimateTimer = new System.Windows.Forms.Timer(this.components);
			// 
			// selectionAnimateTimer
			// 
			this.selectionAnimateTimer.Interval = 100;
			this.selectionAnimateTimer.Tick += new System.EventHandler(this.SelectionAnimateTimer_Tick);
			// 
			// ChildForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.AutoScroll = true;
			this.BackColor = System.Drawing.SystemColors.AppWorkspace;
			this.ClientSize = new System.Drawing.Size(292, 266);
			this.Name = "ChildForm";
			this.Text = "ChildForm";
			this.SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer | ControlStyles.UserPaint, true);
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.ChildForm_Paint);
			this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ChildForm_MouseDown);
			this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.ChildForm_MouseMove);
			this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ChildForm_MouseUp);
			this.Activated += new System.EventHandler(this.ChildForm_Activated);
			this.Closed += new System.EventHandler(this.ChildForm_Closed);
		}
		#endregion

		#region Properties
		/// <summary>
		/// The picture. Setting it does not dispose the old one.
		/// </summary>
		public Bitmap Bitmap
		{
			get { return bitmap; }
			set
			{
				bitmap = value;
				UpdateScrollSize();
				Invalidate();
			}
		}

		/// <summary>
		/// Screen pixels per picture pixel.
		/// </summary>
		public float ZoomFactor
		{
			get { return fZoomFactor; }
			set
			{
				fZoomFactor = value;
				UpdateScrollSize();
				Invalidate();
				ShowImageInformation();
			}
		}

		/// <summary>
		/// The selection the image operations work on; null when there is none.
		/// </summary>
		public Selection ImageSelection
		{
			get { return selImage; }
			set { selImage = value; }
		}

		public bool Modified
		{
			get { return bModified; }
			set { bModified = value; }
		}

		/// <summary>
		/// The file's path, or a name such as "Untitled1"; unique among the windows.
		/// </summary>
		public string FullName
		{
			get { return strFullName; }
			set
			{
				strFullName = value;
				Text = FileName;
			}
		}

		/// <summary>
		/// The file name part of FullName.
		/// </summary>
		public string FileName
		{
			get { return Path.GetFileName(strFullName); }
		}

		/// <summary>
		/// The format of the file, the one Save writes.
		/// </summary>
		public ImageFormat Format
		{
			get { return format; }
			set { format = value; }
		}

		/// <summary>
		/// The file's own resolution (Bitmap carries the screen's), written back on save.
		/// </summary>
		public SizeF Resolution
		{
			get { return szResolution; }
			set { szResolution = value; }
		}

		/// <summary>
		/// The file's property items (EXIF), written back where the format keeps them.
		/// </summary>
		public PropertyItem[] MetaItems
		{
			get { return metaItems; }
			set { metaItems = value; }
		}

		/// <summary>
		/// Whether Save may write the file in place.
		/// </summary>
		public bool CanWrite
		{
			get { return bCanWrite; }
			set { bCanWrite = value; }
		}

		/// <summary>
		/// The stream the file was opened through.
		/// </summary>
		public Stream BitmapStream
		{
			get { return streamBitmap; }
			set { streamBitmap = value; }
		}

		/// <summary>
		/// Animates the selection outline.
		/// </summary>
		public System.Windows.Forms.Timer SelectionAnimateTimer
		{
			get { return selectionAnimateTimer; }
		}

		internal MainForm ParentMainForm
		{
			get { return (MainForm)MdiParent; }
		}
		#endregion

		#region View
		private void UpdateScrollSize()
		{
			if (bitmap != null)
			{
				AutoScrollMinSize = new Size((int)(bitmap.Width * fZoomFactor + 0.001f), (int)(bitmap.Height * fZoomFactor + 0.001f));
			}
		}

		/// <summary>
		/// Call after the picture has changed: updates the view, the status bar and the toolbar.
		/// </summary>
		public void UpdateImage()
		{
			UpdateScrollSize();
			Invalidate();
			ShowImageInformation();
			if (MdiParent != null)
			{
				ParentMainForm.UpdateToolBar();
			}
		}

		private void ShowImageInformation()
		{
			if (mouseVisualizer != null && bitmap != null)
			{
				mouseVisualizer(DPStatusBar.UPDATE_IMAGE_INFORMATION, string.Format("{0} x {1}  {2}%",
					bitmap.Width, bitmap.Height, (int)(fZoomFactor * 100 + 0.5f)));
			}
		}

		private void ChildForm_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			if (bitmap == null)
				return;
			Graphics g = e.Graphics;
			GraphicsState state = g.Save();
			if (fZoomFactor >= 1)
			{
				// Enlarged pixels stay sharp squares.
				g.InterpolationMode = InterpolationMode.NearestNeighbor;
				g.PixelOffsetMode = PixelOffsetMode.Half;
			}
			g.DrawImage(bitmap, new Rectangle(AutoScrollPosition, AutoScrollMinSize));
			g.Restore(state);
			PaintInstruments(g);
		}

		private void ChildForm_Activated(object sender, System.EventArgs e)
		{
			ShowImageInformation();
		}

		private void ChildForm_Closed(object sender, System.EventArgs e)
		{
			if (mouseVisualizer != null && MdiParent != null && MdiParent.MdiChildren.Length <= 1)
			{
				mouseVisualizer(DPStatusBar.UPDATE_IMAGE_INFORMATION, "");
			}
		}
		#endregion

		#region Undo / Redo
		/// <summary>
		/// Call before changing the picture: keeps a copy of it under the operation's name.
		/// </summary>
		public void AddUndo(string strOperationName)
		{
			ImageUndoItem item = new ImageUndoItem();
			item.Bitmap = (Bitmap)bitmap.Clone();
			item.OperationName = strOperationName;
			undoList.Add(item);
			ClearUndoList(redoList);
			bModified = true;
		}

		public void Undo()
		{
			MoveUndoItem(undoList, redoList);
		}

		public void Redo()
		{
			MoveUndoItem(redoList, undoList);
		}

		/// <summary>
		/// Takes the top item of one list, swaps its bitmap with the picture and puts it on the other.
		/// </summary>
		private void MoveUndoItem(ArrayList listFrom, ArrayList listTo)
		{
			if (listFrom.Count == 0)
				return;
			ImageUndoItem item = (ImageUndoItem)listFrom[listFrom.Count - 1];
			listFrom.RemoveAt(listFrom.Count - 1);
			Bitmap bmpCurrent = bitmap;
			Bitmap = item.Bitmap;
			item.Bitmap = bmpCurrent;
			listTo.Add(item);
			bModified = true;
			UpdateImage();
		}

		/// <summary>
		/// The name of the operation Undo (bUndo) or Redo would take back; null when there is none.
		/// </summary>
		public string GetOperationName(bool bUndo)
		{
			ArrayList list = bUndo ? undoList : redoList;
			if (list.Count == 0)
				return null;
			return ((IUndoItem)list[list.Count - 1]).OperationName;
		}

		private void ClearUndoList(ArrayList list)
		{
			foreach (IUndoItem item in list)
			{
				item.Dispose();
			}
			list.Clear();
		}
		#endregion

		#region Save
		/// <summary>
		/// Saves to the file in its format; an untitled or read-only picture goes through Save As.
		/// </summary>
		public bool Save()
		{
			if (!bCanWrite || !File.Exists(strFullName))
				return SaveAs();
			return SaveImage(strFullName, format);
		}

		public bool SaveAs()
		{
			SaveFileDialog dlg = new SaveFileDialog();
			dlg.Filter = strSaveFilter;
			dlg.FilterIndex = Math.Max(1, Array.IndexOf(arrSaveFormats, format) + 1);
			dlg.FileName = FileName;
			if (dlg.ShowDialog(this) != DialogResult.OK)
				return false;
			ImageFormat fmt = GetFormat(dlg.FileName);
			return SaveImage(dlg.FileName, fmt != null ? fmt : arrSaveFormats[dlg.FilterIndex - 1]);
		}

		/// <summary>
		/// Saves in the format its extension names (the picture's own for another extension).
		/// </summary>
		public bool SaveImage(string strFileName)
		{
			ImageFormat fmt = GetFormat(strFileName);
			return SaveImage(strFileName, fmt != null ? fmt : format);
		}

		private bool SaveImage(string strFileName, ImageFormat fmt)
		{
			Bitmap bmpSave = bitmap;
			SizeF szScreen = new SizeF(bitmap.HorizontalResolution, bitmap.VerticalResolution);
			try
			{
				if (fmt.Equals(ImageFormat.Gif))
				{
					GifOptionsDialog dlg = new GifOptionsDialog();
					if (dlg.ShowDialog(this) != DialogResult.OK)
						return false;
					bmpSave = GetGifBitmap(dlg);
				}
				else if (metaItems != null && (fmt.Equals(ImageFormat.Jpeg) || fmt.Equals(ImageFormat.Tiff)))
				{
					foreach (PropertyItem item in metaItems)
					{
						try
						{
							bmpSave.SetPropertyItem(item);
						}
						catch (NotSupportedException)
						{
							// A GDI+ that keeps no such property (libgdiplus) saves the picture without it.
						}
					}
				}
				// A file without a resolution of its own (a PNG with no pHYs chunk) has none to restore.
				if (szResolution.Width > 0 && szResolution.Height > 0)
					bmpSave.SetResolution(szResolution.Width, szResolution.Height);
				if (fmt.Equals(ImageFormat.Jpeg))
				{
					EncoderParameters encoderParameters = new EncoderParameters(1);
					encoderParameters.Param[0] = new EncoderParameter(Encoder.Quality, nJpegQuality);
					bmpSave.Save(strFileName, GetEncoderInfo("image/jpeg"), encoderParameters);
				}
				else
				{
					bmpSave.Save(strFileName, fmt);
				}
			}
			catch (Exception e)
			{
				MessageBox.Show(this, e.Message, "SmartDigitalPhoto");
				return false;
			}
			finally
			{
				if (bmpSave != bitmap)
					bmpSave.Dispose();
				bitmap.SetResolution(szScreen.Width, szScreen.Height);
			}
			FullName = strFileName;
			format = fmt;
			bModified = false;
			bCanWrite = true;
			if (MdiParent != null)
			{
				ParentMainForm.UpdateUsedFiles(RegistryManager.RefreshUsedFiles(strFileName));
				ParentMainForm.UpdateToolBar();
			}
			return true;
		}

		/// <summary>
		/// Applies what the framework can of the GIF options: the palette reduction ("optimized" to
		/// the chosen number of colours, "Windows" to the fixed 256-colour palette, "diffusion" left
		/// to the encoder) and the transparent back colour of an indexed picture.
		/// </summary>
		private Bitmap GetGifBitmap(GifOptionsDialog dlg)
		{
			Rectangle rc = new Rectangle(0, 0, bitmap.Width, bitmap.Height);
			if (dlg.dpReductionMethod == GifOptionsDialog.ReductionMethod.difusion)
				return (Bitmap)bitmap.Clone();
			PixelFormat pf = PixelFormat.Format8bppIndexed;
			if (dlg.dpReductionMethod == GifOptionsDialog.ReductionMethod.optimized && dlg.dpPalette == GifOptionsDialog.ColorsNum._2bit)
				pf = PixelFormat.Format1bppIndexed;
			if (dlg.dpReductionMethod == GifOptionsDialog.ReductionMethod.optimized && dlg.dpPalette == GifOptionsDialog.ColorsNum._4bit)
				pf = PixelFormat.Format4bppIndexed;
			Bitmap bmpGif = bitmap.Clone(rc, pf);
			if (dlg.dpTranspearntBack && (bmpGif.PixelFormat & PixelFormat.Indexed) != 0)
			{
				Color clrBack = ParentMainForm.toolForm.UserBackColor;
				ColorPalette pal = bmpGif.Palette;
				for (int i = 0; i < pal.Entries.Length; i++)
				{
					if (pal.Entries[i].ToArgb() == clrBack.ToArgb())
						pal.Entries[i] = Color.FromArgb(0, clrBack);
				}
				bmpGif.Palette = pal;
			}
			return bmpGif;
		}

		/// <summary>
		/// The format a file name's extension names; null for another extension.
		/// </summary>
		private static ImageFormat GetFormat(string strFileName)
		{
			switch (Path.GetExtension(strFileName).ToUpper())
			{
				case ".BMP" : return ImageFormat.Bmp;
				case ".JPG" : return ImageFormat.Jpeg;
				case ".JPEG" : return ImageFormat.Jpeg;
				case ".GIF" : return ImageFormat.Gif;
				case ".TIF" : return ImageFormat.Tiff;
				case ".TIFF" : return ImageFormat.Tiff;
				case ".PNG" : return ImageFormat.Png;
			}
			return null;
		}

		/// <summary>
		/// The installed encoder for a MIME type ("image/jpeg"); null when there is none.
		/// </summary>
		public static ImageCodecInfo GetEncoderInfo(string mimeType)
		{
			foreach (ImageCodecInfo codec in ImageCodecInfo.GetImageEncoders())
			{
				if (codec.MimeType == mimeType)
					return codec;
			}
			return null;
		}
		#endregion

		#region Clipboard
		/// <summary>
		/// Puts the picture, or its selected part, on the clipboard.
		/// </summary>
		public void Copy()
		{
			Bitmap bmp = null;
			if (selImage != null && selImage.HasSelection)
				bmp = ImageProc.CropTheSelection(bitmap, selImage);
			if (bmp == null)
				bmp = (Bitmap)bitmap.Clone();
			// Handed over in a DataObject, the clipboard keeps it under the Bitmap type's own format too.
			Clipboard.SetDataObject(new DataObject(bmp), true);
			if (MdiParent != null)
			{
				ParentMainForm.UpdateToolBar();
			}
		}
		#endregion
	}
}
