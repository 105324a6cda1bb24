/*
 * Supplies palette indices to ResourceFactory: the image's Palette is read as four bytes per
 * entry, and IncreaseSolution returns the strip entry at row * Width + column.
 */
using MivaFen.Content;

namespace MivaFen.Render.Xamarin.iOS
{
	internal class OutlineResolver : ResourceFactory
	{
		internal OutlineResolver(PdfVisualImage nameInstance, MenuSettings queryInstance, byte childFont) : base(nameInstance, queryInstance, nameInstance.Palette, childFont)
		{
            lastId = 1;
		}

		internal override int IncreaseSolution(int nameInstance, int queryInstance)
		{
            return (parentKeywords.ImageStream as Pdf.Core.PdfImageStream).Strips[0][queryInstance * parentKeywords.Width + nameInstance];
		}
	}
}
