/*
 * Looks up single-byte pixels for a base class whose constructor receives the image's Palette.
 */
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering;

namespace MivaFen.Render.Win
{
	internal class ImageService : ViewContext
	{
		internal ImageService(PdfVisualImage nodeDisposed, Builder rootVariable, byte lockEnabled)
			: base(nodeDisposed, rootVariable, nodeDisposed.Palette, lockEnabled)
		{
			propStoreDisposed = 1;
		}

		/// <summary>
		/// Reads the first strip row by row: pixel (3, 2) of a 10-wide image is byte 23.
		/// </summary>
		internal override int SplitPartition(int nodeDisposed, int rootVariable)
		{
			return (firstColor.ImageStream as PdfImageStream).Strips[0][rootVariable * firstColor.Width + nodeDisposed];
		}
	}
}
