/*
 * Builds polyline, polygon or cloud-polygon annotations vertex by vertex. CopyLine stores the
 * first vertex, each mouse move calls ClearTeltanex to preview the segment to the cursor, and each
 * SaveForm commits the cursor as a new vertex. PrintImage normalizes the winding, converts the
 * vertices and passes the annotation to LoadBitmap. Vertices are stored shifted by
 * lastCancel.ToggleStub and lastCancel.CheckPage: DisconnectContext subtracts those offsets on the
 * way in, and drawing and conversion add them back. managerToken carries the last previewed
 * segment's bounds between moves, so the next repaint also covers the segment being replaced.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;
using MivaFen.Annotations;
using MivaFen.Graphics;

namespace MivaFen.View.Win
{
    internal class EmulatorToken : AspectEventArgs
    {
        #region Fields

        /// <summary>
        /// Committed vertices, each stored minus the lastCancel offsets; a non-empty list marks an
        /// edit in progress.
        /// </summary>
        private List<Point> optionsLength;

        /// <summary>
        /// Last cursor position used for the preview, in control coordinates, after any Shift
        /// snapping and clamping; SaveForm commits this point rather than its own argument.
        /// </summary>
        private Point nextFilter;

        /// <summary>
        /// Bounds of the previously previewed segment; it starts as an all-zero rectangle, which
        /// equals RectangleF.Empty.
        /// </summary>
        private RectangleF managerToken;

        private PathVisualAppearance previousCaption;

        /// <summary>
        /// Set at construction; it selects the annotation class in PrintImage and whether a closing
        /// vertex is dropped there.
        /// </summary>
        private PdfAnnotationType variablePosition;

        #endregion

        internal EmulatorToken(PdfDocumentView activeManager, PdfAnnotationType dataPosition)
            : base(activeManager)
        {
            this.managerToken = new Rectangle();
            this.previousCaption = activeManager.DefaultPolylineAnnotationAppearance;

            this.optionsLength = new List<Point>();
            this.variablePosition = dataPosition;
        }

        /// <summary>
        /// Point is a struct passed by value, so changing X and Y here alters only the stored copy,
        /// not the caller's point.
        /// </summary>
        private void DisconnectContext(Point activeManager)
        {
            activeManager.X -= this.lastCancel.ToggleStub;
            activeManager.Y -= this.lastCancel.CheckPage;

            this.optionsLength.Add(activeManager);
        }

        #region Methods

        internal override bool BatchBuildServer(Point activeManager, MouseButtons dataPosition)
        {
            // Only a non-left button returns true; unlike the drag-based tools, zero movement is
            // not tested.
            return dataPosition != MouseButtons.Left;
        }

        internal override void CopyLine(PluginSerializer activeManager, Point dataPosition, MouseButtons nextFilter)
        {
            if (nextFilter == MouseButtons.Left)
            {
                if (activeManager != null)
                {
                    // Only the very first press sets lastCancel and the first vertex; later
                    // vertices are added by SaveForm.
                    if (this.optionsLength.Count == 0)
                    {
                        this.lastCancel = activeManager;

                        DisconnectContext(dataPosition);
                    }
                }
            }
        }

        internal override void LoadActivity(PluginSerializer activeManager, Point dataPosition, MouseButtons nextFilter)
        {
            if (this.optionsLength.Count > 0)
            {
                if (captionID.RestrictAnnotationsToVisiblePageArea)
                    dataPosition = OpenTextFile(dataPosition);

                ClearTeltanex(activeManager, dataPosition);
            }
        }

        internal override void SaveForm(PluginSerializer activeManager, Point dataPosition, MouseButtons nextFilter)
        {
            if (this.optionsLength.Count == 0)
                return;

            if (captionID.RestrictAnnotationsToVisiblePageArea)
                dataPosition = OpenTextFile(dataPosition);

            // Previews with the cursor as a temporary last vertex. ClearTeltanex removes that
            // vertex again before returning.
            ClearTeltanex(activeManager, dataPosition);

            // Commits the possibly snapped cursor point from the preview, not the raw
            // dataPosition.
            DisconnectContext(this.nextFilter);

            // Drops the new vertex when it lands within the outline width of the first vertex, so
            // clicking back onto the start adds no duplicate point.
            if (DisableDevice())
            {
                this.optionsLength.RemoveAt(this.optionsLength.Count - 1);
            }
        }

        internal override void PrintImage(PluginSerializer activeManager, Point dataPosition, MouseButtons nextFilter)
        {
            if (this.optionsLength.Count > 0)
            {
                PdfPolylineAnnotation annotation = null;
                switch (this.variablePosition)
                {
                    case PdfAnnotationType.PolylineAnnotation:
                        annotation = new PdfPolylineAnnotation();
                        break;
                    case PdfAnnotationType.PolygonAnnotation:
                        annotation = new PdfPolygonAnnotation();
                        break;
                    case PdfAnnotationType.CloudPolygonAnnotation:
                        annotation = new PdfCloudPolygonAnnotation();
                        break;
                }

                // For polygon and cloud polygon, a final vertex sitting on the first one is
                // removed; a polyline keeps it.
                if (this.variablePosition != PdfAnnotationType.PolylineAnnotation)
                {
                    if (DisableDevice())
                    {
                        this.optionsLength.RemoveAt(this.optionsLength.Count - 1);
                    }
                }

                // Runs before conversion, so the saved vertex order already has the normalized
                // winding.
                ToggleActivator();

                PdfPoint[] points = new PdfPoint[this.optionsLength.Count];
                for (int a = 0; a < this.optionsLength.Count; a++)
                {
                    // The offsets are added back so JoinPage receives control coordinates.
                    points[a] = this.lastCancel.JoinPage(this.optionsLength[a].X + this.lastCancel.ToggleStub, this.optionsLength[a].Y + this.lastCancel.CheckPage);
                }
                annotation.Points = points;

                SolidBrush fillBrush = this.previousCaption.Fill;
                if (fillBrush != null)
                {
                    annotation.InteriorColor = new PdfRgbColor(fillBrush.Color.R, fillBrush.Color.G, fillBrush.Color.B);

                    if (fillBrush.Color.A < 255)
                    {
                        annotation.Opacity = (fillBrush.Color.A / 255d);
                    }
                }

                Pen outlinePen = this.previousCaption.Outline;
                if (outlinePen != null)
                {
                    annotation.Border = new PdfAnnotationBorder();
                    annotation.Border.Color = new PdfRgbColor(outlinePen.Color.R, outlinePen.Color.G, outlinePen.Color.B);
                    annotation.Border.Width = (double)outlinePen.Width;
                    if (outlinePen.DashStyle != DashStyle.Solid)
                    {
                        annotation.Border.Style = PdfAnnotationBorderStyle.Dashed;
                    }
                    annotation.Border.DashPattern = PathVisualAppearance.AttachOutline(outlinePen);

                    // Set after the fill step, so when an outline exists its alpha replaces any
                    // opacity taken from the fill.
                    annotation.Opacity = (outlinePen.Color.A / 255d);
                }

                LoadBitmap(annotation);
            }

            // Runs whether or not an annotation was created, which ends the edit.
            this.optionsLength.Clear();
        }

        /// <summary>
        /// True when the first and last vertices are closer than the outline width, or closer than
        /// 2 without an outline. Example: (0,0) and (1,1) are about 1.41 apart, below 2. The stored
        /// offsets cancel in the difference.
        /// </summary>
        private bool DisableDevice()
        {
            Point first = this.optionsLength[0];
            Point last = this.optionsLength[this.optionsLength.Count - 1];
            double distance = System.Math.Sqrt((last.X - first.X) * (last.X - first.X) + (last.Y - first.Y) * (last.Y - first.Y));
            float num;
            if (this.previousCaption.Outline == null)
            {
                num = 2f;
            }
            else
            {
                num = this.previousCaption.Outline.Width;
            }
            return distance < (double)num;
        }

        /// <summary>
        /// Sums (x[p] − x[p−1]) × (y[p] + y[p−1]) over every edge, wrapping from the last vertex to
        /// the first, and reverses the list when the sum is positive. For
        /// (0,0),(10,0),(10,10),(0,10) only the last edge contributes, −10 × 20 = −200, so the
        /// order stays; the reverse order sums to +200 and is flipped.
        /// </summary>
        private void ToggleActivator()
        {
            int a = 0;
            for (int p = 0; p < this.optionsLength.Count; p++)
            {
                Point point1 = p == 0 ? this.optionsLength[this.optionsLength.Count - 1] : this.optionsLength[p - 1];
                a += ((this.optionsLength[p].X - point1.X) * (this.optionsLength[p].Y + point1.Y));
            }
            if (a > 0)
            {
                this.optionsLength.Reverse();
            }
        }

        private void ClearTeltanex(PluginSerializer activeManager, Point dataPosition, bool nextFilter = true)
        {
            this.nextFilter = dataPosition;

            Point dataDocument = this.optionsLength[this.optionsLength.Count - 1];
            dataDocument.X += lastCancel.ToggleStub;
            dataDocument.Y += lastCancel.CheckPage;

            // With Shift held the segment snaps to vertical, horizontal or 45°. From anchor
            // (100,100), cursor (130,110) has ratio 3, above tan 67.5° (about 2.41), so Y becomes
            // 100; cursor (120,110) has ratio 2, so both offsets become 20, giving (120,120). A
            // zero xDiff or yDiff is already axis-aligned and is left as is.
            if (Control.ModifierKeys.HasFlag(Keys.Shift))
            {
                int xSign = System.Math.Sign(this.nextFilter.X - dataDocument.X);
                int ySign = System.Math.Sign(this.nextFilter.Y - dataDocument.Y);
                int xDiff = System.Math.Abs(this.nextFilter.X - dataDocument.X);
                int yDiff = System.Math.Abs(this.nextFilter.Y - dataDocument.Y);

                if (xDiff != 0 && yDiff != 0)
                {
                    // A ratio below tan 22.5° (about 0.41) means nearly vertical, so X is pinned
                    // to the anchor.
                    if ((double)xDiff / yDiff < System.Math.Tan(22.5 * System.Math.PI / 180d))
                    {
                        this.nextFilter.X = dataDocument.X;
                    }
                    else if ((double)xDiff / yDiff > System.Math.Tan(67.5 * System.Math.PI / 180d))
                    {
                        this.nextFilter.Y = dataDocument.Y;
                    }
                    else
                    {
                        int fileName = System.Math.Max(xDiff, yDiff);
                        this.nextFilter.X = dataDocument.X + xSign * fileName;
                        this.nextFilter.Y = dataDocument.Y + ySign * fileName;
                    }

                    if (captionID.RestrictAnnotationsToVisiblePageArea)
                        this.nextFilter = OpenTextFile(this.nextFilter);
                }
            }

            // Temporarily appends the cursor as a vertex so ToggleStub draws the preview segment;
            // it is removed at the end.
            DisconnectContext(this.nextFilter);

            float dataPosition1 = dataDocument.X;
            float xPosition = this.nextFilter.X - dataDocument.X;
            if (xPosition < 0)
            {
                dataPosition1 = this.nextFilter.X;
                xPosition = -xPosition;
            }

            float xDocument = dataDocument.Y;
            float fileClient = this.nextFilter.Y - dataDocument.Y;
            if (fileClient < 0)
            {
                xDocument = this.nextFilter.Y;
                fileClient = -fileClient;
            }

            RectangleF foundAnnotation = new RectangleF(dataPosition1, xDocument, xPosition, fileClient);
            // The first call takes the new segment's bounds directly; later calls union them with
            // the previous segment's bounds, so the repaint also covers the old preview.
            if (this.managerToken == RectangleF.Empty)
            {
                this.managerToken = foundAnnotation;
            }
            else
            {
                if (!this.managerToken.Contains(foundAnnotation))
                {
                    this.managerToken = RectangleF.Union(this.managerToken, foundAnnotation);
                }
            }

            int nextCaption = 0;
            if (this.previousCaption.Outline != null)
            {
                // Pads the repaint area for the pen: width 1 gives (int)6.5 = 6 pixels on each
                // side.
                nextCaption = (int)(this.previousCaption.Outline.Width + 5.5);
            }

            // Keeps at least 1 pixel each way, since a Bitmap cannot have zero width or height;
            // adding .5 before truncating rounds positive values to the nearest integer.
            int clearRectangle = System.Math.Max(1, (int)(this.managerToken.Width + 2 * nextCaption + .5));
            int segment = System.Math.Max(1, (int)(this.managerToken.Height + 2 * nextCaption + .5));

            using (Bitmap bitmap = new Bitmap(clearRectangle, segment, PixelFormat.Format32bppArgb))
            {
                using (Graphics pluginsAspect = Graphics.FromImage(bitmap))
                {
                    pluginsAspect.SmoothingMode = SmoothingMode.AntiAlias;

                    // Shifts control coordinates so the padded rectangle's corner lands at the
                    // bitmap origin.
                    pluginsAspect.TranslateTransform(-(int)(this.managerToken.X - nextCaption + .5), -(int)(this.managerToken.Y - nextCaption + .5));

                    captionID.DisableEmulator(pluginsAspect, new Rectangle((int)(this.managerToken.X - nextCaption + .5), (int)(this.managerToken.Y - nextCaption + .5), clearRectangle,
                                                                        segment), false);

                    if (nextFilter)
                    {
                        ToggleStub(pluginsAspect);
                    }
                }

                using (Graphics graphics = captionID.CreateGraphics())
                {
                    graphics.DrawImageUnscaled(bitmap, (int)(this.managerToken.X - nextCaption + .5), (int)(this.managerToken.Y - nextCaption + .5));
                }
            }

            // Stores only the current segment's bounds, not the union, so the next call unions
            // with just this segment.
            this.managerToken.X = dataPosition1;
            this.managerToken.Y = xDocument;
            this.managerToken.Width = xPosition;
            this.managerToken.Height = fileClient;

            this.optionsLength.RemoveAt(this.optionsLength.Count - 1);
        }

        internal override void ToggleStub(Graphics activeManager)
        {
            using (GraphicsPath path = new GraphicsPath())
            {
                for (int a = 0; a < this.optionsLength.Count - 1; a++)
                {
                    // Each stored vertex is shifted back by the offsets; fewer than two vertices
                    // leave the path empty.
                    path.AddLine(lastCancel.ToggleStub + this.optionsLength[a].X, lastCancel.CheckPage + this.optionsLength[a].Y, lastCancel.ToggleStub + this.optionsLength[a + 1].X, lastCancel.CheckPage + this.optionsLength[a + 1].Y);
                }

                if (this.previousCaption.Outline != null)
                {
                    activeManager.DrawPath(this.previousCaption.Outline, path);
                }
            }
        }

        #endregion
    }
}
