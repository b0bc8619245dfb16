using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using BelreRia;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	/// <summary>
	/// Starts the main window behind the licence check, as a try does, and drives it as a user does.
	/// </summary>
	public static class TestApp
	{
		/// <summary>
		/// A temp folder of the test run's own.
		/// </summary>
		public static readonly string Dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "belreria-tests-" + Guid.NewGuid().ToString("N"))).FullName;

		public static MainForm Start()
		{
			MainForm frmMain = new MainForm();
			frmMain.Show();
			Application.DoEvents();
			return frmMain;
		}

		/// <summary>
		/// Writes a picture of the given size, filled by fill(x, y), and returns its path.
		/// </summary>
		public static string WritePicture(string strName, int nWidth, int nHeight, Func<int, int, Color> fill, ImageFormat format)
		{
			string strFile = Path.Combine(Dir, strName);
			using (Bitmap bmp = new Bitmap(nWidth, nHeight, PixelFormat.Format24bppRgb))
			{
				for (int y = 0; y < nHeight; y++)
					for (int x = 0; x < nWidth; x++)
						bmp.SetPixel(x, y, fill(x, y));
				bmp.Save(strFile, format);
			}
			return strFile;
		}

		/// <summary>
		/// Starts the main window and opens a new picture in it (a left half of one colour, a right half of another).
		/// </summary>
		public static ChildForm StartWithPicture(out MainForm frmMain, int nWidth = 40, int nHeight = 30)
		{
			frmMain = Start();
			string strFile = WritePicture("pic" + Guid.NewGuid().ToString("N") + ".bmp", nWidth, nHeight,
				(x, y) => x < nWidth / 2 ? Color.FromArgb(200, 40, 40) : Color.FromArgb(30, 90, 220), ImageFormat.Bmp);
			return Open(frmMain, strFile);
		}

		public static ChildForm Open(MainForm frmMain, string strFile)
		{
			Assert.True(frmMain.OpenNewPictureForm(strFile, null));
			Application.DoEvents();
			return (ChildForm)frmMain.ActiveMdiChild;
		}

		/// <summary>
		/// Finds a menu item by its caption path ("Image", "Blur", "Smooth"); '&' and case are ignored.
		/// </summary>
		public static MenuItem Find(Menu menu, params string[] path)
		{
			foreach (string strCaption in path)
			{
				MenuItem found = null;
				foreach (MenuItem item in menu.MenuItems)
				{
					string strText = item.Text.Replace("&", "").Trim();
					// "Undo" also finds "Undo Blur", the caption the Edit menu shows after its popup.
					if (string.Equals(strText, strCaption, StringComparison.OrdinalIgnoreCase)
						|| found == null && strText.StartsWith(strCaption + " ", StringComparison.OrdinalIgnoreCase))
						found = item;
				}
				Assert.True(found != null, "no menu item " + strCaption);
				menu = found;
			}
			return (MenuItem)menu;
		}

		/// <summary>
		/// Clicks a menu item of the main menu as a user does: its parents pop up first.
		/// </summary>
		public static void Click(MainForm frmMain, params string[] path)
		{
			for (int i = 1; i <= path.Length; i++)
			{
				MenuItem item = Find(frmMain.Menu, System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Take(path, i)));
				if (i < path.Length)
					typeof(MenuItem).GetMethod("OnPopup", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(item, new object[] { EventArgs.Empty });
				else
					item.PerformClick();
			}
			Application.DoEvents();
		}

		/// <summary>
		/// Answers the next open form that fits: a timer started before the click finds it and calls answer.
		/// </summary>
		public static void Answer(Func<Form, bool> fits, Action<Form> answer)
		{
			Timer timer = new Timer();
			timer.Interval = 150;
			timer.Tick += delegate
			{
				foreach (Form frm in Application.OpenForms)
				{
					if (frm.Visible && fits(frm))
					{
						timer.Stop();
						timer.Dispose();
						Application.DoEvents();
						answer(frm);
						return;
					}
				}
			};
			timer.Start();
		}

		public static void Answer<T>(Action<T> answer) where T : Form
		{
			Answer(frm => frm is T, frm => answer((T)frm));
		}

		/// <summary>
		/// Closes the next message box with its first button and keeps its text.
		/// </summary>
		public static void AnswerMessageBox(Action<string> seen = null)
		{
			Answer(frm => frm.GetType().Name.Contains("MessageBox"), frm =>
			{
				if (seen != null)
					seen(MessageText(frm));
				frm.DialogResult = DialogResult.OK;
				frm.Close();
			});
		}

		static string MessageText(Control control)
		{
			// Mono's message box draws its text itself and keeps it in a field.
			System.Reflection.FieldInfo field = control.GetType().GetField("msgbox_text", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
			if (field != null)
				return (string)field.GetValue(control);
			string strText = control is Form ? "" : control.Text;
			foreach (Control child in control.Controls)
				strText += " " + MessageText(child);
			return strText.Trim();
		}

		/// <summary>
		/// Sets the value of a dialog's private field control (a NumericUpDown, TextBox, TrackBar...) by its name.
		/// </summary>
		public static T Field<T>(object obj, string strName)
		{
			return (T)obj.GetType().GetField(strName, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public).GetValue(obj);
		}

		public static void Close(MainForm frmMain)
		{
			foreach (Form frm in frmMain.MdiChildren)
			{
				frm.Dispose();
			}
			frmMain.Dispose();
			Application.DoEvents();
		}
	}
}
