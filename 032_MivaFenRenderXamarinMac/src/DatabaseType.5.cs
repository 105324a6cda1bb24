/*
 * Builds two static lookup tables that map strings returned by DialogSet.HideCondition to integer
 * positions from 0 to 222. UpdateFile fills idPosition and CopySelection fills versionInstance,
 * each from the same sequence of arguments and the same values, so a string has the same position
 * in both unless a caller changes one table later. Each method replaces its field with a new
 * dictionary and then fills it in place. A caller therefore has to run a method before reading its
 * field, and rerunning it drops every entry added to the old table. Each position is the literal
 * on its line, not something computed from the argument.
 */
using System;
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Mac
{
    internal partial class DatabaseType : ProjectEventArgs {

        /// <summary>
        /// Sets idPosition to a new table of 223 assignments, each pairing the string from one
        /// HideCondition call with a position. The values count up by one in line order, so a
        /// line's value is its place in this list. Lookups through idPosition[key] return that
        /// value. The indexer throws KeyNotFoundException for a string that was never added, so
        /// callers unsure of a key need TryGetValue or ContainsKey. Inserting a line in the middle
        /// shifts no other values by itself. Each later literal has to be renumbered by hand if the
        /// positions must stay contiguous.
        /// </summary>
        private static void UpdateFile ()
        {
            // A Dictionary<string, int> built without a comparer compares keys ordinally and
            // case-sensitively. Two strings that differ only in case become separate entries, and
            // a lookup must match the exact characters HideCondition produced. The field points at
            // this new, empty table before any entry is added. If a HideCondition call throws
            // partway through, idPosition keeps a partly filled table, not the previous one.
            idPosition = new Dictionary <System.String, System.Int32> ();
            // Entries go in through the indexer setter, not Add. A key that is already present
            // therefore has its value replaced without an exception, and the last assignment for
            // that key is the one kept. A null key still throws ArgumentNullException, because
            // Dictionary never accepts null keys. Example: the string from HideCondition(30788)
            // maps to 0, so idPosition[thatString] returns 0.
            idPosition [DialogSet.HideCondition (30788)] = 0;
            idPosition [DialogSet.HideCondition (30799)] = 1;
            idPosition [DialogSet.HideCondition (30812)] = 2;
            idPosition [DialogSet.HideCondition (30829)] = 3;
            idPosition [DialogSet.HideCondition (30850)] = 4;
            idPosition [DialogSet.HideCondition (30863)] = 5;
            idPosition [DialogSet.HideCondition (30878)] = 6;
            idPosition [DialogSet.HideCondition (31673)] = 7;
            idPosition [DialogSet.HideCondition (30918)] = 8;
            idPosition [DialogSet.HideCondition (30937)] = 9;
            idPosition [DialogSet.HideCondition (30958)] = 10;
            idPosition [DialogSet.HideCondition (30975)] = 11;
            idPosition [DialogSet.HideCondition (30984)] = 12;
            // The argument 30995 appears again at position 140. If HideCondition returns the same
            // string both times, the later assignment replaces this one and the lookup yields 140,
            // not 13. No key would then map to 13.
            idPosition [DialogSet.HideCondition (30995)] = 13;
            idPosition [DialogSet.HideCondition (31008)] = 14;
            idPosition [DialogSet.HideCondition (31021)] = 15;
            idPosition [DialogSet.HideCondition (31032)] = 16;
            idPosition [DialogSet.HideCondition (31041)] = 17;
            idPosition [DialogSet.HideCondition (31048)] = 18;
            idPosition [DialogSet.HideCondition (31055)] = 19;
            idPosition [DialogSet.HideCondition (31066)] = 20;
            idPosition [DialogSet.HideCondition (31075)] = 21;
            idPosition [DialogSet.HideCondition (31084)] = 22;
            idPosition [DialogSet.HideCondition (31091)] = 23;
            idPosition [DialogSet.HideCondition (31102)] = 24;
            idPosition [DialogSet.HideCondition (31113)] = 25;
            idPosition [DialogSet.HideCondition (31122)] = 26;
            idPosition [DialogSet.HideCondition (31133)] = 27;
            idPosition [DialogSet.HideCondition (31152)] = 28;
            idPosition [DialogSet.HideCondition (31161)] = 29;
            idPosition [DialogSet.HideCondition (31172)] = 30;
            idPosition [DialogSet.HideCondition (31187)] = 31;
            idPosition [DialogSet.HideCondition (31204)] = 32;
            // From here through position 59 the arguments mostly rise by exactly 3 (31209, 31212,
            // 31215 and on). The two small arguments below break that step, so no formula turns an
            // argument into a position. Every entry has to be kept as an explicit line.
            idPosition [DialogSet.HideCondition (31209)] = 33;
            idPosition [DialogSet.HideCondition (31212)] = 34;
            idPosition [DialogSet.HideCondition (31215)] = 35;
            idPosition [DialogSet.HideCondition (31218)] = 36;
            idPosition [DialogSet.HideCondition (31221)] = 37;
            idPosition [DialogSet.HideCondition (31224)] = 38;
            idPosition [DialogSet.HideCondition (31227)] = 39;
            // The argument 166 sits far outside the surrounding range, yet its position is 40,
            // between 39 and 41. Positions follow line order alone and do not depend on the size
            // of the argument.
            idPosition [DialogSet.HideCondition (166)] = 40;
            idPosition [DialogSet.HideCondition (31230)] = 41;
            idPosition [DialogSet.HideCondition (31233)] = 42;
            idPosition [DialogSet.HideCondition (31236)] = 43;
            idPosition [DialogSet.HideCondition (31239)] = 44;
            idPosition [DialogSet.HideCondition (31242)] = 45;
            idPosition [DialogSet.HideCondition (31245)] = 46;
            idPosition [DialogSet.HideCondition (31248)] = 47;
            idPosition [DialogSet.HideCondition (31251)] = 48;
            idPosition [DialogSet.HideCondition (31254)] = 49;
            idPosition [DialogSet.HideCondition (31257)] = 50;
            idPosition [DialogSet.HideCondition (31260)] = 51;
            idPosition [DialogSet.HideCondition (31263)] = 52;
            idPosition [DialogSet.HideCondition (31266)] = 53;
            // Like the argument 166 above, 163 is out of step with its neighbours yet still takes
            // the next position, 54.
            idPosition [DialogSet.HideCondition (163)] = 54;
            idPosition [DialogSet.HideCondition (31269)] = 55;
            idPosition [DialogSet.HideCondition (31272)] = 56;
            idPosition [DialogSet.HideCondition (31275)] = 57;
            idPosition [DialogSet.HideCondition (31278)] = 58;
            idPosition [DialogSet.HideCondition (31281)] = 59;
            idPosition [DialogSet.HideCondition (31304)] = 60;
            idPosition [DialogSet.HideCondition (31323)] = 61;
            idPosition [DialogSet.HideCondition (31348)] = 62;
            idPosition [DialogSet.HideCondition (31371)] = 63;
            // The argument 32095 is larger than those on the lines around it, but it still gets
            // 64, the next value in line order. Sorting these lines by argument would change which
            // string gets which position.
            idPosition [DialogSet.HideCondition (32095)] = 64;
            idPosition [DialogSet.HideCondition (31411)] = 65;
            idPosition [DialogSet.HideCondition (31414)] = 66;
            idPosition [DialogSet.HideCondition (31417)] = 67;
            idPosition [DialogSet.HideCondition (31420)] = 68;
            idPosition [DialogSet.HideCondition (31423)] = 69;
            idPosition [DialogSet.HideCondition (31426)] = 70;
            idPosition [DialogSet.HideCondition (31429)] = 71;
            idPosition [DialogSet.HideCondition (31432)] = 72;
            idPosition [DialogSet.HideCondition (31435)] = 73;
            idPosition [DialogSet.HideCondition (31438)] = 74;
            idPosition [DialogSet.HideCondition (31441)] = 75;
            idPosition [DialogSet.HideCondition (31444)] = 76;
            idPosition [DialogSet.HideCondition (31447)] = 77;
            idPosition [DialogSet.HideCondition (31450)] = 78;
            idPosition [DialogSet.HideCondition (31453)] = 79;
            idPosition [DialogSet.HideCondition (31456)] = 80;
            idPosition [DialogSet.HideCondition (31459)] = 81;
            idPosition [DialogSet.HideCondition (31462)] = 82;
            idPosition [DialogSet.HideCondition (31465)] = 83;
            idPosition [DialogSet.HideCondition (31468)] = 84;
            idPosition [DialogSet.HideCondition (31471)] = 85;
            idPosition [DialogSet.HideCondition (31474)] = 86;
            idPosition [DialogSet.HideCondition (31477)] = 87;
            idPosition [DialogSet.HideCondition (31480)] = 88;
            idPosition [DialogSet.HideCondition (31483)] = 89;
            idPosition [DialogSet.HideCondition (31486)] = 90;
            idPosition [DialogSet.HideCondition (31489)] = 91;
            idPosition [DialogSet.HideCondition (31508)] = 92;
            idPosition [DialogSet.HideCondition (31515)] = 93;
            idPosition [DialogSet.HideCondition (31536)] = 94;
            // First of seven assignments with the argument 31907, at positions 95, 97, 109, 111,
            // 112, 117 and 125. If each call returns the same string, every later line overwrites
            // the value set here, and only the last, 125, remains.
            idPosition [DialogSet.HideCondition (31907)] = 95;
            // The argument 37881 is the largest in the table. It takes position 96 like any other
            // line, and its size has no effect on the value.
            idPosition [DialogSet.HideCondition (37881)] = 96;
            // Second use of 31907. Under the same assumption it replaces the 95 set two lines
            // above with 97, which is itself replaced further down.
            idPosition [DialogSet.HideCondition (31907)] = 97;
            idPosition [DialogSet.HideCondition (31920)] = 98;
            idPosition [DialogSet.HideCondition (31628)] = 99;
            idPosition [DialogSet.HideCondition (31949)] = 100;
            idPosition [DialogSet.HideCondition (32030)] = 101;
            idPosition [DialogSet.HideCondition (31827)] = 102;
            idPosition [DialogSet.HideCondition (31840)] = 103;
            idPosition [DialogSet.HideCondition (32117)] = 104;
            idPosition [DialogSet.HideCondition (32047)] = 105;
            idPosition [DialogSet.HideCondition (33141)] = 106;
            idPosition [DialogSet.HideCondition (31748)] = 107;
            idPosition [DialogSet.HideCondition (32349)] = 108;
            // Third use of 31907, now setting 109, which is replaced by later lines.
            idPosition [DialogSet.HideCondition (31907)] = 109;
            idPosition [DialogSet.HideCondition (33254)] = 110;
            // Fourth use of 31907. If the strings match, 111 lasts only until the next line sets
            // 112.
            idPosition [DialogSet.HideCondition (31907)] = 111;
            idPosition [DialogSet.HideCondition (31907)] = 112;
            idPosition [DialogSet.HideCondition (31392)] = 113;
            // The argument 30897 is lower than most early arguments, yet it comes here at 114. The
            // table is in no sorted order by argument, so an entry's neighbours in the code say
            // nothing about its key.
            idPosition [DialogSet.HideCondition (30897)] = 114;
            idPosition [DialogSet.HideCondition (31696)] = 115;
            idPosition [DialogSet.HideCondition (31974)] = 116;
            // Sixth use of 31907. It sets 117, which the final use at position 125 overwrites.
            idPosition [DialogSet.HideCondition (31907)] = 117;
            idPosition [DialogSet.HideCondition (31814)] = 118;
            idPosition [DialogSet.HideCondition (32282)] = 119;
            idPosition [DialogSet.HideCondition (32138)] = 120;
            idPosition [DialogSet.HideCondition (32502)] = 121;
            idPosition [DialogSet.HideCondition (33606)] = 122;
            idPosition [DialogSet.HideCondition (31775)] = 123;
            idPosition [DialogSet.HideCondition (32427)] = 124;
            // Last use of 31907. If HideCondition returns one string for one argument, this
            // assignment decides the final value, so that string looks up as 125 and no key is
            // left for 95, 97, 109, 111, 112 or 117.
            idPosition [DialogSet.HideCondition (31907)] = 125;
            idPosition [DialogSet.HideCondition (33719)] = 126;
            idPosition [DialogSet.HideCondition (33235)] = 127;
            idPosition [DialogSet.HideCondition (31557)] = 128;
            idPosition [DialogSet.HideCondition (31578)] = 129;
            idPosition [DialogSet.HideCondition (31587)] = 130;
            idPosition [DialogSet.HideCondition (31656)] = 131;
            idPosition [DialogSet.HideCondition (31621)] = 132;
            idPosition [DialogSet.HideCondition (32607)] = 133;
            idPosition [DialogSet.HideCondition (31641)] = 134;
            idPosition [DialogSet.HideCondition (32192)] = 135;
            idPosition [DialogSet.HideCondition (32783)] = 136;
            idPosition [DialogSet.HideCondition (32300)] = 137;
            idPosition [DialogSet.HideCondition (31721)] = 138;
            idPosition [DialogSet.HideCondition (32476)] = 139;
            // Second use of 30995, after position 13. As the later line it supplies the final
            // value, 140, if both calls return equal strings.
            idPosition [DialogSet.HideCondition (30995)] = 140;
            idPosition [DialogSet.HideCondition (32700)] = 141;
            idPosition [DialogSet.HideCondition (32149)] = 142;
            idPosition [DialogSet.HideCondition (32626)] = 143;
            idPosition [DialogSet.HideCondition (32543)] = 144;
            idPosition [DialogSet.HideCondition (32677)] = 145;
            idPosition [DialogSet.HideCondition (32756)] = 146;
            idPosition [DialogSet.HideCondition (32106)] = 147;
            idPosition [DialogSet.HideCondition (32497)] = 148;
            idPosition [DialogSet.HideCondition (31888)] = 149;
            idPosition [DialogSet.HideCondition (31859)] = 150;
            idPosition [DialogSet.HideCondition (32218)] = 151;
            idPosition [DialogSet.HideCondition (32453)] = 152;
            idPosition [DialogSet.HideCondition (32354)] = 153;
            idPosition [DialogSet.HideCondition (32001)] = 154;
            idPosition [DialogSet.HideCondition (32573)] = 155;
            idPosition [DialogSet.HideCondition (32528)] = 156;
            idPosition [DialogSet.HideCondition (32650)] = 157;
            idPosition [DialogSet.HideCondition (32070)] = 158;
            idPosition [DialogSet.HideCondition (32857)] = 159;
            idPosition [DialogSet.HideCondition (32802)] = 160;
            idPosition [DialogSet.HideCondition (32815)] = 161;
            idPosition [DialogSet.HideCondition (32881)] = 162;
            idPosition [DialogSet.HideCondition (32838)] = 163;
            idPosition [DialogSet.HideCondition (32870)] = 164;
            idPosition [DialogSet.HideCondition (32295)] = 165;
            idPosition [DialogSet.HideCondition (32894)] = 166;
            idPosition [DialogSet.HideCondition (32966)] = 167;
            idPosition [DialogSet.HideCondition (32911)] = 168;
            idPosition [DialogSet.HideCondition (32924)] = 169;
            idPosition [DialogSet.HideCondition (32947)] = 170;
            idPosition [DialogSet.HideCondition (33034)] = 171;
            idPosition [DialogSet.HideCondition (32979)] = 172;
            idPosition [DialogSet.HideCondition (32992)] = 173;
            idPosition [DialogSet.HideCondition (33015)] = 174;
            idPosition [DialogSet.HideCondition (32521)] = 175;
            idPosition [DialogSet.HideCondition (33047)] = 176;
            idPosition [DialogSet.HideCondition (33115)] = 177;
            idPosition [DialogSet.HideCondition (33060)] = 178;
            idPosition [DialogSet.HideCondition (33073)] = 179;
            idPosition [DialogSet.HideCondition (33128)] = 180;
            idPosition [DialogSet.HideCondition (33096)] = 181;
            idPosition [DialogSet.HideCondition (32739)] = 182;
            idPosition [DialogSet.HideCondition (32336)] = 183;
            idPosition [DialogSet.HideCondition (33209)] = 184;
            idPosition [DialogSet.HideCondition (33154)] = 185;
            idPosition [DialogSet.HideCondition (33167)] = 186;
            idPosition [DialogSet.HideCondition (33190)] = 187;
            idPosition [DialogSet.HideCondition (33222)] = 188;
            idPosition [DialogSet.HideCondition (32562)] = 189;
            idPosition [DialogSet.HideCondition (32432)] = 190;
            idPosition [DialogSet.HideCondition (33322)] = 191;
            idPosition [DialogSet.HideCondition (33267)] = 192;
            idPosition [DialogSet.HideCondition (33280)] = 193;
            idPosition [DialogSet.HideCondition (33346)] = 194;
            idPosition [DialogSet.HideCondition (33303)] = 195;
            idPosition [DialogSet.HideCondition (33335)] = 196;
            idPosition [DialogSet.HideCondition (32379)] = 197;
            idPosition [DialogSet.HideCondition (33359)] = 198;
            idPosition [DialogSet.HideCondition (33431)] = 199;
            idPosition [DialogSet.HideCondition (33376)] = 200;
            idPosition [DialogSet.HideCondition (33389)] = 201;
            idPosition [DialogSet.HideCondition (33412)] = 202;
            idPosition [DialogSet.HideCondition (33499)] = 203;
            idPosition [DialogSet.HideCondition (33444)] = 204;
            idPosition [DialogSet.HideCondition (33457)] = 205;
            idPosition [DialogSet.HideCondition (33480)] = 206;
            idPosition [DialogSet.HideCondition (32732)] = 207;
            idPosition [DialogSet.HideCondition (33512)] = 208;
            idPosition [DialogSet.HideCondition (33580)] = 209;
            idPosition [DialogSet.HideCondition (33525)] = 210;
            idPosition [DialogSet.HideCondition (33538)] = 211;
            idPosition [DialogSet.HideCondition (33593)] = 212;
            idPosition [DialogSet.HideCondition (33561)] = 213;
            idPosition [DialogSet.HideCondition (32594)] = 214;
            idPosition [DialogSet.HideCondition (32414)] = 215;
            idPosition [DialogSet.HideCondition (33674)] = 216;
            idPosition [DialogSet.HideCondition (33619)] = 217;
            idPosition [DialogSet.HideCondition (33632)] = 218;
            idPosition [DialogSet.HideCondition (33655)] = 219;
            idPosition [DialogSet.HideCondition (33687)] = 220;
            idPosition [DialogSet.HideCondition (32639)] = 221;
            // Last entry and highest position, 222. The code makes 223 assignments. If the
            // repeated arguments 31907 and 30995 return repeated strings, the table ends with 7
            // fewer keys (216 entries), so Count is below 223 and the values do not form an
            // unbroken run from 0 to 222.
            idPosition [DialogSet.HideCondition (33700)] = 222;
        }

        /// <summary>
        /// Sets versionInstance to a new table built from the same 223 argument-and-value pairs as
        /// UpdateFile, in the same order. The two tables are separate Dictionary objects, so
        /// adding, removing or changing an entry in one leaves the other untouched. Because the
        /// pairs are written out twice, an entry added or renumbered in one method has to be
        /// repeated in the other, or the same string will map to different positions in the two
        /// tables.
        /// </summary>
        private static void CopySelection ()
        {
            // The field gets a new empty table before any entry is added, with the same ordinal,
            // case-sensitive key comparison as idPosition. Code that kept the earlier dictionary
            // object still sees the old contents, and versionInstance sees only what this call
            // adds.
            versionInstance = new Dictionary <System.String, System.Int32> ();
            // Uses the indexer setter here too, so a repeated key replaces its value silently and
            // a null key throws ArgumentNullException. Example: the string from
            // HideCondition(30788) looks up as 0 here, just as in idPosition.
            versionInstance [DialogSet.HideCondition (30788)] = 0;
            versionInstance [DialogSet.HideCondition (30799)] = 1;
            versionInstance [DialogSet.HideCondition (30812)] = 2;
            versionInstance [DialogSet.HideCondition (30829)] = 3;
            versionInstance [DialogSet.HideCondition (30850)] = 4;
            versionInstance [DialogSet.HideCondition (30863)] = 5;
            versionInstance [DialogSet.HideCondition (30878)] = 6;
            versionInstance [DialogSet.HideCondition (31673)] = 7;
            versionInstance [DialogSet.HideCondition (30918)] = 8;
            versionInstance [DialogSet.HideCondition (30937)] = 9;
            versionInstance [DialogSet.HideCondition (30958)] = 10;
            versionInstance [DialogSet.HideCondition (30975)] = 11;
            versionInstance [DialogSet.HideCondition (30984)] = 12;
            // Like its twin in UpdateFile, 30995 returns at position 140. If the strings match,
            // that later line decides the value.
            versionInstance [DialogSet.HideCondition (30995)] = 13;
            versionInstance [DialogSet.HideCondition (31008)] = 14;
            versionInstance [DialogSet.HideCondition (31021)] = 15;
            versionInstance [DialogSet.HideCondition (31032)] = 16;
            versionInstance [DialogSet.HideCondition (31041)] = 17;
            versionInstance [DialogSet.HideCondition (31048)] = 18;
            versionInstance [DialogSet.HideCondition (31055)] = 19;
            versionInstance [DialogSet.HideCondition (31066)] = 20;
            versionInstance [DialogSet.HideCondition (31075)] = 21;
            versionInstance [DialogSet.HideCondition (31084)] = 22;
            versionInstance [DialogSet.HideCondition (31091)] = 23;
            versionInstance [DialogSet.HideCondition (31102)] = 24;
            versionInstance [DialogSet.HideCondition (31113)] = 25;
            versionInstance [DialogSet.HideCondition (31122)] = 26;
            versionInstance [DialogSet.HideCondition (31133)] = 27;
            versionInstance [DialogSet.HideCondition (31152)] = 28;
            versionInstance [DialogSet.HideCondition (31161)] = 29;
            versionInstance [DialogSet.HideCondition (31172)] = 30;
            versionInstance [DialogSet.HideCondition (31187)] = 31;
            versionInstance [DialogSet.HideCondition (31204)] = 32;
            versionInstance [DialogSet.HideCondition (31209)] = 33;
            versionInstance [DialogSet.HideCondition (31212)] = 34;
            // Worked example: HideCondition(31215) is paired with 35 here and in UpdateFile, so
            // versionInstance[s] and idPosition[s] both return 35 for that string.
            versionInstance [DialogSet.HideCondition (31215)] = 35;
            versionInstance [DialogSet.HideCondition (31218)] = 36;
            versionInstance [DialogSet.HideCondition (31221)] = 37;
            versionInstance [DialogSet.HideCondition (31224)] = 38;
            versionInstance [DialogSet.HideCondition (31227)] = 39;
            // Repeats the out-of-range argument 166 at position 40, keeping this table in line
            // with idPosition.
            versionInstance [DialogSet.HideCondition (166)] = 40;
            versionInstance [DialogSet.HideCondition (31230)] = 41;
            versionInstance [DialogSet.HideCondition (31233)] = 42;
            versionInstance [DialogSet.HideCondition (31236)] = 43;
            versionInstance [DialogSet.HideCondition (31239)] = 44;
            versionInstance [DialogSet.HideCondition (31242)] = 45;
            versionInstance [DialogSet.HideCondition (31245)] = 46;
            versionInstance [DialogSet.HideCondition (31248)] = 47;
            versionInstance [DialogSet.HideCondition (31251)] = 48;
            versionInstance [DialogSet.HideCondition (31254)] = 49;
            versionInstance [DialogSet.HideCondition (31257)] = 50;
            versionInstance [DialogSet.HideCondition (31260)] = 51;
            versionInstance [DialogSet.HideCondition (31263)] = 52;
            versionInstance [DialogSet.HideCondition (31266)] = 53;
            // Repeats the argument 163 at position 54, matching the first table.
            versionInstance [DialogSet.HideCondition (163)] = 54;
            versionInstance [DialogSet.HideCondition (31269)] = 55;
            versionInstance [DialogSet.HideCondition (31272)] = 56;
            versionInstance [DialogSet.HideCondition (31275)] = 57;
            versionInstance [DialogSet.HideCondition (31278)] = 58;
            versionInstance [DialogSet.HideCondition (31281)] = 59;
            versionInstance [DialogSet.HideCondition (31304)] = 60;
            versionInstance [DialogSet.HideCondition (31323)] = 61;
            versionInstance [DialogSet.HideCondition (31348)] = 62;
            versionInstance [DialogSet.HideCondition (31371)] = 63;
            versionInstance [DialogSet.HideCondition (32095)] = 64;
            versionInstance [DialogSet.HideCondition (31411)] = 65;
            versionInstance [DialogSet.HideCondition (31414)] = 66;
            versionInstance [DialogSet.HideCondition (31417)] = 67;
            versionInstance [DialogSet.HideCondition (31420)] = 68;
            versionInstance [DialogSet.HideCondition (31423)] = 69;
            versionInstance [DialogSet.HideCondition (31426)] = 70;
            versionInstance [DialogSet.HideCondition (31429)] = 71;
            versionInstance [DialogSet.HideCondition (31432)] = 72;
            versionInstance [DialogSet.HideCondition (31435)] = 73;
            versionInstance [DialogSet.HideCondition (31438)] = 74;
            versionInstance [DialogSet.HideCondition (31441)] = 75;
            versionInstance [DialogSet.HideCondition (31444)] = 76;
            versionInstance [DialogSet.HideCondition (31447)] = 77;
            versionInstance [DialogSet.HideCondition (31450)] = 78;
            versionInstance [DialogSet.HideCondition (31453)] = 79;
            versionInstance [DialogSet.HideCondition (31456)] = 80;
            versionInstance [DialogSet.HideCondition (31459)] = 81;
            versionInstance [DialogSet.HideCondition (31462)] = 82;
            versionInstance [DialogSet.HideCondition (31465)] = 83;
            versionInstance [DialogSet.HideCondition (31468)] = 84;
            versionInstance [DialogSet.HideCondition (31471)] = 85;
            versionInstance [DialogSet.HideCondition (31474)] = 86;
            versionInstance [DialogSet.HideCondition (31477)] = 87;
            versionInstance [DialogSet.HideCondition (31480)] = 88;
            versionInstance [DialogSet.HideCondition (31483)] = 89;
            versionInstance [DialogSet.HideCondition (31486)] = 90;
            versionInstance [DialogSet.HideCondition (31489)] = 91;
            versionInstance [DialogSet.HideCondition (31508)] = 92;
            versionInstance [DialogSet.HideCondition (31515)] = 93;
            versionInstance [DialogSet.HideCondition (31536)] = 94;
            // First of the same seven 31907 assignments found in UpdateFile. Under equal strings,
            // only the last value written, 125, survives.
            versionInstance [DialogSet.HideCondition (31907)] = 95;
            versionInstance [DialogSet.HideCondition (37881)] = 96;
            versionInstance [DialogSet.HideCondition (31907)] = 97;
            versionInstance [DialogSet.HideCondition (31920)] = 98;
            versionInstance [DialogSet.HideCondition (31628)] = 99;
            versionInstance [DialogSet.HideCondition (31949)] = 100;
            versionInstance [DialogSet.HideCondition (32030)] = 101;
            versionInstance [DialogSet.HideCondition (31827)] = 102;
            versionInstance [DialogSet.HideCondition (31840)] = 103;
            versionInstance [DialogSet.HideCondition (32117)] = 104;
            versionInstance [DialogSet.HideCondition (32047)] = 105;
            versionInstance [DialogSet.HideCondition (33141)] = 106;
            versionInstance [DialogSet.HideCondition (31748)] = 107;
            versionInstance [DialogSet.HideCondition (32349)] = 108;
            versionInstance [DialogSet.HideCondition (31907)] = 109;
            versionInstance [DialogSet.HideCondition (33254)] = 110;
            versionInstance [DialogSet.HideCondition (31907)] = 111;
            versionInstance [DialogSet.HideCondition (31907)] = 112;
            versionInstance [DialogSet.HideCondition (31392)] = 113;
            versionInstance [DialogSet.HideCondition (30897)] = 114;
            versionInstance [DialogSet.HideCondition (31696)] = 115;
            versionInstance [DialogSet.HideCondition (31974)] = 116;
            versionInstance [DialogSet.HideCondition (31907)] = 117;
            versionInstance [DialogSet.HideCondition (31814)] = 118;
            versionInstance [DialogSet.HideCondition (32282)] = 119;
            versionInstance [DialogSet.HideCondition (32138)] = 120;
            versionInstance [DialogSet.HideCondition (32502)] = 121;
            versionInstance [DialogSet.HideCondition (33606)] = 122;
            versionInstance [DialogSet.HideCondition (31775)] = 123;
            versionInstance [DialogSet.HideCondition (32427)] = 124;
            // Final 31907 assignment in this method. If the strings match, this line fixes the
            // value at 125 for versionInstance, just as in idPosition.
            versionInstance [DialogSet.HideCondition (31907)] = 125;
            versionInstance [DialogSet.HideCondition (33719)] = 126;
            versionInstance [DialogSet.HideCondition (33235)] = 127;
            versionInstance [DialogSet.HideCondition (31557)] = 128;
            versionInstance [DialogSet.HideCondition (31578)] = 129;
            versionInstance [DialogSet.HideCondition (31587)] = 130;
            versionInstance [DialogSet.HideCondition (31656)] = 131;
            versionInstance [DialogSet.HideCondition (31621)] = 132;
            versionInstance [DialogSet.HideCondition (32607)] = 133;
            versionInstance [DialogSet.HideCondition (31641)] = 134;
            versionInstance [DialogSet.HideCondition (32192)] = 135;
            versionInstance [DialogSet.HideCondition (32783)] = 136;
            versionInstance [DialogSet.HideCondition (32300)] = 137;
            versionInstance [DialogSet.HideCondition (31721)] = 138;
            versionInstance [DialogSet.HideCondition (32476)] = 139;
            // Second 30995 entry. If the strings match, it replaces the earlier 13 with 140, so
            // lookups in both tables agree on 140.
            versionInstance [DialogSet.HideCondition (30995)] = 140;
            versionInstance [DialogSet.HideCondition (32700)] = 141;
            versionInstance [DialogSet.HideCondition (32149)] = 142;
            versionInstance [DialogSet.HideCondition (32626)] = 143;
            versionInstance [DialogSet.HideCondition (32543)] = 144;
            versionInstance [DialogSet.HideCondition (32677)] = 145;
            versionInstance [DialogSet.HideCondition (32756)] = 146;
            versionInstance [DialogSet.HideCondition (32106)] = 147;
            versionInstance [DialogSet.HideCondition (32497)] = 148;
            versionInstance [DialogSet.HideCondition (31888)] = 149;
            versionInstance [DialogSet.HideCondition (31859)] = 150;
            versionInstance [DialogSet.HideCondition (32218)] = 151;
            versionInstance [DialogSet.HideCondition (32453)] = 152;
            versionInstance [DialogSet.HideCondition (32354)] = 153;
            versionInstance [DialogSet.HideCondition (32001)] = 154;
            versionInstance [DialogSet.HideCondition (32573)] = 155;
            versionInstance [DialogSet.HideCondition (32528)] = 156;
            versionInstance [DialogSet.HideCondition (32650)] = 157;
            versionInstance [DialogSet.HideCondition (32070)] = 158;
            versionInstance [DialogSet.HideCondition (32857)] = 159;
            versionInstance [DialogSet.HideCondition (32802)] = 160;
            versionInstance [DialogSet.HideCondition (32815)] = 161;
            versionInstance [DialogSet.HideCondition (32881)] = 162;
            versionInstance [DialogSet.HideCondition (32838)] = 163;
            versionInstance [DialogSet.HideCondition (32870)] = 164;
            versionInstance [DialogSet.HideCondition (32295)] = 165;
            versionInstance [DialogSet.HideCondition (32894)] = 166;
            versionInstance [DialogSet.HideCondition (32966)] = 167;
            versionInstance [DialogSet.HideCondition (32911)] = 168;
            versionInstance [DialogSet.HideCondition (32924)] = 169;
            versionInstance [DialogSet.HideCondition (32947)] = 170;
            versionInstance [DialogSet.HideCondition (33034)] = 171;
            versionInstance [DialogSet.HideCondition (32979)] = 172;
            versionInstance [DialogSet.HideCondition (32992)] = 173;
            versionInstance [DialogSet.HideCondition (33015)] = 174;
            versionInstance [DialogSet.HideCondition (32521)] = 175;
            versionInstance [DialogSet.HideCondition (33047)] = 176;
            versionInstance [DialogSet.HideCondition (33115)] = 177;
            versionInstance [DialogSet.HideCondition (33060)] = 178;
            versionInstance [DialogSet.HideCondition (33073)] = 179;
            versionInstance [DialogSet.HideCondition (33128)] = 180;
            versionInstance [DialogSet.HideCondition (33096)] = 181;
            versionInstance [DialogSet.HideCondition (32739)] = 182;
            versionInstance [DialogSet.HideCondition (32336)] = 183;
            versionInstance [DialogSet.HideCondition (33209)] = 184;
            versionInstance [DialogSet.HideCondition (33154)] = 185;
            versionInstance [DialogSet.HideCondition (33167)] = 186;
            versionInstance [DialogSet.HideCondition (33190)] = 187;
            versionInstance [DialogSet.HideCondition (33222)] = 188;
            versionInstance [DialogSet.HideCondition (32562)] = 189;
            versionInstance [DialogSet.HideCondition (32432)] = 190;
            versionInstance [DialogSet.HideCondition (33322)] = 191;
            versionInstance [DialogSet.HideCondition (33267)] = 192;
            versionInstance [DialogSet.HideCondition (33280)] = 193;
            versionInstance [DialogSet.HideCondition (33346)] = 194;
            versionInstance [DialogSet.HideCondition (33303)] = 195;
            versionInstance [DialogSet.HideCondition (33335)] = 196;
            versionInstance [DialogSet.HideCondition (32379)] = 197;
            versionInstance [DialogSet.HideCondition (33359)] = 198;
            versionInstance [DialogSet.HideCondition (33431)] = 199;
            versionInstance [DialogSet.HideCondition (33376)] = 200;
            versionInstance [DialogSet.HideCondition (33389)] = 201;
            versionInstance [DialogSet.HideCondition (33412)] = 202;
            versionInstance [DialogSet.HideCondition (33499)] = 203;
            versionInstance [DialogSet.HideCondition (33444)] = 204;
            versionInstance [DialogSet.HideCondition (33457)] = 205;
            versionInstance [DialogSet.HideCondition (33480)] = 206;
            versionInstance [DialogSet.HideCondition (32732)] = 207;
            versionInstance [DialogSet.HideCondition (33512)] = 208;
            versionInstance [DialogSet.HideCondition (33580)] = 209;
            versionInstance [DialogSet.HideCondition (33525)] = 210;
            versionInstance [DialogSet.HideCondition (33538)] = 211;
            versionInstance [DialogSet.HideCondition (33593)] = 212;
            versionInstance [DialogSet.HideCondition (33561)] = 213;
            versionInstance [DialogSet.HideCondition (32594)] = 214;
            versionInstance [DialogSet.HideCondition (32414)] = 215;
            versionInstance [DialogSet.HideCondition (33674)] = 216;
            versionInstance [DialogSet.HideCondition (33619)] = 217;
            versionInstance [DialogSet.HideCondition (33632)] = 218;
            versionInstance [DialogSet.HideCondition (33655)] = 219;
            versionInstance [DialogSet.HideCondition (33687)] = 220;
            versionInstance [DialogSet.HideCondition (32639)] = 221;
            // Closes the table at 222, the same last position as UpdateFile. The two tables agree
            // entry for entry only while both methods keep identical lines.
            versionInstance [DialogSet.HideCondition (33700)] = 222;
        }
    }
}
