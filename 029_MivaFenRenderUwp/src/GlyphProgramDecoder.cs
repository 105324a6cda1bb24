namespace MivaFen.Render.Uwp
{
    using MivaFen.Rendering.Core;
    using MivaFen.Rendering.Core.Fonts;

    internal class GlyphProgramDecoder
    {
        private StandardFont font;

        internal GlyphProgramDecoder(StandardFont font)
        {
            this.font = font;
        }

        /// <summary>
        /// Codes of 256 or more, and codes with no data, return an empty definition and leave
        /// path untouched. Negative codes are not filtered here.
        /// </summary>
        internal GlyphDefinition BuildGlyph(int code, ExtensibleGraphicPath path)
        {
            var glyphDefinition = new GlyphDefinition();

            if (code >= 256)
            {
                return glyphDefinition;
            }

            var glyphDefinitionData = this.font.GetGlyphProgram(code);

            if (glyphDefinitionData == null || glyphDefinitionData.Length == 0)
            {
                return glyphDefinition;
            }

            // The order is fixed: Clear, replay commands, RemoveFirstOperator, scale, then
            // ToGraphicPath reads the result.
            path.Clear();

            this.ReplayProgram(glyphDefinitionData, path);

            path.RemoveFirstOperator();

            // With UnitsPerEm 1000, point (500, -250) becomes (0.5, -0.25). A value of 0 gives
            // infinity, with no exception.
            var fontScaleMatrix = new Graphics.PdfMatrix(1d / this.font.UnitsPerEm, 0, 0, 1d / this.font.UnitsPerEm, 0, 0);

            path.Transform(fontScaleMatrix);

            glyphDefinition.Paths.Add(path.ToGraphicPath());

            return glyphDefinition;
        }

        /// <summary>
        /// Each command is one opcode byte followed by big-endian 16-bit coordinates.
        /// </summary>
        private void ReplayProgram(byte[] program, ExtensibleGraphicPath path)
        {
            var index = 0;

            while (index < program.Length)
            {
                switch (program[index])
                {
                    case 109:
                        {
                            // Truncated data ends decoding silently, and the commands already
                            // added remain.
                            if (index + 5 > program.Length)
                            {
                                return;
                            }

                            // The short cast makes the value signed: bytes 0x01,0xF4 give 500, and
                            // bytes 0xFF,0x38 give 65336, which becomes -200.
                            var previousPointX = (short)(((program[index + 1]) * 256) + program[index + 2]);
                            var previousPointY = (short)(((program[index + 3]) * 256) + program[index + 4]);

                            path.MoveTo(previousPointX, previousPointY);

                            index = index + 5;
                            break;
                        }
                    case 108:
                        {
                            if (index + 5 > program.Length)
                            {
                                return;
                            }

                            var previousPointX = (short)((program[index + 1] * 256) + program[index + 2]);
                            var previousPointY = (short)((program[index + 3] * 256) + program[index + 4]);

                            path.LineTo(previousPointX, previousPointY);

                            index = index + 5;
                            break;
                        }
                    case 99:
                        {
                            if (index + 13 > program.Length)
                            {
                                return;
                            }

                            var x1 = (short)((program[index + 1] * 256) + program[index + 2]);
                            var y1 = (short)((program[index + 3] * 256) + program[index + 4]);
                            var x2 = (short)((program[index + 5] * 256) + program[index + 6]);
                            var y2 = (short)((program[index + 7] * 256) + program[index + 8]);
                            var x = (short)((program[index + 9] * 256) + program[index + 10]);
                            var y = (short)((program[index + 11] * 256) + program[index + 12]);

                            path.CurveTo(x1, y1, x2, y2, x, y);

                            index = index + 13;
                            break;
                        }
                    case 104:
                        {
                            path.ClosePath();

                            index++;
                            break;
                        }
                    // An unknown byte stops decoding, and the remaining bytes are ignored.
                    default:
                        {
                            return;
                        }
                }
            }
        }
    }
}
