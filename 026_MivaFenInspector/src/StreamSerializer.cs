/*
 * Holds a LineSerializer and provides a helper that maps an integer to a value derived from its
 * lowest set bit through a series of mask tests.
 */
namespace MivaFen.Inspector
{
    internal class StreamSerializer : NodeOptions
    {
        private LineSerializer activeMessage;

        internal StreamSerializer(LineSerializer serializer)
        {
            activeMessage = serializer;
        }

        private int CopyLine(int value)
        {
            int result = PaneManagerContextEditor.SaveLine(1499305);

            // In two's complement, value & -value keeps only the lowest set bit: 12 (binary 1100)
            // becomes 4 (binary 100), and zero stays zero.
            value &= -value;

            // The comparisons use uint, so a bit in the sign position counts as large rather than
            // negative; each test that finds the isolated bit inside its mask subtracts its step
            // from the starting value.
            if ((uint)value > (uint)PaneManagerContextEditor.SaveLine(1499309)) {
                result -= PaneManagerContextEditor.SaveLine(1499313);
            }

            if ((uint)(value & PaneManagerContextEditor.SaveLine(1499317)) > (uint)PaneManagerContextEditor.SaveLine(1499321)) {
                result -= PaneManagerContextEditor.SaveLine(1499325);
            }

            if ((uint)(value & PaneManagerContextEditor.SaveLine(1499329)) > (uint)PaneManagerContextEditor.SaveLine(1499333)) {
                result -= PaneManagerContextEditor.SaveLine(1499337);
            }

            if ((uint)(value & PaneManagerContextEditor.SaveLine(1499341)) > (uint)PaneManagerContextEditor.SaveLine(1499345)) {
                result -= PaneManagerContextEditor.SaveLine(1499349);
            }

            if ((uint)(value & PaneManagerContextEditor.SaveLine(1499353)) > (uint)PaneManagerContextEditor.SaveLine(1499357)) {
                result -= PaneManagerContextEditor.SaveLine(1499361);
            }

            if ((uint)(value & PaneManagerContextEditor.SaveLine(1499365)) > (uint)PaneManagerContextEditor.SaveLine(1499369)) {
                result -= PaneManagerContextEditor.SaveLine(1499373);
            }

            return result;
        }
    }
}
