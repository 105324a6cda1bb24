/*
 * Builds two static lookup tables that map strings to small integers, and gives two fields fixed
 * starting values when an instance is made. ToggleEditor fills versionCache and InsertFunction
 * fills containerSet. Each one creates a new Dictionary<string, int> and makes 223 indexer
 * assignments. The keys are the strings DialogSet.HideCondition returns for fixed integer
 * arguments, and the values run from 0 to 222 in order. Both methods pass the same arguments in
 * the same order with the same values, yet each builds its own object. Neither reads the other's
 * table or any instance state, so they can run in either order.
 */
namespace MivaFen.Render.Xamarin.Mac {
    partial class DatabaseType : ProjectEventArgs {

        /// <summary>
        /// Internal, so only code in the same assembly, or an assembly granted access, can create
        /// an instance. Before the two assignments run, the accessible parameterless
        /// ProjectEventArgs constructor runs implicitly.
        /// </summary>
        internal DatabaseType() {
            // Written on every construction, so whatever value the field held before is replaced
            // with 2048 at this point.
            logHandle = 2048;
            // Set after logHandle, but neither assignment reads the other field, so swapping the
            // two lines changes nothing.
            DisposeForm = 256;
        }

        /// <summary>
        /// Private by default, takes no input and returns nothing. Its only effect is to point
        /// versionCache at a newly built table. The field is reassigned rather than cleared, so
        /// code already holding the previous dictionary keeps its old entries. Later reads of
        /// versionCache see only the new table, and any entries added to the old one outside this
        /// method are lost to them.
        /// </summary>
        static void ToggleEditor() {
            // Uses default capacity and the default string equality comparer. Keys therefore match
            // only by exact, case-sensitive ordinal comparison, and the dictionary grows as
            // entries are added below.
            versionCache = new System.Collections.Generic.Dictionary<string, int>();
            // Every line uses the indexer setter, not Add. A new key is inserted, and a key
            // already present has its value replaced instead of throwing. Because values rise by
            // one per line from 0, each key ends holding the value of the last line that produced
            // it. A null key would make the setter throw ArgumentNullException, leaving the table
            // partly filled.
            versionCache[DialogSet.HideCondition(30788)] = 0;
            // Worked lookup: if HideCondition(30799) returns the same string again later,
            // versionCache[that string] yields 1. Reading a string that no line produced throws
            // KeyNotFoundException, while TryGetValue returns false instead.
            versionCache[DialogSet.HideCondition(30799)] = 1;
            versionCache[DialogSet.HideCondition(30812)] = 2;
            versionCache[DialogSet.HideCondition(30829)] = 3;
            versionCache[DialogSet.HideCondition(30850)] = 4;
            versionCache[DialogSet.HideCondition(30863)] = 5;
            versionCache[DialogSet.HideCondition(30878)] = 6;
            // From value 0 to 94 the arguments mostly rise along with the values, with a few
            // exceptions such as 31673 here. After 94 they follow no rising order. Lookups depend
            // only on each argument-to-value pairing, so reordering lines changes nothing unless
            // two lines produce the same key.
            versionCache[DialogSet.HideCondition(31673)] = 7;
            versionCache[DialogSet.HideCondition(30918)] = 8;
            versionCache[DialogSet.HideCondition(30937)] = 9;
            versionCache[DialogSet.HideCondition(30958)] = 10;
            versionCache[DialogSet.HideCondition(30975)] = 11;
            versionCache[DialogSet.HideCondition(30984)] = 12;
            versionCache[DialogSet.HideCondition(30995)] = 13;
            versionCache[DialogSet.HideCondition(31008)] = 14;
            versionCache[DialogSet.HideCondition(31021)] = 15;
            versionCache[DialogSet.HideCondition(31032)] = 16;
            versionCache[DialogSet.HideCondition(31041)] = 17;
            versionCache[DialogSet.HideCondition(31048)] = 18;
            versionCache[DialogSet.HideCondition(31055)] = 19;
            versionCache[DialogSet.HideCondition(31066)] = 20;
            versionCache[DialogSet.HideCondition(31075)] = 21;
            versionCache[DialogSet.HideCondition(31084)] = 22;
            versionCache[DialogSet.HideCondition(31091)] = 23;
            versionCache[DialogSet.HideCondition(31102)] = 24;
            versionCache[DialogSet.HideCondition(31113)] = 25;
            versionCache[DialogSet.HideCondition(31122)] = 26;
            versionCache[DialogSet.HideCondition(31133)] = 27;
            versionCache[DialogSet.HideCondition(31152)] = 28;
            versionCache[DialogSet.HideCondition(31161)] = 29;
            versionCache[DialogSet.HideCondition(31172)] = 30;
            versionCache[DialogSet.HideCondition(31187)] = 31;
            versionCache[DialogSet.HideCondition(31204)] = 32;
            versionCache[DialogSet.HideCondition(31209)] = 33;
            versionCache[DialogSet.HideCondition(31212)] = 34;
            versionCache[DialogSet.HideCondition(31215)] = 35;
            versionCache[DialogSet.HideCondition(31218)] = 36;
            versionCache[DialogSet.HideCondition(31221)] = 37;
            versionCache[DialogSet.HideCondition(31224)] = 38;
            versionCache[DialogSet.HideCondition(31227)] = 39;
            // The argument 166 here, and 163 at value 54, lie far below the 30788 to 37881 span
            // that every other line uses. They go through the same call and are handled no
            // differently.
            versionCache[DialogSet.HideCondition(166)] = 40;
            versionCache[DialogSet.HideCondition(31230)] = 41;
            versionCache[DialogSet.HideCondition(31233)] = 42;
            versionCache[DialogSet.HideCondition(31236)] = 43;
            versionCache[DialogSet.HideCondition(31239)] = 44;
            versionCache[DialogSet.HideCondition(31242)] = 45;
            versionCache[DialogSet.HideCondition(31245)] = 46;
            versionCache[DialogSet.HideCondition(31248)] = 47;
            versionCache[DialogSet.HideCondition(31251)] = 48;
            versionCache[DialogSet.HideCondition(31254)] = 49;
            versionCache[DialogSet.HideCondition(31257)] = 50;
            versionCache[DialogSet.HideCondition(31260)] = 51;
            versionCache[DialogSet.HideCondition(31263)] = 52;
            versionCache[DialogSet.HideCondition(31266)] = 53;
            versionCache[DialogSet.HideCondition(163)] = 54;
            versionCache[DialogSet.HideCondition(31269)] = 55;
            versionCache[DialogSet.HideCondition(31272)] = 56;
            versionCache[DialogSet.HideCondition(31275)] = 57;
            versionCache[DialogSet.HideCondition(31278)] = 58;
            versionCache[DialogSet.HideCondition(31281)] = 59;
            versionCache[DialogSet.HideCondition(31304)] = 60;
            versionCache[DialogSet.HideCondition(31323)] = 61;
            versionCache[DialogSet.HideCondition(31348)] = 62;
            versionCache[DialogSet.HideCondition(31371)] = 63;
            versionCache[DialogSet.HideCondition(32095)] = 64;
            versionCache[DialogSet.HideCondition(31411)] = 65;
            versionCache[DialogSet.HideCondition(31414)] = 66;
            versionCache[DialogSet.HideCondition(31417)] = 67;
            versionCache[DialogSet.HideCondition(31420)] = 68;
            versionCache[DialogSet.HideCondition(31423)] = 69;
            versionCache[DialogSet.HideCondition(31426)] = 70;
            versionCache[DialogSet.HideCondition(31429)] = 71;
            versionCache[DialogSet.HideCondition(31432)] = 72;
            versionCache[DialogSet.HideCondition(31435)] = 73;
            versionCache[DialogSet.HideCondition(31438)] = 74;
            versionCache[DialogSet.HideCondition(31441)] = 75;
            versionCache[DialogSet.HideCondition(31444)] = 76;
            versionCache[DialogSet.HideCondition(31447)] = 77;
            versionCache[DialogSet.HideCondition(31450)] = 78;
            versionCache[DialogSet.HideCondition(31453)] = 79;
            versionCache[DialogSet.HideCondition(31456)] = 80;
            versionCache[DialogSet.HideCondition(31459)] = 81;
            versionCache[DialogSet.HideCondition(31462)] = 82;
            versionCache[DialogSet.HideCondition(31465)] = 83;
            versionCache[DialogSet.HideCondition(31468)] = 84;
            versionCache[DialogSet.HideCondition(31471)] = 85;
            versionCache[DialogSet.HideCondition(31474)] = 86;
            versionCache[DialogSet.HideCondition(31477)] = 87;
            versionCache[DialogSet.HideCondition(31480)] = 88;
            versionCache[DialogSet.HideCondition(31483)] = 89;
            versionCache[DialogSet.HideCondition(31486)] = 90;
            versionCache[DialogSet.HideCondition(31489)] = 91;
            versionCache[DialogSet.HideCondition(31508)] = 92;
            versionCache[DialogSet.HideCondition(31515)] = 93;
            versionCache[DialogSet.HideCondition(31536)] = 94;
            // This is the first of seven lines passing 31907, for the values 95, 97, 109, 111,
            // 112, 117 and 125. If HideCondition returns the same string for the same argument,
            // each later line overwrites this entry. The key then ends mapped to 125, and no key
            // keeps 95, 97, 109, 111, 112 or 117.
            versionCache[DialogSet.HideCondition(31907)] = 95;
            // 37881 is the largest argument in either table. This entry is written between two
            // writes to the 31907 key, which do not touch it, because only a matching key is
            // replaced.
            versionCache[DialogSet.HideCondition(37881)] = 96;
            versionCache[DialogSet.HideCondition(31907)] = 97;
            versionCache[DialogSet.HideCondition(31920)] = 98;
            versionCache[DialogSet.HideCondition(31628)] = 99;
            versionCache[DialogSet.HideCondition(31949)] = 100;
            versionCache[DialogSet.HideCondition(32030)] = 101;
            versionCache[DialogSet.HideCondition(31827)] = 102;
            versionCache[DialogSet.HideCondition(31840)] = 103;
            versionCache[DialogSet.HideCondition(32117)] = 104;
            versionCache[DialogSet.HideCondition(32047)] = 105;
            versionCache[DialogSet.HideCondition(33141)] = 106;
            versionCache[DialogSet.HideCondition(31748)] = 107;
            versionCache[DialogSet.HideCondition(32349)] = 108;
            versionCache[DialogSet.HideCondition(31907)] = 109;
            versionCache[DialogSet.HideCondition(33254)] = 110;
            versionCache[DialogSet.HideCondition(31907)] = 111;
            versionCache[DialogSet.HideCondition(31907)] = 112;
            versionCache[DialogSet.HideCondition(31392)] = 113;
            versionCache[DialogSet.HideCondition(30897)] = 114;
            versionCache[DialogSet.HideCondition(31696)] = 115;
            versionCache[DialogSet.HideCondition(31974)] = 116;
            versionCache[DialogSet.HideCondition(31907)] = 117;
            versionCache[DialogSet.HideCondition(31814)] = 118;
            versionCache[DialogSet.HideCondition(32282)] = 119;
            versionCache[DialogSet.HideCondition(32138)] = 120;
            versionCache[DialogSet.HideCondition(32502)] = 121;
            versionCache[DialogSet.HideCondition(33606)] = 122;
            versionCache[DialogSet.HideCondition(31775)] = 123;
            versionCache[DialogSet.HideCondition(32427)] = 124;
            versionCache[DialogSet.HideCondition(31907)] = 125;
            versionCache[DialogSet.HideCondition(33719)] = 126;
            versionCache[DialogSet.HideCondition(33235)] = 127;
            versionCache[DialogSet.HideCondition(31557)] = 128;
            versionCache[DialogSet.HideCondition(31578)] = 129;
            versionCache[DialogSet.HideCondition(31587)] = 130;
            versionCache[DialogSet.HideCondition(31656)] = 131;
            versionCache[DialogSet.HideCondition(31621)] = 132;
            versionCache[DialogSet.HideCondition(32607)] = 133;
            versionCache[DialogSet.HideCondition(31641)] = 134;
            versionCache[DialogSet.HideCondition(32192)] = 135;
            versionCache[DialogSet.HideCondition(32783)] = 136;
            versionCache[DialogSet.HideCondition(32300)] = 137;
            versionCache[DialogSet.HideCondition(31721)] = 138;
            versionCache[DialogSet.HideCondition(32476)] = 139;
            // 30995 was already used for value 13. If equal arguments give equal strings, this
            // line replaces 13 with 140 for that key, so no key keeps 13. Together with the six
            // repeated 31907 lines, that leaves at most 216 distinct keys from the 223
            // assignments.
            versionCache[DialogSet.HideCondition(30995)] = 140;
            versionCache[DialogSet.HideCondition(32700)] = 141;
            versionCache[DialogSet.HideCondition(32149)] = 142;
            versionCache[DialogSet.HideCondition(32626)] = 143;
            versionCache[DialogSet.HideCondition(32543)] = 144;
            versionCache[DialogSet.HideCondition(32677)] = 145;
            versionCache[DialogSet.HideCondition(32756)] = 146;
            versionCache[DialogSet.HideCondition(32106)] = 147;
            versionCache[DialogSet.HideCondition(32497)] = 148;
            versionCache[DialogSet.HideCondition(31888)] = 149;
            versionCache[DialogSet.HideCondition(31859)] = 150;
            versionCache[DialogSet.HideCondition(32218)] = 151;
            versionCache[DialogSet.HideCondition(32453)] = 152;
            versionCache[DialogSet.HideCondition(32354)] = 153;
            versionCache[DialogSet.HideCondition(32001)] = 154;
            versionCache[DialogSet.HideCondition(32573)] = 155;
            versionCache[DialogSet.HideCondition(32528)] = 156;
            versionCache[DialogSet.HideCondition(32650)] = 157;
            versionCache[DialogSet.HideCondition(32070)] = 158;
            versionCache[DialogSet.HideCondition(32857)] = 159;
            versionCache[DialogSet.HideCondition(32802)] = 160;
            versionCache[DialogSet.HideCondition(32815)] = 161;
            versionCache[DialogSet.HideCondition(32881)] = 162;
            versionCache[DialogSet.HideCondition(32838)] = 163;
            versionCache[DialogSet.HideCondition(32870)] = 164;
            versionCache[DialogSet.HideCondition(32295)] = 165;
            versionCache[DialogSet.HideCondition(32894)] = 166;
            versionCache[DialogSet.HideCondition(32966)] = 167;
            versionCache[DialogSet.HideCondition(32911)] = 168;
            versionCache[DialogSet.HideCondition(32924)] = 169;
            versionCache[DialogSet.HideCondition(32947)] = 170;
            versionCache[DialogSet.HideCondition(33034)] = 171;
            versionCache[DialogSet.HideCondition(32979)] = 172;
            versionCache[DialogSet.HideCondition(32992)] = 173;
            versionCache[DialogSet.HideCondition(33015)] = 174;
            versionCache[DialogSet.HideCondition(32521)] = 175;
            versionCache[DialogSet.HideCondition(33047)] = 176;
            versionCache[DialogSet.HideCondition(33115)] = 177;
            versionCache[DialogSet.HideCondition(33060)] = 178;
            versionCache[DialogSet.HideCondition(33073)] = 179;
            versionCache[DialogSet.HideCondition(33128)] = 180;
            versionCache[DialogSet.HideCondition(33096)] = 181;
            versionCache[DialogSet.HideCondition(32739)] = 182;
            versionCache[DialogSet.HideCondition(32336)] = 183;
            versionCache[DialogSet.HideCondition(33209)] = 184;
            versionCache[DialogSet.HideCondition(33154)] = 185;
            versionCache[DialogSet.HideCondition(33167)] = 186;
            versionCache[DialogSet.HideCondition(33190)] = 187;
            versionCache[DialogSet.HideCondition(33222)] = 188;
            versionCache[DialogSet.HideCondition(32562)] = 189;
            versionCache[DialogSet.HideCondition(32432)] = 190;
            versionCache[DialogSet.HideCondition(33322)] = 191;
            versionCache[DialogSet.HideCondition(33267)] = 192;
            versionCache[DialogSet.HideCondition(33280)] = 193;
            versionCache[DialogSet.HideCondition(33346)] = 194;
            versionCache[DialogSet.HideCondition(33303)] = 195;
            versionCache[DialogSet.HideCondition(33335)] = 196;
            versionCache[DialogSet.HideCondition(32379)] = 197;
            versionCache[DialogSet.HideCondition(33359)] = 198;
            versionCache[DialogSet.HideCondition(33431)] = 199;
            versionCache[DialogSet.HideCondition(33376)] = 200;
            versionCache[DialogSet.HideCondition(33389)] = 201;
            versionCache[DialogSet.HideCondition(33412)] = 202;
            versionCache[DialogSet.HideCondition(33499)] = 203;
            versionCache[DialogSet.HideCondition(33444)] = 204;
            versionCache[DialogSet.HideCondition(33457)] = 205;
            versionCache[DialogSet.HideCondition(33480)] = 206;
            versionCache[DialogSet.HideCondition(32732)] = 207;
            versionCache[DialogSet.HideCondition(33512)] = 208;
            versionCache[DialogSet.HideCondition(33580)] = 209;
            versionCache[DialogSet.HideCondition(33525)] = 210;
            versionCache[DialogSet.HideCondition(33538)] = 211;
            versionCache[DialogSet.HideCondition(33593)] = 212;
            versionCache[DialogSet.HideCondition(33561)] = 213;
            versionCache[DialogSet.HideCondition(32594)] = 214;
            versionCache[DialogSet.HideCondition(32414)] = 215;
            versionCache[DialogSet.HideCondition(33674)] = 216;
            versionCache[DialogSet.HideCondition(33619)] = 217;
            versionCache[DialogSet.HideCondition(33632)] = 218;
            versionCache[DialogSet.HideCondition(33655)] = 219;
            versionCache[DialogSet.HideCondition(33687)] = 220;
            versionCache[DialogSet.HideCondition(32639)] = 221;
            // Last assignment, value 222. After it, the table holds anywhere from 1 to 223
            // entries, depending on how many distinct strings HideCondition returned across the
            // calls.
            versionCache[DialogSet.HideCondition(33700)] = 222;
        }

