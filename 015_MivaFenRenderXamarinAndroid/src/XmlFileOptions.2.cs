/*
 * Builds a table that maps strings to consecutive integer codes, and gives two fields fixed
 * starting values when an instance is created. The constructor assigns constants to
 * propStoreCollection and JoinPane, which are declared outside this part of the partial class.
 * ExitPartition is static and does not touch those fields. It replaces the static propStoreLength
 * field with a new Dictionary<string, int> and fills it in 223 steps. Each step asks
 * MenuItemOptions.ShowDomain for a string from a numeric argument and stores it under the next
 * integer from 0 to 222. Within this part of the class, propStoreLength is populated only by
 * ExitPartition, so reads of it here rely on that method having run.
 */
using System.Collections.Generic;
using MivaFen;
using Hashtable = System.Collections.Hashtable;

namespace MivaFen.Render.Xamarin.Android
{
    internal partial class XmlFileOptions : PathSite
    {
        /// <summary>
        /// The body runs after the implicit call to PathSite's parameterless constructor. If these
        /// two names are instance members that PathSite or a field initializer also sets, the
        /// constants below are the values an XmlFileOptions instance starts with.
        /// </summary>
        internal XmlFileOptions()
        {
            // The value is set without condition, so every instance built through this constructor
            // starts with 2048 here, whatever was assigned before.
            propStoreCollection = 2048;
            // The two constants keep a fixed ratio: 2048 is 8 times 256, and both are powers of
            // two (2^11 and 2^8). Changing one without the other breaks that ratio for anything
            // that depends on it.
            JoinPane = 256;
        }

