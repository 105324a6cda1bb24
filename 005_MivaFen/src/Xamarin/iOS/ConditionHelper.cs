/*
 * Parses an AFM text stream in three passes over one StreamReader: header keys up to
 * StartCharMetrics, metric lines up to EndCharMetrics, then the remaining lines up to
 * EndFontMetrics. Each pass resumes where the previous one stopped, so the loops must stay in this
 * order. Reaching the end of the stream before a pass finds its marker throws.
 */
using System;
using System.Globalization;
using System.IO;
namespace MivaFen.Xamarin.iOS {
	internal class ConditionHelper {

		#region AFM loading

		/// <summary>
		/// Loads the font metrics from an AFM font file.
		/// </summary>
		/// <param name="afmStream">The stream holding the AFM file.</param>
		internal static AssistantSerializer BatchBuildLine(Stream afmStream) {
			// construct a stream reader
			StreamReader oReader = new StreamReader(afmStream, System.Text.Encoding.UTF8);

			// check the first line of the file to validate it is really an AFM file
			string strLine = oReader.ReadLine();
			if (strLine == null)
				throw new Exception("ERROR: The AFM file is corrupt or improperly formatted");

			if (!strLine.StartsWith("StartFontMetrics"))
				throw new Exception("ERROR: This not an AFM file, or is formatted in an unknown way");

			AssistantSerializer mtxData = new AssistantSerializer();

			bool bParsedFontMetrics = false;
			while (true) {
				strLine = oReader.ReadLine();
				if (strLine == null) {
					break;
				}

				// Tokens split on spaces only, so tab-separated lines are not recognised. Lines
				// with fewer than two tokens are skipped, which means StartCharMetrics needs its
				// count token to be seen. Unknown keys are ignored.
				string[] sTokens = strLine.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);

				// We need a minimum of 2 tokens per line
				if (sTokens.Length > 1) {
					switch (sTokens[0]) {
						case "FontName":
							mtxData.FontName = sTokens[1];
							break;
						case "FullName":
							// Names may contain spaces, so every token after the key is rejoined
							// with single spaces. FontName and Weight keep only the first token.
							mtxData.FullName = string.Join(" ", sTokens, 1, sTokens.Length - 1);
							break;
						case "FamilyName":
							mtxData.FamilyName = string.Join(" ", sTokens, 1, sTokens.Length - 1);
							break;
						case "Weight":
							mtxData.Weight = sTokens[1];
							break;
						case "ItalicAngle":
							// The invariant culture makes the decimal point read the same on every
							// device locale. A malformed value throws FormatException.
							mtxData.ItalicAngle = double.Parse(sTokens[1], CultureInfo.InvariantCulture);
							break;
						case "IsFixedPitch":
							mtxData.IsFixedPitch = (sTokens[1] == "true");
							break;
						case "FontBBox":
							// Fewer than four numbers after the key throws
							// IndexOutOfRangeException.
							mtxData.FontBBox = new double[] {
								double.Parse(sTokens[1], CultureInfo.InvariantCulture),
								double.Parse(sTokens[2], CultureInfo.InvariantCulture),
								double.Parse(sTokens[3], CultureInfo.InvariantCulture),
								double.Parse(sTokens[4], CultureInfo.InvariantCulture)
							};
							break;
						case "CharacterSet":
							mtxData.CharacterSet = sTokens[1];
							break;
						case "EncodingScheme":
							mtxData.EncodingScheme = sTokens[1];
							break;
						case "UnderlinePosition":
							mtxData.UnderlinePosition = double.Parse(sTokens[1], CultureInfo.InvariantCulture);
							break;
						case "UnderlineThickness":
							mtxData.UnderlineThickness = double.Parse(sTokens[1], CultureInfo.InvariantCulture);
							break;
						case "CapHeight":
							mtxData.CapHeight = double.Parse(sTokens[1], CultureInfo.InvariantCulture);
							break;
						case "XHeight":
							mtxData.XHeight = double.Parse(sTokens[1], CultureInfo.InvariantCulture);
							break;
						case "Ascender":
							mtxData.Ascender = double.Parse(sTokens[1], CultureInfo.InvariantCulture);
							break;
						case "Descender":
							mtxData.Descender = double.Parse(sTokens[1], CultureInfo.InvariantCulture);
							break;
						case "StdHW":
							mtxData.StdHW = double.Parse(sTokens[1], CultureInfo.InvariantCulture);
							break;
						case "StdVW":
							mtxData.StdVW = double.Parse(sTokens[1], CultureInfo.InvariantCulture);
							break;
						case "StartCharMetrics":
							bParsedFontMetrics = true;
							break;
					}
				}

				// Leaves right after StartCharMetrics so the next loop starts on the first metric
				// line.
				if (bParsedFontMetrics)
					break;
			}

