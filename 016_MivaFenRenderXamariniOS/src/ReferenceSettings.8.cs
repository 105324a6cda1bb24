/*
 * Builds a lookup table from strings to small integer codes and stores it in the static field
 * cancelLength, which the partial class ReferenceSettings shares across its parts. IncreaseControl
 * replaces the field with a new Dictionary<string, int>, then makes one indexer assignment per
 * line: it asks ToolbarService.NavigateProcess for a key string from an integer argument and maps
 * that string to the next value in the sequence 0 through 222. Each entry needs a NavigateProcess
 * call, so that method must be usable before this one runs. Because the indexer overwrites rather
 * than adds, a key produced more than once keeps only its last value, so line order decides the
 * table's final contents.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.iOS{
    internal partial class ReferenceSettings : ResourceStack{
        /// <summary>
        /// Private and static, so only code inside ReferenceSettings can call it, and it needs no
        /// instance. It does not check whether cancelLength is already filled. Each call throws
        /// away the old map and builds a complete new one. Code that kept a reference to the
        /// previous dictionary still sees the old object, and anything read from the field partway
        /// through a rebuild sees a partial table.
        /// </summary>
        static void IncreaseControl(){
            // A fresh dictionary is created before any entry is written, so nothing from an
            // earlier call carries over. The default string comparer is used, so lookups are
            // ordinal and case-sensitive: two strings that differ only in letter case count as
            // separate keys.
            cancelLength = new Dictionary<string, int> ();
            // Every line follows one pattern: NavigateProcess turns the integer argument into the
            // key string, and the right-hand value is the code stored for it. The arguments are
            // not in order, and the table relies on none of them except as input to
            // NavigateProcess. If NavigateProcess returned null, the Dictionary indexer would
            // throw ArgumentNullException and leave the table holding only the entries written
            // before that line.
            cancelLength [ToolbarService.NavigateProcess(30922)] = 0;
            cancelLength [ToolbarService.NavigateProcess(30933)] = 1;
            cancelLength [ToolbarService.NavigateProcess(30946)] = 2;
            cancelLength [ToolbarService.NavigateProcess(30963)] = 3;
            cancelLength [ToolbarService.NavigateProcess(30984)] = 4;
            cancelLength [ToolbarService.NavigateProcess(30997)] = 5;
            cancelLength [ToolbarService.NavigateProcess(31012)] = 6;
            // The stored values rise by exactly one per line no matter how the arguments jump
            // around. Here the value is 7 even though the argument breaks from the rising run used
            // just before. The value is tied to the position of the line, not to the argument.
            cancelLength [ToolbarService.NavigateProcess(31807)] = 7;
            cancelLength [ToolbarService.NavigateProcess(31052)] = 8;
            cancelLength [ToolbarService.NavigateProcess(31071)] = 9;
            cancelLength [ToolbarService.NavigateProcess(31092)] = 10;
            cancelLength [ToolbarService.NavigateProcess(31109)] = 11;
            cancelLength [ToolbarService.NavigateProcess(31118)] = 12;
            cancelLength [ToolbarService.NavigateProcess(31129)] = 13;
            cancelLength [ToolbarService.NavigateProcess(31142)] = 14;
            cancelLength [ToolbarService.NavigateProcess(31155)] = 15;
            cancelLength [ToolbarService.NavigateProcess(31166)] = 16;
            cancelLength [ToolbarService.NavigateProcess(31175)] = 17;
            cancelLength [ToolbarService.NavigateProcess(31182)] = 18;
            cancelLength [ToolbarService.NavigateProcess(31189)] = 19;
            cancelLength [ToolbarService.NavigateProcess(31200)] = 20;
            cancelLength [ToolbarService.NavigateProcess(31209)] = 21;
            cancelLength [ToolbarService.NavigateProcess(31218)] = 22;
            cancelLength [ToolbarService.NavigateProcess(31225)] = 23;
            cancelLength [ToolbarService.NavigateProcess(31236)] = 24;
            cancelLength [ToolbarService.NavigateProcess(31247)] = 25;
            cancelLength [ToolbarService.NavigateProcess(31256)] = 26;
            cancelLength [ToolbarService.NavigateProcess(31267)] = 27;
            cancelLength [ToolbarService.NavigateProcess(31286)] = 28;
            cancelLength [ToolbarService.NavigateProcess(31295)] = 29;
            cancelLength [ToolbarService.NavigateProcess(31306)] = 30;
            cancelLength [ToolbarService.NavigateProcess(31321)] = 31;
            cancelLength [ToolbarService.NavigateProcess(31338)] = 32;
            cancelLength [ToolbarService.NavigateProcess(31343)] = 33;
            cancelLength [ToolbarService.NavigateProcess(31346)] = 34;
            cancelLength [ToolbarService.NavigateProcess(31349)] = 35;
            cancelLength [ToolbarService.NavigateProcess(31352)] = 36;
            cancelLength [ToolbarService.NavigateProcess(31355)] = 37;
            cancelLength [ToolbarService.NavigateProcess(31358)] = 38;
            cancelLength [ToolbarService.NavigateProcess(31361)] = 39;
            // A much smaller argument still only feeds NavigateProcess, and its entry gets value
            // 40, one more than the line before. Inserting or removing a line here would shift
            // every later value by one for any consumer that depends on specific codes.
            cancelLength [ToolbarService.NavigateProcess(166)] = 40;
            cancelLength [ToolbarService.NavigateProcess(31364)] = 41;
            cancelLength [ToolbarService.NavigateProcess(31367)] = 42;
            cancelLength [ToolbarService.NavigateProcess(31370)] = 43;
            cancelLength [ToolbarService.NavigateProcess(31373)] = 44;
            cancelLength [ToolbarService.NavigateProcess(31376)] = 45;
            cancelLength [ToolbarService.NavigateProcess(31379)] = 46;
            cancelLength [ToolbarService.NavigateProcess(31382)] = 47;
            cancelLength [ToolbarService.NavigateProcess(31385)] = 48;
            cancelLength [ToolbarService.NavigateProcess(31388)] = 49;
            cancelLength [ToolbarService.NavigateProcess(31391)] = 50;
            cancelLength [ToolbarService.NavigateProcess(31394)] = 51;
            cancelLength [ToolbarService.NavigateProcess(31397)] = 52;
            cancelLength [ToolbarService.NavigateProcess(31400)] = 53;
            // Like value 40, this entry uses a small argument in the middle of a run of larger
            // ones. Its value, 54, still follows directly from its position in the sequence.
            cancelLength [ToolbarService.NavigateProcess(163)] = 54;
            cancelLength [ToolbarService.NavigateProcess(31403)] = 55;
            cancelLength [ToolbarService.NavigateProcess(31406)] = 56;
            cancelLength [ToolbarService.NavigateProcess(31409)] = 57;
            cancelLength [ToolbarService.NavigateProcess(31412)] = 58;
            cancelLength [ToolbarService.NavigateProcess(31415)] = 59;
            cancelLength [ToolbarService.NavigateProcess(31438)] = 60;
            cancelLength [ToolbarService.NavigateProcess(31457)] = 61;
            cancelLength [ToolbarService.NavigateProcess(31482)] = 62;
            cancelLength [ToolbarService.NavigateProcess(31505)] = 63;
            cancelLength [ToolbarService.NavigateProcess(32229)] = 64;
            cancelLength [ToolbarService.NavigateProcess(31545)] = 65;
            cancelLength [ToolbarService.NavigateProcess(31548)] = 66;
            cancelLength [ToolbarService.NavigateProcess(31551)] = 67;
            cancelLength [ToolbarService.NavigateProcess(31554)] = 68;
            cancelLength [ToolbarService.NavigateProcess(31557)] = 69;
            cancelLength [ToolbarService.NavigateProcess(31560)] = 70;
            cancelLength [ToolbarService.NavigateProcess(31563)] = 71;
            cancelLength [ToolbarService.NavigateProcess(31566)] = 72;
            cancelLength [ToolbarService.NavigateProcess(31569)] = 73;
            cancelLength [ToolbarService.NavigateProcess(31572)] = 74;
            cancelLength [ToolbarService.NavigateProcess(31575)] = 75;
            cancelLength [ToolbarService.NavigateProcess(31578)] = 76;
            cancelLength [ToolbarService.NavigateProcess(31581)] = 77;
            cancelLength [ToolbarService.NavigateProcess(31584)] = 78;
            cancelLength [ToolbarService.NavigateProcess(31587)] = 79;
            cancelLength [ToolbarService.NavigateProcess(31590)] = 80;
            cancelLength [ToolbarService.NavigateProcess(31593)] = 81;
            cancelLength [ToolbarService.NavigateProcess(31596)] = 82;
            cancelLength [ToolbarService.NavigateProcess(31599)] = 83;
            cancelLength [ToolbarService.NavigateProcess(31602)] = 84;
            cancelLength [ToolbarService.NavigateProcess(31605)] = 85;
            cancelLength [ToolbarService.NavigateProcess(31608)] = 86;
            cancelLength [ToolbarService.NavigateProcess(31611)] = 87;
            cancelLength [ToolbarService.NavigateProcess(31614)] = 88;
            cancelLength [ToolbarService.NavigateProcess(31617)] = 89;
            cancelLength [ToolbarService.NavigateProcess(31620)] = 90;
            cancelLength [ToolbarService.NavigateProcess(31623)] = 91;
            cancelLength [ToolbarService.NavigateProcess(31642)] = 92;
            cancelLength [ToolbarService.NavigateProcess(31649)] = 93;
            cancelLength [ToolbarService.NavigateProcess(31670)] = 94;
            // The argument 32041 first appears here with value 95. It comes back on several later
            // lines. If NavigateProcess gives equal strings for equal arguments, each repeat
            // replaces the earlier value instead of throwing, because the indexer is used and not
            // Add.
            cancelLength [ToolbarService.NavigateProcess(32041)] = 95;
            cancelLength [ToolbarService.NavigateProcess(38015)] = 96;
            // A second use of argument 32041, now assigning 97. If the key string matches the one
            // on the value 95 line, the stored code for it changes from 95 to 97. Value 96 on the
            // line just above is not affected.
            cancelLength [ToolbarService.NavigateProcess(32041)] = 97;
            cancelLength [ToolbarService.NavigateProcess(32054)] = 98;
            cancelLength [ToolbarService.NavigateProcess(31762)] = 99;
            cancelLength [ToolbarService.NavigateProcess(32083)] = 100;
            cancelLength [ToolbarService.NavigateProcess(32164)] = 101;
            cancelLength [ToolbarService.NavigateProcess(31961)] = 102;
            cancelLength [ToolbarService.NavigateProcess(31974)] = 103;
            cancelLength [ToolbarService.NavigateProcess(32251)] = 104;
            cancelLength [ToolbarService.NavigateProcess(32181)] = 105;
            cancelLength [ToolbarService.NavigateProcess(33275)] = 106;
            cancelLength [ToolbarService.NavigateProcess(31882)] = 107;
            cancelLength [ToolbarService.NavigateProcess(32483)] = 108;
            // Argument 32041 again, writing 109. Under the same condition the key string now maps
            // to 109. The values 98 through 108 written in between stay under their own keys.
            cancelLength [ToolbarService.NavigateProcess(32041)] = 109;
            cancelLength [ToolbarService.NavigateProcess(33388)] = 110;
            cancelLength [ToolbarService.NavigateProcess(32041)] = 111;
            // Two lines in a row reuse argument 32041, writing 111 and then 112. Under the same
            // condition the key's value passes through 111 and ends this step at 112.
            cancelLength [ToolbarService.NavigateProcess(32041)] = 112;
            cancelLength [ToolbarService.NavigateProcess(31526)] = 113;
            cancelLength [ToolbarService.NavigateProcess(31031)] = 114;
            cancelLength [ToolbarService.NavigateProcess(31830)] = 115;
            cancelLength [ToolbarService.NavigateProcess(32108)] = 116;
            // Argument 32041 once more, overwriting with 117 under the same condition. Values
            // skipped this way, such as 95, 97, 109, 111 and 112, then belong to no key in the
            // final table, so the set of stored values has gaps.
            cancelLength [ToolbarService.NavigateProcess(32041)] = 117;
            cancelLength [ToolbarService.NavigateProcess(31948)] = 118;
            cancelLength [ToolbarService.NavigateProcess(32416)] = 119;
            cancelLength [ToolbarService.NavigateProcess(32272)] = 120;
            cancelLength [ToolbarService.NavigateProcess(32636)] = 121;
            cancelLength [ToolbarService.NavigateProcess(33740)] = 122;
            cancelLength [ToolbarService.NavigateProcess(31909)] = 123;
            cancelLength [ToolbarService.NavigateProcess(32561)] = 124;
            // Under the same condition this is the last write for argument 32041. The key finishes
            // mapped to 125, so a lookup returns 125 and not any earlier value. Moving this line
            // above another 32041 line would change that result.
            cancelLength [ToolbarService.NavigateProcess(32041)] = 125;
            cancelLength [ToolbarService.NavigateProcess(33853)] = 126;
            cancelLength [ToolbarService.NavigateProcess(33369)] = 127;
            cancelLength [ToolbarService.NavigateProcess(31691)] = 128;
            cancelLength [ToolbarService.NavigateProcess(31712)] = 129;
            cancelLength [ToolbarService.NavigateProcess(31721)] = 130;
            cancelLength [ToolbarService.NavigateProcess(31790)] = 131;
            cancelLength [ToolbarService.NavigateProcess(31755)] = 132;
            cancelLength [ToolbarService.NavigateProcess(32741)] = 133;
            cancelLength [ToolbarService.NavigateProcess(31775)] = 134;
            cancelLength [ToolbarService.NavigateProcess(32326)] = 135;
            cancelLength [ToolbarService.NavigateProcess(32917)] = 136;
            cancelLength [ToolbarService.NavigateProcess(32434)] = 137;
            cancelLength [ToolbarService.NavigateProcess(31855)] = 138;
            cancelLength [ToolbarService.NavigateProcess(32610)] = 139;
            // Argument 31129 was first used for value 13. If the resulting strings are equal, this
            // later write replaces 13 with 140, and no key maps to 13 in the finished table.
            cancelLength [ToolbarService.NavigateProcess(31129)] = 140;
            cancelLength [ToolbarService.NavigateProcess(32834)] = 141;
            cancelLength [ToolbarService.NavigateProcess(32283)] = 142;
            cancelLength [ToolbarService.NavigateProcess(32760)] = 143;
            cancelLength [ToolbarService.NavigateProcess(32677)] = 144;
            cancelLength [ToolbarService.NavigateProcess(32811)] = 145;
            cancelLength [ToolbarService.NavigateProcess(32890)] = 146;
            cancelLength [ToolbarService.NavigateProcess(32240)] = 147;
            cancelLength [ToolbarService.NavigateProcess(32631)] = 148;
            cancelLength [ToolbarService.NavigateProcess(32022)] = 149;
            cancelLength [ToolbarService.NavigateProcess(31993)] = 150;
            cancelLength [ToolbarService.NavigateProcess(32352)] = 151;
            cancelLength [ToolbarService.NavigateProcess(32587)] = 152;
            cancelLength [ToolbarService.NavigateProcess(32488)] = 153;
            cancelLength [ToolbarService.NavigateProcess(32135)] = 154;
            cancelLength [ToolbarService.NavigateProcess(32707)] = 155;
            cancelLength [ToolbarService.NavigateProcess(32662)] = 156;
            cancelLength [ToolbarService.NavigateProcess(32784)] = 157;
            cancelLength [ToolbarService.NavigateProcess(32204)] = 158;
            cancelLength [ToolbarService.NavigateProcess(32991)] = 159;
            cancelLength [ToolbarService.NavigateProcess(32936)] = 160;
            cancelLength [ToolbarService.NavigateProcess(32949)] = 161;
            cancelLength [ToolbarService.NavigateProcess(33015)] = 162;
            cancelLength [ToolbarService.NavigateProcess(32972)] = 163;
            cancelLength [ToolbarService.NavigateProcess(33004)] = 164;
            cancelLength [ToolbarService.NavigateProcess(32429)] = 165;
            cancelLength [ToolbarService.NavigateProcess(33028)] = 166;
            cancelLength [ToolbarService.NavigateProcess(33100)] = 167;
            cancelLength [ToolbarService.NavigateProcess(33045)] = 168;
            cancelLength [ToolbarService.NavigateProcess(33058)] = 169;
            cancelLength [ToolbarService.NavigateProcess(33081)] = 170;
            cancelLength [ToolbarService.NavigateProcess(33168)] = 171;
            cancelLength [ToolbarService.NavigateProcess(33113)] = 172;
            cancelLength [ToolbarService.NavigateProcess(33126)] = 173;
            cancelLength [ToolbarService.NavigateProcess(33149)] = 174;
            cancelLength [ToolbarService.NavigateProcess(32655)] = 175;
            cancelLength [ToolbarService.NavigateProcess(33181)] = 176;
            cancelLength [ToolbarService.NavigateProcess(33249)] = 177;
            cancelLength [ToolbarService.NavigateProcess(33194)] = 178;
            cancelLength [ToolbarService.NavigateProcess(33207)] = 179;
            cancelLength [ToolbarService.NavigateProcess(33262)] = 180;
            cancelLength [ToolbarService.NavigateProcess(33230)] = 181;
            cancelLength [ToolbarService.NavigateProcess(32873)] = 182;
            cancelLength [ToolbarService.NavigateProcess(32470)] = 183;
            cancelLength [ToolbarService.NavigateProcess(33343)] = 184;
            cancelLength [ToolbarService.NavigateProcess(33288)] = 185;
            cancelLength [ToolbarService.NavigateProcess(33301)] = 186;
            cancelLength [ToolbarService.NavigateProcess(33324)] = 187;
            cancelLength [ToolbarService.NavigateProcess(33356)] = 188;
            cancelLength [ToolbarService.NavigateProcess(32696)] = 189;
            cancelLength [ToolbarService.NavigateProcess(32566)] = 190;
            cancelLength [ToolbarService.NavigateProcess(33456)] = 191;
            cancelLength [ToolbarService.NavigateProcess(33401)] = 192;
            cancelLength [ToolbarService.NavigateProcess(33414)] = 193;
            cancelLength [ToolbarService.NavigateProcess(33480)] = 194;
            cancelLength [ToolbarService.NavigateProcess(33437)] = 195;
            cancelLength [ToolbarService.NavigateProcess(33469)] = 196;
            cancelLength [ToolbarService.NavigateProcess(32513)] = 197;
            cancelLength [ToolbarService.NavigateProcess(33493)] = 198;
            cancelLength [ToolbarService.NavigateProcess(33565)] = 199;
            cancelLength [ToolbarService.NavigateProcess(33510)] = 200;
            cancelLength [ToolbarService.NavigateProcess(33523)] = 201;
            cancelLength [ToolbarService.NavigateProcess(33546)] = 202;
            cancelLength [ToolbarService.NavigateProcess(33633)] = 203;
            cancelLength [ToolbarService.NavigateProcess(33578)] = 204;
            cancelLength [ToolbarService.NavigateProcess(33591)] = 205;
            cancelLength [ToolbarService.NavigateProcess(33614)] = 206;
            cancelLength [ToolbarService.NavigateProcess(32866)] = 207;
            cancelLength [ToolbarService.NavigateProcess(33646)] = 208;
            cancelLength [ToolbarService.NavigateProcess(33714)] = 209;
            cancelLength [ToolbarService.NavigateProcess(33659)] = 210;
            cancelLength [ToolbarService.NavigateProcess(33672)] = 211;
            cancelLength [ToolbarService.NavigateProcess(33727)] = 212;
            cancelLength [ToolbarService.NavigateProcess(33695)] = 213;
            // This is the final entry, value 222, so the largest stored code is 222, made by 223
            // assignments. The number of distinct keys can be lower than 223, because repeated key
            // strings share one slot. A consumer can't treat the count of entries as one more than
            // the highest value.
            cancelLength [ToolbarService.NavigateProcess(32728)] = 214;
            cancelLength [ToolbarService.NavigateProcess(32548)] = 215;
            cancelLength [ToolbarService.NavigateProcess(33808)] = 216;
            cancelLength [ToolbarService.NavigateProcess(33753)] = 217;
            cancelLength [ToolbarService.NavigateProcess(33766)] = 218;
            cancelLength [ToolbarService.NavigateProcess(33789)] = 219;
            cancelLength [ToolbarService.NavigateProcess(33821)] = 220;
            cancelLength [ToolbarService.NavigateProcess(32773)] = 221;
            cancelLength [ToolbarService.NavigateProcess(33834)] = 222;
        }
    }
}
