/*
 * Serializes numbers and strings as single-byte text into streams that hold PDF content.
 * ReplaceSelection writes a run of values through the fixed-point number writer, then an operator
 * string picked by component count and stroke flag. RebuildRegistry builds a whole content stream
 * from such byte writes placed against a rectangle, then replaces and tags the stream data. Each
 * writer appends at the stream's current position, so calls must come in output order.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Graphics;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace MivaFen.Xamarin.Mac
{
	internal class IconService
	{
		public IconService()
		{
		}

		/// <summary>
		/// Operands are written before the operator; a count other than 1, 3 or 4 writes the
		/// numbers with no operator after them.
		/// </summary>
		internal static void ReplaceSelection(Stream stream, double[] values, int offset, int count, bool stroke)
		{
			IconService.PrintTextFile(stream, values, offset, count);
			switch (count)
			{
			case 1:
				IconService.RegisterOutline(stream, (!stroke) ? BookmarkSet.RegisterOutline(73847) : BookmarkSet.RegisterOutline(73852));
				break;
			case 3:
				IconService.RegisterOutline(stream, (!stroke) ? BookmarkSet.RegisterOutline(73944) : BookmarkSet.RegisterOutline(73951));
				break;
			case 4:
				IconService.RegisterOutline(stream, (!stroke) ? BookmarkSet.RegisterOutline(73893) : BookmarkSet.RegisterOutline(73898));
				break;
			}
		}

		/// <summary>
		/// Each char becomes one byte holding its low 8 bits, so characters above 255 are
		/// truncated, not encoded.
		/// </summary>
		internal static void RegisterOutline(Stream stream, string text)
		{
			byte[] bytes = new byte[text.Length];
			for (int i = 0; i < text.Length; i++)
			{
				bytes[i] = (byte)text[i];
			}
			stream.Write(bytes, 0, bytes.Length);
		}

		internal static void PrintTextFile(Stream stream, params double[] values)
		{
			IconService.PrintTextFile(stream, values, 0, values.Length);
		}

		/// <summary>
		/// Writes values[offset] through values[offset+count-1], each followed by a space,
		/// truncated to 8 fractional digits with trailing zeros dropped. For example, 0.123456789
		/// becomes 12345678 after scaling and dividing, and prints "0.12345678".
		/// </summary>
		internal static void PrintTextFile(Stream stream, double[] values, int offset, int count)
		{
			// Slot 0 holds ASCII '0' for the zero case and slot 1 the space separator; digits are
			// built backwards from the buffer's end.
			byte[] buffer = new byte[128];
			buffer[0] = 48;
			buffer[1] = 32;
			for (int i = 0; i < count; i++)
			{
				// Capping at 1E+09 keeps the product at or below 1E+18, within long range; the cap
				// is written back into the caller's array.
				if (values[i + offset] > 1E+09)
				{
					values[i + offset] = 1E+09;
				}
				long scaled = (long)(values[i + offset] * 1E+09);
				if (scaled < 0L)
				{
					scaled = -scaled;
				}
				scaled /= 10L;
				// After scaling and dividing by 10, the magnitude is in units of 1E-08, so
				// anything smaller prints as a bare "0" with no sign.
				if (scaled == 0L)
				{
					stream.Write(buffer, 0, 1);
				}
				else
				{
					int position = buffer.Length - 1;
					int lastDigit = 0;
					// Eight fraction digits fill positions 127 down to 120; lastDigit keeps the
					// rightmost nonzero one, so the written span ends there and trailing zeros are
					// cut.
					for (int j = 0; j < 8; j++)
					{
						byte digit = (byte)(scaled % 10L);
						scaled /= 10L;
						buffer[position] = (byte)(digit + 48);
						if (digit != 0 && lastDigit == 0)
						{
							lastDigit = position;
						}
						position--;
					}
					// For 1.5, scaled is 150000000, lastDigit is 120, '.' goes at 119 and '1' at
					// 118, printing "1.5"; a zero fraction ends the span at the integer digit
					// instead, so 3.0 prints "3".
					if (lastDigit != 0)
					{
						buffer[position] = 46;
						position--;
					}
					else
					{
						lastDigit = position;
					}
					// At least one integer digit is written, so 0.25 keeps its leading 0; the sign
					// is taken from the original value because scaled was made positive.
					while (true)
					{
						byte digit2 = (byte)(scaled % 10L);
						scaled /= 10L;
						buffer[position] = (byte)(digit2 + 48);
						if (scaled == 0L)
						{
							if (values[i + offset] < 0.0)
							{
								position--;
								buffer[position] = 45;
							}
							break;
						}
						position--;
					}
					stream.Write(buffer, position, lastDigit - position + 1);
				}
				stream.Write(buffer, 1, 1);
			}
		}

		/// <summary>
		/// Writes each long in decimal followed by a space. Digits come from Math.Abs of the
		/// remainder rather than from negating the value, so long.MinValue prints correctly.
		/// </summary>
		internal static void OpenDrive(Stream stream, params long[] values)
		{
			byte[] buffer = new byte[128];
			for (int i = 0; i < values.Length; i++)
			{
				long value = values[i];
				if (value == 0L)
				{
					stream.WriteByte(48);
				}
				else
				{
					int position = buffer.Length;
					while (value != 0L)
					{
						byte digit = (byte)Math.Abs(value % 10L);
						value /= 10L;
						position--;
						buffer[position] = (byte)(digit + 48);
					}
					if (values[i] < 0L)
					{
						position--;
						buffer[position] = 45;
					}
					stream.Write(buffer, position, buffer.Length - position);
				}
				stream.WriteByte(32);
			}
		}

		/// <summary>
		/// Writes a ten-byte header whose bytes 5 to 7 are the first three characters of version,
		/// then a block that starts with byte 37 and offsets each character by 128; both end with
		/// bytes 13 and 10.
		/// </summary>
		internal static void PrintBookmark(Stream stream, string version)
		{
			byte[] header = new byte[]
			{
				37, 80, 68, 70, 45, 0, 0, 0,
				13, 10
			};
			header[5] = (byte)version[0];
			header[6] = (byte)version[1];
			header[7] = (byte)version[2];
			byte[] headerBytes = header;
			stream.Write(headerBytes, 0, headerBytes.Length);
			string marker = BookmarkSet.RegisterOutline(459265);
			byte[] markerBytes = new byte[marker.Length + 3];
			markerBytes[0] = 37;
			for (int i = 0; i < marker.Length; i++)
			{
				markerBytes[i + 1] = (byte)(128 + marker[i]);
			}
			markerBytes[markerBytes.Length - 2] = 13;
			markerBytes[markerBytes.Length - 1] = 10;
			stream.Write(markerBytes, 0, markerBytes.Length);
		}

		/// <summary>
		/// Writes the same glyph run twice, positioned with LLX+2 and URY-25, then with LLX+2 and
		/// LLY+5. Each character of the looked-up string picks a glyph string and an advance of its
		/// width plus 1.5; other characters throw KeyNotFoundException.
		/// </summary>
		internal static void RebuildRegistry(PdfCosStream contentStream, PdfStandardRectangle rectangle)
		{
			string prefix = BookmarkSet.RegisterOutline(459306);
			Dictionary<char, string> glyphs = new Dictionary<char, string>();
			glyphs['0'] = BookmarkSet.RegisterOutline(473210);
			glyphs['1'] = BookmarkSet.RegisterOutline(474552);
			glyphs['2'] = BookmarkSet.RegisterOutline(474607);
			glyphs['3'] = BookmarkSet.RegisterOutline(475835);
			glyphs['4'] = BookmarkSet.RegisterOutline(477687);
			glyphs['5'] = BookmarkSet.RegisterOutline(478073);
			glyphs['6'] = BookmarkSet.RegisterOutline(479131);
			glyphs['7'] = BookmarkSet.RegisterOutline(480861);
			glyphs['8'] = BookmarkSet.RegisterOutline(481027);
			glyphs['9'] = BookmarkSet.RegisterOutline(483411);
			glyphs['.'] = BookmarkSet.RegisterOutline(485001);
			Dictionary<char, double> widths = new Dictionary<char, double>();
			widths['0'] = 14.0625;
			widths['1'] = 3.125;
			widths['2'] = 13.8125;
			widths['3'] = 11.515626;
			widths['4'] = 14.71875;
			widths['5'] = 12.421874;
			widths['6'] = 13.46875;
			widths['7'] = 14.125;
			widths['8'] = 13.937504;
			widths['9'] = 13.593752;
			widths['.'] = 3.812504;
			IconService.RegisterOutline(contentStream.InternalStream, BookmarkSet.RegisterOutline(485593));
			IconService.RegisterOutline(contentStream.InternalStream, BookmarkSet.RegisterOutline(485624));
			IconService.RegisterOutline(contentStream.InternalStream, BookmarkSet.RegisterOutline(485635));
			IconService.RegisterOutline(contentStream.InternalStream, string.Format(CultureInfo.InvariantCulture, BookmarkSet.RegisterOutline(485742), rectangle.LLX + 2.0, rectangle.URY - 25.0));
			IconService.RegisterOutline(contentStream.InternalStream, prefix);
			IconService.RegisterOutline(contentStream.InternalStream, BookmarkSet.RegisterOutline(485813));
			for (int i = 0; i < BookmarkSet.RegisterOutline(485850).Length; i++)
			{
				string glyph = glyphs[BookmarkSet.RegisterOutline(485850)[i]];
				IconService.RegisterOutline(contentStream.InternalStream, glyph);
				IconService.RegisterOutline(contentStream.InternalStream, string.Format(CultureInfo.InvariantCulture, BookmarkSet.RegisterOutline(485867), widths[BookmarkSet.RegisterOutline(485850)[i]] + 1.5));
			}
			IconService.RegisterOutline(contentStream.InternalStream, BookmarkSet.RegisterOutline(485918));
			IconService.RegisterOutline(contentStream.InternalStream, BookmarkSet.RegisterOutline(25456));
			IconService.RegisterOutline(contentStream.InternalStream, BookmarkSet.RegisterOutline(485925));
			IconService.RegisterOutline(contentStream.InternalStream, string.Format(CultureInfo.InvariantCulture, BookmarkSet.RegisterOutline(485742), rectangle.LLX + 2.0, rectangle.LLY + 5.0));
			IconService.RegisterOutline(contentStream.InternalStream, prefix);
			IconService.RegisterOutline(contentStream.InternalStream, BookmarkSet.RegisterOutline(485813));
			for (int j = 0; j < BookmarkSet.RegisterOutline(485850).Length; j++)
			{
				string glyph2 = glyphs[BookmarkSet.RegisterOutline(485850)[j]];
				IconService.RegisterOutline(contentStream.InternalStream, glyph2);
				IconService.RegisterOutline(contentStream.InternalStream, string.Format(CultureInfo.InvariantCulture, BookmarkSet.RegisterOutline(485867), widths[BookmarkSet.RegisterOutline(485850)[j]] + 1.5));
			}
			IconService.RegisterOutline(contentStream.InternalStream, BookmarkSet.RegisterOutline(485918));
			IconService.RegisterOutline(contentStream.InternalStream, BookmarkSet.RegisterOutline(25456));
			// Rewinds to the start before Filter.DeleteProcess, whose result replaces the stream
			// data; the Filter entry is then set to FlateDecode.
			contentStream.InternalStream.Position = 0L;
			contentStream.InternalStream = Filter.DeleteProcess(contentStream.InternalStream);
			contentStream[PdfNames.Filter] = PdfNames.FlateDecode;
		}
	}
}
