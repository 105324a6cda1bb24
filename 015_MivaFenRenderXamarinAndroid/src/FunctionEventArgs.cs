/*
 * Builds a glyph outline for a character code from a byte-encoded command stream supplied by the
 * FormConverter. EditDisk fetches the bytes and creates a GraphicPath whose first item is a MoveTo
 * with a zeroed two-element point array. AppendOutline replays the commands into that path, and
 * the path is then scaled by the reciprocal of the converter's DisposeTreeNode before it is added
 * to the glyph.
 */
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Android {
	internal class FunctionEventArgs {

		private FormConverter converter;

		internal FunctionEventArgs(FormConverter converter) {
			this.converter = converter;
		}

		/// <summary>
		/// Returns an empty GlyphDefinition for codes 256 and above without consulting the
		/// converter, and also when BuildFunction yields null or no bytes.
		/// </summary>
		internal GlyphDefinition EditDisk(int code) {
			GlyphDefinition glyph = new GlyphDefinition();

			if (code >= 256) {
				return glyph;
			}

			byte[] byteGlyph = this.converter.BuildFunction(code);
			if (byteGlyph != null && byteGlyph.Length > 0) {
				GraphicPathItem graphicPathItem = new GraphicPathItem();
				graphicPathItem.ItemCommand = GraphicPathItemCommandEnum.MoveTo;
				graphicPathItem.Points = new double[2];
				GraphicPath graphicPath = new GraphicPath(graphicPathItem);
				this.AppendOutline(byteGlyph, graphicPath);
				graphicPath.NavigateNetwork();

				// Uniform scale of 1 / DisposeTreeNode with no translation; with DisposeTreeNode
				// 1000, a point at (500, -250) becomes (0.5, -0.25).
				MivaFen.Graphics.PdfMatrix pdfMatrix = new MivaFen.Graphics.PdfMatrix((1.0 / this.converter.DisposeTreeNode), 0, 0, (1.0 / this.converter.DisposeTreeNode), 0, 0);

				graphicPath.BuildToolbox(pdfMatrix);
				glyph.EditDisk.Add(graphicPath);
			}

			return glyph;
		}

		/// <summary>
		/// Walks the stream one command at a time, each a one-byte opcode followed by big-endian
		/// signed 16-bit operands. An unknown opcode, or a command whose operands run past the end,
		/// stops parsing and keeps whatever was already appended.
		/// </summary>
		private void AppendOutline(byte[] description, GraphicPath graphicPath) {

			int i = 0;
			while (i < description.Length) {
				byte ch = description[i];
				switch (ch) {
					case 109: {
							////moveto
							if (i + 5 > description.Length) {
								return;
							}
							// High byte times 256 plus low byte, cast to short for the sign: bytes
							// 0xFF 0xFE give 65534, which becomes -2.
							double x = (short)(description[i + 1] * 256 + description[i + 2]);
							double y = (short)(description[i + 3] * 256 + description[i + 4]);
							graphicPath.ChangeLine(x, y);
							i = i + 5;
							break;
						}
					case 108: {
							////lineto
							if (i + 5 > description.Length) {
								return;
							}
							double x = (short)(description[i + 1] * 256 + description[i + 2]);

							double y = (short)(description[i + 3] * 256 + description[i + 4]);
							graphicPath.ExitWindow(x, y);
							i = i + 5;
							break;
						}
					case 99: {
							////bezier
							if (i + 13 > description.Length) {
								return;
							}

							double x = (short)(description[i + 1] * 256 + description[i + 2]);
							double y = (short)(description[i + 3] * 256 + description[i + 4]);
							double y2 = (short)(description[i + 5] * 256 + description[i + 6]);
							double x3 = (short)(description[i + 7] * 256 + description[i + 8]);
							double y3 = (short)(description[i + 9] * 256 + description[i + 10]);
							double x4 = (short)(description[i + 11] * 256 + description[i + 12]);

							graphicPath.CloseCondition(x, y, y2, x3, y3, x4);
							i = i + 13;
							break;
						}
					case 104: {
							//close
							graphicPath.CloseAddin();
							i = i + 1;
							break;
						}
					default:
						return;
				}
			}
		}
	}
}
