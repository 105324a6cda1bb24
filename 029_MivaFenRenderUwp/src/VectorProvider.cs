/*
 * Turns the stored byte outline for a single-byte code into a path and wraps it in a glyph
 * definition. ShowSymbol fetches the bytes from the package, and BuildOutline replays them as
 * move, line, curve and close calls on the supplied path. The finished path is then scaled down by
 * the package's factor before it is added to the glyph.
 */
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Uwp
{
    // Provider for converting built-in glyph outlines to graphic paths
    internal class VectorProvider
    {
        // glyph outline source
        private PackageContext glyphSource;

        // creates new instance

        internal VectorProvider(PackageContext glyphSource)
        {
            this.glyphSource = glyphSource;
        }

        // converts glyph to glyph definition
        internal GlyphDefinition ShowSymbol(int code, ExtensibleGraphicPath path)
        {
            GlyphDefinition glyph = new GlyphDefinition();

            // Codes of 256 or more, and codes with a null or empty outline, yield an empty glyph
            // and leave the path untouched.
            if (code < 256)
            {
                byte[] outline = this.glyphSource.SplitCommand(code);

                if (outline != null && outline.Length > 0)
                {
                    // EnableStub and RemoveDockingPane bracket the replay, and the matrix is
                    // applied only after both calls.
                    path.EnableStub();

                    BuildOutline(outline, path);
                    path.RemoveDockingPane();

                    // Example: with CopyDatabase 1000 the scale is 0.001, so (500, -200) becomes
                    // (0.5, -0.2); with zero the scale is infinite.
                    double scale = 1d / this.glyphSource.CopyDatabase;
                    MivaFen.Graphics.PdfMatrix matrix = new MivaFen.Graphics.PdfMatrix(scale, 0, 0, scale, 0, 0);
                    path.ExtractDrive(matrix);

                    glyph.ShowSymbol.Add(path.PrintLine());
                }
            }

            return glyph;
        }

        private void BuildOutline(byte[] outline, ExtensibleGraphicPath path)
        {
            // Each command is one byte followed by its operands, and every operand bytes must be
            // present, or indexing past the array throws.
            int position = 0;

            while (position < outline.Length)
            {
                byte command = outline[position];

                // A byte matching none of these commands stops decoding.
                switch (command)
                {
                    // moveto
                    case 109:
                        // Each coordinate is the high byte times 256 plus the low byte, read as
                        // signed: 0xFF 0x38 gives 65336, which the cast turns into -200.
                        short moveX = (short)((outline[position + 1] * 256) + outline[position + 2]);
                        short moveY = (short)((outline[position + 3] * 256) + outline[position + 4]);
                        path.SelectFile(moveX, moveY);
                        position += 5;
                        break;

                    // lineto
                    case 108:
                        short lineX = (short)((outline[position + 1] * 256) + outline[position + 2]);
                        short lineY = (short)((outline[position + 3] * 256) + outline[position + 4]);
                        path.RegisterClient(lineX, lineY);
                        position += 5;
                        break;

                    // curveto
                    case 99:
                        // Two control points and the end point make six values in twelve bytes,
                        // hence the 13-byte step.
                        short x1 = (short)((outline[position + 1] * 256) + outline[position + 2]);
                        short y1 = (short)((outline[position + 3] * 256) + outline[position + 4]);
                        short x2 = (short)((outline[position + 5] * 256) + outline[position + 6]);
                        short y2 = (short)((outline[position + 7] * 256) + outline[position + 8]);
                        short x3 = (short)((outline[position + 9] * 256) + outline[position + 10]);
                        short y3 = (short)((outline[position + 11] * 256) + outline[position + 12]);

                        path.PrintPage(x1, y1, x2, y2, x3, y3);
                        position += 13;
                        break;

                    // closepath
                    case 104:
                        path.JoinDomain();
                        position += 1;
                        break;
                    default:
                        return;
                }
            }
        }
    }
}
