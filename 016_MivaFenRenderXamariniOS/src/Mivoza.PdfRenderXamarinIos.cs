/*
 * Builds a string-to-integer lookup table. A static method replaces the static valuesCollection
 * field with a new Dictionary<string, int> and fills it through 223 indexer assignments whose
 * values rise from 0 to 222 in statement order. Each key is whatever
 * PackageProvider.CheckConnection returns for the numeric argument on that line, so the table's
 * text comes entirely from that method. Because the indexer overwrites instead of throwing, a key
 * produced more than once keeps only its last value, and the table holds fewer entries than there
 * are assignments. Lookups against valuesCollection see this table only after the method has run.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.iOS
{
	internal partial class XmlFileService : MenuScope
	{
		/// <summary>
		/// Rebuilds the whole table on every call rather than adding to the previous one. It takes
		/// no input and returns nothing; its only effect is the new dictionary left in
		/// valuesCollection. Calling it twice gives the same table only if CheckConnection returns
		/// the same strings for the same arguments each time.
		/// </summary>
		static void ExtractDisk()
		{
			// The field points at the new, empty dictionary before any entry is added. If an
			// assignment below throws, valuesCollection keeps the partly filled table. The default
			// string comparer is ordinal and case-sensitive, so a lookup key must match the
			// returned text exactly, including case and whitespace.
			valuesCollection = new Dictionary<string, int>();
			// Each value equals the position of its statement in this list, starting at zero. A
			// null return from CheckConnection would make the indexer throw ArgumentNullException
			// and stop the fill at that point.
			valuesCollection[PackageProvider.CheckConnection(30922)] = 0;
			valuesCollection[PackageProvider.CheckConnection(30933)] = 1;
			// The argument 31129 is used again further down with value 140. If both calls return
			// the same string, that later assignment replaces this one, and the key ends up mapped
			// to 140, not 13.
			valuesCollection[PackageProvider.CheckConnection(30946)] = 2;
			valuesCollection[PackageProvider.CheckConnection(30963)] = 3;
			valuesCollection[PackageProvider.CheckConnection(30984)] = 4;
			valuesCollection[PackageProvider.CheckConnection(30997)] = 5;
			valuesCollection[PackageProvider.CheckConnection(31012)] = 6;
			valuesCollection[PackageProvider.CheckConnection(31807)] = 7;
			valuesCollection[PackageProvider.CheckConnection(31052)] = 8;
			valuesCollection[PackageProvider.CheckConnection(31071)] = 9;
			valuesCollection[PackageProvider.CheckConnection(31092)] = 10;
			valuesCollection[PackageProvider.CheckConnection(31109)] = 11;
			valuesCollection[PackageProvider.CheckConnection(31118)] = 12;
			valuesCollection[PackageProvider.CheckConnection(31129)] = 13;
			valuesCollection[PackageProvider.CheckConnection(31142)] = 14;
			valuesCollection[PackageProvider.CheckConnection(31155)] = 15;
			valuesCollection[PackageProvider.CheckConnection(31166)] = 16;
			valuesCollection[PackageProvider.CheckConnection(31175)] = 17;
			valuesCollection[PackageProvider.CheckConnection(31182)] = 18;
			valuesCollection[PackageProvider.CheckConnection(31189)] = 19;
			valuesCollection[PackageProvider.CheckConnection(31200)] = 20;
			valuesCollection[PackageProvider.CheckConnection(31209)] = 21;
			valuesCollection[PackageProvider.CheckConnection(31218)] = 22;
			valuesCollection[PackageProvider.CheckConnection(31225)] = 23;
			valuesCollection[PackageProvider.CheckConnection(31236)] = 24;
			valuesCollection[PackageProvider.CheckConnection(31247)] = 25;
			valuesCollection[PackageProvider.CheckConnection(31256)] = 26;
			valuesCollection[PackageProvider.CheckConnection(31267)] = 27;
			valuesCollection[PackageProvider.CheckConnection(31286)] = 28;
			valuesCollection[PackageProvider.CheckConnection(31295)] = 29;
			valuesCollection[PackageProvider.CheckConnection(31306)] = 30;
			valuesCollection[PackageProvider.CheckConnection(31321)] = 31;
			valuesCollection[PackageProvider.CheckConnection(31338)] = 32;
			valuesCollection[PackageProvider.CheckConnection(31343)] = 33;
			valuesCollection[PackageProvider.CheckConnection(31346)] = 34;
			valuesCollection[PackageProvider.CheckConnection(31349)] = 35;
			valuesCollection[PackageProvider.CheckConnection(31352)] = 36;
			valuesCollection[PackageProvider.CheckConnection(31355)] = 37;
			valuesCollection[PackageProvider.CheckConnection(31358)] = 38;
			valuesCollection[PackageProvider.CheckConnection(31361)] = 39;
			// The arguments are not in ascending order, so values follow the statement order, not
			// the argument order. Here the argument 166 gets 40, and the next statement, with
			// 31364, gets 41.
			valuesCollection[PackageProvider.CheckConnection(166)] = 40;
			valuesCollection[PackageProvider.CheckConnection(31364)] = 41;
			valuesCollection[PackageProvider.CheckConnection(31367)] = 42;
			valuesCollection[PackageProvider.CheckConnection(31370)] = 43;
			valuesCollection[PackageProvider.CheckConnection(31373)] = 44;
			valuesCollection[PackageProvider.CheckConnection(31376)] = 45;
			valuesCollection[PackageProvider.CheckConnection(31379)] = 46;
			valuesCollection[PackageProvider.CheckConnection(31382)] = 47;
			valuesCollection[PackageProvider.CheckConnection(31385)] = 48;
			valuesCollection[PackageProvider.CheckConnection(31388)] = 49;
			valuesCollection[PackageProvider.CheckConnection(31391)] = 50;
			valuesCollection[PackageProvider.CheckConnection(31394)] = 51;
			valuesCollection[PackageProvider.CheckConnection(31397)] = 52;
			valuesCollection[PackageProvider.CheckConnection(31400)] = 53;
			// Another small argument in the middle of the list: 163 gets 54, continuing the count
			// from the 53 on the line above without a gap.
			valuesCollection[PackageProvider.CheckConnection(163)] = 54;
			valuesCollection[PackageProvider.CheckConnection(31403)] = 55;
			valuesCollection[PackageProvider.CheckConnection(31406)] = 56;
			valuesCollection[PackageProvider.CheckConnection(31409)] = 57;
			valuesCollection[PackageProvider.CheckConnection(31412)] = 58;
			valuesCollection[PackageProvider.CheckConnection(31415)] = 59;
			valuesCollection[PackageProvider.CheckConnection(31438)] = 60;
			valuesCollection[PackageProvider.CheckConnection(31457)] = 61;
			valuesCollection[PackageProvider.CheckConnection(31482)] = 62;
			valuesCollection[PackageProvider.CheckConnection(31505)] = 63;
			// The argument 32229 lies well outside the surrounding run of arguments (31505 before,
			// 31545 after), yet it still takes the next value in order, 64.
			valuesCollection[PackageProvider.CheckConnection(32229)] = 64;
			valuesCollection[PackageProvider.CheckConnection(31545)] = 65;
			valuesCollection[PackageProvider.CheckConnection(31548)] = 66;
			valuesCollection[PackageProvider.CheckConnection(31551)] = 67;
			valuesCollection[PackageProvider.CheckConnection(31554)] = 68;
			valuesCollection[PackageProvider.CheckConnection(31557)] = 69;
			valuesCollection[PackageProvider.CheckConnection(31560)] = 70;
			valuesCollection[PackageProvider.CheckConnection(31563)] = 71;
			valuesCollection[PackageProvider.CheckConnection(31566)] = 72;
			valuesCollection[PackageProvider.CheckConnection(31569)] = 73;
			valuesCollection[PackageProvider.CheckConnection(31572)] = 74;
			valuesCollection[PackageProvider.CheckConnection(31575)] = 75;
			valuesCollection[PackageProvider.CheckConnection(31578)] = 76;
			valuesCollection[PackageProvider.CheckConnection(31581)] = 77;
			valuesCollection[PackageProvider.CheckConnection(31584)] = 78;
			valuesCollection[PackageProvider.CheckConnection(31587)] = 79;
			valuesCollection[PackageProvider.CheckConnection(31590)] = 80;
			valuesCollection[PackageProvider.CheckConnection(31593)] = 81;
			valuesCollection[PackageProvider.CheckConnection(31596)] = 82;
			valuesCollection[PackageProvider.CheckConnection(31599)] = 83;
			valuesCollection[PackageProvider.CheckConnection(31602)] = 84;
			valuesCollection[PackageProvider.CheckConnection(31605)] = 85;
			valuesCollection[PackageProvider.CheckConnection(31608)] = 86;
			valuesCollection[PackageProvider.CheckConnection(31611)] = 87;
			valuesCollection[PackageProvider.CheckConnection(31614)] = 88;
			valuesCollection[PackageProvider.CheckConnection(31617)] = 89;
			valuesCollection[PackageProvider.CheckConnection(31620)] = 90;
			valuesCollection[PackageProvider.CheckConnection(31623)] = 91;
			valuesCollection[PackageProvider.CheckConnection(31642)] = 92;
			valuesCollection[PackageProvider.CheckConnection(31649)] = 93;
			valuesCollection[PackageProvider.CheckConnection(31670)] = 94;
			// The argument 32041 appears seven times in this method, with the values 95, 97, 109,
			// 111, 112, 117 and 125. With the same returned string each time, every later
			// assignment replaces the earlier one, so only 125 is stored for that key.
			valuesCollection[PackageProvider.CheckConnection(32041)] = 95;
			valuesCollection[PackageProvider.CheckConnection(38015)] = 96;
			// Same argument as two statements above, so this assignment replaces 95 with 97 for
			// that key. Value 96, set in between with a different argument, is unaffected.
			valuesCollection[PackageProvider.CheckConnection(32041)] = 97;
			valuesCollection[PackageProvider.CheckConnection(32054)] = 98;
			valuesCollection[PackageProvider.CheckConnection(31762)] = 99;
			valuesCollection[PackageProvider.CheckConnection(32083)] = 100;
			valuesCollection[PackageProvider.CheckConnection(32164)] = 101;
			valuesCollection[PackageProvider.CheckConnection(31961)] = 102;
			valuesCollection[PackageProvider.CheckConnection(31974)] = 103;
			valuesCollection[PackageProvider.CheckConnection(32251)] = 104;
			valuesCollection[PackageProvider.CheckConnection(32181)] = 105;
			valuesCollection[PackageProvider.CheckConnection(33275)] = 106;
			valuesCollection[PackageProvider.CheckConnection(31882)] = 107;
			valuesCollection[PackageProvider.CheckConnection(32483)] = 108;
			// Third use of 32041. The key's value moves from 97 to 109, and 97 no longer appears
			// anywhere in the table.
			valuesCollection[PackageProvider.CheckConnection(32041)] = 109;
			valuesCollection[PackageProvider.CheckConnection(33388)] = 110;
			// Fourth and fifth uses of 32041 follow back to back. This statement sets 111, and the
			// very next one replaces it with 112.
			valuesCollection[PackageProvider.CheckConnection(32041)] = 111;
			valuesCollection[PackageProvider.CheckConnection(32041)] = 112;
			valuesCollection[PackageProvider.CheckConnection(31526)] = 113;
			valuesCollection[PackageProvider.CheckConnection(31031)] = 114;
			valuesCollection[PackageProvider.CheckConnection(31830)] = 115;
			valuesCollection[PackageProvider.CheckConnection(32108)] = 116;
			// Sixth use of 32041, moving the key's value to 117. Only the assignment with value
			// 125 further down still follows for this argument.
			valuesCollection[PackageProvider.CheckConnection(32041)] = 117;
			valuesCollection[PackageProvider.CheckConnection(31948)] = 118;
			valuesCollection[PackageProvider.CheckConnection(32416)] = 119;
			valuesCollection[PackageProvider.CheckConnection(32272)] = 120;
			valuesCollection[PackageProvider.CheckConnection(32636)] = 121;
			valuesCollection[PackageProvider.CheckConnection(33740)] = 122;
			valuesCollection[PackageProvider.CheckConnection(31909)] = 123;
			valuesCollection[PackageProvider.CheckConnection(32561)] = 124;
			// Last use of 32041, so 125 is the value that remains. The values 95, 97, 109, 111,
			// 112 and 117 are then held by no key, and a search of the table by value finds
			// nothing for them.
			valuesCollection[PackageProvider.CheckConnection(32041)] = 125;
			valuesCollection[PackageProvider.CheckConnection(33853)] = 126;
			valuesCollection[PackageProvider.CheckConnection(33369)] = 127;
			valuesCollection[PackageProvider.CheckConnection(31691)] = 128;
			valuesCollection[PackageProvider.CheckConnection(31712)] = 129;
			valuesCollection[PackageProvider.CheckConnection(31721)] = 130;
			valuesCollection[PackageProvider.CheckConnection(31790)] = 131;
			valuesCollection[PackageProvider.CheckConnection(31755)] = 132;
			valuesCollection[PackageProvider.CheckConnection(32741)] = 133;
			valuesCollection[PackageProvider.CheckConnection(31775)] = 134;
			valuesCollection[PackageProvider.CheckConnection(32326)] = 135;
			valuesCollection[PackageProvider.CheckConnection(32917)] = 136;
			valuesCollection[PackageProvider.CheckConnection(32434)] = 137;
			valuesCollection[PackageProvider.CheckConnection(31855)] = 138;
			valuesCollection[PackageProvider.CheckConnection(32610)] = 139;
			// Second use of 31129, which first appeared with value 13. With the same returned
			// string, the key now maps to 140, and 13 is no longer present as a value.
			valuesCollection[PackageProvider.CheckConnection(31129)] = 140;
			valuesCollection[PackageProvider.CheckConnection(32834)] = 141;
			valuesCollection[PackageProvider.CheckConnection(32283)] = 142;
			valuesCollection[PackageProvider.CheckConnection(32760)] = 143;
			valuesCollection[PackageProvider.CheckConnection(32677)] = 144;
			valuesCollection[PackageProvider.CheckConnection(32811)] = 145;
			valuesCollection[PackageProvider.CheckConnection(32890)] = 146;
			valuesCollection[PackageProvider.CheckConnection(32240)] = 147;
			valuesCollection[PackageProvider.CheckConnection(32631)] = 148;
			valuesCollection[PackageProvider.CheckConnection(32022)] = 149;
			valuesCollection[PackageProvider.CheckConnection(31993)] = 150;
			valuesCollection[PackageProvider.CheckConnection(32352)] = 151;
			valuesCollection[PackageProvider.CheckConnection(32587)] = 152;
			valuesCollection[PackageProvider.CheckConnection(32488)] = 153;
			valuesCollection[PackageProvider.CheckConnection(32135)] = 154;
			valuesCollection[PackageProvider.CheckConnection(32707)] = 155;
			valuesCollection[PackageProvider.CheckConnection(32662)] = 156;
			valuesCollection[PackageProvider.CheckConnection(32784)] = 157;
			valuesCollection[PackageProvider.CheckConnection(32204)] = 158;
			valuesCollection[PackageProvider.CheckConnection(32991)] = 159;
			valuesCollection[PackageProvider.CheckConnection(32936)] = 160;
			valuesCollection[PackageProvider.CheckConnection(32949)] = 161;
			valuesCollection[PackageProvider.CheckConnection(33015)] = 162;
			valuesCollection[PackageProvider.CheckConnection(32972)] = 163;
			valuesCollection[PackageProvider.CheckConnection(33004)] = 164;
			valuesCollection[PackageProvider.CheckConnection(32429)] = 165;
			valuesCollection[PackageProvider.CheckConnection(33028)] = 166;
			valuesCollection[PackageProvider.CheckConnection(33100)] = 167;
			valuesCollection[PackageProvider.CheckConnection(33045)] = 168;
			valuesCollection[PackageProvider.CheckConnection(33058)] = 169;
			valuesCollection[PackageProvider.CheckConnection(33081)] = 170;
			valuesCollection[PackageProvider.CheckConnection(33168)] = 171;
			valuesCollection[PackageProvider.CheckConnection(33113)] = 172;
			valuesCollection[PackageProvider.CheckConnection(33126)] = 173;
			valuesCollection[PackageProvider.CheckConnection(33149)] = 174;
			valuesCollection[PackageProvider.CheckConnection(32655)] = 175;
			valuesCollection[PackageProvider.CheckConnection(33181)] = 176;
			valuesCollection[PackageProvider.CheckConnection(33249)] = 177;
			valuesCollection[PackageProvider.CheckConnection(33194)] = 178;
			valuesCollection[PackageProvider.CheckConnection(33207)] = 179;
			valuesCollection[PackageProvider.CheckConnection(33262)] = 180;
			valuesCollection[PackageProvider.CheckConnection(33230)] = 181;
			valuesCollection[PackageProvider.CheckConnection(32873)] = 182;
			valuesCollection[PackageProvider.CheckConnection(32470)] = 183;
			valuesCollection[PackageProvider.CheckConnection(33343)] = 184;
			valuesCollection[PackageProvider.CheckConnection(33288)] = 185;
			valuesCollection[PackageProvider.CheckConnection(33301)] = 186;
			valuesCollection[PackageProvider.CheckConnection(33324)] = 187;
			valuesCollection[PackageProvider.CheckConnection(33356)] = 188;
			// The values keep rising one per statement to the end of the list, even where the
			// arguments jump back, as with 32696 here after 33356.
			valuesCollection[PackageProvider.CheckConnection(32696)] = 189;
			valuesCollection[PackageProvider.CheckConnection(32566)] = 190;
			valuesCollection[PackageProvider.CheckConnection(33456)] = 191;
			valuesCollection[PackageProvider.CheckConnection(33401)] = 192;
			valuesCollection[PackageProvider.CheckConnection(33414)] = 193;
			valuesCollection[PackageProvider.CheckConnection(33480)] = 194;
			valuesCollection[PackageProvider.CheckConnection(33437)] = 195;
			valuesCollection[PackageProvider.CheckConnection(33469)] = 196;
			valuesCollection[PackageProvider.CheckConnection(32513)] = 197;
			valuesCollection[PackageProvider.CheckConnection(33493)] = 198;
			valuesCollection[PackageProvider.CheckConnection(33565)] = 199;
			valuesCollection[PackageProvider.CheckConnection(33510)] = 200;
			valuesCollection[PackageProvider.CheckConnection(33523)] = 201;
			valuesCollection[PackageProvider.CheckConnection(33546)] = 202;
			valuesCollection[PackageProvider.CheckConnection(33633)] = 203;
			valuesCollection[PackageProvider.CheckConnection(33578)] = 204;
			valuesCollection[PackageProvider.CheckConnection(33591)] = 205;
			valuesCollection[PackageProvider.CheckConnection(33614)] = 206;
			valuesCollection[PackageProvider.CheckConnection(32866)] = 207;
			valuesCollection[PackageProvider.CheckConnection(33646)] = 208;
			valuesCollection[PackageProvider.CheckConnection(33714)] = 209;
			valuesCollection[PackageProvider.CheckConnection(33659)] = 210;
			valuesCollection[PackageProvider.CheckConnection(33672)] = 211;
			valuesCollection[PackageProvider.CheckConnection(33727)] = 212;
			valuesCollection[PackageProvider.CheckConnection(33695)] = 213;
			valuesCollection[PackageProvider.CheckConnection(32728)] = 214;
			valuesCollection[PackageProvider.CheckConnection(32548)] = 215;
			valuesCollection[PackageProvider.CheckConnection(33808)] = 216;
			valuesCollection[PackageProvider.CheckConnection(33753)] = 217;
			valuesCollection[PackageProvider.CheckConnection(33766)] = 218;
			valuesCollection[PackageProvider.CheckConnection(33789)] = 219;
			valuesCollection[PackageProvider.CheckConnection(33821)] = 220;
			valuesCollection[PackageProvider.CheckConnection(32773)] = 221;
			// Final entry, with the highest value, 222. The duplicate arguments 32041 and 31129
			// account for seven overwrites, so the finished table holds at most 216 keys. It holds
			// fewer if two different arguments yield equal strings.
			valuesCollection[PackageProvider.CheckConnection(33834)] = 222;
		}
	}
}
