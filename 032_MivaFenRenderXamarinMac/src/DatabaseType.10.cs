/*
 * Builds a shared lookup table that maps strings to small integers. SaveOutline puts a fresh
 * Dictionary into the static firstManager field and fills it with one indexer assignment per line.
 * Each key is the string DialogSet.HideCondition returns for a fixed integer argument, and each
 * value is a literal from 0 to 222. Most values get two keys on adjacent lines, a few get one.
 * Because every write goes through the indexer, a key produced twice keeps only its last value, so
 * the order of the lines shapes the final table, and the table exists only after SaveOutline has
 * run.
 */
using System.Collections.Generic;
using System.Security;
namespace MivaFen.Render.Xamarin.Mac
{
	/// <summary>
	/// Adds a static string-to-int table to what it inherits. The table belongs to the type rather
	/// than to any instance, so every DatabaseType object and every static caller sees the same
	/// dictionary.
	/// </summary>
	internal class DatabaseType : ProjectEventArgs
	{
        /// <summary>
        /// Shared table that SaveOutline fills. It stays null until that method runs, so reading
        /// through it earlier dereferences null. Keys use the default string comparer, which is
        /// ordinal and case-sensitive. A key that was never inserted throws KeyNotFoundException
        /// through the indexer, so readers that may miss need TryGetValue.
        /// </summary>
        private static Dictionary<string, int> firstManager;

