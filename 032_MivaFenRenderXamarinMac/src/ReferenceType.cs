/*
 * Turns the byte-coded outline of a DockingPaneType glyph into a GlyphDefinition. OpenPath fetches
 * the command bytes for codes below 256 and starts a GraphicPath with one leading item. It replays
 * the commands through ShowGroup, calls JoinDatabase, and scales the path by 1/EnableNetwork
 * before adding it.
 */
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class ReferenceType
	{
		private DockingPaneType nextData;

		internal ReferenceType(DockingPaneType nextData)
		{
			this.nextData = nextData;
		}

		internal GlyphDefinition OpenPath(int nextData)
		{
			GlyphDefinition glyphDefinition = new GlyphDefinition();
			// Codes of 256 and above, and glyphs with no command bytes, give an empty
			// GlyphDefinition.
			if (nextData >= 256)
			{
				return glyphDefinition;
			}
			byte[] commands = this.nextData.HideBitmap(nextData);
			if (commands == null || commands.Length == 0)
			{
				return glyphDefinition;
			}
			GraphicPathItem item = new GraphicPathItem();
			item.ItemCommand = 1;
			item.Points = new double[2];
			GraphicPath graphicPath = new GraphicPath(item);
			ShowGroup(commands, graphicPath);
			graphicPath.JoinDatabase();
			// Example: with EnableNetwork 1000, a point (500, -250) scales to (0.5, -0.25).
			PdfMatrix transform = new PdfMatrix(1.0 / (double)this.nextData.EnableNetwork, 0.0, 0.0, 1.0 / (double)this.nextData.EnableNetwork, 0.0, 0.0);
			graphicPath.BatchBuildSymbol(transform);
			glyphDefinition.OpenPath.Add(graphicPath);
			return glyphDefinition;
		}

		private void ShowGroup(byte[] nextData, GraphicPath pathCache)
		{
			int i = 0;
			while (i < nextData.Length)
			{
				// Each command is an opcode byte followed by signed 16-bit big-endian values: 109
				// and 108 take one point, 99 takes three, and 104 takes none. An unknown opcode or
				// too few remaining bytes ends parsing with no error.
				switch (nextData[i])
				{
				case 109:
				{
					if (i + 5 > nextData.Length)
					{
						return;
					}
					// Bytes 0xFF 0x38 give 65336, and the short cast turns that into -200.
					double x = (short)(nextData[i + 1] * 256 + nextData[i + 2]);
					double y = (short)(nextData[i + 3] * 256 + nextData[i + 4]);
					pathCache.DetachProcess(x, y);
					i += 5;
					break;
				}
				case 108:
				{
					if (i + 5 > nextData.Length)
					{
						return;
					}
					double x = (short)(nextData[i + 1] * 256 + nextData[i + 2]);
					double y = (short)(nextData[i + 3] * 256 + nextData[i + 4]);
					pathCache.InsertDatabase(x, y);
					i += 5;
					break;
				}
				case 99:
				{
					if (i + 13 > nextData.Length)
					{
						return;
					}
					double x1 = (short)(nextData[i + 1] * 256 + nextData[i + 2]);
					double y1 = (short)(nextData[i + 3] * 256 + nextData[i + 4]);
					double x2 = (short)(nextData[i + 5] * 256 + nextData[i + 6]);
					double y2 = (short)(nextData[i + 7] * 256 + nextData[i + 8]);
					double x3 = (short)(nextData[i + 9] * 256 + nextData[i + 10]);
					double y3 = (short)(nextData[i + 11] * 256 + nextData[i + 12]);
					pathCache.SearchTreeNode(x1, y1, x2, y2, x3, y3);
					i += 13;
					break;
				}
				case 104:
					pathCache.ExtractAddin();
					i++;
					break;
				default:
					return;
				}
			}
		}
	}
}
