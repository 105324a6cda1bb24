/*
 * Builds a table that maps strings to integer codes and stores it in the static currentLog reached
 * through ClientSet. DetachAddin first puts a new Dictionary<string, int> into that member. It
 * then makes 223 indexer assignments. Each key is the string PartitionAttribute.ListMethod returns
 * for a fixed numeric argument. Each value is the next integer from 0 to 222 in source order.
 * Calling the method again discards the previous table, and a key produced more than once keeps
 * only its last value.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Win
{

	internal partial class ClientSet : DomainManager
	{
		/// <summary>
		/// Takes no input and returns nothing, so its whole effect is the table left in currentLog.
		/// The keys depend only on what ListMethod returns for the fixed arguments below. The field
		/// is assigned before any entry is added. So if ListMethod throws, or a key comes back
		/// null, the method stops partway and currentLog keeps the partly filled dictionary.
		/// </summary>
		private static void DetachAddin()
		{
			// A new instance is assigned rather than the old one being cleared, so code already
			// holding the previous dictionary keeps its old entries. The default string comparer
			// is used, so keys match only by exact, case-sensitive ordinal comparison.
			ClientSet.currentLog = new Dictionary<string, int>();
			// Every entry uses indexer assignment rather than Add, so a key already present is
			// overwritten instead of throwing ArgumentException. A null key still throws
			// ArgumentNullException. Each value is the entry's position in this sequence, starting
			// at 0 here.
			ClientSet.currentLog[PartitionAttribute.ListMethod(30069)] = 0;
			ClientSet.currentLog[PartitionAttribute.ListMethod(30080)] = 1;
			ClientSet.currentLog[PartitionAttribute.ListMethod(30093)] = 2;
			ClientSet.currentLog[PartitionAttribute.ListMethod(30110)] = 3;
			ClientSet.currentLog[PartitionAttribute.ListMethod(30131)] = 4;
			ClientSet.currentLog[PartitionAttribute.ListMethod(30144)] = 5;
			ClientSet.currentLog[PartitionAttribute.ListMethod(30159)] = 6;
			// The argument here breaks the otherwise rising run of numbers, but the value still
			// follows position and is 7. Values come from the literal on each line, never from the
			// argument.
			ClientSet.currentLog[PartitionAttribute.ListMethod(30954)] = 7;
			ClientSet.currentLog[PartitionAttribute.ListMethod(30199)] = 8;
			ClientSet.currentLog[PartitionAttribute.ListMethod(30218)] = 9;
			ClientSet.currentLog[PartitionAttribute.ListMethod(30239)] = 10;
			ClientSet.currentLog[PartitionAttribute.ListMethod(30256)] = 11;
			ClientSet.currentLog[PartitionAttribute.ListMethod(30265)] = 12;
			// The argument 30276 appears again further down with value 140. If both calls yield
			// the same string, that later write replaces this one. A lookup then returns 140, and
			// 13 is left in no entry.
			ClientSet.currentLog[PartitionAttribute.ListMethod(30276)] = 13;
			ClientSet.currentLog[PartitionAttribute.ListMethod(30289)] = 14;
			ClientSet.currentLog[PartitionAttribute.ListMethod(30302)] = 15;
			ClientSet.currentLog[PartitionAttribute.ListMethod(30313)] = 16;
			ClientSet.currentLog[PartitionAttribute.ListMethod(30322)] = 17;
			ClientSet.currentLog[PartitionAttribute.ListMethod(30329)] = 18;
			ClientSet.currentLog[PartitionAttribute.ListMethod(30336)] = 19;
			ClientSet.currentLog[PartitionAttribute.ListMethod(30347)] = 20;
			ClientSet.currentLog[PartitionAttribute.ListMethod(30356)] = 21;
			ClientSet.currentLog[PartitionAttribute.ListMethod(30365)] = 22;
			ClientSet.currentLog[PartitionAttribute.ListMethod(30372)] = 23;
			ClientSet.currentLog[PartitionAttribute.ListMethod(30383)] = 24;
			ClientSet.currentLog[PartitionAttribute.ListMethod(30394)] = 25;
			ClientSet.currentLog[PartitionAttribute.ListMethod(30403)] = 26;
			ClientSet.currentLog[PartitionAttribute.ListMethod(30414)] = 27;
			ClientSet.currentLog[PartitionAttribute.ListMethod(30433)] = 28;
			ClientSet.currentLog[PartitionAttribute.ListMethod(30442)] = 29;
			ClientSet.currentLog[PartitionAttribute.ListMethod(30453)] = 30;
			ClientSet.currentLog[PartitionAttribute.ListMethod(30468)] = 31;
			ClientSet.currentLog[PartitionAttribute.ListMethod(30485)] = 32;
			// Values are written as literals, not counted, so inserting or removing a line does
			// not renumber the entries after it. Keeping the run 0 to 222 without gaps means
			// editing each later literal by hand.
			ClientSet.currentLog[PartitionAttribute.ListMethod(30490)] = 33;
			ClientSet.currentLog[PartitionAttribute.ListMethod(30493)] = 34;
			ClientSet.currentLog[PartitionAttribute.ListMethod(30496)] = 35;
			ClientSet.currentLog[PartitionAttribute.ListMethod(30499)] = 36;
			ClientSet.currentLog[PartitionAttribute.ListMethod(30502)] = 37;
			ClientSet.currentLog[PartitionAttribute.ListMethod(30505)] = 38;
			ClientSet.currentLog[PartitionAttribute.ListMethod(30508)] = 39;
			ClientSet.currentLog[PartitionAttribute.ListMethod(30511)] = 40;
			ClientSet.currentLog[PartitionAttribute.ListMethod(30514)] = 41;
			ClientSet.currentLog[PartitionAttribute.ListMethod(30517)] = 42;
			ClientSet.currentLog[PartitionAttribute.ListMethod(30520)] = 43;
			ClientSet.currentLog[PartitionAttribute.ListMethod(30523)] = 44;
			ClientSet.currentLog[PartitionAttribute.ListMethod(30526)] = 45;
			ClientSet.currentLog[PartitionAttribute.ListMethod(30529)] = 46;
			ClientSet.currentLog[PartitionAttribute.ListMethod(30532)] = 47;
			ClientSet.currentLog[PartitionAttribute.ListMethod(30535)] = 48;
			ClientSet.currentLog[PartitionAttribute.ListMethod(30538)] = 49;
			ClientSet.currentLog[PartitionAttribute.ListMethod(30541)] = 50;
			ClientSet.currentLog[PartitionAttribute.ListMethod(30544)] = 51;
			ClientSet.currentLog[PartitionAttribute.ListMethod(30547)] = 52;
			ClientSet.currentLog[PartitionAttribute.ListMethod(30550)] = 53;
			ClientSet.currentLog[PartitionAttribute.ListMethod(30553)] = 54;
			ClientSet.currentLog[PartitionAttribute.ListMethod(30556)] = 55;
			ClientSet.currentLog[PartitionAttribute.ListMethod(30559)] = 56;
			ClientSet.currentLog[PartitionAttribute.ListMethod(30562)] = 57;
			ClientSet.currentLog[PartitionAttribute.ListMethod(30565)] = 58;
			ClientSet.currentLog[PartitionAttribute.ListMethod(30568)] = 59;
			ClientSet.currentLog[PartitionAttribute.ListMethod(30591)] = 60;
			ClientSet.currentLog[PartitionAttribute.ListMethod(30610)] = 61;
			ClientSet.currentLog[PartitionAttribute.ListMethod(30635)] = 62;
			ClientSet.currentLog[PartitionAttribute.ListMethod(30658)] = 63;
			ClientSet.currentLog[PartitionAttribute.ListMethod(31376)] = 64;
			ClientSet.currentLog[PartitionAttribute.ListMethod(30698)] = 65;
			ClientSet.currentLog[PartitionAttribute.ListMethod(30701)] = 66;
			ClientSet.currentLog[PartitionAttribute.ListMethod(30704)] = 67;
			// Arguments need not rise. 28812 here and 29210 three lines down lie far below their
			// neighbours, yet their entries take 68 and 71 purely by position.
			ClientSet.currentLog[PartitionAttribute.ListMethod(28812)] = 68;
			ClientSet.currentLog[PartitionAttribute.ListMethod(30707)] = 69;
			ClientSet.currentLog[PartitionAttribute.ListMethod(30710)] = 70;
			ClientSet.currentLog[PartitionAttribute.ListMethod(29210)] = 71;
			ClientSet.currentLog[PartitionAttribute.ListMethod(30713)] = 72;
			ClientSet.currentLog[PartitionAttribute.ListMethod(30716)] = 73;
			ClientSet.currentLog[PartitionAttribute.ListMethod(30719)] = 74;
			ClientSet.currentLog[PartitionAttribute.ListMethod(30722)] = 75;
			ClientSet.currentLog[PartitionAttribute.ListMethod(30725)] = 76;
			ClientSet.currentLog[PartitionAttribute.ListMethod(30728)] = 77;
			ClientSet.currentLog[PartitionAttribute.ListMethod(30731)] = 78;
			ClientSet.currentLog[PartitionAttribute.ListMethod(30734)] = 79;
			ClientSet.currentLog[PartitionAttribute.ListMethod(30737)] = 80;
			ClientSet.currentLog[PartitionAttribute.ListMethod(30740)] = 81;
			ClientSet.currentLog[PartitionAttribute.ListMethod(30743)] = 82;
			ClientSet.currentLog[PartitionAttribute.ListMethod(30746)] = 83;
			ClientSet.currentLog[PartitionAttribute.ListMethod(30749)] = 84;
			ClientSet.currentLog[PartitionAttribute.ListMethod(30752)] = 85;
			ClientSet.currentLog[PartitionAttribute.ListMethod(30755)] = 86;
			ClientSet.currentLog[PartitionAttribute.ListMethod(30758)] = 87;
			ClientSet.currentLog[PartitionAttribute.ListMethod(30761)] = 88;
			ClientSet.currentLog[PartitionAttribute.ListMethod(30764)] = 89;
			ClientSet.currentLog[PartitionAttribute.ListMethod(30767)] = 90;
			ClientSet.currentLog[PartitionAttribute.ListMethod(30770)] = 91;
			ClientSet.currentLog[PartitionAttribute.ListMethod(30789)] = 92;
			ClientSet.currentLog[PartitionAttribute.ListMethod(30796)] = 93;
			ClientSet.currentLog[PartitionAttribute.ListMethod(30817)] = 94;
			// 31188 first appears here with value 95 and is reused for 97, 109, 111, 112, 117 and
			// 125. If ListMethod gives the same string each time, the key is written seven times
			// and ends holding 125. Values 95, 97, 109, 111, 112 and 117 then end up in no entry.
			ClientSet.currentLog[PartitionAttribute.ListMethod(31188)] = 95;
			ClientSet.currentLog[PartitionAttribute.ListMethod(37162)] = 96;
			// Second write for the 31188 argument. Under the same condition it replaces 95 with
			// 97, and a later line replaces 97 in turn.
			ClientSet.currentLog[PartitionAttribute.ListMethod(31188)] = 97;
			ClientSet.currentLog[PartitionAttribute.ListMethod(31201)] = 98;
			ClientSet.currentLog[PartitionAttribute.ListMethod(30909)] = 99;
			ClientSet.currentLog[PartitionAttribute.ListMethod(31230)] = 100;
			ClientSet.currentLog[PartitionAttribute.ListMethod(31311)] = 101;
			ClientSet.currentLog[PartitionAttribute.ListMethod(31108)] = 102;
			ClientSet.currentLog[PartitionAttribute.ListMethod(31121)] = 103;
			ClientSet.currentLog[PartitionAttribute.ListMethod(31398)] = 104;
			ClientSet.currentLog[PartitionAttribute.ListMethod(31328)] = 105;
			ClientSet.currentLog[PartitionAttribute.ListMethod(32422)] = 106;
			ClientSet.currentLog[PartitionAttribute.ListMethod(31029)] = 107;
			ClientSet.currentLog[PartitionAttribute.ListMethod(31630)] = 108;
			// Writes 109 for the 31188 argument. Two of the next three lines use that argument
			// again, replacing it with 111 and then 112.
			ClientSet.currentLog[PartitionAttribute.ListMethod(31188)] = 109;
			ClientSet.currentLog[PartitionAttribute.ListMethod(32535)] = 110;
			ClientSet.currentLog[PartitionAttribute.ListMethod(31188)] = 111;
			ClientSet.currentLog[PartitionAttribute.ListMethod(31188)] = 112;
			ClientSet.currentLog[PartitionAttribute.ListMethod(30679)] = 113;
			ClientSet.currentLog[PartitionAttribute.ListMethod(30178)] = 114;
			ClientSet.currentLog[PartitionAttribute.ListMethod(30977)] = 115;
			ClientSet.currentLog[PartitionAttribute.ListMethod(31255)] = 116;
			// Another 31188 write, 117, which lasts only until the write of 125 eight lines below.
			ClientSet.currentLog[PartitionAttribute.ListMethod(31188)] = 117;
			ClientSet.currentLog[PartitionAttribute.ListMethod(31095)] = 118;
			ClientSet.currentLog[PartitionAttribute.ListMethod(31563)] = 119;
			ClientSet.currentLog[PartitionAttribute.ListMethod(31419)] = 120;
			ClientSet.currentLog[PartitionAttribute.ListMethod(31783)] = 121;
			ClientSet.currentLog[PartitionAttribute.ListMethod(32887)] = 122;
			ClientSet.currentLog[PartitionAttribute.ListMethod(31056)] = 123;
			ClientSet.currentLog[PartitionAttribute.ListMethod(31708)] = 124;
			// Final assignment for the 31188 argument, so 125 is what a lookup of that string
			// returns once the method finishes.
			ClientSet.currentLog[PartitionAttribute.ListMethod(31188)] = 125;
			ClientSet.currentLog[PartitionAttribute.ListMethod(33000)] = 126;
			ClientSet.currentLog[PartitionAttribute.ListMethod(32516)] = 127;
			ClientSet.currentLog[PartitionAttribute.ListMethod(30838)] = 128;
			ClientSet.currentLog[PartitionAttribute.ListMethod(30859)] = 129;
			ClientSet.currentLog[PartitionAttribute.ListMethod(30868)] = 130;
			ClientSet.currentLog[PartitionAttribute.ListMethod(30937)] = 131;
			ClientSet.currentLog[PartitionAttribute.ListMethod(30902)] = 132;
			ClientSet.currentLog[PartitionAttribute.ListMethod(31888)] = 133;
			ClientSet.currentLog[PartitionAttribute.ListMethod(30922)] = 134;
			ClientSet.currentLog[PartitionAttribute.ListMethod(31473)] = 135;
			ClientSet.currentLog[PartitionAttribute.ListMethod(32064)] = 136;
			ClientSet.currentLog[PartitionAttribute.ListMethod(31581)] = 137;
			ClientSet.currentLog[PartitionAttribute.ListMethod(31002)] = 138;
			ClientSet.currentLog[PartitionAttribute.ListMethod(31757)] = 139;
			// Second use of 30276. If it produces the same string as the earlier call, this write
			// of 140 replaces the 13 stored there.
			ClientSet.currentLog[PartitionAttribute.ListMethod(30276)] = 140;
			// From here to the end, no argument is repeated anywhere in the method. So if
			// ListMethod gives distinct strings for distinct numbers, each of these entries keeps
			// the value written on its own line.
			ClientSet.currentLog[PartitionAttribute.ListMethod(31981)] = 141;
			ClientSet.currentLog[PartitionAttribute.ListMethod(31430)] = 142;
			ClientSet.currentLog[PartitionAttribute.ListMethod(31907)] = 143;
			ClientSet.currentLog[PartitionAttribute.ListMethod(31824)] = 144;
			ClientSet.currentLog[PartitionAttribute.ListMethod(31958)] = 145;
			ClientSet.currentLog[PartitionAttribute.ListMethod(32037)] = 146;
			ClientSet.currentLog[PartitionAttribute.ListMethod(31387)] = 147;
			ClientSet.currentLog[PartitionAttribute.ListMethod(31778)] = 148;
			ClientSet.currentLog[PartitionAttribute.ListMethod(31169)] = 149;
			ClientSet.currentLog[PartitionAttribute.ListMethod(31140)] = 150;
			ClientSet.currentLog[PartitionAttribute.ListMethod(31499)] = 151;
			ClientSet.currentLog[PartitionAttribute.ListMethod(31734)] = 152;
			ClientSet.currentLog[PartitionAttribute.ListMethod(31635)] = 153;
			ClientSet.currentLog[PartitionAttribute.ListMethod(31282)] = 154;
			ClientSet.currentLog[PartitionAttribute.ListMethod(31854)] = 155;
			ClientSet.currentLog[PartitionAttribute.ListMethod(31809)] = 156;
			ClientSet.currentLog[PartitionAttribute.ListMethod(31931)] = 157;
			ClientSet.currentLog[PartitionAttribute.ListMethod(31351)] = 158;
			ClientSet.currentLog[PartitionAttribute.ListMethod(32138)] = 159;
			ClientSet.currentLog[PartitionAttribute.ListMethod(32083)] = 160;
			ClientSet.currentLog[PartitionAttribute.ListMethod(32096)] = 161;
			ClientSet.currentLog[PartitionAttribute.ListMethod(32162)] = 162;
			ClientSet.currentLog[PartitionAttribute.ListMethod(32119)] = 163;
			ClientSet.currentLog[PartitionAttribute.ListMethod(32151)] = 164;
			ClientSet.currentLog[PartitionAttribute.ListMethod(31576)] = 165;
			ClientSet.currentLog[PartitionAttribute.ListMethod(32175)] = 166;
			ClientSet.currentLog[PartitionAttribute.ListMethod(32247)] = 167;
			ClientSet.currentLog[PartitionAttribute.ListMethod(32192)] = 168;
			ClientSet.currentLog[PartitionAttribute.ListMethod(32205)] = 169;
			ClientSet.currentLog[PartitionAttribute.ListMethod(32228)] = 170;
			ClientSet.currentLog[PartitionAttribute.ListMethod(32315)] = 171;
			ClientSet.currentLog[PartitionAttribute.ListMethod(32260)] = 172;
			ClientSet.currentLog[PartitionAttribute.ListMethod(32273)] = 173;
			ClientSet.currentLog[PartitionAttribute.ListMethod(32296)] = 174;
			ClientSet.currentLog[PartitionAttribute.ListMethod(31802)] = 175;
			ClientSet.currentLog[PartitionAttribute.ListMethod(32328)] = 176;
			ClientSet.currentLog[PartitionAttribute.ListMethod(32396)] = 177;
			ClientSet.currentLog[PartitionAttribute.ListMethod(32341)] = 178;
			ClientSet.currentLog[PartitionAttribute.ListMethod(32354)] = 179;
			ClientSet.currentLog[PartitionAttribute.ListMethod(32409)] = 180;
			ClientSet.currentLog[PartitionAttribute.ListMethod(32377)] = 181;
			ClientSet.currentLog[PartitionAttribute.ListMethod(32020)] = 182;
			ClientSet.currentLog[PartitionAttribute.ListMethod(31617)] = 183;
			ClientSet.currentLog[PartitionAttribute.ListMethod(32490)] = 184;
			ClientSet.currentLog[PartitionAttribute.ListMethod(32435)] = 185;
			ClientSet.currentLog[PartitionAttribute.ListMethod(32448)] = 186;
			ClientSet.currentLog[PartitionAttribute.ListMethod(32471)] = 187;
			ClientSet.currentLog[PartitionAttribute.ListMethod(32503)] = 188;
			ClientSet.currentLog[PartitionAttribute.ListMethod(31843)] = 189;
			ClientSet.currentLog[PartitionAttribute.ListMethod(31713)] = 190;
			ClientSet.currentLog[PartitionAttribute.ListMethod(32603)] = 191;
			ClientSet.currentLog[PartitionAttribute.ListMethod(32548)] = 192;
			ClientSet.currentLog[PartitionAttribute.ListMethod(32561)] = 193;
			ClientSet.currentLog[PartitionAttribute.ListMethod(32627)] = 194;
			ClientSet.currentLog[PartitionAttribute.ListMethod(32584)] = 195;
			ClientSet.currentLog[PartitionAttribute.ListMethod(32616)] = 196;
			ClientSet.currentLog[PartitionAttribute.ListMethod(31660)] = 197;
			ClientSet.currentLog[PartitionAttribute.ListMethod(32640)] = 198;
			ClientSet.currentLog[PartitionAttribute.ListMethod(32712)] = 199;
			ClientSet.currentLog[PartitionAttribute.ListMethod(32657)] = 200;
			ClientSet.currentLog[PartitionAttribute.ListMethod(32670)] = 201;
			ClientSet.currentLog[PartitionAttribute.ListMethod(32693)] = 202;
			ClientSet.currentLog[PartitionAttribute.ListMethod(32780)] = 203;
			ClientSet.currentLog[PartitionAttribute.ListMethod(32725)] = 204;
			ClientSet.currentLog[PartitionAttribute.ListMethod(32738)] = 205;
			ClientSet.currentLog[PartitionAttribute.ListMethod(32761)] = 206;
			ClientSet.currentLog[PartitionAttribute.ListMethod(32013)] = 207;
			ClientSet.currentLog[PartitionAttribute.ListMethod(32793)] = 208;
			ClientSet.currentLog[PartitionAttribute.ListMethod(32861)] = 209;
			ClientSet.currentLog[PartitionAttribute.ListMethod(32806)] = 210;
			ClientSet.currentLog[PartitionAttribute.ListMethod(32819)] = 211;
			ClientSet.currentLog[PartitionAttribute.ListMethod(32874)] = 212;
			ClientSet.currentLog[PartitionAttribute.ListMethod(32842)] = 213;
			ClientSet.currentLog[PartitionAttribute.ListMethod(31875)] = 214;
			ClientSet.currentLog[PartitionAttribute.ListMethod(31695)] = 215;
			ClientSet.currentLog[PartitionAttribute.ListMethod(32955)] = 216;
			ClientSet.currentLog[PartitionAttribute.ListMethod(32900)] = 217;
			ClientSet.currentLog[PartitionAttribute.ListMethod(32913)] = 218;
			ClientSet.currentLog[PartitionAttribute.ListMethod(32936)] = 219;
			ClientSet.currentLog[PartitionAttribute.ListMethod(32968)] = 220;
			ClientSet.currentLog[PartitionAttribute.ListMethod(31920)] = 221;
			// Last entry, value 222, so 223 assignments run in all. Suppose each argument maps to
			// its own string and a repeated argument maps to the same string each time. Then the
			// table ends with 216 keys: 223 minus the six overwritten 31188 writes and the
			// overwritten 13.
			ClientSet.currentLog[PartitionAttribute.ListMethod(32981)] = 222;
		}
	}
}
