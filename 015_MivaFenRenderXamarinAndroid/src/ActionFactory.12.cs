/*
 * Builds a static lookup from strings to small integers. Each key is the string that
 * StreamSettings.UpdateDisk returns for a numeric argument, and the value is the integer written
 * next to it, running 0 through 222 in line order. AttachDockingPane is the only method here: it
 * replaces lockCount with a fresh dictionary and fills it one indexer assignment at a time.
 * Because the indexer overwrites rather than rejects an existing key, a repeated argument moves
 * its key to the later value. Code reading lockCount should see this method finish first.
 */
using System.Collections.Generic;
using Android.Graphics;
using MivaFen;
using MivaFen.Graphics;
using plus_instances;
using Android.Util;
namespace MivaFen.Render.Xamarin.Android
{
    partial class ActionFactory : LineDesigner
    {
        /// <summary>
        /// Takes no input and returns nothing; its only effect is the new dictionary left in the
        /// static lockCount field, which must be static because a static method assigns it without
        /// an instance. Calling it again builds a separate dictionary and points the field at it,
        /// so entries added to the previous one by other code are not carried over. It rebuilds the
        /// table from scratch each time.
        /// </summary>
        static void AttachDockingPane()
        {
            // The new empty dictionary is stored in the field before any entry is added, so the
            // field already refers to it while it is still being filled. It uses the default
            // string comparer, so keys match by exact, case-sensitive characters.
            lockCount = new Dictionary<string, int>();
            // Each value is a literal, not a counter, so it does not depend on the lines around
            // it. If UpdateDisk returned null here, the indexer would throw ArgumentNullException.
            // The dictionary would then hold only the entries set before that line.
            lockCount[StreamSettings.UpdateDisk(30922)] = 0;
            lockCount[StreamSettings.UpdateDisk(30933)] = 1;
            lockCount[StreamSettings.UpdateDisk(30946)] = 2;
            lockCount[StreamSettings.UpdateDisk(30963)] = 3;
            lockCount[StreamSettings.UpdateDisk(30984)] = 4;
            lockCount[StreamSettings.UpdateDisk(30997)] = 5;
            lockCount[StreamSettings.UpdateDisk(31012)] = 6;
            // The argument 31807 breaks the rising run of its neighbours (31012 before, 31052
            // after), yet its value is still 7. The numeric size of the argument plays no part in
            // the value. Only the literal written on the line decides it.
            lockCount[StreamSettings.UpdateDisk(31807)] = 7;
            lockCount[StreamSettings.UpdateDisk(31052)] = 8;
            lockCount[StreamSettings.UpdateDisk(31071)] = 9;
            lockCount[StreamSettings.UpdateDisk(31092)] = 10;
            lockCount[StreamSettings.UpdateDisk(31109)] = 11;
            lockCount[StreamSettings.UpdateDisk(31118)] = 12;
            lockCount[StreamSettings.UpdateDisk(31129)] = 13;
            lockCount[StreamSettings.UpdateDisk(31142)] = 14;
            lockCount[StreamSettings.UpdateDisk(31155)] = 15;
            lockCount[StreamSettings.UpdateDisk(31166)] = 16;
            lockCount[StreamSettings.UpdateDisk(31175)] = 17;
            lockCount[StreamSettings.UpdateDisk(31182)] = 18;
            lockCount[StreamSettings.UpdateDisk(31189)] = 19;
            lockCount[StreamSettings.UpdateDisk(31200)] = 20;
            lockCount[StreamSettings.UpdateDisk(31209)] = 21;
            lockCount[StreamSettings.UpdateDisk(31218)] = 22;
            lockCount[StreamSettings.UpdateDisk(31225)] = 23;
            lockCount[StreamSettings.UpdateDisk(31236)] = 24;
            lockCount[StreamSettings.UpdateDisk(31247)] = 25;
            lockCount[StreamSettings.UpdateDisk(31256)] = 26;
            lockCount[StreamSettings.UpdateDisk(31267)] = 27;
            lockCount[StreamSettings.UpdateDisk(31286)] = 28;
            lockCount[StreamSettings.UpdateDisk(31295)] = 29;
            lockCount[StreamSettings.UpdateDisk(31306)] = 30;
            lockCount[StreamSettings.UpdateDisk(31321)] = 31;
            lockCount[StreamSettings.UpdateDisk(31338)] = 32;
            lockCount[StreamSettings.UpdateDisk(31343)] = 33;
            lockCount[StreamSettings.UpdateDisk(31346)] = 34;
            lockCount[StreamSettings.UpdateDisk(31349)] = 35;
            lockCount[StreamSettings.UpdateDisk(31352)] = 36;
            lockCount[StreamSettings.UpdateDisk(31355)] = 37;
            lockCount[StreamSettings.UpdateDisk(31358)] = 38;
            lockCount[StreamSettings.UpdateDisk(31361)] = 39;
            // The argument 166 is far below every argument around it, and the key it yields still
            // gets 40 from the literal on this line. Arguments and values are independent.
            lockCount[StreamSettings.UpdateDisk(166)] = 40;
            lockCount[StreamSettings.UpdateDisk(31364)] = 41;
            lockCount[StreamSettings.UpdateDisk(31367)] = 42;
            lockCount[StreamSettings.UpdateDisk(31370)] = 43;
            lockCount[StreamSettings.UpdateDisk(31373)] = 44;
            lockCount[StreamSettings.UpdateDisk(31376)] = 45;
            lockCount[StreamSettings.UpdateDisk(31379)] = 46;
            lockCount[StreamSettings.UpdateDisk(31382)] = 47;
            lockCount[StreamSettings.UpdateDisk(31385)] = 48;
            lockCount[StreamSettings.UpdateDisk(31388)] = 49;
            lockCount[StreamSettings.UpdateDisk(31391)] = 50;
            lockCount[StreamSettings.UpdateDisk(31394)] = 51;
            lockCount[StreamSettings.UpdateDisk(31397)] = 52;
            lockCount[StreamSettings.UpdateDisk(31400)] = 53;
            // As with 166 above, the small argument 163 still receives the next value in sequence,
            // 54.
            lockCount[StreamSettings.UpdateDisk(163)] = 54;
            lockCount[StreamSettings.UpdateDisk(31403)] = 55;
            lockCount[StreamSettings.UpdateDisk(31406)] = 56;
            lockCount[StreamSettings.UpdateDisk(31409)] = 57;
            lockCount[StreamSettings.UpdateDisk(31412)] = 58;
            lockCount[StreamSettings.UpdateDisk(31415)] = 59;
            lockCount[StreamSettings.UpdateDisk(31438)] = 60;
            lockCount[StreamSettings.UpdateDisk(31457)] = 61;
            lockCount[StreamSettings.UpdateDisk(31482)] = 62;
            lockCount[StreamSettings.UpdateDisk(31505)] = 63;
            lockCount[StreamSettings.UpdateDisk(32229)] = 64;
            lockCount[StreamSettings.UpdateDisk(31545)] = 65;
            lockCount[StreamSettings.UpdateDisk(31548)] = 66;
            lockCount[StreamSettings.UpdateDisk(31551)] = 67;
            lockCount[StreamSettings.UpdateDisk(31554)] = 68;
            lockCount[StreamSettings.UpdateDisk(31557)] = 69;
            lockCount[StreamSettings.UpdateDisk(31560)] = 70;
            lockCount[StreamSettings.UpdateDisk(31563)] = 71;
            lockCount[StreamSettings.UpdateDisk(31566)] = 72;
            lockCount[StreamSettings.UpdateDisk(31569)] = 73;
            lockCount[StreamSettings.UpdateDisk(31572)] = 74;
            lockCount[StreamSettings.UpdateDisk(31575)] = 75;
            lockCount[StreamSettings.UpdateDisk(31578)] = 76;
            lockCount[StreamSettings.UpdateDisk(31581)] = 77;
            lockCount[StreamSettings.UpdateDisk(31584)] = 78;
            lockCount[StreamSettings.UpdateDisk(31587)] = 79;
            lockCount[StreamSettings.UpdateDisk(31590)] = 80;
            lockCount[StreamSettings.UpdateDisk(31593)] = 81;
            lockCount[StreamSettings.UpdateDisk(31596)] = 82;
            lockCount[StreamSettings.UpdateDisk(31599)] = 83;
            lockCount[StreamSettings.UpdateDisk(31602)] = 84;
            lockCount[StreamSettings.UpdateDisk(31605)] = 85;
            lockCount[StreamSettings.UpdateDisk(31608)] = 86;
            lockCount[StreamSettings.UpdateDisk(31611)] = 87;
            lockCount[StreamSettings.UpdateDisk(31614)] = 88;
            lockCount[StreamSettings.UpdateDisk(31617)] = 89;
            lockCount[StreamSettings.UpdateDisk(31620)] = 90;
            lockCount[StreamSettings.UpdateDisk(31623)] = 91;
            lockCount[StreamSettings.UpdateDisk(31642)] = 92;
            lockCount[StreamSettings.UpdateDisk(31649)] = 93;
            lockCount[StreamSettings.UpdateDisk(31670)] = 94;
            // The argument 32041 appears here for the first time, with 95. It is passed again on
            // six later lines. If UpdateDisk returns the same string each time, the key ends with
            // 125, the last value given to it.
            lockCount[StreamSettings.UpdateDisk(32041)] = 95;
            lockCount[StreamSettings.UpdateDisk(38015)] = 96;
            // The indexer setter overwrites an existing key instead of throwing as Dictionary.Add
            // would. A second call with 32041 therefore replaces 95 with 97 rather than failing,
            // and the entry count does not grow.
            lockCount[StreamSettings.UpdateDisk(32041)] = 97;
            lockCount[StreamSettings.UpdateDisk(32054)] = 98;
            lockCount[StreamSettings.UpdateDisk(31762)] = 99;
            lockCount[StreamSettings.UpdateDisk(32083)] = 100;
            lockCount[StreamSettings.UpdateDisk(32164)] = 101;
            lockCount[StreamSettings.UpdateDisk(31961)] = 102;
            lockCount[StreamSettings.UpdateDisk(31974)] = 103;
            lockCount[StreamSettings.UpdateDisk(32251)] = 104;
            lockCount[StreamSettings.UpdateDisk(32181)] = 105;
            lockCount[StreamSettings.UpdateDisk(33275)] = 106;
            lockCount[StreamSettings.UpdateDisk(31882)] = 107;
            lockCount[StreamSettings.UpdateDisk(32483)] = 108;
            // Third use of 32041. Traced through its seven lines, the key's value goes 95, 97,
            // 109, 111, 112, 117 and finally 125.
            lockCount[StreamSettings.UpdateDisk(32041)] = 109;
            lockCount[StreamSettings.UpdateDisk(33388)] = 110;
            lockCount[StreamSettings.UpdateDisk(32041)] = 111;
            // Two consecutive lines with the same argument, 32041 here and on the line above.
            // Together they leave only 112 in place until the later repeats.
            lockCount[StreamSettings.UpdateDisk(32041)] = 112;
            lockCount[StreamSettings.UpdateDisk(31526)] = 113;
            lockCount[StreamSettings.UpdateDisk(31031)] = 114;
            lockCount[StreamSettings.UpdateDisk(31830)] = 115;
            lockCount[StreamSettings.UpdateDisk(32108)] = 116;
            lockCount[StreamSettings.UpdateDisk(32041)] = 117;
            lockCount[StreamSettings.UpdateDisk(31948)] = 118;
            lockCount[StreamSettings.UpdateDisk(32416)] = 119;
            lockCount[StreamSettings.UpdateDisk(32272)] = 120;
            lockCount[StreamSettings.UpdateDisk(32636)] = 121;
            lockCount[StreamSettings.UpdateDisk(33740)] = 122;
            lockCount[StreamSettings.UpdateDisk(31909)] = 123;
            lockCount[StreamSettings.UpdateDisk(32561)] = 124;
            // This is the last use of 32041, so 125 is the value that key keeps. The values 95,
            // 97, 109, 111, 112 and 117 are held by no key once the method returns, so the values
            // are not contiguous.
            lockCount[StreamSettings.UpdateDisk(32041)] = 125;
            lockCount[StreamSettings.UpdateDisk(33853)] = 126;
            lockCount[StreamSettings.UpdateDisk(33369)] = 127;
            lockCount[StreamSettings.UpdateDisk(31691)] = 128;
            lockCount[StreamSettings.UpdateDisk(31712)] = 129;
            lockCount[StreamSettings.UpdateDisk(31721)] = 130;
            lockCount[StreamSettings.UpdateDisk(31790)] = 131;
            lockCount[StreamSettings.UpdateDisk(31755)] = 132;
            lockCount[StreamSettings.UpdateDisk(32741)] = 133;
            lockCount[StreamSettings.UpdateDisk(31775)] = 134;
            lockCount[StreamSettings.UpdateDisk(32326)] = 135;
            lockCount[StreamSettings.UpdateDisk(32917)] = 136;
            lockCount[StreamSettings.UpdateDisk(32434)] = 137;
            lockCount[StreamSettings.UpdateDisk(31855)] = 138;
            lockCount[StreamSettings.UpdateDisk(32610)] = 139;
            // The argument 31129 was already used with 13 near the top of the method. If it yields
            // the same key again, this line moves it to 140 and leaves 13 without a key. The 223
            // lines pass 216 distinct arguments. Assuming equal arguments give equal strings and
            // different ones differ, the finished dictionary holds 216 entries.
            lockCount[StreamSettings.UpdateDisk(31129)] = 140;
            lockCount[StreamSettings.UpdateDisk(32834)] = 141;
            lockCount[StreamSettings.UpdateDisk(32283)] = 142;
            lockCount[StreamSettings.UpdateDisk(32760)] = 143;
            lockCount[StreamSettings.UpdateDisk(32677)] = 144;
            lockCount[StreamSettings.UpdateDisk(32811)] = 145;
            lockCount[StreamSettings.UpdateDisk(32890)] = 146;
            lockCount[StreamSettings.UpdateDisk(32240)] = 147;
            lockCount[StreamSettings.UpdateDisk(32631)] = 148;
            lockCount[StreamSettings.UpdateDisk(32022)] = 149;
            // Arguments from here on jump around rather than rising, for example 31993 after
            // 32022. A maintainer cannot find an entry by scanning for a numeric position and must
            // search for the exact argument.
            lockCount[StreamSettings.UpdateDisk(31993)] = 150;
            lockCount[StreamSettings.UpdateDisk(32352)] = 151;
            lockCount[StreamSettings.UpdateDisk(32587)] = 152;
            lockCount[StreamSettings.UpdateDisk(32488)] = 153;
            lockCount[StreamSettings.UpdateDisk(32135)] = 154;
            lockCount[StreamSettings.UpdateDisk(32707)] = 155;
            lockCount[StreamSettings.UpdateDisk(32662)] = 156;
            lockCount[StreamSettings.UpdateDisk(32784)] = 157;
            lockCount[StreamSettings.UpdateDisk(32204)] = 158;
            lockCount[StreamSettings.UpdateDisk(32991)] = 159;
            lockCount[StreamSettings.UpdateDisk(32936)] = 160;
            lockCount[StreamSettings.UpdateDisk(32949)] = 161;
            lockCount[StreamSettings.UpdateDisk(33015)] = 162;
            lockCount[StreamSettings.UpdateDisk(32972)] = 163;
            lockCount[StreamSettings.UpdateDisk(33004)] = 164;
            lockCount[StreamSettings.UpdateDisk(32429)] = 165;
            lockCount[StreamSettings.UpdateDisk(33028)] = 166;
            lockCount[StreamSettings.UpdateDisk(33100)] = 167;
            lockCount[StreamSettings.UpdateDisk(33045)] = 168;
            lockCount[StreamSettings.UpdateDisk(33058)] = 169;
            lockCount[StreamSettings.UpdateDisk(33081)] = 170;
            lockCount[StreamSettings.UpdateDisk(33168)] = 171;
            lockCount[StreamSettings.UpdateDisk(33113)] = 172;
            lockCount[StreamSettings.UpdateDisk(33126)] = 173;
            lockCount[StreamSettings.UpdateDisk(33149)] = 174;
            // Reusing any argument already in the list, as happened with 31129, would silently
            // move that key to the newer value rather than add an entry. An argument for a new
            // line needs checking against the whole method first.
            lockCount[StreamSettings.UpdateDisk(32655)] = 175;
            lockCount[StreamSettings.UpdateDisk(33181)] = 176;
            lockCount[StreamSettings.UpdateDisk(33249)] = 177;
            lockCount[StreamSettings.UpdateDisk(33194)] = 178;
            lockCount[StreamSettings.UpdateDisk(33207)] = 179;
            lockCount[StreamSettings.UpdateDisk(33262)] = 180;
            lockCount[StreamSettings.UpdateDisk(33230)] = 181;
            lockCount[StreamSettings.UpdateDisk(32873)] = 182;
            lockCount[StreamSettings.UpdateDisk(32470)] = 183;
            lockCount[StreamSettings.UpdateDisk(33343)] = 184;
            lockCount[StreamSettings.UpdateDisk(33288)] = 185;
            lockCount[StreamSettings.UpdateDisk(33301)] = 186;
            lockCount[StreamSettings.UpdateDisk(33324)] = 187;
            lockCount[StreamSettings.UpdateDisk(33356)] = 188;
            lockCount[StreamSettings.UpdateDisk(32696)] = 189;
            // The argument 32566 differs from 32561 above only in its last digit. Each argument is
            // a separate key source, so a slip of one digit gives a different key rather than an
            // error.
            lockCount[StreamSettings.UpdateDisk(32566)] = 190;
            lockCount[StreamSettings.UpdateDisk(33456)] = 191;
            lockCount[StreamSettings.UpdateDisk(33401)] = 192;
            lockCount[StreamSettings.UpdateDisk(33414)] = 193;
            lockCount[StreamSettings.UpdateDisk(33480)] = 194;
            lockCount[StreamSettings.UpdateDisk(33437)] = 195;
            lockCount[StreamSettings.UpdateDisk(33469)] = 196;
            lockCount[StreamSettings.UpdateDisk(32513)] = 197;
            lockCount[StreamSettings.UpdateDisk(33493)] = 198;
            lockCount[StreamSettings.UpdateDisk(33565)] = 199;
            lockCount[StreamSettings.UpdateDisk(33510)] = 200;
            lockCount[StreamSettings.UpdateDisk(33523)] = 201;
            lockCount[StreamSettings.UpdateDisk(33546)] = 202;
            lockCount[StreamSettings.UpdateDisk(33633)] = 203;
            lockCount[StreamSettings.UpdateDisk(33578)] = 204;
            lockCount[StreamSettings.UpdateDisk(33591)] = 205;
            lockCount[StreamSettings.UpdateDisk(33614)] = 206;
            // The argument 32866 sits between arguments in the 33600s. It still takes 207 from its
            // own literal, since no value is computed from neighbouring lines.
            lockCount[StreamSettings.UpdateDisk(32866)] = 207;
            lockCount[StreamSettings.UpdateDisk(33646)] = 208;
            lockCount[StreamSettings.UpdateDisk(33714)] = 209;
            lockCount[StreamSettings.UpdateDisk(33659)] = 210;
            lockCount[StreamSettings.UpdateDisk(33672)] = 211;
            lockCount[StreamSettings.UpdateDisk(33727)] = 212;
            lockCount[StreamSettings.UpdateDisk(33695)] = 213;
            lockCount[StreamSettings.UpdateDisk(32728)] = 214;
            lockCount[StreamSettings.UpdateDisk(32548)] = 215;
            lockCount[StreamSettings.UpdateDisk(33808)] = 216;
            lockCount[StreamSettings.UpdateDisk(33753)] = 217;
            lockCount[StreamSettings.UpdateDisk(33766)] = 218;
            lockCount[StreamSettings.UpdateDisk(33789)] = 219;
            lockCount[StreamSettings.UpdateDisk(33821)] = 220;
            lockCount[StreamSettings.UpdateDisk(32773)] = 221;
            // This is the final and largest value, 222. A new entry added after it would need 223
            // written out by hand. Because values are literals, removing or inserting a line
            // elsewhere does not renumber the others. It can, though, leave a gap or a clash that
            // readers of lockCount would have to handle.
            lockCount[StreamSettings.UpdateDisk(33834)] = 222;
        }
    }
}
