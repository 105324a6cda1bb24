/*
 * Writes raw bytes for PDF-style output to a Stream: plain ASCII strings, decimal numbers with up
 * to eight fractional digits, signed integers, a file header with a high-byte comment line, and a
 * small drawn digit label. Every string is written through SplitSolution, which keeps only the low
 * byte of each char. NavigateComponent and SaveNetwork build their output by calling the other
 * writers in sequence. Most literal text comes from ConnectionSerializer.SplitSolution by numeric
 * key, so this code does not fix that text.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Graphics;

namespace MivaFen.Win
{
	class ConditionSet
	{
		/// <summary>
		/// Writes nextLog numbers starting at rootVariable[lockEnabled], each followed by a space,
		/// then adds one operator string picked by the count and childGenerator.
		/// </summary>
		internal static void NavigateComponent(Stream nodeDisposed,double[] rootVariable, int lockEnabled, int nextLog, bool childGenerator)
		{
			SaveOptions(nodeDisposed,rootVariable,lockEnabled,nextLog);
			// Counts 1, 3 and 4 each choose between two keys. Count 2 and any other count write
			// only the numbers.
			switch(nextLog)
			{
				case 1:
				{
					if(childGenerator)
					{
                        SplitSolution(nodeDisposed, ConnectionSerializer.SplitSolution(76675));
					}
					else
					{
						SplitSolution(nodeDisposed, ConnectionSerializer.SplitSolution(76670));
					}
					return;
				}
				case 2:
				{
					break;
				}
				case 4:
				{
					if(childGenerator)
					{
                        SplitSolution(nodeDisposed, ConnectionSerializer.SplitSolution(76721));
					}
					else
					{
                        SplitSolution(nodeDisposed, ConnectionSerializer.SplitSolution(76716));
					}
					break;
				}
				case 3:
				{
					if(childGenerator)
					{
                        SplitSolution(nodeDisposed, ConnectionSerializer.SplitSolution(76774));
					}
					else
					{
                        SplitSolution(nodeDisposed, ConnectionSerializer.SplitSolution(76767));
					}
					break;
				}
			}
		}
		
		/// <summary>
		/// Writes each char as a single byte, so chars above 255 lose their high bits and the
		/// stream gets exactly rootVariable.Length bytes.
		/// </summary>
		internal static void SplitSolution(Stream nodeDisposed, string rootVariable)
		{
			byte[] buffer = new byte[rootVariable.Length];

			for (int i = 0; i < rootVariable.Length; ++i)
			{
				buffer[i] = (byte) rootVariable[i];
			}
			nodeDisposed.Write(buffer, 0, buffer.Length);
		}
		
		/// <summary>
		/// Formats every element of the array, starting at index 0.
		/// </summary>
		internal static void SaveOptions(Stream nodeDisposed, params double[] rootVariable)
		{
			ConditionSet.SaveOptions(nodeDisposed, rootVariable,0,rootVariable.Length);
		}
		
		/// <summary>
		/// Formats each value as text with at most eight fractional digits, truncated rather than
		/// rounded, and trims trailing zeros. Digits are built right to left from the end of a
		/// 128-byte scratch buffer.
		/// </summary>
		internal static void SaveOptions(Stream nodeDisposed, double[] rootVariable, int lockEnabled, int nextLog)
		{
			byte[] buffer = new byte[128];
			// Slot 0 holds the '0' written for zero values, and slot 1 holds the space written
			// after every value. The digit building starts at the far end, so it never overwrites
			// these.
			buffer[0] = (byte) '0';
			buffer[1] = (byte) ' ';

			for (int i = 0; i < nextLog; i++)
			{
				// The clamp is stored back into the caller's array, so the caller's value changes
				// as well.
				if (rootVariable[i + lockEnabled] > 1000000000)
				{
					rootVariable[i + lockEnabled] = 1000000000;
				}

				// Scales by 1e9 and then divides by 10, keeping eight fractional digits. For
				// example, 1.5 becomes 150000000.
				long int_part = (long) (rootVariable[i + lockEnabled] * 1000000000);

				if(int_part < 0)
				{
					int_part = -int_part;
				}
				
				int_part /= 10;
				
				// Magnitudes below 1e-8 end up as 0 and are written as a bare "0" with no sign.
				if (int_part == 0)
				{
					nodeDisposed.Write(buffer, 0, 1);
				}
				else
				{
					int index = buffer.Length - 1;
					int non_zero_idx = 0;
					
					// Writes exactly eight fractional digits into slots 127 down to 120.
					// non_zero_idx records the rightmost nonzero digit, which becomes the last
					// byte written, so trailing zeros are dropped.
					for (int n = 0; n < 8; ++n)
					{
						byte b = (byte) (int_part % 10);
						
						int_part /= 10;
						
						buffer[index] = (byte) (b + '0');
						
						if (b != 0 && non_zero_idx == 0)
						{
							non_zero_idx = index;
						}
						
						--index;
					}
					
					if (non_zero_idx != 0)
					{
						buffer[index] = (byte) '.';
						--index;
					}
					else
					{
						// With no fractional part, the output ends at the last integer digit,
						// which goes in slot 119.
						non_zero_idx = index;
					}

					// Writes at least one integer digit, so 0.25 gives "0.25".
					while (true)
					{
						byte b = (byte) (int_part % 10);

						int_part /= 10;

						buffer[index] = (byte) (b + '0');

						if (int_part == 0)
						{
							if(rootVariable[i + lockEnabled] < 0.0)
							{
								--index;
								buffer[index] = (byte) '-';
							}
							break;
						}
						
						--index;
					}
					
					// For 1.5 this writes slots 118..120 ("1.5"). For -0.25 it writes 117..121
					// ("-0.25").
					nodeDisposed.Write(buffer, index, non_zero_idx - index + 1);
				}

				nodeDisposed.Write(buffer, 1, 1);
			}
		}
		

		/// <summary>
		/// Writes each long in decimal, followed by a space. The digits are built backward from the
		/// end of a 128-byte buffer.
		/// </summary>
		internal static void BuildProcess(Stream nodeDisposed, params long[] rootVariable)
		{
			byte[] buffer = new byte[128];

			for (int i = 0; i < rootVariable.Length; i++)
			{
				long int_part = rootVariable[i];
				
				if (int_part == 0)
				{
					nodeDisposed.WriteByte((byte) '0');
				}
				else
				{
					int index = buffer.Length;

					while (int_part != 0)
					{
						// A C# remainder takes the dividend's sign, so Abs gives the digit.
						// Because the value itself is never negated, long.MinValue also works.
						byte b = (byte) System.Math.Abs(int_part % 10);

						int_part /= 10;

						index--;

						buffer[index] = (byte) (b + '0');
					}
					
					if(rootVariable[i] < 0)
					{
						index--;
						buffer[index] = (byte) '-';
					}
					
					nodeDisposed.Write(buffer, index, buffer.Length - index);
				}

				nodeDisposed.WriteByte((byte) ' ');
			}
		}
		
		/// <summary>
		/// Writes a "%PDF-" header line using the first three chars of rootVariable, which must
		/// have at least three chars. It then writes a '%' line whose bytes all have their high bit
		/// set. Both lines end with CR LF.
		/// </summary>
		internal static void ExitGroup(Stream nodeDisposed, string rootVariable)
		{
			byte[] buffer = new byte[] { (byte) '%', (byte) 'P', (byte) 'D', (byte) 'F', (byte) '-', (byte) 0, (byte) 0, (byte) 0, (byte) 13, (byte) 10 };

			buffer[5] = (byte) rootVariable[0];
			buffer[6] = (byte) rootVariable[1];
			buffer[7] = (byte) rootVariable[2];

			nodeDisposed.Write(buffer, 0, buffer.Length);
			
			string nonascii = ConnectionSerializer.SplitSolution(492784);

			// One byte for '%', one per char, and two for CR LF.
			buffer = new byte[nonascii.Length + 3];
			
			buffer[0] = (byte) '%';
			
			for (int i = 0; i < nonascii.Length; i++)
			{
				buffer[i + 1] = (byte) (nonascii[i] + 128);
			}
			
			buffer[buffer.Length - 2] = 13;
			buffer[buffer.Length - 1] = 10;

			nodeDisposed.Write(buffer, 0, buffer.Length);
		}
		
		/// <summary>
		/// Writes the same digit label twice into the stream's content, once near the rectangle's
		/// top-left corner and once near its bottom-left, then replaces the content with the output
		/// of HideGroup.
		/// </summary>
		internal static void SaveNetwork(PdfCosStream nodeDisposed, PdfStandardRectangle rootVariable)
		{
            string begintext = ConnectionSerializer.SplitSolution(492825);
			
			// Maps each character the label may contain to the string that draws it. Any other
			// character in the label string throws KeyNotFoundException.
			Dictionary<char, string> digits = new Dictionary<char, string>();
            digits['0'] = ConnectionSerializer.SplitSolution(506729);
            digits['1'] = ConnectionSerializer.SplitSolution(508071);
            digits['2'] = ConnectionSerializer.SplitSolution(508126);
            digits['3'] = ConnectionSerializer.SplitSolution(509354);
            digits['4'] = ConnectionSerializer.SplitSolution(511206);
            digits['5'] = ConnectionSerializer.SplitSolution(511592);
            digits['6'] = ConnectionSerializer.SplitSolution(512650);
            digits['7'] = ConnectionSerializer.SplitSolution(514380);
            digits['8'] = ConnectionSerializer.SplitSolution(514546);
            digits['9'] = ConnectionSerializer.SplitSolution(516930);
            digits['.'] = ConnectionSerializer.SplitSolution(518520);

			// A per-character advance, increased by 1.5 when written. For example, '1' gives
			// 4.625.
			Dictionary<char, double> displacements = new Dictionary<char, double>();
            displacements['0'] = 14.0625;
            displacements['1'] = 3.125;
            displacements['2'] = 13.8125;
            displacements['3'] = 11.515626;
            displacements['4'] = 14.71875;
            displacements['5'] = 12.421874;
            displacements['6'] = 13.46875;
            displacements['7'] = 14.125;
            displacements['8'] = 13.937504;
            displacements['9'] = 13.593752;
            displacements['.'] = 3.812504;

            SplitSolution(nodeDisposed.InternalStream, ConnectionSerializer.SplitSolution(519112));
            SplitSolution(nodeDisposed.InternalStream, ConnectionSerializer.SplitSolution(519143));
            SplitSolution(nodeDisposed.InternalStream, ConnectionSerializer.SplitSolution(519154));
            // The position is the left edge plus 2 and the top edge minus 25.
            SplitSolution(nodeDisposed.InternalStream, string.Format(CultureInfo.InvariantCulture, ConnectionSerializer.SplitSolution(519261), rootVariable.LLX + 2, rootVariable.URY - 25));
            
            SplitSolution(nodeDisposed.InternalStream, begintext);

            SplitSolution(nodeDisposed.InternalStream, ConnectionSerializer.SplitSolution(519332));

            // For each label character, writes its drawing string and then its formatted advance.
            for (int i = 0; i < ConnectionSerializer.SplitSolution(519369).Length; i++)
            {
                string digit = digits[ConnectionSerializer.SplitSolution(519369)[i]];

                SplitSolution(nodeDisposed.InternalStream, digit);
                SplitSolution(nodeDisposed.InternalStream, string.Format(CultureInfo.InvariantCulture, ConnectionSerializer.SplitSolution(519386), displacements[ConnectionSerializer.SplitSolution(519369)[i]] + 1.5));
            }

            SplitSolution(nodeDisposed.InternalStream, ConnectionSerializer.SplitSolution(519437));
            SplitSolution(nodeDisposed.InternalStream, ConnectionSerializer.SplitSolution(25939));

            SplitSolution(nodeDisposed.InternalStream, ConnectionSerializer.SplitSolution(519444));
            // The second copy sits at the left edge plus 2 and the bottom edge plus 5.
            SplitSolution(nodeDisposed.InternalStream, string.Format(CultureInfo.InvariantCulture, ConnectionSerializer.SplitSolution(519261), rootVariable.LLX + 2, rootVariable.LLY + 5));
            
            SplitSolution(nodeDisposed.InternalStream, begintext);

            SplitSolution(nodeDisposed.InternalStream, ConnectionSerializer.SplitSolution(519332));

            for (int i = 0; i < ConnectionSerializer.SplitSolution(519369).Length; i++)
            {
                string digit = digits[ConnectionSerializer.SplitSolution(519369)[i]];

                SplitSolution(nodeDisposed.InternalStream, digit);
                SplitSolution(nodeDisposed.InternalStream, string.Format(CultureInfo.InvariantCulture, ConnectionSerializer.SplitSolution(519386), displacements[ConnectionSerializer.SplitSolution(519369)[i]] + 1.5));
            }

            SplitSolution(nodeDisposed.InternalStream, ConnectionSerializer.SplitSolution(519437));
            SplitSolution(nodeDisposed.InternalStream, ConnectionSerializer.SplitSolution(25939));

			// Rewinds the stream so HideGroup receives it from its first byte.
			nodeDisposed.InternalStream.Position = 0;

            nodeDisposed.InternalStream = Core.Filters.Filter.HideGroup(nodeDisposed.InternalStream);

            // Marks the replaced data with the FlateDecode filter entry.
            nodeDisposed[PdfNames.Filter] = PdfNames.FlateDecode;
		}
	}
}
