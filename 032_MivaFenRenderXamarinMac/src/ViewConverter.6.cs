/*
 * Builds a lookup table that maps strings to small integer codes. The one static method,
 * UncheckNode, points the shared static field currentFont at a fresh Dictionary<string, int>. It
 * then fills the table with keys obtained from TemplateDesigner.AllocateStore, one integer
 * argument per key, and pairs each key with a number that rises from 0 to 222 in source order.
 * Each call discards whatever table currentFont held before, so readers of the field see only the
 * most recent build. Entries are written with the indexer, so a key that occurs twice keeps the
 * number from its last write.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Mac
{
    internal partial class ViewConverter : PluginOptions
    {
        /// <summary>
        /// Takes no input and returns nothing; its whole effect is the table left in currentFont. A
        /// second call builds a new table from scratch rather than adding to the old one, and it is
        /// equal to the first if AllocateStore returns the same strings each time.
        /// </summary>
        private static void UncheckNode()
        {
            // The field is set to a new dictionary instead of clearing the old one. A caller that
            // kept a reference to the previous table therefore keeps its old entries, and only the
            // field is repointed. The default string comparer applies, so a later lookup must
            // match a key's exact, case-sensitive characters.
            currentFont = new Dictionary<string, int>();
            // Each line turns an integer argument into a key string through AllocateStore and
            // stores the next number in sequence as the value. The argument itself is never
            // stored, only the string it yields. A null key would make the indexer throw
            // ArgumentNullException partway through. Because the field was already assigned above,
            // currentFont would then hold only the entries written before the failure.
            currentFont[ TemplateDesigner.AllocateStore(30922) ] = 0;
            currentFont[ TemplateDesigner.AllocateStore(30933) ] = 1;
            currentFont[ TemplateDesigner.AllocateStore(30946) ] = 2;
            currentFont[ TemplateDesigner.AllocateStore(30963) ] = 3;
            currentFont[ TemplateDesigner.AllocateStore(30984) ] = 4;
            currentFont[ TemplateDesigner.AllocateStore(30997) ] = 5;
            currentFont[ TemplateDesigner.AllocateStore(31012) ] = 6;
            currentFont[ TemplateDesigner.AllocateStore(31807) ] = 7;
            currentFont[ TemplateDesigner.AllocateStore(31052) ] = 8;
            currentFont[ TemplateDesigner.AllocateStore(31071) ] = 9;
            currentFont[ TemplateDesigner.AllocateStore(31092) ] = 10;
            currentFont[ TemplateDesigner.AllocateStore(31109) ] = 11;
            currentFont[ TemplateDesigner.AllocateStore(31118) ] = 12;
            // Argument 31129 is used again further down with value 140. If AllocateStore returns
            // the same string both times, this 13 is overwritten there, and no key maps to 13 once
            // the method ends.
            currentFont[ TemplateDesigner.AllocateStore(31129) ] = 13;
            currentFont[ TemplateDesigner.AllocateStore(31142) ] = 14;
            currentFont[ TemplateDesigner.AllocateStore(31155) ] = 15;
            currentFont[ TemplateDesigner.AllocateStore(31166) ] = 16;
            currentFont[ TemplateDesigner.AllocateStore(31175) ] = 17;
            currentFont[ TemplateDesigner.AllocateStore(31182) ] = 18;
            currentFont[ TemplateDesigner.AllocateStore(31189) ] = 19;
            currentFont[ TemplateDesigner.AllocateStore(31200) ] = 20;
            currentFont[ TemplateDesigner.AllocateStore(31209) ] = 21;
            currentFont[ TemplateDesigner.AllocateStore(31218) ] = 22;
            currentFont[ TemplateDesigner.AllocateStore(31225) ] = 23;
            currentFont[ TemplateDesigner.AllocateStore(31236) ] = 24;
            currentFont[ TemplateDesigner.AllocateStore(31247) ] = 25;
            currentFont[ TemplateDesigner.AllocateStore(31256) ] = 26;
            currentFont[ TemplateDesigner.AllocateStore(31267) ] = 27;
            currentFont[ TemplateDesigner.AllocateStore(31286) ] = 28;
            currentFont[ TemplateDesigner.AllocateStore(31295) ] = 29;
            currentFont[ TemplateDesigner.AllocateStore(31306) ] = 30;
            currentFont[ TemplateDesigner.AllocateStore(31321) ] = 31;
            currentFont[ TemplateDesigner.AllocateStore(31338) ] = 32;
            currentFont[ TemplateDesigner.AllocateStore(31343) ] = 33;
            currentFont[ TemplateDesigner.AllocateStore(31346) ] = 34;
            currentFont[ TemplateDesigner.AllocateStore(31349) ] = 35;
            currentFont[ TemplateDesigner.AllocateStore(31352) ] = 36;
            currentFont[ TemplateDesigner.AllocateStore(31355) ] = 37;
            currentFont[ TemplateDesigner.AllocateStore(31358) ] = 38;
            currentFont[ TemplateDesigner.AllocateStore(31361) ] = 39;
            // The arguments do not rise in one steady run. Here 166, and 163 further down, sit far
            // from their neighbours. An entry's value comes only from its place in this list,
            // never from its argument, so reordering these lines changes the numbers the keys
            // receive.
            currentFont[ TemplateDesigner.AllocateStore(166) ] = 40;
            currentFont[ TemplateDesigner.AllocateStore(31364) ] = 41;
            currentFont[ TemplateDesigner.AllocateStore(31367) ] = 42;
            currentFont[ TemplateDesigner.AllocateStore(31370) ] = 43;
            currentFont[ TemplateDesigner.AllocateStore(31373) ] = 44;
            currentFont[ TemplateDesigner.AllocateStore(31376) ] = 45;
            currentFont[ TemplateDesigner.AllocateStore(31379) ] = 46;
            currentFont[ TemplateDesigner.AllocateStore(31382) ] = 47;
            currentFont[ TemplateDesigner.AllocateStore(31385) ] = 48;
            currentFont[ TemplateDesigner.AllocateStore(31388) ] = 49;
            currentFont[ TemplateDesigner.AllocateStore(31391) ] = 50;
            currentFont[ TemplateDesigner.AllocateStore(31394) ] = 51;
            currentFont[ TemplateDesigner.AllocateStore(31397) ] = 52;
            currentFont[ TemplateDesigner.AllocateStore(31400) ] = 53;
            currentFont[ TemplateDesigner.AllocateStore(163) ] = 54;
            currentFont[ TemplateDesigner.AllocateStore(31403) ] = 55;
            currentFont[ TemplateDesigner.AllocateStore(31406) ] = 56;
            currentFont[ TemplateDesigner.AllocateStore(31409) ] = 57;
            currentFont[ TemplateDesigner.AllocateStore(31412) ] = 58;
            currentFont[ TemplateDesigner.AllocateStore(31415) ] = 59;
            currentFont[ TemplateDesigner.AllocateStore(31438) ] = 60;
            currentFont[ TemplateDesigner.AllocateStore(31457) ] = 61;
            currentFont[ TemplateDesigner.AllocateStore(31482) ] = 62;
            currentFont[ TemplateDesigner.AllocateStore(31505) ] = 63;
            // Moving any line changes the code of the string on that line. Inserting a line also
            // shifts the value of every later line. Code that reads currentFont gets back these
            // numbers, so a new key is best appended after the last entry to leave existing codes
            // unchanged.
            currentFont[ TemplateDesigner.AllocateStore(32229) ] = 64;
            currentFont[ TemplateDesigner.AllocateStore(31545) ] = 65;
            currentFont[ TemplateDesigner.AllocateStore(31548) ] = 66;
            currentFont[ TemplateDesigner.AllocateStore(31551) ] = 67;
            currentFont[ TemplateDesigner.AllocateStore(31554) ] = 68;
            currentFont[ TemplateDesigner.AllocateStore(31557) ] = 69;
            currentFont[ TemplateDesigner.AllocateStore(31560) ] = 70;
            currentFont[ TemplateDesigner.AllocateStore(31563) ] = 71;
            currentFont[ TemplateDesigner.AllocateStore(31566) ] = 72;
            currentFont[ TemplateDesigner.AllocateStore(31569) ] = 73;
            currentFont[ TemplateDesigner.AllocateStore(31572) ] = 74;
            currentFont[ TemplateDesigner.AllocateStore(31575) ] = 75;
            currentFont[ TemplateDesigner.AllocateStore(31578) ] = 76;
            currentFont[ TemplateDesigner.AllocateStore(31581) ] = 77;
            currentFont[ TemplateDesigner.AllocateStore(31584) ] = 78;
            currentFont[ TemplateDesigner.AllocateStore(31587) ] = 79;
            currentFont[ TemplateDesigner.AllocateStore(31590) ] = 80;
            currentFont[ TemplateDesigner.AllocateStore(31593) ] = 81;
            currentFont[ TemplateDesigner.AllocateStore(31596) ] = 82;
            currentFont[ TemplateDesigner.AllocateStore(31599) ] = 83;
            currentFont[ TemplateDesigner.AllocateStore(31602) ] = 84;
            currentFont[ TemplateDesigner.AllocateStore(31605) ] = 85;
            currentFont[ TemplateDesigner.AllocateStore(31608) ] = 86;
            currentFont[ TemplateDesigner.AllocateStore(31611) ] = 87;
            currentFont[ TemplateDesigner.AllocateStore(31614) ] = 88;
            currentFont[ TemplateDesigner.AllocateStore(31617) ] = 89;
            currentFont[ TemplateDesigner.AllocateStore(31620) ] = 90;
            currentFont[ TemplateDesigner.AllocateStore(31623) ] = 91;
            currentFont[ TemplateDesigner.AllocateStore(31642) ] = 92;
            currentFont[ TemplateDesigner.AllocateStore(31649) ] = 93;
            currentFont[ TemplateDesigner.AllocateStore(31670) ] = 94;
            // Argument 32041 is written seven times, with values 95, 97, 109, 111, 112, 117 and
            // 125. The dictionary indexer replaces the value for an existing key instead of
            // throwing. If equal arguments give equal strings, the key ends up mapped to 125, and
            // the other six numbers are left with no key pointing to them.
            currentFont[ TemplateDesigner.AllocateStore(32041) ] = 95;
            currentFont[ TemplateDesigner.AllocateStore(38015) ] = 96;
            // Second write for 32041. Calling Add with a key already present would throw
            // ArgumentException, but the indexer simply replaces 95 with 97.
            currentFont[ TemplateDesigner.AllocateStore(32041) ] = 97;
            currentFont[ TemplateDesigner.AllocateStore(32054) ] = 98;
            currentFont[ TemplateDesigner.AllocateStore(31762) ] = 99;
            currentFont[ TemplateDesigner.AllocateStore(32083) ] = 100;
            currentFont[ TemplateDesigner.AllocateStore(32164) ] = 101;
            currentFont[ TemplateDesigner.AllocateStore(31961) ] = 102;
            currentFont[ TemplateDesigner.AllocateStore(31974) ] = 103;
            currentFont[ TemplateDesigner.AllocateStore(32251) ] = 104;
            currentFont[ TemplateDesigner.AllocateStore(32181) ] = 105;
            currentFont[ TemplateDesigner.AllocateStore(33275) ] = 106;
            currentFont[ TemplateDesigner.AllocateStore(31882) ] = 107;
            currentFont[ TemplateDesigner.AllocateStore(32483) ] = 108;
            // Third write for 32041; the value for that key is now 109.
            currentFont[ TemplateDesigner.AllocateStore(32041) ] = 109;
            currentFont[ TemplateDesigner.AllocateStore(33388) ] = 110;
            // Fourth and fifth writes for 32041 follow back to back, so after the next line the
            // key holds 112.
            currentFont[ TemplateDesigner.AllocateStore(32041) ] = 111;
            currentFont[ TemplateDesigner.AllocateStore(32041) ] = 112;
            currentFont[ TemplateDesigner.AllocateStore(31526) ] = 113;
            currentFont[ TemplateDesigner.AllocateStore(31031) ] = 114;
            currentFont[ TemplateDesigner.AllocateStore(31830) ] = 115;
            currentFont[ TemplateDesigner.AllocateStore(32108) ] = 116;
            // Sixth write for 32041; the value becomes 117.
            currentFont[ TemplateDesigner.AllocateStore(32041) ] = 117;
            currentFont[ TemplateDesigner.AllocateStore(31948) ] = 118;
            currentFont[ TemplateDesigner.AllocateStore(32416) ] = 119;
            currentFont[ TemplateDesigner.AllocateStore(32272) ] = 120;
            currentFont[ TemplateDesigner.AllocateStore(32636) ] = 121;
            currentFont[ TemplateDesigner.AllocateStore(33740) ] = 122;
            currentFont[ TemplateDesigner.AllocateStore(31909) ] = 123;
            currentFont[ TemplateDesigner.AllocateStore(32561) ] = 124;
            // Last write for 32041, so 125 is the value that key keeps when the method returns,
            // provided equal arguments give equal strings.
            currentFont[ TemplateDesigner.AllocateStore(32041) ] = 125;
            currentFont[ TemplateDesigner.AllocateStore(33853) ] = 126;
            currentFont[ TemplateDesigner.AllocateStore(33369) ] = 127;
            currentFont[ TemplateDesigner.AllocateStore(31691) ] = 128;
            currentFont[ TemplateDesigner.AllocateStore(31712) ] = 129;
            currentFont[ TemplateDesigner.AllocateStore(31721) ] = 130;
            currentFont[ TemplateDesigner.AllocateStore(31790) ] = 131;
            currentFont[ TemplateDesigner.AllocateStore(31755) ] = 132;
            currentFont[ TemplateDesigner.AllocateStore(32741) ] = 133;
            currentFont[ TemplateDesigner.AllocateStore(31775) ] = 134;
            currentFont[ TemplateDesigner.AllocateStore(32326) ] = 135;
            currentFont[ TemplateDesigner.AllocateStore(32917) ] = 136;
            currentFont[ TemplateDesigner.AllocateStore(32434) ] = 137;
            currentFont[ TemplateDesigner.AllocateStore(31855) ] = 138;
            currentFont[ TemplateDesigner.AllocateStore(32610) ] = 139;
            // Second write for argument 31129. It replaces the 13 set near the top, so this key
            // keeps 140.
            currentFont[ TemplateDesigner.AllocateStore(31129) ] = 140;
            // From this line to the end, no argument repeats one used earlier. Each value from 141
            // to 222 therefore keeps a key of its own, unless AllocateStore gives the same string
            // for two different arguments.
            currentFont[ TemplateDesigner.AllocateStore(32834) ] = 141;
            currentFont[ TemplateDesigner.AllocateStore(32283) ] = 142;
            currentFont[ TemplateDesigner.AllocateStore(32760) ] = 143;
            currentFont[ TemplateDesigner.AllocateStore(32677) ] = 144;
            currentFont[ TemplateDesigner.AllocateStore(32811) ] = 145;
            currentFont[ TemplateDesigner.AllocateStore(32890) ] = 146;
            currentFont[ TemplateDesigner.AllocateStore(32240) ] = 147;
            currentFont[ TemplateDesigner.AllocateStore(32631) ] = 148;
            currentFont[ TemplateDesigner.AllocateStore(32022) ] = 149;
            currentFont[ TemplateDesigner.AllocateStore(31993) ] = 150;
            currentFont[ TemplateDesigner.AllocateStore(32352) ] = 151;
            currentFont[ TemplateDesigner.AllocateStore(32587) ] = 152;
            currentFont[ TemplateDesigner.AllocateStore(32488) ] = 153;
            currentFont[ TemplateDesigner.AllocateStore(32135) ] = 154;
            currentFont[ TemplateDesigner.AllocateStore(32707) ] = 155;
            currentFont[ TemplateDesigner.AllocateStore(32662) ] = 156;
            currentFont[ TemplateDesigner.AllocateStore(32784) ] = 157;
            currentFont[ TemplateDesigner.AllocateStore(32204) ] = 158;
            currentFont[ TemplateDesigner.AllocateStore(32991) ] = 159;
            currentFont[ TemplateDesigner.AllocateStore(32936) ] = 160;
            currentFont[ TemplateDesigner.AllocateStore(32949) ] = 161;
            currentFont[ TemplateDesigner.AllocateStore(33015) ] = 162;
            currentFont[ TemplateDesigner.AllocateStore(32972) ] = 163;
            currentFont[ TemplateDesigner.AllocateStore(33004) ] = 164;
            currentFont[ TemplateDesigner.AllocateStore(32429) ] = 165;
            currentFont[ TemplateDesigner.AllocateStore(33028) ] = 166;
            currentFont[ TemplateDesigner.AllocateStore(33100) ] = 167;
            currentFont[ TemplateDesigner.AllocateStore(33045) ] = 168;
            currentFont[ TemplateDesigner.AllocateStore(33058) ] = 169;
            currentFont[ TemplateDesigner.AllocateStore(33081) ] = 170;
            currentFont[ TemplateDesigner.AllocateStore(33168) ] = 171;
            currentFont[ TemplateDesigner.AllocateStore(33113) ] = 172;
            currentFont[ TemplateDesigner.AllocateStore(33126) ] = 173;
            currentFont[ TemplateDesigner.AllocateStore(33149) ] = 174;
            currentFont[ TemplateDesigner.AllocateStore(32655) ] = 175;
            currentFont[ TemplateDesigner.AllocateStore(33181) ] = 176;
            currentFont[ TemplateDesigner.AllocateStore(33249) ] = 177;
            currentFont[ TemplateDesigner.AllocateStore(33194) ] = 178;
            currentFont[ TemplateDesigner.AllocateStore(33207) ] = 179;
            currentFont[ TemplateDesigner.AllocateStore(33262) ] = 180;
            currentFont[ TemplateDesigner.AllocateStore(33230) ] = 181;
            currentFont[ TemplateDesigner.AllocateStore(32873) ] = 182;
            currentFont[ TemplateDesigner.AllocateStore(32470) ] = 183;
            // A lookup for a string that AllocateStore never produced here finds no entry. Reading
            // it through the dictionary indexer would throw KeyNotFoundException, while
            // TryGetValue would return false.
            currentFont[ TemplateDesigner.AllocateStore(33343) ] = 184;
            currentFont[ TemplateDesigner.AllocateStore(33288) ] = 185;
            currentFont[ TemplateDesigner.AllocateStore(33301) ] = 186;
            currentFont[ TemplateDesigner.AllocateStore(33324) ] = 187;
            currentFont[ TemplateDesigner.AllocateStore(33356) ] = 188;
            currentFont[ TemplateDesigner.AllocateStore(32696) ] = 189;
            currentFont[ TemplateDesigner.AllocateStore(32566) ] = 190;
            currentFont[ TemplateDesigner.AllocateStore(33456) ] = 191;
            currentFont[ TemplateDesigner.AllocateStore(33401) ] = 192;
            currentFont[ TemplateDesigner.AllocateStore(33414) ] = 193;
            currentFont[ TemplateDesigner.AllocateStore(33480) ] = 194;
            currentFont[ TemplateDesigner.AllocateStore(33437) ] = 195;
            currentFont[ TemplateDesigner.AllocateStore(33469) ] = 196;
            currentFont[ TemplateDesigner.AllocateStore(32513) ] = 197;
            currentFont[ TemplateDesigner.AllocateStore(33493) ] = 198;
            currentFont[ TemplateDesigner.AllocateStore(33565) ] = 199;
            currentFont[ TemplateDesigner.AllocateStore(33510) ] = 200;
            currentFont[ TemplateDesigner.AllocateStore(33523) ] = 201;
            currentFont[ TemplateDesigner.AllocateStore(33546) ] = 202;
            currentFont[ TemplateDesigner.AllocateStore(33633) ] = 203;
            currentFont[ TemplateDesigner.AllocateStore(33578) ] = 204;
            currentFont[ TemplateDesigner.AllocateStore(33591) ] = 205;
            currentFont[ TemplateDesigner.AllocateStore(33614) ] = 206;
            currentFont[ TemplateDesigner.AllocateStore(32866) ] = 207;
            currentFont[ TemplateDesigner.AllocateStore(33646) ] = 208;
            currentFont[ TemplateDesigner.AllocateStore(33714) ] = 209;
            currentFont[ TemplateDesigner.AllocateStore(33659) ] = 210;
            currentFont[ TemplateDesigner.AllocateStore(33672) ] = 211;
            currentFont[ TemplateDesigner.AllocateStore(33727) ] = 212;
            currentFont[ TemplateDesigner.AllocateStore(33695) ] = 213;
            currentFont[ TemplateDesigner.AllocateStore(32728) ] = 214;
            currentFont[ TemplateDesigner.AllocateStore(32548) ] = 215;
            currentFont[ TemplateDesigner.AllocateStore(33808) ] = 216;
            currentFont[ TemplateDesigner.AllocateStore(33753) ] = 217;
            currentFont[ TemplateDesigner.AllocateStore(33766) ] = 218;
            currentFont[ TemplateDesigner.AllocateStore(33789) ] = 219;
            currentFont[ TemplateDesigner.AllocateStore(33821) ] = 220;
            currentFont[ TemplateDesigner.AllocateStore(32773) ] = 221;
            // Final write, value 222, making 223 writes in all. Seven of them go to the 32041 key
            // and two to the 31129 key. If equal arguments give equal strings and different
            // arguments give different ones, the table ends with 216 entries. The numbers 13, 95,
            // 97, 109, 111, 112 and 117 then have no key.
            currentFont[ TemplateDesigner.AllocateStore(33834) ] = 222;
        }
    }
}
