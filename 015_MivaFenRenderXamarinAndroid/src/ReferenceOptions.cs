/*
 * Turns a glyph code into a scaled vector outline by reading a compact byte program of drawing
 * commands from the shared ResourceContext. UnregisterIcon drives the path through a fixed
 * sequence: prepare it, replay the commands, finalize, scale, then copy the finished result into
 * the returned glyph.
 */
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Xamarin.Android
{
	internal class ReferenceOptions
	{
		internal ReferenceOptions(ResourceContext fontContext)
		{
			this.fontContext = fontContext;
		}

		private ResourceContext fontContext;

		/// <summary>
		/// Always returns a GlyphDefinition. It stays empty when the code is 256 or higher, or when
		/// the context has no data for the code, so callers never receive null.
		/// </summary>
		internal GlyphDefinition UnregisterIcon(int glyphCode, ExtensibleGraphicPath path)
		{
			GlyphDefinition glyph = new GlyphDefinition();
			if (glyphCode >= 256)
			{
				return glyph;
			}

			byte[] glyphData = this.fontContext.InsertLine(glyphCode);
			if (glyphData != null && glyphData.Length > 0)
			{
				path.CopyConnection();

				ParseOutline(glyphData, path);

				path.RebuildCondition();

				// do not flip Y
				PdfMatrix matrix = new PdfMatrix(1d / this.fontContext.ReplaceSolution, 0, 0, 1d / this.fontContext.ReplaceSolution, 0, 0);

				// Scaling divides both axes by ReplaceSolution. With a value of 1000, a point at
				// (500, -200) becomes (0.5, -0.2).
				path.CleanDatabase(matrix);

				glyph.UnregisterIcon.Add(path.FormatControl());
			}

			return glyph;
		}

		private void ParseOutline(byte[] glyphData, ExtensibleGraphicPath path)
		{
			int offset = 0;
			while (offset < glyphData.Length)
			{
				// Each command byte is followed by its own operands. Two coordinates take 5 bytes
				// in all, six coordinates take 13, and a command with no operands takes 1.
				byte command = glyphData[offset];

				switch (command)
				{
					case 0x6D:
						{
							// Coordinates are big-endian 16-bit values, so the high byte is
							// multiplied by 256 and the result is cast to short to keep the sign.
							// For example, 0xFF, 0x38 gives 65336, which becomes -200.
							double xa = (short)((glyphData[offset + 1] * 256) + glyphData[offset + 2]);
							double ya = (short)((glyphData[offset + 3] * 256) + glyphData[offset + 4]);
							path.OrderContext(xa, ya);
							offset += 5;
							break;
						}
					case 0x6C:
						{
							double xa = (short)((glyphData[offset + 1] * 256) + glyphData[offset + 2]);
							double ya = (short)((glyphData[offset + 3] * 256) + glyphData[offset + 4]);
							path.NavigateLine(xa, ya);
							offset += 5;
							break;
						}
					case 0x63:
						{
							double xa = (short)((glyphData[offset + 1] * 256) + glyphData[offset + 2]);
							double ya = (short)((glyphData[offset + 3] * 256) + glyphData[offset + 4]);
							double xb = (short)((glyphData[offset + 5] * 256) + glyphData[offset + 6]);
							double yb = (short)((glyphData[offset + 7] * 256) + glyphData[offset + 8]);
							double xc = (short)((glyphData[offset + 9] * 256) + glyphData[offset + 10]);
							double yc = (short)((glyphData[offset + 11] * 256) + glyphData[offset + 12]);
							path.ExtractResource(xa, ya, xb, yb, xc, yc);
							offset += 13;
							break;
						}
					case 0x68:
						{
							path.DisconnectBookmark();
							offset += 1;
							break;
						}
					// An unrecognized command byte ends parsing, and the outline keeps whatever
					// was drawn up to that point.
					default:
						return;
				}
			}
		}
	}
}
