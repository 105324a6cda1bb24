/*
 * Static helpers for PDF-style bytes and names. They cover a skip-ahead search for a byte pattern,
 * byte-range comparison, white-space and delimiter tests, escaping and unescaping of names, fast
 * buffer filling, and random byte and character generation. The two character tests also feed the
 * escaping routine, which uses them to decide which bytes to escape. The white-space test is also
 * used by the tokenizer to skip runs of white space.
 */
using System;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using MivaFen.Render;

namespace MivaFen.Render.Win
{
    internal class MemoryStack
    {
        /// <summary>
        /// Every member is static, so the private constructor keeps the class from being
        /// instantiated outside itself.
        /// </summary>
        private MemoryStack()
        {
        }

        /// <summary>
        /// Alphabet for DisconnectControl; only indices 0 to 61 are ever read from it.
        /// </summary>
        private static string characterSet = ProjectOptions.HideConnection(44599);


        /// <summary>
        /// Returns the first index at or after arrayPosition where boundaryArray occurs in
        /// activeArray, or -1 if it doesn't. The pattern is compared right to left, and on a
        /// mismatch the window jumps so the last pattern occurrence of the mismatched text byte
        /// lines up with it, always moving at least 1. Example: pattern "ab" in "xxab": at 0, text
        /// 'x' gives step 1; at 1, text 'a' (table value 1) gives 1-2+1+1 = 1; at 2 all bytes match
        /// and 2 is returned. An empty pattern matches at arrayPosition if that is within the
        /// array.
        /// </summary>
        internal static int HideConnection(byte[] activeArray, int arrayPosition, byte[] boundaryArray)
        {
            int point = 0;

            var boundaryDictionary = new byte[256];
            for (point = 0; point < boundaryArray.Length; point++)
            {
                // Stores the distance from the byte's last occurrence to the pattern end, since
                // later occurrences overwrite earlier ones. The final pattern byte and bytes
                // absent from the pattern end up 0. For those the computed step is at most 0, so
                // the Math.Max floor of 1 applies.
                boundaryDictionary[boundaryArray[point]] = (byte)(boundaryArray.Length - point - 1);
            }

            point = arrayPosition;

            while (point <= (activeArray.Length - boundaryArray.Length))
            {
                int destination = boundaryArray.Length - 1;

                while ((destination >= 0) && (boundaryArray[destination] == activeArray[point + destination]))
                {
                    destination--;
                }

                if (destination < 0)
                {
                    return point;
                }

                point += Math.Max(boundaryDictionary[activeArray[point + destination]] - boundaryArray.Length + 1 + destination, 1);
            }

            return -1;
        }


        /// <summary>
        /// True when payload bytes from the two positions match, and payload 0 gives true. Both
        /// ranges must lie inside their arrays, or the indexer throws.
        /// </summary>
        internal static bool CloseView(byte[] activeArray, int arrayPosition, byte[] destinationArray, int destinationPosition, int payload)
        {
            bool byteEquals = true;
            for (int point = 0; point < payload; point++)
            {
                if (activeArray[arrayPosition + point] != destinationArray[destinationPosition + point])
                {
                    byteEquals = false;
                    break;
                }
            }

            return byteEquals;
        }


        /// <summary>
        /// True for the six PDF white-space bytes: NUL, tab, LF, FF, CR and space. The
        /// end-of-stream value -1 is not among them, which is what lets the tokenizer's skip loop
        /// stop at end of input.
        /// </summary>
        internal static bool CheckPath(int activeValue)
        {
            switch (activeValue)
            {
                case 0:
                case 9:
                case 10:
                case 12:
                case 13:
                case 32:
                    return true;
            }

            return false;
        }


        /// <summary>
        /// True for the delimiter bytes listed. '%' is not among them; RemoveFunction checks it
        /// separately.
        /// </summary>
        internal static bool GeneratePane(int activeValue)
        {
            switch (activeValue)
            {
                case 40: /* '(' */
                case 41: /* ')' */
                case 60: /* '<' */
                case 62: /* '>' */
                case 91: /* '[' */
                case 93: /* ']' */
                case 123: /* '{' */
                case 125: /* '}' */
                case 47: /* '/' */
                    return true;
            }

            return false;
        }
        
        
        internal static string RemoveFunction(string name)
        {
            return RemoveFunction(name, false);
        }


