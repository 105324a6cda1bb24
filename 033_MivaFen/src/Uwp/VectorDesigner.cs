using System;
using System.Text;
using System.Globalization;
using MivaFen.Core.Encodings;

namespace MivaFen.Uwp
{
    internal class VectorDesigner
    {
        public VectorDesigner()
        {
            
        }
        
        private static readonly string HexDigits = "0123456789ABCDEF";

        /// <summary>
        /// Wrties the hexadecimal value of unicode word.
        /// </summary>
        /// <param name="value">Unicode wrod to write.</param>
        /// <param name="bytes">Byte array where unicode word should be written.</param>
        /// <param name="offset">Byte array start writing index.</param>
        internal static void ResolveControl(int value, byte[] bytes, int offset)
        {
            // Writes exactly four uppercase hex digits from the low 16 bits, e.g. 0x20AC gives
            // "20AC". Needs offset + 3 < bytes.Length.
            bytes[offset] = (byte)HexDigits[(value >> 12) & 0xF];
            bytes[offset + 1] = (byte)HexDigits[(value >> 8) & 0xF];
            bytes[offset + 2] = (byte)HexDigits[(value >> 4) & 0xF];
            bytes[offset + 3] = (byte)HexDigits[(value) & 0xF];
        }
        
        /// <summary>
        /// Returns integer (UCS-4, ISO/IEC 10646).
        /// </summary>
        /// <param name="value">String value.</param>
        /// <returns>Integer (UCS-4, ISO/IEC 10646).</returns>
        internal static int[] CheckToolbox(string value)
        {
            // UTF-32 keeps surrogate pairs as one 4-byte unit, so each int holds one whole code
            // point.
            byte[] bytes = Encoding.UTF32.GetBytes(value);

            var ucss = new int[bytes.Length / 4];

            // BlockCopy uses machine byte order. Encoding.UTF32 is little-endian, so the ints are
            // correct on little-endian hardware.
            Buffer.BlockCopy(bytes, 0, ucss, 0, bytes.Length);

            return ucss;
        }

        /// <summary>
        /// Encodes the text string to UTF-16BE or PDFDocEncoding.
        /// </summary>
        /// <param name="value">The text string.</param>
        /// <returns>The byte array, encoded as UTF-16BE with BOM or PDFDocEncoding without BOM.</returns>
        internal static byte[] HideBookmark(string value)
        {
            byte[] bytes = null;

            // A null string gives a null array, not an empty one.
            if (value != null)
            {
                if (PdfEncoding.BatchBuildForm(value))
                {
                    // Two bytes per UTF-16 unit plus two for the FE FF byte order mark, e.g. "ab"
                    // needs 6 bytes.
                    bytes = new byte[value.Length * 2 + 2];

                    bytes[0] = 254;
                    bytes[1] = 255;

                    Encoding.BigEndianUnicode.GetBytes(value, 0, value.Length, bytes, 2);
                }
                else
                {
                    bytes = DeploymentProvider.UnregisterConnection.ProcessSelection(value);
                }
            }

            return bytes;
        }

        /// <summary>
        /// Decodes the text string from array of bytes.
        /// </summary>
        /// <param name="bytes">The byte array to decode.</param>
        /// <param name="index">The text string start index in array.</param>
        /// <param name="length">The length of the text string in array.</param>
        /// <returns>Decoded text string.</returns>
        internal static string AllocateSymbol(byte[] bytes, int index, int length)
        {
            if (bytes != null)
            {
                if (length > 0)
                {
                    if ((index + length) <= bytes.Length)
                    {
                        // The UTF-8 mark (EF BB BF) is tested first, then the two UTF-16 marks,
                        // with PDFDocEncoding as the fallback.
                        if (length > 2 && (index + 2) < bytes.Length && bytes[index] == 239 && bytes[index + 1] == 187 && bytes[index + 2] == 191)
                        {
                            // this is UTF8 string
                            return Encoding.UTF8.GetString(bytes, index + 3, length - 3);
                        }

						if ((index + 1) < bytes.Length)
						{
							if (bytes[index] == 254 && bytes[index + 1] == 255)
							{
								// this is UTF-16BE string

								return Encoding.BigEndianUnicode.GetString(bytes, index + 2, length - 2);
							}
							else if (bytes[index] == 255 && bytes[index + 1] == 254)
							{
								// this is UTF-16LE string

								return Encoding.Unicode.GetString(bytes, index + 2, length - 2);
							}
						}

						return DeploymentProvider.UnregisterConnection.SelectSymbol(bytes, index, length);
					}
					else
					{
						// A range that runs past the array end goes straight to the fallback
						// decoder without any mark check.
						return DeploymentProvider.UnregisterConnection.SelectSymbol(bytes, index, length);
					}
                }
            }

            // Null input or a length of zero or less returns an empty string.
            return "";
        }

