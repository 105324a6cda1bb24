/*
 * Converts one glyph's byte-encoded drawing program into a path outline scaled down by the font
 * program's TestNode value, and returns it inside a GlyphDefinition. ReduceCondition fetches the
 * bytes through DeployActivator and wraps the DrawCommands interpretation between HideDomain and
 * SaveMenu. It then applies the scaling matrix to the path and adds the result of ResolveStream to
 * the glyph. DrawCommands reads the bytes as a sequence of opcode bytes, each followed by its
 * big-endian signed 16-bit coordinates.
 */
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Mono
{
    internal class CommandSet
    {
        /// <summary>
        /// Source of both the per-glyph command bytes and the TestNode divisor used for scaling.
        /// </summary>
        private AssistantSettings fontProgram;

        internal CommandSet(AssistantSettings fontProgram)
        {
            this.fontProgram = fontProgram;
        }

        /// <summary>
        /// The result is an empty GlyphDefinition when the index is 256 or higher, or when the
        /// command bytes are null or empty, and in those cases the path is never touched.
        /// </summary>
        internal GlyphDefinition ReduceCondition(int glyphIndex, ExtensibleGraphicPath path)
        {
            GlyphDefinition glyph = new GlyphDefinition();

            if (glyphIndex >= 256)
            {
                return glyph;
            }

            byte[] commands = this.fontProgram.DeployActivator(glyphIndex);

            if (commands != null && commands.Length != 0)
            {
                path.HideDomain();

                DrawCommands(commands, path);

                path.SaveMenu();

                // Both axes are divided by TestNode with no translation; for example, a TestNode
                // of 1000 maps a coordinate of 500 to 0.5.
                PdfMatrix matrix = new PdfMatrix(1.0 / this.fontProgram.TestNode, 0.0, 0.0, 1.0 / this.fontProgram.TestNode, 0.0, 0.0);

                path.TestServer(matrix);
                glyph.ReduceCondition.Add(path.ResolveStream());
            }

            return glyph;
        }

        /// <summary>
        /// Walks the bytes from the start, treating each byte as an opcode; each known opcode
        /// consumes its fixed operand bytes before the next opcode is read.
        /// </summary>
        private void DrawCommands(byte[] commands, ExtensibleGraphicPath path)
        {
            int index = 0;

            while (index < commands.Length)
            {
                switch (commands[index])
                {
                    case 109:
                        {
                            // Four operand bytes must follow the opcode; if the bytes end early,
                            // drawing stops silently and the segments already emitted remain in
                            // the path.
                            if (index + 4 >= commands.Length)
                            {
                                return;
                            }

                            // Each coordinate is two bytes, high byte first, reinterpreted as a
                            // signed short; for example, 0xFF, 0x9C gives 65436, which becomes
                            // -100.
                            double x = (short)(commands[index + 1] * 256 + commands[index + 2]);
                            double y = (short)(commands[index + 3] * 256 + commands[index + 4]);

                            path.EditOutline(x, y);

                            index += 5;
                            continue;
                        }
                    case 108:
                        {
                            if (index + 4 >= commands.Length)
                            {
                                return;
                            }

                            double x = (short)(commands[index + 1] * 256 + commands[index + 2]);
                            double y = (short)(commands[index + 3] * 256 + commands[index + 4]);

                            path.DetachPage(x, y);

                            index += 5;
                            continue;
                        }
                    case 99:
                        {
                            // This opcode needs twelve operand bytes, that is three points; a
                            // truncated curve ends the whole program.
                            if (index + 12 >= commands.Length)
                            {
                                return;
                            }

                            double x1 = (short)(commands[index + 1] * 256 + commands[index + 2]);
                            double y1 = (short)(commands[index + 3] * 256 + commands[index + 4]);
                            double x2 = (short)(commands[index + 5] * 256 + commands[index + 6]);
                            double y2 = (short)(commands[index + 7] * 256 + commands[index + 8]);
                            double x3 = (short)(commands[index + 9] * 256 + commands[index + 10]);
                            double y3 = (short)(commands[index + 11] * 256 + commands[index + 12]);

                            path.RegisterProject(x1, y1, x2, y2, x3, y3);

                            index += 13;
                            continue;
                        }
                    case 104:
                        {
                            // This opcode has no operands, so it advances by a single byte.
                            path.SplitOutline();
                            index++;
                            continue;
                        }
                    default:
                        {
                            // Unrecognised bytes are skipped one at a time, so stray bytes do not
                            // stop the drawing.
                            index++;
                            continue;
                        }
                }
            }
        }
    }
}
