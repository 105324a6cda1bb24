/*
 * Reads a resource stream that starts with a four-byte header. The fourth byte, once inverted,
 * holds a flag that says whether every remaining byte must be inverted as well.
 */
using System.IO;

namespace MivaFen.View.Xamarin.Android
{
	internal class DeploymentOptions
	{
		internal static byte[] ReadResource(long key, Stream stream)
		{
			for (int i = 1; i < 4; i++)
			{
				stream.ReadByte();
			}
			ushort flags = (ushort)stream.ReadByte();
			flags = (ushort)(~flags);
			byte[] data = new byte[stream.Length - stream.Position];
			stream.Read(data, 0, data.Length);
			if ((flags & 0x20u) != 0)
			{
				for (int j = 0; j < data.Length; j++)
				{
					data[j] = (byte)(~data[j]);
				}
			}
			return data;
		}
	}
}
