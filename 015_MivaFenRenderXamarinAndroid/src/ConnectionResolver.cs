/*
 * Builds a glyph outline for a character code from a compact byte program supplied by
 * ToolbarService.FreeActivator. ExitSymbol walks that program and turns each command byte and its
 * big-endian 16-bit operands into path calls. RegisterReference then scales the path by the
 * reciprocal of the service's ExitOptions before adding it to the glyph.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Encodings;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

using MivaFen.Graphics;

namespace MivaFen.Render.Xamarin.Android
{
	internal class ConnectionResolver
	{
		ToolbarService toolbarService;

		internal ConnectionResolver(ToolbarService toolbarService)
		{
			this.toolbarService = toolbarService;
		}

		internal GlyphDefinition RegisterReference(int chr)
		{
			GlyphDefinition glyph = new GlyphDefinition();

			if (chr >= 256)
			{
				// its empty char, no need to render
				return glyph;
			}

			// Null or empty data leaves the glyph with no paths.
			byte[] data = this.toolbarService.FreeActivator(chr);
			if (data != null && data.Length != 0)
			{
				GraphicPath path = new GraphicPath(new GraphicPathItem { ItemCommand = 1, Points = new double[2] });

				// draw paths
				ExitSymbol(data, path);

				path.ClearView();

				// reposition glyph glyph
				PdfMatrix glyphMatrix = new PdfMatrix(1.0 / this.toolbarService.ExitOptions, 0, 0, 1.0 / this.toolbarService.ExitOptions, 0, 0);
				// The matrix divides both axes by ExitOptions: with 1000, a point at 500 ends up
				// at 0.5.
				path.ExitRegistry(glyphMatrix);

				glyph.RegisterReference.Add(path);
			}

			return glyph;
		}

		/// <summary>
		/// 'm' and 'l' take one point (4 operand bytes), 'c' takes three points (12 bytes) and 'h'
		/// takes none. A truncated command or any other byte ends parsing and keeps what was
		/// already drawn. Coordinates are signed: high byte 0xFF and low byte 0x38 give -256 + 56 =
		/// -200.
		/// </summary>
		void ExitSymbol(byte[] symbol, GraphicPath path)
		{
			int index = 0;

			while (index < symbol.Length)
			{
				switch (symbol[index])
				{
					case (byte)'m':
						if (index + 5 > symbol.Length)
							return;
						double mx = (short)(symbol[index + 1] << 8) + (short)symbol[index + 2];
						double my = (short)(symbol[index + 3] << 8) + (short)symbol[index + 4];
						path.DeleteWindow(mx, my);
						index += 5;
						break;

					case (byte)'l':
						if (index + 5 > symbol.Length)
							return;
						double lx = (short)(symbol[index + 1] << 8) + (short)symbol[index + 2];
						double ly = (short)(symbol[index + 3] << 8) + (short)symbol[index + 4];
						path.ClonePartition(lx, ly);
						index += 5;
						break;

					case (byte)'c':
						if (index + 13 > symbol.Length)
							return;
						double cx1 = (short)(symbol[index + 1] << 8) + (short)symbol[index + 2];
						double cy1 = (short)(symbol[index + 3] << 8) + (short)symbol[index + 4];
						double cx2 = (short)(symbol[index + 5] << 8) + (short)symbol[index + 6];
						double cy2 = (short)(symbol[index + 7] << 8) + (short)symbol[index + 8];
						double cx = (short)(symbol[index + 9] << 8) + (short)symbol[index + 10];
						double cy = (short)(symbol[index + 11] << 8) + (short)symbol[index + 12];

						path.FindSolution(cx1, cy1, cx2, cy2, cx, cy);
						index += 13;
						break;

					case (byte)'h':
						path.ChangeEmulator();
						index++;
						break;

					default:
						return;
				}
			}
		}
	}
}
