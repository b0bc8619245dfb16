using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;

namespace PrilaRen
{
	/// <summary>
	/// Draws owner-drawn menu items: a bar of BarColor on the left holding the item's image from
	/// ImageList (or its check mark), then its text and its shortcut.
	/// </summary>
	public class MenuImage : System.ComponentModel.Component
	{
		private const int nBarWidth = 24;
		private Color barColor = SystemColors.Control;
		private ImageList imageList;
		/// <summary>
		/// The image index (a string, or null for none) of every item given to SetMenuImage.
		/// </summary>
		private Hashtable htImageIndex = new Hashtable();

		public MenuImage(IContainer container)
		{
			container.Add(this);
		}

		public Color BarColor
		{
			get { return barColor; }
			set { barColor = value; }
		}

		/// <summary>
		/// Read when an item is drawn, so it may be set after SetMenuImage.
		/// </summary>
		public ImageList ImageList
		{
			get { return imageList; }
			set { imageList = value; }
		}

		/// <summary>
		/// Makes item owner-drawn, with the image at strImageIndex in ImageList (null: none).
		/// </summary>
		public void SetMenuImage(MenuItem item, string strImageIndex)
		{
			htImageIndex[item] = strImageIndex;
			item.OwnerDraw = true;
			item.MeasureItem += new MeasureItemEventHandler(this.MenuItem_MeasureItem);
			item.DrawItem += new DrawItemEventHandler(this.MenuItem_DrawItem);
		}

		private static string ShortcutText(MenuItem item)
		{
			if (!item.ShowShortcut || item.Shortcut == Shortcut.None)
				return "";
			return TypeDescriptor.GetConverter(typeof(Keys)).ConvertToString((Keys)item.Shortcut);
		}

		private void MenuItem_MeasureItem(object sender, MeasureItemEventArgs e)
		{
			MenuItem item = (MenuItem)sender;
			if (item.Text == "-")
			{
				e.ItemHeight = 5;
				return;
			}
			SizeF size = e.Graphics.MeasureString(item.Text + "     " + ShortcutText(item), SystemInformation.MenuFont);
			e.ItemWidth = nBarWidth + (int)size.Width + 16;
			e.ItemHeight = Math.Max(22, (int)size.Height + 4);
		}

		private void MenuItem_DrawItem(object sender, DrawItemEventArgs e)
		{
			MenuItem item = (MenuItem)sender;
			// Mono asks a hidden item to draw too, in a rectangle of no height.
			if (!item.Visible)
				return;
			Graphics g = e.Graphics;
			Rectangle rc = e.Bounds;
			bool bSelected = (e.State & DrawItemState.Selected) != 0 && item.Enabled;
			g.FillRectangle(bSelected ? SystemBrushes.Highlight : SystemBrushes.Menu, rc);
			if (!bSelected)
				g.FillRectangle(new SolidBrush(barColor), rc.X, rc.Y, nBarWidth, rc.Height);
			if (item.Text == "-")
			{
				g.DrawLine(SystemPens.ControlDark, rc.X + nBarWidth + 4, rc.Y + rc.Height / 2, rc.Right - 4, rc.Y + rc.Height / 2);
				return;
			}

			// The image (or check mark) is centred in the bar.
			Rectangle rcImage = new Rectangle(rc.X + (nBarWidth - 16) / 2, rc.Y + (rc.Height - 16) / 2, 16, 16);
			string strIndex = (string)htImageIndex[item];
			int nIndex = (strIndex == null) ? -1 : Convert.ToInt32(strIndex);
			if (imageList != null && nIndex >= 0 && nIndex < imageList.Images.Count)
			{
				if (item.Enabled)
					imageList.Draw(g, rcImage.Location, nIndex);
				else
					ControlPaint.DrawImageDisabled(g, imageList.Images[nIndex], rcImage.X, rcImage.Y, barColor);
			}
			else if (item.Checked)
				ControlPaint.DrawMenuGlyph(g, rcImage, item.RadioCheck ? MenuGlyph.Bullet : MenuGlyph.Checkmark);

			Brush brushText = !item.Enabled ? SystemBrushes.GrayText : bSelected ? SystemBrushes.HighlightText : SystemBrushes.MenuText;
			Rectangle rcText = new Rectangle(rc.X + nBarWidth + 6, rc.Y, rc.Width - nBarWidth - 14, rc.Height);
			StringFormat format = new StringFormat();
			format.HotkeyPrefix = HotkeyPrefix.Show;
			format.LineAlignment = StringAlignment.Center;
			g.DrawString(item.Text, SystemInformation.MenuFont, brushText, rcText, format);
			format.Alignment = StringAlignment.Far;
			g.DrawString(ShortcutText(item), SystemInformation.MenuFont, brushText, rcText, format);
			// Mono draws no submenu arrow beside an owner-drawn item.
			if (item.IsParent)
				ControlPaint.DrawMenuGlyph(g, rc.Right - 14, rc.Y + (rc.Height - 10) / 2, 10, 10, MenuGlyph.Arrow);
		}
	}
}
