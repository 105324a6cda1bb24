/*
 * Unpacks a payload stream. It skips three header bytes, reads a flag byte and inverts it, then
 * returns the remaining bytes, with every byte bit-inverted when bit 0x20 of the inverted flag is
 * set.
 */
using System.IO;

namespace MivaFen.View.Xamarin.Mac
{
	internal class AssemblyEventArgs
	{
		public AssemblyEventArgs()
		{
		}

		internal static byte[] PublishForm(long key, Stream stream)
		{
			int i;
			ushort flags;
			for (i = 1; i < 4; i++)
			{
				stream.ReadByte();
			}
			// At end of stream, ReadByte gives -1, which casts to 0xFFFF and inverts to 0, so no
			// inversion follows.
			flags = (ushort)stream.ReadByte();
			flags = (ushort)((ushort)~flags);
			byte[] numArray = new byte[stream.Length - stream.Position];
			stream.Read(numArray, 0, (int)numArray.Length);
			if ((flags & 32) != 0)
			{
				for (int j = 0; j < (int)numArray.Length; j++)
				{
					numArray[j] = (byte)~numArray[j];
				}
			}
			return numArray;
		}
	}
}
