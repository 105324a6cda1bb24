/*
 * Writes PDF output bytes directly to a Stream: numbers as fixed-point decimal text, integers, raw
 * strings, a two-line file header, and a stamp drawn into a content stream. WritePath and
 * WriteStamp build on WriteNumbers and WriteString. WriteStamp gets its text pieces from
 * MethodContext.EditConnection by numeric key. All members are static and keep no state between
 * calls.
 */
using System;
using System.IO;

namespace MivaFen.Xamarin.iOS
{
	class PdfOutputHelper
	{
		/// <summary>
		/// The numbers are followed by the operator string picked by count and variant; for a count
		/// of 2, or any count outside 1 to 4, nothing follows the numbers.
		/// </summary>
		internal static void WritePath(Stream stream, double[] values, int startIndex, int count, bool variant)
		{
			WriteNumbers(stream, values, startIndex, count);

			switch(count)
			{
				case 1:
				{
					WriteString(stream, variant ? MethodContext.EditConnection(73536) : MethodContext.EditConnection(73531));

					break;
				}

				case 2:
				{
					break;
				}

				case 3:
				{
					WriteString(stream, variant ? MethodContext.EditConnection(73635) : MethodContext.EditConnection(73628));

					break;
				}

				case 4:
				{
					WriteString(stream, variant ? MethodContext.EditConnection(73582) : MethodContext.EditConnection(73577));
					break;
				}
			}
		}

		internal static void WriteString(Stream stream, String text)
		{
			// Each char is narrowed to its low byte, so only characters up to 255 come out
			// unchanged; no text encoding is applied.
			byte[] data = new byte[text.Length];

			for(int i = 0; i < text.Length; i++)
			{
				data[i] = (byte)text[i];
			}

			stream.Write(data, 0, data.Length);
		}

		internal static void WriteNumbers(Stream stream, params double[] values)
		{
			WriteNumbers(stream, values, 0, values.Length);
		}

		/// <summary>
		/// Each value becomes fixed-point text with at most 8 fractional digits and trailing zeros
		/// dropped, followed by the separator kept in buffer[1].
		/// </summary>
		internal static void WriteNumbers(Stream stream, double[] values, int startIndex, int count)
		{
			byte[] buffer = new byte[128];

			buffer[0] = (byte)'0';
			buffer[1] = (byte)' ';

			for(int i = 0; i < count; i++)
			{
				// Values above 1e9 are clamped inside the caller's array, so the call can change
				// that array.
				if(values[i + startIndex] > 1000000000)
				{
					values[i + startIndex] = 1000000000;
				}

				// Scaling by 1e9 and then dividing by 10 leaves the magnitude in units of 1e-8,
				// truncated rather than rounded. The sign is added back later from the original
				// value.
				long intPart = (long)(values[i + startIndex] * 1000000000);

				if(intPart < 0)
				{
					intPart = -intPart;
				}

				intPart /= 10;

				// Magnitudes below 1e-8 come out as the single '0' kept in buffer[0].
				if(intPart == 0)
				{
					stream.Write(buffer, 0, 1);
				}
				else
				{
					int offset = buffer.Length - 1;
					int firstNonZeroOffset = 0;
					// The 8 fractional digits are written right to left from the buffer's end, and
					// the rightmost nonzero digit is remembered so trailing zeros can be cut.
					for(int j = 0; j < 8; j++)
					{
						byte digit = (byte)(intPart % 10);
						intPart /= 10;

						buffer[offset] = (byte)(digit + 48);

						if(digit != 0 && firstNonZeroOffset == 0)
						{
							firstNonZeroOffset = offset;
						}

						offset--;
					}

					// If any fractional digit was nonzero a point goes before them; otherwise the
					// output ends with the integer part.
					if(firstNonZeroOffset != 0)
					{
						buffer[offset] = (byte)'.';
						offset--;
					}
					else
					{
						firstNonZeroOffset = offset;
					}

					// Integer digits go leftward, with at least one digit even when the integer
					// part is 0, and then a minus sign for negatives. Example: 1.5 becomes
					// 150000000; its fraction digits 50000000 are cut to 5, then come the point
					// and 1, giving "1.5". Likewise -0.25 gives "-0.25".
					while(true)
					{
						byte digit = (byte)(intPart % 10);
						intPart /= 10;

						buffer[offset] = (byte)(digit + 48);

						if(intPart == 0)
						{
							if(values[i + startIndex] < 0)
							{
								offset--;
								buffer[offset] = (byte)'-';
							}

							break;
						}

						offset--;
					}

					stream.Write(buffer, offset, firstNonZeroOffset - offset + 1);
				}

				stream.Write(buffer, 1, 1);
			}
		}

