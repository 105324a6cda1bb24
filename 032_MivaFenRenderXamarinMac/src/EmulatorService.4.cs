/*
 * Builds two static string-to-int lookup tables. Each key comes from
 * ServerLayout.CleanContext(int), and the values are consecutive indices written in line order.
 * EnablePlugin fills fontInstance with values 0 through 223. ChangeTemplate fills firstManager
 * with the same argument and value pairs but stops after 222. Each method allocates a fresh
 * Dictionary and stores it in its static field before adding entries, so a second call discards
 * the previous table. Entries go in through the indexer, so a key produced twice keeps the value
 * from its last assignment instead of throwing.
 */
using System.Collections.Generic;


namespace MivaFen.Render.Xamarin.Mac {
    partial class EmulatorService : EmulatorEventArgs {
        /// <summary>
        /// Rebuilds fontInstance from scratch. Each line asks CleanContext for a key string and
        /// pairs it with the next index, from 0 up to 223. The stored value is the position in this
        /// sequence, not anything computed from the CleanContext argument. For example, the string
        /// from 30922 maps to 0 only because it is written first. If CleanContext returns null for
        /// any argument, the Dictionary indexer throws ArgumentNullException, and fontInstance is
        /// left holding the partly filled table.
        /// </summary>
        static void EnablePlugin() {
            // The new table is assigned to the field before any entry is added. Other code that
            // reads fontInstance during this loop of assignments would therefore see a table that
            // is still growing. Once the method returns, it sees the complete one. The default
            // string comparer is used, so later lookups match keys by exact, case-sensitive
            // ordinal comparison.
            fontInstance = new Dictionary<string, int>();
            // Keys are produced at call time, one CleanContext call per entry. The table therefore
            // depends on what CleanContext returns when EnablePlugin runs, not on any fixed text
            // in this method.
            fontInstance[ServerLayout.CleanContext(30922)] = 0;
            fontInstance[ServerLayout.CleanContext(30933)] = 1;
            fontInstance[ServerLayout.CleanContext(30946)] = 2;
            fontInstance[ServerLayout.CleanContext(30963)] = 3;
            fontInstance[ServerLayout.CleanContext(30984)] = 4;
            fontInstance[ServerLayout.CleanContext(30997)] = 5;
            fontInstance[ServerLayout.CleanContext(31012)] = 6;
            fontInstance[ServerLayout.CleanContext(31807)] = 7;
            fontInstance[ServerLayout.CleanContext(31052)] = 8;
            fontInstance[ServerLayout.CleanContext(31071)] = 9;
            fontInstance[ServerLayout.CleanContext(31092)] = 10;
            fontInstance[ServerLayout.CleanContext(31109)] = 11;
            fontInstance[ServerLayout.CleanContext(31118)] = 12;
            // Argument 31129 is written here with value 13 and again further down with value 140.
            // If CleanContext returns the same string both times, the later write replaces this
            // one, and a lookup of that string yields 140.
            fontInstance[ServerLayout.CleanContext(31129)] = 13;
            fontInstance[ServerLayout.CleanContext(31142)] = 14;
            fontInstance[ServerLayout.CleanContext(31155)] = 15;
            fontInstance[ServerLayout.CleanContext(31166)] = 16;
            fontInstance[ServerLayout.CleanContext(31175)] = 17;
            fontInstance[ServerLayout.CleanContext(31182)] = 18;
            fontInstance[ServerLayout.CleanContext(31189)] = 19;
            fontInstance[ServerLayout.CleanContext(31200)] = 20;
            fontInstance[ServerLayout.CleanContext(31209)] = 21;
            fontInstance[ServerLayout.CleanContext(31218)] = 22;
            fontInstance[ServerLayout.CleanContext(31225)] = 23;
            fontInstance[ServerLayout.CleanContext(31236)] = 24;
            fontInstance[ServerLayout.CleanContext(31247)] = 25;
            fontInstance[ServerLayout.CleanContext(31256)] = 26;
            fontInstance[ServerLayout.CleanContext(31267)] = 27;
            fontInstance[ServerLayout.CleanContext(31286)] = 28;
            fontInstance[ServerLayout.CleanContext(31295)] = 29;
            fontInstance[ServerLayout.CleanContext(31306)] = 30;
            fontInstance[ServerLayout.CleanContext(31321)] = 31;
            fontInstance[ServerLayout.CleanContext(31338)] = 32;
            fontInstance[ServerLayout.CleanContext(31343)] = 33;
            fontInstance[ServerLayout.CleanContext(31346)] = 34;
            fontInstance[ServerLayout.CleanContext(31349)] = 35;
            fontInstance[ServerLayout.CleanContext(31352)] = 36;
            fontInstance[ServerLayout.CleanContext(31355)] = 37;
            fontInstance[ServerLayout.CleanContext(31358)] = 38;
            fontInstance[ServerLayout.CleanContext(31361)] = 39;
            // Argument 166 falls far outside the neighbouring arguments around 31361 and 31364,
            // yet it still receives the next index, 40. This shows that values follow line order
            // rather than argument order.
            fontInstance[ServerLayout.CleanContext(166)] = 40;
            fontInstance[ServerLayout.CleanContext(31364)] = 41;
            fontInstance[ServerLayout.CleanContext(31367)] = 42;
            fontInstance[ServerLayout.CleanContext(31370)] = 43;
            fontInstance[ServerLayout.CleanContext(31373)] = 44;
            fontInstance[ServerLayout.CleanContext(31376)] = 45;
            fontInstance[ServerLayout.CleanContext(31379)] = 46;
            fontInstance[ServerLayout.CleanContext(31382)] = 47;
            fontInstance[ServerLayout.CleanContext(31385)] = 48;
            fontInstance[ServerLayout.CleanContext(31388)] = 49;
            fontInstance[ServerLayout.CleanContext(31391)] = 50;
            fontInstance[ServerLayout.CleanContext(31394)] = 51;
            fontInstance[ServerLayout.CleanContext(31397)] = 52;
            fontInstance[ServerLayout.CleanContext(31400)] = 53;
            // Argument 163 is another low value placed among arguments near 31400. It receives 54
            // purely from its position in the sequence.
            fontInstance[ServerLayout.CleanContext(163)] = 54;
            fontInstance[ServerLayout.CleanContext(31403)] = 55;
            fontInstance[ServerLayout.CleanContext(31406)] = 56;
            fontInstance[ServerLayout.CleanContext(31409)] = 57;
            fontInstance[ServerLayout.CleanContext(31412)] = 58;
            fontInstance[ServerLayout.CleanContext(31415)] = 59;
            fontInstance[ServerLayout.CleanContext(31438)] = 60;
            fontInstance[ServerLayout.CleanContext(31457)] = 61;
            fontInstance[ServerLayout.CleanContext(31482)] = 62;
            fontInstance[ServerLayout.CleanContext(31505)] = 63;
            // Argument 32229 sits between 31505 and 31545, so the arguments are not monotonic here
            // either. Value 64 simply continues the count.
            fontInstance[ServerLayout.CleanContext(32229)] = 64;
            fontInstance[ServerLayout.CleanContext(31545)] = 65;
            fontInstance[ServerLayout.CleanContext(31548)] = 66;
            fontInstance[ServerLayout.CleanContext(31551)] = 67;
            fontInstance[ServerLayout.CleanContext(31554)] = 68;
            fontInstance[ServerLayout.CleanContext(31557)] = 69;
            fontInstance[ServerLayout.CleanContext(31560)] = 70;
            fontInstance[ServerLayout.CleanContext(31563)] = 71;
            fontInstance[ServerLayout.CleanContext(31566)] = 72;
            fontInstance[ServerLayout.CleanContext(31569)] = 73;
            fontInstance[ServerLayout.CleanContext(31572)] = 74;
            fontInstance[ServerLayout.CleanContext(31575)] = 75;
            fontInstance[ServerLayout.CleanContext(31578)] = 76;
            fontInstance[ServerLayout.CleanContext(31581)] = 77;
            fontInstance[ServerLayout.CleanContext(31584)] = 78;
            fontInstance[ServerLayout.CleanContext(31587)] = 79;
            fontInstance[ServerLayout.CleanContext(31590)] = 80;
            fontInstance[ServerLayout.CleanContext(31593)] = 81;
            fontInstance[ServerLayout.CleanContext(31596)] = 82;
            fontInstance[ServerLayout.CleanContext(31599)] = 83;
            fontInstance[ServerLayout.CleanContext(31602)] = 84;
            fontInstance[ServerLayout.CleanContext(31605)] = 85;
            fontInstance[ServerLayout.CleanContext(31608)] = 86;
            fontInstance[ServerLayout.CleanContext(31611)] = 87;
            fontInstance[ServerLayout.CleanContext(31614)] = 88;
            fontInstance[ServerLayout.CleanContext(31617)] = 89;
            fontInstance[ServerLayout.CleanContext(31620)] = 90;
            fontInstance[ServerLayout.CleanContext(31623)] = 91;
            fontInstance[ServerLayout.CleanContext(31642)] = 92;
            fontInstance[ServerLayout.CleanContext(31649)] = 93;
            fontInstance[ServerLayout.CleanContext(31670)] = 94;
            // Argument 32041 first appears here with 95. The same argument is written again with
            // 97, 109, 111, 112, 117 and finally 125. If CleanContext returns equal strings for
            // equal arguments, only 125 survives for this key. In that case the values 95, 97,
            // 109, 111, 112 and 117 end up absent from the table, because no other line writes
            // them.
            fontInstance[ServerLayout.CleanContext(32041)] = 95;
            fontInstance[ServerLayout.CleanContext(38015)] = 96;
            // Second write for argument 32041, which replaces 95 with 97 if the key string is the
            // same.
            fontInstance[ServerLayout.CleanContext(32041)] = 97;
            fontInstance[ServerLayout.CleanContext(32054)] = 98;
            fontInstance[ServerLayout.CleanContext(31762)] = 99;
            fontInstance[ServerLayout.CleanContext(32083)] = 100;
            fontInstance[ServerLayout.CleanContext(32164)] = 101;
            fontInstance[ServerLayout.CleanContext(31961)] = 102;
            fontInstance[ServerLayout.CleanContext(31974)] = 103;
            fontInstance[ServerLayout.CleanContext(32251)] = 104;
            fontInstance[ServerLayout.CleanContext(32181)] = 105;
            fontInstance[ServerLayout.CleanContext(33275)] = 106;
            fontInstance[ServerLayout.CleanContext(31882)] = 107;
            fontInstance[ServerLayout.CleanContext(32483)] = 108;
            // Third write for argument 32041. Value 109 replaces 97 under the same condition.
            fontInstance[ServerLayout.CleanContext(32041)] = 109;
            fontInstance[ServerLayout.CleanContext(33388)] = 110;
            // Fourth write for argument 32041, now 111.
            fontInstance[ServerLayout.CleanContext(32041)] = 111;
            // Fifth write for argument 32041, now 112. The value held for this key changes on
            // every such line until the last one is reached.
            fontInstance[ServerLayout.CleanContext(32041)] = 112;
            fontInstance[ServerLayout.CleanContext(31526)] = 113;
            fontInstance[ServerLayout.CleanContext(31031)] = 114;
            fontInstance[ServerLayout.CleanContext(31830)] = 115;
            fontInstance[ServerLayout.CleanContext(32108)] = 116;
            // Sixth write for argument 32041, now 117.
            fontInstance[ServerLayout.CleanContext(32041)] = 117;
            fontInstance[ServerLayout.CleanContext(31948)] = 118;
            fontInstance[ServerLayout.CleanContext(32416)] = 119;
            fontInstance[ServerLayout.CleanContext(32272)] = 120;
            fontInstance[ServerLayout.CleanContext(32636)] = 121;
            fontInstance[ServerLayout.CleanContext(33740)] = 122;
            fontInstance[ServerLayout.CleanContext(31909)] = 123;
            fontInstance[ServerLayout.CleanContext(32561)] = 124;
            // Last write for argument 32041. After this line the key built from that argument maps
            // to 125, which is the value any lookup of it returns. With this key and the 31129 key
            // each collapsing to one entry, the final Count is below 224.
            fontInstance[ServerLayout.CleanContext(32041)] = 125;
            fontInstance[ServerLayout.CleanContext(33853)] = 126;
            fontInstance[ServerLayout.CleanContext(33369)] = 127;
            fontInstance[ServerLayout.CleanContext(31691)] = 128;
            fontInstance[ServerLayout.CleanContext(31712)] = 129;
            fontInstance[ServerLayout.CleanContext(31721)] = 130;
            fontInstance[ServerLayout.CleanContext(31790)] = 131;
            fontInstance[ServerLayout.CleanContext(31755)] = 132;
            fontInstance[ServerLayout.CleanContext(32741)] = 133;
            fontInstance[ServerLayout.CleanContext(31775)] = 134;
            fontInstance[ServerLayout.CleanContext(32326)] = 135;
            fontInstance[ServerLayout.CleanContext(32917)] = 136;
            fontInstance[ServerLayout.CleanContext(32434)] = 137;
            fontInstance[ServerLayout.CleanContext(31855)] = 138;
            fontInstance[ServerLayout.CleanContext(32610)] = 139;
            // Second write for argument 31129. This overwrites the 13 stored earlier, so the key
            // holds 140 and the value 13 is left in no entry.
            fontInstance[ServerLayout.CleanContext(31129)] = 140;
            fontInstance[ServerLayout.CleanContext(32834)] = 141;
            fontInstance[ServerLayout.CleanContext(32283)] = 142;
            fontInstance[ServerLayout.CleanContext(32760)] = 143;
            fontInstance[ServerLayout.CleanContext(32677)] = 144;
            fontInstance[ServerLayout.CleanContext(32811)] = 145;
            fontInstance[ServerLayout.CleanContext(32890)] = 146;
            fontInstance[ServerLayout.CleanContext(32240)] = 147;
            fontInstance[ServerLayout.CleanContext(32631)] = 148;
            fontInstance[ServerLayout.CleanContext(32022)] = 149;
            fontInstance[ServerLayout.CleanContext(31993)] = 150;
            fontInstance[ServerLayout.CleanContext(32352)] = 151;
            fontInstance[ServerLayout.CleanContext(32587)] = 152;
            fontInstance[ServerLayout.CleanContext(32488)] = 153;
            fontInstance[ServerLayout.CleanContext(32135)] = 154;
            fontInstance[ServerLayout.CleanContext(32707)] = 155;
            fontInstance[ServerLayout.CleanContext(32662)] = 156;
            fontInstance[ServerLayout.CleanContext(32784)] = 157;
            fontInstance[ServerLayout.CleanContext(32204)] = 158;
            fontInstance[ServerLayout.CleanContext(32991)] = 159;
            fontInstance[ServerLayout.CleanContext(32936)] = 160;
            fontInstance[ServerLayout.CleanContext(32949)] = 161;
            fontInstance[ServerLayout.CleanContext(33015)] = 162;
            fontInstance[ServerLayout.CleanContext(32972)] = 163;
            fontInstance[ServerLayout.CleanContext(33004)] = 164;
            fontInstance[ServerLayout.CleanContext(32429)] = 165;
            fontInstance[ServerLayout.CleanContext(33028)] = 166;
            fontInstance[ServerLayout.CleanContext(33100)] = 167;
            fontInstance[ServerLayout.CleanContext(33045)] = 168;
            fontInstance[ServerLayout.CleanContext(33058)] = 169;
            fontInstance[ServerLayout.CleanContext(33081)] = 170;
            fontInstance[ServerLayout.CleanContext(33168)] = 171;
            fontInstance[ServerLayout.CleanContext(33113)] = 172;
            fontInstance[ServerLayout.CleanContext(33126)] = 173;
            fontInstance[ServerLayout.CleanContext(33149)] = 174;
            fontInstance[ServerLayout.CleanContext(32655)] = 175;
            fontInstance[ServerLayout.CleanContext(33181)] = 176;
            fontInstance[ServerLayout.CleanContext(33249)] = 177;
            fontInstance[ServerLayout.CleanContext(33194)] = 178;
            fontInstance[ServerLayout.CleanContext(33207)] = 179;
            fontInstance[ServerLayout.CleanContext(33262)] = 180;
            fontInstance[ServerLayout.CleanContext(33230)] = 181;
            fontInstance[ServerLayout.CleanContext(32873)] = 182;
            fontInstance[ServerLayout.CleanContext(32470)] = 183;
            fontInstance[ServerLayout.CleanContext(33343)] = 184;
            fontInstance[ServerLayout.CleanContext(33288)] = 185;
            fontInstance[ServerLayout.CleanContext(33301)] = 186;
            fontInstance[ServerLayout.CleanContext(33324)] = 187;
            fontInstance[ServerLayout.CleanContext(33356)] = 188;
            fontInstance[ServerLayout.CleanContext(32696)] = 189;
            fontInstance[ServerLayout.CleanContext(32566)] = 190;
            fontInstance[ServerLayout.CleanContext(33456)] = 191;
            fontInstance[ServerLayout.CleanContext(33401)] = 192;
            fontInstance[ServerLayout.CleanContext(33414)] = 193;
            fontInstance[ServerLayout.CleanContext(33480)] = 194;
            fontInstance[ServerLayout.CleanContext(33437)] = 195;
            fontInstance[ServerLayout.CleanContext(33469)] = 196;
            fontInstance[ServerLayout.CleanContext(32513)] = 197;
            fontInstance[ServerLayout.CleanContext(33493)] = 198;
            fontInstance[ServerLayout.CleanContext(33565)] = 199;
            fontInstance[ServerLayout.CleanContext(33510)] = 200;
            fontInstance[ServerLayout.CleanContext(33523)] = 201;
            fontInstance[ServerLayout.CleanContext(33546)] = 202;
            fontInstance[ServerLayout.CleanContext(33633)] = 203;
            fontInstance[ServerLayout.CleanContext(33578)] = 204;
            fontInstance[ServerLayout.CleanContext(33591)] = 205;
            fontInstance[ServerLayout.CleanContext(33614)] = 206;
            fontInstance[ServerLayout.CleanContext(32866)] = 207;
            fontInstance[ServerLayout.CleanContext(33646)] = 208;
            fontInstance[ServerLayout.CleanContext(33714)] = 209;
            fontInstance[ServerLayout.CleanContext(33659)] = 210;
            fontInstance[ServerLayout.CleanContext(33672)] = 211;
            fontInstance[ServerLayout.CleanContext(33727)] = 212;
            fontInstance[ServerLayout.CleanContext(33695)] = 213;
            fontInstance[ServerLayout.CleanContext(32728)] = 214;
            fontInstance[ServerLayout.CleanContext(32548)] = 215;
            fontInstance[ServerLayout.CleanContext(33808)] = 216;
            fontInstance[ServerLayout.CleanContext(33753)] = 217;
            fontInstance[ServerLayout.CleanContext(33766)] = 218;
            fontInstance[ServerLayout.CleanContext(33789)] = 219;
            fontInstance[ServerLayout.CleanContext(33821)] = 220;
            fontInstance[ServerLayout.CleanContext(32773)] = 221;
            fontInstance[ServerLayout.CleanContext(33834)] = 222;
            // Final entry, value 223. Only fontInstance receives this one: ChangeTemplate ends at
            // 222, so a key from argument 32855 is not added to firstManager there.
            fontInstance[ServerLayout.CleanContext(32855)] = 223;
        }
        /// <summary>
        /// Rebuilds firstManager the same way EnablePlugin rebuilds fontInstance. It uses the same
        /// CleanContext arguments in the same order with the same values, from 0 through 222.
        /// Because the arguments match, the two tables agree on every key both contain, as long as
        /// CleanContext returns the same strings on both runs. The two methods are independent.
        /// Calling one does not fill or refresh the other's field, so each must run before its own
        /// table is used.
        /// </summary>
        static void ChangeTemplate() {
            // A fresh Dictionary replaces any earlier firstManager, so repeated calls never
            // accumulate stale entries.
            firstManager = new Dictionary<string, int>();
            firstManager[ServerLayout.CleanContext(30922)] = 0;
            firstManager[ServerLayout.CleanContext(30933)] = 1;
            firstManager[ServerLayout.CleanContext(30946)] = 2;
            firstManager[ServerLayout.CleanContext(30963)] = 3;
            firstManager[ServerLayout.CleanContext(30984)] = 4;
            firstManager[ServerLayout.CleanContext(30997)] = 5;
            firstManager[ServerLayout.CleanContext(31012)] = 6;
            firstManager[ServerLayout.CleanContext(31807)] = 7;
            firstManager[ServerLayout.CleanContext(31052)] = 8;
            firstManager[ServerLayout.CleanContext(31071)] = 9;
            firstManager[ServerLayout.CleanContext(31092)] = 10;
            firstManager[ServerLayout.CleanContext(31109)] = 11;
            firstManager[ServerLayout.CleanContext(31118)] = 12;
            // Same duplicate as in fontInstance: argument 31129 is written here with 13 and later
            // with 140, and only the later value remains if the strings are equal.
            firstManager[ServerLayout.CleanContext(31129)] = 13;
            firstManager[ServerLayout.CleanContext(31142)] = 14;
            firstManager[ServerLayout.CleanContext(31155)] = 15;
            firstManager[ServerLayout.CleanContext(31166)] = 16;
            firstManager[ServerLayout.CleanContext(31175)] = 17;
            firstManager[ServerLayout.CleanContext(31182)] = 18;
            firstManager[ServerLayout.CleanContext(31189)] = 19;
            firstManager[ServerLayout.CleanContext(31200)] = 20;
            firstManager[ServerLayout.CleanContext(31209)] = 21;
            firstManager[ServerLayout.CleanContext(31218)] = 22;
            firstManager[ServerLayout.CleanContext(31225)] = 23;
            firstManager[ServerLayout.CleanContext(31236)] = 24;
            firstManager[ServerLayout.CleanContext(31247)] = 25;
            firstManager[ServerLayout.CleanContext(31256)] = 26;
            firstManager[ServerLayout.CleanContext(31267)] = 27;
            firstManager[ServerLayout.CleanContext(31286)] = 28;
            firstManager[ServerLayout.CleanContext(31295)] = 29;
            firstManager[ServerLayout.CleanContext(31306)] = 30;
            firstManager[ServerLayout.CleanContext(31321)] = 31;
            firstManager[ServerLayout.CleanContext(31338)] = 32;
            firstManager[ServerLayout.CleanContext(31343)] = 33;
            firstManager[ServerLayout.CleanContext(31346)] = 34;
            firstManager[ServerLayout.CleanContext(31349)] = 35;
            firstManager[ServerLayout.CleanContext(31352)] = 36;
            firstManager[ServerLayout.CleanContext(31355)] = 37;
            firstManager[ServerLayout.CleanContext(31358)] = 38;
            firstManager[ServerLayout.CleanContext(31361)] = 39;
            firstManager[ServerLayout.CleanContext(166)] = 40;
            firstManager[ServerLayout.CleanContext(31364)] = 41;
            firstManager[ServerLayout.CleanContext(31367)] = 42;
            firstManager[ServerLayout.CleanContext(31370)] = 43;
            firstManager[ServerLayout.CleanContext(31373)] = 44;
            firstManager[ServerLayout.CleanContext(31376)] = 45;
            firstManager[ServerLayout.CleanContext(31379)] = 46;
            firstManager[ServerLayout.CleanContext(31382)] = 47;
            firstManager[ServerLayout.CleanContext(31385)] = 48;
            firstManager[ServerLayout.CleanContext(31388)] = 49;
            firstManager[ServerLayout.CleanContext(31391)] = 50;
            firstManager[ServerLayout.CleanContext(31394)] = 51;
            firstManager[ServerLayout.CleanContext(31397)] = 52;
            firstManager[ServerLayout.CleanContext(31400)] = 53;
            firstManager[ServerLayout.CleanContext(163)] = 54;
            firstManager[ServerLayout.CleanContext(31403)] = 55;
            firstManager[ServerLayout.CleanContext(31406)] = 56;
            firstManager[ServerLayout.CleanContext(31409)] = 57;
            firstManager[ServerLayout.CleanContext(31412)] = 58;
            firstManager[ServerLayout.CleanContext(31415)] = 59;
            firstManager[ServerLayout.CleanContext(31438)] = 60;
            firstManager[ServerLayout.CleanContext(31457)] = 61;
            firstManager[ServerLayout.CleanContext(31482)] = 62;
            firstManager[ServerLayout.CleanContext(31505)] = 63;
            firstManager[ServerLayout.CleanContext(32229)] = 64;
            firstManager[ServerLayout.CleanContext(31545)] = 65;
            firstManager[ServerLayout.CleanContext(31548)] = 66;
            firstManager[ServerLayout.CleanContext(31551)] = 67;
            firstManager[ServerLayout.CleanContext(31554)] = 68;
            firstManager[ServerLayout.CleanContext(31557)] = 69;
            firstManager[ServerLayout.CleanContext(31560)] = 70;
            firstManager[ServerLayout.CleanContext(31563)] = 71;
            firstManager[ServerLayout.CleanContext(31566)] = 72;
            firstManager[ServerLayout.CleanContext(31569)] = 73;
            firstManager[ServerLayout.CleanContext(31572)] = 74;
            firstManager[ServerLayout.CleanContext(31575)] = 75;
            firstManager[ServerLayout.CleanContext(31578)] = 76;
            firstManager[ServerLayout.CleanContext(31581)] = 77;
            firstManager[ServerLayout.CleanContext(31584)] = 78;
            firstManager[ServerLayout.CleanContext(31587)] = 79;
            firstManager[ServerLayout.CleanContext(31590)] = 80;
            firstManager[ServerLayout.CleanContext(31593)] = 81;
            firstManager[ServerLayout.CleanContext(31596)] = 82;
            firstManager[ServerLayout.CleanContext(31599)] = 83;
            firstManager[ServerLayout.CleanContext(31602)] = 84;
            firstManager[ServerLayout.CleanContext(31605)] = 85;
            firstManager[ServerLayout.CleanContext(31608)] = 86;
            firstManager[ServerLayout.CleanContext(31611)] = 87;
            firstManager[ServerLayout.CleanContext(31614)] = 88;
            firstManager[ServerLayout.CleanContext(31617)] = 89;
            firstManager[ServerLayout.CleanContext(31620)] = 90;
            firstManager[ServerLayout.CleanContext(31623)] = 91;
            firstManager[ServerLayout.CleanContext(31642)] = 92;
            firstManager[ServerLayout.CleanContext(31649)] = 93;
            firstManager[ServerLayout.CleanContext(31670)] = 94;
            // Argument 32041 starts its run of seven writes here, beginning with 95. As in
            // fontInstance, the value left for it after the method ends is 125.
            firstManager[ServerLayout.CleanContext(32041)] = 95;
            firstManager[ServerLayout.CleanContext(38015)] = 96;
            // Overwrites the entry from argument 32041 with 97.
            firstManager[ServerLayout.CleanContext(32041)] = 97;
            firstManager[ServerLayout.CleanContext(32054)] = 98;
            firstManager[ServerLayout.CleanContext(31762)] = 99;
            firstManager[ServerLayout.CleanContext(32083)] = 100;
            firstManager[ServerLayout.CleanContext(32164)] = 101;
            firstManager[ServerLayout.CleanContext(31961)] = 102;
            firstManager[ServerLayout.CleanContext(31974)] = 103;
            firstManager[ServerLayout.CleanContext(32251)] = 104;
            firstManager[ServerLayout.CleanContext(32181)] = 105;
            firstManager[ServerLayout.CleanContext(33275)] = 106;
            firstManager[ServerLayout.CleanContext(31882)] = 107;
            firstManager[ServerLayout.CleanContext(32483)] = 108;
            // Overwrites the entry from argument 32041 with 109.
            firstManager[ServerLayout.CleanContext(32041)] = 109;
            firstManager[ServerLayout.CleanContext(33388)] = 110;
            // Overwrites the entry from argument 32041 with 111.
            firstManager[ServerLayout.CleanContext(32041)] = 111;
            // Overwrites the entry from argument 32041 with 112.
            firstManager[ServerLayout.CleanContext(32041)] = 112;
            firstManager[ServerLayout.CleanContext(31526)] = 113;
            firstManager[ServerLayout.CleanContext(31031)] = 114;
            firstManager[ServerLayout.CleanContext(31830)] = 115;
            firstManager[ServerLayout.CleanContext(32108)] = 116;
            // Overwrites the entry from argument 32041 with 117.
            firstManager[ServerLayout.CleanContext(32041)] = 117;
            firstManager[ServerLayout.CleanContext(31948)] = 118;
            firstManager[ServerLayout.CleanContext(32416)] = 119;
            firstManager[ServerLayout.CleanContext(32272)] = 120;
            firstManager[ServerLayout.CleanContext(32636)] = 121;
            firstManager[ServerLayout.CleanContext(33740)] = 122;
            firstManager[ServerLayout.CleanContext(31909)] = 123;
            firstManager[ServerLayout.CleanContext(32561)] = 124;
            // Final value 125 for the key from argument 32041, matching fontInstance.
            firstManager[ServerLayout.CleanContext(32041)] = 125;
            firstManager[ServerLayout.CleanContext(33853)] = 126;
            firstManager[ServerLayout.CleanContext(33369)] = 127;
            firstManager[ServerLayout.CleanContext(31691)] = 128;
            firstManager[ServerLayout.CleanContext(31712)] = 129;
            firstManager[ServerLayout.CleanContext(31721)] = 130;
            firstManager[ServerLayout.CleanContext(31790)] = 131;
            firstManager[ServerLayout.CleanContext(31755)] = 132;
            firstManager[ServerLayout.CleanContext(32741)] = 133;
            firstManager[ServerLayout.CleanContext(31775)] = 134;
            firstManager[ServerLayout.CleanContext(32326)] = 135;
            firstManager[ServerLayout.CleanContext(32917)] = 136;
            firstManager[ServerLayout.CleanContext(32434)] = 137;
            firstManager[ServerLayout.CleanContext(31855)] = 138;
            firstManager[ServerLayout.CleanContext(32610)] = 139;
            // Replaces the value 13 for the key from argument 31129 with 140, as the matching line
            // in EnablePlugin does.
            firstManager[ServerLayout.CleanContext(31129)] = 140;
            firstManager[ServerLayout.CleanContext(32834)] = 141;
            firstManager[ServerLayout.CleanContext(32283)] = 142;
            firstManager[ServerLayout.CleanContext(32760)] = 143;
            firstManager[ServerLayout.CleanContext(32677)] = 144;
            firstManager[ServerLayout.CleanContext(32811)] = 145;
            firstManager[ServerLayout.CleanContext(32890)] = 146;
            firstManager[ServerLayout.CleanContext(32240)] = 147;
            firstManager[ServerLayout.CleanContext(32631)] = 148;
            firstManager[ServerLayout.CleanContext(32022)] = 149;
            firstManager[ServerLayout.CleanContext(31993)] = 150;
            firstManager[ServerLayout.CleanContext(32352)] = 151;
            firstManager[ServerLayout.CleanContext(32587)] = 152;
            firstManager[ServerLayout.CleanContext(32488)] = 153;
            firstManager[ServerLayout.CleanContext(32135)] = 154;
            firstManager[ServerLayout.CleanContext(32707)] = 155;
            firstManager[ServerLayout.CleanContext(32662)] = 156;
            firstManager[ServerLayout.CleanContext(32784)] = 157;
            firstManager[ServerLayout.CleanContext(32204)] = 158;
            firstManager[ServerLayout.CleanContext(32991)] = 159;
            firstManager[ServerLayout.CleanContext(32936)] = 160;
            firstManager[ServerLayout.CleanContext(32949)] = 161;
            firstManager[ServerLayout.CleanContext(33015)] = 162;
            firstManager[ServerLayout.CleanContext(32972)] = 163;
            firstManager[ServerLayout.CleanContext(33004)] = 164;
            firstManager[ServerLayout.CleanContext(32429)] = 165;
            firstManager[ServerLayout.CleanContext(33028)] = 166;
            firstManager[ServerLayout.CleanContext(33100)] = 167;
            firstManager[ServerLayout.CleanContext(33045)] = 168;
            firstManager[ServerLayout.CleanContext(33058)] = 169;
            firstManager[ServerLayout.CleanContext(33081)] = 170;
            firstManager[ServerLayout.CleanContext(33168)] = 171;
            firstManager[ServerLayout.CleanContext(33113)] = 172;
            firstManager[ServerLayout.CleanContext(33126)] = 173;
            firstManager[ServerLayout.CleanContext(33149)] = 174;
            firstManager[ServerLayout.CleanContext(32655)] = 175;
            firstManager[ServerLayout.CleanContext(33181)] = 176;
            firstManager[ServerLayout.CleanContext(33249)] = 177;
            firstManager[ServerLayout.CleanContext(33194)] = 178;
            firstManager[ServerLayout.CleanContext(33207)] = 179;
            firstManager[ServerLayout.CleanContext(33262)] = 180;
            firstManager[ServerLayout.CleanContext(33230)] = 181;
            firstManager[ServerLayout.CleanContext(32873)] = 182;
            firstManager[ServerLayout.CleanContext(32470)] = 183;
            firstManager[ServerLayout.CleanContext(33343)] = 184;
            firstManager[ServerLayout.CleanContext(33288)] = 185;
            firstManager[ServerLayout.CleanContext(33301)] = 186;
            firstManager[ServerLayout.CleanContext(33324)] = 187;
            firstManager[ServerLayout.CleanContext(33356)] = 188;
            firstManager[ServerLayout.CleanContext(32696)] = 189;
            firstManager[ServerLayout.CleanContext(32566)] = 190;
            firstManager[ServerLayout.CleanContext(33456)] = 191;
            firstManager[ServerLayout.CleanContext(33401)] = 192;
            firstManager[ServerLayout.CleanContext(33414)] = 193;
            firstManager[ServerLayout.CleanContext(33480)] = 194;
            firstManager[ServerLayout.CleanContext(33437)] = 195;
            firstManager[ServerLayout.CleanContext(33469)] = 196;
            firstManager[ServerLayout.CleanContext(32513)] = 197;
            firstManager[ServerLayout.CleanContext(33493)] = 198;
            firstManager[ServerLayout.CleanContext(33565)] = 199;
            firstManager[ServerLayout.CleanContext(33510)] = 200;
            firstManager[ServerLayout.CleanContext(33523)] = 201;
            firstManager[ServerLayout.CleanContext(33546)] = 202;
            firstManager[ServerLayout.CleanContext(33633)] = 203;
            firstManager[ServerLayout.CleanContext(33578)] = 204;
            firstManager[ServerLayout.CleanContext(33591)] = 205;
            firstManager[ServerLayout.CleanContext(33614)] = 206;
            firstManager[ServerLayout.CleanContext(32866)] = 207;
            firstManager[ServerLayout.CleanContext(33646)] = 208;
            firstManager[ServerLayout.CleanContext(33714)] = 209;
            firstManager[ServerLayout.CleanContext(33659)] = 210;
            firstManager[ServerLayout.CleanContext(33672)] = 211;
            firstManager[ServerLayout.CleanContext(33727)] = 212;
            firstManager[ServerLayout.CleanContext(33695)] = 213;
            firstManager[ServerLayout.CleanContext(32728)] = 214;
            firstManager[ServerLayout.CleanContext(32548)] = 215;
            firstManager[ServerLayout.CleanContext(33808)] = 216;
            firstManager[ServerLayout.CleanContext(33753)] = 217;
            firstManager[ServerLayout.CleanContext(33766)] = 218;
            firstManager[ServerLayout.CleanContext(33789)] = 219;
            firstManager[ServerLayout.CleanContext(33821)] = 220;
            firstManager[ServerLayout.CleanContext(32773)] = 221;
            // Last entry of firstManager, value 222. Unlike fontInstance, no 223 entry follows, so
            // a lookup in firstManager of the string from argument 32855 finds no key, while
            // fontInstance holds it under 223.
            firstManager[ServerLayout.CleanContext(33834)] = 222;
        }
    }
}
