/*
 * Builds two lookup tables that map PostScript glyph names, such as "space", "A" or "eacute", to
 * small integer indices. Each of the two static methods allocates a fresh Dictionary<string, int>
 * and stores it in a static field of MenuTable. It then fills that dictionary with the same 223
 * indexer writes in the same order, so the two fields end up with equal contents but remain
 * separate objects. The indices run from 0 to 222 in the order the names are written, starting
 * with "space" at 0. Because the indexer overwrites, any name written more than once keeps only
 * its last index, which leaves 216 keys and some indices that no name resolves to.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Uwp
{
  internal partial class MenuTable : StubSettings
  {
    /// <summary>
    /// Rebuilds parentCategory from scratch on every call. A second call replaces the field with a
    /// brand new dictionary, so code that kept a reference to the previous instance keeps reading
    /// that old object, while reads through the field see the new one. The method takes no input
    /// and depends on no other state, so its only effects are the field assignment and the entries
    /// it writes.
    /// </summary>
    private static void ReplaceDialog() 
    {
      // The field is assigned before any entry is added. Until this method returns, a reader of
      // parentCategory therefore sees a dictionary that is empty or only partly filled. The fill
      // has to finish before the table is used for lookups.
      parentCategory = new Dictionary<string, int>();
      // Keys use the default case-sensitive string comparison, so "A" and "a", "Eth" and "eth",
      // and "OE" and "oe" are distinct entries with different indices. Every entry is written with
      // the indexer rather than Add, so a repeated key never throws; it replaces the earlier value
      // without notice.
      parentCategory["space"] = 0;
      parentCategory["exclam"] = 1;
      parentCategory["quotedbl"] = 2;
      parentCategory["numbersign"] = 3;
      parentCategory["dollar"] = 4;
      parentCategory["percent"] = 5;
      parentCategory["ampersand"] = 6;
      parentCategory["quotesingle"] = 7;
      parentCategory["parenleft"] = 8;
      parentCategory["parenright"] = 9;
      parentCategory["asterisk"] = 10;
      parentCategory["plus"] = 11;
      parentCategory["comma"] = 12;
      parentCategory["hyphen"] = 13;
      parentCategory["period"] = 14;
      parentCategory["slash"] = 15;
      // Digit names form a consecutive run, so a digit maps to 16 plus its value: "zero" gives 16,
      // and "seven" gives 16 + 7 = 23.
      parentCategory["zero"] = 16;
      parentCategory["one"] = 17;
      parentCategory["two"] = 18;
      parentCategory["three"] = 19;
      parentCategory["four"] = 20;
      parentCategory["five"] = 21;
      parentCategory["six"] = 22;
      parentCategory["seven"] = 23;
      parentCategory["eight"] = 24;
      parentCategory["nine"] = 25;
      parentCategory["colon"] = 26;
      parentCategory["semicolon"] = 27;
      parentCategory["less"] = 28;
      parentCategory["equal"] = 29;
      parentCategory["greater"] = 30;
      parentCategory["question"] = 31;
      parentCategory["at"] = 32;
      // Capital letters run from 33 to 58 in alphabet order, so the letter at zero-based alphabet
      // position p maps to 33 + p. For example, "C" is at position 2 and gives 35.
      parentCategory["A"] = 33;
      parentCategory["B"] = 34;
      parentCategory["C"] = 35;
      parentCategory["D"] = 36;
      parentCategory["E"] = 37;
      parentCategory["F"] = 38;
      parentCategory["G"] = 39;
      parentCategory["H"] = 40;
      parentCategory["I"] = 41;
      parentCategory["J"] = 42;
      parentCategory["K"] = 43;
      parentCategory["L"] = 44;
      parentCategory["M"] = 45;
      parentCategory["N"] = 46;
      parentCategory["O"] = 47;
      parentCategory["P"] = 48;
      parentCategory["Q"] = 49;
      parentCategory["R"] = 50;
      parentCategory["S"] = 51;
      parentCategory["T"] = 52;
      parentCategory["U"] = 53;
      parentCategory["V"] = 54;
      parentCategory["W"] = 55;
      parentCategory["X"] = 56;
      parentCategory["Y"] = 57;
      parentCategory["Z"] = 58;
      parentCategory["bracketleft"] = 59;
      parentCategory["backslash"] = 60;
      parentCategory["bracketright"] = 61;
      parentCategory["asciicircum"] = 62;
      parentCategory["underscore"] = 63;
      parentCategory["grave"] = 64;
      // Lowercase letters run from 65 to 90, exactly 32 above the matching capital. So "c" gives
      // 67, where "C" gave 35.
      parentCategory["a"] = 65;
      parentCategory["b"] = 66;
      parentCategory["c"] = 67;
      parentCategory["d"] = 68;
      parentCategory["e"] = 69;
      parentCategory["f"] = 70;
      parentCategory["g"] = 71;
      parentCategory["h"] = 72;
      parentCategory["i"] = 73;
      parentCategory["j"] = 74;
      parentCategory["k"] = 75;
      parentCategory["l"] = 76;
      parentCategory["m"] = 77;
      parentCategory["n"] = 78;
      parentCategory["o"] = 79;
      parentCategory["p"] = 80;
      parentCategory["q"] = 81;
      parentCategory["r"] = 82;
      parentCategory["s"] = 83;
      parentCategory["t"] = 84;
      parentCategory["u"] = 85;
      parentCategory["v"] = 86;
      parentCategory["w"] = 87;
      parentCategory["x"] = 88;
      parentCategory["y"] = 89;
      parentCategory["z"] = 90;
      parentCategory["braceleft"] = 91;
      parentCategory["bar"] = 92;
      parentCategory["braceright"] = 93;
      parentCategory["asciitilde"] = 94;
      // "bullet" gets index 95 here and is written again below with 97, 109, 111, 112, 117 and
      // finally 125. Only the last write survives, so a lookup of "bullet" returns 125 once the
      // method finishes. As a result, none of the indices 95, 97, 109, 111, 112 or 117 is the
      // value of any key, and a reverse search from one of those numbers to a name finds nothing.
      parentCategory["bullet"] = 95;
      // Each index is a literal written next to its name, so inserting, removing or moving a
      // statement renumbers nothing else. The value on each line alone decides that name's index.
      parentCategory["Euro"] = 96;
      parentCategory["bullet"] = 97;
      parentCategory["quotesinglbase"] = 98;
      parentCategory["florin"] = 99;
      parentCategory["quotedblbase"] = 100;
      parentCategory["ellipsis"] = 101;
      parentCategory["dagger"] = 102;
      parentCategory["daggerdbl"] = 103;
      parentCategory["circumflex"] = 104;
      parentCategory["perthousand"] = 105;
      parentCategory["Scaron"] = 106;
      parentCategory["guilsinglleft"] = 107;
      parentCategory["OE"] = 108;
      parentCategory["bullet"] = 109;
      parentCategory["Zcaron"] = 110;
      parentCategory["bullet"] = 111;
      parentCategory["bullet"] = 112;
      parentCategory["quoteleft"] = 113;
      parentCategory["quoteright"] = 114;
      parentCategory["quotedblleft"] = 115;
      parentCategory["quotedblright"] = 116;
      parentCategory["bullet"] = 117;
      parentCategory["endash"] = 118;
      parentCategory["emdash"] = 119;
      parentCategory["tilde"] = 120;
      parentCategory["trademark"] = 121;
      parentCategory["scaron"] = 122;
      parentCategory["guilsinglright"] = 123;
      parentCategory["oe"] = 124;
      parentCategory["bullet"] = 125;
      parentCategory["zcaron"] = 126;
      parentCategory["Ydieresis"] = 127;
      parentCategory["exclamdown"] = 128;
      parentCategory["cent"] = 129;
      parentCategory["sterling"] = 130;
      parentCategory["currency"] = 131;
      parentCategory["yen"] = 132;
      parentCategory["brokenbar"] = 133;
      parentCategory["section"] = 134;
      parentCategory["dieresis"] = 135;
      parentCategory["copyright"] = 136;
      parentCategory["ordfeminine"] = 137;
      parentCategory["guillemotleft"] = 138;
      parentCategory["logicalnot"] = 139;
      // "hyphen" was already set to 13 near the start of the method. This write replaces it, so
      // afterwards "hyphen" maps to 140 and no key maps to 13.
      parentCategory["hyphen"] = 140;
      parentCategory["registered"] = 141;
      parentCategory["macron"] = 142;
      parentCategory["degree"] = 143;
      parentCategory["plusminus"] = 144;
      parentCategory["twosuperior"] = 145;
      parentCategory["threesuperior"] = 146;
      parentCategory["acute"] = 147;
      parentCategory["mu"] = 148;
      parentCategory["paragraph"] = 149;
      parentCategory["periodcentered"] = 150;
      parentCategory["cedilla"] = 151;
      parentCategory["onesuperior"] = 152;
      parentCategory["ordmasculine"] = 153;
      parentCategory["guillemotright"] = 154;
      parentCategory["onequarter"] = 155;
      parentCategory["onehalf"] = 156;
      parentCategory["threequarters"] = 157;
      parentCategory["questiondown"] = 158;
      // Accented capitals from "Agrave" to "Thorn" take 159 to 189, with "multiply" at 182 inside
      // that run. The lowercase forms from "agrave" to "thorn" take 191 to 221, again 32 higher:
      // "Eacute" is 168 and "eacute" is 200.
      parentCategory["Agrave"] = 159;
      parentCategory["Aacute"] = 160;
      parentCategory["Acircumflex"] = 161;
      parentCategory["Atilde"] = 162;
      parentCategory["Adieresis"] = 163;
      parentCategory["Aring"] = 164;
      parentCategory["AE"] = 165;
      parentCategory["Ccedilla"] = 166;
      parentCategory["Egrave"] = 167;
      parentCategory["Eacute"] = 168;
      parentCategory["Ecircumflex"] = 169;
      parentCategory["Edieresis"] = 170;
      parentCategory["Igrave"] = 171;
      parentCategory["Iacute"] = 172;
      parentCategory["Icircumflex"] = 173;
      parentCategory["Idieresis"] = 174;
      parentCategory["Eth"] = 175;
      parentCategory["Ntilde"] = 176;
      parentCategory["Ograve"] = 177;
      parentCategory["Oacute"] = 178;
      parentCategory["Ocircumflex"] = 179;
      parentCategory["Otilde"] = 180;
      parentCategory["Odieresis"] = 181;
      parentCategory["multiply"] = 182;
      parentCategory["Oslash"] = 183;
      parentCategory["Ugrave"] = 184;
      parentCategory["Uacute"] = 185;
      parentCategory["Ucircumflex"] = 186;
      parentCategory["Udieresis"] = 187;
      parentCategory["Yacute"] = 188;
      parentCategory["Thorn"] = 189;
      parentCategory["germandbls"] = 190;
      parentCategory["agrave"] = 191;
      parentCategory["aacute"] = 192;
      parentCategory["acircumflex"] = 193;
      parentCategory["atilde"] = 194;
      parentCategory["adieresis"] = 195;
      parentCategory["aring"] = 196;
      parentCategory["ae"] = 197;
      parentCategory["ccedilla"] = 198;
      parentCategory["egrave"] = 199;
      parentCategory["eacute"] = 200;
      parentCategory["ecircumflex"] = 201;
      parentCategory["edieresis"] = 202;
      parentCategory["igrave"] = 203;
      parentCategory["iacute"] = 204;
      parentCategory["icircumflex"] = 205;
      parentCategory["idieresis"] = 206;
      parentCategory["eth"] = 207;
      parentCategory["ntilde"] = 208;
      parentCategory["ograve"] = 209;
      parentCategory["oacute"] = 210;
      parentCategory["ocircumflex"] = 211;
      parentCategory["otilde"] = 212;
      parentCategory["odieresis"] = 213;
      parentCategory["divide"] = 214;
      parentCategory["oslash"] = 215;
      parentCategory["ugrave"] = 216;
      parentCategory["uacute"] = 217;
      parentCategory["ucircumflex"] = 218;
      parentCategory["udieresis"] = 219;
      parentCategory["yacute"] = 220;
      parentCategory["thorn"] = 221;
      // "ydieresis" at 222 is the highest index, so every stored value lies between 0 and 222. It
      // is a separate key from "Ydieresis", which holds 127.
      parentCategory["ydieresis"] = 222;
    }

    /// <summary>
    /// Does the same work as the method above, but for optionsInitialized. It builds an independent
    /// dictionary with the identical sequence of 223 writes, so both tables hold equal key/value
    /// pairs. Changing one table later does not affect the other, and calling this method again
    /// swaps in a new instance just as the other method does.
    /// </summary>
    private static void PublishFile() 
    {
      // As with the other table, the field points to the new, still empty dictionary before
      // filling starts. A read through optionsInitialized while this method runs can therefore
      // find entries missing.
      optionsInitialized = new Dictionary<string, int>();
      // The same case-sensitive comparison and overwrite-on-repeat behaviour apply here, so
      // "space" is 0 and each following name takes the next literal shown on its line.
      optionsInitialized["space"] = 0;
      optionsInitialized["exclam"] = 1;
      optionsInitialized["quotedbl"] = 2;
      optionsInitialized["numbersign"] = 3;
      optionsInitialized["dollar"] = 4;
      optionsInitialized["percent"] = 5;
      optionsInitialized["ampersand"] = 6;
      optionsInitialized["quotesingle"] = 7;
      optionsInitialized["parenleft"] = 8;
      optionsInitialized["parenright"] = 9;
      optionsInitialized["asterisk"] = 10;
      optionsInitialized["plus"] = 11;
      optionsInitialized["comma"] = 12;
      // "hyphen" gets 13 here, but it is overwritten with 140 further down in this method, so this
      // write has no lasting effect on lookups.
      optionsInitialized["hyphen"] = 13;
      optionsInitialized["period"] = 14;
      optionsInitialized["slash"] = 15;
      optionsInitialized["zero"] = 16;
      optionsInitialized["one"] = 17;
      optionsInitialized["two"] = 18;
      optionsInitialized["three"] = 19;
      optionsInitialized["four"] = 20;
      optionsInitialized["five"] = 21;
      optionsInitialized["six"] = 22;
      optionsInitialized["seven"] = 23;
      optionsInitialized["eight"] = 24;
      optionsInitialized["nine"] = 25;
      optionsInitialized["colon"] = 26;
      optionsInitialized["semicolon"] = 27;
      optionsInitialized["less"] = 28;
      optionsInitialized["equal"] = 29;
      optionsInitialized["greater"] = 30;
      optionsInitialized["question"] = 31;
      optionsInitialized["at"] = 32;
      // As in the first table, "A" through "Z" take 33 to 58, and "a" through "z" below take 65 to
      // 90. For example, "Z" is 58 and "z" is 90.
      optionsInitialized["A"] = 33;
      optionsInitialized["B"] = 34;
      optionsInitialized["C"] = 35;
      optionsInitialized["D"] = 36;
      optionsInitialized["E"] = 37;
      optionsInitialized["F"] = 38;
      optionsInitialized["G"] = 39;
      optionsInitialized["H"] = 40;
      optionsInitialized["I"] = 41;
      optionsInitialized["J"] = 42;
      optionsInitialized["K"] = 43;
      optionsInitialized["L"] = 44;
      optionsInitialized["M"] = 45;
      optionsInitialized["N"] = 46;
      optionsInitialized["O"] = 47;
      optionsInitialized["P"] = 48;
      optionsInitialized["Q"] = 49;
      optionsInitialized["R"] = 50;
      optionsInitialized["S"] = 51;
      optionsInitialized["T"] = 52;
      optionsInitialized["U"] = 53;
      optionsInitialized["V"] = 54;
      optionsInitialized["W"] = 55;
      optionsInitialized["X"] = 56;
      optionsInitialized["Y"] = 57;
      optionsInitialized["Z"] = 58;
      optionsInitialized["bracketleft"] = 59;
      optionsInitialized["backslash"] = 60;
      optionsInitialized["bracketright"] = 61;
      optionsInitialized["asciicircum"] = 62;
      optionsInitialized["underscore"] = 63;
      optionsInitialized["grave"] = 64;
      optionsInitialized["a"] = 65;
      optionsInitialized["b"] = 66;
      optionsInitialized["c"] = 67;
      optionsInitialized["d"] = 68;
      optionsInitialized["e"] = 69;
      optionsInitialized["f"] = 70;
      optionsInitialized["g"] = 71;
      optionsInitialized["h"] = 72;
      optionsInitialized["i"] = 73;
      optionsInitialized["j"] = 74;
      optionsInitialized["k"] = 75;
      optionsInitialized["l"] = 76;
      optionsInitialized["m"] = 77;
      optionsInitialized["n"] = 78;
      optionsInitialized["o"] = 79;
      optionsInitialized["p"] = 80;
      optionsInitialized["q"] = 81;
      optionsInitialized["r"] = 82;
      optionsInitialized["s"] = 83;
      optionsInitialized["t"] = 84;
      optionsInitialized["u"] = 85;
      optionsInitialized["v"] = 86;
      optionsInitialized["w"] = 87;
      optionsInitialized["x"] = 88;
      optionsInitialized["y"] = 89;
      optionsInitialized["z"] = 90;
      optionsInitialized["braceleft"] = 91;
      optionsInitialized["bar"] = 92;
      optionsInitialized["braceright"] = 93;
      optionsInitialized["asciitilde"] = 94;
      // "bullet" goes through the same sequence of writes here: 95, 97, 109, 111, 112, 117, ending
      // at 125. That is the same final value as in parentCategory, so the two tables agree on it.
      optionsInitialized["bullet"] = 95;
      optionsInitialized["Euro"] = 96;
      optionsInitialized["bullet"] = 97;
      optionsInitialized["quotesinglbase"] = 98;
      optionsInitialized["florin"] = 99;
      optionsInitialized["quotedblbase"] = 100;
      optionsInitialized["ellipsis"] = 101;
      optionsInitialized["dagger"] = 102;
      optionsInitialized["daggerdbl"] = 103;
      optionsInitialized["circumflex"] = 104;
      optionsInitialized["perthousand"] = 105;
      optionsInitialized["Scaron"] = 106;
      optionsInitialized["guilsinglleft"] = 107;
      optionsInitialized["OE"] = 108;
      optionsInitialized["bullet"] = 109;
      optionsInitialized["Zcaron"] = 110;
      optionsInitialized["bullet"] = 111;
      optionsInitialized["bullet"] = 112;
      optionsInitialized["quoteleft"] = 113;
      optionsInitialized["quoteright"] = 114;
      optionsInitialized["quotedblleft"] = 115;
      optionsInitialized["quotedblright"] = 116;
      optionsInitialized["bullet"] = 117;
      optionsInitialized["endash"] = 118;
      optionsInitialized["emdash"] = 119;
      optionsInitialized["tilde"] = 120;
      optionsInitialized["trademark"] = 121;
      optionsInitialized["scaron"] = 122;
      optionsInitialized["guilsinglright"] = 123;
      optionsInitialized["oe"] = 124;
      optionsInitialized["bullet"] = 125;
      optionsInitialized["zcaron"] = 126;
      optionsInitialized["Ydieresis"] = 127;
      optionsInitialized["exclamdown"] = 128;
      optionsInitialized["cent"] = 129;
      optionsInitialized["sterling"] = 130;
      optionsInitialized["currency"] = 131;
      optionsInitialized["yen"] = 132;
      optionsInitialized["brokenbar"] = 133;
      optionsInitialized["section"] = 134;
      optionsInitialized["dieresis"] = 135;
      optionsInitialized["copyright"] = 136;
      optionsInitialized["ordfeminine"] = 137;
      optionsInitialized["guillemotleft"] = 138;
      optionsInitialized["logicalnot"] = 139;
      // This second write makes 140 the lasting value of "hyphen" in optionsInitialized, matching
      // the first table.
      optionsInitialized["hyphen"] = 140;
      optionsInitialized["registered"] = 141;
      optionsInitialized["macron"] = 142;
      optionsInitialized["degree"] = 143;
      optionsInitialized["plusminus"] = 144;
      optionsInitialized["twosuperior"] = 145;
      optionsInitialized["threesuperior"] = 146;
      optionsInitialized["acute"] = 147;
      optionsInitialized["mu"] = 148;
      optionsInitialized["paragraph"] = 149;
      optionsInitialized["periodcentered"] = 150;
      optionsInitialized["cedilla"] = 151;
      optionsInitialized["onesuperior"] = 152;
      optionsInitialized["ordmasculine"] = 153;
      optionsInitialized["guillemotright"] = 154;
      optionsInitialized["onequarter"] = 155;
      optionsInitialized["onehalf"] = 156;
      optionsInitialized["threequarters"] = 157;
      optionsInitialized["questiondown"] = 158;
      optionsInitialized["Agrave"] = 159;
      optionsInitialized["Aacute"] = 160;
      optionsInitialized["Acircumflex"] = 161;
      optionsInitialized["Atilde"] = 162;
      optionsInitialized["Adieresis"] = 163;
      optionsInitialized["Aring"] = 164;
      optionsInitialized["AE"] = 165;
      optionsInitialized["Ccedilla"] = 166;
      optionsInitialized["Egrave"] = 167;
      optionsInitialized["Eacute"] = 168;
      optionsInitialized["Ecircumflex"] = 169;
      optionsInitialized["Edieresis"] = 170;
      optionsInitialized["Igrave"] = 171;
      optionsInitialized["Iacute"] = 172;
      optionsInitialized["Icircumflex"] = 173;
      optionsInitialized["Idieresis"] = 174;
      optionsInitialized["Eth"] = 175;
      optionsInitialized["Ntilde"] = 176;
      optionsInitialized["Ograve"] = 177;
      optionsInitialized["Oacute"] = 178;
      optionsInitialized["Ocircumflex"] = 179;
      optionsInitialized["Otilde"] = 180;
      optionsInitialized["Odieresis"] = 181;
      optionsInitialized["multiply"] = 182;
      optionsInitialized["Oslash"] = 183;
      optionsInitialized["Ugrave"] = 184;
      optionsInitialized["Uacute"] = 185;
      optionsInitialized["Ucircumflex"] = 186;
      optionsInitialized["Udieresis"] = 187;
      optionsInitialized["Yacute"] = 188;
      optionsInitialized["Thorn"] = 189;
      optionsInitialized["germandbls"] = 190;
      optionsInitialized["agrave"] = 191;
      optionsInitialized["aacute"] = 192;
      optionsInitialized["acircumflex"] = 193;
      optionsInitialized["atilde"] = 194;
      optionsInitialized["adieresis"] = 195;
      optionsInitialized["aring"] = 196;
      optionsInitialized["ae"] = 197;
      optionsInitialized["ccedilla"] = 198;
      optionsInitialized["egrave"] = 199;
      optionsInitialized["eacute"] = 200;
      optionsInitialized["ecircumflex"] = 201;
      optionsInitialized["edieresis"] = 202;
      optionsInitialized["igrave"] = 203;
      optionsInitialized["iacute"] = 204;
      optionsInitialized["icircumflex"] = 205;
      optionsInitialized["idieresis"] = 206;
      optionsInitialized["eth"] = 207;
      optionsInitialized["ntilde"] = 208;
      optionsInitialized["ograve"] = 209;
      optionsInitialized["oacute"] = 210;
      optionsInitialized["ocircumflex"] = 211;
      optionsInitialized["otilde"] = 212;
      optionsInitialized["odieresis"] = 213;
      optionsInitialized["divide"] = 214;
      optionsInitialized["oslash"] = 215;
      optionsInitialized["ugrave"] = 216;
      optionsInitialized["uacute"] = 217;
      optionsInitialized["ucircumflex"] = 218;
      optionsInitialized["udieresis"] = 219;
      optionsInitialized["yacute"] = 220;
      optionsInitialized["thorn"] = 221;
      // After this last write the table holds 216 keys. The seven writes to "bullet" collapse into
      // one key and the two writes to "hyphen" into one, so 223 - 6 - 1 = 216.
      optionsInitialized["ydieresis"] = 222;
    }
  }
}
