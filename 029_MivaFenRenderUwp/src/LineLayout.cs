/*
 * Holds a string, an ActivatorLoader and a PdfBlendMode; the copying constructor builds a new
 * ActivatorLoader from the source's and copies the blend mode.
 */
using MivaFen.Graphics;

namespace MivaFen.Render.Uwp
{
    internal class LineLayout
    {
        internal string childSession;

        internal ActivatorLoader firstId;

        internal PdfBlendMode query;

        internal LineLayout()
        {
            this.query = default(PdfBlendMode);
        }

        internal LineLayout(LineLayout childSession)
        {
            this.firstId = new ActivatorLoader(childSession.firstId);
            this.query = childSession.query;
        }
    }
}
