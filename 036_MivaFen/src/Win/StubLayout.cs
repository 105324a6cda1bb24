/*
 * Reads a ligature-substitution subtable and replaces runs of glyphs with single ligature glyphs.
 * CheckDialog reads a header holding a coverage offset and a list of set offsets, all relative to
 * the position on entry. Each set holds its own list of offsets, relative to that set, pointing to
 * ProcessEditor entries. AttachConnection walks the input and uses the coverage index of each
 * glyph to pick a set. It then takes the first entry whose remaining components follow that glyph.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;
using System.Collections.Generic;

namespace MivaFen.Win
{
    /// <summary>
    /// Ligature substitution.
    /// </summary>
    internal class StubLayout : GroupDesigner
    {
        private ContextToken context;
        private ProcessEditor[][] sub;

        public StubLayout()
        {
        }

        internal ContextToken CheckAssistant { get { return this.context; } set { this.context = value; } }
        internal ProcessEditor[][] FindIcon { get { return this.sub; } set { this.sub = value; } }

        internal static StubLayout CheckDialog(Stream buffer)
        {
            long tableStartPosition = buffer.Position;
            StubLayout table = new StubLayout();
            ushort formatSelector = OtfTable.DetachMethod(buffer, ref table.isValid);
            // The second header value is used below as the coverage offset, and the third as the
            // count of sets.
            int extensionOffset = (int)OtfTable.DetachMethod(buffer, ref table.isValid);
            ushort lookupCount = OtfTable.DetachMethod(buffer, ref table.isValid);
            ushort[] lookupOffsets = new ushort[lookupCount];
            OtfTable.ReduceImage(buffer, lookupOffsets, ref table.isValid);
            // A zero offset leaves context null, and AttachConnection then returns its input
            // unchanged.
            if (extensionOffset > 0)
            {
                long extensionPosition = buffer.Seek(tableStartPosition + extensionOffset, SeekOrigin.Begin);
                table.context = ContextToken.CheckDialog(buffer);
            }
            table.sub = new ProcessEditor[lookupCount][];

            for (int i = 0; i < lookupCount; i++)
            {
                long lookupPosition = buffer.Seek(tableStartPosition + lookupOffsets[i], SeekOrigin.Begin);

                ushort subFormatCount = OtfTable.DetachMethod(buffer, ref table.isValid);

                ushort[] subFormatOffsets = new ushort[subFormatCount];
                OtfTable.ReduceImage(buffer, subFormatOffsets, ref table.isValid);

                table.sub[i] = new ProcessEditor[subFormatCount];

                for (int j = 0; j < subFormatCount; j++)
                {
                    // Entry offsets are relative to the start of their own set, so both offsets
                    // are added to the table start.
                    long subFormatPosition = buffer.Seek(tableStartPosition + lookupOffsets[i] + subFormatOffsets[j], SeekOrigin.Begin);
                    table.sub[i][j] = ProcessEditor.CheckDialog(buffer);
                }
            }

            return table;
        }

        internal override bool EnableTreeNode(int chars)
        {
            return this.context.EnableTreeNode(chars);
        }

        internal override ushort[] AttachConnection(params ushort[] chars)
        {
            List<ushort> result = new List<ushort>();

            if (this.context != null)
            {
                for (int i = 0; i < chars.Length; i++)
                {
                    int index = this.context.LoadServer(chars[i]);
                    // Within a set, the first matching entry wins, so the order of entries decides
                    // between overlapping ligatures.
                    if (index >= 0 && index < this.sub.Length)
                    {
                        ProcessEditor[] list = this.sub[index];
                        bool found = false;
                        for (int j = 0; j < list.Length; j++)
                        {
                            // Example: with input {10, 10, 20} and a set for 10 whose entries have
                            // components {10, 20} and then {10}, the first entry matches indexes 1
                            // and 2. The output is then just its ligature glyph, and i advances by
                            // 2.
                            int k = 0;
                            int l = i + 1;
                            while (l < chars.Length && k < list[j].PublishFile.Length)
                            {
                                if (chars[l] != list[j].PublishFile[k])
                                {
                                    break;
                                }
                                l++;
                                k++;
                            }
                            // k reaches the full length only when every component has matched. An
                            // entry with no components matches at once and replaces only the
                            // current glyph.
                            if (k == list[j].PublishFile.Length)
                            {
                                found = true;
                                result.Add((ushort)list[j].DisconnectDomain);
                                // Skips the consumed components; the loop's own increment then
                                // moves past the first glyph.
                                i += k;
                                break;
                            }
                        }
                        if (!found)
                        {
                            result.Add((ushort)chars[i]);
                        }
                    }
                    else
                    {
                        result.Add((ushort)chars[i]);
                    }
                }
                // Builds a new array, which may be shorter than the input.
                chars = result.ToArray();
            }

            return chars;
        }

        public override string ToString()
        {
            return "GSUB";
        }
    }
}
