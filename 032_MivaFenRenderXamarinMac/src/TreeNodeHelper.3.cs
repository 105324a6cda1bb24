/*
 * Builds a table that maps strings from ComponentLoader.AttachToolbar to integer positions.
 * SearchReference makes a new Dictionary<string, int> and stores it in queryPosition. It then
 * fills the dictionary with 223 indexer writes, and the values climb by one in source order from 0
 * to 222. Each key is whatever string AttachToolbar returns for the integer argument written on
 * that line. When two writes produce the same key, the later write silently replaces the earlier
 * position, so that key keeps its last value and some positions do not appear as values.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Mac {
    internal partial class TreeNodeHelper : ControlConverter {
        /// <summary>
        /// Returns nothing: its only result is the dictionary left in queryPosition. Every run
        /// throws away the previous table and rebuilds it from scratch by calling AttachToolbar
        /// once per line, so 223 calls in all. A key's position therefore depends only on where its
        /// last write sits in the sequence below. Moving, inserting or deleting a line shifts the
        /// meaning of the numbers around it unless the values are renumbered to match.
        /// </summary>
        static void SearchReference() {
            // The field gets the new empty dictionary before any entry is added. If an
            // AttachToolbar call throws partway through, queryPosition is left holding a partly
            // filled table, not the one it held before. Keys are compared with the default string
            // comparer, which is ordinal and case-sensitive, so strings that differ only in case
            // are separate entries.
            queryPosition = new Dictionary<string, int>();
            // The indexer is used rather than Add, so a repeated key never throws and simply
            // overwrites. A null key would still make the indexer throw ArgumentNullException, and
            // the remaining entries would then not be added.
            queryPosition[ComponentLoader.AttachToolbar(30922)] = 0;
            queryPosition[ComponentLoader.AttachToolbar(30933)] = 1;
            queryPosition[ComponentLoader.AttachToolbar(30946)] = 2;
            queryPosition[ComponentLoader.AttachToolbar(30963)] = 3;
            queryPosition[ComponentLoader.AttachToolbar(30984)] = 4;
            queryPosition[ComponentLoader.AttachToolbar(30997)] = 5;
            queryPosition[ComponentLoader.AttachToolbar(31012)] = 6;
            queryPosition[ComponentLoader.AttachToolbar(31807)] = 7;
            queryPosition[ComponentLoader.AttachToolbar(31052)] = 8;
            queryPosition[ComponentLoader.AttachToolbar(31071)] = 9;
            queryPosition[ComponentLoader.AttachToolbar(31092)] = 10;
            queryPosition[ComponentLoader.AttachToolbar(31109)] = 11;
            queryPosition[ComponentLoader.AttachToolbar(31118)] = 12;
            queryPosition[ComponentLoader.AttachToolbar(31129)] = 13;
            queryPosition[ComponentLoader.AttachToolbar(31142)] = 14;
            queryPosition[ComponentLoader.AttachToolbar(31155)] = 15;
            queryPosition[ComponentLoader.AttachToolbar(31166)] = 16;
            queryPosition[ComponentLoader.AttachToolbar(31175)] = 17;
            queryPosition[ComponentLoader.AttachToolbar(31182)] = 18;
            queryPosition[ComponentLoader.AttachToolbar(31189)] = 19;
            queryPosition[ComponentLoader.AttachToolbar(31200)] = 20;
            queryPosition[ComponentLoader.AttachToolbar(31209)] = 21;
            queryPosition[ComponentLoader.AttachToolbar(31218)] = 22;
            queryPosition[ComponentLoader.AttachToolbar(31225)] = 23;
            queryPosition[ComponentLoader.AttachToolbar(31236)] = 24;
            queryPosition[ComponentLoader.AttachToolbar(31247)] = 25;
            queryPosition[ComponentLoader.AttachToolbar(31256)] = 26;
            queryPosition[ComponentLoader.AttachToolbar(31267)] = 27;
            queryPosition[ComponentLoader.AttachToolbar(31286)] = 28;
            queryPosition[ComponentLoader.AttachToolbar(31295)] = 29;
            queryPosition[ComponentLoader.AttachToolbar(31306)] = 30;
            queryPosition[ComponentLoader.AttachToolbar(31321)] = 31;
            queryPosition[ComponentLoader.AttachToolbar(31338)] = 32;
            queryPosition[ComponentLoader.AttachToolbar(31343)] = 33;
            queryPosition[ComponentLoader.AttachToolbar(31346)] = 34;
            queryPosition[ComponentLoader.AttachToolbar(31349)] = 35;
            queryPosition[ComponentLoader.AttachToolbar(31352)] = 36;
            queryPosition[ComponentLoader.AttachToolbar(31355)] = 37;
            queryPosition[ComponentLoader.AttachToolbar(31358)] = 38;
            queryPosition[ComponentLoader.AttachToolbar(31361)] = 39;
            // This argument falls outside the ascending run of arguments around it, but the
            // position still follows the line order and is 40. The key's place in the table comes
            // from the assigned value, not from the argument.
            queryPosition[ComponentLoader.AttachToolbar(166)] = 40;
            queryPosition[ComponentLoader.AttachToolbar(31364)] = 41;
            queryPosition[ComponentLoader.AttachToolbar(31367)] = 42;
            queryPosition[ComponentLoader.AttachToolbar(31370)] = 43;
            queryPosition[ComponentLoader.AttachToolbar(31373)] = 44;
            queryPosition[ComponentLoader.AttachToolbar(31376)] = 45;
            queryPosition[ComponentLoader.AttachToolbar(31379)] = 46;
            queryPosition[ComponentLoader.AttachToolbar(31382)] = 47;
            queryPosition[ComponentLoader.AttachToolbar(31385)] = 48;
            queryPosition[ComponentLoader.AttachToolbar(31388)] = 49;
            queryPosition[ComponentLoader.AttachToolbar(31391)] = 50;
            queryPosition[ComponentLoader.AttachToolbar(31394)] = 51;
            queryPosition[ComponentLoader.AttachToolbar(31397)] = 52;
            queryPosition[ComponentLoader.AttachToolbar(31400)] = 53;
            // Another argument outside the surrounding run. Its position is still the next in
            // sequence, 54, because positions follow line order alone.
            queryPosition[ComponentLoader.AttachToolbar(163)] = 54;
            queryPosition[ComponentLoader.AttachToolbar(31403)] = 55;
            queryPosition[ComponentLoader.AttachToolbar(31406)] = 56;
            queryPosition[ComponentLoader.AttachToolbar(31409)] = 57;
            queryPosition[ComponentLoader.AttachToolbar(31412)] = 58;
            queryPosition[ComponentLoader.AttachToolbar(31415)] = 59;
            queryPosition[ComponentLoader.AttachToolbar(31438)] = 60;
            queryPosition[ComponentLoader.AttachToolbar(31457)] = 61;
            queryPosition[ComponentLoader.AttachToolbar(31482)] = 62;
            queryPosition[ComponentLoader.AttachToolbar(31505)] = 63;
            queryPosition[ComponentLoader.AttachToolbar(32229)] = 64;
            queryPosition[ComponentLoader.AttachToolbar(31545)] = 65;
            queryPosition[ComponentLoader.AttachToolbar(31548)] = 66;
            queryPosition[ComponentLoader.AttachToolbar(31551)] = 67;
            queryPosition[ComponentLoader.AttachToolbar(31554)] = 68;
            queryPosition[ComponentLoader.AttachToolbar(31557)] = 69;
            queryPosition[ComponentLoader.AttachToolbar(31560)] = 70;
            queryPosition[ComponentLoader.AttachToolbar(31563)] = 71;
            queryPosition[ComponentLoader.AttachToolbar(31566)] = 72;
            queryPosition[ComponentLoader.AttachToolbar(31569)] = 73;
            queryPosition[ComponentLoader.AttachToolbar(31572)] = 74;
            queryPosition[ComponentLoader.AttachToolbar(31575)] = 75;
            queryPosition[ComponentLoader.AttachToolbar(31578)] = 76;
            queryPosition[ComponentLoader.AttachToolbar(31581)] = 77;
            queryPosition[ComponentLoader.AttachToolbar(31584)] = 78;
            queryPosition[ComponentLoader.AttachToolbar(31587)] = 79;
            queryPosition[ComponentLoader.AttachToolbar(31590)] = 80;
            queryPosition[ComponentLoader.AttachToolbar(31593)] = 81;
            queryPosition[ComponentLoader.AttachToolbar(31596)] = 82;
            queryPosition[ComponentLoader.AttachToolbar(31599)] = 83;
            queryPosition[ComponentLoader.AttachToolbar(31602)] = 84;
            queryPosition[ComponentLoader.AttachToolbar(31605)] = 85;
            queryPosition[ComponentLoader.AttachToolbar(31608)] = 86;
            queryPosition[ComponentLoader.AttachToolbar(31611)] = 87;
            queryPosition[ComponentLoader.AttachToolbar(31614)] = 88;
            queryPosition[ComponentLoader.AttachToolbar(31617)] = 89;
            queryPosition[ComponentLoader.AttachToolbar(31620)] = 90;
            queryPosition[ComponentLoader.AttachToolbar(31623)] = 91;
            queryPosition[ComponentLoader.AttachToolbar(31642)] = 92;
            queryPosition[ComponentLoader.AttachToolbar(31649)] = 93;
            queryPosition[ComponentLoader.AttachToolbar(31670)] = 94;
            // Argument 32041 first appears here with position 95. The same argument is written
            // again for 97, 109, 111, 112, 117 and 125. If AttachToolbar returns equal strings for
            // equal arguments, each of those writes overwrites this one, and the entry ends with
            // 125.
            queryPosition[ComponentLoader.AttachToolbar(32041)] = 95;
            queryPosition[ComponentLoader.AttachToolbar(38015)] = 96;
            // A second write with argument 32041. Under equal keys, the value 95 set two lines up
            // becomes 97 here, and position 95 is no longer the value of any entry.
            queryPosition[ComponentLoader.AttachToolbar(32041)] = 97;
            queryPosition[ComponentLoader.AttachToolbar(32054)] = 98;
            queryPosition[ComponentLoader.AttachToolbar(31762)] = 99;
            queryPosition[ComponentLoader.AttachToolbar(32083)] = 100;
            queryPosition[ComponentLoader.AttachToolbar(32164)] = 101;
            queryPosition[ComponentLoader.AttachToolbar(31961)] = 102;
            queryPosition[ComponentLoader.AttachToolbar(31974)] = 103;
            queryPosition[ComponentLoader.AttachToolbar(32251)] = 104;
            queryPosition[ComponentLoader.AttachToolbar(32181)] = 105;
            queryPosition[ComponentLoader.AttachToolbar(33275)] = 106;
            queryPosition[ComponentLoader.AttachToolbar(31882)] = 107;
            queryPosition[ComponentLoader.AttachToolbar(32483)] = 108;
            // Another repeat of argument 32041 that moves the same entry on, from 97 to 109.
            queryPosition[ComponentLoader.AttachToolbar(32041)] = 109;
            queryPosition[ComponentLoader.AttachToolbar(33388)] = 110;
            // Two writes in a row with argument 32041. The entry passes through 111 and lands on
            // 112, so neither 109 nor 111 survives as a value.
            queryPosition[ComponentLoader.AttachToolbar(32041)] = 111;
            queryPosition[ComponentLoader.AttachToolbar(32041)] = 112;
            queryPosition[ComponentLoader.AttachToolbar(31526)] = 113;
            queryPosition[ComponentLoader.AttachToolbar(31031)] = 114;
            queryPosition[ComponentLoader.AttachToolbar(31830)] = 115;
            queryPosition[ComponentLoader.AttachToolbar(32108)] = 116;
            // Another overwrite with argument 32041, moving the entry to 117.
            queryPosition[ComponentLoader.AttachToolbar(32041)] = 117;
            queryPosition[ComponentLoader.AttachToolbar(31948)] = 118;
            queryPosition[ComponentLoader.AttachToolbar(32416)] = 119;
            queryPosition[ComponentLoader.AttachToolbar(32272)] = 120;
            queryPosition[ComponentLoader.AttachToolbar(32636)] = 121;
            queryPosition[ComponentLoader.AttachToolbar(33740)] = 122;
            queryPosition[ComponentLoader.AttachToolbar(31909)] = 123;
            queryPosition[ComponentLoader.AttachToolbar(32561)] = 124;
            // The last write with argument 32041. If the key matches the earlier ones, this value,
            // 125, is what queryPosition holds for it once the method returns.
            queryPosition[ComponentLoader.AttachToolbar(32041)] = 125;
            queryPosition[ComponentLoader.AttachToolbar(33853)] = 126;
            queryPosition[ComponentLoader.AttachToolbar(33369)] = 127;
            queryPosition[ComponentLoader.AttachToolbar(31691)] = 128;
            queryPosition[ComponentLoader.AttachToolbar(31712)] = 129;
            queryPosition[ComponentLoader.AttachToolbar(31721)] = 130;
            queryPosition[ComponentLoader.AttachToolbar(31790)] = 131;
            queryPosition[ComponentLoader.AttachToolbar(31755)] = 132;
            queryPosition[ComponentLoader.AttachToolbar(32741)] = 133;
            queryPosition[ComponentLoader.AttachToolbar(31775)] = 134;
            queryPosition[ComponentLoader.AttachToolbar(32326)] = 135;
            queryPosition[ComponentLoader.AttachToolbar(32917)] = 136;
            queryPosition[ComponentLoader.AttachToolbar(32434)] = 137;
            queryPosition[ComponentLoader.AttachToolbar(31855)] = 138;
            queryPosition[ComponentLoader.AttachToolbar(32610)] = 139;
            // Argument 31129 was already written with position 13. With equal keys, this later
            // write replaces 13 with 140, and no entry is left with the value 13.
            queryPosition[ComponentLoader.AttachToolbar(31129)] = 140;
            queryPosition[ComponentLoader.AttachToolbar(32834)] = 141;
            queryPosition[ComponentLoader.AttachToolbar(32283)] = 142;
            queryPosition[ComponentLoader.AttachToolbar(32760)] = 143;
            queryPosition[ComponentLoader.AttachToolbar(32677)] = 144;
            queryPosition[ComponentLoader.AttachToolbar(32811)] = 145;
            queryPosition[ComponentLoader.AttachToolbar(32890)] = 146;
            queryPosition[ComponentLoader.AttachToolbar(32240)] = 147;
            queryPosition[ComponentLoader.AttachToolbar(32631)] = 148;
            queryPosition[ComponentLoader.AttachToolbar(32022)] = 149;
            queryPosition[ComponentLoader.AttachToolbar(31993)] = 150;
            queryPosition[ComponentLoader.AttachToolbar(32352)] = 151;
            queryPosition[ComponentLoader.AttachToolbar(32587)] = 152;
            queryPosition[ComponentLoader.AttachToolbar(32488)] = 153;
            queryPosition[ComponentLoader.AttachToolbar(32135)] = 154;
            queryPosition[ComponentLoader.AttachToolbar(32707)] = 155;
            queryPosition[ComponentLoader.AttachToolbar(32662)] = 156;
            queryPosition[ComponentLoader.AttachToolbar(32784)] = 157;
            queryPosition[ComponentLoader.AttachToolbar(32204)] = 158;
            queryPosition[ComponentLoader.AttachToolbar(32991)] = 159;
            queryPosition[ComponentLoader.AttachToolbar(32936)] = 160;
            queryPosition[ComponentLoader.AttachToolbar(32949)] = 161;
            queryPosition[ComponentLoader.AttachToolbar(33015)] = 162;
            queryPosition[ComponentLoader.AttachToolbar(32972)] = 163;
            queryPosition[ComponentLoader.AttachToolbar(33004)] = 164;
            // Argument 32429 is close to 32434 above but is a different argument. It is a separate
            // write that takes its own position, 165.
            queryPosition[ComponentLoader.AttachToolbar(32429)] = 165;
            queryPosition[ComponentLoader.AttachToolbar(33028)] = 166;
            queryPosition[ComponentLoader.AttachToolbar(33100)] = 167;
            queryPosition[ComponentLoader.AttachToolbar(33045)] = 168;
            queryPosition[ComponentLoader.AttachToolbar(33058)] = 169;
            queryPosition[ComponentLoader.AttachToolbar(33081)] = 170;
            queryPosition[ComponentLoader.AttachToolbar(33168)] = 171;
            queryPosition[ComponentLoader.AttachToolbar(33113)] = 172;
            queryPosition[ComponentLoader.AttachToolbar(33126)] = 173;
            queryPosition[ComponentLoader.AttachToolbar(33149)] = 174;
            queryPosition[ComponentLoader.AttachToolbar(32655)] = 175;
            queryPosition[ComponentLoader.AttachToolbar(33181)] = 176;
            queryPosition[ComponentLoader.AttachToolbar(33249)] = 177;
            queryPosition[ComponentLoader.AttachToolbar(33194)] = 178;
            queryPosition[ComponentLoader.AttachToolbar(33207)] = 179;
            queryPosition[ComponentLoader.AttachToolbar(33262)] = 180;
            queryPosition[ComponentLoader.AttachToolbar(33230)] = 181;
            queryPosition[ComponentLoader.AttachToolbar(32873)] = 182;
            queryPosition[ComponentLoader.AttachToolbar(32470)] = 183;
            queryPosition[ComponentLoader.AttachToolbar(33343)] = 184;
            queryPosition[ComponentLoader.AttachToolbar(33288)] = 185;
            queryPosition[ComponentLoader.AttachToolbar(33301)] = 186;
            queryPosition[ComponentLoader.AttachToolbar(33324)] = 187;
            queryPosition[ComponentLoader.AttachToolbar(33356)] = 188;
            queryPosition[ComponentLoader.AttachToolbar(32696)] = 189;
            queryPosition[ComponentLoader.AttachToolbar(32566)] = 190;
            queryPosition[ComponentLoader.AttachToolbar(33456)] = 191;
            queryPosition[ComponentLoader.AttachToolbar(33401)] = 192;
            queryPosition[ComponentLoader.AttachToolbar(33414)] = 193;
            queryPosition[ComponentLoader.AttachToolbar(33480)] = 194;
            queryPosition[ComponentLoader.AttachToolbar(33437)] = 195;
            queryPosition[ComponentLoader.AttachToolbar(33469)] = 196;
            queryPosition[ComponentLoader.AttachToolbar(32513)] = 197;
            queryPosition[ComponentLoader.AttachToolbar(33493)] = 198;
            queryPosition[ComponentLoader.AttachToolbar(33565)] = 199;
            queryPosition[ComponentLoader.AttachToolbar(33510)] = 200;
            queryPosition[ComponentLoader.AttachToolbar(33523)] = 201;
            queryPosition[ComponentLoader.AttachToolbar(33546)] = 202;
            queryPosition[ComponentLoader.AttachToolbar(33633)] = 203;
            queryPosition[ComponentLoader.AttachToolbar(33578)] = 204;
            queryPosition[ComponentLoader.AttachToolbar(33591)] = 205;
            queryPosition[ComponentLoader.AttachToolbar(33614)] = 206;
            queryPosition[ComponentLoader.AttachToolbar(32866)] = 207;
            queryPosition[ComponentLoader.AttachToolbar(33646)] = 208;
            queryPosition[ComponentLoader.AttachToolbar(33714)] = 209;
            queryPosition[ComponentLoader.AttachToolbar(33659)] = 210;
            queryPosition[ComponentLoader.AttachToolbar(33672)] = 211;
            queryPosition[ComponentLoader.AttachToolbar(33727)] = 212;
            queryPosition[ComponentLoader.AttachToolbar(33695)] = 213;
            queryPosition[ComponentLoader.AttachToolbar(32728)] = 214;
            queryPosition[ComponentLoader.AttachToolbar(32548)] = 215;
            queryPosition[ComponentLoader.AttachToolbar(33808)] = 216;
            queryPosition[ComponentLoader.AttachToolbar(33753)] = 217;
            queryPosition[ComponentLoader.AttachToolbar(33766)] = 218;
            queryPosition[ComponentLoader.AttachToolbar(33789)] = 219;
            queryPosition[ComponentLoader.AttachToolbar(33821)] = 220;
            queryPosition[ComponentLoader.AttachToolbar(32773)] = 221;
            // The final write and the highest position, 222. The 223 writes use 216 distinct
            // arguments, so the finished table holds at most 216 entries. Its values run from 0 to
            // 222 with gaps wherever a repeated key was overwritten.
            queryPosition[ComponentLoader.AttachToolbar(33834)] = 222;
        }
    }
}
