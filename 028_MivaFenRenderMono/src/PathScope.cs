/*
 * Reads palette indices stored one byte per pixel, Width bytes per row, for the palette sampler in
 * DockingPaneSettings using imageWrapper.Palette; reads beyond the first strip return index 0.
 */
namespace MivaFen.Render.Mono
{
	internal class PathScope : DockingPaneSettings
	{
		internal PathScope(MivaFen.Content.PdfVisualImage imageWrapper, ProcessFactory filterManager, byte restoreType) : base(imageWrapper, filterManager, imageWrapper.Palette, restoreType)
		{
			nextFilter = 1;
		}

		internal override int FormatAssembly(int x, int y)
		{
			byte[] streamData = (currentWrapper.ImageStream as MivaFen.Core.PdfImageStream).Strips[0];
			int index = y * currentWrapper.Width + x;
			if (index < 0 || index >= streamData.Length)
			{
				return 0;
			}
			return streamData[index];
		}
	}
}
