/*
 * Builds two lookup tables that map strings to small integers. Each method fills a new Dictionary
 * with 223 indexer assignments. Every key is the string that PackageProvider.CheckConnection
 * returns for a fixed integer argument, and every value is that assignment's zero-based position,
 * so values run from 0 to 222 in order. JoinPage fills optionsID and ListView fills fontList,
 * passing the same arguments in the same order, so the two tables hold the same pairs whenever
 * CheckConnection returns the same string for the same argument. Because the indexer overwrites, a
 * key assigned more than once keeps only its last value.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.iOS
{
	internal partial class XmlFileService : MenuScope
	{
		/// <summary>
		/// Takes no input and returns nothing, so its only result is the table left in optionsID.
		/// Each call builds a new table from the start and calls CheckConnection 223 times, once
		/// per line. Nothing here caches those strings between calls.
		/// </summary>
		static void JoinPage()
		{
			// Replaces the previous table instead of clearing it, so code still holding the old
			// instance keeps reading the old pairs. The field points at the new, empty dictionary
			// before any entry is added, so a read during the fill sees only the entries added so
			// far. The default comparer for string keys is ordinal and case-sensitive, so keys
			// differing only in letter case count as separate entries.
			optionsID = new Dictionary<string, int>();
			// Every line follows this shape: a literal argument goes to CheckConnection, and the
			// returned string becomes the key. The value is the line's zero-based position, and
			// here it is 0. If CheckConnection ever returns null, the Dictionary indexer throws
			// ArgumentNullException, and the table is left with only the entries already added.
			optionsID[PackageProvider.CheckConnection(30922)] = 0;
			// The indexer is used rather than Add, so a key already present is overwritten without
			// an exception. Where a key repeats, the last assignment decides what a lookup
			// returns.
			optionsID[PackageProvider.CheckConnection(30933)] = 1;
			optionsID[PackageProvider.CheckConnection(30946)] = 2;
			optionsID[PackageProvider.CheckConnection(30963)] = 3;
			optionsID[PackageProvider.CheckConnection(30984)] = 4;
			optionsID[PackageProvider.CheckConnection(30997)] = 5;
			optionsID[PackageProvider.CheckConnection(31012)] = 6;
			optionsID[PackageProvider.CheckConnection(31807)] = 7;
			optionsID[PackageProvider.CheckConnection(31052)] = 8;
			optionsID[PackageProvider.CheckConnection(31071)] = 9;
			optionsID[PackageProvider.CheckConnection(31092)] = 10;
			optionsID[PackageProvider.CheckConnection(31109)] = 11;
			optionsID[PackageProvider.CheckConnection(31118)] = 12;
			// The argument 31129 appears again at the assignment with value 140. After the method
			// finishes, a lookup of this key returns 140, not 13, and no key is left holding the
			// value 13.
			optionsID[PackageProvider.CheckConnection(31129)] = 13;
			optionsID[PackageProvider.CheckConnection(31142)] = 14;
			optionsID[PackageProvider.CheckConnection(31155)] = 15;
			optionsID[PackageProvider.CheckConnection(31166)] = 16;
			optionsID[PackageProvider.CheckConnection(31175)] = 17;
			optionsID[PackageProvider.CheckConnection(31182)] = 18;
			optionsID[PackageProvider.CheckConnection(31189)] = 19;
			optionsID[PackageProvider.CheckConnection(31200)] = 20;
			optionsID[PackageProvider.CheckConnection(31209)] = 21;
			optionsID[PackageProvider.CheckConnection(31218)] = 22;
			optionsID[PackageProvider.CheckConnection(31225)] = 23;
			optionsID[PackageProvider.CheckConnection(31236)] = 24;
			optionsID[PackageProvider.CheckConnection(31247)] = 25;
			optionsID[PackageProvider.CheckConnection(31256)] = 26;
			optionsID[PackageProvider.CheckConnection(31267)] = 27;
			optionsID[PackageProvider.CheckConnection(31286)] = 28;
			optionsID[PackageProvider.CheckConnection(31295)] = 29;
			optionsID[PackageProvider.CheckConnection(31306)] = 30;
			optionsID[PackageProvider.CheckConnection(31321)] = 31;
			optionsID[PackageProvider.CheckConnection(31338)] = 32;
			optionsID[PackageProvider.CheckConnection(31343)] = 33;
			optionsID[PackageProvider.CheckConnection(31346)] = 34;
			optionsID[PackageProvider.CheckConnection(31349)] = 35;
			optionsID[PackageProvider.CheckConnection(31352)] = 36;
			optionsID[PackageProvider.CheckConnection(31355)] = 37;
			optionsID[PackageProvider.CheckConnection(31358)] = 38;
			optionsID[PackageProvider.CheckConnection(31361)] = 39;
			// The argument here is much smaller than its neighbours, but it gets the same
			// treatment as the rest. The value still follows the running position, 40, so values
			// do not depend on the argument.
			optionsID[PackageProvider.CheckConnection(166)] = 40;
			optionsID[PackageProvider.CheckConnection(31364)] = 41;
			optionsID[PackageProvider.CheckConnection(31367)] = 42;
			optionsID[PackageProvider.CheckConnection(31370)] = 43;
			optionsID[PackageProvider.CheckConnection(31373)] = 44;
			optionsID[PackageProvider.CheckConnection(31376)] = 45;
			optionsID[PackageProvider.CheckConnection(31379)] = 46;
			optionsID[PackageProvider.CheckConnection(31382)] = 47;
			optionsID[PackageProvider.CheckConnection(31385)] = 48;
			optionsID[PackageProvider.CheckConnection(31388)] = 49;
			optionsID[PackageProvider.CheckConnection(31391)] = 50;
			optionsID[PackageProvider.CheckConnection(31394)] = 51;
			optionsID[PackageProvider.CheckConnection(31397)] = 52;
			optionsID[PackageProvider.CheckConnection(31400)] = 53;
			// As with 166 above, this small argument changes nothing about the value, which stays
			// at its position, 54.
			optionsID[PackageProvider.CheckConnection(163)] = 54;
			optionsID[PackageProvider.CheckConnection(31403)] = 55;
			optionsID[PackageProvider.CheckConnection(31406)] = 56;
			optionsID[PackageProvider.CheckConnection(31409)] = 57;
			optionsID[PackageProvider.CheckConnection(31412)] = 58;
			optionsID[PackageProvider.CheckConnection(31415)] = 59;
			optionsID[PackageProvider.CheckConnection(31438)] = 60;
			optionsID[PackageProvider.CheckConnection(31457)] = 61;
			optionsID[PackageProvider.CheckConnection(31482)] = 62;
			optionsID[PackageProvider.CheckConnection(31505)] = 63;
			optionsID[PackageProvider.CheckConnection(32229)] = 64;
			optionsID[PackageProvider.CheckConnection(31545)] = 65;
			optionsID[PackageProvider.CheckConnection(31548)] = 66;
			optionsID[PackageProvider.CheckConnection(31551)] = 67;
			optionsID[PackageProvider.CheckConnection(31554)] = 68;
			optionsID[PackageProvider.CheckConnection(31557)] = 69;
			optionsID[PackageProvider.CheckConnection(31560)] = 70;
			optionsID[PackageProvider.CheckConnection(31563)] = 71;
			optionsID[PackageProvider.CheckConnection(31566)] = 72;
			optionsID[PackageProvider.CheckConnection(31569)] = 73;
			optionsID[PackageProvider.CheckConnection(31572)] = 74;
			optionsID[PackageProvider.CheckConnection(31575)] = 75;
			optionsID[PackageProvider.CheckConnection(31578)] = 76;
			optionsID[PackageProvider.CheckConnection(31581)] = 77;
			optionsID[PackageProvider.CheckConnection(31584)] = 78;
			optionsID[PackageProvider.CheckConnection(31587)] = 79;
			optionsID[PackageProvider.CheckConnection(31590)] = 80;
			optionsID[PackageProvider.CheckConnection(31593)] = 81;
			optionsID[PackageProvider.CheckConnection(31596)] = 82;
			optionsID[PackageProvider.CheckConnection(31599)] = 83;
			optionsID[PackageProvider.CheckConnection(31602)] = 84;
			optionsID[PackageProvider.CheckConnection(31605)] = 85;
			optionsID[PackageProvider.CheckConnection(31608)] = 86;
			optionsID[PackageProvider.CheckConnection(31611)] = 87;
			optionsID[PackageProvider.CheckConnection(31614)] = 88;
			optionsID[PackageProvider.CheckConnection(31617)] = 89;
			optionsID[PackageProvider.CheckConnection(31620)] = 90;
			optionsID[PackageProvider.CheckConnection(31623)] = 91;
			optionsID[PackageProvider.CheckConnection(31642)] = 92;
			optionsID[PackageProvider.CheckConnection(31649)] = 93;
			optionsID[PackageProvider.CheckConnection(31670)] = 94;
			// This is the first of seven assignments that pass 32041. In order they set the values
			// 95, 97, 109, 111, 112, 117 and 125. Each later one overwrites the one before, so the
			// key ends up holding 125, and none of the first six values has a key when the method
			// returns.
			optionsID[PackageProvider.CheckConnection(32041)] = 95;
			// This line lies between two uses of 32041 but has its own argument, so its value of
			// 96 survives unless a later line repeats that argument.
			optionsID[PackageProvider.CheckConnection(38015)] = 96;
			// This is the second use of 32041. It replaces the 95 set two lines above with 97.
			optionsID[PackageProvider.CheckConnection(32041)] = 97;
			optionsID[PackageProvider.CheckConnection(32054)] = 98;
			optionsID[PackageProvider.CheckConnection(31762)] = 99;
			optionsID[PackageProvider.CheckConnection(32083)] = 100;
			optionsID[PackageProvider.CheckConnection(32164)] = 101;
			optionsID[PackageProvider.CheckConnection(31961)] = 102;
			optionsID[PackageProvider.CheckConnection(31974)] = 103;
			optionsID[PackageProvider.CheckConnection(32251)] = 104;
			optionsID[PackageProvider.CheckConnection(32181)] = 105;
			optionsID[PackageProvider.CheckConnection(33275)] = 106;
			optionsID[PackageProvider.CheckConnection(31882)] = 107;
			optionsID[PackageProvider.CheckConnection(32483)] = 108;
			// This is the third use of 32041. The entry changes from 97 to 109, and the count of
			// pairs stays the same because the key already exists.
			optionsID[PackageProvider.CheckConnection(32041)] = 109;
			optionsID[PackageProvider.CheckConnection(33388)] = 110;
			// This is the fourth use of 32041. It sets 111 in place of 109.
			optionsID[PackageProvider.CheckConnection(32041)] = 111;
			// This is the fifth use of 32041, right after the fourth, so the entry moves from 111
			// to 112.
			optionsID[PackageProvider.CheckConnection(32041)] = 112;
			optionsID[PackageProvider.CheckConnection(31526)] = 113;
			optionsID[PackageProvider.CheckConnection(31031)] = 114;
			optionsID[PackageProvider.CheckConnection(31830)] = 115;
			optionsID[PackageProvider.CheckConnection(32108)] = 116;
			// This is the sixth use of 32041. The value becomes 117.
			optionsID[PackageProvider.CheckConnection(32041)] = 117;
			optionsID[PackageProvider.CheckConnection(31948)] = 118;
			optionsID[PackageProvider.CheckConnection(32416)] = 119;
			optionsID[PackageProvider.CheckConnection(32272)] = 120;
			optionsID[PackageProvider.CheckConnection(32636)] = 121;
			optionsID[PackageProvider.CheckConnection(33740)] = 122;
			optionsID[PackageProvider.CheckConnection(31909)] = 123;
			optionsID[PackageProvider.CheckConnection(32561)] = 124;
			// This is the seventh and last use of 32041, so 125 is the value lookups will see for
			// this key.
			optionsID[PackageProvider.CheckConnection(32041)] = 125;
			optionsID[PackageProvider.CheckConnection(33853)] = 126;
			optionsID[PackageProvider.CheckConnection(33369)] = 127;
			optionsID[PackageProvider.CheckConnection(31691)] = 128;
			optionsID[PackageProvider.CheckConnection(31712)] = 129;
			optionsID[PackageProvider.CheckConnection(31721)] = 130;
			optionsID[PackageProvider.CheckConnection(31790)] = 131;
			optionsID[PackageProvider.CheckConnection(31755)] = 132;
			optionsID[PackageProvider.CheckConnection(32741)] = 133;
			optionsID[PackageProvider.CheckConnection(31775)] = 134;
			optionsID[PackageProvider.CheckConnection(32326)] = 135;
			optionsID[PackageProvider.CheckConnection(32917)] = 136;
			optionsID[PackageProvider.CheckConnection(32434)] = 137;
			optionsID[PackageProvider.CheckConnection(31855)] = 138;
			optionsID[PackageProvider.CheckConnection(32610)] = 139;
			// This repeats the argument 31129 from the assignment with value 13. The later value,
			// 140, wins, because the indexer replaces the existing entry.
			optionsID[PackageProvider.CheckConnection(31129)] = 140;
			optionsID[PackageProvider.CheckConnection(32834)] = 141;
			optionsID[PackageProvider.CheckConnection(32283)] = 142;
			optionsID[PackageProvider.CheckConnection(32760)] = 143;
			optionsID[PackageProvider.CheckConnection(32677)] = 144;
			optionsID[PackageProvider.CheckConnection(32811)] = 145;
			optionsID[PackageProvider.CheckConnection(32890)] = 146;
			optionsID[PackageProvider.CheckConnection(32240)] = 147;
			optionsID[PackageProvider.CheckConnection(32631)] = 148;
			optionsID[PackageProvider.CheckConnection(32022)] = 149;
			optionsID[PackageProvider.CheckConnection(31993)] = 150;
			optionsID[PackageProvider.CheckConnection(32352)] = 151;
			optionsID[PackageProvider.CheckConnection(32587)] = 152;
			optionsID[PackageProvider.CheckConnection(32488)] = 153;
			optionsID[PackageProvider.CheckConnection(32135)] = 154;
			optionsID[PackageProvider.CheckConnection(32707)] = 155;
			optionsID[PackageProvider.CheckConnection(32662)] = 156;
			optionsID[PackageProvider.CheckConnection(32784)] = 157;
			optionsID[PackageProvider.CheckConnection(32204)] = 158;
			optionsID[PackageProvider.CheckConnection(32991)] = 159;
			optionsID[PackageProvider.CheckConnection(32936)] = 160;
			optionsID[PackageProvider.CheckConnection(32949)] = 161;
			optionsID[PackageProvider.CheckConnection(33015)] = 162;
			optionsID[PackageProvider.CheckConnection(32972)] = 163;
			optionsID[PackageProvider.CheckConnection(33004)] = 164;
			optionsID[PackageProvider.CheckConnection(32429)] = 165;
			optionsID[PackageProvider.CheckConnection(33028)] = 166;
			optionsID[PackageProvider.CheckConnection(33100)] = 167;
			optionsID[PackageProvider.CheckConnection(33045)] = 168;
			optionsID[PackageProvider.CheckConnection(33058)] = 169;
			optionsID[PackageProvider.CheckConnection(33081)] = 170;
			optionsID[PackageProvider.CheckConnection(33168)] = 171;
			optionsID[PackageProvider.CheckConnection(33113)] = 172;
			optionsID[PackageProvider.CheckConnection(33126)] = 173;
			optionsID[PackageProvider.CheckConnection(33149)] = 174;
			optionsID[PackageProvider.CheckConnection(32655)] = 175;
			optionsID[PackageProvider.CheckConnection(33181)] = 176;
			optionsID[PackageProvider.CheckConnection(33249)] = 177;
			optionsID[PackageProvider.CheckConnection(33194)] = 178;
			optionsID[PackageProvider.CheckConnection(33207)] = 179;
			optionsID[PackageProvider.CheckConnection(33262)] = 180;
			optionsID[PackageProvider.CheckConnection(33230)] = 181;
			optionsID[PackageProvider.CheckConnection(32873)] = 182;
			optionsID[PackageProvider.CheckConnection(32470)] = 183;
			optionsID[PackageProvider.CheckConnection(33343)] = 184;
			optionsID[PackageProvider.CheckConnection(33288)] = 185;
			optionsID[PackageProvider.CheckConnection(33301)] = 186;
			optionsID[PackageProvider.CheckConnection(33324)] = 187;
			optionsID[PackageProvider.CheckConnection(33356)] = 188;
			optionsID[PackageProvider.CheckConnection(32696)] = 189;
			optionsID[PackageProvider.CheckConnection(32566)] = 190;
			optionsID[PackageProvider.CheckConnection(33456)] = 191;
			optionsID[PackageProvider.CheckConnection(33401)] = 192;
			optionsID[PackageProvider.CheckConnection(33414)] = 193;
			optionsID[PackageProvider.CheckConnection(33480)] = 194;
			optionsID[PackageProvider.CheckConnection(33437)] = 195;
			optionsID[PackageProvider.CheckConnection(33469)] = 196;
			optionsID[PackageProvider.CheckConnection(32513)] = 197;
			optionsID[PackageProvider.CheckConnection(33493)] = 198;
			optionsID[PackageProvider.CheckConnection(33565)] = 199;
			optionsID[PackageProvider.CheckConnection(33510)] = 200;
			optionsID[PackageProvider.CheckConnection(33523)] = 201;
			optionsID[PackageProvider.CheckConnection(33546)] = 202;
			optionsID[PackageProvider.CheckConnection(33633)] = 203;
			optionsID[PackageProvider.CheckConnection(33578)] = 204;
			optionsID[PackageProvider.CheckConnection(33591)] = 205;
			optionsID[PackageProvider.CheckConnection(33614)] = 206;
			optionsID[PackageProvider.CheckConnection(32866)] = 207;
			optionsID[PackageProvider.CheckConnection(33646)] = 208;
			optionsID[PackageProvider.CheckConnection(33714)] = 209;
			optionsID[PackageProvider.CheckConnection(33659)] = 210;
			optionsID[PackageProvider.CheckConnection(33672)] = 211;
			optionsID[PackageProvider.CheckConnection(33727)] = 212;
			optionsID[PackageProvider.CheckConnection(33695)] = 213;
			optionsID[PackageProvider.CheckConnection(32728)] = 214;
			optionsID[PackageProvider.CheckConnection(32548)] = 215;
			optionsID[PackageProvider.CheckConnection(33808)] = 216;
			optionsID[PackageProvider.CheckConnection(33753)] = 217;
			optionsID[PackageProvider.CheckConnection(33766)] = 218;
			optionsID[PackageProvider.CheckConnection(33789)] = 219;
			optionsID[PackageProvider.CheckConnection(33821)] = 220;
			optionsID[PackageProvider.CheckConnection(32773)] = 221;
			// This is the last assignment, and 222 is the highest value. Six repeats of 32041 and
			// one repeat of 31129 mean that 223 assignments leave at most 216 keys, assuming
			// CheckConnection returns the same string for the same argument. There are fewer if
			// different arguments give equal strings. The values 13, 95, 97, 109, 111, 112 and 117
			// end up with no key, so the values are not contiguous. A string not among the keys is
			// absent, and reading it with the indexer throws KeyNotFoundException.
			optionsID[PackageProvider.CheckConnection(33834)] = 222;
		}

		/// <summary>
		/// Builds fontList from the same 223 arguments, in the same order, as the table in
		/// optionsID. Every value therefore matches the value the other method gives the same key.
		/// The two tables agree only because these lines repeat the same arguments, and an edit to
		/// one sequence does not carry over to the other.
		/// </summary>
		static void ListView()
		{
			// This is a separate Dictionary instance, so adding to or removing from fontList
			// leaves optionsID unchanged, even though both start with the same pairs. As above,
			// the field is assigned before any entry exists, and the comparer is the default
			// ordinal, case-sensitive one for strings.
			fontList = new Dictionary<string, int>();
			// The first key and value match the first assignment in the other method: position 0
			// with argument 30922. Each line calls CheckConnection again rather than reusing a
			// string from the other table, so running both methods makes 446 calls.
			fontList[PackageProvider.CheckConnection(30922)] = 0;
			fontList[PackageProvider.CheckConnection(30933)] = 1;
			fontList[PackageProvider.CheckConnection(30946)] = 2;
			fontList[PackageProvider.CheckConnection(30963)] = 3;
			fontList[PackageProvider.CheckConnection(30984)] = 4;
			fontList[PackageProvider.CheckConnection(30997)] = 5;
			fontList[PackageProvider.CheckConnection(31012)] = 6;
			fontList[PackageProvider.CheckConnection(31807)] = 7;
			fontList[PackageProvider.CheckConnection(31052)] = 8;
			fontList[PackageProvider.CheckConnection(31071)] = 9;
			fontList[PackageProvider.CheckConnection(31092)] = 10;
			fontList[PackageProvider.CheckConnection(31109)] = 11;
			fontList[PackageProvider.CheckConnection(31118)] = 12;
			// The argument 31129 returns with the value 140 further down. As in the other table,
			// lookups of this key end at 140, and the value 13 is left without a key.
			fontList[PackageProvider.CheckConnection(31129)] = 13;
			fontList[PackageProvider.CheckConnection(31142)] = 14;
			fontList[PackageProvider.CheckConnection(31155)] = 15;
			fontList[PackageProvider.CheckConnection(31166)] = 16;
			fontList[PackageProvider.CheckConnection(31175)] = 17;
			fontList[PackageProvider.CheckConnection(31182)] = 18;
			fontList[PackageProvider.CheckConnection(31189)] = 19;
			fontList[PackageProvider.CheckConnection(31200)] = 20;
			fontList[PackageProvider.CheckConnection(31209)] = 21;
			fontList[PackageProvider.CheckConnection(31218)] = 22;
			fontList[PackageProvider.CheckConnection(31225)] = 23;
			fontList[PackageProvider.CheckConnection(31236)] = 24;
			fontList[PackageProvider.CheckConnection(31247)] = 25;
			fontList[PackageProvider.CheckConnection(31256)] = 26;
			fontList[PackageProvider.CheckConnection(31267)] = 27;
			fontList[PackageProvider.CheckConnection(31286)] = 28;
			fontList[PackageProvider.CheckConnection(31295)] = 29;
			fontList[PackageProvider.CheckConnection(31306)] = 30;
			fontList[PackageProvider.CheckConnection(31321)] = 31;
			fontList[PackageProvider.CheckConnection(31338)] = 32;
			fontList[PackageProvider.CheckConnection(31343)] = 33;
			fontList[PackageProvider.CheckConnection(31346)] = 34;
			fontList[PackageProvider.CheckConnection(31349)] = 35;
			fontList[PackageProvider.CheckConnection(31352)] = 36;
			fontList[PackageProvider.CheckConnection(31355)] = 37;
			fontList[PackageProvider.CheckConnection(31358)] = 38;
			fontList[PackageProvider.CheckConnection(31361)] = 39;
			// The small argument gives no special treatment here either. The value is the
			// position, 40.
			fontList[PackageProvider.CheckConnection(166)] = 40;
			fontList[PackageProvider.CheckConnection(31364)] = 41;
			fontList[PackageProvider.CheckConnection(31367)] = 42;
			fontList[PackageProvider.CheckConnection(31370)] = 43;
			fontList[PackageProvider.CheckConnection(31373)] = 44;
			fontList[PackageProvider.CheckConnection(31376)] = 45;
			fontList[PackageProvider.CheckConnection(31379)] = 46;
			fontList[PackageProvider.CheckConnection(31382)] = 47;
			fontList[PackageProvider.CheckConnection(31385)] = 48;
			fontList[PackageProvider.CheckConnection(31388)] = 49;
			fontList[PackageProvider.CheckConnection(31391)] = 50;
			fontList[PackageProvider.CheckConnection(31394)] = 51;
			fontList[PackageProvider.CheckConnection(31397)] = 52;
			fontList[PackageProvider.CheckConnection(31400)] = 53;
			// The value stays at 54 regardless of the small argument, keeping position and value
			// equal as elsewhere.
			fontList[PackageProvider.CheckConnection(163)] = 54;
			fontList[PackageProvider.CheckConnection(31403)] = 55;
			fontList[PackageProvider.CheckConnection(31406)] = 56;
			fontList[PackageProvider.CheckConnection(31409)] = 57;
			fontList[PackageProvider.CheckConnection(31412)] = 58;
			fontList[PackageProvider.CheckConnection(31415)] = 59;
			fontList[PackageProvider.CheckConnection(31438)] = 60;
			fontList[PackageProvider.CheckConnection(31457)] = 61;
			fontList[PackageProvider.CheckConnection(31482)] = 62;
			fontList[PackageProvider.CheckConnection(31505)] = 63;
			fontList[PackageProvider.CheckConnection(32229)] = 64;
			fontList[PackageProvider.CheckConnection(31545)] = 65;
			fontList[PackageProvider.CheckConnection(31548)] = 66;
			fontList[PackageProvider.CheckConnection(31551)] = 67;
			fontList[PackageProvider.CheckConnection(31554)] = 68;
			fontList[PackageProvider.CheckConnection(31557)] = 69;
			fontList[PackageProvider.CheckConnection(31560)] = 70;
			fontList[PackageProvider.CheckConnection(31563)] = 71;
			fontList[PackageProvider.CheckConnection(31566)] = 72;
			fontList[PackageProvider.CheckConnection(31569)] = 73;
			fontList[PackageProvider.CheckConnection(31572)] = 74;
			fontList[PackageProvider.CheckConnection(31575)] = 75;
			fontList[PackageProvider.CheckConnection(31578)] = 76;
			fontList[PackageProvider.CheckConnection(31581)] = 77;
			fontList[PackageProvider.CheckConnection(31584)] = 78;
			fontList[PackageProvider.CheckConnection(31587)] = 79;
			fontList[PackageProvider.CheckConnection(31590)] = 80;
			fontList[PackageProvider.CheckConnection(31593)] = 81;
			fontList[PackageProvider.CheckConnection(31596)] = 82;
			fontList[PackageProvider.CheckConnection(31599)] = 83;
			fontList[PackageProvider.CheckConnection(31602)] = 84;
			fontList[PackageProvider.CheckConnection(31605)] = 85;
			fontList[PackageProvider.CheckConnection(31608)] = 86;
			fontList[PackageProvider.CheckConnection(31611)] = 87;
			fontList[PackageProvider.CheckConnection(31614)] = 88;
			fontList[PackageProvider.CheckConnection(31617)] = 89;
			fontList[PackageProvider.CheckConnection(31620)] = 90;
			fontList[PackageProvider.CheckConnection(31623)] = 91;
			fontList[PackageProvider.CheckConnection(31642)] = 92;
			fontList[PackageProvider.CheckConnection(31649)] = 93;
			fontList[PackageProvider.CheckConnection(31670)] = 94;
			// This is the first of seven uses of 32041 in this table, at the values 95, 97, 109,
			// 111, 112, 117 and 125. Only 125 survives, matching the other table.
			fontList[PackageProvider.CheckConnection(32041)] = 95;
			fontList[PackageProvider.CheckConnection(38015)] = 96;
			// This use of 32041 overwrites the 95 set two lines earlier with 97.
			fontList[PackageProvider.CheckConnection(32041)] = 97;
			fontList[PackageProvider.CheckConnection(32054)] = 98;
			fontList[PackageProvider.CheckConnection(31762)] = 99;
			fontList[PackageProvider.CheckConnection(32083)] = 100;
			fontList[PackageProvider.CheckConnection(32164)] = 101;
			fontList[PackageProvider.CheckConnection(31961)] = 102;
			fontList[PackageProvider.CheckConnection(31974)] = 103;
			fontList[PackageProvider.CheckConnection(32251)] = 104;
			fontList[PackageProvider.CheckConnection(32181)] = 105;
			fontList[PackageProvider.CheckConnection(33275)] = 106;
			fontList[PackageProvider.CheckConnection(31882)] = 107;
			fontList[PackageProvider.CheckConnection(32483)] = 108;
			// This use of 32041 moves the entry from 97 to 109.
			fontList[PackageProvider.CheckConnection(32041)] = 109;
			fontList[PackageProvider.CheckConnection(33388)] = 110;
			// This use of 32041 moves the entry from 109 to 111.
			fontList[PackageProvider.CheckConnection(32041)] = 111;
			// This use of 32041 sets 112, right after the previous one.
			fontList[PackageProvider.CheckConnection(32041)] = 112;
			fontList[PackageProvider.CheckConnection(31526)] = 113;
			fontList[PackageProvider.CheckConnection(31031)] = 114;
			fontList[PackageProvider.CheckConnection(31830)] = 115;
			fontList[PackageProvider.CheckConnection(32108)] = 116;
			// This use of 32041 moves the entry from 112 to 117.
			fontList[PackageProvider.CheckConnection(32041)] = 117;
			fontList[PackageProvider.CheckConnection(31948)] = 118;
			fontList[PackageProvider.CheckConnection(32416)] = 119;
			fontList[PackageProvider.CheckConnection(32272)] = 120;
			fontList[PackageProvider.CheckConnection(32636)] = 121;
			fontList[PackageProvider.CheckConnection(33740)] = 122;
			fontList[PackageProvider.CheckConnection(31909)] = 123;
			fontList[PackageProvider.CheckConnection(32561)] = 124;
			// This is the final use of 32041, so the key holds 125 once ListView returns.
			fontList[PackageProvider.CheckConnection(32041)] = 125;
			fontList[PackageProvider.CheckConnection(33853)] = 126;
			fontList[PackageProvider.CheckConnection(33369)] = 127;
			fontList[PackageProvider.CheckConnection(31691)] = 128;
			fontList[PackageProvider.CheckConnection(31712)] = 129;
			fontList[PackageProvider.CheckConnection(31721)] = 130;
			fontList[PackageProvider.CheckConnection(31790)] = 131;
			fontList[PackageProvider.CheckConnection(31755)] = 132;
			fontList[PackageProvider.CheckConnection(32741)] = 133;
			fontList[PackageProvider.CheckConnection(31775)] = 134;
			fontList[PackageProvider.CheckConnection(32326)] = 135;
			fontList[PackageProvider.CheckConnection(32917)] = 136;
			fontList[PackageProvider.CheckConnection(32434)] = 137;
			fontList[PackageProvider.CheckConnection(31855)] = 138;
			fontList[PackageProvider.CheckConnection(32610)] = 139;
			// This repeats 31129 from the assignment with value 13 and replaces that value with
			// 140.
			fontList[PackageProvider.CheckConnection(31129)] = 140;
			fontList[PackageProvider.CheckConnection(32834)] = 141;
			fontList[PackageProvider.CheckConnection(32283)] = 142;
			fontList[PackageProvider.CheckConnection(32760)] = 143;
			fontList[PackageProvider.CheckConnection(32677)] = 144;
			fontList[PackageProvider.CheckConnection(32811)] = 145;
			fontList[PackageProvider.CheckConnection(32890)] = 146;
			fontList[PackageProvider.CheckConnection(32240)] = 147;
			fontList[PackageProvider.CheckConnection(32631)] = 148;
			fontList[PackageProvider.CheckConnection(32022)] = 149;
			fontList[PackageProvider.CheckConnection(31993)] = 150;
			fontList[PackageProvider.CheckConnection(32352)] = 151;
			fontList[PackageProvider.CheckConnection(32587)] = 152;
			fontList[PackageProvider.CheckConnection(32488)] = 153;
			fontList[PackageProvider.CheckConnection(32135)] = 154;
			fontList[PackageProvider.CheckConnection(32707)] = 155;
			fontList[PackageProvider.CheckConnection(32662)] = 156;
			fontList[PackageProvider.CheckConnection(32784)] = 157;
			fontList[PackageProvider.CheckConnection(32204)] = 158;
			fontList[PackageProvider.CheckConnection(32991)] = 159;
			fontList[PackageProvider.CheckConnection(32936)] = 160;
			fontList[PackageProvider.CheckConnection(32949)] = 161;
			fontList[PackageProvider.CheckConnection(33015)] = 162;
			fontList[PackageProvider.CheckConnection(32972)] = 163;
			fontList[PackageProvider.CheckConnection(33004)] = 164;
			fontList[PackageProvider.CheckConnection(32429)] = 165;
			fontList[PackageProvider.CheckConnection(33028)] = 166;
			fontList[PackageProvider.CheckConnection(33100)] = 167;
			fontList[PackageProvider.CheckConnection(33045)] = 168;
			fontList[PackageProvider.CheckConnection(33058)] = 169;
			fontList[PackageProvider.CheckConnection(33081)] = 170;
			fontList[PackageProvider.CheckConnection(33168)] = 171;
			fontList[PackageProvider.CheckConnection(33113)] = 172;
			fontList[PackageProvider.CheckConnection(33126)] = 173;
			fontList[PackageProvider.CheckConnection(33149)] = 174;
			fontList[PackageProvider.CheckConnection(32655)] = 175;
			fontList[PackageProvider.CheckConnection(33181)] = 176;
			fontList[PackageProvider.CheckConnection(33249)] = 177;
			fontList[PackageProvider.CheckConnection(33194)] = 178;
			fontList[PackageProvider.CheckConnection(33207)] = 179;
			fontList[PackageProvider.CheckConnection(33262)] = 180;
			fontList[PackageProvider.CheckConnection(33230)] = 181;
			fontList[PackageProvider.CheckConnection(32873)] = 182;
			fontList[PackageProvider.CheckConnection(32470)] = 183;
			fontList[PackageProvider.CheckConnection(33343)] = 184;
			fontList[PackageProvider.CheckConnection(33288)] = 185;
			fontList[PackageProvider.CheckConnection(33301)] = 186;
			fontList[PackageProvider.CheckConnection(33324)] = 187;
			fontList[PackageProvider.CheckConnection(33356)] = 188;
			fontList[PackageProvider.CheckConnection(32696)] = 189;
			fontList[PackageProvider.CheckConnection(32566)] = 190;
			fontList[PackageProvider.CheckConnection(33456)] = 191;
			fontList[PackageProvider.CheckConnection(33401)] = 192;
			fontList[PackageProvider.CheckConnection(33414)] = 193;
			fontList[PackageProvider.CheckConnection(33480)] = 194;
			fontList[PackageProvider.CheckConnection(33437)] = 195;
			fontList[PackageProvider.CheckConnection(33469)] = 196;
			fontList[PackageProvider.CheckConnection(32513)] = 197;
			fontList[PackageProvider.CheckConnection(33493)] = 198;
			fontList[PackageProvider.CheckConnection(33565)] = 199;
			fontList[PackageProvider.CheckConnection(33510)] = 200;
			fontList[PackageProvider.CheckConnection(33523)] = 201;
			fontList[PackageProvider.CheckConnection(33546)] = 202;
			fontList[PackageProvider.CheckConnection(33633)] = 203;
			fontList[PackageProvider.CheckConnection(33578)] = 204;
			fontList[PackageProvider.CheckConnection(33591)] = 205;
			fontList[PackageProvider.CheckConnection(33614)] = 206;
			fontList[PackageProvider.CheckConnection(32866)] = 207;
			fontList[PackageProvider.CheckConnection(33646)] = 208;
			fontList[PackageProvider.CheckConnection(33714)] = 209;
			fontList[PackageProvider.CheckConnection(33659)] = 210;
			fontList[PackageProvider.CheckConnection(33672)] = 211;
			fontList[PackageProvider.CheckConnection(33727)] = 212;
			fontList[PackageProvider.CheckConnection(33695)] = 213;
			fontList[PackageProvider.CheckConnection(32728)] = 214;
			fontList[PackageProvider.CheckConnection(32548)] = 215;
			fontList[PackageProvider.CheckConnection(33808)] = 216;
			fontList[PackageProvider.CheckConnection(33753)] = 217;
			fontList[PackageProvider.CheckConnection(33766)] = 218;
			fontList[PackageProvider.CheckConnection(33789)] = 219;
			fontList[PackageProvider.CheckConnection(33821)] = 220;
			fontList[PackageProvider.CheckConnection(32773)] = 221;
			// This final assignment gives 222, the largest value, and leaves fontList with the
			// same key count as the table JoinPage builds, at most 216 under the same assumption
			// about CheckConnection.
			fontList[PackageProvider.CheckConnection(33834)] = 222;
		}
	}
}
