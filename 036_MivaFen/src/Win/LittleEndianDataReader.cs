/*
 * Decodes 16- and 32-bit integers from a stream with the least significant byte first. FillBuffer
 * gathers each value's bytes into a reused eight-byte buffer before they are combined.
 */
using System.IO;

namespace MivaFen.Win
{
	internal class LittleEndianDataReader : BinaryDataReader
	{
		internal LittleEndianDataReader(Stream stream) : base(stream)
		{
			this.buffer = new byte[8];
		}

		internal override short ReadInt16()
		{
			this.FillBuffer(2);
			return (short)((int)this.buffer[0] + ((int)this.buffer[1] << 8));
		}

		internal override ushort ReadUInt16()
		{
			this.FillBuffer(2);
			return (ushort)((uint)this.buffer[0] + (uint)(this.buffer[1] << 8));
		}

		internal override int ReadInt32()
		{
			this.FillBuffer(4);
			// For example, bytes 02 01 00 00 give 258.
			return (int)this.buffer[0] + ((int)this.buffer[1] << 8) + ((int)this.buffer[2] << 16) + ((int)this.buffer[3] << 24);
		}

		internal override uint ReadUInt32()
		{
			this.FillBuffer(4);
			return (uint)((uint)this.buffer[0] + (uint)(this.buffer[1] << 8) + (uint)(this.buffer[2] << 16) + (uint)(this.buffer[3] << 24));
		}

		/// <summary>
		/// Loops because Stream.Read may return fewer bytes than asked. A zero return before count
		/// bytes arrive throws EndOfStreamException instead of decoding a partial value.
		/// </summary>
		private void FillBuffer(int count)
		{
			int offset = 0;
			while (offset < count)
			{
				int num = this.stream.Read(this.buffer, offset, count - offset);
				if (num <= 0)
				{
					throw new EndOfStreamException();
				}
				offset += num;
			}
		}

		private byte[] buffer;
	}
}
