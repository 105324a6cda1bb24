/*
 * Tracks the two corners of a drag as the pointer is pressed, moved and released, and turns them
 * into rectangles and appearance values for the annotation editors built on it. A press records
 * start and current points in two coordinate spaces; moves and releases update only the current
 * points. FreeFile normalizes the second pair into the annotation rectangle, and DeployMenu
 * normalizes any two points into the visual rectangle. LoadEmulator and ShowAssistant map WPF pens
 * and brushes to an annotation border and an interior color.
 */
using System.Windows;
using System.Windows.Input;
using MivaFen.Annotations;
using MivaFen.Graphics;

namespace MivaFen.View.Wpf
{
    // Handles temporary visual editors

    internal class LineTable : IconSite
    {
        // Tracked pointer positions and rectangles

        protected Point currentNode;
        /// <summary>
        /// currentNode and idList hold the press point and the latest point from the first
        /// coordinate argument; fontMap and userDataDisposed hold the same for the second argument,
        /// which FreeFile uses.
        /// </summary>
        protected Point idList;
        protected Point fontMap;
        protected Point userDataDisposed;
        protected Rect nextPath;
        protected Rect childWrapper;

        // Constructs the temporary visual editor

        internal LineTable(PdfDocumentView svnMain)
            : base(svnMain)
        {
            nextPath = default(Rect);
            childWrapper = default(Rect);
        }

        // Returns the rectangle of the second visual point

        internal Rect RebuildView
        {
            get
            {
                return nextPath;
            }
        }

        // Handles button presses

        internal override void FormatTextFile(ToolbarQueue pathDepth, Point spaceHeight, Point contentSchema, MouseButton hostRecurring)
        {
            // Start and current are set to the same point, so a press without movement yields a
            // zero-sized rectangle. The page in use is also remembered here.
            currentNode = spaceHeight;
            idList = spaceHeight;
            fontMap = contentSchema;
            userDataDisposed = contentSchema;
            timerID = pathDepth;
        }

        // Handles mouse motion

        internal override void DisconnectProject(ToolbarQueue pathDepth, Point spaceHeight, Point contentSchema, MouseButton hostRecurring)
        {
            idList = spaceHeight;
            userDataDisposed = contentSchema;
        }

        // Handles button releases

        internal override void DeployDrive(ToolbarQueue pathDepth, Point spaceHeight, Point contentSchema, MouseButton hostRecurring)
        {
            idList = spaceHeight;
            userDataDisposed = contentSchema;
        }

        // Creates an annotation

        protected virtual void GenerateAspect(PdfAnnotation cMethod)
        {
            FreeFile();

            cMethod.VisualRectangle = HideMenu(childWrapper);
        }

        // Builds the normalized annotation rectangle from the corner points

        protected void FreeFile()
        {
            // When annotations are restricted to the visible page area, both corner points are
            // first passed through ViewToolbar, and the stored points are replaced by the results.
            if (parentPath.RestrictAnnotationsToVisiblePageArea)
            {
                fontMap = ViewToolbar(fontMap);
                userDataDisposed = ViewToolbar(userDataDisposed);
            }

            // The rectangle always has a non-negative size; for example, corners (50, 80) and (20,
            // 100) give X 20, width 30, Y 80 and height 20.
            childWrapper.X = fontMap.X;
            var xr = userDataDisposed.X - fontMap.X;
            if (xr < 0)
            {
                childWrapper.X = userDataDisposed.X;
                xr = -xr;
            }
            childWrapper.Width = xr;

            childWrapper.Y = fontMap.Y;
            var yr = userDataDisposed.Y - fontMap.Y;
            if (yr < 0)
            {
                childWrapper.Y = userDataDisposed.Y;
                yr = -yr;
            }
            childWrapper.Height = yr;
        }

        // Builds the normalized visual rectangle from two points

        protected void DeployMenu(Point deb, Point dfe)
        {
            nextPath.X = deb.X;
            var xr = dfe.X - deb.X;
            if (xr < 0)
            {
                nextPath.X = dfe.X;
                xr = -xr;
            }
            nextPath.Width = xr;

            nextPath.Y = deb.Y;
            var yr = dfe.Y - deb.Y;
            if (yr < 0)
            {
                nextPath.Y = dfe.Y;
                yr = -yr;
            }
            nextPath.Height = yr;
        }

        // Creates an annotation border

        protected PdfAnnotationBorder LoadEmulator(PathVisualAppearance visualAppearance, out double opacity)
        {
            PdfAnnotationBorder border = null;
            opacity = 1;

            var pen = visualAppearance.Outline;
            if (pen != null)
            {
                var brush = pen.Brush as System.Windows.Media.SolidColorBrush;
                if (brush != null)
                {
                    border = new PdfAnnotationBorder();
                    border.Color = new PdfRgbColor(brush.Color.R, brush.Color.G, brush.Color.B);
                    border.Width = pen.Thickness;
                    if (pen.DashStyle != null)
                    {
                        border.Style = PdfAnnotationBorderStyle.Dash;
                    }

                    // The dash pattern is taken from the pen whether or not a dash style is set;
                    // only the Style value depends on the dash style.
                    border.DashPattern = PathVisualAppearance.EnableControl(pen);

                    // The outline alpha becomes the opacity, so an alpha of 128 gives about 0.502.
                    opacity = brush.Color.A / 255.0;
                }
            }

            return border;
        }

        // Creates an annotation interior color

        protected PdfColor ShowAssistant(PathVisualAppearance visualAppearance, out double opacity)
        {
            PdfColor color = null;
            opacity = 1;

            var brush = visualAppearance.Fill;
            if (brush != null)
            {
                color = new PdfRgbColor(brush.Color.R, brush.Color.G, brush.Color.B);
                // Opacity stays 1 for a fully opaque fill, and only the RGB channels go into the
                // color.
                if (brush.Color.A < 255)
                {
                    opacity = brush.Color.A / 255.0;
                }
            }

            return color;
        }

        // Activates the tempory annotation

        protected void SortAssembly(System.Windows.Shapes.Shape shape)
        {
            LoadAction.Children.Add(shape);
        }

        // Deactivates the tempory annotation

        protected void JoinNetwork(System.Windows.Shapes.Shape shape)
        {
            // Removes the last child rather than the given shape, so the temporary shape added by
            // SortAssembly must still be the last child.
            LoadAction.Children.RemoveAt(LoadAction.Children.Count - 1);
        }
    }
}
