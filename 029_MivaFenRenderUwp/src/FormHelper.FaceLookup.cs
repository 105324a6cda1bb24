/*
 * Resolves a font name to one of fourteen pairs of per-font tables and uses them to turn
 * single-byte character codes into glyph data and widths. JoinAddin turns a font name into a
 * canonical name by matching it, with spaces removed, against the alias arrays in containerCache;
 * names that match nothing become "Helvetica". UpdateActivator uses that canonical name to choose
 * a glyph-name-to-index dictionary (timerHeader) and an indexed byte-array table (handlerHeader),
 * and builds a single WinAnsi encoding record. SelectStub depends on those two fields: it maps a
 * code to a glyph name through rootTimer, the name to an index through timerHeader, and the index
 * to bytes in handlerHeader. FindAddin makes the same font choice statically and pairs each
 * dictionary with a width array instead. IncreaseDisk and ListQueue fill two of the shared
 * name-to-index dictionaries.
 */
namespace MivaFen.Render.Uwp
{
	using System;
	using System.Collections.Generic;
	using System.Text;
	using MivaFen.Core;
	using MivaFen.Core.Encodings;
	using MivaFen.Graphics.Fonts;
	using MivaFen.Graphics.Fonts.Otf;
	using MivaFen.Rendering.Core;
	using MivaFen.Rendering.Core.Fonts;

