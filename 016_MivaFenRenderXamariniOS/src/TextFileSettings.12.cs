/*
 * Builds the static lookup table handlerList, which maps strings to integer positions for the
 * TextFileSettings class. GenerateCommand replaces handlerList with a new Dictionary<string, int>.
 * It then calls ToolbarType.UnregisterClient once per integer argument to get each key and stores
 * the positions 0 through 222 in source order. Because handlerList is static, every instance of
 * the class shares whichever table the latest call produced. Any code that reads handlerList needs
 * GenerateCommand to have run first, or it finds whatever value the field held before.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.iOS
{
    internal partial class TextFileSettings : BitmapConverter
    {
        /// <summary>
        /// Fills handlerList from scratch on each call. It takes no input and returns nothing, so
        /// its whole effect is the new table left in the static field. It makes 223 assignments,
        /// one per position 0 through 222. The count of distinct keys can be lower, because any
        /// assignment whose key equals an earlier one replaces that earlier entry.
        /// </summary>
        private static void GenerateCommand()
        {
            // A new dictionary is assigned rather than the old one cleared. Code that kept a
            // reference to an earlier table keeps seeing that table unchanged. The field points at
            // the new, empty table before any entry is added, so a read of handlerList while this
            // method runs sees a partly filled table. No comparer is passed, so keys match by the
            // default string equality, which is ordinal and case-sensitive.
            handlerList = new Dictionary<string, int>();

            // The pattern for every line below: the key is whatever string UnregisterClient
            // returns for the argument, and the value is a literal position. The value is not
            // computed from the argument. Here argument 30922 gives position 0. The indexer setter
            // inserts a new key or overwrites an existing one and never throws for duplicates. A
            // null key from UnregisterClient would make the setter throw ArgumentNullException,
            // which would leave handlerList partly filled.
            handlerList[ToolbarType.UnregisterClient(30922)] = 0;
            handlerList[ToolbarType.UnregisterClient(30933)] = 1;
            handlerList[ToolbarType.UnregisterClient(30946)] = 2;
            handlerList[ToolbarType.UnregisterClient(30963)] = 3;
            handlerList[ToolbarType.UnregisterClient(30984)] = 4;
            handlerList[ToolbarType.UnregisterClient(30997)] = 5;
            handlerList[ToolbarType.UnregisterClient(31012)] = 6;
            handlerList[ToolbarType.UnregisterClient(31807)] = 7;
            handlerList[ToolbarType.UnregisterClient(31052)] = 8;
            handlerList[ToolbarType.UnregisterClient(31071)] = 9;
            handlerList[ToolbarType.UnregisterClient(31092)] = 10;
            handlerList[ToolbarType.UnregisterClient(31109)] = 11;
            handlerList[ToolbarType.UnregisterClient(31118)] = 12;
            // Argument 31129 is used again later for position 140. If both calls return the same
            // string, the table ends with that key mapped to 140, and position 13 is not found
            // under it.
            handlerList[ToolbarType.UnregisterClient(31129)] = 13;
            handlerList[ToolbarType.UnregisterClient(31142)] = 14;
            handlerList[ToolbarType.UnregisterClient(31155)] = 15;
            handlerList[ToolbarType.UnregisterClient(31166)] = 16;
            handlerList[ToolbarType.UnregisterClient(31175)] = 17;
            handlerList[ToolbarType.UnregisterClient(31182)] = 18;
            handlerList[ToolbarType.UnregisterClient(31189)] = 19;
            handlerList[ToolbarType.UnregisterClient(31200)] = 20;
            handlerList[ToolbarType.UnregisterClient(31209)] = 21;
            handlerList[ToolbarType.UnregisterClient(31218)] = 22;
            handlerList[ToolbarType.UnregisterClient(31225)] = 23;
            handlerList[ToolbarType.UnregisterClient(31236)] = 24;
            handlerList[ToolbarType.UnregisterClient(31247)] = 25;
            handlerList[ToolbarType.UnregisterClient(31256)] = 26;
            handlerList[ToolbarType.UnregisterClient(31267)] = 27;
            handlerList[ToolbarType.UnregisterClient(31286)] = 28;
            handlerList[ToolbarType.UnregisterClient(31295)] = 29;
            handlerList[ToolbarType.UnregisterClient(31306)] = 30;
            handlerList[ToolbarType.UnregisterClient(31321)] = 31;
            handlerList[ToolbarType.UnregisterClient(31338)] = 32;
            // From here the arguments rise by a steady step of 3, while the positions still rise
            // by 1 per line.
            handlerList[ToolbarType.UnregisterClient(31343)] = 33;
            handlerList[ToolbarType.UnregisterClient(31346)] = 34;
            handlerList[ToolbarType.UnregisterClient(31349)] = 35;
            handlerList[ToolbarType.UnregisterClient(31352)] = 36;
            handlerList[ToolbarType.UnregisterClient(31355)] = 37;
            handlerList[ToolbarType.UnregisterClient(31358)] = 38;
            handlerList[ToolbarType.UnregisterClient(31361)] = 39;
            // This argument is far below its neighbours, but it is handled the same way. Its
            // position, 40, comes from the line order and not from the argument.
            handlerList[ToolbarType.UnregisterClient(166)] = 40;
            handlerList[ToolbarType.UnregisterClient(31364)] = 41;
            handlerList[ToolbarType.UnregisterClient(31367)] = 42;
            handlerList[ToolbarType.UnregisterClient(31370)] = 43;
            handlerList[ToolbarType.UnregisterClient(31373)] = 44;
            handlerList[ToolbarType.UnregisterClient(31376)] = 45;
            handlerList[ToolbarType.UnregisterClient(31379)] = 46;
            handlerList[ToolbarType.UnregisterClient(31382)] = 47;
            handlerList[ToolbarType.UnregisterClient(31385)] = 48;
            handlerList[ToolbarType.UnregisterClient(31388)] = 49;
            handlerList[ToolbarType.UnregisterClient(31391)] = 50;
            handlerList[ToolbarType.UnregisterClient(31394)] = 51;
            handlerList[ToolbarType.UnregisterClient(31397)] = 52;
            handlerList[ToolbarType.UnregisterClient(31400)] = 53;
            // Like 166 above, this small argument breaks the run of step-3 arguments without
            // changing how its position is assigned. Its position is 54.
            handlerList[ToolbarType.UnregisterClient(163)] = 54;
            handlerList[ToolbarType.UnregisterClient(31403)] = 55;
            handlerList[ToolbarType.UnregisterClient(31406)] = 56;
            handlerList[ToolbarType.UnregisterClient(31409)] = 57;
            handlerList[ToolbarType.UnregisterClient(31412)] = 58;
            handlerList[ToolbarType.UnregisterClient(31415)] = 59;
            // The steady step of 3 ends here. From this point the arguments no longer follow one
            // spacing, but the positions still count up by one per line.
            handlerList[ToolbarType.UnregisterClient(31438)] = 60;
            handlerList[ToolbarType.UnregisterClient(31457)] = 61;
            handlerList[ToolbarType.UnregisterClient(31482)] = 62;
            handlerList[ToolbarType.UnregisterClient(31505)] = 63;
            handlerList[ToolbarType.UnregisterClient(32229)] = 64;
            handlerList[ToolbarType.UnregisterClient(31545)] = 65;
            handlerList[ToolbarType.UnregisterClient(31548)] = 66;
            handlerList[ToolbarType.UnregisterClient(31551)] = 67;
            handlerList[ToolbarType.UnregisterClient(31554)] = 68;
            handlerList[ToolbarType.UnregisterClient(31557)] = 69;
            handlerList[ToolbarType.UnregisterClient(31560)] = 70;
            handlerList[ToolbarType.UnregisterClient(31563)] = 71;
            handlerList[ToolbarType.UnregisterClient(31566)] = 72;
            handlerList[ToolbarType.UnregisterClient(31569)] = 73;
            handlerList[ToolbarType.UnregisterClient(31572)] = 74;
            handlerList[ToolbarType.UnregisterClient(31575)] = 75;
            handlerList[ToolbarType.UnregisterClient(31578)] = 76;
            handlerList[ToolbarType.UnregisterClient(31581)] = 77;
            handlerList[ToolbarType.UnregisterClient(31584)] = 78;
            handlerList[ToolbarType.UnregisterClient(31587)] = 79;
            handlerList[ToolbarType.UnregisterClient(31590)] = 80;
            handlerList[ToolbarType.UnregisterClient(31593)] = 81;
            handlerList[ToolbarType.UnregisterClient(31596)] = 82;
            handlerList[ToolbarType.UnregisterClient(31599)] = 83;
            handlerList[ToolbarType.UnregisterClient(31602)] = 84;
            handlerList[ToolbarType.UnregisterClient(31605)] = 85;
            handlerList[ToolbarType.UnregisterClient(31608)] = 86;
            handlerList[ToolbarType.UnregisterClient(31611)] = 87;
            handlerList[ToolbarType.UnregisterClient(31614)] = 88;
            handlerList[ToolbarType.UnregisterClient(31617)] = 89;
            handlerList[ToolbarType.UnregisterClient(31620)] = 90;
            handlerList[ToolbarType.UnregisterClient(31623)] = 91;
            handlerList[ToolbarType.UnregisterClient(31642)] = 92;
            handlerList[ToolbarType.UnregisterClient(31649)] = 93;
            handlerList[ToolbarType.UnregisterClient(31670)] = 94;
            // First of several assignments that use argument 32041, for positions 95, 97, 109,
            // 111, 112, 117 and 125. If UnregisterClient returns the same string for equal
            // arguments, those seven lines write one key. Because later writes win, that key ends
            // mapped to 125, and looking up its string never yields 95, 97, 109, 111, 112 or 117.
            handlerList[ToolbarType.UnregisterClient(32041)] = 95;
            handlerList[ToolbarType.UnregisterClient(38015)] = 96;
            // Another use of argument 32041. It overwrites position 95 whenever this call returns
            // the same key string as the one before.
            handlerList[ToolbarType.UnregisterClient(32041)] = 97;
            handlerList[ToolbarType.UnregisterClient(32054)] = 98;
            // From here the arguments jump around with no fixed order. Only the positions on the
            // right side keep their strict sequence.
            handlerList[ToolbarType.UnregisterClient(31762)] = 99;
            handlerList[ToolbarType.UnregisterClient(32083)] = 100;
            handlerList[ToolbarType.UnregisterClient(32164)] = 101;
            handlerList[ToolbarType.UnregisterClient(31961)] = 102;
            handlerList[ToolbarType.UnregisterClient(31974)] = 103;
            handlerList[ToolbarType.UnregisterClient(32251)] = 104;
            handlerList[ToolbarType.UnregisterClient(32181)] = 105;
            handlerList[ToolbarType.UnregisterClient(33275)] = 106;
            handlerList[ToolbarType.UnregisterClient(31882)] = 107;
            handlerList[ToolbarType.UnregisterClient(32483)] = 108;
            // Another use of argument 32041, position 109. It is subject to the same overwrite as
            // the other lines with this argument.
            handlerList[ToolbarType.UnregisterClient(32041)] = 109;
            handlerList[ToolbarType.UnregisterClient(33388)] = 110;
            // Together with the next line, this repeats argument 32041 for positions 111 and 112.
            // The second of the two assignments runs last, so it decides the value unless a later
            // line reuses the key.
            handlerList[ToolbarType.UnregisterClient(32041)] = 111;
            handlerList[ToolbarType.UnregisterClient(32041)] = 112;
            handlerList[ToolbarType.UnregisterClient(31526)] = 113;
            handlerList[ToolbarType.UnregisterClient(31031)] = 114;
            handlerList[ToolbarType.UnregisterClient(31830)] = 115;
            handlerList[ToolbarType.UnregisterClient(32108)] = 116;
            // Another use of argument 32041, position 117. It still gets overwritten by the final
            // use at position 125 when the strings match.
            handlerList[ToolbarType.UnregisterClient(32041)] = 117;
            handlerList[ToolbarType.UnregisterClient(31948)] = 118;
            handlerList[ToolbarType.UnregisterClient(32416)] = 119;
            handlerList[ToolbarType.UnregisterClient(32272)] = 120;
            handlerList[ToolbarType.UnregisterClient(32636)] = 121;
            handlerList[ToolbarType.UnregisterClient(33740)] = 122;
            handlerList[ToolbarType.UnregisterClient(31909)] = 123;
            handlerList[ToolbarType.UnregisterClient(32561)] = 124;
            // Last use of argument 32041. When the returned strings are equal, this position, 125,
            // is the value that stays in the table for that key.
            handlerList[ToolbarType.UnregisterClient(32041)] = 125;
            handlerList[ToolbarType.UnregisterClient(33853)] = 126;
            handlerList[ToolbarType.UnregisterClient(33369)] = 127;
            handlerList[ToolbarType.UnregisterClient(31691)] = 128;
            handlerList[ToolbarType.UnregisterClient(31712)] = 129;
            handlerList[ToolbarType.UnregisterClient(31721)] = 130;
            handlerList[ToolbarType.UnregisterClient(31790)] = 131;
            handlerList[ToolbarType.UnregisterClient(31755)] = 132;
            handlerList[ToolbarType.UnregisterClient(32741)] = 133;
            handlerList[ToolbarType.UnregisterClient(31775)] = 134;
            handlerList[ToolbarType.UnregisterClient(32326)] = 135;
            handlerList[ToolbarType.UnregisterClient(32917)] = 136;
            handlerList[ToolbarType.UnregisterClient(32434)] = 137;
            handlerList[ToolbarType.UnregisterClient(31855)] = 138;
            handlerList[ToolbarType.UnregisterClient(32610)] = 139;
            // Argument 31129 also appears at position 13. If both calls give the same string, this
            // later assignment replaces 13 with 140 under that key.
            handlerList[ToolbarType.UnregisterClient(31129)] = 140;
            handlerList[ToolbarType.UnregisterClient(32834)] = 141;
            handlerList[ToolbarType.UnregisterClient(32283)] = 142;
            handlerList[ToolbarType.UnregisterClient(32760)] = 143;
            handlerList[ToolbarType.UnregisterClient(32677)] = 144;
            handlerList[ToolbarType.UnregisterClient(32811)] = 145;
            handlerList[ToolbarType.UnregisterClient(32890)] = 146;
            handlerList[ToolbarType.UnregisterClient(32240)] = 147;
            // Arguments in this part of the table are no longer in rising order. Some later lines
            // use smaller arguments than earlier ones, for example 32429 at position 165 after
            // 33004 at position 164.
            handlerList[ToolbarType.UnregisterClient(32631)] = 148;
            handlerList[ToolbarType.UnregisterClient(32022)] = 149;
            handlerList[ToolbarType.UnregisterClient(31993)] = 150;
            handlerList[ToolbarType.UnregisterClient(32352)] = 151;
            handlerList[ToolbarType.UnregisterClient(32587)] = 152;
            handlerList[ToolbarType.UnregisterClient(32488)] = 153;
            handlerList[ToolbarType.UnregisterClient(32135)] = 154;
            handlerList[ToolbarType.UnregisterClient(32707)] = 155;
            handlerList[ToolbarType.UnregisterClient(32662)] = 156;
            handlerList[ToolbarType.UnregisterClient(32784)] = 157;
            handlerList[ToolbarType.UnregisterClient(32204)] = 158;
            handlerList[ToolbarType.UnregisterClient(32991)] = 159;
            handlerList[ToolbarType.UnregisterClient(32936)] = 160;
            handlerList[ToolbarType.UnregisterClient(32949)] = 161;
            handlerList[ToolbarType.UnregisterClient(33015)] = 162;
            handlerList[ToolbarType.UnregisterClient(32972)] = 163;
            handlerList[ToolbarType.UnregisterClient(33004)] = 164;
            handlerList[ToolbarType.UnregisterClient(32429)] = 165;
            handlerList[ToolbarType.UnregisterClient(33028)] = 166;
            handlerList[ToolbarType.UnregisterClient(33100)] = 167;
            handlerList[ToolbarType.UnregisterClient(33045)] = 168;
            handlerList[ToolbarType.UnregisterClient(33058)] = 169;
            handlerList[ToolbarType.UnregisterClient(33081)] = 170;
            handlerList[ToolbarType.UnregisterClient(33168)] = 171;
            handlerList[ToolbarType.UnregisterClient(33113)] = 172;
            handlerList[ToolbarType.UnregisterClient(33126)] = 173;
            handlerList[ToolbarType.UnregisterClient(33149)] = 174;
            handlerList[ToolbarType.UnregisterClient(32655)] = 175;
            handlerList[ToolbarType.UnregisterClient(33181)] = 176;
            handlerList[ToolbarType.UnregisterClient(33249)] = 177;
            handlerList[ToolbarType.UnregisterClient(33194)] = 178;
            handlerList[ToolbarType.UnregisterClient(33207)] = 179;
            handlerList[ToolbarType.UnregisterClient(33262)] = 180;
            handlerList[ToolbarType.UnregisterClient(33230)] = 181;
            handlerList[ToolbarType.UnregisterClient(32873)] = 182;
            handlerList[ToolbarType.UnregisterClient(32470)] = 183;
            handlerList[ToolbarType.UnregisterClient(33343)] = 184;
            handlerList[ToolbarType.UnregisterClient(33288)] = 185;
            handlerList[ToolbarType.UnregisterClient(33301)] = 186;
            handlerList[ToolbarType.UnregisterClient(33324)] = 187;
            // The positions keep counting up by one per line in source order, so an entry's value
            // is its line order within the method.
            handlerList[ToolbarType.UnregisterClient(33356)] = 188;
            handlerList[ToolbarType.UnregisterClient(32696)] = 189;
            handlerList[ToolbarType.UnregisterClient(32566)] = 190;
            handlerList[ToolbarType.UnregisterClient(33456)] = 191;
            handlerList[ToolbarType.UnregisterClient(33401)] = 192;
            handlerList[ToolbarType.UnregisterClient(33414)] = 193;
            handlerList[ToolbarType.UnregisterClient(33480)] = 194;
            handlerList[ToolbarType.UnregisterClient(33437)] = 195;
            handlerList[ToolbarType.UnregisterClient(33469)] = 196;
            handlerList[ToolbarType.UnregisterClient(32513)] = 197;
            handlerList[ToolbarType.UnregisterClient(33493)] = 198;
            handlerList[ToolbarType.UnregisterClient(33565)] = 199;
            handlerList[ToolbarType.UnregisterClient(33510)] = 200;
            handlerList[ToolbarType.UnregisterClient(33523)] = 201;
            handlerList[ToolbarType.UnregisterClient(33546)] = 202;
            handlerList[ToolbarType.UnregisterClient(33633)] = 203;
            handlerList[ToolbarType.UnregisterClient(33578)] = 204;
            handlerList[ToolbarType.UnregisterClient(33591)] = 205;
            handlerList[ToolbarType.UnregisterClient(33614)] = 206;
            handlerList[ToolbarType.UnregisterClient(32866)] = 207;
            handlerList[ToolbarType.UnregisterClient(33646)] = 208;
            handlerList[ToolbarType.UnregisterClient(33714)] = 209;
            handlerList[ToolbarType.UnregisterClient(33659)] = 210;
            handlerList[ToolbarType.UnregisterClient(33672)] = 211;
            handlerList[ToolbarType.UnregisterClient(33727)] = 212;
            handlerList[ToolbarType.UnregisterClient(33695)] = 213;
            handlerList[ToolbarType.UnregisterClient(32728)] = 214;
            handlerList[ToolbarType.UnregisterClient(32548)] = 215;
            handlerList[ToolbarType.UnregisterClient(33808)] = 216;
            handlerList[ToolbarType.UnregisterClient(33753)] = 217;
            handlerList[ToolbarType.UnregisterClient(33766)] = 218;
            handlerList[ToolbarType.UnregisterClient(33789)] = 219;
            handlerList[ToolbarType.UnregisterClient(33821)] = 220;
            handlerList[ToolbarType.UnregisterClient(32773)] = 221;
            // Last assignment; 222 is the highest position stored. Looking up a string that no
            // line added makes the indexer getter throw KeyNotFoundException. TryGetValue instead
            // returns false and sets its out value to 0, and 0 is also the value stored at
            // position 0.
            handlerList[ToolbarType.UnregisterClient(33834)] = 222;
        }
    }
}
