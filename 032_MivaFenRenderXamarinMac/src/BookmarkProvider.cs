/*
 * Treats each byte of the image's first strip as one pixel's palette index, indexed by row times
 * width plus column, for the palette lookup in FunctionResolver.
 */
namespace MivaFen.Render.Xamarin.Mac
{
	internal class BookmarkProvider : FunctionResolver
	{

		

		internal BookmarkProvider(MivaFen.Content.PdfVisualImage image, TemplateInvoker mapper, byte options)
			: base(image, mapper, image.Palette, options)
		{

			this.parentWrapper = 1;
		}

		internal override int CheckOptions(int x, int y)
		{
			byte[] data = (this.cancelToken.ImageStream as MivaFen.Core.PdfImageStream).Strips[0];
			int index = y * this.cancelToken.Width + x;
			// Positions outside the strip yield index 0.
			if (index < 0 || index >= data.Length)
			{
				return 0;
			}
			return data[index];
		}
	}
}
