/*
 * Base for manipulators that create annotations from a mouse drag. A press records where the drag
 * starts and a move or release records where it now ends, in view and page coordinates. Subclasses
 * then turn the page-space corners into a normalized rectangle and build annotation borders and
 * colors from a PathVisualAppearance. Preview shapes are added to and removed from the
 * JoinResource children collection.
 */
#region

using System.Windows;
using System.Windows.Input;
using System.Windows.Shapes;
using MivaFen.Annotations;
using MivaFen.Graphics;

#endregion

namespace MivaFen.View.Wpf
{
    /// <summary>
    ///     Represents a base class of manipulators that creates annotations.
    /// </summary>
    internal class AssemblyCollection : BitmapConverter
    {
        /// <summary>
        /// View-space point of the mouse press; set only in BuildReference.
        /// </summary>
        protected Point parentSession;
        /// <summary>
        /// View-space point where the drag now ends; BuildReference sets it, then every move and
        /// release updates it.
        /// </summary>
        protected Point dataCount;
        /// <summary>
        /// Page-space point of the mouse press; ReduceAssembly may replace it with its DetachConfig
        /// result.
        /// </summary>
        protected Point reasonInstance;
        /// <summary>
        /// Page-space point where the drag now ends, kept up to date by moves and releases like
        /// dataCount.
        /// </summary>
        protected Point parentCancel;
        /// <summary>
        /// Normalized rectangle filled by FormatIcon and exposed through ReduceStub.
        /// </summary>
        protected Rect generatorCache;
        /// <summary>
        /// Normalized page-space rectangle filled by ReduceAssembly from reasonInstance and
        /// parentCancel.
        /// </summary>
        protected Rect reasonHandle;

        internal AssemblyCollection(PdfDocumentView documentView)
            : base(documentView)
        {
            this.generatorCache = new Rect();
            this.reasonHandle = new Rect();
        }

        internal Rect ReduceStub
        {
            get
            {
                return generatorCache;
            }
        }

        /// <inheritdoc />
        internal override void BuildReference(StoreLayout layout, Point viewPoint, Point pagePoint, MouseButton button)
        {
            // Start and end both begin at the press point, so a release with no move gives a
            // zero-size rectangle.
            this.parentSession = viewPoint;
            this.dataCount = viewPoint;
            this.reasonInstance = pagePoint;
            this.parentCancel = pagePoint;
            this.managerInstance = layout;
        }

        /// <inheritdoc />
        internal override void CleanStore(StoreLayout layout, Point viewPoint, Point pagePoint, MouseButton button)
        {
            this.dataCount = viewPoint;
            this.parentCancel = pagePoint;
        }

        /// <inheritdoc />
        internal override void HideControl(StoreLayout layout, Point viewPoint, Point pagePoint, MouseButton button)
        {
            this.dataCount = viewPoint;
            this.parentCancel = pagePoint;
        }

        /// <summary>
        /// Refreshes reasonHandle and then sets the annotation's VisualRectangle from
        /// ExtractOutline of it, so callers need not call ReduceAssembly first.
        /// </summary>
        protected virtual void UpdateProject(PdfAnnotation annotation)
        {
            this.ReduceAssembly();
            annotation.VisualRectangle = this.ExtractOutline(this.reasonHandle);
        }

        protected void ReduceAssembly()
        {
            // With the option on, both page corners go through DetachConfig before the rectangle
            // is built, and the results are stored back into the fields.
            if (this.valuesMap.RestrictAnnotationsToVisiblePageArea)
            {
                this.reasonInstance = this.DetachConfig(this.reasonInstance);
                this.parentCancel = this.DetachConfig(this.parentCancel);
            }
            // The corners may be in any order. For start (10,20) and end (4,30), X becomes 4 with
            // width 6, and Y stays 20 with height 10, so width and height are never negative.
            this.reasonHandle.X = this.reasonInstance.X;
            double width = this.parentCancel.X - this.reasonInstance.X;
            if (width < 0)
            {
                this.reasonHandle.X = this.parentCancel.X;
                width = -width;
            }
            this.reasonHandle.Width = width;
            this.reasonHandle.Y = this.reasonInstance.Y;
            double height = this.parentCancel.Y - this.reasonInstance.Y;
            if (height < 0)
            {
                this.reasonHandle.Y = this.parentCancel.Y;
                height = -height;
            }
            this.reasonHandle.Height = height;
        }

        /// <summary>
        /// Uses the same normalization as ReduceAssembly but works on any two points and writes
        /// into generatorCache.
        /// </summary>
        protected void FormatIcon(Point start, Point end)
        {
            this.generatorCache.X = start.X;
            double width = end.X - start.X;
            if (width < 0)
            {
                this.generatorCache.X = end.X;
                width = -width;
            }
            this.generatorCache.Width = width;
            this.generatorCache.Y = start.Y;
            double height = end.Y - start.Y;
            if (height < 0)
            {
                this.generatorCache.Y = end.Y;
                height = -height;
            }
            this.generatorCache.Height = height;
        }

        /// <summary>
        /// Returns null with opacity 1 when there is no outline pen or its brush is not a
        /// SolidColorBrush. Otherwise opacity is the brush alpha over 255; for example, alpha 128
        /// gives about 0.502.
        /// </summary>
        protected PdfAnnotationBorder DeployContext(PathVisualAppearance appearance, out double opacity)
        {
            PdfAnnotationBorder result = null;
            opacity = 1;
            System.Windows.Media.Pen pen = appearance.Outline;
            if (pen != null)
            {
                var brush = pen.Brush as System.Windows.Media.SolidColorBrush;
                if (brush != null)
                {
                    result = new PdfAnnotationBorder();
                    result.Color = new PdfRgbColor(brush.Color.R, brush.Color.G, brush.Color.B);
                    result.Width = pen.Thickness;
                    if (pen.DashStyle != null && pen.DashStyle.Dashes.Count > 0)
                    {
                        // A dash style with dashes marks the border as dashed; the pattern itself
                        // comes from the pen.
                        result.Style = PdfAnnotationBorderStyle.Dashed;
                    }
                    // The dash pattern is assigned whatever the dash style, including for solid
                    // outlines.
                    result.DashPattern = PathVisualAppearance.SearchTextFile(pen);
                    opacity = brush.Color.A / 255.0;
                }
            }
            return result;
        }

        /// <summary>
        /// Returns null when there is no fill. Opacity stays 1 unless the fill alpha is below 255,
        /// in which case it becomes alpha over 255.
        /// </summary>
        protected PdfColor AllocatePackage(PathVisualAppearance appearance, out double opacity)
        {
            PdfColor result = null;
            opacity = 1;
            System.Windows.Media.SolidColorBrush brush = appearance.Fill;
            if (brush != null)
            {
                result = new PdfRgbColor(brush.Color.R, brush.Color.G, brush.Color.B);
                if (brush.Color.A < 0xFF)
                {
                    opacity = brush.Color.A / 255.0;
                }
            }
            return result;
        }

        protected void OpenPlugin(Shape shape)
        {
            int index = this.JoinResource.Children.Add(shape);
        }

        protected void Select(Shape shape)
        {
            // Removes whatever child is last in the collection; the shape argument is not
            // consulted, so this expects the preview shape to still be the last child added.
            this.JoinResource.Children.RemoveAt(this.JoinResource.Children.Count - 1);
        }
    }
}
