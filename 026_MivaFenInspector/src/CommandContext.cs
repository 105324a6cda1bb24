/*
 * Builds an integer array once, in a static constructor, and exposes it through a read-only field.
 */
namespace MivaFen.Inspector
{
    internal static class CommandContext
    {
        internal static readonly int[] lineAvailable;

        static CommandContext()
        {
            int[] values = new int[PaneManagerContextEditor.SaveLine(1840928)];
            PaneManagerContextEditor.ToggleDatabase(values, 1840932);
            // The field is assigned only after ToggleDatabase has been handed the array.
            lineAvailable = values;
        }
    }
}
