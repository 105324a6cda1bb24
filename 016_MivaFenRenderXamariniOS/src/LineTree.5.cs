/*
 * Fills the static table userDataPosition, which maps the string that ConfigStream.SplitClient
 * returns for each fixed integer argument to a position number from 0 to 222. AllocateServer is
 * the only method here. It throws away any earlier table by assigning a new Dictionary, then makes
 * 223 assignments in a fixed order. The assignments use the indexer rather than Add, so a key that
 * repeats overwrites its earlier position instead of throwing an exception. As a result the
 * finished table can hold fewer than 223 keys, and some position numbers may end up held by no
 * key.
 */
using System;
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.iOS {
    internal partial class LineTree : ControlEditor {
        
        /// <summary>
        /// Takes no arguments and touches no instance state, so it rebuilds the table from the same
        /// constants on every call. A second call swaps in a new dictionary rather than adding to
        /// the old one, and any code still holding the previous reference keeps that previous
        /// table.
        /// </summary>
        private static void AllocateServer() {
            // The dictionary must be created before the assignments below, because setting an
            // entry on a null field would throw NullReferenceException. No comparer is passed, so
            // string keys use the default ordinal comparison: they match only when equal character
            // for character, including case.
            userDataPosition = new Dictionary<String, Int32>();
            // Each statement assigns the next integer, so a key's position is the statement's
            // place in this method, counting from zero. Positions are written as literals, so
            // adding or removing a pair in the middle means renumbering every later pair by hand.
            userDataPosition[ConfigStream.SplitClient(30922)] = 0;
            userDataPosition[ConfigStream.SplitClient(30933)] = 1;
            userDataPosition[ConfigStream.SplitClient(30946)] = 2;
            userDataPosition[ConfigStream.SplitClient(30963)] = 3;
            userDataPosition[ConfigStream.SplitClient(30984)] = 4;
            userDataPosition[ConfigStream.SplitClient(30997)] = 5;
            userDataPosition[ConfigStream.SplitClient(31012)] = 6;
            // The argument for position 7 breaks the rising order of its neighbours (31012, then
            // 31807, then 31052). Pairs are matched only by where they are written, so changing
            // one argument silently puts a different string at that position.
            userDataPosition[ConfigStream.SplitClient(31807)] = 7;
            userDataPosition[ConfigStream.SplitClient(31052)] = 8;
            userDataPosition[ConfigStream.SplitClient(31071)] = 9;
            userDataPosition[ConfigStream.SplitClient(31092)] = 10;
            userDataPosition[ConfigStream.SplitClient(31109)] = 11;
            userDataPosition[ConfigStream.SplitClient(31118)] = 12;
            userDataPosition[ConfigStream.SplitClient(31129)] = 13;
            userDataPosition[ConfigStream.SplitClient(31142)] = 14;
            userDataPosition[ConfigStream.SplitClient(31155)] = 15;
            userDataPosition[ConfigStream.SplitClient(31166)] = 16;
            userDataPosition[ConfigStream.SplitClient(31175)] = 17;
            userDataPosition[ConfigStream.SplitClient(31182)] = 18;
            userDataPosition[ConfigStream.SplitClient(31189)] = 19;
            userDataPosition[ConfigStream.SplitClient(31200)] = 20;
            userDataPosition[ConfigStream.SplitClient(31209)] = 21;
            userDataPosition[ConfigStream.SplitClient(31218)] = 22;
            userDataPosition[ConfigStream.SplitClient(31225)] = 23;
            userDataPosition[ConfigStream.SplitClient(31236)] = 24;
            userDataPosition[ConfigStream.SplitClient(31247)] = 25;
            userDataPosition[ConfigStream.SplitClient(31256)] = 26;
            userDataPosition[ConfigStream.SplitClient(31267)] = 27;
            userDataPosition[ConfigStream.SplitClient(31286)] = 28;
            userDataPosition[ConfigStream.SplitClient(31295)] = 29;
            userDataPosition[ConfigStream.SplitClient(31306)] = 30;
            userDataPosition[ConfigStream.SplitClient(31321)] = 31;
            userDataPosition[ConfigStream.SplitClient(31338)] = 32;
            userDataPosition[ConfigStream.SplitClient(31343)] = 33;
            // From 31343 upward the arguments mostly step by three. Position 34 takes 31346 and
            // position 35 takes 31349, and the run continues to 31415 at position 59.
            userDataPosition[ConfigStream.SplitClient(31346)] = 34;
            userDataPosition[ConfigStream.SplitClient(31349)] = 35;
            userDataPosition[ConfigStream.SplitClient(31352)] = 36;
            userDataPosition[ConfigStream.SplitClient(31355)] = 37;
            userDataPosition[ConfigStream.SplitClient(31358)] = 38;
            userDataPosition[ConfigStream.SplitClient(31361)] = 39;
            // Position 40 takes 166, far below its neighbours 31361 and 31364. A position
            // therefore cannot be worked out from its argument, and each pair must be kept exactly
            // as written.
            userDataPosition[ConfigStream.SplitClient(166)] = 40;
            userDataPosition[ConfigStream.SplitClient(31364)] = 41;
            userDataPosition[ConfigStream.SplitClient(31367)] = 42;
            userDataPosition[ConfigStream.SplitClient(31370)] = 43;
            userDataPosition[ConfigStream.SplitClient(31373)] = 44;
            userDataPosition[ConfigStream.SplitClient(31376)] = 45;
            userDataPosition[ConfigStream.SplitClient(31379)] = 46;
            userDataPosition[ConfigStream.SplitClient(31382)] = 47;
            userDataPosition[ConfigStream.SplitClient(31385)] = 48;
            userDataPosition[ConfigStream.SplitClient(31388)] = 49;
            userDataPosition[ConfigStream.SplitClient(31391)] = 50;
            userDataPosition[ConfigStream.SplitClient(31394)] = 51;
            userDataPosition[ConfigStream.SplitClient(31397)] = 52;
            userDataPosition[ConfigStream.SplitClient(31400)] = 53;
            // Position 54 takes 163, which also falls outside the surrounding run. The run resumes
            // at 31403 for position 55.
            userDataPosition[ConfigStream.SplitClient(163)] = 54;
            userDataPosition[ConfigStream.SplitClient(31403)] = 55;
            userDataPosition[ConfigStream.SplitClient(31406)] = 56;
            userDataPosition[ConfigStream.SplitClient(31409)] = 57;
            userDataPosition[ConfigStream.SplitClient(31412)] = 58;
            userDataPosition[ConfigStream.SplitClient(31415)] = 59;
            userDataPosition[ConfigStream.SplitClient(31438)] = 60;
            userDataPosition[ConfigStream.SplitClient(31457)] = 61;
            userDataPosition[ConfigStream.SplitClient(31482)] = 62;
            userDataPosition[ConfigStream.SplitClient(31505)] = 63;
            // Position 64 takes 32229, outside the run of three-step arguments that starts again
            // at 31545 for position 65 and continues to 31623 for position 91.
            userDataPosition[ConfigStream.SplitClient(32229)] = 64;
            userDataPosition[ConfigStream.SplitClient(31545)] = 65;
            userDataPosition[ConfigStream.SplitClient(31548)] = 66;
            userDataPosition[ConfigStream.SplitClient(31551)] = 67;
            userDataPosition[ConfigStream.SplitClient(31554)] = 68;
            userDataPosition[ConfigStream.SplitClient(31557)] = 69;
            userDataPosition[ConfigStream.SplitClient(31560)] = 70;
            userDataPosition[ConfigStream.SplitClient(31563)] = 71;
            userDataPosition[ConfigStream.SplitClient(31566)] = 72;
            userDataPosition[ConfigStream.SplitClient(31569)] = 73;
            userDataPosition[ConfigStream.SplitClient(31572)] = 74;
            userDataPosition[ConfigStream.SplitClient(31575)] = 75;
            userDataPosition[ConfigStream.SplitClient(31578)] = 76;
            userDataPosition[ConfigStream.SplitClient(31581)] = 77;
            userDataPosition[ConfigStream.SplitClient(31584)] = 78;
            userDataPosition[ConfigStream.SplitClient(31587)] = 79;
            userDataPosition[ConfigStream.SplitClient(31590)] = 80;
            userDataPosition[ConfigStream.SplitClient(31593)] = 81;
            userDataPosition[ConfigStream.SplitClient(31596)] = 82;
            userDataPosition[ConfigStream.SplitClient(31599)] = 83;
            userDataPosition[ConfigStream.SplitClient(31602)] = 84;
            userDataPosition[ConfigStream.SplitClient(31605)] = 85;
            userDataPosition[ConfigStream.SplitClient(31608)] = 86;
            userDataPosition[ConfigStream.SplitClient(31611)] = 87;
            userDataPosition[ConfigStream.SplitClient(31614)] = 88;
            userDataPosition[ConfigStream.SplitClient(31617)] = 89;
            userDataPosition[ConfigStream.SplitClient(31620)] = 90;
            userDataPosition[ConfigStream.SplitClient(31623)] = 91;
            userDataPosition[ConfigStream.SplitClient(31642)] = 92;
            userDataPosition[ConfigStream.SplitClient(31649)] = 93;
            userDataPosition[ConfigStream.SplitClient(31670)] = 94;
            // The argument 32041 is passed here for position 95, and again for positions 97, 109,
            // 111, 112, 117 and 125. Each later indexer assignment to an equal key replaces the
            // value. So if SplitClient returns the same string every time, that key ends with 125.
            // Those positions are assigned nowhere else, so the table then keeps none of 95, 97,
            // 109, 111, 112 or 117.
            userDataPosition[ConfigStream.SplitClient(32041)] = 95;
            userDataPosition[ConfigStream.SplitClient(38015)] = 96;
            // This repeats the 32041 argument from position 95. It is not a separate entry when
            // the two calls return equal strings; it only moves that key from 95 to 97 until a
            // later repeat overwrites it again.
            userDataPosition[ConfigStream.SplitClient(32041)] = 97;
            userDataPosition[ConfigStream.SplitClient(32054)] = 98;
            userDataPosition[ConfigStream.SplitClient(31762)] = 99;
            userDataPosition[ConfigStream.SplitClient(32083)] = 100;
            userDataPosition[ConfigStream.SplitClient(32164)] = 101;
            userDataPosition[ConfigStream.SplitClient(31961)] = 102;
            userDataPosition[ConfigStream.SplitClient(31974)] = 103;
            userDataPosition[ConfigStream.SplitClient(32251)] = 104;
            userDataPosition[ConfigStream.SplitClient(32181)] = 105;
            userDataPosition[ConfigStream.SplitClient(33275)] = 106;
            userDataPosition[ConfigStream.SplitClient(31882)] = 107;
            userDataPosition[ConfigStream.SplitClient(32483)] = 108;
            // This is the third use of 32041. Under the same overwrite rule, a lookup of this key
            // after the method finishes does not return 109.
            userDataPosition[ConfigStream.SplitClient(32041)] = 109;
            userDataPosition[ConfigStream.SplitClient(33388)] = 110;
            userDataPosition[ConfigStream.SplitClient(32041)] = 111;
            // Positions 111 and 112 assign the same argument twice in a row. When both return
            // equal strings, the first of the two has no lasting effect.
            userDataPosition[ConfigStream.SplitClient(32041)] = 112;
            userDataPosition[ConfigStream.SplitClient(31526)] = 113;
            userDataPosition[ConfigStream.SplitClient(31031)] = 114;
            userDataPosition[ConfigStream.SplitClient(31830)] = 115;
            userDataPosition[ConfigStream.SplitClient(32108)] = 116;
            // This is the next-to-last use of 32041 (position 117). Only the assignment at
            // position 125 decides the value this key finally keeps.
            userDataPosition[ConfigStream.SplitClient(32041)] = 117;
            userDataPosition[ConfigStream.SplitClient(31948)] = 118;
            userDataPosition[ConfigStream.SplitClient(32416)] = 119;
            userDataPosition[ConfigStream.SplitClient(32272)] = 120;
            userDataPosition[ConfigStream.SplitClient(32636)] = 121;
            userDataPosition[ConfigStream.SplitClient(33740)] = 122;
            userDataPosition[ConfigStream.SplitClient(31909)] = 123;
            userDataPosition[ConfigStream.SplitClient(32561)] = 124;
            // This is the final use of 32041, so its key keeps position 125 if all seven calls
            // yield equal strings. Moving or deleting this statement would change which position
            // that key ends with.
            userDataPosition[ConfigStream.SplitClient(32041)] = 125;
            userDataPosition[ConfigStream.SplitClient(33853)] = 126;
            userDataPosition[ConfigStream.SplitClient(33369)] = 127;
            userDataPosition[ConfigStream.SplitClient(31691)] = 128;
            userDataPosition[ConfigStream.SplitClient(31712)] = 129;
            userDataPosition[ConfigStream.SplitClient(31721)] = 130;
            userDataPosition[ConfigStream.SplitClient(31790)] = 131;
            userDataPosition[ConfigStream.SplitClient(31755)] = 132;
            userDataPosition[ConfigStream.SplitClient(32741)] = 133;
            userDataPosition[ConfigStream.SplitClient(31775)] = 134;
            userDataPosition[ConfigStream.SplitClient(32326)] = 135;
            userDataPosition[ConfigStream.SplitClient(32917)] = 136;
            userDataPosition[ConfigStream.SplitClient(32434)] = 137;
            userDataPosition[ConfigStream.SplitClient(31855)] = 138;
            userDataPosition[ConfigStream.SplitClient(32610)] = 139;
            // The argument 31129 was already used for position 13. The later assignment leaves
            // that key at 140, so if both calls yield equal strings, no key keeps position 13,
            // because 13 is assigned nowhere else.
            userDataPosition[ConfigStream.SplitClient(31129)] = 140;
            userDataPosition[ConfigStream.SplitClient(32834)] = 141;
            userDataPosition[ConfigStream.SplitClient(32283)] = 142;
            userDataPosition[ConfigStream.SplitClient(32760)] = 143;
            userDataPosition[ConfigStream.SplitClient(32677)] = 144;
            userDataPosition[ConfigStream.SplitClient(32811)] = 145;
            userDataPosition[ConfigStream.SplitClient(32890)] = 146;
            userDataPosition[ConfigStream.SplitClient(32240)] = 147;
            userDataPosition[ConfigStream.SplitClient(32631)] = 148;
            userDataPosition[ConfigStream.SplitClient(32022)] = 149;
            // From here on the arguments fall roughly between 31990 and 33860 and follow no simple
            // order. The positions, however, still rise by one per statement.
            userDataPosition[ConfigStream.SplitClient(31993)] = 150;
            userDataPosition[ConfigStream.SplitClient(32352)] = 151;
            userDataPosition[ConfigStream.SplitClient(32587)] = 152;
            userDataPosition[ConfigStream.SplitClient(32488)] = 153;
            userDataPosition[ConfigStream.SplitClient(32135)] = 154;
            userDataPosition[ConfigStream.SplitClient(32707)] = 155;
            userDataPosition[ConfigStream.SplitClient(32662)] = 156;
            userDataPosition[ConfigStream.SplitClient(32784)] = 157;
            userDataPosition[ConfigStream.SplitClient(32204)] = 158;
            userDataPosition[ConfigStream.SplitClient(32991)] = 159;
            userDataPosition[ConfigStream.SplitClient(32936)] = 160;
            userDataPosition[ConfigStream.SplitClient(32949)] = 161;
            userDataPosition[ConfigStream.SplitClient(33015)] = 162;
            userDataPosition[ConfigStream.SplitClient(32972)] = 163;
            userDataPosition[ConfigStream.SplitClient(33004)] = 164;
            userDataPosition[ConfigStream.SplitClient(32429)] = 165;
            userDataPosition[ConfigStream.SplitClient(33028)] = 166;
            userDataPosition[ConfigStream.SplitClient(33100)] = 167;
            userDataPosition[ConfigStream.SplitClient(33045)] = 168;
            userDataPosition[ConfigStream.SplitClient(33058)] = 169;
            userDataPosition[ConfigStream.SplitClient(33081)] = 170;
            userDataPosition[ConfigStream.SplitClient(33168)] = 171;
            userDataPosition[ConfigStream.SplitClient(33113)] = 172;
            userDataPosition[ConfigStream.SplitClient(33126)] = 173;
            userDataPosition[ConfigStream.SplitClient(33149)] = 174;
            // Position 175 takes 32655, below its neighbours 33149 and 33181. Keeping the pairs
            // exactly as written matters more than any pattern in the arguments.
            userDataPosition[ConfigStream.SplitClient(32655)] = 175;
            userDataPosition[ConfigStream.SplitClient(33181)] = 176;
            userDataPosition[ConfigStream.SplitClient(33249)] = 177;
            userDataPosition[ConfigStream.SplitClient(33194)] = 178;
            userDataPosition[ConfigStream.SplitClient(33207)] = 179;
            userDataPosition[ConfigStream.SplitClient(33262)] = 180;
            userDataPosition[ConfigStream.SplitClient(33230)] = 181;
            userDataPosition[ConfigStream.SplitClient(32873)] = 182;
            userDataPosition[ConfigStream.SplitClient(32470)] = 183;
            userDataPosition[ConfigStream.SplitClient(33343)] = 184;
            userDataPosition[ConfigStream.SplitClient(33288)] = 185;
            userDataPosition[ConfigStream.SplitClient(33301)] = 186;
            userDataPosition[ConfigStream.SplitClient(33324)] = 187;
            userDataPosition[ConfigStream.SplitClient(33356)] = 188;
            userDataPosition[ConfigStream.SplitClient(32696)] = 189;
            userDataPosition[ConfigStream.SplitClient(32566)] = 190;
            // Positions from 191 on go on rising by one. Each of these arguments appears only once
            // in the method, so no later statement overwrites these entries from within the same
            // argument.
            userDataPosition[ConfigStream.SplitClient(33456)] = 191;
            userDataPosition[ConfigStream.SplitClient(33401)] = 192;
            userDataPosition[ConfigStream.SplitClient(33414)] = 193;
            userDataPosition[ConfigStream.SplitClient(33480)] = 194;
            userDataPosition[ConfigStream.SplitClient(33437)] = 195;
            userDataPosition[ConfigStream.SplitClient(33469)] = 196;
            userDataPosition[ConfigStream.SplitClient(32513)] = 197;
            userDataPosition[ConfigStream.SplitClient(33493)] = 198;
            userDataPosition[ConfigStream.SplitClient(33565)] = 199;
            userDataPosition[ConfigStream.SplitClient(33510)] = 200;
            userDataPosition[ConfigStream.SplitClient(33523)] = 201;
            userDataPosition[ConfigStream.SplitClient(33546)] = 202;
            userDataPosition[ConfigStream.SplitClient(33633)] = 203;
            userDataPosition[ConfigStream.SplitClient(33578)] = 204;
            userDataPosition[ConfigStream.SplitClient(33591)] = 205;
            userDataPosition[ConfigStream.SplitClient(33614)] = 206;
            // Position 207 takes 32866, out of step with 33614 and 33646 around it. Like the other
            // pairs, it is matched to its position only by where it is written.
            userDataPosition[ConfigStream.SplitClient(32866)] = 207;
            userDataPosition[ConfigStream.SplitClient(33646)] = 208;
            userDataPosition[ConfigStream.SplitClient(33714)] = 209;
            userDataPosition[ConfigStream.SplitClient(33659)] = 210;
            userDataPosition[ConfigStream.SplitClient(33672)] = 211;
            userDataPosition[ConfigStream.SplitClient(33727)] = 212;
            userDataPosition[ConfigStream.SplitClient(33695)] = 213;
            userDataPosition[ConfigStream.SplitClient(32728)] = 214;
            userDataPosition[ConfigStream.SplitClient(32548)] = 215;
            userDataPosition[ConfigStream.SplitClient(33808)] = 216;
            userDataPosition[ConfigStream.SplitClient(33753)] = 217;
            userDataPosition[ConfigStream.SplitClient(33766)] = 218;
            userDataPosition[ConfigStream.SplitClient(33789)] = 219;
            userDataPosition[ConfigStream.SplitClient(33821)] = 220;
            userDataPosition[ConfigStream.SplitClient(32773)] = 221;
            // This last assignment gives position 222, so the statements cover 0 to 222 with no
            // gaps. The field already points at the new dictionary from the start of the method.
            // If SplitClient throws, or returns null (which makes the indexer throw
            // ArgumentNullException), partway through, userDataPosition is left holding a partly
            // filled table.
            userDataPosition[ConfigStream.SplitClient(33834)] = 222;
        }
    }
}
