/*
 * Looks up values in an image buffer, clamping coordinates into range first.
 */
using System;

using MivaFen.Content;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class DomainEditor : RegistryContext
	{
		internal DomainEditor(PdfVisualImage image, DeviceInvoker device, PackageQueue queue, Byte mode) : base(image, device, queue, image.Palette, mode)
		{
			this.parentContainer = 1;
		}

		internal override Int32 ExtractRegistry(Int32 x, Int32 y)
		{
			if (x < 0)
				x = 0;

			if (x >= this.uriList)
				x = this.uriList - 1;

			if (y < 0)
				y = 0;

			if (y >= this.pathCollection)
				y = this.pathCollection - 1;

			// The index is row-major with reasonInitialized.Width as stride; width 10 and (3, 2)
			// give index 23.
			return this.versionCache[y*this.reasonInitialized.Width + x];
		}
	}
}
