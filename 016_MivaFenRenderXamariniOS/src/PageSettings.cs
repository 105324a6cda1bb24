/*
 * Turns a character code into a GlyphDefinition by replaying the font program's byte-coded outline
 * onto a path. UpdateCommand resets the path, has BuildPath decode the commands, and scales the
 * result by 1/ToggleActivity on both axes. It then adds the path's result to the glyph. A code of
 * 256 or more, or missing or empty data, returns a glyph with no outline.
 */
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Xamarin.iOS
{
	internal class PageSettings
	{
		private BookmarkToken fontProgram;

		internal PageSettings(BookmarkToken fontProgram)
		{
			this.fontProgram = fontProgram;
		}

		internal GlyphDefinition UpdateCommand(int charCode, ExtensibleGraphicPath path)
		{
			GlyphDefinition glyph = new GlyphDefinition();
			if (charCode >= 256)
				return glyph;
			byte[] data = fontProgram.OpenNode(charCode);
			if (data != null && data.Length != 0)
			{
				path.SearchDialog();
				BuildPath(data, path);
				path.DisconnectComponent();
				// Converts stored coordinates to unit scale: with ToggleActivity 1000, a stored
				// coordinate of 500 becomes 0.5.
				PdfMatrix matrix = new PdfMatrix(1d / (double)fontProgram.ToggleActivity, 0d, 0d, 1d / (double)fontProgram.ToggleActivity, 0d, 0d);
				path.ViewMethod(matrix);
				glyph.UpdateCommand.Add(path.AddToolbox());
			}
			return glyph;
		}

		/// <summary>
		/// Each command is an opcode byte followed by big-endian signed 16-bit coordinates.
		/// Decoding stops silently at an unknown opcode or at a command cut short by the end of the
		/// data, and whatever was already added stays on the path.
		/// </summary>
		private void BuildPath(byte[] data, ExtensibleGraphicPath path)
		{
			int position = 0;
			while (position < data.Length)
			{
				switch (data[position])
				{
					case 109:
						if (data.Length - position < 5)
							return;
						// High byte first, and the short cast makes the value signed: bytes 0xFF,
						// 0x38 give 65336, which becomes -200.
						double moveX = (short)(data[position + 1] * 256 + data[position + 2]);
						double moveY = (short)(data[position + 3] * 256 + data[position + 4]);
						path.RemovePane(moveX, moveY);
						position += 5;
						break;
					case 108:
						if (data.Length - position < 5)
							return;
						double lineX = (short)(data[position + 1] * 256 + data[position + 2]);
						double lineY = (short)(data[position + 3] * 256 + data[position + 4]);
						path.CleanDialog(lineX, lineY);
						position += 5;
						break;
					// Opcode 99 carries three points, six coordinates, so it needs 13 bytes
					// including the opcode.
					case 99:
						if (data.Length - position < 13)
							return;
						double x1 = (short)(data[position + 1] * 256 + data[position + 2]);
						double y1 = (short)(data[position + 3] * 256 + data[position + 4]);
						double x2 = (short)(data[position + 5] * 256 + data[position + 6]);
						double y2 = (short)(data[position + 7] * 256 + data[position + 8]);
						double x3 = (short)(data[position + 9] * 256 + data[position + 10]);
						double y3 = (short)(data[position + 11] * 256 + data[position + 12]);
						path.SaveTeltanex(x1, y1, x2, y2, x3, y3);
						position += 13;
						break;
					// Opcode 104 has no operands, so only the opcode byte is consumed.
					case 104:
						path.FormatEditor();
						position++;
						break;
					default:
						return;
				}
			}
		}
	}
}
