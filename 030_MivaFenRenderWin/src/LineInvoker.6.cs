/*
 * Builds a static lookup from strings to small integer indices. DisableSolution discards whatever
 * lineDisposed held and creates an empty Dictionary<String, Int32>. It then fills the dictionary
 * by calling ProjectList.DeployAspect with a fixed numeric argument for each entry and using the
 * returned string as the key. The values count up from 0 to 222 in the order the lines appear.
 * Every store goes through the indexer rather than Add, so a key produced more than once keeps the
 * value from its last assignment instead of raising an exception.
 */
using System;
using System.Collections.Generic;

namespace MivaFen.Render.Win
{
	internal partial class LineInvoker: DatabaseSerializer
	{
		/// <summary>
		/// Takes no parameters and returns nothing; its only effect is to replace the shared static
		/// field, so calling it again rebuilds the same table from scratch rather than adding to
		/// the old one. A caller that kept a reference to the previous dictionary still holds that
		/// old object, which this method no longer touches.
		/// </summary>
		static void DisableSolution()
		{
			// The field is assigned before any entry is added, so from here until the method
			// returns the map is reachable but only partly filled; reads that need every index
			// must come after the call returns. The default comparer for String keys is ordinal
			// and case-sensitive, so keys that differ only in letter case stay distinct.
			lineDisposed = new Dictionary<String, Int32>();
			// Each line stores the string DeployAspect returns for its argument; here the string
			// for 30069 maps to 0. If DeployAspect returned null, the indexer would throw
			// ArgumentNullException and stop the fill at that line, and the entries already stored
			// would stay in the field.
			lineDisposed[ProjectList.DeployAspect(30069)] = 0;
			lineDisposed[ProjectList.DeployAspect(30080)] = 1;
			lineDisposed[ProjectList.DeployAspect(30093)] = 2;
			lineDisposed[ProjectList.DeployAspect(30110)] = 3;
			lineDisposed[ProjectList.DeployAspect(30131)] = 4;
			lineDisposed[ProjectList.DeployAspect(30144)] = 5;
			lineDisposed[ProjectList.DeployAspect(30159)] = 6;
			// The argument 30954 breaks the rising run of arguments around it, yet the value is
			// still 7: values follow line order, not argument order, so reordering lines changes
			// which index each string receives.
			lineDisposed[ProjectList.DeployAspect(30954)] = 7;
			lineDisposed[ProjectList.DeployAspect(30199)] = 8;
			lineDisposed[ProjectList.DeployAspect(30218)] = 9;
			lineDisposed[ProjectList.DeployAspect(30239)] = 10;
			lineDisposed[ProjectList.DeployAspect(30256)] = 11;
			lineDisposed[ProjectList.DeployAspect(30265)] = 12;
			lineDisposed[ProjectList.DeployAspect(30276)] = 13;
			lineDisposed[ProjectList.DeployAspect(30289)] = 14;
			lineDisposed[ProjectList.DeployAspect(30302)] = 15;
			lineDisposed[ProjectList.DeployAspect(30313)] = 16;
			lineDisposed[ProjectList.DeployAspect(30322)] = 17;
			lineDisposed[ProjectList.DeployAspect(30329)] = 18;
			lineDisposed[ProjectList.DeployAspect(30336)] = 19;
			lineDisposed[ProjectList.DeployAspect(30347)] = 20;
			lineDisposed[ProjectList.DeployAspect(30356)] = 21;
			lineDisposed[ProjectList.DeployAspect(30365)] = 22;
			lineDisposed[ProjectList.DeployAspect(30372)] = 23;
			lineDisposed[ProjectList.DeployAspect(30383)] = 24;
			lineDisposed[ProjectList.DeployAspect(30394)] = 25;
			lineDisposed[ProjectList.DeployAspect(30403)] = 26;
			lineDisposed[ProjectList.DeployAspect(30414)] = 27;
			lineDisposed[ProjectList.DeployAspect(30433)] = 28;
			lineDisposed[ProjectList.DeployAspect(30442)] = 29;
			lineDisposed[ProjectList.DeployAspect(30453)] = 30;
			lineDisposed[ProjectList.DeployAspect(30468)] = 31;
			lineDisposed[ProjectList.DeployAspect(30485)] = 32;
			// From here to the entry for 59 the arguments rise by 3 each time (30490, 30493, 30496
			// and so on) while the values rise by 1; the two sequences are independent, and only
			// the value is what a lookup returns.
			lineDisposed[ProjectList.DeployAspect(30490)] = 33;
			lineDisposed[ProjectList.DeployAspect(30493)] = 34;
			lineDisposed[ProjectList.DeployAspect(30496)] = 35;
			lineDisposed[ProjectList.DeployAspect(30499)] = 36;
			lineDisposed[ProjectList.DeployAspect(30502)] = 37;
			lineDisposed[ProjectList.DeployAspect(30505)] = 38;
			lineDisposed[ProjectList.DeployAspect(30508)] = 39;
			lineDisposed[ProjectList.DeployAspect(30511)] = 40;
			lineDisposed[ProjectList.DeployAspect(30514)] = 41;
			lineDisposed[ProjectList.DeployAspect(30517)] = 42;
			lineDisposed[ProjectList.DeployAspect(30520)] = 43;
			lineDisposed[ProjectList.DeployAspect(30523)] = 44;
			lineDisposed[ProjectList.DeployAspect(30526)] = 45;
			lineDisposed[ProjectList.DeployAspect(30529)] = 46;
			lineDisposed[ProjectList.DeployAspect(30532)] = 47;
			lineDisposed[ProjectList.DeployAspect(30535)] = 48;
			lineDisposed[ProjectList.DeployAspect(30538)] = 49;
			lineDisposed[ProjectList.DeployAspect(30541)] = 50;
			lineDisposed[ProjectList.DeployAspect(30544)] = 51;
			lineDisposed[ProjectList.DeployAspect(30547)] = 52;
			lineDisposed[ProjectList.DeployAspect(30550)] = 53;
			lineDisposed[ProjectList.DeployAspect(30553)] = 54;
			lineDisposed[ProjectList.DeployAspect(30556)] = 55;
			lineDisposed[ProjectList.DeployAspect(30559)] = 56;
			lineDisposed[ProjectList.DeployAspect(30562)] = 57;
			lineDisposed[ProjectList.DeployAspect(30565)] = 58;
			lineDisposed[ProjectList.DeployAspect(30568)] = 59;
			lineDisposed[ProjectList.DeployAspect(30591)] = 60;
			lineDisposed[ProjectList.DeployAspect(30610)] = 61;
			lineDisposed[ProjectList.DeployAspect(30635)] = 62;
			lineDisposed[ProjectList.DeployAspect(30658)] = 63;
			lineDisposed[ProjectList.DeployAspect(31376)] = 64;
			lineDisposed[ProjectList.DeployAspect(30698)] = 65;
			lineDisposed[ProjectList.DeployAspect(30701)] = 66;
			lineDisposed[ProjectList.DeployAspect(30704)] = 67;
			// 28812 is lower than every argument before it; nothing in this method requires
			// arguments to be ordered or distinct, and each line simply pairs its string with the
			// next value, here 68.
			lineDisposed[ProjectList.DeployAspect(28812)] = 68;
			lineDisposed[ProjectList.DeployAspect(30707)] = 69;
			lineDisposed[ProjectList.DeployAspect(30710)] = 70;
			lineDisposed[ProjectList.DeployAspect(29210)] = 71;
			lineDisposed[ProjectList.DeployAspect(30713)] = 72;
			lineDisposed[ProjectList.DeployAspect(30716)] = 73;
			lineDisposed[ProjectList.DeployAspect(30719)] = 74;
			lineDisposed[ProjectList.DeployAspect(30722)] = 75;
			lineDisposed[ProjectList.DeployAspect(30725)] = 76;
			lineDisposed[ProjectList.DeployAspect(30728)] = 77;
			lineDisposed[ProjectList.DeployAspect(30731)] = 78;
			lineDisposed[ProjectList.DeployAspect(30734)] = 79;
			lineDisposed[ProjectList.DeployAspect(30737)] = 80;
			lineDisposed[ProjectList.DeployAspect(30740)] = 81;
			lineDisposed[ProjectList.DeployAspect(30743)] = 82;
			lineDisposed[ProjectList.DeployAspect(30746)] = 83;
			lineDisposed[ProjectList.DeployAspect(30749)] = 84;
			lineDisposed[ProjectList.DeployAspect(30752)] = 85;
			lineDisposed[ProjectList.DeployAspect(30755)] = 86;
			lineDisposed[ProjectList.DeployAspect(30758)] = 87;
			lineDisposed[ProjectList.DeployAspect(30761)] = 88;
			lineDisposed[ProjectList.DeployAspect(30764)] = 89;
			lineDisposed[ProjectList.DeployAspect(30767)] = 90;
			lineDisposed[ProjectList.DeployAspect(30770)] = 91;
			lineDisposed[ProjectList.DeployAspect(30789)] = 92;
			lineDisposed[ProjectList.DeployAspect(30796)] = 93;
			lineDisposed[ProjectList.DeployAspect(30817)] = 94;
			// The argument 31188 is used here and again for 97, 109, 111, 112, 117 and 125.
			// Provided DeployAspect gives the same string for the same argument, each later line
			// overwrites this one. That key then ends the method mapped to 125, and no entry is
			// left holding 95, 97, 109, 111, 112 or 117.
			lineDisposed[ProjectList.DeployAspect(31188)] = 95;
			lineDisposed[ProjectList.DeployAspect(37162)] = 96;
			// Worked case: with the same string for 31188, the entry set to 95 two lines above
			// becomes 97 here, and the dictionary's Count does not grow on such a store.
			lineDisposed[ProjectList.DeployAspect(31188)] = 97;
			lineDisposed[ProjectList.DeployAspect(31201)] = 98;
			lineDisposed[ProjectList.DeployAspect(30909)] = 99;
			lineDisposed[ProjectList.DeployAspect(31230)] = 100;
			lineDisposed[ProjectList.DeployAspect(31311)] = 101;
			lineDisposed[ProjectList.DeployAspect(31108)] = 102;
			lineDisposed[ProjectList.DeployAspect(31121)] = 103;
			lineDisposed[ProjectList.DeployAspect(31398)] = 104;
			lineDisposed[ProjectList.DeployAspect(31328)] = 105;
			lineDisposed[ProjectList.DeployAspect(32422)] = 106;
			lineDisposed[ProjectList.DeployAspect(31029)] = 107;
			lineDisposed[ProjectList.DeployAspect(31630)] = 108;
			lineDisposed[ProjectList.DeployAspect(31188)] = 109;
			lineDisposed[ProjectList.DeployAspect(32535)] = 110;
			lineDisposed[ProjectList.DeployAspect(31188)] = 111;
			lineDisposed[ProjectList.DeployAspect(31188)] = 112;
			lineDisposed[ProjectList.DeployAspect(30679)] = 113;
			lineDisposed[ProjectList.DeployAspect(30178)] = 114;
			lineDisposed[ProjectList.DeployAspect(30977)] = 115;
			lineDisposed[ProjectList.DeployAspect(31255)] = 116;
			lineDisposed[ProjectList.DeployAspect(31188)] = 117;
			lineDisposed[ProjectList.DeployAspect(31095)] = 118;
			lineDisposed[ProjectList.DeployAspect(31563)] = 119;
			lineDisposed[ProjectList.DeployAspect(31419)] = 120;
			lineDisposed[ProjectList.DeployAspect(31783)] = 121;
			lineDisposed[ProjectList.DeployAspect(32887)] = 122;
			lineDisposed[ProjectList.DeployAspect(31056)] = 123;
			lineDisposed[ProjectList.DeployAspect(31708)] = 124;
			// This is the last store for 31188, so under the same condition 125 is the value that
			// key keeps after the method returns.
			lineDisposed[ProjectList.DeployAspect(31188)] = 125;
			lineDisposed[ProjectList.DeployAspect(33000)] = 126;
			lineDisposed[ProjectList.DeployAspect(32516)] = 127;
			lineDisposed[ProjectList.DeployAspect(30838)] = 128;
			lineDisposed[ProjectList.DeployAspect(30859)] = 129;
			lineDisposed[ProjectList.DeployAspect(30868)] = 130;
			lineDisposed[ProjectList.DeployAspect(30937)] = 131;
			lineDisposed[ProjectList.DeployAspect(30902)] = 132;
			lineDisposed[ProjectList.DeployAspect(31888)] = 133;
			lineDisposed[ProjectList.DeployAspect(30922)] = 134;
			lineDisposed[ProjectList.DeployAspect(31473)] = 135;
			lineDisposed[ProjectList.DeployAspect(32064)] = 136;
			lineDisposed[ProjectList.DeployAspect(31581)] = 137;
			lineDisposed[ProjectList.DeployAspect(31002)] = 138;
			lineDisposed[ProjectList.DeployAspect(31757)] = 139;
			// 30276 was already used for 13; if it yields the same string again, that entry
			// becomes 140, no key is left with 13, and the entry count stays as it was.
			lineDisposed[ProjectList.DeployAspect(30276)] = 140;
			lineDisposed[ProjectList.DeployAspect(31981)] = 141;
			lineDisposed[ProjectList.DeployAspect(31430)] = 142;
			lineDisposed[ProjectList.DeployAspect(31907)] = 143;
			lineDisposed[ProjectList.DeployAspect(31824)] = 144;
			lineDisposed[ProjectList.DeployAspect(31958)] = 145;
			lineDisposed[ProjectList.DeployAspect(32037)] = 146;
			lineDisposed[ProjectList.DeployAspect(31387)] = 147;
			lineDisposed[ProjectList.DeployAspect(31778)] = 148;
			lineDisposed[ProjectList.DeployAspect(31169)] = 149;
			lineDisposed[ProjectList.DeployAspect(31140)] = 150;
			lineDisposed[ProjectList.DeployAspect(31499)] = 151;
			lineDisposed[ProjectList.DeployAspect(31734)] = 152;
			lineDisposed[ProjectList.DeployAspect(31635)] = 153;
			lineDisposed[ProjectList.DeployAspect(31282)] = 154;
			lineDisposed[ProjectList.DeployAspect(31854)] = 155;
			lineDisposed[ProjectList.DeployAspect(31809)] = 156;
			lineDisposed[ProjectList.DeployAspect(31931)] = 157;
			lineDisposed[ProjectList.DeployAspect(31351)] = 158;
			lineDisposed[ProjectList.DeployAspect(32138)] = 159;
			lineDisposed[ProjectList.DeployAspect(32083)] = 160;
			lineDisposed[ProjectList.DeployAspect(32096)] = 161;
			lineDisposed[ProjectList.DeployAspect(32162)] = 162;
			lineDisposed[ProjectList.DeployAspect(32119)] = 163;
			lineDisposed[ProjectList.DeployAspect(32151)] = 164;
			lineDisposed[ProjectList.DeployAspect(31576)] = 165;
			lineDisposed[ProjectList.DeployAspect(32175)] = 166;
			lineDisposed[ProjectList.DeployAspect(32247)] = 167;
			lineDisposed[ProjectList.DeployAspect(32192)] = 168;
			lineDisposed[ProjectList.DeployAspect(32205)] = 169;
			lineDisposed[ProjectList.DeployAspect(32228)] = 170;
			lineDisposed[ProjectList.DeployAspect(32315)] = 171;
			lineDisposed[ProjectList.DeployAspect(32260)] = 172;
			lineDisposed[ProjectList.DeployAspect(32273)] = 173;
			lineDisposed[ProjectList.DeployAspect(32296)] = 174;
			lineDisposed[ProjectList.DeployAspect(31802)] = 175;
			lineDisposed[ProjectList.DeployAspect(32328)] = 176;
			lineDisposed[ProjectList.DeployAspect(32396)] = 177;
			lineDisposed[ProjectList.DeployAspect(32341)] = 178;
			lineDisposed[ProjectList.DeployAspect(32354)] = 179;
			lineDisposed[ProjectList.DeployAspect(32409)] = 180;
			lineDisposed[ProjectList.DeployAspect(32377)] = 181;
			lineDisposed[ProjectList.DeployAspect(32020)] = 182;
			lineDisposed[ProjectList.DeployAspect(31617)] = 183;
			lineDisposed[ProjectList.DeployAspect(32490)] = 184;
			lineDisposed[ProjectList.DeployAspect(32435)] = 185;
			lineDisposed[ProjectList.DeployAspect(32448)] = 186;
			lineDisposed[ProjectList.DeployAspect(32471)] = 187;
			lineDisposed[ProjectList.DeployAspect(32503)] = 188;
			lineDisposed[ProjectList.DeployAspect(31843)] = 189;
			lineDisposed[ProjectList.DeployAspect(31713)] = 190;
			lineDisposed[ProjectList.DeployAspect(32603)] = 191;
			lineDisposed[ProjectList.DeployAspect(32548)] = 192;
			lineDisposed[ProjectList.DeployAspect(32561)] = 193;
			lineDisposed[ProjectList.DeployAspect(32627)] = 194;
			lineDisposed[ProjectList.DeployAspect(32584)] = 195;
			lineDisposed[ProjectList.DeployAspect(32616)] = 196;
			lineDisposed[ProjectList.DeployAspect(31660)] = 197;
			lineDisposed[ProjectList.DeployAspect(32640)] = 198;
			lineDisposed[ProjectList.DeployAspect(32712)] = 199;
			lineDisposed[ProjectList.DeployAspect(32657)] = 200;
			lineDisposed[ProjectList.DeployAspect(32670)] = 201;
			lineDisposed[ProjectList.DeployAspect(32693)] = 202;
			lineDisposed[ProjectList.DeployAspect(32780)] = 203;
			lineDisposed[ProjectList.DeployAspect(32725)] = 204;
			lineDisposed[ProjectList.DeployAspect(32738)] = 205;
			lineDisposed[ProjectList.DeployAspect(32761)] = 206;
			lineDisposed[ProjectList.DeployAspect(32013)] = 207;
			lineDisposed[ProjectList.DeployAspect(32793)] = 208;
			lineDisposed[ProjectList.DeployAspect(32861)] = 209;
			lineDisposed[ProjectList.DeployAspect(32806)] = 210;
			lineDisposed[ProjectList.DeployAspect(32819)] = 211;
			lineDisposed[ProjectList.DeployAspect(32874)] = 212;
			lineDisposed[ProjectList.DeployAspect(32842)] = 213;
			lineDisposed[ProjectList.DeployAspect(31875)] = 214;
			lineDisposed[ProjectList.DeployAspect(31695)] = 215;
			lineDisposed[ProjectList.DeployAspect(32955)] = 216;
			lineDisposed[ProjectList.DeployAspect(32900)] = 217;
			lineDisposed[ProjectList.DeployAspect(32913)] = 218;
			lineDisposed[ProjectList.DeployAspect(32936)] = 219;
			lineDisposed[ProjectList.DeployAspect(32968)] = 220;
			lineDisposed[ProjectList.DeployAspect(31920)] = 221;
			// Final store: the values run from 0 through 222 across 223 stores, but the number of
			// entries can end up lower than 223 wherever arguments repeat or different arguments
			// yield equal strings, so code that sizes anything from Count cannot assume 223.
			lineDisposed[ProjectList.DeployAspect(32981)] = 222;
		}
	}
}
