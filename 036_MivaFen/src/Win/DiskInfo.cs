/*
 * Reads a single-substitution subtable in one of two formats and replaces each covered glyph by
 * exactly one other glyph. Format 1 stores one signed delta that is added to every covered glyph.
 * Format 2 stores a list of replacement glyphs indexed by coverage index. CheckDialog reads the
 * format-specific fields before seeking to the coverage, which it resolves against the stream
 * position on entry. AttachConnection applies AllocateControl to each element in place, so the
 * number of glyphs never changes.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Win
{
    /// <summary>
    /// Single substitution.
    /// </summary>
    internal class DiskInfo : GroupDesigner
    {
        private ushort format;
        private ushort coverageOffset;
        private ContextToken context;
        private short deltaGlyph;
        private ushort glyphCount;
        private int[] substitutes;

        public DiskInfo() { }

        internal ushort SearchSymbol { get { return this.format; } set { this.format = value; } }
        internal ushort OrderOutline { get { return this.coverageOffset; } set { this.coverageOffset = value; } }
        internal ContextToken CheckAssistant { get { return this.context; } set { this.context = value; } }
        internal short HideBuilder { get { return this.deltaGlyph; } set { this.deltaGlyph = value; } }
        internal ushort UpdateReference { get { return this.glyphCount; } set { this.glyphCount = value; } }
        internal int[] InsertView { get { return this.substitutes; } set { this.substitutes = value; } }

        internal static DiskInfo CheckDialog(Stream buffer)
        {
            // The coverage offset is relative to this position, so it is saved before any read.
            long tableStartPosition = buffer.Position;
            DiskInfo table = new DiskInfo();
            table.format = OtfTable.DetachMethod(buffer, ref table.isValid);
            table.coverageOffset = OtfTable.DetachMethod(buffer, ref table.isValid);

            // Only formats 1 and 2 are read. Any other format marks the table invalid and leaves
            // the delta at zero and substitutes null.
            switch (table.format)
            {
                case 1:
                    // A signed value, so the delta can move a glyph down as well as up.
                    table.deltaGlyph = OtfTable.AllocateMethod(buffer, ref table.isValid);
                    break;
                case 2:
                    table.glyphCount = OtfTable.DetachMethod(buffer, ref table.isValid);

                    // Sized from the count just read; a count of 0 gives an empty array.
                    table.substitutes = new int[table.glyphCount];
                    OtfTable.ReduceImage(buffer, table.substitutes, ref table.isValid);
                    break;
                default:
                    table.isValid = false;
                    break;
            }

            // A zero offset leaves context null, so AllocateControl returns every glyph unchanged
            // in both formats.
            if (table.coverageOffset > 0)
            {
                long coverageOffsetPosition = buffer.Seek(tableStartPosition + table.coverageOffset, SeekOrigin.Begin);
                table.context = ContextToken.CheckDialog(buffer);
            }

            return table;
        }

        internal override bool EnableTreeNode(int chars)
        {
            return this.context.EnableTreeNode(chars);
        }

        /// <summary>
        /// Returns substituted charcode.
        /// </summary>
        /// <param name="chars">Original charcode.</param>
        internal override int AllocateControl(int chars)
        {
            // Uncovered glyphs, a missing coverage and unknown formats all fall through to this
            // original value.
            int result = chars;

            switch (this.format)
            {
                case 1:
                    // Adds the delta to a covered glyph. Example: glyph 100 with a delta of
                    // -3 gives 97. Truncation to ushort in AttachConnection makes the result wrap
                    // modulo 65536.
                    if (this.context != null && this.context.LoadServer(chars) >= 0)
                    {
                        result = chars + this.deltaGlyph;
                    }
                    break;
                case 2:
                    if (this.context != null)
                    {
                        // Example: if glyph 50 has coverage index 2 and substitutes is {7, 8, 9},
                        // the result is 9. A negative index, or an index of 3 or more, keeps 50.
                        int index = this.context.LoadServer(chars);

                        if (index >= 0 && index < this.substitutes.Length)
                        {
                            result = this.substitutes[index];
                        }
                    }
                    break;
                default:
                    break;
            }

            return result;
        }

        internal override ushort[] AttachConnection(params ushort[] chars)
        {
            // Overwrites the caller's array and returns that same array.
            for (int i = 0; i < chars.Length; i++)
            {
                chars[i] = (ushort)this.AllocateControl(chars[i]);
            }

            return chars;
        }

        public override string ToString()
        {
            return "GSUB Single Substitution";
        }
    }
}
