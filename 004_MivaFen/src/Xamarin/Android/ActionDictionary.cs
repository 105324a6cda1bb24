/*
 * Writes raw PDF syntax as bytes: real numbers as fixed-point text, integers, strings narrowed
 * char by char, the file header, and a content block drawn twice inside a rectangle. FreeDialog
 * and ExtractDisk build on OpenNode and NavigateMenuItem, and both number writers follow each
 * value with a space. Literal text comes from FunctionResolver.OpenNode by integer key.
 */
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Graphics;
using System.Collections.Generic;
using System.Globalization;

namespace MivaFen.Xamarin.Android
{
	class ActionDictionary
	{
		/// <summary>
		/// Writes cancelEnabled numbers starting at index containerCache. Only for counts 1, 3 and
		/// 4 it then appends one of two looked-up strings, chosen by outputList.
		/// </summary>
		internal static void FreeDialog(System.IO.Stream versionCache, double[] rootContainer, int containerCache, int cancelEnabled, bool outputList)
		{
			ActionDictionary.NavigateMenuItem(versionCache, rootContainer, containerCache, cancelEnabled);

			switch (cancelEnabled)
			{
				case 1:
					ActionDictionary.OpenNode(versionCache, outputList ? FunctionResolver.OpenNode(73482) : FunctionResolver.OpenNode(73477));
					return;
				case 3:
					ActionDictionary.OpenNode(versionCache, outputList ? FunctionResolver.OpenNode(73581) : FunctionResolver.OpenNode(73574));
					return;
				case 4:
					ActionDictionary.OpenNode(versionCache, outputList ? FunctionResolver.OpenNode(73528) : FunctionResolver.OpenNode(73523));
					return;
			}
		}

		internal static void OpenNode(Stream versionCache, string rootContainer)
		{
			// Each char is cut to its low byte, so only characters up to U+00FF pass through
			// unchanged.
			byte[] bytes = new byte[rootContainer.Length];
			for (int i = 0; i < rootContainer.Length; i++)
				bytes[i] = (byte)rootContainer[i];

			versionCache.Write(bytes, 0, bytes.Length);
		}

		internal static void NavigateMenuItem(System.IO.Stream versionCache, params double[] rootContainer)
		{
			NavigateMenuItem(versionCache, rootContainer, 0, rootContainer.Length);
		}

		/// <summary>
		/// Prints each value with at most eight decimals, truncated toward zero, with trailing
		/// zeros dropped. For 1.5, 1.5e9 / 10 = 150000000, and its low eight digits fill indices
		/// 127..120 with the 5 at 120. The '.' then goes to 119 and the 1 to 118, so bytes 118..120
		/// give "1.5".
		/// </summary>
		internal static void NavigateMenuItem(System.IO.Stream versionCache, double[] rootContainer, int containerCache, int cancelEnabled)
		{
			byte[] bytes = new byte[128];
			bytes[0] = (byte)'0';
			bytes[1] = (byte)' ';

			for (int i = 0; i < cancelEnabled; i++)
			{
				// The clamp writes back into the caller's array and keeps value * 1e9 within long
				// range.
				if (rootContainer[i + containerCache] > 1000000000.0)
					rootContainer[i + containerCache] = 1000000000.0;

				long number = (long)(rootContainer[i + containerCache] * 1000000000.0);

				if (number < 0)
					number = -number;

				number /= 10;

				// Magnitudes below 1e-8 print as a bare "0", with no sign.
				if (number == 0)
					versionCache.Write(bytes, 0, 1);
				else
				{
					int length = bytes.Length - 1;
					int fractionalIndex = 0;
					for (int f = 0; f < 8; f++)
					{
						byte digit = (byte)(number % 10);
						number /= 10;

						bytes[length] = (byte)(digit + 48);

						// The first nonzero digit met from the right is the last decimal kept, so
						// trailing zeros lie outside the written range.
						if (digit != 0 && fractionalIndex == 0)
							fractionalIndex = length;

						length--;
					}

					// Without nonzero decimals no '.' is placed and the range ends at 119, where
					// the ones digit goes, so 2.0 prints as "2".
					if (fractionalIndex != 0)
					{
						bytes[length] = (byte)'.';
						length--;
					}
					else
						fractionalIndex = length;

					// Runs at least once, so values below 1 keep a leading 0, and -0.25 gives
					// "-0.25".
					while (true)
					{
						byte digit = (byte)(number % 10);
						number /= 10;

						bytes[length] = (byte)(digit + 48);

						if (number == 0)
						{
							if (rootContainer[i + containerCache] < 0)
							{
								length--;
								bytes[length] = (byte)'-';
							}

							break;
						}
						else
							length--;
					}
					versionCache.Write(bytes, length, fractionalIndex - length + 1);
				}
				versionCache.Write(bytes, 1, 1);
			}
		}

