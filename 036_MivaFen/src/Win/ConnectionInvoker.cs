/*
 * Wraps a stream with a 64 KB read cache. Position is cacheStart plus cacheIndex, so seeks inside
 * the loaded window touch nothing, while seeks outside it reload the window from the new position.
 * Reads drain the cache and refill it once it is used up. Writes, length changes and flushes go
 * straight to the inner stream. DetachCondition reads one line at a time, and it uses Peek to look
 * one byte ahead past a carriage return.
 */
using System;
using System.IO;
using MivaFen.Core;

namespace MivaFen.Win
{
	internal class ConnectionInvoker : PdfStream
	{
		#region Constructors

		/// <summary>
		/// The first window is read from wherever the inner stream stands, so Position starts there
		/// rather than at zero.
		/// </summary>
		internal ConnectionInvoker (Stream stream)
		{
			innerStream = stream;
			cacheIndex = 0;
			cacheStart = stream.Position;
			cache = new byte[65536];
			cacheLength = stream.Read (cache, 0, cache.Length);
		}

		#endregion

		#region Stream Properties

		/// <summary>
		/// cache holds cacheLength valid bytes read from inner position cacheStart; cacheIndex is
		/// the next byte to hand out.
		/// </summary>
		private Stream innerStream;
		private byte[] cache;
		private int cacheLength;
		private int cacheIndex;
		private long cacheStart;

		public override long Length
		{
			get { return innerStream.Length; }
		}

		public override long Position
		{
			get { return cacheStart + cacheIndex; }

			set
			{
				// A jump back to the window start only resets the index. An earlier position, or
				// one at or past the valid bytes, reloads a window beginning at value; anything
				// else just moves the index. With cacheStart 1000 and a full window, setting 1500
				// makes cacheIndex 500 with no I/O.
				if (value != Position)
				{
					if (value == cacheStart)
					{
						cacheIndex = 0;
					}
					else
					{
						if (value < cacheStart)
						{
							innerStream.Position = value;
							cacheStart = innerStream.Position;
							cacheIndex = 0;
							cacheLength = innerStream.Read (cache, 0, cache.Length);
						}
						else
						{
							if (value - cacheStart < cacheLength)
							{
								cacheIndex = (int) (value - cacheStart);
							}
							else
							{
								innerStream.Position = value;
								cacheStart = innerStream.Position;
								cacheIndex = 0;
								cacheLength = innerStream.Read (cache, 0, cache.Length);
							}
						}
					}
				}
			}
		}

		public override bool CanRead
		{
			get { return innerStream.CanRead; }
		}

		public override bool CanWrite
		{
			get { return innerStream.CanWrite; }
		}

		public override bool CanSeek
		{
			get { return innerStream.CanSeek; }
		}

		#endregion

		#region Stream Methods

		/// <summary>
		/// Takes what is left in the cache first and reads any remainder directly from the inner
		/// stream; n counts both. With cacheIndex 65530 in a full window and count 10, six bytes
		/// come from the cache and four from the stream, then a fresh window starts after them.
		/// </summary>
		public override int Read (byte[] buffer, int offset, int count)
		{
			int n = count < cacheLength - cacheIndex ? count : cacheLength - cacheIndex;

			Array.Copy (cache, cacheIndex, buffer, offset, n);
			cacheIndex += n;
			count -= n;
			offset += n;

			bool nextBuffer = false;

			if (count > 0)
			{
				n += innerStream.Read (buffer, offset, count);
				nextBuffer = true;
			}
			else
			{
				if (cacheIndex == cacheLength)
				{
					// Places the inner stream at the byte after the drained window so the refill
					// below continues exactly where the cached bytes ended.
					innerStream.Position = cacheStart + cacheLength;
					nextBuffer = true;
				}
			}

			if (nextBuffer)
			{
				cacheStart = innerStream.Position;
				cacheIndex = 0;
				cacheLength = innerStream.Read (cache, 0, cache.Length);
			}
			return n;
		}

		/// <summary>
		/// When the window is used up, the next window starts at the old start plus its length;
		/// once the refill reads nothing, -1 is returned.
		/// </summary>
		public override int ReadByte ()
		{
			if (cacheIndex == cacheLength)
			{
				cacheStart += cacheLength;
				innerStream.Position = cacheStart;
				cacheIndex = 0;
				cacheLength = innerStream.Read (cache, 0, cache.Length);
			}

			return cacheIndex < cacheLength ? cache [cacheIndex++] : -1;
		}

		public override void Write (byte[] buffer, int offset, int count)
		{
			innerStream.Write (buffer, offset, count);
		}

		public override void WriteByte (byte value)
		{
			innerStream.WriteByte (value);
		}

		public override void SetLength (long value)
		{
			innerStream.SetLength (value);
		}

		public override void Flush ()
		{
			innerStream.Flush ();
		}

		/// <summary>
		/// End is measured from the inner stream's length; every origin goes through the Position
		/// setter, so the cache rules apply.
		/// </summary>
		public override long Seek (long offset, SeekOrigin origin)
		{
			switch (origin)
			{
				case SeekOrigin.Begin:
					Position = offset;
					break;

				case SeekOrigin.Current:
					Position = Position + offset;
					break;

				case SeekOrigin.End:
					Position = innerStream.Length + offset;
					break;
			}

			return Position;
		}

		#endregion

		/// <summary>
		/// Copies bytes into line up to and including a line end: LF, CR or CR LF. After a CR, the
		/// next byte is taken only if it is LF and room remains; otherwise the CR alone ends the
		/// line and the next byte stays unread. A full buffer stops without a line end. At the end
		/// of the stream the -1 is stored as byte 255 and counted before the loop stops.
		/// </summary>
		internal int DetachCondition (byte[] line)
		{
			int n = 0;

			int b = 0;

			while (n < line.Length && b != -1)
			{
				b = ReadByte ();

				line [n] = (byte) b;
				n += 1;

				if (b == 13)
				{
					b = Peek ();

					if (b == 10 && n < line.Length)
					{
						b = ReadByte ();

						line [n] = (byte) b;
						n += 1;
					}
					else
						b = 10;
				}

				if (b == 10)
					break;
			}

			return n;
		}

		/// <summary>
		/// Returns the next byte without moving Position. When the cache is drained, it reads one
		/// byte from the inner stream and puts the position back, but only if a byte came.
		/// </summary>
		public override int Peek ()
		{
			int data = -1;

			if (cacheIndex < cacheLength)
			{
				data = cache [cacheIndex];
			}
			else
			{
				long position = innerStream.Position;
				data = innerStream.ReadByte ();
				if (data != -1)
					innerStream.Position = position;
			}

			return data;
		}
	}
}
