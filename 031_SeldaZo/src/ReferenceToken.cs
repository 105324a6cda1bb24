/*
 * Builds a glyph outline for a character code from a compact byte program returned by
 * settings.PrintGroup, draws it into a shared ExtensibleGraphicPath, scales it by 1/ClearImage and
 * stores the path's DisconnectProcess result in a new GlyphDefinition. Codes of 256 and above, and
 * null or empty programs, yield an empty definition.
 */
using System.Runtime;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace SeldaZo
{
    class ReferenceToken
    {
        private ViewSettings settings;

        internal ReferenceToken(ViewSettings settings)
        {
            this.settings = settings;
        }

        internal GlyphDefinition RebuildConfig(int charCode, ExtensibleGraphicPath glyphPath)
        {
            GlyphDefinition result = new GlyphDefinition();

            // Only single-byte codes are looked up, e.g. 255 is fetched but 256 returns at once.
            if (charCode >= 256)
            {
                return result;
            }

            byte[] glyphData = this.settings.PrintGroup(charCode);

            if (glyphData == null || glyphData.Length == 0)
            {
                return result;
        }

            //  Unload current glyph to be able to reload new glyph outline.
            glyphPath.UnregisterProcess();

            //  For Windows we need to place glyph outline in ExtensibleGraphicPath object.
            ParseGlyphProgram(glyphData, glyphPath);

            glyphPath.DeleteFile();

            //  Scale glyph.
            PdfMatrix matrix = new PdfMatrix(1d / this.settings.ClearImage, 0, 0, 1d / this.settings.ClearImage, 0, 0);

            // E.g. with ClearImage 1000 the factor is 0.001, so a program coordinate of 500
            // becomes 0.5.
            glyphPath.LoadView(matrix);

            //  Rebuild internal geometry representation.
            result.RebuildConfig.Add(glyphPath.DisconnectProcess());

            return result;
        }

        /// <summary>
        /// Reads opcodes in sequence: move and line take two coordinates, curve takes six and close
        /// takes none. Each coordinate is a big-endian signed 16-bit value, e.g. bytes 0x01 0x02
        /// give 258 and 0xFF 0xFF give -1. An unknown opcode, or operands running past the end,
        /// stops parsing and keeps what was drawn so far.
        /// </summary>
        private void ParseGlyphProgram(byte[] glyphData, ExtensibleGraphicPath glyphPath)
        {
            int i = 0;
            while (i < glyphData.Length)
            {
                switch (glyphData[i])
                {
                    case 109:       //  moveto
                        // The operands occupy i+1 to i+4, so index i+4 must lie inside the array.
                        if (i + 4 >= glyphData.Length)
                        {
                            return;
                        }

                        double xa = (short)(glyphData[i + 1] * 256 + glyphData[i + 2]);
                        double ya = (short)(glyphData[i + 3] * 256 + glyphData[i + 4]);

                        glyphPath.OpenStore(xa, ya);
                        i += 5;
                        break;

                    case 108:       //  lineto.
                        if (i + 4 >= glyphData.Length)
                        {
                            return;
                        }

                        double xl = (short)(glyphData[i + 1] * 256 + glyphData[i + 2]);
                        double yl = (short)(glyphData[i + 3] * 256 + glyphData[i + 4]);

                        glyphPath.IncreaseDomain(xl, yl);
                        i += 5;
                        break;

                    case 99:        //  curveto.
                        if (i + 12 >= glyphData.Length)
                        {
                            return;
                        }

                        double x1c = (short)(glyphData[i + 1] * 256 + glyphData[i + 2]);
                        double y1c = (short)(glyphData[i + 3] * 256 + glyphData[i + 4]);
                        double x2c = (short)(glyphData[i + 5] * 256 + glyphData[i + 6]);
                        double y2c = (short)(glyphData[i + 7] * 256 + glyphData[i + 8]);
                        double xc = (short)(glyphData[i + 9] * 256 + glyphData[i + 10]);
                        double yc = (short)(glyphData[i + 11] * 256 + glyphData[i + 12]);

                        glyphPath.TestDialog(x1c, y1c, x2c, y2c, xc, yc);
                        i += 13;
                        break;

                    case 104:       //  closepath.
                        glyphPath.PrintResource();
                        i++;
                        break;

                    default:
                        return;
                }
            }
        }
    }
}
