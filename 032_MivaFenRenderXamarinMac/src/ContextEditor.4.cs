/*
 * Builds a fresh lookup table in the static managerCache field. Each key is the string that
 * AssemblyDesigner.QuoteXmlFile returns for a numeric argument, and each value is the integer 0
 * through 222, given in statement order. The table replaces whatever managerCache held before
 * rather than adding to it, so readers see the result of the most recent call. Keys are set
 * through the indexer, so a key that occurs more than once keeps the value of its last assignment.
 * That makes the order of the statements part of the result.
 */
using System.Collections.Generic;
using AppKit;
using CoreGraphics;
using Foundation;

namespace MivaFen.Render.Xamarin.Mac
{
    internal partial class ContextEditor : DockingPaneAttribute
    {
        /// <summary>
        /// Runs 223 indexer assignments in a fixed order and returns nothing; its whole effect is
        /// on the static managerCache field. It takes no input, so repeated calls build the same
        /// table as long as QuoteXmlFile returns the same strings for the same arguments. If
        /// QuoteXmlFile throws, or returns null (which the Dictionary indexer rejects with
        /// ArgumentNullException), the build stops partway. managerCache is then left pointing at a
        /// dictionary that holds only the entries set before the failure.
        /// </summary>
        private static void ReduceTemplate()
        {
            // The new dictionary is stored in managerCache before any entry is added, so during
            // the following lines the field already refers to this partly filled table. No
            // comparer is passed, so keys match by ordinal, case-sensitive string equality.
            managerCache = new System.Collections.Generic.Dictionary<string, int>();
            // Each line maps the string returned for one argument to the next integer. The value
            // counts statements from zero and does not depend on the argument. The Dictionary
            // indexer, unlike Add, accepts a key that is already present and replaces its value
            // instead of throwing.
            managerCache[AssemblyDesigner.QuoteXmlFile(30922)] = 0;
            managerCache[AssemblyDesigner.QuoteXmlFile(30933)] = 1;
            managerCache[AssemblyDesigner.QuoteXmlFile(30946)] = 2;
            managerCache[AssemblyDesigner.QuoteXmlFile(30963)] = 3;
            managerCache[AssemblyDesigner.QuoteXmlFile(30984)] = 4;
            managerCache[AssemblyDesigner.QuoteXmlFile(30997)] = 5;
            managerCache[AssemblyDesigner.QuoteXmlFile(31012)] = 6;
            managerCache[AssemblyDesigner.QuoteXmlFile(31807)] = 7;
            managerCache[AssemblyDesigner.QuoteXmlFile(31052)] = 8;
            managerCache[AssemblyDesigner.QuoteXmlFile(31071)] = 9;
            managerCache[AssemblyDesigner.QuoteXmlFile(31092)] = 10;
            managerCache[AssemblyDesigner.QuoteXmlFile(31109)] = 11;
            managerCache[AssemblyDesigner.QuoteXmlFile(31118)] = 12;
            managerCache[AssemblyDesigner.QuoteXmlFile(31129)] = 13;
            managerCache[AssemblyDesigner.QuoteXmlFile(31142)] = 14;
            managerCache[AssemblyDesigner.QuoteXmlFile(31155)] = 15;
            managerCache[AssemblyDesigner.QuoteXmlFile(31166)] = 16;
            managerCache[AssemblyDesigner.QuoteXmlFile(31175)] = 17;
            managerCache[AssemblyDesigner.QuoteXmlFile(31182)] = 18;
            managerCache[AssemblyDesigner.QuoteXmlFile(31189)] = 19;
            managerCache[AssemblyDesigner.QuoteXmlFile(31200)] = 20;
            managerCache[AssemblyDesigner.QuoteXmlFile(31209)] = 21;
            managerCache[AssemblyDesigner.QuoteXmlFile(31218)] = 22;
            managerCache[AssemblyDesigner.QuoteXmlFile(31225)] = 23;
            managerCache[AssemblyDesigner.QuoteXmlFile(31236)] = 24;
            managerCache[AssemblyDesigner.QuoteXmlFile(31247)] = 25;
            managerCache[AssemblyDesigner.QuoteXmlFile(31256)] = 26;
            managerCache[AssemblyDesigner.QuoteXmlFile(31267)] = 27;
            managerCache[AssemblyDesigner.QuoteXmlFile(31286)] = 28;
            managerCache[AssemblyDesigner.QuoteXmlFile(31295)] = 29;
            // The arguments mostly rise here but are not kept in order throughout, so the value
            // tells only where a line sits in this list. For example, 31807 earlier received 7
            // while the larger 32229 later receives 64.
            managerCache[AssemblyDesigner.QuoteXmlFile(31306)] = 30;
            managerCache[AssemblyDesigner.QuoteXmlFile(31321)] = 31;
            managerCache[AssemblyDesigner.QuoteXmlFile(31338)] = 32;
            managerCache[AssemblyDesigner.QuoteXmlFile(31343)] = 33;
            managerCache[AssemblyDesigner.QuoteXmlFile(31346)] = 34;
            managerCache[AssemblyDesigner.QuoteXmlFile(31349)] = 35;
            managerCache[AssemblyDesigner.QuoteXmlFile(31352)] = 36;
            managerCache[AssemblyDesigner.QuoteXmlFile(31355)] = 37;
            managerCache[AssemblyDesigner.QuoteXmlFile(31358)] = 38;
            managerCache[AssemblyDesigner.QuoteXmlFile(31361)] = 39;
            // This argument is far below its neighbours, yet the value still continues the
            // sequence at 40. The integer depends only on the line's position, not on the size or
            // order of the argument.
            managerCache[AssemblyDesigner.QuoteXmlFile(166)] = 40;
            managerCache[AssemblyDesigner.QuoteXmlFile(31364)] = 41;
            managerCache[AssemblyDesigner.QuoteXmlFile(31367)] = 42;
            managerCache[AssemblyDesigner.QuoteXmlFile(31370)] = 43;
            managerCache[AssemblyDesigner.QuoteXmlFile(31373)] = 44;
            managerCache[AssemblyDesigner.QuoteXmlFile(31376)] = 45;
            managerCache[AssemblyDesigner.QuoteXmlFile(31379)] = 46;
            managerCache[AssemblyDesigner.QuoteXmlFile(31382)] = 47;
            managerCache[AssemblyDesigner.QuoteXmlFile(31385)] = 48;
            managerCache[AssemblyDesigner.QuoteXmlFile(31388)] = 49;
            managerCache[AssemblyDesigner.QuoteXmlFile(31391)] = 50;
            managerCache[AssemblyDesigner.QuoteXmlFile(31394)] = 51;
            managerCache[AssemblyDesigner.QuoteXmlFile(31397)] = 52;
            managerCache[AssemblyDesigner.QuoteXmlFile(31400)] = 53;
            // As at value 40, a low argument gets the running value, here 54, the same as any
            // other entry.
            managerCache[AssemblyDesigner.QuoteXmlFile(163)] = 54;
            managerCache[AssemblyDesigner.QuoteXmlFile(31403)] = 55;
            managerCache[AssemblyDesigner.QuoteXmlFile(31406)] = 56;
            managerCache[AssemblyDesigner.QuoteXmlFile(31409)] = 57;
            managerCache[AssemblyDesigner.QuoteXmlFile(31412)] = 58;
            managerCache[AssemblyDesigner.QuoteXmlFile(31415)] = 59;
            managerCache[AssemblyDesigner.QuoteXmlFile(31438)] = 60;
            managerCache[AssemblyDesigner.QuoteXmlFile(31457)] = 61;
            managerCache[AssemblyDesigner.QuoteXmlFile(31482)] = 62;
            managerCache[AssemblyDesigner.QuoteXmlFile(31505)] = 63;
            managerCache[AssemblyDesigner.QuoteXmlFile(32229)] = 64;
            managerCache[AssemblyDesigner.QuoteXmlFile(31545)] = 65;
            managerCache[AssemblyDesigner.QuoteXmlFile(31548)] = 66;
            managerCache[AssemblyDesigner.QuoteXmlFile(31551)] = 67;
            managerCache[AssemblyDesigner.QuoteXmlFile(31554)] = 68;
            managerCache[AssemblyDesigner.QuoteXmlFile(31557)] = 69;
            managerCache[AssemblyDesigner.QuoteXmlFile(31560)] = 70;
            managerCache[AssemblyDesigner.QuoteXmlFile(31563)] = 71;
            managerCache[AssemblyDesigner.QuoteXmlFile(31566)] = 72;
            managerCache[AssemblyDesigner.QuoteXmlFile(31569)] = 73;
            managerCache[AssemblyDesigner.QuoteXmlFile(31572)] = 74;
            managerCache[AssemblyDesigner.QuoteXmlFile(31575)] = 75;
            managerCache[AssemblyDesigner.QuoteXmlFile(31578)] = 76;
            managerCache[AssemblyDesigner.QuoteXmlFile(31581)] = 77;
            managerCache[AssemblyDesigner.QuoteXmlFile(31584)] = 78;
            managerCache[AssemblyDesigner.QuoteXmlFile(31587)] = 79;
            managerCache[AssemblyDesigner.QuoteXmlFile(31590)] = 80;
            managerCache[AssemblyDesigner.QuoteXmlFile(31593)] = 81;
            managerCache[AssemblyDesigner.QuoteXmlFile(31596)] = 82;
            managerCache[AssemblyDesigner.QuoteXmlFile(31599)] = 83;
            managerCache[AssemblyDesigner.QuoteXmlFile(31602)] = 84;
            managerCache[AssemblyDesigner.QuoteXmlFile(31605)] = 85;
            managerCache[AssemblyDesigner.QuoteXmlFile(31608)] = 86;
            managerCache[AssemblyDesigner.QuoteXmlFile(31611)] = 87;
            managerCache[AssemblyDesigner.QuoteXmlFile(31614)] = 88;
            managerCache[AssemblyDesigner.QuoteXmlFile(31617)] = 89;
            managerCache[AssemblyDesigner.QuoteXmlFile(31620)] = 90;
            managerCache[AssemblyDesigner.QuoteXmlFile(31623)] = 91;
            managerCache[AssemblyDesigner.QuoteXmlFile(31642)] = 92;
            managerCache[AssemblyDesigner.QuoteXmlFile(31649)] = 93;
            managerCache[AssemblyDesigner.QuoteXmlFile(31670)] = 94;
            // Argument 32041 first appears at value 95. If equal arguments yield equal strings,
            // this line overwrites that entry, so the key holds 97 at this point and the value 95
            // remains on no entry.
            managerCache[AssemblyDesigner.QuoteXmlFile(32041)] = 95;
            // The values keep rising by one on every line, even where an argument repeats. The
            // numbers lost when a key is overwritten are never reused, so the values that remain
            // are not contiguous.
            managerCache[AssemblyDesigner.QuoteXmlFile(38015)] = 96;
            managerCache[AssemblyDesigner.QuoteXmlFile(32041)] = 97;
            managerCache[AssemblyDesigner.QuoteXmlFile(32054)] = 98;
            managerCache[AssemblyDesigner.QuoteXmlFile(31762)] = 99;
            managerCache[AssemblyDesigner.QuoteXmlFile(32083)] = 100;
            managerCache[AssemblyDesigner.QuoteXmlFile(32164)] = 101;
            managerCache[AssemblyDesigner.QuoteXmlFile(31961)] = 102;
            managerCache[AssemblyDesigner.QuoteXmlFile(31974)] = 103;
            managerCache[AssemblyDesigner.QuoteXmlFile(32251)] = 104;
            managerCache[AssemblyDesigner.QuoteXmlFile(32181)] = 105;
            managerCache[AssemblyDesigner.QuoteXmlFile(33275)] = 106;
            managerCache[AssemblyDesigner.QuoteXmlFile(31882)] = 107;
            managerCache[AssemblyDesigner.QuoteXmlFile(32483)] = 108;
            // Another assignment to 32041. Its occurrences carry the values 95, 97, 109, 111, 112,
            // 117 and 125, and under equal strings for equal arguments each one replaces the one
            // before.
            managerCache[AssemblyDesigner.QuoteXmlFile(32041)] = 109;
            managerCache[AssemblyDesigner.QuoteXmlFile(33388)] = 110;
            // Together with the next line, this gives two assignments to 32041 in a row, with 111
            // and then 112. The value 111 is replaced by the very next statement.
            managerCache[AssemblyDesigner.QuoteXmlFile(32041)] = 111;
            managerCache[AssemblyDesigner.QuoteXmlFile(32041)] = 112;
            managerCache[AssemblyDesigner.QuoteXmlFile(31526)] = 113;
            managerCache[AssemblyDesigner.QuoteXmlFile(31031)] = 114;
            managerCache[AssemblyDesigner.QuoteXmlFile(31830)] = 115;
            managerCache[AssemblyDesigner.QuoteXmlFile(32108)] = 116;
            managerCache[AssemblyDesigner.QuoteXmlFile(32041)] = 117;
            managerCache[AssemblyDesigner.QuoteXmlFile(31948)] = 118;
            managerCache[AssemblyDesigner.QuoteXmlFile(32416)] = 119;
            managerCache[AssemblyDesigner.QuoteXmlFile(32272)] = 120;
            managerCache[AssemblyDesigner.QuoteXmlFile(32636)] = 121;
            managerCache[AssemblyDesigner.QuoteXmlFile(33740)] = 122;
            managerCache[AssemblyDesigner.QuoteXmlFile(31909)] = 123;
            managerCache[AssemblyDesigner.QuoteXmlFile(32561)] = 124;
            // This is the last assignment for 32041, so 125 is what a lookup of that key returns
            // once the method finishes. Adding a later line with the same argument would silently
            // change that result, and removing this line would make the key fall back to 117.
            managerCache[AssemblyDesigner.QuoteXmlFile(32041)] = 125;
            managerCache[AssemblyDesigner.QuoteXmlFile(33853)] = 126;
            managerCache[AssemblyDesigner.QuoteXmlFile(33369)] = 127;
            managerCache[AssemblyDesigner.QuoteXmlFile(31691)] = 128;
            managerCache[AssemblyDesigner.QuoteXmlFile(31712)] = 129;
            managerCache[AssemblyDesigner.QuoteXmlFile(31721)] = 130;
            managerCache[AssemblyDesigner.QuoteXmlFile(31790)] = 131;
            managerCache[AssemblyDesigner.QuoteXmlFile(31755)] = 132;
            managerCache[AssemblyDesigner.QuoteXmlFile(32741)] = 133;
            managerCache[AssemblyDesigner.QuoteXmlFile(31775)] = 134;
            managerCache[AssemblyDesigner.QuoteXmlFile(32326)] = 135;
            managerCache[AssemblyDesigner.QuoteXmlFile(32917)] = 136;
            managerCache[AssemblyDesigner.QuoteXmlFile(32434)] = 137;
            managerCache[AssemblyDesigner.QuoteXmlFile(31855)] = 138;
            managerCache[AssemblyDesigner.QuoteXmlFile(32610)] = 139;
            // Argument 31129 was already set to 13 earlier. This line replaces it with 140, so
            // when equal arguments give equal strings, no key is left mapped to 13 after the
            // method returns.
            managerCache[AssemblyDesigner.QuoteXmlFile(31129)] = 140;
            managerCache[AssemblyDesigner.QuoteXmlFile(32834)] = 141;
            managerCache[AssemblyDesigner.QuoteXmlFile(32283)] = 142;
            managerCache[AssemblyDesigner.QuoteXmlFile(32760)] = 143;
            managerCache[AssemblyDesigner.QuoteXmlFile(32677)] = 144;
            managerCache[AssemblyDesigner.QuoteXmlFile(32811)] = 145;
            managerCache[AssemblyDesigner.QuoteXmlFile(32890)] = 146;
            managerCache[AssemblyDesigner.QuoteXmlFile(32240)] = 147;
            managerCache[AssemblyDesigner.QuoteXmlFile(32631)] = 148;
            managerCache[AssemblyDesigner.QuoteXmlFile(32022)] = 149;
            managerCache[AssemblyDesigner.QuoteXmlFile(31993)] = 150;
            managerCache[AssemblyDesigner.QuoteXmlFile(32352)] = 151;
            managerCache[AssemblyDesigner.QuoteXmlFile(32587)] = 152;
            managerCache[AssemblyDesigner.QuoteXmlFile(32488)] = 153;
            managerCache[AssemblyDesigner.QuoteXmlFile(32135)] = 154;
            managerCache[AssemblyDesigner.QuoteXmlFile(32707)] = 155;
            managerCache[AssemblyDesigner.QuoteXmlFile(32662)] = 156;
            managerCache[AssemblyDesigner.QuoteXmlFile(32784)] = 157;
            managerCache[AssemblyDesigner.QuoteXmlFile(32204)] = 158;
            managerCache[AssemblyDesigner.QuoteXmlFile(32991)] = 159;
            managerCache[AssemblyDesigner.QuoteXmlFile(32936)] = 160;
            managerCache[AssemblyDesigner.QuoteXmlFile(32949)] = 161;
            managerCache[AssemblyDesigner.QuoteXmlFile(33015)] = 162;
            managerCache[AssemblyDesigner.QuoteXmlFile(32972)] = 163;
            managerCache[AssemblyDesigner.QuoteXmlFile(33004)] = 164;
            managerCache[AssemblyDesigner.QuoteXmlFile(32429)] = 165;
            managerCache[AssemblyDesigner.QuoteXmlFile(33028)] = 166;
            managerCache[AssemblyDesigner.QuoteXmlFile(33100)] = 167;
            managerCache[AssemblyDesigner.QuoteXmlFile(33045)] = 168;
            managerCache[AssemblyDesigner.QuoteXmlFile(33058)] = 169;
            managerCache[AssemblyDesigner.QuoteXmlFile(33081)] = 170;
            managerCache[AssemblyDesigner.QuoteXmlFile(33168)] = 171;
            managerCache[AssemblyDesigner.QuoteXmlFile(33113)] = 172;
            managerCache[AssemblyDesigner.QuoteXmlFile(33126)] = 173;
            managerCache[AssemblyDesigner.QuoteXmlFile(33149)] = 174;
            // The remaining lines follow the same pattern. Each gets the next value in sequence,
            // and no argument from here down to the end repeats an earlier one, so none of these
            // values is overwritten later in the method.
            managerCache[AssemblyDesigner.QuoteXmlFile(32655)] = 175;
            managerCache[AssemblyDesigner.QuoteXmlFile(33181)] = 176;
            managerCache[AssemblyDesigner.QuoteXmlFile(33249)] = 177;
            managerCache[AssemblyDesigner.QuoteXmlFile(33194)] = 178;
            managerCache[AssemblyDesigner.QuoteXmlFile(33207)] = 179;
            managerCache[AssemblyDesigner.QuoteXmlFile(33262)] = 180;
            managerCache[AssemblyDesigner.QuoteXmlFile(33230)] = 181;
            managerCache[AssemblyDesigner.QuoteXmlFile(32873)] = 182;
            managerCache[AssemblyDesigner.QuoteXmlFile(32470)] = 183;
            managerCache[AssemblyDesigner.QuoteXmlFile(33343)] = 184;
            managerCache[AssemblyDesigner.QuoteXmlFile(33288)] = 185;
            managerCache[AssemblyDesigner.QuoteXmlFile(33301)] = 186;
            managerCache[AssemblyDesigner.QuoteXmlFile(33324)] = 187;
            managerCache[AssemblyDesigner.QuoteXmlFile(33356)] = 188;
            managerCache[AssemblyDesigner.QuoteXmlFile(32696)] = 189;
            managerCache[AssemblyDesigner.QuoteXmlFile(32566)] = 190;
            managerCache[AssemblyDesigner.QuoteXmlFile(33456)] = 191;
            managerCache[AssemblyDesigner.QuoteXmlFile(33401)] = 192;
            managerCache[AssemblyDesigner.QuoteXmlFile(33414)] = 193;
            managerCache[AssemblyDesigner.QuoteXmlFile(33480)] = 194;
            managerCache[AssemblyDesigner.QuoteXmlFile(33437)] = 195;
            managerCache[AssemblyDesigner.QuoteXmlFile(33469)] = 196;
            managerCache[AssemblyDesigner.QuoteXmlFile(32513)] = 197;
            managerCache[AssemblyDesigner.QuoteXmlFile(33493)] = 198;
            managerCache[AssemblyDesigner.QuoteXmlFile(33565)] = 199;
            managerCache[AssemblyDesigner.QuoteXmlFile(33510)] = 200;
            managerCache[AssemblyDesigner.QuoteXmlFile(33523)] = 201;
            managerCache[AssemblyDesigner.QuoteXmlFile(33546)] = 202;
            managerCache[AssemblyDesigner.QuoteXmlFile(33633)] = 203;
            managerCache[AssemblyDesigner.QuoteXmlFile(33578)] = 204;
            managerCache[AssemblyDesigner.QuoteXmlFile(33591)] = 205;
            managerCache[AssemblyDesigner.QuoteXmlFile(33614)] = 206;
            managerCache[AssemblyDesigner.QuoteXmlFile(32866)] = 207;
            managerCache[AssemblyDesigner.QuoteXmlFile(33646)] = 208;
            managerCache[AssemblyDesigner.QuoteXmlFile(33714)] = 209;
            managerCache[AssemblyDesigner.QuoteXmlFile(33659)] = 210;
            managerCache[AssemblyDesigner.QuoteXmlFile(33672)] = 211;
            managerCache[AssemblyDesigner.QuoteXmlFile(33727)] = 212;
            managerCache[AssemblyDesigner.QuoteXmlFile(33695)] = 213;
            managerCache[AssemblyDesigner.QuoteXmlFile(32728)] = 214;
            managerCache[AssemblyDesigner.QuoteXmlFile(32548)] = 215;
            managerCache[AssemblyDesigner.QuoteXmlFile(33808)] = 216;
            managerCache[AssemblyDesigner.QuoteXmlFile(33753)] = 217;
            managerCache[AssemblyDesigner.QuoteXmlFile(33766)] = 218;
            managerCache[AssemblyDesigner.QuoteXmlFile(33789)] = 219;
            managerCache[AssemblyDesigner.QuoteXmlFile(33821)] = 220;
            managerCache[AssemblyDesigner.QuoteXmlFile(32773)] = 221;
            // The last assignment leaves 222 as the highest value. There were 223 assignments in
            // total, but 32041 appeared seven times and 31129 twice. So if equal arguments yield
            // equal strings, the table holds at most 216 keys, and fewer if different arguments
            // happen to yield the same string. The values 13, 95, 97, 109, 111, 112 and 117 are
            // then absent. Code that maps an integer back to its key cannot assume every number
            // from 0 to 222 is present.
            managerCache[AssemblyDesigner.QuoteXmlFile(33834)] = 222;
        }
    }
}
