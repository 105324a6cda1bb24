using System;
using System.Collections.Generic;
using MivaFen.Core.Encodings;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Uwp
{
	internal partial class StandardFont : FontProgram
	{
		// Creates symbolic indexes for glyph names.
		static void FillCourierObliquePositions()
		{
			// The indexer overwrites existing keys, so the last write for a repeated name wins.
			// "bullet" ends at 125 and "hyphen" at 140. Every value is a position into this face's
			// parallel per-glyph arrays.
			courierObliquePositions = new Dictionary<string, int>();

			courierObliquePositions["space"] = 0;
			courierObliquePositions["exclam"] = 1;
			courierObliquePositions["quotedbl"] = 2;
			courierObliquePositions["numbersign"] = 3;
			courierObliquePositions["dollar"] = 4;
			courierObliquePositions["percent"] = 5;
			courierObliquePositions["ampersand"] = 6;
			courierObliquePositions["quotesingle"] = 7;
			courierObliquePositions["parenleft"] = 8;
			courierObliquePositions["parenright"] = 9;
			courierObliquePositions["asterisk"] = 10;
			courierObliquePositions["plus"] = 11;
			courierObliquePositions["comma"] = 12;
			courierObliquePositions["hyphen"] = 13;
			courierObliquePositions["period"] = 14;
			courierObliquePositions["slash"] = 15;
			courierObliquePositions["zero"] = 16;
			courierObliquePositions["one"] = 17;
			courierObliquePositions["two"] = 18;
			courierObliquePositions["three"] = 19;
			courierObliquePositions["four"] = 20;
			courierObliquePositions["five"] = 21;
			courierObliquePositions["six"] = 22;
			courierObliquePositions["seven"] = 23;
			courierObliquePositions["eight"] = 24;
			courierObliquePositions["nine"] = 25;
			courierObliquePositions["colon"] = 26;
			courierObliquePositions["semicolon"] = 27;
			courierObliquePositions["less"] = 28;
			courierObliquePositions["equal"] = 29;
			courierObliquePositions["greater"] = 30;
			courierObliquePositions["question"] = 31;
			courierObliquePositions["at"] = 32;
			courierObliquePositions["A"] = 33;
			courierObliquePositions["B"] = 34;
			courierObliquePositions["C"] = 35;
			courierObliquePositions["D"] = 36;
			courierObliquePositions["E"] = 37;
			courierObliquePositions["F"] = 38;
			courierObliquePositions["G"] = 39;
			courierObliquePositions["H"] = 40;
			courierObliquePositions["I"] = 41;
			courierObliquePositions["J"] = 42;
			courierObliquePositions["K"] = 43;
			courierObliquePositions["L"] = 44;
			courierObliquePositions["M"] = 45;
			courierObliquePositions["N"] = 46;
			courierObliquePositions["O"] = 47;
			courierObliquePositions["P"] = 48;
			courierObliquePositions["Q"] = 49;
			courierObliquePositions["R"] = 50;
			courierObliquePositions["S"] = 51;
			courierObliquePositions["T"] = 52;
			courierObliquePositions["U"] = 53;
			courierObliquePositions["V"] = 54;
			courierObliquePositions["W"] = 55;
			courierObliquePositions["X"] = 56;
			courierObliquePositions["Y"] = 57;
			courierObliquePositions["Z"] = 58;
			courierObliquePositions["bracketleft"] = 59;
			courierObliquePositions["backslash"] = 60;
			courierObliquePositions["bracketright"] = 61;
			courierObliquePositions["asciicircum"] = 62;
			courierObliquePositions["underscore"] = 63;
			courierObliquePositions["grave"] = 64;
			courierObliquePositions["a"] = 65;
			courierObliquePositions["b"] = 66;
			courierObliquePositions["c"] = 67;
			courierObliquePositions["d"] = 68;
			courierObliquePositions["e"] = 69;
			courierObliquePositions["f"] = 70;
			courierObliquePositions["g"] = 71;
			courierObliquePositions["h"] = 72;
			courierObliquePositions["i"] = 73;
			courierObliquePositions["j"] = 74;
			courierObliquePositions["k"] = 75;
			courierObliquePositions["l"] = 76;
			courierObliquePositions["m"] = 77;
			courierObliquePositions["n"] = 78;
			courierObliquePositions["o"] = 79;
			courierObliquePositions["p"] = 80;
			courierObliquePositions["q"] = 81;
			courierObliquePositions["r"] = 82;
			courierObliquePositions["s"] = 83;
			courierObliquePositions["t"] = 84;
			courierObliquePositions["u"] = 85;
			courierObliquePositions["v"] = 86;
			courierObliquePositions["w"] = 87;
			courierObliquePositions["x"] = 88;
			courierObliquePositions["y"] = 89;
			courierObliquePositions["z"] = 90;
			courierObliquePositions["braceleft"] = 91;
			courierObliquePositions["bar"] = 92;
			courierObliquePositions["braceright"] = 93;
			courierObliquePositions["asciitilde"] = 94;
			courierObliquePositions["bullet"] = 95;
			courierObliquePositions["Euro"] = 96;
			courierObliquePositions["bullet"] = 97;
			courierObliquePositions["quotesinglbase"] = 98;
			courierObliquePositions["florin"] = 99;
			courierObliquePositions["quotedblbase"] = 100;
			courierObliquePositions["ellipsis"] = 101;
			courierObliquePositions["dagger"] = 102;
			courierObliquePositions["daggerdbl"] = 103;
			courierObliquePositions["circumflex"] = 104;
			courierObliquePositions["perthousand"] = 105;
			courierObliquePositions["Scaron"] = 106;
			courierObliquePositions["guilsinglleft"] = 107;
			courierObliquePositions["OE"] = 108;
			courierObliquePositions["bullet"] = 109;
			courierObliquePositions["Zcaron"] = 110;
			courierObliquePositions["bullet"] = 111;
			courierObliquePositions["bullet"] = 112;
			courierObliquePositions["quoteleft"] = 113;
			courierObliquePositions["quoteright"] = 114;
			courierObliquePositions["quotedblleft"] = 115;
			courierObliquePositions["quotedblright"] = 116;
			courierObliquePositions["bullet"] = 117;
			courierObliquePositions["endash"] = 118;
			courierObliquePositions["emdash"] = 119;
			courierObliquePositions["tilde"] = 120;
			courierObliquePositions["trademark"] = 121;
			courierObliquePositions["scaron"] = 122;
			courierObliquePositions["guilsinglright"] = 123;
			courierObliquePositions["oe"] = 124;
			courierObliquePositions["bullet"] = 125;
			courierObliquePositions["zcaron"] = 126;
			courierObliquePositions["Ydieresis"] = 127;
			courierObliquePositions["exclamdown"] = 128;
			courierObliquePositions["cent"] = 129;
			courierObliquePositions["sterling"] = 130;
			courierObliquePositions["currency"] = 131;
			courierObliquePositions["yen"] = 132;
			courierObliquePositions["brokenbar"] = 133;
			courierObliquePositions["section"] = 134;
			courierObliquePositions["dieresis"] = 135;
			courierObliquePositions["copyright"] = 136;
			courierObliquePositions["ordfeminine"] = 137;
			courierObliquePositions["guillemotleft"] = 138;
			courierObliquePositions["logicalnot"] = 139;
			// This reassigns "hyphen" from 13 to 140, so widths and outlines for "hyphen" come
			// from slot 140.
			courierObliquePositions["hyphen"] = 140;
			courierObliquePositions["registered"] = 141;
			courierObliquePositions["macron"] = 142;
			courierObliquePositions["degree"] = 143;
			courierObliquePositions["plusminus"] = 144;
			courierObliquePositions["twosuperior"] = 145;
			courierObliquePositions["threesuperior"] = 146;
			courierObliquePositions["acute"] = 147;
			courierObliquePositions["mu"] = 148;
			courierObliquePositions["paragraph"] = 149;
			courierObliquePositions["periodcentered"] = 150;
			courierObliquePositions["cedilla"] = 151;
			courierObliquePositions["onesuperior"] = 152;
			courierObliquePositions["ordmasculine"] = 153;
			courierObliquePositions["guillemotright"] = 154;
			courierObliquePositions["onequarter"] = 155;
			courierObliquePositions["onehalf"] = 156;
			courierObliquePositions["threequarters"] = 157;
			courierObliquePositions["questiondown"] = 158;
			courierObliquePositions["Agrave"] = 159;
			courierObliquePositions["Aacute"] = 160;
			courierObliquePositions["Acircumflex"] = 161;
			courierObliquePositions["Atilde"] = 162;
			courierObliquePositions["Adieresis"] = 163;
			courierObliquePositions["Aring"] = 164;
			courierObliquePositions["AE"] = 165;
			courierObliquePositions["Ccedilla"] = 166;
			courierObliquePositions["Egrave"] = 167;
			courierObliquePositions["Eacute"] = 168;
			courierObliquePositions["Ecircumflex"] = 169;
			courierObliquePositions["Edieresis"] = 170;
			courierObliquePositions["Igrave"] = 171;
			courierObliquePositions["Iacute"] = 172;
			courierObliquePositions["Icircumflex"] = 173;
			courierObliquePositions["Idieresis"] = 174;
			courierObliquePositions["Eth"] = 175;
			courierObliquePositions["Ntilde"] = 176;
			courierObliquePositions["Ograve"] = 177;
			courierObliquePositions["Oacute"] = 178;
			courierObliquePositions["Ocircumflex"] = 179;
			courierObliquePositions["Otilde"] = 180;
			courierObliquePositions["Odieresis"] = 181;
			courierObliquePositions["multiply"] = 182;
			courierObliquePositions["Oslash"] = 183;
			courierObliquePositions["Ugrave"] = 184;
			courierObliquePositions["Uacute"] = 185;
			courierObliquePositions["Ucircumflex"] = 186;
			courierObliquePositions["Udieresis"] = 187;
			courierObliquePositions["Yacute"] = 188;
			courierObliquePositions["Thorn"] = 189;
			courierObliquePositions["germandbls"] = 190;
			courierObliquePositions["agrave"] = 191;
			courierObliquePositions["aacute"] = 192;
			courierObliquePositions["acircumflex"] = 193;
			courierObliquePositions["atilde"] = 194;
			courierObliquePositions["adieresis"] = 195;
			courierObliquePositions["aring"] = 196;
			courierObliquePositions["ae"] = 197;
			courierObliquePositions["ccedilla"] = 198;
			courierObliquePositions["egrave"] = 199;
			courierObliquePositions["eacute"] = 200;
			courierObliquePositions["ecircumflex"] = 201;
			courierObliquePositions["edieresis"] = 202;
			courierObliquePositions["igrave"] = 203;
			courierObliquePositions["iacute"] = 204;
			courierObliquePositions["icircumflex"] = 205;
			courierObliquePositions["idieresis"] = 206;
			courierObliquePositions["eth"] = 207;
			courierObliquePositions["ntilde"] = 208;
			courierObliquePositions["ograve"] = 209;
			courierObliquePositions["oacute"] = 210;
			courierObliquePositions["ocircumflex"] = 211;
			courierObliquePositions["otilde"] = 212;
			courierObliquePositions["odieresis"] = 213;
			courierObliquePositions["divide"] = 214;
			courierObliquePositions["oslash"] = 215;
			courierObliquePositions["ugrave"] = 216;
			courierObliquePositions["uacute"] = 217;
			courierObliquePositions["ucircumflex"] = 218;
			courierObliquePositions["udieresis"] = 219;
			courierObliquePositions["yacute"] = 220;
			courierObliquePositions["thorn"] = 221;
			courierObliquePositions["ydieresis"] = 222;
		}

		internal override OtfEncodingRecordTable[] EncodingRecords
		{
			get
			{
				// This stays unset until SelectFace has run for a font name.
				return encodingRecords;
			}
		}

		internal void SelectFace(string fontName)
		{
			// The name must carry one leading character, normally the "/" of a PDF name, because
			// the first character is always dropped. An empty string makes Substring throw.
			// Matching then goes through GetFaceName, so spaced or aliased names resolve to the
			// canonical face name.
			fontName = GetFaceName(fontName.Substring(1));

			if (fontName == "Helvetica")
			{
				facePositions = helveticaPositions;
				faceGlyphs = helveticaGlyphs;
			}
			else if (fontName == "Helvetica-Bold")
			{
				facePositions = helveticaBoldPositions;
				faceGlyphs = helveticaBoldGlyphs;
			}
			else if (fontName == "Helvetica-BoldOblique")
			{
				facePositions = helveticaBoldObliquePositions;
				faceGlyphs = helveticaBoldObliqueGlyphs;
			}
			else if (fontName == "Helvetica-Oblique")
			{
				facePositions = helveticaObliquePositions;
				faceGlyphs = helveticaObliqueGlyphs;
			}
			else if (fontName == "Courier")
			{
				facePositions = courierPositions;
				faceGlyphs = courierGlyphs;
			}
			else if (fontName == "Courier-Bold")
			{
				facePositions = courierBoldPositions;
				faceGlyphs = courierBoldGlyphs;
			}
			else if (fontName == "Courier-BoldOblique")
			{
				facePositions = courierBoldObliquePositions;
				faceGlyphs = courierBoldObliqueGlyphs;
			}
			else if (fontName == "Courier-Oblique")
			{
				facePositions = courierObliquePositions;
				faceGlyphs = courierObliqueGlyphs;
			}
			else if (fontName == "Times-Roman")
			{
				facePositions = timesRomanPositions;
				faceGlyphs = timesRomanGlyphs;
			}
			else if (fontName == "Times-Bold")
			{
				facePositions = timesBoldPositions;
				faceGlyphs = timesBoldGlyphs;
			}
			else if (fontName == "Times-BoldItalic")
			{
				facePositions = timesBoldItalicPositions;
				faceGlyphs = timesBoldItalicGlyphs;
			}
			else if (fontName == "Times-Italic")
			{
				facePositions = timesItalicPositions;
				faceGlyphs = timesItalicGlyphs;
			}
			else if (fontName == "Symbol")
			{
				facePositions = symbolPositions;
				faceGlyphs = symbolGlyphs;
				// Only Symbol and ZapfDingbats set Flags and FontName; the other faces leave
				// their current values.
				Flags = 4;
				FontName = "Symbol";
			}
			else if (fontName == "ZapfDingbats")
			{
				facePositions = zapfDingbatsPositions;
				faceGlyphs = zapfDingbatsGlyphs;
				Flags = 4;
				FontName = "ZapfDingbats";
			}

			// Every face gets the same unit box regardless of its glyph extents.
			_boundingBox = new BoundingBox(0, 0, 1, 1);
			// Exactly one encoding record is exposed, with platform 3 and encoding 1. Its code
			// mapping is the Adobe standard encoding.
			encodingRecords = new OtfEncodingRecordTable[1];
			OtfEncodingRecordTable table = new OtfEncodingRecordTable();
			table.PlatformID = 3;
			table.EncodingID = 1;
			table.Encoding = PdfFontEncoding.AdobeStandard;
			encodingRecords[0] = table;
			// _currentTable refers to the same record object as encodingRecords[0], not a copy.
			_currentTable = table;
		}

		/// <summary>
		/// Typographic quotes and the en and em dashes are mapped to single-byte codes, for example
		/// U+2018 becomes 0x91 and U+2013 becomes 0x96. Every other code, including U+201A and
		/// U+201B, is returned unchanged.
		/// </summary>
		internal override int GetGlyphIndex(int code)
		{
			switch (code)
			{
				case 0x2018:
					code = 0x91;
					break;
				case 0x2019:
					code = 0x92;
					break;
				case 0x201C:
					code = 0x93;
					break;
				case 0x201D:
					code = 0x94;
					break;
				case 0x2013:
					code = 0x96;
					break;
				case 0x2014:
					code = 0x97;
					break;
				// These cases leave the value as it is; they only stop the switch.
				case 0x201A:
					break;
				case 0x201B:
					break;
			}
			return code;
		}

		protected override GlyphDefinition BuildGlyph(int code, double advWidth, ExtensibleGraphicPath path)
		{
			// A new converter bound to this instance is built on every call. No converter state
			// carries over between glyphs.
			GlyphProgramDecoder decoder = new GlyphProgramDecoder(this);
			return decoder.BuildGlyph(code, path);
		}

		internal byte[] GetGlyphProgram(int code)
		{
			byte[] glyphData = null;
			// _glyphNames is indexed directly by the code, so codes of 0x100 or more return null
			// without a lookup.
			if (code < 0x100)
			{
				String gn = null;
				gn = _glyphNames[code];
				if (gn != null)
				{
					int pos = 0;
					// This depends on SelectFace having set facePositions and faceGlyphs for the
					// current face. It returns null when the code has no glyph name or the name
					// has no position.
					if (facePositions.TryGetValue(gn, out pos))
					{
						glyphData = faceGlyphs[pos];
					}
				}
			}

			return glyphData;
		}

		internal override int GetGlyphIndexByName(string glyphName)
		{
			int pos = 0;
			// The first matching index wins. An unmatched name also returns 0, which is the same
			// result as a match at index 0.
			for (int i = 0; i < _glyphNames.Length; i++)
			{
				if (_glyphNames[i] == glyphName)
				{
					pos = i;
					break;
				}
			}
			return pos;
		}

		internal static int[] GetWidths(string baseFont, string[] glyphNames)
		{
			// These defaults are the Helvetica tables, used until a branch below replaces them.
			int[] widths = helveticaWidths;
			int[] createdWidths = null;
			Dictionary<string, int> positions = helveticaPositions;
			// The leading character is dropped unconditionally here as well, so callers pass the
			// name with its "/" prefix.
			baseFont = GetFaceName(baseFont.Substring(1));

			if (baseFont == "Helvetica")
			{
				widths = helveticaWidths;
				positions = helveticaPositions;
			}
			else if (baseFont == "Helvetica-Bold")
			{
				widths = helveticaBoldWidths;
				positions = helveticaBoldPositions;
			}
			else if (baseFont == "Helvetica-BoldOblique")
			{
				widths = helveticaBoldObliqueWidths;
				positions = helveticaBoldObliquePositions;
			}
			else if (baseFont == "Helvetica-Oblique")
			{
				widths = helveticaObliqueWidths;
				positions = helveticaObliquePositions;
			}
			else if (baseFont == "Courier")
			{
				widths = courierWidths;
				positions = courierPositions;
			}
			else if (baseFont == "Courier-Bold")
			{
				widths = courierBoldWidths;
				positions = courierBoldPositions;
			}
			else if (baseFont == "Courier-BoldOblique")
			{
				widths = courierBoldObliqueWidths;
				positions = courierBoldObliquePositions;
			}
			else if (baseFont == "Courier-Oblique")
			{
				widths = courierObliqueWidths;
				positions = courierObliquePositions;
			}
			else if (baseFont == "Times-Roman")
			{
				widths = timesRomanWidths;
				positions = timesRomanPositions;
			}
			else if (baseFont == "Times-Bold")
			{
				widths = timesBoldWidths;
				positions = timesBoldPositions;
			}
			else if (baseFont == "Times-BoldItalic")
			{
				widths = timesBoldItalicWidths;
				positions = timesBoldItalicPositions;
			}
			else if (baseFont == "Times-Italic")
			{
				widths = timesItalicWidths;
				positions = timesItalicPositions;
			}
			else if (baseFont == "Symbol")
			{
				widths = symbolWidths;
				positions = symbolPositions;
			}
			else if (baseFont == "ZapfDingbats")
			{
				widths = zapfDingbatsWidths;
				positions = zapfDingbatsPositions;
			}

			double width = 0;
			if (widths != null)
			{
				// The result always covers 256 codes, so glyphNames must have at least 0x100 entries.
				// When the face's widths array is null, null is returned instead.
				createdWidths = new int[0x100 * 3];
				for (int i = 0; i < 0x100; i++)
				{
					width = 0;
					String gn = glyphNames[i];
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
		internal static bool IsStandardFontName(string fontName)
		{
			if (fontName.StartsWith("/"))
			{
				fontName = fontName.Substring(1);
			}
			// Spaces are removed before matching, so "/Times Roman" is tested as "TimesRoman".
			// Unlike SelectFace, the leading slash here is optional.
			fontName = fontName.Replace(" ", "");
			for (int i = 0; i < faceAliases.Length; i++)
			{
				if (Array.IndexOf<string>(faceAliases[i], fontName) != -1)
				{
					return true;
				}
			}
			return false;
		}
		internal static string GetFaceName(string fontName)
		{
			string newBaseFont = fontName;
			fontName = fontName.Replace(" ", "");

			bool found = false;
			for (int i = 0; i < faceAliases.Length; i++)
			{
				if (Array.IndexOf<string>(faceAliases[i], fontName) != -1)
				{
					// The first entry of each faceAliases alias list is the canonical name returned.
					// For example, a match anywhere in a list yields that list's element 0.
					newBaseFont = faceAliases[i][0];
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
		static void FillHelveticaPositions()
		{
			// Same layout as courierObliquePositions, plus a final "minus" entry. This table is also the
			// default positions table in GetWidths.
			helveticaPositions = new Dictionary<string, int>();

			helveticaPositions["space"] = 0;
			helveticaPositions["exclam"] = 1;
			helveticaPositions["quotedbl"] = 2;
			helveticaPositions["numbersign"] = 3;
			helveticaPositions["dollar"] = 4;
			helveticaPositions["percent"] = 5;
			helveticaPositions["ampersand"] = 6;
			helveticaPositions["quotesingle"] = 7;
			helveticaPositions["parenleft"] = 8;
			helveticaPositions["parenright"] = 9;
			helveticaPositions["asterisk"] = 10;
			helveticaPositions["plus"] = 11;
			helveticaPositions["comma"] = 12;
			helveticaPositions["hyphen"] = 13;
			helveticaPositions["period"] = 14;
			helveticaPositions["slash"] = 15;
			helveticaPositions["zero"] = 16;
			helveticaPositions["one"] = 17;
			helveticaPositions["two"] = 18;
			helveticaPositions["three"] = 19;
			helveticaPositions["four"] = 20;
			helveticaPositions["five"] = 21;
			helveticaPositions["six"] = 22;
			helveticaPositions["seven"] = 23;
			helveticaPositions["eight"] = 24;
			helveticaPositions["nine"] = 25;
			helveticaPositions["colon"] = 26;
			helveticaPositions["semicolon"] = 27;
			helveticaPositions["less"] = 28;
			helveticaPositions["equal"] = 29;
			helveticaPositions["greater"] = 30;
			helveticaPositions["question"] = 31;
			helveticaPositions["at"] = 32;
			helveticaPositions["A"] = 33;
			helveticaPositions["B"] = 34;
			helveticaPositions["C"] = 35;
			helveticaPositions["D"] = 36;
			helveticaPositions["E"] = 37;
			helveticaPositions["F"] = 38;
			helveticaPositions["G"] = 39;
			helveticaPositions["H"] = 40;
			helveticaPositions["I"] = 41;
			helveticaPositions["J"] = 42;
			helveticaPositions["K"] = 43;
			helveticaPositions["L"] = 44;
			helveticaPositions["M"] = 45;
			helveticaPositions["N"] = 46;
			helveticaPositions["O"] = 47;
			helveticaPositions["P"] = 48;
			helveticaPositions["Q"] = 49;
			helveticaPositions["R"] = 50;
			helveticaPositions["S"] = 51;
			helveticaPositions["T"] = 52;
			helveticaPositions["U"] = 53;
			helveticaPositions["V"] = 54;
			helveticaPositions["W"] = 55;
			helveticaPositions["X"] = 56;
			helveticaPositions["Y"] = 57;
			helveticaPositions["Z"] = 58;
			helveticaPositions["bracketleft"] = 59;
			helveticaPositions["backslash"] = 60;
			helveticaPositions["bracketright"] = 61;
			helveticaPositions["asciicircum"] = 62;
			helveticaPositions["underscore"] = 63;
			helveticaPositions["grave"] = 64;
			helveticaPositions["a"] = 65;
			helveticaPositions["b"] = 66;
			helveticaPositions["c"] = 67;
			helveticaPositions["d"] = 68;
			helveticaPositions["e"] = 69;
			helveticaPositions["f"] = 70;
			helveticaPositions["g"] = 71;
			helveticaPositions["h"] = 72;
			helveticaPositions["i"] = 73;
			helveticaPositions["j"] = 74;
			helveticaPositions["k"] = 75;
			helveticaPositions["l"] = 76;
			helveticaPositions["m"] = 77;
			helveticaPositions["n"] = 78;
			helveticaPositions["o"] = 79;
			helveticaPositions["p"] = 80;
			helveticaPositions["q"] = 81;
			helveticaPositions["r"] = 82;
			helveticaPositions["s"] = 83;
			helveticaPositions["t"] = 84;
			helveticaPositions["u"] = 85;
			helveticaPositions["v"] = 86;
			helveticaPositions["w"] = 87;
			helveticaPositions["x"] = 88;
			helveticaPositions["y"] = 89;
			helveticaPositions["z"] = 90;
			helveticaPositions["braceleft"] = 91;
			helveticaPositions["bar"] = 92;
			helveticaPositions["braceright"] = 93;
			helveticaPositions["asciitilde"] = 94;
			helveticaPositions["bullet"] = 95;
			helveticaPositions["Euro"] = 96;
			helveticaPositions["bullet"] = 97;
			helveticaPositions["quotesinglbase"] = 98;
			helveticaPositions["florin"] = 99;
			helveticaPositions["quotedblbase"] = 100;
			helveticaPositions["ellipsis"] = 101;
			helveticaPositions["dagger"] = 102;
			helveticaPositions["daggerdbl"] = 103;
			helveticaPositions["circumflex"] = 104;
			helveticaPositions["perthousand"] = 105;
			helveticaPositions["Scaron"] = 106;
			helveticaPositions["guilsinglleft"] = 107;
			helveticaPositions["OE"] = 108;
			helveticaPositions["bullet"] = 109;
			helveticaPositions["Zcaron"] = 110;
			helveticaPositions["bullet"] = 111;
			helveticaPositions["bullet"] = 112;
			helveticaPositions["quoteleft"] = 113;
			helveticaPositions["quoteright"] = 114;
			helveticaPositions["quotedblleft"] = 115;
			helveticaPositions["quotedblright"] = 116;
			helveticaPositions["bullet"] = 117;
			helveticaPositions["endash"] = 118;
			helveticaPositions["emdash"] = 119;
			helveticaPositions["tilde"] = 120;
			helveticaPositions["trademark"] = 121;
			helveticaPositions["scaron"] = 122;
			helveticaPositions["guilsinglright"] = 123;
			helveticaPositions["oe"] = 124;
			helveticaPositions["bullet"] = 125;
			helveticaPositions["zcaron"] = 126;
			helveticaPositions["Ydieresis"] = 127;
			helveticaPositions["exclamdown"] = 128;
			helveticaPositions["cent"] = 129;
			helveticaPositions["sterling"] = 130;
			helveticaPositions["currency"] = 131;
			helveticaPositions["yen"] = 132;
			helveticaPositions["brokenbar"] = 133;
			helveticaPositions["section"] = 134;
			helveticaPositions["dieresis"] = 135;
			helveticaPositions["copyright"] = 136;
			helveticaPositions["ordfeminine"] = 137;
			helveticaPositions["guillemotleft"] = 138;
			helveticaPositions["logicalnot"] = 139;
			// This reassigns "hyphen" from 13 to 140; lookups by name never reach slot 13.
			helveticaPositions["hyphen"] = 140;
			helveticaPositions["registered"] = 141;
			helveticaPositions["macron"] = 142;
			helveticaPositions["degree"] = 143;
			helveticaPositions["plusminus"] = 144;
			helveticaPositions["twosuperior"] = 145;
			helveticaPositions["threesuperior"] = 146;
			helveticaPositions["acute"] = 147;
			helveticaPositions["mu"] = 148;
			helveticaPositions["paragraph"] = 149;
			helveticaPositions["periodcentered"] = 150;
			helveticaPositions["cedilla"] = 151;
			helveticaPositions["onesuperior"] = 152;
			helveticaPositions["ordmasculine"] = 153;
			helveticaPositions["guillemotright"] = 154;
			helveticaPositions["onequarter"] = 155;
			helveticaPositions["onehalf"] = 156;
			helveticaPositions["threequarters"] = 157;
			helveticaPositions["questiondown"] = 158;
			helveticaPositions["Agrave"] = 159;
			helveticaPositions["Aacute"] = 160;
			helveticaPositions["Acircumflex"] = 161;
			helveticaPositions["Atilde"] = 162;
			helveticaPositions["Adieresis"] = 163;
			helveticaPositions["Aring"] = 164;
			helveticaPositions["AE"] = 165;
			helveticaPositions["Ccedilla"] = 166;
			helveticaPositions["Egrave"] = 167;
			helveticaPositions["Eacute"] = 168;
			helveticaPositions["Ecircumflex"] = 169;
			helveticaPositions["Edieresis"] = 170;
			helveticaPositions["Igrave"] = 171;
			helveticaPositions["Iacute"] = 172;
			helveticaPositions["Icircumflex"] = 173;
			helveticaPositions["Idieresis"] = 174;
			helveticaPositions["Eth"] = 175;
			helveticaPositions["Ntilde"] = 176;
			helveticaPositions["Ograve"] = 177;
			helveticaPositions["Oacute"] = 178;
			helveticaPositions["Ocircumflex"] = 179;
			helveticaPositions["Otilde"] = 180;
			helveticaPositions["Odieresis"] = 181;
			helveticaPositions["multiply"] = 182;
			helveticaPositions["Oslash"] = 183;
			helveticaPositions["Ugrave"] = 184;
			helveticaPositions["Uacute"] = 185;
			helveticaPositions["Ucircumflex"] = 186;
			helveticaPositions["Udieresis"] = 187;
			helveticaPositions["Yacute"] = 188;
			helveticaPositions["Thorn"] = 189;
			helveticaPositions["germandbls"] = 190;
			helveticaPositions["agrave"] = 191;
			helveticaPositions["aacute"] = 192;
			helveticaPositions["acircumflex"] = 193;
			helveticaPositions["atilde"] = 194;
			helveticaPositions["adieresis"] = 195;
			helveticaPositions["aring"] = 196;
			helveticaPositions["ae"] = 197;
			helveticaPositions["ccedilla"] = 198;
			helveticaPositions["egrave"] = 199;
			helveticaPositions["eacute"] = 200;
			helveticaPositions["ecircumflex"] = 201;
			helveticaPositions["edieresis"] = 202;
			helveticaPositions["igrave"] = 203;
			helveticaPositions["iacute"] = 204;
			helveticaPositions["icircumflex"] = 205;
			helveticaPositions["idieresis"] = 206;
			helveticaPositions["eth"] = 207;
			helveticaPositions["ntilde"] = 208;
			helveticaPositions["ograve"] = 209;
			helveticaPositions["oacute"] = 210;
			helveticaPositions["ocircumflex"] = 211;
			helveticaPositions["otilde"] = 212;
			helveticaPositions["odieresis"] = 213;
			helveticaPositions["divide"] = 214;
			helveticaPositions["oslash"] = 215;
			helveticaPositions["ugrave"] = 216;
			helveticaPositions["uacute"] = 217;
			helveticaPositions["ucircumflex"] = 218;
			helveticaPositions["udieresis"] = 219;
			helveticaPositions["yacute"] = 220;
			helveticaPositions["thorn"] = 221;
			helveticaPositions["ydieresis"] = 222;
			helveticaPositions["minus"] = 223;
		}
	}
}
