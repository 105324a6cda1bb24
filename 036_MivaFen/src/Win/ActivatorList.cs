/*
 * Reads a glyph-expansion subtable from a stream and applies it, replacing each covered glyph with
 * a whole sequence of glyphs. EnableConfig must be called with the stream at the subtable start,
 * because the coverage and sequence offsets are added to that position. It fills the coverage
 * table and one int array per sequence. SaveComponent then looks up each input glyph in coverage
 * and splices in the matching sequence.
 */
using System.Collections.Generic;
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Win
{
    internal class ActivatorList : ComponentResolver
    {
        private ushort format;
        private ushort coverageOffset;
        private StreamProvider coverage;
        /// <summary>
        /// One glyph array per coverage index; the index that UnregisterDeployment returns selects
        /// the row.
        /// </summary>
        private int[][] sequences;

        public ActivatorList() { }

        internal ushort CheckDisk
        {
            get { return format; }
            set { format = value; }
        }

        internal ushort CheckCommand
        {
            get { return coverageOffset; }
            set { coverageOffset = value; }
        }

        internal StreamProvider TestEditor
        {
            get { return coverage; }
            set { coverage = value; }
        }

        internal int[][] AllocatePackage
        {
            get { return sequences; }
            set { sequences = value; }
        }

        internal static ActivatorList EnableConfig(Stream stream)
        {
            long start = stream.Position;

            ActivatorList table = new ActivatorList();

            // The header is read in this order: format, coverage offset, sequence count, then one
            // offset per sequence. All reads share the table's isValid flag.
            table.format = OtfTable.SortAspect(stream, ref table.isValid);
            table.coverageOffset = OtfTable.SortAspect(stream, ref table.isValid);

            int index;

            ushort sequenceCount = OtfTable.SortAspect(stream, ref table.isValid);

            ushort[] sequenceOffsets = new ushort[sequenceCount];

            OtfTable.FreePane(stream, sequenceOffsets, ref table.isValid);

            // An offset of zero leaves coverage null, and SaveComponent then returns its input
            // unchanged.
            if (table.coverageOffset > 0)
            {
                stream.Seek(start + table.coverageOffset, SeekOrigin.Begin);

                table.coverage = StreamProvider.EnableConfig(stream);
            }

            table.sequences = new int[sequenceCount][];

            for (index = 0; index < sequenceCount; index++)
            {
                // Each seek is absolute from start, so the sequences can be read after coverage no
                // matter where coverage left the stream.
                stream.Seek(start + sequenceOffsets[index], SeekOrigin.Begin);

                ushort glyphCount = OtfTable.SortAspect(stream, ref table.isValid);

                table.sequences[index] = new int[glyphCount];

                OtfTable.FreePane(stream, table.sequences[index], ref table.isValid);
            }

            return table;
        }

        internal override bool CopyFile(int glyph)
        {
            return coverage.CopyFile(glyph);
        }

        /// <summary>
        /// Builds a new array instead of editing in place, because the output can be longer or
        /// shorter than the input. Example: for input [5, 9], coverage gives 5 index 1 with
        /// sequences[1] = {7, 8}, and 9 is not covered, so the result is [7, 8, 9]. An empty
        /// sequence removes its glyph.
        /// </summary>
        internal override ushort[] SaveComponent(params ushort[] glyphs)
        {
            if (coverage != null)
            {
                List<ushort> result = new List<ushort>();
                for (int i = 0; i < glyphs.Length; i++)
                {
                    int coverageIndex = coverage.UnregisterDeployment(glyphs[i]);

                    if (coverageIndex >= 0 && coverageIndex < sequences.Length)
                    {
                        for (int j = 0; j < sequences[coverageIndex].Length; j++)
                        {
                            result.Add((ushort)sequences[coverageIndex][j]);
                        }
                    }
                    else
                    {
                        result.Add(glyphs[i]);
                    }
                }
                glyphs = result.ToArray();
            }
            return glyphs;
        }

        public override string ToString()
        {
            return ProcessAttribute.JoinLine(164977);
        }
    }
}
