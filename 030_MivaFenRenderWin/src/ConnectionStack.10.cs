/*
 * Fills the shared static table childCategory, which maps strings returned by
 * PathAttribute.UpdateGroup to small integers numbered 0 through 223 in the order the entries are
 * written. ConnectAction builds a fresh Dictionary on each run, so earlier contents are dropped
 * and any reader of the field sees whatever the most recent call left. Keys use the default
 * ordinal, case-sensitive string comparer, so a lookup must pass a name spelled exactly as
 * UpdateGroup produced it. The indexer overwrites instead of throwing, so a key written more than
 * once keeps only its last number.
 */
using System.Collections.Generic;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Render.Win
{
	internal partial class ConnectionStack : AddinToken
	{

		/// <summary>
		/// Runs as 224 indexer writes with no branching, and the Dictionary grows as needed. The
		/// final entry count can be lower than 224 whenever the same key string is written twice.
		/// </summary>
		private static void ConnectAction()
		{
			// The field is replaced, not cleared. Code that already holds a reference to the
			// previous Dictionary keeps seeing the old map, and only later reads of childCategory
			// see the rebuilt one.
			ConnectionStack.childCategory = new Dictionary<string, int>();
			// The stored value is the literal on the same line, not the argument to UpdateGroup:
			// here argument 30069 gives number 0. Because the numbers are typed by hand, inserting
			// an entry means renumbering every later value to keep the run from 0 to 223 without
			// gaps.
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(30069)] = 0;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(30080)] = 1;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(30093)] = 2;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(30110)] = 3;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(30131)] = 4;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(30144)] = 5;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(30159)] = 6;
			// The arguments mostly rise from line to line, but some do not, such as 30954 here
			// between 30159 and 30199. Each number sits on its own line, so moving lines changes
			// nothing except which write wins when a key repeats.
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(30954)] = 7;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(30199)] = 8;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(30218)] = 9;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(30239)] = 10;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(30256)] = 11;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(30265)] = 12;
			// Argument 30276 is written here with 13 and again further down with 140. If
			// UpdateGroup returns the same string for the same argument, the later write replaces
			// this one: a lookup gets 140, and 13 is left with no key.
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(30276)] = 13;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(30289)] = 14;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(30302)] = 15;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(30313)] = 16;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(30322)] = 17;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(30329)] = 18;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(30336)] = 19;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(30347)] = 20;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(30356)] = 21;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(30365)] = 22;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(30372)] = 23;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(30383)] = 24;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(30394)] = 25;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(30403)] = 26;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(30414)] = 27;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(30433)] = 28;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(30442)] = 29;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(30453)] = 30;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(30468)] = 31;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(30485)] = 32;
			// From here the arguments step by exactly 3 (30490, 30493, up to 30568) while the
			// values step by 1. Nothing in this method depends on that spacing.
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(30490)] = 33;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(30493)] = 34;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(30496)] = 35;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(30499)] = 36;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(30502)] = 37;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(30505)] = 38;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(30508)] = 39;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(30511)] = 40;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(30514)] = 41;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(30517)] = 42;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(30520)] = 43;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(30523)] = 44;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(30526)] = 45;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(30529)] = 46;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(30532)] = 47;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(30535)] = 48;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(30538)] = 49;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(30541)] = 50;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(30544)] = 51;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(30547)] = 52;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(30550)] = 53;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(30553)] = 54;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(30556)] = 55;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(30559)] = 56;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(30562)] = 57;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(30565)] = 58;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(30568)] = 59;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(30591)] = 60;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(30610)] = 61;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(30635)] = 62;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(30658)] = 63;
			// Arguments 31376 here and 28812 and 29210 a few lines below fall outside the rising
			// run. Each is still an ordinary write of its string to the number on its line.
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(31376)] = 64;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(30698)] = 65;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(30701)] = 66;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(30704)] = 67;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(28812)] = 68;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(30707)] = 69;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(30710)] = 70;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(29210)] = 71;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(30713)] = 72;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(30716)] = 73;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(30719)] = 74;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(30722)] = 75;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(30725)] = 76;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(30728)] = 77;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(30731)] = 78;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(30734)] = 79;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(30737)] = 80;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(30740)] = 81;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(30743)] = 82;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(30746)] = 83;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(30749)] = 84;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(30752)] = 85;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(30755)] = 86;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(30758)] = 87;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(30761)] = 88;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(30764)] = 89;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(30767)] = 90;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(30770)] = 91;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(30789)] = 92;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(30796)] = 93;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(30817)] = 94;
			// Argument 31188 is first written here with 95 and then again with 97, 109, 111, 112,
			// 117 and 125. If the same argument yields the same string, each write replaces the
			// one before. The surviving entry is then 31188 to 125, and 95, 97, 109, 111, 112 and
			// 117 cannot be reached through a lookup by key.
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(31188)] = 95;
			// Argument 37162 is the largest in the list. It is a separate key from the 31188
			// writes on either side, so its number 96 is not affected by them.
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(37162)] = 96;
			// Replaces the value written two lines above for the same argument. The indexer
			// accepts an existing key, whereas Dictionary.Add would throw ArgumentException at
			// this point.
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(31188)] = 97;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(31201)] = 98;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(30909)] = 99;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(31230)] = 100;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(31311)] = 101;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(31108)] = 102;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(31121)] = 103;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(31398)] = 104;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(31328)] = 105;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(32422)] = 106;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(31029)] = 107;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(31630)] = 108;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(31188)] = 109;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(32535)] = 110;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(31188)] = 111;
			// Two writes of 31188 in a row: 111 from the line above is replaced at once by 112.
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(31188)] = 112;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(30679)] = 113;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(30178)] = 114;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(30977)] = 115;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(31255)] = 116;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(31188)] = 117;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(31095)] = 118;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(31563)] = 119;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(31419)] = 120;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(31783)] = 121;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(32887)] = 122;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(31056)] = 123;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(31708)] = 124;
			// This is the last write for argument 31188, so 125 is the number a lookup of that
			// string returns, given the condition noted at its first write.
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(31188)] = 125;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(33000)] = 126;
			// Repeats argument 30276 from near the start of the list, and this later write sets
			// that key to 140.
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(32516)] = 127;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(30838)] = 128;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(30859)] = 129;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(30868)] = 130;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(30937)] = 131;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(30902)] = 132;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(31888)] = 133;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(30922)] = 134;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(31473)] = 135;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(32064)] = 136;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(31581)] = 137;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(31002)] = 138;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(31757)] = 139;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(30276)] = 140;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(31981)] = 141;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(31430)] = 142;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(31907)] = 143;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(31824)] = 144;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(31958)] = 145;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(32037)] = 146;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(31387)] = 147;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(31778)] = 148;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(31169)] = 149;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(31140)] = 150;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(31499)] = 151;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(31734)] = 152;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(31635)] = 153;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(31282)] = 154;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(31854)] = 155;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(31809)] = 156;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(31931)] = 157;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(31351)] = 158;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(32138)] = 159;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(32083)] = 160;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(32096)] = 161;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(32162)] = 162;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(32119)] = 163;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(32151)] = 164;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(31576)] = 165;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(32175)] = 166;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(32247)] = 167;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(32192)] = 168;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(32205)] = 169;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(32228)] = 170;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(32315)] = 171;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(32260)] = 172;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(32273)] = 173;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(32296)] = 174;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(31802)] = 175;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(32328)] = 176;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(32396)] = 177;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(32341)] = 178;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(32354)] = 179;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(32409)] = 180;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(32377)] = 181;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(32020)] = 182;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(31617)] = 183;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(32490)] = 184;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(32435)] = 185;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(32448)] = 186;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(32471)] = 187;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(32503)] = 188;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(31843)] = 189;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(31713)] = 190;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(32603)] = 191;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(32548)] = 192;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(32561)] = 193;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(32627)] = 194;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(32584)] = 195;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(32616)] = 196;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(31660)] = 197;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(32640)] = 198;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(32712)] = 199;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(32657)] = 200;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(32670)] = 201;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(32693)] = 202;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(32780)] = 203;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(32725)] = 204;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(32738)] = 205;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(32761)] = 206;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(32013)] = 207;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(32793)] = 208;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(32861)] = 209;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(32806)] = 210;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(32819)] = 211;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(32874)] = 212;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(32842)] = 213;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(31875)] = 214;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(31695)] = 215;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(32955)] = 216;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(32900)] = 217;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(32913)] = 218;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(32936)] = 219;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(32968)] = 220;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(31920)] = 221;
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(32981)] = 222;
			// The last write gives 223, the highest number. Reading the indexer with a name that
			// was never written here throws KeyNotFoundException, so TryGetValue or ContainsKey is
			// the way to test whether a name is present.
			ConnectionStack.childCategory[PathAttribute.UpdateGroup(32002)] = 223;
		}
	}
}
