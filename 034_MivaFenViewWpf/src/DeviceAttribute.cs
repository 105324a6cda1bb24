/*
 * Holds the data part of a GIF image block: the LZW minimum code size byte and the concatenated
 * data sub-blocks that follow it.
 */
using System.IO;

namespace MivaFen.View.Wpf
{
	class DeviceAttribute
	{
		byte lzwMinimumCodeSize;
		byte[] compressedData;

		private DeviceAttribute()
		{ }

		public byte LzwMinimumCodeSize
		{
			get { return lzwMinimumCodeSize; }
			set { lzwMinimumCodeSize = value; }
		}

		public byte[] CompressedData
		{
			get { return compressedData; }
			set { compressedData = value; }
		}

        /// <summary>
        /// Reads from the current stream position; with skipData the sub-blocks are consumed but
        /// CompressedData is left null.
        /// </summary>
        internal static DeviceAttribute CloseAssistant(Stream stream, bool skipData)
		{
			DeviceAttribute data = new DeviceAttribute();
			data.Read(stream, skipData);
			return data;
		}

        private void Read(Stream stream, bool skipData)
		{
			LzwMinimumCodeSize = (byte)stream.ReadByte();
			CompressedData = IconDesigner.EnableMenuItem(stream, skipData);
		}
	}
}
