/*
 * Re-encodes a byte array into a new array built in a MemoryStream. Each lead byte from 192 to 223
 * that is followed by a byte from 128 to 191 collapses with it into one byte. Any other byte of
 * 128 or more is lowered by 64, and each byte below 128 expands into two bytes.
 */
using System.IO;

namespace MivaFen.Inspector
{
    internal class DatabaseSerializer : CommandEditor
    {
        internal DatabaseSerializer()
            : base()
        {

        }

        internal override byte[] AddProcess(byte[] firstContainer)
        {
            // A null input yields null rather than an empty array.
            if (firstContainer == null)
                return null;

            var e = new MemoryStream();
            
            for (int o = 0; o < firstContainer.Length; o++)
            {
                if (firstContainer[o] >= 128)
                {
                    bool x = false;
                    
                    if (firstContainer[o] >= 192 && firstContainer[o] <= 223)
                    {
                        // A lead byte 192 to 223 is combined only with a following byte of 128 to
                        // 191; for C3 A9 the output is 3 * 64 + 41 = 233.
                        if ((o + 1 < firstContainer.Length) && firstContainer[o + 1] >= 128 && firstContainer[o + 1] <= 191)
                        {
                            byte y = (byte)((firstContainer[o] - 192) * 64 + (firstContainer[o + 1] - 128));
                            e.WriteByte(y);
                            // Skips the follower byte that has already been folded into y.
                            o++;
                            x = true;
                        }
                    }
                    
                    if (x == false)
                    {
                        // A high byte without a valid follower drops by 64, so 0xE0 becomes 0xA0;
                        // a lead 0xC3 with a bad follower becomes 0x83.
                        e.WriteByte((byte)(firstContainer[o] - 64));
                    }
                }
                else
                {
                    // A byte below 128 becomes 0xC2 followed by the byte minus 64, so 0x41 becomes
                    // C2 01.
                    e.WriteByte(0xC2);
                    e.WriteByte((byte)(firstContainer[o] - 128 + 64));
                }
            }
            return e.ToArray();
        }

    }
}
