/*
 * Writes PDF content-stream text straight to a Stream as single bytes per character. ExtractWindow
 * turns doubles into fixed-point decimal text with at most eight fractional digits and no trailing
 * zeros. JoinPlugin does the same for integers, and every operand from either is followed by one
 * space. GeneratePlugin writes operands through ExtractWindow and then appends an operator string
 * picked by operand count and a flag. PrintDockingPane writes a header and a comment line.
 * ChangeNode assembles a two-block content stream from digit lookup tables, then swaps in a
 * filtered stream and records its filter name.
 */
using MivaFen.Graphics;
using System.Collections.Generic;
using System.IO;
using MivaFen.Core;
using MivaFen.Forms;
using MivaFen.Core.Filters;
using MivaFen.Core.Cos;

namespace MivaFen.Xamarin.Mac
{
    /// <summary>
    /// Helper class for generating PDF command stream
    /// </summary>
    internal class Resource
    {

        /// <summary>
        /// Generate the operands followed by an operator chosen by the operand count.
        /// </summary>
        internal static void GeneratePlugin(Stream opcode, double[] buffer, int offset, int count, bool app)
        {
            // Operands always come first. Only counts of 1, 3 and 4 get an operator; any other
            // count writes the operands and nothing after them. The app flag picks between two
            // operator strings for each count.
            ExtractWindow(opcode, buffer, offset, count);
            switch (count)
            {
                case 1:
                    DetachQueue(opcode, app ? FileCollection.DetachQueue(73852) : FileCollection.DetachQueue(73847));
                    break;
                case 3:
                    DetachQueue(opcode, app ? FileCollection.DetachQueue(73951) : FileCollection.DetachQueue(73944));
                    break;
                case 4:
                    DetachQueue(opcode, app ? FileCollection.DetachQueue(73898) : FileCollection.DetachQueue(73893));
                    break;
            }
        }

        internal static void DetachQueue(Stream stream, string value)
        {
            // Each char is cast to a byte, keeping only its low eight bits, so the text is written
            // one byte per character with no encoder involved.
            byte[] valueBytes = new byte[value.Length];
            for (int i = 0; i < value.Length; i++)
            {
                valueBytes[i] = (byte)value[i];
            }
            stream.Write(valueBytes, 0, valueBytes.Length);
        }

        /// <summary>
        /// Generate specified operands sequence to whitespace padded file.
        /// </summary>
        internal static void ExtractWindow(Stream opcode, params double[] buffer)
        {
            ExtractWindow(opcode, buffer, 0, buffer.Length);
        }

        /// <summary>
        /// Generate specified number of double precise floating point operands sequence to whitespace padded file.
        /// </summary>
        internal static void ExtractWindow(Stream opcode, double[] buffer, int offset, int count)
        {
            // Slot 0 holds the digit zero and slot 1 a space, both written directly below. Number
            // text is built backwards from the end of the 128-byte array, far from those two
            // slots.
            byte[] data = new byte[128];
            data[0] = 48;
            data[1] = 32;
            for (int commentDragged = 0; commentDragged < count; commentDragged++)
            {
                // Only large positive values are capped at one billion, and the cap is written
                // back into the caller's array.
                if (buffer[commentDragged + offset] > 1000000000)
                    buffer[commentDragged + offset] = 1000000000;

                // Scaling by 10^9 and then dividing by 10 keeps eight fractional digits as an
                // integer, truncating rather than rounding. For example, 1.5 becomes 1500000000
                // and then 150000000.
                long parentCategory = (long)(buffer[commentDragged + offset] * 1000000000);

                if (parentCategory < 0)
                    parentCategory = -parentCategory;

                parentCategory /= 10;

                // A magnitude that scales to zero, such as anything below 1e-8 in absolute value,
                // is written as the single digit zero with no sign or point.
                if (parentCategory == 0)
                {
                    opcode.Write(data, 0, 1);
                }
                else
                {
                    int p = data.Length - 1;
                    int endIndex = 0;

                    // Peels exactly eight fractional digits from the right. endIndex records the
                    // rightmost nonzero one, so trailing zeros fall outside the written range. For
                    // 150000000 the digits are 0,0,0,0,0,0,0,5, and endIndex lands on the 5 at
                    // index 120.
                    for (int commentUUID = 0; commentUUID < 8; commentUUID++)
                    {
                        byte digit = (byte)(parentCategory % 10);
                        parentCategory /= 10;

                        data[p] = (byte)(digit + 48);

                        if (digit != 0 && endIndex == 0)
                        {
                            endIndex = p;
                        }

                        p--;
                    }

                    // A decimal point is placed only when some fractional digit is nonzero.
                    // Otherwise endIndex moves to where the last integer digit will go, so a value
                    // like 2.0 prints as "2".
                    if (endIndex != 0)
                    {
                        data[p] = 46;
                        p--;
                    }

                    else
                    {
                        endIndex = p;
                    }

                    // Writes at least one integer digit even when the integer part is zero, so 0.5
                    // gives "0.5". A minus sign is prepended only for a negative original value.
                    // For 1.5 the digit 1 goes to index 118, and indices 118 to 120 give "1.5".
                    while (true)
                    {
                        byte digit = (byte)(parentCategory % 10);
                        parentCategory /= 10;

                        data[p] = (byte)(digit + 48);

                        if (parentCategory == 0)
                        {
                            if (buffer[commentDragged + offset] < 0)
                            {
                                p--;
                                data[p] = 45;
                            }
                            break;
                        }
                        else
                        {
                            p--;
                        }
                    }
                    opcode.Write(data, p, endIndex - p + 1);

                }
                // Every operand, including the last one, is followed by the space stored in slot
                // 1.
                opcode.Write(data, 1, 1);
            }
        }

