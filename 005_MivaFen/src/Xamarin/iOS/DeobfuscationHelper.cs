/*
 * Provides a thin byte reader over a Stream and a static set of byte, name and random-value
 * helpers. BinaryDataReader reads single bytes or short blocks from the wrapped stream, and its
 * integer readers return fixed values. Utilities offers a skip-table byte search and ranged array
 * comparison. Its character tests drive EscapeName, which turns bytes into "#XX" hex escapes that
 * UnescapeName turns back into characters. It also has a doubling array fill, random bytes and
 * strings, and enum parsing that drops a leading character.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

#pragma warning disable 1591

namespace MivaFen.Xamarin.iOS
{
    internal class BinaryDataReader
    {
        protected Stream _data;

        internal BinaryDataReader(Stream data)
        {
            _data = data;
        }

        internal Stream Data
        {
            get
            {
                return _data;
            }
        }

        /// <summary>
        /// Returns the next byte as 0–255, or -1 at the end of the stream.
        /// </summary>
        internal virtual int Read()
        {
            return _data.ReadByte();
        }

        /// <summary>
        /// Makes a single Stream.Read call, so it can return fewer bytes than asked. It returns
        /// null when nothing is read, and otherwise an array trimmed to the bytes actually read.
        /// </summary>
        internal byte[] Read(int bytesToRead)
        {
            byte[] buffer = new byte[bytesToRead];
            int bytesRead = _data.Read(buffer, 0, buffer.Length);

            if (bytesRead <= 0)
                return null;

            if (bytesRead != bytesToRead)
            {
                byte[] sizedBuffer = new byte[bytesRead];
                System.Buffer.BlockCopy(buffer, 0, sizedBuffer, 0, bytesRead);
                buffer = sizedBuffer;
            }

            return buffer;
        }

        /// <summary>
        /// The base integer readers consume nothing and return -1 for signed types or 0 for
        /// unsigned ones; they are virtual so derived readers can replace them.
        /// </summary>
        internal virtual short ReadInt16()
        {
            return -1;
        }

        internal virtual ushort ReadUInt16()
        {
            return 0;
        }

        internal virtual int ReadInt32()
        {
            return -1;
        }

        internal virtual uint ReadUInt32()
        {
            return 0;
        }
    }

    internal class Utilities
    {
        private Utilities() { }
        private static string _source = "A-Za-z0-9";

        /// <summary>
        /// Searches the array named pattern for the bytes in searchPattern, starting at startIndex.
        /// It compares from the last byte backward and, on a mismatch, skips ahead using the table.
        /// It returns the match index or -1, and an empty searchPattern returns startIndex.
        /// </summary>
        internal static int IndexOf(byte[] pattern, int startIndex, byte[] searchPattern)
        {
            int retVal = 0;
            byte[] jumpTable = new byte[256];

            retVal = 0;
            while (retVal < searchPattern.Length)
            {
                // Records, for each byte, its distance from the end of searchPattern at its last
                // occurrence. Bytes that don't appear keep 0.
                jumpTable[searchPattern[retVal]] = (byte)(searchPattern.Length - retVal - 1);
                retVal++;
            }

            retVal = startIndex;
            while (retVal <= pattern.Length - searchPattern.Length)
            {
                int searchPatternIndex = searchPattern.Length - 1;
                while (searchPatternIndex >= 0 && searchPattern[searchPatternIndex] == pattern[retVal + searchPatternIndex])
                    searchPatternIndex--;

                if (searchPatternIndex < 0)
                    return retVal;
                // The shift is the mismatch position minus that byte's last position in
                // searchPattern, at least 1. Example: searching {1,2,1,2,3} for {1,2,3}: at 0 the
                // last byte 1 mismatches, its table value is 2, and 2-3+1+2 gives a shift of 2, so
                // a match is found at 2.
                retVal += Math.Max(jumpTable[pattern[retVal + searchPatternIndex]] - searchPattern.Length + 1 + searchPatternIndex, 1);
            }

            return -1;
        }

        /// <summary>
        /// Compares count bytes starting at index in value and at destIndex in test; a count of 0
        /// gives true.
        /// </summary>
        internal static bool ArraysEqual(byte[] value, int index, byte[] test, int destIndex, int count)
        {
            bool retVal = true;

            for (int i = 0; i < count; i++)
            {
                if (value[index + i] != test[destIndex + i])
                {
                    retVal = false;
                    break;
                }
            }

            return retVal;
        }

        /// <summary>
        /// These two tests each accept a fixed set of codes, and EscapeName escapes every byte that
        /// either one accepts.
        /// </summary>
        internal static bool IsWhiteSpace(int aChar)
        {
            switch (aChar)
            {
                case 0:
                case 9:
                case 10:
                case 12:
                case 13:
                case 32:
                    return true;

                default:
                    return false;
            }
        }

        internal static bool IsDelimiter(int aChar)
        {
            switch (aChar)
            {
                case 40:
                case 41:
                case 60:
                case 62:
                case 91:
                case 93:
                case 123:
                case 125:
                case 47:
                    return true;

                default:
                    return false;
            }
        }

        internal static string EscapeName(string value)
        {
            return EscapeName(value, false);
        }

        /// <summary>
        /// The value is UTF-8 encoded first. Each byte accepted by IsDelimiter or IsWhiteSpace,
        /// each byte above 127, and bytes 35 and 37 become '#' plus two uppercase hex digits.
        /// Example: byte 32 becomes "#20" and byte 200 becomes "#C8".
        /// </summary>
        internal static string EscapeName(string value, bool pdf20Conformance)
        {
            StringBuilder builder = new StringBuilder(pdf20Conformance ? "%PDF-2.0" : "");
            byte[] bytes = Encoding.UTF8.GetBytes(value);

            for (int i = pdf20Conformance ? 1 : 0; i < bytes.Length; i++)
            {
                if (IsDelimiter(bytes[i]) || IsWhiteSpace(bytes[i]) || bytes[i] > 127 || bytes[i] == 35 || bytes[i] == 37)
                    builder.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, "#{0:X2}", bytes[i]);
                else
                    builder.Append((char)bytes[i]);
            }

            return builder.ToString();
        }

        /// <summary>
        /// Example: "a#20b" gives "a b". A '#' that isn't followed by two hex digits is copied as
        /// it is, and null gives "".
        /// </summary>
        internal static string UnescapeName(string value)
        {
            if (value == null)
                return "";

            StringBuilder builder = new StringBuilder();
            int i = 0;
            while (i < value.Length)
            {
                if (value[i] == '#' && i + 2 < value.Length)
                {
                    int ascii = 0;

                    if (Int32.TryParse(value.Substring(i + 1, 2), System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture, out ascii))
                    {
                        builder.Append((char)ascii);
                        // Steps over the two hex digits; the shared i++ below steps past '#'.
                        i += 2;
                    }
                    else
                        builder.Append(value[i]);
                }
                else
                    builder.Append(value[i]);

                i++;
            }

            return builder.ToString();
        }

        /// <summary>
        /// Sets the first 32 bytes (or fewer) directly, then copies the filled prefix onto the rest
        /// in blocks that double in size. Example, length 100: 32 bytes are set, then 32 are copied
        /// to reach 64, then the last 36.
        /// </summary>
        internal static void Fill(byte[] valueArray, byte value)
        {
            int stepCount = 32, copySize = 0, valueArrayLength = Math.Min(stepCount, valueArray.Length);

            while (copySize < valueArrayLength)
                valueArray[copySize++] = value;

            valueArrayLength = valueArray.Length;

            while (copySize < valueArrayLength)
            {
                // At each pass, copySize equals stepCount, so the source range 0..stepCount is
                // already filled.
                Buffer.BlockCopy(valueArray, 0, valueArray, copySize, Math.Min(stepCount, valueArrayLength - copySize));
                copySize += stepCount;
                stepCount *= 2;
            }
        }

        /// <summary>
        /// Uses the platform's cryptographic generator and disposes it after this single call.
        /// </summary>
        internal static byte[] GenerateRandomBytes(int length)
        {
            byte[] bytes = new byte[length];
            using (RandomNumberGenerator random = RandomNumberGenerator.Create())
                random.GetBytes(bytes);
            return bytes;
        }

        internal static string GenerateRandomString(int length)
        {
            // The unchecked context lets the cast of the long sum wrap to int instead of throwing.
            Random random = new Random(unchecked((int)(GC.GetTotalMemory(false) + DateTime.Now.Ticks + Environment.TickCount)));
            StringBuilder builder = new StringBuilder();

            for (int i = 0; i < length; i++)
                builder.Append(_source[random.Next(62)]);

            return builder.ToString();
        }

        /// <summary>
        /// Drops the first character before the lookup. Example: "/Name" is checked as "Name".
        /// Values of length 0 or 1, or names not defined in TEnum, give defaultValue, and value
        /// must not be null.
        /// </summary>
        internal static TEnum Parse<TEnum>(string value, TEnum defaultValue)
        {
            TEnum retVal = defaultValue;
            if (value.Length > 1)
            {
                value = value.Substring(1);
                if (Enum.IsDefined(typeof(TEnum), value))
                    retVal = (TEnum)Enum.Parse(typeof(TEnum), value, true);
            }

            return retVal;
        }
    }
}
