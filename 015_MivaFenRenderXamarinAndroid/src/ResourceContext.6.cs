/*
 * Builds the static variablePosition lookup, which maps each string returned by
 * ClientSettings.UnregisterIcon for a given integer argument to a fixed position from 0 to 222.
 * SortLine first replaces any earlier map with a new Dictionary and then runs 223 indexer
 * assignments in a fixed order. The statement order, not the size of the argument, decides which
 * position a key gets. Because the indexer is used instead of Add, a string produced more than
 * once does not throw; it keeps the last position written for it. Code that reads variablePosition
 * sees these entries only after SortLine has run.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Android
{
    internal partial class ResourceContext : QueueCollection
    {
        /// <summary>
        /// Takes no input and returns nothing; its only effect is on the shared static
        /// variablePosition field. Each call rebuilds the whole map from scratch and repeats all
        /// 223 UnregisterIcon calls, so calling it twice gives a fresh dictionary with the same
        /// content rather than adding entries to the old one.
        /// </summary>
        private static void SortLine()
        {
            // A new dictionary is assigned instead of clearing the old one, so any code still
            // holding the previous instance keeps its old entries. No comparer is passed, so keys
            // use the default string comparison, which is ordinal and case-sensitive. Two strings
            // that differ only in case would therefore be separate keys with separate positions.
            // No capacity is given either, so the dictionary grows as the 223 assignments are
            // made.
            variablePosition = new Dictionary<string, int>();
            // Every key comes from UnregisterIcon, and the value is the position written beside
            // it. If a call returned null, the indexer would throw ArgumentNullException. The
            // method would then stop part way, and variablePosition would be left holding only the
            // entries written before that point.
            variablePosition[ClientSettings.UnregisterIcon(30922)] = 0;
            variablePosition[ClientSettings.UnregisterIcon(30933)] = 1;
            variablePosition[ClientSettings.UnregisterIcon(30946)] = 2;
            variablePosition[ClientSettings.UnregisterIcon(30963)] = 3;
            variablePosition[ClientSettings.UnregisterIcon(30984)] = 4;
            variablePosition[ClientSettings.UnregisterIcon(30997)] = 5;
            variablePosition[ClientSettings.UnregisterIcon(31012)] = 6;
            // Positions follow the order of the statements, not the order of the arguments. For
            // example, 31807 is given position 7 even though the neighbouring statements pass
            // 31012 for position 6 and 31052 for position 8.
            variablePosition[ClientSettings.UnregisterIcon(31807)] = 7;
            variablePosition[ClientSettings.UnregisterIcon(31052)] = 8;
            variablePosition[ClientSettings.UnregisterIcon(31071)] = 9;
            variablePosition[ClientSettings.UnregisterIcon(31092)] = 10;
            variablePosition[ClientSettings.UnregisterIcon(31109)] = 11;
            variablePosition[ClientSettings.UnregisterIcon(31118)] = 12;
            variablePosition[ClientSettings.UnregisterIcon(31129)] = 13;
            variablePosition[ClientSettings.UnregisterIcon(31142)] = 14;
            variablePosition[ClientSettings.UnregisterIcon(31155)] = 15;
            variablePosition[ClientSettings.UnregisterIcon(31166)] = 16;
            variablePosition[ClientSettings.UnregisterIcon(31175)] = 17;
            variablePosition[ClientSettings.UnregisterIcon(31182)] = 18;
            variablePosition[ClientSettings.UnregisterIcon(31189)] = 19;
            variablePosition[ClientSettings.UnregisterIcon(31200)] = 20;
            variablePosition[ClientSettings.UnregisterIcon(31209)] = 21;
            variablePosition[ClientSettings.UnregisterIcon(31218)] = 22;
            variablePosition[ClientSettings.UnregisterIcon(31225)] = 23;
            variablePosition[ClientSettings.UnregisterIcon(31236)] = 24;
            variablePosition[ClientSettings.UnregisterIcon(31247)] = 25;
            variablePosition[ClientSettings.UnregisterIcon(31256)] = 26;
            variablePosition[ClientSettings.UnregisterIcon(31267)] = 27;
            variablePosition[ClientSettings.UnregisterIcon(31286)] = 28;
            variablePosition[ClientSettings.UnregisterIcon(31295)] = 29;
            variablePosition[ClientSettings.UnregisterIcon(31306)] = 30;
            variablePosition[ClientSettings.UnregisterIcon(31321)] = 31;
            variablePosition[ClientSettings.UnregisterIcon(31338)] = 32;
            variablePosition[ClientSettings.UnregisterIcon(31343)] = 33;
            variablePosition[ClientSettings.UnregisterIcon(31346)] = 34;
            variablePosition[ClientSettings.UnregisterIcon(31349)] = 35;
            variablePosition[ClientSettings.UnregisterIcon(31352)] = 36;
            variablePosition[ClientSettings.UnregisterIcon(31355)] = 37;
            variablePosition[ClientSettings.UnregisterIcon(31358)] = 38;
            variablePosition[ClientSettings.UnregisterIcon(31361)] = 39;
            // The argument here is far smaller than its neighbours, but the position is still just
            // the next one in sequence, 40. The size of the argument has no effect on where the
            // entry lands.
            variablePosition[ClientSettings.UnregisterIcon(166)] = 40;
            variablePosition[ClientSettings.UnregisterIcon(31364)] = 41;
            variablePosition[ClientSettings.UnregisterIcon(31367)] = 42;
            variablePosition[ClientSettings.UnregisterIcon(31370)] = 43;
            variablePosition[ClientSettings.UnregisterIcon(31373)] = 44;
            variablePosition[ClientSettings.UnregisterIcon(31376)] = 45;
            variablePosition[ClientSettings.UnregisterIcon(31379)] = 46;
            variablePosition[ClientSettings.UnregisterIcon(31382)] = 47;
            variablePosition[ClientSettings.UnregisterIcon(31385)] = 48;
            variablePosition[ClientSettings.UnregisterIcon(31388)] = 49;
            variablePosition[ClientSettings.UnregisterIcon(31391)] = 50;
            variablePosition[ClientSettings.UnregisterIcon(31394)] = 51;
            variablePosition[ClientSettings.UnregisterIcon(31397)] = 52;
            variablePosition[ClientSettings.UnregisterIcon(31400)] = 53;
            // Same rule as above: the small argument 163 takes the next position in sequence, 54.
            variablePosition[ClientSettings.UnregisterIcon(163)] = 54;
            variablePosition[ClientSettings.UnregisterIcon(31403)] = 55;
            variablePosition[ClientSettings.UnregisterIcon(31406)] = 56;
            variablePosition[ClientSettings.UnregisterIcon(31409)] = 57;
            variablePosition[ClientSettings.UnregisterIcon(31412)] = 58;
            variablePosition[ClientSettings.UnregisterIcon(31415)] = 59;
            variablePosition[ClientSettings.UnregisterIcon(31438)] = 60;
            variablePosition[ClientSettings.UnregisterIcon(31457)] = 61;
            variablePosition[ClientSettings.UnregisterIcon(31482)] = 62;
            variablePosition[ClientSettings.UnregisterIcon(31505)] = 63;
            // From position 64 onward the arguments jump around, for example 32229 here and 31545
            // next. Only the statement order fixes the resulting positions.
            variablePosition[ClientSettings.UnregisterIcon(32229)] = 64;
            variablePosition[ClientSettings.UnregisterIcon(31545)] = 65;
            variablePosition[ClientSettings.UnregisterIcon(31548)] = 66;
            variablePosition[ClientSettings.UnregisterIcon(31551)] = 67;
            variablePosition[ClientSettings.UnregisterIcon(31554)] = 68;
            variablePosition[ClientSettings.UnregisterIcon(31557)] = 69;
            variablePosition[ClientSettings.UnregisterIcon(31560)] = 70;
            variablePosition[ClientSettings.UnregisterIcon(31563)] = 71;
            variablePosition[ClientSettings.UnregisterIcon(31566)] = 72;
            variablePosition[ClientSettings.UnregisterIcon(31569)] = 73;
            variablePosition[ClientSettings.UnregisterIcon(31572)] = 74;
            variablePosition[ClientSettings.UnregisterIcon(31575)] = 75;
            variablePosition[ClientSettings.UnregisterIcon(31578)] = 76;
            variablePosition[ClientSettings.UnregisterIcon(31581)] = 77;
            variablePosition[ClientSettings.UnregisterIcon(31584)] = 78;
            variablePosition[ClientSettings.UnregisterIcon(31587)] = 79;
            variablePosition[ClientSettings.UnregisterIcon(31590)] = 80;
            variablePosition[ClientSettings.UnregisterIcon(31593)] = 81;
            variablePosition[ClientSettings.UnregisterIcon(31596)] = 82;
            variablePosition[ClientSettings.UnregisterIcon(31599)] = 83;
            variablePosition[ClientSettings.UnregisterIcon(31602)] = 84;
            variablePosition[ClientSettings.UnregisterIcon(31605)] = 85;
            variablePosition[ClientSettings.UnregisterIcon(31608)] = 86;
            variablePosition[ClientSettings.UnregisterIcon(31611)] = 87;
            variablePosition[ClientSettings.UnregisterIcon(31614)] = 88;
            variablePosition[ClientSettings.UnregisterIcon(31617)] = 89;
            variablePosition[ClientSettings.UnregisterIcon(31620)] = 90;
            variablePosition[ClientSettings.UnregisterIcon(31623)] = 91;
            variablePosition[ClientSettings.UnregisterIcon(31642)] = 92;
            variablePosition[ClientSettings.UnregisterIcon(31649)] = 93;
            variablePosition[ClientSettings.UnregisterIcon(31670)] = 94;
            // This is the first of several statements that pass 32041. The others write positions
            // 97, 109, 111, 112, 117 and 125. If each call returns the same string, the indexer
            // overwrites the value each time rather than adding a new entry.
            variablePosition[ClientSettings.UnregisterIcon(32041)] = 95;
            variablePosition[ClientSettings.UnregisterIcon(38015)] = 96;
            // Traced for repeated 32041 strings: the value 95 written two lines above is replaced
            // by 97. It is later replaced by 109, 111, 112 and 117, and the final value is 125. In
            // that case no key maps to 95, 97, 109, 111, 112 or 117.
            variablePosition[ClientSettings.UnregisterIcon(32041)] = 97;
            variablePosition[ClientSettings.UnregisterIcon(32054)] = 98;
            variablePosition[ClientSettings.UnregisterIcon(31762)] = 99;
            variablePosition[ClientSettings.UnregisterIcon(32083)] = 100;
            variablePosition[ClientSettings.UnregisterIcon(32164)] = 101;
            variablePosition[ClientSettings.UnregisterIcon(31961)] = 102;
            variablePosition[ClientSettings.UnregisterIcon(31974)] = 103;
            variablePosition[ClientSettings.UnregisterIcon(32251)] = 104;
            variablePosition[ClientSettings.UnregisterIcon(32181)] = 105;
            variablePosition[ClientSettings.UnregisterIcon(33275)] = 106;
            variablePosition[ClientSettings.UnregisterIcon(31882)] = 107;
            variablePosition[ClientSettings.UnregisterIcon(32483)] = 108;
            // A further write with the argument 32041. It keeps the chain of overwrites described
            // above going; the value only settles once the write for position 125 runs.
            variablePosition[ClientSettings.UnregisterIcon(32041)] = 109;
            variablePosition[ClientSettings.UnregisterIcon(33388)] = 110;
            variablePosition[ClientSettings.UnregisterIcon(32041)] = 111;
            variablePosition[ClientSettings.UnregisterIcon(32041)] = 112;
            variablePosition[ClientSettings.UnregisterIcon(31526)] = 113;
            variablePosition[ClientSettings.UnregisterIcon(31031)] = 114;
            variablePosition[ClientSettings.UnregisterIcon(31830)] = 115;
            variablePosition[ClientSettings.UnregisterIcon(32108)] = 116;
            variablePosition[ClientSettings.UnregisterIcon(32041)] = 117;
            variablePosition[ClientSettings.UnregisterIcon(31948)] = 118;
            variablePosition[ClientSettings.UnregisterIcon(32416)] = 119;
            variablePosition[ClientSettings.UnregisterIcon(32272)] = 120;
            variablePosition[ClientSettings.UnregisterIcon(32636)] = 121;
            variablePosition[ClientSettings.UnregisterIcon(33740)] = 122;
            variablePosition[ClientSettings.UnregisterIcon(31909)] = 123;
            variablePosition[ClientSettings.UnregisterIcon(32561)] = 124;
            // This is the last statement that passes 32041. When that argument always yields the
            // same string, this write gives the final value for that key, so a lookup of it
            // returns 125.
            variablePosition[ClientSettings.UnregisterIcon(32041)] = 125;
            variablePosition[ClientSettings.UnregisterIcon(33853)] = 126;
            variablePosition[ClientSettings.UnregisterIcon(33369)] = 127;
            variablePosition[ClientSettings.UnregisterIcon(31691)] = 128;
            variablePosition[ClientSettings.UnregisterIcon(31712)] = 129;
            variablePosition[ClientSettings.UnregisterIcon(31721)] = 130;
            variablePosition[ClientSettings.UnregisterIcon(31790)] = 131;
            variablePosition[ClientSettings.UnregisterIcon(31755)] = 132;
            variablePosition[ClientSettings.UnregisterIcon(32741)] = 133;
            variablePosition[ClientSettings.UnregisterIcon(31775)] = 134;
            variablePosition[ClientSettings.UnregisterIcon(32326)] = 135;
            variablePosition[ClientSettings.UnregisterIcon(32917)] = 136;
            variablePosition[ClientSettings.UnregisterIcon(32434)] = 137;
            variablePosition[ClientSettings.UnregisterIcon(31855)] = 138;
            variablePosition[ClientSettings.UnregisterIcon(32610)] = 139;
            // The argument 31129 was already passed for position 13. If it yields the same string
            // again, this write replaces 13 with 140. A lookup would then return 140, and position
            // 13 would have no key.
            variablePosition[ClientSettings.UnregisterIcon(31129)] = 140;
            variablePosition[ClientSettings.UnregisterIcon(32834)] = 141;
            variablePosition[ClientSettings.UnregisterIcon(32283)] = 142;
            variablePosition[ClientSettings.UnregisterIcon(32760)] = 143;
            variablePosition[ClientSettings.UnregisterIcon(32677)] = 144;
            variablePosition[ClientSettings.UnregisterIcon(32811)] = 145;
            variablePosition[ClientSettings.UnregisterIcon(32890)] = 146;
            variablePosition[ClientSettings.UnregisterIcon(32240)] = 147;
            variablePosition[ClientSettings.UnregisterIcon(32631)] = 148;
            variablePosition[ClientSettings.UnregisterIcon(32022)] = 149;
            variablePosition[ClientSettings.UnregisterIcon(31993)] = 150;
            variablePosition[ClientSettings.UnregisterIcon(32352)] = 151;
            variablePosition[ClientSettings.UnregisterIcon(32587)] = 152;
            variablePosition[ClientSettings.UnregisterIcon(32488)] = 153;
            variablePosition[ClientSettings.UnregisterIcon(32135)] = 154;
            variablePosition[ClientSettings.UnregisterIcon(32707)] = 155;
            variablePosition[ClientSettings.UnregisterIcon(32662)] = 156;
            variablePosition[ClientSettings.UnregisterIcon(32784)] = 157;
            variablePosition[ClientSettings.UnregisterIcon(32204)] = 158;
            variablePosition[ClientSettings.UnregisterIcon(32991)] = 159;
            // From about position 150 onward every argument in this block appears only once in the
            // method. Each of these strings, if distinct from the earlier ones, gets exactly the
            // position written beside it.
            variablePosition[ClientSettings.UnregisterIcon(32936)] = 160;
            variablePosition[ClientSettings.UnregisterIcon(32949)] = 161;
            variablePosition[ClientSettings.UnregisterIcon(33015)] = 162;
            variablePosition[ClientSettings.UnregisterIcon(32972)] = 163;
            variablePosition[ClientSettings.UnregisterIcon(33004)] = 164;
            variablePosition[ClientSettings.UnregisterIcon(32429)] = 165;
            variablePosition[ClientSettings.UnregisterIcon(33028)] = 166;
            variablePosition[ClientSettings.UnregisterIcon(33100)] = 167;
            variablePosition[ClientSettings.UnregisterIcon(33045)] = 168;
            variablePosition[ClientSettings.UnregisterIcon(33058)] = 169;
            variablePosition[ClientSettings.UnregisterIcon(33081)] = 170;
            variablePosition[ClientSettings.UnregisterIcon(33168)] = 171;
            variablePosition[ClientSettings.UnregisterIcon(33113)] = 172;
            variablePosition[ClientSettings.UnregisterIcon(33126)] = 173;
            variablePosition[ClientSettings.UnregisterIcon(33149)] = 174;
            variablePosition[ClientSettings.UnregisterIcon(32655)] = 175;
            variablePosition[ClientSettings.UnregisterIcon(33181)] = 176;
            variablePosition[ClientSettings.UnregisterIcon(33249)] = 177;
            variablePosition[ClientSettings.UnregisterIcon(33194)] = 178;
            variablePosition[ClientSettings.UnregisterIcon(33207)] = 179;
            variablePosition[ClientSettings.UnregisterIcon(33262)] = 180;
            variablePosition[ClientSettings.UnregisterIcon(33230)] = 181;
            variablePosition[ClientSettings.UnregisterIcon(32873)] = 182;
            variablePosition[ClientSettings.UnregisterIcon(32470)] = 183;
            variablePosition[ClientSettings.UnregisterIcon(33343)] = 184;
            variablePosition[ClientSettings.UnregisterIcon(33288)] = 185;
            variablePosition[ClientSettings.UnregisterIcon(33301)] = 186;
            variablePosition[ClientSettings.UnregisterIcon(33324)] = 187;
            variablePosition[ClientSettings.UnregisterIcon(33356)] = 188;
            // No statement reads variablePosition during the build, and the order of writes only
            // matters for keys that are repeated. For keys that appear once, reordering these
            // statements would change only which position each key receives.
            variablePosition[ClientSettings.UnregisterIcon(32696)] = 189;
            variablePosition[ClientSettings.UnregisterIcon(32566)] = 190;
            variablePosition[ClientSettings.UnregisterIcon(33456)] = 191;
            variablePosition[ClientSettings.UnregisterIcon(33401)] = 192;
            variablePosition[ClientSettings.UnregisterIcon(33414)] = 193;
            variablePosition[ClientSettings.UnregisterIcon(33480)] = 194;
            variablePosition[ClientSettings.UnregisterIcon(33437)] = 195;
            variablePosition[ClientSettings.UnregisterIcon(33469)] = 196;
            variablePosition[ClientSettings.UnregisterIcon(32513)] = 197;
            variablePosition[ClientSettings.UnregisterIcon(33493)] = 198;
            variablePosition[ClientSettings.UnregisterIcon(33565)] = 199;
            variablePosition[ClientSettings.UnregisterIcon(33510)] = 200;
            variablePosition[ClientSettings.UnregisterIcon(33523)] = 201;
            variablePosition[ClientSettings.UnregisterIcon(33546)] = 202;
            variablePosition[ClientSettings.UnregisterIcon(33633)] = 203;
            variablePosition[ClientSettings.UnregisterIcon(33578)] = 204;
            variablePosition[ClientSettings.UnregisterIcon(33591)] = 205;
            variablePosition[ClientSettings.UnregisterIcon(33614)] = 206;
            variablePosition[ClientSettings.UnregisterIcon(32866)] = 207;
            variablePosition[ClientSettings.UnregisterIcon(33646)] = 208;
            variablePosition[ClientSettings.UnregisterIcon(33714)] = 209;
            variablePosition[ClientSettings.UnregisterIcon(33659)] = 210;
            variablePosition[ClientSettings.UnregisterIcon(33672)] = 211;
            variablePosition[ClientSettings.UnregisterIcon(33727)] = 212;
            variablePosition[ClientSettings.UnregisterIcon(33695)] = 213;
            variablePosition[ClientSettings.UnregisterIcon(32728)] = 214;
            variablePosition[ClientSettings.UnregisterIcon(32548)] = 215;
            variablePosition[ClientSettings.UnregisterIcon(33808)] = 216;
            variablePosition[ClientSettings.UnregisterIcon(33753)] = 217;
            variablePosition[ClientSettings.UnregisterIcon(33766)] = 218;
            variablePosition[ClientSettings.UnregisterIcon(33789)] = 219;
            variablePosition[ClientSettings.UnregisterIcon(33821)] = 220;
            variablePosition[ClientSettings.UnregisterIcon(32773)] = 221;
            // This final statement writes the highest position, 222. The dictionary holds at most
            // 223 entries, and fewer when UnregisterIcon returns a string already stored. In that
            // case the values still stay within 0 to 222, but some positions in that range have no
            // key.
            variablePosition[ClientSettings.UnregisterIcon(33834)] = 222;
        }
    }
}
