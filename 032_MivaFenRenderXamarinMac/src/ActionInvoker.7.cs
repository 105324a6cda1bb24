/*
 * Builds a static lookup table that maps strings to small integers. The strings come from passing
 * fixed integer arguments to MethodInvoker.ExtractTreeNode. RegisterPackage allocates a fresh
 * Dictionary<string, int> and fills it with 223 indexer assignments whose values run in order from
 * 0 to 222, leaving the result in the private static wrapperLength field. The argument numbers are
 * never stored, so what a lookup finds depends only on the strings ExtractTreeNode returns. The
 * arguments 32041 and 31129 each appear more than once, and because the indexer overwrites, the
 * later value is the one that remains. The field starts out null and is only populated once
 * RegisterPackage has run.
 */
using System.Collections.Generic;
namespace MivaFen.Render.Xamarin.Mac
{
    /// <summary>
    /// Derives from ReferenceHelper and adds a private static table together with the private
    /// static method that fills it. Through these members, only code inside this class can read the
    /// table or trigger a rebuild.
    /// </summary>
    internal class ActionInvoker : ReferenceHelper
    {
        /// <summary>
        /// Takes no input and returns nothing; its only effect is the assignment to wrapperLength
        /// plus whatever ExtractTreeNode does when called. Each call discards the previous
        /// dictionary and builds a new one from scratch. Calling it twice gives identical content
        /// only if ExtractTreeNode returns the same strings for the same arguments both times.
        /// </summary>
        private static void RegisterPackage()
        {
            // The new dictionary is published to the field before any entries are added, so the
            // field points at a partly filled table while the assignments below run.
            // Dictionary<TKey, TValue> does not support reads that overlap with writes from
            // another thread. Other threads must therefore not use wrapperLength until this method
            // returns.
            wrapperLength = new Dictionary<string, int>();
            // Indexer assignment is used rather than Add, so a repeated key never throws; it
            // silently replaces the earlier value. A null key would make the indexer throw
            // ArgumentNullException. Keys are compared with the default string comparer, which is
            // ordinal and case-sensitive. Once filled, looking up the string returned for 30922
            // yields 0.
            wrapperLength[MethodInvoker.ExtractTreeNode(30922)] = 0;
            wrapperLength[MethodInvoker.ExtractTreeNode(30933)] = 1;
            wrapperLength[MethodInvoker.ExtractTreeNode(30946)] = 2;
            wrapperLength[MethodInvoker.ExtractTreeNode(30963)] = 3;
            wrapperLength[MethodInvoker.ExtractTreeNode(30984)] = 4;
            wrapperLength[MethodInvoker.ExtractTreeNode(30997)] = 5;
            wrapperLength[MethodInvoker.ExtractTreeNode(31012)] = 6;
            wrapperLength[MethodInvoker.ExtractTreeNode(31807)] = 7;
            wrapperLength[MethodInvoker.ExtractTreeNode(31052)] = 8;
            wrapperLength[MethodInvoker.ExtractTreeNode(31071)] = 9;
            wrapperLength[MethodInvoker.ExtractTreeNode(31092)] = 10;
            wrapperLength[MethodInvoker.ExtractTreeNode(31109)] = 11;
            wrapperLength[MethodInvoker.ExtractTreeNode(31118)] = 12;
            // First use of argument 31129, which stores 13 here. The same argument is passed again
            // further down with value 140. After the method finishes, a lookup of that string
            // returns 140, not 13.
            wrapperLength[MethodInvoker.ExtractTreeNode(31129)] = 13;
            wrapperLength[MethodInvoker.ExtractTreeNode(31142)] = 14;
            wrapperLength[MethodInvoker.ExtractTreeNode(31155)] = 15;
            wrapperLength[MethodInvoker.ExtractTreeNode(31166)] = 16;
            wrapperLength[MethodInvoker.ExtractTreeNode(31175)] = 17;
            wrapperLength[MethodInvoker.ExtractTreeNode(31182)] = 18;
            wrapperLength[MethodInvoker.ExtractTreeNode(31189)] = 19;
            wrapperLength[MethodInvoker.ExtractTreeNode(31200)] = 20;
            wrapperLength[MethodInvoker.ExtractTreeNode(31209)] = 21;
            wrapperLength[MethodInvoker.ExtractTreeNode(31218)] = 22;
            wrapperLength[MethodInvoker.ExtractTreeNode(31225)] = 23;
            wrapperLength[MethodInvoker.ExtractTreeNode(31236)] = 24;
            wrapperLength[MethodInvoker.ExtractTreeNode(31247)] = 25;
            wrapperLength[MethodInvoker.ExtractTreeNode(31256)] = 26;
            wrapperLength[MethodInvoker.ExtractTreeNode(31267)] = 27;
            wrapperLength[MethodInvoker.ExtractTreeNode(31286)] = 28;
            wrapperLength[MethodInvoker.ExtractTreeNode(31295)] = 29;
            wrapperLength[MethodInvoker.ExtractTreeNode(31306)] = 30;
            wrapperLength[MethodInvoker.ExtractTreeNode(31321)] = 31;
            wrapperLength[MethodInvoker.ExtractTreeNode(31338)] = 32;
            wrapperLength[MethodInvoker.ExtractTreeNode(31343)] = 33;
            wrapperLength[MethodInvoker.ExtractTreeNode(31346)] = 34;
            wrapperLength[MethodInvoker.ExtractTreeNode(31349)] = 35;
            wrapperLength[MethodInvoker.ExtractTreeNode(31352)] = 36;
            wrapperLength[MethodInvoker.ExtractTreeNode(31355)] = 37;
            wrapperLength[MethodInvoker.ExtractTreeNode(31358)] = 38;
            wrapperLength[MethodInvoker.ExtractTreeNode(31361)] = 39;
            // The argument 166 is far below its neighbours, but it is handled exactly like the
            // others. Its value, 40, simply continues the running sequence, because nothing in
            // this method depends on the order or size of the arguments.
            wrapperLength[MethodInvoker.ExtractTreeNode(166)] = 40;
            wrapperLength[MethodInvoker.ExtractTreeNode(31364)] = 41;
            wrapperLength[MethodInvoker.ExtractTreeNode(31367)] = 42;
            wrapperLength[MethodInvoker.ExtractTreeNode(31370)] = 43;
            wrapperLength[MethodInvoker.ExtractTreeNode(31373)] = 44;
            wrapperLength[MethodInvoker.ExtractTreeNode(31376)] = 45;
            wrapperLength[MethodInvoker.ExtractTreeNode(31379)] = 46;
            wrapperLength[MethodInvoker.ExtractTreeNode(31382)] = 47;
            wrapperLength[MethodInvoker.ExtractTreeNode(31385)] = 48;
            wrapperLength[MethodInvoker.ExtractTreeNode(31388)] = 49;
            wrapperLength[MethodInvoker.ExtractTreeNode(31391)] = 50;
            wrapperLength[MethodInvoker.ExtractTreeNode(31394)] = 51;
            wrapperLength[MethodInvoker.ExtractTreeNode(31397)] = 52;
            wrapperLength[MethodInvoker.ExtractTreeNode(31400)] = 53;
            // Another low argument, 163; like 166 above, it receives the next sequential value,
            // here 54.
            wrapperLength[MethodInvoker.ExtractTreeNode(163)] = 54;
            wrapperLength[MethodInvoker.ExtractTreeNode(31403)] = 55;
            wrapperLength[MethodInvoker.ExtractTreeNode(31406)] = 56;
            wrapperLength[MethodInvoker.ExtractTreeNode(31409)] = 57;
            wrapperLength[MethodInvoker.ExtractTreeNode(31412)] = 58;
            wrapperLength[MethodInvoker.ExtractTreeNode(31415)] = 59;
            wrapperLength[MethodInvoker.ExtractTreeNode(31438)] = 60;
            wrapperLength[MethodInvoker.ExtractTreeNode(31457)] = 61;
            wrapperLength[MethodInvoker.ExtractTreeNode(31482)] = 62;
            wrapperLength[MethodInvoker.ExtractTreeNode(31505)] = 63;
            wrapperLength[MethodInvoker.ExtractTreeNode(32229)] = 64;
            wrapperLength[MethodInvoker.ExtractTreeNode(31545)] = 65;
            wrapperLength[MethodInvoker.ExtractTreeNode(31548)] = 66;
            wrapperLength[MethodInvoker.ExtractTreeNode(31551)] = 67;
            wrapperLength[MethodInvoker.ExtractTreeNode(31554)] = 68;
            wrapperLength[MethodInvoker.ExtractTreeNode(31557)] = 69;
            wrapperLength[MethodInvoker.ExtractTreeNode(31560)] = 70;
            wrapperLength[MethodInvoker.ExtractTreeNode(31563)] = 71;
            wrapperLength[MethodInvoker.ExtractTreeNode(31566)] = 72;
            wrapperLength[MethodInvoker.ExtractTreeNode(31569)] = 73;
            wrapperLength[MethodInvoker.ExtractTreeNode(31572)] = 74;
            wrapperLength[MethodInvoker.ExtractTreeNode(31575)] = 75;
            wrapperLength[MethodInvoker.ExtractTreeNode(31578)] = 76;
            wrapperLength[MethodInvoker.ExtractTreeNode(31581)] = 77;
            wrapperLength[MethodInvoker.ExtractTreeNode(31584)] = 78;
            wrapperLength[MethodInvoker.ExtractTreeNode(31587)] = 79;
            wrapperLength[MethodInvoker.ExtractTreeNode(31590)] = 80;
            wrapperLength[MethodInvoker.ExtractTreeNode(31593)] = 81;
            wrapperLength[MethodInvoker.ExtractTreeNode(31596)] = 82;
            wrapperLength[MethodInvoker.ExtractTreeNode(31599)] = 83;
            wrapperLength[MethodInvoker.ExtractTreeNode(31602)] = 84;
            wrapperLength[MethodInvoker.ExtractTreeNode(31605)] = 85;
            wrapperLength[MethodInvoker.ExtractTreeNode(31608)] = 86;
            wrapperLength[MethodInvoker.ExtractTreeNode(31611)] = 87;
            wrapperLength[MethodInvoker.ExtractTreeNode(31614)] = 88;
            wrapperLength[MethodInvoker.ExtractTreeNode(31617)] = 89;
            wrapperLength[MethodInvoker.ExtractTreeNode(31620)] = 90;
            wrapperLength[MethodInvoker.ExtractTreeNode(31623)] = 91;
            wrapperLength[MethodInvoker.ExtractTreeNode(31642)] = 92;
            wrapperLength[MethodInvoker.ExtractTreeNode(31649)] = 93;
            wrapperLength[MethodInvoker.ExtractTreeNode(31670)] = 94;
            // First of seven uses of argument 32041, storing 95. Later lines pass the same
            // argument with values 97, 109, 111, 112, 117 and 125. Each of these replaces the
            // previous entry for that key, so only the last value survives.
            wrapperLength[MethodInvoker.ExtractTreeNode(32041)] = 95;
            wrapperLength[MethodInvoker.ExtractTreeNode(38015)] = 96;
            // Second use of 32041; 97 overwrites the 95 stored two lines earlier.
            wrapperLength[MethodInvoker.ExtractTreeNode(32041)] = 97;
            wrapperLength[MethodInvoker.ExtractTreeNode(32054)] = 98;
            wrapperLength[MethodInvoker.ExtractTreeNode(31762)] = 99;
            wrapperLength[MethodInvoker.ExtractTreeNode(32083)] = 100;
            wrapperLength[MethodInvoker.ExtractTreeNode(32164)] = 101;
            wrapperLength[MethodInvoker.ExtractTreeNode(31961)] = 102;
            wrapperLength[MethodInvoker.ExtractTreeNode(31974)] = 103;
            wrapperLength[MethodInvoker.ExtractTreeNode(32251)] = 104;
            wrapperLength[MethodInvoker.ExtractTreeNode(32181)] = 105;
            wrapperLength[MethodInvoker.ExtractTreeNode(33275)] = 106;
            wrapperLength[MethodInvoker.ExtractTreeNode(31882)] = 107;
            wrapperLength[MethodInvoker.ExtractTreeNode(32483)] = 108;
            // Because 32041 keeps being overwritten, the values 95, 97, 109, 111, 112 and 117 end
            // up held by no key once the method completes. Likewise, 13 is lost to the later reuse
            // of 31129. The stored values therefore do not form an unbroken 0 to 222 range.
            wrapperLength[MethodInvoker.ExtractTreeNode(32041)] = 109;
            wrapperLength[MethodInvoker.ExtractTreeNode(33388)] = 110;
            wrapperLength[MethodInvoker.ExtractTreeNode(32041)] = 111;
            wrapperLength[MethodInvoker.ExtractTreeNode(32041)] = 112;
            wrapperLength[MethodInvoker.ExtractTreeNode(31526)] = 113;
            wrapperLength[MethodInvoker.ExtractTreeNode(31031)] = 114;
            wrapperLength[MethodInvoker.ExtractTreeNode(31830)] = 115;
            wrapperLength[MethodInvoker.ExtractTreeNode(32108)] = 116;
            // Sixth use of 32041, replacing 112 with 117.
            wrapperLength[MethodInvoker.ExtractTreeNode(32041)] = 117;
            wrapperLength[MethodInvoker.ExtractTreeNode(31948)] = 118;
            wrapperLength[MethodInvoker.ExtractTreeNode(32416)] = 119;
            wrapperLength[MethodInvoker.ExtractTreeNode(32272)] = 120;
            wrapperLength[MethodInvoker.ExtractTreeNode(32636)] = 121;
            wrapperLength[MethodInvoker.ExtractTreeNode(33740)] = 122;
            wrapperLength[MethodInvoker.ExtractTreeNode(31909)] = 123;
            wrapperLength[MethodInvoker.ExtractTreeNode(32561)] = 124;
            // Last use of 32041. From here on, 125 is the value that lookups of this key return.
            wrapperLength[MethodInvoker.ExtractTreeNode(32041)] = 125;
            wrapperLength[MethodInvoker.ExtractTreeNode(33853)] = 126;
            wrapperLength[MethodInvoker.ExtractTreeNode(33369)] = 127;
            wrapperLength[MethodInvoker.ExtractTreeNode(31691)] = 128;
            wrapperLength[MethodInvoker.ExtractTreeNode(31712)] = 129;
            wrapperLength[MethodInvoker.ExtractTreeNode(31721)] = 130;
            wrapperLength[MethodInvoker.ExtractTreeNode(31790)] = 131;
            wrapperLength[MethodInvoker.ExtractTreeNode(31755)] = 132;
            wrapperLength[MethodInvoker.ExtractTreeNode(32741)] = 133;
            wrapperLength[MethodInvoker.ExtractTreeNode(31775)] = 134;
            wrapperLength[MethodInvoker.ExtractTreeNode(32326)] = 135;
            wrapperLength[MethodInvoker.ExtractTreeNode(32917)] = 136;
            wrapperLength[MethodInvoker.ExtractTreeNode(32434)] = 137;
            wrapperLength[MethodInvoker.ExtractTreeNode(31855)] = 138;
            wrapperLength[MethodInvoker.ExtractTreeNode(32610)] = 139;
            // Second use of 31129, overwriting the 13 stored near the top of the method with 140.
            wrapperLength[MethodInvoker.ExtractTreeNode(31129)] = 140;
            wrapperLength[MethodInvoker.ExtractTreeNode(32834)] = 141;
            wrapperLength[MethodInvoker.ExtractTreeNode(32283)] = 142;
            wrapperLength[MethodInvoker.ExtractTreeNode(32760)] = 143;
            wrapperLength[MethodInvoker.ExtractTreeNode(32677)] = 144;
            wrapperLength[MethodInvoker.ExtractTreeNode(32811)] = 145;
            wrapperLength[MethodInvoker.ExtractTreeNode(32890)] = 146;
            wrapperLength[MethodInvoker.ExtractTreeNode(32240)] = 147;
            wrapperLength[MethodInvoker.ExtractTreeNode(32631)] = 148;
            wrapperLength[MethodInvoker.ExtractTreeNode(32022)] = 149;
            wrapperLength[MethodInvoker.ExtractTreeNode(31993)] = 150;
            wrapperLength[MethodInvoker.ExtractTreeNode(32352)] = 151;
            wrapperLength[MethodInvoker.ExtractTreeNode(32587)] = 152;
            wrapperLength[MethodInvoker.ExtractTreeNode(32488)] = 153;
            wrapperLength[MethodInvoker.ExtractTreeNode(32135)] = 154;
            wrapperLength[MethodInvoker.ExtractTreeNode(32707)] = 155;
            wrapperLength[MethodInvoker.ExtractTreeNode(32662)] = 156;
            wrapperLength[MethodInvoker.ExtractTreeNode(32784)] = 157;
            wrapperLength[MethodInvoker.ExtractTreeNode(32204)] = 158;
            wrapperLength[MethodInvoker.ExtractTreeNode(32991)] = 159;
            wrapperLength[MethodInvoker.ExtractTreeNode(32936)] = 160;
            wrapperLength[MethodInvoker.ExtractTreeNode(32949)] = 161;
            wrapperLength[MethodInvoker.ExtractTreeNode(33015)] = 162;
            wrapperLength[MethodInvoker.ExtractTreeNode(32972)] = 163;
            wrapperLength[MethodInvoker.ExtractTreeNode(33004)] = 164;
            wrapperLength[MethodInvoker.ExtractTreeNode(32429)] = 165;
            wrapperLength[MethodInvoker.ExtractTreeNode(33028)] = 166;
            wrapperLength[MethodInvoker.ExtractTreeNode(33100)] = 167;
            wrapperLength[MethodInvoker.ExtractTreeNode(33045)] = 168;
            wrapperLength[MethodInvoker.ExtractTreeNode(33058)] = 169;
            wrapperLength[MethodInvoker.ExtractTreeNode(33081)] = 170;
            wrapperLength[MethodInvoker.ExtractTreeNode(33168)] = 171;
            wrapperLength[MethodInvoker.ExtractTreeNode(33113)] = 172;
            wrapperLength[MethodInvoker.ExtractTreeNode(33126)] = 173;
            wrapperLength[MethodInvoker.ExtractTreeNode(33149)] = 174;
            wrapperLength[MethodInvoker.ExtractTreeNode(32655)] = 175;
            wrapperLength[MethodInvoker.ExtractTreeNode(33181)] = 176;
            wrapperLength[MethodInvoker.ExtractTreeNode(33249)] = 177;
            wrapperLength[MethodInvoker.ExtractTreeNode(33194)] = 178;
            wrapperLength[MethodInvoker.ExtractTreeNode(33207)] = 179;
            wrapperLength[MethodInvoker.ExtractTreeNode(33262)] = 180;
            wrapperLength[MethodInvoker.ExtractTreeNode(33230)] = 181;
            wrapperLength[MethodInvoker.ExtractTreeNode(32873)] = 182;
            wrapperLength[MethodInvoker.ExtractTreeNode(32470)] = 183;
            wrapperLength[MethodInvoker.ExtractTreeNode(33343)] = 184;
            wrapperLength[MethodInvoker.ExtractTreeNode(33288)] = 185;
            wrapperLength[MethodInvoker.ExtractTreeNode(33301)] = 186;
            wrapperLength[MethodInvoker.ExtractTreeNode(33324)] = 187;
            wrapperLength[MethodInvoker.ExtractTreeNode(33356)] = 188;
            wrapperLength[MethodInvoker.ExtractTreeNode(32696)] = 189;
            wrapperLength[MethodInvoker.ExtractTreeNode(32566)] = 190;
            wrapperLength[MethodInvoker.ExtractTreeNode(33456)] = 191;
            wrapperLength[MethodInvoker.ExtractTreeNode(33401)] = 192;
            wrapperLength[MethodInvoker.ExtractTreeNode(33414)] = 193;
            wrapperLength[MethodInvoker.ExtractTreeNode(33480)] = 194;
            wrapperLength[MethodInvoker.ExtractTreeNode(33437)] = 195;
            wrapperLength[MethodInvoker.ExtractTreeNode(33469)] = 196;
            wrapperLength[MethodInvoker.ExtractTreeNode(32513)] = 197;
            wrapperLength[MethodInvoker.ExtractTreeNode(33493)] = 198;
            wrapperLength[MethodInvoker.ExtractTreeNode(33565)] = 199;
            wrapperLength[MethodInvoker.ExtractTreeNode(33510)] = 200;
            wrapperLength[MethodInvoker.ExtractTreeNode(33523)] = 201;
            wrapperLength[MethodInvoker.ExtractTreeNode(33546)] = 202;
            wrapperLength[MethodInvoker.ExtractTreeNode(33633)] = 203;
            wrapperLength[MethodInvoker.ExtractTreeNode(33578)] = 204;
            wrapperLength[MethodInvoker.ExtractTreeNode(33591)] = 205;
            wrapperLength[MethodInvoker.ExtractTreeNode(33614)] = 206;
            wrapperLength[MethodInvoker.ExtractTreeNode(32866)] = 207;
            wrapperLength[MethodInvoker.ExtractTreeNode(33646)] = 208;
            wrapperLength[MethodInvoker.ExtractTreeNode(33714)] = 209;
            wrapperLength[MethodInvoker.ExtractTreeNode(33659)] = 210;
            wrapperLength[MethodInvoker.ExtractTreeNode(33672)] = 211;
            wrapperLength[MethodInvoker.ExtractTreeNode(33727)] = 212;
            wrapperLength[MethodInvoker.ExtractTreeNode(33695)] = 213;
            wrapperLength[MethodInvoker.ExtractTreeNode(32728)] = 214;
            wrapperLength[MethodInvoker.ExtractTreeNode(32548)] = 215;
            wrapperLength[MethodInvoker.ExtractTreeNode(33808)] = 216;
            wrapperLength[MethodInvoker.ExtractTreeNode(33753)] = 217;
            wrapperLength[MethodInvoker.ExtractTreeNode(33766)] = 218;
            wrapperLength[MethodInvoker.ExtractTreeNode(33789)] = 219;
            wrapperLength[MethodInvoker.ExtractTreeNode(33821)] = 220;
            wrapperLength[MethodInvoker.ExtractTreeNode(32773)] = 221;
            // Final assignment, value 222. There are 223 assignments in total, but 32041 collapses
            // seven of them into one entry and 31129 collapses two into one. That leaves at most
            // 223 - 6 - 1 = 216 entries, assuming ExtractTreeNode returns equal strings for equal
            // arguments. The count is lower still if different arguments happen to produce equal
            // strings.
            wrapperLength[MethodInvoker.ExtractTreeNode(33834)] = 222;
        }
        /// <summary>
        /// Static, so one table is shared by all code in this class rather than held per instance.
        /// It is null until RegisterPackage runs and is replaced as a whole on every later call.
        /// Enumeration order of a Dictionary is not part of its contract, so code iterating it
        /// should not assume the 0 to 222 insertion order.
        /// </summary>
        private static System.Collections.Generic.Dictionary<string, int> wrapperLength;
    }
}
