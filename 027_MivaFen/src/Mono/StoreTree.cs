/*
 * Static helpers that move values between text and byte form: hex digits, UTF-32 code points,
 * strings with byte order marks, byte dumps, ASCII decimal numbers, and dates carrying a signed
 * hours-and-minutes offset. ShowEmulator reads back the layout that DeployToolbox writes. The only
 * state is the hex digit table.
 */
using System;
using System.Text;
using System.Globalization;

using MivaFen.Core.Encodings;

using MivaFen.Mono;

namespace MivaFen.Mono
{
    internal class StoreTree
    {
        #region Methods

        /// <summary>
        /// Indexed by nibble values 0 to 15, so it must hold at least 16 characters.
        /// </summary>
        private static readonly string hexDigits = OutlineCollection.CleanVector(448729);

        /// <summary>
        /// Writes the low 16 bits as four hex digits, most significant first, and drops any higher
        /// bits. For example, 0x1A3F picks table entries 1, 10, 3 and 15.
        /// </summary>
        internal static void CleanVector(int parentOptions, byte[] valuesPosition, int addressCollection)
        {
            valuesPosition[addressCollection] = (byte)hexDigits[(parentOptions >> 12) & 0x0F];
            valuesPosition[addressCollection + 1] = (byte)hexDigits[(parentOptions >> 8) & 0x0F];
            valuesPosition[addressCollection + 2] = (byte)hexDigits[(parentOptions >> 4) & 0x0F];
            valuesPosition[addressCollection + 3] = (byte)hexDigits[(parentOptions >> 0) & 0x0F];
        }

        /// <summary>
        /// Gives one int per code point, so a surrogate pair becomes one entry. The little-endian
        /// UTF-32 bytes are copied raw, so the ints match the code points on little-endian
        /// machines.
        /// </summary>
        internal static int[] ExitAssembly(string parentOptions)
        {
            byte[] utf32bytes = Encoding.UTF32.GetBytes(parentOptions);
            int[] result = new int[utf32bytes.Length / 4];

            Buffer.BlockCopy(utf32bytes, 0, result, 0, utf32bytes.Length);

            return result;
        }

        /// <summary>
        /// Returns null for null input. When PdfEncoding.UpdateMenuItem accepts the string, it is
        /// written as big-endian UTF-16 behind an FE FF marker, so "ab" becomes FE FF 00 61 00 62.
        /// Otherwise AddinStream.ViewResource.RemoveSymbol encodes it.
        /// </summary>
        internal static byte[] DisposeOptions(string parentOptions)
        {
            byte[] result = null;
            if (parentOptions != null)
            {
                if ((PdfEncoding.UpdateMenuItem(parentOptions)))
                {
                    result = new byte[parentOptions.Length * 2 + 2];
                    result[0] = 0xFE;
                    result[1] = 0xFF;

                    System.Text.Encoding.BigEndianUnicode.GetBytes(parentOptions, 0, parentOptions.Length, result, 2);
                }
                else
                {
                    result = AddinStream.ViewResource.RemoveSymbol(parentOptions);
                }
            }

            return result;
        }

