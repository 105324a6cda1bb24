/*
 * Builds a lookup table from strings to small integer indexes and keeps it in the static field
 * sessionCollection, which this part shares with the rest of EditorAttribute. RemoveMethod throws
 * away any earlier table and fills a new one. For each entry it calls
 * FunctionLayout.RegisterOutline with an integer argument and stores that statement's position,
 * counting from 0, under the string the call returns. The indexes run from 0 through 222 in the
 * order the statements appear, so the statement order is the numbering. Code that reads
 * sessionCollection sees the complete table only after this method has returned.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Mac
{
    partial class EditorAttribute : TemplateTree
    {
        /// <summary>
        /// Takes no input and returns nothing; its only effect is to replace sessionCollection and
        /// fill the new dictionary. The field is reassigned rather than cleared. So a caller that
        /// kept a reference to the previous dictionary still holds the old entries, while later
        /// reads of the field see only the new table.
        /// </summary>
        static void RemoveMethod ()
        {
            // The dictionary uses the default string comparer, so keys match by exact,
            // case-sensitive ordinal comparison. The dictionary is stored in the field before any
            // entry is added. If a RegisterOutline call throws, or returns null so that the
            // indexer throws ArgumentNullException, the field is left holding a partly filled
            // table with only the indexes before the failing statement.
            sessionCollection = new Dictionary<string, int> ();
            // Each statement uses the indexer rather than Add, so storing a string that is already
            // present is not an error: the later index overwrites the earlier value. The argument
            // passed to RegisterOutline decides the key, and the number on the right is only the
            // statement's position. For example, this first statement stores 0 under whatever
            // string RegisterOutline returns for 30922.
            sessionCollection [FunctionLayout.RegisterOutline (30922)] = 0;
            sessionCollection [FunctionLayout.RegisterOutline (30933)] = 1;
            sessionCollection [FunctionLayout.RegisterOutline (30946)] = 2;
            sessionCollection [FunctionLayout.RegisterOutline (30963)] = 3;
            sessionCollection [FunctionLayout.RegisterOutline (30984)] = 4;
            sessionCollection [FunctionLayout.RegisterOutline (30997)] = 5;
            sessionCollection [FunctionLayout.RegisterOutline (31012)] = 6;
            // The arguments do not rise steadily with the index. Here index 7 is paired with
            // 31807, which is out of step with its neighbours. The order of the arguments is
            // therefore no guide to the order of the values, and each pair has to be read as
            // written.
            sessionCollection [FunctionLayout.RegisterOutline (31807)] = 7;
            sessionCollection [FunctionLayout.RegisterOutline (31052)] = 8;
            sessionCollection [FunctionLayout.RegisterOutline (31071)] = 9;
            sessionCollection [FunctionLayout.RegisterOutline (31092)] = 10;
            sessionCollection [FunctionLayout.RegisterOutline (31109)] = 11;
            sessionCollection [FunctionLayout.RegisterOutline (31118)] = 12;
            sessionCollection [FunctionLayout.RegisterOutline (31129)] = 13;
            sessionCollection [FunctionLayout.RegisterOutline (31142)] = 14;
            sessionCollection [FunctionLayout.RegisterOutline (31155)] = 15;
            sessionCollection [FunctionLayout.RegisterOutline (31166)] = 16;
            sessionCollection [FunctionLayout.RegisterOutline (31175)] = 17;
            sessionCollection [FunctionLayout.RegisterOutline (31182)] = 18;
            sessionCollection [FunctionLayout.RegisterOutline (31189)] = 19;
            sessionCollection [FunctionLayout.RegisterOutline (31200)] = 20;
            sessionCollection [FunctionLayout.RegisterOutline (31209)] = 21;
            sessionCollection [FunctionLayout.RegisterOutline (31218)] = 22;
            sessionCollection [FunctionLayout.RegisterOutline (31225)] = 23;
            sessionCollection [FunctionLayout.RegisterOutline (31236)] = 24;
            sessionCollection [FunctionLayout.RegisterOutline (31247)] = 25;
            sessionCollection [FunctionLayout.RegisterOutline (31256)] = 26;
            sessionCollection [FunctionLayout.RegisterOutline (31267)] = 27;
            sessionCollection [FunctionLayout.RegisterOutline (31286)] = 28;
            sessionCollection [FunctionLayout.RegisterOutline (31295)] = 29;
            sessionCollection [FunctionLayout.RegisterOutline (31306)] = 30;
            sessionCollection [FunctionLayout.RegisterOutline (31321)] = 31;
            sessionCollection [FunctionLayout.RegisterOutline (31338)] = 32;
            sessionCollection [FunctionLayout.RegisterOutline (31343)] = 33;
            // From index 33 onward the arguments step by exactly 3, for example 31343, 31346 and
            // 31349 for indexes 33, 34 and 35. The run continues through 31361 at index 39.
            sessionCollection [FunctionLayout.RegisterOutline (31346)] = 34;
            sessionCollection [FunctionLayout.RegisterOutline (31349)] = 35;
            sessionCollection [FunctionLayout.RegisterOutline (31352)] = 36;
            sessionCollection [FunctionLayout.RegisterOutline (31355)] = 37;
            sessionCollection [FunctionLayout.RegisterOutline (31358)] = 38;
            sessionCollection [FunctionLayout.RegisterOutline (31361)] = 39;
            // Index 40 takes the argument 166, which is outside the run. The run then resumes at
            // 31364 for index 41, so the statements on either side still differ by 3 in argument
            // and by 2 in index.
            sessionCollection [FunctionLayout.RegisterOutline (166)] = 40;
            sessionCollection [FunctionLayout.RegisterOutline (31364)] = 41;
            sessionCollection [FunctionLayout.RegisterOutline (31367)] = 42;
            sessionCollection [FunctionLayout.RegisterOutline (31370)] = 43;
            sessionCollection [FunctionLayout.RegisterOutline (31373)] = 44;
            sessionCollection [FunctionLayout.RegisterOutline (31376)] = 45;
            sessionCollection [FunctionLayout.RegisterOutline (31379)] = 46;
            sessionCollection [FunctionLayout.RegisterOutline (31382)] = 47;
            sessionCollection [FunctionLayout.RegisterOutline (31385)] = 48;
            sessionCollection [FunctionLayout.RegisterOutline (31388)] = 49;
            sessionCollection [FunctionLayout.RegisterOutline (31391)] = 50;
            sessionCollection [FunctionLayout.RegisterOutline (31394)] = 51;
            sessionCollection [FunctionLayout.RegisterOutline (31397)] = 52;
            sessionCollection [FunctionLayout.RegisterOutline (31400)] = 53;
            // Index 54 breaks the run in the same way with argument 163, and the next statement
            // picks up at 31403. Moving either of these two statements would renumber every entry
            // that follows it.
            sessionCollection [FunctionLayout.RegisterOutline (163)] = 54;
            sessionCollection [FunctionLayout.RegisterOutline (31403)] = 55;
            sessionCollection [FunctionLayout.RegisterOutline (31406)] = 56;
            sessionCollection [FunctionLayout.RegisterOutline (31409)] = 57;
            sessionCollection [FunctionLayout.RegisterOutline (31412)] = 58;
            sessionCollection [FunctionLayout.RegisterOutline (31415)] = 59;
            sessionCollection [FunctionLayout.RegisterOutline (31438)] = 60;
            sessionCollection [FunctionLayout.RegisterOutline (31457)] = 61;
            sessionCollection [FunctionLayout.RegisterOutline (31482)] = 62;
            sessionCollection [FunctionLayout.RegisterOutline (31505)] = 63;
            // Index 64 takes 32229. From index 65 to 91 the arguments again step by 3, from 31545
            // up to 31623, since 31545 + 3 × 26 = 31623.
            sessionCollection [FunctionLayout.RegisterOutline (32229)] = 64;
            sessionCollection [FunctionLayout.RegisterOutline (31545)] = 65;
            sessionCollection [FunctionLayout.RegisterOutline (31548)] = 66;
            sessionCollection [FunctionLayout.RegisterOutline (31551)] = 67;
            sessionCollection [FunctionLayout.RegisterOutline (31554)] = 68;
            sessionCollection [FunctionLayout.RegisterOutline (31557)] = 69;
            sessionCollection [FunctionLayout.RegisterOutline (31560)] = 70;
            sessionCollection [FunctionLayout.RegisterOutline (31563)] = 71;
            sessionCollection [FunctionLayout.RegisterOutline (31566)] = 72;
            sessionCollection [FunctionLayout.RegisterOutline (31569)] = 73;
            sessionCollection [FunctionLayout.RegisterOutline (31572)] = 74;
            sessionCollection [FunctionLayout.RegisterOutline (31575)] = 75;
            sessionCollection [FunctionLayout.RegisterOutline (31578)] = 76;
            sessionCollection [FunctionLayout.RegisterOutline (31581)] = 77;
            sessionCollection [FunctionLayout.RegisterOutline (31584)] = 78;
            sessionCollection [FunctionLayout.RegisterOutline (31587)] = 79;
            sessionCollection [FunctionLayout.RegisterOutline (31590)] = 80;
            sessionCollection [FunctionLayout.RegisterOutline (31593)] = 81;
            sessionCollection [FunctionLayout.RegisterOutline (31596)] = 82;
            sessionCollection [FunctionLayout.RegisterOutline (31599)] = 83;
            sessionCollection [FunctionLayout.RegisterOutline (31602)] = 84;
            sessionCollection [FunctionLayout.RegisterOutline (31605)] = 85;
            sessionCollection [FunctionLayout.RegisterOutline (31608)] = 86;
            sessionCollection [FunctionLayout.RegisterOutline (31611)] = 87;
            sessionCollection [FunctionLayout.RegisterOutline (31614)] = 88;
            sessionCollection [FunctionLayout.RegisterOutline (31617)] = 89;
            sessionCollection [FunctionLayout.RegisterOutline (31620)] = 90;
            sessionCollection [FunctionLayout.RegisterOutline (31623)] = 91;
            sessionCollection [FunctionLayout.RegisterOutline (31642)] = 92;
            sessionCollection [FunctionLayout.RegisterOutline (31649)] = 93;
            sessionCollection [FunctionLayout.RegisterOutline (31670)] = 94;
            // Argument 32041 is passed here and again for indexes 97, 109, 111, 112, 117 and 125.
            // If RegisterOutline returns equal strings for equal arguments, these seven statements
            // write one key, which ends up holding 125. In that case the indexes 95, 97, 109, 111,
            // 112 and 117 survive as no key's value, and the dictionary holds fewer than 223
            // entries.
            sessionCollection [FunctionLayout.RegisterOutline (32041)] = 95;
            sessionCollection [FunctionLayout.RegisterOutline (38015)] = 96;
            sessionCollection [FunctionLayout.RegisterOutline (32041)] = 97;
            sessionCollection [FunctionLayout.RegisterOutline (32054)] = 98;
            sessionCollection [FunctionLayout.RegisterOutline (31762)] = 99;
            sessionCollection [FunctionLayout.RegisterOutline (32083)] = 100;
            sessionCollection [FunctionLayout.RegisterOutline (32164)] = 101;
            sessionCollection [FunctionLayout.RegisterOutline (31961)] = 102;
            sessionCollection [FunctionLayout.RegisterOutline (31974)] = 103;
            sessionCollection [FunctionLayout.RegisterOutline (32251)] = 104;
            sessionCollection [FunctionLayout.RegisterOutline (32181)] = 105;
            sessionCollection [FunctionLayout.RegisterOutline (33275)] = 106;
            sessionCollection [FunctionLayout.RegisterOutline (31882)] = 107;
            sessionCollection [FunctionLayout.RegisterOutline (32483)] = 108;
            sessionCollection [FunctionLayout.RegisterOutline (32041)] = 109;
            sessionCollection [FunctionLayout.RegisterOutline (33388)] = 110;
            sessionCollection [FunctionLayout.RegisterOutline (32041)] = 111;
            sessionCollection [FunctionLayout.RegisterOutline (32041)] = 112;
            sessionCollection [FunctionLayout.RegisterOutline (31526)] = 113;
            sessionCollection [FunctionLayout.RegisterOutline (31031)] = 114;
            sessionCollection [FunctionLayout.RegisterOutline (31830)] = 115;
            sessionCollection [FunctionLayout.RegisterOutline (32108)] = 116;
            sessionCollection [FunctionLayout.RegisterOutline (32041)] = 117;
            sessionCollection [FunctionLayout.RegisterOutline (31948)] = 118;
            sessionCollection [FunctionLayout.RegisterOutline (32416)] = 119;
            sessionCollection [FunctionLayout.RegisterOutline (32272)] = 120;
            sessionCollection [FunctionLayout.RegisterOutline (32636)] = 121;
            sessionCollection [FunctionLayout.RegisterOutline (33740)] = 122;
            sessionCollection [FunctionLayout.RegisterOutline (31909)] = 123;
            sessionCollection [FunctionLayout.RegisterOutline (32561)] = 124;
            sessionCollection [FunctionLayout.RegisterOutline (32041)] = 125;
            sessionCollection [FunctionLayout.RegisterOutline (33853)] = 126;
            sessionCollection [FunctionLayout.RegisterOutline (33369)] = 127;
            sessionCollection [FunctionLayout.RegisterOutline (31691)] = 128;
            sessionCollection [FunctionLayout.RegisterOutline (31712)] = 129;
            sessionCollection [FunctionLayout.RegisterOutline (31721)] = 130;
            sessionCollection [FunctionLayout.RegisterOutline (31790)] = 131;
            sessionCollection [FunctionLayout.RegisterOutline (31755)] = 132;
            sessionCollection [FunctionLayout.RegisterOutline (32741)] = 133;
            sessionCollection [FunctionLayout.RegisterOutline (31775)] = 134;
            sessionCollection [FunctionLayout.RegisterOutline (32326)] = 135;
            sessionCollection [FunctionLayout.RegisterOutline (32917)] = 136;
            sessionCollection [FunctionLayout.RegisterOutline (32434)] = 137;
            sessionCollection [FunctionLayout.RegisterOutline (31855)] = 138;
            sessionCollection [FunctionLayout.RegisterOutline (32610)] = 139;
            // Argument 31129 was also passed for index 13. Under the same condition, this
            // statement overwrites that entry, so the string maps to 140 and index 13 no longer
            // appears as a value.
            sessionCollection [FunctionLayout.RegisterOutline (31129)] = 140;
            sessionCollection [FunctionLayout.RegisterOutline (32834)] = 141;
            sessionCollection [FunctionLayout.RegisterOutline (32283)] = 142;
            sessionCollection [FunctionLayout.RegisterOutline (32760)] = 143;
            sessionCollection [FunctionLayout.RegisterOutline (32677)] = 144;
            sessionCollection [FunctionLayout.RegisterOutline (32811)] = 145;
            sessionCollection [FunctionLayout.RegisterOutline (32890)] = 146;
            sessionCollection [FunctionLayout.RegisterOutline (32240)] = 147;
            sessionCollection [FunctionLayout.RegisterOutline (32631)] = 148;
            sessionCollection [FunctionLayout.RegisterOutline (32022)] = 149;
            sessionCollection [FunctionLayout.RegisterOutline (31993)] = 150;
            sessionCollection [FunctionLayout.RegisterOutline (32352)] = 151;
            sessionCollection [FunctionLayout.RegisterOutline (32587)] = 152;
            sessionCollection [FunctionLayout.RegisterOutline (32488)] = 153;
            sessionCollection [FunctionLayout.RegisterOutline (32135)] = 154;
            sessionCollection [FunctionLayout.RegisterOutline (32707)] = 155;
            sessionCollection [FunctionLayout.RegisterOutline (32662)] = 156;
            sessionCollection [FunctionLayout.RegisterOutline (32784)] = 157;
            sessionCollection [FunctionLayout.RegisterOutline (32204)] = 158;
            // A reader of sessionCollection gets back only the index. Moving a statement changes
            // the value found for its string even though the key itself does not change, so
            // statements should not be reordered unless every use of the numbers moves with them.
            sessionCollection [FunctionLayout.RegisterOutline (32991)] = 159;
            sessionCollection [FunctionLayout.RegisterOutline (32936)] = 160;
            sessionCollection [FunctionLayout.RegisterOutline (32949)] = 161;
            sessionCollection [FunctionLayout.RegisterOutline (33015)] = 162;
            sessionCollection [FunctionLayout.RegisterOutline (32972)] = 163;
            sessionCollection [FunctionLayout.RegisterOutline (33004)] = 164;
            sessionCollection [FunctionLayout.RegisterOutline (32429)] = 165;
            sessionCollection [FunctionLayout.RegisterOutline (33028)] = 166;
            sessionCollection [FunctionLayout.RegisterOutline (33100)] = 167;
            sessionCollection [FunctionLayout.RegisterOutline (33045)] = 168;
            sessionCollection [FunctionLayout.RegisterOutline (33058)] = 169;
            sessionCollection [FunctionLayout.RegisterOutline (33081)] = 170;
            sessionCollection [FunctionLayout.RegisterOutline (33168)] = 171;
            sessionCollection [FunctionLayout.RegisterOutline (33113)] = 172;
            sessionCollection [FunctionLayout.RegisterOutline (33126)] = 173;
            sessionCollection [FunctionLayout.RegisterOutline (33149)] = 174;
            sessionCollection [FunctionLayout.RegisterOutline (32655)] = 175;
            sessionCollection [FunctionLayout.RegisterOutline (33181)] = 176;
            sessionCollection [FunctionLayout.RegisterOutline (33249)] = 177;
            sessionCollection [FunctionLayout.RegisterOutline (33194)] = 178;
            sessionCollection [FunctionLayout.RegisterOutline (33207)] = 179;
            sessionCollection [FunctionLayout.RegisterOutline (33262)] = 180;
            sessionCollection [FunctionLayout.RegisterOutline (33230)] = 181;
            sessionCollection [FunctionLayout.RegisterOutline (32873)] = 182;
            sessionCollection [FunctionLayout.RegisterOutline (32470)] = 183;
            sessionCollection [FunctionLayout.RegisterOutline (33343)] = 184;
            sessionCollection [FunctionLayout.RegisterOutline (33288)] = 185;
            sessionCollection [FunctionLayout.RegisterOutline (33301)] = 186;
            sessionCollection [FunctionLayout.RegisterOutline (33324)] = 187;
            sessionCollection [FunctionLayout.RegisterOutline (33356)] = 188;
            // A string that no statement stored is not in the table. The Dictionary indexer throws
            // KeyNotFoundException for such a string, while TryGetValue returns false and leaves
            // the out value as 0. That 0 is indistinguishable from the real index 0, so the
            // boolean result has to be checked.
            sessionCollection [FunctionLayout.RegisterOutline (32696)] = 189;
            sessionCollection [FunctionLayout.RegisterOutline (32566)] = 190;
            sessionCollection [FunctionLayout.RegisterOutline (33456)] = 191;
            sessionCollection [FunctionLayout.RegisterOutline (33401)] = 192;
            sessionCollection [FunctionLayout.RegisterOutline (33414)] = 193;
            sessionCollection [FunctionLayout.RegisterOutline (33480)] = 194;
            sessionCollection [FunctionLayout.RegisterOutline (33437)] = 195;
            sessionCollection [FunctionLayout.RegisterOutline (33469)] = 196;
            sessionCollection [FunctionLayout.RegisterOutline (32513)] = 197;
            sessionCollection [FunctionLayout.RegisterOutline (33493)] = 198;
            sessionCollection [FunctionLayout.RegisterOutline (33565)] = 199;
            sessionCollection [FunctionLayout.RegisterOutline (33510)] = 200;
            sessionCollection [FunctionLayout.RegisterOutline (33523)] = 201;
            sessionCollection [FunctionLayout.RegisterOutline (33546)] = 202;
            sessionCollection [FunctionLayout.RegisterOutline (33633)] = 203;
            sessionCollection [FunctionLayout.RegisterOutline (33578)] = 204;
            sessionCollection [FunctionLayout.RegisterOutline (33591)] = 205;
            sessionCollection [FunctionLayout.RegisterOutline (33614)] = 206;
            sessionCollection [FunctionLayout.RegisterOutline (32866)] = 207;
            sessionCollection [FunctionLayout.RegisterOutline (33646)] = 208;
            sessionCollection [FunctionLayout.RegisterOutline (33714)] = 209;
            sessionCollection [FunctionLayout.RegisterOutline (33659)] = 210;
            sessionCollection [FunctionLayout.RegisterOutline (33672)] = 211;
            sessionCollection [FunctionLayout.RegisterOutline (33727)] = 212;
            sessionCollection [FunctionLayout.RegisterOutline (33695)] = 213;
            sessionCollection [FunctionLayout.RegisterOutline (32728)] = 214;
            sessionCollection [FunctionLayout.RegisterOutline (32548)] = 215;
            sessionCollection [FunctionLayout.RegisterOutline (33808)] = 216;
            sessionCollection [FunctionLayout.RegisterOutline (33753)] = 217;
            sessionCollection [FunctionLayout.RegisterOutline (33766)] = 218;
            sessionCollection [FunctionLayout.RegisterOutline (33789)] = 219;
            sessionCollection [FunctionLayout.RegisterOutline (33821)] = 220;
            sessionCollection [FunctionLayout.RegisterOutline (32773)] = 221;
            // This is the last entry, so the highest index stored is 222 and the table holds at
            // most 223 keys. A new statement appended after this one would take 223 without
            // shifting any existing value, whereas a statement inserted earlier renumbers
            // everything after it.
            sessionCollection [FunctionLayout.RegisterOutline (33834)] = 222;
        }
    }
}
