/*
 * Reads a substitution subtable whose header holds a format, a coverage offset and a list of
 * rule-set offsets, then maps each covered glyph to the glyph sequence stored for it. CheckDialog
 * records the stream position on entry and resolves every offset against it. It loads the coverage
 * into context and each rule set into one row of include. AttachConnection then uses the coverage
 * index of a glyph to pick its row, so one input glyph can expand into several.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;
using System.Collections.Generic;

namespace MivaFen.Win
{
    /// <summary>
    /// Multiple substitution.
    /// </summary>
    internal class ControlHelper : GroupDesigner
    {
        private ushort format;
        private ushort coverageOffset;
        private ContextToken context;
        /// <summary>
        /// One row per rule set, indexed by the coverage index of a glyph; each row is the
        /// replacement sequence for that glyph.
        /// </summary>
        private int[][] include;

        public ControlHelper() { }

        internal ushort SearchSymbol { get { return this.format; } set { this.format = value; } }
        internal ushort OrderOutline { get { return this.coverageOffset; } set { this.coverageOffset = value; } }
        internal ContextToken CheckAssistant { get { return this.context; } set { this.context = value; } }
        internal int[][] CleanAction { get { return this.include; } set { this.include = value; } }

        internal static ControlHelper CheckDialog(Stream buffer)
        {
            // Every offset in the header is relative to this position, so it must be taken before
            // the first read.
            long tableStartPosition = buffer.Position;
            ControlHelper table = new ControlHelper();
            table.format = OtfTable.DetachMethod(buffer, ref table.isValid);
            table.coverageOffset = OtfTable.DetachMethod(buffer, ref table.isValid);
            ushort ruleSetCount = OtfTable.DetachMethod(buffer, ref table.isValid);
            ushort[] ruleSetOffsets = new ushort[ruleSetCount];
            OtfTable.ReduceImage(buffer, ruleSetOffsets, ref table.isValid);

            // A zero offset leaves context null, and AttachConnection then returns its input
            // unchanged.
            if (table.coverageOffset > 0)
            {
                long coverageOffsetPosition = buffer.Seek(tableStartPosition + table.coverageOffset, SeekOrigin.Begin);
                table.context = ContextToken.CheckDialog(buffer);
            }

            table.include = new int[ruleSetCount][];

            for (int i = 0; i < ruleSetCount; i++)
            {
                long ruleSetPosition = buffer.Seek(tableStartPosition + ruleSetOffsets[i], SeekOrigin.Begin);

                // Each rule set starts with a count, followed by that many values read into the
                // row.
                ushort chainSubRuleCount = OtfTable.DetachMethod(buffer, ref table.isValid);

                table.include[i] = new int[chainSubRuleCount];
                OtfTable.ReduceImage(buffer, table.include[i], ref table.isValid);
            }

            return table;
        }

        internal override bool EnableTreeNode(int chars)
        {
            return this.context.EnableTreeNode(chars);
        }

        internal override ushort[] AttachConnection(params ushort[] chars)
        {
            if (this.context != null)
            {
                List<ushort> result = new List<ushort>();

                for (int i = 0; i < chars.Length; i++)
                {
                    // Example: with chars {10, 20}, LoadServer(10) returning 1, include[1] = {5,
                    // 6}, and 20 giving a negative index, the result is {5, 6, 20}. An index past
                    // the last row also copies the glyph unchanged.
                    int index = this.context.LoadServer(chars[i]);
                    if (index >= 0 && index < this.include.Length)
                    {
                        for (int j = 0; j < this.include[index].Length; j++)
                        {
                            result.Add((ushort)this.include[index][j]);
                        }
                    }
                    else
                    {
                        result.Add((ushort)chars[i]);
                    }
                }

                // Builds a new array, which may be longer than the input; the caller's array is
                // not written to.
                chars = result.ToArray();
            }

            return chars;
        }

        public override string ToString()
        {
            return "GSUB Chaining Context";
        }
    }
}
