using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace PrilaRen
{
    /// <summary>
    /// Color field user control with color conversion helpers.
    /// </summary>
    public class ColorField : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
        private Color selectedColor;       
        private Bitmap offScreenBmp;
        private Graphics offScreenDC;
        
        public ColorField()
        {
            this.selectedColor = new System.Drawing.Color();
            this.selectedColor = System.Drawing.Color.White;
            
            InitializeComponent();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            } 
            base.Dispose( disposing );
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            // 
            //ColorField
            // 
            this.Name = "ColorField";
            this.Size = new System.Drawing.Size(150, 72);
            this.Load += new System.EventHandler(this.ColorField_Load);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.ColorField_Paint);
        }
        #endregion

        private void ColorField_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            e.Graphics.Clear(selectedColor);
        }

        private void ColorField_Load(object sender, System.EventArgs e)
        {
            
                       
            
        }

        public System.Drawing.Color SelectedColor
        {
            get 
            {
                return selectedColor;
            }
            set 
            {
                selectedColor = value;
                Invalidate();
            }
        }

        public static void RGBToHSL(int r, int g, int b, ref float h, ref float s, ref float l) 
        { 
            float min,max,delta;

            float red = (float)r/(float)(255);
            float green = (float)g/(float)(255);
            float blue = (float)b/(float)(255);

            max = Math.Max(red, Math.Max(green, blue)); 
            min = Math.Min(red, Math.Min(green, blue));

            l = (max + min)/2.0F; 
            // All three channels are equal here, so the color is a gray. s is 0, which makes
            // HSLToRGB take l alone and ignore the hue.
            if (max == min) 
            { 
                s = 0.0F; 
                h = 240.0F; 
            } 
            else 
            { 
                // Compute delta
                delta = max - min; 
                // max > min here, so neither denominator can be zero. With l < 0.5, max+min lies
                // in (0,1); otherwise min < 1, so 2-(max+min) > 0.
                if (l < 0.5) 
                {
                    s = (float)(delta / (max + min));
                }
                else 
                {
                    s = (float)(delta / (2 - (max + min)));
                }

                if (red == max) 
                {
                    // between yellow & magenta 
                    h = (green - blue) / delta; 
                }
                else if (green == max) 
                {
                    // between cyan & yellow 
                    h = 2.0F + (blue - red) / delta; 
                }
                else if (blue == max) 
                {
                    // between magenta & cyan 
                    h = 4.0F + (red - green) / delta; 
                }

                // Determine hue value in the 0 to 360 degree color circle.
                h = h * 60.0F;
                // A red maximum with blue above green gives a negative sector. For example,
                // (255,0,128) gives about -30, which becomes 330.
                if (h < 0.0F) 
                {
                    h = h + 360.0F;
                }
            }
            
            // with conventional RGB values 0 .. 255, L, S, H all would be in the range of 0 to 240. This gives 241 possible values for hue, 
            // so that red, having a hue of 0, would have a red component of 255. Blue, with a hue of 160, would have a red component of zero, 
            // since its red component would occur at 160 + 80 = 240. Saturation and Luminance, _both_ of which have a possible 241 values, 
            // have a value of 0 for black and 240 for white. In between values are a color's purity and brightness, respectively.

            l = l*240;
            s = s*240;
            // 0.6666 maps degrees 0..360 onto the 0..240 scale. Pure blue (0,0,255) gives 240
            // degrees, so h ≈ 160, l = 120 and s = 240.
            h = h*0.6666f;
        }

        public static void HSLToRGB(float h, float s, float l, ref float r, ref float g, ref float b) 
        { 
            float m1, m2; 

            // Undo the 0..240 scaling: hue back to degrees, and saturation and lightness back to
            // 0..1.
            h *= 1.5f;
            s /= 240f;
            l /= 240f;

            r = r/255;
            g = g/255;
            b = b/255;

            if (l <= 0.5f) 
            {
                 m2 = l * (1.0f + s); 
            }
            else 
            {
                 m2 = l + s - l * s; 
            }
            m1 = 2.0f * l - m2; 
            // m1 and m2 are only needed when there is saturation.
            if(s == 0f) 
            { 
                 r = g = b = l; 
            } 
            else 
            { 
                r = getRGBValue(m1, m2, h + 120f); 
                g = getRGBValue(m1, m2, h); 
                b = getRGBValue(m1, m2, h - 120f); 
            }

            // Scale back to 0..255. The results stay floats.
            r = r * 255;
            g = g * 255;
            b = b * 255;
        }

        /// <summary>
        /// The hue is wrapped by only one turn. With h in 0..360, h+120 and h-120 stay within one
        /// turn of the circle. The ramp rises over 0..60, holds n2 until 180, falls until 240, then
        /// holds n1.
        /// </summary>
        private static float getRGBValue(float n1, float n2, float hue) 
        {
            if (hue > 360.0f) 
            { 
                hue = hue - 360.0f; 
            }
            else if (hue < 0.0f) 
            {
                hue = hue + 360.0f; 
            }
            if (hue < 60.0f) 
            { 
                return (n1 + (n2 - n1) * hue / 60.0f); 
            } 
            if (hue < 180.0f) 
            { 
                return n2; 
            } 
            if (hue < 240.0f) 
            { 
                return (n1 + (n2 - n1) * (240.0f - hue) / 60.0f); 
            } 
            return (n1);
        }

        /// <summary>
        /// Get a pixel from a drawing surface.
        ///
        /// g is the graphics surface whose device context is read.
        ///
        /// x is the x point wanted.
        ///
        /// y is the y point wanted.
        ///
        /// Returns: the pixel's color built from its R,G,B values.
        /// </summary>
        public static Color ColorFromPoint(Graphics g, int x, int y)
        {
            // The device context must be released before g is used again. The color is read out
            // before ReleaseHdc.
            IntPtr HDC = g.GetHdc();

            uint clrref = Win32Api.GetPixel(HDC, x, y);
            byte cRedValue = Win32Api.GetRValue(clrref);
            byte cGreenValue = Win32Api.GetGValue(clrref);
            byte cBlueValue = Win32Api.GetBValue(clrref);
            
            g.ReleaseHdc(HDC);

            Color c = Color.FromArgb((int)cRedValue, (int)cGreenValue, (int)cBlueValue);

            return c;
        }
    }
}
