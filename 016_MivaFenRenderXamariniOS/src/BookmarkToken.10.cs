/*
 * Fills a static lookup table from strings to small integer codes, taking each key string from
 * PageSerializer.UpdateCommand called with a numeric argument. OrderServer builds the whole table
 * in one pass and assigns a fresh Dictionary to rootValues before storing any entry, so the table
 * is complete only after the method returns. Most codes are reached from two different keys and
 * some from only one. The codes run from 0 to 94 and then from 129 to 222. Entries are set through
 * the indexer, so the order of the assignments decides the final value of any key that is produced
 * more than once.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.iOS
{
    internal partial class BookmarkToken : PluginInvoker
    {
        /// <summary>
        /// Rebuilds rootValues from scratch. The dictionary the field held before is replaced, not
        /// merged, so calling this again discards any entries added to the old table since the last
        /// call. The method takes no input and returns nothing; its only effect is the new table,
        /// and every key string comes from a PageSerializer.UpdateCommand call made here while the
        /// table is built.
        /// </summary>
        private static void OrderServer()
        {
            // The new dictionary uses the default comparer, which for string keys is ordinal and
            // case-sensitive, so a key matches only when UpdateCommand yields exactly the same
            // characters. The field is assigned first, so the indexer writes below land in this
            // new table and not in the previous one.
            rootValues = new Dictionary<string, int>();
            // Entries go through the indexer rather than Add. A key that is already present is
            // overwritten instead of raising ArgumentException, so a repeated key never stops the
            // build, but the last write for that key is the one that stays. Code 0 has only this
            // one key.
            rootValues[PageSerializer.UpdateCommand(30922)] = 0;
            rootValues[PageSerializer.UpdateCommand(30933)] = 1;
            // Codes 2, 4, 7, 10 and 13 each get two keys on adjacent lines. A lookup with either
            // string returns the same integer, so the table cannot be inverted to tell which of
            // the two keys was used.
            rootValues[PageSerializer.UpdateCommand(38024)] = 2;
            // The order of the lines matters only where the same string is produced twice.
            // Otherwise each assignment is independent of the others, and any order gives the same
            // table.
            rootValues[PageSerializer.UpdateCommand(30946)] = 2;
            rootValues[PageSerializer.UpdateCommand(30963)] = 3;
            rootValues[PageSerializer.UpdateCommand(38043)] = 4;
            rootValues[PageSerializer.UpdateCommand(30984)] = 4;
            rootValues[PageSerializer.UpdateCommand(30997)] = 5;
            rootValues[PageSerializer.UpdateCommand(31012)] = 6;
            rootValues[PageSerializer.UpdateCommand(38066)] = 7;
            rootValues[PageSerializer.UpdateCommand(31807)] = 7;
            rootValues[PageSerializer.UpdateCommand(31052)] = 8;
            rootValues[PageSerializer.UpdateCommand(31071)] = 9;
            rootValues[PageSerializer.UpdateCommand(38083)] = 10;
            rootValues[PageSerializer.UpdateCommand(31092)] = 10;
            rootValues[PageSerializer.UpdateCommand(31109)] = 11;
            rootValues[PageSerializer.UpdateCommand(31118)] = 12;
            rootValues[PageSerializer.UpdateCommand(32855)] = 13;
            rootValues[PageSerializer.UpdateCommand(31129)] = 13;
            // From code 14 through code 31, each code has exactly one key, one line per code in
            // rising order. A new line using one of these codes would add a second key for it; it
            // would not shift the codes that follow.
            rootValues[PageSerializer.UpdateCommand(31142)] = 14;
            rootValues[PageSerializer.UpdateCommand(31155)] = 15;
            rootValues[PageSerializer.UpdateCommand(31166)] = 16;
            rootValues[PageSerializer.UpdateCommand(31175)] = 17;
            rootValues[PageSerializer.UpdateCommand(31182)] = 18;
            rootValues[PageSerializer.UpdateCommand(31189)] = 19;
            // Worked example: looking up the string returned by UpdateCommand(31200) yields 20. A
            // string that is not assigned anywhere in this method is simply absent from the table.
            rootValues[PageSerializer.UpdateCommand(31200)] = 20;
            rootValues[PageSerializer.UpdateCommand(31209)] = 21;
            rootValues[PageSerializer.UpdateCommand(31218)] = 22;
            rootValues[PageSerializer.UpdateCommand(31225)] = 23;
            rootValues[PageSerializer.UpdateCommand(31236)] = 24;
            rootValues[PageSerializer.UpdateCommand(31247)] = 25;
            rootValues[PageSerializer.UpdateCommand(31256)] = 26;
            rootValues[PageSerializer.UpdateCommand(31267)] = 27;
            rootValues[PageSerializer.UpdateCommand(31286)] = 28;
            rootValues[PageSerializer.UpdateCommand(31295)] = 29;
            rootValues[PageSerializer.UpdateCommand(31306)] = 30;
            rootValues[PageSerializer.UpdateCommand(31321)] = 31;
            // From code 32 through code 58, every code has two keys, and each pair sits on
            // adjacent lines.
            rootValues[PageSerializer.UpdateCommand(38108)] = 32;
            rootValues[PageSerializer.UpdateCommand(31338)] = 32;
            rootValues[PageSerializer.UpdateCommand(38127)] = 33;
            rootValues[PageSerializer.UpdateCommand(31343)] = 33;
            rootValues[PageSerializer.UpdateCommand(38138)] = 34;
            rootValues[PageSerializer.UpdateCommand(31346)] = 34;
            rootValues[PageSerializer.UpdateCommand(38147)] = 35;
            rootValues[PageSerializer.UpdateCommand(31349)] = 35;
            rootValues[PageSerializer.UpdateCommand(37788)] = 36;
            rootValues[PageSerializer.UpdateCommand(31352)] = 36;
            rootValues[PageSerializer.UpdateCommand(38154)] = 37;
            rootValues[PageSerializer.UpdateCommand(31355)] = 37;
            rootValues[PageSerializer.UpdateCommand(38169)] = 38;
            rootValues[PageSerializer.UpdateCommand(31358)] = 38;
            rootValues[PageSerializer.UpdateCommand(38176)] = 39;
            rootValues[PageSerializer.UpdateCommand(31361)] = 39;
            rootValues[PageSerializer.UpdateCommand(38187)] = 40;
            rootValues[PageSerializer.UpdateCommand(166)] = 40;
            rootValues[PageSerializer.UpdateCommand(38194)] = 41;
            rootValues[PageSerializer.UpdateCommand(31364)] = 41;
            rootValues[PageSerializer.UpdateCommand(38203)] = 42;
            rootValues[PageSerializer.UpdateCommand(31367)] = 42;
            rootValues[PageSerializer.UpdateCommand(38216)] = 43;
            rootValues[PageSerializer.UpdateCommand(31370)] = 43;
            rootValues[PageSerializer.UpdateCommand(38227)] = 44;
            rootValues[PageSerializer.UpdateCommand(31373)] = 44;
            rootValues[PageSerializer.UpdateCommand(38240)] = 45;
            rootValues[PageSerializer.UpdateCommand(31376)] = 45;
            rootValues[PageSerializer.UpdateCommand(38245)] = 46;
            rootValues[PageSerializer.UpdateCommand(31379)] = 46;
            rootValues[PageSerializer.UpdateCommand(38250)] = 47;
            rootValues[PageSerializer.UpdateCommand(31382)] = 47;
            rootValues[PageSerializer.UpdateCommand(38265)] = 48;
            rootValues[PageSerializer.UpdateCommand(31385)] = 48;
            rootValues[PageSerializer.UpdateCommand(38270)] = 49;
            rootValues[PageSerializer.UpdateCommand(31388)] = 49;
            rootValues[PageSerializer.UpdateCommand(38281)] = 50;
            rootValues[PageSerializer.UpdateCommand(31391)] = 50;
            rootValues[PageSerializer.UpdateCommand(38288)] = 51;
            rootValues[PageSerializer.UpdateCommand(31394)] = 51;
            rootValues[PageSerializer.UpdateCommand(38299)] = 52;
            rootValues[PageSerializer.UpdateCommand(31397)] = 52;
            rootValues[PageSerializer.UpdateCommand(38306)] = 53;
            rootValues[PageSerializer.UpdateCommand(31400)] = 53;
            rootValues[PageSerializer.UpdateCommand(38321)] = 54;
            rootValues[PageSerializer.UpdateCommand(163)] = 54;
            rootValues[PageSerializer.UpdateCommand(37739)] = 55;
            rootValues[PageSerializer.UpdateCommand(31403)] = 55;
            rootValues[PageSerializer.UpdateCommand(38334)] = 56;
            rootValues[PageSerializer.UpdateCommand(31406)] = 56;
            rootValues[PageSerializer.UpdateCommand(38339)] = 57;
            rootValues[PageSerializer.UpdateCommand(31409)] = 57;
            rootValues[PageSerializer.UpdateCommand(38346)] = 58;
            rootValues[PageSerializer.UpdateCommand(31412)] = 58;
            // Code 59 has a single key and breaks the run of pairs. Codes 61 and 63 below are also
            // single, while 60, 62 and every code from 64 to 90 have two keys.
            rootValues[PageSerializer.UpdateCommand(31415)] = 59;
            rootValues[PageSerializer.UpdateCommand(38355)] = 60;
            rootValues[PageSerializer.UpdateCommand(31438)] = 60;
            rootValues[PageSerializer.UpdateCommand(31457)] = 61;
            rootValues[PageSerializer.UpdateCommand(38374)] = 62;
            rootValues[PageSerializer.UpdateCommand(31482)] = 62;
            rootValues[PageSerializer.UpdateCommand(31505)] = 63;
            // Codes 64 through 90 all have two keys, each pair on adjacent lines, 54 lines for 27
            // codes.
            rootValues[PageSerializer.UpdateCommand(38401)] = 64;
            rootValues[PageSerializer.UpdateCommand(32229)] = 64;
            rootValues[PageSerializer.UpdateCommand(38420)] = 65;
            rootValues[PageSerializer.UpdateCommand(31545)] = 65;
            rootValues[PageSerializer.UpdateCommand(38431)] = 66;
            rootValues[PageSerializer.UpdateCommand(31548)] = 66;
            rootValues[PageSerializer.UpdateCommand(38440)] = 67;
            rootValues[PageSerializer.UpdateCommand(31551)] = 67;
            rootValues[PageSerializer.UpdateCommand(38447)] = 68;
            rootValues[PageSerializer.UpdateCommand(31554)] = 68;
            rootValues[PageSerializer.UpdateCommand(38458)] = 69;
            rootValues[PageSerializer.UpdateCommand(31557)] = 69;
            rootValues[PageSerializer.UpdateCommand(38473)] = 70;
            rootValues[PageSerializer.UpdateCommand(31560)] = 70;
            rootValues[PageSerializer.UpdateCommand(38480)] = 71;
            rootValues[PageSerializer.UpdateCommand(31563)] = 71;
            rootValues[PageSerializer.UpdateCommand(38491)] = 72;
            rootValues[PageSerializer.UpdateCommand(31566)] = 72;
            rootValues[PageSerializer.UpdateCommand(38498)] = 73;
            rootValues[PageSerializer.UpdateCommand(31569)] = 73;
            rootValues[PageSerializer.UpdateCommand(38507)] = 74;
            rootValues[PageSerializer.UpdateCommand(31572)] = 74;
            rootValues[PageSerializer.UpdateCommand(38516)] = 75;
            rootValues[PageSerializer.UpdateCommand(31575)] = 75;
            rootValues[PageSerializer.UpdateCommand(38527)] = 76;
            rootValues[PageSerializer.UpdateCommand(31578)] = 76;
            // Argument 32631 is passed again further down, for code 149. If UpdateCommand gives
            // the same string for the same argument, that later write replaces 77. This key then
            // ends at 149, and code 77 keeps only the key on the next line.
            rootValues[PageSerializer.UpdateCommand(32631)] = 77;
            rootValues[PageSerializer.UpdateCommand(31581)] = 77;
            rootValues[PageSerializer.UpdateCommand(38540)] = 78;
            rootValues[PageSerializer.UpdateCommand(31584)] = 78;
            rootValues[PageSerializer.UpdateCommand(38545)] = 79;
            rootValues[PageSerializer.UpdateCommand(31587)] = 79;
            rootValues[PageSerializer.UpdateCommand(37717)] = 80;
            rootValues[PageSerializer.UpdateCommand(31590)] = 80;
            rootValues[PageSerializer.UpdateCommand(38560)] = 81;
            rootValues[PageSerializer.UpdateCommand(31593)] = 81;
            rootValues[PageSerializer.UpdateCommand(38571)] = 82;
            rootValues[PageSerializer.UpdateCommand(31596)] = 82;
            rootValues[PageSerializer.UpdateCommand(38578)] = 83;
            rootValues[PageSerializer.UpdateCommand(31599)] = 83;
            rootValues[PageSerializer.UpdateCommand(38589)] = 84;
            rootValues[PageSerializer.UpdateCommand(31602)] = 84;
            rootValues[PageSerializer.UpdateCommand(38596)] = 85;
            rootValues[PageSerializer.UpdateCommand(31605)] = 85;
            rootValues[PageSerializer.UpdateCommand(38611)] = 86;
            rootValues[PageSerializer.UpdateCommand(31608)] = 86;
            rootValues[PageSerializer.UpdateCommand(38624)] = 87;
            rootValues[PageSerializer.UpdateCommand(31611)] = 87;
            rootValues[PageSerializer.UpdateCommand(38635)] = 88;
            rootValues[PageSerializer.UpdateCommand(31614)] = 88;
            rootValues[PageSerializer.UpdateCommand(38640)] = 89;
            rootValues[PageSerializer.UpdateCommand(31617)] = 89;
            rootValues[PageSerializer.UpdateCommand(38647)] = 90;
            rootValues[PageSerializer.UpdateCommand(31620)] = 90;
            // Codes 91, 92 and 93 have one key each.
            rootValues[PageSerializer.UpdateCommand(31623)] = 91;
            rootValues[PageSerializer.UpdateCommand(31642)] = 92;
            rootValues[PageSerializer.UpdateCommand(31649)] = 93;
            // Code 94 is the last value in the lower block. The next assignment jumps to 129, so
            // no key here is ever given a value from 95 to 128.
            rootValues[PageSerializer.UpdateCommand(38656)] = 94;
            rootValues[PageSerializer.UpdateCommand(31670)] = 94;
            // The upper block starts at 129. Apart from 144, 145 and 208, it has two keys per code
            // up to 222. For example, the strings from UpdateCommand(38671) and
            // UpdateCommand(31691) both map to 129.
            rootValues[PageSerializer.UpdateCommand(38671)] = 129;
            rootValues[PageSerializer.UpdateCommand(31691)] = 129;
            rootValues[PageSerializer.UpdateCommand(38688)] = 130;
            rootValues[PageSerializer.UpdateCommand(31712)] = 130;
            rootValues[PageSerializer.UpdateCommand(37616)] = 131;
            rootValues[PageSerializer.UpdateCommand(31721)] = 131;
            rootValues[PageSerializer.UpdateCommand(31738)] = 132;
            rootValues[PageSerializer.UpdateCommand(31790)] = 132;
            rootValues[PageSerializer.UpdateCommand(37599)] = 133;
            rootValues[PageSerializer.UpdateCommand(31755)] = 133;
            rootValues[PageSerializer.UpdateCommand(31762)] = 134;
            rootValues[PageSerializer.UpdateCommand(32741)] = 134;
            rootValues[PageSerializer.UpdateCommand(38701)] = 135;
            rootValues[PageSerializer.UpdateCommand(31775)] = 135;
            rootValues[PageSerializer.UpdateCommand(38710)] = 136;
            rootValues[PageSerializer.UpdateCommand(32326)] = 136;
            rootValues[PageSerializer.UpdateCommand(38725)] = 137;
            rootValues[PageSerializer.UpdateCommand(32917)] = 137;
            rootValues[PageSerializer.UpdateCommand(38736)] = 138;
            rootValues[PageSerializer.UpdateCommand(32434)] = 138;
            rootValues[PageSerializer.UpdateCommand(38747)] = 139;
            rootValues[PageSerializer.UpdateCommand(31855)] = 139;
            rootValues[PageSerializer.UpdateCommand(38766)] = 140;
            // Argument 32610 is used again later, for code 184. By the same last-write rule, and
            // assuming equal arguments give equal strings, this key ends at 184, and code 140
            // stays reachable only through the key on the line above.
            rootValues[PageSerializer.UpdateCommand(32610)] = 140;
            rootValues[PageSerializer.UpdateCommand(38785)] = 141;
            // Argument 31129 was already used for code 13 near the top. If UpdateCommand returns
            // equal strings for equal arguments, this write changes that key's value from 13 to
            // 141. In the final table, code 13 is then reachable only through the other key paired
            // with it.
            rootValues[PageSerializer.UpdateCommand(31129)] = 141;
            rootValues[PageSerializer.UpdateCommand(38800)] = 142;
            rootValues[PageSerializer.UpdateCommand(32834)] = 142;
            rootValues[PageSerializer.UpdateCommand(38821)] = 143;
            rootValues[PageSerializer.UpdateCommand(32283)] = 143;
            // Codes 144 and 145 have one key each and sit between paired codes.
            rootValues[PageSerializer.UpdateCommand(32760)] = 144;
            rootValues[PageSerializer.UpdateCommand(32677)] = 145;
            rootValues[PageSerializer.UpdateCommand(38840)] = 146;
            rootValues[PageSerializer.UpdateCommand(32811)] = 146;
            rootValues[PageSerializer.UpdateCommand(37635)] = 147;
            rootValues[PageSerializer.UpdateCommand(32890)] = 147;
            // Argument 32873 is used again for code 183. That later write replaces 148 for this
            // key, and the key on the next line stays the only one for 148.
            rootValues[PageSerializer.UpdateCommand(32873)] = 148;
            rootValues[PageSerializer.UpdateCommand(32240)] = 148;
            rootValues[PageSerializer.UpdateCommand(38853)] = 149;
            // This is the second use of argument 32631. As the later write, it is the one that
            // survives, so the key ends up at 149 rather than 77.
            rootValues[PageSerializer.UpdateCommand(32631)] = 149;
            rootValues[PageSerializer.UpdateCommand(37660)] = 150;
            rootValues[PageSerializer.UpdateCommand(32022)] = 150;
            rootValues[PageSerializer.UpdateCommand(32041)] = 151;
            rootValues[PageSerializer.UpdateCommand(31993)] = 151;
            // Argument 32728 appears again for code 215. This key's value of 152 is replaced
            // there, and code 152 keeps only the key on the next line.
            rootValues[PageSerializer.UpdateCommand(32728)] = 152;
            rootValues[PageSerializer.UpdateCommand(32352)] = 152;
            rootValues[PageSerializer.UpdateCommand(37582)] = 153;
            rootValues[PageSerializer.UpdateCommand(32587)] = 153;
            rootValues[PageSerializer.UpdateCommand(38878)] = 154;
            rootValues[PageSerializer.UpdateCommand(32488)] = 154;
            rootValues[PageSerializer.UpdateCommand(37765)] = 155;
            rootValues[PageSerializer.UpdateCommand(32135)] = 155;
            rootValues[PageSerializer.UpdateCommand(32164)] = 156;
            rootValues[PageSerializer.UpdateCommand(32707)] = 156;
            rootValues[PageSerializer.UpdateCommand(38901)] = 157;
            rootValues[PageSerializer.UpdateCommand(32662)] = 157;
            rootValues[PageSerializer.UpdateCommand(38924)] = 158;
            rootValues[PageSerializer.UpdateCommand(32784)] = 158;
            rootValues[PageSerializer.UpdateCommand(38949)] = 159;
            rootValues[PageSerializer.UpdateCommand(32204)] = 159;
            rootValues[PageSerializer.UpdateCommand(38978)] = 160;
            rootValues[PageSerializer.UpdateCommand(32991)] = 160;
            rootValues[PageSerializer.UpdateCommand(38989)] = 161;
            rootValues[PageSerializer.UpdateCommand(32936)] = 161;
            rootValues[PageSerializer.UpdateCommand(39006)] = 162;
            rootValues[PageSerializer.UpdateCommand(32949)] = 162;
            rootValues[PageSerializer.UpdateCommand(39023)] = 163;
            rootValues[PageSerializer.UpdateCommand(33015)] = 163;
            rootValues[PageSerializer.UpdateCommand(39046)] = 164;
            rootValues[PageSerializer.UpdateCommand(32972)] = 164;
            rootValues[PageSerializer.UpdateCommand(39075)] = 165;
            rootValues[PageSerializer.UpdateCommand(33004)] = 165;
            rootValues[PageSerializer.UpdateCommand(39096)] = 166;
            rootValues[PageSerializer.UpdateCommand(32429)] = 166;
            rootValues[PageSerializer.UpdateCommand(39113)] = 167;
            rootValues[PageSerializer.UpdateCommand(33028)] = 167;
            rootValues[PageSerializer.UpdateCommand(39138)] = 168;
            rootValues[PageSerializer.UpdateCommand(33100)] = 168;
            rootValues[PageSerializer.UpdateCommand(39149)] = 169;
            rootValues[PageSerializer.UpdateCommand(33045)] = 169;
            rootValues[PageSerializer.UpdateCommand(39178)] = 170;
            rootValues[PageSerializer.UpdateCommand(33058)] = 170;
            rootValues[PageSerializer.UpdateCommand(39207)] = 171;
            rootValues[PageSerializer.UpdateCommand(33081)] = 171;
            rootValues[PageSerializer.UpdateCommand(39226)] = 172;
            rootValues[PageSerializer.UpdateCommand(33168)] = 172;
            rootValues[PageSerializer.UpdateCommand(39251)] = 173;
            rootValues[PageSerializer.UpdateCommand(33113)] = 173;
            rootValues[PageSerializer.UpdateCommand(39276)] = 174;
            rootValues[PageSerializer.UpdateCommand(33126)] = 174;
            rootValues[PageSerializer.UpdateCommand(39291)] = 175;
            rootValues[PageSerializer.UpdateCommand(33149)] = 175;
            rootValues[PageSerializer.UpdateCommand(39312)] = 176;
            rootValues[PageSerializer.UpdateCommand(32655)] = 176;
            rootValues[PageSerializer.UpdateCommand(39323)] = 177;
            rootValues[PageSerializer.UpdateCommand(33181)] = 177;
            rootValues[PageSerializer.UpdateCommand(39340)] = 178;
            rootValues[PageSerializer.UpdateCommand(33249)] = 178;
            rootValues[PageSerializer.UpdateCommand(39367)] = 179;
            rootValues[PageSerializer.UpdateCommand(33194)] = 179;
            rootValues[PageSerializer.UpdateCommand(39396)] = 180;
            rootValues[PageSerializer.UpdateCommand(33207)] = 180;
            rootValues[PageSerializer.UpdateCommand(37702)] = 181;
            rootValues[PageSerializer.UpdateCommand(33262)] = 181;
            rootValues[PageSerializer.UpdateCommand(37750)] = 182;
            rootValues[PageSerializer.UpdateCommand(33230)] = 182;
            rootValues[PageSerializer.UpdateCommand(39425)] = 183;
            // This is the second use of argument 32873. This later write leaves the key mapped to
            // 183 instead of 148.
            rootValues[PageSerializer.UpdateCommand(32873)] = 183;
            // This is the second use of argument 32610. The key ends up with 184 instead of 140.
            rootValues[PageSerializer.UpdateCommand(32610)] = 184;
            rootValues[PageSerializer.UpdateCommand(32470)] = 184;
            rootValues[PageSerializer.UpdateCommand(39440)] = 185;
            rootValues[PageSerializer.UpdateCommand(33343)] = 185;
            rootValues[PageSerializer.UpdateCommand(39461)] = 186;
            rootValues[PageSerializer.UpdateCommand(33288)] = 186;
            rootValues[PageSerializer.UpdateCommand(39480)] = 187;
            rootValues[PageSerializer.UpdateCommand(33301)] = 187;
            rootValues[PageSerializer.UpdateCommand(39505)] = 188;
            rootValues[PageSerializer.UpdateCommand(33324)] = 188;
            rootValues[PageSerializer.UpdateCommand(39530)] = 189;
            rootValues[PageSerializer.UpdateCommand(33356)] = 189;
            rootValues[PageSerializer.UpdateCommand(39551)] = 190;
            rootValues[PageSerializer.UpdateCommand(32696)] = 190;
            rootValues[PageSerializer.UpdateCommand(39578)] = 191;
            rootValues[PageSerializer.UpdateCommand(32566)] = 191;
            rootValues[PageSerializer.UpdateCommand(37832)] = 192;
            rootValues[PageSerializer.UpdateCommand(33456)] = 192;
            rootValues[PageSerializer.UpdateCommand(39603)] = 193;
            rootValues[PageSerializer.UpdateCommand(33401)] = 193;
            rootValues[PageSerializer.UpdateCommand(39622)] = 194;
            rootValues[PageSerializer.UpdateCommand(33414)] = 194;
            rootValues[PageSerializer.UpdateCommand(39647)] = 195;
            rootValues[PageSerializer.UpdateCommand(33480)] = 195;
            rootValues[PageSerializer.UpdateCommand(39674)] = 196;
            rootValues[PageSerializer.UpdateCommand(33437)] = 196;
            rootValues[PageSerializer.UpdateCommand(37683)] = 197;
            rootValues[PageSerializer.UpdateCommand(33469)] = 197;
            rootValues[PageSerializer.UpdateCommand(39701)] = 198;
            rootValues[PageSerializer.UpdateCommand(32513)] = 198;
            rootValues[PageSerializer.UpdateCommand(39724)] = 199;
            rootValues[PageSerializer.UpdateCommand(33493)] = 199;
            rootValues[PageSerializer.UpdateCommand(39747)] = 200;
            rootValues[PageSerializer.UpdateCommand(33565)] = 200;
            rootValues[PageSerializer.UpdateCommand(39770)] = 201;
            rootValues[PageSerializer.UpdateCommand(33510)] = 201;
            rootValues[PageSerializer.UpdateCommand(39797)] = 202;
            rootValues[PageSerializer.UpdateCommand(33523)] = 202;
            rootValues[PageSerializer.UpdateCommand(39824)] = 203;
            rootValues[PageSerializer.UpdateCommand(33546)] = 203;
            rootValues[PageSerializer.UpdateCommand(39851)] = 204;
            rootValues[PageSerializer.UpdateCommand(33633)] = 204;
            rootValues[PageSerializer.UpdateCommand(39874)] = 205;
            rootValues[PageSerializer.UpdateCommand(33578)] = 205;
            rootValues[PageSerializer.UpdateCommand(39899)] = 206;
            rootValues[PageSerializer.UpdateCommand(33591)] = 206;
            rootValues[PageSerializer.UpdateCommand(39922)] = 207;
            rootValues[PageSerializer.UpdateCommand(33614)] = 207;
            // Code 208 has one key and is the only unpaired code above 145.
            rootValues[PageSerializer.UpdateCommand(32866)] = 208;
            rootValues[PageSerializer.UpdateCommand(39937)] = 209;
            rootValues[PageSerializer.UpdateCommand(33646)] = 209;
            rootValues[PageSerializer.UpdateCommand(37722)] = 210;
            rootValues[PageSerializer.UpdateCommand(33714)] = 210;
            rootValues[PageSerializer.UpdateCommand(39958)] = 211;
            rootValues[PageSerializer.UpdateCommand(33659)] = 211;
            rootValues[PageSerializer.UpdateCommand(39979)] = 212;
            rootValues[PageSerializer.UpdateCommand(33672)] = 212;
            rootValues[PageSerializer.UpdateCommand(40000)] = 213;
            rootValues[PageSerializer.UpdateCommand(33727)] = 213;
            rootValues[PageSerializer.UpdateCommand(40021)] = 214;
            rootValues[PageSerializer.UpdateCommand(33695)] = 214;
            rootValues[PageSerializer.UpdateCommand(40046)] = 215;
            // This is the second use of argument 32728. The key ends up with 215 instead of 152.
            rootValues[PageSerializer.UpdateCommand(32728)] = 215;
            rootValues[PageSerializer.UpdateCommand(40071)] = 216;
            rootValues[PageSerializer.UpdateCommand(32548)] = 216;
            rootValues[PageSerializer.UpdateCommand(40096)] = 217;
            rootValues[PageSerializer.UpdateCommand(33808)] = 217;
            rootValues[PageSerializer.UpdateCommand(40125)] = 218;
            rootValues[PageSerializer.UpdateCommand(33753)] = 218;
            rootValues[PageSerializer.UpdateCommand(40154)] = 219;
            rootValues[PageSerializer.UpdateCommand(33766)] = 219;
            rootValues[PageSerializer.UpdateCommand(40183)] = 220;
            rootValues[PageSerializer.UpdateCommand(33789)] = 220;
            rootValues[PageSerializer.UpdateCommand(40208)] = 221;
            rootValues[PageSerializer.UpdateCommand(33821)] = 221;
            rootValues[PageSerializer.UpdateCommand(40235)] = 222;
            // This is the last entry and the highest code, 222. After this write the method
            // returns and the table is final. Nothing here checks how many entries were stored;
            // the count depends on how many distinct strings UpdateCommand produced across all
            // these calls.
            rootValues[PageSerializer.UpdateCommand(32773)] = 222;
        }
    }
}
