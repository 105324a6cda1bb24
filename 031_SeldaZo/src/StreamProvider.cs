/*
 * Derives fixed-point filter steps from the interpolator's scale factors, for filters such as
 * GroupSerializer. DisconnectProject keeps the product of the two scales near scaleLimit, clamps
 * each scale to the range 1 to scaleLimit, and applies blurX and blurY. It then stores each
 * footprint in 8-bit fixed point together with its reciprocal, which serves as the table step.
 */
using MivaFen.Content;

namespace SeldaZo
{
	internal class StreamProvider : MethodFactory
	{
		protected NetworkEditor timerSet;

		protected int queryCollection;

		protected int nameSet;

		protected int userDataID;

		protected int previousPath;

		private double scaleLimit;

		private double blurX;

		private double blurY;

		internal StreamProvider(PdfVisualImage image, ToolbarLoader interpolator, NetworkEditor filter, byte alpha)
			: base(image, interpolator, alpha)
		{
			optionsLength = 1;
			blurX = (blurY = 1.0);
			scaleLimit = 200.0;
			timerSet = filter;
		}

		internal override void DisconnectProject()
		{
			double xScale = lastFont.RebuildStore.XScale;
			double yScale = lastFont.RebuildStore.YScale;
			if (xScale * yScale > scaleLimit)
			{
				xScale = xScale * scaleLimit / (xScale * yScale);
				yScale = yScale * scaleLimit / (xScale * yScale);
			}
			if (xScale < 1.0)
			{
				xScale = 1.0;
			}
			if (yScale < 1.0)
			{
				yScale = 1.0;
			}
			if (xScale > scaleLimit)
			{
				xScale = scaleLimit;
			}
			if (yScale > scaleLimit)
			{
				yScale = scaleLimit;
			}
			xScale *= blurX;
			yScale *= blurY;
			if (xScale < 1.0)
			{
				xScale = 1.0;
			}
			if (yScale < 1.0)
			{
				yScale = 1.0;
			}
			// Example: xScale 2 gives queryCollection 512 and userDataID 128; xScale 1 gives 256
			// for both.
			queryCollection = (int)(xScale * 256.0 + 0.5);
			userDataID = (int)(1.0 / xScale * 256.0 + 0.5);
			nameSet = (int)(yScale * 256.0 + 0.5);
			previousPath = (int)(1.0 / yScale * 256.0 + 0.5);
		}
	}
}
