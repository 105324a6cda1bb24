using System.Collections.Generic;
using System.Collections.Concurrent;


namespace MivaFen.Render.Xamarin.iOS
{
    internal partial class MenuTree
        : MivaFen.Render.Xamarin.iOS.ImageProvider
    {
        /// <summary>
        /// Rebuilds the static name-to-index table from scratch. Each key is the string that
        /// ServerFactory.QuoteComponent returns for a numeric id, and each value is the next index
        /// from 0 through 222, in the order written. Lookups depend on the final contents after
        /// every assignment has run, not on the order of the lines.
        /// </summary>
        private static void InsertSelection()
        {
            // A fresh Dictionary is built on every call and assigned to the static field, so any
            // entries added to an earlier table are dropped. The fill then goes through the
            // indexer rather than Add, so a repeated key overwrites the previous value instead of
            // throwing.
            categorySet = new Dictionary<string, int>();
            categorySet[ServerFactory.QuoteComponent(30922)] = 0;
            categorySet[ServerFactory.QuoteComponent(30933)] = 1;
            categorySet[ServerFactory.QuoteComponent(30946)] = 2;
            categorySet[ServerFactory.QuoteComponent(30963)] = 3;
            categorySet[ServerFactory.QuoteComponent(30984)] = 4;
            categorySet[ServerFactory.QuoteComponent(30997)] = 5;
            categorySet[ServerFactory.QuoteComponent(31012)] = 6;
            categorySet[ServerFactory.QuoteComponent(31807)] = 7;
            categorySet[ServerFactory.QuoteComponent(31052)] = 8;
            categorySet[ServerFactory.QuoteComponent(31071)] = 9;
            categorySet[ServerFactory.QuoteComponent(31092)] = 10;
            categorySet[ServerFactory.QuoteComponent(31109)] = 11;
            categorySet[ServerFactory.QuoteComponent(31118)] = 12;
            // The id 31129 is used again for index 140 further down. Because that later write
            // overwrites this one, a lookup of this key returns 140, and index 13 cannot be
            // reached by name.
            categorySet[ServerFactory.QuoteComponent(31129)] = 13;
            categorySet[ServerFactory.QuoteComponent(31142)] = 14;
            categorySet[ServerFactory.QuoteComponent(31155)] = 15;
            categorySet[ServerFactory.QuoteComponent(31166)] = 16;
            categorySet[ServerFactory.QuoteComponent(31175)] = 17;
            categorySet[ServerFactory.QuoteComponent(31182)] = 18;
            categorySet[ServerFactory.QuoteComponent(31189)] = 19;
            categorySet[ServerFactory.QuoteComponent(31200)] = 20;
            categorySet[ServerFactory.QuoteComponent(31209)] = 21;
            categorySet[ServerFactory.QuoteComponent(31218)] = 22;
            categorySet[ServerFactory.QuoteComponent(31225)] = 23;
            categorySet[ServerFactory.QuoteComponent(31236)] = 24;
            categorySet[ServerFactory.QuoteComponent(31247)] = 25;
            categorySet[ServerFactory.QuoteComponent(31256)] = 26;
            categorySet[ServerFactory.QuoteComponent(31267)] = 27;
            categorySet[ServerFactory.QuoteComponent(31286)] = 28;
            categorySet[ServerFactory.QuoteComponent(31295)] = 29;
            categorySet[ServerFactory.QuoteComponent(31306)] = 30;
            categorySet[ServerFactory.QuoteComponent(31321)] = 31;
            categorySet[ServerFactory.QuoteComponent(31338)] = 32;
            categorySet[ServerFactory.QuoteComponent(31343)] = 33;
            categorySet[ServerFactory.QuoteComponent(31346)] = 34;
            categorySet[ServerFactory.QuoteComponent(31349)] = 35;
            categorySet[ServerFactory.QuoteComponent(31352)] = 36;
            categorySet[ServerFactory.QuoteComponent(31355)] = 37;
            categorySet[ServerFactory.QuoteComponent(31358)] = 38;
            categorySet[ServerFactory.QuoteComponent(31361)] = 39;
            // The id 166 lies far outside the 30922–33853 range used by most entries, and so does
            // 163 at index 54. A different id still produces a separate key here, as long as
            // QuoteComponent returns a different string for it.
            categorySet[ServerFactory.QuoteComponent(166)] = 40;
            categorySet[ServerFactory.QuoteComponent(31364)] = 41;
            categorySet[ServerFactory.QuoteComponent(31367)] = 42;
            categorySet[ServerFactory.QuoteComponent(31370)] = 43;
            categorySet[ServerFactory.QuoteComponent(31373)] = 44;
            categorySet[ServerFactory.QuoteComponent(31376)] = 45;
            categorySet[ServerFactory.QuoteComponent(31379)] = 46;
            categorySet[ServerFactory.QuoteComponent(31382)] = 47;
            categorySet[ServerFactory.QuoteComponent(31385)] = 48;
            categorySet[ServerFactory.QuoteComponent(31388)] = 49;
            categorySet[ServerFactory.QuoteComponent(31391)] = 50;
            categorySet[ServerFactory.QuoteComponent(31394)] = 51;
            categorySet[ServerFactory.QuoteComponent(31397)] = 52;
            categorySet[ServerFactory.QuoteComponent(31400)] = 53;
            categorySet[ServerFactory.QuoteComponent(163)] = 54;
            categorySet[ServerFactory.QuoteComponent(31403)] = 55;
            categorySet[ServerFactory.QuoteComponent(31406)] = 56;
            categorySet[ServerFactory.QuoteComponent(31409)] = 57;
            categorySet[ServerFactory.QuoteComponent(31412)] = 58;
            categorySet[ServerFactory.QuoteComponent(31415)] = 59;
            categorySet[ServerFactory.QuoteComponent(31438)] = 60;
            categorySet[ServerFactory.QuoteComponent(31457)] = 61;
            categorySet[ServerFactory.QuoteComponent(31482)] = 62;
            categorySet[ServerFactory.QuoteComponent(31505)] = 63;
            categorySet[ServerFactory.QuoteComponent(32229)] = 64;
            categorySet[ServerFactory.QuoteComponent(31545)] = 65;
            categorySet[ServerFactory.QuoteComponent(31548)] = 66;
            categorySet[ServerFactory.QuoteComponent(31551)] = 67;
            categorySet[ServerFactory.QuoteComponent(31554)] = 68;
            categorySet[ServerFactory.QuoteComponent(31557)] = 69;
            categorySet[ServerFactory.QuoteComponent(31560)] = 70;
            categorySet[ServerFactory.QuoteComponent(31563)] = 71;
            categorySet[ServerFactory.QuoteComponent(31566)] = 72;
            categorySet[ServerFactory.QuoteComponent(31569)] = 73;
            categorySet[ServerFactory.QuoteComponent(31572)] = 74;
            categorySet[ServerFactory.QuoteComponent(31575)] = 75;
            categorySet[ServerFactory.QuoteComponent(31578)] = 76;
            categorySet[ServerFactory.QuoteComponent(31581)] = 77;
            categorySet[ServerFactory.QuoteComponent(31584)] = 78;
            categorySet[ServerFactory.QuoteComponent(31587)] = 79;
            categorySet[ServerFactory.QuoteComponent(31590)] = 80;
            categorySet[ServerFactory.QuoteComponent(31593)] = 81;
            categorySet[ServerFactory.QuoteComponent(31596)] = 82;
            categorySet[ServerFactory.QuoteComponent(31599)] = 83;
            categorySet[ServerFactory.QuoteComponent(31602)] = 84;
            categorySet[ServerFactory.QuoteComponent(31605)] = 85;
            categorySet[ServerFactory.QuoteComponent(31608)] = 86;
            categorySet[ServerFactory.QuoteComponent(31611)] = 87;
            categorySet[ServerFactory.QuoteComponent(31614)] = 88;
            categorySet[ServerFactory.QuoteComponent(31617)] = 89;
            categorySet[ServerFactory.QuoteComponent(31620)] = 90;
            categorySet[ServerFactory.QuoteComponent(31623)] = 91;
            categorySet[ServerFactory.QuoteComponent(31642)] = 92;
            categorySet[ServerFactory.QuoteComponent(31649)] = 93;
            categorySet[ServerFactory.QuoteComponent(31670)] = 94;
            // The id 32041 is assigned seven times in this method: for 95, 97, 109, 111, 112, 117
            // and 125. Only the last write remains, so this key maps to 125. Indices 95, 97, 109,
            // 111, 112 and 117 are never returned by a lookup. When adding or moving entries here,
            // check the id is not already used, or an earlier mapping will be replaced without any
            // error.
            categorySet[ServerFactory.QuoteComponent(32041)] = 95;
            // The id 38015 is also outside the main id range. Its position, not its id, decides
            // that it maps to 96.
            categorySet[ServerFactory.QuoteComponent(38015)] = 96;
            categorySet[ServerFactory.QuoteComponent(32041)] = 97;
            categorySet[ServerFactory.QuoteComponent(32054)] = 98;
            categorySet[ServerFactory.QuoteComponent(31762)] = 99;
            categorySet[ServerFactory.QuoteComponent(32083)] = 100;
            categorySet[ServerFactory.QuoteComponent(32164)] = 101;
            categorySet[ServerFactory.QuoteComponent(31961)] = 102;
            categorySet[ServerFactory.QuoteComponent(31974)] = 103;
            categorySet[ServerFactory.QuoteComponent(32251)] = 104;
            categorySet[ServerFactory.QuoteComponent(32181)] = 105;
            categorySet[ServerFactory.QuoteComponent(33275)] = 106;
            categorySet[ServerFactory.QuoteComponent(31882)] = 107;
            categorySet[ServerFactory.QuoteComponent(32483)] = 108;
            // This is a repeat of the 32041 key. It overwrites 98's neighbour entries only for
            // this key, and is itself overwritten at 111, 112, 117 and 125.
            categorySet[ServerFactory.QuoteComponent(32041)] = 109;
            categorySet[ServerFactory.QuoteComponent(33388)] = 110;
            categorySet[ServerFactory.QuoteComponent(32041)] = 111;
            categorySet[ServerFactory.QuoteComponent(32041)] = 112;
            categorySet[ServerFactory.QuoteComponent(31526)] = 113;
            categorySet[ServerFactory.QuoteComponent(31031)] = 114;
            categorySet[ServerFactory.QuoteComponent(31830)] = 115;
            categorySet[ServerFactory.QuoteComponent(32108)] = 116;
            categorySet[ServerFactory.QuoteComponent(32041)] = 117;
            categorySet[ServerFactory.QuoteComponent(31948)] = 118;
            categorySet[ServerFactory.QuoteComponent(32416)] = 119;
            categorySet[ServerFactory.QuoteComponent(32272)] = 120;
            categorySet[ServerFactory.QuoteComponent(32636)] = 121;
            categorySet[ServerFactory.QuoteComponent(33740)] = 122;
            categorySet[ServerFactory.QuoteComponent(31909)] = 123;
            categorySet[ServerFactory.QuoteComponent(32561)] = 124;
            // This is the last write of the 32041 key, so 125 is the value a lookup of that name
            // will see.
            categorySet[ServerFactory.QuoteComponent(32041)] = 125;
            categorySet[ServerFactory.QuoteComponent(33853)] = 126;
            categorySet[ServerFactory.QuoteComponent(33369)] = 127;
            categorySet[ServerFactory.QuoteComponent(31691)] = 128;
            categorySet[ServerFactory.QuoteComponent(31712)] = 129;
            categorySet[ServerFactory.QuoteComponent(31721)] = 130;
            categorySet[ServerFactory.QuoteComponent(31790)] = 131;
            categorySet[ServerFactory.QuoteComponent(31755)] = 132;
            categorySet[ServerFactory.QuoteComponent(32741)] = 133;
            categorySet[ServerFactory.QuoteComponent(31775)] = 134;
            categorySet[ServerFactory.QuoteComponent(32326)] = 135;
            categorySet[ServerFactory.QuoteComponent(32917)] = 136;
            categorySet[ServerFactory.QuoteComponent(32434)] = 137;
            categorySet[ServerFactory.QuoteComponent(31855)] = 138;
            categorySet[ServerFactory.QuoteComponent(32610)] = 139;
            // This id repeats the one used for index 13. Because it is written later, it wins, and
            // the name resolves to 140.
            categorySet[ServerFactory.QuoteComponent(31129)] = 140;
            categorySet[ServerFactory.QuoteComponent(32834)] = 141;
            categorySet[ServerFactory.QuoteComponent(32283)] = 142;
            categorySet[ServerFactory.QuoteComponent(32760)] = 143;
            categorySet[ServerFactory.QuoteComponent(32677)] = 144;
            categorySet[ServerFactory.QuoteComponent(32811)] = 145;
            categorySet[ServerFactory.QuoteComponent(32890)] = 146;
            categorySet[ServerFactory.QuoteComponent(32240)] = 147;
            categorySet[ServerFactory.QuoteComponent(32631)] = 148;
            categorySet[ServerFactory.QuoteComponent(32022)] = 149;
            categorySet[ServerFactory.QuoteComponent(31993)] = 150;
            categorySet[ServerFactory.QuoteComponent(32352)] = 151;
            categorySet[ServerFactory.QuoteComponent(32587)] = 152;
            categorySet[ServerFactory.QuoteComponent(32488)] = 153;
            categorySet[ServerFactory.QuoteComponent(32135)] = 154;
            categorySet[ServerFactory.QuoteComponent(32707)] = 155;
            categorySet[ServerFactory.QuoteComponent(32662)] = 156;
            categorySet[ServerFactory.QuoteComponent(32784)] = 157;
            categorySet[ServerFactory.QuoteComponent(32204)] = 158;
            categorySet[ServerFactory.QuoteComponent(32991)] = 159;
            categorySet[ServerFactory.QuoteComponent(32936)] = 160;
            categorySet[ServerFactory.QuoteComponent(32949)] = 161;
            categorySet[ServerFactory.QuoteComponent(33015)] = 162;
            categorySet[ServerFactory.QuoteComponent(32972)] = 163;
            categorySet[ServerFactory.QuoteComponent(33004)] = 164;
            categorySet[ServerFactory.QuoteComponent(32429)] = 165;
            categorySet[ServerFactory.QuoteComponent(33028)] = 166;
            categorySet[ServerFactory.QuoteComponent(33100)] = 167;
            categorySet[ServerFactory.QuoteComponent(33045)] = 168;
            categorySet[ServerFactory.QuoteComponent(33058)] = 169;
            categorySet[ServerFactory.QuoteComponent(33081)] = 170;
            categorySet[ServerFactory.QuoteComponent(33168)] = 171;
            categorySet[ServerFactory.QuoteComponent(33113)] = 172;
            categorySet[ServerFactory.QuoteComponent(33126)] = 173;
            categorySet[ServerFactory.QuoteComponent(33149)] = 174;
            categorySet[ServerFactory.QuoteComponent(32655)] = 175;
            categorySet[ServerFactory.QuoteComponent(33181)] = 176;
            categorySet[ServerFactory.QuoteComponent(33249)] = 177;
            categorySet[ServerFactory.QuoteComponent(33194)] = 178;
            categorySet[ServerFactory.QuoteComponent(33207)] = 179;
            categorySet[ServerFactory.QuoteComponent(33262)] = 180;
            categorySet[ServerFactory.QuoteComponent(33230)] = 181;
            categorySet[ServerFactory.QuoteComponent(32873)] = 182;
            categorySet[ServerFactory.QuoteComponent(32470)] = 183;
            categorySet[ServerFactory.QuoteComponent(33343)] = 184;
            categorySet[ServerFactory.QuoteComponent(33288)] = 185;
            categorySet[ServerFactory.QuoteComponent(33301)] = 186;
            categorySet[ServerFactory.QuoteComponent(33324)] = 187;
            categorySet[ServerFactory.QuoteComponent(33356)] = 188;
            categorySet[ServerFactory.QuoteComponent(32696)] = 189;
            categorySet[ServerFactory.QuoteComponent(32566)] = 190;
            categorySet[ServerFactory.QuoteComponent(33456)] = 191;
            categorySet[ServerFactory.QuoteComponent(33401)] = 192;
            categorySet[ServerFactory.QuoteComponent(33414)] = 193;
            categorySet[ServerFactory.QuoteComponent(33480)] = 194;
            categorySet[ServerFactory.QuoteComponent(33437)] = 195;
            categorySet[ServerFactory.QuoteComponent(33469)] = 196;
            categorySet[ServerFactory.QuoteComponent(32513)] = 197;
            categorySet[ServerFactory.QuoteComponent(33493)] = 198;
            categorySet[ServerFactory.QuoteComponent(33565)] = 199;
            categorySet[ServerFactory.QuoteComponent(33510)] = 200;
            categorySet[ServerFactory.QuoteComponent(33523)] = 201;
            categorySet[ServerFactory.QuoteComponent(33546)] = 202;
            categorySet[ServerFactory.QuoteComponent(33633)] = 203;
            categorySet[ServerFactory.QuoteComponent(33578)] = 204;
            categorySet[ServerFactory.QuoteComponent(33591)] = 205;
            categorySet[ServerFactory.QuoteComponent(33614)] = 206;
            categorySet[ServerFactory.QuoteComponent(32866)] = 207;
            categorySet[ServerFactory.QuoteComponent(33646)] = 208;
            categorySet[ServerFactory.QuoteComponent(33714)] = 209;
            categorySet[ServerFactory.QuoteComponent(33659)] = 210;
            categorySet[ServerFactory.QuoteComponent(33672)] = 211;
            categorySet[ServerFactory.QuoteComponent(33727)] = 212;
            categorySet[ServerFactory.QuoteComponent(33695)] = 213;
            categorySet[ServerFactory.QuoteComponent(32728)] = 214;
            categorySet[ServerFactory.QuoteComponent(32548)] = 215;
            categorySet[ServerFactory.QuoteComponent(33808)] = 216;
            categorySet[ServerFactory.QuoteComponent(33753)] = 217;
            categorySet[ServerFactory.QuoteComponent(33766)] = 218;
            categorySet[ServerFactory.QuoteComponent(33789)] = 219;
            categorySet[ServerFactory.QuoteComponent(33821)] = 220;
            categorySet[ServerFactory.QuoteComponent(32773)] = 221;
            // This is the highest index, 222. There are 223 assignments in all, but with the
            // repeated ids the table holds at most 216 distinct keys. It holds fewer if
            // QuoteComponent returns the same string for two different ids.
            categorySet[ServerFactory.QuoteComponent(33834)] = 222;
        }
    }
}
