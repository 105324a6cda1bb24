/*
 * Builds a static lookup from strings to small integer codes. SortDevice creates a new
 * Dictionary<string, int>, stores it in the shared static field nextHandler, and fills it one
 * entry per line, each key being the string PathSite.ClearVector returns for a numeric argument.
 * Many codes are reached through two keys, so a lookup by either string gives the same integer.
 * The codes run from 0 to 94 and then from 129 to 222, with nothing assigned in between. Entries
 * are written through the indexer, so a key produced twice keeps its last value instead of
 * throwing.
 */
namespace MivaFen.Render.Xamarin.Mac {
    using System.Collections.Generic;

    internal partial class ServerInvoker : AddinCollection {
        /// <summary>
        /// Each call builds a new dictionary rather than adding to the old one, so repeated calls
        /// reset the table. The method makes 342 calls to PathSite.ClearVector, one per entry, and
        /// returns nothing; its only effect is the new contents of nextHandler.
        /// </summary>
        private static void SortDevice() {
            // A new instance uses the default string comparer, which is ordinal and
            // case-sensitive, so a lookup matches only the exact characters ClearVector produced.
            // Anyone still holding the previous dictionary keeps its old entries.
            nextHandler = new Dictionary<string, int>();
            // Each key is whatever string ClearVector returns for the argument. A null result
            // would make the indexer throw ArgumentNullException and leave the table partly
            // filled. Here the string for 30922 maps to code 0.
            nextHandler[PathSite.ClearVector(30922)] = 0;
            nextHandler[PathSite.ClearVector(30933)] = 1;
            // Codes 2, 4, 7, 10 and 13 each get two keys, so ClearVector(38024) and
            // ClearVector(30946) both look up to 2. A further alias for a code is one more line
            // carrying the same value.
            nextHandler[PathSite.ClearVector(38024)] = 2;
            nextHandler[PathSite.ClearVector(30946)] = 2;
            // Codes 0, 1, 3, 5, 6, 8, 9, 11 and 12 have one key each. A string that no line in
            // this method adds has no entry at all.
            nextHandler[PathSite.ClearVector(30963)] = 3;
            nextHandler[PathSite.ClearVector(38043)] = 4;
            nextHandler[PathSite.ClearVector(30984)] = 4;
            nextHandler[PathSite.ClearVector(30997)] = 5;
            nextHandler[PathSite.ClearVector(31012)] = 6;
            nextHandler[PathSite.ClearVector(38066)] = 7;
            nextHandler[PathSite.ClearVector(31807)] = 7;
            nextHandler[PathSite.ClearVector(31052)] = 8;
            nextHandler[PathSite.ClearVector(31071)] = 9;
            nextHandler[PathSite.ClearVector(38083)] = 10;
            nextHandler[PathSite.ClearVector(31092)] = 10;
            nextHandler[PathSite.ClearVector(31109)] = 11;
            nextHandler[PathSite.ClearVector(31118)] = 12;
            nextHandler[PathSite.ClearVector(32855)] = 13;
            // The argument 31129 is used again further down for code 141. If ClearVector returns
            // the same string both times, that later write replaces this 13, so the key ends up
            // giving 141. Code 13 then stays reachable only through the key for 32855 on the line
            // above.
            nextHandler[PathSite.ClearVector(31129)] = 13;
            // From 14 through 31 each code gets a single key, one line per value in ascending
            // order.
            nextHandler[PathSite.ClearVector(31142)] = 14;
            nextHandler[PathSite.ClearVector(31155)] = 15;
            nextHandler[PathSite.ClearVector(31166)] = 16;
            nextHandler[PathSite.ClearVector(31175)] = 17;
            nextHandler[PathSite.ClearVector(31182)] = 18;
            nextHandler[PathSite.ClearVector(31189)] = 19;
            nextHandler[PathSite.ClearVector(31200)] = 20;
            nextHandler[PathSite.ClearVector(31209)] = 21;
            nextHandler[PathSite.ClearVector(31218)] = 22;
            nextHandler[PathSite.ClearVector(31225)] = 23;
            nextHandler[PathSite.ClearVector(31236)] = 24;
            nextHandler[PathSite.ClearVector(31247)] = 25;
            nextHandler[PathSite.ClearVector(31256)] = 26;
            nextHandler[PathSite.ClearVector(31267)] = 27;
            nextHandler[PathSite.ClearVector(31286)] = 28;
            nextHandler[PathSite.ClearVector(31295)] = 29;
            nextHandler[PathSite.ClearVector(31306)] = 30;
            nextHandler[PathSite.ClearVector(31321)] = 31;
            // From code 32 onward the lines mostly come in pairs: two different arguments with the
            // same value. Because both lines carry the same code, their order within a pair has no
            // effect on the result.
            nextHandler[PathSite.ClearVector(38108)] = 32;
            nextHandler[PathSite.ClearVector(31338)] = 32;
            nextHandler[PathSite.ClearVector(38127)] = 33;
            nextHandler[PathSite.ClearVector(31343)] = 33;
            nextHandler[PathSite.ClearVector(38138)] = 34;
            nextHandler[PathSite.ClearVector(31346)] = 34;
            nextHandler[PathSite.ClearVector(38147)] = 35;
            nextHandler[PathSite.ClearVector(31349)] = 35;
            nextHandler[PathSite.ClearVector(37788)] = 36;
            nextHandler[PathSite.ClearVector(31352)] = 36;
            nextHandler[PathSite.ClearVector(38154)] = 37;
            nextHandler[PathSite.ClearVector(31355)] = 37;
            nextHandler[PathSite.ClearVector(38169)] = 38;
            nextHandler[PathSite.ClearVector(31358)] = 38;
            nextHandler[PathSite.ClearVector(38176)] = 39;
            nextHandler[PathSite.ClearVector(31361)] = 39;
            nextHandler[PathSite.ClearVector(38187)] = 40;
            // The argument 166 sits among values near 31000. The dictionary sees only the
            // resulting string, so the size of the argument has no bearing on which code the entry
            // gets.
            nextHandler[PathSite.ClearVector(166)] = 40;
            nextHandler[PathSite.ClearVector(38194)] = 41;
            nextHandler[PathSite.ClearVector(31364)] = 41;
            nextHandler[PathSite.ClearVector(38203)] = 42;
            nextHandler[PathSite.ClearVector(31367)] = 42;
            nextHandler[PathSite.ClearVector(38216)] = 43;
            nextHandler[PathSite.ClearVector(31370)] = 43;
            nextHandler[PathSite.ClearVector(38227)] = 44;
            nextHandler[PathSite.ClearVector(31373)] = 44;
            nextHandler[PathSite.ClearVector(38240)] = 45;
            nextHandler[PathSite.ClearVector(31376)] = 45;
            nextHandler[PathSite.ClearVector(38245)] = 46;
            nextHandler[PathSite.ClearVector(31379)] = 46;
            nextHandler[PathSite.ClearVector(38250)] = 47;
            nextHandler[PathSite.ClearVector(31382)] = 47;
            nextHandler[PathSite.ClearVector(38265)] = 48;
            nextHandler[PathSite.ClearVector(31385)] = 48;
            nextHandler[PathSite.ClearVector(38270)] = 49;
            nextHandler[PathSite.ClearVector(31388)] = 49;
            nextHandler[PathSite.ClearVector(38281)] = 50;
            nextHandler[PathSite.ClearVector(31391)] = 50;
            nextHandler[PathSite.ClearVector(38288)] = 51;
            nextHandler[PathSite.ClearVector(31394)] = 51;
            nextHandler[PathSite.ClearVector(38299)] = 52;
            nextHandler[PathSite.ClearVector(31397)] = 52;
            nextHandler[PathSite.ClearVector(38306)] = 53;
            nextHandler[PathSite.ClearVector(31400)] = 53;
            nextHandler[PathSite.ClearVector(38321)] = 54;
            nextHandler[PathSite.ClearVector(163)] = 54;
            nextHandler[PathSite.ClearVector(37739)] = 55;
            nextHandler[PathSite.ClearVector(31403)] = 55;
            nextHandler[PathSite.ClearVector(38334)] = 56;
            nextHandler[PathSite.ClearVector(31406)] = 56;
            nextHandler[PathSite.ClearVector(38339)] = 57;
            nextHandler[PathSite.ClearVector(31409)] = 57;
            nextHandler[PathSite.ClearVector(38346)] = 58;
            nextHandler[PathSite.ClearVector(31412)] = 58;
            // Code 59 has a single key, which breaks the run of pairs.
            nextHandler[PathSite.ClearVector(31415)] = 59;
            // Pairs resume at 60 and alternate with single-key codes: 61 and 63 have one key,
            // while 60, 62 and 64 have two.
            nextHandler[PathSite.ClearVector(38355)] = 60;
            nextHandler[PathSite.ClearVector(31438)] = 60;
            nextHandler[PathSite.ClearVector(31457)] = 61;
            nextHandler[PathSite.ClearVector(38374)] = 62;
            nextHandler[PathSite.ClearVector(31482)] = 62;
            nextHandler[PathSite.ClearVector(31505)] = 63;
            // From 64 through 90 every code has two keys, with one line of each pair using an
            // argument near 31500.
            nextHandler[PathSite.ClearVector(38401)] = 64;
            nextHandler[PathSite.ClearVector(32229)] = 64;
            nextHandler[PathSite.ClearVector(38420)] = 65;
            nextHandler[PathSite.ClearVector(31545)] = 65;
            nextHandler[PathSite.ClearVector(38431)] = 66;
            nextHandler[PathSite.ClearVector(31548)] = 66;
            nextHandler[PathSite.ClearVector(38440)] = 67;
            nextHandler[PathSite.ClearVector(31551)] = 67;
            nextHandler[PathSite.ClearVector(38447)] = 68;
            nextHandler[PathSite.ClearVector(31554)] = 68;
            nextHandler[PathSite.ClearVector(38458)] = 69;
            nextHandler[PathSite.ClearVector(31557)] = 69;
            nextHandler[PathSite.ClearVector(38473)] = 70;
            nextHandler[PathSite.ClearVector(31560)] = 70;
            nextHandler[PathSite.ClearVector(38480)] = 71;
            nextHandler[PathSite.ClearVector(31563)] = 71;
            nextHandler[PathSite.ClearVector(38491)] = 72;
            nextHandler[PathSite.ClearVector(31566)] = 72;
            nextHandler[PathSite.ClearVector(38498)] = 73;
            nextHandler[PathSite.ClearVector(31569)] = 73;
            nextHandler[PathSite.ClearVector(38507)] = 74;
            nextHandler[PathSite.ClearVector(31572)] = 74;
            nextHandler[PathSite.ClearVector(38516)] = 75;
            nextHandler[PathSite.ClearVector(31575)] = 75;
            nextHandler[PathSite.ClearVector(38527)] = 76;
            nextHandler[PathSite.ClearVector(31578)] = 76;
            // The argument 32631 is used again later for code 149. If it yields the same string
            // both times, that later write replaces this 77. Code 77 then stays reachable only
            // through the key for 31581 on the next line.
            nextHandler[PathSite.ClearVector(32631)] = 77;
            nextHandler[PathSite.ClearVector(31581)] = 77;
            nextHandler[PathSite.ClearVector(38540)] = 78;
            nextHandler[PathSite.ClearVector(31584)] = 78;
            nextHandler[PathSite.ClearVector(38545)] = 79;
            nextHandler[PathSite.ClearVector(31587)] = 79;
            nextHandler[PathSite.ClearVector(37717)] = 80;
            nextHandler[PathSite.ClearVector(31590)] = 80;
            nextHandler[PathSite.ClearVector(38560)] = 81;
            nextHandler[PathSite.ClearVector(31593)] = 81;
            nextHandler[PathSite.ClearVector(38571)] = 82;
            nextHandler[PathSite.ClearVector(31596)] = 82;
            nextHandler[PathSite.ClearVector(38578)] = 83;
            nextHandler[PathSite.ClearVector(31599)] = 83;
            nextHandler[PathSite.ClearVector(38589)] = 84;
            nextHandler[PathSite.ClearVector(31602)] = 84;
            nextHandler[PathSite.ClearVector(38596)] = 85;
            nextHandler[PathSite.ClearVector(31605)] = 85;
            nextHandler[PathSite.ClearVector(38611)] = 86;
            nextHandler[PathSite.ClearVector(31608)] = 86;
            nextHandler[PathSite.ClearVector(38624)] = 87;
            nextHandler[PathSite.ClearVector(31611)] = 87;
            nextHandler[PathSite.ClearVector(38635)] = 88;
            nextHandler[PathSite.ClearVector(31614)] = 88;
            nextHandler[PathSite.ClearVector(38640)] = 89;
            nextHandler[PathSite.ClearVector(31617)] = 89;
            nextHandler[PathSite.ClearVector(38647)] = 90;
            nextHandler[PathSite.ClearVector(31620)] = 90;
            // Codes 91, 92 and 93 have one key each.
            nextHandler[PathSite.ClearVector(31623)] = 91;
            nextHandler[PathSite.ClearVector(31642)] = 92;
            nextHandler[PathSite.ClearVector(31649)] = 93;
            // Code 94 ends the low block. No line assigns any value from 95 to 128, so those
            // integers never come out of this table.
            nextHandler[PathSite.ClearVector(38656)] = 94;
            nextHandler[PathSite.ClearVector(31670)] = 94;
            // The second block starts at 129 and runs to 222, again mostly with two keys per code.
            nextHandler[PathSite.ClearVector(38671)] = 129;
            nextHandler[PathSite.ClearVector(31691)] = 129;
            nextHandler[PathSite.ClearVector(38688)] = 130;
            nextHandler[PathSite.ClearVector(31712)] = 130;
            nextHandler[PathSite.ClearVector(37616)] = 131;
            nextHandler[PathSite.ClearVector(31721)] = 131;
            nextHandler[PathSite.ClearVector(31738)] = 132;
            nextHandler[PathSite.ClearVector(31790)] = 132;
            nextHandler[PathSite.ClearVector(37599)] = 133;
            nextHandler[PathSite.ClearVector(31755)] = 133;
            nextHandler[PathSite.ClearVector(31762)] = 134;
            nextHandler[PathSite.ClearVector(32741)] = 134;
            nextHandler[PathSite.ClearVector(38701)] = 135;
            nextHandler[PathSite.ClearVector(31775)] = 135;
            nextHandler[PathSite.ClearVector(38710)] = 136;
            nextHandler[PathSite.ClearVector(32326)] = 136;
            nextHandler[PathSite.ClearVector(38725)] = 137;
            nextHandler[PathSite.ClearVector(32917)] = 137;
            nextHandler[PathSite.ClearVector(38736)] = 138;
            nextHandler[PathSite.ClearVector(32434)] = 138;
            nextHandler[PathSite.ClearVector(38747)] = 139;
            nextHandler[PathSite.ClearVector(31855)] = 139;
            // The argument 32610 appears again later for code 184. Under the same last-write rule,
            // 140 would then keep only the key for 38766.
            nextHandler[PathSite.ClearVector(38766)] = 140;
            nextHandler[PathSite.ClearVector(32610)] = 140;
            nextHandler[PathSite.ClearVector(38785)] = 141;
            // This is the second use of 31129. With equal strings, the 13 set earlier is
            // overwritten and the key now gives 141. Swapping the order of the two lines would
            // flip the outcome to 13, because the indexer keeps whichever assignment runs last.
            nextHandler[PathSite.ClearVector(31129)] = 141;
            nextHandler[PathSite.ClearVector(38800)] = 142;
            nextHandler[PathSite.ClearVector(32834)] = 142;
            nextHandler[PathSite.ClearVector(38821)] = 143;
            nextHandler[PathSite.ClearVector(32283)] = 143;
            // Codes 144 and 145 have a single key each.
            nextHandler[PathSite.ClearVector(32760)] = 144;
            nextHandler[PathSite.ClearVector(32677)] = 145;
            nextHandler[PathSite.ClearVector(38840)] = 146;
            nextHandler[PathSite.ClearVector(32811)] = 146;
            nextHandler[PathSite.ClearVector(37635)] = 147;
            nextHandler[PathSite.ClearVector(32890)] = 147;
            // The argument 32873 is reused for code 183 further down. With equal strings that
            // later write wins, and 148 keeps only the key for 32240 on the next line.
            nextHandler[PathSite.ClearVector(32873)] = 148;
            nextHandler[PathSite.ClearVector(32240)] = 148;
            nextHandler[PathSite.ClearVector(38853)] = 149;
            // This is the second use of 32631. With equal strings it replaces the 77 set earlier,
            // so the key gives 149 once the method finishes.
            nextHandler[PathSite.ClearVector(32631)] = 149;
            nextHandler[PathSite.ClearVector(37660)] = 150;
            nextHandler[PathSite.ClearVector(32022)] = 150;
            nextHandler[PathSite.ClearVector(32041)] = 151;
            nextHandler[PathSite.ClearVector(31993)] = 151;
            // The argument 32728 recurs for code 215 near the end. With equal strings the later
            // write wins, and 152 keeps only the key for 32352.
            nextHandler[PathSite.ClearVector(32728)] = 152;
            nextHandler[PathSite.ClearVector(32352)] = 152;
            nextHandler[PathSite.ClearVector(37582)] = 153;
            nextHandler[PathSite.ClearVector(32587)] = 153;
            nextHandler[PathSite.ClearVector(38878)] = 154;
            nextHandler[PathSite.ClearVector(32488)] = 154;
            nextHandler[PathSite.ClearVector(37765)] = 155;
            nextHandler[PathSite.ClearVector(32135)] = 155;
            nextHandler[PathSite.ClearVector(32164)] = 156;
            nextHandler[PathSite.ClearVector(32707)] = 156;
            nextHandler[PathSite.ClearVector(38901)] = 157;
            nextHandler[PathSite.ClearVector(32662)] = 157;
            nextHandler[PathSite.ClearVector(38924)] = 158;
            nextHandler[PathSite.ClearVector(32784)] = 158;
            nextHandler[PathSite.ClearVector(38949)] = 159;
            nextHandler[PathSite.ClearVector(32204)] = 159;
            nextHandler[PathSite.ClearVector(38978)] = 160;
            nextHandler[PathSite.ClearVector(32991)] = 160;
            nextHandler[PathSite.ClearVector(38989)] = 161;
            nextHandler[PathSite.ClearVector(32936)] = 161;
            nextHandler[PathSite.ClearVector(39006)] = 162;
            nextHandler[PathSite.ClearVector(32949)] = 162;
            nextHandler[PathSite.ClearVector(39023)] = 163;
            nextHandler[PathSite.ClearVector(33015)] = 163;
            nextHandler[PathSite.ClearVector(39046)] = 164;
            nextHandler[PathSite.ClearVector(32972)] = 164;
            nextHandler[PathSite.ClearVector(39075)] = 165;
            nextHandler[PathSite.ClearVector(33004)] = 165;
            nextHandler[PathSite.ClearVector(39096)] = 166;
            nextHandler[PathSite.ClearVector(32429)] = 166;
            nextHandler[PathSite.ClearVector(39113)] = 167;
            nextHandler[PathSite.ClearVector(33028)] = 167;
            nextHandler[PathSite.ClearVector(39138)] = 168;
            nextHandler[PathSite.ClearVector(33100)] = 168;
            nextHandler[PathSite.ClearVector(39149)] = 169;
            nextHandler[PathSite.ClearVector(33045)] = 169;
            nextHandler[PathSite.ClearVector(39178)] = 170;
            nextHandler[PathSite.ClearVector(33058)] = 170;
            nextHandler[PathSite.ClearVector(39207)] = 171;
            nextHandler[PathSite.ClearVector(33081)] = 171;
            nextHandler[PathSite.ClearVector(39226)] = 172;
            nextHandler[PathSite.ClearVector(33168)] = 172;
            nextHandler[PathSite.ClearVector(39251)] = 173;
            nextHandler[PathSite.ClearVector(33113)] = 173;
            nextHandler[PathSite.ClearVector(39276)] = 174;
            nextHandler[PathSite.ClearVector(33126)] = 174;
            nextHandler[PathSite.ClearVector(39291)] = 175;
            nextHandler[PathSite.ClearVector(33149)] = 175;
            nextHandler[PathSite.ClearVector(39312)] = 176;
            nextHandler[PathSite.ClearVector(32655)] = 176;
            nextHandler[PathSite.ClearVector(39323)] = 177;
            nextHandler[PathSite.ClearVector(33181)] = 177;
            nextHandler[PathSite.ClearVector(39340)] = 178;
            nextHandler[PathSite.ClearVector(33249)] = 178;
            nextHandler[PathSite.ClearVector(39367)] = 179;
            nextHandler[PathSite.ClearVector(33194)] = 179;
            nextHandler[PathSite.ClearVector(39396)] = 180;
            nextHandler[PathSite.ClearVector(33207)] = 180;
            nextHandler[PathSite.ClearVector(37702)] = 181;
            nextHandler[PathSite.ClearVector(33262)] = 181;
            nextHandler[PathSite.ClearVector(37750)] = 182;
            nextHandler[PathSite.ClearVector(33230)] = 182;
            nextHandler[PathSite.ClearVector(39425)] = 183;
            // This is the second use of 32873. If the strings match, the earlier 148 becomes 183
            // for this key.
            nextHandler[PathSite.ClearVector(32873)] = 183;
            // This is the second use of 32610. If the strings match, the earlier 140 becomes 184
            // for this key, and this line plus the next give 184 its usual two keys.
            nextHandler[PathSite.ClearVector(32610)] = 184;
            nextHandler[PathSite.ClearVector(32470)] = 184;
            nextHandler[PathSite.ClearVector(39440)] = 185;
            nextHandler[PathSite.ClearVector(33343)] = 185;
            nextHandler[PathSite.ClearVector(39461)] = 186;
            nextHandler[PathSite.ClearVector(33288)] = 186;
            nextHandler[PathSite.ClearVector(39480)] = 187;
            nextHandler[PathSite.ClearVector(33301)] = 187;
            nextHandler[PathSite.ClearVector(39505)] = 188;
            nextHandler[PathSite.ClearVector(33324)] = 188;
            nextHandler[PathSite.ClearVector(39530)] = 189;
            nextHandler[PathSite.ClearVector(33356)] = 189;
            nextHandler[PathSite.ClearVector(39551)] = 190;
            nextHandler[PathSite.ClearVector(32696)] = 190;
            nextHandler[PathSite.ClearVector(39578)] = 191;
            nextHandler[PathSite.ClearVector(32566)] = 191;
            nextHandler[PathSite.ClearVector(37832)] = 192;
            nextHandler[PathSite.ClearVector(33456)] = 192;
            nextHandler[PathSite.ClearVector(39603)] = 193;
            nextHandler[PathSite.ClearVector(33401)] = 193;
            nextHandler[PathSite.ClearVector(39622)] = 194;
            nextHandler[PathSite.ClearVector(33414)] = 194;
            nextHandler[PathSite.ClearVector(39647)] = 195;
            nextHandler[PathSite.ClearVector(33480)] = 195;
            nextHandler[PathSite.ClearVector(39674)] = 196;
            nextHandler[PathSite.ClearVector(33437)] = 196;
            nextHandler[PathSite.ClearVector(37683)] = 197;
            nextHandler[PathSite.ClearVector(33469)] = 197;
            nextHandler[PathSite.ClearVector(39701)] = 198;
            nextHandler[PathSite.ClearVector(32513)] = 198;
            nextHandler[PathSite.ClearVector(39724)] = 199;
            nextHandler[PathSite.ClearVector(33493)] = 199;
            nextHandler[PathSite.ClearVector(39747)] = 200;
            nextHandler[PathSite.ClearVector(33565)] = 200;
            nextHandler[PathSite.ClearVector(39770)] = 201;
            nextHandler[PathSite.ClearVector(33510)] = 201;
            nextHandler[PathSite.ClearVector(39797)] = 202;
            nextHandler[PathSite.ClearVector(33523)] = 202;
            nextHandler[PathSite.ClearVector(39824)] = 203;
            nextHandler[PathSite.ClearVector(33546)] = 203;
            nextHandler[PathSite.ClearVector(39851)] = 204;
            nextHandler[PathSite.ClearVector(33633)] = 204;
            nextHandler[PathSite.ClearVector(39874)] = 205;
            nextHandler[PathSite.ClearVector(33578)] = 205;
            nextHandler[PathSite.ClearVector(39899)] = 206;
            nextHandler[PathSite.ClearVector(33591)] = 206;
            nextHandler[PathSite.ClearVector(39922)] = 207;
            nextHandler[PathSite.ClearVector(33614)] = 207;
            // Code 208 has just one key. It is the only single-key code from 146 through 222.
            nextHandler[PathSite.ClearVector(32866)] = 208;
            nextHandler[PathSite.ClearVector(39937)] = 209;
            nextHandler[PathSite.ClearVector(33646)] = 209;
            nextHandler[PathSite.ClearVector(37722)] = 210;
            nextHandler[PathSite.ClearVector(33714)] = 210;
            nextHandler[PathSite.ClearVector(39958)] = 211;
            nextHandler[PathSite.ClearVector(33659)] = 211;
            nextHandler[PathSite.ClearVector(39979)] = 212;
            nextHandler[PathSite.ClearVector(33672)] = 212;
            nextHandler[PathSite.ClearVector(40000)] = 213;
            nextHandler[PathSite.ClearVector(33727)] = 213;
            nextHandler[PathSite.ClearVector(40021)] = 214;
            nextHandler[PathSite.ClearVector(33695)] = 214;
            nextHandler[PathSite.ClearVector(40046)] = 215;
            // This is the second use of 32728. With equal strings it replaces the earlier 152 with
            // 215.
            nextHandler[PathSite.ClearVector(32728)] = 215;
            nextHandler[PathSite.ClearVector(40071)] = 216;
            nextHandler[PathSite.ClearVector(32548)] = 216;
            nextHandler[PathSite.ClearVector(40096)] = 217;
            nextHandler[PathSite.ClearVector(33808)] = 217;
            nextHandler[PathSite.ClearVector(40125)] = 218;
            nextHandler[PathSite.ClearVector(33753)] = 218;
            nextHandler[PathSite.ClearVector(40154)] = 219;
            nextHandler[PathSite.ClearVector(33766)] = 219;
            nextHandler[PathSite.ClearVector(40183)] = 220;
            nextHandler[PathSite.ClearVector(33789)] = 220;
            nextHandler[PathSite.ClearVector(40208)] = 221;
            nextHandler[PathSite.ClearVector(33821)] = 221;
            nextHandler[PathSite.ClearVector(40235)] = 222;
            // Code 222 is the highest value set. After this line SortDevice returns, and
            // nextHandler holds every entry above, keeping the later of any two writes to the same
            // key.
            nextHandler[PathSite.ClearVector(32773)] = 222;
        }
    }
}