	internal partial class FormHelper : ToolboxDictionary
	{
		/// <summary>
		/// Builds cancelLength, the name-to-index dictionary that UpdateActivator and FindAddin
		/// pick for "Courier-Oblique". Its index addresses childGenerator entries in SelectStub and
		/// containerPosition widths in FindAddin. Each call replaces the whole dictionary.
		/// </summary>
		private static void IncreaseDisk()
		{
			cancelLength = new Dictionary<string, int>();

			// Indices run upward in listed order, from 0 to 222. Each one is a position in the
			// arrays paired with this dictionary, so inserting or removing a line shifts every
			// later glyph onto another entry.
			cancelLength["space"] = 0;
			cancelLength["exclam"] = 1;
			cancelLength["quotedbl"] = 2;
			cancelLength["numbersign"] = 3;
			cancelLength["dollar"] = 4;
			cancelLength["percent"] = 5;
			cancelLength["ampersand"] = 6;
			cancelLength["quotesingle"] = 7;
			cancelLength["parenleft"] = 8;
			cancelLength["parenright"] = 9;
			cancelLength["asterisk"] = 10;
			cancelLength["plus"] = 11;
			cancelLength["comma"] = 12;
			cancelLength["hyphen"] = 13;
			cancelLength["period"] = 14;
			cancelLength["slash"] = 15;
			cancelLength["zero"] = 16;
			cancelLength["one"] = 17;
			cancelLength["two"] = 18;
			cancelLength["three"] = 19;
			cancelLength["four"] = 20;
			cancelLength["five"] = 21;
			cancelLength["six"] = 22;
			cancelLength["seven"] = 23;
			cancelLength["eight"] = 24;
			cancelLength["nine"] = 25;
			cancelLength["colon"] = 26;
			cancelLength["semicolon"] = 27;
			cancelLength["less"] = 28;
			cancelLength["equal"] = 29;
			cancelLength["greater"] = 30;
			cancelLength["question"] = 31;
			cancelLength["at"] = 32;
			cancelLength["A"] = 33;
			cancelLength["B"] = 34;
			cancelLength["C"] = 35;
			cancelLength["D"] = 36;
			cancelLength["E"] = 37;
			cancelLength["F"] = 38;
			cancelLength["G"] = 39;
			cancelLength["H"] = 40;
			cancelLength["I"] = 41;
			cancelLength["J"] = 42;
			cancelLength["K"] = 43;
			cancelLength["L"] = 44;
			cancelLength["M"] = 45;
			cancelLength["N"] = 46;
			cancelLength["O"] = 47;
			cancelLength["P"] = 48;
			cancelLength["Q"] = 49;
			cancelLength["R"] = 50;
			cancelLength["S"] = 51;
			cancelLength["T"] = 52;
			cancelLength["U"] = 53;
			cancelLength["V"] = 54;
			cancelLength["W"] = 55;
			cancelLength["X"] = 56;
			cancelLength["Y"] = 57;
			cancelLength["Z"] = 58;
			cancelLength["bracketleft"] = 59;
			cancelLength["backslash"] = 60;
			cancelLength["bracketright"] = 61;
			cancelLength["asciicircum"] = 62;
			cancelLength["underscore"] = 63;
			cancelLength["grave"] = 64;
			cancelLength["a"] = 65;
			cancelLength["b"] = 66;
			cancelLength["c"] = 67;
			cancelLength["d"] = 68;
			cancelLength["e"] = 69;
			cancelLength["f"] = 70;
			cancelLength["g"] = 71;
			cancelLength["h"] = 72;
			cancelLength["i"] = 73;
			cancelLength["j"] = 74;
			cancelLength["k"] = 75;
			cancelLength["l"] = 76;
			cancelLength["m"] = 77;
			cancelLength["n"] = 78;
			cancelLength["o"] = 79;
			cancelLength["p"] = 80;
			cancelLength["q"] = 81;
			cancelLength["r"] = 82;
			cancelLength["s"] = 83;
			cancelLength["t"] = 84;
			cancelLength["u"] = 85;
			cancelLength["v"] = 86;
			cancelLength["w"] = 87;
			cancelLength["x"] = 88;
			cancelLength["y"] = 89;
			cancelLength["z"] = 90;
			cancelLength["braceleft"] = 91;
			cancelLength["bar"] = 92;
			cancelLength["braceright"] = 93;
			cancelLength["asciitilde"] = 94;
			cancelLength["bullet"] = 95;
			cancelLength["Euro"] = 96;
			// When a key is assigned again, the indexer keeps the later value. "bullet" is set
			// several times and ends at 125, and no name maps to the indices it is given earlier.
			cancelLength["bullet"] = 97;
			cancelLength["quotesinglbase"] = 98;
			cancelLength["florin"] = 99;
			cancelLength["quotedblbase"] = 100;
			cancelLength["ellipsis"] = 101;
			cancelLength["dagger"] = 102;
			cancelLength["daggerdbl"] = 103;
			cancelLength["circumflex"] = 104;
			cancelLength["perthousand"] = 105;
			cancelLength["Scaron"] = 106;
			cancelLength["guilsinglleft"] = 107;
			cancelLength["OE"] = 108;
			cancelLength["bullet"] = 109;
			cancelLength["Zcaron"] = 110;
			cancelLength["bullet"] = 111;
			cancelLength["bullet"] = 112;
			cancelLength["quoteleft"] = 113;
			cancelLength["quoteright"] = 114;
			cancelLength["quotedblleft"] = 115;
			cancelLength["quotedblright"] = 116;
			cancelLength["bullet"] = 117;
			cancelLength["endash"] = 118;
			cancelLength["emdash"] = 119;
			cancelLength["tilde"] = 120;
			cancelLength["trademark"] = 121;
			cancelLength["scaron"] = 122;
			cancelLength["guilsinglright"] = 123;
			cancelLength["oe"] = 124;
			cancelLength["bullet"] = 125;
			cancelLength["zcaron"] = 126;
			cancelLength["Ydieresis"] = 127;
			cancelLength["exclamdown"] = 128;
			cancelLength["cent"] = 129;
			cancelLength["sterling"] = 130;
			cancelLength["currency"] = 131;
			cancelLength["yen"] = 132;
			cancelLength["brokenbar"] = 133;
			cancelLength["section"] = 134;
			cancelLength["dieresis"] = 135;
			cancelLength["copyright"] = 136;
			cancelLength["ordfeminine"] = 137;
			cancelLength["guillemotleft"] = 138;
			cancelLength["logicalnot"] = 139;
			// "hyphen" was set to 13 above, and this assignment replaces it, so lookups of
			// "hyphen" return 140.
			cancelLength["hyphen"] = 140;
			cancelLength["registered"] = 141;
			cancelLength["macron"] = 142;
			cancelLength["degree"] = 143;
			cancelLength["plusminus"] = 144;
			cancelLength["twosuperior"] = 145;
			cancelLength["threesuperior"] = 146;
			cancelLength["acute"] = 147;
			cancelLength["mu"] = 148;
			cancelLength["paragraph"] = 149;
			cancelLength["periodcentered"] = 150;
			cancelLength["cedilla"] = 151;
			cancelLength["onesuperior"] = 152;
			cancelLength["ordmasculine"] = 153;
			cancelLength["guillemotright"] = 154;
			cancelLength["onequarter"] = 155;
			cancelLength["onehalf"] = 156;
			cancelLength["threequarters"] = 157;
			cancelLength["questiondown"] = 158;
			cancelLength["Agrave"] = 159;
			cancelLength["Aacute"] = 160;
			cancelLength["Acircumflex"] = 161;
			cancelLength["Atilde"] = 162;
			cancelLength["Adieresis"] = 163;
			cancelLength["Aring"] = 164;
			cancelLength["AE"] = 165;
			cancelLength["Ccedilla"] = 166;
			cancelLength["Egrave"] = 167;
			cancelLength["Eacute"] = 168;
			cancelLength["Ecircumflex"] = 169;
			cancelLength["Edieresis"] = 170;
			cancelLength["Igrave"] = 171;
			cancelLength["Iacute"] = 172;
			cancelLength["Icircumflex"] = 173;
			cancelLength["Idieresis"] = 174;
			cancelLength["Eth"] = 175;
			cancelLength["Ntilde"] = 176;
			cancelLength["Ograve"] = 177;
			cancelLength["Oacute"] = 178;
			cancelLength["Ocircumflex"] = 179;
			cancelLength["Otilde"] = 180;
			cancelLength["Odieresis"] = 181;
			cancelLength["multiply"] = 182;
			cancelLength["Oslash"] = 183;
			cancelLength["Ugrave"] = 184;
			cancelLength["Uacute"] = 185;
			cancelLength["Ucircumflex"] = 186;
			cancelLength["Udieresis"] = 187;
			cancelLength["Yacute"] = 188;
			cancelLength["Thorn"] = 189;
			cancelLength["germandbls"] = 190;
			cancelLength["agrave"] = 191;
			cancelLength["aacute"] = 192;
			cancelLength["acircumflex"] = 193;
			cancelLength["atilde"] = 194;
			cancelLength["adieresis"] = 195;
			cancelLength["aring"] = 196;
			cancelLength["ae"] = 197;
			cancelLength["ccedilla"] = 198;
			cancelLength["egrave"] = 199;
			cancelLength["eacute"] = 200;
			cancelLength["ecircumflex"] = 201;
			cancelLength["edieresis"] = 202;
			cancelLength["igrave"] = 203;
			cancelLength["iacute"] = 204;
			cancelLength["icircumflex"] = 205;
			cancelLength["idieresis"] = 206;
			cancelLength["eth"] = 207;
			cancelLength["ntilde"] = 208;
			cancelLength["ograve"] = 209;
			cancelLength["oacute"] = 210;
			cancelLength["ocircumflex"] = 211;
			cancelLength["otilde"] = 212;
			cancelLength["odieresis"] = 213;
			cancelLength["divide"] = 214;
			cancelLength["oslash"] = 215;
			cancelLength["ugrave"] = 216;
			cancelLength["uacute"] = 217;
			cancelLength["ucircumflex"] = 218;
			cancelLength["udieresis"] = 219;
			cancelLength["yacute"] = 220;
			cancelLength["thorn"] = 221;
			cancelLength["ydieresis"] = 222;
		}

