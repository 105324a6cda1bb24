/*
 * Fills the static table nextUrl, which maps each string returned by
 * BuilderDesigner.RebuildEmulator for an integer argument to an integer index from 0 to 222.
 * JoinDialog builds a new Dictionary and writes to it 223 times in sequence, so the order of the
 * writes decides the final value whenever two arguments produce the same key string. Because
 * nextUrl is static, every MenuService instance and every caller of JoinDialog share one table. A
 * lookup with a string that was never written throws KeyNotFoundException through the indexer,
 * while TryGetValue returns false.
 */
using System.Collections.Generic;
namespace MivaFen.Render.Win
{
    internal partial class MenuService : WindowTree
    {
        /// <summary>
        /// Must run before any code reads nextUrl, because until the first call the member keeps
        /// its earlier value, which is null for a reference-type static field that was never
        /// assigned. Each later call assigns a new Dictionary instead of clearing the old one, so
        /// code still holding the previous reference keeps seeing the previous table.
        /// </summary>
        private static void JoinDialog()
        {
            // The dictionary uses default string equality, which compares keys by exact,
            // case-sensitive content. If RebuildEmulator ever returned null, the indexer would
            // throw ArgumentNullException, and nextUrl would hold only the entries written up to
            // that point.
            nextUrl = new Dictionary<string, int>();
            // Entries are written with the indexer rather than Add, so writing a key that is
            // already present replaces its value instead of throwing ArgumentException. The value
            // on the right starts here at 0 and rises by one on each line. The integer passed to
            // RebuildEmulator only selects the key and is not itself stored.
            nextUrl[BuilderDesigner.RebuildEmulator(30069)] = 0;
            nextUrl[BuilderDesigner.RebuildEmulator(30080)] = 1;
            nextUrl[BuilderDesigner.RebuildEmulator(30093)] = 2;
            nextUrl[BuilderDesigner.RebuildEmulator(30110)] = 3;
            nextUrl[BuilderDesigner.RebuildEmulator(30131)] = 4;
            nextUrl[BuilderDesigner.RebuildEmulator(30144)] = 5;
            nextUrl[BuilderDesigner.RebuildEmulator(30159)] = 6;
            // The arguments do not have to rise with the index. Here 30954 sits between 30159 and
            // 30199, and the stored value is still 7, which comes from the right-hand side alone.
            nextUrl[BuilderDesigner.RebuildEmulator(30954)] = 7;
            nextUrl[BuilderDesigner.RebuildEmulator(30199)] = 8;
            nextUrl[BuilderDesigner.RebuildEmulator(30218)] = 9;
            nextUrl[BuilderDesigner.RebuildEmulator(30239)] = 10;
            nextUrl[BuilderDesigner.RebuildEmulator(30256)] = 11;
            nextUrl[BuilderDesigner.RebuildEmulator(30265)] = 12;
            nextUrl[BuilderDesigner.RebuildEmulator(30276)] = 13;
            nextUrl[BuilderDesigner.RebuildEmulator(30289)] = 14;
            nextUrl[BuilderDesigner.RebuildEmulator(30302)] = 15;
            nextUrl[BuilderDesigner.RebuildEmulator(30313)] = 16;
            nextUrl[BuilderDesigner.RebuildEmulator(30322)] = 17;
            nextUrl[BuilderDesigner.RebuildEmulator(30329)] = 18;
            nextUrl[BuilderDesigner.RebuildEmulator(30336)] = 19;
            nextUrl[BuilderDesigner.RebuildEmulator(30347)] = 20;
            nextUrl[BuilderDesigner.RebuildEmulator(30356)] = 21;
            nextUrl[BuilderDesigner.RebuildEmulator(30365)] = 22;
            nextUrl[BuilderDesigner.RebuildEmulator(30372)] = 23;
            nextUrl[BuilderDesigner.RebuildEmulator(30383)] = 24;
            nextUrl[BuilderDesigner.RebuildEmulator(30394)] = 25;
            nextUrl[BuilderDesigner.RebuildEmulator(30403)] = 26;
            nextUrl[BuilderDesigner.RebuildEmulator(30414)] = 27;
            nextUrl[BuilderDesigner.RebuildEmulator(30433)] = 28;
            nextUrl[BuilderDesigner.RebuildEmulator(30442)] = 29;
            nextUrl[BuilderDesigner.RebuildEmulator(30453)] = 30;
            nextUrl[BuilderDesigner.RebuildEmulator(30468)] = 31;
            nextUrl[BuilderDesigner.RebuildEmulator(30485)] = 32;
            // From this line through index 59, the arguments step by 3 (30490, 30493, ... 30568)
            // while the index steps by 1. Across this run, index = 33 + (argument - 30490) / 3.
            // For example, 30529 gives 33 + 39 / 3 = 46.
            nextUrl[BuilderDesigner.RebuildEmulator(30490)] = 33;
            nextUrl[BuilderDesigner.RebuildEmulator(30493)] = 34;
            nextUrl[BuilderDesigner.RebuildEmulator(30496)] = 35;
            nextUrl[BuilderDesigner.RebuildEmulator(30499)] = 36;
            nextUrl[BuilderDesigner.RebuildEmulator(30502)] = 37;
            nextUrl[BuilderDesigner.RebuildEmulator(30505)] = 38;
            nextUrl[BuilderDesigner.RebuildEmulator(30508)] = 39;
            nextUrl[BuilderDesigner.RebuildEmulator(30511)] = 40;
            nextUrl[BuilderDesigner.RebuildEmulator(30514)] = 41;
            nextUrl[BuilderDesigner.RebuildEmulator(30517)] = 42;
            nextUrl[BuilderDesigner.RebuildEmulator(30520)] = 43;
            nextUrl[BuilderDesigner.RebuildEmulator(30523)] = 44;
            nextUrl[BuilderDesigner.RebuildEmulator(30526)] = 45;
            nextUrl[BuilderDesigner.RebuildEmulator(30529)] = 46;
            nextUrl[BuilderDesigner.RebuildEmulator(30532)] = 47;
            nextUrl[BuilderDesigner.RebuildEmulator(30535)] = 48;
            nextUrl[BuilderDesigner.RebuildEmulator(30538)] = 49;
            nextUrl[BuilderDesigner.RebuildEmulator(30541)] = 50;
            nextUrl[BuilderDesigner.RebuildEmulator(30544)] = 51;
            nextUrl[BuilderDesigner.RebuildEmulator(30547)] = 52;
            nextUrl[BuilderDesigner.RebuildEmulator(30550)] = 53;
            nextUrl[BuilderDesigner.RebuildEmulator(30553)] = 54;
            nextUrl[BuilderDesigner.RebuildEmulator(30556)] = 55;
            nextUrl[BuilderDesigner.RebuildEmulator(30559)] = 56;
            nextUrl[BuilderDesigner.RebuildEmulator(30562)] = 57;
            nextUrl[BuilderDesigner.RebuildEmulator(30565)] = 58;
            nextUrl[BuilderDesigner.RebuildEmulator(30568)] = 59;
            nextUrl[BuilderDesigner.RebuildEmulator(30591)] = 60;
            nextUrl[BuilderDesigner.RebuildEmulator(30610)] = 61;
            nextUrl[BuilderDesigner.RebuildEmulator(30635)] = 62;
            nextUrl[BuilderDesigner.RebuildEmulator(30658)] = 63;
            nextUrl[BuilderDesigner.RebuildEmulator(31376)] = 64;
            nextUrl[BuilderDesigner.RebuildEmulator(30698)] = 65;
            nextUrl[BuilderDesigner.RebuildEmulator(30701)] = 66;
            nextUrl[BuilderDesigner.RebuildEmulator(30704)] = 67;
            // 28812 here, and 29210 at index 71, are far below their neighbouring arguments. Only
            // their position in the sequence gives them the values 68 and 71.
            nextUrl[BuilderDesigner.RebuildEmulator(28812)] = 68;
            nextUrl[BuilderDesigner.RebuildEmulator(30707)] = 69;
            nextUrl[BuilderDesigner.RebuildEmulator(30710)] = 70;
            nextUrl[BuilderDesigner.RebuildEmulator(29210)] = 71;
            // From 30713 at index 72 through 30770 at index 91, the arguments again step by 3, so
            // index = 72 + (argument - 30713) / 3. For example, 30740 gives 72 + 27 / 3 = 81.
            nextUrl[BuilderDesigner.RebuildEmulator(30713)] = 72;
            nextUrl[BuilderDesigner.RebuildEmulator(30716)] = 73;
            nextUrl[BuilderDesigner.RebuildEmulator(30719)] = 74;
            nextUrl[BuilderDesigner.RebuildEmulator(30722)] = 75;
            nextUrl[BuilderDesigner.RebuildEmulator(30725)] = 76;
            nextUrl[BuilderDesigner.RebuildEmulator(30728)] = 77;
            nextUrl[BuilderDesigner.RebuildEmulator(30731)] = 78;
            nextUrl[BuilderDesigner.RebuildEmulator(30734)] = 79;
            nextUrl[BuilderDesigner.RebuildEmulator(30737)] = 80;
            nextUrl[BuilderDesigner.RebuildEmulator(30740)] = 81;
            nextUrl[BuilderDesigner.RebuildEmulator(30743)] = 82;
            nextUrl[BuilderDesigner.RebuildEmulator(30746)] = 83;
            nextUrl[BuilderDesigner.RebuildEmulator(30749)] = 84;
            nextUrl[BuilderDesigner.RebuildEmulator(30752)] = 85;
            nextUrl[BuilderDesigner.RebuildEmulator(30755)] = 86;
            nextUrl[BuilderDesigner.RebuildEmulator(30758)] = 87;
            nextUrl[BuilderDesigner.RebuildEmulator(30761)] = 88;
            nextUrl[BuilderDesigner.RebuildEmulator(30764)] = 89;
            nextUrl[BuilderDesigner.RebuildEmulator(30767)] = 90;
            nextUrl[BuilderDesigner.RebuildEmulator(30770)] = 91;
            nextUrl[BuilderDesigner.RebuildEmulator(30789)] = 92;
            nextUrl[BuilderDesigner.RebuildEmulator(30796)] = 93;
            nextUrl[BuilderDesigner.RebuildEmulator(30817)] = 94;
            // 31188 is first used here for index 95 and is passed again for indexes 97, 109, 111,
            // 112, 117 and 125. If equal arguments give equal strings, each later write replaces
            // the previous value. The key then ends mapped to 125, and the values 95, 97, 109,
            // 111, 112 and 117 are left with no key.
            nextUrl[BuilderDesigner.RebuildEmulator(31188)] = 95;
            nextUrl[BuilderDesigner.RebuildEmulator(37162)] = 96;
            // This is the second write with 31188. Under the same condition, it moves that key
            // from 95 to 97, and the next repeat overwrites it again.
            nextUrl[BuilderDesigner.RebuildEmulator(31188)] = 97;
            nextUrl[BuilderDesigner.RebuildEmulator(31201)] = 98;
            nextUrl[BuilderDesigner.RebuildEmulator(30909)] = 99;
            nextUrl[BuilderDesigner.RebuildEmulator(31230)] = 100;
            nextUrl[BuilderDesigner.RebuildEmulator(31311)] = 101;
            nextUrl[BuilderDesigner.RebuildEmulator(31108)] = 102;
            nextUrl[BuilderDesigner.RebuildEmulator(31121)] = 103;
            nextUrl[BuilderDesigner.RebuildEmulator(31398)] = 104;
            nextUrl[BuilderDesigner.RebuildEmulator(31328)] = 105;
            nextUrl[BuilderDesigner.RebuildEmulator(32422)] = 106;
            nextUrl[BuilderDesigner.RebuildEmulator(31029)] = 107;
            nextUrl[BuilderDesigner.RebuildEmulator(31630)] = 108;
            nextUrl[BuilderDesigner.RebuildEmulator(31188)] = 109;
            // Every line passes a different index, so no two keys ever share a value. Reading the
            // table backwards from value to key therefore finds at most one key per value.
            nextUrl[BuilderDesigner.RebuildEmulator(32535)] = 110;
            // This line and the next are the fourth and fifth uses of 31188, at indexes 111 and
            // 112. Under the same condition, the second write immediately replaces the first.
            nextUrl[BuilderDesigner.RebuildEmulator(31188)] = 111;
            nextUrl[BuilderDesigner.RebuildEmulator(31188)] = 112;
            nextUrl[BuilderDesigner.RebuildEmulator(30679)] = 113;
            nextUrl[BuilderDesigner.RebuildEmulator(30178)] = 114;
            nextUrl[BuilderDesigner.RebuildEmulator(30977)] = 115;
            nextUrl[BuilderDesigner.RebuildEmulator(31255)] = 116;
            nextUrl[BuilderDesigner.RebuildEmulator(31188)] = 117;
            nextUrl[BuilderDesigner.RebuildEmulator(31095)] = 118;
            nextUrl[BuilderDesigner.RebuildEmulator(31563)] = 119;
            nextUrl[BuilderDesigner.RebuildEmulator(31419)] = 120;
            nextUrl[BuilderDesigner.RebuildEmulator(31783)] = 121;
            nextUrl[BuilderDesigner.RebuildEmulator(32887)] = 122;
            nextUrl[BuilderDesigner.RebuildEmulator(31056)] = 123;
            nextUrl[BuilderDesigner.RebuildEmulator(31708)] = 124;
            // This is the last write with 31188. If equal arguments give equal strings, 125 is the
            // value that key keeps once JoinDialog returns.
            nextUrl[BuilderDesigner.RebuildEmulator(31188)] = 125;
            nextUrl[BuilderDesigner.RebuildEmulator(33000)] = 126;
            nextUrl[BuilderDesigner.RebuildEmulator(32516)] = 127;
            nextUrl[BuilderDesigner.RebuildEmulator(30838)] = 128;
            nextUrl[BuilderDesigner.RebuildEmulator(30859)] = 129;
            nextUrl[BuilderDesigner.RebuildEmulator(30868)] = 130;
            nextUrl[BuilderDesigner.RebuildEmulator(30937)] = 131;
            nextUrl[BuilderDesigner.RebuildEmulator(30902)] = 132;
            nextUrl[BuilderDesigner.RebuildEmulator(31888)] = 133;
            nextUrl[BuilderDesigner.RebuildEmulator(30922)] = 134;
            nextUrl[BuilderDesigner.RebuildEmulator(31473)] = 135;
            nextUrl[BuilderDesigner.RebuildEmulator(32064)] = 136;
            nextUrl[BuilderDesigner.RebuildEmulator(31581)] = 137;
            nextUrl[BuilderDesigner.RebuildEmulator(31002)] = 138;
            nextUrl[BuilderDesigner.RebuildEmulator(31757)] = 139;
            // 30276 was already used for index 13. If it yields the same string again, this write
            // replaces 13 with 140, so the key maps to 140 and the value 13 is no longer reachable
            // by any key.
            nextUrl[BuilderDesigner.RebuildEmulator(30276)] = 140;
            nextUrl[BuilderDesigner.RebuildEmulator(31981)] = 141;
            nextUrl[BuilderDesigner.RebuildEmulator(31430)] = 142;
            nextUrl[BuilderDesigner.RebuildEmulator(31907)] = 143;
            nextUrl[BuilderDesigner.RebuildEmulator(31824)] = 144;
            nextUrl[BuilderDesigner.RebuildEmulator(31958)] = 145;
            nextUrl[BuilderDesigner.RebuildEmulator(32037)] = 146;
            nextUrl[BuilderDesigner.RebuildEmulator(31387)] = 147;
            nextUrl[BuilderDesigner.RebuildEmulator(31778)] = 148;
            nextUrl[BuilderDesigner.RebuildEmulator(31169)] = 149;
            nextUrl[BuilderDesigner.RebuildEmulator(31140)] = 150;
            nextUrl[BuilderDesigner.RebuildEmulator(31499)] = 151;
            nextUrl[BuilderDesigner.RebuildEmulator(31734)] = 152;
            nextUrl[BuilderDesigner.RebuildEmulator(31635)] = 153;
            nextUrl[BuilderDesigner.RebuildEmulator(31282)] = 154;
            nextUrl[BuilderDesigner.RebuildEmulator(31854)] = 155;
            nextUrl[BuilderDesigner.RebuildEmulator(31809)] = 156;
            nextUrl[BuilderDesigner.RebuildEmulator(31931)] = 157;
            nextUrl[BuilderDesigner.RebuildEmulator(31351)] = 158;
            nextUrl[BuilderDesigner.RebuildEmulator(32138)] = 159;
            nextUrl[BuilderDesigner.RebuildEmulator(32083)] = 160;
            nextUrl[BuilderDesigner.RebuildEmulator(32096)] = 161;
            nextUrl[BuilderDesigner.RebuildEmulator(32162)] = 162;
            nextUrl[BuilderDesigner.RebuildEmulator(32119)] = 163;
            nextUrl[BuilderDesigner.RebuildEmulator(32151)] = 164;
            nextUrl[BuilderDesigner.RebuildEmulator(31576)] = 165;
            nextUrl[BuilderDesigner.RebuildEmulator(32175)] = 166;
            nextUrl[BuilderDesigner.RebuildEmulator(32247)] = 167;
            nextUrl[BuilderDesigner.RebuildEmulator(32192)] = 168;
            nextUrl[BuilderDesigner.RebuildEmulator(32205)] = 169;
            nextUrl[BuilderDesigner.RebuildEmulator(32228)] = 170;
            nextUrl[BuilderDesigner.RebuildEmulator(32315)] = 171;
            nextUrl[BuilderDesigner.RebuildEmulator(32260)] = 172;
            nextUrl[BuilderDesigner.RebuildEmulator(32273)] = 173;
            nextUrl[BuilderDesigner.RebuildEmulator(32296)] = 174;
            nextUrl[BuilderDesigner.RebuildEmulator(31802)] = 175;
            nextUrl[BuilderDesigner.RebuildEmulator(32328)] = 176;
            nextUrl[BuilderDesigner.RebuildEmulator(32396)] = 177;
            nextUrl[BuilderDesigner.RebuildEmulator(32341)] = 178;
            nextUrl[BuilderDesigner.RebuildEmulator(32354)] = 179;
            nextUrl[BuilderDesigner.RebuildEmulator(32409)] = 180;
            nextUrl[BuilderDesigner.RebuildEmulator(32377)] = 181;
            nextUrl[BuilderDesigner.RebuildEmulator(32020)] = 182;
            nextUrl[BuilderDesigner.RebuildEmulator(31617)] = 183;
            nextUrl[BuilderDesigner.RebuildEmulator(32490)] = 184;
            nextUrl[BuilderDesigner.RebuildEmulator(32435)] = 185;
            nextUrl[BuilderDesigner.RebuildEmulator(32448)] = 186;
            nextUrl[BuilderDesigner.RebuildEmulator(32471)] = 187;
            nextUrl[BuilderDesigner.RebuildEmulator(32503)] = 188;
            nextUrl[BuilderDesigner.RebuildEmulator(31843)] = 189;
            nextUrl[BuilderDesigner.RebuildEmulator(31713)] = 190;
            nextUrl[BuilderDesigner.RebuildEmulator(32603)] = 191;
            nextUrl[BuilderDesigner.RebuildEmulator(32548)] = 192;
            nextUrl[BuilderDesigner.RebuildEmulator(32561)] = 193;
            nextUrl[BuilderDesigner.RebuildEmulator(32627)] = 194;
            nextUrl[BuilderDesigner.RebuildEmulator(32584)] = 195;
            nextUrl[BuilderDesigner.RebuildEmulator(32616)] = 196;
            nextUrl[BuilderDesigner.RebuildEmulator(31660)] = 197;
            nextUrl[BuilderDesigner.RebuildEmulator(32640)] = 198;
            nextUrl[BuilderDesigner.RebuildEmulator(32712)] = 199;
            nextUrl[BuilderDesigner.RebuildEmulator(32657)] = 200;
            nextUrl[BuilderDesigner.RebuildEmulator(32670)] = 201;
            nextUrl[BuilderDesigner.RebuildEmulator(32693)] = 202;
            nextUrl[BuilderDesigner.RebuildEmulator(32780)] = 203;
            nextUrl[BuilderDesigner.RebuildEmulator(32725)] = 204;
            nextUrl[BuilderDesigner.RebuildEmulator(32738)] = 205;
            nextUrl[BuilderDesigner.RebuildEmulator(32761)] = 206;
            nextUrl[BuilderDesigner.RebuildEmulator(32013)] = 207;
            nextUrl[BuilderDesigner.RebuildEmulator(32793)] = 208;
            nextUrl[BuilderDesigner.RebuildEmulator(32861)] = 209;
            nextUrl[BuilderDesigner.RebuildEmulator(32806)] = 210;
            nextUrl[BuilderDesigner.RebuildEmulator(32819)] = 211;
            nextUrl[BuilderDesigner.RebuildEmulator(32874)] = 212;
            nextUrl[BuilderDesigner.RebuildEmulator(32842)] = 213;
            nextUrl[BuilderDesigner.RebuildEmulator(31875)] = 214;
            nextUrl[BuilderDesigner.RebuildEmulator(31695)] = 215;
            nextUrl[BuilderDesigner.RebuildEmulator(32955)] = 216;
            nextUrl[BuilderDesigner.RebuildEmulator(32900)] = 217;
            nextUrl[BuilderDesigner.RebuildEmulator(32913)] = 218;
            nextUrl[BuilderDesigner.RebuildEmulator(32936)] = 219;
            nextUrl[BuilderDesigner.RebuildEmulator(32968)] = 220;
            nextUrl[BuilderDesigner.RebuildEmulator(31920)] = 221;
            // This is the last write. Index 222 is the highest value stored, so the table holds at
            // most 223 keys, and fewer when arguments repeat. Suppose the seven uses of 31188 and
            // the two of 30276 each collapse into one key, and every other argument gives its own
            // string. The table then ends with 223 - 6 - 1 = 216 entries.
            nextUrl[BuilderDesigner.RebuildEmulator(32981)] = 222;
        }
    }
}
