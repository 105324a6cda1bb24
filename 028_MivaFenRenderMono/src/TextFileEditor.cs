using System;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Mono
{
	/// <summary>
	/// Read-only stream over a 1-bit surface, with eight pixels per byte and each row padded to a
	/// whole byte.
	/// </summary>
	internal class TextFileEditor : ActionTable
	{
		internal TextFileEditor(PdfBlackWhiteRenderingSurface parentOptions)
			: base(parentOptions)
		{
			// For example, width 10 and height 3 give 2 bytes per row, 6 bytes in all.
			this.nameHeader = ((parentOptions.Width + 7) / 8) * parentOptions.Height;
		}

		/// <summary>
		/// Reads a sequence of bytes from the current stream and advances the position within the stream by the number of bytes read.
		/// </summary>
		public override int Read(byte[] buffer, int offset, int count)
		{
			// Returns 0 for an empty surface or at the end of the data.
			if (this.nameHeader == 0 || addressCollection == nameHeader)
			{
				return 0;
			}

			int bytesToRead = (int)Math.Min(nameHeader - addressCollection, count);

			Array.Copy((nextManager as PdfBlackWhiteRenderingSurface).Bitmap, (int)addressCollection, buffer, offset, bytesToRead);

			addressCollection += bytesToRead;

			return bytesToRead;

		}
	}
}
