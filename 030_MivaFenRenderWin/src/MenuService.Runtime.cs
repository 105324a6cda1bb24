/*
 * Builds a static table that maps strings to small integer ids, giving the ids 0 through 222 in
 * source order. The single method ClearNetwork makes a new dictionary, stores it in the shared
 * field, and then fills it one entry at a time. Each key is the string that
 * BuilderDesigner.RebuildEmulator returns for an integer argument. Because the field is static,
 * every MenuService instance and any code in this partial class reads the same table. That table
 * exists only after ClearNetwork has run once.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Win {
	partial class MenuService : WindowTree
	{
		/// <summary>
		/// Shared lookup from string to id. It is null until ClearNetwork first runs, and each
		/// later call swaps in a new instance. Code that kept a reference to an earlier dictionary
		/// keeps seeing the old contents, not the rebuilt ones.
		/// </summary>
		static Dictionary<string, int> addressID;
		/// <summary>
		/// Rebuilds the table from scratch rather than adding to it, so calling it twice leaves the
		/// same contents as calling it once. Entries are written strictly in source order. Order
		/// matters because the dictionary indexer overwrites: if two lines produce the same key,
		/// the id written later is the one that stays.
		/// </summary>
		static void ClearNetwork()
		{
			// The new dictionary is placed in the field before any entry is added. It uses the
			// default string comparer, so keys match by exact, case-sensitive ordinal comparison
			// and not by culture rules.
			addressID = new Dictionary<string, int>();
			// Each line calls BuilderDesigner.RebuildEmulator once and stores the returned string
			// as the key, with the next id as the value. Using the indexer rather than Add means a
			// repeated key replaces the earlier value instead of throwing ArgumentException. A
			// null key would still throw ArgumentNullException and stop the rebuild with the table
			// only partly filled.
			addressID[BuilderDesigner.RebuildEmulator(30069)] = 0;
			addressID[BuilderDesigner.RebuildEmulator(30080)] = 1;
			addressID[BuilderDesigner.RebuildEmulator(30093)] = 2;
			addressID[BuilderDesigner.RebuildEmulator(30110)] = 3;
			addressID[BuilderDesigner.RebuildEmulator(30131)] = 4;
			addressID[BuilderDesigner.RebuildEmulator(30144)] = 5;
			addressID[BuilderDesigner.RebuildEmulator(30159)] = 6;
			addressID[BuilderDesigner.RebuildEmulator(30954)] = 7;
			addressID[BuilderDesigner.RebuildEmulator(30199)] = 8;
			addressID[BuilderDesigner.RebuildEmulator(30218)] = 9;
			addressID[BuilderDesigner.RebuildEmulator(30239)] = 10;
			addressID[BuilderDesigner.RebuildEmulator(30256)] = 11;
			addressID[BuilderDesigner.RebuildEmulator(30265)] = 12;
			// The argument 30276 is used here for id 13 and again further down for id 140. If
			// equal arguments give equal strings, the later line wins, so a lookup of that key
			// returns 140 and no entry is left holding 13.
			addressID[BuilderDesigner.RebuildEmulator(30276)] = 13;
			addressID[BuilderDesigner.RebuildEmulator(30289)] = 14;
			addressID[BuilderDesigner.RebuildEmulator(30302)] = 15;
			addressID[BuilderDesigner.RebuildEmulator(30313)] = 16;
			addressID[BuilderDesigner.RebuildEmulator(30322)] = 17;
			addressID[BuilderDesigner.RebuildEmulator(30329)] = 18;
			addressID[BuilderDesigner.RebuildEmulator(30336)] = 19;
			addressID[BuilderDesigner.RebuildEmulator(30347)] = 20;
			addressID[BuilderDesigner.RebuildEmulator(30356)] = 21;
			addressID[BuilderDesigner.RebuildEmulator(30365)] = 22;
			addressID[BuilderDesigner.RebuildEmulator(30372)] = 23;
			addressID[BuilderDesigner.RebuildEmulator(30383)] = 24;
			addressID[BuilderDesigner.RebuildEmulator(30394)] = 25;
			addressID[BuilderDesigner.RebuildEmulator(30403)] = 26;
			addressID[BuilderDesigner.RebuildEmulator(30414)] = 27;
			addressID[BuilderDesigner.RebuildEmulator(30433)] = 28;
			addressID[BuilderDesigner.RebuildEmulator(30442)] = 29;
			addressID[BuilderDesigner.RebuildEmulator(30453)] = 30;
			addressID[BuilderDesigner.RebuildEmulator(30468)] = 31;
			addressID[BuilderDesigner.RebuildEmulator(30485)] = 32;
			addressID[BuilderDesigner.RebuildEmulator(30490)] = 33;
			// From this line the arguments rise by exactly three per line for a long run, and the
			// ids rise by one per line. The ids are literals, not computed, so editing one line
			// never renumbers the others.
			addressID[BuilderDesigner.RebuildEmulator(30493)] = 34;
			addressID[BuilderDesigner.RebuildEmulator(30496)] = 35;
			addressID[BuilderDesigner.RebuildEmulator(30499)] = 36;
			addressID[BuilderDesigner.RebuildEmulator(30502)] = 37;
			addressID[BuilderDesigner.RebuildEmulator(30505)] = 38;
			addressID[BuilderDesigner.RebuildEmulator(30508)] = 39;
			addressID[BuilderDesigner.RebuildEmulator(30511)] = 40;
			addressID[BuilderDesigner.RebuildEmulator(30514)] = 41;
			addressID[BuilderDesigner.RebuildEmulator(30517)] = 42;
			addressID[BuilderDesigner.RebuildEmulator(30520)] = 43;
			addressID[BuilderDesigner.RebuildEmulator(30523)] = 44;
			addressID[BuilderDesigner.RebuildEmulator(30526)] = 45;
			addressID[BuilderDesigner.RebuildEmulator(30529)] = 46;
			addressID[BuilderDesigner.RebuildEmulator(30532)] = 47;
			addressID[BuilderDesigner.RebuildEmulator(30535)] = 48;
			addressID[BuilderDesigner.RebuildEmulator(30538)] = 49;
			addressID[BuilderDesigner.RebuildEmulator(30541)] = 50;
			addressID[BuilderDesigner.RebuildEmulator(30544)] = 51;
			addressID[BuilderDesigner.RebuildEmulator(30547)] = 52;
			addressID[BuilderDesigner.RebuildEmulator(30550)] = 53;
			addressID[BuilderDesigner.RebuildEmulator(30553)] = 54;
			addressID[BuilderDesigner.RebuildEmulator(30556)] = 55;
			addressID[BuilderDesigner.RebuildEmulator(30559)] = 56;
			addressID[BuilderDesigner.RebuildEmulator(30562)] = 57;
			addressID[BuilderDesigner.RebuildEmulator(30565)] = 58;
			addressID[BuilderDesigner.RebuildEmulator(30568)] = 59;
			addressID[BuilderDesigner.RebuildEmulator(30591)] = 60;
			addressID[BuilderDesigner.RebuildEmulator(30610)] = 61;
			addressID[BuilderDesigner.RebuildEmulator(30635)] = 62;
			addressID[BuilderDesigner.RebuildEmulator(30658)] = 63;
			addressID[BuilderDesigner.RebuildEmulator(31376)] = 64;
			addressID[BuilderDesigner.RebuildEmulator(30698)] = 65;
			addressID[BuilderDesigner.RebuildEmulator(30701)] = 66;
			addressID[BuilderDesigner.RebuildEmulator(30704)] = 67;
			// The ids do not depend on the size or order of the arguments. This line has a much
			// smaller argument than its neighbours, yet its id still follows on from the line
			// before.
			addressID[BuilderDesigner.RebuildEmulator(28812)] = 68;
			addressID[BuilderDesigner.RebuildEmulator(30707)] = 69;
			addressID[BuilderDesigner.RebuildEmulator(30710)] = 70;
			addressID[BuilderDesigner.RebuildEmulator(29210)] = 71;
			addressID[BuilderDesigner.RebuildEmulator(30713)] = 72;
			addressID[BuilderDesigner.RebuildEmulator(30716)] = 73;
			addressID[BuilderDesigner.RebuildEmulator(30719)] = 74;
			addressID[BuilderDesigner.RebuildEmulator(30722)] = 75;
			addressID[BuilderDesigner.RebuildEmulator(30725)] = 76;
			addressID[BuilderDesigner.RebuildEmulator(30728)] = 77;
			addressID[BuilderDesigner.RebuildEmulator(30731)] = 78;
			addressID[BuilderDesigner.RebuildEmulator(30734)] = 79;
			addressID[BuilderDesigner.RebuildEmulator(30737)] = 80;
			addressID[BuilderDesigner.RebuildEmulator(30740)] = 81;
			addressID[BuilderDesigner.RebuildEmulator(30743)] = 82;
			addressID[BuilderDesigner.RebuildEmulator(30746)] = 83;
			addressID[BuilderDesigner.RebuildEmulator(30749)] = 84;
			addressID[BuilderDesigner.RebuildEmulator(30752)] = 85;
			addressID[BuilderDesigner.RebuildEmulator(30755)] = 86;
			addressID[BuilderDesigner.RebuildEmulator(30758)] = 87;
			addressID[BuilderDesigner.RebuildEmulator(30761)] = 88;
			addressID[BuilderDesigner.RebuildEmulator(30764)] = 89;
			addressID[BuilderDesigner.RebuildEmulator(30767)] = 90;
			addressID[BuilderDesigner.RebuildEmulator(30770)] = 91;
			addressID[BuilderDesigner.RebuildEmulator(30789)] = 92;
			addressID[BuilderDesigner.RebuildEmulator(30796)] = 93;
			addressID[BuilderDesigner.RebuildEmulator(30817)] = 94;
			// The argument 31188 first appears here for id 95 and is reused for ids 97, 109, 111,
			// 112, 117 and 125. Each reuse overwrites the previous value under the same key, so
			// with equal strings the key ends mapped to 125. None of the ids 95, 97, 109, 111, 112
			// or 117 then survives as a value.
			addressID[BuilderDesigner.RebuildEmulator(31188)] = 95;
			addressID[BuilderDesigner.RebuildEmulator(37162)] = 96;
			// A repeat of the argument for id 95. Under the overwrite rule, this entry replaces
			// that value with 97 until a later repeat replaces it again.
			addressID[BuilderDesigner.RebuildEmulator(31188)] = 97;
			addressID[BuilderDesigner.RebuildEmulator(31201)] = 98;
			addressID[BuilderDesigner.RebuildEmulator(30909)] = 99;
			addressID[BuilderDesigner.RebuildEmulator(31230)] = 100;
			addressID[BuilderDesigner.RebuildEmulator(31311)] = 101;
			addressID[BuilderDesigner.RebuildEmulator(31108)] = 102;
			addressID[BuilderDesigner.RebuildEmulator(31121)] = 103;
			addressID[BuilderDesigner.RebuildEmulator(31398)] = 104;
			addressID[BuilderDesigner.RebuildEmulator(31328)] = 105;
			addressID[BuilderDesigner.RebuildEmulator(32422)] = 106;
			addressID[BuilderDesigner.RebuildEmulator(31029)] = 107;
			addressID[BuilderDesigner.RebuildEmulator(31630)] = 108;
			addressID[BuilderDesigner.RebuildEmulator(31188)] = 109;
			addressID[BuilderDesigner.RebuildEmulator(32535)] = 110;
			addressID[BuilderDesigner.RebuildEmulator(31188)] = 111;
			addressID[BuilderDesigner.RebuildEmulator(31188)] = 112;
			addressID[BuilderDesigner.RebuildEmulator(30679)] = 113;
			addressID[BuilderDesigner.RebuildEmulator(30178)] = 114;
			addressID[BuilderDesigner.RebuildEmulator(30977)] = 115;
			addressID[BuilderDesigner.RebuildEmulator(31255)] = 116;
			// Another repeat of 31188. After this line the key holds 117; the last repeat, further
			// down, moves it to 125.
			addressID[BuilderDesigner.RebuildEmulator(31188)] = 117;
			addressID[BuilderDesigner.RebuildEmulator(31095)] = 118;
			addressID[BuilderDesigner.RebuildEmulator(31563)] = 119;
			addressID[BuilderDesigner.RebuildEmulator(31419)] = 120;
			addressID[BuilderDesigner.RebuildEmulator(31783)] = 121;
			addressID[BuilderDesigner.RebuildEmulator(32887)] = 122;
			addressID[BuilderDesigner.RebuildEmulator(31056)] = 123;
			addressID[BuilderDesigner.RebuildEmulator(31708)] = 124;
			// The final use of 31188, so this id, 125, is the value that key keeps once the method
			// ends.
			addressID[BuilderDesigner.RebuildEmulator(31188)] = 125;
			addressID[BuilderDesigner.RebuildEmulator(33000)] = 126;
			addressID[BuilderDesigner.RebuildEmulator(32516)] = 127;
			addressID[BuilderDesigner.RebuildEmulator(30838)] = 128;
			addressID[BuilderDesigner.RebuildEmulator(30859)] = 129;
			addressID[BuilderDesigner.RebuildEmulator(30868)] = 130;
			addressID[BuilderDesigner.RebuildEmulator(30937)] = 131;
			addressID[BuilderDesigner.RebuildEmulator(30902)] = 132;
			addressID[BuilderDesigner.RebuildEmulator(31888)] = 133;
			addressID[BuilderDesigner.RebuildEmulator(30922)] = 134;
			addressID[BuilderDesigner.RebuildEmulator(31473)] = 135;
			addressID[BuilderDesigner.RebuildEmulator(32064)] = 136;
			addressID[BuilderDesigner.RebuildEmulator(31581)] = 137;
			addressID[BuilderDesigner.RebuildEmulator(31002)] = 138;
			addressID[BuilderDesigner.RebuildEmulator(31757)] = 139;
			// The second use of 30276, which replaces the value 13 set earlier with 140.
			addressID[BuilderDesigner.RebuildEmulator(30276)] = 140;
			addressID[BuilderDesigner.RebuildEmulator(31981)] = 141;
			addressID[BuilderDesigner.RebuildEmulator(31430)] = 142;
			addressID[BuilderDesigner.RebuildEmulator(31907)] = 143;
			addressID[BuilderDesigner.RebuildEmulator(31824)] = 144;
			addressID[BuilderDesigner.RebuildEmulator(31958)] = 145;
			addressID[BuilderDesigner.RebuildEmulator(32037)] = 146;
			addressID[BuilderDesigner.RebuildEmulator(31387)] = 147;
			addressID[BuilderDesigner.RebuildEmulator(31778)] = 148;
			addressID[BuilderDesigner.RebuildEmulator(31169)] = 149;
			addressID[BuilderDesigner.RebuildEmulator(31140)] = 150;
			addressID[BuilderDesigner.RebuildEmulator(31499)] = 151;
			addressID[BuilderDesigner.RebuildEmulator(31734)] = 152;
			addressID[BuilderDesigner.RebuildEmulator(31635)] = 153;
			addressID[BuilderDesigner.RebuildEmulator(31282)] = 154;
			addressID[BuilderDesigner.RebuildEmulator(31854)] = 155;
			addressID[BuilderDesigner.RebuildEmulator(31809)] = 156;
			addressID[BuilderDesigner.RebuildEmulator(31931)] = 157;
			addressID[BuilderDesigner.RebuildEmulator(31351)] = 158;
			addressID[BuilderDesigner.RebuildEmulator(32138)] = 159;
			addressID[BuilderDesigner.RebuildEmulator(32083)] = 160;
			addressID[BuilderDesigner.RebuildEmulator(32096)] = 161;
			addressID[BuilderDesigner.RebuildEmulator(32162)] = 162;
			addressID[BuilderDesigner.RebuildEmulator(32119)] = 163;
			addressID[BuilderDesigner.RebuildEmulator(32151)] = 164;
			addressID[BuilderDesigner.RebuildEmulator(31576)] = 165;
			addressID[BuilderDesigner.RebuildEmulator(32175)] = 166;
			addressID[BuilderDesigner.RebuildEmulator(32247)] = 167;
			addressID[BuilderDesigner.RebuildEmulator(32192)] = 168;
			addressID[BuilderDesigner.RebuildEmulator(32205)] = 169;
			addressID[BuilderDesigner.RebuildEmulator(32228)] = 170;
			addressID[BuilderDesigner.RebuildEmulator(32315)] = 171;
			addressID[BuilderDesigner.RebuildEmulator(32260)] = 172;
			addressID[BuilderDesigner.RebuildEmulator(32273)] = 173;
			addressID[BuilderDesigner.RebuildEmulator(32296)] = 174;
			addressID[BuilderDesigner.RebuildEmulator(31802)] = 175;
			addressID[BuilderDesigner.RebuildEmulator(32328)] = 176;
			addressID[BuilderDesigner.RebuildEmulator(32396)] = 177;
			addressID[BuilderDesigner.RebuildEmulator(32341)] = 178;
			addressID[BuilderDesigner.RebuildEmulator(32354)] = 179;
			addressID[BuilderDesigner.RebuildEmulator(32409)] = 180;
			addressID[BuilderDesigner.RebuildEmulator(32377)] = 181;
			// Arguments in this part of the method come back to lower values between higher ones,
			// for example 32020 after 32377. Lookups are by string only, so this order has no
			// effect on results beyond the overwrite rule.
			addressID[BuilderDesigner.RebuildEmulator(32020)] = 182;
			addressID[BuilderDesigner.RebuildEmulator(31617)] = 183;
			addressID[BuilderDesigner.RebuildEmulator(32490)] = 184;
			addressID[BuilderDesigner.RebuildEmulator(32435)] = 185;
			addressID[BuilderDesigner.RebuildEmulator(32448)] = 186;
			addressID[BuilderDesigner.RebuildEmulator(32471)] = 187;
			addressID[BuilderDesigner.RebuildEmulator(32503)] = 188;
			addressID[BuilderDesigner.RebuildEmulator(31843)] = 189;
			addressID[BuilderDesigner.RebuildEmulator(31713)] = 190;
			addressID[BuilderDesigner.RebuildEmulator(32603)] = 191;
			addressID[BuilderDesigner.RebuildEmulator(32548)] = 192;
			addressID[BuilderDesigner.RebuildEmulator(32561)] = 193;
			addressID[BuilderDesigner.RebuildEmulator(32627)] = 194;
			addressID[BuilderDesigner.RebuildEmulator(32584)] = 195;
			addressID[BuilderDesigner.RebuildEmulator(32616)] = 196;
			addressID[BuilderDesigner.RebuildEmulator(31660)] = 197;
			addressID[BuilderDesigner.RebuildEmulator(32640)] = 198;
			addressID[BuilderDesigner.RebuildEmulator(32712)] = 199;
			addressID[BuilderDesigner.RebuildEmulator(32657)] = 200;
			addressID[BuilderDesigner.RebuildEmulator(32670)] = 201;
			addressID[BuilderDesigner.RebuildEmulator(32693)] = 202;
			addressID[BuilderDesigner.RebuildEmulator(32780)] = 203;
			addressID[BuilderDesigner.RebuildEmulator(32725)] = 204;
			addressID[BuilderDesigner.RebuildEmulator(32738)] = 205;
			addressID[BuilderDesigner.RebuildEmulator(32761)] = 206;
			addressID[BuilderDesigner.RebuildEmulator(32013)] = 207;
			addressID[BuilderDesigner.RebuildEmulator(32793)] = 208;
			addressID[BuilderDesigner.RebuildEmulator(32861)] = 209;
			addressID[BuilderDesigner.RebuildEmulator(32806)] = 210;
			addressID[BuilderDesigner.RebuildEmulator(32819)] = 211;
			addressID[BuilderDesigner.RebuildEmulator(32874)] = 212;
			addressID[BuilderDesigner.RebuildEmulator(32842)] = 213;
			addressID[BuilderDesigner.RebuildEmulator(31875)] = 214;
			addressID[BuilderDesigner.RebuildEmulator(31695)] = 215;
			addressID[BuilderDesigner.RebuildEmulator(32955)] = 216;
			addressID[BuilderDesigner.RebuildEmulator(32900)] = 217;
			addressID[BuilderDesigner.RebuildEmulator(32913)] = 218;
			addressID[BuilderDesigner.RebuildEmulator(32936)] = 219;
			addressID[BuilderDesigner.RebuildEmulator(32968)] = 220;
			addressID[BuilderDesigner.RebuildEmulator(31920)] = 221;
			// The last entry gives 222, the highest id. If equal arguments yield equal strings,
			// the seven repeated arguments leave at most 216 distinct keys, even though 223 ids
			// are written. Fewer keys result if different arguments also happen to return equal
			// strings. An entry added after this line would take 223 to keep the run of ids
			// unbroken.
			addressID[BuilderDesigner.RebuildEmulator(32981)] = 222;
		}
	}
}
