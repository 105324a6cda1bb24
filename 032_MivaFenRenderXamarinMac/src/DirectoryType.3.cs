/*
 * Builds two lookup tables from strings to whole-number codes, and exposes an array field through
 * an overridden property. PrintRegistry and ExtractImage each store a new Dictionary<string, int>
 * in a static field: activeOptions for PrintRegistry and categoryCache for ExtractImage. Each then
 * fills it with the same run of keys, every key produced by DomainSettings.ListControl from an
 * integer argument, with values counting 0 to 222 in source order. Entries are set through the
 * indexer, so a key produced more than once keeps only its last value. A method must run before
 * code relies on its field holding these entries. CloseFunction hands back the cancelSet array.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Mac
{
	internal partial class DirectoryType : TemplateTree
	{
		#region Private static methods.

		/// <summary>
		/// Rebuilds activeOptions from scratch on every call and returns nothing, so its whole
		/// effect is the new field value. The field is pointed at a fresh dictionary before any
		/// entry is added, so entries from an earlier call never carry over. Code that kept a
		/// reference to the previous dictionary still sees the previous contents, since that object
		/// is not cleared or changed here. Calling the method twice gives the same mapping each
		/// time, provided ListControl returns the same strings for the same arguments.
		/// </summary>
		private static void PrintRegistry()
		{
			// The dictionary is created without a comparer, so keys use the default string
			// equality, which is ordinal and case-sensitive. Two strings differing only in letter
			// case count as separate keys. A null returned by any ListControl call below would
			// make the indexer throw ArgumentNullException, leaving the field holding the partly
			// filled table built up to that row.
			activeOptions = new Dictionary<string, int>();
			// The value on each row is its position in this list, counting from 0. The string from
			// ListControl(30922) maps to 0, the one from ListControl(30933) to 1, and so on to 222
			// on the final row. A later row whose key matches an earlier one replaces that earlier
			// value.
			activeOptions[DomainSettings.ListControl(30922)] = 0;
			activeOptions[DomainSettings.ListControl(30933)] = 1;
			activeOptions[DomainSettings.ListControl(30946)] = 2;
			activeOptions[DomainSettings.ListControl(30963)] = 3;
			activeOptions[DomainSettings.ListControl(30984)] = 4;
			activeOptions[DomainSettings.ListControl(30997)] = 5;
			activeOptions[DomainSettings.ListControl(31012)] = 6;
			activeOptions[DomainSettings.ListControl(31807)] = 7;
			activeOptions[DomainSettings.ListControl(31052)] = 8;
			activeOptions[DomainSettings.ListControl(31071)] = 9;
			activeOptions[DomainSettings.ListControl(31092)] = 10;
			activeOptions[DomainSettings.ListControl(31109)] = 11;
			activeOptions[DomainSettings.ListControl(31118)] = 12;
			// The first use of argument 31129, stored with value 13. The row for value 140 passes
			// 31129 again; if both calls yield the same string, the later row replaces this value.
			activeOptions[DomainSettings.ListControl(31129)] = 13;
			activeOptions[DomainSettings.ListControl(31142)] = 14;
			activeOptions[DomainSettings.ListControl(31155)] = 15;
			activeOptions[DomainSettings.ListControl(31166)] = 16;
			activeOptions[DomainSettings.ListControl(31175)] = 17;
			activeOptions[DomainSettings.ListControl(31182)] = 18;
			activeOptions[DomainSettings.ListControl(31189)] = 19;
			activeOptions[DomainSettings.ListControl(31200)] = 20;
			activeOptions[DomainSettings.ListControl(31209)] = 21;
			activeOptions[DomainSettings.ListControl(31218)] = 22;
			activeOptions[DomainSettings.ListControl(31225)] = 23;
			activeOptions[DomainSettings.ListControl(31236)] = 24;
			activeOptions[DomainSettings.ListControl(31247)] = 25;
			activeOptions[DomainSettings.ListControl(31256)] = 26;
			activeOptions[DomainSettings.ListControl(31267)] = 27;
			activeOptions[DomainSettings.ListControl(31286)] = 28;
			activeOptions[DomainSettings.ListControl(31295)] = 29;
			activeOptions[DomainSettings.ListControl(31306)] = 30;
			activeOptions[DomainSettings.ListControl(31321)] = 31;
			activeOptions[DomainSettings.ListControl(31338)] = 32;
			activeOptions[DomainSettings.ListControl(31343)] = 33;
			activeOptions[DomainSettings.ListControl(31346)] = 34;
			activeOptions[DomainSettings.ListControl(31349)] = 35;
			activeOptions[DomainSettings.ListControl(31352)] = 36;
			activeOptions[DomainSettings.ListControl(31355)] = 37;
			activeOptions[DomainSettings.ListControl(31358)] = 38;
			activeOptions[DomainSettings.ListControl(31361)] = 39;
			activeOptions[DomainSettings.ListControl(166)] = 40;
			activeOptions[DomainSettings.ListControl(31364)] = 41;
			activeOptions[DomainSettings.ListControl(31367)] = 42;
			activeOptions[DomainSettings.ListControl(31370)] = 43;
			activeOptions[DomainSettings.ListControl(31373)] = 44;
			activeOptions[DomainSettings.ListControl(31376)] = 45;
			activeOptions[DomainSettings.ListControl(31379)] = 46;
			activeOptions[DomainSettings.ListControl(31382)] = 47;
			activeOptions[DomainSettings.ListControl(31385)] = 48;
			activeOptions[DomainSettings.ListControl(31388)] = 49;
			activeOptions[DomainSettings.ListControl(31391)] = 50;
			activeOptions[DomainSettings.ListControl(31394)] = 51;
			activeOptions[DomainSettings.ListControl(31397)] = 52;
			activeOptions[DomainSettings.ListControl(31400)] = 53;
			activeOptions[DomainSettings.ListControl(163)] = 54;
			activeOptions[DomainSettings.ListControl(31403)] = 55;
			activeOptions[DomainSettings.ListControl(31406)] = 56;
			activeOptions[DomainSettings.ListControl(31409)] = 57;
			activeOptions[DomainSettings.ListControl(31412)] = 58;
			activeOptions[DomainSettings.ListControl(31415)] = 59;
			activeOptions[DomainSettings.ListControl(31438)] = 60;
			activeOptions[DomainSettings.ListControl(31457)] = 61;
			activeOptions[DomainSettings.ListControl(31482)] = 62;
			activeOptions[DomainSettings.ListControl(31505)] = 63;
			activeOptions[DomainSettings.ListControl(32229)] = 64;
			activeOptions[DomainSettings.ListControl(31545)] = 65;
			activeOptions[DomainSettings.ListControl(31548)] = 66;
			activeOptions[DomainSettings.ListControl(31551)] = 67;
			activeOptions[DomainSettings.ListControl(31554)] = 68;
			activeOptions[DomainSettings.ListControl(31557)] = 69;
			activeOptions[DomainSettings.ListControl(31560)] = 70;
			activeOptions[DomainSettings.ListControl(31563)] = 71;
			activeOptions[DomainSettings.ListControl(31566)] = 72;
			activeOptions[DomainSettings.ListControl(31569)] = 73;
			activeOptions[DomainSettings.ListControl(31572)] = 74;
			activeOptions[DomainSettings.ListControl(31575)] = 75;
			activeOptions[DomainSettings.ListControl(31578)] = 76;
			activeOptions[DomainSettings.ListControl(31581)] = 77;
			activeOptions[DomainSettings.ListControl(31584)] = 78;
			activeOptions[DomainSettings.ListControl(31587)] = 79;
			activeOptions[DomainSettings.ListControl(31590)] = 80;
			activeOptions[DomainSettings.ListControl(31593)] = 81;
			activeOptions[DomainSettings.ListControl(31596)] = 82;
			activeOptions[DomainSettings.ListControl(31599)] = 83;
			activeOptions[DomainSettings.ListControl(31602)] = 84;
			activeOptions[DomainSettings.ListControl(31605)] = 85;
			activeOptions[DomainSettings.ListControl(31608)] = 86;
			activeOptions[DomainSettings.ListControl(31611)] = 87;
			activeOptions[DomainSettings.ListControl(31614)] = 88;
			activeOptions[DomainSettings.ListControl(31617)] = 89;
			activeOptions[DomainSettings.ListControl(31620)] = 90;
			activeOptions[DomainSettings.ListControl(31623)] = 91;
			activeOptions[DomainSettings.ListControl(31642)] = 92;
			activeOptions[DomainSettings.ListControl(31649)] = 93;
			activeOptions[DomainSettings.ListControl(31670)] = 94;
			// Argument 32041 first appears here with value 95. It is passed again for 97, 109,
			// 111, 112, 117 and 125. The indexer overwrites instead of throwing as Add would, so
			// equal strings from these seven calls leave one key holding 125. The values 95, 97,
			// 109, 111, 112 and 117 then end up stored under no key.
			activeOptions[DomainSettings.ListControl(32041)] = 95;
			activeOptions[DomainSettings.ListControl(38015)] = 96;
			// Second row that passes 32041. If the string matches the one two rows above, the
			// key's value changes here from 95 to 97.
			activeOptions[DomainSettings.ListControl(32041)] = 97;
			activeOptions[DomainSettings.ListControl(32054)] = 98;
			activeOptions[DomainSettings.ListControl(31762)] = 99;
			activeOptions[DomainSettings.ListControl(32083)] = 100;
			activeOptions[DomainSettings.ListControl(32164)] = 101;
			activeOptions[DomainSettings.ListControl(31961)] = 102;
			activeOptions[DomainSettings.ListControl(31974)] = 103;
			activeOptions[DomainSettings.ListControl(32251)] = 104;
			activeOptions[DomainSettings.ListControl(32181)] = 105;
			activeOptions[DomainSettings.ListControl(33275)] = 106;
			activeOptions[DomainSettings.ListControl(31882)] = 107;
			activeOptions[DomainSettings.ListControl(32483)] = 108;
			// Third row that passes 32041; with matching strings the key now moves from 97 to 109.
			activeOptions[DomainSettings.ListControl(32041)] = 109;
			activeOptions[DomainSettings.ListControl(33388)] = 110;
			// Fourth and fifth rows passing 32041 start here and on the next line. With matching
			// strings the key goes to 111, then to 112.
			activeOptions[DomainSettings.ListControl(32041)] = 111;
			activeOptions[DomainSettings.ListControl(32041)] = 112;
			activeOptions[DomainSettings.ListControl(31526)] = 113;
			activeOptions[DomainSettings.ListControl(31031)] = 114;
			activeOptions[DomainSettings.ListControl(31830)] = 115;
			activeOptions[DomainSettings.ListControl(32108)] = 116;
			// Sixth row that passes 32041, moving the key from 112 to 117 when the strings match.
			activeOptions[DomainSettings.ListControl(32041)] = 117;
			activeOptions[DomainSettings.ListControl(31948)] = 118;
			activeOptions[DomainSettings.ListControl(32416)] = 119;
			activeOptions[DomainSettings.ListControl(32272)] = 120;
			activeOptions[DomainSettings.ListControl(32636)] = 121;
			activeOptions[DomainSettings.ListControl(33740)] = 122;
			activeOptions[DomainSettings.ListControl(31909)] = 123;
			activeOptions[DomainSettings.ListControl(32561)] = 124;
			// Last of the seven rows that pass 32041. Its value, 125, is what a lookup of that key
			// returns once the method finishes, assuming the same argument gives the same string.
			activeOptions[DomainSettings.ListControl(32041)] = 125;
			activeOptions[DomainSettings.ListControl(33853)] = 126;
			activeOptions[DomainSettings.ListControl(33369)] = 127;
			activeOptions[DomainSettings.ListControl(31691)] = 128;
			activeOptions[DomainSettings.ListControl(31712)] = 129;
			activeOptions[DomainSettings.ListControl(31721)] = 130;
			activeOptions[DomainSettings.ListControl(31790)] = 131;
			activeOptions[DomainSettings.ListControl(31755)] = 132;
			activeOptions[DomainSettings.ListControl(32741)] = 133;
			activeOptions[DomainSettings.ListControl(31775)] = 134;
			activeOptions[DomainSettings.ListControl(32326)] = 135;
			activeOptions[DomainSettings.ListControl(32917)] = 136;
			activeOptions[DomainSettings.ListControl(32434)] = 137;
			activeOptions[DomainSettings.ListControl(31855)] = 138;
			activeOptions[DomainSettings.ListControl(32610)] = 139;
			// Argument 31129 was already used for value 13. With the same returned string, this
			// row replaces 13 with 140, so 13 is left under no key.
			activeOptions[DomainSettings.ListControl(31129)] = 140;
			activeOptions[DomainSettings.ListControl(32834)] = 141;
			activeOptions[DomainSettings.ListControl(32283)] = 142;
			activeOptions[DomainSettings.ListControl(32760)] = 143;
			activeOptions[DomainSettings.ListControl(32677)] = 144;
			activeOptions[DomainSettings.ListControl(32811)] = 145;
			activeOptions[DomainSettings.ListControl(32890)] = 146;
			activeOptions[DomainSettings.ListControl(32240)] = 147;
			activeOptions[DomainSettings.ListControl(32631)] = 148;
			activeOptions[DomainSettings.ListControl(32022)] = 149;
			activeOptions[DomainSettings.ListControl(31993)] = 150;
			activeOptions[DomainSettings.ListControl(32352)] = 151;
			activeOptions[DomainSettings.ListControl(32587)] = 152;
			activeOptions[DomainSettings.ListControl(32488)] = 153;
			activeOptions[DomainSettings.ListControl(32135)] = 154;
			activeOptions[DomainSettings.ListControl(32707)] = 155;
			activeOptions[DomainSettings.ListControl(32662)] = 156;
			activeOptions[DomainSettings.ListControl(32784)] = 157;
			activeOptions[DomainSettings.ListControl(32204)] = 158;
			activeOptions[DomainSettings.ListControl(32991)] = 159;
			activeOptions[DomainSettings.ListControl(32936)] = 160;
			activeOptions[DomainSettings.ListControl(32949)] = 161;
			activeOptions[DomainSettings.ListControl(33015)] = 162;
			activeOptions[DomainSettings.ListControl(32972)] = 163;
			activeOptions[DomainSettings.ListControl(33004)] = 164;
			activeOptions[DomainSettings.ListControl(32429)] = 165;
			activeOptions[DomainSettings.ListControl(33028)] = 166;
			activeOptions[DomainSettings.ListControl(33100)] = 167;
			activeOptions[DomainSettings.ListControl(33045)] = 168;
			activeOptions[DomainSettings.ListControl(33058)] = 169;
			activeOptions[DomainSettings.ListControl(33081)] = 170;
			activeOptions[DomainSettings.ListControl(33168)] = 171;
			activeOptions[DomainSettings.ListControl(33113)] = 172;
			activeOptions[DomainSettings.ListControl(33126)] = 173;
			activeOptions[DomainSettings.ListControl(33149)] = 174;
			activeOptions[DomainSettings.ListControl(32655)] = 175;
			activeOptions[DomainSettings.ListControl(33181)] = 176;
			activeOptions[DomainSettings.ListControl(33249)] = 177;
			activeOptions[DomainSettings.ListControl(33194)] = 178;
			activeOptions[DomainSettings.ListControl(33207)] = 179;
			activeOptions[DomainSettings.ListControl(33262)] = 180;
			activeOptions[DomainSettings.ListControl(33230)] = 181;
			activeOptions[DomainSettings.ListControl(32873)] = 182;
			activeOptions[DomainSettings.ListControl(32470)] = 183;
			activeOptions[DomainSettings.ListControl(33343)] = 184;
			activeOptions[DomainSettings.ListControl(33288)] = 185;
			activeOptions[DomainSettings.ListControl(33301)] = 186;
			activeOptions[DomainSettings.ListControl(33324)] = 187;
			activeOptions[DomainSettings.ListControl(33356)] = 188;
			activeOptions[DomainSettings.ListControl(32696)] = 189;
			activeOptions[DomainSettings.ListControl(32566)] = 190;
			activeOptions[DomainSettings.ListControl(33456)] = 191;
			activeOptions[DomainSettings.ListControl(33401)] = 192;
			activeOptions[DomainSettings.ListControl(33414)] = 193;
			activeOptions[DomainSettings.ListControl(33480)] = 194;
			activeOptions[DomainSettings.ListControl(33437)] = 195;
			activeOptions[DomainSettings.ListControl(33469)] = 196;
			activeOptions[DomainSettings.ListControl(32513)] = 197;
			activeOptions[DomainSettings.ListControl(33493)] = 198;
			activeOptions[DomainSettings.ListControl(33565)] = 199;
			activeOptions[DomainSettings.ListControl(33510)] = 200;
			activeOptions[DomainSettings.ListControl(33523)] = 201;
			activeOptions[DomainSettings.ListControl(33546)] = 202;
			activeOptions[DomainSettings.ListControl(33633)] = 203;
			activeOptions[DomainSettings.ListControl(33578)] = 204;
			activeOptions[DomainSettings.ListControl(33591)] = 205;
			activeOptions[DomainSettings.ListControl(33614)] = 206;
			activeOptions[DomainSettings.ListControl(32866)] = 207;
			activeOptions[DomainSettings.ListControl(33646)] = 208;
			activeOptions[DomainSettings.ListControl(33714)] = 209;
			activeOptions[DomainSettings.ListControl(33659)] = 210;
			activeOptions[DomainSettings.ListControl(33672)] = 211;
			activeOptions[DomainSettings.ListControl(33727)] = 212;
			activeOptions[DomainSettings.ListControl(33695)] = 213;
			activeOptions[DomainSettings.ListControl(32728)] = 214;
			activeOptions[DomainSettings.ListControl(32548)] = 215;
			activeOptions[DomainSettings.ListControl(33808)] = 216;
			activeOptions[DomainSettings.ListControl(33753)] = 217;
			activeOptions[DomainSettings.ListControl(33766)] = 218;
			activeOptions[DomainSettings.ListControl(33789)] = 219;
			activeOptions[DomainSettings.ListControl(33821)] = 220;
			activeOptions[DomainSettings.ListControl(32773)] = 221;
			// Final row, value 222. There are 223 rows, but 32041 is passed seven times and 31129
			// twice, so there are at most 216 distinct arguments. The finished table can therefore
			// hold at most 216 entries, and fewer if different arguments yield equal strings.
			activeOptions[DomainSettings.ListControl(33834)] = 222;
		}

		/// <summary>
		/// Builds categoryCache from the same arguments in the same order, with the same values
		/// that PrintRegistry uses for activeOptions. It writes into a separate dictionary, so
		/// adding or changing an entry in one table afterwards leaves the other as it was. The two
		/// row lists are written out independently, so the tables stay alike only while both lists
		/// are edited together. Like PrintRegistry, each call throws the previous table away and
		/// builds a new one.
		/// </summary>
		private static void ExtractImage()
		{
			// A fresh dictionary with the default ordinal, case-sensitive string comparer. It
			// replaces whatever categoryCache held before, and the old dictionary is left
			// untouched for any code still holding it.
			categoryCache = new Dictionary<string, int>();
			// Values are row positions counted from 0, matching PrintRegistry row for row. For
			// example, ListControl(30922) maps to 0 here just as it does in activeOptions.
			categoryCache[DomainSettings.ListControl(30922)] = 0;
			categoryCache[DomainSettings.ListControl(30933)] = 1;
			categoryCache[DomainSettings.ListControl(30946)] = 2;
			categoryCache[DomainSettings.ListControl(30963)] = 3;
			categoryCache[DomainSettings.ListControl(30984)] = 4;
			categoryCache[DomainSettings.ListControl(30997)] = 5;
			categoryCache[DomainSettings.ListControl(31012)] = 6;
			categoryCache[DomainSettings.ListControl(31807)] = 7;
			categoryCache[DomainSettings.ListControl(31052)] = 8;
			categoryCache[DomainSettings.ListControl(31071)] = 9;
			categoryCache[DomainSettings.ListControl(31092)] = 10;
			categoryCache[DomainSettings.ListControl(31109)] = 11;
			categoryCache[DomainSettings.ListControl(31118)] = 12;
			// First use of 31129 in this table, with value 13. As in PrintRegistry, the row for
			// 140 passes the same argument again and replaces this value when the strings match.
			categoryCache[DomainSettings.ListControl(31129)] = 13;
			categoryCache[DomainSettings.ListControl(31142)] = 14;
			categoryCache[DomainSettings.ListControl(31155)] = 15;
			categoryCache[DomainSettings.ListControl(31166)] = 16;
			categoryCache[DomainSettings.ListControl(31175)] = 17;
			categoryCache[DomainSettings.ListControl(31182)] = 18;
			categoryCache[DomainSettings.ListControl(31189)] = 19;
			categoryCache[DomainSettings.ListControl(31200)] = 20;
			categoryCache[DomainSettings.ListControl(31209)] = 21;
			categoryCache[DomainSettings.ListControl(31218)] = 22;
			categoryCache[DomainSettings.ListControl(31225)] = 23;
			categoryCache[DomainSettings.ListControl(31236)] = 24;
			categoryCache[DomainSettings.ListControl(31247)] = 25;
			categoryCache[DomainSettings.ListControl(31256)] = 26;
			categoryCache[DomainSettings.ListControl(31267)] = 27;
			categoryCache[DomainSettings.ListControl(31286)] = 28;
			categoryCache[DomainSettings.ListControl(31295)] = 29;
			categoryCache[DomainSettings.ListControl(31306)] = 30;
			categoryCache[DomainSettings.ListControl(31321)] = 31;
			categoryCache[DomainSettings.ListControl(31338)] = 32;
			categoryCache[DomainSettings.ListControl(31343)] = 33;
			categoryCache[DomainSettings.ListControl(31346)] = 34;
			categoryCache[DomainSettings.ListControl(31349)] = 35;
			categoryCache[DomainSettings.ListControl(31352)] = 36;
			categoryCache[DomainSettings.ListControl(31355)] = 37;
			categoryCache[DomainSettings.ListControl(31358)] = 38;
			categoryCache[DomainSettings.ListControl(31361)] = 39;
			categoryCache[DomainSettings.ListControl(166)] = 40;
			categoryCache[DomainSettings.ListControl(31364)] = 41;
			categoryCache[DomainSettings.ListControl(31367)] = 42;
			categoryCache[DomainSettings.ListControl(31370)] = 43;
			categoryCache[DomainSettings.ListControl(31373)] = 44;
			categoryCache[DomainSettings.ListControl(31376)] = 45;
			categoryCache[DomainSettings.ListControl(31379)] = 46;
			categoryCache[DomainSettings.ListControl(31382)] = 47;
			categoryCache[DomainSettings.ListControl(31385)] = 48;
			categoryCache[DomainSettings.ListControl(31388)] = 49;
			categoryCache[DomainSettings.ListControl(31391)] = 50;
			categoryCache[DomainSettings.ListControl(31394)] = 51;
			categoryCache[DomainSettings.ListControl(31397)] = 52;
			categoryCache[DomainSettings.ListControl(31400)] = 53;
			categoryCache[DomainSettings.ListControl(163)] = 54;
			categoryCache[DomainSettings.ListControl(31403)] = 55;
			categoryCache[DomainSettings.ListControl(31406)] = 56;
			categoryCache[DomainSettings.ListControl(31409)] = 57;
			categoryCache[DomainSettings.ListControl(31412)] = 58;
			categoryCache[DomainSettings.ListControl(31415)] = 59;
			categoryCache[DomainSettings.ListControl(31438)] = 60;
			categoryCache[DomainSettings.ListControl(31457)] = 61;
			categoryCache[DomainSettings.ListControl(31482)] = 62;
			categoryCache[DomainSettings.ListControl(31505)] = 63;
			categoryCache[DomainSettings.ListControl(32229)] = 64;
			categoryCache[DomainSettings.ListControl(31545)] = 65;
			categoryCache[DomainSettings.ListControl(31548)] = 66;
			categoryCache[DomainSettings.ListControl(31551)] = 67;
			categoryCache[DomainSettings.ListControl(31554)] = 68;
			categoryCache[DomainSettings.ListControl(31557)] = 69;
			categoryCache[DomainSettings.ListControl(31560)] = 70;
			categoryCache[DomainSettings.ListControl(31563)] = 71;
			categoryCache[DomainSettings.ListControl(31566)] = 72;
			categoryCache[DomainSettings.ListControl(31569)] = 73;
			categoryCache[DomainSettings.ListControl(31572)] = 74;
			categoryCache[DomainSettings.ListControl(31575)] = 75;
			categoryCache[DomainSettings.ListControl(31578)] = 76;
			categoryCache[DomainSettings.ListControl(31581)] = 77;
			categoryCache[DomainSettings.ListControl(31584)] = 78;
			categoryCache[DomainSettings.ListControl(31587)] = 79;
			categoryCache[DomainSettings.ListControl(31590)] = 80;
			categoryCache[DomainSettings.ListControl(31593)] = 81;
			categoryCache[DomainSettings.ListControl(31596)] = 82;
			categoryCache[DomainSettings.ListControl(31599)] = 83;
			categoryCache[DomainSettings.ListControl(31602)] = 84;
			categoryCache[DomainSettings.ListControl(31605)] = 85;
			categoryCache[DomainSettings.ListControl(31608)] = 86;
			categoryCache[DomainSettings.ListControl(31611)] = 87;
			categoryCache[DomainSettings.ListControl(31614)] = 88;
			categoryCache[DomainSettings.ListControl(31617)] = 89;
			categoryCache[DomainSettings.ListControl(31620)] = 90;
			categoryCache[DomainSettings.ListControl(31623)] = 91;
			categoryCache[DomainSettings.ListControl(31642)] = 92;
			categoryCache[DomainSettings.ListControl(31649)] = 93;
			categoryCache[DomainSettings.ListControl(31670)] = 94;
			// First of the seven rows here that pass 32041. The other six carry values 97, 109,
			// 111, 112, 117 and 125. Each indexer write replaces the last, so with equal strings
			// only 125 remains under that key.
			categoryCache[DomainSettings.ListControl(32041)] = 95;
			categoryCache[DomainSettings.ListControl(38015)] = 96;
			// Second row passing 32041; with a matching string the value changes from 95 to 97.
			categoryCache[DomainSettings.ListControl(32041)] = 97;
			categoryCache[DomainSettings.ListControl(32054)] = 98;
			categoryCache[DomainSettings.ListControl(31762)] = 99;
			categoryCache[DomainSettings.ListControl(32083)] = 100;
			categoryCache[DomainSettings.ListControl(32164)] = 101;
			categoryCache[DomainSettings.ListControl(31961)] = 102;
			categoryCache[DomainSettings.ListControl(31974)] = 103;
			categoryCache[DomainSettings.ListControl(32251)] = 104;
			categoryCache[DomainSettings.ListControl(32181)] = 105;
			categoryCache[DomainSettings.ListControl(33275)] = 106;
			categoryCache[DomainSettings.ListControl(31882)] = 107;
			categoryCache[DomainSettings.ListControl(32483)] = 108;
			categoryCache[DomainSettings.ListControl(32041)] = 109;
			categoryCache[DomainSettings.ListControl(33388)] = 110;
			categoryCache[DomainSettings.ListControl(32041)] = 111;
			categoryCache[DomainSettings.ListControl(32041)] = 112;
			categoryCache[DomainSettings.ListControl(31526)] = 113;
			categoryCache[DomainSettings.ListControl(31031)] = 114;
			categoryCache[DomainSettings.ListControl(31830)] = 115;
			categoryCache[DomainSettings.ListControl(32108)] = 116;
			// Sixth row passing 32041, moving the key from 112 to 117 when the strings match.
			categoryCache[DomainSettings.ListControl(32041)] = 117;
			categoryCache[DomainSettings.ListControl(31948)] = 118;
			categoryCache[DomainSettings.ListControl(32416)] = 119;
			categoryCache[DomainSettings.ListControl(32272)] = 120;
			categoryCache[DomainSettings.ListControl(32636)] = 121;
			categoryCache[DomainSettings.ListControl(33740)] = 122;
			categoryCache[DomainSettings.ListControl(31909)] = 123;
			categoryCache[DomainSettings.ListControl(32561)] = 124;
			// Last row passing 32041, so 125 is the value this key holds once ExtractImage
			// returns.
			categoryCache[DomainSettings.ListControl(32041)] = 125;
			categoryCache[DomainSettings.ListControl(33853)] = 126;
			categoryCache[DomainSettings.ListControl(33369)] = 127;
			categoryCache[DomainSettings.ListControl(31691)] = 128;
			categoryCache[DomainSettings.ListControl(31712)] = 129;
			categoryCache[DomainSettings.ListControl(31721)] = 130;
			categoryCache[DomainSettings.ListControl(31790)] = 131;
			categoryCache[DomainSettings.ListControl(31755)] = 132;
			categoryCache[DomainSettings.ListControl(32741)] = 133;
			categoryCache[DomainSettings.ListControl(31775)] = 134;
			categoryCache[DomainSettings.ListControl(32326)] = 135;
			categoryCache[DomainSettings.ListControl(32917)] = 136;
			categoryCache[DomainSettings.ListControl(32434)] = 137;
			categoryCache[DomainSettings.ListControl(31855)] = 138;
			categoryCache[DomainSettings.ListControl(32610)] = 139;
			// Repeats argument 31129 from the row with value 13. A matching string leaves that key
			// at 140, exactly as in activeOptions.
			categoryCache[DomainSettings.ListControl(31129)] = 140;
			categoryCache[DomainSettings.ListControl(32834)] = 141;
			categoryCache[DomainSettings.ListControl(32283)] = 142;
			categoryCache[DomainSettings.ListControl(32760)] = 143;
			categoryCache[DomainSettings.ListControl(32677)] = 144;
			categoryCache[DomainSettings.ListControl(32811)] = 145;
			categoryCache[DomainSettings.ListControl(32890)] = 146;
			categoryCache[DomainSettings.ListControl(32240)] = 147;
			categoryCache[DomainSettings.ListControl(32631)] = 148;
			categoryCache[DomainSettings.ListControl(32022)] = 149;
			categoryCache[DomainSettings.ListControl(31993)] = 150;
			categoryCache[DomainSettings.ListControl(32352)] = 151;
			categoryCache[DomainSettings.ListControl(32587)] = 152;
			categoryCache[DomainSettings.ListControl(32488)] = 153;
			categoryCache[DomainSettings.ListControl(32135)] = 154;
			categoryCache[DomainSettings.ListControl(32707)] = 155;
			categoryCache[DomainSettings.ListControl(32662)] = 156;
			categoryCache[DomainSettings.ListControl(32784)] = 157;
			categoryCache[DomainSettings.ListControl(32204)] = 158;
			categoryCache[DomainSettings.ListControl(32991)] = 159;
			categoryCache[DomainSettings.ListControl(32936)] = 160;
			categoryCache[DomainSettings.ListControl(32949)] = 161;
			categoryCache[DomainSettings.ListControl(33015)] = 162;
			categoryCache[DomainSettings.ListControl(32972)] = 163;
			categoryCache[DomainSettings.ListControl(33004)] = 164;
			categoryCache[DomainSettings.ListControl(32429)] = 165;
			categoryCache[DomainSettings.ListControl(33028)] = 166;
			categoryCache[DomainSettings.ListControl(33100)] = 167;
			categoryCache[DomainSettings.ListControl(33045)] = 168;
			categoryCache[DomainSettings.ListControl(33058)] = 169;
			categoryCache[DomainSettings.ListControl(33081)] = 170;
			categoryCache[DomainSettings.ListControl(33168)] = 171;
			categoryCache[DomainSettings.ListControl(33113)] = 172;
			categoryCache[DomainSettings.ListControl(33126)] = 173;
			categoryCache[DomainSettings.ListControl(33149)] = 174;
			categoryCache[DomainSettings.ListControl(32655)] = 175;
			categoryCache[DomainSettings.ListControl(33181)] = 176;
			categoryCache[DomainSettings.ListControl(33249)] = 177;
			categoryCache[DomainSettings.ListControl(33194)] = 178;
			categoryCache[DomainSettings.ListControl(33207)] = 179;
			categoryCache[DomainSettings.ListControl(33262)] = 180;
			categoryCache[DomainSettings.ListControl(33230)] = 181;
			categoryCache[DomainSettings.ListControl(32873)] = 182;
			categoryCache[DomainSettings.ListControl(32470)] = 183;
			categoryCache[DomainSettings.ListControl(33343)] = 184;
			categoryCache[DomainSettings.ListControl(33288)] = 185;
			categoryCache[DomainSettings.ListControl(33301)] = 186;
			categoryCache[DomainSettings.ListControl(33324)] = 187;
			categoryCache[DomainSettings.ListControl(33356)] = 188;
			categoryCache[DomainSettings.ListControl(32696)] = 189;
			categoryCache[DomainSettings.ListControl(32566)] = 190;
			categoryCache[DomainSettings.ListControl(33456)] = 191;
			categoryCache[DomainSettings.ListControl(33401)] = 192;
			categoryCache[DomainSettings.ListControl(33414)] = 193;
			categoryCache[DomainSettings.ListControl(33480)] = 194;
			categoryCache[DomainSettings.ListControl(33437)] = 195;
			categoryCache[DomainSettings.ListControl(33469)] = 196;
			categoryCache[DomainSettings.ListControl(32513)] = 197;
			categoryCache[DomainSettings.ListControl(33493)] = 198;
			categoryCache[DomainSettings.ListControl(33565)] = 199;
			categoryCache[DomainSettings.ListControl(33510)] = 200;
			categoryCache[DomainSettings.ListControl(33523)] = 201;
			categoryCache[DomainSettings.ListControl(33546)] = 202;
			categoryCache[DomainSettings.ListControl(33633)] = 203;
			categoryCache[DomainSettings.ListControl(33578)] = 204;
			categoryCache[DomainSettings.ListControl(33591)] = 205;
			categoryCache[DomainSettings.ListControl(33614)] = 206;
			categoryCache[DomainSettings.ListControl(32866)] = 207;
			categoryCache[DomainSettings.ListControl(33646)] = 208;
			categoryCache[DomainSettings.ListControl(33714)] = 209;
			categoryCache[DomainSettings.ListControl(33659)] = 210;
			categoryCache[DomainSettings.ListControl(33672)] = 211;
			categoryCache[DomainSettings.ListControl(33727)] = 212;
			categoryCache[DomainSettings.ListControl(33695)] = 213;
			categoryCache[DomainSettings.ListControl(32728)] = 214;
			categoryCache[DomainSettings.ListControl(32548)] = 215;
			categoryCache[DomainSettings.ListControl(33808)] = 216;
			categoryCache[DomainSettings.ListControl(33753)] = 217;
			categoryCache[DomainSettings.ListControl(33766)] = 218;
			categoryCache[DomainSettings.ListControl(33789)] = 219;
			categoryCache[DomainSettings.ListControl(33821)] = 220;
			categoryCache[DomainSettings.ListControl(32773)] = 221;
			// Final row, value 222, closing the same at-most-216-entry table that PrintRegistry
			// builds. A change to any row above should be mirrored in PrintRegistry if both tables
			// must keep returning equal codes.
			categoryCache[DomainSettings.ListControl(33834)] = 222;
		}
		#endregion

		#region Internal properties.
		/// <summary>
		/// Overrides the base TemplateTree member and returns the cancelSet field directly. Arrays
		/// are reference types, so every caller receives the same array object rather than a copy.
		/// Writing into one of its elements changes what later callers see through this property
		/// and through the field itself.
		/// </summary>
		internal override MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable[] CloseFunction
		{
			get
			{
				// There is no null check or lazy creation here, so the result is whatever
				// cancelSet holds when the getter runs.
				return cancelSet;
			}
		}

		#endregion
	}
}
