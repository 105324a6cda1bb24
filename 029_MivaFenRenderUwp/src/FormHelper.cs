/*
 * Builds lookup tables that turn character names such as "space", "A" or "eacute" into small
 * integer codes, and sets two members when a FormHelper is constructed. Each of three private
 * static methods allocates a fresh Dictionary<string, int>, stores it in its own static field
 * (dataToken, syncObject or filterPosition) and fills it with the same sequence of name-to-code
 * assignments. The codes rise by one from 0 to 222. Because the dictionary indexer overwrites, a
 * name written more than once keeps only its last code, so each finished table holds 216 distinct
 * names rather than 223. The three tables are separate objects, so changing one leaves the other
 * two as they were.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Uwp
{
    partial class FormHelper : ToolboxDictionary
    {
        /// <summary>
        /// Sets two members declared elsewhere on this partial class or its ToolboxDictionary base.
        /// It does not fill any of the static name tables; the static builder methods below do
        /// that.
        /// </summary>
        internal FormHelper()
        {
            wrapperDisposed = 2048;
            // 0x100 is the hexadecimal form of 256; hex and decimal literals give the same int
            // value.
            QuoteDomain = 0x100;
        }

        /// <summary>
        /// Replaces dataToken with a newly built table. Calling it again discards the earlier
        /// dictionary and builds an equal one, so a caller that kept a reference to the old object
        /// goes on reading the old object.
        /// </summary>
        private static void DetachImage()
        {
            // The default string comparer is ordinal and case-sensitive. That is why "A" and "a",
            // or "OE" and "oe", can be separate keys with different codes.
            dataToken = new Dictionary<string, int>();
            // Codes follow assignment order with no gaps: each line's value is one more than the
            // line before, so a name's position in this list is its code. For example, "exclam" is
            // the second entry and gets 1.
            dataToken["space"] = 0;
            dataToken["exclam"] = 1;
            dataToken["quotedbl"] = 2;
            dataToken["numbersign"] = 3;
            dataToken["dollar"] = 4;
            dataToken["percent"] = 5;
            dataToken["ampersand"] = 6;
            dataToken["quotesingle"] = 7;
            dataToken["parenleft"] = 8;
            dataToken["parenright"] = 9;
            dataToken["asterisk"] = 10;
            dataToken["plus"] = 11;
            dataToken["comma"] = 12;
            dataToken["hyphen"] = 13;
            dataToken["period"] = 14;
            dataToken["slash"] = 15;
            // Digit names take 16..25 in numeric order, so digit d gets 16 + d; "seven" gets 16 +
            // 7 = 23.
            dataToken["zero"] = 16;
            dataToken["one"] = 17;
            dataToken["two"] = 18;
            dataToken["three"] = 19;
            dataToken["four"] = 20;
            dataToken["five"] = 21;
            dataToken["six"] = 22;
            dataToken["seven"] = 23;
            dataToken["eight"] = 24;
            dataToken["nine"] = 25;
            dataToken["colon"] = 26;
            dataToken["semicolon"] = 27;
            dataToken["less"] = 28;
            dataToken["equal"] = 29;
            dataToken["greater"] = 30;
            dataToken["question"] = 31;
            dataToken["at"] = 32;
            // Capitals take 33..58, so a letter's code is 33 plus its zero-based alphabet
            // position. "C" is at position 2 and gets 35.
            dataToken["A"] = 33;
            dataToken["B"] = 34;
            dataToken["C"] = 35;
            dataToken["D"] = 36;
            dataToken["E"] = 37;
            dataToken["F"] = 38;
            dataToken["G"] = 39;
            dataToken["H"] = 40;
            dataToken["I"] = 41;
            dataToken["J"] = 42;
            dataToken["K"] = 43;
            dataToken["L"] = 44;
            dataToken["M"] = 45;
            dataToken["N"] = 46;
            dataToken["O"] = 47;
            dataToken["P"] = 48;
            dataToken["Q"] = 49;
            dataToken["R"] = 50;
            dataToken["S"] = 51;
            dataToken["T"] = 52;
            dataToken["U"] = 53;
            dataToken["V"] = 54;
            dataToken["W"] = 55;
            dataToken["X"] = 56;
            dataToken["Y"] = 57;
            dataToken["Z"] = 58;
            dataToken["bracketleft"] = 59;
            dataToken["backslash"] = 60;
            dataToken["bracketright"] = 61;
            dataToken["asciicircum"] = 62;
            dataToken["underscore"] = 63;
            dataToken["grave"] = 64;
            // Lowercase letters take 65..90, exactly 32 above the matching capital: "a" is 65
            // against "A" at 33, and "z" is 90 against "Z" at 58.
            dataToken["a"] = 65;
            dataToken["b"] = 66;
            dataToken["c"] = 67;
            dataToken["d"] = 68;
            dataToken["e"] = 69;
            dataToken["f"] = 70;
            dataToken["g"] = 71;
            dataToken["h"] = 72;
            dataToken["i"] = 73;
            dataToken["j"] = 74;
            dataToken["k"] = 75;
            dataToken["l"] = 76;
            dataToken["m"] = 77;
            dataToken["n"] = 78;
            dataToken["o"] = 79;
            dataToken["p"] = 80;
            dataToken["q"] = 81;
            dataToken["r"] = 82;
            dataToken["s"] = 83;
            dataToken["t"] = 84;
            dataToken["u"] = 85;
            dataToken["v"] = 86;
            dataToken["w"] = 87;
            dataToken["x"] = 88;
            dataToken["y"] = 89;
            dataToken["z"] = 90;
            dataToken["braceleft"] = 91;
            dataToken["bar"] = 92;
            dataToken["braceright"] = 93;
            // "asciitilde" at 94 ends an unbroken run of distinct names that starts at "space".
            // From the next line on, "bullet" keeps reappearing between the other names.
            dataToken["asciitilde"] = 94;
            // First of seven writes to "bullet" (95, 97, 109, 111, 112, 117, 125). The indexer
            // replaces the stored value each time instead of throwing, so only 125 survives and
            // looking up "bullet" never gives 95.
            dataToken["bullet"] = 95;
            dataToken["Euro"] = 96;
            // Overwrites the 95 stored two lines above. After this line no key maps to 95, and the
            // table's Count does not grow.
            dataToken["bullet"] = 97;
            dataToken["quotesinglbase"] = 98;
            dataToken["florin"] = 99;
            dataToken["quotedblbase"] = 100;
            dataToken["ellipsis"] = 101;
            dataToken["dagger"] = 102;
            dataToken["daggerdbl"] = 103;
            dataToken["circumflex"] = 104;
            dataToken["perthousand"] = 105;
            dataToken["Scaron"] = 106;
            dataToken["guilsinglleft"] = 107;
            dataToken["OE"] = 108;
            // Third "bullet" write. It only overwrites the previous value, so Count stays where it
            // was.
            dataToken["bullet"] = 109;
            dataToken["Zcaron"] = 110;
            // Two "bullet" writes in a row: this 111 is replaced at once by 112 on the next line,
            // and 112 is itself replaced by 117 further down.
            dataToken["bullet"] = 111;
            dataToken["bullet"] = 112;
            dataToken["quoteleft"] = 113;
            dataToken["quoteright"] = 114;
            dataToken["quotedblleft"] = 115;
            dataToken["quotedblright"] = 116;
            // Not the final "bullet" write; the last one comes eight lines below.
            dataToken["bullet"] = 117;
            dataToken["endash"] = 118;
            dataToken["emdash"] = 119;
            dataToken["tilde"] = 120;
            dataToken["trademark"] = 121;
            dataToken["scaron"] = 122;
            dataToken["guilsinglright"] = 123;
            dataToken["oe"] = 124;
            // Final "bullet" assignment, so lookups of "bullet" return 125. As a result, codes 95,
            // 97, 109, 111, 112 and 117 have no key pointing at them in the finished table.
            dataToken["bullet"] = 125;
            dataToken["zcaron"] = 126;
            // "Ydieresis" at 127 ends the first 128 codes (0..127); the next entry starts at 128.
            dataToken["Ydieresis"] = 127;
            dataToken["exclamdown"] = 128;
            dataToken["cent"] = 129;
            dataToken["sterling"] = 130;
            dataToken["currency"] = 131;
            dataToken["yen"] = 132;
            dataToken["brokenbar"] = 133;
            dataToken["section"] = 134;
            dataToken["dieresis"] = 135;
            dataToken["copyright"] = 136;
            dataToken["ordfeminine"] = 137;
            dataToken["guillemotleft"] = 138;
            dataToken["logicalnot"] = 139;
            // Second write to "hyphen". It replaces the 13 set near the top, so "hyphen" resolves
            // to 140 and no key maps to 13 any more. Moving either "hyphen" line above the other
            // would change which code survives.
            dataToken["hyphen"] = 140;
            dataToken["registered"] = 141;
            dataToken["macron"] = 142;
            dataToken["degree"] = 143;
            dataToken["plusminus"] = 144;
            dataToken["twosuperior"] = 145;
            dataToken["threesuperior"] = 146;
            dataToken["acute"] = 147;
            dataToken["mu"] = 148;
            dataToken["paragraph"] = 149;
            dataToken["periodcentered"] = 150;
            dataToken["cedilla"] = 151;
            dataToken["onesuperior"] = 152;
            dataToken["ordmasculine"] = 153;
            dataToken["guillemotright"] = 154;
            dataToken["onequarter"] = 155;
            dataToken["onehalf"] = 156;
            dataToken["threequarters"] = 157;
            dataToken["questiondown"] = 158;
            // Accented capitals, with "multiply" at 182 among them, take 159..190.
            dataToken["Agrave"] = 159;
            dataToken["Aacute"] = 160;
            dataToken["Acircumflex"] = 161;
            dataToken["Atilde"] = 162;
            dataToken["Adieresis"] = 163;
            dataToken["Aring"] = 164;
            dataToken["AE"] = 165;
            dataToken["Ccedilla"] = 166;
            dataToken["Egrave"] = 167;
            dataToken["Eacute"] = 168;
            dataToken["Ecircumflex"] = 169;
            dataToken["Edieresis"] = 170;
            dataToken["Igrave"] = 171;
            dataToken["Iacute"] = 172;
            dataToken["Icircumflex"] = 173;
            dataToken["Idieresis"] = 174;
            dataToken["Eth"] = 175;
            dataToken["Ntilde"] = 176;
            dataToken["Ograve"] = 177;
            dataToken["Oacute"] = 178;
            dataToken["Ocircumflex"] = 179;
            dataToken["Otilde"] = 180;
            dataToken["Odieresis"] = 181;
            dataToken["multiply"] = 182;
            dataToken["Oslash"] = 183;
            dataToken["Ugrave"] = 184;
            dataToken["Uacute"] = 185;
            dataToken["Ucircumflex"] = 186;
            dataToken["Udieresis"] = 187;
            dataToken["Yacute"] = 188;
            dataToken["Thorn"] = 189;
            dataToken["germandbls"] = 190;
            // The lowercase accented run starts here and sits 32 above the capitals: "Agrave" 159
            // and "agrave" 191, "Eacute" 168 and "eacute" 200. The same gap holds for "multiply"
            // 182 and "divide" 214, and for "Thorn" 189 and "thorn" 221.
            dataToken["agrave"] = 191;
            dataToken["aacute"] = 192;
            dataToken["acircumflex"] = 193;
            dataToken["atilde"] = 194;
            dataToken["adieresis"] = 195;
            dataToken["aring"] = 196;
            dataToken["ae"] = 197;
            dataToken["ccedilla"] = 198;
            dataToken["egrave"] = 199;
            dataToken["eacute"] = 200;
            dataToken["ecircumflex"] = 201;
            dataToken["edieresis"] = 202;
            dataToken["igrave"] = 203;
            dataToken["iacute"] = 204;
            dataToken["icircumflex"] = 205;
            dataToken["idieresis"] = 206;
            dataToken["eth"] = 207;
            dataToken["ntilde"] = 208;
            dataToken["ograve"] = 209;
            dataToken["oacute"] = 210;
            dataToken["ocircumflex"] = 211;
            dataToken["otilde"] = 212;
            dataToken["odieresis"] = 213;
            dataToken["divide"] = 214;
            dataToken["oslash"] = 215;
            dataToken["ugrave"] = 216;
            dataToken["uacute"] = 217;
            dataToken["ucircumflex"] = 218;
            dataToken["udieresis"] = 219;
            dataToken["yacute"] = 220;
            dataToken["thorn"] = 221;
            // Highest code. There are 223 assignments, but seven repeated writes collapse (six
            // extra "bullet", one extra "hyphen"), so the table ends with 216 entries.
            dataToken["ydieresis"] = 222;
        }

        /// <summary>
        /// Builds the same table as DetachImage but stores it in syncObject. The assignments match
        /// entry for entry, so editing codes in this builder alone makes its table differ from the
        /// other two.
        /// </summary>
        private static void UpdateTreeNode()
        {
            // A new instance on every call, never shared with dataToken or filterPosition, so
            // adding or removing a key in one table does not affect the others.
            syncObject = new Dictionary<string, int>();
            // Reading a name that was never assigned, such as "Bullet" with a capital B, throws
            // KeyNotFoundException through the indexer; TryGetValue returns false instead.
            syncObject["space"] = 0;
            syncObject["exclam"] = 1;
            syncObject["quotedbl"] = 2;
            syncObject["numbersign"] = 3;
            syncObject["dollar"] = 4;
            syncObject["percent"] = 5;
            syncObject["ampersand"] = 6;
            syncObject["quotesingle"] = 7;
            syncObject["parenleft"] = 8;
            syncObject["parenright"] = 9;
            syncObject["asterisk"] = 10;
            syncObject["plus"] = 11;
            syncObject["comma"] = 12;
            syncObject["hyphen"] = 13;
            syncObject["period"] = 14;
            syncObject["slash"] = 15;
            syncObject["zero"] = 16;
            syncObject["one"] = 17;
            syncObject["two"] = 18;
            syncObject["three"] = 19;
            syncObject["four"] = 20;
            syncObject["five"] = 21;
            syncObject["six"] = 22;
            syncObject["seven"] = 23;
            syncObject["eight"] = 24;
            syncObject["nine"] = 25;
            syncObject["colon"] = 26;
            syncObject["semicolon"] = 27;
            syncObject["less"] = 28;
            syncObject["equal"] = 29;
            syncObject["greater"] = 30;
            syncObject["question"] = 31;
            syncObject["at"] = 32;
            syncObject["A"] = 33;
            syncObject["B"] = 34;
            syncObject["C"] = 35;
            syncObject["D"] = 36;
            syncObject["E"] = 37;
            syncObject["F"] = 38;
            syncObject["G"] = 39;
            syncObject["H"] = 40;
            syncObject["I"] = 41;
            syncObject["J"] = 42;
            syncObject["K"] = 43;
            syncObject["L"] = 44;
            syncObject["M"] = 45;
            syncObject["N"] = 46;
            syncObject["O"] = 47;
            syncObject["P"] = 48;
            syncObject["Q"] = 49;
            syncObject["R"] = 50;
            syncObject["S"] = 51;
            syncObject["T"] = 52;
            syncObject["U"] = 53;
            syncObject["V"] = 54;
            syncObject["W"] = 55;
            syncObject["X"] = 56;
            syncObject["Y"] = 57;
            syncObject["Z"] = 58;
            syncObject["bracketleft"] = 59;
            syncObject["backslash"] = 60;
            syncObject["bracketright"] = 61;
            syncObject["asciicircum"] = 62;
            syncObject["underscore"] = 63;
            syncObject["grave"] = 64;
            syncObject["a"] = 65;
            syncObject["b"] = 66;
            syncObject["c"] = 67;
            syncObject["d"] = 68;
            syncObject["e"] = 69;
            syncObject["f"] = 70;
            syncObject["g"] = 71;
            syncObject["h"] = 72;
            syncObject["i"] = 73;
            syncObject["j"] = 74;
            syncObject["k"] = 75;
            syncObject["l"] = 76;
            syncObject["m"] = 77;
            syncObject["n"] = 78;
            syncObject["o"] = 79;
            syncObject["p"] = 80;
            syncObject["q"] = 81;
            syncObject["r"] = 82;
            syncObject["s"] = 83;
            syncObject["t"] = 84;
            syncObject["u"] = 85;
            syncObject["v"] = 86;
            syncObject["w"] = 87;
            syncObject["x"] = 88;
            syncObject["y"] = 89;
            syncObject["z"] = 90;
            syncObject["braceleft"] = 91;
            syncObject["bar"] = 92;
            syncObject["braceright"] = 93;
            syncObject["asciitilde"] = 94;
            // These "bullet" writes repeat those in DetachImage and end at the same final value,
            // 125.
            syncObject["bullet"] = 95;
            syncObject["Euro"] = 96;
            syncObject["bullet"] = 97;
            syncObject["quotesinglbase"] = 98;
            syncObject["florin"] = 99;
            syncObject["quotedblbase"] = 100;
            syncObject["ellipsis"] = 101;
            syncObject["dagger"] = 102;
            syncObject["daggerdbl"] = 103;
            syncObject["circumflex"] = 104;
            syncObject["perthousand"] = 105;
            syncObject["Scaron"] = 106;
            syncObject["guilsinglleft"] = 107;
            syncObject["OE"] = 108;
            syncObject["bullet"] = 109;
            syncObject["Zcaron"] = 110;
            syncObject["bullet"] = 111;
            syncObject["bullet"] = 112;
            syncObject["quoteleft"] = 113;
            syncObject["quoteright"] = 114;
            syncObject["quotedblleft"] = 115;
            syncObject["quotedblright"] = 116;
            syncObject["bullet"] = 117;
            syncObject["endash"] = 118;
            syncObject["emdash"] = 119;
            syncObject["tilde"] = 120;
            syncObject["trademark"] = 121;
            syncObject["scaron"] = 122;
            syncObject["guilsinglright"] = 123;
            syncObject["oe"] = 124;
            syncObject["bullet"] = 125;
            syncObject["zcaron"] = 126;
            syncObject["Ydieresis"] = 127;
            syncObject["exclamdown"] = 128;
            syncObject["cent"] = 129;
            syncObject["sterling"] = 130;
            syncObject["currency"] = 131;
            syncObject["yen"] = 132;
            syncObject["brokenbar"] = 133;
            syncObject["section"] = 134;
            syncObject["dieresis"] = 135;
            syncObject["copyright"] = 136;
            syncObject["ordfeminine"] = 137;
            syncObject["guillemotleft"] = 138;
            syncObject["logicalnot"] = 139;
            // As in the first table, this replaces the earlier 13, so "hyphen" reads back as 140.
            syncObject["hyphen"] = 140;
            syncObject["registered"] = 141;
            syncObject["macron"] = 142;
            syncObject["degree"] = 143;
            syncObject["plusminus"] = 144;
            syncObject["twosuperior"] = 145;
            syncObject["threesuperior"] = 146;
            syncObject["acute"] = 147;
            syncObject["mu"] = 148;
            syncObject["paragraph"] = 149;
            syncObject["periodcentered"] = 150;
            syncObject["cedilla"] = 151;
            syncObject["onesuperior"] = 152;
            syncObject["ordmasculine"] = 153;
            syncObject["guillemotright"] = 154;
            syncObject["onequarter"] = 155;
            syncObject["onehalf"] = 156;
            syncObject["threequarters"] = 157;
            syncObject["questiondown"] = 158;
            syncObject["Agrave"] = 159;
            syncObject["Aacute"] = 160;
            syncObject["Acircumflex"] = 161;
            syncObject["Atilde"] = 162;
            syncObject["Adieresis"] = 163;
            syncObject["Aring"] = 164;
            syncObject["AE"] = 165;
            syncObject["Ccedilla"] = 166;
            syncObject["Egrave"] = 167;
            syncObject["Eacute"] = 168;
            syncObject["Ecircumflex"] = 169;
            syncObject["Edieresis"] = 170;
            syncObject["Igrave"] = 171;
            syncObject["Iacute"] = 172;
            syncObject["Icircumflex"] = 173;
            syncObject["Idieresis"] = 174;
            syncObject["Eth"] = 175;
            syncObject["Ntilde"] = 176;
            syncObject["Ograve"] = 177;
            syncObject["Oacute"] = 178;
            syncObject["Ocircumflex"] = 179;
            syncObject["Otilde"] = 180;
            syncObject["Odieresis"] = 181;
            syncObject["multiply"] = 182;
            syncObject["Oslash"] = 183;
            syncObject["Ugrave"] = 184;
            syncObject["Uacute"] = 185;
            syncObject["Ucircumflex"] = 186;
            syncObject["Udieresis"] = 187;
            syncObject["Yacute"] = 188;
            syncObject["Thorn"] = 189;
            syncObject["germandbls"] = 190;
            syncObject["agrave"] = 191;
            syncObject["aacute"] = 192;
            syncObject["acircumflex"] = 193;
            syncObject["atilde"] = 194;
            syncObject["adieresis"] = 195;
            syncObject["aring"] = 196;
            syncObject["ae"] = 197;
            syncObject["ccedilla"] = 198;
            syncObject["egrave"] = 199;
            syncObject["eacute"] = 200;
            syncObject["ecircumflex"] = 201;
            syncObject["edieresis"] = 202;
            syncObject["igrave"] = 203;
            syncObject["iacute"] = 204;
            syncObject["icircumflex"] = 205;
            syncObject["idieresis"] = 206;
            syncObject["eth"] = 207;
            syncObject["ntilde"] = 208;
            syncObject["ograve"] = 209;
            syncObject["oacute"] = 210;
            syncObject["ocircumflex"] = 211;
            syncObject["otilde"] = 212;
            syncObject["odieresis"] = 213;
            syncObject["divide"] = 214;
            syncObject["oslash"] = 215;
            syncObject["ugrave"] = 216;
            syncObject["uacute"] = 217;
            syncObject["ucircumflex"] = 218;
            syncObject["udieresis"] = 219;
            syncObject["yacute"] = 220;
            syncObject["thorn"] = 221;
            // Last code, 222. Count here is 216, the same as in the other two tables.
            syncObject["ydieresis"] = 222;
        }

        /// <summary>
        /// Third copy of the table, built into filterPosition. Like the other builders it is
        /// private and static, so it touches no instance state and leaves the members set in the
        /// constructor unchanged.
        /// </summary>
        private static void UncheckTeltanex()
        {
            // Assigning a new dictionary first makes each build start from empty rather than
            // adding to a table left by an earlier call.
            filterPosition = new Dictionary<string, int>();
            // Lookup example: filterPosition["eacute"] gives 200 and filterPosition["Eacute"]
            // gives 168, showing the 32-code gap between lowercase and capital accented letters.
            filterPosition["space"] = 0;
            filterPosition["exclam"] = 1;
            filterPosition["quotedbl"] = 2;
            filterPosition["numbersign"] = 3;
            filterPosition["dollar"] = 4;
            filterPosition["percent"] = 5;
            filterPosition["ampersand"] = 6;
            filterPosition["quotesingle"] = 7;
            filterPosition["parenleft"] = 8;
            filterPosition["parenright"] = 9;
            filterPosition["asterisk"] = 10;
            filterPosition["plus"] = 11;
            filterPosition["comma"] = 12;
            filterPosition["hyphen"] = 13;
            filterPosition["period"] = 14;
            filterPosition["slash"] = 15;
            filterPosition["zero"] = 16;
            filterPosition["one"] = 17;
            filterPosition["two"] = 18;
            filterPosition["three"] = 19;
            filterPosition["four"] = 20;
            filterPosition["five"] = 21;
            filterPosition["six"] = 22;
            filterPosition["seven"] = 23;
            filterPosition["eight"] = 24;
            filterPosition["nine"] = 25;
            filterPosition["colon"] = 26;
            filterPosition["semicolon"] = 27;
            filterPosition["less"] = 28;
            filterPosition["equal"] = 29;
            filterPosition["greater"] = 30;
            filterPosition["question"] = 31;
            filterPosition["at"] = 32;
            filterPosition["A"] = 33;
            filterPosition["B"] = 34;
            filterPosition["C"] = 35;
            filterPosition["D"] = 36;
            filterPosition["E"] = 37;
            filterPosition["F"] = 38;
            filterPosition["G"] = 39;
            filterPosition["H"] = 40;
            filterPosition["I"] = 41;
            filterPosition["J"] = 42;
            filterPosition["K"] = 43;
            filterPosition["L"] = 44;
            filterPosition["M"] = 45;
            filterPosition["N"] = 46;
            filterPosition["O"] = 47;
            filterPosition["P"] = 48;
            filterPosition["Q"] = 49;
            filterPosition["R"] = 50;
            filterPosition["S"] = 51;
            filterPosition["T"] = 52;
            filterPosition["U"] = 53;
            filterPosition["V"] = 54;
            filterPosition["W"] = 55;
            filterPosition["X"] = 56;
            filterPosition["Y"] = 57;
            filterPosition["Z"] = 58;
            filterPosition["bracketleft"] = 59;
            filterPosition["backslash"] = 60;
            filterPosition["bracketright"] = 61;
            filterPosition["asciicircum"] = 62;
            filterPosition["underscore"] = 63;
            filterPosition["grave"] = 64;
            filterPosition["a"] = 65;
            filterPosition["b"] = 66;
            filterPosition["c"] = 67;
            filterPosition["d"] = 68;
            filterPosition["e"] = 69;
            filterPosition["f"] = 70;
            filterPosition["g"] = 71;
            filterPosition["h"] = 72;
            filterPosition["i"] = 73;
            filterPosition["j"] = 74;
            filterPosition["k"] = 75;
            filterPosition["l"] = 76;
            filterPosition["m"] = 77;
            filterPosition["n"] = 78;
            filterPosition["o"] = 79;
            filterPosition["p"] = 80;
            filterPosition["q"] = 81;
            filterPosition["r"] = 82;
            filterPosition["s"] = 83;
            filterPosition["t"] = 84;
            filterPosition["u"] = 85;
            filterPosition["v"] = 86;
            filterPosition["w"] = 87;
            filterPosition["x"] = 88;
            filterPosition["y"] = 89;
            filterPosition["z"] = 90;
            filterPosition["braceleft"] = 91;
            filterPosition["bar"] = 92;
            filterPosition["braceright"] = 93;
            filterPosition["asciitilde"] = 94;
            // The "bullet" overwrites happen here as well, ending at 125 further down, so 95 is
            // not the final value.
            filterPosition["bullet"] = 95;
            filterPosition["Euro"] = 96;
            filterPosition["bullet"] = 97;
            filterPosition["quotesinglbase"] = 98;
            filterPosition["florin"] = 99;
            filterPosition["quotedblbase"] = 100;
            filterPosition["ellipsis"] = 101;
            filterPosition["dagger"] = 102;
            filterPosition["daggerdbl"] = 103;
            filterPosition["circumflex"] = 104;
            filterPosition["perthousand"] = 105;
            filterPosition["Scaron"] = 106;
            filterPosition["guilsinglleft"] = 107;
            filterPosition["OE"] = 108;
            filterPosition["bullet"] = 109;
            filterPosition["Zcaron"] = 110;
            filterPosition["bullet"] = 111;
            filterPosition["bullet"] = 112;
            filterPosition["quoteleft"] = 113;
            filterPosition["quoteright"] = 114;
            filterPosition["quotedblleft"] = 115;
            filterPosition["quotedblright"] = 116;
            filterPosition["bullet"] = 117;
            filterPosition["endash"] = 118;
            filterPosition["emdash"] = 119;
            filterPosition["tilde"] = 120;
            filterPosition["trademark"] = 121;
            filterPosition["scaron"] = 122;
            filterPosition["guilsinglright"] = 123;
            filterPosition["oe"] = 124;
            filterPosition["bullet"] = 125;
            filterPosition["zcaron"] = 126;
            filterPosition["Ydieresis"] = 127;
            filterPosition["exclamdown"] = 128;
            filterPosition["cent"] = 129;
            filterPosition["sterling"] = 130;
            filterPosition["currency"] = 131;
            filterPosition["yen"] = 132;
            filterPosition["brokenbar"] = 133;
            filterPosition["section"] = 134;
            filterPosition["dieresis"] = 135;
            filterPosition["copyright"] = 136;
            filterPosition["ordfeminine"] = 137;
            filterPosition["guillemotleft"] = 138;
            filterPosition["logicalnot"] = 139;
            // "hyphen" is rewritten from 13 to 140 here too, matching the other two tables.
            filterPosition["hyphen"] = 140;
            filterPosition["registered"] = 141;
            filterPosition["macron"] = 142;
            filterPosition["degree"] = 143;
            filterPosition["plusminus"] = 144;
            filterPosition["twosuperior"] = 145;
            filterPosition["threesuperior"] = 146;
            filterPosition["acute"] = 147;
            filterPosition["mu"] = 148;
            filterPosition["paragraph"] = 149;
            filterPosition["periodcentered"] = 150;
            filterPosition["cedilla"] = 151;
            filterPosition["onesuperior"] = 152;
            filterPosition["ordmasculine"] = 153;
            filterPosition["guillemotright"] = 154;
            filterPosition["onequarter"] = 155;
            filterPosition["onehalf"] = 156;
            filterPosition["threequarters"] = 157;
            filterPosition["questiondown"] = 158;
            filterPosition["Agrave"] = 159;
            filterPosition["Aacute"] = 160;
            filterPosition["Acircumflex"] = 161;
            filterPosition["Atilde"] = 162;
            filterPosition["Adieresis"] = 163;
            filterPosition["Aring"] = 164;
            filterPosition["AE"] = 165;
            filterPosition["Ccedilla"] = 166;
            filterPosition["Egrave"] = 167;
            filterPosition["Eacute"] = 168;
            filterPosition["Ecircumflex"] = 169;
            filterPosition["Edieresis"] = 170;
            filterPosition["Igrave"] = 171;
            filterPosition["Iacute"] = 172;
            filterPosition["Icircumflex"] = 173;
            filterPosition["Idieresis"] = 174;
            filterPosition["Eth"] = 175;
            filterPosition["Ntilde"] = 176;
            filterPosition["Ograve"] = 177;
            filterPosition["Oacute"] = 178;
            filterPosition["Ocircumflex"] = 179;
            filterPosition["Otilde"] = 180;
            filterPosition["Odieresis"] = 181;
            filterPosition["multiply"] = 182;
            filterPosition["Oslash"] = 183;
            filterPosition["Ugrave"] = 184;
            filterPosition["Uacute"] = 185;
            filterPosition["Ucircumflex"] = 186;
            filterPosition["Udieresis"] = 187;
            filterPosition["Yacute"] = 188;
            filterPosition["Thorn"] = 189;
            filterPosition["germandbls"] = 190;
            filterPosition["agrave"] = 191;
            filterPosition["aacute"] = 192;
            filterPosition["acircumflex"] = 193;
            filterPosition["atilde"] = 194;
            filterPosition["adieresis"] = 195;
            filterPosition["aring"] = 196;
            filterPosition["ae"] = 197;
            filterPosition["ccedilla"] = 198;
            filterPosition["egrave"] = 199;
            filterPosition["eacute"] = 200;
            filterPosition["ecircumflex"] = 201;
            filterPosition["edieresis"] = 202;
            filterPosition["igrave"] = 203;
            filterPosition["iacute"] = 204;
            filterPosition["icircumflex"] = 205;
            filterPosition["idieresis"] = 206;
            filterPosition["eth"] = 207;
            filterPosition["ntilde"] = 208;
            filterPosition["ograve"] = 209;
            filterPosition["oacute"] = 210;
            filterPosition["ocircumflex"] = 211;
            filterPosition["otilde"] = 212;
            filterPosition["odieresis"] = 213;
            filterPosition["divide"] = 214;
            filterPosition["oslash"] = 215;
            filterPosition["ugrave"] = 216;
            filterPosition["uacute"] = 217;
            filterPosition["ucircumflex"] = 218;
            filterPosition["udieresis"] = 219;
            filterPosition["yacute"] = 220;
            filterPosition["thorn"] = 221;
            // Closes the third table at code 222 with the same 216 distinct keys as dataToken and
            // syncObject.
            filterPosition["ydieresis"] = 222;
        }
    }
}
