namespace MivaFen.Render.Uwp
{
    using System.Collections.Generic;

    internal partial class StandardFont : FontProgram
    {
        /// <summary>
        /// Fills timesBoldPositions with pairs that map a glyph name to an integer code. FillTimesBoldPositions,
        /// FillTimesBoldItalicPositions and FillTimesItalicPositions all write the same 223 assignments in the same order, so
        /// the three tables end up with the same contents. Editing one list and not the other two
        /// makes the tables disagree. The values start at 0 for "space" and rise by one per line,
        /// ending at 222 for "ydieresis".
        /// </summary>
        private static void FillTimesBoldPositions()
        {
            // Each call replaces the field with a new dictionary, so nothing from an earlier call
            // is kept. The field points at the new dictionary before any entry is added. Code that
            // reads it while this method is still running sees only the entries written so far.
            // The default string comparer is ordinal and case-sensitive, so "A"/"a", "OE"/"oe",
            // "Eth"/"eth" and "Ydieresis"/"ydieresis" are separate keys with separate codes.
            timesBoldPositions = new Dictionary<string, int>();

            // Every line uses the indexer setter, not Add. A repeated name therefore overwrites
            // its earlier value instead of throwing ArgumentException, and only the last
            // assignment of a name is kept. Because of this, the order of the lines decides the
            // stored value of any repeated name.
            timesBoldPositions["space"] = 0;
            timesBoldPositions["exclam"] = 1;
            timesBoldPositions["quotedbl"] = 2;
            timesBoldPositions["numbersign"] = 3;
            timesBoldPositions["dollar"] = 4;
            timesBoldPositions["percent"] = 5;
            timesBoldPositions["ampersand"] = 6;
            timesBoldPositions["quotesingle"] = 7;
            timesBoldPositions["parenleft"] = 8;
            timesBoldPositions["parenright"] = 9;
            timesBoldPositions["asterisk"] = 10;
            timesBoldPositions["plus"] = 11;
            timesBoldPositions["comma"] = 12;
            // "hyphen" is assigned again further down with 140, which replaces this 13. A lookup
            // of "hyphen" returns 140, and no name in the finished table maps to 13.
            timesBoldPositions["hyphen"] = 13;
            timesBoldPositions["period"] = 14;
            timesBoldPositions["slash"] = 15;
            // The ten digit names are consecutive, from "zero" at 16 to "nine" at 25. Subtracting
            // 16 gives the digit, for example "seven" 23 - 16 = 7.
            timesBoldPositions["zero"] = 16;
            timesBoldPositions["one"] = 17;
            timesBoldPositions["two"] = 18;
            timesBoldPositions["three"] = 19;
            timesBoldPositions["four"] = 20;
            timesBoldPositions["five"] = 21;
            timesBoldPositions["six"] = 22;
            timesBoldPositions["seven"] = 23;
            timesBoldPositions["eight"] = 24;
            timesBoldPositions["nine"] = 25;
            timesBoldPositions["colon"] = 26;
            timesBoldPositions["semicolon"] = 27;
            timesBoldPositions["less"] = 28;
            timesBoldPositions["equal"] = 29;
            timesBoldPositions["greater"] = 30;
            timesBoldPositions["question"] = 31;
            timesBoldPositions["at"] = 32;
            // Capital letters run from 33 to 58 and lowercase letters from 65 to 90. Each
            // lowercase letter is therefore 32 above its capital, for example "a" 65 - "A" 33 =
            // 32.
            timesBoldPositions["A"] = 33;
            timesBoldPositions["B"] = 34;
            timesBoldPositions["C"] = 35;
            timesBoldPositions["D"] = 36;
            timesBoldPositions["E"] = 37;
            timesBoldPositions["F"] = 38;
            timesBoldPositions["G"] = 39;
            timesBoldPositions["H"] = 40;
            timesBoldPositions["I"] = 41;
            timesBoldPositions["J"] = 42;
            timesBoldPositions["K"] = 43;
            timesBoldPositions["L"] = 44;
            timesBoldPositions["M"] = 45;
            timesBoldPositions["N"] = 46;
            timesBoldPositions["O"] = 47;
            timesBoldPositions["P"] = 48;
            timesBoldPositions["Q"] = 49;
            timesBoldPositions["R"] = 50;
            timesBoldPositions["S"] = 51;
            timesBoldPositions["T"] = 52;
            timesBoldPositions["U"] = 53;
            timesBoldPositions["V"] = 54;
            timesBoldPositions["W"] = 55;
            timesBoldPositions["X"] = 56;
            timesBoldPositions["Y"] = 57;
            timesBoldPositions["Z"] = 58;
            timesBoldPositions["bracketleft"] = 59;
            timesBoldPositions["backslash"] = 60;
            timesBoldPositions["bracketright"] = 61;
            timesBoldPositions["asciicircum"] = 62;
            timesBoldPositions["underscore"] = 63;
            timesBoldPositions["grave"] = 64;
            timesBoldPositions["a"] = 65;
            timesBoldPositions["b"] = 66;
            timesBoldPositions["c"] = 67;
            timesBoldPositions["d"] = 68;
            timesBoldPositions["e"] = 69;
            timesBoldPositions["f"] = 70;
            timesBoldPositions["g"] = 71;
            timesBoldPositions["h"] = 72;
            timesBoldPositions["i"] = 73;
            timesBoldPositions["j"] = 74;
            timesBoldPositions["k"] = 75;
            timesBoldPositions["l"] = 76;
            timesBoldPositions["m"] = 77;
            timesBoldPositions["n"] = 78;
            timesBoldPositions["o"] = 79;
            timesBoldPositions["p"] = 80;
            timesBoldPositions["q"] = 81;
            timesBoldPositions["r"] = 82;
            timesBoldPositions["s"] = 83;
            timesBoldPositions["t"] = 84;
            timesBoldPositions["u"] = 85;
            timesBoldPositions["v"] = 86;
            timesBoldPositions["w"] = 87;
            timesBoldPositions["x"] = 88;
            timesBoldPositions["y"] = 89;
            timesBoldPositions["z"] = 90;
            timesBoldPositions["braceleft"] = 91;
            timesBoldPositions["bar"] = 92;
            timesBoldPositions["braceright"] = 93;
            timesBoldPositions["asciitilde"] = 94;
            // "bullet" is set seven times, to 95, 97, 109, 111, 112, 117 and last to 125. Only 125
            // is kept, so a name lookup never returns the other six codes. With these six repeats
            // and the one repeat of "hyphen", the 223 assignments leave 216 keys.
            timesBoldPositions["bullet"] = 95;
            timesBoldPositions["Euro"] = 96;
            timesBoldPositions["bullet"] = 97;
            timesBoldPositions["quotesinglbase"] = 98;
            timesBoldPositions["florin"] = 99;
            timesBoldPositions["quotedblbase"] = 100;
            timesBoldPositions["ellipsis"] = 101;
            timesBoldPositions["dagger"] = 102;
            timesBoldPositions["daggerdbl"] = 103;
            timesBoldPositions["circumflex"] = 104;
            timesBoldPositions["perthousand"] = 105;
            timesBoldPositions["Scaron"] = 106;
            timesBoldPositions["guilsinglleft"] = 107;
            timesBoldPositions["OE"] = 108;
            timesBoldPositions["bullet"] = 109;
            timesBoldPositions["Zcaron"] = 110;
            timesBoldPositions["bullet"] = 111;
            timesBoldPositions["bullet"] = 112;
            timesBoldPositions["quoteleft"] = 113;
            timesBoldPositions["quoteright"] = 114;
            timesBoldPositions["quotedblleft"] = 115;
            timesBoldPositions["quotedblright"] = 116;
            timesBoldPositions["bullet"] = 117;
            timesBoldPositions["endash"] = 118;
            timesBoldPositions["emdash"] = 119;
            timesBoldPositions["tilde"] = 120;
            timesBoldPositions["trademark"] = 121;
            timesBoldPositions["scaron"] = 122;
            timesBoldPositions["guilsinglright"] = 123;
            timesBoldPositions["oe"] = 124;
            // This is the last "bullet" assignment, so it sets the stored value of 125. Moving any
            // earlier "bullet" line below this one would change what a lookup of "bullet" returns.
            timesBoldPositions["bullet"] = 125;
            timesBoldPositions["zcaron"] = 126;
            timesBoldPositions["Ydieresis"] = 127;
            timesBoldPositions["exclamdown"] = 128;
            timesBoldPositions["cent"] = 129;
            timesBoldPositions["sterling"] = 130;
            timesBoldPositions["currency"] = 131;
            timesBoldPositions["yen"] = 132;
            timesBoldPositions["brokenbar"] = 133;
            timesBoldPositions["section"] = 134;
            timesBoldPositions["dieresis"] = 135;
            timesBoldPositions["copyright"] = 136;
            timesBoldPositions["ordfeminine"] = 137;
            timesBoldPositions["guillemotleft"] = 138;
            timesBoldPositions["logicalnot"] = 139;
            // This is the second "hyphen" assignment. Being later, it replaces the 13 set above.
            // Swapping the order of the two "hyphen" lines would make the name map to 13.
            timesBoldPositions["hyphen"] = 140;
            timesBoldPositions["registered"] = 141;
            timesBoldPositions["macron"] = 142;
            timesBoldPositions["degree"] = 143;
            timesBoldPositions["plusminus"] = 144;
            timesBoldPositions["twosuperior"] = 145;
            timesBoldPositions["threesuperior"] = 146;
            timesBoldPositions["acute"] = 147;
            timesBoldPositions["mu"] = 148;
            timesBoldPositions["paragraph"] = 149;
            timesBoldPositions["periodcentered"] = 150;
            timesBoldPositions["cedilla"] = 151;
            timesBoldPositions["onesuperior"] = 152;
            timesBoldPositions["ordmasculine"] = 153;
            timesBoldPositions["guillemotright"] = 154;
            timesBoldPositions["onequarter"] = 155;
            timesBoldPositions["onehalf"] = 156;
            timesBoldPositions["threequarters"] = 157;
            timesBoldPositions["questiondown"] = 158;
            timesBoldPositions["Agrave"] = 159;
            timesBoldPositions["Aacute"] = 160;
            timesBoldPositions["Acircumflex"] = 161;
            timesBoldPositions["Atilde"] = 162;
            timesBoldPositions["Adieresis"] = 163;
            timesBoldPositions["Aring"] = 164;
            timesBoldPositions["AE"] = 165;
            timesBoldPositions["Ccedilla"] = 166;
            timesBoldPositions["Egrave"] = 167;
            timesBoldPositions["Eacute"] = 168;
            timesBoldPositions["Ecircumflex"] = 169;
            timesBoldPositions["Edieresis"] = 170;
            timesBoldPositions["Igrave"] = 171;
            timesBoldPositions["Iacute"] = 172;
            timesBoldPositions["Icircumflex"] = 173;
            timesBoldPositions["Idieresis"] = 174;
            timesBoldPositions["Eth"] = 175;
            timesBoldPositions["Ntilde"] = 176;
            timesBoldPositions["Ograve"] = 177;
            timesBoldPositions["Oacute"] = 178;
            timesBoldPositions["Ocircumflex"] = 179;
            timesBoldPositions["Otilde"] = 180;
            timesBoldPositions["Odieresis"] = 181;
            timesBoldPositions["multiply"] = 182;
            timesBoldPositions["Oslash"] = 183;
            timesBoldPositions["Ugrave"] = 184;
            timesBoldPositions["Uacute"] = 185;
            timesBoldPositions["Ucircumflex"] = 186;
            timesBoldPositions["Udieresis"] = 187;
            timesBoldPositions["Yacute"] = 188;
            timesBoldPositions["Thorn"] = 189;
            timesBoldPositions["germandbls"] = 190;
            timesBoldPositions["agrave"] = 191;
            timesBoldPositions["aacute"] = 192;
            timesBoldPositions["acircumflex"] = 193;
            timesBoldPositions["atilde"] = 194;
            timesBoldPositions["adieresis"] = 195;
            timesBoldPositions["aring"] = 196;
            timesBoldPositions["ae"] = 197;
            timesBoldPositions["ccedilla"] = 198;
            timesBoldPositions["egrave"] = 199;
            timesBoldPositions["eacute"] = 200;
            timesBoldPositions["ecircumflex"] = 201;
            timesBoldPositions["edieresis"] = 202;
            timesBoldPositions["igrave"] = 203;
            timesBoldPositions["iacute"] = 204;
            timesBoldPositions["icircumflex"] = 205;
            timesBoldPositions["idieresis"] = 206;
            timesBoldPositions["eth"] = 207;
            timesBoldPositions["ntilde"] = 208;
            timesBoldPositions["ograve"] = 209;
            timesBoldPositions["oacute"] = 210;
            timesBoldPositions["ocircumflex"] = 211;
            timesBoldPositions["otilde"] = 212;
            timesBoldPositions["odieresis"] = 213;
            timesBoldPositions["divide"] = 214;
            timesBoldPositions["oslash"] = 215;
            timesBoldPositions["ugrave"] = 216;
            timesBoldPositions["uacute"] = 217;
            timesBoldPositions["ucircumflex"] = 218;
            timesBoldPositions["udieresis"] = 219;
            timesBoldPositions["yacute"] = 220;
            timesBoldPositions["thorn"] = 221;
            // This is the highest value in the table. A name that is not listed has no entry:
            // reading it with the indexer throws KeyNotFoundException, and TryGetValue returns
            // false.
            timesBoldPositions["ydieresis"] = 222;
        }

