/*
 * Reads a resource stream into a byte array after a 4-byte header. The fourth byte is inverted and
 * tested as flags.
 */
using System.IO;
using MivaFen;

namespace MivaFen.View.Xamarin.Mac
{
	internal class TreeNodeEditor
	{
		
		internal static byte[] UpdateView(long key, Stream stream)
        { 
			int i;
            
			//для смещения на пару байт вперед
			for(i = 1; i < 4; i++)
				stream.ReadByte();
			ushort flags = (ushort)stream.ReadByte();
			flags = (ushort)~flags;
 
            byte[] data = new byte[stream.Length - stream.Position];
            stream.Read(data, 0, data.Length);
			
            // When bit 0x20 of that byte was clear, every remaining data byte is bitwise inverted.
            if ((flags & (ushort)32) != 0)
            {
                for (int index = 0; index < data.Length; index ++)
                {
                    data[index] = (byte)~data[index];
                }
            }

            return data;
        }
		
	}
}
