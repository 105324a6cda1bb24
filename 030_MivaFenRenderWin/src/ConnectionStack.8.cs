/*
 * Builds a fresh string-to-int table in the static reasonMap field. Each key is the string
 * PathAttribute.UpdateGroup returns for a fixed integer argument, and each value is that
 * assignment's zero-based position in the sequence, from 0 to 222. The table is filled in one pass
 * with indexer assignments, so a key that comes up again keeps the value of its last assignment
 * instead of raising an error. Any code that reads reasonMap depends on Delete having run first,
 * because only Delete creates and fills it.
 */
using System.Collections.Generic;
using System.Resources;

namespace MivaFen.Render.Win
{
    internal partial class ConnectionStack : AddinToken
    {
        /// <summary>
        /// Rebuilds reasonMap from scratch with 223 indexer assignments in a fixed order. The value
        /// stored for a key is the position of the last assignment that produced that key, so the
        /// order of these statements is part of the data. Moving a line changes which integer its
        /// key maps to. Calling the method again discards the earlier table, not entries in it. Any
        /// code still holding the old dictionary keeps its contents unchanged.
        /// </summary>
        static void Delete()
        {
            // The field is pointed at the new, empty dictionary before any entry is added. Readers
            // of reasonMap during this call therefore see it grow entry by entry. Keys are
            // compared with the default string comparer, which is ordinal and case-sensitive. The
            // indexer throws ArgumentNullException if UpdateGroup returns null for any argument.
            reasonMap = new Dictionary<string, int>();
            // The indexer setter adds a missing key or overwrites an existing one. Unlike
            // Dictionary.Add, an equal string produced by two different calls never throws. The
            // later call's value simply replaces the earlier one.
            reasonMap[PathAttribute.UpdateGroup(30069)] = 0;
            reasonMap[PathAttribute.UpdateGroup(30080)] = 1;
            reasonMap[PathAttribute.UpdateGroup(30093)] = 2;
            reasonMap[PathAttribute.UpdateGroup(30110)] = 3;
            reasonMap[PathAttribute.UpdateGroup(30131)] = 4;
            reasonMap[PathAttribute.UpdateGroup(30144)] = 5;
            reasonMap[PathAttribute.UpdateGroup(30159)] = 6;
            // The arguments are not in ascending order; this one sits between much smaller
            // neighbours. An entry's value comes only from its statement's position, never from
            // its argument, so sorting or regrouping these lines would renumber every entry after
            // the change.
            reasonMap[PathAttribute.UpdateGroup(30954)] = 7;
            reasonMap[PathAttribute.UpdateGroup(30199)] = 8;
            reasonMap[PathAttribute.UpdateGroup(30218)] = 9;
            reasonMap[PathAttribute.UpdateGroup(30239)] = 10;
            reasonMap[PathAttribute.UpdateGroup(30256)] = 11;
            reasonMap[PathAttribute.UpdateGroup(30265)] = 12;
            // The same argument, 30276, is passed again near the end of the method. If UpdateGroup
            // returns equal strings for equal arguments, the 13 written here is later replaced by
            // 140, and no key in the finished table maps to 13.
            reasonMap[PathAttribute.UpdateGroup(30276)] = 13;
            reasonMap[PathAttribute.UpdateGroup(30289)] = 14;
            reasonMap[PathAttribute.UpdateGroup(30302)] = 15;
            reasonMap[PathAttribute.UpdateGroup(30313)] = 16;
            reasonMap[PathAttribute.UpdateGroup(30322)] = 17;
            reasonMap[PathAttribute.UpdateGroup(30329)] = 18;
            reasonMap[PathAttribute.UpdateGroup(30336)] = 19;
            reasonMap[PathAttribute.UpdateGroup(30347)] = 20;
            reasonMap[PathAttribute.UpdateGroup(30356)] = 21;
            reasonMap[PathAttribute.UpdateGroup(30365)] = 22;
            reasonMap[PathAttribute.UpdateGroup(30372)] = 23;
            reasonMap[PathAttribute.UpdateGroup(30383)] = 24;
            reasonMap[PathAttribute.UpdateGroup(30394)] = 25;
            reasonMap[PathAttribute.UpdateGroup(30403)] = 26;
            reasonMap[PathAttribute.UpdateGroup(30414)] = 27;
            reasonMap[PathAttribute.UpdateGroup(30433)] = 28;
            reasonMap[PathAttribute.UpdateGroup(30442)] = 29;
            reasonMap[PathAttribute.UpdateGroup(30453)] = 30;
            reasonMap[PathAttribute.UpdateGroup(30468)] = 31;
            reasonMap[PathAttribute.UpdateGroup(30485)] = 32;
            // From here to value 59 the arguments rise in steps of three, 30490, 30493, 30496 and
            // so on, while the values rise by one. The pattern holds only for this run and is not
            // a rule for the whole table.
            reasonMap[PathAttribute.UpdateGroup(30490)] = 33;
            reasonMap[PathAttribute.UpdateGroup(30493)] = 34;
            reasonMap[PathAttribute.UpdateGroup(30496)] = 35;
            reasonMap[PathAttribute.UpdateGroup(30499)] = 36;
            reasonMap[PathAttribute.UpdateGroup(30502)] = 37;
            reasonMap[PathAttribute.UpdateGroup(30505)] = 38;
            reasonMap[PathAttribute.UpdateGroup(30508)] = 39;
            reasonMap[PathAttribute.UpdateGroup(30511)] = 40;
            reasonMap[PathAttribute.UpdateGroup(30514)] = 41;
            reasonMap[PathAttribute.UpdateGroup(30517)] = 42;
            reasonMap[PathAttribute.UpdateGroup(30520)] = 43;
            reasonMap[PathAttribute.UpdateGroup(30523)] = 44;
            reasonMap[PathAttribute.UpdateGroup(30526)] = 45;
            reasonMap[PathAttribute.UpdateGroup(30529)] = 46;
            reasonMap[PathAttribute.UpdateGroup(30532)] = 47;
            reasonMap[PathAttribute.UpdateGroup(30535)] = 48;
            reasonMap[PathAttribute.UpdateGroup(30538)] = 49;
            reasonMap[PathAttribute.UpdateGroup(30541)] = 50;
            reasonMap[PathAttribute.UpdateGroup(30544)] = 51;
            reasonMap[PathAttribute.UpdateGroup(30547)] = 52;
            reasonMap[PathAttribute.UpdateGroup(30550)] = 53;
            reasonMap[PathAttribute.UpdateGroup(30553)] = 54;
            reasonMap[PathAttribute.UpdateGroup(30556)] = 55;
            reasonMap[PathAttribute.UpdateGroup(30559)] = 56;
            reasonMap[PathAttribute.UpdateGroup(30562)] = 57;
            reasonMap[PathAttribute.UpdateGroup(30565)] = 58;
            reasonMap[PathAttribute.UpdateGroup(30568)] = 59;
            // After the step-of-three run the arguments spread out again. Value 60 is simply the
            // next position and does not follow from the size of the argument.
            reasonMap[PathAttribute.UpdateGroup(30591)] = 60;
            reasonMap[PathAttribute.UpdateGroup(30610)] = 61;
            reasonMap[PathAttribute.UpdateGroup(30635)] = 62;
            reasonMap[PathAttribute.UpdateGroup(30658)] = 63;
            reasonMap[PathAttribute.UpdateGroup(31376)] = 64;
            reasonMap[PathAttribute.UpdateGroup(30698)] = 65;
            reasonMap[PathAttribute.UpdateGroup(30701)] = 66;
            reasonMap[PathAttribute.UpdateGroup(30704)] = 67;
            // This argument, 28812, is below every other argument in the method. Its entry still
            // takes the next position, 68, because values follow statement order alone.
            reasonMap[PathAttribute.UpdateGroup(28812)] = 68;
            reasonMap[PathAttribute.UpdateGroup(30707)] = 69;
            reasonMap[PathAttribute.UpdateGroup(30710)] = 70;
            reasonMap[PathAttribute.UpdateGroup(29210)] = 71;
            reasonMap[PathAttribute.UpdateGroup(30713)] = 72;
            reasonMap[PathAttribute.UpdateGroup(30716)] = 73;
            reasonMap[PathAttribute.UpdateGroup(30719)] = 74;
            reasonMap[PathAttribute.UpdateGroup(30722)] = 75;
            reasonMap[PathAttribute.UpdateGroup(30725)] = 76;
            reasonMap[PathAttribute.UpdateGroup(30728)] = 77;
            reasonMap[PathAttribute.UpdateGroup(30731)] = 78;
            reasonMap[PathAttribute.UpdateGroup(30734)] = 79;
            reasonMap[PathAttribute.UpdateGroup(30737)] = 80;
            reasonMap[PathAttribute.UpdateGroup(30740)] = 81;
            reasonMap[PathAttribute.UpdateGroup(30743)] = 82;
            reasonMap[PathAttribute.UpdateGroup(30746)] = 83;
            reasonMap[PathAttribute.UpdateGroup(30749)] = 84;
            reasonMap[PathAttribute.UpdateGroup(30752)] = 85;
            reasonMap[PathAttribute.UpdateGroup(30755)] = 86;
            reasonMap[PathAttribute.UpdateGroup(30758)] = 87;
            reasonMap[PathAttribute.UpdateGroup(30761)] = 88;
            reasonMap[PathAttribute.UpdateGroup(30764)] = 89;
            reasonMap[PathAttribute.UpdateGroup(30767)] = 90;
            reasonMap[PathAttribute.UpdateGroup(30770)] = 91;
            reasonMap[PathAttribute.UpdateGroup(30789)] = 92;
            reasonMap[PathAttribute.UpdateGroup(30796)] = 93;
            reasonMap[PathAttribute.UpdateGroup(30817)] = 94;
            // First of seven calls with argument 31188, the others being the ones that write
            // values 97, 109, 111, 112, 117 and 125. If equal arguments give equal strings, this
            // 95 does not survive to the end.
            reasonMap[PathAttribute.UpdateGroup(31188)] = 95;
            // With a value of 37162, this argument is the largest passed to UpdateGroup here. Its
            // entry is still just position 96.
            reasonMap[PathAttribute.UpdateGroup(37162)] = 96;
            // A repeat of 31188. Traced through the method, assuming equal arguments give equal
            // keys, that key holds 95, then 97 here, then 109, 111, 112 and 117 in turn, and
            // finally 125. Only the last of these is readable once Delete returns.
            reasonMap[PathAttribute.UpdateGroup(31188)] = 97;
            reasonMap[PathAttribute.UpdateGroup(31201)] = 98;
            reasonMap[PathAttribute.UpdateGroup(30909)] = 99;
            reasonMap[PathAttribute.UpdateGroup(31230)] = 100;
            reasonMap[PathAttribute.UpdateGroup(31311)] = 101;
            reasonMap[PathAttribute.UpdateGroup(31108)] = 102;
            reasonMap[PathAttribute.UpdateGroup(31121)] = 103;
            reasonMap[PathAttribute.UpdateGroup(31398)] = 104;
            reasonMap[PathAttribute.UpdateGroup(31328)] = 105;
            reasonMap[PathAttribute.UpdateGroup(32422)] = 106;
            reasonMap[PathAttribute.UpdateGroup(31029)] = 107;
            reasonMap[PathAttribute.UpdateGroup(31630)] = 108;
            // Another repeat of 31188, which overwrites the 97 set earlier with 109. This value is
            // itself replaced two statements later.
            reasonMap[PathAttribute.UpdateGroup(31188)] = 109;
            reasonMap[PathAttribute.UpdateGroup(32535)] = 110;
            reasonMap[PathAttribute.UpdateGroup(31188)] = 111;
            // This is the third 31188 call in a row of four statements, so 111 is replaced at once
            // by 112.
            reasonMap[PathAttribute.UpdateGroup(31188)] = 112;
            reasonMap[PathAttribute.UpdateGroup(30679)] = 113;
            reasonMap[PathAttribute.UpdateGroup(30178)] = 114;
            reasonMap[PathAttribute.UpdateGroup(30977)] = 115;
            reasonMap[PathAttribute.UpdateGroup(31255)] = 116;
            // A repeat of 31188 that replaces 112 with 117. Because an entry is overwritten in
            // place rather than removed and added again, its key keeps its original slot.
            reasonMap[PathAttribute.UpdateGroup(31188)] = 117;
            reasonMap[PathAttribute.UpdateGroup(31095)] = 118;
            reasonMap[PathAttribute.UpdateGroup(31563)] = 119;
            reasonMap[PathAttribute.UpdateGroup(31419)] = 120;
            reasonMap[PathAttribute.UpdateGroup(31783)] = 121;
            reasonMap[PathAttribute.UpdateGroup(32887)] = 122;
            reasonMap[PathAttribute.UpdateGroup(31056)] = 123;
            reasonMap[PathAttribute.UpdateGroup(31708)] = 124;
            // This is the last 31188 call, so 125 is the value that key keeps after the method
            // returns. Under the same assumption, positions 95, 97, 109, 111, 112 and 117 end up
            // with no key pointing at them.
            reasonMap[PathAttribute.UpdateGroup(31188)] = 125;
            reasonMap[PathAttribute.UpdateGroup(33000)] = 126;
            reasonMap[PathAttribute.UpdateGroup(32516)] = 127;
            reasonMap[PathAttribute.UpdateGroup(30838)] = 128;
            reasonMap[PathAttribute.UpdateGroup(30859)] = 129;
            reasonMap[PathAttribute.UpdateGroup(30868)] = 130;
            reasonMap[PathAttribute.UpdateGroup(30937)] = 131;
            reasonMap[PathAttribute.UpdateGroup(30902)] = 132;
            reasonMap[PathAttribute.UpdateGroup(31888)] = 133;
            reasonMap[PathAttribute.UpdateGroup(30922)] = 134;
            reasonMap[PathAttribute.UpdateGroup(31473)] = 135;
            reasonMap[PathAttribute.UpdateGroup(32064)] = 136;
            reasonMap[PathAttribute.UpdateGroup(31581)] = 137;
            reasonMap[PathAttribute.UpdateGroup(31002)] = 138;
            reasonMap[PathAttribute.UpdateGroup(31757)] = 139;
            // The second 30276 call, which replaces the 13 written near the top with 140. Among
            // the shown calls, 30276 and 31188 are the only arguments that repeat. If UpdateGroup
            // maps equal arguments to equal strings and distinct arguments to distinct strings,
            // the finished table holds 216 keys: 223 assignments minus 7 overwrites.
            reasonMap[PathAttribute.UpdateGroup(30276)] = 140;
            // Below this line every argument occurs only once in the method. Each of these keys
            // therefore keeps the position it is given here, unless UpdateGroup returns the same
            // string for two different arguments.
            reasonMap[PathAttribute.UpdateGroup(31981)] = 141;
            reasonMap[PathAttribute.UpdateGroup(31430)] = 142;
            reasonMap[PathAttribute.UpdateGroup(31907)] = 143;
            reasonMap[PathAttribute.UpdateGroup(31824)] = 144;
            reasonMap[PathAttribute.UpdateGroup(31958)] = 145;
            reasonMap[PathAttribute.UpdateGroup(32037)] = 146;
            reasonMap[PathAttribute.UpdateGroup(31387)] = 147;
            reasonMap[PathAttribute.UpdateGroup(31778)] = 148;
            reasonMap[PathAttribute.UpdateGroup(31169)] = 149;
            reasonMap[PathAttribute.UpdateGroup(31140)] = 150;
            reasonMap[PathAttribute.UpdateGroup(31499)] = 151;
            reasonMap[PathAttribute.UpdateGroup(31734)] = 152;
            reasonMap[PathAttribute.UpdateGroup(31635)] = 153;
            reasonMap[PathAttribute.UpdateGroup(31282)] = 154;
            reasonMap[PathAttribute.UpdateGroup(31854)] = 155;
            reasonMap[PathAttribute.UpdateGroup(31809)] = 156;
            reasonMap[PathAttribute.UpdateGroup(31931)] = 157;
            reasonMap[PathAttribute.UpdateGroup(31351)] = 158;
            reasonMap[PathAttribute.UpdateGroup(32138)] = 159;
            reasonMap[PathAttribute.UpdateGroup(32083)] = 160;
            reasonMap[PathAttribute.UpdateGroup(32096)] = 161;
            reasonMap[PathAttribute.UpdateGroup(32162)] = 162;
            reasonMap[PathAttribute.UpdateGroup(32119)] = 163;
            reasonMap[PathAttribute.UpdateGroup(32151)] = 164;
            reasonMap[PathAttribute.UpdateGroup(31576)] = 165;
            reasonMap[PathAttribute.UpdateGroup(32175)] = 166;
            reasonMap[PathAttribute.UpdateGroup(32247)] = 167;
            reasonMap[PathAttribute.UpdateGroup(32192)] = 168;
            reasonMap[PathAttribute.UpdateGroup(32205)] = 169;
            reasonMap[PathAttribute.UpdateGroup(32228)] = 170;
            reasonMap[PathAttribute.UpdateGroup(32315)] = 171;
            reasonMap[PathAttribute.UpdateGroup(32260)] = 172;
            reasonMap[PathAttribute.UpdateGroup(32273)] = 173;
            reasonMap[PathAttribute.UpdateGroup(32296)] = 174;
            reasonMap[PathAttribute.UpdateGroup(31802)] = 175;
            reasonMap[PathAttribute.UpdateGroup(32328)] = 176;
            reasonMap[PathAttribute.UpdateGroup(32396)] = 177;
            reasonMap[PathAttribute.UpdateGroup(32341)] = 178;
            reasonMap[PathAttribute.UpdateGroup(32354)] = 179;
            reasonMap[PathAttribute.UpdateGroup(32409)] = 180;
            reasonMap[PathAttribute.UpdateGroup(32377)] = 181;
            reasonMap[PathAttribute.UpdateGroup(32020)] = 182;
            reasonMap[PathAttribute.UpdateGroup(31617)] = 183;
            reasonMap[PathAttribute.UpdateGroup(32490)] = 184;
            reasonMap[PathAttribute.UpdateGroup(32435)] = 185;
            reasonMap[PathAttribute.UpdateGroup(32448)] = 186;
            reasonMap[PathAttribute.UpdateGroup(32471)] = 187;
            // In the middle of this tail, positions come in small runs whose arguments mostly
            // rise, broken by one lower argument such as 31617 or 31660. Their values are still
            // strictly sequential by statement.
            reasonMap[PathAttribute.UpdateGroup(32503)] = 188;
            reasonMap[PathAttribute.UpdateGroup(31843)] = 189;
            reasonMap[PathAttribute.UpdateGroup(31713)] = 190;
            reasonMap[PathAttribute.UpdateGroup(32603)] = 191;
            reasonMap[PathAttribute.UpdateGroup(32548)] = 192;
            reasonMap[PathAttribute.UpdateGroup(32561)] = 193;
            reasonMap[PathAttribute.UpdateGroup(32627)] = 194;
            reasonMap[PathAttribute.UpdateGroup(32584)] = 195;
            reasonMap[PathAttribute.UpdateGroup(32616)] = 196;
            reasonMap[PathAttribute.UpdateGroup(31660)] = 197;
            reasonMap[PathAttribute.UpdateGroup(32640)] = 198;
            reasonMap[PathAttribute.UpdateGroup(32712)] = 199;
            reasonMap[PathAttribute.UpdateGroup(32657)] = 200;
            reasonMap[PathAttribute.UpdateGroup(32670)] = 201;
            reasonMap[PathAttribute.UpdateGroup(32693)] = 202;
            reasonMap[PathAttribute.UpdateGroup(32780)] = 203;
            reasonMap[PathAttribute.UpdateGroup(32725)] = 204;
            reasonMap[PathAttribute.UpdateGroup(32738)] = 205;
            reasonMap[PathAttribute.UpdateGroup(32761)] = 206;
            reasonMap[PathAttribute.UpdateGroup(32013)] = 207;
            reasonMap[PathAttribute.UpdateGroup(32793)] = 208;
            reasonMap[PathAttribute.UpdateGroup(32861)] = 209;
            // Position 207 goes to argument 32013, which is close to but not the same as 32020 at
            // position 182. The two calls create separate entries unless UpdateGroup returns the
            // same string for both.
            reasonMap[PathAttribute.UpdateGroup(32806)] = 210;
            reasonMap[PathAttribute.UpdateGroup(32819)] = 211;
            reasonMap[PathAttribute.UpdateGroup(32874)] = 212;
            reasonMap[PathAttribute.UpdateGroup(32842)] = 213;
            reasonMap[PathAttribute.UpdateGroup(31875)] = 214;
            reasonMap[PathAttribute.UpdateGroup(31695)] = 215;
            reasonMap[PathAttribute.UpdateGroup(32955)] = 216;
            reasonMap[PathAttribute.UpdateGroup(32900)] = 217;
            reasonMap[PathAttribute.UpdateGroup(32913)] = 218;
            reasonMap[PathAttribute.UpdateGroup(32936)] = 219;
            reasonMap[PathAttribute.UpdateGroup(32968)] = 220;
            reasonMap[PathAttribute.UpdateGroup(31920)] = 221;
            // The final assignment sets the largest value, 222. A key added after this line
            // without renumbering would take 223.
            reasonMap[PathAttribute.UpdateGroup(32981)] = 222;
        }
    }
}
