/*
 * Holds the drag state shared by the drawing tools: start and current points in both view and page
 * coordinates, and the rectangles built from them. The three mouse handlers here only record
 * points and the site. Subclasses call them first and then do their own drawing. Helper methods
 * turn the page points into an annotation rectangle and convert an appearance's pen and fill into
 * PDF border, color and opacity values. Others add and remove preview shapes on the overlay
 * canvas.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Shapes;
using MivaFen.Annotations;
using MivaFen.Forms;
using MivaFen.Graphics;

namespace MivaFen.View.Wpf
{
    internal class MenuItemSettings : ServerDesigner
    {
        /// <summary>
        /// View points are in the pages view's coordinates and drive the on-screen preview, while
        /// page points drive the rectangle stored on the annotation.
        /// </summary>
        protected Point startViewPoint;

        protected Point currentViewPoint;

        protected Point startPagePoint;

        protected Point currentPagePoint;

        /// <summary>
        /// ToggleForm and DetachOptions keep width and height non-negative whichever way the drag
        /// went.
        /// </summary>
        protected Rect viewRectangle;

        protected Rect pageRectangle;

        internal MenuItemSettings(PdfDocumentView documentView)
            : base(documentView)
        {
            viewRectangle = default(Rect);
            pageRectangle = default(Rect);
        }

        internal Rect ViewStream =>
            viewRectangle;

        internal override void FindTreeNode(EditorSite site, Point viewPoint, Point pagePoint, MouseButton button)
        {
            startViewPoint = viewPoint;
            currentViewPoint = viewPoint;
            startPagePoint = pagePoint;
            currentPagePoint = pagePoint;
            // The site is kept for the whole drag; subclasses read it again on release to find the
            // target page.
            fontList = site;
        }

        internal override void IncreaseDatabase(EditorSite site, Point viewPoint, Point pagePoint, MouseButton button)
        {
            currentViewPoint = viewPoint;
            currentPagePoint = pagePoint;
        }

        internal override void AttachTemplate(EditorSite site, Point viewPoint, Point pagePoint, MouseButton button)
        {
            currentViewPoint = viewPoint;
            currentPagePoint = pagePoint;
        }

        /// <summary>
        /// Rebuilds pageRectangle from the page points and converts it with DisposeControl before
        /// storing it as the annotation's rectangle.
        /// </summary>
        protected virtual void FreePlugin(PdfAnnotation annotation)
        {
            DetachOptions();
            annotation.VisualRectangle = DisposeControl(pageRectangle);
        }

        protected void DetachOptions()
        {
            // The stored page points themselves are replaced by their clamped values, not just
            // copies of them.
            if (activePath.RestrictAnnotationsToVisiblePageArea)
            {
                startPagePoint = ClearDrive(startPagePoint);
                currentPagePoint = ClearDrive(currentPagePoint);
            }

            // Normalizes a drag in any direction: a start of (100,40) and a current point of
            // (60,90) give X 60, width 40, Y 40 and height 50.
            pageRectangle.X = startPagePoint.X;
            double regWidth = currentPagePoint.X - startPagePoint.X;

            if (regWidth < 0)
            {
                pageRectangle.X = currentPagePoint.X;
                regWidth = -regWidth;
            }

            pageRectangle.Width = regWidth;
            pageRectangle.Y = startPagePoint.Y;
            double regHeight = currentPagePoint.Y - startPagePoint.Y;

            if (regHeight < 0)
            {
                pageRectangle.Y = currentPagePoint.Y;
                regHeight = -regHeight;
            }

            pageRectangle.Height = regHeight;
        }

        /// <summary>
        /// Does the same normalization as DetachOptions, but for view points into viewRectangle and
        /// without clamping.
        /// </summary>
        protected void ToggleForm(Point firstPoint, Point secondPoint)
        {
            viewRectangle.X = firstPoint.X;
            double regWidth = secondPoint.X - firstPoint.X;

            if (regWidth < 0)
            {
                viewRectangle.X = secondPoint.X;
                regWidth = -regWidth;
            }

            viewRectangle.Width = regWidth;
            viewRectangle.Y = firstPoint.Y;
            double regHeight = secondPoint.Y - firstPoint.Y;

            if (regHeight < 0)
            {
                viewRectangle.Y = secondPoint.Y;
                regHeight = -regHeight;
            }

            viewRectangle.Height = regHeight;
        }

        /// <summary>
        /// Returns null, with opacity 1, unless the outline is a pen with a solid color brush.
        /// Opacity comes from the brush alpha, so an alpha of 128 gives 128/255, about 0.502. The
        /// dashed style is set whenever the pen has any DashStyle object.
        /// </summary>
        protected PdfAnnotationBorder GenerateOptions(PathVisualAppearance appearance, out double opacity)
        {
            PdfAnnotationBorder border = null;
            opacity = 1;
            System.Windows.Media.Pen pen = appearance.Outline;

            if (pen != null)
            {
                System.Windows.Media.SolidColorBrush brush = pen.Brush as System.Windows.Media.SolidColorBrush;

                if (brush != null)
                {
                    border = new PdfAnnotationBorder();
                    border.Color = new PdfRgbColor(brush.Color.R, brush.Color.G, brush.Color.B);
                    border.Width = pen.Thickness;

                    if (pen.DashStyle != null)
                    {
                        border.Style = PdfAnnotationBorderStyle.Dashed;
                    }

                    border.DashPattern = PathVisualAppearance.NavigateForm(pen);
                    opacity = brush.Color.A / 255d;
                }
            }

            return border;
        }

        /// <summary>
        /// Returns null with opacity 1 when there is no fill. Opacity changes only for an alpha
        /// below 255; for example, an alpha of 64 gives about 0.251.
        /// </summary>
        protected PdfColor ToggleReference(PathVisualAppearance appearance, out double opacity)
        {
            PdfColor color = null;
            opacity = 1;
            System.Windows.Media.SolidColorBrush fill = appearance.Fill;

            if (fill != null)
            {
                color = new PdfRgbColor(fill.Color.R, fill.Color.G, fill.Color.B);

                if (fill.Color.A < 255)
                {
                    opacity = fill.Color.A / 255d;
                }
            }

            return color;
        }

        protected void RebuildLine(Shape shape)
        {
            FreeMenuItem.Children.Add(shape);
        }

        /// <summary>
        /// Removes the last child rather than the given shape, so it depends on the preview being
        /// the most recently added overlay child.
        /// </summary>
        protected void OpenXmlFile(Shape shape)
        {
            FreeMenuItem.Children.RemoveAt(FreeMenuItem.Children.Count - 1);
        }
    }
}
