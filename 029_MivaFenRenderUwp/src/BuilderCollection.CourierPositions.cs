/*
 * Builds three static lookup tables, nextCancel, generatorEnabled and valuesSet. Each is a
 * Dictionary<string,int> that maps character names such as "space", "A" or "eacute" to small
 * integer positions from 0 to 222. EnableDialog, UpdateProject and ToggleActivity each create a
 * fresh dictionary for one field and fill it with the same name-to-number pairs in the same order,
 * so the three tables have equal contents but are separate objects. Entries are written through
 * the indexer, so a name written twice keeps its last number: "bullet" ends at 125 and "hyphen" at
 * 140, leaving 216 distinct keys from 223 writes. The constructor body only sets filterSet and
 * CloseToolbox, and the tables are filled only when the static builders run.
 */
namespace MivaFen.Render.Uwp
{
    using System.Collections.Generic;

    internal partial class BuilderCollection : ToolboxFactory
    {
        /// <summary>
        /// The constructor body does not touch the name tables, which are static and are filled
        /// only by the builder methods below.
        /// </summary>
        internal BuilderCollection()
        {
            // Both values are fixed constants and the constructor takes no arguments, so every
            // BuilderCollection leaves this body with filterSet at 2048 and CloseToolbox at 256.
            this.filterSet = 2048;
            CloseToolbox = 256;
        }

