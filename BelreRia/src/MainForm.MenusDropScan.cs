/*
 * Keeps part of the main MDI window's behaviour: a registry-backed trial time check, background
 * painting, and routing of Image and Colors menu commands to the active ChildForm. It also handles
 * drag-and-drop opening, the CD writer window and TWAIN scanning. SaveDate encodes the current
 * time into six registry values, and CheckeDate decodes them with the same character shift
 * alongside six more values. During a scan, menuItemCaptureAcquire_Click installs the form as a
 * message filter and disables it. PreFilterMessage then drives the transfer, and EndingScan undoes
 * both steps. Scanned DIBs are located with GetPixelInfo before being opened in new child forms.
 */
#region Using directives

using System;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

using Crownwood.DotNetMagic.Docking;

using Microsoft.Win32;
#endregion	

namespace BelreRia
{
	public partial class MainForm : System.Windows.Forms.Form, IMessageFilter
	{
		/// <summary>
		/// Turns each decimal digit d of the current local time into the character 65 + nShift + d
		/// and writes year, month, day, hour, minute and second as six strings under the ProdInfo
		/// key. CheckeDate later reads them back as the Register values.
		/// </summary>
		private void SaveDate(int nShift) 
		{
			string strYear = "";
			DateTime dt = DateTime.Now;
			int nYear = dt.Year;
			// Each step prepends its character, so strYear[0] comes from the last step and
			// strYear[3] from the first; GetYear reads them back with weights 1000, 100, 10 and 1
			// in that order.
			int nRemain = nYear % 1000;
			char chYear = (char)(nRemain + 65 + nShift);
			strYear = chYear + strYear;
			nYear /= 10;
			nRemain = nYear % 100;
			chYear = (char)(nRemain + 65 + nShift);
			strYear = chYear + strYear;
			
			nYear /= 10;
			nRemain = nYear % 10;
			chYear = (char)(nRemain + 65 + nShift);
			strYear = chYear + strYear;

			nYear /= 10;
			nRemain = nYear ;
			chYear = (char)(nRemain + 65 + nShift);
			strYear = chYear + strYear;

			string strMonth = ConverToString(dt.Month, nShift);
			string strDay = ConverToString(dt.Day, nShift);
			string strHour = ConverToString(dt.Hour, nShift);
			string strMinute = ConverToString(dt.Minute, nShift);
			string strSecond = ConverToString(dt.Second, nShift);
		
			RegistryManager.WriteToRegistry(Registry.LocalMachine, 
				"SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\ProdInfo", "Register1", strYear);
			RegistryManager.WriteToRegistry(Registry.LocalMachine, 
				"SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\ProdInfo", "Register2", strMonth);
			RegistryManager.WriteToRegistry(Registry.LocalMachine, 
				"SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\ProdInfo", "Register3", strDay);
			RegistryManager.WriteToRegistry(Registry.LocalMachine, 
				"SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\ProdInfo", "Register4", strHour);
			RegistryManager.WriteToRegistry(Registry.LocalMachine, 
				"SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\ProdInfo", "Register5", strMinute);
			RegistryManager.WriteToRegistry(Registry.LocalMachine, 
				"SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\ProdInfo", "Register6", strSecond);
		}

		/// <summary>
		/// Builds a two-character code, tens first, then units. Example: nValue 7, nShift 0 gives
		/// units 7 -&gt; 'H' and tens 0 -&gt; 'A', so the result is "AH", and GetValue("AH", 0)
		/// gives 0*10 + 7 = 7.
		/// </summary>
		private string ConverToString(int nValue, int nShift) 
		{
			string strValue = "";
			int nRemain = nValue % 10;
			char chValue = (char)(nRemain + 65 + nShift);
			strValue = chValue + strValue;
			nValue /= 10;
			chValue = (char)(nValue + 65 + nShift);
			strValue = chValue + strValue;

			return strValue;
		}

