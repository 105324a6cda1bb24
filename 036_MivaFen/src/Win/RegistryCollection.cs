/*
 * Static conversions between text, bytes and numbers: hex encoding of 16-bit values and byte runs,
 * string encoding and byte-order-mark decoding, ASCII number parsing and formatting, and date
 * formatting and parsing with a time zone offset. The only shared state is the hexDigits table.
 * Most literal pieces come from ActivatorEditor.ConnectActivity lookups, and BatchBuildDatabase
 * reads back the prefix, pattern and separator that ReduceGroup writes.
 */
using System;
using System.Text;

namespace MivaFen.Win
{
    class RegistryCollection
    {
        #region static members

        static readonly string hexDigits = ActivatorEditor.ConnectActivity(484090);

        /// <summary>
        /// Writes the low 16 bits of value as four characters from hexDigits, most significant
        /// nibble first, into buffer[offset] through buffer[offset + 3], ignoring higher bits.
        /// Example: 0x1A2B writes table entries 1, 10, 2 and 11.
        /// </summary>
        internal static void ConnectActivity(int value, byte[] buffer, int offset)
        {
            buffer[offset] = (byte)hexDigits[(value >> 12) & 0xF];
            buffer[offset + 1] = (byte)hexDigits[(value >> 8) & 0xF];
            buffer[offset + 2] = (byte)hexDigits[(value >> 4) & 0xF];
            buffer[offset + 3] = (byte)hexDigits[value & 0xF];
        }

        /// <summary>
        /// Encoding.UTF32 gives four little-endian bytes per code point, so block copying into ints
        /// yields one code point per entry on little-endian hardware, with surrogate pairs combined
        /// into a single value.
        /// </summary>
        internal static int[] RegisterClient(string text)
        {
            byte[] retval = Encoding.UTF32.GetBytes(text);
            int[] codePoints = new int[retval.Length / 4];
            Buffer.BlockCopy(retval, 0, codePoints, 0, retval.Length);
            return codePoints;
        }

        /// <summary>
        /// Null text gives null. When PdfEncoding.SearchMenu accepts the text, the result is FE FF
        /// followed by big-endian UTF-16 units, so "Hi" becomes FE FF 00 48 00 69. Other text is
        /// encoded by MemoryEditor.RemoveAssistant.ChangePlugin.
        /// </summary>
        internal static byte[] OrderDockingPane(string text)
        {
            byte[] retval = null;
            if (text != null)
            {
                if (MivaFen.Core.Encodings.PdfEncoding.SearchMenu(text))
                {
                    retval = new byte[(text.Length * 2) + 2];
                    retval[0] = 0xFE;
                    retval[1] = 0xFF;
                    Encoding.BigEndianUnicode.GetBytes(text, 0, text.Length, retval, 2);
                }
                else
                {
                    retval = MemoryEditor.RemoveAssistant.ChangePlugin(text);
                }
            }
            return retval;
        }

        /// <summary>
        /// Chooses the decoder from the mark at offset: EF BB BF means UTF-8 over the whole range,
        /// while FE FF and FF FE mean big- or little-endian UTF-16 after the two mark bytes.
        /// Unmarked ranges, and ranges running past the data, go to EditDatabase. Null data or a
        /// length of zero or less gives an empty string.
        /// </summary>
        internal static string SelectSolution(byte[] data, int offset, int length)
        {
            if (data != null && length > 0)
            {
                if (offset + length <= data.Length)
                {
                    if (offset + 2 < data.Length && data[offset] == 0xEF && data[offset + 1] == 0xBB && data[offset + 2] == 0xBF)
                    {
                        return Encoding.UTF8.GetString(data, offset, length);
                    }
                    else if (offset + 1 < data.Length)
                    {
                        if (data[offset] == 0xFE && data[offset + 1] == 0xFF)
                        {
                            return Encoding.BigEndianUnicode.GetString(data, offset + 2, length - 2);
                        }
                        else if (data[offset] == 0xFF && data[offset + 1] == 0xFE)
                        {
                            return Encoding.Unicode.GetString(data, offset + 2, length - 2);
                        }
                        else
                        {
                            return MemoryEditor.RemoveAssistant.EditDatabase(data, offset, length);
                        }
                    }
                    else
                    {
                        return MemoryEditor.RemoveAssistant.EditDatabase(data, offset, length);
                    }
                }
                else
                {
                    return MemoryEditor.RemoveAssistant.EditDatabase(data, offset, length);
                }
            }
            return "";
        }

        internal static string DisconnectMemory(byte[] data)
        {
            if (data == null)
            {
                return ActivatorEditor.ConnectActivity(484009);
            }
            return DisconnectMemory(data, 0, data.Length);
        }

        internal static string DisconnectMemory(byte[] data, int offset, int length)
        {
            StringBuilder retval = new StringBuilder();
            retval.Append(ActivatorEditor.ConnectActivity(24442));
            GenerateToolbar(data, offset, length, retval);
            retval.Append(ActivatorEditor.ConnectActivity(24445));
            return retval.ToString();
        }

