/*
 * Draws a glyph for a single-byte code from a compact command string supplied by the font program.
 * AttachToolbar fetches the commands and replays them onto the path. It then scales the result by
 * the inverse of the program's IncreaseAction and adds the vector to a new GlyphDefinition.
 * DrawCommands decodes each command byte and its big-endian signed 16-bit coordinates.
 */
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Graphics;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class RegistryQueue
	{
		TreeNodeHelper fontProgram;

		internal RegistryQueue(TreeNodeHelper fontProgram)
		{
			this.fontProgram = fontProgram;
		}

		internal GlyphDefinition AttachToolbar(int glyphCode, ExtensibleGraphicPath path)
		{
			GlyphDefinition glyph = new GlyphDefinition();

			// Codes of 256 and above, like codes with no commands, yield an empty glyph.
			if (glyphCode >= 256)
			{
				return glyph;
			}

			byte[] commands = fontProgram.DisconnectWindow(glyphCode);

			if (commands != null && commands.Length != 0)
			{
				path.PublishIcon();
				DrawCommands(commands, path);
				path.SplitVector();

				// Maps program units to unit size: with IncreaseAction 1000, a coordinate of 500
				// becomes 0.5.
				PdfMatrix scaleMatrix = new PdfMatrix(1.0 / fontProgram.IncreaseAction, 0, 0, 1.0 / fontProgram.IncreaseAction, 0, 0);
				path.SearchDeployment(scaleMatrix);
				glyph.AttachToolbar.Add(path.AllocateVector());
			}

			return glyph;
		}


		/// <summary>
		/// Commands 109 and 108 carry one point in 5 bytes, 99 carries three points in 13 bytes,
		/// and 104 is a single byte. An unknown byte or a record cut short ends drawing and keeps
		/// whatever was drawn so far.
		/// </summary>
		private void DrawCommands(byte[] commands, ExtensibleGraphicPath path)
		{
			int position = 0;

			while (position < commands.Length)
			{
				switch (commands[position])
				{
					case 109:
						if (position + 5 > commands.Length)
						{
							return;
						}

						// Bytes 0xFF and 0x38 give 65336, which the short cast turns into -200.
						double moveX = (short)((commands[position + 1] * 256) + commands[position + 2]);
						double moveY = (short)((commands[position + 3] * 256) + commands[position + 4]);

						path.ResolveConnection(moveX, moveY);

						position += 5;

						break;

					case 108:
						if (position + 5 > commands.Length)
						{
							return;
						}

						double lineX = (short)((commands[position + 1] * 256) + commands[position + 2]);
						double lineY = (short)((commands[position + 3] * 256) + commands[position + 4]);

						path.ResolveMenu(lineX, lineY);

						position += 5;

						break;

					case 99:
						if (position + 13 > commands.Length)
						{
							return;
						}

						double x1 = (short)((commands[position + 1] * 256) + commands[position + 2]);
						double y1 = (short)((commands[position + 3] * 256) + commands[position + 4]);
						double x2 = (short)((commands[position + 5] * 256) + commands[position + 6]);
						double y2 = (short)((commands[position + 7] * 256) + commands[position + 8]);
						double x3 = (short)((commands[position + 9] * 256) + commands[position + 10]);
						double y3 = (short)((commands[position + 11] * 256) + commands[position + 12]);

						path.GeneratePlugin(x1, y1, x2, y2, x3, y3);

						position += 13;

						break;
					case 104:

						path.ToggleBuilder();

						position++;

						break;

					default:
						return;
				}
			}
		}
	}
}
