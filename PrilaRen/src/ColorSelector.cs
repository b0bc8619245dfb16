/*
 * Draws a grid of color swatches and lets the user pick colors from it with the mouse. Each paint
 * rebuilds a cell-to-color table from seven base hues, one hue per row. Each row shades from black
 * up to its hue and then out to white, and later blocks of seven rows fade toward gray. Mouse
 * moves look up the hovered cell in that table, and left or right button releases copy the hovered
 * color to the fore or back color and raise the matching event. Double-clicking a pure base swatch
 * lets the user replace that hue, and the seven hues can be saved to and restored from a
 * dollar-delimited string.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace PrilaRen
{
   public class ColorSelector : System.Windows.Forms.UserControl
   {
      /// <summary>
      /// Required designer variable.
      /// </summary>
      private System.ComponentModel.Container components = null;

      /// <summary>
      /// Each swatch is an 8 by 8 pixel cell, and mouse coordinates are divided by these sizes to
      /// find the cell.
      /// </summary>
      private int m_ixCellSize=8;
      private int m_iyCellSize=8;

      /// <summary>
      /// Column and row of the last hovered cell, kept for the double-click handler.
      /// </summary>
      private int m_iX=0;
      private int m_iY=0;
      private int m_iBaseColorsNum=7;
      /// <summary>
      /// Seven editable hues, one per row; Paint fades a copy of them, so these stay unfaded until
      /// they are edited or reset.
      /// </summary>
      private Color[] m_arrColorsBase={Color.FromArgb(255,0,0),
                                          Color.FromArgb(255,127,0),
                                          Color.FromArgb(255,255,0),
                                          Color.FromArgb(0,255,0),
                                          Color.FromArgb(0,255,255),
                                          Color.FromArgb(0,0,255),
                                          Color.FromArgb(255,0,255)};
      //def.colors
   
      public delegate void eventForeColorChanged(Color foreColor);
      public delegate void eventBackColorChanged(Color foreColor);
      public delegate void eventOverColorChanged(Color foreColor);

      
      /// <summary>
      /// Raised after a left release, after a right release, and when the hovered color changes;
      /// each passes the new color.
      /// </summary>
      public event eventForeColorChanged m_ForeHandle;
      public event eventBackColorChanged m_BackHandle;
      public event eventOverColorChanged m_OverHandle;

      public Color m_foreColor;
      public Color m_backColor;
      public Color m_overColor;

      private ColorDialog colorDialog;

      /// <summary>
      /// Color drawn in each cell, indexed [column,row], filled by Paint and read by MouseMove.
      /// </summary>
      private Color[,] m_arrColors;
      private int m_iyNumber;
      private int m_ixNumber;

      public ColorSelector()
      {
         // This call is required by the Windows.Forms Designer.
         InitializeComponent();
         m_ForeHandle=null;
         m_BackHandle=null;
         m_OverHandle=null;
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
         this.colorDialog = new System.Windows.Forms.ColorDialog();
         this.colorDialog.AnyColor=true;
         this.colorDialog.FullOpen=true;
         this.BackColor = System.Drawing.Color.Black;
         this.Name = "ColorBox";
         this.Size = new System.Drawing.Size(144, 104);
         this.SizeChanged += new System.EventHandler(this.ColorBox_SizeChanged);
         this.Enter += new System.EventHandler(this.ColorBox_Enter);
         this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ColorBox_MouseUp);
         this.Paint += new System.Windows.Forms.PaintEventHandler(this.ColorBox_Paint);
         this.DoubleClick += new System.EventHandler(this.ColorBox_DoubleClick);
         this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.ColorBox_MouseMove);

      }
      #endregion

      private void ColorBox_Load(object sender, System.EventArgs e)
      {
      }

      private void ColorBox_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
      {
         // Grid dimensions come from the control size and are at least 6 by 6; the default 144 by
         // 104 gives 18 columns and 13 rows.
         int ixMinNum=6;
         int iyMinNum=6;
         m_ixNumber=Convert.ToInt16(this.Width/m_ixCellSize);
         m_iyNumber=Convert.ToInt16(this.Height/m_iyCellSize);
         int iCount=0,ixFrontFade,ixBackFade;
         Color[] arrColoursBase=new Color[m_iBaseColorsNum];
         int ix,iy;

         for(ix=0;ix<m_iBaseColorsNum;ix++)
         {
            arrColoursBase[ix]=m_arrColorsBase[ix];
         }
         
         if(ixMinNum>m_ixNumber){m_ixNumber=ixMinNum;}
         if(iyMinNum>m_iyNumber){m_iyNumber=iyMinNum;}
         
         // Above 510 columns the grid is capped at 512 columns, with 255 columns in each fade.
         if(m_ixNumber>510)
         {
            m_ixNumber=256+256;
            ixFrontFade=255;
            ixBackFade=255;
         }
         else
         {
            // About two fifths of the columns fade up from black and the rest fade out to white;
            // for 18 columns, 18/2.5 is 7.2, so there are 7 front and 11 back columns.
            ixFrontFade=Convert.ToByte(m_ixNumber/2.5);
            ixBackFade=m_ixNumber - ixFrontFade;
         }

         m_arrColors=null;
         GC.Collect();
         m_arrColors=new Color[m_ixNumber,m_iyNumber];
         // Fading divisor for each later block of seven rows; with 13 rows it is 1, so row 7
         // onward is fully gray.
         int iyScale= m_iyNumber/m_iBaseColorsNum;
         int ixBrightness;
         int ixListMAX=m_ixNumber*m_iyNumber;
         Color objColor=Color.White;
         Rectangle objRectangle=new Rectangle(0,0,m_ixCellSize,m_iyCellSize);
         
         e.Graphics.FillRectangle(new SolidBrush(Color.Black),0,0,Width,Height);
         objRectangle.X=0;
         objRectangle.Y=0;

         for(int iyVal=0;iyVal<m_iyNumber;iyVal++)
         {
            // Each time the hue index wraps past the seventh row, every working hue moves toward
            // its gray average by 1/iyScale of the gap, and then the divisor shrinks. With 20
            // rows, iyScale starts at 2, so rows 7 to 13 are halfway to gray and rows 14 to 19 are
            // fully gray.
            if(iCount%m_iBaseColorsNum==0 && iyVal>0)
            {
               iCount=0;
               for(int ixRow=0;ixRow<m_iBaseColorsNum;ixRow++)
               {
                  ixBrightness=(arrColoursBase[ixRow].R+arrColoursBase[ixRow].G+arrColoursBase[ixRow].B)/3;
                  arrColoursBase[ixRow]=Color.FromArgb(arrColoursBase[ixRow].R - (arrColoursBase[ixRow].R - ixBrightness)/iyScale,arrColoursBase[ixRow].G - (arrColoursBase[ixRow].G - ixBrightness)/iyScale,arrColoursBase[ixRow].B - (arrColoursBase[ixRow].B - ixBrightness)/iyScale);
               }

               iyScale-=1;
            }

            objRectangle.Y=iyVal*m_iyCellSize;
            
            // Front
            for(int ixRow=0;ixRow<ixFrontFade;ixRow++)
            {
               // Column k gets k/ixFrontFade of the hue, so column 0 is black and the last front
               // column is just below the full hue.
               objColor=Color.FromArgb(Convert.ToByte(ixRow*arrColoursBase[iCount].R/ixFrontFade),Convert.ToByte(ixRow*arrColoursBase[iCount].G/ixFrontFade),Convert.ToByte(ixRow*arrColoursBase[iCount].B/ixFrontFade));
               objRectangle.X=ixRow*m_ixCellSize;
               e.Graphics.FillRectangle(new SolidBrush(objColor),objRectangle);
               m_arrColors[ixRow,iyVal]=objColor;
            }
            // Back
            for(int ixRow=0;ixRow<ixBackFade;ixRow++)
            {
               // The first back column is the exact hue, and the last back column reaches 255 in
               // each channel, which is white.
               objColor=Color.FromArgb(Convert.ToByte(ixRow*(255-arrColoursBase[iCount].R)/(ixBackFade-1) + arrColoursBase[iCount].R),Convert.ToByte(ixRow*(255-arrColoursBase[iCount].G)/(ixBackFade-1) + arrColoursBase[iCount].G),Convert.ToByte(ixRow*(255-arrColoursBase[iCount].B)/(ixBackFade-1) + arrColoursBase[iCount].B));
               objRectangle.X=(ixFrontFade+ixRow)*m_ixCellSize;
               e.Graphics.FillRectangle(new SolidBrush(objColor),objRectangle);
               m_arrColors[ixFrontFade+ixRow,iyVal]=objColor;
            }
            iCount+=1;
         }
         
         // Two white vertical lines frame the first back column, where the unfaded hue is drawn.
         e.Graphics.DrawLine(new Pen(Color.White),m_ixCellSize*ixFrontFade,0,m_ixCellSize*ixFrontFade,m_iyNumber*m_iyCellSize);
         e.Graphics.DrawLine(new Pen(Color.White),m_ixCellSize*(ixFrontFade+1),0,m_ixCellSize*(ixFrontFade+1),m_iyNumber*m_iyCellSize);
         

      }

      private void ColorBox_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
      {
         m_iX=e.X/m_ixCellSize;
         m_iY=e.Y/m_iyCellSize;
         
         // Pointer positions outside the grid are ignored, and the event is raised only when the
         // hovered color actually changes.
         if((m_iX>=0) && (m_iY>=0) && (m_ixNumber>m_iX) && (m_iyNumber>m_iY))
         {
            if(m_overColor!=m_arrColors[m_iX,m_iY])
            {
               m_overColor=m_arrColors[m_iX,m_iY];
               if(m_OverHandle!= null)
               {
                  m_OverHandle(m_overColor);
               }
            }
                  
         }
      }

      private void ColorBox_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
      {
         // Left.
         if(e.Button==MouseButtons.Left)
         {
           // Both buttons take the last hovered color, not a fresh lookup at the release position.
           m_foreColor=m_overColor;
           if(m_ForeHandle!= null)
           {
              m_ForeHandle(m_foreColor);
           }
         }

         // Right.
         if(e.Button==MouseButtons.Right)
         {
            m_backColor=m_overColor;
            if(m_BackHandle!= null)
            {
               m_BackHandle(m_backColor);
            }
         } 
      }

      private void ColorBox_SizeChanged(object sender, System.EventArgs e)
      {
         // Forces a full repaint so the grid and the color table are rebuilt for the new size.
         this.Refresh();
      }

      private void ColorBox_Enter(object sender, System.EventArgs e)
      {
      }

     
      private void ColorBox_DoubleClick(object sender, System.EventArgs e)
      {
         // Only a cell in the first seven rows whose hovered color equals that row's stored hue,
         // such as one in the framed column, opens the dialog. An accepted choice replaces the hue
         // and repaints every row derived from it.
         if(m_iY<m_iBaseColorsNum)
         {
            if(m_arrColorsBase[m_iY]==m_overColor)
            {
               colorDialog.Color=m_arrColorsBase[m_iY];
               if(colorDialog.ShowDialog(this)==DialogResult.OK)
               {
                  m_arrColorsBase[m_iY]=colorDialog.Color;
                  this.Refresh();
               }
            }
         }
      }

      /// <summary>
      /// Restores the seven starting hues without repainting.
      /// </summary>
      public void SetDefaultBase()
      {
          m_arrColorsBase[0] = Color.FromArgb(255, 0, 0);
          m_arrColorsBase[1] = Color.FromArgb(255, 127, 0);
          m_arrColorsBase[2] = Color.FromArgb(255, 255, 0);
          m_arrColorsBase[3] = Color.FromArgb(0, 255, 0);
          m_arrColorsBase[4] = Color.FromArgb(0, 255, 255);
          m_arrColorsBase[5] = Color.FromArgb(0, 0, 255);
          m_arrColorsBase[6] = Color.FromArgb(255, 0, 255);
      }

      public void SerializeIn(string serializeVal)
      {
         // Expects the SerializeOut format. Each pass parses the integer between the first two
         // dollar signs as an ARGB value, then trims the string so the second sign becomes the
         // first. If no second sign remains, that hue keeps its current value.
         for(int ix=0;ix<m_iBaseColorsNum;ix++)
         {
            int iChar=serializeVal.IndexOf("$");
            int iChar2=serializeVal.IndexOf("$",(iChar+1));
            if(iChar2>-1)
            {
               m_arrColorsBase[ix]=Color.FromArgb(Convert.ToInt32(serializeVal.Substring(iChar+1,(iChar2 - iChar - 1))));
               serializeVal=serializeVal.Substring(iChar2,serializeVal.Length - iChar2);
            }
         }
      }
      
      public string SerializeOut()
      {
         string serializeVal="";
         
         for(int ix=0;ix<m_iBaseColorsNum;ix++)
         {
            // Each hue is written as its signed ARGB integer after a dollar sign, for example
            // opaque red as $-65536, and a final dollar sign closes the last entry.
            serializeVal=serializeVal + "$" + m_arrColorsBase[ix].ToArgb().ToString();
         }
         
         serializeVal+="$";
         return serializeVal;
      }
   }
}
