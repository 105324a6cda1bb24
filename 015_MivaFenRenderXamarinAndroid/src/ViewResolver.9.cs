/*
 * Builds a static lookup from strings to small integer indices. SearchDrive puts a new
 * Dictionary<string, int> into the shared static field syncObjectHandle and then fills it. For
 * each slot it calls PaneStream.ListDevice with a fixed numeric argument and pairs the returned
 * string with a running index from 0 to 222. The map is complete only once the method returns, and
 * each further call discards the previous map and rebuilds it from nothing.
 */
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;

namespace MivaFen.Render.Xamarin.Android
 {
	 internal partial class ViewResolver : PaneEditor
	 {
		 /// <summary>
		 /// Runs straight through with no branches and no return value, so its whole effect is the
		 /// new contents of syncObjectHandle. It makes 223 indexer assignments. The finished map
		 /// therefore holds at most 223 keys, and fewer whenever ListDevice returns equal strings
		 /// for two of those assignments.
		 /// </summary>
		 private static void SearchDrive()
		 {
			 // The field points at the new, empty dictionary before any entry is added, so from
			 // here on it refers to the map being built. A Dictionary indexer throws
			 // ArgumentNullException on a null key. If any ListDevice call below returned null, or
			 // itself threw, the method would stop there and leave the field holding only the
			 // entries written so far.
			 syncObjectHandle = new Dictionary<string, int>();
			// Each key is the string ListDevice yields for the argument. Keys are compared with
			// the default ordinal, case-sensitive string comparer, so a lookup must present
			// exactly that string. For example, the string returned for 30922 maps to 0, and the
			// one for 30933 maps to 1.
			syncObjectHandle[PaneStream.ListDevice(30922)] = 0;
			syncObjectHandle[PaneStream.ListDevice(30933)] = 1;
			syncObjectHandle[PaneStream.ListDevice(30946)] = 2;
			syncObjectHandle[PaneStream.ListDevice(30963)] = 3;
			syncObjectHandle[PaneStream.ListDevice(30984)] = 4;
			syncObjectHandle[PaneStream.ListDevice(30997)] = 5;
			syncObjectHandle[PaneStream.ListDevice(31012)] = 6;
			// The argument 31807 does not fit the ascending run around it (31012 before, 31052
			// after), but its value is still 7. Values follow the order of assignment and have no
			// link to the size of the argument.
			syncObjectHandle[PaneStream.ListDevice(31807)] = 7;
			syncObjectHandle[PaneStream.ListDevice(31052)] = 8;
			syncObjectHandle[PaneStream.ListDevice(31071)] = 9;
			syncObjectHandle[PaneStream.ListDevice(31092)] = 10;
			syncObjectHandle[PaneStream.ListDevice(31109)] = 11;
			syncObjectHandle[PaneStream.ListDevice(31118)] = 12;
			syncObjectHandle[PaneStream.ListDevice(31129)] = 13;
			syncObjectHandle[PaneStream.ListDevice(31142)] = 14;
			syncObjectHandle[PaneStream.ListDevice(31155)] = 15;
			syncObjectHandle[PaneStream.ListDevice(31166)] = 16;
			syncObjectHandle[PaneStream.ListDevice(31175)] = 17;
			syncObjectHandle[PaneStream.ListDevice(31182)] = 18;
			syncObjectHandle[PaneStream.ListDevice(31189)] = 19;
			syncObjectHandle[PaneStream.ListDevice(31200)] = 20;
			syncObjectHandle[PaneStream.ListDevice(31209)] = 21;
			syncObjectHandle[PaneStream.ListDevice(31218)] = 22;
			syncObjectHandle[PaneStream.ListDevice(31225)] = 23;
			syncObjectHandle[PaneStream.ListDevice(31236)] = 24;
			syncObjectHandle[PaneStream.ListDevice(31247)] = 25;
			syncObjectHandle[PaneStream.ListDevice(31256)] = 26;
			syncObjectHandle[PaneStream.ListDevice(31267)] = 27;
			syncObjectHandle[PaneStream.ListDevice(31286)] = 28;
			syncObjectHandle[PaneStream.ListDevice(31295)] = 29;
			syncObjectHandle[PaneStream.ListDevice(31306)] = 30;
			syncObjectHandle[PaneStream.ListDevice(31321)] = 31;
			syncObjectHandle[PaneStream.ListDevice(31338)] = 32;
			syncObjectHandle[PaneStream.ListDevice(31343)] = 33;
			syncObjectHandle[PaneStream.ListDevice(31346)] = 34;
			syncObjectHandle[PaneStream.ListDevice(31349)] = 35;
			syncObjectHandle[PaneStream.ListDevice(31352)] = 36;
			syncObjectHandle[PaneStream.ListDevice(31355)] = 37;
			syncObjectHandle[PaneStream.ListDevice(31358)] = 38;
			syncObjectHandle[PaneStream.ListDevice(31361)] = 39;
			// The argument 166 lies far below its neighbours 31361 and 31364, yet it still
			// receives the next index in sequence, 40. The same holds for 163 at index 54 further
			// down.
			syncObjectHandle[PaneStream.ListDevice(166)] = 40;
			syncObjectHandle[PaneStream.ListDevice(31364)] = 41;
			syncObjectHandle[PaneStream.ListDevice(31367)] = 42;
			syncObjectHandle[PaneStream.ListDevice(31370)] = 43;
			syncObjectHandle[PaneStream.ListDevice(31373)] = 44;
			syncObjectHandle[PaneStream.ListDevice(31376)] = 45;
			syncObjectHandle[PaneStream.ListDevice(31379)] = 46;
			syncObjectHandle[PaneStream.ListDevice(31382)] = 47;
			syncObjectHandle[PaneStream.ListDevice(31385)] = 48;
			syncObjectHandle[PaneStream.ListDevice(31388)] = 49;
			syncObjectHandle[PaneStream.ListDevice(31391)] = 50;
			syncObjectHandle[PaneStream.ListDevice(31394)] = 51;
			syncObjectHandle[PaneStream.ListDevice(31397)] = 52;
			syncObjectHandle[PaneStream.ListDevice(31400)] = 53;
			syncObjectHandle[PaneStream.ListDevice(163)] = 54;
			syncObjectHandle[PaneStream.ListDevice(31403)] = 55;
			syncObjectHandle[PaneStream.ListDevice(31406)] = 56;
			syncObjectHandle[PaneStream.ListDevice(31409)] = 57;
			syncObjectHandle[PaneStream.ListDevice(31412)] = 58;
			syncObjectHandle[PaneStream.ListDevice(31415)] = 59;
			syncObjectHandle[PaneStream.ListDevice(31438)] = 60;
			syncObjectHandle[PaneStream.ListDevice(31457)] = 61;
			syncObjectHandle[PaneStream.ListDevice(31482)] = 62;
			syncObjectHandle[PaneStream.ListDevice(31505)] = 63;
			syncObjectHandle[PaneStream.ListDevice(32229)] = 64;
			syncObjectHandle[PaneStream.ListDevice(31545)] = 65;
			syncObjectHandle[PaneStream.ListDevice(31548)] = 66;
			syncObjectHandle[PaneStream.ListDevice(31551)] = 67;
			syncObjectHandle[PaneStream.ListDevice(31554)] = 68;
			syncObjectHandle[PaneStream.ListDevice(31557)] = 69;
			syncObjectHandle[PaneStream.ListDevice(31560)] = 70;
			syncObjectHandle[PaneStream.ListDevice(31563)] = 71;
			syncObjectHandle[PaneStream.ListDevice(31566)] = 72;
			syncObjectHandle[PaneStream.ListDevice(31569)] = 73;
			syncObjectHandle[PaneStream.ListDevice(31572)] = 74;
			syncObjectHandle[PaneStream.ListDevice(31575)] = 75;
			syncObjectHandle[PaneStream.ListDevice(31578)] = 76;
			syncObjectHandle[PaneStream.ListDevice(31581)] = 77;
			syncObjectHandle[PaneStream.ListDevice(31584)] = 78;
			syncObjectHandle[PaneStream.ListDevice(31587)] = 79;
			syncObjectHandle[PaneStream.ListDevice(31590)] = 80;
			syncObjectHandle[PaneStream.ListDevice(31593)] = 81;
			syncObjectHandle[PaneStream.ListDevice(31596)] = 82;
			syncObjectHandle[PaneStream.ListDevice(31599)] = 83;
			syncObjectHandle[PaneStream.ListDevice(31602)] = 84;
			syncObjectHandle[PaneStream.ListDevice(31605)] = 85;
			syncObjectHandle[PaneStream.ListDevice(31608)] = 86;
			syncObjectHandle[PaneStream.ListDevice(31611)] = 87;
			syncObjectHandle[PaneStream.ListDevice(31614)] = 88;
			syncObjectHandle[PaneStream.ListDevice(31617)] = 89;
			syncObjectHandle[PaneStream.ListDevice(31620)] = 90;
			syncObjectHandle[PaneStream.ListDevice(31623)] = 91;
			syncObjectHandle[PaneStream.ListDevice(31642)] = 92;
			syncObjectHandle[PaneStream.ListDevice(31649)] = 93;
			syncObjectHandle[PaneStream.ListDevice(31670)] = 94;
			// Assigning through the indexer overwrites an existing key instead of throwing, unlike
			// Add. Argument 32041 is passed here for 95 and again for 97, 109, 111, 112, 117 and
			// 125. If ListDevice returns the same string for each of those calls, that single key
			// keeps being reassigned, and the earlier values are replaced.
			syncObjectHandle[PaneStream.ListDevice(32041)] = 95;
			// The argument 38015 is well outside the range of the other arguments, but its value,
			// 96, comes only from its place in the sequence.
			syncObjectHandle[PaneStream.ListDevice(38015)] = 96;
			syncObjectHandle[PaneStream.ListDevice(32041)] = 97;
			syncObjectHandle[PaneStream.ListDevice(32054)] = 98;
			syncObjectHandle[PaneStream.ListDevice(31762)] = 99;
			syncObjectHandle[PaneStream.ListDevice(32083)] = 100;
			syncObjectHandle[PaneStream.ListDevice(32164)] = 101;
			syncObjectHandle[PaneStream.ListDevice(31961)] = 102;
			syncObjectHandle[PaneStream.ListDevice(31974)] = 103;
			syncObjectHandle[PaneStream.ListDevice(32251)] = 104;
			syncObjectHandle[PaneStream.ListDevice(32181)] = 105;
			syncObjectHandle[PaneStream.ListDevice(33275)] = 106;
			syncObjectHandle[PaneStream.ListDevice(31882)] = 107;
			syncObjectHandle[PaneStream.ListDevice(32483)] = 108;
			// A third assignment for argument 32041. Under the same-string condition, the value 97
			// written two entries earlier is now replaced by 109.
			syncObjectHandle[PaneStream.ListDevice(32041)] = 109;
			syncObjectHandle[PaneStream.ListDevice(33388)] = 110;
			syncObjectHandle[PaneStream.ListDevice(32041)] = 111;
			syncObjectHandle[PaneStream.ListDevice(32041)] = 112;
			syncObjectHandle[PaneStream.ListDevice(31526)] = 113;
			syncObjectHandle[PaneStream.ListDevice(31031)] = 114;
			syncObjectHandle[PaneStream.ListDevice(31830)] = 115;
			syncObjectHandle[PaneStream.ListDevice(32108)] = 116;
			syncObjectHandle[PaneStream.ListDevice(32041)] = 117;
			syncObjectHandle[PaneStream.ListDevice(31948)] = 118;
			syncObjectHandle[PaneStream.ListDevice(32416)] = 119;
			syncObjectHandle[PaneStream.ListDevice(32272)] = 120;
			syncObjectHandle[PaneStream.ListDevice(32636)] = 121;
			syncObjectHandle[PaneStream.ListDevice(33740)] = 122;
			syncObjectHandle[PaneStream.ListDevice(31909)] = 123;
			syncObjectHandle[PaneStream.ListDevice(32561)] = 124;
			// The last assignment for argument 32041. If every call with that argument gives the
			// same string, 125 is what a lookup of that key returns once the method ends. In that
			// case none of 95, 97, 109, 111, 112 or 117 can be read back from the map.
			syncObjectHandle[PaneStream.ListDevice(32041)] = 125;
			syncObjectHandle[PaneStream.ListDevice(33853)] = 126;
			syncObjectHandle[PaneStream.ListDevice(33369)] = 127;
			syncObjectHandle[PaneStream.ListDevice(31691)] = 128;
			syncObjectHandle[PaneStream.ListDevice(31712)] = 129;
			syncObjectHandle[PaneStream.ListDevice(31721)] = 130;
			syncObjectHandle[PaneStream.ListDevice(31790)] = 131;
			syncObjectHandle[PaneStream.ListDevice(31755)] = 132;
			syncObjectHandle[PaneStream.ListDevice(32741)] = 133;
			syncObjectHandle[PaneStream.ListDevice(31775)] = 134;
			syncObjectHandle[PaneStream.ListDevice(32326)] = 135;
			syncObjectHandle[PaneStream.ListDevice(32917)] = 136;
			syncObjectHandle[PaneStream.ListDevice(32434)] = 137;
			syncObjectHandle[PaneStream.ListDevice(31855)] = 138;
			syncObjectHandle[PaneStream.ListDevice(32610)] = 139;
			// Argument 31129 was already used for index 13. When both calls give the same string,
			// this later assignment of 140 replaces 13, so a lookup of that key returns 140 and
			// the value 13 is no longer present.
			syncObjectHandle[PaneStream.ListDevice(31129)] = 140;
			syncObjectHandle[PaneStream.ListDevice(32834)] = 141;
			syncObjectHandle[PaneStream.ListDevice(32283)] = 142;
			syncObjectHandle[PaneStream.ListDevice(32760)] = 143;
			syncObjectHandle[PaneStream.ListDevice(32677)] = 144;
			syncObjectHandle[PaneStream.ListDevice(32811)] = 145;
			syncObjectHandle[PaneStream.ListDevice(32890)] = 146;
			syncObjectHandle[PaneStream.ListDevice(32240)] = 147;
			syncObjectHandle[PaneStream.ListDevice(32631)] = 148;
			syncObjectHandle[PaneStream.ListDevice(32022)] = 149;
			syncObjectHandle[PaneStream.ListDevice(31993)] = 150;
			syncObjectHandle[PaneStream.ListDevice(32352)] = 151;
			syncObjectHandle[PaneStream.ListDevice(32587)] = 152;
			syncObjectHandle[PaneStream.ListDevice(32488)] = 153;
			syncObjectHandle[PaneStream.ListDevice(32135)] = 154;
			syncObjectHandle[PaneStream.ListDevice(32707)] = 155;
			syncObjectHandle[PaneStream.ListDevice(32662)] = 156;
			syncObjectHandle[PaneStream.ListDevice(32784)] = 157;
			syncObjectHandle[PaneStream.ListDevice(32204)] = 158;
			syncObjectHandle[PaneStream.ListDevice(32991)] = 159;
			syncObjectHandle[PaneStream.ListDevice(32936)] = 160;
			syncObjectHandle[PaneStream.ListDevice(32949)] = 161;
			syncObjectHandle[PaneStream.ListDevice(33015)] = 162;
			syncObjectHandle[PaneStream.ListDevice(32972)] = 163;
			syncObjectHandle[PaneStream.ListDevice(33004)] = 164;
			syncObjectHandle[PaneStream.ListDevice(32429)] = 165;
			syncObjectHandle[PaneStream.ListDevice(33028)] = 166;
			syncObjectHandle[PaneStream.ListDevice(33100)] = 167;
			syncObjectHandle[PaneStream.ListDevice(33045)] = 168;
			syncObjectHandle[PaneStream.ListDevice(33058)] = 169;
			syncObjectHandle[PaneStream.ListDevice(33081)] = 170;
			syncObjectHandle[PaneStream.ListDevice(33168)] = 171;
			syncObjectHandle[PaneStream.ListDevice(33113)] = 172;
			syncObjectHandle[PaneStream.ListDevice(33126)] = 173;
			syncObjectHandle[PaneStream.ListDevice(33149)] = 174;
			syncObjectHandle[PaneStream.ListDevice(32655)] = 175;
			syncObjectHandle[PaneStream.ListDevice(33181)] = 176;
			syncObjectHandle[PaneStream.ListDevice(33249)] = 177;
			syncObjectHandle[PaneStream.ListDevice(33194)] = 178;
			syncObjectHandle[PaneStream.ListDevice(33207)] = 179;
			syncObjectHandle[PaneStream.ListDevice(33262)] = 180;
			syncObjectHandle[PaneStream.ListDevice(33230)] = 181;
			syncObjectHandle[PaneStream.ListDevice(32873)] = 182;
			syncObjectHandle[PaneStream.ListDevice(32470)] = 183;
			syncObjectHandle[PaneStream.ListDevice(33343)] = 184;
			syncObjectHandle[PaneStream.ListDevice(33288)] = 185;
			syncObjectHandle[PaneStream.ListDevice(33301)] = 186;
			syncObjectHandle[PaneStream.ListDevice(33324)] = 187;
			syncObjectHandle[PaneStream.ListDevice(33356)] = 188;
			syncObjectHandle[PaneStream.ListDevice(32696)] = 189;
			syncObjectHandle[PaneStream.ListDevice(32566)] = 190;
			syncObjectHandle[PaneStream.ListDevice(33456)] = 191;
			syncObjectHandle[PaneStream.ListDevice(33401)] = 192;
			syncObjectHandle[PaneStream.ListDevice(33414)] = 193;
			syncObjectHandle[PaneStream.ListDevice(33480)] = 194;
			syncObjectHandle[PaneStream.ListDevice(33437)] = 195;
			syncObjectHandle[PaneStream.ListDevice(33469)] = 196;
			syncObjectHandle[PaneStream.ListDevice(32513)] = 197;
			syncObjectHandle[PaneStream.ListDevice(33493)] = 198;
			syncObjectHandle[PaneStream.ListDevice(33565)] = 199;
			syncObjectHandle[PaneStream.ListDevice(33510)] = 200;
			syncObjectHandle[PaneStream.ListDevice(33523)] = 201;
			syncObjectHandle[PaneStream.ListDevice(33546)] = 202;
			syncObjectHandle[PaneStream.ListDevice(33633)] = 203;
			syncObjectHandle[PaneStream.ListDevice(33578)] = 204;
			syncObjectHandle[PaneStream.ListDevice(33591)] = 205;
			syncObjectHandle[PaneStream.ListDevice(33614)] = 206;
			syncObjectHandle[PaneStream.ListDevice(32866)] = 207;
			syncObjectHandle[PaneStream.ListDevice(33646)] = 208;
			syncObjectHandle[PaneStream.ListDevice(33714)] = 209;
			syncObjectHandle[PaneStream.ListDevice(33659)] = 210;
			syncObjectHandle[PaneStream.ListDevice(33672)] = 211;
			syncObjectHandle[PaneStream.ListDevice(33727)] = 212;
			syncObjectHandle[PaneStream.ListDevice(33695)] = 213;
			syncObjectHandle[PaneStream.ListDevice(32728)] = 214;
			syncObjectHandle[PaneStream.ListDevice(32548)] = 215;
			syncObjectHandle[PaneStream.ListDevice(33808)] = 216;
			syncObjectHandle[PaneStream.ListDevice(33753)] = 217;
			syncObjectHandle[PaneStream.ListDevice(33766)] = 218;
			syncObjectHandle[PaneStream.ListDevice(33789)] = 219;
			syncObjectHandle[PaneStream.ListDevice(33821)] = 220;
			syncObjectHandle[PaneStream.ListDevice(32773)] = 221;
			// The final entry writes 222, the largest value the map can hold. Every value stays in
			// the range 0 to 222 whichever keys collide, because overwriting only removes earlier
			// values and never adds new ones.
			syncObjectHandle[PaneStream.ListDevice(33834)] = 222;
		 }
	 }
 }
