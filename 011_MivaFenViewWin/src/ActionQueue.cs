/*
 * Records a freehand stroke and turns it into an ink annotation. AddCondition, given the left
 * button and a non-null page, sets isDrawing, takes a Graphics from idCache and stores the first
 * point. Each FormatDeployment draws one segment from the last stored point onto that Graphics and
 * appends the new point. HideStream disposes the Graphics, converts the collected points into a
 * one-stroke PdfInkAnnotation, hands it to CloneBookmark and clears the points. QuoteDeployment
 * redraws the whole polyline while a stroke is in progress.
 */
using MivaFen.Annotations;
using MivaFen.Graphics;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace MivaFen.View.Win
{
    internal class ActionQueue : AddinStack
    {
        bool isDrawing;
        /// <summary>
        /// Screen points of the current stroke, in order. The list is emptied at the end of
        /// HideStream, so the next stroke starts fresh.
        /// </summary>
        List<Point> points;
        RectangleF drawnRectangle;

        PathVisualAppearance appearance;
        /// <summary>
        /// Created in AddCondition and disposed in HideStream. FormatDeployment draws on it only
        /// while isDrawing is true.
        /// </summary>
        System.Drawing.Graphics trackingGraphics;

        internal ActionQueue(PdfDocumentView view)
            : base(view)
        {
            this.drawnRectangle = new RectangleF();
            this.appearance = view.DefaultInkAnnotationAppearance;
            this.points = new List<Point>();
        }

        /// <summary>
        /// Returns true for any button other than left. For the left button it returns true only
        /// when the stroke has one point or exactly two equal points, such as [(5,5),(5,5)]. Two
        /// distinct points or a longer stroke give false.
        /// </summary>
        internal override bool SortSymbol(Point location, MouseButtons button)
        {
            if (button == MouseButtons.Left)
            {
                if (this.points.Count == 1)
                {
                    return (true);
                }

                if (this.points.Count == 2)
                {
                    if ((this.points[0].X == this.points[1].X) && (this.points[0].Y == this.points[1].Y))
                    {
                        return (true);
                    }
                }

                return (false);
            }

            return (true);
        }

        internal override void AddCondition(PartitionSerializer page, Point location, MouseButtons button)
        {
            if (button == MouseButtons.Left)
            {
                if (page != null)
                {
                    this.trackingGraphics = this.idCache.CreateGraphics();

                    this.isDrawing = true;
                    this.uriCount = page;
                    this.points.Add(location);
                }
            }
        }

        internal override void FormatDeployment(PartitionSerializer page, Point location, MouseButtons button)
        {
            if (this.isDrawing)
            {
                // When RestrictAnnotationsToVisiblePageArea is set, the point goes through
                // FormatEditor before it is drawn or stored.
                if (this.idCache.RestrictAnnotationsToVisiblePageArea)
                {
                    location = this.FormatEditor(location);
                }

                if (this.appearance.Outline != null)
                {
                    // Indexing at Count - 1 relies on AddCondition having stored the first point.
                    // Only the newest segment is drawn on each call.
                    this.trackingGraphics.DrawLine(this.appearance.Outline, this.points[this.points.Count - 1].X, this.points[this.points.Count - 1].Y, location.X, location.Y);
                }

                this.points.Add(location);
            }
        }

        internal override void HideStream(PartitionSerializer page, Point location, MouseButtons button)
        {
            if (!this.isDrawing)
            {
                return;
            }

            this.isDrawing = false;
            this.trackingGraphics.Dispose();

            if (this.idCache.RestrictAnnotationsToVisiblePageArea)
            {
                location = this.FormatEditor(location);
            }

            PdfInkAnnotation ink = new PdfInkAnnotation();

            PdfPoint[][] inkPoints = new PdfPoint[1][]; inkPoints[0] = new PdfPoint[this.points.Count];
            // Each point is converted with the page captured in uriCount by AddCondition, not with
            // the page passed to this call.
            for (int i = 0; i < this.points.Count; i++)
            {
                inkPoints[0][i] = this.uriCount.ExitDatabase(this.points[i].X, this.points[i].Y);
            }
            ink.Points = inkPoints;

            Pen outline = this.appearance.Outline;
            if (outline != null)
            {
                ink.Ink = new PdfAnnotationBorder();
                ink.Ink.Color = new PdfRgbColor(outline.Color.R, outline.Color.G, outline.Color.B);
                ink.Ink.Width = outline.Width;
                // Any dash style other than Solid marks the border Dashed. The pattern itself
                // comes from RemoveFunction.
                if (outline.DashStyle != DashStyle.Solid)
                {
                    ink.Ink.Style = PdfAnnotationBorderStyle.Dashed;
                }
                ink.Ink.DashPattern = PathVisualAppearance.RemoveFunction(outline);
                // Opacity follows the outline alpha; for example, A = 128 gives 128 / 255 ≈ 0.502.
                // With no outline, opacity is left unset.
                ink.Opacity = outline.Color.A / 255.0;
            }

            this.CloneBookmark(ink);

            this.points.Clear();
        }

        internal override void QuoteDeployment(System.Drawing.Graphics graphics)
        {
            if (this.isDrawing)
            {
                if (this.appearance.Outline != null)
                {
                    // For n points this draws n - 1 segments; with fewer than two points it draws
                    // nothing.
                    for (int i = 0; i < this.points.Count - 1; i++)
                    {
                        graphics.DrawLine(this.appearance.Outline, this.points[i].X, this.points[i].Y, this.points[i + 1].X, this.points[i + 1].Y);
                    }
                }
            }
        }
    }
}
