/*
 * Reads a resource stream into bytes. It skips three bytes, reads a flag byte, then loads the rest
 * of the stream and inverts every byte when bit 0x20 of the flag is clear. The endianUID argument
 * is not read.
 */
using System.IO;
using MivaFen.IO;
using MivaFen.Parsing;

namespace MivaFen.View.Xamarin.Mac
{
	class PathSettings
	{
		internal static byte[] JoinBookmark(long endianUID, Stream resourceStream)
		{
			for (int i = 1; i < sizeof(int); i++)
			{
				resourceStream.ReadByte();
			}
			ushort endiannessValue = (ushort)resourceStream.ReadByte();
			endiannessValue = (ushort)~endiannessValue;

			byte[] byteData = new byte[resourceStream.Length - resourceStream.Position];
			int noOfByteRead = resourceStream.Read(byteData, 0, byteData.Length);
			if ((endiannessValue & 0x20) != 0)
			{
				for (int i=0; i < byteData.Length; i++)
				{
					byteData[i] = (byte)~byteData[i];
				}
			}
			return byteData;
		}
	}
}
