using System;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;

namespace SeldaZo
{
	internal class TemplateService
	{
		private static string alphabet = EditorTable.CloneMenu(19);

		private TemplateService()
		{
		}

		/// <summary>
		/// Boyer-Moore style search returning the first index at or after start, or -1. The skip
		/// table maps each byte to its distance from the pattern end; the shift is always at least
		/// 1.
		/// </summary>
		internal static int CloneMenu(byte[] data, int start, byte[] pattern)
		{
			int num = 0;
			byte[] array = new byte[256];
			for (num = 0; num < pattern.Length; num++)
			{
				array[pattern[num]] = (byte)(pattern.Length - num - 1);
			}
			num = start;
			while (num <= data.Length - pattern.Length)
			{
				int num2 = pattern.Length - 1;
				while (num2 >= 0 && pattern[num2] == data[num + num2])
				{
					num2--;
				}
				if (num2 < 0)
				{
					return num;
				}
				num += Math.Max(array[data[num + num2]] - pattern.Length + 1 + num2, 1);
			}
			return -1;
		}

		/// <summary>
		/// Compares count bytes; true when count is zero or below.
		/// </summary>
		internal static bool BatchBuild(byte[] first, int firstOffset, byte[] second, int secondOffset, int count)
		{
			bool result = true;
			for (int i = 0; i < count; i++)
			{
				if (first[firstOffset + i] != second[secondOffset + i])
				{
					result = false;
					break;
				}
			}
			return result;
		}

		/// <summary>
		/// PDF whitespace: NUL, tab, LF, FF, CR and space.
		/// </summary>
		internal static bool SortOutline(int value)
		{
			if (value != 0 && value != 9 && value != 10 && value != 12 && value != 13)
			{
				return value == 32;
			}
			return true;
		}

		/// <summary>
		/// PDF delimiters: ( ) / &lt; &gt; [ ] { }.
		/// </summary>
		internal static bool FindView(int value)
		{
			switch (value)
			{
			case 40:
			case 41:
			case 47:
			case 60:
			case 62:
			case 91:
			case 93:
			case 123:
			case 125:
				return true;
			default:
				return false;
			}
		}

		internal static string EnableNetwork(string text)
		{
			return EnableNetwork(text, isName: false);
		}

		/// <summary>
		/// For names, the first byte is skipped and replaced by a fixed prefix. Delimiters,
		/// whitespace, non-ASCII, '#' and '%' are written escaped.
		/// </summary>
		internal static string EnableNetwork(string text, bool isName)
		{
			StringBuilder stringBuilder = new StringBuilder(isName ? EditorTable.CloneMenu(1) : "");
			byte[] bytes = Encoding.UTF8.GetBytes(text);
			for (int i = (isName ? 1 : 0); i < bytes.Length; i++)
			{
				if (FindView(bytes[i]) || SortOutline(bytes[i]) || bytes[i] > 127 || bytes[i] == 35 || bytes[i] == 37)
				{
					stringBuilder.AppendFormat(CultureInfo.InvariantCulture, EditorTable.CloneMenu(4), bytes[i]);
				}
				else
				{
					stringBuilder.Append((char)bytes[i]);
				}
			}
			return stringBuilder.ToString();
		}

		/// <summary>
		/// Turns "#xx" hex escapes back into characters; a '#' without two following hex digits
		/// stays as is.
		/// </summary>
		internal static string TestAssembly(string text)
		{
			if (text == null)
			{
				return "";
			}
			StringBuilder stringBuilder = new StringBuilder();
			for (int i = 0; i < text.Length; i++)
			{
				if (text[i] != '#' || i + 2 >= text.Length)
				{
					stringBuilder.Append(text[i]);
					continue;
				}
				if (!int.TryParse(text.Substring(i + 1, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out int result))
				{
					stringBuilder.Append(text[i]);
					continue;
				}
				stringBuilder.Append((char)result);
				i += 2;
			}
			return stringBuilder.ToString();
		}

		/// <summary>
		/// Fills the first 32 bytes directly, then doubles the filled block with each copy, so the
		/// loop count grows logarithmically with length.
		/// </summary>
		internal static void LoadDomain(byte[] buffer, byte value)
		{
			int num = 32;
			int num2 = 0;
			int num3 = Math.Min(num, buffer.Length);
			while (num2 < num3)
			{
				buffer[num2++] = value;
			}
			num3 = buffer.Length;
			while (num2 < num3)
			{
				Buffer.BlockCopy(buffer, 0, buffer, num2, Math.Min(num, num3 - num2));
				num2 += num;
				num *= 2;
			}
		}

		internal static byte[] RegisterQueue(int length)
		{
			byte[] array = new byte[length];
			using (RNGCryptoServiceProvider random = new RNGCryptoServiceProvider())
			{
				random.GetBytes(array);
			}
			return array;
		}

		/// <summary>
		/// Not cryptographic; 62 assumes the alphabet holds at least 62 characters.
		/// </summary>
		internal static string ProcessBuilder(int length)
		{
			Random random = new Random((int)(GC.GetTotalMemory(forceFullCollection: false) + DateTime.Now.Ticks + Environment.TickCount));
			StringBuilder stringBuilder = new StringBuilder();
			for (int i = 0; i < length; i++)
			{
				stringBuilder.Append(alphabet[random.Next(62)]);
			}
			return stringBuilder.ToString();
		}

		/// <summary>
		/// Drops the first character, then parses the rest as an enum member; the defined-check is
		/// case-sensitive even though parsing ignores case.
		/// </summary>
		internal static T JoinReference<T>(string value, T defaultValue)
		{
			T result = defaultValue;
			if (value.Length > 1)
			{
				value = value.Substring(1);
				if (Enum.IsDefined(typeof(T), value))
				{
					result = (T)Enum.Parse(typeof(T), value, ignoreCase: true);
				}
			}
			return result;
		}
	}
}
