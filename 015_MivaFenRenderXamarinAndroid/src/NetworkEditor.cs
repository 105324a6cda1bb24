/*
 * Turns a glyph's stored outline bytes into drawing commands on a shared path and returns them as
 * a glyph definition. ShowDomain fetches the bytes from the font options, resets the path, replays
 * the bytes through JoinImage, finishes the path, scales it down by the options' units value and
 * stores the resulting path. JoinImage walks the bytes as a sequence of opcode records whose
 * operands are big-endian signed 16-bit values.
 */
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Ttf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen;
using MivaFen.Render.Xamarin.Android;


namespace MivaFen.Render.Xamarin.Android
{
	internal class NetworkEditor
	{
		internal NetworkEditor(XmlFileOptions fontOptions)
		{
			this.fontOptions = fontOptions;
		}

		internal GlyphDefinition ShowDomain(int glyphIndex, ExtensibleGraphicPath path)
		{
			GlyphDefinition glyphDefinition = new GlyphDefinition();
			// Indices of 256 and above return an empty definition without touching the path.
			if (glyphIndex >= 256)
			{
				return glyphDefinition;
			}
			byte[] array = this.fontOptions.DeletePane(glyphIndex);
			if (array != null && array.Length != 0)
			{
				path.RebuildIcon();
				JoinImage(array, path);
				path.RemoveServer();
				// Divides coordinates by SaveDeployment: with 2048, a point at 1024 becomes 0.5.
				PdfMatrix pdfMatrix = new PdfMatrix(1.0 / this.fontOptions.SaveDeployment, 0.0, 0.0, 1.0 / this.fontOptions.SaveDeployment, 0.0, 0.0);
				path.FindCommand(pdfMatrix);
				glyphDefinition.ShowDomain.Add(path.PublishActivity());
			}
			return glyphDefinition;
		}

		private void JoinImage(byte[] outline, ExtensibleGraphicPath path)
		{
			int i = 0;
			while (i < outline.Length)
			{
				switch (outline[i])
				{
					case 109:
						// Example: bytes 0xFF, 0x38 give 65336, which the short cast wraps to
						// -200.
						double moveX = (short)(outline[i + 1] * 256 + outline[i + 2]);
						double moveY = (short)(outline[i + 3] * 256 + outline[i + 4]);
						path.UncheckPane(moveX, moveY);
						i += 5;
						break;
					case 108:
						double lineX = (short)(outline[i + 1] * 256 + outline[i + 2]);
						double lineY = (short)(outline[i + 3] * 256 + outline[i + 4]);
						path.ReduceIcon(lineX, lineY);
						i += 5;
						break;
					case 99:
						double x1 = (short)(outline[i + 1] * 256 + outline[i + 2]);
						double y1 = (short)(outline[i + 3] * 256 + outline[i + 4]);
						double x2 = (short)(outline[i + 5] * 256 + outline[i + 6]);
						double y2 = (short)(outline[i + 7] * 256 + outline[i + 8]);
						double x3 = (short)(outline[i + 9] * 256 + outline[i + 10]);
						double y3 = (short)(outline[i + 11] * 256 + outline[i + 12]);
						path.SortClient(x1, y1, x2, y2, x3, y3);
						i += 13;
						break;
					case 104:
						path.PrintDockingPane();
						i++;
						break;
					default:
						i++;
						break;
				}
			}
		}

		private XmlFileOptions fontOptions;
	}
}