		/// <summary>
		/// Returns syncObjectCount, which UpdateActivator fills with exactly one encoding record.
		/// Before that call it holds whatever the field was set to elsewhere.
		/// </summary>
		internal override OtfEncodingRecordTable[] ShowAssistant
		{
			get
			{
				return syncObjectCount;
			}
		}

		/// <summary>
		/// Selects the glyph tables for this instance, which SelectStub needs first. Substring(1)
		/// drops the first character, so "/Times-Bold" becomes "Times-Bold". An empty string throws
		/// ArgumentOutOfRangeException. The rest of the name is canonicalized by JoinAddin, so an
		/// unknown name ends up in the Helvetica branch. If JoinAddin returns a name that no branch
		/// lists, timerHeader and handlerHeader keep their earlier values.
		/// </summary>
		internal void UpdateActivator(String logCollection)
		{
			logCollection = JoinAddin(logCollection.Substring(1));

			if (logCollection == "Helvetica")
			{
				timerHeader = lastWrapper;
				handlerHeader = variableDisposed;
			}
			else if (logCollection == "Helvetica-Bold")
			{
				timerHeader = activeVariable;
				handlerHeader = valuesInitialized;
			}
			else if (logCollection == "Helvetica-BoldOblique")
			{
				timerHeader = filterCount;
				handlerHeader = propStoreCount;
			}
			else if (logCollection == "Helvetica-Oblique")
			{
				timerHeader = managerEnabled;
				handlerHeader = nameHandle;
			}
			else if (logCollection == "Courier")
			{
				timerHeader = dataToken;
				handlerHeader = containerCollection;
			}
			else if (logCollection == "Courier-Bold")
			{
				timerHeader = syncObject;
				handlerHeader = userDataCollection;
			}
			else if (logCollection == "Courier-BoldOblique")
			{
				timerHeader = filterPosition;
				handlerHeader = wrapperMap;
			}
			else if (logCollection == "Courier-Oblique")
			{
				timerHeader = cancelLength;
				handlerHeader = childGenerator;
			}
			else if (logCollection == "Times-Roman")
			{
				timerHeader = captionPosition;
				handlerHeader = queryCount;
			}
			else if (logCollection == "Times-Bold")
			{
				timerHeader = parentCategory;
				handlerHeader = dataID;
			}
			else if (logCollection == "Times-BoldItalic")
			{
				timerHeader = windowInitialized;
				handlerHeader = lastFont;
			}
			else if (logCollection == "Times-Italic")
			{
				timerHeader = handlerCache;
				handlerHeader = lineDisposed;
			}
			else if (logCollection == "Symbol")
			{
				// Only the Symbol and ZapfDingbats branches set RebuildIcon and FormatReference.
				// The other branches leave those two members unchanged.
				timerHeader = messageCollection;
				handlerHeader = generatorCollection;

				RebuildIcon = 4;
				FormatReference = "Symbol";
			}
			else if (logCollection == "ZapfDingbats")
			{
				timerHeader = optionsInstance;
				handlerHeader = parentGenerator;

				RebuildIcon = 4;
				FormatReference = "ZapfDingbats";
			}

			// Every font gets the same 0,0,1,1 bounding box, whichever branch ran.
			variableEnabled = new BoundingBox(0, 0, 1, 1);

			// The one record built here goes into two places: the single-element array that
			// ShowAssistant exposes, and currentCategory. Each call builds a new record and array.
			syncObjectCount = new OtfEncodingRecordTable[1];
			OtfEncodingRecordTable suppressCommand = new OtfEncodingRecordTable();
			suppressCommand.PlatformID = 3;
			suppressCommand.EncodingID = 1;
			suppressCommand.Encoding = PdfFontEncoding.WinAnsi;

			syncObjectCount[0] = suppressCommand;

			currentCategory = suppressCommand;
		}

