/*
 * Builds two lookup tables that map strings to small integers, one in each of two static methods.
 * Each method replaces a static field with a new Dictionary<string, int> and fills it with keys
 * from ServerLayout.CleanContext and numbers assigned in call order from 0 up to 222. The two
 * methods make the same 223 assignments, with the same arguments in the same order, and differ
 * only in which field gets the table. They use the indexer rather than Add, so a key that comes up
 * again takes the number from its last assignment and the table ends with fewer entries than
 * assignments. Neither method reads the table it replaces.
 */
namespace MivaFen.Render.Xamarin.Mac
{
    using System.Collections.Generic;

    partial class EmulatorService : EmulatorEventArgs
    {
        /// <summary>
        /// Rebuilds session from scratch rather than updating it, so its result never depends on
        /// what the field held before. The previous dictionary is dropped, not cleared, so code
        /// that kept a reference to the old instance still sees the old contents. Code that reads
        /// through the field sees only the new table. The method takes no input and returns
        /// nothing; its whole effect is the new table stored in session.
        /// </summary>
        static void ReplaceAssistant()
        {
            // The field points at the new table before the first entry is added, so it is already
            // the current table while it fills. The default string comparer is ordinal and
            // case-sensitive, so two keys differing only in letter case are separate entries.
            session = new Dictionary<string, int>();
            // Each line goes through the indexer, which adds the key if it is new and overwrites
            // the stored value if the key is already there. Unlike Add, it never throws on a
            // repeated key. A null key from CleanContext would make the indexer throw
            // ArgumentNullException, and session would be left holding only the entries added
            // before that line.
            session[ServerLayout.CleanContext(30922)] = 0;
            // Values rise by one on every line whatever the argument, so a value equals the
            // zero-based position of its line in the sequence. Here the second assignment gets 1,
            // and the 223rd gets 222.
            session[ServerLayout.CleanContext(30933)] = 1;
            session[ServerLayout.CleanContext(30946)] = 2;
            session[ServerLayout.CleanContext(30963)] = 3;
            session[ServerLayout.CleanContext(30984)] = 4;
            session[ServerLayout.CleanContext(30997)] = 5;
            session[ServerLayout.CleanContext(31012)] = 6;
            session[ServerLayout.CleanContext(31807)] = 7;
            session[ServerLayout.CleanContext(31052)] = 8;
            session[ServerLayout.CleanContext(31071)] = 9;
            session[ServerLayout.CleanContext(31092)] = 10;
            session[ServerLayout.CleanContext(31109)] = 11;
            session[ServerLayout.CleanContext(31118)] = 12;
            // Argument 31129 stores 13 here, but the same argument comes back much later with 140.
            // If both calls give the same string, the later store wins: a lookup of this key
            // returns 140 once the method ends, and no key in session holds 13.
            session[ServerLayout.CleanContext(31129)] = 13;
            session[ServerLayout.CleanContext(31142)] = 14;
            session[ServerLayout.CleanContext(31155)] = 15;
            session[ServerLayout.CleanContext(31166)] = 16;
            session[ServerLayout.CleanContext(31175)] = 17;
            session[ServerLayout.CleanContext(31182)] = 18;
            session[ServerLayout.CleanContext(31189)] = 19;
            session[ServerLayout.CleanContext(31200)] = 20;
            session[ServerLayout.CleanContext(31209)] = 21;
            session[ServerLayout.CleanContext(31218)] = 22;
            session[ServerLayout.CleanContext(31225)] = 23;
            session[ServerLayout.CleanContext(31236)] = 24;
            session[ServerLayout.CleanContext(31247)] = 25;
            session[ServerLayout.CleanContext(31256)] = 26;
            session[ServerLayout.CleanContext(31267)] = 27;
            session[ServerLayout.CleanContext(31286)] = 28;
            session[ServerLayout.CleanContext(31295)] = 29;
            // A string that none of these calls produced is absent from the table. Reading it with
            // the indexer throws KeyNotFoundException, while TryGetValue returns false and leaves
            // the out value at 0. Because 0 is also the number given to the first key, that
            // default cannot be told apart from a real match without checking the return value.
            session[ServerLayout.CleanContext(31306)] = 30;
            session[ServerLayout.CleanContext(31321)] = 31;
            session[ServerLayout.CleanContext(31338)] = 32;
            session[ServerLayout.CleanContext(31343)] = 33;
            session[ServerLayout.CleanContext(31346)] = 34;
            session[ServerLayout.CleanContext(31349)] = 35;
            session[ServerLayout.CleanContext(31352)] = 36;
            session[ServerLayout.CleanContext(31355)] = 37;
            session[ServerLayout.CleanContext(31358)] = 38;
            session[ServerLayout.CleanContext(31361)] = 39;
            session[ServerLayout.CleanContext(166)] = 40;
            session[ServerLayout.CleanContext(31364)] = 41;
            session[ServerLayout.CleanContext(31367)] = 42;
            session[ServerLayout.CleanContext(31370)] = 43;
            session[ServerLayout.CleanContext(31373)] = 44;
            session[ServerLayout.CleanContext(31376)] = 45;
            session[ServerLayout.CleanContext(31379)] = 46;
            session[ServerLayout.CleanContext(31382)] = 47;
            session[ServerLayout.CleanContext(31385)] = 48;
            session[ServerLayout.CleanContext(31388)] = 49;
            session[ServerLayout.CleanContext(31391)] = 50;
            session[ServerLayout.CleanContext(31394)] = 51;
            session[ServerLayout.CleanContext(31397)] = 52;
            session[ServerLayout.CleanContext(31400)] = 53;
            // Lookups go by the resulting string, never by the argument. A key's final value
            // therefore depends only on which line last stored that string, not on where its
            // argument falls in the sequence.
            session[ServerLayout.CleanContext(163)] = 54;
            session[ServerLayout.CleanContext(31403)] = 55;
            session[ServerLayout.CleanContext(31406)] = 56;
            session[ServerLayout.CleanContext(31409)] = 57;
            session[ServerLayout.CleanContext(31412)] = 58;
            session[ServerLayout.CleanContext(31415)] = 59;
            session[ServerLayout.CleanContext(31438)] = 60;
            session[ServerLayout.CleanContext(31457)] = 61;
            session[ServerLayout.CleanContext(31482)] = 62;
            session[ServerLayout.CleanContext(31505)] = 63;
            session[ServerLayout.CleanContext(32229)] = 64;
            session[ServerLayout.CleanContext(31545)] = 65;
            session[ServerLayout.CleanContext(31548)] = 66;
            session[ServerLayout.CleanContext(31551)] = 67;
            session[ServerLayout.CleanContext(31554)] = 68;
            session[ServerLayout.CleanContext(31557)] = 69;
            session[ServerLayout.CleanContext(31560)] = 70;
            session[ServerLayout.CleanContext(31563)] = 71;
            session[ServerLayout.CleanContext(31566)] = 72;
            session[ServerLayout.CleanContext(31569)] = 73;
            session[ServerLayout.CleanContext(31572)] = 74;
            session[ServerLayout.CleanContext(31575)] = 75;
            session[ServerLayout.CleanContext(31578)] = 76;
            session[ServerLayout.CleanContext(31581)] = 77;
            session[ServerLayout.CleanContext(31584)] = 78;
            session[ServerLayout.CleanContext(31587)] = 79;
            session[ServerLayout.CleanContext(31590)] = 80;
            session[ServerLayout.CleanContext(31593)] = 81;
            session[ServerLayout.CleanContext(31596)] = 82;
            session[ServerLayout.CleanContext(31599)] = 83;
            session[ServerLayout.CleanContext(31602)] = 84;
            session[ServerLayout.CleanContext(31605)] = 85;
            session[ServerLayout.CleanContext(31608)] = 86;
            session[ServerLayout.CleanContext(31611)] = 87;
            session[ServerLayout.CleanContext(31614)] = 88;
            session[ServerLayout.CleanContext(31617)] = 89;
            session[ServerLayout.CleanContext(31620)] = 90;
            session[ServerLayout.CleanContext(31623)] = 91;
            session[ServerLayout.CleanContext(31642)] = 92;
            session[ServerLayout.CleanContext(31649)] = 93;
            session[ServerLayout.CleanContext(31670)] = 94;
            // First of seven stores with argument 32041, carrying the values 95, 97, 109, 111,
            // 112, 117 and 125 in turn. Each later store overwrites the one before, so if the
            // calls give equal strings the key ends mapped to 125. None of the other six values
            // can then be reached through any key.
            session[ServerLayout.CleanContext(32041)] = 95;
            // This entry sits between two stores for 32041 and keeps 96, unless its string is
            // equal to the one those calls return.
            session[ServerLayout.CleanContext(38015)] = 96;
            // Overwrites the 95 stored two lines up, so the key now holds 97 and the entry count
            // stays the same.
            session[ServerLayout.CleanContext(32041)] = 97;
            session[ServerLayout.CleanContext(32054)] = 98;
            session[ServerLayout.CleanContext(31762)] = 99;
            session[ServerLayout.CleanContext(32083)] = 100;
            session[ServerLayout.CleanContext(32164)] = 101;
            session[ServerLayout.CleanContext(31961)] = 102;
            session[ServerLayout.CleanContext(31974)] = 103;
            session[ServerLayout.CleanContext(32251)] = 104;
            session[ServerLayout.CleanContext(32181)] = 105;
            session[ServerLayout.CleanContext(33275)] = 106;
            session[ServerLayout.CleanContext(31882)] = 107;
            session[ServerLayout.CleanContext(32483)] = 108;
            // Third store with argument 32041, so the key's value moves from 97 to 109.
            session[ServerLayout.CleanContext(32041)] = 109;
            session[ServerLayout.CleanContext(33388)] = 110;
            // Fourth store with 32041, so the value becomes 111.
            session[ServerLayout.CleanContext(32041)] = 111;
            // Comes straight after the previous store with the same argument, so 111 is replaced
            // by 112 before any other key is touched.
            session[ServerLayout.CleanContext(32041)] = 112;
            session[ServerLayout.CleanContext(31526)] = 113;
            session[ServerLayout.CleanContext(31031)] = 114;
            session[ServerLayout.CleanContext(31830)] = 115;
            session[ServerLayout.CleanContext(32108)] = 116;
            // Sixth store with 32041, so the value becomes 117.
            session[ServerLayout.CleanContext(32041)] = 117;
            session[ServerLayout.CleanContext(31948)] = 118;
            session[ServerLayout.CleanContext(32416)] = 119;
            session[ServerLayout.CleanContext(32272)] = 120;
            session[ServerLayout.CleanContext(32636)] = 121;
            session[ServerLayout.CleanContext(33740)] = 122;
            session[ServerLayout.CleanContext(31909)] = 123;
            session[ServerLayout.CleanContext(32561)] = 124;
            // Last store with argument 32041, so 125 is what a lookup of that key returns once the
            // method ends.
            session[ServerLayout.CleanContext(32041)] = 125;
            session[ServerLayout.CleanContext(33853)] = 126;
            session[ServerLayout.CleanContext(33369)] = 127;
            session[ServerLayout.CleanContext(31691)] = 128;
            session[ServerLayout.CleanContext(31712)] = 129;
            session[ServerLayout.CleanContext(31721)] = 130;
            session[ServerLayout.CleanContext(31790)] = 131;
            session[ServerLayout.CleanContext(31755)] = 132;
            session[ServerLayout.CleanContext(32741)] = 133;
            session[ServerLayout.CleanContext(31775)] = 134;
            session[ServerLayout.CleanContext(32326)] = 135;
            session[ServerLayout.CleanContext(32917)] = 136;
            session[ServerLayout.CleanContext(32434)] = 137;
            session[ServerLayout.CleanContext(31855)] = 138;
            session[ServerLayout.CleanContext(32610)] = 139;
            // Repeats argument 31129 from the line that stored 13. This store comes later, so that
            // key ends at 140.
            session[ServerLayout.CleanContext(31129)] = 140;
            session[ServerLayout.CleanContext(32834)] = 141;
            session[ServerLayout.CleanContext(32283)] = 142;
            session[ServerLayout.CleanContext(32760)] = 143;
            session[ServerLayout.CleanContext(32677)] = 144;
            session[ServerLayout.CleanContext(32811)] = 145;
            session[ServerLayout.CleanContext(32890)] = 146;
            session[ServerLayout.CleanContext(32240)] = 147;
            session[ServerLayout.CleanContext(32631)] = 148;
            session[ServerLayout.CleanContext(32022)] = 149;
            session[ServerLayout.CleanContext(31993)] = 150;
            session[ServerLayout.CleanContext(32352)] = 151;
            session[ServerLayout.CleanContext(32587)] = 152;
            session[ServerLayout.CleanContext(32488)] = 153;
            session[ServerLayout.CleanContext(32135)] = 154;
            session[ServerLayout.CleanContext(32707)] = 155;
            session[ServerLayout.CleanContext(32662)] = 156;
            session[ServerLayout.CleanContext(32784)] = 157;
            session[ServerLayout.CleanContext(32204)] = 158;
            session[ServerLayout.CleanContext(32991)] = 159;
            session[ServerLayout.CleanContext(32936)] = 160;
            session[ServerLayout.CleanContext(32949)] = 161;
            session[ServerLayout.CleanContext(33015)] = 162;
            session[ServerLayout.CleanContext(32972)] = 163;
            session[ServerLayout.CleanContext(33004)] = 164;
            session[ServerLayout.CleanContext(32429)] = 165;
            session[ServerLayout.CleanContext(33028)] = 166;
            session[ServerLayout.CleanContext(33100)] = 167;
            session[ServerLayout.CleanContext(33045)] = 168;
            session[ServerLayout.CleanContext(33058)] = 169;
            session[ServerLayout.CleanContext(33081)] = 170;
            session[ServerLayout.CleanContext(33168)] = 171;
            session[ServerLayout.CleanContext(33113)] = 172;
            session[ServerLayout.CleanContext(33126)] = 173;
            session[ServerLayout.CleanContext(33149)] = 174;
            session[ServerLayout.CleanContext(32655)] = 175;
            session[ServerLayout.CleanContext(33181)] = 176;
            session[ServerLayout.CleanContext(33249)] = 177;
            session[ServerLayout.CleanContext(33194)] = 178;
            session[ServerLayout.CleanContext(33207)] = 179;
            session[ServerLayout.CleanContext(33262)] = 180;
            session[ServerLayout.CleanContext(33230)] = 181;
            session[ServerLayout.CleanContext(32873)] = 182;
            session[ServerLayout.CleanContext(32470)] = 183;
            session[ServerLayout.CleanContext(33343)] = 184;
            session[ServerLayout.CleanContext(33288)] = 185;
            session[ServerLayout.CleanContext(33301)] = 186;
            session[ServerLayout.CleanContext(33324)] = 187;
            session[ServerLayout.CleanContext(33356)] = 188;
            session[ServerLayout.CleanContext(32696)] = 189;
            session[ServerLayout.CleanContext(32566)] = 190;
            session[ServerLayout.CleanContext(33456)] = 191;
            session[ServerLayout.CleanContext(33401)] = 192;
            session[ServerLayout.CleanContext(33414)] = 193;
            session[ServerLayout.CleanContext(33480)] = 194;
            session[ServerLayout.CleanContext(33437)] = 195;
            session[ServerLayout.CleanContext(33469)] = 196;
            session[ServerLayout.CleanContext(32513)] = 197;
            session[ServerLayout.CleanContext(33493)] = 198;
            session[ServerLayout.CleanContext(33565)] = 199;
            session[ServerLayout.CleanContext(33510)] = 200;
            session[ServerLayout.CleanContext(33523)] = 201;
            session[ServerLayout.CleanContext(33546)] = 202;
            session[ServerLayout.CleanContext(33633)] = 203;
            session[ServerLayout.CleanContext(33578)] = 204;
            session[ServerLayout.CleanContext(33591)] = 205;
            session[ServerLayout.CleanContext(33614)] = 206;
            session[ServerLayout.CleanContext(32866)] = 207;
            session[ServerLayout.CleanContext(33646)] = 208;
            session[ServerLayout.CleanContext(33714)] = 209;
            session[ServerLayout.CleanContext(33659)] = 210;
            session[ServerLayout.CleanContext(33672)] = 211;
            session[ServerLayout.CleanContext(33727)] = 212;
            session[ServerLayout.CleanContext(33695)] = 213;
            session[ServerLayout.CleanContext(32728)] = 214;
            session[ServerLayout.CleanContext(32548)] = 215;
            session[ServerLayout.CleanContext(33808)] = 216;
            session[ServerLayout.CleanContext(33753)] = 217;
            session[ServerLayout.CleanContext(33766)] = 218;
            session[ServerLayout.CleanContext(33789)] = 219;
            session[ServerLayout.CleanContext(33821)] = 220;
            session[ServerLayout.CleanContext(32773)] = 221;
            // The final assignment gives 222, the largest value. There are 223 stores, and seven
            // of them hit keys already present: six for 32041 and one for 31129. So when equal
            // arguments give equal strings, session ends with at most 216 keys. Its values then
            // never include 13, 95, 97, 109, 111, 112 or 117, and the largest value is still 222.
            session[ServerLayout.CleanContext(33834)] = 222;
        }