		/// <summary>
		/// Returns true only when every stored field decodes into range and the current time falls
		/// after the Register time and before the File time plus nDays. Every failing path calls
		/// CloseProduct or CloseTrialProduct first and returns false.
		/// </summary>
		private bool CheckeDate(int nDays) 
		{	
			
			string strCDate1 = RegistryManager.ReadFromRegistry(Registry.LocalMachine, 
				"SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\ProdInfo", "File1", "");
			string strCDate2 = RegistryManager.ReadFromRegistry(Registry.LocalMachine, 
				"SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\ProdInfo", "File2", "");
			string strCDate3 = RegistryManager.ReadFromRegistry(Registry.LocalMachine, 
				"SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\ProdInfo", "File3", "");
			string strCDate4 = RegistryManager.ReadFromRegistry(Registry.LocalMachine, 
				"SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\ProdInfo", "File4", "");
			string strCDate5 = RegistryManager.ReadFromRegistry(Registry.LocalMachine, 
				"SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\ProdInfo", "File5", "");
			string strCDate6 = RegistryManager.ReadFromRegistry(Registry.LocalMachine, 
				"SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\ProdInfo", "File6", "");

			string strDate1 = RegistryManager.ReadFromRegistry(Registry.LocalMachine, 
				"SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\ProdInfo", "Register1", "");
			string strDate2 = RegistryManager.ReadFromRegistry(Registry.LocalMachine, 
				"SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\ProdInfo", "Register2", "");
			string strDate3 = RegistryManager.ReadFromRegistry(Registry.LocalMachine, 
				"SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\ProdInfo", "Register3", "");
			string strDate4 = RegistryManager.ReadFromRegistry(Registry.LocalMachine, 
				"SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\ProdInfo", "Register4", "");
			string strDate5 = RegistryManager.ReadFromRegistry(Registry.LocalMachine, 
				"SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\ProdInfo", "Register5", "");
			string strDate6 = RegistryManager.ReadFromRegistry(Registry.LocalMachine, 
				"SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\ProdInfo", "Register6", "");

			string strVer = RegistryManager.ReadFromRegistry(Registry.LocalMachine,
				"SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\ProdInfo", "Version", "");
			// The shift comes from the first character of Version after dots become dashes and
			// letters are upper-cased: 'A' gives 0, 'C' gives 2. A shift outside 0..27 stops the
			// check before any field is decoded.
			strVer = strVer.Replace(".", "-");
			strVer = strVer.ToUpper();

			int nShift = strVer[0] - 65;
			if(nShift > 27 || nShift < 0) 
			{
				CloseProduct();
				return false;
			}
			// The File values (C prefix) and Register values (R prefix) are decoded with the same
			// shift. Each field must pass its range check before the DateTime constructors below
			// run.
			int nCYear = GetYear(strCDate1, nShift);
			int nRYear = GetYear(strDate1, nShift);
			if(nCYear > 2020 || nCYear < 2003) 
			{
				CloseProduct();
				return false;
			}
			if(nRYear > 2020 || nRYear < 2003) 
			{
				CloseProduct();
				return false;
			}
			int nCMonth = GetValue(strCDate2, nShift);
			int nRMonth = GetValue(strDate2, nShift);
			if(nCMonth > 12 || nCMonth < 1) 
			{
				CloseProduct();
				return false;
			}
			if(nRMonth > 12 || nRMonth < 1) 
			{
				CloseProduct();
				return false;
			}
			int nCDay = GetValue(strCDate3, nShift);
			int nRDay = GetValue(strDate3, nShift);
			if(nCDay > 31 || nCDay < 1) 
			{
				CloseProduct();
				return false;
			}
			if(nRDay > 31 || nRDay < 1) 
			{
				CloseProduct();
				return false;
			}
			
			int nCHour = GetValue(strCDate4, nShift);
			int nRHour = GetValue(strDate4, nShift);
			if(nCHour > 24 || nCHour < 0) 
			{
				CloseProduct();
				return false;
			}
			if(nRHour > 24 || nRHour < 0) 
			{
				CloseProduct();
				return false;
			}

			int nCMinute = GetValue(strCDate5, nShift);
			int nRMinute = GetValue(strDate5, nShift);
			if(nCMinute > 60 || nCMinute < 0) 
			{
				CloseProduct();
				return false;
			}
			if(nRMinute > 60 || nRMinute < 0) 
			{
				CloseProduct();
				return false;
			}

			int nCSecond = GetValue(strCDate6, nShift);
			int nRSecond = GetValue(strDate6, nShift);
			if(nCSecond > 60 || nCSecond < 0) 
			{
				CloseProduct();
				return false;
			}
			if(nRSecond > 60 || nRSecond < 0) 
			{
				CloseProduct();
				return false;
			}
			
			// dtTRegister is the time last saved by SaveDate; dtReg is the start time decoded from
			// the File values.
			DateTime dtCRegister = DateTime.Now;
			DateTime dtTRegister = new DateTime(nRYear, nRMonth, nRDay, nRHour, nRMinute, nRSecond, 0);
			DateTime dtReg = new DateTime(nCYear, nCMonth, nCDay, nCHour, nCMinute, nCSecond, 0);

			DateTime dtCEndDate = dtReg.AddDays(nDays);	

			// Example: if the File values decode to time T and nDays is 30, the check passes only
			// when now is strictly later than the Register time and strictly earlier than T + 30
			// days. Equality with either bound also fails.
			if(dtCRegister <= dtTRegister || dtCEndDate <= dtCRegister) 
			{
				CloseTrialProduct();
				return false;
			}
			
			return true;
		}

