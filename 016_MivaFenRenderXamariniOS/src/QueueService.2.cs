/*
 * Builds a static lookup table that maps strings to integer positions, and gives new QueueService
 * instances two fixed starting values. The constructor and the table builder are independent:
 * constructing an instance does not fill the table, and filling the table does not need an
 * instance. ShowMethod turns each integer argument into a string key through
 * SymbolLoader.DisableDevice and pairs it with a running number from 0 to 222. Because
 * nextPropStore is static, every QueueService instance reads the same dictionary, and each call to
 * ShowMethod replaces it with a freshly built one.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.iOS
{
    partial class QueueService : PaneService
    {
        /// <summary>
        /// Being internal, this constructor can only be called from within the same assembly. It
        /// only assigns the two values below and does nothing else, so nextPropStore is left
        /// exactly as it was before construction.
        /// </summary>
        internal QueueService()
        {
            // The value is fixed at 2048 for every instance created here. The two assignments do
            // not depend on each other, so their order does not matter.
            versionCount = 2048;
            // Fixed at 256 for every instance. No argument or other state affects it.
            SelectTemplate = 256;
        }

        /// <summary>
        /// Being private and static, it can only be called from code in this class, and it needs no
        /// instance. Each call assigns a new dictionary before adding anything, so entries from an
        /// earlier call never carry over. The resulting table has at most 223 entries, with values
        /// in the range 0 to 222. Keys that repeat, whether the same argument is passed twice or
        /// two arguments give equal strings, collapse into a single entry holding the value from
        /// the last assignment.
        /// </summary>
        private static void ShowMethod()
        {
            // A new instance replaces the static field, so code still holding the previous
            // dictionary keeps the old object. Lookups through nextPropStore after this line see
            // the new table. The default comparer is used, so keys match by exact, case-sensitive
            // string equality.
            nextPropStore = new Dictionary<string, int>();
            // Each line stores one entry, and the value is its position in the sequence. For
            // example, a later lookup with the string returned for 30922 yields 0. The Dictionary
            // indexer adds a missing key and overwrites an existing one, so a repeated key never
            // throws here. A null key would throw ArgumentNullException and stop the build
            // partway, leaving only the entries added so far.
            nextPropStore[SymbolLoader.DisableDevice(30922)] = 0;
            nextPropStore[SymbolLoader.DisableDevice(30933)] = 1;
            nextPropStore[SymbolLoader.DisableDevice(30946)] = 2;
            nextPropStore[SymbolLoader.DisableDevice(30963)] = 3;
            nextPropStore[SymbolLoader.DisableDevice(30984)] = 4;
            nextPropStore[SymbolLoader.DisableDevice(30997)] = 5;
            nextPropStore[SymbolLoader.DisableDevice(31012)] = 6;
            nextPropStore[SymbolLoader.DisableDevice(31807)] = 7;
            nextPropStore[SymbolLoader.DisableDevice(31052)] = 8;
            nextPropStore[SymbolLoader.DisableDevice(31071)] = 9;
            nextPropStore[SymbolLoader.DisableDevice(31092)] = 10;
            nextPropStore[SymbolLoader.DisableDevice(31109)] = 11;
            nextPropStore[SymbolLoader.DisableDevice(31118)] = 12;
            nextPropStore[SymbolLoader.DisableDevice(31129)] = 13;
            nextPropStore[SymbolLoader.DisableDevice(31142)] = 14;
            nextPropStore[SymbolLoader.DisableDevice(31155)] = 15;
            nextPropStore[SymbolLoader.DisableDevice(31166)] = 16;
            nextPropStore[SymbolLoader.DisableDevice(31175)] = 17;
            nextPropStore[SymbolLoader.DisableDevice(31182)] = 18;
            nextPropStore[SymbolLoader.DisableDevice(31189)] = 19;
            nextPropStore[SymbolLoader.DisableDevice(31200)] = 20;
            nextPropStore[SymbolLoader.DisableDevice(31209)] = 21;
            nextPropStore[SymbolLoader.DisableDevice(31218)] = 22;
            nextPropStore[SymbolLoader.DisableDevice(31225)] = 23;
            nextPropStore[SymbolLoader.DisableDevice(31236)] = 24;
            nextPropStore[SymbolLoader.DisableDevice(31247)] = 25;
            nextPropStore[SymbolLoader.DisableDevice(31256)] = 26;
            nextPropStore[SymbolLoader.DisableDevice(31267)] = 27;
            nextPropStore[SymbolLoader.DisableDevice(31286)] = 28;
            nextPropStore[SymbolLoader.DisableDevice(31295)] = 29;
            nextPropStore[SymbolLoader.DisableDevice(31306)] = 30;
            nextPropStore[SymbolLoader.DisableDevice(31321)] = 31;
            nextPropStore[SymbolLoader.DisableDevice(31338)] = 32;
            nextPropStore[SymbolLoader.DisableDevice(31343)] = 33;
            nextPropStore[SymbolLoader.DisableDevice(31346)] = 34;
            nextPropStore[SymbolLoader.DisableDevice(31349)] = 35;
            nextPropStore[SymbolLoader.DisableDevice(31352)] = 36;
            nextPropStore[SymbolLoader.DisableDevice(31355)] = 37;
            nextPropStore[SymbolLoader.DisableDevice(31358)] = 38;
            nextPropStore[SymbolLoader.DisableDevice(31361)] = 39;
            // Arguments are not in ascending order. Here a small argument, 166, sits between much
            // larger ones, and the value still follows position, 40. The stored number comes from
            // where the line sits, not from the argument.
            nextPropStore[SymbolLoader.DisableDevice(166)] = 40;
            nextPropStore[SymbolLoader.DisableDevice(31364)] = 41;
            nextPropStore[SymbolLoader.DisableDevice(31367)] = 42;
            nextPropStore[SymbolLoader.DisableDevice(31370)] = 43;
            nextPropStore[SymbolLoader.DisableDevice(31373)] = 44;
            nextPropStore[SymbolLoader.DisableDevice(31376)] = 45;
            nextPropStore[SymbolLoader.DisableDevice(31379)] = 46;
            nextPropStore[SymbolLoader.DisableDevice(31382)] = 47;
            nextPropStore[SymbolLoader.DisableDevice(31385)] = 48;
            nextPropStore[SymbolLoader.DisableDevice(31388)] = 49;
            nextPropStore[SymbolLoader.DisableDevice(31391)] = 50;
            nextPropStore[SymbolLoader.DisableDevice(31394)] = 51;
            nextPropStore[SymbolLoader.DisableDevice(31397)] = 52;
            nextPropStore[SymbolLoader.DisableDevice(31400)] = 53;
            // As on the earlier out-of-range line, the argument 163 does not affect the number
            // stored. The key from DisableDevice(163) maps to 54, its place in the sequence.
            nextPropStore[SymbolLoader.DisableDevice(163)] = 54;
            nextPropStore[SymbolLoader.DisableDevice(31403)] = 55;
            nextPropStore[SymbolLoader.DisableDevice(31406)] = 56;
            nextPropStore[SymbolLoader.DisableDevice(31409)] = 57;
            nextPropStore[SymbolLoader.DisableDevice(31412)] = 58;
            nextPropStore[SymbolLoader.DisableDevice(31415)] = 59;
            nextPropStore[SymbolLoader.DisableDevice(31438)] = 60;
            nextPropStore[SymbolLoader.DisableDevice(31457)] = 61;
            nextPropStore[SymbolLoader.DisableDevice(31482)] = 62;
            nextPropStore[SymbolLoader.DisableDevice(31505)] = 63;
            nextPropStore[SymbolLoader.DisableDevice(32229)] = 64;
            nextPropStore[SymbolLoader.DisableDevice(31545)] = 65;
            nextPropStore[SymbolLoader.DisableDevice(31548)] = 66;
            nextPropStore[SymbolLoader.DisableDevice(31551)] = 67;
            nextPropStore[SymbolLoader.DisableDevice(31554)] = 68;
            nextPropStore[SymbolLoader.DisableDevice(31557)] = 69;
            nextPropStore[SymbolLoader.DisableDevice(31560)] = 70;
            nextPropStore[SymbolLoader.DisableDevice(31563)] = 71;
            nextPropStore[SymbolLoader.DisableDevice(31566)] = 72;
            nextPropStore[SymbolLoader.DisableDevice(31569)] = 73;
            nextPropStore[SymbolLoader.DisableDevice(31572)] = 74;
            nextPropStore[SymbolLoader.DisableDevice(31575)] = 75;
            nextPropStore[SymbolLoader.DisableDevice(31578)] = 76;
            nextPropStore[SymbolLoader.DisableDevice(31581)] = 77;
            nextPropStore[SymbolLoader.DisableDevice(31584)] = 78;
            nextPropStore[SymbolLoader.DisableDevice(31587)] = 79;
            nextPropStore[SymbolLoader.DisableDevice(31590)] = 80;
            nextPropStore[SymbolLoader.DisableDevice(31593)] = 81;
            nextPropStore[SymbolLoader.DisableDevice(31596)] = 82;
            nextPropStore[SymbolLoader.DisableDevice(31599)] = 83;
            nextPropStore[SymbolLoader.DisableDevice(31602)] = 84;
            nextPropStore[SymbolLoader.DisableDevice(31605)] = 85;
            nextPropStore[SymbolLoader.DisableDevice(31608)] = 86;
            nextPropStore[SymbolLoader.DisableDevice(31611)] = 87;
            nextPropStore[SymbolLoader.DisableDevice(31614)] = 88;
            nextPropStore[SymbolLoader.DisableDevice(31617)] = 89;
            nextPropStore[SymbolLoader.DisableDevice(31620)] = 90;
            nextPropStore[SymbolLoader.DisableDevice(31623)] = 91;
            nextPropStore[SymbolLoader.DisableDevice(31642)] = 92;
            nextPropStore[SymbolLoader.DisableDevice(31649)] = 93;
            nextPropStore[SymbolLoader.DisableDevice(31670)] = 94;
            // The argument 32041 appears here for the first time, with the value 95. The same
            // argument is used again for 97, 109, 111, 112, 117 and 125. Each of those assignments
            // overwrites this one, so after the method finishes the single key for 32041 holds
            // 125.
            nextPropStore[SymbolLoader.DisableDevice(32041)] = 95;
            nextPropStore[SymbolLoader.DisableDevice(38015)] = 96;
            // This second use of 32041 replaces 95 with 97. Later uses will replace it again in
            // turn.
            nextPropStore[SymbolLoader.DisableDevice(32041)] = 97;
            nextPropStore[SymbolLoader.DisableDevice(32054)] = 98;
            nextPropStore[SymbolLoader.DisableDevice(31762)] = 99;
            nextPropStore[SymbolLoader.DisableDevice(32083)] = 100;
            nextPropStore[SymbolLoader.DisableDevice(32164)] = 101;
            nextPropStore[SymbolLoader.DisableDevice(31961)] = 102;
            nextPropStore[SymbolLoader.DisableDevice(31974)] = 103;
            nextPropStore[SymbolLoader.DisableDevice(32251)] = 104;
            nextPropStore[SymbolLoader.DisableDevice(32181)] = 105;
            nextPropStore[SymbolLoader.DisableDevice(33275)] = 106;
            nextPropStore[SymbolLoader.DisableDevice(31882)] = 107;
            nextPropStore[SymbolLoader.DisableDevice(32483)] = 108;
            // The key from 32041 is overwritten again, now with 109, and keeps changing through
            // 111, 112 and 117.
            nextPropStore[SymbolLoader.DisableDevice(32041)] = 109;
            nextPropStore[SymbolLoader.DisableDevice(33388)] = 110;
            nextPropStore[SymbolLoader.DisableDevice(32041)] = 111;
            nextPropStore[SymbolLoader.DisableDevice(32041)] = 112;
            nextPropStore[SymbolLoader.DisableDevice(31526)] = 113;
            nextPropStore[SymbolLoader.DisableDevice(31031)] = 114;
            nextPropStore[SymbolLoader.DisableDevice(31830)] = 115;
            nextPropStore[SymbolLoader.DisableDevice(32108)] = 116;
            // 32041 is reassigned to 117 here. Only the final use, which assigns 125, decides the
            // stored value.
            nextPropStore[SymbolLoader.DisableDevice(32041)] = 117;
            nextPropStore[SymbolLoader.DisableDevice(31948)] = 118;
            nextPropStore[SymbolLoader.DisableDevice(32416)] = 119;
            nextPropStore[SymbolLoader.DisableDevice(32272)] = 120;
            nextPropStore[SymbolLoader.DisableDevice(32636)] = 121;
            nextPropStore[SymbolLoader.DisableDevice(33740)] = 122;
            nextPropStore[SymbolLoader.DisableDevice(31909)] = 123;
            nextPropStore[SymbolLoader.DisableDevice(32561)] = 124;
            // This is the last assignment for 32041, so its key ends at 125. Removing this line
            // would leave the key at 117, and removing all later uses of 32041 would leave it at
            // 95.
            nextPropStore[SymbolLoader.DisableDevice(32041)] = 125;
            nextPropStore[SymbolLoader.DisableDevice(33853)] = 126;
            nextPropStore[SymbolLoader.DisableDevice(33369)] = 127;
            nextPropStore[SymbolLoader.DisableDevice(31691)] = 128;
            nextPropStore[SymbolLoader.DisableDevice(31712)] = 129;
            nextPropStore[SymbolLoader.DisableDevice(31721)] = 130;
            nextPropStore[SymbolLoader.DisableDevice(31790)] = 131;
            nextPropStore[SymbolLoader.DisableDevice(31755)] = 132;
            nextPropStore[SymbolLoader.DisableDevice(32741)] = 133;
            nextPropStore[SymbolLoader.DisableDevice(31775)] = 134;
            nextPropStore[SymbolLoader.DisableDevice(32326)] = 135;
            nextPropStore[SymbolLoader.DisableDevice(32917)] = 136;
            nextPropStore[SymbolLoader.DisableDevice(32434)] = 137;
            nextPropStore[SymbolLoader.DisableDevice(31855)] = 138;
            nextPropStore[SymbolLoader.DisableDevice(32610)] = 139;
            // 31129 was first paired with 13 near the start of the method. This assignment
            // overwrites it, so the key for 31129 holds 140 once the method has run.
            nextPropStore[SymbolLoader.DisableDevice(31129)] = 140;
            nextPropStore[SymbolLoader.DisableDevice(32834)] = 141;
            nextPropStore[SymbolLoader.DisableDevice(32283)] = 142;
            nextPropStore[SymbolLoader.DisableDevice(32760)] = 143;
            nextPropStore[SymbolLoader.DisableDevice(32677)] = 144;
            nextPropStore[SymbolLoader.DisableDevice(32811)] = 145;
            nextPropStore[SymbolLoader.DisableDevice(32890)] = 146;
            nextPropStore[SymbolLoader.DisableDevice(32240)] = 147;
            nextPropStore[SymbolLoader.DisableDevice(32631)] = 148;
            nextPropStore[SymbolLoader.DisableDevice(32022)] = 149;
            nextPropStore[SymbolLoader.DisableDevice(31993)] = 150;
            nextPropStore[SymbolLoader.DisableDevice(32352)] = 151;
            nextPropStore[SymbolLoader.DisableDevice(32587)] = 152;
            nextPropStore[SymbolLoader.DisableDevice(32488)] = 153;
            nextPropStore[SymbolLoader.DisableDevice(32135)] = 154;
            nextPropStore[SymbolLoader.DisableDevice(32707)] = 155;
            nextPropStore[SymbolLoader.DisableDevice(32662)] = 156;
            nextPropStore[SymbolLoader.DisableDevice(32784)] = 157;
            nextPropStore[SymbolLoader.DisableDevice(32204)] = 158;
            nextPropStore[SymbolLoader.DisableDevice(32991)] = 159;
            nextPropStore[SymbolLoader.DisableDevice(32936)] = 160;
            nextPropStore[SymbolLoader.DisableDevice(32949)] = 161;
            nextPropStore[SymbolLoader.DisableDevice(33015)] = 162;
            nextPropStore[SymbolLoader.DisableDevice(32972)] = 163;
            nextPropStore[SymbolLoader.DisableDevice(33004)] = 164;
            nextPropStore[SymbolLoader.DisableDevice(32429)] = 165;
            nextPropStore[SymbolLoader.DisableDevice(33028)] = 166;
            nextPropStore[SymbolLoader.DisableDevice(33100)] = 167;
            nextPropStore[SymbolLoader.DisableDevice(33045)] = 168;
            nextPropStore[SymbolLoader.DisableDevice(33058)] = 169;
            nextPropStore[SymbolLoader.DisableDevice(33081)] = 170;
            nextPropStore[SymbolLoader.DisableDevice(33168)] = 171;
            nextPropStore[SymbolLoader.DisableDevice(33113)] = 172;
            nextPropStore[SymbolLoader.DisableDevice(33126)] = 173;
            nextPropStore[SymbolLoader.DisableDevice(33149)] = 174;
            nextPropStore[SymbolLoader.DisableDevice(32655)] = 175;
            nextPropStore[SymbolLoader.DisableDevice(33181)] = 176;
            nextPropStore[SymbolLoader.DisableDevice(33249)] = 177;
            nextPropStore[SymbolLoader.DisableDevice(33194)] = 178;
            nextPropStore[SymbolLoader.DisableDevice(33207)] = 179;
            nextPropStore[SymbolLoader.DisableDevice(33262)] = 180;
            nextPropStore[SymbolLoader.DisableDevice(33230)] = 181;
            nextPropStore[SymbolLoader.DisableDevice(32873)] = 182;
            nextPropStore[SymbolLoader.DisableDevice(32470)] = 183;
            nextPropStore[SymbolLoader.DisableDevice(33343)] = 184;
            nextPropStore[SymbolLoader.DisableDevice(33288)] = 185;
            nextPropStore[SymbolLoader.DisableDevice(33301)] = 186;
            nextPropStore[SymbolLoader.DisableDevice(33324)] = 187;
            nextPropStore[SymbolLoader.DisableDevice(33356)] = 188;
            nextPropStore[SymbolLoader.DisableDevice(32696)] = 189;
            nextPropStore[SymbolLoader.DisableDevice(32566)] = 190;
            nextPropStore[SymbolLoader.DisableDevice(33456)] = 191;
            nextPropStore[SymbolLoader.DisableDevice(33401)] = 192;
            nextPropStore[SymbolLoader.DisableDevice(33414)] = 193;
            nextPropStore[SymbolLoader.DisableDevice(33480)] = 194;
            nextPropStore[SymbolLoader.DisableDevice(33437)] = 195;
            nextPropStore[SymbolLoader.DisableDevice(33469)] = 196;
            nextPropStore[SymbolLoader.DisableDevice(32513)] = 197;
            nextPropStore[SymbolLoader.DisableDevice(33493)] = 198;
            nextPropStore[SymbolLoader.DisableDevice(33565)] = 199;
            nextPropStore[SymbolLoader.DisableDevice(33510)] = 200;
            nextPropStore[SymbolLoader.DisableDevice(33523)] = 201;
            nextPropStore[SymbolLoader.DisableDevice(33546)] = 202;
            nextPropStore[SymbolLoader.DisableDevice(33633)] = 203;
            nextPropStore[SymbolLoader.DisableDevice(33578)] = 204;
            nextPropStore[SymbolLoader.DisableDevice(33591)] = 205;
            nextPropStore[SymbolLoader.DisableDevice(33614)] = 206;
            nextPropStore[SymbolLoader.DisableDevice(32866)] = 207;
            nextPropStore[SymbolLoader.DisableDevice(33646)] = 208;
            nextPropStore[SymbolLoader.DisableDevice(33714)] = 209;
            nextPropStore[SymbolLoader.DisableDevice(33659)] = 210;
            nextPropStore[SymbolLoader.DisableDevice(33672)] = 211;
            nextPropStore[SymbolLoader.DisableDevice(33727)] = 212;
            nextPropStore[SymbolLoader.DisableDevice(33695)] = 213;
            nextPropStore[SymbolLoader.DisableDevice(32728)] = 214;
            nextPropStore[SymbolLoader.DisableDevice(32548)] = 215;
            nextPropStore[SymbolLoader.DisableDevice(33808)] = 216;
            nextPropStore[SymbolLoader.DisableDevice(33753)] = 217;
            nextPropStore[SymbolLoader.DisableDevice(33766)] = 218;
            nextPropStore[SymbolLoader.DisableDevice(33789)] = 219;
            nextPropStore[SymbolLoader.DisableDevice(33821)] = 220;
            nextPropStore[SymbolLoader.DisableDevice(32773)] = 221;
            // This is the last entry, giving 222 as the highest value in the table. No later
            // statement changes the dictionary, so once ShowMethod returns the table stays as
            // built until the next call replaces it.
            nextPropStore[SymbolLoader.DisableDevice(33834)] = 222;
        }
    }
}