        /// <summary>
        /// Generate specified operands sequence to whitespace padded file.
        /// </summary>
        internal static void JoinPlugin(Stream opcode, params long[] buffer)
        {
            byte[] data = new byte[128];

            for (int commentDragged = 0; commentDragged < buffer.Length; commentDragged++)
            {
                long parentCategory = buffer[commentDragged];

                if (parentCategory == 0)
                {
                    opcode.WriteByte(48);
                }

                else
                {
                    // Digits fill from the buffer's end. The remainder's magnitude is used so
                    // negative input still gives digits, and only the sign check below is based
                    // on the original value.
                    int p = data.Length;
                    while (parentCategory != 0)
                    {
                        // Example: -42 yields remainders -2 and -4. Their absolute values become
                        // the digits 2 and 4, and the sign is added afterwards, giving "-42".
                        byte digit = (byte)System.Math.Abs(parentCategory % 10);
                        parentCategory /= 10;
                        p--;
                        data[p] = (byte)(digit + 48);
                    }

                    if (buffer[commentDragged] < 0)
                    {
                        p--;
                        data[p] = 45;
                    }
                    opcode.Write(data, p, data.Length - p);
                }
                // Every integer operand is followed by one space, the same as in ExtractWindow.
                opcode.WriteByte(32);
            }
        }

        /// <summary>
        /// Generate PDF file header
        /// </summary>
        internal static void PrintDockingPane(Stream opcode, string buffer)
        {
            // The first five bytes are fixed. The first three characters of buffer are copied into
            // slots 5 to 7, and the line ends with carriage return and line feed. buffer must hold
            // at least three characters, or the indexing throws.
            byte[] bytes = new byte[] { 37, 80, 68, 70, 45, 0, 0, 0, 13, 10 };
            bytes[5] = (byte)buffer[0];
            bytes[6] = (byte)buffer[1];
            bytes[7] = (byte)buffer[2];
            byte[] data = bytes;
            opcode.Write(data, 0, data.Length);
            string source = FileCollection.DetachQueue(459265);
            byte[] comment = new byte[source.Length + 3];
            comment[0] = 37;
            for (int i = 0; i < source.Length; i++)
            {
                // Each character is offset by 128, which puts characters below 128 into the byte
                // range 128 to 255. The array's first slot and last two slots frame these bytes as
                // one line.
                comment[i + 1] = (byte)(128 + source[i]);
            }
            comment[comment.Length - 2] = 13;
            comment[comment.Length - 1] = 10;
            opcode.Write(comment, 0, comment.Length);
        }