        /// <summary>
        /// Encodes name as UTF-8 and appends each byte as a character. Delimiter, white-space,
        /// non-ASCII, '#' and '%' bytes are instead written through the ProjectOptions format
        /// string with the byte as its argument. With isName, the builder starts with a
        /// ProjectOptions prefix and byte 0 of name is skipped, so the prefix takes its place.
        /// </summary>
        internal static string RemoveFunction(string name, bool isName)
        {
            StringBuilder sb = new StringBuilder(isName ? ProjectOptions.HideConnection(42022) : "");
            byte[] bytes = Encoding.UTF8.GetBytes(name);
            
            for (int point = (isName ? 1 : 0); point < bytes.Length; point++)
            {
                if (GeneratePane(bytes[point]) || CheckPath(bytes[point]) || bytes[point] > 127 || bytes[point] == 0x23 /* # */ || bytes[point] == 0x25 /* % */)
                    sb.AppendFormat(CultureInfo.InvariantCulture, ProjectOptions.HideConnection(44584), bytes[point]);
                else
                    sb.Append((char)bytes[point]);
            }
            
            return sb.ToString();
        }


        /// <summary>
        /// Reverses '#' plus two-hex-digit escapes, turning each decoded value into one char rather
        /// than decoding UTF-8. "A#20B" gives "A B", and "#C3#A9" gives the two chars U+00C3 and
        /// U+00A9. A '#' too close to the end, or whose next two characters don't parse as hex, is
        /// copied as is. Null gives an empty string.
        /// </summary>
        internal static string FindFunction(string name)
        {
            if (name == null)
            {
                return "";
            }

            StringBuilder sb = new StringBuilder();

            for (int firstPoint = 0; firstPoint < name.Length; firstPoint++)
            {
                if ((name[firstPoint] == 0x23 /* # */) && ((firstPoint + 2) < name.Length))
                {
                    int value = 0;
                    if (int.TryParse(name.Substring(firstPoint + 1, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out value))
                    {
                        sb.Append((char)value);
                        // Skips the two digits just decoded; the loop's own increment then moves
                        // past them.
                        firstPoint += 2;
                    }
                    else
                    {
                        sb.Append(name[firstPoint]);
                    }
                }
                else
                {
                    sb.Append(name[firstPoint]);
                }
            }

            return sb.ToString();
        }

        
        /// <summary>
        /// Fills buffer with dec. The first 32 bytes are set one by one, then each BlockCopy
        /// duplicates the filled prefix, doubling the filled length. With 100 bytes: bytes 0 to 31
        /// are set, 32 are copied to offset 32, then min(64, 36) = 36 to offset 64, and the loop
        /// ends.
        /// </summary>
        internal static void ExtractOutline(byte[] buffer, byte dec)
        {
            int step = 32;
            int point = 0;
            int size = Math.Min(step, buffer.Length);

            while (point < size)
            {
                buffer[point++] = dec;
            }

            size = buffer.Length;

            while (point < size)
            {
                Buffer.BlockCopy(buffer, 0, buffer, point, Math.Min(step, size - point));
                point += step;
                step *= 2;
            }
        }


        /// <summary>
        /// Returns length bytes from the platform cryptographic random generator; a negative length
        /// makes the array allocation throw.
        /// </summary>
        internal static byte[] ConnectToolbox(int length)
        {
            byte[] rb = new byte[length];
            using (RandomNumberGenerator generator = RandomNumberGenerator.Create())
            {
                generator.GetBytes(rb);
            }
            return rb;
        }


        /// <summary>
        /// Builds a random string in which each character is characterSet[byte % 62], so byte 200
        /// picks index 14. The allocation length is clamped at 0, and a zero or negative length
        /// returns an empty string.
        /// </summary>
        internal static string DisconnectControl(int length)
        {
            byte[] randomBytes = ConnectToolbox(Math.Max(length, 0));

            StringBuilder sb = new StringBuilder();
            for (int point = 0; point < length; point++)
            {
                sb.Append(characterSet[randomBytes[point] % 62]);
            }

            return sb.ToString();
        }




        /// <summary>
        /// Parses valueString without its first character as a member of enum T, so "/Foo" tries
        /// "Foo". IsDefined is case-sensitive, so only exact member names pass even though Parse
        /// ignores case. Strings of length 0 or 1, and unknown names, return defaultValue. T must
        /// be an enum type, or IsDefined throws.
        /// </summary>
        internal static T TestProcess<T>(string valueString, T defaultValue)
        {
            T result = defaultValue;
            if (valueString.Length > 1)
            {
                valueString = valueString.Substring(1);
                if (Enum.IsDefined(typeof(T), valueString))
                {
                    result = (T)Enum.Parse(typeof(T), valueString, true);
                }
            }

            return result;
        }
    }
}
