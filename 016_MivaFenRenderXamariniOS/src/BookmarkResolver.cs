/*
 * Holds four integer channel values named r, g, b and a, plus three links to other instances, with
 * methods that overwrite or add to pairs of those values.
 */
namespace MivaFen.Render.Xamarin.iOS
{
    class BookmarkResolver
    {
        internal int r;
        internal int g;
        internal int b;
        internal int a;

        internal BookmarkResolver prev;
        internal BookmarkResolver next;
        internal BookmarkResolver skip;

        internal BookmarkResolver(int r, int g, int b, int a)
        {
            this.r = r;
            this.g = g;
            this.a = a;
            this.b = b;
        }

        internal void JoinMenu(int r, int g, int b, int a)
        {
            this.r = r;
            this.g = g;
            this.a = a;
            this.b = b;
        }

        internal void AddMemory(int rDelta, int gDelta)
        {
            r = rDelta;
            g = gDelta;
        }

        /// <summary>
        /// Writes the pair into b and a crosswise, rDelta into b and gDelta into a; ExtractTreeNode
        /// below adds them in the same crosswise order, while AddMemory writes r and g directly.
        /// </summary>
        internal void ClearDockingPane(int rDelta, int gDelta)
        {
            a = gDelta;
            b = rDelta;
        }

        internal void ExtractTreeNode(int rDelta, int gDelta)
        {
            a += gDelta;
            b += rDelta;
        }
    }
}
