/*
 * Base for the image samplers: it holds the image, the interpolator, the matte component and the
 * fixed-point offsets. Info and Done are left as empty hooks for subclasses such as FileResolver
 * to override.
 */
using MivaFen.Content;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class StoreEditor
	{
		/// <summary>
		/// One pixel is 256 in the fixed-point positions; MAX keeps the 8-bit fraction.
		/// </summary>
		protected const int RESTRICT = 256;
		protected const int ONE = 8;
		protected const int MAX = 255;

		protected GroupOptions interpolator;
		protected PdfVisualImage image;
		protected int imageMask;
		protected int imageMaskOffset;
		protected double xScale;
		protected double yScale;
		protected int maxChannels;
		protected byte matteColorComponent;

		internal StoreEditor(PdfVisualImage img, GroupOptions coder1, byte matteColorComponent)
		{
			image = img;
			interpolator = coder1;
			this.matteColorComponent = matteColorComponent;
			xScale = yScale = 0.5;
			// 128 is half a pixel in those units, matching the 0.5 offsets above.
			imageMask = imageMaskOffset = 128;
		}

		internal GroupOptions Coder1
		{
			get { return interpolator; }
			set { interpolator = value; }
		}

		internal PdfVisualImage Image
		{
			get { return image; }
		}

		internal virtual void Done()
		{
		}

		internal virtual void Info(int[] pixelArray, int pixelArrayOffset, int x, int y, int count)
		{
		}
	}
}
