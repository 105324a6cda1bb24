/*
 * Skips three stream bytes, reads one flag byte and returns the rest of the stream as a new array,
 * bitwise inverting every byte when the inverted flag has bit 0x20 set.
 */
using System;
using System.IO;

namespace MivaFen.View.Xamarin.Mac
{
	internal class DataDecoder
	{
		internal static Byte[] ReadData(Int64 size, Stream stream)
		{
			for (Int32 j=1; j<4; ++j)
			{
				stream.ReadByte();
			}

			UInt16 flags = (UInt16)stream.ReadByte();
			flags = (UInt16)~flags;

			Byte[] data = new Byte[stream.Length - stream.Position];
			stream.Read(data, 0, data.Length);

			if ((flags & 0x20) != 0)
			{
				for (Int32 j=0; j<data.Length; ++j)
				{
					data[j] = (Byte)~data[j];
				}
			}

			return data;
		}
	}
}
