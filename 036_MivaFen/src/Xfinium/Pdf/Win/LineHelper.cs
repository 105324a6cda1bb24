/*
 * Reads a contiguous lookup table from a stream (a starting code, a count, then that many 16-bit
 * values) and maps any code inside that range to its stored value, returning -1 outside it.
 */
using System.IO;
using Xfinium.Pdf.Graphics.Fonts.Otf;

namespace Xfinium.Pdf.Win
{
    internal class LineHelper : MethodFactory
    {
        private ushort containerLength;
        private ushort[] parentManager;

        internal LineHelper()
        {
            this.categoryEnabled = 1;
        }

        internal static LineHelper DeleteControl(Stream activeMessage)
        {
            LineHelper lh = new LineHelper();

            lh.containerLength = OtfTable.SearchNetwork(activeMessage, ref lh.isValid);

            ushort containerCount = OtfTable.SearchNetwork(activeMessage, ref lh.isValid);

            // The array is allocated and filled only if both header reads succeeded; otherwise
            // parentManager stays null.
            if (lh.isValid)
            {
                lh.parentManager = new ushort[containerCount];
                OtfTable.NavigateProject(activeMessage, lh.parentManager, ref lh.isValid);
            }
            return lh;
        }

        internal override int BuildMenuItem(int activeMessage)
        {
            // With containerLength 32 and three entries, input 33 gives index 1, while 31 or 35
            // returns -1.
            int index = activeMessage - this.containerLength;

            if (index >= 0
                    && index < this.parentManager.Length)
            {
                return this.parentManager[index];
            }

            return -1;
        }

    }
}
