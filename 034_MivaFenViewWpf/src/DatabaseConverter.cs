using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Shapes;
using System.Windows.Media;
using MivaFen.Annotations;
using MivaFen.Graphics;
using MivaFen.View;

namespace MivaFen.View.Wpf
{
    /// <summary>
    /// Implements base annotation tool with drag support
    /// </summary>
    internal class DatabaseConverter : DialogConverter
    {
        /// <summary>
        /// Start point
        /// </summary>
        protected Point firstTimer;

        /// <summary>
        /// End point
        /// </summary>
        protected Point reasonSet;

        /// <summary>
        /// Page start point
        /// </summary>
        protected Point generatorList;

        /// <summary>
        /// Page end point
        /// </summary>
        protected Point windowCount;

        /// <summary>
        /// Selection rectangle
        /// </summary>
        protected Rect queryMap;

        /// <summary>
        /// Clipped selection rectangle
        /// </summary>
        protected Rect versionAvailable;

        /// <summary>
        /// Initializes new instance of the annotation tool
        /// </summary>
        /// <param name="pdfViewer">Pdf viewer to attach to.</param>
        internal DatabaseConverter(PdfDocumentView pdfViewer)
            : base(pdfViewer)
        {
        }
        /// <summary>
        /// Selection rectangle
        /// </summary>
        internal Rect CloseStub
        {
            get { return queryMap; }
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
            // The press point is stored as both start and end, so until the mouse moves the drag
            // spans zero width and height.
            firstTimer = location;
            reasonSet = location;
            generatorList = pageLocation;
            windowCount = pageLocation;
            // The page under the press is kept so that later conversions to page coordinates use
            // the page the drag began on.
            propStoreDisposed = pdfPage;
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
            // Only the end points move during a drag; the start points stay fixed from the press.
            reasonSet = location;
            windowCount = pageLocation;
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
            reasonSet = location;
            windowCount = pageLocation;
        }
        /// <summary>
        /// Prepare annotation
        /// </summary>
        /// <param name="annotation">Rectangle annotation.</param>
        protected virtual void SearchGroup(PdfAnnotation annotation)
        {
            // The clipped page rectangle has to be rebuilt first, because the conversion below
            // reads it.
            GeneratePackage();
            annotation.VisualRectangle = RebuildConfig(versionAvailable);
        }
        /// <summary>
        /// Generates end rectangle
        /// </summary>
        protected void GeneratePackage()
        {
            // Clipping is applied to the page points before they are ordered, so the rectangle
            // never reaches past the visible page area when the restriction is on.
            if (filterMap.RestrictAnnotationsToVisiblePageArea)
            {
                generatorList = EnableVector(generatorList);
                windowCount = EnableVector(windowCount);
            }

            // The two corners may come in any order; a negative span swaps the origin to the other
            // corner and flips the sign. Example: from X 50 to X 20 gives X 20 and width 30.
            versionAvailable.X = generatorList.X;
            double width = windowCount.X - generatorList.X;
            if (width < 0)
            {
                versionAvailable.X = windowCount.X;
                width = -width;
            }
            versionAvailable.Width = width;

            versionAvailable.Y = generatorList.Y;
            double height = windowCount.Y - generatorList.Y;
            if (height < 0)
            {
                versionAvailable.Y = windowCount.Y;
                height = -height;
            }
            versionAvailable.Height = height;
        }
        /// <summary>
        /// Extracts rectangle from two location points
        /// </summary>
        /// <param name="start">Rubber band start point.</param>
        /// <param name="end">Rubber band end point.</param>
        protected void ExtractDrive(Point start, Point end)
        {
            // This is the same normalisation as above, but for view coordinates, so a drag toward
            // the top left still gives a positive width and height.
            queryMap.X = start.X;
            double width = end.X - start.X;
            if (width < 0)
            {
                queryMap.X = end.X;
                width = -width;
            }
            queryMap.Width = width;

            queryMap.Y = start.Y;
            double height = end.Y - start.Y;
            if (height < 0)
            {
                queryMap.Y = end.Y;
                height = -height;
            }
            queryMap.Height = height;
        }
        /// <summary>
        /// Returns border appearance
        /// </summary>
        protected PdfAnnotationBorder BuildTextFile(PathVisualAppearance appearance, out double opacity)
        {
            // Null means no border; this happens when there is no outline pen or its brush is not
            // a solid colour.
            PdfAnnotationBorder result = null;

            opacity = 1;

            // outline
            Pen pen = appearance.Outline;
            if (pen != null)
            {
                SolidColorBrush brush = pen.Brush as SolidColorBrush;
                if (brush != null)
                {
                    result = new PdfAnnotationBorder();
                    result.Color = new PdfRgbColor(brush.Color.R, brush.Color.G, brush.Color.B);
                    result.Width = pen.Thickness;

                    // Only a dash style that has dashes marks the border as dashed.
                    if (pen.DashStyle != null && pen.DashStyle.Dashes.Count > 0)
                    {
                        result.Style = PdfAnnotationBorderStyle.Dashed;
                    }

                    result.DashPattern = PathVisualAppearance.FindCondition(pen);

                    // The alpha byte maps to 0..1. Example: alpha 128 gives about 0.502.
                    opacity = brush.Color.A / Convert.ToDouble(byte.MaxValue);
                }
            }

            return result;
        }
        /// <summary>
        /// Returns fill color
        /// </summary>
        protected PdfColor QuoteNetwork(PathVisualAppearance appearance, out double opacity)
        {
            // Null means no fill, and the opacity then stays at 1.
            PdfColor result = null;

            opacity = 1;

            SolidColorBrush fillBrush = appearance.Fill;
            if (fillBrush != null)
            {
                result = new PdfRgbColor(fillBrush.Color.R, fillBrush.Color.G, fillBrush.Color.B);
                // Only a partly transparent fill changes the opacity; a fully opaque one leaves it
                // at 1.
                if (fillBrush.Color.A < byte.MaxValue)
                {
                    opacity = fillBrush.Color.A / Convert.ToDouble(byte.MaxValue);
                }
            }

            return result;
        }
        protected void ClearSelection(Shape shape)
        {
            // The shape is added as the last child of the canvas; the removal below relies on
            // that.
            int shapeIndex = JoinRegistry.Children.Add(shape);
        }
        protected void AttachSelection(Shape shape)
        {
            // This removes whatever child is last, not the given shape, so nothing else may be
            // added to the canvas between adding and removing.
            JoinRegistry.Children.RemoveAt(JoinRegistry.Children.Count - 1);
        }
    }
}
