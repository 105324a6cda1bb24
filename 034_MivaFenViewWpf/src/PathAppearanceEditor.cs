/*
 * Specializes BitmapStack so that ShowBuilder returns an ActivatorOptions thumb built for a given
 * PathVisualAppearance. The constructor arguments pass straight to the base class.
 */
namespace MivaFen.View.Wpf
{
    using Thumb = System.Windows.Controls.Primitives.Thumb;

    internal class PathAppearanceEditor : BitmapStack
    {
        internal PathAppearanceEditor(MemoryResolver parent, int index, bool flag)
            : base(parent, index, flag) {
        }

        internal override Thumb ShowBuilder(PathVisualAppearance appearance) {
            return new ActivatorOptions(appearance);
        }
    }
}
