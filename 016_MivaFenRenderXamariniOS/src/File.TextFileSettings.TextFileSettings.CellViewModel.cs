/*
 * Builds a static lookup from strings to the integers 0 through 222. Each key is the string that
 * ToolbarType.UnregisterClient returns for a number. AllocateProject creates an empty Dictionary,
 * stores it in the static field nextCaption, and then fills it with one indexer assignment per
 * value, in ascending value order. The indexer replaces an existing key rather than throwing. So
 * if two calls return equal strings, the later assignment decides that key's value, and the
 * finished map holds fewer than 223 entries.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.iOS
{
    internal partial class TextFileSettings
    {
        /// <summary>
        /// Each run assigns a brand-new dictionary to nextCaption, so calling it again discards
        /// everything the previous map held, including entries added to it after an earlier build.
        /// </summary>
        private static void AllocateProject()
        {
            // The field is assigned before any entry is added, so readers can see the map while it
            // is being filled. The parameterless constructor uses the default string equality,
            // which is ordinal and case-sensitive, so keys that differ only in letter case are
            // separate entries.
            nextCaption = new Dictionary<string, int>();
            // Each line makes one UnregisterClient call and uses its result as the key. The
            // integer is a literal rather than a counter, so every value here is fixed by what is
            // written on its line. A null result would make the indexer throw
            // ArgumentNullException, ending the method with only the earlier entries in place.
            nextCaption[ToolbarType.UnregisterClient(30922)] = 0;
            nextCaption[ToolbarType.UnregisterClient(30933)] = 1;
            nextCaption[ToolbarType.UnregisterClient(30946)] = 2;
            nextCaption[ToolbarType.UnregisterClient(30963)] = 3;
            nextCaption[ToolbarType.UnregisterClient(30984)] = 4;
            nextCaption[ToolbarType.UnregisterClient(30997)] = 5;
            nextCaption[ToolbarType.UnregisterClient(31012)] = 6;
            nextCaption[ToolbarType.UnregisterClient(31807)] = 7;
            nextCaption[ToolbarType.UnregisterClient(31052)] = 8;
            nextCaption[ToolbarType.UnregisterClient(31071)] = 9;
            nextCaption[ToolbarType.UnregisterClient(31092)] = 10;
            nextCaption[ToolbarType.UnregisterClient(31109)] = 11;
            nextCaption[ToolbarType.UnregisterClient(31118)] = 12;
            // Value 13 may not survive for this key. The same argument, 31129, is passed again
            // later with value 140. If both calls return the same string, that later assignment
            // replaces 13, and no key maps to 13 afterwards.
            nextCaption[ToolbarType.UnregisterClient(31129)] = 13;
            nextCaption[ToolbarType.UnregisterClient(31142)] = 14;
            nextCaption[ToolbarType.UnregisterClient(31155)] = 15;
            nextCaption[ToolbarType.UnregisterClient(31166)] = 16;
            nextCaption[ToolbarType.UnregisterClient(31175)] = 17;
            nextCaption[ToolbarType.UnregisterClient(31182)] = 18;
            nextCaption[ToolbarType.UnregisterClient(31189)] = 19;
            nextCaption[ToolbarType.UnregisterClient(31200)] = 20;
            nextCaption[ToolbarType.UnregisterClient(31209)] = 21;
            nextCaption[ToolbarType.UnregisterClient(31218)] = 22;
            nextCaption[ToolbarType.UnregisterClient(31225)] = 23;
            nextCaption[ToolbarType.UnregisterClient(31236)] = 24;
            nextCaption[ToolbarType.UnregisterClient(31247)] = 25;
            nextCaption[ToolbarType.UnregisterClient(31256)] = 26;
            nextCaption[ToolbarType.UnregisterClient(31267)] = 27;
            nextCaption[ToolbarType.UnregisterClient(31286)] = 28;
            nextCaption[ToolbarType.UnregisterClient(31295)] = 29;
            nextCaption[ToolbarType.UnregisterClient(31306)] = 30;
            nextCaption[ToolbarType.UnregisterClient(31321)] = 31;
            nextCaption[ToolbarType.UnregisterClient(31338)] = 32;
            // The arguments passed from here through value 59 mostly rise in steps of three. The
            // stored value still comes only from the literal on each line, not from any arithmetic
            // on the argument.
            nextCaption[ToolbarType.UnregisterClient(31343)] = 33;
            nextCaption[ToolbarType.UnregisterClient(31346)] = 34;
            nextCaption[ToolbarType.UnregisterClient(31349)] = 35;
            nextCaption[ToolbarType.UnregisterClient(31352)] = 36;
            nextCaption[ToolbarType.UnregisterClient(31355)] = 37;
            nextCaption[ToolbarType.UnregisterClient(31358)] = 38;
            nextCaption[ToolbarType.UnregisterClient(31361)] = 39;
            // This argument, 166, is far below its neighbours, yet it simply receives 40, the next
            // value after 39. The size or order of an argument plays no part in the value it is
            // given.
            nextCaption[ToolbarType.UnregisterClient(166)] = 40;
            nextCaption[ToolbarType.UnregisterClient(31364)] = 41;
            nextCaption[ToolbarType.UnregisterClient(31367)] = 42;
            nextCaption[ToolbarType.UnregisterClient(31370)] = 43;
            nextCaption[ToolbarType.UnregisterClient(31373)] = 44;
            nextCaption[ToolbarType.UnregisterClient(31376)] = 45;
            nextCaption[ToolbarType.UnregisterClient(31379)] = 46;
            nextCaption[ToolbarType.UnregisterClient(31382)] = 47;
            nextCaption[ToolbarType.UnregisterClient(31385)] = 48;
            nextCaption[ToolbarType.UnregisterClient(31388)] = 49;
            nextCaption[ToolbarType.UnregisterClient(31391)] = 50;
            nextCaption[ToolbarType.UnregisterClient(31394)] = 51;
            nextCaption[ToolbarType.UnregisterClient(31397)] = 52;
            nextCaption[ToolbarType.UnregisterClient(31400)] = 53;
            // As with the earlier short argument, 163 breaks the run of arguments but still takes
            // the next value in sequence, 54.
            nextCaption[ToolbarType.UnregisterClient(163)] = 54;
            nextCaption[ToolbarType.UnregisterClient(31403)] = 55;
            nextCaption[ToolbarType.UnregisterClient(31406)] = 56;
            nextCaption[ToolbarType.UnregisterClient(31409)] = 57;
            nextCaption[ToolbarType.UnregisterClient(31412)] = 58;
            nextCaption[ToolbarType.UnregisterClient(31415)] = 59;
            nextCaption[ToolbarType.UnregisterClient(31438)] = 60;
            nextCaption[ToolbarType.UnregisterClient(31457)] = 61;
            nextCaption[ToolbarType.UnregisterClient(31482)] = 62;
            nextCaption[ToolbarType.UnregisterClient(31505)] = 63;
            // The arguments in this run are not sorted, so an argument larger than the following
            // ones, like 32229 here, still stores 64 because of where its line sits.
            nextCaption[ToolbarType.UnregisterClient(32229)] = 64;
            nextCaption[ToolbarType.UnregisterClient(31545)] = 65;
            nextCaption[ToolbarType.UnregisterClient(31548)] = 66;
            nextCaption[ToolbarType.UnregisterClient(31551)] = 67;
            nextCaption[ToolbarType.UnregisterClient(31554)] = 68;
            nextCaption[ToolbarType.UnregisterClient(31557)] = 69;
            nextCaption[ToolbarType.UnregisterClient(31560)] = 70;
            nextCaption[ToolbarType.UnregisterClient(31563)] = 71;
            nextCaption[ToolbarType.UnregisterClient(31566)] = 72;
            nextCaption[ToolbarType.UnregisterClient(31569)] = 73;
            nextCaption[ToolbarType.UnregisterClient(31572)] = 74;
            nextCaption[ToolbarType.UnregisterClient(31575)] = 75;
            nextCaption[ToolbarType.UnregisterClient(31578)] = 76;
            nextCaption[ToolbarType.UnregisterClient(31581)] = 77;
            nextCaption[ToolbarType.UnregisterClient(31584)] = 78;
            nextCaption[ToolbarType.UnregisterClient(31587)] = 79;
            nextCaption[ToolbarType.UnregisterClient(31590)] = 80;
            nextCaption[ToolbarType.UnregisterClient(31593)] = 81;
            nextCaption[ToolbarType.UnregisterClient(31596)] = 82;
            nextCaption[ToolbarType.UnregisterClient(31599)] = 83;
            nextCaption[ToolbarType.UnregisterClient(31602)] = 84;
            nextCaption[ToolbarType.UnregisterClient(31605)] = 85;
            nextCaption[ToolbarType.UnregisterClient(31608)] = 86;
            nextCaption[ToolbarType.UnregisterClient(31611)] = 87;
            nextCaption[ToolbarType.UnregisterClient(31614)] = 88;
            nextCaption[ToolbarType.UnregisterClient(31617)] = 89;
            nextCaption[ToolbarType.UnregisterClient(31620)] = 90;
            nextCaption[ToolbarType.UnregisterClient(31623)] = 91;
            nextCaption[ToolbarType.UnregisterClient(31642)] = 92;
            nextCaption[ToolbarType.UnregisterClient(31649)] = 93;
            nextCaption[ToolbarType.UnregisterClient(31670)] = 94;
            // Argument 32041 is passed here with value 95. It is passed again for values 97, 109,
            // 111, 112, 117 and 125. If UnregisterClient returns the same string each time, each
            // of those assignments overwrites the previous one. A lookup of that key would then
            // return 125, and 95, 97, 109, 111, 112 and 117 would have no key mapping to them.
            nextCaption[ToolbarType.UnregisterClient(32041)] = 95;
            // Adding or moving an entry means editing its literal by hand. Reusing a value already
            // given out is accepted, and two different keys would then share one integer.
            nextCaption[ToolbarType.UnregisterClient(38015)] = 96;
            // If the string matches the one stored for value 95, this assignment replaces 95 with
            // 97 under the same key.
            nextCaption[ToolbarType.UnregisterClient(32041)] = 97;
            nextCaption[ToolbarType.UnregisterClient(32054)] = 98;
            nextCaption[ToolbarType.UnregisterClient(31762)] = 99;
            nextCaption[ToolbarType.UnregisterClient(32083)] = 100;
            nextCaption[ToolbarType.UnregisterClient(32164)] = 101;
            nextCaption[ToolbarType.UnregisterClient(31961)] = 102;
            nextCaption[ToolbarType.UnregisterClient(31974)] = 103;
            nextCaption[ToolbarType.UnregisterClient(32251)] = 104;
            nextCaption[ToolbarType.UnregisterClient(32181)] = 105;
            nextCaption[ToolbarType.UnregisterClient(33275)] = 106;
            nextCaption[ToolbarType.UnregisterClient(31882)] = 107;
            nextCaption[ToolbarType.UnregisterClient(32483)] = 108;
            // This is the third assignment with argument 32041, and it would move that key to 109
            // if the strings are equal.
            nextCaption[ToolbarType.UnregisterClient(32041)] = 109;
            nextCaption[ToolbarType.UnregisterClient(33388)] = 110;
            // The fourth and fifth assignments with argument 32041 follow back to back. With equal
            // strings, the key holds 111 only briefly before it becomes 112.
            nextCaption[ToolbarType.UnregisterClient(32041)] = 111;
            nextCaption[ToolbarType.UnregisterClient(32041)] = 112;
            nextCaption[ToolbarType.UnregisterClient(31526)] = 113;
            nextCaption[ToolbarType.UnregisterClient(31031)] = 114;
            nextCaption[ToolbarType.UnregisterClient(31830)] = 115;
            nextCaption[ToolbarType.UnregisterClient(32108)] = 116;
            // Argument 32041 is passed for value 117 here. With equal strings, its key still
            // changes once more, at value 125.
            nextCaption[ToolbarType.UnregisterClient(32041)] = 117;
            nextCaption[ToolbarType.UnregisterClient(31948)] = 118;
            nextCaption[ToolbarType.UnregisterClient(32416)] = 119;
            nextCaption[ToolbarType.UnregisterClient(32272)] = 120;
            nextCaption[ToolbarType.UnregisterClient(32636)] = 121;
            nextCaption[ToolbarType.UnregisterClient(33740)] = 122;
            nextCaption[ToolbarType.UnregisterClient(31909)] = 123;
            nextCaption[ToolbarType.UnregisterClient(32561)] = 124;
            // This is the last assignment with argument 32041. When every call with that argument
            // returns the same string, the key ends at 125 once the method finishes.
            nextCaption[ToolbarType.UnregisterClient(32041)] = 125;
            nextCaption[ToolbarType.UnregisterClient(33853)] = 126;
            nextCaption[ToolbarType.UnregisterClient(33369)] = 127;
            nextCaption[ToolbarType.UnregisterClient(31691)] = 128;
            nextCaption[ToolbarType.UnregisterClient(31712)] = 129;
            nextCaption[ToolbarType.UnregisterClient(31721)] = 130;
            nextCaption[ToolbarType.UnregisterClient(31790)] = 131;
            nextCaption[ToolbarType.UnregisterClient(31755)] = 132;
            nextCaption[ToolbarType.UnregisterClient(32741)] = 133;
            nextCaption[ToolbarType.UnregisterClient(31775)] = 134;
            nextCaption[ToolbarType.UnregisterClient(32326)] = 135;
            nextCaption[ToolbarType.UnregisterClient(32917)] = 136;
            nextCaption[ToolbarType.UnregisterClient(32434)] = 137;
            nextCaption[ToolbarType.UnregisterClient(31855)] = 138;
            nextCaption[ToolbarType.UnregisterClient(32610)] = 139;
            // Argument 31129 was first given value 13. If both calls return the same string, this
            // assignment moves that key to 140. The overwrite happens only because this line runs
            // after the earlier one, so swapping their order would leave the key at 13 instead.
            nextCaption[ToolbarType.UnregisterClient(31129)] = 140;
            nextCaption[ToolbarType.UnregisterClient(32834)] = 141;
            nextCaption[ToolbarType.UnregisterClient(32283)] = 142;
            nextCaption[ToolbarType.UnregisterClient(32760)] = 143;
            nextCaption[ToolbarType.UnregisterClient(32677)] = 144;
            nextCaption[ToolbarType.UnregisterClient(32811)] = 145;
            nextCaption[ToolbarType.UnregisterClient(32890)] = 146;
            nextCaption[ToolbarType.UnregisterClient(32240)] = 147;
            nextCaption[ToolbarType.UnregisterClient(32631)] = 148;
            nextCaption[ToolbarType.UnregisterClient(32022)] = 149;
            nextCaption[ToolbarType.UnregisterClient(31993)] = 150;
            nextCaption[ToolbarType.UnregisterClient(32352)] = 151;
            nextCaption[ToolbarType.UnregisterClient(32587)] = 152;
            nextCaption[ToolbarType.UnregisterClient(32488)] = 153;
            nextCaption[ToolbarType.UnregisterClient(32135)] = 154;
            nextCaption[ToolbarType.UnregisterClient(32707)] = 155;
            nextCaption[ToolbarType.UnregisterClient(32662)] = 156;
            nextCaption[ToolbarType.UnregisterClient(32784)] = 157;
            nextCaption[ToolbarType.UnregisterClient(32204)] = 158;
            // From here to the end, the arguments are again in no sorted order. As before, the
            // value is set only by the literal on each line.
            nextCaption[ToolbarType.UnregisterClient(32991)] = 159;
            nextCaption[ToolbarType.UnregisterClient(32936)] = 160;
            nextCaption[ToolbarType.UnregisterClient(32949)] = 161;
            nextCaption[ToolbarType.UnregisterClient(33015)] = 162;
            nextCaption[ToolbarType.UnregisterClient(32972)] = 163;
            nextCaption[ToolbarType.UnregisterClient(33004)] = 164;
            nextCaption[ToolbarType.UnregisterClient(32429)] = 165;
            nextCaption[ToolbarType.UnregisterClient(33028)] = 166;
            nextCaption[ToolbarType.UnregisterClient(33100)] = 167;
            nextCaption[ToolbarType.UnregisterClient(33045)] = 168;
            nextCaption[ToolbarType.UnregisterClient(33058)] = 169;
            nextCaption[ToolbarType.UnregisterClient(33081)] = 170;
            nextCaption[ToolbarType.UnregisterClient(33168)] = 171;
            nextCaption[ToolbarType.UnregisterClient(33113)] = 172;
            nextCaption[ToolbarType.UnregisterClient(33126)] = 173;
            nextCaption[ToolbarType.UnregisterClient(33149)] = 174;
            nextCaption[ToolbarType.UnregisterClient(32655)] = 175;
            nextCaption[ToolbarType.UnregisterClient(33181)] = 176;
            nextCaption[ToolbarType.UnregisterClient(33249)] = 177;
            nextCaption[ToolbarType.UnregisterClient(33194)] = 178;
            nextCaption[ToolbarType.UnregisterClient(33207)] = 179;
            nextCaption[ToolbarType.UnregisterClient(33262)] = 180;
            nextCaption[ToolbarType.UnregisterClient(33230)] = 181;
            nextCaption[ToolbarType.UnregisterClient(32873)] = 182;
            nextCaption[ToolbarType.UnregisterClient(32470)] = 183;
            nextCaption[ToolbarType.UnregisterClient(33343)] = 184;
            nextCaption[ToolbarType.UnregisterClient(33288)] = 185;
            nextCaption[ToolbarType.UnregisterClient(33301)] = 186;
            nextCaption[ToolbarType.UnregisterClient(33324)] = 187;
            nextCaption[ToolbarType.UnregisterClient(33356)] = 188;
            // Insertion follows value order, but Dictionary does not define an enumeration order.
            // Code that walks nextCaption should look keys up or sort the pairs, not assume they
            // come back as 0, 1, 2 and so on.
            nextCaption[ToolbarType.UnregisterClient(32696)] = 189;
            nextCaption[ToolbarType.UnregisterClient(32566)] = 190;
            nextCaption[ToolbarType.UnregisterClient(33456)] = 191;
            nextCaption[ToolbarType.UnregisterClient(33401)] = 192;
            nextCaption[ToolbarType.UnregisterClient(33414)] = 193;
            nextCaption[ToolbarType.UnregisterClient(33480)] = 194;
            nextCaption[ToolbarType.UnregisterClient(33437)] = 195;
            nextCaption[ToolbarType.UnregisterClient(33469)] = 196;
            nextCaption[ToolbarType.UnregisterClient(32513)] = 197;
            nextCaption[ToolbarType.UnregisterClient(33493)] = 198;
            nextCaption[ToolbarType.UnregisterClient(33565)] = 199;
            nextCaption[ToolbarType.UnregisterClient(33510)] = 200;
            nextCaption[ToolbarType.UnregisterClient(33523)] = 201;
            nextCaption[ToolbarType.UnregisterClient(33546)] = 202;
            nextCaption[ToolbarType.UnregisterClient(33633)] = 203;
            nextCaption[ToolbarType.UnregisterClient(33578)] = 204;
            nextCaption[ToolbarType.UnregisterClient(33591)] = 205;
            nextCaption[ToolbarType.UnregisterClient(33614)] = 206;
            nextCaption[ToolbarType.UnregisterClient(32866)] = 207;
            nextCaption[ToolbarType.UnregisterClient(33646)] = 208;
            nextCaption[ToolbarType.UnregisterClient(33714)] = 209;
            nextCaption[ToolbarType.UnregisterClient(33659)] = 210;
            nextCaption[ToolbarType.UnregisterClient(33672)] = 211;
            nextCaption[ToolbarType.UnregisterClient(33727)] = 212;
            nextCaption[ToolbarType.UnregisterClient(33695)] = 213;
            nextCaption[ToolbarType.UnregisterClient(32728)] = 214;
            nextCaption[ToolbarType.UnregisterClient(32548)] = 215;
            nextCaption[ToolbarType.UnregisterClient(33808)] = 216;
            nextCaption[ToolbarType.UnregisterClient(33753)] = 217;
            nextCaption[ToolbarType.UnregisterClient(33766)] = 218;
            nextCaption[ToolbarType.UnregisterClient(33789)] = 219;
            nextCaption[ToolbarType.UnregisterClient(33821)] = 220;
            nextCaption[ToolbarType.UnregisterClient(32773)] = 221;
            // The final assignment stores 222, the largest value. That makes 223 assignments in
            // all, one per value from 0 to 222. Any values overwritten by repeated keys still
            // count in that total but cannot be reached by a lookup.
            nextCaption[ToolbarType.UnregisterClient(33834)] = 222;
        }
    }
}