		/// <summary>
		/// Each value is written as decimal digits built from the right, with a leading minus for
		/// negatives and a separator byte after every value, 0 included.
		/// </summary>
		internal static void WriteIntegers(Stream stream, params long[] values)
		{
			byte[] buffer = new byte[128];

			for(int i = 0; i < values.Length; i++)
			{
				long value = values[i];

				if(value == 0)
				{
					stream.WriteByte((byte)48);
				}
				else
				{
					int offset = buffer.Length;

					while(value != 0)
					{
						// Taking Math.Abs of each remainder keeps the digits right for negatives,
						// long.MinValue included, where negating the whole value would overflow.
						// Example: -42 gives 2, then 4, then the minus.
						byte digit = (byte)Math.Abs(value % 10);
						value = (long)(value / 10);
						offset--;

						buffer[offset] = (byte)(digit + 48);
					}

					if(values[i] < 0)
					{
						offset--;
						buffer[offset] = (byte)45;
					}

					stream.Write(buffer, offset, buffer.Length - offset);
				}

				stream.WriteByte((byte)32);
			}
		}

		internal static void WriteHeader(Stream stream, String version)
		{
			byte[] bytes = new byte[] { 0x25, 0x50, 0x44, 0x46, 0x2D, 0, 0, 0, 0x0D, 0x0A };

			// version must have at least three characters; only the first three go into the fixed
			// first line, each narrowed to a byte.
			bytes[5] = (byte)version[0];
			bytes[6] = (byte)version[1];
			bytes[7] = (byte)version[2];

			stream.Write(bytes, 0, bytes.Length);

			String hexedIdentifier = MethodContext.EditConnection(458949);
			bytes = new byte[hexedIdentifier.Length + 3];
			bytes[0] = (byte)'%';

			for(int i = 0; i < hexedIdentifier.Length; i++)
			{
				// Adding 0x80 sets the high bit on every character below 0x80, so this line holds
				// bytes outside the 7-bit range.
				bytes[i + 1] = (byte)(0x80 + hexedIdentifier[i]);
			}

			bytes[bytes.Length - 2] = (byte)0x0D;
			bytes[bytes.Length - 1] = (byte)0x0A;

			stream.Write(bytes, 0, bytes.Length);
		}

