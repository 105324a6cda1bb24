/*
 * Static helpers on bytes and strings: a byte-pattern search and a range compare, tests for
 * whitespace and delimiter codes, escaping names to PDF #XX hex form and back, a fast array fill,
 * and random bytes or alphanumeric strings. ConnectProject uses FormatProject to choose which
 * bytes to escape.
 */
using System;
using System.Text;
using System.Globalization;
using System.Security.Cryptography;

namespace MivaFen.Render.Uwp
{
	internal class ActivityStack
	{
		private ActivityStack()
		{

		}

		/// <summary>
		/// Alphabet for ReplaceTreeNode. The parameters named rootPath hide this field, so
		/// ReplaceTreeNode reaches it through the class name.
		/// </summary>
		private static string rootPath = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789";

		#region internal methods

		/// <summary>
		/// Returns the first index at or after activeTimer where wrapperMap occurs in rootPath, or
		/// -1, comparing from the pattern's last byte backwards.
		/// </summary>
		internal static int QuoteNode(byte[] rootPath, int activeTimer, byte[] wrapperMap)
		{
			int position = 0;

			byte[] table = new byte[256];
			position = 0;
			while (position < wrapperMap.Length)
			{
				// Maps each byte to its distance from the pattern's end. Later occurrences
				// overwrite earlier ones, and absent bytes stay 0. For 'abc' this gives a=2, b=1,
				// c=0.
				table[wrapperMap[position]] = (byte)(wrapperMap.Length - position - 1);
				position += 1;
			}

			position = activeTimer;
			while (position <= rootPath.Length - wrapperMap.Length)
			{
				int i = wrapperMap.Length - 1;
				for (; i >= 0 && wrapperMap[i] == rootPath[position + i]; i--) ;
				if (i < 0)
				{
					return position;
				}
				else
				{
                    // Aligns the mismatched byte with its last occurrence in the pattern, moving
                    // at least 1. With 'abc', a mismatch at i=2 on 'a' gives 2-3+1+2=2.
                    position += Math.Max(table[rootPath[position + i]] - wrapperMap.Length + 1 + i, 1);
				}
			}
			return -1;
		}

        /// <summary>
        /// True when idToken bytes match at the two offsets, and true when idToken is 0.
        /// </summary>
        internal static bool ExtractAddin(byte[] rootPath, int activeTimer, byte[] wrapperMap, int variableSet, int idToken)
        {
            bool found = true;
            for (int i = 0; i < idToken; i++)
            {
                if (rootPath[activeTimer + i] != wrapperMap[variableSet + i])
                {
                    found = false;
                    break;
                }
            }
            return found;
        }

        /// <summary>
        /// Codes for NUL, tab, line feed, form feed, carriage return and space.
        /// </summary>
        internal static bool FormatProject(int rootPath)
        {
            switch (rootPath)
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

        /// <summary>
        /// Codes for parentheses, angle brackets, square and curly brackets, and slash.
        /// </summary>
        internal static bool ShowPage(int rootPath)
        {
            switch (rootPath)
            {
                case 40:
                case 41:
                case 60:
                case 62:
                case 91:
                case 93:
                    return true;

                case 123:
                case 125:
                case 47: /* '/' */
                    return true;

                default:
                    return false;
            }
        }

        internal static string ConnectProject(string rootPath)
        {
            return ConnectProject(rootPath, false);
        }

        /// <summary>
        /// Escapes UTF-8 bytes as #XX. With activeTimer set, the output gets a leading slash and
        /// the input's first byte is skipped. For example, 'A B' gives 'A#20B'.
        /// </summary>
        internal static string ConnectProject(string rootPath, bool activeTimer)
		{
		    var url = new StringBuilder(activeTimer ? "/" : "");
		    var bytes = Encoding.UTF8.GetBytes(rootPath);

		    for (int i = activeTimer ? 1 : 0; i < bytes.Length; i++)
		    {
		        switch ((char)bytes[i])
		        {
                    case '(':
		            case ')':
		            case '<':
		            case '>':
		            case '[':
		            case ']':
		            case '{':
		            case '}':
		            case '/':
		            case '%':
		            case '#':
		                url.AppendFormat(CultureInfo.InvariantCulture, "#{0:X2}", bytes[i]);
		                break;
		            default:
		            {
		                if (FormatProject(bytes[i]) || bytes[i] > 127 || bytes[i] == 35)
		                {
                            url.AppendFormat(CultureInfo.InvariantCulture, "#{0:X2}", bytes[i]);
                        }
		                else
		                {
		                    url.Append((char)bytes[i]);
                        }
		            }
		                break;
		        }
		    }

		    return url.ToString();
		}

		/// <summary>
		/// Reverses #XX escapes, one char per escape, so UTF-8 sequences are not recombined. Null
		/// gives an empty string, and an invalid escape is copied as is.
		/// </summary>
		internal static string OrderStore(string rootPath)
        {
            if (rootPath == null)
            {
                return "";
            }

            StringBuilder url = new StringBuilder();

            for (int i = 0; i < rootPath.Length; i++)
            {
                if (rootPath[i] == '#')
                {
                    if (i + 2 < rootPath.Length)
                    {
                        if (int.TryParse(rootPath.Substring(i + 1, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out int code))
                        {
                            url.Append((char)code);
                            // Skips the two hex digits; the loop increment then passes the '#'.
                            i += 2;
                        }
                        else
                        {
                            url.Append(rootPath[i]);
                        }
                    }
                    else
                    {
                        url.Append(rootPath[i]);
                    }
                }
                else
                {
                    url.Append(rootPath[i]);
                }
            }

            return url.ToString();
        }

        /// <summary>
        /// Fills the array with activeTimer: the first 32 bytes directly, then by doubling copies
        /// of the filled prefix. For length 100, bytes 0-31 are set, 32-63 are copied, then 64-99.
        /// </summary>
        internal static void ClosePage(byte[] rootPath, byte activeTimer)
		{
			int block = 32;
			int index = 0;
			int length = Math.Min(block, rootPath.Length);
			while (index < length)
			{
				rootPath[index++] = activeTimer;
			}

			length = rootPath.Length;
			while (index < length)
			{
				System.Buffer.BlockCopy(rootPath, 0, rootPath, index, Math.Min(block, length - index));
				index += block;
				block *= 2;
			}
		}
		#endregion

		internal static byte[] CloseServer(int rootPath)
        {
			byte[] bytes = new byte[rootPath];
			using (var random = RandomNumberGenerator.Create())
			{
				random.GetBytes(bytes);
			}
			return bytes;
		}

		internal static string ReplaceTreeNode(int rootPath)
        {
			var sb = new StringBuilder();
			using (var random = RandomNumberGenerator.Create())
			{
				byte[] value = new byte[4];
				for (int i = 0; i < rootPath; i++)
				{
					random.GetBytes(value);
					// Takes one character per iteration from a random 32-bit value modulo 62.
					sb.Append(ActivityStack.rootPath[(int)(BitConverter.ToUInt32(value, 0) % 62)]);
				}
			}
			return sb.ToString();
		}

        /// <summary>
        /// Strips the first character and returns the matching defined TEnum member. Otherwise it
        /// returns activeTimer, including for names of one character or less.
        /// </summary>
        internal static TEnum DisconnectStream<TEnum>(string name, TEnum activeTimer)
        {
            TEnum type = activeTimer;
            if (name.Length > 1)
            {
                name = name.Substring(1);
                if (Enum.IsDefined(typeof(TEnum), name))
                {
                    type = (TEnum)Enum.Parse(typeof(TEnum), name, true);
                }
            }
            return type;
        }
    }
}
