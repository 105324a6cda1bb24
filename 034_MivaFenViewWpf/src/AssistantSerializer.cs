/*
 * A TextFileList built from a PathVisualAppearance whose UnregisterPane override returns a new
 * Ellipse each time it is called.
 */
using System.Windows;
using System.Windows.Controls.Primitives;

namespace MivaFen.View.Wpf
{
    internal class AssistantSerializer : TextFileList
    {
        internal AssistantSerializer(PathVisualAppearance appearance)
            : base(appearance)
        {
        }

        protected override System.Windows.Shapes.Shape UnregisterPane()
        {
            return new System.Windows.Shapes.Ellipse();
        }
    }
}
