/*
 * Static helpers turn values into bytes or text and back: hex digits, UTF-32 code points, strings
 * with byte-order marks, ASCII decimal numbers and PDF date strings with a time-zone offset. The
 * number reader scans bytes right to left and builds a double, while the number writer keeps up to
 * eight fractional digits and drops trailing zeros. The date writers and the date reader share the
 * yyyyMMddHHmmss layout, so text written by ReplaceMenuItem parses back through PublishDatabase.
 */
using System;
using System.Linq;
using System.Text;
using MivaFen.Core.Encodings;
using System.Globalization;
using MivaFen.Core;

namespace MivaFen.Win
{
	internal class CommandEditor
	{
		#region Private static fields

		/// <summary>
		/// Lowercase digits, used only by JoinLine; IncreaseStream writes uppercase hex through the
		/// "X02" format instead.
		/// </summary>
		private static readonly string hexDigits = "0123456789abcdef";

		#endregion

		#region Constructors

		public CommandEditor ()
		{
		}

		#endregion

		#region Public static methods

		/// <summary>
		/// Writes the low 16 bits of value as four hex digits, most significant first, so buffer
		/// needs four bytes from offset; 300 (0x12C) is written as "012c", and higher bits are
		/// ignored.
		/// </summary>
		internal static void JoinLine (int value, byte[] buffer, int offset)
		{
			buffer [offset] = (byte) hexDigits [(value >> 12) & 0xf];
			buffer [offset + 1] = (byte) hexDigits [(value >> 8) & 0xf];
			buffer [offset + 2] = (byte) hexDigits [(value >> 4) & 0xf];
			buffer [offset + 3] = (byte) hexDigits [value & 0xf];
		}

        /// <summary>
        /// Encoding.UTF32 gives four little-endian bytes per code point, and BlockCopy copies them
        /// raw into the ints, so on a little-endian machine each int is one code point; "A€" gives
        /// {65, 8364}, and a surrogate pair becomes one value.
        /// </summary>
        internal static int[] SortTeltanex(string text)
        {
            byte[] convertedBytes = Encoding.UTF32.GetBytes(text);

            int[] result = new int[convertedBytes.Length / 4];

            Buffer.BlockCopy(convertedBytes, 0, result, 0, convertedBytes.Length);

            return result;
        }

		/// <summary>
		/// Null returns null. When PdfEncoding.CloneClient accepts the text, the result is the
		/// marker bytes FE FF followed by UTF-16 big-endian, two bytes per char plus two: "Hi"
		/// gives FE FF 00 48 00 69. Otherwise encoding goes to
		/// EditorEditor.ResolveTeltanex.OrderOptions.
		/// </summary>
		internal static byte[] CloneStore (string text)
		{
            if (text == null)
            {
                return null;
            }

            if (PdfEncoding.CloneClient(text))
            {
                byte[] result = new byte[(text.Length * 2) + 2];
                result[0] = 254;
                result[1] = 255;

                int size = Encoding.BigEndianUnicode.GetBytes(text, 0, text.Length, result, 2);
                return result;
            }

			return EditorEditor.ResolveTeltanex.OrderOptions (text);
		}

		/// <summary>
		/// Null data or count of zero or less gives "". The UTF-8 mark EF BB BF is tested first,
		/// then FE FF (big-endian) and FF FE (little-endian); any other start goes to ListFile.
		/// </summary>
		internal static string SearchQueue (byte[] data, int offset, int count)
		{
			if ((data != null) && (count > 0))
			{
				if (offset + count <= data.Length)
				{
					#region UTF8

	                // The bounds checks use data.Length, not offset + count, so a mark is
	                // recognized whenever those bytes exist in the array.
	                if (((offset + 2) < data.Length) && data[offset] == 0xef && data[offset + 1] == 0xbb && data[offset + 2] == 0xbf)
					{
	                    return Encoding.UTF8.GetString(data, offset, count);
					}

					#endregion

					if ((offset + 1) < data.Length)
					{
	                    #region Big endian

	                    if (data[offset] == 0xfe && data[offset + 1] == 0xff)
	                    {
	                        // count - 2 skips the two mark bytes; FE FF 00 48 00 69 with count 6
	                        // decodes the last four bytes to "Hi".
	                        return Encoding.BigEndianUnicode.GetString(data, offset + 2, count - 2);
	                    }
	                    #endregion

	                    #region Little endian

	                    if (data[offset] == 0xff && data[offset + 1] == 0xfe)
	                    {
	                        return Encoding.Unicode.GetString(data, offset + 2, count - 2);
	                    }

	                    #endregion
					}
	                return EditorEditor.ResolveTeltanex.ListFile(data, offset, count);
				}
                // A range that runs past the array end skips mark detection and goes to ListFile
                // unchanged.
                return EditorEditor.ResolveTeltanex.ListFile(data, offset, count);
            }
            return "";
        }

