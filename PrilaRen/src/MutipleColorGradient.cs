/*
 * Renders an editable vertical color gradient as a user control. Parallel arrays of colors and
 * 0–255 positions define the stops. DrawContent paints each segment between neighbouring stops
 * into an off-screen bitmap, adds a triangular thumb beside each stop, then copies the bitmap to
 * the screen. Mouse handlers hit-test the thumbs: dragging moves an interior stop, double-clicking
 * inside a segment inserts a stop, and double-clicking a thumb opens a color dialog. The numeric
 * box shows and sets the selected stop's position, and Delete removes that stop. The first and
 * last stops stay at 0 and 255 because every move and delete is limited to interior indices, and
 * dpColors reads the last-drawn bitmap, so a draw must come first.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Drawing2D;


namespace PrilaRen
{
	public class MutipleColorGradient : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Recreated on every DrawContent call; dpColors reads pixels back from this bitmap, so it
		/// is null until the first draw.
		/// </summary>
		private Graphics m_offScreenDC = null;
		private Bitmap m_offScreenBmp = null;
		private ColorDialog m_colorDialog;
		private NumericUpDown m_numericPos;
		private Label label1;

		/// <summary>
		/// Last pointer position recorded by MouseMove; DoubleClick reads it because its EventArgs
		/// carry no coordinates.
		/// </summary>
		private Point m_pointMouse = new Point(0,0);

		/// <summary> 
		/// 필수 디자이너 변수입니다.
		/// </summary>
		private System.ComponentModel.Container components = null;
		//편집할 색들.
		//Array of color, you can add and remove thumbs
		public Color[] m_arrColors = new Color[]{ Color.Black, Color.White};
		//색또는 텀의 위치
		public int[] m_arrPosition = new int[]{ 0 , 255 };

		//minimun margin between thumbs
		private int m_iMarginMin = 4 ;
		//마우스가 드래깅하는 중인가
		private bool m_bThumbIsMoving = false;
		//마우스가 움직이는 텀.CONTROL 안에서의 ID
		private int m_iSelectedThumb = 0 ;
		//텀을 마우스로 집기위한 여유분으로 Y축으로 이정도 차이는 허용한다.
		private int m_iMarginPick = 2 ;

		//안에 텀을 넣을 때, 넣을 텀의 앞의 텀
		private int m_iBeforeThumb = 0;

		//X,Y값을 이정도만큼씩 오프셋을 준다.
		private int m_iOffetX = 10;
		/// <summary>
		/// Both offsets shift stop position 0 to pixel (10,10), so a position p is drawn at row
		/// p+10 and a mouse Y maps back to position Y-10.
		/// </summary>
		private int m_iOffetY = 10;
		//Gradient의 폭
		private int m_iGradWidth = 70;

		public MutipleColorGradient()
		{
			// 이 호출은 Windows.Forms 폼 디자이너에 필요합니다.
			InitializeComponent();
		}

		/// <summary>
		/// 사용중인 모든 리소스를 정리합니다.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null ) {
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region 구성 요소 디자이너에서 생성한 코드
		/// <summary>
		/// 디자이너 지원에 필요한 메서드입니다. 
		/// 이 메서드의 내용을 코드 편집기로 수정하지 마십시오.
		/// </summary>
		private void InitializeComponent()
		{
			this.m_colorDialog = new System.Windows.Forms.ColorDialog();
			this.m_numericPos = new System.Windows.Forms.NumericUpDown();
			this.label1 = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.m_numericPos)).BeginInit();
			this.SuspendLayout();
			// 
			// m_colorDialog
			// 
			this.m_colorDialog.FullOpen = true;
			// 
			// m_numericPos
			// 
			this.m_numericPos.Location = new System.Drawing.Point(118, 30);
			this.m_numericPos.Maximum = new System.Decimal(new int[] {
																		 255,
																		 0,
																		 0,
																		 0});
			this.m_numericPos.Name = "m_numericPos";
			this.m_numericPos.Size = new System.Drawing.Size(56, 20);
			this.m_numericPos.TabIndex = 0;
			this.m_numericPos.TextChanged += new System.EventHandler(this.m_numericPos_TextChanged);
			this.m_numericPos.KeyUp += new System.Windows.Forms.KeyEventHandler(this.m_numericPos_KeyUp);
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(120, 12);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(31, 13);
			this.label1.TabIndex = 1;
			this.label1.Text = "Level";
			// 
			// MutipleColorGradient
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.label1,
																		  this.m_numericPos});
			this.Name = "MutipleColorGradient";
			this.Size = new System.Drawing.Size(184, 312);
			this.Load += new System.EventHandler(this.MutipleColorGradient_Load);
			this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.MutipleColorGradient_MouseUp);
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.MutipleColorGradient_Paint);
			this.DoubleClick += new System.EventHandler(this.MutipleColorGradient_DoubleClick);
			this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.MutipleColorGradient_MouseMove);
			this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.MutipleColorGradient_MouseDown);
			((System.ComponentModel.ISupportInitialize)(this.m_numericPos)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		private void MutipleColorGradient_Load(object sender, System.EventArgs e)
		{
	
		}


		/// <summary>
		/// 화면 그리고, m_offScreenDC 에 DrawContent 을 그린다.
		/// </summary>
		private void DrawContent(Graphics grp)
		{
			// Fills the background, then for each pair of neighbouring stops fills a bar segment
			// with a vertical gradient and draws the upper stop's thumb. The last stop has no
			// following segment, so its thumb is drawn during the final iteration.
			Color color0, color1;

			Region reg = new Region(this.ClientRectangle);
			SolidBrush brsh = new SolidBrush(this.BackColor);
			if(m_offScreenDC != null) m_offScreenDC.Dispose();
			if(m_offScreenBmp != null) m_offScreenBmp.Dispose();
			// The previous bitmap and graphics are disposed first, so only one pair is alive at a
			// time.
			m_offScreenBmp = new Bitmap(this.ClientRectangle.Width, this.ClientRectangle.Height);
			m_offScreenDC = Graphics.FromImage(m_offScreenBmp);
			m_offScreenDC.FillRegion(brsh, reg);
			brsh.Dispose();
			reg.Dispose();
			int loop1 = m_arrColors.Length -1;
			for(int i=0; i<loop1; i++)
			{
				color0 = m_arrColors[i];
				color1 = m_arrColors[i+1];

				// The brush runs from the upper stop's color to the lower one's, and the rectangle
				// height is the gap between positions; for example, stops at 0 and 100 fill rows
				// 10 to 109.
				LinearGradientBrush lbrush1 = new LinearGradientBrush(new Point(m_iOffetX,m_arrPosition[i]+m_iOffetY-1), 
					new Point(m_iOffetX, m_arrPosition[i+1]+m_iOffetY), color0 , color1 );				
				m_offScreenDC.FillRectangle(lbrush1, m_iOffetX, m_arrPosition[i]+m_iOffetY , m_iGradWidth , m_arrPosition[i+1]- m_arrPosition[i]);
				// Triangle with its tip on the bar's right edge at the stop's row and its base 8
				// pixels to the right, spanning 4 pixels above and below.
				GraphicsPath gp = new GraphicsPath(new Point[]{
																  new Point(m_iGradWidth+m_iOffetX,m_arrPosition[i]+m_iOffetY), 
																  new Point(8+m_iGradWidth+m_iOffetX,-4+m_arrPosition[i]+m_iOffetY),
																  new Point(8+m_iGradWidth+m_iOffetX,4+m_arrPosition[i]+m_iOffetY),
																  new Point(m_iGradWidth+m_iOffetX,m_arrPosition[i]+m_iOffetY)
															  }
					, new byte[]{1,1,1,1});				
				m_offScreenDC.FillPath(new SolidBrush(m_arrColors[i]),gp);

				// Index 0 fails the > 0 test and the last thumb is drawn in its own block, so only
				// interior thumbs can get the dark outline.
				if(m_iSelectedThumb > 0 && m_iSelectedThumb == i)
				{
					//선택된 부분은 다른색으로 그림을 그린다.
					m_offScreenDC.DrawPath(new Pen(SystemColors.ControlDarkDark,1), gp);
				}
				else
				{
					m_offScreenDC.DrawPath(new Pen(SystemColors.ControlLightLight,1), gp);
				}

				//맨 마지막것은 추가로 그린다.
				if(i == loop1 -1)
				{
					gp = new GraphicsPath(new Point[]{
														 new Point(m_iGradWidth+m_iOffetX,m_arrPosition[i+1]+m_iOffetY), 
														 new Point(8+m_iGradWidth+m_iOffetX,-4+m_arrPosition[i+1]+m_iOffetY),
														 new Point(8+m_iGradWidth+m_iOffetX,4+m_arrPosition[i+1]+m_iOffetY),
														 new Point(m_iGradWidth+m_iOffetX,m_arrPosition[i+1]+m_iOffetY)
													 }, new byte[]{1,1,1,1});				
					m_offScreenDC.FillPath(new SolidBrush(m_arrColors[i+1]),gp);
					m_offScreenDC.DrawPath(new Pen(SystemColors.ControlLightLight,1), gp);
				}
			
			}

			Rectangle rc = new Rectangle(0,0, this.Width, this.Height);
			grp.DrawImage(m_offScreenBmp, rc, rc , System.Drawing.GraphicsUnit.Pixel);
		}

		private void MutipleColorGradient_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			DrawContent(e.Graphics);
		}

		private void MutipleColorGradient_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			int loop1 = m_arrColors.Length -1;
			// Thumb hit box, 16 pixels wide from the bar's right edge and 2*m_iMarginPick tall
			// around the stop row. With the defaults, a stop at 100 is hit for X 80–95 and Y
			// 108–111.
			Rectangle rc = new Rectangle(m_iGradWidth+m_iOffetX,0,16,2*m_iMarginPick);
			for(int i=0; i<loop1; i++)
			{
				
				rc.Y = -m_iMarginPick+m_arrPosition[i]+m_iOffetY;
				if(  rc.Contains(e.X, e.Y))
				{
					m_bThumbIsMoving = true;
					m_iSelectedThumb = i;
					m_numericPos.Value = m_arrPosition[m_iSelectedThumb];
					return;
				}
				// The loop stops one short of the last stop, so the last thumb is tested in the
				// final iteration.
				if(i == loop1 -1)
				{
					rc.Y = -m_iMarginPick+m_arrPosition[i+1]+m_iOffetY;
					if(  rc.Contains(e.X, e.Y))
					{
						m_bThumbIsMoving = true;
						m_iSelectedThumb = i+1;
						m_numericPos.Value = m_arrPosition[m_iSelectedThumb];
						return;
					}
				}
			}

			// Reached only when no thumb was hit, and the previous selection is kept.
			DrawContent(this.CreateGraphics());
		}

		private void MutipleColorGradient_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			m_bThumbIsMoving = false;
			DrawContent(this.CreateGraphics());
		}


		private void MutipleColorGradient_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			m_pointMouse.X = e.X;
			m_pointMouse.Y = e.Y;
			this.Cursor = Cursors.Default;
			//첫번째 마지막번째 텀은 마우스로 세우지 못한다.
			if(m_iSelectedThumb > 0 && m_iSelectedThumb < m_arrColors.Length -1)
			{				
				// A drag moves only an interior stop, and only while the new position stays at
				// least m_iMarginMin from both neighbours. With stops 0,100,255 and stop 1 held,
				// Y=200 gives 190, which lies within 4..251, so it is stored.
				if(m_bThumbIsMoving == true)
				{
					this.Cursor = Cursors.Hand;
					//y축으로 이동시킨다.
					if( e.Y - m_iOffetY >= m_arrPosition[m_iSelectedThumb-1]+m_iMarginMin &&
						e.Y - m_iOffetY <= m_arrPosition[m_iSelectedThumb+1]-m_iMarginMin )
					{
						m_arrPosition[m_iSelectedThumb] = e.Y - m_iOffetY;
						this.m_numericPos.Value = m_arrPosition[m_iSelectedThumb];
						using(Graphics grpMove = this.CreateGraphics())
						{
							DrawContent(grpMove);
						}
					}
				}
			}
			//썸위에 있으면 마우스 커서를 손으로 바꾼다.
			int loop1 = m_arrColors.Length -1;
			Rectangle rc = new Rectangle(m_iGradWidth+m_iOffetX,0, 16, 2*m_iMarginPick);
			for(int i=0; i<loop1; i++)
			{
				
				rc.Y = -m_iMarginPick+m_arrPosition[i]+m_iOffetY;
				if(  rc.Contains(e.X, e.Y))
				{
					//커서를 바꾼다.
					this.Cursor = Cursors.Hand;
					return;
				}
				if(i == loop1 -1)
				{
					rc.Y = -m_iMarginPick+m_arrPosition[i+1]+m_iOffetY;
					if(  rc.Contains(e.X, e.Y))
					{
						//커서를 바꾼다.
						this.Cursor = Cursors.Hand;
						return;
					}
				}
			}

		}


		private void AddThumb(int y)
		{
			// Copies every stop into arrays one longer and places a new stop right after index
			// m_iBeforeThumb, with that stop's color and position y. Colors Black,White at 0,255
			// with m_iBeforeThumb 0 and y 100 give Black,Black,White at 0,100,255.
			int nNumber  = m_arrColors.Length;
			int j = 0;
			Color[] tmpColors = new Color[nNumber+1];
			int[] tmpPosition = new int[nNumber+1];

			for(int i=0; i< nNumber; i++)
			{
				tmpColors[j] = m_arrColors[i];
				tmpPosition[j] = m_arrPosition[i];
				if(m_iBeforeThumb == i)
				{
					j++;
					tmpColors[j] = m_arrColors[i];
					tmpPosition[j] = y ;
				}
				
				j++;
			}
			m_arrColors = tmpColors;
			m_arrPosition = tmpPosition;
			DrawContent(this.CreateGraphics());
		}
		/// <summary>
		/// Copies all stops except index: when the next index is the one to drop, i is advanced
		/// past it. Positions 0,100,255 with index 1 become 0,255. The KeyUp caller passes only
		/// indices between 1 and Length-2.
		/// </summary>
		private void DeleteThumb(int index)
		{
			int nNumber  = m_arrColors.Length;
			int j = 0;
			Color[] tmpColors = new Color[nNumber-1];
			int[] tmpPosition = new int[nNumber-1];

			for(int i=0; i< nNumber; i++)
			{
				tmpColors[j] = m_arrColors[i];
				tmpPosition[j] = m_arrPosition[i];
				if(index == i + 1)
				{
					i++;
				}
				
				j++;
			}
			m_arrColors = tmpColors;
			m_arrPosition = tmpPosition;
			DrawContent(this.CreateGraphics());
		}

		void ChangeThumbColor(int index)
		{
			// The dialog opens on the current color; a cancel leaves the color unchanged, but the
			// control is still redrawn.
			m_colorDialog.Color = m_arrColors[index];
			if(m_colorDialog.ShowDialog(this)== DialogResult.OK)
			{
				m_arrColors[index] = m_colorDialog.Color;
			}
			
			DrawContent(this.CreateGraphics());
		}

		private void MutipleColorGradient_DoubleClick(object sender, System.EventArgs e)
		{
			// For each segment, a double-click at least m_iMarginMin inside both bounding stops
			// inserts a stop there, whatever its X; otherwise the thumb boxes are tested to
			// recolor a stop. The two zones cannot overlap, because a thumb box covers only rows
			// within 2 of its stop.
			int loop1 = m_arrColors.Length -1;
			Rectangle rc = new Rectangle(m_iGradWidth+m_iOffetX,0, 16, 2*m_iMarginPick);
			for(int i=0; i<loop1; i++)
			{
				//안에 텀을 집어 넣을 수 있다.
				if( 	m_pointMouse.Y - m_iOffetY >= m_arrPosition[i]+m_iMarginMin &&
					m_pointMouse.Y - m_iOffetY <= m_arrPosition[i+1]-m_iMarginMin )
				{
					this.m_iBeforeThumb = i;
					AddThumb(m_pointMouse.Y - m_iOffetY);
					return;
				}
				rc.Y = -m_iMarginPick+m_arrPosition[i]+m_iOffetY;
				if(  rc.Contains(m_pointMouse.X, m_pointMouse.Y))
				{
					//텀에 해당하는 부분을 더블클릭하면 칼라대화상자로 변경한다.					
					ChangeThumbColor(i);
					return;
				}
				if(i == loop1 -1)
				{
					rc.Y = -m_iMarginPick+m_arrPosition[i+1]+m_iOffetY;
					if(  rc.Contains(m_pointMouse.X, m_pointMouse.Y))
					{						
						ChangeThumbColor( i+1 );
						return;
					}
				}
			}


		}

		private void m_numericPos_TextChanged(object sender, System.EventArgs e)
		{
			// The value is applied only to an interior selected stop, and only when it keeps
			// m_iMarginMin from both neighbours; otherwise the stored position is left unchanged.
			// The box's maximum of 255 keeps the Int16 conversion in range.
			this.m_numericPos.Validate();
			//numeric control 에서 값이 변화면 이동시킨다.
			if(m_iSelectedThumb > 0 && m_iSelectedThumb < m_arrColors.Length -1)
			{
				if(this.m_numericPos.Value >= m_arrPosition[m_iSelectedThumb-1]+m_iMarginMin &&
					this.m_numericPos.Value <= m_arrPosition[m_iSelectedThumb+1]-m_iMarginMin )
				{
					m_arrPosition[m_iSelectedThumb] =  System.Convert.ToInt16(this.m_numericPos.Value);
					DrawContent(this.CreateGraphics());
				}
			}
		}

		private void m_numericPos_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// 46 is the value of Keys.Delete. Only interior stops can be removed, so the two end
			// stops always remain.
			if(e.KeyValue == 46)
			{
				if(m_iSelectedThumb > 0 && m_iSelectedThumb < m_arrColors.Length -1)
				{
					DeleteThumb(m_iSelectedThumb);
				}
			}

		}

		// 생성된 칼라를 배열로 전달
		// create and return Array of 256 size color table
		public Color[] dpColors
		{
			get
			{
				// Samples column m_iOffetX of the last drawn bitmap at rows 10 to 264 for
				// positions 0 to 254, and uses the last stop's color for 255. Entries are stored
				// in reverse, so entry 255 comes from the top of the bar and entry 0 is the last
				// stop's color.
				Color[] arrColors = new Color[256];
				for(int i=0; i< 256; i++)
				{
					arrColors[255-i] = (i < 255) ? m_offScreenBmp.GetPixel(m_iOffetX,i+m_iOffetY) : m_arrColors[m_arrColors.Length-1];
				}
				return arrColors;
			}
		}
	}
}
