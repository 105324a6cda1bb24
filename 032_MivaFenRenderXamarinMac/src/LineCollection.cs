/*
 * Serves as the base for the filtered resamplers. It keeps the filter and turns the matrix's X and
 * Y scales into fixed-point step sizes in 1/256 units. RegistryCollection and StubToken use these
 * step sizes to walk the filter's weight table.
 */
using MivaFen.Content;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class LineCollection : MethodEditor
	{
		internal LineCollection(PdfVisualImage image, AssistantAttribute transformation, DialogList filter, byte alpha) : base(image, transformation, alpha)
		{
			this.lockCount = 1;
			this.verticalFactor = (this.horizontalFactor = 1.0);
			this.maxScale = 200.0;
			this.variableDisposed = filter;
		}

		internal override void ResolvePlugin()
		{
			double scaleX = base.IncreaseDockingPane.DeleteNetwork.XScale;
			double scaleY = base.IncreaseDockingPane.DeleteNetwork.YScale;
			// Each axis ends up clamped to at least 1.0 and at most maxScale (200) before the step
			// sizes are derived.
			if (scaleX * scaleY > this.maxScale)
			{
				scaleX = scaleX * this.maxScale / (scaleX * scaleY);
				scaleY = scaleY * this.maxScale / (scaleX * scaleY);
			}
			if (scaleX < 1.0)
			{
				scaleX = 1.0;
			}
			if (scaleY < 1.0)
			{
				scaleY = 1.0;
			}
			if (scaleX > this.maxScale)
			{
				scaleX = this.maxScale;
			}
			if (scaleY > this.maxScale)
			{
				scaleY = this.maxScale;
			}
			// The constructor sets both factors to 1.0.
			scaleX *= this.horizontalFactor;
			scaleY *= this.verticalFactor;
			if (scaleX < 1.0)
			{
				scaleX = 1.0;
			}
			if (scaleY < 1.0)
			{
				scaleY = 1.0;
			}
			// For example, an XScale of 4 gives urlPosition 1024 and valuesAvailable (int)(64 +
			// 0.5) = 64. A YScale of 0.5 is raised to 1, which gives 256 for both parentPropStore
			// and lineCache.
			this.urlPosition = (int)(scaleX * 256.0 + 0.5);
			this.valuesAvailable = (int)(1.0 / scaleX * 256.0 + 0.5);
			this.parentPropStore = (int)(scaleY * 256.0 + 0.5);
			this.lineCache = (int)(1.0 / scaleY * 256.0 + 0.5);
		}

		private double maxScale;

		protected DialogList variableDisposed;

		protected int urlPosition;

		protected int parentPropStore;

		protected int valuesAvailable;

		protected int lineCache;

		private double horizontalFactor;

		private double verticalFactor;
	}
}
