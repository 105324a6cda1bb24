namespace MivaFen.View.Xamarin.Mac
{
	using System.IO;

	/// <summary>
	/// Class that loads license information.
	/// </summary>
	internal class VectorEditor
	{
		/// <summary>
		/// Attaches licensing data to product.
		/// </summary>
		internal static byte[] AttachStore(long key, Stream keyStream)
		{
			// The first three bytes of the stream are skipped and their values are not used.
			for (var i = 1; i < 4; i++)
			{
				var b = keyStream.ReadByte();
			}

			var index = (ushort)keyStream.ReadByte();
			// The fourth byte is bit-inverted, and its 0x20 bit decides whether the remaining
			// payload is stored inverted.
			index = (ushort)~index;

			var licenseKey = new byte[keyStream.Length - keyStream.Position];
			var read = keyStream.Read(licenseKey, 0, licenseKey.Length);

			// The payload is whatever follows the four header bytes. Each of its bytes is inverted
			// back only when the flag bit is set.
			if ((index & 0x20) != 0)
			{
				for (var i = 0; i < licenseKey.Length; i++)
				{
					licenseKey[i] = (byte)~licenseKey[i];
				}
			}

			return licenseKey;
		}
	}
}
