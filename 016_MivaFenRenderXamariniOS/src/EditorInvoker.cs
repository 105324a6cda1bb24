/*
 * Turns a glyph's stored byte outline into path commands for glyph codes 0 to 255. CheckConnection
 * fetches the bytes from the XmlFileService and clears the path. ReadOutline then replays move,
 * line, cubic and close commands into the path. Finally the path is scaled into units of one by
 * dividing by the file's HideDomain and added to the returned GlyphDefinition. Empty or missing
 * outlines, and codes of 256 or more, give a glyph with no outline.
 */
using MivaFen;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.iOS
{
    class EditorInvoker
    {
        XmlFileService fontFile;

        internal EditorInvoker(XmlFileService fontFile)
        {
            this.fontFile = fontFile;
        }

        internal GlyphDefinition CheckConnection(int glyphCode, ExtensibleGraphicPath path)
        {
            var glyph = new  GlyphDefinition();
            // Codes of 256 or more return an empty glyph without reading the file.
            if (glyphCode >= 256)
                return glyph;
            var outline =  this.fontFile.DisableBookmark(glyphCode);
            if (outline != null && outline.Length != 0)
            {
                // The path is cleared first so that segments from an earlier glyph drawn into the
                // same path object are not carried into this one.
                path.RemoveReference();
                this.ReadOutline(outline, path);
                path.UpdatePartition();
                // Both axes shrink by 1/HideDomain. For example, with HideDomain 1000 a stored
                // coordinate of 500 becomes 0.5.
                var scale = new PdfMatrix((1d / this.fontFile.HideDomain), 0, 0, (1d / this.fontFile.HideDomain), 0, 0);
                path.SearchTreeNode(scale);
                glyph.CheckConnection.Add(path.Connect());
            }
            return glyph;
        }
        /// <summary>
        /// Walks the bytes as a sequence of one opcode byte plus fixed-size operands. Byte 109
        /// takes 2 coordinates, 108 takes 2, 99 takes 6 and 104 takes none. The read position
        /// advances by the total size each time, which is 5, 5, 13 and 1 bytes.
        /// </summary>
        void ReadOutline(byte[] outline, ExtensibleGraphicPath path)
        {
            int position = 0;
            double moveX;
            double moveY;
            double lineX;
            double lineY;
            double curveX1;
            double curveY1;
            while (position < outline.Length)
            {
                switch (outline[position])
                {
                    case 109:
                        // Each coordinate is two bytes, high byte first, cast to a signed short.
                        // For example, bytes 255 and 254 give 65534, which becomes -2.
                        moveX = ((short)(outline[position + 1] * 256 + outline[position + 2]));
                        moveY = ((short)(outline[position + 3] * 256 + outline[position + 4]));
                        path.DisposeStub(moveX, moveY);
                        position = position + 5;
                        break;
                    case 108:
                        lineX = ((short)(outline[position + 1] * 256 + outline[position + 2]));
                        lineY = ((short)(outline[position + 3] * 256 + outline[position + 4]));
                        path.OpenContext(lineX, lineY);
                        position = position + 5;
                        break;
                    case 99:
                        curveX1 = ((short)(outline[position + 1] * 256 + outline[position + 2]));
                        curveY1 = ((short)(outline[position + 3] * 256 + outline[position + 4]));
                        var curveX2 = ((short)(outline[position + 5] * 256 + outline[position + 6]));
                        var curveY2 = ((short)(outline[position + 7] * 256 + outline[position + 8]));
                        var curveX3 = ((short)(outline[position + 9] * 256 + outline[position + 10]));
                        var curveY3 = ((short)(outline[position + 11] * 256 + outline[position + 12]));
                        path.RebuildMemory(curveX1, curveY1, curveX2, curveY2, curveX3, curveY3);
                        position = position + 13;
                        break;
                    case 104:
                        path.CloneActivator();
                        position = position + 1;
                        break;
                    // An unknown byte stops decoding, and the remaining bytes are ignored.
                    default:
                        return;
                }
            }
        }
    }
}
