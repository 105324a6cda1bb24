/*
 * Builds a glyph outline from byte-encoded drawing commands. TestLine takes the bytes for a code
 * from the provider and decodes them into the path between the JoinVector and PublishTreeNode
 * calls. It then scales the path by the reciprocal of the provider's TogglePackage and returns a
 * GlyphDefinition holding the resulting outline.
 */
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Xamarin.iOS
{
	internal class VectorQueue
	{
		FunctionProvider activeValues;
		internal VectorQueue(FunctionProvider activeValues)
		{
			this.activeValues = activeValues;
		}
		internal GlyphDefinition TestLine(int activeValues, MivaFen.Rendering.Core.ExtensibleGraphicPath urlDisposed)
		{
			GlyphDefinition chart = new GlyphDefinition();

			// Codes 256 and above, and codes with no bytes, return an empty definition without
			// touching the path.
			if (activeValues >= 256)
				return chart;

			byte[] def = this.activeValues.HideStub(activeValues);
			if (def == null || def.Length == 0) return chart;

			urlDisposed.JoinVector();
			CheckVector(def, urlDisposed);
			urlDisposed.PublishTreeNode();

			// Example: a TogglePackage of 1000 gives a factor of 0.001, so a decoded coordinate of
			// 500 becomes 0.5.
			MivaFen.Graphics.PdfMatrix  m = new MivaFen.Graphics.PdfMatrix(1.0 / this.activeValues.TogglePackage, 0, 0, 1.0 / this.activeValues.TogglePackage, 0, 0);
			urlDisposed.OpenContext(m);

			chart.TestLine.Add(urlDisposed.InsertOutline());
			return chart;
		}
		private void CheckVector(byte[] activeValues, MivaFen.Rendering.Core.ExtensibleGraphicPath urlDisposed)
		{
			int i = 0;
			// Each record is one opcode byte followed by its operands, and i skips the whole
			// record: 5 bytes for 109 and 108, 13 for 99, 1 for 104.
			while (i < activeValues.Length)
			{
				switch (activeValues[i])
				{
					case 109: // moveto
						// The two bytes form a big-endian signed 16-bit value: 0x01,0x2C gives
						// 300, and 0xFF,0x9C wraps to -256 + 156 = -100.
						double offsetheight = (short)((short)(activeValues[i + 1] * 256) + (short)activeValues[i + 2]);
						double offsetwidth = (short)((short)(activeValues[i + 3] * 256) + (short)activeValues[i + 4]);
						urlDisposed.SearchActivity(offsetheight, offsetwidth); i += 5;
						break;
					case 108: // lineto
						double activeValuestophashButton = (short)((short)(activeValues[i + 1] * 256) + (short)activeValues[i + 2]);
						double searchlabel = (short)((short)(activeValues[i + 3] * 256) + (short)activeValues[i + 4]);
						urlDisposed.BatchBuildEditor(activeValuestophashButton, searchlabel); i += 5;
						break;
					case 99: // curveto
						double a1x = (short)((short)(activeValues[i + 1] * 256) + (short)activeValues[i + 2]);
						double a1y = (short)((short)(activeValues[i + 3] * 256) + (short)activeValues[i + 4]);
						double a2x = (short)((short)(activeValues[i + 5] * 256) + (short)activeValues[i + 6]);
						double a2y = (short)((short)(activeValues[i + 7] * 256) + (short)activeValues[i + 8]);
						double a3x = (short)((short)(activeValues[i + 9] * 256) + (short)activeValues[i + 10]);
						double a3y = (short)((short)(activeValues[i + 11] * 256) + (short)activeValues[i + 12]);
						urlDisposed.HideServer(a1x, a1y, a2x, a2y, a3x, a3y); i += 13;
						break;
					case 104:
						urlDisposed.OpenPlugin(); i += 1;
						break;
					// An unknown opcode ends decoding, and any bytes after it are ignored.
					default:
						return;
				}
			}
		}
	}
}
