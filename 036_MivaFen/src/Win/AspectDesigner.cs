/*
 * Static byte and string helpers for parsing and writing delimited name tokens. SplitClient finds
 * a byte pattern in a buffer and ViewReference compares byte ranges. ToggleDialog and AddSolution
 * classify characters so that UncheckAddin knows which ones to escape, and ExtractFile reverses
 * '#'-hex escapes. The other helpers fill buffers, make random bytes or strings, and map a name
 * onto an enum value.
 */
namespace MivaFen.Win {using System; using System.Collections.Generic;
    using System.Text; using System.Globalization; using System.Security.Cryptography;
    
    internal class AspectDesigner
    {private AspectDesigner() { } 
        
        /// <summary>
        /// RemoveDrive indexes this with random.Next(62), so it must hold at least 62 characters.
        /// </summary>
        private static string alphanumericCharacters = SymbolStream.SplitClient(449899);
        
        /// <summary>
        /// Returns the first index at or after startIndex where pattern occurs in data, or -1,
        /// comparing from the pattern's last byte backwards. An empty pattern returns startIndex at
        /// once.
        /// </summary>
        internal static int SplitClient(byte[] data, int startIndex, byte[] pattern)
        {int position = 0;
            // Bytes not in the pattern keep 0. A byte that occurs twice keeps the distance of its
            // last occurrence from the end.
            byte[] shiftTable = new byte[256];
            for (position = 0; position < pattern.Length; position++)
            {
                shiftTable[pattern[position]] = (byte)(pattern.Length - position - 1);
            }
            position = startIndex;
            while (position <= data.Length - pattern.Length)
            {int index = pattern.Length - 1;
                while (index >= 0 && pattern[index] == data[position + index])
                {
                    index--;
                }
                if (index < 0)
                {
                    return position;
                }
                // For pattern "abc" (a=2, b=1, c=0), a mismatch at index 2 on data byte 'a' shifts
                // by 2-3+1+2 = 2, which lines that 'a' up with the pattern's 'a'. A shift below 1
                // is raised to 1 so the loop always advances.
                position += Math.Max(shiftTable[data[position + index]] - pattern.Length + 1 + index, 1);
            }
            return -1;
        }
        
        /// <summary>
        /// A count of 0 returns true. There is no bounds check, so offsets plus count must fit both
        /// arrays.
        /// </summary>
        internal static bool ViewReference(byte[] first, int firstOffset, byte[] second, int secondOffset, int count)
        {bool equal = true;
            for (int i = 0; i < count; i++)
            {if (first[firstOffset + i] != second[secondOffset + i])
                {
                    equal = false;
                    break;
                }
            }
            return equal;
        }
        
        internal static bool ToggleDialog(int character)
        {if (character == 0 || character == '\t' || character == '\n' || character == '\f' || character == '\r' || character == ' ')
            {
                return true;
            }
            return false;
        }
        
        internal static bool AddSolution(int character)
        {if (character == '(' || character == ')' || character == '<' || character == '>' || character == '[' || character == ']' || character == '{' || character == '}' || character == '/')
            {
                return true;
            }
            return false;
        }
        
        internal static string UncheckAddin(string name)
        {return UncheckAddin(name, false);
        }
        
        /// <summary>
        /// With hasPrefix, name[0] is replaced by the prefix string. Delimiters, whitespace, '#',
        /// '%' and chars above 127 are written through the format string as their low byte.
        /// </summary>
        internal static string UncheckAddin(string name, bool hasPrefix)
        {StringBuilder result = new StringBuilder(hasPrefix ? SymbolStream.SplitClient(525) : "");
            for (int i = hasPrefix ? 1 : 0; i < name.Length; i++)
            {
                if (AddSolution(name[i]) || ToggleDialog(name[i]) || name[i] > 127 || name[i] == '#' || name[i] == '%')
                {
                    result.AppendFormat(CultureInfo.InvariantCulture, SymbolStream.SplitClient(449884), (byte)name[i]);
                }
                else
                {
                    result.Append(name[i]);
                }
            }
            return result.ToString();
        }
        
        /// <summary>
        /// Turns "A#20B" into "A B". A '#' without two following characters, or followed by non-hex
        /// text, is kept as is.
        /// </summary>
        internal static string ExtractFile(string name)
        {if (name == null)
            {
                return "";
            }
            StringBuilder result = new StringBuilder();
            for (int i = 0; i < name.Length; i++)
            {
                if (name[i] == '#')
                {
                    if (i + 2 < name.Length)
                    {int code;
                        if (Int32.TryParse(name.Substring(i + 1, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out code))
                        {
                            result.Append((char)code);
                            // Together with the loop's i++, this skips the '#' and both hex
                            // digits.
                            i = i + 2;
                        }
                        else
                        {
                            result.Append(name[i]);
                        }
                    }
                    else
                    {
                        result.Append(name[i]);
                    }
                }
                else
                {
                    result.Append(name[i]);
                }
            }
            return result.ToString();
        }
        
        /// <summary>
        /// Fills up to 32 bytes one by one, then doubles the copied block each pass. For length 100
        /// it fills 0..31, copies 32 bytes to 32..63, then copies 36 bytes to 64..99.
        /// </summary>
        internal static void ViewAssistant(byte[] buffer, byte value)
        {int blockSize = 32;int index = 0;int limit = Math.Min(blockSize, buffer.Length);
            while (index < limit)
            {
                buffer[index++] = value;
            }
            limit = buffer.Length;
            while (index < limit)
            {
                Buffer.BlockCopy(buffer, 0, buffer, index, Math.Min(blockSize, limit - index));
                index += blockSize;
                blockSize *= 2;
            }
        }
        
        internal static byte[] OpenDialog(int length)
        {byte[] bytes = new byte[length];
            using (RNGCryptoServiceProvider random = new RNGCryptoServiceProvider())
            {
                random.GetBytes(bytes);
            }
            return bytes;
        }
        
        internal static string RemoveDrive(int length)
        {long totalMemory = GC.GetTotalMemory(false);
            // The seed sum is cast to int, so only its low 32 bits are used.
            Random random = new Random((int)(totalMemory + DateTime.Now.Ticks + Environment.TickCount));
            StringBuilder result = new StringBuilder();
            for (int i = 0; i < length; i++)
            {
                result.Append(AspectDesigner.alphanumericCharacters[random.Next(62)]);
            }
            return result.ToString();
        }
        
        /// <summary>
        /// Drops the first character and then looks the rest up. IsDefined is case-sensitive, so
        /// case-insensitive Parse only runs on exact names. Names of length 0 or 1 return
        /// defaultValue.
        /// </summary>
        internal static T ReplaceTeltanex<T>(string name, T defaultValue)
        {T value = defaultValue;
            if (name.Length > 1)
            {
                name = name.Substring(1);
                if (Enum.IsDefined(typeof(T), name))
                {
                    value = (T)Enum.Parse(typeof(T), name, true);
                }
            }
            return value;
        }
    }
}
