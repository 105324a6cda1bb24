/*
 * Builds a static lookup table that maps strings, each produced by
 * ProjectEventArgs.ConnectActivity from an integer argument, to integer indices that run from 0 to
 * 222 in statement order. DisposeTreeNode is the only method here. It replaces the shared static
 * field syncObjectCollection with a fresh Dictionary<string, int> and then fills it one assignment
 * at a time. Every entry is written through the indexer rather than Add, so a key produced more
 * than once does not throw. Such a key keeps only the index from its last assignment, and the
 * finished map can hold fewer than 223 entries.
 */
using System.Collections.Generic;
using System.Drawing.Text;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;

using MivaFen;
using MivaFen.Content;
using MivaFen.Objects;
using MivaFen.Operations;
using MivaFen.GraphicsModel;

namespace MivaFen.Render.Win
{
	internal partial class ActionService : TreeNodeContext
	{
		/// <summary>
		/// Takes no input and returns nothing. Its only effect is to reassign and fill the static
		/// syncObjectCollection field. Calling it again discards the map built before and makes a
		/// new one from the same sequence of ConnectActivity calls, in the same order.
		/// </summary>
		static private void DisposeTreeNode()
		{
			// A new dictionary is created instead of clearing the old one, so entries added to the
			// previous instance do not carry over into this one. No comparer is passed, so the
			// default string equality applies and keys match only when they are ordinally equal,
			// including case.
			syncObjectCollection = new Dictionary<string, int>();

			// Each line turns one integer argument into a key string through
			// ProjectEventArgs.ConnectActivity and stores an index against it. The index literals
			// start here at 0 and go up by one per line. They are written by hand and are not
			// computed from the argument, so adding a line in the middle means renumbering every
			// later literal to keep the sequence contiguous.
			syncObjectCollection[ProjectEventArgs.ConnectActivity(30069)] = 0;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(30080)] = 1;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(30093)] = 2;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(30110)] = 3;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(30131)] = 4;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(30144)] = 5;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(30159)] = 6;
			// The arguments are not sorted: 30954 sits between 30159 and 30199. An entry's index
			// therefore comes from its place in this list, not from the size of its argument, and
			// reordering lines changes which key gets which index.
			syncObjectCollection[ProjectEventArgs.ConnectActivity(30954)] = 7;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(30199)] = 8;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(30218)] = 9;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(30239)] = 10;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(30256)] = 11;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(30265)] = 12;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(30276)] = 13;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(30289)] = 14;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(30302)] = 15;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(30313)] = 16;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(30322)] = 17;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(30329)] = 18;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(30336)] = 19;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(30347)] = 20;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(30356)] = 21;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(30365)] = 22;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(30372)] = 23;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(30383)] = 24;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(30394)] = 25;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(30403)] = 26;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(30414)] = 27;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(30433)] = 28;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(30442)] = 29;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(30453)] = 30;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(30468)] = 31;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(30485)] = 32;
			// From here through index 59 the arguments go up by exactly 3 per line (30490, 30493,
			// … 30568), while the index goes up by 1. Inside this run only, index = 33 + (argument
			// − 30490) / 3. For example, 30529 gives 33 + 39 / 3 = 46, which matches its line
			// below.
			syncObjectCollection[ProjectEventArgs.ConnectActivity(30490)] = 33;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(30493)] = 34;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(30496)] = 35;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(30499)] = 36;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(30502)] = 37;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(30505)] = 38;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(30508)] = 39;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(30511)] = 40;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(30514)] = 41;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(30517)] = 42;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(30520)] = 43;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(30523)] = 44;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(30526)] = 45;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(30529)] = 46;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(30532)] = 47;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(30535)] = 48;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(30538)] = 49;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(30541)] = 50;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(30544)] = 51;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(30547)] = 52;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(30550)] = 53;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(30553)] = 54;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(30556)] = 55;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(30559)] = 56;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(30562)] = 57;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(30565)] = 58;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(30568)] = 59;
			// The step of 3 ends here, because 30591 follows 30568 with a gap of 23. The formula
			// from the run above does not extend past index 59.
			syncObjectCollection[ProjectEventArgs.ConnectActivity(30591)] = 60;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(30610)] = 61;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(30635)] = 62;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(30658)] = 63;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(31376)] = 64;
			// A second run with a step of 3 begins at 30698 and continues to 30770 at index 91.
			// Two arguments outside that range are interleaved in it, 28812 at index 68 and 29210
			// at index 71. Because of them, the index cannot be worked out from the argument alone
			// across the run.
			syncObjectCollection[ProjectEventArgs.ConnectActivity(30698)] = 65;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(30701)] = 66;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(30704)] = 67;
			// 28812 is well below its neighbours 30704 and 30707, yet it takes the next index, 68.
			// This confirms that position in the list, not argument value, decides the index.
			syncObjectCollection[ProjectEventArgs.ConnectActivity(28812)] = 68;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(30707)] = 69;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(30710)] = 70;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(29210)] = 71;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(30713)] = 72;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(30716)] = 73;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(30719)] = 74;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(30722)] = 75;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(30725)] = 76;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(30728)] = 77;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(30731)] = 78;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(30734)] = 79;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(30737)] = 80;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(30740)] = 81;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(30743)] = 82;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(30746)] = 83;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(30749)] = 84;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(30752)] = 85;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(30755)] = 86;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(30758)] = 87;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(30761)] = 88;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(30764)] = 89;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(30767)] = 90;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(30770)] = 91;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(30789)] = 92;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(30796)] = 93;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(30817)] = 94;
			// The argument 31188 is passed seven times in this method, for indices 95, 97, 109,
			// 111, 112, 117 and 125. If ConnectActivity returns equal strings for equal arguments,
			// each later assignment replaces the stored value. A lookup of that key then yields
			// 125, the last value written, and the intermediate values are not kept for it.
			syncObjectCollection[ProjectEventArgs.ConnectActivity(31188)] = 95;
			// 37162 is far outside the 28812–33000 range of the other arguments. It is still
			// stored at the next index in sequence, 96, between two uses of 31188.
			syncObjectCollection[ProjectEventArgs.ConnectActivity(37162)] = 96;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(31188)] = 97;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(31201)] = 98;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(30909)] = 99;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(31230)] = 100;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(31311)] = 101;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(31108)] = 102;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(31121)] = 103;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(31398)] = 104;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(31328)] = 105;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(32422)] = 106;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(31029)] = 107;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(31630)] = 108;
			// This is the third use of 31188. Under the same overwrite rule, the value stored for
			// its key becomes 109 here, then 111 and 112 on the lines just below.
			syncObjectCollection[ProjectEventArgs.ConnectActivity(31188)] = 109;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(32535)] = 110;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(31188)] = 111;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(31188)] = 112;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(30679)] = 113;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(30178)] = 114;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(30977)] = 115;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(31255)] = 116;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(31188)] = 117;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(31095)] = 118;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(31563)] = 119;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(31419)] = 120;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(31783)] = 121;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(32887)] = 122;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(31056)] = 123;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(31708)] = 124;
			// This is the seventh and last use of 31188. Nothing after this line writes that key
			// again, so 125 is the value that remains for it when the method returns.
			syncObjectCollection[ProjectEventArgs.ConnectActivity(31188)] = 125;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(33000)] = 126;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(32516)] = 127;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(30838)] = 128;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(30859)] = 129;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(30868)] = 130;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(30937)] = 131;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(30902)] = 132;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(31888)] = 133;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(30922)] = 134;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(31473)] = 135;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(32064)] = 136;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(31581)] = 137;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(31002)] = 138;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(31757)] = 139;
			// 30276 was already passed for index 13. If it yields the same string again, this
			// assignment replaces 13 with 140 for that key.
			syncObjectCollection[ProjectEventArgs.ConnectActivity(30276)] = 140;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(31981)] = 141;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(31430)] = 142;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(31907)] = 143;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(31824)] = 144;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(31958)] = 145;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(32037)] = 146;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(31387)] = 147;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(31778)] = 148;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(31169)] = 149;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(31140)] = 150;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(31499)] = 151;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(31734)] = 152;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(31635)] = 153;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(31282)] = 154;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(31854)] = 155;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(31809)] = 156;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(31931)] = 157;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(31351)] = 158;
			// In this later part of the list the arguments often come in small groups that are not
			// in ascending order, for example 32138, 32083, 32096, 32162, 32119, 32151. Indices
			// still advance by one per line regardless.
			syncObjectCollection[ProjectEventArgs.ConnectActivity(32138)] = 159;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(32083)] = 160;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(32096)] = 161;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(32162)] = 162;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(32119)] = 163;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(32151)] = 164;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(31576)] = 165;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(32175)] = 166;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(32247)] = 167;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(32192)] = 168;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(32205)] = 169;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(32228)] = 170;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(32315)] = 171;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(32260)] = 172;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(32273)] = 173;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(32296)] = 174;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(31802)] = 175;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(32328)] = 176;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(32396)] = 177;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(32341)] = 178;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(32354)] = 179;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(32409)] = 180;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(32377)] = 181;
			// 32020 is placed among arguments in the 32300s and 32400s, which is another case of a
			// key whose index is decided by its position in the list alone.
			syncObjectCollection[ProjectEventArgs.ConnectActivity(32020)] = 182;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(31617)] = 183;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(32490)] = 184;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(32435)] = 185;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(32448)] = 186;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(32471)] = 187;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(32503)] = 188;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(31843)] = 189;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(31713)] = 190;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(32603)] = 191;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(32548)] = 192;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(32561)] = 193;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(32627)] = 194;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(32584)] = 195;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(32616)] = 196;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(31660)] = 197;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(32640)] = 198;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(32712)] = 199;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(32657)] = 200;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(32670)] = 201;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(32693)] = 202;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(32780)] = 203;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(32725)] = 204;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(32738)] = 205;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(32761)] = 206;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(32013)] = 207;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(32793)] = 208;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(32861)] = 209;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(32806)] = 210;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(32819)] = 211;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(32874)] = 212;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(32842)] = 213;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(31875)] = 214;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(31695)] = 215;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(32955)] = 216;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(32900)] = 217;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(32913)] = 218;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(32936)] = 219;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(32968)] = 220;
			syncObjectCollection[ProjectEventArgs.ConnectActivity(31920)] = 221;
			// Index 222 is the highest value written, so every value stored by this method lies
			// between 0 and 222 inclusive. Any array indexed directly by these values would need
			// 223 slots. Some values in that range may have no key left after the overwrites noted
			// above.
			syncObjectCollection[ProjectEventArgs.ConnectActivity(32981)] = 222;
		}
	}
}
