/*
 * Turns the open path's X and Y scale into four fixed-point factors: it reduces them when their
 * product exceeds a limit, clamps each axis to between 1 and the limit, applies per-axis
 * multipliers, then stores each scale and its reciprocal times 256.
 */
using MivaFen;
using MivaFen.Content;

namespace MivaFen.Render.Xamarin.Android
{
	internal class ControlList : TreeNodeDictionary
	{
		protected TemplateHelper propStoreHeader;
		protected int childWrapper, childColor, nameEnabled, managerHeader;
		double previousUrl, containerAvailable, activeAddress;

		internal ControlList (PdfVisualImage firstWindow, BuilderOptions currentSession, TemplateHelper valuesMap, byte valuesToken) : base (firstWindow, currentSession, valuesToken)
		{						
			currentName = 1;
			// Per-axis multipliers start at 1 and the scale limit at 200.
			containerAvailable = activeAddress = 1;
			previousUrl = 200;

			propStoreHeader = valuesMap;
		}

		internal override void FreeMemory ()
		{
			double xScale = generatorCache.OpenPath.XScale;
			double yScale = generatorCache.OpenPath.YScale;

			// Only when the combined scale exceeds the limit are the axes rescaled.
			if (xScale * yScale > previousUrl) {
				xScale = xScale * previousUrl / (xScale * yScale);
				yScale = yScale * previousUrl / (xScale * yScale);
			}

			if (xScale < 1) {
				xScale = 1;
			}

			if (yScale < 1) {
				yScale = 1;
			}

			if (xScale > previousUrl) {
				xScale = previousUrl;
			}

			if (yScale > previousUrl) {
				yScale = previousUrl;
			}

			xScale *= containerAvailable;
			yScale *= activeAddress;

			if (xScale < 1) {
				xScale = 1;
			}

			if (yScale < 1) {
				yScale = 1;
			}

			// Rounded 8.8 fixed point: a scale of 1.5 gives 384, and its reciprocal gives 171.
			childWrapper = (int)(xScale * 256 + 0.5);
			nameEnabled = (int)(1 / xScale * 256 + 0.5);

			childColor = (int)(yScale * 256 + 0.5);
			managerHeader = (int)(1 / yScale * 256 + 0.5);
		}
	}
}
