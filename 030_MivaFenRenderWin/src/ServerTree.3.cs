/*
 * Two static lookup tables are built here, each mapping a string key to a small integer position.
 * Each key is produced by passing an integer to ViewResolver.JoinLine, and each position is the
 * literal written beside it, running from 0 to 222. CloseClient fills the filterPosition field and
 * ToggleVector fills the lineMap field. Both methods use the same sequence of arguments and
 * positions, so their tables match entry for entry. Either table must be built by its method
 * before code reads from it, and calling a method again swaps in a freshly built dictionary.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Win
{
    internal partial class ServerTree : DeviceResolver
    {
        /// <summary>
        /// Rebuilds filterPosition from scratch. It makes 223 assignments in a fixed order, each
        /// storing the position written beside its key. The assignments go through the dictionary
        /// indexer rather than Add. A key that comes back a second time therefore replaces its
        /// earlier position instead of throwing ArgumentException. The later statement wins, so the
        /// order of the statements matters wherever JoinLine yields the same string twice. Nothing
        /// here reads the dictionary or returns a value, so the only effect is the new table left
        /// in the static field.
        /// </summary>
        private static void CloseClient()
        {
            // The new dictionary is stored in the field before any entry is added. If a JoinLine
            // call throws, or returns null so the indexer throws ArgumentNullException, the field
            // keeps a partly filled table. A reader holding the previous dictionary reference
            // keeps seeing the old contents, because that dictionary is replaced, not cleared. No
            // comparer is passed, so keys are matched by the default string comparer, which is
            // ordinal and case-sensitive.
            filterPosition = new System.Collections.Generic.Dictionary<string, int>();
            // The key for position 0 comes from argument 30069. From here to position 66 the
            // arguments mostly rise as the positions rise, but the table does not depend on that.
            // Each position is a literal, so inserting or deleting a statement does not shift the
            // numbers of its neighbours.
            filterPosition[ViewResolver.JoinLine(30069)] = 0;
            filterPosition[ViewResolver.JoinLine(30080)] = 1;
            filterPosition[ViewResolver.JoinLine(30093)] = 2;
            filterPosition[ViewResolver.JoinLine(30110)] = 3;
            filterPosition[ViewResolver.JoinLine(30131)] = 4;
            filterPosition[ViewResolver.JoinLine(30144)] = 5;
            filterPosition[ViewResolver.JoinLine(30159)] = 6;
            // Position 7 takes its key from 30954, which breaks the otherwise rising run of
            // arguments around it. The value stored is still just the literal 7; the argument
            // order has no effect on the positions.
            filterPosition[ViewResolver.JoinLine(30954)] = 7;
            filterPosition[ViewResolver.JoinLine(30199)] = 8;
            filterPosition[ViewResolver.JoinLine(30218)] = 9;
            filterPosition[ViewResolver.JoinLine(30239)] = 10;
            filterPosition[ViewResolver.JoinLine(30256)] = 11;
            filterPosition[ViewResolver.JoinLine(30265)] = 12;
            // The argument 30276 is used again further down, for position 140. If JoinLine returns
            // equal strings for equal arguments, that later statement overwrites this entry. A
            // lookup of this key would then give 140, and position 13 would not be reachable
            // through it.
            filterPosition[ViewResolver.JoinLine(30276)] = 13;
            filterPosition[ViewResolver.JoinLine(30289)] = 14;
            filterPosition[ViewResolver.JoinLine(30302)] = 15;
            filterPosition[ViewResolver.JoinLine(30313)] = 16;
            filterPosition[ViewResolver.JoinLine(30322)] = 17;
            filterPosition[ViewResolver.JoinLine(30329)] = 18;
            filterPosition[ViewResolver.JoinLine(30336)] = 19;
            filterPosition[ViewResolver.JoinLine(30347)] = 20;
            filterPosition[ViewResolver.JoinLine(30356)] = 21;
            filterPosition[ViewResolver.JoinLine(30365)] = 22;
            filterPosition[ViewResolver.JoinLine(30372)] = 23;
            filterPosition[ViewResolver.JoinLine(30383)] = 24;
            filterPosition[ViewResolver.JoinLine(30394)] = 25;
            filterPosition[ViewResolver.JoinLine(30403)] = 26;
            filterPosition[ViewResolver.JoinLine(30414)] = 27;
            filterPosition[ViewResolver.JoinLine(30433)] = 28;
            filterPosition[ViewResolver.JoinLine(30442)] = 29;
            filterPosition[ViewResolver.JoinLine(30453)] = 30;
            filterPosition[ViewResolver.JoinLine(30468)] = 31;
            filterPosition[ViewResolver.JoinLine(30485)] = 32;
            // From position 33 to position 59 the argument rises by exactly 3 at each step, for
            // example 30490 for 33, 30493 for 34 and 30496 for 35. The positions are still spelled
            // out one by one, so a step that does not fit this pattern stays correct.
            filterPosition[ViewResolver.JoinLine(30490)] = 33;
            filterPosition[ViewResolver.JoinLine(30493)] = 34;
            filterPosition[ViewResolver.JoinLine(30496)] = 35;
            filterPosition[ViewResolver.JoinLine(30499)] = 36;
            filterPosition[ViewResolver.JoinLine(30502)] = 37;
            filterPosition[ViewResolver.JoinLine(30505)] = 38;
            filterPosition[ViewResolver.JoinLine(30508)] = 39;
            filterPosition[ViewResolver.JoinLine(30511)] = 40;
            filterPosition[ViewResolver.JoinLine(30514)] = 41;
            filterPosition[ViewResolver.JoinLine(30517)] = 42;
            filterPosition[ViewResolver.JoinLine(30520)] = 43;
            filterPosition[ViewResolver.JoinLine(30523)] = 44;
            filterPosition[ViewResolver.JoinLine(30526)] = 45;
            filterPosition[ViewResolver.JoinLine(30529)] = 46;
            filterPosition[ViewResolver.JoinLine(30532)] = 47;
            filterPosition[ViewResolver.JoinLine(30535)] = 48;
            filterPosition[ViewResolver.JoinLine(30538)] = 49;
            filterPosition[ViewResolver.JoinLine(30541)] = 50;
            filterPosition[ViewResolver.JoinLine(30544)] = 51;
            filterPosition[ViewResolver.JoinLine(30547)] = 52;
            filterPosition[ViewResolver.JoinLine(30550)] = 53;
            filterPosition[ViewResolver.JoinLine(30553)] = 54;
            filterPosition[ViewResolver.JoinLine(30556)] = 55;
            filterPosition[ViewResolver.JoinLine(30559)] = 56;
            filterPosition[ViewResolver.JoinLine(30562)] = 57;
            filterPosition[ViewResolver.JoinLine(30565)] = 58;
            filterPosition[ViewResolver.JoinLine(30568)] = 59;
            filterPosition[ViewResolver.JoinLine(30591)] = 60;
            filterPosition[ViewResolver.JoinLine(30610)] = 61;
            filterPosition[ViewResolver.JoinLine(30635)] = 62;
            filterPosition[ViewResolver.JoinLine(30658)] = 63;
            filterPosition[ViewResolver.JoinLine(31376)] = 64;
            filterPosition[ViewResolver.JoinLine(30698)] = 65;
            filterPosition[ViewResolver.JoinLine(30701)] = 66;
            filterPosition[ViewResolver.JoinLine(30704)] = 67;
            // Position 68 takes its key from 28812, and position 71 does likewise from 29210. Both
            // arguments fall outside the range used by their neighbours, but they are stored in
            // the same way as every other entry.
            filterPosition[ViewResolver.JoinLine(28812)] = 68;
            filterPosition[ViewResolver.JoinLine(30707)] = 69;
            filterPosition[ViewResolver.JoinLine(30710)] = 70;
            filterPosition[ViewResolver.JoinLine(29210)] = 71;
            filterPosition[ViewResolver.JoinLine(30713)] = 72;
            filterPosition[ViewResolver.JoinLine(30716)] = 73;
            filterPosition[ViewResolver.JoinLine(30719)] = 74;
            filterPosition[ViewResolver.JoinLine(30722)] = 75;
            filterPosition[ViewResolver.JoinLine(30725)] = 76;
            filterPosition[ViewResolver.JoinLine(30728)] = 77;
            filterPosition[ViewResolver.JoinLine(30731)] = 78;
            filterPosition[ViewResolver.JoinLine(30734)] = 79;
            filterPosition[ViewResolver.JoinLine(30737)] = 80;
            filterPosition[ViewResolver.JoinLine(30740)] = 81;
            filterPosition[ViewResolver.JoinLine(30743)] = 82;
            filterPosition[ViewResolver.JoinLine(30746)] = 83;
            filterPosition[ViewResolver.JoinLine(30749)] = 84;
            filterPosition[ViewResolver.JoinLine(30752)] = 85;
            filterPosition[ViewResolver.JoinLine(30755)] = 86;
            filterPosition[ViewResolver.JoinLine(30758)] = 87;
            filterPosition[ViewResolver.JoinLine(30761)] = 88;
            filterPosition[ViewResolver.JoinLine(30764)] = 89;
            filterPosition[ViewResolver.JoinLine(30767)] = 90;
            filterPosition[ViewResolver.JoinLine(30770)] = 91;
            filterPosition[ViewResolver.JoinLine(30789)] = 92;
            filterPosition[ViewResolver.JoinLine(30796)] = 93;
            filterPosition[ViewResolver.JoinLine(30817)] = 94;
            // This is the first of seven statements that pass 31188, giving positions 95, 97, 109,
            // 111, 112, 117 and 125. With the indexer, each later statement overwrites the one
            // before. If JoinLine is deterministic, this key ends up mapped to 125, and the six
            // earlier positions are left with no key of their own.
            filterPosition[ViewResolver.JoinLine(31188)] = 95;
            // Position 96 takes its key from 37162, which is far above the arguments around it. It
            // is still an ordinary assignment and overwrites nothing unless JoinLine happens to
            // return a key already in the table.
            filterPosition[ViewResolver.JoinLine(37162)] = 96;
            // This statement repeats the key from position 95 and overwrites it with 97. Position
            // 109 will in turn overwrite this one, if JoinLine returns equal strings for equal
            // arguments.
            filterPosition[ViewResolver.JoinLine(31188)] = 97;
            filterPosition[ViewResolver.JoinLine(31201)] = 98;
            filterPosition[ViewResolver.JoinLine(30909)] = 99;
            filterPosition[ViewResolver.JoinLine(31230)] = 100;
            filterPosition[ViewResolver.JoinLine(31311)] = 101;
            filterPosition[ViewResolver.JoinLine(31108)] = 102;
            filterPosition[ViewResolver.JoinLine(31121)] = 103;
            filterPosition[ViewResolver.JoinLine(31398)] = 104;
            filterPosition[ViewResolver.JoinLine(31328)] = 105;
            filterPosition[ViewResolver.JoinLine(32422)] = 106;
            filterPosition[ViewResolver.JoinLine(31029)] = 107;
            filterPosition[ViewResolver.JoinLine(31630)] = 108;
            filterPosition[ViewResolver.JoinLine(31188)] = 109;
            filterPosition[ViewResolver.JoinLine(32535)] = 110;
            filterPosition[ViewResolver.JoinLine(31188)] = 111;
            // This repeat comes straight after position 111, so that key briefly holds 111 and
            // then 112. Two more statements, for positions 117 and 125, replace it again.
            filterPosition[ViewResolver.JoinLine(31188)] = 112;
            filterPosition[ViewResolver.JoinLine(30679)] = 113;
            filterPosition[ViewResolver.JoinLine(30178)] = 114;
            filterPosition[ViewResolver.JoinLine(30977)] = 115;
            filterPosition[ViewResolver.JoinLine(31255)] = 116;
            filterPosition[ViewResolver.JoinLine(31188)] = 117;
            filterPosition[ViewResolver.JoinLine(31095)] = 118;
            filterPosition[ViewResolver.JoinLine(31563)] = 119;
            filterPosition[ViewResolver.JoinLine(31419)] = 120;
            filterPosition[ViewResolver.JoinLine(31783)] = 121;
            filterPosition[ViewResolver.JoinLine(32887)] = 122;
            filterPosition[ViewResolver.JoinLine(31056)] = 123;
            filterPosition[ViewResolver.JoinLine(31708)] = 124;
            // This is the last statement that passes 31188, so under a deterministic JoinLine this
            // key keeps 125. Together with the duplicate of 30276, these repeats alone leave at
            // most 216 distinct keys among the 223 assignments.
            filterPosition[ViewResolver.JoinLine(31188)] = 125;
            filterPosition[ViewResolver.JoinLine(33000)] = 126;
            filterPosition[ViewResolver.JoinLine(32516)] = 127;
            filterPosition[ViewResolver.JoinLine(30838)] = 128;
            filterPosition[ViewResolver.JoinLine(30859)] = 129;
            filterPosition[ViewResolver.JoinLine(30868)] = 130;
            filterPosition[ViewResolver.JoinLine(30937)] = 131;
            filterPosition[ViewResolver.JoinLine(30902)] = 132;
            filterPosition[ViewResolver.JoinLine(31888)] = 133;
            filterPosition[ViewResolver.JoinLine(30922)] = 134;
            filterPosition[ViewResolver.JoinLine(31473)] = 135;
            filterPosition[ViewResolver.JoinLine(32064)] = 136;
            filterPosition[ViewResolver.JoinLine(31581)] = 137;
            filterPosition[ViewResolver.JoinLine(31002)] = 138;
            filterPosition[ViewResolver.JoinLine(31757)] = 139;
            // This repeats the argument from position 13. Because it runs later, its value of 140
            // is the one a lookup returns if JoinLine yields the same key both times.
            filterPosition[ViewResolver.JoinLine(30276)] = 140;
            filterPosition[ViewResolver.JoinLine(31981)] = 141;
            filterPosition[ViewResolver.JoinLine(31430)] = 142;
            filterPosition[ViewResolver.JoinLine(31907)] = 143;
            filterPosition[ViewResolver.JoinLine(31824)] = 144;
            filterPosition[ViewResolver.JoinLine(31958)] = 145;
            filterPosition[ViewResolver.JoinLine(32037)] = 146;
            filterPosition[ViewResolver.JoinLine(31387)] = 147;
            filterPosition[ViewResolver.JoinLine(31778)] = 148;
            filterPosition[ViewResolver.JoinLine(31169)] = 149;
            filterPosition[ViewResolver.JoinLine(31140)] = 150;
            filterPosition[ViewResolver.JoinLine(31499)] = 151;
            filterPosition[ViewResolver.JoinLine(31734)] = 152;
            filterPosition[ViewResolver.JoinLine(31635)] = 153;
            filterPosition[ViewResolver.JoinLine(31282)] = 154;
            filterPosition[ViewResolver.JoinLine(31854)] = 155;
            filterPosition[ViewResolver.JoinLine(31809)] = 156;
            filterPosition[ViewResolver.JoinLine(31931)] = 157;
            filterPosition[ViewResolver.JoinLine(31351)] = 158;
            // From here on, the arguments no longer follow the order of the positions. For
            // example, position 159 uses 32138 while position 160 uses the smaller 32083. Each
            // pairing is written out literally, so reordering these statements has no effect
            // except where two of them produce the same key.
            filterPosition[ViewResolver.JoinLine(32138)] = 159;
            filterPosition[ViewResolver.JoinLine(32083)] = 160;
            filterPosition[ViewResolver.JoinLine(32096)] = 161;
            filterPosition[ViewResolver.JoinLine(32162)] = 162;
            filterPosition[ViewResolver.JoinLine(32119)] = 163;
            filterPosition[ViewResolver.JoinLine(32151)] = 164;
            filterPosition[ViewResolver.JoinLine(31576)] = 165;
            filterPosition[ViewResolver.JoinLine(32175)] = 166;
            filterPosition[ViewResolver.JoinLine(32247)] = 167;
            filterPosition[ViewResolver.JoinLine(32192)] = 168;
            filterPosition[ViewResolver.JoinLine(32205)] = 169;
            filterPosition[ViewResolver.JoinLine(32228)] = 170;
            filterPosition[ViewResolver.JoinLine(32315)] = 171;
            filterPosition[ViewResolver.JoinLine(32260)] = 172;
            filterPosition[ViewResolver.JoinLine(32273)] = 173;
            filterPosition[ViewResolver.JoinLine(32296)] = 174;
            filterPosition[ViewResolver.JoinLine(31802)] = 175;
            filterPosition[ViewResolver.JoinLine(32328)] = 176;
            filterPosition[ViewResolver.JoinLine(32396)] = 177;
            filterPosition[ViewResolver.JoinLine(32341)] = 178;
            filterPosition[ViewResolver.JoinLine(32354)] = 179;
            filterPosition[ViewResolver.JoinLine(32409)] = 180;
            filterPosition[ViewResolver.JoinLine(32377)] = 181;
            filterPosition[ViewResolver.JoinLine(32020)] = 182;
            filterPosition[ViewResolver.JoinLine(31617)] = 183;
            filterPosition[ViewResolver.JoinLine(32490)] = 184;
            filterPosition[ViewResolver.JoinLine(32435)] = 185;
            filterPosition[ViewResolver.JoinLine(32448)] = 186;
            filterPosition[ViewResolver.JoinLine(32471)] = 187;
            filterPosition[ViewResolver.JoinLine(32503)] = 188;
            filterPosition[ViewResolver.JoinLine(31843)] = 189;
            filterPosition[ViewResolver.JoinLine(31713)] = 190;
            filterPosition[ViewResolver.JoinLine(32603)] = 191;
            filterPosition[ViewResolver.JoinLine(32548)] = 192;
            filterPosition[ViewResolver.JoinLine(32561)] = 193;
            filterPosition[ViewResolver.JoinLine(32627)] = 194;
            filterPosition[ViewResolver.JoinLine(32584)] = 195;
            filterPosition[ViewResolver.JoinLine(32616)] = 196;
            filterPosition[ViewResolver.JoinLine(31660)] = 197;
            filterPosition[ViewResolver.JoinLine(32640)] = 198;
            filterPosition[ViewResolver.JoinLine(32712)] = 199;
            filterPosition[ViewResolver.JoinLine(32657)] = 200;
            filterPosition[ViewResolver.JoinLine(32670)] = 201;
            filterPosition[ViewResolver.JoinLine(32693)] = 202;
            filterPosition[ViewResolver.JoinLine(32780)] = 203;
            filterPosition[ViewResolver.JoinLine(32725)] = 204;
            filterPosition[ViewResolver.JoinLine(32738)] = 205;
            filterPosition[ViewResolver.JoinLine(32761)] = 206;
            filterPosition[ViewResolver.JoinLine(32013)] = 207;
            filterPosition[ViewResolver.JoinLine(32793)] = 208;
            filterPosition[ViewResolver.JoinLine(32861)] = 209;
            filterPosition[ViewResolver.JoinLine(32806)] = 210;
            filterPosition[ViewResolver.JoinLine(32819)] = 211;
            filterPosition[ViewResolver.JoinLine(32874)] = 212;
            filterPosition[ViewResolver.JoinLine(32842)] = 213;
            filterPosition[ViewResolver.JoinLine(31875)] = 214;
            filterPosition[ViewResolver.JoinLine(31695)] = 215;
            filterPosition[ViewResolver.JoinLine(32955)] = 216;
            filterPosition[ViewResolver.JoinLine(32900)] = 217;
            filterPosition[ViewResolver.JoinLine(32913)] = 218;
            filterPosition[ViewResolver.JoinLine(32936)] = 219;
            filterPosition[ViewResolver.JoinLine(32968)] = 220;
            filterPosition[ViewResolver.JoinLine(31920)] = 221;
            // Position 222 is the highest value written. Code that sizes a structure from this
            // table's values would need room for 223 slots, even though repeated keys leave fewer
            // entries in the dictionary itself.
            filterPosition[ViewResolver.JoinLine(32981)] = 222;
        }

        /// <summary>
        /// Rebuilds lineMap with the same arguments and positions, in the same order, that
        /// CloseClient uses for filterPosition. That means the same overwrites of repeated keys
        /// happen here as well. The two tables are separate objects, so changing one later does not
        /// change the other. An edit to one method's statements also does not reach the other
        /// method; if the two are expected to stay identical, both lists must be changed together.
        /// </summary>
        private static void ToggleVector()
        {
            // The field gets the new, still empty dictionary before any entry is added. A failing
            // JoinLine call partway through therefore leaves lineMap partly filled rather than
            // unchanged. Keys are compared with the default ordinal, case-sensitive string
            // comparer.
            lineMap = new System.Collections.Generic.Dictionary<string, int>();
            // Like the other table, this one gives position 0 to the key from 30069. Every later
            // line pairs one JoinLine argument with its literal position.
            lineMap[ViewResolver.JoinLine(30069)] = 0;
            lineMap[ViewResolver.JoinLine(30080)] = 1;
            lineMap[ViewResolver.JoinLine(30093)] = 2;
            lineMap[ViewResolver.JoinLine(30110)] = 3;
            lineMap[ViewResolver.JoinLine(30131)] = 4;
            lineMap[ViewResolver.JoinLine(30144)] = 5;
            lineMap[ViewResolver.JoinLine(30159)] = 6;
            lineMap[ViewResolver.JoinLine(30954)] = 7;
            lineMap[ViewResolver.JoinLine(30199)] = 8;
            lineMap[ViewResolver.JoinLine(30218)] = 9;
            lineMap[ViewResolver.JoinLine(30239)] = 10;
            lineMap[ViewResolver.JoinLine(30256)] = 11;
            lineMap[ViewResolver.JoinLine(30265)] = 12;
            // The key from 30276 gets 13 here and is given 140 again near the end. With a
            // deterministic JoinLine, the later assignment is the value that lookups see.
            lineMap[ViewResolver.JoinLine(30276)] = 13;
            lineMap[ViewResolver.JoinLine(30289)] = 14;
            lineMap[ViewResolver.JoinLine(30302)] = 15;
            lineMap[ViewResolver.JoinLine(30313)] = 16;
            lineMap[ViewResolver.JoinLine(30322)] = 17;
            lineMap[ViewResolver.JoinLine(30329)] = 18;
            lineMap[ViewResolver.JoinLine(30336)] = 19;
            lineMap[ViewResolver.JoinLine(30347)] = 20;
            lineMap[ViewResolver.JoinLine(30356)] = 21;
            lineMap[ViewResolver.JoinLine(30365)] = 22;
            lineMap[ViewResolver.JoinLine(30372)] = 23;
            lineMap[ViewResolver.JoinLine(30383)] = 24;
            lineMap[ViewResolver.JoinLine(30394)] = 25;
            lineMap[ViewResolver.JoinLine(30403)] = 26;
            lineMap[ViewResolver.JoinLine(30414)] = 27;
            lineMap[ViewResolver.JoinLine(30433)] = 28;
            lineMap[ViewResolver.JoinLine(30442)] = 29;
            lineMap[ViewResolver.JoinLine(30453)] = 30;
            lineMap[ViewResolver.JoinLine(30468)] = 31;
            lineMap[ViewResolver.JoinLine(30485)] = 32;
            lineMap[ViewResolver.JoinLine(30490)] = 33;
            lineMap[ViewResolver.JoinLine(30493)] = 34;
            lineMap[ViewResolver.JoinLine(30496)] = 35;
            lineMap[ViewResolver.JoinLine(30499)] = 36;
            lineMap[ViewResolver.JoinLine(30502)] = 37;
            lineMap[ViewResolver.JoinLine(30505)] = 38;
            lineMap[ViewResolver.JoinLine(30508)] = 39;
            lineMap[ViewResolver.JoinLine(30511)] = 40;
            lineMap[ViewResolver.JoinLine(30514)] = 41;
            lineMap[ViewResolver.JoinLine(30517)] = 42;
            lineMap[ViewResolver.JoinLine(30520)] = 43;
            lineMap[ViewResolver.JoinLine(30523)] = 44;
            lineMap[ViewResolver.JoinLine(30526)] = 45;
            lineMap[ViewResolver.JoinLine(30529)] = 46;
            lineMap[ViewResolver.JoinLine(30532)] = 47;
            lineMap[ViewResolver.JoinLine(30535)] = 48;
            lineMap[ViewResolver.JoinLine(30538)] = 49;
            lineMap[ViewResolver.JoinLine(30541)] = 50;
            lineMap[ViewResolver.JoinLine(30544)] = 51;
            lineMap[ViewResolver.JoinLine(30547)] = 52;
            lineMap[ViewResolver.JoinLine(30550)] = 53;
            lineMap[ViewResolver.JoinLine(30553)] = 54;
            lineMap[ViewResolver.JoinLine(30556)] = 55;
            lineMap[ViewResolver.JoinLine(30559)] = 56;
            lineMap[ViewResolver.JoinLine(30562)] = 57;
            lineMap[ViewResolver.JoinLine(30565)] = 58;
            lineMap[ViewResolver.JoinLine(30568)] = 59;
            lineMap[ViewResolver.JoinLine(30591)] = 60;
            lineMap[ViewResolver.JoinLine(30610)] = 61;
            lineMap[ViewResolver.JoinLine(30635)] = 62;
            lineMap[ViewResolver.JoinLine(30658)] = 63;
            lineMap[ViewResolver.JoinLine(31376)] = 64;
            lineMap[ViewResolver.JoinLine(30698)] = 65;
            lineMap[ViewResolver.JoinLine(30701)] = 66;
            lineMap[ViewResolver.JoinLine(30704)] = 67;
            lineMap[ViewResolver.JoinLine(28812)] = 68;
            lineMap[ViewResolver.JoinLine(30707)] = 69;
            lineMap[ViewResolver.JoinLine(30710)] = 70;
            lineMap[ViewResolver.JoinLine(29210)] = 71;
            lineMap[ViewResolver.JoinLine(30713)] = 72;
            lineMap[ViewResolver.JoinLine(30716)] = 73;
            lineMap[ViewResolver.JoinLine(30719)] = 74;
            lineMap[ViewResolver.JoinLine(30722)] = 75;
            lineMap[ViewResolver.JoinLine(30725)] = 76;
            lineMap[ViewResolver.JoinLine(30728)] = 77;
            lineMap[ViewResolver.JoinLine(30731)] = 78;
            lineMap[ViewResolver.JoinLine(30734)] = 79;
            lineMap[ViewResolver.JoinLine(30737)] = 80;
            lineMap[ViewResolver.JoinLine(30740)] = 81;
            lineMap[ViewResolver.JoinLine(30743)] = 82;
            lineMap[ViewResolver.JoinLine(30746)] = 83;
            lineMap[ViewResolver.JoinLine(30749)] = 84;
            lineMap[ViewResolver.JoinLine(30752)] = 85;
            lineMap[ViewResolver.JoinLine(30755)] = 86;
            lineMap[ViewResolver.JoinLine(30758)] = 87;
            lineMap[ViewResolver.JoinLine(30761)] = 88;
            lineMap[ViewResolver.JoinLine(30764)] = 89;
            lineMap[ViewResolver.JoinLine(30767)] = 90;
            lineMap[ViewResolver.JoinLine(30770)] = 91;
            lineMap[ViewResolver.JoinLine(30789)] = 92;
            lineMap[ViewResolver.JoinLine(30796)] = 93;
            lineMap[ViewResolver.JoinLine(30817)] = 94;
            // This is the first of seven uses of argument 31188, mirroring filterPosition:
            // positions 95, 97, 109, 111, 112, 117 and 125. Each one replaces the last through the
            // indexer, without any exception.
            lineMap[ViewResolver.JoinLine(31188)] = 95;
            // Position 96 uses argument 37162 here as well, matching the other table's entry.
            lineMap[ViewResolver.JoinLine(37162)] = 96;
            lineMap[ViewResolver.JoinLine(31188)] = 97;
            lineMap[ViewResolver.JoinLine(31201)] = 98;
            lineMap[ViewResolver.JoinLine(30909)] = 99;
            lineMap[ViewResolver.JoinLine(31230)] = 100;
            lineMap[ViewResolver.JoinLine(31311)] = 101;
            lineMap[ViewResolver.JoinLine(31108)] = 102;
            lineMap[ViewResolver.JoinLine(31121)] = 103;
            lineMap[ViewResolver.JoinLine(31398)] = 104;
            lineMap[ViewResolver.JoinLine(31328)] = 105;
            lineMap[ViewResolver.JoinLine(32422)] = 106;
            lineMap[ViewResolver.JoinLine(31029)] = 107;
            lineMap[ViewResolver.JoinLine(31630)] = 108;
            lineMap[ViewResolver.JoinLine(31188)] = 109;
            lineMap[ViewResolver.JoinLine(32535)] = 110;
            lineMap[ViewResolver.JoinLine(31188)] = 111;
            lineMap[ViewResolver.JoinLine(31188)] = 112;
            lineMap[ViewResolver.JoinLine(30679)] = 113;
            lineMap[ViewResolver.JoinLine(30178)] = 114;
            lineMap[ViewResolver.JoinLine(30977)] = 115;
            lineMap[ViewResolver.JoinLine(31255)] = 116;
            lineMap[ViewResolver.JoinLine(31188)] = 117;
            lineMap[ViewResolver.JoinLine(31095)] = 118;
            lineMap[ViewResolver.JoinLine(31563)] = 119;
            lineMap[ViewResolver.JoinLine(31419)] = 120;
            lineMap[ViewResolver.JoinLine(31783)] = 121;
            lineMap[ViewResolver.JoinLine(32887)] = 122;
            lineMap[ViewResolver.JoinLine(31056)] = 123;
            lineMap[ViewResolver.JoinLine(31708)] = 124;
            // This is the final write for the key from 31188, so under a deterministic JoinLine it
            // keeps 125 in lineMap, just as in filterPosition.
            lineMap[ViewResolver.JoinLine(31188)] = 125;
            lineMap[ViewResolver.JoinLine(33000)] = 126;
            lineMap[ViewResolver.JoinLine(32516)] = 127;
            lineMap[ViewResolver.JoinLine(30838)] = 128;
            lineMap[ViewResolver.JoinLine(30859)] = 129;
            lineMap[ViewResolver.JoinLine(30868)] = 130;
            lineMap[ViewResolver.JoinLine(30937)] = 131;
            lineMap[ViewResolver.JoinLine(30902)] = 132;
            lineMap[ViewResolver.JoinLine(31888)] = 133;
            lineMap[ViewResolver.JoinLine(30922)] = 134;
            lineMap[ViewResolver.JoinLine(31473)] = 135;
            lineMap[ViewResolver.JoinLine(32064)] = 136;
            lineMap[ViewResolver.JoinLine(31581)] = 137;
            lineMap[ViewResolver.JoinLine(31002)] = 138;
            lineMap[ViewResolver.JoinLine(31757)] = 139;
            // This second write of the key from 30276 replaces the 13 stored earlier with 140.
            lineMap[ViewResolver.JoinLine(30276)] = 140;
            lineMap[ViewResolver.JoinLine(31981)] = 141;
            lineMap[ViewResolver.JoinLine(31430)] = 142;
            lineMap[ViewResolver.JoinLine(31907)] = 143;
            lineMap[ViewResolver.JoinLine(31824)] = 144;
            lineMap[ViewResolver.JoinLine(31958)] = 145;
            lineMap[ViewResolver.JoinLine(32037)] = 146;
            lineMap[ViewResolver.JoinLine(31387)] = 147;
            lineMap[ViewResolver.JoinLine(31778)] = 148;
            lineMap[ViewResolver.JoinLine(31169)] = 149;
            lineMap[ViewResolver.JoinLine(31140)] = 150;
            lineMap[ViewResolver.JoinLine(31499)] = 151;
            lineMap[ViewResolver.JoinLine(31734)] = 152;
            lineMap[ViewResolver.JoinLine(31635)] = 153;
            lineMap[ViewResolver.JoinLine(31282)] = 154;
            lineMap[ViewResolver.JoinLine(31854)] = 155;
            lineMap[ViewResolver.JoinLine(31809)] = 156;
            lineMap[ViewResolver.JoinLine(31931)] = 157;
            lineMap[ViewResolver.JoinLine(31351)] = 158;
            // As in the other table, the arguments from about this point onward are not in rising
            // order. Each position still depends only on the literal written beside its key.
            lineMap[ViewResolver.JoinLine(32138)] = 159;
            lineMap[ViewResolver.JoinLine(32083)] = 160;
            lineMap[ViewResolver.JoinLine(32096)] = 161;
            lineMap[ViewResolver.JoinLine(32162)] = 162;
            lineMap[ViewResolver.JoinLine(32119)] = 163;
            lineMap[ViewResolver.JoinLine(32151)] = 164;
            lineMap[ViewResolver.JoinLine(31576)] = 165;
            lineMap[ViewResolver.JoinLine(32175)] = 166;
            lineMap[ViewResolver.JoinLine(32247)] = 167;
            lineMap[ViewResolver.JoinLine(32192)] = 168;
            lineMap[ViewResolver.JoinLine(32205)] = 169;
            lineMap[ViewResolver.JoinLine(32228)] = 170;
            lineMap[ViewResolver.JoinLine(32315)] = 171;
            lineMap[ViewResolver.JoinLine(32260)] = 172;
            lineMap[ViewResolver.JoinLine(32273)] = 173;
            lineMap[ViewResolver.JoinLine(32296)] = 174;
            lineMap[ViewResolver.JoinLine(31802)] = 175;
            lineMap[ViewResolver.JoinLine(32328)] = 176;
            lineMap[ViewResolver.JoinLine(32396)] = 177;
            lineMap[ViewResolver.JoinLine(32341)] = 178;
            lineMap[ViewResolver.JoinLine(32354)] = 179;
            lineMap[ViewResolver.JoinLine(32409)] = 180;
            lineMap[ViewResolver.JoinLine(32377)] = 181;
            lineMap[ViewResolver.JoinLine(32020)] = 182;
            lineMap[ViewResolver.JoinLine(31617)] = 183;
            lineMap[ViewResolver.JoinLine(32490)] = 184;
            lineMap[ViewResolver.JoinLine(32435)] = 185;
            lineMap[ViewResolver.JoinLine(32448)] = 186;
            lineMap[ViewResolver.JoinLine(32471)] = 187;
            lineMap[ViewResolver.JoinLine(32503)] = 188;
            lineMap[ViewResolver.JoinLine(31843)] = 189;
            lineMap[ViewResolver.JoinLine(31713)] = 190;
            lineMap[ViewResolver.JoinLine(32603)] = 191;
            lineMap[ViewResolver.JoinLine(32548)] = 192;
            lineMap[ViewResolver.JoinLine(32561)] = 193;
            lineMap[ViewResolver.JoinLine(32627)] = 194;
            lineMap[ViewResolver.JoinLine(32584)] = 195;
            lineMap[ViewResolver.JoinLine(32616)] = 196;
            lineMap[ViewResolver.JoinLine(31660)] = 197;
            lineMap[ViewResolver.JoinLine(32640)] = 198;
            lineMap[ViewResolver.JoinLine(32712)] = 199;
            lineMap[ViewResolver.JoinLine(32657)] = 200;
            lineMap[ViewResolver.JoinLine(32670)] = 201;
            lineMap[ViewResolver.JoinLine(32693)] = 202;
            lineMap[ViewResolver.JoinLine(32780)] = 203;
            lineMap[ViewResolver.JoinLine(32725)] = 204;
            lineMap[ViewResolver.JoinLine(32738)] = 205;
            lineMap[ViewResolver.JoinLine(32761)] = 206;
            lineMap[ViewResolver.JoinLine(32013)] = 207;
            lineMap[ViewResolver.JoinLine(32793)] = 208;
            lineMap[ViewResolver.JoinLine(32861)] = 209;
            lineMap[ViewResolver.JoinLine(32806)] = 210;
            lineMap[ViewResolver.JoinLine(32819)] = 211;
            lineMap[ViewResolver.JoinLine(32874)] = 212;
            lineMap[ViewResolver.JoinLine(32842)] = 213;
            lineMap[ViewResolver.JoinLine(31875)] = 214;
            lineMap[ViewResolver.JoinLine(31695)] = 215;
            lineMap[ViewResolver.JoinLine(32955)] = 216;
            lineMap[ViewResolver.JoinLine(32900)] = 217;
            lineMap[ViewResolver.JoinLine(32913)] = 218;
            lineMap[ViewResolver.JoinLine(32936)] = 219;
            lineMap[ViewResolver.JoinLine(32968)] = 220;
            lineMap[ViewResolver.JoinLine(31920)] = 221;
            // This is the last entry, position 222, matching the final entry of filterPosition.
            // Once this line runs, lineMap holds the complete table until the method is called
            // again.
            lineMap[ViewResolver.JoinLine(32981)] = 222;
        }

    }
}
