/*
 * Builds two static lookup tables that map strings, each returned by DialogSet.HideCondition for
 * an integer argument, to consecutive integers from 0 through 222. OrderDisk fills
 * namesInitialized and PrintResource fills nodeList. Each method allocates a new dictionary, so
 * calling it again discards the earlier table and rebuilds it from scratch. Both tables get the
 * same arguments in the same order at every position except value 140, where namesInitialized uses
 * 32721 and nodeList uses 30995. Each field stays null until its filling method has run, and
 * within this class only that method assigns it.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Mac
{
    /// <summary>
    /// Both fields and both methods are private and static. The tables are therefore one copy
    /// shared by all instances of this class, and only code inside this class can fill them or read
    /// them.
    /// </summary>
    internal class DatabaseType : ProjectEventArgs
    {
        /// <summary>
        /// Maps each string returned by HideCondition to its position, from 0 to 222. If a key is
        /// given more than once, it keeps the last position assigned, so a lookup returns the
        /// highest value written for that string.
        /// </summary>
        private static Dictionary<string, int> namesInitialized;
        /// <summary>
        /// Rebuilds namesInitialized with 223 indexer writes whose values rise by one from 0 to
        /// 222. The method returns nothing and is private, so a caller inside this class must
        /// invoke it before reading the field, which is null until then.
        /// </summary>
        private static void OrderDisk()
        {
            // A new instance replaces any previous table rather than clearing it in place. A
            // reference to the old dictionary that was taken earlier still sees the old entries.
            namesInitialized = new Dictionary<string, int>();
            // The indexer setter either adds an entry or overwrites an existing one, unlike Add,
            // which throws on an existing key. A repeated key therefore never stops the build, but
            // a null key would throw ArgumentNullException. String keys use the default comparer,
            // which is ordinal and case-sensitive.
            namesInitialized[DialogSet.HideCondition(30788)] = 0;
            namesInitialized[DialogSet.HideCondition(30799)] = 1;
            namesInitialized[DialogSet.HideCondition(30812)] = 2;
            namesInitialized[DialogSet.HideCondition(30829)] = 3;
            namesInitialized[DialogSet.HideCondition(30850)] = 4;
            namesInitialized[DialogSet.HideCondition(30863)] = 5;
            namesInitialized[DialogSet.HideCondition(30878)] = 6;
            namesInitialized[DialogSet.HideCondition(31673)] = 7;
            namesInitialized[DialogSet.HideCondition(30918)] = 8;
            namesInitialized[DialogSet.HideCondition(30937)] = 9;
            namesInitialized[DialogSet.HideCondition(30958)] = 10;
            namesInitialized[DialogSet.HideCondition(30975)] = 11;
            namesInitialized[DialogSet.HideCondition(30984)] = 12;
            namesInitialized[DialogSet.HideCondition(30995)] = 13;
            namesInitialized[DialogSet.HideCondition(31008)] = 14;
            namesInitialized[DialogSet.HideCondition(31021)] = 15;
            namesInitialized[DialogSet.HideCondition(31032)] = 16;
            namesInitialized[DialogSet.HideCondition(31041)] = 17;
            namesInitialized[DialogSet.HideCondition(31048)] = 18;
            namesInitialized[DialogSet.HideCondition(31055)] = 19;
            namesInitialized[DialogSet.HideCondition(31066)] = 20;
            namesInitialized[DialogSet.HideCondition(31075)] = 21;
            namesInitialized[DialogSet.HideCondition(31084)] = 22;
            namesInitialized[DialogSet.HideCondition(31091)] = 23;
            namesInitialized[DialogSet.HideCondition(31102)] = 24;
            namesInitialized[DialogSet.HideCondition(31113)] = 25;
            namesInitialized[DialogSet.HideCondition(31122)] = 26;
            namesInitialized[DialogSet.HideCondition(31133)] = 27;
            namesInitialized[DialogSet.HideCondition(31152)] = 28;
            namesInitialized[DialogSet.HideCondition(31161)] = 29;
            namesInitialized[DialogSet.HideCondition(31172)] = 30;
            namesInitialized[DialogSet.HideCondition(31187)] = 31;
            namesInitialized[DialogSet.HideCondition(31204)] = 32;
            namesInitialized[DialogSet.HideCondition(31209)] = 33;
            namesInitialized[DialogSet.HideCondition(31212)] = 34;
            namesInitialized[DialogSet.HideCondition(31215)] = 35;
            namesInitialized[DialogSet.HideCondition(31218)] = 36;
            namesInitialized[DialogSet.HideCondition(31221)] = 37;
            namesInitialized[DialogSet.HideCondition(31224)] = 38;
            namesInitialized[DialogSet.HideCondition(31227)] = 39;
            // Arguments do not have to rise. This one (166) and 163 at value 54 sit inside the
            // 31xxx run. Lookups depend only on the returned string, never on the argument that
            // produced it.
            namesInitialized[DialogSet.HideCondition(166)] = 40;
            namesInitialized[DialogSet.HideCondition(31230)] = 41;
            namesInitialized[DialogSet.HideCondition(31233)] = 42;
            namesInitialized[DialogSet.HideCondition(31236)] = 43;
            namesInitialized[DialogSet.HideCondition(31239)] = 44;
            namesInitialized[DialogSet.HideCondition(31242)] = 45;
            namesInitialized[DialogSet.HideCondition(31245)] = 46;
            namesInitialized[DialogSet.HideCondition(31248)] = 47;
            namesInitialized[DialogSet.HideCondition(31251)] = 48;
            namesInitialized[DialogSet.HideCondition(31254)] = 49;
            namesInitialized[DialogSet.HideCondition(31257)] = 50;
            namesInitialized[DialogSet.HideCondition(31260)] = 51;
            namesInitialized[DialogSet.HideCondition(31263)] = 52;
            namesInitialized[DialogSet.HideCondition(31266)] = 53;
            namesInitialized[DialogSet.HideCondition(163)] = 54;
            namesInitialized[DialogSet.HideCondition(31269)] = 55;
            namesInitialized[DialogSet.HideCondition(31272)] = 56;
            namesInitialized[DialogSet.HideCondition(31275)] = 57;
            namesInitialized[DialogSet.HideCondition(31278)] = 58;
            namesInitialized[DialogSet.HideCondition(31281)] = 59;
            namesInitialized[DialogSet.HideCondition(31304)] = 60;
            namesInitialized[DialogSet.HideCondition(31323)] = 61;
            namesInitialized[DialogSet.HideCondition(31348)] = 62;
            namesInitialized[DialogSet.HideCondition(31371)] = 63;
            namesInitialized[DialogSet.HideCondition(32095)] = 64;
            namesInitialized[DialogSet.HideCondition(31411)] = 65;
            namesInitialized[DialogSet.HideCondition(31414)] = 66;
            namesInitialized[DialogSet.HideCondition(31417)] = 67;
            namesInitialized[DialogSet.HideCondition(31420)] = 68;
            namesInitialized[DialogSet.HideCondition(31423)] = 69;
            namesInitialized[DialogSet.HideCondition(31426)] = 70;
            namesInitialized[DialogSet.HideCondition(31429)] = 71;
            namesInitialized[DialogSet.HideCondition(31432)] = 72;
            namesInitialized[DialogSet.HideCondition(31435)] = 73;
            namesInitialized[DialogSet.HideCondition(31438)] = 74;
            namesInitialized[DialogSet.HideCondition(31441)] = 75;
            namesInitialized[DialogSet.HideCondition(31444)] = 76;
            namesInitialized[DialogSet.HideCondition(31447)] = 77;
            namesInitialized[DialogSet.HideCondition(31450)] = 78;
            namesInitialized[DialogSet.HideCondition(31453)] = 79;
            namesInitialized[DialogSet.HideCondition(31456)] = 80;
            namesInitialized[DialogSet.HideCondition(31459)] = 81;
            namesInitialized[DialogSet.HideCondition(31462)] = 82;
            namesInitialized[DialogSet.HideCondition(31465)] = 83;
            namesInitialized[DialogSet.HideCondition(31468)] = 84;
            namesInitialized[DialogSet.HideCondition(31471)] = 85;
            namesInitialized[DialogSet.HideCondition(31474)] = 86;
            namesInitialized[DialogSet.HideCondition(31477)] = 87;
            namesInitialized[DialogSet.HideCondition(31480)] = 88;
            namesInitialized[DialogSet.HideCondition(31483)] = 89;
            namesInitialized[DialogSet.HideCondition(31486)] = 90;
            namesInitialized[DialogSet.HideCondition(31489)] = 91;
            namesInitialized[DialogSet.HideCondition(31508)] = 92;
            namesInitialized[DialogSet.HideCondition(31515)] = 93;
            namesInitialized[DialogSet.HideCondition(31536)] = 94;
            // Argument 31907 first appears here with value 95. It is passed again for values 97,
            // 109, 111, 112, 117 and 125. If HideCondition yields the same string for the same
            // argument, each later write replaces the earlier one, and the key ends up with 125.
            namesInitialized[DialogSet.HideCondition(31907)] = 95;
            namesInitialized[DialogSet.HideCondition(37881)] = 96;
            // This is the second write for 31907. The entry set to 95 two lines above now holds
            // 97, so if both calls give one string, no key in this table maps to 95.
            namesInitialized[DialogSet.HideCondition(31907)] = 97;
            namesInitialized[DialogSet.HideCondition(31920)] = 98;
            namesInitialized[DialogSet.HideCondition(31628)] = 99;
            namesInitialized[DialogSet.HideCondition(31949)] = 100;
            namesInitialized[DialogSet.HideCondition(32030)] = 101;
            namesInitialized[DialogSet.HideCondition(31827)] = 102;
            namesInitialized[DialogSet.HideCondition(31840)] = 103;
            namesInitialized[DialogSet.HideCondition(32117)] = 104;
            namesInitialized[DialogSet.HideCondition(32047)] = 105;
            namesInitialized[DialogSet.HideCondition(33141)] = 106;
            namesInitialized[DialogSet.HideCondition(31748)] = 107;
            namesInitialized[DialogSet.HideCondition(32349)] = 108;
            // This is the third write for 31907, moving its entry from 97 to 109 under the
            // same-string assumption. Values 98 through 108, written between the two calls, are
            // not affected.
            namesInitialized[DialogSet.HideCondition(31907)] = 109;
            namesInitialized[DialogSet.HideCondition(33254)] = 110;
            namesInitialized[DialogSet.HideCondition(31907)] = 111;
            // Two writes for 31907 come back to back at values 111 and 112. Only 112 survives, so
            // 111 maps to no key if both calls return one string.
            namesInitialized[DialogSet.HideCondition(31907)] = 112;
            namesInitialized[DialogSet.HideCondition(31392)] = 113;
            namesInitialized[DialogSet.HideCondition(30897)] = 114;
            namesInitialized[DialogSet.HideCondition(31696)] = 115;
            namesInitialized[DialogSet.HideCondition(31974)] = 116;
            namesInitialized[DialogSet.HideCondition(31907)] = 117;
            namesInitialized[DialogSet.HideCondition(31814)] = 118;
            namesInitialized[DialogSet.HideCondition(32282)] = 119;
            namesInitialized[DialogSet.HideCondition(32138)] = 120;
            namesInitialized[DialogSet.HideCondition(32502)] = 121;
            namesInitialized[DialogSet.HideCondition(33606)] = 122;
            namesInitialized[DialogSet.HideCondition(31775)] = 123;
            namesInitialized[DialogSet.HideCondition(32427)] = 124;
            // This is the last write for 31907, so its final value is 125. Counting its seven
            // writes, the table holds 217 distinct keys rather than 223, provided every other
            // argument yields a distinct string.
            namesInitialized[DialogSet.HideCondition(31907)] = 125;
            namesInitialized[DialogSet.HideCondition(33719)] = 126;
            namesInitialized[DialogSet.HideCondition(33235)] = 127;
            namesInitialized[DialogSet.HideCondition(31557)] = 128;
            namesInitialized[DialogSet.HideCondition(31578)] = 129;
            namesInitialized[DialogSet.HideCondition(31587)] = 130;
            namesInitialized[DialogSet.HideCondition(31656)] = 131;
            namesInitialized[DialogSet.HideCondition(31621)] = 132;
            namesInitialized[DialogSet.HideCondition(32607)] = 133;
            namesInitialized[DialogSet.HideCondition(31641)] = 134;
            namesInitialized[DialogSet.HideCondition(32192)] = 135;
            namesInitialized[DialogSet.HideCondition(32783)] = 136;
            namesInitialized[DialogSet.HideCondition(32300)] = 137;
            namesInitialized[DialogSet.HideCondition(31721)] = 138;
            namesInitialized[DialogSet.HideCondition(32476)] = 139;
            // At value 140 this table passes 32721, while nodeList passes 30995 at the same
            // position. This is the only position where the arguments of the two methods differ.
            namesInitialized[DialogSet.HideCondition(32721)] = 140;
            namesInitialized[DialogSet.HideCondition(32700)] = 141;
            namesInitialized[DialogSet.HideCondition(32149)] = 142;
            namesInitialized[DialogSet.HideCondition(32626)] = 143;
            namesInitialized[DialogSet.HideCondition(32543)] = 144;
            namesInitialized[DialogSet.HideCondition(32677)] = 145;
            namesInitialized[DialogSet.HideCondition(32756)] = 146;
            namesInitialized[DialogSet.HideCondition(32106)] = 147;
            namesInitialized[DialogSet.HideCondition(32497)] = 148;
            namesInitialized[DialogSet.HideCondition(31888)] = 149;
            namesInitialized[DialogSet.HideCondition(31859)] = 150;
            namesInitialized[DialogSet.HideCondition(32218)] = 151;
            namesInitialized[DialogSet.HideCondition(32453)] = 152;
            namesInitialized[DialogSet.HideCondition(32354)] = 153;
            namesInitialized[DialogSet.HideCondition(32001)] = 154;
            namesInitialized[DialogSet.HideCondition(32573)] = 155;
            namesInitialized[DialogSet.HideCondition(32528)] = 156;
            namesInitialized[DialogSet.HideCondition(32650)] = 157;
            namesInitialized[DialogSet.HideCondition(32070)] = 158;
            namesInitialized[DialogSet.HideCondition(32857)] = 159;
            namesInitialized[DialogSet.HideCondition(32802)] = 160;
            namesInitialized[DialogSet.HideCondition(32815)] = 161;
            namesInitialized[DialogSet.HideCondition(32881)] = 162;
            namesInitialized[DialogSet.HideCondition(32838)] = 163;
            namesInitialized[DialogSet.HideCondition(32870)] = 164;
            namesInitialized[DialogSet.HideCondition(32295)] = 165;
            namesInitialized[DialogSet.HideCondition(32894)] = 166;
            namesInitialized[DialogSet.HideCondition(32966)] = 167;
            namesInitialized[DialogSet.HideCondition(32911)] = 168;
            namesInitialized[DialogSet.HideCondition(32924)] = 169;
            namesInitialized[DialogSet.HideCondition(32947)] = 170;
            namesInitialized[DialogSet.HideCondition(33034)] = 171;
            namesInitialized[DialogSet.HideCondition(32979)] = 172;
            namesInitialized[DialogSet.HideCondition(32992)] = 173;
            namesInitialized[DialogSet.HideCondition(33015)] = 174;
            namesInitialized[DialogSet.HideCondition(32521)] = 175;
            namesInitialized[DialogSet.HideCondition(33047)] = 176;
            namesInitialized[DialogSet.HideCondition(33115)] = 177;
            namesInitialized[DialogSet.HideCondition(33060)] = 178;
            namesInitialized[DialogSet.HideCondition(33073)] = 179;
            namesInitialized[DialogSet.HideCondition(33128)] = 180;
            namesInitialized[DialogSet.HideCondition(33096)] = 181;
            namesInitialized[DialogSet.HideCondition(32739)] = 182;
            namesInitialized[DialogSet.HideCondition(32336)] = 183;
            namesInitialized[DialogSet.HideCondition(33209)] = 184;
            namesInitialized[DialogSet.HideCondition(33154)] = 185;
            namesInitialized[DialogSet.HideCondition(33167)] = 186;
            namesInitialized[DialogSet.HideCondition(33190)] = 187;
            namesInitialized[DialogSet.HideCondition(33222)] = 188;
            namesInitialized[DialogSet.HideCondition(32562)] = 189;
            namesInitialized[DialogSet.HideCondition(32432)] = 190;
            namesInitialized[DialogSet.HideCondition(33322)] = 191;
            namesInitialized[DialogSet.HideCondition(33267)] = 192;
            namesInitialized[DialogSet.HideCondition(33280)] = 193;
            namesInitialized[DialogSet.HideCondition(33346)] = 194;
            namesInitialized[DialogSet.HideCondition(33303)] = 195;
            namesInitialized[DialogSet.HideCondition(33335)] = 196;
            namesInitialized[DialogSet.HideCondition(32379)] = 197;
            namesInitialized[DialogSet.HideCondition(33359)] = 198;
            namesInitialized[DialogSet.HideCondition(33431)] = 199;
            namesInitialized[DialogSet.HideCondition(33376)] = 200;
            namesInitialized[DialogSet.HideCondition(33389)] = 201;
            namesInitialized[DialogSet.HideCondition(33412)] = 202;
            namesInitialized[DialogSet.HideCondition(33499)] = 203;
            namesInitialized[DialogSet.HideCondition(33444)] = 204;
            namesInitialized[DialogSet.HideCondition(33457)] = 205;
            namesInitialized[DialogSet.HideCondition(33480)] = 206;
            namesInitialized[DialogSet.HideCondition(32732)] = 207;
            namesInitialized[DialogSet.HideCondition(33512)] = 208;
            namesInitialized[DialogSet.HideCondition(33580)] = 209;
            namesInitialized[DialogSet.HideCondition(33525)] = 210;
            namesInitialized[DialogSet.HideCondition(33538)] = 211;
            namesInitialized[DialogSet.HideCondition(33593)] = 212;
            namesInitialized[DialogSet.HideCondition(33561)] = 213;
            namesInitialized[DialogSet.HideCondition(32594)] = 214;
            namesInitialized[DialogSet.HideCondition(32414)] = 215;
            namesInitialized[DialogSet.HideCondition(33674)] = 216;
            namesInitialized[DialogSet.HideCondition(33619)] = 217;
            namesInitialized[DialogSet.HideCondition(33632)] = 218;
            namesInitialized[DialogSet.HideCondition(33655)] = 219;
            namesInitialized[DialogSet.HideCondition(33687)] = 220;
            namesInitialized[DialogSet.HideCondition(32639)] = 221;
            // This is the last entry, and 222 is the highest value, so a successful lookup returns
            // a number in 0..222. A string that was never added is absent: the indexer getter
            // would throw KeyNotFoundException, while TryGetValue returns false and leaves its
            // output at 0.
            namesInitialized[DialogSet.HideCondition(33700)] = 222;
        }
        /// <summary>
        /// This is a second table with the same shape as namesInitialized, filled only by
        /// PrintResource. It is a separate Dictionary instance, so writing to one table never
        /// changes the other.
        /// </summary>
        private static Dictionary<string, int> nodeList;
        /// <summary>
        /// Performs the same 223 writes as OrderDisk in the same order, except that value 140 is
        /// keyed by HideCondition(30995) instead of 32721. The two methods can run in either order,
        /// because neither reads or writes the other's field.
        /// </summary>
        private static void PrintResource()
        {
            // A fresh dictionary is created on every call. Running PrintResource twice therefore
            // gives the same final contents instead of piling up entries.
            nodeList = new Dictionary<string, int>();
            nodeList[DialogSet.HideCondition(30788)] = 0;
            nodeList[DialogSet.HideCondition(30799)] = 1;
            nodeList[DialogSet.HideCondition(30812)] = 2;
            nodeList[DialogSet.HideCondition(30829)] = 3;
            nodeList[DialogSet.HideCondition(30850)] = 4;
            nodeList[DialogSet.HideCondition(30863)] = 5;
            nodeList[DialogSet.HideCondition(30878)] = 6;
            nodeList[DialogSet.HideCondition(31673)] = 7;
            nodeList[DialogSet.HideCondition(30918)] = 8;
            nodeList[DialogSet.HideCondition(30937)] = 9;
            nodeList[DialogSet.HideCondition(30958)] = 10;
            nodeList[DialogSet.HideCondition(30975)] = 11;
            nodeList[DialogSet.HideCondition(30984)] = 12;
            // 30995 is written here with value 13 and again at value 140 further down. In this
            // table, if both calls return one string, that key ends at 140 and no key maps to 13.
            nodeList[DialogSet.HideCondition(30995)] = 13;
            nodeList[DialogSet.HideCondition(31008)] = 14;
            nodeList[DialogSet.HideCondition(31021)] = 15;
            nodeList[DialogSet.HideCondition(31032)] = 16;
            nodeList[DialogSet.HideCondition(31041)] = 17;
            nodeList[DialogSet.HideCondition(31048)] = 18;
            nodeList[DialogSet.HideCondition(31055)] = 19;
            nodeList[DialogSet.HideCondition(31066)] = 20;
            nodeList[DialogSet.HideCondition(31075)] = 21;
            nodeList[DialogSet.HideCondition(31084)] = 22;
            nodeList[DialogSet.HideCondition(31091)] = 23;
            nodeList[DialogSet.HideCondition(31102)] = 24;
            nodeList[DialogSet.HideCondition(31113)] = 25;
            nodeList[DialogSet.HideCondition(31122)] = 26;
            nodeList[DialogSet.HideCondition(31133)] = 27;
            nodeList[DialogSet.HideCondition(31152)] = 28;
            nodeList[DialogSet.HideCondition(31161)] = 29;
            nodeList[DialogSet.HideCondition(31172)] = 30;
            nodeList[DialogSet.HideCondition(31187)] = 31;
            nodeList[DialogSet.HideCondition(31204)] = 32;
            nodeList[DialogSet.HideCondition(31209)] = 33;
            nodeList[DialogSet.HideCondition(31212)] = 34;
            nodeList[DialogSet.HideCondition(31215)] = 35;
            nodeList[DialogSet.HideCondition(31218)] = 36;
            nodeList[DialogSet.HideCondition(31221)] = 37;
            nodeList[DialogSet.HideCondition(31224)] = 38;
            nodeList[DialogSet.HideCondition(31227)] = 39;
            nodeList[DialogSet.HideCondition(166)] = 40;
            nodeList[DialogSet.HideCondition(31230)] = 41;
            nodeList[DialogSet.HideCondition(31233)] = 42;
            nodeList[DialogSet.HideCondition(31236)] = 43;
            nodeList[DialogSet.HideCondition(31239)] = 44;
            nodeList[DialogSet.HideCondition(31242)] = 45;
            nodeList[DialogSet.HideCondition(31245)] = 46;
            nodeList[DialogSet.HideCondition(31248)] = 47;
            nodeList[DialogSet.HideCondition(31251)] = 48;
            nodeList[DialogSet.HideCondition(31254)] = 49;
            nodeList[DialogSet.HideCondition(31257)] = 50;
            nodeList[DialogSet.HideCondition(31260)] = 51;
            nodeList[DialogSet.HideCondition(31263)] = 52;
            nodeList[DialogSet.HideCondition(31266)] = 53;
            nodeList[DialogSet.HideCondition(163)] = 54;
            nodeList[DialogSet.HideCondition(31269)] = 55;
            nodeList[DialogSet.HideCondition(31272)] = 56;
            nodeList[DialogSet.HideCondition(31275)] = 57;
            nodeList[DialogSet.HideCondition(31278)] = 58;
            nodeList[DialogSet.HideCondition(31281)] = 59;
            nodeList[DialogSet.HideCondition(31304)] = 60;
            nodeList[DialogSet.HideCondition(31323)] = 61;
            nodeList[DialogSet.HideCondition(31348)] = 62;
            nodeList[DialogSet.HideCondition(31371)] = 63;
            nodeList[DialogSet.HideCondition(32095)] = 64;
            nodeList[DialogSet.HideCondition(31411)] = 65;
            nodeList[DialogSet.HideCondition(31414)] = 66;
            nodeList[DialogSet.HideCondition(31417)] = 67;
            nodeList[DialogSet.HideCondition(31420)] = 68;
            nodeList[DialogSet.HideCondition(31423)] = 69;
            nodeList[DialogSet.HideCondition(31426)] = 70;
            nodeList[DialogSet.HideCondition(31429)] = 71;
            nodeList[DialogSet.HideCondition(31432)] = 72;
            nodeList[DialogSet.HideCondition(31435)] = 73;
            nodeList[DialogSet.HideCondition(31438)] = 74;
            nodeList[DialogSet.HideCondition(31441)] = 75;
            nodeList[DialogSet.HideCondition(31444)] = 76;
            nodeList[DialogSet.HideCondition(31447)] = 77;
            nodeList[DialogSet.HideCondition(31450)] = 78;
            nodeList[DialogSet.HideCondition(31453)] = 79;
            nodeList[DialogSet.HideCondition(31456)] = 80;
            nodeList[DialogSet.HideCondition(31459)] = 81;
            nodeList[DialogSet.HideCondition(31462)] = 82;
            nodeList[DialogSet.HideCondition(31465)] = 83;
            nodeList[DialogSet.HideCondition(31468)] = 84;
            nodeList[DialogSet.HideCondition(31471)] = 85;
            nodeList[DialogSet.HideCondition(31474)] = 86;
            nodeList[DialogSet.HideCondition(31477)] = 87;
            nodeList[DialogSet.HideCondition(31480)] = 88;
            nodeList[DialogSet.HideCondition(31483)] = 89;
            nodeList[DialogSet.HideCondition(31486)] = 90;
            nodeList[DialogSet.HideCondition(31489)] = 91;
            nodeList[DialogSet.HideCondition(31508)] = 92;
            nodeList[DialogSet.HideCondition(31515)] = 93;
            nodeList[DialogSet.HideCondition(31536)] = 94;
            // The same seven writes for 31907 happen here as in namesInitialized, at values 95,
            // 97, 109, 111, 112, 117 and 125. If they yield one string, that key is left at 125.
            nodeList[DialogSet.HideCondition(31907)] = 95;
            nodeList[DialogSet.HideCondition(37881)] = 96;
            nodeList[DialogSet.HideCondition(31907)] = 97;
            nodeList[DialogSet.HideCondition(31920)] = 98;
            nodeList[DialogSet.HideCondition(31628)] = 99;
            nodeList[DialogSet.HideCondition(31949)] = 100;
            nodeList[DialogSet.HideCondition(32030)] = 101;
            nodeList[DialogSet.HideCondition(31827)] = 102;
            nodeList[DialogSet.HideCondition(31840)] = 103;
            nodeList[DialogSet.HideCondition(32117)] = 104;
            nodeList[DialogSet.HideCondition(32047)] = 105;
            nodeList[DialogSet.HideCondition(33141)] = 106;
            nodeList[DialogSet.HideCondition(31748)] = 107;
            nodeList[DialogSet.HideCondition(32349)] = 108;
            nodeList[DialogSet.HideCondition(31907)] = 109;
            nodeList[DialogSet.HideCondition(33254)] = 110;
            nodeList[DialogSet.HideCondition(31907)] = 111;
            nodeList[DialogSet.HideCondition(31907)] = 112;
            nodeList[DialogSet.HideCondition(31392)] = 113;
            nodeList[DialogSet.HideCondition(30897)] = 114;
            nodeList[DialogSet.HideCondition(31696)] = 115;
            nodeList[DialogSet.HideCondition(31974)] = 116;
            nodeList[DialogSet.HideCondition(31907)] = 117;
            nodeList[DialogSet.HideCondition(31814)] = 118;
            nodeList[DialogSet.HideCondition(32282)] = 119;
            nodeList[DialogSet.HideCondition(32138)] = 120;
            nodeList[DialogSet.HideCondition(32502)] = 121;
            nodeList[DialogSet.HideCondition(33606)] = 122;
            nodeList[DialogSet.HideCondition(31775)] = 123;
            nodeList[DialogSet.HideCondition(32427)] = 124;
            nodeList[DialogSet.HideCondition(31907)] = 125;
            nodeList[DialogSet.HideCondition(33719)] = 126;
            nodeList[DialogSet.HideCondition(33235)] = 127;
            nodeList[DialogSet.HideCondition(31557)] = 128;
            nodeList[DialogSet.HideCondition(31578)] = 129;
            nodeList[DialogSet.HideCondition(31587)] = 130;
            nodeList[DialogSet.HideCondition(31656)] = 131;
            nodeList[DialogSet.HideCondition(31621)] = 132;
            nodeList[DialogSet.HideCondition(32607)] = 133;
            nodeList[DialogSet.HideCondition(31641)] = 134;
            nodeList[DialogSet.HideCondition(32192)] = 135;
            nodeList[DialogSet.HideCondition(32783)] = 136;
            nodeList[DialogSet.HideCondition(32300)] = 137;
            nodeList[DialogSet.HideCondition(31721)] = 138;
            nodeList[DialogSet.HideCondition(32476)] = 139;
            // This is the position where nodeList departs from namesInitialized. No line of
            // PrintResource passes 32721, and under the same-string assumption the key from 30995
            // moves from 13 to 140 here.
            nodeList[DialogSet.HideCondition(30995)] = 140;
            nodeList[DialogSet.HideCondition(32700)] = 141;
            nodeList[DialogSet.HideCondition(32149)] = 142;
            nodeList[DialogSet.HideCondition(32626)] = 143;
            nodeList[DialogSet.HideCondition(32543)] = 144;
            nodeList[DialogSet.HideCondition(32677)] = 145;
            nodeList[DialogSet.HideCondition(32756)] = 146;
            nodeList[DialogSet.HideCondition(32106)] = 147;
            nodeList[DialogSet.HideCondition(32497)] = 148;
            nodeList[DialogSet.HideCondition(31888)] = 149;
            nodeList[DialogSet.HideCondition(31859)] = 150;
            nodeList[DialogSet.HideCondition(32218)] = 151;
            nodeList[DialogSet.HideCondition(32453)] = 152;
            nodeList[DialogSet.HideCondition(32354)] = 153;
            nodeList[DialogSet.HideCondition(32001)] = 154;
            nodeList[DialogSet.HideCondition(32573)] = 155;
            nodeList[DialogSet.HideCondition(32528)] = 156;
            nodeList[DialogSet.HideCondition(32650)] = 157;
            nodeList[DialogSet.HideCondition(32070)] = 158;
            nodeList[DialogSet.HideCondition(32857)] = 159;
            nodeList[DialogSet.HideCondition(32802)] = 160;
            nodeList[DialogSet.HideCondition(32815)] = 161;
            nodeList[DialogSet.HideCondition(32881)] = 162;
            nodeList[DialogSet.HideCondition(32838)] = 163;
            nodeList[DialogSet.HideCondition(32870)] = 164;
            nodeList[DialogSet.HideCondition(32295)] = 165;
            nodeList[DialogSet.HideCondition(32894)] = 166;
            nodeList[DialogSet.HideCondition(32966)] = 167;
            nodeList[DialogSet.HideCondition(32911)] = 168;
            nodeList[DialogSet.HideCondition(32924)] = 169;
            nodeList[DialogSet.HideCondition(32947)] = 170;
            nodeList[DialogSet.HideCondition(33034)] = 171;
            nodeList[DialogSet.HideCondition(32979)] = 172;
            nodeList[DialogSet.HideCondition(32992)] = 173;
            nodeList[DialogSet.HideCondition(33015)] = 174;
            nodeList[DialogSet.HideCondition(32521)] = 175;
            nodeList[DialogSet.HideCondition(33047)] = 176;
            nodeList[DialogSet.HideCondition(33115)] = 177;
            nodeList[DialogSet.HideCondition(33060)] = 178;
            nodeList[DialogSet.HideCondition(33073)] = 179;
            nodeList[DialogSet.HideCondition(33128)] = 180;
            nodeList[DialogSet.HideCondition(33096)] = 181;
            nodeList[DialogSet.HideCondition(32739)] = 182;
            nodeList[DialogSet.HideCondition(32336)] = 183;
            nodeList[DialogSet.HideCondition(33209)] = 184;
            nodeList[DialogSet.HideCondition(33154)] = 185;
            nodeList[DialogSet.HideCondition(33167)] = 186;
            nodeList[DialogSet.HideCondition(33190)] = 187;
            nodeList[DialogSet.HideCondition(33222)] = 188;
            nodeList[DialogSet.HideCondition(32562)] = 189;
            nodeList[DialogSet.HideCondition(32432)] = 190;
            nodeList[DialogSet.HideCondition(33322)] = 191;
            nodeList[DialogSet.HideCondition(33267)] = 192;
            nodeList[DialogSet.HideCondition(33280)] = 193;
            nodeList[DialogSet.HideCondition(33346)] = 194;
            nodeList[DialogSet.HideCondition(33303)] = 195;
            nodeList[DialogSet.HideCondition(33335)] = 196;
            nodeList[DialogSet.HideCondition(32379)] = 197;
            nodeList[DialogSet.HideCondition(33359)] = 198;
            nodeList[DialogSet.HideCondition(33431)] = 199;
            nodeList[DialogSet.HideCondition(33376)] = 200;
            nodeList[DialogSet.HideCondition(33389)] = 201;
            nodeList[DialogSet.HideCondition(33412)] = 202;
            nodeList[DialogSet.HideCondition(33499)] = 203;
            nodeList[DialogSet.HideCondition(33444)] = 204;
            nodeList[DialogSet.HideCondition(33457)] = 205;
            nodeList[DialogSet.HideCondition(33480)] = 206;
            nodeList[DialogSet.HideCondition(32732)] = 207;
            nodeList[DialogSet.HideCondition(33512)] = 208;
            nodeList[DialogSet.HideCondition(33580)] = 209;
            nodeList[DialogSet.HideCondition(33525)] = 210;
            nodeList[DialogSet.HideCondition(33538)] = 211;
            nodeList[DialogSet.HideCondition(33593)] = 212;
            nodeList[DialogSet.HideCondition(33561)] = 213;
            nodeList[DialogSet.HideCondition(32594)] = 214;
            nodeList[DialogSet.HideCondition(32414)] = 215;
            nodeList[DialogSet.HideCondition(33674)] = 216;
            nodeList[DialogSet.HideCondition(33619)] = 217;
            nodeList[DialogSet.HideCondition(33632)] = 218;
            nodeList[DialogSet.HideCondition(33655)] = 219;
            nodeList[DialogSet.HideCondition(33687)] = 220;
            nodeList[DialogSet.HideCondition(32639)] = 221;
            // This final entry matches namesInitialized. After it, nodeList holds 216 distinct
            // keys, provided every other argument gives a distinct string. That is one fewer than
            // namesInitialized, because of the repeated 30995 write.
            nodeList[DialogSet.HideCondition(33700)] = 222;
        }
    }
}
