using System.Collections.Generic;

namespace MivaFen.Render.Uwp
{
    internal partial class StandardFont : FontProgram
    {
        /// <summary>
        /// Fills helveticaBoldPositions with 223 assignments for positions 0 through 222, in ascending
        /// order. Some names are assigned more than once and the last assignment wins, so the
        /// finished table holds 216 keys. Reading a name that is absent through the indexer throws
        /// KeyNotFoundException; TryGetValue returns false instead.
        /// </summary>
        private static void FillHelveticaBoldPositions() {
            // A new dictionary replaces whatever helveticaBoldPositions held before, so calling this again
            // resets the table rather than merging into it. Keys use the default string comparer,
            // which is ordinal and case-sensitive, so "A" and "a" or "Scaron" and "scaron" are
            // distinct keys.
            helveticaBoldPositions = new Dictionary<string, int>();
            // Every entry goes through the indexer, which overwrites an existing key. Add would
            // throw ArgumentException at the second "bullet" or "hyphen", so keep indexer
            // assignments if these lines are reordered or regenerated.
            helveticaBoldPositions["space"] = 0;
            helveticaBoldPositions["exclam"] = 1;
            helveticaBoldPositions["quotedbl"] = 2;
            helveticaBoldPositions["numbersign"] = 3;
            helveticaBoldPositions["dollar"] = 4;
            helveticaBoldPositions["percent"] = 5;
            helveticaBoldPositions["ampersand"] = 6;
            helveticaBoldPositions["quotesingle"] = 7;
            helveticaBoldPositions["parenleft"] = 8;
            helveticaBoldPositions["parenright"] = 9;
            helveticaBoldPositions["asterisk"] = 10;
            helveticaBoldPositions["plus"] = 11;
            helveticaBoldPositions["comma"] = 12;
            // "hyphen" is assigned again at 140 further down, so a lookup returns 140, not 13.
            // Once the method finishes, no key maps to position 13.
            helveticaBoldPositions["hyphen"] = 13;
            helveticaBoldPositions["period"] = 14;
            helveticaBoldPositions["slash"] = 15;
            // Digits run contiguously from 16 to 25, so subtracting 16 gives the digit value:
            // "seven" is 23, and 23 - 16 = 7.
            helveticaBoldPositions["zero"] = 16;
            helveticaBoldPositions["one"] = 17;
            helveticaBoldPositions["two"] = 18;
            helveticaBoldPositions["three"] = 19;
            helveticaBoldPositions["four"] = 20;
            helveticaBoldPositions["five"] = 21;
            helveticaBoldPositions["six"] = 22;
            helveticaBoldPositions["seven"] = 23;
            helveticaBoldPositions["eight"] = 24;
            helveticaBoldPositions["nine"] = 25;
            helveticaBoldPositions["colon"] = 26;
            helveticaBoldPositions["semicolon"] = 27;
            helveticaBoldPositions["less"] = 28;
            helveticaBoldPositions["equal"] = 29;
            helveticaBoldPositions["greater"] = 30;
            helveticaBoldPositions["question"] = 31;
            helveticaBoldPositions["at"] = 32;
            // Capitals run contiguously from 33 to 58 in alphabetical order: "C" is 35, and 35 -
            // 33 = 2, its offset from "A".
            helveticaBoldPositions["A"] = 33;
            helveticaBoldPositions["B"] = 34;
            helveticaBoldPositions["C"] = 35;
            helveticaBoldPositions["D"] = 36;
            helveticaBoldPositions["E"] = 37;
            helveticaBoldPositions["F"] = 38;
            helveticaBoldPositions["G"] = 39;
            helveticaBoldPositions["H"] = 40;
            helveticaBoldPositions["I"] = 41;
            helveticaBoldPositions["J"] = 42;
            helveticaBoldPositions["K"] = 43;
            helveticaBoldPositions["L"] = 44;
            helveticaBoldPositions["M"] = 45;
            helveticaBoldPositions["N"] = 46;
            helveticaBoldPositions["O"] = 47;
            helveticaBoldPositions["P"] = 48;
            helveticaBoldPositions["Q"] = 49;
            helveticaBoldPositions["R"] = 50;
            helveticaBoldPositions["S"] = 51;
            helveticaBoldPositions["T"] = 52;
            helveticaBoldPositions["U"] = 53;
            helveticaBoldPositions["V"] = 54;
            helveticaBoldPositions["W"] = 55;
            helveticaBoldPositions["X"] = 56;
            helveticaBoldPositions["Y"] = 57;
            helveticaBoldPositions["Z"] = 58;
            helveticaBoldPositions["bracketleft"] = 59;
            helveticaBoldPositions["backslash"] = 60;
            helveticaBoldPositions["bracketright"] = 61;
            helveticaBoldPositions["asciicircum"] = 62;
            helveticaBoldPositions["underscore"] = 63;
            helveticaBoldPositions["grave"] = 64;
            // Each lowercase letter sits exactly 32 above its capital: "a" is 65 = 33 + 32 and "z"
            // is 90 = 58 + 32.
            helveticaBoldPositions["a"] = 65;
            helveticaBoldPositions["b"] = 66;
            helveticaBoldPositions["c"] = 67;
            helveticaBoldPositions["d"] = 68;
            helveticaBoldPositions["e"] = 69;
            helveticaBoldPositions["f"] = 70;
            helveticaBoldPositions["g"] = 71;
            helveticaBoldPositions["h"] = 72;
            helveticaBoldPositions["i"] = 73;
            helveticaBoldPositions["j"] = 74;
            helveticaBoldPositions["k"] = 75;
            helveticaBoldPositions["l"] = 76;
            helveticaBoldPositions["m"] = 77;
            helveticaBoldPositions["n"] = 78;
            helveticaBoldPositions["o"] = 79;
            helveticaBoldPositions["p"] = 80;
            helveticaBoldPositions["q"] = 81;
            helveticaBoldPositions["r"] = 82;
            helveticaBoldPositions["s"] = 83;
            helveticaBoldPositions["t"] = 84;
            helveticaBoldPositions["u"] = 85;
            helveticaBoldPositions["v"] = 86;
            helveticaBoldPositions["w"] = 87;
            helveticaBoldPositions["x"] = 88;
            helveticaBoldPositions["y"] = 89;
            helveticaBoldPositions["z"] = 90;
            helveticaBoldPositions["braceleft"] = 91;
            helveticaBoldPositions["bar"] = 92;
            helveticaBoldPositions["braceright"] = 93;
            helveticaBoldPositions["asciitilde"] = 94;
            // This is the first of seven "bullet" assignments (95, 97, 109, 111, 112, 117, 125).
            // Only the last one survives, so a lookup returns 125. Positions 95, 97, 109, 111, 112
            // and 117 end up with no name, and a reverse map built from this table has no entry
            // for them.
            helveticaBoldPositions["bullet"] = 95;
            helveticaBoldPositions["Euro"] = 96;
            helveticaBoldPositions["bullet"] = 97;
            helveticaBoldPositions["quotesinglbase"] = 98;
            helveticaBoldPositions["florin"] = 99;
            helveticaBoldPositions["quotedblbase"] = 100;
            helveticaBoldPositions["ellipsis"] = 101;
            helveticaBoldPositions["dagger"] = 102;
            helveticaBoldPositions["daggerdbl"] = 103;
            helveticaBoldPositions["circumflex"] = 104;
            helveticaBoldPositions["perthousand"] = 105;
            // Here the case pairs are 16 apart rather than 32: "Scaron" 106 and "scaron" 122, "OE"
            // 108 and "oe" 124, "Zcaron" 110 and "zcaron" 126.
            helveticaBoldPositions["Scaron"] = 106;
            helveticaBoldPositions["guilsinglleft"] = 107;
            helveticaBoldPositions["OE"] = 108;
            helveticaBoldPositions["bullet"] = 109;
            helveticaBoldPositions["Zcaron"] = 110;
            helveticaBoldPositions["bullet"] = 111;
            helveticaBoldPositions["bullet"] = 112;
            helveticaBoldPositions["quoteleft"] = 113;
            helveticaBoldPositions["quoteright"] = 114;
            helveticaBoldPositions["quotedblleft"] = 115;
            helveticaBoldPositions["quotedblright"] = 116;
            helveticaBoldPositions["bullet"] = 117;
            helveticaBoldPositions["endash"] = 118;
            helveticaBoldPositions["emdash"] = 119;
            helveticaBoldPositions["tilde"] = 120;
            helveticaBoldPositions["trademark"] = 121;
            helveticaBoldPositions["scaron"] = 122;
            helveticaBoldPositions["guilsinglright"] = 123;
            helveticaBoldPositions["oe"] = 124;
            helveticaBoldPositions["bullet"] = 125;
            helveticaBoldPositions["zcaron"] = 126;
            helveticaBoldPositions["Ydieresis"] = 127;
            helveticaBoldPositions["exclamdown"] = 128;
            helveticaBoldPositions["cent"] = 129;
            helveticaBoldPositions["sterling"] = 130;
            helveticaBoldPositions["currency"] = 131;
            helveticaBoldPositions["yen"] = 132;
            helveticaBoldPositions["brokenbar"] = 133;
            helveticaBoldPositions["section"] = 134;
            helveticaBoldPositions["dieresis"] = 135;
            helveticaBoldPositions["copyright"] = 136;
            helveticaBoldPositions["ordfeminine"] = 137;
            helveticaBoldPositions["guillemotleft"] = 138;
            helveticaBoldPositions["logicalnot"] = 139;
            // This overwrites the earlier "hyphen" value of 13; the table keeps 140.
            helveticaBoldPositions["hyphen"] = 140;
            helveticaBoldPositions["registered"] = 141;
            helveticaBoldPositions["macron"] = 142;
            helveticaBoldPositions["degree"] = 143;
            helveticaBoldPositions["plusminus"] = 144;
            helveticaBoldPositions["twosuperior"] = 145;
            helveticaBoldPositions["threesuperior"] = 146;
            helveticaBoldPositions["acute"] = 147;
            helveticaBoldPositions["mu"] = 148;
            helveticaBoldPositions["paragraph"] = 149;
            helveticaBoldPositions["periodcentered"] = 150;
            helveticaBoldPositions["cedilla"] = 151;
            helveticaBoldPositions["onesuperior"] = 152;
            helveticaBoldPositions["ordmasculine"] = 153;
            helveticaBoldPositions["guillemotright"] = 154;
            helveticaBoldPositions["onequarter"] = 155;
            helveticaBoldPositions["onehalf"] = 156;
            helveticaBoldPositions["threequarters"] = 157;
            helveticaBoldPositions["questiondown"] = 158;
            // Accented capitals from "Agrave" 159 to "Yacute" 188 have lowercase forms exactly 32
            // higher: "Agrave" 159 and "agrave" 191, "Eth" 175 and "eth" 207. "germandbls" at 190
            // has no capital here, and "Ydieresis" at 127 does not follow the rule, since
            // "ydieresis" is 222.
            helveticaBoldPositions["Agrave"] = 159;
            helveticaBoldPositions["Aacute"] = 160;
            helveticaBoldPositions["Acircumflex"] = 161;
            helveticaBoldPositions["Atilde"] = 162;
            helveticaBoldPositions["Adieresis"] = 163;
            helveticaBoldPositions["Aring"] = 164;
            helveticaBoldPositions["AE"] = 165;
            helveticaBoldPositions["Ccedilla"] = 166;
            helveticaBoldPositions["Egrave"] = 167;
            helveticaBoldPositions["Eacute"] = 168;
            helveticaBoldPositions["Ecircumflex"] = 169;
            helveticaBoldPositions["Edieresis"] = 170;
            helveticaBoldPositions["Igrave"] = 171;
            helveticaBoldPositions["Iacute"] = 172;
            helveticaBoldPositions["Icircumflex"] = 173;
            helveticaBoldPositions["Idieresis"] = 174;
            helveticaBoldPositions["Eth"] = 175;
            helveticaBoldPositions["Ntilde"] = 176;
            helveticaBoldPositions["Ograve"] = 177;
            helveticaBoldPositions["Oacute"] = 178;
            helveticaBoldPositions["Ocircumflex"] = 179;
            helveticaBoldPositions["Otilde"] = 180;
            helveticaBoldPositions["Odieresis"] = 181;
            helveticaBoldPositions["multiply"] = 182;
            helveticaBoldPositions["Oslash"] = 183;
            helveticaBoldPositions["Ugrave"] = 184;
            helveticaBoldPositions["Uacute"] = 185;
            helveticaBoldPositions["Ucircumflex"] = 186;
            helveticaBoldPositions["Udieresis"] = 187;
            helveticaBoldPositions["Yacute"] = 188;
            helveticaBoldPositions["Thorn"] = 189;
            helveticaBoldPositions["germandbls"] = 190;
            helveticaBoldPositions["agrave"] = 191;
            helveticaBoldPositions["aacute"] = 192;
            helveticaBoldPositions["acircumflex"] = 193;
            helveticaBoldPositions["atilde"] = 194;
            helveticaBoldPositions["adieresis"] = 195;
            helveticaBoldPositions["aring"] = 196;
            helveticaBoldPositions["ae"] = 197;
            helveticaBoldPositions["ccedilla"] = 198;
            helveticaBoldPositions["egrave"] = 199;
            helveticaBoldPositions["eacute"] = 200;
            helveticaBoldPositions["ecircumflex"] = 201;
            helveticaBoldPositions["edieresis"] = 202;
            helveticaBoldPositions["igrave"] = 203;
            helveticaBoldPositions["iacute"] = 204;
            helveticaBoldPositions["icircumflex"] = 205;
            helveticaBoldPositions["idieresis"] = 206;
            helveticaBoldPositions["eth"] = 207;
            helveticaBoldPositions["ntilde"] = 208;
            helveticaBoldPositions["ograve"] = 209;
            helveticaBoldPositions["oacute"] = 210;
            helveticaBoldPositions["ocircumflex"] = 211;
            helveticaBoldPositions["otilde"] = 212;
            helveticaBoldPositions["odieresis"] = 213;
            helveticaBoldPositions["divide"] = 214;
            helveticaBoldPositions["oslash"] = 215;
            helveticaBoldPositions["ugrave"] = 216;
            helveticaBoldPositions["uacute"] = 217;
            helveticaBoldPositions["ucircumflex"] = 218;
            helveticaBoldPositions["udieresis"] = 219;
            helveticaBoldPositions["yacute"] = 220;
            helveticaBoldPositions["thorn"] = 221;
            // 222 is the highest value in the table, so an array indexed by these values needs 223
            // slots.
            helveticaBoldPositions["ydieresis"] = 222;
        }
        /// <summary>
        /// Builds helveticaBoldObliquePositions with the same names, values and order as helveticaBoldPositions, including the
        /// repeated "bullet" and "hyphen" assignments, so it also ends with 216 keys. It is a
        /// separate instance, so editing one table's entries does not change the others. Keep all
        /// three in step if their contents are meant to match.
        /// </summary>
        private static void FillHelveticaBoldObliquePositions() {
            // A new dictionary replaces the previous helveticaBoldObliquePositions, so a repeat call resets it. Keys
            // are compared ordinally and case-sensitively.
            helveticaBoldObliquePositions = new Dictionary<string, int>();
            // Entries go through the indexer, so repeated names overwrite earlier values; Add
            // would throw ArgumentException at the second "bullet".
            helveticaBoldObliquePositions["space"] = 0;
            helveticaBoldObliquePositions["exclam"] = 1;
            helveticaBoldObliquePositions["quotedbl"] = 2;
            helveticaBoldObliquePositions["numbersign"] = 3;
            helveticaBoldObliquePositions["dollar"] = 4;
            helveticaBoldObliquePositions["percent"] = 5;
            helveticaBoldObliquePositions["ampersand"] = 6;
            helveticaBoldObliquePositions["quotesingle"] = 7;
            helveticaBoldObliquePositions["parenleft"] = 8;
            helveticaBoldObliquePositions["parenright"] = 9;
            helveticaBoldObliquePositions["asterisk"] = 10;
            helveticaBoldObliquePositions["plus"] = 11;
            helveticaBoldObliquePositions["comma"] = 12;
            // A later assignment at 140 overwrites this value, so "hyphen" resolves to 140 and
            // position 13 has no name.
            helveticaBoldObliquePositions["hyphen"] = 13;
            helveticaBoldObliquePositions["period"] = 14;
            helveticaBoldObliquePositions["slash"] = 15;
            // Digit value is index minus 16: "four" is 20, and 20 - 16 = 4.
            helveticaBoldObliquePositions["zero"] = 16;
            helveticaBoldObliquePositions["one"] = 17;
            helveticaBoldObliquePositions["two"] = 18;
            helveticaBoldObliquePositions["three"] = 19;
            helveticaBoldObliquePositions["four"] = 20;
            helveticaBoldObliquePositions["five"] = 21;
            helveticaBoldObliquePositions["six"] = 22;
            helveticaBoldObliquePositions["seven"] = 23;
            helveticaBoldObliquePositions["eight"] = 24;
            helveticaBoldObliquePositions["nine"] = 25;
            helveticaBoldObliquePositions["colon"] = 26;
            helveticaBoldObliquePositions["semicolon"] = 27;
            helveticaBoldObliquePositions["less"] = 28;
            helveticaBoldObliquePositions["equal"] = 29;
            helveticaBoldObliquePositions["greater"] = 30;
            helveticaBoldObliquePositions["question"] = 31;
            helveticaBoldObliquePositions["at"] = 32;
            helveticaBoldObliquePositions["A"] = 33;
            helveticaBoldObliquePositions["B"] = 34;
            helveticaBoldObliquePositions["C"] = 35;
            helveticaBoldObliquePositions["D"] = 36;
            helveticaBoldObliquePositions["E"] = 37;
            helveticaBoldObliquePositions["F"] = 38;
            helveticaBoldObliquePositions["G"] = 39;
            helveticaBoldObliquePositions["H"] = 40;
            helveticaBoldObliquePositions["I"] = 41;
            helveticaBoldObliquePositions["J"] = 42;
            helveticaBoldObliquePositions["K"] = 43;
            helveticaBoldObliquePositions["L"] = 44;
            helveticaBoldObliquePositions["M"] = 45;
            helveticaBoldObliquePositions["N"] = 46;
            helveticaBoldObliquePositions["O"] = 47;
            helveticaBoldObliquePositions["P"] = 48;
            helveticaBoldObliquePositions["Q"] = 49;
            helveticaBoldObliquePositions["R"] = 50;
            helveticaBoldObliquePositions["S"] = 51;
            helveticaBoldObliquePositions["T"] = 52;
            helveticaBoldObliquePositions["U"] = 53;
            helveticaBoldObliquePositions["V"] = 54;
            helveticaBoldObliquePositions["W"] = 55;
            helveticaBoldObliquePositions["X"] = 56;
            helveticaBoldObliquePositions["Y"] = 57;
            helveticaBoldObliquePositions["Z"] = 58;
            helveticaBoldObliquePositions["bracketleft"] = 59;
            helveticaBoldObliquePositions["backslash"] = 60;
            helveticaBoldObliquePositions["bracketright"] = 61;
            helveticaBoldObliquePositions["asciicircum"] = 62;
            helveticaBoldObliquePositions["underscore"] = 63;
            helveticaBoldObliquePositions["grave"] = 64;
            // Lowercase letters are their capitals plus 32: "b" is 66 = 34 + 32.
            helveticaBoldObliquePositions["a"] = 65;
            helveticaBoldObliquePositions["b"] = 66;
            helveticaBoldObliquePositions["c"] = 67;
            helveticaBoldObliquePositions["d"] = 68;
            helveticaBoldObliquePositions["e"] = 69;
            helveticaBoldObliquePositions["f"] = 70;
            helveticaBoldObliquePositions["g"] = 71;
            helveticaBoldObliquePositions["h"] = 72;
            helveticaBoldObliquePositions["i"] = 73;
            helveticaBoldObliquePositions["j"] = 74;
            helveticaBoldObliquePositions["k"] = 75;
            helveticaBoldObliquePositions["l"] = 76;
            helveticaBoldObliquePositions["m"] = 77;
            helveticaBoldObliquePositions["n"] = 78;
            helveticaBoldObliquePositions["o"] = 79;
            helveticaBoldObliquePositions["p"] = 80;
            helveticaBoldObliquePositions["q"] = 81;
            helveticaBoldObliquePositions["r"] = 82;
            helveticaBoldObliquePositions["s"] = 83;
            helveticaBoldObliquePositions["t"] = 84;
            helveticaBoldObliquePositions["u"] = 85;
            helveticaBoldObliquePositions["v"] = 86;
            helveticaBoldObliquePositions["w"] = 87;
            helveticaBoldObliquePositions["x"] = 88;
            helveticaBoldObliquePositions["y"] = 89;
            helveticaBoldObliquePositions["z"] = 90;
            helveticaBoldObliquePositions["braceleft"] = 91;
            helveticaBoldObliquePositions["bar"] = 92;
            helveticaBoldObliquePositions["braceright"] = 93;
            helveticaBoldObliquePositions["asciitilde"] = 94;
            // First of seven "bullet" assignments. The last one, 125, is what a lookup returns,
            // and positions 95, 97, 109, 111, 112 and 117 end up unnamed.
            helveticaBoldObliquePositions["bullet"] = 95;
            helveticaBoldObliquePositions["Euro"] = 96;
            helveticaBoldObliquePositions["bullet"] = 97;
            helveticaBoldObliquePositions["quotesinglbase"] = 98;
            helveticaBoldObliquePositions["florin"] = 99;
            helveticaBoldObliquePositions["quotedblbase"] = 100;
            helveticaBoldObliquePositions["ellipsis"] = 101;
            helveticaBoldObliquePositions["dagger"] = 102;
            helveticaBoldObliquePositions["daggerdbl"] = 103;
            helveticaBoldObliquePositions["circumflex"] = 104;
            helveticaBoldObliquePositions["perthousand"] = 105;
            helveticaBoldObliquePositions["Scaron"] = 106;
            helveticaBoldObliquePositions["guilsinglleft"] = 107;
            helveticaBoldObliquePositions["OE"] = 108;
            helveticaBoldObliquePositions["bullet"] = 109;
            helveticaBoldObliquePositions["Zcaron"] = 110;
            helveticaBoldObliquePositions["bullet"] = 111;
            helveticaBoldObliquePositions["bullet"] = 112;
            helveticaBoldObliquePositions["quoteleft"] = 113;
            helveticaBoldObliquePositions["quoteright"] = 114;
            helveticaBoldObliquePositions["quotedblleft"] = 115;
            helveticaBoldObliquePositions["quotedblright"] = 116;
            helveticaBoldObliquePositions["bullet"] = 117;
            helveticaBoldObliquePositions["endash"] = 118;
            helveticaBoldObliquePositions["emdash"] = 119;
            helveticaBoldObliquePositions["tilde"] = 120;
            helveticaBoldObliquePositions["trademark"] = 121;
            helveticaBoldObliquePositions["scaron"] = 122;
            helveticaBoldObliquePositions["guilsinglright"] = 123;
            helveticaBoldObliquePositions["oe"] = 124;
            helveticaBoldObliquePositions["bullet"] = 125;
            helveticaBoldObliquePositions["zcaron"] = 126;
            helveticaBoldObliquePositions["Ydieresis"] = 127;
            helveticaBoldObliquePositions["exclamdown"] = 128;
            helveticaBoldObliquePositions["cent"] = 129;
            helveticaBoldObliquePositions["sterling"] = 130;
            helveticaBoldObliquePositions["currency"] = 131;
            helveticaBoldObliquePositions["yen"] = 132;
            helveticaBoldObliquePositions["brokenbar"] = 133;
            helveticaBoldObliquePositions["section"] = 134;
            helveticaBoldObliquePositions["dieresis"] = 135;
            helveticaBoldObliquePositions["copyright"] = 136;
            helveticaBoldObliquePositions["ordfeminine"] = 137;
            helveticaBoldObliquePositions["guillemotleft"] = 138;
            helveticaBoldObliquePositions["logicalnot"] = 139;
            // This replaces the earlier 13 for "hyphen".
            helveticaBoldObliquePositions["hyphen"] = 140;
            helveticaBoldObliquePositions["registered"] = 141;
            helveticaBoldObliquePositions["macron"] = 142;
            helveticaBoldObliquePositions["degree"] = 143;
            helveticaBoldObliquePositions["plusminus"] = 144;
            helveticaBoldObliquePositions["twosuperior"] = 145;
            helveticaBoldObliquePositions["threesuperior"] = 146;
            helveticaBoldObliquePositions["acute"] = 147;
            helveticaBoldObliquePositions["mu"] = 148;
            helveticaBoldObliquePositions["paragraph"] = 149;
            helveticaBoldObliquePositions["periodcentered"] = 150;
            helveticaBoldObliquePositions["cedilla"] = 151;
            helveticaBoldObliquePositions["onesuperior"] = 152;
            helveticaBoldObliquePositions["ordmasculine"] = 153;
            helveticaBoldObliquePositions["guillemotright"] = 154;
            helveticaBoldObliquePositions["onequarter"] = 155;
            helveticaBoldObliquePositions["onehalf"] = 156;
            helveticaBoldObliquePositions["threequarters"] = 157;
            helveticaBoldObliquePositions["questiondown"] = 158;
            // Accented lowercase entries sit 32 above their capitals ("Eacute" 168, "eacute" 200).
            // "Ydieresis" 127 and "germandbls" 190 are outside that pairing.
            helveticaBoldObliquePositions["Agrave"] = 159;
            helveticaBoldObliquePositions["Aacute"] = 160;
            helveticaBoldObliquePositions["Acircumflex"] = 161;
            helveticaBoldObliquePositions["Atilde"] = 162;
            helveticaBoldObliquePositions["Adieresis"] = 163;
            helveticaBoldObliquePositions["Aring"] = 164;
            helveticaBoldObliquePositions["AE"] = 165;
            helveticaBoldObliquePositions["Ccedilla"] = 166;
            helveticaBoldObliquePositions["Egrave"] = 167;
            helveticaBoldObliquePositions["Eacute"] = 168;
            helveticaBoldObliquePositions["Ecircumflex"] = 169;
            helveticaBoldObliquePositions["Edieresis"] = 170;
            helveticaBoldObliquePositions["Igrave"] = 171;
            helveticaBoldObliquePositions["Iacute"] = 172;
            helveticaBoldObliquePositions["Icircumflex"] = 173;
            helveticaBoldObliquePositions["Idieresis"] = 174;
            helveticaBoldObliquePositions["Eth"] = 175;
            helveticaBoldObliquePositions["Ntilde"] = 176;
            helveticaBoldObliquePositions["Ograve"] = 177;
            helveticaBoldObliquePositions["Oacute"] = 178;
            helveticaBoldObliquePositions["Ocircumflex"] = 179;
            helveticaBoldObliquePositions["Otilde"] = 180;
            helveticaBoldObliquePositions["Odieresis"] = 181;
            helveticaBoldObliquePositions["multiply"] = 182;
            helveticaBoldObliquePositions["Oslash"] = 183;
            helveticaBoldObliquePositions["Ugrave"] = 184;
            helveticaBoldObliquePositions["Uacute"] = 185;
            helveticaBoldObliquePositions["Ucircumflex"] = 186;
            helveticaBoldObliquePositions["Udieresis"] = 187;
            helveticaBoldObliquePositions["Yacute"] = 188;
            helveticaBoldObliquePositions["Thorn"] = 189;
            helveticaBoldObliquePositions["germandbls"] = 190;
            helveticaBoldObliquePositions["agrave"] = 191;
            helveticaBoldObliquePositions["aacute"] = 192;
            helveticaBoldObliquePositions["acircumflex"] = 193;
            helveticaBoldObliquePositions["atilde"] = 194;
            helveticaBoldObliquePositions["adieresis"] = 195;
            helveticaBoldObliquePositions["aring"] = 196;
            helveticaBoldObliquePositions["ae"] = 197;
            helveticaBoldObliquePositions["ccedilla"] = 198;
            helveticaBoldObliquePositions["egrave"] = 199;
            helveticaBoldObliquePositions["eacute"] = 200;
            helveticaBoldObliquePositions["ecircumflex"] = 201;
            helveticaBoldObliquePositions["edieresis"] = 202;
            helveticaBoldObliquePositions["igrave"] = 203;
            helveticaBoldObliquePositions["iacute"] = 204;
            helveticaBoldObliquePositions["icircumflex"] = 205;
            helveticaBoldObliquePositions["idieresis"] = 206;
            helveticaBoldObliquePositions["eth"] = 207;
            helveticaBoldObliquePositions["ntilde"] = 208;
            helveticaBoldObliquePositions["ograve"] = 209;
            helveticaBoldObliquePositions["oacute"] = 210;
            helveticaBoldObliquePositions["ocircumflex"] = 211;
            helveticaBoldObliquePositions["otilde"] = 212;
            helveticaBoldObliquePositions["odieresis"] = 213;
            helveticaBoldObliquePositions["divide"] = 214;
            helveticaBoldObliquePositions["oslash"] = 215;
            helveticaBoldObliquePositions["ugrave"] = 216;
            helveticaBoldObliquePositions["uacute"] = 217;
            helveticaBoldObliquePositions["ucircumflex"] = 218;
            helveticaBoldObliquePositions["udieresis"] = 219;
            helveticaBoldObliquePositions["yacute"] = 220;
            helveticaBoldObliquePositions["thorn"] = 221;
            // The maximum value is 222, so 223 slots cover every value.
            helveticaBoldObliquePositions["ydieresis"] = 222;
        }
        /// <summary>
        /// Builds helveticaObliquePositions with the same names, values and order as the other two tables,
        /// including the repeated "bullet" and "hyphen" assignments, so it also ends with 216 keys.
        /// As a separate instance, it is not affected by changes to helveticaBoldPositions or helveticaBoldObliquePositions.
        /// </summary>
        private static void FillHelveticaObliquePositions() {
            // Reassigning the field discards any earlier helveticaObliquePositions contents. Lookups are
            // ordinal and case-sensitive.
            helveticaObliquePositions = new Dictionary<string, int>();
            // Indexer assignment lets repeated names overwrite earlier values without throwing;
            // Add would throw on the second "bullet" or "hyphen".
            helveticaObliquePositions["space"] = 0;
            helveticaObliquePositions["exclam"] = 1;
            helveticaObliquePositions["quotedbl"] = 2;
            helveticaObliquePositions["numbersign"] = 3;
            helveticaObliquePositions["dollar"] = 4;
            helveticaObliquePositions["percent"] = 5;
            helveticaObliquePositions["ampersand"] = 6;
            helveticaObliquePositions["quotesingle"] = 7;
            helveticaObliquePositions["parenleft"] = 8;
            helveticaObliquePositions["parenright"] = 9;
            helveticaObliquePositions["asterisk"] = 10;
            helveticaObliquePositions["plus"] = 11;
            helveticaObliquePositions["comma"] = 12;
            // "hyphen" is reassigned to 140 below, so 13 is not what a lookup returns and position
            // 13 has no name.
            helveticaObliquePositions["hyphen"] = 13;
            helveticaObliquePositions["period"] = 14;
            helveticaObliquePositions["slash"] = 15;
            // Index minus 16 gives the digit: "nine" is 25, and 25 - 16 = 9.
            helveticaObliquePositions["zero"] = 16;
            helveticaObliquePositions["one"] = 17;
            helveticaObliquePositions["two"] = 18;
            helveticaObliquePositions["three"] = 19;
            helveticaObliquePositions["four"] = 20;
            helveticaObliquePositions["five"] = 21;
            helveticaObliquePositions["six"] = 22;
            helveticaObliquePositions["seven"] = 23;
            helveticaObliquePositions["eight"] = 24;
            helveticaObliquePositions["nine"] = 25;
            helveticaObliquePositions["colon"] = 26;
            helveticaObliquePositions["semicolon"] = 27;
            helveticaObliquePositions["less"] = 28;
            helveticaObliquePositions["equal"] = 29;
            helveticaObliquePositions["greater"] = 30;
            helveticaObliquePositions["question"] = 31;
            helveticaObliquePositions["at"] = 32;
            helveticaObliquePositions["A"] = 33;
            helveticaObliquePositions["B"] = 34;
            helveticaObliquePositions["C"] = 35;
            helveticaObliquePositions["D"] = 36;
            helveticaObliquePositions["E"] = 37;
            helveticaObliquePositions["F"] = 38;
            helveticaObliquePositions["G"] = 39;
            helveticaObliquePositions["H"] = 40;
            helveticaObliquePositions["I"] = 41;
            helveticaObliquePositions["J"] = 42;
            helveticaObliquePositions["K"] = 43;
            helveticaObliquePositions["L"] = 44;
            helveticaObliquePositions["M"] = 45;
            helveticaObliquePositions["N"] = 46;
            helveticaObliquePositions["O"] = 47;
            helveticaObliquePositions["P"] = 48;
            helveticaObliquePositions["Q"] = 49;
            helveticaObliquePositions["R"] = 50;
            helveticaObliquePositions["S"] = 51;
            helveticaObliquePositions["T"] = 52;
            helveticaObliquePositions["U"] = 53;
            helveticaObliquePositions["V"] = 54;
            helveticaObliquePositions["W"] = 55;
            helveticaObliquePositions["X"] = 56;
            helveticaObliquePositions["Y"] = 57;
            helveticaObliquePositions["Z"] = 58;
            helveticaObliquePositions["bracketleft"] = 59;
            helveticaObliquePositions["backslash"] = 60;
            helveticaObliquePositions["bracketright"] = 61;
            helveticaObliquePositions["asciicircum"] = 62;
            helveticaObliquePositions["underscore"] = 63;
            helveticaObliquePositions["grave"] = 64;
            // Lowercase letters are capitals plus 32: "m" is 77 = 45 + 32.
            helveticaObliquePositions["a"] = 65;
            helveticaObliquePositions["b"] = 66;
            helveticaObliquePositions["c"] = 67;
            helveticaObliquePositions["d"] = 68;
            helveticaObliquePositions["e"] = 69;
            helveticaObliquePositions["f"] = 70;
            helveticaObliquePositions["g"] = 71;
            helveticaObliquePositions["h"] = 72;
            helveticaObliquePositions["i"] = 73;
            helveticaObliquePositions["j"] = 74;
            helveticaObliquePositions["k"] = 75;
            helveticaObliquePositions["l"] = 76;
            helveticaObliquePositions["m"] = 77;
            helveticaObliquePositions["n"] = 78;
            helveticaObliquePositions["o"] = 79;
            helveticaObliquePositions["p"] = 80;
            helveticaObliquePositions["q"] = 81;
            helveticaObliquePositions["r"] = 82;
            helveticaObliquePositions["s"] = 83;
            helveticaObliquePositions["t"] = 84;
            helveticaObliquePositions["u"] = 85;
            helveticaObliquePositions["v"] = 86;
            helveticaObliquePositions["w"] = 87;
            helveticaObliquePositions["x"] = 88;
            helveticaObliquePositions["y"] = 89;
            helveticaObliquePositions["z"] = 90;
            helveticaObliquePositions["braceleft"] = 91;
            helveticaObliquePositions["bar"] = 92;
            helveticaObliquePositions["braceright"] = 93;
            helveticaObliquePositions["asciitilde"] = 94;
            // First of seven "bullet" assignments. Lookups return the last one, 125, and positions
            // 95, 97, 109, 111, 112 and 117 have no name after the method runs.
            helveticaObliquePositions["bullet"] = 95;
            helveticaObliquePositions["Euro"] = 96;
            helveticaObliquePositions["bullet"] = 97;
            helveticaObliquePositions["quotesinglbase"] = 98;
            helveticaObliquePositions["florin"] = 99;
            helveticaObliquePositions["quotedblbase"] = 100;
            helveticaObliquePositions["ellipsis"] = 101;
            helveticaObliquePositions["dagger"] = 102;
            helveticaObliquePositions["daggerdbl"] = 103;
            helveticaObliquePositions["circumflex"] = 104;
            helveticaObliquePositions["perthousand"] = 105;
            helveticaObliquePositions["Scaron"] = 106;
            helveticaObliquePositions["guilsinglleft"] = 107;
            helveticaObliquePositions["OE"] = 108;
            helveticaObliquePositions["bullet"] = 109;
            helveticaObliquePositions["Zcaron"] = 110;
            helveticaObliquePositions["bullet"] = 111;
            helveticaObliquePositions["bullet"] = 112;
            helveticaObliquePositions["quoteleft"] = 113;
            helveticaObliquePositions["quoteright"] = 114;
            helveticaObliquePositions["quotedblleft"] = 115;
            helveticaObliquePositions["quotedblright"] = 116;
            helveticaObliquePositions["bullet"] = 117;
            helveticaObliquePositions["endash"] = 118;
            helveticaObliquePositions["emdash"] = 119;
            helveticaObliquePositions["tilde"] = 120;
            helveticaObliquePositions["trademark"] = 121;
            helveticaObliquePositions["scaron"] = 122;
            helveticaObliquePositions["guilsinglright"] = 123;
            helveticaObliquePositions["oe"] = 124;
            helveticaObliquePositions["bullet"] = 125;
            helveticaObliquePositions["zcaron"] = 126;
            helveticaObliquePositions["Ydieresis"] = 127;
            helveticaObliquePositions["exclamdown"] = 128;
            helveticaObliquePositions["cent"] = 129;
            helveticaObliquePositions["sterling"] = 130;
            helveticaObliquePositions["currency"] = 131;
            helveticaObliquePositions["yen"] = 132;
            helveticaObliquePositions["brokenbar"] = 133;
            helveticaObliquePositions["section"] = 134;
            helveticaObliquePositions["dieresis"] = 135;
            helveticaObliquePositions["copyright"] = 136;
            helveticaObliquePositions["ordfeminine"] = 137;
            helveticaObliquePositions["guillemotleft"] = 138;
            helveticaObliquePositions["logicalnot"] = 139;
            // This overwrites "hyphen" from 13 to 140.
            helveticaObliquePositions["hyphen"] = 140;
            helveticaObliquePositions["registered"] = 141;
            helveticaObliquePositions["macron"] = 142;
            helveticaObliquePositions["degree"] = 143;
            helveticaObliquePositions["plusminus"] = 144;
            helveticaObliquePositions["twosuperior"] = 145;
            helveticaObliquePositions["threesuperior"] = 146;
            helveticaObliquePositions["acute"] = 147;
            helveticaObliquePositions["mu"] = 148;
            helveticaObliquePositions["paragraph"] = 149;
            helveticaObliquePositions["periodcentered"] = 150;
            helveticaObliquePositions["cedilla"] = 151;
            helveticaObliquePositions["onesuperior"] = 152;
            helveticaObliquePositions["ordmasculine"] = 153;
            helveticaObliquePositions["guillemotright"] = 154;
            helveticaObliquePositions["onequarter"] = 155;
            helveticaObliquePositions["onehalf"] = 156;
            helveticaObliquePositions["threequarters"] = 157;
            helveticaObliquePositions["questiondown"] = 158;
            // Accented capitals from 159 to 188 pair with lowercase forms 32 higher ("Ntilde" 176,
            // "ntilde" 208). "Ydieresis" at 127 is the exception to that pairing.
            helveticaObliquePositions["Agrave"] = 159;
            helveticaObliquePositions["Aacute"] = 160;
            helveticaObliquePositions["Acircumflex"] = 161;
            helveticaObliquePositions["Atilde"] = 162;
            helveticaObliquePositions["Adieresis"] = 163;
            helveticaObliquePositions["Aring"] = 164;
            helveticaObliquePositions["AE"] = 165;
            helveticaObliquePositions["Ccedilla"] = 166;
            helveticaObliquePositions["Egrave"] = 167;
            helveticaObliquePositions["Eacute"] = 168;
            helveticaObliquePositions["Ecircumflex"] = 169;
            helveticaObliquePositions["Edieresis"] = 170;
            helveticaObliquePositions["Igrave"] = 171;
            helveticaObliquePositions["Iacute"] = 172;
            helveticaObliquePositions["Icircumflex"] = 173;
            helveticaObliquePositions["Idieresis"] = 174;
            helveticaObliquePositions["Eth"] = 175;
            helveticaObliquePositions["Ntilde"] = 176;
            helveticaObliquePositions["Ograve"] = 177;
            helveticaObliquePositions["Oacute"] = 178;
            helveticaObliquePositions["Ocircumflex"] = 179;
            helveticaObliquePositions["Otilde"] = 180;
            helveticaObliquePositions["Odieresis"] = 181;
            helveticaObliquePositions["multiply"] = 182;
            helveticaObliquePositions["Oslash"] = 183;
            helveticaObliquePositions["Ugrave"] = 184;
            helveticaObliquePositions["Uacute"] = 185;
            helveticaObliquePositions["Ucircumflex"] = 186;
            helveticaObliquePositions["Udieresis"] = 187;
            helveticaObliquePositions["Yacute"] = 188;
            helveticaObliquePositions["Thorn"] = 189;
            helveticaObliquePositions["germandbls"] = 190;
            helveticaObliquePositions["agrave"] = 191;
            helveticaObliquePositions["aacute"] = 192;
            helveticaObliquePositions["acircumflex"] = 193;
            helveticaObliquePositions["atilde"] = 194;
            helveticaObliquePositions["adieresis"] = 195;
            helveticaObliquePositions["aring"] = 196;
            helveticaObliquePositions["ae"] = 197;
            helveticaObliquePositions["ccedilla"] = 198;
            helveticaObliquePositions["egrave"] = 199;
            helveticaObliquePositions["eacute"] = 200;
            helveticaObliquePositions["ecircumflex"] = 201;
            helveticaObliquePositions["edieresis"] = 202;
            helveticaObliquePositions["igrave"] = 203;
            helveticaObliquePositions["iacute"] = 204;
            helveticaObliquePositions["icircumflex"] = 205;
            helveticaObliquePositions["idieresis"] = 206;
            helveticaObliquePositions["eth"] = 207;
            helveticaObliquePositions["ntilde"] = 208;
            helveticaObliquePositions["ograve"] = 209;
            helveticaObliquePositions["oacute"] = 210;
            helveticaObliquePositions["ocircumflex"] = 211;
            helveticaObliquePositions["otilde"] = 212;
            helveticaObliquePositions["odieresis"] = 213;
            helveticaObliquePositions["divide"] = 214;
            helveticaObliquePositions["oslash"] = 215;
            helveticaObliquePositions["ugrave"] = 216;
            helveticaObliquePositions["uacute"] = 217;
            helveticaObliquePositions["ucircumflex"] = 218;
            helveticaObliquePositions["udieresis"] = 219;
            helveticaObliquePositions["yacute"] = 220;
            helveticaObliquePositions["thorn"] = 221;
            // 222 is the largest value, so an array indexed by these values needs 223 slots.
            helveticaObliquePositions["ydieresis"] = 222;
        }
    }
}
