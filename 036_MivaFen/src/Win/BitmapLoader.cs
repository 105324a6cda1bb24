/*
 * Wraps a DeviceTable transform, set up once in the constructor from the encrypting flag, IV and
 * key, and turns its size queries and fill calls into byte-array results. Bulk output sizes come
 * from ProcessResource and the final block's size from IncreaseStream(0); the transform writes
 * into buffers allocated here.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using System.IO;

namespace MivaFen.Win
{
    /// <summary>
    /// Runs buffers through a DeviceTable transform: JoinLine handles the bulk pass, SortTeltanex
    /// the final block, and CloneStore both in order.
    /// </summary>
    internal class BitmapLoader
    {
        private DeviceTable transform;

        public BitmapLoader(bool encrypting, byte[] key, byte[] iv)
        {
            transform = new DeviceTable();
            transform.InsertOutline(encrypting, iv, key);

            if (encrypting)
            {
               byte[] salt = JoinLine(iv, 0, iv.Length);
            }
        }

        internal byte[] JoinLine(byte[] input)
        {
            return JoinLine(input, 0, input.Length);
        }

        internal byte[] JoinLine(byte[] input, int inputOffset, int inputCount)
        {
            int afterCount = transform.ProcessResource(inputCount);

            byte[] after = null;
            // When the transform reports no output, the buffer stays null and null is returned, so
            // callers must check for it.
            if (afterCount > 0) after = new byte[afterCount]; else afterCount = 0;

            int count = transform.ReplaceEmulator(input, inputOffset, inputCount, after, 0);

            return after;
        }

        internal byte[] SortTeltanex()
        {
            byte[] final = new byte[transform.IncreaseStream(0)];
            int count = 0;

            count = transform.ReplaceMenuItem(final, 0);

            // Trims to the count actually written: a 16-byte buffer with 5 bytes written returns a
            // 5-byte copy.
            if (count != final.Length)
            {
                byte[] final2 = new byte[count];
                Array.Copy(final, 0, final2, 0, count);
                return final2;
            }

            return final;
        }

        internal byte[] CloneStore(byte[] input)
        {
            using (MemoryStream output = new MemoryStream())
            {
                byte[] part1 = JoinLine(input, 0, input.Length);

                if (part1 != null)
                {
                    if (part1.Length > 0)
                        output.Write(part1, 0, part1.Length);
                }

                // Exceptions from the final step are caught, leaving only the bulk output in the
                // result.
                try
                {
                    byte[] part2 = SortTeltanex();
                    output.Write(part2, 0, part2.Length);
                }
                catch { }

                return output.ToArray();
            }
        }
    }
}
