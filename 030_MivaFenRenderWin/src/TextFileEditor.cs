/*
 * Turns byte-coded glyph outlines from a MenuItemToken into path geometry. SplitSolution fetches
 * the bytes for one code and decodes them onto the caller's path between NavigateToolbox and
 * RemoveComponent. It then scales the result down by the source's DetachQueue and stores the
 * finished figure in a new GlyphDefinition. SaveOptions does the decoding, turning each opcode
 * into one path call.
 */
using MivaFen.Graphics;
using System.Runtime.CompilerServices;
using MivaFen.Graphics.Text;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Rendering.Core;
using MivaFen.Graphics.Blendings;
using MivaFen;

namespace MivaFen.Render.Win
{
    internal class TextFileEditor
    {
        private MenuItemToken glyphSource;
        internal TextFileEditor(MenuItemToken glyphSource)
        {
            this.glyphSource = glyphSource;
        }

        internal MivaFen.Rendering.Core.Fonts.GlyphDefinition SplitSolution(int glyphCode, MivaFen.Rendering.Core.ExtensibleGraphicPath path)
        {
            MivaFen.Rendering.Core.Fonts.GlyphDefinition glyph = new MivaFen.Rendering.Core.Fonts.GlyphDefinition();
            // Codes of 256 and above get an empty definition without touching the source; a
            // missing or empty outline also yields an empty one.
            if (glyphCode >= 256)
            {
                return glyph;
            }

            byte[] outline = this.glyphSource.CloseStore(glyphCode);
            if (outline != null && outline.Length != 0)
            {
                path.NavigateToolbox();
                SaveOptions(outline, path);
                path.RemoveComponent();

                // Divides both axes by DetachQueue, so with a DetachQueue of 1000 an outline
                // coordinate of 500 becomes 0.5.
                MivaFen.Graphics.PdfMatrix scale = new MivaFen.Graphics.PdfMatrix(1d / this.glyphSource.DetachQueue, 0, 0, 1d / this.glyphSource.DetachQueue, 0, 0);

                path.EnableNetwork(scale);
                glyph.SplitSolution.Add(path.OrderDirectory());
            }

            return glyph;
        }

        private void SaveOptions(byte[] outline, MivaFen.Rendering.Core.ExtensibleGraphicPath path)
        {
            // Each record is one opcode byte followed by its operands. Position moves past the
            // whole record: 5 bytes for 109 and 108, 13 for 99, and 1 for 104.
            int position = 0;
            while (position < outline.Length)
            {
                switch (outline[position])
                {
                    case 109:
                        // Coordinates are two-byte big-endian values, and the short cast makes
                        // them signed, so bytes 0xFF, 0x38 give 65336 and then -200.
                        double moveX = (short)(outline[position + 1] * 0x100 + outline[position + 2]);
                        double moveY = (short)(outline[position + 3] * 0x100 + outline[position + 4]);
                        path.SavePage(moveX, moveY);
                        position += 5;
                        break;
                    case 108:
                        double lineX = (short)(outline[position + 1] * 0x100 + outline[position + 2]);
                        double lineY = (short)(outline[position + 3] * 0x100 + outline[position + 4]);
                        path.DetachCondition(lineX, lineY);
                        position += 5;
                        break;
                    case 99:
                        double x1 = (short)(outline[position + 1] * 0x100 + outline[position + 2]);
                        double y1 = (short)(outline[position + 3] * 0x100 + outline[position + 4]);
                        double x2 = (short)(outline[position + 5] * 0x100 + outline[position + 6]);
                        double y2 = (short)(outline[position + 7] * 0x100 + outline[position + 8]);
                        double x3 = (short)(outline[position + 9] * 0x100 + outline[position + 10]);
                        double y3 = (short)(outline[position + 11] * 0x100 + outline[position + 12]);
                        path.ShowTextFile(x1, y1, x2, y2, x3, y3);
                        position += 13;
                        break;
                    case 104:
                        path.HideTreeNode();
                        position += 1;
                        break;
                }
            }
        }
    }
}