        /// <summary>
        /// Returns a string that represents the current array of byte values.
        /// </summary>
        /// <param name="bytes">Array of bytes.</param>
        /// <returns>A string that represents the current array ob byte values.</returns>
        internal static string ExtractAssembly(byte[] bytes)
        {
            if (bytes == null)
            {
                // Null prints as an empty hex string.
                return "<>";
            }

            return ExtractAssembly(bytes, 0, bytes.Length);
        }

        /// <summary>
        /// Returns a string that represents the current array of byte values.
        /// </summary>
        /// <param name="bytes">The byte array.</param>
        /// <param name="index">Starting index in array.</param>
        /// <param name="length">Total number of bytes to process.</param>
        /// <returns>A string that represents the current array ob byte values.</returns>
        internal static string ExtractAssembly(byte[] bytes, int index, int length)
        {
            var builder = new StringBuilder();

            // Hex string form, e.g. bytes 0x1F, 0xA0 give "<1FA0>".
            builder.Append("<");

            // append byte values to buffer
            AllocateTreeNode(bytes, index, length, builder);

            builder.Append(">");

            return builder.ToString();
        }

        /// <summary>
        /// Appends a string that represents the current array of byte values to the specified string builder object.
        /// </summary>
        /// <param name="bytes">The byte array to read from.</param>
        /// <param name="index">Starting index.</param>
        /// <param name="length">Total number of bytes to process.</param>
        /// <param name="builder">String builder to append string values to.</param>
        internal static void AllocateTreeNode(byte[] bytes, int index, int length, StringBuilder builder)
        {
            if (bytes != null)
            {
                // Index and length are clamped to the array, so an overlong range prints only the
                // bytes that exist. A negative length prints nothing.
                index = Math.Min(index, bytes.Length);
                
                length = Math.Min(length, bytes.Length - index);
                
                for (int i = index; i < (index + length); i++)
                {
                    builder.AppendFormat(CultureInfo.InvariantCulture, "{0:X02}", bytes[i]);
                }
            }
        }

        /// <summary>
        /// Returns real value for a number, stored in array of bytes, starting at first character, until first non-number character is found.
        /// </summary>
        /// <param name="bytes">Array of bytes.</param>
        /// <returns>The real value for a number, stored in array of bytes, starting at first character, until first non-number character is found.</returns>
        internal static double InsertAssembly(byte[] bytes)
        {
            // Throws on null, because bytes.Length is read first.
            return InsertAssembly(bytes, 0, bytes.Length);
        }

        /// <summary>
        /// Parses a floating point number from the array of bytes. Format is [+/-]ddddd.dddd...
        /// </summary>
        /// <param name="bytes">The byte array to parse from.</param>
        /// <param name="index">Starting index in array.</param>
        /// <param name="length">Total number of bytes to process.</param>
        /// <returns>Parses value.</returns>
        internal static double InsertAssembly(byte[] bytes, int index, int length)
		{
		    double result = 0;
            
            double factor = 1;
            
            bool hasSign = false;
            
            // Scans right to left, so each digit's place value grows by 10. On '.', the digits
            // already read become the fraction. Example "12.5": 5, then '.' gives 0.5, then 2.5,
            // then 12.5.
            for (int i = index + length - 1; i >= index; i--)
			{
				switch (bytes[i])
				{
					case (byte)'0':
                        break;
                    case (byte)'1':
                        break;
					case (byte)'2':
                        break;
					case (byte)'3':
                        break;
					case (byte)'4':
                        break;
					case (byte)'5':
                        break;
					case (byte)'6':
                        break;
					case (byte)'7':
                        break;
					case (byte)'8':
                        break;
					case (byte)'9':
                        break;
					case (byte)'.':
						result /= factor;
						factor = 1;
						continue;
					// Only the first sign met from the right applies. A '+' found earlier in the
					// scan blocks any later '-'.
					case (byte)'-':
						if (!hasSign)
						{
							result = -result;
						}
						hasSign = true;
						continue;
					case (byte)'+':
						hasSign = true;
						continue;
					case (byte)'\r':
                    case (byte)'\n':
					case (byte)',':
					case (byte)' ':
					case (byte)'%':
					case (byte)'&':
					case (byte)'!':
					case (byte)'"':
					case (byte)'#':
					case (byte)'$':
					case (byte)'\'':
					case (byte)'(':
					case (byte)')':
					case (byte)'*':
					case (byte)'/':
						// Every byte that is not a digit, '.' or a sign is skipped, so "1,000"
						// parses as 1000.
						continue;
					default:
						continue;
				}
				// Only digit bytes reach here, because every other case ends with continue.
				result += (bytes[i] - '0') * factor;
				factor *= 10.0f;
			}

            return result;
        }

