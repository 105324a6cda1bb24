/*
 * Fills a shared lookup table that maps strings to integer indexes, and gives each new PageTree
 * two fixed starting values. The table is built by one private static method. It creates a new
 * Dictionary, stores it in the static field rootNames, and then adds one entry per call to
 * WindowQueue.ExitOptions. The values count up from 0 to 222 in line order. Because rootNames is
 * static, every PageTree instance and every other part of this partial class sees the same table,
 * and calling the builder again swaps in a fresh one. The constructor does not call the builder,
 * so creating an instance leaves the table as it was.
 */
using System.Collections.Generic;
using CoreGraphics;
namespace MivaFen.Render.Xamarin.iOS
{
    internal partial class PageTree : AddinLoader
    {
        /// <summary>
        /// Internal, so only code in this assembly can create a PageTree. The parameterless
        /// AddinLoader constructor runs before this body, so if it sets either of these members,
        /// the values here replace what it set.
        /// </summary>
        internal PageTree()
        {
            // Both values are fixed literals, with 2048 being eight times 256. Nothing in this
            // file reads either one after it is set, so their meaning depends on the code that
            // uses these members.
            currentCancel = 2048;
            CloneConfig = 256;
        }
        /// <summary>
        /// Private and static, so only PageTree code can call it and it needs no instance. It reads
        /// no instance state and takes no arguments, so every call produces the same sequence of
        /// assignments. Each call allocates a new dictionary and overwrites rootNames. Entries
        /// added to the previous table are dropped, and any caller still holding the old reference
        /// keeps the old object.
        /// </summary>
        private static void CheckIcon()
        {
            // The new dictionary goes into the field before any entry is added. If an ExitOptions
            // call throws partway, rootNames is left with a partly filled table, not the previous
            // one. The default string comparer is used, so keys match only by exact,
            // case-sensitive ordinal equality.
            rootNames = new Dictionary<string, int>();
            // Each line stores the string returned for one integer argument as a key and a fixed
            // index as its value. The indexer adds or overwrites, so a repeated key never throws
            // the way Add would. A null key would throw ArgumentNullException and stop the rest of
            // the fill.
            rootNames[WindowQueue.ExitOptions(30922)] = 0;
            rootNames[WindowQueue.ExitOptions(30933)] = 1;
            rootNames[WindowQueue.ExitOptions(30946)] = 2;
            rootNames[WindowQueue.ExitOptions(30963)] = 3;
            rootNames[WindowQueue.ExitOptions(30984)] = 4;
            rootNames[WindowQueue.ExitOptions(30997)] = 5;
            rootNames[WindowQueue.ExitOptions(31012)] = 6;
            rootNames[WindowQueue.ExitOptions(31807)] = 7;
            rootNames[WindowQueue.ExitOptions(31052)] = 8;
            rootNames[WindowQueue.ExitOptions(31071)] = 9;
            rootNames[WindowQueue.ExitOptions(31092)] = 10;
            rootNames[WindowQueue.ExitOptions(31109)] = 11;
            rootNames[WindowQueue.ExitOptions(31118)] = 12;
            // Argument 31129 is passed again later, for index 140. If ExitOptions returns equal
            // strings for equal arguments, that later line overwrites this one and a lookup yields
            // 140 rather than 13.
            rootNames[WindowQueue.ExitOptions(31129)] = 13;
            rootNames[WindowQueue.ExitOptions(31142)] = 14;
            rootNames[WindowQueue.ExitOptions(31155)] = 15;
            rootNames[WindowQueue.ExitOptions(31166)] = 16;
            rootNames[WindowQueue.ExitOptions(31175)] = 17;
            rootNames[WindowQueue.ExitOptions(31182)] = 18;
            rootNames[WindowQueue.ExitOptions(31189)] = 19;
            rootNames[WindowQueue.ExitOptions(31200)] = 20;
            rootNames[WindowQueue.ExitOptions(31209)] = 21;
            rootNames[WindowQueue.ExitOptions(31218)] = 22;
            rootNames[WindowQueue.ExitOptions(31225)] = 23;
            rootNames[WindowQueue.ExitOptions(31236)] = 24;
            rootNames[WindowQueue.ExitOptions(31247)] = 25;
            rootNames[WindowQueue.ExitOptions(31256)] = 26;
            rootNames[WindowQueue.ExitOptions(31267)] = 27;
            rootNames[WindowQueue.ExitOptions(31286)] = 28;
            rootNames[WindowQueue.ExitOptions(31295)] = 29;
            rootNames[WindowQueue.ExitOptions(31306)] = 30;
            rootNames[WindowQueue.ExitOptions(31321)] = 31;
            rootNames[WindowQueue.ExitOptions(31338)] = 32;
            rootNames[WindowQueue.ExitOptions(31343)] = 33;
            rootNames[WindowQueue.ExitOptions(31346)] = 34;
            rootNames[WindowQueue.ExitOptions(31349)] = 35;
            rootNames[WindowQueue.ExitOptions(31352)] = 36;
            rootNames[WindowQueue.ExitOptions(31355)] = 37;
            rootNames[WindowQueue.ExitOptions(31358)] = 38;
            rootNames[WindowQueue.ExitOptions(31361)] = 39;
            // Arguments are not ascending throughout. This line passes 166 while its neighbours
            // pass values above 31000, yet the value still rises by one from the line before.
            // Indexes therefore follow line order, not argument order.
            rootNames[WindowQueue.ExitOptions(166)] = 40;
            rootNames[WindowQueue.ExitOptions(31364)] = 41;
            rootNames[WindowQueue.ExitOptions(31367)] = 42;
            rootNames[WindowQueue.ExitOptions(31370)] = 43;
            rootNames[WindowQueue.ExitOptions(31373)] = 44;
            rootNames[WindowQueue.ExitOptions(31376)] = 45;
            rootNames[WindowQueue.ExitOptions(31379)] = 46;
            rootNames[WindowQueue.ExitOptions(31382)] = 47;
            rootNames[WindowQueue.ExitOptions(31385)] = 48;
            rootNames[WindowQueue.ExitOptions(31388)] = 49;
            rootNames[WindowQueue.ExitOptions(31391)] = 50;
            rootNames[WindowQueue.ExitOptions(31394)] = 51;
            rootNames[WindowQueue.ExitOptions(31397)] = 52;
            rootNames[WindowQueue.ExitOptions(31400)] = 53;
            // Like 166 above, 163 sits far below the surrounding arguments. Its entry still takes
            // the next slot in sequence, 54, between 53 and 55.
            rootNames[WindowQueue.ExitOptions(163)] = 54;
            rootNames[WindowQueue.ExitOptions(31403)] = 55;
            rootNames[WindowQueue.ExitOptions(31406)] = 56;
            rootNames[WindowQueue.ExitOptions(31409)] = 57;
            rootNames[WindowQueue.ExitOptions(31412)] = 58;
            rootNames[WindowQueue.ExitOptions(31415)] = 59;
            rootNames[WindowQueue.ExitOptions(31438)] = 60;
            rootNames[WindowQueue.ExitOptions(31457)] = 61;
            rootNames[WindowQueue.ExitOptions(31482)] = 62;
            rootNames[WindowQueue.ExitOptions(31505)] = 63;
            rootNames[WindowQueue.ExitOptions(32229)] = 64;
            rootNames[WindowQueue.ExitOptions(31545)] = 65;
            rootNames[WindowQueue.ExitOptions(31548)] = 66;
            rootNames[WindowQueue.ExitOptions(31551)] = 67;
            rootNames[WindowQueue.ExitOptions(31554)] = 68;
            rootNames[WindowQueue.ExitOptions(31557)] = 69;
            rootNames[WindowQueue.ExitOptions(31560)] = 70;
            rootNames[WindowQueue.ExitOptions(31563)] = 71;
            rootNames[WindowQueue.ExitOptions(31566)] = 72;
            rootNames[WindowQueue.ExitOptions(31569)] = 73;
            rootNames[WindowQueue.ExitOptions(31572)] = 74;
            rootNames[WindowQueue.ExitOptions(31575)] = 75;
            rootNames[WindowQueue.ExitOptions(31578)] = 76;
            rootNames[WindowQueue.ExitOptions(31581)] = 77;
            rootNames[WindowQueue.ExitOptions(31584)] = 78;
            rootNames[WindowQueue.ExitOptions(31587)] = 79;
            rootNames[WindowQueue.ExitOptions(31590)] = 80;
            rootNames[WindowQueue.ExitOptions(31593)] = 81;
            rootNames[WindowQueue.ExitOptions(31596)] = 82;
            rootNames[WindowQueue.ExitOptions(31599)] = 83;
            rootNames[WindowQueue.ExitOptions(31602)] = 84;
            rootNames[WindowQueue.ExitOptions(31605)] = 85;
            rootNames[WindowQueue.ExitOptions(31608)] = 86;
            rootNames[WindowQueue.ExitOptions(31611)] = 87;
            rootNames[WindowQueue.ExitOptions(31614)] = 88;
            rootNames[WindowQueue.ExitOptions(31617)] = 89;
            rootNames[WindowQueue.ExitOptions(31620)] = 90;
            rootNames[WindowQueue.ExitOptions(31623)] = 91;
            rootNames[WindowQueue.ExitOptions(31642)] = 92;
            rootNames[WindowQueue.ExitOptions(31649)] = 93;
            rootNames[WindowQueue.ExitOptions(31670)] = 94;
            // Argument 32041 recurs for indexes 97, 109, 111, 112, 117 and 125. Under the same
            // equal-strings assumption, each repeat replaces the previous value. Only 125 then
            // remains for that key, and the finished dictionary holds fewer than 223 entries.
            rootNames[WindowQueue.ExitOptions(32041)] = 95;
            rootNames[WindowQueue.ExitOptions(38015)] = 96;
            rootNames[WindowQueue.ExitOptions(32041)] = 97;
            rootNames[WindowQueue.ExitOptions(32054)] = 98;
            rootNames[WindowQueue.ExitOptions(31762)] = 99;
            rootNames[WindowQueue.ExitOptions(32083)] = 100;
            rootNames[WindowQueue.ExitOptions(32164)] = 101;
            rootNames[WindowQueue.ExitOptions(31961)] = 102;
            rootNames[WindowQueue.ExitOptions(31974)] = 103;
            rootNames[WindowQueue.ExitOptions(32251)] = 104;
            rootNames[WindowQueue.ExitOptions(32181)] = 105;
            rootNames[WindowQueue.ExitOptions(33275)] = 106;
            rootNames[WindowQueue.ExitOptions(31882)] = 107;
            rootNames[WindowQueue.ExitOptions(32483)] = 108;
            // The repeats of 32041 mean moving any one of these lines changes which index the
            // shared key ends with. The last assignment executed for a key decides its value.
            rootNames[WindowQueue.ExitOptions(32041)] = 109;
            rootNames[WindowQueue.ExitOptions(33388)] = 110;
            rootNames[WindowQueue.ExitOptions(32041)] = 111;
            rootNames[WindowQueue.ExitOptions(32041)] = 112;
            rootNames[WindowQueue.ExitOptions(31526)] = 113;
            rootNames[WindowQueue.ExitOptions(31031)] = 114;
            rootNames[WindowQueue.ExitOptions(31830)] = 115;
            rootNames[WindowQueue.ExitOptions(32108)] = 116;
            rootNames[WindowQueue.ExitOptions(32041)] = 117;
            rootNames[WindowQueue.ExitOptions(31948)] = 118;
            rootNames[WindowQueue.ExitOptions(32416)] = 119;
            rootNames[WindowQueue.ExitOptions(32272)] = 120;
            rootNames[WindowQueue.ExitOptions(32636)] = 121;
            rootNames[WindowQueue.ExitOptions(33740)] = 122;
            rootNames[WindowQueue.ExitOptions(31909)] = 123;
            rootNames[WindowQueue.ExitOptions(32561)] = 124;
            rootNames[WindowQueue.ExitOptions(32041)] = 125;
            rootNames[WindowQueue.ExitOptions(33853)] = 126;
            rootNames[WindowQueue.ExitOptions(33369)] = 127;
            rootNames[WindowQueue.ExitOptions(31691)] = 128;
            rootNames[WindowQueue.ExitOptions(31712)] = 129;
            rootNames[WindowQueue.ExitOptions(31721)] = 130;
            rootNames[WindowQueue.ExitOptions(31790)] = 131;
            rootNames[WindowQueue.ExitOptions(31755)] = 132;
            rootNames[WindowQueue.ExitOptions(32741)] = 133;
            rootNames[WindowQueue.ExitOptions(31775)] = 134;
            rootNames[WindowQueue.ExitOptions(32326)] = 135;
            rootNames[WindowQueue.ExitOptions(32917)] = 136;
            rootNames[WindowQueue.ExitOptions(32434)] = 137;
            rootNames[WindowQueue.ExitOptions(31855)] = 138;
            rootNames[WindowQueue.ExitOptions(32610)] = 139;
            // This is the later of the two 31129 lines. Swapping it above the index 13 line would
            // reverse which value a lookup returns for that key.
            rootNames[WindowQueue.ExitOptions(31129)] = 140;
            rootNames[WindowQueue.ExitOptions(32834)] = 141;
            rootNames[WindowQueue.ExitOptions(32283)] = 142;
            rootNames[WindowQueue.ExitOptions(32760)] = 143;
            rootNames[WindowQueue.ExitOptions(32677)] = 144;
            rootNames[WindowQueue.ExitOptions(32811)] = 145;
            rootNames[WindowQueue.ExitOptions(32890)] = 146;
            rootNames[WindowQueue.ExitOptions(32240)] = 147;
            rootNames[WindowQueue.ExitOptions(32631)] = 148;
            rootNames[WindowQueue.ExitOptions(32022)] = 149;
            rootNames[WindowQueue.ExitOptions(31993)] = 150;
            rootNames[WindowQueue.ExitOptions(32352)] = 151;
            rootNames[WindowQueue.ExitOptions(32587)] = 152;
            rootNames[WindowQueue.ExitOptions(32488)] = 153;
            rootNames[WindowQueue.ExitOptions(32135)] = 154;
            rootNames[WindowQueue.ExitOptions(32707)] = 155;
            rootNames[WindowQueue.ExitOptions(32662)] = 156;
            rootNames[WindowQueue.ExitOptions(32784)] = 157;
            rootNames[WindowQueue.ExitOptions(32204)] = 158;
            rootNames[WindowQueue.ExitOptions(32991)] = 159;
            rootNames[WindowQueue.ExitOptions(32936)] = 160;
            rootNames[WindowQueue.ExitOptions(32949)] = 161;
            rootNames[WindowQueue.ExitOptions(33015)] = 162;
            rootNames[WindowQueue.ExitOptions(32972)] = 163;
            rootNames[WindowQueue.ExitOptions(33004)] = 164;
            rootNames[WindowQueue.ExitOptions(32429)] = 165;
            rootNames[WindowQueue.ExitOptions(33028)] = 166;
            rootNames[WindowQueue.ExitOptions(33100)] = 167;
            rootNames[WindowQueue.ExitOptions(33045)] = 168;
            rootNames[WindowQueue.ExitOptions(33058)] = 169;
            rootNames[WindowQueue.ExitOptions(33081)] = 170;
            rootNames[WindowQueue.ExitOptions(33168)] = 171;
            rootNames[WindowQueue.ExitOptions(33113)] = 172;
            rootNames[WindowQueue.ExitOptions(33126)] = 173;
            rootNames[WindowQueue.ExitOptions(33149)] = 174;
            rootNames[WindowQueue.ExitOptions(32655)] = 175;
            rootNames[WindowQueue.ExitOptions(33181)] = 176;
            rootNames[WindowQueue.ExitOptions(33249)] = 177;
            rootNames[WindowQueue.ExitOptions(33194)] = 178;
            rootNames[WindowQueue.ExitOptions(33207)] = 179;
            rootNames[WindowQueue.ExitOptions(33262)] = 180;
            rootNames[WindowQueue.ExitOptions(33230)] = 181;
            rootNames[WindowQueue.ExitOptions(32873)] = 182;
            rootNames[WindowQueue.ExitOptions(32470)] = 183;
            // Values are written as literals, so inserting a line does not renumber the entries
            // after it. A new line given an index already in use would make two keys share that
            // value rather than cause any error.
            rootNames[WindowQueue.ExitOptions(33343)] = 184;
            rootNames[WindowQueue.ExitOptions(33288)] = 185;
            rootNames[WindowQueue.ExitOptions(33301)] = 186;
            rootNames[WindowQueue.ExitOptions(33324)] = 187;
            rootNames[WindowQueue.ExitOptions(33356)] = 188;
            rootNames[WindowQueue.ExitOptions(32696)] = 189;
            rootNames[WindowQueue.ExitOptions(32566)] = 190;
            rootNames[WindowQueue.ExitOptions(33456)] = 191;
            rootNames[WindowQueue.ExitOptions(33401)] = 192;
            rootNames[WindowQueue.ExitOptions(33414)] = 193;
            rootNames[WindowQueue.ExitOptions(33480)] = 194;
            rootNames[WindowQueue.ExitOptions(33437)] = 195;
            rootNames[WindowQueue.ExitOptions(33469)] = 196;
            rootNames[WindowQueue.ExitOptions(32513)] = 197;
            rootNames[WindowQueue.ExitOptions(33493)] = 198;
            rootNames[WindowQueue.ExitOptions(33565)] = 199;
            rootNames[WindowQueue.ExitOptions(33510)] = 200;
            rootNames[WindowQueue.ExitOptions(33523)] = 201;
            rootNames[WindowQueue.ExitOptions(33546)] = 202;
            rootNames[WindowQueue.ExitOptions(33633)] = 203;
            rootNames[WindowQueue.ExitOptions(33578)] = 204;
            rootNames[WindowQueue.ExitOptions(33591)] = 205;
            rootNames[WindowQueue.ExitOptions(33614)] = 206;
            rootNames[WindowQueue.ExitOptions(32866)] = 207;
            rootNames[WindowQueue.ExitOptions(33646)] = 208;
            rootNames[WindowQueue.ExitOptions(33714)] = 209;
            rootNames[WindowQueue.ExitOptions(33659)] = 210;
            rootNames[WindowQueue.ExitOptions(33672)] = 211;
            rootNames[WindowQueue.ExitOptions(33727)] = 212;
            rootNames[WindowQueue.ExitOptions(33695)] = 213;
            rootNames[WindowQueue.ExitOptions(32728)] = 214;
            rootNames[WindowQueue.ExitOptions(32548)] = 215;
            rootNames[WindowQueue.ExitOptions(33808)] = 216;
            rootNames[WindowQueue.ExitOptions(33753)] = 217;
            rootNames[WindowQueue.ExitOptions(33766)] = 218;
            rootNames[WindowQueue.ExitOptions(33789)] = 219;
            rootNames[WindowQueue.ExitOptions(33821)] = 220;
            rootNames[WindowQueue.ExitOptions(32773)] = 221;
            // The highest value stored is 222, across 223 assignment lines. The method returns
            // right after this without checking Count, so the table size is whatever number of
            // distinct keys the calls produced.
            rootNames[WindowQueue.ExitOptions(33834)] = 222;
        }
    }
}
