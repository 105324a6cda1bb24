/*
 * Builds a glyph outline for character codes below 256 by taking a byte program from the
 * BookmarkOptions given at construction and replaying it onto an ExtensibleGraphicPath.
 * DisconnectActivity first calls Unregister on the path, then runs InterpretT2Code, calls
 * PrintDrive, and scales the result by 1/RemoveProject before adding PrintIcon's figure to a new
 * GlyphDefinition. InterpretT2Code reads one-byte opcodes, each followed by big-endian signed
 * 16-bit operands.
 */
using System.Runtime.CompilerServices;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Uwp
{
	internal class DriveStack
	{
		internal DriveStack(BookmarkOptions outlineStack)
		{
			this.outlineStack = outlineStack;
		}

		internal GlyphDefinition DisconnectActivity(int glyphCode, ExtensibleGraphicPath path)
		{
			GlyphDefinition glyphDefinition = new GlyphDefinition();
			// Codes 256 and above return an empty definition without touching the path.
			if (glyphCode >= 256) {
				return glyphDefinition;
			}
			byte[] t2Code = outlineStack.GeneratePlugin(glyphCode);
			// A null or empty program also yields an empty definition and leaves the path as it
			// was.
			if (t2Code != null && t2Code.Length != 0) {
				path.Unregister();
				InterpretT2Code(t2Code, path);
				path.PrintDrive();
				// Maps font units onto a unit scale. For example, with RemoveProject 1000 a point
				// at 500 becomes 0.5.
				PdfMatrix pdfMatrix = new PdfMatrix(1.0 / outlineStack.RemoveProject, 0.0, 0.0, 1.0 / outlineStack.RemoveProject, 0.0, 0.0);
				path.LoadRegistry(pdfMatrix);
				glyphDefinition.DisconnectActivity.Add(path.PrintIcon());
			}
			return glyphDefinition;
		}

		private void InterpretT2Code(byte[] t2Code, ExtensibleGraphicPath path)
		{
			int position = 0;
			// Opcode 104 takes no operands and calls RebuildResource. 108 and 109 take one point,
			// and 99 takes three points for CleanSolution. Any other byte ends interpretation, and
			// the segments already emitted stay on the path.
			while (position < t2Code.Length) {
				byte b = t2Code[position];
				switch (b) {
					case 104:
						path.RebuildResource();
						position++;
						break;
					case 108:
						{
							// A truncated operand list stops interpretation without error.
							if (t2Code.Length - position < 5) {
								return;
							}
							// Each pair of bytes is read big-endian as a signed short. For
							// example, bytes 0xFF, 0x38 give 65336, which the cast turns into
							// -200.
							double x = (short)(t2Code[position + 1] * 256 + t2Code[position + 2]);
							double y = (short)(t2Code[position + 3] * 256 + t2Code[position + 4]);
							path.ShowStub(x, y);
							position += 5;
							break;
						}
					case 109:
						{
							if (t2Code.Length - position < 5) {
								return;
							}
							double x2 = (short)(t2Code[position + 1] * 256 + t2Code[position + 2]);
							double y2 = (short)(t2Code[position + 3] * 256 + t2Code[position + 4]);
							path.BatchBuildComponent(x2, y2);
							position += 5;
							break;
						}
					case 99:
						{
							if (t2Code.Length - position < 13) {
								return;
							}
							double cp1X = (short)(t2Code[position + 1] * 256 + t2Code[position + 2]);
							double cp1Y = (short)(t2Code[position + 3] * 256 + t2Code[position + 4]);
							double cp2X = (short)(t2Code[position + 5] * 256 + t2Code[position + 6]);
							double cp2Y = (short)(t2Code[position + 7] * 256 + t2Code[position + 8]);
							double x3 = (short)(t2Code[position + 9] * 256 + t2Code[position + 10]);
							double y3 = (short)(t2Code[position + 11] * 256 + t2Code[position + 12]);
							path.CleanSolution(cp1X, cp1Y, cp2X, cp2Y, x3, y3);
							position += 13;
							break;
						}
					default:
						return;
				}
			}
		}

		private BookmarkOptions outlineStack;
	}
}
