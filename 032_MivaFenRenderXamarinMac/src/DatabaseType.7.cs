/*
 * Builds a static lookup table from strings to small integer codes. EditPlugin replaces the uriSet
 * field with a fresh Dictionary<string, int> and fills it with 342 entries. Each key is the string
 * DialogSet.HideCondition returns for a fixed integer argument. Most codes are reached from two
 * different keys, so either key of a pair gives the same number. The codes run from 0 through 94
 * and then from 129 through 222, 189 values in all, with nothing assigned from 95 through 128.
 * Code that reads uriSet relies on EditPlugin having run first, and a second call drops the
 * earlier table and builds a new one.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Mac
{
    internal partial class DatabaseType : ProjectEventArgs
    {
        /// <summary>
        /// Takes no input and returns nothing; its only result is what it leaves in the static
        /// field uriSet. Because the method is static, it fills one table shared by every
        /// DatabaseType instance. Calling it again builds that table again from nothing rather than
        /// adding to the old one.
        /// </summary>
        private static void EditPlugin()
        {
            // The new dictionary is stored in the field before any entry is added, so code that
            // reads uriSet while this method is still running sees a partly filled table. It uses
            // the default string comparer, which matches keys by exact, case-sensitive ordinal
            // comparison, so a key that differs only in letter case is not found.
            uriSet = new Dictionary<string, int>();
            // Every entry is written through the indexer rather than Add. A key that is already
            // present is overwritten without an exception, and the last assignment for that key
            // wins, where Add would throw ArgumentException. If HideCondition returned null, this
            // indexer would throw ArgumentNullException and leave the table partly filled.
            uriSet[DialogSet.HideCondition(30788)] = 0;
            uriSet[DialogSet.HideCondition(30799)] = 1;
            // Two different arguments lead to the same code here: whichever of the strings from
            // HideCondition(37890) and HideCondition(30812) a caller looks up, the result is 2. Of
            // the 189 codes in the table, 153 get two keys like this, and the rest get one.
            uriSet[DialogSet.HideCondition(37890)] = 2;
            uriSet[DialogSet.HideCondition(30812)] = 2;
            // Code 3 gets a single key. Codes 0, 1, 3, 5, 6, 8, 9, 11 and 12 each get exactly one
            // entry in this stretch.
            uriSet[DialogSet.HideCondition(30829)] = 3;
            uriSet[DialogSet.HideCondition(37909)] = 4;
            uriSet[DialogSet.HideCondition(30850)] = 4;
            uriSet[DialogSet.HideCondition(30863)] = 5;
            uriSet[DialogSet.HideCondition(30878)] = 6;
            uriSet[DialogSet.HideCondition(37932)] = 7;
            uriSet[DialogSet.HideCondition(31673)] = 7;
            uriSet[DialogSet.HideCondition(30918)] = 8;
            uriSet[DialogSet.HideCondition(30937)] = 9;
            uriSet[DialogSet.HideCondition(37949)] = 10;
            uriSet[DialogSet.HideCondition(30958)] = 10;
            uriSet[DialogSet.HideCondition(30975)] = 11;
            uriSet[DialogSet.HideCondition(30984)] = 12;
            uriSet[DialogSet.HideCondition(32721)] = 13;
            // Argument 30995 is used again further down, for code 141. If both calls return the
            // same string, that later write replaces this one, and code 13 keeps only the key from
            // HideCondition(32721).
            uriSet[DialogSet.HideCondition(30995)] = 13;
            // From code 14 through code 31, each code gets exactly one key, one statement per code
            // in ascending order.
            uriSet[DialogSet.HideCondition(31008)] = 14;
            uriSet[DialogSet.HideCondition(31021)] = 15;
            uriSet[DialogSet.HideCondition(31032)] = 16;
            uriSet[DialogSet.HideCondition(31041)] = 17;
            uriSet[DialogSet.HideCondition(31048)] = 18;
            uriSet[DialogSet.HideCondition(31055)] = 19;
            uriSet[DialogSet.HideCondition(31066)] = 20;
            uriSet[DialogSet.HideCondition(31075)] = 21;
            uriSet[DialogSet.HideCondition(31084)] = 22;
            uriSet[DialogSet.HideCondition(31091)] = 23;
            uriSet[DialogSet.HideCondition(31102)] = 24;
            uriSet[DialogSet.HideCondition(31113)] = 25;
            uriSet[DialogSet.HideCondition(31122)] = 26;
            uriSet[DialogSet.HideCondition(31133)] = 27;
            uriSet[DialogSet.HideCondition(31152)] = 28;
            uriSet[DialogSet.HideCondition(31161)] = 29;
            uriSet[DialogSet.HideCondition(31172)] = 30;
            uriSet[DialogSet.HideCondition(31187)] = 31;
            uriSet[DialogSet.HideCondition(37974)] = 32;
            uriSet[DialogSet.HideCondition(31204)] = 32;
            uriSet[DialogSet.HideCondition(37993)] = 33;
            uriSet[DialogSet.HideCondition(31209)] = 33;
            uriSet[DialogSet.HideCondition(38004)] = 34;
            uriSet[DialogSet.HideCondition(31212)] = 34;
            uriSet[DialogSet.HideCondition(38013)] = 35;
            uriSet[DialogSet.HideCondition(31215)] = 35;
            uriSet[DialogSet.HideCondition(37654)] = 36;
            uriSet[DialogSet.HideCondition(31218)] = 36;
            uriSet[DialogSet.HideCondition(38020)] = 37;
            uriSet[DialogSet.HideCondition(31221)] = 37;
            uriSet[DialogSet.HideCondition(38035)] = 38;
            uriSet[DialogSet.HideCondition(31224)] = 38;
            uriSet[DialogSet.HideCondition(38042)] = 39;
            uriSet[DialogSet.HideCondition(31227)] = 39;
            uriSet[DialogSet.HideCondition(38053)] = 40;
            // The arguments passed to HideCondition are in no order and span a wide range, as with
            // 166 here beside 38053. Lookups depend only on the strings they return, so moving a
            // statement does not change any lookup result unless its key also appears in another
            // statement.
            uriSet[DialogSet.HideCondition(166)] = 40;
            uriSet[DialogSet.HideCondition(38060)] = 41;
            uriSet[DialogSet.HideCondition(31230)] = 41;
            uriSet[DialogSet.HideCondition(38069)] = 42;
            uriSet[DialogSet.HideCondition(31233)] = 42;
            uriSet[DialogSet.HideCondition(38082)] = 43;
            uriSet[DialogSet.HideCondition(31236)] = 43;
            uriSet[DialogSet.HideCondition(38093)] = 44;
            uriSet[DialogSet.HideCondition(31239)] = 44;
            uriSet[DialogSet.HideCondition(38106)] = 45;
            uriSet[DialogSet.HideCondition(31242)] = 45;
            uriSet[DialogSet.HideCondition(38111)] = 46;
            uriSet[DialogSet.HideCondition(31245)] = 46;
            uriSet[DialogSet.HideCondition(38116)] = 47;
            uriSet[DialogSet.HideCondition(31248)] = 47;
            uriSet[DialogSet.HideCondition(38131)] = 48;
            uriSet[DialogSet.HideCondition(31251)] = 48;
            uriSet[DialogSet.HideCondition(38136)] = 49;
            uriSet[DialogSet.HideCondition(31254)] = 49;
            uriSet[DialogSet.HideCondition(38147)] = 50;
            uriSet[DialogSet.HideCondition(31257)] = 50;
            uriSet[DialogSet.HideCondition(38154)] = 51;
            uriSet[DialogSet.HideCondition(31260)] = 51;
            uriSet[DialogSet.HideCondition(38165)] = 52;
            uriSet[DialogSet.HideCondition(31263)] = 52;
            uriSet[DialogSet.HideCondition(38172)] = 53;
            uriSet[DialogSet.HideCondition(31266)] = 53;
            uriSet[DialogSet.HideCondition(38187)] = 54;
            // As with 166 above, the argument 163 lies far below its neighbours. It still provides
            // the second key for code 54.
            uriSet[DialogSet.HideCondition(163)] = 54;
            uriSet[DialogSet.HideCondition(37605)] = 55;
            uriSet[DialogSet.HideCondition(31269)] = 55;
            uriSet[DialogSet.HideCondition(38200)] = 56;
            uriSet[DialogSet.HideCondition(31272)] = 56;
            uriSet[DialogSet.HideCondition(38205)] = 57;
            uriSet[DialogSet.HideCondition(31275)] = 57;
            uriSet[DialogSet.HideCondition(38212)] = 58;
            uriSet[DialogSet.HideCondition(31278)] = 58;
            // Code 59 has a single key, unlike its neighbours 58 and 60. The same holds for 61 and
            // 63 just below, so two keys per code is a common pattern here, not a rule the table
            // keeps.
            uriSet[DialogSet.HideCondition(31281)] = 59;
            uriSet[DialogSet.HideCondition(38221)] = 60;
            uriSet[DialogSet.HideCondition(31304)] = 60;
            uriSet[DialogSet.HideCondition(31323)] = 61;
            uriSet[DialogSet.HideCondition(38240)] = 62;
            uriSet[DialogSet.HideCondition(31348)] = 62;
            uriSet[DialogSet.HideCondition(31371)] = 63;
            uriSet[DialogSet.HideCondition(38267)] = 64;
            uriSet[DialogSet.HideCondition(32095)] = 64;
            uriSet[DialogSet.HideCondition(38286)] = 65;
            uriSet[DialogSet.HideCondition(31411)] = 65;
            uriSet[DialogSet.HideCondition(38297)] = 66;
            uriSet[DialogSet.HideCondition(31414)] = 66;
            uriSet[DialogSet.HideCondition(38306)] = 67;
            uriSet[DialogSet.HideCondition(31417)] = 67;
            uriSet[DialogSet.HideCondition(38313)] = 68;
            uriSet[DialogSet.HideCondition(31420)] = 68;
            uriSet[DialogSet.HideCondition(38324)] = 69;
            uriSet[DialogSet.HideCondition(31423)] = 69;
            uriSet[DialogSet.HideCondition(38339)] = 70;
            uriSet[DialogSet.HideCondition(31426)] = 70;
            uriSet[DialogSet.HideCondition(38346)] = 71;
            uriSet[DialogSet.HideCondition(31429)] = 71;
            uriSet[DialogSet.HideCondition(38357)] = 72;
            uriSet[DialogSet.HideCondition(31432)] = 72;
            uriSet[DialogSet.HideCondition(38364)] = 73;
            uriSet[DialogSet.HideCondition(31435)] = 73;
            uriSet[DialogSet.HideCondition(38373)] = 74;
            uriSet[DialogSet.HideCondition(31438)] = 74;
            uriSet[DialogSet.HideCondition(38382)] = 75;
            uriSet[DialogSet.HideCondition(31441)] = 75;
            uriSet[DialogSet.HideCondition(38393)] = 76;
            uriSet[DialogSet.HideCondition(31444)] = 76;
            // Argument 32497 appears again for code 149. If both calls return the same string,
            // that later write replaces this one: the string then maps to 149, and code 77 keeps
            // only the key from HideCondition(31447).
            uriSet[DialogSet.HideCondition(32497)] = 77;
            uriSet[DialogSet.HideCondition(31447)] = 77;
            uriSet[DialogSet.HideCondition(38406)] = 78;
            uriSet[DialogSet.HideCondition(31450)] = 78;
            uriSet[DialogSet.HideCondition(38411)] = 79;
            uriSet[DialogSet.HideCondition(31453)] = 79;
            uriSet[DialogSet.HideCondition(37583)] = 80;
            uriSet[DialogSet.HideCondition(31456)] = 80;
            uriSet[DialogSet.HideCondition(38426)] = 81;
            uriSet[DialogSet.HideCondition(31459)] = 81;
            uriSet[DialogSet.HideCondition(38437)] = 82;
            uriSet[DialogSet.HideCondition(31462)] = 82;
            uriSet[DialogSet.HideCondition(38444)] = 83;
            uriSet[DialogSet.HideCondition(31465)] = 83;
            uriSet[DialogSet.HideCondition(38455)] = 84;
            uriSet[DialogSet.HideCondition(31468)] = 84;
            uriSet[DialogSet.HideCondition(38462)] = 85;
            uriSet[DialogSet.HideCondition(31471)] = 85;
            uriSet[DialogSet.HideCondition(38477)] = 86;
            uriSet[DialogSet.HideCondition(31474)] = 86;
            uriSet[DialogSet.HideCondition(38490)] = 87;
            uriSet[DialogSet.HideCondition(31477)] = 87;
            uriSet[DialogSet.HideCondition(38501)] = 88;
            uriSet[DialogSet.HideCondition(31480)] = 88;
            uriSet[DialogSet.HideCondition(38506)] = 89;
            uriSet[DialogSet.HideCondition(31483)] = 89;
            uriSet[DialogSet.HideCondition(38513)] = 90;
            uriSet[DialogSet.HideCondition(31486)] = 90;
            // Codes 91, 92 and 93 each get one key, the last single-key codes below the gap.
            uriSet[DialogSet.HideCondition(31489)] = 91;
            uriSet[DialogSet.HideCondition(31508)] = 92;
            uriSet[DialogSet.HideCondition(31515)] = 93;
            uriSet[DialogSet.HideCondition(38522)] = 94;
            uriSet[DialogSet.HideCondition(31536)] = 94;
            // The codes jump from 94 straight to 129. No statement here assigns any value from 95
            // through 128, so when this method has run, no lookup in the table returns one of
            // those numbers.
            uriSet[DialogSet.HideCondition(38537)] = 129;
            uriSet[DialogSet.HideCondition(31557)] = 129;
            uriSet[DialogSet.HideCondition(38554)] = 130;
            uriSet[DialogSet.HideCondition(31578)] = 130;
            uriSet[DialogSet.HideCondition(37482)] = 131;
            uriSet[DialogSet.HideCondition(31587)] = 131;
            uriSet[DialogSet.HideCondition(31604)] = 132;
            uriSet[DialogSet.HideCondition(31656)] = 132;
            uriSet[DialogSet.HideCondition(37465)] = 133;
            uriSet[DialogSet.HideCondition(31621)] = 133;
            uriSet[DialogSet.HideCondition(31628)] = 134;
            uriSet[DialogSet.HideCondition(32607)] = 134;
            uriSet[DialogSet.HideCondition(38567)] = 135;
            uriSet[DialogSet.HideCondition(31641)] = 135;
            uriSet[DialogSet.HideCondition(38576)] = 136;
            uriSet[DialogSet.HideCondition(32192)] = 136;
            uriSet[DialogSet.HideCondition(38591)] = 137;
            uriSet[DialogSet.HideCondition(32783)] = 137;
            uriSet[DialogSet.HideCondition(38602)] = 138;
            uriSet[DialogSet.HideCondition(32300)] = 138;
            uriSet[DialogSet.HideCondition(38613)] = 139;
            uriSet[DialogSet.HideCondition(31721)] = 139;
            uriSet[DialogSet.HideCondition(38632)] = 140;
            // Argument 32476 is used again as the first key for code 184. If both calls return the
            // same string, that later write replaces this one, and code 140 keeps only the key
            // from HideCondition(38632).
            uriSet[DialogSet.HideCondition(32476)] = 140;
            uriSet[DialogSet.HideCondition(38651)] = 141;
            // This is the second use of argument 30995, first seen for code 13. When both calls
            // give the same string, this assignment is the one that stays, so the string maps to
            // 141 once the method returns.
            uriSet[DialogSet.HideCondition(30995)] = 141;
            uriSet[DialogSet.HideCondition(38666)] = 142;
            uriSet[DialogSet.HideCondition(32700)] = 142;
            uriSet[DialogSet.HideCondition(38687)] = 143;
            uriSet[DialogSet.HideCondition(32149)] = 143;
            // Codes 144 and 145 each get a single key. Above the gap, only these two and code 208
            // have one key instead of two.
            uriSet[DialogSet.HideCondition(32626)] = 144;
            uriSet[DialogSet.HideCondition(32543)] = 145;
            uriSet[DialogSet.HideCondition(38706)] = 146;
            uriSet[DialogSet.HideCondition(32677)] = 146;
            uriSet[DialogSet.HideCondition(37501)] = 147;
            uriSet[DialogSet.HideCondition(32756)] = 147;
            // Argument 32739 is used again for code 183. If it yields the same string both times,
            // the string ends up mapped to 183 rather than 148, and code 148 keeps only the key
            // from HideCondition(32106).
            uriSet[DialogSet.HideCondition(32739)] = 148;
            uriSet[DialogSet.HideCondition(32106)] = 148;
            uriSet[DialogSet.HideCondition(38719)] = 149;
            // Argument 32497 was used before, for code 77. Under the same condition, this write
            // wins and that string maps to 149.
            uriSet[DialogSet.HideCondition(32497)] = 149;
            uriSet[DialogSet.HideCondition(37526)] = 150;
            uriSet[DialogSet.HideCondition(31888)] = 150;
            uriSet[DialogSet.HideCondition(31907)] = 151;
            uriSet[DialogSet.HideCondition(31859)] = 151;
            // Argument 32594 is used again for code 215. When both calls return the same string,
            // the string maps to 215, and code 152 keeps only the key from HideCondition(32218).
            uriSet[DialogSet.HideCondition(32594)] = 152;
            uriSet[DialogSet.HideCondition(32218)] = 152;
            uriSet[DialogSet.HideCondition(37448)] = 153;
            uriSet[DialogSet.HideCondition(32453)] = 153;
            uriSet[DialogSet.HideCondition(38744)] = 154;
            uriSet[DialogSet.HideCondition(32354)] = 154;
            uriSet[DialogSet.HideCondition(37631)] = 155;
            uriSet[DialogSet.HideCondition(32001)] = 155;
            uriSet[DialogSet.HideCondition(32030)] = 156;
            uriSet[DialogSet.HideCondition(32573)] = 156;
            uriSet[DialogSet.HideCondition(38767)] = 157;
            uriSet[DialogSet.HideCondition(32528)] = 157;
            uriSet[DialogSet.HideCondition(38790)] = 158;
            uriSet[DialogSet.HideCondition(32650)] = 158;
            uriSet[DialogSet.HideCondition(38815)] = 159;
            uriSet[DialogSet.HideCondition(32070)] = 159;
            uriSet[DialogSet.HideCondition(38844)] = 160;
            uriSet[DialogSet.HideCondition(32857)] = 160;
            uriSet[DialogSet.HideCondition(38855)] = 161;
            uriSet[DialogSet.HideCondition(32802)] = 161;
            uriSet[DialogSet.HideCondition(38872)] = 162;
            uriSet[DialogSet.HideCondition(32815)] = 162;
            uriSet[DialogSet.HideCondition(38889)] = 163;
            uriSet[DialogSet.HideCondition(32881)] = 163;
            uriSet[DialogSet.HideCondition(38912)] = 164;
            uriSet[DialogSet.HideCondition(32838)] = 164;
            uriSet[DialogSet.HideCondition(38941)] = 165;
            uriSet[DialogSet.HideCondition(32870)] = 165;
            uriSet[DialogSet.HideCondition(38962)] = 166;
            uriSet[DialogSet.HideCondition(32295)] = 166;
            uriSet[DialogSet.HideCondition(38979)] = 167;
            uriSet[DialogSet.HideCondition(32894)] = 167;
            uriSet[DialogSet.HideCondition(39004)] = 168;
            uriSet[DialogSet.HideCondition(32966)] = 168;
            uriSet[DialogSet.HideCondition(39015)] = 169;
            uriSet[DialogSet.HideCondition(32911)] = 169;
            uriSet[DialogSet.HideCondition(39044)] = 170;
            uriSet[DialogSet.HideCondition(32924)] = 170;
            uriSet[DialogSet.HideCondition(39073)] = 171;
            uriSet[DialogSet.HideCondition(32947)] = 171;
            uriSet[DialogSet.HideCondition(39092)] = 172;
            uriSet[DialogSet.HideCondition(33034)] = 172;
            uriSet[DialogSet.HideCondition(39117)] = 173;
            uriSet[DialogSet.HideCondition(32979)] = 173;
            uriSet[DialogSet.HideCondition(39142)] = 174;
            uriSet[DialogSet.HideCondition(32992)] = 174;
            uriSet[DialogSet.HideCondition(39157)] = 175;
            uriSet[DialogSet.HideCondition(33015)] = 175;
            uriSet[DialogSet.HideCondition(39178)] = 176;
            uriSet[DialogSet.HideCondition(32521)] = 176;
            uriSet[DialogSet.HideCondition(39189)] = 177;
            uriSet[DialogSet.HideCondition(33047)] = 177;
            uriSet[DialogSet.HideCondition(39206)] = 178;
            uriSet[DialogSet.HideCondition(33115)] = 178;
            uriSet[DialogSet.HideCondition(39233)] = 179;
            uriSet[DialogSet.HideCondition(33060)] = 179;
            uriSet[DialogSet.HideCondition(39262)] = 180;
            uriSet[DialogSet.HideCondition(33073)] = 180;
            uriSet[DialogSet.HideCondition(37568)] = 181;
            uriSet[DialogSet.HideCondition(33128)] = 181;
            uriSet[DialogSet.HideCondition(37616)] = 182;
            uriSet[DialogSet.HideCondition(33096)] = 182;
            uriSet[DialogSet.HideCondition(39291)] = 183;
            // This is the second use of argument 32739. If it returns the same string as before,
            // the string maps to 183 after this line.
            uriSet[DialogSet.HideCondition(32739)] = 183;
            // This is the second use of argument 32476. If it returns the same string as before,
            // this write replaces code 140 with 184 for that string.
            uriSet[DialogSet.HideCondition(32476)] = 184;
            uriSet[DialogSet.HideCondition(32336)] = 184;
            uriSet[DialogSet.HideCondition(39306)] = 185;
            uriSet[DialogSet.HideCondition(33209)] = 185;
            uriSet[DialogSet.HideCondition(39327)] = 186;
            uriSet[DialogSet.HideCondition(33154)] = 186;
            uriSet[DialogSet.HideCondition(39346)] = 187;
            uriSet[DialogSet.HideCondition(33167)] = 187;
            uriSet[DialogSet.HideCondition(39371)] = 188;
            uriSet[DialogSet.HideCondition(33190)] = 188;
            uriSet[DialogSet.HideCondition(39396)] = 189;
            uriSet[DialogSet.HideCondition(33222)] = 189;
            uriSet[DialogSet.HideCondition(39417)] = 190;
            uriSet[DialogSet.HideCondition(32562)] = 190;
            uriSet[DialogSet.HideCondition(39444)] = 191;
            uriSet[DialogSet.HideCondition(32432)] = 191;
            uriSet[DialogSet.HideCondition(37698)] = 192;
            uriSet[DialogSet.HideCondition(33322)] = 192;
            uriSet[DialogSet.HideCondition(39469)] = 193;
            uriSet[DialogSet.HideCondition(33267)] = 193;
            uriSet[DialogSet.HideCondition(39488)] = 194;
            uriSet[DialogSet.HideCondition(33280)] = 194;
            uriSet[DialogSet.HideCondition(39513)] = 195;
            uriSet[DialogSet.HideCondition(33346)] = 195;
            uriSet[DialogSet.HideCondition(39540)] = 196;
            uriSet[DialogSet.HideCondition(33303)] = 196;
            uriSet[DialogSet.HideCondition(37549)] = 197;
            uriSet[DialogSet.HideCondition(33335)] = 197;
            uriSet[DialogSet.HideCondition(39567)] = 198;
            uriSet[DialogSet.HideCondition(32379)] = 198;
            uriSet[DialogSet.HideCondition(39590)] = 199;
            uriSet[DialogSet.HideCondition(33359)] = 199;
            uriSet[DialogSet.HideCondition(39613)] = 200;
            uriSet[DialogSet.HideCondition(33431)] = 200;
            uriSet[DialogSet.HideCondition(39636)] = 201;
            uriSet[DialogSet.HideCondition(33376)] = 201;
            uriSet[DialogSet.HideCondition(39663)] = 202;
            uriSet[DialogSet.HideCondition(33389)] = 202;
            uriSet[DialogSet.HideCondition(39690)] = 203;
            uriSet[DialogSet.HideCondition(33412)] = 203;
            uriSet[DialogSet.HideCondition(39717)] = 204;
            uriSet[DialogSet.HideCondition(33499)] = 204;
            uriSet[DialogSet.HideCondition(39740)] = 205;
            uriSet[DialogSet.HideCondition(33444)] = 205;
            uriSet[DialogSet.HideCondition(39765)] = 206;
            uriSet[DialogSet.HideCondition(33457)] = 206;
            uriSet[DialogSet.HideCondition(39788)] = 207;
            uriSet[DialogSet.HideCondition(33480)] = 207;
            // Code 208 has a single key, between neighbours 207 and 209 that have two keys each.
            uriSet[DialogSet.HideCondition(32732)] = 208;
            uriSet[DialogSet.HideCondition(39803)] = 209;
            uriSet[DialogSet.HideCondition(33512)] = 209;
            uriSet[DialogSet.HideCondition(37588)] = 210;
            uriSet[DialogSet.HideCondition(33580)] = 210;
            uriSet[DialogSet.HideCondition(39824)] = 211;
            uriSet[DialogSet.HideCondition(33525)] = 211;
            uriSet[DialogSet.HideCondition(39845)] = 212;
            uriSet[DialogSet.HideCondition(33538)] = 212;
            uriSet[DialogSet.HideCondition(39866)] = 213;
            uriSet[DialogSet.HideCondition(33593)] = 213;
            uriSet[DialogSet.HideCondition(39887)] = 214;
            uriSet[DialogSet.HideCondition(33561)] = 214;
            uriSet[DialogSet.HideCondition(39912)] = 215;
            // This is the second use of argument 32594. If it returns the same string as before,
            // code 215 replaces 152 for that string.
            uriSet[DialogSet.HideCondition(32594)] = 215;
            uriSet[DialogSet.HideCondition(39937)] = 216;
            uriSet[DialogSet.HideCondition(32414)] = 216;
            uriSet[DialogSet.HideCondition(39962)] = 217;
            uriSet[DialogSet.HideCondition(33674)] = 217;
            uriSet[DialogSet.HideCondition(39991)] = 218;
            uriSet[DialogSet.HideCondition(33619)] = 218;
            uriSet[DialogSet.HideCondition(40020)] = 219;
            uriSet[DialogSet.HideCondition(33632)] = 219;
            uriSet[DialogSet.HideCondition(40049)] = 220;
            uriSet[DialogSet.HideCondition(33655)] = 220;
            uriSet[DialogSet.HideCondition(40074)] = 221;
            uriSet[DialogSet.HideCondition(33687)] = 221;
            uriSet[DialogSet.HideCondition(40101)] = 222;
            // This is the last entry and the highest code, 222. In total the method makes 342
            // assignments covering 189 distinct codes. The table therefore holds at most 342 keys,
            // and one fewer for each time two calls return the same string.
            uriSet[DialogSet.HideCondition(32639)] = 222;
        }
    }
}
