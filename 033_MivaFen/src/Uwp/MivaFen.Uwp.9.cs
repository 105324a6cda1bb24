/*
 * Provides three helpers: a key lookup over two parallel arrays, a bit reader that moves on to a
 * queued second stream when the current one runs out, and a stream wrapper that shows a
 * fixed-length window of another stream. The bit reader keeps one partly read byte in currentByte
 * and hands out its unread low bits from the top down. The window stream keeps its own position
 * relative to startOffset and moves the base stream to match whenever that position is set.
 */
using System;

namespace MivaFen.Uwp
{	
	internal partial class ComponentScope
	{
		private static string[] keys;
		private static string[] values;

		/// <summary>
		/// Returns the entry of values at the index where name sits in keys, or an empty string
		/// when name is absent or values is shorter than keys.
		/// </summary>
		internal static string ShowDirectory(string name)
		{
			string ret = "";
			int index = Array.IndexOf(keys, name);
			if (index >= 0)
			{
				if (index < values.Length )
				{
					ret = values[index];
				}
			}
	
			return ret;
		}
	}
	
	internal class ReferenceTree : MivaFen.Core.BitStreamReader
	{
		private System.IO.Stream pendingStream;
		private int bitsAvailable;
		private int currentByte;

		internal ReferenceTree()
		{
		}
	
		public ReferenceTree(System.IO.Stream input) : base(input)
		{
		}

		/// <summary>
		/// With no current stream, source becomes the current stream; otherwise it is queued and
		/// replaces any stream queued before.
		/// </summary>
		internal override void CleanSymbol(System.IO.Stream source)
		{
			if (this.stream == null)
			{
				stream = source;
				pendingStream = null;
				return;
			}
			this.pendingStream = source;
		}
	
		public override int ReadBits(int bitCount)
		{
			int ret;
			// Example: currentByte 0xB5 with 4 bits unread (0101) and bitCount 3 leaves
			// bitsAvailable 1 and returns (0xB5 >> 1) & 7 = 2, the bits 010.
			if (bitCount <= this.bitsAvailable)
			{
				this.bitsAvailable -= bitCount;
				ret = ((this.currentByte >> this.bitsAvailable) & ((1 << bitCount) - 1));
			}
			else
			{
				long availableBits = ((this.stream.Length - this.stream.Position) * 8) + this.bitsAvailable;
				// Returns -1 without consuming any bits when too few bits remain and no stream is
				// queued.
				if (bitCount > availableBits && this.pendingStream == null)
				{
					ret = -1;
				}
				else
				{
					// Leftover bits go first, then whole bytes while more than 8 bits are still
					// needed, then one new byte whose unused low bits stay buffered; for 12 bits
					// with 3 buffered, one full byte is read, then 1 bit from the next.
					ret = (this.currentByte & ((1 << this.bitsAvailable) - 1));
					bitCount -= this.bitsAvailable;
					this.bitsAvailable = 0;
	
					for (; bitCount > 8; bitCount -= 8)
					{
						int temp = this.stream.ReadByte();
						// When the current stream ends, the queued stream becomes current and the
						// read is retried there.
						if (temp == -1)
						{
							this.stream = this.pendingStream;
							this.pendingStream = null;
							temp = this.stream.ReadByte();
						}
						ret = ((ret << 8) | (byte)temp);
					}
					if (bitCount > 0)
					{
						this.currentByte = this.stream.ReadByte();
						if (this.currentByte == -1)
						{
							this.stream = this.pendingStream;
							this.pendingStream = null;
							this.currentByte = this.stream.ReadByte();
						}
						this.bitsAvailable = 8 - bitCount;
						ret = ((ret << bitCount) | (this.currentByte >> this.bitsAvailable));
					}
				}
			}
			return ret;
		}
	}
	
	internal class ReferenceList : MivaFen.Core.PdfStream
	{
		private System.IO.Stream baseStream;
		private long position;
		private long startOffset;
		private long length;

		/// <summary>
		/// The window begins wherever source is positioned now, so source must already sit at the
		/// window's first byte.
		/// </summary>
		internal ReferenceList(System.IO.Stream source, long streamLength)
		{
			this.baseStream = source;
			this.length = streamLength;
			this.position = 0;
			this.startOffset = source.Position;
		}

		public override long Length
		{
			get
			{
				return this.length;
			}
		}

		public override long Position
		{
			get
			{
				return this.position;
			}
			set
			{
				if (value != Position)
				{
					// Targets at or past length are ignored, so position never leaves the window.
					if (value < this.length)
					{
						this.position = value;
						long newPosition = this.baseStream.Seek(this.startOffset + this.position, System.IO.SeekOrigin.Begin);
					}
				}
			}
		}

		public override bool CanRead
		{
			get
			{
				return this.baseStream.CanRead;
			}
		}

		public override bool CanWrite
		{
			get
			{
				return this.baseStream.CanWrite;
			}
		}

		public override bool CanSeek
		{
			get
			{
				return this.baseStream.CanSeek;
			}
		}

		public override int Read(byte[] buffer, int offset, int count)
		{
			// Shortens count so a read never runs past the window's end.
			if (this.position + count > this.length)
			{
				count = ((int)(this.length - this.position));
			}
			int num = this.baseStream.Read(buffer, offset, count);
			this.position += num;
			return num;
		}

		public override int ReadByte()
		{
			if (this.position < this.length)
			{
				this.position += 1;
				return this.baseStream.ReadByte();
			}
			return -1;
		}

		public override void Write(byte[] buffer, int offset, int count)
		{
			this.baseStream.Write(buffer, offset, count);
		}

		public override void WriteByte(byte value)
		{
			this.baseStream.WriteByte(value);
		}

		public override void SetLength(long value)
		{
			// Changes only the window's length; the base stream is untouched.
			this.length = value;
		}

		public override void Flush()
		{
			this.baseStream.Flush();
		}

		public override long Seek(long offset, System.IO.SeekOrigin origin)
		{
			switch (origin)
			{
			case System.IO.SeekOrigin.Begin:
				this.Position = offset;
				break;
			case System.IO.SeekOrigin.Current:
				this.Position += offset;
				break;
			case System.IO.SeekOrigin.End:
				this.Position = this.length + offset;
				break;
			}
			return Position;
		}
	}
	
}
