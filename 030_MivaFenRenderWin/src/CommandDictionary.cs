/*
 * Feeds one-byte palette indices to the ProcessList sampler, using the image's own palette.
 */
namespace MivaFen.Render.Win
{
	using MivaFen.Content;
	using MivaFen.Core;

	class CommandDictionary : ProcessList
	{
		internal CommandDictionary(PdfVisualImage image, PackageResolver control, byte dbsPalatte)
			: base(image, control, image.Palette, dbsPalatte)
		{
			this.optionsInstance = 1;
		}

		internal override int OpenBuilder(int srcX, int srcY)
		{
			// Rows are unpadded, so the index is srcY * Width + srcX.
			return (this.idHeader.ImageStream as PdfImageStream).Strips[0][srcY * this.idHeader.Width + srcX];
		}
	}
}
