/*
 * Draws a link annotation by dragging a rectangle preview in the default link appearance. On
 * release it creates a link that opens a URI taken from a lookup string, with a border from the
 * appearance, then sets its rectangle and passes it to FindConfig.
 */
using System;
using System.Windows.Shapes;
using MivaFen.Actions;
using MivaFen.Annotations;

namespace MivaFen.View.Wpf
{
    internal class SymbolSite : Directory
    {
        internal SymbolSite(PdfDocumentView documentView)
            : base(documentView, documentView.DefaultLinkAnnotationAppearance, new Rectangle())
        { }

        protected override void EnableCondition()
        {
            PdfLinkAnnotation annotation = new PdfLinkAnnotation();
            annotation.Action = new PdfUriAction(DirectorySet.TestPartition(8967));
            double opacity;
            // The opacity output is ignored, so the border's alpha never reaches the link.
            annotation.Border = GenerateOptions(namesCollection, out opacity);

            FreePlugin(annotation);
            FindConfig(annotation);
        }
    }
}
