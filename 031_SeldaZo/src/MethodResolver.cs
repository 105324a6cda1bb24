/*
 * Builds glyph outlines for character codes below 256 from a compact byte-coded path that a
 * ServerInvoker supplies. CopyFunction fetches the bytes and brackets ParseOutline with
 * ShowConnection and ShowOptions. It then scales the result by one over the source's DeleteDialog
 * and stores the path on the glyph. ParseOutline interprets moveto, line, curve and close opcodes
 * with big-endian signed 16-bit operands.
 */
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace SeldaZo
{
    internal class MethodResolver
    {
        private ServerInvoker outlineSource;

        internal MethodResolver(ServerInvoker outlineSource)
        {
            this.outlineSource = outlineSource;
        }

        /// <summary>
        /// Returns an empty GlyphDefinition for codes 256 and above, or when no bytes come back.
        /// </summary>
        internal GlyphDefinition CopyFunction(int code, ExtensibleGraphicPath path)
        {
            var glyph = new GlyphDefinition();

            if (code >= 256) return glyph;

            var bytes = this.outlineSource.ReplaceSolution(code);

            if (bytes != null && bytes.Length > 0)
            {
                path.ShowConnection();

                this.ParseOutline(bytes, path);

                path.ShowOptions();

                // glyph units to text units
                var scaling = 1d / this.outlineSource.DeleteDialog;

                // Example: a DeleteDialog of 1000 gives a scaling of 0.001, so a coordinate of 500
                // becomes 0.5.
                var matrix = new PdfMatrix(scaling, 0d, 0d, scaling, 0d, 0d);
                path.LoadEditor(matrix);

                glyph.CopyFunction.Add(path.RemoveRegistry());
            }

            return glyph;
        }

        /// <summary>
        /// Operands are big-endian 16-bit values read as signed: bytes 0xFF 0x38 give 65336, which
        /// the short cast turns into -200. Each opcode must be followed by all of its operand
        /// bytes, and an unknown opcode ends parsing.
        /// </summary>
        private void ParseOutline(byte[] data, ExtensibleGraphicPath path)
        {
            var position = 0;
            while (position < data.Length)
            {
                switch (data[position])
                {
                    case 109: // moveto

                        double m_x = (short)(data[position + 1] * 256 + data[position + 2]);
                        double m_y = (short)(data[position + 3] * 256 + data[position + 4]);

                        path.SaveSolution(m_x, m_y);
                        position += 5;
                        break;

                    case 108: // line

                        double l_ex = (short)(data[position + 1] * 256 + data[position + 2]);
                        double l_ey = (short)(data[position + 3] * 256 + data[position + 4]);

                        path.AllocateBitmap(l_ex, l_ey);
                        position += 5;
                        break;
                    case 99: // curve

                        double c_c1x = (short)(data[position + 1] * 256 + data[position + 2]);
                        double c_c1y = (short)(data[position + 3] * 256 + data[position + 4]);
                        double c_c2x = (short)(data[position + 5] * 256 + data[position + 6]);
                        double c_c2y = (short)(data[position + 7] * 256 + data[position + 8]);
                        double c_ex = (short)(data[position + 9] * 256 + data[position + 10]);
                        double c_ey = (short)(data[position + 11] * 256 + data[position + 12]);

                        // Operands are two control points and then the end point, in that order.
                        path.ResolveTemplate(c_c1x, c_c1y, c_c2x, c_c2y, c_ex, c_ey);
                        position += 13;
                        break;

                    case 104: // close

                        path.FindStub();
                        position++;
                        break;

                    default:
                        return;
                }
            }
        }
    }
}
