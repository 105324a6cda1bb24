/*
 * Loads an embedded manifest resource into a byte array once, in ResourceStrings' static
 * constructor, and reads length-prefixed strings out of it by byte offset. ResourceDecoder does
 * the load. It skips a fixed header, reads a flag byte, and may invert every remaining byte before
 * returning them.
 */
using CoreGraphics;
using System;
using MivaFen;
using MivaFen.Graphics;

namespace MivaFen.View.Xamarin.Mac
{
    internal class ResourceStrings
    {
        internal static byte[] Data;
        static ResourceStrings()
        {
            if (Data == null)
            {
                string name = "WGZpbml1bS5QZGYuVmlldy5YYW1hcmluLk1hYyQ=";
                byte[] data = Convert.FromBase64String(name);
                name = System.Text.Encoding.UTF8.GetString(data, 0, data.Length);
                System.IO.Stream stream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(name);
                Data = ResourceDecoder.Decode(97, stream);
            }
        }

        /// <summary>
        /// Reads a length prefix at position. A clear high bit means a 1-byte length (0 to 127).
        /// High bits 10 mean 2 bytes carrying 14 length bits, and high bits 11 mean 4 bytes
        /// carrying 30 length bits. For example, the prefix 0x81 0x02 gives length 0x102, which is
        /// 258 bytes read from position+2. The length counts bytes of UTF-16 little-endian text,
        /// two per character.
        /// </summary>
        internal static string GetString(int position)
        {
            int length = 0;
            if ((Data[position] & (1 << 7)) == 0)
            {
                length = Data[position];
                position++;
            }
            else if ((Data[position] & (1 << 6)) == 0)
            {
                length = (Data[position] & ~(1 << 7)) << 8;
                length |= Data[position + 1];
                position += 2;
            }
            else
            {
                length = (Data[position] & ~((1 << 7) + (1 << 6))) << 24;
                length |= Data[position + 1] << 16;
                length |= Data[position + 2] << 8;
                length |= Data[position + 3];
                position += 4;
            }
            if (length < 1)
                return string.Empty;
            string sValue = System.Text.Encoding.Unicode.GetString(Data, position, length);
            return sValue;
        }
    }

    internal class ResourceDecoder
    {
        internal static byte[] Decode(long sliceSize, System.IO.Stream resStream)
        {
            // Skips three header bytes; the fourth byte is the flag byte read next.
            for (int i = 1; i < 4; ++i)
                resStream.ReadByte();

            ushort interlockingBits = (ushort)resStream.ReadByte();
            interlockingBits = (ushort)~interlockingBits;

            byte[] data = new byte[resStream.Length - resStream.Position];
            int read = resStream.Read(data, 0, data.Length);


            // Bit 5 of the inverted flag byte, which is a clear bit 5 in the stored byte, decides
            // whether every data byte is complemented.
            if (0 != (interlockingBits & (1 << 5)))
                for (int i = 0; i < data.Length; ++i)
                    data[i] = (byte)~data[i];



            return data;
        }
    }
}