		/// <summary>
		/// Rebuilds firstManager from scratch on each call. It creates a new dictionary and writes
		/// every entry below in order, so repeated calls replace the table instead of adding to it.
		/// Two calls give equal tables only if HideCondition returns the same strings each time.
		/// The method is private and static, so it can run only from inside DatabaseType, and it
		/// touches no instance state.
		/// </summary>
		private static void SaveOutline()
		{

			// The new instance goes into the field before any entry is written. Another reader of
			// firstManager during the fill would therefore see a partly built table, while code
			// still holding the previous dictionary keeps seeing its old contents.
			firstManager = new Dictionary<string, int>();
			// Value 0 gets a single key. From value 1 on, values usually come in pairs: the first
			// line passes an argument in the 40000s and the second an argument mostly between
			// 30000 and 34000. The indexer is used rather than Add, so a repeated key overwrites
			// its value instead of throwing ArgumentException. A null key returned by
			// HideCondition would still throw ArgumentNullException and leave the table partly
			// filled.
			firstManager[DialogSet.HideCondition (30788)] = 0;
			firstManager[DialogSet.HideCondition (40126)] = 1;
			firstManager[DialogSet.HideCondition (30799)] = 1;
			firstManager[DialogSet.HideCondition (40131)] = 2;
			firstManager[DialogSet.HideCondition (30812)] = 2;
			firstManager[DialogSet.HideCondition (40136)] = 3;
			firstManager[DialogSet.HideCondition (30829)] = 3;
			firstManager[DialogSet.HideCondition (40145)] = 4;
			firstManager[DialogSet.HideCondition (30850)] = 4;
			firstManager[DialogSet.HideCondition (40150)] = 5;
			firstManager[DialogSet.HideCondition (30863)] = 5;
			firstManager[DialogSet.HideCondition (40155)] = 6;
			firstManager[DialogSet.HideCondition (30878)] = 6;
			firstManager[DialogSet.HideCondition (40160)] = 7;
			firstManager[DialogSet.HideCondition (31673)] = 7;
			firstManager[DialogSet.HideCondition (40169)] = 8;
			firstManager[DialogSet.HideCondition (30918)] = 8;
			firstManager[DialogSet.HideCondition (40178)] = 9;
			firstManager[DialogSet.HideCondition (30937)] = 9;
			firstManager[DialogSet.HideCondition (40187)] = 10;
			firstManager[DialogSet.HideCondition (30958)] = 10;
			firstManager[DialogSet.HideCondition (40194)] = 11;
			firstManager[DialogSet.HideCondition (30975)] = 11;
			firstManager[DialogSet.HideCondition (40201)] = 12;
			firstManager[DialogSet.HideCondition (30984)] = 12;
			firstManager[DialogSet.HideCondition (40208)] = 13;
			firstManager[DialogSet.HideCondition (30995)] = 13;
			firstManager[DialogSet.HideCondition (40215)] = 14;
			firstManager[DialogSet.HideCondition (31008)] = 14;
			firstManager[DialogSet.HideCondition (40222)] = 15;
			firstManager[DialogSet.HideCondition (31021)] = 15;
			firstManager[DialogSet.HideCondition (40229)] = 16;
			firstManager[DialogSet.HideCondition (31032)] = 16;
			firstManager[DialogSet.HideCondition (40238)] = 17;
			firstManager[DialogSet.HideCondition (31041)] = 17;
			firstManager[DialogSet.HideCondition (40245)] = 18;
			firstManager[DialogSet.HideCondition (31048)] = 18;
			firstManager[DialogSet.HideCondition (40252)] = 19;
			firstManager[DialogSet.HideCondition (31055)] = 19;
			firstManager[DialogSet.HideCondition (40259)] = 20;
			firstManager[DialogSet.HideCondition (31066)] = 20;
			firstManager[DialogSet.HideCondition (40266)] = 21;
			firstManager[DialogSet.HideCondition (31075)] = 21;
			firstManager[DialogSet.HideCondition (40273)] = 22;
			firstManager[DialogSet.HideCondition (31084)] = 22;
			firstManager[DialogSet.HideCondition (40280)] = 23;
			firstManager[DialogSet.HideCondition (31091)] = 23;
			firstManager[DialogSet.HideCondition (40287)] = 24;
			firstManager[DialogSet.HideCondition (31102)] = 24;
			firstManager[DialogSet.HideCondition (40294)] = 25;
			firstManager[DialogSet.HideCondition (31113)] = 25;
			firstManager[DialogSet.HideCondition (40301)] = 26;
			firstManager[DialogSet.HideCondition (31122)] = 26;
			firstManager[DialogSet.HideCondition (40308)] = 27;
			firstManager[DialogSet.HideCondition (31133)] = 27;
			firstManager[DialogSet.HideCondition (40315)] = 28;
			firstManager[DialogSet.HideCondition (31152)] = 28;
			firstManager[DialogSet.HideCondition (40322)] = 29;
			firstManager[DialogSet.HideCondition (31161)] = 29;
			firstManager[DialogSet.HideCondition (40327)] = 30;
			firstManager[DialogSet.HideCondition (31172)] = 30;
			firstManager[DialogSet.HideCondition (40332)] = 31;
			firstManager[DialogSet.HideCondition (31187)] = 31;
			firstManager[DialogSet.HideCondition (40337)] = 32;
			firstManager[DialogSet.HideCondition (31204)] = 32;
			firstManager[DialogSet.HideCondition (40342)] = 33;
			firstManager[DialogSet.HideCondition (31209)] = 33;
			firstManager[DialogSet.HideCondition (40349)] = 34;
			firstManager[DialogSet.HideCondition (31212)] = 34;
			firstManager[DialogSet.HideCondition (40356)] = 35;
			// From value 34 onward the second argument of each pair mostly steps by three (31212,
			// 31215, 31218 and so on), while the first keeps stepping by seven. This holds until a
			// few outliers break the run, and each argument is passed to HideCondition unchanged.
			firstManager[DialogSet.HideCondition (31215)] = 35;
			firstManager[DialogSet.HideCondition (40363)] = 36;
			firstManager[DialogSet.HideCondition (31218)] = 36;
			firstManager[DialogSet.HideCondition (40370)] = 37;
			firstManager[DialogSet.HideCondition (31221)] = 37;
			firstManager[DialogSet.HideCondition (40377)] = 38;
			firstManager[DialogSet.HideCondition (31224)] = 38;
			firstManager[DialogSet.HideCondition (40384)] = 39;
			firstManager[DialogSet.HideCondition (31227)] = 39;
			firstManager[DialogSet.HideCondition (40391)] = 40;
			// Argument 166 lies far below the ranges around it, but it goes through the same call
			// as the others. Value 40 still ends up with two keys, one from 40391 and one from
			// 166.
			firstManager[DialogSet.HideCondition (166)] = 40;
			firstManager[DialogSet.HideCondition (40398)] = 41;
			firstManager[DialogSet.HideCondition (31230)] = 41;
			firstManager[DialogSet.HideCondition (40405)] = 42;
			firstManager[DialogSet.HideCondition (31233)] = 42;
			firstManager[DialogSet.HideCondition (40412)] = 43;
			firstManager[DialogSet.HideCondition (31236)] = 43;
			firstManager[DialogSet.HideCondition (40419)] = 44;
			firstManager[DialogSet.HideCondition (31239)] = 44;
			firstManager[DialogSet.HideCondition (40426)] = 45;
			firstManager[DialogSet.HideCondition (31242)] = 45;
			firstManager[DialogSet.HideCondition (40433)] = 46;
			firstManager[DialogSet.HideCondition (31245)] = 46;
			firstManager[DialogSet.HideCondition (40440)] = 47;
			firstManager[DialogSet.HideCondition (31248)] = 47;
			firstManager[DialogSet.HideCondition (40447)] = 48;
			firstManager[DialogSet.HideCondition (31251)] = 48;
			firstManager[DialogSet.HideCondition (40454)] = 49;
			firstManager[DialogSet.HideCondition (31254)] = 49;
			firstManager[DialogSet.HideCondition (40461)] = 50;
			firstManager[DialogSet.HideCondition (31257)] = 50;
			firstManager[DialogSet.HideCondition (40468)] = 51;
			firstManager[DialogSet.HideCondition (31260)] = 51;
			firstManager[DialogSet.HideCondition (40475)] = 52;
			firstManager[DialogSet.HideCondition (31263)] = 52;
			firstManager[DialogSet.HideCondition (40482)] = 53;
			firstManager[DialogSet.HideCondition (31266)] = 53;
			firstManager[DialogSet.HideCondition (40489)] = 54;
			// Like 166 for value 40, argument 163 sits outside the neighbouring range. Value 54 is
			// still paired with the key from 40489 on the line above.
			firstManager[DialogSet.HideCondition (163)] = 54;
			firstManager[DialogSet.HideCondition (40496)] = 55;
			firstManager[DialogSet.HideCondition (31269)] = 55;
			firstManager[DialogSet.HideCondition (40503)] = 56;
			firstManager[DialogSet.HideCondition (31272)] = 56;
			firstManager[DialogSet.HideCondition (40510)] = 57;
			firstManager[DialogSet.HideCondition (31275)] = 57;
			firstManager[DialogSet.HideCondition (40517)] = 58;
			firstManager[DialogSet.HideCondition (31278)] = 58;
			firstManager[DialogSet.HideCondition (40524)] = 59;
			firstManager[DialogSet.HideCondition (31281)] = 59;
			firstManager[DialogSet.HideCondition (40531)] = 60;
			// From value 60 the second arguments leave the step-by-three run: 31304, 31323, 31348
			// and 31371 are spaced unevenly. The step-by-three pattern returns from value 65 to
			// 91.
			firstManager[DialogSet.HideCondition (31304)] = 60;
			firstManager[DialogSet.HideCondition (40538)] = 61;
			firstManager[DialogSet.HideCondition (31323)] = 61;
			firstManager[DialogSet.HideCondition (40545)] = 62;
			firstManager[DialogSet.HideCondition (31348)] = 62;
			firstManager[DialogSet.HideCondition (40552)] = 63;
			firstManager[DialogSet.HideCondition (31371)] = 63;
			firstManager[DialogSet.HideCondition (40559)] = 64;
			firstManager[DialogSet.HideCondition (32095)] = 64;
			firstManager[DialogSet.HideCondition (40566)] = 65;
			firstManager[DialogSet.HideCondition (31411)] = 65;
			firstManager[DialogSet.HideCondition (40573)] = 66;
			firstManager[DialogSet.HideCondition (31414)] = 66;
			firstManager[DialogSet.HideCondition (40580)] = 67;
			firstManager[DialogSet.HideCondition (31417)] = 67;
			firstManager[DialogSet.HideCondition (40587)] = 68;
			firstManager[DialogSet.HideCondition (31420)] = 68;
			firstManager[DialogSet.HideCondition (40594)] = 69;
			firstManager[DialogSet.HideCondition (31423)] = 69;
			firstManager[DialogSet.HideCondition (40601)] = 70;
			firstManager[DialogSet.HideCondition (31426)] = 70;
			firstManager[DialogSet.HideCondition (40608)] = 71;
			firstManager[DialogSet.HideCondition (31429)] = 71;
			firstManager[DialogSet.HideCondition (40615)] = 72;
			firstManager[DialogSet.HideCondition (31432)] = 72;
			firstManager[DialogSet.HideCondition (40622)] = 73;
			firstManager[DialogSet.HideCondition (31435)] = 73;
			firstManager[DialogSet.HideCondition (40629)] = 74;
			firstManager[DialogSet.HideCondition (31438)] = 74;
			firstManager[DialogSet.HideCondition (40636)] = 75;
			firstManager[DialogSet.HideCondition (31441)] = 75;
			firstManager[DialogSet.HideCondition (40643)] = 76;
			firstManager[DialogSet.HideCondition (31444)] = 76;
			firstManager[DialogSet.HideCondition (40650)] = 77;
			firstManager[DialogSet.HideCondition (31447)] = 77;
			firstManager[DialogSet.HideCondition (40657)] = 78;
			firstManager[DialogSet.HideCondition (31450)] = 78;
			firstManager[DialogSet.HideCondition (40664)] = 79;
			firstManager[DialogSet.HideCondition (31453)] = 79;
			firstManager[DialogSet.HideCondition (40671)] = 80;
			firstManager[DialogSet.HideCondition (31456)] = 80;
			firstManager[DialogSet.HideCondition (40680)] = 81;
			firstManager[DialogSet.HideCondition (31459)] = 81;
			firstManager[DialogSet.HideCondition (40687)] = 82;
			firstManager[DialogSet.HideCondition (31462)] = 82;
			firstManager[DialogSet.HideCondition (40696)] = 83;
			firstManager[DialogSet.HideCondition (31465)] = 83;
			firstManager[DialogSet.HideCondition (40703)] = 84;
			firstManager[DialogSet.HideCondition (31468)] = 84;
			firstManager[DialogSet.HideCondition (40710)] = 85;
			firstManager[DialogSet.HideCondition (31471)] = 85;
			firstManager[DialogSet.HideCondition (40717)] = 86;
			firstManager[DialogSet.HideCondition (31474)] = 86;
			firstManager[DialogSet.HideCondition (40724)] = 87;
			firstManager[DialogSet.HideCondition (31477)] = 87;
			firstManager[DialogSet.HideCondition (40731)] = 88;
			firstManager[DialogSet.HideCondition (31480)] = 88;
			firstManager[DialogSet.HideCondition (40738)] = 89;
			firstManager[DialogSet.HideCondition (31483)] = 89;
			firstManager[DialogSet.HideCondition (40745)] = 90;
			firstManager[DialogSet.HideCondition (31486)] = 90;
			firstManager[DialogSet.HideCondition (40752)] = 91;
			firstManager[DialogSet.HideCondition (31489)] = 91;
			firstManager[DialogSet.HideCondition (40759)] = 92;
			firstManager[DialogSet.HideCondition (31508)] = 92;
			firstManager[DialogSet.HideCondition (40766)] = 93;
			firstManager[DialogSet.HideCondition (31515)] = 93;
			firstManager[DialogSet.HideCondition (40773)] = 94;
			firstManager[DialogSet.HideCondition (31536)] = 94;
			// Value 95 gets one key, from argument 31907. The same argument comes back later for
			// values 97, 109, 111, 112, 117 and 125. If HideCondition returns equal strings for
			// equal arguments, each of those writes replaces the previous one, and the key ends at
			// 125. Traced through: 95 then has no key left, 97 keeps only the key from 40789, and
			// 109 keeps only the one from 40877.
			firstManager[DialogSet.HideCondition (31907)] = 95;
			firstManager[DialogSet.HideCondition (40782)] = 96;
			// Value 96 pairs 40782 with 37881, an argument well above the 30000 to 34000 band the
			// other second arguments use. The first argument also jumps from 40773 (value 94) to
			// 40782, because value 95 has no argument in the 40000s.
			firstManager[DialogSet.HideCondition (37881)] = 96;
			firstManager[DialogSet.HideCondition (40789)] = 97;
			firstManager[DialogSet.HideCondition (31907)] = 97;
			firstManager[DialogSet.HideCondition (40796)] = 98;
			firstManager[DialogSet.HideCondition (31920)] = 98;
			firstManager[DialogSet.HideCondition (40803)] = 99;
			firstManager[DialogSet.HideCondition (31628)] = 99;
			firstManager[DialogSet.HideCondition (40810)] = 100;
			firstManager[DialogSet.HideCondition (31949)] = 100;
			firstManager[DialogSet.HideCondition (40817)] = 101;
			firstManager[DialogSet.HideCondition (32030)] = 101;
			firstManager[DialogSet.HideCondition (40824)] = 102;
			firstManager[DialogSet.HideCondition (31827)] = 102;
			firstManager[DialogSet.HideCondition (40833)] = 103;
			firstManager[DialogSet.HideCondition (31840)] = 103;
			firstManager[DialogSet.HideCondition (40840)] = 104;
			firstManager[DialogSet.HideCondition (32117)] = 104;
			firstManager[DialogSet.HideCondition (40849)] = 105;
			firstManager[DialogSet.HideCondition (32047)] = 105;
			firstManager[DialogSet.HideCondition (40856)] = 106;
			firstManager[DialogSet.HideCondition (33141)] = 106;
			firstManager[DialogSet.HideCondition (40863)] = 107;
			firstManager[DialogSet.HideCondition (31748)] = 107;
			firstManager[DialogSet.HideCondition (40870)] = 108;
			firstManager[DialogSet.HideCondition (32349)] = 108;
			firstManager[DialogSet.HideCondition (40877)] = 109;
			firstManager[DialogSet.HideCondition (31907)] = 109;
			// From value 110 to 127 each value gets exactly one key and no argument in the 40000s.
			// Value 110 comes from 33254, and the following lines map arguments such as 31392 and
			// 30897 to consecutive values.
			firstManager[DialogSet.HideCondition (33254)] = 110;
			// This line and the next both pass 31907. The write for 111 is replaced at once by
			// 112, and later lines replace that with 117 and finally 125. Under the equal-strings
			// reading, values 111 and 112 keep no key of their own.
			firstManager[DialogSet.HideCondition (31907)] = 111;
			firstManager[DialogSet.HideCondition (31907)] = 112;
			firstManager[DialogSet.HideCondition (31392)] = 113;
			firstManager[DialogSet.HideCondition (30897)] = 114;
			firstManager[DialogSet.HideCondition (31696)] = 115;
			firstManager[DialogSet.HideCondition (31974)] = 116;
			firstManager[DialogSet.HideCondition (31907)] = 117;
			firstManager[DialogSet.HideCondition (31814)] = 118;
			firstManager[DialogSet.HideCondition (32282)] = 119;
			firstManager[DialogSet.HideCondition (32138)] = 120;
			firstManager[DialogSet.HideCondition (32502)] = 121;
			firstManager[DialogSet.HideCondition (33606)] = 122;
			firstManager[DialogSet.HideCondition (31775)] = 123;
			firstManager[DialogSet.HideCondition (32427)] = 124;
			// This is the last assignment for argument 31907. Under the equal-strings reading, 125
			// is the value that stays for that key after the whole method runs, because no later
			// line passes 31907.
			firstManager[DialogSet.HideCondition (31907)] = 125;
			firstManager[DialogSet.HideCondition (33719)] = 126;
			firstManager[DialogSet.HideCondition (33235)] = 127;
			// No line assigns value 128; the values go from 127 straight to 129. Pairs resume here
			// with first arguments that mostly step by nine (40884, 40893, 40902, and so on), and
			// the second arguments are spread over 30000 to 34000 without a steady step.
			firstManager[DialogSet.HideCondition (40884)] = 129;
			firstManager[DialogSet.HideCondition (31557)] = 129;
			firstManager[DialogSet.HideCondition (40893)] = 130;
			firstManager[DialogSet.HideCondition (31578)] = 130;
			firstManager[DialogSet.HideCondition (40902)] = 131;
			firstManager[DialogSet.HideCondition (31587)] = 131;
			firstManager[DialogSet.HideCondition (40911)] = 132;
			firstManager[DialogSet.HideCondition (31656)] = 132;
			firstManager[DialogSet.HideCondition (40920)] = 133;
			firstManager[DialogSet.HideCondition (31621)] = 133;
			firstManager[DialogSet.HideCondition (40929)] = 134;
			firstManager[DialogSet.HideCondition (32607)] = 134;
			firstManager[DialogSet.HideCondition (40938)] = 135;
			firstManager[DialogSet.HideCondition (31641)] = 135;
			firstManager[DialogSet.HideCondition (40947)] = 136;
			firstManager[DialogSet.HideCondition (32192)] = 136;
			firstManager[DialogSet.HideCondition (40956)] = 137;
			firstManager[DialogSet.HideCondition (32783)] = 137;
			firstManager[DialogSet.HideCondition (40965)] = 138;
			firstManager[DialogSet.HideCondition (32300)] = 138;
			firstManager[DialogSet.HideCondition (40974)] = 139;
			firstManager[DialogSet.HideCondition (31721)] = 139;
			firstManager[DialogSet.HideCondition (40983)] = 140;
			firstManager[DialogSet.HideCondition (32476)] = 140;
			firstManager[DialogSet.HideCondition (40992)] = 141;
			// Argument 30995 was already used for value 13. When the strings are equal, this later
			// write changes that key to 141, leaving value 13 with only the key from argument
			// 40208 and giving value 141 two keys.
			firstManager[DialogSet.HideCondition (30995)] = 141;
			firstManager[DialogSet.HideCondition (41001)] = 142;
			firstManager[DialogSet.HideCondition (32700)] = 142;
			firstManager[DialogSet.HideCondition (41010)] = 143;
			firstManager[DialogSet.HideCondition (32149)] = 143;
			firstManager[DialogSet.HideCondition (41019)] = 144;
			firstManager[DialogSet.HideCondition (32626)] = 144;
			firstManager[DialogSet.HideCondition (41028)] = 145;
			firstManager[DialogSet.HideCondition (32543)] = 145;
			firstManager[DialogSet.HideCondition (41037)] = 146;
			firstManager[DialogSet.HideCondition (32677)] = 146;
			firstManager[DialogSet.HideCondition (41046)] = 147;
			firstManager[DialogSet.HideCondition (32756)] = 147;
			firstManager[DialogSet.HideCondition (41055)] = 148;
			firstManager[DialogSet.HideCondition (32106)] = 148;
			firstManager[DialogSet.HideCondition (41064)] = 149;
			firstManager[DialogSet.HideCondition (32497)] = 149;
			firstManager[DialogSet.HideCondition (41073)] = 150;
			firstManager[DialogSet.HideCondition (31888)] = 150;
			firstManager[DialogSet.HideCondition (41082)] = 151;
			firstManager[DialogSet.HideCondition (31859)] = 151;
			firstManager[DialogSet.HideCondition (41091)] = 152;
			firstManager[DialogSet.HideCondition (32218)] = 152;
			firstManager[DialogSet.HideCondition (41100)] = 153;
			firstManager[DialogSet.HideCondition (32453)] = 153;
			firstManager[DialogSet.HideCondition (41109)] = 154;
			firstManager[DialogSet.HideCondition (32354)] = 154;
			firstManager[DialogSet.HideCondition (41118)] = 155;
			firstManager[DialogSet.HideCondition (32001)] = 155;
			firstManager[DialogSet.HideCondition (41127)] = 156;
			firstManager[DialogSet.HideCondition (32573)] = 156;
			firstManager[DialogSet.HideCondition (41136)] = 157;
			firstManager[DialogSet.HideCondition (32528)] = 157;
			firstManager[DialogSet.HideCondition (41145)] = 158;
			firstManager[DialogSet.HideCondition (32650)] = 158;
			firstManager[DialogSet.HideCondition (41154)] = 159;
			firstManager[DialogSet.HideCondition (32070)] = 159;
			firstManager[DialogSet.HideCondition (41163)] = 160;
			firstManager[DialogSet.HideCondition (32857)] = 160;
			// The first argument moves from 41163 to 41181, a step of eighteen rather than nine,
			// and the step of nine resumes from there. The value still goes up by one, to 161.
			firstManager[DialogSet.HideCondition (41181)] = 161;
			firstManager[DialogSet.HideCondition (32815)] = 161;
			firstManager[DialogSet.HideCondition (41190)] = 162;
			firstManager[DialogSet.HideCondition (32881)] = 162;
			firstManager[DialogSet.HideCondition (41199)] = 163;
			firstManager[DialogSet.HideCondition (32838)] = 163;
			firstManager[DialogSet.HideCondition (41208)] = 164;
			firstManager[DialogSet.HideCondition (32870)] = 164;
			firstManager[DialogSet.HideCondition (41217)] = 165;
			firstManager[DialogSet.HideCondition (32295)] = 165;
			firstManager[DialogSet.HideCondition (41226)] = 166;
			firstManager[DialogSet.HideCondition (32894)] = 166;
			firstManager[DialogSet.HideCondition (41235)] = 167;
			firstManager[DialogSet.HideCondition (32966)] = 167;
			firstManager[DialogSet.HideCondition (41244)] = 168;
			firstManager[DialogSet.HideCondition (32911)] = 168;
			firstManager[DialogSet.HideCondition (41253)] = 169;
			firstManager[DialogSet.HideCondition (32924)] = 169;
			firstManager[DialogSet.HideCondition (41262)] = 170;
			firstManager[DialogSet.HideCondition (32947)] = 170;
			firstManager[DialogSet.HideCondition (41271)] = 171;
			firstManager[DialogSet.HideCondition (33034)] = 171;
			firstManager[DialogSet.HideCondition (41280)] = 172;
			firstManager[DialogSet.HideCondition (32979)] = 172;
			firstManager[DialogSet.HideCondition (41289)] = 173;
			firstManager[DialogSet.HideCondition (32992)] = 173;
			firstManager[DialogSet.HideCondition (41298)] = 174;
			firstManager[DialogSet.HideCondition (33015)] = 174;
			firstManager[DialogSet.HideCondition (41307)] = 175;
			firstManager[DialogSet.HideCondition (32521)] = 175;
			firstManager[DialogSet.HideCondition (41316)] = 176;
			firstManager[DialogSet.HideCondition (33047)] = 176;
			firstManager[DialogSet.HideCondition (41325)] = 177;
			firstManager[DialogSet.HideCondition (33115)] = 177;
			firstManager[DialogSet.HideCondition (41334)] = 178;
			firstManager[DialogSet.HideCondition (33060)] = 178;
			firstManager[DialogSet.HideCondition (41343)] = 179;
			firstManager[DialogSet.HideCondition (33073)] = 179;
			firstManager[DialogSet.HideCondition (41352)] = 180;
			firstManager[DialogSet.HideCondition (33128)] = 180;
			firstManager[DialogSet.HideCondition (41361)] = 181;
			firstManager[DialogSet.HideCondition (33096)] = 181;
			firstManager[DialogSet.HideCondition (41370)] = 182;
			firstManager[DialogSet.HideCondition (32739)] = 182;
			firstManager[DialogSet.HideCondition (41379)] = 183;
			firstManager[DialogSet.HideCondition (32336)] = 183;
			firstManager[DialogSet.HideCondition (41388)] = 184;
			firstManager[DialogSet.HideCondition (33209)] = 184;
			firstManager[DialogSet.HideCondition (41397)] = 185;
			firstManager[DialogSet.HideCondition (33154)] = 185;
			firstManager[DialogSet.HideCondition (41406)] = 186;
			firstManager[DialogSet.HideCondition (33167)] = 186;
			firstManager[DialogSet.HideCondition (41415)] = 187;
			firstManager[DialogSet.HideCondition (33190)] = 187;
			firstManager[DialogSet.HideCondition (41424)] = 188;
			firstManager[DialogSet.HideCondition (33222)] = 188;
			firstManager[DialogSet.HideCondition (41433)] = 189;
			firstManager[DialogSet.HideCondition (32562)] = 189;
			firstManager[DialogSet.HideCondition (41442)] = 190;
			firstManager[DialogSet.HideCondition (32432)] = 190;
			firstManager[DialogSet.HideCondition (41451)] = 191;
			firstManager[DialogSet.HideCondition (33322)] = 191;
			firstManager[DialogSet.HideCondition (41460)] = 192;
			firstManager[DialogSet.HideCondition (33267)] = 192;
			firstManager[DialogSet.HideCondition (41469)] = 193;
			firstManager[DialogSet.HideCondition (33280)] = 193;
			firstManager[DialogSet.HideCondition (41478)] = 194;
			firstManager[DialogSet.HideCondition (33346)] = 194;
			firstManager[DialogSet.HideCondition (41487)] = 195;
			firstManager[DialogSet.HideCondition (33303)] = 195;
			firstManager[DialogSet.HideCondition (41496)] = 196;
			firstManager[DialogSet.HideCondition (33335)] = 196;
			firstManager[DialogSet.HideCondition (41505)] = 197;
			firstManager[DialogSet.HideCondition (32379)] = 197;
			firstManager[DialogSet.HideCondition (41514)] = 198;
			firstManager[DialogSet.HideCondition (33359)] = 198;
			firstManager[DialogSet.HideCondition (41523)] = 199;
			firstManager[DialogSet.HideCondition (33431)] = 199;
			firstManager[DialogSet.HideCondition (41532)] = 200;
			firstManager[DialogSet.HideCondition (33376)] = 200;
			firstManager[DialogSet.HideCondition (41541)] = 201;
			firstManager[DialogSet.HideCondition (33389)] = 201;
			firstManager[DialogSet.HideCondition (41550)] = 202;
			firstManager[DialogSet.HideCondition (33412)] = 202;
			firstManager[DialogSet.HideCondition (41559)] = 203;
			firstManager[DialogSet.HideCondition (33499)] = 203;
			firstManager[DialogSet.HideCondition (41568)] = 204;
			firstManager[DialogSet.HideCondition (33444)] = 204;
			firstManager[DialogSet.HideCondition (41577)] = 205;
			firstManager[DialogSet.HideCondition (33457)] = 205;
			firstManager[DialogSet.HideCondition (41586)] = 206;
			firstManager[DialogSet.HideCondition (33480)] = 206;
			// Value 207 has only this key, from 32732, while 206 before it and 208 after it each
			// get a pair. The first argument also steps from 41586 to 41595 across this line, so
			// no argument in the 40000s belongs to 207.
			firstManager[DialogSet.HideCondition (32732)] = 207;
			firstManager[DialogSet.HideCondition (41595)] = 208;
			firstManager[DialogSet.HideCondition (33512)] = 208;
			firstManager[DialogSet.HideCondition (41604)] = 209;
			firstManager[DialogSet.HideCondition (33580)] = 209;
			firstManager[DialogSet.HideCondition (41613)] = 210;
			firstManager[DialogSet.HideCondition (33525)] = 210;
			firstManager[DialogSet.HideCondition (41622)] = 211;
			firstManager[DialogSet.HideCondition (33538)] = 211;
			firstManager[DialogSet.HideCondition (41631)] = 212;
			firstManager[DialogSet.HideCondition (33593)] = 212;
			firstManager[DialogSet.HideCondition (41640)] = 213;
			firstManager[DialogSet.HideCondition (33561)] = 213;
			firstManager[DialogSet.HideCondition (41649)] = 214;
			firstManager[DialogSet.HideCondition (32594)] = 214;
			firstManager[DialogSet.HideCondition (41658)] = 215;
			firstManager[DialogSet.HideCondition (32414)] = 215;
			firstManager[DialogSet.HideCondition (41667)] = 216;
			firstManager[DialogSet.HideCondition (33674)] = 216;
			firstManager[DialogSet.HideCondition (41676)] = 217;
			firstManager[DialogSet.HideCondition (33619)] = 217;
			firstManager[DialogSet.HideCondition (41685)] = 218;
			firstManager[DialogSet.HideCondition (33632)] = 218;
			firstManager[DialogSet.HideCondition (41694)] = 219;
			firstManager[DialogSet.HideCondition (33655)] = 219;
			firstManager[DialogSet.HideCondition (41703)] = 220;
			firstManager[DialogSet.HideCondition (33687)] = 220;
			firstManager[DialogSet.HideCondition (41712)] = 221;
			firstManager[DialogSet.HideCondition (32639)] = 221;
			// The last write gives the largest value, 222, from a single key. After it, the table
			// holds each distinct key produced above with the value from its final assignment.
			// Nothing changes it again until SaveOutline runs once more and swaps in a new
			// dictionary.
			firstManager[DialogSet.HideCondition (33700)] = 222;
		}
	}
}
