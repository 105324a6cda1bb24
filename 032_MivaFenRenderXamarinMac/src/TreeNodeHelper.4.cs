/*
 * Builds a lookup table that maps strings to small integer codes. A single static method fills
 * TreeNodeHelper.rootLine, a Dictionary<string, int>, by passing numeric arguments to
 * ComponentLoader.AttachToolbar and storing each returned string as a key. Each key's value is its
 * position in the list, counting up from 0 to 222. The map is shared static state, so any code in
 * this partial class that reads rootLine depends on ToggleConfig having run first. Several
 * arguments occur more than once, and because entries are written with the indexer, the last write
 * for a repeated key decides its stored value.
 */
namespace MivaFen.Render.Xamarin.Mac
{
    using System.Collections.Generic;
    
    
    internal partial class TreeNodeHelper : ControlConverter
    {
        
        /// <summary>
        /// Replaces rootLine with a new map on every call and fills it with 223 assignments in a
        /// fixed order. Nothing is returned; the only result is the reassigned static field.
        /// Repeated calls build a new dictionary each time rather than adding to the previous one,
        /// so any reference to the old map obtained before the call keeps pointing at the old map.
        /// </summary>
        private static void ToggleConfig()
        {
            // The new dictionary uses the default string comparer, so keys match only by exact,
            // case-sensitive ordinal equality. The field is assigned before any entry is added,
            // and whatever map it held before is dropped at this point.
            TreeNodeHelper.rootLine = new Dictionary<string, int>();
            // Every line below uses the indexer setter rather than Add, so writing a key that
            // already exists overwrites its value instead of throwing. A null string from
            // AttachToolbar would make the setter throw ArgumentNullException and stop the fill
            // partway, leaving rootLine with only the entries written so far. For example, once
            // the method completes, looking up the string returned for 30922 yields 0.
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(30922)] = 0;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(30933)] = 1;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(30946)] = 2;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(30963)] = 3;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(30984)] = 4;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(30997)] = 5;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(31012)] = 6;
            // The stored value follows position in this sequence, not the size of the argument.
            // 31807 is far larger than its neighbours 31012 and 31052, yet it still receives 7,
            // the slot between 6 and 8.
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(31807)] = 7;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(31052)] = 8;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(31071)] = 9;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(31092)] = 10;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(31109)] = 11;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(31118)] = 12;
            // The argument 31129 is passed again further down with value 140. If AttachToolbar
            // returns the same string both times, that later assignment replaces this 13, so a
            // lookup of the key yields 140 and no key is left holding 13.
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(31129)] = 13;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(31142)] = 14;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(31155)] = 15;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(31166)] = 16;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(31175)] = 17;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(31182)] = 18;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(31189)] = 19;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(31200)] = 20;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(31209)] = 21;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(31218)] = 22;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(31225)] = 23;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(31236)] = 24;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(31247)] = 25;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(31256)] = 26;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(31267)] = 27;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(31286)] = 28;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(31295)] = 29;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(31306)] = 30;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(31321)] = 31;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(31338)] = 32;
            // From here the arguments rise in even steps of 3 (31343, 31346, 31349 and so on)
            // while the values rise by 1. Two small arguments break the run but still take the
            // value of their slot.
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(31343)] = 33;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(31346)] = 34;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(31349)] = 35;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(31352)] = 36;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(31355)] = 37;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(31358)] = 38;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(31361)] = 39;
            // Arguments need not be five-digit values. 166 here, and 163 for value 54, are passed
            // the same way as the others and get the values of their positions, 40 and 54.
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(166)] = 40;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(31364)] = 41;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(31367)] = 42;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(31370)] = 43;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(31373)] = 44;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(31376)] = 45;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(31379)] = 46;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(31382)] = 47;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(31385)] = 48;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(31388)] = 49;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(31391)] = 50;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(31394)] = 51;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(31397)] = 52;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(31400)] = 53;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(163)] = 54;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(31403)] = 55;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(31406)] = 56;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(31409)] = 57;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(31412)] = 58;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(31415)] = 59;
            // The steps of 3 end at 31415 for value 59. The spacing between arguments widens again
            // from here, which has no effect on the values, since those are written as literals.
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(31438)] = 60;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(31457)] = 61;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(31482)] = 62;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(31505)] = 63;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(32229)] = 64;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(31545)] = 65;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(31548)] = 66;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(31551)] = 67;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(31554)] = 68;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(31557)] = 69;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(31560)] = 70;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(31563)] = 71;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(31566)] = 72;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(31569)] = 73;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(31572)] = 74;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(31575)] = 75;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(31578)] = 76;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(31581)] = 77;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(31584)] = 78;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(31587)] = 79;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(31590)] = 80;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(31593)] = 81;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(31596)] = 82;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(31599)] = 83;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(31602)] = 84;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(31605)] = 85;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(31608)] = 86;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(31611)] = 87;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(31614)] = 88;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(31617)] = 89;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(31620)] = 90;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(31623)] = 91;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(31642)] = 92;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(31649)] = 93;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(31670)] = 94;
            // From here on the argument 32041 recurs, for values 95, 97, 109, 111, 112, 117 and
            // 125. If AttachToolbar returns the same string for the same argument, all seven
            // writes hit one key, each replacing the one before, and the key ends up holding 125.
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(32041)] = 95;
            // 38015 is the largest argument in the list, yet it still takes its value, 96, purely
            // from its position.
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(38015)] = 96;
            // This is the second write for the 32041 key, replacing the 95 set two lines earlier.
            // Under the assumption above, 95 is then not a value any lookup can return once the
            // method finishes.
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(32041)] = 97;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(32054)] = 98;
            // The sequence resumes with unrelated arguments; 31762 gets 99 even though it is
            // smaller than many arguments that received lower values.
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(31762)] = 99;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(32083)] = 100;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(32164)] = 101;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(31961)] = 102;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(31974)] = 103;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(32251)] = 104;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(32181)] = 105;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(33275)] = 106;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(31882)] = 107;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(32483)] = 108;
            // This is the third write for the 32041 key, replacing 97 with 109.
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(32041)] = 109;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(33388)] = 110;
            // This is the fourth write for the 32041 key; its 111 is overwritten again on the very
            // next line.
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(32041)] = 111;
            // This is the fifth write for the 32041 key, storing 112 until the next repeat.
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(32041)] = 112;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(31526)] = 113;
            // 31031 lies numerically between the early arguments 31012 and 31052, but it is
            // assigned here, so it gets 114 rather than a value near 6.
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(31031)] = 114;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(31830)] = 115;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(32108)] = 116;
            // This is the sixth write for the 32041 key, storing 117.
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(32041)] = 117;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(31948)] = 118;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(32416)] = 119;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(32272)] = 120;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(32636)] = 121;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(33740)] = 122;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(31909)] = 123;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(32561)] = 124;
            // This is the seventh and final write for the 32041 key, so 125 is the value the key
            // keeps. Values 95, 97, 109, 111, 112 and 117 are all superseded by it.
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(32041)] = 125;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(33853)] = 126;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(33369)] = 127;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(31691)] = 128;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(31712)] = 129;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(31721)] = 130;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(31790)] = 131;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(31755)] = 132;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(32741)] = 133;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(31775)] = 134;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(32326)] = 135;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(32917)] = 136;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(32434)] = 137;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(31855)] = 138;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(32610)] = 139;
            // This is the second use of 31129, which first received 13. As the later write, it
            // sets the value that key keeps, 140.
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(31129)] = 140;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(32834)] = 141;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(32283)] = 142;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(32760)] = 143;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(32677)] = 144;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(32811)] = 145;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(32890)] = 146;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(32240)] = 147;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(32631)] = 148;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(32022)] = 149;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(31993)] = 150;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(32352)] = 151;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(32587)] = 152;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(32488)] = 153;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(32135)] = 154;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(32707)] = 155;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(32662)] = 156;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(32784)] = 157;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(32204)] = 158;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(32991)] = 159;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(32936)] = 160;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(32949)] = 161;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(33015)] = 162;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(32972)] = 163;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(33004)] = 164;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(32429)] = 165;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(33028)] = 166;
            // The arguments are interleaved rather than sorted: 33100 gets 167 before 33045 gets
            // 168. A value therefore cannot be computed from an argument's rank among the others;
            // it can only be read back from rootLine.
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(33100)] = 167;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(33045)] = 168;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(33058)] = 169;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(33081)] = 170;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(33168)] = 171;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(33113)] = 172;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(33126)] = 173;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(33149)] = 174;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(32655)] = 175;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(33181)] = 176;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(33249)] = 177;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(33194)] = 178;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(33207)] = 179;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(33262)] = 180;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(33230)] = 181;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(32873)] = 182;
            // Later writes can use arguments far smaller than their neighbours, as 32470 does here
            // with 183 beside 33262 and 33343. The value still follows the line's place in the
            // sequence.
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(32470)] = 183;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(33343)] = 184;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(33288)] = 185;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(33301)] = 186;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(33324)] = 187;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(33356)] = 188;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(32696)] = 189;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(32566)] = 190;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(33456)] = 191;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(33401)] = 192;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(33414)] = 193;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(33480)] = 194;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(33437)] = 195;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(33469)] = 196;
            // Nothing later in the method reads the dictionary, so the order of these writes
            // matters only where a key repeats; for distinct keys, any order would leave the same
            // final map.
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(32513)] = 197;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(33493)] = 198;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(33565)] = 199;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(33510)] = 200;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(33523)] = 201;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(33546)] = 202;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(33633)] = 203;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(33578)] = 204;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(33591)] = 205;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(33614)] = 206;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(32866)] = 207;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(33646)] = 208;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(33714)] = 209;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(33659)] = 210;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(33672)] = 211;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(33727)] = 212;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(33695)] = 213;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(32728)] = 214;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(32548)] = 215;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(33808)] = 216;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(33753)] = 217;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(33766)] = 218;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(33789)] = 219;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(33821)] = 220;
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(32773)] = 221;
            // This is the last entry, with value 222. The method makes 223 assignments with values
            // 0 through 222. After the six overwrites of the 32041 key and the one of 31129, at
            // most 216 distinct keys remain, and fewer if AttachToolbar returns equal strings for
            // different arguments. Appending an entry with value 223 leaves all existing values
            // unchanged. Inserting one in the middle renumbers nothing, because every value is a
            // literal.
            TreeNodeHelper.rootLine[ComponentLoader.AttachToolbar(33834)] = 222;
        }
    }
}