		/// <summary>
		/// Builds digits backward from the buffer end, so -305 becomes 5, 0, 3 and then '-',
		/// written as "-305 ". Zero prints as "0".
		/// </summary>
		internal static void OrderMenuItem(System.IO.Stream versionCache, params long[] rootContainer)
		{
			byte[] bytes = new byte[128];

			for (int i = 0; i < rootContainer.Length; i++)
			{
				long number = rootContainer[i];

				if (number == 0)
					versionCache.WriteByte((byte)'0');
				else
				{
					int length = bytes.Length;

					// For negative input number % 10 is negative, so its magnitude is taken
					// before the byte cast.
					while (number != 0)
					{
						byte digit = (byte)System.Math.Abs(number % 10);
						number /= 10;
						length--;

						bytes[length] = (byte)(digit + (byte)'0');
					}

					if (rootContainer[i] < 0)
					{
						length--;
						bytes[length] = (byte)'-';
					}

					versionCache.Write(bytes, length, bytes.Length - length);
				}

				versionCache.WriteByte((byte)' ');
			}
		}

		/// <summary>
		/// Writes "%PDF-", the first three characters of rootContainer and CR LF, so rootContainer
		/// needs at least three characters. The next line is '%' plus each looked-up character
		/// raised by 128, which gives the high bytes PDF readers take as a binary-file marker.
		/// </summary>
		internal static void QuoteSolution(Stream versionCache, string rootContainer)
		{
			byte[] headerBytes = new byte[]{ (byte)'%', (byte)'P', (byte)'D', (byte)'F', (byte)'-', 0, 0, 0, 0x0d, 0x0a};

			headerBytes[5] = (byte)rootContainer[0];
			headerBytes[6] = (byte)rootContainer[1];
			headerBytes[7] = (byte)rootContainer[2];

			versionCache.Write(headerBytes, 0, headerBytes.Length);

			string binaryData = FunctionResolver.OpenNode(459265);

			byte[] binaryBytes = new byte[binaryData.Length + 3];

			binaryBytes[0] = (byte)'%';

			for (int i = 0; i < binaryData.Length; i++)
				binaryBytes[i + 1] = (byte)((byte)128 + binaryData[i]);

			binaryBytes[binaryBytes.Length - 2] = 0x0d;
			binaryBytes[binaryBytes.Length - 1] = 0x0a;

			versionCache.Write(binaryBytes, 0, binaryBytes.Length);

		}


