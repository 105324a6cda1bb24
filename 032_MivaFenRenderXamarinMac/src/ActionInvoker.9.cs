/*
 * Builds a lookup table from strings to small integer positions. The single method puts a new
 * dictionary in the static lineAvailable field. It then fills the dictionary with 223 assignments.
 * Each key is the string that MethodInvoker.ExtractTreeNode returns for an integer argument. Each
 * value is the next number in the run 0 to 222, in source order. Code that later reads
 * lineAvailable by key gets back that position. It can only do so once this method has run; before
 * that the field holds whatever it held earlier.
 */
namespace MivaFen.Render.Xamarin.Mac
{
	using System.Collections.Generic;
	using System.Reflection;
	
	
	internal partial class ActionInvoker : ReferenceHelper
	{
		
		/// <summary>
		/// Takes no input and returns nothing; its only effect is to leave lineAvailable pointing
		/// at a freshly filled dictionary. Calling it again throws away the previous instance and
		/// rebuilds the whole table. Any code still holding a reference to the old dictionary keeps
		/// the old contents. It does not see the new ones.
		/// </summary>
		private static void NavigateStream()
		{
			// The field is assigned before any entry is added. Code that reads lineAvailable while
			// this method is still running therefore sees only the entries added up to that point.
			// No comparer is passed, so keys use the default string equality, which is ordinal and
			// case-sensitive. Two keys that differ only in letter case become separate entries.
			lineAvailable = new Dictionary<string, int>();
			// Every entry is stored through the indexer rather than Add. A key that is not yet
			// present is inserted. A key that is already present keeps its slot and has its value
			// replaced, without any exception. The values run upward by one per line, so the value
			// a key ends with is the position of the last line that produced it.
			lineAvailable[MethodInvoker.ExtractTreeNode(30922)] = 0;
			lineAvailable[MethodInvoker.ExtractTreeNode(30933)] = 1;
			lineAvailable[MethodInvoker.ExtractTreeNode(30946)] = 2;
			lineAvailable[MethodInvoker.ExtractTreeNode(30963)] = 3;
			lineAvailable[MethodInvoker.ExtractTreeNode(30984)] = 4;
			lineAvailable[MethodInvoker.ExtractTreeNode(30997)] = 5;
			lineAvailable[MethodInvoker.ExtractTreeNode(31012)] = 6;
			lineAvailable[MethodInvoker.ExtractTreeNode(31807)] = 7;
			lineAvailable[MethodInvoker.ExtractTreeNode(31052)] = 8;
			lineAvailable[MethodInvoker.ExtractTreeNode(31071)] = 9;
			lineAvailable[MethodInvoker.ExtractTreeNode(31092)] = 10;
			lineAvailable[MethodInvoker.ExtractTreeNode(31109)] = 11;
			lineAvailable[MethodInvoker.ExtractTreeNode(31118)] = 12;
			lineAvailable[MethodInvoker.ExtractTreeNode(31129)] = 13;
			lineAvailable[MethodInvoker.ExtractTreeNode(31142)] = 14;
			lineAvailable[MethodInvoker.ExtractTreeNode(31155)] = 15;
			lineAvailable[MethodInvoker.ExtractTreeNode(31166)] = 16;
			lineAvailable[MethodInvoker.ExtractTreeNode(31175)] = 17;
			lineAvailable[MethodInvoker.ExtractTreeNode(31182)] = 18;
			lineAvailable[MethodInvoker.ExtractTreeNode(31189)] = 19;
			lineAvailable[MethodInvoker.ExtractTreeNode(31200)] = 20;
			lineAvailable[MethodInvoker.ExtractTreeNode(31209)] = 21;
			lineAvailable[MethodInvoker.ExtractTreeNode(31218)] = 22;
			lineAvailable[MethodInvoker.ExtractTreeNode(31225)] = 23;
			lineAvailable[MethodInvoker.ExtractTreeNode(31236)] = 24;
			lineAvailable[MethodInvoker.ExtractTreeNode(31247)] = 25;
			lineAvailable[MethodInvoker.ExtractTreeNode(31256)] = 26;
			lineAvailable[MethodInvoker.ExtractTreeNode(31267)] = 27;
			lineAvailable[MethodInvoker.ExtractTreeNode(31286)] = 28;
			lineAvailable[MethodInvoker.ExtractTreeNode(31295)] = 29;
			lineAvailable[MethodInvoker.ExtractTreeNode(31306)] = 30;
			lineAvailable[MethodInvoker.ExtractTreeNode(31321)] = 31;
			lineAvailable[MethodInvoker.ExtractTreeNode(31338)] = 32;
			lineAvailable[MethodInvoker.ExtractTreeNode(31343)] = 33;
			lineAvailable[MethodInvoker.ExtractTreeNode(31346)] = 34;
			lineAvailable[MethodInvoker.ExtractTreeNode(31349)] = 35;
			lineAvailable[MethodInvoker.ExtractTreeNode(31352)] = 36;
			lineAvailable[MethodInvoker.ExtractTreeNode(31355)] = 37;
			lineAvailable[MethodInvoker.ExtractTreeNode(31358)] = 38;
			lineAvailable[MethodInvoker.ExtractTreeNode(31361)] = 39;
			lineAvailable[MethodInvoker.ExtractTreeNode(166)] = 40;
			lineAvailable[MethodInvoker.ExtractTreeNode(31364)] = 41;
			lineAvailable[MethodInvoker.ExtractTreeNode(31367)] = 42;
			lineAvailable[MethodInvoker.ExtractTreeNode(31370)] = 43;
			lineAvailable[MethodInvoker.ExtractTreeNode(31373)] = 44;
			lineAvailable[MethodInvoker.ExtractTreeNode(31376)] = 45;
			lineAvailable[MethodInvoker.ExtractTreeNode(31379)] = 46;
			lineAvailable[MethodInvoker.ExtractTreeNode(31382)] = 47;
			lineAvailable[MethodInvoker.ExtractTreeNode(31385)] = 48;
			lineAvailable[MethodInvoker.ExtractTreeNode(31388)] = 49;
			lineAvailable[MethodInvoker.ExtractTreeNode(31391)] = 50;
			lineAvailable[MethodInvoker.ExtractTreeNode(31394)] = 51;
			lineAvailable[MethodInvoker.ExtractTreeNode(31397)] = 52;
			lineAvailable[MethodInvoker.ExtractTreeNode(31400)] = 53;
			lineAvailable[MethodInvoker.ExtractTreeNode(163)] = 54;
			lineAvailable[MethodInvoker.ExtractTreeNode(31403)] = 55;
			lineAvailable[MethodInvoker.ExtractTreeNode(31406)] = 56;
			lineAvailable[MethodInvoker.ExtractTreeNode(31409)] = 57;
			lineAvailable[MethodInvoker.ExtractTreeNode(31412)] = 58;
			lineAvailable[MethodInvoker.ExtractTreeNode(31415)] = 59;
			lineAvailable[MethodInvoker.ExtractTreeNode(31438)] = 60;
			lineAvailable[MethodInvoker.ExtractTreeNode(31457)] = 61;
			lineAvailable[MethodInvoker.ExtractTreeNode(31482)] = 62;
			lineAvailable[MethodInvoker.ExtractTreeNode(31505)] = 63;
			// From position 64 onward the arguments stop climbing in steady steps and jump back
			// and forth. The stored values still rise by exactly one per line. Inserting a line in
			// the middle shifts every later value by one. So does removing or moving a line. Any
			// reader that relies on a particular number for a key would then get a different
			// result.
			lineAvailable[MethodInvoker.ExtractTreeNode(32229)] = 64;
			lineAvailable[MethodInvoker.ExtractTreeNode(31545)] = 65;
			lineAvailable[MethodInvoker.ExtractTreeNode(31548)] = 66;
			lineAvailable[MethodInvoker.ExtractTreeNode(31551)] = 67;
			lineAvailable[MethodInvoker.ExtractTreeNode(31554)] = 68;
			lineAvailable[MethodInvoker.ExtractTreeNode(31557)] = 69;
			lineAvailable[MethodInvoker.ExtractTreeNode(31560)] = 70;
			lineAvailable[MethodInvoker.ExtractTreeNode(31563)] = 71;
			lineAvailable[MethodInvoker.ExtractTreeNode(31566)] = 72;
			lineAvailable[MethodInvoker.ExtractTreeNode(31569)] = 73;
			lineAvailable[MethodInvoker.ExtractTreeNode(31572)] = 74;
			lineAvailable[MethodInvoker.ExtractTreeNode(31575)] = 75;
			lineAvailable[MethodInvoker.ExtractTreeNode(31578)] = 76;
			lineAvailable[MethodInvoker.ExtractTreeNode(31581)] = 77;
			lineAvailable[MethodInvoker.ExtractTreeNode(31584)] = 78;
			lineAvailable[MethodInvoker.ExtractTreeNode(31587)] = 79;
			lineAvailable[MethodInvoker.ExtractTreeNode(31590)] = 80;
			lineAvailable[MethodInvoker.ExtractTreeNode(31593)] = 81;
			lineAvailable[MethodInvoker.ExtractTreeNode(31596)] = 82;
			lineAvailable[MethodInvoker.ExtractTreeNode(31599)] = 83;
			lineAvailable[MethodInvoker.ExtractTreeNode(31602)] = 84;
			lineAvailable[MethodInvoker.ExtractTreeNode(31605)] = 85;
			lineAvailable[MethodInvoker.ExtractTreeNode(31608)] = 86;
			lineAvailable[MethodInvoker.ExtractTreeNode(31611)] = 87;
			lineAvailable[MethodInvoker.ExtractTreeNode(31614)] = 88;
			lineAvailable[MethodInvoker.ExtractTreeNode(31617)] = 89;
			lineAvailable[MethodInvoker.ExtractTreeNode(31620)] = 90;
			lineAvailable[MethodInvoker.ExtractTreeNode(31623)] = 91;
			lineAvailable[MethodInvoker.ExtractTreeNode(31642)] = 92;
			lineAvailable[MethodInvoker.ExtractTreeNode(31649)] = 93;
			lineAvailable[MethodInvoker.ExtractTreeNode(31670)] = 94;
			lineAvailable[MethodInvoker.ExtractTreeNode(32041)] = 95;
			lineAvailable[MethodInvoker.ExtractTreeNode(38015)] = 96;
			lineAvailable[MethodInvoker.ExtractTreeNode(32041)] = 97;
			lineAvailable[MethodInvoker.ExtractTreeNode(32054)] = 98;
			lineAvailable[MethodInvoker.ExtractTreeNode(31762)] = 99;
			lineAvailable[MethodInvoker.ExtractTreeNode(32083)] = 100;
			lineAvailable[MethodInvoker.ExtractTreeNode(32164)] = 101;
			lineAvailable[MethodInvoker.ExtractTreeNode(31961)] = 102;
			lineAvailable[MethodInvoker.ExtractTreeNode(31974)] = 103;
			lineAvailable[MethodInvoker.ExtractTreeNode(32251)] = 104;
			lineAvailable[MethodInvoker.ExtractTreeNode(32181)] = 105;
			lineAvailable[MethodInvoker.ExtractTreeNode(33275)] = 106;
			lineAvailable[MethodInvoker.ExtractTreeNode(31882)] = 107;
			lineAvailable[MethodInvoker.ExtractTreeNode(32483)] = 108;
			lineAvailable[MethodInvoker.ExtractTreeNode(32041)] = 109;
			lineAvailable[MethodInvoker.ExtractTreeNode(33388)] = 110;
			lineAvailable[MethodInvoker.ExtractTreeNode(32041)] = 111;
			lineAvailable[MethodInvoker.ExtractTreeNode(32041)] = 112;
			lineAvailable[MethodInvoker.ExtractTreeNode(31526)] = 113;
			lineAvailable[MethodInvoker.ExtractTreeNode(31031)] = 114;
			lineAvailable[MethodInvoker.ExtractTreeNode(31830)] = 115;
			lineAvailable[MethodInvoker.ExtractTreeNode(32108)] = 116;
			lineAvailable[MethodInvoker.ExtractTreeNode(32041)] = 117;
			lineAvailable[MethodInvoker.ExtractTreeNode(31948)] = 118;
			lineAvailable[MethodInvoker.ExtractTreeNode(32416)] = 119;
			lineAvailable[MethodInvoker.ExtractTreeNode(32272)] = 120;
			lineAvailable[MethodInvoker.ExtractTreeNode(32636)] = 121;
			lineAvailable[MethodInvoker.ExtractTreeNode(33740)] = 122;
			lineAvailable[MethodInvoker.ExtractTreeNode(31909)] = 123;
			lineAvailable[MethodInvoker.ExtractTreeNode(32561)] = 124;
			// Last use of 32041. If the returned string matches the earlier ones, its value
			// settles at 125 and no later line changes it.
			lineAvailable[MethodInvoker.ExtractTreeNode(32041)] = 125;
			lineAvailable[MethodInvoker.ExtractTreeNode(33853)] = 126;
			lineAvailable[MethodInvoker.ExtractTreeNode(33369)] = 127;
			lineAvailable[MethodInvoker.ExtractTreeNode(31691)] = 128;
			lineAvailable[MethodInvoker.ExtractTreeNode(31712)] = 129;
			lineAvailable[MethodInvoker.ExtractTreeNode(31721)] = 130;
			lineAvailable[MethodInvoker.ExtractTreeNode(31790)] = 131;
			lineAvailable[MethodInvoker.ExtractTreeNode(31755)] = 132;
			lineAvailable[MethodInvoker.ExtractTreeNode(32741)] = 133;
			lineAvailable[MethodInvoker.ExtractTreeNode(31775)] = 134;
			lineAvailable[MethodInvoker.ExtractTreeNode(32326)] = 135;
			lineAvailable[MethodInvoker.ExtractTreeNode(32917)] = 136;
			lineAvailable[MethodInvoker.ExtractTreeNode(32434)] = 137;
			lineAvailable[MethodInvoker.ExtractTreeNode(31855)] = 138;
			lineAvailable[MethodInvoker.ExtractTreeNode(32610)] = 139;
			lineAvailable[MethodInvoker.ExtractTreeNode(31129)] = 140;
			lineAvailable[MethodInvoker.ExtractTreeNode(32834)] = 141;
			lineAvailable[MethodInvoker.ExtractTreeNode(32283)] = 142;
			lineAvailable[MethodInvoker.ExtractTreeNode(32760)] = 143;
			lineAvailable[MethodInvoker.ExtractTreeNode(32677)] = 144;
			lineAvailable[MethodInvoker.ExtractTreeNode(32811)] = 145;
			lineAvailable[MethodInvoker.ExtractTreeNode(32890)] = 146;
			lineAvailable[MethodInvoker.ExtractTreeNode(32240)] = 147;
			lineAvailable[MethodInvoker.ExtractTreeNode(32631)] = 148;
			lineAvailable[MethodInvoker.ExtractTreeNode(32022)] = 149;
			lineAvailable[MethodInvoker.ExtractTreeNode(31993)] = 150;
			lineAvailable[MethodInvoker.ExtractTreeNode(32352)] = 151;
			lineAvailable[MethodInvoker.ExtractTreeNode(32587)] = 152;
			lineAvailable[MethodInvoker.ExtractTreeNode(32488)] = 153;
			lineAvailable[MethodInvoker.ExtractTreeNode(32135)] = 154;
			lineAvailable[MethodInvoker.ExtractTreeNode(32707)] = 155;
			lineAvailable[MethodInvoker.ExtractTreeNode(32662)] = 156;
			lineAvailable[MethodInvoker.ExtractTreeNode(32784)] = 157;
			lineAvailable[MethodInvoker.ExtractTreeNode(32204)] = 158;
			lineAvailable[MethodInvoker.ExtractTreeNode(32991)] = 159;
			lineAvailable[MethodInvoker.ExtractTreeNode(32936)] = 160;
			lineAvailable[MethodInvoker.ExtractTreeNode(32949)] = 161;
			lineAvailable[MethodInvoker.ExtractTreeNode(33015)] = 162;
			lineAvailable[MethodInvoker.ExtractTreeNode(32972)] = 163;
			lineAvailable[MethodInvoker.ExtractTreeNode(33004)] = 164;
			lineAvailable[MethodInvoker.ExtractTreeNode(32429)] = 165;
			lineAvailable[MethodInvoker.ExtractTreeNode(33028)] = 166;
			lineAvailable[MethodInvoker.ExtractTreeNode(33100)] = 167;
			lineAvailable[MethodInvoker.ExtractTreeNode(33045)] = 168;
			lineAvailable[MethodInvoker.ExtractTreeNode(33058)] = 169;
			lineAvailable[MethodInvoker.ExtractTreeNode(33081)] = 170;
			lineAvailable[MethodInvoker.ExtractTreeNode(33168)] = 171;
			lineAvailable[MethodInvoker.ExtractTreeNode(33113)] = 172;
			lineAvailable[MethodInvoker.ExtractTreeNode(33126)] = 173;
			lineAvailable[MethodInvoker.ExtractTreeNode(33149)] = 174;
			lineAvailable[MethodInvoker.ExtractTreeNode(32655)] = 175;
			lineAvailable[MethodInvoker.ExtractTreeNode(33181)] = 176;
			lineAvailable[MethodInvoker.ExtractTreeNode(33249)] = 177;
			lineAvailable[MethodInvoker.ExtractTreeNode(33194)] = 178;
			lineAvailable[MethodInvoker.ExtractTreeNode(33207)] = 179;
			lineAvailable[MethodInvoker.ExtractTreeNode(33262)] = 180;
			lineAvailable[MethodInvoker.ExtractTreeNode(33230)] = 181;
			lineAvailable[MethodInvoker.ExtractTreeNode(32873)] = 182;
			lineAvailable[MethodInvoker.ExtractTreeNode(32470)] = 183;
			lineAvailable[MethodInvoker.ExtractTreeNode(33343)] = 184;
			lineAvailable[MethodInvoker.ExtractTreeNode(33288)] = 185;
			lineAvailable[MethodInvoker.ExtractTreeNode(33301)] = 186;
			lineAvailable[MethodInvoker.ExtractTreeNode(33324)] = 187;
			lineAvailable[MethodInvoker.ExtractTreeNode(33356)] = 188;
			lineAvailable[MethodInvoker.ExtractTreeNode(32696)] = 189;
			lineAvailable[MethodInvoker.ExtractTreeNode(32566)] = 190;
			lineAvailable[MethodInvoker.ExtractTreeNode(33456)] = 191;
			lineAvailable[MethodInvoker.ExtractTreeNode(33401)] = 192;
			lineAvailable[MethodInvoker.ExtractTreeNode(33414)] = 193;
			lineAvailable[MethodInvoker.ExtractTreeNode(33480)] = 194;
			lineAvailable[MethodInvoker.ExtractTreeNode(33437)] = 195;
			lineAvailable[MethodInvoker.ExtractTreeNode(33469)] = 196;
			lineAvailable[MethodInvoker.ExtractTreeNode(32513)] = 197;
			lineAvailable[MethodInvoker.ExtractTreeNode(33493)] = 198;
			lineAvailable[MethodInvoker.ExtractTreeNode(33565)] = 199;
			lineAvailable[MethodInvoker.ExtractTreeNode(33510)] = 200;
			lineAvailable[MethodInvoker.ExtractTreeNode(33523)] = 201;
			lineAvailable[MethodInvoker.ExtractTreeNode(33546)] = 202;
			lineAvailable[MethodInvoker.ExtractTreeNode(33633)] = 203;
			lineAvailable[MethodInvoker.ExtractTreeNode(33578)] = 204;
			lineAvailable[MethodInvoker.ExtractTreeNode(33591)] = 205;
			lineAvailable[MethodInvoker.ExtractTreeNode(33614)] = 206;
			lineAvailable[MethodInvoker.ExtractTreeNode(32866)] = 207;
			lineAvailable[MethodInvoker.ExtractTreeNode(33646)] = 208;
			lineAvailable[MethodInvoker.ExtractTreeNode(33714)] = 209;
			lineAvailable[MethodInvoker.ExtractTreeNode(33659)] = 210;
			lineAvailable[MethodInvoker.ExtractTreeNode(33672)] = 211;
			lineAvailable[MethodInvoker.ExtractTreeNode(33727)] = 212;
			lineAvailable[MethodInvoker.ExtractTreeNode(33695)] = 213;
			lineAvailable[MethodInvoker.ExtractTreeNode(32728)] = 214;
			lineAvailable[MethodInvoker.ExtractTreeNode(32548)] = 215;
			lineAvailable[MethodInvoker.ExtractTreeNode(33808)] = 216;
			lineAvailable[MethodInvoker.ExtractTreeNode(33753)] = 217;
			lineAvailable[MethodInvoker.ExtractTreeNode(33766)] = 218;
			lineAvailable[MethodInvoker.ExtractTreeNode(33789)] = 219;
			lineAvailable[MethodInvoker.ExtractTreeNode(33821)] = 220;
			lineAvailable[MethodInvoker.ExtractTreeNode(32773)] = 221;
			// Last assignment, giving position 222. That makes 223 assignments in all. Suppose
			// each argument always gives the same string. Removing the six repeats of 32041 and
			// the one repeat of 31129 then leaves the dictionary holding at most 216 distinct
			// keys. It holds fewer if different arguments happen to yield equal strings.
			lineAvailable[MethodInvoker.ExtractTreeNode(33834)] = 222;
		}
	}
}
