namespace MivaFen.View.Wpf
{
    using MivaFen.Graphics;
    using MivaFen.Annotations;
    using System.Windows;
    using System.Windows.Input;

    internal class DeploymentSite : AssemblyCollection
    {
        internal DeploymentSite(PdfDocumentView documentView) : base(documentView)
        {
            this.optionsPosition = documentView.DefaultRubberStampAnnotationAppearance;
        }

        internal override bool EnableDockingPane(Point point, MouseButton button)
        {
            return (button != MouseButton.Left);
        }

        internal override void HideControl(StoreLayout pageLayout, Point viewPoint, Point pagePoint, MouseButton button)
        {
            base.HideControl(pageLayout, viewPoint, pagePoint, button);
            if (pageLayout != null)
            {
                this.managerInstance = pageLayout;
                PdfRubberStampAnnotation annotation = new PdfRubberStampAnnotation();
                // reasonInstance is assigned before UpdateProject runs, so that call sees the
                // value copied from parentCancel.
                this.reasonInstance = this.parentCancel;
                this.UpdateProject(annotation);
                annotation.StampName = annotation.StampName;
                // Clamping only moves the rectangle left or up so its right and bottom edges stay
                // within the page; it never resizes it and never checks the left or top edge. For
                // example, with page width 612, Left 580 and Width 100, Left becomes 512.
                if (this.valuesMap.RestrictAnnotationsToVisiblePageArea)
                {
                    PdfVisualRectangle visualRectangle = annotation.VisualRectangle;
                    if ((visualRectangle.Left + visualRectangle.Width) > pageLayout.EnableDockingPane.Page.Width)
                    {
                        visualRectangle.Left = pageLayout.EnableDockingPane.Page.Width - visualRectangle.Width;
                    }
                    if ((visualRectangle.Top + visualRectangle.Height) > pageLayout.EnableDockingPane.Page.Height)
                    {
                        visualRectangle.Top = pageLayout.EnableDockingPane.Page.Height - visualRectangle.Height;
                    }
                    // The adjusted rectangle is written back through the property.
                    annotation.VisualRectangle = visualRectangle;
                }
                double opacity;
                // Only the opacity from the fill is applied to the stamp, and only when the
                // appearance yields an interior colour.
                PdfColor interiorColor = base.AllocatePackage(this.optionsPosition, out opacity);
                if (interiorColor != null)
                {
                    annotation.Opacity = opacity;
                }
                base.FreeClient(annotation);
            }
            this.managerInstance = null;
        }
    }
}
