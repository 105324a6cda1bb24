/*
 * Base for tools that draw a shape by dragging a rectangle. A left-button press on a page site
 * starts drawing: it captures the mouse, adds the preview shape to the overlay and sizes it to
 * nothing. Each move resizes the preview between the start point and the current view point,
 * clamped to the visible page area when the view asks for that. On release it frees the mouse,
 * removes the preview and calls EnableCondition only for a rectangle with positive width and
 * height. It then clears the saved site.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Shapes;

namespace MivaFen.View.Wpf
{
    /// <summary>
    /// Subclasses override EnableCondition to build the real annotation or field from the finished
    /// drag.
    /// </summary>
    internal class Directory : MenuItemSettings
    {
        protected Shape currentWrapper;

        protected bool isDrawing;

        /// <summary>
        /// When the appearance has an outline, its brush, thickness and dash pattern go onto the
        /// preview shape. The fill is applied either way, so the preview matches the item that will
        /// be created.
        /// </summary>
        internal Directory(PdfDocumentView documentView, PathVisualAppearance appearance, Shape shape)
            : base(documentView)
        {
            namesCollection = appearance;

            if (appearance.Outline != null)
            {
                shape.Stroke = appearance.Outline.Brush;
                shape.StrokeThickness = appearance.Outline.Thickness;
                shape.StrokeDashArray = appearance.Outline.DashStyle.Dashes;
                shape.StrokeDashOffset = appearance.Outline.DashStyle.Offset;
            }

            shape.Fill = appearance.Fill;
            currentWrapper = shape;
        }

        /// <summary>
        /// Returns true when the pointer has not moved since the press or the button is not the
        /// left one. For example, a press and release at the same point gives true.
        /// </summary>
        internal override bool RegisterOptions(Point point, MouseButton button)
        {
            return startViewPoint.X == currentViewPoint.X && startViewPoint.Y == currentViewPoint.Y || button != MouseButton.Left;
        }

        internal override void FindTreeNode(EditorSite site, Point viewPoint, Point pagePoint, MouseButton button)
        {
            base.FindTreeNode(site, viewPoint, pagePoint, button);

            if (button == MouseButton.Left)
            {
                if (site != null)
                {
                    isDrawing = true;
                    // Capturing the mouse keeps move and release events going to the pages view
                    // even when the pointer leaves it, so the release that ends drawing still
                    // arrives.
                    activePath.PagesView.CaptureMouse();
                    RebuildLine(currentWrapper);
                    // Passing the start point twice gives a zero-size rectangle, so the preview
                    // appears at the press point before any move.
                    GenerateSymbol(startViewPoint, startViewPoint);
                }
            }
        }

        internal override void IncreaseDatabase(EditorSite site, Point viewPoint, Point pagePoint, MouseButton button)
        {
            base.IncreaseDatabase(site, viewPoint, pagePoint, button);

            if (isDrawing)
            {
                if (activePath.RestrictAnnotationsToVisiblePageArea)
                {
                    // Only the view point is clamped during moves; the page point is clamped
                    // later, in the release handling and in DetachOptions.
                    currentViewPoint = AttachAddin(viewPoint);
                }

                GenerateSymbol(startViewPoint, currentViewPoint);
            }
        }

        internal override void AttachTemplate(EditorSite site, Point viewPoint, Point pagePoint, MouseButton button)
        {
            base.AttachTemplate(site, viewPoint, pagePoint, button);

            if (!isDrawing)
            {
                return;
            }

            activePath.PagesView.ReleaseMouseCapture();
            isDrawing = false;

            if (activePath.RestrictAnnotationsToVisiblePageArea)
            {
                currentViewPoint = AttachAddin(viewPoint);
                currentPagePoint = ClearDrive(pagePoint);
            }

            GenerateSymbol(startViewPoint, currentViewPoint);
            OpenXmlFile(currentWrapper);

            // A plain click, or a drag along one axis only, creates nothing; for example, a drag
            // from (10,10) to (10,50) has width 0.
            if (viewRectangle.Width > 0 && viewRectangle.Height > 0)
            {
                EnableCondition();
            }

            // Clearing the site means a later release without a new press finds isDrawing false
            // and returns early.
            fontList = null;
        }

        protected virtual void EnableCondition()
        { }

        /// <summary>
        /// Normalizes the two points into viewRectangle and then moves and resizes the preview
        /// shape on the canvas to match it.
        /// </summary>
        protected virtual void GenerateSymbol(Point firstPoint, Point secondPoint)
        {
            ToggleForm(firstPoint, secondPoint);
            System.Windows.Controls.Canvas.SetLeft(currentWrapper, viewRectangle.X);
            System.Windows.Controls.Canvas.SetTop(currentWrapper, viewRectangle.Y);
            currentWrapper.Width = viewRectangle.Width;
            currentWrapper.Height = viewRectangle.Height;
        }
    }
}
