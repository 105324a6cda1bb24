/*
 * Parses a kern table: a version and a subtable count, then that many subtables read back to back
 * from the current stream position, each given the caller's option value.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Uwp
{
    internal class ConfigConverter: OtfTable
    {
        private ushort version;
        private DeviceSet[] subtables;

        internal ConfigConverter() : base()
        {
            // 'kern'
            this.tag = 0x6B65726E;
        }

        internal DeviceSet[] ReplaceProcess
        {
            get { return this.subtables; }
        }

        /// <summary>
        /// True as soon as any subtable reports RegisterWindow; with zero subtables the loop never
        /// runs and the result is false.
        /// </summary>
        internal bool JoinActivator
        {
            get
            {
                for (int i = 0; i < this.subtables.Length; i++)
                {
                    if (this.subtables[i].RegisterWindow)
                        return true;
                }
                return false;
            }
        }

        internal bool UpdateSolution
        {
            get { return false; }
        }

        internal static ConfigConverter FreeBookmark(Stream stream, uint length, ushort option)
        {
            long start;
            ConfigConverter instance;

            start = stream.Position;
            instance = new ConfigConverter();
            if (length > 0)
                instance.IsValid = start + length <= stream.Length;
            instance.version = OtfTable.CloseDomain(stream, ref instance.isValid);
            ushort count = OtfTable.CloseDomain(stream, ref instance.isValid);
            // A count of 0 yields an empty array, which JoinActivator then reports as false.
            instance.subtables = new DeviceSet[count];
            for (int i = 0; i < count; i++)
            {
                instance.subtables[i] = DeviceSet.FreeBookmark(stream, 0, option);
            }
            return instance;
        }
    }
}
