/*
 * Path designer variant whose OpenDockingPane creates a LineTable thumb; the constructor forwards
 * its arguments to PathDesigner unchanged.
 */
using System.Windows.Controls.Primitives;

namespace MivaFen.View.Wpf
{
    internal class DialogList : PathDesigner
    {
        internal DialogList(ContextFactory factory, int index, bool flag) :
             base(factory, index, flag)
        {
        }

        internal override Thumb OpenDockingPane(PathVisualAppearance appearance)
        {
            return new LineTable(appearance);
        }
    }
}
