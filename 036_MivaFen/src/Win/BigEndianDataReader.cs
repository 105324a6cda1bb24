/*
 * Decodes 16- and 32-bit integers from a stream with the most significant byte first, using an
 * eight-byte buffer that each read reuses from index zero.
 */
using System.IO;

namespace MivaFen.Win
{
	internal class BigEndianDataReader : BinaryDataReader
	{
		internal BigEndianDataReader(Stream stream) : base(stream)
		{
			this.buffer = new byte[8];
		}

		internal override short ReadInt16()
		{
			int num = this.stream.Read(this.buffer, 0, 2);
			// Byte 0 is the high byte, so 0x12 then 0x34 gives 0x1234.
			return (short)(this.buffer[1] + (this.buffer[0] << 8));
		}

		internal override ushort ReadUInt16()
		{
			int num = this.stream.Read(this.buffer, 0, 2);
			return (ushort)((uint)this.buffer[1] + (uint)(this.buffer[0] << 8));
		}

		internal override int ReadInt32()
		{
			int num = this.stream.Read(this.buffer, 0, 4);
			// For example, bytes 00 00 01 02 give 258.
			return this.buffer[3] + (this.buffer[2] << 8) + (this.buffer[1] << 16) + (this.buffer[0] << 24);
		}

		internal override uint ReadUInt32()
		{
			int num = this.stream.Read(this.buffer, 0, 4);
			return (uint)(this.buffer[3] + (this.buffer[2] << 8) + (this.buffer[1] << 16) + (this.buffer[0] << 24));
		}

		private byte[] buffer;
	}
}
