/*
 * Maps the fourteen standard PDF base-font names to per-font lookup tables. A font name is first
 * normalized through ResolveConnection, which falls back to Helvetica, and the result selects a
 * glyph-name-to-index dictionary plus arrays addressed by that index. HideStream binds the
 * instance to one font: it stores the dictionary in userDataMap and the matching byte-array table
 * in outputAvailable, and installs a single Unicode encoding record. Rebuild then turns a
 * character code into a glyph name through nextLog and into that font's byte data. ChangeAddin
 * makes the same font selection statically and packs 256 per-code values into triples. SelectPage
 * and AttachStream fill two of the static dictionaries, and they must run before any lookup that
 * selects those dictionaries.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core.Encodings;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
namespace MivaFen.Render.Uwp
{
	internal partial class BuilderCollection : ToolboxFactory
	{
		/// <summary>
		/// Returns the handlerInstance field as it stands, so its contents depend on whether
		/// HideStream has run; after HideStream it holds exactly one record, for platform 3 and
		/// encoding 1.
		/// </summary>
		internal override OtfEncodingRecordTable[] FormatDeployment => handlerInstance;

		/// <summary>
		/// Builds the glyph-name-to-index dictionary that HideStream and ChangeAddin select for
		/// "Courier-Oblique". Each value indexes that font's companion arrays, so those arrays need
		/// at least 223 entries. Each call replaces the dictionary with a new instance.
		/// </summary>
		private static void SelectPage()
		{
			// A fresh instance is created on every call, so any reference to the previous
			// dictionary that was captured earlier, such as an instance's userDataMap, keeps the
			// old object.
			variableEnabled = new Dictionary<string, int>();
			variableEnabled["space"] = 0;
			variableEnabled["exclam"] = 1;
			variableEnabled["quotedbl"] = 2;
			variableEnabled["numbersign"] = 3;
			variableEnabled["dollar"] = 4;
			variableEnabled["percent"] = 5;
			variableEnabled["ampersand"] = 6;
			variableEnabled["quotesingle"] = 7;
			variableEnabled["parenleft"] = 8;
			variableEnabled["parenright"] = 9;
			variableEnabled["asterisk"] = 10;
			variableEnabled["plus"] = 11;
			variableEnabled["comma"] = 12;
			variableEnabled["hyphen"] = 13;
			variableEnabled["period"] = 14;
			variableEnabled["slash"] = 15;
			variableEnabled["zero"] = 16;
			variableEnabled["one"] = 17;
			variableEnabled["two"] = 18;
			variableEnabled["three"] = 19;
			variableEnabled["four"] = 20;
			variableEnabled["five"] = 21;
			variableEnabled["six"] = 22;
			variableEnabled["seven"] = 23;
			variableEnabled["eight"] = 24;
			variableEnabled["nine"] = 25;
			variableEnabled["colon"] = 26;
			variableEnabled["semicolon"] = 27;
			variableEnabled["less"] = 28;
			variableEnabled["equal"] = 29;
			variableEnabled["greater"] = 30;
			variableEnabled["question"] = 31;
			variableEnabled["at"] = 32;
			variableEnabled["A"] = 33;
			variableEnabled["B"] = 34;
			variableEnabled["C"] = 35;
			variableEnabled["D"] = 36;
			variableEnabled["E"] = 37;
			variableEnabled["F"] = 38;
			variableEnabled["G"] = 39;
			variableEnabled["H"] = 40;
			variableEnabled["I"] = 41;
			variableEnabled["J"] = 42;
			variableEnabled["K"] = 43;
			variableEnabled["L"] = 44;
			variableEnabled["M"] = 45;
			variableEnabled["N"] = 46;
			variableEnabled["O"] = 47;
			variableEnabled["P"] = 48;
			variableEnabled["Q"] = 49;
			variableEnabled["R"] = 50;
			variableEnabled["S"] = 51;
			variableEnabled["T"] = 52;
			variableEnabled["U"] = 53;
			variableEnabled["V"] = 54;
			variableEnabled["W"] = 55;
			variableEnabled["X"] = 56;
			variableEnabled["Y"] = 57;
			variableEnabled["Z"] = 58;
			variableEnabled["bracketleft"] = 59;
			variableEnabled["backslash"] = 60;
			variableEnabled["bracketright"] = 61;
			variableEnabled["asciicircum"] = 62;
			variableEnabled["underscore"] = 63;
			variableEnabled["grave"] = 64;
			variableEnabled["a"] = 65;
			variableEnabled["b"] = 66;
			variableEnabled["c"] = 67;
			variableEnabled["d"] = 68;
			variableEnabled["e"] = 69;
			variableEnabled["f"] = 70;
			variableEnabled["g"] = 71;
			variableEnabled["h"] = 72;
			variableEnabled["i"] = 73;
			variableEnabled["j"] = 74;
			variableEnabled["k"] = 75;
			variableEnabled["l"] = 76;
			variableEnabled["m"] = 77;
			variableEnabled["n"] = 78;
			variableEnabled["o"] = 79;
			variableEnabled["p"] = 80;
			variableEnabled["q"] = 81;
			variableEnabled["r"] = 82;
			variableEnabled["s"] = 83;
			variableEnabled["t"] = 84;
			variableEnabled["u"] = 85;
			variableEnabled["v"] = 86;
			variableEnabled["w"] = 87;
			variableEnabled["x"] = 88;
			variableEnabled["y"] = 89;
			variableEnabled["z"] = 90;
			variableEnabled["braceleft"] = 91;
			variableEnabled["bar"] = 92;
			variableEnabled["braceright"] = 93;
			variableEnabled["asciitilde"] = 94;
			variableEnabled["bullet"] = 95;
			variableEnabled["Euro"] = 96;
			// The indexer overwrites existing keys instead of throwing on duplicates, so this
			// assignment replaces the earlier bullet value. The later bullet writes below do the
			// same, and bullet finally resolves to 125.
			variableEnabled["bullet"] = 97;
			variableEnabled["quotesinglbase"] = 98;
			variableEnabled["florin"] = 99;
			variableEnabled["quotedblbase"] = 100;
			variableEnabled["ellipsis"] = 101;
			variableEnabled["dagger"] = 102;
			variableEnabled["daggerdbl"] = 103;
			variableEnabled["circumflex"] = 104;
			variableEnabled["perthousand"] = 105;
			variableEnabled["Scaron"] = 106;
			variableEnabled["guilsinglleft"] = 107;
			variableEnabled["OE"] = 108;
			variableEnabled["bullet"] = 109;
			variableEnabled["Zcaron"] = 110;
			variableEnabled["bullet"] = 111;
			variableEnabled["bullet"] = 112;
			variableEnabled["quoteleft"] = 113;
			variableEnabled["quoteright"] = 114;
			variableEnabled["quotedblleft"] = 115;
			variableEnabled["quotedblright"] = 116;
			variableEnabled["bullet"] = 117;
			variableEnabled["endash"] = 118;
			variableEnabled["emdash"] = 119;
			variableEnabled["tilde"] = 120;
			variableEnabled["trademark"] = 121;
			variableEnabled["scaron"] = 122;
			variableEnabled["guilsinglright"] = 123;
			variableEnabled["oe"] = 124;
			variableEnabled["bullet"] = 125;
			variableEnabled["zcaron"] = 126;
			variableEnabled["Ydieresis"] = 127;
			variableEnabled["exclamdown"] = 128;
			variableEnabled["cent"] = 129;
			variableEnabled["sterling"] = 130;
			variableEnabled["currency"] = 131;
			variableEnabled["yen"] = 132;
			variableEnabled["brokenbar"] = 133;
			variableEnabled["section"] = 134;
			variableEnabled["dieresis"] = 135;
			variableEnabled["copyright"] = 136;
			variableEnabled["ordfeminine"] = 137;
			variableEnabled["guillemotleft"] = 138;
			variableEnabled["logicalnot"] = 139;
			// hyphen was already mapped to 13 above, and this write replaces it, so a lookup of
			// hyphen yields 140 and no key is left pointing at 13.
			variableEnabled["hyphen"] = 140;
			variableEnabled["registered"] = 141;
			variableEnabled["macron"] = 142;
			variableEnabled["degree"] = 143;
			variableEnabled["plusminus"] = 144;
			variableEnabled["twosuperior"] = 145;
			variableEnabled["threesuperior"] = 146;
			variableEnabled["acute"] = 147;
			variableEnabled["mu"] = 148;
			variableEnabled["paragraph"] = 149;
			variableEnabled["periodcentered"] = 150;
			variableEnabled["cedilla"] = 151;
			variableEnabled["onesuperior"] = 152;
			variableEnabled["ordmasculine"] = 153;
			variableEnabled["guillemotright"] = 154;
			variableEnabled["onequarter"] = 155;
			variableEnabled["onehalf"] = 156;
			variableEnabled["threequarters"] = 157;
			variableEnabled["questiondown"] = 158;
			variableEnabled["Agrave"] = 159;
			variableEnabled["Aacute"] = 160;
			variableEnabled["Acircumflex"] = 161;
			variableEnabled["Atilde"] = 162;
			variableEnabled["Adieresis"] = 163;
			variableEnabled["Aring"] = 164;
			variableEnabled["AE"] = 165;
			variableEnabled["Ccedilla"] = 166;
			variableEnabled["Egrave"] = 167;
			variableEnabled["Eacute"] = 168;
			variableEnabled["Ecircumflex"] = 169;
			variableEnabled["Edieresis"] = 170;
			variableEnabled["Igrave"] = 171;
			variableEnabled["Iacute"] = 172;
			variableEnabled["Icircumflex"] = 173;
			variableEnabled["Idieresis"] = 174;
			variableEnabled["Eth"] = 175;
			variableEnabled["Ntilde"] = 176;
			variableEnabled["Ograve"] = 177;
			variableEnabled["Oacute"] = 178;
			variableEnabled["Ocircumflex"] = 179;
			variableEnabled["Otilde"] = 180;
			variableEnabled["Odieresis"] = 181;
			variableEnabled["multiply"] = 182;
			variableEnabled["Oslash"] = 183;
			variableEnabled["Ugrave"] = 184;
			variableEnabled["Uacute"] = 185;
			variableEnabled["Ucircumflex"] = 186;
			variableEnabled["Udieresis"] = 187;
			variableEnabled["Yacute"] = 188;
			variableEnabled["Thorn"] = 189;
			variableEnabled["germandbls"] = 190;
			variableEnabled["agrave"] = 191;
			variableEnabled["aacute"] = 192;
			variableEnabled["acircumflex"] = 193;
			variableEnabled["atilde"] = 194;
			variableEnabled["adieresis"] = 195;
			variableEnabled["aring"] = 196;
			variableEnabled["ae"] = 197;
			variableEnabled["ccedilla"] = 198;
			variableEnabled["egrave"] = 199;
			variableEnabled["eacute"] = 200;
			variableEnabled["ecircumflex"] = 201;
			variableEnabled["edieresis"] = 202;
			variableEnabled["igrave"] = 203;
			variableEnabled["iacute"] = 204;
			variableEnabled["icircumflex"] = 205;
			variableEnabled["idieresis"] = 206;
			variableEnabled["eth"] = 207;
			variableEnabled["ntilde"] = 208;
			variableEnabled["ograve"] = 209;
			variableEnabled["oacute"] = 210;
			variableEnabled["ocircumflex"] = 211;
			variableEnabled["otilde"] = 212;
			variableEnabled["odieresis"] = 213;
			variableEnabled["divide"] = 214;
			variableEnabled["oslash"] = 215;
			variableEnabled["ugrave"] = 216;
			variableEnabled["uacute"] = 217;
			variableEnabled["ucircumflex"] = 218;
			variableEnabled["udieresis"] = 219;
			variableEnabled["yacute"] = 220;
			variableEnabled["thorn"] = 221;
			// This is the last entry, and it stops at 222. Unlike the Helvetica table built in
			// AttachStream, there is no "minus" key, so Rebuild returns null for that glyph here
			// and ChangeAddin yields 0.
			variableEnabled["ydieresis"] = 222;
		}

		/// <summary>
		/// Selects the font this instance will serve, by name. It sets userDataMap (glyph name to
		/// index) and outputAvailable (index to byte array), which Rebuild reads afterwards, so
		/// call this before Rebuild. It then resets the bounding box and the encoding table. The
		/// name must be non-null and at least one character long.
		/// </summary>
		internal void HideStream(string uriEnabled)
		{
			// The first character is dropped unconditionally, on the expectation that it is a
			// prefix such as the leading slash in "/Helvetica". A bare "Helvetica" would be cut to
			// "elvetica" before resolution.
			uriEnabled = ResolveConnection(uriEnabled.Substring(1));
			// The resolved name is compared exactly against the fourteen names below. If it
			// matches none of them, userDataMap and outputAvailable keep whatever values they
			// already had.
			if (uriEnabled == "Helvetica")
			{
				userDataMap = windowInstance;
				outputAvailable = optionsSet;
			}
			else if (uriEnabled == "Helvetica-Bold")
			{
				userDataMap = lockEnabled;
				outputAvailable = currentWrapper;
			}
			else if (uriEnabled == "Helvetica-BoldOblique")
			{
				userDataMap = currentCaption;
				outputAvailable = handlerPosition;
			}
			else if (uriEnabled == "Helvetica-Oblique")
			{
				userDataMap = nextName;
				outputAvailable = captionCollection;
			}
			else if (uriEnabled == "Courier")
			{
				userDataMap = nextCancel;
				outputAvailable = fontDisposed;
			}
			else if (uriEnabled == "Courier-Bold")
			{
				userDataMap = generatorEnabled;
				outputAvailable = nodeInstance;
			}
			else if (uriEnabled == "Courier-BoldOblique")
			{
				userDataMap = valuesSet;
				outputAvailable = addressHandle;
			}
			else if (uriEnabled == "Courier-Oblique")
			{
				userDataMap = variableEnabled;
				outputAvailable = sessionEnabled;
			}
			else if (uriEnabled == "Times-Roman")
			{
				userDataMap = messageToken;
				outputAvailable = keywordsHeader;
			}
			else if (uriEnabled == "Times-Bold")
			{
				userDataMap = lastVariable;
				outputAvailable = userDataCollection;
			}
			else if (uriEnabled == "Times-BoldItalic")
			{
				userDataMap = pathInitialized;
				outputAvailable = wrapperID;
			}
			else if (uriEnabled == "Times-Italic")
			{
				userDataMap = valuesEnabled;
				outputAvailable = generatorLength;
			}
			else if (uriEnabled == "Symbol")
			{
				userDataMap = logLength;
				outputAvailable = userDataList;
				// Only the Symbol and ZapfDingbats branches assign CopyBuilder and
				// ConnectCondition. Every other branch leaves both fields unchanged from earlier
				// state.
				CopyBuilder = 4;
				ConnectCondition = "Symbol";
			}
			else if (uriEnabled == "ZapfDingbats")
			{
				userDataMap = parentSyncObject;
				outputAvailable = parentUserData;
				CopyBuilder = 4;
				ConnectCondition = "ZapfDingbats";
			}
			// This runs for every font, after the branch selection, so the bounding box is always
			// reset to the unit square (0,0)-(1,1) whichever name matched.
			currentVariable = new BoundingBox(0, 0, 1, 1);
			// Replaces the encoding table with a one-element array. Platform 3 with encoding 1 is
			// the Windows Unicode BMP pairing from the OpenType cmap table. The same record object
			// is stored in both handlerInstance and keywordsPosition, so the two fields share it.
			handlerInstance = new OtfEncodingRecordTable[1];
			OtfEncodingRecordTable otfEncodingRecordTable = new OtfEncodingRecordTable();
			otfEncodingRecordTable.PlatformID = 3;
			otfEncodingRecordTable.EncodingID = 1;
			otfEncodingRecordTable.Encoding = PdfFontEncoding.Unicode;
			handlerInstance[0] = otfEncodingRecordTable;
			keywordsPosition = otfEncodingRecordTable;
		}

		/// <summary>
		/// Remaps the Unicode curly quotes and en and em dashes to their Windows-1252 single-byte codes. For
		/// example, 8216 (U+2018) becomes 145 (0x91), and 8211 (U+2013) becomes 150. Every other
		/// code is returned unchanged.
		/// </summary>
		internal override int DisconnectNode(int uriEnabled)
		{
			switch (uriEnabled)
			{
			case 8216:
				uriEnabled = 145;
				break;
			case 8217:
				uriEnabled = 146;
				break;
			case 8220:
				uriEnabled = 147;
				break;
			case 8221:
				uriEnabled = 148;
				break;
			case 8211:
				uriEnabled = 150;
				break;
			case 8212:
				uriEnabled = 151;
				break;
			}
			return uriEnabled;
		}

		/// <summary>
		/// Creates a new DatabaseManager around this instance on every call and hands the code to
		/// its NavigateDockingPane, which returns the glyph definition.
		/// </summary>
		protected override GlyphDefinition JoinTeltanex(int uriEnabled, double keywordsSet)
		{
			DatabaseManager databaseManager = new DatabaseManager(this);
			return databaseManager.NavigateDockingPane(uriEnabled);
		}

		/// <summary>
		/// Converts a character code into the selected font's byte data in three steps: nextLog
		/// gives the glyph name for the code, userDataMap gives that name's index, and
		/// outputAvailable gives the array at that index. Returns null when the code is 256 or
		/// above, when nextLog has no name for the code, or when the font's dictionary lacks the
		/// name. Requires HideStream to have run and the code to be non-negative.
		/// </summary>
		internal byte[] Rebuild(int uriEnabled)
		{
			byte[] array = null;
			// Only codes 0 through 255 are looked up. Larger codes, such as an unmapped Unicode
			// value, return null without touching nextLog.
			if (uriEnabled < 256)
			{
				string text = nextLog[uriEnabled];
				if (text != null)
				{
					int value = 0;
					// TryGetValue lets a glyph name that is missing from the font's table, for
					// example "minus" under Courier-Oblique, fall through to null instead of
					// throwing.
					if (userDataMap.TryGetValue(text, out value))
					{
						array = outputAvailable[value];
					}
				}
			}
			return array;
		}

		/// <summary>
		/// Performs a linear, case-sensitive search of nextLog for the exact glyph name and returns
		/// the first matching code. If nothing matches it returns 0, which cannot be told apart
		/// from a real match at index 0.
		/// </summary>
		internal override int SearchSymbol(string uriEnabled)
		{
			int result = 0;
			for (int i = 0; i < nextLog.Length; i++)
			{
				if (nextLog[i] == uriEnabled)
				{
					result = i;
					break;
				}
			}
			return result;
		}

		/// <summary>
		/// Builds a 768-element array of (first code, last code, value) triples for codes 0 through
		/// 255 of the named font. The glyph name for each code comes from keywordsSet, and the
		/// value comes from the font's per-glyph int array at that glyph's dictionary index. It is
		/// static and reads only static tables, so it does not depend on HideStream.
		/// </summary>
		internal static int[] ChangeAddin(string uriEnabled, string[] keywordsSet)
		{
			// Helvetica's array and dictionary are the defaults. If the resolved name matches none
			// of the branches below, the Helvetica tables are used, which also matches
			// ResolveConnection's own fallback.
			int[] array = sessionHeader;
			int[] array2 = null;
			Dictionary<string, int> dictionary = windowInstance;
			// As in HideStream, the first character is dropped before resolution, so the name must
			// have at least one character and should carry its prefix.
			uriEnabled = ResolveConnection(uriEnabled.Substring(1));
			if (uriEnabled == "Helvetica")
			{
				array = sessionHeader;
				dictionary = windowInstance;
			}
			else if (uriEnabled == "Helvetica-Bold")
			{
				array = lineSet;
				dictionary = lockEnabled;
			}
			else if (uriEnabled == "Helvetica-BoldOblique")
			{
				array = idAvailable;
				dictionary = currentCaption;
			}
			else if (uriEnabled == "Helvetica-Oblique")
			{
				array = captionInitialized;
				dictionary = nextName;
			}
			else if (uriEnabled == "Courier")
			{
				array = userData;
				dictionary = nextCancel;
			}
			else if (uriEnabled == "Courier-Bold")
			{
				array = nodeHandle;
				dictionary = generatorEnabled;
			}
			else if (uriEnabled == "Courier-BoldOblique")
			{
				array = managerLength;
				dictionary = valuesSet;
			}
			else if (uriEnabled == "Courier-Oblique")
			{
				array = nodeAvailable;
				dictionary = variableEnabled;
			}
			else if (uriEnabled == "Times-Roman")
			{
				array = lineInitialized;
				dictionary = messageToken;
			}
			else if (uriEnabled == "Times-Bold")
			{
				array = managerInstance;
				dictionary = lastVariable;
			}
			else if (uriEnabled == "Times-BoldItalic")
			{
				array = currentValues;
				dictionary = pathInitialized;
			}
			else if (uriEnabled == "Times-Italic")
			{
				array = previousLine;
				dictionary = valuesEnabled;
			}
			else if (uriEnabled == "Symbol")
			{
				array = previousValues;
				dictionary = logLength;
			}
			else if (uriEnabled == "ZapfDingbats")
			{
				array = currentTimer;
				dictionary = parentSyncObject;
			}
			// num is reset at the start of each code, so a code without a name or without a
			// dictionary entry gets 0 rather than the previous code's value.
			double num = 0.0;
			if (array != null)
			{
				// Three ints per code give 3 × 256 = 768 entries. Codes are read from
				// keywordsSet[0] through keywordsSet[255], so keywordsSet must have at least 256
				// elements.
				array2 = new int[768];
				for (int i = 0; i < 256; i++)
				{
					num = 0.0;
					string key = keywordsSet[i];
					if (key != null)
					{
						int value = 0;
						if (dictionary.TryGetValue(key, out value))
						{
							num = (double)array[value];
						}
					}
					// Example: under Helvetica, if keywordsSet[65] is "A", the dictionary gives
					// index 33. Entries 195 and 196 then become 65, and entry 197 becomes
					// sessionHeader[33]. Each triple covers a single code, so its first and last
					// code are equal.
					array2[3 * i] = i;
					array2[3 * i + 1] = i;
					array2[3 * i + 2] = (int)num;
				}
			}
			return array2;
		}

		/// <summary>
		/// Reports whether the name appears in any row of addressList. Unlike HideStream and
		/// ChangeAddin, it strips a leading "/" only when one is present, and it removes every
		/// space before the exact, case-sensitive comparison.
		/// </summary>
		internal static bool JoinVector(string uriEnabled)
		{
			if (uriEnabled.StartsWith("/"))
			{
				uriEnabled = uriEnabled.Substring(1);
			}
			uriEnabled = uriEnabled.Replace(" ", "");
			for (int i = 0; i < addressList.Length; i++)
			{
				if (Array.IndexOf(addressList[i], uriEnabled) != -1)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Maps a font name to the first entry of the addressList row that contains it, after
		/// removing spaces. Rows are scanned in order and the first row with a match wins. A name
		/// found in no row yields "Helvetica", so the method never returns the caller's text unless
		/// addressList itself holds it.
		/// </summary>
		internal static string ResolveConnection(string uriEnabled)
		{
			// The unmodified input is kept here, but it is replaced on every path: either by the
			// matched row's first entry or by the "Helvetica" fallback.
			string result = uriEnabled;
			uriEnabled = uriEnabled.Replace(" ", "");
			bool flag = false;
			for (int i = 0; i < addressList.Length; i++)
			{
				if (Array.IndexOf(addressList[i], uriEnabled) != -1)
				{
					result = addressList[i][0];
					flag = true;
					break;
				}
			}
			// The fallback turns an unknown name such as "Foo" into "Helvetica". This is why
			// callers always end up with some table selected, not nothing.
			if (!flag)
			{
				result = "Helvetica";
			}
			return result;
		}

		/// <summary>
		/// Builds the Helvetica glyph-name-to-index dictionary, windowInstance. ChangeAddin also
		/// uses it as the default for unmatched names, so it must be populated before any
		/// ChangeAddin call, or the default lookup has no dictionary. Indices run from 0 to 223, so
		/// the Helvetica companion arrays need at least 224 entries.
		/// </summary>
		private static void AttachStream()
		{
			windowInstance = new Dictionary<string, int>();
			windowInstance["space"] = 0;
			windowInstance["exclam"] = 1;
			windowInstance["quotedbl"] = 2;
			windowInstance["numbersign"] = 3;
			windowInstance["dollar"] = 4;
			windowInstance["percent"] = 5;
			windowInstance["ampersand"] = 6;
			windowInstance["quotesingle"] = 7;
			windowInstance["parenleft"] = 8;
			windowInstance["parenright"] = 9;
			windowInstance["asterisk"] = 10;
			windowInstance["plus"] = 11;
			windowInstance["comma"] = 12;
			windowInstance["hyphen"] = 13;
			windowInstance["period"] = 14;
			windowInstance["slash"] = 15;
			windowInstance["zero"] = 16;
			windowInstance["one"] = 17;
			windowInstance["two"] = 18;
			windowInstance["three"] = 19;
			windowInstance["four"] = 20;
			windowInstance["five"] = 21;
			windowInstance["six"] = 22;
			windowInstance["seven"] = 23;
			windowInstance["eight"] = 24;
			windowInstance["nine"] = 25;
			windowInstance["colon"] = 26;
			windowInstance["semicolon"] = 27;
			windowInstance["less"] = 28;
			windowInstance["equal"] = 29;
			windowInstance["greater"] = 30;
			windowInstance["question"] = 31;
			windowInstance["at"] = 32;
			windowInstance["A"] = 33;
			windowInstance["B"] = 34;
			windowInstance["C"] = 35;
			windowInstance["D"] = 36;
			windowInstance["E"] = 37;
			windowInstance["F"] = 38;
			windowInstance["G"] = 39;
			windowInstance["H"] = 40;
			windowInstance["I"] = 41;
			windowInstance["J"] = 42;
			windowInstance["K"] = 43;
			windowInstance["L"] = 44;
			windowInstance["M"] = 45;
			windowInstance["N"] = 46;
			windowInstance["O"] = 47;
			windowInstance["P"] = 48;
			windowInstance["Q"] = 49;
			windowInstance["R"] = 50;
			windowInstance["S"] = 51;
			windowInstance["T"] = 52;
			windowInstance["U"] = 53;
			windowInstance["V"] = 54;
			windowInstance["W"] = 55;
			windowInstance["X"] = 56;
			windowInstance["Y"] = 57;
			windowInstance["Z"] = 58;
			windowInstance["bracketleft"] = 59;
			windowInstance["backslash"] = 60;
			windowInstance["bracketright"] = 61;
			windowInstance["asciicircum"] = 62;
			windowInstance["underscore"] = 63;
			windowInstance["grave"] = 64;
			windowInstance["a"] = 65;
			windowInstance["b"] = 66;
			windowInstance["c"] = 67;
			windowInstance["d"] = 68;
			windowInstance["e"] = 69;
			windowInstance["f"] = 70;
			windowInstance["g"] = 71;
			windowInstance["h"] = 72;
			windowInstance["i"] = 73;
			windowInstance["j"] = 74;
			windowInstance["k"] = 75;
			windowInstance["l"] = 76;
			windowInstance["m"] = 77;
			windowInstance["n"] = 78;
			windowInstance["o"] = 79;
			windowInstance["p"] = 80;
			windowInstance["q"] = 81;
			windowInstance["r"] = 82;
			windowInstance["s"] = 83;
			windowInstance["t"] = 84;
			windowInstance["u"] = 85;
			windowInstance["v"] = 86;
			windowInstance["w"] = 87;
			windowInstance["x"] = 88;
			windowInstance["y"] = 89;
			windowInstance["z"] = 90;
			windowInstance["braceleft"] = 91;
			windowInstance["bar"] = 92;
			windowInstance["braceright"] = 93;
			windowInstance["asciitilde"] = 94;
			windowInstance["bullet"] = 95;
			windowInstance["Euro"] = 96;
			// bullet is written several times in this table, and the indexer keeps the last value
			// written. After the final write below, bullet maps to 125.
			windowInstance["bullet"] = 97;
			windowInstance["quotesinglbase"] = 98;
			windowInstance["florin"] = 99;
			windowInstance["quotedblbase"] = 100;
			windowInstance["ellipsis"] = 101;
			windowInstance["dagger"] = 102;
			windowInstance["daggerdbl"] = 103;
			windowInstance["circumflex"] = 104;
			windowInstance["perthousand"] = 105;
			windowInstance["Scaron"] = 106;
			windowInstance["guilsinglleft"] = 107;
			windowInstance["OE"] = 108;
			windowInstance["bullet"] = 109;
			windowInstance["Zcaron"] = 110;
			windowInstance["bullet"] = 111;
			windowInstance["bullet"] = 112;
			windowInstance["quoteleft"] = 113;
			windowInstance["quoteright"] = 114;
			windowInstance["quotedblleft"] = 115;
			windowInstance["quotedblright"] = 116;
			windowInstance["bullet"] = 117;
			windowInstance["endash"] = 118;
			windowInstance["emdash"] = 119;
			windowInstance["tilde"] = 120;
			windowInstance["trademark"] = 121;
			windowInstance["scaron"] = 122;
			windowInstance["guilsinglright"] = 123;
			windowInstance["oe"] = 124;
			windowInstance["bullet"] = 125;
			windowInstance["zcaron"] = 126;
			windowInstance["Ydieresis"] = 127;
			windowInstance["exclamdown"] = 128;
			windowInstance["cent"] = 129;
			windowInstance["sterling"] = 130;
			windowInstance["currency"] = 131;
			windowInstance["yen"] = 132;
			windowInstance["brokenbar"] = 133;
			windowInstance["section"] = 134;
			windowInstance["dieresis"] = 135;
			windowInstance["copyright"] = 136;
			windowInstance["ordfeminine"] = 137;
			windowInstance["guillemotleft"] = 138;
			windowInstance["logicalnot"] = 139;
			// This second hyphen write replaces the earlier 13, so hyphen resolves to 140 in this
			// table as well.
			windowInstance["hyphen"] = 140;
			windowInstance["registered"] = 141;
			windowInstance["macron"] = 142;
			windowInstance["degree"] = 143;
			windowInstance["plusminus"] = 144;
			windowInstance["twosuperior"] = 145;
			windowInstance["threesuperior"] = 146;
			windowInstance["acute"] = 147;
			windowInstance["mu"] = 148;
			windowInstance["paragraph"] = 149;
			windowInstance["periodcentered"] = 150;
			windowInstance["cedilla"] = 151;
			windowInstance["onesuperior"] = 152;
			windowInstance["ordmasculine"] = 153;
			windowInstance["guillemotright"] = 154;
			windowInstance["onequarter"] = 155;
			windowInstance["onehalf"] = 156;
			windowInstance["threequarters"] = 157;
			windowInstance["questiondown"] = 158;
			windowInstance["Agrave"] = 159;
			windowInstance["Aacute"] = 160;
			windowInstance["Acircumflex"] = 161;
			windowInstance["Atilde"] = 162;
			windowInstance["Adieresis"] = 163;
			windowInstance["Aring"] = 164;
			windowInstance["AE"] = 165;
			windowInstance["Ccedilla"] = 166;
			windowInstance["Egrave"] = 167;
			windowInstance["Eacute"] = 168;
			windowInstance["Ecircumflex"] = 169;
			windowInstance["Edieresis"] = 170;
			windowInstance["Igrave"] = 171;
			windowInstance["Iacute"] = 172;
			windowInstance["Icircumflex"] = 173;
			windowInstance["Idieresis"] = 174;
			windowInstance["Eth"] = 175;
			windowInstance["Ntilde"] = 176;
			windowInstance["Ograve"] = 177;
			windowInstance["Oacute"] = 178;
			windowInstance["Ocircumflex"] = 179;
			windowInstance["Otilde"] = 180;
			windowInstance["Odieresis"] = 181;
			windowInstance["multiply"] = 182;
			windowInstance["Oslash"] = 183;
			windowInstance["Ugrave"] = 184;
			windowInstance["Uacute"] = 185;
			windowInstance["Ucircumflex"] = 186;
			windowInstance["Udieresis"] = 187;
			windowInstance["Yacute"] = 188;
			windowInstance["Thorn"] = 189;
			windowInstance["germandbls"] = 190;
			windowInstance["agrave"] = 191;
			windowInstance["aacute"] = 192;
			windowInstance["acircumflex"] = 193;
			windowInstance["atilde"] = 194;
			windowInstance["adieresis"] = 195;
			windowInstance["aring"] = 196;
			windowInstance["ae"] = 197;
			windowInstance["ccedilla"] = 198;
			windowInstance["egrave"] = 199;
			windowInstance["eacute"] = 200;
			windowInstance["ecircumflex"] = 201;
			windowInstance["edieresis"] = 202;
			windowInstance["igrave"] = 203;
			windowInstance["iacute"] = 204;
			windowInstance["icircumflex"] = 205;
			windowInstance["idieresis"] = 206;
			windowInstance["eth"] = 207;
			windowInstance["ntilde"] = 208;
			windowInstance["ograve"] = 209;
			windowInstance["oacute"] = 210;
			windowInstance["ocircumflex"] = 211;
			windowInstance["otilde"] = 212;
			windowInstance["odieresis"] = 213;
			windowInstance["divide"] = 214;
			windowInstance["oslash"] = 215;
			windowInstance["ugrave"] = 216;
			windowInstance["uacute"] = 217;
			windowInstance["ucircumflex"] = 218;
			windowInstance["udieresis"] = 219;
			windowInstance["yacute"] = 220;
			windowInstance["thorn"] = 221;
			windowInstance["ydieresis"] = 222;
			// This is the one entry the Courier-Oblique table built in SelectPage lacks, so
			// "minus" resolves to index 223 only when Helvetica is selected.
			windowInstance["minus"] = 223;
		}
	}
}
