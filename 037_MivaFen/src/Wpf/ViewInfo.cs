/*
 * Writes the text pieces that PDF file headers and content streams are built from. Numbers go to a
 * stream as ASCII decimals, each followed by a space. BatchBuild writes doubles with up to eight
 * fraction digits and no trailing zeros, SortOutline writes longs, and QuoteSymbol follows a run
 * of doubles with an operator chosen by how many there are. CloneMenu writes a string one byte per
 * character, and the other methods use it for operators. FindView writes the file's opening lines;
 * EnableNetwork fills a content stream with a label written twice and then filters it.
 */
namespace MivaFen.Wpf
{
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using MivaFen.Core;
    using MivaFen.Core.Cos;
    using MivaFen.Core.Filters;
    using MivaFen.Graphics;

    internal class ViewInfo
    {
        /// <summary>
        /// Writes colorHandle numbers starting at index valuesAvailable, then an operator for
        /// counts 1, 3 and 4 only, choosing one of two strings by timerDisposed; any other count
        /// writes just the numbers.
        /// </summary>
        internal static void QuoteSymbol(Stream userDataAvailable, double[] userDataInitialized, int valuesAvailable, int colorHandle, bool timerDisposed)
        {
            BatchBuild(userDataAvailable, userDataInitialized, valuesAvailable, colorHandle);
            switch (colorHandle)
            {
                case 0:
                case 2:
                case 5:
                    return;
                case 1:
                    CloneMenu(userDataAvailable, timerDisposed ? VectorContext.CloneMenu(76474) : VectorContext.CloneMenu(76469));
                    return;
                case 3:
                    CloneMenu(userDataAvailable, timerDisposed ? VectorContext.CloneMenu(76573) : VectorContext.CloneMenu(76566));
                    return;
                case 4:
                    CloneMenu(userDataAvailable, timerDisposed ? VectorContext.CloneMenu(76520) : VectorContext.CloneMenu(76515));
                    return;
            }
        }

        internal static void CloneMenu(Stream userDataAvailable, string userDataInitialized)
        {
            var data = new byte[userDataInitialized.Length];

            for (int index = 0; index < userDataInitialized.Length; index++)
            {
                // The cast keeps only each character's low byte, so only characters up to 255 come
                // out unchanged.
                data[index] = (byte)userDataInitialized[index];
            }

            userDataAvailable.Write(data, 0, data.Length);
        }

        internal static void BatchBuild(Stream userDataAvailable, params double[] userDataInitialized)
        {
            BatchBuild(userDataAvailable, userDataInitialized, 0, userDataInitialized.Length);
        }

        internal static void BatchBuild(Stream userDataAvailable, double[] userDataInitialized, int valuesAvailable, int colorHandle)
        {
            // Digits are built right to left from the end of this buffer; data[0] holds the '0'
            // written for zero and data[1] the space written after every number.
            byte[] data = new byte[128];
            data[0] = 48;
            data[1] = 32;

            for (int item = 0; item < colorHandle; item++)
            {
                // Only the positive side is capped, and the cap is written back into the caller's
                // array.
                if (userDataInitialized[item + valuesAvailable] > 1000000000)
                {
                    userDataInitialized[item + valuesAvailable] = 1000000000;
                }

                // Scaling by 1e9 and then dividing by 10 keeps eight fraction digits, truncated
                // toward zero: 1.25 becomes 125000000.
                long valuesFirst = (long)(userDataInitialized[item + valuesAvailable] * 1000000000);

                if (valuesFirst < 0)
                {
                    valuesFirst = -valuesFirst;
                }

                valuesFirst /= 10;

                // Magnitudes below 1e-8 reach zero here and are written as a single '0'.
                if (valuesFirst != 0)
                {
                    int index = data.Length - 1;
                    int zeroIndex = 0;

                    // The eight fraction digits go in first, and zeroIndex marks the rightmost
                    // nonzero one so that trailing zeros are cut; for 1.25 the digits
                    // 0,0,0,0,0,0,5,2 fill data[127] down to data[120], and zeroIndex is 121.
                    for (int i = 0; i < 8; i++)
                    {
                        byte valueRem = (byte)(valuesFirst % 10);
                        valuesFirst /= 10;
                        data[index] = (byte)(valueRem + 48);

                        if (valueRem != 0 && zeroIndex == 0)
                        {
                            zeroIndex = index;
                        }

                        index--;
                    }

                    // With any nonzero fraction digit a '.' goes before them; for a whole number
                    // such as 3, zeroIndex moves to the integer's last digit so no fraction is
                    // written.
                    if (zeroIndex != 0)
                    {
                        data[index] = 46;
                        index--;
                    }
                    else
                    {
                        zeroIndex = index;
                    }

                    // At least one integer digit is always written, so 0.5 keeps its leading 0;
                    // the sign is tested on the original value.
                    while (true)
                    {
                        byte valueRem = (byte)(valuesFirst % 10);
                        valuesFirst /= 10;
                        data[index] = (byte)(valueRem + 48);

                        if (valuesFirst == 0)
                        {
                            if (userDataInitialized[item + valuesAvailable] < 0)
                            {
                                index--;
                                data[index] = 45;
                            }

                            break;
                        }

                        index--;
                    }

                    // Writes from the sign or first digit through zeroIndex: for 1.25, data[118]
                    // to data[121] give 1.25.
                    userDataAvailable.Write(data, index, zeroIndex - index + 1);
                }
                else
                {
                    userDataAvailable.Write(data, 0, 1);
                }

                userDataAvailable.Write(data, 1, 1);
            }
        }

