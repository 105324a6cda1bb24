/*
 * Creates a pane tied to a PDF document view by passing the view to PaneResolver; it adds no
 * behavior.
 */
using System.Diagnostics.CodeAnalysis;

using MivaFen.Content;
using MivaFen.Annotations;
using MivaFen.Graphics;
using MivaFen.Rendering;


namespace MivaFen.View.Win
{
    internal class PaneEditor : PaneResolver
    {
        internal PaneEditor(PdfDocumentView documentView)
            : base(documentView)
        { }
    }
}
