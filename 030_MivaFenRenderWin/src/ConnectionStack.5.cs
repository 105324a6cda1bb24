/*
 * Builds a fresh static lookup table in lastAddress that maps each string returned by
 * PathAttribute.UpdateGroup for a fixed integer argument to a small integer code. Codes run 0
 * through 94 and then 129 through 222, and most codes are reached from two different keys. The
 * method does no lookups itself; it only fills the table, so code that reads lastAddress needs it
 * to have run first or it finds whatever map was there before. The whole table is written in one
 * straight pass, so the order of the writes decides the final value wherever two writes land on
 * the same key.
 */
using System.Collections.Generic;
using MivaFen;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Resources;

namespace MivaFen.Render.Win
{
    internal partial class ConnectionStack : AddinToken
    {

    /// <summary>
    /// Takes no input, returns nothing, and works only through the static lastAddress field and
    /// calls to PathAttribute.UpdateGroup. Calling it again builds a new dictionary instead of
    /// adding to the old one, so repeat calls are idempotent in content. Any reference to the
    /// previous map that was taken before the call still points at the old instance.
    /// </summary>
    private static void PrintXmlFile()
    {
     // The new instance is stored in the field before any entry is written, so readers of
     // lastAddress see the entries appear one by one. If a call throws part way, the field is left
     // holding a partly filled map. A null key would do this, because Dictionary rejects null keys
     // with ArgumentNullException.
     lastAddress = new Dictionary<string, int>();
     // Writes go through the indexer rather than Add, so a key that is already present is
     // overwritten instead of raising ArgumentException. The first two codes each get one key: a
     // lookup of UpdateGroup(30069) gives 0 and UpdateGroup(30080) gives 1.
     lastAddress[PathAttribute.UpdateGroup(30069)] = 0;
     lastAddress[PathAttribute.UpdateGroup(30080)] = 1;
     // This is the first code with two keys. Both UpdateGroup(37171) and UpdateGroup(30093) map to
     // 2, so a caller that turns a code back into a key cannot count on a single answer.
     lastAddress[PathAttribute.UpdateGroup(37171)] = 2;
     lastAddress[PathAttribute.UpdateGroup(30093)] = 2;
     lastAddress[PathAttribute.UpdateGroup(30110)] = 3;
     lastAddress[PathAttribute.UpdateGroup(37190)] = 4;
     lastAddress[PathAttribute.UpdateGroup(30131)] = 4;
     // Codes 5 and 6 each have one key. Most codes below 32 follow the same run of one key per
     // code, with a second key only now and then, as at 2, 4, 7, 10 and 13.
     lastAddress[PathAttribute.UpdateGroup(30144)] = 5;
     lastAddress[PathAttribute.UpdateGroup(30159)] = 6;
     lastAddress[PathAttribute.UpdateGroup(37213)] = 7;
     lastAddress[PathAttribute.UpdateGroup(30954)] = 7;
     lastAddress[PathAttribute.UpdateGroup(30199)] = 8;
     lastAddress[PathAttribute.UpdateGroup(30218)] = 9;
     lastAddress[PathAttribute.UpdateGroup(37230)] = 10;
     lastAddress[PathAttribute.UpdateGroup(30239)] = 10;
     lastAddress[PathAttribute.UpdateGroup(30256)] = 11;
     lastAddress[PathAttribute.UpdateGroup(30265)] = 12;
     // The argument 30276 is written here with code 13. It is written again further down with 141,
     // and that later write is the one that stays if both calls give the same string. Code 13
     // still keeps the key from UpdateGroup(32002) either way.
     lastAddress[PathAttribute.UpdateGroup(32002)] = 13;
     lastAddress[PathAttribute.UpdateGroup(30276)] = 13;
     lastAddress[PathAttribute.UpdateGroup(30289)] = 14;
     lastAddress[PathAttribute.UpdateGroup(30302)] = 15;
     lastAddress[PathAttribute.UpdateGroup(30313)] = 16;
     lastAddress[PathAttribute.UpdateGroup(30322)] = 17;
     lastAddress[PathAttribute.UpdateGroup(30329)] = 18;
     lastAddress[PathAttribute.UpdateGroup(30336)] = 19;
     lastAddress[PathAttribute.UpdateGroup(30347)] = 20;
     lastAddress[PathAttribute.UpdateGroup(30356)] = 21;
     lastAddress[PathAttribute.UpdateGroup(30365)] = 22;
     lastAddress[PathAttribute.UpdateGroup(30372)] = 23;
     lastAddress[PathAttribute.UpdateGroup(30383)] = 24;
     lastAddress[PathAttribute.UpdateGroup(30394)] = 25;
     lastAddress[PathAttribute.UpdateGroup(30403)] = 26;
     lastAddress[PathAttribute.UpdateGroup(30414)] = 27;
     lastAddress[PathAttribute.UpdateGroup(30433)] = 28;
     lastAddress[PathAttribute.UpdateGroup(30442)] = 29;
     lastAddress[PathAttribute.UpdateGroup(30453)] = 30;
     lastAddress[PathAttribute.UpdateGroup(30468)] = 31;
     // From code 32 up to 90, nearly every code gets exactly two writes. The exceptions are 59,
     // which gets one key. A lookup for either key of a pair returns the same code, so
     // UpdateGroup(37255) and UpdateGroup(30485) both give 32.
     lastAddress[PathAttribute.UpdateGroup(37255)] = 32;
     lastAddress[PathAttribute.UpdateGroup(30485)] = 32;
     lastAddress[PathAttribute.UpdateGroup(37274)] = 33;
     lastAddress[PathAttribute.UpdateGroup(30490)] = 33;
     lastAddress[PathAttribute.UpdateGroup(37285)] = 34;
     lastAddress[PathAttribute.UpdateGroup(30493)] = 34;
     lastAddress[PathAttribute.UpdateGroup(37294)] = 35;
     lastAddress[PathAttribute.UpdateGroup(30496)] = 35;
     lastAddress[PathAttribute.UpdateGroup(36935)] = 36;
     lastAddress[PathAttribute.UpdateGroup(30499)] = 36;
     lastAddress[PathAttribute.UpdateGroup(37301)] = 37;
     lastAddress[PathAttribute.UpdateGroup(30502)] = 37;
     lastAddress[PathAttribute.UpdateGroup(37316)] = 38;
     lastAddress[PathAttribute.UpdateGroup(30505)] = 38;
     lastAddress[PathAttribute.UpdateGroup(37323)] = 39;
     lastAddress[PathAttribute.UpdateGroup(30508)] = 39;
     lastAddress[PathAttribute.UpdateGroup(37334)] = 40;
     lastAddress[PathAttribute.UpdateGroup(30511)] = 40;
     lastAddress[PathAttribute.UpdateGroup(37341)] = 41;
     lastAddress[PathAttribute.UpdateGroup(30514)] = 41;
     lastAddress[PathAttribute.UpdateGroup(37350)] = 42;
     lastAddress[PathAttribute.UpdateGroup(30517)] = 42;
     lastAddress[PathAttribute.UpdateGroup(37363)] = 43;
     lastAddress[PathAttribute.UpdateGroup(30520)] = 43;
     lastAddress[PathAttribute.UpdateGroup(37374)] = 44;
     lastAddress[PathAttribute.UpdateGroup(30523)] = 44;
     lastAddress[PathAttribute.UpdateGroup(37387)] = 45;
     lastAddress[PathAttribute.UpdateGroup(30526)] = 45;
     lastAddress[PathAttribute.UpdateGroup(37392)] = 46;
     lastAddress[PathAttribute.UpdateGroup(30529)] = 46;
     lastAddress[PathAttribute.UpdateGroup(37397)] = 47;
     lastAddress[PathAttribute.UpdateGroup(30532)] = 47;
     lastAddress[PathAttribute.UpdateGroup(37412)] = 48;
     lastAddress[PathAttribute.UpdateGroup(30535)] = 48;
     lastAddress[PathAttribute.UpdateGroup(37417)] = 49;
     lastAddress[PathAttribute.UpdateGroup(30538)] = 49;
     lastAddress[PathAttribute.UpdateGroup(37428)] = 50;
     lastAddress[PathAttribute.UpdateGroup(30541)] = 50;
     lastAddress[PathAttribute.UpdateGroup(37435)] = 51;
     lastAddress[PathAttribute.UpdateGroup(30544)] = 51;
     lastAddress[PathAttribute.UpdateGroup(37446)] = 52;
     lastAddress[PathAttribute.UpdateGroup(30547)] = 52;
     lastAddress[PathAttribute.UpdateGroup(37453)] = 53;
     lastAddress[PathAttribute.UpdateGroup(30550)] = 53;
     lastAddress[PathAttribute.UpdateGroup(37468)] = 54;
     lastAddress[PathAttribute.UpdateGroup(30553)] = 54;
     lastAddress[PathAttribute.UpdateGroup(36886)] = 55;
     lastAddress[PathAttribute.UpdateGroup(30556)] = 55;
     lastAddress[PathAttribute.UpdateGroup(37481)] = 56;
     lastAddress[PathAttribute.UpdateGroup(30559)] = 56;
     lastAddress[PathAttribute.UpdateGroup(37486)] = 57;
     lastAddress[PathAttribute.UpdateGroup(30562)] = 57;
     lastAddress[PathAttribute.UpdateGroup(37493)] = 58;
     lastAddress[PathAttribute.UpdateGroup(30565)] = 58;
     // Code 59 has only the key from UpdateGroup(30568), which breaks the two-key run around it.
     lastAddress[PathAttribute.UpdateGroup(30568)] = 59;
     lastAddress[PathAttribute.UpdateGroup(37502)] = 60;
     lastAddress[PathAttribute.UpdateGroup(30591)] = 60;
     lastAddress[PathAttribute.UpdateGroup(30610)] = 61;
     lastAddress[PathAttribute.UpdateGroup(37521)] = 62;
     lastAddress[PathAttribute.UpdateGroup(30635)] = 62;
     lastAddress[PathAttribute.UpdateGroup(30658)] = 63;
     lastAddress[PathAttribute.UpdateGroup(37548)] = 64;
     lastAddress[PathAttribute.UpdateGroup(31376)] = 64;
     lastAddress[PathAttribute.UpdateGroup(37567)] = 65;
     lastAddress[PathAttribute.UpdateGroup(30698)] = 65;
     lastAddress[PathAttribute.UpdateGroup(37578)] = 66;
     lastAddress[PathAttribute.UpdateGroup(30701)] = 66;
     lastAddress[PathAttribute.UpdateGroup(37587)] = 67;
     lastAddress[PathAttribute.UpdateGroup(30704)] = 67;
     lastAddress[PathAttribute.UpdateGroup(37594)] = 68;
     lastAddress[PathAttribute.UpdateGroup(28812)] = 68;
     lastAddress[PathAttribute.UpdateGroup(37605)] = 69;
     lastAddress[PathAttribute.UpdateGroup(30707)] = 69;
     lastAddress[PathAttribute.UpdateGroup(37620)] = 70;
     lastAddress[PathAttribute.UpdateGroup(30710)] = 70;
     lastAddress[PathAttribute.UpdateGroup(37627)] = 71;
     lastAddress[PathAttribute.UpdateGroup(29210)] = 71;
     lastAddress[PathAttribute.UpdateGroup(37638)] = 72;
     lastAddress[PathAttribute.UpdateGroup(30713)] = 72;
     lastAddress[PathAttribute.UpdateGroup(37645)] = 73;
     lastAddress[PathAttribute.UpdateGroup(30716)] = 73;
     lastAddress[PathAttribute.UpdateGroup(37654)] = 74;
     lastAddress[PathAttribute.UpdateGroup(30719)] = 74;
     lastAddress[PathAttribute.UpdateGroup(37663)] = 75;
     lastAddress[PathAttribute.UpdateGroup(30722)] = 75;
     lastAddress[PathAttribute.UpdateGroup(37674)] = 76;
     lastAddress[PathAttribute.UpdateGroup(30725)] = 76;
     // Argument 31778 gets code 77 here but is written again later with 149. After the method
     // returns, that key reads 149 if both calls give the same string, and code 77 is reached only
     // through UpdateGroup(30728).
     lastAddress[PathAttribute.UpdateGroup(31778)] = 77;
     lastAddress[PathAttribute.UpdateGroup(30728)] = 77;
     lastAddress[PathAttribute.UpdateGroup(37687)] = 78;
     lastAddress[PathAttribute.UpdateGroup(30731)] = 78;
     lastAddress[PathAttribute.UpdateGroup(37692)] = 79;
     lastAddress[PathAttribute.UpdateGroup(30734)] = 79;
     lastAddress[PathAttribute.UpdateGroup(36864)] = 80;
     lastAddress[PathAttribute.UpdateGroup(30737)] = 80;
     lastAddress[PathAttribute.UpdateGroup(37707)] = 81;
     lastAddress[PathAttribute.UpdateGroup(30740)] = 81;
     lastAddress[PathAttribute.UpdateGroup(37718)] = 82;
     lastAddress[PathAttribute.UpdateGroup(30743)] = 82;
     lastAddress[PathAttribute.UpdateGroup(37725)] = 83;
     lastAddress[PathAttribute.UpdateGroup(30746)] = 83;
     lastAddress[PathAttribute.UpdateGroup(37736)] = 84;
     lastAddress[PathAttribute.UpdateGroup(30749)] = 84;
     lastAddress[PathAttribute.UpdateGroup(37743)] = 85;
     lastAddress[PathAttribute.UpdateGroup(30752)] = 85;
     lastAddress[PathAttribute.UpdateGroup(37758)] = 86;
     lastAddress[PathAttribute.UpdateGroup(30755)] = 86;
     lastAddress[PathAttribute.UpdateGroup(37771)] = 87;
     lastAddress[PathAttribute.UpdateGroup(30758)] = 87;
     lastAddress[PathAttribute.UpdateGroup(37782)] = 88;
     lastAddress[PathAttribute.UpdateGroup(30761)] = 88;
     lastAddress[PathAttribute.UpdateGroup(37787)] = 89;
     lastAddress[PathAttribute.UpdateGroup(30764)] = 89;
     lastAddress[PathAttribute.UpdateGroup(37794)] = 90;
     lastAddress[PathAttribute.UpdateGroup(30767)] = 90;
     // Codes 91, 92 and 93 each have a single key. They close the lower block, which ends at 94 on
     // the next pair.
     lastAddress[PathAttribute.UpdateGroup(30770)] = 91;
     lastAddress[PathAttribute.UpdateGroup(30789)] = 92;
     lastAddress[PathAttribute.UpdateGroup(30796)] = 93;
     lastAddress[PathAttribute.UpdateGroup(37803)] = 94;
     lastAddress[PathAttribute.UpdateGroup(30817)] = 94;
     // The codes jump here from 94 to 129, so no value from 95 to 128 is ever stored. Code that
     // checks a result against a range has to allow for this gap. For example, a value of 100
     // cannot come from this table.
     lastAddress[PathAttribute.UpdateGroup(37818)] = 129;
     lastAddress[PathAttribute.UpdateGroup(30838)] = 129;
     lastAddress[PathAttribute.UpdateGroup(37835)] = 130;
     lastAddress[PathAttribute.UpdateGroup(30859)] = 130;
     lastAddress[PathAttribute.UpdateGroup(36763)] = 131;
     lastAddress[PathAttribute.UpdateGroup(30868)] = 131;
     lastAddress[PathAttribute.UpdateGroup(30885)] = 132;
     lastAddress[PathAttribute.UpdateGroup(30937)] = 132;
     lastAddress[PathAttribute.UpdateGroup(36746)] = 133;
     lastAddress[PathAttribute.UpdateGroup(30902)] = 133;
     lastAddress[PathAttribute.UpdateGroup(30909)] = 134;
     lastAddress[PathAttribute.UpdateGroup(31888)] = 134;
     lastAddress[PathAttribute.UpdateGroup(37848)] = 135;
     lastAddress[PathAttribute.UpdateGroup(30922)] = 135;
     lastAddress[PathAttribute.UpdateGroup(37857)] = 136;
     lastAddress[PathAttribute.UpdateGroup(31473)] = 136;
     lastAddress[PathAttribute.UpdateGroup(37872)] = 137;
     lastAddress[PathAttribute.UpdateGroup(32064)] = 137;
     lastAddress[PathAttribute.UpdateGroup(37883)] = 138;
     lastAddress[PathAttribute.UpdateGroup(31581)] = 138;
     lastAddress[PathAttribute.UpdateGroup(37894)] = 139;
     lastAddress[PathAttribute.UpdateGroup(31002)] = 139;
     lastAddress[PathAttribute.UpdateGroup(37913)] = 140;
     // Argument 31757 is first given 140 here. The later write for the same argument sets 184, so
     // code 140 keeps only the key from UpdateGroup(37913) when those strings match.
     lastAddress[PathAttribute.UpdateGroup(31757)] = 140;
     lastAddress[PathAttribute.UpdateGroup(37932)] = 141;
     // This is the second write for argument 30276, replacing the 13 set earlier with 141 under
     // the indexer's last-write-wins rule. Across the 342 writes, five arguments appear twice
     // (30276, 31778, 32020, 31757 and 31875), so at most 337 distinct keys remain.
     lastAddress[PathAttribute.UpdateGroup(30276)] = 141;
     lastAddress[PathAttribute.UpdateGroup(37947)] = 142;
     lastAddress[PathAttribute.UpdateGroup(31981)] = 142;
     lastAddress[PathAttribute.UpdateGroup(37968)] = 143;
     lastAddress[PathAttribute.UpdateGroup(31430)] = 143;
     // Codes 144 and 145 each have one key, from 31907 and 31824, with no second write for either.
     lastAddress[PathAttribute.UpdateGroup(31907)] = 144;
     lastAddress[PathAttribute.UpdateGroup(31824)] = 145;
     lastAddress[PathAttribute.UpdateGroup(37987)] = 146;
     lastAddress[PathAttribute.UpdateGroup(31958)] = 146;
     lastAddress[PathAttribute.UpdateGroup(36782)] = 147;
     lastAddress[PathAttribute.UpdateGroup(32037)] = 147;
     // Argument 32020 gets 148 here and is later set to 183. Code 148 can then still be reached
     // through UpdateGroup(31387), written on the next line.
     lastAddress[PathAttribute.UpdateGroup(32020)] = 148;
     lastAddress[PathAttribute.UpdateGroup(31387)] = 148;
     lastAddress[PathAttribute.UpdateGroup(38000)] = 149;
     // This second write for 31778 replaces 77 with 149. Every code from 0 to 94 still has at
     // least one key after the overwrites, because each overwritten code also had another key.
     lastAddress[PathAttribute.UpdateGroup(31778)] = 149;
     lastAddress[PathAttribute.UpdateGroup(36807)] = 150;
     lastAddress[PathAttribute.UpdateGroup(31169)] = 150;
     lastAddress[PathAttribute.UpdateGroup(31188)] = 151;
     lastAddress[PathAttribute.UpdateGroup(31140)] = 151;
     // Argument 31875 gets 152 here and is later set to 215. Code 152 keeps UpdateGroup(31499) as
     // its other key.
     lastAddress[PathAttribute.UpdateGroup(31875)] = 152;
     lastAddress[PathAttribute.UpdateGroup(31499)] = 152;
     lastAddress[PathAttribute.UpdateGroup(36729)] = 153;
     lastAddress[PathAttribute.UpdateGroup(31734)] = 153;
     lastAddress[PathAttribute.UpdateGroup(38025)] = 154;
     lastAddress[PathAttribute.UpdateGroup(31635)] = 154;
     lastAddress[PathAttribute.UpdateGroup(36912)] = 155;
     lastAddress[PathAttribute.UpdateGroup(31282)] = 155;
     lastAddress[PathAttribute.UpdateGroup(31311)] = 156;
     lastAddress[PathAttribute.UpdateGroup(31854)] = 156;
     lastAddress[PathAttribute.UpdateGroup(38048)] = 157;
     lastAddress[PathAttribute.UpdateGroup(31809)] = 157;
     lastAddress[PathAttribute.UpdateGroup(38071)] = 158;
     lastAddress[PathAttribute.UpdateGroup(31931)] = 158;
     lastAddress[PathAttribute.UpdateGroup(38096)] = 159;
     lastAddress[PathAttribute.UpdateGroup(31351)] = 159;
     lastAddress[PathAttribute.UpdateGroup(38125)] = 160;
     lastAddress[PathAttribute.UpdateGroup(32138)] = 160;
     lastAddress[PathAttribute.UpdateGroup(38136)] = 161;
     lastAddress[PathAttribute.UpdateGroup(32083)] = 161;
     lastAddress[PathAttribute.UpdateGroup(38153)] = 162;
     lastAddress[PathAttribute.UpdateGroup(32096)] = 162;
     lastAddress[PathAttribute.UpdateGroup(38170)] = 163;
     lastAddress[PathAttribute.UpdateGroup(32162)] = 163;
     lastAddress[PathAttribute.UpdateGroup(38193)] = 164;
     lastAddress[PathAttribute.UpdateGroup(32119)] = 164;
     lastAddress[PathAttribute.UpdateGroup(38222)] = 165;
     lastAddress[PathAttribute.UpdateGroup(32151)] = 165;
     lastAddress[PathAttribute.UpdateGroup(38243)] = 166;
     lastAddress[PathAttribute.UpdateGroup(31576)] = 166;
     lastAddress[PathAttribute.UpdateGroup(38260)] = 167;
     lastAddress[PathAttribute.UpdateGroup(32175)] = 167;
     lastAddress[PathAttribute.UpdateGroup(38285)] = 168;
     lastAddress[PathAttribute.UpdateGroup(32247)] = 168;
     lastAddress[PathAttribute.UpdateGroup(38296)] = 169;
     lastAddress[PathAttribute.UpdateGroup(32192)] = 169;
     lastAddress[PathAttribute.UpdateGroup(38325)] = 170;
     lastAddress[PathAttribute.UpdateGroup(32205)] = 170;
     lastAddress[PathAttribute.UpdateGroup(38354)] = 171;
     lastAddress[PathAttribute.UpdateGroup(32228)] = 171;
     lastAddress[PathAttribute.UpdateGroup(38373)] = 172;
     lastAddress[PathAttribute.UpdateGroup(32315)] = 172;
     lastAddress[PathAttribute.UpdateGroup(38398)] = 173;
     lastAddress[PathAttribute.UpdateGroup(32260)] = 173;
     lastAddress[PathAttribute.UpdateGroup(38423)] = 174;
     lastAddress[PathAttribute.UpdateGroup(32273)] = 174;
     lastAddress[PathAttribute.UpdateGroup(38438)] = 175;
     lastAddress[PathAttribute.UpdateGroup(32296)] = 175;
     lastAddress[PathAttribute.UpdateGroup(38459)] = 176;
     lastAddress[PathAttribute.UpdateGroup(31802)] = 176;
     lastAddress[PathAttribute.UpdateGroup(38470)] = 177;
     lastAddress[PathAttribute.UpdateGroup(32328)] = 177;
     lastAddress[PathAttribute.UpdateGroup(38487)] = 178;
     lastAddress[PathAttribute.UpdateGroup(32396)] = 178;
     lastAddress[PathAttribute.UpdateGroup(38514)] = 179;
     lastAddress[PathAttribute.UpdateGroup(32341)] = 179;
     lastAddress[PathAttribute.UpdateGroup(38543)] = 180;
     lastAddress[PathAttribute.UpdateGroup(32354)] = 180;
     lastAddress[PathAttribute.UpdateGroup(36849)] = 181;
     lastAddress[PathAttribute.UpdateGroup(32409)] = 181;
     lastAddress[PathAttribute.UpdateGroup(36897)] = 182;
     lastAddress[PathAttribute.UpdateGroup(32377)] = 182;
     lastAddress[PathAttribute.UpdateGroup(38572)] = 183;
     // This second write for 32020 sets 183, so a lookup of that key after the method returns
     // gives 183, not 148.
     lastAddress[PathAttribute.UpdateGroup(32020)] = 183;
     // This second write for 31757 moves that key from 140 to 184. Together with the next line it
     // gives code 184 two keys.
     lastAddress[PathAttribute.UpdateGroup(31757)] = 184;
     lastAddress[PathAttribute.UpdateGroup(31617)] = 184;
     lastAddress[PathAttribute.UpdateGroup(38587)] = 185;
     lastAddress[PathAttribute.UpdateGroup(32490)] = 185;
     lastAddress[PathAttribute.UpdateGroup(38608)] = 186;
     lastAddress[PathAttribute.UpdateGroup(32435)] = 186;
     lastAddress[PathAttribute.UpdateGroup(38627)] = 187;
     lastAddress[PathAttribute.UpdateGroup(32448)] = 187;
     lastAddress[PathAttribute.UpdateGroup(38652)] = 188;
     lastAddress[PathAttribute.UpdateGroup(32471)] = 188;
     lastAddress[PathAttribute.UpdateGroup(38677)] = 189;
     lastAddress[PathAttribute.UpdateGroup(32503)] = 189;
     lastAddress[PathAttribute.UpdateGroup(38698)] = 190;
     lastAddress[PathAttribute.UpdateGroup(31843)] = 190;
     lastAddress[PathAttribute.UpdateGroup(38725)] = 191;
     lastAddress[PathAttribute.UpdateGroup(31713)] = 191;
     lastAddress[PathAttribute.UpdateGroup(36979)] = 192;
     lastAddress[PathAttribute.UpdateGroup(32603)] = 192;
     lastAddress[PathAttribute.UpdateGroup(38750)] = 193;
     lastAddress[PathAttribute.UpdateGroup(32548)] = 193;
     lastAddress[PathAttribute.UpdateGroup(38769)] = 194;
     lastAddress[PathAttribute.UpdateGroup(32561)] = 194;
     lastAddress[PathAttribute.UpdateGroup(38794)] = 195;
     lastAddress[PathAttribute.UpdateGroup(32627)] = 195;
     lastAddress[PathAttribute.UpdateGroup(38821)] = 196;
     lastAddress[PathAttribute.UpdateGroup(32584)] = 196;
     lastAddress[PathAttribute.UpdateGroup(36830)] = 197;
     lastAddress[PathAttribute.UpdateGroup(32616)] = 197;
     lastAddress[PathAttribute.UpdateGroup(38848)] = 198;
     lastAddress[PathAttribute.UpdateGroup(31660)] = 198;
     lastAddress[PathAttribute.UpdateGroup(38871)] = 199;
     lastAddress[PathAttribute.UpdateGroup(32640)] = 199;
     lastAddress[PathAttribute.UpdateGroup(38894)] = 200;
     lastAddress[PathAttribute.UpdateGroup(32712)] = 200;
     lastAddress[PathAttribute.UpdateGroup(38917)] = 201;
     lastAddress[PathAttribute.UpdateGroup(32657)] = 201;
     lastAddress[PathAttribute.UpdateGroup(38944)] = 202;
     lastAddress[PathAttribute.UpdateGroup(32670)] = 202;
     lastAddress[PathAttribute.UpdateGroup(38971)] = 203;
     lastAddress[PathAttribute.UpdateGroup(32693)] = 203;
     lastAddress[PathAttribute.UpdateGroup(38998)] = 204;
     lastAddress[PathAttribute.UpdateGroup(32780)] = 204;
     lastAddress[PathAttribute.UpdateGroup(39021)] = 205;
     lastAddress[PathAttribute.UpdateGroup(32725)] = 205;
     lastAddress[PathAttribute.UpdateGroup(39046)] = 206;
     lastAddress[PathAttribute.UpdateGroup(32738)] = 206;
     lastAddress[PathAttribute.UpdateGroup(39069)] = 207;
     lastAddress[PathAttribute.UpdateGroup(32761)] = 207;
     // Code 208 has only the key from UpdateGroup(32013). It is the only single-key code between
     // 146 and 222.
     lastAddress[PathAttribute.UpdateGroup(32013)] = 208;
     lastAddress[PathAttribute.UpdateGroup(39084)] = 209;
     lastAddress[PathAttribute.UpdateGroup(32793)] = 209;
     lastAddress[PathAttribute.UpdateGroup(36869)] = 210;
     lastAddress[PathAttribute.UpdateGroup(32861)] = 210;
     lastAddress[PathAttribute.UpdateGroup(39105)] = 211;
     lastAddress[PathAttribute.UpdateGroup(32806)] = 211;
     lastAddress[PathAttribute.UpdateGroup(39126)] = 212;
     lastAddress[PathAttribute.UpdateGroup(32819)] = 212;
     lastAddress[PathAttribute.UpdateGroup(39147)] = 213;
     lastAddress[PathAttribute.UpdateGroup(32874)] = 213;
     lastAddress[PathAttribute.UpdateGroup(39168)] = 214;
     lastAddress[PathAttribute.UpdateGroup(32842)] = 214;
     lastAddress[PathAttribute.UpdateGroup(39193)] = 215;
     // This second write for 31875 replaces 152 with 215. Code 215 now has this key and the one
     // from UpdateGroup(39193).
     lastAddress[PathAttribute.UpdateGroup(31875)] = 215;
     lastAddress[PathAttribute.UpdateGroup(39218)] = 216;
     lastAddress[PathAttribute.UpdateGroup(31695)] = 216;
     lastAddress[PathAttribute.UpdateGroup(39243)] = 217;
     lastAddress[PathAttribute.UpdateGroup(32955)] = 217;
     lastAddress[PathAttribute.UpdateGroup(39272)] = 218;
     lastAddress[PathAttribute.UpdateGroup(32900)] = 218;
     lastAddress[PathAttribute.UpdateGroup(39301)] = 219;
     lastAddress[PathAttribute.UpdateGroup(32913)] = 219;
     lastAddress[PathAttribute.UpdateGroup(39330)] = 220;
     lastAddress[PathAttribute.UpdateGroup(32936)] = 220;
     lastAddress[PathAttribute.UpdateGroup(39355)] = 221;
     lastAddress[PathAttribute.UpdateGroup(32968)] = 221;
     // Code 222 is the highest value stored. With the gap from 95 to 128, the table holds 189
     // distinct codes in all: 95 in the low block and 94 in the high block.
     lastAddress[PathAttribute.UpdateGroup(39382)] = 222;
     // The last write, with no further overwrite of UpdateGroup(31920), so its value of 222 stands
     // as written.
     lastAddress[PathAttribute.UpdateGroup(31920)] = 222;
    }
}
}
