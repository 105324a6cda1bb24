/*
 * A one-byte-per-pixel span filler that also holds a NodeConverter. In HideDisk it turns the
 * interpolator's current x and y scale into clamped factors times 256, along with their
 * reciprocals.
 */
using System.Windows;
using MivaFen.Content;
using MivaFen.Rendering.Core;

namespace SeldaZo
{
	internal class MemoryStack : MemoryCollection
	{
		protected NodeConverter lastSession;

		protected int rootOptions;

		protected int rootOutput;

		protected int firstTimer;

		protected int reasonSet;

		private double scaleLimit;

		private double blurX;

		private double blurY;

		internal MemoryStack(PdfVisualImage image, ReferenceCollection interpolator, NodeConverter filter, byte alpha) : base(image, interpolator, alpha)
		{
			optionsCount = 1;
			blurY = 1;
			blurX = 1;
			scaleLimit = 200;
			lastSession = filter;
		}

		internal override void HideDisk()
		{
			double xScale = managerDisposed.EnableFile.XScale;
			double yScale = managerDisposed.EnableFile.YScale;
			// When the scale area exceeds scaleLimit, each axis is scaled by scaleLimit/area. For
			// example, 20 by 20 (area 400) becomes 10 by 10.
			if (xScale * yScale > scaleLimit)
			{
				double area = xScale * yScale;
				xScale = xScale * scaleLimit / area;
				yScale = yScale * scaleLimit / area;
			}
			if (xScale < 1)
			{
				xScale = 1;
			}
			if (yScale < 1)
			{
				yScale = 1;
			}
			if (xScale > scaleLimit)
			{
				xScale = scaleLimit;
			}
			if (yScale > scaleLimit)
			{
				yScale = scaleLimit;
			}
			xScale = xScale * blurX;
			yScale = yScale * blurY;
			if (xScale < 1)
			{
				xScale = 1;
			}
			if (yScale < 1)
			{
				yScale = 1;
			}
			// Factors are stored times 256 and rounded to the nearest integer: xScale 2 gives 512,
			// and its reciprocal gives 128.
			rootOptions = (int)(xScale * 256 + 0.5);
			firstTimer = (int)(1 / xScale * 256 + 0.5);
			rootOutput = (int)(yScale * 256 + 0.5);
			reasonSet = (int)(1 / yScale * 256 + 0.5);
		}
	}
}
