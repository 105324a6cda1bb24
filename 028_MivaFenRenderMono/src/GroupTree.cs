/*
 * Base class whose two virtual methods do nothing. CloneTextFile returns 0 and leaves both ref
 * arguments unchanged.
 */
using MivaFen.Graphics;

namespace MivaFen.Render.Mono
{
    internal class GroupTree
    {
        public GroupTree()
        {
        }
        internal virtual int CloneTextFile(ref double ACos, ref double ASin)
        {
            return 0;
        }

        internal virtual void DeleteNode(int ANewLength)
        {
        }
    }
}
