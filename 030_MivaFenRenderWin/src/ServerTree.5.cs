/*
 * Fills the static field ServerTree.handlerInstance with a lookup table from strings to small
 * integer codes between 0 and 222. Each key is produced by passing a fixed integer literal to
 * ViewResolver.JoinLine, and the code paired with it is the literal written beside it.
 * IncreaseSymbol first puts an empty Dictionary in the field and then assigns the entries one by
 * one, so the table is only complete once the method has run to its end. Entries are written with
 * the indexer rather than Add. A key that comes up again therefore silently replaces its earlier
 * code instead of raising an error.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Win
{
	internal partial class ServerTree :DeviceResolver
	{
		/// <summary>
		/// Takes no input and returns nothing; its whole result is the table left in the static
		/// field, so it has to run before any lookup in handlerInstance. Being private and static,
		/// it can only be called from inside ServerTree. Each call rebuilds the table from scratch.
		/// </summary>
		private static void IncreaseSymbol()
		{
			// The new dictionary replaces whatever the field held, so entries put in before this
			// call are dropped, while code still holding the old reference keeps reading the old
			// object. The default string comparer is ordinal and case-sensitive, so a lookup only
			// finds a key that matches it character for character.
			ServerTree.handlerInstance = new Dictionary<string, int>();
			// Each line calls JoinLine once and stores the result as key, with the code on the
			// right as value. The field already points to the new dictionary at this stage. If a
			// call throws, or returns null (which the indexer rejects with ArgumentNullException),
			// the field is left holding a table filled only up to the failing entry.
			ServerTree.handlerInstance[ViewResolver.JoinLine(30069)] = 0;
			// The stored code comes from the literal on the right, not from the line's position or
			// the size of the argument: here argument 30080 gets 1. Moving a line changes no code,
			// except among lines that share a key, where the last one written wins.
			ServerTree.handlerInstance[ViewResolver.JoinLine(30080)] = 1;
			ServerTree.handlerInstance[ViewResolver.JoinLine(30093)] = 2;
			ServerTree.handlerInstance[ViewResolver.JoinLine(30110)] = 3;
			ServerTree.handlerInstance[ViewResolver.JoinLine(30131)] = 4;
			ServerTree.handlerInstance[ViewResolver.JoinLine(30144)] = 5;
			ServerTree.handlerInstance[ViewResolver.JoinLine(30159)] = 6;
			// Arguments mostly rise with the codes, but not strictly: code 7 uses 30954, well
			// above its neighbours 30159 and 30199. Nothing about a key's code can be read from
			// the size of its argument.
			ServerTree.handlerInstance[ViewResolver.JoinLine(30954)] = 7;
			ServerTree.handlerInstance[ViewResolver.JoinLine(30199)] = 8;
			ServerTree.handlerInstance[ViewResolver.JoinLine(30218)] = 9;
			ServerTree.handlerInstance[ViewResolver.JoinLine(30239)] = 10;
			ServerTree.handlerInstance[ViewResolver.JoinLine(30256)] = 11;
			ServerTree.handlerInstance[ViewResolver.JoinLine(30265)] = 12;
			ServerTree.handlerInstance[ViewResolver.JoinLine(30276)] = 13;
			ServerTree.handlerInstance[ViewResolver.JoinLine(30289)] = 14;
			ServerTree.handlerInstance[ViewResolver.JoinLine(30302)] = 15;
			ServerTree.handlerInstance[ViewResolver.JoinLine(30313)] = 16;
			ServerTree.handlerInstance[ViewResolver.JoinLine(30322)] = 17;
			ServerTree.handlerInstance[ViewResolver.JoinLine(30329)] = 18;
			ServerTree.handlerInstance[ViewResolver.JoinLine(30336)] = 19;
			ServerTree.handlerInstance[ViewResolver.JoinLine(30347)] = 20;
			ServerTree.handlerInstance[ViewResolver.JoinLine(30356)] = 21;
			ServerTree.handlerInstance[ViewResolver.JoinLine(30365)] = 22;
			ServerTree.handlerInstance[ViewResolver.JoinLine(30372)] = 23;
			ServerTree.handlerInstance[ViewResolver.JoinLine(30383)] = 24;
			ServerTree.handlerInstance[ViewResolver.JoinLine(30394)] = 25;
			ServerTree.handlerInstance[ViewResolver.JoinLine(30403)] = 26;
			ServerTree.handlerInstance[ViewResolver.JoinLine(30414)] = 27;
			ServerTree.handlerInstance[ViewResolver.JoinLine(30433)] = 28;
			ServerTree.handlerInstance[ViewResolver.JoinLine(30442)] = 29;
			ServerTree.handlerInstance[ViewResolver.JoinLine(30453)] = 30;
			ServerTree.handlerInstance[ViewResolver.JoinLine(30468)] = 31;
			ServerTree.handlerInstance[ViewResolver.JoinLine(30485)] = 32;
			// From code 33 to code 59 the arguments go up by exactly 3 per line, 30490, 30493 and
			// on to 30568. Adding an entry means picking an unused argument and an unused code by
			// hand, because nothing here checks either one for clashes.
			ServerTree.handlerInstance[ViewResolver.JoinLine(30490)] = 33;
			ServerTree.handlerInstance[ViewResolver.JoinLine(30493)] = 34;
			ServerTree.handlerInstance[ViewResolver.JoinLine(30496)] = 35;
			ServerTree.handlerInstance[ViewResolver.JoinLine(30499)] = 36;
			ServerTree.handlerInstance[ViewResolver.JoinLine(30502)] = 37;
			ServerTree.handlerInstance[ViewResolver.JoinLine(30505)] = 38;
			ServerTree.handlerInstance[ViewResolver.JoinLine(30508)] = 39;
			ServerTree.handlerInstance[ViewResolver.JoinLine(30511)] = 40;
			ServerTree.handlerInstance[ViewResolver.JoinLine(30514)] = 41;
			ServerTree.handlerInstance[ViewResolver.JoinLine(30517)] = 42;
			ServerTree.handlerInstance[ViewResolver.JoinLine(30520)] = 43;
			ServerTree.handlerInstance[ViewResolver.JoinLine(30523)] = 44;
			ServerTree.handlerInstance[ViewResolver.JoinLine(30526)] = 45;
			ServerTree.handlerInstance[ViewResolver.JoinLine(30529)] = 46;
			ServerTree.handlerInstance[ViewResolver.JoinLine(30532)] = 47;
			ServerTree.handlerInstance[ViewResolver.JoinLine(30535)] = 48;
			ServerTree.handlerInstance[ViewResolver.JoinLine(30538)] = 49;
			ServerTree.handlerInstance[ViewResolver.JoinLine(30541)] = 50;
			ServerTree.handlerInstance[ViewResolver.JoinLine(30544)] = 51;
			ServerTree.handlerInstance[ViewResolver.JoinLine(30547)] = 52;
			ServerTree.handlerInstance[ViewResolver.JoinLine(30550)] = 53;
			ServerTree.handlerInstance[ViewResolver.JoinLine(30553)] = 54;
			ServerTree.handlerInstance[ViewResolver.JoinLine(30556)] = 55;
			ServerTree.handlerInstance[ViewResolver.JoinLine(30559)] = 56;
			ServerTree.handlerInstance[ViewResolver.JoinLine(30562)] = 57;
			ServerTree.handlerInstance[ViewResolver.JoinLine(30565)] = 58;
			ServerTree.handlerInstance[ViewResolver.JoinLine(30568)] = 59;
			ServerTree.handlerInstance[ViewResolver.JoinLine(30591)] = 60;
			ServerTree.handlerInstance[ViewResolver.JoinLine(30610)] = 61;
			ServerTree.handlerInstance[ViewResolver.JoinLine(30635)] = 62;
			ServerTree.handlerInstance[ViewResolver.JoinLine(30658)] = 63;
			ServerTree.handlerInstance[ViewResolver.JoinLine(31376)] = 64;
			ServerTree.handlerInstance[ViewResolver.JoinLine(30698)] = 65;
			ServerTree.handlerInstance[ViewResolver.JoinLine(30701)] = 66;
			ServerTree.handlerInstance[ViewResolver.JoinLine(30704)] = 67;
			// JoinLine is called with each literal as it stands, whatever its size: code 68 uses
			// 28812 and code 71 uses 29210, below the arguments around them, and code 96 uses
			// 37162, above every other. The method treats them no differently from the rest.
			ServerTree.handlerInstance[ViewResolver.JoinLine(28812)] = 68;
			ServerTree.handlerInstance[ViewResolver.JoinLine(30707)] = 69;
			ServerTree.handlerInstance[ViewResolver.JoinLine(30710)] = 70;
			ServerTree.handlerInstance[ViewResolver.JoinLine(29210)] = 71;
			ServerTree.handlerInstance[ViewResolver.JoinLine(30713)] = 72;
			ServerTree.handlerInstance[ViewResolver.JoinLine(30716)] = 73;
			ServerTree.handlerInstance[ViewResolver.JoinLine(30719)] = 74;
			ServerTree.handlerInstance[ViewResolver.JoinLine(30722)] = 75;
			ServerTree.handlerInstance[ViewResolver.JoinLine(30725)] = 76;
			ServerTree.handlerInstance[ViewResolver.JoinLine(30728)] = 77;
			ServerTree.handlerInstance[ViewResolver.JoinLine(30731)] = 78;
			ServerTree.handlerInstance[ViewResolver.JoinLine(30734)] = 79;
			ServerTree.handlerInstance[ViewResolver.JoinLine(30737)] = 80;
			ServerTree.handlerInstance[ViewResolver.JoinLine(30740)] = 81;
			ServerTree.handlerInstance[ViewResolver.JoinLine(30743)] = 82;
			ServerTree.handlerInstance[ViewResolver.JoinLine(30746)] = 83;
			ServerTree.handlerInstance[ViewResolver.JoinLine(30749)] = 84;
			ServerTree.handlerInstance[ViewResolver.JoinLine(30752)] = 85;
			ServerTree.handlerInstance[ViewResolver.JoinLine(30755)] = 86;
			ServerTree.handlerInstance[ViewResolver.JoinLine(30758)] = 87;
			ServerTree.handlerInstance[ViewResolver.JoinLine(30761)] = 88;
			ServerTree.handlerInstance[ViewResolver.JoinLine(30764)] = 89;
			ServerTree.handlerInstance[ViewResolver.JoinLine(30767)] = 90;
			ServerTree.handlerInstance[ViewResolver.JoinLine(30770)] = 91;
			ServerTree.handlerInstance[ViewResolver.JoinLine(30789)] = 92;
			ServerTree.handlerInstance[ViewResolver.JoinLine(30796)] = 93;
			ServerTree.handlerInstance[ViewResolver.JoinLine(30817)] = 94;
			// Argument 31188 is first used here, with code 95, and is used again for codes 97,
			// 109, 111, 112, 117 and 125. If JoinLine gives the same string for the same argument,
			// these all write to one key.
			ServerTree.handlerInstance[ViewResolver.JoinLine(31188)] = 95;
			ServerTree.handlerInstance[ViewResolver.JoinLine(37162)] = 96;
			// Trace for the 31188 key: 95 is stored first, then this line replaces it with 97, and
			// later lines replace it with 109, 111, 112 and 117, and finally 125. A lookup made
			// after the method returns sees only 125. Codes 95, 97, 109, 111, 112 and 117 are then
			// left with no key mapping to them.
			ServerTree.handlerInstance[ViewResolver.JoinLine(31188)] = 97;
			ServerTree.handlerInstance[ViewResolver.JoinLine(31201)] = 98;
			ServerTree.handlerInstance[ViewResolver.JoinLine(30909)] = 99;
			ServerTree.handlerInstance[ViewResolver.JoinLine(31230)] = 100;
			ServerTree.handlerInstance[ViewResolver.JoinLine(31311)] = 101;
			ServerTree.handlerInstance[ViewResolver.JoinLine(31108)] = 102;
			ServerTree.handlerInstance[ViewResolver.JoinLine(31121)] = 103;
			ServerTree.handlerInstance[ViewResolver.JoinLine(31398)] = 104;
			ServerTree.handlerInstance[ViewResolver.JoinLine(31328)] = 105;
			ServerTree.handlerInstance[ViewResolver.JoinLine(32422)] = 106;
			ServerTree.handlerInstance[ViewResolver.JoinLine(31029)] = 107;
			ServerTree.handlerInstance[ViewResolver.JoinLine(31630)] = 108;
			ServerTree.handlerInstance[ViewResolver.JoinLine(31188)] = 109;
			ServerTree.handlerInstance[ViewResolver.JoinLine(32535)] = 110;
			ServerTree.handlerInstance[ViewResolver.JoinLine(31188)] = 111;
			ServerTree.handlerInstance[ViewResolver.JoinLine(31188)] = 112;
			ServerTree.handlerInstance[ViewResolver.JoinLine(30679)] = 113;
			ServerTree.handlerInstance[ViewResolver.JoinLine(30178)] = 114;
			ServerTree.handlerInstance[ViewResolver.JoinLine(30977)] = 115;
			ServerTree.handlerInstance[ViewResolver.JoinLine(31255)] = 116;
			ServerTree.handlerInstance[ViewResolver.JoinLine(31188)] = 117;
			ServerTree.handlerInstance[ViewResolver.JoinLine(31095)] = 118;
			ServerTree.handlerInstance[ViewResolver.JoinLine(31563)] = 119;
			ServerTree.handlerInstance[ViewResolver.JoinLine(31419)] = 120;
			ServerTree.handlerInstance[ViewResolver.JoinLine(31783)] = 121;
			ServerTree.handlerInstance[ViewResolver.JoinLine(32887)] = 122;
			ServerTree.handlerInstance[ViewResolver.JoinLine(31056)] = 123;
			ServerTree.handlerInstance[ViewResolver.JoinLine(31708)] = 124;
			// This is the last of the seven assignments to the 31188 key, so 125 is the value that
			// key holds once the method has finished.
			ServerTree.handlerInstance[ViewResolver.JoinLine(31188)] = 125;
			ServerTree.handlerInstance[ViewResolver.JoinLine(33000)] = 126;
			ServerTree.handlerInstance[ViewResolver.JoinLine(32516)] = 127;
			ServerTree.handlerInstance[ViewResolver.JoinLine(30838)] = 128;
			ServerTree.handlerInstance[ViewResolver.JoinLine(30859)] = 129;
			ServerTree.handlerInstance[ViewResolver.JoinLine(30868)] = 130;
			ServerTree.handlerInstance[ViewResolver.JoinLine(30937)] = 131;
			ServerTree.handlerInstance[ViewResolver.JoinLine(30902)] = 132;
			ServerTree.handlerInstance[ViewResolver.JoinLine(31888)] = 133;
			ServerTree.handlerInstance[ViewResolver.JoinLine(30922)] = 134;
			ServerTree.handlerInstance[ViewResolver.JoinLine(31473)] = 135;
			ServerTree.handlerInstance[ViewResolver.JoinLine(32064)] = 136;
			ServerTree.handlerInstance[ViewResolver.JoinLine(31581)] = 137;
			ServerTree.handlerInstance[ViewResolver.JoinLine(31002)] = 138;
			ServerTree.handlerInstance[ViewResolver.JoinLine(31757)] = 139;
			// Argument 30276 was already used for code 13. If equal arguments give equal strings,
			// this line replaces 13 with 140, and code 13 is then left with no key mapping to it,
			// just like the codes overwritten on the 31188 key.
			ServerTree.handlerInstance[ViewResolver.JoinLine(30276)] = 140;
			ServerTree.handlerInstance[ViewResolver.JoinLine(31981)] = 141;
			ServerTree.handlerInstance[ViewResolver.JoinLine(31430)] = 142;
			ServerTree.handlerInstance[ViewResolver.JoinLine(31907)] = 143;
			ServerTree.handlerInstance[ViewResolver.JoinLine(31824)] = 144;
			ServerTree.handlerInstance[ViewResolver.JoinLine(31958)] = 145;
			ServerTree.handlerInstance[ViewResolver.JoinLine(32037)] = 146;
			ServerTree.handlerInstance[ViewResolver.JoinLine(31387)] = 147;
			ServerTree.handlerInstance[ViewResolver.JoinLine(31778)] = 148;
			ServerTree.handlerInstance[ViewResolver.JoinLine(31169)] = 149;
			ServerTree.handlerInstance[ViewResolver.JoinLine(31140)] = 150;
			ServerTree.handlerInstance[ViewResolver.JoinLine(31499)] = 151;
			ServerTree.handlerInstance[ViewResolver.JoinLine(31734)] = 152;
			ServerTree.handlerInstance[ViewResolver.JoinLine(31635)] = 153;
			ServerTree.handlerInstance[ViewResolver.JoinLine(31282)] = 154;
			ServerTree.handlerInstance[ViewResolver.JoinLine(31854)] = 155;
			ServerTree.handlerInstance[ViewResolver.JoinLine(31809)] = 156;
			ServerTree.handlerInstance[ViewResolver.JoinLine(31931)] = 157;
			ServerTree.handlerInstance[ViewResolver.JoinLine(31351)] = 158;
			ServerTree.handlerInstance[ViewResolver.JoinLine(32138)] = 159;
			ServerTree.handlerInstance[ViewResolver.JoinLine(32083)] = 160;
			ServerTree.handlerInstance[ViewResolver.JoinLine(32096)] = 161;
			ServerTree.handlerInstance[ViewResolver.JoinLine(32162)] = 162;
			ServerTree.handlerInstance[ViewResolver.JoinLine(32119)] = 163;
			ServerTree.handlerInstance[ViewResolver.JoinLine(32151)] = 164;
			ServerTree.handlerInstance[ViewResolver.JoinLine(31576)] = 165;
			ServerTree.handlerInstance[ViewResolver.JoinLine(32175)] = 166;
			ServerTree.handlerInstance[ViewResolver.JoinLine(32247)] = 167;
			ServerTree.handlerInstance[ViewResolver.JoinLine(32192)] = 168;
			ServerTree.handlerInstance[ViewResolver.JoinLine(32205)] = 169;
			ServerTree.handlerInstance[ViewResolver.JoinLine(32228)] = 170;
			ServerTree.handlerInstance[ViewResolver.JoinLine(32315)] = 171;
			ServerTree.handlerInstance[ViewResolver.JoinLine(32260)] = 172;
			ServerTree.handlerInstance[ViewResolver.JoinLine(32273)] = 173;
			ServerTree.handlerInstance[ViewResolver.JoinLine(32296)] = 174;
			ServerTree.handlerInstance[ViewResolver.JoinLine(31802)] = 175;
			ServerTree.handlerInstance[ViewResolver.JoinLine(32328)] = 176;
			ServerTree.handlerInstance[ViewResolver.JoinLine(32396)] = 177;
			ServerTree.handlerInstance[ViewResolver.JoinLine(32341)] = 178;
			ServerTree.handlerInstance[ViewResolver.JoinLine(32354)] = 179;
			ServerTree.handlerInstance[ViewResolver.JoinLine(32409)] = 180;
			ServerTree.handlerInstance[ViewResolver.JoinLine(32377)] = 181;
			ServerTree.handlerInstance[ViewResolver.JoinLine(32020)] = 182;
			ServerTree.handlerInstance[ViewResolver.JoinLine(31617)] = 183;
			ServerTree.handlerInstance[ViewResolver.JoinLine(32490)] = 184;
			ServerTree.handlerInstance[ViewResolver.JoinLine(32435)] = 185;
			ServerTree.handlerInstance[ViewResolver.JoinLine(32448)] = 186;
			ServerTree.handlerInstance[ViewResolver.JoinLine(32471)] = 187;
			ServerTree.handlerInstance[ViewResolver.JoinLine(32503)] = 188;
			ServerTree.handlerInstance[ViewResolver.JoinLine(31843)] = 189;
			ServerTree.handlerInstance[ViewResolver.JoinLine(31713)] = 190;
			ServerTree.handlerInstance[ViewResolver.JoinLine(32603)] = 191;
			ServerTree.handlerInstance[ViewResolver.JoinLine(32548)] = 192;
			ServerTree.handlerInstance[ViewResolver.JoinLine(32561)] = 193;
			ServerTree.handlerInstance[ViewResolver.JoinLine(32627)] = 194;
			ServerTree.handlerInstance[ViewResolver.JoinLine(32584)] = 195;
			ServerTree.handlerInstance[ViewResolver.JoinLine(32616)] = 196;
			ServerTree.handlerInstance[ViewResolver.JoinLine(31660)] = 197;
			ServerTree.handlerInstance[ViewResolver.JoinLine(32640)] = 198;
			ServerTree.handlerInstance[ViewResolver.JoinLine(32712)] = 199;
			ServerTree.handlerInstance[ViewResolver.JoinLine(32657)] = 200;
			ServerTree.handlerInstance[ViewResolver.JoinLine(32670)] = 201;
			ServerTree.handlerInstance[ViewResolver.JoinLine(32693)] = 202;
			ServerTree.handlerInstance[ViewResolver.JoinLine(32780)] = 203;
			ServerTree.handlerInstance[ViewResolver.JoinLine(32725)] = 204;
			ServerTree.handlerInstance[ViewResolver.JoinLine(32738)] = 205;
			ServerTree.handlerInstance[ViewResolver.JoinLine(32761)] = 206;
			ServerTree.handlerInstance[ViewResolver.JoinLine(32013)] = 207;
			ServerTree.handlerInstance[ViewResolver.JoinLine(32793)] = 208;
			ServerTree.handlerInstance[ViewResolver.JoinLine(32861)] = 209;
			ServerTree.handlerInstance[ViewResolver.JoinLine(32806)] = 210;
			ServerTree.handlerInstance[ViewResolver.JoinLine(32819)] = 211;
			ServerTree.handlerInstance[ViewResolver.JoinLine(32874)] = 212;
			ServerTree.handlerInstance[ViewResolver.JoinLine(32842)] = 213;
			ServerTree.handlerInstance[ViewResolver.JoinLine(31875)] = 214;
			ServerTree.handlerInstance[ViewResolver.JoinLine(31695)] = 215;
			ServerTree.handlerInstance[ViewResolver.JoinLine(32955)] = 216;
			ServerTree.handlerInstance[ViewResolver.JoinLine(32900)] = 217;
			ServerTree.handlerInstance[ViewResolver.JoinLine(32913)] = 218;
			ServerTree.handlerInstance[ViewResolver.JoinLine(32936)] = 219;
			ServerTree.handlerInstance[ViewResolver.JoinLine(32968)] = 220;
			ServerTree.handlerInstance[ViewResolver.JoinLine(31920)] = 221;
			// This is the last entry, with the highest code, 222. There are 223 assignments in
			// all, but 31188 is used six extra times and 30276 once extra. If equal arguments give
			// equal strings, the finished dictionary holds at most 216 keys. Its Count is then not
			// 223, and the highest code is not Count minus one.
			ServerTree.handlerInstance[ViewResolver.JoinLine(32981)] = 222;
		}
	}
}
