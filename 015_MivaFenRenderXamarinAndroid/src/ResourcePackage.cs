/*
 * Returns the rest of a stream as a byte array after a short header, and optionally complements
 * every byte according to one flag byte.
 */
namespace MivaFen.Render.Xamarin.Android
{
	using System.IO;
	using System.Security.Cryptography;

	internal class ResourcePackage
	{
		#region  static byte[] Load(long packageKey, Stream stream)

		internal static byte[] Load(long packageKey, Stream stream)
		{
			// skip the header
			for (int i = 1; i < 4; i++)
			{
				int key = stream.ReadByte();
			}

			ushort checksum = (ushort)stream.ReadByte();
			checksum = (ushort)~checksum;

			byte[] package = new byte[stream.Length - stream.Position];
			var bytesRead = stream.Read(package, 0, package.Length);

			// The flag byte is complemented first, so inversion happens when bit 0x20 is clear in
			// the stored byte.
			if ((checksum & 0x0020) != 0)
			{
				for (int i = 0; i < package.Length; i++)
				{
					package[i] = (byte)~package[i];
				}
			}
			return package;
		}

		#endregion
    }
}
