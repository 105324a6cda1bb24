using System.IO;

namespace MivaFen.View.Xamarin.Android
{
	/// <summary>
	/// Reads and decodes embedded resource data.
	/// </summary>
	internal class ResourceReader
	{
		/// <summary>
		/// Reads resource data that follows the resource header.
		/// </summary>
		/// <param name="id">Resource identifier.</param>
		/// <param name="stream">Stream that contains the resource.</param>
		/// <returns>Decoded resource data.</returns>
		internal static byte[] ReadResource(long id, Stream stream)
		{
			int index;
			// The first three bytes of the header are read and ignored.
			for (index = 1; index < 4; index++)
			{
				int skipped = stream.ReadByte();
			}

			ushort flags = (ushort)stream.ReadByte();
			// The flag byte is stored inverted, so bits are tested after complementing it.
			flags = (ushort)~flags;

			byte[] target = new byte[stream.Length - stream.Position];
			// Assumes a seekable stream and that one Read call returns all remaining bytes.
			stream.Read(target, 0, target.Length);

			// When this flag is set, every data byte is stored bitwise-inverted and is restored
			// here.
			if ((flags & 0x20) != 0)
			{
				for (int i = 0; i < target.Length; i++)
				{
					target[i] = (byte)~target[i];
				}
			}

			return target;
		}
	}
}
