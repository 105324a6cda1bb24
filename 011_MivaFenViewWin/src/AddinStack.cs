/*
 * Subclasses ResourceConverter for the Windows view, passing the given PdfDocumentView straight to
 * the base constructor and adding no members.
 */
using System.Windows.Forms;
using MivaFen.Graphics;
using MivaFen.View.Content;
using MivaFen.View.Layouts;
using MivaFen.Annotations;
using MivaFen.Forms;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.View.Win
{
    internal class AddinStack : ResourceConverter
    {
        internal AddinStack(PdfDocumentView messageGroup)
            : base(messageGroup)
        { }
    }
}
