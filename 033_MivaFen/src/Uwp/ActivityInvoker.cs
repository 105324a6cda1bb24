/*
 * Named integer codes: 9 and 12, then 0x100 to 0x102 and 0x1000 to 0x1001.
 */
namespace MivaFen.Uwp
{
    internal enum ActivityInvoker
    {
        timer = 9,
        nextContainer = 12,
        valuesMap = 0x1000,
        captionEnabled = 0x100,
        containerID = 0x101,
        cancelMap = 0x102,
        windowLength = 0x1001,
    }
}
