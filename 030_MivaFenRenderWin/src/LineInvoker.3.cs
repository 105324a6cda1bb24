/*
 * Builds a table in the static field wrapperLength that maps strings to the position numbers 0
 * through 222. Each key is whatever ProjectList.DeployAspect returns for a fixed integer argument.
 * The single method ProcessFunction creates a new Dictionary and fills it with one indexer
 * assignment per position, in source order. An indexer assignment replaces a repeated key instead
 * of rejecting it, so a string produced more than once keeps the position from its last
 * assignment. Looking a string up in wrapperLength gives its position.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.IO.Compression;

namespace MivaFen.Render.Win
{
    internal partial class LineInvoker : DatabaseSerializer {

		/// <summary>
		/// Takes no input and returns nothing; its whole effect is to replace wrapperLength. Each
		/// of the 223 assignments calls ProjectList.DeployAspect once, so any exception that method
		/// throws stops the fill partway. A null key does the same, because the Dictionary indexer
		/// throws ArgumentNullException for it. Either way wrapperLength is left holding the partly
		/// filled new table, since the field is assigned before the first entry.
		/// </summary>
		private static void ProcessFunction() {
        // Assigning a fresh dictionary first drops whatever an earlier call stored, so a second
        // call rebuilds from empty rather than merging. The default string comparer is ordinal and
        // case-sensitive. Two keys that differ only in letter case are therefore separate entries.
        wrapperLength = new Dictionary<String, int>();
			// Positions are given out one per line, starting at 0 and rising by exactly 1 to 222.
			// Each position is its own literal and is not computed from the DeployAspect argument,
			// so it cannot be derived from the argument and must be read from this table.
			wrapperLength[ProjectList.DeployAspect(30069)] = 0;
			wrapperLength[ProjectList.DeployAspect(30080)] = 1;
			wrapperLength[ProjectList.DeployAspect(30093)] = 2;
			wrapperLength[ProjectList.DeployAspect(30110)] = 3;
			wrapperLength[ProjectList.DeployAspect(30131)] = 4;
			wrapperLength[ProjectList.DeployAspect(30144)] = 5;
			wrapperLength[ProjectList.DeployAspect(30159)] = 6;
			wrapperLength[ProjectList.DeployAspect(30954)] = 7;
			wrapperLength[ProjectList.DeployAspect(30199)] = 8;
			wrapperLength[ProjectList.DeployAspect(30218)] = 9;
			wrapperLength[ProjectList.DeployAspect(30239)] = 10;
			wrapperLength[ProjectList.DeployAspect(30256)] = 11;
			wrapperLength[ProjectList.DeployAspect(30265)] = 12;
			// This is the first of two assignments with argument 30276; the second gives position
			// 140 and runs later. If DeployAspect returns the same string both times, that later
			// line overwrites this one. Position 13 would then not appear as a value in the
			// finished table.
			wrapperLength[ProjectList.DeployAspect(30276)] = 13;
			wrapperLength[ProjectList.DeployAspect(30289)] = 14;
			wrapperLength[ProjectList.DeployAspect(30302)] = 15;
			wrapperLength[ProjectList.DeployAspect(30313)] = 16;
			wrapperLength[ProjectList.DeployAspect(30322)] = 17;
			wrapperLength[ProjectList.DeployAspect(30329)] = 18;
			wrapperLength[ProjectList.DeployAspect(30336)] = 19;
			wrapperLength[ProjectList.DeployAspect(30347)] = 20;
			wrapperLength[ProjectList.DeployAspect(30356)] = 21;
			wrapperLength[ProjectList.DeployAspect(30365)] = 22;
			wrapperLength[ProjectList.DeployAspect(30372)] = 23;
			wrapperLength[ProjectList.DeployAspect(30383)] = 24;
			wrapperLength[ProjectList.DeployAspect(30394)] = 25;
			wrapperLength[ProjectList.DeployAspect(30403)] = 26;
			wrapperLength[ProjectList.DeployAspect(30414)] = 27;
			wrapperLength[ProjectList.DeployAspect(30433)] = 28;
			wrapperLength[ProjectList.DeployAspect(30442)] = 29;
			wrapperLength[ProjectList.DeployAspect(30453)] = 30;
			wrapperLength[ProjectList.DeployAspect(30468)] = 31;
			wrapperLength[ProjectList.DeployAspect(30485)] = 32;
			wrapperLength[ProjectList.DeployAspect(30490)] = 33;
			wrapperLength[ProjectList.DeployAspect(30493)] = 34;
			wrapperLength[ProjectList.DeployAspect(30496)] = 35;
			wrapperLength[ProjectList.DeployAspect(30499)] = 36;
			wrapperLength[ProjectList.DeployAspect(30502)] = 37;
			wrapperLength[ProjectList.DeployAspect(30505)] = 38;
			wrapperLength[ProjectList.DeployAspect(30508)] = 39;
			wrapperLength[ProjectList.DeployAspect(30511)] = 40;
			wrapperLength[ProjectList.DeployAspect(30514)] = 41;
			wrapperLength[ProjectList.DeployAspect(30517)] = 42;
			wrapperLength[ProjectList.DeployAspect(30520)] = 43;
			wrapperLength[ProjectList.DeployAspect(30523)] = 44;
			wrapperLength[ProjectList.DeployAspect(30526)] = 45;
			wrapperLength[ProjectList.DeployAspect(30529)] = 46;
			wrapperLength[ProjectList.DeployAspect(30532)] = 47;
			wrapperLength[ProjectList.DeployAspect(30535)] = 48;
			wrapperLength[ProjectList.DeployAspect(30538)] = 49;
			wrapperLength[ProjectList.DeployAspect(30541)] = 50;
			wrapperLength[ProjectList.DeployAspect(30544)] = 51;
			wrapperLength[ProjectList.DeployAspect(30547)] = 52;
			wrapperLength[ProjectList.DeployAspect(30550)] = 53;
			wrapperLength[ProjectList.DeployAspect(30553)] = 54;
			wrapperLength[ProjectList.DeployAspect(30556)] = 55;
			wrapperLength[ProjectList.DeployAspect(30559)] = 56;
			wrapperLength[ProjectList.DeployAspect(30562)] = 57;
			wrapperLength[ProjectList.DeployAspect(30565)] = 58;
			wrapperLength[ProjectList.DeployAspect(30568)] = 59;
			wrapperLength[ProjectList.DeployAspect(30591)] = 60;
			wrapperLength[ProjectList.DeployAspect(30610)] = 61;
			wrapperLength[ProjectList.DeployAspect(30635)] = 62;
			wrapperLength[ProjectList.DeployAspect(30658)] = 63;
			wrapperLength[ProjectList.DeployAspect(31376)] = 64;
			wrapperLength[ProjectList.DeployAspect(30698)] = 65;
			wrapperLength[ProjectList.DeployAspect(30701)] = 66;
			wrapperLength[ProjectList.DeployAspect(30704)] = 67;
			wrapperLength[ProjectList.DeployAspect(28812)] = 68;
			wrapperLength[ProjectList.DeployAspect(30707)] = 69;
			wrapperLength[ProjectList.DeployAspect(30710)] = 70;
			wrapperLength[ProjectList.DeployAspect(29210)] = 71;
			wrapperLength[ProjectList.DeployAspect(30713)] = 72;
			wrapperLength[ProjectList.DeployAspect(30716)] = 73;
			wrapperLength[ProjectList.DeployAspect(30719)] = 74;
			wrapperLength[ProjectList.DeployAspect(30722)] = 75;
			wrapperLength[ProjectList.DeployAspect(30725)] = 76;
			wrapperLength[ProjectList.DeployAspect(30728)] = 77;
			wrapperLength[ProjectList.DeployAspect(30731)] = 78;
			wrapperLength[ProjectList.DeployAspect(30734)] = 79;
			wrapperLength[ProjectList.DeployAspect(30737)] = 80;
			wrapperLength[ProjectList.DeployAspect(30740)] = 81;
			wrapperLength[ProjectList.DeployAspect(30743)] = 82;
			wrapperLength[ProjectList.DeployAspect(30746)] = 83;
			wrapperLength[ProjectList.DeployAspect(30749)] = 84;
			wrapperLength[ProjectList.DeployAspect(30752)] = 85;
			wrapperLength[ProjectList.DeployAspect(30755)] = 86;
			wrapperLength[ProjectList.DeployAspect(30758)] = 87;
			wrapperLength[ProjectList.DeployAspect(30761)] = 88;
			wrapperLength[ProjectList.DeployAspect(30764)] = 89;
			wrapperLength[ProjectList.DeployAspect(30767)] = 90;
			wrapperLength[ProjectList.DeployAspect(30770)] = 91;
			wrapperLength[ProjectList.DeployAspect(30789)] = 92;
			wrapperLength[ProjectList.DeployAspect(30796)] = 93;
			wrapperLength[ProjectList.DeployAspect(30817)] = 94;
			// Argument 31188 is used seven times, for positions 95, 97, 109, 111, 112, 117 and
			// 125. If each call yields the same string, every repeat overwrites the one before.
			// The key ends at 125, and the other six positions never appear as values. Moving any
			// of these lines changes which position survives.
			wrapperLength[ProjectList.DeployAspect(31188)] = 95;
			wrapperLength[ProjectList.DeployAspect(37162)] = 96;
			// Repeat of 31188. If its string matches the one from position 95, this line replaces
			// 95 with 97.
			wrapperLength[ProjectList.DeployAspect(31188)] = 97;
			wrapperLength[ProjectList.DeployAspect(31201)] = 98;
			wrapperLength[ProjectList.DeployAspect(30909)] = 99;
			wrapperLength[ProjectList.DeployAspect(31230)] = 100;
			wrapperLength[ProjectList.DeployAspect(31311)] = 101;
			wrapperLength[ProjectList.DeployAspect(31108)] = 102;
			wrapperLength[ProjectList.DeployAspect(31121)] = 103;
			wrapperLength[ProjectList.DeployAspect(31398)] = 104;
			wrapperLength[ProjectList.DeployAspect(31328)] = 105;
			wrapperLength[ProjectList.DeployAspect(32422)] = 106;
			wrapperLength[ProjectList.DeployAspect(31029)] = 107;
			wrapperLength[ProjectList.DeployAspect(31630)] = 108;
			// Repeat of 31188, moving its key from 97 to 109 under the same condition.
			wrapperLength[ProjectList.DeployAspect(31188)] = 109;
			wrapperLength[ProjectList.DeployAspect(32535)] = 110;
			// Repeat of 31188; the key now goes from 109 to 111.
			wrapperLength[ProjectList.DeployAspect(31188)] = 111;
			// Repeat of 31188 directly after the previous one, so the key holds 112 only until the
			// later uses of 31188.
			wrapperLength[ProjectList.DeployAspect(31188)] = 112;
			wrapperLength[ProjectList.DeployAspect(30679)] = 113;
			wrapperLength[ProjectList.DeployAspect(30178)] = 114;
			wrapperLength[ProjectList.DeployAspect(30977)] = 115;
			wrapperLength[ProjectList.DeployAspect(31255)] = 116;
			// Sixth use of 31188, setting 117, which the entry for position 125 replaces later.
			wrapperLength[ProjectList.DeployAspect(31188)] = 117;
			wrapperLength[ProjectList.DeployAspect(31095)] = 118;
			wrapperLength[ProjectList.DeployAspect(31563)] = 119;
			wrapperLength[ProjectList.DeployAspect(31419)] = 120;
			wrapperLength[ProjectList.DeployAspect(31783)] = 121;
			wrapperLength[ProjectList.DeployAspect(32887)] = 122;
			wrapperLength[ProjectList.DeployAspect(31056)] = 123;
			wrapperLength[ProjectList.DeployAspect(31708)] = 124;
			// Final use of 31188. Because it runs after the entries for positions 95 through 117,
			// it sets the value that stays for that key, 125.
			wrapperLength[ProjectList.DeployAspect(31188)] = 125;
			wrapperLength[ProjectList.DeployAspect(33000)] = 126;
			wrapperLength[ProjectList.DeployAspect(32516)] = 127;
			wrapperLength[ProjectList.DeployAspect(30838)] = 128;
			wrapperLength[ProjectList.DeployAspect(30859)] = 129;
			wrapperLength[ProjectList.DeployAspect(30868)] = 130;
			wrapperLength[ProjectList.DeployAspect(30937)] = 131;
			wrapperLength[ProjectList.DeployAspect(30902)] = 132;
			wrapperLength[ProjectList.DeployAspect(31888)] = 133;
			wrapperLength[ProjectList.DeployAspect(30922)] = 134;
			wrapperLength[ProjectList.DeployAspect(31473)] = 135;
			wrapperLength[ProjectList.DeployAspect(32064)] = 136;
			wrapperLength[ProjectList.DeployAspect(31581)] = 137;
			wrapperLength[ProjectList.DeployAspect(31002)] = 138;
			wrapperLength[ProjectList.DeployAspect(31757)] = 139;
			// Second use of 30276. When both calls yield the same string, this replaces the value
			// 13 set earlier with 140.
			wrapperLength[ProjectList.DeployAspect(30276)] = 140;
			wrapperLength[ProjectList.DeployAspect(31981)] = 141;
			wrapperLength[ProjectList.DeployAspect(31430)] = 142;
			wrapperLength[ProjectList.DeployAspect(31907)] = 143;
			wrapperLength[ProjectList.DeployAspect(31824)] = 144;
			wrapperLength[ProjectList.DeployAspect(31958)] = 145;
			wrapperLength[ProjectList.DeployAspect(32037)] = 146;
			wrapperLength[ProjectList.DeployAspect(31387)] = 147;
			wrapperLength[ProjectList.DeployAspect(31778)] = 148;
			wrapperLength[ProjectList.DeployAspect(31169)] = 149;
			wrapperLength[ProjectList.DeployAspect(31140)] = 150;
			wrapperLength[ProjectList.DeployAspect(31499)] = 151;
			wrapperLength[ProjectList.DeployAspect(31734)] = 152;
			wrapperLength[ProjectList.DeployAspect(31635)] = 153;
			wrapperLength[ProjectList.DeployAspect(31282)] = 154;
			wrapperLength[ProjectList.DeployAspect(31854)] = 155;
			wrapperLength[ProjectList.DeployAspect(31809)] = 156;
			wrapperLength[ProjectList.DeployAspect(31931)] = 157;
			wrapperLength[ProjectList.DeployAspect(31351)] = 158;
			wrapperLength[ProjectList.DeployAspect(32138)] = 159;
			wrapperLength[ProjectList.DeployAspect(32083)] = 160;
			wrapperLength[ProjectList.DeployAspect(32096)] = 161;
			wrapperLength[ProjectList.DeployAspect(32162)] = 162;
			wrapperLength[ProjectList.DeployAspect(32119)] = 163;
			wrapperLength[ProjectList.DeployAspect(32151)] = 164;
			wrapperLength[ProjectList.DeployAspect(31576)] = 165;
			wrapperLength[ProjectList.DeployAspect(32175)] = 166;
			wrapperLength[ProjectList.DeployAspect(32247)] = 167;
			wrapperLength[ProjectList.DeployAspect(32192)] = 168;
			wrapperLength[ProjectList.DeployAspect(32205)] = 169;
			wrapperLength[ProjectList.DeployAspect(32228)] = 170;
			wrapperLength[ProjectList.DeployAspect(32315)] = 171;
			wrapperLength[ProjectList.DeployAspect(32260)] = 172;
			wrapperLength[ProjectList.DeployAspect(32273)] = 173;
			wrapperLength[ProjectList.DeployAspect(32296)] = 174;
			wrapperLength[ProjectList.DeployAspect(31802)] = 175;
			wrapperLength[ProjectList.DeployAspect(32328)] = 176;
			wrapperLength[ProjectList.DeployAspect(32396)] = 177;
			wrapperLength[ProjectList.DeployAspect(32341)] = 178;
			wrapperLength[ProjectList.DeployAspect(32354)] = 179;
			wrapperLength[ProjectList.DeployAspect(32409)] = 180;
			wrapperLength[ProjectList.DeployAspect(32377)] = 181;
			wrapperLength[ProjectList.DeployAspect(32020)] = 182;
			wrapperLength[ProjectList.DeployAspect(31617)] = 183;
			wrapperLength[ProjectList.DeployAspect(32490)] = 184;
			wrapperLength[ProjectList.DeployAspect(32435)] = 185;
			wrapperLength[ProjectList.DeployAspect(32448)] = 186;
			wrapperLength[ProjectList.DeployAspect(32471)] = 187;
			wrapperLength[ProjectList.DeployAspect(32503)] = 188;
			wrapperLength[ProjectList.DeployAspect(31843)] = 189;
			wrapperLength[ProjectList.DeployAspect(31713)] = 190;
			wrapperLength[ProjectList.DeployAspect(32603)] = 191;
			wrapperLength[ProjectList.DeployAspect(32548)] = 192;
			wrapperLength[ProjectList.DeployAspect(32561)] = 193;
			wrapperLength[ProjectList.DeployAspect(32627)] = 194;
			wrapperLength[ProjectList.DeployAspect(32584)] = 195;
			wrapperLength[ProjectList.DeployAspect(32616)] = 196;
			wrapperLength[ProjectList.DeployAspect(31660)] = 197;
			wrapperLength[ProjectList.DeployAspect(32640)] = 198;
			wrapperLength[ProjectList.DeployAspect(32712)] = 199;
			wrapperLength[ProjectList.DeployAspect(32657)] = 200;
			wrapperLength[ProjectList.DeployAspect(32670)] = 201;
			wrapperLength[ProjectList.DeployAspect(32693)] = 202;
			wrapperLength[ProjectList.DeployAspect(32780)] = 203;
			wrapperLength[ProjectList.DeployAspect(32725)] = 204;
			wrapperLength[ProjectList.DeployAspect(32738)] = 205;
			wrapperLength[ProjectList.DeployAspect(32761)] = 206;
			wrapperLength[ProjectList.DeployAspect(32013)] = 207;
			wrapperLength[ProjectList.DeployAspect(32793)] = 208;
			wrapperLength[ProjectList.DeployAspect(32861)] = 209;
			wrapperLength[ProjectList.DeployAspect(32806)] = 210;
			wrapperLength[ProjectList.DeployAspect(32819)] = 211;
			wrapperLength[ProjectList.DeployAspect(32874)] = 212;
			wrapperLength[ProjectList.DeployAspect(32842)] = 213;
			wrapperLength[ProjectList.DeployAspect(31875)] = 214;
			wrapperLength[ProjectList.DeployAspect(31695)] = 215;
			wrapperLength[ProjectList.DeployAspect(32955)] = 216;
			wrapperLength[ProjectList.DeployAspect(32900)] = 217;
			wrapperLength[ProjectList.DeployAspect(32913)] = 218;
			wrapperLength[ProjectList.DeployAspect(32936)] = 219;
			wrapperLength[ProjectList.DeployAspect(32968)] = 220;
			wrapperLength[ProjectList.DeployAspect(31920)] = 221;
			// Last entry, position 222. Nothing runs after it, so 222 is always present as a value
			// and is the largest one stored. The 223 assignments use 216 distinct arguments,
			// because 31188 repeats six extra times and 30276 once. The table holds at most 216
			// keys, and fewer if different arguments ever yield the same string.
			wrapperLength[ProjectList.DeployAspect(32981)] = 222;
		}
	}
}
