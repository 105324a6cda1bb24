/*
 * Builds a static lookup table that maps the string PartitionAttribute.ListMethod returns for each
 * number in a fixed list to a small integer index. AddStore creates a new Dictionary<string, int>,
 * stores it in the static field previousCaption, and then fills it with one assignment per line.
 * The values run from 0 to 222, and each value is the position of its assignment in the list, not
 * anything derived from the number passed to ListMethod. Every entry goes through the indexer, so
 * a key that comes up again replaces its earlier value instead of throwing. Any reader of
 * previousCaption sees the map built by the most recent call.
 */
namespace MivaFen.Render.Win {
    internal partial class ClientSet : DomainManager {
        /// <summary>
        /// Rebuilds the whole map on every call and never checks whether previousCaption already
        /// holds one, so a second call discards the old dictionary and repeats all 223 ListMethod
        /// calls. Given the same ListMethod results, repeated calls end with the same contents.
        /// </summary>
        private static void AddStore() {
            // The field points at the new, empty dictionary before any entry is added, so code
            // that reads previousCaption while this method runs sees only the entries added so
            // far. The dictionary uses the default string comparer, which is ordinal and
            // case-sensitive, so a lookup must use exactly the string ListMethod returned.
            previousCaption = new System.Collections.Generic.Dictionary<string, int>();
            // Each line pairs ListMethod(n) with the next index in sequence. For example, 30069
            // maps to 0 and the next line's 30080 maps to 1. The indexer adds the key if it is new
            // and overwrites the value if it exists. A null key from ListMethod would make the
            // indexer throw ArgumentNullException and stop the fill partway.
            previousCaption[PartitionAttribute.ListMethod(30069)] = 0;
            previousCaption[PartitionAttribute.ListMethod(30080)] = 1;
            previousCaption[PartitionAttribute.ListMethod(30093)] = 2;
            previousCaption[PartitionAttribute.ListMethod(30110)] = 3;
            previousCaption[PartitionAttribute.ListMethod(30131)] = 4;
            previousCaption[PartitionAttribute.ListMethod(30144)] = 5;
            previousCaption[PartitionAttribute.ListMethod(30159)] = 6;
            // The arguments are not in ascending order: 30954 sits between 30159 and 30199 and
            // still gets 7. The index depends only on where the line stands, so moving or
            // inserting a line shifts which string maps to which number for every later line.
            previousCaption[PartitionAttribute.ListMethod(30954)] = 7;
            previousCaption[PartitionAttribute.ListMethod(30199)] = 8;
            previousCaption[PartitionAttribute.ListMethod(30218)] = 9;
            previousCaption[PartitionAttribute.ListMethod(30239)] = 10;
            previousCaption[PartitionAttribute.ListMethod(30256)] = 11;
            previousCaption[PartitionAttribute.ListMethod(30265)] = 12;
            // ListMethod(30276) is written here with 13 and again near the end with 140. The later
            // write wins, so once AddStore returns, this string looks up as 140. If ListMethod
            // gives distinct strings for distinct arguments, no key is left mapped to 13.
            previousCaption[PartitionAttribute.ListMethod(30276)] = 13;
            previousCaption[PartitionAttribute.ListMethod(30289)] = 14;
            previousCaption[PartitionAttribute.ListMethod(30302)] = 15;
            previousCaption[PartitionAttribute.ListMethod(30313)] = 16;
            previousCaption[PartitionAttribute.ListMethod(30322)] = 17;
            previousCaption[PartitionAttribute.ListMethod(30329)] = 18;
            previousCaption[PartitionAttribute.ListMethod(30336)] = 19;
            previousCaption[PartitionAttribute.ListMethod(30347)] = 20;
            previousCaption[PartitionAttribute.ListMethod(30356)] = 21;
            previousCaption[PartitionAttribute.ListMethod(30365)] = 22;
            previousCaption[PartitionAttribute.ListMethod(30372)] = 23;
            previousCaption[PartitionAttribute.ListMethod(30383)] = 24;
            previousCaption[PartitionAttribute.ListMethod(30394)] = 25;
            previousCaption[PartitionAttribute.ListMethod(30403)] = 26;
            previousCaption[PartitionAttribute.ListMethod(30414)] = 27;
            previousCaption[PartitionAttribute.ListMethod(30433)] = 28;
            previousCaption[PartitionAttribute.ListMethod(30442)] = 29;
            previousCaption[PartitionAttribute.ListMethod(30453)] = 30;
            previousCaption[PartitionAttribute.ListMethod(30468)] = 31;
            previousCaption[PartitionAttribute.ListMethod(30485)] = 32;
            // From 30490 up to 30568, the argument rises by 3 on each line while the index rises
            // by 1. In that run the index equals (n − 30490) / 3 + 33, so 30529 gives 39 / 3 + 33
            // = 46, matching its line. The pattern is only a property of the table, and the code
            // does not compute it.
            previousCaption[PartitionAttribute.ListMethod(30490)] = 33;
            previousCaption[PartitionAttribute.ListMethod(30493)] = 34;
            previousCaption[PartitionAttribute.ListMethod(30496)] = 35;
            previousCaption[PartitionAttribute.ListMethod(30499)] = 36;
            previousCaption[PartitionAttribute.ListMethod(30502)] = 37;
            previousCaption[PartitionAttribute.ListMethod(30505)] = 38;
            previousCaption[PartitionAttribute.ListMethod(30508)] = 39;
            previousCaption[PartitionAttribute.ListMethod(30511)] = 40;
            previousCaption[PartitionAttribute.ListMethod(30514)] = 41;
            previousCaption[PartitionAttribute.ListMethod(30517)] = 42;
            previousCaption[PartitionAttribute.ListMethod(30520)] = 43;
            previousCaption[PartitionAttribute.ListMethod(30523)] = 44;
            previousCaption[PartitionAttribute.ListMethod(30526)] = 45;
            previousCaption[PartitionAttribute.ListMethod(30529)] = 46;
            previousCaption[PartitionAttribute.ListMethod(30532)] = 47;
            previousCaption[PartitionAttribute.ListMethod(30535)] = 48;
            previousCaption[PartitionAttribute.ListMethod(30538)] = 49;
            previousCaption[PartitionAttribute.ListMethod(30541)] = 50;
            previousCaption[PartitionAttribute.ListMethod(30544)] = 51;
            previousCaption[PartitionAttribute.ListMethod(30547)] = 52;
            previousCaption[PartitionAttribute.ListMethod(30550)] = 53;
            previousCaption[PartitionAttribute.ListMethod(30553)] = 54;
            previousCaption[PartitionAttribute.ListMethod(30556)] = 55;
            previousCaption[PartitionAttribute.ListMethod(30559)] = 56;
            previousCaption[PartitionAttribute.ListMethod(30562)] = 57;
            previousCaption[PartitionAttribute.ListMethod(30565)] = 58;
            previousCaption[PartitionAttribute.ListMethod(30568)] = 59;
            previousCaption[PartitionAttribute.ListMethod(30591)] = 60;
            previousCaption[PartitionAttribute.ListMethod(30610)] = 61;
            previousCaption[PartitionAttribute.ListMethod(30635)] = 62;
            previousCaption[PartitionAttribute.ListMethod(30658)] = 63;
            // 31376 breaks the run and takes 64. A little further down, 28812 takes 68 and 29210
            // takes 71, although both are far below their neighbours. Sorting these lines by
            // argument would therefore reassign most indexes after this point.
            previousCaption[PartitionAttribute.ListMethod(31376)] = 64;
            previousCaption[PartitionAttribute.ListMethod(30698)] = 65;
            previousCaption[PartitionAttribute.ListMethod(30701)] = 66;
            previousCaption[PartitionAttribute.ListMethod(30704)] = 67;
            previousCaption[PartitionAttribute.ListMethod(28812)] = 68;
            previousCaption[PartitionAttribute.ListMethod(30707)] = 69;
            previousCaption[PartitionAttribute.ListMethod(30710)] = 70;
            previousCaption[PartitionAttribute.ListMethod(29210)] = 71;
            previousCaption[PartitionAttribute.ListMethod(30713)] = 72;
            previousCaption[PartitionAttribute.ListMethod(30716)] = 73;
            previousCaption[PartitionAttribute.ListMethod(30719)] = 74;
            previousCaption[PartitionAttribute.ListMethod(30722)] = 75;
            previousCaption[PartitionAttribute.ListMethod(30725)] = 76;
            previousCaption[PartitionAttribute.ListMethod(30728)] = 77;
            previousCaption[PartitionAttribute.ListMethod(30731)] = 78;
            previousCaption[PartitionAttribute.ListMethod(30734)] = 79;
            previousCaption[PartitionAttribute.ListMethod(30737)] = 80;
            previousCaption[PartitionAttribute.ListMethod(30740)] = 81;
            previousCaption[PartitionAttribute.ListMethod(30743)] = 82;
            previousCaption[PartitionAttribute.ListMethod(30746)] = 83;
            previousCaption[PartitionAttribute.ListMethod(30749)] = 84;
            previousCaption[PartitionAttribute.ListMethod(30752)] = 85;
            previousCaption[PartitionAttribute.ListMethod(30755)] = 86;
            previousCaption[PartitionAttribute.ListMethod(30758)] = 87;
            previousCaption[PartitionAttribute.ListMethod(30761)] = 88;
            previousCaption[PartitionAttribute.ListMethod(30764)] = 89;
            previousCaption[PartitionAttribute.ListMethod(30767)] = 90;
            previousCaption[PartitionAttribute.ListMethod(30770)] = 91;
            previousCaption[PartitionAttribute.ListMethod(30789)] = 92;
            previousCaption[PartitionAttribute.ListMethod(30796)] = 93;
            previousCaption[PartitionAttribute.ListMethod(30817)] = 94;
            // ListMethod(31188) is assigned seven times in this method, with 95, 97, 109, 111,
            // 112, 117 and 125. Each write replaces the previous one, so only the last value
            // remains.
            previousCaption[PartitionAttribute.ListMethod(31188)] = 95;
            previousCaption[PartitionAttribute.ListMethod(37162)] = 96;
            // Second write for 31188, replacing 95 with 97. The value 37162 → 96 on the line above
            // sits between the two writes and is unaffected by them.
            previousCaption[PartitionAttribute.ListMethod(31188)] = 97;
            previousCaption[PartitionAttribute.ListMethod(31201)] = 98;
            previousCaption[PartitionAttribute.ListMethod(30909)] = 99;
            previousCaption[PartitionAttribute.ListMethod(31230)] = 100;
            previousCaption[PartitionAttribute.ListMethod(31311)] = 101;
            previousCaption[PartitionAttribute.ListMethod(31108)] = 102;
            previousCaption[PartitionAttribute.ListMethod(31121)] = 103;
            previousCaption[PartitionAttribute.ListMethod(31398)] = 104;
            previousCaption[PartitionAttribute.ListMethod(31328)] = 105;
            previousCaption[PartitionAttribute.ListMethod(32422)] = 106;
            previousCaption[PartitionAttribute.ListMethod(31029)] = 107;
            previousCaption[PartitionAttribute.ListMethod(31630)] = 108;
            // Third write for 31188, overwriting 97 with 109. If ListMethod returns distinct
            // strings for distinct arguments, indexes 95 and 97 now belong to no key.
            previousCaption[PartitionAttribute.ListMethod(31188)] = 109;
            previousCaption[PartitionAttribute.ListMethod(32535)] = 110;
            previousCaption[PartitionAttribute.ListMethod(31188)] = 111;
            // The fifth and sixth writes for 31188 come on consecutive lines, so 111 lasts for
            // only one assignment before 112 replaces it.
            previousCaption[PartitionAttribute.ListMethod(31188)] = 112;
            previousCaption[PartitionAttribute.ListMethod(30679)] = 113;
            previousCaption[PartitionAttribute.ListMethod(30178)] = 114;
            previousCaption[PartitionAttribute.ListMethod(30977)] = 115;
            previousCaption[PartitionAttribute.ListMethod(31255)] = 116;
            previousCaption[PartitionAttribute.ListMethod(31188)] = 117;
            previousCaption[PartitionAttribute.ListMethod(31095)] = 118;
            previousCaption[PartitionAttribute.ListMethod(31563)] = 119;
            previousCaption[PartitionAttribute.ListMethod(31419)] = 120;
            previousCaption[PartitionAttribute.ListMethod(31783)] = 121;
            previousCaption[PartitionAttribute.ListMethod(32887)] = 122;
            previousCaption[PartitionAttribute.ListMethod(31056)] = 123;
            previousCaption[PartitionAttribute.ListMethod(31708)] = 124;
            // Final write for 31188. After AddStore finishes, a lookup of this string returns 125,
            // and none of the indexes 95, 97, 109, 111, 112 or 117 can be reached through it.
            previousCaption[PartitionAttribute.ListMethod(31188)] = 125;
            previousCaption[PartitionAttribute.ListMethod(33000)] = 126;
            previousCaption[PartitionAttribute.ListMethod(32516)] = 127;
            previousCaption[PartitionAttribute.ListMethod(30838)] = 128;
            previousCaption[PartitionAttribute.ListMethod(30859)] = 129;
            previousCaption[PartitionAttribute.ListMethod(30868)] = 130;
            previousCaption[PartitionAttribute.ListMethod(30937)] = 131;
            previousCaption[PartitionAttribute.ListMethod(30902)] = 132;
            previousCaption[PartitionAttribute.ListMethod(31888)] = 133;
            previousCaption[PartitionAttribute.ListMethod(30922)] = 134;
            previousCaption[PartitionAttribute.ListMethod(31473)] = 135;
            previousCaption[PartitionAttribute.ListMethod(32064)] = 136;
            previousCaption[PartitionAttribute.ListMethod(31581)] = 137;
            previousCaption[PartitionAttribute.ListMethod(31002)] = 138;
            previousCaption[PartitionAttribute.ListMethod(31757)] = 139;
            // Second write for 30276, replacing the 13 set near the top with 140. Reordering these
            // two lines would leave the key at 13 instead.
            previousCaption[PartitionAttribute.ListMethod(30276)] = 140;
            previousCaption[PartitionAttribute.ListMethod(31981)] = 141;
            previousCaption[PartitionAttribute.ListMethod(31430)] = 142;
            previousCaption[PartitionAttribute.ListMethod(31907)] = 143;
            previousCaption[PartitionAttribute.ListMethod(31824)] = 144;
            previousCaption[PartitionAttribute.ListMethod(31958)] = 145;
            previousCaption[PartitionAttribute.ListMethod(32037)] = 146;
            previousCaption[PartitionAttribute.ListMethod(31387)] = 147;
            previousCaption[PartitionAttribute.ListMethod(31778)] = 148;
            previousCaption[PartitionAttribute.ListMethod(31169)] = 149;
            previousCaption[PartitionAttribute.ListMethod(31140)] = 150;
            previousCaption[PartitionAttribute.ListMethod(31499)] = 151;
            previousCaption[PartitionAttribute.ListMethod(31734)] = 152;
            previousCaption[PartitionAttribute.ListMethod(31635)] = 153;
            previousCaption[PartitionAttribute.ListMethod(31282)] = 154;
            previousCaption[PartitionAttribute.ListMethod(31854)] = 155;
            previousCaption[PartitionAttribute.ListMethod(31809)] = 156;
            previousCaption[PartitionAttribute.ListMethod(31931)] = 157;
            previousCaption[PartitionAttribute.ListMethod(31351)] = 158;
            previousCaption[PartitionAttribute.ListMethod(32138)] = 159;
            previousCaption[PartitionAttribute.ListMethod(32083)] = 160;
            previousCaption[PartitionAttribute.ListMethod(32096)] = 161;
            previousCaption[PartitionAttribute.ListMethod(32162)] = 162;
            previousCaption[PartitionAttribute.ListMethod(32119)] = 163;
            previousCaption[PartitionAttribute.ListMethod(32151)] = 164;
            previousCaption[PartitionAttribute.ListMethod(31576)] = 165;
            previousCaption[PartitionAttribute.ListMethod(32175)] = 166;
            previousCaption[PartitionAttribute.ListMethod(32247)] = 167;
            previousCaption[PartitionAttribute.ListMethod(32192)] = 168;
            previousCaption[PartitionAttribute.ListMethod(32205)] = 169;
            previousCaption[PartitionAttribute.ListMethod(32228)] = 170;
            previousCaption[PartitionAttribute.ListMethod(32315)] = 171;
            previousCaption[PartitionAttribute.ListMethod(32260)] = 172;
            previousCaption[PartitionAttribute.ListMethod(32273)] = 173;
            previousCaption[PartitionAttribute.ListMethod(32296)] = 174;
            previousCaption[PartitionAttribute.ListMethod(31802)] = 175;
            previousCaption[PartitionAttribute.ListMethod(32328)] = 176;
            previousCaption[PartitionAttribute.ListMethod(32396)] = 177;
            previousCaption[PartitionAttribute.ListMethod(32341)] = 178;
            previousCaption[PartitionAttribute.ListMethod(32354)] = 179;
            previousCaption[PartitionAttribute.ListMethod(32409)] = 180;
            previousCaption[PartitionAttribute.ListMethod(32377)] = 181;
            previousCaption[PartitionAttribute.ListMethod(32020)] = 182;
            previousCaption[PartitionAttribute.ListMethod(31617)] = 183;
            previousCaption[PartitionAttribute.ListMethod(32490)] = 184;
            previousCaption[PartitionAttribute.ListMethod(32435)] = 185;
            previousCaption[PartitionAttribute.ListMethod(32448)] = 186;
            previousCaption[PartitionAttribute.ListMethod(32471)] = 187;
            previousCaption[PartitionAttribute.ListMethod(32503)] = 188;
            previousCaption[PartitionAttribute.ListMethod(31843)] = 189;
            previousCaption[PartitionAttribute.ListMethod(31713)] = 190;
            previousCaption[PartitionAttribute.ListMethod(32603)] = 191;
            previousCaption[PartitionAttribute.ListMethod(32548)] = 192;
            previousCaption[PartitionAttribute.ListMethod(32561)] = 193;
            previousCaption[PartitionAttribute.ListMethod(32627)] = 194;
            previousCaption[PartitionAttribute.ListMethod(32584)] = 195;
            previousCaption[PartitionAttribute.ListMethod(32616)] = 196;
            previousCaption[PartitionAttribute.ListMethod(31660)] = 197;
            previousCaption[PartitionAttribute.ListMethod(32640)] = 198;
            previousCaption[PartitionAttribute.ListMethod(32712)] = 199;
            previousCaption[PartitionAttribute.ListMethod(32657)] = 200;
            previousCaption[PartitionAttribute.ListMethod(32670)] = 201;
            previousCaption[PartitionAttribute.ListMethod(32693)] = 202;
            previousCaption[PartitionAttribute.ListMethod(32780)] = 203;
            previousCaption[PartitionAttribute.ListMethod(32725)] = 204;
            previousCaption[PartitionAttribute.ListMethod(32738)] = 205;
            previousCaption[PartitionAttribute.ListMethod(32761)] = 206;
            previousCaption[PartitionAttribute.ListMethod(32013)] = 207;
            previousCaption[PartitionAttribute.ListMethod(32793)] = 208;
            previousCaption[PartitionAttribute.ListMethod(32861)] = 209;
            previousCaption[PartitionAttribute.ListMethod(32806)] = 210;
            previousCaption[PartitionAttribute.ListMethod(32819)] = 211;
            previousCaption[PartitionAttribute.ListMethod(32874)] = 212;
            previousCaption[PartitionAttribute.ListMethod(32842)] = 213;
            previousCaption[PartitionAttribute.ListMethod(31875)] = 214;
            previousCaption[PartitionAttribute.ListMethod(31695)] = 215;
            previousCaption[PartitionAttribute.ListMethod(32955)] = 216;
            previousCaption[PartitionAttribute.ListMethod(32900)] = 217;
            previousCaption[PartitionAttribute.ListMethod(32913)] = 218;
            previousCaption[PartitionAttribute.ListMethod(32936)] = 219;
            previousCaption[PartitionAttribute.ListMethod(32968)] = 220;
            previousCaption[PartitionAttribute.ListMethod(31920)] = 221;
            // The last entry takes 222, so every stored value lies between 0 and 222. Because some
            // keys are written more than once, the dictionary holds fewer than 223 entries. Code
            // that walks the indexes 0 through 222 therefore cannot assume each one has a string
            // mapped to it; 13, 95, 97, 109, 111, 112 and 117 have none when ListMethod gives
            // distinct strings for distinct arguments.
            previousCaption[PartitionAttribute.ListMethod(32981)] = 222;
        }
    }
}
