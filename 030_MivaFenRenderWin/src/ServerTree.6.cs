/*
 * Builds a lookup table from strings to small integer codes and stores it in the shared static
 * field currentNode. Each key is produced at run time by ViewResolver.JoinLine from an integer
 * argument, so only the argument numbers identify the keys here. Most codes get two keys, so two
 * different strings resolve to the same number, while a few codes have one. Lookups against
 * currentNode can find these entries only after PrintAddin has run, and running it again discards
 * the old table and builds a new one.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Win
{
    partial class ServerTree : DeviceResolver
    {
        /// <summary>
        /// Takes no input and returns nothing; its only effect is to replace the static currentNode
        /// field, so its result is passed on through shared state rather than a return value.
        /// Because both the method and the field are static, the table is shared by every
        /// ServerTree and not tied to one instance. Each run makes 342 calls to JoinLine, one per
        /// assignment.
        /// </summary>
        static void PrintAddin()
        {
            // A new Dictionary is created rather than the existing one being cleared, so code that
            // already holds a reference to the previous table keeps its old contents, while later
            // reads of currentNode get the new one. The field points at the new, still empty
            // dictionary before any entry is added, so entries become visible one at a time as the
            // lines below run. The default string comparer compares ordinally and
            // case-sensitively, so a lookup must match the exact text JoinLine returns.
            currentNode = new Dictionary<string, int>();
            // Entries are written with the indexer rather than Add, so a key that is already
            // present is overwritten instead of throwing, and the last assignment for a given
            // string decides its code. If JoinLine returned null, the indexer would throw
            // ArgumentNullException and leave the table partly filled.
            currentNode[ViewResolver.JoinLine(30069)] = 0;
            currentNode[ViewResolver.JoinLine(30080)] = 1;
            // This pair gives code 2 to two keys, the strings from 37171 and 30093, so a lookup of
            // either string returns 2; going the other way, from a code back to its string, is not
            // one-to-one.
            currentNode[ViewResolver.JoinLine(37171)] = 2;
            currentNode[ViewResolver.JoinLine(30093)] = 2;
            currentNode[ViewResolver.JoinLine(30110)] = 3;
            currentNode[ViewResolver.JoinLine(37190)] = 4;
            currentNode[ViewResolver.JoinLine(30131)] = 4;
            currentNode[ViewResolver.JoinLine(30144)] = 5;
            currentNode[ViewResolver.JoinLine(30159)] = 6;
            currentNode[ViewResolver.JoinLine(37213)] = 7;
            currentNode[ViewResolver.JoinLine(30954)] = 7;
            currentNode[ViewResolver.JoinLine(30199)] = 8;
            currentNode[ViewResolver.JoinLine(30218)] = 9;
            currentNode[ViewResolver.JoinLine(37230)] = 10;
            currentNode[ViewResolver.JoinLine(30239)] = 10;
            currentNode[ViewResolver.JoinLine(30256)] = 11;
            currentNode[ViewResolver.JoinLine(30265)] = 12;
            // Code 13 is given here to the strings from 32002 and 30276, but argument 30276 is
            // used again further down with code 141. As long as JoinLine returns the same text for
            // the same argument, that later line replaces this value, and 13 stays reachable only
            // through the key from 32002.
            currentNode[ViewResolver.JoinLine(32002)] = 13;
            currentNode[ViewResolver.JoinLine(30276)] = 13;
            // From 14 up to 31 every code gets exactly one key, so each of these strings is the
            // only route to its number.
            currentNode[ViewResolver.JoinLine(30289)] = 14;
            currentNode[ViewResolver.JoinLine(30302)] = 15;
            currentNode[ViewResolver.JoinLine(30313)] = 16;
            currentNode[ViewResolver.JoinLine(30322)] = 17;
            currentNode[ViewResolver.JoinLine(30329)] = 18;
            currentNode[ViewResolver.JoinLine(30336)] = 19;
            currentNode[ViewResolver.JoinLine(30347)] = 20;
            currentNode[ViewResolver.JoinLine(30356)] = 21;
            currentNode[ViewResolver.JoinLine(30365)] = 22;
            currentNode[ViewResolver.JoinLine(30372)] = 23;
            currentNode[ViewResolver.JoinLine(30383)] = 24;
            currentNode[ViewResolver.JoinLine(30394)] = 25;
            currentNode[ViewResolver.JoinLine(30403)] = 26;
            currentNode[ViewResolver.JoinLine(30414)] = 27;
            currentNode[ViewResolver.JoinLine(30433)] = 28;
            currentNode[ViewResolver.JoinLine(30442)] = 29;
            currentNode[ViewResolver.JoinLine(30453)] = 30;
            currentNode[ViewResolver.JoinLine(30468)] = 31;
            // From code 32 onward nearly every code has two keys, set on consecutive lines. The
            // order within a pair has no effect as long as the two arguments give different
            // strings, because neither assignment then overwrites the other.
            currentNode[ViewResolver.JoinLine(37255)] = 32;
            currentNode[ViewResolver.JoinLine(30485)] = 32;
            currentNode[ViewResolver.JoinLine(37274)] = 33;
            currentNode[ViewResolver.JoinLine(30490)] = 33;
            currentNode[ViewResolver.JoinLine(37285)] = 34;
            currentNode[ViewResolver.JoinLine(30493)] = 34;
            currentNode[ViewResolver.JoinLine(37294)] = 35;
            currentNode[ViewResolver.JoinLine(30496)] = 35;
            currentNode[ViewResolver.JoinLine(36935)] = 36;
            currentNode[ViewResolver.JoinLine(30499)] = 36;
            currentNode[ViewResolver.JoinLine(37301)] = 37;
            currentNode[ViewResolver.JoinLine(30502)] = 37;
            currentNode[ViewResolver.JoinLine(37316)] = 38;
            currentNode[ViewResolver.JoinLine(30505)] = 38;
            currentNode[ViewResolver.JoinLine(37323)] = 39;
            currentNode[ViewResolver.JoinLine(30508)] = 39;
            currentNode[ViewResolver.JoinLine(37334)] = 40;
            currentNode[ViewResolver.JoinLine(30511)] = 40;
            currentNode[ViewResolver.JoinLine(37341)] = 41;
            currentNode[ViewResolver.JoinLine(30514)] = 41;
            currentNode[ViewResolver.JoinLine(37350)] = 42;
            currentNode[ViewResolver.JoinLine(30517)] = 42;
            currentNode[ViewResolver.JoinLine(37363)] = 43;
            currentNode[ViewResolver.JoinLine(30520)] = 43;
            currentNode[ViewResolver.JoinLine(37374)] = 44;
            currentNode[ViewResolver.JoinLine(30523)] = 44;
            currentNode[ViewResolver.JoinLine(37387)] = 45;
            currentNode[ViewResolver.JoinLine(30526)] = 45;
            currentNode[ViewResolver.JoinLine(37392)] = 46;
            currentNode[ViewResolver.JoinLine(30529)] = 46;
            currentNode[ViewResolver.JoinLine(37397)] = 47;
            currentNode[ViewResolver.JoinLine(30532)] = 47;
            currentNode[ViewResolver.JoinLine(37412)] = 48;
            currentNode[ViewResolver.JoinLine(30535)] = 48;
            currentNode[ViewResolver.JoinLine(37417)] = 49;
            currentNode[ViewResolver.JoinLine(30538)] = 49;
            currentNode[ViewResolver.JoinLine(37428)] = 50;
            currentNode[ViewResolver.JoinLine(30541)] = 50;
            currentNode[ViewResolver.JoinLine(37435)] = 51;
            currentNode[ViewResolver.JoinLine(30544)] = 51;
            currentNode[ViewResolver.JoinLine(37446)] = 52;
            currentNode[ViewResolver.JoinLine(30547)] = 52;
            currentNode[ViewResolver.JoinLine(37453)] = 53;
            currentNode[ViewResolver.JoinLine(30550)] = 53;
            currentNode[ViewResolver.JoinLine(37468)] = 54;
            currentNode[ViewResolver.JoinLine(30553)] = 54;
            currentNode[ViewResolver.JoinLine(36886)] = 55;
            currentNode[ViewResolver.JoinLine(30556)] = 55;
            currentNode[ViewResolver.JoinLine(37481)] = 56;
            currentNode[ViewResolver.JoinLine(30559)] = 56;
            currentNode[ViewResolver.JoinLine(37486)] = 57;
            currentNode[ViewResolver.JoinLine(30562)] = 57;
            currentNode[ViewResolver.JoinLine(37493)] = 58;
            currentNode[ViewResolver.JoinLine(30565)] = 58;
            // Code 59 has a single key, unlike its neighbours, so only the string from 30568 maps
            // to it.
            currentNode[ViewResolver.JoinLine(30568)] = 59;
            currentNode[ViewResolver.JoinLine(37502)] = 60;
            currentNode[ViewResolver.JoinLine(30591)] = 60;
            currentNode[ViewResolver.JoinLine(30610)] = 61;
            currentNode[ViewResolver.JoinLine(37521)] = 62;
            currentNode[ViewResolver.JoinLine(30635)] = 62;
            currentNode[ViewResolver.JoinLine(30658)] = 63;
            currentNode[ViewResolver.JoinLine(37548)] = 64;
            currentNode[ViewResolver.JoinLine(31376)] = 64;
            currentNode[ViewResolver.JoinLine(37567)] = 65;
            currentNode[ViewResolver.JoinLine(30698)] = 65;
            currentNode[ViewResolver.JoinLine(37578)] = 66;
            currentNode[ViewResolver.JoinLine(30701)] = 66;
            currentNode[ViewResolver.JoinLine(37587)] = 67;
            currentNode[ViewResolver.JoinLine(30704)] = 67;
            currentNode[ViewResolver.JoinLine(37594)] = 68;
            currentNode[ViewResolver.JoinLine(28812)] = 68;
            currentNode[ViewResolver.JoinLine(37605)] = 69;
            currentNode[ViewResolver.JoinLine(30707)] = 69;
            currentNode[ViewResolver.JoinLine(37620)] = 70;
            currentNode[ViewResolver.JoinLine(30710)] = 70;
            currentNode[ViewResolver.JoinLine(37627)] = 71;
            currentNode[ViewResolver.JoinLine(29210)] = 71;
            currentNode[ViewResolver.JoinLine(37638)] = 72;
            currentNode[ViewResolver.JoinLine(30713)] = 72;
            currentNode[ViewResolver.JoinLine(37645)] = 73;
            currentNode[ViewResolver.JoinLine(30716)] = 73;
            currentNode[ViewResolver.JoinLine(37654)] = 74;
            currentNode[ViewResolver.JoinLine(30719)] = 74;
            currentNode[ViewResolver.JoinLine(37663)] = 75;
            currentNode[ViewResolver.JoinLine(30722)] = 75;
            currentNode[ViewResolver.JoinLine(37674)] = 76;
            currentNode[ViewResolver.JoinLine(30725)] = 76;
            // The key from argument 31778 gets 77 here, but the same argument is assigned 149
            // later in the method. With an unchanged JoinLine result the final value is 149, and
            // 77 is left with only the key from 30728.
            currentNode[ViewResolver.JoinLine(31778)] = 77;
            currentNode[ViewResolver.JoinLine(30728)] = 77;
            currentNode[ViewResolver.JoinLine(37687)] = 78;
            currentNode[ViewResolver.JoinLine(30731)] = 78;
            currentNode[ViewResolver.JoinLine(37692)] = 79;
            currentNode[ViewResolver.JoinLine(30734)] = 79;
            currentNode[ViewResolver.JoinLine(36864)] = 80;
            currentNode[ViewResolver.JoinLine(30737)] = 80;
            currentNode[ViewResolver.JoinLine(37707)] = 81;
            currentNode[ViewResolver.JoinLine(30740)] = 81;
            currentNode[ViewResolver.JoinLine(37718)] = 82;
            currentNode[ViewResolver.JoinLine(30743)] = 82;
            currentNode[ViewResolver.JoinLine(37725)] = 83;
            currentNode[ViewResolver.JoinLine(30746)] = 83;
            currentNode[ViewResolver.JoinLine(37736)] = 84;
            currentNode[ViewResolver.JoinLine(30749)] = 84;
            currentNode[ViewResolver.JoinLine(37743)] = 85;
            currentNode[ViewResolver.JoinLine(30752)] = 85;
            currentNode[ViewResolver.JoinLine(37758)] = 86;
            currentNode[ViewResolver.JoinLine(30755)] = 86;
            currentNode[ViewResolver.JoinLine(37771)] = 87;
            currentNode[ViewResolver.JoinLine(30758)] = 87;
            currentNode[ViewResolver.JoinLine(37782)] = 88;
            currentNode[ViewResolver.JoinLine(30761)] = 88;
            currentNode[ViewResolver.JoinLine(37787)] = 89;
            currentNode[ViewResolver.JoinLine(30764)] = 89;
            currentNode[ViewResolver.JoinLine(37794)] = 90;
            currentNode[ViewResolver.JoinLine(30767)] = 90;
            // Codes 91, 92 and 93 each get one key, and the run of codes that has had no gaps
            // since 0 ends at 94 two lines below.
            currentNode[ViewResolver.JoinLine(30770)] = 91;
            currentNode[ViewResolver.JoinLine(30789)] = 92;
            currentNode[ViewResolver.JoinLine(30796)] = 93;
            currentNode[ViewResolver.JoinLine(37803)] = 94;
            currentNode[ViewResolver.JoinLine(30817)] = 94;
            // Codes jump from 94 to 129 here. No line in this method assigns any value from 95
            // through 128, so a lookup in this table never returns a number in that range. From
            // here the second run of codes continues without gaps up to 222.
            currentNode[ViewResolver.JoinLine(37818)] = 129;
            currentNode[ViewResolver.JoinLine(30838)] = 129;
            currentNode[ViewResolver.JoinLine(37835)] = 130;
            currentNode[ViewResolver.JoinLine(30859)] = 130;
            currentNode[ViewResolver.JoinLine(36763)] = 131;
            currentNode[ViewResolver.JoinLine(30868)] = 131;
            currentNode[ViewResolver.JoinLine(30885)] = 132;
            currentNode[ViewResolver.JoinLine(30937)] = 132;
            currentNode[ViewResolver.JoinLine(36746)] = 133;
            currentNode[ViewResolver.JoinLine(30902)] = 133;
            currentNode[ViewResolver.JoinLine(30909)] = 134;
            currentNode[ViewResolver.JoinLine(31888)] = 134;
            currentNode[ViewResolver.JoinLine(37848)] = 135;
            currentNode[ViewResolver.JoinLine(30922)] = 135;
            currentNode[ViewResolver.JoinLine(37857)] = 136;
            currentNode[ViewResolver.JoinLine(31473)] = 136;
            currentNode[ViewResolver.JoinLine(37872)] = 137;
            currentNode[ViewResolver.JoinLine(32064)] = 137;
            currentNode[ViewResolver.JoinLine(37883)] = 138;
            currentNode[ViewResolver.JoinLine(31581)] = 138;
            currentNode[ViewResolver.JoinLine(37894)] = 139;
            currentNode[ViewResolver.JoinLine(31002)] = 139;
            currentNode[ViewResolver.JoinLine(37913)] = 140;
            // The key from 31757 gets 140 here, and the assignment of 184 further down overwrites
            // it in the same way as the other repeated arguments, leaving 140 with only the key
            // from 37913.
            currentNode[ViewResolver.JoinLine(31757)] = 140;
            currentNode[ViewResolver.JoinLine(37932)] = 141;
            // Argument 30276 appears here for the second time. This line runs after the one that
            // gave it 13, so 141 is the value that stays, and code 141 ends up with both this key
            // and the one from 37932.
            currentNode[ViewResolver.JoinLine(30276)] = 141;
            currentNode[ViewResolver.JoinLine(37947)] = 142;
            currentNode[ViewResolver.JoinLine(31981)] = 142;
            currentNode[ViewResolver.JoinLine(37968)] = 143;
            currentNode[ViewResolver.JoinLine(31430)] = 143;
            // Codes 144 and 145 each get one key, from 31907 and 31824 respectively.
            currentNode[ViewResolver.JoinLine(31907)] = 144;
            currentNode[ViewResolver.JoinLine(31824)] = 145;
            currentNode[ViewResolver.JoinLine(37987)] = 146;
            currentNode[ViewResolver.JoinLine(31958)] = 146;
            currentNode[ViewResolver.JoinLine(36782)] = 147;
            currentNode[ViewResolver.JoinLine(32037)] = 147;
            // The key from 32020 receives 148 here and 183 further down, where the later value
            // replaces this one, so 148 keeps only the key from 31387.
            currentNode[ViewResolver.JoinLine(32020)] = 148;
            currentNode[ViewResolver.JoinLine(31387)] = 148;
            currentNode[ViewResolver.JoinLine(38000)] = 149;
            currentNode[ViewResolver.JoinLine(31778)] = 149;
            currentNode[ViewResolver.JoinLine(36807)] = 150;
            currentNode[ViewResolver.JoinLine(31169)] = 150;
            currentNode[ViewResolver.JoinLine(31188)] = 151;
            currentNode[ViewResolver.JoinLine(31140)] = 151;
            // The key from 31875 gets 152 here, but the method assigns it 215 near the end. Since
            // that line runs later, 152 is left with only the key from 31499.
            currentNode[ViewResolver.JoinLine(31875)] = 152;
            currentNode[ViewResolver.JoinLine(31499)] = 152;
            currentNode[ViewResolver.JoinLine(36729)] = 153;
            currentNode[ViewResolver.JoinLine(31734)] = 153;
            currentNode[ViewResolver.JoinLine(38025)] = 154;
            currentNode[ViewResolver.JoinLine(31635)] = 154;
            currentNode[ViewResolver.JoinLine(36912)] = 155;
            currentNode[ViewResolver.JoinLine(31282)] = 155;
            currentNode[ViewResolver.JoinLine(31311)] = 156;
            currentNode[ViewResolver.JoinLine(31854)] = 156;
            currentNode[ViewResolver.JoinLine(38048)] = 157;
            currentNode[ViewResolver.JoinLine(31809)] = 157;
            currentNode[ViewResolver.JoinLine(38071)] = 158;
            currentNode[ViewResolver.JoinLine(31931)] = 158;
            currentNode[ViewResolver.JoinLine(38096)] = 159;
            currentNode[ViewResolver.JoinLine(31351)] = 159;
            currentNode[ViewResolver.JoinLine(38125)] = 160;
            currentNode[ViewResolver.JoinLine(32138)] = 160;
            currentNode[ViewResolver.JoinLine(38136)] = 161;
            currentNode[ViewResolver.JoinLine(32083)] = 161;
            currentNode[ViewResolver.JoinLine(38153)] = 162;
            currentNode[ViewResolver.JoinLine(32096)] = 162;
            currentNode[ViewResolver.JoinLine(38170)] = 163;
            currentNode[ViewResolver.JoinLine(32162)] = 163;
            currentNode[ViewResolver.JoinLine(38193)] = 164;
            currentNode[ViewResolver.JoinLine(32119)] = 164;
            currentNode[ViewResolver.JoinLine(38222)] = 165;
            currentNode[ViewResolver.JoinLine(32151)] = 165;
            currentNode[ViewResolver.JoinLine(38243)] = 166;
            currentNode[ViewResolver.JoinLine(31576)] = 166;
            currentNode[ViewResolver.JoinLine(38260)] = 167;
            currentNode[ViewResolver.JoinLine(32175)] = 167;
            currentNode[ViewResolver.JoinLine(38285)] = 168;
            currentNode[ViewResolver.JoinLine(32247)] = 168;
            currentNode[ViewResolver.JoinLine(38296)] = 169;
            currentNode[ViewResolver.JoinLine(32192)] = 169;
            currentNode[ViewResolver.JoinLine(38325)] = 170;
            currentNode[ViewResolver.JoinLine(32205)] = 170;
            currentNode[ViewResolver.JoinLine(38354)] = 171;
            currentNode[ViewResolver.JoinLine(32228)] = 171;
            currentNode[ViewResolver.JoinLine(38373)] = 172;
            currentNode[ViewResolver.JoinLine(32315)] = 172;
            currentNode[ViewResolver.JoinLine(38398)] = 173;
            currentNode[ViewResolver.JoinLine(32260)] = 173;
            currentNode[ViewResolver.JoinLine(38423)] = 174;
            currentNode[ViewResolver.JoinLine(32273)] = 174;
            currentNode[ViewResolver.JoinLine(38438)] = 175;
            currentNode[ViewResolver.JoinLine(32296)] = 175;
            currentNode[ViewResolver.JoinLine(38459)] = 176;
            currentNode[ViewResolver.JoinLine(31802)] = 176;
            currentNode[ViewResolver.JoinLine(38470)] = 177;
            currentNode[ViewResolver.JoinLine(32328)] = 177;
            currentNode[ViewResolver.JoinLine(38487)] = 178;
            currentNode[ViewResolver.JoinLine(32396)] = 178;
            currentNode[ViewResolver.JoinLine(38514)] = 179;
            currentNode[ViewResolver.JoinLine(32341)] = 179;
            currentNode[ViewResolver.JoinLine(38543)] = 180;
            currentNode[ViewResolver.JoinLine(32354)] = 180;
            currentNode[ViewResolver.JoinLine(36849)] = 181;
            currentNode[ViewResolver.JoinLine(32409)] = 181;
            currentNode[ViewResolver.JoinLine(36897)] = 182;
            currentNode[ViewResolver.JoinLine(32377)] = 182;
            currentNode[ViewResolver.JoinLine(38572)] = 183;
            // This is the second assignment for the key from 32020, and it replaces the 148 set
            // earlier with 183.
            currentNode[ViewResolver.JoinLine(32020)] = 183;
            // 31757 appears again here with 184, overriding its earlier 140, so this key and the
            // one from 31617 both resolve to 184.
            currentNode[ViewResolver.JoinLine(31757)] = 184;
            currentNode[ViewResolver.JoinLine(31617)] = 184;
            currentNode[ViewResolver.JoinLine(38587)] = 185;
            currentNode[ViewResolver.JoinLine(32490)] = 185;
            currentNode[ViewResolver.JoinLine(38608)] = 186;
            currentNode[ViewResolver.JoinLine(32435)] = 186;
            currentNode[ViewResolver.JoinLine(38627)] = 187;
            currentNode[ViewResolver.JoinLine(32448)] = 187;
            currentNode[ViewResolver.JoinLine(38652)] = 188;
            currentNode[ViewResolver.JoinLine(32471)] = 188;
            currentNode[ViewResolver.JoinLine(38677)] = 189;
            currentNode[ViewResolver.JoinLine(32503)] = 189;
            currentNode[ViewResolver.JoinLine(38698)] = 190;
            currentNode[ViewResolver.JoinLine(31843)] = 190;
            currentNode[ViewResolver.JoinLine(38725)] = 191;
            currentNode[ViewResolver.JoinLine(31713)] = 191;
            currentNode[ViewResolver.JoinLine(36979)] = 192;
            currentNode[ViewResolver.JoinLine(32603)] = 192;
            currentNode[ViewResolver.JoinLine(38750)] = 193;
            currentNode[ViewResolver.JoinLine(32548)] = 193;
            currentNode[ViewResolver.JoinLine(38769)] = 194;
            currentNode[ViewResolver.JoinLine(32561)] = 194;
            currentNode[ViewResolver.JoinLine(38794)] = 195;
            currentNode[ViewResolver.JoinLine(32627)] = 195;
            currentNode[ViewResolver.JoinLine(38821)] = 196;
            currentNode[ViewResolver.JoinLine(32584)] = 196;
            currentNode[ViewResolver.JoinLine(36830)] = 197;
            currentNode[ViewResolver.JoinLine(32616)] = 197;
            currentNode[ViewResolver.JoinLine(38848)] = 198;
            currentNode[ViewResolver.JoinLine(31660)] = 198;
            currentNode[ViewResolver.JoinLine(38871)] = 199;
            currentNode[ViewResolver.JoinLine(32640)] = 199;
            currentNode[ViewResolver.JoinLine(38894)] = 200;
            currentNode[ViewResolver.JoinLine(32712)] = 200;
            currentNode[ViewResolver.JoinLine(38917)] = 201;
            currentNode[ViewResolver.JoinLine(32657)] = 201;
            currentNode[ViewResolver.JoinLine(38944)] = 202;
            currentNode[ViewResolver.JoinLine(32670)] = 202;
            currentNode[ViewResolver.JoinLine(38971)] = 203;
            currentNode[ViewResolver.JoinLine(32693)] = 203;
            currentNode[ViewResolver.JoinLine(38998)] = 204;
            currentNode[ViewResolver.JoinLine(32780)] = 204;
            currentNode[ViewResolver.JoinLine(39021)] = 205;
            currentNode[ViewResolver.JoinLine(32725)] = 205;
            currentNode[ViewResolver.JoinLine(39046)] = 206;
            currentNode[ViewResolver.JoinLine(32738)] = 206;
            currentNode[ViewResolver.JoinLine(39069)] = 207;
            currentNode[ViewResolver.JoinLine(32761)] = 207;
            // Code 208 receives a single key, from 32013, which breaks the two-key pattern of the
            // codes around it.
            currentNode[ViewResolver.JoinLine(32013)] = 208;
            currentNode[ViewResolver.JoinLine(39084)] = 209;
            currentNode[ViewResolver.JoinLine(32793)] = 209;
            currentNode[ViewResolver.JoinLine(36869)] = 210;
            currentNode[ViewResolver.JoinLine(32861)] = 210;
            currentNode[ViewResolver.JoinLine(39105)] = 211;
            currentNode[ViewResolver.JoinLine(32806)] = 211;
            currentNode[ViewResolver.JoinLine(39126)] = 212;
            currentNode[ViewResolver.JoinLine(32819)] = 212;
            currentNode[ViewResolver.JoinLine(39147)] = 213;
            currentNode[ViewResolver.JoinLine(32874)] = 213;
            currentNode[ViewResolver.JoinLine(39168)] = 214;
            currentNode[ViewResolver.JoinLine(32842)] = 214;
            currentNode[ViewResolver.JoinLine(39193)] = 215;
            // The key from 31875 is assigned again here, so its final code is 215 rather than the
            // 152 given earlier.
            currentNode[ViewResolver.JoinLine(31875)] = 215;
            currentNode[ViewResolver.JoinLine(39218)] = 216;
            currentNode[ViewResolver.JoinLine(31695)] = 216;
            currentNode[ViewResolver.JoinLine(39243)] = 217;
            currentNode[ViewResolver.JoinLine(32955)] = 217;
            currentNode[ViewResolver.JoinLine(39272)] = 218;
            currentNode[ViewResolver.JoinLine(32900)] = 218;
            currentNode[ViewResolver.JoinLine(39301)] = 219;
            currentNode[ViewResolver.JoinLine(32913)] = 219;
            currentNode[ViewResolver.JoinLine(39330)] = 220;
            currentNode[ViewResolver.JoinLine(32936)] = 220;
            currentNode[ViewResolver.JoinLine(39355)] = 221;
            currentNode[ViewResolver.JoinLine(32968)] = 221;
            // The last pair sets 222, the largest code in the table. After this line the
            // dictionary is complete. It holds at most 337 keys, because the 342 assignments use
            // only 337 distinct arguments: 30276, 31778, 32020, 31757 and 31875 each appear twice.
            currentNode[ViewResolver.JoinLine(39382)] = 222;
            currentNode[ViewResolver.JoinLine(31920)] = 222;

        }
    }
}
