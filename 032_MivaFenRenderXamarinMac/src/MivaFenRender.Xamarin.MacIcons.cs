/*
 * Builds a lookup table from strings to small integers: each key is the string returned by
 * SelectionService.CloneDialog for an integer argument, and the values run 0 through 222 in the
 * order the lines appear. HideAssistant replaces the shared static addressCollection field with a
 * new Dictionary and then fills it in one fixed sequence. The table is complete only once the
 * method returns, so any lookup against it has to run afterwards. Entries are written through the
 * indexer rather than Add, so a string produced more than once keeps the value from its last write
 * instead of raising an exception.
 */
namespace MivaFen.Render.Xamarin.Mac
{
    using global::System;
    using global::System.Collections.Generic;

    internal partial class IconTree : NodeFactory
    {
        #region private methods

        /// <summary>
        /// Rebuilds addressCollection from scratch on every call; it takes no input, returns
        /// nothing, and its only effects are the field assignment and the 223 indexer writes that
        /// follow. Entries that other code put into the previous dictionary are dropped, while any
        /// reference already taken to the previous instance still points at that old table. The
        /// final count is 223 minus the number of writes that land on a key already present, so it
        /// is at most 223, and at most 216 if equal arguments give equal strings.
        /// </summary>
        private static void HideAssistant()
        {
            // No comparer is passed, so the dictionary uses the default string equality: lookups
            // are ordinal and case-sensitive, and a key differing only in letter case from a
            // stored one is not found. Because the field is assigned before any entry is added,
            // the table is reachable through the field while it is still being filled.
            addressCollection = new Dictionary<string, int>();
            // Each line asks CloneDialog for a string and stores it with the next value in
            // sequence; lookups return the stored value, not the argument, so here the string from
            // argument 30922 maps to 0. If CloneDialog returned null, the Dictionary indexer would
            // throw ArgumentNullException, and the field would keep only the entries added before
            // that point.
            addressCollection[SelectionService.CloneDialog(30922)] = 0;
            addressCollection[SelectionService.CloneDialog(30933)] = 1;
            addressCollection[SelectionService.CloneDialog(30946)] = 2;
            addressCollection[SelectionService.CloneDialog(30963)] = 3;
            addressCollection[SelectionService.CloneDialog(30984)] = 4;
            addressCollection[SelectionService.CloneDialog(30997)] = 5;
            addressCollection[SelectionService.CloneDialog(31012)] = 6;
            // The arguments do not have to rise with the values: 31807 sits between 31012 and
            // 31052, yet the stored value still follows line order and is 7.
            addressCollection[SelectionService.CloneDialog(31807)] = 7;
            addressCollection[SelectionService.CloneDialog(31052)] = 8;
            addressCollection[SelectionService.CloneDialog(31071)] = 9;
            addressCollection[SelectionService.CloneDialog(31092)] = 10;
            addressCollection[SelectionService.CloneDialog(31109)] = 11;
            addressCollection[SelectionService.CloneDialog(31118)] = 12;
            // Value 13 is not final if argument 31129 yields the same string on each call, because
            // 31129 is passed again for value 140 further down and that later write replaces this
            // one.
            addressCollection[SelectionService.CloneDialog(31129)] = 13;
            addressCollection[SelectionService.CloneDialog(31142)] = 14;
            addressCollection[SelectionService.CloneDialog(31155)] = 15;
            addressCollection[SelectionService.CloneDialog(31166)] = 16;
            addressCollection[SelectionService.CloneDialog(31175)] = 17;
            addressCollection[SelectionService.CloneDialog(31182)] = 18;
            addressCollection[SelectionService.CloneDialog(31189)] = 19;
            addressCollection[SelectionService.CloneDialog(31200)] = 20;
            addressCollection[SelectionService.CloneDialog(31209)] = 21;
            addressCollection[SelectionService.CloneDialog(31218)] = 22;
            addressCollection[SelectionService.CloneDialog(31225)] = 23;
            addressCollection[SelectionService.CloneDialog(31236)] = 24;
            addressCollection[SelectionService.CloneDialog(31247)] = 25;
            addressCollection[SelectionService.CloneDialog(31256)] = 26;
            addressCollection[SelectionService.CloneDialog(31267)] = 27;
            addressCollection[SelectionService.CloneDialog(31286)] = 28;
            addressCollection[SelectionService.CloneDialog(31295)] = 29;
            addressCollection[SelectionService.CloneDialog(31306)] = 30;
            addressCollection[SelectionService.CloneDialog(31321)] = 31;
            addressCollection[SelectionService.CloneDialog(31338)] = 32;
            // The arguments advance in steps of three for a long stretch from here. No step
            // depends on that spacing, because each line stands alone apart from the value it
            // stores.
            addressCollection[SelectionService.CloneDialog(31343)] = 33;
            addressCollection[SelectionService.CloneDialog(31346)] = 34;
            addressCollection[SelectionService.CloneDialog(31349)] = 35;
            addressCollection[SelectionService.CloneDialog(31352)] = 36;
            addressCollection[SelectionService.CloneDialog(31355)] = 37;
            addressCollection[SelectionService.CloneDialog(31358)] = 38;
            addressCollection[SelectionService.CloneDialog(31361)] = 39;
            // Argument 166 breaks the run of five-digit arguments, but the stored value is still
            // set by position, 40. The same holds for argument 163 a little further on, stored as
            // 54.
            addressCollection[SelectionService.CloneDialog(166)] = 40;
            addressCollection[SelectionService.CloneDialog(31364)] = 41;
            addressCollection[SelectionService.CloneDialog(31367)] = 42;
            addressCollection[SelectionService.CloneDialog(31370)] = 43;
            addressCollection[SelectionService.CloneDialog(31373)] = 44;
            addressCollection[SelectionService.CloneDialog(31376)] = 45;
            addressCollection[SelectionService.CloneDialog(31379)] = 46;
            addressCollection[SelectionService.CloneDialog(31382)] = 47;
            addressCollection[SelectionService.CloneDialog(31385)] = 48;
            addressCollection[SelectionService.CloneDialog(31388)] = 49;
            addressCollection[SelectionService.CloneDialog(31391)] = 50;
            addressCollection[SelectionService.CloneDialog(31394)] = 51;
            addressCollection[SelectionService.CloneDialog(31397)] = 52;
            addressCollection[SelectionService.CloneDialog(31400)] = 53;
            // Like 166 above, this small argument changes nothing about how the value is chosen;
            // it is simply the next number in sequence, 54.
            addressCollection[SelectionService.CloneDialog(163)] = 54;
            addressCollection[SelectionService.CloneDialog(31403)] = 55;
            addressCollection[SelectionService.CloneDialog(31406)] = 56;
            addressCollection[SelectionService.CloneDialog(31409)] = 57;
            addressCollection[SelectionService.CloneDialog(31412)] = 58;
            addressCollection[SelectionService.CloneDialog(31415)] = 59;
            addressCollection[SelectionService.CloneDialog(31438)] = 60;
            addressCollection[SelectionService.CloneDialog(31457)] = 61;
            addressCollection[SelectionService.CloneDialog(31482)] = 62;
            addressCollection[SelectionService.CloneDialog(31505)] = 63;
            addressCollection[SelectionService.CloneDialog(32229)] = 64;
            addressCollection[SelectionService.CloneDialog(31545)] = 65;
            addressCollection[SelectionService.CloneDialog(31548)] = 66;
            addressCollection[SelectionService.CloneDialog(31551)] = 67;
            addressCollection[SelectionService.CloneDialog(31554)] = 68;
            addressCollection[SelectionService.CloneDialog(31557)] = 69;
            addressCollection[SelectionService.CloneDialog(31560)] = 70;
            addressCollection[SelectionService.CloneDialog(31563)] = 71;
            addressCollection[SelectionService.CloneDialog(31566)] = 72;
            addressCollection[SelectionService.CloneDialog(31569)] = 73;
            addressCollection[SelectionService.CloneDialog(31572)] = 74;
            addressCollection[SelectionService.CloneDialog(31575)] = 75;
            addressCollection[SelectionService.CloneDialog(31578)] = 76;
            addressCollection[SelectionService.CloneDialog(31581)] = 77;
            addressCollection[SelectionService.CloneDialog(31584)] = 78;
            addressCollection[SelectionService.CloneDialog(31587)] = 79;
            addressCollection[SelectionService.CloneDialog(31590)] = 80;
            addressCollection[SelectionService.CloneDialog(31593)] = 81;
            addressCollection[SelectionService.CloneDialog(31596)] = 82;
            addressCollection[SelectionService.CloneDialog(31599)] = 83;
            addressCollection[SelectionService.CloneDialog(31602)] = 84;
            addressCollection[SelectionService.CloneDialog(31605)] = 85;
            addressCollection[SelectionService.CloneDialog(31608)] = 86;
            addressCollection[SelectionService.CloneDialog(31611)] = 87;
            addressCollection[SelectionService.CloneDialog(31614)] = 88;
            addressCollection[SelectionService.CloneDialog(31617)] = 89;
            addressCollection[SelectionService.CloneDialog(31620)] = 90;
            addressCollection[SelectionService.CloneDialog(31623)] = 91;
            addressCollection[SelectionService.CloneDialog(31642)] = 92;
            addressCollection[SelectionService.CloneDialog(31649)] = 93;
            addressCollection[SelectionService.CloneDialog(31670)] = 94;
            // Argument 32041 is passed here and again for values 97, 109, 111, 112, 117 and 125.
            // If it returns the same string every time, each write replaces the last, the key ends
            // mapped to 125, and a lookup never returns 95 or the other earlier values.
            addressCollection[SelectionService.CloneDialog(32041)] = 95;
            // Argument 38015 is the largest anywhere in the table, yet its value comes purely from
            // position, 96, like every other entry.
            addressCollection[SelectionService.CloneDialog(38015)] = 96;
            // Second write for argument 32041; under the same-string assumption it replaces value
            // 95 with 97.
            addressCollection[SelectionService.CloneDialog(32041)] = 97;
            addressCollection[SelectionService.CloneDialog(32054)] = 98;
            addressCollection[SelectionService.CloneDialog(31762)] = 99;
            addressCollection[SelectionService.CloneDialog(32083)] = 100;
            addressCollection[SelectionService.CloneDialog(32164)] = 101;
            addressCollection[SelectionService.CloneDialog(31961)] = 102;
            addressCollection[SelectionService.CloneDialog(31974)] = 103;
            addressCollection[SelectionService.CloneDialog(32251)] = 104;
            addressCollection[SelectionService.CloneDialog(32181)] = 105;
            addressCollection[SelectionService.CloneDialog(33275)] = 106;
            addressCollection[SelectionService.CloneDialog(31882)] = 107;
            addressCollection[SelectionService.CloneDialog(32483)] = 108;
            // Third write for argument 32041, replacing 97 with 109 if the strings match.
            addressCollection[SelectionService.CloneDialog(32041)] = 109;
            addressCollection[SelectionService.CloneDialog(33388)] = 110;
            addressCollection[SelectionService.CloneDialog(32041)] = 111;
            // Two writes for 32041 in a row, 111 and then 112, leave 112 in place, provided the
            // string is unchanged.
            addressCollection[SelectionService.CloneDialog(32041)] = 112;
            addressCollection[SelectionService.CloneDialog(31526)] = 113;
            addressCollection[SelectionService.CloneDialog(31031)] = 114;
            addressCollection[SelectionService.CloneDialog(31830)] = 115;
            addressCollection[SelectionService.CloneDialog(32108)] = 116;
            addressCollection[SelectionService.CloneDialog(32041)] = 117;
            addressCollection[SelectionService.CloneDialog(31948)] = 118;
            addressCollection[SelectionService.CloneDialog(32416)] = 119;
            addressCollection[SelectionService.CloneDialog(32272)] = 120;
            addressCollection[SelectionService.CloneDialog(32636)] = 121;
            addressCollection[SelectionService.CloneDialog(33740)] = 122;
            addressCollection[SelectionService.CloneDialog(31909)] = 123;
            addressCollection[SelectionService.CloneDialog(32561)] = 124;
            // Last write for argument 32041, so if every call returned the same string its key
            // keeps value 125 once the method finishes.
            addressCollection[SelectionService.CloneDialog(32041)] = 125;
            addressCollection[SelectionService.CloneDialog(33853)] = 126;
            addressCollection[SelectionService.CloneDialog(33369)] = 127;
            addressCollection[SelectionService.CloneDialog(31691)] = 128;
            addressCollection[SelectionService.CloneDialog(31712)] = 129;
            addressCollection[SelectionService.CloneDialog(31721)] = 130;
            addressCollection[SelectionService.CloneDialog(31790)] = 131;
            addressCollection[SelectionService.CloneDialog(31755)] = 132;
            addressCollection[SelectionService.CloneDialog(32741)] = 133;
            addressCollection[SelectionService.CloneDialog(31775)] = 134;
            addressCollection[SelectionService.CloneDialog(32326)] = 135;
            addressCollection[SelectionService.CloneDialog(32917)] = 136;
            addressCollection[SelectionService.CloneDialog(32434)] = 137;
            addressCollection[SelectionService.CloneDialog(31855)] = 138;
            addressCollection[SelectionService.CloneDialog(32610)] = 139;
            // Second write for argument 31129; if the string matches the one stored for value 13,
            // this entry overwrites it and the key maps to 140, which leaves 13 unreachable
            // through a lookup.
            addressCollection[SelectionService.CloneDialog(31129)] = 140;
            addressCollection[SelectionService.CloneDialog(32834)] = 141;
            addressCollection[SelectionService.CloneDialog(32283)] = 142;
            addressCollection[SelectionService.CloneDialog(32760)] = 143;
            addressCollection[SelectionService.CloneDialog(32677)] = 144;
            addressCollection[SelectionService.CloneDialog(32811)] = 145;
            addressCollection[SelectionService.CloneDialog(32890)] = 146;
            addressCollection[SelectionService.CloneDialog(32240)] = 147;
            addressCollection[SelectionService.CloneDialog(32631)] = 148;
            addressCollection[SelectionService.CloneDialog(32022)] = 149;
            addressCollection[SelectionService.CloneDialog(31993)] = 150;
            addressCollection[SelectionService.CloneDialog(32352)] = 151;
            addressCollection[SelectionService.CloneDialog(32587)] = 152;
            addressCollection[SelectionService.CloneDialog(32488)] = 153;
            addressCollection[SelectionService.CloneDialog(32135)] = 154;
            addressCollection[SelectionService.CloneDialog(32707)] = 155;
            // The remaining entries follow the same pattern: one CloneDialog call, one indexer
            // write, and the next value in line. No entry reads another one; they affect each
            // other only when two writes share an equal key.
            addressCollection[SelectionService.CloneDialog(32662)] = 156;
            addressCollection[SelectionService.CloneDialog(32784)] = 157;
            addressCollection[SelectionService.CloneDialog(32204)] = 158;
            addressCollection[SelectionService.CloneDialog(32991)] = 159;
            addressCollection[SelectionService.CloneDialog(32936)] = 160;
            addressCollection[SelectionService.CloneDialog(32949)] = 161;
            addressCollection[SelectionService.CloneDialog(33015)] = 162;
            addressCollection[SelectionService.CloneDialog(32972)] = 163;
            addressCollection[SelectionService.CloneDialog(33004)] = 164;
            addressCollection[SelectionService.CloneDialog(32429)] = 165;
            addressCollection[SelectionService.CloneDialog(33028)] = 166;
            addressCollection[SelectionService.CloneDialog(33100)] = 167;
            addressCollection[SelectionService.CloneDialog(33045)] = 168;
            addressCollection[SelectionService.CloneDialog(33058)] = 169;
            addressCollection[SelectionService.CloneDialog(33081)] = 170;
            addressCollection[SelectionService.CloneDialog(33168)] = 171;
            addressCollection[SelectionService.CloneDialog(33113)] = 172;
            addressCollection[SelectionService.CloneDialog(33126)] = 173;
            addressCollection[SelectionService.CloneDialog(33149)] = 174;
            addressCollection[SelectionService.CloneDialog(32655)] = 175;
            addressCollection[SelectionService.CloneDialog(33181)] = 176;
            addressCollection[SelectionService.CloneDialog(33249)] = 177;
            addressCollection[SelectionService.CloneDialog(33194)] = 178;
            addressCollection[SelectionService.CloneDialog(33207)] = 179;
            addressCollection[SelectionService.CloneDialog(33262)] = 180;
            addressCollection[SelectionService.CloneDialog(33230)] = 181;
            addressCollection[SelectionService.CloneDialog(32873)] = 182;
            addressCollection[SelectionService.CloneDialog(32470)] = 183;
            addressCollection[SelectionService.CloneDialog(33343)] = 184;
            addressCollection[SelectionService.CloneDialog(33288)] = 185;
            addressCollection[SelectionService.CloneDialog(33301)] = 186;
            addressCollection[SelectionService.CloneDialog(33324)] = 187;
            addressCollection[SelectionService.CloneDialog(33356)] = 188;
            // Values keep rising by exactly one per line, so inserting a new line in the middle
            // would shift the value of every entry after it; adding at the end with the next free
            // number keeps existing values stable.
            addressCollection[SelectionService.CloneDialog(32696)] = 189;
            addressCollection[SelectionService.CloneDialog(32566)] = 190;
            addressCollection[SelectionService.CloneDialog(33456)] = 191;
            addressCollection[SelectionService.CloneDialog(33401)] = 192;
            addressCollection[SelectionService.CloneDialog(33414)] = 193;
            addressCollection[SelectionService.CloneDialog(33480)] = 194;
            addressCollection[SelectionService.CloneDialog(33437)] = 195;
            addressCollection[SelectionService.CloneDialog(33469)] = 196;
            addressCollection[SelectionService.CloneDialog(32513)] = 197;
            addressCollection[SelectionService.CloneDialog(33493)] = 198;
            addressCollection[SelectionService.CloneDialog(33565)] = 199;
            addressCollection[SelectionService.CloneDialog(33510)] = 200;
            addressCollection[SelectionService.CloneDialog(33523)] = 201;
            addressCollection[SelectionService.CloneDialog(33546)] = 202;
            addressCollection[SelectionService.CloneDialog(33633)] = 203;
            addressCollection[SelectionService.CloneDialog(33578)] = 204;
            addressCollection[SelectionService.CloneDialog(33591)] = 205;
            addressCollection[SelectionService.CloneDialog(33614)] = 206;
            addressCollection[SelectionService.CloneDialog(32866)] = 207;
            addressCollection[SelectionService.CloneDialog(33646)] = 208;
            addressCollection[SelectionService.CloneDialog(33714)] = 209;
            addressCollection[SelectionService.CloneDialog(33659)] = 210;
            addressCollection[SelectionService.CloneDialog(33672)] = 211;
            addressCollection[SelectionService.CloneDialog(33727)] = 212;
            addressCollection[SelectionService.CloneDialog(33695)] = 213;
            addressCollection[SelectionService.CloneDialog(32728)] = 214;
            addressCollection[SelectionService.CloneDialog(32548)] = 215;
            addressCollection[SelectionService.CloneDialog(33808)] = 216;
            addressCollection[SelectionService.CloneDialog(33753)] = 217;
            addressCollection[SelectionService.CloneDialog(33766)] = 218;
            addressCollection[SelectionService.CloneDialog(33789)] = 219;
            addressCollection[SelectionService.CloneDialog(33821)] = 220;
            addressCollection[SelectionService.CloneDialog(32773)] = 221;
            // Final entry, with the highest value, 222. Every value a lookup can return lies in
            // 0..222, but not every number in that range is returned when a later write with an
            // equal key has replaced it, as with 13 and the earlier 32041 entries.
            addressCollection[SelectionService.CloneDialog(33834)] = 222;
        }

        #endregion
    }
}
