/*
 * Builds a static lookup, parentLog, that maps the strings returned by ActivitySettings.TestLine
 * to the integers 0 through 222, in the order they are written. QuoteDialog replaces the field
 * with a new Dictionary and then stores one pair per statement, so the table is complete only
 * after the method returns. Every pair is written through the indexer, so a key that comes back
 * more than once keeps the integer from its last write instead of throwing. The method takes no
 * input and returns nothing, and its only effect is the new value of parentLog.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.iOS
{
    partial class FunctionProvider : OptionsLoader
    {
        /// <summary>
        /// Private and static, so only code inside FunctionProvider can call it. Each call rebuilds
        /// the whole table from scratch and leaves nothing from an earlier call in the field.
        /// </summary>
        private static void QuoteDialog()
        {
            // The new instance is assigned before any key is written, so entries from an earlier
            // call never carry over. Only the field is reassigned, so code that kept a reference
            // to the old dictionary still sees the old contents.
            parentLog = new Dictionary<string, int>();
            
            // Each statement pairs the string returned for one argument with the next integer, so
            // a value is its statement's position in the sequence, counting from 0. The indexer
            // overwrites an existing key instead of raising the exception that Dictionary.Add
            // throws on duplicates. A null key would still throw ArgumentNullException.
            parentLog[ActivitySettings.TestLine(30922)] = 0;
            parentLog[ActivitySettings.TestLine(30933)] = 1;
            parentLog[ActivitySettings.TestLine(30946)] = 2;
            parentLog[ActivitySettings.TestLine(30963)] = 3;
            parentLog[ActivitySettings.TestLine(30984)] = 4;
            parentLog[ActivitySettings.TestLine(30997)] = 5;
            parentLog[ActivitySettings.TestLine(31012)] = 6;
            // The arguments passed to TestLine do not follow the order of the values. Here 31807
            // sits between 31012 and 31052, so the integer follows statement order, not the
            // argument.
            parentLog[ActivitySettings.TestLine(31807)] = 7;
            parentLog[ActivitySettings.TestLine(31052)] = 8;
            parentLog[ActivitySettings.TestLine(31071)] = 9;
            parentLog[ActivitySettings.TestLine(31092)] = 10;
            parentLog[ActivitySettings.TestLine(31109)] = 11;
            parentLog[ActivitySettings.TestLine(31118)] = 12;
            parentLog[ActivitySettings.TestLine(31129)] = 13;
            parentLog[ActivitySettings.TestLine(31142)] = 14;
            parentLog[ActivitySettings.TestLine(31155)] = 15;
            parentLog[ActivitySettings.TestLine(31166)] = 16;
            parentLog[ActivitySettings.TestLine(31175)] = 17;
            parentLog[ActivitySettings.TestLine(31182)] = 18;
            parentLog[ActivitySettings.TestLine(31189)] = 19;
            parentLog[ActivitySettings.TestLine(31200)] = 20;
            parentLog[ActivitySettings.TestLine(31209)] = 21;
            parentLog[ActivitySettings.TestLine(31218)] = 22;
            parentLog[ActivitySettings.TestLine(31225)] = 23;
            parentLog[ActivitySettings.TestLine(31236)] = 24;
            parentLog[ActivitySettings.TestLine(31247)] = 25;
            parentLog[ActivitySettings.TestLine(31256)] = 26;
            parentLog[ActivitySettings.TestLine(31267)] = 27;
            parentLog[ActivitySettings.TestLine(31286)] = 28;
            parentLog[ActivitySettings.TestLine(31295)] = 29;
            parentLog[ActivitySettings.TestLine(31306)] = 30;
            parentLog[ActivitySettings.TestLine(31321)] = 31;
            parentLog[ActivitySettings.TestLine(31338)] = 32;
            parentLog[ActivitySettings.TestLine(31343)] = 33;
            parentLog[ActivitySettings.TestLine(31346)] = 34;
            parentLog[ActivitySettings.TestLine(31349)] = 35;
            parentLog[ActivitySettings.TestLine(31352)] = 36;
            parentLog[ActivitySettings.TestLine(31355)] = 37;
            parentLog[ActivitySettings.TestLine(31358)] = 38;
            parentLog[ActivitySettings.TestLine(31361)] = 39;
            // 166 breaks the run of arguments that rise by 3 from 31343. It still gets the next
            // position, 40, and the run picks up again with 31364 for 41.
            parentLog[ActivitySettings.TestLine(166)] = 40;
            parentLog[ActivitySettings.TestLine(31364)] = 41;
            parentLog[ActivitySettings.TestLine(31367)] = 42;
            parentLog[ActivitySettings.TestLine(31370)] = 43;
            parentLog[ActivitySettings.TestLine(31373)] = 44;
            parentLog[ActivitySettings.TestLine(31376)] = 45;
            parentLog[ActivitySettings.TestLine(31379)] = 46;
            parentLog[ActivitySettings.TestLine(31382)] = 47;
            parentLog[ActivitySettings.TestLine(31385)] = 48;
            parentLog[ActivitySettings.TestLine(31388)] = 49;
            parentLog[ActivitySettings.TestLine(31391)] = 50;
            parentLog[ActivitySettings.TestLine(31394)] = 51;
            parentLog[ActivitySettings.TestLine(31397)] = 52;
            parentLog[ActivitySettings.TestLine(31400)] = 53;
            // As with 166 above, 163 interrupts the step-by-3 run and takes position 54. The run
            // resumes with 31403 for 55.
            parentLog[ActivitySettings.TestLine(163)] = 54;
            parentLog[ActivitySettings.TestLine(31403)] = 55;
            parentLog[ActivitySettings.TestLine(31406)] = 56;
            parentLog[ActivitySettings.TestLine(31409)] = 57;
            parentLog[ActivitySettings.TestLine(31412)] = 58;
            parentLog[ActivitySettings.TestLine(31415)] = 59;
            // From here the gaps between arguments vary (31415 to 31438 to 31457), while the
            // values keep rising by exactly 1.
            parentLog[ActivitySettings.TestLine(31438)] = 60;
            parentLog[ActivitySettings.TestLine(31457)] = 61;
            parentLog[ActivitySettings.TestLine(31482)] = 62;
            parentLog[ActivitySettings.TestLine(31505)] = 63;
            parentLog[ActivitySettings.TestLine(32229)] = 64;
            // Another run of arguments three apart, 31545 through 31623, is matched to 65 through
            // 91.
            parentLog[ActivitySettings.TestLine(31545)] = 65;
            parentLog[ActivitySettings.TestLine(31548)] = 66;
            parentLog[ActivitySettings.TestLine(31551)] = 67;
            parentLog[ActivitySettings.TestLine(31554)] = 68;
            parentLog[ActivitySettings.TestLine(31557)] = 69;
            parentLog[ActivitySettings.TestLine(31560)] = 70;
            parentLog[ActivitySettings.TestLine(31563)] = 71;
            parentLog[ActivitySettings.TestLine(31566)] = 72;
            parentLog[ActivitySettings.TestLine(31569)] = 73;
            parentLog[ActivitySettings.TestLine(31572)] = 74;
            parentLog[ActivitySettings.TestLine(31575)] = 75;
            parentLog[ActivitySettings.TestLine(31578)] = 76;
            parentLog[ActivitySettings.TestLine(31581)] = 77;
            parentLog[ActivitySettings.TestLine(31584)] = 78;
            parentLog[ActivitySettings.TestLine(31587)] = 79;
            parentLog[ActivitySettings.TestLine(31590)] = 80;
            parentLog[ActivitySettings.TestLine(31593)] = 81;
            parentLog[ActivitySettings.TestLine(31596)] = 82;
            parentLog[ActivitySettings.TestLine(31599)] = 83;
            parentLog[ActivitySettings.TestLine(31602)] = 84;
            parentLog[ActivitySettings.TestLine(31605)] = 85;
            parentLog[ActivitySettings.TestLine(31608)] = 86;
            parentLog[ActivitySettings.TestLine(31611)] = 87;
            parentLog[ActivitySettings.TestLine(31614)] = 88;
            parentLog[ActivitySettings.TestLine(31617)] = 89;
            parentLog[ActivitySettings.TestLine(31620)] = 90;
            parentLog[ActivitySettings.TestLine(31623)] = 91;
            parentLog[ActivitySettings.TestLine(31642)] = 92;
            parentLog[ActivitySettings.TestLine(31649)] = 93;
            parentLog[ActivitySettings.TestLine(31670)] = 94;
            // TestLine(32041) first appears here with 95 and recurs for 97, 109, 111, 112, 117 and
            // 125. If it yields the same string each time, each later write replaces the stored
            // value, and the key ends up mapped to 125. A lookup of that string then never returns
            // 95.
            parentLog[ActivitySettings.TestLine(32041)] = 95;
            parentLog[ActivitySettings.TestLine(38015)] = 96;
            parentLog[ActivitySettings.TestLine(32041)] = 97;
            parentLog[ActivitySettings.TestLine(32054)] = 98;
            parentLog[ActivitySettings.TestLine(31762)] = 99;
            parentLog[ActivitySettings.TestLine(32083)] = 100;
            parentLog[ActivitySettings.TestLine(32164)] = 101;
            parentLog[ActivitySettings.TestLine(31961)] = 102;
            parentLog[ActivitySettings.TestLine(31974)] = 103;
            parentLog[ActivitySettings.TestLine(32251)] = 104;
            parentLog[ActivitySettings.TestLine(32181)] = 105;
            parentLog[ActivitySettings.TestLine(33275)] = 106;
            parentLog[ActivitySettings.TestLine(31882)] = 107;
            parentLog[ActivitySettings.TestLine(32483)] = 108;
            parentLog[ActivitySettings.TestLine(32041)] = 109;
            parentLog[ActivitySettings.TestLine(33388)] = 110;
            parentLog[ActivitySettings.TestLine(32041)] = 111;
            // Two writes in a row use the same argument. If the string is equal both times, 111 is
            // stored and at once replaced by 112.
            parentLog[ActivitySettings.TestLine(32041)] = 112;
            parentLog[ActivitySettings.TestLine(31526)] = 113;
            parentLog[ActivitySettings.TestLine(31031)] = 114;
            parentLog[ActivitySettings.TestLine(31830)] = 115;
            parentLog[ActivitySettings.TestLine(32108)] = 116;
            parentLog[ActivitySettings.TestLine(32041)] = 117;
            parentLog[ActivitySettings.TestLine(31948)] = 118;
            parentLog[ActivitySettings.TestLine(32416)] = 119;
            parentLog[ActivitySettings.TestLine(32272)] = 120;
            parentLog[ActivitySettings.TestLine(32636)] = 121;
            parentLog[ActivitySettings.TestLine(33740)] = 122;
            parentLog[ActivitySettings.TestLine(31909)] = 123;
            parentLog[ActivitySettings.TestLine(32561)] = 124;
            // This is the last write with argument 32041. If every call gave the same string, 125
            // is the value that survives the method.
            parentLog[ActivitySettings.TestLine(32041)] = 125;
            parentLog[ActivitySettings.TestLine(33853)] = 126;
            parentLog[ActivitySettings.TestLine(33369)] = 127;
            parentLog[ActivitySettings.TestLine(31691)] = 128;
            parentLog[ActivitySettings.TestLine(31712)] = 129;
            parentLog[ActivitySettings.TestLine(31721)] = 130;
            parentLog[ActivitySettings.TestLine(31790)] = 131;
            parentLog[ActivitySettings.TestLine(31755)] = 132;
            parentLog[ActivitySettings.TestLine(32741)] = 133;
            parentLog[ActivitySettings.TestLine(31775)] = 134;
            parentLog[ActivitySettings.TestLine(32326)] = 135;
            parentLog[ActivitySettings.TestLine(32917)] = 136;
            parentLog[ActivitySettings.TestLine(32434)] = 137;
            parentLog[ActivitySettings.TestLine(31855)] = 138;
            parentLog[ActivitySettings.TestLine(32610)] = 139;
            // 31129 was already used for 13. If the strings match, that key now holds 140, and no
            // key maps to 13 anymore. The values left in the table are then not a gap-free range.
            parentLog[ActivitySettings.TestLine(31129)] = 140;
            parentLog[ActivitySettings.TestLine(32834)] = 141;
            parentLog[ActivitySettings.TestLine(32283)] = 142;
            parentLog[ActivitySettings.TestLine(32760)] = 143;
            parentLog[ActivitySettings.TestLine(32677)] = 144;
            parentLog[ActivitySettings.TestLine(32811)] = 145;
            parentLog[ActivitySettings.TestLine(32890)] = 146;
            parentLog[ActivitySettings.TestLine(32240)] = 147;
            parentLog[ActivitySettings.TestLine(32631)] = 148;
            parentLog[ActivitySettings.TestLine(32022)] = 149;
            parentLog[ActivitySettings.TestLine(31993)] = 150;
            parentLog[ActivitySettings.TestLine(32352)] = 151;
            parentLog[ActivitySettings.TestLine(32587)] = 152;
            parentLog[ActivitySettings.TestLine(32488)] = 153;
            parentLog[ActivitySettings.TestLine(32135)] = 154;
            parentLog[ActivitySettings.TestLine(32707)] = 155;
            parentLog[ActivitySettings.TestLine(32662)] = 156;
            parentLog[ActivitySettings.TestLine(32784)] = 157;
            parentLog[ActivitySettings.TestLine(32204)] = 158;
            parentLog[ActivitySettings.TestLine(32991)] = 159;
            parentLog[ActivitySettings.TestLine(32936)] = 160;
            parentLog[ActivitySettings.TestLine(32949)] = 161;
            parentLog[ActivitySettings.TestLine(33015)] = 162;
            parentLog[ActivitySettings.TestLine(32972)] = 163;
            parentLog[ActivitySettings.TestLine(33004)] = 164;
            // Because repeated keys collapse, parentLog.Count can be lower than 223, the number of
            // writes. If only the repeats of 32041 (six extra writes) and 31129 (one extra)
            // collapse, the count is 223 minus 7, which is 216.
            parentLog[ActivitySettings.TestLine(32429)] = 165;
            parentLog[ActivitySettings.TestLine(33028)] = 166;
            parentLog[ActivitySettings.TestLine(33100)] = 167;
            parentLog[ActivitySettings.TestLine(33045)] = 168;
            parentLog[ActivitySettings.TestLine(33058)] = 169;
            parentLog[ActivitySettings.TestLine(33081)] = 170;
            parentLog[ActivitySettings.TestLine(33168)] = 171;
            parentLog[ActivitySettings.TestLine(33113)] = 172;
            parentLog[ActivitySettings.TestLine(33126)] = 173;
            parentLog[ActivitySettings.TestLine(33149)] = 174;
            parentLog[ActivitySettings.TestLine(32655)] = 175;
            parentLog[ActivitySettings.TestLine(33181)] = 176;
            parentLog[ActivitySettings.TestLine(33249)] = 177;
            parentLog[ActivitySettings.TestLine(33194)] = 178;
            parentLog[ActivitySettings.TestLine(33207)] = 179;
            parentLog[ActivitySettings.TestLine(33262)] = 180;
            parentLog[ActivitySettings.TestLine(33230)] = 181;
            parentLog[ActivitySettings.TestLine(32873)] = 182;
            parentLog[ActivitySettings.TestLine(32470)] = 183;
            parentLog[ActivitySettings.TestLine(33343)] = 184;
            parentLog[ActivitySettings.TestLine(33288)] = 185;
            parentLog[ActivitySettings.TestLine(33301)] = 186;
            parentLog[ActivitySettings.TestLine(33324)] = 187;
            parentLog[ActivitySettings.TestLine(33356)] = 188;
            parentLog[ActivitySettings.TestLine(32696)] = 189;
            parentLog[ActivitySettings.TestLine(32566)] = 190;
            // The arguments are not sorted here either. 33456 gets 191 while the smaller 33401
            // gets 192, so neither the order of keys nor the order of arguments predicts a value.
            parentLog[ActivitySettings.TestLine(33456)] = 191;
            parentLog[ActivitySettings.TestLine(33401)] = 192;
            parentLog[ActivitySettings.TestLine(33414)] = 193;
            parentLog[ActivitySettings.TestLine(33480)] = 194;
            parentLog[ActivitySettings.TestLine(33437)] = 195;
            parentLog[ActivitySettings.TestLine(33469)] = 196;
            parentLog[ActivitySettings.TestLine(32513)] = 197;
            parentLog[ActivitySettings.TestLine(33493)] = 198;
            parentLog[ActivitySettings.TestLine(33565)] = 199;
            parentLog[ActivitySettings.TestLine(33510)] = 200;
            parentLog[ActivitySettings.TestLine(33523)] = 201;
            parentLog[ActivitySettings.TestLine(33546)] = 202;
            parentLog[ActivitySettings.TestLine(33633)] = 203;
            parentLog[ActivitySettings.TestLine(33578)] = 204;
            parentLog[ActivitySettings.TestLine(33591)] = 205;
            parentLog[ActivitySettings.TestLine(33614)] = 206;
            // The pattern of one out-of-place argument followed by a rising group goes on to the
            // end. For example, 32728 takes 214 just before 33808 to 33834 fill 216 through 222.
            parentLog[ActivitySettings.TestLine(32866)] = 207;
            parentLog[ActivitySettings.TestLine(33646)] = 208;
            parentLog[ActivitySettings.TestLine(33714)] = 209;
            parentLog[ActivitySettings.TestLine(33659)] = 210;
            parentLog[ActivitySettings.TestLine(33672)] = 211;
            parentLog[ActivitySettings.TestLine(33727)] = 212;
            parentLog[ActivitySettings.TestLine(33695)] = 213;
            parentLog[ActivitySettings.TestLine(32728)] = 214;
            parentLog[ActivitySettings.TestLine(32548)] = 215;
            parentLog[ActivitySettings.TestLine(33808)] = 216;
            parentLog[ActivitySettings.TestLine(33753)] = 217;
            parentLog[ActivitySettings.TestLine(33766)] = 218;
            parentLog[ActivitySettings.TestLine(33789)] = 219;
            parentLog[ActivitySettings.TestLine(33821)] = 220;
            parentLog[ActivitySettings.TestLine(32773)] = 221;
            // This final pair stores 222, the highest value written. No check follows, so the keys
            // that survived the overwrites above are exactly what parentLog holds when the method
            // returns.
            parentLog[ActivitySettings.TestLine(33834)] = 222;
        }
    }

}
