/*
 * Builds a static lookup table that maps strings to integer codes from 0 to 222. SplitConfig
 * creates a new Dictionary and fills it with 223 assignments. Each key is the string that
 * ToolbarType.UnregisterClient returns for an integer argument, and each value is the next integer
 * in sequence. The table is kept in the static field nextKeywords, which every instance of the
 * partial class shares. The field stays null until SplitConfig has run, so any code that reads it
 * depends on that call happening first.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.iOS
{
    internal partial class TextFileSettings : BitmapConverter
    {
        /// <summary>
        /// Holds one string-to-code table for the whole type rather than one per instance. The
        /// dictionary is created without a comparer, so it compares keys with the ordinal,
        /// case-sensitive default for strings, and a lookup succeeds only for an exact match. Where
        /// a key may be absent, use TryGetValue or ContainsKey, because the indexer getter throws
        /// KeyNotFoundException for a missing key.
        /// </summary>
        private static Dictionary<string, int> nextKeywords;

        /// <summary>
        /// Rebuilds the table from scratch each time it is called. It takes no input and returns
        /// nothing; its only effect is the new contents of nextKeywords.
        /// </summary>
        private static void SplitConfig()
        {
            // Assigns a fresh dictionary instead of clearing the old one, so calling this method
            // again discards every earlier entry. Code that kept the previous reference goes on
            // reading the old table, while later reads of the field see the new one. No initial
            // capacity is given, so the dictionary grows as the assignments below run.
            nextKeywords = new Dictionary<string, int>();
            // Each line stores value N under the string returned for its argument, and N rises by
            // one per line from 0 here to 222 at the end. The indexer setter adds a missing key or
            // overwrites an existing one without throwing, so order matters: for any string that
            // appears more than once, the line furthest down decides its value. A null key would
            // make the setter throw ArgumentNullException, which would leave the table partly
            // filled, since the field already points to the new dictionary. The argument 31129
            // used here is passed again further down, for value 140.
            nextKeywords[ToolbarType.UnregisterClient(30922)] = 0;
            nextKeywords[ToolbarType.UnregisterClient(30933)] = 1;
            nextKeywords[ToolbarType.UnregisterClient(30946)] = 2;
            nextKeywords[ToolbarType.UnregisterClient(30963)] = 3;
            nextKeywords[ToolbarType.UnregisterClient(30984)] = 4;
            nextKeywords[ToolbarType.UnregisterClient(30997)] = 5;
            nextKeywords[ToolbarType.UnregisterClient(31012)] = 6;
            nextKeywords[ToolbarType.UnregisterClient(31807)] = 7;
            nextKeywords[ToolbarType.UnregisterClient(31052)] = 8;
            nextKeywords[ToolbarType.UnregisterClient(31071)] = 9;
            nextKeywords[ToolbarType.UnregisterClient(31092)] = 10;
            nextKeywords[ToolbarType.UnregisterClient(31109)] = 11;
            nextKeywords[ToolbarType.UnregisterClient(31118)] = 12;
            nextKeywords[ToolbarType.UnregisterClient(31129)] = 13;
            nextKeywords[ToolbarType.UnregisterClient(31142)] = 14;
            nextKeywords[ToolbarType.UnregisterClient(31155)] = 15;
            nextKeywords[ToolbarType.UnregisterClient(31166)] = 16;
            nextKeywords[ToolbarType.UnregisterClient(31175)] = 17;
            nextKeywords[ToolbarType.UnregisterClient(31182)] = 18;
            nextKeywords[ToolbarType.UnregisterClient(31189)] = 19;
            nextKeywords[ToolbarType.UnregisterClient(31200)] = 20;
            nextKeywords[ToolbarType.UnregisterClient(31209)] = 21;
            nextKeywords[ToolbarType.UnregisterClient(31218)] = 22;
            nextKeywords[ToolbarType.UnregisterClient(31225)] = 23;
            nextKeywords[ToolbarType.UnregisterClient(31236)] = 24;
            nextKeywords[ToolbarType.UnregisterClient(31247)] = 25;
            nextKeywords[ToolbarType.UnregisterClient(31256)] = 26;
            nextKeywords[ToolbarType.UnregisterClient(31267)] = 27;
            nextKeywords[ToolbarType.UnregisterClient(31286)] = 28;
            nextKeywords[ToolbarType.UnregisterClient(31295)] = 29;
            nextKeywords[ToolbarType.UnregisterClient(31306)] = 30;
            nextKeywords[ToolbarType.UnregisterClient(31321)] = 31;
            nextKeywords[ToolbarType.UnregisterClient(31338)] = 32;
            nextKeywords[ToolbarType.UnregisterClient(31343)] = 33;
            nextKeywords[ToolbarType.UnregisterClient(31346)] = 34;
            nextKeywords[ToolbarType.UnregisterClient(31349)] = 35;
            nextKeywords[ToolbarType.UnregisterClient(31352)] = 36;
            nextKeywords[ToolbarType.UnregisterClient(31355)] = 37;
            nextKeywords[ToolbarType.UnregisterClient(31358)] = 38;
            nextKeywords[ToolbarType.UnregisterClient(31361)] = 39;
            // Arguments need not rise or sit close to their neighbours; this line passes 166 and
            // the line for value 54 passes 163. The stored value depends only on the line's place
            // in the sequence, not on the size of the argument.
            nextKeywords[ToolbarType.UnregisterClient(166)] = 40;
            nextKeywords[ToolbarType.UnregisterClient(31364)] = 41;
            nextKeywords[ToolbarType.UnregisterClient(31367)] = 42;
            nextKeywords[ToolbarType.UnregisterClient(31370)] = 43;
            nextKeywords[ToolbarType.UnregisterClient(31373)] = 44;
            nextKeywords[ToolbarType.UnregisterClient(31376)] = 45;
            nextKeywords[ToolbarType.UnregisterClient(31379)] = 46;
            nextKeywords[ToolbarType.UnregisterClient(31382)] = 47;
            nextKeywords[ToolbarType.UnregisterClient(31385)] = 48;
            nextKeywords[ToolbarType.UnregisterClient(31388)] = 49;
            nextKeywords[ToolbarType.UnregisterClient(31391)] = 50;
            nextKeywords[ToolbarType.UnregisterClient(31394)] = 51;
            nextKeywords[ToolbarType.UnregisterClient(31397)] = 52;
            nextKeywords[ToolbarType.UnregisterClient(31400)] = 53;
            nextKeywords[ToolbarType.UnregisterClient(163)] = 54;
            nextKeywords[ToolbarType.UnregisterClient(31403)] = 55;
            nextKeywords[ToolbarType.UnregisterClient(31406)] = 56;
            nextKeywords[ToolbarType.UnregisterClient(31409)] = 57;
            nextKeywords[ToolbarType.UnregisterClient(31412)] = 58;
            nextKeywords[ToolbarType.UnregisterClient(31415)] = 59;
            nextKeywords[ToolbarType.UnregisterClient(31438)] = 60;
            nextKeywords[ToolbarType.UnregisterClient(31457)] = 61;
            nextKeywords[ToolbarType.UnregisterClient(31482)] = 62;
            nextKeywords[ToolbarType.UnregisterClient(31505)] = 63;
            nextKeywords[ToolbarType.UnregisterClient(32229)] = 64;
            nextKeywords[ToolbarType.UnregisterClient(31545)] = 65;
            nextKeywords[ToolbarType.UnregisterClient(31548)] = 66;
            nextKeywords[ToolbarType.UnregisterClient(31551)] = 67;
            nextKeywords[ToolbarType.UnregisterClient(31554)] = 68;
            nextKeywords[ToolbarType.UnregisterClient(31557)] = 69;
            nextKeywords[ToolbarType.UnregisterClient(31560)] = 70;
            nextKeywords[ToolbarType.UnregisterClient(31563)] = 71;
            nextKeywords[ToolbarType.UnregisterClient(31566)] = 72;
            nextKeywords[ToolbarType.UnregisterClient(31569)] = 73;
            nextKeywords[ToolbarType.UnregisterClient(31572)] = 74;
            nextKeywords[ToolbarType.UnregisterClient(31575)] = 75;
            nextKeywords[ToolbarType.UnregisterClient(31578)] = 76;
            nextKeywords[ToolbarType.UnregisterClient(31581)] = 77;
            nextKeywords[ToolbarType.UnregisterClient(31584)] = 78;
            nextKeywords[ToolbarType.UnregisterClient(31587)] = 79;
            nextKeywords[ToolbarType.UnregisterClient(31590)] = 80;
            nextKeywords[ToolbarType.UnregisterClient(31593)] = 81;
            nextKeywords[ToolbarType.UnregisterClient(31596)] = 82;
            nextKeywords[ToolbarType.UnregisterClient(31599)] = 83;
            nextKeywords[ToolbarType.UnregisterClient(31602)] = 84;
            nextKeywords[ToolbarType.UnregisterClient(31605)] = 85;
            nextKeywords[ToolbarType.UnregisterClient(31608)] = 86;
            nextKeywords[ToolbarType.UnregisterClient(31611)] = 87;
            nextKeywords[ToolbarType.UnregisterClient(31614)] = 88;
            nextKeywords[ToolbarType.UnregisterClient(31617)] = 89;
            nextKeywords[ToolbarType.UnregisterClient(31620)] = 90;
            nextKeywords[ToolbarType.UnregisterClient(31623)] = 91;
            nextKeywords[ToolbarType.UnregisterClient(31642)] = 92;
            nextKeywords[ToolbarType.UnregisterClient(31649)] = 93;
            nextKeywords[ToolbarType.UnregisterClient(31670)] = 94;
            // The argument 32041 is passed here for value 95 and again for 97, 109, 111, 112, 117
            // and 125. If UnregisterClient returns the same string for the same argument, each of
            // those later lines overwrites this entry. A lookup of that string then yields 125,
            // the last value assigned to it.
            nextKeywords[ToolbarType.UnregisterClient(32041)] = 95;
            nextKeywords[ToolbarType.UnregisterClient(38015)] = 96;
            // Second use of 32041; under the same condition it replaces the 95 stored two lines up
            // with 97.
            nextKeywords[ToolbarType.UnregisterClient(32041)] = 97;
            nextKeywords[ToolbarType.UnregisterClient(32054)] = 98;
            nextKeywords[ToolbarType.UnregisterClient(31762)] = 99;
            nextKeywords[ToolbarType.UnregisterClient(32083)] = 100;
            nextKeywords[ToolbarType.UnregisterClient(32164)] = 101;
            nextKeywords[ToolbarType.UnregisterClient(31961)] = 102;
            nextKeywords[ToolbarType.UnregisterClient(31974)] = 103;
            nextKeywords[ToolbarType.UnregisterClient(32251)] = 104;
            nextKeywords[ToolbarType.UnregisterClient(32181)] = 105;
            nextKeywords[ToolbarType.UnregisterClient(33275)] = 106;
            nextKeywords[ToolbarType.UnregisterClient(31882)] = 107;
            nextKeywords[ToolbarType.UnregisterClient(32483)] = 108;
            // Values 109, 111 and 112 all go to the string for 32041 again, each replacing the one
            // before. Value 110, between them, goes to a different argument and is not affected.
            nextKeywords[ToolbarType.UnregisterClient(32041)] = 109;
            nextKeywords[ToolbarType.UnregisterClient(33388)] = 110;
            nextKeywords[ToolbarType.UnregisterClient(32041)] = 111;
            nextKeywords[ToolbarType.UnregisterClient(32041)] = 112;
            nextKeywords[ToolbarType.UnregisterClient(31526)] = 113;
            nextKeywords[ToolbarType.UnregisterClient(31031)] = 114;
            nextKeywords[ToolbarType.UnregisterClient(31830)] = 115;
            nextKeywords[ToolbarType.UnregisterClient(32108)] = 116;
            // Value 117 is another overwrite of the 32041 entry, replacing 112; 113 to 116 and 118
            // onward use other arguments.
            nextKeywords[ToolbarType.UnregisterClient(32041)] = 117;
            nextKeywords[ToolbarType.UnregisterClient(31948)] = 118;
            nextKeywords[ToolbarType.UnregisterClient(32416)] = 119;
            nextKeywords[ToolbarType.UnregisterClient(32272)] = 120;
            nextKeywords[ToolbarType.UnregisterClient(32636)] = 121;
            nextKeywords[ToolbarType.UnregisterClient(33740)] = 122;
            nextKeywords[ToolbarType.UnregisterClient(31909)] = 123;
            nextKeywords[ToolbarType.UnregisterClient(32561)] = 124;
            // Last assignment for 32041: after this line that string maps to 125, and no later
            // line changes it.
            nextKeywords[ToolbarType.UnregisterClient(32041)] = 125;
            nextKeywords[ToolbarType.UnregisterClient(33853)] = 126;
            nextKeywords[ToolbarType.UnregisterClient(33369)] = 127;
            nextKeywords[ToolbarType.UnregisterClient(31691)] = 128;
            nextKeywords[ToolbarType.UnregisterClient(31712)] = 129;
            nextKeywords[ToolbarType.UnregisterClient(31721)] = 130;
            nextKeywords[ToolbarType.UnregisterClient(31790)] = 131;
            nextKeywords[ToolbarType.UnregisterClient(31755)] = 132;
            nextKeywords[ToolbarType.UnregisterClient(32741)] = 133;
            nextKeywords[ToolbarType.UnregisterClient(31775)] = 134;
            nextKeywords[ToolbarType.UnregisterClient(32326)] = 135;
            nextKeywords[ToolbarType.UnregisterClient(32917)] = 136;
            nextKeywords[ToolbarType.UnregisterClient(32434)] = 137;
            nextKeywords[ToolbarType.UnregisterClient(31855)] = 138;
            nextKeywords[ToolbarType.UnregisterClient(32610)] = 139;
            // 31129 was first stored with value 13. If both calls return the same string, this
            // line replaces that value with 140, so a lookup of that string returns 140 and 13 is
            // no longer held by that key.
            nextKeywords[ToolbarType.UnregisterClient(31129)] = 140;
            nextKeywords[ToolbarType.UnregisterClient(32834)] = 141;
            nextKeywords[ToolbarType.UnregisterClient(32283)] = 142;
            nextKeywords[ToolbarType.UnregisterClient(32760)] = 143;
            nextKeywords[ToolbarType.UnregisterClient(32677)] = 144;
            nextKeywords[ToolbarType.UnregisterClient(32811)] = 145;
            nextKeywords[ToolbarType.UnregisterClient(32890)] = 146;
            nextKeywords[ToolbarType.UnregisterClient(32240)] = 147;
            nextKeywords[ToolbarType.UnregisterClient(32631)] = 148;
            nextKeywords[ToolbarType.UnregisterClient(32022)] = 149;
            nextKeywords[ToolbarType.UnregisterClient(31993)] = 150;
            nextKeywords[ToolbarType.UnregisterClient(32352)] = 151;
            nextKeywords[ToolbarType.UnregisterClient(32587)] = 152;
            nextKeywords[ToolbarType.UnregisterClient(32488)] = 153;
            nextKeywords[ToolbarType.UnregisterClient(32135)] = 154;
            nextKeywords[ToolbarType.UnregisterClient(32707)] = 155;
            nextKeywords[ToolbarType.UnregisterClient(32662)] = 156;
            nextKeywords[ToolbarType.UnregisterClient(32784)] = 157;
            nextKeywords[ToolbarType.UnregisterClient(32204)] = 158;
            nextKeywords[ToolbarType.UnregisterClient(32991)] = 159;
            nextKeywords[ToolbarType.UnregisterClient(32936)] = 160;
            nextKeywords[ToolbarType.UnregisterClient(32949)] = 161;
            nextKeywords[ToolbarType.UnregisterClient(33015)] = 162;
            nextKeywords[ToolbarType.UnregisterClient(32972)] = 163;
            nextKeywords[ToolbarType.UnregisterClient(33004)] = 164;
            nextKeywords[ToolbarType.UnregisterClient(32429)] = 165;
            nextKeywords[ToolbarType.UnregisterClient(33028)] = 166;
            nextKeywords[ToolbarType.UnregisterClient(33100)] = 167;
            nextKeywords[ToolbarType.UnregisterClient(33045)] = 168;
            nextKeywords[ToolbarType.UnregisterClient(33058)] = 169;
            nextKeywords[ToolbarType.UnregisterClient(33081)] = 170;
            nextKeywords[ToolbarType.UnregisterClient(33168)] = 171;
            nextKeywords[ToolbarType.UnregisterClient(33113)] = 172;
            nextKeywords[ToolbarType.UnregisterClient(33126)] = 173;
            nextKeywords[ToolbarType.UnregisterClient(33149)] = 174;
            nextKeywords[ToolbarType.UnregisterClient(32655)] = 175;
            nextKeywords[ToolbarType.UnregisterClient(33181)] = 176;
            nextKeywords[ToolbarType.UnregisterClient(33249)] = 177;
            nextKeywords[ToolbarType.UnregisterClient(33194)] = 178;
            nextKeywords[ToolbarType.UnregisterClient(33207)] = 179;
            nextKeywords[ToolbarType.UnregisterClient(33262)] = 180;
            nextKeywords[ToolbarType.UnregisterClient(33230)] = 181;
            nextKeywords[ToolbarType.UnregisterClient(32873)] = 182;
            nextKeywords[ToolbarType.UnregisterClient(32470)] = 183;
            nextKeywords[ToolbarType.UnregisterClient(33343)] = 184;
            nextKeywords[ToolbarType.UnregisterClient(33288)] = 185;
            nextKeywords[ToolbarType.UnregisterClient(33301)] = 186;
            nextKeywords[ToolbarType.UnregisterClient(33324)] = 187;
            nextKeywords[ToolbarType.UnregisterClient(33356)] = 188;
            nextKeywords[ToolbarType.UnregisterClient(32696)] = 189;
            nextKeywords[ToolbarType.UnregisterClient(32566)] = 190;
            nextKeywords[ToolbarType.UnregisterClient(33456)] = 191;
            nextKeywords[ToolbarType.UnregisterClient(33401)] = 192;
            nextKeywords[ToolbarType.UnregisterClient(33414)] = 193;
            nextKeywords[ToolbarType.UnregisterClient(33480)] = 194;
            nextKeywords[ToolbarType.UnregisterClient(33437)] = 195;
            nextKeywords[ToolbarType.UnregisterClient(33469)] = 196;
            nextKeywords[ToolbarType.UnregisterClient(32513)] = 197;
            nextKeywords[ToolbarType.UnregisterClient(33493)] = 198;
            nextKeywords[ToolbarType.UnregisterClient(33565)] = 199;
            nextKeywords[ToolbarType.UnregisterClient(33510)] = 200;
            nextKeywords[ToolbarType.UnregisterClient(33523)] = 201;
            nextKeywords[ToolbarType.UnregisterClient(33546)] = 202;
            nextKeywords[ToolbarType.UnregisterClient(33633)] = 203;
            nextKeywords[ToolbarType.UnregisterClient(33578)] = 204;
            nextKeywords[ToolbarType.UnregisterClient(33591)] = 205;
            nextKeywords[ToolbarType.UnregisterClient(33614)] = 206;
            nextKeywords[ToolbarType.UnregisterClient(32866)] = 207;
            nextKeywords[ToolbarType.UnregisterClient(33646)] = 208;
            nextKeywords[ToolbarType.UnregisterClient(33714)] = 209;
            nextKeywords[ToolbarType.UnregisterClient(33659)] = 210;
            nextKeywords[ToolbarType.UnregisterClient(33672)] = 211;
            nextKeywords[ToolbarType.UnregisterClient(33727)] = 212;
            nextKeywords[ToolbarType.UnregisterClient(33695)] = 213;
            nextKeywords[ToolbarType.UnregisterClient(32728)] = 214;
            nextKeywords[ToolbarType.UnregisterClient(32548)] = 215;
            nextKeywords[ToolbarType.UnregisterClient(33808)] = 216;
            nextKeywords[ToolbarType.UnregisterClient(33753)] = 217;
            nextKeywords[ToolbarType.UnregisterClient(33766)] = 218;
            nextKeywords[ToolbarType.UnregisterClient(33789)] = 219;
            nextKeywords[ToolbarType.UnregisterClient(33821)] = 220;
            nextKeywords[ToolbarType.UnregisterClient(32773)] = 221;
            // Final entry, value 222. Because values run from 0 to 222, the table receives 223
            // assignments, but it can hold fewer distinct keys, since repeated strings share one
            // entry. Code that needs the size should read Count rather than assume 223.
            nextKeywords[ToolbarType.UnregisterClient(33834)] = 222;
        }
    }
}
