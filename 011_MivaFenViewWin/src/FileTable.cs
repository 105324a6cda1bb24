/*
 * Adapts a line annotation to StoreScope. OpenAssembly tests the line against a screen rectangle,
 * and ListStream tests it against a single point; both map screen coordinates to page space
 * through lastOptions first. ViewGroup defines a 12-pixel square handle around each endpoint.
 * ViewXmlFile and UpdateBookmark use these handles to pick the cursor and to start a drag, which
 * is seeded with both endpoints in screen coordinates. GeneratePane draws the two handles when
 * asked to.
 */
using System;
using System.Drawing;
using MivaFen.Graphics;
using MivaFen.View.Annotations;

namespace MivaFen.View.Win
{
    internal class FileTable : StoreScope
    {
        internal FileTable(PdfVisualLineAnnotation dataSet, OutlineSet keywordsList)
            : base(dataSet, keywordsList)
        {
        }

        protected override int ShowDirectory()
        {
            if (!this.childUri.Annotation.Locked)
            {
                return 255;
            }
            return 0;
        }

        /// <summary>
        /// Checks whether the line touches the rectangle after it is converted to page space, where
        /// top is taken as smaller than bottom.
        /// </summary>
        internal override bool OpenAssembly(Rectangle dataSet)
        {
            PdfVisualRectangle pdfVisualRectangle = this.lastOptions.PrintOutline(dataSet);
            double left = pdfVisualRectangle.Left;
            double top = pdfVisualRectangle.Top;
            double right = pdfVisualRectangle.Left + pdfVisualRectangle.Width;
            double bottom = pdfVisualRectangle.Top + pdfVisualRectangle.Height;
            PdfPoint startPoint = (this.childUri as PdfVisualLineAnnotation).StartPoint;
            PdfPoint endPoint = (this.childUri as PdfVisualLineAnnotation).EndPoint;
            // Rejects the line quickly when both endpoints lie on the same outer side of one
            // rectangle edge.
            if ((startPoint.X <= left && endPoint.X <= left) || (startPoint.Y <= top && endPoint.Y <= top) || (startPoint.X >= right && endPoint.X >= right) || (startPoint.Y >= bottom && endPoint.Y >= bottom))
            {
                return false;
            }
            // A line that is almost vertical and passed the rejection above must cross the
            // rectangle's x-range, so it counts as a hit without any slope maths.
            if (Math.Abs(endPoint.X - startPoint.X) > 0.00001)
            {
                double slope = (endPoint.Y - startPoint.Y) / (endPoint.X - startPoint.X);
                // The tolerance is half the stroke width scaled by about √2, so thick diagonal
                // strokes still register. For example, a width of 2 gives 1.41.
                double tolerance = (this.childUri as PdfVisualLineAnnotation).Line.Width / 2.0 * 1.41;
                // Tests where the infinite line crosses each rectangle edge, in the order left,
                // right, top, bottom. Each crossing must fall within that edge's span widened by
                // the tolerance. For example, the line y = x with left = 4 gives y = 4 at the left
                // edge.
                double y = slope * (left - startPoint.X) + startPoint.Y;
                if (y > top - tolerance && y < bottom + tolerance)
                {
                    return true;
                }
                y = slope * (right - startPoint.X) + startPoint.Y;
                if (y > top - tolerance && y < bottom + tolerance)
                {
                    return true;
                }
                double x = (top - startPoint.Y) / slope + startPoint.X;
                if (x > left - tolerance && x < right + tolerance)
                {
                    return true;
                }
                x = (bottom - startPoint.Y) / slope + startPoint.X;
                if (x > left - tolerance && x < right + tolerance)
                {
                    return true;
                }
                return false;
            }
            return true;
        }

        /// <summary>
        /// Refines the base hit test: a hit also needs the point to lie within the line's extent
        /// and close enough to the line.
        /// </summary>
        internal override bool ListStream(int dataSet, int keywordsList)
        {
            bool hit = base.ListStream(dataSet, keywordsList);
            if (hit)
            {
                PdfPoint pdfPoint = this.lastOptions.QuoteServer(dataSet, keywordsList);
                PdfPoint startPoint = (this.childUri as PdfVisualLineAnnotation).StartPoint;
                PdfPoint endPoint = (this.childUri as PdfVisualLineAnnotation).EndPoint;
                double width = (this.childUri as PdfVisualLineAnnotation).Line.Width;
                // Orders the endpoints by X so that the span checks below can use start ≤ end on
                // the X axis.
                if (startPoint.X > endPoint.X)
                {
                    double x = startPoint.X;
                    startPoint.X = endPoint.X;
                    endPoint.X = x;
                    x = startPoint.Y;
                    startPoint.Y = endPoint.Y;
                    endPoint.Y = x;
                }
                // Lines within one unit of horizontal or vertical only need the point inside their
                // long axis. Otherwise the point must fall inside the line's bounding box.
                bool horizontal = Math.Abs(startPoint.Y - endPoint.Y) < 1.0;
                bool vertical = Math.Abs(startPoint.X - endPoint.X) < 1.0;
                if ((horizontal && pdfPoint.X >= startPoint.X && pdfPoint.X <= endPoint.X) || (vertical && pdfPoint.Y >= Math.Min(startPoint.Y, endPoint.Y) && pdfPoint.Y <= Math.Max(startPoint.Y, endPoint.Y)) || (pdfPoint.X >= startPoint.X && pdfPoint.X <= endPoint.X && pdfPoint.Y >= Math.Min(startPoint.Y, endPoint.Y) && pdfPoint.Y <= Math.Max(startPoint.Y, endPoint.Y)))
                {
                    if (Math.Abs(endPoint.X - startPoint.X) > 0.00001)
                    {
                        // Writes the line as y = slope·x + intercept and measures the
                        // perpendicular distance |slope·x − y + intercept| / √(slope² + 1). For
                        // example, y = x with the point (5, 7) gives 2/√2 ≈ 1.41, which is a hit
                        // when width + 2 ≥ 1.41.
                        double slope = (startPoint.Y - endPoint.Y) / (double)(startPoint.X - endPoint.X);
                        double intercept = startPoint.Y - slope * startPoint.X;
                        hit = (Math.Abs(slope * pdfPoint.X - pdfPoint.Y + intercept) / Math.Sqrt(slope * slope + 1.0) <= width + 2.0);
                    }
                    else
                    {
                        // For a near-vertical line, only the horizontal distance to the line
                        // counts.
                        hit = (Math.Abs(pdfPoint.X - startPoint.X) <= width + 2.0);
                    }
                }
                else
                {
                    hit = false;
                }
            }
            return hit;
        }