        /// <summary>
        /// Offset and length are clamped to the array, so 5 bytes with offset 3 and length 10
        /// format only bytes 3 and 4. Null data appends nothing.
        /// </summary>
        internal static void GenerateToolbar(byte[] data, int offset, int length, StringBuilder builder)
        {
            if (data != null)
            {
                offset = Math.Min(offset, data.Length);
                length = Math.Min(length, data.Length - offset);
                for (int i = offset; i < offset + length; i++)
                {
                    builder.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, ActivatorEditor.ConnectActivity(71930), data[i]);
                }
            }
        }

        internal static double FindTemplate(byte[] data)
        {
            return FindTemplate(data, 0, data.Length);
        }

        /// <summary>
        /// Scans from the last byte back to the first, adding each digit times a divider that grows
        /// tenfold. A '.' divides what has been read so far by that divider, turning it into the
        /// fraction. Example "12.5": '5' gives 5, '.' gives 0.5 and resets the divider, '2' gives
        /// 2.5 and '1' gives 12.5. A zero length returns 0.0.
        /// </summary>
        internal static double FindTemplate(byte[] data, int offset, int length)
        {
            double retval = 0.0;
            double divider = 1.0;
            bool sigura = false;
            for (int i = offset + length - 1; i >= offset; i--)
            {
                switch (data[i])
                {
                    case 0x0A:
                    case 0x0D:
                    case 0x20:
                    case 0x21:
                    case 0x22:
                    case 0x23:
                    case 0x24:
                    case 0x25:
                    case 0x26:
                    case 0x27:
                    case 0x28:
                    case 0x29:
                    case 0x2A:
                    case 0x2C:
                    case 0x2F:
                        //unsupported characters, just skip
                        continue;
                    case 0x2E: //'.'
                        retval /= divider;
                        divider = 1.0;
                        continue;
                    case 0x2b: //'+'
                        sigura = true;
                        continue;
                    // Because the scan runs backwards, only the rightmost sign counts: a '-'
                    // negates only when no sign has been seen yet, and a '+' blocks any later
                    // negation.
                    case 0x2d: //'-'
                        if (sigura == false)
                        {
                            retval = -retval;
                        }
                        sigura = true;
                        continue;
                    case 0x30:
                    case 0x31:
                    case 0x32:
                    case 0x33:
                    case 0x34:
                    case 0x35:
                    case 0x36:
                    case 0x37:
                    case 0x38:
                    case 0x39:
                        break;
                    default:
                        continue;
                }
                retval += (data[i] - 0x30) * divider;
                divider *= 10;
            }
            return retval;
        }

