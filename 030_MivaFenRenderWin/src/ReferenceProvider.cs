/*
 * Looks up colour indexes for an image, clamping coordinates to the image bounds.
 */
namespace MivaFen.Render.Win
{
	using MivaFen.Content;

	internal class ReferenceProvider : EmulatorFactory
	{
		internal ReferenceProvider(PdfVisualImage image, ResourceStack transform, TeltanexFactory source, byte mode) : base(image, transform, source, image.Palette, mode)
		{
			previousValues = 1;
		}

		/// <summary>
		/// Clamps x to [0, containerInstance - 1] and y to [0, generatorDisposed - 1], then indexes
		/// a row-major array with stride cancelHeader.Width; with width 10, (-3, 2) reads element
		/// 20.
		/// </summary>
		internal override int QuoteTextFile(int x, int y)
		{
			if (x < 0)
			{
				x = 0;
			}
			if (x >= containerInstance)
			{
				x = containerInstance - 1;
			}
			if (y < 0)
			{
				y = 0;
			}
			if (y >= generatorDisposed)
			{
				y = generatorDisposed - 1;
			}
			return previousUrl[y * cancelHeader.Width + x];
		}
	}
}
