namespace MivaFen.Render.Uwp
{
    using System.Collections.Generic;

    internal partial class DirectoryTree : ReferenceScope
    {
        /// <summary>
        /// Fills currentQuery with pairs that map a glyph name to an integer code. QuoteRegistry,
        /// PublishBookmark and OpenMenu all write the same 223 assignments in the same order, so
        /// the three tables end up with the same contents. Editing one list and not the other two
        /// makes the tables disagree. The values start at 0 for "space" and rise by one per line,
        /// ending at 222 for "ydieresis".
        /// </summary>
        private static void QuoteRegistry()
        {
            // Each call replaces the field with a new dictionary, so nothing from an earlier call
            // is kept. The field points at the new dictionary before any entry is added. Code that
            // reads it while this method is still running sees only the entries written so far.
            // The default string comparer is ordinal and case-sensitive, so "A"/"a", "OE"/"oe",
            // "Eth"/"eth" and "Ydieresis"/"ydieresis" are separate keys with separate codes.
            currentQuery = new Dictionary<string, int>();

            // Every line uses the indexer setter, not Add. A repeated name therefore overwrites
            // its earlier value instead of throwing ArgumentException, and only the last
            // assignment of a name is kept. Because of this, the order of the lines decides the
            // stored value of any repeated name.
            currentQuery["space"] = 0;
            currentQuery["exclam"] = 1;
            currentQuery["quotedbl"] = 2;
            currentQuery["numbersign"] = 3;
            currentQuery["dollar"] = 4;
            currentQuery["percent"] = 5;
            currentQuery["ampersand"] = 6;
            currentQuery["quotesingle"] = 7;
            currentQuery["parenleft"] = 8;
            currentQuery["parenright"] = 9;
            currentQuery["asterisk"] = 10;
            currentQuery["plus"] = 11;
            currentQuery["comma"] = 12;
            // "hyphen" is assigned again further down with 140, which replaces this 13. A lookup
            // of "hyphen" returns 140, and no name in the finished table maps to 13.
            currentQuery["hyphen"] = 13;
            currentQuery["period"] = 14;
            currentQuery["slash"] = 15;
            // The ten digit names are consecutive, from "zero" at 16 to "nine" at 25. Subtracting
            // 16 gives the digit, for example "seven" 23 - 16 = 7.
            currentQuery["zero"] = 16;
            currentQuery["one"] = 17;
            currentQuery["two"] = 18;
            currentQuery["three"] = 19;
            currentQuery["four"] = 20;
            currentQuery["five"] = 21;
            currentQuery["six"] = 22;
            currentQuery["seven"] = 23;
            currentQuery["eight"] = 24;
            currentQuery["nine"] = 25;
            currentQuery["colon"] = 26;
            currentQuery["semicolon"] = 27;
            currentQuery["less"] = 28;
            currentQuery["equal"] = 29;
            currentQuery["greater"] = 30;
            currentQuery["question"] = 31;
            currentQuery["at"] = 32;
            // Capital letters run from 33 to 58 and lowercase letters from 65 to 90. Each
            // lowercase letter is therefore 32 above its capital, for example "a" 65 - "A" 33 =
            // 32.
            currentQuery["A"] = 33;
            currentQuery["B"] = 34;
            currentQuery["C"] = 35;
            currentQuery["D"] = 36;
            currentQuery["E"] = 37;
            currentQuery["F"] = 38;
            currentQuery["G"] = 39;
            currentQuery["H"] = 40;
            currentQuery["I"] = 41;
            currentQuery["J"] = 42;
            currentQuery["K"] = 43;
            currentQuery["L"] = 44;
            currentQuery["M"] = 45;
            currentQuery["N"] = 46;
            currentQuery["O"] = 47;
            currentQuery["P"] = 48;
            currentQuery["Q"] = 49;
            currentQuery["R"] = 50;
            currentQuery["S"] = 51;
            currentQuery["T"] = 52;
            currentQuery["U"] = 53;
            currentQuery["V"] = 54;
            currentQuery["W"] = 55;
            currentQuery["X"] = 56;
            currentQuery["Y"] = 57;
            currentQuery["Z"] = 58;
            currentQuery["bracketleft"] = 59;
            currentQuery["backslash"] = 60;
            currentQuery["bracketright"] = 61;
            currentQuery["asciicircum"] = 62;
            currentQuery["underscore"] = 63;
            currentQuery["grave"] = 64;
            currentQuery["a"] = 65;
            currentQuery["b"] = 66;
            currentQuery["c"] = 67;
            currentQuery["d"] = 68;
            currentQuery["e"] = 69;
            currentQuery["f"] = 70;
            currentQuery["g"] = 71;
            currentQuery["h"] = 72;
            currentQuery["i"] = 73;
            currentQuery["j"] = 74;
            currentQuery["k"] = 75;
            currentQuery["l"] = 76;
            currentQuery["m"] = 77;
            currentQuery["n"] = 78;
            currentQuery["o"] = 79;
            currentQuery["p"] = 80;
            currentQuery["q"] = 81;
            currentQuery["r"] = 82;
            currentQuery["s"] = 83;
            currentQuery["t"] = 84;
            currentQuery["u"] = 85;
            currentQuery["v"] = 86;
            currentQuery["w"] = 87;
            currentQuery["x"] = 88;
            currentQuery["y"] = 89;
            currentQuery["z"] = 90;
            currentQuery["braceleft"] = 91;
            currentQuery["bar"] = 92;
            currentQuery["braceright"] = 93;
            currentQuery["asciitilde"] = 94;
            // "bullet" is set seven times, to 95, 97, 109, 111, 112, 117 and last to 125. Only 125
            // is kept, so a name lookup never returns the other six codes. With these six repeats
            // and the one repeat of "hyphen", the 223 assignments leave 216 keys.
            currentQuery["bullet"] = 95;
            currentQuery["Euro"] = 96;
            currentQuery["bullet"] = 97;
            currentQuery["quotesinglbase"] = 98;
            currentQuery["florin"] = 99;
            currentQuery["quotedblbase"] = 100;
            currentQuery["ellipsis"] = 101;
            currentQuery["dagger"] = 102;
            currentQuery["daggerdbl"] = 103;
            currentQuery["circumflex"] = 104;
            currentQuery["perthousand"] = 105;
            currentQuery["Scaron"] = 106;
            currentQuery["guilsinglleft"] = 107;
            currentQuery["OE"] = 108;
            currentQuery["bullet"] = 109;
            currentQuery["Zcaron"] = 110;
            currentQuery["bullet"] = 111;
            currentQuery["bullet"] = 112;
            currentQuery["quoteleft"] = 113;
            currentQuery["quoteright"] = 114;
            currentQuery["quotedblleft"] = 115;
            currentQuery["quotedblright"] = 116;
            currentQuery["bullet"] = 117;
            currentQuery["endash"] = 118;
            currentQuery["emdash"] = 119;
            currentQuery["tilde"] = 120;
            currentQuery["trademark"] = 121;
            currentQuery["scaron"] = 122;
            currentQuery["guilsinglright"] = 123;
            currentQuery["oe"] = 124;
            // This is the last "bullet" assignment, so it sets the stored value of 125. Moving any
            // earlier "bullet" line below this one would change what a lookup of "bullet" returns.
            currentQuery["bullet"] = 125;
            currentQuery["zcaron"] = 126;
            currentQuery["Ydieresis"] = 127;
            currentQuery["exclamdown"] = 128;
            currentQuery["cent"] = 129;
            currentQuery["sterling"] = 130;
            currentQuery["currency"] = 131;
            currentQuery["yen"] = 132;
            currentQuery["brokenbar"] = 133;
            currentQuery["section"] = 134;
            currentQuery["dieresis"] = 135;
            currentQuery["copyright"] = 136;
            currentQuery["ordfeminine"] = 137;
            currentQuery["guillemotleft"] = 138;
            currentQuery["logicalnot"] = 139;
            // This is the second "hyphen" assignment. Being later, it replaces the 13 set above.
            // Swapping the order of the two "hyphen" lines would make the name map to 13.
            currentQuery["hyphen"] = 140;
            currentQuery["registered"] = 141;
            currentQuery["macron"] = 142;
            currentQuery["degree"] = 143;
            currentQuery["plusminus"] = 144;
            currentQuery["twosuperior"] = 145;
            currentQuery["threesuperior"] = 146;
            currentQuery["acute"] = 147;
            currentQuery["mu"] = 148;
            currentQuery["paragraph"] = 149;
            currentQuery["periodcentered"] = 150;
            currentQuery["cedilla"] = 151;
            currentQuery["onesuperior"] = 152;
            currentQuery["ordmasculine"] = 153;
            currentQuery["guillemotright"] = 154;
            currentQuery["onequarter"] = 155;
            currentQuery["onehalf"] = 156;
            currentQuery["threequarters"] = 157;
            currentQuery["questiondown"] = 158;
            currentQuery["Agrave"] = 159;
            currentQuery["Aacute"] = 160;
            currentQuery["Acircumflex"] = 161;
            currentQuery["Atilde"] = 162;
            currentQuery["Adieresis"] = 163;
            currentQuery["Aring"] = 164;
            currentQuery["AE"] = 165;
            currentQuery["Ccedilla"] = 166;
            currentQuery["Egrave"] = 167;
            currentQuery["Eacute"] = 168;
            currentQuery["Ecircumflex"] = 169;
            currentQuery["Edieresis"] = 170;
            currentQuery["Igrave"] = 171;
            currentQuery["Iacute"] = 172;
            currentQuery["Icircumflex"] = 173;
            currentQuery["Idieresis"] = 174;
            currentQuery["Eth"] = 175;
            currentQuery["Ntilde"] = 176;
            currentQuery["Ograve"] = 177;
            currentQuery["Oacute"] = 178;
            currentQuery["Ocircumflex"] = 179;
            currentQuery["Otilde"] = 180;
            currentQuery["Odieresis"] = 181;
            currentQuery["multiply"] = 182;
            currentQuery["Oslash"] = 183;
            currentQuery["Ugrave"] = 184;
            currentQuery["Uacute"] = 185;
            currentQuery["Ucircumflex"] = 186;
            currentQuery["Udieresis"] = 187;
            currentQuery["Yacute"] = 188;
            currentQuery["Thorn"] = 189;
            currentQuery["germandbls"] = 190;
            currentQuery["agrave"] = 191;
            currentQuery["aacute"] = 192;
            currentQuery["acircumflex"] = 193;
            currentQuery["atilde"] = 194;
            currentQuery["adieresis"] = 195;
            currentQuery["aring"] = 196;
            currentQuery["ae"] = 197;
            currentQuery["ccedilla"] = 198;
            currentQuery["egrave"] = 199;
            currentQuery["eacute"] = 200;
            currentQuery["ecircumflex"] = 201;
            currentQuery["edieresis"] = 202;
            currentQuery["igrave"] = 203;
            currentQuery["iacute"] = 204;
            currentQuery["icircumflex"] = 205;
            currentQuery["idieresis"] = 206;
            currentQuery["eth"] = 207;
            currentQuery["ntilde"] = 208;
            currentQuery["ograve"] = 209;
            currentQuery["oacute"] = 210;
            currentQuery["ocircumflex"] = 211;
            currentQuery["otilde"] = 212;
            currentQuery["odieresis"] = 213;
            currentQuery["divide"] = 214;
            currentQuery["oslash"] = 215;
            currentQuery["ugrave"] = 216;
            currentQuery["uacute"] = 217;
            currentQuery["ucircumflex"] = 218;
            currentQuery["udieresis"] = 219;
            currentQuery["yacute"] = 220;
            currentQuery["thorn"] = 221;
            // This is the highest value in the table. A name that is not listed has no entry:
            // reading it with the indexer throws KeyNotFoundException, and TryGetValue returns
            // false.
            currentQuery["ydieresis"] = 222;
        }