        /// <summary>
        /// Rebuilds nextCancel from scratch. Each call allocates a new dictionary and assigns it to
        /// the static field, so entries added to the old table are dropped, and code still holding
        /// the old reference keeps the old contents.
        /// </summary>
        private static void EnableDialog()
        {
            // The dictionary uses the default string comparer, which is ordinal and
            // case-sensitive. Pairs such as "A" (33) and "a" (65), "Scaron" (106) and "scaron"
            // (122), or "OE" (108) and "oe" (124) are therefore distinct keys.
            nextCancel = new Dictionary<string, int>();
        // Numbers are handed out in write order starting at 0, one per line, so a name's number
        // equals the count of writes before it. For example, "space" is the first write and gets
        // 0, and "comma" is the thirteenth write and gets 12.
        nextCancel["space"] = 0;
        nextCancel["exclam"] = 1;
        nextCancel["quotedbl"] = 2;
        nextCancel["numbersign"] = 3;
        nextCancel["dollar"] = 4;
        nextCancel["percent"] = 5;
        nextCancel["ampersand"] = 6;
        nextCancel["quotesingle"] = 7;
        nextCancel["parenleft"] = 8;
        nextCancel["parenright"] = 9;
        nextCancel["asterisk"] = 10;
        nextCancel["plus"] = 11;
        nextCancel["comma"] = 12;
        nextCancel["hyphen"] = 13;
        nextCancel["period"] = 14;
        nextCancel["slash"] = 15;
        // Digits are stored by their spelled-out names, so "zero" through "nine" take 16 to 25. A
        // lookup by the digit character itself, such as "0", finds no entry.
        nextCancel["zero"] = 16;
        nextCancel["one"] = 17;
        nextCancel["two"] = 18;
        nextCancel["three"] = 19;
        nextCancel["four"] = 20;
        nextCancel["five"] = 21;
        nextCancel["six"] = 22;
        nextCancel["seven"] = 23;
        nextCancel["eight"] = 24;
        nextCancel["nine"] = 25;
        nextCancel["colon"] = 26;
        nextCancel["semicolon"] = 27;
        nextCancel["less"] = 28;
        nextCancel["equal"] = 29;
        nextCancel["greater"] = 30;
        nextCancel["question"] = 31;
        nextCancel["at"] = 32;
        // Capitals "A" to "Z" take the contiguous run 33 to 58, and lowercase "a" to "z" below
        // take 65 to 90. Within each run, a letter's number is the run start plus its offset in
        // the alphabet, so "D" is 33 + 3 = 36 and "d" is 65 + 3 = 68.
        nextCancel["A"] = 33;
        nextCancel["B"] = 34;
        nextCancel["C"] = 35;
        nextCancel["D"] = 36;
        nextCancel["E"] = 37;
        nextCancel["F"] = 38;
        nextCancel["G"] = 39;
        nextCancel["H"] = 40;
        nextCancel["I"] = 41;
        nextCancel["J"] = 42;
        nextCancel["K"] = 43;
        nextCancel["L"] = 44;
        nextCancel["M"] = 45;
        nextCancel["N"] = 46;
        nextCancel["O"] = 47;
        nextCancel["P"] = 48;
        nextCancel["Q"] = 49;
        nextCancel["R"] = 50;
        nextCancel["S"] = 51;
        nextCancel["T"] = 52;
        nextCancel["U"] = 53;
        nextCancel["V"] = 54;
        nextCancel["W"] = 55;
        nextCancel["X"] = 56;
        nextCancel["Y"] = 57;
        nextCancel["Z"] = 58;
        nextCancel["bracketleft"] = 59;
        nextCancel["backslash"] = 60;
        nextCancel["bracketright"] = 61;
        nextCancel["asciicircum"] = 62;
        nextCancel["underscore"] = 63;
        nextCancel["grave"] = 64;
        nextCancel["a"] = 65;
        nextCancel["b"] = 66;
        nextCancel["c"] = 67;
        nextCancel["d"] = 68;
        nextCancel["e"] = 69;
        nextCancel["f"] = 70;
        nextCancel["g"] = 71;
        nextCancel["h"] = 72;
        nextCancel["i"] = 73;
        nextCancel["j"] = 74;
        nextCancel["k"] = 75;
        nextCancel["l"] = 76;
        nextCancel["m"] = 77;
        nextCancel["n"] = 78;
        nextCancel["o"] = 79;
        nextCancel["p"] = 80;
        nextCancel["q"] = 81;
        nextCancel["r"] = 82;
        nextCancel["s"] = 83;
        nextCancel["t"] = 84;
        nextCancel["u"] = 85;
        nextCancel["v"] = 86;
        nextCancel["w"] = 87;
        nextCancel["x"] = 88;
        nextCancel["y"] = 89;
        nextCancel["z"] = 90;
        nextCancel["braceleft"] = 91;
        nextCancel["bar"] = 92;
        nextCancel["braceright"] = 93;
        nextCancel["asciitilde"] = 94;
        // This write of 95 is the first of seven "bullet" writes, at 95, 97, 109, 111, 112, 117
        // and 125. The indexer overwrites an existing key instead of throwing as Add would, so
        // only the last write survives. A lookup of "bullet" returns 125, and no key maps to 95,
        // 97, 109, 111, 112 or 117.
        nextCancel["bullet"] = 95;
        // A name that follows an overwritten one still takes the next number in write order. So
        // "Euro" gets 96 even though the "bullet" value just before it does not survive.
        nextCancel["Euro"] = 96;
        nextCancel["bullet"] = 97;
        nextCancel["quotesinglbase"] = 98;
        nextCancel["florin"] = 99;
        nextCancel["quotedblbase"] = 100;
        nextCancel["ellipsis"] = 101;
        nextCancel["dagger"] = 102;
        nextCancel["daggerdbl"] = 103;
        nextCancel["circumflex"] = 104;
        nextCancel["perthousand"] = 105;
        nextCancel["Scaron"] = 106;
        nextCancel["guilsinglleft"] = 107;
        nextCancel["OE"] = 108;
        nextCancel["bullet"] = 109;
        nextCancel["Zcaron"] = 110;
        nextCancel["bullet"] = 111;
        nextCancel["bullet"] = 112;
        nextCancel["quoteleft"] = 113;
        nextCancel["quoteright"] = 114;
        nextCancel["quotedblleft"] = 115;
        nextCancel["quotedblright"] = 116;
        nextCancel["bullet"] = 117;
        nextCancel["endash"] = 118;
        nextCancel["emdash"] = 119;
        nextCancel["tilde"] = 120;
        nextCancel["trademark"] = 121;
        nextCancel["scaron"] = 122;
        nextCancel["guilsinglright"] = 123;
        nextCancel["oe"] = 124;
        nextCancel["bullet"] = 125;
        nextCancel["zcaron"] = 126;
        nextCancel["Ydieresis"] = 127;
        // From "exclamdown" at 128 onward, each name is written once except "hyphen" below, so
        // these names keep the number shown on their line.
        nextCancel["exclamdown"] = 128;
        nextCancel["cent"] = 129;
        nextCancel["sterling"] = 130;
        nextCancel["currency"] = 131;
        nextCancel["yen"] = 132;
        nextCancel["brokenbar"] = 133;
        nextCancel["section"] = 134;
        nextCancel["dieresis"] = 135;
        nextCancel["copyright"] = 136;
        nextCancel["ordfeminine"] = 137;
        nextCancel["guillemotleft"] = 138;
        nextCancel["logicalnot"] = 139;
        // "hyphen" was already written as 13, and this second write replaces it. A lookup
        // therefore returns 140, and 13 is left with no key. Swapping the order of the two writes
        // would make the lookup return 13 instead.
        nextCancel["hyphen"] = 140;
        nextCancel["registered"] = 141;
        nextCancel["macron"] = 142;
        nextCancel["degree"] = 143;
        nextCancel["plusminus"] = 144;
        nextCancel["twosuperior"] = 145;
        nextCancel["threesuperior"] = 146;
        nextCancel["acute"] = 147;
        nextCancel["mu"] = 148;
        nextCancel["paragraph"] = 149;
        nextCancel["periodcentered"] = 150;
        nextCancel["cedilla"] = 151;
        nextCancel["onesuperior"] = 152;
        nextCancel["ordmasculine"] = 153;
        nextCancel["guillemotright"] = 154;
        nextCancel["onequarter"] = 155;
        nextCancel["onehalf"] = 156;
        nextCancel["threequarters"] = 157;
        nextCancel["questiondown"] = 158;
        // Accented capitals "Agrave" through "Thorn" occupy 159 to 189, with "multiply" at 182
        // between "Odieresis" and "Oslash". The lowercase block below mirrors this one 32 higher:
        // "agrave" is 159 + 32 = 191, "divide" is 214 in the slot matching "multiply", and "thorn"
        // is 221.
        nextCancel["Agrave"] = 159;
        nextCancel["Aacute"] = 160;
        nextCancel["Acircumflex"] = 161;
        nextCancel["Atilde"] = 162;
        nextCancel["Adieresis"] = 163;
        nextCancel["Aring"] = 164;
        nextCancel["AE"] = 165;
        nextCancel["Ccedilla"] = 166;
        nextCancel["Egrave"] = 167;
        nextCancel["Eacute"] = 168;
        nextCancel["Ecircumflex"] = 169;
        nextCancel["Edieresis"] = 170;
        nextCancel["Igrave"] = 171;
        nextCancel["Iacute"] = 172;
        nextCancel["Icircumflex"] = 173;
        nextCancel["Idieresis"] = 174;
        nextCancel["Eth"] = 175;
        nextCancel["Ntilde"] = 176;
        nextCancel["Ograve"] = 177;
        nextCancel["Oacute"] = 178;
        nextCancel["Ocircumflex"] = 179;
        nextCancel["Otilde"] = 180;
        nextCancel["Odieresis"] = 181;
        nextCancel["multiply"] = 182;
        nextCancel["Oslash"] = 183;
        nextCancel["Ugrave"] = 184;
        nextCancel["Uacute"] = 185;
        nextCancel["Ucircumflex"] = 186;
        nextCancel["Udieresis"] = 187;
        nextCancel["Yacute"] = 188;
        nextCancel["Thorn"] = 189;
        // "germandbls" at 190 has no capital counterpart in the table and sits between the two
        // accented blocks, which is why the lowercase block starts at 191 rather than 190.
        nextCancel["germandbls"] = 190;
        nextCancel["agrave"] = 191;
        nextCancel["aacute"] = 192;
        nextCancel["acircumflex"] = 193;
        nextCancel["atilde"] = 194;
        nextCancel["adieresis"] = 195;
        nextCancel["aring"] = 196;
        nextCancel["ae"] = 197;
        nextCancel["ccedilla"] = 198;
        nextCancel["egrave"] = 199;
        nextCancel["eacute"] = 200;
        nextCancel["ecircumflex"] = 201;
        nextCancel["edieresis"] = 202;
        nextCancel["igrave"] = 203;
        nextCancel["iacute"] = 204;
        nextCancel["icircumflex"] = 205;
        nextCancel["idieresis"] = 206;
        nextCancel["eth"] = 207;
        nextCancel["ntilde"] = 208;
        nextCancel["ograve"] = 209;
        nextCancel["oacute"] = 210;
        nextCancel["ocircumflex"] = 211;
        nextCancel["otilde"] = 212;
        nextCancel["odieresis"] = 213;
        nextCancel["divide"] = 214;
        nextCancel["oslash"] = 215;
        nextCancel["ugrave"] = 216;
        nextCancel["uacute"] = 217;
        nextCancel["ucircumflex"] = 218;
        nextCancel["udieresis"] = 219;
        nextCancel["yacute"] = 220;
        nextCancel["thorn"] = 221;
        // This last write gives "ydieresis" 222, the highest number in the table, and no value
        // reaches 223. The values are not dense, because the overwritten "bullet" and "hyphen"
        // slots leave gaps.
        nextCancel["ydieresis"] = 222;
        }

