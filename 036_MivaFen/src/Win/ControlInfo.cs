/*
 * Holds three arrays of 17 entries and one of 256, with no behaviour.
 */
namespace MivaFen.Win
{
    internal class ControlInfo
    {
        internal int[] versionAvailable = new int[0x11];
        internal short[] generator = new short[0x11];
        internal short[] parentCaption = new short[0x11];
        internal int[] handlerEnabled = new int[0x100];
    }
}
