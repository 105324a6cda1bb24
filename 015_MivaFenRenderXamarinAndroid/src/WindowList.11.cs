/*
 * Builds a string-to-integer lookup table in the static field currentFont. HideProject runs 223
 * assignments that pair the string PackageDesigner.EditDockingPane returns for a numeric argument
 * with a code from 0 to 222, in source order. The keys depend entirely on what EditDockingPane
 * returns. This file only fixes which argument goes with which code. Each run builds a new
 * dictionary, so code that reads currentFont afterwards sees only the entries from the latest run.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Android
{
	internal partial class WindowList : StoreOptions
	{
		/// <summary>
		/// Private and static, with no parameters or return value, so only code inside WindowList
		/// (any part of the partial class) can call it. Its only visible effect is to replace
		/// currentFont with a newly filled dictionary.
		/// </summary>
		private static void HideProject()
		{
			// The field gets a new dictionary instead of having the old one cleared, so anything
			// still holding the previous reference keeps the old contents. The default string
			// comparer is ordinal and case-sensitive, so keys that differ only in letter case are
			// separate entries.
			currentFont = new Dictionary<string, int>();
			// The indexer adds a missing key or overwrites an existing one, and unlike Add it
			// never throws on a repeat. A null key does throw ArgumentNullException. Because
			// currentFont was already assigned above, that exception would leave the field holding
			// a partly filled table. For example, a null returned on the line for code 5 would
			// leave only codes 0 to 4 in place.
			currentFont[PackageDesigner.EditDockingPane(30922)] = 0;
			currentFont[PackageDesigner.EditDockingPane(30933)] = 1;
			currentFont[PackageDesigner.EditDockingPane(30946)] = 2;
			currentFont[PackageDesigner.EditDockingPane(30963)] = 3;
			currentFont[PackageDesigner.EditDockingPane(30984)] = 4;
			currentFont[PackageDesigner.EditDockingPane(30997)] = 5;
			currentFont[PackageDesigner.EditDockingPane(31012)] = 6;
			// The arguments do not rise steadily (31807 appears here between 31012 and 31052), so
			// a code cannot be worked out from its argument. Any change to the table means editing
			// the exact line that holds the pair.
			currentFont[PackageDesigner.EditDockingPane(31807)] = 7;
			currentFont[PackageDesigner.EditDockingPane(31052)] = 8;
			currentFont[PackageDesigner.EditDockingPane(31071)] = 9;
			currentFont[PackageDesigner.EditDockingPane(31092)] = 10;
			currentFont[PackageDesigner.EditDockingPane(31109)] = 11;
			currentFont[PackageDesigner.EditDockingPane(31118)] = 12;
			currentFont[PackageDesigner.EditDockingPane(31129)] = 13;
			currentFont[PackageDesigner.EditDockingPane(31142)] = 14;
			currentFont[PackageDesigner.EditDockingPane(31155)] = 15;
			currentFont[PackageDesigner.EditDockingPane(31166)] = 16;
			currentFont[PackageDesigner.EditDockingPane(31175)] = 17;
			currentFont[PackageDesigner.EditDockingPane(31182)] = 18;
			currentFont[PackageDesigner.EditDockingPane(31189)] = 19;
			currentFont[PackageDesigner.EditDockingPane(31200)] = 20;
			currentFont[PackageDesigner.EditDockingPane(31209)] = 21;
			currentFont[PackageDesigner.EditDockingPane(31218)] = 22;
			currentFont[PackageDesigner.EditDockingPane(31225)] = 23;
			currentFont[PackageDesigner.EditDockingPane(31236)] = 24;
			currentFont[PackageDesigner.EditDockingPane(31247)] = 25;
			currentFont[PackageDesigner.EditDockingPane(31256)] = 26;
			currentFont[PackageDesigner.EditDockingPane(31267)] = 27;
			currentFont[PackageDesigner.EditDockingPane(31286)] = 28;
			currentFont[PackageDesigner.EditDockingPane(31295)] = 29;
			currentFont[PackageDesigner.EditDockingPane(31306)] = 30;
			currentFont[PackageDesigner.EditDockingPane(31321)] = 31;
			currentFont[PackageDesigner.EditDockingPane(31338)] = 32;
			currentFont[PackageDesigner.EditDockingPane(31343)] = 33;
			currentFont[PackageDesigner.EditDockingPane(31346)] = 34;
			currentFont[PackageDesigner.EditDockingPane(31349)] = 35;
			currentFont[PackageDesigner.EditDockingPane(31352)] = 36;
			currentFont[PackageDesigner.EditDockingPane(31355)] = 37;
			currentFont[PackageDesigner.EditDockingPane(31358)] = 38;
			currentFont[PackageDesigner.EditDockingPane(31361)] = 39;
			// The code still goes up by one even though this argument, 166, is far outside its
			// neighbours' range (31361 and 31364). The value is tied to the line's position in the
			// sequence, not to the argument.
			currentFont[PackageDesigner.EditDockingPane(166)] = 40;
			currentFont[PackageDesigner.EditDockingPane(31364)] = 41;
			currentFont[PackageDesigner.EditDockingPane(31367)] = 42;
			currentFont[PackageDesigner.EditDockingPane(31370)] = 43;
			currentFont[PackageDesigner.EditDockingPane(31373)] = 44;
			currentFont[PackageDesigner.EditDockingPane(31376)] = 45;
			currentFont[PackageDesigner.EditDockingPane(31379)] = 46;
			currentFont[PackageDesigner.EditDockingPane(31382)] = 47;
			currentFont[PackageDesigner.EditDockingPane(31385)] = 48;
			currentFont[PackageDesigner.EditDockingPane(31388)] = 49;
			currentFont[PackageDesigner.EditDockingPane(31391)] = 50;
			currentFont[PackageDesigner.EditDockingPane(31394)] = 51;
			currentFont[PackageDesigner.EditDockingPane(31397)] = 52;
			currentFont[PackageDesigner.EditDockingPane(31400)] = 53;
			currentFont[PackageDesigner.EditDockingPane(163)] = 54;
			currentFont[PackageDesigner.EditDockingPane(31403)] = 55;
			currentFont[PackageDesigner.EditDockingPane(31406)] = 56;
			currentFont[PackageDesigner.EditDockingPane(31409)] = 57;
			currentFont[PackageDesigner.EditDockingPane(31412)] = 58;
			currentFont[PackageDesigner.EditDockingPane(31415)] = 59;
			currentFont[PackageDesigner.EditDockingPane(31438)] = 60;
			currentFont[PackageDesigner.EditDockingPane(31457)] = 61;
			currentFont[PackageDesigner.EditDockingPane(31482)] = 62;
			currentFont[PackageDesigner.EditDockingPane(31505)] = 63;
			currentFont[PackageDesigner.EditDockingPane(32229)] = 64;
			currentFont[PackageDesigner.EditDockingPane(31545)] = 65;
			currentFont[PackageDesigner.EditDockingPane(31548)] = 66;
			currentFont[PackageDesigner.EditDockingPane(31551)] = 67;
			currentFont[PackageDesigner.EditDockingPane(31554)] = 68;
			currentFont[PackageDesigner.EditDockingPane(31557)] = 69;
			currentFont[PackageDesigner.EditDockingPane(31560)] = 70;
			currentFont[PackageDesigner.EditDockingPane(31563)] = 71;
			currentFont[PackageDesigner.EditDockingPane(31566)] = 72;
			currentFont[PackageDesigner.EditDockingPane(31569)] = 73;
			currentFont[PackageDesigner.EditDockingPane(31572)] = 74;
			currentFont[PackageDesigner.EditDockingPane(31575)] = 75;
			currentFont[PackageDesigner.EditDockingPane(31578)] = 76;
			currentFont[PackageDesigner.EditDockingPane(31581)] = 77;
			currentFont[PackageDesigner.EditDockingPane(31584)] = 78;
			currentFont[PackageDesigner.EditDockingPane(31587)] = 79;
			currentFont[PackageDesigner.EditDockingPane(31590)] = 80;
			currentFont[PackageDesigner.EditDockingPane(31593)] = 81;
			currentFont[PackageDesigner.EditDockingPane(31596)] = 82;
			currentFont[PackageDesigner.EditDockingPane(31599)] = 83;
			currentFont[PackageDesigner.EditDockingPane(31602)] = 84;
			currentFont[PackageDesigner.EditDockingPane(31605)] = 85;
			currentFont[PackageDesigner.EditDockingPane(31608)] = 86;
			currentFont[PackageDesigner.EditDockingPane(31611)] = 87;
			currentFont[PackageDesigner.EditDockingPane(31614)] = 88;
			currentFont[PackageDesigner.EditDockingPane(31617)] = 89;
			currentFont[PackageDesigner.EditDockingPane(31620)] = 90;
			currentFont[PackageDesigner.EditDockingPane(31623)] = 91;
			currentFont[PackageDesigner.EditDockingPane(31642)] = 92;
			currentFont[PackageDesigner.EditDockingPane(31649)] = 93;
			currentFont[PackageDesigner.EditDockingPane(31670)] = 94;
			// First of seven calls with the argument 32041, the others being for codes 97, 109,
			// 111, 112, 117 and 125. Wherever these calls produce the same string, each later line
			// replaces the code set here.
			currentFont[PackageDesigner.EditDockingPane(32041)] = 95;
			currentFont[PackageDesigner.EditDockingPane(38015)] = 96;
			// Same argument as two lines up. If it produces the same string, this line changes
			// that key's code from 95 to 97 and adds no new entry.
			currentFont[PackageDesigner.EditDockingPane(32041)] = 97;
			currentFont[PackageDesigner.EditDockingPane(32054)] = 98;
			currentFont[PackageDesigner.EditDockingPane(31762)] = 99;
			currentFont[PackageDesigner.EditDockingPane(32083)] = 100;
			currentFont[PackageDesigner.EditDockingPane(32164)] = 101;
			currentFont[PackageDesigner.EditDockingPane(31961)] = 102;
			currentFont[PackageDesigner.EditDockingPane(31974)] = 103;
			currentFont[PackageDesigner.EditDockingPane(32251)] = 104;
			currentFont[PackageDesigner.EditDockingPane(32181)] = 105;
			currentFont[PackageDesigner.EditDockingPane(33275)] = 106;
			currentFont[PackageDesigner.EditDockingPane(31882)] = 107;
			currentFont[PackageDesigner.EditDockingPane(32483)] = 108;
			currentFont[PackageDesigner.EditDockingPane(32041)] = 109;
			currentFont[PackageDesigner.EditDockingPane(33388)] = 110;
			currentFont[PackageDesigner.EditDockingPane(32041)] = 111;
			currentFont[PackageDesigner.EditDockingPane(32041)] = 112;
			currentFont[PackageDesigner.EditDockingPane(31526)] = 113;
			currentFont[PackageDesigner.EditDockingPane(31031)] = 114;
			currentFont[PackageDesigner.EditDockingPane(31830)] = 115;
			currentFont[PackageDesigner.EditDockingPane(32108)] = 116;
			currentFont[PackageDesigner.EditDockingPane(32041)] = 117;
			currentFont[PackageDesigner.EditDockingPane(31948)] = 118;
			currentFont[PackageDesigner.EditDockingPane(32416)] = 119;
			currentFont[PackageDesigner.EditDockingPane(32272)] = 120;
			currentFont[PackageDesigner.EditDockingPane(32636)] = 121;
			currentFont[PackageDesigner.EditDockingPane(33740)] = 122;
			currentFont[PackageDesigner.EditDockingPane(31909)] = 123;
			currentFont[PackageDesigner.EditDockingPane(32561)] = 124;
			// Last use of 32041. If every use produces the same string, the key's code is replaced
			// step by step from 95 to 97, 109, 111, 112, 117 and finally 125, and 125 is what
			// remains. The dictionary then holds at most 217 entries for these 223 lines.
			currentFont[PackageDesigner.EditDockingPane(32041)] = 125;
			currentFont[PackageDesigner.EditDockingPane(33853)] = 126;
			currentFont[PackageDesigner.EditDockingPane(33369)] = 127;
			currentFont[PackageDesigner.EditDockingPane(31691)] = 128;
			currentFont[PackageDesigner.EditDockingPane(31712)] = 129;
			currentFont[PackageDesigner.EditDockingPane(31721)] = 130;
			currentFont[PackageDesigner.EditDockingPane(31790)] = 131;
			currentFont[PackageDesigner.EditDockingPane(31755)] = 132;
			currentFont[PackageDesigner.EditDockingPane(32741)] = 133;
			currentFont[PackageDesigner.EditDockingPane(31775)] = 134;
			currentFont[PackageDesigner.EditDockingPane(32326)] = 135;
			currentFont[PackageDesigner.EditDockingPane(32917)] = 136;
			currentFont[PackageDesigner.EditDockingPane(32434)] = 137;
			currentFont[PackageDesigner.EditDockingPane(31855)] = 138;
			currentFont[PackageDesigner.EditDockingPane(32610)] = 139;
			currentFont[PackageDesigner.EditDockingPane(32855)] = 140;
			currentFont[PackageDesigner.EditDockingPane(32834)] = 141;
			currentFont[PackageDesigner.EditDockingPane(32283)] = 142;
			currentFont[PackageDesigner.EditDockingPane(32760)] = 143;
			currentFont[PackageDesigner.EditDockingPane(32677)] = 144;
			currentFont[PackageDesigner.EditDockingPane(32811)] = 145;
			currentFont[PackageDesigner.EditDockingPane(32890)] = 146;
			currentFont[PackageDesigner.EditDockingPane(32240)] = 147;
			currentFont[PackageDesigner.EditDockingPane(32631)] = 148;
			currentFont[PackageDesigner.EditDockingPane(32022)] = 149;
			currentFont[PackageDesigner.EditDockingPane(31993)] = 150;
			currentFont[PackageDesigner.EditDockingPane(32352)] = 151;
			currentFont[PackageDesigner.EditDockingPane(32587)] = 152;
			currentFont[PackageDesigner.EditDockingPane(32488)] = 153;
			currentFont[PackageDesigner.EditDockingPane(32135)] = 154;
			currentFont[PackageDesigner.EditDockingPane(32707)] = 155;
			currentFont[PackageDesigner.EditDockingPane(32662)] = 156;
			currentFont[PackageDesigner.EditDockingPane(32784)] = 157;
			currentFont[PackageDesigner.EditDockingPane(32204)] = 158;
			// Apart from repeated keys, the order of lines does not matter, because each
			// assignment stands alone. Where two calls give equal strings, the line that runs
			// later decides which code remains.
			currentFont[PackageDesigner.EditDockingPane(32991)] = 159;
			currentFont[PackageDesigner.EditDockingPane(32936)] = 160;
			currentFont[PackageDesigner.EditDockingPane(32949)] = 161;
			currentFont[PackageDesigner.EditDockingPane(33015)] = 162;
			currentFont[PackageDesigner.EditDockingPane(32972)] = 163;
			currentFont[PackageDesigner.EditDockingPane(33004)] = 164;
			currentFont[PackageDesigner.EditDockingPane(32429)] = 165;
			currentFont[PackageDesigner.EditDockingPane(33028)] = 166;
			currentFont[PackageDesigner.EditDockingPane(33100)] = 167;
			currentFont[PackageDesigner.EditDockingPane(33045)] = 168;
			currentFont[PackageDesigner.EditDockingPane(33058)] = 169;
			currentFont[PackageDesigner.EditDockingPane(33081)] = 170;
			currentFont[PackageDesigner.EditDockingPane(33168)] = 171;
			currentFont[PackageDesigner.EditDockingPane(33113)] = 172;
			currentFont[PackageDesigner.EditDockingPane(33126)] = 173;
			currentFont[PackageDesigner.EditDockingPane(33149)] = 174;
			currentFont[PackageDesigner.EditDockingPane(32655)] = 175;
			currentFont[PackageDesigner.EditDockingPane(33181)] = 176;
			currentFont[PackageDesigner.EditDockingPane(33249)] = 177;
			currentFont[PackageDesigner.EditDockingPane(33194)] = 178;
			currentFont[PackageDesigner.EditDockingPane(33207)] = 179;
			currentFont[PackageDesigner.EditDockingPane(33262)] = 180;
			currentFont[PackageDesigner.EditDockingPane(33230)] = 181;
			currentFont[PackageDesigner.EditDockingPane(32873)] = 182;
			currentFont[PackageDesigner.EditDockingPane(32470)] = 183;
			currentFont[PackageDesigner.EditDockingPane(33343)] = 184;
			currentFont[PackageDesigner.EditDockingPane(33288)] = 185;
			currentFont[PackageDesigner.EditDockingPane(33301)] = 186;
			currentFont[PackageDesigner.EditDockingPane(33324)] = 187;
			currentFont[PackageDesigner.EditDockingPane(33356)] = 188;
			// The codes are contiguous, with no gaps from 0 to 222. A missing number therefore
			// means no line assigns that code, not that an entry was skipped at runtime.
			currentFont[PackageDesigner.EditDockingPane(32696)] = 189;
			currentFont[PackageDesigner.EditDockingPane(32566)] = 190;
			currentFont[PackageDesigner.EditDockingPane(33456)] = 191;
			currentFont[PackageDesigner.EditDockingPane(33401)] = 192;
			currentFont[PackageDesigner.EditDockingPane(33414)] = 193;
			currentFont[PackageDesigner.EditDockingPane(33480)] = 194;
			currentFont[PackageDesigner.EditDockingPane(33437)] = 195;
			currentFont[PackageDesigner.EditDockingPane(33469)] = 196;
			currentFont[PackageDesigner.EditDockingPane(32513)] = 197;
			currentFont[PackageDesigner.EditDockingPane(33493)] = 198;
			currentFont[PackageDesigner.EditDockingPane(33565)] = 199;
			currentFont[PackageDesigner.EditDockingPane(33510)] = 200;
			currentFont[PackageDesigner.EditDockingPane(33523)] = 201;
			currentFont[PackageDesigner.EditDockingPane(33546)] = 202;
			currentFont[PackageDesigner.EditDockingPane(33633)] = 203;
			currentFont[PackageDesigner.EditDockingPane(33578)] = 204;
			currentFont[PackageDesigner.EditDockingPane(33591)] = 205;
			currentFont[PackageDesigner.EditDockingPane(33614)] = 206;
			currentFont[PackageDesigner.EditDockingPane(32866)] = 207;
			currentFont[PackageDesigner.EditDockingPane(33646)] = 208;
			currentFont[PackageDesigner.EditDockingPane(33714)] = 209;
			currentFont[PackageDesigner.EditDockingPane(33659)] = 210;
			currentFont[PackageDesigner.EditDockingPane(33672)] = 211;
			currentFont[PackageDesigner.EditDockingPane(33727)] = 212;
			currentFont[PackageDesigner.EditDockingPane(33695)] = 213;
			currentFont[PackageDesigner.EditDockingPane(32728)] = 214;
			currentFont[PackageDesigner.EditDockingPane(32548)] = 215;
			currentFont[PackageDesigner.EditDockingPane(33808)] = 216;
			currentFont[PackageDesigner.EditDockingPane(33753)] = 217;
			currentFont[PackageDesigner.EditDockingPane(33766)] = 218;
			currentFont[PackageDesigner.EditDockingPane(33789)] = 219;
			currentFont[PackageDesigner.EditDockingPane(33821)] = 220;
			currentFont[PackageDesigner.EditDockingPane(32773)] = 221;
			// Last line, giving the highest code, 222. A new entry placed after it would take 223
			// to keep the codes contiguous. Reusing a code that is already taken would map two
			// different keys to the same integer.
			currentFont[PackageDesigner.EditDockingPane(33834)] = 222;
		}
	}
}
