namespace MivaFen.View.Wpf
{
    using MivaFen.Graphics;
    using MivaFen.Annotations;

    internal class DiskList : ContextOptions
    {
        private bool isCloud;

        internal DiskList(PdfDocumentView documentView, bool isCloud, PathVisualAppearance appearance) : base(documentView, appearance, new System.Windows.Shapes.Rectangle())
        {
            this.isCloud = isCloud;
        }

        protected override void JoinDatabase()
        {
            PdfSquareAnnotation squareAnnotation = this.isCloud ? new PdfCloudSquareAnnotation() : new PdfSquareAnnotation();
            double opacity;
            squareAnnotation.InteriorColor = base.AllocatePackage(this.optionsPosition, out opacity);
            if (squareAnnotation.InteriorColor != null)
            {
                squareAnnotation.Opacity = opacity;
            }
            // Both colour calls write the same opacity variable, so when a border exists its
            // opacity replaces the fill's; for example, fill 0.3 and border 0.8 leave 0.8.
            squareAnnotation.Border = base.DeployContext(this.optionsPosition, out opacity);
            if (squareAnnotation.Border != null)
            {
                squareAnnotation.Opacity = opacity;
            }
            // The base's UpdateProject runs before FreeClient hands the annotation on.
            base.UpdateProject(squareAnnotation);
            base.FreeClient(squareAnnotation);
        }
    }
}
