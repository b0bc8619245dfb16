/*
 * Opens pictures into MDI child windows and handles the main form's printing, toolbar state and
 * small menu actions. OpenNewPictureForm validates a file path or takes a clipboard bitmap,
 * decodes it, converts it with ConvertToTrueColor, sizes the child to the free client area and
 * then refreshes the toolbar. The print handlers load page settings and the fit and centre flags
 * from the per-user registry, and ThePrintDocument_PrintPage draws the active child's bitmap using
 * those flags. UpdateToolBar and EnableToolBarButon mark buttons disabled by moving their
 * ImageIndex into the second half of ToolBarImageList, and ImageToolBar_ButtonClick relies on that
 * same split to ignore disabled buttons.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using Crownwood.DotNetMagic.Docking;

namespace BelreRia
{
    /// <summary>
    /// Summary description for the MainForm.cs class.
    /// </summary>
	public partial class MainForm : System.Windows.Forms.Form, IMessageFilter
    {
		/// <summary>
		/// Creates a new picture forms.
		/// </summary>
		/// <param name="strFile"> Full name of a file to be loaded. If strFile=="" , 
		/// then picture is created from the Clipboard</param>
		/// <returns>Returns a boolean value indicating whether the child window have created or not.</returns>
		public bool OpenNewPictureForm(string strFile, Bitmap bmpFile)
		{
			// The child is created before the try, so the failure paths below close and dispose
			// this one instance before returning false.
			ChildForm childForm;
			childForm =new ChildForm();
			try 
			{
				// A path containing ".dcm" after its first character goes to LoadDicom, and the
				// method returns false without showing a child window.
				if (strFile.IndexOf(".dcm") > 0)
				{
					LoadDicom(strFile);
					return false;
				}
				// An empty path with no bitmap means there is nothing to open.
				if (strFile == "" && bmpFile == null)
				{
					return false;
				}
				FileInfo fi = null;
				if (strFile != "")
				{
					////////////////////////////////////////////////////////////////
					// Check file name extension
					///////////////////////////////////////////////////////////////
					fi = new FileInfo(strFile);
					bool bExt = false;
					// The extension is upper-cased, so the check ignores case. Only the seven
					// listed extensions are accepted, and any other extension shows a warning.
					switch (fi.Extension.ToUpper())
					{
						case ".BMP" : bExt = true; break;
						case ".JPG" : bExt = true; break;
						case ".JPEG" : bExt = true; break;
						case ".GIF" : bExt = true; break;
						case ".TIFF": bExt = true; break;
						case ".TIF" : bExt = true; break;
						case ".PNG" : bExt = true; break;
					}
					if (!bExt) 
					{
						MessageBox.Show("Unsupported file format!", "Smart Digital Photo",MessageBoxButtons.OK, MessageBoxIcon.Warning);
						return false;
					}
				}
				/////////////////////////////////////////////////////////////////
				// Load picture image and check file format
				// 
				/////////////////////////////////////////////////////////////////
				if (strFile != "") 
				{
					try 
					{
						// This equality holds only when ReadOnly is the file's only attribute.
						// Read-only files that have other attributes take the read-write branch,
						// fail there, and are reopened read-only by the catch below.
						if (fi.Attributes == FileAttributes.ReadOnly) 
						{
							/////////////////////////////////////////////
							// if file have ReadOnly attribute
							////////////////////////////////////////////
							childForm.BitmapStream = fi.Open(FileMode.Open, FileAccess.Read, FileShare.Read);
						} 
						else 
						{
							childForm.BitmapStream = new FileStream(strFile, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite);
						}
					}
					catch 
					{
						try 
						{ 
							childForm.BitmapStream = fi.Open(FileMode.Open, FileAccess.Read, FileShare.Read);
						} 
						catch (Exception e) 
						{
							MessageBox.Show("Invalid file format!", "Smart Digital Photo", 
								MessageBoxButtons.OK, MessageBoxIcon.Warning);
							childForm.Close();
							childForm.Dispose();
							System.GC.Collect();
							return false;
						}
					}
					try 
					{

					    // The bitmap is decoded from the child's own stream, and its metadata
					    // property items are kept on the child.
					    bmpFile= (Bitmap)Image.FromStream(childForm.BitmapStream);
						childForm.MetaItems=bmpFile.PropertyItems;
					}
					catch (Exception e) 
					{
						MessageBox.Show("Invalid file format!", "Smart Digital Photo", 
							MessageBoxButtons.OK, MessageBoxIcon.Warning);
						childForm.Close();
						childForm.Dispose();
						System.GC.Collect();
						return false;
					}
					
					// The path is recorded in the recent-files list, and the menu is rebuilt from
					// the path that RefreshUsedFiles returns.
					string strNewParth=RegistryManager.RefreshUsedFiles(strFile);
					UpdateUsedFiles(strNewParth);
					childForm.CanWrite=childForm.BitmapStream.CanWrite;
				}
				else 
				{
					// A clipboard picture gets a free "Untitled" name. It starts out modified,
					// which enables Save, and it cannot be written in place.
					strFile=PrepareUniqueName("Untitled");
					childForm.MetaItems=bmpFile.PropertyItems;
					childForm.Modified = true;
					childForm.CanWrite = false;
				}

                // The format is read here because ConvertToTrueColor disposes bmpFile.
                childForm.Format = bmpFile.RawFormat;
				
				try 
				{
					childForm.Bitmap = ConvertToTrueColor(bmpFile);
					// The stream is closed only once the picture is decoded (the child closes it
					// on a failure); it is null for clipboard pictures.
					if(childForm.BitmapStream!=null)childForm.BitmapStream.Close();
				}
				catch (Exception e) 
				{
					MessageBox.Show(this, e.Message ,"SmartDigitalPhoto");

					if (bmpFile != null)
					{
						bmpFile.Dispose();
						bmpFile = null;
					}
					childForm.Close();
					childForm.Dispose();
					System.GC.Collect();
					return false;
				}

				// The child becomes an MDI child before naming, so PrepareUniqueName adds a
				// numeric suffix when another window already has the same FullName.
				childForm.MdiParent = this;
				childForm.FullName = PrepareUniqueName(strFile);

				ChildForm.UpdateStastusBar UpdateStatusBar2=new ChildForm.UpdateStastusBar(this.statusBar.UpdateStastusBar);
				childForm.mouseVisualizer=UpdateStatusBar2;
				// This sets a shared static progress callback on ImageProc, so image operations
				// report to this form's status bar.
				ImageProc.Progress uscb = new ImageProc.Progress(statusBar.UpdateStastusBar);
				ImageProc.progressBar=uscb;
				childForm.AutoScroll = true;
				childForm.Show();
				// The available area is the client area minus the preview panel plus 16 when that
				// panel is docked and not auto-hidden, or minus a fixed 39 otherwise. The height
				// is reduced by the toolbar, the status bar and 32 more.
				Rectangle rc = ClientRectangle;
				if (dockContent != null && !dockContent.IsAutoHidden)
				{
					rc.Width = ClientRectangle.Width - ImageListControl.ClientRectangle.Width- 16;
				}
				else
				{
					rc.Width = ClientRectangle.Width - 25 - 14;
				}
				rc.Height = rc.Height - 20 - ImageToolBar.Size.Height - statusBar.Size.Height-12;
				// Adding 0.99 before truncating rounds the ratio up unless its fraction is below
				// 0.01. For example, 2500 pixels in a 1000-wide area gives 2.5 + 0.99 = 3.49, so
				// the factor is 3, while 800 pixels gives 1.79, so the factor is 1.
				int factorX = (int)((float)(childForm.Bitmap.Width) / rc.Width + 0.99f);
				int factorY = (int)((float)(childForm.Bitmap.Height) / rc.Height + 0.99f);

				// When either factor exceeds 1, both sides are divided by the larger factor so the
				// aspect ratio is kept, and that factor goes to ZoomChildForm.
				if (factorX > 1 || factorY > 1)
				{
					if (factorX > factorY)
					{
						childForm.ClientSize = new Size
							(childForm.Bitmap.Width / factorX, childForm.Bitmap.Height / factorX);
						ZoomChildForm(1, factorX);
					}
					else
					{
						childForm.ClientSize = new Size
							(childForm.Bitmap.Width / factorY, childForm.Bitmap.Height / factorY);
						ZoomChildForm(1, factorY);
					}
				}
				else
				{
					childForm.ClientSize = new Size(childForm.Bitmap.Width, childForm.Bitmap.Height);
				}
				Graphics g = this.CreateGraphics();
				// The file's own DPI is kept in Resolution before the bitmap is given the screen
				// DPI. Printing later converts pixels to inches using this screen DPI.
				childForm.Resolution= new SizeF(childForm.Bitmap.HorizontalResolution, childForm.Bitmap.VerticalResolution);
				childForm.Bitmap.SetResolution(g.DpiX, g.DpiY);
                // For a maximized child, the fitted client size is saved, the child is given the
                // parent's client size and redrawn, and then the saved size is put back.
                if (childForm.WindowState == FormWindowState.Maximized)
				{
					Size sz = childForm.ClientSize;
					childForm.ClientSize = this.ClientSize;
					childForm.Refresh();
					childForm.ClientSize = sz;
				}

			}
			catch (Exception e) 
			{
				MessageBox.Show(this, e.Message ,"SmartDigitalPhoto");
				childForm.Close();
				childForm.Dispose();
				System.GC.Collect();
				return false;
			}
            // This runs only on success, because every failure path returns before reaching it.
            UpdateToolBar();
		    return true;
		}
		/// <summary>
		/// Opens the picture from the used files list.
		/// </summary>
		/// <param name="sender">object</param>
		/// <param name="e">EventArgs</param>
		private void menuItemUsedFile_Click(object sender, System.EventArgs e)
		{
			MenuItem mi = (MenuItem)sender;
			// The first two characters of the menu text are dropped, and the rest is opened as a
			// path.
			string strItemText = mi.Text.Substring(2);
			strItemText.ToUpper();
			OpenNewPictureForm(strItemText,null);
		}
		/// <summary>
		/// Converts image to true color.
		/// </summary>
		/// <param name="bmp">input image.</param>
		/// <returns>true color image.</returns>
		protected Bitmap ConvertToTrueColor(Bitmap bmp)
		{
			// The Bitmap(Image, width, height) constructor redraws the source into a new
			// non-indexed bitmap, so palette images such as GIFs can be edited afterwards.
			Bitmap bm = new Bitmap(bmp, bmp.Width, bmp.Height);
			// The pixels are locked as 24bpp RGB and unlocked at once, without being read or
			// written in between.
			BitmapData bd = bm.LockBits(new Rectangle(0, 0, bmp.Width, bmp.Height), ImageLockMode.ReadWrite,
				PixelFormat.Format24bppRgb);
			bm.UnlockBits(bd);
			// The source is disposed, so callers must not use the passed bitmap after this call.
			bmp.Dispose();
			System.GC.Collect(0);
			return bm;
		}
		/// <summary>
		/// Handle page drawing
		/// </summary>
		/// <param name="sender"> System causes sender that is PrintDocument object</param>
		/// <param name="e">PrintPageEventArgs passed to every print page event</param>
		private void ThePrintDocument_PrintPage(object sender, System.Drawing.Printing.PrintPageEventArgs e) 
		{
			/////////////////////////////////////////////////////////////////
			// Check does current form is ChildForm
			/////////////////////////////////////////////////////////////////
			if (this.ActiveMdiChild.GetType() != typeof(ChildForm))
				return;

			////////////////////////////////////////////////////////////////
			// graphics object of printed page
			// page graphics context, Dots Per Inch
			///////////////////////////////////////////////////////////////
            Graphics g = e.Graphics;
			////////////////////////////////////////////////////////////////
			// page margins and bounds
			///////////////////////////////////////////////////////////////
			int nMarginTop = this.ThePrintDocument.DefaultPageSettings.Margins.Top;
			// Margins and the page's bounds (the whole sheet; Mono's PageSettings.Bounds already
			// leaves the margins out) are in hundredths of an inch, so pgWidth and pgHeight are
			// the printable area in those units.
			int nMarginBottom = this.ThePrintDocument.DefaultPageSettings.Margins.Bottom;
			int nMarginLeft = this.ThePrintDocument.DefaultPageSettings.Margins.Left;
			int nMarginRight = this.ThePrintDocument.DefaultPageSettings.Margins.Right;

            // The printable area is measured in hundredths of an inch. For example, a sheet 850 by
            // 1100 with 100 margins on every side leaves 650 by 900.
            int pgHeight = e.PageBounds.Height - nMarginTop - nMarginBottom;
            
			int pgWidth = e.PageBounds.Width - nMarginLeft - nMarginRight;
			////////////////////////////////////////////////////////////////
			// area of child form
			///////////////////////////////////////////////////////////////
			try {
				ChildForm chForm = (ChildForm) this.ActiveMdiChild;
				
				// Each factor stays 1 unless its axis is shrunk. The centring checks below depend
				// on that.
				float factorX = 1;
				float factorY = 1;
				float fXMin = 1;
				float fYMin = 1;
				if (chForm != null)
				{
					////////////////////////////////////////////////////////////////
					// image size in hundredths of an inch.
					///////////////////////////////////////////////////////////////
					int iWidth = (int)((float)(chForm.Bitmap.Width) / 
						chForm.Bitmap.HorizontalResolution * 100);
					int iHeight = (int)((float)(chForm.Bitmap.Height) / 
						chForm.Bitmap.VerticalResolution * 100);
					///////////////////////////////////////////////////////////////
					// Fit page
					///////////////////////////////////////////////////////////////
					if (this.bFit2Page) 
					{
						// Fit to page stretches the image over the whole printable area, so the
						// aspect ratio is not kept.
						g.DrawImage(chForm.Bitmap, nMarginLeft, nMarginTop,
							pgWidth, pgHeight);
					} 
					else 
					{
						///////////////////////////////////////////////////////////////
						// source rectangle
						///////////////////////////////////////////////////////////////
						RectangleF srcR = new RectangleF(0, 0, 0, 0);
						///////////////////////////////////////////////////////////////
						// Destination rectangle
						///////////////////////////////////////////////////////////////
						RectangleF dstR = new RectangleF(0, 0, 0, 0);
						///////////////////////////////////////////////////////////////
						// set source rectangle 
						///////////////////////////////////////////////////////////////
						srcR.Width = chForm.Bitmap.Width;
						srcR.Height = chForm.Bitmap.Height;
						///////////////////////////////////////////////////////////////
						// calculates factors to fit into page
						///////////////////////////////////////////////////////////////
						fXMin = (float)(srcR.Width ) / (float)pgWidth;
						fYMin = (float)(srcR.Height) / (float)pgHeight;
						
						///////////////////////////////////////////////////////////////
						// sets destination rectangle
						///////////////////////////////////////////////////////////////
						dstR.X = nMarginLeft;
						dstR.Y = nMarginTop;
						dstR.Height = (float)iHeight;
						dstR.Width = (float)iWidth;
						///////////////////////////////////////////////////////////////
						// if we need to scale in X direction...
						///////////////////////////////////////////////////////////////
						if (iWidth > pgWidth && fXMin > fYMin) 
						{
							dstR.Width = pgWidth;
							factorX = dstR.Width / iWidth;
						}
						///////////////////////////////////////////////////////////////
						// if we need to scale in Y direction...
						///////////////////////////////////////////////////////////////
						if (iHeight > pgHeight && fXMin < fYMin) 
						{
							dstR.Height = pgHeight;
							factorY = dstR.Height / iHeight;
						}
						///////////////////////////////////////////////////////////////
						// calculates destination width to maintain overall aspect 
						///////////////////////////////////////////////////////////////
						if (factorY >= factorX) 
						{
							dstR.Height = dstR.Height * factorX;
						}
						///////////////////////////////////////////////////////////////
						// calculates destination height to maintain overall aspect 
						///////////////////////////////////////////////////////////////
						if (factorY < factorX) 
						{
							dstR.Width = dstR.Width * factorY;
						}
						///////////////////////////////////////////////////////////////
						// calculates centering coordinates
						///////////////////////////////////////////////////////////////
						if (this.bCenterHorizontally && factorX == 1) 
						{
							dstR.X += (pgWidth - dstR.Width)/2;
						}
						if (this.bCenterVertically && factorY == 1) 
						{
							dstR.Y += (pgHeight- dstR.Height)/2;
						}
						try 
						{
							g.DrawImage(chForm.Bitmap, dstR);
						} 
						catch (Exception ex) 
						{
							// A failed draw reports both rectangles along with the exception
							// message.
							string str = ex.Message + "\n";
							str += "rcSrc : " + srcR.ToString() + "\n";
							str += "rcDst : " + dstR.ToString();
							MessageBox.Show(str);
						}
					}
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
				return;
			}
			// Each job prints one page.
			e.HasMorePages = false;
		}

		private void menuItemPrintPreview_Click(object sender, System.EventArgs e)
		{
            // The registry settings are reloaded before every preview, so the preview uses the
            // last saved margins, orientation and flags.
            if (!CheckPrinters())return;

			if (this.ActiveMdiChild.GetType() != typeof(ChildForm))
				return;
			
			try 
			{
				bool MarchinState=false;
				LoadPageSettingsFromRegistry(this.ThePrintDocument.DefaultPageSettings);
				// A running selection animation timer is stopped while the modal preview is open,
				// and it is restarted after the dialog closes.
				if (((ChildForm)this.ActiveMdiChild).SelectionAnimateTimer.Enabled)
				{
					((ChildForm)this.ActiveMdiChild).SelectionAnimateTimer.Stop();
					MarchinState=true;
				}
				// Mono's preview and print dialogs leave their own controller on the document, so
				// each job starts from the standard one.
				ThePrintDocument.PrintController = new System.Drawing.Printing.StandardPrintController();
				ThePrintPreviewDialog.ShowDialog();
				if (MarchinState)
				{
					((ChildForm)this.ActiveMdiChild).SelectionAnimateTimer.Start();
				}
				


			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
			}
		}

        private bool CheckPrinters()
        {
            if (System.Drawing.Printing.PrinterSettings.InstalledPrinters.Count == 0)
            {
                MessageBox.Show("There is not installed printer!");
                return false;
            }
            return true;
        }
		private void menuItemPageSetup_Click(object sender, System.EventArgs e)
		{
            // The settings are loaded first. This also creates the registry keys that
            // SavePageSettingsToRegistry opens without creating.
            if (!CheckPrinters())return;
            LoadPageSettingsFromRegistry(this.ThePrintDocument.DefaultPageSettings);
			PageSetupDlg pgSetupDlg = new PageSetupDlg();
			if (pgSetupDlg.ShowDialog(this) == DialogResult.OK) 
			{
				// After OK, the values in DefaultPageSettings and the three flags are written
				// back.
				SavePageSettingsToRegistry(this.ThePrintDocument.DefaultPageSettings);
			}
		}

		private void menuItemPrint_Click(object sender, System.EventArgs e)
		{
            if (!CheckPrinters())return;
			if (System.Drawing.Printing.PrinterSettings.InstalledPrinters.Count == 0)
			{
				MessageBox.Show("There is not installed printers!");
				return;
			}
            LoadPageSettingsFromRegistry(this.ThePrintDocument.DefaultPageSettings);
			ThePrintDialog.Document = this.ThePrintDocument;
			// Like the preview, the job starts from a fresh StandardPrintController.
			ThePrintDocument.PrintController = new System.Drawing.Printing.StandardPrintController();
			if (ThePrintDialog.ShowDialog() == DialogResult.OK)
			{
				ThePrintDocument.Print();
			}
		}

        private void SavePageSettingsToRegistry(System.Drawing.Printing.PageSettings ps)
		{
            // OpenSubKey does not create keys, so this depends on LoadPageSettingsFromRegistry
            // having run first. Both menu handlers that reach here do that.
            Microsoft.Win32.RegistryKey k = Microsoft.Win32.Registry.CurrentUser.OpenSubKey
                ("Software\\BelreRia\\PageSettings\\Margins", true);
            k.SetValue("Left", ps.Margins.Left);
            k.SetValue("Top", ps.Margins.Top);
            k.SetValue("Right", ps.Margins.Right);
            k.SetValue("Bottom", ps.Margins.Bottom);
            k.Close();

            k = Microsoft.Win32.Registry.CurrentUser.OpenSubKey
                        ("Software\\BelreRia\\PageSettings", true);
            // Booleans are stored as 1 or 0. The value name "CenterHorisontally" must keep this
            // spelling to match the one LoadPageSettingsFromRegistry reads.
            k.SetValue("Landscape", ps.Landscape ? 1 : 0);
            k.SetValue("Fit2Page", this.bFit2Page ? 1 : 0);
            k.SetValue("CenterHorisontally", this.bCenterHorizontally ? 1 : 0);
            k.SetValue("CenterVertically", this.bCenterVertically ? 1 : 0);
            k.Close();
		}
		
        private void LoadPageSettingsFromRegistry(System.Drawing.Printing.PageSettings ps)
        {
            // CreateSubKey opens the key or creates it. On first run no values exist, so the
            // defaults passed to GetValue apply: the current landscape and margins, and false for
            // the three flags.
            Microsoft.Win32.RegistryKey k = Microsoft.Win32.Registry.CurrentUser.CreateSubKey("Software\\BelreRia\\PageSettings");
            ThePageSetupDialog.Document.DefaultPageSettings.Landscape = (int)k.GetValue("Landscape", ThePageSetupDialog.Document.DefaultPageSettings.Landscape ? 1 : 0) == 0 ? false : true;
            this.bFit2Page = (int)k.GetValue("Fit2Page", 0) == 0 ? false : true;
            this.bCenterHorizontally = (int)k.GetValue("CenterHorisontally", 0) == 0 ? false : true;
            this.bCenterVertically = (int)k.GetValue("CenterVertically", 0) == 0 ? false : true;
            k.Close();

            k = Microsoft.Win32.Registry.CurrentUser.CreateSubKey("Software\\BelreRia\\PageSettings\\Margins");
            // Each margin falls back to the document's current margin, so a missing value leaves
            // the printer default in place.
            ps.Margins.Left = (int)k.GetValue("Left", ThePrintDocument.DefaultPageSettings.Margins.Left);
            ps.Margins.Top = (int)k.GetValue("Top", ThePrintDocument.DefaultPageSettings.Margins.Top);
            ps.Margins.Right = (int)k.GetValue("Right", ThePrintDocument.DefaultPageSettings.Margins.Right);
            ps.Margins.Bottom = (int)k.GetValue("Bottom", ThePrintDocument.DefaultPageSettings.Margins.Bottom);
            k.Close();                                  
        }

		private void ImageToolBar_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			ChildForm ChildForm2=this.ActiveMdiChild as ChildForm;
			// Indexes in the upper half of the image list are the disabled images set by
			// EnableToolBarButon, so a click on a disabled button does nothing.
			if(e.Button.ImageIndex>=(ToolBarImageList.Images.Count+1)/2)return;
			// Copy and Paste are checked by separate ifs before the else-if chain. The Open branch
			// of that chain is not reached for them, because the button can match only one.
			if (e.Button == toolBarCopyButton)		
			{
				menuItemCopy_Click(null,null); 				
			}	
			if (e.Button == toolBarPasteButton) 
			{
				menuItemPaste_Click(null,null); 
			}
			if (e.Button == toolBarFileOpenButton) 
			{
				menuItemOpen_Click(null,null);
			}
			else if (e.Button == toolBarSaveButton) 
			{
				menuItemSave_Click(null,null);
			}
			else if (e.Button == toolBarPrintPreviewButton) 
			{
				menuItemPrintPreview_Click(null,null);
			}
			else if (e.Button == toolBarPrintButton)
			{
				menuItemPrint_Click(null,null);
			}
			else if (e.Button == toolBarUndoButton)
			{
				menuItemUndo_Click(null,null);
			}
			else if (e.Button == toolBarRedoButton)
			{
				menuItemRedo_Click(null,null);
			}
			else if (e.Button == toolBarNewButton)
			{
				menuItemNew_Click(sender,null);
			}
			else if (e.Button == toolBarHistoButton)
			{
				// ChildForm2 is used only for buttons that UpdateToolBar enables when the active
				// child is a ChildForm.
				ChildForm2.menuItemShowHistogram_Click(sender, e);
			}
			else if (e.Button == toolBarRedEyeButton)
			{
				ChildForm2.menuItemRedEye_Click(sender, e);
			}
			else if (e.Button == toolBarRotateButton)
			{
				ChildForm2.RotateRight_Click();
			}
			else if (e.Button == toolBarRotateLeftButton)
			{
				ChildForm2.RotateLeft_Click();
			}
			else if (e.Button == toolBarProparties)
			{
				ChildForm2.ShowProperties();
			}
			else if (e.Button == toolBarDsktopImage)
			{
				ChildForm2.SetDesktop();		
			}
			else if (e.Button == toolBarFit)
			{
				menuItemFit_Click(null, null);		
			}
			// After any action, the active child's cursor is reset to the form's current cursor
			// and the button states are refreshed.
			if (this.ActiveMdiChild != null)
			{
				((ChildForm)this.ActiveMdiChild).Cursor = this.currentCursor;
			}
			UpdateToolBar();
		}
		public void UpdateToolBar()//Updates all buttons status(enabled or disabled)
		{
			// These two buttons are un-pushed on every refresh.
			toolBarFileOpenButton.Pushed = false;
			toolBarNewButton.Pushed = false;
			IDataObject iData = Clipboard.GetDataObject();
			// Paste is enabled only when the clipboard currently holds a bitmap.
			// Mono answers null for an empty clipboard, and knows a copied picture only by its type.
			EnableToolBarButon(toolBarPasteButton,iData != null && iData.GetDataPresent(typeof(Bitmap)));
			EnableToolBarButon(toolBarCopyButton,this.ActiveMdiChild!=null);
			// The print items follow the picture as the Print and Print Preview buttons below do, so
			// their shortcuts do nothing with none open.
			menuItemPageSetup.Enabled = this.ActiveMdiChild is ChildForm;
			menuItemPrintPreview.Enabled = this.ActiveMdiChild is ChildForm;
			menuItemPrint.Enabled = this.ActiveMdiChild is ChildForm;
			// The Image and Colors menus are shown whenever any child is open, including one that
			// is not a ChildForm.
			if (this.ActiveMdiChild != null) // if ChildForms is  open
			{
				menuItemImage.Visible = true;
				menuItemColors.Visible = true;

				System.Type t = this.ActiveMdiChild.GetType();
				if (t == typeof(ChildForm)) // ActiveMdiChile.Type equals ChildForm
				{
					ChildForm chForm = (ChildForm)this.ActiveMdiChild;
					// Save is enabled only for a modified picture.
					if (chForm.Modified) // if image was edited
					{
						EnableToolBarButon(this.toolBarSaveButton, true);
					}
					else
					{
						EnableToolBarButon(this.toolBarSaveButton, false);
					}
					EnableToolBarButon(this.toolBarPrintPreviewButton, true);
					EnableToolBarButon(this.toolBarPrintButton, true);

					// GetOperationName(true) is non-null when there is an operation to undo, and
					// GetOperationName(false) does the same for redo.
					string str = chForm.GetOperationName(true);
					if (str != null)
					{
						EnableToolBarButon(this.toolBarUndoButton, true);
					}
					else
					{
						EnableToolBarButon(this.toolBarUndoButton, false);
					}

					str = chForm.GetOperationName(false);
					if (str != null) // if Redo list is not empty
					{
						EnableToolBarButon(this.toolBarRedoButton, true);
					}
					else
					{
						EnableToolBarButon(this.toolBarRedoButton, false);
					}
					EnableToolBarButon(this.toolBarHistoButton, true);
					EnableToolBarButon(this.toolBarRedEyeButton, true);
					EnableToolBarButon(this.toolBarRotateButton, true);
					EnableToolBarButon(this.toolBarRotateLeftButton, true);
					EnableToolBarButon(this.toolBarDsktopImage, true);
					EnableToolBarButon(this.toolBarFit, true);
					EnableToolBarButon(this.toolBarProparties, true);

	
					return;
				}
				else // ActiveMdiChile.Type isn't equal ChildForm
				{
					EnableToolBarButon(this.toolBarSaveButton,false);
					
					EnableToolBarButon(this.toolBarUndoButton,false);
					EnableToolBarButon(this.toolBarRedoButton,false);
					EnableToolBarButon(this.toolBarPrintPreviewButton,false);
					EnableToolBarButon(this.toolBarPrintButton,false);
					EnableToolBarButon(this.toolBarHistoButton,false);
					EnableToolBarButon(this.toolBarRedEyeButton,false);
					EnableToolBarButon(this.toolBarRotateButton,false);
					EnableToolBarButon(this.toolBarRotateLeftButton,false);
					EnableToolBarButon(this.toolBarDsktopImage,false);				
					EnableToolBarButon(this.toolBarProparties, false);
					EnableToolBarButon(this.toolBarFit, false);
	
					return;
				}
			}
			else // if others Child Forms aren't open
			{
				EnableToolBarButon(this.toolBarSaveButton,false);
				EnableToolBarButon(this.toolBarUndoButton,false);
				EnableToolBarButon(this.toolBarRedoButton,false);
				EnableToolBarButon(this.toolBarPrintPreviewButton,false);
				EnableToolBarButon(this.toolBarPrintButton,false);
				menuItemImage.Visible = false;
				menuItemColors.Visible = false;
				EnableToolBarButon(this.toolBarHistoButton,false);
				EnableToolBarButon(this.toolBarRedEyeButton,false);
				EnableToolBarButon(this.toolBarRotateButton,false);
				EnableToolBarButon(this.toolBarRotateLeftButton,false);
				EnableToolBarButon(this.toolBarDsktopImage,false);
				EnableToolBarButon(this.toolBarProparties, false);
				EnableToolBarButon(this.toolBarFit, false);
			}

		}
		/// <summary>
		/// The image list holds the enabled images in its first half and the disabled ones in its
		/// second half, and (Count + 1) / 2 is the offset between them. With 30 images, enabling a
		/// button at index 19 moves it to 4, and disabling moves it back. Because each index moves
		/// only when it is in the other half, repeated calls change nothing.
		/// </summary>
		private void EnableToolBarButon(System.Windows.Forms.ToolBarButton btn, bool enable)
		{
			if (enable)
			{
				if (btn.ImageIndex >= (ToolBarImageList.Images.Count + 1) / 2)
				{
					btn.ImageIndex -= ((ToolBarImageList.Images.Count + 1) / 2); 
					return;
				}
			}
			else
			{
				if (btn.ImageIndex < (ToolBarImageList.Images.Count + 1) / 2)
				{
					btn.ImageIndex += ((ToolBarImageList.Images.Count + 1) / 2);
					return;
				}

			}
		}

		private void ImageToolBar_ButtonDropDown(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
		}
		private void menuItemLens_Click(object sender, System.EventArgs e)
		{

		}
		protected override void WndProc(ref Message m)
		{
			base.WndProc(ref m);
		}
		private void menuItemShowHelp_Click(object sender, System.EventArgs e)
		{
			// The help file is opened at its table of contents by a relative name.
			Help.ShowHelp(this, "SmartDigitalPhotoHelp.chm", HelpNavigator.TableOfContents);
		
		}
		private void LoadDicom(string strFile)
		{
		}
		private void menuItemLensFactor_Click(object sender, System.EventArgs e)
		{
			// Each factor item sets LensFactor to its number from 2 to 10, and the active child is
			// then asked to update.
			if(sender==menuItemFactor2)this.LensFactor=2;
			if(sender==menuItemFactor3)this.LensFactor=3;
			if(sender==menuItemFactor4)this.LensFactor=4;
			if(sender==menuItemFactor5)this.LensFactor=5;
			if(sender==menuItemFactor6)this.LensFactor=6;
			if(sender==menuItemFactor7)this.LensFactor=7;
			if(sender==menuItemFactor8)this.LensFactor=8;
			if(sender==menuItemFactor9)this.LensFactor=9;
			if(sender==menuItemFactor10)this.LensFactor=10;
			((ChildForm)this.ActiveMdiChild).Update();

		}

		/// <summary>
		/// When the menu opens, only the item that matches LensFactor is checked, and no item is
		/// checked for a value outside 2 to 10.
		/// </summary>
		private void LensMenu_Popup(object sender, System.EventArgs e)
		{
			if (LensFactor == 2)
			{
				menuItemFactor2.Checked = true;
			}
			else
			{
				menuItemFactor2.Checked = false;
			}
			if (LensFactor == 3)
			{
				menuItemFactor3.Checked = true;
			}
			else
			{
				menuItemFactor3.Checked = false;
			}
			if (LensFactor == 4)
			{
				menuItemFactor4.Checked = true;
			}
			else
			{
				menuItemFactor4.Checked = false;
			}
			if (LensFactor == 5)
			{
				menuItemFactor5.Checked= true;
			}
			else
			{
				menuItemFactor5.Checked = false;
			}
			if (LensFactor == 6)
			{
				menuItemFactor6.Checked = true;
			}
			else
			{
				menuItemFactor6.Checked = false;
			}
			if (LensFactor == 7)
			{
				menuItemFactor7.Checked = true;
			}
			else
			{
				menuItemFactor7.Checked = false;
			}
			if (LensFactor == 8)
			{
				menuItemFactor8.Checked = true;
			}
			else
			{
				menuItemFactor8.Checked = false;
			}
			if (LensFactor == 9)
			{
				menuItemFactor9.Checked = true;
			}
			else
			{
				menuItemFactor9.Checked = false;
			}
			if (LensFactor == 10)
			{
				menuItemFactor10.Checked = true;
			}
			else
			{
				menuItemFactor10.Checked = false;
			}
		}
		/// <summary>
		/// This adds an increasing number to StartName until no open ChildForm has that FullName.
		/// Each match restarts the scan, because j is set to -1 and then incremented to 0. With
		/// "Untitled" and "Untitled1" open, the result is "Untitled2". The first free name has no
		/// suffix, and suffixes start at 1 with no separator.
		/// </summary>
		public string PrepareUniqueName(string StartName)
		{
			Form[] AllChildForms = this.MdiChildren;
			string strIndexer = "";
			int i = 1;
			int j;
			if (AllChildForms.Length != 0)
			{
				for (j = 0; j < AllChildForms.Length; j++)
				{
					if (AllChildForms[j] is ChildForm)
					{
						if (((ChildForm)AllChildForms[j]).FullName == StartName + strIndexer)
						{
							strIndexer = i.ToString();
							i++;
							j =  -1;
						}
					}
				}
			}
			return StartName + strIndexer;
		}

		private void menuItemToolBar_Click(object sender, System.EventArgs e)
		{
            if (ImageToolBar.Visible)
            {
                ImageToolBar.Hide();
            }
            else
            {
                ImageToolBar.Show();
            }
		}

		private void menuItemToolPalette_Click(object sender, System.EventArgs e)
		{
            // Clicking the item while the palette is visible hides it.
            if (toolForm != null && toolForm.Visible)
            {
                toolForm.Hide();
                return;
            }
            try
            {
                // When toolForm is null or disposed, Show throws. The catch then creates a new
                // palette at (0, 80), owned by this form.
                toolForm.Show();
            }
            catch
            {
                toolForm = new ToolForm();
                toolForm.Show();
                toolForm.Location = new Point(0, 80);
                toolForm.Owner = this;
            }
		}

		private void menuItemInstrumentPalette_Click(object sender, System.EventArgs e)
		{

		}

		/// <summary>
		/// When the menu opens, the three check marks are synced with the visibility of the
		/// toolbar, the tool palette and the preview panel. A null window shows as unchecked.
		/// </summary>
		private void menuItemToolBars_Popup(object sender, System.EventArgs e)
		{

			if (this.ImageToolBar != null)
			{
				this.menuItemToolBar.Checked = ImageToolBar.Visible;
			}
			else
			{
				this.menuItemToolBar.Checked = false;			
			}
			if (this.toolForm != null)
			{
				menuItemToolPalette.Checked = toolForm.Visible;
			}
			else
			{
				menuItemToolPalette.Checked = false;
			}
			if (this.dockContent != null)
			{
				menuItemImagePreview.Checked = dockContent.Visible;
			}
			else
			{
				menuItemImagePreview.Checked = false;
			}	
		}

		public bool CheckLicense()
		{
			string key=RegistryManager.ReadFromRegistry(Microsoft.Win32.Registry.CurrentUser, MainForm.strDPPath, "LicenseKey", "");
			// A missing value reads as an empty string, so this returns true only for a stored key
			// exactly 14 characters long.
			if (key.Length == 14)
			{
				return true;
			}
			else
			{
				return false;
			}

		}
		private bool CheckRegistration()
		{
		   string keyValue = RegistryManager.ReadFromRegistry(Microsoft.Win32.Registry.LocalMachine, "SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\ProdInfo", "Version", "");
		   // Any non-empty value counts as registered.
		   if (keyValue.Length > 0)
		   {
			   return true;
		   }
		   else
		   {
			   return false;
		   }
		}
		private bool CheckData()
		{
			// The value is read from the local machine registry, dots are turned into dashes and
			// it is upper-cased. Values shorter than 21 characters close the product.
			try
			{
				string keyValue = RegistryManager.ReadFromRegistry(Microsoft.Win32.Registry.LocalMachine, "SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\ProdInfo", "Version", "");
				keyValue = keyValue.Replace(".", "-");
				keyValue = keyValue.ToUpper();
				if (keyValue.Length < 21)
				{
					CloseProduct();
					return false;
				}
				char[] c = new char[keyValue.Length] ;
				int i;
				for (i = 0; i < keyValue.Length; i++)
				{
					c[i] = keyValue[i];
				}
				// Character codes measured from 'A' and shifted by the first character are
				// combined into several numbers. Each number must fall in its range, the dash
				// positions must hold dashes, and any failure or exception closes the product and
				// returns false.
				int in1 = (int)c[0] - 65;
				int add1Year = ((int)c[1] - 65 - in1) * 1000;
				add1Year += ((int)c[2] - 65 - in1) * 100;
				add1Year += ((int)c[3] - 65 - in1) * 10;
				add1Year += (int)c[4] - 65 - in1;

				int in2 = ((int)c[6] - 65 - in1) * 10;
				in2 += (int)c[7] - 65 - in1;

				int in3 = ((int)c[8] - 65 - in1) * 10;
				in3 += (int)c[9] - 65 - in1;
                
                bool bInt = true;
				bInt = bInt & ((add1Year) >= 2003) & (add1Year < 2010);
				bInt = bInt & (in2 > 0) & ( in2 <= 12);
				bInt = bInt & (in3 > 0) & ( in3 <= 31);

                int in4 = (int)c[16] - 65;
				int in5 = (int)c[17] - 65;
                
				int in6 = ((int)c[19] - 65 - in4) * 10;
				in6 += (int)c[20] - 65 - in5;
				if (in6 < 0 || in6 > 99)
                    bInt = false;
				bInt = bInt & ( c[5] == '-') & ( c[10] == '-') & ( c[15] == '-') & ( c[18] == '-');
			
				if (!bInt)
				{
					CloseProduct();
					return false;
				}
				// The value 99 skips the date checks. Any other value goes to CheckeDate, and
				// SaveDate runs only when that check passes.
				if (in6 != 99)
				{
                    if (!CheckeDate(in6))
                        return false;
					SaveDate(in1);
				}
			}
			catch (Exception e)
			{
                CloseProduct();
				return false;
			}
			return true;
		}
    }
}
