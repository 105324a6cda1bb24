/*
 * Writes PDF content as ASCII bytes to a stream: decimals with up to eight fractional digits,
 * signed integers, raw strings, a file header and a drawn label block. NavigateProcess is the
 * single byte writer behind most output, and DisconnectForm formats the decimals that
 * BatchBuildLine then follows with a count-dependent operator. DeleteAddin writes into a
 * PdfCosStream's internal stream and replaces it once writing ends, so nothing should be written
 * to it after that call.
 */
using System;
using System.IO;
using System.Globalization;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Graphics;

namespace MivaFen.Xamarin.iOS
{
	/// <remarks/>
	internal class NodeEditor
	{
		/// <remarks/>
		public NodeEditor()
		{
		}

		#region Private Methods
		/// <remarks/>
		internal static void BatchBuildLine(Stream nodeInitialized, double[] nextData, int childId, int sessionLength, bool containerSet)
		{
			// The numbers are written first, each followed by a space, so the operator below comes
			// after its operands.
			DisconnectForm(nodeInitialized, nextData, childId, sessionLength);
			// Only counts of 1, 3 and 4 get a trailing operator; any other count writes the
			// numbers alone.
			switch (sessionLength)
			{
				case 1:
					NavigateProcess(nodeInitialized, containerSet ? SelectionResolver.NavigateProcess(73852) : SelectionResolver.NavigateProcess(73847));
					break;
				case 3:
					NavigateProcess(nodeInitialized, containerSet ? SelectionResolver.NavigateProcess(73951) : SelectionResolver.NavigateProcess(73944));
					break;
				case 4:
					NavigateProcess(nodeInitialized, containerSet ? SelectionResolver.NavigateProcess(73898) : SelectionResolver.NavigateProcess(73893));
					break;
			}
		}

		/// <remarks/>
		internal static void NavigateProcess(Stream nodeInitialized, string nextData)
		{
			// Each char is cast to a byte, which keeps only its low eight bits, so only characters
			// up to U+00FF survive intact.
			Byte[] input = new Byte[nextData.Length];
			for (int i = 0; i < nextData.Length; i++)
				input[i] = (Byte)nextData[i];
			nodeInitialized.Write(input, 0, input.Length);
		}

		/// <remarks/>
		internal static void DisconnectForm(Stream nodeInitialized, params double[] nextData)
		{
			// Writes every element of the array, starting at index 0.
			DisconnectForm(nodeInitialized, nextData, 0, nextData.Length);
		}

		/// <remarks/>
		internal static void DisconnectForm(Stream nodeInitialized, double[] nextData, int childId, int sessionLength)
		{
			// Slots 0 and 1 hold the fixed '0' and space bytes; digits are built from slot 127
			// downward and stay far from them, since at most 18 digits occur.
			byte[] mapping = new byte[128];
			mapping[0] = (byte)'0';
			mapping[1] = (byte)' ';

			for (int i = 0; i < sessionLength; i++)
			{
				// The clamp keeps the scaled product at or below 1e18, inside the Int64 range.
				if (nextData[i + childId] > 1000000000.0)
				{
					nextData[i + childId] = 1000000000.0;
				}
				Int64 value = (Int64)(nextData[i + childId] * 1000000000.0);
				if (value < 0)
				{
					value = -value;
				}

				// Scaling by 1e9 then dividing by 10 keeps eight fractional digits; magnitudes
				// below 1e-8 become 0 and print as "0".
				value /= 10;

				if (value == 0)
				{
					nodeInitialized.Write(mapping, 0, 1);
				}
				else
				{
					int position = mapping.Length - 1;
					int decimals = 0;
					// The lowest eight digits are the fraction; decimals records the slot of its
					// last nonzero digit, so trailing zeros are trimmed. For 1.5 the value is
					// 150000000, slots 127..121 get '0', slot 120 gets '5', and decimals is 120.
					for (int j = 0; j < 8; j++)
					{
						Byte rest = (Byte)(value % 10);
						value = value / 10;
						mapping[position] = (Byte)(rest + 48);
						if (rest != 0 && decimals == 0)
						{
							decimals = position;
						}
						position--;
					}

					// A '.' goes in only when some fractional digit is nonzero; for 2.0 every
					// fraction digit is zero, so the output ends at the integer digit and prints
					// "2".
					if (decimals != 0)
					{
						mapping[position] = (byte)'.';
						position--;
					}
					else
					{
						decimals = position;
					}

					// The integer part always gets at least one digit, so -0.25 prints "-0.25"
					// with a leading zero.
					while (true)
					{
						Byte rest = (Byte)(value % 10);
						value = value / 10;
						mapping[position] = (Byte)(rest + 48);

						if (value == 0)
						{
							if (nextData[i + childId] < 0)
							{
								position--;
								mapping[position] = (byte)'-';
							}
							break;
						}
						else
						{
							position--;
						}
					}

					// For 1.5 this writes from slot 118 for 120 - 118 + 1 = 3 bytes, giving "1.5".
					nodeInitialized.Write(mapping, position, decimals - position + 1);
				}

				// Slot 1 holds the space that separates consecutive numbers.
				nodeInitialized.Write(mapping, 1, 1);
			}
		}

