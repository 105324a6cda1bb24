/*
 * Builds a lookup table that maps strings to small integer codes. Each string comes from
 * ToolbarService.NavigateProcess called with a numeric argument, and it is paired with a number
 * that counts up from 0 to 222 in line order. DeleteVector swaps the static field rootWrapper for
 * a new Dictionary and then fills it in one fixed sequence, so readers of rootWrapper see these
 * entries only after the method has run. Every entry is written through the indexer rather than
 * Add, so a string produced more than once keeps the value from its last assignment instead of
 * throwing.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.iOS
{
	internal partial class ReferenceSettings : ResourceStack
	{
		/// <summary>
		/// Takes nothing and returns nothing; its whole effect is the table left in rootWrapper.
		/// Because the method is static, rootWrapper is static too, so every caller shares one
		/// table. Calling it again drops the earlier dictionary and rebuilds every entry from
		/// scratch. Repeated calls give the same mapping as long as NavigateProcess returns the
		/// same strings for the same arguments.
		/// </summary>
		static void DeleteVector()
		{
			// The field points at the empty dictionary before any entry is added. If a
			// NavigateProcess call throws, or returns null (which the indexer rejects with
			// ArgumentNullException), rootWrapper is left holding only the entries written up to
			// that point. No comparer is passed, so keys match by the default ordinal,
			// case-sensitive string equality.
			rootWrapper = new Dictionary<string, int> ();
			// The integer on the right is a hand-written literal that counts lines from 0; nothing
			// here computes it from the argument. A line inserted or removed in the middle does
			// not renumber the lines after it, so keeping the values contiguous means editing
			// every later literal by hand.
			rootWrapper [ToolbarService.NavigateProcess (30922)] = 0;
			rootWrapper [ToolbarService.NavigateProcess (30933)] = 1;
			rootWrapper [ToolbarService.NavigateProcess (30946)] = 2;
			rootWrapper [ToolbarService.NavigateProcess (30963)] = 3;
			rootWrapper [ToolbarService.NavigateProcess (30984)] = 4;
			rootWrapper [ToolbarService.NavigateProcess (30997)] = 5;
			rootWrapper [ToolbarService.NavigateProcess (31012)] = 6;
			rootWrapper [ToolbarService.NavigateProcess (31807)] = 7;
			rootWrapper [ToolbarService.NavigateProcess (31052)] = 8;
			rootWrapper [ToolbarService.NavigateProcess (31071)] = 9;
			rootWrapper [ToolbarService.NavigateProcess (31092)] = 10;
			rootWrapper [ToolbarService.NavigateProcess (31109)] = 11;
			rootWrapper [ToolbarService.NavigateProcess (31118)] = 12;
			// The argument 31129 is used again for value 140. If NavigateProcess returns the same
			// string both times, that later line overwrites this entry, the key ends up mapped to
			// 140, and no key maps to 13.
			rootWrapper [ToolbarService.NavigateProcess (31129)] = 13;
			rootWrapper [ToolbarService.NavigateProcess (31142)] = 14;
			rootWrapper [ToolbarService.NavigateProcess (31155)] = 15;
			rootWrapper [ToolbarService.NavigateProcess (31166)] = 16;
			rootWrapper [ToolbarService.NavigateProcess (31175)] = 17;
			rootWrapper [ToolbarService.NavigateProcess (31182)] = 18;
			rootWrapper [ToolbarService.NavigateProcess (31189)] = 19;
			rootWrapper [ToolbarService.NavigateProcess (31200)] = 20;
			rootWrapper [ToolbarService.NavigateProcess (31209)] = 21;
			rootWrapper [ToolbarService.NavigateProcess (31218)] = 22;
			rootWrapper [ToolbarService.NavigateProcess (31225)] = 23;
			rootWrapper [ToolbarService.NavigateProcess (31236)] = 24;
			rootWrapper [ToolbarService.NavigateProcess (31247)] = 25;
			rootWrapper [ToolbarService.NavigateProcess (31256)] = 26;
			rootWrapper [ToolbarService.NavigateProcess (31267)] = 27;
			rootWrapper [ToolbarService.NavigateProcess (31286)] = 28;
			rootWrapper [ToolbarService.NavigateProcess (31295)] = 29;
			rootWrapper [ToolbarService.NavigateProcess (31306)] = 30;
			rootWrapper [ToolbarService.NavigateProcess (31321)] = 31;
			rootWrapper [ToolbarService.NavigateProcess (31338)] = 32;
			rootWrapper [ToolbarService.NavigateProcess (31343)] = 33;
			rootWrapper [ToolbarService.NavigateProcess (31346)] = 34;
			rootWrapper [ToolbarService.NavigateProcess (31349)] = 35;
			rootWrapper [ToolbarService.NavigateProcess (31352)] = 36;
			rootWrapper [ToolbarService.NavigateProcess (31355)] = 37;
			rootWrapper [ToolbarService.NavigateProcess (31358)] = 38;
			rootWrapper [ToolbarService.NavigateProcess (31361)] = 39;
			// The arguments do not rise steadily (166 here, right after 31361). Only the
			// right-hand values stay in sequence, so the table's numbering follows line order, not
			// argument order.
			rootWrapper [ToolbarService.NavigateProcess (166)] = 40;
			rootWrapper [ToolbarService.NavigateProcess (31364)] = 41;
			rootWrapper [ToolbarService.NavigateProcess (31367)] = 42;
			rootWrapper [ToolbarService.NavigateProcess (31370)] = 43;
			rootWrapper [ToolbarService.NavigateProcess (31373)] = 44;
			rootWrapper [ToolbarService.NavigateProcess (31376)] = 45;
			rootWrapper [ToolbarService.NavigateProcess (31379)] = 46;
			rootWrapper [ToolbarService.NavigateProcess (31382)] = 47;
			rootWrapper [ToolbarService.NavigateProcess (31385)] = 48;
			rootWrapper [ToolbarService.NavigateProcess (31388)] = 49;
			rootWrapper [ToolbarService.NavigateProcess (31391)] = 50;
			rootWrapper [ToolbarService.NavigateProcess (31394)] = 51;
			rootWrapper [ToolbarService.NavigateProcess (31397)] = 52;
			rootWrapper [ToolbarService.NavigateProcess (31400)] = 53;
			rootWrapper [ToolbarService.NavigateProcess (163)] = 54;
			rootWrapper [ToolbarService.NavigateProcess (31403)] = 55;
			rootWrapper [ToolbarService.NavigateProcess (31406)] = 56;
			rootWrapper [ToolbarService.NavigateProcess (31409)] = 57;
			rootWrapper [ToolbarService.NavigateProcess (31412)] = 58;
			rootWrapper [ToolbarService.NavigateProcess (31415)] = 59;
			rootWrapper [ToolbarService.NavigateProcess (31438)] = 60;
			rootWrapper [ToolbarService.NavigateProcess (31457)] = 61;
			rootWrapper [ToolbarService.NavigateProcess (31482)] = 62;
			rootWrapper [ToolbarService.NavigateProcess (31505)] = 63;
			rootWrapper [ToolbarService.NavigateProcess (32229)] = 64;
			rootWrapper [ToolbarService.NavigateProcess (31545)] = 65;
			rootWrapper [ToolbarService.NavigateProcess (31548)] = 66;
			rootWrapper [ToolbarService.NavigateProcess (31551)] = 67;
			rootWrapper [ToolbarService.NavigateProcess (31554)] = 68;
			rootWrapper [ToolbarService.NavigateProcess (31557)] = 69;
			rootWrapper [ToolbarService.NavigateProcess (31560)] = 70;
			rootWrapper [ToolbarService.NavigateProcess (31563)] = 71;
			rootWrapper [ToolbarService.NavigateProcess (31566)] = 72;
			rootWrapper [ToolbarService.NavigateProcess (31569)] = 73;
			rootWrapper [ToolbarService.NavigateProcess (31572)] = 74;
			rootWrapper [ToolbarService.NavigateProcess (31575)] = 75;
			rootWrapper [ToolbarService.NavigateProcess (31578)] = 76;
			rootWrapper [ToolbarService.NavigateProcess (31581)] = 77;
			rootWrapper [ToolbarService.NavigateProcess (31584)] = 78;
			rootWrapper [ToolbarService.NavigateProcess (31587)] = 79;
			rootWrapper [ToolbarService.NavigateProcess (31590)] = 80;
			rootWrapper [ToolbarService.NavigateProcess (31593)] = 81;
			rootWrapper [ToolbarService.NavigateProcess (31596)] = 82;
			rootWrapper [ToolbarService.NavigateProcess (31599)] = 83;
			rootWrapper [ToolbarService.NavigateProcess (31602)] = 84;
			rootWrapper [ToolbarService.NavigateProcess (31605)] = 85;
			rootWrapper [ToolbarService.NavigateProcess (31608)] = 86;
			rootWrapper [ToolbarService.NavigateProcess (31611)] = 87;
			rootWrapper [ToolbarService.NavigateProcess (31614)] = 88;
			rootWrapper [ToolbarService.NavigateProcess (31617)] = 89;
			rootWrapper [ToolbarService.NavigateProcess (31620)] = 90;
			rootWrapper [ToolbarService.NavigateProcess (31623)] = 91;
			rootWrapper [ToolbarService.NavigateProcess (31642)] = 92;
			rootWrapper [ToolbarService.NavigateProcess (31649)] = 93;
			rootWrapper [ToolbarService.NavigateProcess (31670)] = 94;
			rootWrapper [ToolbarService.NavigateProcess (32041)] = 95;
			rootWrapper [ToolbarService.NavigateProcess (38015)] = 96;
			rootWrapper [ToolbarService.NavigateProcess (32041)] = 97;
			rootWrapper [ToolbarService.NavigateProcess (32054)] = 98;
			rootWrapper [ToolbarService.NavigateProcess (31762)] = 99;
			rootWrapper [ToolbarService.NavigateProcess (32083)] = 100;
			rootWrapper [ToolbarService.NavigateProcess (32164)] = 101;
			rootWrapper [ToolbarService.NavigateProcess (31961)] = 102;
			rootWrapper [ToolbarService.NavigateProcess (31974)] = 103;
			rootWrapper [ToolbarService.NavigateProcess (32251)] = 104;
			rootWrapper [ToolbarService.NavigateProcess (32181)] = 105;
			rootWrapper [ToolbarService.NavigateProcess (33275)] = 106;
			rootWrapper [ToolbarService.NavigateProcess (31882)] = 107;
			rootWrapper [ToolbarService.NavigateProcess (32483)] = 108;
			// Third use of 32041, so the key's value moves from 97 to 109. Keys holding the values
			// in between (98 to 108) are not touched.
			rootWrapper [ToolbarService.NavigateProcess (32041)] = 109;
			rootWrapper [ToolbarService.NavigateProcess (33388)] = 110;
			rootWrapper [ToolbarService.NavigateProcess (32041)] = 111;
			rootWrapper [ToolbarService.NavigateProcess (32041)] = 112;
			rootWrapper [ToolbarService.NavigateProcess (31526)] = 113;
			rootWrapper [ToolbarService.NavigateProcess (31031)] = 114;
			rootWrapper [ToolbarService.NavigateProcess (31830)] = 115;
			rootWrapper [ToolbarService.NavigateProcess (32108)] = 116;
			rootWrapper [ToolbarService.NavigateProcess (32041)] = 117;
			rootWrapper [ToolbarService.NavigateProcess (31948)] = 118;
			rootWrapper [ToolbarService.NavigateProcess (32416)] = 119;
			rootWrapper [ToolbarService.NavigateProcess (32272)] = 120;
			rootWrapper [ToolbarService.NavigateProcess (32636)] = 121;
			rootWrapper [ToolbarService.NavigateProcess (33740)] = 122;
			rootWrapper [ToolbarService.NavigateProcess (31909)] = 123;
			rootWrapper [ToolbarService.NavigateProcess (32561)] = 124;
			// Last of the seven 32041 lines, so 125 is the value the dictionary keeps for that
			// string when all seven calls return equal strings. Any lookup relying on 95, 97, 109,
			// 111, 112 or 117 for this key would find 125 instead.
			rootWrapper [ToolbarService.NavigateProcess (32041)] = 125;
			rootWrapper [ToolbarService.NavigateProcess (33853)] = 126;
			rootWrapper [ToolbarService.NavigateProcess (33369)] = 127;
			rootWrapper [ToolbarService.NavigateProcess (31691)] = 128;
			rootWrapper [ToolbarService.NavigateProcess (31712)] = 129;
			rootWrapper [ToolbarService.NavigateProcess (31721)] = 130;
			rootWrapper [ToolbarService.NavigateProcess (31790)] = 131;
			rootWrapper [ToolbarService.NavigateProcess (31755)] = 132;
			rootWrapper [ToolbarService.NavigateProcess (32741)] = 133;
			rootWrapper [ToolbarService.NavigateProcess (31775)] = 134;
			rootWrapper [ToolbarService.NavigateProcess (32326)] = 135;
			rootWrapper [ToolbarService.NavigateProcess (32917)] = 136;
			rootWrapper [ToolbarService.NavigateProcess (32434)] = 137;
			rootWrapper [ToolbarService.NavigateProcess (31855)] = 138;
			rootWrapper [ToolbarService.NavigateProcess (32610)] = 139;
			// Second use of 31129, first used for value 13. Indexer assignment replaces an
			// existing key rather than adding one, so the entry count does not grow on this line
			// when the two strings are equal.
			rootWrapper [ToolbarService.NavigateProcess (31129)] = 140;
			rootWrapper [ToolbarService.NavigateProcess (32834)] = 141;
			rootWrapper [ToolbarService.NavigateProcess (32283)] = 142;
			rootWrapper [ToolbarService.NavigateProcess (32760)] = 143;
			rootWrapper [ToolbarService.NavigateProcess (32677)] = 144;
			rootWrapper [ToolbarService.NavigateProcess (32811)] = 145;
			rootWrapper [ToolbarService.NavigateProcess (32890)] = 146;
			rootWrapper [ToolbarService.NavigateProcess (32240)] = 147;
			rootWrapper [ToolbarService.NavigateProcess (32631)] = 148;
			rootWrapper [ToolbarService.NavigateProcess (32022)] = 149;
			rootWrapper [ToolbarService.NavigateProcess (31993)] = 150;
			rootWrapper [ToolbarService.NavigateProcess (32352)] = 151;
			rootWrapper [ToolbarService.NavigateProcess (32587)] = 152;
			rootWrapper [ToolbarService.NavigateProcess (32488)] = 153;
			rootWrapper [ToolbarService.NavigateProcess (32135)] = 154;
			rootWrapper [ToolbarService.NavigateProcess (32707)] = 155;
			rootWrapper [ToolbarService.NavigateProcess (32662)] = 156;
			rootWrapper [ToolbarService.NavigateProcess (32784)] = 157;
			rootWrapper [ToolbarService.NavigateProcess (32204)] = 158;
			rootWrapper [ToolbarService.NavigateProcess (32991)] = 159;
			rootWrapper [ToolbarService.NavigateProcess (32936)] = 160;
			rootWrapper [ToolbarService.NavigateProcess (32949)] = 161;
			rootWrapper [ToolbarService.NavigateProcess (33015)] = 162;
			rootWrapper [ToolbarService.NavigateProcess (32972)] = 163;
			rootWrapper [ToolbarService.NavigateProcess (33004)] = 164;
			rootWrapper [ToolbarService.NavigateProcess (32429)] = 165;
			rootWrapper [ToolbarService.NavigateProcess (33028)] = 166;
			rootWrapper [ToolbarService.NavigateProcess (33100)] = 167;
			rootWrapper [ToolbarService.NavigateProcess (33045)] = 168;
			rootWrapper [ToolbarService.NavigateProcess (33058)] = 169;
			rootWrapper [ToolbarService.NavigateProcess (33081)] = 170;
			rootWrapper [ToolbarService.NavigateProcess (33168)] = 171;
			rootWrapper [ToolbarService.NavigateProcess (33113)] = 172;
			rootWrapper [ToolbarService.NavigateProcess (33126)] = 173;
			rootWrapper [ToolbarService.NavigateProcess (33149)] = 174;
			rootWrapper [ToolbarService.NavigateProcess (32655)] = 175;
			rootWrapper [ToolbarService.NavigateProcess (33181)] = 176;
			rootWrapper [ToolbarService.NavigateProcess (33249)] = 177;
			rootWrapper [ToolbarService.NavigateProcess (33194)] = 178;
			rootWrapper [ToolbarService.NavigateProcess (33207)] = 179;
			rootWrapper [ToolbarService.NavigateProcess (33262)] = 180;
			rootWrapper [ToolbarService.NavigateProcess (33230)] = 181;
			rootWrapper [ToolbarService.NavigateProcess (32873)] = 182;
			rootWrapper [ToolbarService.NavigateProcess (32470)] = 183;
			rootWrapper [ToolbarService.NavigateProcess (33343)] = 184;
			rootWrapper [ToolbarService.NavigateProcess (33288)] = 185;
			rootWrapper [ToolbarService.NavigateProcess (33301)] = 186;
			rootWrapper [ToolbarService.NavigateProcess (33324)] = 187;
			rootWrapper [ToolbarService.NavigateProcess (33356)] = 188;
			rootWrapper [ToolbarService.NavigateProcess (32696)] = 189;
			rootWrapper [ToolbarService.NavigateProcess (32566)] = 190;
			rootWrapper [ToolbarService.NavigateProcess (33456)] = 191;
			rootWrapper [ToolbarService.NavigateProcess (33401)] = 192;
			rootWrapper [ToolbarService.NavigateProcess (33414)] = 193;
			rootWrapper [ToolbarService.NavigateProcess (33480)] = 194;
			rootWrapper [ToolbarService.NavigateProcess (33437)] = 195;
			rootWrapper [ToolbarService.NavigateProcess (33469)] = 196;
			rootWrapper [ToolbarService.NavigateProcess (32513)] = 197;
			rootWrapper [ToolbarService.NavigateProcess (33493)] = 198;
			rootWrapper [ToolbarService.NavigateProcess (33565)] = 199;
			rootWrapper [ToolbarService.NavigateProcess (33510)] = 200;
			rootWrapper [ToolbarService.NavigateProcess (33523)] = 201;
			rootWrapper [ToolbarService.NavigateProcess (33546)] = 202;
			rootWrapper [ToolbarService.NavigateProcess (33633)] = 203;
			rootWrapper [ToolbarService.NavigateProcess (33578)] = 204;
			rootWrapper [ToolbarService.NavigateProcess (33591)] = 205;
			rootWrapper [ToolbarService.NavigateProcess (33614)] = 206;
			rootWrapper [ToolbarService.NavigateProcess (32866)] = 207;
			rootWrapper [ToolbarService.NavigateProcess (33646)] = 208;
			rootWrapper [ToolbarService.NavigateProcess (33714)] = 209;
			rootWrapper [ToolbarService.NavigateProcess (33659)] = 210;
			rootWrapper [ToolbarService.NavigateProcess (33672)] = 211;
			rootWrapper [ToolbarService.NavigateProcess (33727)] = 212;
			rootWrapper [ToolbarService.NavigateProcess (33695)] = 213;
			rootWrapper [ToolbarService.NavigateProcess (32728)] = 214;
			rootWrapper [ToolbarService.NavigateProcess (32548)] = 215;
			rootWrapper [ToolbarService.NavigateProcess (33808)] = 216;
			rootWrapper [ToolbarService.NavigateProcess (33753)] = 217;
			rootWrapper [ToolbarService.NavigateProcess (33766)] = 218;
			rootWrapper [ToolbarService.NavigateProcess (33789)] = 219;
			rootWrapper [ToolbarService.NavigateProcess (33821)] = 220;
			rootWrapper [ToolbarService.NavigateProcess (32773)] = 221;
			// Final entry, value 222, making 223 assignments in all. The dictionary therefore
			// holds at most 223 keys. If the seven 32041 calls each give one string and the two
			// 31129 calls give another, those groups collapse to one key each, leaving at most 216
			// (223 − 6 − 1).
			rootWrapper [ToolbarService.NavigateProcess (33834)] = 222;
		}
	}
}