		/// <summary>
		/// Reverses SaveDate's year encoding: each character minus 65 minus nShift gives one digit.
		/// The string needs at least four characters, since positions 0 to 3 are read directly.
		/// </summary>
		private int GetYear(string strYear, int nShift) 
		{
			int nYear = (strYear[0] - 65 - nShift) * 1000;
			nYear += (strYear[1] - 65 - nShift) * 100;
			nYear += (strYear[2] - 65 - nShift) * 10;
			nYear += strYear[3] - 65 - nShift;
			return nYear;
		}

		/// <summary>
		/// Two-character form of GetYear: tens digit from index 0, units from index 1.
		/// </summary>
		private int GetValue(string strValue, int nShift) 
		{
			int nVVV = (strValue[0] - 65 - nShift) * 10;
			nVVV += strValue[1] - 65 - nShift;
			return nVVV;
		}

		private void MainForm_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			Color baseColor = System.Drawing.SystemColors.Control;

			// A 10-pixel-wide strip as tall as the toolbar is stored in bgImage on every paint.
			bgImage = new Bitmap(10, this.ImageToolBar.Size.Height, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
			Rectangle grad1 = new Rectangle(0, 0, 10, this.ImageToolBar.Size.Height);
			// The vertical gradient runs from Control + 15 to Control - 30 over the toolbar
			// height. LinearGradientBrush tiles by default, so filling the whole client rectangle
			// repeats that band every toolbar-height pixels down the form.
			System.Drawing.Drawing2D.LinearGradientBrush bs = new  System.Drawing.Drawing2D.LinearGradientBrush(
				new Point(grad1.Left, grad1.Top), new Point(grad1.Left, grad1.Bottom), 
				Color.FromArgb(baseColor.R + 15, baseColor.G + 15, baseColor.B + 15), 
				Color.FromArgb(baseColor.R - 30, baseColor.G - 30, baseColor.B - 30));
	
			Rectangle grad = this.ClientRectangle;
			Graphics g = this.CreateGraphics();
			// Paint parts
			g.FillRectangle(bs, grad);
			// The Graphics and the brush are created on each paint, so both are disposed here.
			g.Dispose();
			bs.Dispose();

			UpdateToolBar(); 
		}
	
		private void ImageToolBar_ParentChanged(object sender, System.EventArgs e)
		{
			
		}

		private void MainForm_MdiChildActivate(object sender, System.EventArgs e)
		{
			UpdateToolBar();
		}

		/// <summary>
		/// Blanks File1 to File6 and shows FormExit modally with ShowTrailExpired false.
		/// CloseTrialProduct does the same with true, which is the only difference between the two.
		/// </summary>
		private void CloseProduct() 
		{
			RegistryManager.WriteToRegistry(Registry.LocalMachine, 
				"SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\ProdInfo", "File1", "");
			RegistryManager.WriteToRegistry(Registry.LocalMachine, 
				"SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\ProdInfo", "File2", "");
			RegistryManager.WriteToRegistry(Registry.LocalMachine, 
				"SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\ProdInfo", "File3", "");
			RegistryManager.WriteToRegistry(Registry.LocalMachine, 
				"SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\ProdInfo", "File4", "");
			RegistryManager.WriteToRegistry(Registry.LocalMachine, 
				"SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\ProdInfo", "File5", "");
			RegistryManager.WriteToRegistry(Registry.LocalMachine, 
				"SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\ProdInfo", "File6", "");
			FormExit dlgConvert = new FormExit();

			dlgConvert.ShowTrailExpired = false;
			dlgConvert.ShowDialog();
		}
		