		/// <remarks/>
		internal static void ResolveServer(Stream nodeInitialized, params Int64[] nextData)
		{
			byte[] mapping = new byte[128];

			for (int i = 0; i < nextData.Length; i++)
			{
				Int64 value = nextData[i];

				if (value == 0)
				{
					nodeInitialized.WriteByte((byte)'0');
				}
				else
				{
					int position = mapping.Length;

					while (value != 0)
					{
						// Math.Abs on the remainder gives the right digit for negative values,
						// including Int64.MinValue, which cannot be negated; -42 writes digits 2
						// and 4, then '-', giving "-42".
						Byte rest = (Byte)Math.Abs(value % 10);
						value /= 10;
						position--;
						mapping[position] = (Byte)(rest + 48);
					}

					if (nextData[i] < 0)
					{
						position--;
						mapping[position] = (byte)'-';
					}

					// Digits fill the buffer right-aligned, so the number runs from position to
					// its end.
					nodeInitialized.Write(mapping, position, mapping.Length - position);
				}

				nodeInitialized.WriteByte((byte)' ');
			}
		}

		/// <remarks/>
		internal static void EditAspect(Stream nodeInitialized, string nextData)
		{
			// The three zero bytes are placeholders for the version characters set below.
			byte[] fileFormat = new byte[]{
				(byte)'%',
				(byte)'P',
				(byte)'D',
				(byte)'F',
				(byte)'-',
				(byte)0,
				(byte)0,
				(byte)0,
				0x0D,
				0x0A};

			// nextData needs at least three characters, or indexing throws
			// IndexOutOfRangeException.
			fileFormat[5] = (byte)nextData[0];
			fileFormat[6] = (byte)nextData[1];
			fileFormat[7] = (byte)nextData[2];

			nodeInitialized.Write(fileFormat, 0, fileFormat.Length);

			string bytes = SelectionResolver.NavigateProcess(459265);

			byte[] binaryHeader = new byte[bytes.Length + 3];
			binaryHeader[0] = (byte)'%';
			// Each character is offset by 128, so the comment line that starts with '%' is made of
			// bytes at or above 128.
			for (int i = 0; i < bytes.Length; i++)
				binaryHeader[i + 1] = (byte)(128 + bytes[i]);
			binaryHeader[binaryHeader.Length - 2] = 0x0d;
			binaryHeader[binaryHeader.Length - 1] = 0x0a;

			nodeInitialized.Write(binaryHeader, 0, binaryHeader.Length);
		}

