/*
 * Builds the static parentPath lookup, a Dictionary<string, int> that maps keys returned by
 * ToolboxTable.ConnectConfig to the integers 0 through 222, one per statement in the order
 * written. UnregisterGroup replaces any earlier dictionary with a fresh one and then fills it, so
 * the result depends only on what ConnectConfig returns for the 223 fixed arguments. Entries are
 * set through the indexer, so a key produced more than once keeps the value of its last
 * assignment, and the dictionary can hold fewer than 223 entries.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Win {
	partial class EmulatorDictionary	:	StubResolver {
        /// <summary>
        /// Takes no input and returns nothing; its whole effect is the dictionary left in
        /// parentPath. Each call rebuilds the table from scratch and calls ConnectConfig once per
        /// entry, so every call costs 223 lookups. Repeated calls give the same table only as long
        /// as ConnectConfig keeps returning the same keys.
        /// </summary>
        static void UnregisterGroup() {
            // The new, empty dictionary is stored in parentPath before any entry is added. Code
            // that reads parentPath while this method runs can therefore see a partly filled
            // table, and if ConnectConfig throws partway, the entries added up to that point stay
            // in place. Any reference to the previous dictionary held elsewhere keeps the old
            // contents. The default comparer is used, so keys match by ordinal, case-sensitive
            // string equality.
            parentPath = new Dictionary<string, int>();
            // Values follow statement order, from 0 here up by one per line to 222 at the end; the
            // argument passed to ConnectConfig only picks the key and has no arithmetic link to
            // the value. The indexer setter adds a missing key or overwrites an existing one
            // rather than throwing as Add would, and a null key makes it throw
            // ArgumentNullException.
            parentPath[ToolboxTable.ConnectConfig(30069)] = 0;
            parentPath[ToolboxTable.ConnectConfig(30080)] = 1;
            parentPath[ToolboxTable.ConnectConfig(30093)] = 2;
            parentPath[ToolboxTable.ConnectConfig(30110)] = 3;
            parentPath[ToolboxTable.ConnectConfig(30131)] = 4;
            parentPath[ToolboxTable.ConnectConfig(30144)] = 5;
            parentPath[ToolboxTable.ConnectConfig(30159)] = 6;
            // The arguments do not all run in ascending order: this one sits outside the run
            // around it, yet value 7 still comes from the literal on the right. Moving a line does
            // not change its value, because every value is written out explicitly.
            parentPath[ToolboxTable.ConnectConfig(30954)] = 7;
            parentPath[ToolboxTable.ConnectConfig(30199)] = 8;
            parentPath[ToolboxTable.ConnectConfig(30218)] = 9;
            parentPath[ToolboxTable.ConnectConfig(30239)] = 10;
            parentPath[ToolboxTable.ConnectConfig(30256)] = 11;
            parentPath[ToolboxTable.ConnectConfig(30265)] = 12;
            parentPath[ToolboxTable.ConnectConfig(30276)] = 13;
            parentPath[ToolboxTable.ConnectConfig(30289)] = 14;
            parentPath[ToolboxTable.ConnectConfig(30302)] = 15;
            parentPath[ToolboxTable.ConnectConfig(30313)] = 16;
            parentPath[ToolboxTable.ConnectConfig(30322)] = 17;
            parentPath[ToolboxTable.ConnectConfig(30329)] = 18;
            parentPath[ToolboxTable.ConnectConfig(30336)] = 19;
            parentPath[ToolboxTable.ConnectConfig(30347)] = 20;
            parentPath[ToolboxTable.ConnectConfig(30356)] = 21;
            parentPath[ToolboxTable.ConnectConfig(30365)] = 22;
            parentPath[ToolboxTable.ConnectConfig(30372)] = 23;
            parentPath[ToolboxTable.ConnectConfig(30383)] = 24;
            parentPath[ToolboxTable.ConnectConfig(30394)] = 25;
            parentPath[ToolboxTable.ConnectConfig(30403)] = 26;
            parentPath[ToolboxTable.ConnectConfig(30414)] = 27;
            parentPath[ToolboxTable.ConnectConfig(30433)] = 28;
            parentPath[ToolboxTable.ConnectConfig(30442)] = 29;
            parentPath[ToolboxTable.ConnectConfig(30453)] = 30;
            parentPath[ToolboxTable.ConnectConfig(30468)] = 31;
            parentPath[ToolboxTable.ConnectConfig(30485)] = 32;
            // From here through value 59 the arguments step by 3 (30490, 30493, 30496 and so on)
            // while the values step by 1. Each value is a literal, so inserting or removing a line
            // does not renumber the others; a new entry needs an unused number if it must be told
            // apart from the existing ones.
            parentPath[ToolboxTable.ConnectConfig(30490)] = 33;
            parentPath[ToolboxTable.ConnectConfig(30493)] = 34;
            parentPath[ToolboxTable.ConnectConfig(30496)] = 35;
            parentPath[ToolboxTable.ConnectConfig(30499)] = 36;
            parentPath[ToolboxTable.ConnectConfig(30502)] = 37;
            parentPath[ToolboxTable.ConnectConfig(30505)] = 38;
            parentPath[ToolboxTable.ConnectConfig(30508)] = 39;
            parentPath[ToolboxTable.ConnectConfig(30511)] = 40;
            parentPath[ToolboxTable.ConnectConfig(30514)] = 41;
            parentPath[ToolboxTable.ConnectConfig(30517)] = 42;
            parentPath[ToolboxTable.ConnectConfig(30520)] = 43;
            parentPath[ToolboxTable.ConnectConfig(30523)] = 44;
            parentPath[ToolboxTable.ConnectConfig(30526)] = 45;
            parentPath[ToolboxTable.ConnectConfig(30529)] = 46;
            parentPath[ToolboxTable.ConnectConfig(30532)] = 47;
            parentPath[ToolboxTable.ConnectConfig(30535)] = 48;
            parentPath[ToolboxTable.ConnectConfig(30538)] = 49;
            parentPath[ToolboxTable.ConnectConfig(30541)] = 50;
            parentPath[ToolboxTable.ConnectConfig(30544)] = 51;
            parentPath[ToolboxTable.ConnectConfig(30547)] = 52;
            parentPath[ToolboxTable.ConnectConfig(30550)] = 53;
            parentPath[ToolboxTable.ConnectConfig(30553)] = 54;
            parentPath[ToolboxTable.ConnectConfig(30556)] = 55;
            parentPath[ToolboxTable.ConnectConfig(30559)] = 56;
            parentPath[ToolboxTable.ConnectConfig(30562)] = 57;
            parentPath[ToolboxTable.ConnectConfig(30565)] = 58;
            parentPath[ToolboxTable.ConnectConfig(30568)] = 59;
            parentPath[ToolboxTable.ConnectConfig(30591)] = 60;
            parentPath[ToolboxTable.ConnectConfig(30610)] = 61;
            parentPath[ToolboxTable.ConnectConfig(30635)] = 62;
            parentPath[ToolboxTable.ConnectConfig(30658)] = 63;
            parentPath[ToolboxTable.ConnectConfig(31376)] = 64;
            parentPath[ToolboxTable.ConnectConfig(30698)] = 65;
            parentPath[ToolboxTable.ConnectConfig(30701)] = 66;
            parentPath[ToolboxTable.ConnectConfig(30704)] = 67;
            // 28812 here and 29210 three lines on are the lowest arguments in the method. As on
            // every other line, only the literal on the right decides the value the key receives.
            parentPath[ToolboxTable.ConnectConfig(28812)] = 68;
            parentPath[ToolboxTable.ConnectConfig(30707)] = 69;
            parentPath[ToolboxTable.ConnectConfig(30710)] = 70;
            parentPath[ToolboxTable.ConnectConfig(29210)] = 71;
            parentPath[ToolboxTable.ConnectConfig(30713)] = 72;
            parentPath[ToolboxTable.ConnectConfig(30716)] = 73;
            parentPath[ToolboxTable.ConnectConfig(30719)] = 74;
            parentPath[ToolboxTable.ConnectConfig(30722)] = 75;
            parentPath[ToolboxTable.ConnectConfig(30725)] = 76;
            parentPath[ToolboxTable.ConnectConfig(30728)] = 77;
            parentPath[ToolboxTable.ConnectConfig(30731)] = 78;
            parentPath[ToolboxTable.ConnectConfig(30734)] = 79;
            parentPath[ToolboxTable.ConnectConfig(30737)] = 80;
            parentPath[ToolboxTable.ConnectConfig(30740)] = 81;
            parentPath[ToolboxTable.ConnectConfig(30743)] = 82;
            parentPath[ToolboxTable.ConnectConfig(30746)] = 83;
            parentPath[ToolboxTable.ConnectConfig(30749)] = 84;
            parentPath[ToolboxTable.ConnectConfig(30752)] = 85;
            parentPath[ToolboxTable.ConnectConfig(30755)] = 86;
            parentPath[ToolboxTable.ConnectConfig(30758)] = 87;
            parentPath[ToolboxTable.ConnectConfig(30761)] = 88;
            parentPath[ToolboxTable.ConnectConfig(30764)] = 89;
            parentPath[ToolboxTable.ConnectConfig(30767)] = 90;
            parentPath[ToolboxTable.ConnectConfig(30770)] = 91;
            parentPath[ToolboxTable.ConnectConfig(30789)] = 92;
            parentPath[ToolboxTable.ConnectConfig(30796)] = 93;
            parentPath[ToolboxTable.ConnectConfig(30817)] = 94;
            // The argument 31188 is passed here and again for values 97, 109, 111, 112, 117 and
            // 125. If ConnectConfig returns the same key each time, each later assignment replaces
            // the earlier one, so that key ends up mapped to 125. Values 95, 97, 109, 111, 112 and
            // 117 then remain on no key through this argument.
            parentPath[ToolboxTable.ConnectConfig(31188)] = 95;
            parentPath[ToolboxTable.ConnectConfig(37162)] = 96;
            parentPath[ToolboxTable.ConnectConfig(31188)] = 97;
            parentPath[ToolboxTable.ConnectConfig(31201)] = 98;
            parentPath[ToolboxTable.ConnectConfig(30909)] = 99;
            parentPath[ToolboxTable.ConnectConfig(31230)] = 100;
            parentPath[ToolboxTable.ConnectConfig(31311)] = 101;
            parentPath[ToolboxTable.ConnectConfig(31108)] = 102;
            parentPath[ToolboxTable.ConnectConfig(31121)] = 103;
            parentPath[ToolboxTable.ConnectConfig(31398)] = 104;
            parentPath[ToolboxTable.ConnectConfig(31328)] = 105;
            parentPath[ToolboxTable.ConnectConfig(32422)] = 106;
            parentPath[ToolboxTable.ConnectConfig(31029)] = 107;
            parentPath[ToolboxTable.ConnectConfig(31630)] = 108;
            parentPath[ToolboxTable.ConnectConfig(31188)] = 109;
            parentPath[ToolboxTable.ConnectConfig(32535)] = 110;
            parentPath[ToolboxTable.ConnectConfig(31188)] = 111;
            parentPath[ToolboxTable.ConnectConfig(31188)] = 112;
            parentPath[ToolboxTable.ConnectConfig(30679)] = 113;
            parentPath[ToolboxTable.ConnectConfig(30178)] = 114;
            parentPath[ToolboxTable.ConnectConfig(30977)] = 115;
            parentPath[ToolboxTable.ConnectConfig(31255)] = 116;
            parentPath[ToolboxTable.ConnectConfig(31188)] = 117;
            parentPath[ToolboxTable.ConnectConfig(31095)] = 118;
            parentPath[ToolboxTable.ConnectConfig(31563)] = 119;
            parentPath[ToolboxTable.ConnectConfig(31419)] = 120;
            parentPath[ToolboxTable.ConnectConfig(31783)] = 121;
            parentPath[ToolboxTable.ConnectConfig(32887)] = 122;
            parentPath[ToolboxTable.ConnectConfig(31056)] = 123;
            parentPath[ToolboxTable.ConnectConfig(31708)] = 124;
            parentPath[ToolboxTable.ConnectConfig(31188)] = 125;
            parentPath[ToolboxTable.ConnectConfig(33000)] = 126;
            parentPath[ToolboxTable.ConnectConfig(32516)] = 127;
            parentPath[ToolboxTable.ConnectConfig(30838)] = 128;
            parentPath[ToolboxTable.ConnectConfig(30859)] = 129;
            parentPath[ToolboxTable.ConnectConfig(30868)] = 130;
            parentPath[ToolboxTable.ConnectConfig(30937)] = 131;
            parentPath[ToolboxTable.ConnectConfig(30902)] = 132;
            parentPath[ToolboxTable.ConnectConfig(31888)] = 133;
            parentPath[ToolboxTable.ConnectConfig(30922)] = 134;
            parentPath[ToolboxTable.ConnectConfig(31473)] = 135;
            parentPath[ToolboxTable.ConnectConfig(32064)] = 136;
            parentPath[ToolboxTable.ConnectConfig(31581)] = 137;
            parentPath[ToolboxTable.ConnectConfig(31002)] = 138;
            parentPath[ToolboxTable.ConnectConfig(31757)] = 139;
            // 30276 was already used for value 13. With an equal key, this line replaces 13 with
            // 140, so a lookup of that key after the method returns yields 140, not 13.
            parentPath[ToolboxTable.ConnectConfig(30276)] = 140;
            parentPath[ToolboxTable.ConnectConfig(31981)] = 141;
            parentPath[ToolboxTable.ConnectConfig(31430)] = 142;
            parentPath[ToolboxTable.ConnectConfig(31907)] = 143;
            parentPath[ToolboxTable.ConnectConfig(31824)] = 144;
            parentPath[ToolboxTable.ConnectConfig(31958)] = 145;
            parentPath[ToolboxTable.ConnectConfig(32037)] = 146;
            parentPath[ToolboxTable.ConnectConfig(31387)] = 147;
            parentPath[ToolboxTable.ConnectConfig(31778)] = 148;
            parentPath[ToolboxTable.ConnectConfig(31169)] = 149;
            parentPath[ToolboxTable.ConnectConfig(31140)] = 150;
            parentPath[ToolboxTable.ConnectConfig(31499)] = 151;
            parentPath[ToolboxTable.ConnectConfig(31734)] = 152;
            parentPath[ToolboxTable.ConnectConfig(31635)] = 153;
            parentPath[ToolboxTable.ConnectConfig(31282)] = 154;
            parentPath[ToolboxTable.ConnectConfig(31854)] = 155;
            parentPath[ToolboxTable.ConnectConfig(31809)] = 156;
            parentPath[ToolboxTable.ConnectConfig(31931)] = 157;
            parentPath[ToolboxTable.ConnectConfig(31351)] = 158;
            parentPath[ToolboxTable.ConnectConfig(32138)] = 159;
            parentPath[ToolboxTable.ConnectConfig(32083)] = 160;
            parentPath[ToolboxTable.ConnectConfig(32096)] = 161;
            parentPath[ToolboxTable.ConnectConfig(32162)] = 162;
            parentPath[ToolboxTable.ConnectConfig(32119)] = 163;
            parentPath[ToolboxTable.ConnectConfig(32151)] = 164;
            parentPath[ToolboxTable.ConnectConfig(31576)] = 165;
            parentPath[ToolboxTable.ConnectConfig(32175)] = 166;
            parentPath[ToolboxTable.ConnectConfig(32247)] = 167;
            parentPath[ToolboxTable.ConnectConfig(32192)] = 168;
            parentPath[ToolboxTable.ConnectConfig(32205)] = 169;
            parentPath[ToolboxTable.ConnectConfig(32228)] = 170;
            parentPath[ToolboxTable.ConnectConfig(32315)] = 171;
            parentPath[ToolboxTable.ConnectConfig(32260)] = 172;
            parentPath[ToolboxTable.ConnectConfig(32273)] = 173;
            parentPath[ToolboxTable.ConnectConfig(32296)] = 174;
            parentPath[ToolboxTable.ConnectConfig(31802)] = 175;
            parentPath[ToolboxTable.ConnectConfig(32328)] = 176;
            parentPath[ToolboxTable.ConnectConfig(32396)] = 177;
            parentPath[ToolboxTable.ConnectConfig(32341)] = 178;
            parentPath[ToolboxTable.ConnectConfig(32354)] = 179;
            parentPath[ToolboxTable.ConnectConfig(32409)] = 180;
            parentPath[ToolboxTable.ConnectConfig(32377)] = 181;
            // The later entries mix arguments from across the whole range. The table is keyed by
            // string, so line order matters only where two lines produce the same key, and in that
            // case the later line wins.
            parentPath[ToolboxTable.ConnectConfig(32020)] = 182;
            parentPath[ToolboxTable.ConnectConfig(31617)] = 183;
            parentPath[ToolboxTable.ConnectConfig(32490)] = 184;
            parentPath[ToolboxTable.ConnectConfig(32435)] = 185;
            parentPath[ToolboxTable.ConnectConfig(32448)] = 186;
            parentPath[ToolboxTable.ConnectConfig(32471)] = 187;
            parentPath[ToolboxTable.ConnectConfig(32503)] = 188;
            parentPath[ToolboxTable.ConnectConfig(31843)] = 189;
            parentPath[ToolboxTable.ConnectConfig(31713)] = 190;
            parentPath[ToolboxTable.ConnectConfig(32603)] = 191;
            parentPath[ToolboxTable.ConnectConfig(32548)] = 192;
            parentPath[ToolboxTable.ConnectConfig(32561)] = 193;
            parentPath[ToolboxTable.ConnectConfig(32627)] = 194;
            parentPath[ToolboxTable.ConnectConfig(32584)] = 195;
            parentPath[ToolboxTable.ConnectConfig(32616)] = 196;
            parentPath[ToolboxTable.ConnectConfig(31660)] = 197;
            parentPath[ToolboxTable.ConnectConfig(32640)] = 198;
            parentPath[ToolboxTable.ConnectConfig(32712)] = 199;
            parentPath[ToolboxTable.ConnectConfig(32657)] = 200;
            parentPath[ToolboxTable.ConnectConfig(32670)] = 201;
            parentPath[ToolboxTable.ConnectConfig(32693)] = 202;
            parentPath[ToolboxTable.ConnectConfig(32780)] = 203;
            parentPath[ToolboxTable.ConnectConfig(32725)] = 204;
            parentPath[ToolboxTable.ConnectConfig(32738)] = 205;
            parentPath[ToolboxTable.ConnectConfig(32761)] = 206;
            parentPath[ToolboxTable.ConnectConfig(32013)] = 207;
            parentPath[ToolboxTable.ConnectConfig(32793)] = 208;
            parentPath[ToolboxTable.ConnectConfig(32861)] = 209;
            parentPath[ToolboxTable.ConnectConfig(32806)] = 210;
            parentPath[ToolboxTable.ConnectConfig(32819)] = 211;
            parentPath[ToolboxTable.ConnectConfig(32874)] = 212;
            parentPath[ToolboxTable.ConnectConfig(32842)] = 213;
            parentPath[ToolboxTable.ConnectConfig(31875)] = 214;
            parentPath[ToolboxTable.ConnectConfig(31695)] = 215;
            parentPath[ToolboxTable.ConnectConfig(32955)] = 216;
            parentPath[ToolboxTable.ConnectConfig(32900)] = 217;
            parentPath[ToolboxTable.ConnectConfig(32913)] = 218;
            parentPath[ToolboxTable.ConnectConfig(32936)] = 219;
            parentPath[ToolboxTable.ConnectConfig(32968)] = 220;
            parentPath[ToolboxTable.ConnectConfig(31920)] = 221;
            // This last entry sets value 222, the highest in the table. With the repeats of 31188
            // (six extra lines) and 30276 (one extra line), Count is at most 223 − 6 − 1 = 216. It
            // can be lower if other arguments also yield equal keys, so Count does not always
            // equal the largest value plus one.
            parentPath[ToolboxTable.ConnectConfig(32981)] = 222;
        }
    }
}
