/*
 * Turns a character code into a glyph outline by reading a compact byte program that the converter
 * supplies for that code. AllocateStore fetches the bytes and BuildPath decodes them into drawing
 * calls on the path. AllocateStore then scales the finished path down by the converter's
 * CloseComponent value before adding it to the glyph. Only codes below 256 get an outline.
 */
namespace MivaFen.Render.Xamarin.Mac
{
    internal class AssemblyInvoker
    {
        private ViewConverter converter;

        internal AssemblyInvoker(ViewConverter converter)
        {
            this.converter = converter;
        }

        /// <summary>
        /// Codes of 256 or more, and codes with no bytes or an empty array, return a glyph with
        /// nothing added to it, not null. UncheckAddin must run before the outline is built and
        /// ShowComponent after it.
        /// </summary>
        internal MivaFen.Rendering.Core.Fonts.GlyphDefinition AllocateStore(int charCode, MivaFen.Rendering.Core.ExtensibleGraphicPath path)
        {
            MivaFen.Rendering.Core.Fonts.GlyphDefinition glyph = new MivaFen.Rendering.Core.Fonts.GlyphDefinition();
            if (charCode >= 256)
            {
                return glyph;
            }
            byte[] data = this.converter.QuoteControl(charCode);
            if (data != null && data.Length != 0)
            {
                path.UncheckAddin();
                BuildPath(data, path);
                path.ShowComponent();
                // Divides both axes by CloseComponent. If CloseComponent is 1000, a decoded
                // coordinate of 500 becomes 0.5.
                MivaFen.Graphics.PdfMatrix matrix = new MivaFen.Graphics.PdfMatrix(1d / this.converter.CloseComponent, 0d, 0d, 1d / this.converter.CloseComponent, 0d, 0d);
                path.SortProject(matrix);
                glyph.AllocateStore.Add(path.SaveDisk());
            }
            return glyph;
        }

        /// <summary>
        /// Reads opcodes in turn. Three of them carry coordinates as big-endian 16-bit values cast
        /// to short, so they are signed: bytes 0xFF 0x38 give 255*256+56 = 65336, which becomes
        /// -200. An unknown opcode, or a record cut short by the end of the array, stops decoding
        /// silently and keeps what was drawn so far.
        /// </summary>
        private void BuildPath(byte[] data, MivaFen.Rendering.Core.ExtensibleGraphicPath path)
        {
            int offset = 0;
            while (offset < data.Length)
            {
                switch (data[offset])
                {
                    // A 5-byte record: the opcode, then X and Y, two bytes each.
                    case 109:
                        if (offset + 5 > data.Length)
                        {
                            return;
                        }
                        double moveX = (short)(data[offset + 1] * 256 + data[offset + 2]);
                        double moveY = (short)(data[offset + 3] * 256 + data[offset + 4]);
                        path.ExitProcess(moveX, moveY);
                        offset += 5;
                        break;
                    case 108:
                        if (offset + 5 > data.Length)
                        {
                            return;
                        }
                        double lineX = (short)(data[offset + 1] * 256 + data[offset + 2]);
                        double lineY = (short)(data[offset + 3] * 256 + data[offset + 4]);
                        path.CloseStore(lineX, lineY);
                        offset += 5;
                        break;
                    // A 13-byte record: the opcode, then three X,Y pairs handed to FormatIcon in
                    // order.
                    case 99:
                        if (offset + 13 > data.Length)
                        {
                            return;
                        }
                        double x1 = (short)(data[offset + 1] * 256 + data[offset + 2]);
                        double y1 = (short)(data[offset + 3] * 256 + data[offset + 4]);
                        double x2 = (short)(data[offset + 5] * 256 + data[offset + 6]);
                        double y2 = (short)(data[offset + 7] * 256 + data[offset + 8]);
                        double x3 = (short)(data[offset + 9] * 256 + data[offset + 10]);
                        double y3 = (short)(data[offset + 11] * 256 + data[offset + 12]);
                        path.FormatIcon(x1, y1, x2, y2, x3, y3);
                        offset += 13;
                        break;
                    // A 1-byte record with no operands.
                    case 104:
                        path.SearchBookmark();
                        offset++;
                        break;
                    default:
                        return;
                }
            }
        }
    }
}
