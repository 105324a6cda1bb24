/*
 * Draws a new straight line annotation, or moves one end of an existing one. With no edited line,
 * AddCondition fixes both ends at the left-button location. With editedLine given,
 * RegisterCondition loads its two points and AddCondition leaves them, so only endPoint follows
 * the pointer. FormatDeployment moves endPoint through DrawTracking, which can snap it in 45°
 * steps while Shift is held, and repaints the padded area. HideStream either creates a
 * PdfLineAnnotation for CloneBookmark or writes the points back into the edited annotation and
 * calls SearchBuilder.
 */
using MivaFen.Annotations;
using MivaFen.Graphics;
using MivaFen.View.Forms;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace MivaFen.View.Win
{
    internal class MethodService : AddinStack
    {
        bool isDrawing;
        PointF startPoint;
        PointF endPoint;
        RectangleF drawnRectangle;

        PathVisualAppearance appearance;
        /// <summary>
        /// Set by RegisterCondition. When false, the stored points were swapped, so linePoints[0]
        /// is the end that moves.
        /// </summary>
        bool keepsPointOrder;

        internal MethodService(PdfDocumentView view, MethodToken editedLine)
            : base(view)
        {
            this.drawnRectangle = new RectangleF();
            this.appearance = view.DefaultLineAnnotationAppearance;

            // A non-null lockHeader puts the class in edit mode. That line's QuoteDeployment stays
            // off until HideStream sets it back to true.
            this.lockHeader = editedLine;
            if (editedLine != null)
            {
                editedLine.QuoteDeployment = false;
            }
        }

        /// <summary>
        /// Any non-left button gives true. The left button gives true only when start and end are
        /// exactly the same point.
        /// </summary>
        internal override bool SortSymbol(Point location, MouseButtons button)
        {
            if (button == MouseButtons.Left)
            {
                if (this.startPoint.X == this.endPoint.X)
                {
                    return (this.startPoint.Y == this.endPoint.Y);
                }

                return (false);
            }

            return (true);
        }

        /// <summary>
        /// state is an object[] holding an int flag and a PointF[] of two points. Flag 1 keeps the
        /// order, so linePoints[1] becomes endPoint and moves. Any other value swaps them, so
        /// linePoints[0] moves instead.
        /// </summary>
        internal override void RegisterCondition(object state)
        {
            var values = (object[])state;
            this.keepsPointOrder = (int)values[0] == 1;
            var linePoints = (PointF[])values[1];

            if (this.keepsPointOrder)
            {
                this.startPoint = linePoints[0];
                this.endPoint = linePoints[1];
            }
            else
            {
                this.startPoint = linePoints[1];
                this.endPoint = linePoints[0];
            }
        }

        internal override void AddCondition(PartitionSerializer page, Point location, MouseButtons button)
        {
            if (button == MouseButtons.Left)
            {
                if (page != null)
                {
                    this.isDrawing = true;
                    this.uriCount = page;

                    // In edit mode the points from RegisterCondition are kept, so the fixed end is
                    // not reset to the press location.
                    if (this.lockHeader == null)
                    {
                        this.startPoint = location;
                        this.endPoint = location;
                    }
                }
            }
        }

        internal override void FormatDeployment(PartitionSerializer page, Point location, MouseButtons button)
        {
            if (this.isDrawing)
            {
                if (this.idCache.RestrictAnnotationsToVisiblePageArea)
                {
                    location = this.FormatEditor(location);
                }

                this.DrawTracking(page, location, true);
            }
        }

        internal override void HideStream(PartitionSerializer page, Point location, MouseButtons button)
        {
            if (!this.isDrawing)
            {
                return;
            }

            this.isDrawing = false;

            if (this.idCache.RestrictAnnotationsToVisiblePageArea)
            {
                location = this.FormatEditor(location);
            }

            
            // With drawShape false, the tracking line is not drawn again. This call also applies
            // any Shift snapping to the final endPoint before it is stored.
            this.DrawTracking(this.uriCount, location, false);

            if (this.lockHeader == null)
            {
                PdfLineAnnotation line = new PdfLineAnnotation();
                line.SetPoints(this.uriCount.ExitDatabase(this.startPoint.X, this.startPoint.Y), this.uriCount.ExitDatabase(this.endPoint.X, this.endPoint.Y));

                SolidBrush fill = this.appearance.Fill;
                if (fill != null)
                {
                    line.InteriorColor = new PdfRgbColor(fill.Color.R, fill.Color.G, fill.Color.B);
                    if (fill.Color.A < 255)
                    {
                        // Fill alpha is used only below 255, and an outline's alpha set further
                        // down replaces it.
                        line.Opacity = fill.Color.A / 255.0;
                    }
                }
                Pen outline = this.appearance.Outline;
                if (outline != null)
                {
                    line.Line = new PdfAnnotationBorder();
                    line.Line.Color = new PdfRgbColor(outline.Color.R, outline.Color.G, outline.Color.B);
                    line.Line.Width = outline.Width;
                    if (outline.DashStyle != DashStyle.Solid)
                    {
                        line.Line.Style = PdfAnnotationBorderStyle.Dashed;
                    }
                    line.Line.DashPattern = PathVisualAppearance.RemoveFunction(outline);
                    line.Opacity = outline.Color.A / 255.0;

                }

                this.CloneBookmark(line);
            }
            else
            {
                this.lockHeader.QuoteDeployment = true;
                PdfPoint start, end;
                // Undoes the swap from RegisterCondition, so each end goes back to its original
                // slot in the annotation.
                if (this.keepsPointOrder)
                {
                    start = this.uriCount.ExitDatabase(this.startPoint.X, this.startPoint.Y);
                    end = this.uriCount.ExitDatabase(this.endPoint.X, this.endPoint.Y);
                }
                else
                {
                    start = this.uriCount.ExitDatabase(this.endPoint.X, this.endPoint.Y);
                    end = this.uriCount.ExitDatabase(this.startPoint.X, this.startPoint.Y);
                }
                ((PdfLineAnnotation)this.lockHeader.JoinXmlFile.Annotation).SetPoints(start, end);
                this.lockHeader.JoinXmlFile.AttachSolution = true;
                this.lockHeader.SearchBuilder(this.idCache.Zoom, this.idCache.ActiveDpi);
            }

            this.startPoint = PointF.Empty;
        }

        private void DrawTracking(PartitionSerializer page, Point location, bool drawShape)
        {
            this.endPoint = location;

            // Shift snapping, where h is the horizontal and w the vertical distance. A ratio h / w
            // below tan(22.5°) ≈ 0.414 makes the line vertical; above tan(67.5°) ≈ 2.414 makes it
            // horizontal. Otherwise both legs take the larger distance. For example, start (0,0)
            // and end (40,50) give 0.8, so end becomes (50,50); end (100,30) gives 3.33, so end
            // becomes (100,0).
            if (Control.ModifierKeys.HasFlag(Keys.Shift))
            {
                int signX = Math.Sign(this.endPoint.X - this.startPoint.X);
                int signY = Math.Sign(this.endPoint.Y - this.startPoint.Y);
                var h = Math.Abs(this.endPoint.X - this.startPoint.X);
                var w = Math.Abs(this.endPoint.Y - this.startPoint.Y);
                // A zero distance means the line already lies on an axis, and the check also
                // prevents dividing by zero.
                if (h != 0 && w != 0)
                {
                    if (h / w < Math.Tan(Math.PI / 8))
                    {
                        this.endPoint.X = this.startPoint.X;
                    }
                    else if (h / w > Math.Tan(3 * Math.PI / 8))
                    {
                        this.endPoint.Y = this.startPoint.Y;
                    }
                    else
                    {
                        var diff = Math.Max(h, w);
                        this.endPoint.X = this.startPoint.X + signX * diff;
                        this.endPoint.Y = this.startPoint.Y + signY * diff;
                    }

                    // A diagonal can reach past the pointer, so the snapped end is passed through
                    // FormatEditor again.
                    if (this.idCache.RestrictAnnotationsToVisiblePageArea)
                    {
                        this.endPoint = this.FormatEditor(this.endPoint);
                    }
                }
            }

            float x = this.startPoint.X;
            float width = this.endPoint.X - this.startPoint.X;
            if (width < 0)
            {
                x = this.endPoint.X;
                width = -width;
            }

            float y = this.startPoint.Y;
            float height = this.endPoint.Y - this.startPoint.Y;
            if (height < 0)
            {
                y = this.endPoint.Y;
                height = -height;
            }

            // Box of the line, normalized and united with the previous box, so the repaint also
            // covers where the old line was.
            RectangleF boxRic = new RectangleF(x, y, width, height);

            if (this.drawnRectangle != RectangleF.Empty)
            {
                if (!this.drawnRectangle.Contains(boxRic))
                {
                    this.drawnRectangle = RectangleF.Union(this.drawnRectangle, boxRic);
                }
            }
            else
            {
                this.drawnRectangle = boxRic;
            }

            int margin = 0;

            if (this.appearance.Outline != null)
            {
                // Pads for the pen: a 3-pixel pen gives (int)8.5 = 8.
                margin = (int)(this.appearance.Outline.Width + 5.5);
            }

            // Float sizes are rounded with + 0.5 and then truncated. For example, width 30.4 with
            // margin 8 gives (int)46.9 = 46 pixels, with a minimum of 1.
            int w2 = Math.Max(1, (int)(this.drawnRectangle.Width + 2 * margin + 0.5));
            int h2 = Math.Max(1, (int)(this.drawnRectangle.Height + 2 * margin + 0.5));
            using (Bitmap bitmap = new Bitmap(w2, h2, PixelFormat.Format32bppArgb))
            {
                using (System.Drawing.Graphics gg = System.Drawing.Graphics.FromImage(bitmap))
                {
                    gg.SmoothingMode = SmoothingMode.AntiAlias;
                    // The same rounded origin is used for the translation, for ExtractNetwork and
                    // for the final copy, so all three line up.
                    gg.TranslateTransform(-(int)(this.drawnRectangle.X - margin + 0.5), -(int)(this.drawnRectangle.Y - margin + 0.5));

                    this.idCache.ExtractNetwork(gg, new Rectangle((int)(this.drawnRectangle.X - margin + 0.5), (int)(this.drawnRectangle.Y - margin + 0.5), w2, h2), false, null);

                    if (drawShape)
                    {
                        this.QuoteDeployment(gg);
                    }
                }

                using (System.Drawing.Graphics g = this.idCache.CreateGraphics())
                {
                    g.DrawImageUnscaled(bitmap, (int)(this.drawnRectangle.X - margin + 0.5), (int)(this.drawnRectangle.Y - margin + 0.5));
                }
            }

            // Only the current box is kept for the next union.
            this.drawnRectangle.X = x;
            this.drawnRectangle.Y = y;
            this.drawnRectangle.Width = width;
            this.drawnRectangle.Height = height;
        }

        internal override void QuoteDeployment(System.Drawing.Graphics graphics)
        {
            if (this.isDrawing)
            {
                if (this.appearance.Outline != null)
                {
                    graphics.DrawLine(this.appearance.Outline, this.startPoint.X, this.startPoint.Y, this.endPoint.X, this.endPoint.Y);
                }

                // While editing, ProcessTeltanex also draws at both rounded end points with the
                // selection appearance.
                if (this.lockHeader != null)
                {
                    MemoryOptions overlay = (MemoryOptions)this.idCache.GetAnnotationResizeAdorner(0);
                    using (var sb = overlay.ChangeAddin(this.idCache.AnnotationSelectionRectangleAppearance))
                    {
                        // GeneratePane holds sb only during the two ProcessTeltanex calls, and is
                        // cleared before the using block disposes sb.
                        this.idCache.AnnotationSelectionRectangleAppearance.GeneratePane = sb;
                        overlay.ProcessTeltanex(graphics, (int)(this.startPoint.X + 0.5), (int)(this.startPoint.Y + 0.5), this.idCache.AnnotationSelectionRectangleAppearance);
                        overlay.ProcessTeltanex(graphics, (int)(this.endPoint.X + 0.5), (int)(this.endPoint.Y + 0.5), this.idCache.AnnotationSelectionRectangleAppearance);
                        this.idCache.AnnotationSelectionRectangleAppearance.GeneratePane = null;
                    }
                }
            }
        }
    }
}
