/*
 * Turns a font's per-glyph byte program, fetched through FormScope.CleanBuilder, into a
 * GraphicPath inside a GlyphDefinition. SaveOptions creates the path and lets UpdateSolution
 * decode the commands into path calls. It then finishes the path and scales it by 1 over the
 * font's FindMethod value.
 */
using System;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Xamarin.Mac
{
	/// <summary>
	/// Builds glyph outlines from the character strings of a font.
	/// </summary>
	internal class ConditionHelper
	{
		/// <summary>
		/// The current font
		/// </summary>
		private FormScope lineInstance;

		/// <summary>
		/// Initializes a new instance of the <see cref="ConditionHelper"/> class.
		/// </summary>
		/// <param name="font">The font.</param>
		internal ConditionHelper(FormScope font)
		{
			this.lineInstance = font;
		}

		/// <summary>
		/// Gets the glyph.
		/// </summary>
		/// <param name="glyphIndex">Index of the glyph.</param>
		/// <returns>GlyphDefinition.</returns>
		internal GlyphDefinition SaveOptions(int glyphIndex)
		{
			var acrachar = new GlyphDefinition();

			// Only codes 0 to 255 are looked up. Larger indexes, like a null or empty byte array,
			// yield a definition with no paths.
			if (glyphIndex >= 256)
			{
				return acrachar;
			}

			byte[] d = this.lineInstance.CleanBuilder(glyphIndex);

			if (d != null && d.Length != 0)
			{
				var pathItem = new GraphicPathItem();
				// The path is constructed from an item with command 1 and a two-element point
				// array, which is zero-filled, before any decoded commands are appended.
				pathItem.ItemCommand = 1;
				pathItem.Points = new double[2];
				var glyphPath = new GraphicPath(pathItem);

				this.UpdateSolution(d, glyphPath);
				glyphPath.FindForm();

				// Both axes are scaled by 1 / FindMethod; with FindMethod = 1000, a coordinate of
				// 500 becomes 0.5.
				var matrix = new PdfMatrix( 1.0 / this.lineInstance.FindMethod, 0,
					0, 1.0 / this.lineInstance.FindMethod,
					0, 0);

				glyphPath.SearchConnection(matrix);

				acrachar.SaveOptions.Add(glyphPath);
			}

			return acrachar;
		}

		/// <summary>
		/// Builds the glyph path.
		/// </summary>
		/// <param name="charString">The character string.</param>
		/// <param name="glyphPath">The glyph path.</param>
		private void UpdateSolution(byte[] charString, GraphicPath glyphPath)
		{
			// Each command byte is followed by big-endian 16-bit signed operands. 109 and 108 take
			// one point (5 bytes in all), 99 takes three points (13 bytes), and 104 takes none.
			// The cast to short gives the sign, so bytes 0xFF, 0x38 make 65336 and then -200.
			int index = 0;

			while (index < charString.Length)
			{
				switch (charString[index])
				{
					case 109:
						double x = (short) ((charString[index + 1] * 256) + (charString[index + 2]));

						double y = (short) ((charString[index + 3] * 256) + (charString[index + 4]));

						glyphPath.ConnectWindow(x, y);
						index = index + 5;
						break;
					
					case 108:
						double lineToX = (short)((charString[index + 1] * 256) + (charString[index + 2]));
						double lineToY = (short)((charString[index + 3] * 256) + (charString[index + 4]));
						glyphPath.ReduceView(lineToX, lineToY);
						index = index + 5;
						break;
					
					case 99:
						double bc1x = (short)((charString[index + 1] * 256) + (charString[index + 2]));
						double bc1y = (short)((charString[index + 3] * 256) + (charString[index + 4]));

						double bc2x = (short)((charString[index + 5] * 256) + (charString[index + 6]));
						double bc2y = (short)((charString[index + 7] * 256) + (charString[index + 8]));

						double bx = (short)((charString[index + 9] * 256) + (charString[index + 10]));
						double by = (short)((charString[index + 11] * 256) + (charString[index + 12]));

						glyphPath.FindImage(bc1x, bc1y, bc2x, bc2y, bx, by);
						index = index + 13;
						break;
					
					case 104:
						glyphPath.EnableAspect();
						index = index + 1;
						break;
				}
			}
		}
	}
}