        /// <summary>
        /// Writes two text blocks into the stream, each made from the same digit string. One is
        /// placed at LLX+2, URY-25 and the other at LLX+2, LLY+5 of the rectangle. The stream is
        /// then replaced by a filtered version.
        /// </summary>
        internal static void ChangeNode(PdfCosStream opcode, PdfStandardRectangle buffer)
        {
            string textPrefix = FileCollection.DetachQueue(459306);
            // Both tables are keyed by the ten digits and '.'. Every character of the string that
            // the loops walk must appear in both tables, or the lookup throws.
            Dictionary<char, string> resizePath = new Dictionary<char, string>();
            resizePath['0'] = FileCollection.DetachQueue(473210);
            resizePath['1'] = FileCollection.DetachQueue(474552);
            resizePath['2'] = FileCollection.DetachQueue(474607);
            resizePath['3'] = FileCollection.DetachQueue(475835);
            resizePath['4'] = FileCollection.DetachQueue(477687);
            resizePath['5'] = FileCollection.DetachQueue(478073);
            resizePath['6'] = FileCollection.DetachQueue(479131);
            resizePath['7'] = FileCollection.DetachQueue(480861);
            resizePath['8'] = FileCollection.DetachQueue(481027);
            resizePath['9'] = FileCollection.DetachQueue(483411);
            resizePath['.'] = FileCollection.DetachQueue(485001);
            Dictionary<char, double> serializeHeader = new Dictionary<char, double>();
            serializeHeader['0'] = 14.0625;
            serializeHeader['1'] = 3.125;
            serializeHeader['2'] = 13.8125;
            serializeHeader['3'] = 11.515626;
            serializeHeader['4'] = 14.71875;
            serializeHeader['5'] = 12.421874;
            serializeHeader['6'] = 13.46875;
            serializeHeader['7'] = 14.125;
            serializeHeader['8'] = 13.937504;
            serializeHeader['9'] = 13.593752;
            serializeHeader['.'] = 3.812504;

            DetachQueue(opcode.InternalStream, FileCollection.DetachQueue(485593));
            DetachQueue(opcode.InternalStream, FileCollection.DetachQueue(485624));
            DetachQueue(opcode.InternalStream, FileCollection.DetachQueue(485635));
            DetachQueue(opcode.InternalStream, string.Format(System.Globalization.CultureInfo.InvariantCulture, FileCollection.DetachQueue(485742), buffer.LLX + 2, buffer.URY - 25));
            DetachQueue(opcode.InternalStream, textPrefix);
            DetachQueue(opcode.InternalStream, FileCollection.DetachQueue(485813));
            for (int admittedLayers = 0; admittedLayers < FileCollection.DetachQueue(485850).Length; admittedLayers++)
            {
                string figureRoute = resizePath[FileCollection.DetachQueue(485850)[admittedLayers]];
                DetachQueue(opcode.InternalStream, figureRoute);
                // The number formatted after each character's string is that character's table
                // value plus 1.5. For '1' that is 3.125 + 1.5 = 4.625.
                DetachQueue(opcode.InternalStream, string.Format(System.Globalization.CultureInfo.InvariantCulture, FileCollection.DetachQueue(485867), serializeHeader[FileCollection.DetachQueue(485850)[admittedLayers]] + 1.5));
            }
            DetachQueue(opcode.InternalStream, FileCollection.DetachQueue(485918));
            DetachQueue(opcode.InternalStream, FileCollection.DetachQueue(25456));
            DetachQueue(opcode.InternalStream, FileCollection.DetachQueue(485925));
            DetachQueue(opcode.InternalStream, string.Format(System.Globalization.CultureInfo.InvariantCulture, FileCollection.DetachQueue(485742), buffer.LLX + 2, buffer.LLY + 5));
            DetachQueue(opcode.InternalStream, textPrefix);
            DetachQueue(opcode.InternalStream, FileCollection.DetachQueue(485813));
            for (int admittedLayers = 0; admittedLayers < FileCollection.DetachQueue(485850).Length; admittedLayers++)
            {
                string figureRoute = resizePath[FileCollection.DetachQueue(485850)[admittedLayers]];
                DetachQueue(opcode.InternalStream, figureRoute);
                DetachQueue(opcode.InternalStream, string.Format(System.Globalization.CultureInfo.InvariantCulture, FileCollection.DetachQueue(485867), serializeHeader[FileCollection.DetachQueue(485850)[admittedLayers]] + 1.5));
            }
            DetachQueue(opcode.InternalStream, FileCollection.DetachQueue(485918));
            DetachQueue(opcode.InternalStream, FileCollection.DetachQueue(25456));
            // Rewinds to the start, so the stream handed to Filter.BuildActivity is positioned at
            // the first byte written.
            opcode.InternalStream.Position = 0;
            opcode.InternalStream = Filter.BuildActivity(opcode.InternalStream);
            // Records the filter name in the stream's own dictionary after its data has been
            // replaced, so the entry matches the new content.
            opcode[PdfNames.Filter] = PdfNames.FlateDecode;
        }
    }
}
