/*
 * Builds two static string-to-integer lookup maps, optionsAvailable and currentData. Each map gets
 * 223 keyed writes: the keys are the strings PageTable.ListMemory returns for fixed integer
 * arguments, and the values run from 0 to 222 in write order. UncheckTemplate fills
 * optionsAvailable and CopyDockingPane fills currentData, writing the same argument and value
 * pairs in the same order, so after both have run the two maps hold equal contents but are
 * separate objects. Each call assigns a new map to its field, so calling a method again rebuilds
 * that map from scratch. Where an argument repeats, the later write wins, so some values in 0 to
 * 222 end up held by no key.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Android {
    partial class DiskLayout : WindowCollection {
        /// <summary>
        /// Creates a fresh map in optionsAvailable and fills it by indexer assignment, one write
        /// per line, where each value is the zero-based position of the write. The Dictionary
        /// indexer setter replaces the value of an existing key instead of throwing, so a repeated
        /// key simply takes its later value. If ListMemory returned null for any argument, the
        /// setter would throw ArgumentNullException, and optionsAvailable would keep only the
        /// entries written before that point.
        /// </summary>
        static void UncheckTemplate (){
            // The field points at this new, empty map from here on, before any entry exists, so
            // code that reads optionsAvailable while this method runs sees a partly filled map;
            // read it only after the method returns. A map built by an earlier call stays intact
            // for anyone still holding a reference to it, because it is replaced, not cleared.
            optionsAvailable = new Dictionary<string, int> ();
            // Keys use the default string comparer of Dictionary, so lookups are ordinal and
            // case-sensitive, and a caller must pass exactly the string ListMemory produced.
            // Reading an absent key with the indexer throws KeyNotFoundException, while
            // TryGetValue returns false and leaves the out value at 0. That 0 is also the value
            // stored for this first key, so a 0 alone does not show whether the lookup succeeded.
            optionsAvailable[PageTable.ListMemory(30922)] = 0;
            optionsAvailable[PageTable.ListMemory(30933)] = 1;
            optionsAvailable[PageTable.ListMemory(30946)] = 2;
            optionsAvailable[PageTable.ListMemory(30963)] = 3;
            optionsAvailable[PageTable.ListMemory(30984)] = 4;
            optionsAvailable[PageTable.ListMemory(30997)] = 5;
            optionsAvailable[PageTable.ListMemory(31012)] = 6;
            // Arguments do not rise with the value. This write uses 31807 for value 7, placed
            // between 31012 for 6 and 31052 for 8, so each value is fixed by write order alone,
            // not by the size of its argument.
            optionsAvailable[PageTable.ListMemory(31807)] = 7;
            optionsAvailable[PageTable.ListMemory(31052)] = 8;
            optionsAvailable[PageTable.ListMemory(31071)] = 9;
            optionsAvailable[PageTable.ListMemory(31092)] = 10;
            optionsAvailable[PageTable.ListMemory(31109)] = 11;
            optionsAvailable[PageTable.ListMemory(31118)] = 12;
            // The argument 31129 appears again further down with value 140. As long as ListMemory
            // returns equal strings for equal arguments, this 13 is overwritten, and after the
            // method returns no key maps to 13.
            optionsAvailable[PageTable.ListMemory(31129)] = 13;
            optionsAvailable[PageTable.ListMemory(31142)] = 14;
            optionsAvailable[PageTable.ListMemory(31155)] = 15;
            optionsAvailable[PageTable.ListMemory(31166)] = 16;
            optionsAvailable[PageTable.ListMemory(31175)] = 17;
            optionsAvailable[PageTable.ListMemory(31182)] = 18;
            optionsAvailable[PageTable.ListMemory(31189)] = 19;
            optionsAvailable[PageTable.ListMemory(31200)] = 20;
            optionsAvailable[PageTable.ListMemory(31209)] = 21;
            optionsAvailable[PageTable.ListMemory(31218)] = 22;
            optionsAvailable[PageTable.ListMemory(31225)] = 23;
            optionsAvailable[PageTable.ListMemory(31236)] = 24;
            optionsAvailable[PageTable.ListMemory(31247)] = 25;
            optionsAvailable[PageTable.ListMemory(31256)] = 26;
            optionsAvailable[PageTable.ListMemory(31267)] = 27;
            optionsAvailable[PageTable.ListMemory(31286)] = 28;
            optionsAvailable[PageTable.ListMemory(31295)] = 29;
            optionsAvailable[PageTable.ListMemory(31306)] = 30;
            optionsAvailable[PageTable.ListMemory(31321)] = 31;
            optionsAvailable[PageTable.ListMemory(31338)] = 32;
            optionsAvailable[PageTable.ListMemory(31343)] = 33;
            optionsAvailable[PageTable.ListMemory(31346)] = 34;
            optionsAvailable[PageTable.ListMemory(31349)] = 35;
            optionsAvailable[PageTable.ListMemory(31352)] = 36;
            optionsAvailable[PageTable.ListMemory(31355)] = 37;
            optionsAvailable[PageTable.ListMemory(31358)] = 38;
            optionsAvailable[PageTable.ListMemory(31361)] = 39;
            // The small argument 166 sits among arguments above 31000, yet it still takes value 40
            // purely by position, just as 163 takes 54 further on.
            optionsAvailable[PageTable.ListMemory(166)] = 40;
            optionsAvailable[PageTable.ListMemory(31364)] = 41;
            optionsAvailable[PageTable.ListMemory(31367)] = 42;
            optionsAvailable[PageTable.ListMemory(31370)] = 43;
            optionsAvailable[PageTable.ListMemory(31373)] = 44;
            optionsAvailable[PageTable.ListMemory(31376)] = 45;
            optionsAvailable[PageTable.ListMemory(31379)] = 46;
            optionsAvailable[PageTable.ListMemory(31382)] = 47;
            optionsAvailable[PageTable.ListMemory(31385)] = 48;
            optionsAvailable[PageTable.ListMemory(31388)] = 49;
            optionsAvailable[PageTable.ListMemory(31391)] = 50;
            optionsAvailable[PageTable.ListMemory(31394)] = 51;
            optionsAvailable[PageTable.ListMemory(31397)] = 52;
            optionsAvailable[PageTable.ListMemory(31400)] = 53;
            // Like 166 above, 163 gets its value, 54, only from its place in the sequence; nothing
            // here ties the value to the argument.
            optionsAvailable[PageTable.ListMemory(163)] = 54;
            optionsAvailable[PageTable.ListMemory(31403)] = 55;
            optionsAvailable[PageTable.ListMemory(31406)] = 56;
            optionsAvailable[PageTable.ListMemory(31409)] = 57;
            optionsAvailable[PageTable.ListMemory(31412)] = 58;
            optionsAvailable[PageTable.ListMemory(31415)] = 59;
            optionsAvailable[PageTable.ListMemory(31438)] = 60;
            optionsAvailable[PageTable.ListMemory(31457)] = 61;
            optionsAvailable[PageTable.ListMemory(31482)] = 62;
            optionsAvailable[PageTable.ListMemory(31505)] = 63;
            // 32229 breaks the run of arguments that step by three from 31545 onward, but the
            // value still advances by one to 64, showing again that only the order of writes sets
            // the numbers.
            optionsAvailable[PageTable.ListMemory(32229)] = 64;
            optionsAvailable[PageTable.ListMemory(31545)] = 65;
            optionsAvailable[PageTable.ListMemory(31548)] = 66;
            optionsAvailable[PageTable.ListMemory(31551)] = 67;
            optionsAvailable[PageTable.ListMemory(31554)] = 68;
            optionsAvailable[PageTable.ListMemory(31557)] = 69;
            optionsAvailable[PageTable.ListMemory(31560)] = 70;
            optionsAvailable[PageTable.ListMemory(31563)] = 71;
            optionsAvailable[PageTable.ListMemory(31566)] = 72;
            optionsAvailable[PageTable.ListMemory(31569)] = 73;
            optionsAvailable[PageTable.ListMemory(31572)] = 74;
            optionsAvailable[PageTable.ListMemory(31575)] = 75;
            optionsAvailable[PageTable.ListMemory(31578)] = 76;
            optionsAvailable[PageTable.ListMemory(31581)] = 77;
            optionsAvailable[PageTable.ListMemory(31584)] = 78;
            optionsAvailable[PageTable.ListMemory(31587)] = 79;
            optionsAvailable[PageTable.ListMemory(31590)] = 80;
            optionsAvailable[PageTable.ListMemory(31593)] = 81;
            optionsAvailable[PageTable.ListMemory(31596)] = 82;
            optionsAvailable[PageTable.ListMemory(31599)] = 83;
            optionsAvailable[PageTable.ListMemory(31602)] = 84;
            optionsAvailable[PageTable.ListMemory(31605)] = 85;
            optionsAvailable[PageTable.ListMemory(31608)] = 86;
            optionsAvailable[PageTable.ListMemory(31611)] = 87;
            optionsAvailable[PageTable.ListMemory(31614)] = 88;
            optionsAvailable[PageTable.ListMemory(31617)] = 89;
            optionsAvailable[PageTable.ListMemory(31620)] = 90;
            optionsAvailable[PageTable.ListMemory(31623)] = 91;
            optionsAvailable[PageTable.ListMemory(31642)] = 92;
            optionsAvailable[PageTable.ListMemory(31649)] = 93;
            optionsAvailable[PageTable.ListMemory(31670)] = 94;
            // First of seven writes with the argument 32041, which carry values 95, 97, 109, 111,
            // 112, 117 and finally 125. Each later write replaces the one before, so the key ends
            // at 125, and none of the other six values belongs to any key once the method returns.
            optionsAvailable[PageTable.ListMemory(32041)] = 95;
            // 38015 is the largest argument in the list, but its value, 96, is simply the next
            // position after 95.
            optionsAvailable[PageTable.ListMemory(38015)] = 96;
            // Second write for 32041, which replaces 95 with 97. Indexer assignment touches only
            // this one key, so every other entry is left as it was.
            optionsAvailable[PageTable.ListMemory(32041)] = 97;
            optionsAvailable[PageTable.ListMemory(32054)] = 98;
            optionsAvailable[PageTable.ListMemory(31762)] = 99;
            optionsAvailable[PageTable.ListMemory(32083)] = 100;
            optionsAvailable[PageTable.ListMemory(32164)] = 101;
            optionsAvailable[PageTable.ListMemory(31961)] = 102;
            optionsAvailable[PageTable.ListMemory(31974)] = 103;
            optionsAvailable[PageTable.ListMemory(32251)] = 104;
            optionsAvailable[PageTable.ListMemory(32181)] = 105;
            optionsAvailable[PageTable.ListMemory(33275)] = 106;
            optionsAvailable[PageTable.ListMemory(31882)] = 107;
            optionsAvailable[PageTable.ListMemory(32483)] = 108;
            optionsAvailable[PageTable.ListMemory(32041)] = 109;
            optionsAvailable[PageTable.ListMemory(33388)] = 110;
            optionsAvailable[PageTable.ListMemory(32041)] = 111;
            // Two writes in a row for 32041, 111 and then 112, leave the map as if only the second
            // had run; the key still moves on to 117 and then 125 below.
            optionsAvailable[PageTable.ListMemory(32041)] = 112;
            optionsAvailable[PageTable.ListMemory(31526)] = 113;
            // 31031 is far lower than its neighbours, yet it takes 114 by position, like every
            // other write.
            optionsAvailable[PageTable.ListMemory(31031)] = 114;
            optionsAvailable[PageTable.ListMemory(31830)] = 115;
            optionsAvailable[PageTable.ListMemory(32108)] = 116;
            optionsAvailable[PageTable.ListMemory(32041)] = 117;
            optionsAvailable[PageTable.ListMemory(31948)] = 118;
            optionsAvailable[PageTable.ListMemory(32416)] = 119;
            optionsAvailable[PageTable.ListMemory(32272)] = 120;
            optionsAvailable[PageTable.ListMemory(32636)] = 121;
            optionsAvailable[PageTable.ListMemory(33740)] = 122;
            optionsAvailable[PageTable.ListMemory(31909)] = 123;
            optionsAvailable[PageTable.ListMemory(32561)] = 124;
            // Last write for 32041, so its final value is 125. The seven writes for 32041 count as
            // one entry, and 31129 also appears twice, so if ListMemory gives equal strings for
            // equal arguments, the 223 writes leave at most 216 entries. The surviving values skip
            // 13, 95, 97, 109, 111, 112 and 117.
            optionsAvailable[PageTable.ListMemory(32041)] = 125;
            optionsAvailable[PageTable.ListMemory(33853)] = 126;
            optionsAvailable[PageTable.ListMemory(33369)] = 127;
            optionsAvailable[PageTable.ListMemory(31691)] = 128;
            optionsAvailable[PageTable.ListMemory(31712)] = 129;
            optionsAvailable[PageTable.ListMemory(31721)] = 130;
            optionsAvailable[PageTable.ListMemory(31790)] = 131;
            optionsAvailable[PageTable.ListMemory(31755)] = 132;
            optionsAvailable[PageTable.ListMemory(32741)] = 133;
            optionsAvailable[PageTable.ListMemory(31775)] = 134;
            optionsAvailable[PageTable.ListMemory(32326)] = 135;
            optionsAvailable[PageTable.ListMemory(32917)] = 136;
            optionsAvailable[PageTable.ListMemory(32434)] = 137;
            optionsAvailable[PageTable.ListMemory(31855)] = 138;
            optionsAvailable[PageTable.ListMemory(32610)] = 139;
            // Second write for 31129, which replaces the 13 set near the start, so lookups of this
            // key return 140.
            optionsAvailable[PageTable.ListMemory(31129)] = 140;
            optionsAvailable[PageTable.ListMemory(32834)] = 141;
            optionsAvailable[PageTable.ListMemory(32283)] = 142;
            optionsAvailable[PageTable.ListMemory(32760)] = 143;
            optionsAvailable[PageTable.ListMemory(32677)] = 144;
            optionsAvailable[PageTable.ListMemory(32811)] = 145;
            optionsAvailable[PageTable.ListMemory(32890)] = 146;
            optionsAvailable[PageTable.ListMemory(32240)] = 147;
            optionsAvailable[PageTable.ListMemory(32631)] = 148;
            optionsAvailable[PageTable.ListMemory(32022)] = 149;
            optionsAvailable[PageTable.ListMemory(31993)] = 150;
            optionsAvailable[PageTable.ListMemory(32352)] = 151;
            optionsAvailable[PageTable.ListMemory(32587)] = 152;
            optionsAvailable[PageTable.ListMemory(32488)] = 153;
            optionsAvailable[PageTable.ListMemory(32135)] = 154;
            optionsAvailable[PageTable.ListMemory(32707)] = 155;
            optionsAvailable[PageTable.ListMemory(32662)] = 156;
            optionsAvailable[PageTable.ListMemory(32784)] = 157;
            optionsAvailable[PageTable.ListMemory(32204)] = 158;
            optionsAvailable[PageTable.ListMemory(32991)] = 159;
            optionsAvailable[PageTable.ListMemory(32936)] = 160;
            optionsAvailable[PageTable.ListMemory(32949)] = 161;
            optionsAvailable[PageTable.ListMemory(33015)] = 162;
            optionsAvailable[PageTable.ListMemory(32972)] = 163;
            optionsAvailable[PageTable.ListMemory(33004)] = 164;
            optionsAvailable[PageTable.ListMemory(32429)] = 165;
            optionsAvailable[PageTable.ListMemory(33028)] = 166;
            optionsAvailable[PageTable.ListMemory(33100)] = 167;
            optionsAvailable[PageTable.ListMemory(33045)] = 168;
            optionsAvailable[PageTable.ListMemory(33058)] = 169;
            optionsAvailable[PageTable.ListMemory(33081)] = 170;
            optionsAvailable[PageTable.ListMemory(33168)] = 171;
            optionsAvailable[PageTable.ListMemory(33113)] = 172;
            optionsAvailable[PageTable.ListMemory(33126)] = 173;
            optionsAvailable[PageTable.ListMemory(33149)] = 174;
            optionsAvailable[PageTable.ListMemory(32655)] = 175;
            optionsAvailable[PageTable.ListMemory(33181)] = 176;
            optionsAvailable[PageTable.ListMemory(33249)] = 177;
            optionsAvailable[PageTable.ListMemory(33194)] = 178;
            optionsAvailable[PageTable.ListMemory(33207)] = 179;
            optionsAvailable[PageTable.ListMemory(33262)] = 180;
            optionsAvailable[PageTable.ListMemory(33230)] = 181;
            optionsAvailable[PageTable.ListMemory(32873)] = 182;
            optionsAvailable[PageTable.ListMemory(32470)] = 183;
            optionsAvailable[PageTable.ListMemory(33343)] = 184;
            optionsAvailable[PageTable.ListMemory(33288)] = 185;
            optionsAvailable[PageTable.ListMemory(33301)] = 186;
            optionsAvailable[PageTable.ListMemory(33324)] = 187;
            optionsAvailable[PageTable.ListMemory(33356)] = 188;
            optionsAvailable[PageTable.ListMemory(32696)] = 189;
            optionsAvailable[PageTable.ListMemory(32566)] = 190;
            optionsAvailable[PageTable.ListMemory(33456)] = 191;
            optionsAvailable[PageTable.ListMemory(33401)] = 192;
            optionsAvailable[PageTable.ListMemory(33414)] = 193;
            optionsAvailable[PageTable.ListMemory(33480)] = 194;
            optionsAvailable[PageTable.ListMemory(33437)] = 195;
            optionsAvailable[PageTable.ListMemory(33469)] = 196;
            optionsAvailable[PageTable.ListMemory(32513)] = 197;
            optionsAvailable[PageTable.ListMemory(33493)] = 198;
            optionsAvailable[PageTable.ListMemory(33565)] = 199;
            optionsAvailable[PageTable.ListMemory(33510)] = 200;
            optionsAvailable[PageTable.ListMemory(33523)] = 201;
            optionsAvailable[PageTable.ListMemory(33546)] = 202;
            optionsAvailable[PageTable.ListMemory(33633)] = 203;
            optionsAvailable[PageTable.ListMemory(33578)] = 204;
            optionsAvailable[PageTable.ListMemory(33591)] = 205;
            optionsAvailable[PageTable.ListMemory(33614)] = 206;
            optionsAvailable[PageTable.ListMemory(32866)] = 207;
            optionsAvailable[PageTable.ListMemory(33646)] = 208;
            optionsAvailable[PageTable.ListMemory(33714)] = 209;
            optionsAvailable[PageTable.ListMemory(33659)] = 210;
            optionsAvailable[PageTable.ListMemory(33672)] = 211;
            optionsAvailable[PageTable.ListMemory(33727)] = 212;
            optionsAvailable[PageTable.ListMemory(33695)] = 213;
            optionsAvailable[PageTable.ListMemory(32728)] = 214;
            optionsAvailable[PageTable.ListMemory(32548)] = 215;
            optionsAvailable[PageTable.ListMemory(33808)] = 216;
            optionsAvailable[PageTable.ListMemory(33753)] = 217;
            optionsAvailable[PageTable.ListMemory(33766)] = 218;
            optionsAvailable[PageTable.ListMemory(33789)] = 219;
            optionsAvailable[PageTable.ListMemory(33821)] = 220;
            optionsAvailable[PageTable.ListMemory(32773)] = 221;
            // Last write: 222 is the largest value, so every stored value lies in 0 to 222. The
            // map's count is the number of distinct keys, not 223. By this point ListMemory has
            // been called 223 times, and nothing here keeps its results for reuse, so each rebuild
            // makes every call again.
            optionsAvailable[PageTable.ListMemory(33834)] = 222;
        }
        /// <summary>
        /// Builds currentData with the same argument and value pairs, in the same order, that
        /// UncheckTemplate uses for optionsAvailable, so the repeated 31129 and 32041 keys end at
        /// 140 and 125 here too. The two maps are separate objects, so a change made through one
        /// field after both methods run is not seen through the other. Calling only this method
        /// leaves optionsAvailable as it was, and the reverse holds for UncheckTemplate.
        /// </summary>
        static void CopyDockingPane (){
            // As in UncheckTemplate, the new empty map is published before it is filled. A null
            // key from ListMemory would throw ArgumentNullException partway through and leave
            // currentData holding only the entries written so far.
            currentData = new Dictionary<string, int> ();
            // Example lookup after the method returns: the key from ListMemory(30922) maps to 0
            // and the key from ListMemory(33834) maps to 222, matching their first and last places
            // in the write order.
            currentData[PageTable.ListMemory(30922)] = 0;
            currentData[PageTable.ListMemory(30933)] = 1;
            currentData[PageTable.ListMemory(30946)] = 2;
            currentData[PageTable.ListMemory(30963)] = 3;
            currentData[PageTable.ListMemory(30984)] = 4;
            currentData[PageTable.ListMemory(30997)] = 5;
            currentData[PageTable.ListMemory(31012)] = 6;
            currentData[PageTable.ListMemory(31807)] = 7;
            currentData[PageTable.ListMemory(31052)] = 8;
            currentData[PageTable.ListMemory(31071)] = 9;
            currentData[PageTable.ListMemory(31092)] = 10;
            currentData[PageTable.ListMemory(31109)] = 11;
            currentData[PageTable.ListMemory(31118)] = 12;
            // First write for 31129; it is overwritten further down by 140, so after the method
            // returns no key in currentData maps to 13.
            currentData[PageTable.ListMemory(31129)] = 13;
            currentData[PageTable.ListMemory(31142)] = 14;
            currentData[PageTable.ListMemory(31155)] = 15;
            currentData[PageTable.ListMemory(31166)] = 16;
            currentData[PageTable.ListMemory(31175)] = 17;
            currentData[PageTable.ListMemory(31182)] = 18;
            currentData[PageTable.ListMemory(31189)] = 19;
            currentData[PageTable.ListMemory(31200)] = 20;
            currentData[PageTable.ListMemory(31209)] = 21;
            currentData[PageTable.ListMemory(31218)] = 22;
            currentData[PageTable.ListMemory(31225)] = 23;
            currentData[PageTable.ListMemory(31236)] = 24;
            currentData[PageTable.ListMemory(31247)] = 25;
            currentData[PageTable.ListMemory(31256)] = 26;
            currentData[PageTable.ListMemory(31267)] = 27;
            currentData[PageTable.ListMemory(31286)] = 28;
            currentData[PageTable.ListMemory(31295)] = 29;
            currentData[PageTable.ListMemory(31306)] = 30;
            currentData[PageTable.ListMemory(31321)] = 31;
            currentData[PageTable.ListMemory(31338)] = 32;
            currentData[PageTable.ListMemory(31343)] = 33;
            currentData[PageTable.ListMemory(31346)] = 34;
            currentData[PageTable.ListMemory(31349)] = 35;
            currentData[PageTable.ListMemory(31352)] = 36;
            currentData[PageTable.ListMemory(31355)] = 37;
            currentData[PageTable.ListMemory(31358)] = 38;
            currentData[PageTable.ListMemory(31361)] = 39;
            // As in the other map, the small arguments 166 here and 163 below take their values,
            // 40 and 54, only from their places in the order.
            currentData[PageTable.ListMemory(166)] = 40;
            currentData[PageTable.ListMemory(31364)] = 41;
            currentData[PageTable.ListMemory(31367)] = 42;
            currentData[PageTable.ListMemory(31370)] = 43;
            currentData[PageTable.ListMemory(31373)] = 44;
            currentData[PageTable.ListMemory(31376)] = 45;
            currentData[PageTable.ListMemory(31379)] = 46;
            currentData[PageTable.ListMemory(31382)] = 47;
            currentData[PageTable.ListMemory(31385)] = 48;
            currentData[PageTable.ListMemory(31388)] = 49;
            currentData[PageTable.ListMemory(31391)] = 50;
            currentData[PageTable.ListMemory(31394)] = 51;
            currentData[PageTable.ListMemory(31397)] = 52;
            currentData[PageTable.ListMemory(31400)] = 53;
            currentData[PageTable.ListMemory(163)] = 54;
            currentData[PageTable.ListMemory(31403)] = 55;
            currentData[PageTable.ListMemory(31406)] = 56;
            currentData[PageTable.ListMemory(31409)] = 57;
            currentData[PageTable.ListMemory(31412)] = 58;
            currentData[PageTable.ListMemory(31415)] = 59;
            currentData[PageTable.ListMemory(31438)] = 60;
            currentData[PageTable.ListMemory(31457)] = 61;
            currentData[PageTable.ListMemory(31482)] = 62;
            currentData[PageTable.ListMemory(31505)] = 63;
            currentData[PageTable.ListMemory(32229)] = 64;
            currentData[PageTable.ListMemory(31545)] = 65;
            currentData[PageTable.ListMemory(31548)] = 66;
            currentData[PageTable.ListMemory(31551)] = 67;
            currentData[PageTable.ListMemory(31554)] = 68;
            currentData[PageTable.ListMemory(31557)] = 69;
            currentData[PageTable.ListMemory(31560)] = 70;
            currentData[PageTable.ListMemory(31563)] = 71;
            currentData[PageTable.ListMemory(31566)] = 72;
            currentData[PageTable.ListMemory(31569)] = 73;
            currentData[PageTable.ListMemory(31572)] = 74;
            currentData[PageTable.ListMemory(31575)] = 75;
            currentData[PageTable.ListMemory(31578)] = 76;
            currentData[PageTable.ListMemory(31581)] = 77;
            currentData[PageTable.ListMemory(31584)] = 78;
            currentData[PageTable.ListMemory(31587)] = 79;
            currentData[PageTable.ListMemory(31590)] = 80;
            currentData[PageTable.ListMemory(31593)] = 81;
            currentData[PageTable.ListMemory(31596)] = 82;
            currentData[PageTable.ListMemory(31599)] = 83;
            currentData[PageTable.ListMemory(31602)] = 84;
            currentData[PageTable.ListMemory(31605)] = 85;
            currentData[PageTable.ListMemory(31608)] = 86;
            currentData[PageTable.ListMemory(31611)] = 87;
            currentData[PageTable.ListMemory(31614)] = 88;
            currentData[PageTable.ListMemory(31617)] = 89;
            currentData[PageTable.ListMemory(31620)] = 90;
            currentData[PageTable.ListMemory(31623)] = 91;
            currentData[PageTable.ListMemory(31642)] = 92;
            currentData[PageTable.ListMemory(31649)] = 93;
            currentData[PageTable.ListMemory(31670)] = 94;
            // The same seven-write sequence for 32041 as in UncheckTemplate begins here, and only
            // the last write, with 125, survives.
            currentData[PageTable.ListMemory(32041)] = 95;
            currentData[PageTable.ListMemory(38015)] = 96;
            // Replaces 95 with 97 for the 32041 key and leaves every other entry untouched.
            currentData[PageTable.ListMemory(32041)] = 97;
            currentData[PageTable.ListMemory(32054)] = 98;
            currentData[PageTable.ListMemory(31762)] = 99;
            currentData[PageTable.ListMemory(32083)] = 100;
            currentData[PageTable.ListMemory(32164)] = 101;
            currentData[PageTable.ListMemory(31961)] = 102;
            currentData[PageTable.ListMemory(31974)] = 103;
            currentData[PageTable.ListMemory(32251)] = 104;
            currentData[PageTable.ListMemory(32181)] = 105;
            currentData[PageTable.ListMemory(33275)] = 106;
            currentData[PageTable.ListMemory(31882)] = 107;
            currentData[PageTable.ListMemory(32483)] = 108;
            currentData[PageTable.ListMemory(32041)] = 109;
            currentData[PageTable.ListMemory(33388)] = 110;
            currentData[PageTable.ListMemory(32041)] = 111;
            // The third and fourth 32041 writes in a row here, 111 then 112, act as if only 112
            // had been written.
            currentData[PageTable.ListMemory(32041)] = 112;
            currentData[PageTable.ListMemory(31526)] = 113;
            currentData[PageTable.ListMemory(31031)] = 114;
            currentData[PageTable.ListMemory(31830)] = 115;
            currentData[PageTable.ListMemory(32108)] = 116;
            currentData[PageTable.ListMemory(32041)] = 117;
            currentData[PageTable.ListMemory(31948)] = 118;
            currentData[PageTable.ListMemory(32416)] = 119;
            currentData[PageTable.ListMemory(32272)] = 120;
            currentData[PageTable.ListMemory(32636)] = 121;
            currentData[PageTable.ListMemory(33740)] = 122;
            currentData[PageTable.ListMemory(31909)] = 123;
            currentData[PageTable.ListMemory(32561)] = 124;
            // Final write for 32041, so currentData ends with this key mapped to 125.
            currentData[PageTable.ListMemory(32041)] = 125;
            currentData[PageTable.ListMemory(33853)] = 126;
            currentData[PageTable.ListMemory(33369)] = 127;
            currentData[PageTable.ListMemory(31691)] = 128;
            currentData[PageTable.ListMemory(31712)] = 129;
            currentData[PageTable.ListMemory(31721)] = 130;
            currentData[PageTable.ListMemory(31790)] = 131;
            currentData[PageTable.ListMemory(31755)] = 132;
            currentData[PageTable.ListMemory(32741)] = 133;
            currentData[PageTable.ListMemory(31775)] = 134;
            currentData[PageTable.ListMemory(32326)] = 135;
            currentData[PageTable.ListMemory(32917)] = 136;
            currentData[PageTable.ListMemory(32434)] = 137;
            currentData[PageTable.ListMemory(31855)] = 138;
            currentData[PageTable.ListMemory(32610)] = 139;
            // Replaces 13 with 140 for the 31129 key, so lookups of it return 140.
            currentData[PageTable.ListMemory(31129)] = 140;
            currentData[PageTable.ListMemory(32834)] = 141;
            currentData[PageTable.ListMemory(32283)] = 142;
            currentData[PageTable.ListMemory(32760)] = 143;
            currentData[PageTable.ListMemory(32677)] = 144;
            currentData[PageTable.ListMemory(32811)] = 145;
            currentData[PageTable.ListMemory(32890)] = 146;
            currentData[PageTable.ListMemory(32240)] = 147;
            currentData[PageTable.ListMemory(32631)] = 148;
            currentData[PageTable.ListMemory(32022)] = 149;
            currentData[PageTable.ListMemory(31993)] = 150;
            currentData[PageTable.ListMemory(32352)] = 151;
            currentData[PageTable.ListMemory(32587)] = 152;
            currentData[PageTable.ListMemory(32488)] = 153;
            currentData[PageTable.ListMemory(32135)] = 154;
            currentData[PageTable.ListMemory(32707)] = 155;
            currentData[PageTable.ListMemory(32662)] = 156;
            currentData[PageTable.ListMemory(32784)] = 157;
            currentData[PageTable.ListMemory(32204)] = 158;
            currentData[PageTable.ListMemory(32991)] = 159;
            currentData[PageTable.ListMemory(32936)] = 160;
            currentData[PageTable.ListMemory(32949)] = 161;
            currentData[PageTable.ListMemory(33015)] = 162;
            currentData[PageTable.ListMemory(32972)] = 163;
            currentData[PageTable.ListMemory(33004)] = 164;
            currentData[PageTable.ListMemory(32429)] = 165;
            currentData[PageTable.ListMemory(33028)] = 166;
            currentData[PageTable.ListMemory(33100)] = 167;
            currentData[PageTable.ListMemory(33045)] = 168;
            currentData[PageTable.ListMemory(33058)] = 169;
            currentData[PageTable.ListMemory(33081)] = 170;
            currentData[PageTable.ListMemory(33168)] = 171;
            currentData[PageTable.ListMemory(33113)] = 172;
            currentData[PageTable.ListMemory(33126)] = 173;
            currentData[PageTable.ListMemory(33149)] = 174;
            currentData[PageTable.ListMemory(32655)] = 175;
            currentData[PageTable.ListMemory(33181)] = 176;
            currentData[PageTable.ListMemory(33249)] = 177;
            currentData[PageTable.ListMemory(33194)] = 178;
            currentData[PageTable.ListMemory(33207)] = 179;
            currentData[PageTable.ListMemory(33262)] = 180;
            currentData[PageTable.ListMemory(33230)] = 181;
            currentData[PageTable.ListMemory(32873)] = 182;
            currentData[PageTable.ListMemory(32470)] = 183;
            currentData[PageTable.ListMemory(33343)] = 184;
            currentData[PageTable.ListMemory(33288)] = 185;
            currentData[PageTable.ListMemory(33301)] = 186;
            currentData[PageTable.ListMemory(33324)] = 187;
            currentData[PageTable.ListMemory(33356)] = 188;
            currentData[PageTable.ListMemory(32696)] = 189;
            currentData[PageTable.ListMemory(32566)] = 190;
            currentData[PageTable.ListMemory(33456)] = 191;
            currentData[PageTable.ListMemory(33401)] = 192;
            currentData[PageTable.ListMemory(33414)] = 193;
            currentData[PageTable.ListMemory(33480)] = 194;
            currentData[PageTable.ListMemory(33437)] = 195;
            currentData[PageTable.ListMemory(33469)] = 196;
            currentData[PageTable.ListMemory(32513)] = 197;
            currentData[PageTable.ListMemory(33493)] = 198;
            currentData[PageTable.ListMemory(33565)] = 199;
            currentData[PageTable.ListMemory(33510)] = 200;
            currentData[PageTable.ListMemory(33523)] = 201;
            currentData[PageTable.ListMemory(33546)] = 202;
            currentData[PageTable.ListMemory(33633)] = 203;
            currentData[PageTable.ListMemory(33578)] = 204;
            currentData[PageTable.ListMemory(33591)] = 205;
            currentData[PageTable.ListMemory(33614)] = 206;
            currentData[PageTable.ListMemory(32866)] = 207;
            currentData[PageTable.ListMemory(33646)] = 208;
            currentData[PageTable.ListMemory(33714)] = 209;
            currentData[PageTable.ListMemory(33659)] = 210;
            currentData[PageTable.ListMemory(33672)] = 211;
            currentData[PageTable.ListMemory(33727)] = 212;
            currentData[PageTable.ListMemory(33695)] = 213;
            currentData[PageTable.ListMemory(32728)] = 214;
            currentData[PageTable.ListMemory(32548)] = 215;
            currentData[PageTable.ListMemory(33808)] = 216;
            currentData[PageTable.ListMemory(33753)] = 217;
            currentData[PageTable.ListMemory(33766)] = 218;
            currentData[PageTable.ListMemory(33789)] = 219;
            currentData[PageTable.ListMemory(33821)] = 220;
            currentData[PageTable.ListMemory(32773)] = 221;
            // Last write. If both methods have run and ListMemory returned the same strings on
            // both calls, currentData and optionsAvailable now hold the same keys with the same
            // values.
            currentData[PageTable.ListMemory(33834)] = 222;
        }
    }
}
