using System;

using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Uwp
{
	/// <summary>
	/// Read-only stream over a black-and-white surface's bitmap, with rows padded to whole bytes.
	/// </summary>
	internal class FileInvoker : DeviceEditor
	{
		internal FileInvoker(PdfBlackWhiteRenderingSurface surface) : base(surface)
		{
			// Each row takes (Width + 7) / 8 bytes. A 10x3 image takes 2 * 3 = 6 bytes.
			query = (surface.Width + 7) / 8 * surface.Height;
		}

		/// <summary>
		/// When overridden in a derived class, reads a sequence of bytes from the current stream and advances the position within the stream by the number of bytes read; returns 0 if the end of the stream has been reached.
		/// </summary>
		/// <param name="buffer">An array of bytes. When this method returns, the buffer contains the specified byte array with the values between offset and (offset + count - 1) replaced by the bytes read from the current source.</param>
		/// <param name="offset">The zero-based byte offset in buffer at which to begin storing the data read from the current stream.</param>
		/// <param name="count">The maximum number of bytes to read.</param>
		public override int Read(byte[] buffer, int offset, int count)
		{
			// A zero-size image, or a stream already read to the end, returns 0 to signal the end.
			if (query == 0 || windowEnabled == query)
			{
				return 0;//no data
			}

			// Never reads past the total, so the final read may return fewer than count bytes.
			int lengthToEnd = (int)Math.Min(query - windowEnabled, count);

			Array.Copy((firstId as PdfBlackWhiteRenderingSurface).Bitmap, (int)windowEnabled, buffer, offset, lengthToEnd);

			windowEnabled += lengthToEnd;

			return lengthToEnd;
		}
	}
}
