/*
 * Streams the bytes of a one-bit-per-pixel bitmap through successive Read calls. A running
 * position counts up to the total byte count that the constructor computes.
 */
using System;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Mono
{
	internal class AssistantAttribute : DirectoryList
	{
		internal AssistantAttribute(PdfBlackWhiteRenderingSurface bitmap)
			: base(bitmap)
		{
			// Each row is rounded up to whole bytes. For example, 10 pixels gives (10+7)/8 = 2
			// bytes, and 2 bytes times pathCount rows is the total.
			idToken = (bitmap.rootReason + 7) / 8 * bitmap.pathCount;
		}

		public override int Read(byte[] buffer, int offset, int count)
		{
			if (idToken == 0 || pathPosition == idToken)
			{
				return 0;
			}

			int buffer_remains, to_read;
			buffer_remains = (int)Math.Min(idToken - pathPosition, count);
			Array.Copy((idID as PdfBlackWhiteRenderingSurface).Bitmap, (int)pathPosition, buffer, offset, buffer_remains);

			pathPosition += buffer_remains;

			to_read = buffer_remains;
			return to_read;
		}
	}
}
