/*
 * Turns a byte-encoded outline, fetched from a WindowSet by character code, into commands on a
 * graphic path and wraps the result in a GlyphDefinition. EditComponent brackets the drawing with
 * calls on the path and then scales it, while ClearPlugin walks the bytes and issues one path call
 * per operator.
 */
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Rendering.Core;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core.Painters.Layers;

namespace MivaFen.Render.Mono
{
	internal class ProcessInfo
	{
		private WindowSet activeUserData;
		internal ProcessInfo(WindowSet activeUserData)
		{
			this.activeUserData = activeUserData;
		}
		internal GlyphDefinition EditComponent(int activeUserData, ExtensibleGraphicPath generatorHandle)
		{
            GlyphDefinition glyph = new GlyphDefinition();

            // Codes of 256 or more, and codes whose data is null or empty, give a glyph with no
            // outline.
            if (activeUserData >= 256)
			{
				return glyph;
			}

			byte[] pathData = this.activeUserData.BuildPartition(activeUserData);

			if (pathData != null && pathData.Length != 0)
			{
				// Called before the operators are replayed, with ToggleAspect after them, so the
				// drawing sits between the two.
				generatorHandle.ExtractTemplate();
				ClearPlugin(pathData, generatorHandle);
				generatorHandle.ToggleAspect();
				// Divides coordinates by OrderControl: with 1000, a point at 500 becomes 0.5.
				Graphics.PdfMatrix matrix = new Graphics.PdfMatrix(1d / this.activeUserData.OrderControl, 0d, 0d, 1d / this.activeUserData.OrderControl, 0d, 0d);
				generatorHandle.EnablePath(matrix);
				glyph.EditComponent.Add(generatorHandle.DisableStream());
			}

			return glyph;
		}

		private void ClearPlugin(byte[] activeUserData, ExtensibleGraphicPath generatorHandle)
		{
			int offset = 0;

			// Each operator byte is followed by its operands, and offset jumps past both.
			while (offset < activeUserData.Length)
			{
				switch (activeUserData[offset])
				{
					case 109: //CharMoveToOperator
						// Operands are big-endian 16-bit values read as signed: bytes 255 and 56
						// give 65336, which the short cast turns into -200.
						double moveX = (short)(activeUserData[offset + 1] * 256 + activeUserData[offset + 2]);
						double moveY = (short)(activeUserData[offset + 3] * 256 + activeUserData[offset + 4]);
						generatorHandle.OpenXmlFile(moveX, moveY);
						offset += 5;
						break;
					case 108: //CharLineToOperator
						double lineX = (short)(activeUserData[offset + 1] * 256 + activeUserData[offset + 2]);
						double lineY = (short)(activeUserData[offset + 3] * 256 + activeUserData[offset + 4]);
						generatorHandle.FreeStore(lineX, lineY);
						offset += 5;
						break;
					// Three points make six operands, so twelve bytes follow the operator.
					case 99: //CharCurveToOperator
						double x1 = (short)(activeUserData[offset + 1] * 256 + activeUserData[offset + 2]);
						double y1 = (short)(activeUserData[offset + 3] * 256 + activeUserData[offset + 4]);
						double x2 = (short)(activeUserData[offset + 5] * 256 + activeUserData[offset + 6]);
						double y2 = (short)(activeUserData[offset + 7] * 256 + activeUserData[offset + 8]);
						double x3 = (short)(activeUserData[offset + 9] * 256 + activeUserData[offset + 10]);
						double y3 = (short)(activeUserData[offset + 11] * 256 + activeUserData[offset + 12]);
						generatorHandle.HideSymbol(x1, y1, x2, y2, x3, y3);
						offset += 13;
						break;
					case 104: //CharClosePathOperator;
						generatorHandle.ClearBitmap();
						offset++;
						break;
					default:
						// Any unknown byte ends parsing, keeping whatever was already drawn.
						return;
				}
			}
		}
	}
}
