/*
 * Skips three bytes of the stream, then reads and bitwise-complements the fourth. It returns the
 * rest of the stream, inverting every returned byte when bit 0x20 of that complemented value is
 * set.
 */
using System.IO;

namespace Mivoza.Graphics.Xamarin.Mac.CoreGraphics
{
	internal class AssistantSettings
	{
		public AssistantSettings()
		{
		}
		internal static byte[] AttachStore(long seed, Stream stream)
		{
		    int s;
		    for (s = 1; s < 4; s++)
		    {
		        stream.ReadByte();
		    }
		    ushort length = (ushort)stream.ReadByte();

		    length = (ushort)~(length);
		    byte[] temp = new byte[stream.Length - stream.Position];

		    int l = stream.Read(temp, 0, temp.Length);

		    if ((length & 0x20) != 0)
		    {
		        for (int i = 0; i < temp.Length; i++)
		        {
		            temp[i] = (byte)~(temp[i]);
		        }
		    }
		    return temp;
		}
	}
}
