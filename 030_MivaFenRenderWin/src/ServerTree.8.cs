/*
 * Builds two static lookup tables that map strings to small integers. Each table pairs the string
 * that ViewResolver.JoinLine returns for an integer argument with that entry's position in a fixed
 * list, from 0 to 222. EditMenuItem fills versionHandle and ResolveQueue fills activeLine; both
 * walk the same argument list in the same order, so the two tables hold the same pairs. Each
 * method allocates a new dictionary before filling it, so calling it again starts from empty
 * rather than merging. Entries are written with the indexer, so a key that comes up again takes
 * the later value instead of throwing.
 */
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using MivaFen.Graphics;
using MivaFen.Graphics.Colors;
using MivaFen.Graphics.Text;
using MivaFen.Graphics.Text.Fonts;
using MivaFen.Graphics.Text.Fonts.OpenType.Cidf;
using MivaFen.Primitives;
using MivaFen.Actions;

namespace MivaFen.Render.Win
{
	internal partial class ServerTree : DeviceResolver
	{
		/// <summary>
		/// Fills versionHandle with 223 assignments. Each one stores a JoinLine string as the key
		/// and that assignment's position as the value. Code that reads versionHandle depends on
		/// this method having run at least once. It takes no input and has no other effects beyond
		/// the JoinLine calls. The argument list must stay identical to the one in ResolveQueue, in
		/// both content and order, for the two tables to agree key for key.
		/// </summary>
		private static void EditMenuItem()
		{
			// A new dictionary replaces the old one, so entries from an earlier call are
			// discarded. Any code still holding a reference to the previous instance keeps seeing
			// that instance. The default string comparer is used, so key matching is ordinal and
			// case-sensitive. If JoinLine returned null, the indexer below would throw
			// ArgumentNullException.
			versionHandle = new Dictionary<string, int>();

			// The value stored is the entry's place in this list, not anything derived from the
			// argument. For example, JoinLine(30069) maps to 0 and JoinLine(30080) maps to 1. The
			// arguments are passed through as opaque numbers. Only the strings JoinLine produces
			// for them matter to the table.
			versionHandle[ViewResolver.JoinLine(30069)] = 0;
			versionHandle[ViewResolver.JoinLine(30080)] = 1;
			versionHandle[ViewResolver.JoinLine(30093)] = 2;
			versionHandle[ViewResolver.JoinLine(30110)] = 3;
			versionHandle[ViewResolver.JoinLine(30131)] = 4;
			versionHandle[ViewResolver.JoinLine(30144)] = 5;
			versionHandle[ViewResolver.JoinLine(30159)] = 6;
			versionHandle[ViewResolver.JoinLine(30954)] = 7;
			versionHandle[ViewResolver.JoinLine(30199)] = 8;
			versionHandle[ViewResolver.JoinLine(30218)] = 9;
			versionHandle[ViewResolver.JoinLine(30239)] = 10;
			versionHandle[ViewResolver.JoinLine(30256)] = 11;
			versionHandle[ViewResolver.JoinLine(30265)] = 12;
			versionHandle[ViewResolver.JoinLine(30276)] = 13;
			// JoinLine(30276) is written here with 13 and again further down with 140. If JoinLine
			// gives equal strings for equal arguments, the second write replaces the first, so a
			// lookup of that key yields 140 and the value 13 is not stored under any key.
			versionHandle[ViewResolver.JoinLine(30289)] = 14;
			versionHandle[ViewResolver.JoinLine(30302)] = 15;
			versionHandle[ViewResolver.JoinLine(30313)] = 16;
			versionHandle[ViewResolver.JoinLine(30322)] = 17;
			versionHandle[ViewResolver.JoinLine(30329)] = 18;
			versionHandle[ViewResolver.JoinLine(30336)] = 19;
			versionHandle[ViewResolver.JoinLine(30347)] = 20;
			versionHandle[ViewResolver.JoinLine(30356)] = 21;
			versionHandle[ViewResolver.JoinLine(30365)] = 22;
			versionHandle[ViewResolver.JoinLine(30372)] = 23;
			versionHandle[ViewResolver.JoinLine(30383)] = 24;
			versionHandle[ViewResolver.JoinLine(30394)] = 25;
			versionHandle[ViewResolver.JoinLine(30403)] = 26;
			versionHandle[ViewResolver.JoinLine(30414)] = 27;
			versionHandle[ViewResolver.JoinLine(30433)] = 28;
			versionHandle[ViewResolver.JoinLine(30442)] = 29;
			versionHandle[ViewResolver.JoinLine(30453)] = 30;
			versionHandle[ViewResolver.JoinLine(30468)] = 31;
			versionHandle[ViewResolver.JoinLine(30485)] = 32;
			// From here to value 59, the arguments rise in steps of 3, from 30490 to 30568, and
			// each entry takes the next value. Inserting or removing a line inside this run shifts
			// every later value by one.
			versionHandle[ViewResolver.JoinLine(30490)] = 33;
			versionHandle[ViewResolver.JoinLine(30493)] = 34;
			versionHandle[ViewResolver.JoinLine(30496)] = 35;
			versionHandle[ViewResolver.JoinLine(30499)] = 36;
			versionHandle[ViewResolver.JoinLine(30502)] = 37;
			versionHandle[ViewResolver.JoinLine(30505)] = 38;
			versionHandle[ViewResolver.JoinLine(30508)] = 39;
			versionHandle[ViewResolver.JoinLine(30511)] = 40;
			versionHandle[ViewResolver.JoinLine(30514)] = 41;
			versionHandle[ViewResolver.JoinLine(30517)] = 42;
			versionHandle[ViewResolver.JoinLine(30520)] = 43;
			versionHandle[ViewResolver.JoinLine(30523)] = 44;
			versionHandle[ViewResolver.JoinLine(30526)] = 45;
			versionHandle[ViewResolver.JoinLine(30529)] = 46;
			versionHandle[ViewResolver.JoinLine(30532)] = 47;
			versionHandle[ViewResolver.JoinLine(30535)] = 48;
			versionHandle[ViewResolver.JoinLine(30538)] = 49;
			versionHandle[ViewResolver.JoinLine(30541)] = 50;
			versionHandle[ViewResolver.JoinLine(30544)] = 51;
			versionHandle[ViewResolver.JoinLine(30547)] = 52;
			versionHandle[ViewResolver.JoinLine(30550)] = 53;
			versionHandle[ViewResolver.JoinLine(30553)] = 54;
			versionHandle[ViewResolver.JoinLine(30556)] = 55;
			versionHandle[ViewResolver.JoinLine(30559)] = 56;
			versionHandle[ViewResolver.JoinLine(30562)] = 57;
			versionHandle[ViewResolver.JoinLine(30565)] = 58;
			versionHandle[ViewResolver.JoinLine(30568)] = 59;
			versionHandle[ViewResolver.JoinLine(30591)] = 60;
			versionHandle[ViewResolver.JoinLine(30610)] = 61;
			versionHandle[ViewResolver.JoinLine(30635)] = 62;
			versionHandle[ViewResolver.JoinLine(30658)] = 63;
			// Not every argument follows the rising order. 31376 sits at position 64, and 28812
			// and 29210 appear at positions 68 and 71. The stored value depends only on where a
			// line sits in the list, so reordering lines changes which value each key gets.
			versionHandle[ViewResolver.JoinLine(31376)] = 64;
			versionHandle[ViewResolver.JoinLine(30698)] = 65;
			versionHandle[ViewResolver.JoinLine(30701)] = 66;
			versionHandle[ViewResolver.JoinLine(30704)] = 67;
			versionHandle[ViewResolver.JoinLine(28812)] = 68;
			versionHandle[ViewResolver.JoinLine(30707)] = 69;
			versionHandle[ViewResolver.JoinLine(30710)] = 70;
			versionHandle[ViewResolver.JoinLine(29210)] = 71;
			versionHandle[ViewResolver.JoinLine(30713)] = 72;
			versionHandle[ViewResolver.JoinLine(30716)] = 73;
			versionHandle[ViewResolver.JoinLine(30719)] = 74;
			versionHandle[ViewResolver.JoinLine(30722)] = 75;
			versionHandle[ViewResolver.JoinLine(30725)] = 76;
			versionHandle[ViewResolver.JoinLine(30728)] = 77;
			versionHandle[ViewResolver.JoinLine(30731)] = 78;
			versionHandle[ViewResolver.JoinLine(30734)] = 79;
			versionHandle[ViewResolver.JoinLine(30737)] = 80;
			versionHandle[ViewResolver.JoinLine(30740)] = 81;
			versionHandle[ViewResolver.JoinLine(30743)] = 82;
			versionHandle[ViewResolver.JoinLine(30746)] = 83;
			versionHandle[ViewResolver.JoinLine(30749)] = 84;
			versionHandle[ViewResolver.JoinLine(30752)] = 85;
			versionHandle[ViewResolver.JoinLine(30755)] = 86;
			versionHandle[ViewResolver.JoinLine(30758)] = 87;
			versionHandle[ViewResolver.JoinLine(30761)] = 88;
			versionHandle[ViewResolver.JoinLine(30764)] = 89;
			versionHandle[ViewResolver.JoinLine(30767)] = 90;
			versionHandle[ViewResolver.JoinLine(30770)] = 91;
			versionHandle[ViewResolver.JoinLine(30789)] = 92;
			versionHandle[ViewResolver.JoinLine(30796)] = 93;
			versionHandle[ViewResolver.JoinLine(30817)] = 94;
			// JoinLine(31188) is first written here with 95. The same argument is written again at
			// positions 97, 109, 111, 112, 117 and 125. Because the indexer overwrites rather than
			// rejecting a repeat key, only the last of these writes survives. That holds when
			// JoinLine is deterministic for a given argument.
			versionHandle[ViewResolver.JoinLine(31188)] = 95;
			versionHandle[ViewResolver.JoinLine(37162)] = 96;
			// This is the second write for argument 31188, now with 97. It replaces the 95 from
			// two lines above. The value 96 given to JoinLine(37162) in between is unaffected.
			versionHandle[ViewResolver.JoinLine(31188)] = 97;
			versionHandle[ViewResolver.JoinLine(31201)] = 98;
			versionHandle[ViewResolver.JoinLine(30909)] = 99;
			versionHandle[ViewResolver.JoinLine(31230)] = 100;
			versionHandle[ViewResolver.JoinLine(31311)] = 101;
			versionHandle[ViewResolver.JoinLine(31108)] = 102;
			versionHandle[ViewResolver.JoinLine(31121)] = 103;
			versionHandle[ViewResolver.JoinLine(31398)] = 104;
			versionHandle[ViewResolver.JoinLine(31328)] = 105;
			versionHandle[ViewResolver.JoinLine(32422)] = 106;

			// The blank lines around this entry have no effect on numbering. Value 107 is simply
			// the position that follows 106, and the counting continues with 108.
			versionHandle[ViewResolver.JoinLine(31029)] = 107;

			versionHandle[ViewResolver.JoinLine(31630)] = 108;
			// Positions 109, 111 and 112 all target the JoinLine(31188) key again. Each write
			// replaces the previous value, so after these lines that key holds 112. It changes
			// again at positions 117 and 125.
			versionHandle[ViewResolver.JoinLine(31188)] = 109;
			versionHandle[ViewResolver.JoinLine(32535)] = 110;
			versionHandle[ViewResolver.JoinLine(31188)] = 111;
			versionHandle[ViewResolver.JoinLine(31188)] = 112;
			versionHandle[ViewResolver.JoinLine(30679)] = 113;
			versionHandle[ViewResolver.JoinLine(30178)] = 114;
			versionHandle[ViewResolver.JoinLine(30977)] = 115;
			versionHandle[ViewResolver.JoinLine(31255)] = 116;
			versionHandle[ViewResolver.JoinLine(31188)] = 117;
			versionHandle[ViewResolver.JoinLine(31095)] = 118;
			versionHandle[ViewResolver.JoinLine(31563)] = 119;
			versionHandle[ViewResolver.JoinLine(31419)] = 120;
			versionHandle[ViewResolver.JoinLine(31783)] = 121;
			versionHandle[ViewResolver.JoinLine(32887)] = 122;
			versionHandle[ViewResolver.JoinLine(31056)] = 123;
			versionHandle[ViewResolver.JoinLine(31708)] = 124;
			// This is the last write for argument 31188, so after the method ends that key maps to
			// 125. Worked through: the key goes 95, 97, 109, 111, 112, 117, 125. With the two
			// repeated arguments, 223 writes leave at most 216 distinct keys.
			versionHandle[ViewResolver.JoinLine(31188)] = 125;
			versionHandle[ViewResolver.JoinLine(33000)] = 126;
			versionHandle[ViewResolver.JoinLine(32516)] = 127;
			versionHandle[ViewResolver.JoinLine(30838)] = 128;
			versionHandle[ViewResolver.JoinLine(30859)] = 129;
			versionHandle[ViewResolver.JoinLine(30868)] = 130;
			versionHandle[ViewResolver.JoinLine(30937)] = 131;
			versionHandle[ViewResolver.JoinLine(30902)] = 132;
			versionHandle[ViewResolver.JoinLine(31888)] = 133;
			versionHandle[ViewResolver.JoinLine(30922)] = 134;
			versionHandle[ViewResolver.JoinLine(31473)] = 135;
			versionHandle[ViewResolver.JoinLine(32064)] = 136;
			versionHandle[ViewResolver.JoinLine(31581)] = 137;
			versionHandle[ViewResolver.JoinLine(31002)] = 138;
			versionHandle[ViewResolver.JoinLine(31757)] = 139;
			// This is the second write for argument 30276, which now maps to 140 instead of 13.
			// This and the 31188 repeats are the only repeated arguments in the list.
			versionHandle[ViewResolver.JoinLine(30276)] = 140;
			versionHandle[ViewResolver.JoinLine(31981)] = 141;
			versionHandle[ViewResolver.JoinLine(31430)] = 142;
			versionHandle[ViewResolver.JoinLine(31907)] = 143;
			versionHandle[ViewResolver.JoinLine(31824)] = 144;
			versionHandle[ViewResolver.JoinLine(31958)] = 145;
			versionHandle[ViewResolver.JoinLine(32037)] = 146;
			versionHandle[ViewResolver.JoinLine(31387)] = 147;
			versionHandle[ViewResolver.JoinLine(31778)] = 148;
			versionHandle[ViewResolver.JoinLine(31169)] = 149;
			versionHandle[ViewResolver.JoinLine(31140)] = 150;
			versionHandle[ViewResolver.JoinLine(31499)] = 151;
			versionHandle[ViewResolver.JoinLine(31734)] = 152;
			versionHandle[ViewResolver.JoinLine(31635)] = 153;
			versionHandle[ViewResolver.JoinLine(31282)] = 154;
			versionHandle[ViewResolver.JoinLine(31854)] = 155;
			versionHandle[ViewResolver.JoinLine(31809)] = 156;
			versionHandle[ViewResolver.JoinLine(31931)] = 157;
			versionHandle[ViewResolver.JoinLine(31351)] = 158;
			// From position 159 on, the arguments arrive in an interleaved order rather than
			// sorted. For example, 32138 comes before 32083 and 32096. The values still count up
			// one per line.
			versionHandle[ViewResolver.JoinLine(32138)] = 159;
			versionHandle[ViewResolver.JoinLine(32083)] = 160;
			versionHandle[ViewResolver.JoinLine(32096)] = 161;
			versionHandle[ViewResolver.JoinLine(32162)] = 162;
			versionHandle[ViewResolver.JoinLine(32119)] = 163;
			versionHandle[ViewResolver.JoinLine(32151)] = 164;
			versionHandle[ViewResolver.JoinLine(31576)] = 165;
			versionHandle[ViewResolver.JoinLine(32175)] = 166;
			versionHandle[ViewResolver.JoinLine(32247)] = 167;
			versionHandle[ViewResolver.JoinLine(32192)] = 168;
			versionHandle[ViewResolver.JoinLine(32205)] = 169;
			versionHandle[ViewResolver.JoinLine(32228)] = 170;
			versionHandle[ViewResolver.JoinLine(32315)] = 171;
			versionHandle[ViewResolver.JoinLine(32260)] = 172;
			versionHandle[ViewResolver.JoinLine(32273)] = 173;
			versionHandle[ViewResolver.JoinLine(32296)] = 174;
			versionHandle[ViewResolver.JoinLine(31802)] = 175;
			versionHandle[ViewResolver.JoinLine(32328)] = 176;
			versionHandle[ViewResolver.JoinLine(32396)] = 177;
			versionHandle[ViewResolver.JoinLine(32341)] = 178;
			versionHandle[ViewResolver.JoinLine(32354)] = 179;
			versionHandle[ViewResolver.JoinLine(32409)] = 180;
			versionHandle[ViewResolver.JoinLine(32377)] = 181;
			versionHandle[ViewResolver.JoinLine(32020)] = 182;
			versionHandle[ViewResolver.JoinLine(31617)] = 183;
			versionHandle[ViewResolver.JoinLine(32490)] = 184;
			versionHandle[ViewResolver.JoinLine(32435)] = 185;
			versionHandle[ViewResolver.JoinLine(32448)] = 186;
			versionHandle[ViewResolver.JoinLine(32471)] = 187;
			versionHandle[ViewResolver.JoinLine(32503)] = 188;
			versionHandle[ViewResolver.JoinLine(31843)] = 189;
			versionHandle[ViewResolver.JoinLine(31713)] = 190;
			versionHandle[ViewResolver.JoinLine(32603)] = 191;
			versionHandle[ViewResolver.JoinLine(32548)] = 192;
			versionHandle[ViewResolver.JoinLine(32561)] = 193;
			versionHandle[ViewResolver.JoinLine(32627)] = 194;
			versionHandle[ViewResolver.JoinLine(32584)] = 195;
			versionHandle[ViewResolver.JoinLine(32616)] = 196;
			versionHandle[ViewResolver.JoinLine(31660)] = 197;
			versionHandle[ViewResolver.JoinLine(32640)] = 198;
			versionHandle[ViewResolver.JoinLine(32712)] = 199;
			versionHandle[ViewResolver.JoinLine(32657)] = 200;
			versionHandle[ViewResolver.JoinLine(32670)] = 201;
			versionHandle[ViewResolver.JoinLine(32693)] = 202;
			versionHandle[ViewResolver.JoinLine(32780)] = 203;
			versionHandle[ViewResolver.JoinLine(32725)] = 204;
			versionHandle[ViewResolver.JoinLine(32738)] = 205;
			versionHandle[ViewResolver.JoinLine(32761)] = 206;
			versionHandle[ViewResolver.JoinLine(32013)] = 207;
			versionHandle[ViewResolver.JoinLine(32793)] = 208;
			versionHandle[ViewResolver.JoinLine(32861)] = 209;
			versionHandle[ViewResolver.JoinLine(32806)] = 210;
			versionHandle[ViewResolver.JoinLine(32819)] = 211;
			versionHandle[ViewResolver.JoinLine(32874)] = 212;
			versionHandle[ViewResolver.JoinLine(32842)] = 213;
			versionHandle[ViewResolver.JoinLine(31875)] = 214;
			versionHandle[ViewResolver.JoinLine(31695)] = 215;
			versionHandle[ViewResolver.JoinLine(32955)] = 216;
			versionHandle[ViewResolver.JoinLine(32900)] = 217;
			versionHandle[ViewResolver.JoinLine(32913)] = 218;
			versionHandle[ViewResolver.JoinLine(32936)] = 219;
			versionHandle[ViewResolver.JoinLine(32968)] = 220;
			versionHandle[ViewResolver.JoinLine(31920)] = 221;
			// This is the final entry, so 222 is the highest value either table can hold.
			// Appending a line here would give it 223, without disturbing any earlier value.
			versionHandle[ViewResolver.JoinLine(32981)] = 222;
		}

