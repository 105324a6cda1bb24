/*
 * Shared setup for the kernel resamplers. It keeps the filter, and AllocateMethod turns the
 * mapper's page scales into fixed-point footprint and step sizes for the kernel loops.
 * AllocateMethod must run before any span is resampled.
 */
using MivaFen.Content;

namespace MivaFen.Render.Mono
{
	internal class TreeNodeProvider : LineTree
	{
		/// <summary>
		/// Filter that provides the kernel reach and the signed weight table.
		/// </summary>
		protected SelectionType lastCaption;
		protected int optionsLength;
		protected int outputList;
		protected int nodePosition;
		protected int nodeAvailable;

		double maxScale;
		double xScaleFactor;
		double yScaleFactor;

		internal TreeNodeProvider(PdfVisualImage image, MenuTree mapper, SelectionType filter, byte opacity): 
			base(image, mapper, opacity)
		{
			this.sessionMap = 1;
			this.xScaleFactor = this.yScaleFactor = 1.0;
			this.maxScale = 200.0;

			this.lastCaption = filter;
		}

		internal override void AllocateMethod()
		{
			double xScale = this.containerLength.ListPage.XScale;
			double yScale = this.containerLength.ListPage.YScale;
			// A combined scale above maxScale is reduced first. Each axis is then clamped to
			// 1..200, so enlargement still uses a one-pixel footprint.
			if ((xScale * yScale) > this.maxScale)
			{
				xScale = (xScale * this.maxScale) / (xScale * yScale);
				yScale = (yScale * this.maxScale) / (xScale * yScale);
			}
			if (xScale < 1.0)
				xScale = 1.0;

			if (yScale < 1.0)
				yScale = 1.0;

			if (xScale > this.maxScale)
				xScale = this.maxScale;

			if (yScale > this.maxScale)
				yScale = this.maxScale;

			xScale *= this.xScaleFactor;
			yScale *= this.yScaleFactor;

			if (xScale < 1.0)
				xScale = 1.0;

			if (yScale < 1.0)
				yScale = 1.0;

			// Conversion to 8.8: xScale 2 gives optionsLength 512 for the footprint and
			// nodePosition 128 as the weight-table step per source pixel.
			this.optionsLength = (int) (xScale * activeNode + 0.5);
			this.nodePosition = (int) ((1.0 / xScale) * activeNode + 0.5);
			this.outputList = (int) (yScale * activeNode + 0.5);
			this.nodeAvailable = (int) ((1.0 / yScale) * activeNode + 0.5);
		}
	}
}