        /// <summary>
        /// Writes value as ASCII into buffer at offset and returns the offset just past it.
        /// Positive values above 1e9 are capped, and the magnitude is scaled by 1e8 and truncated,
        /// so at most eight fraction digits remain and magnitudes below 1e-8 print as "0". Digits
        /// are built right to left at the end of scratch.
        /// </summary>
        internal static int SelectDisk(double value, byte[] buffer, int offset, byte[] scratch)
        {
            scratch[0] = 0x30;
            scratch[1] = 0x20;
            if (value > 1e9)
            {
                value = 1e9;
            }
            long valor = (long)((value) * 1e9);
            if (valor < 0)
                valor = -valor;
            valor /= 10;
            if (valor == 0)
            {
                buffer[offset++] = 0x30;
                return offset;
            }
            else
            {
                int i = scratch.Length - 1;
                int j = 0;
                // The eight low digits form the fraction, and j marks the rightmost nonzero one so
                // that trailing zeros are left out of the copy. For 1.5, the scaled 150000000
                // yields seven zeros then 5, and j points at the 5.
                for (int k = 0; k < 8; k++)
                {
                    byte digit = (byte)(valor % 10);
                    valor /= 10;
                    scratch[i] = (byte)(digit + 0x30);
                    if (digit != 0 && j == 0)
                    {
                        j = i;
                    }
                    i--;
                }
                // With no nonzero fraction digit, no point is written and j moves to the slot of
                // the last integer digit, so 2.0 prints as "2".
                if (j != 0)
                {
                    scratch[i] = (byte)'.';
                    i--;
                }
                else
                {
                    j = i; //the integer part will be at least zero
                }
                // A digit is written before valor is tested, so the integer part always has at
                // least one digit: 0.25 prints as "0.25", and 1.5 prints as "1.5".
                while (true)
                {
                    byte digit = (byte)(valor % 10);
                    valor /= 10;
                    scratch[i] = (byte)((byte)(digit + 0x30));
                    if (valor == 0)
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
                Array.Copy(scratch, i, buffer, offset, j - i + 1);
                offset = offset + j - i + 1;
                return offset;
            }
        }

        /// <summary>
        /// Appends the offset from AddinSerializer.InsertMethod to the invariant-culture date: one
        /// of two symbols chosen by the offset's sign, then its absolute hours and minutes joined
        /// by a separator. DateTime.MinValue is first replaced with the current local time.
        /// </summary>
        internal static string FindComponent(DateTime date)
        {
            //check if the date is minValue
            if (date == DateTime.MinValue)
                date = DateTime.Now;
            string retval = date.ToString(ActivatorEditor.ConnectActivity(484014), System.Globalization.CultureInfo.InvariantCulture);
            TimeSpan ts = AddinSerializer.InsertMethod(date);
            string timeSymbol = ts.Ticks < 0 ? ActivatorEditor.ConnectActivity(34299) : ActivatorEditor.ConnectActivity(26366);
            int tsHour = ts.Hours < 0 ? -ts.Hours : ts.Hours;
            int tsMinute = ts.Minutes < 0 ? -ts.Minutes : ts.Minutes;
            retval = retval + timeSymbol + tsHour.ToString(ActivatorEditor.ConnectActivity(34407), System.Globalization.CultureInfo.InvariantCulture) + ActivatorEditor.ConnectActivity(484053) + tsMinute.ToString(ActivatorEditor.ConnectActivity(34407), System.Globalization.CultureInfo.InvariantCulture);
            return retval;
        }

        /// <summary>
        /// Same shape as FindComponent, but with a leading prefix and the pattern that
        /// BatchBuildDatabase parses. The separator is written both between the hours and minutes
        /// and after the minutes.
        /// </summary>
        internal static string ReduceGroup(DateTime date)
        {
            //check if the date is minValue
            if (date == DateTime.MinValue)
                date = DateTime.Now;
            string retval = ActivatorEditor.ConnectActivity(484056) + date.ToString(ActivatorEditor.ConnectActivity(484061));
            TimeSpan ts = AddinSerializer.InsertMethod(date);
            string timeSymbol = ts.Ticks < 0 ? ActivatorEditor.ConnectActivity(34299) : ActivatorEditor.ConnectActivity(26366);
            int tsHour = ts.Hours < 0 ? -ts.Hours : ts.Hours;
            int tsMinute = ts.Minutes < 0 ? -ts.Minutes : ts.Minutes;
            retval = retval + timeSymbol + tsHour.ToString(ActivatorEditor.ConnectActivity(34407), System.Globalization.CultureInfo.InvariantCulture) + ActivatorEditor.ConnectActivity(84834) + tsMinute.ToString(ActivatorEditor.ConnectActivity(34407), System.Globalization.CultureInfo.InvariantCulture) + ActivatorEditor.ConnectActivity(84834);
            return retval;
        }

        /// <summary>
        /// Null or empty text gives DateTime.MinValue. The text is split at its first '+', '-' or
        /// 'Z'. The date part is parsed with ReduceGroup's pattern, and the offset, with its sign
        /// and separators removed, supplies two hour digits and two minute digits.
        /// </summary>
        internal static DateTime BatchBuildDatabase(string text)
        {
            DateTime retval = DateTime.MinValue;
            if (text != "" && text != null)
            {
                if (text.StartsWith(ActivatorEditor.ConnectActivity(484056)))
                {
                    text = text.Substring(2);
                }
                int indT = text.IndexOfAny(new char[3] { '+', '-', 'Z' });
                string tzoffset = "";
                if (indT != -1)
                {
                    tzoffset = text.Substring(indT);
                    text = text.Substring(0, indT);
                }
                int sig = 1;
                if (tzoffset.Length > 0 && !tzoffset.StartsWith(ActivatorEditor.ConnectActivity(160483)))
                {
                    if (tzoffset.StartsWith(ActivatorEditor.ConnectActivity(34299)))
                    {
                        sig = -1;
                    }
                    tzoffset = tzoffset.Substring(1); //delete the sign
                    tzoffset = tzoffset.Replace(ActivatorEditor.ConnectActivity(84834), "");
                }
                else
                    tzoffset = ActivatorEditor.ConnectActivity(34412); //utc, add no tzoffset

                try
                {
                    retval = DateTime.ParseExact(text, ActivatorEditor.ConnectActivity(484061), null);
                    // Example: a negative offset of 0530 gives tzh -5 and tzm -30, so 10:00
                    // becomes 15:30 UTC before the conversion to local time. Exceptions are
                    // swallowed, so a failed date parse leaves MinValue and a failed offset parse
                    // leaves the unadjusted parsed date.
                    int tzh = sig * int.Parse(tzoffset.Substring(0, 2));
                    int tzm = sig * int.Parse(tzoffset.Substring(2, 2));
                    retval = retval.AddHours(-tzh);
                    retval = retval.AddMinutes(-tzm);
                    retval = retval.ToLocalTime();
                }
                catch
                {

                }
            }
            return retval;
        }

        #endregion
    }
}