        /// <summary>
        /// Same shape as ToggleEditor, but it writes containerSet. The two tables share no storage,
        /// so adding, removing or changing an entry in one never shows in the other. Running this
        /// again swaps in a new object, and code holding the earlier one keeps its old contents.
        /// </summary>
        static void InsertFunction() {
            // Built with the same default comparer as versionCache, so a string matches a key in
            // one table exactly when it would match the same key in the other.
            containerSet = new System.Collections.Generic.Dictionary<string, int>();
            // These pairs match ToggleEditor line for line, in both arguments and values. The rule
            // that the last write wins holds here too.
            containerSet[DialogSet.HideCondition(30788)] = 0;
            containerSet[DialogSet.HideCondition(30799)] = 1;
            containerSet[DialogSet.HideCondition(30812)] = 2;
            containerSet[DialogSet.HideCondition(30829)] = 3;
            containerSet[DialogSet.HideCondition(30850)] = 4;
            containerSet[DialogSet.HideCondition(30863)] = 5;
            containerSet[DialogSet.HideCondition(30878)] = 6;
            containerSet[DialogSet.HideCondition(31673)] = 7;
            containerSet[DialogSet.HideCondition(30918)] = 8;
            containerSet[DialogSet.HideCondition(30937)] = 9;
            containerSet[DialogSet.HideCondition(30958)] = 10;
            containerSet[DialogSet.HideCondition(30975)] = 11;
            containerSet[DialogSet.HideCondition(30984)] = 12;
            containerSet[DialogSet.HideCondition(30995)] = 13;
            containerSet[DialogSet.HideCondition(31008)] = 14;
            containerSet[DialogSet.HideCondition(31021)] = 15;
            containerSet[DialogSet.HideCondition(31032)] = 16;
            containerSet[DialogSet.HideCondition(31041)] = 17;
            containerSet[DialogSet.HideCondition(31048)] = 18;
            containerSet[DialogSet.HideCondition(31055)] = 19;
            containerSet[DialogSet.HideCondition(31066)] = 20;
            containerSet[DialogSet.HideCondition(31075)] = 21;
            containerSet[DialogSet.HideCondition(31084)] = 22;
            containerSet[DialogSet.HideCondition(31091)] = 23;
            containerSet[DialogSet.HideCondition(31102)] = 24;
            containerSet[DialogSet.HideCondition(31113)] = 25;
            containerSet[DialogSet.HideCondition(31122)] = 26;
            containerSet[DialogSet.HideCondition(31133)] = 27;
            containerSet[DialogSet.HideCondition(31152)] = 28;
            containerSet[DialogSet.HideCondition(31161)] = 29;
            containerSet[DialogSet.HideCondition(31172)] = 30;
            containerSet[DialogSet.HideCondition(31187)] = 31;
            containerSet[DialogSet.HideCondition(31204)] = 32;
            containerSet[DialogSet.HideCondition(31209)] = 33;
            containerSet[DialogSet.HideCondition(31212)] = 34;
            containerSet[DialogSet.HideCondition(31215)] = 35;
            containerSet[DialogSet.HideCondition(31218)] = 36;
            containerSet[DialogSet.HideCondition(31221)] = 37;
            containerSet[DialogSet.HideCondition(31224)] = 38;
            containerSet[DialogSet.HideCondition(31227)] = 39;
            containerSet[DialogSet.HideCondition(166)] = 40;
            containerSet[DialogSet.HideCondition(31230)] = 41;
            containerSet[DialogSet.HideCondition(31233)] = 42;
            containerSet[DialogSet.HideCondition(31236)] = 43;
            containerSet[DialogSet.HideCondition(31239)] = 44;
            containerSet[DialogSet.HideCondition(31242)] = 45;
            containerSet[DialogSet.HideCondition(31245)] = 46;
            containerSet[DialogSet.HideCondition(31248)] = 47;
            containerSet[DialogSet.HideCondition(31251)] = 48;
            containerSet[DialogSet.HideCondition(31254)] = 49;
            containerSet[DialogSet.HideCondition(31257)] = 50;
            containerSet[DialogSet.HideCondition(31260)] = 51;
            containerSet[DialogSet.HideCondition(31263)] = 52;
            containerSet[DialogSet.HideCondition(31266)] = 53;
            containerSet[DialogSet.HideCondition(163)] = 54;
            containerSet[DialogSet.HideCondition(31269)] = 55;
            containerSet[DialogSet.HideCondition(31272)] = 56;
            containerSet[DialogSet.HideCondition(31275)] = 57;
            containerSet[DialogSet.HideCondition(31278)] = 58;
            containerSet[DialogSet.HideCondition(31281)] = 59;
            containerSet[DialogSet.HideCondition(31304)] = 60;
            containerSet[DialogSet.HideCondition(31323)] = 61;
            containerSet[DialogSet.HideCondition(31348)] = 62;
            containerSet[DialogSet.HideCondition(31371)] = 63;
            containerSet[DialogSet.HideCondition(32095)] = 64;
            containerSet[DialogSet.HideCondition(31411)] = 65;
            containerSet[DialogSet.HideCondition(31414)] = 66;
            containerSet[DialogSet.HideCondition(31417)] = 67;
            containerSet[DialogSet.HideCondition(31420)] = 68;
            containerSet[DialogSet.HideCondition(31423)] = 69;
            containerSet[DialogSet.HideCondition(31426)] = 70;
            containerSet[DialogSet.HideCondition(31429)] = 71;
            containerSet[DialogSet.HideCondition(31432)] = 72;
            containerSet[DialogSet.HideCondition(31435)] = 73;
            containerSet[DialogSet.HideCondition(31438)] = 74;
            containerSet[DialogSet.HideCondition(31441)] = 75;
            containerSet[DialogSet.HideCondition(31444)] = 76;
            containerSet[DialogSet.HideCondition(31447)] = 77;
            containerSet[DialogSet.HideCondition(31450)] = 78;
            containerSet[DialogSet.HideCondition(31453)] = 79;
            containerSet[DialogSet.HideCondition(31456)] = 80;
            containerSet[DialogSet.HideCondition(31459)] = 81;
            containerSet[DialogSet.HideCondition(31462)] = 82;
            containerSet[DialogSet.HideCondition(31465)] = 83;
            containerSet[DialogSet.HideCondition(31468)] = 84;
            containerSet[DialogSet.HideCondition(31471)] = 85;
            containerSet[DialogSet.HideCondition(31474)] = 86;
            containerSet[DialogSet.HideCondition(31477)] = 87;
            containerSet[DialogSet.HideCondition(31480)] = 88;
            containerSet[DialogSet.HideCondition(31483)] = 89;
            containerSet[DialogSet.HideCondition(31486)] = 90;
            containerSet[DialogSet.HideCondition(31489)] = 91;
            containerSet[DialogSet.HideCondition(31508)] = 92;
            containerSet[DialogSet.HideCondition(31515)] = 93;
            containerSet[DialogSet.HideCondition(31536)] = 94;
            // This is the first of the seven 31907 lines in this table. Under the same assumption
            // as in versionCache, the key ends at 125, and the intermediate values 95, 97, 109,
            // 111, 112 and 117 survive on no key.
            containerSet[DialogSet.HideCondition(31907)] = 95;
            containerSet[DialogSet.HideCondition(37881)] = 96;
            containerSet[DialogSet.HideCondition(31907)] = 97;
            containerSet[DialogSet.HideCondition(31920)] = 98;
            containerSet[DialogSet.HideCondition(31628)] = 99;
            containerSet[DialogSet.HideCondition(31949)] = 100;
            containerSet[DialogSet.HideCondition(32030)] = 101;
            containerSet[DialogSet.HideCondition(31827)] = 102;
            containerSet[DialogSet.HideCondition(31840)] = 103;
            containerSet[DialogSet.HideCondition(32117)] = 104;
            containerSet[DialogSet.HideCondition(32047)] = 105;
            containerSet[DialogSet.HideCondition(33141)] = 106;
            containerSet[DialogSet.HideCondition(31748)] = 107;
            containerSet[DialogSet.HideCondition(32349)] = 108;
            containerSet[DialogSet.HideCondition(31907)] = 109;
            containerSet[DialogSet.HideCondition(33254)] = 110;
            containerSet[DialogSet.HideCondition(31907)] = 111;
            containerSet[DialogSet.HideCondition(31907)] = 112;
            containerSet[DialogSet.HideCondition(31392)] = 113;
            containerSet[DialogSet.HideCondition(30897)] = 114;
            containerSet[DialogSet.HideCondition(31696)] = 115;
            containerSet[DialogSet.HideCondition(31974)] = 116;
            containerSet[DialogSet.HideCondition(31907)] = 117;
            containerSet[DialogSet.HideCondition(31814)] = 118;
            containerSet[DialogSet.HideCondition(32282)] = 119;
            containerSet[DialogSet.HideCondition(32138)] = 120;
            containerSet[DialogSet.HideCondition(32502)] = 121;
            containerSet[DialogSet.HideCondition(33606)] = 122;
            containerSet[DialogSet.HideCondition(31775)] = 123;
            containerSet[DialogSet.HideCondition(32427)] = 124;
            containerSet[DialogSet.HideCondition(31907)] = 125;
            containerSet[DialogSet.HideCondition(33719)] = 126;
            containerSet[DialogSet.HideCondition(33235)] = 127;
            containerSet[DialogSet.HideCondition(31557)] = 128;
            containerSet[DialogSet.HideCondition(31578)] = 129;
            containerSet[DialogSet.HideCondition(31587)] = 130;
            containerSet[DialogSet.HideCondition(31656)] = 131;
            containerSet[DialogSet.HideCondition(31621)] = 132;
            containerSet[DialogSet.HideCondition(32607)] = 133;
            containerSet[DialogSet.HideCondition(31641)] = 134;
            containerSet[DialogSet.HideCondition(32192)] = 135;
            containerSet[DialogSet.HideCondition(32783)] = 136;
            containerSet[DialogSet.HideCondition(32300)] = 137;
            containerSet[DialogSet.HideCondition(31721)] = 138;
            containerSet[DialogSet.HideCondition(32476)] = 139;
            // This repeats the 30995 argument first used for value 13. If it yields the same
            // string, this line replaces that entry with 140, matching what versionCache ends with
            // for the same key.
            containerSet[DialogSet.HideCondition(30995)] = 140;
            containerSet[DialogSet.HideCondition(32700)] = 141;
            containerSet[DialogSet.HideCondition(32149)] = 142;
            containerSet[DialogSet.HideCondition(32626)] = 143;
            containerSet[DialogSet.HideCondition(32543)] = 144;
            containerSet[DialogSet.HideCondition(32677)] = 145;
            containerSet[DialogSet.HideCondition(32756)] = 146;
            containerSet[DialogSet.HideCondition(32106)] = 147;
            containerSet[DialogSet.HideCondition(32497)] = 148;
            containerSet[DialogSet.HideCondition(31888)] = 149;
            containerSet[DialogSet.HideCondition(31859)] = 150;
            containerSet[DialogSet.HideCondition(32218)] = 151;
            containerSet[DialogSet.HideCondition(32453)] = 152;
            containerSet[DialogSet.HideCondition(32354)] = 153;
            containerSet[DialogSet.HideCondition(32001)] = 154;
            containerSet[DialogSet.HideCondition(32573)] = 155;
            containerSet[DialogSet.HideCondition(32528)] = 156;
            containerSet[DialogSet.HideCondition(32650)] = 157;
            containerSet[DialogSet.HideCondition(32070)] = 158;
            containerSet[DialogSet.HideCondition(32857)] = 159;
            containerSet[DialogSet.HideCondition(32802)] = 160;
            containerSet[DialogSet.HideCondition(32815)] = 161;
            containerSet[DialogSet.HideCondition(32881)] = 162;
            containerSet[DialogSet.HideCondition(32838)] = 163;
            containerSet[DialogSet.HideCondition(32870)] = 164;
            containerSet[DialogSet.HideCondition(32295)] = 165;
            containerSet[DialogSet.HideCondition(32894)] = 166;
            containerSet[DialogSet.HideCondition(32966)] = 167;
            containerSet[DialogSet.HideCondition(32911)] = 168;
            containerSet[DialogSet.HideCondition(32924)] = 169;
            containerSet[DialogSet.HideCondition(32947)] = 170;
            containerSet[DialogSet.HideCondition(33034)] = 171;
            containerSet[DialogSet.HideCondition(32979)] = 172;
            containerSet[DialogSet.HideCondition(32992)] = 173;
            containerSet[DialogSet.HideCondition(33015)] = 174;
            containerSet[DialogSet.HideCondition(32521)] = 175;
            containerSet[DialogSet.HideCondition(33047)] = 176;
            containerSet[DialogSet.HideCondition(33115)] = 177;
            containerSet[DialogSet.HideCondition(33060)] = 178;
            containerSet[DialogSet.HideCondition(33073)] = 179;
            containerSet[DialogSet.HideCondition(33128)] = 180;
            containerSet[DialogSet.HideCondition(33096)] = 181;
            containerSet[DialogSet.HideCondition(32739)] = 182;
            containerSet[DialogSet.HideCondition(32336)] = 183;
            containerSet[DialogSet.HideCondition(33209)] = 184;
            containerSet[DialogSet.HideCondition(33154)] = 185;
            containerSet[DialogSet.HideCondition(33167)] = 186;
            containerSet[DialogSet.HideCondition(33190)] = 187;
            containerSet[DialogSet.HideCondition(33222)] = 188;
            containerSet[DialogSet.HideCondition(32562)] = 189;
            containerSet[DialogSet.HideCondition(32432)] = 190;
            containerSet[DialogSet.HideCondition(33322)] = 191;
            containerSet[DialogSet.HideCondition(33267)] = 192;
            containerSet[DialogSet.HideCondition(33280)] = 193;
            containerSet[DialogSet.HideCondition(33346)] = 194;
            containerSet[DialogSet.HideCondition(33303)] = 195;
            containerSet[DialogSet.HideCondition(33335)] = 196;
            containerSet[DialogSet.HideCondition(32379)] = 197;
            containerSet[DialogSet.HideCondition(33359)] = 198;
            containerSet[DialogSet.HideCondition(33431)] = 199;
            containerSet[DialogSet.HideCondition(33376)] = 200;
            containerSet[DialogSet.HideCondition(33389)] = 201;
            containerSet[DialogSet.HideCondition(33412)] = 202;
            containerSet[DialogSet.HideCondition(33499)] = 203;
            containerSet[DialogSet.HideCondition(33444)] = 204;
            containerSet[DialogSet.HideCondition(33457)] = 205;
            containerSet[DialogSet.HideCondition(33480)] = 206;
            containerSet[DialogSet.HideCondition(32732)] = 207;
            containerSet[DialogSet.HideCondition(33512)] = 208;
            containerSet[DialogSet.HideCondition(33580)] = 209;
            containerSet[DialogSet.HideCondition(33525)] = 210;
            containerSet[DialogSet.HideCondition(33538)] = 211;
            containerSet[DialogSet.HideCondition(33593)] = 212;
            containerSet[DialogSet.HideCondition(33561)] = 213;
            containerSet[DialogSet.HideCondition(32594)] = 214;
            containerSet[DialogSet.HideCondition(32414)] = 215;
            containerSet[DialogSet.HideCondition(33674)] = 216;
            containerSet[DialogSet.HideCondition(33619)] = 217;
            containerSet[DialogSet.HideCondition(33632)] = 218;
            containerSet[DialogSet.HideCondition(33655)] = 219;
            containerSet[DialogSet.HideCondition(33687)] = 220;
            containerSet[DialogSet.HideCondition(32639)] = 221;
            // Final write, value 222. Once both methods have run, a given string gives the same
            // number from containerSet as from versionCache, provided HideCondition returned equal
            // strings for equal arguments in both runs.
            containerSet[DialogSet.HideCondition(33700)] = 222;
        }
    }
}
