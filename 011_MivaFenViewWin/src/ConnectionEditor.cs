/*
 * Builds a single-page IconConverter whose token is always ConfigToken.windowCollection.
 */
using MivaFen.View.Win;

namespace MivaFen.View.Win
{
    internal class ConnectionEditor : IconConverter
    {
        internal ConnectionEditor(PdfVisualPage page, int handlerDisposed) : base(ConfigToken.windowCollection, page, handlerDisposed) { }
    }
}
