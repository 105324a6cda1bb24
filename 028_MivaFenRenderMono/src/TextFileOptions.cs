/*
 * Supplies one palette index per byte, read at y * Width + x from the first strip, for
 * ToolboxList's bilinear blend with the image's own palette.
 */
using MivaFen.Content;
using MivaFen.Core;

namespace MivaFen.Render.Mono
{
	internal class TextFileOptions : ToolboxList
	{
		internal TextFileOptions(PdfVisualImage image, ProjectInvoker invoker, byte alpha) 
			: base(image, invoker, image.Palette, alpha)
		{
			userDataInstance = 1;
		}

		internal override int CleanAssistant(int x, int y)
		{
			return (childKeywords.ImageStream as PdfImageStream).Strips[0][y * childKeywords.Width + x];
		}
	}
}
