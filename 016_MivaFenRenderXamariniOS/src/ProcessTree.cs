using System;
using MivaFen;
using MivaFen.Graphics;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.iOS
{
	/// <summary>
	/// Represents a read-only stream over a <see cref="PdfBlackWhiteStripRenderingSurface"/>.
	/// </summary>
	internal class ProcessTree : NetworkToken
	{
		/// <summary>
		/// Bytes per bitmap row, used to map the linear stream position to a row and column.
		/// </summary>
		int rowStride;

		/// <summary>
		/// Initializes a new instance of the <see cref="ProcessTree"/> class.
		/// </summary>
		internal ProcessTree(PdfBlackWhiteStripRenderingSurface surface) : base(surface)
		{
			// The stream length is one bit per pixel, with each row padded to whole bytes. For
			// example, a width of 10 gives 2 bytes per row.
			log=(surface.fontList+7)/8*surface.optionsCache;
			rowStride=(int) ((surface.fontList+7)/8);
		}

		internal int LoadDeployment
		{
			get
			{
				return rowStride;
			}
			set
			{
				rowStride=value;
			}
		}

		/// <summary>
		/// Reads a sequence of bytes from the current <see cref="MivaFen.Rendering.RenderingSurfaces.PdfBlackWhiteStripRenderingSurface"/> and advances the position within the stream by the number of bytes read.
		/// </summary>
		/// <returns>
		/// The total number of bytes read into the buffer. This can be less than the number of bytes requested if that many bytes are not currently available, or zero (0) if the end of the stream has been reached.
		/// </returns>
		public override int Read(byte[] buffer, int offset, int count)
		{
			// Returns 0 at the end of the stream, and also when the surface is empty.
			if(log==0||rootSession==log)
			{
				return 0;
			}

			// Never reads past the total length. The position is advanced before the copy.
			int bytesToRead=(int) Math.Min(log-rootSession, count);
			byte[][] rows=(keywordsInstance as PdfBlackWhiteStripRenderingSurface).Bitmap;
			// Splits the linear position into a row index and a column within that row.
			int row=(int) (rootSession/rowStride);
			int column=(int) (rootSession%rowStride);

			rootSession+=bytesToRead;

			int remaining=bytesToRead;
			int chunk;

			while(remaining>0)
			{
				chunk=Math.Min(remaining, rowStride-column);

				Array.Copy(rows[row], column, buffer, offset, chunk);
				remaining-=rowStride-column;
				row++;
				column=0;
				offset+=chunk;
			}
			return bytesToRead;
		}
	}
}
