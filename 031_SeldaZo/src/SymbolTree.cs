using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

// ReSharper disable once CheckNamespace
namespace SeldaZo
{
	/// <summary>
	/// Turns a glyph's byte-coded outline from the font into a scaled path and wraps the result in
	/// a GlyphDefinition.
	/// </summary>
	internal class SymbolTree
	{
		private ControlProvider font;

		internal SymbolTree(ControlProvider font)
		{
			this.font = font;
		}

		internal GlyphDefinition SearchEditor(int glyphIndex, ExtensibleGraphicPath path)
		{
			GlyphDefinition glyphDefinition = new GlyphDefinition();

			// Indices of 256 and above get an empty definition without touching the path.
			if (glyphIndex >= 256)
			{
				return glyphDefinition;
			}

			byte[] charString = this.font.DetachStore(glyphIndex);

			if (charString == null || charString.Length == 0)
			{
				return glyphDefinition;
			}

			path.RegisterMemory();

			ParseCharString(charString, path);

			path.ClearDisk();

			// Both axes are scaled by the reciprocal of the font's DisconnectToolbar, so a value
			// of 1000 gives a factor of 0.001.
			PdfMatrix transMatrix = new PdfMatrix(1d / this.font.DisconnectToolbar, 0d, 0d, 1d / this.font.DisconnectToolbar, 0d, 0d);

			path.BatchBuildPage(transMatrix);

			glyphDefinition.SearchEditor.Add(path.ViewAspect());

			return glyphDefinition;
		}

		/// <summary>
		/// Each command is one opcode byte followed by signed 16-bit big-endian operands, and the
		/// index advances past both.
		/// </summary>
		private void ParseCharString(byte[] charString, ExtensibleGraphicPath path)
		{
			int i = 0;

			while (i < charString.Length)
			{
				switch (charString[i])
				{
					case 109:
						// The four operand bytes must lie inside the array. A truncated command
						// ends parsing quietly, as any unknown opcode does.
						if (i + 4 >= charString.Length)
						{
							return;
						}

						// Casting to short restores the sign, so bytes 0xFF 0x38 give 65336, which
						// becomes -200.
						double moveToX = (short)((charString[i + 1] * 256) + charString[i + 2]);
						double moveToY = (short)((charString[i + 3] * 256) + charString[i + 4]);

						path.CleanContext(moveToX, moveToY);

						i += 5;
						break;
					case 108:
						if (i + 4 >= charString.Length)
						{
							return;
						}

						double lineToX = (short)((charString[i + 1] * 256) + charString[i + 2]);
						double lineToY = (short)((charString[i + 3] * 256) + charString[i + 4]);

						path.BuildResource(lineToX, lineToY);

						i += 5;
						break;
					case 99:
						if (i + 12 >= charString.Length)
						{
							return;
						}

						double cp1X = (short)((charString[i + 1] * 256) + charString[i + 2]);
						double cp1Y = (short)((charString[i + 3] * 256) + charString[i + 4]);
						double cp2X = (short)((charString[i + 5] * 256) + charString[i + 6]);
						double cp2Y = (short)((charString[i + 7] * 256) + charString[i + 8]);
						double endX = (short)((charString[i + 9] * 256) + charString[i + 10]);
						double endY = (short)((charString[i + 11] * 256) + charString[i + 12]);

						path.UncheckEditor(cp1X, cp1Y, cp2X, cp2Y, endX, endY);

						// This command is one opcode byte plus six coordinates of two bytes each.
						i += 13;
						break;
					case 104:
						// This opcode has no operands, so only its own byte is skipped.
						path.ProcessAssistant();

						i++;
						break;
					default:
						return;
				}
			}
		}
	}
}
