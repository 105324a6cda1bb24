/*
 * Writes content-stream text as single bytes: numbers each followed by a space, path operators
 * chosen by operand count, a file header with a version and a line of high bytes, and a two-part
 * text block placed on a rectangle. Number formatting matches CommandEditor.DetachPane, keeping up
 * to eight fractional digits and dropping trailing zeros. InsertOutline fills a stream with text
 * from ProcessAttribute.JoinLine and then replaces the stream with its filtered form.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using MivaFen.Core;
using MivaFen.Graphics;
using System.IO;
using MivaFen.Core.Filters;
using MivaFen.Core.Cos;

namespace MivaFen.Win
{
	internal class MenuSettings
	{
		public MenuSettings ()
		{
		}
        /// <summary>
        /// Writes the operands followed by an operator chosen from count: 2 gives l, 6 gives c and
        /// 4 gives re. Any other count writes the operands only.
        /// </summary>
        internal static void AttachEditor(Stream stream, double[] values, int offset, int count, bool useCrLf)
        {
            // Operands come first, each followed by a space, so count 2 with {10, 20} writes "10
            // 20 l\n".
            SortTeltanex(stream, values, offset, count);

            switch (count)
            {
                case 2:
                    JoinLine(stream, useCrLf == false ? "l\n" : "l\r\n");
                    break;
                case 6:
                    JoinLine(stream, useCrLf == false ? "c\n" : "c\r\n");
                    break;
                case 4:
                    JoinLine(stream, useCrLf == false ? "re\n" : "re\r\n");
                    break;
            }
        }


        /// <summary>
        /// Each char is cast to one byte, keeping only its low 8 bits, so the output matches the
        /// text only for chars below 256.
        /// </summary>
        internal static void JoinLine(Stream stream, string text)
        {
            byte[] bytes = new byte[text.Length];
            int index = 0;
            while (index < text.Length)
            {
                bytes[index] = (byte)text[index];
                index = index + 1;
            }

            stream.Write(bytes, 0, bytes.Length);
        }
		internal static void SortTeltanex (Stream stream, params double [] values)
		{
			SortTeltanex (stream, values, 0, values.Length);
		}

		/// <summary>
		/// Each value is written as its digits and then a space. A value above 1e9 is clamped in
		/// the caller's array itself, not only in the output. Digits are built backwards from the
		/// end of buffer, so index 0 ('0', used for zero) and index 1 (the space) stay intact. 0.1
		/// writes "0.1 ", and a magnitude below 1e-8 writes "0 ".
		/// </summary>
		internal static void SortTeltanex (Stream stream, double [] values, int offset, int count)
		{
			byte [] buffer = new byte [128];
			buffer [0] = (byte) '0';
			buffer [1] = (byte) ' ';
			for (int n = 0; n < count; n++)
			{
				if (values [n + offset] > 1000000000)
				{
					values [n + offset] = 1000000000;
				}

				long intValue = (long) (values [n + offset] * 1000000000);
				if (intValue < 0)
				{
					intValue = -intValue;
				}

				//strong ordering while writing floats
				//tone down to 4 decimal places when we write
				intValue /= 10;
				if (intValue == 0)
				{
					stream.Write (buffer, 0, 1);
				}
				else
				{
					int i = buffer.Length - 1;
					int writeToIndex = 0;
					//skip zeroes from the right
					for (int j = 0; j < 8; j++)
					{
						byte digit = (byte) (intValue % 10);
						intValue = intValue / 10;
						buffer [i] = (byte) (digit + (byte) '0');
						// writeToIndex 0 stands for no nonzero fractional digit yet; the digits
						// never reach index 0, so the marker cannot clash with a real position.
						if (digit != 0 && writeToIndex == 0)
						{
							writeToIndex = i;
						}

						i--;
					}
					if (writeToIndex != 0)
					{
						buffer [i] = (byte) '.';
						i--;
					}
					else
					{
						writeToIndex = i;
					}
					while (true)
					{
						byte digit = (byte) (intValue % 10);
						intValue = intValue / 10;
						buffer [i] = (byte) (digit + (byte) '0');
						if (intValue == 0)
						{
							if (values [n + offset] < 0)
							{
								i--;
								buffer [i] = (byte) '-';
							}
							break;
						}
						i--;
					}
					stream.Write (buffer, i, writeToIndex - i + 1);
				}
				stream.Write (buffer, 1, 1);
			}
		}

		/// <summary>
		/// Each integer is written in base 10 followed by a space. Taking the absolute value of
		/// each digit, rather than negating the whole number, keeps long.MinValue correct; -305
		/// writes "-305 ".
		/// </summary>
		internal static void CloneStore (Stream stream, params long [] values)
		{
			byte [] buffer = new byte [128];
			for (int n = 0; n < values.Length; n++)
			{
				long intValue = values [n];
				if (intValue == 0)
				{
					stream.WriteByte ((byte) '0');
				}
				else
				{
					int i = buffer.Length;
					while (intValue != 0)
					{
						byte digit = (byte) System.Math.Abs (intValue % 10);
						intValue = intValue / 10;
						i--;
						buffer [i] = (byte) (digit + (byte) '0');
					}
					if (values [n] < 0)
					{
						i--;
						buffer [i] = (byte) '-';
					}
					stream.Write (buffer, i, buffer.Length - i);
				}
				stream.WriteByte ((byte) 32);
			}
		}

		/// <summary>
		/// version needs at least three chars, which fill the slots after "%PDF-", so "1.7" gives
		/// "%PDF-1.7\r\n". The second line is '%' plus each char of the ProcessAttribute string
		/// shifted up by 128, so chars below 128 become bytes of 128 or more, ending in CR LF.
		/// </summary>
		internal static void SearchQueue (Stream stream, string version)
		{
            byte[] header = new byte[] {  (byte) '%', (byte) 'P', (byte) 'D', (byte) 'F', (byte) '-', 0, 0, 0, (byte) '\r', (byte) '\n' };

			header [5] = (byte) version [0];
			header [6] = (byte) version [1];
			header [7] = (byte) version [2];
			stream.Write (header, 0, header.Length);
			//write and guaranteed binary content
			string pdfBinaryContent = ProcessAttribute.JoinLine(493408);
			byte [] binaryContent = new byte [pdfBinaryContent.Length + 3];
			binaryContent [0] = (byte) '%';
            for (int n = 0; n < pdfBinaryContent.Length; n++)
            {
                binaryContent[n + 1] = (byte)(128 + pdfBinaryContent[n]);
            }

            binaryContent[binaryContent.Length - 2] = (byte)'\r';
			binaryContent [binaryContent.Length - 1] = (byte) '\n';
			stream.Write (binaryContent, 0, binaryContent.Length);
		}

		/// <summary>
		/// For each char of ProcessAttribute.JoinLine(519993), the block writes that char's entry
		/// from characterMonoWidths, then its characterWidths value plus 1.5 through a format
		/// string; a char missing from either table throws KeyNotFoundException. The block is
		/// written twice, at LLX + 2 and URY - 25, then at LLX + 2 and LLY + 5.
		/// </summary>
		internal static void InsertOutline (PdfCosStream cosStream, PdfStandardRectangle rectangle)
		{
			string fontName = ProcessAttribute.JoinLine(493449);
			Dictionary<char, string> characterMonoWidths = new Dictionary<char, string> ();
			characterMonoWidths ['0'] = ProcessAttribute.JoinLine(507353);
			characterMonoWidths ['1'] = ProcessAttribute.JoinLine(508695);
			characterMonoWidths ['2'] = ProcessAttribute.JoinLine(508750);
			characterMonoWidths ['3'] = ProcessAttribute.JoinLine(509978);
			characterMonoWidths ['4'] = ProcessAttribute.JoinLine(511830);
			characterMonoWidths ['5'] = ProcessAttribute.JoinLine(512216);
			characterMonoWidths ['6'] = ProcessAttribute.JoinLine(513274);
			characterMonoWidths ['7'] = ProcessAttribute.JoinLine(515004);
			characterMonoWidths ['8'] = ProcessAttribute.JoinLine(515170);
			characterMonoWidths ['9'] = ProcessAttribute.JoinLine(517554);
			characterMonoWidths ['.'] = ProcessAttribute.JoinLine(519144);
			Dictionary<char, double> characterWidths = new Dictionary<char, double> ();
			characterWidths ['0'] = 14.0625;
			characterWidths ['1'] = 3.125;
			characterWidths ['2'] = 13.8125;
			characterWidths ['3'] = 11.515626;
			characterWidths ['4'] = 14.71875;
			characterWidths ['5'] = 12.421874;
			characterWidths ['6'] = 13.46875;
			characterWidths ['7'] = 14.125;
			characterWidths ['8'] = 13.937504;
			characterWidths ['9'] = 13.593752;
			characterWidths ['.'] = 3.812504;
			string redText = ProcessAttribute.JoinLine(519736);
			JoinLine(cosStream.InternalStream, redText);
            JoinLine(cosStream.InternalStream, ProcessAttribute.JoinLine(519767));
            JoinLine(cosStream.InternalStream, ProcessAttribute.JoinLine(519778));
			JoinLine(cosStream.InternalStream, string.Format (CultureInfo.InvariantCulture, ProcessAttribute.JoinLine(519885), rectangle.LLX + 2, rectangle.URY - 25));
			JoinLine(cosStream.InternalStream, fontName);
            JoinLine(cosStream.InternalStream, ProcessAttribute.JoinLine(519956));
			for (int n = 0; n < ProcessAttribute.JoinLine(519993).Length; n++)
			{
				string characterMonoWidth = characterMonoWidths [ProcessAttribute.JoinLine(519993) [n]];
				JoinLine(cosStream.InternalStream, characterMonoWidth);
				JoinLine(cosStream.InternalStream, string.Format (CultureInfo.InvariantCulture, ProcessAttribute.JoinLine(520010), characterWidths [ProcessAttribute.JoinLine(519993) [n]] + 1.5));
			}
            JoinLine(cosStream.InternalStream, ProcessAttribute.JoinLine(520061));
            JoinLine(cosStream.InternalStream, ProcessAttribute.JoinLine(26255));
            JoinLine(cosStream.InternalStream, ProcessAttribute.JoinLine(520068));
			JoinLine(cosStream.InternalStream, string.Format (CultureInfo.InvariantCulture, ProcessAttribute.JoinLine(519885), rectangle.LLX + 2, rectangle.LLY + 5));
			JoinLine(cosStream.InternalStream, fontName);
            JoinLine(cosStream.InternalStream, ProcessAttribute.JoinLine(519956));
			for (int n = 0; n < ProcessAttribute.JoinLine(519993).Length; n++)
			{
				string characterMonoWidth = characterMonoWidths [ProcessAttribute.JoinLine(519993) [n]];
				JoinLine(cosStream.InternalStream, characterMonoWidth);
				JoinLine(cosStream.InternalStream, string.Format (CultureInfo.InvariantCulture, ProcessAttribute.JoinLine(520010), characterWidths [ProcessAttribute.JoinLine(519993) [n]] + 1.5));
			}
            JoinLine(cosStream.InternalStream, ProcessAttribute.JoinLine(520061));
            JoinLine(cosStream.InternalStream, ProcessAttribute.JoinLine(26255));
			// The stream is rewound before it is passed to Filter.ReplaceEmulator; the result
			// replaces the content and the dictionary is labelled FlateDecode to match.
			cosStream.InternalStream.Position = 0;
			cosStream.InternalStream = Filter.ReplaceEmulator (cosStream.InternalStream);
			cosStream [PdfNames.Filter] = PdfNames.FlateDecode;
		}
	}
}
