/*
 * Builds a string-to-int lookup in the static field containerInitialized, where each key is the
 * string CommandResolver.ShowVector returns for an int argument and each value is the line's
 * position in the list, running 0 through 222. The method makes a new Dictionary<string,int> first
 * and then fills it with indexer assignments, so what the map holds depends on ShowVector's output
 * for each argument. The indexer replaces rather than rejects an existing key, so when two
 * arguments yield the same string the later line's number is the one kept, and the earlier number
 * is then held by no key.
 */
namespace MivaFen.Render.Xamarin.iOS
{
    using System.Collections.Generic;

    internal partial class AssistantHelper : EmulatorDictionary
    {
        /// <summary>
        /// Takes no input and returns nothing; its only effect is to replace containerInitialized.
        /// Each call builds a new dictionary, so entries added to the old one by other code are
        /// lost. Any reference to the old dictionary taken earlier still sees the old contents, not
        /// the rebuilt ones. Being private and static, it can only be called from AssistantHelper's
        /// own code.
        /// </summary>
        private static void ListFunction()
        {
            // The field points at the new, empty dictionary before any entry is added. If a
            // ShowVector call throws, or returns null (the indexer throws ArgumentNullException
            // for a null key), the method stops and the field is left holding only the entries
            // added up to that point. No comparer is passed, so keys match by the default ordinal,
            // case-sensitive string equality.
            containerInitialized = new Dictionary<string, int>();
            // Values are consecutive and follow line order, not argument order: the first line
            // stores 0, the next 1, and so on. Inserting a line anywhere but the end shifts the
            // meaning of every later number or makes two lines share one, so new entries belong
            // after the last line with the next free value.
            containerInitialized[CommandResolver.ShowVector(30922)] = 0;
            containerInitialized[CommandResolver.ShowVector(30933)] = 1;
            containerInitialized[CommandResolver.ShowVector(30946)] = 2;
            containerInitialized[CommandResolver.ShowVector(30963)] = 3;
            containerInitialized[CommandResolver.ShowVector(30984)] = 4;
            containerInitialized[CommandResolver.ShowVector(30997)] = 5;
            containerInitialized[CommandResolver.ShowVector(31012)] = 6;
            // Argument 31807 breaks the otherwise rising run of arguments (31012 before it, 31052
            // after it), but its stored number is still 7, taken purely from its position.
            containerInitialized[CommandResolver.ShowVector(31807)] = 7;
            containerInitialized[CommandResolver.ShowVector(31052)] = 8;
            containerInitialized[CommandResolver.ShowVector(31071)] = 9;
            containerInitialized[CommandResolver.ShowVector(31092)] = 10;
            containerInitialized[CommandResolver.ShowVector(31109)] = 11;
            containerInitialized[CommandResolver.ShowVector(31118)] = 12;
            // Argument 31129 appears again further down with value 140. If ShowVector returns
            // equal strings for equal arguments, that later line replaces this 13, and no key ends
            // up mapped to 13.
            containerInitialized[CommandResolver.ShowVector(31129)] = 13;
            containerInitialized[CommandResolver.ShowVector(31142)] = 14;
            containerInitialized[CommandResolver.ShowVector(31155)] = 15;
            containerInitialized[CommandResolver.ShowVector(31166)] = 16;
            containerInitialized[CommandResolver.ShowVector(31175)] = 17;
            containerInitialized[CommandResolver.ShowVector(31182)] = 18;
            containerInitialized[CommandResolver.ShowVector(31189)] = 19;
            containerInitialized[CommandResolver.ShowVector(31200)] = 20;
            containerInitialized[CommandResolver.ShowVector(31209)] = 21;
            containerInitialized[CommandResolver.ShowVector(31218)] = 22;
            containerInitialized[CommandResolver.ShowVector(31225)] = 23;
            containerInitialized[CommandResolver.ShowVector(31236)] = 24;
            containerInitialized[CommandResolver.ShowVector(31247)] = 25;
            containerInitialized[CommandResolver.ShowVector(31256)] = 26;
            containerInitialized[CommandResolver.ShowVector(31267)] = 27;
            containerInitialized[CommandResolver.ShowVector(31286)] = 28;
            containerInitialized[CommandResolver.ShowVector(31295)] = 29;
            containerInitialized[CommandResolver.ShowVector(31306)] = 30;
            containerInitialized[CommandResolver.ShowVector(31321)] = 31;
            containerInitialized[CommandResolver.ShowVector(31338)] = 32;
            // From here the arguments rise by 3 per line (31343, 31346, 31349, ...) while the
            // values still rise by 1, so the value can't be derived from the argument by a
            // formula; each pair must be read off its own line.
            containerInitialized[CommandResolver.ShowVector(31343)] = 33;
            containerInitialized[CommandResolver.ShowVector(31346)] = 34;
            containerInitialized[CommandResolver.ShowVector(31349)] = 35;
            containerInitialized[CommandResolver.ShowVector(31352)] = 36;
            containerInitialized[CommandResolver.ShowVector(31355)] = 37;
            containerInitialized[CommandResolver.ShowVector(31358)] = 38;
            containerInitialized[CommandResolver.ShowVector(31361)] = 39;
            // Argument 166 is far below its neighbours, yet it maps to 40 simply because it is the
            // 41st assignment; the same holds for argument 163 further down, which maps to 54.
            containerInitialized[CommandResolver.ShowVector(166)] = 40;
            containerInitialized[CommandResolver.ShowVector(31364)] = 41;
            containerInitialized[CommandResolver.ShowVector(31367)] = 42;
            containerInitialized[CommandResolver.ShowVector(31370)] = 43;
            containerInitialized[CommandResolver.ShowVector(31373)] = 44;
            containerInitialized[CommandResolver.ShowVector(31376)] = 45;
            containerInitialized[CommandResolver.ShowVector(31379)] = 46;
            containerInitialized[CommandResolver.ShowVector(31382)] = 47;
            containerInitialized[CommandResolver.ShowVector(31385)] = 48;
            containerInitialized[CommandResolver.ShowVector(31388)] = 49;
            containerInitialized[CommandResolver.ShowVector(31391)] = 50;
            containerInitialized[CommandResolver.ShowVector(31394)] = 51;
            containerInitialized[CommandResolver.ShowVector(31397)] = 52;
            containerInitialized[CommandResolver.ShowVector(31400)] = 53;
            containerInitialized[CommandResolver.ShowVector(163)] = 54;
            containerInitialized[CommandResolver.ShowVector(31403)] = 55;
            containerInitialized[CommandResolver.ShowVector(31406)] = 56;
            containerInitialized[CommandResolver.ShowVector(31409)] = 57;
            containerInitialized[CommandResolver.ShowVector(31412)] = 58;
            containerInitialized[CommandResolver.ShowVector(31415)] = 59;
            containerInitialized[CommandResolver.ShowVector(31438)] = 60;
            containerInitialized[CommandResolver.ShowVector(31457)] = 61;
            containerInitialized[CommandResolver.ShowVector(31482)] = 62;
            containerInitialized[CommandResolver.ShowVector(31505)] = 63;
            // Argument 32229 sits inside a run of arguments near 31500, which shows again that
            // reordering lines by argument would change the stored numbers.
            containerInitialized[CommandResolver.ShowVector(32229)] = 64;
            containerInitialized[CommandResolver.ShowVector(31545)] = 65;
            containerInitialized[CommandResolver.ShowVector(31548)] = 66;
            containerInitialized[CommandResolver.ShowVector(31551)] = 67;
            containerInitialized[CommandResolver.ShowVector(31554)] = 68;
            containerInitialized[CommandResolver.ShowVector(31557)] = 69;
            containerInitialized[CommandResolver.ShowVector(31560)] = 70;
            containerInitialized[CommandResolver.ShowVector(31563)] = 71;
            containerInitialized[CommandResolver.ShowVector(31566)] = 72;
            containerInitialized[CommandResolver.ShowVector(31569)] = 73;
            containerInitialized[CommandResolver.ShowVector(31572)] = 74;
            containerInitialized[CommandResolver.ShowVector(31575)] = 75;
            containerInitialized[CommandResolver.ShowVector(31578)] = 76;
            containerInitialized[CommandResolver.ShowVector(31581)] = 77;
            containerInitialized[CommandResolver.ShowVector(31584)] = 78;
            containerInitialized[CommandResolver.ShowVector(31587)] = 79;
            containerInitialized[CommandResolver.ShowVector(31590)] = 80;
            containerInitialized[CommandResolver.ShowVector(31593)] = 81;
            containerInitialized[CommandResolver.ShowVector(31596)] = 82;
            containerInitialized[CommandResolver.ShowVector(31599)] = 83;
            containerInitialized[CommandResolver.ShowVector(31602)] = 84;
            containerInitialized[CommandResolver.ShowVector(31605)] = 85;
            containerInitialized[CommandResolver.ShowVector(31608)] = 86;
            containerInitialized[CommandResolver.ShowVector(31611)] = 87;
            containerInitialized[CommandResolver.ShowVector(31614)] = 88;
            containerInitialized[CommandResolver.ShowVector(31617)] = 89;
            containerInitialized[CommandResolver.ShowVector(31620)] = 90;
            containerInitialized[CommandResolver.ShowVector(31623)] = 91;
            containerInitialized[CommandResolver.ShowVector(31642)] = 92;
            containerInitialized[CommandResolver.ShowVector(31649)] = 93;
            containerInitialized[CommandResolver.ShowVector(31670)] = 94;
            // First of seven lines that pass 32041, carrying values 95, 97, 109, 111, 112, 117 and
            // 125. If the strings are equal each time, every one of these assignments overwrites
            // the previous one. After the method ends that key holds 125, and the numbers 95, 97,
            // 109, 111, 112 and 117 are not held by any key.
            containerInitialized[CommandResolver.ShowVector(32041)] = 95;
            // Argument 38015 is the only one above 34000. Its value 96 does not depend on that; it
            // comes from its place between the two 32041 lines.
            containerInitialized[CommandResolver.ShowVector(38015)] = 96;
            // Under equal strings this replaces the 95 stored two lines above with 97, so a lookup
            // between these lines and the end of the method returns a value that is later changed
            // again.
            containerInitialized[CommandResolver.ShowVector(32041)] = 97;
            containerInitialized[CommandResolver.ShowVector(32054)] = 98;
            containerInitialized[CommandResolver.ShowVector(31762)] = 99;
            containerInitialized[CommandResolver.ShowVector(32083)] = 100;
            containerInitialized[CommandResolver.ShowVector(32164)] = 101;
            containerInitialized[CommandResolver.ShowVector(31961)] = 102;
            containerInitialized[CommandResolver.ShowVector(31974)] = 103;
            containerInitialized[CommandResolver.ShowVector(32251)] = 104;
            containerInitialized[CommandResolver.ShowVector(32181)] = 105;
            containerInitialized[CommandResolver.ShowVector(33275)] = 106;
            containerInitialized[CommandResolver.ShowVector(31882)] = 107;
            containerInitialized[CommandResolver.ShowVector(32483)] = 108;
            containerInitialized[CommandResolver.ShowVector(32041)] = 109;
            containerInitialized[CommandResolver.ShowVector(33388)] = 110;
            containerInitialized[CommandResolver.ShowVector(32041)] = 111;
            containerInitialized[CommandResolver.ShowVector(32041)] = 112;
            containerInitialized[CommandResolver.ShowVector(31526)] = 113;
            // Argument 31031 lies between the early arguments 31012 and 31052 but is added here
            // with value 114, so being close in argument value says nothing about being close in
            // stored number.
            containerInitialized[CommandResolver.ShowVector(31031)] = 114;
            containerInitialized[CommandResolver.ShowVector(31830)] = 115;
            containerInitialized[CommandResolver.ShowVector(32108)] = 116;
            containerInitialized[CommandResolver.ShowVector(32041)] = 117;
            containerInitialized[CommandResolver.ShowVector(31948)] = 118;
            containerInitialized[CommandResolver.ShowVector(32416)] = 119;
            containerInitialized[CommandResolver.ShowVector(32272)] = 120;
            containerInitialized[CommandResolver.ShowVector(32636)] = 121;
            containerInitialized[CommandResolver.ShowVector(33740)] = 122;
            containerInitialized[CommandResolver.ShowVector(31909)] = 123;
            containerInitialized[CommandResolver.ShowVector(32561)] = 124;
            // Last use of 32041. Its 125 is the final value for that key when the strings are
            // equal, and it stays after the method returns because no later line passes 32041.
            containerInitialized[CommandResolver.ShowVector(32041)] = 125;
            containerInitialized[CommandResolver.ShowVector(33853)] = 126;
            containerInitialized[CommandResolver.ShowVector(33369)] = 127;
            containerInitialized[CommandResolver.ShowVector(31691)] = 128;
            containerInitialized[CommandResolver.ShowVector(31712)] = 129;
            containerInitialized[CommandResolver.ShowVector(31721)] = 130;
            containerInitialized[CommandResolver.ShowVector(31790)] = 131;
            containerInitialized[CommandResolver.ShowVector(31755)] = 132;
            containerInitialized[CommandResolver.ShowVector(32741)] = 133;
            containerInitialized[CommandResolver.ShowVector(31775)] = 134;
            containerInitialized[CommandResolver.ShowVector(32326)] = 135;
            containerInitialized[CommandResolver.ShowVector(32917)] = 136;
            containerInitialized[CommandResolver.ShowVector(32434)] = 137;
            containerInitialized[CommandResolver.ShowVector(31855)] = 138;
            containerInitialized[CommandResolver.ShowVector(32610)] = 139;
            // Second use of 31129. With equal strings this replaces the 13 set near the top with
            // 140, so the same key first reads 13 and later 140 while the method runs.
            containerInitialized[CommandResolver.ShowVector(31129)] = 140;
            containerInitialized[CommandResolver.ShowVector(32834)] = 141;
            containerInitialized[CommandResolver.ShowVector(32283)] = 142;
            containerInitialized[CommandResolver.ShowVector(32760)] = 143;
            containerInitialized[CommandResolver.ShowVector(32677)] = 144;
            containerInitialized[CommandResolver.ShowVector(32811)] = 145;
            containerInitialized[CommandResolver.ShowVector(32890)] = 146;
            containerInitialized[CommandResolver.ShowVector(32240)] = 147;
            containerInitialized[CommandResolver.ShowVector(32631)] = 148;
            containerInitialized[CommandResolver.ShowVector(32022)] = 149;
            containerInitialized[CommandResolver.ShowVector(31993)] = 150;
            containerInitialized[CommandResolver.ShowVector(32352)] = 151;
            containerInitialized[CommandResolver.ShowVector(32587)] = 152;
            containerInitialized[CommandResolver.ShowVector(32488)] = 153;
            containerInitialized[CommandResolver.ShowVector(32135)] = 154;
            containerInitialized[CommandResolver.ShowVector(32707)] = 155;
            containerInitialized[CommandResolver.ShowVector(32662)] = 156;
            containerInitialized[CommandResolver.ShowVector(32784)] = 157;
            containerInitialized[CommandResolver.ShowVector(32204)] = 158;
            // From around here the arguments climb in small, uneven steps through the 33000 range
            // while values keep rising by one. A duplicate argument added in this stretch would
            // silently replace an earlier value rather than throwing, because these are indexer
            // sets, not Add calls.
            containerInitialized[CommandResolver.ShowVector(32991)] = 159;
            containerInitialized[CommandResolver.ShowVector(32936)] = 160;
            containerInitialized[CommandResolver.ShowVector(32949)] = 161;
            containerInitialized[CommandResolver.ShowVector(33015)] = 162;
            containerInitialized[CommandResolver.ShowVector(32972)] = 163;
            containerInitialized[CommandResolver.ShowVector(33004)] = 164;
            containerInitialized[CommandResolver.ShowVector(32429)] = 165;
            containerInitialized[CommandResolver.ShowVector(33028)] = 166;
            containerInitialized[CommandResolver.ShowVector(33100)] = 167;
            containerInitialized[CommandResolver.ShowVector(33045)] = 168;
            containerInitialized[CommandResolver.ShowVector(33058)] = 169;
            containerInitialized[CommandResolver.ShowVector(33081)] = 170;
            containerInitialized[CommandResolver.ShowVector(33168)] = 171;
            containerInitialized[CommandResolver.ShowVector(33113)] = 172;
            containerInitialized[CommandResolver.ShowVector(33126)] = 173;
            containerInitialized[CommandResolver.ShowVector(33149)] = 174;
            containerInitialized[CommandResolver.ShowVector(32655)] = 175;
            containerInitialized[CommandResolver.ShowVector(33181)] = 176;
            containerInitialized[CommandResolver.ShowVector(33249)] = 177;
            containerInitialized[CommandResolver.ShowVector(33194)] = 178;
            containerInitialized[CommandResolver.ShowVector(33207)] = 179;
            containerInitialized[CommandResolver.ShowVector(33262)] = 180;
            containerInitialized[CommandResolver.ShowVector(33230)] = 181;
            containerInitialized[CommandResolver.ShowVector(32873)] = 182;
            containerInitialized[CommandResolver.ShowVector(32470)] = 183;
            containerInitialized[CommandResolver.ShowVector(33343)] = 184;
            containerInitialized[CommandResolver.ShowVector(33288)] = 185;
            containerInitialized[CommandResolver.ShowVector(33301)] = 186;
            containerInitialized[CommandResolver.ShowVector(33324)] = 187;
            containerInitialized[CommandResolver.ShowVector(33356)] = 188;
            // The values in this stretch are still unique numbers; only keys can collide. So a
            // reverse lookup from number to string finds at most one key for each number, and none
            // for numbers whose key was overwritten.
            containerInitialized[CommandResolver.ShowVector(32696)] = 189;
            containerInitialized[CommandResolver.ShowVector(32566)] = 190;
            containerInitialized[CommandResolver.ShowVector(33456)] = 191;
            containerInitialized[CommandResolver.ShowVector(33401)] = 192;
            containerInitialized[CommandResolver.ShowVector(33414)] = 193;
            containerInitialized[CommandResolver.ShowVector(33480)] = 194;
            containerInitialized[CommandResolver.ShowVector(33437)] = 195;
            containerInitialized[CommandResolver.ShowVector(33469)] = 196;
            containerInitialized[CommandResolver.ShowVector(32513)] = 197;
            containerInitialized[CommandResolver.ShowVector(33493)] = 198;
            containerInitialized[CommandResolver.ShowVector(33565)] = 199;
            containerInitialized[CommandResolver.ShowVector(33510)] = 200;
            containerInitialized[CommandResolver.ShowVector(33523)] = 201;
            containerInitialized[CommandResolver.ShowVector(33546)] = 202;
            containerInitialized[CommandResolver.ShowVector(33633)] = 203;
            containerInitialized[CommandResolver.ShowVector(33578)] = 204;
            containerInitialized[CommandResolver.ShowVector(33591)] = 205;
            containerInitialized[CommandResolver.ShowVector(33614)] = 206;
            containerInitialized[CommandResolver.ShowVector(32866)] = 207;
            containerInitialized[CommandResolver.ShowVector(33646)] = 208;
            containerInitialized[CommandResolver.ShowVector(33714)] = 209;
            containerInitialized[CommandResolver.ShowVector(33659)] = 210;
            containerInitialized[CommandResolver.ShowVector(33672)] = 211;
            containerInitialized[CommandResolver.ShowVector(33727)] = 212;
            containerInitialized[CommandResolver.ShowVector(33695)] = 213;
            containerInitialized[CommandResolver.ShowVector(32728)] = 214;
            containerInitialized[CommandResolver.ShowVector(32548)] = 215;
            containerInitialized[CommandResolver.ShowVector(33808)] = 216;
            containerInitialized[CommandResolver.ShowVector(33753)] = 217;
            containerInitialized[CommandResolver.ShowVector(33766)] = 218;
            containerInitialized[CommandResolver.ShowVector(33789)] = 219;
            containerInitialized[CommandResolver.ShowVector(33821)] = 220;
            containerInitialized[CommandResolver.ShowVector(32773)] = 221;
            // Final entry, storing 222, the largest value. Of the 223 assignments, 216 pass
            // distinct arguments. If ShowVector is consistent for equal arguments, the dictionary
            // ends with at most 216 entries, fewer if distinct arguments yield equal strings.
            // Reading a string that was never added through the indexer throws
            // KeyNotFoundException, while TryGetValue returns false.
            containerInitialized[CommandResolver.ShowVector(33834)] = 222;
        }
    }
}
