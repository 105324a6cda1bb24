/*
 * Fills the static lookup field reason, a map from strings to integer codes, inside the partial
 * ClientSet class. Each key is the string that PartitionAttribute.ListMethod returns for an
 * integer argument, and each value is a fixed code. Most codes are given to two different keys, so
 * two different strings give the same number on lookup. The method builds a new dictionary on
 * every call and fills it in one fixed order. That order matters, because a few arguments appear
 * twice and the later assignment decides what is left in the map.
 */
using System.Collections.Generic;
using System.IO.Compression;
using MivaFen;

namespace MivaFen.Render.Win
{
    internal partial class ClientSet : DomainManager
    {
        /// <summary>
        /// Builds the whole string-to-code table in one pass with no parameters and no return
        /// value; its only effect is the new dictionary left in the static field reason, which
        /// every ClientSet instance shares. Any code that reads reason must run after this method,
        /// because before the first call the field holds whatever it was given elsewhere, and this
        /// method sets no value in advance.
        /// </summary>
        private static void UncheckLine()
        {
            // A new dictionary is assigned instead of clearing an old one, so a second call drops
            // every earlier entry and starts over. Code that kept a reference to the previous
            // dictionary still sees the old object. With no comparer passed, string keys use the
            // default equality for string, which is ordinal and case-sensitive, so keys that
            // differ only in letter case are separate entries.
            ClientSet.reason = new Dictionary<string, int>();

            // Each line uses the indexer setter rather than Add. The setter inserts a missing key
            // and silently replaces the value of an existing one, where Add would throw on a
            // duplicate. If ListMethod returned null here, the setter would throw
            // ArgumentNullException and the method would stop with the table only partly filled.
            ClientSet.reason[PartitionAttribute.ListMethod(30069)] = 0;
            ClientSet.reason[PartitionAttribute.ListMethod(30080)] = 1;
            // Code 2 is the first value stored under two keys: the strings from ListMethod(37171)
            // and ListMethod(30093) both map to 2. A lookup with either string returns 2, so the
            // value alone cannot tell a caller which of the two strings was matched.
            ClientSet.reason[PartitionAttribute.ListMethod(37171)] = 2;
            ClientSet.reason[PartitionAttribute.ListMethod(30093)] = 2;
            // Code 3 has only one key, from ListMethod(30110). The early codes mix single keys
            // like this one with paired keys like codes 2 and 4.
            ClientSet.reason[PartitionAttribute.ListMethod(30110)] = 3;
            ClientSet.reason[PartitionAttribute.ListMethod(37190)] = 4;
            ClientSet.reason[PartitionAttribute.ListMethod(30131)] = 4;
            ClientSet.reason[PartitionAttribute.ListMethod(30144)] = 5;
            ClientSet.reason[PartitionAttribute.ListMethod(30159)] = 6;
            ClientSet.reason[PartitionAttribute.ListMethod(37213)] = 7;
            ClientSet.reason[PartitionAttribute.ListMethod(30954)] = 7;
            ClientSet.reason[PartitionAttribute.ListMethod(30199)] = 8;
            ClientSet.reason[PartitionAttribute.ListMethod(30218)] = 9;
            ClientSet.reason[PartitionAttribute.ListMethod(37230)] = 10;
            ClientSet.reason[PartitionAttribute.ListMethod(30239)] = 10;
            ClientSet.reason[PartitionAttribute.ListMethod(30256)] = 11;
            ClientSet.reason[PartitionAttribute.ListMethod(30265)] = 12;
            // Codes are stored in the order they are written, so an argument that appears again
            // further down loses this value. ListMethod(30276) is given 13 here and 141 later on.
            // If it returns the same string both times, 141 is what remains, and code 13 can then
            // be reached only through the string from ListMethod(32002) on the line above.
            ClientSet.reason[PartitionAttribute.ListMethod(32002)] = 13;
            ClientSet.reason[PartitionAttribute.ListMethod(30276)] = 13;
            ClientSet.reason[PartitionAttribute.ListMethod(30289)] = 14;
            ClientSet.reason[PartitionAttribute.ListMethod(30302)] = 15;
            // From here through code 31, each code has a single key, with one ListMethod call per
            // value. A lookup for any of these strings can only produce its own code.
            ClientSet.reason[PartitionAttribute.ListMethod(30313)] = 16;
            ClientSet.reason[PartitionAttribute.ListMethod(30322)] = 17;
            ClientSet.reason[PartitionAttribute.ListMethod(30329)] = 18;
            ClientSet.reason[PartitionAttribute.ListMethod(30336)] = 19;
            ClientSet.reason[PartitionAttribute.ListMethod(30347)] = 20;
            ClientSet.reason[PartitionAttribute.ListMethod(30356)] = 21;
            ClientSet.reason[PartitionAttribute.ListMethod(30365)] = 22;
            ClientSet.reason[PartitionAttribute.ListMethod(30372)] = 23;
            ClientSet.reason[PartitionAttribute.ListMethod(30383)] = 24;
            ClientSet.reason[PartitionAttribute.ListMethod(30394)] = 25;
            ClientSet.reason[PartitionAttribute.ListMethod(30403)] = 26;
            ClientSet.reason[PartitionAttribute.ListMethod(30414)] = 27;
            ClientSet.reason[PartitionAttribute.ListMethod(30433)] = 28;
            ClientSet.reason[PartitionAttribute.ListMethod(30442)] = 29;
            ClientSet.reason[PartitionAttribute.ListMethod(30453)] = 30;
            ClientSet.reason[PartitionAttribute.ListMethod(30468)] = 31;
            // From code 32 onward, codes mostly come in pairs again. Each pair puts the string
            // from the first call and the string from the second call under the same number, for
            // example ListMethod(37255) and ListMethod(30485) both map to 32.
            ClientSet.reason[PartitionAttribute.ListMethod(37255)] = 32;
            ClientSet.reason[PartitionAttribute.ListMethod(30485)] = 32;
            ClientSet.reason[PartitionAttribute.ListMethod(37274)] = 33;
            ClientSet.reason[PartitionAttribute.ListMethod(30490)] = 33;
            ClientSet.reason[PartitionAttribute.ListMethod(37285)] = 34;
            ClientSet.reason[PartitionAttribute.ListMethod(30493)] = 34;
            ClientSet.reason[PartitionAttribute.ListMethod(37294)] = 35;
            ClientSet.reason[PartitionAttribute.ListMethod(30496)] = 35;
            ClientSet.reason[PartitionAttribute.ListMethod(36935)] = 36;
            ClientSet.reason[PartitionAttribute.ListMethod(30499)] = 36;
            ClientSet.reason[PartitionAttribute.ListMethod(37301)] = 37;
            ClientSet.reason[PartitionAttribute.ListMethod(30502)] = 37;
            ClientSet.reason[PartitionAttribute.ListMethod(37316)] = 38;
            ClientSet.reason[PartitionAttribute.ListMethod(30505)] = 38;
            ClientSet.reason[PartitionAttribute.ListMethod(37323)] = 39;
            ClientSet.reason[PartitionAttribute.ListMethod(30508)] = 39;
            ClientSet.reason[PartitionAttribute.ListMethod(37334)] = 40;
            ClientSet.reason[PartitionAttribute.ListMethod(30511)] = 40;
            ClientSet.reason[PartitionAttribute.ListMethod(37341)] = 41;
            ClientSet.reason[PartitionAttribute.ListMethod(30514)] = 41;
            ClientSet.reason[PartitionAttribute.ListMethod(37350)] = 42;
            ClientSet.reason[PartitionAttribute.ListMethod(30517)] = 42;
            ClientSet.reason[PartitionAttribute.ListMethod(37363)] = 43;
            ClientSet.reason[PartitionAttribute.ListMethod(30520)] = 43;
            ClientSet.reason[PartitionAttribute.ListMethod(37374)] = 44;
            ClientSet.reason[PartitionAttribute.ListMethod(30523)] = 44;
            ClientSet.reason[PartitionAttribute.ListMethod(37387)] = 45;
            ClientSet.reason[PartitionAttribute.ListMethod(30526)] = 45;
            ClientSet.reason[PartitionAttribute.ListMethod(37392)] = 46;
            ClientSet.reason[PartitionAttribute.ListMethod(30529)] = 46;
            ClientSet.reason[PartitionAttribute.ListMethod(37397)] = 47;
            ClientSet.reason[PartitionAttribute.ListMethod(30532)] = 47;
            ClientSet.reason[PartitionAttribute.ListMethod(37412)] = 48;
            ClientSet.reason[PartitionAttribute.ListMethod(30535)] = 48;
            ClientSet.reason[PartitionAttribute.ListMethod(37417)] = 49;
            ClientSet.reason[PartitionAttribute.ListMethod(30538)] = 49;
            ClientSet.reason[PartitionAttribute.ListMethod(37428)] = 50;
            ClientSet.reason[PartitionAttribute.ListMethod(30541)] = 50;
            ClientSet.reason[PartitionAttribute.ListMethod(37435)] = 51;
            ClientSet.reason[PartitionAttribute.ListMethod(30544)] = 51;
            ClientSet.reason[PartitionAttribute.ListMethod(37446)] = 52;
            ClientSet.reason[PartitionAttribute.ListMethod(30547)] = 52;
            ClientSet.reason[PartitionAttribute.ListMethod(37453)] = 53;
            ClientSet.reason[PartitionAttribute.ListMethod(30550)] = 53;
            ClientSet.reason[PartitionAttribute.ListMethod(37468)] = 54;
            ClientSet.reason[PartitionAttribute.ListMethod(30553)] = 54;
            // Pairing is by value, not by the order of the arguments. Code 55 joins
            // ListMethod(36886) with ListMethod(30556), even though 36886 is lower than the
            // arguments of the pairs around it. Keep both lines of a pair together when editing,
            // or one of the two strings will lose its code.
            ClientSet.reason[PartitionAttribute.ListMethod(36886)] = 55;
            ClientSet.reason[PartitionAttribute.ListMethod(30556)] = 55;
            ClientSet.reason[PartitionAttribute.ListMethod(37481)] = 56;
            ClientSet.reason[PartitionAttribute.ListMethod(30559)] = 56;
            ClientSet.reason[PartitionAttribute.ListMethod(37486)] = 57;
            ClientSet.reason[PartitionAttribute.ListMethod(30562)] = 57;
            ClientSet.reason[PartitionAttribute.ListMethod(37493)] = 58;
            ClientSet.reason[PartitionAttribute.ListMethod(30565)] = 58;
            // Code 59 breaks the paired run with a single key from ListMethod(30568). Codes 61 and
            // 63 below are also single-key entries.
            ClientSet.reason[PartitionAttribute.ListMethod(30568)] = 59;
            ClientSet.reason[PartitionAttribute.ListMethod(37502)] = 60;
            ClientSet.reason[PartitionAttribute.ListMethod(30591)] = 60;
            ClientSet.reason[PartitionAttribute.ListMethod(30610)] = 61;
            ClientSet.reason[PartitionAttribute.ListMethod(37521)] = 62;
            ClientSet.reason[PartitionAttribute.ListMethod(30635)] = 62;
            ClientSet.reason[PartitionAttribute.ListMethod(30658)] = 63;
            ClientSet.reason[PartitionAttribute.ListMethod(37548)] = 64;
            ClientSet.reason[PartitionAttribute.ListMethod(31376)] = 64;
            ClientSet.reason[PartitionAttribute.ListMethod(37567)] = 65;
            ClientSet.reason[PartitionAttribute.ListMethod(30698)] = 65;
            ClientSet.reason[PartitionAttribute.ListMethod(37578)] = 66;
            ClientSet.reason[PartitionAttribute.ListMethod(30701)] = 66;
            ClientSet.reason[PartitionAttribute.ListMethod(37587)] = 67;
            ClientSet.reason[PartitionAttribute.ListMethod(30704)] = 67;
            ClientSet.reason[PartitionAttribute.ListMethod(37594)] = 68;
            // The second key of code 68 comes from ListMethod(28812), and code 71 below uses
            // ListMethod(29210). These arguments sit below the range of the surrounding second
            // keys, but they are stored just like the others.
            ClientSet.reason[PartitionAttribute.ListMethod(28812)] = 68;
            ClientSet.reason[PartitionAttribute.ListMethod(37605)] = 69;
            ClientSet.reason[PartitionAttribute.ListMethod(30707)] = 69;
            ClientSet.reason[PartitionAttribute.ListMethod(37620)] = 70;
            ClientSet.reason[PartitionAttribute.ListMethod(30710)] = 70;
            ClientSet.reason[PartitionAttribute.ListMethod(37627)] = 71;
            ClientSet.reason[PartitionAttribute.ListMethod(29210)] = 71;
            ClientSet.reason[PartitionAttribute.ListMethod(37638)] = 72;
            ClientSet.reason[PartitionAttribute.ListMethod(30713)] = 72;
            ClientSet.reason[PartitionAttribute.ListMethod(37645)] = 73;
            ClientSet.reason[PartitionAttribute.ListMethod(30716)] = 73;
            ClientSet.reason[PartitionAttribute.ListMethod(37654)] = 74;
            ClientSet.reason[PartitionAttribute.ListMethod(30719)] = 74;
            ClientSet.reason[PartitionAttribute.ListMethod(37663)] = 75;
            ClientSet.reason[PartitionAttribute.ListMethod(30722)] = 75;
            ClientSet.reason[PartitionAttribute.ListMethod(37674)] = 76;
            ClientSet.reason[PartitionAttribute.ListMethod(30725)] = 76;
            // ListMethod(31778) is mapped to 77 here, and the same argument is mapped to 149
            // further down. If the two calls give the same string, the later line replaces this
            // value, and 77 stays reachable only through ListMethod(30728) on the next line.
            ClientSet.reason[PartitionAttribute.ListMethod(31778)] = 77;
            ClientSet.reason[PartitionAttribute.ListMethod(30728)] = 77;
            ClientSet.reason[PartitionAttribute.ListMethod(37687)] = 78;
            ClientSet.reason[PartitionAttribute.ListMethod(30731)] = 78;
            ClientSet.reason[PartitionAttribute.ListMethod(37692)] = 79;
            ClientSet.reason[PartitionAttribute.ListMethod(30734)] = 79;
            ClientSet.reason[PartitionAttribute.ListMethod(36864)] = 80;
            ClientSet.reason[PartitionAttribute.ListMethod(30737)] = 80;
            ClientSet.reason[PartitionAttribute.ListMethod(37707)] = 81;
            ClientSet.reason[PartitionAttribute.ListMethod(30740)] = 81;
            ClientSet.reason[PartitionAttribute.ListMethod(37718)] = 82;
            ClientSet.reason[PartitionAttribute.ListMethod(30743)] = 82;
            ClientSet.reason[PartitionAttribute.ListMethod(37725)] = 83;
            ClientSet.reason[PartitionAttribute.ListMethod(30746)] = 83;
            ClientSet.reason[PartitionAttribute.ListMethod(37736)] = 84;
            ClientSet.reason[PartitionAttribute.ListMethod(30749)] = 84;
            ClientSet.reason[PartitionAttribute.ListMethod(37743)] = 85;
            ClientSet.reason[PartitionAttribute.ListMethod(30752)] = 85;
            ClientSet.reason[PartitionAttribute.ListMethod(37758)] = 86;
            ClientSet.reason[PartitionAttribute.ListMethod(30755)] = 86;
            ClientSet.reason[PartitionAttribute.ListMethod(37771)] = 87;
            ClientSet.reason[PartitionAttribute.ListMethod(30758)] = 87;
            ClientSet.reason[PartitionAttribute.ListMethod(37782)] = 88;
            ClientSet.reason[PartitionAttribute.ListMethod(30761)] = 88;
            ClientSet.reason[PartitionAttribute.ListMethod(37787)] = 89;
            ClientSet.reason[PartitionAttribute.ListMethod(30764)] = 89;
            ClientSet.reason[PartitionAttribute.ListMethod(37794)] = 90;
            ClientSet.reason[PartitionAttribute.ListMethod(30767)] = 90;
            // Codes 91, 92 and 93 each have one key. They close the first block of codes, which
            // runs without gaps from 0 to 94.
            ClientSet.reason[PartitionAttribute.ListMethod(30770)] = 91;
            ClientSet.reason[PartitionAttribute.ListMethod(30789)] = 92;
            ClientSet.reason[PartitionAttribute.ListMethod(30796)] = 93;
            ClientSet.reason[PartitionAttribute.ListMethod(37803)] = 94;
            ClientSet.reason[PartitionAttribute.ListMethod(30817)] = 94;
            // The codes jump from 94 to 129 here. No key in this method maps to any value from 95
            // through 128, so a reader of reason never gets those numbers from this table.
            ClientSet.reason[PartitionAttribute.ListMethod(37818)] = 129;
            ClientSet.reason[PartitionAttribute.ListMethod(30838)] = 129;
            ClientSet.reason[PartitionAttribute.ListMethod(37835)] = 130;
            ClientSet.reason[PartitionAttribute.ListMethod(30859)] = 130;
            ClientSet.reason[PartitionAttribute.ListMethod(36763)] = 131;
            ClientSet.reason[PartitionAttribute.ListMethod(30868)] = 131;
            ClientSet.reason[PartitionAttribute.ListMethod(30885)] = 132;
            ClientSet.reason[PartitionAttribute.ListMethod(30937)] = 132;
            ClientSet.reason[PartitionAttribute.ListMethod(36746)] = 133;
            ClientSet.reason[PartitionAttribute.ListMethod(30902)] = 133;
            ClientSet.reason[PartitionAttribute.ListMethod(30909)] = 134;
            ClientSet.reason[PartitionAttribute.ListMethod(31888)] = 134;
            ClientSet.reason[PartitionAttribute.ListMethod(37848)] = 135;
            ClientSet.reason[PartitionAttribute.ListMethod(30922)] = 135;
            ClientSet.reason[PartitionAttribute.ListMethod(37857)] = 136;
            ClientSet.reason[PartitionAttribute.ListMethod(31473)] = 136;
            ClientSet.reason[PartitionAttribute.ListMethod(37872)] = 137;
            ClientSet.reason[PartitionAttribute.ListMethod(32064)] = 137;
            ClientSet.reason[PartitionAttribute.ListMethod(37883)] = 138;
            ClientSet.reason[PartitionAttribute.ListMethod(31581)] = 138;
            ClientSet.reason[PartitionAttribute.ListMethod(37894)] = 139;
            ClientSet.reason[PartitionAttribute.ListMethod(31002)] = 139;
            ClientSet.reason[PartitionAttribute.ListMethod(37913)] = 140;
            // ListMethod(31757) is given 140 here, but it appears again as the first key of code
            // 184. If both calls give the same string, that later line wins, and 140 is then left
            // only under the string from ListMethod(37913).
            ClientSet.reason[PartitionAttribute.ListMethod(31757)] = 140;
            ClientSet.reason[PartitionAttribute.ListMethod(37932)] = 141;
            // This is the second assignment for ListMethod(30276), which got 13 near the top.
            // Because the indexer overwrites, the string ends with 141 if ListMethod gives the
            // same string both times. From then on, a lookup with that string returns 141, not 13.
            ClientSet.reason[PartitionAttribute.ListMethod(30276)] = 141;
            ClientSet.reason[PartitionAttribute.ListMethod(37947)] = 142;
            ClientSet.reason[PartitionAttribute.ListMethod(31981)] = 142;
            ClientSet.reason[PartitionAttribute.ListMethod(37968)] = 143;
            ClientSet.reason[PartitionAttribute.ListMethod(31430)] = 143;
            // Codes 144 and 145 each have one key, from ListMethod(31907) and ListMethod(31824).
            // They are the only single-key codes between 129 and 207.
            ClientSet.reason[PartitionAttribute.ListMethod(31907)] = 144;
            ClientSet.reason[PartitionAttribute.ListMethod(31824)] = 145;
            ClientSet.reason[PartitionAttribute.ListMethod(37987)] = 146;
            ClientSet.reason[PartitionAttribute.ListMethod(31958)] = 146;
            ClientSet.reason[PartitionAttribute.ListMethod(36782)] = 147;
            ClientSet.reason[PartitionAttribute.ListMethod(32037)] = 147;
            // ListMethod(32020) is used here for 148 and again later for 183. Unless the two calls
            // give different strings, this entry changes to 183 when the later line runs. Code 148
            // then survives only through ListMethod(31387) on the next line.
            ClientSet.reason[PartitionAttribute.ListMethod(32020)] = 148;
            ClientSet.reason[PartitionAttribute.ListMethod(31387)] = 148;
            ClientSet.reason[PartitionAttribute.ListMethod(38000)] = 149;
            // Here ListMethod(31778) gets its second value. It first received 77, so if the
            // strings match, this line changes that entry to 149, paired with ListMethod(38000).
            ClientSet.reason[PartitionAttribute.ListMethod(31778)] = 149;
            ClientSet.reason[PartitionAttribute.ListMethod(36807)] = 150;
            ClientSet.reason[PartitionAttribute.ListMethod(31169)] = 150;
            ClientSet.reason[PartitionAttribute.ListMethod(31188)] = 151;
            ClientSet.reason[PartitionAttribute.ListMethod(31140)] = 151;
            // ListMethod(31875) gets 152 here and 215 much later. As with the other repeated
            // arguments, the last assignment decides the stored value, leaving 152 under
            // ListMethod(31499) alone.
            ClientSet.reason[PartitionAttribute.ListMethod(31875)] = 152;
            ClientSet.reason[PartitionAttribute.ListMethod(31499)] = 152;
            ClientSet.reason[PartitionAttribute.ListMethod(36729)] = 153;
            ClientSet.reason[PartitionAttribute.ListMethod(31734)] = 153;
            ClientSet.reason[PartitionAttribute.ListMethod(38025)] = 154;
            ClientSet.reason[PartitionAttribute.ListMethod(31635)] = 154;
            ClientSet.reason[PartitionAttribute.ListMethod(36912)] = 155;
            ClientSet.reason[PartitionAttribute.ListMethod(31282)] = 155;
            ClientSet.reason[PartitionAttribute.ListMethod(31311)] = 156;
            ClientSet.reason[PartitionAttribute.ListMethod(31854)] = 156;
            ClientSet.reason[PartitionAttribute.ListMethod(38048)] = 157;
            ClientSet.reason[PartitionAttribute.ListMethod(31809)] = 157;
            ClientSet.reason[PartitionAttribute.ListMethod(38071)] = 158;
            ClientSet.reason[PartitionAttribute.ListMethod(31931)] = 158;
            ClientSet.reason[PartitionAttribute.ListMethod(38096)] = 159;
            ClientSet.reason[PartitionAttribute.ListMethod(31351)] = 159;
            ClientSet.reason[PartitionAttribute.ListMethod(38125)] = 160;
            ClientSet.reason[PartitionAttribute.ListMethod(32138)] = 160;
            ClientSet.reason[PartitionAttribute.ListMethod(38136)] = 161;
            ClientSet.reason[PartitionAttribute.ListMethod(32083)] = 161;
            ClientSet.reason[PartitionAttribute.ListMethod(38153)] = 162;
            ClientSet.reason[PartitionAttribute.ListMethod(32096)] = 162;
            ClientSet.reason[PartitionAttribute.ListMethod(38170)] = 163;
            ClientSet.reason[PartitionAttribute.ListMethod(32162)] = 163;
            ClientSet.reason[PartitionAttribute.ListMethod(38193)] = 164;
            ClientSet.reason[PartitionAttribute.ListMethod(32119)] = 164;
            ClientSet.reason[PartitionAttribute.ListMethod(38222)] = 165;
            ClientSet.reason[PartitionAttribute.ListMethod(32151)] = 165;
            ClientSet.reason[PartitionAttribute.ListMethod(38243)] = 166;
            ClientSet.reason[PartitionAttribute.ListMethod(31576)] = 166;
            ClientSet.reason[PartitionAttribute.ListMethod(38260)] = 167;
            ClientSet.reason[PartitionAttribute.ListMethod(32175)] = 167;
            ClientSet.reason[PartitionAttribute.ListMethod(38285)] = 168;
            ClientSet.reason[PartitionAttribute.ListMethod(32247)] = 168;
            ClientSet.reason[PartitionAttribute.ListMethod(38296)] = 169;
            ClientSet.reason[PartitionAttribute.ListMethod(32192)] = 169;
            ClientSet.reason[PartitionAttribute.ListMethod(38325)] = 170;
            ClientSet.reason[PartitionAttribute.ListMethod(32205)] = 170;
            ClientSet.reason[PartitionAttribute.ListMethod(38354)] = 171;
            ClientSet.reason[PartitionAttribute.ListMethod(32228)] = 171;
            ClientSet.reason[PartitionAttribute.ListMethod(38373)] = 172;
            ClientSet.reason[PartitionAttribute.ListMethod(32315)] = 172;
            ClientSet.reason[PartitionAttribute.ListMethod(38398)] = 173;
            ClientSet.reason[PartitionAttribute.ListMethod(32260)] = 173;
            ClientSet.reason[PartitionAttribute.ListMethod(38423)] = 174;
            ClientSet.reason[PartitionAttribute.ListMethod(32273)] = 174;
            ClientSet.reason[PartitionAttribute.ListMethod(38438)] = 175;
            ClientSet.reason[PartitionAttribute.ListMethod(32296)] = 175;
            ClientSet.reason[PartitionAttribute.ListMethod(38459)] = 176;
            ClientSet.reason[PartitionAttribute.ListMethod(31802)] = 176;
            ClientSet.reason[PartitionAttribute.ListMethod(38470)] = 177;
            ClientSet.reason[PartitionAttribute.ListMethod(32328)] = 177;
            ClientSet.reason[PartitionAttribute.ListMethod(38487)] = 178;
            ClientSet.reason[PartitionAttribute.ListMethod(32396)] = 178;
            ClientSet.reason[PartitionAttribute.ListMethod(38514)] = 179;
            ClientSet.reason[PartitionAttribute.ListMethod(32341)] = 179;
            ClientSet.reason[PartitionAttribute.ListMethod(38543)] = 180;
            ClientSet.reason[PartitionAttribute.ListMethod(32354)] = 180;
            ClientSet.reason[PartitionAttribute.ListMethod(36849)] = 181;
            ClientSet.reason[PartitionAttribute.ListMethod(32409)] = 181;
            ClientSet.reason[PartitionAttribute.ListMethod(36897)] = 182;
            ClientSet.reason[PartitionAttribute.ListMethod(32377)] = 182;
            ClientSet.reason[PartitionAttribute.ListMethod(38572)] = 183;
            // ListMethod(32020) is assigned again here, so its earlier value 148 is replaced by
            // 183. Both this string and the one from ListMethod(38572) then map to 183.
            ClientSet.reason[PartitionAttribute.ListMethod(32020)] = 183;
            // ListMethod(31757) is assigned again here. The 140 it received earlier becomes 184,
            // so after this point the strings from ListMethod(31757) and ListMethod(31617) both
            // map to 184.
            ClientSet.reason[PartitionAttribute.ListMethod(31757)] = 184;
            ClientSet.reason[PartitionAttribute.ListMethod(31617)] = 184;
            ClientSet.reason[PartitionAttribute.ListMethod(38587)] = 185;
            ClientSet.reason[PartitionAttribute.ListMethod(32490)] = 185;
            ClientSet.reason[PartitionAttribute.ListMethod(38608)] = 186;
            ClientSet.reason[PartitionAttribute.ListMethod(32435)] = 186;
            ClientSet.reason[PartitionAttribute.ListMethod(38627)] = 187;
            ClientSet.reason[PartitionAttribute.ListMethod(32448)] = 187;
            ClientSet.reason[PartitionAttribute.ListMethod(38652)] = 188;
            ClientSet.reason[PartitionAttribute.ListMethod(32471)] = 188;
            ClientSet.reason[PartitionAttribute.ListMethod(38677)] = 189;
            ClientSet.reason[PartitionAttribute.ListMethod(32503)] = 189;
            ClientSet.reason[PartitionAttribute.ListMethod(38698)] = 190;
            ClientSet.reason[PartitionAttribute.ListMethod(31843)] = 190;
            ClientSet.reason[PartitionAttribute.ListMethod(38725)] = 191;
            ClientSet.reason[PartitionAttribute.ListMethod(31713)] = 191;
            ClientSet.reason[PartitionAttribute.ListMethod(36979)] = 192;
            ClientSet.reason[PartitionAttribute.ListMethod(32603)] = 192;
            ClientSet.reason[PartitionAttribute.ListMethod(38750)] = 193;
            ClientSet.reason[PartitionAttribute.ListMethod(32548)] = 193;
            ClientSet.reason[PartitionAttribute.ListMethod(38769)] = 194;
            ClientSet.reason[PartitionAttribute.ListMethod(32561)] = 194;
            ClientSet.reason[PartitionAttribute.ListMethod(38794)] = 195;
            ClientSet.reason[PartitionAttribute.ListMethod(32627)] = 195;
            ClientSet.reason[PartitionAttribute.ListMethod(38821)] = 196;
            ClientSet.reason[PartitionAttribute.ListMethod(32584)] = 196;
            ClientSet.reason[PartitionAttribute.ListMethod(36830)] = 197;
            ClientSet.reason[PartitionAttribute.ListMethod(32616)] = 197;
            ClientSet.reason[PartitionAttribute.ListMethod(38848)] = 198;
            ClientSet.reason[PartitionAttribute.ListMethod(31660)] = 198;
            ClientSet.reason[PartitionAttribute.ListMethod(38871)] = 199;
            ClientSet.reason[PartitionAttribute.ListMethod(32640)] = 199;
            ClientSet.reason[PartitionAttribute.ListMethod(38894)] = 200;
            ClientSet.reason[PartitionAttribute.ListMethod(32712)] = 200;
            ClientSet.reason[PartitionAttribute.ListMethod(38917)] = 201;
            ClientSet.reason[PartitionAttribute.ListMethod(32657)] = 201;
            ClientSet.reason[PartitionAttribute.ListMethod(38944)] = 202;
            ClientSet.reason[PartitionAttribute.ListMethod(32670)] = 202;
            ClientSet.reason[PartitionAttribute.ListMethod(38971)] = 203;
            ClientSet.reason[PartitionAttribute.ListMethod(32693)] = 203;
            ClientSet.reason[PartitionAttribute.ListMethod(38998)] = 204;
            ClientSet.reason[PartitionAttribute.ListMethod(32780)] = 204;
            ClientSet.reason[PartitionAttribute.ListMethod(39021)] = 205;
            ClientSet.reason[PartitionAttribute.ListMethod(32725)] = 205;
            ClientSet.reason[PartitionAttribute.ListMethod(39046)] = 206;
            ClientSet.reason[PartitionAttribute.ListMethod(32738)] = 206;
            ClientSet.reason[PartitionAttribute.ListMethod(39069)] = 207;
            ClientSet.reason[PartitionAttribute.ListMethod(32761)] = 207;
            // Code 208 has a single key, from ListMethod(32013). It is the only single-key code
            // after 145.
            ClientSet.reason[PartitionAttribute.ListMethod(32013)] = 208;
            ClientSet.reason[PartitionAttribute.ListMethod(39084)] = 209;
            ClientSet.reason[PartitionAttribute.ListMethod(32793)] = 209;
            ClientSet.reason[PartitionAttribute.ListMethod(36869)] = 210;
            ClientSet.reason[PartitionAttribute.ListMethod(32861)] = 210;
            ClientSet.reason[PartitionAttribute.ListMethod(39105)] = 211;
            ClientSet.reason[PartitionAttribute.ListMethod(32806)] = 211;
            ClientSet.reason[PartitionAttribute.ListMethod(39126)] = 212;
            ClientSet.reason[PartitionAttribute.ListMethod(32819)] = 212;
            ClientSet.reason[PartitionAttribute.ListMethod(39147)] = 213;
            ClientSet.reason[PartitionAttribute.ListMethod(32874)] = 213;
            ClientSet.reason[PartitionAttribute.ListMethod(39168)] = 214;
            ClientSet.reason[PartitionAttribute.ListMethod(32842)] = 214;
            ClientSet.reason[PartitionAttribute.ListMethod(39193)] = 215;
            // This is the final assignment for ListMethod(31875), which moves it from 152 to 215.
            // Anyone reordering these lines must keep the repeated arguments in their current
            // relative order, or a different code would end up stored for the same string.
            ClientSet.reason[PartitionAttribute.ListMethod(31875)] = 215;
            ClientSet.reason[PartitionAttribute.ListMethod(39218)] = 216;
            ClientSet.reason[PartitionAttribute.ListMethod(31695)] = 216;
            ClientSet.reason[PartitionAttribute.ListMethod(39243)] = 217;
            ClientSet.reason[PartitionAttribute.ListMethod(32955)] = 217;
            ClientSet.reason[PartitionAttribute.ListMethod(39272)] = 218;
            ClientSet.reason[PartitionAttribute.ListMethod(32900)] = 218;
            ClientSet.reason[PartitionAttribute.ListMethod(39301)] = 219;
            ClientSet.reason[PartitionAttribute.ListMethod(32913)] = 219;
            ClientSet.reason[PartitionAttribute.ListMethod(39330)] = 220;
            ClientSet.reason[PartitionAttribute.ListMethod(32936)] = 220;
            ClientSet.reason[PartitionAttribute.ListMethod(39355)] = 221;
            ClientSet.reason[PartitionAttribute.ListMethod(32968)] = 221;
            ClientSet.reason[PartitionAttribute.ListMethod(39382)] = 222;
            // This last entry sets the highest code in the table, 222, for both ListMethod(39382)
            // and ListMethod(31920). Nothing runs after it, so once the method returns, the
            // dictionary in reason has the contents set by all assignments above, with each
            // repeated key holding its last value.
            ClientSet.reason[PartitionAttribute.ListMethod(31920)] = 222;
        }
    }
}
