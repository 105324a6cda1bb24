/*
 * Builds the static lookup pathCache, which maps each string returned by
 * FunctionLayout.RegisterOutline for a fixed numeric argument to an integer from 0 to 222.
 * OrderResource makes a new Dictionary and fills it with one indexer assignment per pair, in a
 * fixed statement order. The entries exist only after OrderResource has run, so any read of
 * pathCache depends on that call coming first. Because the indexer is used rather than Add, a key
 * that comes back a second time takes the value of its last assignment and raises no exception.
 */
namespace MivaFen.Render.Xamarin.Mac {
    #region using;

    using System.Collections.Generic;

    #endregion using;

    internal partial class EditorAttribute : TemplateTree {
        #region static methods;

        /// <summary>
        /// Runs 223 assignments whose values rise by one in statement order, from 0 to 222, so the
        /// value tracks position in this list and not the argument passed to RegisterOutline. The
        /// statement order matters: for a repeated key, whichever assignment comes last decides the
        /// stored value. An entry added at the end should take 223 to keep the values contiguous.
        /// An entry inserted in the middle shifts nothing automatically, so the values after it
        /// would have to be renumbered by hand.
        /// </summary>
        private static void OrderResource() {
            // Replaces whatever dictionary pathCache held before instead of clearing it, so a
            // second call starts from an empty map rather than adding to old entries. No comparer
            // is passed, so keys use the default string equality, which is ordinal and
            // case-sensitive. Two strings that differ only in letter case therefore become
            // separate entries.
            pathCache = new Dictionary<string, int>();
            // Each key is whatever RegisterOutline returns for its argument; the dictionary stores
            // that string as given. If RegisterOutline ever returned null, the indexer would throw
            // ArgumentNullException. That would leave pathCache holding only the entries assigned
            // before the failing statement.
            pathCache[FunctionLayout.RegisterOutline(30922)] = 0;
            pathCache[FunctionLayout.RegisterOutline(30933)] = 1;
            pathCache[FunctionLayout.RegisterOutline(30946)] = 2;
            pathCache[FunctionLayout.RegisterOutline(30963)] = 3;
            pathCache[FunctionLayout.RegisterOutline(30984)] = 4;
            pathCache[FunctionLayout.RegisterOutline(30997)] = 5;
            pathCache[FunctionLayout.RegisterOutline(31012)] = 6;
            // This is an example of values following statement order rather than argument size.
            // 31807 receives 7, while the smaller 31012 just above receives 6 and 31052 just below
            // receives 8. Reordering these lines would change which string maps to which number
            // even though no argument changes.
            pathCache[FunctionLayout.RegisterOutline(31807)] = 7;
            pathCache[FunctionLayout.RegisterOutline(31052)] = 8;
            pathCache[FunctionLayout.RegisterOutline(31071)] = 9;
            pathCache[FunctionLayout.RegisterOutline(31092)] = 10;
            pathCache[FunctionLayout.RegisterOutline(31109)] = 11;
            pathCache[FunctionLayout.RegisterOutline(31118)] = 12;
            // Argument 31129 is passed here with value 13 and again further down with value 140.
            // If both calls yield the same string, the later assignment replaces this one, and the
            // final lookup for that string gives 140, not 13. If they yield different strings,
            // both entries remain.
            pathCache[FunctionLayout.RegisterOutline(31129)] = 13;
            pathCache[FunctionLayout.RegisterOutline(31142)] = 14;
            pathCache[FunctionLayout.RegisterOutline(31155)] = 15;
            pathCache[FunctionLayout.RegisterOutline(31166)] = 16;
            pathCache[FunctionLayout.RegisterOutline(31175)] = 17;
            pathCache[FunctionLayout.RegisterOutline(31182)] = 18;
            pathCache[FunctionLayout.RegisterOutline(31189)] = 19;
            pathCache[FunctionLayout.RegisterOutline(31200)] = 20;
            pathCache[FunctionLayout.RegisterOutline(31209)] = 21;
            pathCache[FunctionLayout.RegisterOutline(31218)] = 22;
            pathCache[FunctionLayout.RegisterOutline(31225)] = 23;
            pathCache[FunctionLayout.RegisterOutline(31236)] = 24;
            pathCache[FunctionLayout.RegisterOutline(31247)] = 25;
            pathCache[FunctionLayout.RegisterOutline(31256)] = 26;
            pathCache[FunctionLayout.RegisterOutline(31267)] = 27;
            pathCache[FunctionLayout.RegisterOutline(31286)] = 28;
            pathCache[FunctionLayout.RegisterOutline(31295)] = 29;
            pathCache[FunctionLayout.RegisterOutline(31306)] = 30;
            pathCache[FunctionLayout.RegisterOutline(31321)] = 31;
            pathCache[FunctionLayout.RegisterOutline(31338)] = 32;
            pathCache[FunctionLayout.RegisterOutline(31343)] = 33;
            pathCache[FunctionLayout.RegisterOutline(31346)] = 34;
            pathCache[FunctionLayout.RegisterOutline(31349)] = 35;
            pathCache[FunctionLayout.RegisterOutline(31352)] = 36;
            pathCache[FunctionLayout.RegisterOutline(31355)] = 37;
            pathCache[FunctionLayout.RegisterOutline(31358)] = 38;
            pathCache[FunctionLayout.RegisterOutline(31361)] = 39;
            pathCache[FunctionLayout.RegisterOutline(166)] = 40;
            pathCache[FunctionLayout.RegisterOutline(31364)] = 41;
            pathCache[FunctionLayout.RegisterOutline(31367)] = 42;
            pathCache[FunctionLayout.RegisterOutline(31370)] = 43;
            pathCache[FunctionLayout.RegisterOutline(31373)] = 44;
            pathCache[FunctionLayout.RegisterOutline(31376)] = 45;
            pathCache[FunctionLayout.RegisterOutline(31379)] = 46;
            pathCache[FunctionLayout.RegisterOutline(31382)] = 47;
            pathCache[FunctionLayout.RegisterOutline(31385)] = 48;
            pathCache[FunctionLayout.RegisterOutline(31388)] = 49;
            pathCache[FunctionLayout.RegisterOutline(31391)] = 50;
            pathCache[FunctionLayout.RegisterOutline(31394)] = 51;
            pathCache[FunctionLayout.RegisterOutline(31397)] = 52;
            pathCache[FunctionLayout.RegisterOutline(31400)] = 53;
            pathCache[FunctionLayout.RegisterOutline(163)] = 54;
            pathCache[FunctionLayout.RegisterOutline(31403)] = 55;
            pathCache[FunctionLayout.RegisterOutline(31406)] = 56;
            pathCache[FunctionLayout.RegisterOutline(31409)] = 57;
            pathCache[FunctionLayout.RegisterOutline(31412)] = 58;
            pathCache[FunctionLayout.RegisterOutline(31415)] = 59;
            pathCache[FunctionLayout.RegisterOutline(31438)] = 60;
            pathCache[FunctionLayout.RegisterOutline(31457)] = 61;
            pathCache[FunctionLayout.RegisterOutline(31482)] = 62;
            pathCache[FunctionLayout.RegisterOutline(31505)] = 63;
            pathCache[FunctionLayout.RegisterOutline(32229)] = 64;
            pathCache[FunctionLayout.RegisterOutline(31545)] = 65;
            pathCache[FunctionLayout.RegisterOutline(31548)] = 66;
            pathCache[FunctionLayout.RegisterOutline(31551)] = 67;
            pathCache[FunctionLayout.RegisterOutline(31554)] = 68;
            pathCache[FunctionLayout.RegisterOutline(31557)] = 69;
            pathCache[FunctionLayout.RegisterOutline(31560)] = 70;
            pathCache[FunctionLayout.RegisterOutline(31563)] = 71;
            pathCache[FunctionLayout.RegisterOutline(31566)] = 72;
            pathCache[FunctionLayout.RegisterOutline(31569)] = 73;
            pathCache[FunctionLayout.RegisterOutline(31572)] = 74;
            pathCache[FunctionLayout.RegisterOutline(31575)] = 75;
            pathCache[FunctionLayout.RegisterOutline(31578)] = 76;
            pathCache[FunctionLayout.RegisterOutline(31581)] = 77;
            pathCache[FunctionLayout.RegisterOutline(31584)] = 78;
            pathCache[FunctionLayout.RegisterOutline(31587)] = 79;
            pathCache[FunctionLayout.RegisterOutline(31590)] = 80;
            pathCache[FunctionLayout.RegisterOutline(31593)] = 81;
            pathCache[FunctionLayout.RegisterOutline(31596)] = 82;
            pathCache[FunctionLayout.RegisterOutline(31599)] = 83;
            pathCache[FunctionLayout.RegisterOutline(31602)] = 84;
            pathCache[FunctionLayout.RegisterOutline(31605)] = 85;
            pathCache[FunctionLayout.RegisterOutline(31608)] = 86;
            pathCache[FunctionLayout.RegisterOutline(31611)] = 87;
            pathCache[FunctionLayout.RegisterOutline(31614)] = 88;
            pathCache[FunctionLayout.RegisterOutline(31617)] = 89;
            pathCache[FunctionLayout.RegisterOutline(31620)] = 90;
            pathCache[FunctionLayout.RegisterOutline(31623)] = 91;
            pathCache[FunctionLayout.RegisterOutline(31642)] = 92;
            pathCache[FunctionLayout.RegisterOutline(31649)] = 93;
            pathCache[FunctionLayout.RegisterOutline(31670)] = 94;
            // First of seven assignments that pass 32041; the others assign 97, 109, 111, 112, 117
            // and 125 in that order. Traced with equal strings each time: 95 is written here, then
            // replaced by 97, then 109, 111, 112 and 117, and finally 125. Only 125 survives. No
            // key is then left mapping to 95, 97, 109, 111, 112 or 117.
            pathCache[FunctionLayout.RegisterOutline(32041)] = 95;
            pathCache[FunctionLayout.RegisterOutline(38015)] = 96;
            // Second use of 32041 and the first overwrite in the chain described above. An
            // existing key's value is replaced in place, and the entry count does not grow.
            pathCache[FunctionLayout.RegisterOutline(32041)] = 97;
            // The values resume their one-step rise right after the repeated argument. A repeat
            // does not pause or shift the numbering of the statements that follow it.
            pathCache[FunctionLayout.RegisterOutline(32054)] = 98;
            pathCache[FunctionLayout.RegisterOutline(31762)] = 99;
            pathCache[FunctionLayout.RegisterOutline(32083)] = 100;
            pathCache[FunctionLayout.RegisterOutline(32164)] = 101;
            pathCache[FunctionLayout.RegisterOutline(31961)] = 102;
            pathCache[FunctionLayout.RegisterOutline(31974)] = 103;
            pathCache[FunctionLayout.RegisterOutline(32251)] = 104;
            pathCache[FunctionLayout.RegisterOutline(32181)] = 105;
            pathCache[FunctionLayout.RegisterOutline(33275)] = 106;
            pathCache[FunctionLayout.RegisterOutline(31882)] = 107;
            pathCache[FunctionLayout.RegisterOutline(32483)] = 108;
            pathCache[FunctionLayout.RegisterOutline(32041)] = 109;
            pathCache[FunctionLayout.RegisterOutline(33388)] = 110;
            pathCache[FunctionLayout.RegisterOutline(32041)] = 111;
            pathCache[FunctionLayout.RegisterOutline(32041)] = 112;
            pathCache[FunctionLayout.RegisterOutline(31526)] = 113;
            pathCache[FunctionLayout.RegisterOutline(31031)] = 114;
            pathCache[FunctionLayout.RegisterOutline(31830)] = 115;
            pathCache[FunctionLayout.RegisterOutline(32108)] = 116;
            pathCache[FunctionLayout.RegisterOutline(32041)] = 117;
            pathCache[FunctionLayout.RegisterOutline(31948)] = 118;
            pathCache[FunctionLayout.RegisterOutline(32416)] = 119;
            pathCache[FunctionLayout.RegisterOutline(32272)] = 120;
            pathCache[FunctionLayout.RegisterOutline(32636)] = 121;
            pathCache[FunctionLayout.RegisterOutline(33740)] = 122;
            pathCache[FunctionLayout.RegisterOutline(31909)] = 123;
            pathCache[FunctionLayout.RegisterOutline(32561)] = 124;
            // Last assignment for 32041, so 125 is the value a lookup of that string finds after
            // OrderResource returns. Moving this statement above an earlier 32041 line would
            // change the final value to whichever of those lines then ran last.
            pathCache[FunctionLayout.RegisterOutline(32041)] = 125;
            pathCache[FunctionLayout.RegisterOutline(33853)] = 126;
            pathCache[FunctionLayout.RegisterOutline(33369)] = 127;
            pathCache[FunctionLayout.RegisterOutline(31691)] = 128;
            pathCache[FunctionLayout.RegisterOutline(31712)] = 129;
            pathCache[FunctionLayout.RegisterOutline(31721)] = 130;
            pathCache[FunctionLayout.RegisterOutline(31790)] = 131;
            pathCache[FunctionLayout.RegisterOutline(31755)] = 132;
            pathCache[FunctionLayout.RegisterOutline(32741)] = 133;
            pathCache[FunctionLayout.RegisterOutline(31775)] = 134;
            pathCache[FunctionLayout.RegisterOutline(32326)] = 135;
            pathCache[FunctionLayout.RegisterOutline(32917)] = 136;
            pathCache[FunctionLayout.RegisterOutline(32434)] = 137;
            pathCache[FunctionLayout.RegisterOutline(31855)] = 138;
            pathCache[FunctionLayout.RegisterOutline(32610)] = 139;
            // Second assignment for 31129, overwriting the 13 set near the start when the strings
            // match. With both 31129 lines and all seven 32041 lines resolving to single keys, the
            // 223 assignments leave at most 216 distinct entries. That assumes the other arguments
            // all give distinct strings.
            pathCache[FunctionLayout.RegisterOutline(31129)] = 140;
            pathCache[FunctionLayout.RegisterOutline(32834)] = 141;
            pathCache[FunctionLayout.RegisterOutline(32283)] = 142;
            pathCache[FunctionLayout.RegisterOutline(32760)] = 143;
            pathCache[FunctionLayout.RegisterOutline(32677)] = 144;
            pathCache[FunctionLayout.RegisterOutline(32811)] = 145;
            pathCache[FunctionLayout.RegisterOutline(32890)] = 146;
            pathCache[FunctionLayout.RegisterOutline(32240)] = 147;
            pathCache[FunctionLayout.RegisterOutline(32631)] = 148;
            pathCache[FunctionLayout.RegisterOutline(32022)] = 149;
            pathCache[FunctionLayout.RegisterOutline(31993)] = 150;
            pathCache[FunctionLayout.RegisterOutline(32352)] = 151;
            pathCache[FunctionLayout.RegisterOutline(32587)] = 152;
            pathCache[FunctionLayout.RegisterOutline(32488)] = 153;
            pathCache[FunctionLayout.RegisterOutline(32135)] = 154;
            pathCache[FunctionLayout.RegisterOutline(32707)] = 155;
            pathCache[FunctionLayout.RegisterOutline(32662)] = 156;
            pathCache[FunctionLayout.RegisterOutline(32784)] = 157;
            pathCache[FunctionLayout.RegisterOutline(32204)] = 158;
            pathCache[FunctionLayout.RegisterOutline(32991)] = 159;
            pathCache[FunctionLayout.RegisterOutline(32936)] = 160;
            pathCache[FunctionLayout.RegisterOutline(32949)] = 161;
            pathCache[FunctionLayout.RegisterOutline(33015)] = 162;
            pathCache[FunctionLayout.RegisterOutline(32972)] = 163;
            pathCache[FunctionLayout.RegisterOutline(33004)] = 164;
            pathCache[FunctionLayout.RegisterOutline(32429)] = 165;
            pathCache[FunctionLayout.RegisterOutline(33028)] = 166;
            pathCache[FunctionLayout.RegisterOutline(33100)] = 167;
            pathCache[FunctionLayout.RegisterOutline(33045)] = 168;
            pathCache[FunctionLayout.RegisterOutline(33058)] = 169;
            pathCache[FunctionLayout.RegisterOutline(33081)] = 170;
            pathCache[FunctionLayout.RegisterOutline(33168)] = 171;
            pathCache[FunctionLayout.RegisterOutline(33113)] = 172;
            pathCache[FunctionLayout.RegisterOutline(33126)] = 173;
            pathCache[FunctionLayout.RegisterOutline(33149)] = 174;
            pathCache[FunctionLayout.RegisterOutline(32655)] = 175;
            pathCache[FunctionLayout.RegisterOutline(33181)] = 176;
            pathCache[FunctionLayout.RegisterOutline(33249)] = 177;
            pathCache[FunctionLayout.RegisterOutline(33194)] = 178;
            pathCache[FunctionLayout.RegisterOutline(33207)] = 179;
            pathCache[FunctionLayout.RegisterOutline(33262)] = 180;
            pathCache[FunctionLayout.RegisterOutline(33230)] = 181;
            pathCache[FunctionLayout.RegisterOutline(32873)] = 182;
            pathCache[FunctionLayout.RegisterOutline(32470)] = 183;
            pathCache[FunctionLayout.RegisterOutline(33343)] = 184;
            pathCache[FunctionLayout.RegisterOutline(33288)] = 185;
            pathCache[FunctionLayout.RegisterOutline(33301)] = 186;
            pathCache[FunctionLayout.RegisterOutline(33324)] = 187;
            pathCache[FunctionLayout.RegisterOutline(33356)] = 188;
            pathCache[FunctionLayout.RegisterOutline(32696)] = 189;
            pathCache[FunctionLayout.RegisterOutline(32566)] = 190;
            pathCache[FunctionLayout.RegisterOutline(33456)] = 191;
            pathCache[FunctionLayout.RegisterOutline(33401)] = 192;
            pathCache[FunctionLayout.RegisterOutline(33414)] = 193;
            pathCache[FunctionLayout.RegisterOutline(33480)] = 194;
            pathCache[FunctionLayout.RegisterOutline(33437)] = 195;
            pathCache[FunctionLayout.RegisterOutline(33469)] = 196;
            pathCache[FunctionLayout.RegisterOutline(32513)] = 197;
            pathCache[FunctionLayout.RegisterOutline(33493)] = 198;
            pathCache[FunctionLayout.RegisterOutline(33565)] = 199;
            pathCache[FunctionLayout.RegisterOutline(33510)] = 200;
            pathCache[FunctionLayout.RegisterOutline(33523)] = 201;
            pathCache[FunctionLayout.RegisterOutline(33546)] = 202;
            pathCache[FunctionLayout.RegisterOutline(33633)] = 203;
            pathCache[FunctionLayout.RegisterOutline(33578)] = 204;
            pathCache[FunctionLayout.RegisterOutline(33591)] = 205;
            pathCache[FunctionLayout.RegisterOutline(33614)] = 206;
            pathCache[FunctionLayout.RegisterOutline(32866)] = 207;
            pathCache[FunctionLayout.RegisterOutline(33646)] = 208;
            pathCache[FunctionLayout.RegisterOutline(33714)] = 209;
            pathCache[FunctionLayout.RegisterOutline(33659)] = 210;
            pathCache[FunctionLayout.RegisterOutline(33672)] = 211;
            pathCache[FunctionLayout.RegisterOutline(33727)] = 212;
            pathCache[FunctionLayout.RegisterOutline(33695)] = 213;
            pathCache[FunctionLayout.RegisterOutline(32728)] = 214;
            pathCache[FunctionLayout.RegisterOutline(32548)] = 215;
            pathCache[FunctionLayout.RegisterOutline(33808)] = 216;
            pathCache[FunctionLayout.RegisterOutline(33753)] = 217;
            pathCache[FunctionLayout.RegisterOutline(33766)] = 218;
            pathCache[FunctionLayout.RegisterOutline(33789)] = 219;
            pathCache[FunctionLayout.RegisterOutline(33821)] = 220;
            pathCache[FunctionLayout.RegisterOutline(32773)] = 221;
            // Final assignment; the highest value written is 222, which is one less than the
            // number of statements. The gaps left by overwritten values mean the set of stored
            // values need not be contiguous. Code that scans values from 0 to 222 cannot assume
            // each one has a key.
            pathCache[FunctionLayout.RegisterOutline(33834)] = 222;
        }

        #endregion static methods;
    }
}
