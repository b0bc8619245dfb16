/*
 * Holds one selection over an image shown in a zoomable, scrollable child window, either as a
 * rectangle or as a freehand path, and draws it on that window. A rectangle is stored in image
 * coordinates in rcSelection and is scaled and scrolled only when it is drawn. A freehand path is
 * kept three times: in image coordinates, scaled by the window's ZoomFactor, and that scaled copy
 * shifted by AutoScrollPosition into client coordinates. The call order is NewSelection, then
 * EndPoint for each new position, then SelectionReady = true, which closes a freehand loop.
 * ZoomTheSelection rebuilds the scaled path and then calls ScrollTheSelection, because the shifted
 * path is built from the scaled one; Contains and FreeSelectionMask answer in image coordinates.
 */
using System;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Drawing;

namespace BelreRia
{
    public partial class Selection : IDisposable
    {
        // Global Defines
        //
        bool bDashPen1 = false;

        // these are Rectangle selection members
        Point ptStartPoint;
        Point ptEndPoint;
        /// <summary>
        /// The rectangle as it was before the latest EndPoint change, kept so Erase can draw that
        /// reversible frame a second time to remove it.
        /// </summary>
        Rectangle rcOldSelection;
        Rectangle rcSelection;               // this selection rect is the original one before any Scrolling/Zooming

        /// <summary>
        /// Must be a ChildForm, for ZoomFactor and Bitmap, and a ScrollableControl, for
        /// AutoScrollPosition; the casts below throw InvalidCastException for any other form.
        /// </summary>
        Form frmParent;

        SelectionType selType = SelectionType.Rectangle;

        // GraphicsPath objects, one for the selection, two for its temporary manipulation
        // freeSelection is the original path in the object before any Scrolling/Zooming
        // it should retain its original coordinates all the time (in case of zooming or scrolling,
        // one should use one of the other 2 GraphicsPath objects declared just below
        GraphicsPath freeSelection;
        /// <summary>
        /// freeSelection with every point multiplied by ZoomFactor, e.g. (10,5) at zoom 1.5 becomes
        /// (15,7.5).
        /// </summary>
        GraphicsPath freeSelection_Zoomed;
        /// <summary>
        /// The zoomed path plus AutoScrollPosition, in client coordinates; this is the copy that
        /// gets drawn.
        /// </summary>
        GraphicsPath freeSelection_Scrolled;
        /// <summary>
        /// End of the last segment added, which is where the next EndPoint segment starts.
        /// </summary>
        Point freeSelLastPoint;

        bool bNeedRedraw = false;
        bool bSelectionReady = false;
        /// <summary>
        /// Cached result, rewritten by the SelectionReady setter and the HasSelection getter.
        /// </summary>
        bool bHasSelection = false;
        /// <summary>
        /// Cleared whenever the zoomed path is rebuilt, so ScrollTheSelection rebuilds the scrolled
        /// path even if the scroll position has not moved.
        /// </summary>
        bool bScrollSelectionIsValid = false;

        Pen dashPen1;
        HatchBrush dashBrush1;

        Pen dashPen2;
        HatchBrush dashBrush2;

        /// <summary>
        /// Scroll position and zoom used for the last rebuild; fOldZoomFactor starts at 0, so the
        /// first ZoomTheSelection call with a nonzero zoom always rebuilds.
        /// </summary>
        Point OldAutoScrollPosition;
        float fOldZoomFactor;
        //****************************************

        public SelectionType SelType
        {
            get { return selType; }
            set { selType = value; }
        }

        /// <summary>
        /// Read-only; it is set only through NewSelection.
        /// </summary>
        public Point StartPoint
        {
            get { return ptStartPoint; }
        }

