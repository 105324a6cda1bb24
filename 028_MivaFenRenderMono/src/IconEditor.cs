/*
 * Turns a character code below 256 into a glyph outline by replaying byte-encoded drawing commands
 * from a PathTable onto a path. FreeNetwork prepares the path and BuildPath decodes moves, lines,
 * curves and ends. The path is then scaled by one over the table's SearchOptions before its result
 * is added to the glyph.
 */
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Rendering.Core;

using MivaFen.Graphics;


namespace MivaFen.Render.Mono
{
	internal class IconEditor
	{
		PathTable pathTable;

		internal IconEditor(PathTable pathTable)
		{
			this.pathTable = pathTable;
		}

		internal GlyphDefinition FreeNetwork(int charCode, ExtensibleGraphicPath path)
		{
			GlyphDefinition glyph = new GlyphDefinition();

			// Codes of 256 or more, and codes with no commands, yield a glyph with no outline.
			if (charCode < 256)
			{
				byte[] glyphCommands = this.pathTable.ProcessProject(charCode);

				if (glyphCommands != null && glyphCommands.Length > 0)
				{
					path.OrderActivity();
					BuildPath(glyphCommands, path);
					path.ExtractPath();
					// Divides every coordinate by SearchOptions: with SearchOptions 1000, a
					// coordinate of 500 becomes 0.5.
					PdfMatrix matrix = new PdfMatrix(1.0 / this.pathTable.SearchOptions, 0, 0, 1.0 / this.pathTable.SearchOptions, 0, 0);
					path.PublishOptions(matrix);
					glyph.FreeNetwork.Add(path.DisconnectMemory());
				}
			}

			return glyph;
		}

		private void BuildPath(byte[] commands, ExtensibleGraphicPath path)
		{
			for (int index = 0; index < commands.Length; )
			{
				switch ((GlyphCommands)commands[index])
				{

					case GlyphCommands.glyphCommandMoveTo:
						{
							// Each coordinate is two bytes, high byte first, read as signed 16
							// bits: bytes 0xFF and 0x38 give 65336, which the short cast turns
							// into -200.
							double x = (short)(commands[index + 1] * 256 + commands[index + 2]);
							double y = (short)(commands[index + 3] * 256 + commands[index + 4]);

							path.CopyPartition(x, y);
							// Move and line commands take five bytes, curves thirteen and end one,
							// so index always lands on the next command byte.
							index += 5;
							break;
						}
					case GlyphCommands.glyphCommandLineTo:
						{
							double x = (short)(commands[index + 1] * 256 + commands[index + 2]);
							double y = (short)(commands[index + 3] * 256 + commands[index + 4]);

							path.InsertContext(x, y);
							index += 5;
							break;
						}
					case GlyphCommands.glyphCommandCurveTo:
						{
							double x1 = (short)(commands[index + 1] * 256 + commands[index + 2]);
							double y1 = (short)(commands[index + 3] * 256 + commands[index + 4]);
							double x2 = (short)(commands[index + 5] * 256 + commands[index + 6]);
							double y2 = (short)(commands[index + 7] * 256 + commands[index + 8]);
							double x3 = (short)(commands[index + 9] * 256 + commands[index + 10]);
							double y3 = (short)(commands[index + 11] * 256 + commands[index + 12]);

							path.PublishBitmap(x1, y1, x2, y2, x3, y3);
							index += 13;
							break;
						}

					case GlyphCommands.glyphCommandEnd:
						{
							path.ConnectConnection();
							index += 1;
							break;
						}
				}
			}
		}
	}
}
