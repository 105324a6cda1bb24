/*
 * Static byte and string helpers. They cover a byte pattern search and a range compare, whitespace
 * and delimiter tests, #XX escaping and unescaping of names, filling a buffer with one byte,
 * random bytes and random alphanumeric strings, and parsing an enum from a string without its
 * first character. None keep state beyond the character table used for random strings.
 */
using System;
using System.Text;
using System.Globalization;
using System.Security.Cryptography;

namespace MivaFen.Render.Mono
{
	internal class FileEditor
	{		
		private static string _randomChars = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz";
		
		private FileEditor() { }
		
		/// <summary>
		/// Returns the first index at or after start where pattern occurs in source, or -1. Each
		/// window is compared from its last byte backwards. d1 holds each pattern byte's distance
		/// from the pattern's end, and the shift after a mismatch is always at least 1.
		/// </summary>
		internal static int EditComponent(byte[] source, int start, byte[] pattern)
		{
			int i = 0;
			int i1 = 0;
			
			byte[] d1 = new byte[256];
			
			for(i1 = 0; i1 < pattern.Length; i1++)
			{
				d1[pattern[i1]] = (byte)(pattern.Length - i1 - 1);
			}
			
			i = start;
			while(i <= source.Length - pattern.Length)
			{
				// for current index i,
				// check if our pattern matches the text
				int j = pattern.Length - 1;
				for(; j >= 0 && pattern[j] == source[i + j]; j--)
					;

				if(j < 0)	// match found
					return i;
				
				i += Math.Max(d1[source[i + j]] - pattern.Length + 1 + j, 1);
			}

			return -1;
		}
		
		internal static bool ClearPlugin(byte[] source, int offset, byte[] value, int valueStart, int valueLength)
		{
			bool r = true;
			for(int i = 0; i < valueLength; i++)
			{
				if(source[offset + i] != value[valueStart + i])
				{
					r = false;
					break;
				}
			}
			
			return r;
		}
		
		internal static bool OpenPackage(int c)
		{
			switch(c)
			{
				case 0 :
				case (int)'\t' :
				case (int)'\n' :
				case (int)'\f' :
				case (int)'\r' :
				case (int)' ' :
					return true;
			}	

			return false;			
		}

		internal static bool FormatActivity(int c)
		{
			switch(c)
			{
				case (int)'(' :
				case (int)')' :
				case (int)'<' :
				case (int)'>' :
				case (int)'[' :
				case (int)']' :
				case (int)'{' :
				case (int)'}' :
				case (int)'/' :
					return true;
			}

			return false;
		}

		internal static string SearchTemplate(string value) { return SearchTemplate(value, false); }
		
		/// <summary>
		/// Escapes a string as name text from its UTF-8 bytes. Delimiters, whitespace, '#', '%' and
		/// bytes above 127 become #XX, so "A B" becomes "A#20B" and é becomes "#C3#A9".
		/// </summary>
		internal static string SearchTemplate(string value, bool includeSlash)
		{
			StringBuilder sb = new StringBuilder(includeSlash ? "\\/" : "");

			byte[] utf = Encoding.UTF8.GetBytes(value);
			
			for(int i = includeSlash ? 1 : 0; i < utf.Length; i++)
			{
				if(FileEditor.FormatActivity(utf[i]) || 
					(FileEditor.OpenPackage(utf[i]) || utf[i] > 127 || utf[i] == (int)'#' || utf[i] == 37))		// non printable or outside ascii character or '#' or '%'
						sb.AppendFormat(CultureInfo.InvariantCulture, "#{0:X2}", utf[i]);
				else
					sb.Append((char)utf[i]);
			}

			return sb.ToString();
		}
		
		/// <summary>
		/// Reverses #XX escapes. Each decoded value becomes one char on its own, so multi-byte
		/// UTF-8 sequences are not recombined. A '#' not followed by valid hex is kept, and null
		/// gives an empty string.
		/// </summary>
		internal static string ClearBitmap(string value)
		{
			if(value == null)
				return "";

			StringBuilder sb = new StringBuilder();
			for(int i = 0; i < value.Length; i++)
			{
				if(value[i] == '#')
				{
					if(i + 2 < value.Length)
					{
						int charCode;
						bool result = int.TryParse(value.Substring(i + 1, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out charCode);
						if(result)
						{
							sb.Append((char)charCode);
							i += 2;
						}
						else
						{
							sb.Append(value[i]);
						}
					}
					else
					{
						sb.Append(value[i]);
					}
				}
				else
				{
					sb.Append(value[i]);
				}
			}
			
			return sb.ToString();
		}
		
		/// <summary>
		/// Fills value with src: the first 32 bytes directly, then by copying the filled prefix
		/// forward in doubling blocks. For length 100 the copies are 32 bytes, then the remaining
		/// 36.
		/// </summary>
		internal static void FindContext(byte[] value, byte src)
		{
			int L = 32;
			int i = 0;
			int c = Math.Min(L, value.Length);
			
			while(i < c)
				value[i++] = src;

			c = value.Length;
			while(i < c)
			{
				Buffer.BlockCopy(value,  0, value, i, Math.Min(L, c - i));
				i += L;
				L *= 2;
			}
		}
		
		internal static byte[] EnablePath(int count)
		{
			byte[] bytes = new byte[count];
			using(RNGCryptoServiceProvider rng = new RNGCryptoServiceProvider())
			{
				rng.GetBytes(bytes);
			}
			return bytes;
		}

		/// <summary>
		/// Builds a string of length characters from the 62 letters and digits; Next(62) yields
		/// indexes 0 to 61.
		/// </summary>
		internal static string UpdateTreeNode(int length)
		{
			Random rnd = new Random((int)(GC.GetTotalMemory(false) + DateTime.Now.Ticks + Environment.TickCount));
			StringBuilder sb = new StringBuilder();

			for(int i = 0; i < length; i++)
			{
				sb.Append(_randomChars[rnd.Next(62)]);
			}

			return sb.ToString();
		}
		
		/// <summary>
		/// Drops the first character and parses the rest as a member of enum T. A value of length 0
		/// or 1, or a name that IsDefined does not match exactly, returns defaultValue.
		/// </summary>
		internal static T LoadPath<T>(string value, T defaultValue)
		{
			T v = defaultValue;
			
			if(value.Length > 1)
			{
				value = value.Substring(1);

				if(Enum.IsDefined(typeof(T), value))
				{
					v = (T)Enum.Parse(typeof(T), value, true); 
				}
			}

			return v;
		}
	}
}