			// validate that we successfully read the General Data portion of the file
			if (!bParsedFontMetrics)
				throw new Exception("ERROR: Did not find text 'C' indicating a successful read of General Data");

			// This section parses the individual glyph data for the AFM file.
			// Glyph data is of the following format:
			// C 38 ; WX 611 ; N E ; B 35 -12 599 669 ;
			bool bParsedGlyphData = false;

			double dWidthOfSpace = 0;
			double dMaxWidth = 0;
			// Starts high so that real codes lower it. If no metric line is read, FirstChar stays
			// 999 and LastChar stays 0.
			int iMinCode = 999;
			int iMaxCode = 0;

			while (true) {
				strLine = oReader.ReadLine();
				if (strLine == null) {
					break;
				}
				if (strLine.StartsWith("EndCharMetrics")) {
					bParsedGlyphData = true;
					break;
				}
				// Semicolons also separate tokens: "C 38 ; WX 611 ; N E ; B 35 -12 599 669 ;"
				// gives C, 38, WX, 611, N, E, B and four numbers, so width 611 is stored under
				// code 38.
				string[] sTokens = strLine.Split(new char[] { ' ', ';' }, StringSplitOptions.RemoveEmptyEntries);

				int iCode = 0;
				for (int i = 0; i < sTokens.Length; ++i) {
					bool xlate = false;

					switch (sTokens[i]) {
						case "C":
							iCode = int.Parse(sTokens[i + 1]);
							break;
						case "WX":
							mtxData.Widths[iCode] = double.Parse(sTokens[i + 1], CultureInfo.InvariantCulture);
							xlate = true;
							break;
					}

					// Stops at the first WX, so later tokens are never read. A line with no C
					// before WX stores its width under code 0.
					if (xlate)
						break;
				}

				// Code -1 still gets a width, all such glyphs sharing key -1, but it is left out
				// of the space width, code range and maximum width.
				if (iCode != -1) {
					if (iCode == 32) {
						dWidthOfSpace = mtxData.Widths[iCode];
					}

					if (iCode < iMinCode)
						iMinCode = iCode;
					if (iCode > iMaxCode)
						iMaxCode = iCode;
					if (mtxData.Widths[iCode] > dMaxWidth)
						dMaxWidth = mtxData.Widths[iCode];
				}
			}

			mtxData.SpaceWidth = dWidthOfSpace;
			mtxData.FirstChar = iMinCode;
			mtxData.LastChar = iMaxCode;
			mtxData.MaxWidth = dMaxWidth;

			if (!bParsedGlyphData)
				throw new Exception("End of AFM file was encountered before Glyph data could be read correctly");

			// Lines between EndCharMetrics and EndFontMetrics are read and discarded.
			bool bParsedEOF = false;
			while (true) {
				strLine = oReader.ReadLine();
				if (strLine == null) {
					break;
				}
				if (strLine.StartsWith("EndFontMetrics")) {
					bParsedEOF = true;
					break;
				}
			}

			if (!bParsedEOF)
				throw new Exception("End of AFM file (EOF) was not read correctly");

			return (mtxData);
		}
		#endregion
	}
}
