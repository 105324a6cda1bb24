/*
 * Holds a string, an XmlFileLayout and a blend mode that defaults to Normal; the copying
 * constructor builds a new layout from the source's but does not copy the string.
 */
using MivaFen.Graphics;

namespace SeldaZo
{
    internal class ActionService
    {
        internal ActionService()
        {
            urlDisposed = PdfBlendMode.Normal;
        }

        internal ActionService(ActionService source)
        {
            parentSession = new XmlFileLayout(source.parentSession);
            urlDisposed = source.urlDisposed;
        }

        internal string addressDisposed;
        internal XmlFileLayout parentSession;
        internal PdfBlendMode urlDisposed;
    }
}
