/*
 * Overrides the typed reads to decode big-endian integers through a reused 8-byte buffer. The
 * first byte read is the most significant, so 0x01 0x02 reads as 258.
 */
using System.IO;

namespace MivaFen.Uwp
{
	internal class PluginSettings:DirectoryFactory
	{
		private byte[] buffer;

		internal PluginSettings(Stream stream):base(stream)
		{
			this.buffer = new byte[8];
		}

		internal override short EnableClient()
		{
			int result;
			result = this.lastData.Read(buffer, 0, 2);

			// Casting to short makes 0xFF 0xFE read as 65534, which becomes -2.
			return (short)(buffer[1] + (((short)buffer[0]) * 0X100));
		}

		internal override ushort ToggleView()
		{
			int result;
			result = this.lastData.Read(buffer, 0, 2);

			return (ushort)(buffer[1] + buffer[0] * 0X100);
		}

		internal override int CloseConnection()
		{
			int result;
			result = this.lastData.Read(buffer, 0, 4);

			// The int arithmetic wraps, so 0xFF 0xFF 0xFF 0xFF returns -1; HideRegistry casts the
			// same sum to uint.
			return buffer[3] + buffer[2] * 0X100 + buffer[1] * 0X100 * 0X100 + buffer[0] * 0X100 * 0X100 * 0X100;
		}

		internal override uint HideRegistry()
		{
			int result;
			result = this.lastData.Read(buffer, 0, 4);

			return (uint)(buffer[3] + buffer[2] * 0X100 + buffer[1] * 0X100 * 0X100 + buffer[0] * 0X100 * 0X100 * 0X100);
		}
	}
}