        /// <remarks/>
		internal static void DeleteAddin(PdfCosStream nodeInitialized, PdfStandardRectangle nextData)
		{
			string cacheMeta = SelectionResolver.NavigateProcess(459306);

			// Only digits and '.' have entries here and in the width table, so any other character
			// in the drawn string throws KeyNotFoundException.
			Dictionary<char, string> symbols = new Dictionary<char, string>();
			symbols['0'] = SelectionResolver.NavigateProcess(473210);
			symbols['1'] = SelectionResolver.NavigateProcess(474552);
			symbols['2'] = SelectionResolver.NavigateProcess(474607);
			symbols['3'] = SelectionResolver.NavigateProcess(475835);
			symbols['4'] = SelectionResolver.NavigateProcess(477687);
			symbols['5'] = SelectionResolver.NavigateProcess(478073);
			symbols['6'] = SelectionResolver.NavigateProcess(479131);
			symbols['7'] = SelectionResolver.NavigateProcess(480861);
			symbols['8'] = SelectionResolver.NavigateProcess(481027);
			symbols['9'] = SelectionResolver.NavigateProcess(483411);
			symbols['.'] = SelectionResolver.NavigateProcess(485001);

			// Each advance width written below is the value here plus 1.5.
			Dictionary<char, double> metricsIndex = new Dictionary<char, double>();
			metricsIndex['0'] = 14.0625;
			metricsIndex['1'] = 3.125;
			metricsIndex['2'] = 13.8125;
			metricsIndex['3'] = 11.515626;
			metricsIndex['4'] = 14.71875;
			metricsIndex['5'] = 12.421874;
			metricsIndex['6'] = 13.46875;
			metricsIndex['7'] = 14.125;
			metricsIndex['8'] = 13.937504;
			metricsIndex['9'] = 13.593752;
			metricsIndex['.'] = 3.812504;

			PdfCosStream iconCache = nodeInitialized;
			Stream currentStream = iconCache.InternalStream;
			NavigateProcess(currentStream, SelectionResolver.NavigateProcess(485593));
			NavigateProcess(currentStream, SelectionResolver.NavigateProcess(485624));
			NavigateProcess(currentStream, SelectionResolver.NavigateProcess(485635));
			// The first copy is placed 2 units right of the rectangle's left edge and 25 units
			// below its top edge.
			NavigateProcess(currentStream, String.Format(CultureInfo.InvariantCulture, SelectionResolver.NavigateProcess(485742), nextData.LLX + 2, nextData.URY - 25));
			NavigateProcess(currentStream, cacheMeta);
			NavigateProcess(currentStream, SelectionResolver.NavigateProcess(485813));

			// For each character its symbol string is written, then its formatted width.
			for (int i = 0; i < SelectionResolver.NavigateProcess(485850).Length; i++)
			{
				string symbol = symbols[SelectionResolver.NavigateProcess(485850)[i]];
				NavigateProcess(currentStream, symbol);
				NavigateProcess(currentStream, String.Format(CultureInfo.InvariantCulture, SelectionResolver.NavigateProcess(485867), metricsIndex[SelectionResolver.NavigateProcess(485850)[i]] + 1.5));
			}
			NavigateProcess(currentStream, SelectionResolver.NavigateProcess(485918));
			NavigateProcess(currentStream, SelectionResolver.NavigateProcess(25456));

			NavigateProcess(currentStream, SelectionResolver.NavigateProcess(485925));
			// The second copy repeats the first at the same x, 5 units above the bottom edge.
			NavigateProcess(currentStream, String.Format(CultureInfo.InvariantCulture, SelectionResolver.NavigateProcess(485742), nextData.LLX + 2, nextData.LLY + 5));
			NavigateProcess(currentStream, cacheMeta);
			NavigateProcess(currentStream, SelectionResolver.NavigateProcess(485813));

			for (int i = 0; i < SelectionResolver.NavigateProcess(485850).Length; i++)
			{
				string symbol = symbols[SelectionResolver.NavigateProcess(485850)[i]];
				NavigateProcess(currentStream, symbol);
				NavigateProcess(currentStream, String.Format(CultureInfo.InvariantCulture, SelectionResolver.NavigateProcess(485867), metricsIndex[SelectionResolver.NavigateProcess(485850)[i]] + 1.5));
			}
			NavigateProcess(currentStream, SelectionResolver.NavigateProcess(485918));
			NavigateProcess(currentStream, SelectionResolver.NavigateProcess(25456));

		    // Rewinding is needed so the filter reads the content from its start instead of from
		    // the end of what was just written.
		    iconCache.InternalStream.Position = 0;
			iconCache.InternalStream = Filter.BatchBuildTreeNode(iconCache.InternalStream);
			// The Filter entry is set after the stream is replaced, so the dictionary names
			// FlateDecode for the content the filter returned.
			iconCache[PdfNames.Filter] = PdfNames.FlateDecode;
		}
		#endregion
	}
}
