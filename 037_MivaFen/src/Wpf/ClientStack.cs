using System;
using System.IO;
using MivaFen.Core;

namespace MivaFen.Wpf
{
	/// <summary>
	/// Special stream class that caches information read to improve performance.
	/// </summary>
	internal class ClientStack : PdfStream
	{
		/// <summary>
		/// The cache holds bytes from cacheStart through cacheStart + cacheLength; Position is
		/// cacheStart + cachePosition and the base stream may sit anywhere.
		/// </summary>
		Stream baseStream;
		byte[] cache;
		int cacheLength;
		int cachePosition;
		long cacheStart;

		internal ClientStack(Stream stream)
		{
			baseStream = stream;
			cachePosition = 0;
			cacheStart = stream.Position;
			cache = new byte[65536];
			// Fills the first 64 KB eagerly, so constructing the wrapper moves the base stream.
			cacheLength = stream.Read(cache, 0, cache.Length);
		}

		/// <summary>
		/// Length.
		/// </summary>
		public override long Length
		{
			get { return baseStream.Length; }
		}

		/// <summary>
		/// Position.
		/// </summary>
		public override long Position
		{
			get
			{
				return (cacheStart + cachePosition);

			}
			set
			{
				if (value != this.Position)
				{
					// read position
					if (value == cacheStart)
					{
						// simple case
						cachePosition = 0;
					}
					// make sure 'cacheStart' points to start of 'cache'.
					else if (value < cacheStart)
					{
						// A backward seek outside the cache refills it starting at the target.
						baseStream.Position = value;
						cacheStart = baseStream.Position;
						cachePosition = 0;
						cacheLength = baseStream.Read(cache, 0, cache.Length);
					}
					else if (value - cacheStart < cacheLength)
					{
						// actually we move within 'cache'.
						cachePosition = (int)(value - cacheStart);
					}
					else
					{
						baseStream.Position = value;
						cacheStart = baseStream.Position;
						cachePosition = 0;
						cacheLength = baseStream.Read(cache, 0, cache.Length);
					}
				}
			}
		}

		/// <summary>
		/// CanRead.
		/// </summary>
		public override bool CanRead
		{
			get { return baseStream.CanRead; }
		}

		/// <summary>
		/// CanWrite.
		/// </summary>
		public override bool CanWrite
		{
			get { return baseStream.CanWrite; }
		}

		/// <summary>
		/// CanSeek.
		/// </summary>
		public override bool CanSeek
		{
			get { return baseStream.CanSeek; }
		}

		/// <summary>
		/// Read.
		/// </summary>
		/// <param name="buffer"></param>
		/// <param name="offset"></param>
		/// <param name="count"></param>
		/// <returns></returns>
		public override int Read(byte[] buffer, int offset, int count)
		{
			// Serves as much as possible from the cache first; only the remainder goes to the base
			// stream.
			int returnValue = count < cacheLength - cachePosition ? count : cacheLength - cachePosition;
			Array.Copy(cache, cachePosition, buffer, offset, returnValue);

			cachePosition += returnValue;
			count -= returnValue;
			offset += returnValue;

			// 'true' mean we need to re-read buffer
			bool processing = false;

			// do large read directly (no buffering)
			if (count > 0)
			{
				returnValue += baseStream.Read(buffer, offset, count);
				processing = true;
			}
			// read all cached bytes
			else if (cachePosition == cacheLength)
			{
				// The base stream may have moved, for example through Peek, so it is set back to
				// the end of the cache before the refill.
				baseStream.Position = cacheStart + cacheLength;
				processing = true;
			}

			if (processing)
			{
				// After either path the cache is refilled from wherever the base stream now
				// stands, so Position stays consistent.
				cacheStart = baseStream.Position;
				cachePosition = 0;
				cacheLength = baseStream.Read(cache, 0, cache.Length);
			}

			return returnValue;
		}

		/// <summary>
		/// ReadByte.
		/// </summary>
		/// <returns></returns>
		public override int ReadByte()
		{
			// we read the last byte of cache, the next call will be caches more
			if (cachePosition == cacheLength)
			{
				// Advances by the whole cache instead of using baseStream.Position, which may have
				// moved since the last fill.
				cacheStart += cacheLength;
				baseStream.Position = cacheStart;
				cachePosition = 0;
				cacheLength = baseStream.Read(cache, 0, cache.Length);
			}

			if (cachePosition < cacheLength)
			{
				return cache[cachePosition++];
			}

			return -1;
		}

		/// <summary>
		/// Write.
		/// </summary>
		/// <param name="buffer"></param>
		/// <param name="offset"></param>
		/// <param name="count"></param>
		public override void Write(byte[] buffer, int offset, int count)
		{
			baseStream.Write(buffer, offset, count);
		}

		/// <summary>
		/// WriteByte.
		/// </summary>
		/// <param name="value"></param>
		public override void WriteByte(byte value)
		{
			baseStream.WriteByte(value);
		}

		/// <summary>
		/// SetLength.
		/// </summary>
		/// <param name="value"></param>
		public override void SetLength(long value)
		{
			baseStream.SetLength(value);
		}

		/// <summary>
		/// Flush.
		/// </summary>
		public override void Flush()
		{
			baseStream.Flush();
		}

		/// <summary>
		/// Seek.
		/// </summary>
		/// <param name="offset"></param>
		/// <param name="origin"></param>
		/// <returns></returns>
		public override long Seek(long offset, SeekOrigin origin)
		{
			switch (origin)
			{
				case SeekOrigin.Begin:
					this.Position = offset;
					break;
				case SeekOrigin.Current:
					this.Position = this.Position + offset;
					break;
				case SeekOrigin.End:
					// The offset is added to Length, so a negative value seeks back from
					// the end, as in the usual Stream meaning.
					this.Position = baseStream.Length + offset;
					break;
			}

			return this.Position;
		}

		/// <summary>
		/// Reads one line into line, including its CR, LF or CRLF terminator, and returns the byte
		/// count. A full array ends the read early. At end of stream a 0xFF byte for -1 is stored
		/// and counted.
		/// </summary>
		internal int SortCommand(byte[] line)
		{
			int index = 0;
			int data = 0;

			while (index < line.Length && data != -1)
			{
				data = ReadByte();

				line[index] = (byte)data;
				index++;

				if (data == 0xD)
				{
					data = this.Peek();

					if (data == 0xA && index < line.Length)
					{
						data = ReadByte();

						// The LF is taken only when line still has room for it.
						line[index] = (byte)data;
						index++;
					}
					else
					{
						// A lone CR also ends the line.
						data = 0xA;
					}
				}

				if (data == 0xA)
				{
					break;
				}
			}

			return index;
		}

		
		/// <summary>
		/// Peek.
		/// </summary>
		/// <returns></returns>
		public override int Peek()
		{
			int data = -1;

			if (cachePosition < cacheLength)
			{
				data = cache[cachePosition];
			}
			else
			{
				// Beyond the cache the byte is read directly and the base position put back,
				// leaving the cache unchanged.
				long temp = baseStream.Position;
				data = baseStream.ReadByte();
				if (data != -1)
				{
					baseStream.Position = temp;
				}
			}

			return data;
		}
	}
}
