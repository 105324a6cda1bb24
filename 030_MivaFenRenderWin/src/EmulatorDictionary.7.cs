/*
 * Builds a shared lookup from strings to small integer codes. AttachServer replaces the static
 * childGenerator field with a new Dictionary, then makes 223 writes whose keys come from
 * ToolboxTable.ConnectConfig and whose values run from 0 to 222 in line order. Other code in the
 * partial class can then turn one of those strings into its code with an ordinary dictionary
 * lookup. Keys use the default string comparer, so a match must be exact and case-sensitive. Every
 * entry is written through the indexer, so a key produced twice keeps only its last value instead
 * of throwing.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Win
{
	partial class EmulatorDictionary:StubResolver
    {
        /// <summary>
        /// Must run before any lookup in childGenerator, since the map is filled only here. Calling
        /// it again throws away the previous map and builds a new one, which holds the same entries
        /// as long as ConnectConfig gives the same strings each time.
        /// </summary>
        static void AttachServer ()
		{
// The field is assigned before any entry is added. If a ConnectConfig call throws partway through,
// childGenerator is left holding only the entries written so far, and code that reads the field
// during the fill also sees a partial map.
childGenerator = new Dictionary<string, int>();
// Each line adds a key or replaces its value. If ConnectConfig returned null, the indexer would
// throw ArgumentNullException and end the fill at that line. Numbering starts at 0 here.
childGenerator[ToolboxTable.ConnectConfig(30069)] = 0;
// Values are written as literals and are not computed from position. Inserting a line in the
// middle means the later values must be rewritten by hand to keep the run unbroken, and deleting a
// line leaves a gap.
childGenerator[ToolboxTable.ConnectConfig(30080)] = 1;
childGenerator[ToolboxTable.ConnectConfig(30093)] = 2;
childGenerator[ToolboxTable.ConnectConfig(30110)] = 3;
childGenerator[ToolboxTable.ConnectConfig(30131)] = 4;
childGenerator[ToolboxTable.ConnectConfig(30144)] = 5;
childGenerator[ToolboxTable.ConnectConfig(30159)] = 6;
// Values follow line order, not the argument. The argument 30954 sits outside the rising run
// around it, yet it still maps to 7.
childGenerator[ToolboxTable.ConnectConfig(30954)] = 7;
childGenerator[ToolboxTable.ConnectConfig(30199)] = 8;
childGenerator[ToolboxTable.ConnectConfig(30218)] = 9;
childGenerator[ToolboxTable.ConnectConfig(30239)] = 10;
childGenerator[ToolboxTable.ConnectConfig(30256)] = 11;
childGenerator[ToolboxTable.ConnectConfig(30265)] = 12;
// The argument 30276 is passed again further down, for value 140. The later write wins, so a
// lookup of this key returns 140 rather than 13 when both calls yield the same string.
childGenerator[ToolboxTable.ConnectConfig(30276)] = 13;
childGenerator[ToolboxTable.ConnectConfig(30289)] = 14;
childGenerator[ToolboxTable.ConnectConfig(30302)] = 15;
childGenerator[ToolboxTable.ConnectConfig(30313)] = 16;
childGenerator[ToolboxTable.ConnectConfig(30322)] = 17;
childGenerator[ToolboxTable.ConnectConfig(30329)] = 18;
childGenerator[ToolboxTable.ConnectConfig(30336)] = 19;
childGenerator[ToolboxTable.ConnectConfig(30347)] = 20;
childGenerator[ToolboxTable.ConnectConfig(30356)] = 21;
childGenerator[ToolboxTable.ConnectConfig(30365)] = 22;
childGenerator[ToolboxTable.ConnectConfig(30372)] = 23;
childGenerator[ToolboxTable.ConnectConfig(30383)] = 24;
childGenerator[ToolboxTable.ConnectConfig(30394)] = 25;
childGenerator[ToolboxTable.ConnectConfig(30403)] = 26;
childGenerator[ToolboxTable.ConnectConfig(30414)] = 27;
childGenerator[ToolboxTable.ConnectConfig(30433)] = 28;
childGenerator[ToolboxTable.ConnectConfig(30442)] = 29;
childGenerator[ToolboxTable.ConnectConfig(30453)] = 30;
childGenerator[ToolboxTable.ConnectConfig(30468)] = 31;
childGenerator[ToolboxTable.ConnectConfig(30485)] = 32;
childGenerator[ToolboxTable.ConnectConfig(30490)] = 33;
childGenerator[ToolboxTable.ConnectConfig(30493)] = 34;
childGenerator[ToolboxTable.ConnectConfig(30496)] = 35;
childGenerator[ToolboxTable.ConnectConfig(30499)] = 36;
childGenerator[ToolboxTable.ConnectConfig(30502)] = 37;
childGenerator[ToolboxTable.ConnectConfig(30505)] = 38;
childGenerator[ToolboxTable.ConnectConfig(30508)] = 39;
childGenerator[ToolboxTable.ConnectConfig(30511)] = 40;
childGenerator[ToolboxTable.ConnectConfig(30514)] = 41;
childGenerator[ToolboxTable.ConnectConfig(30517)] = 42;
childGenerator[ToolboxTable.ConnectConfig(30520)] = 43;
childGenerator[ToolboxTable.ConnectConfig(30523)] = 44;
childGenerator[ToolboxTable.ConnectConfig(30526)] = 45;
childGenerator[ToolboxTable.ConnectConfig(30529)] = 46;
childGenerator[ToolboxTable.ConnectConfig(30532)] = 47;
childGenerator[ToolboxTable.ConnectConfig(30535)] = 48;
childGenerator[ToolboxTable.ConnectConfig(30538)] = 49;
childGenerator[ToolboxTable.ConnectConfig(30541)] = 50;
childGenerator[ToolboxTable.ConnectConfig(30544)] = 51;
childGenerator[ToolboxTable.ConnectConfig(30547)] = 52;
childGenerator[ToolboxTable.ConnectConfig(30550)] = 53;
childGenerator[ToolboxTable.ConnectConfig(30553)] = 54;
childGenerator[ToolboxTable.ConnectConfig(30556)] = 55;
childGenerator[ToolboxTable.ConnectConfig(30559)] = 56;
childGenerator[ToolboxTable.ConnectConfig(30562)] = 57;
childGenerator[ToolboxTable.ConnectConfig(30565)] = 58;
childGenerator[ToolboxTable.ConnectConfig(30568)] = 59;
childGenerator[ToolboxTable.ConnectConfig(30591)] = 60;
childGenerator[ToolboxTable.ConnectConfig(30610)] = 61;
childGenerator[ToolboxTable.ConnectConfig(30635)] = 62;
childGenerator[ToolboxTable.ConnectConfig(30658)] = 63;
// The value depends only on the line's place in the list, so 64 stays with this argument even
// though its number stands apart from its neighbours.
childGenerator[ToolboxTable.ConnectConfig(31376)] = 64;
childGenerator[ToolboxTable.ConnectConfig(30698)] = 65;
childGenerator[ToolboxTable.ConnectConfig(30701)] = 66;
childGenerator[ToolboxTable.ConnectConfig(30704)] = 67;
childGenerator[ToolboxTable.ConnectConfig(28812)] = 68;
childGenerator[ToolboxTable.ConnectConfig(30707)] = 69;
childGenerator[ToolboxTable.ConnectConfig(30710)] = 70;
childGenerator[ToolboxTable.ConnectConfig(29210)] = 71;
childGenerator[ToolboxTable.ConnectConfig(30713)] = 72;
childGenerator[ToolboxTable.ConnectConfig(30716)] = 73;
childGenerator[ToolboxTable.ConnectConfig(30719)] = 74;
childGenerator[ToolboxTable.ConnectConfig(30722)] = 75;
childGenerator[ToolboxTable.ConnectConfig(30725)] = 76;
childGenerator[ToolboxTable.ConnectConfig(30728)] = 77;
childGenerator[ToolboxTable.ConnectConfig(30731)] = 78;
childGenerator[ToolboxTable.ConnectConfig(30734)] = 79;
childGenerator[ToolboxTable.ConnectConfig(30737)] = 80;
childGenerator[ToolboxTable.ConnectConfig(30740)] = 81;
childGenerator[ToolboxTable.ConnectConfig(30743)] = 82;
childGenerator[ToolboxTable.ConnectConfig(30746)] = 83;
childGenerator[ToolboxTable.ConnectConfig(30749)] = 84;
childGenerator[ToolboxTable.ConnectConfig(30752)] = 85;
childGenerator[ToolboxTable.ConnectConfig(30755)] = 86;
childGenerator[ToolboxTable.ConnectConfig(30758)] = 87;
childGenerator[ToolboxTable.ConnectConfig(30761)] = 88;
childGenerator[ToolboxTable.ConnectConfig(30764)] = 89;
childGenerator[ToolboxTable.ConnectConfig(30767)] = 90;
childGenerator[ToolboxTable.ConnectConfig(30770)] = 91;
childGenerator[ToolboxTable.ConnectConfig(30789)] = 92;
childGenerator[ToolboxTable.ConnectConfig(30796)] = 93;
childGenerator[ToolboxTable.ConnectConfig(30817)] = 94;
// This is the first of seven writes with argument 31188, carrying values 95, 97, 109, 111, 112,
// 117 and 125. Each one replaces the one before it, so lookups of that key never return any of the
// first six.
childGenerator[ToolboxTable.ConnectConfig(31188)] = 95;
childGenerator[ToolboxTable.ConnectConfig(37162)] = 96;
// This write replaces the 95 stored two lines above with 97. The value 96 in between belongs to a
// different argument and is not affected.
childGenerator[ToolboxTable.ConnectConfig(31188)] = 97;
childGenerator[ToolboxTable.ConnectConfig(31201)] = 98;
childGenerator[ToolboxTable.ConnectConfig(30909)] = 99;
childGenerator[ToolboxTable.ConnectConfig(31230)] = 100;
childGenerator[ToolboxTable.ConnectConfig(31311)] = 101;
childGenerator[ToolboxTable.ConnectConfig(31108)] = 102;
childGenerator[ToolboxTable.ConnectConfig(31121)] = 103;
childGenerator[ToolboxTable.ConnectConfig(31398)] = 104;
childGenerator[ToolboxTable.ConnectConfig(31328)] = 105;
childGenerator[ToolboxTable.ConnectConfig(32422)] = 106;
childGenerator[ToolboxTable.ConnectConfig(31029)] = 107;
childGenerator[ToolboxTable.ConnectConfig(31630)] = 108;
childGenerator[ToolboxTable.ConnectConfig(31188)] = 109;
childGenerator[ToolboxTable.ConnectConfig(32535)] = 110;
// This write and the next both hit the 31188 key again. Each holds its value only until the next
// write with the same argument.
childGenerator[ToolboxTable.ConnectConfig(31188)] = 111;
childGenerator[ToolboxTable.ConnectConfig(31188)] = 112;
childGenerator[ToolboxTable.ConnectConfig(30679)] = 113;
childGenerator[ToolboxTable.ConnectConfig(30178)] = 114;
childGenerator[ToolboxTable.ConnectConfig(30977)] = 115;
childGenerator[ToolboxTable.ConnectConfig(31255)] = 116;
childGenerator[ToolboxTable.ConnectConfig(31188)] = 117;
childGenerator[ToolboxTable.ConnectConfig(31095)] = 118;
childGenerator[ToolboxTable.ConnectConfig(31563)] = 119;
childGenerator[ToolboxTable.ConnectConfig(31419)] = 120;
childGenerator[ToolboxTable.ConnectConfig(31783)] = 121;
childGenerator[ToolboxTable.ConnectConfig(32887)] = 122;
childGenerator[ToolboxTable.ConnectConfig(31056)] = 123;
childGenerator[ToolboxTable.ConnectConfig(31708)] = 124;
// This is the last write for argument 31188, so 125 is the value a lookup of that key finally
// returns.
childGenerator[ToolboxTable.ConnectConfig(31188)] = 125;
childGenerator[ToolboxTable.ConnectConfig(33000)] = 126;
childGenerator[ToolboxTable.ConnectConfig(32516)] = 127;
childGenerator[ToolboxTable.ConnectConfig(30838)] = 128;
childGenerator[ToolboxTable.ConnectConfig(30859)] = 129;
childGenerator[ToolboxTable.ConnectConfig(30868)] = 130;
childGenerator[ToolboxTable.ConnectConfig(30937)] = 131;
childGenerator[ToolboxTable.ConnectConfig(30902)] = 132;
childGenerator[ToolboxTable.ConnectConfig(31888)] = 133;
childGenerator[ToolboxTable.ConnectConfig(30922)] = 134;
childGenerator[ToolboxTable.ConnectConfig(31473)] = 135;
childGenerator[ToolboxTable.ConnectConfig(32064)] = 136;
childGenerator[ToolboxTable.ConnectConfig(31581)] = 137;
childGenerator[ToolboxTable.ConnectConfig(31002)] = 138;
childGenerator[ToolboxTable.ConnectConfig(31757)] = 139;
// This write repeats the argument used for value 13, replacing 13 with 140 under that key. The
// total number of keys therefore drops by one compared with the number of lines.
childGenerator[ToolboxTable.ConnectConfig(30276)] = 140;
childGenerator[ToolboxTable.ConnectConfig(31981)] = 141;
childGenerator[ToolboxTable.ConnectConfig(31430)] = 142;
childGenerator[ToolboxTable.ConnectConfig(31907)] = 143;
childGenerator[ToolboxTable.ConnectConfig(31824)] = 144;
childGenerator[ToolboxTable.ConnectConfig(31958)] = 145;
childGenerator[ToolboxTable.ConnectConfig(32037)] = 146;
childGenerator[ToolboxTable.ConnectConfig(31387)] = 147;
childGenerator[ToolboxTable.ConnectConfig(31778)] = 148;
childGenerator[ToolboxTable.ConnectConfig(31169)] = 149;
childGenerator[ToolboxTable.ConnectConfig(31140)] = 150;
childGenerator[ToolboxTable.ConnectConfig(31499)] = 151;
childGenerator[ToolboxTable.ConnectConfig(31734)] = 152;
childGenerator[ToolboxTable.ConnectConfig(31635)] = 153;
childGenerator[ToolboxTable.ConnectConfig(31282)] = 154;
childGenerator[ToolboxTable.ConnectConfig(31854)] = 155;
childGenerator[ToolboxTable.ConnectConfig(31809)] = 156;
childGenerator[ToolboxTable.ConnectConfig(31931)] = 157;
childGenerator[ToolboxTable.ConnectConfig(31351)] = 158;
childGenerator[ToolboxTable.ConnectConfig(32138)] = 159;
childGenerator[ToolboxTable.ConnectConfig(32083)] = 160;
childGenerator[ToolboxTable.ConnectConfig(32096)] = 161;
childGenerator[ToolboxTable.ConnectConfig(32162)] = 162;
childGenerator[ToolboxTable.ConnectConfig(32119)] = 163;
childGenerator[ToolboxTable.ConnectConfig(32151)] = 164;
childGenerator[ToolboxTable.ConnectConfig(31576)] = 165;
childGenerator[ToolboxTable.ConnectConfig(32175)] = 166;
childGenerator[ToolboxTable.ConnectConfig(32247)] = 167;
childGenerator[ToolboxTable.ConnectConfig(32192)] = 168;
childGenerator[ToolboxTable.ConnectConfig(32205)] = 169;
childGenerator[ToolboxTable.ConnectConfig(32228)] = 170;
childGenerator[ToolboxTable.ConnectConfig(32315)] = 171;
childGenerator[ToolboxTable.ConnectConfig(32260)] = 172;
childGenerator[ToolboxTable.ConnectConfig(32273)] = 173;
childGenerator[ToolboxTable.ConnectConfig(32296)] = 174;
// Entries here are written in a different order from their argument values. Because a dictionary
// lookup depends only on the key, that order affects nothing except which value wins when a key
// repeats.
childGenerator[ToolboxTable.ConnectConfig(31802)] = 175;
childGenerator[ToolboxTable.ConnectConfig(32328)] = 176;
childGenerator[ToolboxTable.ConnectConfig(32396)] = 177;
childGenerator[ToolboxTable.ConnectConfig(32341)] = 178;
childGenerator[ToolboxTable.ConnectConfig(32354)] = 179;
childGenerator[ToolboxTable.ConnectConfig(32409)] = 180;
childGenerator[ToolboxTable.ConnectConfig(32377)] = 181;
childGenerator[ToolboxTable.ConnectConfig(32020)] = 182;
childGenerator[ToolboxTable.ConnectConfig(31617)] = 183;
childGenerator[ToolboxTable.ConnectConfig(32490)] = 184;
childGenerator[ToolboxTable.ConnectConfig(32435)] = 185;
childGenerator[ToolboxTable.ConnectConfig(32448)] = 186;
childGenerator[ToolboxTable.ConnectConfig(32471)] = 187;
childGenerator[ToolboxTable.ConnectConfig(32503)] = 188;
childGenerator[ToolboxTable.ConnectConfig(31843)] = 189;
childGenerator[ToolboxTable.ConnectConfig(31713)] = 190;
childGenerator[ToolboxTable.ConnectConfig(32603)] = 191;
childGenerator[ToolboxTable.ConnectConfig(32548)] = 192;
childGenerator[ToolboxTable.ConnectConfig(32561)] = 193;
childGenerator[ToolboxTable.ConnectConfig(32627)] = 194;
childGenerator[ToolboxTable.ConnectConfig(32584)] = 195;
childGenerator[ToolboxTable.ConnectConfig(32616)] = 196;
childGenerator[ToolboxTable.ConnectConfig(31660)] = 197;
childGenerator[ToolboxTable.ConnectConfig(32640)] = 198;
childGenerator[ToolboxTable.ConnectConfig(32712)] = 199;
childGenerator[ToolboxTable.ConnectConfig(32657)] = 200;
childGenerator[ToolboxTable.ConnectConfig(32670)] = 201;
childGenerator[ToolboxTable.ConnectConfig(32693)] = 202;
childGenerator[ToolboxTable.ConnectConfig(32780)] = 203;
childGenerator[ToolboxTable.ConnectConfig(32725)] = 204;
childGenerator[ToolboxTable.ConnectConfig(32738)] = 205;
childGenerator[ToolboxTable.ConnectConfig(32761)] = 206;
childGenerator[ToolboxTable.ConnectConfig(32013)] = 207;
childGenerator[ToolboxTable.ConnectConfig(32793)] = 208;
childGenerator[ToolboxTable.ConnectConfig(32861)] = 209;
childGenerator[ToolboxTable.ConnectConfig(32806)] = 210;
childGenerator[ToolboxTable.ConnectConfig(32819)] = 211;
childGenerator[ToolboxTable.ConnectConfig(32874)] = 212;
childGenerator[ToolboxTable.ConnectConfig(32842)] = 213;
childGenerator[ToolboxTable.ConnectConfig(31875)] = 214;
childGenerator[ToolboxTable.ConnectConfig(31695)] = 215;
childGenerator[ToolboxTable.ConnectConfig(32955)] = 216;
childGenerator[ToolboxTable.ConnectConfig(32900)] = 217;
childGenerator[ToolboxTable.ConnectConfig(32913)] = 218;
childGenerator[ToolboxTable.ConnectConfig(32936)] = 219;
childGenerator[ToolboxTable.ConnectConfig(32968)] = 220;
childGenerator[ToolboxTable.ConnectConfig(31920)] = 221;
// This is the final write, value 222. Seven of the 223 writes reuse an earlier argument, so the
// map holds at most 216 keys. If ConnectConfig returns equal strings for equal arguments, the
// values 13, 95, 97, 109, 111, 112 and 117 can never come back from a lookup.
childGenerator[ToolboxTable.ConnectConfig(32981)] = 222;
		}
	}
}