		private void CloseTrialProduct() 
		{
			RegistryManager.WriteToRegistry(Registry.LocalMachine, 
				"SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\ProdInfo", "File1", "");
			RegistryManager.WriteToRegistry(Registry.LocalMachine, 
				"SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\ProdInfo", "File2", "");
			RegistryManager.WriteToRegistry(Registry.LocalMachine, 
				"SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\ProdInfo", "File3", "");
			RegistryManager.WriteToRegistry(Registry.LocalMachine, 
				"SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\ProdInfo", "File4", "");
			RegistryManager.WriteToRegistry(Registry.LocalMachine, 
				"SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\ProdInfo", "File5", "");
			RegistryManager.WriteToRegistry(Registry.LocalMachine, 
				"SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\ProdInfo", "File6", "");
			FormExit dlgConvert = new FormExit();

			dlgConvert.ShowTrailExpired = true;
			dlgConvert.ShowDialog();
		}

		/// <summary>
		/// With no child open there is no selection, and Crop is left as it is.
		/// </summary>
		private void menuItemImage_Popup(object sender, System.EventArgs e)
		{
			if (ActiveMdiChild == null) return;
			// The exact-type comparison means a subclass of ChildForm is not treated as one here.
			Type ChildType = ActiveMdiChild.GetType(); 
			if (ChildType == typeof(ChildForm)) 
			{
				ChildForm ActiveChild = (ChildForm) ActiveMdiChild;

				// A child without a selection object disables Crop, just as an empty selection
				// does.
				if (ActiveChild.ImageSelection == null) 
				{
					menuItemCrop.Enabled = false;
					return;
				}

				if (ActiveChild.ImageSelection.HasSelection) 
				{
					menuItemCrop.Enabled = true;
				} 
				else 
				{
					menuItemCrop.Enabled = false;
				}
			} 
		}

		/// <summary>
		/// Picks the action by the clicked item's text. Most filters go to OnMenuCommand under the
		/// same name, and dialog-driven ones call the child's own handler. Text with no matching
		/// case does nothing. The sender must be a MenuItem, or the cast throws.
		/// </summary>
		private void menuItemImage_Click(object sender, System.EventArgs e)
		{
			if (ActiveMdiChild == null) return;
			Type ChildType = ActiveMdiChild.GetType(); 
			if (ChildType == typeof(ChildForm)) 
			{
				ChildForm ActiveChild = (ChildForm) ActiveMdiChild;

				// Find the control that the click came from
				string ItemName=((MenuItem)sender).Text;
				
				switch(ItemName) 
				{
					case "Smooth":
						ActiveChild.OnMenuCommand("Smooth", e);
						break;
					case "Blur":
						ActiveChild.OnMenuCommand("Blur", e);
						break;
					case "Blur More":
						ActiveChild.OnMenuCommand("Blur More", e);
						break;
					case "Gausian Blur":
						ActiveChild.OnMenuCommand("Gausian Blur", e);
						break;
					case "Sharpen":
						ActiveChild.OnMenuCommand("Sharpen", e);
						break;
					case "Sharpen More":
						ActiveChild.OnMenuCommand("Sharpen More", e);
						break;
					case "Edge Horizontal":
						ActiveChild.OnMenuCommand("Edge Horizontal", e);
						break;
					case "Edge Vertical":
						ActiveChild.OnMenuCommand("Edge Vertical", e);
						break;
					case "Find All":
						ActiveChild.OnMenuCommand("Find All", e);
						break;
					case "Prewitt":
						ActiveChild.OnMenuCommand("Prewitt", e);
						break;
					case "Sobel":
						ActiveChild.OnMenuCommand("Sobel", e);
						break;
					case "Kirsh":
						ActiveChild.OnMenuCommand("Kirsh", e);
						break;
					case "Edge Enhance":
						ActiveChild.OnMenuCommand("Edge Enhance", e);
						break;
					case "Median Cut":
						ActiveChild.OnMenuCommand("Median Cut", e);
						break;
					case "Median Horizontal":
						ActiveChild.OnMenuCommand("Median Horizontal", e);
						break;
					case "Median Vertical":
						ActiveChild.OnMenuCommand("Median Vertical", e);
						break;
					case "Emboss Laplacian":
						// The menu text and the command name differ here: "Emboss Laplacian" is
						// sent as "Emboss".
						ActiveChild.OnMenuCommand("Emboss", e);
						break;
					case "Horizontal":
						// Flip, rotate, resize, crop and similar handlers get the original sender
						// and arguments.
						ActiveChild.menuItemFlipHorizontal_Click(sender, e);
						break;
					case "Vertical":
						ActiveChild.menuItemFlipVertical_Click(sender, e);
						break;
					case "Rotate":
						ActiveChild.menuItemRotate_Click(sender, e);
						break;
					case "Resize":
						ActiveChild.menuItemResize_Click(sender, e);
						break;
					case "Crop":
						ActiveChild.menuItemCrop_Click(sender, e);
						break;
					case "Arithmetic":
						ActiveChild.menuItemArithmetic_Click(sender, e);
						break;
					case "Alpha Blending":
						ActiveChild.menuItemAlphaBlending_Click(sender, e);
						break;
					case "Average Custom":
						// The four custom blur entries share one child handler and pass their name
						// as the sender so it can tell them apart.
						ActiveChild.menuItemBlurCustom_Click("Average Custom", e);
						break;
					case "Blur Custom":
						ActiveChild.menuItemBlurCustom_Click("Blur Custom", e);
						break;
					case "Gausian Blur Custom":
						ActiveChild.menuItemBlurCustom_Click("Gausian Blur Custom", e);
						break;
					case "Unsharp Mask":
						ActiveChild.menuItemBlurCustom_Click("Unsharp Mask", e);
						break;
					case "Edge Threshold":
						ActiveChild.menuItemEdgeTrshold_Click(sender, e);
						break;
					case "Median Custom":
						ActiveChild.menuItemMedianCustom_Click(sender, e);
						break;
					case "Mosaic":
						ActiveChild.menuItemMosaic_Click(sender, e);
						break;
					case "Twirl":
						ActiveChild.menuItemTwirl_Click(sender, e);
						break;
					case "Cylinder":
						ActiveChild.menuItemCylinder_Click(sender, e);
						break;
					case "Ripples":
						ActiveChild.menuItemRipples_Click(sender, e);
						break;
					case "User Defined":
						ActiveChild.menuItemCustom_Click(sender, e);
						break;					
					case "Purple Fringing":
						ActiveChild.OnMenuCommand("Purple Fringing", e);
						break;
					case "Levels":
						// "Levels" in this menu runs "Auto Levels". The Colors menu's "Levels"
						// instead opens the histogram levels dialog, so which one runs depends on
						// which Click handler the item is wired to.
						ActiveChild.OnMenuCommand("Auto Levels", e);
						break;
					case "Noise Reduction":
						ActiveChild.OnMenuCommand("Noise Reduction", e);
						break;
				}

			}
		}

