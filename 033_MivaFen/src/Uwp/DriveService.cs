/*
 * Reads a run of 16-bit code pairs into a dictionary and looks codes up in it.
 */
using System.Collections.Generic;
using System.IO;

namespace MivaFen.Uwp
{
    internal class DriveService: EmulatorTree
    {
        private Dictionary<ushort, ushort> mappings;

        internal DriveService() : base()
        {
        }

        internal static DriveService FreeBookmark(Stream stream)
        {
            DriveService table;

            table = new DriveService();
            long count = OtfTable.FormatDomain(stream, ref table.isValid);
            ushort[] pairs;
            // count + 1 pairs are read at 4 bytes each, so count 2 needs 12 bytes left; if fewer
            // remain, the table is marked invalid and left empty.
            if ((count + 1) * 4 <= stream.Length - stream.Position)
            {
                pairs = new ushort[(count + 1) * 2];
                OtfTable.SearchTemplate(stream, pairs, ref table.isValid);
            }
            else
            {
                table.isValid = false;
                pairs = new ushort[0];
            }
            table.mappings = new Dictionary<ushort, ushort>();
            for (int i = 0; i < pairs.Length; i += 2)
            {
                // A repeated code overwrites the earlier entry, so the last pair wins.
                table.mappings[pairs[i]] = pairs[i + 1];
            }
            return table;
        }

        /// <summary>
        /// Returns 0 for an unmapped code; extra plays no part in the lookup.
        /// </summary>
        internal override uint ExitConfig(ushort code, ushort extra)
        {
            if (!this.mappings.ContainsKey(code))
                return 0;
            return this.mappings[code];
        }
    }
}
