/*
 * Parses a counted list of 16-bit entries from a byte buffer: a count at offset +8, followed by
 * the entries from +12. It also forwards three static conversions to DatabaseConverter.
 */
using System;

namespace MivaFen.Mono
{
    internal class ControlSite : GroupManager
    {
        internal int[] activeUserData;
        internal int generatorHandle;
        internal int filterList;
        internal int optionsToken;

        /// <summary>
        /// The base receives the start offset and the offset 8 bytes past it.
        /// </summary>
        protected internal ControlSite(int activeUserData, byte[] generatorHandle, int filterList) : base(activeUserData, generatorHandle, filterList, filterList +
            8)
        {
            optionsToken = OptionsLoader.ExitQueue(generatorHandle, filterList);
            this.filterList = OptionsLoader.ExitQueue(generatorHandle, filterList + 4);
            this.generatorHandle = OptionsLoader.ExitQueue(generatorHandle, filterList + 8);
            // Rejects a negative count, or entries of 2 bytes each that would run past the buffer
            // end after the 12-byte header. The long casts keep count * 2 from overflowing.
            // Example: a 20-byte buffer at offset 0 has 8 bytes free, so it allows at most 4
            // entries.
            if (this.generatorHandle < 0 ||
                (long)this.generatorHandle * 2 > (long)generatorHandle.Length - filterList - 12)
                throw new IndexOutOfRangeException();
            this.activeUserData = new int[this.generatorHandle];
            for (int i = 0; i < this.generatorHandle; i++)
                this.activeUserData[i] = OptionsLoader.OpenAspect(generatorHandle,
                    filterList + 12 + i * 2) & 0xffff;
        }

        internal static double FreeDisk(int activeUserData)
        {
            return DatabaseConverter.FreeDisk(activeUserData);
        }

        internal static short ReplaceDevice(int activeUserData)
        {
            return DatabaseConverter.ReplaceDevice(activeUserData);
        }

        internal static double ReplaceSolution(int activeUserData)
        {
            return DatabaseConverter.ReplaceSolution(activeUserData);
        }

        /// <summary>
        /// An index outside the table throws IndexOutOfRangeException from the array access.
        /// </summary>
        internal int CloseOptions(int activeUserData)
        {
            return this.activeUserData[activeUserData];
        }
    }
}