        /// <summary>
        /// Null input returns the string from ProcessAttribute.JoinLine(484009) instead of an empty
        /// hex string.
        /// </summary>
        internal static string InsertOutline(byte[] data)
        {
            if (data == null)
            {
                return ProcessAttribute.JoinLine(484009);
            }

           return InsertOutline(data, 0, data.Length);
        }

        /// <summary>
        /// Wraps the uppercase hex digits in angle brackets: bytes 0x48 0x69 give "&lt;4869&gt;".
        /// </summary>
        internal static string InsertOutline(byte[] data, int offset, int count)
        {
            var builder = new StringBuilder();
            builder.Append("<");
            IncreaseStream(data, offset, count, builder);
            builder.Append(">");
            return builder.ToString();
        }

        /// <summary>
        /// Clamps offset and count to the array, so ranges that run past the end are cut short.
        /// Each byte is written as two hex digits, for example 65 becomes "41".
        /// </summary>
        internal static void IncreaseStream(byte[] data, int offset, int count, StringBuilder builder)
        {
            if (data != null)
            {
                offset = Math.Min(offset, data.Length);
                // With offset already clamped, count is capped at the bytes left: offset 3 and
                // count 10 on a 5-byte array write bytes 3 and 4 only.
                count = Math.Min(count, data.Length - offset);
                for (int i = offset; i < offset + count; i++)
                {
                    builder.AppendFormat(CultureInfo.InvariantCulture, "{0:X02}", data[i]);
                }
            }
        }

        /// <summary>
        /// Parses the whole array; data must not be null, since data.Length is read before any
        /// check.
        /// </summary>
        internal static double ProcessResource(byte[] data)
        {
            return ProcessResource(data, 0, data.Length);
        }

        /// <summary>
        /// Scans from the last byte back to offset. Each digit adds digit × factor and multiplies
        /// factor by 10, so digits gain weight leftwards. "-12.5" traces as 5, then the '.' gives
        /// 0.5, then 2.5, 12.5, and the '-' gives -12.5. Whitespace, listed punctuation and any
        /// other byte are skipped.
        /// </summary>
        internal static double ProcessResource(byte[] data, int offset, int count)
        {
            double result = 0;
            
            double factor = 1;

            bool signSet = false;
            for (int i = (offset + count) - 1; i >= offset; i--)
            {
                switch (data[i])
                {
                    //char 10
                    case 0x0a:
                    //Carriage return
                    case 0x0d:
                    //space
                    case 0x20:
                    //!
                    case 0x21:
                    //"
                    case 0x22:
                    //#
                    case 0x23:
                    //$
                    case 0x24:
                    //%
                    case 0x25:
                    //&
                    case 0x26:
                    //'
                    case 0x27:
                    //(
                    case 0x28:
                    //)
                    case 0x29:
                    //*
                    case 0x2A:
                    //,
                    case 0x2C:
                    //slash
                    case 0x2F: continue;

                    //.
                    case 0x2E:
                        // The digits gathered so far sit right of the point; dividing by factor
                        // (10 per digit) moves them behind it, and resetting factor starts the
                        // integer part at the ones place.
                        result /= factor;
                        factor = 1;
                        continue;

                    case 0x2B: //plus
                        signSet = true;
                        continue;

                    // Because the scan runs right to left, signSet means a sign was already met
                    // further right; "-+5" reads as 5 because the '+' is seen first.
                    case 0x2D: //minus
                        if (!signSet)
                        {
                            result = -result;
                        }
                        signSet = true;
                        continue;

                    //0
                    case 0x30:
                    //1
                    case 0x31:
                    //2
                    case 0x32:
                    //3
                    case 0x33:
                    //4
                    case 0x34:
                    //5
                    case 0x35:
                    //6
                    case 0x36:
                    //7
                    case 0x37:
                    //8
                    case 0x38:
                    //9
                    case 0x39: break;

                    // Other bytes, letters included, are dropped without breaking the number, so
                    // "1e3" reads as 13.
                    default: continue;
                }
                result += ((data[i] - 0x30) * factor);
                factor *= 10;
            }
            return result;
        }

