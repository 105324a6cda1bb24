/*
 * Encodes a byte run as marker byte 231, a one- or two-byte length and the data, then scrambles
 * every byte after the marker with a position-dependent additive pattern; CloneDirectory gives the
 * encoded length without encoding.
 */
using System;
using MivaFen.Core;

namespace MivaFen.Mono
{
    internal class TemplateInfo : DiskInfo
    {
        internal TemplateInfo() : base()
        {
        }

        private byte Randomize(int value, int position)
        {
            // Adds a pad that depends only on position, wrapping past 255; e.g. position 1 gives
            // 298 % 255 + 1 = 44, so 10 becomes 54.
            int index = (149 * (position + 1)) % 255 + 1;
            int result = (int)value + index;

            if (result <= 255)
                return (byte)result;

            return (byte)(result - 256);
        }

        internal override byte[] BatchBuildTeltanex(byte[] data)
        {
            if (data == null) return null;
            int k = 1;
            if (data.Length > 249) k++;
            byte[] temp = new byte[1 + k + data.Length];
            temp[0] = 231;
            if (data.Length <= 249)
            {
                temp[1] = (byte)data.Length;
            }
            else
            {
                // Lengths above 249 take two bytes, e.g. 300 becomes 250 and 50.
                temp[1] = (byte)(data.Length / 250 + 249);
                temp[2] = (byte)(data.Length % 250);
            }
            Array.Copy(data, 0, temp, 1 + k, data.Length);
            // Starts at 1 so the marker byte stays unscrambled while the length bytes are
            // scrambled too.
            for (int i = 1; i < temp.Length; i++)
            {
                temp[i] = Randomize(temp[i], i);
            }
            return temp;
        }

        internal override int CloneDirectory(byte[] data)
        {
            if (data == null)
                return base.CloneDirectory(data);
            int size = 1;
            if (data.Length > 249) size++;
            return 1 + size + data.Length;
        }
    }
}
