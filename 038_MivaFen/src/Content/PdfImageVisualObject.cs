/*
 * Wraps one image drawn in a content stream; the image is fixed at construction, and VisualBounds
 * is recomputed on each read from the image's corner points through PackageSet.ExtractWindow.
 */
using System.Security;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Security;
using MivaFen.Graphics;
using MivaFen.Graphics.JpegDecoder;
using MivaFen.Graphics.Operators;

namespace MivaFen.Content
{
	public class PdfImageVisualObject : PdfVisualObject
	{
		private PdfVisualImage image;

        internal PdfImageVisualObject(PdfVisualImage image, PdfContentStreamContainer container)
            : base(container)
        {
			this.image = image;
			type = PdfVisualObjectType.Image;
        }

		public PdfVisualImage Image
		{
			get { return image; }
		}

		public override PdfVisualRectangle VisualBounds
		{
			get { return MivaFen.Xamarin.Mac.PackageSet.ExtractWindow(image.ImageCorners); }
		}
	}
}
