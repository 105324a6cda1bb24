/*
 * Turns a character code into a glyph outline. Codes below 0x100 get a command byte array from the
 * glyph provider. `AppendPathCommands` decodes those bytes into a `GraphicPath`. The path is then
 * finalized and multiplied by a uniform 1/`FreeTreeNode` matrix before it is added to the glyph.
 */
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Win
{
    internal class TreeNodeDesigner
    {
        private StubProvider _glyphSource;

        internal TreeNodeDesigner(StubProvider glyphSource)
        {
            _glyphSource = glyphSource;
        }

        /// <summary>
        /// Codes 0x100 and above return an empty glyph without asking the provider. A null or empty
        /// command array also yields an empty glyph.
        /// </summary>
        internal GlyphDefinition RebuildWindow(int charCode)
        {
            GlyphDefinition glyph = new GlyphDefinition();
            if (charCode >= 0x100)
            {
                return glyph;
            }
            byte[] commands = _glyphSource.AddTemplate(charCode);
            if (commands != null && commands.Length > 0)
            {
                // Every path is seeded with an item whose command is 1, carrying a two-element
                // point array that defaults to zeros.
                GraphicPathItem startItem = new GraphicPathItem();
                startItem.ItemCommand = 1;
                startItem.Points = new double[2];

                GraphicPath path = new GraphicPath(startItem);

                AppendPathCommands(commands, path);

                path.BuildWindow();

                // Both axes use the same factor, 1/`FreeTreeNode`. If `FreeTreeNode` is 1000, the
                // diagonal entries are 0.001.
                PdfMatrix scaleMatrix = new PdfMatrix(1d / _glyphSource.FreeTreeNode, 0, 0, 1d / _glyphSource.FreeTreeNode, 0, 0);
                path.IncreasePath(scaleMatrix);

                glyph.RebuildWindow.Add(path);
            }
            return glyph;
        }

        /// <summary>
        /// Decodes ASCII-letter opcodes followed by big-endian signed 16-bit operands. An unknown
        /// opcode, or a record cut short by the end of the array, ends decoding quietly and keeps
        /// what was already appended.
        /// </summary>
        private void AppendPathCommands(byte[] commands, GraphicPath path)
        {
            int position = 0;
            while (position < commands.Length)
            {
                switch (commands[position])
                {
                    // An 'm' record takes 5 bytes: the opcode plus two coordinates.
                    case 109:
                        if (commands.Length - position < 5)
                        {
                            return;
                        }
                        // The cast to short restores the sign. For example, bytes 0xFF 0x38 give
                        // 65336, which becomes -200.
                        double moveX = (short)((commands[position + 1] << 8) + commands[position + 2]);
                        double moveY = (short)((commands[position + 3] << 8) + commands[position + 4]);
                        path.SavePath(moveX, moveY);
                        position += 5;
                        break;
                    case 108:
                        if (commands.Length - position < 5)
                        {
                            return;
                        }
                        double lineX = (short)((commands[position + 1] << 8) + commands[position + 2]);
                        double lineY = (short)((commands[position + 3] << 8) + commands[position + 4]);
                        path.FormatReference(lineX, lineY);
                        position += 5;
                        break;
                    // A 'c' record takes 13 bytes: the opcode plus three points, passed in order
                    // to `EnablePlugin`.
                    case 99:
                        if (commands.Length - position < 13)
                        {
                            return;
                        }
                        double x1 = (short)((commands[position + 1] << 8) + commands[position + 2]);
                        double y1 = (short)((commands[position + 3] << 8) + commands[position + 4]);
                        double x2 = (short)((commands[position + 5] << 8) + commands[position + 6]);
                        double y2 = (short)((commands[position + 7] << 8) + commands[position + 8]);
                        double x3 = (short)((commands[position + 9] << 8) + commands[position + 10]);
                        double y3 = (short)((commands[position + 11] << 8) + commands[position + 12]);
                        path.EnablePlugin(x1, y1, x2, y2, x3, y3);
                        position += 13;
                        break;
                    // An 'h' record is one byte with no operands.
                    case 104:
                        path.PrintReference();
                        position += 1;
                        break;
                    default:
                        return;
                }
            }

        }
    }
}
