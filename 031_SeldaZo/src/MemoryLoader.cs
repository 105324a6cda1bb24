/*
 * Draws glyphs for a StubEditor from a compact byte command list that the source returns for each
 * glyph index. CloseTeltanex parses the commands into the path between LoadMemory and AddPackage,
 * scales the result by 1/FreeCommand, and adds the outline to a new GlyphDefinition.
 */
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Graphics;

namespace SeldaZo
{
	internal class MemoryLoader
	{
		private StubEditor source;

		internal MemoryLoader(StubEditor source)
		{
			this.source = source;
		}

		internal GlyphDefinition CloseTeltanex(int glyphIndex, ExtensibleGraphicPath path)
		{
			GlyphDefinition glyph = (new GlyphDefinition());
			// Indices of 256 or more return a glyph with no outline, and so does a null or empty
			// command list.
			if (glyphIndex >= 0x100)
			{
				return glyph;
			}
			byte[] commands = this.source.FormatNetwork(glyphIndex);
			if (commands == null || commands.Length == 0)
			{
				return glyph;
			}
			path.LoadMemory();
			ParseCommands(commands, path);
			path.AddPackage();
			// Coordinates are in units of FreeCommand. For example, with 1000, a coordinate of 500
			// becomes 0.5.
			PdfMatrix scale = new PdfMatrix(1.0 / this.source.FreeCommand, 0, 0, 1.0 / this.source.FreeCommand, 0, 0);
			path.AllocateAction(scale);
			glyph.CloseTeltanex.Add(path.SaveLine());
			return glyph;
		}

		/// <summary>
		/// Each command is an opcode byte followed by big-endian signed 16-bit coordinates: 0x6d
		/// and 0x6c take one point, 0x63 takes three, and 0x68 takes none. An unknown opcode or a
		/// truncated command stops parsing and keeps what was already drawn.
		/// </summary>
		private void ParseCommands(byte[] commands, ExtensibleGraphicPath path)
		{
			int position = 0;
			while (position < commands.Length)
			{
				switch (commands[position])
				{
					case 0x6d:
						if (commands.Length - position < 5)
						{
							return;
						}
						// The cast to short turns values above 32767 negative. For example, bytes
						// 0xFF 0x38 give 65336, which is read as -200.
						double moveX = (double)(short)(commands[position + 1] * 256 + commands[position + 2]);
						double moveY = (double)(short)(commands[position + 3] * 256 + commands[position + 4]);
						path.DisposeTextFile(moveX, moveY);
						position = position + 5;
						break;
					case 0x6c:
						if (commands.Length - position < 5)
						{
							return;
						}
						double lineX = (double)(short)(commands[position + 1] * 256 + commands[position + 2]);
						double lineY = (double)(short)(commands[position + 3] * 256 + commands[position + 4]);
						path.AttachFunction(lineX, lineY);
						position = position + 5;
						break;
					case 0x63:
						if (commands.Length - position < 13)
						{
							return;
						}
						double x1 = (double)(short)(commands[position + 1] * 256 + commands[position + 2]);
						double y1 = (double)(short)(commands[position + 3] * 256 + commands[position + 4]);
						double x2 = (double)(short)(commands[position + 5] * 256 + commands[position + 6]);
						double y2 = (double)(short)(commands[position + 7] * 256 + commands[position + 8]);
						double x3 = (double)(short)(commands[position + 9] * 256 + commands[position + 10]);
						double y3 = (double)(short)(commands[position + 11] * 256 + commands[position + 12]);
						path.ShowBuilder(x1, y1, x2, y2, x3, y3);
						position = position + 13;
						break;
					case 0x68:
						path.UnregisterBuilder();
						position = position + 1;
						break;
					default:
						return;
				}
			}
		}
	}
}
