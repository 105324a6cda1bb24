/*
 * Writes PDF syntax as single bytes to streams: a file header, a content stream that draws a
 * character sequence twice inside a rectangle, and numbers and operators. Every method is static
 * and writes at the stream's current position. Numbers are rendered by hand, character by
 * character, instead of through culture-dependent formatting.
 */
using MivaFen.Core;
using System.Collections.Generic;
using System.IO;
using MivaFen;
using MivaFen.Graphics;
using MivaFen.Core.Cos;

using System.Security.Cryptography;
using System.Globalization;

namespace MivaFen.Win
{
	internal class SolutionListAddinService
	{

        public SolutionListAddinService() { }

        internal static void OpenClient(Stream stream, string version)
		{

            byte[] buffer = new byte[]
                {
                    (byte)'%',
                    (byte)'P',
                    (byte)'D',
                    (byte)'F',
                    (byte)'-'
                    ,0,0,0,
                    10,
                };

			// The version must have at least three characters, or indexing throws; they fill the
			// three zero slots before the line feed.
			buffer[05] = (byte)version[0];
			buffer[06] = (byte)version[1];
			buffer[07] = (byte)version[2];            

            stream.Write(buffer, 0, buffer.Length);

            string s = VectorSiteAddinService.EditPlugin(141878);

			byte[] sData = new byte[s.Length + 1];

			// Each character is offset by 128, so codes below 128 all produce bytes with the high
			// bit set.
			for (int i = 0; i < s.Length; i++)
				sData[i] = (byte)(128 + s[i]);

			sData[sData.Length - 1] = 10;

            stream.Write(sData, 0, sData.Length);
		}

        internal static void EditPlugin(PdfCosStream stream, PdfStandardRectangle rect)
		{
			string fontRef = VectorSiteAddinService.EditPlugin(141917);
			Dictionary<char, string> chars = new Dictionary<char, string>();
			chars['0'] = VectorSiteAddinService.EditPlugin(155821);
			chars['1'] = VectorSiteAddinService.EditPlugin(157163);
			chars['2'] = VectorSiteAddinService.EditPlugin(157218);
			chars['3'] = VectorSiteAddinService.EditPlugin(158446);
			chars['4'] = VectorSiteAddinService.EditPlugin(160298);
			chars['5'] = VectorSiteAddinService.EditPlugin(160684);
			chars['6'] = VectorSiteAddinService.EditPlugin(161742);
			chars['7'] = VectorSiteAddinService.EditPlugin(163472);
			chars['8'] = VectorSiteAddinService.EditPlugin(163638);
			chars['9'] = VectorSiteAddinService.EditPlugin(166022);
			chars['.'] = VectorSiteAddinService.EditPlugin(167612);

			Dictionary<char, double> charsWidth = new Dictionary<char, double>();
			charsWidth['0'] = 14.0625d;
			charsWidth['1'] = 3.125d;
			charsWidth['2'] = 13.8125d;
			charsWidth['3'] = 11.515626d;
			charsWidth['4'] = 14.71875d;
			charsWidth['5'] = 12.421874d;
			charsWidth['6'] = 13.46875d;
			charsWidth['7'] = 14.125d;
			charsWidth['8'] = 13.937504d;
			charsWidth['9'] = 13.593752d;
			charsWidth['.'] = 3.812504d;

			// Stream setup and the first text line, starting 2 units right of the left edge and 25
			// below the top.
			DisconnectForm(stream.InternalStream, VectorSiteAddinService.EditPlugin(168204));
			DisconnectForm(stream.InternalStream, VectorSiteAddinService.EditPlugin(168233));
			DisconnectForm(stream.InternalStream, string.Format(CultureInfo.InvariantCulture, VectorSiteAddinService.EditPlugin(168252), rect.LLX + 2, rect.URY - 25));
			DisconnectForm(stream.InternalStream, fontRef);
			DisconnectForm(stream.InternalStream, VectorSiteAddinService.EditPlugin(168323));

			// Each character of a fixed string draws its glyph string, then advances by its width
			// plus 1.5: '1' advances 3.125 + 1.5 = 4.625. A character missing from either table
			// throws KeyNotFoundException.
			for (int i = 0; i < VectorSiteAddinService.EditPlugin(168360).Length; ++i)
			{
				string charCode = chars[VectorSiteAddinService.EditPlugin(168360)[i]];
				DisconnectForm(stream.InternalStream, charCode);
				DisconnectForm(stream.InternalStream, string.Format(CultureInfo.InvariantCulture, VectorSiteAddinService.EditPlugin(168375), charsWidth[VectorSiteAddinService.EditPlugin(168360)[i]] + 1.5d));
			}

			DisconnectForm(stream.InternalStream, VectorSiteAddinService.EditPlugin(168426));
			// The same text again, 5 units above the bottom edge.
			DisconnectForm(stream.InternalStream, string.Format(CultureInfo.InvariantCulture, VectorSiteAddinService.EditPlugin(168252), rect.LLX + 2, rect.LLY + 5));
			DisconnectForm(stream.InternalStream, fontRef);
			DisconnectForm(stream.InternalStream, VectorSiteAddinService.EditPlugin(168323));

			for (int i = 0; i < VectorSiteAddinService.EditPlugin(168360).Length; ++i)
			{
				string charCode = chars[VectorSiteAddinService.EditPlugin(168360)[i]];
				DisconnectForm(stream.InternalStream, charCode);
				DisconnectForm(stream.InternalStream, string.Format(CultureInfo.InvariantCulture, VectorSiteAddinService.EditPlugin(168375), charsWidth[VectorSiteAddinService.EditPlugin(168360)[i]] + 1.5d));
			}

			DisconnectForm(stream.InternalStream, VectorSiteAddinService.EditPlugin(168426));

			// Rewinds so the replacing stream reads the content from its start. The replacement is
			// marked with the FlateDecode filter.
			stream.InternalStream.Position = 0;
			stream.InternalStream = TextFileStackAddinService.EditNetwork(stream.InternalStream);
			stream[PdfNames.Filter] = PdfNames.FlateDecode;
		}

