/*
 * Offers byte-level helpers for searching and comparing buffers, classifying whitespace and
 * delimiter bytes, encoding names through a format string and decoding '#'-plus-two-hex sequences,
 * filling buffers, and making random bytes and strings. ComponentEventArgs reads big-endian
 * integers, CommandCollection holds a byte transform that subclasses override, and
 * PackageEventArgs writes and reads trailing count-valued padding. The only shared state is the
 * character set loaded when NodeToken initializes.
 */
namespace MivaFen.Mono
{
	using System;
	using System.IO;
	using System.Text;
	using System.Globalization;
	using System.Security.Cryptography;

	internal class NodeToken
	{
		private NodeToken()
		{
		}


		/// <summary>
		/// ChangeRegistry indexes this with a byte modulo 62, so it needs at least 62 characters.
		/// </summary>
		private static string characterSet = SolutionList.UncheckAction(486846);

		/// <summary>
		/// Returns the first match index at or after startIndex, or -1; the table stores each
		/// pattern byte's distance from the last position, with later occurrences winning and
		/// absent bytes left at 0.
		/// </summary>
		internal static int UncheckAction(byte[] data, int startIndex, byte[] pattern)
		{
			int i = 0;

			byte[] d = new byte[256];

			for(i = 0; i < pattern.Length; i++)
				d[pattern[i]] = (byte)(pattern.Length - i - 1);

			i = startIndex;

			while(i <= data.Length - pattern.Length)
			{
				int j = pattern.Length - 1;
				while(j >= 0 && pattern[j] == data[i + j])
					j--;

				if (j < 0)
					return i;

				// For pattern "abc", d['a'] is 2, so a mismatch at j=2 on 'a' shifts by 2-3+1+2=2.
				// An absent byte yields at most 0, which is clamped to 1.
				i += Math.Max(d[data[i + j]] - pattern.Length + 1 + j, 1);
			}

			return -1;
		}


		/// <summary>
		/// A length of 0 returns true.
		/// </summary>
		internal static bool HidePackage(byte[] source, int sourceOffset, byte[] other, int otherOffset, int length)
		{
			bool reasonCheck = true;
			for(int i = 0; i < length; i++)
			{
				if (source[sourceOffset + i] != other[otherOffset + i])
				{
					reasonCheck = false;
					break;
				}
			}

			return reasonCheck;
		}


		/// <summary>
		/// Covers NUL, tab, line feed, form feed, carriage return and space.
		/// </summary>
		internal static bool UncheckDevice(int value)
		{
			return value == 0 || value == 9 || value == 10 || value == 12 || value == 13 || value == 32;
		}


		internal static bool JoinServer(int value)
		{
			switch(value)
			{
				case ']':
				case ')':
				case '<':
				case '>':
				case '[':
				case '(':
				case '}':
				case '{':
				case '/':
				return true;
			}
			return false;
		}

		internal static string OrderDeployment(string name)
		{
			return OrderDeployment(name, false);
		}

		internal static string OrderDeployment(string name, bool withPrefix)
		{
			// With withPrefix, the prefix replaces the first byte of the UTF-8 form, which the
			// loop skips.
			StringBuilder h = new StringBuilder(withPrefix ? SolutionList.UncheckAction(131) : "");

			byte[] b = Encoding.UTF8.GetBytes(name);

			for(int i = (withPrefix) ? 1 : 0; i < b.Length; i++)
			{
				// Delimiters, whitespace, non-ASCII bytes, '#' and '%' go through the format
				// string; other bytes are appended as ASCII characters.
				if (JoinServer(b[i]) || UncheckDevice(b[i]) || b[i] > 127 || b[i] == '#' || b[i] == '%')
					h.AppendFormat(CultureInfo.InvariantCulture, SolutionList.UncheckAction(486831), b[i]);
				else
					h.Append((char)b[i]);
			}

			return h.ToString();
		}

