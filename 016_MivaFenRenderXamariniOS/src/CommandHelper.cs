using System;
using System.Text;
using System.Security.Cryptography;
using System.Globalization;

namespace MivaFen.Render.Xamarin.iOS
{
    internal class CommandHelper
    {
        static string alphabet = ClientCollection.FreeControl(19);
        private CommandHelper() { }

        /// <summary>
        /// Boyer-Moore style search using only the bad-character table; returns the first index at
        /// or after startIndex, or -1.
        /// </summary>
        internal static int FreeControl(byte[] data, int startIndex, byte[] pattern)
		{
			int i;
			byte[] skip = new byte[256];

			//Initialize char => maxskip
			for (i = 0; i < pattern.Length; i++)
			{
				// Stores distance from the last occurrence to the pattern end; later occurrences
				// overwrite earlier ones. Distances above 255 wrap in the byte.
				skip[pattern[i]] = (byte)(pattern.Length - i - 1);
			}

			i = startIndex;
			while (i <= data.Length - pattern.Length)
			{
				int j = pattern.Length - 1;
				while (j >= 0 && pattern[j] == data[i + j])
				{
					j--;
				}

				//Match found
				if (j < 0)
				{
					return i;
				}

				//No match - skip chars
				i += Math.Max(skip[data[i + j]] - pattern.Length + 1 + j, 1);
			}

			return -1;
		}

		/// <summary>
		/// Returns true for zero length; callers must keep both ranges in bounds.
		/// </summary>
		internal static Boolean ReduceDialog(byte[] source, Int32 sourceIndex, byte[] target, Int32 targetIndex, Int32 length)
		{
			Boolean result = true;

			for (Int32 i = 0; i < length; i++)
			{
				if (source[sourceIndex + i] != target[targetIndex + i])
				{
					result = false;
					break;
				}
			}
			return result;
		}

		/// <summary>
		/// The six PDF whitespace bytes, NUL included.
		/// </summary>
		internal static Boolean InsertBookmark(Int32 value)
		{
			if (value == ' ' ||
				value == '\t' ||
				value == '\n' ||
				value == '\r' ||
				value == '\f' ||
				value == '\0')
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// PDF delimiter bytes; '%' is handled separately by callers.
		/// </summary>
		internal static Boolean CloneClient(Int32 value)
		{
			if (value == '(' ||
				value == ')' ||
				value == '<' ||
				value == '>' ||
				value == '[' ||
				value == ']' ||
				value == '{' ||
				value == '}' ||
				value == '/'
			)
			{
				return true;
			}

			return false;
		}

		internal static String SortVector(String name)
		{
			return SortVector(name, false);
		}

		internal static String SortVector(String name, Boolean hasPrefix)
		{
			// With a prefix, the first byte of the name is dropped and replaced by the prefix
			// text.
			StringBuilder retVal = new StringBuilder(hasPrefix ? ClientCollection.FreeControl(1) : "");
			Byte[] bytes = Encoding.UTF8.GetBytes(name);

			for (Int32 i = (hasPrefix ? 1 : 0); i < bytes.Length; i++)
			{
				// Delimiters, whitespace, non-ASCII, '#' and '%' are written as an escape so the
				// name survives reparsing.
				if (CommandHelper.CloneClient(bytes[i]) ||
					CommandHelper.InsertBookmark(bytes[i]) ||
					bytes[i] > 127 ||
					bytes[i] == '#' ||
					bytes[i] == '%')
				{
					retVal.AppendFormat(CultureInfo.InvariantCulture, ClientCollection.FreeControl(4), bytes[i]);
				}
				else
				{
					retVal.Append((char)bytes[i]);
				}
			}

			return retVal.ToString();
		}

		internal static String AddIcon(String name)
		{
			if (name == null)
			{
				return "";
			}

			StringBuilder retVal = new StringBuilder();
			Int32 i = 0;
			while (i < name.Length)
			{
				Char t = name[i];
				if (t == '#')
				{
					// Requires a third character after '#', so an escape ending exactly at the
					// string end is kept literally.
					if (i + 2 < name.Length)
					{
						Int32 value;
						if (Int32.TryParse(name.Substring(i + 1, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out value))
						{
							// Each escape yields one char from the byte, so multi-byte UTF-8
							// sequences are not recombined.
							retVal.Append((Char)value);
							i += 2;
						}
						else
						{
							retVal.Append(name[i]);
						}
					}
					else
					{
						retVal.Append(name[i]);
					}
				}
				else
				{
					retVal.Append(name[i]);
				}

				i++;
			}

			return retVal.ToString();
		}

		internal static void InsertMenu(Byte[] buffer, Byte value)
		{
			Int32 blockSize = 32;
			Int32 bytesWritten = 0;

			//Fill the first block with supplied byte value
			Int32 bytesToCopy = Math.Min(blockSize, buffer.Length);
			while (bytesWritten < bytesToCopy)
			{
				buffer[bytesWritten++] = value;
			}

			//Fill the rest of the array with the block
			Int32 bytesToTal = buffer.Length;
			while (bytesWritten < bytesToTal)
			{
				// Copies from the already-filled prefix, doubling the filled region each pass;
				// e.g. 32, 64, 128 bytes.
				Buffer.BlockCopy(buffer, 0, buffer, bytesWritten, Math.Min(blockSize, bytesToTal - bytesWritten));

				bytesWritten += blockSize;
				blockSize *= 2; //double block size for each iteration
			}
		}

		internal static Byte[] ToggleToolbox(Int32 length)
		{
			// Byte array
			Byte[] bytes = new Byte[length];

			// Random
			using (RandomNumberGenerator random = RandomNumberGenerator.Create())
			{
				random.GetBytes(bytes);
			}

			// Result
			return bytes;
		}

		internal static String DisableTemplate(Int32 length)
		{
			// Seed sum is truncated to Int32; not cryptographic, unlike the generator above.
			Random random = new Random((Int32)(GC.GetTotalMemory(false) + DateTime.Now.Ticks + Environment.TickCount));
			StringBuilder returnValue = new StringBuilder();
			for (Int32 i = 0; i < length; i++)
			{
				// Indexes only the first 62 characters of the alphabet.
				returnValue.Append(CommandHelper.alphabet[random.Next(62)]);
			}
			return returnValue.ToString();
		}

		internal static T FreeDomain<T>(String value, T defaultValue)
		{
			T retVal = defaultValue;
			// The first character is skipped; a value of length 0 or 1 returns the default. A null
			// value throws.
			if (value.Length > 1)
			{
				value = value.Substring(1);
				if (Enum.IsDefined(typeof(T), value))
				{
					retVal = (T)Enum.Parse(typeof(T), value, true);
				}
			}
			return retVal;
		}

	}
}
