#pragma warning disable 1591

namespace MivaFen.Render.Xamarin.Mac
{
	internal partial class ProjectDictionary : ActivityType
	{
		/// <summary>
		/// Takes no arguments and returns nothing; its visible effect is on dataEnabled, so it has
		/// to run before any lookup that expects the table to be filled. Calling it again discards
		/// the previous dictionary and builds a new one, which matches the old one as long as
		/// HideMenu returns the same string for the same argument.
		/// </summary>
		static void ReduceAssistant()
		{
			// The field points at the new, empty dictionary before any entry is added, so anything
			// that reads dataEnabled while this method runs sees only the entries written so far.
			// The default string comparer is ordinal and case-sensitive, so a lookup matches only
			// a string equal character for character to what HideMenu returned.
			dataEnabled = new System.Collections.Generic.Dictionary<string, int>();
			// Each value is an integer literal that counts up from 0, one per line, so an entry's
			// value equals its position in the list; for example, the third assignment, argument
			// 30946, stores 2. Nothing renumbers the entries, so inserting a line keeps the
			// sequence consecutive only if every following literal is edited too.
			dataEnabled[BuilderSettings.HideMenu(30922)] = 0;
			dataEnabled[BuilderSettings.HideMenu(30933)] = 1;
			dataEnabled[BuilderSettings.HideMenu(30946)] = 2;
			dataEnabled[BuilderSettings.HideMenu(30963)] = 3;
			dataEnabled[BuilderSettings.HideMenu(30984)] = 4;
			dataEnabled[BuilderSettings.HideMenu(30997)] = 5;
			dataEnabled[BuilderSettings.HideMenu(31012)] = 6;
			// The HideMenu arguments mostly rise from line to line, but not always; here 31807
			// sits between 31012 and 31052. The value an entry receives follows its place in the
			// list, not the size of its argument.
			dataEnabled[BuilderSettings.HideMenu(31807)] = 7;
			dataEnabled[BuilderSettings.HideMenu(31052)] = 8;
			dataEnabled[BuilderSettings.HideMenu(31071)] = 9;
			dataEnabled[BuilderSettings.HideMenu(31092)] = 10;
			dataEnabled[BuilderSettings.HideMenu(31109)] = 11;
			dataEnabled[BuilderSettings.HideMenu(31118)] = 12;
			dataEnabled[BuilderSettings.HideMenu(31129)] = 13;
			dataEnabled[BuilderSettings.HideMenu(31142)] = 14;
			dataEnabled[BuilderSettings.HideMenu(31155)] = 15;
			dataEnabled[BuilderSettings.HideMenu(31166)] = 16;
			dataEnabled[BuilderSettings.HideMenu(31175)] = 17;
			dataEnabled[BuilderSettings.HideMenu(31182)] = 18;
			dataEnabled[BuilderSettings.HideMenu(31189)] = 19;
			dataEnabled[BuilderSettings.HideMenu(31200)] = 20;
			dataEnabled[BuilderSettings.HideMenu(31209)] = 21;
			dataEnabled[BuilderSettings.HideMenu(31218)] = 22;
			dataEnabled[BuilderSettings.HideMenu(31225)] = 23;
			dataEnabled[BuilderSettings.HideMenu(31236)] = 24;
			dataEnabled[BuilderSettings.HideMenu(31247)] = 25;
			dataEnabled[BuilderSettings.HideMenu(31256)] = 26;
			dataEnabled[BuilderSettings.HideMenu(31267)] = 27;
			dataEnabled[BuilderSettings.HideMenu(31286)] = 28;
			dataEnabled[BuilderSettings.HideMenu(31295)] = 29;
			dataEnabled[BuilderSettings.HideMenu(31306)] = 30;
			dataEnabled[BuilderSettings.HideMenu(31321)] = 31;
			dataEnabled[BuilderSettings.HideMenu(31338)] = 32;
			dataEnabled[BuilderSettings.HideMenu(31343)] = 33;
			dataEnabled[BuilderSettings.HideMenu(31346)] = 34;
			dataEnabled[BuilderSettings.HideMenu(31349)] = 35;
			dataEnabled[BuilderSettings.HideMenu(31352)] = 36;
			dataEnabled[BuilderSettings.HideMenu(31355)] = 37;
			dataEnabled[BuilderSettings.HideMenu(31358)] = 38;
			dataEnabled[BuilderSettings.HideMenu(31361)] = 39;
			// Small arguments such as 166 here and 163 further down sit beside five-digit ones.
			// This method passes whatever integer is listed and checks no range.
			dataEnabled[BuilderSettings.HideMenu(166)] = 40;
			dataEnabled[BuilderSettings.HideMenu(31364)] = 41;
			dataEnabled[BuilderSettings.HideMenu(31367)] = 42;
			dataEnabled[BuilderSettings.HideMenu(31370)] = 43;
			dataEnabled[BuilderSettings.HideMenu(31373)] = 44;
			dataEnabled[BuilderSettings.HideMenu(31376)] = 45;
			dataEnabled[BuilderSettings.HideMenu(31379)] = 46;
			dataEnabled[BuilderSettings.HideMenu(31382)] = 47;
			dataEnabled[BuilderSettings.HideMenu(31385)] = 48;
			dataEnabled[BuilderSettings.HideMenu(31388)] = 49;
			dataEnabled[BuilderSettings.HideMenu(31391)] = 50;
			dataEnabled[BuilderSettings.HideMenu(31394)] = 51;
			dataEnabled[BuilderSettings.HideMenu(31397)] = 52;
			dataEnabled[BuilderSettings.HideMenu(31400)] = 53;
			dataEnabled[BuilderSettings.HideMenu(163)] = 54;
			dataEnabled[BuilderSettings.HideMenu(31403)] = 55;
			dataEnabled[BuilderSettings.HideMenu(31406)] = 56;
			dataEnabled[BuilderSettings.HideMenu(31409)] = 57;
			dataEnabled[BuilderSettings.HideMenu(31412)] = 58;
			dataEnabled[BuilderSettings.HideMenu(31415)] = 59;
			dataEnabled[BuilderSettings.HideMenu(31438)] = 60;
			dataEnabled[BuilderSettings.HideMenu(31457)] = 61;
			dataEnabled[BuilderSettings.HideMenu(31482)] = 62;
			dataEnabled[BuilderSettings.HideMenu(31505)] = 63;
			dataEnabled[BuilderSettings.HideMenu(32229)] = 64;
			// From this line through value 91, the arguments step by exactly 3, from 31545 to
			// 31623, which is 26 steps for 26 values. Other stretches, such as values 33 to 53,
			// follow the same spacing with gaps elsewhere. The method treats every argument alike,
			// so the spacing has no effect on what is stored.
			dataEnabled[BuilderSettings.HideMenu(31545)] = 65;
			dataEnabled[BuilderSettings.HideMenu(31548)] = 66;
			dataEnabled[BuilderSettings.HideMenu(31551)] = 67;
			dataEnabled[BuilderSettings.HideMenu(31554)] = 68;
			dataEnabled[BuilderSettings.HideMenu(31557)] = 69;
			dataEnabled[BuilderSettings.HideMenu(31560)] = 70;
			dataEnabled[BuilderSettings.HideMenu(31563)] = 71;
			dataEnabled[BuilderSettings.HideMenu(31566)] = 72;
			dataEnabled[BuilderSettings.HideMenu(31569)] = 73;
			dataEnabled[BuilderSettings.HideMenu(31572)] = 74;
			dataEnabled[BuilderSettings.HideMenu(31575)] = 75;
			dataEnabled[BuilderSettings.HideMenu(31578)] = 76;
			dataEnabled[BuilderSettings.HideMenu(31581)] = 77;
			dataEnabled[BuilderSettings.HideMenu(31584)] = 78;
			dataEnabled[BuilderSettings.HideMenu(31587)] = 79;
			dataEnabled[BuilderSettings.HideMenu(31590)] = 80;
			dataEnabled[BuilderSettings.HideMenu(31593)] = 81;
			dataEnabled[BuilderSettings.HideMenu(31596)] = 82;
			dataEnabled[BuilderSettings.HideMenu(31599)] = 83;
			dataEnabled[BuilderSettings.HideMenu(31602)] = 84;
			dataEnabled[BuilderSettings.HideMenu(31605)] = 85;
			dataEnabled[BuilderSettings.HideMenu(31608)] = 86;
			dataEnabled[BuilderSettings.HideMenu(31611)] = 87;
			dataEnabled[BuilderSettings.HideMenu(31614)] = 88;
			dataEnabled[BuilderSettings.HideMenu(31617)] = 89;
			dataEnabled[BuilderSettings.HideMenu(31620)] = 90;
			dataEnabled[BuilderSettings.HideMenu(31623)] = 91;
			dataEnabled[BuilderSettings.HideMenu(31642)] = 92;
			dataEnabled[BuilderSettings.HideMenu(31649)] = 93;
			dataEnabled[BuilderSettings.HideMenu(31670)] = 94;
			// Argument 32041 is passed here and again for values 97, 109, 111, 112, 117 and 125.
			// If HideMenu yields the same string each time, each later indexer write replaces the
			// earlier value. A lookup of that key then returns 125, and values 95, 97, 109, 111,
			// 112 and 117 are not stored under it.
			dataEnabled[BuilderSettings.HideMenu(32041)] = 95;
			dataEnabled[BuilderSettings.HideMenu(38015)] = 96;
			dataEnabled[BuilderSettings.HideMenu(32041)] = 97;
			dataEnabled[BuilderSettings.HideMenu(32054)] = 98;
			dataEnabled[BuilderSettings.HideMenu(31762)] = 99;
			dataEnabled[BuilderSettings.HideMenu(32083)] = 100;
			dataEnabled[BuilderSettings.HideMenu(32164)] = 101;
			dataEnabled[BuilderSettings.HideMenu(31961)] = 102;
			dataEnabled[BuilderSettings.HideMenu(31974)] = 103;
			dataEnabled[BuilderSettings.HideMenu(32251)] = 104;
			dataEnabled[BuilderSettings.HideMenu(32181)] = 105;
			dataEnabled[BuilderSettings.HideMenu(33275)] = 106;
			dataEnabled[BuilderSettings.HideMenu(31882)] = 107;
			dataEnabled[BuilderSettings.HideMenu(32483)] = 108;
			dataEnabled[BuilderSettings.HideMenu(32041)] = 109;
			dataEnabled[BuilderSettings.HideMenu(33388)] = 110;
			dataEnabled[BuilderSettings.HideMenu(32041)] = 111;
			dataEnabled[BuilderSettings.HideMenu(32041)] = 112;
			dataEnabled[BuilderSettings.HideMenu(31526)] = 113;
			dataEnabled[BuilderSettings.HideMenu(31031)] = 114;
			dataEnabled[BuilderSettings.HideMenu(31830)] = 115;
			dataEnabled[BuilderSettings.HideMenu(32108)] = 116;
			dataEnabled[BuilderSettings.HideMenu(32041)] = 117;
			dataEnabled[BuilderSettings.HideMenu(31948)] = 118;
			dataEnabled[BuilderSettings.HideMenu(32416)] = 119;
			dataEnabled[BuilderSettings.HideMenu(32272)] = 120;
			dataEnabled[BuilderSettings.HideMenu(32636)] = 121;
			dataEnabled[BuilderSettings.HideMenu(33740)] = 122;
			dataEnabled[BuilderSettings.HideMenu(31909)] = 123;
			dataEnabled[BuilderSettings.HideMenu(32561)] = 124;
			dataEnabled[BuilderSettings.HideMenu(32041)] = 125;
			dataEnabled[BuilderSettings.HideMenu(33853)] = 126;
			dataEnabled[BuilderSettings.HideMenu(33369)] = 127;
			dataEnabled[BuilderSettings.HideMenu(31691)] = 128;
			dataEnabled[BuilderSettings.HideMenu(31712)] = 129;
			dataEnabled[BuilderSettings.HideMenu(31721)] = 130;
			dataEnabled[BuilderSettings.HideMenu(31790)] = 131;
			dataEnabled[BuilderSettings.HideMenu(31755)] = 132;
			dataEnabled[BuilderSettings.HideMenu(32741)] = 133;
			dataEnabled[BuilderSettings.HideMenu(31775)] = 134;
			dataEnabled[BuilderSettings.HideMenu(32326)] = 135;
			dataEnabled[BuilderSettings.HideMenu(32917)] = 136;
			dataEnabled[BuilderSettings.HideMenu(32434)] = 137;
			dataEnabled[BuilderSettings.HideMenu(31855)] = 138;
			dataEnabled[BuilderSettings.HideMenu(32610)] = 139;
			// Argument 31129 was already used for value 13. Under the same condition, this write
			// replaces it, so that key maps to 140. With both repeated arguments giving stable
			// strings, the dictionary holds at most 216 entries rather than 223: six extra writes
			// for 32041 and one for 31129.
			dataEnabled[BuilderSettings.HideMenu(31129)] = 140;
			dataEnabled[BuilderSettings.HideMenu(32834)] = 141;
			dataEnabled[BuilderSettings.HideMenu(32283)] = 142;
			dataEnabled[BuilderSettings.HideMenu(32760)] = 143;
			dataEnabled[BuilderSettings.HideMenu(32677)] = 144;
			dataEnabled[BuilderSettings.HideMenu(32811)] = 145;
			dataEnabled[BuilderSettings.HideMenu(32890)] = 146;
			dataEnabled[BuilderSettings.HideMenu(32240)] = 147;
			dataEnabled[BuilderSettings.HideMenu(32631)] = 148;
			dataEnabled[BuilderSettings.HideMenu(32022)] = 149;
			dataEnabled[BuilderSettings.HideMenu(31993)] = 150;
			dataEnabled[BuilderSettings.HideMenu(32352)] = 151;
			dataEnabled[BuilderSettings.HideMenu(32587)] = 152;
			dataEnabled[BuilderSettings.HideMenu(32488)] = 153;
			dataEnabled[BuilderSettings.HideMenu(32135)] = 154;
			dataEnabled[BuilderSettings.HideMenu(32707)] = 155;
			dataEnabled[BuilderSettings.HideMenu(32662)] = 156;
			dataEnabled[BuilderSettings.HideMenu(32784)] = 157;
			dataEnabled[BuilderSettings.HideMenu(32204)] = 158;
			dataEnabled[BuilderSettings.HideMenu(32991)] = 159;
			dataEnabled[BuilderSettings.HideMenu(32936)] = 160;
			dataEnabled[BuilderSettings.HideMenu(32949)] = 161;
			dataEnabled[BuilderSettings.HideMenu(33015)] = 162;
			dataEnabled[BuilderSettings.HideMenu(32972)] = 163;
			dataEnabled[BuilderSettings.HideMenu(33004)] = 164;
			dataEnabled[BuilderSettings.HideMenu(32429)] = 165;
			dataEnabled[BuilderSettings.HideMenu(33028)] = 166;
			dataEnabled[BuilderSettings.HideMenu(33100)] = 167;
			dataEnabled[BuilderSettings.HideMenu(33045)] = 168;
			dataEnabled[BuilderSettings.HideMenu(33058)] = 169;
			dataEnabled[BuilderSettings.HideMenu(33081)] = 170;
			dataEnabled[BuilderSettings.HideMenu(33168)] = 171;
			dataEnabled[BuilderSettings.HideMenu(33113)] = 172;
			dataEnabled[BuilderSettings.HideMenu(33126)] = 173;
			dataEnabled[BuilderSettings.HideMenu(33149)] = 174;
			dataEnabled[BuilderSettings.HideMenu(32655)] = 175;
			dataEnabled[BuilderSettings.HideMenu(33181)] = 176;
			dataEnabled[BuilderSettings.HideMenu(33249)] = 177;
			dataEnabled[BuilderSettings.HideMenu(33194)] = 178;
			dataEnabled[BuilderSettings.HideMenu(33207)] = 179;
			dataEnabled[BuilderSettings.HideMenu(33262)] = 180;
			dataEnabled[BuilderSettings.HideMenu(33230)] = 181;
			dataEnabled[BuilderSettings.HideMenu(32873)] = 182;
			dataEnabled[BuilderSettings.HideMenu(32470)] = 183;
			dataEnabled[BuilderSettings.HideMenu(33343)] = 184;
			dataEnabled[BuilderSettings.HideMenu(33288)] = 185;
			dataEnabled[BuilderSettings.HideMenu(33301)] = 186;
			dataEnabled[BuilderSettings.HideMenu(33324)] = 187;
			dataEnabled[BuilderSettings.HideMenu(33356)] = 188;
			dataEnabled[BuilderSettings.HideMenu(32696)] = 189;
			dataEnabled[BuilderSettings.HideMenu(32566)] = 190;
			dataEnabled[BuilderSettings.HideMenu(33456)] = 191;
			dataEnabled[BuilderSettings.HideMenu(33401)] = 192;
			dataEnabled[BuilderSettings.HideMenu(33414)] = 193;
			dataEnabled[BuilderSettings.HideMenu(33480)] = 194;
			dataEnabled[BuilderSettings.HideMenu(33437)] = 195;
			dataEnabled[BuilderSettings.HideMenu(33469)] = 196;
			dataEnabled[BuilderSettings.HideMenu(32513)] = 197;
			dataEnabled[BuilderSettings.HideMenu(33493)] = 198;
			dataEnabled[BuilderSettings.HideMenu(33565)] = 199;
			dataEnabled[BuilderSettings.HideMenu(33510)] = 200;
			dataEnabled[BuilderSettings.HideMenu(33523)] = 201;
			dataEnabled[BuilderSettings.HideMenu(33546)] = 202;
			dataEnabled[BuilderSettings.HideMenu(33633)] = 203;
			dataEnabled[BuilderSettings.HideMenu(33578)] = 204;
			dataEnabled[BuilderSettings.HideMenu(33591)] = 205;
			dataEnabled[BuilderSettings.HideMenu(33614)] = 206;
			dataEnabled[BuilderSettings.HideMenu(32866)] = 207;
			dataEnabled[BuilderSettings.HideMenu(33646)] = 208;
			dataEnabled[BuilderSettings.HideMenu(33714)] = 209;
			dataEnabled[BuilderSettings.HideMenu(33659)] = 210;
			dataEnabled[BuilderSettings.HideMenu(33672)] = 211;
			dataEnabled[BuilderSettings.HideMenu(33727)] = 212;
			dataEnabled[BuilderSettings.HideMenu(33695)] = 213;
			dataEnabled[BuilderSettings.HideMenu(32728)] = 214;
			dataEnabled[BuilderSettings.HideMenu(32548)] = 215;
			dataEnabled[BuilderSettings.HideMenu(33808)] = 216;
			dataEnabled[BuilderSettings.HideMenu(33753)] = 217;
			dataEnabled[BuilderSettings.HideMenu(33766)] = 218;
			dataEnabled[BuilderSettings.HideMenu(33789)] = 219;
			dataEnabled[BuilderSettings.HideMenu(33821)] = 220;
			dataEnabled[BuilderSettings.HideMenu(32773)] = 221;
			// The last assignment stores the highest value, 222, and nothing follows it. Once it
			// runs, the table is complete, and dataEnabled.Count equals the number of distinct
			// strings HideMenu produced across all 223 calls.
			dataEnabled[BuilderSettings.HideMenu(33834)] = 222;
		}
	}
}