        /// <summary>
        /// Maps the endpoint to screen space, shifts it by the JoinVector/ReplaceFile offsets and
        /// tests a 12×12 square centred on it. Because Rectangle.Contains excludes the right and
        /// bottom edges, the square spans −6 to +5 pixels.
        /// </summary>
        private bool ViewGroup(int dataSet, int keywordsList, PdfPoint lineList)
        {
            Point point = this.lastOptions.LoadSelection(lineList.X, lineList.Y);
            Rectangle rectangle = new Rectangle(this.lastOptions.JoinVector + point.X - 6, this.lastOptions.ReplaceFile + point.Y - 6, 12, 12);
            return rectangle.Contains(dataSet, keywordsList);
        }

        /// <summary>
        /// Returns SymbolSet.lineList when the point is over either endpoint handle, and
        /// SymbolSet.dataSet otherwise.
        /// </summary>
        internal override SymbolSet ViewXmlFile(int dataSet, int keywordsList, Rectangle lineList)
        {
            if (ViewGroup(dataSet, keywordsList, (this.childUri as PdfVisualLineAnnotation).StartPoint) || ViewGroup(dataSet, keywordsList, (this.childUri as PdfVisualLineAnnotation).EndPoint))
            {
                return SymbolSet.lineList;
            }
            return SymbolSet.dataSet;
        }

        internal override ActivatorOptions UpdateBookmark(object dataSet)
        {
            Point point = (Point)dataSet;
            // Index 0 means the start handle was hit. Any other point, including the end handle,
            // gives 1, so the start handle wins when the two overlap.
            int handleIndex = !ViewGroup(point.X, point.Y, (this.childUri as PdfVisualLineAnnotation).StartPoint) ? 1 : 0;
            ToolbarLoader listBookmark = new ToolbarLoader(this.previousQuery, this);
            PdfPoint startPoint = (this.childUri as PdfVisualLineAnnotation).StartPoint;
            PdfPoint endPoint = (this.childUri as PdfVisualLineAnnotation).EndPoint;
            // Both endpoints are converted to offset screen coordinates, matching the handle
            // positions ViewGroup uses.
            PointF startScreen = this.lastOptions.QuoteTextFile(startPoint.X, startPoint.Y);
            startScreen.X = startScreen.X + this.lastOptions.JoinVector;
            startScreen.Y = startScreen.Y + this.lastOptions.ReplaceFile;
            PointF endScreen = this.lastOptions.QuoteTextFile(endPoint.X, endPoint.Y);
            endScreen.X = endScreen.X + this.lastOptions.JoinVector;
            endScreen.Y += this.lastOptions.ReplaceFile;
            listBookmark.JoinMemory(new object[]
            {
                handleIndex,
                new PointF[]
                {
                    startScreen,
                    endScreen
                }
            });
            return listBookmark;
        }

        /// <summary>
        /// Draws endpoint handles only when keywordsList is true; otherwise nothing is painted.
        /// </summary>
        protected override void GeneratePane(System.Drawing.Graphics dataSet, bool keywordsList)
        {
            PluginLoader pluginLoader = this.previousQuery.ExitActivity(0);
            if (keywordsList)
            {
                using (System.Drawing.SolidBrush brush = pluginLoader.GenerateMemory(this.previousQuery.AnnotationSelectionRectangleAppearance))
                {
                    // The brush is set on the shared appearance only while the handles are drawn.
                    // It is cleared before the using block disposes it, so no disposed brush stays
                    // attached.
                    this.previousQuery.AnnotationSelectionRectangleAppearance.DisconnectComponent = brush;
                    PdfPoint startPoint = (this.childUri as PdfVisualLineAnnotation).StartPoint;
                    Point point = this.lastOptions.LoadSelection(startPoint.X, startPoint.Y);
                    pluginLoader.TestBitmap(dataSet, this.lastOptions.JoinVector + point.X, this.lastOptions.ReplaceFile + point.Y, this.previousQuery.AnnotationSelectionRectangleAppearance);
                    PdfPoint endPoint = (this.childUri as PdfVisualLineAnnotation).EndPoint;
                    Point point2 = this.lastOptions.LoadSelection(endPoint.X, endPoint.Y);
                    pluginLoader.TestBitmap(dataSet, this.lastOptions.JoinVector + point2.X, this.lastOptions.ReplaceFile + point2.Y, this.previousQuery.AnnotationSelectionRectangleAppearance);
                    this.previousQuery.AnnotationSelectionRectangleAppearance.DisconnectComponent = null;
                }
            }
        }
    }
}