        /// <summary>
        /// Fills timesBoldItalicPositions with the same pairs, in the same order, as FillTimesBoldPositions uses
        /// for timesBoldPositions. The same overwrite results apply: "bullet" ends at 125, "hyphen" ends
        /// at 140, and Count is 216.
        /// </summary>
        private static void FillTimesBoldItalicPositions()
        {
            // Each call replaces the field with a new dictionary, and the field points at it
            // before any entry is added. Keys are compared ordinally and case-sensitively, as in
            // timesBoldPositions.
            timesBoldItalicPositions = new Dictionary<string, int>();

            timesBoldItalicPositions["space"] = 0;
            timesBoldItalicPositions["exclam"] = 1;
            timesBoldItalicPositions["quotedbl"] = 2;
            timesBoldItalicPositions["numbersign"] = 3;
            timesBoldItalicPositions["dollar"] = 4;
            timesBoldItalicPositions["percent"] = 5;
            timesBoldItalicPositions["ampersand"] = 6;
            timesBoldItalicPositions["quotesingle"] = 7;
            timesBoldItalicPositions["parenleft"] = 8;
            timesBoldItalicPositions["parenright"] = 9;
            timesBoldItalicPositions["asterisk"] = 10;
            timesBoldItalicPositions["plus"] = 11;
            timesBoldItalicPositions["comma"] = 12;
            // This 13 is later replaced by the second "hyphen" assignment, which sets 140.
            timesBoldItalicPositions["hyphen"] = 13;
            timesBoldItalicPositions["period"] = 14;
            timesBoldItalicPositions["slash"] = 15;
            timesBoldItalicPositions["zero"] = 16;
            timesBoldItalicPositions["one"] = 17;
            timesBoldItalicPositions["two"] = 18;
            timesBoldItalicPositions["three"] = 19;
            timesBoldItalicPositions["four"] = 20;
            timesBoldItalicPositions["five"] = 21;
            timesBoldItalicPositions["six"] = 22;
            timesBoldItalicPositions["seven"] = 23;
            timesBoldItalicPositions["eight"] = 24;
            timesBoldItalicPositions["nine"] = 25;
            timesBoldItalicPositions["colon"] = 26;
            timesBoldItalicPositions["semicolon"] = 27;
            timesBoldItalicPositions["less"] = 28;
            timesBoldItalicPositions["equal"] = 29;
            timesBoldItalicPositions["greater"] = 30;
            timesBoldItalicPositions["question"] = 31;
            timesBoldItalicPositions["at"] = 32;
            timesBoldItalicPositions["A"] = 33;
            timesBoldItalicPositions["B"] = 34;
            timesBoldItalicPositions["C"] = 35;
            timesBoldItalicPositions["D"] = 36;
            timesBoldItalicPositions["E"] = 37;
            timesBoldItalicPositions["F"] = 38;
            timesBoldItalicPositions["G"] = 39;
            timesBoldItalicPositions["H"] = 40;
            timesBoldItalicPositions["I"] = 41;
            timesBoldItalicPositions["J"] = 42;
            timesBoldItalicPositions["K"] = 43;
            timesBoldItalicPositions["L"] = 44;
            timesBoldItalicPositions["M"] = 45;
            timesBoldItalicPositions["N"] = 46;
            timesBoldItalicPositions["O"] = 47;
            timesBoldItalicPositions["P"] = 48;
            timesBoldItalicPositions["Q"] = 49;
            timesBoldItalicPositions["R"] = 50;
            timesBoldItalicPositions["S"] = 51;
            timesBoldItalicPositions["T"] = 52;
            timesBoldItalicPositions["U"] = 53;
            timesBoldItalicPositions["V"] = 54;
            timesBoldItalicPositions["W"] = 55;
            timesBoldItalicPositions["X"] = 56;
            timesBoldItalicPositions["Y"] = 57;
            timesBoldItalicPositions["Z"] = 58;
            timesBoldItalicPositions["bracketleft"] = 59;
            timesBoldItalicPositions["backslash"] = 60;
            timesBoldItalicPositions["bracketright"] = 61;
            timesBoldItalicPositions["asciicircum"] = 62;
            timesBoldItalicPositions["underscore"] = 63;
            timesBoldItalicPositions["grave"] = 64;
            timesBoldItalicPositions["a"] = 65;
            timesBoldItalicPositions["b"] = 66;
            timesBoldItalicPositions["c"] = 67;
            timesBoldItalicPositions["d"] = 68;
            timesBoldItalicPositions["e"] = 69;
            timesBoldItalicPositions["f"] = 70;
            timesBoldItalicPositions["g"] = 71;
            timesBoldItalicPositions["h"] = 72;
            timesBoldItalicPositions["i"] = 73;
            timesBoldItalicPositions["j"] = 74;
            timesBoldItalicPositions["k"] = 75;
            timesBoldItalicPositions["l"] = 76;
            timesBoldItalicPositions["m"] = 77;
            timesBoldItalicPositions["n"] = 78;
            timesBoldItalicPositions["o"] = 79;
            timesBoldItalicPositions["p"] = 80;
            timesBoldItalicPositions["q"] = 81;
            timesBoldItalicPositions["r"] = 82;
            timesBoldItalicPositions["s"] = 83;
            timesBoldItalicPositions["t"] = 84;
            timesBoldItalicPositions["u"] = 85;
            timesBoldItalicPositions["v"] = 86;
            timesBoldItalicPositions["w"] = 87;
            timesBoldItalicPositions["x"] = 88;
            timesBoldItalicPositions["y"] = 89;
            timesBoldItalicPositions["z"] = 90;
            timesBoldItalicPositions["braceleft"] = 91;
            timesBoldItalicPositions["bar"] = 92;
            timesBoldItalicPositions["braceright"] = 93;
            timesBoldItalicPositions["asciitilde"] = 94;
            // First of seven "bullet" assignments. Each one overwrites the previous, so only the
            // last one, 125, is kept.
            timesBoldItalicPositions["bullet"] = 95;
            timesBoldItalicPositions["Euro"] = 96;
            timesBoldItalicPositions["bullet"] = 97;
            timesBoldItalicPositions["quotesinglbase"] = 98;
            timesBoldItalicPositions["florin"] = 99;
            timesBoldItalicPositions["quotedblbase"] = 100;
            timesBoldItalicPositions["ellipsis"] = 101;
            timesBoldItalicPositions["dagger"] = 102;
            timesBoldItalicPositions["daggerdbl"] = 103;
            timesBoldItalicPositions["circumflex"] = 104;
            timesBoldItalicPositions["perthousand"] = 105;
            timesBoldItalicPositions["Scaron"] = 106;
            timesBoldItalicPositions["guilsinglleft"] = 107;
            timesBoldItalicPositions["OE"] = 108;
            timesBoldItalicPositions["bullet"] = 109;
            timesBoldItalicPositions["Zcaron"] = 110;
            timesBoldItalicPositions["bullet"] = 111;
            timesBoldItalicPositions["bullet"] = 112;
            timesBoldItalicPositions["quoteleft"] = 113;
            timesBoldItalicPositions["quoteright"] = 114;
            timesBoldItalicPositions["quotedblleft"] = 115;
            timesBoldItalicPositions["quotedblright"] = 116;
            timesBoldItalicPositions["bullet"] = 117;
            timesBoldItalicPositions["endash"] = 118;
            timesBoldItalicPositions["emdash"] = 119;
            timesBoldItalicPositions["tilde"] = 120;
            timesBoldItalicPositions["trademark"] = 121;
            timesBoldItalicPositions["scaron"] = 122;
            timesBoldItalicPositions["guilsinglright"] = 123;
            timesBoldItalicPositions["oe"] = 124;
            // This last "bullet" assignment sets the stored value of 125.
            timesBoldItalicPositions["bullet"] = 125;
            timesBoldItalicPositions["zcaron"] = 126;
            timesBoldItalicPositions["Ydieresis"] = 127;
            timesBoldItalicPositions["exclamdown"] = 128;
            timesBoldItalicPositions["cent"] = 129;
            timesBoldItalicPositions["sterling"] = 130;
            timesBoldItalicPositions["currency"] = 131;
            timesBoldItalicPositions["yen"] = 132;
            timesBoldItalicPositions["brokenbar"] = 133;
            timesBoldItalicPositions["section"] = 134;
            timesBoldItalicPositions["dieresis"] = 135;
            timesBoldItalicPositions["copyright"] = 136;
            timesBoldItalicPositions["ordfeminine"] = 137;
            timesBoldItalicPositions["guillemotleft"] = 138;
            timesBoldItalicPositions["logicalnot"] = 139;
            // This later "hyphen" line wins over the earlier 13, so "hyphen" maps to 140, the same
            // as in timesBoldPositions.
            timesBoldItalicPositions["hyphen"] = 140;
            timesBoldItalicPositions["registered"] = 141;
            timesBoldItalicPositions["macron"] = 142;
            timesBoldItalicPositions["degree"] = 143;
            timesBoldItalicPositions["plusminus"] = 144;
            timesBoldItalicPositions["twosuperior"] = 145;
            timesBoldItalicPositions["threesuperior"] = 146;
            timesBoldItalicPositions["acute"] = 147;
            timesBoldItalicPositions["mu"] = 148;
            timesBoldItalicPositions["paragraph"] = 149;
            timesBoldItalicPositions["periodcentered"] = 150;
            timesBoldItalicPositions["cedilla"] = 151;
            timesBoldItalicPositions["onesuperior"] = 152;
            timesBoldItalicPositions["ordmasculine"] = 153;
            timesBoldItalicPositions["guillemotright"] = 154;
            timesBoldItalicPositions["onequarter"] = 155;
            timesBoldItalicPositions["onehalf"] = 156;
            timesBoldItalicPositions["threequarters"] = 157;
            timesBoldItalicPositions["questiondown"] = 158;
            timesBoldItalicPositions["Agrave"] = 159;
            timesBoldItalicPositions["Aacute"] = 160;
            timesBoldItalicPositions["Acircumflex"] = 161;
            timesBoldItalicPositions["Atilde"] = 162;
            timesBoldItalicPositions["Adieresis"] = 163;
            timesBoldItalicPositions["Aring"] = 164;
            timesBoldItalicPositions["AE"] = 165;
            timesBoldItalicPositions["Ccedilla"] = 166;
            timesBoldItalicPositions["Egrave"] = 167;
            timesBoldItalicPositions["Eacute"] = 168;
            timesBoldItalicPositions["Ecircumflex"] = 169;
            timesBoldItalicPositions["Edieresis"] = 170;
            timesBoldItalicPositions["Igrave"] = 171;
            timesBoldItalicPositions["Iacute"] = 172;
            timesBoldItalicPositions["Icircumflex"] = 173;
            timesBoldItalicPositions["Idieresis"] = 174;
            timesBoldItalicPositions["Eth"] = 175;
            timesBoldItalicPositions["Ntilde"] = 176;
            timesBoldItalicPositions["Ograve"] = 177;
            timesBoldItalicPositions["Oacute"] = 178;
            timesBoldItalicPositions["Ocircumflex"] = 179;
            timesBoldItalicPositions["Otilde"] = 180;
            timesBoldItalicPositions["Odieresis"] = 181;
            timesBoldItalicPositions["multiply"] = 182;
            timesBoldItalicPositions["Oslash"] = 183;
            timesBoldItalicPositions["Ugrave"] = 184;
            timesBoldItalicPositions["Uacute"] = 185;
            timesBoldItalicPositions["Ucircumflex"] = 186;
            timesBoldItalicPositions["Udieresis"] = 187;
            timesBoldItalicPositions["Yacute"] = 188;
            timesBoldItalicPositions["Thorn"] = 189;
            timesBoldItalicPositions["germandbls"] = 190;
            timesBoldItalicPositions["agrave"] = 191;
            timesBoldItalicPositions["aacute"] = 192;
            timesBoldItalicPositions["acircumflex"] = 193;
            timesBoldItalicPositions["atilde"] = 194;
            timesBoldItalicPositions["adieresis"] = 195;
            timesBoldItalicPositions["aring"] = 196;
            timesBoldItalicPositions["ae"] = 197;
            timesBoldItalicPositions["ccedilla"] = 198;
            timesBoldItalicPositions["egrave"] = 199;
            timesBoldItalicPositions["eacute"] = 200;
            timesBoldItalicPositions["ecircumflex"] = 201;
            timesBoldItalicPositions["edieresis"] = 202;
            timesBoldItalicPositions["igrave"] = 203;
            timesBoldItalicPositions["iacute"] = 204;
            timesBoldItalicPositions["icircumflex"] = 205;
            timesBoldItalicPositions["idieresis"] = 206;
            timesBoldItalicPositions["eth"] = 207;
            timesBoldItalicPositions["ntilde"] = 208;
            timesBoldItalicPositions["ograve"] = 209;
            timesBoldItalicPositions["oacute"] = 210;
            timesBoldItalicPositions["ocircumflex"] = 211;
            timesBoldItalicPositions["otilde"] = 212;
            timesBoldItalicPositions["odieresis"] = 213;
            timesBoldItalicPositions["divide"] = 214;
            timesBoldItalicPositions["oslash"] = 215;
            timesBoldItalicPositions["ugrave"] = 216;
            timesBoldItalicPositions["uacute"] = 217;
            timesBoldItalicPositions["ucircumflex"] = 218;
            timesBoldItalicPositions["udieresis"] = 219;
            timesBoldItalicPositions["yacute"] = 220;
            timesBoldItalicPositions["thorn"] = 221;
            // A name that is not listed has no entry here either. A lookup for it fails instead of
            // producing a code.
            timesBoldItalicPositions["ydieresis"] = 222;
        }