        public Point EndPoint
        {
            get { return ptEndPoint; }

            set
            {
                // no scrolling should be applied here... it's a rubber band style operation!
                if (selType == SelectionType.Rectangle)
                {
                    // Saved before recomputing so Erase can remove the frame that was on screen.
                    rcOldSelection = rcSelection;

                    ptEndPoint = value;

                    NormalizeSelection();
                }
                else
                {
                    // AutoScrollPosition is zero or negative, so adding it moves zoomed image
                    // points into client coordinates.
                    Size size = new Size(((ScrollableControl)frmParent).AutoScrollPosition.X, ((ScrollableControl)frmParent).AutoScrollPosition.Y);

                    freeSelection.AddLine(freeSelLastPoint, value);

                    // An empty zoomed path means this is its first segment, so both ends are
                    // computed. Later segments continue from the path's last point. Example: zoom
                    // 2, last point (10,5), value (12,6), scroll (-40,0) give a zoomed segment
                    // (20,10)-(24,12) and a scrolled segment (-20,10)-(-16,12).
                    if (freeSelection_Zoomed.PointCount == 0)   // normal state, no zooming
                    {
                        freeSelection_Zoomed.AddLine(
                            new PointF(freeSelLastPoint.X * ((ChildForm)frmParent).ZoomFactor, freeSelLastPoint.Y * ((ChildForm)frmParent).ZoomFactor),
                            new PointF(value.X * ((ChildForm)frmParent).ZoomFactor, value.Y * ((ChildForm)frmParent).ZoomFactor));

                        freeSelection_Scrolled.AddLine(
                            new PointF(freeSelLastPoint.X * ((ChildForm)frmParent).ZoomFactor, freeSelLastPoint.Y * ((ChildForm)frmParent).ZoomFactor) + size,
                            freeSelection_Zoomed.GetLastPoint() + size);
                    }
                    else    // zooming state
                    {
                        freeSelection_Zoomed.AddLine(freeSelection_Zoomed.GetLastPoint(),
                            new PointF(value.X * ((ChildForm)frmParent).ZoomFactor, value.Y * ((ChildForm)frmParent).ZoomFactor));
                        freeSelection_Scrolled.AddLine(freeSelection_Scrolled.GetLastPoint(), freeSelection_Zoomed.GetLastPoint() + size);
                    }

                    freeSelLastPoint = value;

                }
            }
        }

        /// <summary>
        /// The setter stores the rectangle as given: it does not normalize it and does not update
        /// rcOldSelection.
        /// </summary>
        public Rectangle SelectionRect
        {
            get { return rcSelection; }
            set { rcSelection = value; }
        }

        public GraphicsPath FreeSelection
        {
            get { return freeSelection; }
        }

        /// <summary>
        /// Builds a new bitmap on every read, and null unless a freehand selection is ready; the
        /// caller owns the result.
        /// </summary>
        public Bitmap FreeSelectionMask
        {
            get { return GetFreeSelectionMask(); }
        }

        public Point FreeSelLastPoint
        {
            get { return freeSelLastPoint; }
            set { freeSelLastPoint = value; }
        }

        public Form Parent
        {
            set { frmParent = value; }
            get { return frmParent; }
        }

        public bool NeedRedraw
        {
            get {return bNeedRedraw;}
            set { bNeedRedraw = value; }
        }

        public bool SelectionReady
        {
            get { return bSelectionReady; }

            set
            {
                bSelectionReady = value;

                // Closing the loop adds a segment back to the first point in all three paths, so
                // each must already hold points.
                if (value && selType == SelectionType.Free)
                {
                    freeSelection.AddLine(freeSelLastPoint, freeSelection.PathPoints[0]);   // close the loop
                    freeSelection_Zoomed.AddLine(freeSelection_Zoomed.GetLastPoint(), freeSelection_Zoomed.PathPoints[0]);
                    freeSelection_Scrolled.AddLine(freeSelection_Scrolled.GetLastPoint(), freeSelection_Scrolled.PathPoints[0]);
                }

                if (selType == SelectionType.Rectangle)
                {
                    // A rectangle counts as a selection unless both sides are zero, so a 0-by-10
                    // drag still counts.
                    if (rcSelection.Width == 0 && rcSelection.Height == 0)
                        bHasSelection = false;
                    else
                        bHasSelection = true;
                }
                else
                {
                    // RectangleF.IsEmpty is true when width or height is zero or less, so a
                    // freehand stroke along a straight horizontal or vertical line counts as no
                    // selection.
                    if (freeSelection.GetBounds().IsEmpty)
                        bHasSelection = false;
                    else
                        bHasSelection = true;
                }
            }
        }

