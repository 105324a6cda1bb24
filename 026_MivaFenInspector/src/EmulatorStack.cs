/*
 * Plain data holder for four arrays, two of int and two of short, each sized by a length looked up
 * through SaveLine.
 */
namespace MivaFen.Inspector
{
    class EmulatorStack
    {
        internal int[] histogram = new int[PaneManagerContextEditor.SaveLine(0x1C0016)];
        internal short[] lbits = new short[PaneManagerContextEditor.SaveLine(0x1C001A)];
        internal short[] rbits = new short[PaneManagerContextEditor.SaveLine(0x1C001E)];
        internal int[] ptable = new int[PaneManagerContextEditor.SaveLine(0x1C0022)];
    }
}
