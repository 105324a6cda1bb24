/*
 * Reads one byte per pixel from the first strip, with the image palette passed to the base class.
 */
namespace MivaFen.Render.Xamarin.Android
{
	internal class NetworkService : ActionEditor
	{
		internal NetworkService(MivaFen.Content.PdfVisualImage image, DeviceDictionary mapping, byte alpha) : base(image, mapping, image.Palette, alpha)
		{
			this.nextName = 1;
		}
		internal override int RebuildStub(int column, int row)
		{
			byte[] data = (this.nextMessage.ImageStream as MivaFen.Core.PdfImageStream).Strips[0];
			// The byte at row * Width + column is returned without bounds checks.
			return (int)data[row * this.nextMessage.Width + column];
		}
	}
}
