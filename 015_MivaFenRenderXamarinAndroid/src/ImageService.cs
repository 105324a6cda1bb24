/*
 * Turns the interpolator's scale into fixed-point steps for a filtering image source that reads
 * its weights from a ClientSite table. ClearServer clamps each axis scale between 1 and
 * scaleLimit, applies the per-axis factors, and stores the scale and the inverse scale times 256.
 */
namespace MivaFen.Render.Xamarin.Android
{
	internal class ImageService : ConnectionProvider
	{
		internal ImageService(MivaFen.Content.PdfVisualImage image, StoreType interpolator, ClientSite filter, byte mode) : base(image, interpolator, mode)
		{
			this.versionSet = 1;
			this.scaleFactorX = (this.scaleFactorY = 1.0);
			this.scaleLimit = 200.0;
			this.nodeDisposed = filter;
		}

		internal override void ClearServer()
		{
			double xScale = this.versionHeader.SelectDevice.XScale;
			double yScale = this.versionHeader.SelectDevice.YScale;
			// When the combined area scale exceeds the limit of 200, both axes are reduced before
			// clamping.
			if (xScale * yScale > this.scaleLimit)
			{
				xScale = xScale * this.scaleLimit / (xScale * yScale);
				yScale = yScale * this.scaleLimit / (xScale * yScale);
			}
			if (xScale < 1.0)
			{
				xScale = 1.0;
			}
			if (yScale < 1.0)
			{
				yScale = 1.0;
			}
			if (xScale > this.scaleLimit)
			{
				xScale = this.scaleLimit;
			}
			if (yScale > this.scaleLimit)
			{
				yScale = this.scaleLimit;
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
			// Stored as 8.8 fixed point: an xScale of 2 gives activeReason 512 and valuesMap 128,
			// the step through the weight table per source pixel.
			this.activeReason = (int)(xScale * 256.0 + 0.5);
			this.valuesMap = (int)(1.0 / xScale * 256.0 + 0.5);
			this.wrapperCount = (int)(yScale * 256.0 + 0.5);
			this.activeTimer = (int)(1.0 / yScale * 256.0 + 0.5);
		}

		protected ClientSite nodeDisposed;

		protected int activeReason;

		protected int wrapperCount;

		protected int valuesMap;

		protected int activeTimer;

		private double scaleLimit;

		private double scaleFactorX;

		private double scaleFactorY;
	}
}
