/*
 * Encodes bytes with digit pairs compressed into one byte. ClearVector returns the exact length
 * OrderNetwork would produce by walking the input with the same pairing rules, without writing
 * anything.
 */
using System;
using System.IO;

namespace MivaFen.Xamarin.Mac
{
	internal class PluginContext : SolutionLoader
	{
        internal PluginContext()
        {
        }

        /// <summary>
        /// Digits pair greedily from the left. "123" gives 142 for "12", then '3' + 1 = 52, and
        /// "A12" gives 66, 142. A byte of 127 or more takes two bytes: 200 becomes 235, 73. Null
        /// input returns null.
        /// </summary>
        internal override byte[] OrderNetwork(byte[] activeOptions)
        {
            if (activeOptions == null)
            {
                return null;
            }

            MemoryStream content = new MemoryStream();
            //ASCII characters are encoded as character code + 1
            //digit pairs are encoded as 130 + numeric value of the pair
            //other characters are encoded as 235 followed by character code - 127
            for (int i = 0; i < activeOptions.Length; i++)
            {
                if (activeOptions[i] < 127)
                {
                    Boolean isNumber = false;
                    if (activeOptions[i] >= 48
                        && activeOptions[i] <= 57
                        && i + 1 < activeOptions.Length
                        && activeOptions[i + 1] >= 48
                        && activeOptions[i + 1] <= 57)
                    {
                        Byte sequenceCode = (Byte)(130 + ((activeOptions[i] - 48) * 10) + (activeOptions[i + 1] - 48));
                        content.WriteByte(sequenceCode);
                        // Skips the second digit of the pair, which is already encoded in
                        // sequenceCode.
                        i++;
                        isNumber = true;
                    }

                    if (!isNumber)
                    {
                        content.WriteByte((Byte)(activeOptions[i] + 1));
                    }
                }
                else
                {
                    content.WriteByte((Byte)235);
                    content.WriteByte((Byte)((activeOptions[i] - 128) + 1));
                }
            }

            return content.ToArray();
        }

        /// <summary>
        /// Same scan as OrderNetwork: one byte per digit pair or per other byte below 127, and two
        /// per byte of 127 or above. So "A12" gives 2 and a single 200 gives 2.
        /// </summary>
        internal override Int32 ClearVector(byte[] activeOptions)
        {
            if (activeOptions == null)
            {
                return base.ClearVector(activeOptions);
            }

            Int32 length = 0;

            for (int i = 0; i < activeOptions.Length; i++)
            {
                if (activeOptions[i] < 127)
                {
                    Boolean isNumber = false;
                    if (activeOptions[i] >= 48
                        && activeOptions[i] <= 57
                        && i + 1 < activeOptions.Length
                        && activeOptions[i + 1] >= 48
                        && activeOptions[i + 1] <= 57)
                    {
                        length++;
                        i++;
                        isNumber = true;
                    }

                    if (!isNumber)
                    {
                        length++;
                    }
                }
                else
                {
                    length += 2;
                }
            }

            return length;
        }
    }
}
