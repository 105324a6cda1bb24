namespace MivaFen.View.Wpf
{
    using MivaFen.Graphics;
    using MivaFen.Annotations;
    using System.Windows;
    using System.Windows.Input;

    internal class DatabaseProvider : AssemblyCollection
    {
        internal DatabaseProvider(PdfDocumentView documentView) : base(documentView)
        {
            this.optionsPosition = documentView.DefaultTextAnnotationAppearance;
        }

        internal override bool EnableDockingPane(Point point, MouseButton button)
        {
            return (button != MouseButton.Left);
        }

        internal override void HideControl(StoreLayout pageLayout, Point viewPoint, Point pagePoint, MouseButton button)
        {
            if (pageLayout != null)
            {
                // managerInstance points at the release page while the location is converted and
                // the annotation is handed to FreeClient. It is cleared afterwards, even when no
                // page was hit.
                this.managerInstance = pageLayout;
                PdfTextAnnotation annotation = new PdfTextAnnotation();
                annotation.Location = this.SortDockingPane(pagePoint.X, pagePoint.Y);
                double opacity;
                // The fill's opacity is applied first.
                annotation.InteriorColor = base.AllocatePackage(this.optionsPosition, out opacity);
                if (annotation.InteriorColor != null)
                {
                    annotation.Opacity = opacity;
                }
                System.Windows.Media.Pen outline = this.optionsPosition.Outline;
                if (outline != null)
                {
                    // A solid outline brush overrides that opacity with its own alpha; for
                    // example, alpha 128 gives 128 / 255, about 0.502.
                    System.Windows.Media.SolidColorBrush brush = outline.Brush as System.Windows.Media.SolidColorBrush;
                    if (brush != null)
                    {
                        annotation.OutlineColor = new PdfRgbColor(brush.Color.R, brush.Color.G, brush.Color.B);
                        annotation.Opacity = ((double) brush.Color.A) / 255.0;
                    }
                }
                base.FreeClient(annotation);
            }
            this.managerInstance = null;
        }
    }
}
