/*
 * Derives the filter step sizes for downscaled resampling from the scale of windowHeader's matrix.
 * OpenMenu must run before DomainQueue renders, since DomainQueue reads the four fixed-point
 * fields it sets.
 */
using System.Windows;
using MivaFen.Content;
using MivaFen.Graphics;

namespace SeldaZo
{
	internal class ProjectDesigner : NetworkToken
	{
		protected TemplateDesigner wrapperSet;
		protected int variableInstance;
		protected int queryInstance;
		protected int namesCache;
		protected int optionsCount;
		private double maxScale;
		private double xScaleFactor;
		private double yScaleFactor;

		internal ProjectDesigner(PdfVisualImage image, ActivatorList interpolator, TemplateDesigner filter, byte alpha) : base(image, interpolator, alpha)
		{
			this.lineSet = 1;

			xScaleFactor = yScaleFactor = 1;
			maxScale = 200;
			wrapperSet = filter;
		}

		internal override void OpenMenu()
		{
			// The product of the scales is pulled back toward 200, then each scale is kept within
			// 1 to 200, so a magnified image still gets a one-cell step.
			double xScale = this.windowHeader.EnableNetwork.XScale;
			double yScale = this.windowHeader.EnableNetwork.YScale;

			if (xScale * yScale > maxScale)
			{
				xScale = xScale * maxScale / (xScale * yScale);
				yScale = yScale * maxScale / (xScale * yScale);
			}

			if (xScale < 1.0)
				xScale = 1.0;

			if (yScale < 1.0)
				yScale = 1.0;

			if (xScale > maxScale)
				xScale = maxScale;

			if (yScale > maxScale)
				yScale = maxScale;

			xScale *= xScaleFactor;
			yScale *= yScaleFactor;

			if (xScale < 1.0)
				xScale = 1.0;

			if (yScale < 1.0)
				yScale = 1.0;

			// Each scale and its inverse are stored in 1/256 units; xScale 2 gives
			// variableInstance 512 and namesCache 128.
			variableInstance = (int)(xScale * 256.0 + 0.5);
			namesCache = (int)((1.0 / xScale) * 256.0 + 0.5);
			queryInstance = (int)(yScale * 256.0 + 0.5);
			optionsCount = (int)((1.0 / yScale) * 256.0 + 0.5);
		}
	}
}
