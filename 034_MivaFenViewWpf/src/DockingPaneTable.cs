namespace MivaFen.View.Wpf
{
    using MivaFen.Annotations;
    using MivaFen.Graphics;

    internal class DockingPaneTable : ContextOptions
    {
        internal DockingPaneTable(PdfDocumentView documentView) : base(documentView, documentView.DefaultFreeTextAnnotationAppearance, new System.Windows.Shapes.Rectangle())
        {
        }

        protected override void JoinDatabase()
        {
            PdfFreeTextAnnotation freeTextAnnotation = new PdfFreeTextAnnotation();
            double opacity;
            freeTextAnnotation.InteriorColor = base.AllocatePackage(this.optionsPosition, out opacity);
            if (freeTextAnnotation.InteriorColor != null)
            {
                freeTextAnnotation.Opacity = opacity;
            }
            System.Windows.Media.Pen outline = this.optionsPosition.Outline;
            if (outline != null)
            {
                System.Windows.Media.SolidColorBrush brush = outline.Brush as System.Windows.Media.SolidColorBrush;
                if (brush != null)
                {
                    // The border colour drops its alpha, and that alpha instead becomes the whole
                    // annotation's opacity, replacing the fill's; for example, alpha 51 gives 0.2.
                    freeTextAnnotation.BorderColor = new PdfRgbColor(brush.Color.R, brush.Color.G, brush.Color.B);
                    // Border width and colour are set only for a solid outline brush; any other
                    // brush leaves the defaults.
                    freeTextAnnotation.BorderWidth = outline.Thickness;
                    freeTextAnnotation.Opacity = ((double) brush.Color.A) / 255.0;
                }
            }
            // The base's UpdateProject is called before FreeClient hands the annotation on.
            base.UpdateProject(freeTextAnnotation);
            base.FreeClient(freeTextAnnotation);
        }
    }
}
