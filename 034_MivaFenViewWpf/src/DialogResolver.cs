/*
 * Config context variant whose OpenDockingPane creates a DiskToken thumb; its constructor forwards
 * factory, index and flag to ConfigContext.
 */
using System.Windows.Controls.Primitives;

namespace MivaFen.View.Wpf
{
    internal class DialogResolver : ConfigContext
    {
        internal DialogResolver(ContextFactory factory, int index, bool flag) :
            base(factory, index, flag)
        {
        }

        internal override Thumb OpenDockingPane(PathVisualAppearance appearance)
        {
            return new DiskToken(appearance);
        }
    }
}
