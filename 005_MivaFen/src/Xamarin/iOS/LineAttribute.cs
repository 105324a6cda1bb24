/*
 * Converts between text, bytes, numbers and dates in byte-level forms. It packs 4-bit groups
 * through a lookup string, encodes strings either as marked UTF-16 or through
 * DeploymentInvoker.RegisterImage, and decodes bytes by sniffing a leading mark. It also dumps
 * bytes between delimiter strings, parses and writes ASCII decimal numbers, and writes dates with
 * a signed UTC offset from ControlFactory. ShowActivity and FindXmlFile use the same prefix,
 * pattern, sign and separator strings.
 */
using System;
using System.Globalization;
using System.Text;
using MivaFen.Core;
using MivaFen.Core.Encodings;
using MivaFen.Model;

namespace MivaFen.Xamarin.iOS {
	internal class LineAttribute {
		public LineAttribute() {
		}
		/// <summary>
		/// Indexed by 4-bit values 0 to 15 in TestLine, so it needs at least 16 characters, each
		/// kept only as its low byte.
		/// </summary>
		private static readonly string activeValues = SolutionQueue.TestLine(449352);
		/// <summary>
		/// Writes the low 16 bits of the value as four bytes from keywordsMap on, most significant
		/// 4-bit group first: for 0x1A2F the indexes are 1, 10, 2, 15. Higher bits are ignored.
		/// </summary>
		internal static void TestLine(int activeValues, byte[] urlDisposed, int keywordsMap) {
			urlDisposed[keywordsMap] = (byte)LineAttribute.activeValues[activeValues >> 12 & 15];
			urlDisposed[keywordsMap + 1] = (byte)LineAttribute.activeValues[activeValues >> 8 & 15];
			urlDisposed[keywordsMap + 2] = (byte)LineAttribute.activeValues[activeValues >> 4 & 15];
			urlDisposed[keywordsMap + 3] = (byte)LineAttribute.activeValues[activeValues & 15];
		}
		/// <summary>
		/// Encoding.UTF32 gives little-endian 4-byte units with surrogate pairs joined into one
		/// code point. Buffer.BlockCopy reads those raw bytes in the platform's byte order.
		/// </summary>
		internal static int[] CheckVector(string activeValues) {
			byte[] array = Encoding.UTF32.GetBytes(activeValues);
			int[] array2 = new int[array.Length / 4];
			Buffer.BlockCopy(array, 0, array2, 0, array.Length);
			return array2;
		}
		/// <summary>
		/// Null gives null. Strings accepted by PdfEncoding.ReplaceReference become big-endian
		/// UTF-16 after the mark 254,255, so "ab" yields 6 bytes. Other strings go to
		/// RegisterImage.CheckTextFile.
		/// </summary>
		internal static byte[] CopyPackage(string activeValues) {
			byte[] result = null;
			if (activeValues != null) {
				if (PdfEncoding.ReplaceReference(activeValues)) {
					result = new byte[activeValues.Length * 2 + 2];
					result[0] = 254;
					result[1] = 255;
					Encoding.BigEndianUnicode.GetBytes(activeValues, 0, activeValues.Length, result, 2);
				} else {
					result = DeploymentInvoker.RegisterImage.CheckTextFile(activeValues);
				}
			}
			return result;
		}
		/// <summary>
		/// Chooses the decoding from the leading mark at the offset. 239,187,191 selects UTF-8 over
		/// the whole range. 254,255 selects big-endian UTF-16 and 255,254 little-endian UTF-16,
		/// both skipping the two mark bytes. Unmarked data and ranges past the array end go to
		/// SearchActivity. Null input or a length of zero or less gives "".
		/// </summary>
		internal static string DisconnectWindow(byte[] activeValues, int urlDisposed, int keywordsMap) {
			if (activeValues != null && keywordsMap > 0) {
				if (urlDisposed + keywordsMap <= activeValues.Length) {
					if (urlDisposed + 2 < activeValues.Length && activeValues[urlDisposed] == 239 && activeValues[urlDisposed + 1] == 187 && activeValues[urlDisposed + 2] == 191) {
						return Encoding.UTF8.GetString(activeValues, urlDisposed, keywordsMap);
					}
					if (urlDisposed + 1 < activeValues.Length) {
						if (activeValues[urlDisposed] == 254 && activeValues[urlDisposed + 1] == 255) {
							return Encoding.BigEndianUnicode.GetString(activeValues, urlDisposed + 2, keywordsMap - 2);
						}
						if (activeValues[urlDisposed] == 255 && activeValues[urlDisposed + 1] == 254) {
							return Encoding.Unicode.GetString(activeValues, urlDisposed + 2, keywordsMap - 2);
						}
					}
					return DeploymentInvoker.RegisterImage.SearchActivity(activeValues, urlDisposed, keywordsMap);
				}
				return DeploymentInvoker.RegisterImage.SearchActivity(activeValues, urlDisposed, keywordsMap);
			}
			return "";
		}
		internal static string TestIcon(byte[] activeValues) {
			if (activeValues == null) {
				return SolutionQueue.TestLine(449271);
			}
			return LineAttribute.TestIcon(activeValues, 0, activeValues.Length);
		}
		internal static string TestIcon(byte[] activeValues, int urlDisposed, int keywordsMap) {
			StringBuilder stringBuilder = new StringBuilder();
			stringBuilder.Append(SolutionQueue.TestLine(26327));
			LineAttribute.OpenPlugin(activeValues, urlDisposed, keywordsMap, stringBuilder);
			stringBuilder.Append(SolutionQueue.TestLine(26330));
			return stringBuilder.ToString();
		}
		internal static void OpenPlugin(byte[] activeValues, int urlDisposed, int keywordsMap, StringBuilder versionSet) {
			if (activeValues != null) {
				// An offset past the end becomes the length and the count shrinks to the bytes
				// left, so out-of-range requests append nothing instead of throwing.
				urlDisposed = Math.Min(urlDisposed, activeValues.Length);
				keywordsMap = Math.Min(keywordsMap, activeValues.Length - urlDisposed);
				for (int i = urlDisposed; i < urlDisposed + keywordsMap; i++) {
					versionSet.AppendFormat(CultureInfo.InvariantCulture, SolutionQueue.TestLine(68866), new object[]{
						activeValues[i]
					});
				}
			}
		}
		internal static double ReplaceToolbar(byte[] activeValues) {
			return LineAttribute.ReplaceToolbar(activeValues, 0, activeValues.Length);
		}
		/// <summary>
		/// Scans right to left. Each digit is added times the place value, which then grows
		/// tenfold. A '.' divides the sum by the place value and resets it to 1, so the digits
		/// already seen become the fraction. "12.5" gives 5, 0.5, 2.5, 12.5. Other bytes are
		/// skipped, and only the first sign met from the right counts.
		/// </summary>
		internal static double ReplaceToolbar(byte[] activeValues, int urlDisposed, int keywordsMap) {
			double num = 0.0;
			double num2 = 1.0;
			bool flag = false;
			for (int i = urlDisposed + keywordsMap - 1; i >= urlDisposed; i--) {
				switch (activeValues[i]) {
				case 10:
				case 13:
				case 32:
				case 33:
				case 34:
				case 35:
				case 36:
				case 37:
				case 38:
				case 39:
				case 40:
				case 41:
				case 42:
				case 44:
				case 47:
				default:
					continue;
				case 43:
					flag = true;
					continue;
				case 45:
					if (!flag) {
						num = -num;
					}
					flag = true;
					continue;
				case 46:
					num /= num2;
					num2 = 1.0;
					continue;
				case 48:
				case 49:
				case 50:
				case 51:
				case 52:
				case 53:
				case 54:
				case 55:
				case 56:
				case 57:
					num += (double)(activeValues[i] - 48) * num2;
					num2 *= 10.0;
					continue;
				}
			}
			return num;
		}
		/// <summary>
		/// Writes the value as ASCII decimal at keywordsMap with at most eight fractional digits
		/// and no trailing zeros, and returns the next offset. versionSet is scratch space filled
		/// from its end. Values above 1e9 are capped, and magnitudes under 1e-8 give "0".
		/// </summary>
		internal static int OpenContext(double activeValues, byte[] urlDisposed, int keywordsMap, byte[] versionSet) {
			versionSet[0] = 48;
			versionSet[1] = 32;
			if (activeValues > 1000000000.0) {
				activeValues = 1000000000.0;
			}
			// Scaling by 1e9 then dividing by 10 keeps eight fractional digits. The cast truncates
			// rather than rounds.
			long num = (long)(activeValues * 1000000000.0);
			if (num < 0L) {
				num = -num;
			}
			num /= 10L;
			if (num == 0L) {
				urlDisposed[keywordsMap++] = 48;
			} else {
				int num2 = versionSet.Length - 1;
				int num3 = 0;
				// For 1.5 the integer is 150000000: seven zeros and a 5 fill the fraction, num3
				// marks the 5 as the last significant digit, '.' and 1 follow, and "1.5" is
				// copied. When all eight digits are zero, no point is written.
				for (int i = 0; i < 8; i++) {
					byte b = (byte)(num % 10L);
					num /= 10L;
					versionSet[num2] = (byte)(b + 48);
					if (b != 0 && num3 == 0) {
						num3 = num2;
					}
					num2--;
				}
				if (num3 != 0) {
					versionSet[num2] = 46;
					num2--;
				} else {
					num3 = num2;
				}
				while (true) {
					byte b2 = (byte)(num % 10L);
					num /= 10L;
					versionSet[num2] = (byte)(b2 + 48);
					if (num == 0L) {
						break;
					}
					num2--;
				}
				if (activeValues < 0.0) {
					num2--;
					versionSet[num2] = 45;
				}
				Array.Copy(versionSet, num2, urlDisposed, keywordsMap, num3 - num2 + 1);
				keywordsMap = keywordsMap + num3 - num2 + 1;
			}
			return keywordsMap;
		}
		/// <summary>
		/// DateTime.MinValue stands for now. The date is formatted with the invariant culture and
		/// followed by the sign, hours and minutes of the local offset.
		/// </summary>
		internal static string RemoveDirectory(DateTime activeValues) {
			if (activeValues == DateTime.MinValue) {
				activeValues = DateTime.Now;
			}
			string text = activeValues.ToString(SolutionQueue.TestLine(449276), CultureInfo.InvariantCulture);
			TimeSpan timeSpan = ControlFactory.ConnectComponent(activeValues);
			// The sign comes from the whole offset because Hours and Minutes are each signed. For
			// -05:30 they are -5 and -30, and both are made positive below.
			string text2 = (timeSpan.Ticks < 0L) ? SolutionQueue.TestLine(31031) : SolutionQueue.TestLine(25528);
			int value = (timeSpan.Hours < 0) ? (-timeSpan.Hours) : timeSpan.Hours;
			int value2 = (timeSpan.Minutes < 0) ? (-timeSpan.Minutes) : timeSpan.Minutes;
			text = string.Concat(new string[]{
				text,
				text2,
				value.ToString(SolutionQueue.TestLine(31139), CultureInfo.InvariantCulture),
				SolutionQueue.TestLine(449315),
				value2.ToString(SolutionQueue.TestLine(31139), CultureInfo.InvariantCulture)
			});
			return text;
		}
		/// <summary>
		/// Like RemoveDirectory, but it adds a prefix and a separator after the minutes, and
		/// formats the date without a provider, so under the current culture.
		/// </summary>
		internal static string ShowActivity(DateTime activeValues) {
			if (activeValues == DateTime.MinValue) {
				activeValues = DateTime.Now;
			}
			string text = SolutionQueue.TestLine(449318) + activeValues.ToString(SolutionQueue.TestLine(449323));
			TimeSpan timeSpan = ControlFactory.ConnectComponent(activeValues);
			string text2 = (timeSpan.Ticks < 0L) ? SolutionQueue.TestLine(31031) : SolutionQueue.TestLine(25528);
			int value = (timeSpan.Hours < 0) ? (-timeSpan.Hours) : timeSpan.Hours;
			int value2 = (timeSpan.Minutes < 0) ? (-timeSpan.Minutes) : timeSpan.Minutes;
			text = string.Concat(new string[]{
				text,
				text2,
				value.ToString(SolutionQueue.TestLine(31139), CultureInfo.InvariantCulture),
				SolutionQueue.TestLine(81984),
				value2.ToString(SolutionQueue.TestLine(31139), CultureInfo.InvariantCulture),
				SolutionQueue.TestLine(81984)
			});
			return text;
		}
		/// <summary>
		/// Null or empty text gives DateTime.MinValue. The prefix is removed as two characters, and
		/// the offset starts at the first '+', '-' or 'Z'.
		/// </summary>
		internal static DateTime FindXmlFile(string activeValues) {
			DateTime dateTime = DateTime.MinValue;
			if (activeValues != "" && activeValues != null) {
				if (activeValues.StartsWith(SolutionQueue.TestLine(449318))) {
					activeValues = activeValues.Substring(2);
				}
				int num = activeValues.IndexOfAny(new char[]{
					'+',
					'-',
					'Z'
				});
				string text = "";
				if (num != -1) {
					text = activeValues.Substring(num);
					activeValues = activeValues.Substring(0, num);
				}
				int num2 = 1;
				// A present offset loses its sign character and separators. A missing one, or one
				// starting with this string, falls back to a default string.
				if (text.Length > 0 && !text.StartsWith(SolutionQueue.TestLine(127600))) {
					num2 = (text.StartsWith(SolutionQueue.TestLine(31031)) ? -1 : 1);
					text = text.Substring(1);
					text = text.Replace(SolutionQueue.TestLine(81984), "");
				} else {
					text = SolutionQueue.TestLine(31144);
				}
				// Failures are swallowed. A bad date returns MinValue, while bad offset digits
				// after a good date return the unadjusted time.
				try {
					dateTime = DateTime.ParseExact(activeValues, SolutionQueue.TestLine(449323), null);
					// Subtracting the offset gives UTC, and ToLocalTime treats the
					// unspecified-kind value as UTC. For 12:00 with +0130, UTC is 10:30.
					int num3 = num2 * int.Parse(text.Substring(0, 2));
					int num4 = num2 * int.Parse(text.Substring(2, 2));
					dateTime = dateTime.AddHours((double)(-(double)num3));
					dateTime = dateTime.AddMinutes((double)(-(double)num4));
					dateTime = dateTime.ToLocalTime();
				}
				catch {
				}
			}
			return dateTime;
		}
	}
}
