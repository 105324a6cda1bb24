/*
 * Writes numbers and text as raw bytes onto a Stream for PDF output. FindBuilder writes a string
 * one byte per character, FindCommand writes doubles as trimmed decimals and ProcessDrive writes
 * longs, each number followed by a space. CloseConnection and CheckTemplate are built on these
 * writers. DisposeDomain writes a header line from a version string, then a second line whose
 * character bytes are shifted up by 128. CheckTemplate appends two text runs to a content stream,
 * then rewinds it, replaces it with the stream returned by Filter.AllocateProject and sets its
 * Filter entry to FlateDecode.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Graphics;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.IsolatedStorage;

namespace MivaFen.Mono
{
	/// <summary>
	/// Every method is static and there are no fields, so calls share no state beyond the stream
	/// they are given.
	/// </summary>
	internal class AspectQueue
	{
		/// <summary>
		/// Writes strideWidth values of subjectRoot, starting at index thresholdSkipped, then an
		/// operator string chosen by that same count and by queueProject. Counts 1, 3 and 4 each
		/// select one of two resource strings; a count of 2 or any other value adds nothing after
		/// the numbers.
		/// </summary>
		internal static void CloseConnection(Stream outputStream, double[] subjectRoot, int thresholdSkipped, int strideWidth, bool queueProject)
		{
			FindCommand(outputStream, subjectRoot, thresholdSkipped, strideWidth);

			switch (strideWidth)
			{
				case 1:
					FindBuilder(outputStream, queueProject ? ResourceList.FindBuilder(73351) : ResourceList.FindBuilder(73346));
					break;
				case 3:
					FindBuilder(outputStream, queueProject ? ResourceList.FindBuilder(73450) : ResourceList.FindBuilder(73443));
					break;
				case 2:
					break;
				case 4:
					FindBuilder(outputStream, queueProject ? ResourceList.FindBuilder(73397) : ResourceList.FindBuilder(73392));
					break;
			}
		}

		/// <summary>
		/// Each char is cast to a byte, so only its low 8 bits are written; an empty string writes
		/// nothing.
		/// </summary>
		internal static void FindBuilder(Stream outputStream, string text)
		{
			byte[] bytes = new byte[text.Length];

			for(int i = 0; i < text.Length; ++i)
			{
				bytes[i] = (byte)text[i];
			}

			outputStream.Write(bytes, 0, bytes.Length);
		} 

		internal static void FindCommand(Stream outputStream, params double[] values)
		{
			FindCommand(outputStream, values, 0, values.Length);
		} 

		/// <summary>
		/// Writes each value with up to eight fractional digits, trailing zeros dropped, followed
		/// by a space. Values above 1e9 are clamped by writing back into the caller's array.
		/// Example 12.5: l becomes 12500000000, then 1250000000 after the division; the eight-digit
		/// loop emits 0000000 then 5, marks start1 at the 5 and leaves l = 12; a dot is placed and
		/// the integer loop adds 2 and 1, so "12.5 " is written.
		/// </summary>
		internal static void FindCommand(Stream outputStream, double[] values, int start, int count)
		{
			// Slot 0 holds the zero digit and slot 1 the space; all other digits are built from
			// the end of the buffer backward.
			byte[] buffer = new byte[128];

			buffer[0] = 48;
			buffer[1] = 32;

			for(int j = 0; j < count; ++j)
			{
				if(values[j + start] > 1000000000)
					values[j + start] = 1000000000;

				long l = (long)(values[j + start] * 1000000000);

				if(l < 0)
					l = -l;

				// Scaling by 1e9 and then dividing by 10 keeps eight truncated fractional digits,
				// so magnitudes below 1e-8 write the single zero digit.
				l /= 10;

				if(l == 0)
				{
					outputStream.Write(buffer, 0, 1);
				}
				else
				{       
					int i = buffer.Length - 1;

					int start1 = 0;

					for(int j1 = 0; j1 < 8; ++j1)
					{
						byte b = (byte)(l % 10);

						l /= 10;

						buffer[i] = (byte)(b + 48);
						// start1 marks the rightmost nonzero fractional digit, which becomes the
						// end of the written span so trailing zeros are cut.
						if(b != 0 && start1 == 0) 
							start1 = i;
						--i;
					}

					// If all eight fractional digits are zero, no dot is written and the span ends
					// just before them, so 3.0 writes "3".
					if(start1 != 0)
					{
						buffer[i] = 46; // '.'
						--i;
					}
					else
					{
						start1 = i;
					}

					// This loop runs at least once, so an integer digit is always present and -0.5
					// becomes "-0.5"; the sign comes from the stored value because l was made
					// positive.
					while(true)
					{
						byte b = (byte)(l % 10);

						l /= 10;

						buffer[i] = (byte)(b + 48);
						if(l == 0)
						{
							if(values[j + start] < 0)
							{
								--i;
								buffer[i] = 45; // '-'								
							}
							break;
						}
						--i;
					}

					outputStream.Write(buffer, i, start1 - i + 1);
				}
 
				outputStream.Write(buffer, 1, 1);
			}
		}

		/// <summary>
		/// Writes each long in decimal followed by a space. Taking the absolute value of each
		/// remainder, not of the whole number, avoids negating long.MinValue. For -305 the
		/// remainders are -5, 0 and -3, stored as 5, 0 and 3, and a minus sign is then prepended.
		/// </summary>
		internal static void ProcessDrive(Stream outputStream, params long[] values)
		{
			byte[] buffer = new byte[128];

			for(int j = 0; j < values.Length; ++j)
			{
				long l = values[j];

				if(l == 0)
				{
					outputStream.WriteByte((byte)'0');
				}
				else
				{
					int i = buffer.Length;

					while(l != 0)
					{
						long r = l % 10;
						byte b = (byte)(r < 0 ? -r : r);
						l /= 10;
						--i;
						buffer[i] = (byte)(b + 48);				
					}
 
					if(values[j] < 0)
					{
						--i;
						buffer[i] = 45; // '-'
					}

					outputStream.Write(buffer, i, buffer.Length - i);
				}

				outputStream.WriteByte((byte)' ');
			}
		}

		/// <summary>
		/// Writes ten bytes: five fixed bytes, the first three characters of version (which must be
		/// at least three long), and two fixed closing bytes. A second line follows with one fixed
		/// leading byte, each resource character plus 128, and the same two closing bytes.
		/// </summary>
		internal static void DisposeDomain(Stream outputStream, string version)
		{ 
			byte[] bytes = new byte[] { 37, 80, 68, 70, 45, 0, 0, 0, 13, 10 };

			bytes[5] = (byte)version[0];
			bytes[6] = (byte)version[1];
			bytes[7] = (byte)version[2];

			outputStream.Write(bytes, 0, bytes.Length);

			string commentText = ResourceList.FindBuilder(458958);

			byte[] commentBytes = new byte[commentText.Length + 3];

			commentBytes[0] = 37;

			for(int i = 0; i < commentText.Length; ++i)
			{
				// Characters below 128 map into the range 128 to 255; larger char values wrap when
				// cast.
				commentBytes[i + 1] = (byte)(128 + commentText[i]);
			}

			commentBytes[commentBytes.Length - 2] = 13;
			commentBytes[commentBytes.Length - 1] = 10;

			outputStream.Write(commentBytes, 0, commentBytes.Length);
		}

		/// <summary>
		/// Writes two identical text runs, one near the top-left of rect at (LLX+2, URY-25) and one
		/// near the bottom-left at (LLX+2, LLY+5).
		/// </summary>
		internal static void CheckTemplate(PdfCosStream contentStream, PdfStandardRectangle rect)
		{
			string bt_et = ResourceList.FindBuilder(458999);

			// Each character of resource string 485543 must be a key both here and in
			// numbers_width, or the lookup throws KeyNotFoundException.
			var numbers = new Dictionary<char, string>
										  {
											  {
												  '0', ResourceList.FindBuilder(472903)
												  },
											  {
												  '1', ResourceList.FindBuilder(474245)
												  },
											  {
												  '2', ResourceList.FindBuilder(474300)
												  },
											  {
												  '3', ResourceList.FindBuilder(475528)
												  },
											  {
												  '4', ResourceList.FindBuilder(477380)
												  },
											  {
												  '5', ResourceList.FindBuilder(477766)
												  },
											  {
												  '6', ResourceList.FindBuilder(478824)
												  },
											  {
												  '7', ResourceList.FindBuilder(480554)
												  },
											  {
												  '8', ResourceList.FindBuilder(480720)
												  },
											  {
												  '9', ResourceList.FindBuilder(483104)
												  },
											  {
												  '.', ResourceList.FindBuilder(484694)
												  },
										  };

			// Per-character widths; 1.5 is added to each one when the spacing after its glyph
			// string is formatted.
			var numbers_width = new Dictionary<char, double>
											 {
												 {
													 '0', 14.0625
													 },
												 {
													 '1', 3.125
													 },
												 {
													 '2', 13.8125
													 },
												 {
													 '3', 11.515626
													 },
												 {
													 '4', 14.71875
													 },
												 {
													 '5', 12.421874
													 },
												 {
													 '6', 13.46875
													 },
												 {
													 '7', 14.125
													 },
												 {
													 '8', 13.937504
													 },
												 {
													 '9', 13.593752
													 },
												 {
													 '.', 3.812504
													 }
											 };

			FindBuilder(contentStream.InternalStream, ResourceList.FindBuilder(485286));
			FindBuilder(contentStream.InternalStream, ResourceList.FindBuilder(485317));
			FindBuilder(contentStream.InternalStream, ResourceList.FindBuilder(485328));
			FindBuilder(contentStream.InternalStream, string.Format(CultureInfo.InvariantCulture, ResourceList.FindBuilder(485435), rect.LLX + 2, rect.URY - 25));
			FindBuilder(contentStream.InternalStream, bt_et);
			FindBuilder(contentStream.InternalStream, ResourceList.FindBuilder(485506));

			for(int i = 0; i < ResourceList.FindBuilder(485543).Length; ++i)
			{
				string text = numbers[ResourceList.FindBuilder(485543)[i]];

				FindBuilder(contentStream.InternalStream, text);
				FindBuilder(contentStream.InternalStream, string.Format(CultureInfo.InvariantCulture, ResourceList.FindBuilder(485560), numbers_width[ResourceList.FindBuilder(485543)[i]] + 1.5));
			}
			FindBuilder(contentStream.InternalStream, ResourceList.FindBuilder(485611));
			FindBuilder(contentStream.InternalStream, ResourceList.FindBuilder(25314));

			FindBuilder(contentStream.InternalStream, ResourceList.FindBuilder(485618));
			FindBuilder(contentStream.InternalStream, string.Format(CultureInfo.InvariantCulture, ResourceList.FindBuilder(485435), rect.LLX + 2, rect.LLY + 5));
			FindBuilder(contentStream.InternalStream, bt_et);
			FindBuilder(contentStream.InternalStream, ResourceList.FindBuilder(485506));

			// The same glyph loop as above, for the lower run.
			for(int i = 0; i < ResourceList.FindBuilder(485543).Length; ++i)
			{
				string text = numbers[ResourceList.FindBuilder(485543)[i]];

				FindBuilder(contentStream.InternalStream, text);
				FindBuilder(contentStream.InternalStream, string.Format(CultureInfo.InvariantCulture, ResourceList.FindBuilder(485560), numbers_width[ResourceList.FindBuilder(485543)[i]] + 1.5));
			}

			FindBuilder(contentStream.InternalStream, ResourceList.FindBuilder(485611));
			FindBuilder(contentStream.InternalStream, ResourceList.FindBuilder(25314));

			// Rewinding first means AllocateProject receives the stream positioned at its first
			// written byte.
			contentStream.InternalStream.Position = 0;

			contentStream.InternalStream = Filter.AllocateProject(contentStream.InternalStream);

			contentStream[PdfNames.Filter] = PdfNames.FlateDecode;
		}
	}
}
