/*
 * Base reader over a Stream. Byte reads pass straight through and ReadBytes returns what one Read
 * call yields. The multi-byte integer readers return fixed values (-1 or 0) unless a subclass such
 * as LittleEndianReadHelper overrides them.
 */
using System;
using System.IO;

namespace MivaFen.Xamarin.iOS
{
	class ReadHelper
	{
		protected Stream stream;

		internal ReadHelper(Stream stream)
		{
			this.stream = stream;
		}

		internal Stream Stream
		{
			get { return stream; }
		}

		internal virtual int ReadByte()
		{
			return stream.ReadByte();
		}

		/// <summary>
		/// Uses one Read call only. It returns null when that call returns nothing, which includes
		/// a count of 0, and a shorter array after a short read. Example: count 8 with 3 bytes left
		/// gives a 3-byte array.
		/// </summary>
		internal byte[] ReadBytes(int count)
		{
			byte[] bytes = new byte[count];
			int readLen = stream.Read(bytes, 0, bytes.Length);

			if(readLen <= 0)
			{
				return null;
			}

			if(readLen != count)
			{
				byte[] streamBytes = new byte[readLen];
				System.Buffer.BlockCopy(bytes, 0, streamBytes, 0, readLen);
				bytes = streamBytes;
			}

			return bytes;
		}

		internal virtual short ReadShort()
		{
			return -1;
		}

		internal virtual ushort ReadUShort()
		{
			return 0;
		}

		internal virtual int ReadInt()
		{
			return -1;
		}

		internal virtual uint ReadUInt()
		{
			return 0;
		}
	}
}
