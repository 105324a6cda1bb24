/*
 * Builds a static lookup table that turns strings into small integer codes. DisposeSymbol replaces
 * queryCache with a new dictionary and then makes 223 indexer assignments. Each assignment pairs
 * the string that BuilderDesigner.RebuildEmulator returns for an integer argument with the next
 * value from 0 to 222, in order of appearance. Code that reads queryCache afterwards turns one of
 * those strings into its code with a single hash lookup. Because every write goes through the
 * indexer, a string produced more than once keeps only the last code given to it.
 */
namespace MivaFen.Render.Win
{
	using System.Collections.Generic;

	internal partial class MenuService : WindowTree
	{
		/// <summary>
		/// Takes no input and returns nothing; its only effect is on the static queryCache field.
		/// Calling it again repeats every assignment into a fresh dictionary, so entries added to
		/// the previous instance in between are dropped rather than merged.
		/// </summary>
		private static void DisposeSymbol()
		{
			// A new instance is created instead of clearing the old one, so any code still holding
			// a reference to the previous dictionary keeps seeing the old contents. No comparer is
			// passed, so keys match by exact, case-sensitive ordinal string equality.
			queryCache = new Dictionary<string, int>();
			// Each statement computes its key first and then stores the value through the indexer
			// setter. Unlike Add, the setter does not throw on a repeated key; it overwrites the
			// stored value. A null key would throw ArgumentNullException and leave queryCache
			// partly filled. Example: the string from RebuildEmulator(30069) maps to 0, and the
			// one from RebuildEmulator(30080) maps to 1.
			queryCache[BuilderDesigner.RebuildEmulator(30069)] = 0;
			queryCache[BuilderDesigner.RebuildEmulator(30080)] = 1;
			queryCache[BuilderDesigner.RebuildEmulator(30093)] = 2;
			queryCache[BuilderDesigner.RebuildEmulator(30110)] = 3;
			queryCache[BuilderDesigner.RebuildEmulator(30131)] = 4;
			queryCache[BuilderDesigner.RebuildEmulator(30144)] = 5;
			queryCache[BuilderDesigner.RebuildEmulator(30159)] = 6;
			// The stored value keeps rising by exactly one per statement even where the argument
			// breaks the ascending order of its neighbours, as here. The code assigned depends
			// only on the statement's position in the sequence, not on the argument.
			queryCache[BuilderDesigner.RebuildEmulator(30954)] = 7;
			queryCache[BuilderDesigner.RebuildEmulator(30199)] = 8;
			queryCache[BuilderDesigner.RebuildEmulator(30218)] = 9;
			queryCache[BuilderDesigner.RebuildEmulator(30239)] = 10;
			queryCache[BuilderDesigner.RebuildEmulator(30256)] = 11;
			queryCache[BuilderDesigner.RebuildEmulator(30265)] = 12;
			// The argument 30276 is used again further down, with value 140. If both calls return
			// equal strings, this entry is overwritten and a lookup of that string gives 140; the
			// value 13 is then held by no key.
			queryCache[BuilderDesigner.RebuildEmulator(30276)] = 13;
			queryCache[BuilderDesigner.RebuildEmulator(30289)] = 14;
			queryCache[BuilderDesigner.RebuildEmulator(30302)] = 15;
			queryCache[BuilderDesigner.RebuildEmulator(30313)] = 16;
			queryCache[BuilderDesigner.RebuildEmulator(30322)] = 17;
			queryCache[BuilderDesigner.RebuildEmulator(30329)] = 18;
			queryCache[BuilderDesigner.RebuildEmulator(30336)] = 19;
			queryCache[BuilderDesigner.RebuildEmulator(30347)] = 20;
			queryCache[BuilderDesigner.RebuildEmulator(30356)] = 21;
			queryCache[BuilderDesigner.RebuildEmulator(30365)] = 22;
			queryCache[BuilderDesigner.RebuildEmulator(30372)] = 23;
			queryCache[BuilderDesigner.RebuildEmulator(30383)] = 24;
			queryCache[BuilderDesigner.RebuildEmulator(30394)] = 25;
			queryCache[BuilderDesigner.RebuildEmulator(30403)] = 26;
			queryCache[BuilderDesigner.RebuildEmulator(30414)] = 27;
			queryCache[BuilderDesigner.RebuildEmulator(30433)] = 28;
			queryCache[BuilderDesigner.RebuildEmulator(30442)] = 29;
			queryCache[BuilderDesigner.RebuildEmulator(30453)] = 30;
			queryCache[BuilderDesigner.RebuildEmulator(30468)] = 31;
			queryCache[BuilderDesigner.RebuildEmulator(30485)] = 32;
			queryCache[BuilderDesigner.RebuildEmulator(30490)] = 33;
			queryCache[BuilderDesigner.RebuildEmulator(30493)] = 34;
			queryCache[BuilderDesigner.RebuildEmulator(30496)] = 35;
			queryCache[BuilderDesigner.RebuildEmulator(30499)] = 36;
			queryCache[BuilderDesigner.RebuildEmulator(30502)] = 37;
			queryCache[BuilderDesigner.RebuildEmulator(30505)] = 38;
			queryCache[BuilderDesigner.RebuildEmulator(30508)] = 39;
			queryCache[BuilderDesigner.RebuildEmulator(30511)] = 40;
			queryCache[BuilderDesigner.RebuildEmulator(30514)] = 41;
			queryCache[BuilderDesigner.RebuildEmulator(30517)] = 42;
			queryCache[BuilderDesigner.RebuildEmulator(30520)] = 43;
			queryCache[BuilderDesigner.RebuildEmulator(30523)] = 44;
			queryCache[BuilderDesigner.RebuildEmulator(30526)] = 45;
			queryCache[BuilderDesigner.RebuildEmulator(30529)] = 46;
			queryCache[BuilderDesigner.RebuildEmulator(30532)] = 47;
			queryCache[BuilderDesigner.RebuildEmulator(30535)] = 48;
			queryCache[BuilderDesigner.RebuildEmulator(30538)] = 49;
			queryCache[BuilderDesigner.RebuildEmulator(30541)] = 50;
			queryCache[BuilderDesigner.RebuildEmulator(30544)] = 51;
			queryCache[BuilderDesigner.RebuildEmulator(30547)] = 52;
			queryCache[BuilderDesigner.RebuildEmulator(30550)] = 53;
			queryCache[BuilderDesigner.RebuildEmulator(30553)] = 54;
			queryCache[BuilderDesigner.RebuildEmulator(30556)] = 55;
			queryCache[BuilderDesigner.RebuildEmulator(30559)] = 56;
			queryCache[BuilderDesigner.RebuildEmulator(30562)] = 57;
			queryCache[BuilderDesigner.RebuildEmulator(30565)] = 58;
			queryCache[BuilderDesigner.RebuildEmulator(30568)] = 59;
			queryCache[BuilderDesigner.RebuildEmulator(30591)] = 60;
			queryCache[BuilderDesigner.RebuildEmulator(30610)] = 61;
			queryCache[BuilderDesigner.RebuildEmulator(30635)] = 62;
			queryCache[BuilderDesigner.RebuildEmulator(30658)] = 63;
			queryCache[BuilderDesigner.RebuildEmulator(31376)] = 64;
			queryCache[BuilderDesigner.RebuildEmulator(30698)] = 65;
			queryCache[BuilderDesigner.RebuildEmulator(30701)] = 66;
			queryCache[BuilderDesigner.RebuildEmulator(30704)] = 67;
			queryCache[BuilderDesigner.RebuildEmulator(28812)] = 68;
			queryCache[BuilderDesigner.RebuildEmulator(30707)] = 69;
			queryCache[BuilderDesigner.RebuildEmulator(30710)] = 70;
			queryCache[BuilderDesigner.RebuildEmulator(29210)] = 71;
			queryCache[BuilderDesigner.RebuildEmulator(30713)] = 72;
			queryCache[BuilderDesigner.RebuildEmulator(30716)] = 73;
			queryCache[BuilderDesigner.RebuildEmulator(30719)] = 74;
			queryCache[BuilderDesigner.RebuildEmulator(30722)] = 75;
			queryCache[BuilderDesigner.RebuildEmulator(30725)] = 76;
			queryCache[BuilderDesigner.RebuildEmulator(30728)] = 77;
			queryCache[BuilderDesigner.RebuildEmulator(30731)] = 78;
			queryCache[BuilderDesigner.RebuildEmulator(30734)] = 79;
			queryCache[BuilderDesigner.RebuildEmulator(30737)] = 80;
			queryCache[BuilderDesigner.RebuildEmulator(30740)] = 81;
			queryCache[BuilderDesigner.RebuildEmulator(30743)] = 82;
			queryCache[BuilderDesigner.RebuildEmulator(30746)] = 83;
			queryCache[BuilderDesigner.RebuildEmulator(30749)] = 84;
			queryCache[BuilderDesigner.RebuildEmulator(30752)] = 85;
			queryCache[BuilderDesigner.RebuildEmulator(30755)] = 86;
			queryCache[BuilderDesigner.RebuildEmulator(30758)] = 87;
			queryCache[BuilderDesigner.RebuildEmulator(30761)] = 88;
			queryCache[BuilderDesigner.RebuildEmulator(30764)] = 89;
			queryCache[BuilderDesigner.RebuildEmulator(30767)] = 90;
			queryCache[BuilderDesigner.RebuildEmulator(30770)] = 91;
			queryCache[BuilderDesigner.RebuildEmulator(30789)] = 92;
			queryCache[BuilderDesigner.RebuildEmulator(30796)] = 93;
			queryCache[BuilderDesigner.RebuildEmulator(30817)] = 94;
			// The argument 31188 appears seven times, with values 95, 97, 109, 111, 112, 117 and
			// 125, and no other statement assigns those values. If every call with 31188 yields
			// the same string, that key finally maps to 125, and codes 95, 97, 109, 111, 112 and
			// 117 can never come back from a lookup.
			queryCache[BuilderDesigner.RebuildEmulator(31188)] = 95;
			queryCache[BuilderDesigner.RebuildEmulator(37162)] = 96;
			// This is the second write with 31188. When the two calls return equal strings, it
			// replaces the 95 stored just above with 97.
			queryCache[BuilderDesigner.RebuildEmulator(31188)] = 97;
			queryCache[BuilderDesigner.RebuildEmulator(31201)] = 98;
			queryCache[BuilderDesigner.RebuildEmulator(30909)] = 99;
			queryCache[BuilderDesigner.RebuildEmulator(31230)] = 100;
			queryCache[BuilderDesigner.RebuildEmulator(31311)] = 101;
			queryCache[BuilderDesigner.RebuildEmulator(31108)] = 102;
			queryCache[BuilderDesigner.RebuildEmulator(31121)] = 103;
			queryCache[BuilderDesigner.RebuildEmulator(31398)] = 104;
			queryCache[BuilderDesigner.RebuildEmulator(31328)] = 105;
			queryCache[BuilderDesigner.RebuildEmulator(32422)] = 106;
			queryCache[BuilderDesigner.RebuildEmulator(31029)] = 107;
			queryCache[BuilderDesigner.RebuildEmulator(31630)] = 108;
			queryCache[BuilderDesigner.RebuildEmulator(31188)] = 109;
			queryCache[BuilderDesigner.RebuildEmulator(32535)] = 110;
			queryCache[BuilderDesigner.RebuildEmulator(31188)] = 111;
			// These are two consecutive writes with the same argument. With equal results, the
			// value 111 lasts only until the next statement stores 112 in its place.
			queryCache[BuilderDesigner.RebuildEmulator(31188)] = 112;
			queryCache[BuilderDesigner.RebuildEmulator(30679)] = 113;
			queryCache[BuilderDesigner.RebuildEmulator(30178)] = 114;
			queryCache[BuilderDesigner.RebuildEmulator(30977)] = 115;
			queryCache[BuilderDesigner.RebuildEmulator(31255)] = 116;
			queryCache[BuilderDesigner.RebuildEmulator(31188)] = 117;
			queryCache[BuilderDesigner.RebuildEmulator(31095)] = 118;
			queryCache[BuilderDesigner.RebuildEmulator(31563)] = 119;
			queryCache[BuilderDesigner.RebuildEmulator(31419)] = 120;
			queryCache[BuilderDesigner.RebuildEmulator(31783)] = 121;
			queryCache[BuilderDesigner.RebuildEmulator(32887)] = 122;
			queryCache[BuilderDesigner.RebuildEmulator(31056)] = 123;
			queryCache[BuilderDesigner.RebuildEmulator(31708)] = 124;
			// This is the last of the seven writes with 31188. Its value, 125, is the one a lookup
			// of that string returns whenever all of those calls agree.
			queryCache[BuilderDesigner.RebuildEmulator(31188)] = 125;
			queryCache[BuilderDesigner.RebuildEmulator(33000)] = 126;
			queryCache[BuilderDesigner.RebuildEmulator(32516)] = 127;
			queryCache[BuilderDesigner.RebuildEmulator(30838)] = 128;
			queryCache[BuilderDesigner.RebuildEmulator(30859)] = 129;
			queryCache[BuilderDesigner.RebuildEmulator(30868)] = 130;
			queryCache[BuilderDesigner.RebuildEmulator(30937)] = 131;
			queryCache[BuilderDesigner.RebuildEmulator(30902)] = 132;
			queryCache[BuilderDesigner.RebuildEmulator(31888)] = 133;
			queryCache[BuilderDesigner.RebuildEmulator(30922)] = 134;
			queryCache[BuilderDesigner.RebuildEmulator(31473)] = 135;
			queryCache[BuilderDesigner.RebuildEmulator(32064)] = 136;
			queryCache[BuilderDesigner.RebuildEmulator(31581)] = 137;
			queryCache[BuilderDesigner.RebuildEmulator(31002)] = 138;
			queryCache[BuilderDesigner.RebuildEmulator(31757)] = 139;
			// Repeats the argument of the entry given value 13. Because it comes later, this
			// assignment decides the stored value, 140, whenever both calls return equal strings.
			queryCache[BuilderDesigner.RebuildEmulator(30276)] = 140;
			queryCache[BuilderDesigner.RebuildEmulator(31981)] = 141;
			queryCache[BuilderDesigner.RebuildEmulator(31430)] = 142;
			queryCache[BuilderDesigner.RebuildEmulator(31907)] = 143;
			queryCache[BuilderDesigner.RebuildEmulator(31824)] = 144;
			queryCache[BuilderDesigner.RebuildEmulator(31958)] = 145;
			queryCache[BuilderDesigner.RebuildEmulator(32037)] = 146;
			queryCache[BuilderDesigner.RebuildEmulator(31387)] = 147;
			queryCache[BuilderDesigner.RebuildEmulator(31778)] = 148;
			queryCache[BuilderDesigner.RebuildEmulator(31169)] = 149;
			queryCache[BuilderDesigner.RebuildEmulator(31140)] = 150;
			queryCache[BuilderDesigner.RebuildEmulator(31499)] = 151;
			queryCache[BuilderDesigner.RebuildEmulator(31734)] = 152;
			queryCache[BuilderDesigner.RebuildEmulator(31635)] = 153;
			queryCache[BuilderDesigner.RebuildEmulator(31282)] = 154;
			queryCache[BuilderDesigner.RebuildEmulator(31854)] = 155;
			queryCache[BuilderDesigner.RebuildEmulator(31809)] = 156;
			queryCache[BuilderDesigner.RebuildEmulator(31931)] = 157;
			queryCache[BuilderDesigner.RebuildEmulator(31351)] = 158;
			// Values are literals, not a running counter, so inserting or removing a statement
			// shifts no other code. A newly inserted statement needs a value not already taken to
			// keep each code tied to a single key.
			queryCache[BuilderDesigner.RebuildEmulator(32138)] = 159;
			queryCache[BuilderDesigner.RebuildEmulator(32083)] = 160;
			queryCache[BuilderDesigner.RebuildEmulator(32096)] = 161;
			queryCache[BuilderDesigner.RebuildEmulator(32162)] = 162;
			queryCache[BuilderDesigner.RebuildEmulator(32119)] = 163;
			queryCache[BuilderDesigner.RebuildEmulator(32151)] = 164;
			queryCache[BuilderDesigner.RebuildEmulator(31576)] = 165;
			queryCache[BuilderDesigner.RebuildEmulator(32175)] = 166;
			queryCache[BuilderDesigner.RebuildEmulator(32247)] = 167;
			queryCache[BuilderDesigner.RebuildEmulator(32192)] = 168;
			queryCache[BuilderDesigner.RebuildEmulator(32205)] = 169;
			queryCache[BuilderDesigner.RebuildEmulator(32228)] = 170;
			queryCache[BuilderDesigner.RebuildEmulator(32315)] = 171;
			queryCache[BuilderDesigner.RebuildEmulator(32260)] = 172;
			queryCache[BuilderDesigner.RebuildEmulator(32273)] = 173;
			queryCache[BuilderDesigner.RebuildEmulator(32296)] = 174;
			queryCache[BuilderDesigner.RebuildEmulator(31802)] = 175;
			queryCache[BuilderDesigner.RebuildEmulator(32328)] = 176;
			queryCache[BuilderDesigner.RebuildEmulator(32396)] = 177;
			queryCache[BuilderDesigner.RebuildEmulator(32341)] = 178;
			queryCache[BuilderDesigner.RebuildEmulator(32354)] = 179;
			queryCache[BuilderDesigner.RebuildEmulator(32409)] = 180;
			queryCache[BuilderDesigner.RebuildEmulator(32377)] = 181;
			queryCache[BuilderDesigner.RebuildEmulator(32020)] = 182;
			queryCache[BuilderDesigner.RebuildEmulator(31617)] = 183;
			queryCache[BuilderDesigner.RebuildEmulator(32490)] = 184;
			queryCache[BuilderDesigner.RebuildEmulator(32435)] = 185;
			queryCache[BuilderDesigner.RebuildEmulator(32448)] = 186;
			queryCache[BuilderDesigner.RebuildEmulator(32471)] = 187;
			queryCache[BuilderDesigner.RebuildEmulator(32503)] = 188;
			queryCache[BuilderDesigner.RebuildEmulator(31843)] = 189;
			queryCache[BuilderDesigner.RebuildEmulator(31713)] = 190;
			queryCache[BuilderDesigner.RebuildEmulator(32603)] = 191;
			queryCache[BuilderDesigner.RebuildEmulator(32548)] = 192;
			queryCache[BuilderDesigner.RebuildEmulator(32561)] = 193;
			queryCache[BuilderDesigner.RebuildEmulator(32627)] = 194;
			queryCache[BuilderDesigner.RebuildEmulator(32584)] = 195;
			queryCache[BuilderDesigner.RebuildEmulator(32616)] = 196;
			queryCache[BuilderDesigner.RebuildEmulator(31660)] = 197;
			queryCache[BuilderDesigner.RebuildEmulator(32640)] = 198;
			queryCache[BuilderDesigner.RebuildEmulator(32712)] = 199;
			queryCache[BuilderDesigner.RebuildEmulator(32657)] = 200;
			queryCache[BuilderDesigner.RebuildEmulator(32670)] = 201;
			queryCache[BuilderDesigner.RebuildEmulator(32693)] = 202;
			queryCache[BuilderDesigner.RebuildEmulator(32780)] = 203;
			queryCache[BuilderDesigner.RebuildEmulator(32725)] = 204;
			queryCache[BuilderDesigner.RebuildEmulator(32738)] = 205;
			queryCache[BuilderDesigner.RebuildEmulator(32761)] = 206;
			queryCache[BuilderDesigner.RebuildEmulator(32013)] = 207;
			queryCache[BuilderDesigner.RebuildEmulator(32793)] = 208;
			queryCache[BuilderDesigner.RebuildEmulator(32861)] = 209;
			queryCache[BuilderDesigner.RebuildEmulator(32806)] = 210;
			queryCache[BuilderDesigner.RebuildEmulator(32819)] = 211;
			queryCache[BuilderDesigner.RebuildEmulator(32874)] = 212;
			queryCache[BuilderDesigner.RebuildEmulator(32842)] = 213;
			queryCache[BuilderDesigner.RebuildEmulator(31875)] = 214;
			queryCache[BuilderDesigner.RebuildEmulator(31695)] = 215;
			queryCache[BuilderDesigner.RebuildEmulator(32955)] = 216;
			queryCache[BuilderDesigner.RebuildEmulator(32900)] = 217;
			queryCache[BuilderDesigner.RebuildEmulator(32913)] = 218;
			queryCache[BuilderDesigner.RebuildEmulator(32936)] = 219;
			queryCache[BuilderDesigner.RebuildEmulator(32968)] = 220;
			queryCache[BuilderDesigner.RebuildEmulator(31920)] = 221;
			// Final write, with value 222. Afterwards queryCache.Count equals 223 minus the number
			// of writes that hit a key already present. For example, suppose the seven 31188 calls
			// all return one string and the two 30276 calls return one string, with no other keys
			// coinciding. Then Count is 223 − 6 − 1 = 216.
			queryCache[BuilderDesigner.RebuildEmulator(32981)] = 222;
		}
	}
}
