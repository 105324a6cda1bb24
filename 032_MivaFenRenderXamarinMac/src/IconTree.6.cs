#pragma warning disable 108

using System.Collections.Generic;
using System.CodeDom.Compiler;
using Foundation;
using AppKit;
using ObjCRuntime;

namespace MivaFen.Render.Xamarin.Mac {
	internal partial class IconTree : NodeFactory {
		/// <summary>
		/// Takes no input and returns nothing. Its only effect is to give the static field
		/// cancelAvailable a fresh, fully filled table, so any lookup must come after a call to
		/// this method. Calling it again does not add to the old table: it builds and stores a new
		/// one, and code that still holds the previous reference keeps the old dictionary.
		/// </summary>
		static void FormatSolution() {
			// No comparer is passed, so keys use the default string equality, which is ordinal and
			// case-sensitive. Two strings that differ only in case or in Unicode normalization are
			// therefore two separate keys.
			cancelAvailable = new Dictionary<string, int>();
			// The indexer setter is used rather than Add. For a new key it inserts, and for a key
			// already present it replaces the value without throwing, whereas Add would throw
			// ArgumentException. A null key would throw ArgumentNullException in either case. Each
			// value is one more than the value before it, starting here at 0.
			cancelAvailable [SelectionService.CloneDialog (30922)] = 0;
			cancelAvailable [SelectionService.CloneDialog (30933)] = 1;
			cancelAvailable [SelectionService.CloneDialog (30946)] = 2;
			cancelAvailable [SelectionService.CloneDialog (30963)] = 3;
			cancelAvailable [SelectionService.CloneDialog (30984)] = 4;
			cancelAvailable [SelectionService.CloneDialog (30997)] = 5;
			cancelAvailable [SelectionService.CloneDialog (31012)] = 6;
			cancelAvailable [SelectionService.CloneDialog (31807)] = 7;
			cancelAvailable [SelectionService.CloneDialog (31052)] = 8;
			cancelAvailable [SelectionService.CloneDialog (31071)] = 9;
			cancelAvailable [SelectionService.CloneDialog (31092)] = 10;
			cancelAvailable [SelectionService.CloneDialog (31109)] = 11;
			cancelAvailable [SelectionService.CloneDialog (31118)] = 12;
			// Argument 31129 appears here with value 13 and again later with value 140. If
			// CloneDialog returns the same string for the same argument, the later statement
			// overwrites this entry, and lookups of that key give 140, not 13.
			cancelAvailable [SelectionService.CloneDialog (31129)] = 13;
			cancelAvailable [SelectionService.CloneDialog (31142)] = 14;
			cancelAvailable [SelectionService.CloneDialog (31155)] = 15;
			cancelAvailable [SelectionService.CloneDialog (31166)] = 16;
			cancelAvailable [SelectionService.CloneDialog (31175)] = 17;
			cancelAvailable [SelectionService.CloneDialog (31182)] = 18;
			cancelAvailable [SelectionService.CloneDialog (31189)] = 19;
			cancelAvailable [SelectionService.CloneDialog (31200)] = 20;
			cancelAvailable [SelectionService.CloneDialog (31209)] = 21;
			cancelAvailable [SelectionService.CloneDialog (31218)] = 22;
			cancelAvailable [SelectionService.CloneDialog (31225)] = 23;
			cancelAvailable [SelectionService.CloneDialog (31236)] = 24;
			cancelAvailable [SelectionService.CloneDialog (31247)] = 25;
			cancelAvailable [SelectionService.CloneDialog (31256)] = 26;
			cancelAvailable [SelectionService.CloneDialog (31267)] = 27;
			cancelAvailable [SelectionService.CloneDialog (31286)] = 28;
			cancelAvailable [SelectionService.CloneDialog (31295)] = 29;
			cancelAvailable [SelectionService.CloneDialog (31306)] = 30;
			cancelAvailable [SelectionService.CloneDialog (31321)] = 31;
			cancelAvailable [SelectionService.CloneDialog (31338)] = 32;
			cancelAvailable [SelectionService.CloneDialog (31343)] = 33;
			cancelAvailable [SelectionService.CloneDialog (31346)] = 34;
			cancelAvailable [SelectionService.CloneDialog (31349)] = 35;
			cancelAvailable [SelectionService.CloneDialog (31352)] = 36;
			cancelAvailable [SelectionService.CloneDialog (31355)] = 37;
			cancelAvailable [SelectionService.CloneDialog (31358)] = 38;
			cancelAvailable [SelectionService.CloneDialog (31361)] = 39;
			// The value follows the statement's position, not the size of the argument. An
			// argument far below its neighbours, such as 166 here, still gets the next value in
			// sequence, which is 40.
			cancelAvailable [SelectionService.CloneDialog (166)] = 40;
			cancelAvailable [SelectionService.CloneDialog (31364)] = 41;
			cancelAvailable [SelectionService.CloneDialog (31367)] = 42;
			cancelAvailable [SelectionService.CloneDialog (31370)] = 43;
			cancelAvailable [SelectionService.CloneDialog (31373)] = 44;
			cancelAvailable [SelectionService.CloneDialog (31376)] = 45;
			cancelAvailable [SelectionService.CloneDialog (31379)] = 46;
			cancelAvailable [SelectionService.CloneDialog (31382)] = 47;
			cancelAvailable [SelectionService.CloneDialog (31385)] = 48;
			cancelAvailable [SelectionService.CloneDialog (31388)] = 49;
			cancelAvailable [SelectionService.CloneDialog (31391)] = 50;
			cancelAvailable [SelectionService.CloneDialog (31394)] = 51;
			cancelAvailable [SelectionService.CloneDialog (31397)] = 52;
			cancelAvailable [SelectionService.CloneDialog (31400)] = 53;
			// Works the same way as the earlier low argument: 163 gets 54 because it is the 55th
			// assignment. Moving or deleting any earlier line would shift the value of every key
			// after it.
			cancelAvailable [SelectionService.CloneDialog (163)] = 54;
			cancelAvailable [SelectionService.CloneDialog (31403)] = 55;
			cancelAvailable [SelectionService.CloneDialog (31406)] = 56;
			cancelAvailable [SelectionService.CloneDialog (31409)] = 57;
			cancelAvailable [SelectionService.CloneDialog (31412)] = 58;
			cancelAvailable [SelectionService.CloneDialog (31415)] = 59;
			cancelAvailable [SelectionService.CloneDialog (31438)] = 60;
			cancelAvailable [SelectionService.CloneDialog (31457)] = 61;
			cancelAvailable [SelectionService.CloneDialog (31482)] = 62;
			cancelAvailable [SelectionService.CloneDialog (31505)] = 63;
			// Before this line the arguments mostly rise together with the values. This is one of
			// the places where they do not, so sorting the statements by argument would change
			// which number each key receives.
			cancelAvailable [SelectionService.CloneDialog (32229)] = 64;
			cancelAvailable [SelectionService.CloneDialog (31545)] = 65;
			cancelAvailable [SelectionService.CloneDialog (31548)] = 66;
			cancelAvailable [SelectionService.CloneDialog (31551)] = 67;
			cancelAvailable [SelectionService.CloneDialog (31554)] = 68;
			cancelAvailable [SelectionService.CloneDialog (31557)] = 69;
			cancelAvailable [SelectionService.CloneDialog (31560)] = 70;
			cancelAvailable [SelectionService.CloneDialog (31563)] = 71;
			cancelAvailable [SelectionService.CloneDialog (31566)] = 72;
			cancelAvailable [SelectionService.CloneDialog (31569)] = 73;
			cancelAvailable [SelectionService.CloneDialog (31572)] = 74;
			cancelAvailable [SelectionService.CloneDialog (31575)] = 75;
			cancelAvailable [SelectionService.CloneDialog (31578)] = 76;
			cancelAvailable [SelectionService.CloneDialog (31581)] = 77;
			cancelAvailable [SelectionService.CloneDialog (31584)] = 78;
			cancelAvailable [SelectionService.CloneDialog (31587)] = 79;
			cancelAvailable [SelectionService.CloneDialog (31590)] = 80;
			cancelAvailable [SelectionService.CloneDialog (31593)] = 81;
			cancelAvailable [SelectionService.CloneDialog (31596)] = 82;
			cancelAvailable [SelectionService.CloneDialog (31599)] = 83;
			cancelAvailable [SelectionService.CloneDialog (31602)] = 84;
			cancelAvailable [SelectionService.CloneDialog (31605)] = 85;
			cancelAvailable [SelectionService.CloneDialog (31608)] = 86;
			cancelAvailable [SelectionService.CloneDialog (31611)] = 87;
			cancelAvailable [SelectionService.CloneDialog (31614)] = 88;
			cancelAvailable [SelectionService.CloneDialog (31617)] = 89;
			cancelAvailable [SelectionService.CloneDialog (31620)] = 90;
			cancelAvailable [SelectionService.CloneDialog (31623)] = 91;
			cancelAvailable [SelectionService.CloneDialog (31642)] = 92;
			cancelAvailable [SelectionService.CloneDialog (31649)] = 93;
			cancelAvailable [SelectionService.CloneDialog (31670)] = 94;
			// First of seven assignments with argument 32041. Their values are 95, 97, 109, 111,
			// 112, 117 and 125, in that order. With the indexer each one replaces the one before,
			// so if equal arguments give equal strings, only 125 remains, and no key in the
			// finished table maps to 95, 97, 109, 111, 112 or 117.
			cancelAvailable [SelectionService.CloneDialog (32041)] = 95;
			cancelAvailable [SelectionService.CloneDialog (38015)] = 96;
			// Second write with 32041. It changes that key's value from 95 to 97, while value 96
			// goes to the key from 38015 on the line in between.
			cancelAvailable [SelectionService.CloneDialog (32041)] = 97;
			cancelAvailable [SelectionService.CloneDialog (32054)] = 98;
			cancelAvailable [SelectionService.CloneDialog (31762)] = 99;
			cancelAvailable [SelectionService.CloneDialog (32083)] = 100;
			cancelAvailable [SelectionService.CloneDialog (32164)] = 101;
			cancelAvailable [SelectionService.CloneDialog (31961)] = 102;
			cancelAvailable [SelectionService.CloneDialog (31974)] = 103;
			cancelAvailable [SelectionService.CloneDialog (32251)] = 104;
			cancelAvailable [SelectionService.CloneDialog (32181)] = 105;
			cancelAvailable [SelectionService.CloneDialog (33275)] = 106;
			cancelAvailable [SelectionService.CloneDialog (31882)] = 107;
			cancelAvailable [SelectionService.CloneDialog (32483)] = 108;
			// Third write with 32041, replacing 97 with 109. The intervening statements still fill
			// values 98 through 108 with other keys, so the sequence itself stays unbroken even
			// though some of its values get overwritten.
			cancelAvailable [SelectionService.CloneDialog (32041)] = 109;
			cancelAvailable [SelectionService.CloneDialog (33388)] = 110;
			cancelAvailable [SelectionService.CloneDialog (32041)] = 111;
			// Two writes with 32041 in a row, 111 and then 112. The first is replaced right away,
			// so after this line the key holds 112.
			cancelAvailable [SelectionService.CloneDialog (32041)] = 112;
			cancelAvailable [SelectionService.CloneDialog (31526)] = 113;
			cancelAvailable [SelectionService.CloneDialog (31031)] = 114;
			cancelAvailable [SelectionService.CloneDialog (31830)] = 115;
			cancelAvailable [SelectionService.CloneDialog (32108)] = 116;
			cancelAvailable [SelectionService.CloneDialog (32041)] = 117;
			cancelAvailable [SelectionService.CloneDialog (31948)] = 118;
			cancelAvailable [SelectionService.CloneDialog (32416)] = 119;
			cancelAvailable [SelectionService.CloneDialog (32272)] = 120;
			cancelAvailable [SelectionService.CloneDialog (32636)] = 121;
			cancelAvailable [SelectionService.CloneDialog (33740)] = 122;
			cancelAvailable [SelectionService.CloneDialog (31909)] = 123;
			cancelAvailable [SelectionService.CloneDialog (32561)] = 124;
			// Last write with 32041. Its value, 125, is the one lookups of that key return.
			// Inserting a new 32041 statement below this line, or removing this one, would change
			// that result.
			cancelAvailable [SelectionService.CloneDialog (32041)] = 125;
			cancelAvailable [SelectionService.CloneDialog (33853)] = 126;
			cancelAvailable [SelectionService.CloneDialog (33369)] = 127;
			cancelAvailable [SelectionService.CloneDialog (31691)] = 128;
			cancelAvailable [SelectionService.CloneDialog (31712)] = 129;
			cancelAvailable [SelectionService.CloneDialog (31721)] = 130;
			cancelAvailable [SelectionService.CloneDialog (31790)] = 131;
			cancelAvailable [SelectionService.CloneDialog (31755)] = 132;
			cancelAvailable [SelectionService.CloneDialog (32741)] = 133;
			cancelAvailable [SelectionService.CloneDialog (31775)] = 134;
			cancelAvailable [SelectionService.CloneDialog (32326)] = 135;
			cancelAvailable [SelectionService.CloneDialog (32917)] = 136;
			cancelAvailable [SelectionService.CloneDialog (32434)] = 137;
			cancelAvailable [SelectionService.CloneDialog (31855)] = 138;
			cancelAvailable [SelectionService.CloneDialog (32610)] = 139;
			// Second use of 31129. Value 140 replaces the 13 stored near the start of the method,
			// so that key reads as 140 once the method returns.
			cancelAvailable [SelectionService.CloneDialog (31129)] = 140;
			cancelAvailable [SelectionService.CloneDialog (32834)] = 141;
			cancelAvailable [SelectionService.CloneDialog (32283)] = 142;
			cancelAvailable [SelectionService.CloneDialog (32760)] = 143;
			cancelAvailable [SelectionService.CloneDialog (32677)] = 144;
			cancelAvailable [SelectionService.CloneDialog (32811)] = 145;
			cancelAvailable [SelectionService.CloneDialog (32890)] = 146;
			cancelAvailable [SelectionService.CloneDialog (32240)] = 147;
			cancelAvailable [SelectionService.CloneDialog (32631)] = 148;
			cancelAvailable [SelectionService.CloneDialog (32022)] = 149;
			cancelAvailable [SelectionService.CloneDialog (31993)] = 150;
			cancelAvailable [SelectionService.CloneDialog (32352)] = 151;
			cancelAvailable [SelectionService.CloneDialog (32587)] = 152;
			cancelAvailable [SelectionService.CloneDialog (32488)] = 153;
			cancelAvailable [SelectionService.CloneDialog (32135)] = 154;
			cancelAvailable [SelectionService.CloneDialog (32707)] = 155;
			cancelAvailable [SelectionService.CloneDialog (32662)] = 156;
			cancelAvailable [SelectionService.CloneDialog (32784)] = 157;
			cancelAvailable [SelectionService.CloneDialog (32204)] = 158;
			cancelAvailable [SelectionService.CloneDialog (32991)] = 159;
			cancelAvailable [SelectionService.CloneDialog (32936)] = 160;
			cancelAvailable [SelectionService.CloneDialog (32949)] = 161;
			cancelAvailable [SelectionService.CloneDialog (33015)] = 162;
			cancelAvailable [SelectionService.CloneDialog (32972)] = 163;
			cancelAvailable [SelectionService.CloneDialog (33004)] = 164;
			cancelAvailable [SelectionService.CloneDialog (32429)] = 165;
			cancelAvailable [SelectionService.CloneDialog (33028)] = 166;
			cancelAvailable [SelectionService.CloneDialog (33100)] = 167;
			cancelAvailable [SelectionService.CloneDialog (33045)] = 168;
			cancelAvailable [SelectionService.CloneDialog (33058)] = 169;
			cancelAvailable [SelectionService.CloneDialog (33081)] = 170;
			cancelAvailable [SelectionService.CloneDialog (33168)] = 171;
			cancelAvailable [SelectionService.CloneDialog (33113)] = 172;
			cancelAvailable [SelectionService.CloneDialog (33126)] = 173;
			cancelAvailable [SelectionService.CloneDialog (33149)] = 174;
			cancelAvailable [SelectionService.CloneDialog (32655)] = 175;
			cancelAvailable [SelectionService.CloneDialog (33181)] = 176;
			cancelAvailable [SelectionService.CloneDialog (33249)] = 177;
			cancelAvailable [SelectionService.CloneDialog (33194)] = 178;
			cancelAvailable [SelectionService.CloneDialog (33207)] = 179;
			cancelAvailable [SelectionService.CloneDialog (33262)] = 180;
			cancelAvailable [SelectionService.CloneDialog (33230)] = 181;
			cancelAvailable [SelectionService.CloneDialog (32873)] = 182;
			cancelAvailable [SelectionService.CloneDialog (32470)] = 183;
			cancelAvailable [SelectionService.CloneDialog (33343)] = 184;
			cancelAvailable [SelectionService.CloneDialog (33288)] = 185;
			// From here to the end each statement adds a key not seen before, going by the
			// arguments shown. The values therefore match the position of each statement in the
			// method, counting from 0.
			cancelAvailable [SelectionService.CloneDialog (33301)] = 186;
			cancelAvailable [SelectionService.CloneDialog (33324)] = 187;
			cancelAvailable [SelectionService.CloneDialog (33356)] = 188;
			cancelAvailable [SelectionService.CloneDialog (32696)] = 189;
			cancelAvailable [SelectionService.CloneDialog (32566)] = 190;
			cancelAvailable [SelectionService.CloneDialog (33456)] = 191;
			cancelAvailable [SelectionService.CloneDialog (33401)] = 192;
			cancelAvailable [SelectionService.CloneDialog (33414)] = 193;
			cancelAvailable [SelectionService.CloneDialog (33480)] = 194;
			cancelAvailable [SelectionService.CloneDialog (33437)] = 195;
			cancelAvailable [SelectionService.CloneDialog (33469)] = 196;
			cancelAvailable [SelectionService.CloneDialog (32513)] = 197;
			cancelAvailable [SelectionService.CloneDialog (33493)] = 198;
			cancelAvailable [SelectionService.CloneDialog (33565)] = 199;
			cancelAvailable [SelectionService.CloneDialog (33510)] = 200;
			cancelAvailable [SelectionService.CloneDialog (33523)] = 201;
			cancelAvailable [SelectionService.CloneDialog (33546)] = 202;
			cancelAvailable [SelectionService.CloneDialog (33633)] = 203;
			cancelAvailable [SelectionService.CloneDialog (33578)] = 204;
			cancelAvailable [SelectionService.CloneDialog (33591)] = 205;
			cancelAvailable [SelectionService.CloneDialog (33614)] = 206;
			cancelAvailable [SelectionService.CloneDialog (32866)] = 207;
			cancelAvailable [SelectionService.CloneDialog (33646)] = 208;
			cancelAvailable [SelectionService.CloneDialog (33714)] = 209;
			cancelAvailable [SelectionService.CloneDialog (33659)] = 210;
			cancelAvailable [SelectionService.CloneDialog (33672)] = 211;
			cancelAvailable [SelectionService.CloneDialog (33727)] = 212;
			cancelAvailable [SelectionService.CloneDialog (33695)] = 213;
			cancelAvailable [SelectionService.CloneDialog (32728)] = 214;
			cancelAvailable [SelectionService.CloneDialog (32548)] = 215;
			cancelAvailable [SelectionService.CloneDialog (33808)] = 216;
			cancelAvailable [SelectionService.CloneDialog (33753)] = 217;
			cancelAvailable [SelectionService.CloneDialog (33766)] = 218;
			cancelAvailable [SelectionService.CloneDialog (33789)] = 219;
			cancelAvailable [SelectionService.CloneDialog (33821)] = 220;
			cancelAvailable [SelectionService.CloneDialog (32773)] = 221;
			// The last and highest value is 222, after 223 assignments in total. If equal
			// arguments give equal strings, the table holds 216 entries: the 223 writes minus the
			// six repeats of 32041 and the one repeat of 31129. A lookup of a string that is not a
			// key throws KeyNotFoundException through the indexer, while TryGetValue returns false
			// instead.
			cancelAvailable [SelectionService.CloneDialog (33834)] = 222;
		}
	}
}
