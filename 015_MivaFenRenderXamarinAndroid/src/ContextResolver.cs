using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Graphics;

namespace MivaFen.Render.Xamarin.Android
{
	/// <summary>
	/// Reads single indexed samples packed 1, 2 or 4 bits per value. Each row starts on a byte
	/// boundary.
	/// </summary>
	class ContextResolver : FunctionTree
	{
		private int valueMask;
		private int valuesPerByte;
		private int bytesPerRow;
		private int bitsPerComponent;
		internal ContextResolver(PdfVisualImage image, TemplateDictionary mapper, byte[] colorTable, byte alpha) : base(image, mapper, colorTable, alpha)
		{
			timerCount = 1;
			bitsPerComponent = image.BitsPerComponent;
			valuesPerByte = 8 / bitsPerComponent; //components per byte

			switch (bitsPerComponent)
			{
				case 1:
					valueMask = 1; // 0 or 1
					// Rounds up, so a partly filled last byte still counts: 10 pixels at 1 bit
					// need 2 bytes.
					bytesPerRow = (image.Width + 7) / 8; //byte per image row

					break;
				case 2:
					valueMask = 3; // 0 to 3
					bytesPerRow = (image.Width + 3) / 4; //byte per image row
					break;
				case 4:
					valueMask = 15; // 0 to 15
					bytesPerRow = (image.Width + 1) / 2; //byte per image row
					break;
				default:
					valueMask = 255;
					break;

			}
		}

		internal override int BatchBuildSelection(int x, int y)
		{
			var strip = ((PdfImageStream)nextOutput.ImageStream).Strips[0];
			//line offset plus index offset
			int index = y * bytesPerRow + x / valuesPerByte;
			int offset = x % valuesPerByte;
			//unpack index
			int value = (valuesPerByte - 1 - offset) * bitsPerComponent;

			return (strip[index] >> value) & valueMask;
		}
	}
}
