/*
 * Builds a static lookup table that maps strings to fixed integer positions. OrderRegistry
 * replaces the shared messagePosition dictionary with a new one. It then fills the table with one
 * assignment per position from 0 to 222. Each key is the string that
 * ProjectEventArgs.ConnectActivity returns for an integer argument. The assignments use the
 * indexer, so a key produced more than once keeps the value from its last line and raises no
 * error. Because the field is static, any code that reads messagePosition sees whatever the latest
 * call to OrderRegistry left there.
 */
namespace MivaFen.Render.Win
{
    using System.Collections.Generic;

    internal partial class ActionService : TreeNodeContext
    {
        /// <summary>
        /// Takes no input and returns nothing. Its only effect is to build a new messagePosition
        /// table, which every ActionService instance shares because the field is static. Each call
        /// builds the table from scratch and does not add to the old contents. Two calls give the
        /// same table only if ConnectActivity returns the same strings for the same arguments each
        /// time.
        /// </summary>
        private static void OrderRegistry()
        {
            // Assigning a fresh dictionary, rather than clearing the existing one, means any
            // reference to the old dictionary held elsewhere keeps its old entries. The default
            // string comparer is ordinal and case-sensitive, so keys that differ only in letter
            // case are stored as separate entries.
            messagePosition = new Dictionary<string, int>();

            // Each line pairs one ConnectActivity result with the number written on its right.
            // That number is a literal and is not computed from the line's place in the method.
            // Moving a line therefore does not change its value, unless the same key appears on
            // more than one line. If ConnectActivity ever returned null, the indexer would throw
            // ArgumentNullException and leave the table only partly filled.
            messagePosition[ProjectEventArgs.ConnectActivity(30069)] = 0;
            messagePosition[ProjectEventArgs.ConnectActivity(30080)] = 1;
            messagePosition[ProjectEventArgs.ConnectActivity(30093)] = 2;
            messagePosition[ProjectEventArgs.ConnectActivity(30110)] = 3;
            messagePosition[ProjectEventArgs.ConnectActivity(30131)] = 4;
            messagePosition[ProjectEventArgs.ConnectActivity(30144)] = 5;
            messagePosition[ProjectEventArgs.ConnectActivity(30159)] = 6;
            // The argument 30954 does not follow the rising run of its neighbours. The value 7
            // still comes only from the literal, so a lookup depends on the string ConnectActivity
            // returns for 30954, not on where that argument falls in numeric order.
            messagePosition[ProjectEventArgs.ConnectActivity(30954)] = 7;
            messagePosition[ProjectEventArgs.ConnectActivity(30199)] = 8;
            messagePosition[ProjectEventArgs.ConnectActivity(30218)] = 9;
            messagePosition[ProjectEventArgs.ConnectActivity(30239)] = 10;
            messagePosition[ProjectEventArgs.ConnectActivity(30256)] = 11;
            messagePosition[ProjectEventArgs.ConnectActivity(30265)] = 12;
            // ConnectActivity(30276) is set to 13 here, and the same argument is set to 140
            // further down. If both calls return the same string, the later line wins, so a lookup
            // of that key gives 140, not 13.
            messagePosition[ProjectEventArgs.ConnectActivity(30276)] = 13;
            messagePosition[ProjectEventArgs.ConnectActivity(30289)] = 14;
            messagePosition[ProjectEventArgs.ConnectActivity(30302)] = 15;
            messagePosition[ProjectEventArgs.ConnectActivity(30313)] = 16;
            messagePosition[ProjectEventArgs.ConnectActivity(30322)] = 17;
            messagePosition[ProjectEventArgs.ConnectActivity(30329)] = 18;
            messagePosition[ProjectEventArgs.ConnectActivity(30336)] = 19;
            messagePosition[ProjectEventArgs.ConnectActivity(30347)] = 20;
            messagePosition[ProjectEventArgs.ConnectActivity(30356)] = 21;
            messagePosition[ProjectEventArgs.ConnectActivity(30365)] = 22;
            messagePosition[ProjectEventArgs.ConnectActivity(30372)] = 23;
            messagePosition[ProjectEventArgs.ConnectActivity(30383)] = 24;
            messagePosition[ProjectEventArgs.ConnectActivity(30394)] = 25;
            messagePosition[ProjectEventArgs.ConnectActivity(30403)] = 26;
            messagePosition[ProjectEventArgs.ConnectActivity(30414)] = 27;
            messagePosition[ProjectEventArgs.ConnectActivity(30433)] = 28;
            messagePosition[ProjectEventArgs.ConnectActivity(30442)] = 29;
            messagePosition[ProjectEventArgs.ConnectActivity(30453)] = 30;
            messagePosition[ProjectEventArgs.ConnectActivity(30468)] = 31;
            messagePosition[ProjectEventArgs.ConnectActivity(30485)] = 32;
            // From this line to position 59, the arguments rise in steps of 3 while the values
            // rise by 1. Only in runs like this do the positions follow argument order.
            messagePosition[ProjectEventArgs.ConnectActivity(30490)] = 33;
            messagePosition[ProjectEventArgs.ConnectActivity(30493)] = 34;
            messagePosition[ProjectEventArgs.ConnectActivity(30496)] = 35;
            messagePosition[ProjectEventArgs.ConnectActivity(30499)] = 36;
            messagePosition[ProjectEventArgs.ConnectActivity(30502)] = 37;
            messagePosition[ProjectEventArgs.ConnectActivity(30505)] = 38;
            messagePosition[ProjectEventArgs.ConnectActivity(30508)] = 39;
            messagePosition[ProjectEventArgs.ConnectActivity(30511)] = 40;
            messagePosition[ProjectEventArgs.ConnectActivity(30514)] = 41;
            messagePosition[ProjectEventArgs.ConnectActivity(30517)] = 42;
            messagePosition[ProjectEventArgs.ConnectActivity(30520)] = 43;
            messagePosition[ProjectEventArgs.ConnectActivity(30523)] = 44;
            messagePosition[ProjectEventArgs.ConnectActivity(30526)] = 45;
            messagePosition[ProjectEventArgs.ConnectActivity(30529)] = 46;
            messagePosition[ProjectEventArgs.ConnectActivity(30532)] = 47;
            messagePosition[ProjectEventArgs.ConnectActivity(30535)] = 48;
            messagePosition[ProjectEventArgs.ConnectActivity(30538)] = 49;
            messagePosition[ProjectEventArgs.ConnectActivity(30541)] = 50;
            messagePosition[ProjectEventArgs.ConnectActivity(30544)] = 51;
            messagePosition[ProjectEventArgs.ConnectActivity(30547)] = 52;
            messagePosition[ProjectEventArgs.ConnectActivity(30550)] = 53;
            messagePosition[ProjectEventArgs.ConnectActivity(30553)] = 54;
            messagePosition[ProjectEventArgs.ConnectActivity(30556)] = 55;
            messagePosition[ProjectEventArgs.ConnectActivity(30559)] = 56;
            messagePosition[ProjectEventArgs.ConnectActivity(30562)] = 57;
            messagePosition[ProjectEventArgs.ConnectActivity(30565)] = 58;
            messagePosition[ProjectEventArgs.ConnectActivity(30568)] = 59;
            messagePosition[ProjectEventArgs.ConnectActivity(30591)] = 60;
            messagePosition[ProjectEventArgs.ConnectActivity(30610)] = 61;
            messagePosition[ProjectEventArgs.ConnectActivity(30635)] = 62;
            messagePosition[ProjectEventArgs.ConnectActivity(30658)] = 63;
            messagePosition[ProjectEventArgs.ConnectActivity(31376)] = 64;
            messagePosition[ProjectEventArgs.ConnectActivity(30698)] = 65;
            messagePosition[ProjectEventArgs.ConnectActivity(30701)] = 66;
            messagePosition[ProjectEventArgs.ConnectActivity(30704)] = 67;
            // The arguments 31376, 28812 and 29210 on this and nearby lines fall outside the
            // surrounding sequence. Their positions 64, 68 and 71 come from the literals alone,
            // like every other entry.
            messagePosition[ProjectEventArgs.ConnectActivity(28812)] = 68;
            messagePosition[ProjectEventArgs.ConnectActivity(30707)] = 69;
            messagePosition[ProjectEventArgs.ConnectActivity(30710)] = 70;
            messagePosition[ProjectEventArgs.ConnectActivity(29210)] = 71;
            messagePosition[ProjectEventArgs.ConnectActivity(30713)] = 72;
            messagePosition[ProjectEventArgs.ConnectActivity(30716)] = 73;
            messagePosition[ProjectEventArgs.ConnectActivity(30719)] = 74;
            messagePosition[ProjectEventArgs.ConnectActivity(30722)] = 75;
            messagePosition[ProjectEventArgs.ConnectActivity(30725)] = 76;
            messagePosition[ProjectEventArgs.ConnectActivity(30728)] = 77;
            messagePosition[ProjectEventArgs.ConnectActivity(30731)] = 78;
            messagePosition[ProjectEventArgs.ConnectActivity(30734)] = 79;
            messagePosition[ProjectEventArgs.ConnectActivity(30737)] = 80;
            messagePosition[ProjectEventArgs.ConnectActivity(30740)] = 81;
            messagePosition[ProjectEventArgs.ConnectActivity(30743)] = 82;
            messagePosition[ProjectEventArgs.ConnectActivity(30746)] = 83;
            messagePosition[ProjectEventArgs.ConnectActivity(30749)] = 84;
            messagePosition[ProjectEventArgs.ConnectActivity(30752)] = 85;
            messagePosition[ProjectEventArgs.ConnectActivity(30755)] = 86;
            messagePosition[ProjectEventArgs.ConnectActivity(30758)] = 87;
            messagePosition[ProjectEventArgs.ConnectActivity(30761)] = 88;
            messagePosition[ProjectEventArgs.ConnectActivity(30764)] = 89;
            messagePosition[ProjectEventArgs.ConnectActivity(30767)] = 90;
            messagePosition[ProjectEventArgs.ConnectActivity(30770)] = 91;
            messagePosition[ProjectEventArgs.ConnectActivity(30789)] = 92;
            messagePosition[ProjectEventArgs.ConnectActivity(30796)] = 93;
            messagePosition[ProjectEventArgs.ConnectActivity(30817)] = 94;
            // This is the first of seven lines that use argument 31188, at positions 95, 97, 109,
            // 111, 112, 117 and 125. Each assignment overwrites the previous value for that key.
            // Traced in order, the key holds 95 after this line, 97 after the next use, and so on
            // until it ends at 125. Only the last of these lines decides the value that survives.
            messagePosition[ProjectEventArgs.ConnectActivity(31188)] = 95;
            messagePosition[ProjectEventArgs.ConnectActivity(37162)] = 96;
            // This is the second use of 31188 and replaces the 95 set two lines earlier with 97.
            // Position 96 sits between the two uses and is held by a different argument, so it is
            // unaffected.
            messagePosition[ProjectEventArgs.ConnectActivity(31188)] = 97;
            messagePosition[ProjectEventArgs.ConnectActivity(31201)] = 98;
            messagePosition[ProjectEventArgs.ConnectActivity(30909)] = 99;
            messagePosition[ProjectEventArgs.ConnectActivity(31230)] = 100;
            messagePosition[ProjectEventArgs.ConnectActivity(31311)] = 101;
            messagePosition[ProjectEventArgs.ConnectActivity(31108)] = 102;
            messagePosition[ProjectEventArgs.ConnectActivity(31121)] = 103;
            messagePosition[ProjectEventArgs.ConnectActivity(31398)] = 104;
            messagePosition[ProjectEventArgs.ConnectActivity(31328)] = 105;
            messagePosition[ProjectEventArgs.ConnectActivity(32422)] = 106;
            messagePosition[ProjectEventArgs.ConnectActivity(31029)] = 107;
            messagePosition[ProjectEventArgs.ConnectActivity(31630)] = 108;
            // This and the two uses of 31188 shortly below move that key's value to 109, then 111,
            // then 112, within four lines. The value of 110 on the line between them belongs to
            // another key.
            messagePosition[ProjectEventArgs.ConnectActivity(31188)] = 109;
            messagePosition[ProjectEventArgs.ConnectActivity(32535)] = 110;
            messagePosition[ProjectEventArgs.ConnectActivity(31188)] = 111;
            messagePosition[ProjectEventArgs.ConnectActivity(31188)] = 112;
            messagePosition[ProjectEventArgs.ConnectActivity(30679)] = 113;
            messagePosition[ProjectEventArgs.ConnectActivity(30178)] = 114;
            messagePosition[ProjectEventArgs.ConnectActivity(30977)] = 115;
            messagePosition[ProjectEventArgs.ConnectActivity(31255)] = 116;
            // Another use of 31188, which moves its value from 112 to 117. One later line still
            // overwrites it.
            messagePosition[ProjectEventArgs.ConnectActivity(31188)] = 117;
            messagePosition[ProjectEventArgs.ConnectActivity(31095)] = 118;
            messagePosition[ProjectEventArgs.ConnectActivity(31563)] = 119;
            messagePosition[ProjectEventArgs.ConnectActivity(31419)] = 120;
            messagePosition[ProjectEventArgs.ConnectActivity(31783)] = 121;
            messagePosition[ProjectEventArgs.ConnectActivity(32887)] = 122;
            messagePosition[ProjectEventArgs.ConnectActivity(31056)] = 123;
            messagePosition[ProjectEventArgs.ConnectActivity(31708)] = 124;
            // This is the last assignment for 31188, so 125 is the value that key keeps. The
            // dictionary stores each distinct key once, so its 223 lines leave at most 216
            // entries: 31188 accounts for six repeats and 30276 for one. The figure is lower if
            // different arguments yield equal strings.
            messagePosition[ProjectEventArgs.ConnectActivity(31188)] = 125;
            messagePosition[ProjectEventArgs.ConnectActivity(33000)] = 126;
            messagePosition[ProjectEventArgs.ConnectActivity(32516)] = 127;
            // From about here on, the arguments no longer rise with the values. The values still
            // go up by one per line, so a key's position is set by its line's literal and not by
            // its argument.
            messagePosition[ProjectEventArgs.ConnectActivity(30838)] = 128;
            messagePosition[ProjectEventArgs.ConnectActivity(30859)] = 129;
            messagePosition[ProjectEventArgs.ConnectActivity(30868)] = 130;
            messagePosition[ProjectEventArgs.ConnectActivity(30937)] = 131;
            messagePosition[ProjectEventArgs.ConnectActivity(30902)] = 132;
            messagePosition[ProjectEventArgs.ConnectActivity(31888)] = 133;
            messagePosition[ProjectEventArgs.ConnectActivity(30922)] = 134;
            messagePosition[ProjectEventArgs.ConnectActivity(31473)] = 135;
            messagePosition[ProjectEventArgs.ConnectActivity(32064)] = 136;
            messagePosition[ProjectEventArgs.ConnectActivity(31581)] = 137;
            messagePosition[ProjectEventArgs.ConnectActivity(31002)] = 138;
            messagePosition[ProjectEventArgs.ConnectActivity(31757)] = 139;
            // This is the second assignment for ConnectActivity(30276). Given the same string as
            // the earlier call, it replaces 13 with 140, and no other line sets 13, so no key
            // holds 13 when the method returns.
            messagePosition[ProjectEventArgs.ConnectActivity(30276)] = 140;
            messagePosition[ProjectEventArgs.ConnectActivity(31981)] = 141;
            messagePosition[ProjectEventArgs.ConnectActivity(31430)] = 142;
            messagePosition[ProjectEventArgs.ConnectActivity(31907)] = 143;
            messagePosition[ProjectEventArgs.ConnectActivity(31824)] = 144;
            messagePosition[ProjectEventArgs.ConnectActivity(31958)] = 145;
            messagePosition[ProjectEventArgs.ConnectActivity(32037)] = 146;
            messagePosition[ProjectEventArgs.ConnectActivity(31387)] = 147;
            messagePosition[ProjectEventArgs.ConnectActivity(31778)] = 148;
            messagePosition[ProjectEventArgs.ConnectActivity(31169)] = 149;
            messagePosition[ProjectEventArgs.ConnectActivity(31140)] = 150;
            messagePosition[ProjectEventArgs.ConnectActivity(31499)] = 151;
            messagePosition[ProjectEventArgs.ConnectActivity(31734)] = 152;
            messagePosition[ProjectEventArgs.ConnectActivity(31635)] = 153;
            messagePosition[ProjectEventArgs.ConnectActivity(31282)] = 154;
            messagePosition[ProjectEventArgs.ConnectActivity(31854)] = 155;
            messagePosition[ProjectEventArgs.ConnectActivity(31809)] = 156;
            messagePosition[ProjectEventArgs.ConnectActivity(31931)] = 157;
            messagePosition[ProjectEventArgs.ConnectActivity(31351)] = 158;
            messagePosition[ProjectEventArgs.ConnectActivity(32138)] = 159;
            messagePosition[ProjectEventArgs.ConnectActivity(32083)] = 160;
            messagePosition[ProjectEventArgs.ConnectActivity(32096)] = 161;
            messagePosition[ProjectEventArgs.ConnectActivity(32162)] = 162;
            messagePosition[ProjectEventArgs.ConnectActivity(32119)] = 163;
            messagePosition[ProjectEventArgs.ConnectActivity(32151)] = 164;
            // Nearby positions come from arguments that jump up and down, such as 32396, 32341 and
            // 32354. Inserting an entry here means giving it an unused literal. Reusing a value
            // already in the table would leave two keys that return the same position.
            messagePosition[ProjectEventArgs.ConnectActivity(31576)] = 165;
            messagePosition[ProjectEventArgs.ConnectActivity(32175)] = 166;
            messagePosition[ProjectEventArgs.ConnectActivity(32247)] = 167;
            messagePosition[ProjectEventArgs.ConnectActivity(32192)] = 168;
            messagePosition[ProjectEventArgs.ConnectActivity(32205)] = 169;
            messagePosition[ProjectEventArgs.ConnectActivity(32228)] = 170;
            messagePosition[ProjectEventArgs.ConnectActivity(32315)] = 171;
            messagePosition[ProjectEventArgs.ConnectActivity(32260)] = 172;
            messagePosition[ProjectEventArgs.ConnectActivity(32273)] = 173;
            messagePosition[ProjectEventArgs.ConnectActivity(32296)] = 174;
            messagePosition[ProjectEventArgs.ConnectActivity(31802)] = 175;
            messagePosition[ProjectEventArgs.ConnectActivity(32328)] = 176;
            messagePosition[ProjectEventArgs.ConnectActivity(32396)] = 177;
            messagePosition[ProjectEventArgs.ConnectActivity(32341)] = 178;
            messagePosition[ProjectEventArgs.ConnectActivity(32354)] = 179;
            messagePosition[ProjectEventArgs.ConnectActivity(32409)] = 180;
            messagePosition[ProjectEventArgs.ConnectActivity(32377)] = 181;
            messagePosition[ProjectEventArgs.ConnectActivity(32020)] = 182;
            messagePosition[ProjectEventArgs.ConnectActivity(31617)] = 183;
            messagePosition[ProjectEventArgs.ConnectActivity(32490)] = 184;
            messagePosition[ProjectEventArgs.ConnectActivity(32435)] = 185;
            messagePosition[ProjectEventArgs.ConnectActivity(32448)] = 186;
            messagePosition[ProjectEventArgs.ConnectActivity(32471)] = 187;
            messagePosition[ProjectEventArgs.ConnectActivity(32503)] = 188;
            messagePosition[ProjectEventArgs.ConnectActivity(31843)] = 189;
            messagePosition[ProjectEventArgs.ConnectActivity(31713)] = 190;
            // Values still climb by exactly one per line in this block. A new entry can be placed
            // anywhere without shifting existing positions, because no value depends on a counter.
            messagePosition[ProjectEventArgs.ConnectActivity(32603)] = 191;
            messagePosition[ProjectEventArgs.ConnectActivity(32548)] = 192;
            messagePosition[ProjectEventArgs.ConnectActivity(32561)] = 193;
            messagePosition[ProjectEventArgs.ConnectActivity(32627)] = 194;
            messagePosition[ProjectEventArgs.ConnectActivity(32584)] = 195;
            messagePosition[ProjectEventArgs.ConnectActivity(32616)] = 196;
            messagePosition[ProjectEventArgs.ConnectActivity(31660)] = 197;
            messagePosition[ProjectEventArgs.ConnectActivity(32640)] = 198;
            messagePosition[ProjectEventArgs.ConnectActivity(32712)] = 199;
            messagePosition[ProjectEventArgs.ConnectActivity(32657)] = 200;
            messagePosition[ProjectEventArgs.ConnectActivity(32670)] = 201;
            messagePosition[ProjectEventArgs.ConnectActivity(32693)] = 202;
            messagePosition[ProjectEventArgs.ConnectActivity(32780)] = 203;
            messagePosition[ProjectEventArgs.ConnectActivity(32725)] = 204;
            messagePosition[ProjectEventArgs.ConnectActivity(32738)] = 205;
            messagePosition[ProjectEventArgs.ConnectActivity(32761)] = 206;
            // The argument 32013 is close to the 32020 used at position 182, but the two arguments
            // differ, so each produces its own key. The two would collide only if ConnectActivity
            // returned equal strings for them.
            messagePosition[ProjectEventArgs.ConnectActivity(32013)] = 207;
            messagePosition[ProjectEventArgs.ConnectActivity(32793)] = 208;
            messagePosition[ProjectEventArgs.ConnectActivity(32861)] = 209;
            messagePosition[ProjectEventArgs.ConnectActivity(32806)] = 210;
            messagePosition[ProjectEventArgs.ConnectActivity(32819)] = 211;
            messagePosition[ProjectEventArgs.ConnectActivity(32874)] = 212;
            messagePosition[ProjectEventArgs.ConnectActivity(32842)] = 213;
            messagePosition[ProjectEventArgs.ConnectActivity(31875)] = 214;
            messagePosition[ProjectEventArgs.ConnectActivity(31695)] = 215;
            messagePosition[ProjectEventArgs.ConnectActivity(32955)] = 216;
            messagePosition[ProjectEventArgs.ConnectActivity(32900)] = 217;
            messagePosition[ProjectEventArgs.ConnectActivity(32913)] = 218;
            messagePosition[ProjectEventArgs.ConnectActivity(32936)] = 219;
            messagePosition[ProjectEventArgs.ConnectActivity(32968)] = 220;
            messagePosition[ProjectEventArgs.ConnectActivity(31920)] = 221;
            // The final entry, value 222, is the highest position assigned. With 0 at the top, it
            // bounds the values any lookup can return after this method runs. Some numbers in that
            // range, such as 13, 95 and 97, are no longer held by any key when the same strings
            // repeat.
            messagePosition[ProjectEventArgs.ConnectActivity(32981)] = 222;
        }
    }
}