        /// <summary>
        /// Rebuilds the whole string-to-code table from scratch on every call. A code is set by the
        /// position of its line, not by the ShowDomain argument, and the codes run 0, 1, 2 … 222 in
        /// source order. A caller holding the string for a name gets its code by looking it up. A
        /// string that never went in is absent: the indexer throws KeyNotFoundException for it,
        /// while TryGetValue returns false.
        /// </summary>
        private static void ExitPartition()
        {
            // Assigns a new instance rather than clearing the old one. Anyone who copied the
            // previous reference keeps the old contents, and only the field sees the rebuilt
            // table. No capacity or comparer is passed, so keys are compared with the default
            // case-sensitive ordinal string equality, and the dictionary grows as entries arrive.
            propStoreLength = new Dictionary<string, int>();

            // Each line evaluates ShowDomain first and then assigns through the indexer. The
            // indexer adds the key if it is new and replaces the value if the key is already
            // there. For example, whatever string ShowDomain(30922) returns ends up mapped to 0. A
            // null key would make the indexer throw ArgumentNullException. The table would then be
            // left partly filled, and none of the later lines would run.
            propStoreLength[MenuItemOptions.ShowDomain(30922)] = 0;
            propStoreLength[MenuItemOptions.ShowDomain(30933)] = 1;
            propStoreLength[MenuItemOptions.ShowDomain(30946)] = 2;
            propStoreLength[MenuItemOptions.ShowDomain(30963)] = 3;
            propStoreLength[MenuItemOptions.ShowDomain(30984)] = 4;
            propStoreLength[MenuItemOptions.ShowDomain(30997)] = 5;
            propStoreLength[MenuItemOptions.ShowDomain(31012)] = 6;
            // The arguments do not climb steadily here (31012, then 31807, then 31052). This has
            // no effect on the stored value: the string from 31807 still gets 7 because of its
            // position.
            propStoreLength[MenuItemOptions.ShowDomain(31807)] = 7;
            propStoreLength[MenuItemOptions.ShowDomain(31052)] = 8;
            propStoreLength[MenuItemOptions.ShowDomain(31071)] = 9;
            propStoreLength[MenuItemOptions.ShowDomain(31092)] = 10;
            propStoreLength[MenuItemOptions.ShowDomain(31109)] = 11;
            propStoreLength[MenuItemOptions.ShowDomain(31118)] = 12;
            propStoreLength[MenuItemOptions.ShowDomain(31129)] = 13;
            propStoreLength[MenuItemOptions.ShowDomain(31142)] = 14;
            propStoreLength[MenuItemOptions.ShowDomain(31155)] = 15;
            propStoreLength[MenuItemOptions.ShowDomain(31166)] = 16;
            propStoreLength[MenuItemOptions.ShowDomain(31175)] = 17;
            propStoreLength[MenuItemOptions.ShowDomain(31182)] = 18;
            propStoreLength[MenuItemOptions.ShowDomain(31189)] = 19;
            propStoreLength[MenuItemOptions.ShowDomain(31200)] = 20;
            propStoreLength[MenuItemOptions.ShowDomain(31209)] = 21;
            propStoreLength[MenuItemOptions.ShowDomain(31218)] = 22;
            propStoreLength[MenuItemOptions.ShowDomain(31225)] = 23;
            propStoreLength[MenuItemOptions.ShowDomain(31236)] = 24;
            propStoreLength[MenuItemOptions.ShowDomain(31247)] = 25;
            propStoreLength[MenuItemOptions.ShowDomain(31256)] = 26;
            propStoreLength[MenuItemOptions.ShowDomain(31267)] = 27;
            propStoreLength[MenuItemOptions.ShowDomain(31286)] = 28;
            propStoreLength[MenuItemOptions.ShowDomain(31295)] = 29;
            propStoreLength[MenuItemOptions.ShowDomain(31306)] = 30;
            propStoreLength[MenuItemOptions.ShowDomain(31321)] = 31;
            propStoreLength[MenuItemOptions.ShowDomain(31338)] = 32;
            propStoreLength[MenuItemOptions.ShowDomain(31343)] = 33;
            propStoreLength[MenuItemOptions.ShowDomain(31346)] = 34;
            propStoreLength[MenuItemOptions.ShowDomain(31349)] = 35;
            propStoreLength[MenuItemOptions.ShowDomain(31352)] = 36;
            propStoreLength[MenuItemOptions.ShowDomain(31355)] = 37;
            propStoreLength[MenuItemOptions.ShowDomain(31358)] = 38;
            propStoreLength[MenuItemOptions.ShowDomain(31361)] = 39;
            // A small argument in the middle of a run of five-digit ones. The resulting string is
            // stored under 40, the next code in order, just like its neighbours.
            propStoreLength[MenuItemOptions.ShowDomain(166)] = 40;
            propStoreLength[MenuItemOptions.ShowDomain(31364)] = 41;
            propStoreLength[MenuItemOptions.ShowDomain(31367)] = 42;
            propStoreLength[MenuItemOptions.ShowDomain(31370)] = 43;
            propStoreLength[MenuItemOptions.ShowDomain(31373)] = 44;
            propStoreLength[MenuItemOptions.ShowDomain(31376)] = 45;
            propStoreLength[MenuItemOptions.ShowDomain(31379)] = 46;
            propStoreLength[MenuItemOptions.ShowDomain(31382)] = 47;
            propStoreLength[MenuItemOptions.ShowDomain(31385)] = 48;
            propStoreLength[MenuItemOptions.ShowDomain(31388)] = 49;
            propStoreLength[MenuItemOptions.ShowDomain(31391)] = 50;
            propStoreLength[MenuItemOptions.ShowDomain(31394)] = 51;
            propStoreLength[MenuItemOptions.ShowDomain(31397)] = 52;
            propStoreLength[MenuItemOptions.ShowDomain(31400)] = 53;
            // Another small argument. Its string gets code 54, again set only by its position
            // between 53 and 55.
            propStoreLength[MenuItemOptions.ShowDomain(163)] = 54;
            propStoreLength[MenuItemOptions.ShowDomain(31403)] = 55;
            propStoreLength[MenuItemOptions.ShowDomain(31406)] = 56;
            propStoreLength[MenuItemOptions.ShowDomain(31409)] = 57;
            propStoreLength[MenuItemOptions.ShowDomain(31412)] = 58;
            propStoreLength[MenuItemOptions.ShowDomain(31415)] = 59;
            propStoreLength[MenuItemOptions.ShowDomain(31438)] = 60;
            propStoreLength[MenuItemOptions.ShowDomain(31457)] = 61;
            propStoreLength[MenuItemOptions.ShowDomain(31482)] = 62;
            propStoreLength[MenuItemOptions.ShowDomain(31505)] = 63;
            // The argument 32229 sits out of sequence with the surrounding 31xxx values, but the
            // string still receives 64, the next code.
            propStoreLength[MenuItemOptions.ShowDomain(32229)] = 64;
            propStoreLength[MenuItemOptions.ShowDomain(31545)] = 65;
            propStoreLength[MenuItemOptions.ShowDomain(31548)] = 66;
            propStoreLength[MenuItemOptions.ShowDomain(31551)] = 67;
            propStoreLength[MenuItemOptions.ShowDomain(31554)] = 68;
            propStoreLength[MenuItemOptions.ShowDomain(31557)] = 69;
            propStoreLength[MenuItemOptions.ShowDomain(31560)] = 70;
            propStoreLength[MenuItemOptions.ShowDomain(31563)] = 71;
            propStoreLength[MenuItemOptions.ShowDomain(31566)] = 72;
            propStoreLength[MenuItemOptions.ShowDomain(31569)] = 73;
            propStoreLength[MenuItemOptions.ShowDomain(31572)] = 74;
            propStoreLength[MenuItemOptions.ShowDomain(31575)] = 75;
            propStoreLength[MenuItemOptions.ShowDomain(31578)] = 76;
            propStoreLength[MenuItemOptions.ShowDomain(31581)] = 77;
            propStoreLength[MenuItemOptions.ShowDomain(31584)] = 78;
            propStoreLength[MenuItemOptions.ShowDomain(31587)] = 79;
            propStoreLength[MenuItemOptions.ShowDomain(31590)] = 80;
            propStoreLength[MenuItemOptions.ShowDomain(31593)] = 81;
            propStoreLength[MenuItemOptions.ShowDomain(31596)] = 82;
            propStoreLength[MenuItemOptions.ShowDomain(31599)] = 83;
            propStoreLength[MenuItemOptions.ShowDomain(31602)] = 84;
            propStoreLength[MenuItemOptions.ShowDomain(31605)] = 85;
            propStoreLength[MenuItemOptions.ShowDomain(31608)] = 86;
            propStoreLength[MenuItemOptions.ShowDomain(31611)] = 87;
            propStoreLength[MenuItemOptions.ShowDomain(31614)] = 88;
            propStoreLength[MenuItemOptions.ShowDomain(31617)] = 89;
            propStoreLength[MenuItemOptions.ShowDomain(31620)] = 90;
            propStoreLength[MenuItemOptions.ShowDomain(31623)] = 91;
            propStoreLength[MenuItemOptions.ShowDomain(31642)] = 92;
            propStoreLength[MenuItemOptions.ShowDomain(31649)] = 93;
            propStoreLength[MenuItemOptions.ShowDomain(31670)] = 94;
            // First use of argument 32041. The same argument appears again for codes 97, 109, 111,
            // 112, 117 and 125. If ShowDomain returns equal strings for equal arguments, each
            // later line overwrites this entry instead of adding one.
            propStoreLength[MenuItemOptions.ShowDomain(32041)] = 95;
            // 38015 is the largest argument in the table, yet its string maps to 96. The codes
            // follow source order and say nothing about the size of the arguments.
            propStoreLength[MenuItemOptions.ShowDomain(38015)] = 96;
            // Same argument as for code 95. If it yields the same string, the indexer replaces 95
            // with 97, and the dictionary's Count does not grow on this line.
            propStoreLength[MenuItemOptions.ShowDomain(32041)] = 97;
            propStoreLength[MenuItemOptions.ShowDomain(32054)] = 98;
            propStoreLength[MenuItemOptions.ShowDomain(31762)] = 99;
            propStoreLength[MenuItemOptions.ShowDomain(32083)] = 100;
            propStoreLength[MenuItemOptions.ShowDomain(32164)] = 101;
            propStoreLength[MenuItemOptions.ShowDomain(31961)] = 102;
            propStoreLength[MenuItemOptions.ShowDomain(31974)] = 103;
            propStoreLength[MenuItemOptions.ShowDomain(32251)] = 104;
            propStoreLength[MenuItemOptions.ShowDomain(32181)] = 105;
            propStoreLength[MenuItemOptions.ShowDomain(33275)] = 106;
            propStoreLength[MenuItemOptions.ShowDomain(31882)] = 107;
            propStoreLength[MenuItemOptions.ShowDomain(32483)] = 108;
            // Another repeat of 32041. If it again yields the same string, the stored value moves
            // on to 109, and 95 and 97 can no longer be read through that key.
            propStoreLength[MenuItemOptions.ShowDomain(32041)] = 109;
            propStoreLength[MenuItemOptions.ShowDomain(33388)] = 110;
            propStoreLength[MenuItemOptions.ShowDomain(32041)] = 111;
            propStoreLength[MenuItemOptions.ShowDomain(32041)] = 112;
            propStoreLength[MenuItemOptions.ShowDomain(31526)] = 113;
            propStoreLength[MenuItemOptions.ShowDomain(31031)] = 114;
            propStoreLength[MenuItemOptions.ShowDomain(31830)] = 115;
            propStoreLength[MenuItemOptions.ShowDomain(32108)] = 116;
            propStoreLength[MenuItemOptions.ShowDomain(32041)] = 117;
            propStoreLength[MenuItemOptions.ShowDomain(31948)] = 118;
            propStoreLength[MenuItemOptions.ShowDomain(32416)] = 119;
            propStoreLength[MenuItemOptions.ShowDomain(32272)] = 120;
            propStoreLength[MenuItemOptions.ShowDomain(32636)] = 121;
            propStoreLength[MenuItemOptions.ShowDomain(33740)] = 122;
            propStoreLength[MenuItemOptions.ShowDomain(31909)] = 123;
            propStoreLength[MenuItemOptions.ShowDomain(32561)] = 124;
            // Last use of 32041. If each call gives the same string, that key finally holds 125.
            // Codes 95, 97, 109, 111, 112 and 117 are then not reachable by any lookup on that
            // string.
            propStoreLength[MenuItemOptions.ShowDomain(32041)] = 125;
            propStoreLength[MenuItemOptions.ShowDomain(33853)] = 126;
            propStoreLength[MenuItemOptions.ShowDomain(33369)] = 127;
            propStoreLength[MenuItemOptions.ShowDomain(31691)] = 128;
            propStoreLength[MenuItemOptions.ShowDomain(31712)] = 129;
            propStoreLength[MenuItemOptions.ShowDomain(31721)] = 130;
            propStoreLength[MenuItemOptions.ShowDomain(31790)] = 131;
            propStoreLength[MenuItemOptions.ShowDomain(31755)] = 132;
            propStoreLength[MenuItemOptions.ShowDomain(32741)] = 133;
            propStoreLength[MenuItemOptions.ShowDomain(31775)] = 134;
            propStoreLength[MenuItemOptions.ShowDomain(32326)] = 135;
            propStoreLength[MenuItemOptions.ShowDomain(32917)] = 136;
            propStoreLength[MenuItemOptions.ShowDomain(32434)] = 137;
            propStoreLength[MenuItemOptions.ShowDomain(31855)] = 138;
            propStoreLength[MenuItemOptions.ShowDomain(32610)] = 139;
            // Argument 31129 was already used for code 13. If it gives the same string both times,
            // this line replaces 13 with 140, so code 13 can no longer be reached through that
            // string.
            propStoreLength[MenuItemOptions.ShowDomain(31129)] = 140;
            propStoreLength[MenuItemOptions.ShowDomain(32834)] = 141;
            propStoreLength[MenuItemOptions.ShowDomain(32283)] = 142;
            propStoreLength[MenuItemOptions.ShowDomain(32760)] = 143;
            propStoreLength[MenuItemOptions.ShowDomain(32677)] = 144;
            propStoreLength[MenuItemOptions.ShowDomain(32811)] = 145;
            propStoreLength[MenuItemOptions.ShowDomain(32890)] = 146;
            propStoreLength[MenuItemOptions.ShowDomain(32240)] = 147;
            propStoreLength[MenuItemOptions.ShowDomain(32631)] = 148;
            propStoreLength[MenuItemOptions.ShowDomain(32022)] = 149;
            propStoreLength[MenuItemOptions.ShowDomain(31993)] = 150;
            propStoreLength[MenuItemOptions.ShowDomain(32352)] = 151;
            propStoreLength[MenuItemOptions.ShowDomain(32587)] = 152;
            propStoreLength[MenuItemOptions.ShowDomain(32488)] = 153;
            propStoreLength[MenuItemOptions.ShowDomain(32135)] = 154;
            propStoreLength[MenuItemOptions.ShowDomain(32707)] = 155;
            propStoreLength[MenuItemOptions.ShowDomain(32662)] = 156;
            propStoreLength[MenuItemOptions.ShowDomain(32784)] = 157;
            propStoreLength[MenuItemOptions.ShowDomain(32204)] = 158;
            propStoreLength[MenuItemOptions.ShowDomain(32991)] = 159;
            propStoreLength[MenuItemOptions.ShowDomain(32936)] = 160;
            propStoreLength[MenuItemOptions.ShowDomain(32949)] = 161;
            propStoreLength[MenuItemOptions.ShowDomain(33015)] = 162;
            propStoreLength[MenuItemOptions.ShowDomain(32972)] = 163;
            propStoreLength[MenuItemOptions.ShowDomain(33004)] = 164;
            propStoreLength[MenuItemOptions.ShowDomain(32429)] = 165;
            propStoreLength[MenuItemOptions.ShowDomain(33028)] = 166;
            propStoreLength[MenuItemOptions.ShowDomain(33100)] = 167;
            propStoreLength[MenuItemOptions.ShowDomain(33045)] = 168;
            propStoreLength[MenuItemOptions.ShowDomain(33058)] = 169;
            propStoreLength[MenuItemOptions.ShowDomain(33081)] = 170;
            propStoreLength[MenuItemOptions.ShowDomain(33168)] = 171;
            propStoreLength[MenuItemOptions.ShowDomain(33113)] = 172;
            propStoreLength[MenuItemOptions.ShowDomain(33126)] = 173;
            propStoreLength[MenuItemOptions.ShowDomain(33149)] = 174;
            propStoreLength[MenuItemOptions.ShowDomain(32655)] = 175;
            propStoreLength[MenuItemOptions.ShowDomain(33181)] = 176;
            propStoreLength[MenuItemOptions.ShowDomain(33249)] = 177;
            propStoreLength[MenuItemOptions.ShowDomain(33194)] = 178;
            propStoreLength[MenuItemOptions.ShowDomain(33207)] = 179;
            // Position alone decides the code here too: the string from 33510 gets 200 because it
            // follows the string that received 199.
            propStoreLength[MenuItemOptions.ShowDomain(33262)] = 180;
            propStoreLength[MenuItemOptions.ShowDomain(33230)] = 181;
            propStoreLength[MenuItemOptions.ShowDomain(32873)] = 182;
            propStoreLength[MenuItemOptions.ShowDomain(32470)] = 183;
            propStoreLength[MenuItemOptions.ShowDomain(33343)] = 184;
            propStoreLength[MenuItemOptions.ShowDomain(33288)] = 185;
            propStoreLength[MenuItemOptions.ShowDomain(33301)] = 186;
            propStoreLength[MenuItemOptions.ShowDomain(33324)] = 187;
            propStoreLength[MenuItemOptions.ShowDomain(33356)] = 188;
            propStoreLength[MenuItemOptions.ShowDomain(32696)] = 189;
            propStoreLength[MenuItemOptions.ShowDomain(32566)] = 190;
            propStoreLength[MenuItemOptions.ShowDomain(33456)] = 191;
            propStoreLength[MenuItemOptions.ShowDomain(33401)] = 192;
            propStoreLength[MenuItemOptions.ShowDomain(33414)] = 193;
            propStoreLength[MenuItemOptions.ShowDomain(33480)] = 194;
            propStoreLength[MenuItemOptions.ShowDomain(33437)] = 195;
            propStoreLength[MenuItemOptions.ShowDomain(33469)] = 196;
            propStoreLength[MenuItemOptions.ShowDomain(32513)] = 197;
            propStoreLength[MenuItemOptions.ShowDomain(33493)] = 198;
            propStoreLength[MenuItemOptions.ShowDomain(33565)] = 199;
            propStoreLength[MenuItemOptions.ShowDomain(33510)] = 200;
            propStoreLength[MenuItemOptions.ShowDomain(33523)] = 201;
            propStoreLength[MenuItemOptions.ShowDomain(33546)] = 202;
            propStoreLength[MenuItemOptions.ShowDomain(33633)] = 203;
            propStoreLength[MenuItemOptions.ShowDomain(33578)] = 204;
            propStoreLength[MenuItemOptions.ShowDomain(33591)] = 205;
            propStoreLength[MenuItemOptions.ShowDomain(33614)] = 206;
            propStoreLength[MenuItemOptions.ShowDomain(32866)] = 207;
            propStoreLength[MenuItemOptions.ShowDomain(33646)] = 208;
            propStoreLength[MenuItemOptions.ShowDomain(33714)] = 209;
            propStoreLength[MenuItemOptions.ShowDomain(33659)] = 210;
            propStoreLength[MenuItemOptions.ShowDomain(33672)] = 211;
            propStoreLength[MenuItemOptions.ShowDomain(33727)] = 212;
            propStoreLength[MenuItemOptions.ShowDomain(33695)] = 213;
            propStoreLength[MenuItemOptions.ShowDomain(32728)] = 214;
            propStoreLength[MenuItemOptions.ShowDomain(32548)] = 215;
            propStoreLength[MenuItemOptions.ShowDomain(33808)] = 216;
            propStoreLength[MenuItemOptions.ShowDomain(33753)] = 217;
            propStoreLength[MenuItemOptions.ShowDomain(33766)] = 218;
            propStoreLength[MenuItemOptions.ShowDomain(33789)] = 219;
            propStoreLength[MenuItemOptions.ShowDomain(33821)] = 220;
            propStoreLength[MenuItemOptions.ShowDomain(32773)] = 221;
            // The final assignment gives code 222, so a full run makes 223 assignments and the
            // highest code is 222. The table holds at most 223 keys, and fewer if any strings
            // repeat. With the repeated arguments above yielding equal strings, at most 216
            // distinct keys remain (223 minus 6 extra uses of 32041 minus 1 extra use of 31129).
            propStoreLength[MenuItemOptions.ShowDomain(33834)] = 222;
        }
    }
}
