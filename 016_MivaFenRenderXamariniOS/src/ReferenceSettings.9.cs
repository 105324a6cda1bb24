/*
 * Builds a lookup table from strings to small integers, where each string comes from
 * ToolbarService.NavigateProcess for a fixed number and each integer is the position of its
 * assignment, counting up from 0 to 222. ChangeForm is static and takes no input, so each call
 * builds the same table and stores it in the class's variableHandle field. Because the keys are
 * written through the indexer and not with Add, a number that appears more than once overwrites
 * its earlier entry and throws nothing. Code elsewhere in ReferenceSettings or its ResourceStack
 * base reads variableHandle, and that code relies on this method having run first.
 */
using MivaFen.Render.Xamarin.iOS;
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.iOS
{
	internal partial class ReferenceSettings : ResourceStack
	{
		/// <summary>
		/// Static and parameterless, so it reads no instance state and writes only the shared
		/// static field. A caller must run it before anything looks up variableHandle, or that
		/// lookup finds whatever the field held before, possibly nothing.
		/// </summary>
		static void ChangeForm ()
		{
			// A fresh dictionary replaces any earlier one on each call, so entries never pile up
			// across calls and a rerun rebuilds the table from scratch. It uses the default string
			// comparer, which is ordinal and case-sensitive, so two keys that differ only in
			// letter case count as different entries.
			variableHandle = new Dictionary<string, int>();
// Each line stores one pair, a key from NavigateProcess and the next integer in sequence. The
// indexer setter adds a missing key or replaces the value of an existing one. If NavigateProcess
// returned null, the setter would throw ArgumentNullException and the table would stay partly
// filled.
variableHandle[ToolbarService.NavigateProcess(30922)] = 0;
variableHandle[ToolbarService.NavigateProcess(30933)] = 1;
variableHandle[ToolbarService.NavigateProcess(30946)] = 2;
variableHandle[ToolbarService.NavigateProcess(30963)] = 3;
variableHandle[ToolbarService.NavigateProcess(30984)] = 4;
variableHandle[ToolbarService.NavigateProcess(30997)] = 5;
variableHandle[ToolbarService.NavigateProcess(31012)] = 6;
// The order of these lines sets the integer each key gets, so inserting a line partway down shifts
// the value of every later key by one unless the later values are renumbered by hand.
variableHandle[ToolbarService.NavigateProcess(31807)] = 7;
variableHandle[ToolbarService.NavigateProcess(31052)] = 8;
variableHandle[ToolbarService.NavigateProcess(31071)] = 9;
variableHandle[ToolbarService.NavigateProcess(31092)] = 10;
variableHandle[ToolbarService.NavigateProcess(31109)] = 11;
variableHandle[ToolbarService.NavigateProcess(31118)] = 12;
variableHandle[ToolbarService.NavigateProcess(31129)] = 13;
variableHandle[ToolbarService.NavigateProcess(31142)] = 14;
variableHandle[ToolbarService.NavigateProcess(31155)] = 15;
variableHandle[ToolbarService.NavigateProcess(31166)] = 16;
variableHandle[ToolbarService.NavigateProcess(31175)] = 17;
variableHandle[ToolbarService.NavigateProcess(31182)] = 18;
variableHandle[ToolbarService.NavigateProcess(31189)] = 19;
variableHandle[ToolbarService.NavigateProcess(31200)] = 20;
variableHandle[ToolbarService.NavigateProcess(31209)] = 21;
variableHandle[ToolbarService.NavigateProcess(31218)] = 22;
variableHandle[ToolbarService.NavigateProcess(31225)] = 23;
variableHandle[ToolbarService.NavigateProcess(31236)] = 24;
variableHandle[ToolbarService.NavigateProcess(31247)] = 25;
variableHandle[ToolbarService.NavigateProcess(31256)] = 26;
variableHandle[ToolbarService.NavigateProcess(31267)] = 27;
variableHandle[ToolbarService.NavigateProcess(31286)] = 28;
variableHandle[ToolbarService.NavigateProcess(31295)] = 29;
variableHandle[ToolbarService.NavigateProcess(31306)] = 30;
variableHandle[ToolbarService.NavigateProcess(31321)] = 31;
variableHandle[ToolbarService.NavigateProcess(31338)] = 32;
// From here the arguments to NavigateProcess mostly rise in steps of three while the values rise
// by one, though some arguments break that pattern. Only the value written on each line matters to
// the dictionary, not the order of the arguments.
variableHandle[ToolbarService.NavigateProcess(31343)] = 33;
variableHandle[ToolbarService.NavigateProcess(31346)] = 34;
variableHandle[ToolbarService.NavigateProcess(31349)] = 35;
variableHandle[ToolbarService.NavigateProcess(31352)] = 36;
variableHandle[ToolbarService.NavigateProcess(31355)] = 37;
variableHandle[ToolbarService.NavigateProcess(31358)] = 38;
variableHandle[ToolbarService.NavigateProcess(31361)] = 39;
// The arguments are not sorted. This entry and the one written with value 54 use much smaller
// numbers than their neighbours, yet they get their values purely from their position in the
// sequence.
variableHandle[ToolbarService.NavigateProcess(166)] = 40;
variableHandle[ToolbarService.NavigateProcess(31364)] = 41;
variableHandle[ToolbarService.NavigateProcess(31367)] = 42;
variableHandle[ToolbarService.NavigateProcess(31370)] = 43;
variableHandle[ToolbarService.NavigateProcess(31373)] = 44;
variableHandle[ToolbarService.NavigateProcess(31376)] = 45;
variableHandle[ToolbarService.NavigateProcess(31379)] = 46;
variableHandle[ToolbarService.NavigateProcess(31382)] = 47;
variableHandle[ToolbarService.NavigateProcess(31385)] = 48;
variableHandle[ToolbarService.NavigateProcess(31388)] = 49;
variableHandle[ToolbarService.NavigateProcess(31391)] = 50;
variableHandle[ToolbarService.NavigateProcess(31394)] = 51;
variableHandle[ToolbarService.NavigateProcess(31397)] = 52;
variableHandle[ToolbarService.NavigateProcess(31400)] = 53;
variableHandle[ToolbarService.NavigateProcess(163)] = 54;
variableHandle[ToolbarService.NavigateProcess(31403)] = 55;
variableHandle[ToolbarService.NavigateProcess(31406)] = 56;
variableHandle[ToolbarService.NavigateProcess(31409)] = 57;
variableHandle[ToolbarService.NavigateProcess(31412)] = 58;
variableHandle[ToolbarService.NavigateProcess(31415)] = 59;
variableHandle[ToolbarService.NavigateProcess(31438)] = 60;
variableHandle[ToolbarService.NavigateProcess(31457)] = 61;
variableHandle[ToolbarService.NavigateProcess(31482)] = 62;
variableHandle[ToolbarService.NavigateProcess(31505)] = 63;
variableHandle[ToolbarService.NavigateProcess(32229)] = 64;
variableHandle[ToolbarService.NavigateProcess(31545)] = 65;
variableHandle[ToolbarService.NavigateProcess(31548)] = 66;
variableHandle[ToolbarService.NavigateProcess(31551)] = 67;
variableHandle[ToolbarService.NavigateProcess(31554)] = 68;
variableHandle[ToolbarService.NavigateProcess(31557)] = 69;
variableHandle[ToolbarService.NavigateProcess(31560)] = 70;
variableHandle[ToolbarService.NavigateProcess(31563)] = 71;
variableHandle[ToolbarService.NavigateProcess(31566)] = 72;
variableHandle[ToolbarService.NavigateProcess(31569)] = 73;
variableHandle[ToolbarService.NavigateProcess(31572)] = 74;
variableHandle[ToolbarService.NavigateProcess(31575)] = 75;
variableHandle[ToolbarService.NavigateProcess(31578)] = 76;
variableHandle[ToolbarService.NavigateProcess(31581)] = 77;
variableHandle[ToolbarService.NavigateProcess(31584)] = 78;
variableHandle[ToolbarService.NavigateProcess(31587)] = 79;
variableHandle[ToolbarService.NavigateProcess(31590)] = 80;
variableHandle[ToolbarService.NavigateProcess(31593)] = 81;
variableHandle[ToolbarService.NavigateProcess(31596)] = 82;
variableHandle[ToolbarService.NavigateProcess(31599)] = 83;
variableHandle[ToolbarService.NavigateProcess(31602)] = 84;
variableHandle[ToolbarService.NavigateProcess(31605)] = 85;
variableHandle[ToolbarService.NavigateProcess(31608)] = 86;
variableHandle[ToolbarService.NavigateProcess(31611)] = 87;
variableHandle[ToolbarService.NavigateProcess(31614)] = 88;
variableHandle[ToolbarService.NavigateProcess(31617)] = 89;
variableHandle[ToolbarService.NavigateProcess(31620)] = 90;
variableHandle[ToolbarService.NavigateProcess(31623)] = 91;
variableHandle[ToolbarService.NavigateProcess(31642)] = 92;
variableHandle[ToolbarService.NavigateProcess(31649)] = 93;
variableHandle[ToolbarService.NavigateProcess(31670)] = 94;
// Argument 32041 first appears here with value 95. The same argument comes back with values 97,
// 109, 111, 112, 117 and 125. If NavigateProcess returns the same string for the same number, each
// later line overwrites this one, and the key ends up mapped to 125, the last of them.
variableHandle[ToolbarService.NavigateProcess(32041)] = 95;
variableHandle[ToolbarService.NavigateProcess(38015)] = 96;
// Another write for argument 32041. Under the same-string assumption this replaces the value 97
// set two lines above, so a reader of the table sees neither 95 nor 97 for this key, only the
// final overwrite.
variableHandle[ToolbarService.NavigateProcess(32041)] = 97;
variableHandle[ToolbarService.NavigateProcess(32054)] = 98;
variableHandle[ToolbarService.NavigateProcess(31762)] = 99;
variableHandle[ToolbarService.NavigateProcess(32083)] = 100;
variableHandle[ToolbarService.NavigateProcess(32164)] = 101;
variableHandle[ToolbarService.NavigateProcess(31961)] = 102;
variableHandle[ToolbarService.NavigateProcess(31974)] = 103;
variableHandle[ToolbarService.NavigateProcess(32251)] = 104;
variableHandle[ToolbarService.NavigateProcess(32181)] = 105;
variableHandle[ToolbarService.NavigateProcess(33275)] = 106;
variableHandle[ToolbarService.NavigateProcess(31882)] = 107;
variableHandle[ToolbarService.NavigateProcess(32483)] = 108;
variableHandle[ToolbarService.NavigateProcess(32041)] = 109;
variableHandle[ToolbarService.NavigateProcess(33388)] = 110;
variableHandle[ToolbarService.NavigateProcess(32041)] = 111;
variableHandle[ToolbarService.NavigateProcess(32041)] = 112;
// These values do not match their arguments in any order, because the arguments jump around while
// the values go on counting up. Finding an entry's value means counting its position, not reading
// its argument.
variableHandle[ToolbarService.NavigateProcess(31526)] = 113;
variableHandle[ToolbarService.NavigateProcess(31031)] = 114;
variableHandle[ToolbarService.NavigateProcess(31830)] = 115;
variableHandle[ToolbarService.NavigateProcess(32108)] = 116;
variableHandle[ToolbarService.NavigateProcess(32041)] = 117;
variableHandle[ToolbarService.NavigateProcess(31948)] = 118;
variableHandle[ToolbarService.NavigateProcess(32416)] = 119;
variableHandle[ToolbarService.NavigateProcess(32272)] = 120;
variableHandle[ToolbarService.NavigateProcess(32636)] = 121;
variableHandle[ToolbarService.NavigateProcess(33740)] = 122;
variableHandle[ToolbarService.NavigateProcess(31909)] = 123;
variableHandle[ToolbarService.NavigateProcess(32561)] = 124;
// Last write for argument 32041 in the method, so under the same-string assumption 125 is the
// value that stays for that key. Values 95, 97, 109, 111, 112 and 117 are then not held by this
// key once ChangeForm returns.
variableHandle[ToolbarService.NavigateProcess(32041)] = 125;
variableHandle[ToolbarService.NavigateProcess(33853)] = 126;
variableHandle[ToolbarService.NavigateProcess(33369)] = 127;
variableHandle[ToolbarService.NavigateProcess(31691)] = 128;
variableHandle[ToolbarService.NavigateProcess(31712)] = 129;
variableHandle[ToolbarService.NavigateProcess(31721)] = 130;
variableHandle[ToolbarService.NavigateProcess(31790)] = 131;
variableHandle[ToolbarService.NavigateProcess(31755)] = 132;
variableHandle[ToolbarService.NavigateProcess(32741)] = 133;
variableHandle[ToolbarService.NavigateProcess(31775)] = 134;
variableHandle[ToolbarService.NavigateProcess(32326)] = 135;
variableHandle[ToolbarService.NavigateProcess(32917)] = 136;
variableHandle[ToolbarService.NavigateProcess(32434)] = 137;
variableHandle[ToolbarService.NavigateProcess(31855)] = 138;
variableHandle[ToolbarService.NavigateProcess(32610)] = 139;
// Argument 31129 was already used for value 13. If NavigateProcess is deterministic, this line
// changes that key's value from 13 to 140, so any lookup that expects 13 for that string gets 140
// after the method finishes.
variableHandle[ToolbarService.NavigateProcess(31129)] = 140;
variableHandle[ToolbarService.NavigateProcess(32834)] = 141;
variableHandle[ToolbarService.NavigateProcess(32283)] = 142;
variableHandle[ToolbarService.NavigateProcess(32760)] = 143;
variableHandle[ToolbarService.NavigateProcess(32677)] = 144;
variableHandle[ToolbarService.NavigateProcess(32811)] = 145;
variableHandle[ToolbarService.NavigateProcess(32890)] = 146;
variableHandle[ToolbarService.NavigateProcess(32240)] = 147;
variableHandle[ToolbarService.NavigateProcess(32631)] = 148;
variableHandle[ToolbarService.NavigateProcess(32022)] = 149;
variableHandle[ToolbarService.NavigateProcess(31993)] = 150;
variableHandle[ToolbarService.NavigateProcess(32352)] = 151;
variableHandle[ToolbarService.NavigateProcess(32587)] = 152;
variableHandle[ToolbarService.NavigateProcess(32488)] = 153;
variableHandle[ToolbarService.NavigateProcess(32135)] = 154;
variableHandle[ToolbarService.NavigateProcess(32707)] = 155;
variableHandle[ToolbarService.NavigateProcess(32662)] = 156;
variableHandle[ToolbarService.NavigateProcess(32784)] = 157;
variableHandle[ToolbarService.NavigateProcess(32204)] = 158;
variableHandle[ToolbarService.NavigateProcess(32991)] = 159;
variableHandle[ToolbarService.NavigateProcess(32936)] = 160;
variableHandle[ToolbarService.NavigateProcess(32949)] = 161;
variableHandle[ToolbarService.NavigateProcess(33015)] = 162;
variableHandle[ToolbarService.NavigateProcess(32972)] = 163;
variableHandle[ToolbarService.NavigateProcess(33004)] = 164;
variableHandle[ToolbarService.NavigateProcess(32429)] = 165;
variableHandle[ToolbarService.NavigateProcess(33028)] = 166;
variableHandle[ToolbarService.NavigateProcess(33100)] = 167;
variableHandle[ToolbarService.NavigateProcess(33045)] = 168;
variableHandle[ToolbarService.NavigateProcess(33058)] = 169;
variableHandle[ToolbarService.NavigateProcess(33081)] = 170;
variableHandle[ToolbarService.NavigateProcess(33168)] = 171;
variableHandle[ToolbarService.NavigateProcess(33113)] = 172;
variableHandle[ToolbarService.NavigateProcess(33126)] = 173;
variableHandle[ToolbarService.NavigateProcess(33149)] = 174;
variableHandle[ToolbarService.NavigateProcess(32655)] = 175;
variableHandle[ToolbarService.NavigateProcess(33181)] = 176;
variableHandle[ToolbarService.NavigateProcess(33249)] = 177;
variableHandle[ToolbarService.NavigateProcess(33194)] = 178;
variableHandle[ToolbarService.NavigateProcess(33207)] = 179;
variableHandle[ToolbarService.NavigateProcess(33262)] = 180;
variableHandle[ToolbarService.NavigateProcess(33230)] = 181;
variableHandle[ToolbarService.NavigateProcess(32873)] = 182;
variableHandle[ToolbarService.NavigateProcess(32470)] = 183;
variableHandle[ToolbarService.NavigateProcess(33343)] = 184;
variableHandle[ToolbarService.NavigateProcess(33288)] = 185;
variableHandle[ToolbarService.NavigateProcess(33301)] = 186;
variableHandle[ToolbarService.NavigateProcess(33324)] = 187;
// Counting up stays unbroken to the end, so a value points to its line's position in the list. For
// example, value 188 is the 189th assignment because counting starts at 0.
variableHandle[ToolbarService.NavigateProcess(33356)] = 188;
variableHandle[ToolbarService.NavigateProcess(32696)] = 189;
variableHandle[ToolbarService.NavigateProcess(32566)] = 190;
variableHandle[ToolbarService.NavigateProcess(33456)] = 191;
variableHandle[ToolbarService.NavigateProcess(33401)] = 192;
variableHandle[ToolbarService.NavigateProcess(33414)] = 193;
variableHandle[ToolbarService.NavigateProcess(33480)] = 194;
variableHandle[ToolbarService.NavigateProcess(33437)] = 195;
variableHandle[ToolbarService.NavigateProcess(33469)] = 196;
variableHandle[ToolbarService.NavigateProcess(32513)] = 197;
variableHandle[ToolbarService.NavigateProcess(33493)] = 198;
variableHandle[ToolbarService.NavigateProcess(33565)] = 199;
variableHandle[ToolbarService.NavigateProcess(33510)] = 200;
variableHandle[ToolbarService.NavigateProcess(33523)] = 201;
variableHandle[ToolbarService.NavigateProcess(33546)] = 202;
variableHandle[ToolbarService.NavigateProcess(33633)] = 203;
variableHandle[ToolbarService.NavigateProcess(33578)] = 204;
variableHandle[ToolbarService.NavigateProcess(33591)] = 205;
variableHandle[ToolbarService.NavigateProcess(33614)] = 206;
variableHandle[ToolbarService.NavigateProcess(32866)] = 207;
variableHandle[ToolbarService.NavigateProcess(33646)] = 208;
variableHandle[ToolbarService.NavigateProcess(33714)] = 209;
variableHandle[ToolbarService.NavigateProcess(33659)] = 210;
variableHandle[ToolbarService.NavigateProcess(33672)] = 211;
variableHandle[ToolbarService.NavigateProcess(33727)] = 212;
variableHandle[ToolbarService.NavigateProcess(33695)] = 213;
variableHandle[ToolbarService.NavigateProcess(32728)] = 214;
variableHandle[ToolbarService.NavigateProcess(32548)] = 215;
variableHandle[ToolbarService.NavigateProcess(33808)] = 216;
variableHandle[ToolbarService.NavigateProcess(33753)] = 217;
variableHandle[ToolbarService.NavigateProcess(33766)] = 218;
variableHandle[ToolbarService.NavigateProcess(33789)] = 219;
variableHandle[ToolbarService.NavigateProcess(33821)] = 220;
variableHandle[ToolbarService.NavigateProcess(32773)] = 221;
// The final pair writes value 222, the highest value any line writes. The method returns nothing,
// so its only effect is the dictionary left in variableHandle, which holds at most 223 keys and
// fewer whenever NavigateProcess gives the same string more than once, as it may for the repeated
// arguments above.
variableHandle[ToolbarService.NavigateProcess(33834)] = 222;

		}
	}
}
