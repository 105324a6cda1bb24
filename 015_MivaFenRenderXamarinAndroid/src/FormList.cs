using MivaFen.Rendering.RenderingSurfaces;
using System;
using System.Runtime.CompilerServices;

namespace MivaFen.Render.Xamarin.Android
{
	/// <summary>
	/// Represents a stream that retrieves BlackWhite bitmap data in packed bit format - pixels are packed into bits.
	/// </summary>
    internal class FormList
		: PluginInfo
	{
		#region Constructors

		/// <summary>
		/// Creates a new instance of the stream.
		/// </summary>
		/// <param name="surface">PdfBlackWhiteRenderingSurface object whose bits stream represents.</param>
        internal FormList(PdfBlackWhiteRenderingSurface surface) : base(surface)
		{
			// Each row is padded to whole bytes, so a width of 10 and a height of 3 give 2 * 3 = 6
			// bytes.
			valuesMap = ((surface.Width + 7) / 8) * surface.Height;
		}

		#endregion Constructors

		#region Methods

		/// <inheritdoc />
		public override int Read(byte[] buffer, int offset, int count)
		{
			// Returns 0 both for an empty surface and once the end of the data is reached.
			if (valuesMap == 0 || valuesToken == valuesMap)
			{
				return 0;
			}

			// Never reads past Length, even when count asks for more.
			int length = (int)Math.Min(valuesMap - valuesToken, count);

			PdfBlackWhiteRenderingSurface bwSurface = (PdfBlackWhiteRenderingSurface)currentSession;

			System.Array.Copy(bwSurface.Bitmap, (int)valuesToken, buffer, offset, length);
			valuesToken += length;

			return length;
		}
		#endregion Methods
	}
}
