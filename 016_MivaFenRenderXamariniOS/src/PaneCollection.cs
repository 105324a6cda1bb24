/*
 * Builds a glyph outline for character codes below 256 by fetching a byte-encoded outline from a
 * SelectionInvoker and replaying its move, line, curve and close commands onto an
 * ExtensibleGraphicPath. EditConnection drives the sequence: it brackets parsing with AttachConfig
 * and DisconnectImage, scales the path by the reciprocal of the source's ConnectTemplate, and adds
 * the closed pane to the returned GlyphDefinition.
 */
using CoreGraphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Graphics;
using MivaFen.Functions;

namespace MivaFen.Render.Xamarin.iOS
{
    class PaneCollection
    {

		private SelectionInvoker outlineSource;
		internal PaneCollection(SelectionInvoker outlineSource)
		{
			this.outlineSource = outlineSource;
		}

		internal GlyphDefinition EditConnection(int glyphCode, ExtensibleGraphicPath path)
        {
            GlyphDefinition glyph = new GlyphDefinition();

            // Codes of 256 or more return an empty glyph without querying the outline source.
            if (glyphCode >= 256)
            {
                return glyph;
            }

			byte[] outlineData = this.outlineSource.CheckServer(glyphCode);
            // Null or empty outline data also leaves the glyph without any pane.
            if (outlineData != null && outlineData.Length != 0)
            {
                path.AttachConfig();
                ParseOutline(outlineData, path);
                path.DisconnectImage();

                // Both axes are divided by ConnectTemplate; with 1000, a coordinate of 500 becomes
                // 0.5.
                PdfMatrix scaleMatrix = new PdfMatrix(1.0d / this.outlineSource.ConnectTemplate, 0, 0, 1.0d / this.outlineSource.ConnectTemplate, 0, 0);
                path.RebuildTextFile( scaleMatrix);
                glyph.EditConnection.Add(path.ClosePane());
            }

            return glyph;
        }

        private void ParseOutline(byte[] data, ExtensibleGraphicPath path)
        {
            int position = 0;

            // Each command is one opcode byte followed by two bytes per coordinate, so the
            // position advances by 5, 13 or 1.
            while (position < data.Length)
            {
                switch (data[position])
                {
                    // moveto
                    case 109:
                        // Coordinates are big-endian signed 16-bit values: bytes 255 and 56 give
                        // 65336, which the short cast turns into -200.
                        double moveX = (short) (data[position + 1]*256 + data[position + 2]);
                        double moveY = (short) (data[position + 3]*256 + data[position + 4]);
                        path.LoadNetwork(moveX, moveY);
                        position += 5;
                        break;
                    // lineto
                    case 108:
                        double lineX = (short) (data[position + 1]*256 + data[position + 2]);
                        double lineY = (short) (data[position + 3]*256 + data[position + 4]);
                        path.OrderTemplate(lineX, lineY);
                        position += 5;
                        break;
                    // curveto
                    case 99:
                        double x1 = (short) (data[position + 1]*256 + data[position + 2]);
                        double y1 = (short) (data[position + 3]*256 + data[position + 4]);
                        double x2 = (short) (data[position + 5]*256 + data[position + 6]);
                        double y2 = (short) (data[position + 7]*256 + data[position + 8]);
                        double x3 = (short) (data[position + 9]*256 + data[position + 10]);
                        double y3 = (short) (data[position + 11]*256 + data[position + 12]);
                        path.RemoveBitmap(x1, y1, x2, y2, x3, y3);
                        position += 13;
                        break;
                    // closepath
                    case 104:
                        path.ShowQueue();
                        position++;
                        break;
                    // An unrecognised opcode ends parsing, keeping whatever was already added to
                    // the path.
                    default:
                        return;
                }
            }
        }
    }
}
