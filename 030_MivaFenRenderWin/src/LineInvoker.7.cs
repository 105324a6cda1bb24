/*
 * Builds a static lookup table from strings to small integers, where each string key is the result
 * of passing a numeric argument to ProjectList.DeployAspect and the integer is a code chosen for
 * it. CheckEditor creates the table and fills it in a fixed order, so any code that reads lockID
 * depends on CheckEditor having run first. Most codes are shared by two keys, so two different
 * strings give the same integer on lookup. A few arguments appear twice with different codes, and
 * in that case the later assignment decides the stored value.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Win
{
    using System.Collections.Generic;
    using System.Linq.Expressions;

    internal partial class LineInvoker : DatabaseSerializer
    {
        /// <summary>
        /// Shared, static string-to-code table that CheckEditor fills. It stays null until
        /// CheckEditor runs. It is built with the default string comparer, so lookups are ordinal
        /// and case-sensitive. A key that was never added gives KeyNotFoundException through the
        /// indexer, or false through TryGetValue.
        /// </summary>
        private static Dictionary<string, int> lockID;

        /// <summary>
        /// Takes no input and returns nothing. Its only effect is to replace lockID with a freshly
        /// filled dictionary. Calling it again throws away the earlier instance and any entries
        /// added to it elsewhere, then rebuilds the same set of assignments.
        /// </summary>
        private static void CheckEditor()
        {
            // A new dictionary is created before any insertion, so a second call never merges with
            // or keeps entries from a previous run.
            lockID = new Dictionary<string, int>();
            // Every key comes from DeployAspect with a numeric argument. The indexer setter adds a
            // new key, or silently overwrites an existing one, and it does not throw on
            // duplicates. The code for this first key is 0.
            lockID[ProjectList.DeployAspect(30069)] = 0;
            lockID[ProjectList.DeployAspect(30080)] = 1;
            // This entry and the next give code 2 to two different arguments, 37171 and 30093. A
            // lookup with either resulting string returns 2. This is the usual pattern of two keys
            // per code that runs through the table.
            lockID[ProjectList.DeployAspect(37171)] = 2;
            lockID[ProjectList.DeployAspect(30093)] = 2;
            // Code 3 has only the one key from argument 30110, with no partner. Codes 5, 6, 8 and
            // 9 follow the same single-key pattern.
            lockID[ProjectList.DeployAspect(30110)] = 3;
            lockID[ProjectList.DeployAspect(37190)] = 4;
            lockID[ProjectList.DeployAspect(30131)] = 4;
            lockID[ProjectList.DeployAspect(30144)] = 5;
            lockID[ProjectList.DeployAspect(30159)] = 6;
            lockID[ProjectList.DeployAspect(37213)] = 7;
            lockID[ProjectList.DeployAspect(30954)] = 7;
            lockID[ProjectList.DeployAspect(30199)] = 8;
            lockID[ProjectList.DeployAspect(30218)] = 9;
            lockID[ProjectList.DeployAspect(37230)] = 10;
            lockID[ProjectList.DeployAspect(30239)] = 10;
            // From here through code 31, each code gets exactly one key, with arguments rising
            // from 30256 to 30468. A reverse lookup from one of these codes therefore has a single
            // candidate string.
            lockID[ProjectList.DeployAspect(30256)] = 11;
            lockID[ProjectList.DeployAspect(30265)] = 12;
            lockID[ProjectList.DeployAspect(32002)] = 13;
            lockID[ProjectList.DeployAspect(30276)] = 13;
            lockID[ProjectList.DeployAspect(30289)] = 14;
            lockID[ProjectList.DeployAspect(30302)] = 15;
            lockID[ProjectList.DeployAspect(30313)] = 16;
            lockID[ProjectList.DeployAspect(30322)] = 17;
            lockID[ProjectList.DeployAspect(30329)] = 18;
            lockID[ProjectList.DeployAspect(30336)] = 19;
            lockID[ProjectList.DeployAspect(30347)] = 20;
            lockID[ProjectList.DeployAspect(30356)] = 21;
            lockID[ProjectList.DeployAspect(30365)] = 22;
            lockID[ProjectList.DeployAspect(30372)] = 23;
            lockID[ProjectList.DeployAspect(30383)] = 24;
            lockID[ProjectList.DeployAspect(30394)] = 25;
            lockID[ProjectList.DeployAspect(30403)] = 26;
            lockID[ProjectList.DeployAspect(30414)] = 27;
            lockID[ProjectList.DeployAspect(30433)] = 28;
            lockID[ProjectList.DeployAspect(30442)] = 29;
            lockID[ProjectList.DeployAspect(30453)] = 30;
            lockID[ProjectList.DeployAspect(30468)] = 31;
            // From code 32 onward the pairs come back. Each code gets a key from an argument in
            // the 37000 range or above, and then a second key from a lower argument. For code 32,
            // those arguments are 37255 and 30485.
            lockID[ProjectList.DeployAspect(37255)] = 32;
            lockID[ProjectList.DeployAspect(30485)] = 32;
            lockID[ProjectList.DeployAspect(37274)] = 33;
            lockID[ProjectList.DeployAspect(30490)] = 33;
            lockID[ProjectList.DeployAspect(37285)] = 34;
            lockID[ProjectList.DeployAspect(30493)] = 34;
            lockID[ProjectList.DeployAspect(37294)] = 35;
            lockID[ProjectList.DeployAspect(30496)] = 35;
            lockID[ProjectList.DeployAspect(36935)] = 36;
            lockID[ProjectList.DeployAspect(30499)] = 36;
            lockID[ProjectList.DeployAspect(37301)] = 37;
            lockID[ProjectList.DeployAspect(30502)] = 37;
            lockID[ProjectList.DeployAspect(37316)] = 38;
            lockID[ProjectList.DeployAspect(30505)] = 38;
            lockID[ProjectList.DeployAspect(37323)] = 39;
            lockID[ProjectList.DeployAspect(30508)] = 39;
            lockID[ProjectList.DeployAspect(37334)] = 40;
            lockID[ProjectList.DeployAspect(30511)] = 40;
            lockID[ProjectList.DeployAspect(37341)] = 41;
            lockID[ProjectList.DeployAspect(30514)] = 41;
            lockID[ProjectList.DeployAspect(37350)] = 42;
            lockID[ProjectList.DeployAspect(30517)] = 42;
            lockID[ProjectList.DeployAspect(37363)] = 43;
            lockID[ProjectList.DeployAspect(30520)] = 43;
            lockID[ProjectList.DeployAspect(37374)] = 44;
            lockID[ProjectList.DeployAspect(30523)] = 44;
            lockID[ProjectList.DeployAspect(37387)] = 45;
            lockID[ProjectList.DeployAspect(30526)] = 45;
            lockID[ProjectList.DeployAspect(37392)] = 46;
            lockID[ProjectList.DeployAspect(30529)] = 46;
            lockID[ProjectList.DeployAspect(37397)] = 47;
            lockID[ProjectList.DeployAspect(30532)] = 47;
            lockID[ProjectList.DeployAspect(37412)] = 48;
            lockID[ProjectList.DeployAspect(30535)] = 48;
            lockID[ProjectList.DeployAspect(37417)] = 49;
            lockID[ProjectList.DeployAspect(30538)] = 49;
            lockID[ProjectList.DeployAspect(37428)] = 50;
            lockID[ProjectList.DeployAspect(30541)] = 50;
            lockID[ProjectList.DeployAspect(37435)] = 51;
            lockID[ProjectList.DeployAspect(30544)] = 51;
            lockID[ProjectList.DeployAspect(37446)] = 52;
            lockID[ProjectList.DeployAspect(30547)] = 52;
            lockID[ProjectList.DeployAspect(37453)] = 53;
            lockID[ProjectList.DeployAspect(30550)] = 53;
            lockID[ProjectList.DeployAspect(37468)] = 54;
            lockID[ProjectList.DeployAspect(30553)] = 54;
            lockID[ProjectList.DeployAspect(36886)] = 55;
            lockID[ProjectList.DeployAspect(30556)] = 55;
            lockID[ProjectList.DeployAspect(37481)] = 56;
            lockID[ProjectList.DeployAspect(30559)] = 56;
            lockID[ProjectList.DeployAspect(37486)] = 57;
            lockID[ProjectList.DeployAspect(30562)] = 57;
            lockID[ProjectList.DeployAspect(37493)] = 58;
            lockID[ProjectList.DeployAspect(30565)] = 58;
            // Code 59 has a single key, argument 30568. Codes 61 and 63 nearby are also single,
            // while 60 and 62 have two keys each.
            lockID[ProjectList.DeployAspect(30568)] = 59;
            lockID[ProjectList.DeployAspect(37502)] = 60;
            lockID[ProjectList.DeployAspect(30591)] = 60;
            lockID[ProjectList.DeployAspect(30610)] = 61;
            lockID[ProjectList.DeployAspect(37521)] = 62;
            lockID[ProjectList.DeployAspect(30635)] = 62;
            lockID[ProjectList.DeployAspect(30658)] = 63;
            lockID[ProjectList.DeployAspect(37548)] = 64;
            lockID[ProjectList.DeployAspect(31376)] = 64;
            lockID[ProjectList.DeployAspect(37567)] = 65;
            lockID[ProjectList.DeployAspect(30698)] = 65;
            lockID[ProjectList.DeployAspect(37578)] = 66;
            lockID[ProjectList.DeployAspect(30701)] = 66;
            lockID[ProjectList.DeployAspect(37587)] = 67;
            lockID[ProjectList.DeployAspect(30704)] = 67;
            lockID[ProjectList.DeployAspect(37594)] = 68;
            // The second key for code 68 comes from argument 28812, which is well below the
            // neighbouring arguments. Order in the table does not depend on the size of the
            // argument, only on the code being assigned.
            lockID[ProjectList.DeployAspect(28812)] = 68;
            lockID[ProjectList.DeployAspect(37605)] = 69;
            lockID[ProjectList.DeployAspect(30707)] = 69;
            lockID[ProjectList.DeployAspect(37620)] = 70;
            lockID[ProjectList.DeployAspect(30710)] = 70;
            lockID[ProjectList.DeployAspect(37627)] = 71;
            lockID[ProjectList.DeployAspect(29210)] = 71;
            lockID[ProjectList.DeployAspect(37638)] = 72;
            lockID[ProjectList.DeployAspect(30713)] = 72;
            lockID[ProjectList.DeployAspect(37645)] = 73;
            lockID[ProjectList.DeployAspect(30716)] = 73;
            lockID[ProjectList.DeployAspect(37654)] = 74;
            lockID[ProjectList.DeployAspect(30719)] = 74;
            lockID[ProjectList.DeployAspect(37663)] = 75;
            lockID[ProjectList.DeployAspect(30722)] = 75;
            lockID[ProjectList.DeployAspect(37674)] = 76;
            lockID[ProjectList.DeployAspect(30725)] = 76;
            // Argument 31778 gives code 77 here. The same argument is assigned again later with
            // code 149. If DeployAspect returns the same string both times, the later write
            // replaces 77 with 149, and this key ends up at 149.
            lockID[ProjectList.DeployAspect(31778)] = 77;
            lockID[ProjectList.DeployAspect(30728)] = 77;
            lockID[ProjectList.DeployAspect(37687)] = 78;
            lockID[ProjectList.DeployAspect(30731)] = 78;
            lockID[ProjectList.DeployAspect(37692)] = 79;
            lockID[ProjectList.DeployAspect(30734)] = 79;
            lockID[ProjectList.DeployAspect(36864)] = 80;
            lockID[ProjectList.DeployAspect(30737)] = 80;
            lockID[ProjectList.DeployAspect(37707)] = 81;
            lockID[ProjectList.DeployAspect(30740)] = 81;
            lockID[ProjectList.DeployAspect(37718)] = 82;
            lockID[ProjectList.DeployAspect(30743)] = 82;
            lockID[ProjectList.DeployAspect(37725)] = 83;
            lockID[ProjectList.DeployAspect(30746)] = 83;
            lockID[ProjectList.DeployAspect(37736)] = 84;
            lockID[ProjectList.DeployAspect(30749)] = 84;
            lockID[ProjectList.DeployAspect(37743)] = 85;
            lockID[ProjectList.DeployAspect(30752)] = 85;
            lockID[ProjectList.DeployAspect(37758)] = 86;
            lockID[ProjectList.DeployAspect(30755)] = 86;
            lockID[ProjectList.DeployAspect(37771)] = 87;
            lockID[ProjectList.DeployAspect(30758)] = 87;
            lockID[ProjectList.DeployAspect(37782)] = 88;
            lockID[ProjectList.DeployAspect(30761)] = 88;
            lockID[ProjectList.DeployAspect(37787)] = 89;
            lockID[ProjectList.DeployAspect(30764)] = 89;
            lockID[ProjectList.DeployAspect(37794)] = 90;
            lockID[ProjectList.DeployAspect(30767)] = 90;
            // Codes 91, 92 and 93 each have a single key, from arguments 30770, 30789 and 30796.
            lockID[ProjectList.DeployAspect(30770)] = 91;
            lockID[ProjectList.DeployAspect(30789)] = 92;
            lockID[ProjectList.DeployAspect(30796)] = 93;
            lockID[ProjectList.DeployAspect(37803)] = 94;
            lockID[ProjectList.DeployAspect(30817)] = 94;
            // The codes jump from 94 straight to 129. Codes 95 through 128 are never assigned
            // here, so no key in the table maps to any of them.
            lockID[ProjectList.DeployAspect(37818)] = 129;
            lockID[ProjectList.DeployAspect(30838)] = 129;
            lockID[ProjectList.DeployAspect(37835)] = 130;
            lockID[ProjectList.DeployAspect(30859)] = 130;
            lockID[ProjectList.DeployAspect(36763)] = 131;
            lockID[ProjectList.DeployAspect(30868)] = 131;
            lockID[ProjectList.DeployAspect(30885)] = 132;
            lockID[ProjectList.DeployAspect(30937)] = 132;
            lockID[ProjectList.DeployAspect(36746)] = 133;
            lockID[ProjectList.DeployAspect(30902)] = 133;
            lockID[ProjectList.DeployAspect(30909)] = 134;
            lockID[ProjectList.DeployAspect(31888)] = 134;
            lockID[ProjectList.DeployAspect(37848)] = 135;
            lockID[ProjectList.DeployAspect(30922)] = 135;
            lockID[ProjectList.DeployAspect(37857)] = 136;
            lockID[ProjectList.DeployAspect(31473)] = 136;
            lockID[ProjectList.DeployAspect(37872)] = 137;
            lockID[ProjectList.DeployAspect(32064)] = 137;
            lockID[ProjectList.DeployAspect(37883)] = 138;
            lockID[ProjectList.DeployAspect(31581)] = 138;
            lockID[ProjectList.DeployAspect(37894)] = 139;
            lockID[ProjectList.DeployAspect(31002)] = 139;
            lockID[ProjectList.DeployAspect(37913)] = 140;
            lockID[ProjectList.DeployAspect(31757)] = 140;
            lockID[ProjectList.DeployAspect(37932)] = 141;
            // Argument 30276 was already assigned code 13 earlier in the method. If DeployAspect
            // yields the same string for it both times, this write overwrites 13 with 141. A
            // lookup then returns 141, and no key returns 13 except the one from argument 32002.
            lockID[ProjectList.DeployAspect(30276)] = 141;
            lockID[ProjectList.DeployAspect(37947)] = 142;
            lockID[ProjectList.DeployAspect(31981)] = 142;
            lockID[ProjectList.DeployAspect(37968)] = 143;
            lockID[ProjectList.DeployAspect(31430)] = 143;
            // Codes 144 and 145 each have a single key, from arguments 31907 and 31824.
            lockID[ProjectList.DeployAspect(31907)] = 144;
            lockID[ProjectList.DeployAspect(31824)] = 145;
            lockID[ProjectList.DeployAspect(37987)] = 146;
            lockID[ProjectList.DeployAspect(31958)] = 146;
            lockID[ProjectList.DeployAspect(36782)] = 147;
            lockID[ProjectList.DeployAspect(32037)] = 147;
            lockID[ProjectList.DeployAspect(32020)] = 148;
            lockID[ProjectList.DeployAspect(31387)] = 148;
            lockID[ProjectList.DeployAspect(38000)] = 149;
            // This is the second write for argument 31778, which earlier set code 77. Because this
            // write comes later in the order, the stored value for that key is 149. Code 77 is
            // left with only the key from argument 30728.
            lockID[ProjectList.DeployAspect(31778)] = 149;
            lockID[ProjectList.DeployAspect(36807)] = 150;
            lockID[ProjectList.DeployAspect(31169)] = 150;
            lockID[ProjectList.DeployAspect(31188)] = 151;
            lockID[ProjectList.DeployAspect(31140)] = 151;
            lockID[ProjectList.DeployAspect(31875)] = 152;
            lockID[ProjectList.DeployAspect(31499)] = 152;
            lockID[ProjectList.DeployAspect(36729)] = 153;
            lockID[ProjectList.DeployAspect(31734)] = 153;
            lockID[ProjectList.DeployAspect(38025)] = 154;
            lockID[ProjectList.DeployAspect(31635)] = 154;
            lockID[ProjectList.DeployAspect(36912)] = 155;
            lockID[ProjectList.DeployAspect(31282)] = 155;
            lockID[ProjectList.DeployAspect(31311)] = 156;
            lockID[ProjectList.DeployAspect(31854)] = 156;
            lockID[ProjectList.DeployAspect(38048)] = 157;
            lockID[ProjectList.DeployAspect(31809)] = 157;
            lockID[ProjectList.DeployAspect(38071)] = 158;
            lockID[ProjectList.DeployAspect(31931)] = 158;
            lockID[ProjectList.DeployAspect(38096)] = 159;
            lockID[ProjectList.DeployAspect(31351)] = 159;
            lockID[ProjectList.DeployAspect(38125)] = 160;
            lockID[ProjectList.DeployAspect(32138)] = 160;
            lockID[ProjectList.DeployAspect(38136)] = 161;
            lockID[ProjectList.DeployAspect(32083)] = 161;
            lockID[ProjectList.DeployAspect(38153)] = 162;
            lockID[ProjectList.DeployAspect(32096)] = 162;
            lockID[ProjectList.DeployAspect(38170)] = 163;
            lockID[ProjectList.DeployAspect(32162)] = 163;
            lockID[ProjectList.DeployAspect(38193)] = 164;
            lockID[ProjectList.DeployAspect(32119)] = 164;
            lockID[ProjectList.DeployAspect(38222)] = 165;
            lockID[ProjectList.DeployAspect(32151)] = 165;
            lockID[ProjectList.DeployAspect(38243)] = 166;
            lockID[ProjectList.DeployAspect(31576)] = 166;
            lockID[ProjectList.DeployAspect(38260)] = 167;
            lockID[ProjectList.DeployAspect(32175)] = 167;
            lockID[ProjectList.DeployAspect(38285)] = 168;
            lockID[ProjectList.DeployAspect(32247)] = 168;
            lockID[ProjectList.DeployAspect(38296)] = 169;
            lockID[ProjectList.DeployAspect(32192)] = 169;
            lockID[ProjectList.DeployAspect(38325)] = 170;
            lockID[ProjectList.DeployAspect(32205)] = 170;
            lockID[ProjectList.DeployAspect(38354)] = 171;
            lockID[ProjectList.DeployAspect(32228)] = 171;
            lockID[ProjectList.DeployAspect(38373)] = 172;
            lockID[ProjectList.DeployAspect(32315)] = 172;
            lockID[ProjectList.DeployAspect(38398)] = 173;
            lockID[ProjectList.DeployAspect(32260)] = 173;
            lockID[ProjectList.DeployAspect(38423)] = 174;
            lockID[ProjectList.DeployAspect(32273)] = 174;
            lockID[ProjectList.DeployAspect(38438)] = 175;
            lockID[ProjectList.DeployAspect(32296)] = 175;
            lockID[ProjectList.DeployAspect(38459)] = 176;
            lockID[ProjectList.DeployAspect(31802)] = 176;
            lockID[ProjectList.DeployAspect(38470)] = 177;
            lockID[ProjectList.DeployAspect(32328)] = 177;
            lockID[ProjectList.DeployAspect(38487)] = 178;
            lockID[ProjectList.DeployAspect(32396)] = 178;
            lockID[ProjectList.DeployAspect(38514)] = 179;
            lockID[ProjectList.DeployAspect(32341)] = 179;
            lockID[ProjectList.DeployAspect(38543)] = 180;
            lockID[ProjectList.DeployAspect(32354)] = 180;
            lockID[ProjectList.DeployAspect(36849)] = 181;
            lockID[ProjectList.DeployAspect(32409)] = 181;
            lockID[ProjectList.DeployAspect(36897)] = 182;
            lockID[ProjectList.DeployAspect(32377)] = 182;
            lockID[ProjectList.DeployAspect(38572)] = 183;
            // Argument 32020 was given code 148 earlier. This later write changes that key to 183,
            // so code 148 keeps only the key from argument 31387.
            lockID[ProjectList.DeployAspect(32020)] = 183;
            // Argument 31757 earlier received code 140. This write moves that key to 184, which
            // leaves code 140 with only the key from argument 37913. If this assignment were moved
            // above the earlier one, the key would end at 140 instead.
            lockID[ProjectList.DeployAspect(31757)] = 184;
            lockID[ProjectList.DeployAspect(31617)] = 184;
            lockID[ProjectList.DeployAspect(38587)] = 185;
            lockID[ProjectList.DeployAspect(32490)] = 185;
            lockID[ProjectList.DeployAspect(38608)] = 186;
            lockID[ProjectList.DeployAspect(32435)] = 186;
            lockID[ProjectList.DeployAspect(38627)] = 187;
            lockID[ProjectList.DeployAspect(32448)] = 187;
            lockID[ProjectList.DeployAspect(38652)] = 188;
            lockID[ProjectList.DeployAspect(32471)] = 188;
            lockID[ProjectList.DeployAspect(38677)] = 189;
            lockID[ProjectList.DeployAspect(32503)] = 189;
            lockID[ProjectList.DeployAspect(38698)] = 190;
            lockID[ProjectList.DeployAspect(31843)] = 190;
            lockID[ProjectList.DeployAspect(38725)] = 191;
            lockID[ProjectList.DeployAspect(31713)] = 191;
            lockID[ProjectList.DeployAspect(36979)] = 192;
            lockID[ProjectList.DeployAspect(32603)] = 192;
            lockID[ProjectList.DeployAspect(38750)] = 193;
            lockID[ProjectList.DeployAspect(32548)] = 193;
            lockID[ProjectList.DeployAspect(38769)] = 194;
            lockID[ProjectList.DeployAspect(32561)] = 194;
            lockID[ProjectList.DeployAspect(38794)] = 195;
            lockID[ProjectList.DeployAspect(32627)] = 195;
            lockID[ProjectList.DeployAspect(38821)] = 196;
            lockID[ProjectList.DeployAspect(32584)] = 196;
            lockID[ProjectList.DeployAspect(36830)] = 197;
            lockID[ProjectList.DeployAspect(32616)] = 197;
            lockID[ProjectList.DeployAspect(38848)] = 198;
            lockID[ProjectList.DeployAspect(31660)] = 198;
            lockID[ProjectList.DeployAspect(38871)] = 199;
            lockID[ProjectList.DeployAspect(32640)] = 199;
            lockID[ProjectList.DeployAspect(38894)] = 200;
            lockID[ProjectList.DeployAspect(32712)] = 200;
            lockID[ProjectList.DeployAspect(38917)] = 201;
            lockID[ProjectList.DeployAspect(32657)] = 201;
            lockID[ProjectList.DeployAspect(38944)] = 202;
            lockID[ProjectList.DeployAspect(32670)] = 202;
            lockID[ProjectList.DeployAspect(38971)] = 203;
            lockID[ProjectList.DeployAspect(32693)] = 203;
            lockID[ProjectList.DeployAspect(38998)] = 204;
            lockID[ProjectList.DeployAspect(32780)] = 204;
            lockID[ProjectList.DeployAspect(39021)] = 205;
            lockID[ProjectList.DeployAspect(32725)] = 205;
            lockID[ProjectList.DeployAspect(39046)] = 206;
            lockID[ProjectList.DeployAspect(32738)] = 206;
            lockID[ProjectList.DeployAspect(39069)] = 207;
            lockID[ProjectList.DeployAspect(32761)] = 207;
            // Code 208 has a single key, from argument 32013. The codes on either side of it have
            // two keys each.
            lockID[ProjectList.DeployAspect(32013)] = 208;
            lockID[ProjectList.DeployAspect(39084)] = 209;
            lockID[ProjectList.DeployAspect(32793)] = 209;
            lockID[ProjectList.DeployAspect(36869)] = 210;
            lockID[ProjectList.DeployAspect(32861)] = 210;
            lockID[ProjectList.DeployAspect(39105)] = 211;
            lockID[ProjectList.DeployAspect(32806)] = 211;
            lockID[ProjectList.DeployAspect(39126)] = 212;
            lockID[ProjectList.DeployAspect(32819)] = 212;
            lockID[ProjectList.DeployAspect(39147)] = 213;
            lockID[ProjectList.DeployAspect(32874)] = 213;
            lockID[ProjectList.DeployAspect(39168)] = 214;
            lockID[ProjectList.DeployAspect(32842)] = 214;
            lockID[ProjectList.DeployAspect(39193)] = 215;
            // Argument 31875 earlier received code 152. This later write leaves it at 215, so code
            // 152 is reached only through the key from argument 31499.
            lockID[ProjectList.DeployAspect(31875)] = 215;
            lockID[ProjectList.DeployAspect(39218)] = 216;
            lockID[ProjectList.DeployAspect(31695)] = 216;
            lockID[ProjectList.DeployAspect(39243)] = 217;
            lockID[ProjectList.DeployAspect(32955)] = 217;
            lockID[ProjectList.DeployAspect(39272)] = 218;
            lockID[ProjectList.DeployAspect(32900)] = 218;
            lockID[ProjectList.DeployAspect(39301)] = 219;
            lockID[ProjectList.DeployAspect(32913)] = 219;
            lockID[ProjectList.DeployAspect(39330)] = 220;
            lockID[ProjectList.DeployAspect(32936)] = 220;
            lockID[ProjectList.DeployAspect(39355)] = 221;
            lockID[ProjectList.DeployAspect(32968)] = 221;
            lockID[ProjectList.DeployAspect(39382)] = 222;
            // This is the last assignment. It gives code 222, the largest value in the table, to
            // the key from argument 31920. After this line the dictionary is complete, and later
            // changes to it happen only outside this method.
            lockID[ProjectList.DeployAspect(31920)] = 222;
        }
    }
}
