/*
 * Builds a static lookup from strings to integer codes. ResolveReference replaces nextData with a
 * new Dictionary. It then fills it with entries whose keys are the strings
 * BuilderSettings.HideMenu returns for integer arguments and whose values are fixed integers. Most
 * codes are given two keys, so either of two strings looks up the same number. The values run from
 * 0 to 94 and then from 129 to 222, with none between. The assignments run top to bottom, so where
 * the same argument appears twice, the later value is the one left in the table.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Mac
{
    /// <summary>
    /// ProjectDictionary derives from ActivityType and adds one static table and the method that
    /// fills it. Because the field is static, every instance shares the single dictionary, and a
    /// refill is seen by all code that reads it.
    /// </summary>
    internal class ProjectDictionary : ActivityType
    {
        /// <summary>
        /// Keys are the strings produced by BuilderSettings.HideMenu and values are integer codes.
        /// The field starts as null, so any access before ResolveReference has run throws
        /// NullReferenceException. Dictionary&lt;string, int&gt; here uses the default ordinal,
        /// case-sensitive comparer, so a lookup must match the produced string exactly.
        /// </summary>
        private static Dictionary<string, int> nextData;
        /// <summary>
        /// ResolveReference is a private static method, not a static constructor, so it runs only
        /// when called. Each call drops the old dictionary and builds a new one rather than adding
        /// to it. Repeated calls therefore give the same contents as long as HideMenu returns the
        /// same strings for the same arguments.
        /// </summary>
        static void ResolveReference()
        {
            // The new dictionary is stored in the field before any entry is added. If one of the
            // HideMenu calls below throws, or returns null, nextData keeps only the entries set
            // before that point. The indexer throws ArgumentNullException for a null key.
            nextData = new Dictionary<string, int>();
            // Every entry is set through the indexer rather than Add. The indexer inserts a
            // missing key and replaces the value of an existing one. Two lines that produce the
            // same string therefore never throw, and the last of them decides the value. Add would
            // throw ArgumentException on such a repeat.
            nextData[BuilderSettings.HideMenu(30922)] = 0;
            nextData[BuilderSettings.HideMenu(30933)] = 1;
            // From here on most codes get two keys on consecutive lines, so two different HideMenu
            // results return the same number. For example, the strings from 38024 and from 30946
            // both give 2. Codes 0, 1 and 3 each have a single key.
            nextData[BuilderSettings.HideMenu(38024)] = 2;
            nextData[BuilderSettings.HideMenu(30946)] = 2;
            nextData[BuilderSettings.HideMenu(30963)] = 3;
            nextData[BuilderSettings.HideMenu(38043)] = 4;
            nextData[BuilderSettings.HideMenu(30984)] = 4;
            nextData[BuilderSettings.HideMenu(30997)] = 5;
            nextData[BuilderSettings.HideMenu(31012)] = 6;
            nextData[BuilderSettings.HideMenu(38066)] = 7;
            nextData[BuilderSettings.HideMenu(31807)] = 7;
            nextData[BuilderSettings.HideMenu(31052)] = 8;
            nextData[BuilderSettings.HideMenu(31071)] = 9;
            nextData[BuilderSettings.HideMenu(38083)] = 10;
            nextData[BuilderSettings.HideMenu(31092)] = 10;
            nextData[BuilderSettings.HideMenu(31109)] = 11;
            nextData[BuilderSettings.HideMenu(31118)] = 12;
            // Code 13 is reached from the strings for 32855 and 31129. The argument 31129 is used
            // again further down with code 141, and that assignment runs later. If HideMenu
            // returns the same string both times, that key ends with 141, and only the key from
            // 32855 still gives 13.
            nextData[BuilderSettings.HideMenu(32855)] = 13;
            nextData[BuilderSettings.HideMenu(31129)] = 13;
            nextData[BuilderSettings.HideMenu(31142)] = 14;
            nextData[BuilderSettings.HideMenu(31155)] = 15;
            // Codes 14 through 31 are each written on one line only, so each of these keys is the
            // single way to reach its number.
            nextData[BuilderSettings.HideMenu(31166)] = 16;
            nextData[BuilderSettings.HideMenu(31175)] = 17;
            nextData[BuilderSettings.HideMenu(31182)] = 18;
            nextData[BuilderSettings.HideMenu(31189)] = 19;
            nextData[BuilderSettings.HideMenu(31200)] = 20;
            nextData[BuilderSettings.HideMenu(31209)] = 21;
            nextData[BuilderSettings.HideMenu(31218)] = 22;
            nextData[BuilderSettings.HideMenu(31225)] = 23;
            nextData[BuilderSettings.HideMenu(31236)] = 24;
            nextData[BuilderSettings.HideMenu(31247)] = 25;
            nextData[BuilderSettings.HideMenu(31256)] = 26;
            nextData[BuilderSettings.HideMenu(31267)] = 27;
            nextData[BuilderSettings.HideMenu(31286)] = 28;
            nextData[BuilderSettings.HideMenu(31295)] = 29;
            nextData[BuilderSettings.HideMenu(31306)] = 30;
            nextData[BuilderSettings.HideMenu(31321)] = 31;
            // From code 32 through code 58, every number is written on exactly two lines, giving
            // two keys per code.
            nextData[BuilderSettings.HideMenu(38108)] = 32;
            nextData[BuilderSettings.HideMenu(31338)] = 32;
            nextData[BuilderSettings.HideMenu(38127)] = 33;
            nextData[BuilderSettings.HideMenu(31343)] = 33;
            nextData[BuilderSettings.HideMenu(38138)] = 34;
            nextData[BuilderSettings.HideMenu(31346)] = 34;
            nextData[BuilderSettings.HideMenu(38147)] = 35;
            nextData[BuilderSettings.HideMenu(31349)] = 35;
            nextData[BuilderSettings.HideMenu(37788)] = 36;
            nextData[BuilderSettings.HideMenu(31352)] = 36;
            nextData[BuilderSettings.HideMenu(38154)] = 37;
            nextData[BuilderSettings.HideMenu(31355)] = 37;
            nextData[BuilderSettings.HideMenu(38169)] = 38;
            nextData[BuilderSettings.HideMenu(31358)] = 38;
            nextData[BuilderSettings.HideMenu(38176)] = 39;
            nextData[BuilderSettings.HideMenu(31361)] = 39;
            nextData[BuilderSettings.HideMenu(38187)] = 40;
            nextData[BuilderSettings.HideMenu(166)] = 40;
            nextData[BuilderSettings.HideMenu(38194)] = 41;
            nextData[BuilderSettings.HideMenu(31364)] = 41;
            nextData[BuilderSettings.HideMenu(38203)] = 42;
            nextData[BuilderSettings.HideMenu(31367)] = 42;
            nextData[BuilderSettings.HideMenu(38216)] = 43;
            nextData[BuilderSettings.HideMenu(31370)] = 43;
            nextData[BuilderSettings.HideMenu(38227)] = 44;
            nextData[BuilderSettings.HideMenu(31373)] = 44;
            nextData[BuilderSettings.HideMenu(38240)] = 45;
            nextData[BuilderSettings.HideMenu(31376)] = 45;
            nextData[BuilderSettings.HideMenu(38245)] = 46;
            nextData[BuilderSettings.HideMenu(31379)] = 46;
            nextData[BuilderSettings.HideMenu(38250)] = 47;
            nextData[BuilderSettings.HideMenu(31382)] = 47;
            nextData[BuilderSettings.HideMenu(38265)] = 48;
            nextData[BuilderSettings.HideMenu(31385)] = 48;
            nextData[BuilderSettings.HideMenu(38270)] = 49;
            nextData[BuilderSettings.HideMenu(31388)] = 49;
            nextData[BuilderSettings.HideMenu(38281)] = 50;
            nextData[BuilderSettings.HideMenu(31391)] = 50;
            nextData[BuilderSettings.HideMenu(38288)] = 51;
            nextData[BuilderSettings.HideMenu(31394)] = 51;
            nextData[BuilderSettings.HideMenu(38299)] = 52;
            nextData[BuilderSettings.HideMenu(31397)] = 52;
            nextData[BuilderSettings.HideMenu(38306)] = 53;
            nextData[BuilderSettings.HideMenu(31400)] = 53;
            nextData[BuilderSettings.HideMenu(38321)] = 54;
            nextData[BuilderSettings.HideMenu(163)] = 54;
            nextData[BuilderSettings.HideMenu(37739)] = 55;
            nextData[BuilderSettings.HideMenu(31403)] = 55;
            nextData[BuilderSettings.HideMenu(38334)] = 56;
            nextData[BuilderSettings.HideMenu(31406)] = 56;
            nextData[BuilderSettings.HideMenu(38339)] = 57;
            nextData[BuilderSettings.HideMenu(31409)] = 57;
            nextData[BuilderSettings.HideMenu(38346)] = 58;
            nextData[BuilderSettings.HideMenu(31412)] = 58;
            // Code 59 has a single key, as do 61 and 63 below. Code 60, code 62 and every code
            // from 64 through 90 are written on two lines.
            nextData[BuilderSettings.HideMenu(31415)] = 59;
            nextData[BuilderSettings.HideMenu(38355)] = 60;
            nextData[BuilderSettings.HideMenu(31438)] = 60;
            nextData[BuilderSettings.HideMenu(31457)] = 61;
            nextData[BuilderSettings.HideMenu(38374)] = 62;
            nextData[BuilderSettings.HideMenu(31482)] = 62;
            nextData[BuilderSettings.HideMenu(31505)] = 63;
            nextData[BuilderSettings.HideMenu(38401)] = 64;
            nextData[BuilderSettings.HideMenu(32229)] = 64;
            nextData[BuilderSettings.HideMenu(38420)] = 65;
            nextData[BuilderSettings.HideMenu(31545)] = 65;
            nextData[BuilderSettings.HideMenu(38431)] = 66;
            nextData[BuilderSettings.HideMenu(31548)] = 66;
            nextData[BuilderSettings.HideMenu(38440)] = 67;
            nextData[BuilderSettings.HideMenu(31551)] = 67;
            nextData[BuilderSettings.HideMenu(38447)] = 68;
            nextData[BuilderSettings.HideMenu(31554)] = 68;
            nextData[BuilderSettings.HideMenu(38458)] = 69;
            nextData[BuilderSettings.HideMenu(31557)] = 69;
            nextData[BuilderSettings.HideMenu(38473)] = 70;
            nextData[BuilderSettings.HideMenu(31560)] = 70;
            nextData[BuilderSettings.HideMenu(38480)] = 71;
            nextData[BuilderSettings.HideMenu(31563)] = 71;
            nextData[BuilderSettings.HideMenu(38491)] = 72;
            nextData[BuilderSettings.HideMenu(31566)] = 72;
            nextData[BuilderSettings.HideMenu(38498)] = 73;
            nextData[BuilderSettings.HideMenu(31569)] = 73;
            nextData[BuilderSettings.HideMenu(38507)] = 74;
            nextData[BuilderSettings.HideMenu(31572)] = 74;
            nextData[BuilderSettings.HideMenu(38516)] = 75;
            nextData[BuilderSettings.HideMenu(31575)] = 75;
            nextData[BuilderSettings.HideMenu(38527)] = 76;
            nextData[BuilderSettings.HideMenu(31578)] = 76;
            // The argument 32631 appears again later with code 149. That later assignment runs
            // last, so if HideMenu yields the same string both times, this key ends with 149. Code
            // 77 is then left with only the key from 31581.
            nextData[BuilderSettings.HideMenu(32631)] = 77;
            nextData[BuilderSettings.HideMenu(31581)] = 77;
            nextData[BuilderSettings.HideMenu(38540)] = 78;
            nextData[BuilderSettings.HideMenu(31584)] = 78;
            nextData[BuilderSettings.HideMenu(38545)] = 79;
            nextData[BuilderSettings.HideMenu(31587)] = 79;
            nextData[BuilderSettings.HideMenu(37717)] = 80;
            nextData[BuilderSettings.HideMenu(31590)] = 80;
            nextData[BuilderSettings.HideMenu(38560)] = 81;
            nextData[BuilderSettings.HideMenu(31593)] = 81;
            nextData[BuilderSettings.HideMenu(38571)] = 82;
            nextData[BuilderSettings.HideMenu(31596)] = 82;
            nextData[BuilderSettings.HideMenu(38578)] = 83;
            nextData[BuilderSettings.HideMenu(31599)] = 83;
            nextData[BuilderSettings.HideMenu(38589)] = 84;
            nextData[BuilderSettings.HideMenu(31602)] = 84;
            nextData[BuilderSettings.HideMenu(38596)] = 85;
            nextData[BuilderSettings.HideMenu(31605)] = 85;
            nextData[BuilderSettings.HideMenu(38611)] = 86;
            nextData[BuilderSettings.HideMenu(31608)] = 86;
            nextData[BuilderSettings.HideMenu(38624)] = 87;
            nextData[BuilderSettings.HideMenu(31611)] = 87;
            nextData[BuilderSettings.HideMenu(38635)] = 88;
            nextData[BuilderSettings.HideMenu(31614)] = 88;
            nextData[BuilderSettings.HideMenu(38640)] = 89;
            nextData[BuilderSettings.HideMenu(31617)] = 89;
            nextData[BuilderSettings.HideMenu(38647)] = 90;
            nextData[BuilderSettings.HideMenu(31620)] = 90;
            // Codes 91, 92 and 93 have one key each. Code 94, on the two lines after them, is the
            // last value of the first run.
            nextData[BuilderSettings.HideMenu(31623)] = 91;
            nextData[BuilderSettings.HideMenu(31642)] = 92;
            nextData[BuilderSettings.HideMenu(31649)] = 93;
            nextData[BuilderSettings.HideMenu(38656)] = 94;
            nextData[BuilderSettings.HideMenu(31670)] = 94;
            // The values jump from 94 to 129 here. No line in the table assigns any value from 95
            // to 128, so a lookup never returns those numbers. From 129 the pairs continue up to
            // 222.
            nextData[BuilderSettings.HideMenu(38671)] = 129;
            nextData[BuilderSettings.HideMenu(31691)] = 129;
            nextData[BuilderSettings.HideMenu(38688)] = 130;
            nextData[BuilderSettings.HideMenu(31712)] = 130;
            nextData[BuilderSettings.HideMenu(37616)] = 131;
            nextData[BuilderSettings.HideMenu(31721)] = 131;
            nextData[BuilderSettings.HideMenu(31738)] = 132;
            nextData[BuilderSettings.HideMenu(31790)] = 132;
            nextData[BuilderSettings.HideMenu(37599)] = 133;
            nextData[BuilderSettings.HideMenu(31755)] = 133;
            nextData[BuilderSettings.HideMenu(31762)] = 134;
            nextData[BuilderSettings.HideMenu(32741)] = 134;
            nextData[BuilderSettings.HideMenu(38701)] = 135;
            nextData[BuilderSettings.HideMenu(31775)] = 135;
            nextData[BuilderSettings.HideMenu(38710)] = 136;
            nextData[BuilderSettings.HideMenu(32326)] = 136;
            nextData[BuilderSettings.HideMenu(38725)] = 137;
            nextData[BuilderSettings.HideMenu(32917)] = 137;
            nextData[BuilderSettings.HideMenu(38736)] = 138;
            nextData[BuilderSettings.HideMenu(32434)] = 138;
            nextData[BuilderSettings.HideMenu(38747)] = 139;
            nextData[BuilderSettings.HideMenu(31855)] = 139;
            nextData[BuilderSettings.HideMenu(38766)] = 140;
            // The argument 32610 is used again later with code 184. Running in order, that later
            // line replaces this value when HideMenu returns the same string. Code 140 is then
            // reachable only through the key from 38766.
            nextData[BuilderSettings.HideMenu(32610)] = 140;
            nextData[BuilderSettings.HideMenu(38785)] = 141;
            // This is the second use of 31129. Because it runs after the line that set 13, its
            // value 141 is the one that stays for that string, given the same string both times.
            // Code 141 then has two keys.
            nextData[BuilderSettings.HideMenu(31129)] = 141;
            nextData[BuilderSettings.HideMenu(38800)] = 142;
            nextData[BuilderSettings.HideMenu(32834)] = 142;
            nextData[BuilderSettings.HideMenu(38821)] = 143;
            nextData[BuilderSettings.HideMenu(32283)] = 143;
            // Codes 144 and 145 have one key each, unlike the pairs around them.
            nextData[BuilderSettings.HideMenu(32760)] = 144;
            nextData[BuilderSettings.HideMenu(32677)] = 145;
            nextData[BuilderSettings.HideMenu(38840)] = 146;
            nextData[BuilderSettings.HideMenu(32811)] = 146;
            nextData[BuilderSettings.HideMenu(37635)] = 147;
            nextData[BuilderSettings.HideMenu(32890)] = 147;
            // The argument 32873 comes back later with 183, which replaces the 148 set here when
            // it produces the same string. Code 148 would then be reached only through the key
            // from 32240.
            nextData[BuilderSettings.HideMenu(32873)] = 148;
            nextData[BuilderSettings.HideMenu(32240)] = 148;
            nextData[BuilderSettings.HideMenu(38853)] = 149;
            // This is the second use of 32631. Because it runs later, its value 149 replaces the
            // 77 set earlier for the same string, so 149 ends with two keys.
            nextData[BuilderSettings.HideMenu(32631)] = 149;
            nextData[BuilderSettings.HideMenu(37660)] = 150;
            nextData[BuilderSettings.HideMenu(32022)] = 150;
            nextData[BuilderSettings.HideMenu(32041)] = 151;
            nextData[BuilderSettings.HideMenu(31993)] = 151;
            // The argument 32728 is used again later with 215. For the same string this key ends
            // at 215, and code 152 keeps only the key from 32352.
            nextData[BuilderSettings.HideMenu(32728)] = 152;
            nextData[BuilderSettings.HideMenu(32352)] = 152;
            nextData[BuilderSettings.HideMenu(37582)] = 153;
            nextData[BuilderSettings.HideMenu(32587)] = 153;
            nextData[BuilderSettings.HideMenu(38878)] = 154;
            nextData[BuilderSettings.HideMenu(32488)] = 154;
            nextData[BuilderSettings.HideMenu(37765)] = 155;
            nextData[BuilderSettings.HideMenu(32135)] = 155;
            nextData[BuilderSettings.HideMenu(32164)] = 156;
            nextData[BuilderSettings.HideMenu(32707)] = 156;
            nextData[BuilderSettings.HideMenu(38901)] = 157;
            nextData[BuilderSettings.HideMenu(32662)] = 157;
            nextData[BuilderSettings.HideMenu(38924)] = 158;
            nextData[BuilderSettings.HideMenu(32784)] = 158;
            nextData[BuilderSettings.HideMenu(38949)] = 159;
            nextData[BuilderSettings.HideMenu(32204)] = 159;
            nextData[BuilderSettings.HideMenu(38978)] = 160;
            nextData[BuilderSettings.HideMenu(32991)] = 160;
            nextData[BuilderSettings.HideMenu(38989)] = 161;
            nextData[BuilderSettings.HideMenu(32936)] = 161;
            nextData[BuilderSettings.HideMenu(39006)] = 162;
            nextData[BuilderSettings.HideMenu(32949)] = 162;
            nextData[BuilderSettings.HideMenu(39023)] = 163;
            nextData[BuilderSettings.HideMenu(33015)] = 163;
            nextData[BuilderSettings.HideMenu(39046)] = 164;
            nextData[BuilderSettings.HideMenu(32972)] = 164;
            nextData[BuilderSettings.HideMenu(39075)] = 165;
            nextData[BuilderSettings.HideMenu(33004)] = 165;
            nextData[BuilderSettings.HideMenu(39096)] = 166;
            nextData[BuilderSettings.HideMenu(32429)] = 166;
            nextData[BuilderSettings.HideMenu(39113)] = 167;
            nextData[BuilderSettings.HideMenu(33028)] = 167;
            nextData[BuilderSettings.HideMenu(39138)] = 168;
            nextData[BuilderSettings.HideMenu(33100)] = 168;
            nextData[BuilderSettings.HideMenu(39149)] = 169;
            nextData[BuilderSettings.HideMenu(33045)] = 169;
            nextData[BuilderSettings.HideMenu(39178)] = 170;
            nextData[BuilderSettings.HideMenu(33058)] = 170;
            nextData[BuilderSettings.HideMenu(39207)] = 171;
            nextData[BuilderSettings.HideMenu(33081)] = 171;
            nextData[BuilderSettings.HideMenu(39226)] = 172;
            nextData[BuilderSettings.HideMenu(33168)] = 172;
            nextData[BuilderSettings.HideMenu(39251)] = 173;
            nextData[BuilderSettings.HideMenu(33113)] = 173;
            nextData[BuilderSettings.HideMenu(39276)] = 174;
            nextData[BuilderSettings.HideMenu(33126)] = 174;
            nextData[BuilderSettings.HideMenu(39291)] = 175;
            nextData[BuilderSettings.HideMenu(33149)] = 175;
            nextData[BuilderSettings.HideMenu(39312)] = 176;
            nextData[BuilderSettings.HideMenu(32655)] = 176;
            nextData[BuilderSettings.HideMenu(39323)] = 177;
            nextData[BuilderSettings.HideMenu(33181)] = 177;
            nextData[BuilderSettings.HideMenu(39340)] = 178;
            nextData[BuilderSettings.HideMenu(33249)] = 178;
            nextData[BuilderSettings.HideMenu(39367)] = 179;
            nextData[BuilderSettings.HideMenu(33194)] = 179;
            nextData[BuilderSettings.HideMenu(39396)] = 180;
            nextData[BuilderSettings.HideMenu(33207)] = 180;
            nextData[BuilderSettings.HideMenu(37702)] = 181;
            nextData[BuilderSettings.HideMenu(33262)] = 181;
            nextData[BuilderSettings.HideMenu(37750)] = 182;
            nextData[BuilderSettings.HideMenu(33230)] = 182;
            nextData[BuilderSettings.HideMenu(39425)] = 183;
            // This is the second use of 32873. Its 183 is the value that stands for that string
            // when the method finishes, so 183 has two keys while 148 keeps one.
            nextData[BuilderSettings.HideMenu(32873)] = 183;
            // This is the second use of 32610. Its 184 replaces the 140 set earlier, so 184 ends
            // with two keys, from 32610 and 32470.
            nextData[BuilderSettings.HideMenu(32610)] = 184;
            nextData[BuilderSettings.HideMenu(32470)] = 184;
            nextData[BuilderSettings.HideMenu(39440)] = 185;
            nextData[BuilderSettings.HideMenu(33343)] = 185;
            nextData[BuilderSettings.HideMenu(39461)] = 186;
            nextData[BuilderSettings.HideMenu(33288)] = 186;
            nextData[BuilderSettings.HideMenu(39480)] = 187;
            nextData[BuilderSettings.HideMenu(33301)] = 187;
            nextData[BuilderSettings.HideMenu(39505)] = 188;
            nextData[BuilderSettings.HideMenu(33324)] = 188;
            nextData[BuilderSettings.HideMenu(39530)] = 189;
            nextData[BuilderSettings.HideMenu(33356)] = 189;
            nextData[BuilderSettings.HideMenu(39551)] = 190;
            nextData[BuilderSettings.HideMenu(32696)] = 190;
            nextData[BuilderSettings.HideMenu(39578)] = 191;
            nextData[BuilderSettings.HideMenu(32566)] = 191;
            nextData[BuilderSettings.HideMenu(37832)] = 192;
            nextData[BuilderSettings.HideMenu(33456)] = 192;
            nextData[BuilderSettings.HideMenu(39603)] = 193;
            nextData[BuilderSettings.HideMenu(33401)] = 193;
            nextData[BuilderSettings.HideMenu(39622)] = 194;
            nextData[BuilderSettings.HideMenu(33414)] = 194;
            nextData[BuilderSettings.HideMenu(39647)] = 195;
            nextData[BuilderSettings.HideMenu(33480)] = 195;
            nextData[BuilderSettings.HideMenu(39674)] = 196;
            nextData[BuilderSettings.HideMenu(33437)] = 196;
            nextData[BuilderSettings.HideMenu(37683)] = 197;
            nextData[BuilderSettings.HideMenu(33469)] = 197;
            nextData[BuilderSettings.HideMenu(39701)] = 198;
            nextData[BuilderSettings.HideMenu(32513)] = 198;
            nextData[BuilderSettings.HideMenu(39724)] = 199;
            nextData[BuilderSettings.HideMenu(33493)] = 199;
            nextData[BuilderSettings.HideMenu(39747)] = 200;
            nextData[BuilderSettings.HideMenu(33565)] = 200;
            nextData[BuilderSettings.HideMenu(39770)] = 201;
            nextData[BuilderSettings.HideMenu(33510)] = 201;
            nextData[BuilderSettings.HideMenu(39797)] = 202;
            nextData[BuilderSettings.HideMenu(33523)] = 202;
            nextData[BuilderSettings.HideMenu(39824)] = 203;
            nextData[BuilderSettings.HideMenu(33546)] = 203;
            nextData[BuilderSettings.HideMenu(39851)] = 204;
            nextData[BuilderSettings.HideMenu(33633)] = 204;
            nextData[BuilderSettings.HideMenu(39874)] = 205;
            nextData[BuilderSettings.HideMenu(33578)] = 205;
            nextData[BuilderSettings.HideMenu(39899)] = 206;
            nextData[BuilderSettings.HideMenu(33591)] = 206;
            nextData[BuilderSettings.HideMenu(39922)] = 207;
            nextData[BuilderSettings.HideMenu(33614)] = 207;
            // Code 208 is the only value from 146 to 222 written on a single line. Every other
            // code in that range gets two lines.
            nextData[BuilderSettings.HideMenu(32866)] = 208;
            nextData[BuilderSettings.HideMenu(39937)] = 209;
            nextData[BuilderSettings.HideMenu(33646)] = 209;
            nextData[BuilderSettings.HideMenu(37722)] = 210;
            nextData[BuilderSettings.HideMenu(33714)] = 210;
            nextData[BuilderSettings.HideMenu(39958)] = 211;
            nextData[BuilderSettings.HideMenu(33659)] = 211;
            nextData[BuilderSettings.HideMenu(39979)] = 212;
            nextData[BuilderSettings.HideMenu(33672)] = 212;
            nextData[BuilderSettings.HideMenu(40000)] = 213;
            nextData[BuilderSettings.HideMenu(33727)] = 213;
            nextData[BuilderSettings.HideMenu(40021)] = 214;
            nextData[BuilderSettings.HideMenu(33695)] = 214;
            nextData[BuilderSettings.HideMenu(40046)] = 215;
            // This is the second use of 32728. Its 215 replaces the 152 set earlier for the same
            // string, so 215 ends with two keys, from 40046 and 32728.
            nextData[BuilderSettings.HideMenu(32728)] = 215;
            nextData[BuilderSettings.HideMenu(40071)] = 216;
            nextData[BuilderSettings.HideMenu(32548)] = 216;
            nextData[BuilderSettings.HideMenu(40096)] = 217;
            nextData[BuilderSettings.HideMenu(33808)] = 217;
            nextData[BuilderSettings.HideMenu(40125)] = 218;
            nextData[BuilderSettings.HideMenu(33753)] = 218;
            nextData[BuilderSettings.HideMenu(40154)] = 219;
            nextData[BuilderSettings.HideMenu(33766)] = 219;
            nextData[BuilderSettings.HideMenu(40183)] = 220;
            nextData[BuilderSettings.HideMenu(33789)] = 220;
            nextData[BuilderSettings.HideMenu(40208)] = 221;
            nextData[BuilderSettings.HideMenu(33821)] = 221;
            // The last pair sets code 222, the highest value the table holds. After this line the
            // method returns, and nextData holds the complete set of entries until the next call
            // replaces it.
            nextData[BuilderSettings.HideMenu(40235)] = 222;
            nextData[BuilderSettings.HideMenu(32773)] = 222;
        }
    }
}
