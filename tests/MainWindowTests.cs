using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using BelreRia;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The start and the main window's File, View and Help jobs, driven through MainForm's menus.
	/// </summary>
	public class MainWindowTests
	{
		static Color Red = Color.FromArgb(200, 40, 40);

		[Fact]
		public void WindowOpensWithMenusToolbarPaletteStatusBarAndPreview()
		{
			MainForm frmMain = TestApp.Start();
			Assert.Equal(new[] { "File", "Edit", "View", "Image", "Colors", "Capture", "Help" },
				frmMain.Menu.MenuItems.Cast<MenuItem>().Select(mi => mi.Text));
			Assert.False(TestApp.Find(frmMain.Menu, "Image").Visible);
			Assert.True(frmMain.ImageToolBar.Visible);
			Assert.True(frmMain.toolForm.Visible);
			Assert.Same(frmMain, frmMain.toolForm.Owner);
			Assert.True(frmMain.statusBar.Visible);
			Assert.True(frmMain.ImageListControl.Visible);
			Assert.Same(frmMain, frmMain.ImageListControl.Parent);
			Assert.Equal(DockStyle.Right, frmMain.ImageListControl.Dock);
			// The preview's folder tree opens down to a folder of pictures. With no CD drive here nothing is
			// on a CD: the files are not greyed, Copy takes them and a file dragged in is moved. A picture
			// double-clicked opens.
			string strFile = TestApp.WritePicture("preview" + Guid.NewGuid().ToString("N") + ".png", 8, 8, (x, y) => Red, ImageFormat.Png);
			FileListControl ctlFiles = frmMain.ImageListControl.fileListControl;
			TreeNode node = frmMain.ImageListControl.treeView.Nodes.Cast<TreeNode>().Single(n => n.Text == "/.");
			foreach (string strName in TestApp.Dir.Split('/').Skip(1))
			{
				node.Expand();
				node = node.Nodes.Cast<TreeNode>().Single(n => n.Text == strName);
			}
			frmMain.ImageListControl.treeView.SelectedNode = node;
			Application.DoEvents();
			ctlFiles.FocusedItem = ctlFiles.Items.Cast<ListViewItem>().Single(item => item.Text == Path.GetFileName(strFile));
			ctlFiles.FocusedItem.Selected = true;
			Assert.NotEqual(SystemColors.GrayText, ctlFiles.FocusedItem.ForeColor);
			Raise(ctlFiles.ContextMenu, "OnPopup", EventArgs.Empty);
			ctlFiles.ContextMenu.MenuItems.Cast<MenuItem>().Single(mi => mi.Text == "Copy").PerformClick();
			Assert.Equal(strFile, Path.GetFullPath(((string[])Clipboard.GetDataObject().GetData(DataFormats.FileDrop)).Single().Replace("\\", "/")));
			DragEventArgs args = new DragEventArgs(new DataObject(DataFormats.FileDrop, new[] { strFile }), 0, 10, 10,
				DragDropEffects.Copy | DragDropEffects.Move, DragDropEffects.None);
			Raise(ctlFiles, "OnDragEnter", args);
			Assert.Equal(DragDropEffects.Move, args.Effect);
			Raise(ctlFiles, "OnDoubleClick", EventArgs.Empty);
			Assert.Equal(strFile, Path.GetFullPath(((ChildForm)frmMain.ActiveMdiChild).FullName.Replace("\\", "/")));
			TestApp.Close(frmMain);
		}

		[Fact]
		public void NewMakesAPictureOfTheChosenSizeColourAndName()
		{
			MainForm frmMain = TestApp.Start();
			TestApp.Answer<NewImageForm>(dlg =>
			{
				TestApp.Field<TextBox>(dlg, "tbWidth").Text = "50";
				TestApp.Field<TextBox>(dlg, "tbHeight").Text = "20";
				TestApp.Field<TextBox>(dlg, "tbName").Text = "Sky";
				TestApp.Field<RadioButton>(dlg, "rbWhite").Checked = true;
				TestApp.Field<Button>(dlg, "btnOK").PerformClick();
			});
			TestApp.Click(frmMain, "File", "New");
			ChildForm chForm = (ChildForm)frmMain.ActiveMdiChild;
			Assert.Equal(new Size(50, 20), chForm.Bitmap.Size);
			Assert.Equal(Color.White.ToArgb(), chForm.Bitmap.GetPixel(25, 10).ToArgb());
			Assert.Equal("Sky", chForm.FullName);
			TestApp.Close(frmMain);
		}

		[Fact]
		public void OpenReadsEachPictureTypeAndRefusesOthers()
		{
			MainForm frmMain = TestApp.Start();
			ImageFormat[] arFormats = { ImageFormat.Bmp, ImageFormat.Jpeg, ImageFormat.Gif, ImageFormat.Tiff, ImageFormat.Png };
			string[] arExtensions = { "bmp", "jpg", "gif", "tif", "png" };
			for (int i = 0; i < arFormats.Length; i++)
			{
				string strFile = TestApp.WritePicture("open" + Guid.NewGuid().ToString("N") + "." + arExtensions[i], 24, 16, (x, y) => Red, arFormats[i]);
				TestApp.Answer(FileDialogHost, frm => AnswerFileDialog(frm, strFile));
				TestApp.Click(frmMain, "File", "Open");
				ChildForm chForm = (ChildForm)frmMain.ActiveMdiChild;
				Assert.Equal(strFile, chForm.FullName);
				Assert.Equal(new Size(24, 16), chForm.Bitmap.Size);
				Color color = chForm.Bitmap.GetPixel(12, 8);
				Assert.True(Math.Abs(color.R - Red.R) < 16 && Math.Abs(color.G - Red.G) < 16 && Math.Abs(color.B - Red.B) < 16, arExtensions[i] + " " + color);
			}
			string strText = Path.Combine(TestApp.Dir, "note.txt");
			File.WriteAllText(strText, "not a picture");
			string strMessage = null;
			TestApp.AnswerMessageBox(s => strMessage = s);
			Assert.False(frmMain.OpenNewPictureForm(strText, null));
			Assert.Contains("Unsupported file format!", strMessage);
			Assert.Equal(arFormats.Length, frmMain.MdiChildren.Length);
			TestApp.Close(frmMain);
		}

		[Fact]
		public void RecentFilesListTheLastOpenedFirstAndOpenAgain()
		{
			MainForm frmMain = TestApp.Start();
			string strFirst = TestApp.WritePicture("recent" + Guid.NewGuid().ToString("N") + ".bmp", 8, 8, (x, y) => Red, ImageFormat.Bmp);
			string strSecond = TestApp.WritePicture("recent" + Guid.NewGuid().ToString("N") + ".png", 8, 8, (x, y) => Red, ImageFormat.Png);
			TestApp.Open(frmMain, strFirst);
			TestApp.Open(frmMain, strSecond);
			Assert.True(TestApp.Find(frmMain.Menu, "File", "1 " + strSecond).Visible);
			Assert.True(TestApp.Find(frmMain.Menu, "File", "2 " + strFirst).Visible);
			TestApp.Click(frmMain, "File", "2 " + strFirst);
			Assert.Equal(3, frmMain.MdiChildren.Length);
			Assert.StartsWith(strFirst, ((ChildForm)frmMain.ActiveMdiChild).FullName);
			// A new window reads the list back from the settings.
			MainForm frmNext = TestApp.Start();
			Assert.True(TestApp.Find(frmNext.Menu, "File", "1 " + strFirst).Visible);
			TestApp.Close(frmNext);
			TestApp.Close(frmMain);
		}

		[Fact]
		public void DroppedFilesOpenEachInAWindow()
		{
			MainForm frmMain = TestApp.Start();
			string[] arFiles = { TestApp.WritePicture("drop1.bmp", 8, 8, (x, y) => Red, ImageFormat.Bmp),
				TestApp.WritePicture("drop2.png", 8, 8, (x, y) => Red, ImageFormat.Png) };
			DragEventArgs args = new DragEventArgs(new DataObject(DataFormats.FileDrop, arFiles), 0, 10, 10,
				DragDropEffects.Copy | DragDropEffects.Move, DragDropEffects.None);
			Raise(frmMain, "OnDragEnter", args);
			Assert.NotEqual(DragDropEffects.None, args.Effect);
			Raise(frmMain, "OnDragDrop", args);
			Assert.Equal(arFiles, frmMain.MdiChildren.Select(frm => ((ChildForm)frm).FullName).OrderBy(s => s));
			TestApp.Close(frmMain);
		}

		[Fact]
		public void CloseClosesTheActivePicture()
		{
			MainForm frmMain;
			ChildForm chForm = TestApp.StartWithPicture(out frmMain);
			TestApp.Click(frmMain, "File", "Close");
			Assert.True(chForm.IsDisposed);
			Assert.Empty(frmMain.MdiChildren);
			TestApp.Close(frmMain);
		}

		[Fact]
		public void ExitClosesTheMainWindow()
		{
			MainForm frmMain;
			TestApp.StartWithPicture(out frmMain);
			TestApp.Click(frmMain, "File", "Exit");
			Assert.True(frmMain.IsDisposed);
		}

		[Fact]
		public void ZoomItemsShowTheRatioOfTheirCaptionAndFitFillsTheWorkArea()
		{
			MainForm frmMain;
			ChildForm chForm = TestApp.StartWithPicture(out frmMain);
			for (int i = 2; i <= 10; i++)
			{
				TestApp.Click(frmMain, "View", "Zoom In", i + ":1");
				Assert.Equal(i, chForm.ZoomFactor, 4);
				TestApp.Click(frmMain, "View", "Zoom Out", "1:" + i);
				Assert.Equal(1.0 / i, chForm.ZoomFactor, 4);
			}
			TestApp.Click(frmMain, "View", "Normal Viewing (1:1)");
			Assert.Equal(1, chForm.ZoomFactor, 4);
			TestApp.Click(frmMain, "View", "Fit to work area");
			Size szWork = frmMain.Controls.OfType<MdiClient>().Single().ClientSize - (chForm.Size - chForm.ClientSize);
			Assert.True(chForm.ZoomFactor > 1);
			Assert.True(Math.Abs(40 * chForm.ZoomFactor - szWork.Width) < 1 || Math.Abs(30 * chForm.ZoomFactor - szWork.Height) < 1);
			Assert.Equal(new Size((int)(40 * chForm.ZoomFactor), (int)(30 * chForm.ZoomFactor)), chForm.ClientSize);
			TestApp.Close(frmMain);
		}

		[Fact]
		public void ToolbarButtonsAreEnabledByTheOpenPicture()
		{
			MainForm frmMain = TestApp.Start();
			string[] arPictureButtons = { "Save", "Print Preview", "Print", "Undo", "Redo", "Red Eye Remover", "Rotate Left",
				"Rotate Right", "Histogram", "Set as desktop image", "Image Properties", "Zoom to fit in work area", "Copy" };
			Assert.True(ButtonEnabled(frmMain, "New Image") && ButtonEnabled(frmMain, "Open File"));
			Assert.All(arPictureButtons, strTip => Assert.False(ButtonEnabled(frmMain, strTip), strTip));
			ChildForm chForm = TestApp.Open(frmMain, TestApp.WritePicture("tools.bmp", 40, 30, (x, y) => Red, ImageFormat.Bmp));
			Assert.All(arPictureButtons.Skip(5), strTip => Assert.True(ButtonEnabled(frmMain, strTip), strTip));
			Assert.True(ButtonEnabled(frmMain, "Print") && !ButtonEnabled(frmMain, "Save") && !ButtonEnabled(frmMain, "Undo"));
			// A click on an enabled button does its job: Fit zooms the picture.
			Raise(frmMain.ImageToolBar, "OnButtonClick", new ToolBarButtonClickEventArgs(Button(frmMain, "Zoom to fit in work area")));
			Assert.True(chForm.ZoomFactor > 1);
			TestApp.Click(frmMain, "File", "Close");
			Assert.All(arPictureButtons, strTip => Assert.False(ButtonEnabled(frmMain, strTip), strTip));
			// The print shortcuts, shown by the File menu while the picture was open, now do nothing.
			foreach (Keys keys in new[] { Keys.Control | Keys.R, Keys.Control | Keys.Shift | Keys.P, Keys.Control | Keys.P })
			{
				Assert.False(Shortcut(frmMain, keys), keys.ToString());
			}
			TestApp.Close(frmMain);
		}

		[Fact]
		public void ToolBarToolPaletteAndImagePreviewToggle()
		{
			MainForm frmMain = TestApp.Start();
			string[] arItems = { "Tool Bar", "Tool Palette", "Image Preview" };
			Func<Control>[] arWindows = { () => frmMain.ImageToolBar, () => frmMain.toolForm, () => frmMain.ImageListControl };
			foreach (bool bShown in new[] { false, true })
			{
				for (int i = 0; i < arItems.Length; i++)
				{
					TestApp.Click(frmMain, "View", "Tool Bars and Panels", arItems[i]);
					Assert.Equal(bShown, arWindows[i]().Visible);
					Popup(frmMain, "View", "Tool Bars and Panels");
					Assert.Equal(bShown, TestApp.Find(frmMain.Menu, "View", "Tool Bars and Panels", arItems[i]).Checked);
				}
			}
			TestApp.Close(frmMain);
		}

		/// <summary>
		/// Page Setup, Print Preview and Print on the CUPS PDF printer that .ci/run sets up: the choices
		/// are kept and place a 120 x 80 px picture at 96 dpi (90 x 60 pt) alike in the preview and the
		/// PDF: at the default top-left margin (72 pt), in the middle of the page, or fitted between a
		/// left margin of 10 mm (28 pt) and the others.
		/// </summary>
		[Fact]
		public void PageSetupPreviewAndPrintGoToThePdfPrinter()
		{
			MainForm frmMain;
			TestApp.StartWithPicture(out frmMain, 120, 80);
			for (int i = 0; i < 3; i++)
			{
				TestApp.Answer<PageSetupDlg>(dlg =>
				{
					TestApp.Field<CheckBox>(dlg, "checkHCenter").Checked = i == 1;
					TestApp.Field<CheckBox>(dlg, "checkVCenter").Checked = i == 1;
					TestApp.Field<CheckBox>(dlg, "checkFit").Checked = i == 2;
					if (i == 2)
						TestApp.Field<TextBox>(dlg, "textMLeft").Text = "10";
					TestApp.Field<Button>(dlg, "btOK").PerformClick();
				});
				TestApp.Click(frmMain, "File", "Page Setup");
				Bitmap bmpPreview = null;
				TestApp.Answer<PrintPreviewDialog>(dlg =>
				{
					for (DateTime dtEnd = DateTime.Now.AddSeconds(5); bmpPreview == null && DateTime.Now < dtEnd; Thread.Sleep(50))
					{
						Application.DoEvents();
						PreviewPageInfo[] arPages = TestApp.Field<PreviewPageInfo[]>(dlg.PrintPreviewControl, "page_infos");
						bmpPreview = arPages == null ? null : new Bitmap(arPages[0].Image);
					}
					dlg.Close();
				});
				TestApp.Click(frmMain, "File", "Print Preview");
				// The preview's page has a pixel a hundredth of an inch, 0.72 pt.
				SizeF szPage = new SizeF(bmpPreview.Width * 0.72f, bmpPreview.Height * 0.72f);
				RectangleF rcExpected = new[] { new RectangleF(72, 72, 90, 60), new RectangleF((szPage.Width - 90) / 2, (szPage.Height - 60) / 2, 90, 60),
					RectangleF.FromLTRB(28, 72, szPage.Width - 72, szPage.Height - 72) }[i];
				foreach (RectangleF rcPlaced in new[] { Placement(bmpPreview, 0.72f), Placement(PrintedPage(frmMain), 1) })
				{
					Assert.True(RectangleF.Inflate(rcExpected, 1.5f, 1.5f).Contains(rcPlaced) && rcPlaced.Contains(RectangleF.Inflate(rcExpected, -1.5f, -1.5f)), i + ": " + rcPlaced);
				}
			}
			TestApp.Close(frmMain);
		}

		[Fact]
		public void AboutAndRegisterShowTheUnlicensedTrial()
		{
			MainForm frmMain = TestApp.Start();
			string strLicense = null;
			TestApp.Answer<AboutForm>(dlg => { strLicense = TestApp.Field<Label>(dlg, "lblLicense").Text; dlg.Close(); });
			MenuItem miHelp = Popup(frmMain, "Help");
			Assert.True(TestApp.Find(frmMain.Menu, "Help", "Register").Visible);
			miHelp.MenuItems[0].PerformClick();
			Application.DoEvents();
			Assert.StartsWith("UNREGISTERED TRIAL VERSION", strLicense);
			strLicense = null;
			TestApp.Answer<AboutForm>(dlg => { strLicense = TestApp.Field<Label>(dlg, "lblLicense").Text; dlg.Close(); });
			TestApp.Click(frmMain, "Help", "Register");
			Assert.StartsWith("UNREGISTERED TRIAL VERSION", strLicense);
			TestApp.Close(frmMain);
		}

		/// <summary>
		/// The program as started here, with no settings of its own: the licence check shows
		/// FormExit and the main window never opens.
		/// </summary>
		[Fact]
		public void StartEndsAtTheLicenceCheck()
		{
			string strTitle;
			using (MainForm frm = new MainForm())
			{
				strTitle = "\"" + frm.Text + "\"";
			}
			int nMainWindows = Count(XWindows(), strTitle);
			string strHome = Directory.CreateDirectory(Path.Combine(TestApp.Dir, "home" + Guid.NewGuid().ToString("N"))).FullName;
			string strExe = typeof(MainForm).Assembly.Location;
			ProcessStartInfo psi = new ProcessStartInfo("mono", "\"" + strExe + "\"");
			psi.UseShellExecute = false;
			psi.WorkingDirectory = Path.GetDirectoryName(strExe);
			psi.EnvironmentVariables["HOME"] = strHome;
			psi.EnvironmentVariables["MONO_REGISTRY_PATH"] = Path.Combine(strHome, "registry");
			Process proc = Process.Start(psi);
			string strWindows = "";
			try
			{
				for (int i = 0; i < 200 && !strWindows.Contains("\"License\"") && !proc.HasExited; i++)
				{
					Thread.Sleep(200);
					strWindows = XWindows();
				}
				Assert.Contains("\"License\"", strWindows);
				Assert.Equal(nMainWindows, Count(strWindows, strTitle));
			}
			finally
			{
				if (!proc.HasExited)
				{
					proc.Kill();
				}
			}
		}

		/// <summary>
		/// TWAIN hands over pictures as DIBs: a 3 x 2, 24-bit, bottom-up DIB with padded rows.
		/// </summary>
		[Fact]
		public void WithStreamReadsADib()
		{
			byte[] arDib = new byte[40 + 12 * 2];
			BitConverter.GetBytes(40).CopyTo(arDib, 0);
			BitConverter.GetBytes(3).CopyTo(arDib, 4);
			BitConverter.GetBytes(2).CopyTo(arDib, 8);
			BitConverter.GetBytes((short)1).CopyTo(arDib, 12);
			BitConverter.GetBytes((short)24).CopyTo(arDib, 14);
			arDib[40 + 2] = 255;			// bottom row, first pixel red (B, G, R)
			arDib[40 + 12 + 6] = 255;		// top row, last pixel blue
			IntPtr ptr = Marshal.AllocHGlobal(arDib.Length);
			Marshal.Copy(arDib, 0, ptr, arDib.Length);
			Bitmap bmp = MainForm.WithStream(ptr);
			Marshal.FreeHGlobal(ptr);
			Assert.Equal(new Size(3, 2), bmp.Size);
			Assert.Equal(Color.Red.ToArgb(), bmp.GetPixel(0, 1).ToArgb());
			Assert.Equal(Color.Blue.ToArgb(), bmp.GetPixel(2, 0).ToArgb());
			Assert.Equal(Color.Black.ToArgb(), bmp.GetPixel(1, 1).ToArgb());
		}

		static bool FileDialogHost(Form frm)
		{
			return frm.Controls.OfType<ComboBox>().Any() && frm.Text == "Open";
		}

		/// <summary>
		/// Types the file name into Mono's file dialog and presses its Open button.
		/// </summary>
		static void AnswerFileDialog(Form frm, string strFile)
		{
			// Mono's file view makes thumbnails of the folder's pictures in a thread that waits for
			// this one while it holds a lock that closing the dialog takes; they are let finish first.
			for (DateTime dtEnd = DateTime.Now.AddSeconds(1); DateTime.Now < dtEnd; Thread.Sleep(10))
			{
				Application.DoEvents();
			}
			ComboBox cbName = All(frm).OfType<ComboBox>().First(cb => cb.DropDownStyle == ComboBoxStyle.DropDown);
			cbName.Text = strFile;
			All(frm).OfType<Button>().First(btn => btn.Text.Replace("&", "") == "Open").PerformClick();
		}

		static System.Collections.Generic.IEnumerable<Control> All(Control ctl)
		{
			return ctl.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));
		}

		/// <summary>
		/// Pops a menu up as opening it does, so its Popup handler runs.
		/// </summary>
		static MenuItem Popup(MainForm frmMain, params string[] path)
		{
			MenuItem item = TestApp.Find(frmMain.Menu, path);
			Raise(item, "OnPopup", EventArgs.Empty);
			return item;
		}

		static ToolBarButton Button(MainForm frmMain, string strTip)
		{
			return frmMain.ImageToolBar.Buttons.Cast<ToolBarButton>().Single(btn => btn.ToolTipText == strTip);
		}

		/// <summary>
		/// Presses a key as the window gets it; true when a menu's shortcut took it.
		/// </summary>
		static bool Shortcut(MainForm frmMain, Keys keys)
		{
			object[] args = { Message.Create(frmMain.Handle, 0x100, IntPtr.Zero, IntPtr.Zero), keys };
			bool bTaken = (bool)typeof(Form).GetMethod("ProcessCmdKey", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(frmMain, args);
			Application.DoEvents();
			return bTaken;
		}

		/// <summary>
		/// The toolbar's image list holds the enabled images in its first half.
		/// </summary>
		static bool ButtonEnabled(MainForm frmMain, string strTip)
		{
			return Button(frmMain, strTip).ImageIndex < frmMain.ImageToolBar.ImageList.Images.Count / 2;
		}

		/// <summary>
		/// Raises a control's event as WinForms does, through its protected On... method.
		/// </summary>
		static void Raise(object ctl, string strMethod, EventArgs args)
		{
			ctl.GetType().GetMethod(strMethod, BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { args.GetType() }, null).Invoke(ctl, new object[] { args });
			Application.DoEvents();
		}

		/// <summary>
		/// Prints through File > Print and returns the PDF's page as drawn at 72 dpi, a pixel a point.
		/// </summary>
		static Bitmap PrintedPage(MainForm frmMain)
		{
			string[] arBefore = PdfFiles();
			TestApp.Answer(frm => frm.Text == "Print", frm => frm.AcceptButton.PerformClick());
			TestApp.Click(frmMain, "File", "Print");
			string strPdf = null;
			for (int i = 0; i < 300 && strPdf == null; i++, Thread.Sleep(100))
			{
				strPdf = PdfFiles().Except(arBefore).FirstOrDefault(strFile => File.ReadAllText(strFile).TrimEnd().EndsWith("%%EOF"));
			}
			Assert.NotNull(strPdf);
			string strPng = Path.Combine(TestApp.Dir, "page" + Guid.NewGuid().ToString("N"));
			Process.Start(new ProcessStartInfo("pdftoppm", "-r 72 -png -singlefile \"" + strPdf + "\" " + strPng) { UseShellExecute = false }).WaitForExit();
			File.Delete(strPdf);
			return new Bitmap(strPng + ".png");
		}

		/// <summary>
		/// The bounds, in points, of the picture's red and blue on a page drawn at fPoints pt a pixel.
		/// </summary>
		static RectangleF Placement(Bitmap bmpPage, float fPoints)
		{
			Rectangle rc = Rectangle.Empty;
			for (int y = 0; y < bmpPage.Height; y++)
				for (int x = 0; x < bmpPage.Width; x++)
				{
					Color color = bmpPage.GetPixel(x, y);
					if (Math.Abs(color.R - color.B) > 80)
						rc = rc.IsEmpty ? new Rectangle(x, y, 1, 1) : Rectangle.Union(rc, new Rectangle(x, y, 1, 1));
				}
			return new RectangleF(rc.X * fPoints, rc.Y * fPoints, rc.Width * fPoints, rc.Height * fPoints);
		}

		/// <summary>
		/// The PDFs that the CUPS PDF printer wrote: into PDF in the user's home from the user database, not $HOME.
		/// </summary>
		static string[] PdfFiles()
		{
			string strUser = File.ReadAllLines("/etc/passwd").First(strLine => strLine.StartsWith(Environment.UserName + ":"));
			string strFolder = Path.Combine(strUser.Split(':')[5], "PDF");
			return Directory.Exists(strFolder) ? Directory.GetFiles(strFolder, "*.pdf") : new string[0];
		}

		static string XWindows()
		{
			Process proc = Process.Start(new ProcessStartInfo("xwininfo", "-root -tree") { UseShellExecute = false, RedirectStandardOutput = true });
			string strOut = proc.StandardOutput.ReadToEnd();
			proc.WaitForExit();
			return strOut;
		}

		static int Count(string strText, string strPart)
		{
			return (strText.Length - strText.Replace(strPart, "").Length) / strPart.Length;
		}
	}
}
