/*
 * Builds the static nextHandler lookup that turns a string into a fixed integer position. It makes
 * 223 assignments: each key comes from OutlineStack.UpdateCondition called with an integer
 * argument, and the positions run 0 through 222 in the order written. BuildServer first puts a
 * fresh Dictionary in the field, so the finished table holds only what this method writes. Code
 * that reads nextHandler after this method has run gets the position for a string it looks up.
 * Because indexer assignment overwrites, a key written more than once keeps only its last
 * position.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Android
{
    internal partial class NetworkFactory : ControlSettings
    {
        /// <summary>
        /// Builds the whole table on each call by replacing the field rather than clearing it. A
        /// caller that kept a reference to the old dictionary still sees the old contents. Readers
        /// that look up nextHandler before the first call find whatever the field held then, not
        /// these entries.
        /// </summary>
        private static void BuildServer()
        {
// The dictionary uses the default string comparer, so lookups are ordinal and case-sensitive: a
// string that differs only in letter case from a key does not match. No capacity is given, so the
// dictionary grows as the entries are added.
nextHandler = new Dictionary<string, int>();
// Each line asks UpdateCondition for the key string and stores the next position through the
// indexer, not Add. With the indexer, a repeated key replaces the earlier value instead of
// throwing ArgumentException. If UpdateCondition returned null, the indexer would throw
// ArgumentNullException and leave the table partly filled.
nextHandler[OutlineStack.UpdateCondition(30922)] = 0;
nextHandler[OutlineStack.UpdateCondition(30933)] = 1;
nextHandler[OutlineStack.UpdateCondition(30946)] = 2;
nextHandler[OutlineStack.UpdateCondition(30963)] = 3;
nextHandler[OutlineStack.UpdateCondition(30984)] = 4;
nextHandler[OutlineStack.UpdateCondition(30997)] = 5;
nextHandler[OutlineStack.UpdateCondition(31012)] = 6;
nextHandler[OutlineStack.UpdateCondition(31807)] = 7;
nextHandler[OutlineStack.UpdateCondition(31052)] = 8;
nextHandler[OutlineStack.UpdateCondition(31071)] = 9;
nextHandler[OutlineStack.UpdateCondition(31092)] = 10;
nextHandler[OutlineStack.UpdateCondition(31109)] = 11;
nextHandler[OutlineStack.UpdateCondition(31118)] = 12;
// The argument 31129 is passed again further down with position 140. Because the later write
// replaces this one, a lookup of this key yields 140, not 13.
nextHandler[OutlineStack.UpdateCondition(31129)] = 13;
nextHandler[OutlineStack.UpdateCondition(31142)] = 14;
nextHandler[OutlineStack.UpdateCondition(31155)] = 15;
nextHandler[OutlineStack.UpdateCondition(31166)] = 16;
nextHandler[OutlineStack.UpdateCondition(31175)] = 17;
nextHandler[OutlineStack.UpdateCondition(31182)] = 18;
nextHandler[OutlineStack.UpdateCondition(31189)] = 19;
nextHandler[OutlineStack.UpdateCondition(31200)] = 20;
nextHandler[OutlineStack.UpdateCondition(31209)] = 21;
nextHandler[OutlineStack.UpdateCondition(31218)] = 22;
nextHandler[OutlineStack.UpdateCondition(31225)] = 23;
nextHandler[OutlineStack.UpdateCondition(31236)] = 24;
nextHandler[OutlineStack.UpdateCondition(31247)] = 25;
nextHandler[OutlineStack.UpdateCondition(31256)] = 26;
nextHandler[OutlineStack.UpdateCondition(31267)] = 27;
nextHandler[OutlineStack.UpdateCondition(31286)] = 28;
nextHandler[OutlineStack.UpdateCondition(31295)] = 29;
nextHandler[OutlineStack.UpdateCondition(31306)] = 30;
nextHandler[OutlineStack.UpdateCondition(31321)] = 31;
nextHandler[OutlineStack.UpdateCondition(31338)] = 32;
nextHandler[OutlineStack.UpdateCondition(31343)] = 33;
nextHandler[OutlineStack.UpdateCondition(31346)] = 34;
nextHandler[OutlineStack.UpdateCondition(31349)] = 35;
nextHandler[OutlineStack.UpdateCondition(31352)] = 36;
nextHandler[OutlineStack.UpdateCondition(31355)] = 37;
nextHandler[OutlineStack.UpdateCondition(31358)] = 38;
nextHandler[OutlineStack.UpdateCondition(31361)] = 39;
// This argument sits far below its neighbours, but the position still follows the running
// sequence: 40 comes right after 39. The table's positions depend only on the order of the lines,
// not on the size of the argument.
nextHandler[OutlineStack.UpdateCondition(166)] = 40;
nextHandler[OutlineStack.UpdateCondition(31364)] = 41;
nextHandler[OutlineStack.UpdateCondition(31367)] = 42;
nextHandler[OutlineStack.UpdateCondition(31370)] = 43;
nextHandler[OutlineStack.UpdateCondition(31373)] = 44;
nextHandler[OutlineStack.UpdateCondition(31376)] = 45;
nextHandler[OutlineStack.UpdateCondition(31379)] = 46;
nextHandler[OutlineStack.UpdateCondition(31382)] = 47;
nextHandler[OutlineStack.UpdateCondition(31385)] = 48;
nextHandler[OutlineStack.UpdateCondition(31388)] = 49;
nextHandler[OutlineStack.UpdateCondition(31391)] = 50;
nextHandler[OutlineStack.UpdateCondition(31394)] = 51;
nextHandler[OutlineStack.UpdateCondition(31397)] = 52;
nextHandler[OutlineStack.UpdateCondition(31400)] = 53;
// Like the entry at position 40, this small argument still takes the next number in the sequence,
// 54.
nextHandler[OutlineStack.UpdateCondition(163)] = 54;
nextHandler[OutlineStack.UpdateCondition(31403)] = 55;
nextHandler[OutlineStack.UpdateCondition(31406)] = 56;
nextHandler[OutlineStack.UpdateCondition(31409)] = 57;
nextHandler[OutlineStack.UpdateCondition(31412)] = 58;
nextHandler[OutlineStack.UpdateCondition(31415)] = 59;
nextHandler[OutlineStack.UpdateCondition(31438)] = 60;
nextHandler[OutlineStack.UpdateCondition(31457)] = 61;
nextHandler[OutlineStack.UpdateCondition(31482)] = 62;
nextHandler[OutlineStack.UpdateCondition(31505)] = 63;
nextHandler[OutlineStack.UpdateCondition(32229)] = 64;
nextHandler[OutlineStack.UpdateCondition(31545)] = 65;
nextHandler[OutlineStack.UpdateCondition(31548)] = 66;
nextHandler[OutlineStack.UpdateCondition(31551)] = 67;
nextHandler[OutlineStack.UpdateCondition(31554)] = 68;
nextHandler[OutlineStack.UpdateCondition(31557)] = 69;
nextHandler[OutlineStack.UpdateCondition(31560)] = 70;
nextHandler[OutlineStack.UpdateCondition(31563)] = 71;
nextHandler[OutlineStack.UpdateCondition(31566)] = 72;
nextHandler[OutlineStack.UpdateCondition(31569)] = 73;
nextHandler[OutlineStack.UpdateCondition(31572)] = 74;
nextHandler[OutlineStack.UpdateCondition(31575)] = 75;
nextHandler[OutlineStack.UpdateCondition(31578)] = 76;
nextHandler[OutlineStack.UpdateCondition(31581)] = 77;
nextHandler[OutlineStack.UpdateCondition(31584)] = 78;
nextHandler[OutlineStack.UpdateCondition(31587)] = 79;
nextHandler[OutlineStack.UpdateCondition(31590)] = 80;
nextHandler[OutlineStack.UpdateCondition(31593)] = 81;
nextHandler[OutlineStack.UpdateCondition(31596)] = 82;
nextHandler[OutlineStack.UpdateCondition(31599)] = 83;
nextHandler[OutlineStack.UpdateCondition(31602)] = 84;
nextHandler[OutlineStack.UpdateCondition(31605)] = 85;
nextHandler[OutlineStack.UpdateCondition(31608)] = 86;
nextHandler[OutlineStack.UpdateCondition(31611)] = 87;
nextHandler[OutlineStack.UpdateCondition(31614)] = 88;
nextHandler[OutlineStack.UpdateCondition(31617)] = 89;
nextHandler[OutlineStack.UpdateCondition(31620)] = 90;
nextHandler[OutlineStack.UpdateCondition(31623)] = 91;
nextHandler[OutlineStack.UpdateCondition(31642)] = 92;
nextHandler[OutlineStack.UpdateCondition(31649)] = 93;
nextHandler[OutlineStack.UpdateCondition(31670)] = 94;
// The argument 32041 is written here with 95. It is written again with 97, 109, 111, 112, 117 and
// finally 125, and each write replaces the one before. Once the method ends, this key maps to 125,
// and no entry holds 95, 97, 109, 111, 112 or 117.
nextHandler[OutlineStack.UpdateCondition(32041)] = 95;
// From about this point the arguments no longer rise with the positions; they jump around. A
// lookup depends only on which key was written last with which position, not on how the arguments
// are ordered.
nextHandler[OutlineStack.UpdateCondition(38015)] = 96;
// This is the second write for the 32041 key. It replaces 95 with 97 and will itself be replaced
// further down.
nextHandler[OutlineStack.UpdateCondition(32041)] = 97;
nextHandler[OutlineStack.UpdateCondition(32054)] = 98;
nextHandler[OutlineStack.UpdateCondition(31762)] = 99;
nextHandler[OutlineStack.UpdateCondition(32083)] = 100;
nextHandler[OutlineStack.UpdateCondition(32164)] = 101;
nextHandler[OutlineStack.UpdateCondition(31961)] = 102;
nextHandler[OutlineStack.UpdateCondition(31974)] = 103;
nextHandler[OutlineStack.UpdateCondition(32251)] = 104;
nextHandler[OutlineStack.UpdateCondition(32181)] = 105;
nextHandler[OutlineStack.UpdateCondition(33275)] = 106;
nextHandler[OutlineStack.UpdateCondition(31882)] = 107;
nextHandler[OutlineStack.UpdateCondition(32483)] = 108;
// This is the third write for the 32041 key. It replaces 97 with 109, and lines below go on to
// overwrite it.
nextHandler[OutlineStack.UpdateCondition(32041)] = 109;
nextHandler[OutlineStack.UpdateCondition(33388)] = 110;
nextHandler[OutlineStack.UpdateCondition(32041)] = 111;
// Two writes in a row to the 32041 key: 111 is replaced by 112 at once, so only the later value
// survives to the next overwrite.
nextHandler[OutlineStack.UpdateCondition(32041)] = 112;
nextHandler[OutlineStack.UpdateCondition(31526)] = 113;
nextHandler[OutlineStack.UpdateCondition(31031)] = 114;
nextHandler[OutlineStack.UpdateCondition(31830)] = 115;
nextHandler[OutlineStack.UpdateCondition(32108)] = 116;
// This write for the 32041 key sets 117, which one more later line replaces.
nextHandler[OutlineStack.UpdateCondition(32041)] = 117;
nextHandler[OutlineStack.UpdateCondition(31948)] = 118;
nextHandler[OutlineStack.UpdateCondition(32416)] = 119;
nextHandler[OutlineStack.UpdateCondition(32272)] = 120;
nextHandler[OutlineStack.UpdateCondition(32636)] = 121;
nextHandler[OutlineStack.UpdateCondition(33740)] = 122;
nextHandler[OutlineStack.UpdateCondition(31909)] = 123;
nextHandler[OutlineStack.UpdateCondition(32561)] = 124;
// This is the last write for the 32041 key, so 125 is the value any lookup of that string returns.
nextHandler[OutlineStack.UpdateCondition(32041)] = 125;
nextHandler[OutlineStack.UpdateCondition(33853)] = 126;
nextHandler[OutlineStack.UpdateCondition(33369)] = 127;
nextHandler[OutlineStack.UpdateCondition(31691)] = 128;
nextHandler[OutlineStack.UpdateCondition(31712)] = 129;
nextHandler[OutlineStack.UpdateCondition(31721)] = 130;
nextHandler[OutlineStack.UpdateCondition(31790)] = 131;
nextHandler[OutlineStack.UpdateCondition(31755)] = 132;
nextHandler[OutlineStack.UpdateCondition(32741)] = 133;
nextHandler[OutlineStack.UpdateCondition(31775)] = 134;
nextHandler[OutlineStack.UpdateCondition(32326)] = 135;
nextHandler[OutlineStack.UpdateCondition(32917)] = 136;
nextHandler[OutlineStack.UpdateCondition(32434)] = 137;
nextHandler[OutlineStack.UpdateCondition(31855)] = 138;
nextHandler[OutlineStack.UpdateCondition(32610)] = 139;
// The 31129 key was first given 13. This later write replaces it, so the key ends with 140.
nextHandler[OutlineStack.UpdateCondition(31129)] = 140;
nextHandler[OutlineStack.UpdateCondition(32834)] = 141;
nextHandler[OutlineStack.UpdateCondition(32283)] = 142;
nextHandler[OutlineStack.UpdateCondition(32760)] = 143;
nextHandler[OutlineStack.UpdateCondition(32677)] = 144;
nextHandler[OutlineStack.UpdateCondition(32811)] = 145;
nextHandler[OutlineStack.UpdateCondition(32890)] = 146;
nextHandler[OutlineStack.UpdateCondition(32240)] = 147;
nextHandler[OutlineStack.UpdateCondition(32631)] = 148;
nextHandler[OutlineStack.UpdateCondition(32022)] = 149;
nextHandler[OutlineStack.UpdateCondition(31993)] = 150;
nextHandler[OutlineStack.UpdateCondition(32352)] = 151;
nextHandler[OutlineStack.UpdateCondition(32587)] = 152;
nextHandler[OutlineStack.UpdateCondition(32488)] = 153;
nextHandler[OutlineStack.UpdateCondition(32135)] = 154;
nextHandler[OutlineStack.UpdateCondition(32707)] = 155;
nextHandler[OutlineStack.UpdateCondition(32662)] = 156;
nextHandler[OutlineStack.UpdateCondition(32784)] = 157;
nextHandler[OutlineStack.UpdateCondition(32204)] = 158;
// Position 159 goes to the argument 32991, placed between larger and smaller arguments. The
// positions keep counting up by one whatever the argument is.
nextHandler[OutlineStack.UpdateCondition(32991)] = 159;
nextHandler[OutlineStack.UpdateCondition(32936)] = 160;
nextHandler[OutlineStack.UpdateCondition(32949)] = 161;
nextHandler[OutlineStack.UpdateCondition(33015)] = 162;
nextHandler[OutlineStack.UpdateCondition(32972)] = 163;
nextHandler[OutlineStack.UpdateCondition(33004)] = 164;
nextHandler[OutlineStack.UpdateCondition(32429)] = 165;
nextHandler[OutlineStack.UpdateCondition(33028)] = 166;
nextHandler[OutlineStack.UpdateCondition(33100)] = 167;
nextHandler[OutlineStack.UpdateCondition(33045)] = 168;
nextHandler[OutlineStack.UpdateCondition(33058)] = 169;
nextHandler[OutlineStack.UpdateCondition(33081)] = 170;
nextHandler[OutlineStack.UpdateCondition(33168)] = 171;
nextHandler[OutlineStack.UpdateCondition(33113)] = 172;
nextHandler[OutlineStack.UpdateCondition(33126)] = 173;
nextHandler[OutlineStack.UpdateCondition(33149)] = 174;
nextHandler[OutlineStack.UpdateCondition(32655)] = 175;
nextHandler[OutlineStack.UpdateCondition(33181)] = 176;
nextHandler[OutlineStack.UpdateCondition(33249)] = 177;
nextHandler[OutlineStack.UpdateCondition(33194)] = 178;
nextHandler[OutlineStack.UpdateCondition(33207)] = 179;
nextHandler[OutlineStack.UpdateCondition(33262)] = 180;
nextHandler[OutlineStack.UpdateCondition(33230)] = 181;
nextHandler[OutlineStack.UpdateCondition(32873)] = 182;
nextHandler[OutlineStack.UpdateCondition(32470)] = 183;
nextHandler[OutlineStack.UpdateCondition(33343)] = 184;
nextHandler[OutlineStack.UpdateCondition(33288)] = 185;
nextHandler[OutlineStack.UpdateCondition(33301)] = 186;
nextHandler[OutlineStack.UpdateCondition(33324)] = 187;
// From here the arguments still do not rise with the positions. Each key's final position is
// simply the number written on its own line, unless a later line reuses the same argument.
nextHandler[OutlineStack.UpdateCondition(33356)] = 188;
nextHandler[OutlineStack.UpdateCondition(32696)] = 189;
nextHandler[OutlineStack.UpdateCondition(32566)] = 190;
nextHandler[OutlineStack.UpdateCondition(33456)] = 191;
nextHandler[OutlineStack.UpdateCondition(33401)] = 192;
nextHandler[OutlineStack.UpdateCondition(33414)] = 193;
nextHandler[OutlineStack.UpdateCondition(33480)] = 194;
nextHandler[OutlineStack.UpdateCondition(33437)] = 195;
nextHandler[OutlineStack.UpdateCondition(33469)] = 196;
nextHandler[OutlineStack.UpdateCondition(32513)] = 197;
nextHandler[OutlineStack.UpdateCondition(33493)] = 198;
nextHandler[OutlineStack.UpdateCondition(33565)] = 199;
nextHandler[OutlineStack.UpdateCondition(33510)] = 200;
nextHandler[OutlineStack.UpdateCondition(33523)] = 201;
nextHandler[OutlineStack.UpdateCondition(33546)] = 202;
nextHandler[OutlineStack.UpdateCondition(33633)] = 203;
nextHandler[OutlineStack.UpdateCondition(33578)] = 204;
nextHandler[OutlineStack.UpdateCondition(33591)] = 205;
nextHandler[OutlineStack.UpdateCondition(33614)] = 206;
nextHandler[OutlineStack.UpdateCondition(32866)] = 207;
nextHandler[OutlineStack.UpdateCondition(33646)] = 208;
nextHandler[OutlineStack.UpdateCondition(33714)] = 209;
nextHandler[OutlineStack.UpdateCondition(33659)] = 210;
nextHandler[OutlineStack.UpdateCondition(33672)] = 211;
nextHandler[OutlineStack.UpdateCondition(33727)] = 212;
nextHandler[OutlineStack.UpdateCondition(33695)] = 213;
nextHandler[OutlineStack.UpdateCondition(32728)] = 214;
nextHandler[OutlineStack.UpdateCondition(32548)] = 215;
nextHandler[OutlineStack.UpdateCondition(33808)] = 216;
nextHandler[OutlineStack.UpdateCondition(33753)] = 217;
nextHandler[OutlineStack.UpdateCondition(33766)] = 218;
nextHandler[OutlineStack.UpdateCondition(33789)] = 219;
nextHandler[OutlineStack.UpdateCondition(33821)] = 220;
            // The last two assignments fill positions 221 and 222. Counting the repeated 32041
            // writes and the repeated 31129 write, the table holds at most 216 entries once the
            // method returns. It holds fewer if UpdateCondition returns the same string for
            // different arguments.
            nextHandler[OutlineStack.UpdateCondition(32773)] = 221;
            // Position 222 is the highest value stored. Any code that uses a looked-up position as
            // an index has to allow values up to 222.
            nextHandler[OutlineStack.UpdateCondition(33834)] = 222;
        }
    }
}