        /// <summary>
        /// Converts a double value to array of bytes in arguments starting from start index.
        /// </summary>
        /// <param name="value">The double value to convert.</param>
        /// <param name="bytes">The array of bytes to convert to.</param>
        /// <param name="index">The zero index to start.</param>
        /// <param name="buffer">Buffer to use as CPU optimization.</param>
        /// <returns>Zero index in array.</returns>
        internal static int FreePane(double value, byte[] bytes, int index, byte[] buffer)
        {
            // Positive values are capped at 1e9 to keep value * 1e9 inside a long. Negative values
            // are not capped.
            if (value > 1e+9)
            {
                value = 1e+9;
            }

            buffer[0] = (byte)'0';
            buffer[1] = (byte)' ';

            var number = (long)(value * 1e+9);
            if (number < 0)
            {
                number *= -1;
            }

            // Dividing by 10 leaves eight fractional digits, so magnitudes below 1e-8 print as
            // "0".
            number /= 10;

            if (number == 0)
            {
                bytes[index++] = (byte)'0';
            }
            else
            {
                byte num;
                // The number is built backwards from the end of the buffer. The buffer needs room
                // for 8 fraction digits, a point, up to 10 integer digits and a sign.
                int firstPointBufferIndex = buffer.Length - 1;
                int firstPointIndex = 0;

		        #region fractional part
		        for (int i = 0; i < 8; ++i)
                {
                    num = (byte)(number % 10);
                    number /= 10;
                    buffer[firstPointBufferIndex] = (byte)(num + (byte)'0');
                    // Marks the rightmost non-zero fraction digit, so trailing zeros are dropped.
                    // For 1.5 the output is "1.5", not "1.50000000".
                    if (num != 0 && firstPointIndex == 0)
                    {
                        firstPointIndex = firstPointBufferIndex;
                    }

                    firstPointBufferIndex--;
                }

                if (firstPointIndex != 0)
                {
                    buffer[firstPointBufferIndex] = (byte)'.';
                    firstPointBufferIndex--;
                }
                else
                {
                    // When all fraction digits are zero, this points the end back into the integer
                    // part so no point is written, e.g. 3.0 gives "3".
                    firstPointIndex = firstPointBufferIndex;
                }

                #endregion

                #region integer part

                while (true)
                {
                    num = (byte)(number % 10);
                    number /= 10;
                    buffer[firstPointBufferIndex] = (byte)(num + (byte)'0');
                    if (number == 0)
                    {
                        // The sign is taken from the original value because number has already
                        // been made positive, e.g. -0.25 gives "-0.25".
                        if (value < 0)
                        {
                            firstPointBufferIndex--;
                            buffer[firstPointBufferIndex] = (byte)'-';
                        }
                        break;
                    }

                    firstPointBufferIndex--;
                }

                #endregion

                // write value to destined array
                Array.Copy(buffer, firstPointBufferIndex, bytes, index, firstPointIndex - firstPointBufferIndex + 1);

                // Returns the index just past the last byte written. After the zero case it is
                // index + 1.
                index = index + firstPointIndex - firstPointBufferIndex + 1;
            }

            return index;
        }

