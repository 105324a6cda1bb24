/*
 * Builds a static lookup table from strings to small integer codes. Each string key comes from
 * ConfigSerializer.FormatMethod called with an integer argument, and many codes can be reached
 * through two different keys. ExitForm creates a fresh dictionary, stores it in the shared static
 * field and then fills it with one indexer assignment per entry, so the table is populated only
 * after that method has run. Codes run from 0 to 94 and from 129 to 222, and nothing here assigns
 * 95 through 128. Every insert uses the indexer rather than Add, so a repeated key replaces its
 * earlier code instead of throwing, which makes the order of statements significant.
 */
namespace MivaFen.Render.Xamarin.Android
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Declares only the static table and its initializer here. There is no instance state, so the
    /// members inherited from XmlFileSerializer are not touched by this code.
    /// </summary>
    internal class FunctionCollection : XmlFileSerializer
    {
        /// <summary>
        /// Static, so one table is shared by every instance. It stays null until ExitForm runs.
        /// After that, previousName[key] throws KeyNotFoundException for a string that was never
        /// inserted, so TryGetValue is the way to probe unknown names. Several keys can share one
        /// code.
        /// </summary>
        private static Dictionary<string, Int32> previousName;

        /// <summary>
        /// Rebuilds the table from scratch on every call. The old dictionary is replaced rather
        /// than cleared, so a reference captured earlier keeps seeing the previous contents. Each
        /// statement calls FormatMethod once, so a full run makes one call per entry below.
        /// </summary>
        private static void ExitForm()
        {
            // Assigned before any entry is added. The dictionary uses the default string comparer,
            // so keys match ordinally and case-sensitively. A null key returned by FormatMethod
            // would make that assignment throw ArgumentNullException.
            previousName = new Dictionary<string, Int32>();
            // Codes start at 0. Code 0 and code 1 are each assigned through a single string, so a
            // lookup of FormatMethod(30788) yields 0, and no other statement here stores 0.
            previousName[ConfigSerializer.FormatMethod(30788)] = 0;
            previousName[ConfigSerializer.FormatMethod(30799)] = 1;
            // Code 2 is the first code given two keys. FormatMethod(37890) and FormatMethod(30812)
            // both resolve to 2, so the code alone cannot tell a caller which of the two strings
            // was looked up.
            previousName[ConfigSerializer.FormatMethod(37890)] = 2;
            previousName[ConfigSerializer.FormatMethod(30812)] = 2;
            // Single and paired codes alternate in this opening stretch. Codes 3, 5, 6, 8, 9, 11
            // and 12 have one key each, while 4, 7 and 10 have two, so the code sequence stays
            // contiguous even though the number of keys per code varies.
            previousName[ConfigSerializer.FormatMethod(30829)] = 3;
            previousName[ConfigSerializer.FormatMethod(37909)] = 4;
            previousName[ConfigSerializer.FormatMethod(30850)] = 4;
            previousName[ConfigSerializer.FormatMethod(30863)] = 5;
            previousName[ConfigSerializer.FormatMethod(30878)] = 6;
            previousName[ConfigSerializer.FormatMethod(37932)] = 7;
            previousName[ConfigSerializer.FormatMethod(31673)] = 7;
            previousName[ConfigSerializer.FormatMethod(30918)] = 8;
            previousName[ConfigSerializer.FormatMethod(30937)] = 9;
            previousName[ConfigSerializer.FormatMethod(37949)] = 10;
            previousName[ConfigSerializer.FormatMethod(30958)] = 10;
            previousName[ConfigSerializer.FormatMethod(30975)] = 11;
            previousName[ConfigSerializer.FormatMethod(30984)] = 12;
            // Code 13 gets two keys here, but FormatMethod(30995) is assigned again further down
            // with 141. If that call yields the same string both times, the later indexer write
            // wins and the key ends up mapped to 141, leaving FormatMethod(32721) as the only
            // route to 13.
            previousName[ConfigSerializer.FormatMethod(32721)] = 13;
            previousName[ConfigSerializer.FormatMethod(30995)] = 13;
            // From code 14 through code 31, each code has exactly one key, assigned in ascending
            // order, one per statement. For example, FormatMethod(31041) maps to 17 and
            // FormatMethod(31187) maps to 31.
            previousName[ConfigSerializer.FormatMethod(31008)] = 14;
            previousName[ConfigSerializer.FormatMethod(31021)] = 15;
            previousName[ConfigSerializer.FormatMethod(31032)] = 16;
            previousName[ConfigSerializer.FormatMethod(31041)] = 17;
            previousName[ConfigSerializer.FormatMethod(31048)] = 18;
            previousName[ConfigSerializer.FormatMethod(31055)] = 19;
            previousName[ConfigSerializer.FormatMethod(31066)] = 20;
            previousName[ConfigSerializer.FormatMethod(31075)] = 21;
            previousName[ConfigSerializer.FormatMethod(31084)] = 22;
            previousName[ConfigSerializer.FormatMethod(31091)] = 23;
            previousName[ConfigSerializer.FormatMethod(31102)] = 24;
            previousName[ConfigSerializer.FormatMethod(31113)] = 25;
            previousName[ConfigSerializer.FormatMethod(31122)] = 26;
            previousName[ConfigSerializer.FormatMethod(31133)] = 27;
            previousName[ConfigSerializer.FormatMethod(31152)] = 28;
            previousName[ConfigSerializer.FormatMethod(31161)] = 29;
            previousName[ConfigSerializer.FormatMethod(31172)] = 30;
            previousName[ConfigSerializer.FormatMethod(31187)] = 31;
            // From code 32 onward, codes mostly come in pairs. Each code is written in two
            // consecutive statements with a different FormatMethod argument, so
            // FormatMethod(37974) and FormatMethod(31204) both yield 32. Adding another alias for
            // a code means adding one more indexer line with the same value.
            previousName[ConfigSerializer.FormatMethod(37974)] = 32;
            previousName[ConfigSerializer.FormatMethod(31204)] = 32;
            previousName[ConfigSerializer.FormatMethod(37993)] = 33;
            previousName[ConfigSerializer.FormatMethod(31209)] = 33;
            previousName[ConfigSerializer.FormatMethod(38004)] = 34;
            previousName[ConfigSerializer.FormatMethod(31212)] = 34;
            previousName[ConfigSerializer.FormatMethod(38013)] = 35;
            previousName[ConfigSerializer.FormatMethod(31215)] = 35;
            previousName[ConfigSerializer.FormatMethod(37654)] = 36;
            previousName[ConfigSerializer.FormatMethod(31218)] = 36;
            previousName[ConfigSerializer.FormatMethod(38020)] = 37;
            previousName[ConfigSerializer.FormatMethod(31221)] = 37;
            previousName[ConfigSerializer.FormatMethod(38035)] = 38;
            previousName[ConfigSerializer.FormatMethod(31224)] = 38;
            previousName[ConfigSerializer.FormatMethod(38042)] = 39;
            previousName[ConfigSerializer.FormatMethod(31227)] = 39;
            previousName[ConfigSerializer.FormatMethod(38053)] = 40;
            // The second key for code 40 uses argument 166, far below the other arguments in this
            // stretch. The stored value is still 40, the same as for FormatMethod(38053).
            previousName[ConfigSerializer.FormatMethod(166)] = 40;
            previousName[ConfigSerializer.FormatMethod(38060)] = 41;
            previousName[ConfigSerializer.FormatMethod(31230)] = 41;
            previousName[ConfigSerializer.FormatMethod(38069)] = 42;
            previousName[ConfigSerializer.FormatMethod(31233)] = 42;
            previousName[ConfigSerializer.FormatMethod(38082)] = 43;
            previousName[ConfigSerializer.FormatMethod(31236)] = 43;
            previousName[ConfigSerializer.FormatMethod(38093)] = 44;
            previousName[ConfigSerializer.FormatMethod(31239)] = 44;
            previousName[ConfigSerializer.FormatMethod(38106)] = 45;
            previousName[ConfigSerializer.FormatMethod(31242)] = 45;
            previousName[ConfigSerializer.FormatMethod(38111)] = 46;
            previousName[ConfigSerializer.FormatMethod(31245)] = 46;
            previousName[ConfigSerializer.FormatMethod(38116)] = 47;
            previousName[ConfigSerializer.FormatMethod(31248)] = 47;
            previousName[ConfigSerializer.FormatMethod(38131)] = 48;
            previousName[ConfigSerializer.FormatMethod(31251)] = 48;
            previousName[ConfigSerializer.FormatMethod(38136)] = 49;
            previousName[ConfigSerializer.FormatMethod(31254)] = 49;
            previousName[ConfigSerializer.FormatMethod(38147)] = 50;
            previousName[ConfigSerializer.FormatMethod(31257)] = 50;
            previousName[ConfigSerializer.FormatMethod(38154)] = 51;
            previousName[ConfigSerializer.FormatMethod(31260)] = 51;
            previousName[ConfigSerializer.FormatMethod(38165)] = 52;
            previousName[ConfigSerializer.FormatMethod(31263)] = 52;
            previousName[ConfigSerializer.FormatMethod(38172)] = 53;
            previousName[ConfigSerializer.FormatMethod(31266)] = 53;
            previousName[ConfigSerializer.FormatMethod(38187)] = 54;
            previousName[ConfigSerializer.FormatMethod(163)] = 54;
            previousName[ConfigSerializer.FormatMethod(37605)] = 55;
            previousName[ConfigSerializer.FormatMethod(31269)] = 55;
            previousName[ConfigSerializer.FormatMethod(38200)] = 56;
            previousName[ConfigSerializer.FormatMethod(31272)] = 56;
            previousName[ConfigSerializer.FormatMethod(38205)] = 57;
            previousName[ConfigSerializer.FormatMethod(31275)] = 57;
            previousName[ConfigSerializer.FormatMethod(38212)] = 58;
            previousName[ConfigSerializer.FormatMethod(31278)] = 58;
            // Code 59 breaks the pairing and has one key only. Codes 61 and 63 below do the same,
            // so these three each have a single lookup string, while their neighbours 60, 62 and
            // 64 have two.
            previousName[ConfigSerializer.FormatMethod(31281)] = 59;
            previousName[ConfigSerializer.FormatMethod(38221)] = 60;
            previousName[ConfigSerializer.FormatMethod(31304)] = 60;
            previousName[ConfigSerializer.FormatMethod(31323)] = 61;
            previousName[ConfigSerializer.FormatMethod(38240)] = 62;
            previousName[ConfigSerializer.FormatMethod(31348)] = 62;
            previousName[ConfigSerializer.FormatMethod(31371)] = 63;
            previousName[ConfigSerializer.FormatMethod(38267)] = 64;
            previousName[ConfigSerializer.FormatMethod(32095)] = 64;
            previousName[ConfigSerializer.FormatMethod(38286)] = 65;
            previousName[ConfigSerializer.FormatMethod(31411)] = 65;
            previousName[ConfigSerializer.FormatMethod(38297)] = 66;
            previousName[ConfigSerializer.FormatMethod(31414)] = 66;
            previousName[ConfigSerializer.FormatMethod(38306)] = 67;
            previousName[ConfigSerializer.FormatMethod(31417)] = 67;
            previousName[ConfigSerializer.FormatMethod(38313)] = 68;
            previousName[ConfigSerializer.FormatMethod(31420)] = 68;
            previousName[ConfigSerializer.FormatMethod(38324)] = 69;
            previousName[ConfigSerializer.FormatMethod(31423)] = 69;
            previousName[ConfigSerializer.FormatMethod(38339)] = 70;
            previousName[ConfigSerializer.FormatMethod(31426)] = 70;
            previousName[ConfigSerializer.FormatMethod(38346)] = 71;
            previousName[ConfigSerializer.FormatMethod(31429)] = 71;
            previousName[ConfigSerializer.FormatMethod(38357)] = 72;
            previousName[ConfigSerializer.FormatMethod(31432)] = 72;
            previousName[ConfigSerializer.FormatMethod(38364)] = 73;
            previousName[ConfigSerializer.FormatMethod(31435)] = 73;
            previousName[ConfigSerializer.FormatMethod(38373)] = 74;
            previousName[ConfigSerializer.FormatMethod(31438)] = 74;
            previousName[ConfigSerializer.FormatMethod(38382)] = 75;
            previousName[ConfigSerializer.FormatMethod(31441)] = 75;
            previousName[ConfigSerializer.FormatMethod(38393)] = 76;
            previousName[ConfigSerializer.FormatMethod(31444)] = 76;
            // FormatMethod(32497) is written here with 77 and again later with 149. If it returns
            // an identical string both times, the later write leaves it mapped to 149, and
            // FormatMethod(31447) becomes the only key still giving 77.
            previousName[ConfigSerializer.FormatMethod(32497)] = 77;
            previousName[ConfigSerializer.FormatMethod(31447)] = 77;
            previousName[ConfigSerializer.FormatMethod(38406)] = 78;
            previousName[ConfigSerializer.FormatMethod(31450)] = 78;
            previousName[ConfigSerializer.FormatMethod(38411)] = 79;
            previousName[ConfigSerializer.FormatMethod(31453)] = 79;
            previousName[ConfigSerializer.FormatMethod(37583)] = 80;
            previousName[ConfigSerializer.FormatMethod(31456)] = 80;
            previousName[ConfigSerializer.FormatMethod(38426)] = 81;
            previousName[ConfigSerializer.FormatMethod(31459)] = 81;
            previousName[ConfigSerializer.FormatMethod(38437)] = 82;
            previousName[ConfigSerializer.FormatMethod(31462)] = 82;
            previousName[ConfigSerializer.FormatMethod(38444)] = 83;
            previousName[ConfigSerializer.FormatMethod(31465)] = 83;
            previousName[ConfigSerializer.FormatMethod(38455)] = 84;
            previousName[ConfigSerializer.FormatMethod(31468)] = 84;
            previousName[ConfigSerializer.FormatMethod(38462)] = 85;
            previousName[ConfigSerializer.FormatMethod(31471)] = 85;
            previousName[ConfigSerializer.FormatMethod(38477)] = 86;
            previousName[ConfigSerializer.FormatMethod(31474)] = 86;
            previousName[ConfigSerializer.FormatMethod(38490)] = 87;
            previousName[ConfigSerializer.FormatMethod(31477)] = 87;
            previousName[ConfigSerializer.FormatMethod(38501)] = 88;
            previousName[ConfigSerializer.FormatMethod(31480)] = 88;
            previousName[ConfigSerializer.FormatMethod(38506)] = 89;
            previousName[ConfigSerializer.FormatMethod(31483)] = 89;
            previousName[ConfigSerializer.FormatMethod(38513)] = 90;
            previousName[ConfigSerializer.FormatMethod(31486)] = 90;
            // Codes 91, 92 and 93 each get a single key. Code 94 then closes the first range with
            // a pair and is the highest code below the jump to 129.
            previousName[ConfigSerializer.FormatMethod(31489)] = 91;
            previousName[ConfigSerializer.FormatMethod(31508)] = 92;
            previousName[ConfigSerializer.FormatMethod(31515)] = 93;
            previousName[ConfigSerializer.FormatMethod(38522)] = 94;
            previousName[ConfigSerializer.FormatMethod(31536)] = 94;
            // Numbering resumes at 129, so none of the values stored here falls between 95 and
            // 128. Code that treats these values as a dense zero-based index has to allow for that
            // gap.
            previousName[ConfigSerializer.FormatMethod(38537)] = 129;
            previousName[ConfigSerializer.FormatMethod(31557)] = 129;
            previousName[ConfigSerializer.FormatMethod(38554)] = 130;
            previousName[ConfigSerializer.FormatMethod(31578)] = 130;
            previousName[ConfigSerializer.FormatMethod(37482)] = 131;
            previousName[ConfigSerializer.FormatMethod(31587)] = 131;
            previousName[ConfigSerializer.FormatMethod(31604)] = 132;
            previousName[ConfigSerializer.FormatMethod(31656)] = 132;
            previousName[ConfigSerializer.FormatMethod(37465)] = 133;
            previousName[ConfigSerializer.FormatMethod(31621)] = 133;
            previousName[ConfigSerializer.FormatMethod(31628)] = 134;
            previousName[ConfigSerializer.FormatMethod(32607)] = 134;
            previousName[ConfigSerializer.FormatMethod(38567)] = 135;
            previousName[ConfigSerializer.FormatMethod(31641)] = 135;
            previousName[ConfigSerializer.FormatMethod(38576)] = 136;
            previousName[ConfigSerializer.FormatMethod(32192)] = 136;
            previousName[ConfigSerializer.FormatMethod(38591)] = 137;
            previousName[ConfigSerializer.FormatMethod(32783)] = 137;
            previousName[ConfigSerializer.FormatMethod(38602)] = 138;
            previousName[ConfigSerializer.FormatMethod(32300)] = 138;
            previousName[ConfigSerializer.FormatMethod(38613)] = 139;
            previousName[ConfigSerializer.FormatMethod(31721)] = 139;
            // FormatMethod(32476) is paired with 140 here and reassigned to 184 further on. As
            // with the other repeated arguments, only the last write survives when the strings
            // match, so its stored value would then be 184.
            previousName[ConfigSerializer.FormatMethod(38632)] = 140;
            previousName[ConfigSerializer.FormatMethod(32476)] = 140;
            previousName[ConfigSerializer.FormatMethod(38651)] = 141;
            // This reuses argument 30995, which was first written with 13. Because this statement
            // comes later, its value, 141, is the one that stays in the table when the two strings
            // are equal.
            previousName[ConfigSerializer.FormatMethod(30995)] = 141;
            previousName[ConfigSerializer.FormatMethod(38666)] = 142;
            previousName[ConfigSerializer.FormatMethod(32700)] = 142;
            previousName[ConfigSerializer.FormatMethod(38687)] = 143;
            previousName[ConfigSerializer.FormatMethod(32149)] = 143;
            // Codes 144 and 145 each have just one key. Apart from 208, they are the only
            // single-key codes in the second range.
            previousName[ConfigSerializer.FormatMethod(32626)] = 144;
            previousName[ConfigSerializer.FormatMethod(32543)] = 145;
            previousName[ConfigSerializer.FormatMethod(38706)] = 146;
            previousName[ConfigSerializer.FormatMethod(32677)] = 146;
            previousName[ConfigSerializer.FormatMethod(37501)] = 147;
            previousName[ConfigSerializer.FormatMethod(32756)] = 147;
            // FormatMethod(32739) maps to 148 here and is written again with 183 later. The later
            // statement decides its final value when both calls produce the same string.
            previousName[ConfigSerializer.FormatMethod(32739)] = 148;
            previousName[ConfigSerializer.FormatMethod(32106)] = 148;
            // Argument 32497 was already written with 77. This later write with 149 is the one
            // kept when the strings match.
            previousName[ConfigSerializer.FormatMethod(38719)] = 149;
            previousName[ConfigSerializer.FormatMethod(32497)] = 149;
            previousName[ConfigSerializer.FormatMethod(37526)] = 150;
            previousName[ConfigSerializer.FormatMethod(31888)] = 150;
            previousName[ConfigSerializer.FormatMethod(31907)] = 151;
            previousName[ConfigSerializer.FormatMethod(31859)] = 151;
            // FormatMethod(32594) gets 152 here and 215 near the end of the method. If the strings
            // are equal, its final value is 215, and FormatMethod(32218) remains the only key
            // yielding 152.
            previousName[ConfigSerializer.FormatMethod(32594)] = 152;
            previousName[ConfigSerializer.FormatMethod(32218)] = 152;
            previousName[ConfigSerializer.FormatMethod(37448)] = 153;
            previousName[ConfigSerializer.FormatMethod(32453)] = 153;
            previousName[ConfigSerializer.FormatMethod(38744)] = 154;
            previousName[ConfigSerializer.FormatMethod(32354)] = 154;
            previousName[ConfigSerializer.FormatMethod(37631)] = 155;
            previousName[ConfigSerializer.FormatMethod(32001)] = 155;
            previousName[ConfigSerializer.FormatMethod(32030)] = 156;
            previousName[ConfigSerializer.FormatMethod(32573)] = 156;
            previousName[ConfigSerializer.FormatMethod(38767)] = 157;
            previousName[ConfigSerializer.FormatMethod(32528)] = 157;
            previousName[ConfigSerializer.FormatMethod(38790)] = 158;
            previousName[ConfigSerializer.FormatMethod(32650)] = 158;
            previousName[ConfigSerializer.FormatMethod(38815)] = 159;
            previousName[ConfigSerializer.FormatMethod(32070)] = 159;
            previousName[ConfigSerializer.FormatMethod(38844)] = 160;
            previousName[ConfigSerializer.FormatMethod(32857)] = 160;
            previousName[ConfigSerializer.FormatMethod(38855)] = 161;
            previousName[ConfigSerializer.FormatMethod(32802)] = 161;
            previousName[ConfigSerializer.FormatMethod(38872)] = 162;
            previousName[ConfigSerializer.FormatMethod(32815)] = 162;
            previousName[ConfigSerializer.FormatMethod(38889)] = 163;
            previousName[ConfigSerializer.FormatMethod(32881)] = 163;
            previousName[ConfigSerializer.FormatMethod(38912)] = 164;
            previousName[ConfigSerializer.FormatMethod(32838)] = 164;
            previousName[ConfigSerializer.FormatMethod(38941)] = 165;
            previousName[ConfigSerializer.FormatMethod(32870)] = 165;
            previousName[ConfigSerializer.FormatMethod(38962)] = 166;
            previousName[ConfigSerializer.FormatMethod(32295)] = 166;
            previousName[ConfigSerializer.FormatMethod(38979)] = 167;
            previousName[ConfigSerializer.FormatMethod(32894)] = 167;
            previousName[ConfigSerializer.FormatMethod(39004)] = 168;
            previousName[ConfigSerializer.FormatMethod(32966)] = 168;
            previousName[ConfigSerializer.FormatMethod(39015)] = 169;
            previousName[ConfigSerializer.FormatMethod(32911)] = 169;
            previousName[ConfigSerializer.FormatMethod(39044)] = 170;
            previousName[ConfigSerializer.FormatMethod(32924)] = 170;
            previousName[ConfigSerializer.FormatMethod(39073)] = 171;
            previousName[ConfigSerializer.FormatMethod(32947)] = 171;
            previousName[ConfigSerializer.FormatMethod(39092)] = 172;
            previousName[ConfigSerializer.FormatMethod(33034)] = 172;
            previousName[ConfigSerializer.FormatMethod(39117)] = 173;
            previousName[ConfigSerializer.FormatMethod(32979)] = 173;
            previousName[ConfigSerializer.FormatMethod(39142)] = 174;
            previousName[ConfigSerializer.FormatMethod(32992)] = 174;
            previousName[ConfigSerializer.FormatMethod(39157)] = 175;
            previousName[ConfigSerializer.FormatMethod(33015)] = 175;
            previousName[ConfigSerializer.FormatMethod(39178)] = 176;
            previousName[ConfigSerializer.FormatMethod(32521)] = 176;
            previousName[ConfigSerializer.FormatMethod(39189)] = 177;
            previousName[ConfigSerializer.FormatMethod(33047)] = 177;
            previousName[ConfigSerializer.FormatMethod(39206)] = 178;
            previousName[ConfigSerializer.FormatMethod(33115)] = 178;
            previousName[ConfigSerializer.FormatMethod(39233)] = 179;
            previousName[ConfigSerializer.FormatMethod(33060)] = 179;
            previousName[ConfigSerializer.FormatMethod(39262)] = 180;
            previousName[ConfigSerializer.FormatMethod(33073)] = 180;
            previousName[ConfigSerializer.FormatMethod(37568)] = 181;
            previousName[ConfigSerializer.FormatMethod(33128)] = 181;
            previousName[ConfigSerializer.FormatMethod(37616)] = 182;
            previousName[ConfigSerializer.FormatMethod(33096)] = 182;
            // Argument 32739 repeats from the 148 entry. This write with 183 comes later, so it is
            // the one that stands if both calls return the same key.
            previousName[ConfigSerializer.FormatMethod(39291)] = 183;
            previousName[ConfigSerializer.FormatMethod(32739)] = 183;
            // The two keys for 184 include argument 32476, which was already given 140. After this
            // statement, equal strings would leave 32476 at 184 and FormatMethod(38632) as the
            // sole key for 140.
            previousName[ConfigSerializer.FormatMethod(32476)] = 184;
            previousName[ConfigSerializer.FormatMethod(32336)] = 184;
            previousName[ConfigSerializer.FormatMethod(39306)] = 185;
            previousName[ConfigSerializer.FormatMethod(33209)] = 185;
            previousName[ConfigSerializer.FormatMethod(39327)] = 186;
            previousName[ConfigSerializer.FormatMethod(33154)] = 186;
            previousName[ConfigSerializer.FormatMethod(39346)] = 187;
            previousName[ConfigSerializer.FormatMethod(33167)] = 187;
            previousName[ConfigSerializer.FormatMethod(39371)] = 188;
            previousName[ConfigSerializer.FormatMethod(33190)] = 188;
            previousName[ConfigSerializer.FormatMethod(39396)] = 189;
            previousName[ConfigSerializer.FormatMethod(33222)] = 189;
            previousName[ConfigSerializer.FormatMethod(39417)] = 190;
            previousName[ConfigSerializer.FormatMethod(32562)] = 190;
            previousName[ConfigSerializer.FormatMethod(39444)] = 191;
            previousName[ConfigSerializer.FormatMethod(32432)] = 191;
            previousName[ConfigSerializer.FormatMethod(37698)] = 192;
            previousName[ConfigSerializer.FormatMethod(33322)] = 192;
            previousName[ConfigSerializer.FormatMethod(39469)] = 193;
            previousName[ConfigSerializer.FormatMethod(33267)] = 193;
            previousName[ConfigSerializer.FormatMethod(39488)] = 194;
            previousName[ConfigSerializer.FormatMethod(33280)] = 194;
            previousName[ConfigSerializer.FormatMethod(39513)] = 195;
            previousName[ConfigSerializer.FormatMethod(33346)] = 195;
            previousName[ConfigSerializer.FormatMethod(39540)] = 196;
            previousName[ConfigSerializer.FormatMethod(33303)] = 196;
            previousName[ConfigSerializer.FormatMethod(37549)] = 197;
            previousName[ConfigSerializer.FormatMethod(33335)] = 197;
            previousName[ConfigSerializer.FormatMethod(39567)] = 198;
            previousName[ConfigSerializer.FormatMethod(32379)] = 198;
            previousName[ConfigSerializer.FormatMethod(39590)] = 199;
            previousName[ConfigSerializer.FormatMethod(33359)] = 199;
            previousName[ConfigSerializer.FormatMethod(39613)] = 200;
            previousName[ConfigSerializer.FormatMethod(33431)] = 200;
            previousName[ConfigSerializer.FormatMethod(39636)] = 201;
            previousName[ConfigSerializer.FormatMethod(33376)] = 201;
            previousName[ConfigSerializer.FormatMethod(39663)] = 202;
            previousName[ConfigSerializer.FormatMethod(33389)] = 202;
            previousName[ConfigSerializer.FormatMethod(39690)] = 203;
            previousName[ConfigSerializer.FormatMethod(33412)] = 203;
            previousName[ConfigSerializer.FormatMethod(39717)] = 204;
            previousName[ConfigSerializer.FormatMethod(33499)] = 204;
            previousName[ConfigSerializer.FormatMethod(39740)] = 205;
            previousName[ConfigSerializer.FormatMethod(33444)] = 205;
            previousName[ConfigSerializer.FormatMethod(39765)] = 206;
            previousName[ConfigSerializer.FormatMethod(33457)] = 206;
            previousName[ConfigSerializer.FormatMethod(39788)] = 207;
            previousName[ConfigSerializer.FormatMethod(33480)] = 207;
            // Code 208 has one key only and sits between the paired codes 207 and 209.
            previousName[ConfigSerializer.FormatMethod(32732)] = 208;
            previousName[ConfigSerializer.FormatMethod(39803)] = 209;
            previousName[ConfigSerializer.FormatMethod(33512)] = 209;
            previousName[ConfigSerializer.FormatMethod(37588)] = 210;
            previousName[ConfigSerializer.FormatMethod(33580)] = 210;
            previousName[ConfigSerializer.FormatMethod(39824)] = 211;
            previousName[ConfigSerializer.FormatMethod(33525)] = 211;
            previousName[ConfigSerializer.FormatMethod(39845)] = 212;
            previousName[ConfigSerializer.FormatMethod(33538)] = 212;
            previousName[ConfigSerializer.FormatMethod(39866)] = 213;
            previousName[ConfigSerializer.FormatMethod(33593)] = 213;
            previousName[ConfigSerializer.FormatMethod(39887)] = 214;
            previousName[ConfigSerializer.FormatMethod(33561)] = 214;
            previousName[ConfigSerializer.FormatMethod(39912)] = 215;
            // Argument 32594 repeats from the 152 entry. Written here with 215, it becomes the
            // final value when the strings are identical.
            previousName[ConfigSerializer.FormatMethod(32594)] = 215;
            previousName[ConfigSerializer.FormatMethod(39937)] = 216;
            previousName[ConfigSerializer.FormatMethod(32414)] = 216;
            previousName[ConfigSerializer.FormatMethod(39962)] = 217;
            previousName[ConfigSerializer.FormatMethod(33674)] = 217;
            previousName[ConfigSerializer.FormatMethod(39991)] = 218;
            previousName[ConfigSerializer.FormatMethod(33619)] = 218;
            previousName[ConfigSerializer.FormatMethod(40020)] = 219;
            previousName[ConfigSerializer.FormatMethod(33632)] = 219;
            previousName[ConfigSerializer.FormatMethod(40049)] = 220;
            previousName[ConfigSerializer.FormatMethod(33655)] = 220;
            previousName[ConfigSerializer.FormatMethod(40074)] = 221;
            previousName[ConfigSerializer.FormatMethod(33687)] = 221;
            // Code 222 is the highest value assigned, so after a complete run every stored code
            // lies in 0 to 94 or 129 to 222. The method returns nothing, and its only effect is
            // the replaced previousName field.
            previousName[ConfigSerializer.FormatMethod(40101)] = 222;
            previousName[ConfigSerializer.FormatMethod(32639)] = 222;
        }
    }
}
