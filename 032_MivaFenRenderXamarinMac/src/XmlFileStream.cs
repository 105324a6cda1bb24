/*
 * Adds filter scaling to the image span generator: FindPartition reads the transform's x and y
 * scale, clamps each to between 1 and 200, applies the blur factors (1 by default), and stores
 * 8-bit fixed-point steps that StreamType.JoinDomain uses to walk the filter table.
 */
using MivaFen.Content;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class XmlFileStream : EditorToken
	{
		protected GroupEditor lastFilter;

		protected int variable;

		protected int namesID;

		protected int captionHandle;

		protected int nodeDisposed;

		double scaleLimit;

		double blurX;

		double blurY;

		internal XmlFileStream(PdfVisualImage image, VectorSerializer interpolator, GroupEditor filter,
							   byte alpha)
									: base(image, interpolator, alpha)
		{
			currentUri = 1;
			blurX = blurY = 1d;
			scaleLimit = 200d;
			lastFilter = filter;
		}

		/// <summary>
		/// Computes the filter steps from the current transformation scale.
		/// </summary>
		internal override void FindPartition()
		{
			double xScale = messageCount.HideDevice.XScale;
			double yScale = messageCount.HideDevice.YScale;

			if (xScale * yScale > scaleLimit)
			{
				xScale = xScale * scaleLimit / (xScale * yScale);
				yScale = yScale * scaleLimit / (xScale * yScale);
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

			xScale *= blurX;
			yScale *= blurY;

			if (xScale < 1)
			{
				xScale = 1;
			}

			if (yScale < 1)
			{
				yScale = 1;
			}

			// With xScale 2, variable = 512 and captionHandle = 128; with yScale 3, namesID = 768
			// and nodeDisposed = 85.
			variable = (int)(xScale * 256 + .5);
			captionHandle = (int)(1 / xScale * 256 + .5);

			namesID = (int)(yScale * 256 + .5);
			nodeDisposed = (int)(1 / yScale * 256 + .5);
		}
	}
}
