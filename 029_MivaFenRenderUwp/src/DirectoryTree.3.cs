using System;
using System.Collections.Generic;
using MivaFen.Core.Encodings;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Uwp
{
	internal partial class DirectoryTree : ReferenceScope
	{
		// Creates symbolic indexes for glyph names.
		static void EnableSelection()
		{
			// The indexer overwrites existing keys, so the last write for a repeated name wins.
			// "bullet" ends at 125 and "hyphen" at 140. Every value is a position into this face's
			// parallel per-glyph arrays.
			reasonPosition = new Dictionary<string, int>();

			reasonPosition["space"] = 0;
			reasonPosition["exclam"] = 1;
			reasonPosition["quotedbl"] = 2;
			reasonPosition["numbersign"] = 3;
			reasonPosition["dollar"] = 4;
			reasonPosition["percent"] = 5;
			reasonPosition["ampersand"] = 6;
			reasonPosition["quotesingle"] = 7;
			reasonPosition["parenleft"] = 8;
			reasonPosition["parenright"] = 9;
			reasonPosition["asterisk"] = 10;
			reasonPosition["plus"] = 11;
			reasonPosition["comma"] = 12;
			reasonPosition["hyphen"] = 13;
			reasonPosition["period"] = 14;
			reasonPosition["slash"] = 15;
			reasonPosition["zero"] = 16;
			reasonPosition["one"] = 17;
			reasonPosition["two"] = 18;
			reasonPosition["three"] = 19;
			reasonPosition["four"] = 20;
			reasonPosition["five"] = 21;
			reasonPosition["six"] = 22;
			reasonPosition["seven"] = 23;
			reasonPosition["eight"] = 24;
			reasonPosition["nine"] = 25;
			reasonPosition["colon"] = 26;
			reasonPosition["semicolon"] = 27;
			reasonPosition["less"] = 28;
			reasonPosition["equal"] = 29;
			reasonPosition["greater"] = 30;
			reasonPosition["question"] = 31;
			reasonPosition["at"] = 32;
			reasonPosition["A"] = 33;
			reasonPosition["B"] = 34;
			reasonPosition["C"] = 35;
			reasonPosition["D"] = 36;
			reasonPosition["E"] = 37;
			reasonPosition["F"] = 38;
			reasonPosition["G"] = 39;
			reasonPosition["H"] = 40;
			reasonPosition["I"] = 41;
			reasonPosition["J"] = 42;
			reasonPosition["K"] = 43;
			reasonPosition["L"] = 44;
			reasonPosition["M"] = 45;
			reasonPosition["N"] = 46;
			reasonPosition["O"] = 47;
			reasonPosition["P"] = 48;
			reasonPosition["Q"] = 49;
			reasonPosition["R"] = 50;
			reasonPosition["S"] = 51;
			reasonPosition["T"] = 52;
			reasonPosition["U"] = 53;
			reasonPosition["V"] = 54;
			reasonPosition["W"] = 55;
			reasonPosition["X"] = 56;
			reasonPosition["Y"] = 57;
			reasonPosition["Z"] = 58;
			reasonPosition["bracketleft"] = 59;
			reasonPosition["backslash"] = 60;
			reasonPosition["bracketright"] = 61;
			reasonPosition["asciicircum"] = 62;
			reasonPosition["underscore"] = 63;
			reasonPosition["grave"] = 64;
			reasonPosition["a"] = 65;
			reasonPosition["b"] = 66;
			reasonPosition["c"] = 67;
			reasonPosition["d"] = 68;
			reasonPosition["e"] = 69;
			reasonPosition["f"] = 70;
			reasonPosition["g"] = 71;
			reasonPosition["h"] = 72;
			reasonPosition["i"] = 73;
			reasonPosition["j"] = 74;
			reasonPosition["k"] = 75;
			reasonPosition["l"] = 76;
			reasonPosition["m"] = 77;
			reasonPosition["n"] = 78;
			reasonPosition["o"] = 79;
			reasonPosition["p"] = 80;
			reasonPosition["q"] = 81;
			reasonPosition["r"] = 82;
			reasonPosition["s"] = 83;
			reasonPosition["t"] = 84;
			reasonPosition["u"] = 85;
			reasonPosition["v"] = 86;
			reasonPosition["w"] = 87;
			reasonPosition["x"] = 88;
			reasonPosition["y"] = 89;
			reasonPosition["z"] = 90;
			reasonPosition["braceleft"] = 91;
			reasonPosition["bar"] = 92;
			reasonPosition["braceright"] = 93;
			reasonPosition["asciitilde"] = 94;
			reasonPosition["bullet"] = 95;
			reasonPosition["Euro"] = 96;
			reasonPosition["bullet"] = 97;
			reasonPosition["quotesinglbase"] = 98;
			reasonPosition["florin"] = 99;
			reasonPosition["quotedblbase"] = 100;
			reasonPosition["ellipsis"] = 101;
			reasonPosition["dagger"] = 102;
			reasonPosition["daggerdbl"] = 103;
			reasonPosition["circumflex"] = 104;
			reasonPosition["perthousand"] = 105;
			reasonPosition["Scaron"] = 106;
			reasonPosition["guilsinglleft"] = 107;
			reasonPosition["OE"] = 108;
			reasonPosition["bullet"] = 109;
			reasonPosition["Zcaron"] = 110;
			reasonPosition["bullet"] = 111;
			reasonPosition["bullet"] = 112;
			reasonPosition["quoteleft"] = 113;
			reasonPosition["quoteright"] = 114;
			reasonPosition["quotedblleft"] = 115;
			reasonPosition["quotedblright"] = 116;
			reasonPosition["bullet"] = 117;
			reasonPosition["endash"] = 118;
			reasonPosition["emdash"] = 119;
			reasonPosition["tilde"] = 120;
			reasonPosition["trademark"] = 121;
			reasonPosition["scaron"] = 122;
			reasonPosition["guilsinglright"] = 123;
			reasonPosition["oe"] = 124;
			reasonPosition["bullet"] = 125;
			reasonPosition["zcaron"] = 126;
			reasonPosition["Ydieresis"] = 127;
			reasonPosition["exclamdown"] = 128;
			reasonPosition["cent"] = 129;
			reasonPosition["sterling"] = 130;
			reasonPosition["currency"] = 131;
			reasonPosition["yen"] = 132;
			reasonPosition["brokenbar"] = 133;
			reasonPosition["section"] = 134;
			reasonPosition["dieresis"] = 135;
			reasonPosition["copyright"] = 136;
			reasonPosition["ordfeminine"] = 137;
			reasonPosition["guillemotleft"] = 138;
			reasonPosition["logicalnot"] = 139;
			// This reassigns "hyphen" from 13 to 140, so widths and outlines for "hyphen" come
			// from slot 140.
			reasonPosition["hyphen"] = 140;
			reasonPosition["registered"] = 141;
			reasonPosition["macron"] = 142;
			reasonPosition["degree"] = 143;
			reasonPosition["plusminus"] = 144;
			reasonPosition["twosuperior"] = 145;
			reasonPosition["threesuperior"] = 146;
			reasonPosition["acute"] = 147;
			reasonPosition["mu"] = 148;
			reasonPosition["paragraph"] = 149;
			reasonPosition["periodcentered"] = 150;
			reasonPosition["cedilla"] = 151;
			reasonPosition["onesuperior"] = 152;
			reasonPosition["ordmasculine"] = 153;
			reasonPosition["guillemotright"] = 154;
			reasonPosition["onequarter"] = 155;
			reasonPosition["onehalf"] = 156;
			reasonPosition["threequarters"] = 157;
			reasonPosition["questiondown"] = 158;
			reasonPosition["Agrave"] = 159;
			reasonPosition["Aacute"] = 160;
			reasonPosition["Acircumflex"] = 161;
			reasonPosition["Atilde"] = 162;
			reasonPosition["Adieresis"] = 163;
			reasonPosition["Aring"] = 164;
			reasonPosition["AE"] = 165;
			reasonPosition["Ccedilla"] = 166;
			reasonPosition["Egrave"] = 167;
			reasonPosition["Eacute"] = 168;
			reasonPosition["Ecircumflex"] = 169;
			reasonPosition["Edieresis"] = 170;
			reasonPosition["Igrave"] = 171;
			reasonPosition["Iacute"] = 172;
			reasonPosition["Icircumflex"] = 173;
			reasonPosition["Idieresis"] = 174;
			reasonPosition["Eth"] = 175;
			reasonPosition["Ntilde"] = 176;
			reasonPosition["Ograve"] = 177;
			reasonPosition["Oacute"] = 178;
			reasonPosition["Ocircumflex"] = 179;
			reasonPosition["Otilde"] = 180;
			reasonPosition["Odieresis"] = 181;
			reasonPosition["multiply"] = 182;
			reasonPosition["Oslash"] = 183;
			reasonPosition["Ugrave"] = 184;
			reasonPosition["Uacute"] = 185;
			reasonPosition["Ucircumflex"] = 186;
			reasonPosition["Udieresis"] = 187;
			reasonPosition["Yacute"] = 188;
			reasonPosition["Thorn"] = 189;
			reasonPosition["germandbls"] = 190;
			reasonPosition["agrave"] = 191;
			reasonPosition["aacute"] = 192;
			reasonPosition["acircumflex"] = 193;
			reasonPosition["atilde"] = 194;
			reasonPosition["adieresis"] = 195;
			reasonPosition["aring"] = 196;
			reasonPosition["ae"] = 197;
			reasonPosition["ccedilla"] = 198;
			reasonPosition["egrave"] = 199;
			reasonPosition["eacute"] = 200;
			reasonPosition["ecircumflex"] = 201;
			reasonPosition["edieresis"] = 202;
			reasonPosition["igrave"] = 203;
			reasonPosition["iacute"] = 204;
			reasonPosition["icircumflex"] = 205;
			reasonPosition["idieresis"] = 206;
			reasonPosition["eth"] = 207;
			reasonPosition["ntilde"] = 208;
			reasonPosition["ograve"] = 209;
			reasonPosition["oacute"] = 210;
			reasonPosition["ocircumflex"] = 211;
			reasonPosition["otilde"] = 212;
			reasonPosition["odieresis"] = 213;
			reasonPosition["divide"] = 214;
			reasonPosition["oslash"] = 215;
			reasonPosition["ugrave"] = 216;
			reasonPosition["uacute"] = 217;
			reasonPosition["ucircumflex"] = 218;
			reasonPosition["udieresis"] = 219;
			reasonPosition["yacute"] = 220;
			reasonPosition["thorn"] = 221;
			reasonPosition["ydieresis"] = 222;
		}

		internal override OtfEncodingRecordTable[] DisableAssembly
		{
			get
			{
				// This stays unset until FreeAction has run for a font name.
				return currentGenerator;
			}
		}

		internal void FreeAction(string childSession)
		{
			// The name must carry one leading character, normally the "/" of a PDF name, because
			// the first character is always dropped. An empty string makes Substring throw.
			// Matching then goes through SplitDialog, so spaced or aliased names resolve to the
			// canonical face name.
			childSession = SplitDialog(childSession.Substring(1));

			if (childSession == "Helvetica")
			{
				fontLength = keywords;
				rootReason = childNames;
			}
			else if (childSession == "Helvetica-Bold")
			{
				fontLength = variableLength;
				rootReason = filterHandle;
			}
			else if (childSession == "Helvetica-BoldOblique")
			{
				fontLength = pathHeader;
				rootReason = pathSet;
			}
			else if (childSession == "Helvetica-Oblique")
			{
				fontLength = outputInitialized;
				rootReason = keywordsDisposed;
			}
			else if (childSession == "Courier")
			{
				fontLength = timerLength;
				rootReason = childPath;
			}
			else if (childSession == "Courier-Bold")
			{
				fontLength = messageLength;
				rootReason = wrapperDisposed;
			}
			else if (childSession == "Courier-BoldOblique")
			{
				fontLength = uriPosition;
				rootReason = namesDisposed;
			}
			else if (childSession == "Courier-Oblique")
			{
				fontLength = reasonPosition;
				rootReason = containerInstance;
			}
			else if (childSession == "Times-Roman")
			{
				fontLength = firstValues;
				rootReason = userDataCache;
			}
			else if (childSession == "Times-Bold")
			{
				fontLength = currentQuery;
				rootReason = activeNode;
			}
			else if (childSession == "Times-BoldItalic")
			{
				fontLength = valuesInitialized;
				rootReason = logCount;
			}
			else if (childSession == "Times-Italic")
			{
				fontLength = messageCollection;
				rootReason = cancelCollection;
			}
			else if (childSession == "Symbol")
			{
				fontLength = addressPosition;
				rootReason = parentUri;
				// Only Symbol and ZapfDingbats set PrintQueue and EditImage; the other faces leave
				// their current values.
				PrintQueue = 4;
				EditImage = "Symbol";
			}
			else if (childSession == "ZapfDingbats")
			{
				fontLength = managerInitialized;
				rootReason = previousColor;
				PrintQueue = 4;
				EditImage = "ZapfDingbats";
			}

			// Every face gets the same unit box regardless of its glyph extents.
			_boundingBox = new BoundingBox(0, 0, 1, 1);
			// Exactly one encoding record is exposed, with platform 3 and encoding 1. Its code
			// mapping is the Adobe standard encoding.
			currentGenerator = new OtfEncodingRecordTable[1];
			OtfEncodingRecordTable table = new OtfEncodingRecordTable();
			table.PlatformID = 3;
			table.EncodingID = 1;
			table.Encoding = PdfFontEncoding.AdobeStandard;
			currentGenerator[0] = table;
			// _currentTable refers to the same record object as currentGenerator[0], not a copy.
			_currentTable = table;
		}

		/// <summary>
		/// Typographic quotes and the en and em dashes are mapped to single-byte codes, for example
		/// U+2018 becomes 0x91 and U+2013 becomes 0x96. Every other code, including U+201A and
		/// U+201B, is returned unchanged.
		/// </summary>
		internal override int ExitAssistant(int childSession)
		{
			switch (childSession)
			{
				case 0x2018:
					childSession = 0x91;
					break;
				case 0x2019:
					childSession = 0x92;
					break;
				case 0x201C:
					childSession = 0x93;
					break;
				case 0x201D:
					childSession = 0x94;
					break;
				case 0x2013:
					childSession = 0x96;
					break;
				case 0x2014:
					childSession = 0x97;
					break;
				// These cases leave the value as it is; they only stop the switch.
				case 0x201A:
					break;
				case 0x201B:
					break;
			}
			return childSession;
		}

		protected override GlyphDefinition DeleteProject(int childSession, double firstId, ExtensibleGraphicPath query)
		{
			// A new converter bound to this instance is built on every call. No converter state
			// carries over between glyphs.
			Directory deviceGraphicsMap = new Directory(this);
			return deviceGraphicsMap.RegisterContext(childSession, query);
		}

		internal byte[] ListProcess(int childSession)
		{
			byte[] glyphData = null;
			// _uncheckSymbol is indexed directly by the code, so codes of 0x100 or more return null
			// without a lookup.
			if (childSession < 0x100)
			{
				String gn = null;
				gn = _uncheckSymbol[childSession];
				if (gn != null)
				{
					int pos = 0;
					// This depends on FreeAction having set fontLength and rootReason for the
					// current face. It returns null when the code has no glyph name or the name
					// has no position.
					if (fontLength.TryGetValue(gn, out pos))
					{
						glyphData = rootReason[pos];
					}
				}
			}

			return glyphData;
		}

		internal override int ProcessTreeNode(string childSession)
		{
			int pos = 0;
			// The first matching index wins. An unmatched name also returns 0, which is the same
			// result as a match at index 0.
			for (int i = 0; i < _uncheckSymbol.Length; i++)
			{
				if (_uncheckSymbol[i] == childSession)
				{
					pos = i;
					break;
				}
			}
			return pos;
		}

		internal static int[] EnableTemplate(string childSession, string[] firstId)
		{
			// These defaults are the Helvetica tables, used until a branch below replaces them.
			int[] widths = keywordsCollection;
			int[] createdWidths = null;
			Dictionary<string, int> positions = keywords;
			// The leading character is dropped unconditionally here as well, so callers pass the
			// name with its "/" prefix.
			childSession = SplitDialog(childSession.Substring(1));

			if (childSession == "Helvetica")
			{
				widths = keywordsCollection;
				positions = keywords;
			}
			else if (childSession == "Helvetica-Bold")
			{
				widths = urlPosition;
				positions = variableLength;
			}
			else if (childSession == "Helvetica-BoldOblique")
			{
				widths = rootSyncObject;
				positions = pathHeader;
			}
			else if (childSession == "Helvetica-Oblique")
			{
				widths = windowCache;
				positions = outputInitialized;
			}
			else if (childSession == "Courier")
			{
				widths = addressLength;
				positions = timerLength;
			}
			else if (childSession == "Courier-Bold")
			{
				widths = captionCount;
				positions = messageLength;
			}
			else if (childSession == "Courier-BoldOblique")
			{
				widths = userDataHandle;
				positions = uriPosition;
			}
			else if (childSession == "Courier-Oblique")
			{
				widths = previousWindow;
				positions = reasonPosition;
			}
			else if (childSession == "Times-Roman")
			{
				widths = previousData;
				positions = firstValues;
			}
			else if (childSession == "Times-Bold")
			{
				widths = currentVersion;
				positions = currentQuery;
			}
			else if (childSession == "Times-BoldItalic")
			{
				widths = lastPath;
				positions = valuesInitialized;
			}
			else if (childSession == "Times-Italic")
			{
				widths = syncObjectHeader;
				positions = messageCollection;
			}
			else if (childSession == "Symbol")
			{
				widths = userDataInitialized;
				positions = addressPosition;
			}
			else if (childSession == "ZapfDingbats")
			{
				widths = dataHandle;
				positions = managerInitialized;
			}

			double width = 0;
			if (widths != null)
			{
				// The result always covers 256 codes, so firstId must have at least 0x100 entries.
				// When the face's widths array is null, null is returned instead.
				createdWidths = new int[0x100 * 3];
				for (int i = 0; i < 0x100; i++)
				{
					width = 0;
					String gn = firstId[i];
					if (gn != null)
					{
						int pos = 0;
						if (positions.TryGetValue(gn, out pos))
						{
							width = widths[pos];
						}
					}
					// Each code takes three slots: code, code, width. For 'A' (i = 65), slots 195,
					// 196 and 197 hold 65, 65 and the width. Codes with no glyph name, or a name
					// missing from positions, get width 0.
					createdWidths[3 * i] = i;
					createdWidths[3 * i + 1] = i;
					createdWidths[3 * i + 2] = (int)width;
				}
			}

			return createdWidths;
		}
		internal static bool FreeConnection(string childSession)
		{
			if (childSession.StartsWith("/"))
			{
				childSession = childSession.Substring(1);
			}
			// Spaces are removed before matching, so "/Times Roman" is tested as "TimesRoman".
			// Unlike FreeAction, the leading slash here is optional.
			childSession = childSession.Replace(" ", "");
			for (int i = 0; i < nextLock.Length; i++)
			{
				if (Array.IndexOf<string>(nextLock[i], childSession) != -1)
				{
					return true;
				}
			}
			return false;
		}
		internal static string SplitDialog(string childSession)
		{
			string newBaseFont = childSession;
			childSession = childSession.Replace(" ", "");

			bool found = false;
			for (int i = 0; i < nextLock.Length; i++)
			{
				if (Array.IndexOf<string>(nextLock[i], childSession) != -1)
				{
					// The first entry of each nextLock alias list is the canonical name returned.
					// For example, a match anywhere in a list yields that list's element 0.
					newBaseFont = nextLock[i][0];
					found = true;
					break;
				}
			}

			// Names found in no alias list fall back to Helvetica, so an unknown font still gets
			// metrics instead of failing. Matching is case-sensitive.
			if (!found)
			{
				newBaseFont = "Helvetica";
			}
			return newBaseFont;
		}

		// Creates symbolic indexes for glyph names.
		static void ConnectAssembly()
		{
			// Same layout as reasonPosition, plus a final "minus" entry. This table is also the
			// default positions table in EnableTemplate.
			keywords = new Dictionary<string, int>();

			keywords["space"] = 0;
			keywords["exclam"] = 1;
			keywords["quotedbl"] = 2;
			keywords["numbersign"] = 3;
			keywords["dollar"] = 4;
			keywords["percent"] = 5;
			keywords["ampersand"] = 6;
			keywords["quotesingle"] = 7;
			keywords["parenleft"] = 8;
			keywords["parenright"] = 9;
			keywords["asterisk"] = 10;
			keywords["plus"] = 11;
			keywords["comma"] = 12;
			keywords["hyphen"] = 13;
			keywords["period"] = 14;
			keywords["slash"] = 15;
			keywords["zero"] = 16;
			keywords["one"] = 17;
			keywords["two"] = 18;
			keywords["three"] = 19;
			keywords["four"] = 20;
			keywords["five"] = 21;
			keywords["six"] = 22;
			keywords["seven"] = 23;
			keywords["eight"] = 24;
			keywords["nine"] = 25;
			keywords["colon"] = 26;
			keywords["semicolon"] = 27;
			keywords["less"] = 28;
			keywords["equal"] = 29;
			keywords["greater"] = 30;
			keywords["question"] = 31;
			keywords["at"] = 32;
			keywords["A"] = 33;
			keywords["B"] = 34;
			keywords["C"] = 35;
			keywords["D"] = 36;
			keywords["E"] = 37;
			keywords["F"] = 38;
			keywords["G"] = 39;
			keywords["H"] = 40;
			keywords["I"] = 41;
			keywords["J"] = 42;
			keywords["K"] = 43;
			keywords["L"] = 44;
			keywords["M"] = 45;
			keywords["N"] = 46;
			keywords["O"] = 47;
			keywords["P"] = 48;
			keywords["Q"] = 49;
			keywords["R"] = 50;
			keywords["S"] = 51;
			keywords["T"] = 52;
			keywords["U"] = 53;
			keywords["V"] = 54;
			keywords["W"] = 55;
			keywords["X"] = 56;
			keywords["Y"] = 57;
			keywords["Z"] = 58;
			keywords["bracketleft"] = 59;
			keywords["backslash"] = 60;
			keywords["bracketright"] = 61;
			keywords["asciicircum"] = 62;
			keywords["underscore"] = 63;
			keywords["grave"] = 64;
			keywords["a"] = 65;
			keywords["b"] = 66;
			keywords["c"] = 67;
			keywords["d"] = 68;
			keywords["e"] = 69;
			keywords["f"] = 70;
			keywords["g"] = 71;
			keywords["h"] = 72;
			keywords["i"] = 73;
			keywords["j"] = 74;
			keywords["k"] = 75;
			keywords["l"] = 76;
			keywords["m"] = 77;
			keywords["n"] = 78;
			keywords["o"] = 79;
			keywords["p"] = 80;
			keywords["q"] = 81;
			keywords["r"] = 82;
			keywords["s"] = 83;
			keywords["t"] = 84;
			keywords["u"] = 85;
			keywords["v"] = 86;
			keywords["w"] = 87;
			keywords["x"] = 88;
			keywords["y"] = 89;
			keywords["z"] = 90;
			keywords["braceleft"] = 91;
			keywords["bar"] = 92;
			keywords["braceright"] = 93;
			keywords["asciitilde"] = 94;
			keywords["bullet"] = 95;
			keywords["Euro"] = 96;
			keywords["bullet"] = 97;
			keywords["quotesinglbase"] = 98;
			keywords["florin"] = 99;
			keywords["quotedblbase"] = 100;
			keywords["ellipsis"] = 101;
			keywords["dagger"] = 102;
			keywords["daggerdbl"] = 103;
			keywords["circumflex"] = 104;
			keywords["perthousand"] = 105;
			keywords["Scaron"] = 106;
			keywords["guilsinglleft"] = 107;
			keywords["OE"] = 108;
			keywords["bullet"] = 109;
			keywords["Zcaron"] = 110;
			keywords["bullet"] = 111;
			keywords["bullet"] = 112;
			keywords["quoteleft"] = 113;
			keywords["quoteright"] = 114;
			keywords["quotedblleft"] = 115;
			keywords["quotedblright"] = 116;
			keywords["bullet"] = 117;
			keywords["endash"] = 118;
			keywords["emdash"] = 119;
			keywords["tilde"] = 120;
			keywords["trademark"] = 121;
			keywords["scaron"] = 122;
			keywords["guilsinglright"] = 123;
			keywords["oe"] = 124;
			keywords["bullet"] = 125;
			keywords["zcaron"] = 126;
			keywords["Ydieresis"] = 127;
			keywords["exclamdown"] = 128;
			keywords["cent"] = 129;
			keywords["sterling"] = 130;
			keywords["currency"] = 131;
			keywords["yen"] = 132;
			keywords["brokenbar"] = 133;
			keywords["section"] = 134;
			keywords["dieresis"] = 135;
			keywords["copyright"] = 136;
			keywords["ordfeminine"] = 137;
			keywords["guillemotleft"] = 138;
			keywords["logicalnot"] = 139;
			// This reassigns "hyphen" from 13 to 140; lookups by name never reach slot 13.
			keywords["hyphen"] = 140;
			keywords["registered"] = 141;
			keywords["macron"] = 142;
			keywords["degree"] = 143;
			keywords["plusminus"] = 144;
			keywords["twosuperior"] = 145;
			keywords["threesuperior"] = 146;
			keywords["acute"] = 147;
			keywords["mu"] = 148;
			keywords["paragraph"] = 149;
			keywords["periodcentered"] = 150;
			keywords["cedilla"] = 151;
			keywords["onesuperior"] = 152;
			keywords["ordmasculine"] = 153;
			keywords["guillemotright"] = 154;
			keywords["onequarter"] = 155;
			keywords["onehalf"] = 156;
			keywords["threequarters"] = 157;
			keywords["questiondown"] = 158;
			keywords["Agrave"] = 159;
			keywords["Aacute"] = 160;
			keywords["Acircumflex"] = 161;
			keywords["Atilde"] = 162;
			keywords["Adieresis"] = 163;
			keywords["Aring"] = 164;
			keywords["AE"] = 165;
			keywords["Ccedilla"] = 166;
			keywords["Egrave"] = 167;
			keywords["Eacute"] = 168;
			keywords["Ecircumflex"] = 169;
			keywords["Edieresis"] = 170;
			keywords["Igrave"] = 171;
			keywords["Iacute"] = 172;
			keywords["Icircumflex"] = 173;
			keywords["Idieresis"] = 174;
			keywords["Eth"] = 175;
			keywords["Ntilde"] = 176;
			keywords["Ograve"] = 177;
			keywords["Oacute"] = 178;
			keywords["Ocircumflex"] = 179;
			keywords["Otilde"] = 180;
			keywords["Odieresis"] = 181;
			keywords["multiply"] = 182;
			keywords["Oslash"] = 183;
			keywords["Ugrave"] = 184;
			keywords["Uacute"] = 185;
			keywords["Ucircumflex"] = 186;
			keywords["Udieresis"] = 187;
			keywords["Yacute"] = 188;
			keywords["Thorn"] = 189;
			keywords["germandbls"] = 190;
			keywords["agrave"] = 191;
			keywords["aacute"] = 192;
			keywords["acircumflex"] = 193;
			keywords["atilde"] = 194;
			keywords["adieresis"] = 195;
			keywords["aring"] = 196;
			keywords["ae"] = 197;
			keywords["ccedilla"] = 198;
			keywords["egrave"] = 199;
			keywords["eacute"] = 200;
			keywords["ecircumflex"] = 201;
			keywords["edieresis"] = 202;
			keywords["igrave"] = 203;
			keywords["iacute"] = 204;
			keywords["icircumflex"] = 205;
			keywords["idieresis"] = 206;
			keywords["eth"] = 207;
			keywords["ntilde"] = 208;
			keywords["ograve"] = 209;
			keywords["oacute"] = 210;
			keywords["ocircumflex"] = 211;
			keywords["otilde"] = 212;
			keywords["odieresis"] = 213;
			keywords["divide"] = 214;
			keywords["oslash"] = 215;
			keywords["ugrave"] = 216;
			keywords["uacute"] = 217;
			keywords["ucircumflex"] = 218;
			keywords["udieresis"] = 219;
			keywords["yacute"] = 220;
			keywords["thorn"] = 221;
			keywords["ydieresis"] = 222;
			keywords["minus"] = 223;
		}
	}
}