        /// <summary>
        /// Decodes a byte range, choosing the encoding from a leading marker. Null input or a
        /// length of zero or less gives an empty string. A range past the array end, or one with no
        /// recognised marker, goes to AddinStream.ViewResource.FindStub.
        /// </summary>
        internal static string CleanMethod(byte[] parentOptions, int valuesPosition, int addressCollection)
        {
            string result = "";

            if (parentOptions != null)
            {
                if (addressCollection > 0)
                {
                    if (valuesPosition + addressCollection <= parentOptions.Length)
                    {
                        if (((valuesPosition + 2) < parentOptions.Length) && (parentOptions[valuesPosition] == 0xEF) && (parentOptions[valuesPosition + 1] == 0xBB) && (parentOptions[valuesPosition + 2] == 0xBF))
                        {
                            // Skips the three mark bytes, so the length is reduced by 3.
                            result = Encoding.UTF8.GetString(parentOptions, valuesPosition + 3, System.Math.Max(0, addressCollection - 3));
                        }
                        else if ((valuesPosition + 1) < parentOptions.Length)
                        {
                            // FE FF selects big-endian UTF-16 and FF FE selects little-endian
                            // UTF-16; both drop the two marker bytes from the length.
                            if ((parentOptions[valuesPosition] == 0xFE) && (parentOptions[valuesPosition + 1] == 0xFF))
                            {
                                result = Encoding.BigEndianUnicode.GetString(parentOptions, valuesPosition + 2, addressCollection - 2);
                            }
                            else if ((parentOptions[valuesPosition] == 0xFF) && (parentOptions[valuesPosition + 1] == 0xFE))
                            {
                                result = Encoding.Unicode.GetString(parentOptions, valuesPosition + 2, addressCollection - 2);
                            }
                            else
                            {
                                result = AddinStream.ViewResource.FindStub(parentOptions, valuesPosition, addressCollection);
                            }
                        }
                        else
                        {
                            result = AddinStream.ViewResource.FindStub(parentOptions, valuesPosition, addressCollection);
                        }
                    }

                    else
                    {
                        result = AddinStream.ViewResource.FindStub(parentOptions, valuesPosition, addressCollection);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// A null array returns a fixed string instead of an empty dump.
        /// </summary>
        internal static string ShowActivator(byte[] parentOptions)
        {
            if (parentOptions == null)
            {
                return OutlineCollection.CleanVector(448648);
            }

            return ShowActivator(parentOptions, 0, parentOptions.Length);
        }

        internal static string ShowActivator(byte[] parentOptions, int valuesPosition, int addressCollection)
        {
            StringBuilder result = new StringBuilder();
            
            result.Append(OutlineCollection.CleanVector(25880));

            StoreTree.CheckSymbol(parentOptions, valuesPosition, addressCollection, result);

            result.Append(OutlineCollection.CleanVector(25883));

            return result.ToString();
        }

        internal static void CheckSymbol(byte[] parentOptions, int valuesPosition, int addressCollection, StringBuilder fontMap)
        {
            if (parentOptions != null)
            {
                // Clamping shrinks an oversized request instead of throwing. With a 5-byte array,
                // offset 3 and length 10 become offset 3 and length 2, so bytes 3 and 4 are
                // written. A null array appends nothing.
                valuesPosition = System.Math.Min(valuesPosition, parentOptions.Length);
                addressCollection = System.Math.Min(addressCollection, parentOptions.Length - valuesPosition);

                for (int i = valuesPosition; i < valuesPosition + addressCollection; i++)
                {
                    fontMap.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, OutlineCollection.CleanVector(68419), parentOptions[i]);
                }
            }
        }

        internal static double SelectClient(byte[] parentOptions)
        {
            return SelectClient(parentOptions, 0, parentOptions.Length);
        }

        /// <summary>
        /// Parses ASCII decimal text by scanning from the last byte backwards, adding each digit at
        /// the next power of ten. Listed punctuation and any other byte are skipped without ending
        /// the scan.
        /// </summary>
        internal static double SelectClient(byte[] parentOptions, int valuesPosition, int addressCollection)
        {
            double result = 0;

            double num = 1;
            bool flag = false;
            for (int i = valuesPosition + addressCollection - 1; i >= valuesPosition; i--)
            {
                switch (parentOptions[i])
                {
                    case 0x0A: //lf
                    case 0x0D: //cr
                    case 0x20: //space
                    case 0x21: //!
                    case 0x22: //"
                    case 0x23: //#
                    case 0x24: //$
                    case 0x25: //%
                    case 0x26: //&
                    case 0x27: //'
                    case 0x28: //(
                    case 0x29: //)
                    case 0x2A: //*
                    case 0x2C: //,
                    case 0x2F: ///
                        break;
                    // A point turns everything gathered so far into the fraction and restarts the
                    // place value. For "12.5", the 5 gives 5, the point gives 0.5, then the 2 and
                    // the 1 give 2.5 and 12.5.
                    case 0x2E: //.
                        result /= num;
                        num = 1;
                        break;
                    case 0x2B: //+
                        flag = true;
                        break;
                    // Because scanning runs backwards, a sign is met after its digits. Only a '-'
                    // met before any other sign negates, so "-3" gives -3.
                    case 0x2D: //-
                        if (!flag)
                        {
                            result = -result;
                        }
                        flag = true;
                        break;
                    case 0x30: //0
                    case 0x31: //1
                    case 0x32: //2
                    case 0x33: //3
                    case 0x34: //4
                    case 0x35: //5
                    case 0x36: //6
                    case 0x37: //7
                    case 0x38: //8
                    case 0x39: //9
                        result += ((double)parentOptions[i] - 0x30) * num;
                        num *= 10;
                        break;
                    default:
                        break;
                }
            }

            return result;

        }

        /// <summary>
        /// Writes the value as ASCII decimal text at the given index and returns the index after
        /// it, building the digits from the end of the last array. Values above 1e9 are clamped. At
        /// most eight fraction digits are kept, truncated toward zero, and trailing zeros and a
        /// bare point are dropped. Magnitudes under 1e-8 give "0". Within ±1e9 the scratch array
        /// needs 20 bytes: eight fraction digits, the point, ten integer digits and a sign.
        /// </summary>
        internal static int NavigateControl(double parentOptions, byte[] valuesPosition, int addressCollection, byte[] fontMap)
        {
            fontMap[0] = 48;
            fontMap[1] = 32;

            if (parentOptions > 1000000000)
            {
                parentOptions = 1000000000;
            }

            // Scaling by 1e9 and then dividing by 10 leaves a whole number of 1e-8 units: 12.5
            // becomes 1250000000.
            long num = (long)(parentOptions * 1000000000);

            if (num < 0)
            {
                num = -num;
            }

            num /= 10;
            if (num == 0)
            {
                valuesPosition[addressCollection++] = 48;
            }

            else
            {
                int i = fontMap.Length - 1;
                int num2 = 0;
                // Emits the eight fraction digits right to left. num2 records the first nonzero
                // digit met, which is the last significant one, so copying stops there.
                for (int j = 0; j < 8; j++)
                {
                    byte b2 = (byte)(num % 10L);
                    num /= 10L;
                    fontMap[i] = (byte)(b2 + 48);
                    if (b2 != 0 && num2 == 0)
                    {
                        num2 = i;
                    }

                    i--;
                }

                // With no nonzero fraction digit, the point is skipped and num2 moves to the last
                // integer digit.
                if (num2 != 0)
                {
                    fontMap[i--] = 0x2E;
                }
                else
                {
                    num2 = i;
                }

                // Writes integer digits until the quotient is zero, so there is always at least
                // one digit and -0.25 becomes "-0.25". For 12.5, the bytes from i to num2 are
                // "12.5".
                while (true)
                {
                    byte b3 = (byte)(num % 10L);
                    num /= 10L;
                    fontMap[i] = (byte)(b3 + 48);
                    if (num == 0)
                    {
                        if (parentOptions < 0)
                        {
                            i--;
                            fontMap[i] = 45;
                        }
                        break;
                    }

                    i--;
                }

                System.Array.Copy(fontMap, i, valuesPosition, addressCollection, num2 - i + 1);
                addressCollection += num2 - i + 1;
            }

            return addressCollection;
        }

        /// <summary>
        /// Formats the date with an invariant-culture format, then appends a sign chosen by the
        /// TimeSpan from OutlineSerializer.ReplaceVector, followed by its hours, a separator and
        /// its minutes. MinValue means the current time.
        /// </summary>
        internal static string ClearNetwork(System.DateTime parentOptions)
        {
            if (parentOptions == System.DateTime.MinValue)
            {
                parentOptions = System.DateTime.Now;
            }

            string text = parentOptions.ToString(OutlineCollection.CleanVector(448653), System.Globalization.CultureInfo.InvariantCulture);
            System.TimeSpan timeSpan = OutlineSerializer.ReplaceVector(parentOptions);
            
            string str = timeSpan.Ticks < 0L ? OutlineCollection.CleanVector(30584) : OutlineCollection.CleanVector(25070);
            
            int num = timeSpan.Hours < 0 ? -timeSpan.Hours : timeSpan.Hours;
            int num2 = timeSpan.Minutes < 0 ? -timeSpan.Minutes : timeSpan.Minutes;

            text = text + str + num.ToString(OutlineCollection.CleanVector(30692), CultureInfo.InvariantCulture) + OutlineCollection.CleanVector(448692) + num2.ToString(OutlineCollection.CleanVector(30692), CultureInfo.InvariantCulture);

            return text;
        }

        internal static string DeployToolbox(System.DateTime parentOptions)
        {
            if (parentOptions == System.DateTime.MinValue)
            {
                parentOptions = System.DateTime.Now;
            }

            // Uses the same layout as ClearNetwork, with a prefix, a different date format applied
            // in the current culture, and a separator after the minutes as well.
            string text = OutlineCollection.CleanVector(448695) + parentOptions.ToString(OutlineCollection.CleanVector(448700));
            System.TimeSpan timeSpan = OutlineSerializer.ReplaceVector(parentOptions);
            
            string str = timeSpan.Ticks < 0L ? OutlineCollection.CleanVector(30584) : OutlineCollection.CleanVector(25070);
            
            int num = timeSpan.Hours < 0 ? -timeSpan.Hours : timeSpan.Hours;
            int num2 = timeSpan.Minutes < 0 ? -timeSpan.Minutes : timeSpan.Minutes;
            text = text + str + num.ToString(OutlineCollection.CleanVector(30692), CultureInfo.InvariantCulture) + OutlineCollection.CleanVector(88636) + num2.ToString(OutlineCollection.CleanVector(30692), CultureInfo.InvariantCulture) + OutlineCollection.CleanVector(88636);

            return text;
        }

        /// <summary>
        /// Reverses DeployToolbox: parses the date part in the same format, subtracts the written
        /// offset and converts to local time. Null or empty input gives DateTime.MinValue.
        /// </summary>
        internal static System.DateTime ShowEmulator(string parentOptions)
        {
            System.DateTime result = System.DateTime.MinValue;

            if (parentOptions != "")
            {
                if (parentOptions != null)
                {
                    if (parentOptions.StartsWith(OutlineCollection.CleanVector(448695)))
                    {
                        parentOptions = parentOptions.Substring(2);
                    }

                    // The first '+', '-' or 'Z' starts the offset part, which is cut off from the
                    // date text.
                    int num = parentOptions.IndexOfAny(new char[3]
                    {
                        '+',
                        '-',
                        'Z'
                    });

                    string text = "";
                    if (num != -1)
                    {
                        text = parentOptions.Substring(num);
                        parentOptions = parentOptions.Substring(0, num);
                    }

                    int num2 = 1;
                    // A tail that starts with the negative-sign string written by the formatters
                    // sets the sign to -1. The tail then loses its first character and its
                    // separators. An empty tail, or one starting with the other tested string,
                    // uses a fixed default.
                    if (text.Length > 0 && !text.StartsWith(OutlineCollection.CleanVector(127214)))
                    {
                        if (text.StartsWith(OutlineCollection.CleanVector(30584)))
                        {
                            num2 = -1;
                        }

                        text = text.Substring(1);
                        text = text.Replace(OutlineCollection.CleanVector(88636), "");
                    }
                    else
                    {
                        text = OutlineCollection.CleanVector(30697);
                    }

                    // Any parse failure is swallowed. If only the offset parse fails, the parsed
                    // time is returned without the offset or local conversion.
                    try
                    {
                        result = System.DateTime.ParseExact(parentOptions, OutlineCollection.CleanVector(448700), null);

                        // The first two characters give the hours and the next two give the
                        // minutes, both signed. Subtracting them turns 10:00 with +0530 into
                        // 04:30.
                        int num3 = num2 * int.Parse(text.Substring(0, 2));
                        int num4 = num2 * int.Parse(text.Substring(2, 2));

                        result = result.AddHours(-num3);
                        result = result.AddMinutes(-num4);
                        // ParseExact leaves Kind unspecified, which ToLocalTime treats as UTC.
                        result = result.ToLocalTime();
                    }
                    catch
                    {
                    }
                }
            }
            return result;
        }

        #endregion
    }
}
