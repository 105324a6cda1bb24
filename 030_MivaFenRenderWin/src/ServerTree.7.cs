/*
 * Fills a shared string-to-integer lookup table for ServerTree, pairing each string that
 * ViewResolver.JoinLine returns for a fixed numeric argument with a literal index from 0 to 222.
 * PrintDockingPane returns nothing; it stores its result in the static parentPath field, where
 * other code in the class can read it once this method has run. A lookup made before the first
 * call sees whatever parentPath held before, which may be null. Each call rebuilds the table from
 * scratch, so its contents afterwards depend only on these statements and on the strings JoinLine
 * produces.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Drawing.Drawing2D;
using MivaFen.Functions;
using MivaFen.GraphicsModel;

namespace MivaFen.Render.Win
{
    internal partial class ServerTree : DeviceResolver
    {
        /// <summary>
        /// The method is static and writes a static field, so every ServerTree instance shares one
        /// table. A second call replaces the dictionary object rather than adding to it, and any
        /// reference to the old dictionary taken earlier still points at the previous contents.
        /// </summary>
        private static void PrintDockingPane()
        {
            // The new Dictionary uses the default string comparer, so keys match only by exact,
            // case-sensitive ordinal comparison. Creating it before any assignment means no entry
            // from an earlier call survives into this one.
            parentPath = new Dictionary<string, int>();

            // Entries are written through the indexer rather than Add. When a key is already
            // present, the indexer overwrites its value instead of throwing ArgumentException.
            // Values are assigned in statement order from 0 upward, so the table holds 223 entries
            // only if every JoinLine result is distinct.
            parentPath[ViewResolver.JoinLine(30069)] = 0;
            parentPath[ViewResolver.JoinLine(30080)] = 1;
            parentPath[ViewResolver.JoinLine(30093)] = 2;
            parentPath[ViewResolver.JoinLine(30110)] = 3;
            parentPath[ViewResolver.JoinLine(30131)] = 4;
            parentPath[ViewResolver.JoinLine(30144)] = 5;
            parentPath[ViewResolver.JoinLine(30159)] = 6;
            // In this first run the arguments mostly rise with the index, but index 7 takes 30954,
            // far above its neighbours 30159 and 30199. An index therefore cannot be worked out by
            // sorting the arguments; it comes only from the literal on its own line.
            parentPath[ViewResolver.JoinLine(30954)] = 7;
            parentPath[ViewResolver.JoinLine(30199)] = 8;
            parentPath[ViewResolver.JoinLine(30218)] = 9;
            parentPath[ViewResolver.JoinLine(30239)] = 10;
            parentPath[ViewResolver.JoinLine(30256)] = 11;
            parentPath[ViewResolver.JoinLine(30265)] = 12;
            parentPath[ViewResolver.JoinLine(30276)] = 13;
            parentPath[ViewResolver.JoinLine(30289)] = 14;
            parentPath[ViewResolver.JoinLine(30302)] = 15;
            parentPath[ViewResolver.JoinLine(30313)] = 16;
            parentPath[ViewResolver.JoinLine(30322)] = 17;
            parentPath[ViewResolver.JoinLine(30329)] = 18;
            parentPath[ViewResolver.JoinLine(30336)] = 19;
            parentPath[ViewResolver.JoinLine(30347)] = 20;
            parentPath[ViewResolver.JoinLine(30356)] = 21;
            parentPath[ViewResolver.JoinLine(30365)] = 22;
            parentPath[ViewResolver.JoinLine(30372)] = 23;
            parentPath[ViewResolver.JoinLine(30383)] = 24;
            parentPath[ViewResolver.JoinLine(30394)] = 25;
            parentPath[ViewResolver.JoinLine(30403)] = 26;
            parentPath[ViewResolver.JoinLine(30414)] = 27;
            parentPath[ViewResolver.JoinLine(30433)] = 28;
            parentPath[ViewResolver.JoinLine(30442)] = 29;
            parentPath[ViewResolver.JoinLine(30453)] = 30;
            parentPath[ViewResolver.JoinLine(30468)] = 31;
            parentPath[ViewResolver.JoinLine(30485)] = 32;
            // From index 33 to 59 the arguments step by exactly 3, for example 30490, 30493 and
            // 30496 for indices 33, 34 and 35. The pattern breaks at index 60, whose argument is
            // 30591.
            parentPath[ViewResolver.JoinLine(30490)] = 33;
            parentPath[ViewResolver.JoinLine(30493)] = 34;
            parentPath[ViewResolver.JoinLine(30496)] = 35;
            parentPath[ViewResolver.JoinLine(30499)] = 36;
            parentPath[ViewResolver.JoinLine(30502)] = 37;
            parentPath[ViewResolver.JoinLine(30505)] = 38;
            parentPath[ViewResolver.JoinLine(30508)] = 39;
            parentPath[ViewResolver.JoinLine(30511)] = 40;
            parentPath[ViewResolver.JoinLine(30514)] = 41;
            parentPath[ViewResolver.JoinLine(30517)] = 42;
            parentPath[ViewResolver.JoinLine(30520)] = 43;
            parentPath[ViewResolver.JoinLine(30523)] = 44;
            parentPath[ViewResolver.JoinLine(30526)] = 45;
            parentPath[ViewResolver.JoinLine(30529)] = 46;
            parentPath[ViewResolver.JoinLine(30532)] = 47;
            parentPath[ViewResolver.JoinLine(30535)] = 48;
            parentPath[ViewResolver.JoinLine(30538)] = 49;
            parentPath[ViewResolver.JoinLine(30541)] = 50;
            parentPath[ViewResolver.JoinLine(30544)] = 51;
            parentPath[ViewResolver.JoinLine(30547)] = 52;
            parentPath[ViewResolver.JoinLine(30550)] = 53;
            parentPath[ViewResolver.JoinLine(30553)] = 54;
            parentPath[ViewResolver.JoinLine(30556)] = 55;
            parentPath[ViewResolver.JoinLine(30559)] = 56;
            parentPath[ViewResolver.JoinLine(30562)] = 57;
            parentPath[ViewResolver.JoinLine(30565)] = 58;
            parentPath[ViewResolver.JoinLine(30568)] = 59;
            parentPath[ViewResolver.JoinLine(30591)] = 60;
            parentPath[ViewResolver.JoinLine(30610)] = 61;
            parentPath[ViewResolver.JoinLine(30635)] = 62;
            parentPath[ViewResolver.JoinLine(30658)] = 63;
            // Index 64 takes 31376, which sits between arguments in the 30600s. As elsewhere, the
            // position in this list, not the size of the argument, decides the value.
            parentPath[ViewResolver.JoinLine(31376)] = 64;
            parentPath[ViewResolver.JoinLine(30698)] = 65;
            parentPath[ViewResolver.JoinLine(30701)] = 66;
            parentPath[ViewResolver.JoinLine(30704)] = 67;
            // Indices 68 and 71 interrupt a step-3 run with 28812 and 29210, and the run picks up
            // again on either side (30704, 30707, 30710, 30713). Because every index is a literal,
            // adding or removing one line here does not renumber its neighbours.
            parentPath[ViewResolver.JoinLine(28812)] = 68;
            parentPath[ViewResolver.JoinLine(30707)] = 69;
            parentPath[ViewResolver.JoinLine(30710)] = 70;
            parentPath[ViewResolver.JoinLine(29210)] = 71;
            parentPath[ViewResolver.JoinLine(30713)] = 72;
            parentPath[ViewResolver.JoinLine(30716)] = 73;
            parentPath[ViewResolver.JoinLine(30719)] = 74;
            parentPath[ViewResolver.JoinLine(30722)] = 75;
            parentPath[ViewResolver.JoinLine(30725)] = 76;
            parentPath[ViewResolver.JoinLine(30728)] = 77;
            parentPath[ViewResolver.JoinLine(30731)] = 78;
            parentPath[ViewResolver.JoinLine(30734)] = 79;
            parentPath[ViewResolver.JoinLine(30737)] = 80;
            parentPath[ViewResolver.JoinLine(30740)] = 81;
            parentPath[ViewResolver.JoinLine(30743)] = 82;
            parentPath[ViewResolver.JoinLine(30746)] = 83;
            parentPath[ViewResolver.JoinLine(30749)] = 84;
            parentPath[ViewResolver.JoinLine(30752)] = 85;
            parentPath[ViewResolver.JoinLine(30755)] = 86;
            parentPath[ViewResolver.JoinLine(30758)] = 87;
            parentPath[ViewResolver.JoinLine(30761)] = 88;
            parentPath[ViewResolver.JoinLine(30764)] = 89;
            parentPath[ViewResolver.JoinLine(30767)] = 90;
            parentPath[ViewResolver.JoinLine(30770)] = 91;
            parentPath[ViewResolver.JoinLine(30789)] = 92;
            parentPath[ViewResolver.JoinLine(30796)] = 93;
            parentPath[ViewResolver.JoinLine(30817)] = 94;
            // JoinLine(31188) first appears here with 95 and recurs for 97, 109, 111, 112, 117 and
            // 125. If JoinLine returns the same string for the same argument, each later line
            // overwrites the one before. That key then ends at 125, and at most 217 distinct
            // entries remain.
            parentPath[ViewResolver.JoinLine(31188)] = 95;
            parentPath[ViewResolver.JoinLine(37162)] = 96;
            // Traced for argument 31188: after the line above, the key maps to 95. This line
            // changes it to 97. The lines for 109, 111, 112 and 117 replace it in turn, and the
            // line for 125 sets the value that stays.
            parentPath[ViewResolver.JoinLine(31188)] = 97;
            parentPath[ViewResolver.JoinLine(31201)] = 98;
            parentPath[ViewResolver.JoinLine(30909)] = 99;
            parentPath[ViewResolver.JoinLine(31230)] = 100;
            parentPath[ViewResolver.JoinLine(31311)] = 101;
            parentPath[ViewResolver.JoinLine(31108)] = 102;
            parentPath[ViewResolver.JoinLine(31121)] = 103;
            parentPath[ViewResolver.JoinLine(31398)] = 104;
            parentPath[ViewResolver.JoinLine(31328)] = 105;
            parentPath[ViewResolver.JoinLine(32422)] = 106;
            parentPath[ViewResolver.JoinLine(31029)] = 107;
            parentPath[ViewResolver.JoinLine(31630)] = 108;
            parentPath[ViewResolver.JoinLine(31188)] = 109;
            parentPath[ViewResolver.JoinLine(32535)] = 110;
            parentPath[ViewResolver.JoinLine(31188)] = 111;
            parentPath[ViewResolver.JoinLine(31188)] = 112;
            parentPath[ViewResolver.JoinLine(30679)] = 113;
            // Argument 30178 lies between the arguments for indices 6 and 8 but is given 114 here.
            // Only the order of these statements sets the value, so moving a line moves its index.
            parentPath[ViewResolver.JoinLine(30178)] = 114;
            parentPath[ViewResolver.JoinLine(30977)] = 115;
            parentPath[ViewResolver.JoinLine(31255)] = 116;
            parentPath[ViewResolver.JoinLine(31188)] = 117;
            parentPath[ViewResolver.JoinLine(31095)] = 118;
            parentPath[ViewResolver.JoinLine(31563)] = 119;
            parentPath[ViewResolver.JoinLine(31419)] = 120;
            parentPath[ViewResolver.JoinLine(31783)] = 121;
            parentPath[ViewResolver.JoinLine(32887)] = 122;
            parentPath[ViewResolver.JoinLine(31056)] = 123;
            parentPath[ViewResolver.JoinLine(31708)] = 124;
            // This is the last of the seven writes for argument 31188. Moving this line above
            // another 31188 line would change the index that key finally resolves to.
            parentPath[ViewResolver.JoinLine(31188)] = 125;
            parentPath[ViewResolver.JoinLine(33000)] = 126;
            parentPath[ViewResolver.JoinLine(32516)] = 127;
            // From index 128 to the end the arguments follow no ascending order. To find the index
            // for a given argument, search for that argument's line rather than counting
            // positions.
            parentPath[ViewResolver.JoinLine(30838)] = 128;
            parentPath[ViewResolver.JoinLine(30859)] = 129;
            parentPath[ViewResolver.JoinLine(30868)] = 130;
            parentPath[ViewResolver.JoinLine(30937)] = 131;
            parentPath[ViewResolver.JoinLine(30902)] = 132;
            parentPath[ViewResolver.JoinLine(31888)] = 133;
            parentPath[ViewResolver.JoinLine(30922)] = 134;
            parentPath[ViewResolver.JoinLine(31473)] = 135;
            parentPath[ViewResolver.JoinLine(32064)] = 136;
            parentPath[ViewResolver.JoinLine(31581)] = 137;
            parentPath[ViewResolver.JoinLine(31002)] = 138;
            parentPath[ViewResolver.JoinLine(31757)] = 139;
            parentPath[ViewResolver.JoinLine(32002)] = 140;
            parentPath[ViewResolver.JoinLine(31981)] = 141;
            parentPath[ViewResolver.JoinLine(31430)] = 142;
            parentPath[ViewResolver.JoinLine(31907)] = 143;
            parentPath[ViewResolver.JoinLine(31824)] = 144;
            parentPath[ViewResolver.JoinLine(31958)] = 145;
            parentPath[ViewResolver.JoinLine(32037)] = 146;
            parentPath[ViewResolver.JoinLine(31387)] = 147;
            parentPath[ViewResolver.JoinLine(31778)] = 148;
            parentPath[ViewResolver.JoinLine(31169)] = 149;
            parentPath[ViewResolver.JoinLine(31140)] = 150;
            parentPath[ViewResolver.JoinLine(31499)] = 151;
            parentPath[ViewResolver.JoinLine(31734)] = 152;
            parentPath[ViewResolver.JoinLine(31635)] = 153;
            parentPath[ViewResolver.JoinLine(31282)] = 154;
            parentPath[ViewResolver.JoinLine(31854)] = 155;
            parentPath[ViewResolver.JoinLine(31809)] = 156;
            parentPath[ViewResolver.JoinLine(31931)] = 157;
            parentPath[ViewResolver.JoinLine(31351)] = 158;
            // Arguments in this stretch fall into groups of six, such as 32138, 32083, 32096,
            // 32162, 32119 and 32151. Each group is followed by a lower argument, 31576 at index
            // 165, before the next group starts.
            parentPath[ViewResolver.JoinLine(32138)] = 159;
            parentPath[ViewResolver.JoinLine(32083)] = 160;
            parentPath[ViewResolver.JoinLine(32096)] = 161;
            parentPath[ViewResolver.JoinLine(32162)] = 162;
            parentPath[ViewResolver.JoinLine(32119)] = 163;
            parentPath[ViewResolver.JoinLine(32151)] = 164;
            parentPath[ViewResolver.JoinLine(31576)] = 165;
            parentPath[ViewResolver.JoinLine(32175)] = 166;
            parentPath[ViewResolver.JoinLine(32247)] = 167;
            parentPath[ViewResolver.JoinLine(32192)] = 168;
            parentPath[ViewResolver.JoinLine(32205)] = 169;
            parentPath[ViewResolver.JoinLine(32228)] = 170;
            parentPath[ViewResolver.JoinLine(32315)] = 171;
            parentPath[ViewResolver.JoinLine(32260)] = 172;
            parentPath[ViewResolver.JoinLine(32273)] = 173;
            parentPath[ViewResolver.JoinLine(32296)] = 174;
            parentPath[ViewResolver.JoinLine(31802)] = 175;
            parentPath[ViewResolver.JoinLine(32328)] = 176;
            parentPath[ViewResolver.JoinLine(32396)] = 177;
            parentPath[ViewResolver.JoinLine(32341)] = 178;
            parentPath[ViewResolver.JoinLine(32354)] = 179;
            parentPath[ViewResolver.JoinLine(32409)] = 180;
            parentPath[ViewResolver.JoinLine(32377)] = 181;
            parentPath[ViewResolver.JoinLine(32020)] = 182;
            parentPath[ViewResolver.JoinLine(31617)] = 183;
            parentPath[ViewResolver.JoinLine(32490)] = 184;
            parentPath[ViewResolver.JoinLine(32435)] = 185;
            parentPath[ViewResolver.JoinLine(32448)] = 186;
            parentPath[ViewResolver.JoinLine(32471)] = 187;
            parentPath[ViewResolver.JoinLine(32503)] = 188;
            parentPath[ViewResolver.JoinLine(31843)] = 189;
            parentPath[ViewResolver.JoinLine(31713)] = 190;
            parentPath[ViewResolver.JoinLine(32603)] = 191;
            parentPath[ViewResolver.JoinLine(32548)] = 192;
            parentPath[ViewResolver.JoinLine(32561)] = 193;
            parentPath[ViewResolver.JoinLine(32627)] = 194;
            parentPath[ViewResolver.JoinLine(32584)] = 195;
            parentPath[ViewResolver.JoinLine(32616)] = 196;
            parentPath[ViewResolver.JoinLine(31660)] = 197;
            parentPath[ViewResolver.JoinLine(32640)] = 198;
            parentPath[ViewResolver.JoinLine(32712)] = 199;
            parentPath[ViewResolver.JoinLine(32657)] = 200;
            parentPath[ViewResolver.JoinLine(32670)] = 201;
            parentPath[ViewResolver.JoinLine(32693)] = 202;
            parentPath[ViewResolver.JoinLine(32780)] = 203;
            parentPath[ViewResolver.JoinLine(32725)] = 204;
            parentPath[ViewResolver.JoinLine(32738)] = 205;
            parentPath[ViewResolver.JoinLine(32761)] = 206;
            parentPath[ViewResolver.JoinLine(32013)] = 207;
            parentPath[ViewResolver.JoinLine(32793)] = 208;
            parentPath[ViewResolver.JoinLine(32861)] = 209;
            parentPath[ViewResolver.JoinLine(32806)] = 210;
            parentPath[ViewResolver.JoinLine(32819)] = 211;
            parentPath[ViewResolver.JoinLine(32874)] = 212;
            parentPath[ViewResolver.JoinLine(32842)] = 213;
            parentPath[ViewResolver.JoinLine(31875)] = 214;
            parentPath[ViewResolver.JoinLine(31695)] = 215;
            parentPath[ViewResolver.JoinLine(32955)] = 216;
            parentPath[ViewResolver.JoinLine(32900)] = 217;
            parentPath[ViewResolver.JoinLine(32913)] = 218;
            parentPath[ViewResolver.JoinLine(32936)] = 219;
            parentPath[ViewResolver.JoinLine(32968)] = 220;
            parentPath[ViewResolver.JoinLine(31920)] = 221;
            // Index 222 is the largest value written, and nothing after it adds a default entry,
            // so any string that is not among the keys has no entry in parentPath. Appending a
            // line with 223 would leave every existing key's index unchanged.
            parentPath[ViewResolver.JoinLine(32981)] = 222;
        }
    }
}
