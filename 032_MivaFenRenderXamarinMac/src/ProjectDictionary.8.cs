/*
 * Builds a lookup table that maps strings to small integers for the partial class
 * ProjectDictionary. Its one static method creates a new Dictionary<string, int> and stores it in
 * the static field userDataInitialized. It then fills the dictionary with 223 assignments. Each
 * key is the string that BuilderSettings.HideMenu returns for an integer argument, and the values
 * run from 0 through 222 in the order the lines appear. Lookups against the table find entries
 * only after this method has run. Every entry goes through the indexer, so a key produced more
 * than once keeps the value from its last assignment and raises no error.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Mac
{
	internal partial class ProjectDictionary : ActivityType
	{
		/// <summary>
		/// The method has no access modifier, so it is private and can be called only from code in
		/// ProjectDictionary, including its other partial parts. It takes no arguments and returns
		/// nothing. Its whole effect is to replace and fill the static field. Calling it again
		/// throws away the earlier table and builds a new one, which matches the old one only if
		/// HideMenu returns the same strings each time.
		/// </summary>
		static void BatchBuildStream ()
		{
			// A new instance is created on each call instead of clearing the old one, so any
			// reference to the previous dictionary held elsewhere keeps its old contents. The
			// field is assigned before any entry is added. The dictionary uses the default string
			// comparer, which compares ordinally and is case-sensitive, so a key matches only on
			// the exact same characters.
			userDataInitialized = new Dictionary<string, int> ();
			// Each line maps the string HideMenu gives for its argument to the next integer in
			// order, so the result of HideMenu(30922) gets 0 and HideMenu(30933) gets 1. A null
			// key makes the indexer throw ArgumentNullException. That would stop the fill partway
			// and leave the field holding a half-filled dictionary, because the assignment on the
			// line above has already happened.
			userDataInitialized [BuilderSettings.HideMenu (30922)] = 0;
			userDataInitialized [BuilderSettings.HideMenu (30933)] = 1;
			userDataInitialized [BuilderSettings.HideMenu (30946)] = 2;
			userDataInitialized [BuilderSettings.HideMenu (30963)] = 3;
			userDataInitialized [BuilderSettings.HideMenu (30984)] = 4;
			userDataInitialized [BuilderSettings.HideMenu (30997)] = 5;
			userDataInitialized [BuilderSettings.HideMenu (31012)] = 6;
			// Arguments do not rise in step with the values: 31807 sits between 31012 and 31052.
			// The integer a key receives depends only on the position of its line in this method,
			// not on the argument passed to HideMenu.
			userDataInitialized [BuilderSettings.HideMenu (31807)] = 7;
			userDataInitialized [BuilderSettings.HideMenu (31052)] = 8;
			userDataInitialized [BuilderSettings.HideMenu (31071)] = 9;
			userDataInitialized [BuilderSettings.HideMenu (31092)] = 10;
			userDataInitialized [BuilderSettings.HideMenu (31109)] = 11;
			userDataInitialized [BuilderSettings.HideMenu (31118)] = 12;
			userDataInitialized [BuilderSettings.HideMenu (31129)] = 13;
			userDataInitialized [BuilderSettings.HideMenu (31142)] = 14;
			userDataInitialized [BuilderSettings.HideMenu (31155)] = 15;
			userDataInitialized [BuilderSettings.HideMenu (31166)] = 16;
			userDataInitialized [BuilderSettings.HideMenu (31175)] = 17;
			userDataInitialized [BuilderSettings.HideMenu (31182)] = 18;
			userDataInitialized [BuilderSettings.HideMenu (31189)] = 19;
			userDataInitialized [BuilderSettings.HideMenu (31200)] = 20;
			userDataInitialized [BuilderSettings.HideMenu (31209)] = 21;
			userDataInitialized [BuilderSettings.HideMenu (31218)] = 22;
			userDataInitialized [BuilderSettings.HideMenu (31225)] = 23;
			userDataInitialized [BuilderSettings.HideMenu (31236)] = 24;
			userDataInitialized [BuilderSettings.HideMenu (31247)] = 25;
			userDataInitialized [BuilderSettings.HideMenu (31256)] = 26;
			userDataInitialized [BuilderSettings.HideMenu (31267)] = 27;
			userDataInitialized [BuilderSettings.HideMenu (31286)] = 28;
			userDataInitialized [BuilderSettings.HideMenu (31295)] = 29;
			userDataInitialized [BuilderSettings.HideMenu (31306)] = 30;
			userDataInitialized [BuilderSettings.HideMenu (31321)] = 31;
			userDataInitialized [BuilderSettings.HideMenu (31338)] = 32;
			// From here to value 59, most arguments go up by exactly three, as in 31343, 31346 and
			// 31349. This run does not change how values are assigned, since each value is still
			// written as a literal on its own line.
			userDataInitialized [BuilderSettings.HideMenu (31343)] = 33;
			userDataInitialized [BuilderSettings.HideMenu (31346)] = 34;
			userDataInitialized [BuilderSettings.HideMenu (31349)] = 35;
			userDataInitialized [BuilderSettings.HideMenu (31352)] = 36;
			userDataInitialized [BuilderSettings.HideMenu (31355)] = 37;
			userDataInitialized [BuilderSettings.HideMenu (31358)] = 38;
			userDataInitialized [BuilderSettings.HideMenu (31361)] = 39;
			// Small arguments sit among much larger ones, such as 166 here and 163 for value 54.
			// The value still follows line order, so this entry gets 40.
			userDataInitialized [BuilderSettings.HideMenu (166)] = 40;
			userDataInitialized [BuilderSettings.HideMenu (31364)] = 41;
			userDataInitialized [BuilderSettings.HideMenu (31367)] = 42;
			userDataInitialized [BuilderSettings.HideMenu (31370)] = 43;
			userDataInitialized [BuilderSettings.HideMenu (31373)] = 44;
			userDataInitialized [BuilderSettings.HideMenu (31376)] = 45;
			userDataInitialized [BuilderSettings.HideMenu (31379)] = 46;
			userDataInitialized [BuilderSettings.HideMenu (31382)] = 47;
			userDataInitialized [BuilderSettings.HideMenu (31385)] = 48;
			userDataInitialized [BuilderSettings.HideMenu (31388)] = 49;
			userDataInitialized [BuilderSettings.HideMenu (31391)] = 50;
			userDataInitialized [BuilderSettings.HideMenu (31394)] = 51;
			userDataInitialized [BuilderSettings.HideMenu (31397)] = 52;
			userDataInitialized [BuilderSettings.HideMenu (31400)] = 53;
			userDataInitialized [BuilderSettings.HideMenu (163)] = 54;
			userDataInitialized [BuilderSettings.HideMenu (31403)] = 55;
			userDataInitialized [BuilderSettings.HideMenu (31406)] = 56;
			userDataInitialized [BuilderSettings.HideMenu (31409)] = 57;
			userDataInitialized [BuilderSettings.HideMenu (31412)] = 58;
			userDataInitialized [BuilderSettings.HideMenu (31415)] = 59;
			userDataInitialized [BuilderSettings.HideMenu (31438)] = 60;
			userDataInitialized [BuilderSettings.HideMenu (31457)] = 61;
			userDataInitialized [BuilderSettings.HideMenu (31482)] = 62;
			userDataInitialized [BuilderSettings.HideMenu (31505)] = 63;
			userDataInitialized [BuilderSettings.HideMenu (32229)] = 64;
			userDataInitialized [BuilderSettings.HideMenu (31545)] = 65;
			userDataInitialized [BuilderSettings.HideMenu (31548)] = 66;
			userDataInitialized [BuilderSettings.HideMenu (31551)] = 67;
			userDataInitialized [BuilderSettings.HideMenu (31554)] = 68;
			userDataInitialized [BuilderSettings.HideMenu (31557)] = 69;
			userDataInitialized [BuilderSettings.HideMenu (31560)] = 70;
			userDataInitialized [BuilderSettings.HideMenu (31563)] = 71;
			userDataInitialized [BuilderSettings.HideMenu (31566)] = 72;
			userDataInitialized [BuilderSettings.HideMenu (31569)] = 73;
			userDataInitialized [BuilderSettings.HideMenu (31572)] = 74;
			userDataInitialized [BuilderSettings.HideMenu (31575)] = 75;
			userDataInitialized [BuilderSettings.HideMenu (31578)] = 76;
			userDataInitialized [BuilderSettings.HideMenu (31581)] = 77;
			userDataInitialized [BuilderSettings.HideMenu (31584)] = 78;
			userDataInitialized [BuilderSettings.HideMenu (31587)] = 79;
			userDataInitialized [BuilderSettings.HideMenu (31590)] = 80;
			userDataInitialized [BuilderSettings.HideMenu (31593)] = 81;
			userDataInitialized [BuilderSettings.HideMenu (31596)] = 82;
			userDataInitialized [BuilderSettings.HideMenu (31599)] = 83;
			userDataInitialized [BuilderSettings.HideMenu (31602)] = 84;
			userDataInitialized [BuilderSettings.HideMenu (31605)] = 85;
			userDataInitialized [BuilderSettings.HideMenu (31608)] = 86;
			userDataInitialized [BuilderSettings.HideMenu (31611)] = 87;
			userDataInitialized [BuilderSettings.HideMenu (31614)] = 88;
			userDataInitialized [BuilderSettings.HideMenu (31617)] = 89;
			userDataInitialized [BuilderSettings.HideMenu (31620)] = 90;
			userDataInitialized [BuilderSettings.HideMenu (31623)] = 91;
			userDataInitialized [BuilderSettings.HideMenu (31642)] = 92;
			userDataInitialized [BuilderSettings.HideMenu (31649)] = 93;
			userDataInitialized [BuilderSettings.HideMenu (31670)] = 94;
			// HideMenu(32041) is called here and again for values 97, 109, 111, 112, 117 and 125.
			// If it returns the same string each time, each later line replaces the value stored
			// by the one before it, and the key ends up mapped to 125. A lookup by that key then
			// never returns 95, 97, 109, 111, 112 or 117.
			userDataInitialized [BuilderSettings.HideMenu (32041)] = 95;
			userDataInitialized [BuilderSettings.HideMenu (38015)] = 96;
			userDataInitialized [BuilderSettings.HideMenu (32041)] = 97;
			userDataInitialized [BuilderSettings.HideMenu (32054)] = 98;
			userDataInitialized [BuilderSettings.HideMenu (31762)] = 99;
			userDataInitialized [BuilderSettings.HideMenu (32083)] = 100;
			userDataInitialized [BuilderSettings.HideMenu (32164)] = 101;
			// From about here the arguments jump back and forth between 31031 and 38015, so their
			// order says nothing about the values. An added entry needs a value not yet used.
			// Reusing a number gives two keys the same value, and reusing an argument replaces the
			// value an earlier line stored.
			userDataInitialized [BuilderSettings.HideMenu (31961)] = 102;
			userDataInitialized [BuilderSettings.HideMenu (31974)] = 103;
			userDataInitialized [BuilderSettings.HideMenu (32251)] = 104;
			userDataInitialized [BuilderSettings.HideMenu (32181)] = 105;
			userDataInitialized [BuilderSettings.HideMenu (33275)] = 106;
			userDataInitialized [BuilderSettings.HideMenu (31882)] = 107;
			userDataInitialized [BuilderSettings.HideMenu (32483)] = 108;
			userDataInitialized [BuilderSettings.HideMenu (32041)] = 109;
			userDataInitialized [BuilderSettings.HideMenu (33388)] = 110;
			userDataInitialized [BuilderSettings.HideMenu (32041)] = 111;
			userDataInitialized [BuilderSettings.HideMenu (32041)] = 112;
			userDataInitialized [BuilderSettings.HideMenu (31526)] = 113;
			userDataInitialized [BuilderSettings.HideMenu (31031)] = 114;
			userDataInitialized [BuilderSettings.HideMenu (31830)] = 115;
			userDataInitialized [BuilderSettings.HideMenu (32108)] = 116;
			userDataInitialized [BuilderSettings.HideMenu (32041)] = 117;
			userDataInitialized [BuilderSettings.HideMenu (31948)] = 118;
			userDataInitialized [BuilderSettings.HideMenu (32416)] = 119;
			userDataInitialized [BuilderSettings.HideMenu (32272)] = 120;
			userDataInitialized [BuilderSettings.HideMenu (32636)] = 121;
			userDataInitialized [BuilderSettings.HideMenu (33740)] = 122;
			userDataInitialized [BuilderSettings.HideMenu (31909)] = 123;
			userDataInitialized [BuilderSettings.HideMenu (32561)] = 124;
			userDataInitialized [BuilderSettings.HideMenu (32041)] = 125;
			userDataInitialized [BuilderSettings.HideMenu (33853)] = 126;
			userDataInitialized [BuilderSettings.HideMenu (33369)] = 127;
			userDataInitialized [BuilderSettings.HideMenu (31691)] = 128;
			userDataInitialized [BuilderSettings.HideMenu (31712)] = 129;
			userDataInitialized [BuilderSettings.HideMenu (31721)] = 130;
			userDataInitialized [BuilderSettings.HideMenu (31790)] = 131;
			userDataInitialized [BuilderSettings.HideMenu (31755)] = 132;
			userDataInitialized [BuilderSettings.HideMenu (32741)] = 133;
			userDataInitialized [BuilderSettings.HideMenu (31775)] = 134;
			userDataInitialized [BuilderSettings.HideMenu (32326)] = 135;
			userDataInitialized [BuilderSettings.HideMenu (32917)] = 136;
			userDataInitialized [BuilderSettings.HideMenu (32434)] = 137;
			userDataInitialized [BuilderSettings.HideMenu (31855)] = 138;
			userDataInitialized [BuilderSettings.HideMenu (32610)] = 139;
			// HideMenu(31129) was already used for value 13. Under the same overwrite rule, that
			// key ends with 140 if both calls return the same string, so 13 cannot be found
			// through it.
			userDataInitialized [BuilderSettings.HideMenu (31129)] = 140;
			userDataInitialized [BuilderSettings.HideMenu (32834)] = 141;
			userDataInitialized [BuilderSettings.HideMenu (32283)] = 142;
			userDataInitialized [BuilderSettings.HideMenu (32760)] = 143;
			userDataInitialized [BuilderSettings.HideMenu (32677)] = 144;
			userDataInitialized [BuilderSettings.HideMenu (32811)] = 145;
			userDataInitialized [BuilderSettings.HideMenu (32890)] = 146;
			userDataInitialized [BuilderSettings.HideMenu (32240)] = 147;
			userDataInitialized [BuilderSettings.HideMenu (32631)] = 148;
			userDataInitialized [BuilderSettings.HideMenu (32022)] = 149;
			userDataInitialized [BuilderSettings.HideMenu (31993)] = 150;
			userDataInitialized [BuilderSettings.HideMenu (32352)] = 151;
			userDataInitialized [BuilderSettings.HideMenu (32587)] = 152;
			userDataInitialized [BuilderSettings.HideMenu (32488)] = 153;
			userDataInitialized [BuilderSettings.HideMenu (32135)] = 154;
			userDataInitialized [BuilderSettings.HideMenu (32707)] = 155;
			userDataInitialized [BuilderSettings.HideMenu (32662)] = 156;
			userDataInitialized [BuilderSettings.HideMenu (32784)] = 157;
			userDataInitialized [BuilderSettings.HideMenu (32204)] = 158;
			userDataInitialized [BuilderSettings.HideMenu (32991)] = 159;
			userDataInitialized [BuilderSettings.HideMenu (32936)] = 160;
			userDataInitialized [BuilderSettings.HideMenu (32949)] = 161;
			userDataInitialized [BuilderSettings.HideMenu (33015)] = 162;
			userDataInitialized [BuilderSettings.HideMenu (32972)] = 163;
			userDataInitialized [BuilderSettings.HideMenu (33004)] = 164;
			userDataInitialized [BuilderSettings.HideMenu (32429)] = 165;
			userDataInitialized [BuilderSettings.HideMenu (33028)] = 166;
			userDataInitialized [BuilderSettings.HideMenu (33100)] = 167;
			userDataInitialized [BuilderSettings.HideMenu (33045)] = 168;
			userDataInitialized [BuilderSettings.HideMenu (33058)] = 169;
			userDataInitialized [BuilderSettings.HideMenu (33081)] = 170;
			userDataInitialized [BuilderSettings.HideMenu (33168)] = 171;
			userDataInitialized [BuilderSettings.HideMenu (33113)] = 172;
			userDataInitialized [BuilderSettings.HideMenu (33126)] = 173;
			userDataInitialized [BuilderSettings.HideMenu (33149)] = 174;
			userDataInitialized [BuilderSettings.HideMenu (32655)] = 175;
			userDataInitialized [BuilderSettings.HideMenu (33181)] = 176;
			userDataInitialized [BuilderSettings.HideMenu (33249)] = 177;
			userDataInitialized [BuilderSettings.HideMenu (33194)] = 178;
			userDataInitialized [BuilderSettings.HideMenu (33207)] = 179;
			userDataInitialized [BuilderSettings.HideMenu (33262)] = 180;
			userDataInitialized [BuilderSettings.HideMenu (33230)] = 181;
			userDataInitialized [BuilderSettings.HideMenu (32873)] = 182;
			userDataInitialized [BuilderSettings.HideMenu (32470)] = 183;
			userDataInitialized [BuilderSettings.HideMenu (33343)] = 184;
			userDataInitialized [BuilderSettings.HideMenu (33288)] = 185;
			userDataInitialized [BuilderSettings.HideMenu (33301)] = 186;
			userDataInitialized [BuilderSettings.HideMenu (33324)] = 187;
			// Later lines keep assigning one value per line with no gaps, here 188. Any code that
			// turns a value back into a key has to allow for values that no key maps to, because
			// of the repeated arguments above.
			userDataInitialized [BuilderSettings.HideMenu (33356)] = 188;
			userDataInitialized [BuilderSettings.HideMenu (32696)] = 189;
			userDataInitialized [BuilderSettings.HideMenu (32566)] = 190;
			userDataInitialized [BuilderSettings.HideMenu (33456)] = 191;
			userDataInitialized [BuilderSettings.HideMenu (33401)] = 192;
			userDataInitialized [BuilderSettings.HideMenu (33414)] = 193;
			userDataInitialized [BuilderSettings.HideMenu (33480)] = 194;
			userDataInitialized [BuilderSettings.HideMenu (33437)] = 195;
			userDataInitialized [BuilderSettings.HideMenu (33469)] = 196;
			userDataInitialized [BuilderSettings.HideMenu (32513)] = 197;
			userDataInitialized [BuilderSettings.HideMenu (33493)] = 198;
			userDataInitialized [BuilderSettings.HideMenu (33565)] = 199;
			userDataInitialized [BuilderSettings.HideMenu (33510)] = 200;
			userDataInitialized [BuilderSettings.HideMenu (33523)] = 201;
			userDataInitialized [BuilderSettings.HideMenu (33546)] = 202;
			userDataInitialized [BuilderSettings.HideMenu (33633)] = 203;
			userDataInitialized [BuilderSettings.HideMenu (33578)] = 204;
			userDataInitialized [BuilderSettings.HideMenu (33591)] = 205;
			userDataInitialized [BuilderSettings.HideMenu (33614)] = 206;
			userDataInitialized [BuilderSettings.HideMenu (32866)] = 207;
			userDataInitialized [BuilderSettings.HideMenu (33646)] = 208;
			userDataInitialized [BuilderSettings.HideMenu (33714)] = 209;
			userDataInitialized [BuilderSettings.HideMenu (33659)] = 210;
			userDataInitialized [BuilderSettings.HideMenu (33672)] = 211;
			userDataInitialized [BuilderSettings.HideMenu (33727)] = 212;
			userDataInitialized [BuilderSettings.HideMenu (33695)] = 213;
			userDataInitialized [BuilderSettings.HideMenu (32728)] = 214;
			userDataInitialized [BuilderSettings.HideMenu (32548)] = 215;
			userDataInitialized [BuilderSettings.HideMenu (33808)] = 216;
			userDataInitialized [BuilderSettings.HideMenu (33753)] = 217;
			userDataInitialized [BuilderSettings.HideMenu (33766)] = 218;
			userDataInitialized [BuilderSettings.HideMenu (33789)] = 219;
			userDataInitialized [BuilderSettings.HideMenu (33821)] = 220;
			userDataInitialized [BuilderSettings.HideMenu (32773)] = 221;
			// The last line stores 222, the highest value in the table. If equal arguments always
			// give equal strings, the repeats above leave at most 216 distinct keys, so the
			// dictionary's Count can be smaller than the highest value plus one.
			userDataInitialized [BuilderSettings.HideMenu (33834)] = 222;
		}
	}
}
