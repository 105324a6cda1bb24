/*
 * Turns the image's x and y scale from optionsHeader.OpenAssistant into 8.8 fixed-point steps, and
 * keeps kernel for subclasses. DisableGroup limits the product of the scales to maxScale, clamps
 * each scale between 1 and maxScale, applies the scale factors, then clamps to at least 1 again.
 */
using MivaFen;
using MivaFen.Content;
namespace SeldaZo
{
	internal class WindowSettings : DriveStream
	{
		protected DeploymentStack reasonAvailable;

		protected int namesHeader;

		protected int versionPosition;

		protected int valuesLength;

		protected int caption;

		private double maxScale = 200.0;

		private double scaleFactorX = 1.0;

		private double scaleFactorY = 1.0;

		internal WindowSettings(PdfVisualImage image, PluginSite mapper, DeploymentStack kernel, byte precision) : base(image, mapper, precision)
		{
			this.valuesID = 1;
			this.reasonAvailable = kernel;
		}

		internal override void DisableGroup()
		{
			double xScale = this.optionsHeader.OpenAssistant.XScale;
			double yScale = this.optionsHeader.OpenAssistant.YScale;
			if (xScale * yScale > this.maxScale)
			{
				xScale = xScale * this.maxScale / (xScale * yScale);
				yScale = yScale * this.maxScale / (xScale * yScale);
			}
			if (xScale < 1.0)
			{
				xScale = 1.0;
			}
			if (yScale < 1.0)
			{
				yScale = 1.0;
			}
			if (xScale > this.maxScale)
			{
				xScale = this.maxScale;
			}
			if (yScale > this.maxScale)
			{
				yScale = this.maxScale;
			}
			xScale *= this.scaleFactorX;
			yScale *= this.scaleFactorY;
			if (xScale < 1.0)
			{
				xScale = 1.0;
			}
			if (yScale < 1.0)
			{
				yScale = 1.0;
			}
			// Each scale is stored as scale·256 and its reciprocal as 256 / scale, both rounded: a
			// scale of 2 gives 512 and 128.
			this.namesHeader = (int)(xScale * 256.0 + 0.5);
			this.valuesLength = (int)(1.0 / xScale * 256.0 + 0.5);
			this.versionPosition = (int)(yScale * 256.0 + 0.5);
			this.caption = (int)(1.0 / yScale * 256.0 + 0.5);
		}
	}
}
