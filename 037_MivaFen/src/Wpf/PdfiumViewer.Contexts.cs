/*
 * Parses a glyph substitution subtable from a font stream and applies it by replacing each covered
 * glyph with a sequence of glyphs. UncheckControl reads the header and offset array, then seeks to
 * the coverage table and to each sequence, with every offset relative to where reading began.
 * BatchBuildCommand uses the coverage table to turn an input glyph into an index into the parsed
 * sequences.
 */
using System.Collections.Generic;

namespace MivaFen.Wpf
{
    internal class SymbolStream : ConfigInvoker
    {
        private ushort substFormat;
        private ushort coverageOffset;
        private ControlSet coverage;
        private int[][] sequences;

        public SymbolStream() { }

        internal ushort RemoveAssistant
        {
            get { return substFormat; }
            set { substFormat = value; }
        }

        internal ushort LoadDevice
        {
            get { return coverageOffset; }
            set { coverageOffset = value; }
        }

        internal ControlSet UpdateMenuItem
        {
            get { return coverage; }
            set { coverage = value; }
        }

        internal int[][] CloseMemory
        {
            get { return sequences; }
            set { sequences = value; }
        }

        /// <summary>
        /// The stream must sit at the start of the subtable; the header is read in this order:
        /// format, coverage offset, sequence count, then one offset per sequence.
        /// </summary>
        internal static SymbolStream UncheckControl(System.IO.Stream stream)
        {
            long startPosition = stream.Position;
            SymbolStream table = new SymbolStream();

            table.substFormat = MivaFen.Graphics.Fonts.Otf.OtfTable.AttachClient(stream, ref table.isValid);
            table.coverageOffset = MivaFen.Graphics.Fonts.Otf.OtfTable.AttachClient(stream, ref table.isValid);
            ushort sequenceCount = MivaFen.Graphics.Fonts.Otf.OtfTable.AttachClient(stream, ref table.isValid);

            ushort[] sequenceOffsets = new ushort[sequenceCount];
            MivaFen.Graphics.Fonts.Otf.OtfTable.EditContext(stream, sequenceOffsets, ref table.isValid);

            // A zero coverage offset leaves coverage null, and BatchBuildCommand then returns its
            // input unchanged.
            if (table.coverageOffset > 0)
            {
                long coveragePosition = stream.Seek(startPosition + table.coverageOffset, System.IO.SeekOrigin.Begin);
                table.coverage = ControlSet.UncheckControl(stream);
            }

            table.sequences = new int[sequenceCount][];
            for (int i = 0; i < sequenceCount; i++)
            {
                // Each sequence holds a glyph count followed by that many glyph ids; an offset of
                // 20 in a subtable that starts at 100 is read at position 120.
                long sequencePosition = stream.Seek(startPosition + sequenceOffsets[i], System.IO.SeekOrigin.Begin);
                ushort glyphCount = MivaFen.Graphics.Fonts.Otf.OtfTable.AttachClient(stream, ref table.isValid);
                table.sequences[i] = new int[glyphCount];
                MivaFen.Graphics.Fonts.Otf.OtfTable.EditContext(stream, table.sequences[i], ref table.isValid);
            }

            return table;
        }

        internal override bool QuoteDockingPane(int glyph)
        {
            return coverage.QuoteDockingPane(glyph);
        }

        /// <summary>
        /// The output can be longer than the input: with glyphs {5, 9}, glyph 5 at coverage index
        /// 0, sequences[0] = {7, 8} and glyph 9 not covered, the result is {7, 8, 9}.
        /// </summary>
        internal override ushort[] BatchBuildCommand(params ushort[] glyphs) 
        {
            if (coverage != null)
            {
                System.Collections.Generic.List<ushort> result = new System.Collections.Generic.List<ushort>();
                for (int i = 0; i < glyphs.Length; i++) 
                {
                    int coverageIndex = coverage.UncheckBuilder(glyphs[i]);
                    // Any index outside 0 to sequences.Length - 1 keeps the original glyph.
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
            return FormSerializer.CloseTeltanex(132031);
        }
    }
}
