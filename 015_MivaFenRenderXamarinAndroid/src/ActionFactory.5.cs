/*
 * Builds a table from strings to small integer indices. SortNetwork replaces the shared static
 * field pathAvailable with a new Dictionary<string, int>. It then fills it with one entry per
 * statement: the key is the string StreamSettings.UpdateDisk returns for an integer argument, and
 * the value is the statement's position, 0 through 222. Each index comes from where its statement
 * sits in the list, not from the argument. Code that looks up these keys needs SortNetwork to have
 * run first, and after each run it sees only the table from that run.
 */
using System.Collections.Generic;
using Android.Graphics;

namespace MivaFen.Render.Xamarin.Android
{
	internal partial class ActionFactory : LineDesigner
    {
        /// <summary>
        /// Takes no input and returns nothing; its only effect is the new table stored in
        /// pathAvailable. Each call allocates a fresh dictionary and makes all 223 UpdateDisk calls
        /// again, so calling it twice costs twice the work and gives a table built the same way. If
        /// any UpdateDisk call throws, the method stops at that statement. The field then holds a
        /// partly filled dictionary with only the entries before the failure.
        /// </summary>
        static void SortNetwork() 
        {
            // A new instance is assigned before any entry is written, so this run starts from an
            // empty table instead of adding to one left by an earlier call. Code that kept a
            // reference to the previous dictionary keeps the old contents. The default string
            // comparer is ordinal and case-sensitive, so keys that differ only in letter case
            // count as separate entries.
            pathAvailable = new Dictionary<string, int>();
            // The indexer setter is used rather than Add. For a key that is already present it
            // replaces the stored value instead of throwing ArgumentException. When two statements
            // produce equal keys, the later statement's value is the one kept. A null key still
            // makes the setter throw ArgumentNullException.
            pathAvailable[StreamSettings.UpdateDisk(30922)] = 0;
            pathAvailable[StreamSettings.UpdateDisk(30933)] = 1;
            pathAvailable[StreamSettings.UpdateDisk(30946)] = 2;
            pathAvailable[StreamSettings.UpdateDisk(30963)] = 3;
            pathAvailable[StreamSettings.UpdateDisk(30984)] = 4;
            pathAvailable[StreamSettings.UpdateDisk(30997)] = 5;
            pathAvailable[StreamSettings.UpdateDisk(31012)] = 6;
            // Values follow statement order, not argument size. Here argument 31807 sits between
            // 31012 and 31052 and gets 7. It does not get a slot near the other arguments in the
            // 31800 range further down.
            pathAvailable[StreamSettings.UpdateDisk(31807)] = 7;
            pathAvailable[StreamSettings.UpdateDisk(31052)] = 8;
            pathAvailable[StreamSettings.UpdateDisk(31071)] = 9;
            pathAvailable[StreamSettings.UpdateDisk(31092)] = 10;
            pathAvailable[StreamSettings.UpdateDisk(31109)] = 11;
            pathAvailable[StreamSettings.UpdateDisk(31118)] = 12;
            pathAvailable[StreamSettings.UpdateDisk(31129)] = 13;
            pathAvailable[StreamSettings.UpdateDisk(31142)] = 14;
            pathAvailable[StreamSettings.UpdateDisk(31155)] = 15;
            pathAvailable[StreamSettings.UpdateDisk(31166)] = 16;
            pathAvailable[StreamSettings.UpdateDisk(31175)] = 17;
            pathAvailable[StreamSettings.UpdateDisk(31182)] = 18;
            pathAvailable[StreamSettings.UpdateDisk(31189)] = 19;
            pathAvailable[StreamSettings.UpdateDisk(31200)] = 20;
            pathAvailable[StreamSettings.UpdateDisk(31209)] = 21;
            pathAvailable[StreamSettings.UpdateDisk(31218)] = 22;
            pathAvailable[StreamSettings.UpdateDisk(31225)] = 23;
            pathAvailable[StreamSettings.UpdateDisk(31236)] = 24;
            pathAvailable[StreamSettings.UpdateDisk(31247)] = 25;
            pathAvailable[StreamSettings.UpdateDisk(31256)] = 26;
            pathAvailable[StreamSettings.UpdateDisk(31267)] = 27;
            pathAvailable[StreamSettings.UpdateDisk(31286)] = 28;
            pathAvailable[StreamSettings.UpdateDisk(31295)] = 29;
            pathAvailable[StreamSettings.UpdateDisk(31306)] = 30;
            pathAvailable[StreamSettings.UpdateDisk(31321)] = 31;
            pathAvailable[StreamSettings.UpdateDisk(31338)] = 32;
            // From here to the statement for 59, the argument mostly rises by 3 while the value
            // rises by 1; for example 31343 → 33, 31346 → 34, 31349 → 35. The statements for 40
            // and 54 break that run. Index mapping still depends only on position, so inserting a
            // statement anywhere shifts nothing else unless the following values are renumbered by
            // hand.
            pathAvailable[StreamSettings.UpdateDisk(31343)] = 33;
            pathAvailable[StreamSettings.UpdateDisk(31346)] = 34;
            pathAvailable[StreamSettings.UpdateDisk(31349)] = 35;
            pathAvailable[StreamSettings.UpdateDisk(31352)] = 36;
            pathAvailable[StreamSettings.UpdateDisk(31355)] = 37;
            pathAvailable[StreamSettings.UpdateDisk(31358)] = 38;
            pathAvailable[StreamSettings.UpdateDisk(31361)] = 39;
            // Argument 166 is far below its neighbours 31361 and 31364, yet the value stays in
            // sequence at 40. The same happens two dozen statements later, where 163 gets 54.
            pathAvailable[StreamSettings.UpdateDisk(166)] = 40;
            pathAvailable[StreamSettings.UpdateDisk(31364)] = 41;
            pathAvailable[StreamSettings.UpdateDisk(31367)] = 42;
            pathAvailable[StreamSettings.UpdateDisk(31370)] = 43;
            pathAvailable[StreamSettings.UpdateDisk(31373)] = 44;
            pathAvailable[StreamSettings.UpdateDisk(31376)] = 45;
            pathAvailable[StreamSettings.UpdateDisk(31379)] = 46;
            pathAvailable[StreamSettings.UpdateDisk(31382)] = 47;
            pathAvailable[StreamSettings.UpdateDisk(31385)] = 48;
            pathAvailable[StreamSettings.UpdateDisk(31388)] = 49;
            pathAvailable[StreamSettings.UpdateDisk(31391)] = 50;
            pathAvailable[StreamSettings.UpdateDisk(31394)] = 51;
            pathAvailable[StreamSettings.UpdateDisk(31397)] = 52;
            pathAvailable[StreamSettings.UpdateDisk(31400)] = 53;
            pathAvailable[StreamSettings.UpdateDisk(163)] = 54;
            pathAvailable[StreamSettings.UpdateDisk(31403)] = 55;
            pathAvailable[StreamSettings.UpdateDisk(31406)] = 56;
            pathAvailable[StreamSettings.UpdateDisk(31409)] = 57;
            pathAvailable[StreamSettings.UpdateDisk(31412)] = 58;
            pathAvailable[StreamSettings.UpdateDisk(31415)] = 59;
            pathAvailable[StreamSettings.UpdateDisk(31438)] = 60;
            pathAvailable[StreamSettings.UpdateDisk(31457)] = 61;
            pathAvailable[StreamSettings.UpdateDisk(31482)] = 62;
            pathAvailable[StreamSettings.UpdateDisk(31505)] = 63;
            pathAvailable[StreamSettings.UpdateDisk(32229)] = 64;
            pathAvailable[StreamSettings.UpdateDisk(31545)] = 65;
            pathAvailable[StreamSettings.UpdateDisk(31548)] = 66;
            pathAvailable[StreamSettings.UpdateDisk(31551)] = 67;
            pathAvailable[StreamSettings.UpdateDisk(31554)] = 68;
            pathAvailable[StreamSettings.UpdateDisk(31557)] = 69;
            pathAvailable[StreamSettings.UpdateDisk(31560)] = 70;
            pathAvailable[StreamSettings.UpdateDisk(31563)] = 71;
            pathAvailable[StreamSettings.UpdateDisk(31566)] = 72;
            pathAvailable[StreamSettings.UpdateDisk(31569)] = 73;
            pathAvailable[StreamSettings.UpdateDisk(31572)] = 74;
            pathAvailable[StreamSettings.UpdateDisk(31575)] = 75;
            pathAvailable[StreamSettings.UpdateDisk(31578)] = 76;
            pathAvailable[StreamSettings.UpdateDisk(31581)] = 77;
            pathAvailable[StreamSettings.UpdateDisk(31584)] = 78;
            pathAvailable[StreamSettings.UpdateDisk(31587)] = 79;
            pathAvailable[StreamSettings.UpdateDisk(31590)] = 80;
            pathAvailable[StreamSettings.UpdateDisk(31593)] = 81;
            pathAvailable[StreamSettings.UpdateDisk(31596)] = 82;
            pathAvailable[StreamSettings.UpdateDisk(31599)] = 83;
            pathAvailable[StreamSettings.UpdateDisk(31602)] = 84;
            pathAvailable[StreamSettings.UpdateDisk(31605)] = 85;
            pathAvailable[StreamSettings.UpdateDisk(31608)] = 86;
            pathAvailable[StreamSettings.UpdateDisk(31611)] = 87;
            pathAvailable[StreamSettings.UpdateDisk(31614)] = 88;
            pathAvailable[StreamSettings.UpdateDisk(31617)] = 89;
            pathAvailable[StreamSettings.UpdateDisk(31620)] = 90;
            pathAvailable[StreamSettings.UpdateDisk(31623)] = 91;
            pathAvailable[StreamSettings.UpdateDisk(31642)] = 92;
            pathAvailable[StreamSettings.UpdateDisk(31649)] = 93;
            pathAvailable[StreamSettings.UpdateDisk(31670)] = 94;
            // Argument 32041 is passed here for 95 and again for 97, 109, 111, 112, 117 and 125.
            // If UpdateDisk returns the same string each time, those seven statements share one
            // key. After the last of them the key holds 125, and 95, 97, 109, 111, 112 and 117 are
            // not stored as values under that key.
            pathAvailable[StreamSettings.UpdateDisk(32041)] = 95;
            // 38015 is the largest argument in the list but still just takes the next position,
            // 96. Argument size has no effect on the stored index.
            pathAvailable[StreamSettings.UpdateDisk(38015)] = 96;
            pathAvailable[StreamSettings.UpdateDisk(32041)] = 97;
            pathAvailable[StreamSettings.UpdateDisk(32054)] = 98;
            pathAvailable[StreamSettings.UpdateDisk(31762)] = 99;
            pathAvailable[StreamSettings.UpdateDisk(32083)] = 100;
            pathAvailable[StreamSettings.UpdateDisk(32164)] = 101;
            pathAvailable[StreamSettings.UpdateDisk(31961)] = 102;
            pathAvailable[StreamSettings.UpdateDisk(31974)] = 103;
            pathAvailable[StreamSettings.UpdateDisk(32251)] = 104;
            pathAvailable[StreamSettings.UpdateDisk(32181)] = 105;
            pathAvailable[StreamSettings.UpdateDisk(33275)] = 106;
            pathAvailable[StreamSettings.UpdateDisk(31882)] = 107;
            pathAvailable[StreamSettings.UpdateDisk(32483)] = 108;
            // Another assignment for argument 32041 writes 109 over whatever that key held. The
            // statement for 125 further down overwrites it again, so 109 survives under that key
            // only if the strings differ.
            pathAvailable[StreamSettings.UpdateDisk(32041)] = 109;
            pathAvailable[StreamSettings.UpdateDisk(33388)] = 110;
            pathAvailable[StreamSettings.UpdateDisk(32041)] = 111;
            pathAvailable[StreamSettings.UpdateDisk(32041)] = 112;
            pathAvailable[StreamSettings.UpdateDisk(31526)] = 113;
            pathAvailable[StreamSettings.UpdateDisk(31031)] = 114;
            pathAvailable[StreamSettings.UpdateDisk(31830)] = 115;
            pathAvailable[StreamSettings.UpdateDisk(32108)] = 116;
            pathAvailable[StreamSettings.UpdateDisk(32041)] = 117;
            pathAvailable[StreamSettings.UpdateDisk(31948)] = 118;
            pathAvailable[StreamSettings.UpdateDisk(32416)] = 119;
            pathAvailable[StreamSettings.UpdateDisk(32272)] = 120;
            pathAvailable[StreamSettings.UpdateDisk(32636)] = 121;
            pathAvailable[StreamSettings.UpdateDisk(33740)] = 122;
            pathAvailable[StreamSettings.UpdateDisk(31909)] = 123;
            pathAvailable[StreamSettings.UpdateDisk(32561)] = 124;
            pathAvailable[StreamSettings.UpdateDisk(32041)] = 125;
            pathAvailable[StreamSettings.UpdateDisk(33853)] = 126;
            pathAvailable[StreamSettings.UpdateDisk(33369)] = 127;
            pathAvailable[StreamSettings.UpdateDisk(31691)] = 128;
            pathAvailable[StreamSettings.UpdateDisk(31712)] = 129;
            pathAvailable[StreamSettings.UpdateDisk(31721)] = 130;
            pathAvailable[StreamSettings.UpdateDisk(31790)] = 131;
            pathAvailable[StreamSettings.UpdateDisk(31755)] = 132;
            pathAvailable[StreamSettings.UpdateDisk(32741)] = 133;
            pathAvailable[StreamSettings.UpdateDisk(31775)] = 134;
            pathAvailable[StreamSettings.UpdateDisk(32326)] = 135;
            pathAvailable[StreamSettings.UpdateDisk(32917)] = 136;
            pathAvailable[StreamSettings.UpdateDisk(32434)] = 137;
            pathAvailable[StreamSettings.UpdateDisk(31855)] = 138;
            pathAvailable[StreamSettings.UpdateDisk(32610)] = 139;
            // Argument 31129 was also used for 13. If both calls give equal strings, this
            // assignment replaces 13 with 140 for that key, and 13 is not left as a stored value
            // for it.
            pathAvailable[StreamSettings.UpdateDisk(31129)] = 140;
            pathAvailable[StreamSettings.UpdateDisk(32834)] = 141;
            pathAvailable[StreamSettings.UpdateDisk(32283)] = 142;
            pathAvailable[StreamSettings.UpdateDisk(32760)] = 143;
            pathAvailable[StreamSettings.UpdateDisk(32677)] = 144;
            pathAvailable[StreamSettings.UpdateDisk(32811)] = 145;
            pathAvailable[StreamSettings.UpdateDisk(32890)] = 146;
            pathAvailable[StreamSettings.UpdateDisk(32240)] = 147;
            pathAvailable[StreamSettings.UpdateDisk(32631)] = 148;
            pathAvailable[StreamSettings.UpdateDisk(32022)] = 149;
            pathAvailable[StreamSettings.UpdateDisk(31993)] = 150;
            pathAvailable[StreamSettings.UpdateDisk(32352)] = 151;
            pathAvailable[StreamSettings.UpdateDisk(32587)] = 152;
            pathAvailable[StreamSettings.UpdateDisk(32488)] = 153;
            pathAvailable[StreamSettings.UpdateDisk(32135)] = 154;
            pathAvailable[StreamSettings.UpdateDisk(32707)] = 155;
            pathAvailable[StreamSettings.UpdateDisk(32662)] = 156;
            pathAvailable[StreamSettings.UpdateDisk(32784)] = 157;
            pathAvailable[StreamSettings.UpdateDisk(32204)] = 158;
            pathAvailable[StreamSettings.UpdateDisk(32991)] = 159;
            pathAvailable[StreamSettings.UpdateDisk(32936)] = 160;
            pathAvailable[StreamSettings.UpdateDisk(32949)] = 161;
            pathAvailable[StreamSettings.UpdateDisk(33015)] = 162;
            pathAvailable[StreamSettings.UpdateDisk(32972)] = 163;
            pathAvailable[StreamSettings.UpdateDisk(33004)] = 164;
            pathAvailable[StreamSettings.UpdateDisk(32429)] = 165;
            pathAvailable[StreamSettings.UpdateDisk(33028)] = 166;
            pathAvailable[StreamSettings.UpdateDisk(33100)] = 167;
            pathAvailable[StreamSettings.UpdateDisk(33045)] = 168;
            pathAvailable[StreamSettings.UpdateDisk(33058)] = 169;
            pathAvailable[StreamSettings.UpdateDisk(33081)] = 170;
            pathAvailable[StreamSettings.UpdateDisk(33168)] = 171;
            pathAvailable[StreamSettings.UpdateDisk(33113)] = 172;
            pathAvailable[StreamSettings.UpdateDisk(33126)] = 173;
            pathAvailable[StreamSettings.UpdateDisk(33149)] = 174;
            // 32655 lands at 175 while the nearby 32636 and 32631 landed at 121 and 148.
            // Neighbouring arguments can be far apart in index.
            pathAvailable[StreamSettings.UpdateDisk(32655)] = 175;
            pathAvailable[StreamSettings.UpdateDisk(33181)] = 176;
            pathAvailable[StreamSettings.UpdateDisk(33249)] = 177;
            pathAvailable[StreamSettings.UpdateDisk(33194)] = 178;
            pathAvailable[StreamSettings.UpdateDisk(33207)] = 179;
            pathAvailable[StreamSettings.UpdateDisk(33262)] = 180;
            pathAvailable[StreamSettings.UpdateDisk(33230)] = 181;
            pathAvailable[StreamSettings.UpdateDisk(32873)] = 182;
            pathAvailable[StreamSettings.UpdateDisk(32470)] = 183;
            pathAvailable[StreamSettings.UpdateDisk(33343)] = 184;
            pathAvailable[StreamSettings.UpdateDisk(33288)] = 185;
            pathAvailable[StreamSettings.UpdateDisk(33301)] = 186;
            pathAvailable[StreamSettings.UpdateDisk(33324)] = 187;
            pathAvailable[StreamSettings.UpdateDisk(33356)] = 188;
            pathAvailable[StreamSettings.UpdateDisk(32696)] = 189;
            pathAvailable[StreamSettings.UpdateDisk(32566)] = 190;
            pathAvailable[StreamSettings.UpdateDisk(33456)] = 191;
            pathAvailable[StreamSettings.UpdateDisk(33401)] = 192;
            pathAvailable[StreamSettings.UpdateDisk(33414)] = 193;
            pathAvailable[StreamSettings.UpdateDisk(33480)] = 194;
            pathAvailable[StreamSettings.UpdateDisk(33437)] = 195;
            pathAvailable[StreamSettings.UpdateDisk(33469)] = 196;
            pathAvailable[StreamSettings.UpdateDisk(32513)] = 197;
            pathAvailable[StreamSettings.UpdateDisk(33493)] = 198;
            pathAvailable[StreamSettings.UpdateDisk(33565)] = 199;
            pathAvailable[StreamSettings.UpdateDisk(33510)] = 200;
            pathAvailable[StreamSettings.UpdateDisk(33523)] = 201;
            pathAvailable[StreamSettings.UpdateDisk(33546)] = 202;
            pathAvailable[StreamSettings.UpdateDisk(33633)] = 203;
            pathAvailable[StreamSettings.UpdateDisk(33578)] = 204;
            pathAvailable[StreamSettings.UpdateDisk(33591)] = 205;
            pathAvailable[StreamSettings.UpdateDisk(33614)] = 206;
            pathAvailable[StreamSettings.UpdateDisk(32866)] = 207;
            pathAvailable[StreamSettings.UpdateDisk(33646)] = 208;
            pathAvailable[StreamSettings.UpdateDisk(33714)] = 209;
            // Values keep running one higher per statement down to the end. Any key found in the
            // table maps to an index from 0 to 222, and looking up a key not produced by any call
            // here throws KeyNotFoundException through the indexer.
            pathAvailable[StreamSettings.UpdateDisk(33659)] = 210;
            pathAvailable[StreamSettings.UpdateDisk(33672)] = 211;
            pathAvailable[StreamSettings.UpdateDisk(33727)] = 212;
            pathAvailable[StreamSettings.UpdateDisk(33695)] = 213;
            pathAvailable[StreamSettings.UpdateDisk(32728)] = 214;
            pathAvailable[StreamSettings.UpdateDisk(32548)] = 215;
            pathAvailable[StreamSettings.UpdateDisk(33808)] = 216;
            pathAvailable[StreamSettings.UpdateDisk(33753)] = 217;
            pathAvailable[StreamSettings.UpdateDisk(33766)] = 218;
            pathAvailable[StreamSettings.UpdateDisk(33789)] = 219;
            pathAvailable[StreamSettings.UpdateDisk(33821)] = 220;
            pathAvailable[StreamSettings.UpdateDisk(32773)] = 221;
            // The last statement stores 222, which is the maximum value. The table has at most 223
            // entries. Among the arguments, 32041 repeats seven times and 31129 twice, leaving 216
            // distinct arguments. If equal arguments give equal strings and distinct arguments
            // give distinct strings, Count ends at 216.
            pathAvailable[StreamSettings.UpdateDisk(33834)] = 222;
        }
    }
}
