/*
 * Turns a resource stream into a byte table and provides small helpers for PDF names and IDs.
 * These cover a skip-table byte search, a byte-range compare, whitespace and delimiter tests, #xx
 * escaping and unescaping, a doubling fill, and random bytes or strings. ConnectionInvoker reads
 * its alphabet and format strings from the BuilderSettings table, so touching ConnectionInvoker
 * first runs the BuilderSettings static constructor.
 */
using System.Linq;
using System.IO;
using System.Text;


namespace MivaFen.Render.Xamarin.Mac
{
  /// <summary>
  /// Reads the encoded string table from a resource stream.
  /// </summary>
  internal class MenuAttribute
	{
		internal static byte[] ResolveMemory(long seed, Stream stream)
		{
			// Three header bytes are skipped and the fourth is complemented. If bit 5 of the
			// result is set, which means bit 5 of the stored byte is clear, every remaining byte
			// is bit-inverted. At end of stream ReadByte gives -1, which complements to 0 after
			// the ushort casts, so nothing is inverted.
			for (int i = 1; i < 4; i++)
			{
				stream.ReadByte();
			}

			ushort b = (ushort)stream.ReadByte();
			b = (ushort)~b;
			// The buffer covers everything from the current position to the end, so the stream
			// must support Length and Position.
			byte[] buffer = new byte[stream.Length - stream.Position];
            int read = stream.Read(buffer, 0, buffer.Length);

			if ((b & 32) != 0)
			{
				for (int j = 0; j < buffer.Length; j++)
				{
					buffer[j] = (byte)~buffer[j];
				}
			}

			return buffer;
		}
	}

	/// <summary>
	/// Implements byte search, name encoding and random value helpers.
	/// </summary>
	internal class ConnectionInvoker
	{
    /// <summary>
    /// RemoveActivity uses only the first 62 characters of this string.
    /// </summary>
    static string alphabet = BuilderSettings.HideMenu(19);

		private ConnectionInvoker()
		{
		}

		/// <summary>
		/// Each pattern byte maps to its distance from the pattern end, and bytes absent from the
		/// pattern keep 0. On a mismatch at index j with data byte c, the window moves by table[c]
		/// minus (length − 1 − j), but by at least 1. The result is the first match index at or
		/// after start, or -1.
		/// </summary>
		internal static int HideMenu(byte[] data, int start, byte[] pattern)
		{
			int i = 0;
			byte[] charTable = new byte[256];

			for (i = 0; i < (int)pattern.Length; i++)
			{
				charTable[pattern[i]] = (byte)(pattern.Length - i - 1);
			}

			i = start;
			while (i <= (int)data.Length - (int)pattern.Length)
			{
				int j;

				for (j = pattern.Length - 1; j >= 0; j--)
				{
					if (pattern[j] != data[i + j])
					{
						break;
					}
				}

				if (j < 0)
				{
					return i;
				}

				i += System.Math.Max(charTable[data[i + j]] - pattern.Length + 1 + j, 1);
			}

			return -1;
		}

		/// <summary>
		/// Returns true when count is zero or negative, because the loop never runs.
		/// </summary>
		internal static bool SelectTeltanex(byte[] data, int offset, byte[] pattern, int patternOffset, int count)
		{
			bool found = true;
			for (int i = 0; i < count; i++)
			{
				if (data[offset + i] != pattern[patternOffset + i])
				{
					found = false;
					break;
				}
			}
			return found;
		}

    /// <summary>
    /// True for the PDF whitespace bytes NUL, tab, LF, FF, CR and space. The end-of-stream value -1
    /// gives false.
    /// </summary>
    internal static bool ProcessTeltanex(int character)
    {
      return (character == 0 || character == 9 || character == 10 || character == 12 || character == 13 || character == 32);
    }

    /// <summary>
    /// True for the PDF delimiters ( ) &lt; &gt; [ ] { } and /. The % byte is not included here.
    /// </summary>
    internal static bool RemoveLine(int character)
    {
      return (character == 40 || character == 41 || character == 60 || character == 62 || character == 91 || character == 93 || character == 123 || character == 125 || character == 47);
    }

