/*
 * Builds a glyph for a character code: its byte-encoded outline from the IconTree is replayed as
 * move, line, curve and close calls on the supplied path, scaled down by EnableMenuItem, and the
 * finished path is added to the glyph.
 */
namespace MivaFen.Render.Xamarin.Mac {
    using MivaFen.Graphics;
    using MivaFen.Rendering.Core;
    using MivaFen.Rendering.Core.Fonts;

    internal class TeltanexStack {
        private IconTree lineMap;

        internal TeltanexStack(IconTree lineMap) {
            this.lineMap = lineMap;
        }

        internal GlyphDefinition CloneDialog(int lineMap, ExtensibleGraphicPath nextSession) {
            GlyphDefinition glyph = new GlyphDefinition();

            // Codes of 256 or more get an empty glyph before the table is read; negative codes are
            // not filtered here.
            if (lineMap >= 256) {
                return glyph;
            }

            byte[] pathData = this.lineMap.ViewEmulator(lineMap);

            // Null or empty outline data also returns an empty glyph and leaves the path
            // untouched.
            if (pathData != null && pathData.Length != 0) {
                nextSession.JoinTextFile();

                SplitCommand(pathData, nextSession);
                nextSession.InsertProject();

                // Divides both axes by EnableMenuItem: with 1000, a point stored as (500, -250)
                // ends at (0.5, -0.25).
                PdfMatrix scale = new PdfMatrix(1d / this.lineMap.EnableMenuItem, 0d, 0d, 1d / this.lineMap.EnableMenuItem, 0d, 0d);
                nextSession.DisconnectDevice(scale);

                glyph.CloneDialog.Add(nextSession.ChangeForm());
            }

            return glyph;
        }

        /// <summary>
        /// Each record is one opcode byte followed by 16-bit big-endian signed coordinates; the
        /// loop stops once position reaches the array end.
        /// </summary>
        private void SplitCommand(byte[] lineMap, ExtensibleGraphicPath nextSession) {
            int position = 0;
            while (position < lineMap.Length) {
                switch (lineMap[position]) {
                    case 109:
                        // move to
                        double x0 = (short)(lineMap[position + 1] * 256 + lineMap[position + 2]);
                        double y0 = (short)(lineMap[position + 3] * 256 + lineMap[position + 4]);
                        nextSession.OrderFile(x0, y0);
                        position += 5;

                        break;
                    case 108:
                        // line to
                        double x1 = (short)(lineMap[position + 1] * 256 + lineMap[position + 2]);
                        double y1 = (short)(lineMap[position + 3] * 256 + lineMap[position + 4]);
                        nextSession.DisableDisk(x1, y1);
                        position += 5;

                        break;
                    case 99:
                        // curve to.
                        double cp1x = (short)(lineMap[position + 1] * 256 + lineMap[position + 2]);
                        double cp1y = (short)(lineMap[position + 3] * 256 + lineMap[position + 4]);
                        double cp2x = (short)(lineMap[position + 5] * 256 + lineMap[position + 6]);
                        double cp2y = (short)(lineMap[position + 7] * 256 + lineMap[position + 8]);
                        double x2 = (short)(lineMap[position + 9] * 256 + lineMap[position + 10]);
                        double y2 = (short)(lineMap[position + 11] * 256 + lineMap[position + 12]);
                        nextSession.FormatToolbar(cp1x, cp1y, cp2x, cp2y, x2, y2);
                        position += 13;

                        break;
                    case 104:
                        // close.
                        nextSession.NavigateBitmap();
                        position += 1;

                        break;
                    // Any other byte advances position by one, so decoding tries again at the next
                    // byte.
                    default:
                        // unknown opcode, skip it.
                        position += 1;

                        break;
                }
            }
        }
    }
}
