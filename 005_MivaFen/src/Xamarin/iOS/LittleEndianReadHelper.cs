/*
 * Reads little-endian integers from the wrapped stream through one reused buffer, lowest byte
 * first.
 */
using System.IO;

namespace MivaFen.Xamarin.iOS
{
	class LittleEndianReadHelper : ReadHelper
	{
		private byte[] buffer;

		internal LittleEndianReadHelper(Stream stream) : base(stream)
		{
			this.buffer = new byte[8];
		}

		internal override short ReadShort()
		{
			int dataLen = stream.Read(buffer, 0, 2);

			// Example: bytes 0x34, 0x12 give 0x1234, and bytes 0xff, 0xff give 65535, which the
			// short cast wraps to -1.
			return (short)(buffer[0] + buffer[1] * 0x100);
		}

		internal override ushort ReadUShort()
		{
			int dataLen = stream.Read(buffer, 0, 2);

			return (ushort)(buffer[0] + buffer[1] * 0x100);
		}

		internal override int ReadInt()
		{
			int dataLen = stream.Read(buffer, 0, 4);

			// When the top byte is 0x80 or more the sum overflows int and wraps in the default
			// unchecked context, which yields the two's-complement negative value.
			return buffer[0] + buffer[1] * 0x100 + buffer[2] * 0x10000 + buffer[3] * 0x1000000;
		}

		internal override uint ReadUInt()
		{
			int dataLen = stream.Read(buffer, 0, 4);

			return buffer[0] + buffer[1] * 0x100U + buffer[2] * 0x10000U + buffer[3] * 0x1000000U;
		}
	}
}
