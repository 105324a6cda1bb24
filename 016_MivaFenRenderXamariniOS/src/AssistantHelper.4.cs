/*
 * Builds the lookup table held in the static field previousVariable, which maps strings returned
 * by CommandResolver.ShowVector to integer codes from 0 to 222. UpdatePartition creates a new
 * Dictionary<string, int> on every call, so a second call drops the earlier entries, while code
 * still holding the earlier instance keeps its old contents. Each key is computed at run time by
 * passing an integer argument to ShowVector, so the key text depends entirely on that method.
 * Entries are written through the indexer, so when two calls yield the same string the later line
 * decides the value and no exception is thrown.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.iOS
{
    internal partial class AssistantHelper : EmulatorDictionary
    {
        /// <summary>
        /// Takes no input and returns nothing; its only visible effect is replacing
        /// previousVariable. It has to run before any code that looks up codes in that field, or
        /// that code sees whatever the field held before. The method is static, so every instance
        /// of AssistantHelper shares the one table it builds.
        /// </summary>
        private static void UpdatePartition()
        {
            // The field is given the new, empty dictionary before any entry is added. Code that
            // reads previousVariable while this method runs therefore sees only the entries
            // written so far. The constructor gets no comparer, so keys are matched with the
            // default string equality, which is ordinal and case-sensitive. It also gets no
            // capacity, so the dictionary grows as the entries below go in.
            previousVariable = new Dictionary<string, int>();
            // Each line pairs one ShowVector result with the next integer in source order. After
            // this line, looking up the string returned for 30922 gives 0. A null key here, or on
            // any later line, would make the indexer throw ArgumentNullException and stop the fill
            // partway, leaving the field holding a partial table.
            previousVariable[CommandResolver.ShowVector(30922)] = 0;
            previousVariable[CommandResolver.ShowVector(30933)] = 1;
            previousVariable[CommandResolver.ShowVector(30946)] = 2;
            previousVariable[CommandResolver.ShowVector(30963)] = 3;
            previousVariable[CommandResolver.ShowVector(30984)] = 4;
            previousVariable[CommandResolver.ShowVector(30997)] = 5;
            previousVariable[CommandResolver.ShowVector(31012)] = 6;
            // The integer is set by the line's position in the list, not derived from the
            // argument. Value 7 comes from argument 31807, although the arguments around it are
            // 31012 and 31052. Changing an argument changes only which string maps to that code,
            // and reordering lines changes nothing as long as each line keeps its value.
            previousVariable[CommandResolver.ShowVector(31807)] = 7;
            previousVariable[CommandResolver.ShowVector(31052)] = 8;
            previousVariable[CommandResolver.ShowVector(31071)] = 9;
            previousVariable[CommandResolver.ShowVector(31092)] = 10;
            previousVariable[CommandResolver.ShowVector(31109)] = 11;
            previousVariable[CommandResolver.ShowVector(31118)] = 12;
            // The argument 31129 appears again further down with the value 140. If ShowVector
            // returns the same string for the same argument, that later line replaces this value.
            // The key then looks up 140, and code 13 cannot be reached through it.
            previousVariable[CommandResolver.ShowVector(31129)] = 13;
            previousVariable[CommandResolver.ShowVector(31142)] = 14;
            previousVariable[CommandResolver.ShowVector(31155)] = 15;
            previousVariable[CommandResolver.ShowVector(31166)] = 16;
            previousVariable[CommandResolver.ShowVector(31175)] = 17;
            previousVariable[CommandResolver.ShowVector(31182)] = 18;
            previousVariable[CommandResolver.ShowVector(31189)] = 19;
            previousVariable[CommandResolver.ShowVector(31200)] = 20;
            previousVariable[CommandResolver.ShowVector(31209)] = 21;
            previousVariable[CommandResolver.ShowVector(31218)] = 22;
            previousVariable[CommandResolver.ShowVector(31225)] = 23;
            previousVariable[CommandResolver.ShowVector(31236)] = 24;
            previousVariable[CommandResolver.ShowVector(31247)] = 25;
            previousVariable[CommandResolver.ShowVector(31256)] = 26;
            previousVariable[CommandResolver.ShowVector(31267)] = 27;
            previousVariable[CommandResolver.ShowVector(31286)] = 28;
            previousVariable[CommandResolver.ShowVector(31295)] = 29;
            previousVariable[CommandResolver.ShowVector(31306)] = 30;
            previousVariable[CommandResolver.ShowVector(31321)] = 31;
            previousVariable[CommandResolver.ShowVector(31338)] = 32;
            previousVariable[CommandResolver.ShowVector(31343)] = 33;
            previousVariable[CommandResolver.ShowVector(31346)] = 34;
            previousVariable[CommandResolver.ShowVector(31349)] = 35;
            previousVariable[CommandResolver.ShowVector(31352)] = 36;
            previousVariable[CommandResolver.ShowVector(31355)] = 37;
            previousVariable[CommandResolver.ShowVector(31358)] = 38;
            previousVariable[CommandResolver.ShowVector(31361)] = 39;
            // Arguments are not confined to one numeric range. Both 166 here and 163 a few lines
            // below go through the same call as the five-digit ones, and their values, 40 and 54,
            // still follow line order.
            previousVariable[CommandResolver.ShowVector(166)] = 40;
            previousVariable[CommandResolver.ShowVector(31364)] = 41;
            previousVariable[CommandResolver.ShowVector(31367)] = 42;
            previousVariable[CommandResolver.ShowVector(31370)] = 43;
            previousVariable[CommandResolver.ShowVector(31373)] = 44;
            previousVariable[CommandResolver.ShowVector(31376)] = 45;
            previousVariable[CommandResolver.ShowVector(31379)] = 46;
            previousVariable[CommandResolver.ShowVector(31382)] = 47;
            previousVariable[CommandResolver.ShowVector(31385)] = 48;
            previousVariable[CommandResolver.ShowVector(31388)] = 49;
            previousVariable[CommandResolver.ShowVector(31391)] = 50;
            previousVariable[CommandResolver.ShowVector(31394)] = 51;
            previousVariable[CommandResolver.ShowVector(31397)] = 52;
            previousVariable[CommandResolver.ShowVector(31400)] = 53;
            previousVariable[CommandResolver.ShowVector(163)] = 54;
            previousVariable[CommandResolver.ShowVector(31403)] = 55;
            previousVariable[CommandResolver.ShowVector(31406)] = 56;
            previousVariable[CommandResolver.ShowVector(31409)] = 57;
            previousVariable[CommandResolver.ShowVector(31412)] = 58;
            previousVariable[CommandResolver.ShowVector(31415)] = 59;
            previousVariable[CommandResolver.ShowVector(31438)] = 60;
            previousVariable[CommandResolver.ShowVector(31457)] = 61;
			previousVariable[CommandResolver.ShowVector(31482)] = 62;
            previousVariable[CommandResolver.ShowVector(31505)] = 63;
			previousVariable[CommandResolver.ShowVector(32229)] = 64;
			previousVariable[CommandResolver.ShowVector(31545)] = 65;
			previousVariable[CommandResolver.ShowVector(31548)] = 66;
			previousVariable[CommandResolver.ShowVector(31551)] = 67;
			previousVariable[CommandResolver.ShowVector(31554)] = 68;
			previousVariable[CommandResolver.ShowVector(31557)] = 69;
			previousVariable[CommandResolver.ShowVector(31560)] = 70;
			previousVariable[CommandResolver.ShowVector(31563)] = 71;
            previousVariable[CommandResolver.ShowVector(31566)] = 72;
            previousVariable[CommandResolver.ShowVector(31569)] = 73;
            previousVariable[CommandResolver.ShowVector(31572)] = 74;
            previousVariable[CommandResolver.ShowVector(31575)] = 75;
            previousVariable[CommandResolver.ShowVector(31578)] = 76;
            previousVariable[CommandResolver.ShowVector(31581)] = 77;
            previousVariable[CommandResolver.ShowVector(31584)] = 78;
            previousVariable[CommandResolver.ShowVector(31587)] = 79;
            previousVariable[CommandResolver.ShowVector(31590)] = 80;
            previousVariable[CommandResolver.ShowVector(31593)] = 81;
            previousVariable[CommandResolver.ShowVector(31596)] = 82;
            previousVariable[CommandResolver.ShowVector(31599)] = 83;
            previousVariable[CommandResolver.ShowVector(31602)] = 84;
            previousVariable[CommandResolver.ShowVector(31605)] = 85;
            previousVariable[CommandResolver.ShowVector(31608)] = 86;
            previousVariable[CommandResolver.ShowVector(31611)] = 87;
            previousVariable[CommandResolver.ShowVector(31614)] = 88;
            previousVariable[CommandResolver.ShowVector(31617)] = 89;
            previousVariable[CommandResolver.ShowVector(31620)] = 90;
            previousVariable[CommandResolver.ShowVector(31623)] = 91;
            previousVariable[CommandResolver.ShowVector(31642)] = 92;
            previousVariable[CommandResolver.ShowVector(31649)] = 93;
            previousVariable[CommandResolver.ShowVector(31670)] = 94;
            // First of seven lines that pass 32041, here with value 95. The others assign 97, 109,
            // 111, 112, 117 and 125. With the indexer, each assignment overwrites the last, so if
            // ShowVector is deterministic only the final value survives under this key.
            previousVariable[CommandResolver.ShowVector(32041)] = 95;
            previousVariable[CommandResolver.ShowVector(38015)] = 96;
            // Same argument as two lines up. If ShowVector gives the same string, this replaces 95
            // with 97 instead of adding a second entry. Dictionary.Add would have thrown
            // ArgumentException at this point.
            previousVariable[CommandResolver.ShowVector(32041)] = 97;
            previousVariable[CommandResolver.ShowVector(32054)] = 98;
            previousVariable[CommandResolver.ShowVector(31762)] = 99;
            previousVariable[CommandResolver.ShowVector(32083)] = 100;
            previousVariable[CommandResolver.ShowVector(32164)] = 101;
            previousVariable[CommandResolver.ShowVector(31961)] = 102;
            previousVariable[CommandResolver.ShowVector(31974)] = 103;
            previousVariable[CommandResolver.ShowVector(32251)] = 104;
            previousVariable[CommandResolver.ShowVector(32181)] = 105;
            previousVariable[CommandResolver.ShowVector(33275)] = 106;
            previousVariable[CommandResolver.ShowVector(31882)] = 107;
            previousVariable[CommandResolver.ShowVector(32483)] = 108;
            // Third write through argument 32041, replacing 97 with 109. Codes 98 to 108 from the
            // lines in between use other arguments and are not affected.
            previousVariable[CommandResolver.ShowVector(32041)] = 109;
            previousVariable[CommandResolver.ShowVector(33388)] = 110;
            // Fourth and fifth writes through 32041 come on this line and the next. They move the
            // value from 109 to 111 and then to 112.
            previousVariable[CommandResolver.ShowVector(32041)] = 111;
            previousVariable[CommandResolver.ShowVector(32041)] = 112;
            previousVariable[CommandResolver.ShowVector(31526)] = 113;
			previousVariable[CommandResolver.ShowVector(31031)] = 114;
			previousVariable[CommandResolver.ShowVector(31830)] = 115;
			previousVariable[CommandResolver.ShowVector(32108)] = 116;
            // Sixth write through 32041, replacing 112 with 117.
            previousVariable[CommandResolver.ShowVector(32041)] = 117;
            previousVariable[CommandResolver.ShowVector(31948)] = 118;
            previousVariable[CommandResolver.ShowVector(32416)] = 119;
            previousVariable[CommandResolver.ShowVector(32272)] = 120;
            previousVariable[CommandResolver.ShowVector(32636)] = 121;
            previousVariable[CommandResolver.ShowVector(33740)] = 122;
            previousVariable[CommandResolver.ShowVector(31909)] = 123;
            previousVariable[CommandResolver.ShowVector(32561)] = 124;
            // Last write through 32041. Tracing all seven lines, the lookup ends at 125 when
            // ShowVector returns the same string each time. Codes 95, 97, 109, 111, 112 and 117
            // then have no key that leads to them.
            previousVariable[CommandResolver.ShowVector(32041)] = 125;
            previousVariable[CommandResolver.ShowVector(33853)] = 126;
            previousVariable[CommandResolver.ShowVector(33369)] = 127;
            previousVariable[CommandResolver.ShowVector(31691)] = 128;
            previousVariable[CommandResolver.ShowVector(31712)] = 129;
            previousVariable[CommandResolver.ShowVector(31721)] = 130;
            previousVariable[CommandResolver.ShowVector(31790)] = 131;
            previousVariable[CommandResolver.ShowVector(31755)] = 132;
            previousVariable[CommandResolver.ShowVector(32741)] = 133;
            previousVariable[CommandResolver.ShowVector(31775)] = 134;
            previousVariable[CommandResolver.ShowVector(32326)] = 135;
            previousVariable[CommandResolver.ShowVector(32917)] = 136;
            previousVariable[CommandResolver.ShowVector(32434)] = 137;
            previousVariable[CommandResolver.ShowVector(31855)] = 138;
            previousVariable[CommandResolver.ShowVector(32610)] = 139;
            // Second use of argument 31129, which first set code 13. Because this line runs later,
            // the shared key ends up mapped to 140.
            previousVariable[CommandResolver.ShowVector(31129)] = 140;
            previousVariable[CommandResolver.ShowVector(32834)] = 141;
            previousVariable[CommandResolver.ShowVector(32283)] = 142;
            previousVariable[CommandResolver.ShowVector(32760)] = 143;
            previousVariable[CommandResolver.ShowVector(32677)] = 144;
            previousVariable[CommandResolver.ShowVector(32811)] = 145;
            previousVariable[CommandResolver.ShowVector(32890)] = 146;
            previousVariable[CommandResolver.ShowVector(32240)] = 147;
            previousVariable[CommandResolver.ShowVector(32631)] = 148;
            previousVariable[CommandResolver.ShowVector(32022)] = 149;
            previousVariable[CommandResolver.ShowVector(31993)] = 150;
            previousVariable[CommandResolver.ShowVector(32352)] = 151;
            previousVariable[CommandResolver.ShowVector(32587)] = 152;
            previousVariable[CommandResolver.ShowVector(32488)] = 153;
            previousVariable[CommandResolver.ShowVector(32135)] = 154;
            previousVariable[CommandResolver.ShowVector(32707)] = 155;
            previousVariable[CommandResolver.ShowVector(32662)] = 156;
            previousVariable[CommandResolver.ShowVector(32784)] = 157;
            previousVariable[CommandResolver.ShowVector(32204)] = 158;
            previousVariable[CommandResolver.ShowVector(32991)] = 159;
            previousVariable[CommandResolver.ShowVector(32936)] = 160;
            previousVariable[CommandResolver.ShowVector(32949)] = 161;
            previousVariable[CommandResolver.ShowVector(33015)] = 162;
            previousVariable[CommandResolver.ShowVector(32972)] = 163;
            previousVariable[CommandResolver.ShowVector(33004)] = 164;
            previousVariable[CommandResolver.ShowVector(32429)] = 165;
            previousVariable[CommandResolver.ShowVector(33028)] = 166;
            previousVariable[CommandResolver.ShowVector(33100)] = 167;
            previousVariable[CommandResolver.ShowVector(33045)] = 168;
            previousVariable[CommandResolver.ShowVector(33058)] = 169;
            previousVariable[CommandResolver.ShowVector(33081)] = 170;
            previousVariable[CommandResolver.ShowVector(33168)] = 171;
            previousVariable[CommandResolver.ShowVector(33113)] = 172;
            previousVariable[CommandResolver.ShowVector(33126)] = 173;
            previousVariable[CommandResolver.ShowVector(33149)] = 174;
            // Arguments keep coming in no numeric order. 32655 here lies between 32631 and 32662,
            // which appear elsewhere with codes 148 and 156. Each line still takes the next
            // integer in sequence.
            previousVariable[CommandResolver.ShowVector(32655)] = 175;
            previousVariable[CommandResolver.ShowVector(33181)] = 176;
            previousVariable[CommandResolver.ShowVector(33249)] = 177;
            previousVariable[CommandResolver.ShowVector(33194)] = 178;
            previousVariable[CommandResolver.ShowVector(33207)] = 179;
            previousVariable[CommandResolver.ShowVector(33262)] = 180;
            previousVariable[CommandResolver.ShowVector(33230)] = 181;
            previousVariable[CommandResolver.ShowVector(32873)] = 182;
            previousVariable[CommandResolver.ShowVector(32470)] = 183;
            previousVariable[CommandResolver.ShowVector(33343)] = 184;
            previousVariable[CommandResolver.ShowVector(33288)] = 185;
            previousVariable[CommandResolver.ShowVector(33301)] = 186;
            previousVariable[CommandResolver.ShowVector(33324)] = 187;
            previousVariable[CommandResolver.ShowVector(33356)] = 188;
            previousVariable[CommandResolver.ShowVector(32696)] = 189;
            previousVariable[CommandResolver.ShowVector(32566)] = 190;
            previousVariable[CommandResolver.ShowVector(33456)] = 191;
            previousVariable[CommandResolver.ShowVector(33401)] = 192;
            previousVariable[CommandResolver.ShowVector(33414)] = 193;
            previousVariable[CommandResolver.ShowVector(33480)] = 194;
            previousVariable[CommandResolver.ShowVector(33437)] = 195;
            previousVariable[CommandResolver.ShowVector(33469)] = 196;
            previousVariable[CommandResolver.ShowVector(32513)] = 197;
            previousVariable[CommandResolver.ShowVector(33493)] = 198;
            previousVariable[CommandResolver.ShowVector(33565)] = 199;
            previousVariable[CommandResolver.ShowVector(33510)] = 200;
            previousVariable[CommandResolver.ShowVector(33523)] = 201;
            previousVariable[CommandResolver.ShowVector(33546)] = 202;
            previousVariable[CommandResolver.ShowVector(33633)] = 203;
            previousVariable[CommandResolver.ShowVector(33578)] = 204;
            previousVariable[CommandResolver.ShowVector(33591)] = 205;
            previousVariable[CommandResolver.ShowVector(33614)] = 206;
            previousVariable[CommandResolver.ShowVector(32866)] = 207;
            previousVariable[CommandResolver.ShowVector(33646)] = 208;
            previousVariable[CommandResolver.ShowVector(33714)] = 209;
            previousVariable[CommandResolver.ShowVector(33659)] = 210;
            previousVariable[CommandResolver.ShowVector(33672)] = 211;
            previousVariable[CommandResolver.ShowVector(33727)] = 212;
            previousVariable[CommandResolver.ShowVector(33695)] = 213;
            previousVariable[CommandResolver.ShowVector(32728)] = 214;
            previousVariable[CommandResolver.ShowVector(32548)] = 215;
            previousVariable[CommandResolver.ShowVector(33808)] = 216;
            previousVariable[CommandResolver.ShowVector(33753)] = 217;
            previousVariable[CommandResolver.ShowVector(33766)] = 218;
            previousVariable[CommandResolver.ShowVector(33789)] = 219;
            previousVariable[CommandResolver.ShowVector(33821)] = 220;
            previousVariable[CommandResolver.ShowVector(32773)] = 221;
            // Final entry, code 222. The method makes 223 assignments, but at least seven reuse an
            // argument: six more for 32041 and one more for 31129. So the finished table holds
            // fewer than 223 keys when ShowVector returns the same string for the same argument,
            // and lookups for the overwritten codes find no key.
            previousVariable[CommandResolver.ShowVector(33834)] = 222;
        }
    }
}
