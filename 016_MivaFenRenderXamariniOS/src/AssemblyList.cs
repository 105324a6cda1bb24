/*
 * Builds a glyph outline from a compact byte program supplied by the resolver. Only codes below
 * 256 are drawn, and the path is scaled down by the resolver's CopyStub value.
 */
namespace MivaFen.Render.Xamarin.iOS
{
	using MivaFen.Graphics;
	using MivaFen.Rendering.Core;
	using MivaFen.Rendering.Core.Fonts;
	using Encodings = MivaFen.Core.Encodings;

	internal class AssemblyList
	{
		internal AssemblyList(ReferenceResolver resolver)
		{
			this.resolver = resolver;
		}

		internal GlyphDefinition FindAction(int glyphCode)
		{
			var glyphDefinition = new GlyphDefinition();

			// Codes of 256 or more get an empty definition with no path.
			if (glyphCode >= 256)
				return glyphDefinition;

			var charStrings = this.resolver.AllocateServer(glyphCode);

			if (charStrings != null && charStrings.Length > 0)
			{
				var pathItem = new GraphicPathItem();
				pathItem.ItemCommand = 1;
				// The path starts with a command-1 item at (0, 0).
				pathItem.Points = new double[2];

				var path = new GraphicPath(pathItem);

				ParseCharStrings(charStrings, path);

				path.CloseMenuItem();

				// Divides coordinates by CopyStub, e.g. with CopyStub 1000 a coordinate of 500
				// becomes 0.5.
				var matrix = new PdfMatrix(1.0 / this.resolver.CopyStub, 0, 0, 1.0 / this.resolver.CopyStub, 0, 0);

				path.CloneDirectory(matrix);

				glyphDefinition.FindAction.Add(path);
			}
			
			return glyphDefinition;
		}

		private ReferenceResolver resolver;

		/// <summary>
		/// Each record is an opcode byte followed by big-endian signed 16-bit coordinates.
		/// </summary>
		private void ParseCharStrings(byte[] charStrings, GraphicPath path)
		{
			int index = 0;
			
			while (index < charStrings.Length)
			{
				switch (charStrings[index])
				{
					case 109:
						// A truncated record ends parsing silently, and the path keeps the
						// segments added so far.
						if (index + 5 > charStrings.Length)
							return;
						// High byte times 256 plus low byte, cast to short, e.g. 0xFF, 0x38 gives
						// 65336, which becomes -200.
						double moveX = (short)(charStrings[index + 1] * 256 + charStrings[index + 2]);
						double moveY = (short)(charStrings[index + 3] * 256 + charStrings[index + 4]);
						path.RemoveImage(moveX, moveY);
						index += 5;
						break;

					case 108:
						if (index + 5 > charStrings.Length)
							return;
						double lineX = (short)(charStrings[index + 1] * 256 + charStrings[index + 2]);
						double lineY = (short)(charStrings[index + 3] * 256 + charStrings[index + 4]);
						path.PrintXmlFile(lineX, lineY);

						index += 5;
						break;

					case 99:
						// This record carries three points, which is 12 bytes after the opcode.
						if (index + 13 > charStrings.Length)
							return;
						double x1 = (short)(charStrings[index + 1] * 256 + charStrings[index + 2]);
						double y1 = (short)(charStrings[index + 3] * 256 + charStrings[index + 4]);
						double x2 = (short)(charStrings[index + 5] * 256 + charStrings[index + 6]);
						double y2 = (short)(charStrings[index + 7] * 256 + charStrings[index + 8]);
						double x3 = (short)(charStrings[index + 9] * 256 + charStrings[index + 10]);
						double y3 = (short)(charStrings[index + 11] * 256 + charStrings[index + 12]);
						path.LoadGroup(x1, y1, x2, y2, x3, y3);
						index += 13;
						break;

					// This opcode takes no operands.
					case 104:
						path.IncreaseComponent();
						index++;
						break;

					default:
						// Any other byte ends parsing.
						return;
				}
			}
		}
	}

}
