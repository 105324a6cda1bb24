/*
 * Derives fixed-point resampling steps from the interpolator's X and Y scale. ShowActivity caps
 * their product and each axis at scaleLimit, raises each to at least 1 and applies the blur
 * multipliers. It then stores each scale and its reciprocal, times 256, in protected fields that
 * subclasses read while filtering spans.
 */
using MivaFen.Content;
using MivaFen.Core;

namespace MivaFen.Render.Mono
{
	internal class BuilderQueue : FunctionSerializer
	{
		protected PathEditor activeHandler;
		protected int parentColor, queryPosition, valuesEnabled, wrapperLength;

		private double scaleLimit;
		private double blurX;
		private double blurY;

		internal BuilderQueue(PdfVisualImage image, FileOptions interpolator, PathEditor filter, byte opacity)
			: base(image, interpolator, opacity)
		{
			captionSet = 1;
			blurX = blurY = 1;
			scaleLimit = 200;
			activeHandler = filter;
		}

		internal override void ShowActivity()
		{
			var x = cancelPosition.ChangePlugin.XScale;
			var y = cancelPosition.ChangePlugin.YScale;

			if (x * y > scaleLimit)
			{
				x = x * scaleLimit / (x * y);
				y = y * scaleLimit / (x * y);
			}

			if (x < 1)
				x = 1;

			if (y < 1)
				y = 1;

			if (x > scaleLimit)
				x = scaleLimit;

			if (y > scaleLimit)
				y = scaleLimit;

			x *= blurX;
			y *= blurY;

			if (x < 1)
				x = 1;

			if (y < 1)
				y = 1;

			// Example: x = 2.5 gives parentColor 640 and valuesEnabled (int)(102.4 + 0.5) = 102.
			parentColor = (int)(x * 256 + 0.5);
			valuesEnabled = (int)(1 / x * 256 + 0.5);
			queryPosition = (int)(y * 256 + 0.5);
			wrapperLength = (int)(1 / y * 256 + 0.5);
		}
	}
}