        /// <summary>
        /// Fills activeLine with the same 223 key/value writes as EditMenuItem, in the same order.
        /// After both methods run, each key maps to the same integer in both tables. Code that
        /// reads activeLine depends on this method having run first. Keeping the two lists
        /// identical is what makes a value found in one table valid in the other.
        /// </summary>
        private static void ResolveQueue()
        {
            // A fresh dictionary replaces any previous activeLine, so repeated calls rebuild the
            // table from empty instead of adding to it.
            activeLine = new Dictionary<string, int>();

            // This line matches the first entry of EditMenuItem: JoinLine(30069) maps to 0. Every
            // following line repeats the same argument-to-position pairing.
            activeLine[ViewResolver.JoinLine(30069)] = 0;
            activeLine[ViewResolver.JoinLine(30080)] = 1;
            activeLine[ViewResolver.JoinLine(30093)] = 2;
            activeLine[ViewResolver.JoinLine(30110)] = 3;
            activeLine[ViewResolver.JoinLine(30131)] = 4;
            activeLine[ViewResolver.JoinLine(30144)] = 5;
            activeLine[ViewResolver.JoinLine(30159)] = 6;
            activeLine[ViewResolver.JoinLine(30954)] = 7;
            activeLine[ViewResolver.JoinLine(30199)] = 8;
            activeLine[ViewResolver.JoinLine(30218)] = 9;
            activeLine[ViewResolver.JoinLine(30239)] = 10;
            activeLine[ViewResolver.JoinLine(30256)] = 11;
            activeLine[ViewResolver.JoinLine(30265)] = 12;
            activeLine[ViewResolver.JoinLine(30276)] = 13;
            activeLine[ViewResolver.JoinLine(30289)] = 14;
            activeLine[ViewResolver.JoinLine(30302)] = 15;
            activeLine[ViewResolver.JoinLine(30313)] = 16;
            activeLine[ViewResolver.JoinLine(30322)] = 17;
            activeLine[ViewResolver.JoinLine(30329)] = 18;
            activeLine[ViewResolver.JoinLine(30336)] = 19;
            activeLine[ViewResolver.JoinLine(30347)] = 20;
            activeLine[ViewResolver.JoinLine(30356)] = 21;
            activeLine[ViewResolver.JoinLine(30365)] = 22;
            activeLine[ViewResolver.JoinLine(30372)] = 23;
            activeLine[ViewResolver.JoinLine(30383)] = 24;
            activeLine[ViewResolver.JoinLine(30394)] = 25;
            activeLine[ViewResolver.JoinLine(30403)] = 26;
            activeLine[ViewResolver.JoinLine(30414)] = 27;
            activeLine[ViewResolver.JoinLine(30433)] = 28;
            activeLine[ViewResolver.JoinLine(30442)] = 29;
            activeLine[ViewResolver.JoinLine(30453)] = 30;
            activeLine[ViewResolver.JoinLine(30468)] = 31;
            activeLine[ViewResolver.JoinLine(30485)] = 32;
            activeLine[ViewResolver.JoinLine(30490)] = 33;
            activeLine[ViewResolver.JoinLine(30493)] = 34;
            activeLine[ViewResolver.JoinLine(30496)] = 35;
            activeLine[ViewResolver.JoinLine(30499)] = 36;
            activeLine[ViewResolver.JoinLine(30502)] = 37;
            activeLine[ViewResolver.JoinLine(30505)] = 38;
            activeLine[ViewResolver.JoinLine(30508)] = 39;
            activeLine[ViewResolver.JoinLine(30511)] = 40;
            activeLine[ViewResolver.JoinLine(30514)] = 41;
            activeLine[ViewResolver.JoinLine(30517)] = 42;
            activeLine[ViewResolver.JoinLine(30520)] = 43;
            activeLine[ViewResolver.JoinLine(30523)] = 44;
            activeLine[ViewResolver.JoinLine(30526)] = 45;
            activeLine[ViewResolver.JoinLine(30529)] = 46;
            activeLine[ViewResolver.JoinLine(30532)] = 47;
            activeLine[ViewResolver.JoinLine(30535)] = 48;
            activeLine[ViewResolver.JoinLine(30538)] = 49;
            activeLine[ViewResolver.JoinLine(30541)] = 50;
            activeLine[ViewResolver.JoinLine(30544)] = 51;
            activeLine[ViewResolver.JoinLine(30547)] = 52;
            activeLine[ViewResolver.JoinLine(30550)] = 53;
            activeLine[ViewResolver.JoinLine(30553)] = 54;
            activeLine[ViewResolver.JoinLine(30556)] = 55;
            activeLine[ViewResolver.JoinLine(30559)] = 56;
            activeLine[ViewResolver.JoinLine(30562)] = 57;
            activeLine[ViewResolver.JoinLine(30565)] = 58;
            activeLine[ViewResolver.JoinLine(30568)] = 59;
            activeLine[ViewResolver.JoinLine(30591)] = 60;
            activeLine[ViewResolver.JoinLine(30610)] = 61;
            activeLine[ViewResolver.JoinLine(30635)] = 62;
            activeLine[ViewResolver.JoinLine(30658)] = 63;
            activeLine[ViewResolver.JoinLine(31376)] = 64;
            activeLine[ViewResolver.JoinLine(30698)] = 65;
            activeLine[ViewResolver.JoinLine(30701)] = 66;
            activeLine[ViewResolver.JoinLine(30704)] = 67;
            activeLine[ViewResolver.JoinLine(28812)] = 68;
            activeLine[ViewResolver.JoinLine(30707)] = 69;
            activeLine[ViewResolver.JoinLine(30710)] = 70;
            activeLine[ViewResolver.JoinLine(29210)] = 71;
            activeLine[ViewResolver.JoinLine(30713)] = 72;
            activeLine[ViewResolver.JoinLine(30716)] = 73;
            activeLine[ViewResolver.JoinLine(30719)] = 74;
            activeLine[ViewResolver.JoinLine(30722)] = 75;
            activeLine[ViewResolver.JoinLine(30725)] = 76;
            activeLine[ViewResolver.JoinLine(30728)] = 77;
            activeLine[ViewResolver.JoinLine(30731)] = 78;
            activeLine[ViewResolver.JoinLine(30734)] = 79;
            activeLine[ViewResolver.JoinLine(30737)] = 80;
            activeLine[ViewResolver.JoinLine(30740)] = 81;
            activeLine[ViewResolver.JoinLine(30743)] = 82;
            activeLine[ViewResolver.JoinLine(30746)] = 83;
            activeLine[ViewResolver.JoinLine(30749)] = 84;
            activeLine[ViewResolver.JoinLine(30752)] = 85;
            activeLine[ViewResolver.JoinLine(30755)] = 86;
            activeLine[ViewResolver.JoinLine(30758)] = 87;
            activeLine[ViewResolver.JoinLine(30761)] = 88;
            activeLine[ViewResolver.JoinLine(30764)] = 89;
            activeLine[ViewResolver.JoinLine(30767)] = 90;
            activeLine[ViewResolver.JoinLine(30770)] = 91;
            activeLine[ViewResolver.JoinLine(30789)] = 92;
            activeLine[ViewResolver.JoinLine(30796)] = 93;
            activeLine[ViewResolver.JoinLine(30817)] = 94;
            // As in EditMenuItem, argument 31188 first receives 95 here. It is overwritten at 97,
            // 109, 111, 112 and 117, and ends at 125.
            activeLine[ViewResolver.JoinLine(31188)] = 95;
            activeLine[ViewResolver.JoinLine(37162)] = 96;
            activeLine[ViewResolver.JoinLine(31188)] = 97;
            activeLine[ViewResolver.JoinLine(31201)] = 98;
            activeLine[ViewResolver.JoinLine(30909)] = 99;
            activeLine[ViewResolver.JoinLine(31230)] = 100;
            activeLine[ViewResolver.JoinLine(31311)] = 101;
            activeLine[ViewResolver.JoinLine(31108)] = 102;
            activeLine[ViewResolver.JoinLine(31121)] = 103;
            activeLine[ViewResolver.JoinLine(31398)] = 104;
            activeLine[ViewResolver.JoinLine(31328)] = 105;
            activeLine[ViewResolver.JoinLine(32422)] = 106;
            // This is the same entry as position 107 in EditMenuItem, so the numbering lines up
            // with that list line for line.
            activeLine[ViewResolver.JoinLine(31029)] = 107;
            activeLine[ViewResolver.JoinLine(31630)] = 108;
            activeLine[ViewResolver.JoinLine(31188)] = 109;
            activeLine[ViewResolver.JoinLine(32535)] = 110;
            activeLine[ViewResolver.JoinLine(31188)] = 111;
            activeLine[ViewResolver.JoinLine(31188)] = 112;
            activeLine[ViewResolver.JoinLine(30679)] = 113;
            activeLine[ViewResolver.JoinLine(30178)] = 114;
            activeLine[ViewResolver.JoinLine(30977)] = 115;
            activeLine[ViewResolver.JoinLine(31255)] = 116;
            activeLine[ViewResolver.JoinLine(31188)] = 117;
            activeLine[ViewResolver.JoinLine(31095)] = 118;
            activeLine[ViewResolver.JoinLine(31563)] = 119;
            activeLine[ViewResolver.JoinLine(31419)] = 120;
            activeLine[ViewResolver.JoinLine(31783)] = 121;
            activeLine[ViewResolver.JoinLine(32887)] = 122;
            activeLine[ViewResolver.JoinLine(31056)] = 123;
            activeLine[ViewResolver.JoinLine(31708)] = 124;
            // This is the last write for argument 31188, leaving that key at 125, matching
            // versionHandle.
            activeLine[ViewResolver.JoinLine(31188)] = 125;
            activeLine[ViewResolver.JoinLine(33000)] = 126;
            activeLine[ViewResolver.JoinLine(32516)] = 127;
            activeLine[ViewResolver.JoinLine(30838)] = 128;
            activeLine[ViewResolver.JoinLine(30859)] = 129;
            activeLine[ViewResolver.JoinLine(30868)] = 130;
            activeLine[ViewResolver.JoinLine(30937)] = 131;
            activeLine[ViewResolver.JoinLine(30902)] = 132;
            activeLine[ViewResolver.JoinLine(31888)] = 133;
            activeLine[ViewResolver.JoinLine(30922)] = 134;
            activeLine[ViewResolver.JoinLine(31473)] = 135;
            activeLine[ViewResolver.JoinLine(32064)] = 136;
            activeLine[ViewResolver.JoinLine(31581)] = 137;
            activeLine[ViewResolver.JoinLine(31002)] = 138;
            activeLine[ViewResolver.JoinLine(31757)] = 139;
            // Argument 30276 is written again, replacing its earlier 13 with 140, as in
            // versionHandle.
            activeLine[ViewResolver.JoinLine(30276)] = 140;
            activeLine[ViewResolver.JoinLine(31981)] = 141;
            activeLine[ViewResolver.JoinLine(31430)] = 142;
            activeLine[ViewResolver.JoinLine(31907)] = 143;
            activeLine[ViewResolver.JoinLine(31824)] = 144;
            activeLine[ViewResolver.JoinLine(31958)] = 145;
            activeLine[ViewResolver.JoinLine(32037)] = 146;
            activeLine[ViewResolver.JoinLine(31387)] = 147;
            activeLine[ViewResolver.JoinLine(31778)] = 148;
            activeLine[ViewResolver.JoinLine(31169)] = 149;
            activeLine[ViewResolver.JoinLine(31140)] = 150;
            activeLine[ViewResolver.JoinLine(31499)] = 151;
            activeLine[ViewResolver.JoinLine(31734)] = 152;
            activeLine[ViewResolver.JoinLine(31635)] = 153;
            activeLine[ViewResolver.JoinLine(31282)] = 154;
            activeLine[ViewResolver.JoinLine(31854)] = 155;
            activeLine[ViewResolver.JoinLine(31809)] = 156;
            activeLine[ViewResolver.JoinLine(31931)] = 157;
            activeLine[ViewResolver.JoinLine(31351)] = 158;
            activeLine[ViewResolver.JoinLine(32138)] = 159;
            activeLine[ViewResolver.JoinLine(32083)] = 160;
            activeLine[ViewResolver.JoinLine(32096)] = 161;
            activeLine[ViewResolver.JoinLine(32162)] = 162;
            activeLine[ViewResolver.JoinLine(32119)] = 163;
            activeLine[ViewResolver.JoinLine(32151)] = 164;
            activeLine[ViewResolver.JoinLine(31576)] = 165;
            activeLine[ViewResolver.JoinLine(32175)] = 166;
            activeLine[ViewResolver.JoinLine(32247)] = 167;
            activeLine[ViewResolver.JoinLine(32192)] = 168;
            activeLine[ViewResolver.JoinLine(32205)] = 169;
            activeLine[ViewResolver.JoinLine(32228)] = 170;
            activeLine[ViewResolver.JoinLine(32315)] = 171;
            activeLine[ViewResolver.JoinLine(32260)] = 172;
            activeLine[ViewResolver.JoinLine(32273)] = 173;
            activeLine[ViewResolver.JoinLine(32296)] = 174;
            activeLine[ViewResolver.JoinLine(31802)] = 175;
            activeLine[ViewResolver.JoinLine(32328)] = 176;
            activeLine[ViewResolver.JoinLine(32396)] = 177;
            activeLine[ViewResolver.JoinLine(32341)] = 178;
            activeLine[ViewResolver.JoinLine(32354)] = 179;
            activeLine[ViewResolver.JoinLine(32409)] = 180;
            activeLine[ViewResolver.JoinLine(32377)] = 181;
            activeLine[ViewResolver.JoinLine(32020)] = 182;
            activeLine[ViewResolver.JoinLine(31617)] = 183;
            activeLine[ViewResolver.JoinLine(32490)] = 184;
            activeLine[ViewResolver.JoinLine(32435)] = 185;
            activeLine[ViewResolver.JoinLine(32448)] = 186;
            activeLine[ViewResolver.JoinLine(32471)] = 187;
            activeLine[ViewResolver.JoinLine(32503)] = 188;
            activeLine[ViewResolver.JoinLine(31843)] = 189;
            activeLine[ViewResolver.JoinLine(31713)] = 190;
            activeLine[ViewResolver.JoinLine(32603)] = 191;
            activeLine[ViewResolver.JoinLine(32548)] = 192;
            activeLine[ViewResolver.JoinLine(32561)] = 193;
            activeLine[ViewResolver.JoinLine(32627)] = 194;
            activeLine[ViewResolver.JoinLine(32584)] = 195;
            activeLine[ViewResolver.JoinLine(32616)] = 196;
            activeLine[ViewResolver.JoinLine(31660)] = 197;
            activeLine[ViewResolver.JoinLine(32640)] = 198;
            activeLine[ViewResolver.JoinLine(32712)] = 199;
            activeLine[ViewResolver.JoinLine(32657)] = 200;
            activeLine[ViewResolver.JoinLine(32670)] = 201;
            activeLine[ViewResolver.JoinLine(32693)] = 202;
            activeLine[ViewResolver.JoinLine(32780)] = 203;
            activeLine[ViewResolver.JoinLine(32725)] = 204;
            activeLine[ViewResolver.JoinLine(32738)] = 205;
            activeLine[ViewResolver.JoinLine(32761)] = 206;
            activeLine[ViewResolver.JoinLine(32013)] = 207;
            activeLine[ViewResolver.JoinLine(32793)] = 208;
            activeLine[ViewResolver.JoinLine(32861)] = 209;
            activeLine[ViewResolver.JoinLine(32806)] = 210;
            activeLine[ViewResolver.JoinLine(32819)] = 211;
            activeLine[ViewResolver.JoinLine(32874)] = 212;
            activeLine[ViewResolver.JoinLine(32842)] = 213;
            activeLine[ViewResolver.JoinLine(31875)] = 214;
            activeLine[ViewResolver.JoinLine(31695)] = 215;
            activeLine[ViewResolver.JoinLine(32955)] = 216;
            activeLine[ViewResolver.JoinLine(32900)] = 217;
            activeLine[ViewResolver.JoinLine(32913)] = 218;
            activeLine[ViewResolver.JoinLine(32936)] = 219;
            activeLine[ViewResolver.JoinLine(32968)] = 220;
            activeLine[ViewResolver.JoinLine(31920)] = 221;
            // This is the final entry, value 222, matching the last line of EditMenuItem. Any
            // entry added to one list needs the same addition here to keep the tables in step.
            activeLine[ViewResolver.JoinLine(32981)] = 222;
        }
	}
}