        /// <summary>
        /// Coverts DateTime value to PDF date string formated that YYYY-MM-DDTHH:MM:SS+00:00.
        /// </summary>
        /// <param name="value">DateTime value to convert.</param>
        /// <returns>The string formated that YYYY-MM-DDTHH:MM:SS+00:00.</returns>
        internal static string ReduceCommand(DateTime value)
        {
			// DateTime.MinValue stands for "no date" and is replaced with the current time.
			if (value == DateTime.MinValue)
			{
				value = DateTime.Now;
			}

			string result = value.ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture);

	        TimeSpan delta = XmlFileEditor.DisableNode(value);

	        // The sign comes from the whole offset and the parts are made positive, so a negative
	        // offset of 5.5 hours gives "-05:30".
	        string sign = delta.Ticks < 0 ? "-" : "+";

	        int hours = delta.Hours < 0 ? -delta.Hours : delta.Hours;

	        int minutes = delta.Minutes < 0 ? -delta.Minutes : delta.Minutes;

	        result += sign + hours.ToString("00", CultureInfo.InvariantCulture) + ":" + minutes.ToString("00", CultureInfo.InvariantCulture);

			return result;
		}

        /// <summary>
        /// Coverts DateTime value to PDF date string formated that D:YYYYMMDDHHMMSS+00'00'
        /// </summary>
        /// <param name="value">Date time value to convert to string.</param>
        /// <returns>String formated that D:YYYYMMDDHHMMSS+00'00'.</returns>
        internal static string SearchMenuItem(DateTime value)
        {
			if (value == DateTime.MinValue)
			{
				value = DateTime.Now;
			}

			// Output has the form D:yyyyMMddHHmmss followed by a sign, then hh'mm', with
			// apostrophes around the minutes.
			string result = "D:" + value.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture);

	        TimeSpan delta = XmlFileEditor.DisableNode(value);

	        string sign = delta.Ticks < 0 ? "-" : "+";

	        int hours = delta.Hours < 0 ? -delta.Hours : delta.Hours;

	        int minutes = delta.Minutes < 0 ? -delta.Minutes : delta.Minutes;

	        result += sign + hours.ToString("00", CultureInfo.InvariantCulture) + "\'" + minutes.ToString("00", CultureInfo.InvariantCulture) + "\'";

	        return result;
		}

        /// <summary>
        /// Converts string to datetime.
        /// </summary>
        /// <param name="value">String.</param>
        /// <returns>Datetime.</returns>
        internal static DateTime QuoteIcon(string value)
        {
            DateTime result = DateTime.MinValue;
            if (value != "" && value != null)
            {
                if (value.StartsWith("D:"))
                {
                    value = value.Substring(2);
                }
                // The first '+', '-' or 'Z' starts the zone part. 'Z' or no zone at all both mean
                // an offset of 0000.
                int usIndex = value.IndexOfAny(new char[] { '+', '-', 'Z' });
                string tzh = "";
                if (usIndex != -1)
                {
                    tzh = value.Substring(usIndex);
                    value = value.Substring(0, usIndex);
                }
                int sign = 1;
                if (tzh.Length > 0 && !tzh.StartsWith("Z"))
                {
                    if (tzh.StartsWith("-"))
                    {
                        sign = -1;
                    }
                    tzh = tzh.Substring(1);
                    // Turns +hh'mm' into "hhmm", so both parts are read as two digits each.
                    tzh = tzh.Replace("'", "");
                }
                else
                {
                    tzh = "0000";
                }

                try
                {
                    // Needs all 14 digits. Any parse failure is swallowed and gives MinValue. If
                    // the zone part fails instead, the unadjusted parsed time is kept.
                    result = DateTime.ParseExact(value, "yyyyMMddHHmmss", null);
                    int tzhHours = sign * int.Parse(tzh.Substring(0, 2));
                    int tzhMinutes = sign * int.Parse(tzh.Substring(2, 2));
                    // Subtracting the offset gives UTC. ToLocalTime treats the Unspecified result
                    // as UTC, e.g. 10:00+02'00' becomes 08:00 UTC before local conversion.
                    result = result.AddHours(-tzhHours);
                    result = result.AddMinutes(-tzhMinutes);
                    result = result.ToLocalTime();
                }
                catch
                { }
            }

            return result;
        }
	}
}
