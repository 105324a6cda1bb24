/*
 * Builds glyph outlines for character codes below 256 from byte-coded drawing commands held in a
 * ProjectDictionary. HideMenu fetches the bytes for a code, decodes them into path calls through
 * BuildOutline, passes the path a matrix scaling by the reciprocal of the dictionary's
 * UnregisterAssistant, and adds the finished path to a new GlyphDefinition.
 */
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;


namespace MivaFen.Render.Xamarin.Mac
{
    internal class PackageService
    {
        private ProjectDictionary dictionary;

        internal PackageService(ProjectDictionary dictionary)
        {
            this.dictionary = dictionary;
        }

        internal GlyphDefinition HideMenu(int code, ExtensibleGraphicPath path)
        {
            GlyphDefinition glyph = new GlyphDefinition();
            // Codes of 256 and above, and codes with null or empty data, return an empty
            // GlyphDefinition.
            if (code >= 256) { return glyph; }

            byte[] data = this.dictionary.ToggleCommand(code);

            if (data != null && data.Length > 0)
            {
                path.RebuildDatabase();

                BuildOutline(data, path);

                path.ExtractAssistant();

                // Both axes scale by 1 / UnregisterAssistant: with 1000, a stored coordinate of
                // 500 becomes 0.5.
                PdfMatrix matrix = new PdfMatrix(1d / this.dictionary.UnregisterAssistant, 0, 0, 1d / this.dictionary.UnregisterAssistant, 0, 0);
                path.UnregisterOptions(matrix);

                glyph.HideMenu.Add(path.RemoveCondition());
            }

            return glyph;
        }

        /// <summary>
        /// Reads the bytes as one-byte opcodes, each followed by its big-endian signed 16-bit
        /// operands. An unknown opcode, or one whose operands would run past the end, stops
        /// decoding without error and keeps what was already written.
        /// </summary>
        private void BuildOutline(byte[] data, ExtensibleGraphicPath path)
        {
            int i = 0;

            while (i < data.Length)
            {
                switch (data[i])
                {
                    case 109:
                        {
                            if (i + 4 >= data.Length) { return; }
                            // High byte times 256 plus low byte, cast to short for the sign: 0xFF
                            // and 0x38 give 65336, which becomes -200.
                            double x = (short)(data[i + 1] * 256 + (data[i + 2]));
                            double y = (short)(data[i + 3] * 256 + (data[i + 4]));
                            path.RebuildIcon(x, y);
                            i += 5;
                            break;
                        }
                    case 108:
                        {
                            if (i + 4 >= data.Length) { return; }
                            double x = (short)(data[i + 1] * 256 + (data[i + 2]));
                            double y = (short)(data[i + 3] * 256 + (data[i + 4]));
                            path.UpdateStore(x, y);
                            i += 5;
                            break;
                        }
                    case 99:
                        {
                            // Six operands take 12 bytes, so this command spans 13 bytes in all.
                            if (i + 12 >= data.Length) { return; }
                            double cx0 = (short)(data[i + 1] * 256 + (data[i + 2]));
                            double cy0 = (short)(data[i + 3] * 256 + (data[i + 4]));
                            double cx1 = (short)(data[i + 5] * 256 + (data[i + 6]));
                            double cy1 = (short)(data[i + 7] * 256 + (data[i + 8]));
                            double cx2 = (short)(data[i + 9] * 256 + (data[i + 10]));
                            double cy2 = (short)(data[i + 11] * 256 + (data[i + 12]));
                            path.IncreaseBitmap(cx0, cy0, cx1, cy1, cx2, cy2);
                            i += 13;
                            break;
                        }
                    case 104:
                        // Takes no operands, so only the opcode byte is consumed.
                        path.BatchBuildOutline();
                        i += 1;
                        break;
                    default:
                        return;
                }
            }
        }


    }
}