		internal static string QuoteFunction(string text)
		{
			if (text == null)
				return "";

			StringBuilder c = new StringBuilder();

			for(int i = 0; i < text.Length; i++)
			{
				// For example, "A#20B" becomes "A B". A '#' whose next two characters don't parse
				// as hex stays as it is.
				if (text[i] == '#' && i + 2 < text.Length)
				{
					int j;
					if (int.TryParse(text.Substring(i + 1, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out j))
					{
						c.Append((char)j);
						i += 2;
					}
					else
						c.Append(text[i]);
				}
				else
					c.Append(text[i]);
			}

			return c.ToString();
		}

		/// <summary>
		/// Fills 32 bytes directly, then copies the filled prefix forward with a doubling length.
		/// For 100 bytes, it fills 0–31, copies 32 bytes to 32, then copies 36 bytes to 64.
		/// </summary>
		internal static void GenerateGroup(byte[] buffer, byte value)
		{
			int copyLength = 32;
			int i = 0;
			int num = Math.Min(copyLength, buffer.Length);
			while (i < num)
			{
				buffer[i++] = value;
			}
			num = buffer.Length;
			while (i < num)
			{
				Buffer.BlockCopy(buffer, 0, buffer, i, Math.Min(copyLength, num - i));
				i += copyLength;

				copyLength *= 2;
			}
		}

		internal static byte[] ExitAssembly(int length)
		{
			byte[] b = new byte[length];

			using (RandomNumberGenerator rng = RandomNumberGenerator.Create())
				rng.GetBytes(b);
			return b;
		}

		internal static string ChangeRegistry(int length)
		{
			// Math.Max keeps a negative length from failing here. The loop then runs zero times
			// and the result is "".
			byte[] r = new byte[Math.Max(length, 0)];
			using (RandomNumberGenerator rng = RandomNumberGenerator.Create())
				rng.GetBytes(r);

			StringBuilder b = new StringBuilder();

			for(int i = 0; i < length; i++)
				b.Append(NodeToken.characterSet[r[i] % 62]);

			return b.ToString();
		}

		internal static T FormatControl<T>(string name, T defaultValue)
		{
			T v = defaultValue;
			// Drops the first character, so "/Foo" gives T.Foo. IsDefined is case-sensitive, and a
			// name of length 0 or 1 yields defaultValue.
			if (name.Length > 1)
			{
				name = name.Substring(1);
				if (Enum.IsDefined(typeof(T), name))
					v = (T)Enum.Parse(typeof(T), name, true);
			}

			return v;
		}
	}

	/// <summary>
	/// Reads big-endian values into a reused 8-byte buffer: bytes 01 02 read as 258, and FF FF read
	/// as short -1.
	/// </summary>
	internal class ComponentEventArgs : BitmapTable
	{
		private byte[] buffer;

		internal ComponentEventArgs(Stream stream) : base(stream)
		{
			this.buffer = new byte[8];
		}

		internal override short HidePackage()
		{
			int read = userDataSet.Read(buffer, 0, sizeof(short));
			return (short)(buffer[1] + (buffer[0]) * 256);
		}

		internal override ushort UncheckDevice()
		{
			int read = userDataSet.Read(buffer, 0, sizeof(ushort));
			return (ushort)(buffer[1] + (buffer[0]) * 256);
		}

		internal override int JoinServer()
		{
			userDataSet.Read(buffer, 0, sizeof(int));
			return ((buffer[3] + (buffer[2] * 256)) + ((buffer[1] * 256) * 256)) + (((buffer[0] * 256) * 256) * 256);
		}

		internal override uint OrderDeployment()
		{
			int read = userDataSet.Read(buffer, 0, sizeof(uint));
			return (uint)(buffer[3] + (buffer[2] * 256) + (buffer[1] * 256 * 256) + (buffer[0] * 256 * 256 * 256));
		}
	}

	internal abstract class CommandCollection
	{
		protected CommandCollection()
		{
		}

		internal byte[] DisableEmulator(byte[] data)
		{
			return DisableEmulator(data, 0, data.Length);
		}

		/// <summary>
		/// Returns null unless a subclass overrides it.
		/// </summary>
		internal virtual byte[] DisableEmulator(byte[] data, int offset, int count)
		{
			return null;
		}
	}

	internal class PackageEventArgs
    {
        public PackageEventArgs()
        {
        }

        internal int AddCondition(byte[] block, int offset)
		{
			// A 16-byte block padded from offset 13 gets three bytes of 3, and the method returns
			// 3.
			byte b = (byte)(block.Length - offset);

			for(;offset < block.Length; offset++)
				block[offset] = b;

			return b;
		}

		internal int UncheckAction(byte[] block)
		{
			// If each of the last n bytes equals n, the method returns n; a value of n not below
			// block.Length gives block.Length.
			int transparentLength = block[block.Length - 1] & 0xff;
			if (transparentLength < block.Length)
			{
				for(int i = 1; i <= transparentLength; i++)
				{
					if (block[block.Length - i] != transparentLength)
						transparentLength =  block.Length - i;
				}			
			}
			else
			{
				transparentLength =  block.Length;
			}

			return transparentLength;
		}
	}
}
