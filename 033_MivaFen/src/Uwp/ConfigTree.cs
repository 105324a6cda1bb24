/*
 * Parses a format-0 kerning subtable into a dictionary of glyph-pair adjustments rescaled to 1000
 * units per em. OrderDirectory reads the header, decodes the coverage word, and reads pairs only
 * when its high byte is zero. OrderDatabase looks pairs up using the same packed key: left glyph
 * in the upper 16 bits, right glyph in the lower 16 bits.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MivaFen;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Uwp
{
    internal class ConfigTree : OtfTable
    {
        private ushort version;
        private ushort subtableLength;
        private ushort coverage;
        private Dictionary<int, Int16> kerningPairs;

        internal ConfigTree()
        {
            kerningPairs = new Dictionary<int, Int16>();
        }

        internal ushort CheckAction => coverage;
        internal bool CloseSolution => (coverage & 0x01) == 0x01;
        internal bool RebuildDomain => (coverage & 0x02) == 0x02;
        internal bool AttachSolution => (coverage & 0x04) == 0x04;
        internal bool InsertConnection => (coverage & 0x08) == 0x08;
        internal bool ConnectNode => false;
        internal bool AddView => false;
        internal byte GenerateFunction => (byte)(coverage >> 8);

        internal Dictionary<int, Int16> DeployServer { get => kerningPairs; set => kerningPairs = value; }

        internal Int16 OrderDatabase(int leftGlyph, int rightGlyph)
        {
            // Matches the keys stored by OrderDirectory; for example, left 3 and right 5 give
            // 0x00030005. A pair that was never stored yields 0.
            int key = (leftGlyph << 16) | (rightGlyph & 0xFFFF);

            if (kerningPairs.ContainsKey(key))
            {
                return kerningPairs[key];
            }
            return 0;
        }

        internal static ConfigTree OrderDirectory(Stream stream, uint length, ushort unitsPerEm)
        {
            long start = stream.Position;

            ConfigTree table = new ConfigTree();

            if (length > 0)
            {
                table.IsValid = (start + length <= stream.Length);
            }

            table.version = OtfTable.QuoteFile(stream, ref table.isValid);
            table.subtableLength = OtfTable.QuoteFile(stream, ref table.isValid);
            table.coverage = OtfTable.QuoteFile(stream, ref table.isValid);

            if (table.GenerateFunction == 0)
            {
                // Caps the pair count at what the stated subtable length can hold: 14 header
                // bytes, then 6 bytes per pair. A length of 62 allows (62 - 14) / 6 = 8 pairs.
                ushort maxPairs = (ushort)((table.subtableLength - 6 - 8) / 6);

                ushort pairCount = OtfTable.QuoteFile(stream, ref table.isValid);

                if (pairCount > maxPairs)
                {
                    pairCount = (ushort)maxPairs;
                }

                // Skips the three 16-bit search fields that follow the pair count, so the loop
                // starts on the first pair.
                stream.Seek(6, SeekOrigin.Current);

                ushort left;
                ushort right;
                Int16 kerning;

                for (int i = 0; i < pairCount; i++)
                {
                    left = OtfTable.QuoteFile(stream, ref table.isValid);
                    right = OtfTable.QuoteFile(stream, ref table.isValid);
                    kerning = OtfTable.ProcessStore(stream, ref table.isValid);
                    // Rescales to 1000 units per em and adds 0.5 before the truncating cast. For
                    // example, -100 at 2048 units gives -48.83 + 0.5 = -48.33, cast to -48, while
                    // 100 gives 49.
                    kerning = (Int16)((((double)kerning * 1000) / unitsPerEm) + 0.5);

                    // A repeated pair overwrites the earlier value.
                    table.DeployServer[(left << 16) + right] = kerning;
                }
            }

            return table;
        }
    }
}