        /// <summary>
        /// Fills timesItalicPositions with the same 223 assignments, in the same order, as
        /// FillTimesBoldPositions and FillTimesBoldItalicPositions. The finished table matches theirs: 216 keys, "bullet"
        /// at 125, "hyphen" at 140, and values from 0 to 222.
        /// </summary>
        private static void FillTimesItalicPositions()
        {
            // Each call replaces the field with a new dictionary that starts empty, and the field
            // points at it before any entry is added. Keys are ordinal and case-sensitive, so
            // "Scaron" and "scaron" stay distinct, as do "Zcaron" and "zcaron".
            timesItalicPositions = new Dictionary<string, int>();

            timesItalicPositions["space"] = 0;
            timesItalicPositions["exclam"] = 1;
            timesItalicPositions["quotedbl"] = 2;
            timesItalicPositions["numbersign"] = 3;
            timesItalicPositions["dollar"] = 4;
            timesItalicPositions["percent"] = 5;
            timesItalicPositions["ampersand"] = 6;
            timesItalicPositions["quotesingle"] = 7;
            timesItalicPositions["parenleft"] = 8;
            timesItalicPositions["parenright"] = 9;
            timesItalicPositions["asterisk"] = 10;
            timesItalicPositions["plus"] = 11;
            timesItalicPositions["comma"] = 12;
            // This 13 does not survive, because the second "hyphen" assignment below overwrites it
            // with 140.
            timesItalicPositions["hyphen"] = 13;
            timesItalicPositions["period"] = 14;
            timesItalicPositions["slash"] = 15;
            timesItalicPositions["zero"] = 16;
            timesItalicPositions["one"] = 17;
            timesItalicPositions["two"] = 18;
            timesItalicPositions["three"] = 19;
            timesItalicPositions["four"] = 20;
            timesItalicPositions["five"] = 21;
            timesItalicPositions["six"] = 22;
            timesItalicPositions["seven"] = 23;
            timesItalicPositions["eight"] = 24;
            timesItalicPositions["nine"] = 25;
            timesItalicPositions["colon"] = 26;
            timesItalicPositions["semicolon"] = 27;
            timesItalicPositions["less"] = 28;
            timesItalicPositions["equal"] = 29;
            timesItalicPositions["greater"] = 30;
            timesItalicPositions["question"] = 31;
            timesItalicPositions["at"] = 32;
            timesItalicPositions["A"] = 33;
            timesItalicPositions["B"] = 34;
            timesItalicPositions["C"] = 35;
            timesItalicPositions["D"] = 36;
            timesItalicPositions["E"] = 37;
            timesItalicPositions["F"] = 38;
            timesItalicPositions["G"] = 39;
            timesItalicPositions["H"] = 40;
            timesItalicPositions["I"] = 41;
            timesItalicPositions["J"] = 42;
            timesItalicPositions["K"] = 43;
            timesItalicPositions["L"] = 44;
            timesItalicPositions["M"] = 45;
            timesItalicPositions["N"] = 46;
            timesItalicPositions["O"] = 47;
            timesItalicPositions["P"] = 48;
            timesItalicPositions["Q"] = 49;
            timesItalicPositions["R"] = 50;
            timesItalicPositions["S"] = 51;
            timesItalicPositions["T"] = 52;
            timesItalicPositions["U"] = 53;
            timesItalicPositions["V"] = 54;
            timesItalicPositions["W"] = 55;
            timesItalicPositions["X"] = 56;
            timesItalicPositions["Y"] = 57;
            timesItalicPositions["Z"] = 58;
            timesItalicPositions["bracketleft"] = 59;
            timesItalicPositions["backslash"] = 60;
            timesItalicPositions["bracketright"] = 61;
            timesItalicPositions["asciicircum"] = 62;
            timesItalicPositions["underscore"] = 63;
            timesItalicPositions["grave"] = 64;
            timesItalicPositions["a"] = 65;
            timesItalicPositions["b"] = 66;
            timesItalicPositions["c"] = 67;
            timesItalicPositions["d"] = 68;
            timesItalicPositions["e"] = 69;
            timesItalicPositions["f"] = 70;
            timesItalicPositions["g"] = 71;
            timesItalicPositions["h"] = 72;
            timesItalicPositions["i"] = 73;
            timesItalicPositions["j"] = 74;
            timesItalicPositions["k"] = 75;
            timesItalicPositions["l"] = 76;
            timesItalicPositions["m"] = 77;
            timesItalicPositions["n"] = 78;
            timesItalicPositions["o"] = 79;
            timesItalicPositions["p"] = 80;
            timesItalicPositions["q"] = 81;
            timesItalicPositions["r"] = 82;
            timesItalicPositions["s"] = 83;
            timesItalicPositions["t"] = 84;
            timesItalicPositions["u"] = 85;
            timesItalicPositions["v"] = 86;
            timesItalicPositions["w"] = 87;
            timesItalicPositions["x"] = 88;
            timesItalicPositions["y"] = 89;
            timesItalicPositions["z"] = 90;
            timesItalicPositions["braceleft"] = 91;
            timesItalicPositions["bar"] = 92;
            timesItalicPositions["braceright"] = 93;
            timesItalicPositions["asciitilde"] = 94;
            // The first of seven "bullet" writes. 95, 97, 109, 111, 112 and 117 are all
            // overwritten, and only the final 125 is kept.
            timesItalicPositions["bullet"] = 95;
            timesItalicPositions["Euro"] = 96;
            timesItalicPositions["bullet"] = 97;
            timesItalicPositions["quotesinglbase"] = 98;
            timesItalicPositions["florin"] = 99;
            timesItalicPositions["quotedblbase"] = 100;
            timesItalicPositions["ellipsis"] = 101;
            timesItalicPositions["dagger"] = 102;
            timesItalicPositions["daggerdbl"] = 103;
            timesItalicPositions["circumflex"] = 104;
            timesItalicPositions["perthousand"] = 105;
            timesItalicPositions["Scaron"] = 106;
            timesItalicPositions["guilsinglleft"] = 107;
            timesItalicPositions["OE"] = 108;
            timesItalicPositions["bullet"] = 109;
            timesItalicPositions["Zcaron"] = 110;
            timesItalicPositions["bullet"] = 111;
            timesItalicPositions["bullet"] = 112;
            timesItalicPositions["quoteleft"] = 113;
            timesItalicPositions["quoteright"] = 114;
            timesItalicPositions["quotedblleft"] = 115;
            timesItalicPositions["quotedblright"] = 116;
            timesItalicPositions["bullet"] = 117;
            timesItalicPositions["endash"] = 118;
            timesItalicPositions["emdash"] = 119;
            timesItalicPositions["tilde"] = 120;
            timesItalicPositions["trademark"] = 121;
            timesItalicPositions["scaron"] = 122;
            timesItalicPositions["guilsinglright"] = 123;
            timesItalicPositions["oe"] = 124;
            // This last "bullet" assignment sets the stored value of 125, matching the other two
            // tables.
            timesItalicPositions["bullet"] = 125;
            timesItalicPositions["zcaron"] = 126;
            timesItalicPositions["Ydieresis"] = 127;
            timesItalicPositions["exclamdown"] = 128;
            timesItalicPositions["cent"] = 129;
            timesItalicPositions["sterling"] = 130;
            timesItalicPositions["currency"] = 131;
            timesItalicPositions["yen"] = 132;
            timesItalicPositions["brokenbar"] = 133;
            timesItalicPositions["section"] = 134;
            timesItalicPositions["dieresis"] = 135;
            timesItalicPositions["copyright"] = 136;
            timesItalicPositions["ordfeminine"] = 137;
            timesItalicPositions["guillemotleft"] = 138;
            timesItalicPositions["logicalnot"] = 139;
            // This second "hyphen" write sets the final value to 140. Moving this line above the
            // first "hyphen" line would leave 13 instead.
            timesItalicPositions["hyphen"] = 140;
            timesItalicPositions["registered"] = 141;
            timesItalicPositions["macron"] = 142;
            timesItalicPositions["degree"] = 143;
            timesItalicPositions["plusminus"] = 144;
            timesItalicPositions["twosuperior"] = 145;
            timesItalicPositions["threesuperior"] = 146;
            timesItalicPositions["acute"] = 147;
            timesItalicPositions["mu"] = 148;
            timesItalicPositions["paragraph"] = 149;
            timesItalicPositions["periodcentered"] = 150;
            timesItalicPositions["cedilla"] = 151;
            timesItalicPositions["onesuperior"] = 152;
            timesItalicPositions["ordmasculine"] = 153;
            timesItalicPositions["guillemotright"] = 154;
            timesItalicPositions["onequarter"] = 155;
            timesItalicPositions["onehalf"] = 156;
            timesItalicPositions["threequarters"] = 157;
            timesItalicPositions["questiondown"] = 158;
            timesItalicPositions["Agrave"] = 159;
            timesItalicPositions["Aacute"] = 160;
            timesItalicPositions["Acircumflex"] = 161;
            timesItalicPositions["Atilde"] = 162;
            timesItalicPositions["Adieresis"] = 163;
            timesItalicPositions["Aring"] = 164;
            timesItalicPositions["AE"] = 165;
            timesItalicPositions["Ccedilla"] = 166;
            timesItalicPositions["Egrave"] = 167;
            timesItalicPositions["Eacute"] = 168;
            timesItalicPositions["Ecircumflex"] = 169;
            timesItalicPositions["Edieresis"] = 170;
            timesItalicPositions["Igrave"] = 171;
            timesItalicPositions["Iacute"] = 172;
            timesItalicPositions["Icircumflex"] = 173;
            timesItalicPositions["Idieresis"] = 174;
            timesItalicPositions["Eth"] = 175;
            timesItalicPositions["Ntilde"] = 176;
            timesItalicPositions["Ograve"] = 177;
            timesItalicPositions["Oacute"] = 178;
            timesItalicPositions["Ocircumflex"] = 179;
            timesItalicPositions["Otilde"] = 180;
            timesItalicPositions["Odieresis"] = 181;
            timesItalicPositions["multiply"] = 182;
            timesItalicPositions["Oslash"] = 183;
            timesItalicPositions["Ugrave"] = 184;
            timesItalicPositions["Uacute"] = 185;
            timesItalicPositions["Ucircumflex"] = 186;
            timesItalicPositions["Udieresis"] = 187;
            timesItalicPositions["Yacute"] = 188;
            timesItalicPositions["Thorn"] = 189;
            timesItalicPositions["germandbls"] = 190;
            timesItalicPositions["agrave"] = 191;
            timesItalicPositions["aacute"] = 192;
            timesItalicPositions["acircumflex"] = 193;
            timesItalicPositions["atilde"] = 194;
            timesItalicPositions["adieresis"] = 195;
            timesItalicPositions["aring"] = 196;
            timesItalicPositions["ae"] = 197;
            timesItalicPositions["ccedilla"] = 198;
            timesItalicPositions["egrave"] = 199;
            timesItalicPositions["eacute"] = 200;
            timesItalicPositions["ecircumflex"] = 201;
            timesItalicPositions["edieresis"] = 202;
            timesItalicPositions["igrave"] = 203;
            timesItalicPositions["iacute"] = 204;
            timesItalicPositions["icircumflex"] = 205;
            timesItalicPositions["idieresis"] = 206;
            timesItalicPositions["eth"] = 207;
            timesItalicPositions["ntilde"] = 208;
            timesItalicPositions["ograve"] = 209;
            timesItalicPositions["oacute"] = 210;
            timesItalicPositions["ocircumflex"] = 211;
            timesItalicPositions["otilde"] = 212;
            timesItalicPositions["odieresis"] = 213;
            timesItalicPositions["divide"] = 214;
            timesItalicPositions["oslash"] = 215;
            timesItalicPositions["ugrave"] = 216;
            timesItalicPositions["uacute"] = 217;
            timesItalicPositions["ucircumflex"] = 218;
            timesItalicPositions["udieresis"] = 219;
            timesItalicPositions["yacute"] = 220;
            timesItalicPositions["thorn"] = 221;
            // This is the last and highest entry. The values from 0 to 222 are all written, but
            // after the overwrites only 216 of them can be returned by a name lookup.
            timesItalicPositions["ydieresis"] = 222;
        }
    }
}
