/*
 * Config context whose OpenDockingPane produces a BookmarkService thumb for the given appearance;
 * the constructor passes factory, index and flag to ConfigContext unchanged.
 */
using Controls = System.Windows.Controls;
using Primitives = System.Windows.Controls.Primitives;
using Media = System.Windows.Media;
using Shapes = System.Windows.Shapes;
using System.Windows;

namespace MivaFen.View.Wpf
{
    internal class BitmapFactory : ConfigContext
    {
        internal BitmapFactory(ContextFactory factory, int index, bool flag) :
            base(factory, index, flag)
        {
        }

        internal override Primitives.Thumb OpenDockingPane(PathVisualAppearance appearance)
        {
            return new BookmarkService(appearance);
        }
    }
}
