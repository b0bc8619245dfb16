/*
 * Shows a drop-down of color names, paints each item in the color its name maps to, and keeps the
 * control's BackColor in step with the selected name. Names become colors through
 * GetColorFromString and colors become positions through GetItemFromColor, and both know only
 * Black, Brown, Green and Blue with fixed RGB values. The owner-draw DrawItem handler paints the
 * items, while the SelectedIndexChanged and DropDown handlers recolor the control itself. With
 * hide-text on, text is drawn in its own color, so it blends into the fill.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace BelreRia
{
    public class ColorComboBox : ComboBox
    {
        private bool bHideText;
        public Color SelectedColor
        {
            get
            {
                return this.BackColor;
            }
            set
            {
                this.BackColor = value;
                // BackColor is set first, but changing SelectedIndex raises SelectedIndexChanged,
                // which resets BackColor to the item's mapped color. For example, setting Red
                // selects item 0, and if that changes the index, BackColor becomes Black.
                this.SelectedIndex = this.GetItemFromColor(value);
            }

        }
        public ColorComboBox()
        {
            blackBrush = new SolidBrush(Color.Black);
            whiteBrush = new SolidBrush(Color.White);

            // DrawItem is raised only under owner drawing; the two brushes above are made once and
            // reused for every item.
            this.DrawMode = DrawMode.OwnerDrawFixed;
            this.DrawItem += new DrawItemEventHandler(this.OnDrawItem);
            this.SelectedIndexChanged += new System.EventHandler(this.OnSelectedIndexChanged);
            this.DropDown += new System.EventHandler(this.OnDropDown);
            this.bHideText = false;
        }
        /// <summary>
        /// Chains to the parameterless constructor first, so the handlers are wired before the flag
        /// is set.
        /// </summary>
        public ColorComboBox(bool hideText)
            : this()
        {
            this.bHideText = hideText;
        }
        void OnDrawItem(System.Object sender, System.Windows.Forms.DrawItemEventArgs e)
        {
            Graphics g = e.Graphics;
            // DrawItem can report index -1, which is clamped to the first item, so Items must hold
            // at least one string.
            Color color = GetColorFromString((string)Items[Math.Max(e.Index, 0)]);
            SolidBrush b = new SolidBrush(color);
            g.FillRectangle(b, e.Bounds);
            // With hide-text on, the name is drawn in the same color as its fill.
            if (bHideText == false)
            {
                // White text goes on the darker fills and black text on the rest.
                if (color == Color.Black || color == GetColorFromString("Green") || color == GetColorFromString("Blue") || color == GetColorFromString("Brown") || color == Color.MediumBlue || color == Color.Maroon || color == Color.Navy || color == Color.Purple)
                {
                    g.DrawString((string)Items[Math.Max(e.Index, 0)], e.Font, whiteBrush, e.Bounds);
                }
                else
                {
                    g.DrawString((string)Items[Math.Max(e.Index, 0)], e.Font, blackBrush, e.Bounds);
                }
                this.SelectionStart = 0;
                this.SelectionLength = 0;
            }
            else
                g.DrawString((string)Items[Math.Max(e.Index, 0)], e.Font, new SolidBrush(GetColorFromString((string)Items[Math.Max(e.Index, 0)])), e.Bounds);
        }
        void OnSelectedIndexChanged(System.Object sender, System.EventArgs e)
        {
            // A null SelectedItem maps to Black, as does any unknown name.
            this.BackColor = GetColorFromString((string)this.SelectedItem);
            if (this.bHideText == true)
            {
                this.ForeColor = this.BackColor;
                this.SelectionStart = 0;
                this.SelectionLength = 0;
            }
        }
        void OnDropDown(System.Object sender, System.EventArgs e)
        {
            // Same recoloring as a selection change, applied when the list opens.
            this.BackColor = GetColorFromString((string)this.SelectedItem);
            if (this.bHideText == true)
            {
                this.ForeColor = this.BackColor;
                this.SelectionStart = 0;
                this.SelectionLength = 0;
            }
        }
        /// <summary>
        /// Any color other than the five listed gives an empty string.
        /// </summary>
        public string GetStringFromColor(System.Drawing.Color color)
        {
            string strColorName = "";
            if (color == Color.AliceBlue)
            {
                strColorName = "Alice Blue";
            }
            else if (color == Color.FromArgb(0, 0, 0))
            {
                strColorName = "Black";
            }
            else if (color == Color.FromArgb(107, 83, 65))
            {
                strColorName = "Brown";
            }
            else if (color == Color.FromArgb(92, 97, 75))
            {
                strColorName = "Green";
            }
            else if (color == Color.FromArgb(104, 131, 151))
            {
                strColorName = "Blue";
            }

            return strColorName;
        }
        /// <summary>
        /// The positions assume items ordered Black, Brown, Green, Blue; any other color gives 0.
        /// </summary>
        public int GetItemFromColor(Color color)
        {
            int strItem = 0;
            if (color == Color.FromArgb(0, 0, 0))
            {
                strItem = 0;
            }
            else if (color == Color.FromArgb(107, 83, 65))
            {
                strItem = 1;
            }
            else if (color == Color.FromArgb(92, 97, 75))
            {
                strItem = 2;
            }
            else if (color == Color.FromArgb(104, 131, 151))
            {
                strItem = 3;
            }

            return strItem;
        }
        public Color GetColorFromString(string strColorName)
        {
            // Unknown or null names fall back to Black.
            Color color = Color.Black;
            if (strColorName == "Black")
            {
                color = Color.Black;
            }
            else if (strColorName == "Brown")
            {
                color = Color.FromArgb(107, 83, 65);
            }
            else if (strColorName == "Green")
            {
                color = Color.FromArgb(92, 97, 75);
            }
            else if (strColorName == "Blue")
            {
                color = Color.FromArgb(104, 131, 151);
            }

            return color;
        }
        private SolidBrush blackBrush;
        private SolidBrush whiteBrush;
    }
}
