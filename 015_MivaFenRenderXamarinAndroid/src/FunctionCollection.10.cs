/*
 * Builds a static lookup table that maps each string returned by ConfigSerializer.FormatMethod for
 * a fixed integer argument to an integer, numbered 0 through 222 in the order the statements run.
 * RegisterRegistry creates a fresh Dictionary<string, int>, stores it in the shared static field
 * nodeEnabled, and fills it with 223 indexer assignments. Code that reads nodeEnabled sees the
 * table only after this method has run, and each later call swaps in a rebuilt dictionary. Because
 * the indexer is used rather than Add, a string that comes back more than once keeps the value of
 * its last assignment instead of raising an exception.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Android
{
	internal partial class FunctionCollection: XmlFileSerializer
	{
		/// <summary>
		/// RegisterRegistry takes no input and returns nothing; its only effect is the new contents
		/// of nodeEnabled. It is private and static, so it runs only when other members of this
		/// partial class call it, and it does not check whether a table already exists before
		/// replacing it.
		/// </summary>
		private static void RegisterRegistry()
		{
			// A new instance is assigned before any entry is written, so entries from an earlier
			// call never carry over; a caller that kept a reference to the previous dictionary
			// still sees the old one. The default string comparer is ordinal and case-sensitive,
			// so two returned strings that differ only in letter case become separate keys.
			nodeEnabled = new Dictionary<string, int>();
			// Each line turns one integer argument into a key through FormatMethod and pairs it
			// with the next value in sequence, starting here at 0. Dictionary's indexer rejects a
			// null key, so a null result from FormatMethod would throw ArgumentNullException and
			// leave the table holding only the entries written before it.
			nodeEnabled[ConfigSerializer.FormatMethod(30788)] = 0;
			nodeEnabled[ConfigSerializer.FormatMethod(30799)] = 1;
			// The argument 30995 is used again for value 140 further down; if FormatMethod returns
			// the same string both times, that key ends up mapped to 140, and no key is left
			// mapped to 13.
			nodeEnabled[ConfigSerializer.FormatMethod(30812)] = 2;
			nodeEnabled[ConfigSerializer.FormatMethod(30829)] = 3;
			nodeEnabled[ConfigSerializer.FormatMethod(30850)] = 4;
			nodeEnabled[ConfigSerializer.FormatMethod(30863)] = 5;
			nodeEnabled[ConfigSerializer.FormatMethod(30878)] = 6;
			nodeEnabled[ConfigSerializer.FormatMethod(31673)] = 7;
			nodeEnabled[ConfigSerializer.FormatMethod(30918)] = 8;
			nodeEnabled[ConfigSerializer.FormatMethod(30937)] = 9;
			nodeEnabled[ConfigSerializer.FormatMethod(30958)] = 10;
			nodeEnabled[ConfigSerializer.FormatMethod(30975)] = 11;
			nodeEnabled[ConfigSerializer.FormatMethod(30984)] = 12;
			nodeEnabled[ConfigSerializer.FormatMethod(30995)] = 13;
			nodeEnabled[ConfigSerializer.FormatMethod(31008)] = 14;
			nodeEnabled[ConfigSerializer.FormatMethod(31021)] = 15;
			nodeEnabled[ConfigSerializer.FormatMethod(31032)] = 16;
			nodeEnabled[ConfigSerializer.FormatMethod(31041)] = 17;
			nodeEnabled[ConfigSerializer.FormatMethod(31048)] = 18;
			nodeEnabled[ConfigSerializer.FormatMethod(31055)] = 19;
			nodeEnabled[ConfigSerializer.FormatMethod(31066)] = 20;
			nodeEnabled[ConfigSerializer.FormatMethod(31075)] = 21;
			nodeEnabled[ConfigSerializer.FormatMethod(31084)] = 22;
			nodeEnabled[ConfigSerializer.FormatMethod(31091)] = 23;
			nodeEnabled[ConfigSerializer.FormatMethod(31102)] = 24;
			nodeEnabled[ConfigSerializer.FormatMethod(31113)] = 25;
			nodeEnabled[ConfigSerializer.FormatMethod(31122)] = 26;
			nodeEnabled[ConfigSerializer.FormatMethod(31133)] = 27;
			nodeEnabled[ConfigSerializer.FormatMethod(31152)] = 28;
			nodeEnabled[ConfigSerializer.FormatMethod(31161)] = 29;
			nodeEnabled[ConfigSerializer.FormatMethod(31172)] = 30;
			nodeEnabled[ConfigSerializer.FormatMethod(31187)] = 31;
			nodeEnabled[ConfigSerializer.FormatMethod(31204)] = 32;
			nodeEnabled[ConfigSerializer.FormatMethod(31209)] = 33;
			nodeEnabled[ConfigSerializer.FormatMethod(31212)] = 34;
			nodeEnabled[ConfigSerializer.FormatMethod(31215)] = 35;
			nodeEnabled[ConfigSerializer.FormatMethod(31218)] = 36;
			nodeEnabled[ConfigSerializer.FormatMethod(31221)] = 37;
			nodeEnabled[ConfigSerializer.FormatMethod(31224)] = 38;
			nodeEnabled[ConfigSerializer.FormatMethod(31227)] = 39;
			// Values keep rising by one even where the argument breaks the mostly ascending run of
			// arguments, as with 166 here and 163 for value 54, so each value follows statement
			// order rather than the size of its argument.
			nodeEnabled[ConfigSerializer.FormatMethod(166)] = 40;
			nodeEnabled[ConfigSerializer.FormatMethod(31230)] = 41;
			nodeEnabled[ConfigSerializer.FormatMethod(31233)] = 42;
			nodeEnabled[ConfigSerializer.FormatMethod(31236)] = 43;
			nodeEnabled[ConfigSerializer.FormatMethod(31239)] = 44;
			nodeEnabled[ConfigSerializer.FormatMethod(31242)] = 45;
			nodeEnabled[ConfigSerializer.FormatMethod(31245)] = 46;
			nodeEnabled[ConfigSerializer.FormatMethod(31248)] = 47;
			nodeEnabled[ConfigSerializer.FormatMethod(31251)] = 48;
			nodeEnabled[ConfigSerializer.FormatMethod(31254)] = 49;
			nodeEnabled[ConfigSerializer.FormatMethod(31257)] = 50;
			nodeEnabled[ConfigSerializer.FormatMethod(31260)] = 51;
			nodeEnabled[ConfigSerializer.FormatMethod(31263)] = 52;
			nodeEnabled[ConfigSerializer.FormatMethod(31266)] = 53;
			nodeEnabled[ConfigSerializer.FormatMethod(163)] = 54;
			nodeEnabled[ConfigSerializer.FormatMethod(31269)] = 55;
			nodeEnabled[ConfigSerializer.FormatMethod(31272)] = 56;
			nodeEnabled[ConfigSerializer.FormatMethod(31275)] = 57;
			nodeEnabled[ConfigSerializer.FormatMethod(31278)] = 58;
			nodeEnabled[ConfigSerializer.FormatMethod(31281)] = 59;
			nodeEnabled[ConfigSerializer.FormatMethod(31304)] = 60;
			nodeEnabled[ConfigSerializer.FormatMethod(31323)] = 61;
			nodeEnabled[ConfigSerializer.FormatMethod(31348)] = 62;
			nodeEnabled[ConfigSerializer.FormatMethod(31371)] = 63;
			nodeEnabled[ConfigSerializer.FormatMethod(32095)] = 64;
			nodeEnabled[ConfigSerializer.FormatMethod(31411)] = 65;
			nodeEnabled[ConfigSerializer.FormatMethod(31414)] = 66;
			nodeEnabled[ConfigSerializer.FormatMethod(31417)] = 67;
			nodeEnabled[ConfigSerializer.FormatMethod(31420)] = 68;
			nodeEnabled[ConfigSerializer.FormatMethod(31423)] = 69;
			nodeEnabled[ConfigSerializer.FormatMethod(31426)] = 70;
			nodeEnabled[ConfigSerializer.FormatMethod(31429)] = 71;
			nodeEnabled[ConfigSerializer.FormatMethod(31432)] = 72;
			nodeEnabled[ConfigSerializer.FormatMethod(31435)] = 73;
			nodeEnabled[ConfigSerializer.FormatMethod(31438)] = 74;
			nodeEnabled[ConfigSerializer.FormatMethod(31441)] = 75;
			nodeEnabled[ConfigSerializer.FormatMethod(31444)] = 76;
			nodeEnabled[ConfigSerializer.FormatMethod(31447)] = 77;
			nodeEnabled[ConfigSerializer.FormatMethod(31450)] = 78;
			nodeEnabled[ConfigSerializer.FormatMethod(31453)] = 79;
			nodeEnabled[ConfigSerializer.FormatMethod(31456)] = 80;
			nodeEnabled[ConfigSerializer.FormatMethod(31459)] = 81;
			nodeEnabled[ConfigSerializer.FormatMethod(31462)] = 82;
			nodeEnabled[ConfigSerializer.FormatMethod(31465)] = 83;
			nodeEnabled[ConfigSerializer.FormatMethod(31468)] = 84;
			nodeEnabled[ConfigSerializer.FormatMethod(31471)] = 85;
			nodeEnabled[ConfigSerializer.FormatMethod(31474)] = 86;
			nodeEnabled[ConfigSerializer.FormatMethod(31477)] = 87;
			nodeEnabled[ConfigSerializer.FormatMethod(31480)] = 88;
			nodeEnabled[ConfigSerializer.FormatMethod(31483)] = 89;
			nodeEnabled[ConfigSerializer.FormatMethod(31486)] = 90;
			nodeEnabled[ConfigSerializer.FormatMethod(31489)] = 91;
			nodeEnabled[ConfigSerializer.FormatMethod(31508)] = 92;
			nodeEnabled[ConfigSerializer.FormatMethod(31515)] = 93;
			nodeEnabled[ConfigSerializer.FormatMethod(31536)] = 94;
			// Argument 31907 first appears here with value 95 and returns for values 97, 109, 111,
			// 112, 117 and 125. If each call yields the same string, every repeat overwrites the
			// previous one, so a lookup afterwards gives 125, and values 95, 97, 109, 111, 112 and
			// 117 are no longer reachable through that key.
			nodeEnabled[ConfigSerializer.FormatMethod(31907)] = 95;
			// The values written stay unbroken from 0 to 222 even though some arguments repeat, so
			// the number of stored entries can be smaller than 223 while the values that remain
			// still span 0 to 222 with gaps.
			nodeEnabled[ConfigSerializer.FormatMethod(37881)] = 96;
			nodeEnabled[ConfigSerializer.FormatMethod(31907)] = 97;
			nodeEnabled[ConfigSerializer.FormatMethod(31920)] = 98;
			nodeEnabled[ConfigSerializer.FormatMethod(31628)] = 99;
			nodeEnabled[ConfigSerializer.FormatMethod(31949)] = 100;
			nodeEnabled[ConfigSerializer.FormatMethod(32030)] = 101;
			nodeEnabled[ConfigSerializer.FormatMethod(31827)] = 102;
			nodeEnabled[ConfigSerializer.FormatMethod(31840)] = 103;
			nodeEnabled[ConfigSerializer.FormatMethod(32117)] = 104;
			nodeEnabled[ConfigSerializer.FormatMethod(32047)] = 105;
			nodeEnabled[ConfigSerializer.FormatMethod(33141)] = 106;
			nodeEnabled[ConfigSerializer.FormatMethod(31748)] = 107;
			nodeEnabled[ConfigSerializer.FormatMethod(32349)] = 108;
			nodeEnabled[ConfigSerializer.FormatMethod(31907)] = 109;
			nodeEnabled[ConfigSerializer.FormatMethod(33254)] = 110;
			nodeEnabled[ConfigSerializer.FormatMethod(31907)] = 111;
			nodeEnabled[ConfigSerializer.FormatMethod(31907)] = 112;
			nodeEnabled[ConfigSerializer.FormatMethod(31392)] = 113;
			nodeEnabled[ConfigSerializer.FormatMethod(30897)] = 114;
			nodeEnabled[ConfigSerializer.FormatMethod(31696)] = 115;
			nodeEnabled[ConfigSerializer.FormatMethod(31974)] = 116;
			nodeEnabled[ConfigSerializer.FormatMethod(31907)] = 117;
			nodeEnabled[ConfigSerializer.FormatMethod(31814)] = 118;
			nodeEnabled[ConfigSerializer.FormatMethod(32282)] = 119;
			nodeEnabled[ConfigSerializer.FormatMethod(32138)] = 120;
			nodeEnabled[ConfigSerializer.FormatMethod(32502)] = 121;
			nodeEnabled[ConfigSerializer.FormatMethod(33606)] = 122;
			nodeEnabled[ConfigSerializer.FormatMethod(31775)] = 123;
			nodeEnabled[ConfigSerializer.FormatMethod(32427)] = 124;
			// Last write for argument 31907: this is the value a later lookup of that key returns,
			// provided FormatMethod gives back the same string each time it receives that
			// argument.
			nodeEnabled[ConfigSerializer.FormatMethod(31907)] = 125;
			nodeEnabled[ConfigSerializer.FormatMethod(33719)] = 126;
			nodeEnabled[ConfigSerializer.FormatMethod(33235)] = 127;
			nodeEnabled[ConfigSerializer.FormatMethod(31557)] = 128;
			nodeEnabled[ConfigSerializer.FormatMethod(31578)] = 129;
			nodeEnabled[ConfigSerializer.FormatMethod(31587)] = 130;
			nodeEnabled[ConfigSerializer.FormatMethod(31656)] = 131;
			nodeEnabled[ConfigSerializer.FormatMethod(31621)] = 132;
			nodeEnabled[ConfigSerializer.FormatMethod(32607)] = 133;
			nodeEnabled[ConfigSerializer.FormatMethod(31641)] = 134;
			nodeEnabled[ConfigSerializer.FormatMethod(32192)] = 135;
			nodeEnabled[ConfigSerializer.FormatMethod(32783)] = 136;
			nodeEnabled[ConfigSerializer.FormatMethod(32300)] = 137;
			nodeEnabled[ConfigSerializer.FormatMethod(31721)] = 138;
			nodeEnabled[ConfigSerializer.FormatMethod(32476)] = 139;
			// Second use of argument 30995; under the same condition its value 140 replaces the 13
			// stored near the top of the table.
			nodeEnabled[ConfigSerializer.FormatMethod(30995)] = 140;
			nodeEnabled[ConfigSerializer.FormatMethod(32700)] = 141;
			nodeEnabled[ConfigSerializer.FormatMethod(32149)] = 142;
			nodeEnabled[ConfigSerializer.FormatMethod(32626)] = 143;
			nodeEnabled[ConfigSerializer.FormatMethod(32543)] = 144;
			nodeEnabled[ConfigSerializer.FormatMethod(32677)] = 145;
			nodeEnabled[ConfigSerializer.FormatMethod(32756)] = 146;
			nodeEnabled[ConfigSerializer.FormatMethod(32106)] = 147;
			nodeEnabled[ConfigSerializer.FormatMethod(32497)] = 148;
			nodeEnabled[ConfigSerializer.FormatMethod(31888)] = 149;
			nodeEnabled[ConfigSerializer.FormatMethod(31859)] = 150;
			nodeEnabled[ConfigSerializer.FormatMethod(32218)] = 151;
			nodeEnabled[ConfigSerializer.FormatMethod(32453)] = 152;
			nodeEnabled[ConfigSerializer.FormatMethod(32354)] = 153;
			nodeEnabled[ConfigSerializer.FormatMethod(32001)] = 154;
			nodeEnabled[ConfigSerializer.FormatMethod(32573)] = 155;
			nodeEnabled[ConfigSerializer.FormatMethod(32528)] = 156;
			nodeEnabled[ConfigSerializer.FormatMethod(32650)] = 157;
			nodeEnabled[ConfigSerializer.FormatMethod(32070)] = 158;
			nodeEnabled[ConfigSerializer.FormatMethod(32857)] = 159;
			nodeEnabled[ConfigSerializer.FormatMethod(32802)] = 160;
			nodeEnabled[ConfigSerializer.FormatMethod(32815)] = 161;
			nodeEnabled[ConfigSerializer.FormatMethod(32881)] = 162;
			nodeEnabled[ConfigSerializer.FormatMethod(32838)] = 163;
			nodeEnabled[ConfigSerializer.FormatMethod(32870)] = 164;
			nodeEnabled[ConfigSerializer.FormatMethod(32295)] = 165;
			nodeEnabled[ConfigSerializer.FormatMethod(32894)] = 166;
			nodeEnabled[ConfigSerializer.FormatMethod(32966)] = 167;
			nodeEnabled[ConfigSerializer.FormatMethod(32911)] = 168;
			nodeEnabled[ConfigSerializer.FormatMethod(32924)] = 169;
			nodeEnabled[ConfigSerializer.FormatMethod(32947)] = 170;
			nodeEnabled[ConfigSerializer.FormatMethod(33034)] = 171;
			nodeEnabled[ConfigSerializer.FormatMethod(32979)] = 172;
			nodeEnabled[ConfigSerializer.FormatMethod(32992)] = 173;
			nodeEnabled[ConfigSerializer.FormatMethod(33015)] = 174;
			nodeEnabled[ConfigSerializer.FormatMethod(32521)] = 175;
			nodeEnabled[ConfigSerializer.FormatMethod(33047)] = 176;
			nodeEnabled[ConfigSerializer.FormatMethod(33115)] = 177;
			nodeEnabled[ConfigSerializer.FormatMethod(33060)] = 178;
			nodeEnabled[ConfigSerializer.FormatMethod(33073)] = 179;
			nodeEnabled[ConfigSerializer.FormatMethod(33128)] = 180;
			nodeEnabled[ConfigSerializer.FormatMethod(33096)] = 181;
			nodeEnabled[ConfigSerializer.FormatMethod(32739)] = 182;
			nodeEnabled[ConfigSerializer.FormatMethod(32336)] = 183;
			nodeEnabled[ConfigSerializer.FormatMethod(33209)] = 184;
			nodeEnabled[ConfigSerializer.FormatMethod(33154)] = 185;
			nodeEnabled[ConfigSerializer.FormatMethod(33167)] = 186;
			nodeEnabled[ConfigSerializer.FormatMethod(33190)] = 187;
			nodeEnabled[ConfigSerializer.FormatMethod(33222)] = 188;
			nodeEnabled[ConfigSerializer.FormatMethod(32562)] = 189;
			nodeEnabled[ConfigSerializer.FormatMethod(32432)] = 190;
			nodeEnabled[ConfigSerializer.FormatMethod(33322)] = 191;
			nodeEnabled[ConfigSerializer.FormatMethod(33267)] = 192;
			nodeEnabled[ConfigSerializer.FormatMethod(33280)] = 193;
			nodeEnabled[ConfigSerializer.FormatMethod(33346)] = 194;
			nodeEnabled[ConfigSerializer.FormatMethod(33303)] = 195;
			nodeEnabled[ConfigSerializer.FormatMethod(33335)] = 196;
			nodeEnabled[ConfigSerializer.FormatMethod(32379)] = 197;
			nodeEnabled[ConfigSerializer.FormatMethod(33359)] = 198;
			nodeEnabled[ConfigSerializer.FormatMethod(33431)] = 199;
			nodeEnabled[ConfigSerializer.FormatMethod(33376)] = 200;
			nodeEnabled[ConfigSerializer.FormatMethod(33389)] = 201;
			nodeEnabled[ConfigSerializer.FormatMethod(33412)] = 202;
			nodeEnabled[ConfigSerializer.FormatMethod(33499)] = 203;
			nodeEnabled[ConfigSerializer.FormatMethod(33444)] = 204;
			nodeEnabled[ConfigSerializer.FormatMethod(33457)] = 205;
			nodeEnabled[ConfigSerializer.FormatMethod(33480)] = 206;
			nodeEnabled[ConfigSerializer.FormatMethod(32732)] = 207;
			nodeEnabled[ConfigSerializer.FormatMethod(33512)] = 208;
			nodeEnabled[ConfigSerializer.FormatMethod(33580)] = 209;
			nodeEnabled[ConfigSerializer.FormatMethod(33525)] = 210;
			nodeEnabled[ConfigSerializer.FormatMethod(33538)] = 211;
			nodeEnabled[ConfigSerializer.FormatMethod(33593)] = 212;
			nodeEnabled[ConfigSerializer.FormatMethod(33561)] = 213;
			nodeEnabled[ConfigSerializer.FormatMethod(32594)] = 214;
			nodeEnabled[ConfigSerializer.FormatMethod(32414)] = 215;
			nodeEnabled[ConfigSerializer.FormatMethod(33674)] = 216;
			nodeEnabled[ConfigSerializer.FormatMethod(33619)] = 217;
			nodeEnabled[ConfigSerializer.FormatMethod(33632)] = 218;
			nodeEnabled[ConfigSerializer.FormatMethod(33655)] = 219;
			nodeEnabled[ConfigSerializer.FormatMethod(33687)] = 220;
			nodeEnabled[ConfigSerializer.FormatMethod(32639)] = 221;
			// Final entry: nothing after it can overwrite its key, so the string from argument
			// 33700 always keeps 222, the largest value in the table. Code reading the table
			// through the indexer gets KeyNotFoundException for a string that was never added,
			// while TryGetValue returns false instead. Code that expects every value from 0 to 222
			// to have a key should allow for the gaps left by overwritten entries.
			nodeEnabled[ConfigSerializer.FormatMethod(33700)] = 222;
		}
	}
}
