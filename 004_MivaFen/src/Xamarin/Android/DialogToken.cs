/*
 * Writes numbers and text as raw bytes into a Stream for PDF output. Doubles are printed with at
 * most eight truncated fraction digits and integers as plain digits, and each number is followed
 * by one separator byte. Strings are written one byte per char. ListPath pairs the number writer
 * with a suffix string picked by value count and flag. JoinAction writes two header lines, and
 * OpenMenuItem draws a digit string twice into a PdfCosStream before replacing its content with
 * the ShowForm result and tagging it FlateDecode.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;

using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;

namespace MivaFen.Xamarin.Android
{
    internal class DialogToken
    {
        #region Utils

        /// <summary>
        /// Writes lineInstance values of nextReason starting at captionPosition, then a suffix
        /// looked up from OutlineDictionary; the suffix depends on the count and on
        /// variableCollection.
        /// </summary>
        internal static void ListPath(Stream lastNode, double[] nextReason, int captionPosition, int lineInstance, bool variableCollection)
        {
            ClearMenu(lastNode, nextReason, captionPosition, lineInstance);

            // Only counts 1, 3 and 4 get a suffix; for example, a count of 2 writes just the two
            // numbers.
            switch (lineInstance)
            {
                case 1:
                    System.IO.Stream stream = lastNode;
                    string colorOperator;

                    if (!variableCollection)
                    {
                        colorOperator = OutlineDictionary.DetachAction(73068);
                    }
                    else
                    {
                        colorOperator = OutlineDictionary.DetachAction(73073);
                    }

                    DialogToken.DetachAction(stream, colorOperator);
                    break;
                case 3:
                    DialogToken.DetachAction(lastNode, variableCollection ? OutlineDictionary.DetachAction(73172) : OutlineDictionary.DetachAction(73165));
                    break;
                case 4:
                    DialogToken.DetachAction(lastNode, variableCollection ? OutlineDictionary.DetachAction(73119) : OutlineDictionary.DetachAction(73114));
                    break;
            }
        }

        /// <summary>
        /// Writes one byte per char, taking each char's low 8 bits, with no length prefix or
        /// terminator.
        /// </summary>
        internal static void DetachAction(Stream lastNode, string nextReason)
        {
            byte[] array = new byte[nextReason.Length];
            for (int i = 0; i < nextReason.Length; i++)
            {
                array[i] = (byte)nextReason[i];
            }
            lastNode.Write(array, 0, array.Length);
        }

        /// <summary>
        /// Convenience form that writes every value in the array, from index 0.
        /// </summary>
        internal static void ClearMenu(Stream lastNode, params double[] nextReason)
        {
            ClearMenu(lastNode, nextReason, 0, nextReason.Length);
        }

        /// <summary>
        /// Formats each double by scaling it to an integer, then building its digits right to left
        /// at the end of a 128-byte buffer. Index 0 holds the byte written for a zero value, and
        /// index 1 holds the separator written after every number.
        /// </summary>
        internal static void ClearMenu(Stream lastNode, double[] nextReason, int captionPosition, int lineInstance)
        {
            byte[] array = new byte[128];
            array[0] = 48;
            array[1] = 32;

            for (int i = 0; i < lineInstance; i++)
            {
                // Clamping happens in place, so the caller's array is changed. It keeps the scaled
                // value within long range: 1e9 * 1e9 = 1e18.
                if (nextReason[i + captionPosition] > 1000000000.0)
                {
                    nextReason[i + captionPosition] = 1000000000.0;
                }

                // The value is scaled by 1e9 and then divided by 10, which leaves eight fraction
                // digits, truncated. For example, 1.5 becomes 1500000000 and then 150000000.
                var remainder = (long)(nextReason[i + captionPosition] * 1000000000.0);

                if (remainder < 0L)
                {
                    remainder = -remainder;
                }

                remainder /= 10L;

                // Magnitudes below 1e-8 collapse to zero here and print as the single zero byte,
                // with no sign.
                if (remainder == 0L)
                {
                    lastNode.Write(array, 0, 1);
                }
                else
                {
                    int num = array.Length - 1;
                    int num2 = 0;

                    // Emits exactly eight fraction digits. num2 marks the first nonzero digit seen
                    // from the right, so trailing zeros fall outside the written range. For
                    // 150000000, the '5' lands at index 120.
                    for (int j = 0; j < 8; j++)
                    {
                        byte b = (byte)(remainder % 10L);
                        remainder /= 10L;
                        array[num] = (byte)(b + 48);

                        if (b != 0 && num2 == 0)
                        {
                            num2 = num;
                        }
                        num--;
                    }

                    // When every fraction digit is zero, no point is written and the range ends
                    // just before the integer part. For example, 2.0 prints as "2".
                    if (num2 != 0)
                    {
                        array[num] = 46;
                        num--;
                    }
                    else
                    {
                        num2 = num;
                    }

                    // Integer digits are written until the remainder is zero, so at least one
                    // digit is always produced. For example, 0.5 prints as "0.5". A minus sign is
                    // added for negative inputs.
                    while (true)
                    {
                        byte b = (byte)(remainder % 10L);
                        remainder /= 10L;
                        array[num] = (byte)(b + 48);

                        if (remainder == 0L)
                        {
                            if (!(nextReason[i + captionPosition] < 0.0))
                            {
                                break;
                            }

                            num--;
                            array[num] = 45;
                            break;
                        }
                        num--;
                    }

                    // Writes from the leftmost byte through num2. For 1.5, that is indices 118 to
                    // 120, giving "1.5".
                    lastNode.Write(array, num, num2 - num + 1);
                }
                lastNode.Write(array, 1, 1);
            }
        }

        /// <summary>
        /// Writes each long as decimal digits followed by the separator byte.
        /// </summary>
        internal static void PublishWindow(Stream lastNode, params long[] nextReason)
        {
            byte[] array = new byte[128];
            for (int i = 0; i < nextReason.Length; i++)
            {
                long num = nextReason[i];

                if (num == 0L)
                {
                    lastNode.WriteByte(48);
                }
                else
                {
                    int num2 = array.Length;

                    while (num != 0L)
                    {
                        // Each digit's remainder is passed through Math.Abs, so negatives never
                        // need to be negated as a whole. long.MinValue therefore still prints
                        // every digit; the sign is added afterwards.
                        byte b = (byte)System.Math.Abs(num % 10L);
                        num /= 10L;
                        num2 = num2 - 1;
                        array[num2] = (byte)(b + 48);
                    }

                    if (nextReason[i] < 0L)
                    {
                        num2--;
                        array[num2] = 45;
                    }

                    lastNode.Write(array, num2, array.Length - num2);
                }

                lastNode.WriteByte(32);
            }
        }

        #endregion

        #region Write file header

        /// <summary>
        /// Writes a fixed ten-byte line whose bytes 5 to 7 come from the first three chars of
        /// nextReason, so nextReason needs at least three chars.
        /// </summary>
        internal static void JoinAction(Stream lastNode, string nextReason)
        {
            byte[] array = new byte[]{ 37,80,68,70,45, 0, 0, 0, 13, 10 };

            array[5] = (byte)nextReason[0];
            array[6] = (byte)nextReason[1];
            array[7] = (byte)nextReason[2];

            lastNode.Write(array, 0, array.Length);

            // The second line is one fixed leading byte, then the looked-up string with each char
            // shifted up by 128, then bytes 13 and 10.
            string sliderMaximum = OutlineDictionary.DetachAction(458454);
            byte[] array2 = new byte[sliderMaximum.Length + 3];

            array2[0] = 37;

            for (int i = 0;i<sliderMaximum.Length;i++)
            {
                // Adding 128 places every char below 128 into the high byte range.
                array2[i + 1] = (byte)(128 + sliderMaximum[i]);
            }
            array2[array2.Length - 2] = 13;
            array2[array2.Length - 1] = 10;

            lastNode.Write(array2, 0, array2.Length);
        }

        #endregion

        /// <summary>
        /// Builds per-char lookup tables for the digits and '.', then writes the same run of text
        /// twice: once near the top of nextReason and once near the bottom.
        /// </summary>
        internal static void OpenMenuItem(PdfCosStream lastNode, PdfStandardRectangle nextReason)
        {
            string text = OutlineDictionary.DetachAction(458495);

            Dictionary<char, string> dictionary = new Dictionary<char, string>();

            dictionary['0'] = OutlineDictionary.DetachAction(472399);
            dictionary['1'] = OutlineDictionary.DetachAction(473741);
            dictionary['2'] = OutlineDictionary.DetachAction(473796);
            dictionary['3'] = OutlineDictionary.DetachAction(475024);
            dictionary['4'] = OutlineDictionary.DetachAction(476876);
            dictionary['5'] = OutlineDictionary.DetachAction(477262);
            dictionary['6'] = OutlineDictionary.DetachAction(478320);
            dictionary['7'] = OutlineDictionary.DetachAction(480050);
            dictionary['8'] = OutlineDictionary.DetachAction(480216);
            dictionary['9'] = OutlineDictionary.DetachAction(482600);
            dictionary['.'] = OutlineDictionary.DetachAction(484190);

            // Widths for the same keys; each one sets how far the position advances after that
            // char is drawn.
            Dictionary<char, double> offsetHotSpot = new Dictionary<char, double>();

            offsetHotSpot['0'] = 14.0625;
            offsetHotSpot['1'] = 3.125;
            offsetHotSpot['2'] = 13.8125;
            offsetHotSpot['3'] = 11.515626;
            offsetHotSpot['4'] = 14.71875;
            offsetHotSpot['5'] = 12.421874;
            offsetHotSpot['6'] = 13.46875;
            offsetHotSpot['7'] = 14.125;
            offsetHotSpot['8'] = 13.937504;

            offsetHotSpot['9'] = 13.593752;
            offsetHotSpot['.'] = 3.812504;

            DialogToken.DetachAction(lastNode.InternalStream, OutlineDictionary.DetachAction(484782));
            DialogToken.DetachAction(lastNode.InternalStream, OutlineDictionary.DetachAction(484813));
            DialogToken.DetachAction(lastNode.InternalStream, OutlineDictionary.DetachAction(484824));

            // The first copy starts 2 units right of LLX and 25 units below URY.
            DialogToken.DetachAction(lastNode.InternalStream, string.Format(CultureInfo.InvariantCulture, OutlineDictionary.DetachAction(484931), nextReason.LLX + 2.0, nextReason.URY - 25.0));
            DialogToken.DetachAction(lastNode.InternalStream, text);
            DialogToken.DetachAction(lastNode.InternalStream, OutlineDictionary.DetachAction(485002));

            // Every char of the looked-up string must be a digit or '.'; any other char makes the
            // dictionary indexer throw KeyNotFoundException.
            for (int i = 0; i < OutlineDictionary.DetachAction(485039).Length; i++)
            {
                string json = dictionary[OutlineDictionary.DetachAction(485039)[i]];

                DialogToken.DetachAction(lastNode.InternalStream, json);
                // The advance is the char's width plus 1.5; for example, '1' moves the position by
                // 4.625.
                DialogToken.DetachAction(lastNode.InternalStream, string.Format(CultureInfo.InvariantCulture, OutlineDictionary.DetachAction(485056), offsetHotSpot[OutlineDictionary.DetachAction(485039)[i]] + 1.5));
            }

            DialogToken.DetachAction(lastNode.InternalStream, OutlineDictionary.DetachAction(485107));
            DialogToken.DetachAction(lastNode.InternalStream, OutlineDictionary.DetachAction(24394));
            DialogToken.DetachAction(lastNode.InternalStream, OutlineDictionary.DetachAction(485114));

            // The second copy uses the same output, positioned 5 units above LLY.
            DialogToken.DetachAction(lastNode.InternalStream, string.Format(CultureInfo.InvariantCulture, OutlineDictionary.DetachAction(484931), nextReason.LLX + 2.0, nextReason.LLY + 5.0));
            DialogToken.DetachAction(lastNode.InternalStream, text);
            DialogToken.DetachAction(lastNode.InternalStream, OutlineDictionary.DetachAction(485002));

            for (int j = 0; j < OutlineDictionary.DetachAction(485039).Length; j++)
            {
                string json2 = dictionary[OutlineDictionary.DetachAction(485039)[j]];

                DialogToken.DetachAction(lastNode.InternalStream, json2);
                DialogToken.DetachAction(lastNode.InternalStream, string.Format(CultureInfo.InvariantCulture, OutlineDictionary.DetachAction(485056), offsetHotSpot[OutlineDictionary.DetachAction(485039)[j]] + 1.5));
            }

            DialogToken.DetachAction(lastNode.InternalStream, OutlineDictionary.DetachAction(485107));
            DialogToken.DetachAction(lastNode.InternalStream, OutlineDictionary.DetachAction(24394));

            // The stream is rewound to its start before it is handed to ShowForm.
            lastNode.InternalStream.Position = 0L;

            // The returned stream replaces InternalStream, and the stream's Filter entry is then
            // set to FlateDecode.
            lastNode.InternalStream = MivaFen.Core.Filters.Filter.ShowForm(lastNode.InternalStream);
            lastNode[PdfNames.Filter] = (PdfCosObject)PdfNames.FlateDecode;
        }
    }
}