        /// <summary>
        /// Builds generatorEnabled exactly as EnableDialog builds nextCancel, with the same writes
        /// in the same order. Every name therefore maps to the same number in both tables, and the
        /// same overwrites apply. The two dictionaries are separate objects, so changing one leaves
        /// the other as it is.
        /// </summary>
        private static void UpdateProject()
        {
            // Replacing the field rather than clearing the existing dictionary means a second call
            // does not alter the table seen by code that copied the earlier reference.
            generatorEnabled = new Dictionary<string, int>();
        generatorEnabled["space"] = 0;
        generatorEnabled["exclam"] = 1;
        generatorEnabled["quotedbl"] = 2;
        generatorEnabled["numbersign"] = 3;
        generatorEnabled["dollar"] = 4;
        generatorEnabled["percent"] = 5;
        generatorEnabled["ampersand"] = 6;
        generatorEnabled["quotesingle"] = 7;
        generatorEnabled["parenleft"] = 8;
        generatorEnabled["parenright"] = 9;
        generatorEnabled["asterisk"] = 10;
        generatorEnabled["plus"] = 11;
        generatorEnabled["comma"] = 12;
        generatorEnabled["hyphen"] = 13;
        generatorEnabled["period"] = 14;
        generatorEnabled["slash"] = 15;
        generatorEnabled["zero"] = 16;
        generatorEnabled["one"] = 17;
        generatorEnabled["two"] = 18;
        generatorEnabled["three"] = 19;
        generatorEnabled["four"] = 20;
        generatorEnabled["five"] = 21;
        generatorEnabled["six"] = 22;
        generatorEnabled["seven"] = 23;
        generatorEnabled["eight"] = 24;
        generatorEnabled["nine"] = 25;
        generatorEnabled["colon"] = 26;
        generatorEnabled["semicolon"] = 27;
        generatorEnabled["less"] = 28;
        generatorEnabled["equal"] = 29;
        generatorEnabled["greater"] = 30;
        generatorEnabled["question"] = 31;
        generatorEnabled["at"] = 32;
        generatorEnabled["A"] = 33;
        generatorEnabled["B"] = 34;
        generatorEnabled["C"] = 35;
        generatorEnabled["D"] = 36;
        generatorEnabled["E"] = 37;
        generatorEnabled["F"] = 38;
        generatorEnabled["G"] = 39;
        generatorEnabled["H"] = 40;
        generatorEnabled["I"] = 41;
        generatorEnabled["J"] = 42;
        generatorEnabled["K"] = 43;
        generatorEnabled["L"] = 44;
        generatorEnabled["M"] = 45;
        generatorEnabled["N"] = 46;
        generatorEnabled["O"] = 47;
        generatorEnabled["P"] = 48;
        generatorEnabled["Q"] = 49;
        generatorEnabled["R"] = 50;
        generatorEnabled["S"] = 51;
        generatorEnabled["T"] = 52;
        generatorEnabled["U"] = 53;
        generatorEnabled["V"] = 54;
        generatorEnabled["W"] = 55;
        generatorEnabled["X"] = 56;
        generatorEnabled["Y"] = 57;
        generatorEnabled["Z"] = 58;
        generatorEnabled["bracketleft"] = 59;
        generatorEnabled["backslash"] = 60;
        generatorEnabled["bracketright"] = 61;
        generatorEnabled["asciicircum"] = 62;
        generatorEnabled["underscore"] = 63;
        generatorEnabled["grave"] = 64;
        generatorEnabled["a"] = 65;
        generatorEnabled["b"] = 66;
        generatorEnabled["c"] = 67;
        generatorEnabled["d"] = 68;
        generatorEnabled["e"] = 69;
        generatorEnabled["f"] = 70;
        generatorEnabled["g"] = 71;
        generatorEnabled["h"] = 72;
        generatorEnabled["i"] = 73;
        generatorEnabled["j"] = 74;
        generatorEnabled["k"] = 75;
        generatorEnabled["l"] = 76;
        generatorEnabled["m"] = 77;
        generatorEnabled["n"] = 78;
        generatorEnabled["o"] = 79;
        generatorEnabled["p"] = 80;
        generatorEnabled["q"] = 81;
        generatorEnabled["r"] = 82;
        generatorEnabled["s"] = 83;
        generatorEnabled["t"] = 84;
        generatorEnabled["u"] = 85;
        generatorEnabled["v"] = 86;
        generatorEnabled["w"] = 87;
        generatorEnabled["x"] = 88;
        generatorEnabled["y"] = 89;
        generatorEnabled["z"] = 90;
        generatorEnabled["braceleft"] = 91;
        generatorEnabled["bar"] = 92;
        generatorEnabled["braceright"] = 93;
        generatorEnabled["asciitilde"] = 94;
        // "bullet" is written seven times in this table too, so after the later writes its final
        // value here is also 125.
        generatorEnabled["bullet"] = 95;
        generatorEnabled["Euro"] = 96;
        generatorEnabled["bullet"] = 97;
        generatorEnabled["quotesinglbase"] = 98;
        generatorEnabled["florin"] = 99;
        generatorEnabled["quotedblbase"] = 100;
        generatorEnabled["ellipsis"] = 101;
        generatorEnabled["dagger"] = 102;
        generatorEnabled["daggerdbl"] = 103;
        generatorEnabled["circumflex"] = 104;
        generatorEnabled["perthousand"] = 105;
        generatorEnabled["Scaron"] = 106;
        generatorEnabled["guilsinglleft"] = 107;
        generatorEnabled["OE"] = 108;
        generatorEnabled["bullet"] = 109;
        generatorEnabled["Zcaron"] = 110;
        generatorEnabled["bullet"] = 111;
        generatorEnabled["bullet"] = 112;
        generatorEnabled["quoteleft"] = 113;
        generatorEnabled["quoteright"] = 114;
        generatorEnabled["quotedblleft"] = 115;
        generatorEnabled["quotedblright"] = 116;
        generatorEnabled["bullet"] = 117;
        generatorEnabled["endash"] = 118;
        generatorEnabled["emdash"] = 119;
        generatorEnabled["tilde"] = 120;
        generatorEnabled["trademark"] = 121;
        generatorEnabled["scaron"] = 122;
        generatorEnabled["guilsinglright"] = 123;
        generatorEnabled["oe"] = 124;
        generatorEnabled["bullet"] = 125;
        generatorEnabled["zcaron"] = 126;
        generatorEnabled["Ydieresis"] = 127;
        generatorEnabled["exclamdown"] = 128;
        generatorEnabled["cent"] = 129;
        generatorEnabled["sterling"] = 130;
        generatorEnabled["currency"] = 131;
        generatorEnabled["yen"] = 132;
        generatorEnabled["brokenbar"] = 133;
        generatorEnabled["section"] = 134;
        generatorEnabled["dieresis"] = 135;
        generatorEnabled["copyright"] = 136;
        generatorEnabled["ordfeminine"] = 137;
        generatorEnabled["guillemotleft"] = 138;
        generatorEnabled["logicalnot"] = 139;
        // As in nextCancel, this second write moves "hyphen" from 13 to 140.
        generatorEnabled["hyphen"] = 140;
        generatorEnabled["registered"] = 141;
        generatorEnabled["macron"] = 142;
        generatorEnabled["degree"] = 143;
        generatorEnabled["plusminus"] = 144;
        generatorEnabled["twosuperior"] = 145;
        generatorEnabled["threesuperior"] = 146;
        generatorEnabled["acute"] = 147;
        generatorEnabled["mu"] = 148;
        generatorEnabled["paragraph"] = 149;
        generatorEnabled["periodcentered"] = 150;
        generatorEnabled["cedilla"] = 151;
        generatorEnabled["onesuperior"] = 152;
        generatorEnabled["ordmasculine"] = 153;
        generatorEnabled["guillemotright"] = 154;
        generatorEnabled["onequarter"] = 155;
        generatorEnabled["onehalf"] = 156;
        generatorEnabled["threequarters"] = 157;
        generatorEnabled["questiondown"] = 158;
        generatorEnabled["Agrave"] = 159;
        generatorEnabled["Aacute"] = 160;
        generatorEnabled["Acircumflex"] = 161;
        generatorEnabled["Atilde"] = 162;
        generatorEnabled["Adieresis"] = 163;
        generatorEnabled["Aring"] = 164;
        generatorEnabled["AE"] = 165;
        generatorEnabled["Ccedilla"] = 166;
        generatorEnabled["Egrave"] = 167;
        generatorEnabled["Eacute"] = 168;
        generatorEnabled["Ecircumflex"] = 169;
        generatorEnabled["Edieresis"] = 170;
        generatorEnabled["Igrave"] = 171;
        generatorEnabled["Iacute"] = 172;
        generatorEnabled["Icircumflex"] = 173;
        generatorEnabled["Idieresis"] = 174;
        generatorEnabled["Eth"] = 175;
        generatorEnabled["Ntilde"] = 176;
        generatorEnabled["Ograve"] = 177;
        generatorEnabled["Oacute"] = 178;
        generatorEnabled["Ocircumflex"] = 179;
        generatorEnabled["Otilde"] = 180;
        generatorEnabled["Odieresis"] = 181;
        generatorEnabled["multiply"] = 182;
        generatorEnabled["Oslash"] = 183;
        generatorEnabled["Ugrave"] = 184;
        generatorEnabled["Uacute"] = 185;
        generatorEnabled["Ucircumflex"] = 186;
        generatorEnabled["Udieresis"] = 187;
        generatorEnabled["Yacute"] = 188;
        generatorEnabled["Thorn"] = 189;
        generatorEnabled["germandbls"] = 190;
        generatorEnabled["agrave"] = 191;
        generatorEnabled["aacute"] = 192;
        generatorEnabled["acircumflex"] = 193;
        generatorEnabled["atilde"] = 194;
        generatorEnabled["adieresis"] = 195;
        generatorEnabled["aring"] = 196;
        generatorEnabled["ae"] = 197;
        generatorEnabled["ccedilla"] = 198;
        generatorEnabled["egrave"] = 199;
        generatorEnabled["eacute"] = 200;
        generatorEnabled["ecircumflex"] = 201;
        generatorEnabled["edieresis"] = 202;
        generatorEnabled["igrave"] = 203;
        generatorEnabled["iacute"] = 204;
        generatorEnabled["icircumflex"] = 205;
        generatorEnabled["idieresis"] = 206;
        generatorEnabled["eth"] = 207;
        generatorEnabled["ntilde"] = 208;
        generatorEnabled["ograve"] = 209;
        generatorEnabled["oacute"] = 210;
        generatorEnabled["ocircumflex"] = 211;
        generatorEnabled["otilde"] = 212;
        generatorEnabled["odieresis"] = 213;
        generatorEnabled["divide"] = 214;
        generatorEnabled["oslash"] = 215;
        generatorEnabled["ugrave"] = 216;
        generatorEnabled["uacute"] = 217;
        generatorEnabled["ucircumflex"] = 218;
        generatorEnabled["udieresis"] = 219;
        generatorEnabled["yacute"] = 220;
        generatorEnabled["thorn"] = 221;
        // The table ends at 222 like nextCancel, so both share the same value range and the same
        // numbers with no key.
        generatorEnabled["ydieresis"] = 222;
        }

