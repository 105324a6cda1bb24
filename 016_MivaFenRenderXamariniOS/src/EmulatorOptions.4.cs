/*
 * Builds the static windowSet lookup, which maps strings to small integer indexes. Each key is the
 * string that AspectEventArgs.AddConnection returns for an integer argument, and each value is the
 * next index in line order, from 0 to 223. LoadAspect is private and static, so other
 * EmulatorOptions code has to call it before anything reads windowSet. Every call replaces
 * windowSet with a new dictionary, so a repeat call drops whatever the earlier one held and
 * rebuilds it from the same fixed list.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.iOS
{
	internal partial class EmulatorOptions : ControlList
	{
		/// <summary>
		/// Takes no input and returns nothing; its only effect is the new windowSet. The index a
		/// key gets comes only from its position in the list below, not from the integer passed to
		/// AddConnection. So inserting a line in the middle shifts every index after it by one.
		/// </summary>
		private static void LoadAspect()
		{
			// The field is assigned before any entry is added, so if an AddConnection call throws
			// partway through, windowSet is left holding a partly filled dictionary. The default
			// comparer is ordinal and case-sensitive, so later lookups must supply exactly the
			// string AddConnection produced.
			windowSet = new Dictionary<string, int>();
			// The indexer assignment is used rather than Add, so a key that is already present is
			// overwritten instead of raising ArgumentException. A null string from AddConnection
			// would still make the indexer throw ArgumentNullException.
			windowSet[AspectEventArgs.AddConnection(30922)] = 0;
			windowSet[AspectEventArgs.AddConnection(30933)] = 1;
			windowSet[AspectEventArgs.AddConnection(30946)] = 2;
			windowSet[AspectEventArgs.AddConnection(30963)] = 3;
			windowSet[AspectEventArgs.AddConnection(30984)] = 4;
			windowSet[AspectEventArgs.AddConnection(30997)] = 5;
			windowSet[AspectEventArgs.AddConnection(31012)] = 6;
			// The arguments are not in ascending order: 31807 sits between 31012 and 31052. Only
			// line order decides the value, so this key gets 7 even though its argument is larger
			// than those on the following lines.
			windowSet[AspectEventArgs.AddConnection(31807)] = 7;
			windowSet[AspectEventArgs.AddConnection(31052)] = 8;
			windowSet[AspectEventArgs.AddConnection(31071)] = 9;
			windowSet[AspectEventArgs.AddConnection(31092)] = 10;
			windowSet[AspectEventArgs.AddConnection(31109)] = 11;
			windowSet[AspectEventArgs.AddConnection(31118)] = 12;
			// Argument 31129 is used again further down for index 140. If AddConnection returns
			// the same string for the same argument, that later line overwrites this entry, and
			// the key ends up mapping to 140, not 13.
			windowSet[AspectEventArgs.AddConnection(31129)] = 13;
			windowSet[AspectEventArgs.AddConnection(31142)] = 14;
			windowSet[AspectEventArgs.AddConnection(31155)] = 15;
			windowSet[AspectEventArgs.AddConnection(31166)] = 16;
			windowSet[AspectEventArgs.AddConnection(31175)] = 17;
			windowSet[AspectEventArgs.AddConnection(31182)] = 18;
			windowSet[AspectEventArgs.AddConnection(31189)] = 19;
			windowSet[AspectEventArgs.AddConnection(31200)] = 20;
			windowSet[AspectEventArgs.AddConnection(31209)] = 21;
			windowSet[AspectEventArgs.AddConnection(31218)] = 22;
			windowSet[AspectEventArgs.AddConnection(31225)] = 23;
			windowSet[AspectEventArgs.AddConnection(31236)] = 24;
			windowSet[AspectEventArgs.AddConnection(31247)] = 25;
			windowSet[AspectEventArgs.AddConnection(31256)] = 26;
			windowSet[AspectEventArgs.AddConnection(31267)] = 27;
			windowSet[AspectEventArgs.AddConnection(31286)] = 28;
			windowSet[AspectEventArgs.AddConnection(31295)] = 29;
			windowSet[AspectEventArgs.AddConnection(31306)] = 30;
			windowSet[AspectEventArgs.AddConnection(31321)] = 31;
			windowSet[AspectEventArgs.AddConnection(31338)] = 32;
			windowSet[AspectEventArgs.AddConnection(31343)] = 33;
			windowSet[AspectEventArgs.AddConnection(31346)] = 34;
			windowSet[AspectEventArgs.AddConnection(31349)] = 35;
			windowSet[AspectEventArgs.AddConnection(31352)] = 36;
			windowSet[AspectEventArgs.AddConnection(31355)] = 37;
			windowSet[AspectEventArgs.AddConnection(31358)] = 38;
			windowSet[AspectEventArgs.AddConnection(31361)] = 39;
			// The small arguments 166 here and 163 further down fit into the sequence like any
			// other line. They receive indexes 40 and 54 purely by position.
			windowSet[AspectEventArgs.AddConnection(166)] = 40;
			windowSet[AspectEventArgs.AddConnection(31364)] = 41;
			windowSet[AspectEventArgs.AddConnection(31367)] = 42;
			windowSet[AspectEventArgs.AddConnection(31370)] = 43;
			windowSet[AspectEventArgs.AddConnection(31373)] = 44;
			windowSet[AspectEventArgs.AddConnection(31376)] = 45;
			windowSet[AspectEventArgs.AddConnection(31379)] = 46;
			windowSet[AspectEventArgs.AddConnection(31382)] = 47;
			windowSet[AspectEventArgs.AddConnection(31385)] = 48;
			windowSet[AspectEventArgs.AddConnection(31388)] = 49;
			windowSet[AspectEventArgs.AddConnection(31391)] = 50;
			windowSet[AspectEventArgs.AddConnection(31394)] = 51;
			windowSet[AspectEventArgs.AddConnection(31397)] = 52;
			windowSet[AspectEventArgs.AddConnection(31400)] = 53;
			windowSet[AspectEventArgs.AddConnection(163)] = 54;
			windowSet[AspectEventArgs.AddConnection(31403)] = 55;
			windowSet[AspectEventArgs.AddConnection(31406)] = 56;
			windowSet[AspectEventArgs.AddConnection(31409)] = 57;
			windowSet[AspectEventArgs.AddConnection(31412)] = 58;
			windowSet[AspectEventArgs.AddConnection(31415)] = 59;
			windowSet[AspectEventArgs.AddConnection(31438)] = 60;
			windowSet[AspectEventArgs.AddConnection(31457)] = 61;
			windowSet[AspectEventArgs.AddConnection(31482)] = 62;
			windowSet[AspectEventArgs.AddConnection(31505)] = 63;
			// Argument 32229 breaks the step pattern of the neighbouring lines but still takes
			// index 64. The run from 31545 up to 31623 then resumes, one index per line.
			windowSet[AspectEventArgs.AddConnection(32229)] = 64;
			windowSet[AspectEventArgs.AddConnection(31545)] = 65;
			windowSet[AspectEventArgs.AddConnection(31548)] = 66;
			windowSet[AspectEventArgs.AddConnection(31551)] = 67;
			windowSet[AspectEventArgs.AddConnection(31554)] = 68;
			windowSet[AspectEventArgs.AddConnection(31557)] = 69;
			windowSet[AspectEventArgs.AddConnection(31560)] = 70;
			windowSet[AspectEventArgs.AddConnection(31563)] = 71;
			windowSet[AspectEventArgs.AddConnection(31566)] = 72;
			windowSet[AspectEventArgs.AddConnection(31569)] = 73;
			windowSet[AspectEventArgs.AddConnection(31572)] = 74;
			windowSet[AspectEventArgs.AddConnection(31575)] = 75;
			windowSet[AspectEventArgs.AddConnection(31578)] = 76;
			windowSet[AspectEventArgs.AddConnection(31581)] = 77;
			windowSet[AspectEventArgs.AddConnection(31584)] = 78;
			windowSet[AspectEventArgs.AddConnection(31587)] = 79;
			windowSet[AspectEventArgs.AddConnection(31590)] = 80;
			windowSet[AspectEventArgs.AddConnection(31593)] = 81;
			windowSet[AspectEventArgs.AddConnection(31596)] = 82;
			windowSet[AspectEventArgs.AddConnection(31599)] = 83;
			windowSet[AspectEventArgs.AddConnection(31602)] = 84;
			windowSet[AspectEventArgs.AddConnection(31605)] = 85;
			windowSet[AspectEventArgs.AddConnection(31608)] = 86;
			windowSet[AspectEventArgs.AddConnection(31611)] = 87;
			windowSet[AspectEventArgs.AddConnection(31614)] = 88;
			windowSet[AspectEventArgs.AddConnection(31617)] = 89;
			windowSet[AspectEventArgs.AddConnection(31620)] = 90;
			windowSet[AspectEventArgs.AddConnection(31623)] = 91;
			windowSet[AspectEventArgs.AddConnection(31642)] = 92;
			windowSet[AspectEventArgs.AddConnection(31649)] = 93;
			windowSet[AspectEventArgs.AddConnection(31670)] = 94;
			// Argument 32041 appears seven times in this list, for indexes 95, 97, 109, 111, 112,
			// 117 and 125. With equal strings for equal arguments, each later line replaces the
			// value set by the earlier one. Traced in order, the key holds 95, then 97, 109, 111,
			// 112, 117 and finally 125, which is what a lookup returns after the method finishes.
			windowSet[AspectEventArgs.AddConnection(32041)] = 95;
			windowSet[AspectEventArgs.AddConnection(38015)] = 96;
			// The second use of 32041 overwrites index 95 with 97 at this point. Later repeats
			// keep overwriting it, so 97 does not survive to the end either.
			windowSet[AspectEventArgs.AddConnection(32041)] = 97;
			windowSet[AspectEventArgs.AddConnection(32054)] = 98;
			windowSet[AspectEventArgs.AddConnection(31762)] = 99;
			windowSet[AspectEventArgs.AddConnection(32083)] = 100;
			windowSet[AspectEventArgs.AddConnection(32164)] = 101;
			windowSet[AspectEventArgs.AddConnection(31961)] = 102;
			windowSet[AspectEventArgs.AddConnection(31974)] = 103;
			windowSet[AspectEventArgs.AddConnection(32251)] = 104;
			windowSet[AspectEventArgs.AddConnection(32181)] = 105;
			// Index 106 belongs to argument 33275, which is unrelated to 33274 or any neighbour.
			// The values keep counting by one per line no matter how far apart the arguments are.
			windowSet[AspectEventArgs.AddConnection(33275)] = 106;
			windowSet[AspectEventArgs.AddConnection(31882)] = 107;
			windowSet[AspectEventArgs.AddConnection(32483)] = 108;
			// This third use of 32041 moves that key to 109. Two more repeats follow on the next
			// lines, and the overwriting continues until the key settles on 125.
			windowSet[AspectEventArgs.AddConnection(32041)] = 109;
			windowSet[AspectEventArgs.AddConnection(33388)] = 110;
			windowSet[AspectEventArgs.AddConnection(32041)] = 111;
			windowSet[AspectEventArgs.AddConnection(32041)] = 112;
			windowSet[AspectEventArgs.AddConnection(31526)] = 113;
			windowSet[AspectEventArgs.AddConnection(31031)] = 114;
			windowSet[AspectEventArgs.AddConnection(31830)] = 115;
			windowSet[AspectEventArgs.AddConnection(32108)] = 116;
			windowSet[AspectEventArgs.AddConnection(32041)] = 117;
			windowSet[AspectEventArgs.AddConnection(31948)] = 118;
			windowSet[AspectEventArgs.AddConnection(32416)] = 119;
			windowSet[AspectEventArgs.AddConnection(32272)] = 120;
			windowSet[AspectEventArgs.AddConnection(32636)] = 121;
			windowSet[AspectEventArgs.AddConnection(33740)] = 122;
			windowSet[AspectEventArgs.AddConnection(31909)] = 123;
			windowSet[AspectEventArgs.AddConnection(32561)] = 124;
			// This is the last line with 32041, so the key keeps 125 as its final value. If equal
			// arguments give equal strings, indexes 95, 97, 109, 111, 112 and 117 end up stored
			// under no key.
			windowSet[AspectEventArgs.AddConnection(32041)] = 125;
			windowSet[AspectEventArgs.AddConnection(33853)] = 126;
			windowSet[AspectEventArgs.AddConnection(33369)] = 127;
			windowSet[AspectEventArgs.AddConnection(31691)] = 128;
			windowSet[AspectEventArgs.AddConnection(31712)] = 129;
			windowSet[AspectEventArgs.AddConnection(31721)] = 130;
			windowSet[AspectEventArgs.AddConnection(31790)] = 131;
			windowSet[AspectEventArgs.AddConnection(31755)] = 132;
			windowSet[AspectEventArgs.AddConnection(32741)] = 133;
			windowSet[AspectEventArgs.AddConnection(31775)] = 134;
			windowSet[AspectEventArgs.AddConnection(32326)] = 135;
			windowSet[AspectEventArgs.AddConnection(32917)] = 136;
			windowSet[AspectEventArgs.AddConnection(32434)] = 137;
			windowSet[AspectEventArgs.AddConnection(31855)] = 138;
			windowSet[AspectEventArgs.AddConnection(32610)] = 139;
			// Here argument 31129 is reused and replaces the 13 set near the top with 140.
			// Counting this repeat and the six repeats of 32041, the 224 assignments leave 217
			// distinct keys, provided AddConnection maps equal arguments to equal strings.
			windowSet[AspectEventArgs.AddConnection(31129)] = 140;
			windowSet[AspectEventArgs.AddConnection(32834)] = 141;
			windowSet[AspectEventArgs.AddConnection(32283)] = 142;
			windowSet[AspectEventArgs.AddConnection(32760)] = 143;
			windowSet[AspectEventArgs.AddConnection(32677)] = 144;
			windowSet[AspectEventArgs.AddConnection(32811)] = 145;
			windowSet[AspectEventArgs.AddConnection(32890)] = 146;
			windowSet[AspectEventArgs.AddConnection(32240)] = 147;
			windowSet[AspectEventArgs.AddConnection(32631)] = 148;
			windowSet[AspectEventArgs.AddConnection(32022)] = 149;
			windowSet[AspectEventArgs.AddConnection(31993)] = 150;
			windowSet[AspectEventArgs.AddConnection(32352)] = 151;
			windowSet[AspectEventArgs.AddConnection(32587)] = 152;
			windowSet[AspectEventArgs.AddConnection(32488)] = 153;
			windowSet[AspectEventArgs.AddConnection(32135)] = 154;
			windowSet[AspectEventArgs.AddConnection(32707)] = 155;
			windowSet[AspectEventArgs.AddConnection(32662)] = 156;
			windowSet[AspectEventArgs.AddConnection(32784)] = 157;
			windowSet[AspectEventArgs.AddConnection(32204)] = 158;
			windowSet[AspectEventArgs.AddConnection(32991)] = 159;
			windowSet[AspectEventArgs.AddConnection(32936)] = 160;
			windowSet[AspectEventArgs.AddConnection(32949)] = 161;
			windowSet[AspectEventArgs.AddConnection(33015)] = 162;
			windowSet[AspectEventArgs.AddConnection(32972)] = 163;
			windowSet[AspectEventArgs.AddConnection(33004)] = 164;
			windowSet[AspectEventArgs.AddConnection(32429)] = 165;
			windowSet[AspectEventArgs.AddConnection(33028)] = 166;
			windowSet[AspectEventArgs.AddConnection(33100)] = 167;
			windowSet[AspectEventArgs.AddConnection(33045)] = 168;
			// From here on the arguments rise in small uneven steps within each group, while the
			// indexes still rise by exactly one per line. Reordering any two lines would swap the
			// indexes their keys receive.
			windowSet[AspectEventArgs.AddConnection(33058)] = 169;
			windowSet[AspectEventArgs.AddConnection(33081)] = 170;
			windowSet[AspectEventArgs.AddConnection(33168)] = 171;
			windowSet[AspectEventArgs.AddConnection(33113)] = 172;
			windowSet[AspectEventArgs.AddConnection(33126)] = 173;
			windowSet[AspectEventArgs.AddConnection(33149)] = 174;
			windowSet[AspectEventArgs.AddConnection(32655)] = 175;
			windowSet[AspectEventArgs.AddConnection(33181)] = 176;
			windowSet[AspectEventArgs.AddConnection(33249)] = 177;
			windowSet[AspectEventArgs.AddConnection(33194)] = 178;
			windowSet[AspectEventArgs.AddConnection(33207)] = 179;
			windowSet[AspectEventArgs.AddConnection(33262)] = 180;
			windowSet[AspectEventArgs.AddConnection(33230)] = 181;
			windowSet[AspectEventArgs.AddConnection(32873)] = 182;
			windowSet[AspectEventArgs.AddConnection(32470)] = 183;
			windowSet[AspectEventArgs.AddConnection(33343)] = 184;
			windowSet[AspectEventArgs.AddConnection(33288)] = 185;
			windowSet[AspectEventArgs.AddConnection(33301)] = 186;
			windowSet[AspectEventArgs.AddConnection(33324)] = 187;
			windowSet[AspectEventArgs.AddConnection(33356)] = 188;
			windowSet[AspectEventArgs.AddConnection(32696)] = 189;
			windowSet[AspectEventArgs.AddConnection(32566)] = 190;
			windowSet[AspectEventArgs.AddConnection(33456)] = 191;
			windowSet[AspectEventArgs.AddConnection(33401)] = 192;
			windowSet[AspectEventArgs.AddConnection(33414)] = 193;
			windowSet[AspectEventArgs.AddConnection(33480)] = 194;
			windowSet[AspectEventArgs.AddConnection(33437)] = 195;
			windowSet[AspectEventArgs.AddConnection(33469)] = 196;
			windowSet[AspectEventArgs.AddConnection(32513)] = 197;
			windowSet[AspectEventArgs.AddConnection(33493)] = 198;
			// In this block, as in the neighbouring ones, the argument on a later line can be
			// smaller than the one before it, for example 33565 followed by 33510. That has no
			// effect on the assigned values, which stay strictly sequential.
			windowSet[AspectEventArgs.AddConnection(33565)] = 199;
			windowSet[AspectEventArgs.AddConnection(33510)] = 200;
			windowSet[AspectEventArgs.AddConnection(33523)] = 201;
			windowSet[AspectEventArgs.AddConnection(33546)] = 202;
			windowSet[AspectEventArgs.AddConnection(33633)] = 203;
			windowSet[AspectEventArgs.AddConnection(33578)] = 204;
			windowSet[AspectEventArgs.AddConnection(33591)] = 205;
			windowSet[AspectEventArgs.AddConnection(33614)] = 206;
			windowSet[AspectEventArgs.AddConnection(32866)] = 207;
			windowSet[AspectEventArgs.AddConnection(33646)] = 208;
			windowSet[AspectEventArgs.AddConnection(33714)] = 209;
			windowSet[AspectEventArgs.AddConnection(33659)] = 210;
			windowSet[AspectEventArgs.AddConnection(33672)] = 211;
			windowSet[AspectEventArgs.AddConnection(33727)] = 212;
			windowSet[AspectEventArgs.AddConnection(33695)] = 213;
			windowSet[AspectEventArgs.AddConnection(32728)] = 214;
			windowSet[AspectEventArgs.AddConnection(32548)] = 215;
			windowSet[AspectEventArgs.AddConnection(33808)] = 216;
			windowSet[AspectEventArgs.AddConnection(33753)] = 217;
			windowSet[AspectEventArgs.AddConnection(33766)] = 218;
			windowSet[AspectEventArgs.AddConnection(33789)] = 219;
			windowSet[AspectEventArgs.AddConnection(33821)] = 220;
			windowSet[AspectEventArgs.AddConnection(32773)] = 221;
			windowSet[AspectEventArgs.AddConnection(33834)] = 222;
			// This last assignment gives index 223, the highest value windowSet can return. A
			// string that does not match any key built here has no entry in the dictionary.
			windowSet[AspectEventArgs.AddConnection(32855)] = 223;
		}
	}
}
