/*
 * Builds three static lookup tables that map glyph-name strings such as "A", "eacute" or "Euro" to
 * integers from 0 to 222, and gives the class a constructor that sets two members to fixed
 * numbers. SearchActivator fills queryHeader, EnableCondition fills managerCache and
 * IncreaseAssembly fills dataHandle. Each one creates a new Dictionary<string, int> and writes the
 * same name-to-value pairs in the same order. The builders are private static and the constructor
 * does not call them, so a table is only filled once another member of this class runs its
 * builder. Names that appear twice in a listing end up as one key holding the last value written.
 */
using System.Collections.Generic;
using System.Collections.Concurrent;

namespace MivaFen.Render.Uwp
{
	internal partial class MenuTable : StubSettings
	{
		#region constructor

		/// <summary>
		/// Sets only the two instance-level numbers below and leaves the three static tables alone.
		/// A MenuTable created before any builder runs therefore shares whatever queryHeader,
		/// managerCache and dataHandle hold at that moment, which may be nothing yet.
		/// </summary>
		internal MenuTable()
		{
			// The fixed value 2048 is written on every construction, so no argument or other state
			// can change it here. It overwrites any value the member held beforehand.
			messageHeader = 2048;
			// The fixed value 256 is written in the same way as the line above. The two
			// assignments do not depend on each other, so their order does not matter.
			OpenNetwork = 256;
		}

		#endregion constructor

		#region init standard encoding

