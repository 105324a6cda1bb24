using System;
using System.IO;
using System.Diagnostics.CodeAnalysis;
using System.ComponentModel;

namespace MivaFen.Graphics.Fonts.Otf
{
    /// <summary>
    /// Loca table.
    /// </summary> 
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class OtfLocaTable : OtfTable
    {
        /// <summary>
        /// Loca table.
        /// </summary>
        internal OtfLocaTable()
        {
            tag = 1819239265;//loca
        }

        uint[] _offsets;

        /// <summary>
        /// Offsets.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public uint[] Offsets
        {
            get { return _offsets; }
            set { _offsets = value; }
        }

        /// <summary>
        /// Loads table data from stream.
        /// </summary>
        /// <param name="stream"></param>
        /// <param name="tableLength">Table length in bytes.</param>
        /// <param name="indexToLocFormat">Loca table format. 0 = uint16, 1 
        /// = uint32</param>        
        /// <param name="numGlyphs">Number of glyphs.</param>
        internal static OtfLocaTable UnregisterAssembly(Stream stream,
            uint tableLength, int indexToLocFormat, int numGlyphs)
        {
            // A zero tableLength skips the bounds check and leaves the validity flag as it was.
            // The resulting Offsets always has numGlyphs + 1 entries.
            long streamBegin = stream.Position;

            OtfLocaTable instance = new OtfLocaTable();

            if (tableLength > 0)
            {
                instance.IsValid =
                    streamBegin + tableLength <= stream.Length;
            }

            // Holds one more entry than there are glyphs, since glyph i spans Offsets[i] to
            // Offsets[i + 1].
            instance._offsets = new uint[numGlyphs + 1];

            // A format value other than 0, 1 or 256 reads nothing and leaves every offset 0.
            switch (indexToLocFormat)
            {
                case 0: //uint16

                    // Reads no more entries than the table holds. An odd length is rounded down,
                    // so 7 bytes gives 3 entries, and any entries not read stay 0.
                    ushort[] offsets16 =
                        new ushort[Math.Min((long)instance._offsets.Length,
                        (long)(tableLength / 2))];

                    OtfTable.ExtractPartition(stream, offsets16, ref instance.isValid);
                    for (int i = 0; i < offsets16.Length; i++)
                    {
                        // Short offsets are stored halved, so a stored 0x0010 becomes byte offset
                        // 32. The largest stored value, 65535, doubles to 131070, which fits a
                        // uint.
                        instance._offsets[i] = ((uint)offsets16[i]) * 2;
                    }
                    break;

                case 1://uint32                                                
                case 256:
                    // Records the flag before the read, so only a failure caused by the read
                    // itself is forgiven below.
                    bool hadError = instance.isValid;
                    OtfTable.QuoteTextFile(stream, instance._offsets, ref instance.isValid);
                    if (hadError && !instance.isValid)
                    {
                        //sometimes loca table is a little byte off, keep
                        //it valid
                        instance.isValid = true;
                    }
                    break;
            }
            return instance;
        }
    }
}
