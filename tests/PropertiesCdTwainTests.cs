/*
 * These xUnit tests drive MainForm through its menus and toolbar and check image properties, Write
 * to CD, TWAIN, Capture Screen and Set as desktop. Each modal form is answered by a TestApp.Answer
 * or AnswerMessageBox handler, which is registered before the click that opens the form. The
 * properties test reads a JPEG whose EXIF block WriteExifJpeg builds byte by byte. The CD test
 * burns into a plain folder named by the XPBURN_FOLDER environment variable. MessageShownBy,
 * WaitFor and All close message boxes, pump messages until a condition holds, and walk a form's
 * whole control tree.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using BelreRia;
using Xunit;

namespace Tests
{
	/// <summary>
	/// Image properties, Write to CD, TWAIN, Capture Screen and Set as desktop, driven through MainForm.
	/// </summary>
	public class PropertiesCdTwainTests
	{
		[Fact]
		public void PropertiesShowTheExifTagsAndWriteTheDescriptionBack()
		{
			MainForm frmMain = TestApp.Start();
			string strFile = WriteExifJpeg("exif.jpg");
			TestApp.Open(frmMain, strFile);
			byte[] arBefore = File.ReadAllBytes(strFile);
			ListView lsvInfo = null;
			string strDescription = null, strMessage = null;
			bool bUnchangedKept = false;
			// The handler only keeps the dialog's list and text into locals, because the
			// assertions run after the Click below returns.
			TestApp.Answer<ImageInfoForm>(frm =>
			{
				lsvInfo = TestApp.Field<ListView>(frm, "lsvPicInfos");
				TextBox txtDescription = TestApp.Field<TextBox>(frm, "txtImageDesp");
				strDescription = txtDescription.Text;
				// The first click leaves the text as read from the file and must leave the bytes
				// unchanged. The second click, with "new", must rewrite the file. Neither click
				// may show a message box.
				strMessage = MessageShownBy(() =>
				{
					// the description as the file has it is not written again
					TestApp.Field<Button>(frm, "btnUpdateDesp").PerformClick();
					bUnchangedKept = File.ReadAllBytes(strFile).SequenceEqual(arBefore);
					txtDescription.Text = "new";
					TestApp.Field<Button>(frm, "btnUpdateDesp").PerformClick();
				});
				TestApp.Field<Button>(frm, "btnHide").PerformClick();
			});
			TestApp.Click(frmMain, "Image", "Properties");
			// Single throws if a caption is missing or appears twice. Captions must match exactly,
			// including the trailing ": " some of them carry.
			Func<string, string> value = strCaption => lsvInfo.Items.Cast<ListViewItem>().Single(item => item.Text == strCaption).SubItems[1].Text;
			Assert.Equal(strFile, value("File Name"));
			Assert.Equal("Acme", value("Make: "));
			Assert.Equal("Cam 1", value("Model: "));
			// 1/125 comes from the rational {1, 125}, and the FStop from {28, 10}, which gives
			// 2.8. The FStop is compared with the current culture's formatting of 2.8.
			Assert.Equal("1/125 Sec", value("Exposure Time: "));
			Assert.Equal((2.8).ToString(), value("FStop"));
			Assert.Equal("200", value("ISO: "));
			Assert.Equal("old", strDescription);
			Assert.True(bUnchangedKept);
			Assert.Null(strMessage);
			// the new description is written through GDI+'s JPEG encoder; Mono's (libgdiplus) writes no property items
			Assert.False(File.ReadAllBytes(strFile).SequenceEqual(arBefore));
			using (Image img = Image.FromFile(strFile))
			{
				Assert.Equal(new Size(40, 30), img.Size);
				// Type.GetType("Mono.Runtime") is null outside Mono. Only there is the
				// ImageDescription tag 0x010E read back, as null-terminated ASCII with the
				// trailing zeros trimmed.
				if (Type.GetType("Mono.Runtime") == null)
					Assert.Equal("new", Encoding.ASCII.GetString(img.GetPropertyItem(0x010E).Value).TrimEnd('\0'));
			}
			// a PNG's new description is written in its own format
			string strPng = TestApp.WritePicture("desc.png", 40, 30, (x, y) => Color.Green, ImageFormat.Png);
			TestApp.Open(frmMain, strPng);
			TestApp.Answer<ImageInfoForm>(frm =>
			{
				TestApp.Field<TextBox>(frm, "txtImageDesp").Text = "new";
				strMessage = MessageShownBy(() => TestApp.Field<Button>(frm, "btnUpdateDesp").PerformClick());
				TestApp.Field<Button>(frm, "btnHide").PerformClick();
			});
			TestApp.Click(frmMain, "Image", "Properties");
			Assert.Null(strMessage);
			using (Bitmap bmp = new Bitmap(strPng))
			{
				Assert.Equal(ImageFormat.Png, bmp.RawFormat);
				Assert.Equal(new Size(40, 30), bmp.Size);
				Assert.Equal(Color.Green.ToArgb(), bmp.GetPixel(20, 15).ToArgb());
			}
			TestApp.Close(frmMain);
		}

		[Fact]
		public void WriteToCdBurnsTwoStagedPicturesAndErases()
		{
			string strDisc = Path.Combine(TestApp.Dir, "disc");
			// The writer lists this folder as its drive, as the cbDrive assertion below checks.
			Environment.SetEnvironmentVariable("XPBURN_FOLDER", strDisc);
			string strFirst = TestApp.WritePicture("first.jpg", 20, 10, (x, y) => Color.Red, ImageFormat.Jpeg);
			string strSecond = TestApp.WritePicture("second.jpg", 20, 10, (x, y) => Color.Blue, ImageFormat.Jpeg);
			MainForm frmMain = TestApp.Start();
			TestApp.Click(frmMain, "File", "Write to CD");
			FormCDWriter frmCD = Application.OpenForms.OfType<FormCDWriter>().Single();
			Assert.Same(frmMain, frmCD.Owner);
			FolderControl ctlFolder = TestApp.Field<FolderControl>(frmCD, "ctlFolder");
			Assert.Equal(strDisc, TestApp.Field<ComboBox>(frmCD, "cbDrive").SelectedItem);
			Assert.Equal("650 MB", TestApp.Field<TextBox>(frmCD, "tbDiscSpace").Text);

			// browse to the recorder's drive, highlighted in the tree, and stage the two pictures there
			TreeNode nodeCD = ctlFolder.treeView.Nodes.Cast<TreeNode>().Single(node => node.Text == strDisc);
			Assert.Equal(Color.Red, nodeCD.ForeColor);
			ctlFolder.treeView.SelectedNode = nodeCD;
			Application.DoEvents();
			// The handler picks out the Open file dialog by its title and by its having a combo
			// box.
			TestApp.Answer(frm => frm.Text == "Open" && frm.Controls.OfType<ComboBox>().Any(), frm =>
			{
				for (int i = 0; i < 10; i++)
				{
					// Mono's file dialog makes thumbnails in a thread that must end before the dialog closes
					Application.DoEvents();
					System.Threading.Thread.Sleep(30);
				}
				// Both files go into the editable DropDown combo, each quoted and separated by a
				// space. This skips the DropDownList file-type combo.
				All(frm).OfType<ComboBox>().First(cb => cb.DropDownStyle == ComboBoxStyle.DropDown).Text = "\"" + strFirst + "\" \"" + strSecond + "\"";
				// The ampersand is stripped so a mnemonic in the caption still matches "Open".
				All(frm).OfType<Button>().First(btn => btn.Text.Replace("&", "") == "Open").PerformClick();
			});
			TestApp.Field<Button>(frmCD, "btnFiles").PerformClick();
			Assert.Equal(2, ctlFolder.fileListControl.fileMap.Count);
			Assert.Equal(new[] { "first.jpg", "second.jpg" }, ctlFolder.fileListControl.Items.Cast<ListViewItem>().Select(item => item.Text).OrderBy(s => s));

			// burn: the status shows each step, then the controls come back and the disc lists the pictures
			Label lbStatus = TestApp.Field<Label>(frmCD, "lbStatusText");
			Button btnBurn = TestApp.Field<Button>(frmCD, "btnBurn");
			string strSteps = "";
			// Each handler records what the status label showed when its stage fired. Two staged
			// files give two AddProgress entries.
			frmCD.xpBurn.PreparingBurn += n => strSteps += lbStatus.Text + "|";
			frmCD.xpBurn.AddProgress += (n, nTotal) => strSteps += lbStatus.Text + "|";
			frmCD.xpBurn.ClosingDisc += n => strSteps += lbStatus.Text + "|";
			TestApp.AnswerMessageBox();
			btnBurn.PerformClick();
			// The burn runs in the background: the button stays disabled until it ends. WaitFor
			// gives up after 10 seconds, leaving the later assertions to fail.
			Assert.False(btnBurn.Enabled);
			WaitFor(() => btnBurn.Enabled);
			Assert.Equal("Burn preparing.|Adding the selected files.|Adding the selected files.|Closing Disc.|", strSteps);
			Assert.Equal(File.ReadAllBytes(strFirst), File.ReadAllBytes(Path.Combine(strDisc, "first.jpg")));
			Assert.True(File.Exists(Path.Combine(strDisc, "second.jpg")));
			// After burning, the staging map is empty, and both burned items are shown greyed.
			Assert.Equal(0, ctlFolder.fileListControl.fileMap.Count);
			Assert.Equal(2, ctlFolder.fileListControl.Items.Cast<ListViewItem>().Count(item => item.ForeColor == SystemColors.GrayText));

			TestApp.AnswerMessageBox();
			TestApp.Field<Button>(frmCD, "btnErase").PerformClick();
			Assert.Equal("Erasing", lbStatus.Text);
			WaitFor(() => btnBurn.Enabled);
			Assert.Empty(Directory.GetFileSystemEntries(strDisc));
			Assert.Equal(0, ctlFolder.fileListControl.Items.Count);

			// a folder dropped on the disc is staged under its own name
			string strTrip = Directory.CreateDirectory(Path.Combine(TestApp.Dir, "pics", "Trip")).FullName;
			File.Copy(strFirst, Path.Combine(strTrip, "a.jpg"));
			TestApp.AnswerMessageBox();
			// The dropped folder's path is given with backslashes. The expected key joins the
			// disc, the folder name "Trip" and the file, with a backslash and then a forward
			// slash.
			ctlFolder.fileListControl.FileListControl_DragDrop(null, new DragEventArgs(new DataObject(DataFormats.StringFormat, strTrip.Replace('/', '\\')),
				0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy));
			Assert.Equal(new[] { strDisc + "\\Trip/a.jpg" }, ctlFolder.fileListControl.fileMap.Files.Keys.Cast<string>());
			frmCD.Close();
			TestApp.Close(frmMain);
		}

		[Fact]
		public void TwainSelectSourceAndAcquireEndCleanlyWithNoScanner()
		{
			MainForm frmMain = TestApp.Start();
			TestApp.Click(frmMain, "Capture", "TWAIN", "SelectSource");
			Assert.True(frmMain.Enabled);
			// Acquire disables the window; the next message through MainForm's filter ends the scan
			string strEnabled = "";
			// Each Enabled change is logged so the test can check for exactly one disable followed
			// by one enable.
			frmMain.EnabledChanged += delegate { strEnabled += frmMain.Enabled + " "; };
			TestApp.Click(frmMain, "Capture", "TWAIN", "Acquire");
			WaitFor(() => frmMain.Enabled);
			Assert.Equal("False True ", strEnabled);
			Assert.True(frmMain.Enabled);
			Assert.Empty(frmMain.MdiChildren);
			TestApp.Close(frmMain);
		}

		[Fact]
		public void CaptureScreenAndSetAsDesktopShowWhyTheyCannotRunHere()
		{
			MainForm frmMain;
			ChildForm chForm = TestApp.StartWithPicture(out frmMain);
			string strMessage = null;
			TestApp.AnswerMessageBox(s => strMessage = s);
			TestApp.Click(frmMain, "Capture", "Capture Screen");
			// The message must name the failing call, CreateDC, and no new child window may open.
			Assert.Contains("CreateDC", strMessage);
			Assert.Single(frmMain.MdiChildren);

			strMessage = null;
			string strWallpaper = Path.Combine(Path.GetTempPath(), "Wallpaper.bmp");
			// Deleting the file first makes the later load prove it was written during this run.
			File.Delete(strWallpaper);
			TestApp.AnswerMessageBox(s => strMessage = s);
			ToolBarButton button = frmMain.ImageToolBar.Buttons.Cast<ToolBarButton>().Single(btn => btn.ToolTipText == "Set as desktop image");
			// ToolBarButton has no PerformClick, so ToolBar's protected OnButtonClick is invoked
			// through reflection.
			typeof(ToolBar).GetMethod("OnButtonClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(frmMain.ImageToolBar, new object[] { new ToolBarButtonClickEventArgs(button) });
			Application.DoEvents();
			// Even though SystemParametersInfo fails, the bitmap must still have been saved with
			// the child's pixels.
			Assert.Contains("SystemParametersInfo", strMessage);
			using (Bitmap bmp = new Bitmap(strWallpaper))
				Assert.Equal(chForm.Bitmap.GetPixel(5, 5).ToArgb(), bmp.GetPixel(5, 5).ToArgb());
			TestApp.Close(frmMain);
		}

		/// <summary>
		/// A 40x30 JPEG with an EXIF block written as its APP1 segment (Mono's JPEG encoder writes no property
		/// items): Make, Model and ImageDescription in IFD0, ExposureTime, FNumber and ISO in the Exif IFD.
		/// </summary>
		static string WriteExifJpeg(string strName)
		{
			string strFile = TestApp.WritePicture(strName, 40, 30, (x, y) => Color.Green, ImageFormat.Jpeg);
			// IFD0 gets the first three ASCII tags, followed by the 0x8769 pointer to the Exif
			// IFD. The Exif IFD gets the last three. Following TIFF, the types are 2 ASCII, 4
			// LONG, 5 RATIONAL and 3 SHORT.
			int[] arTags = { 0x010E, 0x010F, 0x0110, 0x8769, 0x829A, 0x829D, 0x8827 };
			short[] arTypes = { 2, 2, 2, 4, 5, 5, 3 };
			// Offsets count from the TIFF header. IFD0 sits at 8 and takes 2 + 4*12 + 4 bytes, so
			// the Exif IFD starts at 62. The Exif IFD takes 2 + 3*12 + 4 bytes, so the data area
			// starts at 104.
			int nExifIfd = 8 + 2 + 4 * 12 + 4, nData = nExifIfd + 2 + 3 * 12 + 4;
			byte[][] arValues = { Encoding.ASCII.GetBytes("old\0"), Encoding.ASCII.GetBytes("Acme\0"), Encoding.ASCII.GetBytes("Cam 1\0"),
				BitConverter.GetBytes(nExifIfd), new byte[] { 1, 0, 0, 0, 125, 0, 0, 0 }, new byte[] { 28, 0, 0, 0, 10, 0, 0, 0 }, BitConverter.GetBytes((short)200) };
			MemoryStream msTiff = new MemoryStream(), msData = new MemoryStream();
			BinaryWriter writer = new BinaryWriter(msTiff);
			writer.Write(new byte[] { (byte)'I', (byte)'I', 42, 0, 8, 0, 0, 0 });
			for (int i = 0; i < arTags.Length; i++)
			{
				// Each IFD opens with its entry count: 4 before the first entry, 3 before
				// ExposureTime.
				if (i == 0 || i == 4)
					writer.Write((short)(i == 0 ? 4 : 3));
				writer.Write((short)arTags[i]);
				writer.Write(arTypes[i]);
				// An ASCII entry counts its bytes, terminator included. Every other entry holds a
				// single value.
				writer.Write(arTypes[i] == 2 ? arValues[i].Length : 1);
				// Values over 4 bytes are stored in the data area, and the entry holds their
				// offset. So Acme lands at 104, Cam 1 at 109, ExposureTime at 115 and FNumber at
				// 123. "old\0" is exactly 4 bytes and stays inline.
				if (arValues[i].Length > 4)
				{
					writer.Write(nData + (int)msData.Length);
					msData.Write(arValues[i], 0, arValues[i].Length);
				}
				else
				{
					// Inline values are padded to 4 bytes; the ISO short 200 gets two zero bytes.
					writer.Write(arValues[i].Concat(new byte[4 - arValues[i].Length]).ToArray());
				}
				// A zero next-IFD offset closes IFD0 after the pointer entry and the Exif IFD
				// after ISO.
				if (i == 3 || i == 6)
					writer.Write(0);
			}
			// The data area follows the Exif IFD directly, so it begins at nData.
			writer.Write(msData.ToArray());
			byte[] arExif = Encoding.ASCII.GetBytes("Exif\0\0").Concat(msTiff.ToArray()).ToArray();
			byte[] arJpeg = File.ReadAllBytes(strFile);
			// The APP1 segment goes right after the 2-byte start-of-image marker. Its big-endian
			// length counts the two length bytes but not the FF E1 marker.
			File.WriteAllBytes(strFile, arJpeg.Take(2).Concat(new byte[] { 0xFF, 0xE1, (byte)((arExif.Length + 2) >> 8), (byte)(arExif.Length + 2) })
				.Concat(arExif).Concat(arJpeg.Skip(2)).ToArray());
			return strFile;
		}

		/// <summary>
		/// Runs action, closing any message box it shows; answers that box's text, or null when none showed.
		/// </summary>
		static string MessageShownBy(Action action)
		{
			string strSeen = null;
			// A Windows Forms timer ticks on the UI thread while the action's modal loop pumps
			// messages. If several boxes show, only the last one's text is kept.
			Timer timer = new Timer();
			timer.Interval = 100;
			timer.Tick += delegate
			{
				foreach (Form frm in Application.OpenForms.Cast<Form>().ToArray())
					if (frm.Visible && frm.GetType().Name.Contains("MessageBox"))
					{
						strSeen = frm.Text;
						frm.Close();
					}
			};
			timer.Start();
			try
			{
				action();
			}
			finally
			{
				// Disposing the timer stops it, so message boxes shown after the action are left
				// alone.
				timer.Dispose();
			}
			return strSeen;
		}

		/// <summary>
		/// Pumps messages every 20 ms until done holds or 10 seconds pass. It returns quietly on
		/// timeout and leaves the caller to assert.
		/// </summary>
		static void WaitFor(Func<bool> done)
		{
			DateTime dtEnd = DateTime.Now.AddSeconds(10);
			while (!done() && DateTime.Now < dtEnd)
			{
				Application.DoEvents();
				System.Threading.Thread.Sleep(20);
			}
		}

		/// <summary>
		/// Flattens the control tree depth-first, with each control coming before its children.
		/// </summary>
		static System.Collections.Generic.IEnumerable<Control> All(Control ctl)
		{
			return ctl.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));
		}
	}
}
