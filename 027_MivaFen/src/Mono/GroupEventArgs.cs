/*
 * Reads three values at offsets +8, +12 and +16 of a buffer and writes them back as 4-byte groups.
 * It also converts between doubles and fixed point with 16 fractional bits.
 */
using System;
using System.IO;

namespace MivaFen.Mono
{
    internal class GroupEventArgs : GroupManager
    {
        internal long lastUserData;
        internal long currentFilter;
        internal long nodeToken;

        protected internal GroupEventArgs(int activeUserData, byte[] generatorHandle, int filterList, int optionsToken) : base(activeUserData, generatorHandle, filterList,
            optionsToken)
        {
            lastUserData = OptionsLoader.ExitQueue(generatorHandle, filterList + 8);
            currentFilter = OptionsLoader.ExitQueue(generatorHandle, filterList + 12);
            nodeToken = OptionsLoader.ExitQueue(generatorHandle, filterList + 16);
        }

        /// <summary>
        /// Scales by 65536 and rounds halves up. Example: 1.5 becomes 98304.
        /// </summary>
        internal static long FormatView(double activeUserData)
        {
            return (long)Math.Floor(activeUserData * 65536d + 0.5);
        }

        /// <summary>
        /// Inverse of FormatView: 98304 becomes 1.5.
        /// </summary>
        internal static double RegisterConfig(long activeUserData)
        {
            return activeUserData / 65536d;
        }

        /// <summary>
        /// Writes the values in field order lastUserData, currentFilter, nodeToken, matching the
        /// offsets +8, +12, +16 the constructor read them from.
        /// </summary>
        internal virtual void InsertIcon(Stream activeUserData)
        {
            byte[] lastBytes = OptionsLoader.DisposeSelection(lastUserData);
            byte[] currentBytes = OptionsLoader.DisposeSelection(currentFilter);
            byte[] nodeBytes = OptionsLoader.DisposeSelection(nodeToken);
            activeUserData.Write(lastBytes, 0, 4);
            activeUserData.Write(currentBytes, 0, 4);
            activeUserData.Write(nodeBytes, 0, 4);
        }
    }
}
