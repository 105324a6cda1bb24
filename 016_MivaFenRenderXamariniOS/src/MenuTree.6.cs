/*
 * Builds a static lookup from key strings to integer positions for the partial MenuTree class.
 * HideLine replaces the lockPosition field with a fresh Dictionary<string, int> and fills it with
 * 223 assignments whose values run from 0 to 222 in source order. Each key is the string
 * ServerFactory.QuoteComponent returns for an integer argument. Because the indexer is used rather
 * than Add, a repeated key overwrites its earlier value instead of throwing, so the final table
 * can hold fewer entries than assignments and some positions never appear as values. Code that
 * reads lockPosition as this table depends on HideLine having run first.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.iOS{
    internal partial class MenuTree :  ImageProvider{
        /// <summary>
        /// Takes no input and returns nothing; its whole effect is the new map stored in
        /// lockPosition. Each call repeats all 223 QuoteComponent calls and builds a new
        /// dictionary, so repeated calls cost the same each time. They yield a table with equal
        /// content as long as QuoteComponent returns the same string for the same argument.
        /// </summary>
        private static void HideLine()
        {
            // The new dictionary is stored in the static field before any entry is added. If a
            // QuoteComponent call throws partway through, lockPosition is left pointing at a
            // partially filled map rather than at the previous one. A reference to the old
            // dictionary captured elsewhere keeps its old contents, because that object is
            // replaced, not cleared. Keys are compared with the default string comparer, which is
            // ordinal and case-sensitive.
            lockPosition = new Dictionary<string, int>();
            // Every line follows one pattern: the integer argument picks a key string and the
            // right-hand value is its position. Positions rise by exactly one per line, starting
            // here at 0, so a value equals the line's index in this sequence. The indexer setter
            // throws ArgumentNullException for a null key, which would stop the filling at that
            // line.
            lockPosition[ServerFactory.QuoteComponent(30922)] = 0;
            lockPosition[ServerFactory.QuoteComponent(30933)] = 1;
            lockPosition[ServerFactory.QuoteComponent(30946)] = 2;
            lockPosition[ServerFactory.QuoteComponent(30963)] = 3;
            lockPosition[ServerFactory.QuoteComponent(30984)] = 4;
            lockPosition[ServerFactory.QuoteComponent(30997)] = 5;
            lockPosition[ServerFactory.QuoteComponent(31012)] = 6;
            lockPosition[ServerFactory.QuoteComponent(31807)] = 7;
            lockPosition[ServerFactory.QuoteComponent(31052)] = 8;
            lockPosition[ServerFactory.QuoteComponent(31071)] = 9;
            lockPosition[ServerFactory.QuoteComponent(31092)] = 10;
            lockPosition[ServerFactory.QuoteComponent(31109)] = 11;
            lockPosition[ServerFactory.QuoteComponent(31118)] = 12;
            // The argument 31129 used here for position 13 comes back later for position 140. If
            // it yields the same string both times, the later line overwrites this one, so a
            // lookup returns 140 and the value 13 is absent from the final map.
            lockPosition[ServerFactory.QuoteComponent(31129)] = 13;
            lockPosition[ServerFactory.QuoteComponent(31142)] = 14;
            lockPosition[ServerFactory.QuoteComponent(31155)] = 15;
            lockPosition[ServerFactory.QuoteComponent(31166)] = 16;
            lockPosition[ServerFactory.QuoteComponent(31175)] = 17;
            lockPosition[ServerFactory.QuoteComponent(31182)] = 18;
            lockPosition[ServerFactory.QuoteComponent(31189)] = 19;
            lockPosition[ServerFactory.QuoteComponent(31200)] = 20;
            lockPosition[ServerFactory.QuoteComponent(31209)] = 21;
            lockPosition[ServerFactory.QuoteComponent(31218)] = 22;
            lockPosition[ServerFactory.QuoteComponent(31225)] = 23;
            lockPosition[ServerFactory.QuoteComponent(31236)] = 24;
            lockPosition[ServerFactory.QuoteComponent(31247)] = 25;
            lockPosition[ServerFactory.QuoteComponent(31256)] = 26;
            lockPosition[ServerFactory.QuoteComponent(31267)] = 27;
            lockPosition[ServerFactory.QuoteComponent(31286)] = 28;
            lockPosition[ServerFactory.QuoteComponent(31295)] = 29;
            lockPosition[ServerFactory.QuoteComponent(31306)] = 30;
            lockPosition[ServerFactory.QuoteComponent(31321)] = 31;
            lockPosition[ServerFactory.QuoteComponent(31338)] = 32;
            lockPosition[ServerFactory.QuoteComponent(31343)] = 33;
            lockPosition[ServerFactory.QuoteComponent(31346)] = 34;
            lockPosition[ServerFactory.QuoteComponent(31349)] = 35;
            lockPosition[ServerFactory.QuoteComponent(31352)] = 36;
            lockPosition[ServerFactory.QuoteComponent(31355)] = 37;
            lockPosition[ServerFactory.QuoteComponent(31358)] = 38;
            lockPosition[ServerFactory.QuoteComponent(31361)] = 39;
            // The arguments are not in ascending order: after the run near 31300 this line uses
            // 166, and 163 follows a few lines later. Apart from repeated keys, the order of lines
            // does not change the result; each key keeps the value of its last assignment.
            lockPosition[ServerFactory.QuoteComponent(166)] = 40;
            lockPosition[ServerFactory.QuoteComponent(31364)] = 41;
            lockPosition[ServerFactory.QuoteComponent(31367)] = 42;
            lockPosition[ServerFactory.QuoteComponent(31370)] = 43;
            lockPosition[ServerFactory.QuoteComponent(31373)] = 44;
            lockPosition[ServerFactory.QuoteComponent(31376)] = 45;
            lockPosition[ServerFactory.QuoteComponent(31379)] = 46;
            lockPosition[ServerFactory.QuoteComponent(31382)] = 47;
            lockPosition[ServerFactory.QuoteComponent(31385)] = 48;
            lockPosition[ServerFactory.QuoteComponent(31388)] = 49;
            lockPosition[ServerFactory.QuoteComponent(31391)] = 50;
            lockPosition[ServerFactory.QuoteComponent(31394)] = 51;
            lockPosition[ServerFactory.QuoteComponent(31397)] = 52;
            lockPosition[ServerFactory.QuoteComponent(31400)] = 53;
            // The second small argument, 163, takes position 54 like any other key; nothing else
            // in the method treats it specially.
            lockPosition[ServerFactory.QuoteComponent(163)] = 54;
            lockPosition[ServerFactory.QuoteComponent(31403)] = 55;
            lockPosition[ServerFactory.QuoteComponent(31406)] = 56;
            lockPosition[ServerFactory.QuoteComponent(31409)] = 57;
            lockPosition[ServerFactory.QuoteComponent(31412)] = 58;
            lockPosition[ServerFactory.QuoteComponent(31415)] = 59;
            lockPosition[ServerFactory.QuoteComponent(31438)] = 60;
            lockPosition[ServerFactory.QuoteComponent(31457)] = 61;
            lockPosition[ServerFactory.QuoteComponent(31482)] = 62;
            lockPosition[ServerFactory.QuoteComponent(31505)] = 63;
            lockPosition[ServerFactory.QuoteComponent(32229)] = 64;
            lockPosition[ServerFactory.QuoteComponent(31545)] = 65;
            lockPosition[ServerFactory.QuoteComponent(31548)] = 66;
            lockPosition[ServerFactory.QuoteComponent(31551)] = 67;
            lockPosition[ServerFactory.QuoteComponent(31554)] = 68;
            lockPosition[ServerFactory.QuoteComponent(31557)] = 69;
            lockPosition[ServerFactory.QuoteComponent(31560)] = 70;
            lockPosition[ServerFactory.QuoteComponent(31563)] = 71;
            lockPosition[ServerFactory.QuoteComponent(31566)] = 72;
            lockPosition[ServerFactory.QuoteComponent(31569)] = 73;
            lockPosition[ServerFactory.QuoteComponent(31572)] = 74;
            lockPosition[ServerFactory.QuoteComponent(31575)] = 75;
            lockPosition[ServerFactory.QuoteComponent(31578)] = 76;
            lockPosition[ServerFactory.QuoteComponent(31581)] = 77;
            lockPosition[ServerFactory.QuoteComponent(31584)] = 78;
            lockPosition[ServerFactory.QuoteComponent(31587)] = 79;
            lockPosition[ServerFactory.QuoteComponent(31590)] = 80;
            lockPosition[ServerFactory.QuoteComponent(31593)] = 81;
            lockPosition[ServerFactory.QuoteComponent(31596)] = 82;
            lockPosition[ServerFactory.QuoteComponent(31599)] = 83;
            lockPosition[ServerFactory.QuoteComponent(31602)] = 84;
            lockPosition[ServerFactory.QuoteComponent(31605)] = 85;
            lockPosition[ServerFactory.QuoteComponent(31608)] = 86;
            lockPosition[ServerFactory.QuoteComponent(31611)] = 87;
            lockPosition[ServerFactory.QuoteComponent(31614)] = 88;
            lockPosition[ServerFactory.QuoteComponent(31617)] = 89;
            lockPosition[ServerFactory.QuoteComponent(31620)] = 90;
            lockPosition[ServerFactory.QuoteComponent(31623)] = 91;
            lockPosition[ServerFactory.QuoteComponent(31642)] = 92;
            lockPosition[ServerFactory.QuoteComponent(31649)] = 93;
            lockPosition[ServerFactory.QuoteComponent(31670)] = 94;
            // Argument 32041 first appears here with position 95 and is reused for positions 97,
            // 109, 111, 112, 117 and 125. If the same string comes back each time, each use
            // overwrites the last, so the key finally maps to 125 and the values 95, 97, 109, 111,
            // 112 and 117 do not appear in the map.
            lockPosition[ServerFactory.QuoteComponent(32041)] = 95;
            lockPosition[ServerFactory.QuoteComponent(38015)] = 96;
            // If QuoteComponent returns the same string as for position 95, the indexer replaces
            // that value with 97 in place, and the entry count does not grow.
            lockPosition[ServerFactory.QuoteComponent(32041)] = 97;
            lockPosition[ServerFactory.QuoteComponent(32054)] = 98;
            lockPosition[ServerFactory.QuoteComponent(31762)] = 99;
            lockPosition[ServerFactory.QuoteComponent(32083)] = 100;
            lockPosition[ServerFactory.QuoteComponent(32164)] = 101;
            lockPosition[ServerFactory.QuoteComponent(31961)] = 102;
            lockPosition[ServerFactory.QuoteComponent(31974)] = 103;
            lockPosition[ServerFactory.QuoteComponent(32251)] = 104;
            lockPosition[ServerFactory.QuoteComponent(32181)] = 105;
            lockPosition[ServerFactory.QuoteComponent(33275)] = 106;
            lockPosition[ServerFactory.QuoteComponent(31882)] = 107;
            lockPosition[ServerFactory.QuoteComponent(32483)] = 108;
            // Another reuse of 32041; the stored value moves to 109 here, then to 111 and 112 on
            // the next two lines reusing it, still within one entry.
            lockPosition[ServerFactory.QuoteComponent(32041)] = 109;
            lockPosition[ServerFactory.QuoteComponent(33388)] = 110;
            lockPosition[ServerFactory.QuoteComponent(32041)] = 111;
            lockPosition[ServerFactory.QuoteComponent(32041)] = 112;
            lockPosition[ServerFactory.QuoteComponent(31526)] = 113;
            lockPosition[ServerFactory.QuoteComponent(31031)] = 114;
            lockPosition[ServerFactory.QuoteComponent(31830)] = 115;
            lockPosition[ServerFactory.QuoteComponent(32108)] = 116;
            // Reuse of 32041 again, setting the value to 117; one more reuse below sets the final
            // value.
            lockPosition[ServerFactory.QuoteComponent(32041)] = 117;
            lockPosition[ServerFactory.QuoteComponent(31948)] = 118;
            lockPosition[ServerFactory.QuoteComponent(32416)] = 119;
            lockPosition[ServerFactory.QuoteComponent(32272)] = 120;
            lockPosition[ServerFactory.QuoteComponent(32636)] = 121;
            lockPosition[ServerFactory.QuoteComponent(33740)] = 122;
            lockPosition[ServerFactory.QuoteComponent(31909)] = 123;
            lockPosition[ServerFactory.QuoteComponent(32561)] = 124;
            // Last assignment for argument 32041, so with equal strings this value, 125, is the
            // one a lookup of that key returns.
            lockPosition[ServerFactory.QuoteComponent(32041)] = 125;
            lockPosition[ServerFactory.QuoteComponent(33853)] = 126;
            lockPosition[ServerFactory.QuoteComponent(33369)] = 127;
            lockPosition[ServerFactory.QuoteComponent(31691)] = 128;
            lockPosition[ServerFactory.QuoteComponent(31712)] = 129;
            lockPosition[ServerFactory.QuoteComponent(31721)] = 130;
            lockPosition[ServerFactory.QuoteComponent(31790)] = 131;
            lockPosition[ServerFactory.QuoteComponent(31755)] = 132;
            lockPosition[ServerFactory.QuoteComponent(32741)] = 133;
            lockPosition[ServerFactory.QuoteComponent(31775)] = 134;
            lockPosition[ServerFactory.QuoteComponent(32326)] = 135;
            lockPosition[ServerFactory.QuoteComponent(32917)] = 136;
            lockPosition[ServerFactory.QuoteComponent(32434)] = 137;
            lockPosition[ServerFactory.QuoteComponent(31855)] = 138;
            lockPosition[ServerFactory.QuoteComponent(32610)] = 139;
            // Second use of argument 31129, first seen at position 13. Because it comes later, its
            // value 140 is the one kept when both calls give the same string.
            lockPosition[ServerFactory.QuoteComponent(31129)] = 140;
            lockPosition[ServerFactory.QuoteComponent(32834)] = 141;
            lockPosition[ServerFactory.QuoteComponent(32283)] = 142;
            lockPosition[ServerFactory.QuoteComponent(32760)] = 143;
            lockPosition[ServerFactory.QuoteComponent(32677)] = 144;
            lockPosition[ServerFactory.QuoteComponent(32811)] = 145;
            lockPosition[ServerFactory.QuoteComponent(32890)] = 146;
            lockPosition[ServerFactory.QuoteComponent(32240)] = 147;
            lockPosition[ServerFactory.QuoteComponent(32631)] = 148;
            lockPosition[ServerFactory.QuoteComponent(32022)] = 149;
            lockPosition[ServerFactory.QuoteComponent(31993)] = 150;
            lockPosition[ServerFactory.QuoteComponent(32352)] = 151;
            lockPosition[ServerFactory.QuoteComponent(32587)] = 152;
            lockPosition[ServerFactory.QuoteComponent(32488)] = 153;
            lockPosition[ServerFactory.QuoteComponent(32135)] = 154;
            lockPosition[ServerFactory.QuoteComponent(32707)] = 155;
            lockPosition[ServerFactory.QuoteComponent(32662)] = 156;
            lockPosition[ServerFactory.QuoteComponent(32784)] = 157;
            lockPosition[ServerFactory.QuoteComponent(32204)] = 158;
            lockPosition[ServerFactory.QuoteComponent(32991)] = 159;
            lockPosition[ServerFactory.QuoteComponent(32936)] = 160;
            lockPosition[ServerFactory.QuoteComponent(32949)] = 161;
            lockPosition[ServerFactory.QuoteComponent(33015)] = 162;
            lockPosition[ServerFactory.QuoteComponent(32972)] = 163;
            lockPosition[ServerFactory.QuoteComponent(33004)] = 164;
            lockPosition[ServerFactory.QuoteComponent(32429)] = 165;
            lockPosition[ServerFactory.QuoteComponent(33028)] = 166;
            lockPosition[ServerFactory.QuoteComponent(33100)] = 167;
            lockPosition[ServerFactory.QuoteComponent(33045)] = 168;
            lockPosition[ServerFactory.QuoteComponent(33058)] = 169;
            lockPosition[ServerFactory.QuoteComponent(33081)] = 170;
            lockPosition[ServerFactory.QuoteComponent(33168)] = 171;
            lockPosition[ServerFactory.QuoteComponent(33113)] = 172;
            lockPosition[ServerFactory.QuoteComponent(33126)] = 173;
            lockPosition[ServerFactory.QuoteComponent(33149)] = 174;
            lockPosition[ServerFactory.QuoteComponent(32655)] = 175;
            lockPosition[ServerFactory.QuoteComponent(33181)] = 176;
            lockPosition[ServerFactory.QuoteComponent(33249)] = 177;
            lockPosition[ServerFactory.QuoteComponent(33194)] = 178;
            lockPosition[ServerFactory.QuoteComponent(33207)] = 179;
            lockPosition[ServerFactory.QuoteComponent(33262)] = 180;
            lockPosition[ServerFactory.QuoteComponent(33230)] = 181;
            lockPosition[ServerFactory.QuoteComponent(32873)] = 182;
            lockPosition[ServerFactory.QuoteComponent(32470)] = 183;
            lockPosition[ServerFactory.QuoteComponent(33343)] = 184;
            lockPosition[ServerFactory.QuoteComponent(33288)] = 185;
            lockPosition[ServerFactory.QuoteComponent(33301)] = 186;
            lockPosition[ServerFactory.QuoteComponent(33324)] = 187;
            lockPosition[ServerFactory.QuoteComponent(33356)] = 188;
            lockPosition[ServerFactory.QuoteComponent(32696)] = 189;
            lockPosition[ServerFactory.QuoteComponent(32566)] = 190;
            lockPosition[ServerFactory.QuoteComponent(33456)] = 191;
            lockPosition[ServerFactory.QuoteComponent(33401)] = 192;
            lockPosition[ServerFactory.QuoteComponent(33414)] = 193;
            lockPosition[ServerFactory.QuoteComponent(33480)] = 194;
            lockPosition[ServerFactory.QuoteComponent(33437)] = 195;
            lockPosition[ServerFactory.QuoteComponent(33469)] = 196;
            lockPosition[ServerFactory.QuoteComponent(32513)] = 197;
            lockPosition[ServerFactory.QuoteComponent(33493)] = 198;
            lockPosition[ServerFactory.QuoteComponent(33565)] = 199;
            lockPosition[ServerFactory.QuoteComponent(33510)] = 200;
            lockPosition[ServerFactory.QuoteComponent(33523)] = 201;
            lockPosition[ServerFactory.QuoteComponent(33546)] = 202;
            lockPosition[ServerFactory.QuoteComponent(33633)] = 203;
            lockPosition[ServerFactory.QuoteComponent(33578)] = 204;
            lockPosition[ServerFactory.QuoteComponent(33591)] = 205;
            lockPosition[ServerFactory.QuoteComponent(33614)] = 206;
            lockPosition[ServerFactory.QuoteComponent(32866)] = 207;
            lockPosition[ServerFactory.QuoteComponent(33646)] = 208;
            lockPosition[ServerFactory.QuoteComponent(33714)] = 209;
            lockPosition[ServerFactory.QuoteComponent(33659)] = 210;
            lockPosition[ServerFactory.QuoteComponent(33672)] = 211;
            lockPosition[ServerFactory.QuoteComponent(33727)] = 212;
            lockPosition[ServerFactory.QuoteComponent(33695)] = 213;
            lockPosition[ServerFactory.QuoteComponent(32728)] = 214;
            lockPosition[ServerFactory.QuoteComponent(32548)] = 215;
            lockPosition[ServerFactory.QuoteComponent(33808)] = 216;
            lockPosition[ServerFactory.QuoteComponent(33753)] = 217;
            lockPosition[ServerFactory.QuoteComponent(33766)] = 218;
            lockPosition[ServerFactory.QuoteComponent(33789)] = 219;
            lockPosition[ServerFactory.QuoteComponent(33821)] = 220;
            lockPosition[ServerFactory.QuoteComponent(32773)] = 221;
            // Final assignment, position 222, which no later line can overwrite. Counting the
            // reuses above (six extra for 32041 and one for 31129), the map holds at most 216
            // entries when equal arguments give equal strings. It holds fewer if distinct
            // arguments happen to return the same string. Its largest value is still 222, so the
            // entry count is not the largest value plus one, and the values are not contiguous.
            lockPosition[ServerFactory.QuoteComponent(33834)] = 222;
        }
    }
}
