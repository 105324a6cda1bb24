/*
 * Builds two static lookup tables that map strings to small integer codes from 0 to 222. Each key
 * is the string that ConfigStream.SplitClient returns for a fixed integer argument, and each value
 * is that line's position in the list. AllocateLine fills windowEnabled and ClearProject fills
 * parentUserData. Both use the same argument-to-value sequence, so the two tables end up with
 * identical contents but are separate objects. Each method replaces its field with a fresh
 * dictionary on every call, so a table must be read only after its method has run.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.iOS
{
    internal partial class LineTree : ControlEditor
    {
        /// <summary>
        /// Rebuilds windowEnabled from scratch: it creates an empty dictionary and then writes one
        /// entry per line, with values from 0 up to 222 in source order. The indexer setter is used
        /// instead of Add, so a key that comes up twice overwrites its earlier value and no
        /// exception is thrown. If SplitClient returns the same string for the same argument, the
        /// repeated arguments below collapse into single entries. Calling this again discards the
        /// previous table and builds an equal one, provided SplitClient returns the same strings
        /// each time.
        /// </summary>
        private static void AllocateLine()
        {
            // The field points at the new, empty dictionary before any entries are written. Code
            // that reads windowEnabled while this method is still running may find only some of
            // the entries. Code that kept a reference to the previous dictionary still holds the
            // old table and does not see this one.
            windowEnabled = new Dictionary<string, int>();
            // Keys are whatever SplitClient returns for each argument. The default string comparer
            // is used, so matching is ordinal and case-sensitive. If SplitClient returned null for
            // any argument, the indexer would throw ArgumentNullException and stop filling the
            // rest of the table.
            windowEnabled[ConfigStream.SplitClient(30922)] = 0;
            windowEnabled[ConfigStream.SplitClient(30933)] = 1;
            windowEnabled[ConfigStream.SplitClient(30946)] = 2;
            windowEnabled[ConfigStream.SplitClient(30963)] = 3;
            windowEnabled[ConfigStream.SplitClient(30984)] = 4;
            windowEnabled[ConfigStream.SplitClient(30997)] = 5;
            windowEnabled[ConfigStream.SplitClient(31012)] = 6;
            // The argument 31807 breaks the rising run of arguments around it, but the value is
            // still 7. Values follow the line's position, not the size of the argument. For
            // example, SplitClient(31012) maps to 6 and SplitClient(31807) maps to 7.
            windowEnabled[ConfigStream.SplitClient(31807)] = 7;
            windowEnabled[ConfigStream.SplitClient(31052)] = 8;
            windowEnabled[ConfigStream.SplitClient(31071)] = 9;
            windowEnabled[ConfigStream.SplitClient(31092)] = 10;
            windowEnabled[ConfigStream.SplitClient(31109)] = 11;
            windowEnabled[ConfigStream.SplitClient(31118)] = 12;
            // The argument 31129 is used again further down with value 140. Because that later
            // write replaces this one, a lookup with this key gives 140, not 13, once the method
            // returns.
            windowEnabled[ConfigStream.SplitClient(31129)] = 13;
            windowEnabled[ConfigStream.SplitClient(31142)] = 14;
            windowEnabled[ConfigStream.SplitClient(31155)] = 15;
            windowEnabled[ConfigStream.SplitClient(31166)] = 16;
            windowEnabled[ConfigStream.SplitClient(31175)] = 17;
            windowEnabled[ConfigStream.SplitClient(31182)] = 18;
            windowEnabled[ConfigStream.SplitClient(31189)] = 19;
            windowEnabled[ConfigStream.SplitClient(31200)] = 20;
            windowEnabled[ConfigStream.SplitClient(31209)] = 21;
            windowEnabled[ConfigStream.SplitClient(31218)] = 22;
            windowEnabled[ConfigStream.SplitClient(31225)] = 23;
            windowEnabled[ConfigStream.SplitClient(31236)] = 24;
            windowEnabled[ConfigStream.SplitClient(31247)] = 25;
            windowEnabled[ConfigStream.SplitClient(31256)] = 26;
            windowEnabled[ConfigStream.SplitClient(31267)] = 27;
            windowEnabled[ConfigStream.SplitClient(31286)] = 28;
            windowEnabled[ConfigStream.SplitClient(31295)] = 29;
            windowEnabled[ConfigStream.SplitClient(31306)] = 30;
            windowEnabled[ConfigStream.SplitClient(31321)] = 31;
            windowEnabled[ConfigStream.SplitClient(31338)] = 32;
            windowEnabled[ConfigStream.SplitClient(31343)] = 33;
            windowEnabled[ConfigStream.SplitClient(31346)] = 34;
            windowEnabled[ConfigStream.SplitClient(31349)] = 35;
            windowEnabled[ConfigStream.SplitClient(31352)] = 36;
            windowEnabled[ConfigStream.SplitClient(31355)] = 37;
            windowEnabled[ConfigStream.SplitClient(31358)] = 38;
            windowEnabled[ConfigStream.SplitClient(31361)] = 39;
            // The argument 166 is far below its neighbours, which are near 31361 and 31364. The
            // value still follows the count and is 40.
            windowEnabled[ConfigStream.SplitClient(166)] = 40;
            windowEnabled[ConfigStream.SplitClient(31364)] = 41;
            windowEnabled[ConfigStream.SplitClient(31367)] = 42;
            windowEnabled[ConfigStream.SplitClient(31370)] = 43;
            windowEnabled[ConfigStream.SplitClient(31373)] = 44;
            windowEnabled[ConfigStream.SplitClient(31376)] = 45;
            windowEnabled[ConfigStream.SplitClient(31379)] = 46;
            windowEnabled[ConfigStream.SplitClient(31382)] = 47;
            windowEnabled[ConfigStream.SplitClient(31385)] = 48;
            windowEnabled[ConfigStream.SplitClient(31388)] = 49;
            windowEnabled[ConfigStream.SplitClient(31391)] = 50;
            windowEnabled[ConfigStream.SplitClient(31394)] = 51;
            windowEnabled[ConfigStream.SplitClient(31397)] = 52;
            windowEnabled[ConfigStream.SplitClient(31400)] = 53;
            // Like 166 above, the small argument 163 gets the next value in sequence, 54.
            windowEnabled[ConfigStream.SplitClient(163)] = 54;
            windowEnabled[ConfigStream.SplitClient(31403)] = 55;
            windowEnabled[ConfigStream.SplitClient(31406)] = 56;
            windowEnabled[ConfigStream.SplitClient(31409)] = 57;
            windowEnabled[ConfigStream.SplitClient(31412)] = 58;
            windowEnabled[ConfigStream.SplitClient(31415)] = 59;
            windowEnabled[ConfigStream.SplitClient(31438)] = 60;
            windowEnabled[ConfigStream.SplitClient(31457)] = 61;
            windowEnabled[ConfigStream.SplitClient(31482)] = 62;
            windowEnabled[ConfigStream.SplitClient(31505)] = 63;
            windowEnabled[ConfigStream.SplitClient(32229)] = 64;
            windowEnabled[ConfigStream.SplitClient(31545)] = 65;
            windowEnabled[ConfigStream.SplitClient(31548)] = 66;
            windowEnabled[ConfigStream.SplitClient(31551)] = 67;
            windowEnabled[ConfigStream.SplitClient(31554)] = 68;
            windowEnabled[ConfigStream.SplitClient(31557)] = 69;
            windowEnabled[ConfigStream.SplitClient(31560)] = 70;
            windowEnabled[ConfigStream.SplitClient(31563)] = 71;
            windowEnabled[ConfigStream.SplitClient(31566)] = 72;
            windowEnabled[ConfigStream.SplitClient(31569)] = 73;
            windowEnabled[ConfigStream.SplitClient(31572)] = 74;
            windowEnabled[ConfigStream.SplitClient(31575)] = 75;
            windowEnabled[ConfigStream.SplitClient(31578)] = 76;
            windowEnabled[ConfigStream.SplitClient(31581)] = 77;
            windowEnabled[ConfigStream.SplitClient(31584)] = 78;
            windowEnabled[ConfigStream.SplitClient(31587)] = 79;
            windowEnabled[ConfigStream.SplitClient(31590)] = 80;
            windowEnabled[ConfigStream.SplitClient(31593)] = 81;
            windowEnabled[ConfigStream.SplitClient(31596)] = 82;
            windowEnabled[ConfigStream.SplitClient(31599)] = 83;
            windowEnabled[ConfigStream.SplitClient(31602)] = 84;
            windowEnabled[ConfigStream.SplitClient(31605)] = 85;
            windowEnabled[ConfigStream.SplitClient(31608)] = 86;
            windowEnabled[ConfigStream.SplitClient(31611)] = 87;
            windowEnabled[ConfigStream.SplitClient(31614)] = 88;
            windowEnabled[ConfigStream.SplitClient(31617)] = 89;
            windowEnabled[ConfigStream.SplitClient(31620)] = 90;
            windowEnabled[ConfigStream.SplitClient(31623)] = 91;
            windowEnabled[ConfigStream.SplitClient(31642)] = 92;
            windowEnabled[ConfigStream.SplitClient(31649)] = 93;
            windowEnabled[ConfigStream.SplitClient(31670)] = 94;
            // This is the first of seven uses of the argument 32041 in this method, with values
            // 95, 97, 109, 111, 112, 117 and 125. Each write replaces the one before it. The key
            // therefore ends up holding 125, and values 95, 97, 109, 111, 112 and 117 are not left
            // on any key through this argument.
            windowEnabled[ConfigStream.SplitClient(32041)] = 95;
            // 38015 is the largest argument in the list. It maps to 96, between two writes to the
            // 32041 key.
            windowEnabled[ConfigStream.SplitClient(38015)] = 96;
            // This overwrites the 95 stored two lines earlier under the same argument, so that key
            // now holds 97.
            windowEnabled[ConfigStream.SplitClient(32041)] = 97;
            windowEnabled[ConfigStream.SplitClient(32054)] = 98;
            windowEnabled[ConfigStream.SplitClient(31762)] = 99;
            windowEnabled[ConfigStream.SplitClient(32083)] = 100;
            windowEnabled[ConfigStream.SplitClient(32164)] = 101;
            windowEnabled[ConfigStream.SplitClient(31961)] = 102;
            windowEnabled[ConfigStream.SplitClient(31974)] = 103;
            windowEnabled[ConfigStream.SplitClient(32251)] = 104;
            windowEnabled[ConfigStream.SplitClient(32181)] = 105;
            windowEnabled[ConfigStream.SplitClient(33275)] = 106;
            windowEnabled[ConfigStream.SplitClient(31882)] = 107;
            windowEnabled[ConfigStream.SplitClient(32483)] = 108;
            // This is another write to the 32041 key, so the key now holds 109 instead of 97.
            windowEnabled[ConfigStream.SplitClient(32041)] = 109;
            windowEnabled[ConfigStream.SplitClient(33388)] = 110;
            // Successive writes to the same key: this one stores 111.
            windowEnabled[ConfigStream.SplitClient(32041)] = 111;
            // Immediately replaces the 111 from the line above with 112.
            windowEnabled[ConfigStream.SplitClient(32041)] = 112;
            windowEnabled[ConfigStream.SplitClient(31526)] = 113;
            windowEnabled[ConfigStream.SplitClient(31031)] = 114;
            windowEnabled[ConfigStream.SplitClient(31830)] = 115;
            windowEnabled[ConfigStream.SplitClient(32108)] = 116;
            // The 32041 key now holds 117.
            windowEnabled[ConfigStream.SplitClient(32041)] = 117;
            windowEnabled[ConfigStream.SplitClient(31948)] = 118;
            windowEnabled[ConfigStream.SplitClient(32416)] = 119;
            windowEnabled[ConfigStream.SplitClient(32272)] = 120;
            windowEnabled[ConfigStream.SplitClient(32636)] = 121;
            windowEnabled[ConfigStream.SplitClient(33740)] = 122;
            windowEnabled[ConfigStream.SplitClient(31909)] = 123;
            windowEnabled[ConfigStream.SplitClient(32561)] = 124;
            // This is the last write to the 32041 key, so 125 is the value it keeps after the
            // method returns.
            windowEnabled[ConfigStream.SplitClient(32041)] = 125;
            windowEnabled[ConfigStream.SplitClient(33853)] = 126;
            windowEnabled[ConfigStream.SplitClient(33369)] = 127;
            windowEnabled[ConfigStream.SplitClient(31691)] = 128;
            windowEnabled[ConfigStream.SplitClient(31712)] = 129;
            windowEnabled[ConfigStream.SplitClient(31721)] = 130;
            windowEnabled[ConfigStream.SplitClient(31790)] = 131;
            windowEnabled[ConfigStream.SplitClient(31755)] = 132;
            windowEnabled[ConfigStream.SplitClient(32741)] = 133;
            windowEnabled[ConfigStream.SplitClient(31775)] = 134;
            windowEnabled[ConfigStream.SplitClient(32326)] = 135;
            windowEnabled[ConfigStream.SplitClient(32917)] = 136;
            windowEnabled[ConfigStream.SplitClient(32434)] = 137;
            windowEnabled[ConfigStream.SplitClient(31855)] = 138;
            windowEnabled[ConfigStream.SplitClient(32610)] = 139;
            // This is the second use of the argument 31129. It replaces the 13 written near the
            // top with 140, so 13 is left on no key through this argument.
            windowEnabled[ConfigStream.SplitClient(31129)] = 140;
            windowEnabled[ConfigStream.SplitClient(32834)] = 141;
            windowEnabled[ConfigStream.SplitClient(32283)] = 142;
            windowEnabled[ConfigStream.SplitClient(32760)] = 143;
            windowEnabled[ConfigStream.SplitClient(32677)] = 144;
            windowEnabled[ConfigStream.SplitClient(32811)] = 145;
            windowEnabled[ConfigStream.SplitClient(32890)] = 146;
            windowEnabled[ConfigStream.SplitClient(32240)] = 147;
            windowEnabled[ConfigStream.SplitClient(32631)] = 148;
            windowEnabled[ConfigStream.SplitClient(32022)] = 149;
            windowEnabled[ConfigStream.SplitClient(31993)] = 150;
            windowEnabled[ConfigStream.SplitClient(32352)] = 151;
            windowEnabled[ConfigStream.SplitClient(32587)] = 152;
            windowEnabled[ConfigStream.SplitClient(32488)] = 153;
            windowEnabled[ConfigStream.SplitClient(32135)] = 154;
            windowEnabled[ConfigStream.SplitClient(32707)] = 155;
            windowEnabled[ConfigStream.SplitClient(32662)] = 156;
            windowEnabled[ConfigStream.SplitClient(32784)] = 157;
            windowEnabled[ConfigStream.SplitClient(32204)] = 158;
            windowEnabled[ConfigStream.SplitClient(32991)] = 159;
            windowEnabled[ConfigStream.SplitClient(32936)] = 160;
            windowEnabled[ConfigStream.SplitClient(32949)] = 161;
            windowEnabled[ConfigStream.SplitClient(33015)] = 162;
            windowEnabled[ConfigStream.SplitClient(32972)] = 163;
            windowEnabled[ConfigStream.SplitClient(33004)] = 164;
            windowEnabled[ConfigStream.SplitClient(32429)] = 165;
            windowEnabled[ConfigStream.SplitClient(33028)] = 166;
            windowEnabled[ConfigStream.SplitClient(33100)] = 167;
            windowEnabled[ConfigStream.SplitClient(33045)] = 168;
            windowEnabled[ConfigStream.SplitClient(33058)] = 169;
            windowEnabled[ConfigStream.SplitClient(33081)] = 170;
            windowEnabled[ConfigStream.SplitClient(33168)] = 171;
            windowEnabled[ConfigStream.SplitClient(33113)] = 172;
            windowEnabled[ConfigStream.SplitClient(33126)] = 173;
            windowEnabled[ConfigStream.SplitClient(33149)] = 174;
            windowEnabled[ConfigStream.SplitClient(32655)] = 175;
            windowEnabled[ConfigStream.SplitClient(33181)] = 176;
            windowEnabled[ConfigStream.SplitClient(33249)] = 177;
            windowEnabled[ConfigStream.SplitClient(33194)] = 178;
            windowEnabled[ConfigStream.SplitClient(33207)] = 179;
            windowEnabled[ConfigStream.SplitClient(33262)] = 180;
            windowEnabled[ConfigStream.SplitClient(33230)] = 181;
            windowEnabled[ConfigStream.SplitClient(32873)] = 182;
            windowEnabled[ConfigStream.SplitClient(32470)] = 183;
            windowEnabled[ConfigStream.SplitClient(33343)] = 184;
            windowEnabled[ConfigStream.SplitClient(33288)] = 185;
            windowEnabled[ConfigStream.SplitClient(33301)] = 186;
            windowEnabled[ConfigStream.SplitClient(33324)] = 187;
            windowEnabled[ConfigStream.SplitClient(33356)] = 188;
            windowEnabled[ConfigStream.SplitClient(32696)] = 189;
            windowEnabled[ConfigStream.SplitClient(32566)] = 190;
            windowEnabled[ConfigStream.SplitClient(33456)] = 191;
            windowEnabled[ConfigStream.SplitClient(33401)] = 192;
            windowEnabled[ConfigStream.SplitClient(33414)] = 193;
            windowEnabled[ConfigStream.SplitClient(33480)] = 194;
            windowEnabled[ConfigStream.SplitClient(33437)] = 195;
            windowEnabled[ConfigStream.SplitClient(33469)] = 196;
            windowEnabled[ConfigStream.SplitClient(32513)] = 197;
            windowEnabled[ConfigStream.SplitClient(33493)] = 198;
            windowEnabled[ConfigStream.SplitClient(33565)] = 199;
            windowEnabled[ConfigStream.SplitClient(33510)] = 200;
            windowEnabled[ConfigStream.SplitClient(33523)] = 201;
            windowEnabled[ConfigStream.SplitClient(33546)] = 202;
            windowEnabled[ConfigStream.SplitClient(33633)] = 203;
            windowEnabled[ConfigStream.SplitClient(33578)] = 204;
            windowEnabled[ConfigStream.SplitClient(33591)] = 205;
            windowEnabled[ConfigStream.SplitClient(33614)] = 206;
            windowEnabled[ConfigStream.SplitClient(32866)] = 207;
            windowEnabled[ConfigStream.SplitClient(33646)] = 208;
            windowEnabled[ConfigStream.SplitClient(33714)] = 209;
            windowEnabled[ConfigStream.SplitClient(33659)] = 210;
            windowEnabled[ConfigStream.SplitClient(33672)] = 211;
            windowEnabled[ConfigStream.SplitClient(33727)] = 212;
            windowEnabled[ConfigStream.SplitClient(33695)] = 213;
            windowEnabled[ConfigStream.SplitClient(32728)] = 214;
            windowEnabled[ConfigStream.SplitClient(32548)] = 215;
            windowEnabled[ConfigStream.SplitClient(33808)] = 216;
            windowEnabled[ConfigStream.SplitClient(33753)] = 217;
            windowEnabled[ConfigStream.SplitClient(33766)] = 218;
            windowEnabled[ConfigStream.SplitClient(33789)] = 219;
            windowEnabled[ConfigStream.SplitClient(33821)] = 220;
            windowEnabled[ConfigStream.SplitClient(32773)] = 221;
            // The last entry gives the highest value, 222. Any code that sizes an array or range
            // from these values needs room for indexes 0 through 222.
            windowEnabled[ConfigStream.SplitClient(33834)] = 222;
        }

        /// <summary>
        /// Builds parentUserData with exactly the same argument-to-value sequence as AllocateLine.
        /// The same overwrites happen here: the 31129 key ends at 140 and the 32041 key ends at
        /// 125. The result is a second dictionary with the same contents, not a shared reference to
        /// windowEnabled. A change to the sequence in one method is not carried over to the other.
        /// </summary>
        private static void ClearProject()
        {
            // A new instance is created here, so adding to or removing from parentUserData never
            // affects windowEnabled, and the reverse is also true. As with the other method, the
            // field is set before it is filled.
            parentUserData = new Dictionary<string, int>();
            // Values again start at 0 and grow by one per line. For example, SplitClient(30922)
            // maps to 0 and SplitClient(30933) maps to 1, the same as in windowEnabled.
            parentUserData[ConfigStream.SplitClient(30922)] = 0;
            parentUserData[ConfigStream.SplitClient(30933)] = 1;
            parentUserData[ConfigStream.SplitClient(30946)] = 2;
            parentUserData[ConfigStream.SplitClient(30963)] = 3;
            parentUserData[ConfigStream.SplitClient(30984)] = 4;
            parentUserData[ConfigStream.SplitClient(30997)] = 5;
            parentUserData[ConfigStream.SplitClient(31012)] = 6;
            // 31807 falls out of ascending order here too. Its value is 7, taken from its position
            // in the list.
            parentUserData[ConfigStream.SplitClient(31807)] = 7;
            parentUserData[ConfigStream.SplitClient(31052)] = 8;
            parentUserData[ConfigStream.SplitClient(31071)] = 9;
            parentUserData[ConfigStream.SplitClient(31092)] = 10;
            parentUserData[ConfigStream.SplitClient(31109)] = 11;
            parentUserData[ConfigStream.SplitClient(31118)] = 12;
            // This 13 is replaced later in the method when 31129 is written again with 140.
            parentUserData[ConfigStream.SplitClient(31129)] = 13;
            parentUserData[ConfigStream.SplitClient(31142)] = 14;
            parentUserData[ConfigStream.SplitClient(31155)] = 15;
            parentUserData[ConfigStream.SplitClient(31166)] = 16;
            parentUserData[ConfigStream.SplitClient(31175)] = 17;
            parentUserData[ConfigStream.SplitClient(31182)] = 18;
            parentUserData[ConfigStream.SplitClient(31189)] = 19;
            parentUserData[ConfigStream.SplitClient(31200)] = 20;
            parentUserData[ConfigStream.SplitClient(31209)] = 21;
            parentUserData[ConfigStream.SplitClient(31218)] = 22;
            parentUserData[ConfigStream.SplitClient(31225)] = 23;
            parentUserData[ConfigStream.SplitClient(31236)] = 24;
            parentUserData[ConfigStream.SplitClient(31247)] = 25;
            parentUserData[ConfigStream.SplitClient(31256)] = 26;
            parentUserData[ConfigStream.SplitClient(31267)] = 27;
            parentUserData[ConfigStream.SplitClient(31286)] = 28;
            parentUserData[ConfigStream.SplitClient(31295)] = 29;
            parentUserData[ConfigStream.SplitClient(31306)] = 30;
            parentUserData[ConfigStream.SplitClient(31321)] = 31;
            parentUserData[ConfigStream.SplitClient(31338)] = 32;
            parentUserData[ConfigStream.SplitClient(31343)] = 33;
            parentUserData[ConfigStream.SplitClient(31346)] = 34;
            parentUserData[ConfigStream.SplitClient(31349)] = 35;
            parentUserData[ConfigStream.SplitClient(31352)] = 36;
            parentUserData[ConfigStream.SplitClient(31355)] = 37;
            parentUserData[ConfigStream.SplitClient(31358)] = 38;
            parentUserData[ConfigStream.SplitClient(31361)] = 39;
            // A small argument, 166, maps to 40, matching the other table.
            parentUserData[ConfigStream.SplitClient(166)] = 40;
            parentUserData[ConfigStream.SplitClient(31364)] = 41;
            parentUserData[ConfigStream.SplitClient(31367)] = 42;
            parentUserData[ConfigStream.SplitClient(31370)] = 43;
            parentUserData[ConfigStream.SplitClient(31373)] = 44;
            parentUserData[ConfigStream.SplitClient(31376)] = 45;
            parentUserData[ConfigStream.SplitClient(31379)] = 46;
            parentUserData[ConfigStream.SplitClient(31382)] = 47;
            parentUserData[ConfigStream.SplitClient(31385)] = 48;
            parentUserData[ConfigStream.SplitClient(31388)] = 49;
            parentUserData[ConfigStream.SplitClient(31391)] = 50;
            parentUserData[ConfigStream.SplitClient(31394)] = 51;
            parentUserData[ConfigStream.SplitClient(31397)] = 52;
            parentUserData[ConfigStream.SplitClient(31400)] = 53;
            // The argument 163 maps to 54, the same as in windowEnabled.
            parentUserData[ConfigStream.SplitClient(163)] = 54;
            parentUserData[ConfigStream.SplitClient(31403)] = 55;
            parentUserData[ConfigStream.SplitClient(31406)] = 56;
            parentUserData[ConfigStream.SplitClient(31409)] = 57;
            parentUserData[ConfigStream.SplitClient(31412)] = 58;
            parentUserData[ConfigStream.SplitClient(31415)] = 59;
            parentUserData[ConfigStream.SplitClient(31438)] = 60;
            parentUserData[ConfigStream.SplitClient(31457)] = 61;
            parentUserData[ConfigStream.SplitClient(31482)] = 62;
            parentUserData[ConfigStream.SplitClient(31505)] = 63;
            parentUserData[ConfigStream.SplitClient(32229)] = 64;
            parentUserData[ConfigStream.SplitClient(31545)] = 65;
            parentUserData[ConfigStream.SplitClient(31548)] = 66;
            parentUserData[ConfigStream.SplitClient(31551)] = 67;
            parentUserData[ConfigStream.SplitClient(31554)] = 68;
            parentUserData[ConfigStream.SplitClient(31557)] = 69;
            parentUserData[ConfigStream.SplitClient(31560)] = 70;
            parentUserData[ConfigStream.SplitClient(31563)] = 71;
            parentUserData[ConfigStream.SplitClient(31566)] = 72;
            parentUserData[ConfigStream.SplitClient(31569)] = 73;
            parentUserData[ConfigStream.SplitClient(31572)] = 74;
            parentUserData[ConfigStream.SplitClient(31575)] = 75;
            parentUserData[ConfigStream.SplitClient(31578)] = 76;
            parentUserData[ConfigStream.SplitClient(31581)] = 77;
            parentUserData[ConfigStream.SplitClient(31584)] = 78;
            parentUserData[ConfigStream.SplitClient(31587)] = 79;
            parentUserData[ConfigStream.SplitClient(31590)] = 80;
            parentUserData[ConfigStream.SplitClient(31593)] = 81;
            parentUserData[ConfigStream.SplitClient(31596)] = 82;
            parentUserData[ConfigStream.SplitClient(31599)] = 83;
            parentUserData[ConfigStream.SplitClient(31602)] = 84;
            parentUserData[ConfigStream.SplitClient(31605)] = 85;
            parentUserData[ConfigStream.SplitClient(31608)] = 86;
            parentUserData[ConfigStream.SplitClient(31611)] = 87;
            parentUserData[ConfigStream.SplitClient(31614)] = 88;
            parentUserData[ConfigStream.SplitClient(31617)] = 89;
            parentUserData[ConfigStream.SplitClient(31620)] = 90;
            parentUserData[ConfigStream.SplitClient(31623)] = 91;
            parentUserData[ConfigStream.SplitClient(31642)] = 92;
            parentUserData[ConfigStream.SplitClient(31649)] = 93;
            parentUserData[ConfigStream.SplitClient(31670)] = 94;
            // The 32041 key is written seven times in this method as well, and only the last
            // value, 125, remains.
            parentUserData[ConfigStream.SplitClient(32041)] = 95;
            // 38015 maps to 96, the same as in the other table.
            parentUserData[ConfigStream.SplitClient(38015)] = 96;
            // This replaces 95 with 97 under the 32041 key.
            parentUserData[ConfigStream.SplitClient(32041)] = 97;
            parentUserData[ConfigStream.SplitClient(32054)] = 98;
            parentUserData[ConfigStream.SplitClient(31762)] = 99;
            parentUserData[ConfigStream.SplitClient(32083)] = 100;
            parentUserData[ConfigStream.SplitClient(32164)] = 101;
            parentUserData[ConfigStream.SplitClient(31961)] = 102;
            parentUserData[ConfigStream.SplitClient(31974)] = 103;
            parentUserData[ConfigStream.SplitClient(32251)] = 104;
            parentUserData[ConfigStream.SplitClient(32181)] = 105;
            parentUserData[ConfigStream.SplitClient(33275)] = 106;
            parentUserData[ConfigStream.SplitClient(31882)] = 107;
            parentUserData[ConfigStream.SplitClient(32483)] = 108;
            // The 32041 key now holds 109.
            parentUserData[ConfigStream.SplitClient(32041)] = 109;
            parentUserData[ConfigStream.SplitClient(33388)] = 110;
            // This stores 111 under the 32041 key, replacing 109.
            parentUserData[ConfigStream.SplitClient(32041)] = 111;
            // This replaces 111 with 112 straight away.
            parentUserData[ConfigStream.SplitClient(32041)] = 112;
            parentUserData[ConfigStream.SplitClient(31526)] = 113;
            parentUserData[ConfigStream.SplitClient(31031)] = 114;
            parentUserData[ConfigStream.SplitClient(31830)] = 115;
            parentUserData[ConfigStream.SplitClient(32108)] = 116;
            // The 32041 key now holds 117.
            parentUserData[ConfigStream.SplitClient(32041)] = 117;
            parentUserData[ConfigStream.SplitClient(31948)] = 118;
            parentUserData[ConfigStream.SplitClient(32416)] = 119;
            parentUserData[ConfigStream.SplitClient(32272)] = 120;
            parentUserData[ConfigStream.SplitClient(32636)] = 121;
            parentUserData[ConfigStream.SplitClient(33740)] = 122;
            parentUserData[ConfigStream.SplitClient(31909)] = 123;
            parentUserData[ConfigStream.SplitClient(32561)] = 124;
            // This is the final write to the 32041 key, which leaves 125 in parentUserData.
            parentUserData[ConfigStream.SplitClient(32041)] = 125;
            parentUserData[ConfigStream.SplitClient(33853)] = 126;
            parentUserData[ConfigStream.SplitClient(33369)] = 127;
            parentUserData[ConfigStream.SplitClient(31691)] = 128;
            parentUserData[ConfigStream.SplitClient(31712)] = 129;
            parentUserData[ConfigStream.SplitClient(31721)] = 130;
            parentUserData[ConfigStream.SplitClient(31790)] = 131;
            parentUserData[ConfigStream.SplitClient(31755)] = 132;
            parentUserData[ConfigStream.SplitClient(32741)] = 133;
            parentUserData[ConfigStream.SplitClient(31775)] = 134;
            parentUserData[ConfigStream.SplitClient(32326)] = 135;
            parentUserData[ConfigStream.SplitClient(32917)] = 136;
            parentUserData[ConfigStream.SplitClient(32434)] = 137;
            parentUserData[ConfigStream.SplitClient(31855)] = 138;
            parentUserData[ConfigStream.SplitClient(32610)] = 139;
            // This is the repeated 31129 argument. Its 140 replaces the 13 written earlier in this
            // method.
            parentUserData[ConfigStream.SplitClient(31129)] = 140;
            parentUserData[ConfigStream.SplitClient(32834)] = 141;
            parentUserData[ConfigStream.SplitClient(32283)] = 142;
            parentUserData[ConfigStream.SplitClient(32760)] = 143;
            parentUserData[ConfigStream.SplitClient(32677)] = 144;
            parentUserData[ConfigStream.SplitClient(32811)] = 145;
            parentUserData[ConfigStream.SplitClient(32890)] = 146;
            parentUserData[ConfigStream.SplitClient(32240)] = 147;
            parentUserData[ConfigStream.SplitClient(32631)] = 148;
            parentUserData[ConfigStream.SplitClient(32022)] = 149;
            parentUserData[ConfigStream.SplitClient(31993)] = 150;
            parentUserData[ConfigStream.SplitClient(32352)] = 151;
            parentUserData[ConfigStream.SplitClient(32587)] = 152;
            parentUserData[ConfigStream.SplitClient(32488)] = 153;
            parentUserData[ConfigStream.SplitClient(32135)] = 154;
            parentUserData[ConfigStream.SplitClient(32707)] = 155;
            parentUserData[ConfigStream.SplitClient(32662)] = 156;
            parentUserData[ConfigStream.SplitClient(32784)] = 157;
            parentUserData[ConfigStream.SplitClient(32204)] = 158;
            parentUserData[ConfigStream.SplitClient(32991)] = 159;
            parentUserData[ConfigStream.SplitClient(32936)] = 160;
            parentUserData[ConfigStream.SplitClient(32949)] = 161;
            parentUserData[ConfigStream.SplitClient(33015)] = 162;
            parentUserData[ConfigStream.SplitClient(32972)] = 163;
            parentUserData[ConfigStream.SplitClient(33004)] = 164;
            parentUserData[ConfigStream.SplitClient(32429)] = 165;
            parentUserData[ConfigStream.SplitClient(33028)] = 166;
            parentUserData[ConfigStream.SplitClient(33100)] = 167;
            parentUserData[ConfigStream.SplitClient(33045)] = 168;
            parentUserData[ConfigStream.SplitClient(33058)] = 169;
            parentUserData[ConfigStream.SplitClient(33081)] = 170;
            parentUserData[ConfigStream.SplitClient(33168)] = 171;
            parentUserData[ConfigStream.SplitClient(33113)] = 172;
            parentUserData[ConfigStream.SplitClient(33126)] = 173;
            parentUserData[ConfigStream.SplitClient(33149)] = 174;
            parentUserData[ConfigStream.SplitClient(32655)] = 175;
            parentUserData[ConfigStream.SplitClient(33181)] = 176;
            parentUserData[ConfigStream.SplitClient(33249)] = 177;
            parentUserData[ConfigStream.SplitClient(33194)] = 178;
            parentUserData[ConfigStream.SplitClient(33207)] = 179;
            parentUserData[ConfigStream.SplitClient(33262)] = 180;
            parentUserData[ConfigStream.SplitClient(33230)] = 181;
            parentUserData[ConfigStream.SplitClient(32873)] = 182;
            parentUserData[ConfigStream.SplitClient(32470)] = 183;
            parentUserData[ConfigStream.SplitClient(33343)] = 184;
            parentUserData[ConfigStream.SplitClient(33288)] = 185;
            parentUserData[ConfigStream.SplitClient(33301)] = 186;
            parentUserData[ConfigStream.SplitClient(33324)] = 187;
            parentUserData[ConfigStream.SplitClient(33356)] = 188;
            parentUserData[ConfigStream.SplitClient(32696)] = 189;
            parentUserData[ConfigStream.SplitClient(32566)] = 190;
            parentUserData[ConfigStream.SplitClient(33456)] = 191;
            parentUserData[ConfigStream.SplitClient(33401)] = 192;
            parentUserData[ConfigStream.SplitClient(33414)] = 193;
            parentUserData[ConfigStream.SplitClient(33480)] = 194;
            parentUserData[ConfigStream.SplitClient(33437)] = 195;
            parentUserData[ConfigStream.SplitClient(33469)] = 196;
            parentUserData[ConfigStream.SplitClient(32513)] = 197;
            parentUserData[ConfigStream.SplitClient(33493)] = 198;
            parentUserData[ConfigStream.SplitClient(33565)] = 199;
            parentUserData[ConfigStream.SplitClient(33510)] = 200;
            parentUserData[ConfigStream.SplitClient(33523)] = 201;
            parentUserData[ConfigStream.SplitClient(33546)] = 202;
            parentUserData[ConfigStream.SplitClient(33633)] = 203;
            parentUserData[ConfigStream.SplitClient(33578)] = 204;
            parentUserData[ConfigStream.SplitClient(33591)] = 205;
            parentUserData[ConfigStream.SplitClient(33614)] = 206;
            parentUserData[ConfigStream.SplitClient(32866)] = 207;
            parentUserData[ConfigStream.SplitClient(33646)] = 208;
            parentUserData[ConfigStream.SplitClient(33714)] = 209;
            parentUserData[ConfigStream.SplitClient(33659)] = 210;
            parentUserData[ConfigStream.SplitClient(33672)] = 211;
            parentUserData[ConfigStream.SplitClient(33727)] = 212;
            parentUserData[ConfigStream.SplitClient(33695)] = 213;
            parentUserData[ConfigStream.SplitClient(32728)] = 214;
            parentUserData[ConfigStream.SplitClient(32548)] = 215;
            parentUserData[ConfigStream.SplitClient(33808)] = 216;
            parentUserData[ConfigStream.SplitClient(33753)] = 217;
            parentUserData[ConfigStream.SplitClient(33766)] = 218;
            parentUserData[ConfigStream.SplitClient(33789)] = 219;
            parentUserData[ConfigStream.SplitClient(33821)] = 220;
            parentUserData[ConfigStream.SplitClient(32773)] = 221;
            // The final entry gives 222, which ends parentUserData with the same highest value as
            // windowEnabled.
            parentUserData[ConfigStream.SplitClient(33834)] = 222;
        }
    }
}