		/// <summary>
		/// Same dispatch pattern as menuItemImage_Click, for the Colors menu.
		/// </summary>
		private void menuItemColors_Click(object sender, System.EventArgs e)
		{
			// Forward command onto target form
			if (ActiveMdiChild == null) return;
			Type ChildType = ActiveMdiChild.GetType(); 
			if (ChildType == typeof(ChildForm)) 
			{
				ChildForm ActiveChild = (ChildForm) ActiveMdiChild;

				// Find the control that the click came from
				string ItemName=((MenuItem)sender).Text;
				
				switch(ItemName) 
				{
					case "Gray Scale":
						ActiveChild.OnMenuCommand("Gray Scale", e);
						break;
					case "Invert Image":
						// "Invert Image" is sent as the command "Invert".
						ActiveChild.OnMenuCommand("Invert", e);
						break;
					case "Equalization":
						ActiveChild.OnMenuCommand("Equalization", e);
						break;
					case "Stretch":
						ActiveChild.OnMenuCommand("Stretch", e);
						break;
					case "Brightness":
						// Brightness and Contrast share one child method, as do Color Balance and
						// Gamma, each selected by the string passed as sender.
						ActiveChild.menuItemBrightnessContrast("Brightness", e);
						break;
					case "Contrast":
						ActiveChild.menuItemBrightnessContrast("Contrast", e);
						break;
					case "Hue/Saturation/Lightness":
						ActiveChild.menuItemHSL_Click(sender, e);
						break;
					case "Color Balance":
						ActiveChild.menuItemGammaColor("Color Balance", e);
						break;
					case "Gamma":
						ActiveChild.menuItemGammaColor("Gamma", e);
						break;
					case "Posterize":
						ActiveChild.menuItemPosterize_Click(sender, e);
						break;					
					case "Solarize":
						ActiveChild.menuItemSolarize_Click(sender, e);
						break;
					case "Histogram":
						ActiveChild.menuItemShowHistogram_Click(sender, e);
						break;
					case "Threshold":
						ActiveChild.menuItemHistogramTreshold_Click(sender, e);
						break;
					case "Curves":
						ActiveChild.menuItemHistogramCurves_Click(sender, e);
						break;
					case "Levels":
						ActiveChild.menuItemHistogramLevels_Click(sender, e);
						break;
					case "Pseudo Coloring":
						ActiveChild.menuItemPseudoColor_Click(sender, e);
						break;
					case "Red Eye Remover":
						ActiveChild.menuItemRedEye_Click(sender, e);					
						break;
				}
			}

		}

