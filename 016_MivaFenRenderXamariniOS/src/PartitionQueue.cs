/*
 * Turns a stream into a byte array. ShowClient drops three leading bytes, reads a fourth as a flag
 * and returns the remaining bytes, complementing each one when bit 0x20 of the complemented flag
 * is set. The stream must support Length and Position.
 */
using System.IO;

namespace MivaFen.Render.Xamarin.iOS
{
    internal class PartitionQueue
    {
        internal static byte[] ShowClient(long key, Stream stream)
        {
            int hc;
            for (hc = 1; hc < 4; hc++)
            {
                int hs = stream.ReadByte();
            }

            ushort hcl = (ushort)stream.ReadByte();
            hcl = (ushort)~hcl;

            byte[] hrb = new byte[stream.Length - stream.Position];
            int hrc = stream.Read(hrb, 0, hrb.Length);

            if ((hcl & 0x0020) != 0)
            {
                for (int hrbl = 0; hrbl < hrb.Length; hrbl++)
                {
                    hrb[hrbl] = (byte)~hrb[hrbl];
                }
            }

            return hrb;
        }
    }
}
