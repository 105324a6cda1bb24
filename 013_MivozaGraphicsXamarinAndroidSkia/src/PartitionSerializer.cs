namespace Mivoza.Graphics.Xamarin.Android.Skia
{
	using System.IO;

	internal class PartitionSerializer
	{
		/// <summary>
		/// Skips three header bytes and reads the fourth as a flag byte, which is inverted. If bit
		/// 0x20 of the inverted flag is set, that is, clear in the stored byte, every remaining
		/// byte is inverted. The stream must be seekable, because the buffer size comes from Length
		/// minus Position.
		/// </summary>
		internal static byte[] ConnectForm(long key, Stream stream)
		{
			int headerIndex;
			for (headerIndex = 1; headerIndex < 4; headerIndex++)
			{
				stream.ReadByte();
			}
			var flags = (ushort)stream.ReadByte();
			flags = (ushort)(~flags);
			var data = new byte[stream.Length - stream.Position];
			int bytesRead = stream.Read(data, 0, data.Length);
			if ((flags & 0x20) != 0)
			{
				for (int index = 0; index < data.Length; index++)
				{
					data[index] = (byte)(~data[index]);
				}
			}

			return data;
		}
	}
}
