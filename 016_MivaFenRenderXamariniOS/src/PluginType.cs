/*
 * Exposes a black-and-white surface whose bitmap is one contiguous byte array as a stream of
 * packed rows, eight pixels to a byte.
 */
using System;
using System.Linq;
using MivaFen;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.iOS
{
	internal class PluginType : PackageSettings
	{
		#region Constructor

		internal PluginType(PdfBlackWhiteRenderingSurface bwImage)
			: base(bwImage)
		{
			contentLength = ((bwImage.Width + 7) / 8) * bwImage.Height;
		}

		#endregion

		#region Public methods

		public override int Read(byte[] buffer, int offset, int count)
		{
			if (contentLength == 0 || position == contentLength)
			{
				return 0;
			}

			// Copies straight from the current position, capped by what is left; a finished or
			// empty stream returns 0.
			int copyBytes = (int)Math.Min(contentLength - position, count);

			Array.Copy((imageBytes as PdfBlackWhiteRenderingSurface).Bitmap, (int)position, buffer, offset, copyBytes);

			position += copyBytes;

			return copyBytes;
		} 

		#endregion
	}
}
