/*
 * Builds a static lookup table that turns each string returned by PackageDesigner.EditDockingPane
 * into a small integer code, numbered 0 through 222 in the order the assignments are written. The
 * method replaces WindowList.nameCount with a fresh Dictionary<string, int> and then fills it with
 * 223 indexer assignments. The table is complete only after the last line runs, so any code
 * reading nameCount needs this method to have run first. Because the indexer overwrites instead of
 * throwing, a key produced twice keeps the value of its later assignment. Lookups use the default
 * string comparer, so matching is ordinal and case-sensitive.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Android
{
    internal partial class WindowList : StoreOptions
    {
        /// <summary>
        /// Populates the shared nameCount table. It takes no input and returns nothing, so its only
        /// effect is on the static field. Each call discards the previous dictionary by assigning a
        /// new instance: a caller that cached the old reference keeps seeing the old contents,
        /// while readers of the field see the new one. The method is private, so it can only run
        /// from inside WindowList, for example from another part of this partial class.
        /// </summary>
        private static void DisconnectMenuItem()
        {
            // Creating the dictionary before any insertion means a repeated call starts empty
            // instead of layering new values over old ones, so a key removed from this list would
            // no longer be found after a rerun. No initial capacity is given, so the dictionary
            // grows as the 223 assignments arrive.
            WindowList.nameCount = new Dictionary<string, int>();
            // Each line pairs the string EditDockingPane returns for its argument with the next
            // integer in sequence. The value is the line's position in the list counting from
            // zero, so this first entry gets 0 and the last entry, with argument 33834, gets 222.
            // The indexer setter is used rather than Add, which matters for the repeated arguments
            // further down. If EditDockingPane returned null, the Dictionary indexer would throw
            // ArgumentNullException and leave the table partly filled.
            WindowList.nameCount[PackageDesigner.EditDockingPane(30922)] = 0;
            WindowList.nameCount[PackageDesigner.EditDockingPane(30933)] = 1;
            WindowList.nameCount[PackageDesigner.EditDockingPane(30946)] = 2;
            WindowList.nameCount[PackageDesigner.EditDockingPane(30963)] = 3;
            WindowList.nameCount[PackageDesigner.EditDockingPane(30984)] = 4;
            WindowList.nameCount[PackageDesigner.EditDockingPane(30997)] = 5;
            WindowList.nameCount[PackageDesigner.EditDockingPane(31012)] = 6;
            // The arguments are not in ascending order (31807 sits between 31012 and 31052), so
            // the integer assigned follows line order and not the size of the argument. The
            // integers are written out literally, so moving a line keeps its value, and the run
            // stays 0, 1, 2 and onward only as long as each new line takes the next unused number.
            WindowList.nameCount[PackageDesigner.EditDockingPane(31807)] = 7;
            WindowList.nameCount[PackageDesigner.EditDockingPane(31052)] = 8;
            WindowList.nameCount[PackageDesigner.EditDockingPane(31071)] = 9;
            WindowList.nameCount[PackageDesigner.EditDockingPane(31092)] = 10;
            WindowList.nameCount[PackageDesigner.EditDockingPane(31109)] = 11;
            WindowList.nameCount[PackageDesigner.EditDockingPane(31118)] = 12;
            WindowList.nameCount[PackageDesigner.EditDockingPane(31129)] = 13;
            WindowList.nameCount[PackageDesigner.EditDockingPane(31142)] = 14;
            WindowList.nameCount[PackageDesigner.EditDockingPane(31155)] = 15;
            WindowList.nameCount[PackageDesigner.EditDockingPane(31166)] = 16;
            WindowList.nameCount[PackageDesigner.EditDockingPane(31175)] = 17;
            WindowList.nameCount[PackageDesigner.EditDockingPane(31182)] = 18;
            WindowList.nameCount[PackageDesigner.EditDockingPane(31189)] = 19;
            WindowList.nameCount[PackageDesigner.EditDockingPane(31200)] = 20;
            WindowList.nameCount[PackageDesigner.EditDockingPane(31209)] = 21;
            WindowList.nameCount[PackageDesigner.EditDockingPane(31218)] = 22;
            WindowList.nameCount[PackageDesigner.EditDockingPane(31225)] = 23;
            WindowList.nameCount[PackageDesigner.EditDockingPane(31236)] = 24;
            WindowList.nameCount[PackageDesigner.EditDockingPane(31247)] = 25;
            WindowList.nameCount[PackageDesigner.EditDockingPane(31256)] = 26;
            WindowList.nameCount[PackageDesigner.EditDockingPane(31267)] = 27;
            WindowList.nameCount[PackageDesigner.EditDockingPane(31286)] = 28;
            WindowList.nameCount[PackageDesigner.EditDockingPane(31295)] = 29;
            WindowList.nameCount[PackageDesigner.EditDockingPane(31306)] = 30;
            WindowList.nameCount[PackageDesigner.EditDockingPane(31321)] = 31;
            WindowList.nameCount[PackageDesigner.EditDockingPane(31338)] = 32;
            WindowList.nameCount[PackageDesigner.EditDockingPane(31343)] = 33;
            WindowList.nameCount[PackageDesigner.EditDockingPane(31346)] = 34;
            WindowList.nameCount[PackageDesigner.EditDockingPane(31349)] = 35;
            WindowList.nameCount[PackageDesigner.EditDockingPane(31352)] = 36;
            WindowList.nameCount[PackageDesigner.EditDockingPane(31355)] = 37;
            WindowList.nameCount[PackageDesigner.EditDockingPane(31358)] = 38;
            WindowList.nameCount[PackageDesigner.EditDockingPane(31361)] = 39;
            WindowList.nameCount[PackageDesigner.EditDockingPane(166)] = 40;
            WindowList.nameCount[PackageDesigner.EditDockingPane(31364)] = 41;
            WindowList.nameCount[PackageDesigner.EditDockingPane(31367)] = 42;
            WindowList.nameCount[PackageDesigner.EditDockingPane(31370)] = 43;
            WindowList.nameCount[PackageDesigner.EditDockingPane(31373)] = 44;
            WindowList.nameCount[PackageDesigner.EditDockingPane(31376)] = 45;
            WindowList.nameCount[PackageDesigner.EditDockingPane(31379)] = 46;
            WindowList.nameCount[PackageDesigner.EditDockingPane(31382)] = 47;
            WindowList.nameCount[PackageDesigner.EditDockingPane(31385)] = 48;
            WindowList.nameCount[PackageDesigner.EditDockingPane(31388)] = 49;
            WindowList.nameCount[PackageDesigner.EditDockingPane(31391)] = 50;
            WindowList.nameCount[PackageDesigner.EditDockingPane(31394)] = 51;
            WindowList.nameCount[PackageDesigner.EditDockingPane(31397)] = 52;
            WindowList.nameCount[PackageDesigner.EditDockingPane(31400)] = 53;
            // Like every line, this assignment evaluates EditDockingPane first and stores only its
            // result. The argument itself is not kept, so a later lookup has to use the returned
            // string, not the number passed here.
            WindowList.nameCount[PackageDesigner.EditDockingPane(163)] = 54;
            WindowList.nameCount[PackageDesigner.EditDockingPane(31403)] = 55;
            WindowList.nameCount[PackageDesigner.EditDockingPane(31406)] = 56;
            WindowList.nameCount[PackageDesigner.EditDockingPane(31409)] = 57;
            WindowList.nameCount[PackageDesigner.EditDockingPane(31412)] = 58;
            WindowList.nameCount[PackageDesigner.EditDockingPane(31415)] = 59;
            WindowList.nameCount[PackageDesigner.EditDockingPane(31438)] = 60;
            WindowList.nameCount[PackageDesigner.EditDockingPane(31457)] = 61;
            WindowList.nameCount[PackageDesigner.EditDockingPane(31482)] = 62;
            WindowList.nameCount[PackageDesigner.EditDockingPane(31505)] = 63;
            WindowList.nameCount[PackageDesigner.EditDockingPane(32229)] = 64;
            WindowList.nameCount[PackageDesigner.EditDockingPane(31545)] = 65;
            WindowList.nameCount[PackageDesigner.EditDockingPane(31548)] = 66;
            WindowList.nameCount[PackageDesigner.EditDockingPane(31551)] = 67;
            WindowList.nameCount[PackageDesigner.EditDockingPane(31554)] = 68;
            WindowList.nameCount[PackageDesigner.EditDockingPane(31557)] = 69;
            WindowList.nameCount[PackageDesigner.EditDockingPane(31560)] = 70;
            WindowList.nameCount[PackageDesigner.EditDockingPane(31563)] = 71;
            WindowList.nameCount[PackageDesigner.EditDockingPane(31566)] = 72;
            WindowList.nameCount[PackageDesigner.EditDockingPane(31569)] = 73;
            WindowList.nameCount[PackageDesigner.EditDockingPane(31572)] = 74;
            WindowList.nameCount[PackageDesigner.EditDockingPane(31575)] = 75;
            WindowList.nameCount[PackageDesigner.EditDockingPane(31578)] = 76;
            WindowList.nameCount[PackageDesigner.EditDockingPane(31581)] = 77;
            WindowList.nameCount[PackageDesigner.EditDockingPane(31584)] = 78;
            WindowList.nameCount[PackageDesigner.EditDockingPane(31587)] = 79;
            WindowList.nameCount[PackageDesigner.EditDockingPane(31590)] = 80;
            WindowList.nameCount[PackageDesigner.EditDockingPane(31593)] = 81;
            WindowList.nameCount[PackageDesigner.EditDockingPane(31596)] = 82;
            WindowList.nameCount[PackageDesigner.EditDockingPane(31599)] = 83;
            WindowList.nameCount[PackageDesigner.EditDockingPane(31602)] = 84;
            WindowList.nameCount[PackageDesigner.EditDockingPane(31605)] = 85;
            WindowList.nameCount[PackageDesigner.EditDockingPane(31608)] = 86;
            WindowList.nameCount[PackageDesigner.EditDockingPane(31611)] = 87;
            WindowList.nameCount[PackageDesigner.EditDockingPane(31614)] = 88;
            WindowList.nameCount[PackageDesigner.EditDockingPane(31617)] = 89;
            WindowList.nameCount[PackageDesigner.EditDockingPane(31620)] = 90;
            WindowList.nameCount[PackageDesigner.EditDockingPane(31623)] = 91;
            WindowList.nameCount[PackageDesigner.EditDockingPane(31642)] = 92;
            WindowList.nameCount[PackageDesigner.EditDockingPane(31649)] = 93;
            WindowList.nameCount[PackageDesigner.EditDockingPane(31670)] = 94;
            // From here the argument 32041 is passed repeatedly, for values 95, 97, 109, 111, 112,
            // 117 and 125. If EditDockingPane returns equal strings for equal arguments, each
            // later assignment overwrites the earlier one. After the method finishes, that key
            // then maps to 125, and a lookup of that string never yields 95, 97, 109, 111, 112 or
            // 117.
            WindowList.nameCount[PackageDesigner.EditDockingPane(32041)] = 95;
            WindowList.nameCount[PackageDesigner.EditDockingPane(38015)] = 96;
            // This is the second use of argument 32041. With equal strings, it replaces the 95
            // stored just above with 97, and is itself replaced again at value 109.
            WindowList.nameCount[PackageDesigner.EditDockingPane(32041)] = 97;
            WindowList.nameCount[PackageDesigner.EditDockingPane(32054)] = 98;
            WindowList.nameCount[PackageDesigner.EditDockingPane(31762)] = 99;
            WindowList.nameCount[PackageDesigner.EditDockingPane(32083)] = 100;
            WindowList.nameCount[PackageDesigner.EditDockingPane(32164)] = 101;
            WindowList.nameCount[PackageDesigner.EditDockingPane(31961)] = 102;
            WindowList.nameCount[PackageDesigner.EditDockingPane(31974)] = 103;
            WindowList.nameCount[PackageDesigner.EditDockingPane(32251)] = 104;
            WindowList.nameCount[PackageDesigner.EditDockingPane(32181)] = 105;
            WindowList.nameCount[PackageDesigner.EditDockingPane(33275)] = 106;
            WindowList.nameCount[PackageDesigner.EditDockingPane(31882)] = 107;
            WindowList.nameCount[PackageDesigner.EditDockingPane(32483)] = 108;
            // Tracing the key for 32041 through the overwrites gives 95, then 97, then 109 here,
            // then 111, 112, 117 and finally 125, which is the value any lookup sees after the
            // method returns.
            WindowList.nameCount[PackageDesigner.EditDockingPane(32041)] = 109;
            WindowList.nameCount[PackageDesigner.EditDockingPane(33388)] = 110;
            WindowList.nameCount[PackageDesigner.EditDockingPane(32041)] = 111;
            WindowList.nameCount[PackageDesigner.EditDockingPane(32041)] = 112;
            WindowList.nameCount[PackageDesigner.EditDockingPane(31526)] = 113;
            WindowList.nameCount[PackageDesigner.EditDockingPane(31031)] = 114;
            WindowList.nameCount[PackageDesigner.EditDockingPane(31830)] = 115;
            WindowList.nameCount[PackageDesigner.EditDockingPane(32108)] = 116;
            WindowList.nameCount[PackageDesigner.EditDockingPane(32041)] = 117;
            WindowList.nameCount[PackageDesigner.EditDockingPane(31948)] = 118;
            WindowList.nameCount[PackageDesigner.EditDockingPane(32416)] = 119;
            WindowList.nameCount[PackageDesigner.EditDockingPane(32272)] = 120;
            WindowList.nameCount[PackageDesigner.EditDockingPane(32636)] = 121;
            WindowList.nameCount[PackageDesigner.EditDockingPane(33740)] = 122;
            WindowList.nameCount[PackageDesigner.EditDockingPane(31909)] = 123;
            WindowList.nameCount[PackageDesigner.EditDockingPane(32561)] = 124;
            WindowList.nameCount[PackageDesigner.EditDockingPane(32041)] = 125;
            WindowList.nameCount[PackageDesigner.EditDockingPane(33853)] = 126;
            WindowList.nameCount[PackageDesigner.EditDockingPane(33369)] = 127;
            WindowList.nameCount[PackageDesigner.EditDockingPane(31691)] = 128;
            WindowList.nameCount[PackageDesigner.EditDockingPane(31712)] = 129;
            WindowList.nameCount[PackageDesigner.EditDockingPane(31721)] = 130;
            WindowList.nameCount[PackageDesigner.EditDockingPane(31790)] = 131;
            WindowList.nameCount[PackageDesigner.EditDockingPane(31755)] = 132;
            WindowList.nameCount[PackageDesigner.EditDockingPane(32741)] = 133;
            WindowList.nameCount[PackageDesigner.EditDockingPane(31775)] = 134;
            WindowList.nameCount[PackageDesigner.EditDockingPane(32326)] = 135;
            WindowList.nameCount[PackageDesigner.EditDockingPane(32917)] = 136;
            WindowList.nameCount[PackageDesigner.EditDockingPane(32434)] = 137;
            WindowList.nameCount[PackageDesigner.EditDockingPane(31855)] = 138;
            WindowList.nameCount[PackageDesigner.EditDockingPane(32610)] = 139;
            // Argument 31129 was already used for value 13. If it yields the same string again,
            // this line changes that key's value from 13 to 140, so a lookup of that string
            // returns 140 once the method has finished. The 223 assignments use 216 distinct
            // arguments, so when equal arguments give equal strings the finished table holds at
            // most 216 entries rather than 223.
            WindowList.nameCount[PackageDesigner.EditDockingPane(31129)] = 140;
            WindowList.nameCount[PackageDesigner.EditDockingPane(32834)] = 141;
            WindowList.nameCount[PackageDesigner.EditDockingPane(32283)] = 142;
            WindowList.nameCount[PackageDesigner.EditDockingPane(32760)] = 143;
            WindowList.nameCount[PackageDesigner.EditDockingPane(32677)] = 144;
            WindowList.nameCount[PackageDesigner.EditDockingPane(32811)] = 145;
            WindowList.nameCount[PackageDesigner.EditDockingPane(32890)] = 146;
            WindowList.nameCount[PackageDesigner.EditDockingPane(32240)] = 147;
            WindowList.nameCount[PackageDesigner.EditDockingPane(32631)] = 148;
            WindowList.nameCount[PackageDesigner.EditDockingPane(32022)] = 149;
            WindowList.nameCount[PackageDesigner.EditDockingPane(31993)] = 150;
            WindowList.nameCount[PackageDesigner.EditDockingPane(32352)] = 151;
            WindowList.nameCount[PackageDesigner.EditDockingPane(32587)] = 152;
            WindowList.nameCount[PackageDesigner.EditDockingPane(32488)] = 153;
            WindowList.nameCount[PackageDesigner.EditDockingPane(32135)] = 154;
            WindowList.nameCount[PackageDesigner.EditDockingPane(32707)] = 155;
            WindowList.nameCount[PackageDesigner.EditDockingPane(32662)] = 156;
            WindowList.nameCount[PackageDesigner.EditDockingPane(32784)] = 157;
            WindowList.nameCount[PackageDesigner.EditDockingPane(32204)] = 158;
            WindowList.nameCount[PackageDesigner.EditDockingPane(32991)] = 159;
            WindowList.nameCount[PackageDesigner.EditDockingPane(32936)] = 160;
            WindowList.nameCount[PackageDesigner.EditDockingPane(32949)] = 161;
            WindowList.nameCount[PackageDesigner.EditDockingPane(33015)] = 162;
            WindowList.nameCount[PackageDesigner.EditDockingPane(32972)] = 163;
            WindowList.nameCount[PackageDesigner.EditDockingPane(33004)] = 164;
            WindowList.nameCount[PackageDesigner.EditDockingPane(32429)] = 165;
            WindowList.nameCount[PackageDesigner.EditDockingPane(33028)] = 166;
            WindowList.nameCount[PackageDesigner.EditDockingPane(33100)] = 167;
            WindowList.nameCount[PackageDesigner.EditDockingPane(33045)] = 168;
            WindowList.nameCount[PackageDesigner.EditDockingPane(33058)] = 169;
            WindowList.nameCount[PackageDesigner.EditDockingPane(33081)] = 170;
            WindowList.nameCount[PackageDesigner.EditDockingPane(33168)] = 171;
            WindowList.nameCount[PackageDesigner.EditDockingPane(33113)] = 172;
            WindowList.nameCount[PackageDesigner.EditDockingPane(33126)] = 173;
            WindowList.nameCount[PackageDesigner.EditDockingPane(33149)] = 174;
            WindowList.nameCount[PackageDesigner.EditDockingPane(32655)] = 175;
            WindowList.nameCount[PackageDesigner.EditDockingPane(33181)] = 176;
            WindowList.nameCount[PackageDesigner.EditDockingPane(33249)] = 177;
            WindowList.nameCount[PackageDesigner.EditDockingPane(33194)] = 178;
            WindowList.nameCount[PackageDesigner.EditDockingPane(33207)] = 179;
            WindowList.nameCount[PackageDesigner.EditDockingPane(33262)] = 180;
            WindowList.nameCount[PackageDesigner.EditDockingPane(33230)] = 181;
            WindowList.nameCount[PackageDesigner.EditDockingPane(32873)] = 182;
            WindowList.nameCount[PackageDesigner.EditDockingPane(32470)] = 183;
            WindowList.nameCount[PackageDesigner.EditDockingPane(33343)] = 184;
            WindowList.nameCount[PackageDesigner.EditDockingPane(33288)] = 185;
            WindowList.nameCount[PackageDesigner.EditDockingPane(33301)] = 186;
            WindowList.nameCount[PackageDesigner.EditDockingPane(33324)] = 187;
            WindowList.nameCount[PackageDesigner.EditDockingPane(33356)] = 188;
            // Entries in this region follow the same pattern. Because each value is a literal,
            // deleting a line leaves a gap in the run of codes rather than shifting the later ones
            // down.
            WindowList.nameCount[PackageDesigner.EditDockingPane(32696)] = 189;
            WindowList.nameCount[PackageDesigner.EditDockingPane(32566)] = 190;
            WindowList.nameCount[PackageDesigner.EditDockingPane(33456)] = 191;
            WindowList.nameCount[PackageDesigner.EditDockingPane(33401)] = 192;
            WindowList.nameCount[PackageDesigner.EditDockingPane(33414)] = 193;
            WindowList.nameCount[PackageDesigner.EditDockingPane(33480)] = 194;
            WindowList.nameCount[PackageDesigner.EditDockingPane(33437)] = 195;
            WindowList.nameCount[PackageDesigner.EditDockingPane(33469)] = 196;
            WindowList.nameCount[PackageDesigner.EditDockingPane(32513)] = 197;
            WindowList.nameCount[PackageDesigner.EditDockingPane(33493)] = 198;
            WindowList.nameCount[PackageDesigner.EditDockingPane(33565)] = 199;
            WindowList.nameCount[PackageDesigner.EditDockingPane(33510)] = 200;
            WindowList.nameCount[PackageDesigner.EditDockingPane(33523)] = 201;
            WindowList.nameCount[PackageDesigner.EditDockingPane(33546)] = 202;
            WindowList.nameCount[PackageDesigner.EditDockingPane(33633)] = 203;
            WindowList.nameCount[PackageDesigner.EditDockingPane(33578)] = 204;
            WindowList.nameCount[PackageDesigner.EditDockingPane(33591)] = 205;
            WindowList.nameCount[PackageDesigner.EditDockingPane(33614)] = 206;
            WindowList.nameCount[PackageDesigner.EditDockingPane(32866)] = 207;
            WindowList.nameCount[PackageDesigner.EditDockingPane(33646)] = 208;
            WindowList.nameCount[PackageDesigner.EditDockingPane(33714)] = 209;
            WindowList.nameCount[PackageDesigner.EditDockingPane(33659)] = 210;
            WindowList.nameCount[PackageDesigner.EditDockingPane(33672)] = 211;
            WindowList.nameCount[PackageDesigner.EditDockingPane(33727)] = 212;
            WindowList.nameCount[PackageDesigner.EditDockingPane(33695)] = 213;
            WindowList.nameCount[PackageDesigner.EditDockingPane(32728)] = 214;
            WindowList.nameCount[PackageDesigner.EditDockingPane(32548)] = 215;
            WindowList.nameCount[PackageDesigner.EditDockingPane(33808)] = 216;
            WindowList.nameCount[PackageDesigner.EditDockingPane(33753)] = 217;
            WindowList.nameCount[PackageDesigner.EditDockingPane(33766)] = 218;
            WindowList.nameCount[PackageDesigner.EditDockingPane(33789)] = 219;
            WindowList.nameCount[PackageDesigner.EditDockingPane(33821)] = 220;
            WindowList.nameCount[PackageDesigner.EditDockingPane(32773)] = 221;
            // This is the last entry, with value 222, and only after it runs is the whole table in
            // place. Since the integers run from 0 up to 222, an array indexed by these values
            // would need 223 slots to cover every code.
            WindowList.nameCount[PackageDesigner.EditDockingPane(33834)] = 222;
        }
    }
}