		/// <summary>
		/// Maps a small set of code points onto single-byte codes and returns every other value
		/// unchanged. For example, 8216 becomes 145, 8221 becomes 148, 8211 becomes 150 and 8212
		/// becomes 151, while 65 comes back as 65.
		/// </summary>
		internal override int QuoteReference(int logCollection)
		{
			switch (logCollection)
			{
				case 8216:
					logCollection = 145;
					break;

				case 8217:
					logCollection = 146;
					break;

				case 8220:
					logCollection = 147;
					break;

				case 8221:
					logCollection = 148;
					break;

				case 8211:
					logCollection = 150;
					break;

				case 8212:
					logCollection = 151;
					break;

				case 8218:
					break;

				case 8219:
					break;
			}

			return logCollection;
		}


		/// <summary>
		/// Creates a new Directory bound to this helper on each call and passes it the code and the
		/// path. Whatever glyph definition RegisterContext produces is returned as is.
		/// </summary>
		protected override GlyphDefinition FreeToolbox(Int32 logCollection, Double childUrl, ExtensibleGraphicPath keywordsEnabled)
		{
			Directory crashHandler = new Directory(this);
			return crashHandler.RegisterContext(logCollection, keywordsEnabled);
		}

		/// <summary>
		/// Returns null in three cases: the code is 256 or more, rootTimer has no name at that
		/// code, or the font's dictionary lacks that name. A negative code makes the rootTimer
		/// index throw. With the Helvetica tables, a code whose rootTimer entry is "A" resolves to
		/// index 33 and returns handlerHeader[33].
		/// </summary>
		internal byte[] SelectStub(int logCollection)
		{
			byte[] result = null;

			if (logCollection < 256)
			{
				String glyphName = null;

				glyphName = rootTimer[logCollection];

				if (glyphName != null)
				{
					Int32 index = 0;

					if (timerHeader.TryGetValue(glyphName, out index) == true)
					{
						result = handlerHeader[index];
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Finds a glyph name by linear search of rootTimer and stops at the first match. A name
		/// that is not found also returns 0, so a miss looks the same as a match at code 0.
		/// </summary>
		internal override int SaveImage(string logCollection)
		{
			int result = 0;

			for (int index = 0; index < rootTimer.Length; index++)
			{
				if (rootTimer[index] == logCollection)
				{
					result = index;
					break;
				}
			}

			return result;
		}


		/// <summary>
		/// Helvetica's widths and dictionary are assigned before the name is tested. They remain in
		/// use only if JoinAddin's result matches none of the listed names, which happens when it
		/// returns a containerCache name that no branch handles.
		/// </summary>
		internal static int[] FindAddin(string logCollection, string[] childUrl)
		{
			int[] widths = wrapperList;

			int[] result = null;

			Dictionary<string, int> glyphIndices = lastWrapper;

			logCollection = JoinAddin(logCollection.Substring(1));

			if (logCollection == "Helvetica")
			{
				widths = wrapperList;
				glyphIndices = lastWrapper;
			}
			else if (logCollection == "Helvetica-Bold")
			{
				widths = logLength;
				glyphIndices = activeVariable;
			}
			else if (logCollection == "Helvetica-BoldOblique")
			{
				widths = colorAvailable;
				glyphIndices = filterCount;
			}
			else if (logCollection == "Helvetica-Oblique")
			{
				widths = childWindow;
				glyphIndices = managerEnabled;
			}
			else if (logCollection == "Courier")
			{
				widths = cancelCache;
				glyphIndices = dataToken;
			}
			else if (logCollection == "Courier-Bold")
			{
				widths = activeGenerator;
				glyphIndices = syncObject;
			}
			else if (logCollection == "Courier-BoldOblique")
			{
				widths = previousQuery;
				glyphIndices = filterPosition;
			}
			else if (logCollection == "Courier-Oblique")
			{
				widths = containerPosition;
				glyphIndices = cancelLength;
			}
			else if (logCollection == "Times-Roman")
			{
				widths = reasonAvailable;
				glyphIndices = captionPosition;
			}
			else if (logCollection == "Times-Bold")
			{
				widths = currentValues;
				glyphIndices = parentCategory;
			}
			else if (logCollection == "Times-BoldItalic")
			{
				widths = variableToken;
				glyphIndices = windowInitialized;
			}
			else if (logCollection == "Times-Italic")
			{
				widths = rootColor;
				glyphIndices = handlerCache;
			}
			else if (logCollection == "Symbol")
			{
				widths = childFilter;
				glyphIndices = messageCollection;
			}
			else if (logCollection == "ZapfDingbats")
			{
				widths = previousReason;
				glyphIndices = optionsInstance;
			}

			Double widthTable = 0;

			// The result is 256 triples of three ints, 768 in all. For each code i, the triple at
			// 3*i holds i, i again, and that glyph's width. For example, code 65 fills entries
			// 195, 196 and 197. childUrl must have at least 256 entries, or indexing it throws.
			if (widths != null)
			{
				result = new int[256 * 3];

				for (Int32 i = 0; i < 256; i++)
				{
					// The width resets to 0 for each code, so a null name or a name missing from
					// the dictionary gives width 0 rather than the previous code's width.
					widthTable = 0;
					string glyphMap = childUrl[i];

					if (glyphMap != null)
					{
						Int32 index = 0;

						if (glyphIndices.TryGetValue(glyphMap, out index) == true)
						{
							widthTable = widths[index];
						}
					}

					result[3 * i] = i;
					result[3 * i + 1] = i;
					// The cast to int drops any fractional part of the width.
					result[3 * i + 2] = (int)widthTable;
				}
			}

			return result;
		}

		/// <summary>
		/// Reports whether a font name is one of the aliases in containerCache. It removes one
		/// leading slash and every space before comparing, so "/Times Roman" is tested as
		/// "TimesRoman". The comparison is exact and case-sensitive, and it returns true at the
		/// first alias array that contains the name.
		/// </summary>
		internal static Boolean DisableCommand(String logCollection)
		{
			if (logCollection.StartsWith("/") == true)
			{
				logCollection = logCollection.Substring(1);
			}

			logCollection = logCollection.Replace(" ", "");

			for (int index = 0; index < containerCache.Length; index++)
			{
				if (Array.IndexOf(containerCache[index], logCollection) != -1)
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Unlike DisableCommand, this does not strip a leading slash; the callers remove the first
		/// character themselves. The unmodified input assigned to result here is always replaced:
		/// by the first alias in the matching array, or by "Helvetica" when nothing matches.
		/// </summary>
		internal static String JoinAddin(String logCollection)
		{
			String result = logCollection;

			logCollection = logCollection.Replace(" ", "");

			Boolean suppressCommand = false;

			for (int assemblyAssignment = 0; assemblyAssignment < containerCache.Length; assemblyAssignment++)
			{
				// The first element of each alias array serves as the canonical name, so the order
				// within each containerCache entry matters.
				if (Array.IndexOf(containerCache[assemblyAssignment], logCollection) != -1)
				{
					result = containerCache[assemblyAssignment][0];
					suppressCommand = true;
					break;
				}
			}

			if (suppressCommand == false)
			{
				result = "Helvetica";
			}

			return result;
		}

		/// <summary>
		/// Builds lastWrapper, the Helvetica dictionary. It is also what FindAddin starts with
		/// before choosing a font. Its layout is the same as IncreaseDisk's, with one more name,
		/// "minus", at index 223. As there, the repeated "bullet" and "hyphen" keys keep their last
		/// values, 125 and 140.
		/// </summary>
		private static void ListQueue()
		{
			lastWrapper = new Dictionary<string, int>();

			lastWrapper["space"] = 0;
			lastWrapper["exclam"] = 1;
			lastWrapper["quotedbl"] = 2;
			lastWrapper["numbersign"] = 3;
			lastWrapper["dollar"] = 4;
			lastWrapper["percent"] = 5;
			lastWrapper["ampersand"] = 6;
			lastWrapper["quotesingle"] = 7;
			lastWrapper["parenleft"] = 8;
			lastWrapper["parenright"] = 9;
			lastWrapper["asterisk"] = 10;
			lastWrapper["plus"] = 11;
			lastWrapper["comma"] = 12;
			lastWrapper["hyphen"] = 13;
			lastWrapper["period"] = 14;
			lastWrapper["slash"] = 15;
			lastWrapper["zero"] = 16;
			lastWrapper["one"] = 17;
			lastWrapper["two"] = 18;
			lastWrapper["three"] = 19;
			lastWrapper["four"] = 20;
			lastWrapper["five"] = 21;
			lastWrapper["six"] = 22;
			lastWrapper["seven"] = 23;
			lastWrapper["eight"] = 24;
			lastWrapper["nine"] = 25;
			lastWrapper["colon"] = 26;
			lastWrapper["semicolon"] = 27;
			lastWrapper["less"] = 28;
			lastWrapper["equal"] = 29;
			lastWrapper["greater"] = 30;
			lastWrapper["question"] = 31;
			lastWrapper["at"] = 32;
			lastWrapper["A"] = 33;
			lastWrapper["B"] = 34;
			lastWrapper["C"] = 35;
			lastWrapper["D"] = 36;
			lastWrapper["E"] = 37;
			lastWrapper["F"] = 38;
			lastWrapper["G"] = 39;
			lastWrapper["H"] = 40;
			lastWrapper["I"] = 41;
			lastWrapper["J"] = 42;
			lastWrapper["K"] = 43;
			lastWrapper["L"] = 44;
			lastWrapper["M"] = 45;
			lastWrapper["N"] = 46;
			lastWrapper["O"] = 47;
			lastWrapper["P"] = 48;
			lastWrapper["Q"] = 49;
			lastWrapper["R"] = 50;
			lastWrapper["S"] = 51;
			lastWrapper["T"] = 52;
			lastWrapper["U"] = 53;
			lastWrapper["V"] = 54;
			lastWrapper["W"] = 55;
			lastWrapper["X"] = 56;
			lastWrapper["Y"] = 57;
			lastWrapper["Z"] = 58;
			lastWrapper["bracketleft"] = 59;
			lastWrapper["backslash"] = 60;
			lastWrapper["bracketright"] = 61;
			lastWrapper["asciicircum"] = 62;
			lastWrapper["underscore"] = 63;
			lastWrapper["grave"] = 64;
			lastWrapper["a"] = 65;
			lastWrapper["b"] = 66;
			lastWrapper["c"] = 67;
			lastWrapper["d"] = 68;
			lastWrapper["e"] = 69;
			lastWrapper["f"] = 70;
			lastWrapper["g"] = 71;
			lastWrapper["h"] = 72;
			lastWrapper["i"] = 73;
			lastWrapper["j"] = 74;
			lastWrapper["k"] = 75;
			lastWrapper["l"] = 76;
			lastWrapper["m"] = 77;
			lastWrapper["n"] = 78;
			lastWrapper["o"] = 79;
			lastWrapper["p"] = 80;
			lastWrapper["q"] = 81;
			lastWrapper["r"] = 82;
			lastWrapper["s"] = 83;
			lastWrapper["t"] = 84;
			lastWrapper["u"] = 85;
			lastWrapper["v"] = 86;
			lastWrapper["w"] = 87;
			lastWrapper["x"] = 88;
			lastWrapper["y"] = 89;
			lastWrapper["z"] = 90;
			lastWrapper["braceleft"] = 91;
			lastWrapper["bar"] = 92;
			lastWrapper["braceright"] = 93;
			lastWrapper["asciitilde"] = 94;
			lastWrapper["bullet"] = 95;
			lastWrapper["Euro"] = 96;
			lastWrapper["bullet"] = 97;
			lastWrapper["quotesinglbase"] = 98;
			lastWrapper["florin"] = 99;
			lastWrapper["quotedblbase"] = 100;
			lastWrapper["ellipsis"] = 101;
			lastWrapper["dagger"] = 102;
			lastWrapper["daggerdbl"] = 103;
			lastWrapper["circumflex"] = 104;
			lastWrapper["perthousand"] = 105;
			lastWrapper["Scaron"] = 106;
			lastWrapper["guilsinglleft"] = 107;
			lastWrapper["OE"] = 108;
			lastWrapper["bullet"] = 109;
			lastWrapper["Zcaron"] = 110;
			lastWrapper["bullet"] = 111;
			lastWrapper["bullet"] = 112;
			lastWrapper["quoteleft"] = 113;
			lastWrapper["quoteright"] = 114;
			lastWrapper["quotedblleft"] = 115;
			lastWrapper["quotedblright"] = 116;
			lastWrapper["bullet"] = 117;
			lastWrapper["endash"] = 118;
			lastWrapper["emdash"] = 119;
			lastWrapper["tilde"] = 120;
			lastWrapper["trademark"] = 121;
			lastWrapper["scaron"] = 122;
			lastWrapper["guilsinglright"] = 123;
			lastWrapper["oe"] = 124;
			lastWrapper["bullet"] = 125;
			lastWrapper["zcaron"] = 126;
			lastWrapper["Ydieresis"] = 127;
			lastWrapper["exclamdown"] = 128;
			lastWrapper["cent"] = 129;
			lastWrapper["sterling"] = 130;
			lastWrapper["currency"] = 131;
			lastWrapper["yen"] = 132;
			lastWrapper["brokenbar"] = 133;
			lastWrapper["section"] = 134;
			lastWrapper["dieresis"] = 135;
			lastWrapper["copyright"] = 136;
			lastWrapper["ordfeminine"] = 137;
			lastWrapper["guillemotleft"] = 138;
			lastWrapper["logicalnot"] = 139;
			lastWrapper["hyphen"] = 140;
			lastWrapper["registered"] = 141;
			lastWrapper["macron"] = 142;
			lastWrapper["degree"] = 143;
			lastWrapper["plusminus"] = 144;
			lastWrapper["twosuperior"] = 145;
			lastWrapper["threesuperior"] = 146;
			lastWrapper["acute"] = 147;
			lastWrapper["mu"] = 148;
			lastWrapper["paragraph"] = 149;
			lastWrapper["periodcentered"] = 150;
			lastWrapper["cedilla"] = 151;
			lastWrapper["onesuperior"] = 152;
			lastWrapper["ordmasculine"] = 153;
			lastWrapper["guillemotright"] = 154;
			lastWrapper["onequarter"] = 155;
			lastWrapper["onehalf"] = 156;
			lastWrapper["threequarters"] = 157;
			lastWrapper["questiondown"] = 158;
			lastWrapper["Agrave"] = 159;
			lastWrapper["Aacute"] = 160;
			lastWrapper["Acircumflex"] = 161;
			lastWrapper["Atilde"] = 162;
			lastWrapper["Adieresis"] = 163;
			lastWrapper["Aring"] = 164;
			lastWrapper["AE"] = 165;
			lastWrapper["Ccedilla"] = 166;
			lastWrapper["Egrave"] = 167;
			lastWrapper["Eacute"] = 168;
			lastWrapper["Ecircumflex"] = 169;
			lastWrapper["Edieresis"] = 170;
			lastWrapper["Igrave"] = 171;
			lastWrapper["Iacute"] = 172;
			lastWrapper["Icircumflex"] = 173;
			lastWrapper["Idieresis"] = 174;
			lastWrapper["Eth"] = 175;
			lastWrapper["Ntilde"] = 176;
			lastWrapper["Ograve"] = 177;
			lastWrapper["Oacute"] = 178;
			lastWrapper["Ocircumflex"] = 179;
			lastWrapper["Otilde"] = 180;
			lastWrapper["Odieresis"] = 181;
			lastWrapper["multiply"] = 182;
			lastWrapper["Oslash"] = 183;
			lastWrapper["Ugrave"] = 184;
			lastWrapper["Uacute"] = 185;
			lastWrapper["Ucircumflex"] = 186;
			lastWrapper["Udieresis"] = 187;
			lastWrapper["Yacute"] = 188;
			lastWrapper["Thorn"] = 189;
			lastWrapper["germandbls"] = 190;
			lastWrapper["agrave"] = 191;
			lastWrapper["aacute"] = 192;
			lastWrapper["acircumflex"] = 193;
			lastWrapper["atilde"] = 194;
			lastWrapper["adieresis"] = 195;
			lastWrapper["aring"] = 196;
			lastWrapper["ae"] = 197;
			lastWrapper["ccedilla"] = 198;
			lastWrapper["egrave"] = 199;
			lastWrapper["eacute"] = 200;
			lastWrapper["ecircumflex"] = 201;
			lastWrapper["edieresis"] = 202;
			lastWrapper["igrave"] = 203;
			lastWrapper["iacute"] = 204;
			lastWrapper["icircumflex"] = 205;
			lastWrapper["idieresis"] = 206;
			lastWrapper["eth"] = 207;
			lastWrapper["ntilde"] = 208;
			lastWrapper["ograve"] = 209;
			lastWrapper["oacute"] = 210;
			lastWrapper["ocircumflex"] = 211;
			lastWrapper["otilde"] = 212;
			lastWrapper["odieresis"] = 213;
			lastWrapper["divide"] = 214;
			lastWrapper["oslash"] = 215;
			lastWrapper["ugrave"] = 216;
			lastWrapper["uacute"] = 217;
			lastWrapper["ucircumflex"] = 218;
			lastWrapper["udieresis"] = 219;
			lastWrapper["yacute"] = 220;
			lastWrapper["thorn"] = 221;
			lastWrapper["ydieresis"] = 222;
			// Index 223 expects the Helvetica arrays paired with this dictionary, wrapperList for
			// widths and variableDisposed for glyph data, to have at least 224 entries. Otherwise
			// a lookup of "minus" fails.
			lastWrapper["minus"] = 223;
		}
	}
}
