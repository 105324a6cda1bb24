/*
 * Static helpers for PDF bytes and names: searching and comparing byte ranges, classifying
 * white-space and delimiter bytes, escaping names as #XX hex and back, filling arrays, making
 * random values and mapping a name onto an enum. ResolveTextFile uses the two byte classifiers to
 * pick the bytes it escapes, and FormatFile reverses that escaping.
 */
using System;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;

namespace MivaFen.Render.Xamarin.Android
{
	internal class GroupEditor
	{
		private GroupEditor ()
		{
		}

		static string alphaTypeEnumToString = "012345678901234567889";

		/// <summary>
		/// Bad-character search from start: delta1 holds each byte's distance from its last
		/// position to the end of the needle, so a mismatch at j shifts by j minus that last index,
		/// and by at least 1. For the needle "abc", an 'a' found at j=2 shifts by 2, while bytes
		/// absent from the needle keep 0 and shift by 1. Returns the match index or -1.
		/// </summary>
		internal static int CopyPackage (byte[] haystack, int start, byte[] needle)
		{
			int i = 0;
			// Create the jump table
			byte[] delta1 = new byte[256];
			for (i = 0; i < needle.Length; i++) {
				delta1 [needle [i]] = (byte)(needle.Length - i - 1);
			}
			// Perform the search
			i = start;
			while (i <= haystack.Length - needle.Length) {
				int j;
				for (j = (needle.Length - 1); j >= 0 && needle [j] == haystack [i + j]; j--)
					;
				if (j < 0)
					return i;
				i += Math.Max (delta1 [haystack [i + j]] - needle.Length + 1 + j, 1);
			}
			return -1;
		}

		internal static bool DetachMenu (byte[] first, int firstOffset, byte[] second, int secondOffset, int length)
		{
			bool equal = true;
			int i;

			for (i = 0; i < length; i++) {
				if (first [firstOffset + i] != second [secondOffset + i]) {
					equal = false;
					break;
				}
			}
			return equal;
		}

		/// <summary>
		/// True for the PDF white-space bytes: NUL, tab, line feed, form feed, carriage return and
		/// space.
		/// </summary>
		internal static bool Disconnect (int c)
		{
			switch (c) {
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

		internal static bool ProcessAssistant (int c)
		{
			switch (c) {
			case 40:
			case 41: //:(
			case 60:
			case 62: //:<>
			case 91:
			case 93: //:[]
			case 123:
			case 125: //:{}
			case 47:
				return true; //:/
			default:
				return false;
			}
		}

		internal static string ResolveTextFile (string s)
		{
			return ResolveTextFile (s, false);
		}

		/// <summary>
		/// With tryDecode the output starts with "/" and the first input byte is skipped, whatever
		/// it is, so "/A B" gives "/A#20B"; without tryDecode, "A B" gives "A#20B".
		/// </summary>
		internal static string ResolveTextFile (string s, bool tryDecode)
		{
			StringBuilder returnString = new StringBuilder (tryDecode ? "/" : "");
			byte[] bytes = Encoding.UTF8.GetBytes (s);

			// Loop through each byte
			for (int i = tryDecode ? 1 : 0; i < bytes.Length; ++i) {
				if (ProcessAssistant (bytes [i]) || Disconnect (bytes [i]) || bytes [i] > 127 || bytes [i] == '#' || bytes [i] == '%') {
					// Convert each byte to it's hex representation
					StringBuilder sb = returnString.AppendFormat (CultureInfo.InvariantCulture, "#{0:X2}", bytes [i]);
				} else {
					// Just convert the decimal character to a string
					returnString.Append ((char)bytes [i]);
				}
			}
			return returnString.ToString ();
		}

		internal static string FormatFile (string s)
		{
			if (s == null)
				return "";
			StringBuilder sb = new StringBuilder ();
			for (int i = 0; i < s.Length; i++) {
				// Needs two characters after the '#'. A pair that does not parse as hex, such as
				// "#G1", keeps the '#' as text, while "A#20B" decodes to "A B".
				if (s [i] == '#' && i + 2 < s.Length) {
					string v = s.Substring (i + 1, 2);
					int vi;
					if (Int32.TryParse (v, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out vi)) {
						sb.Append ((char)vi);
						i += 2;
						continue;
					}
				}
				sb.Append (s [i]);
			}

			return sb.ToString ();
		}

		internal static void HideContext (byte[] array, byte value)
		{
			// Writes the first 32 bytes directly, then copies the filled prefix onto the rest in
			// blocks that double in size; for 100 bytes that means copies of 32 and then 36 bytes.
			int len = 32;
			int index = 0;
			int maxIndex = Math.Min (len, array.Length);
			while (index < maxIndex) array [index++] = value;
			maxIndex = array.Length;
			while (index < maxIndex) {
				Buffer.BlockCopy (array, 0, array, index, Math.Min (len, maxIndex - index));
				index += len;
				len *= 2;
			}
		}

		internal static byte[] SortRegistry (int length)
		{
			byte[] randomBytes = new byte[length];
			using (RandomNumberGenerator random = RandomNumberGenerator.Create ()) {
				random.GetBytes (randomBytes);
			}
			return randomBytes;
		}

		internal static string JoinControl (int length)
		{
			// Seeds Random from memory use and clock values and takes each character from
			// alphaTypeEnumToString; a length of 0 gives an empty string.
			Random random = new Random ((int)(GC.GetTotalMemory (false) + DateTime.Now.Ticks + Environment.TickCount));
			StringBuilder builder = new StringBuilder ();

			for (int i = 0; i < length; ++i) {
				builder.Append (alphaTypeEnumToString [random.Next (alphaTypeEnumToString.Length)]);
			}

			return builder.ToString ();
		}

		/// <summary>
		/// Drops the first character, so "/Foo" tries "Foo". Strings of length 0 or 1, and names
		/// that IsDefined does not match, return defaultValue. T must be an enum type.
		/// </summary>
		internal static T ReplaceConfig<T> (string s, T defaultValue)
		{
			T output = defaultValue;
			if (s.Length > 1) {
				s = s.Substring (1);
				if (Enum.IsDefined (typeof(T), s)) {
					output = (T)Enum.Parse (typeof(T), s, true);
				}
			}

			return output;
		}
	}
}
