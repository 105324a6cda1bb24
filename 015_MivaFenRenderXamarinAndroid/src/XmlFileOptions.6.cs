/*
 * Builds a shared lookup table from strings to small integer indices. BuildComponent replaces
 * handlerAvailable with a new Dictionary<string, int> and fills it with 224 assignments. Each
 * assignment keys the string that MenuItemOptions.ShowDomain returns for a numeric argument to a
 * position from 0 to 223. Code that reads the table depends on BuildComponent having run first,
 * and every call rebuilds the table from scratch.
 */
using System.Collections.Generic;


namespace MivaFen.Render.Xamarin.Android
{
    internal partial class XmlFileOptions : PathSite
    {
        /// <summary>
        /// Takes no input and returns nothing; its whole effect is the new contents of the static
        /// handlerAvailable field. The dictionary is created inside this method, so calling it
        /// again discards any entries added to the old table since the previous call. Any reader
        /// that kept a reference to the old dictionary keeps seeing that old object rather than the
        /// rebuilt one.
        /// </summary>
        static void BuildComponent()
        {
            // Uses the default string comparer, so lookups match keys by exact, case-sensitive
            // ordinal equality, and a string that differs from a key only in letter case is not
            // found. The assignments below use the indexer setter rather than Add. Setting an
            // existing key through the indexer replaces its value instead of throwing
            // ArgumentException, which matters for the repeated arguments further down.
            handlerAvailable = new Dictionary<string, int>();

            // Each line calls ShowDomain first and then stores the index on its right, so
            // ShowDomain is called in the order of these lines, index 0 upward. If a returned key
            // is null, the indexer throws ArgumentNullException. That stops the build partway and
            // leaves the new table holding only the entries set before that line.
            handlerAvailable[(MenuItemOptions.ShowDomain(30922))] = 0;
            handlerAvailable[(MenuItemOptions.ShowDomain(30933))] = 1;
            handlerAvailable[(MenuItemOptions.ShowDomain(30946))] = 2;
            handlerAvailable[(MenuItemOptions.ShowDomain(30963))] = 3;
            handlerAvailable[(MenuItemOptions.ShowDomain(30984))] = 4;
            handlerAvailable[(MenuItemOptions.ShowDomain(30997))] = 5;
            handlerAvailable[(MenuItemOptions.ShowDomain(31012))] = 6;
            handlerAvailable[(MenuItemOptions.ShowDomain(31807))] = 7;
            handlerAvailable[(MenuItemOptions.ShowDomain(31052))] = 8;
            handlerAvailable[(MenuItemOptions.ShowDomain(31071))] = 9;
            handlerAvailable[(MenuItemOptions.ShowDomain(31092))] = 10;
            handlerAvailable[(MenuItemOptions.ShowDomain(31109))] = 11;
            handlerAvailable[(MenuItemOptions.ShowDomain(31118))] = 12;
            handlerAvailable[(MenuItemOptions.ShowDomain(31129))] = 13;
            handlerAvailable[(MenuItemOptions.ShowDomain(31142))] = 14;
            handlerAvailable[(MenuItemOptions.ShowDomain(31155))] = 15;
            handlerAvailable[(MenuItemOptions.ShowDomain(31166))] = 16;
            handlerAvailable[(MenuItemOptions.ShowDomain(31175))] = 17;
            handlerAvailable[(MenuItemOptions.ShowDomain(31182))] = 18;
            handlerAvailable[(MenuItemOptions.ShowDomain(31189))] = 19;
            handlerAvailable[(MenuItemOptions.ShowDomain(31200))] = 20;
            handlerAvailable[(MenuItemOptions.ShowDomain(31209))] = 21;
            handlerAvailable[(MenuItemOptions.ShowDomain(31218))] = 22;
            handlerAvailable[(MenuItemOptions.ShowDomain(31225))] = 23;
            handlerAvailable[(MenuItemOptions.ShowDomain(31236))] = 24;
            handlerAvailable[(MenuItemOptions.ShowDomain(31247))] = 25;
            handlerAvailable[(MenuItemOptions.ShowDomain(31256))] = 26;
            handlerAvailable[(MenuItemOptions.ShowDomain(31267))] = 27;
            handlerAvailable[(MenuItemOptions.ShowDomain(31286))] = 28;
            handlerAvailable[(MenuItemOptions.ShowDomain(31295))] = 29;
            handlerAvailable[(MenuItemOptions.ShowDomain(31306))] = 30;
            handlerAvailable[(MenuItemOptions.ShowDomain(31321))] = 31;
            handlerAvailable[(MenuItemOptions.ShowDomain(31338))] = 32;
            handlerAvailable[(MenuItemOptions.ShowDomain(31343))] = 33;
            handlerAvailable[(MenuItemOptions.ShowDomain(31346))] = 34;
            handlerAvailable[(MenuItemOptions.ShowDomain(31349))] = 35;
            handlerAvailable[(MenuItemOptions.ShowDomain(31352))] = 36;
            handlerAvailable[(MenuItemOptions.ShowDomain(31355))] = 37;
            handlerAvailable[(MenuItemOptions.ShowDomain(31358))] = 38;
            handlerAvailable[(MenuItemOptions.ShowDomain(31361))] = 39;
            // Arguments are not in rising order everywhere. This one and the one given for index
            // 54 sit far outside the surrounding run of values, and later rows jump back and
            // forth. The stored index depends only on the line's position, not on the argument, so
            // reordering lines or arguments changes which string maps to which number.
            handlerAvailable[(MenuItemOptions.ShowDomain(166))] = 40;
            handlerAvailable[(MenuItemOptions.ShowDomain(31364))] = 41;
            handlerAvailable[(MenuItemOptions.ShowDomain(31367))] = 42;
            handlerAvailable[(MenuItemOptions.ShowDomain(31370))] = 43;
            handlerAvailable[(MenuItemOptions.ShowDomain(31373))] = 44;
            handlerAvailable[(MenuItemOptions.ShowDomain(31376))] = 45;
            handlerAvailable[(MenuItemOptions.ShowDomain(31379))] = 46;
            handlerAvailable[(MenuItemOptions.ShowDomain(31382))] = 47;
            handlerAvailable[(MenuItemOptions.ShowDomain(31385))] = 48;
            handlerAvailable[(MenuItemOptions.ShowDomain(31388))] = 49;
            handlerAvailable[(MenuItemOptions.ShowDomain(31391))] = 50;
            handlerAvailable[(MenuItemOptions.ShowDomain(31394))] = 51;
            handlerAvailable[(MenuItemOptions.ShowDomain(31397))] = 52;
            handlerAvailable[(MenuItemOptions.ShowDomain(31400))] = 53;
            handlerAvailable[(MenuItemOptions.ShowDomain(163))] = 54;
            handlerAvailable[(MenuItemOptions.ShowDomain(31403))] = 55;
            handlerAvailable[(MenuItemOptions.ShowDomain(31406))] = 56;
            handlerAvailable[(MenuItemOptions.ShowDomain(31409))] = 57;
            handlerAvailable[(MenuItemOptions.ShowDomain(31412))] = 58;
            handlerAvailable[(MenuItemOptions.ShowDomain(31415))] = 59;
            handlerAvailable[(MenuItemOptions.ShowDomain(31438))] = 60;
            handlerAvailable[(MenuItemOptions.ShowDomain(31457))] = 61;
            handlerAvailable[(MenuItemOptions.ShowDomain(31482))] = 62;
            handlerAvailable[(MenuItemOptions.ShowDomain(31505))] = 63;
            handlerAvailable[(MenuItemOptions.ShowDomain(32229))] = 64;
            handlerAvailable[(MenuItemOptions.ShowDomain(31545))] = 65;
            handlerAvailable[(MenuItemOptions.ShowDomain(31548))] = 66;
            handlerAvailable[(MenuItemOptions.ShowDomain(31551))] = 67;
            handlerAvailable[(MenuItemOptions.ShowDomain(31554))] = 68;
            handlerAvailable[(MenuItemOptions.ShowDomain(31557))] = 69;
            handlerAvailable[(MenuItemOptions.ShowDomain(31560))] = 70;
            handlerAvailable[(MenuItemOptions.ShowDomain(31563))] = 71;
            handlerAvailable[(MenuItemOptions.ShowDomain(31566))] = 72;
            handlerAvailable[(MenuItemOptions.ShowDomain(31569))] = 73;
            handlerAvailable[(MenuItemOptions.ShowDomain(31572))] = 74;
            handlerAvailable[(MenuItemOptions.ShowDomain(31575))] = 75;
            handlerAvailable[(MenuItemOptions.ShowDomain(31578))] = 76;
            handlerAvailable[(MenuItemOptions.ShowDomain(31581))] = 77;
            handlerAvailable[(MenuItemOptions.ShowDomain(31584))] = 78;
            handlerAvailable[(MenuItemOptions.ShowDomain(31587))] = 79;
            handlerAvailable[(MenuItemOptions.ShowDomain(31590))] = 80;
            handlerAvailable[(MenuItemOptions.ShowDomain(31593))] = 81;
            handlerAvailable[(MenuItemOptions.ShowDomain(31596))] = 82;
            handlerAvailable[(MenuItemOptions.ShowDomain(31599))] = 83;
            handlerAvailable[(MenuItemOptions.ShowDomain(31602))] = 84;
            handlerAvailable[(MenuItemOptions.ShowDomain(31605))] = 85;
            handlerAvailable[(MenuItemOptions.ShowDomain(31608))] = 86;
            handlerAvailable[(MenuItemOptions.ShowDomain(31611))] = 87;
            handlerAvailable[(MenuItemOptions.ShowDomain(31614))] = 88;
            handlerAvailable[(MenuItemOptions.ShowDomain(31617))] = 89;
            handlerAvailable[(MenuItemOptions.ShowDomain(31620))] = 90;
            handlerAvailable[(MenuItemOptions.ShowDomain(31623))] = 91;
            handlerAvailable[(MenuItemOptions.ShowDomain(31642))] = 92;
            handlerAvailable[(MenuItemOptions.ShowDomain(31649))] = 93;
            handlerAvailable[(MenuItemOptions.ShowDomain(31670))] = 94;
            // The argument given here also appears for indices 97, 109, 111, 112, 117 and 125. If
            // ShowDomain returns equal strings for equal arguments, each later assignment
            // overwrites this one, and a lookup of that string yields 125, the last index set for
            // it. Indices 95, 97, 109, 111, 112 and 117 then end up stored under no key.
            handlerAvailable[(MenuItemOptions.ShowDomain(32041))] = 95;
            handlerAvailable[(MenuItemOptions.ShowDomain(38015))] = 96;
            // Worked example of the overwrite, assuming equal arguments give equal strings. After
            // this line the shared key maps to 97, replacing the 95 set two lines earlier. It then
            // becomes 109, 111, 112 and 117 at the later lines that use the same argument, and
            // finally 125, which is the value that remains.
            handlerAvailable[(MenuItemOptions.ShowDomain(32041))] = 97;
            handlerAvailable[(MenuItemOptions.ShowDomain(32054))] = 98;
            handlerAvailable[(MenuItemOptions.ShowDomain(31762))] = 99;
            handlerAvailable[(MenuItemOptions.ShowDomain(32083))] = 100;
            handlerAvailable[(MenuItemOptions.ShowDomain(32164))] = 101;
            handlerAvailable[(MenuItemOptions.ShowDomain(31961))] = 102;
            handlerAvailable[(MenuItemOptions.ShowDomain(31974))] = 103;
            handlerAvailable[(MenuItemOptions.ShowDomain(32251))] = 104;
            handlerAvailable[(MenuItemOptions.ShowDomain(32181))] = 105;
            handlerAvailable[(MenuItemOptions.ShowDomain(33275))] = 106;
            handlerAvailable[(MenuItemOptions.ShowDomain(31882))] = 107;
            handlerAvailable[(MenuItemOptions.ShowDomain(32483))] = 108;
            handlerAvailable[(MenuItemOptions.ShowDomain(32041))] = 109;
            handlerAvailable[(MenuItemOptions.ShowDomain(33388))] = 110;
            handlerAvailable[(MenuItemOptions.ShowDomain(32041))] = 111;
            handlerAvailable[(MenuItemOptions.ShowDomain(32041))] = 112;
            handlerAvailable[(MenuItemOptions.ShowDomain(31526))] = 113;
            handlerAvailable[(MenuItemOptions.ShowDomain(31031))] = 114;
            handlerAvailable[(MenuItemOptions.ShowDomain(31830))] = 115;
            handlerAvailable[(MenuItemOptions.ShowDomain(32108))] = 116;
            handlerAvailable[(MenuItemOptions.ShowDomain(32041))] = 117;
            handlerAvailable[(MenuItemOptions.ShowDomain(31948))] = 118;
            handlerAvailable[(MenuItemOptions.ShowDomain(32416))] = 119;
            handlerAvailable[(MenuItemOptions.ShowDomain(32272))] = 120;
            handlerAvailable[(MenuItemOptions.ShowDomain(32636))] = 121;
            handlerAvailable[(MenuItemOptions.ShowDomain(33740))] = 122;
            handlerAvailable[(MenuItemOptions.ShowDomain(31909))] = 123;
            handlerAvailable[(MenuItemOptions.ShowDomain(32561))] = 124;
            handlerAvailable[(MenuItemOptions.ShowDomain(32041))] = 125;
            handlerAvailable[(MenuItemOptions.ShowDomain(33853))] = 126;
            handlerAvailable[(MenuItemOptions.ShowDomain(33369))] = 127;
            handlerAvailable[(MenuItemOptions.ShowDomain(31691))] = 128;
            handlerAvailable[(MenuItemOptions.ShowDomain(31712))] = 129;
            handlerAvailable[(MenuItemOptions.ShowDomain(31721))] = 130;
            handlerAvailable[(MenuItemOptions.ShowDomain(31790))] = 131;
            handlerAvailable[(MenuItemOptions.ShowDomain(31755))] = 132;
            handlerAvailable[(MenuItemOptions.ShowDomain(32741))] = 133;
            handlerAvailable[(MenuItemOptions.ShowDomain(31775))] = 134;
            handlerAvailable[(MenuItemOptions.ShowDomain(32326))] = 135;
            handlerAvailable[(MenuItemOptions.ShowDomain(32917))] = 136;
            handlerAvailable[(MenuItemOptions.ShowDomain(32434))] = 137;
            handlerAvailable[(MenuItemOptions.ShowDomain(31855))] = 138;
            handlerAvailable[(MenuItemOptions.ShowDomain(32610))] = 139;
            // Uses the same argument as the entry for index 13. Under the same assumption about
            // ShowDomain, this later write replaces 13 with 140 for that key, so no key maps to 13
            // afterwards. If the two calls return different strings, both entries remain and the
            // table keeps both 13 and 140.
            handlerAvailable[(MenuItemOptions.ShowDomain(31129))] = 140;
            handlerAvailable[(MenuItemOptions.ShowDomain(32834))] = 141;
            handlerAvailable[(MenuItemOptions.ShowDomain(32283))] = 142;
            handlerAvailable[(MenuItemOptions.ShowDomain(32760))] = 143;
            handlerAvailable[(MenuItemOptions.ShowDomain(32677))] = 144;
            handlerAvailable[(MenuItemOptions.ShowDomain(32811))] = 145;
            handlerAvailable[(MenuItemOptions.ShowDomain(32890))] = 146;
            handlerAvailable[(MenuItemOptions.ShowDomain(32240))] = 147;
            handlerAvailable[(MenuItemOptions.ShowDomain(32631))] = 148;
            handlerAvailable[(MenuItemOptions.ShowDomain(32022))] = 149;
            handlerAvailable[(MenuItemOptions.ShowDomain(31993))] = 150;
            handlerAvailable[(MenuItemOptions.ShowDomain(32352))] = 151;
            handlerAvailable[(MenuItemOptions.ShowDomain(32587))] = 152;
            handlerAvailable[(MenuItemOptions.ShowDomain(32488))] = 153;
            handlerAvailable[(MenuItemOptions.ShowDomain(32135))] = 154;
            handlerAvailable[(MenuItemOptions.ShowDomain(32707))] = 155;
            handlerAvailable[(MenuItemOptions.ShowDomain(32662))] = 156;
            handlerAvailable[(MenuItemOptions.ShowDomain(32784))] = 157;
            handlerAvailable[(MenuItemOptions.ShowDomain(32204))] = 158;
            handlerAvailable[(MenuItemOptions.ShowDomain(32991))] = 159;
            handlerAvailable[(MenuItemOptions.ShowDomain(32936))] = 160;
            handlerAvailable[(MenuItemOptions.ShowDomain(32949))] = 161;
            handlerAvailable[(MenuItemOptions.ShowDomain(33015))] = 162;
            handlerAvailable[(MenuItemOptions.ShowDomain(32972))] = 163;
            handlerAvailable[(MenuItemOptions.ShowDomain(33004))] = 164;
            handlerAvailable[(MenuItemOptions.ShowDomain(32429))] = 165;
            handlerAvailable[(MenuItemOptions.ShowDomain(33028))] = 166;
            handlerAvailable[(MenuItemOptions.ShowDomain(33100))] = 167;
            handlerAvailable[(MenuItemOptions.ShowDomain(33045))] = 168;
            handlerAvailable[(MenuItemOptions.ShowDomain(33058))] = 169;
            handlerAvailable[(MenuItemOptions.ShowDomain(33081))] = 170;
            handlerAvailable[(MenuItemOptions.ShowDomain(33168))] = 171;
            handlerAvailable[(MenuItemOptions.ShowDomain(33113))] = 172;
            handlerAvailable[(MenuItemOptions.ShowDomain(33126))] = 173;
            handlerAvailable[(MenuItemOptions.ShowDomain(33149))] = 174;
            handlerAvailable[(MenuItemOptions.ShowDomain(32655))] = 175;
            handlerAvailable[(MenuItemOptions.ShowDomain(33181))] = 176;
            handlerAvailable[(MenuItemOptions.ShowDomain(33249))] = 177;
            handlerAvailable[(MenuItemOptions.ShowDomain(33194))] = 178;
            handlerAvailable[(MenuItemOptions.ShowDomain(33207))] = 179;
            handlerAvailable[(MenuItemOptions.ShowDomain(33262))] = 180;
            handlerAvailable[(MenuItemOptions.ShowDomain(33230))] = 181;
            handlerAvailable[(MenuItemOptions.ShowDomain(32873))] = 182;
            handlerAvailable[(MenuItemOptions.ShowDomain(32470))] = 183;
            handlerAvailable[(MenuItemOptions.ShowDomain(33343))] = 184;
            handlerAvailable[(MenuItemOptions.ShowDomain(33288))] = 185;
            handlerAvailable[(MenuItemOptions.ShowDomain(33301))] = 186;
            handlerAvailable[(MenuItemOptions.ShowDomain(33324))] = 187;
            handlerAvailable[(MenuItemOptions.ShowDomain(33356))] = 188;
            handlerAvailable[(MenuItemOptions.ShowDomain(32696))] = 189;
            handlerAvailable[(MenuItemOptions.ShowDomain(32566))] = 190;
            handlerAvailable[(MenuItemOptions.ShowDomain(33456))] = 191;
            handlerAvailable[(MenuItemOptions.ShowDomain(33401))] = 192;
            handlerAvailable[(MenuItemOptions.ShowDomain(33414))] = 193;
            handlerAvailable[(MenuItemOptions.ShowDomain(33480))] = 194;
            handlerAvailable[(MenuItemOptions.ShowDomain(33437))] = 195;
            handlerAvailable[(MenuItemOptions.ShowDomain(33469))] = 196;
            handlerAvailable[(MenuItemOptions.ShowDomain(32513))] = 197;
            handlerAvailable[(MenuItemOptions.ShowDomain(33493))] = 198;
            handlerAvailable[(MenuItemOptions.ShowDomain(33565))] = 199;
            handlerAvailable[(MenuItemOptions.ShowDomain(33510))] = 200;
            handlerAvailable[(MenuItemOptions.ShowDomain(33523))] = 201;
            handlerAvailable[(MenuItemOptions.ShowDomain(33546))] = 202;
            handlerAvailable[(MenuItemOptions.ShowDomain(33633))] = 203;
            handlerAvailable[(MenuItemOptions.ShowDomain(33578))] = 204;
            handlerAvailable[(MenuItemOptions.ShowDomain(33591))] = 205;
            handlerAvailable[(MenuItemOptions.ShowDomain(33614))] = 206;
            handlerAvailable[(MenuItemOptions.ShowDomain(32866))] = 207;
            handlerAvailable[(MenuItemOptions.ShowDomain(33646))] = 208;
            handlerAvailable[(MenuItemOptions.ShowDomain(33714))] = 209;
            handlerAvailable[(MenuItemOptions.ShowDomain(33659))] = 210;
            handlerAvailable[(MenuItemOptions.ShowDomain(33672))] = 211;
            handlerAvailable[(MenuItemOptions.ShowDomain(33727))] = 212;
            handlerAvailable[(MenuItemOptions.ShowDomain(33695))] = 213;
            handlerAvailable[(MenuItemOptions.ShowDomain(32728))] = 214;
            handlerAvailable[(MenuItemOptions.ShowDomain(32548))] = 215;
            handlerAvailable[(MenuItemOptions.ShowDomain(33808))] = 216;
            handlerAvailable[(MenuItemOptions.ShowDomain(33753))] = 217;
            handlerAvailable[(MenuItemOptions.ShowDomain(33766))] = 218;
            handlerAvailable[(MenuItemOptions.ShowDomain(33789))] = 219;
            handlerAvailable[(MenuItemOptions.ShowDomain(33821))] = 220;
            handlerAvailable[(MenuItemOptions.ShowDomain(32773))] = 221;
            handlerAvailable[(MenuItemOptions.ShowDomain(33834))] = 222;
            // Last entry. The indices assigned run without gaps from 0 to 223, but the
            // dictionary's Count can be lower than 224 and the stored values need not cover every
            // index. If equal arguments give equal strings, the seven uses of one argument lose 6
            // entries and the two uses of another lose 1, leaving 224 − 6 − 1 = 217 entries. In
            // that case the largest stored value, 223, is not Count − 1.
            handlerAvailable[(MenuItemOptions.ShowDomain(32855))] = 223;

        }
    }
}