        /// <summary>
        /// Fills valuesInitialized with the same pairs, in the same order, as QuoteRegistry uses
        /// for currentQuery. The same overwrite results apply: "bullet" ends at 125, "hyphen" ends
        /// at 140, and Count is 216.
        /// </summary>
        private static void PublishBookmark()
        {
            // Each call replaces the field with a new dictionary, and the field points at it
            // before any entry is added. Keys are compared ordinally and case-sensitively, as in
            // currentQuery.
            valuesInitialized = new Dictionary<string, int>();

            valuesInitialized["space"] = 0;
            valuesInitialized["exclam"] = 1;
            valuesInitialized["quotedbl"] = 2;
            valuesInitialized["numbersign"] = 3;
            valuesInitialized["dollar"] = 4;
            valuesInitialized["percent"] = 5;
            valuesInitialized["ampersand"] = 6;
            valuesInitialized["quotesingle"] = 7;
            valuesInitialized["parenleft"] = 8;
            valuesInitialized["parenright"] = 9;
            valuesInitialized["asterisk"] = 10;
            valuesInitialized["plus"] = 11;
            valuesInitialized["comma"] = 12;
            // This 13 is later replaced by the second "hyphen" assignment, which sets 140.
            valuesInitialized["hyphen"] = 13;
            valuesInitialized["period"] = 14;
            valuesInitialized["slash"] = 15;
            valuesInitialized["zero"] = 16;
            valuesInitialized["one"] = 17;
            valuesInitialized["two"] = 18;
            valuesInitialized["three"] = 19;
            valuesInitialized["four"] = 20;
            valuesInitialized["five"] = 21;
            valuesInitialized["six"] = 22;
            valuesInitialized["seven"] = 23;
            valuesInitialized["eight"] = 24;
            valuesInitialized["nine"] = 25;
            valuesInitialized["colon"] = 26;
            valuesInitialized["semicolon"] = 27;
            valuesInitialized["less"] = 28;
            valuesInitialized["equal"] = 29;
            valuesInitialized["greater"] = 30;
            valuesInitialized["question"] = 31;
            valuesInitialized["at"] = 32;
            valuesInitialized["A"] = 33;
            valuesInitialized["B"] = 34;
            valuesInitialized["C"] = 35;
            valuesInitialized["D"] = 36;
            valuesInitialized["E"] = 37;
            valuesInitialized["F"] = 38;
            valuesInitialized["G"] = 39;
            valuesInitialized["H"] = 40;
            valuesInitialized["I"] = 41;
            valuesInitialized["J"] = 42;
            valuesInitialized["K"] = 43;
            valuesInitialized["L"] = 44;
            valuesInitialized["M"] = 45;
            valuesInitialized["N"] = 46;
            valuesInitialized["O"] = 47;
            valuesInitialized["P"] = 48;
            valuesInitialized["Q"] = 49;
            valuesInitialized["R"] = 50;
            valuesInitialized["S"] = 51;
            valuesInitialized["T"] = 52;
            valuesInitialized["U"] = 53;
            valuesInitialized["V"] = 54;
            valuesInitialized["W"] = 55;
            valuesInitialized["X"] = 56;
            valuesInitialized["Y"] = 57;
            valuesInitialized["Z"] = 58;
            valuesInitialized["bracketleft"] = 59;
            valuesInitialized["backslash"] = 60;
            valuesInitialized["bracketright"] = 61;
            valuesInitialized["asciicircum"] = 62;
            valuesInitialized["underscore"] = 63;
            valuesInitialized["grave"] = 64;
            valuesInitialized["a"] = 65;
            valuesInitialized["b"] = 66;
            valuesInitialized["c"] = 67;
            valuesInitialized["d"] = 68;
            valuesInitialized["e"] = 69;
            valuesInitialized["f"] = 70;
            valuesInitialized["g"] = 71;
            valuesInitialized["h"] = 72;
            valuesInitialized["i"] = 73;
            valuesInitialized["j"] = 74;
            valuesInitialized["k"] = 75;
            valuesInitialized["l"] = 76;
            valuesInitialized["m"] = 77;
            valuesInitialized["n"] = 78;
            valuesInitialized["o"] = 79;
            valuesInitialized["p"] = 80;
            valuesInitialized["q"] = 81;
            valuesInitialized["r"] = 82;
            valuesInitialized["s"] = 83;
            valuesInitialized["t"] = 84;
            valuesInitialized["u"] = 85;
            valuesInitialized["v"] = 86;
            valuesInitialized["w"] = 87;
            valuesInitialized["x"] = 88;
            valuesInitialized["y"] = 89;
            valuesInitialized["z"] = 90;
            valuesInitialized["braceleft"] = 91;
            valuesInitialized["bar"] = 92;
            valuesInitialized["braceright"] = 93;
            valuesInitialized["asciitilde"] = 94;
            // First of seven "bullet" assignments. Each one overwrites the previous, so only the
            // last one, 125, is kept.
            valuesInitialized["bullet"] = 95;
            valuesInitialized["Euro"] = 96;
            valuesInitialized["bullet"] = 97;
            valuesInitialized["quotesinglbase"] = 98;
            valuesInitialized["florin"] = 99;
            valuesInitialized["quotedblbase"] = 100;
            valuesInitialized["ellipsis"] = 101;
            valuesInitialized["dagger"] = 102;
            valuesInitialized["daggerdbl"] = 103;
            valuesInitialized["circumflex"] = 104;
            valuesInitialized["perthousand"] = 105;
            valuesInitialized["Scaron"] = 106;
            valuesInitialized["guilsinglleft"] = 107;
            valuesInitialized["OE"] = 108;
            valuesInitialized["bullet"] = 109;
            valuesInitialized["Zcaron"] = 110;
            valuesInitialized["bullet"] = 111;
            valuesInitialized["bullet"] = 112;
            valuesInitialized["quoteleft"] = 113;
            valuesInitialized["quoteright"] = 114;
            valuesInitialized["quotedblleft"] = 115;
            valuesInitialized["quotedblright"] = 116;
            valuesInitialized["bullet"] = 117;
            valuesInitialized["endash"] = 118;
            valuesInitialized["emdash"] = 119;
            valuesInitialized["tilde"] = 120;
            valuesInitialized["trademark"] = 121;
            valuesInitialized["scaron"] = 122;
            valuesInitialized["guilsinglright"] = 123;
            valuesInitialized["oe"] = 124;
            // This last "bullet" assignment sets the stored value of 125.
            valuesInitialized["bullet"] = 125;
            valuesInitialized["zcaron"] = 126;
            valuesInitialized["Ydieresis"] = 127;
            valuesInitialized["exclamdown"] = 128;
            valuesInitialized["cent"] = 129;
            valuesInitialized["sterling"] = 130;
            valuesInitialized["currency"] = 131;
            valuesInitialized["yen"] = 132;
            valuesInitialized["brokenbar"] = 133;
            valuesInitialized["section"] = 134;
            valuesInitialized["dieresis"] = 135;
            valuesInitialized["copyright"] = 136;
            valuesInitialized["ordfeminine"] = 137;
            valuesInitialized["guillemotleft"] = 138;
            valuesInitialized["logicalnot"] = 139;
            // This later "hyphen" line wins over the earlier 13, so "hyphen" maps to 140, the same
            // as in currentQuery.
            valuesInitialized["hyphen"] = 140;
            valuesInitialized["registered"] = 141;
            valuesInitialized["macron"] = 142;
            valuesInitialized["degree"] = 143;
            valuesInitialized["plusminus"] = 144;
            valuesInitialized["twosuperior"] = 145;
            valuesInitialized["threesuperior"] = 146;
            valuesInitialized["acute"] = 147;
            valuesInitialized["mu"] = 148;
            valuesInitialized["paragraph"] = 149;
            valuesInitialized["periodcentered"] = 150;
            valuesInitialized["cedilla"] = 151;
            valuesInitialized["onesuperior"] = 152;
            valuesInitialized["ordmasculine"] = 153;
            valuesInitialized["guillemotright"] = 154;
            valuesInitialized["onequarter"] = 155;
            valuesInitialized["onehalf"] = 156;
            valuesInitialized["threequarters"] = 157;
            valuesInitialized["questiondown"] = 158;
            valuesInitialized["Agrave"] = 159;
            valuesInitialized["Aacute"] = 160;
            valuesInitialized["Acircumflex"] = 161;
            valuesInitialized["Atilde"] = 162;
            valuesInitialized["Adieresis"] = 163;
            valuesInitialized["Aring"] = 164;
            valuesInitialized["AE"] = 165;
            valuesInitialized["Ccedilla"] = 166;
            valuesInitialized["Egrave"] = 167;
            valuesInitialized["Eacute"] = 168;
            valuesInitialized["Ecircumflex"] = 169;
            valuesInitialized["Edieresis"] = 170;
            valuesInitialized["Igrave"] = 171;
            valuesInitialized["Iacute"] = 172;
            valuesInitialized["Icircumflex"] = 173;
            valuesInitialized["Idieresis"] = 174;
            valuesInitialized["Eth"] = 175;
            valuesInitialized["Ntilde"] = 176;
            valuesInitialized["Ograve"] = 177;
            valuesInitialized["Oacute"] = 178;
            valuesInitialized["Ocircumflex"] = 179;
            valuesInitialized["Otilde"] = 180;
            valuesInitialized["Odieresis"] = 181;
            valuesInitialized["multiply"] = 182;
            valuesInitialized["Oslash"] = 183;
            valuesInitialized["Ugrave"] = 184;
            valuesInitialized["Uacute"] = 185;
            valuesInitialized["Ucircumflex"] = 186;
            valuesInitialized["Udieresis"] = 187;
            valuesInitialized["Yacute"] = 188;
            valuesInitialized["Thorn"] = 189;
            valuesInitialized["germandbls"] = 190;
            valuesInitialized["agrave"] = 191;
            valuesInitialized["aacute"] = 192;
            valuesInitialized["acircumflex"] = 193;
            valuesInitialized["atilde"] = 194;
            valuesInitialized["adieresis"] = 195;
            valuesInitialized["aring"] = 196;
            valuesInitialized["ae"] = 197;
            valuesInitialized["ccedilla"] = 198;
            valuesInitialized["egrave"] = 199;
            valuesInitialized["eacute"] = 200;
            valuesInitialized["ecircumflex"] = 201;
            valuesInitialized["edieresis"] = 202;
            valuesInitialized["igrave"] = 203;
            valuesInitialized["iacute"] = 204;
            valuesInitialized["icircumflex"] = 205;
            valuesInitialized["idieresis"] = 206;
            valuesInitialized["eth"] = 207;
            valuesInitialized["ntilde"] = 208;
            valuesInitialized["ograve"] = 209;
            valuesInitialized["oacute"] = 210;
            valuesInitialized["ocircumflex"] = 211;
            valuesInitialized["otilde"] = 212;
            valuesInitialized["odieresis"] = 213;
            valuesInitialized["divide"] = 214;
            valuesInitialized["oslash"] = 215;
            valuesInitialized["ugrave"] = 216;
            valuesInitialized["uacute"] = 217;
            valuesInitialized["ucircumflex"] = 218;
            valuesInitialized["udieresis"] = 219;
            valuesInitialized["yacute"] = 220;
            valuesInitialized["thorn"] = 221;
            // A name that is not listed has no entry here either. A lookup for it fails instead of
            // producing a code.
            valuesInitialized["ydieresis"] = 222;
        }

