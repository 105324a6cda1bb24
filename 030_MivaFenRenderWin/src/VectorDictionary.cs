/*
 * Turns a per-code byte program from ActionService.PrintBuilder into a glyph outline.
 * ConnectActivity resets the supplied path, and ReadPath replays each byte record as a call on
 * that path. The result is scaled by the reciprocal of the font's SearchLine before being stored
 * in a new GlyphDefinition.
 */
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Win
{
    /// <summary>
    ///     Builds glyph outlines from the encoded path data of a font
    /// </summary>
    internal class VectorDictionary
    {
        /// <summary>
        /// Supplies both the per-code byte data and the SearchLine divisor used for scaling.
        /// </summary>
        private ActionService font;

        /// <summary>
        ///     Creates a new instance for the given font
        /// </summary>
        internal VectorDictionary(ActionService font)
        {
            this.font = font;
        }

        internal GlyphDefinition ConnectActivity(int code, ExtensibleGraphicPath path)
        {
            GlyphDefinition glyph = new GlyphDefinition();
            // Codes of 256 and above return an empty glyph without touching the path; lower codes,
            // including negatives, go to PrintBuilder.
            if (code >= 256)
            {
                return glyph;
            }

            byte[] data = this.font.PrintBuilder(code);
            // Null or empty data also yields an empty glyph and leaves the path as the caller
            // passed it.
            if (data != null && data.Length != 0)
            {
                path.DisconnectFile();
                ReadPath(data, path);
                path.OrderEditor();
                // Both axes are divided by SearchLine, with no translation. For example, with
                // SearchLine 1000 a stored coordinate of 500 becomes 0.5.
                PdfMatrix matrix = new PdfMatrix(1.0 / this.font.SearchLine, 0.0, 0.0, 1.0 / this.font.SearchLine, 0.0, 0.0);
                path.SelectDisk(matrix);
                // SortControl is called after scaling, so the stored outline carries the
                // transformed coordinates.
                glyph.ConnectActivity.Add(path.SortControl());
            }

            return glyph;
        }

        /// <summary>
        /// Each record starts with one opcode byte followed by big-endian signed 16-bit
        /// coordinates. Records are 5, 5, 13 or 1 bytes long, depending on the opcode.
        /// </summary>
        private void ReadPath(byte[] data, ExtensibleGraphicPath path)
        {
            int position = 0;
            while (position < data.Length)
            {
                switch (data[position])
                {
                    case 109:
                    {
                        // A record cut short by the end of the array stops parsing silently, and
                        // every call already made on the path stays in place.
                        if (data.Length - position < 5)
                        {
                            return;
                        }

                        // High byte times 256 plus low byte, cast to short for the sign: bytes
                        // 0xFF 0x38 give 65336, which becomes -200.
                        double x = (short)(data[position + 1] * 256 + data[position + 2]);
                        double y = (short)(data[position + 3] * 256 + data[position + 4]);
                        path.ChangePlugin(x, y);
                        position += 5;
                        break;
                    }

                    case 108:
                    {
                        if (data.Length - position < 5)
                        {
                            return;
                        }

                        double x = (short)(data[position + 1] * 256 + data[position + 2]);
                        double y = (short)(data[position + 3] * 256 + data[position + 4]);
                        path.UpdateTemplate(x, y);
                        position += 5;
                        break;
                    }

                    case 99:
                    {
                        // The three coordinate pairs need twelve bytes after the opcode, hence the
                        // 13-byte check.
                        if (data.Length - position < 13)
                        {
                            return;
                        }

                        double x1 = (short)(data[position + 1] * 256 + data[position + 2]);
                        double y1 = (short)(data[position + 3] * 256 + data[position + 4]);
                        double x2 = (short)(data[position + 5] * 256 + data[position + 6]);
                        double y2 = (short)(data[position + 7] * 256 + data[position + 8]);
                        double x3 = (short)(data[position + 9] * 256 + data[position + 10]);
                        double y3 = (short)(data[position + 11] * 256 + data[position + 12]);
                        path.RemoveAssistant(x1, y1, x2, y2, x3, y3);
                        position += 13;
                        break;
                    }

                    case 104:
                    {
                        path.GenerateToolbar();
                        position++;
                        break;
                    }

                    // Any unrecognized opcode ends parsing at that point instead of skipping
                    // ahead, since its record length is unknown.
                    default:
                    {
                        return;
                    }
                }
            }
        }
    }
}
