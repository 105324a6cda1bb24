/*
 * Reads a fixed count of 32-bit values into parentTimer and returns the one found at the
 * difference of two 16-bit arguments.
 */
using System.IO;

namespace MivaFen.Xamarin.iOS
{
    class DriveLayout : ToolboxQueue
    {
        uint[] parentTimer;
        internal DriveLayout()
        {
        } internal static DriveLayout UnregisterNode(Stream managerCache, uint uriCache)
        {
            DriveLayout a = new DriveLayout();
            // uriCache gives the entry count here, not a stream offset.
            a.parentTimer = new uint[(int)uriCache];
            Graphics.Fonts.Otf.OtfTable.DeleteDeployment(managerCache, a.parentTimer, ref a.isValid);
            return a;
        }

        internal override uint AttachStream(ushort managerCache, ushort uriCache)
        {
            // A difference at or beyond the array length yields 0: for example, 10 - 4 = 6 on a
            // 6-element array returns 0.
            if (managerCache - uriCache >= parentTimer.Length)
            {
                return 0;
            }
            return parentTimer[managerCache - uriCache];
        }
    }
}