		/// <summary>
		/// Init standard encoding table.
		/// </summary>
		private static void SearchActivator()
		{
			// A new dictionary replaces whatever queryHeader held, so calling this builder again
			// throws away the old table and its contents. The string keys use the default
			// case-sensitive ordinal comparer, so "A" and "a", or "Scaron" and "scaron", are
			// separate keys.
			queryHeader = new Dictionary<string, int>();
			// Values are written in ascending order starting at 0, one per line, so each value
			// equals that line's position in the listing. Adding or removing a line in the middle
			// shifts the meaning of every later number, and the other two builders would then no
			// longer match this one.
			queryHeader["space"] = 0;
			queryHeader["exclam"] = 1;
			queryHeader["quotedbl"] = 2;
			queryHeader["numbersign"] = 3;
			queryHeader["dollar"] = 4;
			queryHeader["percent"] = 5;
			queryHeader["ampersand"] = 6;
			queryHeader["quotesingle"] = 7;
			queryHeader["parenleft"] = 8;
			queryHeader["parenright"] = 9;
			queryHeader["asterisk"] = 10;
			queryHeader["plus"] = 11;
			queryHeader["comma"] = 12;
			queryHeader["hyphen"] = 13;
			queryHeader["period"] = 14;
			queryHeader["slash"] = 15;
			queryHeader["zero"] = 16;
			queryHeader["one"] = 17;
			queryHeader["two"] = 18;
			queryHeader["three"] = 19;
			queryHeader["four"] = 20;
			queryHeader["five"] = 21;
			queryHeader["six"] = 22;
			queryHeader["seven"] = 23;
			queryHeader["eight"] = 24;
			queryHeader["nine"] = 25;
			queryHeader["colon"] = 26;
			queryHeader["semicolon"] = 27;
			queryHeader["less"] = 28;
			queryHeader["equal"] = 29;
			queryHeader["greater"] = 30;
			queryHeader["question"] = 31;
			queryHeader["at"] = 32;
			// The uppercase run 33 to 58 and the lowercase run 65 to 90 are kept apart only by the
			// case-sensitive comparer. Looking up "a" returns 65, never 33.
			queryHeader["A"] = 33;
			queryHeader["B"] = 34;
			queryHeader["C"] = 35;
			queryHeader["D"] = 36;
			queryHeader["E"] = 37;
			queryHeader["F"] = 38;
			queryHeader["G"] = 39;
			queryHeader["H"] = 40;
			queryHeader["I"] = 41;
			queryHeader["J"] = 42;
			queryHeader["K"] = 43;
			queryHeader["L"] = 44;
			queryHeader["M"] = 45;
			queryHeader["N"] = 46;
			queryHeader["O"] = 47;
			queryHeader["P"] = 48;
			queryHeader["Q"] = 49;
			queryHeader["R"] = 50;
			queryHeader["S"] = 51;
			queryHeader["T"] = 52;
			queryHeader["U"] = 53;
			queryHeader["V"] = 54;
			queryHeader["W"] = 55;
			queryHeader["X"] = 56;
			queryHeader["Y"] = 57;
			queryHeader["Z"] = 58;
			queryHeader["bracketleft"] = 59;
			queryHeader["backslash"] = 60;
			queryHeader["bracketright"] = 61;
			queryHeader["asciicircum"] = 62;
			queryHeader["underscore"] = 63;
			queryHeader["grave"] = 64;
			queryHeader["a"] = 65;
			queryHeader["b"] = 66;
			queryHeader["c"] = 67;
			queryHeader["d"] = 68;
			queryHeader["e"] = 69;
			queryHeader["f"] = 70;
			queryHeader["g"] = 71;
			queryHeader["h"] = 72;
			queryHeader["i"] = 73;
			queryHeader["j"] = 74;
			queryHeader["k"] = 75;
			queryHeader["l"] = 76;
			queryHeader["m"] = 77;
			queryHeader["n"] = 78;
			queryHeader["o"] = 79;
			queryHeader["p"] = 80;
			queryHeader["q"] = 81;
			queryHeader["r"] = 82;
			queryHeader["s"] = 83;
			queryHeader["t"] = 84;
			queryHeader["u"] = 85;
			queryHeader["v"] = 86;
			queryHeader["w"] = 87;
			queryHeader["x"] = 88;
			queryHeader["y"] = 89;
			queryHeader["z"] = 90;
			queryHeader["braceleft"] = 91;
			queryHeader["bar"] = 92;
			queryHeader["braceright"] = 93;
			queryHeader["asciitilde"] = 94;
			queryHeader["bullet"] = 95;
			// The indexer assignment adds a key that is missing and overwrites one that already
			// exists. "Euro" is new, so it is added here with 96.
			queryHeader["Euro"] = 96;
			// "bullet" already holds 95 at this point, so this line replaces it with 97 and adds
			// no new key. No later lookup returns 95.
			queryHeader["bullet"] = 97;
			queryHeader["quotesinglbase"] = 98;
			queryHeader["florin"] = 99;
			queryHeader["quotedblbase"] = 100;
			queryHeader["ellipsis"] = 101;
			queryHeader["dagger"] = 102;
			queryHeader["daggerdbl"] = 103;
			queryHeader["circumflex"] = 104;
			queryHeader["perthousand"] = 105;
			queryHeader["Scaron"] = 106;
			queryHeader["guilsinglleft"] = 107;
			queryHeader["OE"] = 108;
			// This is the fourth write to "bullet". It changes the stored value to 109, and the
			// key count stays the same.
			queryHeader["bullet"] = 109;
			queryHeader["Zcaron"] = 110;
			queryHeader["bullet"] = 111;
			queryHeader["bullet"] = 112;
			queryHeader["quoteleft"] = 113;
			queryHeader["quoteright"] = 114;
			queryHeader["quotedblleft"] = 115;
			queryHeader["quotedblright"] = 116;
			queryHeader["bullet"] = 117;
			queryHeader["endash"] = 118;
			queryHeader["emdash"] = 119;
			queryHeader["tilde"] = 120;
			queryHeader["trademark"] = 121;
			queryHeader["scaron"] = 122;
			queryHeader["guilsinglright"] = 123;
			queryHeader["oe"] = 124;
			// This is the last of the seven writes to "bullet", so after the method returns, a
			// lookup of "bullet" gives 125. The values 95, 97, 109, 111, 112 and 117 are each
			// written once and then replaced, so no lookup ever returns them.
			queryHeader["bullet"] = 125;
			queryHeader["zcaron"] = 126;
			queryHeader["Ydieresis"] = 127;
			queryHeader["exclamdown"] = 128;
			queryHeader["cent"] = 129;
			queryHeader["sterling"] = 130;
			queryHeader["currency"] = 131;
			queryHeader["yen"] = 132;
			queryHeader["brokenbar"] = 133;
			queryHeader["section"] = 134;
			queryHeader["dieresis"] = 135;
			queryHeader["copyright"] = 136;
			queryHeader["ordfeminine"] = 137;
			queryHeader["guillemotleft"] = 138;
			queryHeader["logicalnot"] = 139;
			// "hyphen" was first written as 13 and is overwritten here, so its final value is 140.
			// A lookup for 13 by reverse search over the values would find nothing.
			queryHeader["hyphen"] = 140;
			queryHeader["registered"] = 141;
			queryHeader["macron"] = 142;
			queryHeader["degree"] = 143;
			queryHeader["plusminus"] = 144;
			queryHeader["twosuperior"] = 145;
			queryHeader["threesuperior"] = 146;
			queryHeader["acute"] = 147;
			queryHeader["mu"] = 148;
			queryHeader["paragraph"] = 149;
			queryHeader["periodcentered"] = 150;
			queryHeader["cedilla"] = 151;
			queryHeader["onesuperior"] = 152;
			queryHeader["ordmasculine"] = 153;
			queryHeader["guillemotright"] = 154;
			queryHeader["onequarter"] = 155;
			queryHeader["onehalf"] = 156;
			queryHeader["threequarters"] = 157;
			queryHeader["questiondown"] = 158;
			queryHeader["Agrave"] = 159;
			queryHeader["Aacute"] = 160;
			queryHeader["Acircumflex"] = 161;
			queryHeader["Atilde"] = 162;
			queryHeader["Adieresis"] = 163;
			queryHeader["Aring"] = 164;
			queryHeader["AE"] = 165;
			queryHeader["Ccedilla"] = 166;
			queryHeader["Egrave"] = 167;
			queryHeader["Eacute"] = 168;
			queryHeader["Ecircumflex"] = 169;
			queryHeader["Edieresis"] = 170;
			queryHeader["Igrave"] = 171;
			queryHeader["Iacute"] = 172;
			queryHeader["Icircumflex"] = 173;
			queryHeader["Idieresis"] = 174;
			queryHeader["Eth"] = 175;
			queryHeader["Ntilde"] = 176;
			queryHeader["Ograve"] = 177;
			queryHeader["Oacute"] = 178;
			queryHeader["Ocircumflex"] = 179;
			queryHeader["Otilde"] = 180;
			queryHeader["Odieresis"] = 181;
			queryHeader["multiply"] = 182;
			queryHeader["Oslash"] = 183;
			queryHeader["Ugrave"] = 184;
			queryHeader["Uacute"] = 185;
			queryHeader["Ucircumflex"] = 186;
			queryHeader["Udieresis"] = 187;
			queryHeader["Yacute"] = 188;
			queryHeader["Thorn"] = 189;
			queryHeader["germandbls"] = 190;
			queryHeader["agrave"] = 191;
			queryHeader["aacute"] = 192;
			queryHeader["acircumflex"] = 193;
			queryHeader["atilde"] = 194;
			queryHeader["adieresis"] = 195;
			queryHeader["aring"] = 196;
			queryHeader["ae"] = 197;
			queryHeader["ccedilla"] = 198;
			queryHeader["egrave"] = 199;
			queryHeader["eacute"] = 200;
			queryHeader["ecircumflex"] = 201;
			queryHeader["edieresis"] = 202;
			queryHeader["igrave"] = 203;
			queryHeader["iacute"] = 204;
			queryHeader["icircumflex"] = 205;
			queryHeader["idieresis"] = 206;
			queryHeader["eth"] = 207;
			queryHeader["ntilde"] = 208;
			queryHeader["ograve"] = 209;
			queryHeader["oacute"] = 210;
			queryHeader["ocircumflex"] = 211;
			queryHeader["otilde"] = 212;
			queryHeader["odieresis"] = 213;
			queryHeader["divide"] = 214;
			queryHeader["oslash"] = 215;
			queryHeader["ugrave"] = 216;
			queryHeader["uacute"] = 217;
			queryHeader["ucircumflex"] = 218;
			queryHeader["udieresis"] = 219;
			queryHeader["yacute"] = 220;
			queryHeader["thorn"] = 221;
			// 222 is the largest value written. The duplicates remove seven of the 223 writes, so
			// the finished table has 216 keys. Nothing is returned; the result is only reachable
			// through the static field.
			queryHeader["ydieresis"] = 222;
		}

