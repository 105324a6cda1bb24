/*
 * Config context variant whose OpenDockingPane creates a LineTable thumb, the same thumb type
 * DialogList returns; the constructor forwards its arguments unchanged.
 */
using Primitives = System.Windows.Controls.Primitives;

namespace MivaFen.View.Wpf
{
    internal class TemplateResolver : ConfigContext
    {
        internal TemplateResolver(ContextFactory factory, int index, bool flag) :
            base(factory, index, flag)
        {
        }

        internal override Primitives.Thumb OpenDockingPane(PathVisualAppearance appearance)
        {
            return new LineTable(appearance);
        }
    }
}
