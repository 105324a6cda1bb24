/*
 * Holds the tap steps for the weight-table filter used by the filtered samplers. RegisterCondition
 * derives them from the Project matrix scale and must be called before sampling.
 */
using global::MivaFen.Content;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class ProcessLoader : global::MivaFen.Render.Xamarin.Mac.WindowInvoker
	{
		protected global::MivaFen.Render.Xamarin.Mac.WindowEditor parentManager;

		protected int logHandle;

		protected int activeUrl;

		protected int namesCount;

		protected int nextWindow;

		private double maxScale;

		private double scaleFactorX;

		private double scaleFactorY;

		internal ProcessLoader(global::MivaFen.Content.PdfVisualImage image, global::MivaFen.Render.Xamarin.Mac.Project transform, global::MivaFen.Render.Xamarin.Mac.WindowEditor filter, byte opacity)
			: base(image, transform, opacity)
		{
			base.versionDisposed = 1;
			scaleFactorX = (scaleFactorY = 1.0);
			maxScale = 200.0;
			parentManager = filter;
		}

		internal override void RegisterCondition()
		{
			double xScale = base.idPosition.ChangeNode.XScale;
			double yScale = base.idPosition.ChangeNode.YScale;
			// When the product exceeds maxScale, xScale is reduced so that the product equals it:
			// 40 and 10 become 20 and 10.
			if (xScale * yScale > maxScale)
			{
				xScale = xScale * maxScale / (xScale * yScale);
				yScale = yScale * maxScale / (xScale * yScale);
			}
			// Scales below 1 are raised to 1, so magnified images still use a filter one source
			// pixel wide.
			if (xScale < 1.0)
			{
				xScale = 1.0;
			}
			if (yScale < 1.0)
			{
				yScale = 1.0;
			}
			if (xScale > maxScale)
			{
				xScale = maxScale;
			}
			if (yScale > maxScale)
			{
				yScale = maxScale;
			}
			xScale *= scaleFactorX;
			yScale *= scaleFactorY;
			if (xScale < 1.0)
			{
				xScale = 1.0;
			}
			if (yScale < 1.0)
			{
				yScale = 1.0;
			}
			// The steps are in 1/256 units: xScale 4 gives logHandle 1024 and namesCount 64.
			logHandle = (int)(xScale * 256.0 + 0.5);
			namesCount = (int)(1.0 / xScale * 256.0 + 0.5);
			activeUrl = (int)(yScale * 256.0 + 0.5);
			nextWindow = (int)(1.0 / yScale * 256.0 + 0.5);
		}
	}
}
