/*
 * Builds a static table that turns strings returned by ClientSettings.UnregisterIcon into integer
 * codes, so that a string can be turned into its code with one dictionary lookup. ShowMethod
 * creates the dictionary and fills it line by line, and childCancel is the only state involved.
 * Because the field is static, every ResourceContext instance shares the one table. Most codes are
 * given two keys and some only one. The codes run from 0 to 94 and then from 129 to 222.
 * ShowMethod must run before anything reads childCancel, because until then the field holds null.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Android
{
    internal partial class ResourceContext : QueueCollection
    {
        /// <summary>
        /// Maps each key string to its integer code. It stays null until ShowMethod runs, and each
        /// call to ShowMethod puts a new instance in place, so a reference taken earlier still
        /// points at the old table. It uses the default string comparer, so keys match only when
        /// they are equal ordinally, with case counted.
        /// </summary>
        private static Dictionary<string , int> childCancel;

        /// <summary>
        /// Fills childCancel with the whole table in a fixed order, reading no instance state.
        /// Order matters here because every entry uses the indexer setter, which overwrites an
        /// existing key instead of throwing as Add would. So when the same key string is written
        /// twice, the later line decides its code. Being private, it can be called only from inside
        /// ResourceContext.
        /// </summary>
        private static void ShowMethod()
        {
            // The field is assigned before any entry is added. If a later line throws, such as the
            // indexer throwing ArgumentNullException for a null key, childCancel is left holding a
            // partly filled table rather than null. Code that reads the field while this method is
            // still running can likewise see a partial table.
            childCancel = new Dictionary<string , int>();
            // Codes 0 and 1 each get a single key. Entries are matched by the string
            // UnregisterIcon returns, never by the integer passed to it, so two different
            // arguments that return equal strings end up as one entry holding the later code.
            childCancel[ClientSettings.UnregisterIcon(30922)] = 0;
            childCancel[ClientSettings.UnregisterIcon(30933)] = 1;
            // From here many codes get two keys. The strings from 38024 and 30946 both map to 2,
            // so a lookup with either string returns 2. Going back from a code to its key is
            // therefore not one-to-one.
            childCancel[ClientSettings.UnregisterIcon(38024)] = 2;
            childCancel[ClientSettings.UnregisterIcon(30946)] = 2;
            childCancel[ClientSettings.UnregisterIcon(30963)] = 3;
            childCancel[ClientSettings.UnregisterIcon(38043)] = 4;
            childCancel[ClientSettings.UnregisterIcon(30984)] = 4;
            // Codes 5 and 6 have one key each, while 7 has two. Single and paired keys alternate
            // in this way up to 13, and from 14 through 31 each code gets exactly one key.
            childCancel[ClientSettings.UnregisterIcon(30997)] = 5;
            childCancel[ClientSettings.UnregisterIcon(31012)] = 6;
            childCancel[ClientSettings.UnregisterIcon(38066)] = 7;
            childCancel[ClientSettings.UnregisterIcon(31807)] = 7;
            childCancel[ClientSettings.UnregisterIcon(31052)] = 8;
            childCancel[ClientSettings.UnregisterIcon(31071)] = 9;
            childCancel[ClientSettings.UnregisterIcon(38083)] = 10;
            childCancel[ClientSettings.UnregisterIcon(31092)] = 10;
            childCancel[ClientSettings.UnregisterIcon(31109)] = 11;
            childCancel[ClientSettings.UnregisterIcon(31118)] = 12;
            // The string from 31129 is given 13 here and 141 much further down. If UnregisterIcon
            // returns equal strings for equal arguments, that later write wins, and code 13 is
            // then reached only through the string from 32855.
            childCancel[ClientSettings.UnregisterIcon(32855)] = 13;
            childCancel[ClientSettings.UnregisterIcon(31129)] = 13;
            childCancel[ClientSettings.UnregisterIcon(31142)] = 14;
            childCancel[ClientSettings.UnregisterIcon(31155)] = 15;
            childCancel[ClientSettings.UnregisterIcon(31166)] = 16;
            childCancel[ClientSettings.UnregisterIcon(31175)] = 17;
            childCancel[ClientSettings.UnregisterIcon(31182)] = 18;
            childCancel[ClientSettings.UnregisterIcon(31189)] = 19;
            childCancel[ClientSettings.UnregisterIcon(31200)] = 20;
            childCancel[ClientSettings.UnregisterIcon(31209)] = 21;
            childCancel[ClientSettings.UnregisterIcon(31218)] = 22;
            childCancel[ClientSettings.UnregisterIcon(31225)] = 23;
            childCancel[ClientSettings.UnregisterIcon(31236)] = 24;
            childCancel[ClientSettings.UnregisterIcon(31247)] = 25;
            childCancel[ClientSettings.UnregisterIcon(31256)] = 26;
            childCancel[ClientSettings.UnregisterIcon(31267)] = 27;
            childCancel[ClientSettings.UnregisterIcon(31286)] = 28;
            childCancel[ClientSettings.UnregisterIcon(31295)] = 29;
            childCancel[ClientSettings.UnregisterIcon(31306)] = 30;
            childCancel[ClientSettings.UnregisterIcon(31321)] = 31;
            // From 32 through 58 each code gets two keys. To add another key for an existing code,
            // add one more line with that code. A line whose key already exists elsewhere does not
            // add anything; it moves that key to the new code.
            childCancel[ClientSettings.UnregisterIcon(38108)] = 32;
            childCancel[ClientSettings.UnregisterIcon(31338)] = 32;
            childCancel[ClientSettings.UnregisterIcon(38127)] = 33;
            childCancel[ClientSettings.UnregisterIcon(31343)] = 33;
            childCancel[ClientSettings.UnregisterIcon(38138)] = 34;
            childCancel[ClientSettings.UnregisterIcon(31346)] = 34;
            childCancel[ClientSettings.UnregisterIcon(38147)] = 35;
            childCancel[ClientSettings.UnregisterIcon(31349)] = 35;
            childCancel[ClientSettings.UnregisterIcon(37788)] = 36;
            childCancel[ClientSettings.UnregisterIcon(31352)] = 36;
            childCancel[ClientSettings.UnregisterIcon(38154)] = 37;
            childCancel[ClientSettings.UnregisterIcon(31355)] = 37;
            childCancel[ClientSettings.UnregisterIcon(38169)] = 38;
            childCancel[ClientSettings.UnregisterIcon(31358)] = 38;
            childCancel[ClientSettings.UnregisterIcon(38176)] = 39;
            childCancel[ClientSettings.UnregisterIcon(31361)] = 39;
            childCancel[ClientSettings.UnregisterIcon(38187)] = 40;
            childCancel[ClientSettings.UnregisterIcon(166)] = 40;
            childCancel[ClientSettings.UnregisterIcon(38194)] = 41;
            childCancel[ClientSettings.UnregisterIcon(31364)] = 41;
            childCancel[ClientSettings.UnregisterIcon(38203)] = 42;
            childCancel[ClientSettings.UnregisterIcon(31367)] = 42;
            childCancel[ClientSettings.UnregisterIcon(38216)] = 43;
            childCancel[ClientSettings.UnregisterIcon(31370)] = 43;
            childCancel[ClientSettings.UnregisterIcon(38227)] = 44;
            childCancel[ClientSettings.UnregisterIcon(31373)] = 44;
            childCancel[ClientSettings.UnregisterIcon(38240)] = 45;
            childCancel[ClientSettings.UnregisterIcon(31376)] = 45;
            childCancel[ClientSettings.UnregisterIcon(38245)] = 46;
            childCancel[ClientSettings.UnregisterIcon(31379)] = 46;
            childCancel[ClientSettings.UnregisterIcon(38250)] = 47;
            childCancel[ClientSettings.UnregisterIcon(31382)] = 47;
            childCancel[ClientSettings.UnregisterIcon(38265)] = 48;
            childCancel[ClientSettings.UnregisterIcon(31385)] = 48;
            childCancel[ClientSettings.UnregisterIcon(38270)] = 49;
            childCancel[ClientSettings.UnregisterIcon(31388)] = 49;
            childCancel[ClientSettings.UnregisterIcon(38281)] = 50;
            childCancel[ClientSettings.UnregisterIcon(31391)] = 50;
            childCancel[ClientSettings.UnregisterIcon(38288)] = 51;
            childCancel[ClientSettings.UnregisterIcon(31394)] = 51;
            childCancel[ClientSettings.UnregisterIcon(38299)] = 52;
            childCancel[ClientSettings.UnregisterIcon(31397)] = 52;
            childCancel[ClientSettings.UnregisterIcon(38306)] = 53;
            childCancel[ClientSettings.UnregisterIcon(31400)] = 53;
            childCancel[ClientSettings.UnregisterIcon(38321)] = 54;
            childCancel[ClientSettings.UnregisterIcon(163)] = 54;
            childCancel[ClientSettings.UnregisterIcon(37739)] = 55;
            childCancel[ClientSettings.UnregisterIcon(31403)] = 55;
            childCancel[ClientSettings.UnregisterIcon(38334)] = 56;
            childCancel[ClientSettings.UnregisterIcon(31406)] = 56;
            childCancel[ClientSettings.UnregisterIcon(38339)] = 57;
            childCancel[ClientSettings.UnregisterIcon(31409)] = 57;
            childCancel[ClientSettings.UnregisterIcon(38346)] = 58;
            childCancel[ClientSettings.UnregisterIcon(31412)] = 58;
            // Codes 59, 61 and 63 break the pairing and have one key each, so a lookup gives them
            // only for that single string.
            childCancel[ClientSettings.UnregisterIcon(31415)] = 59;
            childCancel[ClientSettings.UnregisterIcon(38355)] = 60;
            childCancel[ClientSettings.UnregisterIcon(31438)] = 60;
            childCancel[ClientSettings.UnregisterIcon(31457)] = 61;
            childCancel[ClientSettings.UnregisterIcon(38374)] = 62;
            childCancel[ClientSettings.UnregisterIcon(31482)] = 62;
            childCancel[ClientSettings.UnregisterIcon(31505)] = 63;
            // From 64 through 90 every code again gets two keys, one per line, with the two lines
            // of a pair next to each other.
            childCancel[ClientSettings.UnregisterIcon(38401)] = 64;
            childCancel[ClientSettings.UnregisterIcon(32229)] = 64;
            childCancel[ClientSettings.UnregisterIcon(38420)] = 65;
            childCancel[ClientSettings.UnregisterIcon(31545)] = 65;
            childCancel[ClientSettings.UnregisterIcon(38431)] = 66;
            childCancel[ClientSettings.UnregisterIcon(31548)] = 66;
            childCancel[ClientSettings.UnregisterIcon(38440)] = 67;
            childCancel[ClientSettings.UnregisterIcon(31551)] = 67;
            childCancel[ClientSettings.UnregisterIcon(38447)] = 68;
            childCancel[ClientSettings.UnregisterIcon(31554)] = 68;
            childCancel[ClientSettings.UnregisterIcon(38458)] = 69;
            childCancel[ClientSettings.UnregisterIcon(31557)] = 69;
            childCancel[ClientSettings.UnregisterIcon(38473)] = 70;
            childCancel[ClientSettings.UnregisterIcon(31560)] = 70;
            childCancel[ClientSettings.UnregisterIcon(38480)] = 71;
            childCancel[ClientSettings.UnregisterIcon(31563)] = 71;
            childCancel[ClientSettings.UnregisterIcon(38491)] = 72;
            childCancel[ClientSettings.UnregisterIcon(31566)] = 72;
            childCancel[ClientSettings.UnregisterIcon(38498)] = 73;
            childCancel[ClientSettings.UnregisterIcon(31569)] = 73;
            childCancel[ClientSettings.UnregisterIcon(38507)] = 74;
            childCancel[ClientSettings.UnregisterIcon(31572)] = 74;
            childCancel[ClientSettings.UnregisterIcon(38516)] = 75;
            childCancel[ClientSettings.UnregisterIcon(31575)] = 75;
            childCancel[ClientSettings.UnregisterIcon(38527)] = 76;
            childCancel[ClientSettings.UnregisterIcon(31578)] = 76;
            // The string from 32631 is written again later with 149. Under the same condition as
            // before, that later line wins, and code 77 stays reachable only through the string
            // from 31581.
            childCancel[ClientSettings.UnregisterIcon(32631)] = 77;
            childCancel[ClientSettings.UnregisterIcon(31581)] = 77;
            childCancel[ClientSettings.UnregisterIcon(38540)] = 78;
            childCancel[ClientSettings.UnregisterIcon(31584)] = 78;
            childCancel[ClientSettings.UnregisterIcon(38545)] = 79;
            childCancel[ClientSettings.UnregisterIcon(31587)] = 79;
            childCancel[ClientSettings.UnregisterIcon(37717)] = 80;
            childCancel[ClientSettings.UnregisterIcon(31590)] = 80;
            childCancel[ClientSettings.UnregisterIcon(38560)] = 81;
            childCancel[ClientSettings.UnregisterIcon(31593)] = 81;
            childCancel[ClientSettings.UnregisterIcon(38571)] = 82;
            childCancel[ClientSettings.UnregisterIcon(31596)] = 82;
            childCancel[ClientSettings.UnregisterIcon(38578)] = 83;
            childCancel[ClientSettings.UnregisterIcon(31599)] = 83;
            childCancel[ClientSettings.UnregisterIcon(38589)] = 84;
            childCancel[ClientSettings.UnregisterIcon(31602)] = 84;
            childCancel[ClientSettings.UnregisterIcon(38596)] = 85;
            childCancel[ClientSettings.UnregisterIcon(31605)] = 85;
            childCancel[ClientSettings.UnregisterIcon(38611)] = 86;
            childCancel[ClientSettings.UnregisterIcon(31608)] = 86;
            childCancel[ClientSettings.UnregisterIcon(38624)] = 87;
            childCancel[ClientSettings.UnregisterIcon(31611)] = 87;
            childCancel[ClientSettings.UnregisterIcon(38635)] = 88;
            childCancel[ClientSettings.UnregisterIcon(31614)] = 88;
            childCancel[ClientSettings.UnregisterIcon(38640)] = 89;
            childCancel[ClientSettings.UnregisterIcon(31617)] = 89;
            childCancel[ClientSettings.UnregisterIcon(38647)] = 90;
            childCancel[ClientSettings.UnregisterIcon(31620)] = 90;
            // Codes 91, 92 and 93 have one key each, and 94 is the highest code in the lower run.
            childCancel[ClientSettings.UnregisterIcon(31623)] = 91;
            childCancel[ClientSettings.UnregisterIcon(31642)] = 92;
            childCancel[ClientSettings.UnregisterIcon(31649)] = 93;
            childCancel[ClientSettings.UnregisterIcon(38656)] = 94;
            childCancel[ClientSettings.UnregisterIcon(31670)] = 94;
            // The codes jump from 94 straight to 129. No line assigns 95 through 128, so searching
            // the values for any of those finds nothing. From here to 222 the codes again come
            // mostly in pairs.
            childCancel[ClientSettings.UnregisterIcon(38671)] = 129;
            childCancel[ClientSettings.UnregisterIcon(31691)] = 129;
            childCancel[ClientSettings.UnregisterIcon(38688)] = 130;
            childCancel[ClientSettings.UnregisterIcon(31712)] = 130;
            childCancel[ClientSettings.UnregisterIcon(37616)] = 131;
            childCancel[ClientSettings.UnregisterIcon(31721)] = 131;
            childCancel[ClientSettings.UnregisterIcon(31738)] = 132;
            childCancel[ClientSettings.UnregisterIcon(31790)] = 132;
            childCancel[ClientSettings.UnregisterIcon(37599)] = 133;
            childCancel[ClientSettings.UnregisterIcon(31755)] = 133;
            childCancel[ClientSettings.UnregisterIcon(31762)] = 134;
            childCancel[ClientSettings.UnregisterIcon(32741)] = 134;
            childCancel[ClientSettings.UnregisterIcon(38701)] = 135;
            childCancel[ClientSettings.UnregisterIcon(31775)] = 135;
            childCancel[ClientSettings.UnregisterIcon(38710)] = 136;
            childCancel[ClientSettings.UnregisterIcon(32326)] = 136;
            childCancel[ClientSettings.UnregisterIcon(38725)] = 137;
            childCancel[ClientSettings.UnregisterIcon(32917)] = 137;
            childCancel[ClientSettings.UnregisterIcon(38736)] = 138;
            childCancel[ClientSettings.UnregisterIcon(32434)] = 138;
            childCancel[ClientSettings.UnregisterIcon(38747)] = 139;
            childCancel[ClientSettings.UnregisterIcon(31855)] = 139;
            childCancel[ClientSettings.UnregisterIcon(38766)] = 140;
            // The string from 32610 gets 140 here and 184 further down, so it ends as 184. Code
            // 140 is then reached only through the string from 38766.
            childCancel[ClientSettings.UnregisterIcon(32610)] = 140;
            childCancel[ClientSettings.UnregisterIcon(38785)] = 141;
            // This is the second write for the string from 31129. It runs after the write that
            // gave that string 13, so its final code is 141.
            childCancel[ClientSettings.UnregisterIcon(31129)] = 141;
            childCancel[ClientSettings.UnregisterIcon(38800)] = 142;
            childCancel[ClientSettings.UnregisterIcon(32834)] = 142;
            childCancel[ClientSettings.UnregisterIcon(38821)] = 143;
            childCancel[ClientSettings.UnregisterIcon(32283)] = 143;
            // Codes 144 and 145 have one key each.
            childCancel[ClientSettings.UnregisterIcon(32760)] = 144;
            childCancel[ClientSettings.UnregisterIcon(32677)] = 145;
            childCancel[ClientSettings.UnregisterIcon(38840)] = 146;
            childCancel[ClientSettings.UnregisterIcon(32811)] = 146;
            childCancel[ClientSettings.UnregisterIcon(37635)] = 147;
            childCancel[ClientSettings.UnregisterIcon(32890)] = 147;
            // The string from 32873 is set to 148 here and overwritten with 183 later. Code 148
            // then keeps only the string from 32240, provided equal arguments give equal strings.
            childCancel[ClientSettings.UnregisterIcon(32873)] = 148;
            childCancel[ClientSettings.UnregisterIcon(32240)] = 148;
            childCancel[ClientSettings.UnregisterIcon(38853)] = 149;
            // This is the second write for the string from 32631. It sets that string to 149,
            // replacing the 77 it was given earlier.
            childCancel[ClientSettings.UnregisterIcon(32631)] = 149;
            childCancel[ClientSettings.UnregisterIcon(37660)] = 150;
            childCancel[ClientSettings.UnregisterIcon(32022)] = 150;
            childCancel[ClientSettings.UnregisterIcon(32041)] = 151;
            childCancel[ClientSettings.UnregisterIcon(31993)] = 151;
            // The string from 32728 is written with 152 here and again with 215 near the end. Its
            // final value is 215, and code 152 stays reachable through the string from 32352.
            childCancel[ClientSettings.UnregisterIcon(32728)] = 152;
            childCancel[ClientSettings.UnregisterIcon(32352)] = 152;
            childCancel[ClientSettings.UnregisterIcon(37582)] = 153;
            childCancel[ClientSettings.UnregisterIcon(32587)] = 153;
            childCancel[ClientSettings.UnregisterIcon(38878)] = 154;
            childCancel[ClientSettings.UnregisterIcon(32488)] = 154;
            childCancel[ClientSettings.UnregisterIcon(37765)] = 155;
            childCancel[ClientSettings.UnregisterIcon(32135)] = 155;
            childCancel[ClientSettings.UnregisterIcon(32164)] = 156;
            childCancel[ClientSettings.UnregisterIcon(32707)] = 156;
            childCancel[ClientSettings.UnregisterIcon(38901)] = 157;
            childCancel[ClientSettings.UnregisterIcon(32662)] = 157;
            childCancel[ClientSettings.UnregisterIcon(38924)] = 158;
            childCancel[ClientSettings.UnregisterIcon(32784)] = 158;
            childCancel[ClientSettings.UnregisterIcon(38949)] = 159;
            childCancel[ClientSettings.UnregisterIcon(32204)] = 159;
            childCancel[ClientSettings.UnregisterIcon(38978)] = 160;
            childCancel[ClientSettings.UnregisterIcon(32991)] = 160;
            childCancel[ClientSettings.UnregisterIcon(38989)] = 161;
            childCancel[ClientSettings.UnregisterIcon(32936)] = 161;
            childCancel[ClientSettings.UnregisterIcon(39006)] = 162;
            childCancel[ClientSettings.UnregisterIcon(32949)] = 162;
            childCancel[ClientSettings.UnregisterIcon(39023)] = 163;
            childCancel[ClientSettings.UnregisterIcon(33015)] = 163;
            childCancel[ClientSettings.UnregisterIcon(39046)] = 164;
            childCancel[ClientSettings.UnregisterIcon(32972)] = 164;
            childCancel[ClientSettings.UnregisterIcon(39075)] = 165;
            childCancel[ClientSettings.UnregisterIcon(33004)] = 165;
            childCancel[ClientSettings.UnregisterIcon(39096)] = 166;
            childCancel[ClientSettings.UnregisterIcon(32429)] = 166;
            childCancel[ClientSettings.UnregisterIcon(39113)] = 167;
            childCancel[ClientSettings.UnregisterIcon(33028)] = 167;
            childCancel[ClientSettings.UnregisterIcon(39138)] = 168;
            childCancel[ClientSettings.UnregisterIcon(33100)] = 168;
            childCancel[ClientSettings.UnregisterIcon(39149)] = 169;
            childCancel[ClientSettings.UnregisterIcon(33045)] = 169;
            // Swapping the two lines of a pair changes nothing, because both lines write the same
            // code. Moving a line matters only when its key is also written somewhere else, since
            // the last write decides that key's code.
            childCancel[ClientSettings.UnregisterIcon(39178)] = 170;
            childCancel[ClientSettings.UnregisterIcon(33058)] = 170;
            childCancel[ClientSettings.UnregisterIcon(39207)] = 171;
            childCancel[ClientSettings.UnregisterIcon(33081)] = 171;
            childCancel[ClientSettings.UnregisterIcon(39226)] = 172;
            childCancel[ClientSettings.UnregisterIcon(33168)] = 172;
            childCancel[ClientSettings.UnregisterIcon(39251)] = 173;
            childCancel[ClientSettings.UnregisterIcon(33113)] = 173;
            childCancel[ClientSettings.UnregisterIcon(39276)] = 174;
            childCancel[ClientSettings.UnregisterIcon(33126)] = 174;
            childCancel[ClientSettings.UnregisterIcon(39291)] = 175;
            childCancel[ClientSettings.UnregisterIcon(33149)] = 175;
            childCancel[ClientSettings.UnregisterIcon(39312)] = 176;
            childCancel[ClientSettings.UnregisterIcon(32655)] = 176;
            childCancel[ClientSettings.UnregisterIcon(39323)] = 177;
            childCancel[ClientSettings.UnregisterIcon(33181)] = 177;
            childCancel[ClientSettings.UnregisterIcon(39340)] = 178;
            childCancel[ClientSettings.UnregisterIcon(33249)] = 178;
            childCancel[ClientSettings.UnregisterIcon(39367)] = 179;
            childCancel[ClientSettings.UnregisterIcon(33194)] = 179;
            childCancel[ClientSettings.UnregisterIcon(39396)] = 180;
            childCancel[ClientSettings.UnregisterIcon(33207)] = 180;
            childCancel[ClientSettings.UnregisterIcon(37702)] = 181;
            childCancel[ClientSettings.UnregisterIcon(33262)] = 181;
            childCancel[ClientSettings.UnregisterIcon(37750)] = 182;
            childCancel[ClientSettings.UnregisterIcon(33230)] = 182;
            childCancel[ClientSettings.UnregisterIcon(39425)] = 183;
            // This is the final write for the string from 32873. Its code becomes 183, replacing
            // the earlier 148.
            childCancel[ClientSettings.UnregisterIcon(32873)] = 183;
            // This is the final write for the string from 32610, where 184 replaces the earlier
            // 140.
            childCancel[ClientSettings.UnregisterIcon(32610)] = 184;
            childCancel[ClientSettings.UnregisterIcon(32470)] = 184;
            childCancel[ClientSettings.UnregisterIcon(39440)] = 185;
            childCancel[ClientSettings.UnregisterIcon(33343)] = 185;
            childCancel[ClientSettings.UnregisterIcon(39461)] = 186;
            childCancel[ClientSettings.UnregisterIcon(33288)] = 186;
            childCancel[ClientSettings.UnregisterIcon(39480)] = 187;
            childCancel[ClientSettings.UnregisterIcon(33301)] = 187;
            childCancel[ClientSettings.UnregisterIcon(39505)] = 188;
            childCancel[ClientSettings.UnregisterIcon(33324)] = 188;
            childCancel[ClientSettings.UnregisterIcon(39530)] = 189;
            childCancel[ClientSettings.UnregisterIcon(33356)] = 189;
            childCancel[ClientSettings.UnregisterIcon(39551)] = 190;
            childCancel[ClientSettings.UnregisterIcon(32696)] = 190;
            childCancel[ClientSettings.UnregisterIcon(39578)] = 191;
            childCancel[ClientSettings.UnregisterIcon(32566)] = 191;
            childCancel[ClientSettings.UnregisterIcon(37832)] = 192;
            childCancel[ClientSettings.UnregisterIcon(33456)] = 192;
            childCancel[ClientSettings.UnregisterIcon(39603)] = 193;
            childCancel[ClientSettings.UnregisterIcon(33401)] = 193;
            childCancel[ClientSettings.UnregisterIcon(39622)] = 194;
            childCancel[ClientSettings.UnregisterIcon(33414)] = 194;
            childCancel[ClientSettings.UnregisterIcon(39647)] = 195;
            childCancel[ClientSettings.UnregisterIcon(33480)] = 195;
            childCancel[ClientSettings.UnregisterIcon(39674)] = 196;
            childCancel[ClientSettings.UnregisterIcon(33437)] = 196;
            childCancel[ClientSettings.UnregisterIcon(37683)] = 197;
            childCancel[ClientSettings.UnregisterIcon(33469)] = 197;
            childCancel[ClientSettings.UnregisterIcon(39701)] = 198;
            childCancel[ClientSettings.UnregisterIcon(32513)] = 198;
            childCancel[ClientSettings.UnregisterIcon(39724)] = 199;
            childCancel[ClientSettings.UnregisterIcon(33493)] = 199;
            childCancel[ClientSettings.UnregisterIcon(39747)] = 200;
            childCancel[ClientSettings.UnregisterIcon(33565)] = 200;
            childCancel[ClientSettings.UnregisterIcon(39770)] = 201;
            childCancel[ClientSettings.UnregisterIcon(33510)] = 201;
            childCancel[ClientSettings.UnregisterIcon(39797)] = 202;
            childCancel[ClientSettings.UnregisterIcon(33523)] = 202;
            childCancel[ClientSettings.UnregisterIcon(39824)] = 203;
            childCancel[ClientSettings.UnregisterIcon(33546)] = 203;
            childCancel[ClientSettings.UnregisterIcon(39851)] = 204;
            childCancel[ClientSettings.UnregisterIcon(33633)] = 204;
            childCancel[ClientSettings.UnregisterIcon(39874)] = 205;
            childCancel[ClientSettings.UnregisterIcon(33578)] = 205;
            childCancel[ClientSettings.UnregisterIcon(39899)] = 206;
            childCancel[ClientSettings.UnregisterIcon(33591)] = 206;
            childCancel[ClientSettings.UnregisterIcon(39922)] = 207;
            childCancel[ClientSettings.UnregisterIcon(33614)] = 207;
            // Code 208 has one key, like 144 and 145, while the codes around it have two.
            childCancel[ClientSettings.UnregisterIcon(32866)] = 208;
            childCancel[ClientSettings.UnregisterIcon(39937)] = 209;
            childCancel[ClientSettings.UnregisterIcon(33646)] = 209;
            childCancel[ClientSettings.UnregisterIcon(37722)] = 210;
            childCancel[ClientSettings.UnregisterIcon(33714)] = 210;
            childCancel[ClientSettings.UnregisterIcon(39958)] = 211;
            childCancel[ClientSettings.UnregisterIcon(33659)] = 211;
            childCancel[ClientSettings.UnregisterIcon(39979)] = 212;
            childCancel[ClientSettings.UnregisterIcon(33672)] = 212;
            childCancel[ClientSettings.UnregisterIcon(40000)] = 213;
            childCancel[ClientSettings.UnregisterIcon(33727)] = 213;
            childCancel[ClientSettings.UnregisterIcon(40021)] = 214;
            childCancel[ClientSettings.UnregisterIcon(33695)] = 214;
            childCancel[ClientSettings.UnregisterIcon(40046)] = 215;
            // This is the final write for the string from 32728, where 215 replaces the earlier
            // 152.
            childCancel[ClientSettings.UnregisterIcon(32728)] = 215;
            childCancel[ClientSettings.UnregisterIcon(40071)] = 216;
            childCancel[ClientSettings.UnregisterIcon(32548)] = 216;
            childCancel[ClientSettings.UnregisterIcon(40096)] = 217;
            childCancel[ClientSettings.UnregisterIcon(33808)] = 217;
            childCancel[ClientSettings.UnregisterIcon(40125)] = 218;
            childCancel[ClientSettings.UnregisterIcon(33753)] = 218;
            childCancel[ClientSettings.UnregisterIcon(40154)] = 219;
            childCancel[ClientSettings.UnregisterIcon(33766)] = 219;
            childCancel[ClientSettings.UnregisterIcon(40183)] = 220;
            childCancel[ClientSettings.UnregisterIcon(33789)] = 220;
            childCancel[ClientSettings.UnregisterIcon(40208)] = 221;
            childCancel[ClientSettings.UnregisterIcon(33821)] = 221;
            childCancel[ClientSettings.UnregisterIcon(40235)] = 222;
            // This is the last entry, and 222 is the highest code. The method makes 342
            // assignments, but some keys are written twice, so the finished dictionary holds at
            // most 337 entries. Its Count is therefore not the number of lines above.
            childCancel[ClientSettings.UnregisterIcon(32773)] = 222;
        }
    }
}
