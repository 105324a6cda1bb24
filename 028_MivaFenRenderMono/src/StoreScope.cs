/*
 * Turns one glyph's byte-encoded outline from the font data into a path. UpdateDrive fetches the
 * bytes for a glyph index and passes them to BuildPath, which replays them as move, line, curve
 * and close calls on the supplied path between UnregisterAddin and InsertTemplate. It then scales
 * the path by the reciprocal of EditTemplate and returns it inside a GlyphDefinition.
 */
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Mono
{
    internal class StoreScope
    {
        private MemoryAttribute fontData;

        internal StoreScope(MemoryAttribute fontData)
        {
            this.fontData = fontData;
        }

        internal GlyphDefinition UpdateDrive(int glyphIndex, MivaFen.Rendering.Core.ExtensibleGraphicPath renderCommandList)
        {
            GlyphDefinition coveredGlyphs = new GlyphDefinition();

            // Indices of 256 and above return an empty GlyphDefinition without touching the font
            // data or the path.
            if (glyphIndex >= 256)
            {
                return coveredGlyphs;
            }

            byte[] commands = this.fontData.GeneratePane(glyphIndex);

            // A glyph with no outline bytes also returns empty, and the path is left unchanged.
            if (commands == null || commands.Length == 0)
            {
                return coveredGlyphs;
            }

            renderCommandList.UnregisterAddin();

            this.BuildPath(commands, renderCommandList);

            renderCommandList.InsertTemplate();

            // Divides both axes by EditTemplate with no translation; with EditTemplate 1000, a
            // point at (500, -200) ends at (0.5, -0.2).
            MivaFen.Graphics.PdfMatrix matrix = new MivaFen.Graphics.PdfMatrix(1.0 / fontData.EditTemplate, 0, 0, 1.0 / fontData.EditTemplate, 0, 0);

            renderCommandList.ProcessGroup(matrix);

            // The returned GlyphDefinition holds one entry, taken from the path after scaling.
            coveredGlyphs.UpdateDrive.Add(renderCommandList.QuoteMenuItem());

            return coveredGlyphs;
        }

        /// <summary>
        /// Each command is one opcode byte followed by its operands as big-endian two-byte values,
        /// and the index advances by the command's full length.
        /// </summary>
        private void BuildPath(byte[] commands, MivaFen.Rendering.Core.ExtensibleGraphicPath commandRenderer)
        {
            int index = 0;

            while (index < commands.Length)
            {
                switch (commands[index])
                {
                    case 109: //moveTo
                        {
                            // Casting to short makes each pair signed: bytes 0xFF and 0x38 give
                            // 65336, which is read as -200.
                            double x = (short)(commands[index + 1] * 256 + commands[index + 2]);
                            double y = (short)(commands[index + 3] * 256 + commands[index + 4]);
                            commandRenderer.AttachActivator(x, y);
                            index += 5;
                        }
                        break;

                    case 108: //lineTo
                        {
                            double x = (short)(commands[index + 1] * 256 + commands[index + 2]);
                            double y = (short)(commands[index + 3] * 256 + commands[index + 4]);
                            commandRenderer.ExtractDeployment(x, y);
                            index += 5;
                        }
                        break;

                    case 99: //curveTo
                        {
                            double x1 = (short)(commands[index + 1] * 256 + commands[index + 2]);
                            double y1 = (short)(commands[index + 3] * 256 + commands[index + 4]);

                            double x2 = (short)(commands[index + 5] * 256 + commands[index + 6]);
                            double y2 = (short)(commands[index + 7] * 256 + commands[index + 8]);

                            double x = (short)(commands[index + 9] * 256 + commands[index + 10]);
                            double y = (short)(commands[index + 11] * 256 + commands[index + 12]);

                            commandRenderer.JoinForm(x1, y1, x2, y2, x, y);
                            index += 13;
                        }
                        break;

                    case 104: //closepath
                        commandRenderer.QuoteAspect();
                        index += 1;
                        break;

                    // An unrecognised opcode stops parsing, and any path built so far stays in
                    // place for the caller.
                    default:
                        return;
                }
            }
        }
    }
}