        /// <summary>
        /// Builds the same table as ReplaceAssistant, line for line, but stores it in
        /// activePropStore. Each method creates its own Dictionary, so the two fields never share
        /// an instance, and adding to or removing from one leaves the other as it was.
        /// </summary>
        static void TestWindow()
        {
            // As with session, activePropStore is replaced rather than cleared. A reference taken
            // before this call keeps pointing at the previous table, and the field holds the new
            // one from this line on, even while it is still empty.
            activePropStore = new Dictionary<string, int>();
            // The key from argument 30922 gets 0 here, matching the first entry of session. For
            // any key to keep the same number in both tables, edits to this list and to the one in
            // ReplaceAssistant must be made together and in the same order, because position alone
            // decides each value.
            activePropStore[ServerLayout.CleanContext(30922)] = 0;
            activePropStore[ServerLayout.CleanContext(30933)] = 1;
            activePropStore[ServerLayout.CleanContext(30946)] = 2;
            activePropStore[ServerLayout.CleanContext(30963)] = 3;
            activePropStore[ServerLayout.CleanContext(30984)] = 4;
            activePropStore[ServerLayout.CleanContext(30997)] = 5;
            activePropStore[ServerLayout.CleanContext(31012)] = 6;
            activePropStore[ServerLayout.CleanContext(31807)] = 7;
            activePropStore[ServerLayout.CleanContext(31052)] = 8;
            activePropStore[ServerLayout.CleanContext(31071)] = 9;
            activePropStore[ServerLayout.CleanContext(31092)] = 10;
            activePropStore[ServerLayout.CleanContext(31109)] = 11;
            activePropStore[ServerLayout.CleanContext(31118)] = 12;
            // Stores 13 for argument 31129. As in session, a later line stores 140 with the same
            // argument and overwrites it.
            activePropStore[ServerLayout.CleanContext(31129)] = 13;
            activePropStore[ServerLayout.CleanContext(31142)] = 14;
            activePropStore[ServerLayout.CleanContext(31155)] = 15;
            activePropStore[ServerLayout.CleanContext(31166)] = 16;
            activePropStore[ServerLayout.CleanContext(31175)] = 17;
            activePropStore[ServerLayout.CleanContext(31182)] = 18;
            activePropStore[ServerLayout.CleanContext(31189)] = 19;
            activePropStore[ServerLayout.CleanContext(31200)] = 20;
            activePropStore[ServerLayout.CleanContext(31209)] = 21;
            activePropStore[ServerLayout.CleanContext(31218)] = 22;
            activePropStore[ServerLayout.CleanContext(31225)] = 23;
            activePropStore[ServerLayout.CleanContext(31236)] = 24;
            activePropStore[ServerLayout.CleanContext(31247)] = 25;
            activePropStore[ServerLayout.CleanContext(31256)] = 26;
            activePropStore[ServerLayout.CleanContext(31267)] = 27;
            activePropStore[ServerLayout.CleanContext(31286)] = 28;
            activePropStore[ServerLayout.CleanContext(31295)] = 29;
            activePropStore[ServerLayout.CleanContext(31306)] = 30;
            activePropStore[ServerLayout.CleanContext(31321)] = 31;
            activePropStore[ServerLayout.CleanContext(31338)] = 32;
            activePropStore[ServerLayout.CleanContext(31343)] = 33;
            activePropStore[ServerLayout.CleanContext(31346)] = 34;
            activePropStore[ServerLayout.CleanContext(31349)] = 35;
            activePropStore[ServerLayout.CleanContext(31352)] = 36;
            activePropStore[ServerLayout.CleanContext(31355)] = 37;
            activePropStore[ServerLayout.CleanContext(31358)] = 38;
            activePropStore[ServerLayout.CleanContext(31361)] = 39;
            activePropStore[ServerLayout.CleanContext(166)] = 40;
            activePropStore[ServerLayout.CleanContext(31364)] = 41;
            activePropStore[ServerLayout.CleanContext(31367)] = 42;
            activePropStore[ServerLayout.CleanContext(31370)] = 43;
            activePropStore[ServerLayout.CleanContext(31373)] = 44;
            activePropStore[ServerLayout.CleanContext(31376)] = 45;
            activePropStore[ServerLayout.CleanContext(31379)] = 46;
            activePropStore[ServerLayout.CleanContext(31382)] = 47;
            activePropStore[ServerLayout.CleanContext(31385)] = 48;
            activePropStore[ServerLayout.CleanContext(31388)] = 49;
            activePropStore[ServerLayout.CleanContext(31391)] = 50;
            activePropStore[ServerLayout.CleanContext(31394)] = 51;
            activePropStore[ServerLayout.CleanContext(31397)] = 52;
            activePropStore[ServerLayout.CleanContext(31400)] = 53;
            activePropStore[ServerLayout.CleanContext(163)] = 54;
            activePropStore[ServerLayout.CleanContext(31403)] = 55;
            activePropStore[ServerLayout.CleanContext(31406)] = 56;
            activePropStore[ServerLayout.CleanContext(31409)] = 57;
            activePropStore[ServerLayout.CleanContext(31412)] = 58;
            activePropStore[ServerLayout.CleanContext(31415)] = 59;
            activePropStore[ServerLayout.CleanContext(31438)] = 60;
            activePropStore[ServerLayout.CleanContext(31457)] = 61;
            activePropStore[ServerLayout.CleanContext(31482)] = 62;
            activePropStore[ServerLayout.CleanContext(31505)] = 63;
            activePropStore[ServerLayout.CleanContext(32229)] = 64;
            activePropStore[ServerLayout.CleanContext(31545)] = 65;
            activePropStore[ServerLayout.CleanContext(31548)] = 66;
            activePropStore[ServerLayout.CleanContext(31551)] = 67;
            activePropStore[ServerLayout.CleanContext(31554)] = 68;
            activePropStore[ServerLayout.CleanContext(31557)] = 69;
            activePropStore[ServerLayout.CleanContext(31560)] = 70;
            activePropStore[ServerLayout.CleanContext(31563)] = 71;
            activePropStore[ServerLayout.CleanContext(31566)] = 72;
            activePropStore[ServerLayout.CleanContext(31569)] = 73;
            activePropStore[ServerLayout.CleanContext(31572)] = 74;
            activePropStore[ServerLayout.CleanContext(31575)] = 75;
            activePropStore[ServerLayout.CleanContext(31578)] = 76;
            activePropStore[ServerLayout.CleanContext(31581)] = 77;
            activePropStore[ServerLayout.CleanContext(31584)] = 78;
            activePropStore[ServerLayout.CleanContext(31587)] = 79;
            activePropStore[ServerLayout.CleanContext(31590)] = 80;
            activePropStore[ServerLayout.CleanContext(31593)] = 81;
            activePropStore[ServerLayout.CleanContext(31596)] = 82;
            activePropStore[ServerLayout.CleanContext(31599)] = 83;
            activePropStore[ServerLayout.CleanContext(31602)] = 84;
            activePropStore[ServerLayout.CleanContext(31605)] = 85;
            activePropStore[ServerLayout.CleanContext(31608)] = 86;
            activePropStore[ServerLayout.CleanContext(31611)] = 87;
            activePropStore[ServerLayout.CleanContext(31614)] = 88;
            activePropStore[ServerLayout.CleanContext(31617)] = 89;
            activePropStore[ServerLayout.CleanContext(31620)] = 90;
            activePropStore[ServerLayout.CleanContext(31623)] = 91;
            activePropStore[ServerLayout.CleanContext(31642)] = 92;
            activePropStore[ServerLayout.CleanContext(31649)] = 93;
            activePropStore[ServerLayout.CleanContext(31670)] = 94;
            // Starts the run of seven stores with argument 32041 in this table. The key's value
            // passes through 95, 97, 109, 111, 112 and 117 and settles at 125.
            activePropStore[ServerLayout.CleanContext(32041)] = 95;
            activePropStore[ServerLayout.CleanContext(38015)] = 96;
            // Replaces 95 with 97 without adding an entry.
            activePropStore[ServerLayout.CleanContext(32041)] = 97;
            activePropStore[ServerLayout.CleanContext(32054)] = 98;
            activePropStore[ServerLayout.CleanContext(31762)] = 99;
            activePropStore[ServerLayout.CleanContext(32083)] = 100;
            activePropStore[ServerLayout.CleanContext(32164)] = 101;
            activePropStore[ServerLayout.CleanContext(31961)] = 102;
            activePropStore[ServerLayout.CleanContext(31974)] = 103;
            activePropStore[ServerLayout.CleanContext(32251)] = 104;
            activePropStore[ServerLayout.CleanContext(32181)] = 105;
            activePropStore[ServerLayout.CleanContext(33275)] = 106;
            activePropStore[ServerLayout.CleanContext(31882)] = 107;
            activePropStore[ServerLayout.CleanContext(32483)] = 108;
            // Value for the 32041 key moves from 97 to 109.
            activePropStore[ServerLayout.CleanContext(32041)] = 109;
            activePropStore[ServerLayout.CleanContext(33388)] = 110;
            // Value becomes 111.
            activePropStore[ServerLayout.CleanContext(32041)] = 111;
            // Immediately replaced: 111 becomes 112 on this line.
            activePropStore[ServerLayout.CleanContext(32041)] = 112;
            activePropStore[ServerLayout.CleanContext(31526)] = 113;
            activePropStore[ServerLayout.CleanContext(31031)] = 114;
            activePropStore[ServerLayout.CleanContext(31830)] = 115;
            activePropStore[ServerLayout.CleanContext(32108)] = 116;
            // Value becomes 117, with one more store for this key still to come.
            activePropStore[ServerLayout.CleanContext(32041)] = 117;
            activePropStore[ServerLayout.CleanContext(31948)] = 118;
            activePropStore[ServerLayout.CleanContext(32416)] = 119;
            activePropStore[ServerLayout.CleanContext(32272)] = 120;
            activePropStore[ServerLayout.CleanContext(32636)] = 121;
            activePropStore[ServerLayout.CleanContext(33740)] = 122;
            activePropStore[ServerLayout.CleanContext(31909)] = 123;
            activePropStore[ServerLayout.CleanContext(32561)] = 124;
            // Last store with 32041, so activePropStore maps that key to 125, the same as session.
            activePropStore[ServerLayout.CleanContext(32041)] = 125;
            activePropStore[ServerLayout.CleanContext(33853)] = 126;
            activePropStore[ServerLayout.CleanContext(33369)] = 127;
            activePropStore[ServerLayout.CleanContext(31691)] = 128;
            activePropStore[ServerLayout.CleanContext(31712)] = 129;
            activePropStore[ServerLayout.CleanContext(31721)] = 130;
            activePropStore[ServerLayout.CleanContext(31790)] = 131;
            activePropStore[ServerLayout.CleanContext(31755)] = 132;
            activePropStore[ServerLayout.CleanContext(32741)] = 133;
            activePropStore[ServerLayout.CleanContext(31775)] = 134;
            activePropStore[ServerLayout.CleanContext(32326)] = 135;
            activePropStore[ServerLayout.CleanContext(32917)] = 136;
            activePropStore[ServerLayout.CleanContext(32434)] = 137;
            activePropStore[ServerLayout.CleanContext(31855)] = 138;
            activePropStore[ServerLayout.CleanContext(32610)] = 139;
            // Second store with 31129, so 140 replaces the 13 stored earlier and becomes the key's
            // final value.
            activePropStore[ServerLayout.CleanContext(31129)] = 140;
            activePropStore[ServerLayout.CleanContext(32834)] = 141;
            activePropStore[ServerLayout.CleanContext(32283)] = 142;
            activePropStore[ServerLayout.CleanContext(32760)] = 143;
            activePropStore[ServerLayout.CleanContext(32677)] = 144;
            activePropStore[ServerLayout.CleanContext(32811)] = 145;
            activePropStore[ServerLayout.CleanContext(32890)] = 146;
            activePropStore[ServerLayout.CleanContext(32240)] = 147;
            activePropStore[ServerLayout.CleanContext(32631)] = 148;
            activePropStore[ServerLayout.CleanContext(32022)] = 149;
            activePropStore[ServerLayout.CleanContext(31993)] = 150;
            activePropStore[ServerLayout.CleanContext(32352)] = 151;
            activePropStore[ServerLayout.CleanContext(32587)] = 152;
            activePropStore[ServerLayout.CleanContext(32488)] = 153;
            activePropStore[ServerLayout.CleanContext(32135)] = 154;
            activePropStore[ServerLayout.CleanContext(32707)] = 155;
            activePropStore[ServerLayout.CleanContext(32662)] = 156;
            activePropStore[ServerLayout.CleanContext(32784)] = 157;
            activePropStore[ServerLayout.CleanContext(32204)] = 158;
            activePropStore[ServerLayout.CleanContext(32991)] = 159;
            activePropStore[ServerLayout.CleanContext(32936)] = 160;
            activePropStore[ServerLayout.CleanContext(32949)] = 161;
            activePropStore[ServerLayout.CleanContext(33015)] = 162;
            activePropStore[ServerLayout.CleanContext(32972)] = 163;
            activePropStore[ServerLayout.CleanContext(33004)] = 164;
            activePropStore[ServerLayout.CleanContext(32429)] = 165;
            activePropStore[ServerLayout.CleanContext(33028)] = 166;
            activePropStore[ServerLayout.CleanContext(33100)] = 167;
            activePropStore[ServerLayout.CleanContext(33045)] = 168;
            activePropStore[ServerLayout.CleanContext(33058)] = 169;
            activePropStore[ServerLayout.CleanContext(33081)] = 170;
            activePropStore[ServerLayout.CleanContext(33168)] = 171;
            activePropStore[ServerLayout.CleanContext(33113)] = 172;
            activePropStore[ServerLayout.CleanContext(33126)] = 173;
            activePropStore[ServerLayout.CleanContext(33149)] = 174;
            activePropStore[ServerLayout.CleanContext(32655)] = 175;
            activePropStore[ServerLayout.CleanContext(33181)] = 176;
            activePropStore[ServerLayout.CleanContext(33249)] = 177;
            activePropStore[ServerLayout.CleanContext(33194)] = 178;
            activePropStore[ServerLayout.CleanContext(33207)] = 179;
            activePropStore[ServerLayout.CleanContext(33262)] = 180;
            activePropStore[ServerLayout.CleanContext(33230)] = 181;
            activePropStore[ServerLayout.CleanContext(32873)] = 182;
            activePropStore[ServerLayout.CleanContext(32470)] = 183;
            activePropStore[ServerLayout.CleanContext(33343)] = 184;
            activePropStore[ServerLayout.CleanContext(33288)] = 185;
            activePropStore[ServerLayout.CleanContext(33301)] = 186;
            activePropStore[ServerLayout.CleanContext(33324)] = 187;
            activePropStore[ServerLayout.CleanContext(33356)] = 188;
            activePropStore[ServerLayout.CleanContext(32696)] = 189;
            activePropStore[ServerLayout.CleanContext(32566)] = 190;
            activePropStore[ServerLayout.CleanContext(33456)] = 191;
            activePropStore[ServerLayout.CleanContext(33401)] = 192;
            activePropStore[ServerLayout.CleanContext(33414)] = 193;
            activePropStore[ServerLayout.CleanContext(33480)] = 194;
            activePropStore[ServerLayout.CleanContext(33437)] = 195;
            activePropStore[ServerLayout.CleanContext(33469)] = 196;
            activePropStore[ServerLayout.CleanContext(32513)] = 197;
            activePropStore[ServerLayout.CleanContext(33493)] = 198;
            activePropStore[ServerLayout.CleanContext(33565)] = 199;
            activePropStore[ServerLayout.CleanContext(33510)] = 200;
            activePropStore[ServerLayout.CleanContext(33523)] = 201;
            activePropStore[ServerLayout.CleanContext(33546)] = 202;
            activePropStore[ServerLayout.CleanContext(33633)] = 203;
            activePropStore[ServerLayout.CleanContext(33578)] = 204;
            activePropStore[ServerLayout.CleanContext(33591)] = 205;
            activePropStore[ServerLayout.CleanContext(33614)] = 206;
            activePropStore[ServerLayout.CleanContext(32866)] = 207;
            activePropStore[ServerLayout.CleanContext(33646)] = 208;
            activePropStore[ServerLayout.CleanContext(33714)] = 209;
            activePropStore[ServerLayout.CleanContext(33659)] = 210;
            activePropStore[ServerLayout.CleanContext(33672)] = 211;
            activePropStore[ServerLayout.CleanContext(33727)] = 212;
            activePropStore[ServerLayout.CleanContext(33695)] = 213;
            activePropStore[ServerLayout.CleanContext(32728)] = 214;
            activePropStore[ServerLayout.CleanContext(32548)] = 215;
            activePropStore[ServerLayout.CleanContext(33808)] = 216;
            activePropStore[ServerLayout.CleanContext(33753)] = 217;
            activePropStore[ServerLayout.CleanContext(33766)] = 218;
            activePropStore[ServerLayout.CleanContext(33789)] = 219;
            activePropStore[ServerLayout.CleanContext(33821)] = 220;
            activePropStore[ServerLayout.CleanContext(32773)] = 221;
            // Ends with value 222. The same seven overwrites happen here in the same order as in
            // session, so activePropStore ends with the same keys and values, at most 216 entries
            // when equal arguments give equal strings.
            activePropStore[ServerLayout.CleanContext(33834)] = 222;
        }
    }
}
