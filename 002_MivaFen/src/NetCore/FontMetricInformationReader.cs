/*
 * Parses an AFM text stream into a Type1FontMetrics in three passes over one StreamReader: header
 * keywords up to StartCharMetrics, glyph width lines up to EndCharMetrics, then a scan for
 * EndFontMetrics. Each pass resumes where the previous one stopped, so their order is fixed. An
 * empty stream, a wrong first line or a missing section marker raises an Exception. Header
 * keywords absent from the file keep the defaults set by the Type1FontMetrics constructor. Besides
 * filling the widths dictionary, the glyph pass derives the space width, the maximum width and the
 * first and last character codes.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;

namespace MivaFen.NetCore
{
	internal class FontMetricInformationReader
	{
		public FontMetricInformationReader()
		{
		}

		/// <summary>
		/// Reads from the stream's current position. The reader is never disposed, so afmStream
		/// stays open and owned by the caller.
		/// </summary>
		internal static Type1FontMetrics Read(Stream afmStream)
		{
			StreamReader reader = new StreamReader(afmStream, UTF8Encoding.UTF8);
			string line = reader.ReadLine();

			if (line == null)
			{
				throw new Exception("The AFM stream is empty.");
			}
			else if (!line.StartsWith("StartFontMetrics"))
			{
				throw new Exception("The AFM Stream is not valid because it does not starts with StartFontMetrics tag.");
			}

			var metrics = new Type1FontMetrics();
			// Ends the header loop. If the stream ends first, it stays false and the check after
			// the loop throws.
			bool startCharMetricsOccured = false;

			do
			{
				line = reader.ReadLine();

				if (line == null)
				{
					break;
				}

				// Header lines are split on spaces only. Lines with fewer than two tokens are
				// skipped, and so are keywords the switch does not list.
				string[] tokens = line.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);

				if (tokens.Length > 1)
				{
					string token = tokens[0];

					switch (token)
					{
						case "FontName":
							metrics.FontName = tokens[1];
							break;
						case "FullName":
							// Names may contain spaces, so every token after the keyword is
							// rejoined with single spaces; a run of spaces in the file becomes one
							// space.
							metrics.FullName = string.Join(" ", tokens, 1, tokens.Length - 1);
							break;
						case "FamilyName":
							metrics.FamilyName = string.Join(" ", tokens, 1, tokens.Length - 1);
							break;
						case "Weight":
							metrics.Weight = tokens[1];
							break;
						case "FontBBox":
							// Expects four numbers after the keyword. InvariantCulture keeps '.'
							// as the decimal separator whatever the current culture is.
							metrics.FontBBox = new double[4] { double.Parse(tokens[1], CultureInfo.InvariantCulture), double.Parse(tokens[2], CultureInfo.InvariantCulture), double.Parse(tokens[3], CultureInfo.InvariantCulture), double.Parse(tokens[4], CultureInfo.InvariantCulture) };
							break;
						case "EncodingScheme":
							metrics.EncodingScheme = tokens[1];
							break;
						case "CharacterSet":
							metrics.CharacterSet = tokens[1];
							break;
						case "CapHeight":
							metrics.CapHeight = double.Parse(tokens[1], CultureInfo.InvariantCulture);
							break;
						case "XHeight":
							metrics.XHeight = double.Parse(tokens[1], CultureInfo.InvariantCulture);
							break;
						case "Ascender":
							metrics.Ascender = double.Parse(tokens[1], CultureInfo.InvariantCulture);
							break;
						case "Descender":
							metrics.Descender = double.Parse(tokens[1], CultureInfo.InvariantCulture);
							break;
						case "StdHW":
							metrics.StdHW = double.Parse(tokens[1], CultureInfo.InvariantCulture);
							break;
						case "StdVW":
							metrics.StdVW = double.Parse(tokens[1], CultureInfo.InvariantCulture);
							break;
						case "UnderlinePosition":
							metrics.UnderlinePosition = double.Parse(tokens[1], CultureInfo.InvariantCulture);
							break;
						case "UnderlineThickness":
							metrics.UnderlineThickness = double.Parse(tokens[1], CultureInfo.InvariantCulture);
							break;
						case "ItalicAngle":
							metrics.ItalicAngle = double.Parse(tokens[1], CultureInfo.InvariantCulture);
							break;
						case "IsFixedPitch":
							// Only the exact lowercase text true sets the flag; any other value
							// clears it.
							metrics.IsFixedPitch = tokens[1] == "true";
							break;
						case "StartCharMetrics":
							startCharMetricsOccured = true;
							break;
					}
				}
			}
			while (!startCharMetricsOccured);

			if (!startCharMetricsOccured)
			{
				throw new Exception("The StartCharMetrics section is missing in AFM stream.");
			}

			bool endCharMetricsOccured = false;
			double spaceWidth = 0;
			double maxWidth = 0;
			// Start values the first glyph replaces. If no glyph line has a code other than -1,
			// FirstChar stays 999 and LastChar stays 0.
			int firstChar = 999;
			int lastChar = 0;
			int currentChar = -1;

			while (true)
			{
				line = reader.ReadLine();

				if (line == null)
				{
					break;
				}

				if (line.StartsWith("EndCharMetrics"))
				{
					endCharMetricsOccured = true;
					break;
				}

				// Glyph lines are split on spaces and semicolons, so "C 32 ; WX 250 ; N space ;"
				// gives the tokens C, 32, WX, 250, N and space.
				string[] tokens = line.Split(new char[] { ' ', ';' }, StringSplitOptions.RemoveEmptyEntries);
				currentChar = -1;

				for (int i = 0; i < tokens.Length; i++)
				{
					bool exitLoop = false;
					string token = tokens[i];

					if (token == "C")
					{
						// The token after C is the character code, parsed with the current
						// culture.
						currentChar = int.Parse(tokens[i + 1]);
					}
					else if (token == "WX")
					{
						double width = double.Parse(tokens[i + 1], CultureInfo.InvariantCulture);
						// The width is stored under the code last seen, and the scan stops at WX,
						// so nothing after it on the line is read. If WX comes before any C, the
						// width is stored under key -1.
						metrics.Widths[currentChar] = width;
						exitLoop = true;
					}

					if (exitLoop)
						break;
				}

				// Code -1 still had its width written above but is left out of the range and the
				// maximum. For codes 65, 32 and 120 in that order, FirstChar ends at 32 and
				// LastChar at 120.
				if (currentChar != -1)
				{
					if (currentChar == 32)
					{
						// Only code 32 sets the space width; without it SpaceWidth stays 0.
						spaceWidth = metrics.Widths[currentChar];
					}

					if (currentChar < firstChar)
					{
						firstChar = currentChar;
					}

					if (currentChar > lastChar)
					{
						lastChar = currentChar;
					}

					if (metrics.Widths[currentChar] > maxWidth)
					{
						maxWidth = metrics.Widths[currentChar];
					}
				}

				currentChar = -1;
			}

			metrics.SpaceWidth = spaceWidth;
			metrics.FirstChar = firstChar;
			metrics.LastChar = lastChar;
			metrics.MaxWidth = maxWidth;

			if (!endCharMetricsOccured)
			{
				throw new Exception("The EndCharMetrics section is missing in AFM stream.");
			}

			bool endFontMetricsOccured = false;

			do
			{
				line = reader.ReadLine();

				if (line == null)
				{
					break;
				}

				// Any line beginning with EndFontMetrics ends the scan. Lines before it, such as
				// kerning data, are read and ignored.
				endFontMetricsOccured = line.StartsWith("EndFontMetrics");
			}
			while (!endFontMetricsOccured);

			if (!endFontMetricsOccured)
			{
				throw new Exception("The EndFontMetrics section is missing in AFM stream.");
			}

			return metrics;
		}
	}
}
