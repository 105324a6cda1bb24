/*
 * Static helpers that turn values into bytes or text and back, using PDF conventions. They cover
 * four-digit hex, UTF-32 code points, text bytes with or without a byte order mark, decimal byte
 * dumps for debugging, numbers read from and written as ASCII digits, and date strings with a time
 * zone offset. The methods share no state except the constant hex digit table, so they can be
 * called in any order. Text or bytes without a byte order mark are handed to
 * XmlFileSite.ViewXmlFile.
 */
using System;
using System.Text;
using System.Globalization;
using MivaFen.Core.Encodings;


namespace MivaFen.Wpf
{
	internal class AssistantEditor
        {
            public AssistantEditor()
            {
            }

            private static readonly string[] m_hexDigits = { "0", "1", "2", "3", "4", "5", "6",
                                                                     "7", "8", "9", "a", "b", "c", "d", "e", "f" };

            /// <summary>
            /// Writes the low 16 bits of value as four lowercase ASCII hex digits at
            /// buffer[offset..offset+3], highest nibble first. For example, 0x1A3F gives the bytes
            /// of "1a3f", and any higher bits are dropped.
            /// </summary>
            internal static void SearchEditor(int value, byte[] buffer, int offset)
            {
                buffer[offset] = (byte)m_hexDigits[((value >> 12) & 0xF)][0];
                buffer[offset + 1] = (byte)m_hexDigits[((value >> 8) & 0xF)][0];
                buffer[offset + 2] = (byte)m_hexDigits[((value >> 4) & 0xF)][0];
                buffer[offset + 3] = (byte)m_hexDigits[(value & 0xF)][0];
            }



            /// <summary>
            /// Returns one int per Unicode code point, so a surrogate pair becomes a single entry.
            /// UTF-32 gives four bytes per code point, and the block copy reads each group in
            /// machine byte order, which matches the little-endian UTF-32 bytes on little-endian
            /// hardware.
            /// </summary>
            internal static int[] SortAddin(String text)
            {
                byte[] chars = Encoding.UTF32.GetBytes(text);
                int[] tmp = new int[chars.Length / 4];
                Buffer.BlockCopy(chars, 0, tmp, 0, chars.Length);
                return tmp;
            }

            /// <summary>
            /// Получает байтовое представление строки.
            /// </summary>
            /// <param name="text"></param>
            /// <returns>Строка в ANSI или в UTF-16BE с BOM</returns>
            internal static byte[] CopyAddin(String text)
            {
                byte[] byteStr = null;
                if (text != null)
                {
                    if (PdfEncoding.HideAddin(text))
                    {
                        // The size is two bytes per UTF-16 char plus two for the mark, so "Ab"
                        // takes 6 bytes. A null text skips both branches and returns null.
                        byteStr = new byte[text.Length * 2 + 2];
                        byteStr[0] = 0xFE;
                        byteStr[1] = 0xFF;
                        Encoding.BigEndianUnicode.GetBytes(text, 0, text.Length, byteStr, 2);
                    }
                    else
                    {
                        byteStr = XmlFileSite.ViewXmlFile.UncheckGroup(text);
                    }

                }

                return byteStr;
            }

            internal static String ProcessSelection(byte[] data, int startIndex, int length)
            {
                // Null data or a length of zero or less gives an empty string. Otherwise a leading
                // byte order mark picks the decoder and is left out of the result.
                if ((data != null) && (length > 0))
                {
                    if (startIndex + length <= data.Length)
                    {
                        // The UTF-8 mark test needs all three mark bytes inside the array.
                        // Math.Max keeps the byte count from going negative when length is under
                        // 3.
                        if ((startIndex + 2 < data.Length) && (data[startIndex] == 0xEF) && (data[startIndex + 1] == 0xBB) && (data[startIndex + 2] == 0xBF))
                        {

                            // OK, у нас UTF8-encoding string
                            return Encoding.UTF8.GetString(data, startIndex + 3, Math.Max(0, length - 3));
                        }
                        else if (startIndex + 1 < data.Length)
                        {
                            if ((data[startIndex] == 0xFE) && (data[startIndex + 1] == 0xFF))
                            {
                                return Encoding.BigEndianUnicode.GetString(data, startIndex + 2, length - 2);
                            }
                            else if ((data[startIndex] == 0xFF) && (data[startIndex + 1] == 0xFE))
                            {
                                return Encoding.Unicode.GetString(data, startIndex + 2, length - 2);
                            }
                        }


                        // Bytes without a recognised mark are decoded by CleanContext over the
                        // whole range.
                        return XmlFileSite.ViewXmlFile.CleanContext(data, startIndex, length);
                    }
                    else
                    {
                        // A range that runs past the end of data skips the mark tests and also
                        // goes to CleanContext.
                        return XmlFileSite.ViewXmlFile.CleanContext(data, startIndex, length);
                    }
                }
                else
                {
                    return String.Empty;
                }
            }

