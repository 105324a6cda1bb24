/*
 * Builds a static table that maps strings to integers. Each of 223 numeric ids is passed to
 * StoreLoader.SelectSymbol, and the string it returns is paired with a consecutive integer from 0
 * to 222. ViewBuilder makes one straight pass with no branching, so the result depends only on the
 * strings SelectSymbol returns and on the order of the assignments. The indexer setter overwrites,
 * so a string that comes back more than once keeps the integer from its last assignment. That
 * makes the sequence order part of the table's meaning. The table lives in a static field, so the
 * whole class sees whatever the latest call built.
 */
using System.Runtime.CompilerServices;

namespace MivaFen.Render.Xamarin.Android
{
internal partial class AssistantInfo : Menu
{
	/// <summary>
	/// Rebuilds the table from scratch on every call. A fresh Dictionary replaces the previous
	/// reference, so nothing added to the old instance carries over. Repeated calls give the same
	/// content as long as SelectSymbol returns the same string for the same id. It takes no input
	/// and returns nothing; its only effect is the new value of the static field.
	/// </summary>
	private static void ViewBuilder()
	{
		// The dictionary uses the default string comparer, so lookups are ordinal and
		// case-sensitive: a string that differs from a resolved symbol only in letter case will
		// not be found. The field is assigned before any entry is added, so it refers to an empty
		// table until the statements below finish.
		rootKeywords = new System.Collections.Generic.Dictionary<string, int>();
		// Each statement uses the indexer setter rather than Add, so a repeated key replaces its
		// earlier value instead of throwing ArgumentException. A null string from SelectSymbol
		// would make the setter throw ArgumentNullException and leave the table partly filled. The
		// integer on the right is the statement's 0-based position in the sequence.
		rootKeywords[StoreLoader.SelectSymbol(30922)] = 0;
		rootKeywords[StoreLoader.SelectSymbol(30933)] = 1;
		rootKeywords[StoreLoader.SelectSymbol(30946)] = 2;
		rootKeywords[StoreLoader.SelectSymbol(30963)] = 3;
		rootKeywords[StoreLoader.SelectSymbol(30984)] = 4;
		rootKeywords[StoreLoader.SelectSymbol(30997)] = 5;
		rootKeywords[StoreLoader.SelectSymbol(31012)] = 6;
		rootKeywords[StoreLoader.SelectSymbol(31807)] = 7;
		rootKeywords[StoreLoader.SelectSymbol(31052)] = 8;
		rootKeywords[StoreLoader.SelectSymbol(31071)] = 9;
		rootKeywords[StoreLoader.SelectSymbol(31092)] = 10;
		// Values rise by exactly one per statement with no gaps in the source: this is the twelfth
		// assignment, so it stores 11.
		rootKeywords[StoreLoader.SelectSymbol(31109)] = 11;
		rootKeywords[StoreLoader.SelectSymbol(31118)] = 12;
		// Id 31129 is resolved again much further down and paired with 140 there. If SelectSymbol
		// returns the same string both times, that later statement replaces this 13, and no key
		// maps to 13 in the finished table.
		rootKeywords[StoreLoader.SelectSymbol(31129)] = 13;
		rootKeywords[StoreLoader.SelectSymbol(31142)] = 14;
		rootKeywords[StoreLoader.SelectSymbol(31155)] = 15;
		rootKeywords[StoreLoader.SelectSymbol(31166)] = 16;
		rootKeywords[StoreLoader.SelectSymbol(31175)] = 17;
		rootKeywords[StoreLoader.SelectSymbol(31182)] = 18;
		rootKeywords[StoreLoader.SelectSymbol(31189)] = 19;
		rootKeywords[StoreLoader.SelectSymbol(31200)] = 20;
		rootKeywords[StoreLoader.SelectSymbol(31209)] = 21;
		rootKeywords[StoreLoader.SelectSymbol(31218)] = 22;
		rootKeywords[StoreLoader.SelectSymbol(31225)] = 23;
		rootKeywords[StoreLoader.SelectSymbol(31236)] = 24;
		rootKeywords[StoreLoader.SelectSymbol(31247)] = 25;
		rootKeywords[StoreLoader.SelectSymbol(31256)] = 26;
		rootKeywords[StoreLoader.SelectSymbol(31267)] = 27;
		rootKeywords[StoreLoader.SelectSymbol(31286)] = 28;
		rootKeywords[StoreLoader.SelectSymbol(31295)] = 29;
		rootKeywords[StoreLoader.SelectSymbol(31306)] = 30;
		rootKeywords[StoreLoader.SelectSymbol(31321)] = 31;
		rootKeywords[StoreLoader.SelectSymbol(31338)] = 32;
		rootKeywords[StoreLoader.SelectSymbol(31343)] = 33;
		rootKeywords[StoreLoader.SelectSymbol(31346)] = 34;
		rootKeywords[StoreLoader.SelectSymbol(31349)] = 35;
		rootKeywords[StoreLoader.SelectSymbol(31352)] = 36;
		rootKeywords[StoreLoader.SelectSymbol(31355)] = 37;
		rootKeywords[StoreLoader.SelectSymbol(31358)] = 38;
		rootKeywords[StoreLoader.SelectSymbol(31361)] = 39;
		rootKeywords[StoreLoader.SelectSymbol(166)] = 40;
		rootKeywords[StoreLoader.SelectSymbol(31364)] = 41;
		rootKeywords[StoreLoader.SelectSymbol(31367)] = 42;
		rootKeywords[StoreLoader.SelectSymbol(31370)] = 43;
		rootKeywords[StoreLoader.SelectSymbol(31373)] = 44;
		rootKeywords[StoreLoader.SelectSymbol(31376)] = 45;
		rootKeywords[StoreLoader.SelectSymbol(31379)] = 46;
		rootKeywords[StoreLoader.SelectSymbol(31382)] = 47;
		rootKeywords[StoreLoader.SelectSymbol(31385)] = 48;
		rootKeywords[StoreLoader.SelectSymbol(31388)] = 49;
		rootKeywords[StoreLoader.SelectSymbol(31391)] = 50;
		rootKeywords[StoreLoader.SelectSymbol(31394)] = 51;
		rootKeywords[StoreLoader.SelectSymbol(31397)] = 52;
		rootKeywords[StoreLoader.SelectSymbol(31400)] = 53;
		rootKeywords[StoreLoader.SelectSymbol(163)] = 54;
		rootKeywords[StoreLoader.SelectSymbol(31403)] = 55;
		rootKeywords[StoreLoader.SelectSymbol(31406)] = 56;
		rootKeywords[StoreLoader.SelectSymbol(31409)] = 57;
		rootKeywords[StoreLoader.SelectSymbol(31412)] = 58;
		rootKeywords[StoreLoader.SelectSymbol(31415)] = 59;
		rootKeywords[StoreLoader.SelectSymbol(31438)] = 60;
		rootKeywords[StoreLoader.SelectSymbol(31457)] = 61;
		rootKeywords[StoreLoader.SelectSymbol(31482)] = 62;
		rootKeywords[StoreLoader.SelectSymbol(31505)] = 63;
		// The integer follows the statement's position, not the size of the id: here a larger id
		// sits among smaller ones and still gets the next value in sequence, 64.
		rootKeywords[StoreLoader.SelectSymbol(32229)] = 64;
		rootKeywords[StoreLoader.SelectSymbol(31545)] = 65;
		rootKeywords[StoreLoader.SelectSymbol(31548)] = 66;
		rootKeywords[StoreLoader.SelectSymbol(31551)] = 67;
		rootKeywords[StoreLoader.SelectSymbol(31554)] = 68;
		rootKeywords[StoreLoader.SelectSymbol(31557)] = 69;
		rootKeywords[StoreLoader.SelectSymbol(31560)] = 70;
		rootKeywords[StoreLoader.SelectSymbol(31563)] = 71;
		rootKeywords[StoreLoader.SelectSymbol(31566)] = 72;
		rootKeywords[StoreLoader.SelectSymbol(31569)] = 73;
		rootKeywords[StoreLoader.SelectSymbol(31572)] = 74;
		rootKeywords[StoreLoader.SelectSymbol(31575)] = 75;
		rootKeywords[StoreLoader.SelectSymbol(31578)] = 76;
		rootKeywords[StoreLoader.SelectSymbol(31581)] = 77;
		rootKeywords[StoreLoader.SelectSymbol(31584)] = 78;
		rootKeywords[StoreLoader.SelectSymbol(31587)] = 79;
		rootKeywords[StoreLoader.SelectSymbol(31590)] = 80;
		rootKeywords[StoreLoader.SelectSymbol(31593)] = 81;
		rootKeywords[StoreLoader.SelectSymbol(31596)] = 82;
		rootKeywords[StoreLoader.SelectSymbol(31599)] = 83;
		rootKeywords[StoreLoader.SelectSymbol(31602)] = 84;
		rootKeywords[StoreLoader.SelectSymbol(31605)] = 85;
		rootKeywords[StoreLoader.SelectSymbol(31608)] = 86;
		rootKeywords[StoreLoader.SelectSymbol(31611)] = 87;
		rootKeywords[StoreLoader.SelectSymbol(31614)] = 88;
		rootKeywords[StoreLoader.SelectSymbol(31617)] = 89;
		rootKeywords[StoreLoader.SelectSymbol(31620)] = 90;
		rootKeywords[StoreLoader.SelectSymbol(31623)] = 91;
		rootKeywords[StoreLoader.SelectSymbol(31642)] = 92;
		rootKeywords[StoreLoader.SelectSymbol(31649)] = 93;
		rootKeywords[StoreLoader.SelectSymbol(31670)] = 94;
		// First of seven statements that pass id 32041, here paired with 95. If SelectSymbol is
		// consistent, the same key is rewritten with 97, 109, 111, 112, 117 and finally 125. Only
		// 125 survives for it, and the six earlier values never appear in the table.
		rootKeywords[StoreLoader.SelectSymbol(32041)] = 95;
		rootKeywords[StoreLoader.SelectSymbol(38015)] = 96;
		// Second pass of 32041; the 96 stored just above under a different id is untouched, while
		// this 97 replaces the 95 written two statements earlier.
		rootKeywords[StoreLoader.SelectSymbol(32041)] = 97;
		rootKeywords[StoreLoader.SelectSymbol(32054)] = 98;
		rootKeywords[StoreLoader.SelectSymbol(31762)] = 99;
		rootKeywords[StoreLoader.SelectSymbol(32083)] = 100;
		rootKeywords[StoreLoader.SelectSymbol(32164)] = 101;
		rootKeywords[StoreLoader.SelectSymbol(31961)] = 102;
		rootKeywords[StoreLoader.SelectSymbol(31974)] = 103;
		rootKeywords[StoreLoader.SelectSymbol(32251)] = 104;
		rootKeywords[StoreLoader.SelectSymbol(32181)] = 105;
		rootKeywords[StoreLoader.SelectSymbol(33275)] = 106;
		rootKeywords[StoreLoader.SelectSymbol(31882)] = 107;
		rootKeywords[StoreLoader.SelectSymbol(32483)] = 108;
		// Third use of 32041. Like the others in this run, it is overwritten later, so 109 does
		// not survive as a value.
		rootKeywords[StoreLoader.SelectSymbol(32041)] = 109;
		rootKeywords[StoreLoader.SelectSymbol(33388)] = 110;
		rootKeywords[StoreLoader.SelectSymbol(32041)] = 111;
		rootKeywords[StoreLoader.SelectSymbol(32041)] = 112;
		rootKeywords[StoreLoader.SelectSymbol(31526)] = 113;
		rootKeywords[StoreLoader.SelectSymbol(31031)] = 114;
		rootKeywords[StoreLoader.SelectSymbol(31830)] = 115;
		rootKeywords[StoreLoader.SelectSymbol(32108)] = 116;
		rootKeywords[StoreLoader.SelectSymbol(32041)] = 117;
		rootKeywords[StoreLoader.SelectSymbol(31948)] = 118;
		rootKeywords[StoreLoader.SelectSymbol(32416)] = 119;
		rootKeywords[StoreLoader.SelectSymbol(32272)] = 120;
		rootKeywords[StoreLoader.SelectSymbol(32636)] = 121;
		rootKeywords[StoreLoader.SelectSymbol(33740)] = 122;
		rootKeywords[StoreLoader.SelectSymbol(31909)] = 123;
		rootKeywords[StoreLoader.SelectSymbol(32561)] = 124;
		// Last use of id 32041, so 125 is the value that key keeps once the method returns. Moving
		// or deleting this line changes which integer lookups of that key yield.
		rootKeywords[StoreLoader.SelectSymbol(32041)] = 125;
		rootKeywords[StoreLoader.SelectSymbol(33853)] = 126;
		rootKeywords[StoreLoader.SelectSymbol(33369)] = 127;
		rootKeywords[StoreLoader.SelectSymbol(31691)] = 128;
		rootKeywords[StoreLoader.SelectSymbol(31712)] = 129;
		rootKeywords[StoreLoader.SelectSymbol(31721)] = 130;
		rootKeywords[StoreLoader.SelectSymbol(31790)] = 131;
		rootKeywords[StoreLoader.SelectSymbol(31755)] = 132;
		rootKeywords[StoreLoader.SelectSymbol(32741)] = 133;
		rootKeywords[StoreLoader.SelectSymbol(31775)] = 134;
		rootKeywords[StoreLoader.SelectSymbol(32326)] = 135;
		rootKeywords[StoreLoader.SelectSymbol(32917)] = 136;
		rootKeywords[StoreLoader.SelectSymbol(32434)] = 137;
		rootKeywords[StoreLoader.SelectSymbol(31855)] = 138;
		rootKeywords[StoreLoader.SelectSymbol(32610)] = 139;
		// Second use of id 31129. Because it comes after the statement that stored 13, the key
		// ends up mapped to 140; swapping the two lines would reverse that outcome.
		rootKeywords[StoreLoader.SelectSymbol(31129)] = 140;
		rootKeywords[StoreLoader.SelectSymbol(32834)] = 141;
		rootKeywords[StoreLoader.SelectSymbol(32283)] = 142;
		rootKeywords[StoreLoader.SelectSymbol(32760)] = 143;
		rootKeywords[StoreLoader.SelectSymbol(32677)] = 144;
		rootKeywords[StoreLoader.SelectSymbol(32811)] = 145;
		rootKeywords[StoreLoader.SelectSymbol(32890)] = 146;
		rootKeywords[StoreLoader.SelectSymbol(32240)] = 147;
		rootKeywords[StoreLoader.SelectSymbol(32631)] = 148;
		rootKeywords[StoreLoader.SelectSymbol(32022)] = 149;
		rootKeywords[StoreLoader.SelectSymbol(31993)] = 150;
		rootKeywords[StoreLoader.SelectSymbol(32352)] = 151;
		rootKeywords[StoreLoader.SelectSymbol(32587)] = 152;
		rootKeywords[StoreLoader.SelectSymbol(32488)] = 153;
		rootKeywords[StoreLoader.SelectSymbol(32135)] = 154;
		rootKeywords[StoreLoader.SelectSymbol(32707)] = 155;
		rootKeywords[StoreLoader.SelectSymbol(32662)] = 156;
		rootKeywords[StoreLoader.SelectSymbol(32784)] = 157;
		rootKeywords[StoreLoader.SelectSymbol(32204)] = 158;
		rootKeywords[StoreLoader.SelectSymbol(32991)] = 159;
		rootKeywords[StoreLoader.SelectSymbol(32936)] = 160;
		rootKeywords[StoreLoader.SelectSymbol(32949)] = 161;
		rootKeywords[StoreLoader.SelectSymbol(33015)] = 162;
		rootKeywords[StoreLoader.SelectSymbol(32972)] = 163;
		rootKeywords[StoreLoader.SelectSymbol(33004)] = 164;
		rootKeywords[StoreLoader.SelectSymbol(32429)] = 165;
		rootKeywords[StoreLoader.SelectSymbol(33028)] = 166;
		rootKeywords[StoreLoader.SelectSymbol(33100)] = 167;
		rootKeywords[StoreLoader.SelectSymbol(33045)] = 168;
		rootKeywords[StoreLoader.SelectSymbol(33058)] = 169;
		rootKeywords[StoreLoader.SelectSymbol(33081)] = 170;
		rootKeywords[StoreLoader.SelectSymbol(33168)] = 171;
		rootKeywords[StoreLoader.SelectSymbol(33113)] = 172;
		rootKeywords[StoreLoader.SelectSymbol(33126)] = 173;
		rootKeywords[StoreLoader.SelectSymbol(33149)] = 174;
		rootKeywords[StoreLoader.SelectSymbol(32655)] = 175;
		rootKeywords[StoreLoader.SelectSymbol(33181)] = 176;
		rootKeywords[StoreLoader.SelectSymbol(33249)] = 177;
		rootKeywords[StoreLoader.SelectSymbol(33194)] = 178;
		rootKeywords[StoreLoader.SelectSymbol(33207)] = 179;
		rootKeywords[StoreLoader.SelectSymbol(33262)] = 180;
		rootKeywords[StoreLoader.SelectSymbol(33230)] = 181;
		rootKeywords[StoreLoader.SelectSymbol(32873)] = 182;
		rootKeywords[StoreLoader.SelectSymbol(32470)] = 183;
		rootKeywords[StoreLoader.SelectSymbol(33343)] = 184;
		rootKeywords[StoreLoader.SelectSymbol(33288)] = 185;
		rootKeywords[StoreLoader.SelectSymbol(33301)] = 186;
		rootKeywords[StoreLoader.SelectSymbol(33324)] = 187;
		rootKeywords[StoreLoader.SelectSymbol(33356)] = 188;
		rootKeywords[StoreLoader.SelectSymbol(32696)] = 189;
		rootKeywords[StoreLoader.SelectSymbol(32566)] = 190;
		rootKeywords[StoreLoader.SelectSymbol(33456)] = 191;
		rootKeywords[StoreLoader.SelectSymbol(33401)] = 192;
		rootKeywords[StoreLoader.SelectSymbol(33414)] = 193;
		rootKeywords[StoreLoader.SelectSymbol(33480)] = 194;
		rootKeywords[StoreLoader.SelectSymbol(33437)] = 195;
		rootKeywords[StoreLoader.SelectSymbol(33469)] = 196;
		rootKeywords[StoreLoader.SelectSymbol(32513)] = 197;
		rootKeywords[StoreLoader.SelectSymbol(33493)] = 198;
		rootKeywords[StoreLoader.SelectSymbol(33565)] = 199;
		rootKeywords[StoreLoader.SelectSymbol(33510)] = 200;
		rootKeywords[StoreLoader.SelectSymbol(33523)] = 201;
		rootKeywords[StoreLoader.SelectSymbol(33546)] = 202;
		rootKeywords[StoreLoader.SelectSymbol(33633)] = 203;
		rootKeywords[StoreLoader.SelectSymbol(33578)] = 204;
		rootKeywords[StoreLoader.SelectSymbol(33591)] = 205;
		rootKeywords[StoreLoader.SelectSymbol(33614)] = 206;
		rootKeywords[StoreLoader.SelectSymbol(32866)] = 207;
		rootKeywords[StoreLoader.SelectSymbol(33646)] = 208;
		rootKeywords[StoreLoader.SelectSymbol(33714)] = 209;
		rootKeywords[StoreLoader.SelectSymbol(33659)] = 210;
		rootKeywords[StoreLoader.SelectSymbol(33672)] = 211;
		rootKeywords[StoreLoader.SelectSymbol(33727)] = 212;
		rootKeywords[StoreLoader.SelectSymbol(33695)] = 213;
		rootKeywords[StoreLoader.SelectSymbol(32728)] = 214;
		rootKeywords[StoreLoader.SelectSymbol(32548)] = 215;
		rootKeywords[StoreLoader.SelectSymbol(33808)] = 216;
		rootKeywords[StoreLoader.SelectSymbol(33753)] = 217;
		rootKeywords[StoreLoader.SelectSymbol(33766)] = 218;
		rootKeywords[StoreLoader.SelectSymbol(33789)] = 219;
		rootKeywords[StoreLoader.SelectSymbol(33821)] = 220;
		rootKeywords[StoreLoader.SelectSymbol(32773)] = 221;
		// The final assignment stores the highest value, 222. Some ids recur, so the dictionary
		// holds fewer than 223 entries whenever those repeats resolve to identical strings. Count
		// therefore need not equal the highest value plus one, and some integers between 0 and 222
		// have no key.
		rootKeywords[StoreLoader.SelectSymbol(33834)] = 222;
	}
}

}
