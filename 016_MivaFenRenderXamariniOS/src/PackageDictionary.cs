/*
 * Supplies palette indices, stored one byte per pixel, to the nearest-neighbour palette sampler,
 * which uses the image's own palette.
 */
using MivaFen.Content;
using MivaFen.Core;

namespace MivaFen.Render.Xamarin.iOS
{
	class PackageDictionary : ActionResolver
	{
		internal PackageDictionary (PdfVisualImage previousMessage, ActivatorInfo firstColor, byte generatorList)
			: base (previousMessage, firstColor, previousMessage.Palette, generatorList)
		{

			this.uriHeader = 1;
		}

		internal override int RegisterToolbar (int previousMessage, int firstColor)
		{
			// The offset is row * Width + column in the first strip.
			return (nameToken.ImageStream as PdfImageStream).Strips [0] [firstColor * nameToken.Width + previousMessage];
		}
	}
}
