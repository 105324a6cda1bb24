/*
 * Builds the static string-to-integer lookup dataID. Its keys are the strings that
 * DomainSettings.ListControl returns for fixed numeric arguments. ReplaceAction creates a fresh
 * dictionary and then stores entries one statement at a time, and most codes get two keys, so a
 * lookup with either string returns the same code. The codes run from 0 to 94 and then from 129 to
 * 222. Entries are set through the indexer, so a later store to a key already present replaces the
 * earlier value instead of failing. The order of statements therefore decides the result whenever
 * two calls produce the same string.
 */
using System.Collections.Generic;
using System.Resources;

namespace MivaFen.Render.Xamarin.Mac
{
    internal partial class DirectoryType : TemplateTree
    {
        /// <summary>
        /// Takes no arguments and returns nothing: its whole effect is the new object left in
        /// dataID. Each call discards the previous dictionary, so entries that other code added to
        /// the old one are gone afterwards. A reference to the old object held elsewhere keeps
        /// seeing the old contents. Filling the table makes 342 calls to ListControl, one per
        /// statement.
        /// </summary>
        static void ReplaceAction()
        {
            // A Dictionary created without a comparer uses default string equality, which is
            // ordinal and case-sensitive, so a lookup must match the ListControl string exactly,
            // including letter case. dataID points at the new dictionary before any entry is
            // added, so code that reads dataID while this method is still running sees a partly
            // filled table.
            dataID = new Dictionary<string, int>();
            // Each key is the string ListControl returns for the given number; the number is only
            // an argument and is never stored. Here 0 is stored under the string for 30922, so
            // dataID[DomainSettings.ListControl(30922)] later reads 0. If ListControl returned
            // null, the indexer would throw ArgumentNullException, and only the entries stored
            // before that point would remain.
            dataID[DomainSettings.ListControl(30922)] = 0;
            dataID[DomainSettings.ListControl(30933)] = 1;
            // A code with two statements has two keys and one value: the strings for 38024 and
            // 30946 both map to 2. Codes 1 above and 3 below have a single key each, so not every
            // code has a second spelling.
            dataID[DomainSettings.ListControl(38024)] = 2;
            dataID[DomainSettings.ListControl(30946)] = 2;
            dataID[DomainSettings.ListControl(30963)] = 3;
            dataID[DomainSettings.ListControl(38043)] = 4;
            dataID[DomainSettings.ListControl(30984)] = 4;
            // A single-key code such as 5 or 6 can be reached through only one string. If that
            // statement were removed, no other key would lead to the code: TryGetValue would
            // report the key absent, and the indexer would throw KeyNotFoundException.
            dataID[DomainSettings.ListControl(30997)] = 5;
            dataID[DomainSettings.ListControl(31012)] = 6;
            dataID[DomainSettings.ListControl(38066)] = 7;
            dataID[DomainSettings.ListControl(31807)] = 7;
            dataID[DomainSettings.ListControl(31052)] = 8;
            dataID[DomainSettings.ListControl(31071)] = 9;
            dataID[DomainSettings.ListControl(38083)] = 10;
            dataID[DomainSettings.ListControl(31092)] = 10;
            dataID[DomainSettings.ListControl(31109)] = 11;
            dataID[DomainSettings.ListControl(31118)] = 12;
            dataID[DomainSettings.ListControl(32855)] = 13;
            dataID[DomainSettings.ListControl(31129)] = 13;
            dataID[DomainSettings.ListControl(31142)] = 14;
            dataID[DomainSettings.ListControl(31155)] = 15;
            dataID[DomainSettings.ListControl(31166)] = 16;
            dataID[DomainSettings.ListControl(31175)] = 17;
            dataID[DomainSettings.ListControl(31182)] = 18;
            dataID[DomainSettings.ListControl(31189)] = 19;
            dataID[DomainSettings.ListControl(31200)] = 20;
            dataID[DomainSettings.ListControl(31209)] = 21;
            dataID[DomainSettings.ListControl(31218)] = 22;
            dataID[DomainSettings.ListControl(31225)] = 23;
            dataID[DomainSettings.ListControl(31236)] = 24;
            dataID[DomainSettings.ListControl(31247)] = 25;
            dataID[DomainSettings.ListControl(31256)] = 26;
            dataID[DomainSettings.ListControl(31267)] = 27;
            dataID[DomainSettings.ListControl(31286)] = 28;
            dataID[DomainSettings.ListControl(31295)] = 29;
            dataID[DomainSettings.ListControl(31306)] = 30;
            dataID[DomainSettings.ListControl(31321)] = 31;
            dataID[DomainSettings.ListControl(38108)] = 32;
            dataID[DomainSettings.ListControl(31338)] = 32;
            dataID[DomainSettings.ListControl(38127)] = 33;
            dataID[DomainSettings.ListControl(31343)] = 33;
            dataID[DomainSettings.ListControl(38138)] = 34;
            dataID[DomainSettings.ListControl(31346)] = 34;
            dataID[DomainSettings.ListControl(38147)] = 35;
            dataID[DomainSettings.ListControl(31349)] = 35;
            dataID[DomainSettings.ListControl(37788)] = 36;
            dataID[DomainSettings.ListControl(31352)] = 36;
            dataID[DomainSettings.ListControl(38154)] = 37;
            dataID[DomainSettings.ListControl(31355)] = 37;
            dataID[DomainSettings.ListControl(38169)] = 38;
            dataID[DomainSettings.ListControl(31358)] = 38;
            dataID[DomainSettings.ListControl(38176)] = 39;
            dataID[DomainSettings.ListControl(31361)] = 39;
            dataID[DomainSettings.ListControl(38187)] = 40;
            // Arguments such as 166 here and 163 further down are much smaller than the ones
            // around them but are handled the same way; the dictionary sees only the returned
            // string.
            dataID[DomainSettings.ListControl(166)] = 40;
            dataID[DomainSettings.ListControl(38194)] = 41;
            dataID[DomainSettings.ListControl(31364)] = 41;
            dataID[DomainSettings.ListControl(38203)] = 42;
            dataID[DomainSettings.ListControl(31367)] = 42;
            dataID[DomainSettings.ListControl(38216)] = 43;
            dataID[DomainSettings.ListControl(31370)] = 43;
            dataID[DomainSettings.ListControl(38227)] = 44;
            dataID[DomainSettings.ListControl(31373)] = 44;
            dataID[DomainSettings.ListControl(38240)] = 45;
            dataID[DomainSettings.ListControl(31376)] = 45;
            dataID[DomainSettings.ListControl(38245)] = 46;
            dataID[DomainSettings.ListControl(31379)] = 46;
            dataID[DomainSettings.ListControl(38250)] = 47;
            dataID[DomainSettings.ListControl(31382)] = 47;
            dataID[DomainSettings.ListControl(38265)] = 48;
            dataID[DomainSettings.ListControl(31385)] = 48;
            dataID[DomainSettings.ListControl(38270)] = 49;
            dataID[DomainSettings.ListControl(31388)] = 49;
            dataID[DomainSettings.ListControl(38281)] = 50;
            dataID[DomainSettings.ListControl(31391)] = 50;
            dataID[DomainSettings.ListControl(38288)] = 51;
            dataID[DomainSettings.ListControl(31394)] = 51;
            dataID[DomainSettings.ListControl(38299)] = 52;
            dataID[DomainSettings.ListControl(31397)] = 52;
            dataID[DomainSettings.ListControl(38306)] = 53;
            dataID[DomainSettings.ListControl(31400)] = 53;
            dataID[DomainSettings.ListControl(38321)] = 54;
            dataID[DomainSettings.ListControl(163)] = 54;
            dataID[DomainSettings.ListControl(37739)] = 55;
            dataID[DomainSettings.ListControl(31403)] = 55;
            dataID[DomainSettings.ListControl(38334)] = 56;
            dataID[DomainSettings.ListControl(31406)] = 56;
            dataID[DomainSettings.ListControl(38339)] = 57;
            dataID[DomainSettings.ListControl(31409)] = 57;
            dataID[DomainSettings.ListControl(38346)] = 58;
            dataID[DomainSettings.ListControl(31412)] = 58;
            // Code 59 has one key, and so do 61 and 63 a few statements below. Their neighbours
            // 60, 62 and 64 have two each.
            dataID[DomainSettings.ListControl(31415)] = 59;
            dataID[DomainSettings.ListControl(38355)] = 60;
            dataID[DomainSettings.ListControl(31438)] = 60;
            dataID[DomainSettings.ListControl(31457)] = 61;
            dataID[DomainSettings.ListControl(38374)] = 62;
            dataID[DomainSettings.ListControl(31482)] = 62;
            dataID[DomainSettings.ListControl(31505)] = 63;
            dataID[DomainSettings.ListControl(38401)] = 64;
            dataID[DomainSettings.ListControl(32229)] = 64;
            dataID[DomainSettings.ListControl(38420)] = 65;
            dataID[DomainSettings.ListControl(31545)] = 65;
            dataID[DomainSettings.ListControl(38431)] = 66;
            dataID[DomainSettings.ListControl(31548)] = 66;
            dataID[DomainSettings.ListControl(38440)] = 67;
            dataID[DomainSettings.ListControl(31551)] = 67;
            dataID[DomainSettings.ListControl(38447)] = 68;
            dataID[DomainSettings.ListControl(31554)] = 68;
            dataID[DomainSettings.ListControl(38458)] = 69;
            dataID[DomainSettings.ListControl(31557)] = 69;
            dataID[DomainSettings.ListControl(38473)] = 70;
            dataID[DomainSettings.ListControl(31560)] = 70;
            dataID[DomainSettings.ListControl(38480)] = 71;
            dataID[DomainSettings.ListControl(31563)] = 71;
            dataID[DomainSettings.ListControl(38491)] = 72;
            dataID[DomainSettings.ListControl(31566)] = 72;
            dataID[DomainSettings.ListControl(38498)] = 73;
            dataID[DomainSettings.ListControl(31569)] = 73;
            dataID[DomainSettings.ListControl(38507)] = 74;
            dataID[DomainSettings.ListControl(31572)] = 74;
            dataID[DomainSettings.ListControl(38516)] = 75;
            dataID[DomainSettings.ListControl(31575)] = 75;
            dataID[DomainSettings.ListControl(38527)] = 76;
            dataID[DomainSettings.ListControl(31578)] = 76;
            // Argument 32631 stores 77 here and is stored again as 149 further down. If both calls
            // return the same string, that key ends at 149.
            dataID[DomainSettings.ListControl(32631)] = 77;
            dataID[DomainSettings.ListControl(31581)] = 77;
            dataID[DomainSettings.ListControl(38540)] = 78;
            dataID[DomainSettings.ListControl(31584)] = 78;
            dataID[DomainSettings.ListControl(38545)] = 79;
            dataID[DomainSettings.ListControl(31587)] = 79;
            dataID[DomainSettings.ListControl(37717)] = 80;
            dataID[DomainSettings.ListControl(31590)] = 80;
            dataID[DomainSettings.ListControl(38560)] = 81;
            dataID[DomainSettings.ListControl(31593)] = 81;
            dataID[DomainSettings.ListControl(38571)] = 82;
            dataID[DomainSettings.ListControl(31596)] = 82;
            dataID[DomainSettings.ListControl(38578)] = 83;
            dataID[DomainSettings.ListControl(31599)] = 83;
            dataID[DomainSettings.ListControl(38589)] = 84;
            dataID[DomainSettings.ListControl(31602)] = 84;
            dataID[DomainSettings.ListControl(38596)] = 85;
            dataID[DomainSettings.ListControl(31605)] = 85;
            dataID[DomainSettings.ListControl(38611)] = 86;
            dataID[DomainSettings.ListControl(31608)] = 86;
            dataID[DomainSettings.ListControl(38624)] = 87;
            dataID[DomainSettings.ListControl(31611)] = 87;
            dataID[DomainSettings.ListControl(38635)] = 88;
            dataID[DomainSettings.ListControl(31614)] = 88;
            dataID[DomainSettings.ListControl(38640)] = 89;
            dataID[DomainSettings.ListControl(31617)] = 89;
            dataID[DomainSettings.ListControl(38647)] = 90;
            dataID[DomainSettings.ListControl(31620)] = 90;
            // Codes 91, 92 and 93 have one key each, and the first run of codes ends at 94 two
            // statements below.
            dataID[DomainSettings.ListControl(31623)] = 91;
            dataID[DomainSettings.ListControl(31642)] = 92;
            dataID[DomainSettings.ListControl(31649)] = 93;
            dataID[DomainSettings.ListControl(38656)] = 94;
            dataID[DomainSettings.ListControl(31670)] = 94;
            // The code after 94 is 129, so none of 95 through 128 is stored. Every value read from
            // dataID as filled here falls in 0 to 94 or 129 to 222.
            dataID[DomainSettings.ListControl(38671)] = 129;
            dataID[DomainSettings.ListControl(31691)] = 129;
            dataID[DomainSettings.ListControl(38688)] = 130;
            dataID[DomainSettings.ListControl(31712)] = 130;
            dataID[DomainSettings.ListControl(37616)] = 131;
            dataID[DomainSettings.ListControl(31721)] = 131;
            dataID[DomainSettings.ListControl(31738)] = 132;
            dataID[DomainSettings.ListControl(31790)] = 132;
            dataID[DomainSettings.ListControl(37599)] = 133;
            dataID[DomainSettings.ListControl(31755)] = 133;
            dataID[DomainSettings.ListControl(31762)] = 134;
            dataID[DomainSettings.ListControl(32741)] = 134;
            dataID[DomainSettings.ListControl(38701)] = 135;
            dataID[DomainSettings.ListControl(31775)] = 135;
            dataID[DomainSettings.ListControl(38710)] = 136;
            dataID[DomainSettings.ListControl(32326)] = 136;
            dataID[DomainSettings.ListControl(38725)] = 137;
            dataID[DomainSettings.ListControl(32917)] = 137;
            dataID[DomainSettings.ListControl(38736)] = 138;
            dataID[DomainSettings.ListControl(32434)] = 138;
            dataID[DomainSettings.ListControl(38747)] = 139;
            dataID[DomainSettings.ListControl(31855)] = 139;
            dataID[DomainSettings.ListControl(38766)] = 140;
            // Argument 32610 stores 140 here and is stored again further down with 184. The later
            // statement decides what stays under that string.
            dataID[DomainSettings.ListControl(32610)] = 140;
            dataID[DomainSettings.ListControl(38785)] = 141;
            // Argument 31129 was stored with 13 near the top of the method. This store replaces
            // that value, so after the method ends the key yields 141, provided ListControl
            // returns equal strings for equal arguments. Code 13 is then left with only the key
            // for 32855.
            dataID[DomainSettings.ListControl(31129)] = 141;
            dataID[DomainSettings.ListControl(38800)] = 142;
            dataID[DomainSettings.ListControl(32834)] = 142;
            dataID[DomainSettings.ListControl(38821)] = 143;
            dataID[DomainSettings.ListControl(32283)] = 143;
            // Codes 144 and 145 have one key each. Together with 208, they are the only codes from
            // 129 upward without a second key.
            dataID[DomainSettings.ListControl(32760)] = 144;
            dataID[DomainSettings.ListControl(32677)] = 145;
            dataID[DomainSettings.ListControl(38840)] = 146;
            dataID[DomainSettings.ListControl(32811)] = 146;
            dataID[DomainSettings.ListControl(37635)] = 147;
            dataID[DomainSettings.ListControl(32890)] = 147;
            // Argument 32873 maps to 148 here and to 183 later. Only the last store survives, so
            // once the method completes, code 148 keeps just the key for 32240.
            dataID[DomainSettings.ListControl(32873)] = 148;
            dataID[DomainSettings.ListControl(32240)] = 148;
            dataID[DomainSettings.ListControl(38853)] = 149;
            // Reassigns the string for 32631 from 77 to 149. Code 77 stays reachable only through
            // the string for 31581.
            dataID[DomainSettings.ListControl(32631)] = 149;
            dataID[DomainSettings.ListControl(37660)] = 150;
            dataID[DomainSettings.ListControl(32022)] = 150;
            dataID[DomainSettings.ListControl(32041)] = 151;
            dataID[DomainSettings.ListControl(31993)] = 151;
            // Argument 32728 stores 152 now and 215 later, so code 152 ends with only the key for
            // 32352.
            dataID[DomainSettings.ListControl(32728)] = 152;
            dataID[DomainSettings.ListControl(32352)] = 152;
            dataID[DomainSettings.ListControl(37582)] = 153;
            dataID[DomainSettings.ListControl(32587)] = 153;
            dataID[DomainSettings.ListControl(38878)] = 154;
            dataID[DomainSettings.ListControl(32488)] = 154;
            dataID[DomainSettings.ListControl(37765)] = 155;
            dataID[DomainSettings.ListControl(32135)] = 155;
            dataID[DomainSettings.ListControl(32164)] = 156;
            dataID[DomainSettings.ListControl(32707)] = 156;
            dataID[DomainSettings.ListControl(38901)] = 157;
            dataID[DomainSettings.ListControl(32662)] = 157;
            dataID[DomainSettings.ListControl(38924)] = 158;
            dataID[DomainSettings.ListControl(32784)] = 158;
            dataID[DomainSettings.ListControl(38949)] = 159;
            dataID[DomainSettings.ListControl(32204)] = 159;
            dataID[DomainSettings.ListControl(38978)] = 160;
            dataID[DomainSettings.ListControl(32991)] = 160;
            dataID[DomainSettings.ListControl(38989)] = 161;
            dataID[DomainSettings.ListControl(32936)] = 161;
            dataID[DomainSettings.ListControl(39006)] = 162;
            dataID[DomainSettings.ListControl(32949)] = 162;
            dataID[DomainSettings.ListControl(39023)] = 163;
            dataID[DomainSettings.ListControl(33015)] = 163;
            dataID[DomainSettings.ListControl(39046)] = 164;
            dataID[DomainSettings.ListControl(32972)] = 164;
            dataID[DomainSettings.ListControl(39075)] = 165;
            dataID[DomainSettings.ListControl(33004)] = 165;
            dataID[DomainSettings.ListControl(39096)] = 166;
            dataID[DomainSettings.ListControl(32429)] = 166;
            dataID[DomainSettings.ListControl(39113)] = 167;
            dataID[DomainSettings.ListControl(33028)] = 167;
            dataID[DomainSettings.ListControl(39138)] = 168;
            dataID[DomainSettings.ListControl(33100)] = 168;
            dataID[DomainSettings.ListControl(39149)] = 169;
            dataID[DomainSettings.ListControl(33045)] = 169;
            dataID[DomainSettings.ListControl(39178)] = 170;
            dataID[DomainSettings.ListControl(33058)] = 170;
            dataID[DomainSettings.ListControl(39207)] = 171;
            dataID[DomainSettings.ListControl(33081)] = 171;
            dataID[DomainSettings.ListControl(39226)] = 172;
            dataID[DomainSettings.ListControl(33168)] = 172;
            dataID[DomainSettings.ListControl(39251)] = 173;
            dataID[DomainSettings.ListControl(33113)] = 173;
            dataID[DomainSettings.ListControl(39276)] = 174;
            dataID[DomainSettings.ListControl(33126)] = 174;
            dataID[DomainSettings.ListControl(39291)] = 175;
            dataID[DomainSettings.ListControl(33149)] = 175;
            dataID[DomainSettings.ListControl(39312)] = 176;
            dataID[DomainSettings.ListControl(32655)] = 176;
            dataID[DomainSettings.ListControl(39323)] = 177;
            dataID[DomainSettings.ListControl(33181)] = 177;
            dataID[DomainSettings.ListControl(39340)] = 178;
            dataID[DomainSettings.ListControl(33249)] = 178;
            dataID[DomainSettings.ListControl(39367)] = 179;
            dataID[DomainSettings.ListControl(33194)] = 179;
            dataID[DomainSettings.ListControl(39396)] = 180;
            dataID[DomainSettings.ListControl(33207)] = 180;
            dataID[DomainSettings.ListControl(37702)] = 181;
            dataID[DomainSettings.ListControl(33262)] = 181;
            dataID[DomainSettings.ListControl(37750)] = 182;
            dataID[DomainSettings.ListControl(33230)] = 182;
            dataID[DomainSettings.ListControl(39425)] = 183;
            // Moves the string for 32873 from 148 to 183. Neither argument for 183 is stored again
            // afterwards, so both of its keys remain when the method returns.
            dataID[DomainSettings.ListControl(32873)] = 183;
            // Argument 32610 moves from 140 to 184 here, which leaves 140 with only the key for
            // 38766. Code 184 keeps both this key and the key for 32470.
            dataID[DomainSettings.ListControl(32610)] = 184;
            dataID[DomainSettings.ListControl(32470)] = 184;
            dataID[DomainSettings.ListControl(39440)] = 185;
            dataID[DomainSettings.ListControl(33343)] = 185;
            dataID[DomainSettings.ListControl(39461)] = 186;
            dataID[DomainSettings.ListControl(33288)] = 186;
            dataID[DomainSettings.ListControl(39480)] = 187;
            dataID[DomainSettings.ListControl(33301)] = 187;
            dataID[DomainSettings.ListControl(39505)] = 188;
            dataID[DomainSettings.ListControl(33324)] = 188;
            dataID[DomainSettings.ListControl(39530)] = 189;
            dataID[DomainSettings.ListControl(33356)] = 189;
            dataID[DomainSettings.ListControl(39551)] = 190;
            dataID[DomainSettings.ListControl(32696)] = 190;
            dataID[DomainSettings.ListControl(39578)] = 191;
            dataID[DomainSettings.ListControl(32566)] = 191;
            dataID[DomainSettings.ListControl(37832)] = 192;
            dataID[DomainSettings.ListControl(33456)] = 192;
            dataID[DomainSettings.ListControl(39603)] = 193;
            dataID[DomainSettings.ListControl(33401)] = 193;
            dataID[DomainSettings.ListControl(39622)] = 194;
            dataID[DomainSettings.ListControl(33414)] = 194;
            dataID[DomainSettings.ListControl(39647)] = 195;
            dataID[DomainSettings.ListControl(33480)] = 195;
            dataID[DomainSettings.ListControl(39674)] = 196;
            dataID[DomainSettings.ListControl(33437)] = 196;
            dataID[DomainSettings.ListControl(37683)] = 197;
            dataID[DomainSettings.ListControl(33469)] = 197;
            dataID[DomainSettings.ListControl(39701)] = 198;
            dataID[DomainSettings.ListControl(32513)] = 198;
            dataID[DomainSettings.ListControl(39724)] = 199;
            dataID[DomainSettings.ListControl(33493)] = 199;
            dataID[DomainSettings.ListControl(39747)] = 200;
            dataID[DomainSettings.ListControl(33565)] = 200;
            dataID[DomainSettings.ListControl(39770)] = 201;
            dataID[DomainSettings.ListControl(33510)] = 201;
            dataID[DomainSettings.ListControl(39797)] = 202;
            dataID[DomainSettings.ListControl(33523)] = 202;
            dataID[DomainSettings.ListControl(39824)] = 203;
            dataID[DomainSettings.ListControl(33546)] = 203;
            dataID[DomainSettings.ListControl(39851)] = 204;
            dataID[DomainSettings.ListControl(33633)] = 204;
            dataID[DomainSettings.ListControl(39874)] = 205;
            dataID[DomainSettings.ListControl(33578)] = 205;
            dataID[DomainSettings.ListControl(39899)] = 206;
            dataID[DomainSettings.ListControl(33591)] = 206;
            dataID[DomainSettings.ListControl(39922)] = 207;
            dataID[DomainSettings.ListControl(33614)] = 207;
            // Code 208 is stored under a single string. Asking for 208 by any other key gives no
            // match.
            dataID[DomainSettings.ListControl(32866)] = 208;
            dataID[DomainSettings.ListControl(39937)] = 209;
            dataID[DomainSettings.ListControl(33646)] = 209;
            dataID[DomainSettings.ListControl(37722)] = 210;
            dataID[DomainSettings.ListControl(33714)] = 210;
            dataID[DomainSettings.ListControl(39958)] = 211;
            dataID[DomainSettings.ListControl(33659)] = 211;
            dataID[DomainSettings.ListControl(39979)] = 212;
            dataID[DomainSettings.ListControl(33672)] = 212;
            dataID[DomainSettings.ListControl(40000)] = 213;
            dataID[DomainSettings.ListControl(33727)] = 213;
            dataID[DomainSettings.ListControl(40021)] = 214;
            dataID[DomainSettings.ListControl(33695)] = 214;
            dataID[DomainSettings.ListControl(40046)] = 215;
            // This second store for 32728 replaces 152 with 215, so the final value under that
            // string is 215. Both keys of 215 then resolve to it.
            dataID[DomainSettings.ListControl(32728)] = 215;
            dataID[DomainSettings.ListControl(40071)] = 216;
            dataID[DomainSettings.ListControl(32548)] = 216;
            dataID[DomainSettings.ListControl(40096)] = 217;
            dataID[DomainSettings.ListControl(33808)] = 217;
            dataID[DomainSettings.ListControl(40125)] = 218;
            dataID[DomainSettings.ListControl(33753)] = 218;
            dataID[DomainSettings.ListControl(40154)] = 219;
            dataID[DomainSettings.ListControl(33766)] = 219;
            dataID[DomainSettings.ListControl(40183)] = 220;
            dataID[DomainSettings.ListControl(33789)] = 220;
            dataID[DomainSettings.ListControl(40208)] = 221;
            dataID[DomainSettings.ListControl(33821)] = 221;
            dataID[DomainSettings.ListControl(40235)] = 222;
            // This last store makes 222 the highest code in the table, and the method returns
            // after it with dataID complete. A lookup made before ReplaceAction has run cannot
            // find these keys through this method.
            dataID[DomainSettings.ListControl(32773)] = 222;
        }
    }
}
