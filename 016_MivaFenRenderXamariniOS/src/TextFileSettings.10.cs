#pragma warning disable 1591 // disable warnings about XML documentaton
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.iOS
{
    internal partial class TextFileSettings : BitmapConverter
    {
        /// <summary>
        /// Takes no input and returns nothing; its only effect is the new contents of activeFont.
        /// Being private and static, it can only be called from inside TextFileSettings, and it
        /// works the same whether or not an instance exists. Calling it again rebuilds the table
        /// from scratch instead of adding to it. If UnregisterClient throws partway through, the
        /// field has already been swapped for the new dictionary and keeps only the entries written
        /// before the failure.
        /// </summary>
        private static void ViewOutline()
        {
            // The dictionary uses the default string comparer, which is ordinal and
            // case-sensitive, so a later lookup must match the returned string exactly. The old
            // dictionary is dropped here; any reference to it held elsewhere still shows the old
            // entries, not this table.
            activeFont = new Dictionary<string, int>();
            // Each line first calls UnregisterClient and then stores its result as a key. The
            // indexer adds a new entry or overwrites an existing one, and it does not throw on a
            // duplicate the way Add would. A null key would make it throw ArgumentNullException
            // and stop the rest of the table. Example: whatever string 30922 yields maps to 0.
            activeFont[ToolbarType.UnregisterClient(30922)] = 0;
            activeFont[ToolbarType.UnregisterClient(30933)] = 1;
            activeFont[ToolbarType.UnregisterClient(30946)] = 2;
            activeFont[ToolbarType.UnregisterClient(30963)] = 3;
            activeFont[ToolbarType.UnregisterClient(30984)] = 4;
            activeFont[ToolbarType.UnregisterClient(30997)] = 5;
            activeFont[ToolbarType.UnregisterClient(31012)] = 6;
            // The values come from the order of the lines, not from the arguments, which are not
            // in ascending order. Here 31807 gets 7, between 31012 getting 6 and 31052 getting 8.
            activeFont[ToolbarType.UnregisterClient(31807)] = 7;
            activeFont[ToolbarType.UnregisterClient(31052)] = 8;
            activeFont[ToolbarType.UnregisterClient(31071)] = 9;
            activeFont[ToolbarType.UnregisterClient(31092)] = 10;
            activeFont[ToolbarType.UnregisterClient(31109)] = 11;
            activeFont[ToolbarType.UnregisterClient(31118)] = 12;
            activeFont[ToolbarType.UnregisterClient(31129)] = 13;
            activeFont[ToolbarType.UnregisterClient(31142)] = 14;
            activeFont[ToolbarType.UnregisterClient(31155)] = 15;
            activeFont[ToolbarType.UnregisterClient(31166)] = 16;
            activeFont[ToolbarType.UnregisterClient(31175)] = 17;
            activeFont[ToolbarType.UnregisterClient(31182)] = 18;
            activeFont[ToolbarType.UnregisterClient(31189)] = 19;
            activeFont[ToolbarType.UnregisterClient(31200)] = 20;
            activeFont[ToolbarType.UnregisterClient(31209)] = 21;
            activeFont[ToolbarType.UnregisterClient(31218)] = 22;
            activeFont[ToolbarType.UnregisterClient(31225)] = 23;
            activeFont[ToolbarType.UnregisterClient(31236)] = 24;
            activeFont[ToolbarType.UnregisterClient(31247)] = 25;
            activeFont[ToolbarType.UnregisterClient(31256)] = 26;
            activeFont[ToolbarType.UnregisterClient(31267)] = 27;
            activeFont[ToolbarType.UnregisterClient(31286)] = 28;
            activeFont[ToolbarType.UnregisterClient(31295)] = 29;
            activeFont[ToolbarType.UnregisterClient(31306)] = 30;
            activeFont[ToolbarType.UnregisterClient(31321)] = 31;
            activeFont[ToolbarType.UnregisterClient(31338)] = 32;
            // From here the arguments grow by 3 at a time (31343, 31346, 31349, and so on), while
            // the values still grow by 1. The gap between arguments has no effect on the stored
            // number.
            activeFont[ToolbarType.UnregisterClient(31343)] = 33;
            activeFont[ToolbarType.UnregisterClient(31346)] = 34;
            activeFont[ToolbarType.UnregisterClient(31349)] = 35;
            activeFont[ToolbarType.UnregisterClient(31352)] = 36;
            activeFont[ToolbarType.UnregisterClient(31355)] = 37;
            activeFont[ToolbarType.UnregisterClient(31358)] = 38;
            activeFont[ToolbarType.UnregisterClient(31361)] = 39;
            // This argument is far smaller than its neighbours, but it still takes the next
            // position, 40, so the values stay contiguous whatever the argument is.
            activeFont[ToolbarType.UnregisterClient(166)] = 40;
            activeFont[ToolbarType.UnregisterClient(31364)] = 41;
            activeFont[ToolbarType.UnregisterClient(31367)] = 42;
            activeFont[ToolbarType.UnregisterClient(31370)] = 43;
            activeFont[ToolbarType.UnregisterClient(31373)] = 44;
            activeFont[ToolbarType.UnregisterClient(31376)] = 45;
            activeFont[ToolbarType.UnregisterClient(31379)] = 46;
            activeFont[ToolbarType.UnregisterClient(31382)] = 47;
            activeFont[ToolbarType.UnregisterClient(31385)] = 48;
            activeFont[ToolbarType.UnregisterClient(31388)] = 49;
            activeFont[ToolbarType.UnregisterClient(31391)] = 50;
            activeFont[ToolbarType.UnregisterClient(31394)] = 51;
            activeFont[ToolbarType.UnregisterClient(31397)] = 52;
            activeFont[ToolbarType.UnregisterClient(31400)] = 53;
            // As above, a small argument here still gets the next value in order, 54, right after
            // 31400 gets 53.
            activeFont[ToolbarType.UnregisterClient(163)] = 54;
            activeFont[ToolbarType.UnregisterClient(31403)] = 55;
            activeFont[ToolbarType.UnregisterClient(31406)] = 56;
            activeFont[ToolbarType.UnregisterClient(31409)] = 57;
            activeFont[ToolbarType.UnregisterClient(31412)] = 58;
            activeFont[ToolbarType.UnregisterClient(31415)] = 59;
            activeFont[ToolbarType.UnregisterClient(31438)] = 60;
            activeFont[ToolbarType.UnregisterClient(31457)] = 61;
            activeFont[ToolbarType.UnregisterClient(31482)] = 62;
            activeFont[ToolbarType.UnregisterClient(31505)] = 63;
            activeFont[ToolbarType.UnregisterClient(32229)] = 64;
            activeFont[ToolbarType.UnregisterClient(31545)] = 65;
            activeFont[ToolbarType.UnregisterClient(31548)] = 66;
            activeFont[ToolbarType.UnregisterClient(31551)] = 67;
            activeFont[ToolbarType.UnregisterClient(31554)] = 68;
            activeFont[ToolbarType.UnregisterClient(31557)] = 69;
            activeFont[ToolbarType.UnregisterClient(31560)] = 70;
            activeFont[ToolbarType.UnregisterClient(31563)] = 71;
            activeFont[ToolbarType.UnregisterClient(31566)] = 72;
            activeFont[ToolbarType.UnregisterClient(31569)] = 73;
            activeFont[ToolbarType.UnregisterClient(31572)] = 74;
            activeFont[ToolbarType.UnregisterClient(31575)] = 75;
            activeFont[ToolbarType.UnregisterClient(31578)] = 76;
            activeFont[ToolbarType.UnregisterClient(31581)] = 77;
            activeFont[ToolbarType.UnregisterClient(31584)] = 78;
            activeFont[ToolbarType.UnregisterClient(31587)] = 79;
            activeFont[ToolbarType.UnregisterClient(31590)] = 80;
            activeFont[ToolbarType.UnregisterClient(31593)] = 81;
            activeFont[ToolbarType.UnregisterClient(31596)] = 82;
            activeFont[ToolbarType.UnregisterClient(31599)] = 83;
            activeFont[ToolbarType.UnregisterClient(31602)] = 84;
            activeFont[ToolbarType.UnregisterClient(31605)] = 85;
            activeFont[ToolbarType.UnregisterClient(31608)] = 86;
            activeFont[ToolbarType.UnregisterClient(31611)] = 87;
            activeFont[ToolbarType.UnregisterClient(31614)] = 88;
            activeFont[ToolbarType.UnregisterClient(31617)] = 89;
            activeFont[ToolbarType.UnregisterClient(31620)] = 90;
            activeFont[ToolbarType.UnregisterClient(31623)] = 91;
            activeFont[ToolbarType.UnregisterClient(31642)] = 92;
            activeFont[ToolbarType.UnregisterClient(31649)] = 93;
            activeFont[ToolbarType.UnregisterClient(31670)] = 94;
            // This is the first of seven writes for argument 32041, storing 95. The later writes
            // with the same argument replace it with 97, 109, 111, 112, 117 and finally 125. Only
            // the last one remains after the method returns.
            activeFont[ToolbarType.UnregisterClient(32041)] = 95;
            activeFont[ToolbarType.UnregisterClient(38015)] = 96;
            activeFont[ToolbarType.UnregisterClient(32041)] = 97;
            activeFont[ToolbarType.UnregisterClient(32054)] = 98;
            activeFont[ToolbarType.UnregisterClient(31762)] = 99;
            activeFont[ToolbarType.UnregisterClient(32083)] = 100;
            activeFont[ToolbarType.UnregisterClient(32164)] = 101;
            activeFont[ToolbarType.UnregisterClient(31961)] = 102;
            activeFont[ToolbarType.UnregisterClient(31974)] = 103;
            activeFont[ToolbarType.UnregisterClient(32251)] = 104;
            activeFont[ToolbarType.UnregisterClient(32181)] = 105;
            activeFont[ToolbarType.UnregisterClient(33275)] = 106;
            activeFont[ToolbarType.UnregisterClient(31882)] = 107;
            activeFont[ToolbarType.UnregisterClient(32483)] = 108;
            // This write for 32041 sets 109. The next write for 32041 sets 111, and the one after
            // that sets 112; each replaces the last.
            activeFont[ToolbarType.UnregisterClient(32041)] = 109;
            activeFont[ToolbarType.UnregisterClient(33388)] = 110;
            activeFont[ToolbarType.UnregisterClient(32041)] = 111;
            activeFont[ToolbarType.UnregisterClient(32041)] = 112;
            activeFont[ToolbarType.UnregisterClient(31526)] = 113;
            activeFont[ToolbarType.UnregisterClient(31031)] = 114;
            activeFont[ToolbarType.UnregisterClient(31830)] = 115;
            activeFont[ToolbarType.UnregisterClient(32108)] = 116;
            // This write for 32041 stores 117, which lasts only until the final write for that
            // argument further down.
            activeFont[ToolbarType.UnregisterClient(32041)] = 117;
            activeFont[ToolbarType.UnregisterClient(31948)] = 118;
            activeFont[ToolbarType.UnregisterClient(32416)] = 119;
            activeFont[ToolbarType.UnregisterClient(32272)] = 120;
            activeFont[ToolbarType.UnregisterClient(32636)] = 121;
            activeFont[ToolbarType.UnregisterClient(33740)] = 122;
            activeFont[ToolbarType.UnregisterClient(31909)] = 123;
            activeFont[ToolbarType.UnregisterClient(32561)] = 124;
            // This is the last write for 32041, so 125 is the value that stays on that key.
            // Removing or moving this line would leave the previous write, 117, in place.
            activeFont[ToolbarType.UnregisterClient(32041)] = 125;
            activeFont[ToolbarType.UnregisterClient(33853)] = 126;
            activeFont[ToolbarType.UnregisterClient(33369)] = 127;
            activeFont[ToolbarType.UnregisterClient(31691)] = 128;
            activeFont[ToolbarType.UnregisterClient(31712)] = 129;
            activeFont[ToolbarType.UnregisterClient(31721)] = 130;
            activeFont[ToolbarType.UnregisterClient(31790)] = 131;
            activeFont[ToolbarType.UnregisterClient(31755)] = 132;
            activeFont[ToolbarType.UnregisterClient(32741)] = 133;
            activeFont[ToolbarType.UnregisterClient(31775)] = 134;
            activeFont[ToolbarType.UnregisterClient(32326)] = 135;
            activeFont[ToolbarType.UnregisterClient(32917)] = 136;
            activeFont[ToolbarType.UnregisterClient(32434)] = 137;
            activeFont[ToolbarType.UnregisterClient(31855)] = 138;
            activeFont[ToolbarType.UnregisterClient(32610)] = 139;
            activeFont[ToolbarType.UnregisterClient(32855)] = 140;
            // These lines keep the one-per-line pattern: each argument appears once in this part,
            // so each value from 141 onward lands on its own key unless UnregisterClient returns
            // the same string for two different arguments.
            activeFont[ToolbarType.UnregisterClient(32834)] = 141;
            activeFont[ToolbarType.UnregisterClient(32283)] = 142;
            activeFont[ToolbarType.UnregisterClient(32760)] = 143;
            activeFont[ToolbarType.UnregisterClient(32677)] = 144;
            activeFont[ToolbarType.UnregisterClient(32811)] = 145;
            activeFont[ToolbarType.UnregisterClient(32890)] = 146;
            activeFont[ToolbarType.UnregisterClient(32240)] = 147;
            activeFont[ToolbarType.UnregisterClient(32631)] = 148;
            activeFont[ToolbarType.UnregisterClient(32022)] = 149;
            activeFont[ToolbarType.UnregisterClient(31993)] = 150;
            activeFont[ToolbarType.UnregisterClient(32352)] = 151;
            activeFont[ToolbarType.UnregisterClient(32587)] = 152;
            activeFont[ToolbarType.UnregisterClient(32488)] = 153;
            activeFont[ToolbarType.UnregisterClient(32135)] = 154;
            activeFont[ToolbarType.UnregisterClient(32707)] = 155;
            activeFont[ToolbarType.UnregisterClient(32662)] = 156;
            activeFont[ToolbarType.UnregisterClient(32784)] = 157;
            activeFont[ToolbarType.UnregisterClient(32204)] = 158;
            activeFont[ToolbarType.UnregisterClient(32991)] = 159;
            activeFont[ToolbarType.UnregisterClient(32936)] = 160;
            activeFont[ToolbarType.UnregisterClient(32949)] = 161;
            activeFont[ToolbarType.UnregisterClient(33015)] = 162;
            activeFont[ToolbarType.UnregisterClient(32972)] = 163;
            activeFont[ToolbarType.UnregisterClient(33004)] = 164;
            activeFont[ToolbarType.UnregisterClient(32429)] = 165;
            activeFont[ToolbarType.UnregisterClient(33028)] = 166;
            activeFont[ToolbarType.UnregisterClient(33100)] = 167;
            activeFont[ToolbarType.UnregisterClient(33045)] = 168;
            activeFont[ToolbarType.UnregisterClient(33058)] = 169;
            activeFont[ToolbarType.UnregisterClient(33081)] = 170;
            activeFont[ToolbarType.UnregisterClient(33168)] = 171;
            activeFont[ToolbarType.UnregisterClient(33113)] = 172;
            activeFont[ToolbarType.UnregisterClient(33126)] = 173;
            activeFont[ToolbarType.UnregisterClient(33149)] = 174;
            // Here 32655 maps to 175. Arguments from the 32xxx range are mixed in among the 33xxx
            // ones, which again shows that the order of the lines, not the size of the argument,
            // sets the value.
            activeFont[ToolbarType.UnregisterClient(32655)] = 175;
            activeFont[ToolbarType.UnregisterClient(33181)] = 176;
            activeFont[ToolbarType.UnregisterClient(33249)] = 177;
            activeFont[ToolbarType.UnregisterClient(33194)] = 178;
            activeFont[ToolbarType.UnregisterClient(33207)] = 179;
            activeFont[ToolbarType.UnregisterClient(33262)] = 180;
            activeFont[ToolbarType.UnregisterClient(33230)] = 181;
            activeFont[ToolbarType.UnregisterClient(32873)] = 182;
            activeFont[ToolbarType.UnregisterClient(32470)] = 183;
            activeFont[ToolbarType.UnregisterClient(33343)] = 184;
            activeFont[ToolbarType.UnregisterClient(33288)] = 185;
            activeFont[ToolbarType.UnregisterClient(33301)] = 186;
            activeFont[ToolbarType.UnregisterClient(33324)] = 187;
            activeFont[ToolbarType.UnregisterClient(33356)] = 188;
            activeFont[ToolbarType.UnregisterClient(32696)] = 189;
            activeFont[ToolbarType.UnregisterClient(32566)] = 190;
            activeFont[ToolbarType.UnregisterClient(33456)] = 191;
            activeFont[ToolbarType.UnregisterClient(33401)] = 192;
            activeFont[ToolbarType.UnregisterClient(33414)] = 193;
            activeFont[ToolbarType.UnregisterClient(33480)] = 194;
            activeFont[ToolbarType.UnregisterClient(33437)] = 195;
            activeFont[ToolbarType.UnregisterClient(33469)] = 196;
            activeFont[ToolbarType.UnregisterClient(32513)] = 197;
            activeFont[ToolbarType.UnregisterClient(33493)] = 198;
            activeFont[ToolbarType.UnregisterClient(33565)] = 199;
            activeFont[ToolbarType.UnregisterClient(33510)] = 200;
            activeFont[ToolbarType.UnregisterClient(33523)] = 201;
            activeFont[ToolbarType.UnregisterClient(33546)] = 202;
            activeFont[ToolbarType.UnregisterClient(33633)] = 203;
            activeFont[ToolbarType.UnregisterClient(33578)] = 204;
            activeFont[ToolbarType.UnregisterClient(33591)] = 205;
            activeFont[ToolbarType.UnregisterClient(33614)] = 206;
            activeFont[ToolbarType.UnregisterClient(32866)] = 207;
            activeFont[ToolbarType.UnregisterClient(33646)] = 208;
            activeFont[ToolbarType.UnregisterClient(33714)] = 209;
            // This is the final and highest value, 222. There are 223 writes in all. Because 32041
            // repeats, the table holds at most 217 entries, and fewer if other arguments return
            // equal strings. Values 95, 97, 109, 111, 112 and 117 are written only on the 32041
            // lines, so none of them remains as a value once the method finishes.
            activeFont[ToolbarType.UnregisterClient(33659)] = 210;
            activeFont[ToolbarType.UnregisterClient(33672)] = 211;
            activeFont[ToolbarType.UnregisterClient(33727)] = 212;
            activeFont[ToolbarType.UnregisterClient(33695)] = 213;
            activeFont[ToolbarType.UnregisterClient(32728)] = 214;
            activeFont[ToolbarType.UnregisterClient(32548)] = 215;
            activeFont[ToolbarType.UnregisterClient(33808)] = 216;
            activeFont[ToolbarType.UnregisterClient(33753)] = 217;
            activeFont[ToolbarType.UnregisterClient(33766)] = 218;
            activeFont[ToolbarType.UnregisterClient(33789)] = 219;
            activeFont[ToolbarType.UnregisterClient(33821)] = 220;
            activeFont[ToolbarType.UnregisterClient(32773)] = 221;
            activeFont[ToolbarType.UnregisterClient(33834)] = 222;
        }
    }
}
#pragma warning restore 1591 // restore warnings about XML documentation
