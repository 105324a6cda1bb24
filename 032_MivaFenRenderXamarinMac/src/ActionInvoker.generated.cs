/*
 * Rebuilds a static lookup from strings to small integer indexes for the ActionInvoker class.
 * ReplaceQueue creates a fresh Dictionary<string, int>, stores it in the shared categoryMap field,
 * and then fills it with 223 assignments whose values run from 0 to 222 in order. Every key is the
 * string returned by MethodInvoker.ExtractTreeNode for a fixed integer argument, so the text of
 * each key is decided by that method and not by this file. Each line uses indexer assignment,
 * which adds a new entry or overwrites an existing one, so when two calls yield equal strings the
 * later index replaces the earlier one.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Mac
{
	internal partial class ActionInvoker: ReferenceHelper
	{
		/// <summary>
		/// Takes no arguments and returns nothing; its only effect is the new map left in
		/// categoryMap. The method is static and writes categoryMap without an instance, so that
		/// field is static too, and the map is shared by every user of ActionInvoker. Calling the
		/// method again builds a separate dictionary and points the field at it, so entries from an
		/// earlier call never carry over into the new map.
		/// </summary>
		private static void ReplaceQueue()
		{
			// No comparer is passed, so keys match by default string equality, which is ordinal
			// and case-sensitive: two keys that differ only in letter case become separate entries
			// rather than colliding.
			categoryMap = new Dictionary<string, int>();
			// Writing through the indexer rather than Add means a key that is already present is
			// overwritten instead of raising ArgumentException. A null key would still throw
			// ArgumentNullException from the dictionary. Values start at 0 on this line and rise
			// by exactly one on each line below.
			categoryMap[MethodInvoker.ExtractTreeNode(30922)] = 0;
			categoryMap[MethodInvoker.ExtractTreeNode(30933)] = 1;
			categoryMap[MethodInvoker.ExtractTreeNode(30946)] = 2;
			categoryMap[MethodInvoker.ExtractTreeNode(30963)] = 3;
			categoryMap[MethodInvoker.ExtractTreeNode(30984)] = 4;
			categoryMap[MethodInvoker.ExtractTreeNode(30997)] = 5;
			categoryMap[MethodInvoker.ExtractTreeNode(31012)] = 6;
			categoryMap[MethodInvoker.ExtractTreeNode(31807)] = 7;
			categoryMap[MethodInvoker.ExtractTreeNode(31052)] = 8;
			categoryMap[MethodInvoker.ExtractTreeNode(31071)] = 9;
			categoryMap[MethodInvoker.ExtractTreeNode(31092)] = 10;
			categoryMap[MethodInvoker.ExtractTreeNode(31109)] = 11;
			categoryMap[MethodInvoker.ExtractTreeNode(31118)] = 12;
			categoryMap[MethodInvoker.ExtractTreeNode(31129)] = 13;
			categoryMap[MethodInvoker.ExtractTreeNode(31142)] = 14;
			categoryMap[MethodInvoker.ExtractTreeNode(31155)] = 15;
			categoryMap[MethodInvoker.ExtractTreeNode(31166)] = 16;
			categoryMap[MethodInvoker.ExtractTreeNode(31175)] = 17;
			categoryMap[MethodInvoker.ExtractTreeNode(31182)] = 18;
			categoryMap[MethodInvoker.ExtractTreeNode(31189)] = 19;
			categoryMap[MethodInvoker.ExtractTreeNode(31200)] = 20;
			categoryMap[MethodInvoker.ExtractTreeNode(31209)] = 21;
			categoryMap[MethodInvoker.ExtractTreeNode(31218)] = 22;
			categoryMap[MethodInvoker.ExtractTreeNode(31225)] = 23;
			categoryMap[MethodInvoker.ExtractTreeNode(31236)] = 24;
			categoryMap[MethodInvoker.ExtractTreeNode(31247)] = 25;
			categoryMap[MethodInvoker.ExtractTreeNode(31256)] = 26;
			categoryMap[MethodInvoker.ExtractTreeNode(31267)] = 27;
			categoryMap[MethodInvoker.ExtractTreeNode(31286)] = 28;
			categoryMap[MethodInvoker.ExtractTreeNode(31295)] = 29;
			categoryMap[MethodInvoker.ExtractTreeNode(31306)] = 30;
			categoryMap[MethodInvoker.ExtractTreeNode(31321)] = 31;
			categoryMap[MethodInvoker.ExtractTreeNode(31338)] = 32;
			categoryMap[MethodInvoker.ExtractTreeNode(31343)] = 33;
			categoryMap[MethodInvoker.ExtractTreeNode(31346)] = 34;
			categoryMap[MethodInvoker.ExtractTreeNode(31349)] = 35;
			categoryMap[MethodInvoker.ExtractTreeNode(31352)] = 36;
			categoryMap[MethodInvoker.ExtractTreeNode(31355)] = 37;
			categoryMap[MethodInvoker.ExtractTreeNode(31358)] = 38;
			categoryMap[MethodInvoker.ExtractTreeNode(31361)] = 39;
			// Arguments are not in ascending order and need not be; only the value on the right
			// decides the index. Here 166 gives index 40, while 163 on a later line gives index
			// 54, even though both arguments are far below their neighbours.
			categoryMap[MethodInvoker.ExtractTreeNode(166)] = 40;
			categoryMap[MethodInvoker.ExtractTreeNode(31364)] = 41;
			categoryMap[MethodInvoker.ExtractTreeNode(31367)] = 42;
			categoryMap[MethodInvoker.ExtractTreeNode(31370)] = 43;
			categoryMap[MethodInvoker.ExtractTreeNode(31373)] = 44;
			categoryMap[MethodInvoker.ExtractTreeNode(31376)] = 45;
			categoryMap[MethodInvoker.ExtractTreeNode(31379)] = 46;
			categoryMap[MethodInvoker.ExtractTreeNode(31382)] = 47;
			categoryMap[MethodInvoker.ExtractTreeNode(31385)] = 48;
			categoryMap[MethodInvoker.ExtractTreeNode(31388)] = 49;
			categoryMap[MethodInvoker.ExtractTreeNode(31391)] = 50;
			categoryMap[MethodInvoker.ExtractTreeNode(31394)] = 51;
			categoryMap[MethodInvoker.ExtractTreeNode(31397)] = 52;
			categoryMap[MethodInvoker.ExtractTreeNode(31400)] = 53;
			categoryMap[MethodInvoker.ExtractTreeNode(163)] = 54;
			categoryMap[MethodInvoker.ExtractTreeNode(31403)] = 55;
			categoryMap[MethodInvoker.ExtractTreeNode(31406)] = 56;
			categoryMap[MethodInvoker.ExtractTreeNode(31409)] = 57;
			categoryMap[MethodInvoker.ExtractTreeNode(31412)] = 58;
			categoryMap[MethodInvoker.ExtractTreeNode(31415)] = 59;
			categoryMap[MethodInvoker.ExtractTreeNode(31438)] = 60;
			categoryMap[MethodInvoker.ExtractTreeNode(31457)] = 61;
			categoryMap[MethodInvoker.ExtractTreeNode(31482)] = 62;
			categoryMap[MethodInvoker.ExtractTreeNode(31505)] = 63;
			categoryMap[MethodInvoker.ExtractTreeNode(32229)] = 64;
			categoryMap[MethodInvoker.ExtractTreeNode(31545)] = 65;
			categoryMap[MethodInvoker.ExtractTreeNode(31548)] = 66;
			categoryMap[MethodInvoker.ExtractTreeNode(31551)] = 67;
			categoryMap[MethodInvoker.ExtractTreeNode(31554)] = 68;
			categoryMap[MethodInvoker.ExtractTreeNode(31557)] = 69;
			categoryMap[MethodInvoker.ExtractTreeNode(31560)] = 70;
			categoryMap[MethodInvoker.ExtractTreeNode(31563)] = 71;
			categoryMap[MethodInvoker.ExtractTreeNode(31566)] = 72;
			categoryMap[MethodInvoker.ExtractTreeNode(31569)] = 73;
			categoryMap[MethodInvoker.ExtractTreeNode(31572)] = 74;
			categoryMap[MethodInvoker.ExtractTreeNode(31575)] = 75;
			categoryMap[MethodInvoker.ExtractTreeNode(31578)] = 76;
			categoryMap[MethodInvoker.ExtractTreeNode(31581)] = 77;
			categoryMap[MethodInvoker.ExtractTreeNode(31584)] = 78;
			categoryMap[MethodInvoker.ExtractTreeNode(31587)] = 79;
			categoryMap[MethodInvoker.ExtractTreeNode(31590)] = 80;
			categoryMap[MethodInvoker.ExtractTreeNode(31593)] = 81;
			categoryMap[MethodInvoker.ExtractTreeNode(31596)] = 82;
			categoryMap[MethodInvoker.ExtractTreeNode(31599)] = 83;
			categoryMap[MethodInvoker.ExtractTreeNode(31602)] = 84;
			categoryMap[MethodInvoker.ExtractTreeNode(31605)] = 85;
			categoryMap[MethodInvoker.ExtractTreeNode(31608)] = 86;
			categoryMap[MethodInvoker.ExtractTreeNode(31611)] = 87;
			categoryMap[MethodInvoker.ExtractTreeNode(31614)] = 88;
			categoryMap[MethodInvoker.ExtractTreeNode(31617)] = 89;
			categoryMap[MethodInvoker.ExtractTreeNode(31620)] = 90;
			categoryMap[MethodInvoker.ExtractTreeNode(31623)] = 91;
			categoryMap[MethodInvoker.ExtractTreeNode(31642)] = 92;
			categoryMap[MethodInvoker.ExtractTreeNode(31649)] = 93;
			categoryMap[MethodInvoker.ExtractTreeNode(31670)] = 94;
			// From this line on, the argument 32041 is used for indexes 95, 97, 109, 111, 112, 117
			// and 125. If ExtractTreeNode returns equal strings for equal arguments, each of these
			// lines overwrites the one before it. After the method ends, that key then maps to
			// 125, and no key maps to the six earlier indexes.
			categoryMap[MethodInvoker.ExtractTreeNode(32041)] = 95;
			categoryMap[MethodInvoker.ExtractTreeNode(38015)] = 96;
			// This is the second use of 32041. With equal strings it replaces the index 95 set two
			// lines above, so that entry's value becomes 97, and index 96 on the line between is
			// unaffected.
			categoryMap[MethodInvoker.ExtractTreeNode(32041)] = 97;
			categoryMap[MethodInvoker.ExtractTreeNode(32054)] = 98;
			categoryMap[MethodInvoker.ExtractTreeNode(31762)] = 99;
			categoryMap[MethodInvoker.ExtractTreeNode(32083)] = 100;
			categoryMap[MethodInvoker.ExtractTreeNode(32164)] = 101;
			categoryMap[MethodInvoker.ExtractTreeNode(31961)] = 102;
			categoryMap[MethodInvoker.ExtractTreeNode(31974)] = 103;
			categoryMap[MethodInvoker.ExtractTreeNode(32251)] = 104;
			categoryMap[MethodInvoker.ExtractTreeNode(32181)] = 105;
			categoryMap[MethodInvoker.ExtractTreeNode(33275)] = 106;
			categoryMap[MethodInvoker.ExtractTreeNode(31882)] = 107;
			categoryMap[MethodInvoker.ExtractTreeNode(32483)] = 108;
			// This is the third use of 32041. With equal strings the shared key moves on from 97
			// to 109, and the lines below carry it on to 111, 112, 117 and finally 125.
			categoryMap[MethodInvoker.ExtractTreeNode(32041)] = 109;
			categoryMap[MethodInvoker.ExtractTreeNode(33388)] = 110;
			categoryMap[MethodInvoker.ExtractTreeNode(32041)] = 111;
			categoryMap[MethodInvoker.ExtractTreeNode(32041)] = 112;
			categoryMap[MethodInvoker.ExtractTreeNode(31526)] = 113;
			categoryMap[MethodInvoker.ExtractTreeNode(31031)] = 114;
			categoryMap[MethodInvoker.ExtractTreeNode(31830)] = 115;
			categoryMap[MethodInvoker.ExtractTreeNode(32108)] = 116;
			categoryMap[MethodInvoker.ExtractTreeNode(32041)] = 117;
			categoryMap[MethodInvoker.ExtractTreeNode(31948)] = 118;
			categoryMap[MethodInvoker.ExtractTreeNode(32416)] = 119;
			categoryMap[MethodInvoker.ExtractTreeNode(32272)] = 120;
			categoryMap[MethodInvoker.ExtractTreeNode(32636)] = 121;
			categoryMap[MethodInvoker.ExtractTreeNode(33740)] = 122;
			categoryMap[MethodInvoker.ExtractTreeNode(31909)] = 123;
			categoryMap[MethodInvoker.ExtractTreeNode(32561)] = 124;
			// This is the last assignment for 32041, so with equal strings, 125 is the value a
			// lookup of that key returns. The six overwritten indexes leave the finished map with
			// at most 217 entries from 223 assignments. It holds fewer still if any other
			// arguments produce equal strings.
			categoryMap[MethodInvoker.ExtractTreeNode(32041)] = 125;
			categoryMap[MethodInvoker.ExtractTreeNode(33853)] = 126;
			categoryMap[MethodInvoker.ExtractTreeNode(33369)] = 127;
			// Indexes from here to the end keep the sequence without gaps, and each value is
			// written by a single line. Changing one value therefore means checking that no other
			// line already uses it, or two keys end up sharing an index.
			categoryMap[MethodInvoker.ExtractTreeNode(31691)] = 128;
			categoryMap[MethodInvoker.ExtractTreeNode(31712)] = 129;
			categoryMap[MethodInvoker.ExtractTreeNode(31721)] = 130;
			categoryMap[MethodInvoker.ExtractTreeNode(31790)] = 131;
			categoryMap[MethodInvoker.ExtractTreeNode(31755)] = 132;
			categoryMap[MethodInvoker.ExtractTreeNode(32741)] = 133;
			categoryMap[MethodInvoker.ExtractTreeNode(31775)] = 134;
			categoryMap[MethodInvoker.ExtractTreeNode(32326)] = 135;
			categoryMap[MethodInvoker.ExtractTreeNode(32917)] = 136;
			categoryMap[MethodInvoker.ExtractTreeNode(32434)] = 137;
			categoryMap[MethodInvoker.ExtractTreeNode(31855)] = 138;
			categoryMap[MethodInvoker.ExtractTreeNode(32610)] = 139;
			categoryMap[MethodInvoker.ExtractTreeNode(32855)] = 140;
			categoryMap[MethodInvoker.ExtractTreeNode(32834)] = 141;
			categoryMap[MethodInvoker.ExtractTreeNode(32283)] = 142;
			categoryMap[MethodInvoker.ExtractTreeNode(32760)] = 143;
			categoryMap[MethodInvoker.ExtractTreeNode(32677)] = 144;
			categoryMap[MethodInvoker.ExtractTreeNode(32811)] = 145;
			categoryMap[MethodInvoker.ExtractTreeNode(32890)] = 146;
			categoryMap[MethodInvoker.ExtractTreeNode(32240)] = 147;
			categoryMap[MethodInvoker.ExtractTreeNode(32631)] = 148;
			categoryMap[MethodInvoker.ExtractTreeNode(32022)] = 149;
			categoryMap[MethodInvoker.ExtractTreeNode(31993)] = 150;
			categoryMap[MethodInvoker.ExtractTreeNode(32352)] = 151;
			categoryMap[MethodInvoker.ExtractTreeNode(32587)] = 152;
			categoryMap[MethodInvoker.ExtractTreeNode(32488)] = 153;
			categoryMap[MethodInvoker.ExtractTreeNode(32135)] = 154;
			categoryMap[MethodInvoker.ExtractTreeNode(32707)] = 155;
			categoryMap[MethodInvoker.ExtractTreeNode(32662)] = 156;
			categoryMap[MethodInvoker.ExtractTreeNode(32784)] = 157;
			categoryMap[MethodInvoker.ExtractTreeNode(32204)] = 158;
			// The keys depend entirely on ExtractTreeNode. Changing an argument on any line
			// changes which string reaches that index, while the index itself stays where it is.
			categoryMap[MethodInvoker.ExtractTreeNode(32991)] = 159;
			categoryMap[MethodInvoker.ExtractTreeNode(32936)] = 160;
			categoryMap[MethodInvoker.ExtractTreeNode(32949)] = 161;
			categoryMap[MethodInvoker.ExtractTreeNode(33015)] = 162;
			categoryMap[MethodInvoker.ExtractTreeNode(32972)] = 163;
			categoryMap[MethodInvoker.ExtractTreeNode(33004)] = 164;
			categoryMap[MethodInvoker.ExtractTreeNode(32429)] = 165;
			categoryMap[MethodInvoker.ExtractTreeNode(33028)] = 166;
			categoryMap[MethodInvoker.ExtractTreeNode(33100)] = 167;
			categoryMap[MethodInvoker.ExtractTreeNode(33045)] = 168;
			categoryMap[MethodInvoker.ExtractTreeNode(33058)] = 169;
			categoryMap[MethodInvoker.ExtractTreeNode(33081)] = 170;
			categoryMap[MethodInvoker.ExtractTreeNode(33168)] = 171;
			categoryMap[MethodInvoker.ExtractTreeNode(33113)] = 172;
			categoryMap[MethodInvoker.ExtractTreeNode(33126)] = 173;
			categoryMap[MethodInvoker.ExtractTreeNode(33149)] = 174;
			categoryMap[MethodInvoker.ExtractTreeNode(32655)] = 175;
			categoryMap[MethodInvoker.ExtractTreeNode(33181)] = 176;
			categoryMap[MethodInvoker.ExtractTreeNode(33249)] = 177;
			categoryMap[MethodInvoker.ExtractTreeNode(33194)] = 178;
			categoryMap[MethodInvoker.ExtractTreeNode(33207)] = 179;
			categoryMap[MethodInvoker.ExtractTreeNode(33262)] = 180;
			categoryMap[MethodInvoker.ExtractTreeNode(33230)] = 181;
			categoryMap[MethodInvoker.ExtractTreeNode(32873)] = 182;
			categoryMap[MethodInvoker.ExtractTreeNode(32470)] = 183;
			categoryMap[MethodInvoker.ExtractTreeNode(33343)] = 184;
			categoryMap[MethodInvoker.ExtractTreeNode(33288)] = 185;
			categoryMap[MethodInvoker.ExtractTreeNode(33301)] = 186;
			categoryMap[MethodInvoker.ExtractTreeNode(33324)] = 187;
			categoryMap[MethodInvoker.ExtractTreeNode(33356)] = 188;
			categoryMap[MethodInvoker.ExtractTreeNode(32696)] = 189;
			categoryMap[MethodInvoker.ExtractTreeNode(32566)] = 190;
			categoryMap[MethodInvoker.ExtractTreeNode(33456)] = 191;
			categoryMap[MethodInvoker.ExtractTreeNode(33401)] = 192;
			categoryMap[MethodInvoker.ExtractTreeNode(33414)] = 193;
			categoryMap[MethodInvoker.ExtractTreeNode(33480)] = 194;
			categoryMap[MethodInvoker.ExtractTreeNode(33437)] = 195;
			categoryMap[MethodInvoker.ExtractTreeNode(33469)] = 196;
			categoryMap[MethodInvoker.ExtractTreeNode(32513)] = 197;
			categoryMap[MethodInvoker.ExtractTreeNode(33493)] = 198;
			categoryMap[MethodInvoker.ExtractTreeNode(33565)] = 199;
			categoryMap[MethodInvoker.ExtractTreeNode(33510)] = 200;
			categoryMap[MethodInvoker.ExtractTreeNode(33523)] = 201;
			categoryMap[MethodInvoker.ExtractTreeNode(33546)] = 202;
			categoryMap[MethodInvoker.ExtractTreeNode(33633)] = 203;
			categoryMap[MethodInvoker.ExtractTreeNode(33578)] = 204;
			categoryMap[MethodInvoker.ExtractTreeNode(33591)] = 205;
			categoryMap[MethodInvoker.ExtractTreeNode(33614)] = 206;
			categoryMap[MethodInvoker.ExtractTreeNode(32866)] = 207;
			categoryMap[MethodInvoker.ExtractTreeNode(33646)] = 208;
			categoryMap[MethodInvoker.ExtractTreeNode(33714)] = 209;
			categoryMap[MethodInvoker.ExtractTreeNode(33659)] = 210;
			categoryMap[MethodInvoker.ExtractTreeNode(33672)] = 211;
			categoryMap[MethodInvoker.ExtractTreeNode(33727)] = 212;
			categoryMap[MethodInvoker.ExtractTreeNode(33695)] = 213;
			categoryMap[MethodInvoker.ExtractTreeNode(32728)] = 214;
			categoryMap[MethodInvoker.ExtractTreeNode(32548)] = 215;
			categoryMap[MethodInvoker.ExtractTreeNode(33808)] = 216;
			categoryMap[MethodInvoker.ExtractTreeNode(33753)] = 217;
			categoryMap[MethodInvoker.ExtractTreeNode(33766)] = 218;
			categoryMap[MethodInvoker.ExtractTreeNode(33789)] = 219;
			categoryMap[MethodInvoker.ExtractTreeNode(33821)] = 220;
			categoryMap[MethodInvoker.ExtractTreeNode(32773)] = 221;
			// Index 222 ends the run, so the values written here cover 0 through 222, and a lookup
			// in the finished map can only return a number in that range.
			categoryMap[MethodInvoker.ExtractTreeNode(33834)] = 222;
		}
	}
}
