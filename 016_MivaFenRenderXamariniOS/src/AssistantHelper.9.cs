/*
 * Builds a fresh string-to-number lookup table and stores it in the class's static field
 * valuesHeader. Each key is the string that CommandResolver.ShowVector returns for a numeric
 * argument, and the values run from 0 to 222 in the order the assignments are written. The table
 * is filled through the indexer, so a key that comes up again does not throw; its later number
 * replaces the earlier one. Nothing else happens here. The method only builds the table and
 * returns nothing, so readers must go through valuesHeader after it has run.
 */
using System.Collections.Generic;
namespace MivaFen.Render.Xamarin.iOS
{
	internal partial class AssistantHelper : EmulatorDictionary
	{
		/// <summary>
		/// Being private and static, this can be called only from code inside AssistantHelper,
		/// including its other partial files. Each call runs all 223 assignments again and throws
		/// away the previous table. No earlier state affects the result, so calling it twice gives
		/// the same mapping as calling it once, as long as ShowVector keeps returning the same
		/// strings.
		/// </summary>
		private static void CopyWindow()
		{
			// The field is pointed at the new, empty dictionary before any key is added. Code that
			// reads valuesHeader while this method runs would therefore see a partly filled table.
			// Any code still holding the dictionary from an earlier call keeps that old object
			// unchanged. The default string comparer is used, so lookups are ordinal and
			// case-sensitive.
			valuesHeader = new Dictionary<string, int>();
			// Every line below follows one pattern: the indexer adds the key, or overwrites it if
			// it is already present. The indexer throws ArgumentNullException only if ShowVector
			// returns null. The value is the position of the line in the list, so the first key
			// maps to 0.
			valuesHeader[CommandResolver.ShowVector(30922)] = 0;
			valuesHeader[CommandResolver.ShowVector(30933)] = 1;
			valuesHeader[CommandResolver.ShowVector(30946)] = 2;
			valuesHeader[CommandResolver.ShowVector(30963)] = 3;
			valuesHeader[CommandResolver.ShowVector(30984)] = 4;
			valuesHeader[CommandResolver.ShowVector(30997)] = 5;
			valuesHeader[CommandResolver.ShowVector(31012)] = 6;
			// The arguments are not in sorted order, and some jump far out of the surrounding
			// sequence, as here and at 40, 54 and 64. Each number is therefore tied only to its
			// own value, not to its neighbours. To move an entry, change its argument and its
			// value together.
			valuesHeader[CommandResolver.ShowVector(31807)] = 7;
			valuesHeader[CommandResolver.ShowVector(31052)] = 8;
			valuesHeader[CommandResolver.ShowVector(31071)] = 9;
			valuesHeader[CommandResolver.ShowVector(31092)] = 10;
			valuesHeader[CommandResolver.ShowVector(31109)] = 11;
			valuesHeader[CommandResolver.ShowVector(31118)] = 12;
			valuesHeader[CommandResolver.ShowVector(31129)] = 13;
			valuesHeader[CommandResolver.ShowVector(31142)] = 14;
			valuesHeader[CommandResolver.ShowVector(31155)] = 15;
			valuesHeader[CommandResolver.ShowVector(31166)] = 16;
			valuesHeader[CommandResolver.ShowVector(31175)] = 17;
			valuesHeader[CommandResolver.ShowVector(31182)] = 18;
			valuesHeader[CommandResolver.ShowVector(31189)] = 19;
			valuesHeader[CommandResolver.ShowVector(31200)] = 20;
			valuesHeader[CommandResolver.ShowVector(31209)] = 21;
			valuesHeader[CommandResolver.ShowVector(31218)] = 22;
			valuesHeader[CommandResolver.ShowVector(31225)] = 23;
			valuesHeader[CommandResolver.ShowVector(31236)] = 24;
			valuesHeader[CommandResolver.ShowVector(31247)] = 25;
			valuesHeader[CommandResolver.ShowVector(31256)] = 26;
			valuesHeader[CommandResolver.ShowVector(31267)] = 27;
			valuesHeader[CommandResolver.ShowVector(31286)] = 28;
			valuesHeader[CommandResolver.ShowVector(31295)] = 29;
			valuesHeader[CommandResolver.ShowVector(31306)] = 30;
			valuesHeader[CommandResolver.ShowVector(31321)] = 31;
			valuesHeader[CommandResolver.ShowVector(31338)] = 32;
			valuesHeader[CommandResolver.ShowVector(31343)] = 33;
			valuesHeader[CommandResolver.ShowVector(31346)] = 34;
			valuesHeader[CommandResolver.ShowVector(31349)] = 35;
			valuesHeader[CommandResolver.ShowVector(31352)] = 36;
			valuesHeader[CommandResolver.ShowVector(31355)] = 37;
			valuesHeader[CommandResolver.ShowVector(31358)] = 38;
			valuesHeader[CommandResolver.ShowVector(31361)] = 39;
			// The value still follows the count, 40 here, even though the argument breaks sharply
			// from the run around it. An entry cannot be found from its argument alone; the value
			// only records where the line sits in this list.
			valuesHeader[CommandResolver.ShowVector(166)] = 40;
			valuesHeader[CommandResolver.ShowVector(31364)] = 41;
			valuesHeader[CommandResolver.ShowVector(31367)] = 42;
			valuesHeader[CommandResolver.ShowVector(31370)] = 43;
			valuesHeader[CommandResolver.ShowVector(31373)] = 44;
			valuesHeader[CommandResolver.ShowVector(31376)] = 45;
			valuesHeader[CommandResolver.ShowVector(31379)] = 46;
			valuesHeader[CommandResolver.ShowVector(31382)] = 47;
			valuesHeader[CommandResolver.ShowVector(31385)] = 48;
			valuesHeader[CommandResolver.ShowVector(31388)] = 49;
			valuesHeader[CommandResolver.ShowVector(31391)] = 50;
			valuesHeader[CommandResolver.ShowVector(31394)] = 51;
			valuesHeader[CommandResolver.ShowVector(31397)] = 52;
			valuesHeader[CommandResolver.ShowVector(31400)] = 53;
			valuesHeader[CommandResolver.ShowVector(163)] = 54;
			valuesHeader[CommandResolver.ShowVector(31403)] = 55;
			valuesHeader[CommandResolver.ShowVector(31406)] = 56;
			valuesHeader[CommandResolver.ShowVector(31409)] = 57;
			valuesHeader[CommandResolver.ShowVector(31412)] = 58;
			valuesHeader[CommandResolver.ShowVector(31415)] = 59;
			valuesHeader[CommandResolver.ShowVector(31438)] = 60;
			valuesHeader[CommandResolver.ShowVector(31457)] = 61;
			valuesHeader[CommandResolver.ShowVector(31482)] = 62;
			valuesHeader[CommandResolver.ShowVector(31505)] = 63;
			valuesHeader[CommandResolver.ShowVector(32229)] = 64;
			valuesHeader[CommandResolver.ShowVector(31545)] = 65;
			valuesHeader[CommandResolver.ShowVector(31548)] = 66;
			valuesHeader[CommandResolver.ShowVector(31551)] = 67;
			valuesHeader[CommandResolver.ShowVector(31554)] = 68;
			valuesHeader[CommandResolver.ShowVector(31557)] = 69;
			valuesHeader[CommandResolver.ShowVector(31560)] = 70;
			valuesHeader[CommandResolver.ShowVector(31563)] = 71;
			valuesHeader[CommandResolver.ShowVector(31566)] = 72;
			valuesHeader[CommandResolver.ShowVector(31569)] = 73;
			valuesHeader[CommandResolver.ShowVector(31572)] = 74;
			valuesHeader[CommandResolver.ShowVector(31575)] = 75;
			valuesHeader[CommandResolver.ShowVector(31578)] = 76;
			valuesHeader[CommandResolver.ShowVector(31581)] = 77;
			valuesHeader[CommandResolver.ShowVector(31584)] = 78;
			valuesHeader[CommandResolver.ShowVector(31587)] = 79;
			valuesHeader[CommandResolver.ShowVector(31590)] = 80;
			valuesHeader[CommandResolver.ShowVector(31593)] = 81;
			valuesHeader[CommandResolver.ShowVector(31596)] = 82;
			valuesHeader[CommandResolver.ShowVector(31599)] = 83;
			valuesHeader[CommandResolver.ShowVector(31602)] = 84;
			valuesHeader[CommandResolver.ShowVector(31605)] = 85;
			valuesHeader[CommandResolver.ShowVector(31608)] = 86;
			valuesHeader[CommandResolver.ShowVector(31611)] = 87;
			valuesHeader[CommandResolver.ShowVector(31614)] = 88;
			valuesHeader[CommandResolver.ShowVector(31617)] = 89;
			valuesHeader[CommandResolver.ShowVector(31620)] = 90;
			valuesHeader[CommandResolver.ShowVector(31623)] = 91;
			valuesHeader[CommandResolver.ShowVector(31642)] = 92;
			valuesHeader[CommandResolver.ShowVector(31649)] = 93;
			valuesHeader[CommandResolver.ShowVector(31670)] = 94;
			// The same argument, 32041, is passed here for 95 and again for 97, 109, 111, 112, 117
			// and 125. If ShowVector gives equal strings for equal arguments, these seven writes
			// hit one key. That key ends mapped to 125, the last of them, and 95 through 117 are
			// never returned for it.
			valuesHeader[CommandResolver.ShowVector(32041)] = 95;
			// Value 96 falls between the two uses of 32041. It stands as its own entry unless
			// ShowVector(38015) happens to give the same string as some other argument.
			valuesHeader[CommandResolver.ShowVector(38015)] = 96;
			valuesHeader[CommandResolver.ShowVector(32041)] = 97;
			valuesHeader[CommandResolver.ShowVector(32054)] = 98;
			valuesHeader[CommandResolver.ShowVector(31762)] = 99;
			valuesHeader[CommandResolver.ShowVector(32083)] = 100;
			valuesHeader[CommandResolver.ShowVector(32164)] = 101;
			valuesHeader[CommandResolver.ShowVector(31961)] = 102;
			valuesHeader[CommandResolver.ShowVector(31974)] = 103;
			valuesHeader[CommandResolver.ShowVector(32251)] = 104;
			valuesHeader[CommandResolver.ShowVector(32181)] = 105;
			valuesHeader[CommandResolver.ShowVector(33275)] = 106;
			valuesHeader[CommandResolver.ShowVector(31882)] = 107;
			valuesHeader[CommandResolver.ShowVector(32483)] = 108;
			// This is the third write with the 32041 argument. Under the same-string assumption it
			// briefly sets that key to 109. Both 111 and 112 replace it a few lines later.
			valuesHeader[CommandResolver.ShowVector(32041)] = 109;
			valuesHeader[CommandResolver.ShowVector(33388)] = 110;
			valuesHeader[CommandResolver.ShowVector(32041)] = 111;
			// Two writes in a row with the same argument mean 111 is replaced at once by 112, with
			// nothing in between able to observe it.
			valuesHeader[CommandResolver.ShowVector(32041)] = 112;
			valuesHeader[CommandResolver.ShowVector(31526)] = 113;
			valuesHeader[CommandResolver.ShowVector(31031)] = 114;
			valuesHeader[CommandResolver.ShowVector(31830)] = 115;
			valuesHeader[CommandResolver.ShowVector(32108)] = 116;
			valuesHeader[CommandResolver.ShowVector(32041)] = 117;
			valuesHeader[CommandResolver.ShowVector(31948)] = 118;
			valuesHeader[CommandResolver.ShowVector(32416)] = 119;
			valuesHeader[CommandResolver.ShowVector(32272)] = 120;
			valuesHeader[CommandResolver.ShowVector(32636)] = 121;
			valuesHeader[CommandResolver.ShowVector(33740)] = 122;
			valuesHeader[CommandResolver.ShowVector(31909)] = 123;
			valuesHeader[CommandResolver.ShowVector(32561)] = 124;
			// This is the last write with the 32041 argument, so under the same-string assumption
			// 125 is the value that key keeps. The trace goes 95, 97, 109, 111, 112, 117, then
			// 125. To move that key to another value, the last such line must change, not the
			// first.
			valuesHeader[CommandResolver.ShowVector(32041)] = 125;
			valuesHeader[CommandResolver.ShowVector(33853)] = 126;
			valuesHeader[CommandResolver.ShowVector(33369)] = 127;
			valuesHeader[CommandResolver.ShowVector(31691)] = 128;
			valuesHeader[CommandResolver.ShowVector(31712)] = 129;
			valuesHeader[CommandResolver.ShowVector(31721)] = 130;
			valuesHeader[CommandResolver.ShowVector(31790)] = 131;
			valuesHeader[CommandResolver.ShowVector(31755)] = 132;
			valuesHeader[CommandResolver.ShowVector(32741)] = 133;
			valuesHeader[CommandResolver.ShowVector(31775)] = 134;
			valuesHeader[CommandResolver.ShowVector(32326)] = 135;
			valuesHeader[CommandResolver.ShowVector(32917)] = 136;
			valuesHeader[CommandResolver.ShowVector(32434)] = 137;
			valuesHeader[CommandResolver.ShowVector(31855)] = 138;
			valuesHeader[CommandResolver.ShowVector(32610)] = 139;
			// The argument 31129 was already used for value 13. If it yields the same string
			// again, this write changes that key's value from 13 to 140. Value 13 then no longer
			// appears anywhere in the finished table.
			valuesHeader[CommandResolver.ShowVector(31129)] = 140;
			valuesHeader[CommandResolver.ShowVector(32834)] = 141;
			valuesHeader[CommandResolver.ShowVector(32283)] = 142;
			valuesHeader[CommandResolver.ShowVector(32760)] = 143;
			valuesHeader[CommandResolver.ShowVector(32677)] = 144;
			valuesHeader[CommandResolver.ShowVector(32811)] = 145;
			valuesHeader[CommandResolver.ShowVector(32890)] = 146;
			valuesHeader[CommandResolver.ShowVector(32240)] = 147;
			valuesHeader[CommandResolver.ShowVector(32631)] = 148;
			// The values are still consecutive integers. A lookup result from 0 to 222 can
			// therefore be checked against that range, though some numbers inside the range may
			// have no key because of the overwrites above.
			valuesHeader[CommandResolver.ShowVector(32022)] = 149;
			valuesHeader[CommandResolver.ShowVector(31993)] = 150;
			valuesHeader[CommandResolver.ShowVector(32352)] = 151;
			valuesHeader[CommandResolver.ShowVector(32587)] = 152;
			valuesHeader[CommandResolver.ShowVector(32488)] = 153;
			valuesHeader[CommandResolver.ShowVector(32135)] = 154;
			valuesHeader[CommandResolver.ShowVector(32707)] = 155;
			valuesHeader[CommandResolver.ShowVector(32662)] = 156;
			valuesHeader[CommandResolver.ShowVector(32784)] = 157;
			valuesHeader[CommandResolver.ShowVector(32204)] = 158;
			valuesHeader[CommandResolver.ShowVector(32991)] = 159;
			valuesHeader[CommandResolver.ShowVector(32936)] = 160;
			valuesHeader[CommandResolver.ShowVector(32949)] = 161;
			valuesHeader[CommandResolver.ShowVector(33015)] = 162;
			valuesHeader[CommandResolver.ShowVector(32972)] = 163;
			valuesHeader[CommandResolver.ShowVector(33004)] = 164;
			valuesHeader[CommandResolver.ShowVector(32429)] = 165;
			valuesHeader[CommandResolver.ShowVector(33028)] = 166;
			valuesHeader[CommandResolver.ShowVector(33100)] = 167;
			valuesHeader[CommandResolver.ShowVector(33045)] = 168;
			valuesHeader[CommandResolver.ShowVector(33058)] = 169;
			valuesHeader[CommandResolver.ShowVector(33081)] = 170;
			valuesHeader[CommandResolver.ShowVector(33168)] = 171;
			valuesHeader[CommandResolver.ShowVector(33113)] = 172;
			valuesHeader[CommandResolver.ShowVector(33126)] = 173;
			valuesHeader[CommandResolver.ShowVector(33149)] = 174;
			valuesHeader[CommandResolver.ShowVector(32655)] = 175;
			valuesHeader[CommandResolver.ShowVector(33181)] = 176;
			valuesHeader[CommandResolver.ShowVector(33249)] = 177;
			valuesHeader[CommandResolver.ShowVector(33194)] = 178;
			valuesHeader[CommandResolver.ShowVector(33207)] = 179;
			valuesHeader[CommandResolver.ShowVector(33262)] = 180;
			valuesHeader[CommandResolver.ShowVector(33230)] = 181;
			valuesHeader[CommandResolver.ShowVector(32873)] = 182;
			valuesHeader[CommandResolver.ShowVector(32470)] = 183;
			valuesHeader[CommandResolver.ShowVector(33343)] = 184;
			valuesHeader[CommandResolver.ShowVector(33288)] = 185;
			valuesHeader[CommandResolver.ShowVector(33301)] = 186;
			valuesHeader[CommandResolver.ShowVector(33324)] = 187;
			valuesHeader[CommandResolver.ShowVector(33356)] = 188;
			valuesHeader[CommandResolver.ShowVector(32696)] = 189;
			// Arguments in this region keep clustering between 33400 and 33700 in no fixed order.
			// Only the explicit value on each line decides what a lookup returns.
			valuesHeader[CommandResolver.ShowVector(32566)] = 190;
			valuesHeader[CommandResolver.ShowVector(33456)] = 191;
			valuesHeader[CommandResolver.ShowVector(33401)] = 192;
			valuesHeader[CommandResolver.ShowVector(33414)] = 193;
			valuesHeader[CommandResolver.ShowVector(33480)] = 194;
			valuesHeader[CommandResolver.ShowVector(33437)] = 195;
			valuesHeader[CommandResolver.ShowVector(33469)] = 196;
			valuesHeader[CommandResolver.ShowVector(32513)] = 197;
			valuesHeader[CommandResolver.ShowVector(33493)] = 198;
			valuesHeader[CommandResolver.ShowVector(33565)] = 199;
			valuesHeader[CommandResolver.ShowVector(33510)] = 200;
			valuesHeader[CommandResolver.ShowVector(33523)] = 201;
			valuesHeader[CommandResolver.ShowVector(33546)] = 202;
			valuesHeader[CommandResolver.ShowVector(33633)] = 203;
			valuesHeader[CommandResolver.ShowVector(33578)] = 204;
			valuesHeader[CommandResolver.ShowVector(33591)] = 205;
			valuesHeader[CommandResolver.ShowVector(33614)] = 206;
			valuesHeader[CommandResolver.ShowVector(32866)] = 207;
			valuesHeader[CommandResolver.ShowVector(33646)] = 208;
			valuesHeader[CommandResolver.ShowVector(33714)] = 209;
			valuesHeader[CommandResolver.ShowVector(33659)] = 210;
			valuesHeader[CommandResolver.ShowVector(33672)] = 211;
			valuesHeader[CommandResolver.ShowVector(33727)] = 212;
			valuesHeader[CommandResolver.ShowVector(33695)] = 213;
			valuesHeader[CommandResolver.ShowVector(32728)] = 214;
			valuesHeader[CommandResolver.ShowVector(32548)] = 215;
			valuesHeader[CommandResolver.ShowVector(33808)] = 216;
			valuesHeader[CommandResolver.ShowVector(33753)] = 217;
			valuesHeader[CommandResolver.ShowVector(33766)] = 218;
			valuesHeader[CommandResolver.ShowVector(33789)] = 219;
			valuesHeader[CommandResolver.ShowVector(33821)] = 220;
			valuesHeader[CommandResolver.ShowVector(32773)] = 221;
			// This final assignment gives 222, the largest value, so the table never holds a
			// number above 222 or below 0. With 223 writes, the seven 32041 writes and the
			// repeated 31129 leave at most 216 distinct keys when equal arguments give equal
			// strings. The count drops further if different arguments produce the same string.
			valuesHeader[CommandResolver.ShowVector(33834)] = 222;
		}
	}
}