            internal static String ShowCondition(byte[] data)
            {
                // Null data yields a fixed marker text instead of a dump; otherwise the whole
                // array is dumped.
                if (data == null)
                {
                    return "!!!ПУСТЫЕ ДАННЫЕ!!!";
                }
                else
                {
                    return ShowCondition(data, 0, data.Length);
                }
            }

            /// <summary>
            /// Получает тест, который подходит для дебагинга содержимого массива.
            /// </summary>
            /// <param name="data">Массив {byte[]} для дебагинга.</param>
            /// <param name="startIndex">Индекс, с которого начинаем обрабатывать массив.</param>
            /// <param name="length">Количество байт массива, которые обрабатываем.</param>
            /// <returns>Тест, отформатированный для дебагинга содержимого</returns>
            [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Метод используется для дебаггинга")]
            internal static String ShowCondition(byte[] data, int startIndex, int length)
            {
                // The output is "[ ", then each byte in decimal followed by a space, then "]". For
                // example, {1, 255} gives "[ 1 255 ]".
                StringBuilder strBuilder = new StringBuilder();
                strBuilder.Append("[ ");
                ProcessAssistant(data, startIndex, length, strBuilder);
                StringBuilder x = strBuilder.Append("]");
                return strBuilder.ToString();
            }

            /// <summary>
            /// Метод заполняет strBuilder для дебагинга содержимого массива.
            /// </summary>
            /// <param name="data">Массив {byte[]} для дебагинга.</param>
            /// <param name="startIndex">Индекс, с которого начинаем обрабатывать массив.</param>
            /// <param name="length">Количество байт массива, которые обрабатываем.</param>
            /// <param name="builder">Объект {StringBuilder}, который будет использоваться для создания теста, отформатированного для дебагинга содержимого массива</param>
            internal static void ProcessAssistant(byte[] data, int startIndex, int length, StringBuilder builder)
            {
                if (data != null)
                {
                    // Clamps the range to the array: a start past the end appends nothing, and a
                    // length running past the end is cut to what remains. So {1, 2, 3} with start
                    // 1 and length 10 appends "2 3 ".
                    startIndex = Math.Min(startIndex, data.Length);
                    length = Math.Min(length, data.Length - startIndex);

                    for (int i = startIndex; i < startIndex + length; i++)
                    {
                        builder.AppendFormat(CultureInfo.InvariantCulture, "{0} ", data[i]);
                    }
                }
            }

            internal static Double PublishComponent(byte[] data)
            {
                return PublishComponent(data, 0, data.Length);
            }

            /// <summary>
            /// Reads a decimal number from ASCII bytes by scanning from the last byte to the first.
            /// Each digit adds digit * factor and multiplies factor by 10. A '.' divides the value
            /// gathered so far by factor, which makes those digits the fraction, and resets factor
            /// to 1. Every byte other than a digit, '.', '+' or '-' is skipped. Example "12.5": '5'
            /// gives 5 (factor 10), '.' gives 0.5, then 2.5 and 12.5.
            /// </summary>
            internal static Double PublishComponent(byte[] data, int startIndex, int length)
            {
                Double result = 0.0;
                Double factor = 1;

                bool hasSign = false;

                for (int i = startIndex + length - 1; i >= startIndex; i--)
                {
                    switch (data[i])
                    {
                        case 10:  // '\n'
                        case 13:  // '\r'
                        case 32:  // ' '
                        case 33:  // '!'
                        case 34:  // '"'
                        case 35:  // '#'
                        case 36:  // '$'
                        case 37:  // '%'
                        case 38:  // '&'
                        case 39:  // '''
                        case 40:  // '('
                        case 41:  // ')'
                        case 42:  // '*'
                        case 44:  // ','
                        case 47:  // '/'
                            continue;
                        case 46:  // '.'
                            result = result / factor;
                            factor = 1;
                            continue;
                        case 43:  //  '+'
                            hasSign = true;
                            continue;
                        // Because the scan runs backwards, only the first sign met from the right
                        // counts. A '-' negates the value gathered so far unless a '+' or '-' was
                        // already met, so "--3" gives -3.
                        case 45:  // '-'
                            if (!hasSign)
                            {
                                result = -result;
                            }
                            hasSign = true;
                            continue;
                        case 48:  // '0'
                        case 49:  // '1'
                        case 50:  // '2'
                        case 51:  // '3'
                        case 52:  // '4'
                        case 53:  // '5'
                        case 54:  // '6'
						case 55:  // '7'
						case 56:  // '8'
						case 57:  // '9'
							result = result + (data[i] - 48) * factor;
							factor = factor * 10;
							continue;
						default:
							continue;
					}
				}

				return result;
			}

			/// <summary>
            /// Записывает тестовое представление числа в массив.
            /// Значения больше 10^9 записываются как 10^9.
            /// </summary>
            /// <param name="number">Число для записи</param>
            /// <param name="resultArray">Массив, куда записываем значение {number}</param>
            /// <param name="startIndex">Индекс в массиве {resultArray}, с которого начиниаем запись</param>
            /// <param name="dataBuffer">Рабочий буфер для формирования цифр числа</param>
            internal static int BatchBuildPage(double number, byte[] resultArray, int startIndex, byte[] dataBuffer)
            {
                dataBuffer[0] = (byte)'0';
                dataBuffer[1] = (byte)' ';

                // Capping at 10^9 keeps number * 10^9 at or below 10^18, which fits in a long.
                if (number > 1000000000)
                {
                    number = 1000000000;
                }

                // Turns the value into a fixed-point integer. After the division by 10 it holds
                // |number| * 10^8 truncated, so 8 fraction digits are kept and magnitudes under
                // 10^-8 are written as "0".
                long absValue = (long)(number * 1000000000);

                if (absValue < 0)
                {
                    absValue = -absValue;
                }

                absValue = absValue / 10;

                if (absValue == 0)
                {
                    resultArray[startIndex++] = (byte)'0';
                    return startIndex;
                }

                // Digits are built right to left from the end of dataBuffer. For values up to 10^9
                // in magnitude it must hold 8 fraction digits, the point, up to 10 integer digits
                // and a sign: 20 bytes.
                int i = dataBuffer.Length - 1;

                int iFirstNonZeroAfterDot = 0;

                for (int j = 0; j < 8; j++)
                {
                    byte byteValue = (byte)(absValue % 10);
                    absValue = absValue / 10;
                    dataBuffer[i] = (byte)(byteValue + '0');

                    // The first non-zero digit met from the right is the last significant fraction
                    // digit, so trailing zeros fall outside the copied range.
                    if (byteValue != 0 && iFirstNonZeroAfterDot == 0)
                    {
                        iFirstNonZeroAfterDot = i;
                    }

                    i -= 1;
                }

                // When the fraction is all zeros, no point is written and the copy ends at the
                // last integer digit, so 3 gives "3".
                if (iFirstNonZeroAfterDot != 0)
                {
                    // point is non empty

                    dataBuffer[i] = (byte)'.';
                    i -= 1;
                }
                else
                {
                    // empty point means point is zero
                    iFirstNonZeroAfterDot = i;
                }

                // now index positioned to the first digit in integer part, so we just rewrite rest part of number to output array.

                while (true)
                {
                    byte byteValue = (byte)(absValue % 10);
                    absValue = absValue / 10;
                    dataBuffer[i] = (byte)(byteValue + '0');
                    if (absValue == 0)
                    {
                        if (number < 0)
                        {
                            i -= 1;
                            dataBuffer[i] = (byte)'-';
                        }
                        break;
                    }

                    i -= 1;
                }

                // Copies from the sign or first integer digit through the last significant digit.
                // Example 2.5: fraction digits 00000005 mark the 5, then '.' and '2' are written,
                // so "2.5" is copied and startIndex + 3 is returned.
                Array.Copy(dataBuffer, i, resultArray, startIndex, iFirstNonZeroAfterDot - i + 1);
                return startIndex + iFirstNonZeroAfterDot - i + 1;

            }

            internal static String SelectControl(DateTime date)
            {
                // Produces yyyyMMddHHmmss with invariant digits, then the sign, absolute hours and
                // absolute minutes of the offset from PathLoader.QuoteAction, joined by an
                // apostrophe. An offset of -05:30 ends the text with "-05'30". DateTime.MinValue
                // stands for the current local time.
                if (date == DateTime.MinValue)
                {
                    date = DateTime.Now;
                }

                String result;
                result = date.ToString("yyyyMMddHHmmss", DateTimeFormatInfo.InvariantInfo);
                TimeSpan tsZoneOShift = PathLoader.QuoteAction(date);
                String zoneOSign = (tsZoneOShift.Ticks < 0) ? "-" : "+";
                int zoneHours = (tsZoneOShift.Hours < 0) ? -tsZoneOShift.Hours : tsZoneOShift.Hours;
                int zoneMinutes = (tsZoneOShift.Minutes < 0) ? -tsZoneOShift.Minutes : tsZoneOShift.Minutes;

                result = result + zoneOSign + zoneHours.ToString("D2", DateTimeFormatInfo.InvariantInfo) + "'" + zoneMinutes.ToString("D2", DateTimeFormatInfo.InvariantInfo);

                return result;
            }

            internal static String PrintDisk(DateTime date)
            {
                // Uses the same layout as SelectControl with a "D:" prefix and a closing
                // apostrophe, for example "D:" + 14 digits + "+02'00'".
                if (date == DateTime.MinValue)
                {
                    date = DateTime.Now;
                }

                String result;
                result = "D:" + date.ToString("yyyyMMddHHmmss");
                TimeSpan tsZoneOShift = PathLoader.QuoteAction(date);
                String zoneOSign = (tsZoneOShift.Ticks < 0) ? "-" : "+";
                int zoneHours = (tsZoneOShift.Hours < 0) ? -tsZoneOShift.Hours : tsZoneOShift.Hours;
                int zoneMinutes = (tsZoneOShift.Minutes < 0) ? -tsZoneOShift.Minutes : tsZoneOShift.Minutes;

                result = result + zoneOSign + zoneHours.ToString("D2", DateTimeFormatInfo.InvariantInfo) + "'" + zoneMinutes.ToString("D2", DateTimeFormatInfo.InvariantInfo) + "'";

                return result;
            }

            internal static DateTime DeployOutline(String text)
            {
                // Parses the PrintDisk layout, with or without "D:", back to a local DateTime.
                // Null, empty, or text whose date part fails to parse gives DateTime.MinValue.
                DateTime result = DateTime.MinValue;

                if (text != String.Empty)
                {
                    if (text != null)
                    {
                        if (text.StartsWith("D:"))
                        {
                            text = text.Substring(2);
                        }

                        // The first '+', '-' or 'Z' starts the zone, and everything before it must
                        // be the 14 date digits. A 'Z' or a missing zone means an offset of zero.
                        int zoneChangingPos = text.IndexOfAny(new char[] { '+', '-', 'Z' });

                        String zoneOSign = "";
                        if (zoneChangingPos != -1)
                        {
                            zoneOSign = text.Substring(zoneChangingPos);
                            text = text.Substring(0, zoneChangingPos);
                        }

                        int factor = 1;
                        if (zoneOSign.Length > 0)
                        {
                            if (!zoneOSign.StartsWith("Z"))
                            {
                                if (zoneOSign.StartsWith("-"))
                                {
                                    factor = -1;
                                }

                                // Drops the sign and the apostrophes, so "+02'00'" becomes "0200"
                                // with factor 1.
                                zoneOSign = zoneOSign.Substring(1);
                                zoneOSign = zoneOSign.Replace("'", "");
                            }
                            else
                            {
                                zoneOSign = "0000";
                            }
                        }
                        else
                        {
                            zoneOSign = "0000";
                        }

                        try
                        {
                            // The date part must have exactly 14 digits. A zone may leave out
                            // its minutes.
                            result = DateTime.ParseExact(text, "yyyyMMddHHmmss", null);

                            int hours = factor * int.Parse(zoneOSign.Substring(0, 2));
                            int minutes = zoneOSign.Length > 2 ? factor * int.Parse(zoneOSign.Substring(2, 2)) : 0;
                            // Subtracting the offset gives UTC, and ToLocalTime treats the
                            // Unspecified result as UTC when converting. If the zone digits fail
                            // to parse after the date part succeeded, the catch keeps the parsed
                            // date with no offset applied.
                            result = result.AddHours(-hours);
                            result = result.AddMinutes(-minutes);

                            result = result.ToLocalTime();

                        }
                        catch { }
                    }
                }

                return result;
            }
	}
}
