/*
 * Builds a lookup table in the static messageCache field that maps strings, each produced by
 * ServerLayout.CleanContext from an integer argument, onto integer codes. PublishFunction throws
 * away whatever table messageCache held, then fills a new Dictionary<string, int> through its
 * indexer, one assignment per line. The codes climb from 0 to 94 and then from 129 to 222, and
 * most codes can be reached from two different keys. The indexer overwrites instead of throwing,
 * so a key produced more than once ends up with the code from its last assignment, which makes the
 * order of the lines part of the result.
 */
namespace MivaFen.Render.Xamarin.Mac
{
    internal partial class EmulatorService : EmulatorEventArgs
    {
        /// <summary>
        /// Takes no input and returns nothing; its whole effect is the new contents of
        /// messageCache. A second call rebuilds the table from the start instead of adding to it.
        /// Each run makes one CleanContext call per assignment line, so the resulting table is the
        /// same every time as long as CleanContext returns the same string for the same argument.
        /// </summary>
        private static void PublishFunction()
        {
            // The new dictionary is assigned before any entry is written, so entries from an
            // earlier call never carry over. Any code still holding a reference to the previous
            // dictionary keeps seeing that dictionary unchanged. The default string comparer is
            // used, so keys match only by exact, case-sensitive ordinal comparison.
            messageCache = new System.Collections.Generic.Dictionary<string, int>();
            // Each line passes one integer through ServerLayout.CleanContext to get a key and
            // stores a code under it. Unlike Dictionary.Add, assigning through the indexer never
            // throws on an existing key; it replaces the stored code. A null key would still throw
            // ArgumentNullException here. Codes 0 and 1 each have a single key.
            messageCache[ServerLayout.CleanContext(30922)] = 0;
            messageCache[ServerLayout.CleanContext(30933)] = 1;
            // A code with two keys is written as two adjacent lines. Here arguments 38024 and
            // 30946 both lead to code 2, so either resulting string looks up to 2 unless a later
            // line overwrites it.
            messageCache[ServerLayout.CleanContext(38024)] = 2;
            messageCache[ServerLayout.CleanContext(30946)] = 2;
            messageCache[ServerLayout.CleanContext(30963)] = 3;
            messageCache[ServerLayout.CleanContext(38043)] = 4;
            messageCache[ServerLayout.CleanContext(30984)] = 4;
            messageCache[ServerLayout.CleanContext(30997)] = 5;
            messageCache[ServerLayout.CleanContext(31012)] = 6;
            messageCache[ServerLayout.CleanContext(38066)] = 7;
            messageCache[ServerLayout.CleanContext(31807)] = 7;
            messageCache[ServerLayout.CleanContext(31052)] = 8;
            messageCache[ServerLayout.CleanContext(31071)] = 9;
            messageCache[ServerLayout.CleanContext(38083)] = 10;
            messageCache[ServerLayout.CleanContext(31092)] = 10;
            messageCache[ServerLayout.CleanContext(31109)] = 11;
            messageCache[ServerLayout.CleanContext(31118)] = 12;
            // Code 13 is first given to the keys from 32855 and 31129. Argument 31129 comes back
            // at code 141 further down. If CleanContext yields the same string both times, that
            // later assignment replaces 13, and once the method ends only the key from 32855 still
            // maps to 13.
            messageCache[ServerLayout.CleanContext(32855)] = 13;
            messageCache[ServerLayout.CleanContext(31129)] = 13;
            // From code 14 through code 31, each code has exactly one key on one line. Paired keys
            // start again at code 32.
            messageCache[ServerLayout.CleanContext(31142)] = 14;
            messageCache[ServerLayout.CleanContext(31155)] = 15;
            messageCache[ServerLayout.CleanContext(31166)] = 16;
            messageCache[ServerLayout.CleanContext(31175)] = 17;
            messageCache[ServerLayout.CleanContext(31182)] = 18;
            messageCache[ServerLayout.CleanContext(31189)] = 19;
            messageCache[ServerLayout.CleanContext(31200)] = 20;
            messageCache[ServerLayout.CleanContext(31209)] = 21;
            messageCache[ServerLayout.CleanContext(31218)] = 22;
            messageCache[ServerLayout.CleanContext(31225)] = 23;
            messageCache[ServerLayout.CleanContext(31236)] = 24;
            messageCache[ServerLayout.CleanContext(31247)] = 25;
            messageCache[ServerLayout.CleanContext(31256)] = 26;
            messageCache[ServerLayout.CleanContext(31267)] = 27;
            messageCache[ServerLayout.CleanContext(31286)] = 28;
            messageCache[ServerLayout.CleanContext(31295)] = 29;
            messageCache[ServerLayout.CleanContext(31306)] = 30;
            messageCache[ServerLayout.CleanContext(31321)] = 31;
            messageCache[ServerLayout.CleanContext(38108)] = 32;
            messageCache[ServerLayout.CleanContext(31338)] = 32;
            messageCache[ServerLayout.CleanContext(38127)] = 33;
            messageCache[ServerLayout.CleanContext(31343)] = 33;
            messageCache[ServerLayout.CleanContext(38138)] = 34;
            messageCache[ServerLayout.CleanContext(31346)] = 34;
            messageCache[ServerLayout.CleanContext(38147)] = 35;
            messageCache[ServerLayout.CleanContext(31349)] = 35;
            messageCache[ServerLayout.CleanContext(37788)] = 36;
            messageCache[ServerLayout.CleanContext(31352)] = 36;
            messageCache[ServerLayout.CleanContext(38154)] = 37;
            messageCache[ServerLayout.CleanContext(31355)] = 37;
            messageCache[ServerLayout.CleanContext(38169)] = 38;
            messageCache[ServerLayout.CleanContext(31358)] = 38;
            messageCache[ServerLayout.CleanContext(38176)] = 39;
            messageCache[ServerLayout.CleanContext(31361)] = 39;
            messageCache[ServerLayout.CleanContext(38187)] = 40;
            // Small arguments go through the same call as the five-digit ones. CleanContext(166)
            // here pairs with 38187 for code 40, and CleanContext(163) pairs with 38321 for code
            // 54.
            messageCache[ServerLayout.CleanContext(166)] = 40;
            messageCache[ServerLayout.CleanContext(38194)] = 41;
            messageCache[ServerLayout.CleanContext(31364)] = 41;
            messageCache[ServerLayout.CleanContext(38203)] = 42;
            messageCache[ServerLayout.CleanContext(31367)] = 42;
            messageCache[ServerLayout.CleanContext(38216)] = 43;
            messageCache[ServerLayout.CleanContext(31370)] = 43;
            messageCache[ServerLayout.CleanContext(38227)] = 44;
            messageCache[ServerLayout.CleanContext(31373)] = 44;
            messageCache[ServerLayout.CleanContext(38240)] = 45;
            messageCache[ServerLayout.CleanContext(31376)] = 45;
            messageCache[ServerLayout.CleanContext(38245)] = 46;
            messageCache[ServerLayout.CleanContext(31379)] = 46;
            messageCache[ServerLayout.CleanContext(38250)] = 47;
            messageCache[ServerLayout.CleanContext(31382)] = 47;
            messageCache[ServerLayout.CleanContext(38265)] = 48;
            messageCache[ServerLayout.CleanContext(31385)] = 48;
            messageCache[ServerLayout.CleanContext(38270)] = 49;
            messageCache[ServerLayout.CleanContext(31388)] = 49;
            messageCache[ServerLayout.CleanContext(38281)] = 50;
            messageCache[ServerLayout.CleanContext(31391)] = 50;
            messageCache[ServerLayout.CleanContext(38288)] = 51;
            messageCache[ServerLayout.CleanContext(31394)] = 51;
            messageCache[ServerLayout.CleanContext(38299)] = 52;
            messageCache[ServerLayout.CleanContext(31397)] = 52;
            messageCache[ServerLayout.CleanContext(38306)] = 53;
            messageCache[ServerLayout.CleanContext(31400)] = 53;
            messageCache[ServerLayout.CleanContext(38321)] = 54;
            messageCache[ServerLayout.CleanContext(163)] = 54;
            messageCache[ServerLayout.CleanContext(37739)] = 55;
            messageCache[ServerLayout.CleanContext(31403)] = 55;
            messageCache[ServerLayout.CleanContext(38334)] = 56;
            messageCache[ServerLayout.CleanContext(31406)] = 56;
            messageCache[ServerLayout.CleanContext(38339)] = 57;
            messageCache[ServerLayout.CleanContext(31409)] = 57;
            messageCache[ServerLayout.CleanContext(38346)] = 58;
            messageCache[ServerLayout.CleanContext(31412)] = 58;
            // Code 59 has a single key, as do codes 61 and 63 a few lines below, even though the
            // codes around them are paired.
            messageCache[ServerLayout.CleanContext(31415)] = 59;
            messageCache[ServerLayout.CleanContext(38355)] = 60;
            messageCache[ServerLayout.CleanContext(31438)] = 60;
            messageCache[ServerLayout.CleanContext(31457)] = 61;
            messageCache[ServerLayout.CleanContext(38374)] = 62;
            messageCache[ServerLayout.CleanContext(31482)] = 62;
            messageCache[ServerLayout.CleanContext(31505)] = 63;
            messageCache[ServerLayout.CleanContext(38401)] = 64;
            messageCache[ServerLayout.CleanContext(32229)] = 64;
            messageCache[ServerLayout.CleanContext(38420)] = 65;
            messageCache[ServerLayout.CleanContext(31545)] = 65;
            messageCache[ServerLayout.CleanContext(38431)] = 66;
            messageCache[ServerLayout.CleanContext(31548)] = 66;
            messageCache[ServerLayout.CleanContext(38440)] = 67;
            messageCache[ServerLayout.CleanContext(31551)] = 67;
            messageCache[ServerLayout.CleanContext(38447)] = 68;
            messageCache[ServerLayout.CleanContext(31554)] = 68;
            messageCache[ServerLayout.CleanContext(38458)] = 69;
            messageCache[ServerLayout.CleanContext(31557)] = 69;
            messageCache[ServerLayout.CleanContext(38473)] = 70;
            messageCache[ServerLayout.CleanContext(31560)] = 70;
            messageCache[ServerLayout.CleanContext(38480)] = 71;
            messageCache[ServerLayout.CleanContext(31563)] = 71;
            messageCache[ServerLayout.CleanContext(38491)] = 72;
            messageCache[ServerLayout.CleanContext(31566)] = 72;
            messageCache[ServerLayout.CleanContext(38498)] = 73;
            messageCache[ServerLayout.CleanContext(31569)] = 73;
            messageCache[ServerLayout.CleanContext(38507)] = 74;
            messageCache[ServerLayout.CleanContext(31572)] = 74;
            messageCache[ServerLayout.CleanContext(38516)] = 75;
            messageCache[ServerLayout.CleanContext(31575)] = 75;
            messageCache[ServerLayout.CleanContext(38527)] = 76;
            messageCache[ServerLayout.CleanContext(31578)] = 76;
            // The key from 32631 gets code 77 here, but 32631 is passed again at code 149. If
            // CleanContext repeats the string, that later line wins, and the key from 31581 is the
            // only one still mapping to 77.
            messageCache[ServerLayout.CleanContext(32631)] = 77;
            messageCache[ServerLayout.CleanContext(31581)] = 77;
            messageCache[ServerLayout.CleanContext(38540)] = 78;
            messageCache[ServerLayout.CleanContext(31584)] = 78;
            messageCache[ServerLayout.CleanContext(38545)] = 79;
            messageCache[ServerLayout.CleanContext(31587)] = 79;
            messageCache[ServerLayout.CleanContext(37717)] = 80;
            messageCache[ServerLayout.CleanContext(31590)] = 80;
            messageCache[ServerLayout.CleanContext(38560)] = 81;
            messageCache[ServerLayout.CleanContext(31593)] = 81;
            messageCache[ServerLayout.CleanContext(38571)] = 82;
            messageCache[ServerLayout.CleanContext(31596)] = 82;
            messageCache[ServerLayout.CleanContext(38578)] = 83;
            messageCache[ServerLayout.CleanContext(31599)] = 83;
            messageCache[ServerLayout.CleanContext(38589)] = 84;
            messageCache[ServerLayout.CleanContext(31602)] = 84;
            messageCache[ServerLayout.CleanContext(38596)] = 85;
            messageCache[ServerLayout.CleanContext(31605)] = 85;
            messageCache[ServerLayout.CleanContext(38611)] = 86;
            messageCache[ServerLayout.CleanContext(31608)] = 86;
            messageCache[ServerLayout.CleanContext(38624)] = 87;
            messageCache[ServerLayout.CleanContext(31611)] = 87;
            messageCache[ServerLayout.CleanContext(38635)] = 88;
            messageCache[ServerLayout.CleanContext(31614)] = 88;
            messageCache[ServerLayout.CleanContext(38640)] = 89;
            messageCache[ServerLayout.CleanContext(31617)] = 89;
            messageCache[ServerLayout.CleanContext(38647)] = 90;
            messageCache[ServerLayout.CleanContext(31620)] = 90;
            // Codes 91, 92 and 93 each get one key. Code 94 then ends the first run of codes with
            // a pair.
            messageCache[ServerLayout.CleanContext(31623)] = 91;
            messageCache[ServerLayout.CleanContext(31642)] = 92;
            messageCache[ServerLayout.CleanContext(31649)] = 93;
            messageCache[ServerLayout.CleanContext(38656)] = 94;
            messageCache[ServerLayout.CleanContext(31670)] = 94;
            // The codes jump from 94 straight to 129. No line stores any value from 95 through
            // 128, so a lookup in this table never returns one of those values.
            messageCache[ServerLayout.CleanContext(38671)] = 129;
            messageCache[ServerLayout.CleanContext(31691)] = 129;
            messageCache[ServerLayout.CleanContext(38688)] = 130;
            messageCache[ServerLayout.CleanContext(31712)] = 130;
            messageCache[ServerLayout.CleanContext(37616)] = 131;
            messageCache[ServerLayout.CleanContext(31721)] = 131;
            messageCache[ServerLayout.CleanContext(31738)] = 132;
            // The order within a pair does not follow argument size. For code 132 the smaller
            // argument, 31738, comes first and 31790 second, while the pairs above, such as
            // 38024/30946 for code 2 and 38187/166 for code 40, list the larger argument first.
            messageCache[ServerLayout.CleanContext(31790)] = 132;
            messageCache[ServerLayout.CleanContext(37599)] = 133;
            messageCache[ServerLayout.CleanContext(31755)] = 133;
            messageCache[ServerLayout.CleanContext(31762)] = 134;
            messageCache[ServerLayout.CleanContext(32741)] = 134;
            messageCache[ServerLayout.CleanContext(38701)] = 135;
            messageCache[ServerLayout.CleanContext(31775)] = 135;
            messageCache[ServerLayout.CleanContext(38710)] = 136;
            messageCache[ServerLayout.CleanContext(32326)] = 136;
            messageCache[ServerLayout.CleanContext(38725)] = 137;
            messageCache[ServerLayout.CleanContext(32917)] = 137;
            messageCache[ServerLayout.CleanContext(38736)] = 138;
            messageCache[ServerLayout.CleanContext(32434)] = 138;
            messageCache[ServerLayout.CleanContext(38747)] = 139;
            messageCache[ServerLayout.CleanContext(31855)] = 139;
            messageCache[ServerLayout.CleanContext(38766)] = 140;
            // Argument 32610 is used here for code 140 and again at code 184. If both calls yield
            // one string, that key ends at 184, and code 140 keeps only the key from 38766.
            messageCache[ServerLayout.CleanContext(32610)] = 140;
            messageCache[ServerLayout.CleanContext(38785)] = 141;
            // Argument 31129 already gave code 13 near the top. This assignment comes later, so it
            // is the one that holds when both calls produce the same string, and that key reads
            // 141, not 13.
            messageCache[ServerLayout.CleanContext(31129)] = 141;
            messageCache[ServerLayout.CleanContext(38800)] = 142;
            messageCache[ServerLayout.CleanContext(32834)] = 142;
            messageCache[ServerLayout.CleanContext(38821)] = 143;
            messageCache[ServerLayout.CleanContext(32283)] = 143;
            // Codes 144 and 145 have one key each, from 32760 and 32677, although the codes on
            // either side are paired.
            messageCache[ServerLayout.CleanContext(32760)] = 144;
            messageCache[ServerLayout.CleanContext(32677)] = 145;
            messageCache[ServerLayout.CleanContext(38840)] = 146;
            messageCache[ServerLayout.CleanContext(32811)] = 146;
            messageCache[ServerLayout.CleanContext(37635)] = 147;
            messageCache[ServerLayout.CleanContext(32890)] = 147;
            // Argument 32873 gives code 148 here and appears again at code 183. Because the last
            // write wins, its key ends at 183, and the key from 32240 is the only one left at 148.
            messageCache[ServerLayout.CleanContext(32873)] = 148;
            messageCache[ServerLayout.CleanContext(32240)] = 148;
            messageCache[ServerLayout.CleanContext(38853)] = 149;
            // This is the second use of 32631, which first gave code 77. As the later line, it
            // gives that key the code 149 whenever CleanContext repeats the string.
            messageCache[ServerLayout.CleanContext(32631)] = 149;
            messageCache[ServerLayout.CleanContext(37660)] = 150;
            messageCache[ServerLayout.CleanContext(32022)] = 150;
            messageCache[ServerLayout.CleanContext(32041)] = 151;
            messageCache[ServerLayout.CleanContext(31993)] = 151;
            // Argument 32728 also appears at code 215. The later line wins, so with repeated
            // output its key maps to 215, and code 152 keeps only the key from 32352.
            messageCache[ServerLayout.CleanContext(32728)] = 152;
            messageCache[ServerLayout.CleanContext(32352)] = 152;
            messageCache[ServerLayout.CleanContext(37582)] = 153;
            messageCache[ServerLayout.CleanContext(32587)] = 153;
            messageCache[ServerLayout.CleanContext(38878)] = 154;
            messageCache[ServerLayout.CleanContext(32488)] = 154;
            messageCache[ServerLayout.CleanContext(37765)] = 155;
            messageCache[ServerLayout.CleanContext(32135)] = 155;
            messageCache[ServerLayout.CleanContext(32164)] = 156;
            messageCache[ServerLayout.CleanContext(32707)] = 156;
            messageCache[ServerLayout.CleanContext(38901)] = 157;
            messageCache[ServerLayout.CleanContext(32662)] = 157;
            messageCache[ServerLayout.CleanContext(38924)] = 158;
            messageCache[ServerLayout.CleanContext(32784)] = 158;
            messageCache[ServerLayout.CleanContext(38949)] = 159;
            messageCache[ServerLayout.CleanContext(32204)] = 159;
            messageCache[ServerLayout.CleanContext(38978)] = 160;
            messageCache[ServerLayout.CleanContext(32991)] = 160;
            messageCache[ServerLayout.CleanContext(38989)] = 161;
            messageCache[ServerLayout.CleanContext(32936)] = 161;
            messageCache[ServerLayout.CleanContext(39006)] = 162;
            messageCache[ServerLayout.CleanContext(32949)] = 162;
            messageCache[ServerLayout.CleanContext(39023)] = 163;
            messageCache[ServerLayout.CleanContext(33015)] = 163;
            messageCache[ServerLayout.CleanContext(39046)] = 164;
            messageCache[ServerLayout.CleanContext(32972)] = 164;
            messageCache[ServerLayout.CleanContext(39075)] = 165;
            messageCache[ServerLayout.CleanContext(33004)] = 165;
            messageCache[ServerLayout.CleanContext(39096)] = 166;
            messageCache[ServerLayout.CleanContext(32429)] = 166;
            messageCache[ServerLayout.CleanContext(39113)] = 167;
            messageCache[ServerLayout.CleanContext(33028)] = 167;
            messageCache[ServerLayout.CleanContext(39138)] = 168;
            messageCache[ServerLayout.CleanContext(33100)] = 168;
            messageCache[ServerLayout.CleanContext(39149)] = 169;
            messageCache[ServerLayout.CleanContext(33045)] = 169;
            messageCache[ServerLayout.CleanContext(39178)] = 170;
            messageCache[ServerLayout.CleanContext(33058)] = 170;
            messageCache[ServerLayout.CleanContext(39207)] = 171;
            messageCache[ServerLayout.CleanContext(33081)] = 171;
            messageCache[ServerLayout.CleanContext(39226)] = 172;
            messageCache[ServerLayout.CleanContext(33168)] = 172;
            messageCache[ServerLayout.CleanContext(39251)] = 173;
            messageCache[ServerLayout.CleanContext(33113)] = 173;
            messageCache[ServerLayout.CleanContext(39276)] = 174;
            messageCache[ServerLayout.CleanContext(33126)] = 174;
            messageCache[ServerLayout.CleanContext(39291)] = 175;
            messageCache[ServerLayout.CleanContext(33149)] = 175;
            messageCache[ServerLayout.CleanContext(39312)] = 176;
            messageCache[ServerLayout.CleanContext(32655)] = 176;
            messageCache[ServerLayout.CleanContext(39323)] = 177;
            messageCache[ServerLayout.CleanContext(33181)] = 177;
            messageCache[ServerLayout.CleanContext(39340)] = 178;
            messageCache[ServerLayout.CleanContext(33249)] = 178;
            messageCache[ServerLayout.CleanContext(39367)] = 179;
            messageCache[ServerLayout.CleanContext(33194)] = 179;
            messageCache[ServerLayout.CleanContext(39396)] = 180;
            messageCache[ServerLayout.CleanContext(33207)] = 180;
            messageCache[ServerLayout.CleanContext(37702)] = 181;
            messageCache[ServerLayout.CleanContext(33262)] = 181;
            messageCache[ServerLayout.CleanContext(37750)] = 182;
            messageCache[ServerLayout.CleanContext(33230)] = 182;
            messageCache[ServerLayout.CleanContext(39425)] = 183;
            // This is the second use of 32873, which first gave code 148. If the string is the
            // same both times, the key ends at 183, shared with the key from 39425.
            messageCache[ServerLayout.CleanContext(32873)] = 183;
            // This is the second use of 32610, first seen at code 140. This later write leaves its
            // key at 184, where it shares the code with the key from 32470.
            messageCache[ServerLayout.CleanContext(32610)] = 184;
            messageCache[ServerLayout.CleanContext(32470)] = 184;
            messageCache[ServerLayout.CleanContext(39440)] = 185;
            messageCache[ServerLayout.CleanContext(33343)] = 185;
            messageCache[ServerLayout.CleanContext(39461)] = 186;
            messageCache[ServerLayout.CleanContext(33288)] = 186;
            messageCache[ServerLayout.CleanContext(39480)] = 187;
            messageCache[ServerLayout.CleanContext(33301)] = 187;
            messageCache[ServerLayout.CleanContext(39505)] = 188;
            messageCache[ServerLayout.CleanContext(33324)] = 188;
            messageCache[ServerLayout.CleanContext(39530)] = 189;
            messageCache[ServerLayout.CleanContext(33356)] = 189;
            messageCache[ServerLayout.CleanContext(39551)] = 190;
            messageCache[ServerLayout.CleanContext(32696)] = 190;
            messageCache[ServerLayout.CleanContext(39578)] = 191;
            messageCache[ServerLayout.CleanContext(32566)] = 191;
            messageCache[ServerLayout.CleanContext(37832)] = 192;
            messageCache[ServerLayout.CleanContext(33456)] = 192;
            messageCache[ServerLayout.CleanContext(39603)] = 193;
            messageCache[ServerLayout.CleanContext(33401)] = 193;
            messageCache[ServerLayout.CleanContext(39622)] = 194;
            messageCache[ServerLayout.CleanContext(33414)] = 194;
            messageCache[ServerLayout.CleanContext(39647)] = 195;
            messageCache[ServerLayout.CleanContext(33480)] = 195;
            messageCache[ServerLayout.CleanContext(39674)] = 196;
            messageCache[ServerLayout.CleanContext(33437)] = 196;
            messageCache[ServerLayout.CleanContext(37683)] = 197;
            messageCache[ServerLayout.CleanContext(33469)] = 197;
            messageCache[ServerLayout.CleanContext(39701)] = 198;
            messageCache[ServerLayout.CleanContext(32513)] = 198;
            messageCache[ServerLayout.CleanContext(39724)] = 199;
            messageCache[ServerLayout.CleanContext(33493)] = 199;
            messageCache[ServerLayout.CleanContext(39747)] = 200;
            messageCache[ServerLayout.CleanContext(33565)] = 200;
            messageCache[ServerLayout.CleanContext(39770)] = 201;
            messageCache[ServerLayout.CleanContext(33510)] = 201;
            messageCache[ServerLayout.CleanContext(39797)] = 202;
            messageCache[ServerLayout.CleanContext(33523)] = 202;
            messageCache[ServerLayout.CleanContext(39824)] = 203;
            messageCache[ServerLayout.CleanContext(33546)] = 203;
            messageCache[ServerLayout.CleanContext(39851)] = 204;
            messageCache[ServerLayout.CleanContext(33633)] = 204;
            messageCache[ServerLayout.CleanContext(39874)] = 205;
            messageCache[ServerLayout.CleanContext(33578)] = 205;
            messageCache[ServerLayout.CleanContext(39899)] = 206;
            messageCache[ServerLayout.CleanContext(33591)] = 206;
            messageCache[ServerLayout.CleanContext(39922)] = 207;
            messageCache[ServerLayout.CleanContext(33614)] = 207;
            // Code 208 has a single key, from 32866, and the pairs resume with code 209.
            messageCache[ServerLayout.CleanContext(32866)] = 208;
            messageCache[ServerLayout.CleanContext(39937)] = 209;
            messageCache[ServerLayout.CleanContext(33646)] = 209;
            messageCache[ServerLayout.CleanContext(37722)] = 210;
            messageCache[ServerLayout.CleanContext(33714)] = 210;
            messageCache[ServerLayout.CleanContext(39958)] = 211;
            messageCache[ServerLayout.CleanContext(33659)] = 211;
            messageCache[ServerLayout.CleanContext(39979)] = 212;
            messageCache[ServerLayout.CleanContext(33672)] = 212;
            messageCache[ServerLayout.CleanContext(40000)] = 213;
            messageCache[ServerLayout.CleanContext(33727)] = 213;
            messageCache[ServerLayout.CleanContext(40021)] = 214;
            messageCache[ServerLayout.CleanContext(33695)] = 214;
            messageCache[ServerLayout.CleanContext(40046)] = 215;
            // This is the second use of 32728, which gave code 152 higher up. It is the last write
            // for that key, so if CleanContext repeats the string, the key reads 215.
            messageCache[ServerLayout.CleanContext(32728)] = 215;
            messageCache[ServerLayout.CleanContext(40071)] = 216;
            messageCache[ServerLayout.CleanContext(32548)] = 216;
            messageCache[ServerLayout.CleanContext(40096)] = 217;
            messageCache[ServerLayout.CleanContext(33808)] = 217;
            messageCache[ServerLayout.CleanContext(40125)] = 218;
            messageCache[ServerLayout.CleanContext(33753)] = 218;
            messageCache[ServerLayout.CleanContext(40154)] = 219;
            messageCache[ServerLayout.CleanContext(33766)] = 219;
            messageCache[ServerLayout.CleanContext(40183)] = 220;
            messageCache[ServerLayout.CleanContext(33789)] = 220;
            messageCache[ServerLayout.CleanContext(40208)] = 221;
            messageCache[ServerLayout.CleanContext(33821)] = 221;
            messageCache[ServerLayout.CleanContext(40235)] = 222;
            // The last assignment sets the highest code, 222. Any reordering that swaps the two
            // uses of a repeated argument, such as 31129, 32610, 32631, 32728 or 32873, changes
            // which code that key keeps when CleanContext gives the same string both times.
            messageCache[ServerLayout.CleanContext(32773)] = 222;
        }
    }
}
