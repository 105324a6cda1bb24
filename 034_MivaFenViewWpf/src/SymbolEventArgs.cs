/*
 * A NodeDesigner that passes the editor, handle mask and option through unchanged and overrides
 * ShowGroup so each handle is an AssistantSerializer built from the given appearance.
 */
using System.Windows;
using System.Windows.Controls.Primitives;
using MivaFen.Graphics;

namespace MivaFen.View.Wpf
{
    internal class SymbolEventArgs : NodeDesigner
    {
        internal SymbolEventArgs(WindowEditor editor, int handles, bool option)
            : base(editor, handles, option)
        {
        }

        internal override System.Windows.Controls.Primitives.Thumb ShowGroup(PathVisualAppearance appearance)
        {
            return new AssistantSerializer(appearance);
        }
    }
}
