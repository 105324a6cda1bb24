/*
 * Turns the stored outline bytes for a character code into a glyph path. ReplaceView fetches the
 * bytes from the converter and has SplitAddin replay them onto the caller's path between
 * ExitDomain and ViewTreeNode. It then scales the result down by the converter's PrintToolbox and
 * stores it as the glyph's single outline.
 */
using System.Runtime.CompilerServices;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class NetworkCollection
	{
		private EmulatorConverter fontHeader;

		internal NetworkCollection(EmulatorConverter fontHeader) 
		{
			this.fontHeader = fontHeader;
		}

		internal GlyphDefinition ReplaceView(int fontHeader, ExtensibleGraphicPath reasonPosition)
		{
			GlyphDefinition glyphDefinition = new GlyphDefinition();

			// Codes of 256 or more, and codes with null or empty data, give a GlyphDefinition with
			// no outlines.
			if (fontHeader < 256)
			{
				byte[] fontPath = this.fontHeader.ReplaceXmlFile(fontHeader);
				if (fontPath != null && fontPath.Length > 0)
				{
					reasonPosition.ExitDomain();

					this.SplitAddin(fontPath, reasonPosition);

					reasonPosition.ViewTreeNode();

					// Maps font units to a unit scale: with PrintToolbox 1000, a point at x 500
					// ends at 0.5.
					PdfMatrix mat = new PdfMatrix(1d / this.fontHeader.PrintToolbox, 0d, 0d, 1d / this.fontHeader.PrintToolbox, 0d, 0d);
					reasonPosition.UncheckPartition(mat);
					glyphDefinition.ReplaceView.Add(reasonPosition.ExtractStore());
				}
			}
			return glyphDefinition;
		}

		/// <summary>
		/// Reads the bytes as one-letter ops, each followed by big-endian signed 16-bit
		/// coordinates; a byte that matches no op is skipped on its own.
		/// </summary>
		private void SplitAddin(byte[] fontHeader, ExtensibleGraphicPath reasonPosition)
		{
			int i = 0;
			while (i < fontHeader.Length)
			{
				switch(fontHeader[i])
				{
					case (byte)'m':
					{
							// A truncated op ends parsing, leaving the points already added on the
							// path.
							if (i + 4 >= fontHeader.Length)
							{
								return;
							}
							// Two bytes form a signed value: 0xFF, 0x38 gives 65336, which the
							// short cast turns into -200.
							double x1 = (short)(fontHeader[i + 1] * 256 + fontHeader[i + 2]);
							double y1 = (short)(fontHeader[i + 3] * 256 + fontHeader[i + 4]);

							reasonPosition.CleanOptions(x1, y1);
							i = i + 5;
						}
						break;
					case (byte)'l':
						{
							if (i + 4 >= fontHeader.Length)
							{
								return;
							}
							double x1 = (short)(fontHeader[i + 1] * 256 + fontHeader[i + 2]);
							double y1 = (short)(fontHeader[i + 3] * 256 + fontHeader[i + 4]);

							reasonPosition.TestPath(x1, y1);
							i = i + 5;
						}
						break;
					case (byte)'c':
						{
							if (i + 12 >= fontHeader.Length)
							{
								return;
							}
							double x1 = (short)(fontHeader[i + 1] * 256 + fontHeader[i + 2]);
							double y1 = (short)(fontHeader[i + 3] * 256 + fontHeader[i + 4]);

							double x2 = (short)(fontHeader[i + 5] * 256 + fontHeader[i + 6]);
							double y2 = (short)(fontHeader[i + 7] * 256 + fontHeader[i + 8]);

							double x3 = (short)(fontHeader[i + 9] * 256 + fontHeader[i + 10]);
							double y3 = (short)(fontHeader[i + 11] * 256 + fontHeader[i + 12]);

							reasonPosition.LoadAssembly(x1, y1, x2, y2, x3, y3);
							i = i + 13;
						}
						break;
					case (byte)'h':
						reasonPosition.ShowDisk();
						i = i + 1;
						break;
					default:
						i = i + 1;
						break;
				}
			}
		}
	}
}
