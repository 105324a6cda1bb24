/*
 * Reads and applies a one-to-one glyph substitution subtable in one of two formats. Format 1 adds
 * a signed delta to covered glyphs, and format 2 replaces each covered glyph with the entry at its
 * coverage index. EnableConfig expects the stream at the subtable start and reads the
 * format-specific body before it seeks to the coverage table. SaveComponent maps every glyph
 * through AttachConnection and keeps the array length.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Win
{
    internal class PaneQueue : ComponentResolver
    {
        private ushort format;
        private ushort coverageOffset;
        private StreamProvider coverage;
        /// <summary>
        /// Used only by format 1; glyphCount and substitutes are used only by format 2.
        /// </summary>
        private short deltaGlyphId;
        private ushort glyphCount;
        private int[] substitutes;

        public PaneQueue() { }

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

        internal short OrderGroup
        {
            get { return deltaGlyphId; }
            set { deltaGlyphId = value; }
        }

        internal ushort ExtractRegistry
        {
            get { return glyphCount; }
            set { glyphCount = value; }
        }

        internal int[] CloseTeltanex
        {
            get { return substitutes; }
            set { substitutes = value; }
        }

        internal static PaneQueue EnableConfig(Stream stream)
        {
            long start = stream.Position;

            PaneQueue table = new PaneQueue();

            table.format = OtfTable.SortAspect(stream, ref table.isValid);
            table.coverageOffset = OtfTable.SortAspect(stream, ref table.isValid);

            switch (table.format)
            {
                case BuilderTree.reasonSet:
                    // Read with BatchBuildAction into a short, so the delta is signed and can also
                    // lower glyph numbers.
                    table.deltaGlyphId = OtfTable.BatchBuildAction(stream, ref table.isValid);
                    break;
                case BuilderTree.wrapperSet:
                    table.glyphCount = OtfTable.SortAspect(stream, ref table.isValid);

                    table.substitutes = new int[table.glyphCount];
                    OtfTable.FreePane(stream, table.substitutes, ref table.isValid);

                    break;
                // Any other format marks the table invalid but still reads coverage, and
                // AttachConnection then returns glyphs unchanged.
                default:
                    table.isValid = false;
                    break;
            }

            // The seek uses start, so the coverage offset is relative to the subtable and not to
            // the position after the body.
            if (table.coverageOffset > 0)
            {
                stream.Seek(start + table.coverageOffset, SeekOrigin.Begin);

                table.coverage = StreamProvider.EnableConfig(stream);
            }

            return table;
        }

        internal override bool CopyFile(int glyph)
        {
            return coverage.CopyFile(glyph);
        }

        internal override int AttachConnection(int glyph)
        {
            int result = glyph;

            switch (format)
            {
                case BuilderTree.reasonSet:
                    // The delta is applied to covered glyphs without wrapping, so for
                    // example 65535 + 2 gives 65537 here. The ushort cast in SaveComponent
                    // truncates that to 1.
                    if (coverage != null && coverage.UnregisterDeployment(glyph) >= 0)
                    {
                        result = glyph + deltaGlyphId;
                    }
                    break;
                case BuilderTree.wrapperSet:
                    if (coverage != null)
                    {
                        int coverageIndex = coverage.UnregisterDeployment(glyph);

                        // A covered glyph whose index has no substitute is kept. Example: index 3
                        // with a substitutes array of length 3 returns the input glyph.
                        if (coverageIndex >= 0 && coverageIndex < substitutes.Length)
                        {
                            result = substitutes[coverageIndex];
                        }
                    }
                    break;
                default:
                    break;
            }
            return result;
        }

        /// <summary>
        /// Writes the results back into the caller's array and returns that same array, unlike
        /// expansion subtables, which build a new one.
        /// </summary>
        internal override ushort[] SaveComponent(params ushort[] glyphs)
        {
            for (int i = 0; i < glyphs.Length; i++)
            {
                glyphs[i] = (ushort)AttachConnection(glyphs[i]);
            }
            return glyphs;
        }

        public override string ToString()
        {
            return ProcessAttribute.JoinLine(165008);
        }
    }
}
