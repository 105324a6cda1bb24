/*
 * Lets the fq interface drive a .NET Stream by forwarding read, write, seek and length calls to
 * it.
 */
namespace BitMiracle.Jpeg2k
{
	using System.IO;

	internal class TiffStreamAdapter : fq
	{
		private Stream stream;

		public TiffStreamAdapter(Stream stream)
		{
			this.stream = stream;
		}

		public override int dsb(object clientData, byte[] buffer, int offset, int count)
		{
			return stream.Read(buffer, offset, count);
		}

		public override void dsc(object clientData, byte[] buffer, int offset, int count)
		{
			stream.Write(buffer, offset, count);
		}

		public override long dsd(object clientData, long offset, SeekOrigin origin)
		{
			// An offset of -1 returns -1 without moving the stream; any other offset is passed to
			// Seek.
			if (offset == -1)
			{
				return -1L;
			}

			return stream.Seek(offset, origin);
		}

		/// <summary>
		/// Does nothing, so the underlying stream stays open for its owner to close.
		/// </summary>
		public override void dse(object clientData)
		{
		}

		public override long dsf(object clientData)
		{
			return stream.Length;
		}
	}
}
