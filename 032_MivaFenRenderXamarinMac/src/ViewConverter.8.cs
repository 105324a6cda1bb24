/*
 * Builds the static string-to-integer dictionary reasonCollection from 342 hard-coded assignments.
 * In each assignment the key is the string that TemplateDesigner.AllocateStore returns for a
 * numeric argument, and the value is a small integer. Most values are written twice in a row with
 * different arguments, so either string looks up the same number; a few are written once. The
 * values run from 0 to 94 and from 129 to 222. Entries are set through the indexer, so when two
 * calls yield the same key, the later statement decides the stored value and the order of
 * statements matters.
 */
using System.Collections.Generic;
using AppKit;
using CoreGraphics;

namespace MivaFen.Render.Xamarin.Mac
{
    internal partial class ViewConverter : PluginOptions
    {
        #region Private Methods
        /// <summary>
        /// Rebuilds the table from scratch on every call. The field is first pointed at a new
        /// dictionary, so entries from any earlier call are dropped instead of merged. Code that
        /// kept a reference to the previous instance goes on seeing the old contents. The method
        /// takes no input and returns nothing; its only effects are the field assignment and the
        /// inserts.
        /// </summary>
        private static void AllocateRegistry()
        {
            // Uses the default string comparer, which is ordinal and case-sensitive, so a later
            // lookup must match the returned string exactly. No capacity is given, so the
            // dictionary grows on its own as the inserts below are made.
            reasonCollection = new Dictionary<string, int>();
            // Every statement stores AllocateStore's result as the key through the indexer setter.
            // The setter adds a missing key and silently replaces the value of an existing one;
            // Add would throw on a repeat instead. A null result would make the setter throw
            // ArgumentNullException, abort the method and leave the new dictionary in the field
            // only partly filled.
            reasonCollection[TemplateDesigner.AllocateStore(30922)] = 0;
            reasonCollection[TemplateDesigner.AllocateStore(30933)] = 1;
            // This begins the common pattern: 2 is assigned under two different arguments on
            // consecutive lines, so two distinct strings both resolve to 2. Values 0, 1 and 3 are
            // each assigned under one argument only.
            reasonCollection[TemplateDesigner.AllocateStore(38024)] = 2;
            reasonCollection[TemplateDesigner.AllocateStore(30946)] = 2;
            reasonCollection[TemplateDesigner.AllocateStore(30963)] = 3;
            reasonCollection[TemplateDesigner.AllocateStore(38043)] = 4;
            reasonCollection[TemplateDesigner.AllocateStore(30984)] = 4;
            reasonCollection[TemplateDesigner.AllocateStore(30997)] = 5;
            reasonCollection[TemplateDesigner.AllocateStore(31012)] = 6;
            reasonCollection[TemplateDesigner.AllocateStore(38066)] = 7;
            reasonCollection[TemplateDesigner.AllocateStore(31807)] = 7;
            reasonCollection[TemplateDesigner.AllocateStore(31052)] = 8;
            reasonCollection[TemplateDesigner.AllocateStore(31071)] = 9;
            reasonCollection[TemplateDesigner.AllocateStore(38083)] = 10;
            reasonCollection[TemplateDesigner.AllocateStore(31092)] = 10;
            reasonCollection[TemplateDesigner.AllocateStore(31109)] = 11;
            reasonCollection[TemplateDesigner.AllocateStore(31118)] = 12;
            reasonCollection[TemplateDesigner.AllocateStore(32855)] = 13;
            // First of two assignments made with argument 31129. If AllocateStore returns the same
            // string for the same argument, the later assignment of 141 replaces this 13, because
            // it runs after this one. 13 then stays reachable only through the key set just above.
            reasonCollection[TemplateDesigner.AllocateStore(31129)] = 13;
            // Values 14 through 31 follow as a run in which each value is assigned exactly once,
            // in ascending order with no gaps.
            reasonCollection[TemplateDesigner.AllocateStore(31142)] = 14;
            reasonCollection[TemplateDesigner.AllocateStore(31155)] = 15;
            reasonCollection[TemplateDesigner.AllocateStore(31166)] = 16;
            reasonCollection[TemplateDesigner.AllocateStore(31175)] = 17;
            reasonCollection[TemplateDesigner.AllocateStore(31182)] = 18;
            reasonCollection[TemplateDesigner.AllocateStore(31189)] = 19;
            reasonCollection[TemplateDesigner.AllocateStore(31200)] = 20;
            reasonCollection[TemplateDesigner.AllocateStore(31209)] = 21;
            reasonCollection[TemplateDesigner.AllocateStore(31218)] = 22;
            reasonCollection[TemplateDesigner.AllocateStore(31225)] = 23;
            reasonCollection[TemplateDesigner.AllocateStore(31236)] = 24;
            reasonCollection[TemplateDesigner.AllocateStore(31247)] = 25;
            reasonCollection[TemplateDesigner.AllocateStore(31256)] = 26;
            reasonCollection[TemplateDesigner.AllocateStore(31267)] = 27;
            reasonCollection[TemplateDesigner.AllocateStore(31286)] = 28;
            reasonCollection[TemplateDesigner.AllocateStore(31295)] = 29;
            reasonCollection[TemplateDesigner.AllocateStore(31306)] = 30;
            reasonCollection[TemplateDesigner.AllocateStore(31321)] = 31;
            // Values 32 through 58 are each assigned under exactly two arguments, on consecutive
            // lines.
            reasonCollection[TemplateDesigner.AllocateStore(38108)] = 32;
            reasonCollection[TemplateDesigner.AllocateStore(31338)] = 32;
            reasonCollection[TemplateDesigner.AllocateStore(38127)] = 33;
            reasonCollection[TemplateDesigner.AllocateStore(31343)] = 33;
            reasonCollection[TemplateDesigner.AllocateStore(38138)] = 34;
            reasonCollection[TemplateDesigner.AllocateStore(31346)] = 34;
            reasonCollection[TemplateDesigner.AllocateStore(38147)] = 35;
            reasonCollection[TemplateDesigner.AllocateStore(31349)] = 35;
            reasonCollection[TemplateDesigner.AllocateStore(37788)] = 36;
            reasonCollection[TemplateDesigner.AllocateStore(31352)] = 36;
            reasonCollection[TemplateDesigner.AllocateStore(38154)] = 37;
            reasonCollection[TemplateDesigner.AllocateStore(31355)] = 37;
            reasonCollection[TemplateDesigner.AllocateStore(38169)] = 38;
            reasonCollection[TemplateDesigner.AllocateStore(31358)] = 38;
            reasonCollection[TemplateDesigner.AllocateStore(38176)] = 39;
            reasonCollection[TemplateDesigner.AllocateStore(31361)] = 39;
            reasonCollection[TemplateDesigner.AllocateStore(38187)] = 40;
            // The second argument for 40 is 166, far below its neighbours. It is handled the same
            // way, and whatever string AllocateStore returns for it becomes the second key for 40.
            reasonCollection[TemplateDesigner.AllocateStore(166)] = 40;
            reasonCollection[TemplateDesigner.AllocateStore(38194)] = 41;
            reasonCollection[TemplateDesigner.AllocateStore(31364)] = 41;
            reasonCollection[TemplateDesigner.AllocateStore(38203)] = 42;
            reasonCollection[TemplateDesigner.AllocateStore(31367)] = 42;
            reasonCollection[TemplateDesigner.AllocateStore(38216)] = 43;
            reasonCollection[TemplateDesigner.AllocateStore(31370)] = 43;
            reasonCollection[TemplateDesigner.AllocateStore(38227)] = 44;
            reasonCollection[TemplateDesigner.AllocateStore(31373)] = 44;
            reasonCollection[TemplateDesigner.AllocateStore(38240)] = 45;
            reasonCollection[TemplateDesigner.AllocateStore(31376)] = 45;
            reasonCollection[TemplateDesigner.AllocateStore(38245)] = 46;
            reasonCollection[TemplateDesigner.AllocateStore(31379)] = 46;
            reasonCollection[TemplateDesigner.AllocateStore(38250)] = 47;
            reasonCollection[TemplateDesigner.AllocateStore(31382)] = 47;
            reasonCollection[TemplateDesigner.AllocateStore(38265)] = 48;
            reasonCollection[TemplateDesigner.AllocateStore(31385)] = 48;
            reasonCollection[TemplateDesigner.AllocateStore(38270)] = 49;
            reasonCollection[TemplateDesigner.AllocateStore(31388)] = 49;
            reasonCollection[TemplateDesigner.AllocateStore(38281)] = 50;
            reasonCollection[TemplateDesigner.AllocateStore(31391)] = 50;
            reasonCollection[TemplateDesigner.AllocateStore(38288)] = 51;
            reasonCollection[TemplateDesigner.AllocateStore(31394)] = 51;
            reasonCollection[TemplateDesigner.AllocateStore(38299)] = 52;
            reasonCollection[TemplateDesigner.AllocateStore(31397)] = 52;
            reasonCollection[TemplateDesigner.AllocateStore(38306)] = 53;
            reasonCollection[TemplateDesigner.AllocateStore(31400)] = 53;
            reasonCollection[TemplateDesigner.AllocateStore(38321)] = 54;
            // As with 40, one argument for 54 is small (163). The pairing is otherwise unchanged.
            reasonCollection[TemplateDesigner.AllocateStore(163)] = 54;
            reasonCollection[TemplateDesigner.AllocateStore(37739)] = 55;
            reasonCollection[TemplateDesigner.AllocateStore(31403)] = 55;
            reasonCollection[TemplateDesigner.AllocateStore(38334)] = 56;
            reasonCollection[TemplateDesigner.AllocateStore(31406)] = 56;
            reasonCollection[TemplateDesigner.AllocateStore(38339)] = 57;
            reasonCollection[TemplateDesigner.AllocateStore(31409)] = 57;
            reasonCollection[TemplateDesigner.AllocateStore(38346)] = 58;
            reasonCollection[TemplateDesigner.AllocateStore(31412)] = 58;
            // 59 is assigned once, which breaks the pairing. 60 is paired again, 61 and 63 are
            // again single assignments, and 62 is paired.
            reasonCollection[TemplateDesigner.AllocateStore(31415)] = 59;
            reasonCollection[TemplateDesigner.AllocateStore(38355)] = 60;
            reasonCollection[TemplateDesigner.AllocateStore(31438)] = 60;
            reasonCollection[TemplateDesigner.AllocateStore(31457)] = 61;
            reasonCollection[TemplateDesigner.AllocateStore(38374)] = 62;
            reasonCollection[TemplateDesigner.AllocateStore(31482)] = 62;
            reasonCollection[TemplateDesigner.AllocateStore(31505)] = 63;
            // Values 64 through 90 are each assigned under exactly two arguments again.
            reasonCollection[TemplateDesigner.AllocateStore(38401)] = 64;
            reasonCollection[TemplateDesigner.AllocateStore(32229)] = 64;
            reasonCollection[TemplateDesigner.AllocateStore(38420)] = 65;
            reasonCollection[TemplateDesigner.AllocateStore(31545)] = 65;
            reasonCollection[TemplateDesigner.AllocateStore(38431)] = 66;
            reasonCollection[TemplateDesigner.AllocateStore(31548)] = 66;
            reasonCollection[TemplateDesigner.AllocateStore(38440)] = 67;
            reasonCollection[TemplateDesigner.AllocateStore(31551)] = 67;
            reasonCollection[TemplateDesigner.AllocateStore(38447)] = 68;
            reasonCollection[TemplateDesigner.AllocateStore(31554)] = 68;
            reasonCollection[TemplateDesigner.AllocateStore(38458)] = 69;
            reasonCollection[TemplateDesigner.AllocateStore(31557)] = 69;
            reasonCollection[TemplateDesigner.AllocateStore(38473)] = 70;
            reasonCollection[TemplateDesigner.AllocateStore(31560)] = 70;
            reasonCollection[TemplateDesigner.AllocateStore(38480)] = 71;
            reasonCollection[TemplateDesigner.AllocateStore(31563)] = 71;
            reasonCollection[TemplateDesigner.AllocateStore(38491)] = 72;
            reasonCollection[TemplateDesigner.AllocateStore(31566)] = 72;
            reasonCollection[TemplateDesigner.AllocateStore(38498)] = 73;
            reasonCollection[TemplateDesigner.AllocateStore(31569)] = 73;
            reasonCollection[TemplateDesigner.AllocateStore(38507)] = 74;
            reasonCollection[TemplateDesigner.AllocateStore(31572)] = 74;
            reasonCollection[TemplateDesigner.AllocateStore(38516)] = 75;
            reasonCollection[TemplateDesigner.AllocateStore(31575)] = 75;
            reasonCollection[TemplateDesigner.AllocateStore(38527)] = 76;
            reasonCollection[TemplateDesigner.AllocateStore(31578)] = 76;
            // Argument 32631 is passed again later with value 149. Under the same-string
            // assumption, that later assignment replaces this 77, and 77 keeps only the key set on
            // the next line.
            reasonCollection[TemplateDesigner.AllocateStore(32631)] = 77;
            reasonCollection[TemplateDesigner.AllocateStore(31581)] = 77;
            reasonCollection[TemplateDesigner.AllocateStore(38540)] = 78;
            reasonCollection[TemplateDesigner.AllocateStore(31584)] = 78;
            reasonCollection[TemplateDesigner.AllocateStore(38545)] = 79;
            reasonCollection[TemplateDesigner.AllocateStore(31587)] = 79;
            reasonCollection[TemplateDesigner.AllocateStore(37717)] = 80;
            reasonCollection[TemplateDesigner.AllocateStore(31590)] = 80;
            reasonCollection[TemplateDesigner.AllocateStore(38560)] = 81;
            reasonCollection[TemplateDesigner.AllocateStore(31593)] = 81;
            reasonCollection[TemplateDesigner.AllocateStore(38571)] = 82;
            reasonCollection[TemplateDesigner.AllocateStore(31596)] = 82;
            reasonCollection[TemplateDesigner.AllocateStore(38578)] = 83;
            reasonCollection[TemplateDesigner.AllocateStore(31599)] = 83;
            reasonCollection[TemplateDesigner.AllocateStore(38589)] = 84;
            reasonCollection[TemplateDesigner.AllocateStore(31602)] = 84;
            reasonCollection[TemplateDesigner.AllocateStore(38596)] = 85;
            reasonCollection[TemplateDesigner.AllocateStore(31605)] = 85;
            reasonCollection[TemplateDesigner.AllocateStore(38611)] = 86;
            reasonCollection[TemplateDesigner.AllocateStore(31608)] = 86;
            reasonCollection[TemplateDesigner.AllocateStore(38624)] = 87;
            reasonCollection[TemplateDesigner.AllocateStore(31611)] = 87;
            reasonCollection[TemplateDesigner.AllocateStore(38635)] = 88;
            reasonCollection[TemplateDesigner.AllocateStore(31614)] = 88;
            reasonCollection[TemplateDesigner.AllocateStore(38640)] = 89;
            reasonCollection[TemplateDesigner.AllocateStore(31617)] = 89;
            reasonCollection[TemplateDesigner.AllocateStore(38647)] = 90;
            reasonCollection[TemplateDesigner.AllocateStore(31620)] = 90;
            // 91, 92 and 93 are each assigned once. 94, paired below, is the last value before the
            // numbering jumps.
            reasonCollection[TemplateDesigner.AllocateStore(31623)] = 91;
            reasonCollection[TemplateDesigner.AllocateStore(31642)] = 92;
            reasonCollection[TemplateDesigner.AllocateStore(31649)] = 93;
            reasonCollection[TemplateDesigner.AllocateStore(38656)] = 94;
            reasonCollection[TemplateDesigner.AllocateStore(31670)] = 94;
            // Numbering resumes at 129, so no key is ever given a value from 95 to 128. A lookup
            // can never return a number in that range, and code that treats the values as a dense
            // range from 0 has to allow for the gap.
            reasonCollection[TemplateDesigner.AllocateStore(38671)] = 129;
            reasonCollection[TemplateDesigner.AllocateStore(31691)] = 129;
            reasonCollection[TemplateDesigner.AllocateStore(38688)] = 130;
            reasonCollection[TemplateDesigner.AllocateStore(31712)] = 130;
            reasonCollection[TemplateDesigner.AllocateStore(37616)] = 131;
            reasonCollection[TemplateDesigner.AllocateStore(31721)] = 131;
            reasonCollection[TemplateDesigner.AllocateStore(31738)] = 132;
            reasonCollection[TemplateDesigner.AllocateStore(31790)] = 132;
            reasonCollection[TemplateDesigner.AllocateStore(37599)] = 133;
            reasonCollection[TemplateDesigner.AllocateStore(31755)] = 133;
            reasonCollection[TemplateDesigner.AllocateStore(31762)] = 134;
            reasonCollection[TemplateDesigner.AllocateStore(32741)] = 134;
            reasonCollection[TemplateDesigner.AllocateStore(38701)] = 135;
            reasonCollection[TemplateDesigner.AllocateStore(31775)] = 135;
            reasonCollection[TemplateDesigner.AllocateStore(38710)] = 136;
            reasonCollection[TemplateDesigner.AllocateStore(32326)] = 136;
            reasonCollection[TemplateDesigner.AllocateStore(38725)] = 137;
            reasonCollection[TemplateDesigner.AllocateStore(32917)] = 137;
            reasonCollection[TemplateDesigner.AllocateStore(38736)] = 138;
            reasonCollection[TemplateDesigner.AllocateStore(32434)] = 138;
            reasonCollection[TemplateDesigner.AllocateStore(38747)] = 139;
            reasonCollection[TemplateDesigner.AllocateStore(31855)] = 139;
            reasonCollection[TemplateDesigner.AllocateStore(38766)] = 140;
            // 32610 is passed again later for 184. If it yields the same key, that later statement
            // replaces this 140, and 140 keeps only the key set just above.
            reasonCollection[TemplateDesigner.AllocateStore(32610)] = 140;
            reasonCollection[TemplateDesigner.AllocateStore(38785)] = 141;
            // Second use of argument 31129. It runs after the statement that stored 13 for the
            // same argument, so with equal keys the final table maps that string to 141, and a
            // lookup of it returns 141, never 13. Swapping the two statements would reverse that
            // outcome.
            reasonCollection[TemplateDesigner.AllocateStore(31129)] = 141;
            reasonCollection[TemplateDesigner.AllocateStore(38800)] = 142;
            reasonCollection[TemplateDesigner.AllocateStore(32834)] = 142;
            reasonCollection[TemplateDesigner.AllocateStore(38821)] = 143;
            reasonCollection[TemplateDesigner.AllocateStore(32283)] = 143;
            // 144 and 145 are each assigned once. Apart from 208, they are the only values from
            // 129 to 222 assigned under a single argument.
            reasonCollection[TemplateDesigner.AllocateStore(32760)] = 144;
            reasonCollection[TemplateDesigner.AllocateStore(32677)] = 145;
            reasonCollection[TemplateDesigner.AllocateStore(38840)] = 146;
            reasonCollection[TemplateDesigner.AllocateStore(32811)] = 146;
            reasonCollection[TemplateDesigner.AllocateStore(37635)] = 147;
            reasonCollection[TemplateDesigner.AllocateStore(32890)] = 147;
            // 32873 is passed again later for 183. Under the same-string assumption, 148 ends up
            // with only the key set on the next line.
            reasonCollection[TemplateDesigner.AllocateStore(32873)] = 148;
            reasonCollection[TemplateDesigner.AllocateStore(32240)] = 148;
            reasonCollection[TemplateDesigner.AllocateStore(38853)] = 149;
            // Second use of 32631, which earlier stored 77. Because this statement comes later,
            // the string it yields ends up mapped to 149.
            reasonCollection[TemplateDesigner.AllocateStore(32631)] = 149;
            reasonCollection[TemplateDesigner.AllocateStore(37660)] = 150;
            reasonCollection[TemplateDesigner.AllocateStore(32022)] = 150;
            reasonCollection[TemplateDesigner.AllocateStore(32041)] = 151;
            reasonCollection[TemplateDesigner.AllocateStore(31993)] = 151;
            // 32728 is used here for 152 and again later for 215, and the later one wins. 152 is
            // then left with only the next line's key.
            reasonCollection[TemplateDesigner.AllocateStore(32728)] = 152;
            reasonCollection[TemplateDesigner.AllocateStore(32352)] = 152;
            reasonCollection[TemplateDesigner.AllocateStore(37582)] = 153;
            reasonCollection[TemplateDesigner.AllocateStore(32587)] = 153;
            reasonCollection[TemplateDesigner.AllocateStore(38878)] = 154;
            reasonCollection[TemplateDesigner.AllocateStore(32488)] = 154;
            reasonCollection[TemplateDesigner.AllocateStore(37765)] = 155;
            reasonCollection[TemplateDesigner.AllocateStore(32135)] = 155;
            reasonCollection[TemplateDesigner.AllocateStore(32164)] = 156;
            reasonCollection[TemplateDesigner.AllocateStore(32707)] = 156;
            reasonCollection[TemplateDesigner.AllocateStore(38901)] = 157;
            reasonCollection[TemplateDesigner.AllocateStore(32662)] = 157;
            reasonCollection[TemplateDesigner.AllocateStore(38924)] = 158;
            reasonCollection[TemplateDesigner.AllocateStore(32784)] = 158;
            reasonCollection[TemplateDesigner.AllocateStore(38949)] = 159;
            reasonCollection[TemplateDesigner.AllocateStore(32204)] = 159;
            reasonCollection[TemplateDesigner.AllocateStore(38978)] = 160;
            reasonCollection[TemplateDesigner.AllocateStore(32991)] = 160;
            reasonCollection[TemplateDesigner.AllocateStore(38989)] = 161;
            reasonCollection[TemplateDesigner.AllocateStore(32936)] = 161;
            reasonCollection[TemplateDesigner.AllocateStore(39006)] = 162;
            reasonCollection[TemplateDesigner.AllocateStore(32949)] = 162;
            reasonCollection[TemplateDesigner.AllocateStore(39023)] = 163;
            reasonCollection[TemplateDesigner.AllocateStore(33015)] = 163;
            reasonCollection[TemplateDesigner.AllocateStore(39046)] = 164;
            reasonCollection[TemplateDesigner.AllocateStore(32972)] = 164;
            reasonCollection[TemplateDesigner.AllocateStore(39075)] = 165;
            reasonCollection[TemplateDesigner.AllocateStore(33004)] = 165;
            reasonCollection[TemplateDesigner.AllocateStore(39096)] = 166;
            reasonCollection[TemplateDesigner.AllocateStore(32429)] = 166;
            reasonCollection[TemplateDesigner.AllocateStore(39113)] = 167;
            reasonCollection[TemplateDesigner.AllocateStore(33028)] = 167;
            reasonCollection[TemplateDesigner.AllocateStore(39138)] = 168;
            reasonCollection[TemplateDesigner.AllocateStore(33100)] = 168;
            reasonCollection[TemplateDesigner.AllocateStore(39149)] = 169;
            reasonCollection[TemplateDesigner.AllocateStore(33045)] = 169;
            reasonCollection[TemplateDesigner.AllocateStore(39178)] = 170;
            reasonCollection[TemplateDesigner.AllocateStore(33058)] = 170;
            reasonCollection[TemplateDesigner.AllocateStore(39207)] = 171;
            reasonCollection[TemplateDesigner.AllocateStore(33081)] = 171;
            reasonCollection[TemplateDesigner.AllocateStore(39226)] = 172;
            reasonCollection[TemplateDesigner.AllocateStore(33168)] = 172;
            reasonCollection[TemplateDesigner.AllocateStore(39251)] = 173;
            reasonCollection[TemplateDesigner.AllocateStore(33113)] = 173;
            reasonCollection[TemplateDesigner.AllocateStore(39276)] = 174;
            reasonCollection[TemplateDesigner.AllocateStore(33126)] = 174;
            reasonCollection[TemplateDesigner.AllocateStore(39291)] = 175;
            reasonCollection[TemplateDesigner.AllocateStore(33149)] = 175;
            reasonCollection[TemplateDesigner.AllocateStore(39312)] = 176;
            reasonCollection[TemplateDesigner.AllocateStore(32655)] = 176;
            reasonCollection[TemplateDesigner.AllocateStore(39323)] = 177;
            reasonCollection[TemplateDesigner.AllocateStore(33181)] = 177;
            reasonCollection[TemplateDesigner.AllocateStore(39340)] = 178;
            reasonCollection[TemplateDesigner.AllocateStore(33249)] = 178;
            reasonCollection[TemplateDesigner.AllocateStore(39367)] = 179;
            reasonCollection[TemplateDesigner.AllocateStore(33194)] = 179;
            reasonCollection[TemplateDesigner.AllocateStore(39396)] = 180;
            reasonCollection[TemplateDesigner.AllocateStore(33207)] = 180;
            reasonCollection[TemplateDesigner.AllocateStore(37702)] = 181;
            reasonCollection[TemplateDesigner.AllocateStore(33262)] = 181;
            reasonCollection[TemplateDesigner.AllocateStore(37750)] = 182;
            reasonCollection[TemplateDesigner.AllocateStore(33230)] = 182;
            reasonCollection[TemplateDesigner.AllocateStore(39425)] = 183;
            // Second use of 32873, which earlier stored 148. Coming after that assignment, it
            // leaves that string mapped to 183.
            reasonCollection[TemplateDesigner.AllocateStore(32873)] = 183;
            // Second use of 32610, which earlier stored 140. This statement is later, so that
            // string ends mapped to 184, while the second key for 184 comes from 32470.
            reasonCollection[TemplateDesigner.AllocateStore(32610)] = 184;
            reasonCollection[TemplateDesigner.AllocateStore(32470)] = 184;
            reasonCollection[TemplateDesigner.AllocateStore(39440)] = 185;
            reasonCollection[TemplateDesigner.AllocateStore(33343)] = 185;
            reasonCollection[TemplateDesigner.AllocateStore(39461)] = 186;
            reasonCollection[TemplateDesigner.AllocateStore(33288)] = 186;
            reasonCollection[TemplateDesigner.AllocateStore(39480)] = 187;
            reasonCollection[TemplateDesigner.AllocateStore(33301)] = 187;
            reasonCollection[TemplateDesigner.AllocateStore(39505)] = 188;
            reasonCollection[TemplateDesigner.AllocateStore(33324)] = 188;
            reasonCollection[TemplateDesigner.AllocateStore(39530)] = 189;
            reasonCollection[TemplateDesigner.AllocateStore(33356)] = 189;
            reasonCollection[TemplateDesigner.AllocateStore(39551)] = 190;
            reasonCollection[TemplateDesigner.AllocateStore(32696)] = 190;
            reasonCollection[TemplateDesigner.AllocateStore(39578)] = 191;
            reasonCollection[TemplateDesigner.AllocateStore(32566)] = 191;
            reasonCollection[TemplateDesigner.AllocateStore(37832)] = 192;
            reasonCollection[TemplateDesigner.AllocateStore(33456)] = 192;
            reasonCollection[TemplateDesigner.AllocateStore(39603)] = 193;
            reasonCollection[TemplateDesigner.AllocateStore(33401)] = 193;
            reasonCollection[TemplateDesigner.AllocateStore(39622)] = 194;
            reasonCollection[TemplateDesigner.AllocateStore(33414)] = 194;
            reasonCollection[TemplateDesigner.AllocateStore(39647)] = 195;
            reasonCollection[TemplateDesigner.AllocateStore(33480)] = 195;
            reasonCollection[TemplateDesigner.AllocateStore(39674)] = 196;
            reasonCollection[TemplateDesigner.AllocateStore(33437)] = 196;
            reasonCollection[TemplateDesigner.AllocateStore(37683)] = 197;
            reasonCollection[TemplateDesigner.AllocateStore(33469)] = 197;
            reasonCollection[TemplateDesigner.AllocateStore(39701)] = 198;
            reasonCollection[TemplateDesigner.AllocateStore(32513)] = 198;
            reasonCollection[TemplateDesigner.AllocateStore(39724)] = 199;
            reasonCollection[TemplateDesigner.AllocateStore(33493)] = 199;
            reasonCollection[TemplateDesigner.AllocateStore(39747)] = 200;
            reasonCollection[TemplateDesigner.AllocateStore(33565)] = 200;
            reasonCollection[TemplateDesigner.AllocateStore(39770)] = 201;
            reasonCollection[TemplateDesigner.AllocateStore(33510)] = 201;
            reasonCollection[TemplateDesigner.AllocateStore(39797)] = 202;
            reasonCollection[TemplateDesigner.AllocateStore(33523)] = 202;
            reasonCollection[TemplateDesigner.AllocateStore(39824)] = 203;
            reasonCollection[TemplateDesigner.AllocateStore(33546)] = 203;
            reasonCollection[TemplateDesigner.AllocateStore(39851)] = 204;
            reasonCollection[TemplateDesigner.AllocateStore(33633)] = 204;
            reasonCollection[TemplateDesigner.AllocateStore(39874)] = 205;
            reasonCollection[TemplateDesigner.AllocateStore(33578)] = 205;
            reasonCollection[TemplateDesigner.AllocateStore(39899)] = 206;
            reasonCollection[TemplateDesigner.AllocateStore(33591)] = 206;
            reasonCollection[TemplateDesigner.AllocateStore(39922)] = 207;
            reasonCollection[TemplateDesigner.AllocateStore(33614)] = 207;
            // 208 is assigned once with no partner. Pairs resume at 209 and continue to the end of
            // the method.
            reasonCollection[TemplateDesigner.AllocateStore(32866)] = 208;
            reasonCollection[TemplateDesigner.AllocateStore(39937)] = 209;
            reasonCollection[TemplateDesigner.AllocateStore(33646)] = 209;
            reasonCollection[TemplateDesigner.AllocateStore(37722)] = 210;
            reasonCollection[TemplateDesigner.AllocateStore(33714)] = 210;
            reasonCollection[TemplateDesigner.AllocateStore(39958)] = 211;
            reasonCollection[TemplateDesigner.AllocateStore(33659)] = 211;
            reasonCollection[TemplateDesigner.AllocateStore(39979)] = 212;
            reasonCollection[TemplateDesigner.AllocateStore(33672)] = 212;
            reasonCollection[TemplateDesigner.AllocateStore(40000)] = 213;
            reasonCollection[TemplateDesigner.AllocateStore(33727)] = 213;
            reasonCollection[TemplateDesigner.AllocateStore(40021)] = 214;
            reasonCollection[TemplateDesigner.AllocateStore(33695)] = 214;
            reasonCollection[TemplateDesigner.AllocateStore(40046)] = 215;
            // Second use of 32728, after its assignment of 152, so that string ends mapped to 215.
            reasonCollection[TemplateDesigner.AllocateStore(32728)] = 215;
            reasonCollection[TemplateDesigner.AllocateStore(40071)] = 216;
            reasonCollection[TemplateDesigner.AllocateStore(32548)] = 216;
            reasonCollection[TemplateDesigner.AllocateStore(40096)] = 217;
            reasonCollection[TemplateDesigner.AllocateStore(33808)] = 217;
            reasonCollection[TemplateDesigner.AllocateStore(40125)] = 218;
            reasonCollection[TemplateDesigner.AllocateStore(33753)] = 218;
            reasonCollection[TemplateDesigner.AllocateStore(40154)] = 219;
            reasonCollection[TemplateDesigner.AllocateStore(33766)] = 219;
            reasonCollection[TemplateDesigner.AllocateStore(40183)] = 220;
            reasonCollection[TemplateDesigner.AllocateStore(33789)] = 220;
            reasonCollection[TemplateDesigner.AllocateStore(40208)] = 221;
            reasonCollection[TemplateDesigner.AllocateStore(33821)] = 221;
            reasonCollection[TemplateDesigner.AllocateStore(40235)] = 222;
            // The final assignment makes 222 the largest value in the table. After it the method
            // returns with reasonCollection fully filled, and nothing here reads or checks the
            // entries.
            reasonCollection[TemplateDesigner.AllocateStore(32773)] = 222;
        }

        #endregion
    }
}