		private void MainForm_Deactivate(object sender, System.EventArgs e)
		{
			this.BackgroundImage = null;
		}

		private void MainForm_Activated(object sender, System.EventArgs e)
		{
			this.BackgroundImage = null;
			// A null active child passes the check below, but an active child of any other type
			// makes this direct cast throw InvalidCastException.
			ChildForm FormCh = (ChildForm)ActiveMdiChild;
			if(FormCh != null) 
			{
				FormCh.Refresh();
			}
		}

		private void pictureBox1_Click(object sender, System.EventArgs e)
		{
	
		}

		private void MainForm_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
		}

		private void MainForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// The CD writer's OnExit runs only while its window is visible.
			if (formCDWr != null && formCDWr.Visible) 
			{
				formCDWr.OnExit();
			}	
		}
		private void menuItemImagePreview_Click(object sender, System.EventArgs e)
		{
				
			// Acts as a toggle: a visible preview panel is hidden, a hidden one is shown again,
			// and the first use builds the docking windows.
			if (ImageListControl != null && ImageListControl.Visible) 
			{
				_manager.HideContent(dockContent);
				return;
			} 
		
			try 
			{
				if (ImageListControl != null) 
				{
					_manager.ShowContent(dockContent);
				} 
				else 
				{
					CreateDockingWindows();
				} 
			} 
			catch (Exception ex) 
			{
				// Any failure while showing or creating the panel is reported in a message box
				// instead of propagating.
				MessageBox.Show(ex.Message); 
			}		
		}

		private void MainForm_DragEnter(object sender, System.Windows.Forms.DragEventArgs e)
		{
			string[] strArray = e.Data.GetFormats(false);
			
			// autoConvert true lets a source offering a convertible format still count as a
			// bitmap.
			object objBitmapData = e.Data.GetData("System.Drawing.Bitmap", true);
			bool bHasBitmapStreamFormat = (objBitmapData != null);

		
			if(e.Data.GetDataPresent(DataFormats.FileDrop) ||
				e.Data.GetDataPresent(typeof(System.Drawing.Imaging.Metafile)) ||
				e.Data.GetDataPresent(typeof(System.Drawing.Bitmap)) ||
				bHasBitmapStreamFormat) 
			{			
				// Move is set first, but the if/else below always overwrites it. The final effect
				// is Copy when Copy is allowed and bit 8 of KeyState (the Ctrl key) is down, and
				// All otherwise.
				if((e.AllowedEffect & DragDropEffects.Move) != 0) 
				{
					e.Effect = DragDropEffects.Move;
				}

				if((e.AllowedEffect & DragDropEffects.Copy) != 0 && (e.KeyState & 8) != 0) 
				{
					e.Effect = DragDropEffects.Copy;
				}
				else 
				{
					e.Effect = DragDropEffects.All;
				}
			}
		}

		private void MainForm_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
		{
			try 
			{
				if(e.Data.GetDataPresent(DataFormats.FileDrop)) 
				{
					string[] strFileList = (string[])e.Data.GetData(DataFormats.FileDrop);
					foreach(string strExeFile in strFileList) 
					{
						// Files open in list order, and the loop stops at the first file
						// OpenNewPictureForm rejects, leaving the rest unopened.
						if(!OpenNewPictureForm(strExeFile, null)) 
						{
							break;
						}
					}
				} 
				else 
				{
					Bitmap bitmap = null;
					if(e.Data.GetDataPresent(typeof(System.Drawing.Imaging.Metafile))) 
					{
						// A metafile is rasterised into a new Bitmap before opening.
						bitmap = new Bitmap((Image)e.Data.GetData(typeof(System.Drawing.Imaging.Metafile)));
					} 
					else if(e.Data.GetDataPresent(typeof(System.Drawing.Bitmap))) 
					{
						bitmap = (Bitmap)e.Data.GetData(typeof(System.Drawing.Bitmap));					
					}
					// An empty path with a bitmap opens the image without a source file.
					OpenNewPictureForm("", bitmap);
				}
			} catch (Exception ex) 
			{
				MessageBox.Show(ex.Message);
			}
		}

		private void MainForm_DragOver(object sender, System.Windows.Forms.DragEventArgs e)
		{

		}

		private void menuItemProperty_Click(object sender, System.EventArgs e)
		{
			if (ActiveMdiChild != null) 
			{
				ChildForm fc = (ChildForm)ActiveMdiChild;
				if(fc != null) 
				{
					fc.ShowProperties();
				}
			}		
		}

		private void menuItemWriteToCD_Click(object sender, System.EventArgs e)
		{
			try 
			{
				// Any exception while creating the burner or its window is taken as a missing
				// recorder: a warning is shown and bEnableCD is cleared.
				XPBurn.XPBurnCD xpCD = new XPBurn.XPBurnCD();
				bEnableCD = true;
				formCDWr = new FormCDWriter(xpCD);
				// Setting Owner makes the writer window an owned form of the main window, so it
				// stays above it and closes with it.
				formCDWr.Owner = this;
				formCDWr.Show();
			} 
			catch 
			{
				MessageBox.Show("Missing CDR/CDRW drive!", "Smart Digital Photo", 
					MessageBoxButtons.OK, MessageBoxIcon.Warning);
				bEnableCD = false;
				return;
			}
		}

		private void menuItemCaptureSelectSource_Click(object sender, System.EventArgs e)
		{
			twain.Select();
		}

		private void menuItemCaptureAcquire_Click(object sender, System.EventArgs e)
		{
			// bMsgFilter keeps the filter from being added twice. The form stays disabled until
			// EndingScan removes the filter.
			if (!bMsgFilter)
			{
				this.Enabled = false;
				bMsgFilter = true;
				Application.AddMessageFilter(this);
			}
			twain.Acquire();
		}

		/// <summary>
		/// Every queued message passes through the TWAIN source first. Returning true marks a TWAIN
		/// message as consumed.
		/// </summary>
		bool IMessageFilter.PreFilterMessage(ref Message m)
		{
			string strDirectory = "";
			TwainCommand Cmd = twain.PassMessage(ref m);
			// Non-TWAIN messages return false so normal dispatch continues.
			if (Cmd == TwainCommand.Not)
				return false;

			switch (Cmd)
			{
				case TwainCommand.CloseRequest:
					EndingScan();
					twain.CloseSrc();
					break;
				case TwainCommand.CloseOk:
					EndingScan();
					twain.CloseSrc();
					break;
				case TwainCommand.TransferReady:
				{
					// Cancelling the import dialog ends the scan and closes the source without
					// transferring anything.
					TwainImportDialog dlgImport = new TwainImportDialog();
					if( dlgImport.ShowDialog() != DialogResult.OK )
					{
						EndingScan();
						twain.CloseSrc();
						return true;
					}
					if( !dlgImport.ImportInDP )
					{
						int nIndex = dlgImport.cbFormat.SelectedIndex;
						ImageFormat imformat = ImageFormat.Bmp;
						// Combo index 0 to 3 selects JPEG, TIFF, BMP or PNG. Any other index keeps
						// the BMP default.
						switch( nIndex )
						{
							case 0: imformat = ImageFormat.Jpeg;break;
							case 1: imformat = ImageFormat.Tiff;break;
							case 2: imformat = ImageFormat.Bmp;break;
							case 3: imformat = ImageFormat.Png;break;							
						}

						int nCompression = 0;
						// Only JPEG asks for a compression value; every other format passes 0.
						if( imformat == ImageFormat.Jpeg )
						{
							JPGOptions opt = new JPGOptions();
							opt.ShowDialog();
							nCompression = opt.compression;
						}
						strDirectory = dlgImport.Directory;
						// The dlgImaport field is reused: it is configured with the target folder,
						// name, format, compression and TWAIN object, then shown modally before
						// the scan ends.
						dlgImaport.ImageDirectory = dlgImport.Directory;
						dlgImaport.ImageName = dlgImport.ImageName;
						dlgImaport.Format = imformat;
						dlgImaport.Compression = nCompression;
						dlgImaport.mainForm = this;
						dlgImaport.twain = twain;
						dlgImaport.ShowDialog();
						EndingScan();
						twain.CloseSrc();
						return true;
					}
					else
					{
						// The source is closed right after the transfer, before any image is
						// decoded, so the loop works only on the returned memory handles.
						ArrayList ptrs = twain.TransferPictures();
						EndingScan();
						twain.CloseSrc();
						for( int i = 0 ; i < ptrs.Count ; i ++ )
						{
							IntPtr mem = (IntPtr)ptrs[i];
							// GlobalLock yields a pointer to the packed DIB, whose
							// BITMAPINFOHEADER comes first.
							bmpptr = GlobalLock(mem);
							pixptr = GetPixelInfo(bmpptr);
							IntPtr bitmap = System.IntPtr.Zero;
							// If GDI+ cannot build a bitmap from the header and pixel pointers,
							// the filter returns false at once.
							int status = Gdip.GdipCreateBitmapFromGdiDib(bmpptr, pixptr, ref bitmap);
							if (status != 0 || bitmap == System.IntPtr.Zero)
							{
								return false;
							}
							Bitmap b = WithStream(bmpptr);
							OpenNewPictureForm("", b);	
							// Each handle is freed only after its image has been copied into a
							// Bitmap and opened.
							GlobalFree(mem);
							mem = IntPtr.Zero;
						}
					
					}
				}
					break;
				case TwainCommand.DeviceEvent:
					break;
			}
			if( ImageListControl != null && ImageListControl.Visible && strDirectory == ImageListControl.fileListControl.Path) 
			{
				ImageListControl.fileListControl.Refresh();
			}
			return true;
		}

		/// <summary>
		/// Does nothing unless a scan installed the filter. Otherwise it removes the filter,
		/// re-enables the form and brings it to the front.
		/// </summary>
		private void EndingScan()
		{
			if (bMsgFilter)
			{
				Application.RemoveMessageFilter(this);
				bMsgFilter = false;
				this.Enabled = true;
				this.Activate();
			}
		}

		/// <summary>
		/// Marshals a formatted object into a byte array and throws ArgumentException if the array
		/// is shorter than Marshal.SizeOf. The array is pinned so the garbage collector cannot move
		/// it while StructureToPtr writes through the raw address.
		/// </summary>
		private static void RawSerializeInto( object anything , byte[] datas )
		{
			int len = Marshal.SizeOf(anything) ;
			if(len > datas.Length )
			{
				throw new ArgumentException(" buffer too small " , " byte[] datas ") ;
			}

			GCHandle handle = GCHandle.Alloc( datas , GCHandleType.Pinned) ;
   
			// handle.AddrOfPinnedObject() turn the memory ptr into IntPtr
			IntPtr ipt = handle.AddrOfPinnedObject() ;
   
			Marshal.StructureToPtr(anything , ipt , false) ; 
  
			handle.Free() ; 
		}
	
		/// <summary>
		/// Returns the address of the pixel bits in a packed DIB: the header address plus biSize
		/// plus the palette bytes. As a side effect it stores the image size in bmprect.
		/// </summary>
		public IntPtr GetPixelInfo(IntPtr bmpptr)
		{
			BITMAPINFOHEADER bi = new BITMAPINFOHEADER();
			Marshal.PtrToStructure(bmpptr,bi);
			bmprect.X=0;
			bmprect.Y=0;
			bmprect.Width=bi.biWidth;
			bmprect.Height=bi.biHeight;
			// When biSizeImage is zero it is derived from 32-bit-aligned rows. Example: width 3 at
			// 24 bpp gives 72 bits, (72 + 31) & ~31 = 96 bits, so 12 bytes per row, times
			// biHeight.
			if (bi.biSizeImage ==0)
				bi.biSizeImage = ((bi.biWidth * bi.biBitCount + 31) & ~31) / 8
					* bi.biHeight;

			// With biClrUsed zero, images of 8 bpp or less get 2^biBitCount palette entries.
			// Example: 8 bpp gives 256 entries.
			int palletSize = bi.biClrUsed ;
			if (palletSize == 0 && bi.biBitCount <= 8)
				palletSize = (1 << bi.biBitCount);

			// Each palette entry is 4 bytes. Example: biSize 40 and 256 entries put the bits 40 +
			// 1024 = 1064 bytes past bmpptr.
			palletSize = palletSize * 4 + bi.biSize + (int)(IntPtr)bmpptr;
			IntPtr result = (IntPtr)palletSize;
			return result;
		}


    }
}
