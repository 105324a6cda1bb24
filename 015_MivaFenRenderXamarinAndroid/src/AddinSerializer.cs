/*
 * Supplies FormToken's filter with palette indices that are read one byte per pixel.
 */
namespace MivaFen.Render.Xamarin.Android
{
	using MivaFen.Content;
	using MivaFen.Core;

	internal class AddinSerializer : FormToken
	{
		internal AddinSerializer(PdfVisualImage image, QueueFactory interpolator, ServerResolver filter, byte opacity) : base(image, interpolator, filter, image.Palette, opacity)
		{
			this.activeTimer = 1;
		}

		/// <summary>
		/// Clamps x and y to the nearest edge pixel, so a filter window that overhangs the image
		/// repeats the image's border.
		/// </summary>
		internal override int ShowServer(int x, int y)
		{
			if (x < 0)
			{
				x = 0;
			}

			if (x >= valuesHandle)
			{
				x = valuesHandle - 1;
			}

			if (y < 0)
			{
				y = 0;
			}

			if (y >= variable)
			{
				y = variable - 1;
			}

			return this.parentNames[y * this.colorMap.Width + x];
		}
	}
}
