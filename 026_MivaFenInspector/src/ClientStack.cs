/*
 * Static helpers over bytes and text. They search a byte array for a pattern using a skip table,
 * compare byte ranges, classify byte values, and turn text into an escaped string and back. They
 * also fill an array by repeated self-copying, produce random bytes or random strings from a
 * stored character set, and parse an enum name after a leading prefix. The methods share no state
 * except the character set read by ReplaceConnection, and ReduceAspect relies on Publish and
 * OrderPackage to decide which bytes to escape.
 */
using System;
namespace MivaFen.Inspector {
	using System.IO;
	/// <summary>
	/// Holds only static members; the private constructor keeps it from being instantiated.
	/// </summary>
	internal class ClientStack {
		private ClientStack() {
		}

		/// <summary>
		/// The alphabet that ReplaceConnection picks from, loaded once when the type is first used;
		/// the modulus used there must not exceed its length.
		/// </summary>
		private static string characters = ImageOptionsAspectDesigner.BuildDomain(533287);
		/// <summary>
		/// Scans data from start for pattern and returns the window position of the first match, or
		/// the fallback constant when none is found. It compares each window from its right end
		/// leftwards and, on a mismatch, skips ahead using a table indexed by byte value, so most
		/// windows are rejected without checking every byte.
		/// </summary>
		internal static int BuildDomain(byte[] data, int start, byte[] pattern) {
			byte[] shifts = new byte[PaneScopeAspectDesigner.HideSolution(1672245)];
			int i = PaneScopeAspectDesigner.HideSolution(1672249);
			// Records for each pattern byte how far it sits from the pattern's end; a byte that
			// occurs more than once keeps the entry written last, i.e. its rightmost position.
			for (; i < pattern.Length; i += PaneScopeAspectDesigner.HideSolution(1672257))
				shifts[pattern[i]] = (byte)(pattern.Length - i - PaneScopeAspectDesigner.HideSolution(1672253));
			int pos = start;
			// Stops once a window starting at pos would run past the end of data, so data + j in
			// the inner loop stays in range.
			while ((pos > data.Length - pattern.Length ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1672289)) {
				int j = pattern.Length - PaneScopeAspectDesigner.HideSolution(1672261);
				// Walks j from the pattern's last byte towards its first while bytes agree,
				// stopping at the first mismatch or when j passes the lower bound.
				while ((j < PaneScopeAspectDesigner.HideSolution(1672269) ? PaneScopeAspectDesigner.HideSolution(1672273) : pattern[j] == data[pos + j] ? 1 : 0) != 0) {
					j -= PaneScopeAspectDesigner.HideSolution(1672265);
				}

				// j below the bound means every compared byte agreed, so pos is a match.
				if (j < PaneScopeAspectDesigner.HideSolution(1672277)) {
					return pos;
				}

				// Shifts by the table entry for the mismatching data byte, adjusted for how far
				// left the mismatch occurred; Math.Max keeps the step at least the constant
				// minimum so the scan cannot stall or move backwards.
				pos += System.Math.Max(shifts[data[pos + j]] - pattern.Length + PaneScopeAspectDesigner.HideSolution(1672281) + j, PaneScopeAspectDesigner.HideSolution(1672285));
			}

			return PaneScopeAspectDesigner.HideSolution(1672293);
		}

		/// <summary>
		/// Compares length bytes of first and second, starting at the given offsets, and stops at
		/// the first difference. Offsets are not range-checked, so a range past either array's end
		/// throws IndexOutOfRangeException.
		/// </summary>
		internal static bool HideSolution(byte[] first, int firstOffset, byte[] second, int secondOffset, int length) {
			bool equal = PaneScopeAspectDesigner.HideSolution(1672297) != 0;
			for (int i = PaneScopeAspectDesigner.HideSolution(1672301); i < length; i += PaneScopeAspectDesigner.HideSolution(1672313)) {
				if ((first[firstOffset + i] == second[secondOffset + i] ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1672305)) {
					equal = PaneScopeAspectDesigner.HideSolution(1672309) != 0;
					break;
				}
			}

			return equal;
		}

