/*
 * Writes raw bytes to a stream as text. Numbers are written as space-terminated ASCII decimals:
 * doubles with up to eight fractional digits, and longs exactly. ConnectComponent writes a run of
 * numbers followed by an operator chosen by the component count. DisconnectWindow writes a header
 * line with a version and a marker line. TestIcon draws a string of glyph paths twice into a
 * content stream and then replaces that stream with the output of Filter.RemoveDirectory.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Graphics;

namespace MivaFen.Xamarin.iOS {
	internal class PartitionHelper {
		public PartitionHelper() {
		}
		/// <summary>
		/// Writes versionSet numbers from keywordsMap on. Counts 1, 3 and 4 append one of two
		/// strings picked by valuesLength, and any other count appends nothing.
		/// </summary>
		internal static void ConnectComponent(System.IO.Stream activeValues, double[] urlDisposed, int keywordsMap, int versionSet, bool valuesLength) {
			PartitionHelper.CheckVector(activeValues, urlDisposed, keywordsMap, versionSet);
			switch (versionSet) {
			case 1:
				PartitionHelper.TestLine(activeValues, valuesLength ? SolutionQueue.TestLine(73852) : SolutionQueue.TestLine(73847));
				break;
			case 3:
				PartitionHelper.TestLine(activeValues, valuesLength ? SolutionQueue.TestLine(73951) : SolutionQueue.TestLine(73944));
				break;
			case 4:
				PartitionHelper.TestLine(activeValues, valuesLength ? SolutionQueue.TestLine(73898) : SolutionQueue.TestLine(73893));
				break;
			}
		}
		/// <summary>
		/// Each char is truncated to its low byte, so characters above 255 lose their high bits.
		/// </summary>
		internal static void TestLine(System.IO.Stream activeValues, string urlDisposed) {
			byte[] array = new byte[urlDisposed.Length];
			for (int i = 0; i < urlDisposed.Length; i++) {
				array[i] = (byte)urlDisposed[i];
			}
			activeValues.Write(array, 0, array.Length);
		}
		internal static void CheckVector(System.IO.Stream activeValues, params double[] urlDisposed) {
			PartitionHelper.CheckVector(activeValues, urlDisposed, 0, urlDisposed.Length);
		}
		/// <summary>
		/// Uses the same digit method as LineAttribute.OpenContext, with eight fractional digits
		/// and trailing zeros dropped. array[0] serves as the single '0' and array[1] as the
		/// separator written after each value.
		/// </summary>
		internal static void CheckVector(System.IO.Stream activeValues, double[] urlDisposed, int keywordsMap, int versionSet) {
			byte[] array = new byte[128];
			array[0] = 48;
			array[1] = 32;
			for (int i = 0; i < versionSet; i++) {
				// Values above 1e9 are clamped in the caller's array itself.
				if (urlDisposed[i + keywordsMap] > 1000000000.0) {
					urlDisposed[i + keywordsMap] = 1000000000.0;
				}
				long num = (long)(urlDisposed[i + keywordsMap] * 1000000000.0);
				if (num < 0L) {
					num = -num;
				}
				num /= 10L;
				if (num == 0L) {
					activeValues.Write(array, 0, 1);
				} else {
					int num2 = array.Length - 1;
					int num3 = 0;
					for (int j = 0; j < 8; j++) {
						byte b = (byte)(num % 10L);
						num /= 10L;
						array[num2] = (byte)(b + 48);
						if (b != 0 && num3 == 0) {
							num3 = num2;
						}
						num2--;
					}
					if (num3 != 0) {
						array[num2] = 46;
						num2--;
					} else {
						num3 = num2;
					}
					while (true) {
						byte b2 = (byte)(num % 10L);
						num /= 10L;
						array[num2] = (byte)(b2 + 48);
						if (num == 0L) {
							break;
						}
						num2--;
					}
					if (urlDisposed[i + keywordsMap] < 0.0) {
						num2--;
						array[num2] = 45;
					}
					activeValues.Write(array, num2, num3 - num2 + 1);
				}
				activeValues.Write(array, 1, 1);
			}
		}
		/// <summary>
		/// Digits are filled from the end of the buffer. Taking the absolute value of each
		/// remainder, rather than negating the number, lets long.MinValue print without overflow.
		/// </summary>
		internal static void CopyPackage(System.IO.Stream activeValues, params long[] urlDisposed) {
			byte[] array = new byte[128];
			for (int i = 0; i < urlDisposed.Length; i++) {
				long num = urlDisposed[i];
				if (num == 0L) {
					activeValues.WriteByte(48);
				} else {
					int num2 = array.Length;
					while (num != 0L) {
						byte b = (byte)System.Math.Abs(num % 10L);
						num /= 10L;
						num2--;
						array[num2] = (byte)(b + 48);
					}
					if (urlDisposed[i] < 0L) {
						num2--;
						array[num2] = 45;
					}
					activeValues.Write(array, num2, array.Length - num2);
				}
				activeValues.WriteByte(32);
			}
		}
		/// <summary>
		/// Bytes 5 to 7 of the header come from the first three characters of urlDisposed, which
		/// must have at least three. The marker line adds 128 to each character and ends in bytes
		/// 13 and 10.
		/// </summary>
		internal static void DisconnectWindow(System.IO.Stream activeValues, string urlDisposed) {
			byte[] array = new byte[]{
				37,
				80,
				68,
				70,
				45,
				0,
				0,
				0,
				13,
				10
			};
			array[5] = (byte)urlDisposed[0];
			array[6] = (byte)urlDisposed[1];
			array[7] = (byte)urlDisposed[2];
			byte[] array2 = array;
			activeValues.Write(array2, 0, array2.Length);
			string marker = SolutionQueue.TestLine(459265);
			byte[] array3 = new byte[marker.Length + 3];
			array3[0] = 37;
			for (int i = 0; i < marker.Length; i++) {
				array3[i + 1] = (byte)(128 + marker[i]);
			}
			array3[array3.Length - 2] = 13;
			array3[array3.Length - 1] = 10;
			activeValues.Write(array3, 0, array3.Length);
		}
		/// <summary>
		/// Draws the characters of one string from per-character path strings. After each character
		/// it writes an advance of its width plus 1.5. The text is drawn at the rectangle's
		/// top-left (LLX+2, URY-25) and again at its bottom-left (LLX+2, LLY+5). A character
		/// missing from the dictionaries throws KeyNotFoundException.
		/// </summary>
		internal static void TestIcon(PdfCosStream activeValues, PdfStandardRectangle urlDisposed) {
			string fontText = SolutionQueue.TestLine(459306);
			Dictionary<char, string> digitPaths = new Dictionary<char, string>();
			digitPaths['0'] = SolutionQueue.TestLine(473210);
			digitPaths['1'] = SolutionQueue.TestLine(474552);
			digitPaths['2'] = SolutionQueue.TestLine(474607);
			digitPaths['3'] = SolutionQueue.TestLine(475835);
			digitPaths['4'] = SolutionQueue.TestLine(477687);
			digitPaths['5'] = SolutionQueue.TestLine(478073);
			digitPaths['6'] = SolutionQueue.TestLine(479131);
			digitPaths['7'] = SolutionQueue.TestLine(480861);
			digitPaths['8'] = SolutionQueue.TestLine(481027);
			digitPaths['9'] = SolutionQueue.TestLine(483411);
			digitPaths['.'] = SolutionQueue.TestLine(485001);
			Dictionary<char, double> digitWidths = new Dictionary<char, double>();
			digitWidths['0'] = 14.0625;
			digitWidths['1'] = 3.125;
			digitWidths['2'] = 13.8125;
			digitWidths['3'] = 11.515626;
			digitWidths['4'] = 14.71875;
			digitWidths['5'] = 12.421874;
			digitWidths['6'] = 13.46875;
			digitWidths['7'] = 14.125;
			digitWidths['8'] = 13.937504;
			digitWidths['9'] = 13.593752;
			digitWidths['.'] = 3.812504;
			PartitionHelper.TestLine(activeValues.InternalStream, SolutionQueue.TestLine(485593));
			PartitionHelper.TestLine(activeValues.InternalStream, SolutionQueue.TestLine(485624));
			PartitionHelper.TestLine(activeValues.InternalStream, SolutionQueue.TestLine(485635));
			PartitionHelper.TestLine(activeValues.InternalStream, string.Format(CultureInfo.InvariantCulture, SolutionQueue.TestLine(485742), new object[]{
				urlDisposed.LLX + 2.0,
				urlDisposed.URY - 25.0
			}));
			PartitionHelper.TestLine(activeValues.InternalStream, fontText);
			PartitionHelper.TestLine(activeValues.InternalStream, SolutionQueue.TestLine(485813));
			for (int i = 0; i < SolutionQueue.TestLine(485850).Length; i++) {
				string text = digitPaths[SolutionQueue.TestLine(485850)[i]];
				PartitionHelper.TestLine(activeValues.InternalStream, text);
				PartitionHelper.TestLine(activeValues.InternalStream, string.Format(CultureInfo.InvariantCulture, SolutionQueue.TestLine(485867), new object[]{
					digitWidths[SolutionQueue.TestLine(485850)[i]] + 1.5
				}));
			}
			PartitionHelper.TestLine(activeValues.InternalStream, SolutionQueue.TestLine(485918));
			PartitionHelper.TestLine(activeValues.InternalStream, SolutionQueue.TestLine(25456));
			PartitionHelper.TestLine(activeValues.InternalStream, SolutionQueue.TestLine(485925));
			PartitionHelper.TestLine(activeValues.InternalStream, string.Format(CultureInfo.InvariantCulture, SolutionQueue.TestLine(485742), new object[]{
				urlDisposed.LLX + 2.0,
				urlDisposed.LLY + 5.0
			}));
			PartitionHelper.TestLine(activeValues.InternalStream, fontText);
			PartitionHelper.TestLine(activeValues.InternalStream, SolutionQueue.TestLine(485813));
			for (int j = 0; j < SolutionQueue.TestLine(485850).Length; j++) {
				string text2 = digitPaths[SolutionQueue.TestLine(485850)[j]];
				PartitionHelper.TestLine(activeValues.InternalStream, text2);
				PartitionHelper.TestLine(activeValues.InternalStream, string.Format(CultureInfo.InvariantCulture, SolutionQueue.TestLine(485867), new object[]{
					digitWidths[SolutionQueue.TestLine(485850)[j]] + 1.5
				}));
			}
			PartitionHelper.TestLine(activeValues.InternalStream, SolutionQueue.TestLine(485918));
			PartitionHelper.TestLine(activeValues.InternalStream, SolutionQueue.TestLine(25456));
			// Rewinding first lets Filter.RemoveDirectory read the content from the start. The
			// Filter entry is then set to FlateDecode.
			activeValues.InternalStream.Position = 0L;
			activeValues.InternalStream = Filter.RemoveDirectory(activeValues.InternalStream);
			activeValues[PdfNames.Filter] = PdfNames.FlateDecode;
		}
	}
}
