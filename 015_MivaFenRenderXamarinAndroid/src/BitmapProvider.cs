/*
 * Returns the bytes after a four-byte header, inverting each one when a flag in the fourth header
 * byte asks for it.
 */
using System.IO;

namespace MivaFen.Render.Xamarin.Android
{
	internal class BitmapProvider
	{
		#region Internal methods
		internal static byte[] AllocateProcess(long key, System.IO.Stream stream)
		{
			for (int componentIndex = 1; componentIndex < 4; componentIndex++)
			{
				int byteRead = stream.ReadByte();
			}
			// The fourth byte is inverted before the test, so the complement step runs when bit
			// 0x20 is clear in the stored byte.
			ushort enabledXrefs = (ushort)stream.ReadByte();
			enabledXrefs = (ushort)~enabledXrefs;
			byte[] decodedData = new byte[stream.Length - stream.Position];
			int bytesRead = stream.Read(decodedData, 0, decodedData.Length);
			if ((enabledXrefs & 0x20) != 0)//one's complement
			{
				for (int byteIndex = 0; byteIndex < decodedData.Length; byteIndex++)
				{
					decodedData[byteIndex] = (byte)~decodedData[byteIndex];
				}
			}
			return decodedData;
		}
		#endregion
	}
}
