/*
 * Builds a glyph for a character code below 256 from byte-coded path commands supplied by the
 * NodeCollection, then scales the outline by 1 / DetachToolbar on both axes. Codes of 256 and up,
 * and null or empty data, yield an empty glyph.
 */
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Rendering.Core;
using MivaFen.Graphics;

namespace MivaFen.Render.Uwp
{
	internal class PaneFactory
	{
		private NodeCollection source;

		internal PaneFactory(NodeCollection source)
		{
			this.source = source;
		}

		internal GlyphDefinition Disable(int charCode, ExtensibleGraphicPath path)
		{
			GlyphDefinition glyph = new GlyphDefinition();

			if (charCode >= 256)
			{
				return glyph;
			}

			byte[] data = this.source.FormatActivator(charCode);

			if (data != null && data.Length != 0)
			{
				path.EditOptions();

				BuildPath(data, path);

				path.RegisterOutline();

				PdfMatrix matrix = new PdfMatrix(1.0 / this.source.DetachToolbar, 0, 0, 1.0 / this.source.DetachToolbar, 0, 0);
				path.PrintActivity(matrix);

				glyph.Disable.Add(path.PublishTemplate());
			}

			return glyph;
		}

		private void BuildPath(byte[] data, ExtensibleGraphicPath path)
		{
			int i = 0;

			while (i < data.Length)
			{
				// Each command is one opcode byte plus big-endian signed 16-bit coordinates: 109
				// moves and 108 draws a line (5 bytes), 99 draws a curve through three points (13
				// bytes), 104 closes (1 byte); an unknown opcode or a truncated command ends
				// parsing.
				switch (data[i])
				{
					case 109:
						if (i + 4 >= data.Length)
						{
							return;
						}

						// e.g. bytes 0xFF 0x38 give 65336, which the short cast turns into -200.
						double x = (short)(data[i + 1] * 256 + data[i + 2]);
						double y = (short)(data[i + 3] * 256 + data[i + 4]);

						path.CopyDevice(x, y);

						i += 5;
						break;
					case 108:
						if (i + 4 >= data.Length)
						{
							return;
						}

						x = (short)(data[i + 1] * 256 + data[i + 2]);
						y = (short)(data[i + 3] * 256 + data[i + 4]);

						path.ResolveControl(x, y);

						i += 5;
						break;
					case 99:
						if (i + 12 >= data.Length)
						{
							return;
						}

						double x1 = (short)(data[i + 1] * 256 + data[i + 2]);
						double y1 = (short)(data[i + 3] * 256 + data[i + 4]);
						double x2 = (short)(data[i + 5] * 256 + data[i + 6]);
						double y2 = (short)(data[i + 7] * 256 + data[i + 8]);
						double x3 = (short)(data[i + 9] * 256 + data[i + 10]);
						double y3 = (short)(data[i + 11] * 256 + data[i + 12]);

						path.QuoteMemory(x1, y1, x2, y2, x3, y3);

						i += 13;
						break;
					case 104:
						path.PublishFile();
						i++;
						break;
					default:
						return;
				}
			}
		}
	}
}
