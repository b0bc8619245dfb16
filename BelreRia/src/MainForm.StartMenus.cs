using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Microsoft.Win32;
using Crownwood.DotNetMagic.Docking;

namespace BelreRia
{
	/// <summary>
	/// The start, the settings paths, and the menu handlers the designer code wires.
	/// </summary>
	public partial class MainForm : System.Windows.Forms.Form, IMessageFilter
	{
		#region Start

		/// <summary>
		/// HKCU key of the program's settings (UsedFiles, LicenseKey).
		/// </summary>
		public static string strDPPath = "Software\\BelreRia";
		/// <summary>
		/// HKLM key holding the "Build" value the About box shows.
		/// </summary>
		public static string strVersionRegPath = "SOFTWARE\\BelreRia";

		/// <summary>
		/// Without a licence key the trial data decides; CheckData shows FormExit itself when it
		/// refuses, and then the program ends before the window opens.
		/// </summary>
		[STAThread]
		static void Main(string[] args)
		{
			MainForm frmMain = new MainForm();
			if (!frmMain.CheckLicense() && !frmMain.CheckData())
			{
				return;
			}
			if (args.Length > 0)
			{
				strOpenFileName = args[0];
			}
			Application.Run(frmMain);
		}

		#endregion

		#region Properties

		public Instruments ActiveInstrument
		{
			get
			{
				return nActiveInstrument;
			}
			set
			{
				nActiveInstrument = value;
			}
		}

		/// <summary>
		/// The cursor of the active instrument, put on the active child at once.
		/// </summary>
		public Cursor CurrentCursor
		{
			get
			{
				return currentCursor;
			}
			set
			{
				currentCursor = value;
				if (ActiveMdiChild != null)
				{
					ActiveMdiChild.Cursor = currentCursor;
				}
			}
		}

		/// <summary>
		/// Magnification of the lens instrument, 2 to 10.
		/// </summary>
		public int LensFactor
		{
			get
			{
				return nLensFactor;
			}
			set
			{
				nLensFactor = value;
			}
		}

		#endregion

		#region DIB

		[StructLayout(LayoutKind.Sequential)]
		public class BITMAPINFOHEADER
		{
			public int biSize;
			public int biWidth;
			public int biHeight;
			public short biPlanes;
			public short biBitCount;
			public int biCompression;
			public int biSizeImage;
			public int biXPelsPerMeter;
			public int biYPelsPerMeter;
			public int biClrUsed;
			public int biClrImportant;
		}

		/// <summary>
		/// Makes a Bitmap of a locked DIB (header, colour table, bits) by putting a bitmap file
		/// header in front of it and decoding that as a .bmp stream.
		/// </summary>
		public static Bitmap WithStream(IntPtr dibPtr)
		{
			BITMAPINFOHEADER bi = new BITMAPINFOHEADER();
			Marshal.PtrToStructure(dibPtr, bi);
			if (bi.biSizeImage == 0)
			{
				bi.biSizeImage = ((bi.biWidth * bi.biBitCount + 31) & ~31) / 8 * Math.Abs(bi.biHeight);
			}
			int nColors = bi.biClrUsed;
			if (nColors == 0 && bi.biBitCount <= 8)
			{
				nColors = 1 << bi.biBitCount;
			}
			// BI_BITFIELDS puts three colour masks behind the header.
			int nBitsOffset = bi.biSize + nColors * 4 + (bi.biCompression == 3 ? 12 : 0);
			byte[] arFile = new byte[14 + nBitsOffset + bi.biSizeImage];
			arFile[0] = (byte)'B';
			arFile[1] = (byte)'M';
			BitConverter.GetBytes(arFile.Length).CopyTo(arFile, 2);
			BitConverter.GetBytes(14 + nBitsOffset).CopyTo(arFile, 10);
			Marshal.Copy(dibPtr, arFile, 14, nBitsOffset + bi.biSizeImage);
			// The stream stays open: the bitmap reads from it for its whole life.
			return new Bitmap(new MemoryStream(arFile));
		}

		#endregion

		#region Windows

