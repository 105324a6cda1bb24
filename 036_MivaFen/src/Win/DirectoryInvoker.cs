/*
 * Writes content as single-byte text into streams. ConnectActivity sends strings, keeping the low
 * byte of each char. RegisterClient writes decimals with up to eight fractional digits, and
 * OrderDockingPane writes whole numbers. Both numeric writers put one space after each number, so
 * consecutive calls give space-separated operands. InsertMethod writes a run of numbers and then
 * one of two strings chosen by how many numbers there were. SelectSolution writes the file header
 * and a comment line. DisconnectMemory writes a block of fixed and per-character strings into a
 * PdfCosStream, then swaps in a filtered stream and sets its Filter entry.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Core.Security;
using MivaFen.Graphics;

namespace MivaFen.Win
{
    internal class DirectoryInvoker
    {
        public DirectoryInvoker()
        {
        }

        /// <summary>
        /// Writes propStoreHeader values of lastPath starting at index wrapperCount. Counts 1, 3
        /// and 4 then append one of two ConnectActivity strings, with handlerHandle choosing which
        /// one. A count of 2, or any other count, writes the numbers alone. For example, a count of
        /// 3 over {1, 0.5, 0} writes "1 0.5 0 " followed by one of the two case-3 strings.
        /// </summary>
        internal static void InsertMethod(Stream lastFont, double[] lastPath, int wrapperCount, int propStoreHeader, bool handlerHandle)
        {
            RegisterClient(lastFont, lastPath, wrapperCount, propStoreHeader);
            switch (propStoreHeader)
            {
                default:
                    return;
                case 1:
                    {
                        Stream target = lastFont;
                        string operatorText;
                        if (!handlerHandle)
                        {
                            operatorText = ActivatorEditor.ConnectActivity(76986);
                        }
                        else
                        {
                            operatorText = ActivatorEditor.ConnectActivity(76991);
                        }

                        ConnectActivity(target, operatorText);
                        return;
                    }
                case 3:
                    ConnectActivity(lastFont, handlerHandle ? ActivatorEditor.ConnectActivity(77090) : ActivatorEditor.ConnectActivity(77083));
                    return;
                case 4:
                    ConnectActivity(lastFont, handlerHandle ? ActivatorEditor.ConnectActivity(77037) : ActivatorEditor.ConnectActivity(77032));
                    return;
                case 2:
                    break;
            }
        }

        /// <summary>
        /// Each char is cast to one byte, so characters up to 255 pass unchanged and higher ones
        /// keep only their low 8 bits. The result goes out in a single Write call, and an empty
        /// string gives a zero-length write.
        /// </summary>
        internal static void ConnectActivity(Stream lastFont, string lastPath)
        {
            var connectActivity = new byte[lastPath.Length];
            var index = 0;
            while (index < lastPath.Length)
            {
                connectActivity[index] = (byte)lastPath[index];
                index++;
            }

            lastFont.Write(connectActivity, 0, connectActivity.Length);
        }

        /// <summary>
        /// Writes every value in the array, starting at index 0.
        /// </summary>
        internal static void RegisterClient(Stream lastFont, params double[] lastPath) => RegisterClient(lastFont, lastPath, 0, lastPath.Length);

        /// <summary>
        /// Writes each selected value in fixed-point form with at most eight decimals and no
        /// trailing zeros, followed by a space. The value is scaled by 1e9, made positive and
        /// divided by 10, which gives its magnitude in units of 1e-8. Digits past the eighth
        /// decimal are truncated, not rounded. Digits are built right to left at the end of the
        /// 128-byte buffer. The longest output is about 20 bytes, so bytes 0 and 1 keep the zero
        /// and space used for the short cases.
        /// </summary>
        internal static void RegisterClient(Stream lastFont, double[] lastPath, int wrapperCount, int propStoreHeader)
        {
            byte[] buffer = new byte[128];
            buffer[0] = 48; // 0
            buffer[1] = 32; // ' ' //add space
            for (int i = 0; i < propStoreHeader; i++)
            {
                // Values above 1e9 are capped in the caller's array itself, not in a copy. The cap
                // keeps value * 1e9 at or below 1e18, within the range of long.
                if (lastPath[i + wrapperCount] > 1e9)
                {
                    lastPath[i + wrapperCount] = 1e9;
                }

                long integerPart = (long)(lastPath[i + wrapperCount] * 1e9);
                if (integerPart < 0)
                {
                    integerPart = -integerPart;
                }

                integerPart /= 10;
                // A magnitude below 1e-8 becomes zero at this point and prints as a bare 0, with
                // no sign.
                if (integerPart == 0)
                {
                    lastFont.Write(buffer, 0, 1);
                }
                else
                {
                    var start = buffer.Length - 1;
                    var end = 0;
                    // Takes exactly eight fractional digits, from buffer[127] down to buffer[120].
                    // end marks the rightmost nonzero digit, so trailing zeros fall outside the
                    // written range. For 1.25 the scaled value is 125000000, the digits come out
                    // as 0,0,0,0,0,0,5,2, and end lands on the 5 at index 121.
                    for (var digitIndex = 0; digitIndex < 8; digitIndex++)
                    {
                        var digit = (byte)(integerPart % 10);
                        integerPart /= 10;
                        buffer[start] = (byte)(digit + 48);
                        if (digit != 0 && end == 0)
                        {
                            end = start;
                        }

                        start--;
                    }

                    // A nonzero fraction gets a point at index 119, with the integer digits to its
                    // left. A whole number gets no point, and end moves to 119 so the write stops
                    // after the last integer digit.
                    if (end != 0)
                    {
                        buffer[start] = 46; // '.'
                        start--;
                    }
                    else
                    {
                        end = start;
                    }

                    // Writes at least one integer digit, so 0.5 prints as 0.5, and adds a minus
                    // sign if the original value was negative. Continuing the 1.25 case, the 1
                    // goes to index 118 and the write covers 118 to 121, giving 1.25. For -3 it
                    // covers 118 to 119, giving -3.
                    while (true)
                    {
                        var digit = (byte)(integerPart % 10);
                        integerPart /= 10;
                        buffer[start] = (byte)(digit + 48);
                        if (integerPart == 0)
                        {
                            if (lastPath[i + wrapperCount] < 0)
                            {
                                start--;
                                buffer[start] = 45; // '-'
                            }

                            break;
                        }

                        start--;
                    }

                    lastFont.Write(buffer, start, end - start + 1);
                }
                // add space
                lastFont.Write(buffer, 1, 1);
            }
        }

        /// <summary>
        /// Writes each long in plain decimal followed by a space. Each remainder is negated on its
        /// own instead of negating the whole value, so long.MinValue converts without overflow. For
        /// -42 the remainders -2 and -4 become 2 and 4, placed right to left, and then a minus sign
        /// goes in front. Zero writes a single 0, and an empty array writes nothing.
        /// </summary>
        internal static void OrderDockingPane(Stream lastFont, params long[] lastPath)
        {
            byte[] buffer = new byte[128];
            for (int i = 0; i < lastPath.Length; i++)
            {
                long integerPart = lastPath[i];
                if (integerPart == 0)
                {
                    lastFont.WriteByte((byte)'0');
                }
                else
                {
                    var start = buffer.Length;
                    while (integerPart != 0)
                    {
                        var digit = (byte)(integerPart < 0 ? -(integerPart % 10) : integerPart % 10);
                        integerPart /= 10;
                        start--;
                        buffer[start] = (byte)(digit + 48);
                    }

                    if (lastPath[i] < 0)
                    {
                        start--;
                        buffer[start] = 45; // '-'
                    }

                    lastFont.Write(buffer, start, buffer.Length - start);
                }
                // add space
                lastFont.WriteByte((byte)' ');
            }
        }

        /// <summary>
        /// Writes a ten-byte header whose bytes 5 to 7 are the first three characters of lastPath,
        /// then a comment line. lastPath needs at least three characters, or the string indexer
        /// throws IndexOutOfRangeException.
        /// </summary>
        internal static void SelectSolution(Stream lastFont, string lastPath)
        {
            // write header
            byte[] startInitialization = new byte[] { 0x25, 0x50, 0x44, 0x46, 0x2D, 0, 0, 0, 0x0D, 0x0A };
            startInitialization[5] = (byte)lastPath[0];
            startInitialization[6] = (byte)lastPath[1];
            startInitialization[7] = (byte)lastPath[2];
            byte[] startDone = startInitialization;
            lastFont.Write(startDone, 0, startDone.Length);

            // write binary detection comment
            string connectSuggestion = ActivatorEditor.ConnectActivity(493408);
            // The buffer holds the leading byte, one byte per character, and the same two closing
            // bytes as the header, which is why it is three longer than the string.
            byte[] connectInteger = new byte[connectSuggestion.Length + 3];
            connectInteger[0] = 0x25; // %
            int connectErrorMiscellany = 0;
            while (connectErrorMiscellany < connectSuggestion.Length)
            {
                // Adding 128 moves every character below 128 into the upper half of the byte
                // range. Characters of 128 and above wrap around in the byte cast.
                connectInteger[connectErrorMiscellany + 1] = (byte)(128 + connectSuggestion[connectErrorMiscellany]);
                connectErrorMiscellany++;
            }

            connectInteger[connectInteger.Length - 2] = 0x0D;
            connectInteger[connectInteger.Length - 1] = 0x0A;
            lastFont.Write(connectInteger, 0, connectInteger.Length);
        }

        /// <summary>
        /// Writes the same sequence at two positions taken from lastPath: (LLX + 2, URY - 25) and
        /// then (LLX + 2, LLY + 5), each preceded by fixed strings. For each character of the
        /// ConnectActivity(519993) string, it writes the string mapped to that character and then a
        /// formatted number. That number is the character's threadSize value plus 1.5; for '1' it
        /// is 3.125 + 1.5 = 4.625. A character other than 0-9 or '.' throws KeyNotFoundException.
        /// </summary>
        internal static void DisconnectMemory(PdfCosStream lastFont, PdfStandardRectangle lastPath)
        {
            var _digits = ActivatorEditor.ConnectActivity(493449);
            Dictionary<char, string> connectSuccess = new Dictionary<char, string>();
            connectSuccess['0'] = ActivatorEditor.ConnectActivity(507353);
            connectSuccess['1'] = ActivatorEditor.ConnectActivity(508695);
            connectSuccess['2'] = ActivatorEditor.ConnectActivity(508750);
            connectSuccess['3'] = ActivatorEditor.ConnectActivity(509978);
            connectSuccess['4'] = ActivatorEditor.ConnectActivity(511830);
            connectSuccess['5'] = ActivatorEditor.ConnectActivity(512216);
            connectSuccess['6'] = ActivatorEditor.ConnectActivity(513274);
            connectSuccess['7'] = ActivatorEditor.ConnectActivity(515004);
            connectSuccess['8'] = ActivatorEditor.ConnectActivity(515170);
            connectSuccess['9'] = ActivatorEditor.ConnectActivity(517554);
            connectSuccess['.'] = ActivatorEditor.ConnectActivity(519144);

            Dictionary<char, double> threadSize = new Dictionary<char, double>();
            threadSize['0'] = 14.0625;
            threadSize['1'] = 3.125;
            threadSize['2'] = 13.8125;
            threadSize['3'] = 11.515626;
            threadSize['4'] = 14.71875;
            threadSize['5'] = 12.421874;
            threadSize['6'] = 13.46875;
            threadSize['7'] = 14.125;
            threadSize['8'] = 13.937504;
            threadSize['9'] = 13.593752;
            threadSize['.'] = 3.812504;

            ConnectActivity(lastFont.InternalStream, ActivatorEditor.ConnectActivity(519736));
            ConnectActivity(lastFont.InternalStream, ActivatorEditor.ConnectActivity(519767));
            ConnectActivity(lastFont.InternalStream, ActivatorEditor.ConnectActivity(519778));
            ConnectActivity(lastFont.InternalStream, string.Format(CultureInfo.InvariantCulture, ActivatorEditor.ConnectActivity(519885), lastPath.LLX + 2, lastPath.URY - 25));
            ConnectActivity(lastFont.InternalStream, _digits);
            ConnectActivity(lastFont.InternalStream, ActivatorEditor.ConnectActivity(519956));
            int i = 0;
            string connectViewValue;
            while (i < ActivatorEditor.ConnectActivity(519993).Length)
            {
                connectViewValue = connectSuccess[ActivatorEditor.ConnectActivity(519993)[i]];
                ConnectActivity(lastFont.InternalStream, connectViewValue);
                ConnectActivity(lastFont.InternalStream, string.Format(CultureInfo.InvariantCulture, ActivatorEditor.ConnectActivity(520010), threadSize[ActivatorEditor.ConnectActivity(519993)[i]] + 1.5));
                i++;
            }

            ConnectActivity(lastFont.InternalStream, ActivatorEditor.ConnectActivity(520061));
            ConnectActivity(lastFont.InternalStream, ActivatorEditor.ConnectActivity(26255));
            ConnectActivity(lastFont.InternalStream, ActivatorEditor.ConnectActivity(520068));
            ConnectActivity(lastFont.InternalStream, string.Format(CultureInfo.InvariantCulture, ActivatorEditor.ConnectActivity(519885), lastPath.LLX + 2, lastPath.LLY + 5));
            ConnectActivity(lastFont.InternalStream, _digits);
            ConnectActivity(lastFont.InternalStream, ActivatorEditor.ConnectActivity(519956));
            int j = 0;
            while (j < ActivatorEditor.ConnectActivity(519993).Length)
            {
                string connectFixIntegerUsage = connectSuccess[ActivatorEditor.ConnectActivity(519993)[j]];
                ConnectActivity(lastFont.InternalStream, connectFixIntegerUsage);
                ConnectActivity(lastFont.InternalStream, string.Format(CultureInfo.InvariantCulture, ActivatorEditor.ConnectActivity(520010), threadSize[ActivatorEditor.ConnectActivity(519993)[j]] + 1.5));
                j++;
            }

            ConnectActivity(lastFont.InternalStream, ActivatorEditor.ConnectActivity(520061));
            ConnectActivity(lastFont.InternalStream, ActivatorEditor.ConnectActivity(26255));
            // The writes above leave the position at the end, so it is reset to 0 before the
            // stream goes to Filter.FindComponent. The returned stream replaces InternalStream,
            // and the Filter entry is then set to FlateDecode.
            lastFont.InternalStream.Position = 0;
            lastFont.InternalStream = Filter.FindComponent(lastFont.InternalStream);
            lastFont[PdfNames.Filter] = PdfNames.FlateDecode;
        }
    }
}
