using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using MivaFen.Annotations;
using MivaFen.Graphics;
using MivaFen.View;

namespace MivaFen.View.Wpf
{
    /// <summary>
    /// Implements ink annotation
    /// </summary>
    internal class DialogLayout : DatabaseConverter
    {
        /// <summary>
        /// Polyline
        /// </summary>
        private Polyline inkLine;

        /// <summary>
        /// Points
        /// </summary>
        private PointCollection viewPoints;

        /// <summary>
        /// Page points
        /// </summary>
        private List<Point> pagePoints;

        /// <summary>
        /// Drawing in progress flag
        /// </summary>
        private bool isDrawing;

        /// <summary>
        /// Initializes new instance of the ink annotation tool
        /// </summary>
        /// <param name="pdfViewer">Pdf viewer to attach to.</param>
        internal DialogLayout(PdfDocumentView pdfViewer)
            : base(pdfViewer)
        {
            // The outline pen is read below, so the appearance must be assigned first.
            parentHandler = pdfViewer.DefaultInkAnnotationAppearance;

            viewPoints = new PointCollection();
            pagePoints = new System.Collections.Generic.List<Point>();

            inkLine = new Polyline();
            // The polyline shares this collection, so each point added later shows at once without
            // setting the points again.
            inkLine.Points = viewPoints;

            if (parentHandler.Outline != null)
            {
                inkLine.Stroke = parentHandler.Outline.Brush;
                inkLine.StrokeThickness = parentHandler.Outline.Thickness;
                // This reads DashStyle without a null check, so the outline pen has to carry a
                // dash style.
                inkLine.StrokeDashArray = parentHandler.Outline.DashStyle.Dashes;
                inkLine.StrokeDashOffset = parentHandler.Outline.DashStyle.Offset;
            }
        }
        /// <summary>
        /// Returns true if tool call render after invoke
        /// </summary>
        internal override bool IncreaseClient(Point location, MouseButton button)
        {
            // A drag that moved returns false for the left button; a click that did not move
            // always returns true.
            if (firstTimer.X != reasonSet.X || firstTimer.Y != reasonSet.Y)
            {
                return button != MouseButton.Left;
            }
            else
            {
                return true;
            }
        }
        /// <summary>
        /// Invited when mouse is pressed down
        /// </summary>
        /// <param name="pdfPage">Pdf page</param>
        /// <param name="location">Mouse location</param>
        /// <param name="pageLocation">Mouse location on page</param>
        /// <param name="button">Mouse button</param>
        internal override void ReduceDevice(XmlFileQueue pdfPage, Point location, Point pageLocation, MouseButton button)
        {
            base.ReduceDevice(pdfPage, location, pageLocation, button);

            if (button == MouseButton.Left)
            {
                // A press outside any page starts no stroke, so the later move and release do
                // nothing.
                if (pdfPage != null)
                {
                    isDrawing = true;
                    ClearSelection(inkLine);
                    viewPoints.Add(location);
                    pagePoints.Add(pageLocation);
                }
            }
        }
        /// <summary>
        /// Invited when mouse is moved
        /// </summary>
        /// <param name="pdfPage">Pdf page</param>
        /// <param name="location">Mouse location</param>
        /// <param name="pageLocation">Mouse location on page</param>
        /// <param name="button">Mouse button</param>
        internal override void RebuildClient(XmlFileQueue pdfPage, Point location, Point pageLocation, MouseButton button)
        {
            base.RebuildClient(pdfPage, location, pageLocation, button);

            if (isDrawing)
            {
                if (filterMap.RestrictAnnotationsToVisiblePageArea)
                {
                    // When clipping is on, both the view point and the page point are clamped
                    // before they are added, which keeps the two lists the same length and in
                    // step.
                    reasonSet = HidePackage(location);
                    pageLocation = EnableVector(pageLocation);
                }

                viewPoints.Add(reasonSet);
                pagePoints.Add(pageLocation);
            }
        }
        /// <summary>
        /// Invokes when mouse button is up
        /// </summary>
        /// <param name="pdfPage">Pdf page</param>
        /// <param name="location">Mouse location</param>
        /// <param name="pageLocation">Mouse location on page</param>
        /// <param name="button">Mouse button</param>
        internal override void RebuildBitmap(XmlFileQueue pdfPage, Point location, Point pageLocation, MouseButton button)
        {
            base.RebuildBitmap(pdfPage, location, pageLocation, button);
            if (isDrawing)
            {
                isDrawing = false;

                if (filterMap.RestrictAnnotationsToVisiblePageArea)
                {
                    reasonSet = HidePackage(location);
                    pageLocation = EnableVector(pageLocation);
                }

                viewPoints.Add(reasonSet);
                pagePoints.Add(pageLocation);

                // Each release makes a single stroke, so the ink array always holds exactly one
                // path.
                PdfPoint[][] inkPoints = new PdfPoint[1][];
                inkPoints[0] = BuildInkPath(pagePoints);

                // pdf ink annotation
                PdfInkAnnotation annotation = new PdfInkAnnotation();
                annotation.Points = inkPoints;

                double opacity = 1;

                annotation.Ink = BuildTextFile(parentHandler, out opacity);
                if (annotation.Ink != null)
                {
                    annotation.Opacity = opacity;
                }

                // The preview is taken off and both lists emptied before the annotation is handed
                // on, so the next stroke starts fresh.
                AttachSelection(inkLine);
                viewPoints.Clear();
                pagePoints.Clear();
                ClearXmlFile(annotation);
            }
        }
        /// <summary>
        /// Constructs pdf ink path
        /// </summary>
        /// <param name="points">Points.</param>
        /// <returns>Pdf ink path.</returns>
        private PdfPoint[] BuildInkPath(List<Point> points)
        {
            PdfPoint[] results = new PdfPoint[points.Count];

            for (int pointIndex = 0; pointIndex < points.Count; pointIndex++)
            {
                // Each page point is converted on its own, keeping the order in which it was
                // drawn.
                results[pointIndex] = TestConfig(points[pointIndex].X, points[pointIndex].Y);
            }

            return results;
        }
    }
}