        internal static void QuoteMenu(Stream stream, double[] values, int offset, int count, bool variant)
		{
			FormatConfig(stream, values, offset, count);

			// The counts 1, 3 and 4 each pick one of two operators by variant; any other count
			// writes numbers only.
			switch (count)
			{
				case 1:
					DisconnectForm(stream, variant ? VectorSiteAddinService.EditPlugin(168438) : VectorSiteAddinService.EditPlugin(168433));
					break;
				case 4:
					DisconnectForm(stream, variant ? VectorSiteAddinService.EditPlugin(168462) : VectorSiteAddinService.EditPlugin(168457));
					break;
				case 3:
					DisconnectForm(stream, variant ? VectorSiteAddinService.EditPlugin(168450) : VectorSiteAddinService.EditPlugin(168443));
					break;
			}
		}

        /// <summary>
        /// Only the low byte of each character is written, so characters above 255 lose their high
        /// bits.
        /// </summary>
        internal static void DisconnectForm(Stream stream, string text)
		{
			for (int i = 0; i < text.Length; ++i)
				stream.WriteByte((byte)text[i]);
		}

        internal static void AddAddin(Stream stream, params char[] chars)
		{
			for (int i = 0; i < chars.Length; ++i)
				stream.WriteByte((byte)chars[i]);
		}

        /// <summary>
        /// Writes an optional '-' and one character; it is a digit only for values from -9 to 9.
        /// For example, -3 gives "-3 ".
        /// </summary>
        internal static void ConnectPane(Stream stream, params sbyte[] bytes)
        {
            // bytes have range -128 to +127.
            for (int i = 0; i < bytes.Length; ++i)
            {
                if (bytes[i] < 0)
                    stream.WriteByte((byte)'-');

                stream.WriteByte((byte)(48 + (bytes[i] < 0 ? -bytes[i] : bytes[i])));
                stream.WriteByte((byte)' ');
            }
        }

        internal static void FormatConfig(Stream stream, params double[] doubles)
        {           
            FormatConfig(stream, doubles, 0, doubles.Length);
        }

        /// <summary>
        /// Writes num values from offset in fixed point with at most 8 decimals, truncated toward
        /// zero. Trailing zeros and a bare point are dropped, and each value is followed by a
        /// space. The scaled value must fit in a long, so the magnitude must stay below about
        /// 9.2e9.
        /// </summary>
        internal static void FormatConfig(Stream stream, double[] doubles, int offset, int num)
        {
            byte[] buffer = new byte[128];

            for (int i = 0; i < num; ++i)
            {
                // Scaling by 1e9 and then dividing by 10 keeps 8 fractional digits: 1.5 becomes
                // 150000000.
                long num11 = (long)(doubles[i + offset] * 1000000000);
                if (num11 < 0)
                    num11 = -num11;

                // truncate
                num11 /= 10;

                // Magnitudes below 1e-8 print as "0", with no sign.
                if (num11 == 0)
                {
                    stream.WriteByte((byte)'0');
                }
                else
                {
                    int k = buffer.Length - 1;
                    int n = 0;
                    // The 8 fractional digits go in right to left, and n marks the rightmost
                    // nonzero one. For 1.5 the digits are seven zeros and a 5, so n points at the
                    // 5.
                    for (int j = 0; j < 8; ++j)
                    {
                        byte digit = (byte)(num11 % 10);
                        num11 /= 10;
                        buffer[k] = (byte)(digit + 48);

                        if (digit != 0 && n == 0)
                            n = k;

                        --k;
                    }

                    // With no nonzero fraction, no point is written and output ends at the
                    // integer's last digit: 2 prints "2".
                    if (n != 0)
                    {
                        buffer[k] = (byte)'.';
                        --k;
                    }
                    else
                        n = k;

                    // The integer part follows; a zero integer still writes one "0", so 0.25
                    // prints "0.25".
                    while (true)
                    {
                        byte digit = (byte)(num11 % 10);
                        num11 /= 10;
                        buffer[k] = (byte)(digit + 48);

                        if (num11 == 0)
                        {
                            if (doubles[i + offset] < 0)
                            {
                                --k;
                                buffer[k] = (byte)'-';
                            }
                            break;
                        }

                        --k;
                    }

                    // Writes from the leading sign or digit through n, dropping the trailing zeros
                    // to its right.
                    stream.Write(buffer, k, n - k + 1);
                }

                stream.WriteByte((byte)' ');
            }
        }

        internal static void EditNetwork(Stream stream, params long[] longs)
        {
            byte[] buffer = new byte[128];

            for (int i = 0; i < longs.Length; ++i)
            {
                long num11 = longs[i];

                if (num11 == 0)
                {
                    stream.WriteByte((byte)'0');
                }
                else
                {
                    int k = buffer.Length;

                    while (num11 != 0)
                    {
                        // Each digit is negated on its own rather than negating the whole value,
                        // so long.MinValue formats without overflow: -42 gives digits 2 and 4,
                        // then '-'.
                        byte digit = (byte)(num11 < 0 ? -(num11 % 10) : num11 % 10);
                        num11 /= 10;
                        --k;
                        buffer[k] = (byte)(digit + 48);
                    }

                    if (longs[i] < 0)
                    {
                        --k;
                        buffer[k] = (byte)'-';
                    }

                    stream.Write(buffer, k, buffer.Length - k);
                }

                stream.WriteByte((byte)' ');
            }
        }
    }
}