		/// <summary>
		/// Writes the same block twice, anchored at (LLX + 2, URY - 25) near the rectangle's top
		/// and at (LLX + 2, LLY + 5) near its bottom. It then swaps the content for the result of
		/// Filter.RemoveStream.
		/// </summary>
		internal static void ExtractDisk(PdfCosStream versionCache, PdfStandardRectangle rootContainer)
		{
			string text = FunctionResolver.OpenNode(459306);

			// A looked-up character outside '0'-'9' and '.' has no entry here and throws
			// KeyNotFoundException.
			Dictionary<char, string> scaleY = new Dictionary<char, string>();

			scaleY['0'] = FunctionResolver.OpenNode(473210);
			scaleY['1'] = FunctionResolver.OpenNode(474552);
			scaleY['2'] = FunctionResolver.OpenNode(474607);
			scaleY['3'] = FunctionResolver.OpenNode(475835);
			scaleY['4'] = FunctionResolver.OpenNode(477687);
			scaleY['5'] = FunctionResolver.OpenNode(478073);
			scaleY['6'] = FunctionResolver.OpenNode(479131);
			scaleY['7'] = FunctionResolver.OpenNode(480861);
			scaleY['8'] = FunctionResolver.OpenNode(481027);
			scaleY['9'] = FunctionResolver.OpenNode(483411);
			scaleY['.'] = FunctionResolver.OpenNode(485001);

			Dictionary<char, double> lineWidth = new Dictionary<char, double>();

			lineWidth['0'] = 14.0625;
			lineWidth['1'] = 3.125;
			lineWidth['2'] = 13.8125;
			lineWidth['3'] = 11.515626;
			lineWidth['4'] = 14.71875;
			lineWidth['5'] = 12.421874;
			lineWidth['6'] = 13.46875;
			lineWidth['7'] = 14.125;
			lineWidth['8'] = 13.937504;
			lineWidth['9'] = 13.593752;
			lineWidth['.'] = 3.812504;

			OpenNode(versionCache.InternalStream, FunctionResolver.OpenNode(485593));
			OpenNode(versionCache.InternalStream, FunctionResolver.OpenNode(485624));
			OpenNode(versionCache.InternalStream, FunctionResolver.OpenNode(485635));

			OpenNode(versionCache.InternalStream, string.Format(CultureInfo.InvariantCulture, FunctionResolver.OpenNode(485742), rootContainer.LLX + 2, rootContainer.URY - 25));
			OpenNode(versionCache.InternalStream, text);

			OpenNode(versionCache.InternalStream, FunctionResolver.OpenNode(485813));
			for (int index = 0; index < FunctionResolver.OpenNode(485850).Length; index++)
				{
					string digitSequence = scaleY[FunctionResolver.OpenNode(485850)[index]];
					OpenNode(versionCache.InternalStream, digitSequence);
					// Each character is followed by its lineWidth plus 1.5, e.g. 4.625 for '1'.
					OpenNode(versionCache.InternalStream, string.Format(CultureInfo.InvariantCulture, FunctionResolver.OpenNode(485867), lineWidth[FunctionResolver.OpenNode(485850)[index]] + 1.5));
				}

			OpenNode(versionCache.InternalStream, FunctionResolver.OpenNode(485918));
			OpenNode(versionCache.InternalStream, FunctionResolver.OpenNode(24803));

			OpenNode(versionCache.InternalStream, FunctionResolver.OpenNode(485925));
			OpenNode(versionCache.InternalStream, string.Format(CultureInfo.InvariantCulture, FunctionResolver.OpenNode(485742), rootContainer.LLX + 2, (rootContainer.LLY + 5)));
			OpenNode(versionCache.InternalStream, text);

			OpenNode(versionCache.InternalStream, FunctionResolver.OpenNode(485813));
			for (int index = 0; index < FunctionResolver.OpenNode(485850).Length; index++)
				{
					string digitSequence = scaleY[FunctionResolver.OpenNode(485850)[index]];
					OpenNode(versionCache.InternalStream, digitSequence);
					OpenNode(versionCache.InternalStream, string.Format(CultureInfo.InvariantCulture, FunctionResolver.OpenNode(485867), lineWidth[FunctionResolver.OpenNode(485850)[index]] + 1.5));
				}

			OpenNode(versionCache.InternalStream, FunctionResolver.OpenNode(485918));
			OpenNode(versionCache.InternalStream, FunctionResolver.OpenNode(24803));

			// Rewinds so RemoveStream gets the stream at its first byte rather than after the last
			// write.
			versionCache.InternalStream.Position = 0;
			versionCache.InternalStream = Filter.RemoveStream(versionCache.InternalStream);

			// The FlateDecode entry has to match the encoding of the stream that RemoveStream
			// returned.
			versionCache[PdfNames.Filter] = PdfNames.FlateDecode;
		}
	}
}
