/*
 * Fills a gray 8-bit strip surface by raw byte copies with no blending, and returns that same
 * surface when asked for it as a mask.
 */
namespace SeldaZo
{
	using System;
	using MivaFen.Rendering.RenderingSurfaces;

	internal class RegistryFactory : MethodStream
	{
		internal RegistryFactory(PdfGray8StripRenderingSurface surface)
		{
			this.surface = surface;
		}

		internal override IMaskRenderingSurface PublishTreeNode()
		{
			return this.surface;
		}

		internal override void PublishPartition(MenuItemAttribute span)
		{
			int row = span.InsertToolbox;
			int count = span.GenerateBuilder();
			for (int i = 1; i <= count; i++)
			{
				AssemblyScope segment = span.currentNames[i];
				// Copies generatorDisposed bytes from span.sessionInitialized, starting at
				// segment.childVersion, to the segment's strip-local column.
				Buffer.BlockCopy(span.sessionInitialized, segment.childVersion, this.surface.Bitmap[row - this.surface.Bounds.Y1], segment.uriInitialized - this.surface.Bounds.X1, segment.generatorDisposed);
			}
		}

		private PdfGray8StripRenderingSurface surface;
	}
}
