/*
 * Supplies palette indices to TextFileOptions' bilinear sampling of 8-bit indexed images:
 * CloseContext reads one strip byte per pixel, using the image width as the row stride.
 */
using MivaFen.Core;
using MivaFen.Content;

namespace MivaFen.Render.Xamarin.iOS
{
	internal class AspectToken : TextFileOptions
	{
		internal AspectToken(PdfVisualImage previousOutput, DriveInvoker activeLock, byte lastNames)
			: base(previousOutput, activeLock, previousOutput.Palette,lastNames)
		{
			propStorePosition = 1;
		}

		internal override int CloseContext(int previousOutput, int activeLock)
		{
			return (previousAddress.ImageStream as PdfImageStream).Strips[0][activeLock * previousAddress.Width + previousOutput];
		}
	}
}
