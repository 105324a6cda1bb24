/*
 * Bundles a string, a ToolbarFactory and a PdfBlendMode; the copy constructor sets only the
 * ToolbarFactory, built anew from the source's, and the blend mode.
 */
using MivaFen.Graphics;

namespace MivaFen.Render.Win
{
	internal class ClientType
	{
		internal string lastFont;

		internal ToolbarFactory lastPath;

		internal PdfBlendMode wrapperCount;

		internal ClientType()
		{
		}

		internal ClientType(ClientType lastFont)
		{
			this.lastPath = new ToolbarFactory(lastFont.lastPath);
			this.wrapperCount = lastFont.wrapperCount;
		}
	}
}
