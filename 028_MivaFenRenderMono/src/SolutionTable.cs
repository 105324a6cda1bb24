/*
 * Holds a blend mode, a clip scope and a string. The copy constructor builds a new EmulatorScope
 * from the source's one and copies the mode, but leaves the string null.
 */
using MivaFen.Graphics;

namespace MivaFen.Render.Mono
{

    internal class SolutionTable
    {
        internal string namesAvailable;
        internal EmulatorScope captionCache;
        internal PdfBlendMode namesID;

        internal SolutionTable()
        {
            this.namesID = PdfBlendMode.Normal;
        }

        internal SolutionTable(SolutionTable source)
        {
            this.captionCache = new EmulatorScope(source.captionCache);
            this.namesID = source.namesID;
        }
    }

}