        public bool HasSelection
        {
            get
            {
                // Recomputes the cache on every read instead of trusting the value from
                // SelectionReady.
                if (selType == SelectionType.Rectangle)
                {
                    if (rcSelection.Width == 0 && rcSelection.Height == 0)
                        bHasSelection = false;
                    else
                        bHasSelection = true;
                }
                else
                {
                    if (selType == SelectionType.Free)
                    {
                        if (freeSelection != null)
                        {
                            if (freeSelection.GetBounds().IsEmpty)
                            {
                                bHasSelection = false;
                                return bHasSelection;       // we know there's no Selection no need for the next code
                            }
                        }
                    }

                    // Reached for a non-empty freehand path, a null path, or any non-rectangle
                    // type other than Free; all of these count as a selection.
                    bHasSelection = true;
                }

                return bHasSelection;
            }
        }

        // Constructors ************************************************

        public Selection(SelectionType type)
        {
            selType = type;
        }

        // Methods *****************************************************

        public void NewSelection(Point ptStart, Point ptEnd)
        {
            // A rectangle sends ptEnd through the EndPoint setter so rcSelection is normalized. A
            // freehand selection only records its start, and its segments arrive through later
            // EndPoint calls.
            Reset();

            if (this.selType == SelectionType.Rectangle)
            {
                ptStartPoint = ptStart;
                this.EndPoint = ptEnd;
            }
            else
            {
                freeSelLastPoint = ptStart;
            }
        }

        /// <summary>
        /// Each member is checked because any of them may never have been created.
        /// </summary>
        public void Dispose()
        {
            if (freeSelection != null)
                freeSelection.Dispose();

            if (freeSelection_Zoomed != null)
                freeSelection_Zoomed.Dispose();

            if (freeSelection_Scrolled != null)
                freeSelection_Scrolled.Dispose();

            if (dashPen1 != null)
                dashPen1.Dispose();

            if (dashPen2 != null)
                dashPen2.Dispose();

            if (dashBrush1 != null)
                dashBrush1.Dispose();

            if (dashBrush2 != null)
                dashBrush2.Dispose();

            GC.Collect();
        }

        /// <summary>
        /// Nothing is drawn until Parent is set. Freehand drawing uses the scrolled path, or the
        /// zoomed one if no scrolled path exists yet.
        /// </summary>
        public void Draw()
        {
            if (frmParent == null)
                return;

            if (selType == SelectionType.Rectangle)
            {
                DrawRectangle(rcSelection);
                return;
            }

            // this way we have a temp clone of the selection (scrolled), we don't modify the original selection coordinates in 'freeSelection_Scrolled'
            GraphicsPath path;
            
            if (freeSelection_Scrolled == null)
                path = (GraphicsPath)freeSelection_Zoomed.Clone();
            else
                path = (GraphicsPath)freeSelection_Scrolled.Clone();

            DrawFreeSelection(path);
        }

        /// <summary>
        /// Only a rectangle can be erased here, because its frame is drawn reversibly; a freehand
        /// path is drawn with an ordinary pen and is left alone.
        /// </summary>
        public void Erase()
        {
            if (frmParent == null)
                return;

            if (selType == SelectionType.Rectangle)
            {
                DrawRectangle(rcOldSelection);
                return;
            }
        }

