/*
 * Adapts a .NET Stream to the aj interface that the codec buffers read and write through; reads
 * signal end of input with uint.MaxValue, and the buffer size constant is 1 MiB (1048576 bytes).
 */
using System.IO;

namespace BitMiracle.Jpeg2k
{
	internal class WrappedStream : aj
	{
		public const uint BufferSize = 1048576U;
		private const uint EndOfStream = uint.MaxValue;
		private Stream stream;

		public WrappedStream(Stream underlyingStream)
		{
			stream = underlyingStream;
		}

		public uint alg(byte[] target, long offset, uint length)
		{
			// Offset and length are cast to int. A read of zero bytes returns uint.MaxValue, the
			// EndOfStream value.
			int read = stream.Read(target, (int)offset, (int)length);

			if (read == 0)
			{
				return uint.MaxValue;
			}

			return (uint)read;
		}

		public uint alh(byte[] source, long offset, uint length)
		{
			stream.Write(source, (int)offset, (int)length);
			// Returns the requested length, since Write either writes everything or throws.
			return length;
		}

		public long ali(long length)
		{
			// Seeks relative to the current position and returns the requested distance, not the
			// resulting position.
			stream.Seek(length, SeekOrigin.Current);
			return length;
		}

		public bool alj(long position)
		{
			stream.Seek(position, SeekOrigin.Begin);
			return true;
		}

		public void alk()
		{
			// Drops the reference without disposing the stream.
			stream = null;
		}

		public ulong all()
		{
		    return (ulong) stream.Length;
		}

		public bool alm()
		{
			return true;
		}
	}
}