        /// <summary>
        /// Writes each long as decimal digits followed by a space, and zero as a single '0'.
        /// </summary>
        internal static void SortOutline(Stream userDataAvailable, params long[] userDataInitialized)
        {
            byte[] tempBuffer = new byte[128];

            for (int item = 0; item < userDataInitialized.Length; item++)
            {
                long itemValue = userDataInitialized[item];

                if (itemValue != 0)
                {
                    int index = tempBuffer.Length;

                    while (itemValue != 0)
                    {
                        // Taking the absolute value of each remainder, rather than negating the
                        // number first, keeps long.MinValue correct; -42 yields remainders -2 and
                        // -4, stored as 2 then 4 before the sign is added.
                        byte valueRem = (byte)System.Math.Abs(itemValue % 10);
                        itemValue /= 10;
                        index--;
                        tempBuffer[index] = (byte)(valueRem + 48);
                    }

                    if (userDataInitialized[item] < 0)
                    {
                        index--;
                        tempBuffer[index] = 45;
                    }

                    userDataAvailable.Write(tempBuffer, index, tempBuffer.Length - index);
                }
                else
                {
                    userDataAvailable.WriteByte(48);
                }

                userDataAvailable.WriteByte(32);
            }
        }

        internal static void FindView(Stream userDataAvailable, string userDataInitialized)
        {
            // Fixed first line whose bytes 5 to 7 are replaced by the first three characters of
            // the version string, which must have at least three.
            var data = new byte[] { 37, 80, 68, 70, 45, 0, 0, 0, 13, 10 };
            data[5] = (byte)userDataInitialized[0];
            data[6] = (byte)userDataInitialized[1];
            data[7] = (byte)userDataInitialized[2];
            userDataAvailable.Write(data, 0, data.Length);

            string binMarker = VectorContext.CloneMenu(460192);
            var btmpdata = new byte[binMarker.Length + 3];
            btmpdata[0] = 37;

            for (int i = 0; i < binMarker.Length; i++)
            {
                // Adding 128 puts every marker byte in the upper half of the byte range.
                btmpdata[i + 1] = (byte)(128 + binMarker[i]);
            }

            // Ends the marker line with the same two closing bytes as the first line.
            btmpdata[btmpdata.Length - 2] = 13;
            btmpdata[btmpdata.Length - 1] = 10;
            userDataAvailable.Write(btmpdata, 0, btmpdata.Length);
        }

