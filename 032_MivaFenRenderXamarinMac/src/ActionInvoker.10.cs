/*
 * Builds a lookup table from strings to integer codes and stores it in the static field
 * activeMessage, so later code can turn a string into its code with a single dictionary lookup.
 * Each key is not written out in the code: it is the string that MethodInvoker.ExtractTreeNode
 * returns for an integer argument, and the integer on the right of each assignment is the code for
 * that string. Many codes are reached from two different keys, and some from only one. The codes
 * run from 0 to 94 and then from 129 to 222, with nothing between. TestSolution must run before
 * any lookup in activeMessage, because it is the only code here that fills the field.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Mac
{
    partial class ActionInvoker : ReferenceHelper
    {
        /// <summary>
        /// Takes no arguments and returns nothing; its whole result is the new table left in
        /// activeMessage. It makes one ExtractTreeNode call for each assignment, in source order,
        /// so calling it again rebuilds the table from scratch and throws away the previous
        /// dictionary. Any change to this method, such as a new key or a changed code, takes effect
        /// only the next time it runs.
        /// </summary>
        static void TestSolution()
        {
            // The field is pointed at the new, empty dictionary before any entry is added, so the
            // table is visible while it is still being filled. If an ExtractTreeNode call throws,
            // or returns null (a Dictionary throws ArgumentNullException for a null key), the
            // method stops partway and activeMessage keeps only the entries added so far. With no
            // comparer given, keys are matched by exact, case-sensitive, ordinal string equality.
            activeMessage = new Dictionary<string, int>();
            // Uses the indexer rather than Add, so a key that is already present gets its code
            // replaced instead of throwing. When two calls yield equal strings, the later
            // assignment therefore wins silently. Codes 0 and 1 each get a single key.
            activeMessage[MethodInvoker.ExtractTreeNode(30922)] = 0;
            activeMessage[MethodInvoker.ExtractTreeNode(30933)] = 1;
            // Code 2 is the first code reached from two keys: the strings for 38024 and 30946 both
            // look up to 2. Several early codes (3, 5, 6, 8, 9, 11, 12) have only one key.
            activeMessage[MethodInvoker.ExtractTreeNode(38024)] = 2;
            activeMessage[MethodInvoker.ExtractTreeNode(30946)] = 2;
            activeMessage[MethodInvoker.ExtractTreeNode(30963)] = 3;
            activeMessage[MethodInvoker.ExtractTreeNode(38043)] = 4;
            activeMessage[MethodInvoker.ExtractTreeNode(30984)] = 4;
            activeMessage[MethodInvoker.ExtractTreeNode(30997)] = 5;
            // Code 6 has one key, code 7 two (the strings for 38066 and 31807); codes 8 and 9
            // follow with one key each.
            activeMessage[MethodInvoker.ExtractTreeNode(31012)] = 6;
            activeMessage[MethodInvoker.ExtractTreeNode(38066)] = 7;
            activeMessage[MethodInvoker.ExtractTreeNode(31807)] = 7;
            activeMessage[MethodInvoker.ExtractTreeNode(31052)] = 8;
            activeMessage[MethodInvoker.ExtractTreeNode(31071)] = 9;
            activeMessage[MethodInvoker.ExtractTreeNode(38083)] = 10;
            activeMessage[MethodInvoker.ExtractTreeNode(31092)] = 10;
            activeMessage[MethodInvoker.ExtractTreeNode(31109)] = 11;
            activeMessage[MethodInvoker.ExtractTreeNode(31118)] = 12;
            // Code 13 has keys from 32855 and 31129, but 31129 is passed again further down with
            // code 141. If both calls return the same string, that later line replaces 13 with
            // 141, and after the method finishes only the string for 32855 still looks up to 13.
            activeMessage[MethodInvoker.ExtractTreeNode(32855)] = 13;
            activeMessage[MethodInvoker.ExtractTreeNode(31129)] = 13;
            // From code 14 through code 31, each code gets exactly one key, one assignment per
            // line, with the code going up by one each time.
            activeMessage[MethodInvoker.ExtractTreeNode(31142)] = 14;
            activeMessage[MethodInvoker.ExtractTreeNode(31155)] = 15;
            activeMessage[MethodInvoker.ExtractTreeNode(31166)] = 16;
            activeMessage[MethodInvoker.ExtractTreeNode(31175)] = 17;
            activeMessage[MethodInvoker.ExtractTreeNode(31182)] = 18;
            activeMessage[MethodInvoker.ExtractTreeNode(31189)] = 19;
            activeMessage[MethodInvoker.ExtractTreeNode(31200)] = 20;
            activeMessage[MethodInvoker.ExtractTreeNode(31209)] = 21;
            activeMessage[MethodInvoker.ExtractTreeNode(31218)] = 22;
            activeMessage[MethodInvoker.ExtractTreeNode(31225)] = 23;
            activeMessage[MethodInvoker.ExtractTreeNode(31236)] = 24;
            activeMessage[MethodInvoker.ExtractTreeNode(31247)] = 25;
            activeMessage[MethodInvoker.ExtractTreeNode(31256)] = 26;
            activeMessage[MethodInvoker.ExtractTreeNode(31267)] = 27;
            activeMessage[MethodInvoker.ExtractTreeNode(31286)] = 28;
            activeMessage[MethodInvoker.ExtractTreeNode(31295)] = 29;
            activeMessage[MethodInvoker.ExtractTreeNode(31306)] = 30;
            activeMessage[MethodInvoker.ExtractTreeNode(31321)] = 31;
            // From code 32 through code 58, each code gets two keys: first a string from an
            // argument in the 37000 to 38000 range, then one from an argument near 31000. The two
            // lines of each pair share one code, so a lookup of either string gives the same
            // result.
            activeMessage[MethodInvoker.ExtractTreeNode(38108)] = 32;
            activeMessage[MethodInvoker.ExtractTreeNode(31338)] = 32;
            activeMessage[MethodInvoker.ExtractTreeNode(38127)] = 33;
            activeMessage[MethodInvoker.ExtractTreeNode(31343)] = 33;
            activeMessage[MethodInvoker.ExtractTreeNode(38138)] = 34;
            activeMessage[MethodInvoker.ExtractTreeNode(31346)] = 34;
            activeMessage[MethodInvoker.ExtractTreeNode(38147)] = 35;
            activeMessage[MethodInvoker.ExtractTreeNode(31349)] = 35;
            activeMessage[MethodInvoker.ExtractTreeNode(37788)] = 36;
            activeMessage[MethodInvoker.ExtractTreeNode(31352)] = 36;
            activeMessage[MethodInvoker.ExtractTreeNode(38154)] = 37;
            activeMessage[MethodInvoker.ExtractTreeNode(31355)] = 37;
            activeMessage[MethodInvoker.ExtractTreeNode(38169)] = 38;
            activeMessage[MethodInvoker.ExtractTreeNode(31358)] = 38;
            activeMessage[MethodInvoker.ExtractTreeNode(38176)] = 39;
            activeMessage[MethodInvoker.ExtractTreeNode(31361)] = 39;
            activeMessage[MethodInvoker.ExtractTreeNode(38187)] = 40;
            // Code 40 pairs the string for 38187 with the string for 166, in the same two-line
            // pattern as its neighbours.
            activeMessage[MethodInvoker.ExtractTreeNode(166)] = 40;
            activeMessage[MethodInvoker.ExtractTreeNode(38194)] = 41;
            activeMessage[MethodInvoker.ExtractTreeNode(31364)] = 41;
            activeMessage[MethodInvoker.ExtractTreeNode(38203)] = 42;
            activeMessage[MethodInvoker.ExtractTreeNode(31367)] = 42;
            activeMessage[MethodInvoker.ExtractTreeNode(38216)] = 43;
            activeMessage[MethodInvoker.ExtractTreeNode(31370)] = 43;
            activeMessage[MethodInvoker.ExtractTreeNode(38227)] = 44;
            activeMessage[MethodInvoker.ExtractTreeNode(31373)] = 44;
            activeMessage[MethodInvoker.ExtractTreeNode(38240)] = 45;
            activeMessage[MethodInvoker.ExtractTreeNode(31376)] = 45;
            activeMessage[MethodInvoker.ExtractTreeNode(38245)] = 46;
            activeMessage[MethodInvoker.ExtractTreeNode(31379)] = 46;
            activeMessage[MethodInvoker.ExtractTreeNode(38250)] = 47;
            activeMessage[MethodInvoker.ExtractTreeNode(31382)] = 47;
            activeMessage[MethodInvoker.ExtractTreeNode(38265)] = 48;
            activeMessage[MethodInvoker.ExtractTreeNode(31385)] = 48;
            activeMessage[MethodInvoker.ExtractTreeNode(38270)] = 49;
            activeMessage[MethodInvoker.ExtractTreeNode(31388)] = 49;
            activeMessage[MethodInvoker.ExtractTreeNode(38281)] = 50;
            activeMessage[MethodInvoker.ExtractTreeNode(31391)] = 50;
            activeMessage[MethodInvoker.ExtractTreeNode(38288)] = 51;
            activeMessage[MethodInvoker.ExtractTreeNode(31394)] = 51;
            activeMessage[MethodInvoker.ExtractTreeNode(38299)] = 52;
            activeMessage[MethodInvoker.ExtractTreeNode(31397)] = 52;
            activeMessage[MethodInvoker.ExtractTreeNode(38306)] = 53;
            activeMessage[MethodInvoker.ExtractTreeNode(31400)] = 53;
            activeMessage[MethodInvoker.ExtractTreeNode(38321)] = 54;
            // Code 54 pairs the strings for 38321 and 163; like every assignment here, it only has
            // effect if the string is not replaced by a later line.
            activeMessage[MethodInvoker.ExtractTreeNode(163)] = 54;
            activeMessage[MethodInvoker.ExtractTreeNode(37739)] = 55;
            activeMessage[MethodInvoker.ExtractTreeNode(31403)] = 55;
            activeMessage[MethodInvoker.ExtractTreeNode(38334)] = 56;
            activeMessage[MethodInvoker.ExtractTreeNode(31406)] = 56;
            activeMessage[MethodInvoker.ExtractTreeNode(38339)] = 57;
            activeMessage[MethodInvoker.ExtractTreeNode(31409)] = 57;
            activeMessage[MethodInvoker.ExtractTreeNode(38346)] = 58;
            activeMessage[MethodInvoker.ExtractTreeNode(31412)] = 58;
            // Code 59 has one key, breaking the run of pairs; codes 61 and 63 just below are also
            // single, while 60 and 62 have two keys each.
            activeMessage[MethodInvoker.ExtractTreeNode(31415)] = 59;
            activeMessage[MethodInvoker.ExtractTreeNode(38355)] = 60;
            activeMessage[MethodInvoker.ExtractTreeNode(31438)] = 60;
            activeMessage[MethodInvoker.ExtractTreeNode(31457)] = 61;
            activeMessage[MethodInvoker.ExtractTreeNode(38374)] = 62;
            activeMessage[MethodInvoker.ExtractTreeNode(31482)] = 62;
            activeMessage[MethodInvoker.ExtractTreeNode(31505)] = 63;
            // From code 64 through code 90, the two-keys-per-code pattern resumes without a gap.
            activeMessage[MethodInvoker.ExtractTreeNode(38401)] = 64;
            activeMessage[MethodInvoker.ExtractTreeNode(32229)] = 64;
            activeMessage[MethodInvoker.ExtractTreeNode(38420)] = 65;
            activeMessage[MethodInvoker.ExtractTreeNode(31545)] = 65;
            activeMessage[MethodInvoker.ExtractTreeNode(38431)] = 66;
            activeMessage[MethodInvoker.ExtractTreeNode(31548)] = 66;
            activeMessage[MethodInvoker.ExtractTreeNode(38440)] = 67;
            activeMessage[MethodInvoker.ExtractTreeNode(31551)] = 67;
            activeMessage[MethodInvoker.ExtractTreeNode(38447)] = 68;
            activeMessage[MethodInvoker.ExtractTreeNode(31554)] = 68;
            activeMessage[MethodInvoker.ExtractTreeNode(38458)] = 69;
            activeMessage[MethodInvoker.ExtractTreeNode(31557)] = 69;
            activeMessage[MethodInvoker.ExtractTreeNode(38473)] = 70;
            activeMessage[MethodInvoker.ExtractTreeNode(31560)] = 70;
            activeMessage[MethodInvoker.ExtractTreeNode(38480)] = 71;
            activeMessage[MethodInvoker.ExtractTreeNode(31563)] = 71;
            activeMessage[MethodInvoker.ExtractTreeNode(38491)] = 72;
            activeMessage[MethodInvoker.ExtractTreeNode(31566)] = 72;
            activeMessage[MethodInvoker.ExtractTreeNode(38498)] = 73;
            activeMessage[MethodInvoker.ExtractTreeNode(31569)] = 73;
            activeMessage[MethodInvoker.ExtractTreeNode(38507)] = 74;
            activeMessage[MethodInvoker.ExtractTreeNode(31572)] = 74;
            activeMessage[MethodInvoker.ExtractTreeNode(38516)] = 75;
            activeMessage[MethodInvoker.ExtractTreeNode(31575)] = 75;
            activeMessage[MethodInvoker.ExtractTreeNode(38527)] = 76;
            activeMessage[MethodInvoker.ExtractTreeNode(31578)] = 76;
            // Code 77 uses the string for 32631 as its second key, but 32631 is passed again later
            // with code 149. If both calls return equal strings, the later line leaves that string
            // at 149, and only the string for 32631's partner here, from argument 38540's
            // neighbour 32631's pair key 31581, keeps code 77.
            activeMessage[MethodInvoker.ExtractTreeNode(32631)] = 77;
            activeMessage[MethodInvoker.ExtractTreeNode(31581)] = 77;
            activeMessage[MethodInvoker.ExtractTreeNode(38540)] = 78;
            activeMessage[MethodInvoker.ExtractTreeNode(31584)] = 78;
            activeMessage[MethodInvoker.ExtractTreeNode(38545)] = 79;
            activeMessage[MethodInvoker.ExtractTreeNode(31587)] = 79;
            activeMessage[MethodInvoker.ExtractTreeNode(37717)] = 80;
            activeMessage[MethodInvoker.ExtractTreeNode(31590)] = 80;
            activeMessage[MethodInvoker.ExtractTreeNode(38560)] = 81;
            activeMessage[MethodInvoker.ExtractTreeNode(31593)] = 81;
            activeMessage[MethodInvoker.ExtractTreeNode(38571)] = 82;
            activeMessage[MethodInvoker.ExtractTreeNode(31596)] = 82;
            activeMessage[MethodInvoker.ExtractTreeNode(38578)] = 83;
            activeMessage[MethodInvoker.ExtractTreeNode(31599)] = 83;
            activeMessage[MethodInvoker.ExtractTreeNode(38589)] = 84;
            activeMessage[MethodInvoker.ExtractTreeNode(31602)] = 84;
            activeMessage[MethodInvoker.ExtractTreeNode(38596)] = 85;
            activeMessage[MethodInvoker.ExtractTreeNode(31605)] = 85;
            activeMessage[MethodInvoker.ExtractTreeNode(38611)] = 86;
            activeMessage[MethodInvoker.ExtractTreeNode(31608)] = 86;
            activeMessage[MethodInvoker.ExtractTreeNode(38624)] = 87;
            activeMessage[MethodInvoker.ExtractTreeNode(31611)] = 87;
            activeMessage[MethodInvoker.ExtractTreeNode(38635)] = 88;
            activeMessage[MethodInvoker.ExtractTreeNode(31614)] = 88;
            activeMessage[MethodInvoker.ExtractTreeNode(38640)] = 89;
            activeMessage[MethodInvoker.ExtractTreeNode(31617)] = 89;
            activeMessage[MethodInvoker.ExtractTreeNode(38647)] = 90;
            activeMessage[MethodInvoker.ExtractTreeNode(31620)] = 90;
            // Codes 91, 92 and 93 each have one key, on three lines in a row.
            activeMessage[MethodInvoker.ExtractTreeNode(31623)] = 91;
            activeMessage[MethodInvoker.ExtractTreeNode(31642)] = 92;
            activeMessage[MethodInvoker.ExtractTreeNode(31649)] = 93;
            // Code 94 is the last code in the first range; its two keys are the strings for 38656
            // and 31670.
            activeMessage[MethodInvoker.ExtractTreeNode(38656)] = 94;
            activeMessage[MethodInvoker.ExtractTreeNode(31670)] = 94;
            // The codes jump from 94 to 129 here. No line assigns any of 95 through 128, so a
            // string can only look up to a value this method actually writes.
            activeMessage[MethodInvoker.ExtractTreeNode(38671)] = 129;
            activeMessage[MethodInvoker.ExtractTreeNode(31691)] = 129;
            activeMessage[MethodInvoker.ExtractTreeNode(38688)] = 130;
            activeMessage[MethodInvoker.ExtractTreeNode(31712)] = 130;
            activeMessage[MethodInvoker.ExtractTreeNode(37616)] = 131;
            activeMessage[MethodInvoker.ExtractTreeNode(31721)] = 131;
            // Code 132 takes its keys from 31738 and 31790, both arguments from the lower range,
            // unlike most pairs, whose first key comes from an argument of 37000 or more.
            activeMessage[MethodInvoker.ExtractTreeNode(31738)] = 132;
            activeMessage[MethodInvoker.ExtractTreeNode(31790)] = 132;
            activeMessage[MethodInvoker.ExtractTreeNode(37599)] = 133;
            activeMessage[MethodInvoker.ExtractTreeNode(31755)] = 133;
            activeMessage[MethodInvoker.ExtractTreeNode(31762)] = 134;
            activeMessage[MethodInvoker.ExtractTreeNode(32741)] = 134;
            activeMessage[MethodInvoker.ExtractTreeNode(38701)] = 135;
            activeMessage[MethodInvoker.ExtractTreeNode(31775)] = 135;
            activeMessage[MethodInvoker.ExtractTreeNode(38710)] = 136;
            activeMessage[MethodInvoker.ExtractTreeNode(32326)] = 136;
            activeMessage[MethodInvoker.ExtractTreeNode(38725)] = 137;
            activeMessage[MethodInvoker.ExtractTreeNode(32917)] = 137;
            activeMessage[MethodInvoker.ExtractTreeNode(38736)] = 138;
            activeMessage[MethodInvoker.ExtractTreeNode(32434)] = 138;
            activeMessage[MethodInvoker.ExtractTreeNode(38747)] = 139;
            activeMessage[MethodInvoker.ExtractTreeNode(31855)] = 139;
            activeMessage[MethodInvoker.ExtractTreeNode(38766)] = 140;
            // The string for 32610 gets code 140 here and is passed again later with code 184. If
            // the two calls match, the later line wins and 140 keeps only the key from 38766.
            activeMessage[MethodInvoker.ExtractTreeNode(32610)] = 140;
            activeMessage[MethodInvoker.ExtractTreeNode(38785)] = 141;
            // Worked trace for a repeated argument: an earlier line sets the string for 31129 to
            // 13, and this line sets it to 141. With equal strings, the Dictionary keeps one
            // entry, and a lookup after the method returns gives 141.
            activeMessage[MethodInvoker.ExtractTreeNode(31129)] = 141;
            activeMessage[MethodInvoker.ExtractTreeNode(38800)] = 142;
            activeMessage[MethodInvoker.ExtractTreeNode(32834)] = 142;
            activeMessage[MethodInvoker.ExtractTreeNode(38821)] = 143;
            activeMessage[MethodInvoker.ExtractTreeNode(32283)] = 143;
            // Codes 144 and 145 each get one key, from 32760 and 32677, inside a range where every
            // other code has two.
            activeMessage[MethodInvoker.ExtractTreeNode(32760)] = 144;
            activeMessage[MethodInvoker.ExtractTreeNode(32677)] = 145;
            activeMessage[MethodInvoker.ExtractTreeNode(38840)] = 146;
            activeMessage[MethodInvoker.ExtractTreeNode(32811)] = 146;
            activeMessage[MethodInvoker.ExtractTreeNode(37635)] = 147;
            activeMessage[MethodInvoker.ExtractTreeNode(32890)] = 147;
            // The string for 32873 is set to 148 here and set again to 183 further down. If both
            // calls return the same string, 148 ends up with only the key from 32240.
            activeMessage[MethodInvoker.ExtractTreeNode(32873)] = 148;
            activeMessage[MethodInvoker.ExtractTreeNode(32240)] = 148;
            activeMessage[MethodInvoker.ExtractTreeNode(38853)] = 149;
            // This is the second use of 32631, now with code 149. When the string equals the one
            // from the earlier line, this line replaces 77 and the entry count does not grow.
            activeMessage[MethodInvoker.ExtractTreeNode(32631)] = 149;
            activeMessage[MethodInvoker.ExtractTreeNode(37660)] = 150;
            activeMessage[MethodInvoker.ExtractTreeNode(32022)] = 150;
            activeMessage[MethodInvoker.ExtractTreeNode(32041)] = 151;
            activeMessage[MethodInvoker.ExtractTreeNode(31993)] = 151;
            // The string for 32728 gets 152 here and, further down, 215. If the strings match, 152
            // keeps only the key from 32352.
            activeMessage[MethodInvoker.ExtractTreeNode(32728)] = 152;
            activeMessage[MethodInvoker.ExtractTreeNode(32352)] = 152;
            activeMessage[MethodInvoker.ExtractTreeNode(37582)] = 153;
            activeMessage[MethodInvoker.ExtractTreeNode(32587)] = 153;
            activeMessage[MethodInvoker.ExtractTreeNode(38878)] = 154;
            activeMessage[MethodInvoker.ExtractTreeNode(32488)] = 154;
            activeMessage[MethodInvoker.ExtractTreeNode(37765)] = 155;
            activeMessage[MethodInvoker.ExtractTreeNode(32135)] = 155;
            activeMessage[MethodInvoker.ExtractTreeNode(32164)] = 156;
            activeMessage[MethodInvoker.ExtractTreeNode(32707)] = 156;
            activeMessage[MethodInvoker.ExtractTreeNode(38901)] = 157;
            activeMessage[MethodInvoker.ExtractTreeNode(32662)] = 157;
            activeMessage[MethodInvoker.ExtractTreeNode(38924)] = 158;
            activeMessage[MethodInvoker.ExtractTreeNode(32784)] = 158;
            activeMessage[MethodInvoker.ExtractTreeNode(38949)] = 159;
            activeMessage[MethodInvoker.ExtractTreeNode(32204)] = 159;
            activeMessage[MethodInvoker.ExtractTreeNode(38978)] = 160;
            activeMessage[MethodInvoker.ExtractTreeNode(32991)] = 160;
            activeMessage[MethodInvoker.ExtractTreeNode(38989)] = 161;
            activeMessage[MethodInvoker.ExtractTreeNode(32936)] = 161;
            activeMessage[MethodInvoker.ExtractTreeNode(39006)] = 162;
            activeMessage[MethodInvoker.ExtractTreeNode(32949)] = 162;
            activeMessage[MethodInvoker.ExtractTreeNode(39023)] = 163;
            activeMessage[MethodInvoker.ExtractTreeNode(33015)] = 163;
            activeMessage[MethodInvoker.ExtractTreeNode(39046)] = 164;
            activeMessage[MethodInvoker.ExtractTreeNode(32972)] = 164;
            activeMessage[MethodInvoker.ExtractTreeNode(39075)] = 165;
            activeMessage[MethodInvoker.ExtractTreeNode(33004)] = 165;
            activeMessage[MethodInvoker.ExtractTreeNode(39096)] = 166;
            activeMessage[MethodInvoker.ExtractTreeNode(32429)] = 166;
            activeMessage[MethodInvoker.ExtractTreeNode(39113)] = 167;
            activeMessage[MethodInvoker.ExtractTreeNode(33028)] = 167;
            activeMessage[MethodInvoker.ExtractTreeNode(39138)] = 168;
            activeMessage[MethodInvoker.ExtractTreeNode(33100)] = 168;
            activeMessage[MethodInvoker.ExtractTreeNode(39149)] = 169;
            activeMessage[MethodInvoker.ExtractTreeNode(33045)] = 169;
            activeMessage[MethodInvoker.ExtractTreeNode(39178)] = 170;
            activeMessage[MethodInvoker.ExtractTreeNode(33058)] = 170;
            activeMessage[MethodInvoker.ExtractTreeNode(39207)] = 171;
            activeMessage[MethodInvoker.ExtractTreeNode(33081)] = 171;
            activeMessage[MethodInvoker.ExtractTreeNode(39226)] = 172;
            activeMessage[MethodInvoker.ExtractTreeNode(33168)] = 172;
            activeMessage[MethodInvoker.ExtractTreeNode(39251)] = 173;
            activeMessage[MethodInvoker.ExtractTreeNode(33113)] = 173;
            activeMessage[MethodInvoker.ExtractTreeNode(39276)] = 174;
            activeMessage[MethodInvoker.ExtractTreeNode(33126)] = 174;
            activeMessage[MethodInvoker.ExtractTreeNode(39291)] = 175;
            activeMessage[MethodInvoker.ExtractTreeNode(33149)] = 175;
            activeMessage[MethodInvoker.ExtractTreeNode(39312)] = 176;
            activeMessage[MethodInvoker.ExtractTreeNode(32655)] = 176;
            activeMessage[MethodInvoker.ExtractTreeNode(39323)] = 177;
            activeMessage[MethodInvoker.ExtractTreeNode(33181)] = 177;
            activeMessage[MethodInvoker.ExtractTreeNode(39340)] = 178;
            activeMessage[MethodInvoker.ExtractTreeNode(33249)] = 178;
            activeMessage[MethodInvoker.ExtractTreeNode(39367)] = 179;
            activeMessage[MethodInvoker.ExtractTreeNode(33194)] = 179;
            activeMessage[MethodInvoker.ExtractTreeNode(39396)] = 180;
            activeMessage[MethodInvoker.ExtractTreeNode(33207)] = 180;
            activeMessage[MethodInvoker.ExtractTreeNode(37702)] = 181;
            activeMessage[MethodInvoker.ExtractTreeNode(33262)] = 181;
            activeMessage[MethodInvoker.ExtractTreeNode(37750)] = 182;
            activeMessage[MethodInvoker.ExtractTreeNode(33230)] = 182;
            activeMessage[MethodInvoker.ExtractTreeNode(39425)] = 183;
            // This is the later use of 32873. With an equal string, the entry set earlier to 148
            // now holds 183.
            activeMessage[MethodInvoker.ExtractTreeNode(32873)] = 183;
            // This is the later use of 32610. With an equal string, the entry set earlier to 140
            // now holds 184, and 184's other key comes from 32470.
            activeMessage[MethodInvoker.ExtractTreeNode(32610)] = 184;
            activeMessage[MethodInvoker.ExtractTreeNode(32470)] = 184;
            activeMessage[MethodInvoker.ExtractTreeNode(39440)] = 185;
            activeMessage[MethodInvoker.ExtractTreeNode(33343)] = 185;
            activeMessage[MethodInvoker.ExtractTreeNode(39461)] = 186;
            activeMessage[MethodInvoker.ExtractTreeNode(33288)] = 186;
            activeMessage[MethodInvoker.ExtractTreeNode(39480)] = 187;
            activeMessage[MethodInvoker.ExtractTreeNode(33301)] = 187;
            activeMessage[MethodInvoker.ExtractTreeNode(39505)] = 188;
            activeMessage[MethodInvoker.ExtractTreeNode(33324)] = 188;
            activeMessage[MethodInvoker.ExtractTreeNode(39530)] = 189;
            activeMessage[MethodInvoker.ExtractTreeNode(33356)] = 189;
            activeMessage[MethodInvoker.ExtractTreeNode(39551)] = 190;
            activeMessage[MethodInvoker.ExtractTreeNode(32696)] = 190;
            activeMessage[MethodInvoker.ExtractTreeNode(39578)] = 191;
            activeMessage[MethodInvoker.ExtractTreeNode(32566)] = 191;
            activeMessage[MethodInvoker.ExtractTreeNode(37832)] = 192;
            activeMessage[MethodInvoker.ExtractTreeNode(33456)] = 192;
            activeMessage[MethodInvoker.ExtractTreeNode(39603)] = 193;
            activeMessage[MethodInvoker.ExtractTreeNode(33401)] = 193;
            activeMessage[MethodInvoker.ExtractTreeNode(39622)] = 194;
            activeMessage[MethodInvoker.ExtractTreeNode(33414)] = 194;
            activeMessage[MethodInvoker.ExtractTreeNode(39647)] = 195;
            activeMessage[MethodInvoker.ExtractTreeNode(33480)] = 195;
            activeMessage[MethodInvoker.ExtractTreeNode(39674)] = 196;
            activeMessage[MethodInvoker.ExtractTreeNode(33437)] = 196;
            activeMessage[MethodInvoker.ExtractTreeNode(37683)] = 197;
            activeMessage[MethodInvoker.ExtractTreeNode(33469)] = 197;
            activeMessage[MethodInvoker.ExtractTreeNode(39701)] = 198;
            activeMessage[MethodInvoker.ExtractTreeNode(32513)] = 198;
            activeMessage[MethodInvoker.ExtractTreeNode(39724)] = 199;
            activeMessage[MethodInvoker.ExtractTreeNode(33493)] = 199;
            activeMessage[MethodInvoker.ExtractTreeNode(39747)] = 200;
            activeMessage[MethodInvoker.ExtractTreeNode(33565)] = 200;
            activeMessage[MethodInvoker.ExtractTreeNode(39770)] = 201;
            activeMessage[MethodInvoker.ExtractTreeNode(33510)] = 201;
            activeMessage[MethodInvoker.ExtractTreeNode(39797)] = 202;
            activeMessage[MethodInvoker.ExtractTreeNode(33523)] = 202;
            activeMessage[MethodInvoker.ExtractTreeNode(39824)] = 203;
            activeMessage[MethodInvoker.ExtractTreeNode(33546)] = 203;
            activeMessage[MethodInvoker.ExtractTreeNode(39851)] = 204;
            activeMessage[MethodInvoker.ExtractTreeNode(33633)] = 204;
            activeMessage[MethodInvoker.ExtractTreeNode(39874)] = 205;
            activeMessage[MethodInvoker.ExtractTreeNode(33578)] = 205;
            activeMessage[MethodInvoker.ExtractTreeNode(39899)] = 206;
            activeMessage[MethodInvoker.ExtractTreeNode(33591)] = 206;
            activeMessage[MethodInvoker.ExtractTreeNode(39922)] = 207;
            activeMessage[MethodInvoker.ExtractTreeNode(33614)] = 207;
            // Code 208 has only one key, the string for 32866; codes 207 and 209 on either side
            // each have two.
            activeMessage[MethodInvoker.ExtractTreeNode(32866)] = 208;
            activeMessage[MethodInvoker.ExtractTreeNode(39937)] = 209;
            activeMessage[MethodInvoker.ExtractTreeNode(33646)] = 209;
            activeMessage[MethodInvoker.ExtractTreeNode(37722)] = 210;
            activeMessage[MethodInvoker.ExtractTreeNode(33714)] = 210;
            activeMessage[MethodInvoker.ExtractTreeNode(39958)] = 211;
            activeMessage[MethodInvoker.ExtractTreeNode(33659)] = 211;
            activeMessage[MethodInvoker.ExtractTreeNode(39979)] = 212;
            activeMessage[MethodInvoker.ExtractTreeNode(33672)] = 212;
            activeMessage[MethodInvoker.ExtractTreeNode(40000)] = 213;
            activeMessage[MethodInvoker.ExtractTreeNode(33727)] = 213;
            activeMessage[MethodInvoker.ExtractTreeNode(40021)] = 214;
            activeMessage[MethodInvoker.ExtractTreeNode(33695)] = 214;
            activeMessage[MethodInvoker.ExtractTreeNode(40046)] = 215;
            // This is the later use of 32728, now with code 215, replacing 152 if the strings
            // match. Each such overwrite leaves the dictionary with one entry fewer than the
            // number of assignment lines.
            activeMessage[MethodInvoker.ExtractTreeNode(32728)] = 215;
            activeMessage[MethodInvoker.ExtractTreeNode(40071)] = 216;
            activeMessage[MethodInvoker.ExtractTreeNode(32548)] = 216;
            activeMessage[MethodInvoker.ExtractTreeNode(40096)] = 217;
            activeMessage[MethodInvoker.ExtractTreeNode(33808)] = 217;
            activeMessage[MethodInvoker.ExtractTreeNode(40125)] = 218;
            activeMessage[MethodInvoker.ExtractTreeNode(33753)] = 218;
            activeMessage[MethodInvoker.ExtractTreeNode(40154)] = 219;
            activeMessage[MethodInvoker.ExtractTreeNode(33766)] = 219;
            activeMessage[MethodInvoker.ExtractTreeNode(40183)] = 220;
            activeMessage[MethodInvoker.ExtractTreeNode(33789)] = 220;
            activeMessage[MethodInvoker.ExtractTreeNode(40208)] = 221;
            activeMessage[MethodInvoker.ExtractTreeNode(33821)] = 221;
            // Code 222 is the highest code assigned and the last pair written. When this line
            // finishes, activeMessage holds the complete table, and no assignment remains that
            // could replace any of its entries.
            activeMessage[MethodInvoker.ExtractTreeNode(40235)] = 222;
            activeMessage[MethodInvoker.ExtractTreeNode(32773)] = 222;
        }
    }
}