        /// <summary>
        /// Builds valuesSet with the same pairs as the other two builders. The three methods share
        /// no state, so each can run alone and in any order, and running one never alters the
        /// tables the others built.
        /// </summary>
        private static void ToggleActivity()
        {
            // A new dictionary is created on each call, so calling ToggleActivity twice leaves
            // valuesSet holding the same 216 keys, not doubled entries.
            valuesSet = new Dictionary<string, int>();
        valuesSet["space"] = 0;
        valuesSet["exclam"] = 1;
        valuesSet["quotedbl"] = 2;
        valuesSet["numbersign"] = 3;
        valuesSet["dollar"] = 4;
        valuesSet["percent"] = 5;
        valuesSet["ampersand"] = 6;
        valuesSet["quotesingle"] = 7;
        valuesSet["parenleft"] = 8;
        valuesSet["parenright"] = 9;
        valuesSet["asterisk"] = 10;
        valuesSet["plus"] = 11;
        valuesSet["comma"] = 12;
        valuesSet["hyphen"] = 13;
        valuesSet["period"] = 14;
        valuesSet["slash"] = 15;
        valuesSet["zero"] = 16;
        valuesSet["one"] = 17;
        valuesSet["two"] = 18;
        valuesSet["three"] = 19;
        valuesSet["four"] = 20;
        valuesSet["five"] = 21;
        valuesSet["six"] = 22;
        valuesSet["seven"] = 23;
        valuesSet["eight"] = 24;
        valuesSet["nine"] = 25;
        valuesSet["colon"] = 26;
        valuesSet["semicolon"] = 27;
        valuesSet["less"] = 28;
        valuesSet["equal"] = 29;
        valuesSet["greater"] = 30;
        valuesSet["question"] = 31;
        valuesSet["at"] = 32;
        valuesSet["A"] = 33;
        valuesSet["B"] = 34;
        valuesSet["C"] = 35;
        valuesSet["D"] = 36;
        valuesSet["E"] = 37;
        valuesSet["F"] = 38;
        valuesSet["G"] = 39;
        valuesSet["H"] = 40;
        valuesSet["I"] = 41;
        valuesSet["J"] = 42;
        valuesSet["K"] = 43;
        valuesSet["L"] = 44;
        valuesSet["M"] = 45;
        valuesSet["N"] = 46;
        valuesSet["O"] = 47;
        valuesSet["P"] = 48;
        valuesSet["Q"] = 49;
        valuesSet["R"] = 50;
        valuesSet["S"] = 51;
        valuesSet["T"] = 52;
        valuesSet["U"] = 53;
        valuesSet["V"] = 54;
        valuesSet["W"] = 55;
        valuesSet["X"] = 56;
        valuesSet["Y"] = 57;
        valuesSet["Z"] = 58;
        valuesSet["bracketleft"] = 59;
        valuesSet["backslash"] = 60;
        valuesSet["bracketright"] = 61;
        valuesSet["asciicircum"] = 62;
        valuesSet["underscore"] = 63;
        valuesSet["grave"] = 64;
        valuesSet["a"] = 65;
        valuesSet["b"] = 66;
        valuesSet["c"] = 67;
        valuesSet["d"] = 68;
        valuesSet["e"] = 69;
        valuesSet["f"] = 70;
        valuesSet["g"] = 71;
        valuesSet["h"] = 72;
        valuesSet["i"] = 73;
        valuesSet["j"] = 74;
        valuesSet["k"] = 75;
        valuesSet["l"] = 76;
        valuesSet["m"] = 77;
        valuesSet["n"] = 78;
        valuesSet["o"] = 79;
        valuesSet["p"] = 80;
        valuesSet["q"] = 81;
        valuesSet["r"] = 82;
        valuesSet["s"] = 83;
        valuesSet["t"] = 84;
        valuesSet["u"] = 85;
        valuesSet["v"] = 86;
        valuesSet["w"] = 87;
        valuesSet["x"] = 88;
        valuesSet["y"] = 89;
        valuesSet["z"] = 90;
        valuesSet["braceleft"] = 91;
        valuesSet["bar"] = 92;
        valuesSet["braceright"] = 93;
        valuesSet["asciitilde"] = 94;
        // The repeated "bullet" writes collapse to one key here as well, so a lookup gives 125
        // rather than this first value of 95.
        valuesSet["bullet"] = 95;
        valuesSet["Euro"] = 96;
        valuesSet["bullet"] = 97;
        valuesSet["quotesinglbase"] = 98;
        valuesSet["florin"] = 99;
        valuesSet["quotedblbase"] = 100;
        valuesSet["ellipsis"] = 101;
        valuesSet["dagger"] = 102;
        valuesSet["daggerdbl"] = 103;
        valuesSet["circumflex"] = 104;
        valuesSet["perthousand"] = 105;
        valuesSet["Scaron"] = 106;
        valuesSet["guilsinglleft"] = 107;
        valuesSet["OE"] = 108;
        valuesSet["bullet"] = 109;
        valuesSet["Zcaron"] = 110;
        valuesSet["bullet"] = 111;
        valuesSet["bullet"] = 112;
        valuesSet["quoteleft"] = 113;
        valuesSet["quoteright"] = 114;
        valuesSet["quotedblleft"] = 115;
        valuesSet["quotedblright"] = 116;
        valuesSet["bullet"] = 117;
        valuesSet["endash"] = 118;
        valuesSet["emdash"] = 119;
        valuesSet["tilde"] = 120;
        valuesSet["trademark"] = 121;
        valuesSet["scaron"] = 122;
        valuesSet["guilsinglright"] = 123;
        valuesSet["oe"] = 124;
        valuesSet["bullet"] = 125;
        valuesSet["zcaron"] = 126;
        valuesSet["Ydieresis"] = 127;
        valuesSet["exclamdown"] = 128;
        valuesSet["cent"] = 129;
        valuesSet["sterling"] = 130;
        valuesSet["currency"] = 131;
        valuesSet["yen"] = 132;
        valuesSet["brokenbar"] = 133;
        valuesSet["section"] = 134;
        valuesSet["dieresis"] = 135;
        valuesSet["copyright"] = 136;
        valuesSet["ordfeminine"] = 137;
        valuesSet["guillemotleft"] = 138;
        valuesSet["logicalnot"] = 139;
        // After this second "hyphen" write, valuesSet["hyphen"] reads 140, and 13 has no key.
        valuesSet["hyphen"] = 140;
        valuesSet["registered"] = 141;
        valuesSet["macron"] = 142;
        valuesSet["degree"] = 143;
        valuesSet["plusminus"] = 144;
        valuesSet["twosuperior"] = 145;
        valuesSet["threesuperior"] = 146;
        valuesSet["acute"] = 147;
        valuesSet["mu"] = 148;
        valuesSet["paragraph"] = 149;
        valuesSet["periodcentered"] = 150;
        valuesSet["cedilla"] = 151;
        valuesSet["onesuperior"] = 152;
        valuesSet["ordmasculine"] = 153;
        valuesSet["guillemotright"] = 154;
        valuesSet["onequarter"] = 155;
        valuesSet["onehalf"] = 156;
        valuesSet["threequarters"] = 157;
        valuesSet["questiondown"] = 158;
        valuesSet["Agrave"] = 159;
        valuesSet["Aacute"] = 160;
        valuesSet["Acircumflex"] = 161;
        valuesSet["Atilde"] = 162;
        valuesSet["Adieresis"] = 163;
        valuesSet["Aring"] = 164;
        valuesSet["AE"] = 165;
        valuesSet["Ccedilla"] = 166;
        valuesSet["Egrave"] = 167;
        valuesSet["Eacute"] = 168;
        valuesSet["Ecircumflex"] = 169;
        valuesSet["Edieresis"] = 170;
        valuesSet["Igrave"] = 171;
        valuesSet["Iacute"] = 172;
        valuesSet["Icircumflex"] = 173;
        valuesSet["Idieresis"] = 174;
        valuesSet["Eth"] = 175;
        valuesSet["Ntilde"] = 176;
        valuesSet["Ograve"] = 177;
        valuesSet["Oacute"] = 178;
        valuesSet["Ocircumflex"] = 179;
        valuesSet["Otilde"] = 180;
        valuesSet["Odieresis"] = 181;
        valuesSet["multiply"] = 182;
        valuesSet["Oslash"] = 183;
        valuesSet["Ugrave"] = 184;
        valuesSet["Uacute"] = 185;
        valuesSet["Ucircumflex"] = 186;
        valuesSet["Udieresis"] = 187;
        valuesSet["Yacute"] = 188;
        valuesSet["Thorn"] = 189;
        valuesSet["germandbls"] = 190;
        valuesSet["agrave"] = 191;
        valuesSet["aacute"] = 192;
        valuesSet["acircumflex"] = 193;
        valuesSet["atilde"] = 194;
        valuesSet["adieresis"] = 195;
        valuesSet["aring"] = 196;
        valuesSet["ae"] = 197;
        valuesSet["ccedilla"] = 198;
        valuesSet["egrave"] = 199;
        valuesSet["eacute"] = 200;
        valuesSet["ecircumflex"] = 201;
        valuesSet["edieresis"] = 202;
        valuesSet["igrave"] = 203;
        valuesSet["iacute"] = 204;
        valuesSet["icircumflex"] = 205;
        valuesSet["idieresis"] = 206;
        valuesSet["eth"] = 207;
        valuesSet["ntilde"] = 208;
        valuesSet["ograve"] = 209;
        valuesSet["oacute"] = 210;
        valuesSet["ocircumflex"] = 211;
        valuesSet["otilde"] = 212;
        valuesSet["odieresis"] = 213;
        valuesSet["divide"] = 214;
        valuesSet["oslash"] = 215;
        valuesSet["ugrave"] = 216;
        valuesSet["uacute"] = 217;
        valuesSet["ucircumflex"] = 218;
        valuesSet["udieresis"] = 219;
        valuesSet["yacute"] = 220;
        valuesSet["thorn"] = 221;
        // After this final write, valuesSet["ydieresis"] is 222. Any name not written above has no
        // entry, such as "0" or "Bullet", since keys must match exactly including case.
        valuesSet["ydieresis"] = 222;
        }
    }
}
