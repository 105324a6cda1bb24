/*
 * Builds a static lookup table that maps strings to small integer codes. The one method replaces
 * the shared logAvailable field with a new Dictionary<string, int>. It then fills that dictionary
 * with one indexer assignment per line. Each key is the string that FunctionLayout.RegisterOutline
 * returns for the integer argument on that line, and each value is the next integer in a run from
 * 0 to 222. A read of logAvailable finds the full table only once the method has run, and each
 * later call drops the earlier table for a freshly built one, with keys compared by the default
 * string comparer (ordinal and case-sensitive).
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Mac
{
    internal partial class EditorAttribute : TemplateTree
    {
        /// <summary>
        /// Rebuilds logAvailable from nothing on each call instead of adding to the current table.
        /// Entries the previous dictionary held, including any put there after an earlier call, are
        /// therefore gone once this runs. The method is private and static, so it is reached only
        /// from inside EditorAttribute and needs no instance.
        /// </summary>
        private static void HideCommand()
        {
            // The field is pointed at the empty dictionary first and filled in place afterwards.
            // Anything still holding the previous reference keeps the old table unchanged. The
            // field itself shows the new table growing entry by entry until the method returns.
            logAvailable = new Dictionary<string, int>();
            // Each line stores through the indexer rather than Add, so a repeated key replaces the
            // stored value instead of throwing ArgumentException. The value is the line's place in
            // the run and is not derived from the argument: RegisterOutline(30922) is stored with
            // 0, RegisterOutline(30933) with 1, RegisterOutline(30946) with 2. If RegisterOutline
            // ever returned null, the indexer would throw ArgumentNullException and leave the
            // table only partly filled.
            logAvailable[FunctionLayout.RegisterOutline(30922)] = 0;
            logAvailable[FunctionLayout.RegisterOutline(30933)] = 1;
            logAvailable[FunctionLayout.RegisterOutline(30946)] = 2;
            logAvailable[FunctionLayout.RegisterOutline(30963)] = 3;
            logAvailable[FunctionLayout.RegisterOutline(30984)] = 4;
            logAvailable[FunctionLayout.RegisterOutline(30997)] = 5;
            logAvailable[FunctionLayout.RegisterOutline(31012)] = 6;
            // The arguments mostly rise from line to line, but 31807 here sits outside that order
            // while its value is still 7. This shows again that the values follow the order of the
            // lines, not the size of the argument. Reordering or inserting lines would therefore
            // renumber every entry after the change.
            logAvailable[FunctionLayout.RegisterOutline(31807)] = 7;
            logAvailable[FunctionLayout.RegisterOutline(31052)] = 8;
            logAvailable[FunctionLayout.RegisterOutline(31071)] = 9;
            logAvailable[FunctionLayout.RegisterOutline(31092)] = 10;
            logAvailable[FunctionLayout.RegisterOutline(31109)] = 11;
            logAvailable[FunctionLayout.RegisterOutline(31118)] = 12;
            logAvailable[FunctionLayout.RegisterOutline(31129)] = 13;
            logAvailable[FunctionLayout.RegisterOutline(31142)] = 14;
            logAvailable[FunctionLayout.RegisterOutline(31155)] = 15;
            logAvailable[FunctionLayout.RegisterOutline(31166)] = 16;
            logAvailable[FunctionLayout.RegisterOutline(31175)] = 17;
            logAvailable[FunctionLayout.RegisterOutline(31182)] = 18;
            logAvailable[FunctionLayout.RegisterOutline(31189)] = 19;
            logAvailable[FunctionLayout.RegisterOutline(31200)] = 20;
            logAvailable[FunctionLayout.RegisterOutline(31209)] = 21;
            logAvailable[FunctionLayout.RegisterOutline(31218)] = 22;
            logAvailable[FunctionLayout.RegisterOutline(31225)] = 23;
            logAvailable[FunctionLayout.RegisterOutline(31236)] = 24;
            logAvailable[FunctionLayout.RegisterOutline(31247)] = 25;
            logAvailable[FunctionLayout.RegisterOutline(31256)] = 26;
            logAvailable[FunctionLayout.RegisterOutline(31267)] = 27;
            logAvailable[FunctionLayout.RegisterOutline(31286)] = 28;
            logAvailable[FunctionLayout.RegisterOutline(31295)] = 29;
            logAvailable[FunctionLayout.RegisterOutline(31306)] = 30;
            logAvailable[FunctionLayout.RegisterOutline(31321)] = 31;
            logAvailable[FunctionLayout.RegisterOutline(31338)] = 32;
            logAvailable[FunctionLayout.RegisterOutline(31343)] = 33;
            logAvailable[FunctionLayout.RegisterOutline(31346)] = 34;
            logAvailable[FunctionLayout.RegisterOutline(31349)] = 35;
            logAvailable[FunctionLayout.RegisterOutline(31352)] = 36;
            logAvailable[FunctionLayout.RegisterOutline(31355)] = 37;
            logAvailable[FunctionLayout.RegisterOutline(31358)] = 38;
            logAvailable[FunctionLayout.RegisterOutline(31361)] = 39;
            // The argument 166 is far from the numbers around it, yet it is handled like any other
            // line: its string is stored with 40, the next number in the run. The same holds for
            // 163 further down, which receives 54.
            logAvailable[FunctionLayout.RegisterOutline(166)] = 40;
            logAvailable[FunctionLayout.RegisterOutline(31364)] = 41;
            logAvailable[FunctionLayout.RegisterOutline(31367)] = 42;
            logAvailable[FunctionLayout.RegisterOutline(31370)] = 43;
            logAvailable[FunctionLayout.RegisterOutline(31373)] = 44;
            logAvailable[FunctionLayout.RegisterOutline(31376)] = 45;
            logAvailable[FunctionLayout.RegisterOutline(31379)] = 46;
            logAvailable[FunctionLayout.RegisterOutline(31382)] = 47;
            logAvailable[FunctionLayout.RegisterOutline(31385)] = 48;
            logAvailable[FunctionLayout.RegisterOutline(31388)] = 49;
            logAvailable[FunctionLayout.RegisterOutline(31391)] = 50;
            logAvailable[FunctionLayout.RegisterOutline(31394)] = 51;
            logAvailable[FunctionLayout.RegisterOutline(31397)] = 52;
            logAvailable[FunctionLayout.RegisterOutline(31400)] = 53;
            logAvailable[FunctionLayout.RegisterOutline(163)] = 54;
            logAvailable[FunctionLayout.RegisterOutline(31403)] = 55;
            logAvailable[FunctionLayout.RegisterOutline(31406)] = 56;
            logAvailable[FunctionLayout.RegisterOutline(31409)] = 57;
            logAvailable[FunctionLayout.RegisterOutline(31412)] = 58;
            logAvailable[FunctionLayout.RegisterOutline(31415)] = 59;
            logAvailable[FunctionLayout.RegisterOutline(31438)] = 60;
            logAvailable[FunctionLayout.RegisterOutline(31457)] = 61;
            logAvailable[FunctionLayout.RegisterOutline(31482)] = 62;
            logAvailable[FunctionLayout.RegisterOutline(31505)] = 63;
            logAvailable[FunctionLayout.RegisterOutline(32229)] = 64;
            logAvailable[FunctionLayout.RegisterOutline(31545)] = 65;
            logAvailable[FunctionLayout.RegisterOutline(31548)] = 66;
            logAvailable[FunctionLayout.RegisterOutline(31551)] = 67;
            logAvailable[FunctionLayout.RegisterOutline(31554)] = 68;
            logAvailable[FunctionLayout.RegisterOutline(31557)] = 69;
            logAvailable[FunctionLayout.RegisterOutline(31560)] = 70;
            logAvailable[FunctionLayout.RegisterOutline(31563)] = 71;
            logAvailable[FunctionLayout.RegisterOutline(31566)] = 72;
            logAvailable[FunctionLayout.RegisterOutline(31569)] = 73;
            logAvailable[FunctionLayout.RegisterOutline(31572)] = 74;
            logAvailable[FunctionLayout.RegisterOutline(31575)] = 75;
            logAvailable[FunctionLayout.RegisterOutline(31578)] = 76;
            logAvailable[FunctionLayout.RegisterOutline(31581)] = 77;
            logAvailable[FunctionLayout.RegisterOutline(31584)] = 78;
            logAvailable[FunctionLayout.RegisterOutline(31587)] = 79;
            logAvailable[FunctionLayout.RegisterOutline(31590)] = 80;
            logAvailable[FunctionLayout.RegisterOutline(31593)] = 81;
            logAvailable[FunctionLayout.RegisterOutline(31596)] = 82;
            logAvailable[FunctionLayout.RegisterOutline(31599)] = 83;
            logAvailable[FunctionLayout.RegisterOutline(31602)] = 84;
            logAvailable[FunctionLayout.RegisterOutline(31605)] = 85;
            logAvailable[FunctionLayout.RegisterOutline(31608)] = 86;
            logAvailable[FunctionLayout.RegisterOutline(31611)] = 87;
            logAvailable[FunctionLayout.RegisterOutline(31614)] = 88;
            logAvailable[FunctionLayout.RegisterOutline(31617)] = 89;
            logAvailable[FunctionLayout.RegisterOutline(31620)] = 90;
            logAvailable[FunctionLayout.RegisterOutline(31623)] = 91;
            logAvailable[FunctionLayout.RegisterOutline(31642)] = 92;
            logAvailable[FunctionLayout.RegisterOutline(31649)] = 93;
            logAvailable[FunctionLayout.RegisterOutline(31670)] = 94;
            // The argument 32041 recurs here and on several later lines, with the values 95, 97,
            // 109, 111, 112, 117 and 125. Whenever these calls return equal strings, each
            // assignment overwrites the one before it. After the method ends, that key then holds
            // 125, and a lookup never yields any of the earlier numbers.
            logAvailable[FunctionLayout.RegisterOutline(32041)] = 95;
            logAvailable[FunctionLayout.RegisterOutline(38015)] = 96;
            // This is the second use of 32041, two lines after the first. If both calls return
            // equal strings, this line replaces the 95 written above with 97, and the dictionary's
            // Count does not grow.
            logAvailable[FunctionLayout.RegisterOutline(32041)] = 97;
            logAvailable[FunctionLayout.RegisterOutline(32054)] = 98;
            logAvailable[FunctionLayout.RegisterOutline(31762)] = 99;
            logAvailable[FunctionLayout.RegisterOutline(32083)] = 100;
            logAvailable[FunctionLayout.RegisterOutline(32164)] = 101;
            logAvailable[FunctionLayout.RegisterOutline(31961)] = 102;
            logAvailable[FunctionLayout.RegisterOutline(31974)] = 103;
            logAvailable[FunctionLayout.RegisterOutline(32251)] = 104;
            logAvailable[FunctionLayout.RegisterOutline(32181)] = 105;
            logAvailable[FunctionLayout.RegisterOutline(33275)] = 106;
            logAvailable[FunctionLayout.RegisterOutline(31882)] = 107;
            logAvailable[FunctionLayout.RegisterOutline(32483)] = 108;
            // 32041 appears again here, now for the value 109. Under equal strings this replaces
            // the 97 written earlier, and the numbers 95 and 97 are no longer stored anywhere in
            // the table.
            logAvailable[FunctionLayout.RegisterOutline(32041)] = 109;
            logAvailable[FunctionLayout.RegisterOutline(33388)] = 110;
            // Two lines for 32041, with 111 and then 112, sit back to back. Under equal strings
            // the 111 is replaced at once by the next line, so only the later write counts.
            logAvailable[FunctionLayout.RegisterOutline(32041)] = 111;
            logAvailable[FunctionLayout.RegisterOutline(32041)] = 112;
            logAvailable[FunctionLayout.RegisterOutline(31526)] = 113;
            logAvailable[FunctionLayout.RegisterOutline(31031)] = 114;
            logAvailable[FunctionLayout.RegisterOutline(31830)] = 115;
            logAvailable[FunctionLayout.RegisterOutline(32108)] = 116;
            logAvailable[FunctionLayout.RegisterOutline(32041)] = 117;
            logAvailable[FunctionLayout.RegisterOutline(31948)] = 118;
            logAvailable[FunctionLayout.RegisterOutline(32416)] = 119;
            logAvailable[FunctionLayout.RegisterOutline(32272)] = 120;
            logAvailable[FunctionLayout.RegisterOutline(32636)] = 121;
            logAvailable[FunctionLayout.RegisterOutline(33740)] = 122;
            logAvailable[FunctionLayout.RegisterOutline(31909)] = 123;
            logAvailable[FunctionLayout.RegisterOutline(32561)] = 124;
            // This is the last line that uses 32041. With equal strings, this 125 is the value
            // that survives for that key, because no later line writes to it again.
            logAvailable[FunctionLayout.RegisterOutline(32041)] = 125;
            logAvailable[FunctionLayout.RegisterOutline(33853)] = 126;
            logAvailable[FunctionLayout.RegisterOutline(33369)] = 127;
            logAvailable[FunctionLayout.RegisterOutline(31691)] = 128;
            logAvailable[FunctionLayout.RegisterOutline(31712)] = 129;
            logAvailable[FunctionLayout.RegisterOutline(31721)] = 130;
            logAvailable[FunctionLayout.RegisterOutline(31790)] = 131;
            logAvailable[FunctionLayout.RegisterOutline(31755)] = 132;
            logAvailable[FunctionLayout.RegisterOutline(32741)] = 133;
            logAvailable[FunctionLayout.RegisterOutline(31775)] = 134;
            logAvailable[FunctionLayout.RegisterOutline(32326)] = 135;
            logAvailable[FunctionLayout.RegisterOutline(32917)] = 136;
            logAvailable[FunctionLayout.RegisterOutline(32434)] = 137;
            logAvailable[FunctionLayout.RegisterOutline(31855)] = 138;
            logAvailable[FunctionLayout.RegisterOutline(32610)] = 139;
            logAvailable[FunctionLayout.RegisterOutline(32855)] = 140;
            logAvailable[FunctionLayout.RegisterOutline(32834)] = 141;
            logAvailable[FunctionLayout.RegisterOutline(32283)] = 142;
            logAvailable[FunctionLayout.RegisterOutline(32760)] = 143;
            logAvailable[FunctionLayout.RegisterOutline(32677)] = 144;
            logAvailable[FunctionLayout.RegisterOutline(32811)] = 145;
            logAvailable[FunctionLayout.RegisterOutline(32890)] = 146;
            logAvailable[FunctionLayout.RegisterOutline(32240)] = 147;
            logAvailable[FunctionLayout.RegisterOutline(32631)] = 148;
            logAvailable[FunctionLayout.RegisterOutline(32022)] = 149;
            logAvailable[FunctionLayout.RegisterOutline(31993)] = 150;
            logAvailable[FunctionLayout.RegisterOutline(32352)] = 151;
            logAvailable[FunctionLayout.RegisterOutline(32587)] = 152;
            logAvailable[FunctionLayout.RegisterOutline(32488)] = 153;
            logAvailable[FunctionLayout.RegisterOutline(32135)] = 154;
            logAvailable[FunctionLayout.RegisterOutline(32707)] = 155;
            logAvailable[FunctionLayout.RegisterOutline(32662)] = 156;
            logAvailable[FunctionLayout.RegisterOutline(32784)] = 157;
            logAvailable[FunctionLayout.RegisterOutline(32204)] = 158;
            logAvailable[FunctionLayout.RegisterOutline(32991)] = 159;
            logAvailable[FunctionLayout.RegisterOutline(32936)] = 160;
            logAvailable[FunctionLayout.RegisterOutline(32949)] = 161;
            logAvailable[FunctionLayout.RegisterOutline(33015)] = 162;
            logAvailable[FunctionLayout.RegisterOutline(32972)] = 163;
            logAvailable[FunctionLayout.RegisterOutline(33004)] = 164;
            logAvailable[FunctionLayout.RegisterOutline(32429)] = 165;
            logAvailable[FunctionLayout.RegisterOutline(33028)] = 166;
            logAvailable[FunctionLayout.RegisterOutline(33100)] = 167;
            logAvailable[FunctionLayout.RegisterOutline(33045)] = 168;
            logAvailable[FunctionLayout.RegisterOutline(33058)] = 169;
            logAvailable[FunctionLayout.RegisterOutline(33081)] = 170;
            logAvailable[FunctionLayout.RegisterOutline(33168)] = 171;
            logAvailable[FunctionLayout.RegisterOutline(33113)] = 172;
            logAvailable[FunctionLayout.RegisterOutline(33126)] = 173;
            logAvailable[FunctionLayout.RegisterOutline(33149)] = 174;
            logAvailable[FunctionLayout.RegisterOutline(32655)] = 175;
            logAvailable[FunctionLayout.RegisterOutline(33181)] = 176;
            logAvailable[FunctionLayout.RegisterOutline(33249)] = 177;
            logAvailable[FunctionLayout.RegisterOutline(33194)] = 178;
            logAvailable[FunctionLayout.RegisterOutline(33207)] = 179;
            logAvailable[FunctionLayout.RegisterOutline(33262)] = 180;
            logAvailable[FunctionLayout.RegisterOutline(33230)] = 181;
            logAvailable[FunctionLayout.RegisterOutline(32873)] = 182;
            logAvailable[FunctionLayout.RegisterOutline(32470)] = 183;
            logAvailable[FunctionLayout.RegisterOutline(33343)] = 184;
            logAvailable[FunctionLayout.RegisterOutline(33288)] = 185;
            logAvailable[FunctionLayout.RegisterOutline(33301)] = 186;
            logAvailable[FunctionLayout.RegisterOutline(33324)] = 187;
            logAvailable[FunctionLayout.RegisterOutline(33356)] = 188;
            logAvailable[FunctionLayout.RegisterOutline(32696)] = 189;
            logAvailable[FunctionLayout.RegisterOutline(32566)] = 190;
            logAvailable[FunctionLayout.RegisterOutline(33456)] = 191;
            logAvailable[FunctionLayout.RegisterOutline(33401)] = 192;
            logAvailable[FunctionLayout.RegisterOutline(33414)] = 193;
            logAvailable[FunctionLayout.RegisterOutline(33480)] = 194;
            logAvailable[FunctionLayout.RegisterOutline(33437)] = 195;
            logAvailable[FunctionLayout.RegisterOutline(33469)] = 196;
            logAvailable[FunctionLayout.RegisterOutline(32513)] = 197;
            logAvailable[FunctionLayout.RegisterOutline(33493)] = 198;
            logAvailable[FunctionLayout.RegisterOutline(33565)] = 199;
            logAvailable[FunctionLayout.RegisterOutline(33510)] = 200;
            logAvailable[FunctionLayout.RegisterOutline(33523)] = 201;
            logAvailable[FunctionLayout.RegisterOutline(33546)] = 202;
            logAvailable[FunctionLayout.RegisterOutline(33633)] = 203;
            logAvailable[FunctionLayout.RegisterOutline(33578)] = 204;
            logAvailable[FunctionLayout.RegisterOutline(33591)] = 205;
            logAvailable[FunctionLayout.RegisterOutline(33614)] = 206;
            logAvailable[FunctionLayout.RegisterOutline(32866)] = 207;
            logAvailable[FunctionLayout.RegisterOutline(33646)] = 208;
            logAvailable[FunctionLayout.RegisterOutline(33714)] = 209;
            logAvailable[FunctionLayout.RegisterOutline(33659)] = 210;
            logAvailable[FunctionLayout.RegisterOutline(33672)] = 211;
            logAvailable[FunctionLayout.RegisterOutline(33727)] = 212;
            logAvailable[FunctionLayout.RegisterOutline(33695)] = 213;
            logAvailable[FunctionLayout.RegisterOutline(32728)] = 214;
            logAvailable[FunctionLayout.RegisterOutline(32548)] = 215;
            logAvailable[FunctionLayout.RegisterOutline(33808)] = 216;
            logAvailable[FunctionLayout.RegisterOutline(33753)] = 217;
            logAvailable[FunctionLayout.RegisterOutline(33766)] = 218;
            logAvailable[FunctionLayout.RegisterOutline(33789)] = 219;
            logAvailable[FunctionLayout.RegisterOutline(33821)] = 220;
            logAvailable[FunctionLayout.RegisterOutline(32773)] = 221;
            logAvailable[FunctionLayout.RegisterOutline(33834)] = 222;
        }
    }
}
