/*
 * Builds a shared table that maps strings to integer codes, and gives each new ActionInvoker two
 * fixed starting values. GenerateAssistant puts a fresh Dictionary<string, int> in timerCollection
 * and fills it with 223 assignments. Their values run from 0 to 222 in the order they are listed,
 * and each key is the string MethodInvoker.ExtractTreeNode returns for an integer argument.
 * Because the method and the field it writes are both static, one table serves the whole class,
 * while the constructor sets only per-instance values. Any lookup that expects these codes in
 * timerCollection needs GenerateAssistant to have run first.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Mac
{
	partial class ActionInvoker : ReferenceHelper
	{
		/// <summary>
		/// Internal, so only code in the same assembly can create an instance. The implicit
		/// ReferenceHelper base constructor runs before this body, so the two assignments below
		/// replace any value that a field initializer or the base constructor gave urlInstance or
		/// CleanEmulator.
		/// </summary>
		internal ActionInvoker()
		{
			// Fixed value with no parameter or condition behind it, so every instance made here
			// starts with urlInstance at 2048.
			urlInstance = 2048;
			// Also unconditional: every instance made by this constructor starts with
			// CleanEmulator at 256, whatever the static table holds.
			CleanEmulator = 256;
		}
		/// <summary>
		/// Rebuilds the class-wide string-to-code table from scratch on each call, so calling it
		/// again gives a new dictionary with the same content rather than adding entries to the old
		/// one. It takes no input and returns nothing; its only effect is the new timerCollection.
		/// </summary>
		private static void GenerateAssistant()
		{
			// The dictionary is stored in the field before it is filled, so code reading
			// timerCollection during this method would see a partial table; treat the table as
			// ready only after the method returns. With no comparer given, string keys are
			// compared by ordinal, case-sensitive equality.
			timerCollection = new Dictionary<string, int>();
			// Each line writes through the indexer, which adds a missing key or overwrites an
			// existing one instead of throwing as Add would on a duplicate key. A null key would
			// still throw ArgumentNullException. The value is the line's position in the list:
			// this first entry gets 0, the next gets 1, and so on up to 222.
			timerCollection[MethodInvoker.ExtractTreeNode(30922)] = 0;
			timerCollection[MethodInvoker.ExtractTreeNode(30933)] = 1;
			timerCollection[MethodInvoker.ExtractTreeNode(30946)] = 2;
			timerCollection[MethodInvoker.ExtractTreeNode(30963)] = 3;
			timerCollection[MethodInvoker.ExtractTreeNode(30984)] = 4;
			timerCollection[MethodInvoker.ExtractTreeNode(30997)] = 5;
			timerCollection[MethodInvoker.ExtractTreeNode(31012)] = 6;
			// The argument 31807 falls outside the rising run around it, but the value still
			// follows line order, giving 7 here. Codes come from position, not from the argument.
			timerCollection[MethodInvoker.ExtractTreeNode(31807)] = 7;
			timerCollection[MethodInvoker.ExtractTreeNode(31052)] = 8;
			timerCollection[MethodInvoker.ExtractTreeNode(31071)] = 9;
			timerCollection[MethodInvoker.ExtractTreeNode(31092)] = 10;
			timerCollection[MethodInvoker.ExtractTreeNode(31109)] = 11;
			timerCollection[MethodInvoker.ExtractTreeNode(31118)] = 12;
			timerCollection[MethodInvoker.ExtractTreeNode(31129)] = 13;
			timerCollection[MethodInvoker.ExtractTreeNode(31142)] = 14;
			timerCollection[MethodInvoker.ExtractTreeNode(31155)] = 15;
			timerCollection[MethodInvoker.ExtractTreeNode(31166)] = 16;
			timerCollection[MethodInvoker.ExtractTreeNode(31175)] = 17;
			timerCollection[MethodInvoker.ExtractTreeNode(31182)] = 18;
			timerCollection[MethodInvoker.ExtractTreeNode(31189)] = 19;
			timerCollection[MethodInvoker.ExtractTreeNode(31200)] = 20;
			timerCollection[MethodInvoker.ExtractTreeNode(31209)] = 21;
			timerCollection[MethodInvoker.ExtractTreeNode(31218)] = 22;
			timerCollection[MethodInvoker.ExtractTreeNode(31225)] = 23;
			timerCollection[MethodInvoker.ExtractTreeNode(31236)] = 24;
			timerCollection[MethodInvoker.ExtractTreeNode(31247)] = 25;
			timerCollection[MethodInvoker.ExtractTreeNode(31256)] = 26;
			timerCollection[MethodInvoker.ExtractTreeNode(31267)] = 27;
			timerCollection[MethodInvoker.ExtractTreeNode(31286)] = 28;
			timerCollection[MethodInvoker.ExtractTreeNode(31295)] = 29;
			timerCollection[MethodInvoker.ExtractTreeNode(31306)] = 30;
			timerCollection[MethodInvoker.ExtractTreeNode(31321)] = 31;
			timerCollection[MethodInvoker.ExtractTreeNode(31338)] = 32;
			timerCollection[MethodInvoker.ExtractTreeNode(31343)] = 33;
			timerCollection[MethodInvoker.ExtractTreeNode(31346)] = 34;
			timerCollection[MethodInvoker.ExtractTreeNode(31349)] = 35;
			timerCollection[MethodInvoker.ExtractTreeNode(31352)] = 36;
			timerCollection[MethodInvoker.ExtractTreeNode(31355)] = 37;
			timerCollection[MethodInvoker.ExtractTreeNode(31358)] = 38;
			timerCollection[MethodInvoker.ExtractTreeNode(31361)] = 39;
			// The argument 166 is much smaller than its neighbours, yet the code is still 40
			// because it comes from position. Changing an argument changes only which string gets
			// this code.
			timerCollection[MethodInvoker.ExtractTreeNode(166)] = 40;
			timerCollection[MethodInvoker.ExtractTreeNode(31364)] = 41;
			timerCollection[MethodInvoker.ExtractTreeNode(31367)] = 42;
			timerCollection[MethodInvoker.ExtractTreeNode(31370)] = 43;
			timerCollection[MethodInvoker.ExtractTreeNode(31373)] = 44;
			timerCollection[MethodInvoker.ExtractTreeNode(31376)] = 45;
			timerCollection[MethodInvoker.ExtractTreeNode(31379)] = 46;
			timerCollection[MethodInvoker.ExtractTreeNode(31382)] = 47;
			timerCollection[MethodInvoker.ExtractTreeNode(31385)] = 48;
			timerCollection[MethodInvoker.ExtractTreeNode(31388)] = 49;
			timerCollection[MethodInvoker.ExtractTreeNode(31391)] = 50;
			timerCollection[MethodInvoker.ExtractTreeNode(31394)] = 51;
			timerCollection[MethodInvoker.ExtractTreeNode(31397)] = 52;
			timerCollection[MethodInvoker.ExtractTreeNode(31400)] = 53;
			// Same as above for argument 163: its entry takes code 54 from its place in the list.
			timerCollection[MethodInvoker.ExtractTreeNode(163)] = 54;
			timerCollection[MethodInvoker.ExtractTreeNode(31403)] = 55;
			timerCollection[MethodInvoker.ExtractTreeNode(31406)] = 56;
			timerCollection[MethodInvoker.ExtractTreeNode(31409)] = 57;
			timerCollection[MethodInvoker.ExtractTreeNode(31412)] = 58;
			timerCollection[MethodInvoker.ExtractTreeNode(31415)] = 59;
			timerCollection[MethodInvoker.ExtractTreeNode(31438)] = 60;
			timerCollection[MethodInvoker.ExtractTreeNode(31457)] = 61;
			timerCollection[MethodInvoker.ExtractTreeNode(31482)] = 62;
			timerCollection[MethodInvoker.ExtractTreeNode(31505)] = 63;
			// Code 64 goes to the string for 32229, another argument outside the local run. To
			// insert a new entry in the middle, every later code would have to be renumbered, and
			// anything that stores these codes would have to change with them.
			timerCollection[MethodInvoker.ExtractTreeNode(32229)] = 64;
			timerCollection[MethodInvoker.ExtractTreeNode(31545)] = 65;
			timerCollection[MethodInvoker.ExtractTreeNode(31548)] = 66;
			timerCollection[MethodInvoker.ExtractTreeNode(31551)] = 67;
			timerCollection[MethodInvoker.ExtractTreeNode(31554)] = 68;
			timerCollection[MethodInvoker.ExtractTreeNode(31557)] = 69;
			timerCollection[MethodInvoker.ExtractTreeNode(31560)] = 70;
			timerCollection[MethodInvoker.ExtractTreeNode(31563)] = 71;
			timerCollection[MethodInvoker.ExtractTreeNode(31566)] = 72;
			timerCollection[MethodInvoker.ExtractTreeNode(31569)] = 73;
			timerCollection[MethodInvoker.ExtractTreeNode(31572)] = 74;
			timerCollection[MethodInvoker.ExtractTreeNode(31575)] = 75;
			timerCollection[MethodInvoker.ExtractTreeNode(31578)] = 76;
			timerCollection[MethodInvoker.ExtractTreeNode(31581)] = 77;
			timerCollection[MethodInvoker.ExtractTreeNode(31584)] = 78;
			timerCollection[MethodInvoker.ExtractTreeNode(31587)] = 79;
			timerCollection[MethodInvoker.ExtractTreeNode(31590)] = 80;
			timerCollection[MethodInvoker.ExtractTreeNode(31593)] = 81;
			timerCollection[MethodInvoker.ExtractTreeNode(31596)] = 82;
			timerCollection[MethodInvoker.ExtractTreeNode(31599)] = 83;
			timerCollection[MethodInvoker.ExtractTreeNode(31602)] = 84;
			timerCollection[MethodInvoker.ExtractTreeNode(31605)] = 85;
			timerCollection[MethodInvoker.ExtractTreeNode(31608)] = 86;
			timerCollection[MethodInvoker.ExtractTreeNode(31611)] = 87;
			timerCollection[MethodInvoker.ExtractTreeNode(31614)] = 88;
			timerCollection[MethodInvoker.ExtractTreeNode(31617)] = 89;
			timerCollection[MethodInvoker.ExtractTreeNode(31620)] = 90;
			timerCollection[MethodInvoker.ExtractTreeNode(31623)] = 91;
			timerCollection[MethodInvoker.ExtractTreeNode(31642)] = 92;
			timerCollection[MethodInvoker.ExtractTreeNode(31649)] = 93;
			timerCollection[MethodInvoker.ExtractTreeNode(31670)] = 94;
			// First of seven assignments with argument 32041 (codes 95, 97, 109, 111, 112, 117 and
			// 125). If equal arguments give equal strings, each later write replaces the earlier
			// one under the same key.
			timerCollection[MethodInvoker.ExtractTreeNode(32041)] = 95;
			timerCollection[MethodInvoker.ExtractTreeNode(38015)] = 96;
			// Second write for 32041, replacing 95 with 97 under that key if both calls return the
			// same string.
			timerCollection[MethodInvoker.ExtractTreeNode(32041)] = 97;
			timerCollection[MethodInvoker.ExtractTreeNode(32054)] = 98;
			timerCollection[MethodInvoker.ExtractTreeNode(31762)] = 99;
			timerCollection[MethodInvoker.ExtractTreeNode(32083)] = 100;
			timerCollection[MethodInvoker.ExtractTreeNode(32164)] = 101;
			timerCollection[MethodInvoker.ExtractTreeNode(31961)] = 102;
			timerCollection[MethodInvoker.ExtractTreeNode(31974)] = 103;
			timerCollection[MethodInvoker.ExtractTreeNode(32251)] = 104;
			timerCollection[MethodInvoker.ExtractTreeNode(32181)] = 105;
			timerCollection[MethodInvoker.ExtractTreeNode(33275)] = 106;
			timerCollection[MethodInvoker.ExtractTreeNode(31882)] = 107;
			timerCollection[MethodInvoker.ExtractTreeNode(32483)] = 108;
			// Third write for 32041, now 109. The entries around it keep their own codes.
			timerCollection[MethodInvoker.ExtractTreeNode(32041)] = 109;
			timerCollection[MethodInvoker.ExtractTreeNode(33388)] = 110;
			timerCollection[MethodInvoker.ExtractTreeNode(32041)] = 111;
			timerCollection[MethodInvoker.ExtractTreeNode(32041)] = 112;
			timerCollection[MethodInvoker.ExtractTreeNode(31526)] = 113;
			timerCollection[MethodInvoker.ExtractTreeNode(31031)] = 114;
			timerCollection[MethodInvoker.ExtractTreeNode(31830)] = 115;
			timerCollection[MethodInvoker.ExtractTreeNode(32108)] = 116;
			timerCollection[MethodInvoker.ExtractTreeNode(32041)] = 117;
			timerCollection[MethodInvoker.ExtractTreeNode(31948)] = 118;
			timerCollection[MethodInvoker.ExtractTreeNode(32416)] = 119;
			timerCollection[MethodInvoker.ExtractTreeNode(32272)] = 120;
			timerCollection[MethodInvoker.ExtractTreeNode(32636)] = 121;
			timerCollection[MethodInvoker.ExtractTreeNode(33740)] = 122;
			timerCollection[MethodInvoker.ExtractTreeNode(31909)] = 123;
			timerCollection[MethodInvoker.ExtractTreeNode(32561)] = 124;
			// Last write for 32041. If the strings are equal, that key ends at 125, and codes 95,
			// 97, 109, 111, 112 and 117 are left with no key that maps to them.
			timerCollection[MethodInvoker.ExtractTreeNode(32041)] = 125;
			timerCollection[MethodInvoker.ExtractTreeNode(33853)] = 126;
			timerCollection[MethodInvoker.ExtractTreeNode(33369)] = 127;
			timerCollection[MethodInvoker.ExtractTreeNode(31691)] = 128;
			timerCollection[MethodInvoker.ExtractTreeNode(31712)] = 129;
			timerCollection[MethodInvoker.ExtractTreeNode(31721)] = 130;
			timerCollection[MethodInvoker.ExtractTreeNode(31790)] = 131;
			timerCollection[MethodInvoker.ExtractTreeNode(31755)] = 132;
			timerCollection[MethodInvoker.ExtractTreeNode(32741)] = 133;
			timerCollection[MethodInvoker.ExtractTreeNode(31775)] = 134;
			timerCollection[MethodInvoker.ExtractTreeNode(32326)] = 135;
			timerCollection[MethodInvoker.ExtractTreeNode(32917)] = 136;
			timerCollection[MethodInvoker.ExtractTreeNode(32434)] = 137;
			timerCollection[MethodInvoker.ExtractTreeNode(31855)] = 138;
			timerCollection[MethodInvoker.ExtractTreeNode(32610)] = 139;
			// The argument 31129 was already used with code 13 earlier in the list. If it gives
			// the same string again, the key now maps to 140, and 13 has no key.
			timerCollection[MethodInvoker.ExtractTreeNode(31129)] = 140;
			timerCollection[MethodInvoker.ExtractTreeNode(32834)] = 141;
			timerCollection[MethodInvoker.ExtractTreeNode(32283)] = 142;
			timerCollection[MethodInvoker.ExtractTreeNode(32760)] = 143;
			timerCollection[MethodInvoker.ExtractTreeNode(32677)] = 144;
			timerCollection[MethodInvoker.ExtractTreeNode(32811)] = 145;
			timerCollection[MethodInvoker.ExtractTreeNode(32890)] = 146;
			timerCollection[MethodInvoker.ExtractTreeNode(32240)] = 147;
			timerCollection[MethodInvoker.ExtractTreeNode(32631)] = 148;
			// Code 149 goes to the string for 32022. Lookups of that string return 149 only when
			// it differs from every other key written here.
			timerCollection[MethodInvoker.ExtractTreeNode(32022)] = 149;
			timerCollection[MethodInvoker.ExtractTreeNode(31993)] = 150;
			timerCollection[MethodInvoker.ExtractTreeNode(32352)] = 151;
			timerCollection[MethodInvoker.ExtractTreeNode(32587)] = 152;
			timerCollection[MethodInvoker.ExtractTreeNode(32488)] = 153;
			timerCollection[MethodInvoker.ExtractTreeNode(32135)] = 154;
			timerCollection[MethodInvoker.ExtractTreeNode(32707)] = 155;
			timerCollection[MethodInvoker.ExtractTreeNode(32662)] = 156;
			timerCollection[MethodInvoker.ExtractTreeNode(32784)] = 157;
			timerCollection[MethodInvoker.ExtractTreeNode(32204)] = 158;
			timerCollection[MethodInvoker.ExtractTreeNode(32991)] = 159;
			timerCollection[MethodInvoker.ExtractTreeNode(32936)] = 160;
			timerCollection[MethodInvoker.ExtractTreeNode(32949)] = 161;
			timerCollection[MethodInvoker.ExtractTreeNode(33015)] = 162;
			timerCollection[MethodInvoker.ExtractTreeNode(32972)] = 163;
			timerCollection[MethodInvoker.ExtractTreeNode(33004)] = 164;
			timerCollection[MethodInvoker.ExtractTreeNode(32429)] = 165;
			timerCollection[MethodInvoker.ExtractTreeNode(33028)] = 166;
			timerCollection[MethodInvoker.ExtractTreeNode(33100)] = 167;
			timerCollection[MethodInvoker.ExtractTreeNode(33045)] = 168;
			timerCollection[MethodInvoker.ExtractTreeNode(33058)] = 169;
			timerCollection[MethodInvoker.ExtractTreeNode(33081)] = 170;
			timerCollection[MethodInvoker.ExtractTreeNode(33168)] = 171;
			timerCollection[MethodInvoker.ExtractTreeNode(33113)] = 172;
			timerCollection[MethodInvoker.ExtractTreeNode(33126)] = 173;
			timerCollection[MethodInvoker.ExtractTreeNode(33149)] = 174;
			timerCollection[MethodInvoker.ExtractTreeNode(32655)] = 175;
			timerCollection[MethodInvoker.ExtractTreeNode(33181)] = 176;
			timerCollection[MethodInvoker.ExtractTreeNode(33249)] = 177;
			timerCollection[MethodInvoker.ExtractTreeNode(33194)] = 178;
			timerCollection[MethodInvoker.ExtractTreeNode(33207)] = 179;
			timerCollection[MethodInvoker.ExtractTreeNode(33262)] = 180;
			timerCollection[MethodInvoker.ExtractTreeNode(33230)] = 181;
			// Code 182 is assigned here, and it stays unless a later line writes to the same key.
			timerCollection[MethodInvoker.ExtractTreeNode(32873)] = 182;
			timerCollection[MethodInvoker.ExtractTreeNode(32470)] = 183;
			timerCollection[MethodInvoker.ExtractTreeNode(33343)] = 184;
			timerCollection[MethodInvoker.ExtractTreeNode(33288)] = 185;
			timerCollection[MethodInvoker.ExtractTreeNode(33301)] = 186;
			timerCollection[MethodInvoker.ExtractTreeNode(33324)] = 187;
			timerCollection[MethodInvoker.ExtractTreeNode(33356)] = 188;
			timerCollection[MethodInvoker.ExtractTreeNode(32696)] = 189;
			timerCollection[MethodInvoker.ExtractTreeNode(32566)] = 190;
			timerCollection[MethodInvoker.ExtractTreeNode(33456)] = 191;
			timerCollection[MethodInvoker.ExtractTreeNode(33401)] = 192;
			timerCollection[MethodInvoker.ExtractTreeNode(33414)] = 193;
			timerCollection[MethodInvoker.ExtractTreeNode(33480)] = 194;
			timerCollection[MethodInvoker.ExtractTreeNode(33437)] = 195;
			timerCollection[MethodInvoker.ExtractTreeNode(33469)] = 196;
			timerCollection[MethodInvoker.ExtractTreeNode(32513)] = 197;
			timerCollection[MethodInvoker.ExtractTreeNode(33493)] = 198;
			timerCollection[MethodInvoker.ExtractTreeNode(33565)] = 199;
			timerCollection[MethodInvoker.ExtractTreeNode(33510)] = 200;
			timerCollection[MethodInvoker.ExtractTreeNode(33523)] = 201;
			timerCollection[MethodInvoker.ExtractTreeNode(33546)] = 202;
			timerCollection[MethodInvoker.ExtractTreeNode(33633)] = 203;
			timerCollection[MethodInvoker.ExtractTreeNode(33578)] = 204;
			timerCollection[MethodInvoker.ExtractTreeNode(33591)] = 205;
			timerCollection[MethodInvoker.ExtractTreeNode(33614)] = 206;
			timerCollection[MethodInvoker.ExtractTreeNode(32866)] = 207;
			timerCollection[MethodInvoker.ExtractTreeNode(33646)] = 208;
			timerCollection[MethodInvoker.ExtractTreeNode(33714)] = 209;
			timerCollection[MethodInvoker.ExtractTreeNode(33659)] = 210;
			timerCollection[MethodInvoker.ExtractTreeNode(33672)] = 211;
			timerCollection[MethodInvoker.ExtractTreeNode(33727)] = 212;
			timerCollection[MethodInvoker.ExtractTreeNode(33695)] = 213;
			timerCollection[MethodInvoker.ExtractTreeNode(32728)] = 214;
			timerCollection[MethodInvoker.ExtractTreeNode(32548)] = 215;
			timerCollection[MethodInvoker.ExtractTreeNode(33808)] = 216;
			timerCollection[MethodInvoker.ExtractTreeNode(33753)] = 217;
			timerCollection[MethodInvoker.ExtractTreeNode(33766)] = 218;
			timerCollection[MethodInvoker.ExtractTreeNode(33789)] = 219;
			timerCollection[MethodInvoker.ExtractTreeNode(33821)] = 220;
			timerCollection[MethodInvoker.ExtractTreeNode(32773)] = 221;
			// Highest code, 222, and the final write. The table holds at most 223 keys; with the
			// repeated arguments 32041 and 31129 giving repeated strings, it holds 216.
			timerCollection[MethodInvoker.ExtractTreeNode(33834)] = 222;
		}
	}
}
