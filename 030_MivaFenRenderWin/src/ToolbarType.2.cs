/*
 * Builds two static lookup tables that map strings returned by Addin.NavigateActivity to the
 * integers 0 through 222, and gives each new ToolbarType instance two fixed starting numbers.
 * FreeLine fills userDataToken and DisconnectAddin fills sessionEnabled. Both run the same
 * sequence of argument and value pairs, so once both have run the two dictionaries hold equal
 * contents but remain separate objects. Each method replaces its field with a fresh dictionary
 * before filling it, so calling it again rebuilds the table rather than adding to it, and the
 * table is complete only once the method returns. Neither method reads the other's field, so they
 * can run in either order. Both dictionaries use the default string comparer, so lookups are
 * ordinal and case-sensitive.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Win {
    internal partial class ToolbarType : ProcessSet {
        /// <summary>
        /// Sets the two values every ToolbarType starts with. The ProcessSet constructor and any
        /// field initializers run before this body, so these literal assignments replace whatever
        /// value those gave the same members.
        /// </summary>
        internal ToolbarType() {
            generatorList = 2048;
            EditPane = 256;
        }

        /// <summary>
        /// Rebuilds userDataToken as a map from the string that Addin.NavigateActivity returns for
        /// each listed argument to the number written beside it. Entries go in through the indexer,
        /// which adds a new key or replaces the value of an existing one. Unlike Add, it never
        /// throws on a repeated key, so when two calls give equal strings the later value wins. For
        /// example, if NavigateActivity(31188) gives the same string every time, that key ends
        /// mapped to 125, not 95. The method is static and takes no input, so its result depends
        /// only on what NavigateActivity returns.
        /// </summary>
        static void FreeLine() {
            // Assigning a new dictionary first drops whatever table the field held, so entries
            // from an earlier call cannot linger. Code that kept a reference to the old dictionary
            // still sees the old one. The field is set before any entry is added, so a full table
            // is available only after the method returns.
            userDataToken = new Dictionary<string, int>();
            // Value 0 starts the run, and the values rise by one per line. A line's place in the
            // list therefore equals its value. Inserting or removing a line in the middle means
            // renumbering every line after it, and doing the same in DisconnectAddin to keep the
            // two tables equal.
            userDataToken[Addin.NavigateActivity(30069)] = 0;
            // If NavigateActivity returns null for any argument, the indexer set throws
            // ArgumentNullException. The method then stops with the table only partly filled, and
            // any exception NavigateActivity itself throws leaves it in the same state.
            userDataToken[Addin.NavigateActivity(30080)] = 1;
            userDataToken[Addin.NavigateActivity(30093)] = 2;
            userDataToken[Addin.NavigateActivity(30110)] = 3;
            userDataToken[Addin.NavigateActivity(30131)] = 4;
            userDataToken[Addin.NavigateActivity(30144)] = 5;
            userDataToken[Addin.NavigateActivity(30159)] = 6;
            userDataToken[Addin.NavigateActivity(30954)] = 7;
            userDataToken[Addin.NavigateActivity(30199)] = 8;
            userDataToken[Addin.NavigateActivity(30218)] = 9;
            userDataToken[Addin.NavigateActivity(30239)] = 10;
            userDataToken[Addin.NavigateActivity(30256)] = 11;
            userDataToken[Addin.NavigateActivity(30265)] = 12;
            // The same argument is passed again for value 140 further down. If both calls give
            // equal strings, this entry for 13 is overwritten there, and afterwards no key in the
            // table maps to 13.
            userDataToken[Addin.NavigateActivity(30276)] = 13;
            userDataToken[Addin.NavigateActivity(30289)] = 14;
            userDataToken[Addin.NavigateActivity(30302)] = 15;
            userDataToken[Addin.NavigateActivity(30313)] = 16;
            userDataToken[Addin.NavigateActivity(30322)] = 17;
            userDataToken[Addin.NavigateActivity(30329)] = 18;
            userDataToken[Addin.NavigateActivity(30336)] = 19;
            userDataToken[Addin.NavigateActivity(30347)] = 20;
            userDataToken[Addin.NavigateActivity(30356)] = 21;
            userDataToken[Addin.NavigateActivity(30365)] = 22;
            userDataToken[Addin.NavigateActivity(30372)] = 23;
            userDataToken[Addin.NavigateActivity(30383)] = 24;
            userDataToken[Addin.NavigateActivity(30394)] = 25;
            userDataToken[Addin.NavigateActivity(30403)] = 26;
            userDataToken[Addin.NavigateActivity(30414)] = 27;
            userDataToken[Addin.NavigateActivity(30433)] = 28;
            userDataToken[Addin.NavigateActivity(30442)] = 29;
            userDataToken[Addin.NavigateActivity(30453)] = 30;
            userDataToken[Addin.NavigateActivity(30468)] = 31;
            userDataToken[Addin.NavigateActivity(30485)] = 32;
            // Every integer from 0 to 222 is written exactly once in this method, in order, even
            // where the arguments jump. Each number in that range is therefore assigned to some
            // key at least once, though repeats can later overwrite it.
            userDataToken[Addin.NavigateActivity(30490)] = 33;
            userDataToken[Addin.NavigateActivity(30493)] = 34;
            userDataToken[Addin.NavigateActivity(30496)] = 35;
            userDataToken[Addin.NavigateActivity(30499)] = 36;
            userDataToken[Addin.NavigateActivity(30502)] = 37;
            userDataToken[Addin.NavigateActivity(30505)] = 38;
            userDataToken[Addin.NavigateActivity(30508)] = 39;
            userDataToken[Addin.NavigateActivity(30511)] = 40;
            userDataToken[Addin.NavigateActivity(30514)] = 41;
            userDataToken[Addin.NavigateActivity(30517)] = 42;
            userDataToken[Addin.NavigateActivity(30520)] = 43;
            userDataToken[Addin.NavigateActivity(30523)] = 44;
            userDataToken[Addin.NavigateActivity(30526)] = 45;
            userDataToken[Addin.NavigateActivity(30529)] = 46;
            userDataToken[Addin.NavigateActivity(30532)] = 47;
            userDataToken[Addin.NavigateActivity(30535)] = 48;
            userDataToken[Addin.NavigateActivity(30538)] = 49;
            userDataToken[Addin.NavigateActivity(30541)] = 50;
            userDataToken[Addin.NavigateActivity(30544)] = 51;
            userDataToken[Addin.NavigateActivity(30547)] = 52;
            userDataToken[Addin.NavigateActivity(30550)] = 53;
            userDataToken[Addin.NavigateActivity(30553)] = 54;
            userDataToken[Addin.NavigateActivity(30556)] = 55;
            userDataToken[Addin.NavigateActivity(30559)] = 56;
            userDataToken[Addin.NavigateActivity(30562)] = 57;
            userDataToken[Addin.NavigateActivity(30565)] = 58;
            userDataToken[Addin.NavigateActivity(30568)] = 59;
            userDataToken[Addin.NavigateActivity(30591)] = 60;
            userDataToken[Addin.NavigateActivity(30610)] = 61;
            userDataToken[Addin.NavigateActivity(30635)] = 62;
            userDataToken[Addin.NavigateActivity(30658)] = 63;
            userDataToken[Addin.NavigateActivity(31376)] = 64;
            userDataToken[Addin.NavigateActivity(30698)] = 65;
            userDataToken[Addin.NavigateActivity(30701)] = 66;
            userDataToken[Addin.NavigateActivity(30704)] = 67;
            // A key's value comes from its line's position alone. The argument here sits far below
            // its neighbours, yet the entry still takes the next number, 68. Nothing sorts the
            // entries, and a Dictionary gives no promised order when it is enumerated later.
            userDataToken[Addin.NavigateActivity(28812)] = 68;
            userDataToken[Addin.NavigateActivity(30707)] = 69;
            userDataToken[Addin.NavigateActivity(30710)] = 70;
            userDataToken[Addin.NavigateActivity(29210)] = 71;
            userDataToken[Addin.NavigateActivity(30713)] = 72;
            userDataToken[Addin.NavigateActivity(30716)] = 73;
            userDataToken[Addin.NavigateActivity(30719)] = 74;
            userDataToken[Addin.NavigateActivity(30722)] = 75;
            userDataToken[Addin.NavigateActivity(30725)] = 76;
            userDataToken[Addin.NavigateActivity(30728)] = 77;
            userDataToken[Addin.NavigateActivity(30731)] = 78;
            userDataToken[Addin.NavigateActivity(30734)] = 79;
            userDataToken[Addin.NavigateActivity(30737)] = 80;
            userDataToken[Addin.NavigateActivity(30740)] = 81;
            userDataToken[Addin.NavigateActivity(30743)] = 82;
            userDataToken[Addin.NavigateActivity(30746)] = 83;
            userDataToken[Addin.NavigateActivity(30749)] = 84;
            userDataToken[Addin.NavigateActivity(30752)] = 85;
            userDataToken[Addin.NavigateActivity(30755)] = 86;
            userDataToken[Addin.NavigateActivity(30758)] = 87;
            userDataToken[Addin.NavigateActivity(30761)] = 88;
            userDataToken[Addin.NavigateActivity(30764)] = 89;
            userDataToken[Addin.NavigateActivity(30767)] = 90;
            userDataToken[Addin.NavigateActivity(30770)] = 91;
            userDataToken[Addin.NavigateActivity(30789)] = 92;
            userDataToken[Addin.NavigateActivity(30796)] = 93;
            userDataToken[Addin.NavigateActivity(30817)] = 94;
            // From this line on, one argument repeats: 31188 is passed for values 95, 97, 109,
            // 111, 112, 117 and 125. If equal arguments give equal strings, each later assignment
            // replaces the earlier one. The key then ends mapped to 125, and none of the earlier
            // six values can be reached through it.
            userDataToken[Addin.NavigateActivity(31188)] = 95;
            userDataToken[Addin.NavigateActivity(37162)] = 96;
            // This is the second use of the repeated argument. Under the same condition it
            // replaces 95 with 97, and later lines replace 97 in turn.
            userDataToken[Addin.NavigateActivity(31188)] = 97;
            userDataToken[Addin.NavigateActivity(31201)] = 98;
            userDataToken[Addin.NavigateActivity(30909)] = 99;
            userDataToken[Addin.NavigateActivity(31230)] = 100;
            userDataToken[Addin.NavigateActivity(31311)] = 101;
            userDataToken[Addin.NavigateActivity(31108)] = 102;
            userDataToken[Addin.NavigateActivity(31121)] = 103;
            userDataToken[Addin.NavigateActivity(31398)] = 104;
            userDataToken[Addin.NavigateActivity(31328)] = 105;
            userDataToken[Addin.NavigateActivity(32422)] = 106;
            userDataToken[Addin.NavigateActivity(31029)] = 107;
            userDataToken[Addin.NavigateActivity(31630)] = 108;
            // The repeated argument again, now setting its key to 109. The next two uses of it, at
            // 111 and 112, overwrite this value in quick succession.
            userDataToken[Addin.NavigateActivity(31188)] = 109;
            userDataToken[Addin.NavigateActivity(32535)] = 110;
            userDataToken[Addin.NavigateActivity(31188)] = 111;
            userDataToken[Addin.NavigateActivity(31188)] = 112;
            userDataToken[Addin.NavigateActivity(30679)] = 113;
            userDataToken[Addin.NavigateActivity(30178)] = 114;
            userDataToken[Addin.NavigateActivity(30977)] = 115;
            userDataToken[Addin.NavigateActivity(31255)] = 116;
            // Another use of the repeated argument, setting 117. Only one more assignment to its
            // key follows, at 125.
            userDataToken[Addin.NavigateActivity(31188)] = 117;
            userDataToken[Addin.NavigateActivity(31095)] = 118;
            userDataToken[Addin.NavigateActivity(31563)] = 119;
            userDataToken[Addin.NavigateActivity(31419)] = 120;
            userDataToken[Addin.NavigateActivity(31783)] = 121;
            userDataToken[Addin.NavigateActivity(32887)] = 122;
            userDataToken[Addin.NavigateActivity(31056)] = 123;
            userDataToken[Addin.NavigateActivity(31708)] = 124;
            // This is the last assignment for the repeated argument. A lookup for its string after
            // the method finishes therefore returns 125.
            userDataToken[Addin.NavigateActivity(31188)] = 125;
            userDataToken[Addin.NavigateActivity(33000)] = 126;
            userDataToken[Addin.NavigateActivity(32516)] = 127;
            userDataToken[Addin.NavigateActivity(30838)] = 128;
            userDataToken[Addin.NavigateActivity(30859)] = 129;
            userDataToken[Addin.NavigateActivity(30868)] = 130;
            userDataToken[Addin.NavigateActivity(30937)] = 131;
            userDataToken[Addin.NavigateActivity(30902)] = 132;
            userDataToken[Addin.NavigateActivity(31888)] = 133;
            userDataToken[Addin.NavigateActivity(30922)] = 134;
            userDataToken[Addin.NavigateActivity(31473)] = 135;
            userDataToken[Addin.NavigateActivity(32064)] = 136;
            userDataToken[Addin.NavigateActivity(31581)] = 137;
            userDataToken[Addin.NavigateActivity(31002)] = 138;
            userDataToken[Addin.NavigateActivity(31757)] = 139;
            // This repeats the argument first used for value 13, so this later assignment moves
            // that key to 140 when both calls give equal strings.
            userDataToken[Addin.NavigateActivity(30276)] = 140;
            userDataToken[Addin.NavigateActivity(31981)] = 141;
            userDataToken[Addin.NavigateActivity(31430)] = 142;
            userDataToken[Addin.NavigateActivity(31907)] = 143;
            userDataToken[Addin.NavigateActivity(31824)] = 144;
            userDataToken[Addin.NavigateActivity(31958)] = 145;
            userDataToken[Addin.NavigateActivity(32037)] = 146;
            userDataToken[Addin.NavigateActivity(31387)] = 147;
            userDataToken[Addin.NavigateActivity(31778)] = 148;
            userDataToken[Addin.NavigateActivity(31169)] = 149;
            userDataToken[Addin.NavigateActivity(31140)] = 150;
            userDataToken[Addin.NavigateActivity(31499)] = 151;
            userDataToken[Addin.NavigateActivity(31734)] = 152;
            userDataToken[Addin.NavigateActivity(31635)] = 153;
            userDataToken[Addin.NavigateActivity(31282)] = 154;
            userDataToken[Addin.NavigateActivity(31854)] = 155;
            userDataToken[Addin.NavigateActivity(31809)] = 156;
            userDataToken[Addin.NavigateActivity(31931)] = 157;
            userDataToken[Addin.NavigateActivity(31351)] = 158;
            userDataToken[Addin.NavigateActivity(32138)] = 159;
            userDataToken[Addin.NavigateActivity(32083)] = 160;
            userDataToken[Addin.NavigateActivity(32096)] = 161;
            userDataToken[Addin.NavigateActivity(32162)] = 162;
            userDataToken[Addin.NavigateActivity(32119)] = 163;
            userDataToken[Addin.NavigateActivity(32151)] = 164;
            userDataToken[Addin.NavigateActivity(31576)] = 165;
            userDataToken[Addin.NavigateActivity(32175)] = 166;
            userDataToken[Addin.NavigateActivity(32247)] = 167;
            userDataToken[Addin.NavigateActivity(32192)] = 168;
            userDataToken[Addin.NavigateActivity(32205)] = 169;
            userDataToken[Addin.NavigateActivity(32228)] = 170;
            userDataToken[Addin.NavigateActivity(32315)] = 171;
            userDataToken[Addin.NavigateActivity(32260)] = 172;
            userDataToken[Addin.NavigateActivity(32273)] = 173;
            userDataToken[Addin.NavigateActivity(32296)] = 174;
            userDataToken[Addin.NavigateActivity(31802)] = 175;
            userDataToken[Addin.NavigateActivity(32328)] = 176;
            userDataToken[Addin.NavigateActivity(32396)] = 177;
            userDataToken[Addin.NavigateActivity(32341)] = 178;
            userDataToken[Addin.NavigateActivity(32354)] = 179;
            userDataToken[Addin.NavigateActivity(32409)] = 180;
            userDataToken[Addin.NavigateActivity(32377)] = 181;
            userDataToken[Addin.NavigateActivity(32020)] = 182;
            userDataToken[Addin.NavigateActivity(31617)] = 183;
            userDataToken[Addin.NavigateActivity(32490)] = 184;
            userDataToken[Addin.NavigateActivity(32435)] = 185;
            userDataToken[Addin.NavigateActivity(32448)] = 186;
            userDataToken[Addin.NavigateActivity(32471)] = 187;
            userDataToken[Addin.NavigateActivity(32503)] = 188;
            userDataToken[Addin.NavigateActivity(31843)] = 189;
            userDataToken[Addin.NavigateActivity(31713)] = 190;
            userDataToken[Addin.NavigateActivity(32603)] = 191;
            userDataToken[Addin.NavigateActivity(32548)] = 192;
            userDataToken[Addin.NavigateActivity(32561)] = 193;
            userDataToken[Addin.NavigateActivity(32627)] = 194;
            userDataToken[Addin.NavigateActivity(32584)] = 195;
            userDataToken[Addin.NavigateActivity(32616)] = 196;
            userDataToken[Addin.NavigateActivity(31660)] = 197;
            userDataToken[Addin.NavigateActivity(32640)] = 198;
            userDataToken[Addin.NavigateActivity(32712)] = 199;
            userDataToken[Addin.NavigateActivity(32657)] = 200;
            userDataToken[Addin.NavigateActivity(32670)] = 201;
            userDataToken[Addin.NavigateActivity(32693)] = 202;
            userDataToken[Addin.NavigateActivity(32780)] = 203;
            userDataToken[Addin.NavigateActivity(32725)] = 204;
            userDataToken[Addin.NavigateActivity(32738)] = 205;
            userDataToken[Addin.NavigateActivity(32761)] = 206;
            userDataToken[Addin.NavigateActivity(32013)] = 207;
            userDataToken[Addin.NavigateActivity(32793)] = 208;
            userDataToken[Addin.NavigateActivity(32861)] = 209;
            userDataToken[Addin.NavigateActivity(32806)] = 210;
            userDataToken[Addin.NavigateActivity(32819)] = 211;
            userDataToken[Addin.NavigateActivity(32874)] = 212;
            userDataToken[Addin.NavigateActivity(32842)] = 213;
            userDataToken[Addin.NavigateActivity(31875)] = 214;
            userDataToken[Addin.NavigateActivity(31695)] = 215;
            userDataToken[Addin.NavigateActivity(32955)] = 216;
            userDataToken[Addin.NavigateActivity(32900)] = 217;
            userDataToken[Addin.NavigateActivity(32913)] = 218;
            userDataToken[Addin.NavigateActivity(32936)] = 219;
            userDataToken[Addin.NavigateActivity(32968)] = 220;
            userDataToken[Addin.NavigateActivity(31920)] = 221;
            // This is the last entry, 222, the highest value any key in userDataToken can hold.
            // The method runs 223 assignments, so the table holds at most 223 keys. If equal
            // arguments give equal strings, the six extra uses of 31188 and the one extra use of
            // 30276 collapse, leaving at most 216 keys.
            userDataToken[Addin.NavigateActivity(32981)] = 222;
        }

        /// <summary>
        /// Rebuilds sessionEnabled the same way FreeLine rebuilds userDataToken, with the same
        /// argument and the same number on every line, so the two tables agree key for key. They
        /// are separate dictionaries, so changing an entry in one leaves the other as it was.
        /// Keeping them equal means editing both lists together. A line added, removed or
        /// renumbered in only one of them makes the same string give different numbers depending on
        /// which table is asked.
        /// </summary>
        static void DisconnectAddin() {
            // As in FreeLine, a fresh dictionary replaces the old one before any entry is added. A
            // second call therefore starts empty, and references to the previous table are not
            // updated.
            sessionEnabled = new Dictionary<string, int>();
            // This is the key for value 0. A string not produced by any call below has no entry.
            // Reading it through the indexer throws KeyNotFoundException, while TryGetValue
            // returns false and leaves the out value at 0. A caller cannot tell that apart from
            // this key's value by the number alone.
            sessionEnabled[Addin.NavigateActivity(30069)] = 0;
            sessionEnabled[Addin.NavigateActivity(30080)] = 1;
            sessionEnabled[Addin.NavigateActivity(30093)] = 2;
            sessionEnabled[Addin.NavigateActivity(30110)] = 3;
            sessionEnabled[Addin.NavigateActivity(30131)] = 4;
            sessionEnabled[Addin.NavigateActivity(30144)] = 5;
            sessionEnabled[Addin.NavigateActivity(30159)] = 6;
            sessionEnabled[Addin.NavigateActivity(30954)] = 7;
            sessionEnabled[Addin.NavigateActivity(30199)] = 8;
            sessionEnabled[Addin.NavigateActivity(30218)] = 9;
            sessionEnabled[Addin.NavigateActivity(30239)] = 10;
            sessionEnabled[Addin.NavigateActivity(30256)] = 11;
            sessionEnabled[Addin.NavigateActivity(30265)] = 12;
            // This is set to 13 here and then replaced by 140 at the matching later line when both
            // calls return equal strings, the same as in userDataToken.
            sessionEnabled[Addin.NavigateActivity(30276)] = 13;
            sessionEnabled[Addin.NavigateActivity(30289)] = 14;
            sessionEnabled[Addin.NavigateActivity(30302)] = 15;
            sessionEnabled[Addin.NavigateActivity(30313)] = 16;
            sessionEnabled[Addin.NavigateActivity(30322)] = 17;
            sessionEnabled[Addin.NavigateActivity(30329)] = 18;
            sessionEnabled[Addin.NavigateActivity(30336)] = 19;
            sessionEnabled[Addin.NavigateActivity(30347)] = 20;
            sessionEnabled[Addin.NavigateActivity(30356)] = 21;
            sessionEnabled[Addin.NavigateActivity(30365)] = 22;
            sessionEnabled[Addin.NavigateActivity(30372)] = 23;
            sessionEnabled[Addin.NavigateActivity(30383)] = 24;
            sessionEnabled[Addin.NavigateActivity(30394)] = 25;
            sessionEnabled[Addin.NavigateActivity(30403)] = 26;
            sessionEnabled[Addin.NavigateActivity(30414)] = 27;
            sessionEnabled[Addin.NavigateActivity(30433)] = 28;
            sessionEnabled[Addin.NavigateActivity(30442)] = 29;
            sessionEnabled[Addin.NavigateActivity(30453)] = 30;
            sessionEnabled[Addin.NavigateActivity(30468)] = 31;
            sessionEnabled[Addin.NavigateActivity(30485)] = 32;
            // Values keep rising by one through this run of evenly spaced arguments. Nothing in
            // the code depends on that spacing, and each line stands on its own.
            sessionEnabled[Addin.NavigateActivity(30490)] = 33;
            sessionEnabled[Addin.NavigateActivity(30493)] = 34;
            sessionEnabled[Addin.NavigateActivity(30496)] = 35;
            sessionEnabled[Addin.NavigateActivity(30499)] = 36;
            sessionEnabled[Addin.NavigateActivity(30502)] = 37;
            sessionEnabled[Addin.NavigateActivity(30505)] = 38;
            sessionEnabled[Addin.NavigateActivity(30508)] = 39;
            sessionEnabled[Addin.NavigateActivity(30511)] = 40;
            sessionEnabled[Addin.NavigateActivity(30514)] = 41;
            sessionEnabled[Addin.NavigateActivity(30517)] = 42;
            sessionEnabled[Addin.NavigateActivity(30520)] = 43;
            sessionEnabled[Addin.NavigateActivity(30523)] = 44;
            sessionEnabled[Addin.NavigateActivity(30526)] = 45;
            sessionEnabled[Addin.NavigateActivity(30529)] = 46;
            sessionEnabled[Addin.NavigateActivity(30532)] = 47;
            sessionEnabled[Addin.NavigateActivity(30535)] = 48;
            sessionEnabled[Addin.NavigateActivity(30538)] = 49;
            sessionEnabled[Addin.NavigateActivity(30541)] = 50;
            sessionEnabled[Addin.NavigateActivity(30544)] = 51;
            sessionEnabled[Addin.NavigateActivity(30547)] = 52;
            sessionEnabled[Addin.NavigateActivity(30550)] = 53;
            sessionEnabled[Addin.NavigateActivity(30553)] = 54;
            sessionEnabled[Addin.NavigateActivity(30556)] = 55;
            sessionEnabled[Addin.NavigateActivity(30559)] = 56;
            sessionEnabled[Addin.NavigateActivity(30562)] = 57;
            sessionEnabled[Addin.NavigateActivity(30565)] = 58;
            sessionEnabled[Addin.NavigateActivity(30568)] = 59;
            sessionEnabled[Addin.NavigateActivity(30591)] = 60;
            sessionEnabled[Addin.NavigateActivity(30610)] = 61;
            sessionEnabled[Addin.NavigateActivity(30635)] = 62;
            sessionEnabled[Addin.NavigateActivity(30658)] = 63;
            sessionEnabled[Addin.NavigateActivity(31376)] = 64;
            sessionEnabled[Addin.NavigateActivity(30698)] = 65;
            sessionEnabled[Addin.NavigateActivity(30701)] = 66;
            sessionEnabled[Addin.NavigateActivity(30704)] = 67;
            // Value 68 again comes from the line's position, not from the argument, matching the
            // entry at the same place in FreeLine.
            sessionEnabled[Addin.NavigateActivity(28812)] = 68;
            sessionEnabled[Addin.NavigateActivity(30707)] = 69;
            sessionEnabled[Addin.NavigateActivity(30710)] = 70;
            sessionEnabled[Addin.NavigateActivity(29210)] = 71;
            sessionEnabled[Addin.NavigateActivity(30713)] = 72;
            sessionEnabled[Addin.NavigateActivity(30716)] = 73;
            sessionEnabled[Addin.NavigateActivity(30719)] = 74;
            sessionEnabled[Addin.NavigateActivity(30722)] = 75;
            sessionEnabled[Addin.NavigateActivity(30725)] = 76;
            sessionEnabled[Addin.NavigateActivity(30728)] = 77;
            sessionEnabled[Addin.NavigateActivity(30731)] = 78;
            sessionEnabled[Addin.NavigateActivity(30734)] = 79;
            sessionEnabled[Addin.NavigateActivity(30737)] = 80;
            sessionEnabled[Addin.NavigateActivity(30740)] = 81;
            sessionEnabled[Addin.NavigateActivity(30743)] = 82;
            sessionEnabled[Addin.NavigateActivity(30746)] = 83;
            sessionEnabled[Addin.NavigateActivity(30749)] = 84;
            sessionEnabled[Addin.NavigateActivity(30752)] = 85;
            sessionEnabled[Addin.NavigateActivity(30755)] = 86;
            sessionEnabled[Addin.NavigateActivity(30758)] = 87;
            sessionEnabled[Addin.NavigateActivity(30761)] = 88;
            sessionEnabled[Addin.NavigateActivity(30764)] = 89;
            sessionEnabled[Addin.NavigateActivity(30767)] = 90;
            sessionEnabled[Addin.NavigateActivity(30770)] = 91;
            sessionEnabled[Addin.NavigateActivity(30789)] = 92;
            sessionEnabled[Addin.NavigateActivity(30796)] = 93;
            sessionEnabled[Addin.NavigateActivity(30817)] = 94;
            // The repeated argument starts here too. Its final value in this table is again 125,
            // set at the last of its seven lines.
            sessionEnabled[Addin.NavigateActivity(31188)] = 95;
            sessionEnabled[Addin.NavigateActivity(37162)] = 96;
            // This is the second of the seven uses of the repeated argument. If the strings are
            // equal, it overwrites 95 with 97, exactly as in userDataToken.
            sessionEnabled[Addin.NavigateActivity(31188)] = 97;
            sessionEnabled[Addin.NavigateActivity(31201)] = 98;
            sessionEnabled[Addin.NavigateActivity(30909)] = 99;
            sessionEnabled[Addin.NavigateActivity(31230)] = 100;
            sessionEnabled[Addin.NavigateActivity(31311)] = 101;
            sessionEnabled[Addin.NavigateActivity(31108)] = 102;
            sessionEnabled[Addin.NavigateActivity(31121)] = 103;
            sessionEnabled[Addin.NavigateActivity(31398)] = 104;
            sessionEnabled[Addin.NavigateActivity(31328)] = 105;
            sessionEnabled[Addin.NavigateActivity(32422)] = 106;
            sessionEnabled[Addin.NavigateActivity(31029)] = 107;
            sessionEnabled[Addin.NavigateActivity(31630)] = 108;
            // Two more uses of the repeated argument follow here and on the next lines, so values
            // 109, 111 and 112 are each written and then replaced.
            sessionEnabled[Addin.NavigateActivity(31188)] = 109;
            sessionEnabled[Addin.NavigateActivity(32535)] = 110;
            sessionEnabled[Addin.NavigateActivity(31188)] = 111;
            sessionEnabled[Addin.NavigateActivity(31188)] = 112;
            sessionEnabled[Addin.NavigateActivity(30679)] = 113;
            sessionEnabled[Addin.NavigateActivity(30178)] = 114;
            sessionEnabled[Addin.NavigateActivity(30977)] = 115;
            sessionEnabled[Addin.NavigateActivity(31255)] = 116;
            sessionEnabled[Addin.NavigateActivity(31188)] = 117;
            sessionEnabled[Addin.NavigateActivity(31095)] = 118;
            sessionEnabled[Addin.NavigateActivity(31563)] = 119;
            sessionEnabled[Addin.NavigateActivity(31419)] = 120;
            sessionEnabled[Addin.NavigateActivity(31783)] = 121;
            sessionEnabled[Addin.NavigateActivity(32887)] = 122;
            sessionEnabled[Addin.NavigateActivity(31056)] = 123;
            sessionEnabled[Addin.NavigateActivity(31708)] = 124;
            // This is the final write for the repeated argument, so its key in sessionEnabled ends
            // at 125.
            sessionEnabled[Addin.NavigateActivity(31188)] = 125;
            sessionEnabled[Addin.NavigateActivity(33000)] = 126;
            sessionEnabled[Addin.NavigateActivity(32516)] = 127;
            sessionEnabled[Addin.NavigateActivity(30838)] = 128;
            sessionEnabled[Addin.NavigateActivity(30859)] = 129;
            sessionEnabled[Addin.NavigateActivity(30868)] = 130;
            sessionEnabled[Addin.NavigateActivity(30937)] = 131;
            sessionEnabled[Addin.NavigateActivity(30902)] = 132;
            sessionEnabled[Addin.NavigateActivity(31888)] = 133;
            sessionEnabled[Addin.NavigateActivity(30922)] = 134;
            sessionEnabled[Addin.NavigateActivity(31473)] = 135;
            sessionEnabled[Addin.NavigateActivity(32064)] = 136;
            sessionEnabled[Addin.NavigateActivity(31581)] = 137;
            sessionEnabled[Addin.NavigateActivity(31002)] = 138;
            sessionEnabled[Addin.NavigateActivity(31757)] = 139;
            // This repeats the argument first used for value 13, so under the same condition this
            // line moves that key to 140.
            sessionEnabled[Addin.NavigateActivity(30276)] = 140;
            sessionEnabled[Addin.NavigateActivity(31981)] = 141;
            sessionEnabled[Addin.NavigateActivity(31430)] = 142;
            sessionEnabled[Addin.NavigateActivity(31907)] = 143;
            sessionEnabled[Addin.NavigateActivity(31824)] = 144;
            sessionEnabled[Addin.NavigateActivity(31958)] = 145;
            sessionEnabled[Addin.NavigateActivity(32037)] = 146;
            sessionEnabled[Addin.NavigateActivity(31387)] = 147;
            sessionEnabled[Addin.NavigateActivity(31778)] = 148;
            sessionEnabled[Addin.NavigateActivity(31169)] = 149;
            sessionEnabled[Addin.NavigateActivity(31140)] = 150;
            sessionEnabled[Addin.NavigateActivity(31499)] = 151;
            sessionEnabled[Addin.NavigateActivity(31734)] = 152;
            sessionEnabled[Addin.NavigateActivity(31635)] = 153;
            sessionEnabled[Addin.NavigateActivity(31282)] = 154;
            sessionEnabled[Addin.NavigateActivity(31854)] = 155;
            sessionEnabled[Addin.NavigateActivity(31809)] = 156;
            sessionEnabled[Addin.NavigateActivity(31931)] = 157;
            sessionEnabled[Addin.NavigateActivity(31351)] = 158;
            sessionEnabled[Addin.NavigateActivity(32138)] = 159;
            sessionEnabled[Addin.NavigateActivity(32083)] = 160;
            sessionEnabled[Addin.NavigateActivity(32096)] = 161;
            sessionEnabled[Addin.NavigateActivity(32162)] = 162;
            sessionEnabled[Addin.NavigateActivity(32119)] = 163;
            sessionEnabled[Addin.NavigateActivity(32151)] = 164;
            sessionEnabled[Addin.NavigateActivity(31576)] = 165;
            sessionEnabled[Addin.NavigateActivity(32175)] = 166;
            sessionEnabled[Addin.NavigateActivity(32247)] = 167;
            sessionEnabled[Addin.NavigateActivity(32192)] = 168;
            sessionEnabled[Addin.NavigateActivity(32205)] = 169;
            sessionEnabled[Addin.NavigateActivity(32228)] = 170;
            sessionEnabled[Addin.NavigateActivity(32315)] = 171;
            sessionEnabled[Addin.NavigateActivity(32260)] = 172;
            sessionEnabled[Addin.NavigateActivity(32273)] = 173;
            sessionEnabled[Addin.NavigateActivity(32296)] = 174;
            sessionEnabled[Addin.NavigateActivity(31802)] = 175;
            sessionEnabled[Addin.NavigateActivity(32328)] = 176;
            sessionEnabled[Addin.NavigateActivity(32396)] = 177;
            sessionEnabled[Addin.NavigateActivity(32341)] = 178;
            sessionEnabled[Addin.NavigateActivity(32354)] = 179;
            sessionEnabled[Addin.NavigateActivity(32409)] = 180;
            sessionEnabled[Addin.NavigateActivity(32377)] = 181;
            sessionEnabled[Addin.NavigateActivity(32020)] = 182;
            sessionEnabled[Addin.NavigateActivity(31617)] = 183;
            sessionEnabled[Addin.NavigateActivity(32490)] = 184;
            sessionEnabled[Addin.NavigateActivity(32435)] = 185;
            sessionEnabled[Addin.NavigateActivity(32448)] = 186;
            sessionEnabled[Addin.NavigateActivity(32471)] = 187;
            sessionEnabled[Addin.NavigateActivity(32503)] = 188;
            sessionEnabled[Addin.NavigateActivity(31843)] = 189;
            sessionEnabled[Addin.NavigateActivity(31713)] = 190;
            sessionEnabled[Addin.NavigateActivity(32603)] = 191;
            sessionEnabled[Addin.NavigateActivity(32548)] = 192;
            sessionEnabled[Addin.NavigateActivity(32561)] = 193;
            sessionEnabled[Addin.NavigateActivity(32627)] = 194;
            sessionEnabled[Addin.NavigateActivity(32584)] = 195;
            sessionEnabled[Addin.NavigateActivity(32616)] = 196;
            sessionEnabled[Addin.NavigateActivity(31660)] = 197;
            sessionEnabled[Addin.NavigateActivity(32640)] = 198;
            sessionEnabled[Addin.NavigateActivity(32712)] = 199;
            sessionEnabled[Addin.NavigateActivity(32657)] = 200;
            sessionEnabled[Addin.NavigateActivity(32670)] = 201;
            sessionEnabled[Addin.NavigateActivity(32693)] = 202;
            sessionEnabled[Addin.NavigateActivity(32780)] = 203;
            sessionEnabled[Addin.NavigateActivity(32725)] = 204;
            sessionEnabled[Addin.NavigateActivity(32738)] = 205;
            sessionEnabled[Addin.NavigateActivity(32761)] = 206;
            sessionEnabled[Addin.NavigateActivity(32013)] = 207;
            sessionEnabled[Addin.NavigateActivity(32793)] = 208;
            sessionEnabled[Addin.NavigateActivity(32861)] = 209;
            sessionEnabled[Addin.NavigateActivity(32806)] = 210;
            sessionEnabled[Addin.NavigateActivity(32819)] = 211;
            sessionEnabled[Addin.NavigateActivity(32874)] = 212;
            sessionEnabled[Addin.NavigateActivity(32842)] = 213;
            sessionEnabled[Addin.NavigateActivity(31875)] = 214;
            sessionEnabled[Addin.NavigateActivity(31695)] = 215;
            sessionEnabled[Addin.NavigateActivity(32955)] = 216;
            sessionEnabled[Addin.NavigateActivity(32900)] = 217;
            sessionEnabled[Addin.NavigateActivity(32913)] = 218;
            sessionEnabled[Addin.NavigateActivity(32936)] = 219;
            sessionEnabled[Addin.NavigateActivity(32968)] = 220;
            sessionEnabled[Addin.NavigateActivity(31920)] = 221;
            // This is the final entry, 222. As in userDataToken, the dictionary's Count after this
            // line is at most 223, and at most 216 when the repeated arguments collapse onto
            // single keys.
            sessionEnabled[Addin.NavigateActivity(32981)] = 222;
        }
    }
}