        /// <summary>
        /// Scales to zoomed pixels, truncating toward zero. It then clips to the visible area,
        /// shifts by the scroll offset and converts to screen coordinates for ControlPaint.
        /// Example: zoom 2, rect (10,10,50,30) becomes (20,20,100,60); with scroll (-15,0) and a
        /// 400x300 client area the visible area is (15,0,400,300), which holds it, so the frame
        /// ends at client (5,20,100,60).
        /// </summary>
        public void DrawRectangle(Rectangle rect)
        {
            Rectangle r = new Rectangle((int)(rect.X * ((ChildForm)frmParent).ZoomFactor),
                                     (int)(rect.Y * ((ChildForm)frmParent).ZoomFactor),
                                     (int)(rect.Width * ((ChildForm)frmParent).ZoomFactor),
                                     (int)(rect.Height * ((ChildForm)frmParent).ZoomFactor));

            ///// Clipping to window /////
            Rectangle fClientRect = frmParent.ClientRectangle;
            // Shifting the client rectangle by the scroll amount expresses the visible area in
            // zoomed image coordinates, the same space as r.
            fClientRect.Offset(Math.Abs(((ScrollableControl)frmParent).AutoScrollPosition.X), Math.Abs(((ScrollableControl)frmParent).AutoScrollPosition.Y));
            if (!fClientRect.Contains(r))
                r.Intersect(fClientRect);
            r.Offset(((ScrollableControl)frmParent).AutoScrollPosition.X, ((ScrollableControl)frmParent).AutoScrollPosition.Y);    // apply scrolling
            //////////////////////////////

            // Change coordinates to screen based values.
            Rectangle rectScreen = frmParent.RectangleToScreen(r);

            // Draw the rectangle
            ControlPaint.DrawReversibleLine(rectScreen.Location, rectScreen.Location + new Size(rectScreen.Width, 0), Color.YellowGreen);
            // Reversible lines invert the screen pixels, so drawing the same frame twice restores
            // what was under it.
            ControlPaint.DrawReversibleLine(rectScreen.Location + new Size(rectScreen.Width, 0), rectScreen.Location + new Size(rectScreen.Width, rectScreen.Height), Color.YellowGreen);
            ControlPaint.DrawReversibleLine(rectScreen.Location + new Size(rectScreen.Width, rectScreen.Height), rectScreen.Location + new Size(0, rectScreen.Height), Color.YellowGreen);
            ControlPaint.DrawReversibleLine(rectScreen.Location + new Size(0, rectScreen.Height), rectScreen.Location, Color.YellowGreen);
        }

        /// <summary>
        /// The path must already be in client coordinates, such as the scrolled path.
        /// </summary>
        public void DrawFreeSelection(GraphicsPath path)
        {
            using (Graphics g = Graphics.FromHwnd(frmParent.Handle))
                g.DrawPath(this.dashPen1, path);
        }

