/*
 * Builds a string-to-integer map in the static reasonToken field. It passes a fixed series of
 * integer arguments to FunctionLayout.RegisterOutline and pairs each returned string with a
 * consecutive index from 0 to 222. BuildStub does all the work in one pass and allocates a new
 * dictionary each time it runs, so earlier contents of reasonToken are replaced, not merged.
 * Entries are written through the indexer, so a string that comes back more than once keeps only
 * its last index instead of raising an exception.
 */
namespace MivaFen.Render.Xamarin.Mac
{
	using System.Collections.Generic;

	internal partial class EditorAttribute : TemplateTree
	{
		/// <summary>
		/// Takes no input and returns nothing; its only effect is the new map left in reasonToken
		/// after 223 RegisterOutline calls and as many indexer writes. Running it again rebuilds
		/// the whole map from the start.
		/// </summary>
		private static void BuildStub()
		{
			// The new instance is assigned before any entry is written, so the map starts empty on
			// every run. Code that kept a reference to an earlier dictionary keeps seeing that
			// earlier object's entries. The default string comparer applies, so keys match
			// ordinally and case-sensitively.
			reasonToken = new Dictionary<string, int>();
			// Each line stores the string returned for one argument under the next index in
			// sequence. The index equals the position of the assignment, so inserting or removing
			// a line shifts the index of every later entry. A null return would make the indexer
			// throw ArgumentNullException and leave the map partly filled.
			reasonToken[FunctionLayout.RegisterOutline(30922)] = 0;
			reasonToken[FunctionLayout.RegisterOutline(30933)] = 1;
			reasonToken[FunctionLayout.RegisterOutline(30946)] = 2;
			reasonToken[FunctionLayout.RegisterOutline(30963)] = 3;
			reasonToken[FunctionLayout.RegisterOutline(30984)] = 4;
			reasonToken[FunctionLayout.RegisterOutline(30997)] = 5;
			reasonToken[FunctionLayout.RegisterOutline(31012)] = 6;
			// The arguments do not rise steadily; this one breaks the ascending run, as several
			// later ones do. The index still follows line order, so sorting the lines by argument
			// would change which index each string receives.
			reasonToken[FunctionLayout.RegisterOutline(31807)] = 7;
			reasonToken[FunctionLayout.RegisterOutline(31052)] = 8;
			reasonToken[FunctionLayout.RegisterOutline(31071)] = 9;
			reasonToken[FunctionLayout.RegisterOutline(31092)] = 10;
			reasonToken[FunctionLayout.RegisterOutline(31109)] = 11;
			reasonToken[FunctionLayout.RegisterOutline(31118)] = 12;
			reasonToken[FunctionLayout.RegisterOutline(31129)] = 13;
			reasonToken[FunctionLayout.RegisterOutline(31142)] = 14;
			reasonToken[FunctionLayout.RegisterOutline(31155)] = 15;
			reasonToken[FunctionLayout.RegisterOutline(31166)] = 16;
			reasonToken[FunctionLayout.RegisterOutline(31175)] = 17;
			reasonToken[FunctionLayout.RegisterOutline(31182)] = 18;
			reasonToken[FunctionLayout.RegisterOutline(31189)] = 19;
			reasonToken[FunctionLayout.RegisterOutline(31200)] = 20;
			reasonToken[FunctionLayout.RegisterOutline(31209)] = 21;
			reasonToken[FunctionLayout.RegisterOutline(31218)] = 22;
			reasonToken[FunctionLayout.RegisterOutline(31225)] = 23;
			reasonToken[FunctionLayout.RegisterOutline(31236)] = 24;
			reasonToken[FunctionLayout.RegisterOutline(31247)] = 25;
			reasonToken[FunctionLayout.RegisterOutline(31256)] = 26;
			reasonToken[FunctionLayout.RegisterOutline(31267)] = 27;
			reasonToken[FunctionLayout.RegisterOutline(31286)] = 28;
			reasonToken[FunctionLayout.RegisterOutline(31295)] = 29;
			reasonToken[FunctionLayout.RegisterOutline(31306)] = 30;
			reasonToken[FunctionLayout.RegisterOutline(31321)] = 31;
			reasonToken[FunctionLayout.RegisterOutline(31338)] = 32;
			reasonToken[FunctionLayout.RegisterOutline(31343)] = 33;
			reasonToken[FunctionLayout.RegisterOutline(31346)] = 34;
			reasonToken[FunctionLayout.RegisterOutline(31349)] = 35;
			reasonToken[FunctionLayout.RegisterOutline(31352)] = 36;
			reasonToken[FunctionLayout.RegisterOutline(31355)] = 37;
			reasonToken[FunctionLayout.RegisterOutline(31358)] = 38;
			reasonToken[FunctionLayout.RegisterOutline(31361)] = 39;
			// Arguments are not confined to one numeric range; this one is far smaller than its
			// neighbours, and it receives index 40 only because of its position.
			reasonToken[FunctionLayout.RegisterOutline(166)] = 40;
			reasonToken[FunctionLayout.RegisterOutline(31364)] = 41;
			reasonToken[FunctionLayout.RegisterOutline(31367)] = 42;
			reasonToken[FunctionLayout.RegisterOutline(31370)] = 43;
			reasonToken[FunctionLayout.RegisterOutline(31373)] = 44;
			reasonToken[FunctionLayout.RegisterOutline(31376)] = 45;
			reasonToken[FunctionLayout.RegisterOutline(31379)] = 46;
			reasonToken[FunctionLayout.RegisterOutline(31382)] = 47;
			reasonToken[FunctionLayout.RegisterOutline(31385)] = 48;
			reasonToken[FunctionLayout.RegisterOutline(31388)] = 49;
			reasonToken[FunctionLayout.RegisterOutline(31391)] = 50;
			reasonToken[FunctionLayout.RegisterOutline(31394)] = 51;
			reasonToken[FunctionLayout.RegisterOutline(31397)] = 52;
			reasonToken[FunctionLayout.RegisterOutline(31400)] = 53;
			// Another small argument among large ones; its index, 54, again comes only from line
			// order.
			reasonToken[FunctionLayout.RegisterOutline(163)] = 54;
			reasonToken[FunctionLayout.RegisterOutline(31403)] = 55;
			reasonToken[FunctionLayout.RegisterOutline(31406)] = 56;
			reasonToken[FunctionLayout.RegisterOutline(31409)] = 57;
			reasonToken[FunctionLayout.RegisterOutline(31412)] = 58;
			reasonToken[FunctionLayout.RegisterOutline(31415)] = 59;
			reasonToken[FunctionLayout.RegisterOutline(31438)] = 60;
			reasonToken[FunctionLayout.RegisterOutline(31457)] = 61;
			reasonToken[FunctionLayout.RegisterOutline(31482)] = 62;
			reasonToken[FunctionLayout.RegisterOutline(31505)] = 63;
			reasonToken[FunctionLayout.RegisterOutline(32229)] = 64;
			reasonToken[FunctionLayout.RegisterOutline(31545)] = 65;
			reasonToken[FunctionLayout.RegisterOutline(31548)] = 66;
			reasonToken[FunctionLayout.RegisterOutline(31551)] = 67;
			reasonToken[FunctionLayout.RegisterOutline(31554)] = 68;
			reasonToken[FunctionLayout.RegisterOutline(31557)] = 69;
			reasonToken[FunctionLayout.RegisterOutline(31560)] = 70;
			reasonToken[FunctionLayout.RegisterOutline(31563)] = 71;
			reasonToken[FunctionLayout.RegisterOutline(31566)] = 72;
			reasonToken[FunctionLayout.RegisterOutline(31569)] = 73;
			reasonToken[FunctionLayout.RegisterOutline(31572)] = 74;
			reasonToken[FunctionLayout.RegisterOutline(31575)] = 75;
			reasonToken[FunctionLayout.RegisterOutline(31578)] = 76;
			reasonToken[FunctionLayout.RegisterOutline(31581)] = 77;
			reasonToken[FunctionLayout.RegisterOutline(31584)] = 78;
			reasonToken[FunctionLayout.RegisterOutline(31587)] = 79;
			reasonToken[FunctionLayout.RegisterOutline(31590)] = 80;
			reasonToken[FunctionLayout.RegisterOutline(31593)] = 81;
			reasonToken[FunctionLayout.RegisterOutline(31596)] = 82;
			reasonToken[FunctionLayout.RegisterOutline(31599)] = 83;
			reasonToken[FunctionLayout.RegisterOutline(31602)] = 84;
			reasonToken[FunctionLayout.RegisterOutline(31605)] = 85;
			reasonToken[FunctionLayout.RegisterOutline(31608)] = 86;
			reasonToken[FunctionLayout.RegisterOutline(31611)] = 87;
			reasonToken[FunctionLayout.RegisterOutline(31614)] = 88;
			reasonToken[FunctionLayout.RegisterOutline(31617)] = 89;
			reasonToken[FunctionLayout.RegisterOutline(31620)] = 90;
			reasonToken[FunctionLayout.RegisterOutline(31623)] = 91;
			reasonToken[FunctionLayout.RegisterOutline(31642)] = 92;
			reasonToken[FunctionLayout.RegisterOutline(31649)] = 93;
			reasonToken[FunctionLayout.RegisterOutline(31670)] = 94;
			// The argument 32041 first appears here with index 95 and is passed again for indexes
			// 97, 109, 111, 112, 117 and 125. If RegisterOutline returns the same string each
			// time, the indexer overwrites instead of throwing. That key then ends up holding 125,
			// the last write, and indexes 95, 97, 109, 111, 112 and 117 have no key of their own.
			reasonToken[FunctionLayout.RegisterOutline(32041)] = 95;
			reasonToken[FunctionLayout.RegisterOutline(38015)] = 96;
			// This is the second use of 32041; under the same-string condition this write replaces
			// 95 with 97.
			reasonToken[FunctionLayout.RegisterOutline(32041)] = 97;
			reasonToken[FunctionLayout.RegisterOutline(32054)] = 98;
			reasonToken[FunctionLayout.RegisterOutline(31762)] = 99;
			reasonToken[FunctionLayout.RegisterOutline(32083)] = 100;
			reasonToken[FunctionLayout.RegisterOutline(32164)] = 101;
			reasonToken[FunctionLayout.RegisterOutline(31961)] = 102;
			reasonToken[FunctionLayout.RegisterOutline(31974)] = 103;
			reasonToken[FunctionLayout.RegisterOutline(32251)] = 104;
			reasonToken[FunctionLayout.RegisterOutline(32181)] = 105;
			reasonToken[FunctionLayout.RegisterOutline(33275)] = 106;
			reasonToken[FunctionLayout.RegisterOutline(31882)] = 107;
			reasonToken[FunctionLayout.RegisterOutline(32483)] = 108;
			reasonToken[FunctionLayout.RegisterOutline(32041)] = 109;
			reasonToken[FunctionLayout.RegisterOutline(33388)] = 110;
			// Two consecutive writes with 32041 follow; if the strings match, the value moves to
			// 111 and then straight to 112.
			reasonToken[FunctionLayout.RegisterOutline(32041)] = 111;
			reasonToken[FunctionLayout.RegisterOutline(32041)] = 112;
			reasonToken[FunctionLayout.RegisterOutline(31526)] = 113;
			reasonToken[FunctionLayout.RegisterOutline(31031)] = 114;
			reasonToken[FunctionLayout.RegisterOutline(31830)] = 115;
			reasonToken[FunctionLayout.RegisterOutline(32108)] = 116;
			// This is the sixth use of 32041; if the strings match, 117 replaces 112 here and is
			// itself replaced later.
			reasonToken[FunctionLayout.RegisterOutline(32041)] = 117;
			reasonToken[FunctionLayout.RegisterOutline(31948)] = 118;
			reasonToken[FunctionLayout.RegisterOutline(32416)] = 119;
			reasonToken[FunctionLayout.RegisterOutline(32272)] = 120;
			reasonToken[FunctionLayout.RegisterOutline(32636)] = 121;
			reasonToken[FunctionLayout.RegisterOutline(33740)] = 122;
			reasonToken[FunctionLayout.RegisterOutline(31909)] = 123;
			reasonToken[FunctionLayout.RegisterOutline(32561)] = 124;
			// This is the last use of 32041; later writes win, so this index is the one the key
			// keeps when the returned strings match.
			reasonToken[FunctionLayout.RegisterOutline(32041)] = 125;
			reasonToken[FunctionLayout.RegisterOutline(33853)] = 126;
			reasonToken[FunctionLayout.RegisterOutline(33369)] = 127;
			reasonToken[FunctionLayout.RegisterOutline(31691)] = 128;
			reasonToken[FunctionLayout.RegisterOutline(31712)] = 129;
			reasonToken[FunctionLayout.RegisterOutline(31721)] = 130;
			reasonToken[FunctionLayout.RegisterOutline(31790)] = 131;
			reasonToken[FunctionLayout.RegisterOutline(31755)] = 132;
			reasonToken[FunctionLayout.RegisterOutline(32741)] = 133;
			reasonToken[FunctionLayout.RegisterOutline(31775)] = 134;
			reasonToken[FunctionLayout.RegisterOutline(32326)] = 135;
			reasonToken[FunctionLayout.RegisterOutline(32917)] = 136;
			reasonToken[FunctionLayout.RegisterOutline(32434)] = 137;
			reasonToken[FunctionLayout.RegisterOutline(31855)] = 138;
			reasonToken[FunctionLayout.RegisterOutline(32610)] = 139;
			// The argument 31129 was already passed for index 13. If the same string comes back,
			// this write moves that key to 140, and index 13 no longer has a key that maps to it.
			reasonToken[FunctionLayout.RegisterOutline(31129)] = 140;
			reasonToken[FunctionLayout.RegisterOutline(32834)] = 141;
			reasonToken[FunctionLayout.RegisterOutline(32283)] = 142;
			reasonToken[FunctionLayout.RegisterOutline(32760)] = 143;
			reasonToken[FunctionLayout.RegisterOutline(32677)] = 144;
			reasonToken[FunctionLayout.RegisterOutline(32811)] = 145;
			reasonToken[FunctionLayout.RegisterOutline(32890)] = 146;
			reasonToken[FunctionLayout.RegisterOutline(32240)] = 147;
			reasonToken[FunctionLayout.RegisterOutline(32631)] = 148;
			reasonToken[FunctionLayout.RegisterOutline(32022)] = 149;
			reasonToken[FunctionLayout.RegisterOutline(31993)] = 150;
			reasonToken[FunctionLayout.RegisterOutline(32352)] = 151;
			reasonToken[FunctionLayout.RegisterOutline(32587)] = 152;
			reasonToken[FunctionLayout.RegisterOutline(32488)] = 153;
			reasonToken[FunctionLayout.RegisterOutline(32135)] = 154;
			reasonToken[FunctionLayout.RegisterOutline(32707)] = 155;
			reasonToken[FunctionLayout.RegisterOutline(32662)] = 156;
			reasonToken[FunctionLayout.RegisterOutline(32784)] = 157;
			reasonToken[FunctionLayout.RegisterOutline(32204)] = 158;
			reasonToken[FunctionLayout.RegisterOutline(32991)] = 159;
			reasonToken[FunctionLayout.RegisterOutline(32936)] = 160;
			reasonToken[FunctionLayout.RegisterOutline(32949)] = 161;
			reasonToken[FunctionLayout.RegisterOutline(33015)] = 162;
			reasonToken[FunctionLayout.RegisterOutline(32972)] = 163;
			reasonToken[FunctionLayout.RegisterOutline(33004)] = 164;
			reasonToken[FunctionLayout.RegisterOutline(32429)] = 165;
			reasonToken[FunctionLayout.RegisterOutline(33028)] = 166;
			reasonToken[FunctionLayout.RegisterOutline(33100)] = 167;
			reasonToken[FunctionLayout.RegisterOutline(33045)] = 168;
			reasonToken[FunctionLayout.RegisterOutline(33058)] = 169;
			reasonToken[FunctionLayout.RegisterOutline(33081)] = 170;
			reasonToken[FunctionLayout.RegisterOutline(33168)] = 171;
			reasonToken[FunctionLayout.RegisterOutline(33113)] = 172;
			reasonToken[FunctionLayout.RegisterOutline(33126)] = 173;
			reasonToken[FunctionLayout.RegisterOutline(33149)] = 174;
			reasonToken[FunctionLayout.RegisterOutline(32655)] = 175;
			reasonToken[FunctionLayout.RegisterOutline(33181)] = 176;
			reasonToken[FunctionLayout.RegisterOutline(33249)] = 177;
			reasonToken[FunctionLayout.RegisterOutline(33194)] = 178;
			reasonToken[FunctionLayout.RegisterOutline(33207)] = 179;
			reasonToken[FunctionLayout.RegisterOutline(33262)] = 180;
			reasonToken[FunctionLayout.RegisterOutline(33230)] = 181;
			reasonToken[FunctionLayout.RegisterOutline(32873)] = 182;
			reasonToken[FunctionLayout.RegisterOutline(32470)] = 183;
			reasonToken[FunctionLayout.RegisterOutline(33343)] = 184;
			reasonToken[FunctionLayout.RegisterOutline(33288)] = 185;
			reasonToken[FunctionLayout.RegisterOutline(33301)] = 186;
			reasonToken[FunctionLayout.RegisterOutline(33324)] = 187;
			reasonToken[FunctionLayout.RegisterOutline(33356)] = 188;
			reasonToken[FunctionLayout.RegisterOutline(32696)] = 189;
			reasonToken[FunctionLayout.RegisterOutline(32566)] = 190;
			reasonToken[FunctionLayout.RegisterOutline(33456)] = 191;
			reasonToken[FunctionLayout.RegisterOutline(33401)] = 192;
			reasonToken[FunctionLayout.RegisterOutline(33414)] = 193;
			reasonToken[FunctionLayout.RegisterOutline(33480)] = 194;
			reasonToken[FunctionLayout.RegisterOutline(33437)] = 195;
			reasonToken[FunctionLayout.RegisterOutline(33469)] = 196;
			reasonToken[FunctionLayout.RegisterOutline(32513)] = 197;
			reasonToken[FunctionLayout.RegisterOutline(33493)] = 198;
			reasonToken[FunctionLayout.RegisterOutline(33565)] = 199;
			reasonToken[FunctionLayout.RegisterOutline(33510)] = 200;
			reasonToken[FunctionLayout.RegisterOutline(33523)] = 201;
			reasonToken[FunctionLayout.RegisterOutline(33546)] = 202;
			reasonToken[FunctionLayout.RegisterOutline(33633)] = 203;
			reasonToken[FunctionLayout.RegisterOutline(33578)] = 204;
			reasonToken[FunctionLayout.RegisterOutline(33591)] = 205;
			reasonToken[FunctionLayout.RegisterOutline(33614)] = 206;
			reasonToken[FunctionLayout.RegisterOutline(32866)] = 207;
			reasonToken[FunctionLayout.RegisterOutline(33646)] = 208;
			reasonToken[FunctionLayout.RegisterOutline(33714)] = 209;
			reasonToken[FunctionLayout.RegisterOutline(33659)] = 210;
			reasonToken[FunctionLayout.RegisterOutline(33672)] = 211;
			reasonToken[FunctionLayout.RegisterOutline(33727)] = 212;
			reasonToken[FunctionLayout.RegisterOutline(33695)] = 213;
			reasonToken[FunctionLayout.RegisterOutline(32728)] = 214;
			reasonToken[FunctionLayout.RegisterOutline(32548)] = 215;
			reasonToken[FunctionLayout.RegisterOutline(33808)] = 216;
			reasonToken[FunctionLayout.RegisterOutline(33753)] = 217;
			reasonToken[FunctionLayout.RegisterOutline(33766)] = 218;
			reasonToken[FunctionLayout.RegisterOutline(33789)] = 219;
			reasonToken[FunctionLayout.RegisterOutline(33821)] = 220;
			reasonToken[FunctionLayout.RegisterOutline(32773)] = 221;
			// This is the final entry. The map holds at most 223 keys and fewer whenever repeated
			// strings collapse into one entry. Count can therefore be smaller than 223 even though
			// the highest index stored is 222.
			reasonToken[FunctionLayout.RegisterOutline(33834)] = 222;
		}
	}
}