		#endregion init standard encoding

		#region init winansi encoding

		/// <summary>
		/// Init winansi encoding table.
		/// </summary>
		private static void EnableCondition()
		{
			// Creates a separate dictionary instance for managerCache, so changing this table
			// later does not touch queryHeader or dataHandle even though their contents start out
			// the same. Running this builder again replaces the whole table.
			managerCache = new Dictionary<string, int>();
			// The listing matches queryHeader name for name and value for value. A change made to
			// one builder but not the others makes the tables differ silently.
			managerCache["space"] = 0;
			managerCache["exclam"] = 1;
			managerCache["quotedbl"] = 2;
			managerCache["numbersign"] = 3;
			managerCache["dollar"] = 4;
			managerCache["percent"] = 5;
			managerCache["ampersand"] = 6;
			managerCache["quotesingle"] = 7;
			managerCache["parenleft"] = 8;
			managerCache["parenright"] = 9;
			managerCache["asterisk"] = 10;
			managerCache["plus"] = 11;
			managerCache["comma"] = 12;
			managerCache["hyphen"] = 13;
			managerCache["period"] = 14;
			managerCache["slash"] = 15;
			managerCache["zero"] = 16;
			managerCache["one"] = 17;
			managerCache["two"] = 18;
			managerCache["three"] = 19;
			managerCache["four"] = 20;
			managerCache["five"] = 21;
			managerCache["six"] = 22;
			managerCache["seven"] = 23;
			managerCache["eight"] = 24;
			managerCache["nine"] = 25;
			managerCache["colon"] = 26;
			managerCache["semicolon"] = 27;
			managerCache["less"] = 28;
			managerCache["equal"] = 29;
			managerCache["greater"] = 30;
			managerCache["question"] = 31;
			managerCache["at"] = 32;
			managerCache["A"] = 33;
			managerCache["B"] = 34;
			managerCache["C"] = 35;
			managerCache["D"] = 36;
			managerCache["E"] = 37;
			managerCache["F"] = 38;
			managerCache["G"] = 39;
			managerCache["H"] = 40;
			managerCache["I"] = 41;
			managerCache["J"] = 42;
			managerCache["K"] = 43;
			managerCache["L"] = 44;
			managerCache["M"] = 45;
			managerCache["N"] = 46;
			managerCache["O"] = 47;
			managerCache["P"] = 48;
			managerCache["Q"] = 49;
			managerCache["R"] = 50;
			managerCache["S"] = 51;
			managerCache["T"] = 52;
			managerCache["U"] = 53;
			managerCache["V"] = 54;
			managerCache["W"] = 55;
			managerCache["X"] = 56;
			managerCache["Y"] = 57;
			managerCache["Z"] = 58;
			managerCache["bracketleft"] = 59;
			managerCache["backslash"] = 60;
			managerCache["bracketright"] = 61;
			managerCache["asciicircum"] = 62;
			managerCache["underscore"] = 63;
			managerCache["grave"] = 64;
			managerCache["a"] = 65;
			managerCache["b"] = 66;
			managerCache["c"] = 67;
			managerCache["d"] = 68;
			managerCache["e"] = 69;
			managerCache["f"] = 70;
			managerCache["g"] = 71;
			managerCache["h"] = 72;
			managerCache["i"] = 73;
			managerCache["j"] = 74;
			managerCache["k"] = 75;
			managerCache["l"] = 76;
			managerCache["m"] = 77;
			managerCache["n"] = 78;
			managerCache["o"] = 79;
			managerCache["p"] = 80;
			managerCache["q"] = 81;
			managerCache["r"] = 82;
			managerCache["s"] = 83;
			managerCache["t"] = 84;
			managerCache["u"] = 85;
			managerCache["v"] = 86;
			managerCache["w"] = 87;
			managerCache["x"] = 88;
			managerCache["y"] = 89;
			managerCache["z"] = 90;
			managerCache["braceleft"] = 91;
			managerCache["bar"] = 92;
			managerCache["braceright"] = 93;
			managerCache["asciitilde"] = 94;
			managerCache["bullet"] = 95;
			// "Euro" appears only once, so its 96 survives. Because "bullet" is written again on
			// the next line, the value 96 sits between two values that no lookup can return.
			managerCache["Euro"] = 96;
			// This overwrites the 95 written a few lines above, following the same last-write-wins
			// rule as in SearchActivator.
			managerCache["bullet"] = 97;
			managerCache["quotesinglbase"] = 98;
			managerCache["florin"] = 99;
			managerCache["quotedblbase"] = 100;
			managerCache["ellipsis"] = 101;
			managerCache["dagger"] = 102;
			managerCache["daggerdbl"] = 103;
			managerCache["circumflex"] = 104;
			managerCache["perthousand"] = 105;
			managerCache["Scaron"] = 106;
			managerCache["guilsinglleft"] = 107;
			managerCache["OE"] = 108;
			managerCache["bullet"] = 109;
			managerCache["Zcaron"] = 110;
			managerCache["bullet"] = 111;
			managerCache["bullet"] = 112;
			managerCache["quoteleft"] = 113;
			managerCache["quoteright"] = 114;
			managerCache["quotedblleft"] = 115;
			managerCache["quotedblright"] = 116;
			managerCache["bullet"] = 117;
			managerCache["endash"] = 118;
			managerCache["emdash"] = 119;
			managerCache["tilde"] = 120;
			managerCache["trademark"] = 121;
			managerCache["scaron"] = 122;
			managerCache["guilsinglright"] = 123;
			managerCache["oe"] = 124;
			// The final write to "bullet" in this table leaves it at 125, the same result as in
			// queryHeader.
			managerCache["bullet"] = 125;
			managerCache["zcaron"] = 126;
			managerCache["Ydieresis"] = 127;
			managerCache["exclamdown"] = 128;
			managerCache["cent"] = 129;
			managerCache["sterling"] = 130;
			managerCache["currency"] = 131;
			managerCache["yen"] = 132;
			managerCache["brokenbar"] = 133;
			managerCache["section"] = 134;
			managerCache["dieresis"] = 135;
			managerCache["copyright"] = 136;
			managerCache["ordfeminine"] = 137;
			managerCache["guillemotleft"] = 138;
			managerCache["logicalnot"] = 139;
			// The second write to "hyphen" replaces 13 with 140. A caller asking for "hyphen" gets
			// 140 from managerCache as well.
			managerCache["hyphen"] = 140;
			managerCache["registered"] = 141;
			managerCache["macron"] = 142;
			managerCache["degree"] = 143;
			managerCache["plusminus"] = 144;
			managerCache["twosuperior"] = 145;
			managerCache["threesuperior"] = 146;
			managerCache["acute"] = 147;
			managerCache["mu"] = 148;
			managerCache["paragraph"] = 149;
			managerCache["periodcentered"] = 150;
			managerCache["cedilla"] = 151;
			managerCache["onesuperior"] = 152;
			managerCache["ordmasculine"] = 153;
			managerCache["guillemotright"] = 154;
			managerCache["onequarter"] = 155;
			managerCache["onehalf"] = 156;
			managerCache["threequarters"] = 157;
			managerCache["questiondown"] = 158;
			managerCache["Agrave"] = 159;
			managerCache["Aacute"] = 160;
			managerCache["Acircumflex"] = 161;
			managerCache["Atilde"] = 162;
			managerCache["Adieresis"] = 163;
			managerCache["Aring"] = 164;
			managerCache["AE"] = 165;
			managerCache["Ccedilla"] = 166;
			managerCache["Egrave"] = 167;
			managerCache["Eacute"] = 168;
			managerCache["Ecircumflex"] = 169;
			managerCache["Edieresis"] = 170;
			managerCache["Igrave"] = 171;
			managerCache["Iacute"] = 172;
			managerCache["Icircumflex"] = 173;
			managerCache["Idieresis"] = 174;
			managerCache["Eth"] = 175;
			managerCache["Ntilde"] = 176;
			managerCache["Ograve"] = 177;
			managerCache["Oacute"] = 178;
			managerCache["Ocircumflex"] = 179;
			managerCache["Otilde"] = 180;
			managerCache["Odieresis"] = 181;
			managerCache["multiply"] = 182;
			managerCache["Oslash"] = 183;
			managerCache["Ugrave"] = 184;
			managerCache["Uacute"] = 185;
			managerCache["Ucircumflex"] = 186;
			managerCache["Udieresis"] = 187;
			managerCache["Yacute"] = 188;
			managerCache["Thorn"] = 189;
			managerCache["germandbls"] = 190;
			managerCache["agrave"] = 191;
			managerCache["aacute"] = 192;
			managerCache["acircumflex"] = 193;
			managerCache["atilde"] = 194;
			managerCache["adieresis"] = 195;
			managerCache["aring"] = 196;
			managerCache["ae"] = 197;
			managerCache["ccedilla"] = 198;
			managerCache["egrave"] = 199;
			managerCache["eacute"] = 200;
			managerCache["ecircumflex"] = 201;
			managerCache["edieresis"] = 202;
			managerCache["igrave"] = 203;
			managerCache["iacute"] = 204;
			managerCache["icircumflex"] = 205;
			managerCache["idieresis"] = 206;
			managerCache["eth"] = 207;
			managerCache["ntilde"] = 208;
			managerCache["ograve"] = 209;
			managerCache["oacute"] = 210;
			managerCache["ocircumflex"] = 211;
			managerCache["otilde"] = 212;
			managerCache["odieresis"] = 213;
			managerCache["divide"] = 214;
			managerCache["oslash"] = 215;
			managerCache["ugrave"] = 216;
			managerCache["uacute"] = 217;
			managerCache["ucircumflex"] = 218;
			managerCache["udieresis"] = 219;
			managerCache["yacute"] = 220;
			managerCache["thorn"] = 221;
			// managerCache ends with 216 keys and a largest value of 222, the same as queryHeader.
			managerCache["ydieresis"] = 222;
		}

