/*
 * Builds a static lookup table that maps strings returned by AssemblyDesigner.QuoteXmlFile to
 * small integers. The single method creates a new Dictionary<string, int> and fills it with 223
 * indexer assignments, one per integer argument, whose values run from 0 to 222 in statement
 * order. The value is the statement's position, not anything taken from the argument. Because the
 * indexer overwrites instead of throwing, a string produced more than once keeps only the last
 * value written. The table lives in one static field, so every caller in the process shares
 * whatever the most recent call stored.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Mac
{
    /// <summary>
    /// The class adds nothing to its DockingPaneAttribute base except the static table below and
    /// the method that fills it, so the table is not tied to any instance.
    /// </summary>
    class ContextEditor : DockingPaneAttribute
    {
        /// <summary>
        /// Stays null until DisposeDomain runs, so any read before then gets no table and would
        /// fail on the null reference. Each run swaps in a whole new reference.
        /// </summary>
        private static Dictionary<string, int> userDataCollection;

        /// <summary>
        /// Takes no arguments, returns nothing and has one effect: replacing the shared table.
        /// Statement order matters. Values come from position, and a repeated key ends up with the
        /// value from its last statement, so reordering, inserting or removing a line can change
        /// what a key maps to.
        /// </summary>
        private static void DisposeDomain ()
        {
            // Creates a fresh dictionary instead of clearing the old one. Anything still holding
            // the previous instance keeps it unchanged, and entries from an earlier call never
            // leak into the new table. With no comparer passed, keys compare by ordinal,
            // case-sensitive string equality.
            userDataCollection = new Dictionary<string, int> ();
            // Every statement has the same shape: the integer argument goes to QuoteXmlFile, and
            // the returned string becomes the key. The assigned value is 0 here and rises by one
            // per statement. Writing through the indexer rather than Add means a key already
            // present is overwritten, never rejected. A null return would make the indexer throw
            // ArgumentNullException and stop the fill partway, leaving the field pointing at a
            // partly filled table.
            userDataCollection[AssemblyDesigner.QuoteXmlFile (30922)] = 0;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (30933)] = 1;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (30946)] = 2;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (30963)] = 3;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (30984)] = 4;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (30997)] = 5;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (31012)] = 6;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (31807)] = 7;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (31052)] = 8;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (31071)] = 9;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (31092)] = 10;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (31109)] = 11;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (31118)] = 12;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (31129)] = 13;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (31142)] = 14;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (31155)] = 15;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (31166)] = 16;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (31175)] = 17;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (31182)] = 18;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (31189)] = 19;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (31200)] = 20;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (31209)] = 21;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (31218)] = 22;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (31225)] = 23;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (31236)] = 24;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (31247)] = 25;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (31256)] = 26;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (31267)] = 27;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (31286)] = 28;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (31295)] = 29;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (31306)] = 30;
            // From here through value 39, the arguments step by exactly 3, from 31343 up to 31361.
            // The values still simply count up by one.
            userDataCollection[AssemblyDesigner.QuoteXmlFile (31321)] = 31;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (31338)] = 32;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (31343)] = 33;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (31346)] = 34;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (31349)] = 35;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (31352)] = 36;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (31355)] = 37;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (31358)] = 38;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (31361)] = 39;
            // The argument 166 falls well outside the neighbouring run, but the rule does not
            // change: the key is whatever string QuoteXmlFile returns for 166, and its value is 40
            // because of its position.
            userDataCollection[AssemblyDesigner.QuoteXmlFile (166)] = 40;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (31364)] = 41;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (31367)] = 42;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (31370)] = 43;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (31373)] = 44;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (31376)] = 45;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (31379)] = 46;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (31382)] = 47;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (31385)] = 48;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (31388)] = 49;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (31391)] = 50;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (31394)] = 51;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (31397)] = 52;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (31400)] = 53;
            // Same pattern as value 40: the argument 163 sits outside the surrounding step-by-3
            // run, and the value 54 again comes only from position.
            userDataCollection[AssemblyDesigner.QuoteXmlFile (163)] = 54;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (31403)] = 55;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (31406)] = 56;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (31409)] = 57;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (31412)] = 58;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (31415)] = 59;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (31438)] = 60;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (31457)] = 61;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (31482)] = 62;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (31505)] = 63;
            // From value 64 onward, the arguments stop rising steadily, so argument size says
            // nothing about the value a key receives.
            userDataCollection[AssemblyDesigner.QuoteXmlFile (32229)] = 64;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (31545)] = 65;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (31548)] = 66;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (31551)] = 67;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (31554)] = 68;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (31557)] = 69;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (31560)] = 70;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (31563)] = 71;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (31566)] = 72;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (31569)] = 73;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (31572)] = 74;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (31575)] = 75;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (31578)] = 76;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (31581)] = 77;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (31584)] = 78;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (31587)] = 79;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (31590)] = 80;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (31593)] = 81;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (31596)] = 82;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (31599)] = 83;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (31602)] = 84;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (31605)] = 85;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (31608)] = 86;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (31611)] = 87;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (31614)] = 88;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (31617)] = 89;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (31620)] = 90;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (31623)] = 91;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (31642)] = 92;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (31649)] = 93;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (31670)] = 94;
            // Argument 32041 first appears here with value 95 and is repeated for values 97, 109,
            // 111, 112, 117 and 125. If equal arguments return equal strings, each repeat
            // overwrites the last. The key then holds 125 once the method finishes, and none of
            // the six earlier values survives under it.
            userDataCollection[AssemblyDesigner.QuoteXmlFile (32041)] = 95;
            // 38015 is the largest argument in the sequence. It still receives the next positional
            // value, 96.
            userDataCollection[AssemblyDesigner.QuoteXmlFile (38015)] = 96;
            // Second use of argument 32041. Under the same assumption, the value 95 stored two
            // statements earlier becomes 97.
            userDataCollection[AssemblyDesigner.QuoteXmlFile (32041)] = 97;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (32054)] = 98;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (31762)] = 99;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (32083)] = 100;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (32164)] = 101;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (31961)] = 102;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (31974)] = 103;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (32251)] = 104;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (32181)] = 105;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (33275)] = 106;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (31882)] = 107;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (32483)] = 108;
            // Third use of 32041. The key moves from 97 to 109.
            userDataCollection[AssemblyDesigner.QuoteXmlFile (32041)] = 109;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (33388)] = 110;
            // Fourth and fifth uses of 32041 come back to back. The key holds 111 only until the
            // next statement sets it to 112.
            userDataCollection[AssemblyDesigner.QuoteXmlFile (32041)] = 111;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (32041)] = 112;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (31526)] = 113;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (31031)] = 114;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (31830)] = 115;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (32108)] = 116;
            // Sixth use of 32041. The key now holds 117.
            userDataCollection[AssemblyDesigner.QuoteXmlFile (32041)] = 117;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (31948)] = 118;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (32416)] = 119;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (32272)] = 120;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (32636)] = 121;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (33740)] = 122;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (31909)] = 123;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (32561)] = 124;
            // Last use of 32041, so 125 is the value a lookup of that key returns once the fill is
            // done.
            userDataCollection[AssemblyDesigner.QuoteXmlFile (32041)] = 125;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (33853)] = 126;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (33369)] = 127;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (31691)] = 128;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (31712)] = 129;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (31721)] = 130;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (31790)] = 131;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (31755)] = 132;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (32741)] = 133;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (31775)] = 134;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (32326)] = 135;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (32917)] = 136;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (32434)] = 137;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (31855)] = 138;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (32610)] = 139;
            // Argument 31129 was already used for value 13. If it returns the same string again,
            // that key is overwritten and reads back as 140, not 13.
            userDataCollection[AssemblyDesigner.QuoteXmlFile (31129)] = 140;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (32834)] = 141;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (32283)] = 142;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (32760)] = 143;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (32677)] = 144;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (32811)] = 145;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (32890)] = 146;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (32240)] = 147;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (32631)] = 148;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (32022)] = 149;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (31993)] = 150;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (32352)] = 151;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (32587)] = 152;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (32488)] = 153;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (32135)] = 154;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (32707)] = 155;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (32662)] = 156;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (32784)] = 157;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (32204)] = 158;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (32991)] = 159;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (32936)] = 160;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (32949)] = 161;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (33015)] = 162;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (32972)] = 163;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (33004)] = 164;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (32429)] = 165;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (33028)] = 166;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (33100)] = 167;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (33045)] = 168;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (33058)] = 169;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (33081)] = 170;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (33168)] = 171;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (33113)] = 172;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (33126)] = 173;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (33149)] = 174;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (32655)] = 175;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (33181)] = 176;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (33249)] = 177;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (33194)] = 178;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (33207)] = 179;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (33262)] = 180;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (33230)] = 181;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (32873)] = 182;
            // Arguments in this stretch keep jumping back and forth, and values are still handed
            // out strictly by position. Checking which value a string gets means finding its last
            // statement, not comparing arguments.
            userDataCollection[AssemblyDesigner.QuoteXmlFile (32470)] = 183;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (33343)] = 184;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (33288)] = 185;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (33301)] = 186;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (33324)] = 187;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (33356)] = 188;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (32696)] = 189;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (32566)] = 190;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (33456)] = 191;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (33401)] = 192;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (33414)] = 193;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (33480)] = 194;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (33437)] = 195;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (33469)] = 196;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (32513)] = 197;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (33493)] = 198;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (33565)] = 199;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (33510)] = 200;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (33523)] = 201;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (33546)] = 202;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (33633)] = 203;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (33578)] = 204;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (33591)] = 205;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (33614)] = 206;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (32866)] = 207;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (33646)] = 208;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (33714)] = 209;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (33659)] = 210;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (33672)] = 211;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (33727)] = 212;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (33695)] = 213;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (32728)] = 214;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (32548)] = 215;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (33808)] = 216;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (33753)] = 217;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (33766)] = 218;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (33789)] = 219;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (33821)] = 220;
            userDataCollection[AssemblyDesigner.QuoteXmlFile (32773)] = 221;
            // Final statement, value 222. Assume equal arguments give equal strings. Then the six
            // repeats of 32041 and the one repeat of 31129 leave at most 216 distinct keys out of
            // 223 statements, and fewer if different arguments ever return the same string. Values
            // 95, 97, 109, 111, 112, 117 and 13 are then absent from the table.
            userDataCollection[AssemblyDesigner.QuoteXmlFile (33834)] = 222;
        }
    }
}
