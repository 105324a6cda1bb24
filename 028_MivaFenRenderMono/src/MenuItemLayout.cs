/*
 * Streams a packed one-bit strip surface, whose rows are separate arrays, as one continuous byte
 * sequence. DeployActivity must be set to the bytes per row before Read is called, because Read
 * divides by it.
 */
using System;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Mono
{
	internal class MenuItemLayout : DirectoryList
	{
		private int s_iline;

		internal MenuItemLayout(PdfBlackWhiteStripRenderingSurface bitmap)
			: base(bitmap)
		{
			idToken = (bitmap.rootReason + 7) / 8 * bitmap.pathCount;
		}

		internal int DeployActivity { get => s_iline; set => s_iline = value; }

		public override int Read(byte[] buffer, int offset, int count)
		{
			if (idToken == 0 || pathPosition == idToken)
			{
				return 0;
			}

			int buffer_remains, to_read;
			buffer_remains = (int)Math.Min(idToken - pathPosition, count);

			byte[][] scanline = (idID as PdfBlackWhiteStripRenderingSurface).Bitmap;


			// Maps the linear position to a row and column. With 2 bytes per row, position 5 gives
			// row 2, byte 1.
			int y = (int)(pathPosition / s_iline);
			int x = (int)(pathPosition % s_iline);

			pathPosition += buffer_remains;

			int can_read;
			to_read = buffer_remains;

			while (buffer_remains > 0)
			{
				can_read = Math.Min(buffer_remains, s_iline - x);

				Array.Copy(scanline[y], x, buffer, offset, can_read);

				// On the last row this can go to zero or below, which ends the loop after the
				// final partial copy.
				buffer_remains -= (s_iline - x);

				y++;
				x = 0;

				offset += can_read;
			}

			return to_read;
		}
	}
}