		/// <summary>
		/// Shows the recent files of the ';' list in the File menu and the Open button's drop-down,
		/// each caption starting with a two-character number prefix that menuItemUsedFile_Click
		/// strips.
		/// </summary>
		public void UpdateUsedFiles(string strUsedFiles)
		{
			string[] arFiles = strUsedFiles.Split(';');
			MenuItem[] arMenuItems = { menuItemFile1, menuItemFile2, menuItemFile3, menuItemFile4 };
			MenuItem[] arDropDownItems = { menuItemFile1DDB, menuItemFile2DDB, menuItemFile3DDB, menuItemFile4DDB };
			for (int i = 0; i < arMenuItems.Length; i++)
			{
				bool bUsed = i < arFiles.Length && arFiles[i] != "";
				if (bUsed)
				{
					arMenuItems[i].Text = (i + 1).ToString() + " " + arFiles[i];
					arDropDownItems[i].Text = arMenuItems[i].Text;
				}
				arMenuItems[i].Visible = bUsed;
				arDropDownItems[i].Visible = bUsed;
			}
			menuItemFileSep.Visible = arFiles[0] != "";
		}

		/// <summary>
		/// Shows the active picture at nZoomIn:nZoomOut.
		/// </summary>
		public void ZoomChildForm(int nZoomIn, int nZoomOut)
		{
			ChildForm chForm = ActiveMdiChild as ChildForm;
			if (chForm != null)
			{
				chForm.ZoomFactor = (float)nZoomIn / nZoomOut;
			}
		}

		/// <summary>
		/// Docks the image preview (a folder tree over the pictures of the chosen folder) at the
		/// right edge; a double-clicked picture opens in a new window.
		/// </summary>
		public void CreateDockingWindows()
		{
			_manager = new DockingManager(this);
			ImageListControl = new FolderControl();
			ImageListControl.Width = 260;
			ImageListControl.fileListControl.DoubleClick += new EventHandler(this.ImageListControl_DoubleClick);
			dockContent = _manager.Add(ImageListControl);
		}

		private void ImageListControl_DoubleClick(object sender, EventArgs e)
		{
			FileListControl ctlFiles = ImageListControl.fileListControl;
			if (ctlFiles.FocusedItem != null)
			{
				OpenNewPictureForm(ctlFiles.Path + ctlFiles.FocusedItem.Text, null);
			}
		}

		private void MainForm_Load(object sender, System.EventArgs e)
		{
			toolForm = new ToolForm();
			toolForm.Owner = this;
			toolForm.Show();
			toolForm.Location = new Point(0, 80);
			CreateDockingWindows();
			twain = new Twain();
			UpdateUsedFiles(RegistryManager.ReadFromRegistry(Registry.CurrentUser, strDPPath, "UsedFiles", ""));
			if (strOpenFileName != null)
			{
				OpenNewPictureForm(strOpenFileName, null);
			}
			UpdateToolBar();
		}

		private void MainForm_Closed(object sender, System.EventArgs e)
		{
			// A scan still running must not leave this window's filter behind.
			if (bMsgFilter)
			{
				Application.RemoveMessageFilter(this);
				bMsgFilter = false;
			}
			if (bgImage != null)
			{
				bgImage.Dispose();
			}
		}

		/// <summary>
		/// KeyPreview is off, so keys come here only while the main window itself has the focus;
		/// the menus' shortcuts do the work.
		/// </summary>
		private void MainForm_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
		}

		/// <summary>
		/// The background gradient covers the whole client area, so it is drawn anew.
		/// </summary>
		private void MainForm_Resize(object sender, System.EventArgs e)
		{
			Invalidate();
		}

		#endregion

		#region File

		private void menuItemFile_Popup(object sender, System.EventArgs e)
		{
			ChildForm chForm = ActiveMdiChild as ChildForm;
			menuItemSepPrint.Visible = chForm != null;
			menuItemPageSetup.Visible = chForm != null;
			menuItemPrintPreview.Visible = chForm != null;
			menuItemPrint.Visible = chForm != null;
			menuItemClose.Enabled = ActiveMdiChild != null;
			menuItemSave.Enabled = chForm != null && chForm.Modified;
			menuItemSaveAs.Enabled = chForm != null;
		}

