/*
 * Reads a record made of two counts followed by two int arrays: the first array holds one value
 * fewer than the first count, and the second holds two values for each unit of the second count.
 */
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Uwp
{
    internal class ControlStack : OtfTable
    {
        private ushort urlMap;
        private int[] childCaption;
        private int[] activeLog;

        public ControlStack() { }
        internal int[] CheckQueue { get { return childCaption; } }
        internal int[] AddDatabase { get { return activeLog; } }
        internal static ControlStack OrderDirectory(System.IO.Stream versionID)
        {
            ControlStack pathToken = new ControlStack();
            pathToken.urlMap = OtfTable.QuoteFile(versionID, ref pathToken.isValid);
            ushort namesPosition = OtfTable.QuoteFile(versionID, ref pathToken.isValid);

            pathToken.childCaption = new int[pathToken.urlMap - 1];
            OtfTable.DisconnectOptions(versionID, pathToken.childCaption, ref pathToken.isValid);

            // The values are stored as flat pairs, so a second count of 2 yields four ints, with
            // pair k at indices 2k and 2k+1.
            pathToken.activeLog = new int[namesPosition * 2];
            OtfTable.DisconnectOptions(versionID, pathToken.activeLog, ref pathToken.isValid);

            return pathToken;
        }
    }
}
