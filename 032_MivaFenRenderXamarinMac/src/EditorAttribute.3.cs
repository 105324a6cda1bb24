/*
 * Builds a static lookup from strings to small integer indices. Each string comes from
 * FunctionLayout.RegisterOutline given a numeric argument, and it is paired with a running index
 * from 0 to 222 in source order. The table lives in one static field shared by every instance of
 * this partial class, and that field is null until EditAddin has run. EditAddin replaces the whole
 * table on each call. Because entries are written with the indexer, a string produced more than
 * once keeps the index from its last assignment, so the order of the lines decides the final
 * mapping.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Mac
{
    internal partial class EditorAttribute : TemplateTree
    {
        /// <summary>
        /// Maps each string returned by FunctionLayout.RegisterOutline to its index. The dictionary
        /// uses the default ordinal, case-sensitive string comparison, so two strings that differ
        /// only in case are separate keys. The field holds null until EditAddin assigns it. Reading
        /// it with the indexer for a string that was never added throws KeyNotFoundException, while
        /// TryGetValue returns false and leaves the out value at zero.
        /// </summary>
        private static Dictionary<string, int> containerDisposed;
        /// <summary>
        /// Creates the table and fills it. It takes no input and returns nothing; its only effect
        /// is the new value of containerDisposed. A second call builds a fresh dictionary rather
        /// than adding to the old one, so any reference taken to the earlier dictionary keeps the
        /// earlier contents and does not see the new ones.
        /// </summary>
        private static void EditAddin()
        {
            // The field is assigned a new, empty dictionary before any insertion, so no entry from
            // an earlier call survives. Until the last line below runs, the field points at a
            // partly filled table, so a read of it during this method would find only the entries
            // added so far.
            containerDisposed = new Dictionary<string, int>();
            // Each line calls FunctionLayout.RegisterOutline with a number and stores the returned
            // string as the key, with the next index as the value. The indexer setter adds a key
            // that is absent and overwrites the value of a key that is present, so a repeated key
            // never throws here, unlike Dictionary.Add, which would throw ArgumentException. A
            // null key would throw ArgumentNullException and leave the table partly filled.
            containerDisposed[FunctionLayout.RegisterOutline(30922)] = 0;
            containerDisposed[FunctionLayout.RegisterOutline(30933)] = 1;
            containerDisposed[FunctionLayout.RegisterOutline(30946)] = 2;
            containerDisposed[FunctionLayout.RegisterOutline(30963)] = 3;
            containerDisposed[FunctionLayout.RegisterOutline(30984)] = 4;
            containerDisposed[FunctionLayout.RegisterOutline(30997)] = 5;
            containerDisposed[FunctionLayout.RegisterOutline(31012)] = 6;
            containerDisposed[FunctionLayout.RegisterOutline(31807)] = 7;
            containerDisposed[FunctionLayout.RegisterOutline(31052)] = 8;
            containerDisposed[FunctionLayout.RegisterOutline(31071)] = 9;
            containerDisposed[FunctionLayout.RegisterOutline(31092)] = 10;
            containerDisposed[FunctionLayout.RegisterOutline(31109)] = 11;
            containerDisposed[FunctionLayout.RegisterOutline(31118)] = 12;
            containerDisposed[FunctionLayout.RegisterOutline(31129)] = 13;
            containerDisposed[FunctionLayout.RegisterOutline(31142)] = 14;
            containerDisposed[FunctionLayout.RegisterOutline(31155)] = 15;
            containerDisposed[FunctionLayout.RegisterOutline(31166)] = 16;
            containerDisposed[FunctionLayout.RegisterOutline(31175)] = 17;
            containerDisposed[FunctionLayout.RegisterOutline(31182)] = 18;
            containerDisposed[FunctionLayout.RegisterOutline(31189)] = 19;
            containerDisposed[FunctionLayout.RegisterOutline(31200)] = 20;
            containerDisposed[FunctionLayout.RegisterOutline(31209)] = 21;
            containerDisposed[FunctionLayout.RegisterOutline(31218)] = 22;
            containerDisposed[FunctionLayout.RegisterOutline(31225)] = 23;
            containerDisposed[FunctionLayout.RegisterOutline(31236)] = 24;
            containerDisposed[FunctionLayout.RegisterOutline(31247)] = 25;
            containerDisposed[FunctionLayout.RegisterOutline(31256)] = 26;
            containerDisposed[FunctionLayout.RegisterOutline(31267)] = 27;
            // Each value is a literal and is not computed from the line's position. Moving a line
            // therefore changes nothing for a key that appears once. For a key that appears more
            // than once, moving a line can change which value is written last.
            containerDisposed[FunctionLayout.RegisterOutline(31286)] = 28;
            containerDisposed[FunctionLayout.RegisterOutline(31295)] = 29;
            containerDisposed[FunctionLayout.RegisterOutline(31306)] = 30;
            containerDisposed[FunctionLayout.RegisterOutline(31321)] = 31;
            containerDisposed[FunctionLayout.RegisterOutline(31338)] = 32;
            containerDisposed[FunctionLayout.RegisterOutline(31343)] = 33;
            containerDisposed[FunctionLayout.RegisterOutline(31346)] = 34;
            containerDisposed[FunctionLayout.RegisterOutline(31349)] = 35;
            containerDisposed[FunctionLayout.RegisterOutline(31352)] = 36;
            containerDisposed[FunctionLayout.RegisterOutline(31355)] = 37;
            containerDisposed[FunctionLayout.RegisterOutline(31358)] = 38;
            containerDisposed[FunctionLayout.RegisterOutline(31361)] = 39;
            // The index comes from the line's place in the sequence, not from the size of the
            // argument. Here the small argument 166 gets index 40, between argument 31361 with
            // index 39 and argument 31364 with index 41. Argument 163 below gets index 54 in the
            // same way.
            containerDisposed[FunctionLayout.RegisterOutline(166)] = 40;
            containerDisposed[FunctionLayout.RegisterOutline(31364)] = 41;
            containerDisposed[FunctionLayout.RegisterOutline(31367)] = 42;
            containerDisposed[FunctionLayout.RegisterOutline(31370)] = 43;
            containerDisposed[FunctionLayout.RegisterOutline(31373)] = 44;
            containerDisposed[FunctionLayout.RegisterOutline(31376)] = 45;
            containerDisposed[FunctionLayout.RegisterOutline(31379)] = 46;
            containerDisposed[FunctionLayout.RegisterOutline(31382)] = 47;
            containerDisposed[FunctionLayout.RegisterOutline(31385)] = 48;
            containerDisposed[FunctionLayout.RegisterOutline(31388)] = 49;
            containerDisposed[FunctionLayout.RegisterOutline(31391)] = 50;
            containerDisposed[FunctionLayout.RegisterOutline(31394)] = 51;
            containerDisposed[FunctionLayout.RegisterOutline(31397)] = 52;
            containerDisposed[FunctionLayout.RegisterOutline(31400)] = 53;
            containerDisposed[FunctionLayout.RegisterOutline(163)] = 54;
            containerDisposed[FunctionLayout.RegisterOutline(31403)] = 55;
            containerDisposed[FunctionLayout.RegisterOutline(31406)] = 56;
            containerDisposed[FunctionLayout.RegisterOutline(31409)] = 57;
            containerDisposed[FunctionLayout.RegisterOutline(31412)] = 58;
            containerDisposed[FunctionLayout.RegisterOutline(31415)] = 59;
            containerDisposed[FunctionLayout.RegisterOutline(31438)] = 60;
            containerDisposed[FunctionLayout.RegisterOutline(31457)] = 61;
            containerDisposed[FunctionLayout.RegisterOutline(31482)] = 62;
            containerDisposed[FunctionLayout.RegisterOutline(31505)] = 63;
            containerDisposed[FunctionLayout.RegisterOutline(32229)] = 64;
            containerDisposed[FunctionLayout.RegisterOutline(31545)] = 65;
            containerDisposed[FunctionLayout.RegisterOutline(31548)] = 66;
            containerDisposed[FunctionLayout.RegisterOutline(31551)] = 67;
            containerDisposed[FunctionLayout.RegisterOutline(31554)] = 68;
            containerDisposed[FunctionLayout.RegisterOutline(31557)] = 69;
            containerDisposed[FunctionLayout.RegisterOutline(31560)] = 70;
            containerDisposed[FunctionLayout.RegisterOutline(31563)] = 71;
            containerDisposed[FunctionLayout.RegisterOutline(31566)] = 72;
            containerDisposed[FunctionLayout.RegisterOutline(31569)] = 73;
            containerDisposed[FunctionLayout.RegisterOutline(31572)] = 74;
            containerDisposed[FunctionLayout.RegisterOutline(31575)] = 75;
            containerDisposed[FunctionLayout.RegisterOutline(31578)] = 76;
            containerDisposed[FunctionLayout.RegisterOutline(31581)] = 77;
            containerDisposed[FunctionLayout.RegisterOutline(31584)] = 78;
            containerDisposed[FunctionLayout.RegisterOutline(31587)] = 79;
            containerDisposed[FunctionLayout.RegisterOutline(31590)] = 80;
            containerDisposed[FunctionLayout.RegisterOutline(31593)] = 81;
            containerDisposed[FunctionLayout.RegisterOutline(31596)] = 82;
            containerDisposed[FunctionLayout.RegisterOutline(31599)] = 83;
            containerDisposed[FunctionLayout.RegisterOutline(31602)] = 84;
            containerDisposed[FunctionLayout.RegisterOutline(31605)] = 85;
            containerDisposed[FunctionLayout.RegisterOutline(31608)] = 86;
            containerDisposed[FunctionLayout.RegisterOutline(31611)] = 87;
            containerDisposed[FunctionLayout.RegisterOutline(31614)] = 88;
            containerDisposed[FunctionLayout.RegisterOutline(31617)] = 89;
            containerDisposed[FunctionLayout.RegisterOutline(31620)] = 90;
            containerDisposed[FunctionLayout.RegisterOutline(31623)] = 91;
            containerDisposed[FunctionLayout.RegisterOutline(31642)] = 92;
            containerDisposed[FunctionLayout.RegisterOutline(31649)] = 93;
            containerDisposed[FunctionLayout.RegisterOutline(31670)] = 94;
            // The argument 32041 is passed here for index 95, and again for 97, 109, 111, 112, 117
            // and 125. If RegisterOutline returns the same string each time for the same number,
            // that one key is overwritten at each of those lines and ends with value 125. No key
            // in the finished table then maps to 95, 97, 109, 111, 112 or 117.
            containerDisposed[FunctionLayout.RegisterOutline(32041)] = 95;
            containerDisposed[FunctionLayout.RegisterOutline(38015)] = 96;
            // Second write for argument 32041. Under the same-string case, the value 95 set two
            // lines above is replaced by 97.
            containerDisposed[FunctionLayout.RegisterOutline(32041)] = 97;
            containerDisposed[FunctionLayout.RegisterOutline(32054)] = 98;
            containerDisposed[FunctionLayout.RegisterOutline(31762)] = 99;
            containerDisposed[FunctionLayout.RegisterOutline(32083)] = 100;
            containerDisposed[FunctionLayout.RegisterOutline(32164)] = 101;
            containerDisposed[FunctionLayout.RegisterOutline(31961)] = 102;
            containerDisposed[FunctionLayout.RegisterOutline(31974)] = 103;
            containerDisposed[FunctionLayout.RegisterOutline(32251)] = 104;
            containerDisposed[FunctionLayout.RegisterOutline(32181)] = 105;
            containerDisposed[FunctionLayout.RegisterOutline(33275)] = 106;
            containerDisposed[FunctionLayout.RegisterOutline(31882)] = 107;
            containerDisposed[FunctionLayout.RegisterOutline(32483)] = 108;
            // Third write for argument 32041, replacing 97 with 109 under the same-string case.
            containerDisposed[FunctionLayout.RegisterOutline(32041)] = 109;
            containerDisposed[FunctionLayout.RegisterOutline(33388)] = 110;
            // Fourth and fifth writes for argument 32041 come back to back. The value 111 written
            // here is replaced by 112 on the next line, before anything can read it.
            containerDisposed[FunctionLayout.RegisterOutline(32041)] = 111;
            containerDisposed[FunctionLayout.RegisterOutline(32041)] = 112;
            containerDisposed[FunctionLayout.RegisterOutline(31526)] = 113;
            containerDisposed[FunctionLayout.RegisterOutline(31031)] = 114;
            containerDisposed[FunctionLayout.RegisterOutline(31830)] = 115;
            containerDisposed[FunctionLayout.RegisterOutline(32108)] = 116;
            // Sixth write for argument 32041, replacing 112 with 117 under the same-string case.
            containerDisposed[FunctionLayout.RegisterOutline(32041)] = 117;
            containerDisposed[FunctionLayout.RegisterOutline(31948)] = 118;
            containerDisposed[FunctionLayout.RegisterOutline(32416)] = 119;
            containerDisposed[FunctionLayout.RegisterOutline(32272)] = 120;
            containerDisposed[FunctionLayout.RegisterOutline(32636)] = 121;
            containerDisposed[FunctionLayout.RegisterOutline(33740)] = 122;
            containerDisposed[FunctionLayout.RegisterOutline(31909)] = 123;
            containerDisposed[FunctionLayout.RegisterOutline(32561)] = 124;
            // Seventh and last write for argument 32041. After this line, under the same-string
            // case, that key holds 125 for the rest of the method and afterwards.
            containerDisposed[FunctionLayout.RegisterOutline(32041)] = 125;
            containerDisposed[FunctionLayout.RegisterOutline(33853)] = 126;
            containerDisposed[FunctionLayout.RegisterOutline(33369)] = 127;
            containerDisposed[FunctionLayout.RegisterOutline(31691)] = 128;
            containerDisposed[FunctionLayout.RegisterOutline(31712)] = 129;
            containerDisposed[FunctionLayout.RegisterOutline(31721)] = 130;
            containerDisposed[FunctionLayout.RegisterOutline(31790)] = 131;
            containerDisposed[FunctionLayout.RegisterOutline(31755)] = 132;
            containerDisposed[FunctionLayout.RegisterOutline(32741)] = 133;
            containerDisposed[FunctionLayout.RegisterOutline(31775)] = 134;
            containerDisposed[FunctionLayout.RegisterOutline(32326)] = 135;
            containerDisposed[FunctionLayout.RegisterOutline(32917)] = 136;
            containerDisposed[FunctionLayout.RegisterOutline(32434)] = 137;
            containerDisposed[FunctionLayout.RegisterOutline(31855)] = 138;
            containerDisposed[FunctionLayout.RegisterOutline(32610)] = 139;
            // Argument 31129 was also used for index 13. If both calls return the same string, 13
            // is overwritten with 140, so a lookup of that string gives 140 and no key maps to 13.
            containerDisposed[FunctionLayout.RegisterOutline(31129)] = 140;
            containerDisposed[FunctionLayout.RegisterOutline(32834)] = 141;
            containerDisposed[FunctionLayout.RegisterOutline(32283)] = 142;
            containerDisposed[FunctionLayout.RegisterOutline(32760)] = 143;
            containerDisposed[FunctionLayout.RegisterOutline(32677)] = 144;
            containerDisposed[FunctionLayout.RegisterOutline(32811)] = 145;
            containerDisposed[FunctionLayout.RegisterOutline(32890)] = 146;
            containerDisposed[FunctionLayout.RegisterOutline(32240)] = 147;
            containerDisposed[FunctionLayout.RegisterOutline(32631)] = 148;
            containerDisposed[FunctionLayout.RegisterOutline(32022)] = 149;
            containerDisposed[FunctionLayout.RegisterOutline(31993)] = 150;
            containerDisposed[FunctionLayout.RegisterOutline(32352)] = 151;
            containerDisposed[FunctionLayout.RegisterOutline(32587)] = 152;
            containerDisposed[FunctionLayout.RegisterOutline(32488)] = 153;
            containerDisposed[FunctionLayout.RegisterOutline(32135)] = 154;
            containerDisposed[FunctionLayout.RegisterOutline(32707)] = 155;
            containerDisposed[FunctionLayout.RegisterOutline(32662)] = 156;
            containerDisposed[FunctionLayout.RegisterOutline(32784)] = 157;
            containerDisposed[FunctionLayout.RegisterOutline(32204)] = 158;
            containerDisposed[FunctionLayout.RegisterOutline(32991)] = 159;
            containerDisposed[FunctionLayout.RegisterOutline(32936)] = 160;
            containerDisposed[FunctionLayout.RegisterOutline(32949)] = 161;
            containerDisposed[FunctionLayout.RegisterOutline(33015)] = 162;
            containerDisposed[FunctionLayout.RegisterOutline(32972)] = 163;
            containerDisposed[FunctionLayout.RegisterOutline(33004)] = 164;
            containerDisposed[FunctionLayout.RegisterOutline(32429)] = 165;
            containerDisposed[FunctionLayout.RegisterOutline(33028)] = 166;
            containerDisposed[FunctionLayout.RegisterOutline(33100)] = 167;
            containerDisposed[FunctionLayout.RegisterOutline(33045)] = 168;
            containerDisposed[FunctionLayout.RegisterOutline(33058)] = 169;
            containerDisposed[FunctionLayout.RegisterOutline(33081)] = 170;
            containerDisposed[FunctionLayout.RegisterOutline(33168)] = 171;
            containerDisposed[FunctionLayout.RegisterOutline(33113)] = 172;
            containerDisposed[FunctionLayout.RegisterOutline(33126)] = 173;
            containerDisposed[FunctionLayout.RegisterOutline(33149)] = 174;
            containerDisposed[FunctionLayout.RegisterOutline(32655)] = 175;
            containerDisposed[FunctionLayout.RegisterOutline(33181)] = 176;
            containerDisposed[FunctionLayout.RegisterOutline(33249)] = 177;
            containerDisposed[FunctionLayout.RegisterOutline(33194)] = 178;
            containerDisposed[FunctionLayout.RegisterOutline(33207)] = 179;
            containerDisposed[FunctionLayout.RegisterOutline(33262)] = 180;
            containerDisposed[FunctionLayout.RegisterOutline(33230)] = 181;
            containerDisposed[FunctionLayout.RegisterOutline(32873)] = 182;
            containerDisposed[FunctionLayout.RegisterOutline(32470)] = 183;
            containerDisposed[FunctionLayout.RegisterOutline(33343)] = 184;
            containerDisposed[FunctionLayout.RegisterOutline(33288)] = 185;
            containerDisposed[FunctionLayout.RegisterOutline(33301)] = 186;
            containerDisposed[FunctionLayout.RegisterOutline(33324)] = 187;
            containerDisposed[FunctionLayout.RegisterOutline(33356)] = 188;
            containerDisposed[FunctionLayout.RegisterOutline(32696)] = 189;
            containerDisposed[FunctionLayout.RegisterOutline(32566)] = 190;
            containerDisposed[FunctionLayout.RegisterOutline(33456)] = 191;
            containerDisposed[FunctionLayout.RegisterOutline(33401)] = 192;
            containerDisposed[FunctionLayout.RegisterOutline(33414)] = 193;
            containerDisposed[FunctionLayout.RegisterOutline(33480)] = 194;
            containerDisposed[FunctionLayout.RegisterOutline(33437)] = 195;
            containerDisposed[FunctionLayout.RegisterOutline(33469)] = 196;
            containerDisposed[FunctionLayout.RegisterOutline(32513)] = 197;
            containerDisposed[FunctionLayout.RegisterOutline(33493)] = 198;
            containerDisposed[FunctionLayout.RegisterOutline(33565)] = 199;
            containerDisposed[FunctionLayout.RegisterOutline(33510)] = 200;
            containerDisposed[FunctionLayout.RegisterOutline(33523)] = 201;
            containerDisposed[FunctionLayout.RegisterOutline(33546)] = 202;
            containerDisposed[FunctionLayout.RegisterOutline(33633)] = 203;
            containerDisposed[FunctionLayout.RegisterOutline(33578)] = 204;
            containerDisposed[FunctionLayout.RegisterOutline(33591)] = 205;
            containerDisposed[FunctionLayout.RegisterOutline(33614)] = 206;
            containerDisposed[FunctionLayout.RegisterOutline(32866)] = 207;
            containerDisposed[FunctionLayout.RegisterOutline(33646)] = 208;
            containerDisposed[FunctionLayout.RegisterOutline(33714)] = 209;
            containerDisposed[FunctionLayout.RegisterOutline(33659)] = 210;
            containerDisposed[FunctionLayout.RegisterOutline(33672)] = 211;
            containerDisposed[FunctionLayout.RegisterOutline(33727)] = 212;
            containerDisposed[FunctionLayout.RegisterOutline(33695)] = 213;
            containerDisposed[FunctionLayout.RegisterOutline(32728)] = 214;
            containerDisposed[FunctionLayout.RegisterOutline(32548)] = 215;
            containerDisposed[FunctionLayout.RegisterOutline(33808)] = 216;
            containerDisposed[FunctionLayout.RegisterOutline(33753)] = 217;
            containerDisposed[FunctionLayout.RegisterOutline(33766)] = 218;
            containerDisposed[FunctionLayout.RegisterOutline(33789)] = 219;
            containerDisposed[FunctionLayout.RegisterOutline(33821)] = 220;
            containerDisposed[FunctionLayout.RegisterOutline(32773)] = 221;
            // Last assignment, with index 222, the highest value stored. Repeated keys collapse
            // into one entry, so the dictionary's Count can be less than 223, and the values
            // present need not be contiguous. Count therefore does not give one past the largest
            // index, and a value from 0 to 222 is not sure to have a key.
            containerDisposed[FunctionLayout.RegisterOutline(33834)] = 222;
        }
    }
}