		private void menuItemNew_Click(object sender, System.EventArgs e)
		{
			NewImageForm dlgNew = new NewImageForm();
			if (dlgNew.ShowDialog(this) != DialogResult.OK)
			{
				return;
			}
			string strName = PrepareUniqueName(dlgNew.ImageName);
			Bitmap bmpNew = new Bitmap(dlgNew.ImageSize.Width, dlgNew.ImageSize.Height, PixelFormat.Format24bppRgb);
			bmpNew.SetResolution(dlgNew.Resolution, dlgNew.Resolution);
			Graphics g = Graphics.FromImage(bmpNew);
			g.Clear(dlgNew.ImageColor);
			g.Dispose();
			if (OpenNewPictureForm("", bmpNew))
			{
				((ChildForm)ActiveMdiChild).FullName = strName;
			}
		}

		private void menuItemOpen_Click(object sender, System.EventArgs e)
		{
			OpenFileDialog dlgOpen = new OpenFileDialog();
			dlgOpen.Filter = "Pictures (*.bmp;*.jpg;*.jpeg;*.gif;*.tif;*.tiff;*.png)|*.bmp;*.jpg;*.jpeg;*.gif;*.tif;*.tiff;*.png|All files (*.*)|*.*";
			if (dlgOpen.ShowDialog(this) == DialogResult.OK)
			{
				OpenNewPictureForm(dlgOpen.FileName, null);
			}
		}

		private void menuItemClose_Click(object sender, System.EventArgs e)
		{
			if (ActiveMdiChild != null)
			{
				ActiveMdiChild.Close();
			}
			UpdateToolBar();
		}

		private void menuItemSave_Click(object sender, System.EventArgs e)
		{
			ChildForm chForm = ActiveMdiChild as ChildForm;
			if (chForm != null)
			{
				chForm.Save();
			}
		}

		private void menuItemSaveAs_Click(object sender, System.EventArgs e)
		{
			ChildForm chForm = ActiveMdiChild as ChildForm;
			if (chForm != null)
			{
				chForm.SaveAs();
			}
		}

		private void menuItemExit_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		#endregion

		#region Edit

		/// <summary>
		/// Enables the items as UpdateToolBar enables their buttons, and names the operation that
		/// Undo and Redo would take back or do again ("Undo Blur").
		/// </summary>
		private void menuItemEdit_Popup(object sender, System.EventArgs e)
		{
			ChildForm chForm = ActiveMdiChild as ChildForm;
			string strUndo = chForm != null ? chForm.GetOperationName(true) : null;
			string strRedo = chForm != null ? chForm.GetOperationName(false) : null;
			menuItemUndo.Enabled = strUndo != null;
			menuItemUndo.Text = strUndo != null ? "Undo " + strUndo : "Undo";
			menuItemRedo.Enabled = strRedo != null;
			menuItemRedo.Text = strRedo != null ? "Redo " + strRedo : "Redo";
			menuItemCopy.Enabled = ActiveMdiChild != null;
			IDataObject iData = Clipboard.GetDataObject();
			menuItemPaste.Enabled = iData != null && iData.GetDataPresent(typeof(Bitmap));
		}

		/// <summary>
		/// The Undo caption carries the operation's name, so the item is made wide enough for it.
		/// </summary>
		private void menuItemUndo_MeasureItem(object sender, System.Windows.Forms.MeasureItemEventArgs e)
		{
			int nWidth = (int)e.Graphics.MeasureString(menuItemUndo.Text + "    Ctrl+Z", SystemInformation.MenuFont).Width + 40;
			if (e.ItemWidth < nWidth)
			{
				e.ItemWidth = nWidth;
			}
		}

		private void menuItemUndo_Click(object sender, System.EventArgs e)
		{
			ChildForm chForm = ActiveMdiChild as ChildForm;
			if (chForm != null)
			{
				chForm.Undo();
			}
		}

		private void menuItemRedo_Click(object sender, System.EventArgs e)
		{
			ChildForm chForm = ActiveMdiChild as ChildForm;
			if (chForm != null)
			{
				chForm.Redo();
			}
		}

