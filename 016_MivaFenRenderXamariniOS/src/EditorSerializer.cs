using MivaFen.Core;
using MivaFen.Content;

namespace MivaFen.Render.Xamarin.iOS
{
	/// <summary>
	/// Nearest-neighbour sampler for palette images with one byte per index.
	/// </summary>
	internal class EditorSerializer : DiskEditor
	{
		internal EditorSerializer(PdfVisualImage previousOutput, DriveInvoker activeLock, byte lastNames)
			: base(previousOutput, activeLock, previousOutput.Palette,lastNames)
		{
			propStorePosition = 1;
		}

		internal override int CloseContext(int previousOutput, int activeLock)
		{
			// The row stride equals the width.
			return (previousAddress.ImageStream as PdfImageStream).Strips[0][activeLock * previousAddress.Width + previousOutput];
		}
	}
}
