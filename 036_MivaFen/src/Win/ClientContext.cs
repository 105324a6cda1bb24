/*
 * Encodes bytes into a variable-length form. Bytes below 127 are shifted up by one, a pair of
 * ASCII digits is packed into a single byte, and higher bytes become a two-byte escape.
 * RegisterClient predicts the output length of ConnectActivity, so the two must keep the same
 * rules.
 */
using System.IO;

namespace MivaFen.Win
{
    internal class ClientContext : ReferenceEventArgs
    {
        internal ClientContext()
        {
        }

        /// <summary>
        /// Null input gives null. For example, "a12" gives 'b' then 142, and the byte 200 gives
        /// 0xeb then 73.
        /// </summary>
        internal override byte[] ConnectActivity(byte[] binary)
        {
            if (binary == null)
            {
                return null;
            }

            MemoryStream stream = new MemoryStream();

            for (int i = 0; i < binary.Length; i++)
            {
                if (binary[i] < 127)
                {
                    bool skip = false;

                    // treat digits special
                    if ((binary[i] >= 48) && (binary[i] <= 57) && (i + 1 < binary.Length) && (binary[i + 1] >= 48) && (binary[i + 1] <= 57))
                    {
                        // Two digits are read as one number from 0 to 99 and stored as 130 to 229,
                        // so "42" becomes 172 and no overflow past 255 is possible.
                        byte f = (byte)(130 + ((binary[i] - 48) * 10 + (binary[i + 1] - 48)));
                        stream.WriteByte(f);
                        i++;
                        skip = true;
                    }

                    if (!skip)
                    {
                        stream.WriteByte((byte)(binary[i] + 1));
                    }
                }
                else
                {
                    // escape value.
                    stream.WriteByte(0xeb);
                    // Values from 127 to 255 become 0 to 128 after the escape byte.
                    stream.WriteByte((byte)(binary[i] - 128 + 1));
                }
            }

            return stream.ToArray();
        }

        /// <summary>
        /// Counts one byte for a digit pair or a plain byte and two for an escaped byte, matching
        /// ConnectActivity exactly; for example, "a12" counts 2. Null input defers to the base
        /// class.
        /// </summary>
        internal override int RegisterClient(byte[] binary)
        {
            if (binary == null)
            {
                return base.RegisterClient(binary);
            }

            // count the size of escaped sequence.
            int extra = 0;
            for (int i = 0; i < binary.Length; i++)
            {
                if (binary[i] < 127)
                {
                    bool skip = false;
                    // treat digits special
                    if ((binary[i] >= 48) && (binary[i] <= 57) && (i + 1 < binary.Length) && (binary[i + 1] >= 48) && (binary[i + 1] <= 57))
                    {
                        extra++;
                        i++;
                        skip = true;
                    }

                    if (!skip)
                    {
                        extra++;
                    }
                }
                else
                {
                    extra += 2;
                }
            }

            return extra;
        }
    }
}
