/*
 * Parses a table whose header gives two counts and two offsets, measured from the table's own
 * start, that locate an array of per-glyph base records and an array of layer records.
 * ReplaceProcess reads the header first, then seeks to each offset and reads the records in turn.
 * The base records are kept in a dictionary keyed by their glyph id. The layer records are kept in
 * an array in stream order, so the index and count values a base record carries point into it.
 */
using MivaFen.Graphics.Fonts.Otf;
using System.Collections.Generic;
using System.IO;

namespace MivaFen.Wpf
{
    internal class ActivatorScope
        : OtfTable
    {
        private ushort version;
        /// <summary>
        /// Keyed by each record's Enable value; if two records share an id, the one read later
        /// replaces the earlier.
        /// </summary>
        private Dictionary<ushort, OptionsService> baseGlyphRecords;
        private StreamSet[] layerRecords;

        internal ActivatorScope()
        {
            this.tag = 0x434F4C52;		// "COLR"
            this.baseGlyphRecords = new Dictionary<ushort, OptionsService>();
        }

        internal Dictionary<ushort, OptionsService> SortDevice
        {
            get { return this.baseGlyphRecords; }
        }

        internal StreamSet[] RebuildTextFile
        {
            get { return this.layerRecords; }
        }

        internal static ActivatorScope ReplaceProcess(Stream stream, uint length)
        {
            // Both offsets in the header are added to this start position, so the caller must
            // place the stream at the table's first byte.
            long offset = stream.Position;
            ActivatorScope nmdc = new ActivatorScope();

            // A zero length skips the bounds check and leaves IsValid as it was.
            if (length > 0)
                nmdc.IsValid = offset + length <= stream.Length;

            nmdc.version = OtfTable.SelectForm(stream, ref nmdc.isValid);
            ushort baseGlyphCount = OtfTable.SelectForm(stream, ref nmdc.isValid);
            uint baseGlyphOffset = OtfTable.InsertDirectory(stream, ref nmdc.isValid);
            uint layerOffset = OtfTable.InsertDirectory(stream, ref nmdc.isValid);
            ushort layerCount = OtfTable.SelectForm(stream, ref nmdc.isValid);

            // Seeking from the saved start lets the two arrays lie anywhere in the table and in
            // either order.
            stream.Seek(offset + baseGlyphOffset, SeekOrigin.Begin);
            for (int i = 0; i < baseGlyphCount; i++)
            {
                // Each record is read with length 0, so no per-record bounds check is made;
                // problems show up only through the record's own validity flag.
                OptionsService fdec = OptionsService.ReplaceProcess(stream, 0);
                nmdc.baseGlyphRecords[fdec.Enable] = fdec;
            }

            // layerCount is a ushort, so this array holds at most 65535 entries.
            nmdc.layerRecords = new StreamSet[layerCount];
            stream.Seek(offset + layerOffset, SeekOrigin.Begin);
            for (int i = 0; i < layerCount; i++)
                nmdc.layerRecords[i] = StreamSet.ReplaceProcess(stream, 0);

            return nmdc;
        }
    }
}
