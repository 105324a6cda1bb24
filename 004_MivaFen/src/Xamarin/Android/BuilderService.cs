/*
 * Writes numbers and strings into streams as single-byte characters. Doubles are written as
 * trimmed decimals and longs as integers, each followed by a space. ExtractActivator pairs a run
 * of numbers with a string picked by count and flag. ProcessVector writes two header lines.
 * RemoveVector writes two copies of a text block near the top and bottom of a rectangle into a
 * PdfCosStream, then passes the content through a filter and marks it FlateDecode.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Graphics;
using MivaFen.Xamarin.Android;

namespace MivaFen.Xamarin.Android
{
	internal class BuilderService
	{
		public BuilderService()
		{

		}

		internal static void ExtractActivator(System.IO.Stream outStream, double[] buffer, int offset, int count, bool first)
		{
			// The count values starting at offset are written first; counts other than 1, 3 and 4
			// get no trailing string.
			BuilderService.ReplaceVector(outStream, buffer, offset, count);

			switch (count)
			{
				case 1:
					if (first == true)
					{
						BuilderService.EditDockingPane(outStream, QueueTree.EditDockingPane(73482));
					}
					else
					{
						BuilderService.EditDockingPane(outStream, QueueTree.EditDockingPane(73477));
					}
					break;
				case 3:
					if (first == true)
					{
						BuilderService.EditDockingPane(outStream, QueueTree.EditDockingPane(73581));
					}
					else
					{
						BuilderService.EditDockingPane(outStream, QueueTree.EditDockingPane(73574));
					}
					break;
				case 4:
					{
						string value = first ? QueueTree.EditDockingPane(73528) : QueueTree.EditDockingPane(73523);
						BuilderService.EditDockingPane(outStream, value);
					}
					break;
			}
		}


		internal static void EditDockingPane(System.IO.Stream stream, string str)
		{
			// Each char becomes exactly one byte by a plain cast, so a character above 255 keeps
			// only its low eight bits.
			byte[] bytes = new byte[str.Length];
			for (int i = 0; i < str.Length; i++)
			{
				bytes[i] = (byte)str[i];
			}
			stream.Write(bytes, 0, bytes.Length);
		}

		internal static void ReplaceVector(System.IO.Stream stream, params double[] values)
		{
			BuilderService.ReplaceVector(stream, values, 0, values.Length);
		}

		internal static void ReplaceVector(System.IO.Stream stream, double[] nums, int offset, int count)
		{
			// Digits are built right to left from the end of the 128-byte buffer; index 0 holds
			// the single byte written for zero and index 1 the separator written after every
			// number.
			byte[] mas = new byte[128];
			mas[0] = 0x30;
			mas[1] = 0x20;
			for (int i = 0; i < count; i++)
			{
				// Values above 1e9 are clamped, and the clamped value is stored back into the
				// caller's array.
				if (nums[i + offset] > 1000000000)
				{
					nums[i + offset] = 1000000000;
				}

				// Scaling by 1e9 and then dividing by 10 keeps eight fractional digits as an
				// integer; 1.5 becomes 150000000.
				long val = (long)(nums[i + offset] * 1000000000);

				if (val < 0)
				{
					val = -val;
				}

				val = val / 10;

				// Magnitudes below 1e-8 truncate to zero and are written as a bare zero with no
				// sign.
				if (val == 0)
				{
					stream.Write(mas, 0, 1);
				}
				else
				{
					int record = mas.Length - 1;
					int first = 0;

					// The eight low digits form the fraction, and first records the lowest nonzero
					// one so trailing zeros are dropped. For 1.5, seven zeros fill indexes 127 to
					// 121 and the 5 lands at 120, so first is 120.
					for (int j = 0; j < 8; j++)
					{
						byte rest = (byte)(val % 10);
						val = val / 10;

						mas[record] = (byte)(rest + 48);

						if (rest != 0 && first == 0)
							first = record;

						record--;
					}

					// A dot is written only when some fractional digit is nonzero. Otherwise first
					// points at the units digit and the fraction is skipped, so 2.0 prints as 2.
					if (first != 0)
					{
						mas[record] = 46;
						record--;
					}
					else
					{
						first = record;
					}

					// Integer digits are written leftward until val is zero, always at least one,
					// then a minus is prefixed for negative input. For 1.5 the 1 lands at 118, and
					// the three bytes 118 to 120 are written.
					while (true)
					{
						byte rest = (byte)(val % 10);
						val = val / 10;
						mas[record] = (byte)(rest + 48);

						if (val == 0)
						{
							if (nums[i + offset] < 0)
							{
								record--;
								mas[record] = 45;
							}
							break;
						}
						else
						{
							record--;
						}
					}

					stream.Write(mas, record, first - record + 1);
				}
				stream.Write(mas, 1, 1);
			}
		}

		internal static void ExitTreeNode(System.IO.Stream stream2, params long[] values)
		{
			byte[] mas = new byte[128];
			for (int i = 0; i < values.Length; i++)
			{
				long val = values[i];
				if (val == 0)
				{
					stream2.WriteByte(0x30);
				}
				else
				{
					int record = mas.Length;
					while (val != 0)
					{
						// Math.Abs is taken on each remainder rather than on the whole value, so
						// every negative long, long.MinValue included, is written digit by digit;
						// -42 comes out as -42 followed by a space.
						byte num = (byte)Math.Abs(val % 10);
						val = val / 10;
						record--;
						mas[record] = (byte)(num + 48);
					}
					if (values[i] < 0)
					{
						record--;
						mas[record] = 45;
					}
					stream2.Write(mas, record, mas.Length - record);
				}
				stream2.WriteByte(32);
			}
		}


		internal static void ProcessVector(System.IO.Stream stream, string version)
		{
			// Indexes 5 to 7 are filled from the first three characters of version, so version
			// must have at least three characters.
			byte[] varLine = new byte[] { 37, 80, 68, 70, 45, 0, 0, 0, 13, 10 };
			varLine[5] = (byte)version[0];
			varLine[6] = (byte)version[1];
			varLine[7] = (byte)version[2];
			stream.Write(varLine, 0, varLine.Length);

			string chars = QueueTree.EditDockingPane(459265);
			byte[] haveWord = new byte[chars.Length + 3];
			haveWord[0] = 37;
			for (int i = 0; i < chars.Length; i++)
			{
				// Each character of the looked-up string is shifted up by 128 before being cast to
				// a byte; the line starts with the same first byte as the version line and ends
				// with the same two bytes.
				haveWord[i + 1] = (byte)(128 + chars[i]);
			}

			haveWord[haveWord.Length - 2] = 13;
			haveWord[haveWord.Length - 1] = 10;

			stream.Write(haveWord, 0, haveWord.Length);
		}


		internal static void RemoveVector(PdfCosStream cosStream, PdfStandardRectangle rect)
		{
			string watermarkText = QueueTree.EditDockingPane(459306);

			// symbols maps each digit and the dot to the string written for it, and symbWidth
			// gives the width used for the advance after it.
			Dictionary<char, string> symbols = new Dictionary<char, string>();
			symbols['0'] = QueueTree.EditDockingPane(473210);
			symbols['1'] = QueueTree.EditDockingPane(474552);
			symbols['2'] = QueueTree.EditDockingPane(474607);
			symbols['3'] = QueueTree.EditDockingPane(475835);
			symbols['4'] = QueueTree.EditDockingPane(477687);
			symbols['5'] = QueueTree.EditDockingPane(478073);
			symbols['6'] = QueueTree.EditDockingPane(479131);
			symbols['7'] = QueueTree.EditDockingPane(480861);
			symbols['8'] = QueueTree.EditDockingPane(481027);
			symbols['9'] = QueueTree.EditDockingPane(483411);
			symbols['.'] = QueueTree.EditDockingPane(485001);


			Dictionary<char, double> symbWidth = new Dictionary<char, double>();
			symbWidth['0'] = 14.0625;
			symbWidth['1'] = 3.125;
			symbWidth['2'] = 13.8125;
			symbWidth['3'] = 11.515626;
			symbWidth['4'] = 14.71875;
			symbWidth['5'] = 12.421874;
			symbWidth['6'] = 13.46875;
			symbWidth['7'] = 14.125;
			symbWidth['8'] = 13.937504;
			symbWidth['9'] = 13.593752;
			symbWidth['.'] = 3.812504;

			BuilderService.EditDockingPane(cosStream.InternalStream, QueueTree.EditDockingPane(485593));
			BuilderService.EditDockingPane(cosStream.InternalStream, QueueTree.EditDockingPane(485624));
			BuilderService.EditDockingPane(cosStream.InternalStream, QueueTree.EditDockingPane(485635));

			// The first block sits 2 units right of the rectangle's left edge and 25 below its
			// top; the second one, further down, sits 5 above its bottom.
			BuilderService.EditDockingPane(cosStream.InternalStream, String.Format(CultureInfo.InvariantCulture, QueueTree.EditDockingPane(485742), rect.LLX + 2, rect.URY - 25));

			BuilderService.EditDockingPane(cosStream.InternalStream, watermarkText);
			BuilderService.EditDockingPane(cosStream.InternalStream, QueueTree.EditDockingPane(485813));
			// Every character of the string looked up for 485850 must be a key of both
			// dictionaries, or the lookup throws KeyNotFoundException. After each character's
			// string, a formatted advance of its width plus 1.5 is written, so a 1 advances 4.625.
			for (int i = 0; i < QueueTree.EditDockingPane(485850).Length; i++)
			{
				string symbval = symbols[QueueTree.EditDockingPane(485850)[i]];
				BuilderService.EditDockingPane(cosStream.InternalStream, symbval);
				BuilderService.EditDockingPane(cosStream.InternalStream, String.Format(CultureInfo.InvariantCulture, QueueTree.EditDockingPane(485867), symbWidth[QueueTree.EditDockingPane(485850)[i]] + 1.5));
			}

			BuilderService.EditDockingPane(cosStream.InternalStream, QueueTree.EditDockingPane(485918));
			BuilderService.EditDockingPane(cosStream.InternalStream, QueueTree.EditDockingPane(24803));


			BuilderService.EditDockingPane(cosStream.InternalStream, QueueTree.EditDockingPane(485925));
			BuilderService.EditDockingPane(cosStream.InternalStream, String.Format(CultureInfo.InvariantCulture, QueueTree.EditDockingPane(485742), rect.LLX + 2, rect.LLY + 5));

			BuilderService.EditDockingPane(cosStream.InternalStream, watermarkText);
			BuilderService.EditDockingPane(cosStream.InternalStream, QueueTree.EditDockingPane(485813));

			for (int i = 0; i < QueueTree.EditDockingPane(485850).Length; i++)
			{
				string symbval = symbols[QueueTree.EditDockingPane(485850)[i]];
				BuilderService.EditDockingPane(cosStream.InternalStream, symbval);
				BuilderService.EditDockingPane(cosStream.InternalStream, String.Format(CultureInfo.InvariantCulture, QueueTree.EditDockingPane(485867), symbWidth[QueueTree.EditDockingPane(485850)[i]] + 1.5));
			}

			BuilderService.EditDockingPane(cosStream.InternalStream, QueueTree.EditDockingPane(485918));
			BuilderService.EditDockingPane(cosStream.InternalStream, QueueTree.EditDockingPane(24803));
			// Rewinding first hands the filter the content from its start. The filter's result
			// replaces the internal stream, and the Filter entry is set to FlateDecode to match.
			cosStream.InternalStream.Position = 0;
			cosStream.InternalStream = Filter.CheckBookmark(cosStream.InternalStream);
			cosStream[PdfNames.Filter] = PdfNames.FlateDecode;
		}
	}
}
