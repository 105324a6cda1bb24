/*
 * Samples an image stored as one byte per pixel, clamping coordinates to the image edges so
 * out-of-range reads repeat the border value.
 */
using MivaFen.Core;
using MivaFen.Content;

namespace MivaFen.Render.Xamarin.Mac
{
	internal  class ActivatorInvoker : PageSite
	{
		internal ActivatorInvoker (PdfVisualImage image, MenuEventArgs mapper, FunctionLoader kernel, byte alpha) : base (image, mapper, kernel, image.Palette, alpha)
		{
			lockAvailable = 1;
		}

		/// <summary>
		/// After clamping, rows are strided by nextFilter.Width rather than lastContainer.
		/// </summary>
		internal override int DisableStub (int x, int y)
		{
			if (x < 0)
				x = 0;
			if (x >= lastContainer)
				x = lastContainer - 1;
			if (y < 0)
				y = 0;
			if (y >= versionInitialized)
				y = versionInitialized - 1;
			return userDataMap [y * nextFilter.Width + x];
		}
	}
}