		/// <summary>
		/// Tests value against a fixed list of constants: any listed value yields the fallback
		/// constant, anything else is compared with one more constant. ReduceAspect uses the result
		/// as one of its escape conditions.
		/// </summary>
		internal static bool OrderPackage(int value) {
			return ((!(value != 0 && value != PaneScopeAspectDesigner.HideSolution(1672317) && value != PaneScopeAspectDesigner.HideSolution(1672321) && value != PaneScopeAspectDesigner.HideSolution(1672325) && value != PaneScopeAspectDesigner.HideSolution(1672329))) ? PaneScopeAspectDesigner.HideSolution(1672337) : value == PaneScopeAspectDesigner.HideSolution(1672333) ? 1 : 0) != 0;
		}

		/// <summary>
		/// Same shape as OrderPackage with a longer constant list; in ReduceAspect a true result
		/// forces the byte into the escaped form.
		/// </summary>
		internal static bool Publish(int value) {
			return ((!(value != PaneScopeAspectDesigner.HideSolution(1672341) && value != PaneScopeAspectDesigner.HideSolution(1672345) && value != PaneScopeAspectDesigner.HideSolution(1672349) && value != PaneScopeAspectDesigner.HideSolution(1672353) && value != PaneScopeAspectDesigner.HideSolution(1672357) && value != PaneScopeAspectDesigner.HideSolution(1672361) && value != PaneScopeAspectDesigner.HideSolution(1672365) && value != PaneScopeAspectDesigner.HideSolution(1672369))) ? PaneScopeAspectDesigner.HideSolution(1672377) : value == PaneScopeAspectDesigner.HideSolution(1672373) ? 1 : 0) != 0;
		}

		/// <summary>
		/// Calls the two-argument overload with the prefixed flag taken from a constant.
		/// </summary>
		internal static string ReduceAspect(string text) {
			return ReduceAspect(text, PaneScopeAspectDesigner.HideSolution(1672381) != 0);
		}

		/// <summary>
		/// Encodes text as UTF-8 and rebuilds it byte by byte, writing each byte either as one char
		/// or through the escape format. With prefixed set, the builder starts with a prefix string
		/// and the loop starts at a different index than without it.
		/// </summary>
		internal static string ReduceAspect(string text, bool prefixed) {
			System.Text.StringBuilder builder = new System.Text.StringBuilder(prefixed ? ImageOptionsAspectDesigner.BuildDomain(1671) : "");
			byte[] bytes = System.Text.Encoding.UTF8.GetBytes(text);
			for (int i = prefixed ? PaneScopeAspectDesigner.HideSolution(1672389) : PaneScopeAspectDesigner.HideSolution(1672385); i < bytes.Length; i += PaneScopeAspectDesigner.HideSolution(1672417)) {
				int escape;
				// A byte is escaped when Publish accepts it, or when it fails OrderPackage, lies
				// at or below the constant bound, differs from the excluded value and equals the
				// compared value; otherwise the fallback constant decides.
				if (!Publish(bytes[i])
					&& (!OrderPackage(bytes[i])
						&& bytes[i] <= PaneScopeAspectDesigner.HideSolution(1672393)
						&& bytes[i] != PaneScopeAspectDesigner.HideSolution(1672397)
					)
				)
					escape = bytes[i] == PaneScopeAspectDesigner.HideSolution(1672401) ? 1 : 0;
				else
					escape = PaneScopeAspectDesigner.HideSolution(1672405);

				if ((byte)escape != 0) {
					object[] formatArgs = new object[PaneScopeAspectDesigner.HideSolution(1672409)];
					formatArgs[PaneScopeAspectDesigner.HideSolution(1672413)] = bytes[i];
					// Formats the byte with the invariant culture so the escaped text does not
					// depend on the current locale.
					builder.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, ImageOptionsAspectDesigner.BuildDomain(533272), formatArgs);
				} else {
					// Each unescaped byte becomes one char with that code, so a multi-byte UTF-8
					// character reaching this branch shows up as several chars.
					builder.Append((char)bytes[i]);
				}
			}

			return builder.ToString();
		}

