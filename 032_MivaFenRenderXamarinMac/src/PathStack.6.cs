/*
 * Builds a shared lookup table from strings to small integers for PathStack. BuildMenu replaces
 * the static lastKeywords field with a new Dictionary<string, int> and then fills it one entry at
 * a time. Each entry pairs the string Assistant.DetachQueue returns for an integer argument with a
 * number that rises by one per line, from 0 to 222. Entries are written through the indexer, so a
 * key produced more than once keeps the number from its last assignment. Both the field and the
 * method are static, so every PathStack instance sees one table.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Mac
{
    internal partial class PathStack : TextFileEditor
    {
        /// <summary>
        /// Takes no input and returns nothing; its only effect is the new contents of lastKeywords.
        /// Being private and static, it can be called only from PathStack's own code. Each call
        /// discards the earlier table and repeats all 223 assignments from scratch, so calling it
        /// twice leaves the same mapping as calling it once, provided DetachQueue returns the same
        /// strings each time.
        /// </summary>
        private static void BuildMenu()
        {
            // The field is switched to the empty dictionary before any entry is added. If a
            // DetachQueue call throws partway, lastKeywords keeps only the entries written before
            // the failure, not the previous table. Built without a comparer, the dictionary
            // matches keys with default string equality, which is ordinal and case-sensitive.
            lastKeywords = new Dictionary<string, int>();
            // Every line uses the indexer, not Add: a new key is inserted, an existing key has its
            // value replaced, and a repeat raises no exception. A null key from DetachQueue would
            // make the indexer throw ArgumentNullException, ending the build at that line.
            lastKeywords[Assistant.DetachQueue(30922)] = 0;
            lastKeywords[Assistant.DetachQueue(30933)] = 1;
            // The argument 31129 is passed again for value 140 further down. If DetachQueue
            // returns equal strings for equal arguments, this key ends at 140, and no key is left
            // mapping to 13.
            lastKeywords[Assistant.DetachQueue(30946)] = 2;
            lastKeywords[Assistant.DetachQueue(30963)] = 3;
            lastKeywords[Assistant.DetachQueue(30984)] = 4;
            lastKeywords[Assistant.DetachQueue(30997)] = 5;
            lastKeywords[Assistant.DetachQueue(31012)] = 6;
            // Values follow line order, not the argument: this argument is out of step with its
            // neighbours, yet the entry still receives 7 because it is the eighth assignment.
            lastKeywords[Assistant.DetachQueue(31807)] = 7;
            lastKeywords[Assistant.DetachQueue(31052)] = 8;
            lastKeywords[Assistant.DetachQueue(31071)] = 9;
            lastKeywords[Assistant.DetachQueue(31092)] = 10;
            lastKeywords[Assistant.DetachQueue(31109)] = 11;
            lastKeywords[Assistant.DetachQueue(31118)] = 12;
            lastKeywords[Assistant.DetachQueue(31129)] = 13;
            lastKeywords[Assistant.DetachQueue(31142)] = 14;
            lastKeywords[Assistant.DetachQueue(31155)] = 15;
            lastKeywords[Assistant.DetachQueue(31166)] = 16;
            lastKeywords[Assistant.DetachQueue(31175)] = 17;
            lastKeywords[Assistant.DetachQueue(31182)] = 18;
            lastKeywords[Assistant.DetachQueue(31189)] = 19;
            lastKeywords[Assistant.DetachQueue(31200)] = 20;
            lastKeywords[Assistant.DetachQueue(31209)] = 21;
            lastKeywords[Assistant.DetachQueue(31218)] = 22;
            lastKeywords[Assistant.DetachQueue(31225)] = 23;
            lastKeywords[Assistant.DetachQueue(31236)] = 24;
            lastKeywords[Assistant.DetachQueue(31247)] = 25;
            lastKeywords[Assistant.DetachQueue(31256)] = 26;
            lastKeywords[Assistant.DetachQueue(31267)] = 27;
            lastKeywords[Assistant.DetachQueue(31286)] = 28;
            lastKeywords[Assistant.DetachQueue(31295)] = 29;
            lastKeywords[Assistant.DetachQueue(31306)] = 30;
            lastKeywords[Assistant.DetachQueue(31321)] = 31;
            lastKeywords[Assistant.DetachQueue(31338)] = 32;
            lastKeywords[Assistant.DetachQueue(31343)] = 33;
            lastKeywords[Assistant.DetachQueue(31346)] = 34;
            lastKeywords[Assistant.DetachQueue(31349)] = 35;
            lastKeywords[Assistant.DetachQueue(31352)] = 36;
            lastKeywords[Assistant.DetachQueue(31355)] = 37;
            lastKeywords[Assistant.DetachQueue(31358)] = 38;
            lastKeywords[Assistant.DetachQueue(31361)] = 39;
            // A small argument among the larger ones does not affect numbering; the key simply
            // receives 40, the next value in sequence.
            lastKeywords[Assistant.DetachQueue(166)] = 40;
            lastKeywords[Assistant.DetachQueue(31364)] = 41;
            lastKeywords[Assistant.DetachQueue(31367)] = 42;
            lastKeywords[Assistant.DetachQueue(31370)] = 43;
            lastKeywords[Assistant.DetachQueue(31373)] = 44;
            lastKeywords[Assistant.DetachQueue(31376)] = 45;
            lastKeywords[Assistant.DetachQueue(31379)] = 46;
            lastKeywords[Assistant.DetachQueue(31382)] = 47;
            lastKeywords[Assistant.DetachQueue(31385)] = 48;
            lastKeywords[Assistant.DetachQueue(31388)] = 49;
            lastKeywords[Assistant.DetachQueue(31391)] = 50;
            lastKeywords[Assistant.DetachQueue(31394)] = 51;
            lastKeywords[Assistant.DetachQueue(31397)] = 52;
            lastKeywords[Assistant.DetachQueue(31400)] = 53;
            lastKeywords[Assistant.DetachQueue(163)] = 54;
            lastKeywords[Assistant.DetachQueue(31403)] = 55;
            lastKeywords[Assistant.DetachQueue(31406)] = 56;
            lastKeywords[Assistant.DetachQueue(31409)] = 57;
            lastKeywords[Assistant.DetachQueue(31412)] = 58;
            lastKeywords[Assistant.DetachQueue(31415)] = 59;
            lastKeywords[Assistant.DetachQueue(31438)] = 60;
            lastKeywords[Assistant.DetachQueue(31457)] = 61;
            lastKeywords[Assistant.DetachQueue(31482)] = 62;
            lastKeywords[Assistant.DetachQueue(31505)] = 63;
            lastKeywords[Assistant.DetachQueue(32229)] = 64;
            lastKeywords[Assistant.DetachQueue(31545)] = 65;
            lastKeywords[Assistant.DetachQueue(31548)] = 66;
            lastKeywords[Assistant.DetachQueue(31551)] = 67;
            lastKeywords[Assistant.DetachQueue(31554)] = 68;
            lastKeywords[Assistant.DetachQueue(31557)] = 69;
            lastKeywords[Assistant.DetachQueue(31560)] = 70;
            lastKeywords[Assistant.DetachQueue(31563)] = 71;
            lastKeywords[Assistant.DetachQueue(31566)] = 72;
            lastKeywords[Assistant.DetachQueue(31569)] = 73;
            lastKeywords[Assistant.DetachQueue(31572)] = 74;
            lastKeywords[Assistant.DetachQueue(31575)] = 75;
            lastKeywords[Assistant.DetachQueue(31578)] = 76;
            lastKeywords[Assistant.DetachQueue(31581)] = 77;
            lastKeywords[Assistant.DetachQueue(31584)] = 78;
            lastKeywords[Assistant.DetachQueue(31587)] = 79;
            lastKeywords[Assistant.DetachQueue(31590)] = 80;
            lastKeywords[Assistant.DetachQueue(31593)] = 81;
            lastKeywords[Assistant.DetachQueue(31596)] = 82;
            lastKeywords[Assistant.DetachQueue(31599)] = 83;
            lastKeywords[Assistant.DetachQueue(31602)] = 84;
            lastKeywords[Assistant.DetachQueue(31605)] = 85;
            lastKeywords[Assistant.DetachQueue(31608)] = 86;
            lastKeywords[Assistant.DetachQueue(31611)] = 87;
            lastKeywords[Assistant.DetachQueue(31614)] = 88;
            lastKeywords[Assistant.DetachQueue(31617)] = 89;
            lastKeywords[Assistant.DetachQueue(31620)] = 90;
            lastKeywords[Assistant.DetachQueue(31623)] = 91;
            lastKeywords[Assistant.DetachQueue(31642)] = 92;
            lastKeywords[Assistant.DetachQueue(31649)] = 93;
            lastKeywords[Assistant.DetachQueue(31670)] = 94;
            // The argument 32041 recurs for values 95, 97, 109, 111, 112, 117 and 125. Traced
            // through the indexer with identical strings, the key is inserted with 95 and then
            // overwritten with 97, 109, 111, 112, 117 and finally 125. A lookup therefore returns
            // 125, and none of the six earlier numbers can be reached through this table.
            lastKeywords[Assistant.DetachQueue(32041)] = 95;
            // Value 96 sits between two uses of the same argument, but their overwrites leave it
            // alone as long as its own key is distinct.
            lastKeywords[Assistant.DetachQueue(38015)] = 96;
            lastKeywords[Assistant.DetachQueue(32041)] = 97;
            lastKeywords[Assistant.DetachQueue(32054)] = 98;
            // Values are literals, so inserting or removing a line here does not renumber the
            // others. A new entry needs its own number, and reusing a number already present makes
            // two keys share it.
            lastKeywords[Assistant.DetachQueue(31762)] = 99;
            lastKeywords[Assistant.DetachQueue(32083)] = 100;
            lastKeywords[Assistant.DetachQueue(32164)] = 101;
            lastKeywords[Assistant.DetachQueue(31961)] = 102;
            lastKeywords[Assistant.DetachQueue(31974)] = 103;
            lastKeywords[Assistant.DetachQueue(32251)] = 104;
            lastKeywords[Assistant.DetachQueue(32181)] = 105;
            lastKeywords[Assistant.DetachQueue(33275)] = 106;
            lastKeywords[Assistant.DetachQueue(31882)] = 107;
            lastKeywords[Assistant.DetachQueue(32483)] = 108;
            lastKeywords[Assistant.DetachQueue(32041)] = 109;
            lastKeywords[Assistant.DetachQueue(33388)] = 110;
            // The uses for 111 and 112 are consecutive, so with equal strings the second replaces
            // the first at once.
            lastKeywords[Assistant.DetachQueue(32041)] = 111;
            lastKeywords[Assistant.DetachQueue(32041)] = 112;
            lastKeywords[Assistant.DetachQueue(31526)] = 113;
            lastKeywords[Assistant.DetachQueue(31031)] = 114;
            lastKeywords[Assistant.DetachQueue(31830)] = 115;
            lastKeywords[Assistant.DetachQueue(32108)] = 116;
            // Value 117 is overwritten in turn by the assignment for 125, so it too does not
            // survive in the finished table.
            lastKeywords[Assistant.DetachQueue(32041)] = 117;
            lastKeywords[Assistant.DetachQueue(31948)] = 118;
            lastKeywords[Assistant.DetachQueue(32416)] = 119;
            lastKeywords[Assistant.DetachQueue(32272)] = 120;
            lastKeywords[Assistant.DetachQueue(32636)] = 121;
            lastKeywords[Assistant.DetachQueue(33740)] = 122;
            lastKeywords[Assistant.DetachQueue(31909)] = 123;
            lastKeywords[Assistant.DetachQueue(32561)] = 124;
            // This is the last repeat of 32041; from here on, that key's final value is fixed at
            // 125.
            lastKeywords[Assistant.DetachQueue(32041)] = 125;
            lastKeywords[Assistant.DetachQueue(33853)] = 126;
            lastKeywords[Assistant.DetachQueue(33369)] = 127;
            lastKeywords[Assistant.DetachQueue(31691)] = 128;
            lastKeywords[Assistant.DetachQueue(31712)] = 129;
            lastKeywords[Assistant.DetachQueue(31721)] = 130;
            lastKeywords[Assistant.DetachQueue(31790)] = 131;
            lastKeywords[Assistant.DetachQueue(31755)] = 132;
            lastKeywords[Assistant.DetachQueue(32741)] = 133;
            lastKeywords[Assistant.DetachQueue(31775)] = 134;
            lastKeywords[Assistant.DetachQueue(32326)] = 135;
            lastKeywords[Assistant.DetachQueue(32917)] = 136;
            lastKeywords[Assistant.DetachQueue(32434)] = 137;
            lastKeywords[Assistant.DetachQueue(31855)] = 138;
            lastKeywords[Assistant.DetachQueue(32610)] = 139;
            // This is the second use of 31129, which replaces the 13 stored near the top with 140.
            lastKeywords[Assistant.DetachQueue(31129)] = 140;
            lastKeywords[Assistant.DetachQueue(32834)] = 141;
            lastKeywords[Assistant.DetachQueue(32283)] = 142;
            lastKeywords[Assistant.DetachQueue(32760)] = 143;
            lastKeywords[Assistant.DetachQueue(32677)] = 144;
            lastKeywords[Assistant.DetachQueue(32811)] = 145;
            lastKeywords[Assistant.DetachQueue(32890)] = 146;
            lastKeywords[Assistant.DetachQueue(32240)] = 147;
            lastKeywords[Assistant.DetachQueue(32631)] = 148;
            lastKeywords[Assistant.DetachQueue(32022)] = 149;
            lastKeywords[Assistant.DetachQueue(31993)] = 150;
            lastKeywords[Assistant.DetachQueue(32352)] = 151;
            lastKeywords[Assistant.DetachQueue(32587)] = 152;
            lastKeywords[Assistant.DetachQueue(32488)] = 153;
            lastKeywords[Assistant.DetachQueue(32135)] = 154;
            lastKeywords[Assistant.DetachQueue(32707)] = 155;
            lastKeywords[Assistant.DetachQueue(32662)] = 156;
            lastKeywords[Assistant.DetachQueue(32784)] = 157;
            lastKeywords[Assistant.DetachQueue(32204)] = 158;
            lastKeywords[Assistant.DetachQueue(32991)] = 159;
            lastKeywords[Assistant.DetachQueue(32936)] = 160;
            lastKeywords[Assistant.DetachQueue(32949)] = 161;
            lastKeywords[Assistant.DetachQueue(33015)] = 162;
            lastKeywords[Assistant.DetachQueue(32972)] = 163;
            lastKeywords[Assistant.DetachQueue(33004)] = 164;
            lastKeywords[Assistant.DetachQueue(32429)] = 165;
            lastKeywords[Assistant.DetachQueue(33028)] = 166;
            lastKeywords[Assistant.DetachQueue(33100)] = 167;
            lastKeywords[Assistant.DetachQueue(33045)] = 168;
            lastKeywords[Assistant.DetachQueue(33058)] = 169;
            lastKeywords[Assistant.DetachQueue(33081)] = 170;
            lastKeywords[Assistant.DetachQueue(33168)] = 171;
            lastKeywords[Assistant.DetachQueue(33113)] = 172;
            lastKeywords[Assistant.DetachQueue(33126)] = 173;
            lastKeywords[Assistant.DetachQueue(33149)] = 174;
            lastKeywords[Assistant.DetachQueue(32655)] = 175;
            lastKeywords[Assistant.DetachQueue(33181)] = 176;
            lastKeywords[Assistant.DetachQueue(33249)] = 177;
            lastKeywords[Assistant.DetachQueue(33194)] = 178;
            lastKeywords[Assistant.DetachQueue(33207)] = 179;
            lastKeywords[Assistant.DetachQueue(33262)] = 180;
            lastKeywords[Assistant.DetachQueue(33230)] = 181;
            lastKeywords[Assistant.DetachQueue(32873)] = 182;
            lastKeywords[Assistant.DetachQueue(32470)] = 183;
            lastKeywords[Assistant.DetachQueue(33343)] = 184;
            lastKeywords[Assistant.DetachQueue(33288)] = 185;
            lastKeywords[Assistant.DetachQueue(33301)] = 186;
            lastKeywords[Assistant.DetachQueue(33324)] = 187;
            lastKeywords[Assistant.DetachQueue(33356)] = 188;
            lastKeywords[Assistant.DetachQueue(32696)] = 189;
            lastKeywords[Assistant.DetachQueue(32566)] = 190;
            lastKeywords[Assistant.DetachQueue(33456)] = 191;
            lastKeywords[Assistant.DetachQueue(33401)] = 192;
            lastKeywords[Assistant.DetachQueue(33414)] = 193;
            lastKeywords[Assistant.DetachQueue(33480)] = 194;
            lastKeywords[Assistant.DetachQueue(33437)] = 195;
            lastKeywords[Assistant.DetachQueue(33469)] = 196;
            lastKeywords[Assistant.DetachQueue(32513)] = 197;
            lastKeywords[Assistant.DetachQueue(33493)] = 198;
            lastKeywords[Assistant.DetachQueue(33565)] = 199;
            lastKeywords[Assistant.DetachQueue(33510)] = 200;
            lastKeywords[Assistant.DetachQueue(33523)] = 201;
            lastKeywords[Assistant.DetachQueue(33546)] = 202;
            lastKeywords[Assistant.DetachQueue(33633)] = 203;
            lastKeywords[Assistant.DetachQueue(33578)] = 204;
            lastKeywords[Assistant.DetachQueue(33591)] = 205;
            lastKeywords[Assistant.DetachQueue(33614)] = 206;
            lastKeywords[Assistant.DetachQueue(32866)] = 207;
            lastKeywords[Assistant.DetachQueue(33646)] = 208;
            lastKeywords[Assistant.DetachQueue(33714)] = 209;
            lastKeywords[Assistant.DetachQueue(33659)] = 210;
            lastKeywords[Assistant.DetachQueue(33672)] = 211;
            lastKeywords[Assistant.DetachQueue(33727)] = 212;
            lastKeywords[Assistant.DetachQueue(33695)] = 213;
            lastKeywords[Assistant.DetachQueue(32728)] = 214;
            lastKeywords[Assistant.DetachQueue(32548)] = 215;
            lastKeywords[Assistant.DetachQueue(33808)] = 216;
            lastKeywords[Assistant.DetachQueue(33753)] = 217;
            lastKeywords[Assistant.DetachQueue(33766)] = 218;
            lastKeywords[Assistant.DetachQueue(33789)] = 219;
            lastKeywords[Assistant.DetachQueue(33821)] = 220;
            lastKeywords[Assistant.DetachQueue(32773)] = 221;
            // This is the final assignment, so every stored value lies between 0 and 222. There
            // are fewer than 223 keys whenever any two calls return equal strings.
            lastKeywords[Assistant.DetachQueue(33834)] = 222;

        }
    }
}
