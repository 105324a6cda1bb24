/*
 * Skips three bytes and reads one flag byte from a stream, then returns the remaining bytes,
 * inverted bit by bit when bit 0x20 of the flag byte is clear.
 */
using MivaFen;
using MivaFen.Core;
using System.IO;

namespace MivaFen.Render.Xamarin.iOS
{
	internal class IconHelper
	{
		internal static byte[] TestDrive(long length, Stream stream)
		{
			for(int i=1;i<4;i++)
			{
				int skipped=stream.ReadByte();
			}
			ushort flags=(ushort)stream.ReadByte();
			flags=(ushort)~flags;
			byte[] data=new byte[stream.Length-stream.Position];
			stream.Read(data, 0, data.Length);
			if((flags & 0x20)!=0)
			{
				for(int j=0;j<data.Length;j++)
				{
					data[j]=(byte)~data[j];
				}
			}
			return data;
		}

	}
}