		private void menuItemCopy_Click(object sender, System.EventArgs e)
		{
			ChildForm chForm = ActiveMdiChild as ChildForm;
			if (chForm != null)
			{
				chForm.Copy();
			}
		}

		/// <summary>
		/// A picture on the clipboard opens as a new untitled picture; OpenNewPictureForm disposes
		/// the bitmap it gets, so it gets a copy and the clipboard keeps its own.
		/// </summary>
		private void menuItemPaste_Click(object sender, System.EventArgs e)
		{
			IDataObject iData = Clipboard.GetDataObject();
			if (iData != null && iData.GetDataPresent(typeof(Bitmap)))
			{
				OpenNewPictureForm("", new Bitmap((Bitmap)iData.GetData(typeof(Bitmap))));
			}
		}

		#endregion

		#region View

		private void menuItemView_Popup(object sender, System.EventArgs e)
		{
			bool bChild = ActiveMdiChild is ChildForm;
			menuItemNormal.Enabled = bChild;
			menuItemZoomIn.Enabled = bChild;
			menuItemZoomOut.Enabled = bChild;
			menuItemFit.Enabled = bChild;
		}

		/// <summary>
		/// Reads the zoom from the caption: "2:1", "1:3" or "Normal Viewing (1:1)".
		/// </summary>
		private void menuItemZoom_Click(object sender, System.EventArgs e)
		{
			string strZoom = ((MenuItem)sender).Text;
			if (strZoom.IndexOf('(') >= 0)
			{
				strZoom = strZoom.Substring(strZoom.IndexOf('(') + 1).TrimEnd(')');
			}
			string[] arZoom = strZoom.Split(':');
			ZoomChildForm(Convert.ToInt32(arZoom[0]), Convert.ToInt32(arZoom[1]));
		}

		/// <summary>
		/// Zooms the active picture to fill the work area, keeping its aspect, and sizes its
		/// window to it.
		/// </summary>
		private void menuItemFit_Click(object sender, System.EventArgs e)
		{
			ChildForm chForm = ActiveMdiChild as ChildForm;
			if (chForm == null)
			{
				return;
			}
			Size szArea = ClientSize;
			foreach (Control ctl in Controls)
			{
				if (ctl is MdiClient)
				{
					szArea = ctl.ClientSize;
				}
			}
			if (chForm.WindowState == FormWindowState.Normal)
			{
				// The window's frame takes its part of the area.
				szArea -= chForm.Size - chForm.ClientSize;
				chForm.Location = new Point(0, 0);
			}
			else
			{
				szArea = chForm.ClientSize;
			}
			float fZoom = Math.Min((float)szArea.Width / chForm.Bitmap.Width, (float)szArea.Height / chForm.Bitmap.Height);
			chForm.ZoomFactor = fZoom;
			if (chForm.WindowState == FormWindowState.Normal)
			{
				chForm.ClientSize = new Size((int)(chForm.Bitmap.Width * fZoom), (int)(chForm.Bitmap.Height * fZoom));
			}
		}

		#endregion

		#region Capture and Help

		private void menuItemCaptureStart_Click(object sender, System.EventArgs e)
		{
			try
			{
				OpenNewPictureForm("", ImageProc.PerformCapture());
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
			}
		}

		/// <summary>
		/// Register is offered only while no licence key is found.
		/// </summary>
		private void menuItemHelp_Popup(object sender, System.EventArgs e)
		{
			menuItemRegister.Visible = !CheckLicense();
		}

		private void menuItemAbout_Click(object sender, System.EventArgs e)
		{
			AboutForm dlgAbout = new AboutForm();
			dlgAbout.Licensed = CheckLicense();
			dlgAbout.RegistrationPath = strDPPath;
			dlgAbout.ShowDialog(this);
		}

		/// <summary>
		/// Shows the licence state in the About box; registering itself happens outside the program.
		/// </summary>
		private void menuItemRegister_Click(object sender, System.EventArgs e)
		{
			menuItemAbout_Click(sender, e);
		}

		#endregion
	}
}
