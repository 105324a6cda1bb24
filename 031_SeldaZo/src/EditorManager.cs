using System;
using System.Globalization;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using MivaFen.Core.Cos;
using MivaFen.Core;
using MivaFen.Core.File;
using MivaFen.Core.Filters;
using MivaFen.Core.Encryption;
using MivaFen.Graphics;

namespace SeldaZo
{
	class EditorManager
	{
		private EditorManager()
		{
		}

		private static string alphabet = ReferenceAttribute.CopyFunction(19);
		/// <summary>
		/// Search for pattern in text from startIndex using a bad-character skip table; returns the
		/// match offset or -1.
		/// </summary>
		internal static int CopyFunction(byte[] text, int startIndex, byte[] pattern)
		{
			var shifts = new byte[256];
			int index = 0;
			while (index < pattern.Length)
			{
				// Each byte maps to its distance from the pattern end; the last occurrence wins.
				// Bytes absent from the pattern keep 0.
				shifts[pattern[index]] = (byte)(pattern.Length - index - 1);
				index++;
			}
			index = startIndex;
			while (index <= text.Length - pattern.Length)
			{
				int num = pattern.Length - 1;
				while (num >= 0 && pattern[num] == text[index + num])
				{
					num--;
				}
				if (num < 0)
				{
					return index;
				}
				// Always advances by at least one so the scan cannot stall.
				index += Math.Max(shifts[text[index + num]] - pattern.Length + 1 + num, 1);
			}
			return -1;
		}
		internal static bool ReplacePartition(byte[] data, int offset, byte[] other, int otherOffset, int count)
		{
			bool result = true;
			for (int i = 0; i < count; i++)
			{
				if (data[offset + i] != other[otherOffset + i])
				{
					result = false;
					break;
				}
			}
			return result;
		}
		/// <summary>
		/// PDF whitespace: NUL, tab, LF, FF, CR, space.
		/// </summary>
		internal static bool EnableControl(int c)
		{
			bool result;
			switch (c)
			{
			case 0:
			case 9:
			case 10:
			case 12:
			case 13:
			case 32:
				result = true;
				break;
			default:
				result = false;
				break;
			}
			return result;
		}
		/// <summary>
		/// PDF delimiters: ( ) / &lt; &gt; [ ] { }.
		/// </summary>
		internal static bool ConnectStub(int c)
		{
			bool result;
			switch (c)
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
				result = true;
				break;
			default:
				result = false;
				break;
			}
			return result;
		}
		internal static string ViewIcon(string name)
		{
			return EditorManager.ViewIcon(name, false);
		}
		/// <summary>
		/// UTF-8 bytes that are delimiters, whitespace, non-ASCII, '#' or '%' are written as a hex
		/// escape; with a prefix the first byte is skipped because the prefix stands in for it.
		/// </summary>
		internal static string ViewIcon(string name, bool withPrefix)
		{
			var builder = new StringBuilder(withPrefix ? ReferenceAttribute.CopyFunction(1) : "");
			byte[] bytes = Encoding.UTF8.GetBytes(name);
			int i = withPrefix ? 1 : 0;
			while (i < bytes.Length)
			{
				bool escape = EditorManager.ConnectStub(bytes[i]) || EditorManager.EnableControl(bytes[i]) || bytes[i] > 127 || 35 == bytes[i] || 37 == bytes[i];
				if (escape)
				{
					builder.AppendFormat(CultureInfo.InvariantCulture, ReferenceAttribute.CopyFunction(4), new object[]
					{
						bytes[i]
					});
				}
				else
				{
					builder.Append((char)bytes[i]);
				}
				i++;
			}
			return builder.ToString();
		}
		internal static string TestCondition(string buffer)
		{
			if (buffer == null)
			{
				return "";
			}
			var sb = new StringBuilder();
			int i = 0;
			while (i < buffer.Length)
			{
				// A '#' needs two following characters; the check i + 2 < length leaves a "#xx" at
				// the very end unconverted.
				if (buffer[i] == '#' && i + 2 < buffer.Length)
				{
					int value;
					if (int.TryParse(buffer.Substring(i + 1, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out value))
					{
						sb.Append((char)value);
						i += 2;
					}
					else
					{
						sb.Append(buffer[i]);
					}
				}
				else
				{
					sb.Append(buffer[i]);
				}
				i++;
			}
			return sb.ToString();
		}
		/// <summary>
		/// Fills the first 32 bytes, then doubles the copied block each pass, so a 100-byte buffer
		/// needs copies of 32, 64 then a final 4.
		/// </summary>
		internal static void FindStub(byte[] buffer, byte value)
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
		internal static byte[] PublishConnection(int count)
		{
			var array = new byte[count];
			using (var random = new RNGCryptoServiceProvider())
			{
				random.GetBytes(array);
			}
			return array;
		}
		internal static string LoadEditor(int length)
		{
			// Seed is not for security; PublishConnection is the random source for secret bytes.
			var random = new Random((int)(GC.GetTotalMemory(false) + DateTime.Now.Ticks + (long)Environment.TickCount));
			var stringBuilder = new StringBuilder();
			for (int i = 0; i < length; i++)
			{
				stringBuilder.Append(alphabet[random.Next(62)]);
			}
			return stringBuilder.ToString();
		}
		/// <summary>
		/// The first character is dropped before matching the enum name, e.g. "/Foo" becomes "Foo";
		/// a single character or unknown name returns defaultValue.
		/// </summary>
		internal static T DeployTextFile<T>(string text, T defaultValue)
		{
			T result = defaultValue;
			if (text.Length > 1)
			{
				text = text.Substring(1);
				if (Enum.IsDefined(typeof(T), text))
				{
					result = (T)Enum.Parse(typeof(T), text, true);
				}
			}
			return result;
		}
	}
}
