/*
 * Builds two static lookup tables that map strings to small integer codes, and gives two integer
 * members fixed values whenever an instance is created. TestToolbox fills timerHandle and
 * ReplaceControl fills nextCancel. Each method creates a fresh Dictionary<String, Int32> and
 * stores it in its field before setting 223 entries. The keys are the strings
 * ActivitySettings.TestLine returns for fixed integer arguments, and the values count up from 0 to
 * 222. Both methods use the same argument-value pairs in the same order. Neither method reads the
 * other's field or the members the constructor sets, so they can run in either order.
 */
using System;
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.iOS
{
    internal partial class FunctionProvider: OptionsLoader
    {
        /// <summary>
        /// Runs after the parameterless OptionsLoader constructor, so any value the base class
        /// gives these two members is replaced here. The constructor takes no arguments and leaves
        /// both static tables alone, so creating an instance neither needs nor fills timerHandle or
        /// nextCancel. The two assignments do not depend on each other, so their order does not
        /// matter.
        /// </summary>
        internal FunctionProvider()
        {
            parentName = 2048;
            RemoveComponent = 256;
        }

        /// <summary>
        /// Replaces timerHandle with a newly built table on every call. Any code that still holds
        /// the previous dictionary object keeps its old entries and does not see the new ones. Each
        /// call repeats all 223 TestLine calls, so calling it twice costs twice the work and gives
        /// a second, separate dictionary.
        /// </summary>
        private static void TestToolbox()
        {
            // The empty dictionary goes into the static field before any entry is added. Code that
            // reads timerHandle while this method runs, or after one of the TestLine calls below
            // throws, sees only the entries set so far. No comparer is passed, so keys are
            // compared with default string equality, which is ordinal and case-sensitive: strings
            // that differ only in letter case become separate keys.
            timerHandle = new Dictionary<String, Int32>();
            // Every entry is set through the indexer rather than Add. A key that already exists is
            // overwritten without an exception. A null string from TestLine would make the indexer
            // throw ArgumentNullException and stop the fill at that point. The value starts at 0
            // here and rises by one per line, so it matches the line's place in this list.
            timerHandle[ActivitySettings.TestLine(30922)] = 0;
            timerHandle[ActivitySettings.TestLine(30933)] = 1;
            timerHandle[ActivitySettings.TestLine(30946)] = 2;
            timerHandle[ActivitySettings.TestLine(30963)] = 3;
            timerHandle[ActivitySettings.TestLine(30984)] = 4;
            timerHandle[ActivitySettings.TestLine(30997)] = 5;
            timerHandle[ActivitySettings.TestLine(31012)] = 6;
            timerHandle[ActivitySettings.TestLine(31807)] = 7;
            timerHandle[ActivitySettings.TestLine(31052)] = 8;
            timerHandle[ActivitySettings.TestLine(31071)] = 9;
            timerHandle[ActivitySettings.TestLine(31092)] = 10;
            timerHandle[ActivitySettings.TestLine(31109)] = 11;
            timerHandle[ActivitySettings.TestLine(31118)] = 12;
            timerHandle[ActivitySettings.TestLine(31129)] = 13;
            timerHandle[ActivitySettings.TestLine(31142)] = 14;
            timerHandle[ActivitySettings.TestLine(31155)] = 15;
            timerHandle[ActivitySettings.TestLine(31166)] = 16;
            timerHandle[ActivitySettings.TestLine(31175)] = 17;
            timerHandle[ActivitySettings.TestLine(31182)] = 18;
            timerHandle[ActivitySettings.TestLine(31189)] = 19;
            timerHandle[ActivitySettings.TestLine(31200)] = 20;
            timerHandle[ActivitySettings.TestLine(31209)] = 21;
            timerHandle[ActivitySettings.TestLine(31218)] = 22;
            timerHandle[ActivitySettings.TestLine(31225)] = 23;
            timerHandle[ActivitySettings.TestLine(31236)] = 24;
            timerHandle[ActivitySettings.TestLine(31247)] = 25;
            timerHandle[ActivitySettings.TestLine(31256)] = 26;
            timerHandle[ActivitySettings.TestLine(31267)] = 27;
            timerHandle[ActivitySettings.TestLine(31286)] = 28;
            timerHandle[ActivitySettings.TestLine(31295)] = 29;
            timerHandle[ActivitySettings.TestLine(31306)] = 30;
            timerHandle[ActivitySettings.TestLine(31321)] = 31;
            timerHandle[ActivitySettings.TestLine(31338)] = 32;
            timerHandle[ActivitySettings.TestLine(31343)] = 33;
            timerHandle[ActivitySettings.TestLine(31346)] = 34;
            timerHandle[ActivitySettings.TestLine(31349)] = 35;
            timerHandle[ActivitySettings.TestLine(31352)] = 36;
            timerHandle[ActivitySettings.TestLine(31355)] = 37;
            timerHandle[ActivitySettings.TestLine(31358)] = 38;
            timerHandle[ActivitySettings.TestLine(31361)] = 39;
            // At this line and at value 54 the argument breaks from the five-digit run around it,
            // but the value sequence keeps going without a gap. Each value depends only on where
            // its line sits in the list, not on the argument passed to TestLine.
            timerHandle[ActivitySettings.TestLine(166)] = 40;
            timerHandle[ActivitySettings.TestLine(31364)] = 41;
            timerHandle[ActivitySettings.TestLine(31367)] = 42;
            timerHandle[ActivitySettings.TestLine(31370)] = 43;
            timerHandle[ActivitySettings.TestLine(31373)] = 44;
            timerHandle[ActivitySettings.TestLine(31376)] = 45;
            timerHandle[ActivitySettings.TestLine(31379)] = 46;
            timerHandle[ActivitySettings.TestLine(31382)] = 47;
            timerHandle[ActivitySettings.TestLine(31385)] = 48;
            timerHandle[ActivitySettings.TestLine(31388)] = 49;
            timerHandle[ActivitySettings.TestLine(31391)] = 50;
            timerHandle[ActivitySettings.TestLine(31394)] = 51;
            timerHandle[ActivitySettings.TestLine(31397)] = 52;
            timerHandle[ActivitySettings.TestLine(31400)] = 53;
            timerHandle[ActivitySettings.TestLine(163)] = 54;
            timerHandle[ActivitySettings.TestLine(31403)] = 55;
            timerHandle[ActivitySettings.TestLine(31406)] = 56;
            timerHandle[ActivitySettings.TestLine(31409)] = 57;
            timerHandle[ActivitySettings.TestLine(31412)] = 58;
            timerHandle[ActivitySettings.TestLine(31415)] = 59;
            timerHandle[ActivitySettings.TestLine(31438)] = 60;
            timerHandle[ActivitySettings.TestLine(31457)] = 61;
            timerHandle[ActivitySettings.TestLine(31482)] = 62;
            timerHandle[ActivitySettings.TestLine(31505)] = 63;
            // The step-of-three run of arguments pauses at value 64 and picks up again at 65.
            // Inserting a line anywhere in this list would shift every later value by one unless
            // the literals below it were renumbered by hand.
            timerHandle[ActivitySettings.TestLine(32229)] = 64;
            timerHandle[ActivitySettings.TestLine(31545)] = 65;
            timerHandle[ActivitySettings.TestLine(31548)] = 66;
            timerHandle[ActivitySettings.TestLine(31551)] = 67;
            timerHandle[ActivitySettings.TestLine(31554)] = 68;
            timerHandle[ActivitySettings.TestLine(31557)] = 69;
            timerHandle[ActivitySettings.TestLine(31560)] = 70;
            timerHandle[ActivitySettings.TestLine(31563)] = 71;
            timerHandle[ActivitySettings.TestLine(31566)] = 72;
            timerHandle[ActivitySettings.TestLine(31569)] = 73;
            timerHandle[ActivitySettings.TestLine(31572)] = 74;
            timerHandle[ActivitySettings.TestLine(31575)] = 75;
            timerHandle[ActivitySettings.TestLine(31578)] = 76;
            timerHandle[ActivitySettings.TestLine(31581)] = 77;
            timerHandle[ActivitySettings.TestLine(31584)] = 78;
            timerHandle[ActivitySettings.TestLine(31587)] = 79;
            timerHandle[ActivitySettings.TestLine(31590)] = 80;
            timerHandle[ActivitySettings.TestLine(31593)] = 81;
            timerHandle[ActivitySettings.TestLine(31596)] = 82;
            timerHandle[ActivitySettings.TestLine(31599)] = 83;
            timerHandle[ActivitySettings.TestLine(31602)] = 84;
            timerHandle[ActivitySettings.TestLine(31605)] = 85;
            timerHandle[ActivitySettings.TestLine(31608)] = 86;
            timerHandle[ActivitySettings.TestLine(31611)] = 87;
            timerHandle[ActivitySettings.TestLine(31614)] = 88;
            timerHandle[ActivitySettings.TestLine(31617)] = 89;
            timerHandle[ActivitySettings.TestLine(31620)] = 90;
            timerHandle[ActivitySettings.TestLine(31623)] = 91;
            timerHandle[ActivitySettings.TestLine(31642)] = 92;
            timerHandle[ActivitySettings.TestLine(31649)] = 93;
            timerHandle[ActivitySettings.TestLine(31670)] = 94;
            // This is the first of seven lines that pass 32041; the others are for values 97, 109,
            // 111, 112, 117 and 125. If TestLine returns equal strings for equal arguments, all
            // seven lines write to one key, and only the last assignment decides what it holds.
            timerHandle[ActivitySettings.TestLine(32041)] = 95;
            timerHandle[ActivitySettings.TestLine(38015)] = 96;
            // Writes to the same key as value 95 two lines above, so 95 is overwritten here. From
            // then on no key maps to 95, because no other line assigns that value.
            timerHandle[ActivitySettings.TestLine(32041)] = 97;
            timerHandle[ActivitySettings.TestLine(32054)] = 98;
            timerHandle[ActivitySettings.TestLine(31762)] = 99;
            timerHandle[ActivitySettings.TestLine(32083)] = 100;
            timerHandle[ActivitySettings.TestLine(32164)] = 101;
            timerHandle[ActivitySettings.TestLine(31961)] = 102;
            timerHandle[ActivitySettings.TestLine(31974)] = 103;
            timerHandle[ActivitySettings.TestLine(32251)] = 104;
            timerHandle[ActivitySettings.TestLine(32181)] = 105;
            timerHandle[ActivitySettings.TestLine(33275)] = 106;
            timerHandle[ActivitySettings.TestLine(31882)] = 107;
            timerHandle[ActivitySettings.TestLine(32483)] = 108;
            // Another write to the key from 32041. The lines for 111, 112, 117 and 125 below
            // overwrite it in turn, so 109 also ends up mapped from no key.
            timerHandle[ActivitySettings.TestLine(32041)] = 109;
            timerHandle[ActivitySettings.TestLine(33388)] = 110;
            timerHandle[ActivitySettings.TestLine(32041)] = 111;
            // Set right after the line for 111 with the same argument, so 111 is overwritten at
            // once and 112 replaces it. Lookups after the method returns never see either value,
            // because 117 and 125 follow.
            timerHandle[ActivitySettings.TestLine(32041)] = 112;
            timerHandle[ActivitySettings.TestLine(31526)] = 113;
            timerHandle[ActivitySettings.TestLine(31031)] = 114;
            timerHandle[ActivitySettings.TestLine(31830)] = 115;
            timerHandle[ActivitySettings.TestLine(32108)] = 116;
            timerHandle[ActivitySettings.TestLine(32041)] = 117;
            timerHandle[ActivitySettings.TestLine(31948)] = 118;
            timerHandle[ActivitySettings.TestLine(32416)] = 119;
            timerHandle[ActivitySettings.TestLine(32272)] = 120;
            timerHandle[ActivitySettings.TestLine(32636)] = 121;
            timerHandle[ActivitySettings.TestLine(33740)] = 122;
            timerHandle[ActivitySettings.TestLine(31909)] = 123;
            timerHandle[ActivitySettings.TestLine(32561)] = 124;
            // Last use of 32041 in this list, so 125 is the value that key keeps once the method
            // returns. Worked through: 95, 97, 109, 111, 112, 117 and 125 are written in that
            // order, and the dictionary holds one entry for the key.
            timerHandle[ActivitySettings.TestLine(32041)] = 125;
            timerHandle[ActivitySettings.TestLine(33853)] = 126;
            timerHandle[ActivitySettings.TestLine(33369)] = 127;
            timerHandle[ActivitySettings.TestLine(31691)] = 128;
            timerHandle[ActivitySettings.TestLine(31712)] = 129;
            timerHandle[ActivitySettings.TestLine(31721)] = 130;
            timerHandle[ActivitySettings.TestLine(31790)] = 131;
            timerHandle[ActivitySettings.TestLine(31755)] = 132;
            timerHandle[ActivitySettings.TestLine(32741)] = 133;
            timerHandle[ActivitySettings.TestLine(31775)] = 134;
            timerHandle[ActivitySettings.TestLine(32326)] = 135;
            timerHandle[ActivitySettings.TestLine(32917)] = 136;
            timerHandle[ActivitySettings.TestLine(32434)] = 137;
            timerHandle[ActivitySettings.TestLine(31855)] = 138;
            timerHandle[ActivitySettings.TestLine(32610)] = 139;
            // Argument 31129 already gave the key for value 13 near the top of the list. This line
            // replaces 13 with 140, so a lookup of that string after the method returns yields
            // 140, and no key maps to 13.
            timerHandle[ActivitySettings.TestLine(31129)] = 140;
            timerHandle[ActivitySettings.TestLine(32834)] = 141;
            timerHandle[ActivitySettings.TestLine(32283)] = 142;
            timerHandle[ActivitySettings.TestLine(32760)] = 143;
            timerHandle[ActivitySettings.TestLine(32677)] = 144;
            timerHandle[ActivitySettings.TestLine(32811)] = 145;
            timerHandle[ActivitySettings.TestLine(32890)] = 146;
            timerHandle[ActivitySettings.TestLine(32240)] = 147;
            timerHandle[ActivitySettings.TestLine(32631)] = 148;
            timerHandle[ActivitySettings.TestLine(32022)] = 149;
            timerHandle[ActivitySettings.TestLine(31993)] = 150;
            timerHandle[ActivitySettings.TestLine(32352)] = 151;
            timerHandle[ActivitySettings.TestLine(32587)] = 152;
            timerHandle[ActivitySettings.TestLine(32488)] = 153;
            timerHandle[ActivitySettings.TestLine(32135)] = 154;
            timerHandle[ActivitySettings.TestLine(32707)] = 155;
            timerHandle[ActivitySettings.TestLine(32662)] = 156;
            timerHandle[ActivitySettings.TestLine(32784)] = 157;
            timerHandle[ActivitySettings.TestLine(32204)] = 158;
            timerHandle[ActivitySettings.TestLine(32991)] = 159;
            timerHandle[ActivitySettings.TestLine(32936)] = 160;
            timerHandle[ActivitySettings.TestLine(32949)] = 161;
            timerHandle[ActivitySettings.TestLine(33015)] = 162;
            timerHandle[ActivitySettings.TestLine(32972)] = 163;
            timerHandle[ActivitySettings.TestLine(33004)] = 164;
            timerHandle[ActivitySettings.TestLine(32429)] = 165;
            timerHandle[ActivitySettings.TestLine(33028)] = 166;
            timerHandle[ActivitySettings.TestLine(33100)] = 167;
            timerHandle[ActivitySettings.TestLine(33045)] = 168;
            timerHandle[ActivitySettings.TestLine(33058)] = 169;
            timerHandle[ActivitySettings.TestLine(33081)] = 170;
            timerHandle[ActivitySettings.TestLine(33168)] = 171;
            timerHandle[ActivitySettings.TestLine(33113)] = 172;
            timerHandle[ActivitySettings.TestLine(33126)] = 173;
            timerHandle[ActivitySettings.TestLine(33149)] = 174;
            timerHandle[ActivitySettings.TestLine(32655)] = 175;
            timerHandle[ActivitySettings.TestLine(33181)] = 176;
            timerHandle[ActivitySettings.TestLine(33249)] = 177;
            timerHandle[ActivitySettings.TestLine(33194)] = 178;
            timerHandle[ActivitySettings.TestLine(33207)] = 179;
            timerHandle[ActivitySettings.TestLine(33262)] = 180;
            timerHandle[ActivitySettings.TestLine(33230)] = 181;
            timerHandle[ActivitySettings.TestLine(32873)] = 182;
            timerHandle[ActivitySettings.TestLine(32470)] = 183;
            timerHandle[ActivitySettings.TestLine(33343)] = 184;
            timerHandle[ActivitySettings.TestLine(33288)] = 185;
            timerHandle[ActivitySettings.TestLine(33301)] = 186;
            timerHandle[ActivitySettings.TestLine(33324)] = 187;
            timerHandle[ActivitySettings.TestLine(33356)] = 188;
            timerHandle[ActivitySettings.TestLine(32696)] = 189;
            timerHandle[ActivitySettings.TestLine(32566)] = 190;
            timerHandle[ActivitySettings.TestLine(33456)] = 191;
            timerHandle[ActivitySettings.TestLine(33401)] = 192;
            timerHandle[ActivitySettings.TestLine(33414)] = 193;
            timerHandle[ActivitySettings.TestLine(33480)] = 194;
            timerHandle[ActivitySettings.TestLine(33437)] = 195;
            timerHandle[ActivitySettings.TestLine(33469)] = 196;
            timerHandle[ActivitySettings.TestLine(32513)] = 197;
            timerHandle[ActivitySettings.TestLine(33493)] = 198;
            timerHandle[ActivitySettings.TestLine(33565)] = 199;
            timerHandle[ActivitySettings.TestLine(33510)] = 200;
            timerHandle[ActivitySettings.TestLine(33523)] = 201;
            timerHandle[ActivitySettings.TestLine(33546)] = 202;
            timerHandle[ActivitySettings.TestLine(33633)] = 203;
            timerHandle[ActivitySettings.TestLine(33578)] = 204;
            timerHandle[ActivitySettings.TestLine(33591)] = 205;
            timerHandle[ActivitySettings.TestLine(33614)] = 206;
            timerHandle[ActivitySettings.TestLine(32866)] = 207;
            timerHandle[ActivitySettings.TestLine(33646)] = 208;
            timerHandle[ActivitySettings.TestLine(33714)] = 209;
            timerHandle[ActivitySettings.TestLine(33659)] = 210;
            timerHandle[ActivitySettings.TestLine(33672)] = 211;
            timerHandle[ActivitySettings.TestLine(33727)] = 212;
            timerHandle[ActivitySettings.TestLine(33695)] = 213;
            timerHandle[ActivitySettings.TestLine(32728)] = 214;
            timerHandle[ActivitySettings.TestLine(32548)] = 215;
            timerHandle[ActivitySettings.TestLine(33808)] = 216;
            timerHandle[ActivitySettings.TestLine(33753)] = 217;
            timerHandle[ActivitySettings.TestLine(33766)] = 218;
            timerHandle[ActivitySettings.TestLine(33789)] = 219;
            timerHandle[ActivitySettings.TestLine(33821)] = 220;
            timerHandle[ActivitySettings.TestLine(32773)] = 221;
            // Of the 223 assignments, seven repeat an earlier argument: six for 32041 and one for
            // 31129. If equal arguments give equal strings, timerHandle ends with at most 216
            // entries, and fewer if different arguments give equal strings. A string that is not a
            // key has no entry: reading it through the indexer throws KeyNotFoundException, while
            // TryGetValue returns false.
            timerHandle[ActivitySettings.TestLine(33834)] = 222;
        }

        /// <summary>
        /// Builds nextCancel from exactly the argument-value pairs TestToolbox uses, but into a
        /// separate dictionary object. Adding, removing or changing an entry in one table never
        /// shows up in the other. Keeping the two lists matched depends entirely on editing both
        /// alike. A line added, dropped or reordered in one list makes the tables differ from that
        /// value onward.
        /// </summary>
        private static void ReplaceControl()
        {
            // As with timerHandle, the new table is visible through the static field while it is
            // still empty and stays partly filled if a TestLine call throws partway. Keys are
            // compared with ordinal, case-sensitive string equality because no comparer is given.
            // Calling the method again discards this dictionary from the field and builds another.
            nextCancel = new Dictionary<String, Int32>();
            // Indexer assignment here means a repeated key replaces its value instead of throwing,
            // and a null key throws ArgumentNullException. Values count up from 0, one per line,
            // the same as in the other table.
            nextCancel[ActivitySettings.TestLine(30922)] = 0;
            nextCancel[ActivitySettings.TestLine(30933)] = 1;
            nextCancel[ActivitySettings.TestLine(30946)] = 2;
            nextCancel[ActivitySettings.TestLine(30963)] = 3;
            nextCancel[ActivitySettings.TestLine(30984)] = 4;
            nextCancel[ActivitySettings.TestLine(30997)] = 5;
            nextCancel[ActivitySettings.TestLine(31012)] = 6;
            nextCancel[ActivitySettings.TestLine(31807)] = 7;
            nextCancel[ActivitySettings.TestLine(31052)] = 8;
            nextCancel[ActivitySettings.TestLine(31071)] = 9;
            nextCancel[ActivitySettings.TestLine(31092)] = 10;
            nextCancel[ActivitySettings.TestLine(31109)] = 11;
            nextCancel[ActivitySettings.TestLine(31118)] = 12;
            nextCancel[ActivitySettings.TestLine(31129)] = 13;
            nextCancel[ActivitySettings.TestLine(31142)] = 14;
            nextCancel[ActivitySettings.TestLine(31155)] = 15;
            nextCancel[ActivitySettings.TestLine(31166)] = 16;
            nextCancel[ActivitySettings.TestLine(31175)] = 17;
            nextCancel[ActivitySettings.TestLine(31182)] = 18;
            nextCancel[ActivitySettings.TestLine(31189)] = 19;
            nextCancel[ActivitySettings.TestLine(31200)] = 20;
            nextCancel[ActivitySettings.TestLine(31209)] = 21;
            nextCancel[ActivitySettings.TestLine(31218)] = 22;
            nextCancel[ActivitySettings.TestLine(31225)] = 23;
            nextCancel[ActivitySettings.TestLine(31236)] = 24;
            nextCancel[ActivitySettings.TestLine(31247)] = 25;
            nextCancel[ActivitySettings.TestLine(31256)] = 26;
            nextCancel[ActivitySettings.TestLine(31267)] = 27;
            nextCancel[ActivitySettings.TestLine(31286)] = 28;
            nextCancel[ActivitySettings.TestLine(31295)] = 29;
            nextCancel[ActivitySettings.TestLine(31306)] = 30;
            nextCancel[ActivitySettings.TestLine(31321)] = 31;
            nextCancel[ActivitySettings.TestLine(31338)] = 32;
            nextCancel[ActivitySettings.TestLine(31343)] = 33;
            nextCancel[ActivitySettings.TestLine(31346)] = 34;
            nextCancel[ActivitySettings.TestLine(31349)] = 35;
            nextCancel[ActivitySettings.TestLine(31352)] = 36;
            nextCancel[ActivitySettings.TestLine(31355)] = 37;
            nextCancel[ActivitySettings.TestLine(31358)] = 38;
            nextCancel[ActivitySettings.TestLine(31361)] = 39;
            // The argument here, like the one at value 54, stands apart from its five-digit
            // neighbours, yet the value still follows the unbroken count. Moving this line would
            // change the code its key maps to.
            nextCancel[ActivitySettings.TestLine(166)] = 40;
            nextCancel[ActivitySettings.TestLine(31364)] = 41;
            nextCancel[ActivitySettings.TestLine(31367)] = 42;
            nextCancel[ActivitySettings.TestLine(31370)] = 43;
            nextCancel[ActivitySettings.TestLine(31373)] = 44;
            nextCancel[ActivitySettings.TestLine(31376)] = 45;
            nextCancel[ActivitySettings.TestLine(31379)] = 46;
            nextCancel[ActivitySettings.TestLine(31382)] = 47;
            nextCancel[ActivitySettings.TestLine(31385)] = 48;
            nextCancel[ActivitySettings.TestLine(31388)] = 49;
            nextCancel[ActivitySettings.TestLine(31391)] = 50;
            nextCancel[ActivitySettings.TestLine(31394)] = 51;
            nextCancel[ActivitySettings.TestLine(31397)] = 52;
            nextCancel[ActivitySettings.TestLine(31400)] = 53;
            nextCancel[ActivitySettings.TestLine(163)] = 54;
            nextCancel[ActivitySettings.TestLine(31403)] = 55;
            nextCancel[ActivitySettings.TestLine(31406)] = 56;
            nextCancel[ActivitySettings.TestLine(31409)] = 57;
            nextCancel[ActivitySettings.TestLine(31412)] = 58;
            nextCancel[ActivitySettings.TestLine(31415)] = 59;
            nextCancel[ActivitySettings.TestLine(31438)] = 60;
            nextCancel[ActivitySettings.TestLine(31457)] = 61;
            nextCancel[ActivitySettings.TestLine(31482)] = 62;
            nextCancel[ActivitySettings.TestLine(31505)] = 63;
            nextCancel[ActivitySettings.TestLine(32229)] = 64;
            nextCancel[ActivitySettings.TestLine(31545)] = 65;
            nextCancel[ActivitySettings.TestLine(31548)] = 66;
            nextCancel[ActivitySettings.TestLine(31551)] = 67;
            nextCancel[ActivitySettings.TestLine(31554)] = 68;
            nextCancel[ActivitySettings.TestLine(31557)] = 69;
            nextCancel[ActivitySettings.TestLine(31560)] = 70;
            nextCancel[ActivitySettings.TestLine(31563)] = 71;
            nextCancel[ActivitySettings.TestLine(31566)] = 72;
            nextCancel[ActivitySettings.TestLine(31569)] = 73;
            nextCancel[ActivitySettings.TestLine(31572)] = 74;
            nextCancel[ActivitySettings.TestLine(31575)] = 75;
            nextCancel[ActivitySettings.TestLine(31578)] = 76;
            nextCancel[ActivitySettings.TestLine(31581)] = 77;
            nextCancel[ActivitySettings.TestLine(31584)] = 78;
            nextCancel[ActivitySettings.TestLine(31587)] = 79;
            nextCancel[ActivitySettings.TestLine(31590)] = 80;
            nextCancel[ActivitySettings.TestLine(31593)] = 81;
            nextCancel[ActivitySettings.TestLine(31596)] = 82;
            nextCancel[ActivitySettings.TestLine(31599)] = 83;
            nextCancel[ActivitySettings.TestLine(31602)] = 84;
            nextCancel[ActivitySettings.TestLine(31605)] = 85;
            nextCancel[ActivitySettings.TestLine(31608)] = 86;
            nextCancel[ActivitySettings.TestLine(31611)] = 87;
            nextCancel[ActivitySettings.TestLine(31614)] = 88;
            nextCancel[ActivitySettings.TestLine(31617)] = 89;
            nextCancel[ActivitySettings.TestLine(31620)] = 90;
            nextCancel[ActivitySettings.TestLine(31623)] = 91;
            nextCancel[ActivitySettings.TestLine(31642)] = 92;
            nextCancel[ActivitySettings.TestLine(31649)] = 93;
            nextCancel[ActivitySettings.TestLine(31670)] = 94;
            // First of the seven lines in this list that pass 32041. With equal strings for equal
            // arguments, this value does not last: later lines for the same key replace it.
            nextCancel[ActivitySettings.TestLine(32041)] = 95;
            nextCancel[ActivitySettings.TestLine(38015)] = 96;
            // Overwrites value 95 with 97 under the key from 32041, so 95 is left with no key in
            // nextCancel, as in timerHandle.
            nextCancel[ActivitySettings.TestLine(32041)] = 97;
            nextCancel[ActivitySettings.TestLine(32054)] = 98;
            nextCancel[ActivitySettings.TestLine(31762)] = 99;
            nextCancel[ActivitySettings.TestLine(32083)] = 100;
            nextCancel[ActivitySettings.TestLine(32164)] = 101;
            nextCancel[ActivitySettings.TestLine(31961)] = 102;
            nextCancel[ActivitySettings.TestLine(31974)] = 103;
            nextCancel[ActivitySettings.TestLine(32251)] = 104;
            nextCancel[ActivitySettings.TestLine(32181)] = 105;
            nextCancel[ActivitySettings.TestLine(33275)] = 106;
            nextCancel[ActivitySettings.TestLine(31882)] = 107;
            nextCancel[ActivitySettings.TestLine(32483)] = 108;
            // One more write to the key from 32041, replacing 98's predecessor 97 with 109. The
            // writes for 111, 112, 117 and 125 below still override it.
            nextCancel[ActivitySettings.TestLine(32041)] = 109;
            nextCancel[ActivitySettings.TestLine(33388)] = 110;
            // This line and the next share an argument, so 111 is replaced right away by 112.
            // Neither value can be reached by a lookup after the method finishes, because 117 and
            // 125 come later.
            nextCancel[ActivitySettings.TestLine(32041)] = 111;
            nextCancel[ActivitySettings.TestLine(32041)] = 112;
            nextCancel[ActivitySettings.TestLine(31526)] = 113;
            nextCancel[ActivitySettings.TestLine(31031)] = 114;
            nextCancel[ActivitySettings.TestLine(31830)] = 115;
            nextCancel[ActivitySettings.TestLine(32108)] = 116;
            // Replaces 112 with 117 for the key from 32041. It is still not final, because the
            // line for 125 writes the same key again.
            nextCancel[ActivitySettings.TestLine(32041)] = 117;
            nextCancel[ActivitySettings.TestLine(31948)] = 118;
            nextCancel[ActivitySettings.TestLine(32416)] = 119;
            nextCancel[ActivitySettings.TestLine(32272)] = 120;
            nextCancel[ActivitySettings.TestLine(32636)] = 121;
            nextCancel[ActivitySettings.TestLine(33740)] = 122;
            nextCancel[ActivitySettings.TestLine(31909)] = 123;
            nextCancel[ActivitySettings.TestLine(32561)] = 124;
            // Last write for argument 32041, so in nextCancel that key ends holding 125. Of the
            // seven values written to it, only 125 can be found by a lookup.
            nextCancel[ActivitySettings.TestLine(32041)] = 125;
            nextCancel[ActivitySettings.TestLine(33853)] = 126;
            nextCancel[ActivitySettings.TestLine(33369)] = 127;
            nextCancel[ActivitySettings.TestLine(31691)] = 128;
            nextCancel[ActivitySettings.TestLine(31712)] = 129;
            nextCancel[ActivitySettings.TestLine(31721)] = 130;
            nextCancel[ActivitySettings.TestLine(31790)] = 131;
            nextCancel[ActivitySettings.TestLine(31755)] = 132;
            nextCancel[ActivitySettings.TestLine(32741)] = 133;
            nextCancel[ActivitySettings.TestLine(31775)] = 134;
            nextCancel[ActivitySettings.TestLine(32326)] = 135;
            nextCancel[ActivitySettings.TestLine(32917)] = 136;
            nextCancel[ActivitySettings.TestLine(32434)] = 137;
            nextCancel[ActivitySettings.TestLine(31855)] = 138;
            nextCancel[ActivitySettings.TestLine(32610)] = 139;
            // Repeats argument 31129 from value 13, so 13 is replaced by 140 for that key. As in
            // timerHandle, a lookup of that string after the fill returns 140.
            nextCancel[ActivitySettings.TestLine(31129)] = 140;
            nextCancel[ActivitySettings.TestLine(32834)] = 141;
            nextCancel[ActivitySettings.TestLine(32283)] = 142;
            nextCancel[ActivitySettings.TestLine(32760)] = 143;
            nextCancel[ActivitySettings.TestLine(32677)] = 144;
            nextCancel[ActivitySettings.TestLine(32811)] = 145;
            nextCancel[ActivitySettings.TestLine(32890)] = 146;
            nextCancel[ActivitySettings.TestLine(32240)] = 147;
            nextCancel[ActivitySettings.TestLine(32631)] = 148;
            nextCancel[ActivitySettings.TestLine(32022)] = 149;
            nextCancel[ActivitySettings.TestLine(31993)] = 150;
            nextCancel[ActivitySettings.TestLine(32352)] = 151;
            nextCancel[ActivitySettings.TestLine(32587)] = 152;
            nextCancel[ActivitySettings.TestLine(32488)] = 153;
            nextCancel[ActivitySettings.TestLine(32135)] = 154;
            nextCancel[ActivitySettings.TestLine(32707)] = 155;
            nextCancel[ActivitySettings.TestLine(32662)] = 156;
            nextCancel[ActivitySettings.TestLine(32784)] = 157;
            nextCancel[ActivitySettings.TestLine(32204)] = 158;
            nextCancel[ActivitySettings.TestLine(32991)] = 159;
            nextCancel[ActivitySettings.TestLine(32936)] = 160;
            nextCancel[ActivitySettings.TestLine(32949)] = 161;
            nextCancel[ActivitySettings.TestLine(33015)] = 162;
            nextCancel[ActivitySettings.TestLine(32972)] = 163;
            nextCancel[ActivitySettings.TestLine(33004)] = 164;
            nextCancel[ActivitySettings.TestLine(32429)] = 165;
            nextCancel[ActivitySettings.TestLine(33028)] = 166;
            nextCancel[ActivitySettings.TestLine(33100)] = 167;
            nextCancel[ActivitySettings.TestLine(33045)] = 168;
            nextCancel[ActivitySettings.TestLine(33058)] = 169;
            nextCancel[ActivitySettings.TestLine(33081)] = 170;
            nextCancel[ActivitySettings.TestLine(33168)] = 171;
            nextCancel[ActivitySettings.TestLine(33113)] = 172;
            nextCancel[ActivitySettings.TestLine(33126)] = 173;
            nextCancel[ActivitySettings.TestLine(33149)] = 174;
            nextCancel[ActivitySettings.TestLine(32655)] = 175;
            nextCancel[ActivitySettings.TestLine(33181)] = 176;
            nextCancel[ActivitySettings.TestLine(33249)] = 177;
            nextCancel[ActivitySettings.TestLine(33194)] = 178;
            nextCancel[ActivitySettings.TestLine(33207)] = 179;
            nextCancel[ActivitySettings.TestLine(33262)] = 180;
            nextCancel[ActivitySettings.TestLine(33230)] = 181;
            nextCancel[ActivitySettings.TestLine(32873)] = 182;
            nextCancel[ActivitySettings.TestLine(32470)] = 183;
            nextCancel[ActivitySettings.TestLine(33343)] = 184;
            nextCancel[ActivitySettings.TestLine(33288)] = 185;
            nextCancel[ActivitySettings.TestLine(33301)] = 186;
            nextCancel[ActivitySettings.TestLine(33324)] = 187;
            nextCancel[ActivitySettings.TestLine(33356)] = 188;
            nextCancel[ActivitySettings.TestLine(32696)] = 189;
            nextCancel[ActivitySettings.TestLine(32566)] = 190;
            nextCancel[ActivitySettings.TestLine(33456)] = 191;
            nextCancel[ActivitySettings.TestLine(33401)] = 192;
            nextCancel[ActivitySettings.TestLine(33414)] = 193;
            nextCancel[ActivitySettings.TestLine(33480)] = 194;
            nextCancel[ActivitySettings.TestLine(33437)] = 195;
            nextCancel[ActivitySettings.TestLine(33469)] = 196;
            nextCancel[ActivitySettings.TestLine(32513)] = 197;
            nextCancel[ActivitySettings.TestLine(33493)] = 198;
            nextCancel[ActivitySettings.TestLine(33565)] = 199;
            nextCancel[ActivitySettings.TestLine(33510)] = 200;
            nextCancel[ActivitySettings.TestLine(33523)] = 201;
            nextCancel[ActivitySettings.TestLine(33546)] = 202;
            nextCancel[ActivitySettings.TestLine(33633)] = 203;
            nextCancel[ActivitySettings.TestLine(33578)] = 204;
            nextCancel[ActivitySettings.TestLine(33591)] = 205;
            nextCancel[ActivitySettings.TestLine(33614)] = 206;
            nextCancel[ActivitySettings.TestLine(32866)] = 207;
            nextCancel[ActivitySettings.TestLine(33646)] = 208;
            nextCancel[ActivitySettings.TestLine(33714)] = 209;
            nextCancel[ActivitySettings.TestLine(33659)] = 210;
            nextCancel[ActivitySettings.TestLine(33672)] = 211;
            nextCancel[ActivitySettings.TestLine(33727)] = 212;
            nextCancel[ActivitySettings.TestLine(33695)] = 213;
            nextCancel[ActivitySettings.TestLine(32728)] = 214;
            nextCancel[ActivitySettings.TestLine(32548)] = 215;
            nextCancel[ActivitySettings.TestLine(33808)] = 216;
            nextCancel[ActivitySettings.TestLine(33753)] = 217;
            nextCancel[ActivitySettings.TestLine(33766)] = 218;
            nextCancel[ActivitySettings.TestLine(33789)] = 219;
            nextCancel[ActivitySettings.TestLine(33821)] = 220;
            nextCancel[ActivitySettings.TestLine(32773)] = 221;
            // Ends at value 222, the same last pair as in TestToolbox, so both tables finish with
            // the same at most 216 entries when equal arguments give equal strings. A new line
            // added after this one would need to use 223 to keep every value tied to a single
            // line. Reusing an existing value would give two keys the same code.
            nextCancel[ActivitySettings.TestLine(33834)] = 222;
        }
    }
}
