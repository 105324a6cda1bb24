/*
 * Builds a lookup table that turns strings into small integer codes. The static method fills the
 * static field rootWindow with a dictionary. Each key comes from ServerFactory.QuoteComponent
 * called with a fixed integer, and each value is an integer literal from 0 to 222. Nothing here
 * reads the table, so other members of MenuTree can only query it after ProcessDevice has run.
 * Entries are written through the indexer, so a later line for the same key replaces an earlier
 * one, and the order of the lines is part of the result.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.iOS
{
    internal partial class MenuTree : ImageProvider
    {
        /// <summary>
        /// Takes no input and returns nothing; its only effect is replacing rootWindow. A second
        /// call builds and stores a fresh dictionary with the same contents. Any caller that kept
        /// the earlier instance goes on reading that old object rather than the new one. Each call
        /// also invokes QuoteComponent once per line, 223 times in all, so that method's cost is
        /// paid again on every call.
        /// </summary>
        private static void ProcessDevice()
        {
            // A new dictionary is created rather than clearing the existing one, so entries from
            // an earlier table never carry over into this one. The default string comparer is
            // ordinal and case-sensitive. A lookup therefore only hits when the caller's string
            // matches a QuoteComponent result exactly, character for character.
            rootWindow = new Dictionary<string, int>();
            // Each line stores its code through the indexer setter, not Add. Add would throw
            // ArgumentException on a repeated key, while the setter silently replaces the stored
            // value, so the repeated arguments further down run without failing. A null key from
            // QuoteComponent would make the setter throw ArgumentNullException. Because the field
            // was already assigned above, rootWindow would then be left holding a partly filled
            // table.
            rootWindow[ServerFactory.QuoteComponent(30922)] = 0;
            // The values are literals that count up by one per line, but nothing ties them to
            // position. Adding an entry means choosing an unused number by hand, and reusing a
            // number gives two keys the same code.
            rootWindow[ServerFactory.QuoteComponent(30933)] = 1;
            // The argument 31129 is passed again on the line that stores 140. If QuoteComponent
            // returns the same string for the same argument, that later write replaces this 13.
            // The key then ends up mapped to 140, and no key maps to 13, since this is the only
            // line that stores it.
            rootWindow[ServerFactory.QuoteComponent(30946)] = 2;
            rootWindow[ServerFactory.QuoteComponent(30963)] = 3;
            rootWindow[ServerFactory.QuoteComponent(30984)] = 4;
            rootWindow[ServerFactory.QuoteComponent(30997)] = 5;
            rootWindow[ServerFactory.QuoteComponent(31012)] = 6;
            rootWindow[ServerFactory.QuoteComponent(31807)] = 7;
            rootWindow[ServerFactory.QuoteComponent(31052)] = 8;
            rootWindow[ServerFactory.QuoteComponent(31071)] = 9;
            rootWindow[ServerFactory.QuoteComponent(31092)] = 10;
            rootWindow[ServerFactory.QuoteComponent(31109)] = 11;
            rootWindow[ServerFactory.QuoteComponent(31118)] = 12;
            rootWindow[ServerFactory.QuoteComponent(31129)] = 13;
            rootWindow[ServerFactory.QuoteComponent(31142)] = 14;
            rootWindow[ServerFactory.QuoteComponent(31155)] = 15;
            rootWindow[ServerFactory.QuoteComponent(31166)] = 16;
            rootWindow[ServerFactory.QuoteComponent(31175)] = 17;
            rootWindow[ServerFactory.QuoteComponent(31182)] = 18;
            rootWindow[ServerFactory.QuoteComponent(31189)] = 19;
            rootWindow[ServerFactory.QuoteComponent(31200)] = 20;
            rootWindow[ServerFactory.QuoteComponent(31209)] = 21;
            rootWindow[ServerFactory.QuoteComponent(31218)] = 22;
            rootWindow[ServerFactory.QuoteComponent(31225)] = 23;
            rootWindow[ServerFactory.QuoteComponent(31236)] = 24;
            rootWindow[ServerFactory.QuoteComponent(31247)] = 25;
            rootWindow[ServerFactory.QuoteComponent(31256)] = 26;
            rootWindow[ServerFactory.QuoteComponent(31267)] = 27;
            rootWindow[ServerFactory.QuoteComponent(31286)] = 28;
            rootWindow[ServerFactory.QuoteComponent(31295)] = 29;
            rootWindow[ServerFactory.QuoteComponent(31306)] = 30;
            rootWindow[ServerFactory.QuoteComponent(31321)] = 31;
            rootWindow[ServerFactory.QuoteComponent(31338)] = 32;
            rootWindow[ServerFactory.QuoteComponent(31343)] = 33;
            rootWindow[ServerFactory.QuoteComponent(31346)] = 34;
            rootWindow[ServerFactory.QuoteComponent(31349)] = 35;
            rootWindow[ServerFactory.QuoteComponent(31352)] = 36;
            rootWindow[ServerFactory.QuoteComponent(31355)] = 37;
            rootWindow[ServerFactory.QuoteComponent(31358)] = 38;
            rootWindow[ServerFactory.QuoteComponent(31361)] = 39;
            // The arguments do not rise in step with the values and are not sorted. Each key's
            // code comes only from the literal on its own line, never from the argument, so this
            // small argument still gets 40 purely from what is written here.
            rootWindow[ServerFactory.QuoteComponent(166)] = 40;
            rootWindow[ServerFactory.QuoteComponent(31364)] = 41;
            rootWindow[ServerFactory.QuoteComponent(31367)] = 42;
            rootWindow[ServerFactory.QuoteComponent(31370)] = 43;
            rootWindow[ServerFactory.QuoteComponent(31373)] = 44;
            rootWindow[ServerFactory.QuoteComponent(31376)] = 45;
            rootWindow[ServerFactory.QuoteComponent(31379)] = 46;
            rootWindow[ServerFactory.QuoteComponent(31382)] = 47;
            rootWindow[ServerFactory.QuoteComponent(31385)] = 48;
            rootWindow[ServerFactory.QuoteComponent(31388)] = 49;
            rootWindow[ServerFactory.QuoteComponent(31391)] = 50;
            rootWindow[ServerFactory.QuoteComponent(31394)] = 51;
            rootWindow[ServerFactory.QuoteComponent(31397)] = 52;
            rootWindow[ServerFactory.QuoteComponent(31400)] = 53;
            rootWindow[ServerFactory.QuoteComponent(163)] = 54;
            rootWindow[ServerFactory.QuoteComponent(31403)] = 55;
            rootWindow[ServerFactory.QuoteComponent(31406)] = 56;
            rootWindow[ServerFactory.QuoteComponent(31409)] = 57;
            rootWindow[ServerFactory.QuoteComponent(31412)] = 58;
            rootWindow[ServerFactory.QuoteComponent(31415)] = 59;
            rootWindow[ServerFactory.QuoteComponent(31438)] = 60;
            rootWindow[ServerFactory.QuoteComponent(31457)] = 61;
            rootWindow[ServerFactory.QuoteComponent(31482)] = 62;
            rootWindow[ServerFactory.QuoteComponent(31505)] = 63;
            rootWindow[ServerFactory.QuoteComponent(32229)] = 64;
            rootWindow[ServerFactory.QuoteComponent(31545)] = 65;
            rootWindow[ServerFactory.QuoteComponent(31548)] = 66;
            rootWindow[ServerFactory.QuoteComponent(31551)] = 67;
            rootWindow[ServerFactory.QuoteComponent(31554)] = 68;
            rootWindow[ServerFactory.QuoteComponent(31557)] = 69;
            rootWindow[ServerFactory.QuoteComponent(31560)] = 70;
            rootWindow[ServerFactory.QuoteComponent(31563)] = 71;
            rootWindow[ServerFactory.QuoteComponent(31566)] = 72;
            rootWindow[ServerFactory.QuoteComponent(31569)] = 73;
            rootWindow[ServerFactory.QuoteComponent(31572)] = 74;
            rootWindow[ServerFactory.QuoteComponent(31575)] = 75;
            rootWindow[ServerFactory.QuoteComponent(31578)] = 76;
            rootWindow[ServerFactory.QuoteComponent(31581)] = 77;
            rootWindow[ServerFactory.QuoteComponent(31584)] = 78;
            rootWindow[ServerFactory.QuoteComponent(31587)] = 79;
            rootWindow[ServerFactory.QuoteComponent(31590)] = 80;
            rootWindow[ServerFactory.QuoteComponent(31593)] = 81;
            rootWindow[ServerFactory.QuoteComponent(31596)] = 82;
            rootWindow[ServerFactory.QuoteComponent(31599)] = 83;
            rootWindow[ServerFactory.QuoteComponent(31602)] = 84;
            rootWindow[ServerFactory.QuoteComponent(31605)] = 85;
            rootWindow[ServerFactory.QuoteComponent(31608)] = 86;
            rootWindow[ServerFactory.QuoteComponent(31611)] = 87;
            rootWindow[ServerFactory.QuoteComponent(31614)] = 88;
            rootWindow[ServerFactory.QuoteComponent(31617)] = 89;
            rootWindow[ServerFactory.QuoteComponent(31620)] = 90;
            rootWindow[ServerFactory.QuoteComponent(31623)] = 91;
            rootWindow[ServerFactory.QuoteComponent(31642)] = 92;
            rootWindow[ServerFactory.QuoteComponent(31649)] = 93;
            rootWindow[ServerFactory.QuoteComponent(31670)] = 94;
            // The argument 32041 is passed here and again for the values 97, 109, 111, 112, 117
            // and 125. If QuoteComponent repeats its result for one argument, each of these writes
            // replaces the previous one, and the key is left mapped to 125, the last of them. The
            // values 95, 97, 109, 111, 112 and 117 then belong to no key. Moving, removing or
            // inserting any of these lines changes which value survives.
            rootWindow[ServerFactory.QuoteComponent(32041)] = 95;
            // The value 96 sits between two writes of the argument 32041 but uses a different
            // argument. It is therefore not replaced by the writes around it.
            rootWindow[ServerFactory.QuoteComponent(38015)] = 96;
            rootWindow[ServerFactory.QuoteComponent(32041)] = 97;
            rootWindow[ServerFactory.QuoteComponent(32054)] = 98;
            rootWindow[ServerFactory.QuoteComponent(31762)] = 99;
            rootWindow[ServerFactory.QuoteComponent(32083)] = 100;
            rootWindow[ServerFactory.QuoteComponent(32164)] = 101;
            rootWindow[ServerFactory.QuoteComponent(31961)] = 102;
            rootWindow[ServerFactory.QuoteComponent(31974)] = 103;
            rootWindow[ServerFactory.QuoteComponent(32251)] = 104;
            rootWindow[ServerFactory.QuoteComponent(32181)] = 105;
            rootWindow[ServerFactory.QuoteComponent(33275)] = 106;
            rootWindow[ServerFactory.QuoteComponent(31882)] = 107;
            rootWindow[ServerFactory.QuoteComponent(32483)] = 108;
            rootWindow[ServerFactory.QuoteComponent(32041)] = 109;
            rootWindow[ServerFactory.QuoteComponent(33388)] = 110;
            rootWindow[ServerFactory.QuoteComponent(32041)] = 111;
            rootWindow[ServerFactory.QuoteComponent(32041)] = 112;
            rootWindow[ServerFactory.QuoteComponent(31526)] = 113;
            rootWindow[ServerFactory.QuoteComponent(31031)] = 114;
            rootWindow[ServerFactory.QuoteComponent(31830)] = 115;
            rootWindow[ServerFactory.QuoteComponent(32108)] = 116;
            rootWindow[ServerFactory.QuoteComponent(32041)] = 117;
            rootWindow[ServerFactory.QuoteComponent(31948)] = 118;
            rootWindow[ServerFactory.QuoteComponent(32416)] = 119;
            rootWindow[ServerFactory.QuoteComponent(32272)] = 120;
            rootWindow[ServerFactory.QuoteComponent(32636)] = 121;
            rootWindow[ServerFactory.QuoteComponent(33740)] = 122;
            rootWindow[ServerFactory.QuoteComponent(31909)] = 123;
            rootWindow[ServerFactory.QuoteComponent(32561)] = 124;
            // This is the final line that passes 32041, so under the same condition 125 is the
            // code that key keeps after the method returns.
            rootWindow[ServerFactory.QuoteComponent(32041)] = 125;
            rootWindow[ServerFactory.QuoteComponent(33853)] = 126;
            rootWindow[ServerFactory.QuoteComponent(33369)] = 127;
            rootWindow[ServerFactory.QuoteComponent(31691)] = 128;
            rootWindow[ServerFactory.QuoteComponent(31712)] = 129;
            rootWindow[ServerFactory.QuoteComponent(31721)] = 130;
            rootWindow[ServerFactory.QuoteComponent(31790)] = 131;
            rootWindow[ServerFactory.QuoteComponent(31755)] = 132;
            rootWindow[ServerFactory.QuoteComponent(32741)] = 133;
            rootWindow[ServerFactory.QuoteComponent(31775)] = 134;
            rootWindow[ServerFactory.QuoteComponent(32326)] = 135;
            rootWindow[ServerFactory.QuoteComponent(32917)] = 136;
            rootWindow[ServerFactory.QuoteComponent(32434)] = 137;
            rootWindow[ServerFactory.QuoteComponent(31855)] = 138;
            rootWindow[ServerFactory.QuoteComponent(32610)] = 139;
            // This repeats the argument from the line that stores 13. Being later, it is the write
            // that remains, so looking that string up afterwards yields 140.
            rootWindow[ServerFactory.QuoteComponent(31129)] = 140;
            rootWindow[ServerFactory.QuoteComponent(32834)] = 141;
            rootWindow[ServerFactory.QuoteComponent(32283)] = 142;
            rootWindow[ServerFactory.QuoteComponent(32760)] = 143;
            rootWindow[ServerFactory.QuoteComponent(32677)] = 144;
            rootWindow[ServerFactory.QuoteComponent(32811)] = 145;
            rootWindow[ServerFactory.QuoteComponent(32890)] = 146;
            rootWindow[ServerFactory.QuoteComponent(32240)] = 147;
            rootWindow[ServerFactory.QuoteComponent(32631)] = 148;
            rootWindow[ServerFactory.QuoteComponent(32022)] = 149;
            rootWindow[ServerFactory.QuoteComponent(31993)] = 150;
            rootWindow[ServerFactory.QuoteComponent(32352)] = 151;
            rootWindow[ServerFactory.QuoteComponent(32587)] = 152;
            rootWindow[ServerFactory.QuoteComponent(32488)] = 153;
            rootWindow[ServerFactory.QuoteComponent(32135)] = 154;
            rootWindow[ServerFactory.QuoteComponent(32707)] = 155;
            rootWindow[ServerFactory.QuoteComponent(32662)] = 156;
            rootWindow[ServerFactory.QuoteComponent(32784)] = 157;
            rootWindow[ServerFactory.QuoteComponent(32204)] = 158;
            rootWindow[ServerFactory.QuoteComponent(32991)] = 159;
            rootWindow[ServerFactory.QuoteComponent(32936)] = 160;
            rootWindow[ServerFactory.QuoteComponent(32949)] = 161;
            rootWindow[ServerFactory.QuoteComponent(33015)] = 162;
            rootWindow[ServerFactory.QuoteComponent(32972)] = 163;
            rootWindow[ServerFactory.QuoteComponent(33004)] = 164;
            rootWindow[ServerFactory.QuoteComponent(32429)] = 165;
            rootWindow[ServerFactory.QuoteComponent(33028)] = 166;
            rootWindow[ServerFactory.QuoteComponent(33100)] = 167;
            rootWindow[ServerFactory.QuoteComponent(33045)] = 168;
            rootWindow[ServerFactory.QuoteComponent(33058)] = 169;
            rootWindow[ServerFactory.QuoteComponent(33081)] = 170;
            rootWindow[ServerFactory.QuoteComponent(33168)] = 171;
            rootWindow[ServerFactory.QuoteComponent(33113)] = 172;
            rootWindow[ServerFactory.QuoteComponent(33126)] = 173;
            rootWindow[ServerFactory.QuoteComponent(33149)] = 174;
            rootWindow[ServerFactory.QuoteComponent(32655)] = 175;
            rootWindow[ServerFactory.QuoteComponent(33181)] = 176;
            rootWindow[ServerFactory.QuoteComponent(33249)] = 177;
            rootWindow[ServerFactory.QuoteComponent(33194)] = 178;
            rootWindow[ServerFactory.QuoteComponent(33207)] = 179;
            rootWindow[ServerFactory.QuoteComponent(33262)] = 180;
            rootWindow[ServerFactory.QuoteComponent(33230)] = 181;
            rootWindow[ServerFactory.QuoteComponent(32873)] = 182;
            rootWindow[ServerFactory.QuoteComponent(32470)] = 183;
            rootWindow[ServerFactory.QuoteComponent(33343)] = 184;
            rootWindow[ServerFactory.QuoteComponent(33288)] = 185;
            rootWindow[ServerFactory.QuoteComponent(33301)] = 186;
            rootWindow[ServerFactory.QuoteComponent(33324)] = 187;
            rootWindow[ServerFactory.QuoteComponent(33356)] = 188;
            rootWindow[ServerFactory.QuoteComponent(32696)] = 189;
            rootWindow[ServerFactory.QuoteComponent(32566)] = 190;
            rootWindow[ServerFactory.QuoteComponent(33456)] = 191;
            rootWindow[ServerFactory.QuoteComponent(33401)] = 192;
            rootWindow[ServerFactory.QuoteComponent(33414)] = 193;
            rootWindow[ServerFactory.QuoteComponent(33480)] = 194;
            rootWindow[ServerFactory.QuoteComponent(33437)] = 195;
            rootWindow[ServerFactory.QuoteComponent(33469)] = 196;
            rootWindow[ServerFactory.QuoteComponent(32513)] = 197;
            rootWindow[ServerFactory.QuoteComponent(33493)] = 198;
            rootWindow[ServerFactory.QuoteComponent(33565)] = 199;
            rootWindow[ServerFactory.QuoteComponent(33510)] = 200;
            rootWindow[ServerFactory.QuoteComponent(33523)] = 201;
            rootWindow[ServerFactory.QuoteComponent(33546)] = 202;
            rootWindow[ServerFactory.QuoteComponent(33633)] = 203;
            rootWindow[ServerFactory.QuoteComponent(33578)] = 204;
            rootWindow[ServerFactory.QuoteComponent(33591)] = 205;
            rootWindow[ServerFactory.QuoteComponent(33614)] = 206;
            rootWindow[ServerFactory.QuoteComponent(32866)] = 207;
            rootWindow[ServerFactory.QuoteComponent(33646)] = 208;
            rootWindow[ServerFactory.QuoteComponent(33714)] = 209;
            rootWindow[ServerFactory.QuoteComponent(33659)] = 210;
            rootWindow[ServerFactory.QuoteComponent(33672)] = 211;
            rootWindow[ServerFactory.QuoteComponent(33727)] = 212;
            rootWindow[ServerFactory.QuoteComponent(33695)] = 213;
            rootWindow[ServerFactory.QuoteComponent(32728)] = 214;
            rootWindow[ServerFactory.QuoteComponent(32548)] = 215;
            rootWindow[ServerFactory.QuoteComponent(33808)] = 216;
            rootWindow[ServerFactory.QuoteComponent(33753)] = 217;
            rootWindow[ServerFactory.QuoteComponent(33766)] = 218;
            rootWindow[ServerFactory.QuoteComponent(33789)] = 219;
            rootWindow[ServerFactory.QuoteComponent(33821)] = 220;
            rootWindow[ServerFactory.QuoteComponent(32773)] = 221;
            // The last entry takes 222, the highest code written. The table holds at most 223
            // keys, and fewer when repeated arguments collapse onto one key. Count therefore
            // cannot stand in for the highest code plus one, and a loop from 0 to Count will miss
            // some codes.
            rootWindow[ServerFactory.QuoteComponent(33834)] = 222;
        }
    }
}
