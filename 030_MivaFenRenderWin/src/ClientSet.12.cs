/*
 * Builds a shared lookup table that turns strings into small integer codes. Each string comes from
 * PartitionAttribute.ListMethod, called with an integer argument. Codes run from 0 to 222, and no
 * entry uses 128. Most codes get two keys, so two different strings read back as the same number;
 * a few codes get a single key. ExitImage fills the table in one pass from top to bottom. Because
 * every line writes through the indexer, the order of the lines decides the value of any key that
 * is written more than once.
 */
using System.Collections.Generic;
using System.Security.Permissions;
using System.Security;
using MivaFen;
using MivaFen.Render.Win;



namespace MivaFen.Render.Win
{
    /// <summary>
    /// ClientSet derives from DomainManager. Its members here are static, so the table belongs to
    /// the type: every instance sees the same map, and building it needs no instance.
    /// </summary>
    class ClientSet: DomainManager
    {
        /// <summary>
        /// The map from ListMethod strings to codes. It has no initializer, so it stays null until
        /// ExitImage first runs. Each later call to ExitImage replaces it with a new dictionary
        /// instead of adding to the old one.
        /// </summary>
        private static Dictionary<string, int> urlID;

        /// <summary>
        /// Rebuilds urlID from scratch with a fixed list of writes. Codes mostly rise by one per
        /// pair of lines. A lookup then takes a ListMethod string and returns its code. For
        /// example, the strings from arguments 39407 and 30080 both map to 1.
        /// </summary>
        private static void ExitImage()
        {
            // The dictionary is created with no comparer, so string keys match ordinally and
            // case-sensitively. It also has no starting capacity, so it grows as entries are
            // added. The field points at this new dictionary before any entry exists, so urlID
            // holds the full table only once the method returns.
            urlID                                                                                                                   = new Dictionary<string, int>();
            // Code 0 has only this one key. Indexer assignment adds a missing key and overwrites
            // an existing one, where Add would throw on a duplicate. If ListMethod returned null
            // here, the dictionary would throw ArgumentNullException and the table would stay
            // partly filled.
            urlID[PartitionAttribute.ListMethod(30069)] = 0;
            // From here on, codes mostly come in pairs. The first argument of a pair belongs to
            // the 39xxx–40xxx series, and the second comes from a lower range. Both strings get
            // the same code. For example, a lookup on the string from 39407, or on the string from
            // 30080, returns 1.
            urlID[PartitionAttribute.ListMethod(39407)] = 1;
            urlID[PartitionAttribute.ListMethod(30080)] = 1;
            urlID[PartitionAttribute.ListMethod(39412)] = 2;
            urlID[PartitionAttribute.ListMethod(30093)] = 2;
            urlID[PartitionAttribute.ListMethod(39417)] = 3;
            urlID[PartitionAttribute.ListMethod(30110)] = 3;
            urlID[PartitionAttribute.ListMethod(39426)] = 4;
            urlID[PartitionAttribute.ListMethod(30131)] = 4;
            urlID[PartitionAttribute.ListMethod(39431)] = 5;
            urlID[PartitionAttribute.ListMethod(30144)] = 5;
            urlID[PartitionAttribute.ListMethod(39436)] = 6;
            urlID[PartitionAttribute.ListMethod(30159)] = 6;
            // Code 7 pairs the string from 39441 with the string from 30954. The second argument
            // jumps out of the nearby 301xx order, which shows that a code's two arguments need
            // not lie near each other.
            urlID[PartitionAttribute.ListMethod(39441)] = 7;
            urlID[PartitionAttribute.ListMethod(30954)] = 7;
            urlID[PartitionAttribute.ListMethod(39450)] = 8;
            urlID[PartitionAttribute.ListMethod(30199)] = 8;
            urlID[PartitionAttribute.ListMethod(39459)] = 9;
            urlID[PartitionAttribute.ListMethod(30218)] = 9;
            urlID[PartitionAttribute.ListMethod(39468)] = 10;
            urlID[PartitionAttribute.ListMethod(30239)] = 10;
            urlID[PartitionAttribute.ListMethod(39475)] = 11;
            urlID[PartitionAttribute.ListMethod(30256)] = 11;
            urlID[PartitionAttribute.ListMethod(39482)] = 12;
            urlID[PartitionAttribute.ListMethod(30265)] = 12;
            urlID[PartitionAttribute.ListMethod(39489)] = 13;
            // Argument 30276 gets 13 here and 141 again further down. If both calls return equal
            // strings, the later write wins: the string reads back as 141, and code 13 keeps only
            // the key from 39489.
            urlID[PartitionAttribute.ListMethod(30276)] = 13;
            urlID[PartitionAttribute.ListMethod(39496)] = 14;
            urlID[PartitionAttribute.ListMethod(30289)] = 14;
            urlID[PartitionAttribute.ListMethod(39503)] = 15;
            urlID[PartitionAttribute.ListMethod(30302)] = 15;
            urlID[PartitionAttribute.ListMethod(39510)] = 16;
            urlID[PartitionAttribute.ListMethod(30313)] = 16;
            urlID[PartitionAttribute.ListMethod(39519)] = 17;
            urlID[PartitionAttribute.ListMethod(30322)] = 17;
            urlID[PartitionAttribute.ListMethod(39526)] = 18;
            urlID[PartitionAttribute.ListMethod(30329)] = 18;
            urlID[PartitionAttribute.ListMethod(39533)] = 19;
            urlID[PartitionAttribute.ListMethod(30336)] = 19;
            urlID[PartitionAttribute.ListMethod(39540)] = 20;
            urlID[PartitionAttribute.ListMethod(30347)] = 20;
            urlID[PartitionAttribute.ListMethod(39547)] = 21;
            urlID[PartitionAttribute.ListMethod(30356)] = 21;
            urlID[PartitionAttribute.ListMethod(39554)] = 22;
            urlID[PartitionAttribute.ListMethod(30365)] = 22;
            urlID[PartitionAttribute.ListMethod(39561)] = 23;
            urlID[PartitionAttribute.ListMethod(30372)] = 23;
            urlID[PartitionAttribute.ListMethod(39568)] = 24;
            urlID[PartitionAttribute.ListMethod(30383)] = 24;
            urlID[PartitionAttribute.ListMethod(39575)] = 25;
            urlID[PartitionAttribute.ListMethod(30394)] = 25;
            urlID[PartitionAttribute.ListMethod(39582)] = 26;
            urlID[PartitionAttribute.ListMethod(30403)] = 26;
            urlID[PartitionAttribute.ListMethod(39589)] = 27;
            urlID[PartitionAttribute.ListMethod(30414)] = 27;
            urlID[PartitionAttribute.ListMethod(39596)] = 28;
            urlID[PartitionAttribute.ListMethod(30433)] = 28;
            urlID[PartitionAttribute.ListMethod(39603)] = 29;
            urlID[PartitionAttribute.ListMethod(30442)] = 29;
            urlID[PartitionAttribute.ListMethod(39608)] = 30;
            urlID[PartitionAttribute.ListMethod(30453)] = 30;
            urlID[PartitionAttribute.ListMethod(39613)] = 31;
            urlID[PartitionAttribute.ListMethod(30468)] = 31;
            urlID[PartitionAttribute.ListMethod(39618)] = 32;
            urlID[PartitionAttribute.ListMethod(30485)] = 32;
            // For codes 33 through 59, the second arguments climb in steps of 3, from 30490 to
            // 30568. For example, code 40 pairs the string from 39672 with the string from 30511.
            urlID[PartitionAttribute.ListMethod(39623)] = 33;
            urlID[PartitionAttribute.ListMethod(30490)] = 33;
            urlID[PartitionAttribute.ListMethod(39630)] = 34;
            urlID[PartitionAttribute.ListMethod(30493)] = 34;
            urlID[PartitionAttribute.ListMethod(39637)] = 35;
            urlID[PartitionAttribute.ListMethod(30496)] = 35;
            urlID[PartitionAttribute.ListMethod(39644)] = 36;
            urlID[PartitionAttribute.ListMethod(30499)] = 36;
            urlID[PartitionAttribute.ListMethod(39651)] = 37;
            urlID[PartitionAttribute.ListMethod(30502)] = 37;
            urlID[PartitionAttribute.ListMethod(39658)] = 38;
            urlID[PartitionAttribute.ListMethod(30505)] = 38;
            urlID[PartitionAttribute.ListMethod(39665)] = 39;
            urlID[PartitionAttribute.ListMethod(30508)] = 39;
            urlID[PartitionAttribute.ListMethod(39672)] = 40;
            urlID[PartitionAttribute.ListMethod(30511)] = 40;
            urlID[PartitionAttribute.ListMethod(39679)] = 41;
            urlID[PartitionAttribute.ListMethod(30514)] = 41;
            urlID[PartitionAttribute.ListMethod(39686)] = 42;
            urlID[PartitionAttribute.ListMethod(30517)] = 42;
            urlID[PartitionAttribute.ListMethod(39693)] = 43;
            urlID[PartitionAttribute.ListMethod(30520)] = 43;
            urlID[PartitionAttribute.ListMethod(39700)] = 44;
            urlID[PartitionAttribute.ListMethod(30523)] = 44;
            urlID[PartitionAttribute.ListMethod(39707)] = 45;
            urlID[PartitionAttribute.ListMethod(30526)] = 45;
            urlID[PartitionAttribute.ListMethod(39714)] = 46;
            urlID[PartitionAttribute.ListMethod(30529)] = 46;
            urlID[PartitionAttribute.ListMethod(39721)] = 47;
            urlID[PartitionAttribute.ListMethod(30532)] = 47;
            urlID[PartitionAttribute.ListMethod(39728)] = 48;
            urlID[PartitionAttribute.ListMethod(30535)] = 48;
            urlID[PartitionAttribute.ListMethod(39735)] = 49;
            urlID[PartitionAttribute.ListMethod(30538)] = 49;
            urlID[PartitionAttribute.ListMethod(39742)] = 50;
            urlID[PartitionAttribute.ListMethod(30541)] = 50;
            urlID[PartitionAttribute.ListMethod(39749)] = 51;
            urlID[PartitionAttribute.ListMethod(30544)] = 51;
            urlID[PartitionAttribute.ListMethod(39756)] = 52;
            urlID[PartitionAttribute.ListMethod(30547)] = 52;
            urlID[PartitionAttribute.ListMethod(39763)] = 53;
            urlID[PartitionAttribute.ListMethod(30550)] = 53;
            urlID[PartitionAttribute.ListMethod(39770)] = 54;
            urlID[PartitionAttribute.ListMethod(30553)] = 54;
            urlID[PartitionAttribute.ListMethod(39777)] = 55;
            urlID[PartitionAttribute.ListMethod(30556)] = 55;
            urlID[PartitionAttribute.ListMethod(39784)] = 56;
            urlID[PartitionAttribute.ListMethod(30559)] = 56;
            urlID[PartitionAttribute.ListMethod(39791)] = 57;
            urlID[PartitionAttribute.ListMethod(30562)] = 57;
            urlID[PartitionAttribute.ListMethod(39798)] = 58;
            urlID[PartitionAttribute.ListMethod(30565)] = 58;
            urlID[PartitionAttribute.ListMethod(39805)] = 59;
            urlID[PartitionAttribute.ListMethod(30568)] = 59;
            urlID[PartitionAttribute.ListMethod(39812)] = 60;
            urlID[PartitionAttribute.ListMethod(30591)] = 60;
            urlID[PartitionAttribute.ListMethod(39819)] = 61;
            urlID[PartitionAttribute.ListMethod(30610)] = 61;
            urlID[PartitionAttribute.ListMethod(39826)] = 62;
            urlID[PartitionAttribute.ListMethod(30635)] = 62;
            urlID[PartitionAttribute.ListMethod(39833)] = 63;
            urlID[PartitionAttribute.ListMethod(30658)] = 63;
            // Code 64 pairs the string from 39840 with the string from 31376. The second argument
            // leaves the ascending run around it, so a code cannot be worked out from the position
            // of its argument.
            urlID[PartitionAttribute.ListMethod(39840)] = 64;
            urlID[PartitionAttribute.ListMethod(31376)] = 64;
            urlID[PartitionAttribute.ListMethod(39847)] = 65;
            urlID[PartitionAttribute.ListMethod(30698)] = 65;
            urlID[PartitionAttribute.ListMethod(39854)] = 66;
            urlID[PartitionAttribute.ListMethod(30701)] = 66;
            urlID[PartitionAttribute.ListMethod(39861)] = 67;
            urlID[PartitionAttribute.ListMethod(30704)] = 67;
            urlID[PartitionAttribute.ListMethod(39868)] = 68;
            // Code 68 uses 28812 as its second argument, lower than any other argument near it.
            // Code 71 below does the same with 29210. Both still follow the two-keys-per-code
            // pattern.
            urlID[PartitionAttribute.ListMethod(28812)] = 68;
            urlID[PartitionAttribute.ListMethod(39875)] = 69;
            urlID[PartitionAttribute.ListMethod(30707)] = 69;
            urlID[PartitionAttribute.ListMethod(39882)] = 70;
            urlID[PartitionAttribute.ListMethod(30710)] = 70;
            urlID[PartitionAttribute.ListMethod(39889)] = 71;
            urlID[PartitionAttribute.ListMethod(29210)] = 71;
            urlID[PartitionAttribute.ListMethod(39896)] = 72;
            urlID[PartitionAttribute.ListMethod(30713)] = 72;
            urlID[PartitionAttribute.ListMethod(39903)] = 73;
            urlID[PartitionAttribute.ListMethod(30716)] = 73;
            urlID[PartitionAttribute.ListMethod(39910)] = 74;
            urlID[PartitionAttribute.ListMethod(30719)] = 74;
            urlID[PartitionAttribute.ListMethod(39917)] = 75;
            urlID[PartitionAttribute.ListMethod(30722)] = 75;
            urlID[PartitionAttribute.ListMethod(39924)] = 76;
            urlID[PartitionAttribute.ListMethod(30725)] = 76;
            urlID[PartitionAttribute.ListMethod(39931)] = 77;
            urlID[PartitionAttribute.ListMethod(30728)] = 77;
            urlID[PartitionAttribute.ListMethod(39938)] = 78;
            urlID[PartitionAttribute.ListMethod(30731)] = 78;
            urlID[PartitionAttribute.ListMethod(39945)] = 79;
            urlID[PartitionAttribute.ListMethod(30734)] = 79;
            urlID[PartitionAttribute.ListMethod(39952)] = 80;
            urlID[PartitionAttribute.ListMethod(30737)] = 80;
            urlID[PartitionAttribute.ListMethod(39961)] = 81;
            urlID[PartitionAttribute.ListMethod(30740)] = 81;
            urlID[PartitionAttribute.ListMethod(39968)] = 82;
            urlID[PartitionAttribute.ListMethod(30743)] = 82;
            urlID[PartitionAttribute.ListMethod(39977)] = 83;
            urlID[PartitionAttribute.ListMethod(30746)] = 83;
            urlID[PartitionAttribute.ListMethod(39984)] = 84;
            urlID[PartitionAttribute.ListMethod(30749)] = 84;
            urlID[PartitionAttribute.ListMethod(39991)] = 85;
            urlID[PartitionAttribute.ListMethod(30752)] = 85;
            urlID[PartitionAttribute.ListMethod(39998)] = 86;
            urlID[PartitionAttribute.ListMethod(30755)] = 86;
            urlID[PartitionAttribute.ListMethod(40005)] = 87;
            urlID[PartitionAttribute.ListMethod(30758)] = 87;
            urlID[PartitionAttribute.ListMethod(40012)] = 88;
            urlID[PartitionAttribute.ListMethod(30761)] = 88;
            urlID[PartitionAttribute.ListMethod(40019)] = 89;
            urlID[PartitionAttribute.ListMethod(30764)] = 89;
            urlID[PartitionAttribute.ListMethod(40026)] = 90;
            urlID[PartitionAttribute.ListMethod(30767)] = 90;
            urlID[PartitionAttribute.ListMethod(40033)] = 91;
            urlID[PartitionAttribute.ListMethod(30770)] = 91;
            urlID[PartitionAttribute.ListMethod(40040)] = 92;
            urlID[PartitionAttribute.ListMethod(30789)] = 92;
            urlID[PartitionAttribute.ListMethod(40047)] = 93;
            urlID[PartitionAttribute.ListMethod(30796)] = 93;
            urlID[PartitionAttribute.ListMethod(40054)] = 94;
            urlID[PartitionAttribute.ListMethod(30817)] = 94;
            // Code 95 gets a single key, the string from 31188. The same argument is written again
            // for codes 97, 109, 111, 112, 117 and 125. If those calls return equal strings, each
            // write replaces the one before and the last write, 125, is what a lookup returns.
            // Codes 95, 111, 112 and 117 would then have no key left, while 97 and 109 keep the
            // keys from 40070 and 40158.
            urlID[PartitionAttribute.ListMethod(31188)] = 95;
            urlID[PartitionAttribute.ListMethod(40063)] = 96;
            // Code 96 pairs the string from 40063 with the string from 37162. That second argument
            // is far above the surrounding 31xxx values, but it is stored like any other key.
            urlID[PartitionAttribute.ListMethod(37162)] = 96;
            urlID[PartitionAttribute.ListMethod(40070)] = 97;
            urlID[PartitionAttribute.ListMethod(31188)] = 97;
            urlID[PartitionAttribute.ListMethod(40077)] = 98;
            urlID[PartitionAttribute.ListMethod(31201)] = 98;
            urlID[PartitionAttribute.ListMethod(40084)] = 99;
            urlID[PartitionAttribute.ListMethod(30909)] = 99;
            urlID[PartitionAttribute.ListMethod(40091)] = 100;
            urlID[PartitionAttribute.ListMethod(31230)] = 100;
            urlID[PartitionAttribute.ListMethod(40098)] = 101;
            urlID[PartitionAttribute.ListMethod(31311)] = 101;
            urlID[PartitionAttribute.ListMethod(40105)] = 102;
            urlID[PartitionAttribute.ListMethod(31108)] = 102;
            urlID[PartitionAttribute.ListMethod(40114)] = 103;
            urlID[PartitionAttribute.ListMethod(31121)] = 103;
            urlID[PartitionAttribute.ListMethod(40121)] = 104;
            urlID[PartitionAttribute.ListMethod(31398)] = 104;
            urlID[PartitionAttribute.ListMethod(40130)] = 105;
            urlID[PartitionAttribute.ListMethod(31328)] = 105;
            urlID[PartitionAttribute.ListMethod(40137)] = 106;
            urlID[PartitionAttribute.ListMethod(32422)] = 106;
            urlID[PartitionAttribute.ListMethod(40144)] = 107;
            urlID[PartitionAttribute.ListMethod(31029)] = 107;
            urlID[PartitionAttribute.ListMethod(40151)] = 108;
            urlID[PartitionAttribute.ListMethod(31630)] = 108;
            urlID[PartitionAttribute.ListMethod(40158)] = 109;
            urlID[PartitionAttribute.ListMethod(31188)] = 109;
            // From code 110 to code 127, each code gets one key, with no partner from the
            // 39xxx–40xxx series. Code 110, for example, is reached only through the string from
            // 32535.
            urlID[PartitionAttribute.ListMethod(32535)] = 110;
            urlID[PartitionAttribute.ListMethod(31188)] = 111;
            urlID[PartitionAttribute.ListMethod(31188)] = 112;
            urlID[PartitionAttribute.ListMethod(30679)] = 113;
            urlID[PartitionAttribute.ListMethod(30178)] = 114;
            urlID[PartitionAttribute.ListMethod(30977)] = 115;
            urlID[PartitionAttribute.ListMethod(31255)] = 116;
            urlID[PartitionAttribute.ListMethod(31188)] = 117;
            urlID[PartitionAttribute.ListMethod(31095)] = 118;
            urlID[PartitionAttribute.ListMethod(31563)] = 119;
            urlID[PartitionAttribute.ListMethod(31419)] = 120;
            urlID[PartitionAttribute.ListMethod(31783)] = 121;
            urlID[PartitionAttribute.ListMethod(32887)] = 122;
            urlID[PartitionAttribute.ListMethod(31056)] = 123;
            urlID[PartitionAttribute.ListMethod(31708)] = 124;
            // This is the last write with argument 31188, so if every one of those calls yields
            // the same string, its final value is 125. Moving any of these lines, or adding a
            // later write with that argument, changes which code the string reads back as.
            urlID[PartitionAttribute.ListMethod(31188)] = 125;
            urlID[PartitionAttribute.ListMethod(33000)] = 126;
            // Code 127 ends the run of single keys. The next line gives 129, so no entry in the
            // table maps to 128. Code that looks up a code's keys, or assumes the codes have no
            // gaps, must allow for this.
            urlID[PartitionAttribute.ListMethod(32516)] = 127;
            // Pairs start again for codes 129 through 206. The first arguments here go up mostly
            // by 9, starting at 40165, instead of the smaller steps used in the first run. For
            // example, code 130 pairs 40174 with 30859.
            urlID[PartitionAttribute.ListMethod(40165)] = 129;
            urlID[PartitionAttribute.ListMethod(30838)] = 129;
            urlID[PartitionAttribute.ListMethod(40174)] = 130;
            urlID[PartitionAttribute.ListMethod(30859)] = 130;
            urlID[PartitionAttribute.ListMethod(40183)] = 131;
            urlID[PartitionAttribute.ListMethod(30868)] = 131;
            urlID[PartitionAttribute.ListMethod(40192)] = 132;
            urlID[PartitionAttribute.ListMethod(30937)] = 132;
            urlID[PartitionAttribute.ListMethod(40201)] = 133;
            urlID[PartitionAttribute.ListMethod(30902)] = 133;
            urlID[PartitionAttribute.ListMethod(40210)] = 134;
            urlID[PartitionAttribute.ListMethod(31888)] = 134;
            urlID[PartitionAttribute.ListMethod(40219)] = 135;
            urlID[PartitionAttribute.ListMethod(30922)] = 135;
            urlID[PartitionAttribute.ListMethod(40228)] = 136;
            urlID[PartitionAttribute.ListMethod(31473)] = 136;
            urlID[PartitionAttribute.ListMethod(40237)] = 137;
            urlID[PartitionAttribute.ListMethod(32064)] = 137;
            urlID[PartitionAttribute.ListMethod(40246)] = 138;
            urlID[PartitionAttribute.ListMethod(31581)] = 138;
            urlID[PartitionAttribute.ListMethod(40255)] = 139;
            urlID[PartitionAttribute.ListMethod(31002)] = 139;
            urlID[PartitionAttribute.ListMethod(40264)] = 140;
            urlID[PartitionAttribute.ListMethod(31757)] = 140;
            urlID[PartitionAttribute.ListMethod(40273)] = 141;
            // Code 141's second argument, 30276, was already written for code 13. This write comes
            // later, so if the two strings are equal, 141 replaces 13 for that key. Code 141 also
            // keeps its own key from 40273.
            urlID[PartitionAttribute.ListMethod(30276)] = 141;
            urlID[PartitionAttribute.ListMethod(40282)] = 142;
            urlID[PartitionAttribute.ListMethod(31981)] = 142;
            urlID[PartitionAttribute.ListMethod(40291)] = 143;
            urlID[PartitionAttribute.ListMethod(31430)] = 143;
            urlID[PartitionAttribute.ListMethod(40300)] = 144;
            urlID[PartitionAttribute.ListMethod(31907)] = 144;
            urlID[PartitionAttribute.ListMethod(40309)] = 145;
            urlID[PartitionAttribute.ListMethod(31824)] = 145;
            urlID[PartitionAttribute.ListMethod(40318)] = 146;
            urlID[PartitionAttribute.ListMethod(31958)] = 146;
            urlID[PartitionAttribute.ListMethod(40327)] = 147;
            urlID[PartitionAttribute.ListMethod(32037)] = 147;
            urlID[PartitionAttribute.ListMethod(40336)] = 148;
            urlID[PartitionAttribute.ListMethod(31387)] = 148;
            urlID[PartitionAttribute.ListMethod(40345)] = 149;
            urlID[PartitionAttribute.ListMethod(31778)] = 149;
            urlID[PartitionAttribute.ListMethod(40354)] = 150;
            urlID[PartitionAttribute.ListMethod(31169)] = 150;
            urlID[PartitionAttribute.ListMethod(40363)] = 151;
            // Code 151 pairs the string from 40363 with the string from 31140. In this run the
            // second arguments are not in sorted order, so the only way to find the code for an
            // argument is to search the list.
            urlID[PartitionAttribute.ListMethod(31140)] = 151;
            urlID[PartitionAttribute.ListMethod(40372)] = 152;
            urlID[PartitionAttribute.ListMethod(31499)] = 152;
            urlID[PartitionAttribute.ListMethod(40381)] = 153;
            urlID[PartitionAttribute.ListMethod(31734)] = 153;
            urlID[PartitionAttribute.ListMethod(40390)] = 154;
            urlID[PartitionAttribute.ListMethod(31635)] = 154;
            urlID[PartitionAttribute.ListMethod(40399)] = 155;
            urlID[PartitionAttribute.ListMethod(31282)] = 155;
            urlID[PartitionAttribute.ListMethod(40408)] = 156;
            urlID[PartitionAttribute.ListMethod(31854)] = 156;
            urlID[PartitionAttribute.ListMethod(40417)] = 157;
            urlID[PartitionAttribute.ListMethod(31809)] = 157;
            urlID[PartitionAttribute.ListMethod(40426)] = 158;
            urlID[PartitionAttribute.ListMethod(31931)] = 158;
            urlID[PartitionAttribute.ListMethod(40435)] = 159;
            urlID[PartitionAttribute.ListMethod(31351)] = 159;
            urlID[PartitionAttribute.ListMethod(40444)] = 160;
            urlID[PartitionAttribute.ListMethod(32138)] = 160;
            // Between the previous pair and this one, the first argument jumps by 18 (40444 to
            // 40462) instead of 9. Code 161 still pairs it with the string from 32096, and the
            // codes themselves continue without a gap.
            urlID[PartitionAttribute.ListMethod(40462)] = 161;
            urlID[PartitionAttribute.ListMethod(32096)] = 161;
            urlID[PartitionAttribute.ListMethod(40471)] = 162;
            urlID[PartitionAttribute.ListMethod(32162)] = 162;
            urlID[PartitionAttribute.ListMethod(40480)] = 163;
            urlID[PartitionAttribute.ListMethod(32119)] = 163;
            urlID[PartitionAttribute.ListMethod(40489)] = 164;
            urlID[PartitionAttribute.ListMethod(32151)] = 164;
            urlID[PartitionAttribute.ListMethod(40498)] = 165;
            urlID[PartitionAttribute.ListMethod(31576)] = 165;
            urlID[PartitionAttribute.ListMethod(40507)] = 166;
            urlID[PartitionAttribute.ListMethod(32175)] = 166;
            urlID[PartitionAttribute.ListMethod(40516)] = 167;
            urlID[PartitionAttribute.ListMethod(32247)] = 167;
            urlID[PartitionAttribute.ListMethod(40525)] = 168;
            urlID[PartitionAttribute.ListMethod(32192)] = 168;
            urlID[PartitionAttribute.ListMethod(40534)] = 169;
            urlID[PartitionAttribute.ListMethod(32205)] = 169;
            urlID[PartitionAttribute.ListMethod(40543)] = 170;
            urlID[PartitionAttribute.ListMethod(32228)] = 170;
            urlID[PartitionAttribute.ListMethod(40552)] = 171;
            urlID[PartitionAttribute.ListMethod(32315)] = 171;
            urlID[PartitionAttribute.ListMethod(40561)] = 172;
            urlID[PartitionAttribute.ListMethod(32260)] = 172;
            urlID[PartitionAttribute.ListMethod(40570)] = 173;
            urlID[PartitionAttribute.ListMethod(32273)] = 173;
            urlID[PartitionAttribute.ListMethod(40579)] = 174;
            urlID[PartitionAttribute.ListMethod(32296)] = 174;
            urlID[PartitionAttribute.ListMethod(40588)] = 175;
            urlID[PartitionAttribute.ListMethod(31802)] = 175;
            urlID[PartitionAttribute.ListMethod(40597)] = 176;
            urlID[PartitionAttribute.ListMethod(32328)] = 176;
            urlID[PartitionAttribute.ListMethod(40606)] = 177;
            urlID[PartitionAttribute.ListMethod(32396)] = 177;
            urlID[PartitionAttribute.ListMethod(40615)] = 178;
            urlID[PartitionAttribute.ListMethod(32341)] = 178;
            urlID[PartitionAttribute.ListMethod(40624)] = 179;
            urlID[PartitionAttribute.ListMethod(32354)] = 179;
            urlID[PartitionAttribute.ListMethod(40633)] = 180;
            urlID[PartitionAttribute.ListMethod(32409)] = 180;
            urlID[PartitionAttribute.ListMethod(40642)] = 181;
            // Code 181 pairs the string from 40642 with the string from 32377. Like the other
            // pairs, these are two separate dictionary entries that hold the same integer, not a
            // link between the two strings.
            urlID[PartitionAttribute.ListMethod(32377)] = 181;
            urlID[PartitionAttribute.ListMethod(40651)] = 182;
            urlID[PartitionAttribute.ListMethod(32020)] = 182;
            urlID[PartitionAttribute.ListMethod(40660)] = 183;
            urlID[PartitionAttribute.ListMethod(31617)] = 183;
            urlID[PartitionAttribute.ListMethod(40669)] = 184;
            urlID[PartitionAttribute.ListMethod(32490)] = 184;
            urlID[PartitionAttribute.ListMethod(40678)] = 185;
            urlID[PartitionAttribute.ListMethod(32435)] = 185;
            urlID[PartitionAttribute.ListMethod(40687)] = 186;
            urlID[PartitionAttribute.ListMethod(32448)] = 186;
            urlID[PartitionAttribute.ListMethod(40696)] = 187;
            urlID[PartitionAttribute.ListMethod(32471)] = 187;
            urlID[PartitionAttribute.ListMethod(40705)] = 188;
            urlID[PartitionAttribute.ListMethod(32503)] = 188;
            urlID[PartitionAttribute.ListMethod(40714)] = 189;
            urlID[PartitionAttribute.ListMethod(31843)] = 189;
            urlID[PartitionAttribute.ListMethod(40723)] = 190;
            urlID[PartitionAttribute.ListMethod(31713)] = 190;
            urlID[PartitionAttribute.ListMethod(40732)] = 191;
            urlID[PartitionAttribute.ListMethod(32603)] = 191;
            urlID[PartitionAttribute.ListMethod(40741)] = 192;
            urlID[PartitionAttribute.ListMethod(32548)] = 192;
            urlID[PartitionAttribute.ListMethod(40750)] = 193;
            urlID[PartitionAttribute.ListMethod(32561)] = 193;
            urlID[PartitionAttribute.ListMethod(40759)] = 194;
            urlID[PartitionAttribute.ListMethod(32627)] = 194;
            urlID[PartitionAttribute.ListMethod(40768)] = 195;
            urlID[PartitionAttribute.ListMethod(32584)] = 195;
            urlID[PartitionAttribute.ListMethod(40777)] = 196;
            urlID[PartitionAttribute.ListMethod(32616)] = 196;
            urlID[PartitionAttribute.ListMethod(40786)] = 197;
            urlID[PartitionAttribute.ListMethod(31660)] = 197;
            urlID[PartitionAttribute.ListMethod(40795)] = 198;
            urlID[PartitionAttribute.ListMethod(32640)] = 198;
            urlID[PartitionAttribute.ListMethod(40804)] = 199;
            urlID[PartitionAttribute.ListMethod(32712)] = 199;
            urlID[PartitionAttribute.ListMethod(40813)] = 200;
            urlID[PartitionAttribute.ListMethod(32657)] = 200;
            urlID[PartitionAttribute.ListMethod(40822)] = 201;
            // Code 201 pairs the string from 40822 with the string from 32670. A lookup on either
            // string returns 201, but nothing in the table connects one string back to the other.
            urlID[PartitionAttribute.ListMethod(32670)] = 201;
            urlID[PartitionAttribute.ListMethod(40831)] = 202;
            urlID[PartitionAttribute.ListMethod(32693)] = 202;
            urlID[PartitionAttribute.ListMethod(40840)] = 203;
            urlID[PartitionAttribute.ListMethod(32780)] = 203;
            urlID[PartitionAttribute.ListMethod(40849)] = 204;
            urlID[PartitionAttribute.ListMethod(32725)] = 204;
            urlID[PartitionAttribute.ListMethod(40858)] = 205;
            urlID[PartitionAttribute.ListMethod(32738)] = 205;
            urlID[PartitionAttribute.ListMethod(40867)] = 206;
            urlID[PartitionAttribute.ListMethod(32761)] = 206;
            // Code 207 gets a single key, the string from 32013. The first-argument series
            // continues without a skip on the next line with 40876, which is paired with code 208.
            urlID[PartitionAttribute.ListMethod(32013)] = 207;
            // Pairs start again for codes 208 through 221, with the first arguments still going up
            // by 9. For example, code 208 pairs the string from 40876 with the string from 32793.
            urlID[PartitionAttribute.ListMethod(40876)] = 208;
            urlID[PartitionAttribute.ListMethod(32793)] = 208;
            urlID[PartitionAttribute.ListMethod(40885)] = 209;
            urlID[PartitionAttribute.ListMethod(32861)] = 209;
            urlID[PartitionAttribute.ListMethod(40894)] = 210;
            urlID[PartitionAttribute.ListMethod(32806)] = 210;
            urlID[PartitionAttribute.ListMethod(40903)] = 211;
            urlID[PartitionAttribute.ListMethod(32819)] = 211;
            urlID[PartitionAttribute.ListMethod(40912)] = 212;
            urlID[PartitionAttribute.ListMethod(32874)] = 212;
            urlID[PartitionAttribute.ListMethod(40921)] = 213;
            urlID[PartitionAttribute.ListMethod(32842)] = 213;
            urlID[PartitionAttribute.ListMethod(40930)] = 214;
            // Code 214 pairs the string from 40930 with the string from 31875. Its second argument
            // lies well below those of the neighbouring codes, which again shows the second series
            // is not ordered.
            urlID[PartitionAttribute.ListMethod(31875)] = 214;
            urlID[PartitionAttribute.ListMethod(40939)] = 215;
            urlID[PartitionAttribute.ListMethod(31695)] = 215;
            urlID[PartitionAttribute.ListMethod(40948)] = 216;
            urlID[PartitionAttribute.ListMethod(32955)] = 216;
            urlID[PartitionAttribute.ListMethod(40957)] = 217;
            urlID[PartitionAttribute.ListMethod(32900)] = 217;
            urlID[PartitionAttribute.ListMethod(40966)] = 218;
            urlID[PartitionAttribute.ListMethod(32913)] = 218;
            urlID[PartitionAttribute.ListMethod(40975)] = 219;
            urlID[PartitionAttribute.ListMethod(32936)] = 219;
            // Code 220 pairs the string from 40984 with the string from 32968. Code 221 follows as
            // the last paired code, with 40993 and 31920.
            urlID[PartitionAttribute.ListMethod(40984)] = 220;
            urlID[PartitionAttribute.ListMethod(32968)] = 220;
            urlID[PartitionAttribute.ListMethod(40993)] = 221;
            urlID[PartitionAttribute.ListMethod(31920)] = 221;
            // The final write gives code 222, the largest code, a single key: the string from
            // 32981. After this line the table covers codes 0 through 222 except 128, and
            // ExitImage returns with urlID fully filled.
            urlID[PartitionAttribute.ListMethod(32981)] = 222;
        }
    }
}