		internal static string UnregisterLine(string name)
		{
			return UnregisterLine(name, false);
		}

		/// <summary>
		/// Delimiters, whitespace, bytes above 127, '#' and '%' are written through the format
		/// string at table offset 4, with the byte as argument. All other bytes are copied as
		/// ASCII. With hasPrefix, the first byte of the name is skipped and the table string at
		/// offset 1 stands in its place.
		/// </summary>
		internal static string UnregisterLine(string name, bool hasPrefix)
		{
			StringBuilder b = new StringBuilder(hasPrefix ? BuilderSettings.HideMenu(1) : "");
			byte[] bytes = Encoding.UTF8.GetBytes(name);

			for (int i = hasPrefix ? 1 : 0; i < bytes.Length; i++)
			{
        if (RemoveLine(bytes[i]) ||
					ProcessTeltanex(bytes[i]) ||
					bytes[i] > 127 || bytes[i] == '#' || bytes[i] == '%')
				{
					b.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, BuilderSettings.HideMenu(4), bytes[i]);
				}
				else
				{
					b.Append((char)bytes[i]);
				}
			}

      return b.ToString();
		}

		internal static string BatchBuildOutline(string name)
		{
      if (name == null)
        return "";

			StringBuilder b = new StringBuilder();

			for (int i = 0; i < name.Length; i++)
			{
				// A '#' needs two following characters. When they parse as hex they become one
				// char, so "A#20B" gives "A B"; otherwise the '#' is kept as is.
				if (name[i] == '#' && i + 2 < name.Length)
				{
					int value;
					if (System.Int32.TryParse(
            name.Substring(i + 1, 2),
            System.Globalization.NumberStyles.HexNumber,
            System.Globalization.CultureInfo.InvariantCulture,
						out value))
					{
						b.Append((char)value);
						i += 2;
					}
					else
					{
						b.Append(name[i]);
					}
				}
				else
				{
					b.Append(name[i]);
				}
			}

			return b.ToString();
		}

		internal static void IncreasePartition(byte[] buffer, byte value)
		{
			// Fills up to 32 bytes directly, then copies the filled start onto the rest in blocks
			// that double (32, 64, 128…). This works because offset equals blockSize at each copy.
			// A 100-byte buffer takes copies of 32 and 36 bytes.
			int blockSize = 32;

			int offset = 0;
			int cnt = System.Math.Min(blockSize, buffer.Length);

			while (offset < cnt)
			{
				buffer[offset++] = value;
			}

			cnt = buffer.Length;
			while (offset < cnt)
			{
        System.Buffer.BlockCopy(
					buffer,
					0,
					buffer,
					offset,
					System.Math.Min(blockSize, cnt - offset));

				offset += blockSize;
				blockSize += blockSize;
			}
		}

		internal static byte[] UnregisterOptions(int count)
		{
			byte[] idBytes = new byte[count];

			using (var generator = System.Security.Cryptography.RandomNumberGenerator.Create())
			{
				generator.GetBytes(idBytes);
			}

			return idBytes;
		}

		internal static string RemoveActivity(int length)
		{
			// The long seed sum is narrowed to int, which keeps its low 32 bits in an unchecked
			// context.
			System.Random random = new System.Random(
        (int)(System.GC.GetTotalMemory(false) + 
          System.DateTime.Now.Ticks + 
          System.Environment.TickCount));

			StringBuilder builder = new StringBuilder();

			for (int i = 0; i < length; i++)
			{
			  builder.Append(ConnectionInvoker.alphabet[random.Next(62)]);
			}

			return builder.ToString();
		}

		/// <summary>
		/// The first character of text is dropped before matching, so "/Foo" is looked up as "Foo".
		/// Text of length 0 or 1, or an undefined name, yields defaultValue. IsDefined matches
		/// case-sensitively, so Parse only ever sees exact names.
		/// </summary>
		internal static T CloseDockingPane<T>(string text, T defaultValue)
		{
			T value = defaultValue;
			if (text.Length > 1)
			{
				text = text.Substring(1);
				if (System.Enum.IsDefined(typeof(T), text))
				{
					value = (T)System.Enum.Parse(typeof(T), text, true);
				}
			}

			return value;
		}
	}
}
