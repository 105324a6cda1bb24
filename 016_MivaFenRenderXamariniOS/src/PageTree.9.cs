#pragma warning disable 1591

namespace MivaFen.Render.Xamarin.iOS
{
	using System.Collections.Generic;

	internal partial class PageTree : AddinLoader
	{
		/// <summary>
		/// Takes no arguments and returns nothing. Its only effect is to replace idEnabled, so
		/// calling it again throws away the old map and runs the same assignments from scratch. The
		/// keys are computed at run time, so what the map holds depends on what ExitOptions returns
		/// for each integer argument.
		/// </summary>
		private static void ToggleDirectory()
		{
			// The field is replaced before any entry is added. Anything that reads idEnabled
			// during the fill therefore sees a partly filled dictionary. If an ExitOptions call
			// throws, or returns null (the Dictionary indexer rejects null keys with
			// ArgumentNullException), the field keeps only the entries added before that point.
			// String keys are compared with the default ordinal, case-sensitive comparer.
			idEnabled = new Dictionary<string, int>();

			// These statements use indexer assignment rather than Add, so an equal key written
			// again overwrites its value. Values rise strictly from statement to statement, so
			// each key ends up holding the highest value among the lines that produced it.
			idEnabled[WindowQueue.ExitOptions(30922)] = 0;
			idEnabled[WindowQueue.ExitOptions(30933)] = 1;
			idEnabled[WindowQueue.ExitOptions(30946)] = 2;
			idEnabled[WindowQueue.ExitOptions(30963)] = 3;
			idEnabled[WindowQueue.ExitOptions(30984)] = 4;
			idEnabled[WindowQueue.ExitOptions(30997)] = 5;
			idEnabled[WindowQueue.ExitOptions(31012)] = 6;
			// The arguments to ExitOptions do not rise evenly here or later in the method. Each
			// key's value comes only from the literal on the right, so reordering these statements
			// changes nothing unless two of them produce an equal key. In that case the last
			// statement in order wins.
			idEnabled[WindowQueue.ExitOptions(31807)] = 7;
			idEnabled[WindowQueue.ExitOptions(31052)] = 8;
			idEnabled[WindowQueue.ExitOptions(31071)] = 9;
			idEnabled[WindowQueue.ExitOptions(31092)] = 10;
			idEnabled[WindowQueue.ExitOptions(31109)] = 11;
			idEnabled[WindowQueue.ExitOptions(31118)] = 12;
			idEnabled[WindowQueue.ExitOptions(31129)] = 13;
			idEnabled[WindowQueue.ExitOptions(31142)] = 14;
			idEnabled[WindowQueue.ExitOptions(31155)] = 15;
			idEnabled[WindowQueue.ExitOptions(31166)] = 16;
			idEnabled[WindowQueue.ExitOptions(31175)] = 17;
			idEnabled[WindowQueue.ExitOptions(31182)] = 18;
			idEnabled[WindowQueue.ExitOptions(31189)] = 19;
			idEnabled[WindowQueue.ExitOptions(31200)] = 20;
			idEnabled[WindowQueue.ExitOptions(31209)] = 21;
			idEnabled[WindowQueue.ExitOptions(31218)] = 22;
			idEnabled[WindowQueue.ExitOptions(31225)] = 23;
			idEnabled[WindowQueue.ExitOptions(31236)] = 24;
			idEnabled[WindowQueue.ExitOptions(31247)] = 25;
			idEnabled[WindowQueue.ExitOptions(31256)] = 26;
			idEnabled[WindowQueue.ExitOptions(31267)] = 27;
			idEnabled[WindowQueue.ExitOptions(31286)] = 28;
			idEnabled[WindowQueue.ExitOptions(31295)] = 29;
			idEnabled[WindowQueue.ExitOptions(31306)] = 30;
			idEnabled[WindowQueue.ExitOptions(31321)] = 31;
			idEnabled[WindowQueue.ExitOptions(31338)] = 32;
			idEnabled[WindowQueue.ExitOptions(31343)] = 33;
			idEnabled[WindowQueue.ExitOptions(31346)] = 34;
			idEnabled[WindowQueue.ExitOptions(31349)] = 35;
			idEnabled[WindowQueue.ExitOptions(31352)] = 36;
			idEnabled[WindowQueue.ExitOptions(31355)] = 37;
			idEnabled[WindowQueue.ExitOptions(31358)] = 38;
			idEnabled[WindowQueue.ExitOptions(31361)] = 39;
			// A small argument such as 166 here, or 163 for value 54, is treated like any other.
			// Only the string that ExitOptions returns matters as a key. If two different
			// arguments return equal strings, the earlier value for that string is lost.
			idEnabled[WindowQueue.ExitOptions(166)] = 40;
			idEnabled[WindowQueue.ExitOptions(31364)] = 41;
			idEnabled[WindowQueue.ExitOptions(31367)] = 42;
			idEnabled[WindowQueue.ExitOptions(31370)] = 43;
			idEnabled[WindowQueue.ExitOptions(31373)] = 44;
			idEnabled[WindowQueue.ExitOptions(31376)] = 45;
			idEnabled[WindowQueue.ExitOptions(31379)] = 46;
			idEnabled[WindowQueue.ExitOptions(31382)] = 47;
			idEnabled[WindowQueue.ExitOptions(31385)] = 48;
			idEnabled[WindowQueue.ExitOptions(31388)] = 49;
			idEnabled[WindowQueue.ExitOptions(31391)] = 50;
			idEnabled[WindowQueue.ExitOptions(31394)] = 51;
			idEnabled[WindowQueue.ExitOptions(31397)] = 52;
			idEnabled[WindowQueue.ExitOptions(31400)] = 53;
			idEnabled[WindowQueue.ExitOptions(163)] = 54;
			idEnabled[WindowQueue.ExitOptions(31403)] = 55;
			idEnabled[WindowQueue.ExitOptions(31406)] = 56;
			idEnabled[WindowQueue.ExitOptions(31409)] = 57;
			idEnabled[WindowQueue.ExitOptions(31412)] = 58;
			idEnabled[WindowQueue.ExitOptions(31415)] = 59;
			idEnabled[WindowQueue.ExitOptions(31438)] = 60;
			idEnabled[WindowQueue.ExitOptions(31457)] = 61;
			idEnabled[WindowQueue.ExitOptions(31482)] = 62;
			idEnabled[WindowQueue.ExitOptions(31505)] = 63;
			idEnabled[WindowQueue.ExitOptions(32229)] = 64;
			idEnabled[WindowQueue.ExitOptions(31545)] = 65;
			idEnabled[WindowQueue.ExitOptions(31548)] = 66;
			idEnabled[WindowQueue.ExitOptions(31551)] = 67;
			idEnabled[WindowQueue.ExitOptions(31554)] = 68;
			idEnabled[WindowQueue.ExitOptions(31557)] = 69;
			idEnabled[WindowQueue.ExitOptions(31560)] = 70;
			idEnabled[WindowQueue.ExitOptions(31563)] = 71;
			idEnabled[WindowQueue.ExitOptions(31566)] = 72;
			idEnabled[WindowQueue.ExitOptions(31569)] = 73;
			idEnabled[WindowQueue.ExitOptions(31572)] = 74;
			idEnabled[WindowQueue.ExitOptions(31575)] = 75;
			idEnabled[WindowQueue.ExitOptions(31578)] = 76;
			idEnabled[WindowQueue.ExitOptions(31581)] = 77;
			idEnabled[WindowQueue.ExitOptions(31584)] = 78;
			idEnabled[WindowQueue.ExitOptions(31587)] = 79;
			idEnabled[WindowQueue.ExitOptions(31590)] = 80;
			idEnabled[WindowQueue.ExitOptions(31593)] = 81;
			idEnabled[WindowQueue.ExitOptions(31596)] = 82;
			idEnabled[WindowQueue.ExitOptions(31599)] = 83;
			idEnabled[WindowQueue.ExitOptions(31602)] = 84;
			idEnabled[WindowQueue.ExitOptions(31605)] = 85;
			idEnabled[WindowQueue.ExitOptions(31608)] = 86;
			idEnabled[WindowQueue.ExitOptions(31611)] = 87;
			idEnabled[WindowQueue.ExitOptions(31614)] = 88;
			idEnabled[WindowQueue.ExitOptions(31617)] = 89;
			idEnabled[WindowQueue.ExitOptions(31620)] = 90;
			idEnabled[WindowQueue.ExitOptions(31623)] = 91;
			idEnabled[WindowQueue.ExitOptions(31642)] = 92;
			idEnabled[WindowQueue.ExitOptions(31649)] = 93;
			idEnabled[WindowQueue.ExitOptions(31670)] = 94;
			// The argument 32041 is passed here and also for values 95, 97, 111, 112, 117 and 125.
			// If ExitOptions returns equal strings for equal arguments, that key is written seven
			// times and keeps 125 (the statement at value 125). A lookup through idEnabled then
			// never returns 95, 97, 109, 111, 112 or 117.
			idEnabled[WindowQueue.ExitOptions(32041)] = 95;
			idEnabled[WindowQueue.ExitOptions(38015)] = 96;
			idEnabled[WindowQueue.ExitOptions(32041)] = 97;
			idEnabled[WindowQueue.ExitOptions(32054)] = 98;
			idEnabled[WindowQueue.ExitOptions(31762)] = 99;
			idEnabled[WindowQueue.ExitOptions(32083)] = 100;
			idEnabled[WindowQueue.ExitOptions(32164)] = 101;
			idEnabled[WindowQueue.ExitOptions(31961)] = 102;
			idEnabled[WindowQueue.ExitOptions(31974)] = 103;
			idEnabled[WindowQueue.ExitOptions(32251)] = 104;
			idEnabled[WindowQueue.ExitOptions(32181)] = 105;
			idEnabled[WindowQueue.ExitOptions(33275)] = 106;
			idEnabled[WindowQueue.ExitOptions(31882)] = 107;
			idEnabled[WindowQueue.ExitOptions(32483)] = 108;
			idEnabled[WindowQueue.ExitOptions(32041)] = 109;
			idEnabled[WindowQueue.ExitOptions(33388)] = 110;
			idEnabled[WindowQueue.ExitOptions(32041)] = 111;
			idEnabled[WindowQueue.ExitOptions(32041)] = 112;
			idEnabled[WindowQueue.ExitOptions(31526)] = 113;
			idEnabled[WindowQueue.ExitOptions(31031)] = 114;
			idEnabled[WindowQueue.ExitOptions(31830)] = 115;
			idEnabled[WindowQueue.ExitOptions(32108)] = 116;
			idEnabled[WindowQueue.ExitOptions(32041)] = 117;
			idEnabled[WindowQueue.ExitOptions(31948)] = 118;
			idEnabled[WindowQueue.ExitOptions(32416)] = 119;
			idEnabled[WindowQueue.ExitOptions(32272)] = 120;
			idEnabled[WindowQueue.ExitOptions(32636)] = 121;
			idEnabled[WindowQueue.ExitOptions(33740)] = 122;
			idEnabled[WindowQueue.ExitOptions(31909)] = 123;
			idEnabled[WindowQueue.ExitOptions(32561)] = 124;
			// This is the last statement that passes 32041. Under the condition above, the 125
			// written here is the value that stays for that key.
			idEnabled[WindowQueue.ExitOptions(32041)] = 125;
			idEnabled[WindowQueue.ExitOptions(33853)] = 126;
			idEnabled[WindowQueue.ExitOptions(33369)] = 127;
			idEnabled[WindowQueue.ExitOptions(31691)] = 128;
			idEnabled[WindowQueue.ExitOptions(31712)] = 129;
			idEnabled[WindowQueue.ExitOptions(31721)] = 130;
			idEnabled[WindowQueue.ExitOptions(31790)] = 131;
			idEnabled[WindowQueue.ExitOptions(31755)] = 132;
			idEnabled[WindowQueue.ExitOptions(32741)] = 133;
			idEnabled[WindowQueue.ExitOptions(31775)] = 134;
			idEnabled[WindowQueue.ExitOptions(32326)] = 135;
			idEnabled[WindowQueue.ExitOptions(32917)] = 136;
			idEnabled[WindowQueue.ExitOptions(32434)] = 137;
			idEnabled[WindowQueue.ExitOptions(31855)] = 138;
			idEnabled[WindowQueue.ExitOptions(32610)] = 139;
			// The argument 31129 was already used for value 13. If equal arguments give equal
			// strings, this statement replaces 13 with 140 for that key. No key would then map to
			// 13.
			idEnabled[WindowQueue.ExitOptions(31129)] = 140;
			idEnabled[WindowQueue.ExitOptions(32834)] = 141;
			idEnabled[WindowQueue.ExitOptions(32283)] = 142;
			idEnabled[WindowQueue.ExitOptions(32760)] = 143;
			idEnabled[WindowQueue.ExitOptions(32677)] = 144;
			idEnabled[WindowQueue.ExitOptions(32811)] = 145;
			idEnabled[WindowQueue.ExitOptions(32890)] = 146;
			idEnabled[WindowQueue.ExitOptions(32240)] = 147;
			idEnabled[WindowQueue.ExitOptions(32631)] = 148;
			idEnabled[WindowQueue.ExitOptions(32022)] = 149;
			idEnabled[WindowQueue.ExitOptions(31993)] = 150;
			idEnabled[WindowQueue.ExitOptions(32352)] = 151;
			idEnabled[WindowQueue.ExitOptions(32587)] = 152;
			idEnabled[WindowQueue.ExitOptions(32488)] = 153;
			idEnabled[WindowQueue.ExitOptions(32135)] = 154;
			idEnabled[WindowQueue.ExitOptions(32707)] = 155;
			idEnabled[WindowQueue.ExitOptions(32662)] = 156;
			idEnabled[WindowQueue.ExitOptions(32784)] = 157;
			idEnabled[WindowQueue.ExitOptions(32204)] = 158;
			idEnabled[WindowQueue.ExitOptions(32991)] = 159;
			idEnabled[WindowQueue.ExitOptions(32936)] = 160;
			idEnabled[WindowQueue.ExitOptions(32949)] = 161;
			idEnabled[WindowQueue.ExitOptions(33015)] = 162;
			idEnabled[WindowQueue.ExitOptions(32972)] = 163;
			idEnabled[WindowQueue.ExitOptions(33004)] = 164;
			idEnabled[WindowQueue.ExitOptions(32429)] = 165;
			idEnabled[WindowQueue.ExitOptions(33028)] = 166;
			idEnabled[WindowQueue.ExitOptions(33100)] = 167;
			idEnabled[WindowQueue.ExitOptions(33045)] = 168;
			idEnabled[WindowQueue.ExitOptions(33058)] = 169;
			idEnabled[WindowQueue.ExitOptions(33081)] = 170;
			idEnabled[WindowQueue.ExitOptions(33168)] = 171;
			idEnabled[WindowQueue.ExitOptions(33113)] = 172;
			idEnabled[WindowQueue.ExitOptions(33126)] = 173;
			idEnabled[WindowQueue.ExitOptions(33149)] = 174;
			idEnabled[WindowQueue.ExitOptions(32655)] = 175;
			idEnabled[WindowQueue.ExitOptions(33181)] = 176;
			idEnabled[WindowQueue.ExitOptions(33249)] = 177;
			idEnabled[WindowQueue.ExitOptions(33194)] = 178;
			idEnabled[WindowQueue.ExitOptions(33207)] = 179;
			idEnabled[WindowQueue.ExitOptions(33262)] = 180;
			idEnabled[WindowQueue.ExitOptions(33230)] = 181;
			idEnabled[WindowQueue.ExitOptions(32873)] = 182;
			idEnabled[WindowQueue.ExitOptions(32470)] = 183;
			idEnabled[WindowQueue.ExitOptions(33343)] = 184;
			idEnabled[WindowQueue.ExitOptions(33288)] = 185;
			idEnabled[WindowQueue.ExitOptions(33301)] = 186;
			idEnabled[WindowQueue.ExitOptions(33324)] = 187;
			idEnabled[WindowQueue.ExitOptions(33356)] = 188;
			idEnabled[WindowQueue.ExitOptions(32696)] = 189;
			idEnabled[WindowQueue.ExitOptions(32566)] = 190;
			idEnabled[WindowQueue.ExitOptions(33456)] = 191;
			idEnabled[WindowQueue.ExitOptions(33401)] = 192;
			idEnabled[WindowQueue.ExitOptions(33414)] = 193;
			idEnabled[WindowQueue.ExitOptions(33480)] = 194;
			idEnabled[WindowQueue.ExitOptions(33437)] = 195;
			idEnabled[WindowQueue.ExitOptions(33469)] = 196;
			idEnabled[WindowQueue.ExitOptions(32513)] = 197;
			idEnabled[WindowQueue.ExitOptions(33493)] = 198;
			idEnabled[WindowQueue.ExitOptions(33565)] = 199;
			idEnabled[WindowQueue.ExitOptions(33510)] = 200;
			idEnabled[WindowQueue.ExitOptions(33523)] = 201;
			idEnabled[WindowQueue.ExitOptions(33546)] = 202;
			idEnabled[WindowQueue.ExitOptions(33633)] = 203;
			idEnabled[WindowQueue.ExitOptions(33578)] = 204;
			idEnabled[WindowQueue.ExitOptions(33591)] = 205;
			idEnabled[WindowQueue.ExitOptions(33614)] = 206;
			idEnabled[WindowQueue.ExitOptions(32866)] = 207;
			idEnabled[WindowQueue.ExitOptions(33646)] = 208;
			idEnabled[WindowQueue.ExitOptions(33714)] = 209;
			idEnabled[WindowQueue.ExitOptions(33659)] = 210;
			idEnabled[WindowQueue.ExitOptions(33672)] = 211;
			idEnabled[WindowQueue.ExitOptions(33727)] = 212;
			idEnabled[WindowQueue.ExitOptions(33695)] = 213;
			idEnabled[WindowQueue.ExitOptions(32728)] = 214;
			idEnabled[WindowQueue.ExitOptions(32548)] = 215;
			idEnabled[WindowQueue.ExitOptions(33808)] = 216;
			idEnabled[WindowQueue.ExitOptions(33753)] = 217;
			idEnabled[WindowQueue.ExitOptions(33766)] = 218;
			idEnabled[WindowQueue.ExitOptions(33789)] = 219;
			idEnabled[WindowQueue.ExitOptions(33821)] = 220;
			idEnabled[WindowQueue.ExitOptions(32773)] = 221;
			// The last and highest value is 222, so the 223 statements cover 0 through 222.
			// Because of the overwrites described above, idEnabled.Count can be smaller than 223.
			// Some integers in that range can also have no key at all, so a reverse lookup from
			// value to key must expect gaps.
			idEnabled[WindowQueue.ExitOptions(33834)] = 222;
		}
	}
}

#pragma warning restore 1591