		internal static void WriteStamp(MivaFen.Core.Cos.PdfCosStream cosStream, MivaFen.Graphics.PdfStandardRectangle rectangle)
		{
			// Draws the same content twice into cosStream. The first copy is near the top at
			// rectangle.URY - 25 and the second near the bottom at rectangle.LLY + 5, both at
			// rectangle.LLX + 2.
			String digitsString = MethodContext.EditConnection(458990);

			// Every character the loops below look up must have an entry in both charCommands and
			// charWidths, or the lookup throws KeyNotFoundException.
			System.Collections.Generic.Dictionary<char,string> charCommands = new System.Collections.Generic.Dictionary<char, string>();
			charCommands['0'] = MethodContext.EditConnection(472894);
			charCommands['1'] = MethodContext.EditConnection(474236);
			charCommands['2'] = MethodContext.EditConnection(474291);
			charCommands['3'] = MethodContext.EditConnection(475519);
			charCommands['4'] = MethodContext.EditConnection(477371);
			charCommands['5'] = MethodContext.EditConnection(477757);
			charCommands['6'] = MethodContext.EditConnection(478815);
			charCommands['7'] = MethodContext.EditConnection(480545);
			charCommands['8'] = MethodContext.EditConnection(480711);
			charCommands['9'] = MethodContext.EditConnection(483095);
			charCommands['.'] = MethodContext.EditConnection(484685);
			
			System.Collections.Generic.Dictionary<char, double> charWidths = new System.Collections.Generic.Dictionary<char, double>();
			charWidths['0'] = 14.0625;
			charWidths['1'] = 3.125;
			charWidths['2'] = 13.8125;
			charWidths['3'] = 11.515626;
			charWidths['4'] = 14.71875;
			charWidths['5'] = 12.421874;
			charWidths['6'] = 13.46875;
			charWidths['7'] = 14.125;
			charWidths['8'] = 13.937504;
			charWidths['9'] = 13.593752;
			charWidths['.'] = 3.812504;

			WriteString(cosStream.InternalStream, MethodContext.EditConnection(485277));
			WriteString(cosStream.InternalStream, MethodContext.EditConnection(485308));

			WriteString(cosStream.InternalStream, MethodContext.EditConnection(485319));

			// The invariant culture keeps the decimal separator a point whatever the device locale
			// is.
			WriteString(cosStream.InternalStream, String.Format(System.Globalization.CultureInfo.InvariantCulture, MethodContext.EditConnection(485426), rectangle.LLX + 2, rectangle.URY - 25));

			WriteString(cosStream.InternalStream, digitsString);
			WriteString(cosStream.InternalStream, MethodContext.EditConnection(485497));
			// For each character its stored command is written, then its width plus 1.5; for '1'
			// that is 3.125 + 1.5 = 4.625.
			for(int s = 0; s < MethodContext.EditConnection(485534).Length; s++)
			{
				String command = charCommands[MethodContext.EditConnection(485534)[s]];
				WriteString(cosStream.InternalStream, command);
				WriteString(cosStream.InternalStream, String.Format(System.Globalization.CultureInfo.InvariantCulture, MethodContext.EditConnection(485551), (charWidths[MethodContext.EditConnection(485534)[s]]) + 1.5));
			}
			WriteString(cosStream.InternalStream, MethodContext.EditConnection(485602));

			WriteString(cosStream.InternalStream, MethodContext.EditConnection(25140));

			// bottom

			WriteString(cosStream.InternalStream, MethodContext.EditConnection(485609));

			WriteString(cosStream.InternalStream, String.Format(System.Globalization.CultureInfo.InvariantCulture, MethodContext.EditConnection(485426), rectangle.LLX + 2, rectangle.LLY + 5));

			WriteString(cosStream.InternalStream, digitsString);
			WriteString(cosStream.InternalStream, MethodContext.EditConnection(485497));
			for(int s = 0; s < MethodContext.EditConnection(485534).Length; s++)
			{
				String command = charCommands[MethodContext.EditConnection(485534)[s]];
				WriteString(cosStream.InternalStream, command);
				WriteString(cosStream.InternalStream, String.Format(System.Globalization.CultureInfo.InvariantCulture, MethodContext.EditConnection(485551), (charWidths[MethodContext.EditConnection(485534)[s]]) + 1.5));
			}

			WriteString(cosStream.InternalStream, MethodContext.EditConnection(485602));

			WriteString(cosStream.InternalStream, MethodContext.EditConnection(25140));

			// compress stream

			cosStream.InternalStream.Position = 0;
			// The stream is replaced by the RegisterAssembly result and the Filter entry is set to
			// FlateDecode, so these two must stay in step for readers of the stream.
			cosStream.InternalStream = MivaFen.Core.Filters.Filter.RegisterAssembly(cosStream.InternalStream);
			cosStream[MivaFen.Core.PdfNames.Filter] = MivaFen.Core.PdfNames.FlateDecode;
		}
	}
}
