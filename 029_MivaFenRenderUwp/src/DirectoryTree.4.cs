using System.Collections.Generic;

namespace MivaFen.Render.Uwp
{
    internal partial class DirectoryTree : ReferenceScope
    {
        /// <summary>
        /// Fills variableLength with 223 assignments for positions 0 through 222, in ascending
        /// order. Some names are assigned more than once and the last assignment wins, so the
        /// finished table holds 216 keys. Reading a name that is absent through the indexer throws
        /// KeyNotFoundException; TryGetValue returns false instead.
        /// </summary>
        private static void OpenProject() {
            // A new dictionary replaces whatever variableLength held before, so calling this again
            // resets the table rather than merging into it. Keys use the default string comparer,
            // which is ordinal and case-sensitive, so "A" and "a" or "Scaron" and "scaron" are
            // distinct keys.
            variableLength = new Dictionary<string, int>();
            // Every entry goes through the indexer, which overwrites an existing key. Add would
            // throw ArgumentException at the second "bullet" or "hyphen", so keep indexer
            // assignments if these lines are reordered or regenerated.
            variableLength["space"] = 0;
            variableLength["exclam"] = 1;
            variableLength["quotedbl"] = 2;
            variableLength["numbersign"] = 3;
            variableLength["dollar"] = 4;
            variableLength["percent"] = 5;
            variableLength["ampersand"] = 6;
            variableLength["quotesingle"] = 7;
            variableLength["parenleft"] = 8;
            variableLength["parenright"] = 9;
            variableLength["asterisk"] = 10;
            variableLength["plus"] = 11;
            variableLength["comma"] = 12;
            // "hyphen" is assigned again at 140 further down, so a lookup returns 140, not 13.
            // Once the method finishes, no key maps to position 13.
            variableLength["hyphen"] = 13;
            variableLength["period"] = 14;
            variableLength["slash"] = 15;
            // Digits run contiguously from 16 to 25, so subtracting 16 gives the digit value:
            // "seven" is 23, and 23 - 16 = 7.
            variableLength["zero"] = 16;
            variableLength["one"] = 17;
            variableLength["two"] = 18;
            variableLength["three"] = 19;
            variableLength["four"] = 20;
            variableLength["five"] = 21;
            variableLength["six"] = 22;
            variableLength["seven"] = 23;
            variableLength["eight"] = 24;
            variableLength["nine"] = 25;
            variableLength["colon"] = 26;
            variableLength["semicolon"] = 27;
            variableLength["less"] = 28;
            variableLength["equal"] = 29;
            variableLength["greater"] = 30;
            variableLength["question"] = 31;
            variableLength["at"] = 32;
            // Capitals run contiguously from 33 to 58 in alphabetical order: "C" is 35, and 35 -
            // 33 = 2, its offset from "A".
            variableLength["A"] = 33;
            variableLength["B"] = 34;
            variableLength["C"] = 35;
            variableLength["D"] = 36;
            variableLength["E"] = 37;
            variableLength["F"] = 38;
            variableLength["G"] = 39;
            variableLength["H"] = 40;
            variableLength["I"] = 41;
            variableLength["J"] = 42;
            variableLength["K"] = 43;
            variableLength["L"] = 44;
            variableLength["M"] = 45;
            variableLength["N"] = 46;
            variableLength["O"] = 47;
            variableLength["P"] = 48;
            variableLength["Q"] = 49;
            variableLength["R"] = 50;
            variableLength["S"] = 51;
            variableLength["T"] = 52;
            variableLength["U"] = 53;
            variableLength["V"] = 54;
            variableLength["W"] = 55;
            variableLength["X"] = 56;
            variableLength["Y"] = 57;
            variableLength["Z"] = 58;
            variableLength["bracketleft"] = 59;
            variableLength["backslash"] = 60;
            variableLength["bracketright"] = 61;
            variableLength["asciicircum"] = 62;
            variableLength["underscore"] = 63;
            variableLength["grave"] = 64;
            // Each lowercase letter sits exactly 32 above its capital: "a" is 65 = 33 + 32 and "z"
            // is 90 = 58 + 32.
            variableLength["a"] = 65;
            variableLength["b"] = 66;
            variableLength["c"] = 67;
            variableLength["d"] = 68;
            variableLength["e"] = 69;
            variableLength["f"] = 70;
            variableLength["g"] = 71;
            variableLength["h"] = 72;
            variableLength["i"] = 73;
            variableLength["j"] = 74;
            variableLength["k"] = 75;
            variableLength["l"] = 76;
            variableLength["m"] = 77;
            variableLength["n"] = 78;
            variableLength["o"] = 79;
            variableLength["p"] = 80;
            variableLength["q"] = 81;
            variableLength["r"] = 82;
            variableLength["s"] = 83;
            variableLength["t"] = 84;
            variableLength["u"] = 85;
            variableLength["v"] = 86;
            variableLength["w"] = 87;
            variableLength["x"] = 88;
            variableLength["y"] = 89;
            variableLength["z"] = 90;
            variableLength["braceleft"] = 91;
            variableLength["bar"] = 92;
            variableLength["braceright"] = 93;
            variableLength["asciitilde"] = 94;
            // This is the first of seven "bullet" assignments (95, 97, 109, 111, 112, 117, 125).
            // Only the last one survives, so a lookup returns 125. Positions 95, 97, 109, 111, 112
            // and 117 end up with no name, and a reverse map built from this table has no entry
            // for them.
            variableLength["bullet"] = 95;
            variableLength["Euro"] = 96;
            variableLength["bullet"] = 97;
            variableLength["quotesinglbase"] = 98;
            variableLength["florin"] = 99;
            variableLength["quotedblbase"] = 100;
            variableLength["ellipsis"] = 101;
            variableLength["dagger"] = 102;
            variableLength["daggerdbl"] = 103;
            variableLength["circumflex"] = 104;
            variableLength["perthousand"] = 105;
            // Here the case pairs are 16 apart rather than 32: "Scaron" 106 and "scaron" 122, "OE"
            // 108 and "oe" 124, "Zcaron" 110 and "zcaron" 126.
            variableLength["Scaron"] = 106;
            variableLength["guilsinglleft"] = 107;
            variableLength["OE"] = 108;
            variableLength["bullet"] = 109;
            variableLength["Zcaron"] = 110;
            variableLength["bullet"] = 111;
            variableLength["bullet"] = 112;
            variableLength["quoteleft"] = 113;
            variableLength["quoteright"] = 114;
            variableLength["quotedblleft"] = 115;
            variableLength["quotedblright"] = 116;
            variableLength["bullet"] = 117;
            variableLength["endash"] = 118;
            variableLength["emdash"] = 119;
            variableLength["tilde"] = 120;
            variableLength["trademark"] = 121;
            variableLength["scaron"] = 122;
            variableLength["guilsinglright"] = 123;
            variableLength["oe"] = 124;
            variableLength["bullet"] = 125;
            variableLength["zcaron"] = 126;
            variableLength["Ydieresis"] = 127;
            variableLength["exclamdown"] = 128;
            variableLength["cent"] = 129;
            variableLength["sterling"] = 130;
            variableLength["currency"] = 131;
            variableLength["yen"] = 132;
            variableLength["brokenbar"] = 133;
            variableLength["section"] = 134;
            variableLength["dieresis"] = 135;
            variableLength["copyright"] = 136;
            variableLength["ordfeminine"] = 137;
            variableLength["guillemotleft"] = 138;
            variableLength["logicalnot"] = 139;
            // This overwrites the earlier "hyphen" value of 13; the table keeps 140.
            variableLength["hyphen"] = 140;
            variableLength["registered"] = 141;
            variableLength["macron"] = 142;
            variableLength["degree"] = 143;
            variableLength["plusminus"] = 144;
            variableLength["twosuperior"] = 145;
            variableLength["threesuperior"] = 146;
            variableLength["acute"] = 147;
            variableLength["mu"] = 148;
            variableLength["paragraph"] = 149;
            variableLength["periodcentered"] = 150;
            variableLength["cedilla"] = 151;
            variableLength["onesuperior"] = 152;
            variableLength["ordmasculine"] = 153;
            variableLength["guillemotright"] = 154;
            variableLength["onequarter"] = 155;
            variableLength["onehalf"] = 156;
            variableLength["threequarters"] = 157;
            variableLength["questiondown"] = 158;
            // Accented capitals from "Agrave" 159 to "Yacute" 188 have lowercase forms exactly 32
            // higher: "Agrave" 159 and "agrave" 191, "Eth" 175 and "eth" 207. "germandbls" at 190
            // has no capital here, and "Ydieresis" at 127 does not follow the rule, since
            // "ydieresis" is 222.
            variableLength["Agrave"] = 159;
            variableLength["Aacute"] = 160;
            variableLength["Acircumflex"] = 161;
            variableLength["Atilde"] = 162;
            variableLength["Adieresis"] = 163;
            variableLength["Aring"] = 164;
            variableLength["AE"] = 165;
            variableLength["Ccedilla"] = 166;
            variableLength["Egrave"] = 167;
            variableLength["Eacute"] = 168;
            variableLength["Ecircumflex"] = 169;
            variableLength["Edieresis"] = 170;
            variableLength["Igrave"] = 171;
            variableLength["Iacute"] = 172;
            variableLength["Icircumflex"] = 173;
            variableLength["Idieresis"] = 174;
            variableLength["Eth"] = 175;
            variableLength["Ntilde"] = 176;
            variableLength["Ograve"] = 177;
            variableLength["Oacute"] = 178;
            variableLength["Ocircumflex"] = 179;
            variableLength["Otilde"] = 180;
            variableLength["Odieresis"] = 181;
            variableLength["multiply"] = 182;
            variableLength["Oslash"] = 183;
            variableLength["Ugrave"] = 184;
            variableLength["Uacute"] = 185;
            variableLength["Ucircumflex"] = 186;
            variableLength["Udieresis"] = 187;
            variableLength["Yacute"] = 188;
            variableLength["Thorn"] = 189;
            variableLength["germandbls"] = 190;
            variableLength["agrave"] = 191;
            variableLength["aacute"] = 192;
            variableLength["acircumflex"] = 193;
            variableLength["atilde"] = 194;
            variableLength["adieresis"] = 195;
            variableLength["aring"] = 196;
            variableLength["ae"] = 197;
            variableLength["ccedilla"] = 198;
            variableLength["egrave"] = 199;
            variableLength["eacute"] = 200;
            variableLength["ecircumflex"] = 201;
            variableLength["edieresis"] = 202;
            variableLength["igrave"] = 203;
            variableLength["iacute"] = 204;
            variableLength["icircumflex"] = 205;
            variableLength["idieresis"] = 206;
            variableLength["eth"] = 207;
            variableLength["ntilde"] = 208;
            variableLength["ograve"] = 209;
            variableLength["oacute"] = 210;
            variableLength["ocircumflex"] = 211;
            variableLength["otilde"] = 212;
            variableLength["odieresis"] = 213;
            variableLength["divide"] = 214;
            variableLength["oslash"] = 215;
            variableLength["ugrave"] = 216;
            variableLength["uacute"] = 217;
            variableLength["ucircumflex"] = 218;
            variableLength["udieresis"] = 219;
            variableLength["yacute"] = 220;
            variableLength["thorn"] = 221;
            // 222 is the highest value in the table, so an array indexed by these values needs 223
            // slots.
            variableLength["ydieresis"] = 222;
        }
        /// <summary>
        /// Builds pathHeader with the same names, values and order as variableLength, including the
        /// repeated "bullet" and "hyphen" assignments, so it also ends with 216 keys. It is a
        /// separate instance, so editing one table's entries does not change the others. Keep all
        /// three in step if their contents are meant to match.
        /// </summary>
        private static void DetachFunction() {
            // A new dictionary replaces the previous pathHeader, so a repeat call resets it. Keys
            // are compared ordinally and case-sensitively.
            pathHeader = new Dictionary<string, int>();
            // Entries go through the indexer, so repeated names overwrite earlier values; Add
            // would throw ArgumentException at the second "bullet".
            pathHeader["space"] = 0;
            pathHeader["exclam"] = 1;
            pathHeader["quotedbl"] = 2;
            pathHeader["numbersign"] = 3;
            pathHeader["dollar"] = 4;
            pathHeader["percent"] = 5;
            pathHeader["ampersand"] = 6;
            pathHeader["quotesingle"] = 7;
            pathHeader["parenleft"] = 8;
            pathHeader["parenright"] = 9;
            pathHeader["asterisk"] = 10;
            pathHeader["plus"] = 11;
            pathHeader["comma"] = 12;
            // A later assignment at 140 overwrites this value, so "hyphen" resolves to 140 and
            // position 13 has no name.
            pathHeader["hyphen"] = 13;
            pathHeader["period"] = 14;
            pathHeader["slash"] = 15;
            // Digit value is index minus 16: "four" is 20, and 20 - 16 = 4.
            pathHeader["zero"] = 16;
            pathHeader["one"] = 17;
            pathHeader["two"] = 18;
            pathHeader["three"] = 19;
            pathHeader["four"] = 20;
            pathHeader["five"] = 21;
            pathHeader["six"] = 22;
            pathHeader["seven"] = 23;
            pathHeader["eight"] = 24;
            pathHeader["nine"] = 25;
            pathHeader["colon"] = 26;
            pathHeader["semicolon"] = 27;
            pathHeader["less"] = 28;
            pathHeader["equal"] = 29;
            pathHeader["greater"] = 30;
            pathHeader["question"] = 31;
            pathHeader["at"] = 32;
            pathHeader["A"] = 33;
            pathHeader["B"] = 34;
            pathHeader["C"] = 35;
            pathHeader["D"] = 36;
            pathHeader["E"] = 37;
            pathHeader["F"] = 38;
            pathHeader["G"] = 39;
            pathHeader["H"] = 40;
            pathHeader["I"] = 41;
            pathHeader["J"] = 42;
            pathHeader["K"] = 43;
            pathHeader["L"] = 44;
            pathHeader["M"] = 45;
            pathHeader["N"] = 46;
            pathHeader["O"] = 47;
            pathHeader["P"] = 48;
            pathHeader["Q"] = 49;
            pathHeader["R"] = 50;
            pathHeader["S"] = 51;
            pathHeader["T"] = 52;
            pathHeader["U"] = 53;
            pathHeader["V"] = 54;
            pathHeader["W"] = 55;
            pathHeader["X"] = 56;
            pathHeader["Y"] = 57;
            pathHeader["Z"] = 58;
            pathHeader["bracketleft"] = 59;
            pathHeader["backslash"] = 60;
            pathHeader["bracketright"] = 61;
            pathHeader["asciicircum"] = 62;
            pathHeader["underscore"] = 63;
            pathHeader["grave"] = 64;
            // Lowercase letters are their capitals plus 32: "b" is 66 = 34 + 32.
            pathHeader["a"] = 65;
            pathHeader["b"] = 66;
            pathHeader["c"] = 67;
            pathHeader["d"] = 68;
            pathHeader["e"] = 69;
            pathHeader["f"] = 70;
            pathHeader["g"] = 71;
            pathHeader["h"] = 72;
            pathHeader["i"] = 73;
            pathHeader["j"] = 74;
            pathHeader["k"] = 75;
            pathHeader["l"] = 76;
            pathHeader["m"] = 77;
            pathHeader["n"] = 78;
            pathHeader["o"] = 79;
            pathHeader["p"] = 80;
            pathHeader["q"] = 81;
            pathHeader["r"] = 82;
            pathHeader["s"] = 83;
            pathHeader["t"] = 84;
            pathHeader["u"] = 85;
            pathHeader["v"] = 86;
            pathHeader["w"] = 87;
            pathHeader["x"] = 88;
            pathHeader["y"] = 89;
            pathHeader["z"] = 90;
            pathHeader["braceleft"] = 91;
            pathHeader["bar"] = 92;
            pathHeader["braceright"] = 93;
            pathHeader["asciitilde"] = 94;
            // First of seven "bullet" assignments. The last one, 125, is what a lookup returns,
            // and positions 95, 97, 109, 111, 112 and 117 end up unnamed.
            pathHeader["bullet"] = 95;
            pathHeader["Euro"] = 96;
            pathHeader["bullet"] = 97;
            pathHeader["quotesinglbase"] = 98;
            pathHeader["florin"] = 99;
            pathHeader["quotedblbase"] = 100;
            pathHeader["ellipsis"] = 101;
            pathHeader["dagger"] = 102;
            pathHeader["daggerdbl"] = 103;
            pathHeader["circumflex"] = 104;
            pathHeader["perthousand"] = 105;
            pathHeader["Scaron"] = 106;
            pathHeader["guilsinglleft"] = 107;
            pathHeader["OE"] = 108;
            pathHeader["bullet"] = 109;
            pathHeader["Zcaron"] = 110;
            pathHeader["bullet"] = 111;
            pathHeader["bullet"] = 112;
            pathHeader["quoteleft"] = 113;
            pathHeader["quoteright"] = 114;
            pathHeader["quotedblleft"] = 115;
            pathHeader["quotedblright"] = 116;
            pathHeader["bullet"] = 117;
            pathHeader["endash"] = 118;
            pathHeader["emdash"] = 119;
            pathHeader["tilde"] = 120;
            pathHeader["trademark"] = 121;
            pathHeader["scaron"] = 122;
            pathHeader["guilsinglright"] = 123;
            pathHeader["oe"] = 124;
            pathHeader["bullet"] = 125;
            pathHeader["zcaron"] = 126;
            pathHeader["Ydieresis"] = 127;
            pathHeader["exclamdown"] = 128;
            pathHeader["cent"] = 129;
            pathHeader["sterling"] = 130;
            pathHeader["currency"] = 131;
            pathHeader["yen"] = 132;
            pathHeader["brokenbar"] = 133;
            pathHeader["section"] = 134;
            pathHeader["dieresis"] = 135;
            pathHeader["copyright"] = 136;
            pathHeader["ordfeminine"] = 137;
            pathHeader["guillemotleft"] = 138;
            pathHeader["logicalnot"] = 139;
            // This replaces the earlier 13 for "hyphen".
            pathHeader["hyphen"] = 140;
            pathHeader["registered"] = 141;
            pathHeader["macron"] = 142;
            pathHeader["degree"] = 143;
            pathHeader["plusminus"] = 144;
            pathHeader["twosuperior"] = 145;
            pathHeader["threesuperior"] = 146;
            pathHeader["acute"] = 147;
            pathHeader["mu"] = 148;
            pathHeader["paragraph"] = 149;
            pathHeader["periodcentered"] = 150;
            pathHeader["cedilla"] = 151;
            pathHeader["onesuperior"] = 152;
            pathHeader["ordmasculine"] = 153;
            pathHeader["guillemotright"] = 154;
            pathHeader["onequarter"] = 155;
            pathHeader["onehalf"] = 156;
            pathHeader["threequarters"] = 157;
            pathHeader["questiondown"] = 158;
            // Accented lowercase entries sit 32 above their capitals ("Eacute" 168, "eacute" 200).
            // "Ydieresis" 127 and "germandbls" 190 are outside that pairing.
            pathHeader["Agrave"] = 159;
            pathHeader["Aacute"] = 160;
            pathHeader["Acircumflex"] = 161;
            pathHeader["Atilde"] = 162;
            pathHeader["Adieresis"] = 163;
            pathHeader["Aring"] = 164;
            pathHeader["AE"] = 165;
            pathHeader["Ccedilla"] = 166;
            pathHeader["Egrave"] = 167;
            pathHeader["Eacute"] = 168;
            pathHeader["Ecircumflex"] = 169;
            pathHeader["Edieresis"] = 170;
            pathHeader["Igrave"] = 171;
            pathHeader["Iacute"] = 172;
            pathHeader["Icircumflex"] = 173;
            pathHeader["Idieresis"] = 174;
            pathHeader["Eth"] = 175;
            pathHeader["Ntilde"] = 176;
            pathHeader["Ograve"] = 177;
            pathHeader["Oacute"] = 178;
            pathHeader["Ocircumflex"] = 179;
            pathHeader["Otilde"] = 180;
            pathHeader["Odieresis"] = 181;
            pathHeader["multiply"] = 182;
            pathHeader["Oslash"] = 183;
            pathHeader["Ugrave"] = 184;
            pathHeader["Uacute"] = 185;
            pathHeader["Ucircumflex"] = 186;
            pathHeader["Udieresis"] = 187;
            pathHeader["Yacute"] = 188;
            pathHeader["Thorn"] = 189;
            pathHeader["germandbls"] = 190;
            pathHeader["agrave"] = 191;
            pathHeader["aacute"] = 192;
            pathHeader["acircumflex"] = 193;
            pathHeader["atilde"] = 194;
            pathHeader["adieresis"] = 195;
            pathHeader["aring"] = 196;
            pathHeader["ae"] = 197;
            pathHeader["ccedilla"] = 198;
            pathHeader["egrave"] = 199;
            pathHeader["eacute"] = 200;
            pathHeader["ecircumflex"] = 201;
            pathHeader["edieresis"] = 202;
            pathHeader["igrave"] = 203;
            pathHeader["iacute"] = 204;
            pathHeader["icircumflex"] = 205;
            pathHeader["idieresis"] = 206;
            pathHeader["eth"] = 207;
            pathHeader["ntilde"] = 208;
            pathHeader["ograve"] = 209;
            pathHeader["oacute"] = 210;
            pathHeader["ocircumflex"] = 211;
            pathHeader["otilde"] = 212;
            pathHeader["odieresis"] = 213;
            pathHeader["divide"] = 214;
            pathHeader["oslash"] = 215;
            pathHeader["ugrave"] = 216;
            pathHeader["uacute"] = 217;
            pathHeader["ucircumflex"] = 218;
            pathHeader["udieresis"] = 219;
            pathHeader["yacute"] = 220;
            pathHeader["thorn"] = 221;
            // The maximum value is 222, so 223 slots cover every value.
            pathHeader["ydieresis"] = 222;
        }
        /// <summary>
        /// Builds outputInitialized with the same names, values and order as the other two tables,
        /// including the repeated "bullet" and "hyphen" assignments, so it also ends with 216 keys.
        /// As a separate instance, it is not affected by changes to variableLength or pathHeader.
        /// </summary>
        private static void AttachPage() {
            // Reassigning the field discards any earlier outputInitialized contents. Lookups are
            // ordinal and case-sensitive.
            outputInitialized = new Dictionary<string, int>();
            // Indexer assignment lets repeated names overwrite earlier values without throwing;
            // Add would throw on the second "bullet" or "hyphen".
            outputInitialized["space"] = 0;
            outputInitialized["exclam"] = 1;
            outputInitialized["quotedbl"] = 2;
            outputInitialized["numbersign"] = 3;
            outputInitialized["dollar"] = 4;
            outputInitialized["percent"] = 5;
            outputInitialized["ampersand"] = 6;
            outputInitialized["quotesingle"] = 7;
            outputInitialized["parenleft"] = 8;
            outputInitialized["parenright"] = 9;
            outputInitialized["asterisk"] = 10;
            outputInitialized["plus"] = 11;
            outputInitialized["comma"] = 12;
            // "hyphen" is reassigned to 140 below, so 13 is not what a lookup returns and position
            // 13 has no name.
            outputInitialized["hyphen"] = 13;
            outputInitialized["period"] = 14;
            outputInitialized["slash"] = 15;
            // Index minus 16 gives the digit: "nine" is 25, and 25 - 16 = 9.
            outputInitialized["zero"] = 16;
            outputInitialized["one"] = 17;
            outputInitialized["two"] = 18;
            outputInitialized["three"] = 19;
            outputInitialized["four"] = 20;
            outputInitialized["five"] = 21;
            outputInitialized["six"] = 22;
            outputInitialized["seven"] = 23;
            outputInitialized["eight"] = 24;
            outputInitialized["nine"] = 25;
            outputInitialized["colon"] = 26;
            outputInitialized["semicolon"] = 27;
            outputInitialized["less"] = 28;
            outputInitialized["equal"] = 29;
            outputInitialized["greater"] = 30;
            outputInitialized["question"] = 31;
            outputInitialized["at"] = 32;
            outputInitialized["A"] = 33;
            outputInitialized["B"] = 34;
            outputInitialized["C"] = 35;
            outputInitialized["D"] = 36;
            outputInitialized["E"] = 37;
            outputInitialized["F"] = 38;
            outputInitialized["G"] = 39;
            outputInitialized["H"] = 40;
            outputInitialized["I"] = 41;
            outputInitialized["J"] = 42;
            outputInitialized["K"] = 43;
            outputInitialized["L"] = 44;
            outputInitialized["M"] = 45;
            outputInitialized["N"] = 46;
            outputInitialized["O"] = 47;
            outputInitialized["P"] = 48;
            outputInitialized["Q"] = 49;
            outputInitialized["R"] = 50;
            outputInitialized["S"] = 51;
            outputInitialized["T"] = 52;
            outputInitialized["U"] = 53;
            outputInitialized["V"] = 54;
            outputInitialized["W"] = 55;
            outputInitialized["X"] = 56;
            outputInitialized["Y"] = 57;
            outputInitialized["Z"] = 58;
            outputInitialized["bracketleft"] = 59;
            outputInitialized["backslash"] = 60;
            outputInitialized["bracketright"] = 61;
            outputInitialized["asciicircum"] = 62;
            outputInitialized["underscore"] = 63;
            outputInitialized["grave"] = 64;
            // Lowercase letters are capitals plus 32: "m" is 77 = 45 + 32.
            outputInitialized["a"] = 65;
            outputInitialized["b"] = 66;
            outputInitialized["c"] = 67;
            outputInitialized["d"] = 68;
            outputInitialized["e"] = 69;
            outputInitialized["f"] = 70;
            outputInitialized["g"] = 71;
            outputInitialized["h"] = 72;
            outputInitialized["i"] = 73;
            outputInitialized["j"] = 74;
            outputInitialized["k"] = 75;
            outputInitialized["l"] = 76;
            outputInitialized["m"] = 77;
            outputInitialized["n"] = 78;
            outputInitialized["o"] = 79;
            outputInitialized["p"] = 80;
            outputInitialized["q"] = 81;
            outputInitialized["r"] = 82;
            outputInitialized["s"] = 83;
            outputInitialized["t"] = 84;
            outputInitialized["u"] = 85;
            outputInitialized["v"] = 86;
            outputInitialized["w"] = 87;
            outputInitialized["x"] = 88;
            outputInitialized["y"] = 89;
            outputInitialized["z"] = 90;
            outputInitialized["braceleft"] = 91;
            outputInitialized["bar"] = 92;
            outputInitialized["braceright"] = 93;
            outputInitialized["asciitilde"] = 94;
            // First of seven "bullet" assignments. Lookups return the last one, 125, and positions
            // 95, 97, 109, 111, 112 and 117 have no name after the method runs.
            outputInitialized["bullet"] = 95;
            outputInitialized["Euro"] = 96;
            outputInitialized["bullet"] = 97;
            outputInitialized["quotesinglbase"] = 98;
            outputInitialized["florin"] = 99;
            outputInitialized["quotedblbase"] = 100;
            outputInitialized["ellipsis"] = 101;
            outputInitialized["dagger"] = 102;
            outputInitialized["daggerdbl"] = 103;
            outputInitialized["circumflex"] = 104;
            outputInitialized["perthousand"] = 105;
            outputInitialized["Scaron"] = 106;
            outputInitialized["guilsinglleft"] = 107;
            outputInitialized["OE"] = 108;
            outputInitialized["bullet"] = 109;
            outputInitialized["Zcaron"] = 110;
            outputInitialized["bullet"] = 111;
            outputInitialized["bullet"] = 112;
            outputInitialized["quoteleft"] = 113;
            outputInitialized["quoteright"] = 114;
            outputInitialized["quotedblleft"] = 115;
            outputInitialized["quotedblright"] = 116;
            outputInitialized["bullet"] = 117;
            outputInitialized["endash"] = 118;
            outputInitialized["emdash"] = 119;
            outputInitialized["tilde"] = 120;
            outputInitialized["trademark"] = 121;
            outputInitialized["scaron"] = 122;
            outputInitialized["guilsinglright"] = 123;
            outputInitialized["oe"] = 124;
            outputInitialized["bullet"] = 125;
            outputInitialized["zcaron"] = 126;
            outputInitialized["Ydieresis"] = 127;
            outputInitialized["exclamdown"] = 128;
            outputInitialized["cent"] = 129;
            outputInitialized["sterling"] = 130;
            outputInitialized["currency"] = 131;
            outputInitialized["yen"] = 132;
            outputInitialized["brokenbar"] = 133;
            outputInitialized["section"] = 134;
            outputInitialized["dieresis"] = 135;
            outputInitialized["copyright"] = 136;
            outputInitialized["ordfeminine"] = 137;
            outputInitialized["guillemotleft"] = 138;
            outputInitialized["logicalnot"] = 139;
            // This overwrites "hyphen" from 13 to 140.
            outputInitialized["hyphen"] = 140;
            outputInitialized["registered"] = 141;
            outputInitialized["macron"] = 142;
            outputInitialized["degree"] = 143;
            outputInitialized["plusminus"] = 144;
            outputInitialized["twosuperior"] = 145;
            outputInitialized["threesuperior"] = 146;
            outputInitialized["acute"] = 147;
            outputInitialized["mu"] = 148;
            outputInitialized["paragraph"] = 149;
            outputInitialized["periodcentered"] = 150;
            outputInitialized["cedilla"] = 151;
            outputInitialized["onesuperior"] = 152;
            outputInitialized["ordmasculine"] = 153;
            outputInitialized["guillemotright"] = 154;
            outputInitialized["onequarter"] = 155;
            outputInitialized["onehalf"] = 156;
            outputInitialized["threequarters"] = 157;
            outputInitialized["questiondown"] = 158;
            // Accented capitals from 159 to 188 pair with lowercase forms 32 higher ("Ntilde" 176,
            // "ntilde" 208). "Ydieresis" at 127 is the exception to that pairing.
            outputInitialized["Agrave"] = 159;
            outputInitialized["Aacute"] = 160;
            outputInitialized["Acircumflex"] = 161;
            outputInitialized["Atilde"] = 162;
            outputInitialized["Adieresis"] = 163;
            outputInitialized["Aring"] = 164;
            outputInitialized["AE"] = 165;
            outputInitialized["Ccedilla"] = 166;
            outputInitialized["Egrave"] = 167;
            outputInitialized["Eacute"] = 168;
            outputInitialized["Ecircumflex"] = 169;
            outputInitialized["Edieresis"] = 170;
            outputInitialized["Igrave"] = 171;
            outputInitialized["Iacute"] = 172;
            outputInitialized["Icircumflex"] = 173;
            outputInitialized["Idieresis"] = 174;
            outputInitialized["Eth"] = 175;
            outputInitialized["Ntilde"] = 176;
            outputInitialized["Ograve"] = 177;
            outputInitialized["Oacute"] = 178;
            outputInitialized["Ocircumflex"] = 179;
            outputInitialized["Otilde"] = 180;
            outputInitialized["Odieresis"] = 181;
            outputInitialized["multiply"] = 182;
            outputInitialized["Oslash"] = 183;
            outputInitialized["Ugrave"] = 184;
            outputInitialized["Uacute"] = 185;
            outputInitialized["Ucircumflex"] = 186;
            outputInitialized["Udieresis"] = 187;
            outputInitialized["Yacute"] = 188;
            outputInitialized["Thorn"] = 189;
            outputInitialized["germandbls"] = 190;
            outputInitialized["agrave"] = 191;
            outputInitialized["aacute"] = 192;
            outputInitialized["acircumflex"] = 193;
            outputInitialized["atilde"] = 194;
            outputInitialized["adieresis"] = 195;
            outputInitialized["aring"] = 196;
            outputInitialized["ae"] = 197;
            outputInitialized["ccedilla"] = 198;
            outputInitialized["egrave"] = 199;
            outputInitialized["eacute"] = 200;
            outputInitialized["ecircumflex"] = 201;
            outputInitialized["edieresis"] = 202;
            outputInitialized["igrave"] = 203;
            outputInitialized["iacute"] = 204;
            outputInitialized["icircumflex"] = 205;
            outputInitialized["idieresis"] = 206;
            outputInitialized["eth"] = 207;
            outputInitialized["ntilde"] = 208;
            outputInitialized["ograve"] = 209;
            outputInitialized["oacute"] = 210;
            outputInitialized["ocircumflex"] = 211;
            outputInitialized["otilde"] = 212;
            outputInitialized["odieresis"] = 213;
            outputInitialized["divide"] = 214;
            outputInitialized["oslash"] = 215;
            outputInitialized["ugrave"] = 216;
            outputInitialized["uacute"] = 217;
            outputInitialized["ucircumflex"] = 218;
            outputInitialized["udieresis"] = 219;
            outputInitialized["yacute"] = 220;
            outputInitialized["thorn"] = 221;
            // 222 is the largest value, so an array indexed by these values needs 223 slots.
            outputInitialized["ydieresis"] = 222;
        }
    }
}
