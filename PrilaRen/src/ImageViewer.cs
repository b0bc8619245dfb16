/*
 * Shows a bitmap in a panel at a zoom of m_nFactor divided by m_nDenominator, and lets the user
 * pan it by dragging with the left mouse button. The pan offset m_pntPicture is shared by
 * painting, dragging and VisibleRectangle, and each turns it into a source rectangle of the
 * bitmap. While dragging, redraws use the optional DragBitmap instead of the main one. Each mouse
 * step is also passed to a related viewer through ObjectSync, so two viewers pan together. Bitmap
 * must be set before SetZoomRatio, which reads its size to choose the cursor.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace PrilaRen
{
	public class ImageViewer : Panel, IZoomControl
	{
		public delegate void ImageProcessor(Bitmap bmpPreview, int nValue, bool bRefresh);
		public delegate void ImageProcessor1(Bitmap bmpPreview, int nValue, bool bRefresh);

		/// <summary>
		/// Zoom is m_nFactor divided by m_nDenominator, so 3 and 2 draw the image at 1.5 times its
		/// size.
		/// </summary>
		private int m_nFactor;
		private int m_nDenominator;
		private Bitmap m_bitmap;
		private Bitmap m_bitmapDrag;
		private bool m_bDrag;
		private Point m_pntStart;
		/// <summary>
		/// Top-left corner of the scaled image relative to the client area; dragging keeps it at or
		/// below zero on any axis where the image is larger than the panel.
		/// </summary>
		private Point m_pntPicture;

		private ImageViewer m_objRelated;
		public ImageProcessor m_Processor;

		public delegate void RefreshImageEventHandler(object sender, EventArgs e);
		public event RefreshImageEventHandler ImagePositionChanged;

		public virtual void OnImagePositionChanged(EventArgs e)
		{
			if(ImagePositionChanged != null)
				ImagePositionChanged(this, e);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// Only the main bitmap is disposed here; the drag bitmap is not.
				if(m_bitmap != null)
					m_bitmap.Dispose();
			}
			base.Dispose(disposing);

			GC.Collect();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			if(m_bitmap != null)
			{
				Graphics g = e.Graphics;

				float fFactor = (float)m_nFactor/m_nDenominator;
				Rectangle rc = this.ClientRectangle;

				Rectangle orgRect;
				Point ptOrigin = new Point(0,0);

				// The offset is used only on an axis where the scaled image is larger than the
				// panel. With zoom 2/1, a client 400 wide, a bitmap 500 wide and offset -300, the
				// source X is 150 and the source width is 200.
				if(m_bitmap.Width * fFactor > rc.Width)
				{
					ptOrigin.X=(int)(Math.Abs(m_pntPicture.X)/fFactor);
				}
				if(m_bitmap.Height * fFactor > rc.Height)
				{
					ptOrigin.Y=(int)(Math.Abs(m_pntPicture.Y)/fFactor);
				}

				orgRect=new Rectangle(ptOrigin.X,ptOrigin.Y,(int)(rc.Width/fFactor),(int)(rc.Height/fFactor));
				
				g.DrawImage(m_bitmap,rc,orgRect, GraphicsUnit.Pixel);
			}
		}

		/// <summary>
		/// 이미지를 다시 출력한다. 
		/// </summary>
		/// <param name="bDrag">드래깅 여부</param>
		protected void RefreshImage(bool bDrag)
		{
			Bitmap bitmapTemp = m_bitmap;
			
			// The source rectangle below is still computed from the main bitmap's size, so the
			// drag bitmap is cropped with the main bitmap's geometry.
			if(bDrag && m_bitmapDrag != null) bitmapTemp = m_bitmapDrag;

			if(m_bitmap != null)
			{
				// Draws straight to the screen instead of invalidating, so the image follows the
				// mouse without waiting for a paint message.
				Graphics g = this.CreateGraphics();

				float fFactor = (float)m_nFactor/m_nDenominator;
				Rectangle rc = this.ClientRectangle;

				Rectangle orgRect;
				Point ptOrigin = new Point(0,0);

				//출력될 이미지 기준점 계산
				if(m_bitmap.Width * fFactor > rc.Width)
				{
					ptOrigin.X=(int)(Math.Abs(m_pntPicture.X)/fFactor);
				}
				if(m_bitmap.Height * fFactor > rc.Height)
				{
					ptOrigin.Y=(int)(Math.Abs(m_pntPicture.Y)/fFactor);
				}
				
				orgRect=new Rectangle(ptOrigin.X,ptOrigin.Y,(int)(rc.Width/fFactor),(int)(rc.Height/fFactor));
				
				g.DrawImage(bitmapTemp, rc, orgRect, GraphicsUnit.Pixel);
				g.Dispose();
			}
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			if(e.Button == MouseButtons.Left) 
			{
				//이미지 드래그 시작
				m_bDrag = true;
				m_pntStart.X = e.X;
				m_pntStart.Y = e.Y;

				RefreshImage(false);

				//연결 되었다면 ImageView에게 정보 전달 
				if(m_objRelated != null)
				{
					m_objRelated.ObjectSync(m_pntStart, m_pntPicture, false);
				}
			}
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			// Raised when any mouse button is released, before the left-button check.
			OnImagePositionChanged(EventArgs.Empty);

			if(e.Button == MouseButtons.Left) 
			{
				m_bDrag = false;

				//원본 이미지로 교체 
				RefreshImage(false);	

				//연결 되었다면 ImageView에게 정보 전달 
				if(m_objRelated != null)
				{
					m_objRelated.ObjectSync(m_pntStart, m_pntPicture, false);
				}
			}
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			if(e.Button == MouseButtons.Left &&	m_bDrag && m_bitmap != null)
			{
				Point pnt = new Point(0,0);
				// This is the delta from the previous mouse point, not from where the drag began,
				// because m_pntStart moves with every step.
				pnt.X = e.X - m_pntStart.X;
				pnt.Y = e.Y - m_pntStart.Y;

				m_pntStart.X = e.X;
				m_pntStart.Y = e.Y;

				m_pntPicture.X += pnt.X;
				m_pntPicture.Y += pnt.Y;

				float fFactor = (float)m_nFactor/m_nDenominator;

				if(m_pntPicture.X > 0)
				{
					m_pntPicture.X = 0;
				}
				// The lower bound is client size minus scaled size, so a client 400 wide with a
				// scaled width of 1000 keeps X between -600 and 0. If the image is narrower than
				// the panel, this bound is positive and overrides the zero clamp, but painting
				// ignores the offset on that axis.
				if(m_pntPicture.X < this.ClientRectangle.Width - (int)(m_bitmap.Width * fFactor))
				{
					m_pntPicture.X = this.ClientRectangle.Width - (int)(m_bitmap.Width * fFactor);
				}
				if(m_pntPicture.Y > 0)
				{
					m_pntPicture.Y = 0;
				}
				if(m_pntPicture.Y < this.ClientRectangle.Height - (int)(m_bitmap.Height * fFactor))
				{
					m_pntPicture.Y = this.ClientRectangle.Height - (int)(m_bitmap.Height * fFactor);
				}

				RefreshImage(true);

				//연결 되었다면 ImageView에게 정보 전달 
				if(m_objRelated != null)
				{
					// Passing true makes the related viewer draw its own drag bitmap as well.
					m_objRelated.ObjectSync(m_pntStart, m_pntPicture, true);
				}
			}
		}

		/// <summary>
		/// 연결된 ImageView에게 정보 전달 
		/// </summary>
		/// <param name="pntStart">마우스 좌표</param>
		/// <param name="pntPicture">이미지 좌표</param>
		/// <param name="bDrag">드래그 여부</param>
		public void ObjectSync(Point pntStart, Point pntPicture, bool bDrag)
		{
			// Positions are taken without clamping, relying on the clamp the sender applied
			// against its own panel and image size.
			m_pntStart = pntStart;
			m_pntPicture = pntPicture;

			RefreshImage(bDrag);
		}

		#region Public Property

		public void SetZoomRatio(int Factor, int Denominator)
		{
			m_nFactor = Factor;
			m_nDenominator = Denominator;
			//마우스 핸들 형태 변경 
			float fFactor = (float)m_nFactor/m_nDenominator;
			// The cursor shows which directions can pan: SizeNS when only the height exceeds the
			// panel, SizeWE when only the width does, and Arrow when neither does.
			Cursor = Cursors.SizeAll;
			if(m_bitmap.Width * fFactor <= this.ClientRectangle.Width)
			{
				Cursor = Cursors.SizeNS;
			}
			if(m_bitmap.Height * fFactor <= this.ClientRectangle.Height)
			{
				Cursor = Cursors.SizeWE;
			}
			if(m_bitmap.Height * fFactor <= this.ClientRectangle.Height && m_bitmap.Width * fFactor <= this.ClientRectangle.Width)
			{
				Cursor = Cursors.Arrow;
			}

			OnImagePositionChanged(EventArgs.Empty);
			Invalidate();
		}
		public void GetZoomRatio(out int Factor, out int Denominator)
		{
			Factor = m_nFactor;
			Denominator = m_nDenominator;
		}

		/// <summary>
		/// 이미지 출력에 사용하는 Bitmap 객체 설정 
		/// </summary>
		public Bitmap Bitmap
		{
			get{return m_bitmap;}
			set
			{
				m_bitmap = value;

				// Only a non-null bitmap triggers an immediate redraw.
				if(m_bitmap != null)
					RefreshImage(false);
			} 
		}

		/// <summary>
		/// 마우스 드래그시 속도를 개선시키기 위한 정지 비트맵 
		/// </summary>
		public Bitmap DragBitmap
		{
			get{return m_bitmapDrag;}
			set{m_bitmapDrag = value;} 
		}

		/// <summary>
		/// ImageView 컨트롤과 연결시킨다. 이미지 드래그시 서로 연결된 컨트롤에게 보여지는 위치 정보를 전달한다.
		/// </summary>
		public ImageViewer RelatedObject
		{
			set{m_objRelated = value;} 
			get{return m_objRelated;}
		}

		public Rectangle VisibleRectangle
		{
			get
			{
				Rectangle rcClient = this.ClientRectangle;
				Rectangle rcRect = rcClient;
				// Uses the drag bitmap's size, not the main bitmap's; without a drag bitmap the
				// whole client rectangle is returned unchanged.
				Bitmap bitmapSource = m_bitmapDrag;
				if(bitmapSource != null)
				{
					float fFactor = (float)m_nFactor/m_nDenominator;

					Point ptOrigin = new Point(0,0);

					if(bitmapSource.Width * fFactor > rcClient.Width)
						ptOrigin.X = (int)(Math.Abs(m_pntPicture.X)/fFactor);
					if(bitmapSource.Height * fFactor > rcClient.Height)
						ptOrigin.Y = (int)(Math.Abs(m_pntPicture.Y)/fFactor);

					rcRect = new Rectangle(ptOrigin.X, ptOrigin.Y,(int)(rcClient.Width/fFactor),(int)(rcClient.Height/fFactor));

					// Clipped to the bitmap, so a zoomed-out image reports no area beyond its
					// edges.
					if(bitmapSource.Width < rcRect.Width) rcRect.Width = bitmapSource.Width;
					if(bitmapSource.Height < rcRect.Height) rcRect.Height = bitmapSource.Height;
				}
				return rcRect;
			}
			
		}

		#endregion
	}
}
