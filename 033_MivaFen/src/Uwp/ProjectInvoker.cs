/*
 * Reads a record of a ushort value and a count, then reads count minus one further values into an
 * int array, so a count of 4 reads three values. The setters let the parsed value and the array be
 * replaced after reading.
 */
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Uwp
{
    internal class ProjectInvoker : OtfTable
    {
        private int filterInitialized;
        private int[] propStoreLength;
        public ProjectInvoker() { }
        internal int QuoteGroup { get { return filterInitialized; }
            set { filterInitialized = value; } }
        internal int[] RebuildIcon { get { return propStoreLength; } 
            set { propStoreLength = value; } }
        internal static ProjectInvoker OrderDirectory(System.IO.Stream versionID)
        {
            ProjectInvoker pathToken = new ProjectInvoker();
            pathToken.filterInitialized = OtfTable.QuoteFile(versionID, ref pathToken.isValid);
            ushort namesPosition = OtfTable.QuoteFile(versionID, ref pathToken.isValid);

            pathToken.propStoreLength = new int[namesPosition - 1];
            OtfTable.DisconnectOptions(versionID, pathToken.propStoreLength, ref pathToken.isValid);

            return pathToken;
        }
    }
}