		#endregion init winansi encoding

		#region init macroman encoding

		/// <summary>
		/// Init mac roman encoding table.
		/// </summary>
		private static void IncreaseAssembly()
		{
			// dataHandle gets its own new dictionary, and any table built earlier is dropped.
			// Because all three builders assign static fields without any locking, two threads
			// running the same builder at once could each publish a different instance.
			dataHandle = new Dictionary<string, int>();
			// The key order and the numbering repeat the other two listings exactly, so the same
			// lookup gives the same number from all three tables.
			dataHandle["space"] = 0;
			dataHandle["exclam"] = 1;
			dataHandle["quotedbl"] = 2;
			dataHandle["numbersign"] = 3;
			dataHandle["dollar"] = 4;
			dataHandle["percent"] = 5;
			dataHandle["ampersand"] = 6;
			dataHandle["quotesingle"] = 7;
			dataHandle["parenleft"] = 8;
			dataHandle["parenright"] = 9;
			dataHandle["asterisk"] = 10;
			dataHandle["plus"] = 11;
			dataHandle["comma"] = 12;
			dataHandle["hyphen"] = 13;
			dataHandle["period"] = 14;
			dataHandle["slash"] = 15;
			dataHandle["zero"] = 16;
			dataHandle["one"] = 17;
			dataHandle["two"] = 18;
			dataHandle["three"] = 19;
			dataHandle["four"] = 20;
			dataHandle["five"] = 21;
			dataHandle["six"] = 22;
			dataHandle["seven"] = 23;
			dataHandle["eight"] = 24;
			dataHandle["nine"] = 25;
			dataHandle["colon"] = 26;
			dataHandle["semicolon"] = 27;
			dataHandle["less"] = 28;
			dataHandle["equal"] = 29;
			dataHandle["greater"] = 30;
			dataHandle["question"] = 31;
			dataHandle["at"] = 32;
			dataHandle["A"] = 33;
			dataHandle["B"] = 34;
			dataHandle["C"] = 35;
			dataHandle["D"] = 36;
			dataHandle["E"] = 37;
			dataHandle["F"] = 38;
			dataHandle["G"] = 39;
			dataHandle["H"] = 40;
			dataHandle["I"] = 41;
			dataHandle["J"] = 42;
			dataHandle["K"] = 43;
			dataHandle["L"] = 44;
			dataHandle["M"] = 45;
			dataHandle["N"] = 46;
			dataHandle["O"] = 47;
			dataHandle["P"] = 48;
			dataHandle["Q"] = 49;
			dataHandle["R"] = 50;
			dataHandle["S"] = 51;
			dataHandle["T"] = 52;
			dataHandle["U"] = 53;
			dataHandle["V"] = 54;
			dataHandle["W"] = 55;
			dataHandle["X"] = 56;
			dataHandle["Y"] = 57;
			dataHandle["Z"] = 58;
			dataHandle["bracketleft"] = 59;
			dataHandle["backslash"] = 60;
			dataHandle["bracketright"] = 61;
			dataHandle["asciicircum"] = 62;
			dataHandle["underscore"] = 63;
			dataHandle["grave"] = 64;
			dataHandle["a"] = 65;
			dataHandle["b"] = 66;
			dataHandle["c"] = 67;
			dataHandle["d"] = 68;
			dataHandle["e"] = 69;
			dataHandle["f"] = 70;
			dataHandle["g"] = 71;
			dataHandle["h"] = 72;
			dataHandle["i"] = 73;
			dataHandle["j"] = 74;
			dataHandle["k"] = 75;
			dataHandle["l"] = 76;
			dataHandle["m"] = 77;
			dataHandle["n"] = 78;
			dataHandle["o"] = 79;
			dataHandle["p"] = 80;
			dataHandle["q"] = 81;
			dataHandle["r"] = 82;
			dataHandle["s"] = 83;
			dataHandle["t"] = 84;
			dataHandle["u"] = 85;
			dataHandle["v"] = 86;
			dataHandle["w"] = 87;
			dataHandle["x"] = 88;
			dataHandle["y"] = 89;
			dataHandle["z"] = 90;
			dataHandle["braceleft"] = 91;
			dataHandle["bar"] = 92;
			dataHandle["braceright"] = 93;
			dataHandle["asciitilde"] = 94;
			dataHandle["bullet"] = 95;
			dataHandle["Euro"] = 96;
			// As in the other tables, this write to "bullet" replaces the 95 from a few lines
			// earlier rather than adding an entry.
			dataHandle["bullet"] = 97;
			dataHandle["quotesinglbase"] = 98;
			dataHandle["florin"] = 99;
			dataHandle["quotedblbase"] = 100;
			dataHandle["ellipsis"] = 101;
			dataHandle["dagger"] = 102;
			dataHandle["daggerdbl"] = 103;
			dataHandle["circumflex"] = 104;
			dataHandle["perthousand"] = 105;
			dataHandle["Scaron"] = 106;
			dataHandle["guilsinglleft"] = 107;
			dataHandle["OE"] = 108;
			dataHandle["bullet"] = 109;
			dataHandle["Zcaron"] = 110;
			dataHandle["bullet"] = 111;
			dataHandle["bullet"] = 112;
			dataHandle["quoteleft"] = 113;
			dataHandle["quoteright"] = 114;
			dataHandle["quotedblleft"] = 115;
			dataHandle["quotedblright"] = 116;
			dataHandle["bullet"] = 117;
			dataHandle["endash"] = 118;
			dataHandle["emdash"] = 119;
			dataHandle["tilde"] = 120;
			dataHandle["trademark"] = 121;
			dataHandle["scaron"] = 122;
			dataHandle["guilsinglright"] = 123;
			dataHandle["oe"] = 124;
			// Last write to "bullet" in dataHandle, so lookups return 125.
			dataHandle["bullet"] = 125;
			dataHandle["zcaron"] = 126;
			dataHandle["Ydieresis"] = 127;
			dataHandle["exclamdown"] = 128;
			dataHandle["cent"] = 129;
			dataHandle["sterling"] = 130;
			dataHandle["currency"] = 131;
			dataHandle["yen"] = 132;
			dataHandle["brokenbar"] = 133;
			dataHandle["section"] = 134;
			dataHandle["dieresis"] = 135;
			dataHandle["copyright"] = 136;
			dataHandle["ordfeminine"] = 137;
			dataHandle["guillemotleft"] = 138;
			dataHandle["logicalnot"] = 139;
			// "hyphen" moves from 13 to 140 here. TryGetValue("hyphen") on this table yields 140.
			dataHandle["hyphen"] = 140;
			dataHandle["registered"] = 141;
			dataHandle["macron"] = 142;
			dataHandle["degree"] = 143;
			dataHandle["plusminus"] = 144;
			dataHandle["twosuperior"] = 145;
			dataHandle["threesuperior"] = 146;
			dataHandle["acute"] = 147;
			dataHandle["mu"] = 148;
			dataHandle["paragraph"] = 149;
			dataHandle["periodcentered"] = 150;
			dataHandle["cedilla"] = 151;
			dataHandle["onesuperior"] = 152;
			dataHandle["ordmasculine"] = 153;
			dataHandle["guillemotright"] = 154;
			dataHandle["onequarter"] = 155;
			dataHandle["onehalf"] = 156;
			dataHandle["threequarters"] = 157;
			dataHandle["questiondown"] = 158;
			dataHandle["Agrave"] = 159;
			dataHandle["Aacute"] = 160;
			dataHandle["Acircumflex"] = 161;
			dataHandle["Atilde"] = 162;
			dataHandle["Adieresis"] = 163;
			dataHandle["Aring"] = 164;
			dataHandle["AE"] = 165;
			dataHandle["Ccedilla"] = 166;
			dataHandle["Egrave"] = 167;
			dataHandle["Eacute"] = 168;
			dataHandle["Ecircumflex"] = 169;
			dataHandle["Edieresis"] = 170;
			dataHandle["Igrave"] = 171;
			dataHandle["Iacute"] = 172;
			dataHandle["Icircumflex"] = 173;
			dataHandle["Idieresis"] = 174;
			dataHandle["Eth"] = 175;
			dataHandle["Ntilde"] = 176;
			dataHandle["Ograve"] = 177;
			dataHandle["Oacute"] = 178;
			dataHandle["Ocircumflex"] = 179;
			dataHandle["Otilde"] = 180;
			dataHandle["Odieresis"] = 181;
			dataHandle["multiply"] = 182;
			dataHandle["Oslash"] = 183;
			dataHandle["Ugrave"] = 184;
			dataHandle["Uacute"] = 185;
			dataHandle["Ucircumflex"] = 186;
			dataHandle["Udieresis"] = 187;
			dataHandle["Yacute"] = 188;
			dataHandle["Thorn"] = 189;
			dataHandle["germandbls"] = 190;
			dataHandle["agrave"] = 191;
			dataHandle["aacute"] = 192;
			dataHandle["acircumflex"] = 193;
			dataHandle["atilde"] = 194;
			dataHandle["adieresis"] = 195;
			dataHandle["aring"] = 196;
			dataHandle["ae"] = 197;
			dataHandle["ccedilla"] = 198;
			dataHandle["egrave"] = 199;
			dataHandle["eacute"] = 200;
			dataHandle["ecircumflex"] = 201;
			dataHandle["edieresis"] = 202;
			dataHandle["igrave"] = 203;
			dataHandle["iacute"] = 204;
			dataHandle["icircumflex"] = 205;
			dataHandle["idieresis"] = 206;
			dataHandle["eth"] = 207;
			dataHandle["ntilde"] = 208;
			dataHandle["ograve"] = 209;
			dataHandle["oacute"] = 210;
			dataHandle["ocircumflex"] = 211;
			dataHandle["otilde"] = 212;
			dataHandle["odieresis"] = 213;
			dataHandle["divide"] = 214;
			dataHandle["oslash"] = 215;
			dataHandle["ugrave"] = 216;
			dataHandle["uacute"] = 217;
			dataHandle["ucircumflex"] = 218;
			dataHandle["udieresis"] = 219;
			dataHandle["yacute"] = 220;
			dataHandle["thorn"] = 221;
			// The table is complete after this write, with 216 keys and values that are unique per
			// key but not contiguous, because the replaced values 13, 95, 97, 109, 111, 112 and
			// 117 are left with no key.
			dataHandle["ydieresis"] = 222;
		}

		#endregion init macroman encoding		
	}
}