        /// <summary>
        /// Values above 1e9 are clamped. The magnitude is scaled to an integer with eight
        /// fractional digits, which are built right to left from the end of scratch. writeToIndex
        /// marks the rightmost nonzero fractional digit, so trailing zeros are dropped: 1.5 writes
        /// "1.5", 2 writes "2" with no point, -0.25 writes "-0.25". A magnitude below 1e-8 writes
        /// "0". Returns the offset just past the written bytes.
        /// </summary>
        internal static int DetachPane(double value, byte[] buffer, int offset, byte[] scratch)
        {
            scratch[0] = (byte)'0';
            scratch[1] = (byte)' ';

            if (value > 1000000000)
            {
                value = 1000000000;
            }

            long intValue = (long)(value * 1000000000);

            if (intValue < 0)
            {
                intValue = -intValue;
            }

            //strong ordering while writing floats
            //tone down to 4 decimal places when we write
            intValue /= 10;

            if (intValue == 0)
                buffer[offset++] = (byte)'0';
            else
            {
                int i = scratch.Length - 1;
                int writeToIndex = 0;

                //skip zeroes from the right
                for (int j = 0; j < 8; j++)
                {
                    byte digit = (byte)(intValue % 10);
                    intValue = intValue / 10;

                    scratch[i] = (byte)(digit + (byte)'0');
                    // writeToIndex 0 means no nonzero digit found yet; this only works because
                    // digits are written at the far end of scratch, never at index 0.
                    if (digit != 0 && writeToIndex == 0)
                        writeToIndex = i;

                    i--;
                }

                if (writeToIndex != 0)
                {
                    scratch[i] = (byte)'.';
                    i--;
                }
                else
                {
                    // With no fractional digits, the copy ends at the ones digit written next, so
                    // no point appears.
                    writeToIndex = i;
                }

                while (true)
                {
                    byte digit = (byte)(intValue % 10);
                    intValue = intValue / 10;

                    scratch[i] = (byte)(digit + (byte)'0');
                    if (intValue == 0)
                    {
                        if (value < 0)
                        {
                            i--;
                            scratch[i] = (byte)'-';
                        }

                        break;
                    }
                    i--;
                }

                Array.Copy(scratch, i, buffer, offset, (writeToIndex - i) + 1);
                offset = offset + (writeToIndex - i) + 1;
            }
            return offset;
        }

        /// <summary>
        /// DateTime.MinValue is taken to mean the current time. The offset from
        /// StoreConverter.AttachEditor is written as a sign, two hour digits, an apostrophe and two
        /// minute digits; -5:30 gives "-05'30", and a zero span gives "+00'00".
        /// </summary>
        internal static string ReplaceEmulator(DateTime value)
        {
            if (value == DateTime.MinValue)
            {
                value = DateTime.Now;
            }

            string date = value.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture);
            var timeSpan = StoreConverter.AttachEditor(value);

            string seperator = (timeSpan.Ticks < 0) ? "-" : "+";
            int hours = timeSpan.Hours < 0 ? -timeSpan.Hours : timeSpan.Hours;
            int minutes = timeSpan.Minutes < 0 ? -timeSpan.Minutes : timeSpan.Minutes;
            date += seperator + hours.ToString("00", CultureInfo.InvariantCulture) + "'" + minutes.ToString("00", CultureInfo.InvariantCulture);
            return date;
        }

        //pdf date D:yyyyMMddHHmmssOHH'mm'
        internal static string ReplaceMenuItem(DateTime value)
        {
            if (value == DateTime.MinValue)
            {
                value = DateTime.Now;
            }

            string date = "D:" + value.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture);
            var timeSpan = StoreConverter.AttachEditor(value);

            string seperator = (timeSpan.Ticks < 0) ? "-" : "+";
            int hours = timeSpan.Hours < 0 ? -timeSpan.Hours : timeSpan.Hours;
            int minutes = timeSpan.Minutes < 0 ? -timeSpan.Minutes : timeSpan.Minutes;
            date += seperator + hours.ToString("00", CultureInfo.InvariantCulture) + "'" + minutes.ToString("00", CultureInfo.InvariantCulture) + "'";
            return date;
        }

        //pdf date D:yyyyMMddHHmmssOHH'mm'
        internal static DateTime PublishDatabase(string text)
        {
            DateTime result = DateTime.MinValue;

            if (text != "" && text != null)
            {
                //cut off "D:"
                if (text.StartsWith("D:"))
                {
                    text = text.Substring(2);
                }

                int expressionSeparator = text.IndexOfAny(new char[] { '+', '-', 'Z' });
                string timeSpanString = "";
                if (expressionSeparator != -1)
                {
                    timeSpanString = text.Substring(expressionSeparator);
                    text = text.Substring(0, expressionSeparator);
                }

                int sign = 1;
                if (timeSpanString.Length > 0)
                {
                    if (timeSpanString.StartsWith("Z"))
                    {
                        timeSpanString = "000000";
                    }
                    else
                    {
                        if (timeSpanString.StartsWith("-"))
                        {
                            sign = -1;
                        }

                        timeSpanString = timeSpanString.Substring(1);
                        timeSpanString = timeSpanString.Replace("'", "");
                    }
                }
                else
                {
                    timeSpanString = "000000";
                }

                // Any exception is swallowed; if ParseExact fails the result stays MinValue, but
                // if only the offset is too short (for example "+05"), the parsed time is returned
                // without offset adjustment or local conversion.
                try
                {
                    result = DateTime.ParseExact(text, "yyyyMMddHHmmss", CultureInfo.InvariantCulture);
                    int hours = sign * int.Parse(timeSpanString.Substring(0, 2));
                    int minutes = sign * int.Parse(timeSpanString.Substring(2, 2));

                    result = result.AddHours(-hours);
                    result = result.AddMinutes(-minutes);

                    result = result.ToLocalTime();
                }
                catch { }
            }
            return result;
        }

        #endregion
    }
}