		/// <summary>
		/// Reverses an escape form: a null input yields an empty string. Otherwise a marker char
		/// that has enough characters after it is followed by a fixed-length substring, which is
		/// parsed and appended as a single char.
		/// </summary>
		internal static string SplitBookmark(string text) {
			if ((object)text == null) {
				return "";
			} else {
				System.Text.StringBuilder builder = new System.Text.StringBuilder();
				int i = PaneScopeAspectDesigner.HideSolution(1672421);
				while (i < text.Length) {
					// The bounds check before Substring keeps a marker near the end of text from
					// reading past it; such a marker is copied literally.
					if ((text[i] != PaneScopeAspectDesigner.HideSolution(1672425) ? PaneScopeAspectDesigner.HideSolution(1672433) : i + PaneScopeAspectDesigner.HideSolution(1672429) < text.Length ? 1 : 0) != 0) {
						string hex = text.Substring(i + PaneScopeAspectDesigner.HideSolution(1672437), PaneScopeAspectDesigner.HideSolution(1672441));
						int code;
						if (System.Int32.TryParse(hex, (System.Globalization.NumberStyles)PaneScopeAspectDesigner.HideSolution(1672445), System.Globalization.CultureInfo.InvariantCulture, out code)) {
							builder.Append((char)code);
							// On a successful parse, skips over the parsed characters; together
							// with the step below, this moves past the marker and its digits.
							i += PaneScopeAspectDesigner.HideSolution(1672449);
						} else {
							// An unparseable sequence keeps the marker itself, and scanning
							// resumes just after it.
							builder.Append(text[i]);
						}
					} else {
						builder.Append(text[i]);
					}

					i += PaneScopeAspectDesigner.HideSolution(1672453);
				}

				return builder.ToString();
			}
		}

		/// <summary>
		/// Fills buffer with value. It writes up to one block directly, then repeatedly copies from
		/// the buffer's start onto the next unfilled span, so the filled prefix is reused as the
		/// source. An empty buffer is left untouched.
		/// </summary>
		internal static void Join(byte[] buffer, byte value) {
			int blockSize = PaneScopeAspectDesigner.HideSolution(1672457);
			int filled = PaneScopeAspectDesigner.HideSolution(1672461);
			int limit = System.Math.Min(blockSize, buffer.Length);
			while (filled < limit) {
				buffer[filled] = value;
				filled += PaneScopeAspectDesigner.HideSolution(1672465);
			}

			limit = buffer.Length;
			while (filled < limit) {
				// Math.Min trims the last copy so it stops exactly at the buffer's end.
				System.Buffer.BlockCopy(buffer, PaneScopeAspectDesigner.HideSolution(1672469), buffer, filled, System.Math.Min(blockSize, limit - filled));
				filled += blockSize;
				// The copy size grows each pass, which is valid because the prefix filled so far
				// already holds at least that many copies of value.
				blockSize *= PaneScopeAspectDesigner.HideSolution(1672473);
			}
		}

		/// <summary>
		/// Returns length bytes from the platform's cryptographic random generator; zero gives an
		/// empty array, and a negative length throws when the array is created.
		/// </summary>
		internal static byte[] ToggleResource(int length) {
			byte[] bytes = new byte[length];
			using (var generator = System.Security.Cryptography.RandomNumberGenerator.Create()) {
				generator.GetBytes(bytes);
			}
			return bytes;
		}

		/// <summary>
		/// Builds a random string by drawing four fresh random bytes per position, reading them as
		/// a UInt32 and reducing that modulo a constant to index characters.
		/// </summary>
		internal static string ReplaceConnection(int length) {
			System.Text.StringBuilder builder = new System.Text.StringBuilder();
			using (var generator = System.Security.Cryptography.RandomNumberGenerator.Create()) {
				byte[] sample = new byte[4];
				for (int i = PaneScopeAspectDesigner.HideSolution(1672485); i < length; i += PaneScopeAspectDesigner.HideSolution(1672493)) {
					generator.GetBytes(sample);
					builder.Append(characters[(int)(System.BitConverter.ToUInt32(sample, 0) % (uint)PaneScopeAspectDesigner.HideSolution(1672489))]);
				}
			}

			return builder.ToString();
		}

		/// <summary>
		/// Drops a fixed-length prefix from text and, if the rest names a member of T, parses it;
		/// otherwise defaultValue is returned. Enum.IsDefined matches names exactly and throws if T
		/// is not an enum, and a null text throws on the Length check.
		/// </summary>
		internal static T DetachControl<T>(string text, T defaultValue) {
			T result = defaultValue;
			if (text.Length > PaneScopeAspectDesigner.HideSolution(1672497)) {
				text = text.Substring(PaneScopeAspectDesigner.HideSolution(1672501));
				if (System.Enum.IsDefined(typeof(T), text)) {
					result = (T)System.Enum.Parse(typeof(T), text, PaneScopeAspectDesigner.HideSolution(1672505) != 0);
				}
			}

			return result;
		}
	}
}