        /// <summary>
        /// Writes the label VectorContext.CloneMenu(486777) twice into the content stream, using
        /// coordinates near the top and bottom left of the rectangle, then replaces the stream with
        /// its filtered form.
        /// </summary>
        internal static void EnableNetwork(PdfCosStream userDataAvailable, PdfStandardRectangle userDataInitialized)
        {
            string contentStreamStart = VectorContext.CloneMenu(460233);
            // Each label character maps to the string written for it and to a width; a label
            // character outside these eleven keys throws KeyNotFoundException.
            var code = new Dictionary<char, string>();
            code['0'] = VectorContext.CloneMenu(474137);
            code['1'] = VectorContext.CloneMenu(475479);
            code['2'] = VectorContext.CloneMenu(475534);
            code['3'] = VectorContext.CloneMenu(476762);
            code['4'] = VectorContext.CloneMenu(478614);
            code['5'] = VectorContext.CloneMenu(479000);
            code['6'] = VectorContext.CloneMenu(480058);
            code['7'] = VectorContext.CloneMenu(481788);
            code['8'] = VectorContext.CloneMenu(481954);
            code['9'] = VectorContext.CloneMenu(484338);
            code['.'] = VectorContext.CloneMenu(485928);

            var width = new Dictionary<char, double>();
            width['0'] = 14.0625;
            width['1'] = 3.125;
            width['2'] = 13.8125;
            width['3'] = 11.515626;
            width['4'] = 14.718750;
            width['5'] = 12.421874;
            width['6'] = 13.468750;
            width['7'] = 14.125;
            width['8'] = 13.9375039;
            width['9'] = 13.593752;
            width['.'] = 3.8125039;

            CloneMenu(userDataAvailable.InternalStream, VectorContext.CloneMenu(486520));
            CloneMenu(userDataAvailable.InternalStream, VectorContext.CloneMenu(486551));
            CloneMenu(userDataAvailable.InternalStream, VectorContext.CloneMenu(486562));
            // Invariant culture keeps '.' as the decimal separator; the coordinates passed are 2
            // right of the left edge and 25 below the top edge.
            CloneMenu(userDataAvailable.InternalStream, string.Format(CultureInfo.InvariantCulture, VectorContext.CloneMenu(486669), userDataInitialized.LLX + 2, userDataInitialized.URY - 25));
            CloneMenu(userDataAvailable.InternalStream, contentStreamStart);
            CloneMenu(userDataAvailable.InternalStream, VectorContext.CloneMenu(486740));

            for (int i = 0; i < VectorContext.CloneMenu(486777).Length; i++)
            {
                string markerCode = code[VectorContext.CloneMenu(486777)[i]];
                CloneMenu(userDataAvailable.InternalStream, markerCode);
                // Each character's string is followed by its width plus 1.5, formatted: '1' gives
                // 4.625.
                CloneMenu(userDataAvailable.InternalStream, string.Format(CultureInfo.InvariantCulture, VectorContext.CloneMenu(486794), width[VectorContext.CloneMenu(486777)[i]] + 1.5));
            }

            CloneMenu(userDataAvailable.InternalStream, VectorContext.CloneMenu(486845));
            CloneMenu(userDataAvailable.InternalStream, VectorContext.CloneMenu(24487));
            CloneMenu(userDataAvailable.InternalStream, VectorContext.CloneMenu(486852));
            // Second copy, same left offset, 5 above the bottom edge.
            CloneMenu(userDataAvailable.InternalStream, string.Format(CultureInfo.InvariantCulture, VectorContext.CloneMenu(486669), userDataInitialized.LLX + 2, userDataInitialized.LLY + 5));
            CloneMenu(userDataAvailable.InternalStream, contentStreamStart);
            CloneMenu(userDataAvailable.InternalStream, VectorContext.CloneMenu(486740));

            for (int i = 0; i < VectorContext.CloneMenu(486777).Length; i++)
            {
                string markerCode = code[VectorContext.CloneMenu(486777)[i]];
                CloneMenu(userDataAvailable.InternalStream, markerCode);
                CloneMenu(userDataAvailable.InternalStream, string.Format(CultureInfo.InvariantCulture, VectorContext.CloneMenu(486794), width[VectorContext.CloneMenu(486777)[i]] + 1.5));
            }

            CloneMenu(userDataAvailable.InternalStream, VectorContext.CloneMenu(486845));
            CloneMenu(userDataAvailable.InternalStream, VectorContext.CloneMenu(24487));

            // Rewinding puts the stream at the start of the content just written before
            // Filter.ProcessBuilder takes it.
            userDataAvailable.InternalStream.Position = 0;
            userDataAvailable.InternalStream = Filter.ProcessBuilder(userDataAvailable.InternalStream);
            // The Filter entry is set to FlateDecode to match the replaced stream.
            userDataAvailable[PdfNames.Filter] = PdfNames.FlateDecode;
        }
    }
}
