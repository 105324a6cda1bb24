/*
 * Builds a lookup from strings to small integer codes. The one static method replaces lockLength
 * with a new Dictionary<string, int> and adds one entry per line. Each key is the string
 * FunctionLayout.RegisterOutline returns for a number, and each value counts up from 0 to 223 in
 * line order. The indexer is used rather than Add, so a key that comes back a second time takes
 * the later value instead of throwing. Anything that reads lockLength sees only the map stored by
 * the most recent call.
 */
using System.Collections.Generic;
namespace MivaFen.Render.Xamarin.Mac
{
    internal partial class EditorAttribute : TemplateTree
    {
        /// <summary>
        /// Takes no input and returns nothing; its whole effect is the new contents of lockLength.
        /// Calling it again builds a fresh dictionary, so entries that other code added to the old
        /// one are not carried over. Anyone still holding a reference to the old dictionary keeps
        /// seeing it, unchanged by this call.
        /// </summary>
        private static void PrintMenuItem()
        {
            // The field points at the empty dictionary before any entry is added. Until the last
            // line below finishes, code reading lockLength in the meantime (for example from
            // another thread) sees only the entries added so far. The default string comparer is
            // used, so keys match by exact, case-sensitive ordinal content.
            lockLength = new Dictionary<string, int>();
            // Each key is the string RegisterOutline returns for the given number; the number
            // itself is never stored. If that call returned null, the indexer would throw
            // ArgumentNullException, leaving lockLength partly filled and skipping every later
            // line. Each value is the line's position in this sequence, starting at 0 here.
            lockLength[FunctionLayout.RegisterOutline(30922)] = 0;
            lockLength[FunctionLayout.RegisterOutline(30933)] = 1;
            lockLength[FunctionLayout.RegisterOutline(30946)] = 2;
            lockLength[FunctionLayout.RegisterOutline(30963)] = 3;
            lockLength[FunctionLayout.RegisterOutline(30984)] = 4;
            lockLength[FunctionLayout.RegisterOutline(30997)] = 5;
            lockLength[FunctionLayout.RegisterOutline(31012)] = 6;
            lockLength[FunctionLayout.RegisterOutline(31807)] = 7;
            lockLength[FunctionLayout.RegisterOutline(31052)] = 8;
            lockLength[FunctionLayout.RegisterOutline(31071)] = 9;
            lockLength[FunctionLayout.RegisterOutline(31092)] = 10;
            lockLength[FunctionLayout.RegisterOutline(31109)] = 11;
            lockLength[FunctionLayout.RegisterOutline(31118)] = 12;
            // The argument 31129 is used again further down, where its key is set to 140. If
            // RegisterOutline returns equal strings for equal arguments, this 13 is overwritten
            // there, so a lookup of that string yields 140, not 13.
            lockLength[FunctionLayout.RegisterOutline(31129)] = 13;
            lockLength[FunctionLayout.RegisterOutline(31142)] = 14;
            lockLength[FunctionLayout.RegisterOutline(31155)] = 15;
            lockLength[FunctionLayout.RegisterOutline(31166)] = 16;
            lockLength[FunctionLayout.RegisterOutline(31175)] = 17;
            lockLength[FunctionLayout.RegisterOutline(31182)] = 18;
            lockLength[FunctionLayout.RegisterOutline(31189)] = 19;
            lockLength[FunctionLayout.RegisterOutline(31200)] = 20;
            lockLength[FunctionLayout.RegisterOutline(31209)] = 21;
            lockLength[FunctionLayout.RegisterOutline(31218)] = 22;
            lockLength[FunctionLayout.RegisterOutline(31225)] = 23;
            lockLength[FunctionLayout.RegisterOutline(31236)] = 24;
            lockLength[FunctionLayout.RegisterOutline(31247)] = 25;
            lockLength[FunctionLayout.RegisterOutline(31256)] = 26;
            lockLength[FunctionLayout.RegisterOutline(31267)] = 27;
            lockLength[FunctionLayout.RegisterOutline(31286)] = 28;
            lockLength[FunctionLayout.RegisterOutline(31295)] = 29;
            lockLength[FunctionLayout.RegisterOutline(31306)] = 30;
            lockLength[FunctionLayout.RegisterOutline(31321)] = 31;
            lockLength[FunctionLayout.RegisterOutline(31338)] = 32;
            lockLength[FunctionLayout.RegisterOutline(31343)] = 33;
            lockLength[FunctionLayout.RegisterOutline(31346)] = 34;
            lockLength[FunctionLayout.RegisterOutline(31349)] = 35;
            lockLength[FunctionLayout.RegisterOutline(31352)] = 36;
            lockLength[FunctionLayout.RegisterOutline(31355)] = 37;
            lockLength[FunctionLayout.RegisterOutline(31358)] = 38;
            lockLength[FunctionLayout.RegisterOutline(31361)] = 39;
            // Arguments are not in step with values: here 166 gives value 40, and 163 further down
            // gives 54, both sitting among neighbours in the 31000 range. Only the returned string
            // reaches the map, so changing an argument changes only which string receives this
            // value.
            lockLength[FunctionLayout.RegisterOutline(166)] = 40;
            lockLength[FunctionLayout.RegisterOutline(31364)] = 41;
            lockLength[FunctionLayout.RegisterOutline(31367)] = 42;
            lockLength[FunctionLayout.RegisterOutline(31370)] = 43;
            lockLength[FunctionLayout.RegisterOutline(31373)] = 44;
            lockLength[FunctionLayout.RegisterOutline(31376)] = 45;
            lockLength[FunctionLayout.RegisterOutline(31379)] = 46;
            lockLength[FunctionLayout.RegisterOutline(31382)] = 47;
            lockLength[FunctionLayout.RegisterOutline(31385)] = 48;
            lockLength[FunctionLayout.RegisterOutline(31388)] = 49;
            lockLength[FunctionLayout.RegisterOutline(31391)] = 50;
            lockLength[FunctionLayout.RegisterOutline(31394)] = 51;
            lockLength[FunctionLayout.RegisterOutline(31397)] = 52;
            lockLength[FunctionLayout.RegisterOutline(31400)] = 53;
            lockLength[FunctionLayout.RegisterOutline(163)] = 54;
            lockLength[FunctionLayout.RegisterOutline(31403)] = 55;
            lockLength[FunctionLayout.RegisterOutline(31406)] = 56;
            lockLength[FunctionLayout.RegisterOutline(31409)] = 57;
            lockLength[FunctionLayout.RegisterOutline(31412)] = 58;
            lockLength[FunctionLayout.RegisterOutline(31415)] = 59;
            lockLength[FunctionLayout.RegisterOutline(31438)] = 60;
            lockLength[FunctionLayout.RegisterOutline(31457)] = 61;
            lockLength[FunctionLayout.RegisterOutline(31482)] = 62;
            lockLength[FunctionLayout.RegisterOutline(31505)] = 63;
            // Values keep rising by one per line even where the arguments jump, as from 31505 to
            // 32229 here. A value is tied to where its line sits, not to its argument, so
            // inserting a line in the middle shifts the value of every line after it by one.
            lockLength[FunctionLayout.RegisterOutline(32229)] = 64;
            lockLength[FunctionLayout.RegisterOutline(31545)] = 65;
            lockLength[FunctionLayout.RegisterOutline(31548)] = 66;
            lockLength[FunctionLayout.RegisterOutline(31551)] = 67;
            lockLength[FunctionLayout.RegisterOutline(31554)] = 68;
            lockLength[FunctionLayout.RegisterOutline(31557)] = 69;
            lockLength[FunctionLayout.RegisterOutline(31560)] = 70;
            lockLength[FunctionLayout.RegisterOutline(31563)] = 71;
            lockLength[FunctionLayout.RegisterOutline(31566)] = 72;
            lockLength[FunctionLayout.RegisterOutline(31569)] = 73;
            lockLength[FunctionLayout.RegisterOutline(31572)] = 74;
            lockLength[FunctionLayout.RegisterOutline(31575)] = 75;
            lockLength[FunctionLayout.RegisterOutline(31578)] = 76;
            lockLength[FunctionLayout.RegisterOutline(31581)] = 77;
            lockLength[FunctionLayout.RegisterOutline(31584)] = 78;
            lockLength[FunctionLayout.RegisterOutline(31587)] = 79;
            lockLength[FunctionLayout.RegisterOutline(31590)] = 80;
            lockLength[FunctionLayout.RegisterOutline(31593)] = 81;
            lockLength[FunctionLayout.RegisterOutline(31596)] = 82;
            lockLength[FunctionLayout.RegisterOutline(31599)] = 83;
            lockLength[FunctionLayout.RegisterOutline(31602)] = 84;
            lockLength[FunctionLayout.RegisterOutline(31605)] = 85;
            lockLength[FunctionLayout.RegisterOutline(31608)] = 86;
            lockLength[FunctionLayout.RegisterOutline(31611)] = 87;
            lockLength[FunctionLayout.RegisterOutline(31614)] = 88;
            lockLength[FunctionLayout.RegisterOutline(31617)] = 89;
            lockLength[FunctionLayout.RegisterOutline(31620)] = 90;
            lockLength[FunctionLayout.RegisterOutline(31623)] = 91;
            lockLength[FunctionLayout.RegisterOutline(31642)] = 92;
            lockLength[FunctionLayout.RegisterOutline(31649)] = 93;
            lockLength[FunctionLayout.RegisterOutline(31670)] = 94;
            // This is the first of seven uses of 32041, carrying values 95, 97, 109, 111, 112, 117
            // and 125. If equal arguments give equal strings, each later assignment replaces the
            // earlier one. The key then ends up mapped to 125, and the six earlier values cannot
            // be reached through it.
            lockLength[FunctionLayout.RegisterOutline(32041)] = 95;
            lockLength[FunctionLayout.RegisterOutline(38015)] = 96;
            // Second use of 32041; its 97 survives only until the next assignment of this argument
            // further down.
            lockLength[FunctionLayout.RegisterOutline(32041)] = 97;
            lockLength[FunctionLayout.RegisterOutline(32054)] = 98;
            lockLength[FunctionLayout.RegisterOutline(31762)] = 99;
            lockLength[FunctionLayout.RegisterOutline(32083)] = 100;
            lockLength[FunctionLayout.RegisterOutline(32164)] = 101;
            lockLength[FunctionLayout.RegisterOutline(31961)] = 102;
            lockLength[FunctionLayout.RegisterOutline(31974)] = 103;
            lockLength[FunctionLayout.RegisterOutline(32251)] = 104;
            lockLength[FunctionLayout.RegisterOutline(32181)] = 105;
            lockLength[FunctionLayout.RegisterOutline(33275)] = 106;
            lockLength[FunctionLayout.RegisterOutline(31882)] = 107;
            lockLength[FunctionLayout.RegisterOutline(32483)] = 108;
            // Third use of 32041. Value 109, like 95 and 97 above, is then held by no key unless
            // some other argument happens to return the same string.
            lockLength[FunctionLayout.RegisterOutline(32041)] = 109;
            lockLength[FunctionLayout.RegisterOutline(33388)] = 110;
            lockLength[FunctionLayout.RegisterOutline(32041)] = 111;
            lockLength[FunctionLayout.RegisterOutline(32041)] = 112;
            lockLength[FunctionLayout.RegisterOutline(31526)] = 113;
            lockLength[FunctionLayout.RegisterOutline(31031)] = 114;
            lockLength[FunctionLayout.RegisterOutline(31830)] = 115;
            lockLength[FunctionLayout.RegisterOutline(32108)] = 116;
            lockLength[FunctionLayout.RegisterOutline(32041)] = 117;
            lockLength[FunctionLayout.RegisterOutline(31948)] = 118;
            lockLength[FunctionLayout.RegisterOutline(32416)] = 119;
            lockLength[FunctionLayout.RegisterOutline(32272)] = 120;
            lockLength[FunctionLayout.RegisterOutline(32636)] = 121;
            lockLength[FunctionLayout.RegisterOutline(33740)] = 122;
            lockLength[FunctionLayout.RegisterOutline(31909)] = 123;
            lockLength[FunctionLayout.RegisterOutline(32561)] = 124;
            // This is the last use of 32041, so 125 is the value kept for that key. Moving this
            // line above the assignment of 117 would leave 117 as the final value instead.
            lockLength[FunctionLayout.RegisterOutline(32041)] = 125;
            lockLength[FunctionLayout.RegisterOutline(33853)] = 126;
            lockLength[FunctionLayout.RegisterOutline(33369)] = 127;
            lockLength[FunctionLayout.RegisterOutline(31691)] = 128;
            lockLength[FunctionLayout.RegisterOutline(31712)] = 129;
            lockLength[FunctionLayout.RegisterOutline(31721)] = 130;
            lockLength[FunctionLayout.RegisterOutline(31790)] = 131;
            lockLength[FunctionLayout.RegisterOutline(31755)] = 132;
            lockLength[FunctionLayout.RegisterOutline(32741)] = 133;
            lockLength[FunctionLayout.RegisterOutline(31775)] = 134;
            lockLength[FunctionLayout.RegisterOutline(32326)] = 135;
            lockLength[FunctionLayout.RegisterOutline(32917)] = 136;
            lockLength[FunctionLayout.RegisterOutline(32434)] = 137;
            lockLength[FunctionLayout.RegisterOutline(31855)] = 138;
            lockLength[FunctionLayout.RegisterOutline(32610)] = 139;
            // Second use of 31129, after the one giving 13. Being later in the sequence, its 140
            // is the value that stays for that key.
            lockLength[FunctionLayout.RegisterOutline(31129)] = 140;
            lockLength[FunctionLayout.RegisterOutline(32834)] = 141;
            lockLength[FunctionLayout.RegisterOutline(32283)] = 142;
            lockLength[FunctionLayout.RegisterOutline(32760)] = 143;
            lockLength[FunctionLayout.RegisterOutline(32677)] = 144;
            lockLength[FunctionLayout.RegisterOutline(32811)] = 145;
            lockLength[FunctionLayout.RegisterOutline(32890)] = 146;
            lockLength[FunctionLayout.RegisterOutline(32240)] = 147;
            lockLength[FunctionLayout.RegisterOutline(32631)] = 148;
            lockLength[FunctionLayout.RegisterOutline(32022)] = 149;
            lockLength[FunctionLayout.RegisterOutline(31993)] = 150;
            lockLength[FunctionLayout.RegisterOutline(32352)] = 151;
            lockLength[FunctionLayout.RegisterOutline(32587)] = 152;
            lockLength[FunctionLayout.RegisterOutline(32488)] = 153;
            lockLength[FunctionLayout.RegisterOutline(32135)] = 154;
            lockLength[FunctionLayout.RegisterOutline(32707)] = 155;
            lockLength[FunctionLayout.RegisterOutline(32662)] = 156;
            lockLength[FunctionLayout.RegisterOutline(32784)] = 157;
            lockLength[FunctionLayout.RegisterOutline(32204)] = 158;
            lockLength[FunctionLayout.RegisterOutline(32991)] = 159;
            lockLength[FunctionLayout.RegisterOutline(32936)] = 160;
            lockLength[FunctionLayout.RegisterOutline(32949)] = 161;
            lockLength[FunctionLayout.RegisterOutline(33015)] = 162;
            lockLength[FunctionLayout.RegisterOutline(32972)] = 163;
            lockLength[FunctionLayout.RegisterOutline(33004)] = 164;
            lockLength[FunctionLayout.RegisterOutline(32429)] = 165;
            lockLength[FunctionLayout.RegisterOutline(33028)] = 166;
            lockLength[FunctionLayout.RegisterOutline(33100)] = 167;
            lockLength[FunctionLayout.RegisterOutline(33045)] = 168;
            lockLength[FunctionLayout.RegisterOutline(33058)] = 169;
            lockLength[FunctionLayout.RegisterOutline(33081)] = 170;
            lockLength[FunctionLayout.RegisterOutline(33168)] = 171;
            lockLength[FunctionLayout.RegisterOutline(33113)] = 172;
            lockLength[FunctionLayout.RegisterOutline(33126)] = 173;
            lockLength[FunctionLayout.RegisterOutline(33149)] = 174;
            lockLength[FunctionLayout.RegisterOutline(32655)] = 175;
            lockLength[FunctionLayout.RegisterOutline(33181)] = 176;
            lockLength[FunctionLayout.RegisterOutline(33249)] = 177;
            lockLength[FunctionLayout.RegisterOutline(33194)] = 178;
            lockLength[FunctionLayout.RegisterOutline(33207)] = 179;
            lockLength[FunctionLayout.RegisterOutline(33262)] = 180;
            lockLength[FunctionLayout.RegisterOutline(33230)] = 181;
            lockLength[FunctionLayout.RegisterOutline(32873)] = 182;
            lockLength[FunctionLayout.RegisterOutline(32470)] = 183;
            lockLength[FunctionLayout.RegisterOutline(33343)] = 184;
            lockLength[FunctionLayout.RegisterOutline(33288)] = 185;
            lockLength[FunctionLayout.RegisterOutline(33301)] = 186;
            lockLength[FunctionLayout.RegisterOutline(33324)] = 187;
            lockLength[FunctionLayout.RegisterOutline(33356)] = 188;
            lockLength[FunctionLayout.RegisterOutline(32696)] = 189;
            lockLength[FunctionLayout.RegisterOutline(32566)] = 190;
            lockLength[FunctionLayout.RegisterOutline(33456)] = 191;
            lockLength[FunctionLayout.RegisterOutline(33401)] = 192;
            lockLength[FunctionLayout.RegisterOutline(33414)] = 193;
            lockLength[FunctionLayout.RegisterOutline(33480)] = 194;
            lockLength[FunctionLayout.RegisterOutline(33437)] = 195;
            lockLength[FunctionLayout.RegisterOutline(33469)] = 196;
            lockLength[FunctionLayout.RegisterOutline(32513)] = 197;
            lockLength[FunctionLayout.RegisterOutline(33493)] = 198;
            lockLength[FunctionLayout.RegisterOutline(33565)] = 199;
            lockLength[FunctionLayout.RegisterOutline(33510)] = 200;
            lockLength[FunctionLayout.RegisterOutline(33523)] = 201;
            lockLength[FunctionLayout.RegisterOutline(33546)] = 202;
            lockLength[FunctionLayout.RegisterOutline(33633)] = 203;
            lockLength[FunctionLayout.RegisterOutline(33578)] = 204;
            lockLength[FunctionLayout.RegisterOutline(33591)] = 205;
            lockLength[FunctionLayout.RegisterOutline(33614)] = 206;
            lockLength[FunctionLayout.RegisterOutline(32866)] = 207;
            lockLength[FunctionLayout.RegisterOutline(33646)] = 208;
            lockLength[FunctionLayout.RegisterOutline(33714)] = 209;
            lockLength[FunctionLayout.RegisterOutline(33659)] = 210;
            lockLength[FunctionLayout.RegisterOutline(33672)] = 211;
            lockLength[FunctionLayout.RegisterOutline(33727)] = 212;
            // This is the last assignment, so 223 is the highest value stored. The map is complete
            // once this line runs. With 224 assignments, the map holds at most 224 entries. If
            // equal arguments give equal strings, the repeats of 32041 and 31129 alone cut that to
            // at most 217. Any two different arguments that return the same string would cut it
            // further.
            lockLength[FunctionLayout.RegisterOutline(33695)] = 213;
            lockLength[FunctionLayout.RegisterOutline(32728)] = 214;
            lockLength[FunctionLayout.RegisterOutline(32548)] = 215;
            lockLength[FunctionLayout.RegisterOutline(33808)] = 216;
            lockLength[FunctionLayout.RegisterOutline(33753)] = 217;
            lockLength[FunctionLayout.RegisterOutline(33766)] = 218;
            lockLength[FunctionLayout.RegisterOutline(33789)] = 219;
            lockLength[FunctionLayout.RegisterOutline(33821)] = 220;
            lockLength[FunctionLayout.RegisterOutline(32773)] = 221;
            lockLength[FunctionLayout.RegisterOutline(33834)] = 222;
            lockLength[FunctionLayout.RegisterOutline(32855)] = 223;
        }
    }
}
