/*
 * Turns a stream into a byte array: it skips three bytes, complements the fourth, and if bit 32 of
 * that result is set, inverts every remaining byte it read.
 */
using System.IO;
using MivaFen.Core.Cos;

namespace Mivoza.Graphics.Xamarin.Mac.CoreGraphics
{
    internal class SelectionCollection
    {

        public SelectionCollection()
        {
        }

        internal static byte[] SelectReference(long lineInstance, Stream sessionMap)
        {
            int i;
            for (i = 1; i < 4; i++)
            { sessionMap.ReadByte(); }
            ushort retval = (ushort)sessionMap.ReadByte();
            retval = (ushort)~retval;
            byte[] data = new byte[sessionMap.Length - sessionMap.Position];
            var valueA = sessionMap.Read(data, 0, data.Length);
            // Example: a fourth byte of 0xDF complements to a value with 0x20 set, so each byte is
            // inverted.
            if ((retval & 32) != 0)
            {
                for (int vi = 0; vi < data.Length; vi++)
                    data[vi] = (byte)~data[vi];
            }
            return data;
        }
    }
}