        /// <summary>
        /// Each successful call draws with the other dash pen, so calling it repeatedly makes the
        /// outline appear to move. The rectangle is scaled and scrolled but, unlike DrawRectangle,
        /// not clipped.
        /// </summary>
        public void Animate()
        {
            Graphics g = Graphics.FromHwnd(frmParent.Handle);

            if (selType == SelectionType.Rectangle)
            {
                Rectangle r = new Rectangle((int)(rcSelection.X * ((ChildForm)frmParent).ZoomFactor),
                                         (int)(rcSelection.Y * ((ChildForm)frmParent).ZoomFactor),
                                         (int)(rcSelection.Width * ((ChildForm)frmParent).ZoomFactor),
                                         (int)(rcSelection.Height * ((ChildForm)frmParent).ZoomFactor));
                r.Offset(((ScrollableControl)frmParent).AutoScrollPosition.X, ((ScrollableControl)frmParent).AutoScrollPosition.Y);

                if (bDashPen1)
                    g.DrawRectangle(dashPen1, r);
                else
                    g.DrawRectangle(dashPen2, r);
            }
            else
            {
                Pen pen;

                if (bDashPen1)
                    pen = dashPen1;
                else
                    pen = dashPen2;

                // Brings the zoomed and scrolled paths up to date first, in case the zoom or
                // scroll changed since the last frame.
                ZoomTheSelection(false);

                try
                {
                    GraphicsPath path;

                    if (freeSelection_Scrolled == null)
                        path = (GraphicsPath)freeSelection_Zoomed.Clone();
                    else
                        path = (GraphicsPath)freeSelection_Scrolled.Clone();

                    g.DrawPath(pen, path);
                }
                catch (Exception)
                {
                    // Returns before bDashPen1 flips, so the next call retries with the same pen.
                    g.Dispose();
                    return;
                }
            }

            g.Dispose();
            // Flipping only after a successful draw is what makes the next call use the other pen.
            bDashPen1 = !bDashPen1;
        }

        /// <summary>
        /// Builds a rectangle with non-negative size from two corners in any order. Example: start
        /// (50,40) and end (20,70) give X=20, Width=30, Y=40, Height=30. Equal coordinates give a
        /// zero size.
        /// </summary>
        private void NormalizeSelection()
        {
            rcSelection = new Rectangle();

            if (ptStartPoint.X < ptEndPoint.X)
            {
                rcSelection.X = ptStartPoint.X;
                rcSelection.Width = ptEndPoint.X - ptStartPoint.X;
            }
            else
            {
                rcSelection.X = ptEndPoint.X;
                rcSelection.Width = ptStartPoint.X - ptEndPoint.X;
            }

            if (ptStartPoint.Y < ptEndPoint.Y)
            {
                rcSelection.Y = ptStartPoint.Y;
                rcSelection.Height = ptEndPoint.Y - ptStartPoint.Y;
            }
            else
            {
                rcSelection.Y = ptEndPoint.Y;
                rcSelection.Height = ptStartPoint.Y - ptEndPoint.Y;
            }
        }

        private Bitmap GetFreeSelectionMask()
        {
            if (bSelectionReady && selType == SelectionType.Free)
            {
                // The copy only supplies a bitmap the size of the whole image; every pixel is
                // painted over next.
                Bitmap bmp = new Bitmap(((ChildForm)frmParent).Bitmap);     // first create a copy of the whole image using the correct pixel format
                Graphics g = Graphics.FromImage(bmp);                       // create the Graph object
                g.FillRectangle(Brushes.Black, 0, 0, bmp.Width, bmp.Height);    // create a BLACK rectangle on the same size of the bitmap -> new image is BLACK
                // Fills the unscaled path, so the white area matches the image's own pixel
                // positions, not the zoomed view.
                g.FillPath(Brushes.White, freeSelection);                     // fill the area that was hilighted in WHITE

                // now we have an image that is BLACK & WHITE, white only where there is our wanted selection
                // we will return the actual image, and use its PIXEL DATA so we can implement those pixels for other processes!
                return bmp;
            }

            return null;
        }

        // important function that MUST alwayes be called from all over the place around the program, whenever memory changes
        // should be sure to use this function to update zoom

