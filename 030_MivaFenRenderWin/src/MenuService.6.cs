/*
 * Fills the static valuesAvailable dictionary with string keys, each produced by
 * BuilderDesigner.RebuildEmulator from an integer argument, and pairs them with the integers 0 to
 * 222 in the order the assignments are written. ViewLine builds the table in one pass with no
 * input and no return value, so its only effect is the field it replaces. Other code that reads
 * valuesAvailable sees these entries only after ViewLine has run. Every entry is written through
 * the dictionary indexer, so a key that comes back a second time takes the newer number and raises
 * no error.
 */
using System.Collections.Generic;
namespace MivaFen.Render.Win
{
    internal partial class MenuService:WindowTree
    {
        /// <summary>
        /// Private and static, so it runs without an instance. Each call rebuilds the whole table
        /// from the start, and calling it twice produces a second, separate dictionary rather than
        /// adding to the first.
        /// </summary>
        static void ViewLine()
        {
            // The new dictionary is stored in the field before any entry is added, so earlier
            // contents are dropped, not merged, and code that kept a reference to the old
            // dictionary still sees the old one. The default string comparer makes lookups ordinal
            // and case-sensitive. If a RebuildEmulator call below throws, or returns null (which
            // the indexer rejects with ArgumentNullException), the field is left holding only the
            // entries added before that point.
            valuesAvailable = new Dictionary<string, int>();
            // Each statement pairs the string returned for its argument with the next integer,
            // starting at 0. The value is the position of the statement in this sequence and is
            // not computed from the argument. For example, the string for 30069 maps to 0 and the
            // one for 30080 maps to 1. Inserting a statement in the middle would shift every later
            // value up by one, and code that compares against those values would then see
            // different numbers.
            valuesAvailable[BuilderDesigner.RebuildEmulator(30069)] = 0;
            valuesAvailable[BuilderDesigner.RebuildEmulator(30080)] = 1;
            valuesAvailable[BuilderDesigner.RebuildEmulator(30093)] = 2;
            valuesAvailable[BuilderDesigner.RebuildEmulator(30110)] = 3;
            valuesAvailable[BuilderDesigner.RebuildEmulator(30131)] = 4;
            valuesAvailable[BuilderDesigner.RebuildEmulator(30144)] = 5;
            valuesAvailable[BuilderDesigner.RebuildEmulator(30159)] = 6;
            valuesAvailable[BuilderDesigner.RebuildEmulator(30954)] = 7;
            valuesAvailable[BuilderDesigner.RebuildEmulator(30199)] = 8;
            valuesAvailable[BuilderDesigner.RebuildEmulator(30218)] = 9;
            // Here the arguments climb by uneven steps (30218, 30239, 30256, 30265), while the
            // values climb by exactly one each time. A value therefore cannot be worked out from
            // its argument; the table has to be read.
            valuesAvailable[BuilderDesigner.RebuildEmulator(30239)] = 10;
            valuesAvailable[BuilderDesigner.RebuildEmulator(30256)] = 11;
            valuesAvailable[BuilderDesigner.RebuildEmulator(30265)] = 12;
            valuesAvailable[BuilderDesigner.RebuildEmulator(30276)] = 13;
            valuesAvailable[BuilderDesigner.RebuildEmulator(30289)] = 14;
            valuesAvailable[BuilderDesigner.RebuildEmulator(30302)] = 15;
            valuesAvailable[BuilderDesigner.RebuildEmulator(30313)] = 16;
            valuesAvailable[BuilderDesigner.RebuildEmulator(30322)] = 17;
            valuesAvailable[BuilderDesigner.RebuildEmulator(30329)] = 18;
            valuesAvailable[BuilderDesigner.RebuildEmulator(30336)] = 19;
            valuesAvailable[BuilderDesigner.RebuildEmulator(30347)] = 20;
            valuesAvailable[BuilderDesigner.RebuildEmulator(30356)] = 21;
            valuesAvailable[BuilderDesigner.RebuildEmulator(30365)] = 22;
            valuesAvailable[BuilderDesigner.RebuildEmulator(30372)] = 23;
            valuesAvailable[BuilderDesigner.RebuildEmulator(30383)] = 24;
            valuesAvailable[BuilderDesigner.RebuildEmulator(30394)] = 25;
            valuesAvailable[BuilderDesigner.RebuildEmulator(30403)] = 26;
            valuesAvailable[BuilderDesigner.RebuildEmulator(30414)] = 27;
            valuesAvailable[BuilderDesigner.RebuildEmulator(30433)] = 28;
            valuesAvailable[BuilderDesigner.RebuildEmulator(30442)] = 29;
            valuesAvailable[BuilderDesigner.RebuildEmulator(30453)] = 30;
            valuesAvailable[BuilderDesigner.RebuildEmulator(30468)] = 31;
            valuesAvailable[BuilderDesigner.RebuildEmulator(30485)] = 32;
            // From this entry through the one valued 59, the arguments advance by exactly 3
            // (30490, 30493, ... 30568), while the values still advance by 1. This regular run is
            // still spelled out as separate statements, so any new entry needs its argument and
            // its position chosen by hand.
            valuesAvailable[BuilderDesigner.RebuildEmulator(30490)] = 33;
            valuesAvailable[BuilderDesigner.RebuildEmulator(30493)] = 34;
            valuesAvailable[BuilderDesigner.RebuildEmulator(30496)] = 35;
            valuesAvailable[BuilderDesigner.RebuildEmulator(30499)] = 36;
            valuesAvailable[BuilderDesigner.RebuildEmulator(30502)] = 37;
            valuesAvailable[BuilderDesigner.RebuildEmulator(30505)] = 38;
            valuesAvailable[BuilderDesigner.RebuildEmulator(30508)] = 39;
            valuesAvailable[BuilderDesigner.RebuildEmulator(30511)] = 40;
            valuesAvailable[BuilderDesigner.RebuildEmulator(30514)] = 41;
            valuesAvailable[BuilderDesigner.RebuildEmulator(30517)] = 42;
            valuesAvailable[BuilderDesigner.RebuildEmulator(30520)] = 43;
            valuesAvailable[BuilderDesigner.RebuildEmulator(30523)] = 44;
            valuesAvailable[BuilderDesigner.RebuildEmulator(30526)] = 45;
            valuesAvailable[BuilderDesigner.RebuildEmulator(30529)] = 46;
            valuesAvailable[BuilderDesigner.RebuildEmulator(30532)] = 47;
            valuesAvailable[BuilderDesigner.RebuildEmulator(30535)] = 48;
            valuesAvailable[BuilderDesigner.RebuildEmulator(30538)] = 49;
            valuesAvailable[BuilderDesigner.RebuildEmulator(30541)] = 50;
            valuesAvailable[BuilderDesigner.RebuildEmulator(30544)] = 51;
            valuesAvailable[BuilderDesigner.RebuildEmulator(30547)] = 52;
            valuesAvailable[BuilderDesigner.RebuildEmulator(30550)] = 53;
            valuesAvailable[BuilderDesigner.RebuildEmulator(30553)] = 54;
            valuesAvailable[BuilderDesigner.RebuildEmulator(30556)] = 55;
            valuesAvailable[BuilderDesigner.RebuildEmulator(30559)] = 56;
            valuesAvailable[BuilderDesigner.RebuildEmulator(30562)] = 57;
            valuesAvailable[BuilderDesigner.RebuildEmulator(30565)] = 58;
            valuesAvailable[BuilderDesigner.RebuildEmulator(30568)] = 59;
            // After the step-of-3 run ends at 30568, the arguments jump again (30591, 30610,
            // 30635, 30658), but the values keep their unbroken count from 60.
            valuesAvailable[BuilderDesigner.RebuildEmulator(30591)] = 60;
            valuesAvailable[BuilderDesigner.RebuildEmulator(30610)] = 61;
            valuesAvailable[BuilderDesigner.RebuildEmulator(30635)] = 62;
            valuesAvailable[BuilderDesigner.RebuildEmulator(30658)] = 63;
            // Not every argument follows the rising run. 31376 here, and 28812 and 29210 a few
            // entries later, lie outside the range of their neighbours, yet they get the next
            // consecutive value like any other entry (64, 68 and 71).
            valuesAvailable[BuilderDesigner.RebuildEmulator(31376)] = 64;
            valuesAvailable[BuilderDesigner.RebuildEmulator(30698)] = 65;
            valuesAvailable[BuilderDesigner.RebuildEmulator(30701)] = 66;
            valuesAvailable[BuilderDesigner.RebuildEmulator(30704)] = 67;
            valuesAvailable[BuilderDesigner.RebuildEmulator(28812)] = 68;
            valuesAvailable[BuilderDesigner.RebuildEmulator(30707)] = 69;
            valuesAvailable[BuilderDesigner.RebuildEmulator(30710)] = 70;
            valuesAvailable[BuilderDesigner.RebuildEmulator(29210)] = 71;
            valuesAvailable[BuilderDesigner.RebuildEmulator(30713)] = 72;
            valuesAvailable[BuilderDesigner.RebuildEmulator(30716)] = 73;
            valuesAvailable[BuilderDesigner.RebuildEmulator(30719)] = 74;
            valuesAvailable[BuilderDesigner.RebuildEmulator(30722)] = 75;
            valuesAvailable[BuilderDesigner.RebuildEmulator(30725)] = 76;
            valuesAvailable[BuilderDesigner.RebuildEmulator(30728)] = 77;
            valuesAvailable[BuilderDesigner.RebuildEmulator(30731)] = 78;
            valuesAvailable[BuilderDesigner.RebuildEmulator(30734)] = 79;
            valuesAvailable[BuilderDesigner.RebuildEmulator(30737)] = 80;
            valuesAvailable[BuilderDesigner.RebuildEmulator(30740)] = 81;
            valuesAvailable[BuilderDesigner.RebuildEmulator(30743)] = 82;
            valuesAvailable[BuilderDesigner.RebuildEmulator(30746)] = 83;
            valuesAvailable[BuilderDesigner.RebuildEmulator(30749)] = 84;
            valuesAvailable[BuilderDesigner.RebuildEmulator(30752)] = 85;
            valuesAvailable[BuilderDesigner.RebuildEmulator(30755)] = 86;
            valuesAvailable[BuilderDesigner.RebuildEmulator(30758)] = 87;
            valuesAvailable[BuilderDesigner.RebuildEmulator(30761)] = 88;
            valuesAvailable[BuilderDesigner.RebuildEmulator(30764)] = 89;
            valuesAvailable[BuilderDesigner.RebuildEmulator(30767)] = 90;
            valuesAvailable[BuilderDesigner.RebuildEmulator(30770)] = 91;
            valuesAvailable[BuilderDesigner.RebuildEmulator(30789)] = 92;
            valuesAvailable[BuilderDesigner.RebuildEmulator(30796)] = 93;
            valuesAvailable[BuilderDesigner.RebuildEmulator(30817)] = 94;
            // 31188 first appears here with value 95. It is passed again for 97, 109, 111, 112,
            // 117 and 125. Each repeat goes through the indexer, which overwrites instead of
            // throwing. If the call yields the same string each time, that key ends up holding
            // 125, and no key maps to 95, 97, 109, 111, 112 or 117.
            valuesAvailable[BuilderDesigner.RebuildEmulator(31188)] = 95;
            valuesAvailable[BuilderDesigner.RebuildEmulator(37162)] = 96;
            // This is the second use of 31188. Under the same equal-string condition, it replaces
            // 95 with 97 for that key, and the next repeat replaces 97 in turn.
            valuesAvailable[BuilderDesigner.RebuildEmulator(31188)] = 97;
            valuesAvailable[BuilderDesigner.RebuildEmulator(31201)] = 98;
            valuesAvailable[BuilderDesigner.RebuildEmulator(30909)] = 99;
            valuesAvailable[BuilderDesigner.RebuildEmulator(31230)] = 100;
            valuesAvailable[BuilderDesigner.RebuildEmulator(31311)] = 101;
            valuesAvailable[BuilderDesigner.RebuildEmulator(31108)] = 102;
            valuesAvailable[BuilderDesigner.RebuildEmulator(31121)] = 103;
            valuesAvailable[BuilderDesigner.RebuildEmulator(31398)] = 104;
            valuesAvailable[BuilderDesigner.RebuildEmulator(31328)] = 105;
            valuesAvailable[BuilderDesigner.RebuildEmulator(32422)] = 106;
            valuesAvailable[BuilderDesigner.RebuildEmulator(31029)] = 107;
            valuesAvailable[BuilderDesigner.RebuildEmulator(31630)] = 108;
            // This is another repeat of 31188, here with 109. Like the repeats for 111, 112 and
            // 117 just below, it holds only until the next assignment of the same key.
            valuesAvailable[BuilderDesigner.RebuildEmulator(31188)] = 109;
            valuesAvailable[BuilderDesigner.RebuildEmulator(32535)] = 110;
            valuesAvailable[BuilderDesigner.RebuildEmulator(31188)] = 111;
            valuesAvailable[BuilderDesigner.RebuildEmulator(31188)] = 112;
            // 30679 and 30178 here are lower than the arguments around them. Position in the
            // sequence, not the size of the argument, decides the value, so 30178 gets 114 even
            // though 30159 near the top got 6.
            valuesAvailable[BuilderDesigner.RebuildEmulator(30679)] = 113;
            valuesAvailable[BuilderDesigner.RebuildEmulator(30178)] = 114;
            valuesAvailable[BuilderDesigner.RebuildEmulator(30977)] = 115;
            valuesAvailable[BuilderDesigner.RebuildEmulator(31255)] = 116;
            valuesAvailable[BuilderDesigner.RebuildEmulator(31188)] = 117;
            valuesAvailable[BuilderDesigner.RebuildEmulator(31095)] = 118;
            valuesAvailable[BuilderDesigner.RebuildEmulator(31563)] = 119;
            valuesAvailable[BuilderDesigner.RebuildEmulator(31419)] = 120;
            valuesAvailable[BuilderDesigner.RebuildEmulator(31783)] = 121;
            valuesAvailable[BuilderDesigner.RebuildEmulator(32887)] = 122;
            valuesAvailable[BuilderDesigner.RebuildEmulator(31056)] = 123;
            valuesAvailable[BuilderDesigner.RebuildEmulator(31708)] = 124;
            // This is the last use of 31188. If every call with that argument returned the same
            // string, 125 is the value the key finally keeps, and a lookup of that string returns
            // 125.
            valuesAvailable[BuilderDesigner.RebuildEmulator(31188)] = 125;
            valuesAvailable[BuilderDesigner.RebuildEmulator(33000)] = 126;
            valuesAvailable[BuilderDesigner.RebuildEmulator(32516)] = 127;
            valuesAvailable[BuilderDesigner.RebuildEmulator(30838)] = 128;
            valuesAvailable[BuilderDesigner.RebuildEmulator(30859)] = 129;
            valuesAvailable[BuilderDesigner.RebuildEmulator(30868)] = 130;
            valuesAvailable[BuilderDesigner.RebuildEmulator(30937)] = 131;
            valuesAvailable[BuilderDesigner.RebuildEmulator(30902)] = 132;
            valuesAvailable[BuilderDesigner.RebuildEmulator(31888)] = 133;
            valuesAvailable[BuilderDesigner.RebuildEmulator(30922)] = 134;
            valuesAvailable[BuilderDesigner.RebuildEmulator(31473)] = 135;
            valuesAvailable[BuilderDesigner.RebuildEmulator(32064)] = 136;
            valuesAvailable[BuilderDesigner.RebuildEmulator(31581)] = 137;
            valuesAvailable[BuilderDesigner.RebuildEmulator(31002)] = 138;
            valuesAvailable[BuilderDesigner.RebuildEmulator(31757)] = 139;
            // 30276 was already passed near the top with value 13. Passed again here, it moves
            // that key to 140 if both calls return the same string, and then no key maps to 13.
            valuesAvailable[BuilderDesigner.RebuildEmulator(30276)] = 140;
            valuesAvailable[BuilderDesigner.RebuildEmulator(31981)] = 141;
            valuesAvailable[BuilderDesigner.RebuildEmulator(31430)] = 142;
            valuesAvailable[BuilderDesigner.RebuildEmulator(31907)] = 143;
            valuesAvailable[BuilderDesigner.RebuildEmulator(31824)] = 144;
            valuesAvailable[BuilderDesigner.RebuildEmulator(31958)] = 145;
            valuesAvailable[BuilderDesigner.RebuildEmulator(32037)] = 146;
            valuesAvailable[BuilderDesigner.RebuildEmulator(31387)] = 147;
            valuesAvailable[BuilderDesigner.RebuildEmulator(31778)] = 148;
            valuesAvailable[BuilderDesigner.RebuildEmulator(31169)] = 149;
            valuesAvailable[BuilderDesigner.RebuildEmulator(31140)] = 150;
            valuesAvailable[BuilderDesigner.RebuildEmulator(31499)] = 151;
            valuesAvailable[BuilderDesigner.RebuildEmulator(31734)] = 152;
            valuesAvailable[BuilderDesigner.RebuildEmulator(31635)] = 153;
            valuesAvailable[BuilderDesigner.RebuildEmulator(31282)] = 154;
            valuesAvailable[BuilderDesigner.RebuildEmulator(31854)] = 155;
            valuesAvailable[BuilderDesigner.RebuildEmulator(31809)] = 156;
            valuesAvailable[BuilderDesigner.RebuildEmulator(31931)] = 157;
            valuesAvailable[BuilderDesigner.RebuildEmulator(31351)] = 158;
            valuesAvailable[BuilderDesigner.RebuildEmulator(32138)] = 159;
            // After 30276, no argument in the rest of the table repeats one used before. Each of
            // these values stays with its key unless two different arguments return the same
            // string, in which case the later value replaces the earlier one.
            valuesAvailable[BuilderDesigner.RebuildEmulator(32083)] = 160;
            valuesAvailable[BuilderDesigner.RebuildEmulator(32096)] = 161;
            valuesAvailable[BuilderDesigner.RebuildEmulator(32162)] = 162;
            valuesAvailable[BuilderDesigner.RebuildEmulator(32119)] = 163;
            valuesAvailable[BuilderDesigner.RebuildEmulator(32151)] = 164;
            valuesAvailable[BuilderDesigner.RebuildEmulator(31576)] = 165;
            valuesAvailable[BuilderDesigner.RebuildEmulator(32175)] = 166;
            valuesAvailable[BuilderDesigner.RebuildEmulator(32247)] = 167;
            valuesAvailable[BuilderDesigner.RebuildEmulator(32192)] = 168;
            valuesAvailable[BuilderDesigner.RebuildEmulator(32205)] = 169;
            valuesAvailable[BuilderDesigner.RebuildEmulator(32228)] = 170;
            valuesAvailable[BuilderDesigner.RebuildEmulator(32315)] = 171;
            valuesAvailable[BuilderDesigner.RebuildEmulator(32260)] = 172;
            valuesAvailable[BuilderDesigner.RebuildEmulator(32273)] = 173;
            valuesAvailable[BuilderDesigner.RebuildEmulator(32296)] = 174;
            valuesAvailable[BuilderDesigner.RebuildEmulator(31802)] = 175;
            valuesAvailable[BuilderDesigner.RebuildEmulator(32328)] = 176;
            valuesAvailable[BuilderDesigner.RebuildEmulator(32396)] = 177;
            valuesAvailable[BuilderDesigner.RebuildEmulator(32341)] = 178;
            valuesAvailable[BuilderDesigner.RebuildEmulator(32354)] = 179;
            valuesAvailable[BuilderDesigner.RebuildEmulator(32409)] = 180;
            valuesAvailable[BuilderDesigner.RebuildEmulator(32377)] = 181;
            valuesAvailable[BuilderDesigner.RebuildEmulator(32020)] = 182;
            valuesAvailable[BuilderDesigner.RebuildEmulator(31617)] = 183;
            valuesAvailable[BuilderDesigner.RebuildEmulator(32490)] = 184;
            valuesAvailable[BuilderDesigner.RebuildEmulator(32435)] = 185;
            valuesAvailable[BuilderDesigner.RebuildEmulator(32448)] = 186;
            valuesAvailable[BuilderDesigner.RebuildEmulator(32471)] = 187;
            valuesAvailable[BuilderDesigner.RebuildEmulator(32503)] = 188;
            valuesAvailable[BuilderDesigner.RebuildEmulator(31843)] = 189;
            valuesAvailable[BuilderDesigner.RebuildEmulator(31713)] = 190;
            valuesAvailable[BuilderDesigner.RebuildEmulator(32603)] = 191;
            valuesAvailable[BuilderDesigner.RebuildEmulator(32548)] = 192;
            valuesAvailable[BuilderDesigner.RebuildEmulator(32561)] = 193;
            valuesAvailable[BuilderDesigner.RebuildEmulator(32627)] = 194;
            valuesAvailable[BuilderDesigner.RebuildEmulator(32584)] = 195;
            valuesAvailable[BuilderDesigner.RebuildEmulator(32616)] = 196;
            valuesAvailable[BuilderDesigner.RebuildEmulator(31660)] = 197;
            valuesAvailable[BuilderDesigner.RebuildEmulator(32640)] = 198;
            valuesAvailable[BuilderDesigner.RebuildEmulator(32712)] = 199;
            valuesAvailable[BuilderDesigner.RebuildEmulator(32657)] = 200;
            valuesAvailable[BuilderDesigner.RebuildEmulator(32670)] = 201;
            valuesAvailable[BuilderDesigner.RebuildEmulator(32693)] = 202;
            valuesAvailable[BuilderDesigner.RebuildEmulator(32780)] = 203;
            valuesAvailable[BuilderDesigner.RebuildEmulator(32725)] = 204;
            valuesAvailable[BuilderDesigner.RebuildEmulator(32738)] = 205;
            valuesAvailable[BuilderDesigner.RebuildEmulator(32761)] = 206;
            valuesAvailable[BuilderDesigner.RebuildEmulator(32013)] = 207;
            valuesAvailable[BuilderDesigner.RebuildEmulator(32793)] = 208;
            valuesAvailable[BuilderDesigner.RebuildEmulator(32861)] = 209;
            valuesAvailable[BuilderDesigner.RebuildEmulator(32806)] = 210;
            valuesAvailable[BuilderDesigner.RebuildEmulator(32819)] = 211;
            // This is the final entry, so the values run from 0 to 222 without gaps across 223
            // assignments. Because 31188 is passed seven times and 30276 twice, only 216 distinct
            // arguments are used. If each argument always returns one fixed string, the finished
            // dictionary has at most 216 keys.
            valuesAvailable[BuilderDesigner.RebuildEmulator(32874)] = 212;
            valuesAvailable[BuilderDesigner.RebuildEmulator(32842)] = 213;
            valuesAvailable[BuilderDesigner.RebuildEmulator(31875)] = 214;
            valuesAvailable[BuilderDesigner.RebuildEmulator(31695)] = 215;
            valuesAvailable[BuilderDesigner.RebuildEmulator(32955)] = 216;
            valuesAvailable[BuilderDesigner.RebuildEmulator(32900)] = 217;
            valuesAvailable[BuilderDesigner.RebuildEmulator(32913)] = 218;
            valuesAvailable[BuilderDesigner.RebuildEmulator(32936)] = 219;
            valuesAvailable[BuilderDesigner.RebuildEmulator(32968)] = 220;
            valuesAvailable[BuilderDesigner.RebuildEmulator(31920)] = 221;
            valuesAvailable[BuilderDesigner.RebuildEmulator(32981)] = 222;
        }
    }
}