        /// <summary>
        /// Fills messageCollection with the same 223 assignments, in the same order, as
        /// QuoteRegistry and PublishBookmark. The finished table matches theirs: 216 keys, "bullet"
        /// at 125, "hyphen" at 140, and values from 0 to 222.
        /// </summary>
        private static void OpenMenu()
        {
            // Each call replaces the field with a new dictionary that starts empty, and the field
            // points at it before any entry is added. Keys are ordinal and case-sensitive, so
            // "Scaron" and "scaron" stay distinct, as do "Zcaron" and "zcaron".
            messageCollection = new Dictionary<string, int>();

            messageCollection["space"] = 0;
            messageCollection["exclam"] = 1;
            messageCollection["quotedbl"] = 2;
            messageCollection["numbersign"] = 3;
            messageCollection["dollar"] = 4;
            messageCollection["percent"] = 5;
            messageCollection["ampersand"] = 6;
            messageCollection["quotesingle"] = 7;
            messageCollection["parenleft"] = 8;
            messageCollection["parenright"] = 9;
            messageCollection["asterisk"] = 10;
            messageCollection["plus"] = 11;
            messageCollection["comma"] = 12;
            // This 13 does not survive, because the second "hyphen" assignment below overwrites it
            // with 140.
            messageCollection["hyphen"] = 13;
            messageCollection["period"] = 14;
            messageCollection["slash"] = 15;
            messageCollection["zero"] = 16;
            messageCollection["one"] = 17;
            messageCollection["two"] = 18;
            messageCollection["three"] = 19;
            messageCollection["four"] = 20;
            messageCollection["five"] = 21;
            messageCollection["six"] = 22;
            messageCollection["seven"] = 23;
            messageCollection["eight"] = 24;
            messageCollection["nine"] = 25;
            messageCollection["colon"] = 26;
            messageCollection["semicolon"] = 27;
            messageCollection["less"] = 28;
            messageCollection["equal"] = 29;
            messageCollection["greater"] = 30;
            messageCollection["question"] = 31;
            messageCollection["at"] = 32;
            messageCollection["A"] = 33;
            messageCollection["B"] = 34;
            messageCollection["C"] = 35;
            messageCollection["D"] = 36;
            messageCollection["E"] = 37;
            messageCollection["F"] = 38;
            messageCollection["G"] = 39;
            messageCollection["H"] = 40;
            messageCollection["I"] = 41;
            messageCollection["J"] = 42;
            messageCollection["K"] = 43;
            messageCollection["L"] = 44;
            messageCollection["M"] = 45;
            messageCollection["N"] = 46;
            messageCollection["O"] = 47;
            messageCollection["P"] = 48;
            messageCollection["Q"] = 49;
            messageCollection["R"] = 50;
            messageCollection["S"] = 51;
            messageCollection["T"] = 52;
            messageCollection["U"] = 53;
            messageCollection["V"] = 54;
            messageCollection["W"] = 55;
            messageCollection["X"] = 56;
            messageCollection["Y"] = 57;
            messageCollection["Z"] = 58;
            messageCollection["bracketleft"] = 59;
            messageCollection["backslash"] = 60;
            messageCollection["bracketright"] = 61;
            messageCollection["asciicircum"] = 62;
            messageCollection["underscore"] = 63;
            messageCollection["grave"] = 64;
            messageCollection["a"] = 65;
            messageCollection["b"] = 66;
            messageCollection["c"] = 67;
            messageCollection["d"] = 68;
            messageCollection["e"] = 69;
            messageCollection["f"] = 70;
            messageCollection["g"] = 71;
            messageCollection["h"] = 72;
            messageCollection["i"] = 73;
            messageCollection["j"] = 74;
            messageCollection["k"] = 75;
            messageCollection["l"] = 76;
            messageCollection["m"] = 77;
            messageCollection["n"] = 78;
            messageCollection["o"] = 79;
            messageCollection["p"] = 80;
            messageCollection["q"] = 81;
            messageCollection["r"] = 82;
            messageCollection["s"] = 83;
            messageCollection["t"] = 84;
            messageCollection["u"] = 85;
            messageCollection["v"] = 86;
            messageCollection["w"] = 87;
            messageCollection["x"] = 88;
            messageCollection["y"] = 89;
            messageCollection["z"] = 90;
            messageCollection["braceleft"] = 91;
            messageCollection["bar"] = 92;
            messageCollection["braceright"] = 93;
            messageCollection["asciitilde"] = 94;
            // The first of seven "bullet" writes. 95, 97, 109, 111, 112 and 117 are all
            // overwritten, and only the final 125 is kept.
            messageCollection["bullet"] = 95;
            messageCollection["Euro"] = 96;
            messageCollection["bullet"] = 97;
            messageCollection["quotesinglbase"] = 98;
            messageCollection["florin"] = 99;
            messageCollection["quotedblbase"] = 100;
            messageCollection["ellipsis"] = 101;
            messageCollection["dagger"] = 102;
            messageCollection["daggerdbl"] = 103;
            messageCollection["circumflex"] = 104;
            messageCollection["perthousand"] = 105;
            messageCollection["Scaron"] = 106;
            messageCollection["guilsinglleft"] = 107;
            messageCollection["OE"] = 108;
            messageCollection["bullet"] = 109;
            messageCollection["Zcaron"] = 110;
            messageCollection["bullet"] = 111;
            messageCollection["bullet"] = 112;
            messageCollection["quoteleft"] = 113;
            messageCollection["quoteright"] = 114;
            messageCollection["quotedblleft"] = 115;
            messageCollection["quotedblright"] = 116;
            messageCollection["bullet"] = 117;
            messageCollection["endash"] = 118;
            messageCollection["emdash"] = 119;
            messageCollection["tilde"] = 120;
            messageCollection["trademark"] = 121;
            messageCollection["scaron"] = 122;
            messageCollection["guilsinglright"] = 123;
            messageCollection["oe"] = 124;
            // This last "bullet" assignment sets the stored value of 125, matching the other two
            // tables.
            messageCollection["bullet"] = 125;
            messageCollection["zcaron"] = 126;
            messageCollection["Ydieresis"] = 127;
            messageCollection["exclamdown"] = 128;
            messageCollection["cent"] = 129;
            messageCollection["sterling"] = 130;
            messageCollection["currency"] = 131;
            messageCollection["yen"] = 132;
            messageCollection["brokenbar"] = 133;
            messageCollection["section"] = 134;
            messageCollection["dieresis"] = 135;
            messageCollection["copyright"] = 136;
            messageCollection["ordfeminine"] = 137;
            messageCollection["guillemotleft"] = 138;
            messageCollection["logicalnot"] = 139;
            // This second "hyphen" write sets the final value to 140. Moving this line above the
            // first "hyphen" line would leave 13 instead.
            messageCollection["hyphen"] = 140;
            messageCollection["registered"] = 141;
            messageCollection["macron"] = 142;
            messageCollection["degree"] = 143;
            messageCollection["plusminus"] = 144;
            messageCollection["twosuperior"] = 145;
            messageCollection["threesuperior"] = 146;
            messageCollection["acute"] = 147;
            messageCollection["mu"] = 148;
            messageCollection["paragraph"] = 149;
            messageCollection["periodcentered"] = 150;
            messageCollection["cedilla"] = 151;
            messageCollection["onesuperior"] = 152;
            messageCollection["ordmasculine"] = 153;
            messageCollection["guillemotright"] = 154;
            messageCollection["onequarter"] = 155;
            messageCollection["onehalf"] = 156;
            messageCollection["threequarters"] = 157;
            messageCollection["questiondown"] = 158;
            messageCollection["Agrave"] = 159;
            messageCollection["Aacute"] = 160;
            messageCollection["Acircumflex"] = 161;
            messageCollection["Atilde"] = 162;
            messageCollection["Adieresis"] = 163;
            messageCollection["Aring"] = 164;
            messageCollection["AE"] = 165;
            messageCollection["Ccedilla"] = 166;
            messageCollection["Egrave"] = 167;
            messageCollection["Eacute"] = 168;
            messageCollection["Ecircumflex"] = 169;
            messageCollection["Edieresis"] = 170;
            messageCollection["Igrave"] = 171;
            messageCollection["Iacute"] = 172;
            messageCollection["Icircumflex"] = 173;
            messageCollection["Idieresis"] = 174;
            messageCollection["Eth"] = 175;
            messageCollection["Ntilde"] = 176;
            messageCollection["Ograve"] = 177;
            messageCollection["Oacute"] = 178;
            messageCollection["Ocircumflex"] = 179;
            messageCollection["Otilde"] = 180;
            messageCollection["Odieresis"] = 181;
            messageCollection["multiply"] = 182;
            messageCollection["Oslash"] = 183;
            messageCollection["Ugrave"] = 184;
            messageCollection["Uacute"] = 185;
            messageCollection["Ucircumflex"] = 186;
            messageCollection["Udieresis"] = 187;
            messageCollection["Yacute"] = 188;
            messageCollection["Thorn"] = 189;
            messageCollection["germandbls"] = 190;
            messageCollection["agrave"] = 191;
            messageCollection["aacute"] = 192;
            messageCollection["acircumflex"] = 193;
            messageCollection["atilde"] = 194;
            messageCollection["adieresis"] = 195;
            messageCollection["aring"] = 196;
            messageCollection["ae"] = 197;
            messageCollection["ccedilla"] = 198;
            messageCollection["egrave"] = 199;
            messageCollection["eacute"] = 200;
            messageCollection["ecircumflex"] = 201;
            messageCollection["edieresis"] = 202;
            messageCollection["igrave"] = 203;
            messageCollection["iacute"] = 204;
            messageCollection["icircumflex"] = 205;
            messageCollection["idieresis"] = 206;
            messageCollection["eth"] = 207;
            messageCollection["ntilde"] = 208;
            messageCollection["ograve"] = 209;
            messageCollection["oacute"] = 210;
            messageCollection["ocircumflex"] = 211;
            messageCollection["otilde"] = 212;
            messageCollection["odieresis"] = 213;
            messageCollection["divide"] = 214;
            messageCollection["oslash"] = 215;
            messageCollection["ugrave"] = 216;
            messageCollection["uacute"] = 217;
            messageCollection["ucircumflex"] = 218;
            messageCollection["udieresis"] = 219;
            messageCollection["yacute"] = 220;
            messageCollection["thorn"] = 221;
            // This is the last and highest entry. The values from 0 to 222 are all written, but
            // after the overwrites only 216 of them can be returned by a name lookup.
            messageCollection["ydieresis"] = 222;
        }
    }
}
