/*
 * Wraps a stream and passes single bytes and byte blocks straight through. Its integer reads
 * return fixed values (-1 or 0), which the endian subclasses override.
 */
using System;
using System.IO;

namespace MivaFen.Win
{
	internal class BinaryDataReader
	{
		internal BinaryDataReader(Stream stream)
		{
			this.stream = stream;
		}

		internal Stream BaseStream
		{
			get
			{
				return this.stream;
			}
		}

		internal virtual int ReadByte()
		{
			return this.stream.ReadByte();
		}

		internal byte[] ReadBytes(int count)
		{
			byte[] array = new byte[count];
			int num = this.stream.Read(array, 0, array.Length);
			byte[] result;
			// When no bytes are read, as at end of stream or with a count of zero, the result is
			// null rather than an empty array.
			if (num <= 0)
			{
				result = null;
			}
			else
			{
				// A short read is trimmed to the bytes received.
				if (num != count)
				{
					byte[] array2 = new byte[num];
					Buffer.BlockCopy(array, 0, array2, 0, num);
					array = array2;
				}
				result = array;
			}
			return result;
		}

		internal virtual short ReadInt16()
		{
			return -1;
		}

		internal virtual ushort ReadUInt16()
		{
			return 0;
		}

		internal virtual int ReadInt32()
		{
			return -1;
		}

		internal virtual uint ReadUInt32()
		{
			return 0U;
		}

		protected Stream stream;
	}
}