        // Before Scrolling, we should always have a ZoomIn calculations done...
        public void ZoomTheSelection(bool bForcedZoom)
        {
            // For a freehand selection, the zoomed path is rebuilt from each consecutive pair of
            // source points when the zoom changed or a rebuild is forced. It is a plain copy of
            // the source when the zoom is unchanged but the zoomed path is missing, empty or a
            // different point count. A rectangle skips all of this and goes straight to
            // ScrollTheSelection, which returns at once.
            if (selType != SelectionType.Rectangle)
            {
                if (fOldZoomFactor != ((ChildForm)frmParent).ZoomFactor || bForcedZoom)
                {
                    // colculate new Zoomed GraphicPath

                    if (freeSelection_Zoomed != null)
                        freeSelection_Zoomed.Reset();
                    else
                        freeSelection_Zoomed = new GraphicsPath();

                    for (int i = 0; i < freeSelection.PointCount; i++)
                    {
                        if (i < freeSelection.PointCount-1)     // -1 because 'freeSelection.PathPoints[i+1]'
                        {
                            // for inner points
                            freeSelection_Zoomed.AddLine(
                                new PointF(freeSelection.PathPoints[i].X * ((ChildForm)frmParent).ZoomFactor, freeSelection.PathPoints[i].Y * ((ChildForm)frmParent).ZoomFactor),
                                new PointF(freeSelection.PathPoints[i + 1].X * ((ChildForm)frmParent).ZoomFactor, freeSelection.PathPoints[i + 1].Y * ((ChildForm)frmParent).ZoomFactor));
                        }
                    }

                    this.bScrollSelectionIsValid = false;   // if the path must have changed because of Zooming, it also must be recalculated because of scrolling
                    fOldZoomFactor = ((ChildForm)frmParent).ZoomFactor;
                }
                else if (freeSelection_Zoomed == null || freeSelection_Zoomed.PointCount == 0 || freeSelection_Zoomed.PointCount != freeSelection.PointCount)
                {
                    freeSelection_Zoomed = (GraphicsPath)freeSelection.Clone();
                    this.bScrollSelectionIsValid = false;   // if the path must have changed because of Zooming, it also must be recalculated because of scrolling
                }
            }

            ScrollTheSelection();
        }

        // After Zooming, we should always have a ScrollTheSelection calculations done...
        public void ScrollTheSelection()
        {
            // Rebuilds the scrolled path when the scroll position moved or the zoomed path was
            // rebuilt, shifting each consecutive pair of zoomed points by AutoScrollPosition.
            // Otherwise it copies the zoomed path without any offset, but only if the scrolled
            // path is missing, empty or a different point count.
            if (selType == SelectionType.Rectangle)
                return;

            if (OldAutoScrollPosition != ((ScrollableControl)frmParent).AutoScrollPosition || !bScrollSelectionIsValid)
            {
                if (freeSelection_Scrolled != null)
                    freeSelection_Scrolled.Reset();
                else
                    freeSelection_Scrolled = new GraphicsPath();

                Size size = new Size(((ScrollableControl)frmParent).AutoScrollPosition.X, ((ScrollableControl)frmParent).AutoScrollPosition.Y);

                for (int i = 0; i < freeSelection_Zoomed.PointCount; i++)
                {
                    if (i < freeSelection_Zoomed.PointCount-1)     // -1 because '[i+1]'
                    {
                        freeSelection_Scrolled.AddLine(freeSelection_Zoomed.PathPoints[i] + size, freeSelection_Zoomed.PathPoints[i + 1] + size);
                    }
                }

                OldAutoScrollPosition = ((ScrollableControl)frmParent).AutoScrollPosition;
                bScrollSelectionIsValid = true;
            }
            else if (freeSelection_Scrolled == null || freeSelection_Scrolled.PointCount == 0 || freeSelection_Scrolled.PointCount != freeSelection_Zoomed.PointCount)
            {
                freeSelection_Scrolled = (GraphicsPath)freeSelection_Zoomed.Clone();
                bScrollSelectionIsValid = true;
            }
        }

        /// <summary>
        /// The point must be in image coordinates, the same space as rcSelection and freeSelection.
        /// Rectangle.Contains excludes the right and bottom edges.
        /// </summary>
        public bool Contains(Point point)
        {
            if (!HasSelection)
                return true;        // if no specific selection -> all the image is selection!

            if (selType == SelectionType.Rectangle)
                return rcSelection.Contains(point);
            else
                return freeSelection.IsVisible(point);
        }

    }
}
