/*
 * Builds a string-to-integer lookup table in the shared static field wrapperSet. The one method
 * replaces the field with a new Dictionary and makes 223 assignments to it. Each key is the string
 * that AspectEventArgs.AddConnection returns for an integer argument, and each value is that
 * assignment's place in the sequence, 0 through 222. The field is assigned before it is filled, so
 * code reading wrapperSet while the method runs can see a partly filled table. Once the method
 * returns, every assignment has been applied. The method returns nothing, so callers see its
 * result only through the field.
 */
using System.Collections.Generic;
using UIKit;

namespace MivaFen.Render.Xamarin.iOS
{
    internal partial class EmulatorOptions : ControlList
    {
        /// <summary>
        /// Rebuilds wrapperSet from scratch on every call rather than merging into the existing
        /// table. A second call drops the earlier dictionary and all its entries. The new table
        /// matches the first one only if AddConnection returns the same strings for the same
        /// arguments each time. Because values come from line order, inserting, removing or
        /// reordering a line here shifts the numbers of every later entry. Any code that holds on
        /// to those numbers would then need changing too.
        /// </summary>
        private static void ToggleClient()
        {
            // Creating a new Dictionary instead of clearing the old one means anything still
            // holding the previous instance keeps its old contents. The default string comparer is
            // used, so keys match only on exact, case-sensitive ordinal equality.
            wrapperSet = new Dictionary<string, int>();
            // Every line uses the indexer setter rather than Add. A key that is already present is
            // therefore overwritten and raises no exception. A null key would still make the
            // dictionary throw ArgumentNullException. The value is the running position: this
            // first entry maps to 0, the next to 1, and so on down to 222 on the last line.
            wrapperSet[AspectEventArgs.AddConnection(30922)] = 0;
            wrapperSet[AspectEventArgs.AddConnection(30933)] = 1;
            wrapperSet[AspectEventArgs.AddConnection(30946)] = 2;
            wrapperSet[AspectEventArgs.AddConnection(30963)] = 3;
            wrapperSet[AspectEventArgs.AddConnection(30984)] = 4;
            wrapperSet[AspectEventArgs.AddConnection(30997)] = 5;
            wrapperSet[AspectEventArgs.AddConnection(31012)] = 6;
            // The arguments do not rise strictly with the values. Here 31807 sits between 31012
            // and 31052, yet its value is still 7, the next number in line order. This shows the
            // value depends on an entry's position, not on its argument.
            wrapperSet[AspectEventArgs.AddConnection(31807)] = 7;
            wrapperSet[AspectEventArgs.AddConnection(31052)] = 8;
            wrapperSet[AspectEventArgs.AddConnection(31071)] = 9;
            wrapperSet[AspectEventArgs.AddConnection(31092)] = 10;
            wrapperSet[AspectEventArgs.AddConnection(31109)] = 11;
            wrapperSet[AspectEventArgs.AddConnection(31118)] = 12;
            // Argument 31129 is passed here for value 13 and again later for value 140. If both
            // calls return the same string, the later assignment replaces this one. That key then
            // ends mapped to 140, and no key maps to 13.
            wrapperSet[AspectEventArgs.AddConnection(31129)] = 13;
            wrapperSet[AspectEventArgs.AddConnection(31142)] = 14;
            wrapperSet[AspectEventArgs.AddConnection(31155)] = 15;
            wrapperSet[AspectEventArgs.AddConnection(31166)] = 16;
            wrapperSet[AspectEventArgs.AddConnection(31175)] = 17;
            wrapperSet[AspectEventArgs.AddConnection(31182)] = 18;
            wrapperSet[AspectEventArgs.AddConnection(31189)] = 19;
            wrapperSet[AspectEventArgs.AddConnection(31200)] = 20;
            wrapperSet[AspectEventArgs.AddConnection(31209)] = 21;
            wrapperSet[AspectEventArgs.AddConnection(31218)] = 22;
            wrapperSet[AspectEventArgs.AddConnection(31225)] = 23;
            wrapperSet[AspectEventArgs.AddConnection(31236)] = 24;
            wrapperSet[AspectEventArgs.AddConnection(31247)] = 25;
            wrapperSet[AspectEventArgs.AddConnection(31256)] = 26;
            wrapperSet[AspectEventArgs.AddConnection(31267)] = 27;
            wrapperSet[AspectEventArgs.AddConnection(31286)] = 28;
            wrapperSet[AspectEventArgs.AddConnection(31295)] = 29;
            wrapperSet[AspectEventArgs.AddConnection(31306)] = 30;
            wrapperSet[AspectEventArgs.AddConnection(31321)] = 31;
            wrapperSet[AspectEventArgs.AddConnection(31338)] = 32;
            wrapperSet[AspectEventArgs.AddConnection(31343)] = 33;
            wrapperSet[AspectEventArgs.AddConnection(31346)] = 34;
            wrapperSet[AspectEventArgs.AddConnection(31349)] = 35;
            wrapperSet[AspectEventArgs.AddConnection(31352)] = 36;
            wrapperSet[AspectEventArgs.AddConnection(31355)] = 37;
            wrapperSet[AspectEventArgs.AddConnection(31358)] = 38;
            wrapperSet[AspectEventArgs.AddConnection(31361)] = 39;
            // Small arguments, such as 166 here and 163 for value 54, go through the same call as
            // the larger ones. Their results are stored like any other key, and their values still
            // follow line order: 40 here, 54 there.
            wrapperSet[AspectEventArgs.AddConnection(166)] = 40;
            wrapperSet[AspectEventArgs.AddConnection(31364)] = 41;
            wrapperSet[AspectEventArgs.AddConnection(31367)] = 42;
            wrapperSet[AspectEventArgs.AddConnection(31370)] = 43;
            wrapperSet[AspectEventArgs.AddConnection(31373)] = 44;
            wrapperSet[AspectEventArgs.AddConnection(31376)] = 45;
            wrapperSet[AspectEventArgs.AddConnection(31379)] = 46;
            wrapperSet[AspectEventArgs.AddConnection(31382)] = 47;
            wrapperSet[AspectEventArgs.AddConnection(31385)] = 48;
            wrapperSet[AspectEventArgs.AddConnection(31388)] = 49;
            wrapperSet[AspectEventArgs.AddConnection(31391)] = 50;
            wrapperSet[AspectEventArgs.AddConnection(31394)] = 51;
            wrapperSet[AspectEventArgs.AddConnection(31397)] = 52;
            wrapperSet[AspectEventArgs.AddConnection(31400)] = 53;
            wrapperSet[AspectEventArgs.AddConnection(163)] = 54;
            wrapperSet[AspectEventArgs.AddConnection(31403)] = 55;
            wrapperSet[AspectEventArgs.AddConnection(31406)] = 56;
            wrapperSet[AspectEventArgs.AddConnection(31409)] = 57;
            wrapperSet[AspectEventArgs.AddConnection(31412)] = 58;
            wrapperSet[AspectEventArgs.AddConnection(31415)] = 59;
            wrapperSet[AspectEventArgs.AddConnection(31438)] = 60;
            wrapperSet[AspectEventArgs.AddConnection(31457)] = 61;
            wrapperSet[AspectEventArgs.AddConnection(31482)] = 62;
            wrapperSet[AspectEventArgs.AddConnection(31505)] = 63;
            wrapperSet[AspectEventArgs.AddConnection(32229)] = 64;
            wrapperSet[AspectEventArgs.AddConnection(31545)] = 65;
            wrapperSet[AspectEventArgs.AddConnection(31548)] = 66;
            wrapperSet[AspectEventArgs.AddConnection(31551)] = 67;
            wrapperSet[AspectEventArgs.AddConnection(31554)] = 68;
            wrapperSet[AspectEventArgs.AddConnection(31557)] = 69;
            wrapperSet[AspectEventArgs.AddConnection(31560)] = 70;
            wrapperSet[AspectEventArgs.AddConnection(31563)] = 71;
            wrapperSet[AspectEventArgs.AddConnection(31566)] = 72;
            wrapperSet[AspectEventArgs.AddConnection(31569)] = 73;
            wrapperSet[AspectEventArgs.AddConnection(31572)] = 74;
            wrapperSet[AspectEventArgs.AddConnection(31575)] = 75;
            wrapperSet[AspectEventArgs.AddConnection(31578)] = 76;
            wrapperSet[AspectEventArgs.AddConnection(31581)] = 77;
            wrapperSet[AspectEventArgs.AddConnection(31584)] = 78;
            wrapperSet[AspectEventArgs.AddConnection(31587)] = 79;
            wrapperSet[AspectEventArgs.AddConnection(31590)] = 80;
            wrapperSet[AspectEventArgs.AddConnection(31593)] = 81;
            wrapperSet[AspectEventArgs.AddConnection(31596)] = 82;
            wrapperSet[AspectEventArgs.AddConnection(31599)] = 83;
            wrapperSet[AspectEventArgs.AddConnection(31602)] = 84;
            wrapperSet[AspectEventArgs.AddConnection(31605)] = 85;
            wrapperSet[AspectEventArgs.AddConnection(31608)] = 86;
            wrapperSet[AspectEventArgs.AddConnection(31611)] = 87;
            wrapperSet[AspectEventArgs.AddConnection(31614)] = 88;
            wrapperSet[AspectEventArgs.AddConnection(31617)] = 89;
            wrapperSet[AspectEventArgs.AddConnection(31620)] = 90;
            wrapperSet[AspectEventArgs.AddConnection(31623)] = 91;
            wrapperSet[AspectEventArgs.AddConnection(31642)] = 92;
            wrapperSet[AspectEventArgs.AddConnection(31649)] = 93;
            wrapperSet[AspectEventArgs.AddConnection(31670)] = 94;
            // Argument 32041 first appears here, for value 95. It is passed again for values 97,
            // 109, 111, 112, 117 and 125. When those calls return equal strings, each assignment
            // overwrites the previous one. As a trace, the entry holds 95 after this line, 97
            // after the next use, and so on, ending at 125. Values 95, 97, 109, 111, 112 and 117
            // are then not reachable through that key.
            wrapperSet[AspectEventArgs.AddConnection(32041)] = 95;
            wrapperSet[AspectEventArgs.AddConnection(38015)] = 96;
            // Second use of argument 32041. With an equal key, this replaces the 95 stored two
            // lines above with 97.
            wrapperSet[AspectEventArgs.AddConnection(32041)] = 97;
            wrapperSet[AspectEventArgs.AddConnection(32054)] = 98;
            wrapperSet[AspectEventArgs.AddConnection(31762)] = 99;
            wrapperSet[AspectEventArgs.AddConnection(32083)] = 100;
            wrapperSet[AspectEventArgs.AddConnection(32164)] = 101;
            wrapperSet[AspectEventArgs.AddConnection(31961)] = 102;
            wrapperSet[AspectEventArgs.AddConnection(31974)] = 103;
            wrapperSet[AspectEventArgs.AddConnection(32251)] = 104;
            wrapperSet[AspectEventArgs.AddConnection(32181)] = 105;
            wrapperSet[AspectEventArgs.AddConnection(33275)] = 106;
            wrapperSet[AspectEventArgs.AddConnection(31882)] = 107;
            wrapperSet[AspectEventArgs.AddConnection(32483)] = 108;
            // Third use of argument 32041, raising that key from 97 to 109 when the strings agree.
            wrapperSet[AspectEventArgs.AddConnection(32041)] = 109;
            wrapperSet[AspectEventArgs.AddConnection(33388)] = 110;
            wrapperSet[AspectEventArgs.AddConnection(32041)] = 111;
            // The fourth and fifth uses of argument 32041 sit on consecutive lines for 111 and
            // 112. The first of the pair is overwritten straight away when both calls give the
            // same key.
            wrapperSet[AspectEventArgs.AddConnection(32041)] = 112;
            wrapperSet[AspectEventArgs.AddConnection(31526)] = 113;
            wrapperSet[AspectEventArgs.AddConnection(31031)] = 114;
            wrapperSet[AspectEventArgs.AddConnection(31830)] = 115;
            wrapperSet[AspectEventArgs.AddConnection(32108)] = 116;
            // Sixth use of argument 32041, for value 117. It is still not the final one, so with
            // matching strings this value is also replaced later.
            wrapperSet[AspectEventArgs.AddConnection(32041)] = 117;
            wrapperSet[AspectEventArgs.AddConnection(31948)] = 118;
            wrapperSet[AspectEventArgs.AddConnection(32416)] = 119;
            wrapperSet[AspectEventArgs.AddConnection(32272)] = 120;
            wrapperSet[AspectEventArgs.AddConnection(32636)] = 121;
            wrapperSet[AspectEventArgs.AddConnection(33740)] = 122;
            wrapperSet[AspectEventArgs.AddConnection(31909)] = 123;
            wrapperSet[AspectEventArgs.AddConnection(32561)] = 124;
            // Last use of argument 32041. When the repeated calls agree, this assignment sets the
            // value that key keeps once the method returns: 125.
            wrapperSet[AspectEventArgs.AddConnection(32041)] = 125;
            wrapperSet[AspectEventArgs.AddConnection(33853)] = 126;
            wrapperSet[AspectEventArgs.AddConnection(33369)] = 127;
            // Values keep counting up by one per line while the arguments move up and down. A
            // lookup that finds one of these keys yields the number of the last line that assigned
            // it, not a number derived from the argument.
            wrapperSet[AspectEventArgs.AddConnection(31691)] = 128;
            wrapperSet[AspectEventArgs.AddConnection(31712)] = 129;
            wrapperSet[AspectEventArgs.AddConnection(31721)] = 130;
            wrapperSet[AspectEventArgs.AddConnection(31790)] = 131;
            wrapperSet[AspectEventArgs.AddConnection(31755)] = 132;
            wrapperSet[AspectEventArgs.AddConnection(32741)] = 133;
            wrapperSet[AspectEventArgs.AddConnection(31775)] = 134;
            wrapperSet[AspectEventArgs.AddConnection(32326)] = 135;
            wrapperSet[AspectEventArgs.AddConnection(32917)] = 136;
            wrapperSet[AspectEventArgs.AddConnection(32434)] = 137;
            wrapperSet[AspectEventArgs.AddConnection(31855)] = 138;
            wrapperSet[AspectEventArgs.AddConnection(32610)] = 139;
            // Second use of argument 31129; the first was for value 13. With matching strings,
            // this is the assignment that survives, leaving that key at 140.
            wrapperSet[AspectEventArgs.AddConnection(31129)] = 140;
            wrapperSet[AspectEventArgs.AddConnection(32834)] = 141;
            wrapperSet[AspectEventArgs.AddConnection(32283)] = 142;
            wrapperSet[AspectEventArgs.AddConnection(32760)] = 143;
            wrapperSet[AspectEventArgs.AddConnection(32677)] = 144;
            wrapperSet[AspectEventArgs.AddConnection(32811)] = 145;
            wrapperSet[AspectEventArgs.AddConnection(32890)] = 146;
            wrapperSet[AspectEventArgs.AddConnection(32240)] = 147;
            wrapperSet[AspectEventArgs.AddConnection(32631)] = 148;
            wrapperSet[AspectEventArgs.AddConnection(32022)] = 149;
            wrapperSet[AspectEventArgs.AddConnection(31993)] = 150;
            wrapperSet[AspectEventArgs.AddConnection(32352)] = 151;
            wrapperSet[AspectEventArgs.AddConnection(32587)] = 152;
            wrapperSet[AspectEventArgs.AddConnection(32488)] = 153;
            wrapperSet[AspectEventArgs.AddConnection(32135)] = 154;
            wrapperSet[AspectEventArgs.AddConnection(32707)] = 155;
            wrapperSet[AspectEventArgs.AddConnection(32662)] = 156;
            wrapperSet[AspectEventArgs.AddConnection(32784)] = 157;
            wrapperSet[AspectEventArgs.AddConnection(32204)] = 158;
            wrapperSet[AspectEventArgs.AddConnection(32991)] = 159;
            wrapperSet[AspectEventArgs.AddConnection(32936)] = 160;
            wrapperSet[AspectEventArgs.AddConnection(32949)] = 161;
            wrapperSet[AspectEventArgs.AddConnection(33015)] = 162;
            wrapperSet[AspectEventArgs.AddConnection(32972)] = 163;
            wrapperSet[AspectEventArgs.AddConnection(33004)] = 164;
            wrapperSet[AspectEventArgs.AddConnection(32429)] = 165;
            wrapperSet[AspectEventArgs.AddConnection(33028)] = 166;
            wrapperSet[AspectEventArgs.AddConnection(33100)] = 167;
            wrapperSet[AspectEventArgs.AddConnection(33045)] = 168;
            wrapperSet[AspectEventArgs.AddConnection(33058)] = 169;
            wrapperSet[AspectEventArgs.AddConnection(33081)] = 170;
            wrapperSet[AspectEventArgs.AddConnection(33168)] = 171;
            wrapperSet[AspectEventArgs.AddConnection(33113)] = 172;
            wrapperSet[AspectEventArgs.AddConnection(33126)] = 173;
            wrapperSet[AspectEventArgs.AddConnection(33149)] = 174;
            wrapperSet[AspectEventArgs.AddConnection(32655)] = 175;
            wrapperSet[AspectEventArgs.AddConnection(33181)] = 176;
            wrapperSet[AspectEventArgs.AddConnection(33249)] = 177;
            wrapperSet[AspectEventArgs.AddConnection(33194)] = 178;
            wrapperSet[AspectEventArgs.AddConnection(33207)] = 179;
            wrapperSet[AspectEventArgs.AddConnection(33262)] = 180;
            wrapperSet[AspectEventArgs.AddConnection(33230)] = 181;
            wrapperSet[AspectEventArgs.AddConnection(32873)] = 182;
            wrapperSet[AspectEventArgs.AddConnection(32470)] = 183;
            wrapperSet[AspectEventArgs.AddConnection(33343)] = 184;
            wrapperSet[AspectEventArgs.AddConnection(33288)] = 185;
            wrapperSet[AspectEventArgs.AddConnection(33301)] = 186;
            wrapperSet[AspectEventArgs.AddConnection(33324)] = 187;
            wrapperSet[AspectEventArgs.AddConnection(33356)] = 188;
            wrapperSet[AspectEventArgs.AddConnection(32696)] = 189;
            wrapperSet[AspectEventArgs.AddConnection(32566)] = 190;
            wrapperSet[AspectEventArgs.AddConnection(33456)] = 191;
            wrapperSet[AspectEventArgs.AddConnection(33401)] = 192;
            wrapperSet[AspectEventArgs.AddConnection(33414)] = 193;
            wrapperSet[AspectEventArgs.AddConnection(33480)] = 194;
            wrapperSet[AspectEventArgs.AddConnection(33437)] = 195;
            wrapperSet[AspectEventArgs.AddConnection(33469)] = 196;
            wrapperSet[AspectEventArgs.AddConnection(32513)] = 197;
            wrapperSet[AspectEventArgs.AddConnection(33493)] = 198;
            wrapperSet[AspectEventArgs.AddConnection(33565)] = 199;
            wrapperSet[AspectEventArgs.AddConnection(33510)] = 200;
            wrapperSet[AspectEventArgs.AddConnection(33523)] = 201;
            wrapperSet[AspectEventArgs.AddConnection(33546)] = 202;
            wrapperSet[AspectEventArgs.AddConnection(33633)] = 203;
            wrapperSet[AspectEventArgs.AddConnection(33578)] = 204;
            wrapperSet[AspectEventArgs.AddConnection(33591)] = 205;
            wrapperSet[AspectEventArgs.AddConnection(33614)] = 206;
            wrapperSet[AspectEventArgs.AddConnection(32866)] = 207;
            wrapperSet[AspectEventArgs.AddConnection(33646)] = 208;
            wrapperSet[AspectEventArgs.AddConnection(33714)] = 209;
            wrapperSet[AspectEventArgs.AddConnection(33659)] = 210;
            wrapperSet[AspectEventArgs.AddConnection(33672)] = 211;
            wrapperSet[AspectEventArgs.AddConnection(33727)] = 212;
            wrapperSet[AspectEventArgs.AddConnection(33695)] = 213;
            wrapperSet[AspectEventArgs.AddConnection(32728)] = 214;
            wrapperSet[AspectEventArgs.AddConnection(32548)] = 215;
            wrapperSet[AspectEventArgs.AddConnection(33808)] = 216;
            wrapperSet[AspectEventArgs.AddConnection(33753)] = 217;
            wrapperSet[AspectEventArgs.AddConnection(33766)] = 218;
            wrapperSet[AspectEventArgs.AddConnection(33789)] = 219;
            wrapperSet[AspectEventArgs.AddConnection(33821)] = 220;
            wrapperSet[AspectEventArgs.AddConnection(32773)] = 221;
            // Final assignment, value 222. The method makes 223 assignments. The dictionary ends
            // with 223 entries only if every call returns a distinct string. If the only equal
            // strings come from the repeated arguments 32041 and 31129, the count is 216. In every
            // case, 222 remains the highest value present, since nothing assigns after this line.
            wrapperSet[AspectEventArgs.AddConnection(33834)] = 222;
        }
    }
}
