/*
 * Turns a glyph's byte-coded outline from a DeviceAttribute into a GraphicPath. HideLine fetches
 * the bytes, EnableTemplate replays them as path calls, and the path is then finished with
 * SplitDisk and scaled by the reciprocal of the font's FormatPath.
 */
using System;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Xamarin.Android
{
    class RegistrySet
    {
        DeviceAttribute type1Font;

        internal RegistrySet(DeviceAttribute type1Font)
        {
            this.type1Font = type1Font;
        }

        internal GlyphDefinition HideLine(int glyphCode)
        {
            GlyphDefinition result = new GlyphDefinition();

            // Codes of 256 and above get an empty definition without touching the font.
            if (glyphCode >= 256)
                return result;

            byte[] data = type1Font.PublishMemory(glyphCode);

            // Missing or empty data leaves the definition without paths.
            if (data != null && data.Length != 0)
            {
                // The path starts from a LineTo item whose two-value point array holds zeros.
                GraphicPathItem pathItem = new GraphicPathItem();
                pathItem.ItemCommand = GraphicPathCommand.LineTo;
                pathItem.Points = new double[2];

                GraphicPath gliphGraphicPath = new GraphicPath(pathItem);
                this.EnableTemplate(data, gliphGraphicPath);

                gliphGraphicPath.SplitDisk();
                
                // Example: with FormatPath 1000, a coordinate of 500 becomes 0.5.
                var matrix = new MivaFen.Graphics.PdfMatrix(1d / type1Font.FormatPath, 0, 0, 1d / type1Font.FormatPath, 0, 0);
                gliphGraphicPath.ChangeComponent(matrix);
                result.HideLine.Add(gliphGraphicPath);
            }
            return result;
        }

        /// <summary>
        /// Reads commands in order. Bytes 109 and 108 take one coordinate pair, 99 takes three and
        /// 104 none; each coordinate is a big-endian signed 16-bit value. Any other byte, or a
        /// record cut short, ends parsing and keeps the path built so far.
        /// </summary>
        private void EnableTemplate(Byte[] commandBytes, GraphicPath gliphGraphicPath)
        {
            int index = 0;
            while (index < commandBytes.Length)
            {
                switch (commandBytes[index])
                {
                    case 109:
                        if (commandBytes.Length - index < 5)
                        {
                            return;
                        }
                        // Example: bytes 0xFF, 0x38 give 65336, which the short cast turns into
                        // -200.
                        double x1 = (short)(commandBytes[index + 1] * 256 + commandBytes[index + 2]);
                        double y1 = (short)(commandBytes[index + 3] * 256 + commandBytes[index + 4]);
                        gliphGraphicPath.UpdateSelection(x1, y1);
                        index += 5;
                        break;
                    case 108:
                        if (commandBytes.Length - index < 5)
                        {
                            return;
                        }
                        double x2 = (short)(commandBytes[index + 1] * 256 + commandBytes[index + 2]);
                        double y2 = (short)(commandBytes[index + 3] * 256 + commandBytes[index + 4]);
                        gliphGraphicPath.ToggleDomain(x2, y2);
                        index += 5;
                        break;
                    case 99:
                        if (commandBytes.Length - index < 13)
                        {
                            return;
                        }
                        double x3 = (short)(commandBytes[index + 1] * 256 + commandBytes[index + 2]);
                        double y3 = (short)(commandBytes[index + 3] * 256 + commandBytes[index + 4]);

                        double x4 = (short)(commandBytes[index + 5] * 256 + commandBytes[index + 6]);
                        double y4 = (short)(commandBytes[index + 7] * 256 + commandBytes[index + 8]);

                        double x5 = (short)(commandBytes[index + 9] * 256 + commandBytes[index + 10]);
                        double y5 = (short)(commandBytes[index + 11] * 256 + commandBytes[index + 12]);

                        // The three pairs are passed in order as one segment to DisposeServer.
                        gliphGraphicPath.DisposeServer(x3, y3, x4, y4, x5, y5);

                        index += 13;
                        break;
                    case 104:
                        gliphGraphicPath.UncheckEmulator();
                        index += 1;
                        break;
                    default:
                        return;
                }
            }
        }
    }
}
