/*
 * Builds a glyph outline from a byte-coded drawing program fetched per character code.
 * ResolveXmlFile gets the bytes from the shared ViewResolver and has ConvertQuery replay them into
 * the caller's path. It then scales the path by 1/CheckActivity and stores it in a new
 * GlyphDefinition, which is left empty for codes of 256 or more and for missing or empty data.
 */
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using SeldaZo;

namespace SeldaZo
{
    class DirectoryStack
    {private ViewResolver viewController;
	#region Constructors
	internal DirectoryStack(ViewResolver viewController)
	{this.viewController = viewController;}
	#endregion
	#region Public Methods
	internal GlyphDefinition ResolveXmlFile(int controllerClientCaption, ExtensibleGraphicPath graphicPath)
	{
		GlyphDefinition definition = new GlyphDefinition();
		// Only codes 0 to 255 reach the resolver.
		if(controllerClientCaption >= 256)
		{
			return definition;
		}
		byte[] glyphDefinition = viewController.SortMenu(controllerClientCaption);
		if(glyphDefinition != null)
		{
			if(glyphDefinition.Length != 0)
			{
				graphicPath.RemoveClient();
				ConvertQuery(glyphDefinition, graphicPath);
				graphicPath.BatchBuildFunction();
				// A pure scale with no offset: with CheckActivity 1000, a coordinate of 500
				// becomes 0.5.
				PdfMatrix matrix = new PdfMatrix(1d / viewController.CheckActivity, 0, 0, 1d / viewController.CheckActivity, 0, 0);
				graphicPath.ExtractFunction(matrix);
				definition.ResolveXmlFile.Add(graphicPath.JoinPackage());
			}
		}
		return definition;
	}
	#endregion
	#region Private Methods
	private void ConvertQuery(byte[] glyphDefinition, ExtensibleGraphicPath graphicPath)
	{
		int i = 0;
		while (i < glyphDefinition.Length)
		{
			// Opcodes are the ASCII letters m, l, c and h; any other byte ends parsing and keeps
			// the commands already added.
			switch (glyphDefinition[i])
			{
				case 109:
					{
						// A truncated operand block stops parsing instead of reading past the
						// array.
						if (glyphDefinition.Length - i < 5)
						{
							return;
						}
						// Operands are big-endian signed 16-bit values: bytes 0xFF 0x38 give
						// 65336, which the short cast turns into -200.
						double x = (short)(glyphDefinition[1 + i] * 256 + glyphDefinition[2 + i]);
						double y = (short)(glyphDefinition[3 + i] * 256 + glyphDefinition[4 + i]);
						graphicPath.DisposeServer(x, y);
						i += 5;
						break;
					}
				case 108:
					{
						if (glyphDefinition.Length - i < 5)
						{
							return;
						}
						double x = (short)(glyphDefinition[1 + i] * 256 + glyphDefinition[2 + i]);
						double y = (short)(glyphDefinition[3 + i] * 256 + glyphDefinition[4 + i]);
						graphicPath.UpdateClient(x, y);
						i += 5;
						break;
					}
				case 99:
					{
						if (glyphDefinition.Length - i < 13)
						{
							return;
						}
						// The end point comes before both control points, and EnableCondition
						// receives them in that order.
						double endPointX = (short)(glyphDefinition[1 + i] * 256 + glyphDefinition[2 + i]);
						double endPointY = (short)(glyphDefinition[3 + i] * 256 + glyphDefinition[4 + i]);
						double controlPoint1X = (short)(glyphDefinition[5 + i] * 256 + glyphDefinition[6 + i]);
						double controlPoint1Y = (short)(glyphDefinition[7 + i] * 256 + glyphDefinition[8 + i]);
						double controlPoint2X = (short)(glyphDefinition[9 + i] * 256 + glyphDefinition[10 + i]);
						double controlPoint2Y = (short)(glyphDefinition[11 + i] * 256 + glyphDefinition[12 + i]);
						graphicPath.EnableCondition(endPointX, endPointY, controlPoint1X, controlPoint1Y, controlPoint2X, controlPoint2Y);
						i += 13;
						break;
					}
				case 104:
					i++;
					graphicPath.FindXmlFile();
					break;
				default:
					return;
			}
		}
	}
	#endregion
}
}
