/*
 * Turns a character code into a one-path glyph definition by replaying a stored byte outline onto
 * the given path. QuoteNode returns an empty definition for codes of 256 or more, or when no
 * outline bytes exist. Otherwise it prepares the path, decodes the outline, scales it and adds the
 * result.
 */
namespace MivaFen.Render.Uwp
{
	using MivaFen.Graphics;
	using MivaFen.Rendering.Core;
	using MivaFen.Rendering.Core.Fonts;

	internal class MenuItemTable
	{
		private DatabaseToken glyphSource;

		internal MenuItemTable(DatabaseToken glyphSource)
		{
			this.glyphSource = glyphSource;
		}

		internal GlyphDefinition QuoteNode(int charCode, ExtensibleGraphicPath path)
		{
			GlyphDefinition gc = new();

			if (charCode >= 256)
				return gc;

			byte[] ga = this.glyphSource.AllocateFunction(charCode);

			if (ga == null || ga.Length == 0)
				return gc;

			path.ResolveBitmap();
			this.BuildOutline(ga, path);
			path.GenerateSelection();

			// Scales both axes by the reciprocal of ExitTreeNode; with 1000, a coordinate of 500
			// becomes 0.5.
			PdfMatrix t = new PdfMatrix(1d / this.glyphSource.ExitTreeNode, 0, 0, 1d / this.glyphSource.ExitTreeNode, 0, 0);
			path.CloseServer(t);

			gc.QuoteNode.Add(path.SelectBitmap());

			return gc;
		}

		/// <summary>
		/// Each command is a letter byte followed by signed coordinates. 'm' and 'l' take two, 'c'
		/// takes six and 'h' takes none. Unknown bytes are skipped one at a time, and a truncated
		/// command ends decoding.
		/// </summary>
		private void BuildOutline(byte[] outline, ExtensibleGraphicPath path)
		{
			int i = 0;
			while (i < outline.Length)
			{
				switch (outline[i])
				{
					case (byte)'m':
						if (outline.Length - i < 5)
							return;
						// Two bytes form a big-endian value cast to short, so 0xFF, 0xFE gives
						// 65534, which is read as -2.
						double x0 = (short)((outline[i + 1] * 256) + outline[i + 2]);
						double y0 = (short)((outline[i + 3] * 256) + outline[i + 4]);
						path.OrderDockingPane(x0, y0);
						i += 5;
						break;

					case (byte)'l':
						if (outline.Length - i < 5)
							return;
						double x1 = (short)((outline[i + 1] * 256) + outline[i + 2]);
						double y1 = (short)((outline[i + 3] * 256) + outline[i + 4]);
						path.ProcessEmulator(x1, y1);
						i += 5;
						break;

					case (byte)'c':
						if (outline.Length - i < 13)
							return;
						double x00 = (short)((outline[i + 1] * 256) + outline[i + 2]);
						double y00 = (short)((outline[i + 3] * 256) + outline[i + 4]);
						double x11 = (short)((outline[i + 5] * 256) + outline[i + 6]);
						double y11 = (short)((outline[i + 7] * 256) + outline[i + 8]);
						double x22 = (short)((outline[i + 9] * 256) + outline[i + 10]);
						double y22 = (short)((outline[i + 11] * 256) + outline[i + 12]);
						path.NavigateRegistry(x00, y00, x11, y11, x22, y22);
						i += 13;
						break;

					case (byte)'h':
						path.OrderStore();
						i++;
						break;

					default:
						i++;
						break;
				}
			}
		}
	}
}
