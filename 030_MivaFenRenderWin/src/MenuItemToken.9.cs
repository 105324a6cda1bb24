/*
 * Fills the static field manager with a new table from strings to small integers. Each key is the
 * string that Pane.SplitSolution returns for a fixed integer argument, and each value is a number
 * from 0 to 222. Most values are written twice: once under a key from a steadily rising run of
 * arguments that starts at 39407, and once under a key from a second, less regular run. As a
 * result, two different strings usually resolve to the same number. TestConfig builds the whole
 * table in one straight pass of indexer writes and has no branches, so its result depends only on
 * the order of those writes and on what Pane.SplitSolution returns.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Win
{
    internal partial class MenuItemToken : BuilderDictionary
    {
        /// <summary>
        /// Rebuilds manager from scratch with 422 indexer writes. The indexer is used rather than
        /// Add, so writing a key that is already present replaces its value instead of throwing,
        /// and the later write wins. The order of the lines therefore matters wherever two
        /// arguments produce the same string. Calling the method again stores a new dictionary
        /// rather than merging into the old one. Code that still holds the earlier dictionary
        /// object keeps seeing its old contents.
        /// </summary>
        private static void TestConfig()
        {
            // The dictionary uses the default string comparer, which is ordinal and
            // case-sensitive, so keys that differ only in letter case are separate entries.
            // Creating the instance before any insert is what makes every call start from an empty
            // table. A string never written here is absent: TryGetValue returns false for it, and
            // reading it through the indexer throws KeyNotFoundException.
            manager = new Dictionary<string, int>();
            // Value 0 gets a single key here, and from value 1 onward the writes come in pairs. If
            // Pane.SplitSolution returned null for any argument, the indexer would throw
            // ArgumentNullException. The method would then stop with manager holding only the
            // entries written before that point.
            manager[
            Pane.SplitSolution(30069)] = 0;
            // Pairing example: the strings for arguments 39407 and 30080 both map to 1, so looking
            // up either one yields 1. The map is many-to-one, so the returned number cannot tell a
            // caller which of the two strings it was given.
            manager[
            Pane.SplitSolution(39407)] = 1;
            manager[
            Pane.SplitSolution(30080)] = 1;
            manager[
            Pane.SplitSolution(39412)] = 2;
            manager[
            Pane.SplitSolution(30093)] = 2;
            manager[
            Pane.SplitSolution(39417)] = 3;
            manager[
            Pane.SplitSolution(30110)] = 3;
            manager[
            Pane.SplitSolution(39426)] = 4;
            manager[
            Pane.SplitSolution(30131)] = 4;
            manager[
            Pane.SplitSolution(39431)] = 5;
            manager[
            Pane.SplitSolution(30144)] = 5;
            manager[
            Pane.SplitSolution(39436)] = 6;
            manager[
            Pane.SplitSolution(30159)] = 6;
            manager[
            Pane.SplitSolution(39441)] = 7;
            manager[
            Pane.SplitSolution(30954)] = 7;
            manager[
            Pane.SplitSolution(39450)] = 8;
            manager[
            Pane.SplitSolution(30199)] = 8;
            manager[
            Pane.SplitSolution(39459)] = 9;
            manager[
            Pane.SplitSolution(30218)] = 9;
            manager[
            Pane.SplitSolution(39468)] = 10;
            manager[
            Pane.SplitSolution(30239)] = 10;
            manager[
            Pane.SplitSolution(39475)] = 11;
            manager[
            Pane.SplitSolution(30256)] = 11;
            manager[
            Pane.SplitSolution(39482)] = 12;
            manager[
            Pane.SplitSolution(30265)] = 12;
            manager[
            Pane.SplitSolution(39489)] = 13;
            // The string for argument 30276 is stored here with value 13, but the same argument is
            // written again much further down with 141. If SplitSolution returns the same string
            // both times, the finished table holds 141 for that key. Value 13 then stays reachable
            // only through the key from 39489.
            manager[
            Pane.SplitSolution(30276)] = 13;
            manager[
            Pane.SplitSolution(39496)] = 14;
            manager[
            Pane.SplitSolution(30289)] = 14;
            manager[
            Pane.SplitSolution(39503)] = 15;
            manager[
            Pane.SplitSolution(30302)] = 15;
            manager[
            Pane.SplitSolution(39510)] = 16;
            manager[
            Pane.SplitSolution(30313)] = 16;
            manager[
            Pane.SplitSolution(39519)] = 17;
            manager[
            Pane.SplitSolution(30322)] = 17;
            manager[
            Pane.SplitSolution(39526)] = 18;
            manager[
            Pane.SplitSolution(30329)] = 18;
            manager[
            Pane.SplitSolution(39533)] = 19;
            manager[
            Pane.SplitSolution(30336)] = 19;
            manager[
            Pane.SplitSolution(39540)] = 20;
            manager[
            Pane.SplitSolution(30347)] = 20;
            manager[
            Pane.SplitSolution(39547)] = 21;
            manager[
            Pane.SplitSolution(30356)] = 21;
            manager[
            Pane.SplitSolution(39554)] = 22;
            manager[
            Pane.SplitSolution(30365)] = 22;
            manager[
            Pane.SplitSolution(39561)] = 23;
            manager[
            Pane.SplitSolution(30372)] = 23;
            manager[
            Pane.SplitSolution(39568)] = 24;
            manager[
            Pane.SplitSolution(30383)] = 24;
            manager[
            Pane.SplitSolution(39575)] = 25;
            manager[
            Pane.SplitSolution(30394)] = 25;
            manager[
            Pane.SplitSolution(39582)] = 26;
            manager[
            Pane.SplitSolution(30403)] = 26;
            manager[
            Pane.SplitSolution(39589)] = 27;
            manager[
            Pane.SplitSolution(30414)] = 27;
            manager[
            Pane.SplitSolution(39596)] = 28;
            manager[
            Pane.SplitSolution(30433)] = 28;
            manager[
            Pane.SplitSolution(39603)] = 29;
            manager[
            Pane.SplitSolution(30442)] = 29;
            manager[
            Pane.SplitSolution(39608)] = 30;
            manager[
            Pane.SplitSolution(30453)] = 30;
            manager[
            Pane.SplitSolution(39613)] = 31;
            manager[
            Pane.SplitSolution(30468)] = 31;
            manager[
            Pane.SplitSolution(39618)] = 32;
            manager[
            Pane.SplitSolution(30485)] = 32;
            manager[
            Pane.SplitSolution(39623)] = 33;
            // From value 33 through 59, the second argument of each pair rises by exactly three
            // (30490, 30493, and so on up to 30568). The first argument keeps rising by seven.
            manager[
            Pane.SplitSolution(30490)] = 33;
            manager[
            Pane.SplitSolution(39630)] = 34;
            manager[
            Pane.SplitSolution(30493)] = 34;
            manager[
            Pane.SplitSolution(39637)] = 35;
            manager[
            Pane.SplitSolution(30496)] = 35;
            manager[
            Pane.SplitSolution(39644)] = 36;
            manager[
            Pane.SplitSolution(30499)] = 36;
            manager[
            Pane.SplitSolution(39651)] = 37;
            manager[
            Pane.SplitSolution(30502)] = 37;
            manager[
            Pane.SplitSolution(39658)] = 38;
            manager[
            Pane.SplitSolution(30505)] = 38;
            manager[
            Pane.SplitSolution(39665)] = 39;
            manager[
            Pane.SplitSolution(30508)] = 39;
            manager[
            Pane.SplitSolution(39672)] = 40;
            manager[
            Pane.SplitSolution(30511)] = 40;
            manager[
            Pane.SplitSolution(39679)] = 41;
            manager[
            Pane.SplitSolution(30514)] = 41;
            manager[
            Pane.SplitSolution(39686)] = 42;
            manager[
            Pane.SplitSolution(30517)] = 42;
            manager[
            Pane.SplitSolution(39693)] = 43;
            manager[
            Pane.SplitSolution(30520)] = 43;
            manager[
            Pane.SplitSolution(39700)] = 44;
            manager[
            Pane.SplitSolution(30523)] = 44;
            manager[
            Pane.SplitSolution(39707)] = 45;
            manager[
            Pane.SplitSolution(30526)] = 45;
            manager[
            Pane.SplitSolution(39714)] = 46;
            manager[
            Pane.SplitSolution(30529)] = 46;
            manager[
            Pane.SplitSolution(39721)] = 47;
            manager[
            Pane.SplitSolution(30532)] = 47;
            manager[
            Pane.SplitSolution(39728)] = 48;
            manager[
            Pane.SplitSolution(30535)] = 48;
            manager[
            Pane.SplitSolution(39735)] = 49;
            manager[
            Pane.SplitSolution(30538)] = 49;
            manager[
            Pane.SplitSolution(39742)] = 50;
            manager[
            Pane.SplitSolution(30541)] = 50;
            manager[
            Pane.SplitSolution(39749)] = 51;
            manager[
            Pane.SplitSolution(30544)] = 51;
            manager[
            Pane.SplitSolution(39756)] = 52;
            manager[
            Pane.SplitSolution(30547)] = 52;
            manager[
            Pane.SplitSolution(39763)] = 53;
            manager[
            Pane.SplitSolution(30550)] = 53;
            manager[
            Pane.SplitSolution(39770)] = 54;
            manager[
            Pane.SplitSolution(30553)] = 54;
            manager[
            Pane.SplitSolution(39777)] = 55;
            manager[
            Pane.SplitSolution(30556)] = 55;
            manager[
            Pane.SplitSolution(39784)] = 56;
            manager[
            Pane.SplitSolution(30559)] = 56;
            manager[
            Pane.SplitSolution(39791)] = 57;
            manager[
            Pane.SplitSolution(30562)] = 57;
            manager[
            Pane.SplitSolution(39798)] = 58;
            manager[
            Pane.SplitSolution(30565)] = 58;
            manager[
            Pane.SplitSolution(39805)] = 59;
            manager[
            Pane.SplitSolution(30568)] = 59;
            // The even step of three in the second arguments stops at value 60, where 30591 pairs
            // with 39812. It resumes at 65 with 30698.
            manager[
            Pane.SplitSolution(39812)] = 60;
            manager[
            Pane.SplitSolution(30591)] = 60;
            manager[
            Pane.SplitSolution(39819)] = 61;
            manager[
            Pane.SplitSolution(30610)] = 61;
            manager[
            Pane.SplitSolution(39826)] = 62;
            manager[
            Pane.SplitSolution(30635)] = 62;
            manager[
            Pane.SplitSolution(39833)] = 63;
            manager[
            Pane.SplitSolution(30658)] = 63;
            manager[
            Pane.SplitSolution(39840)] = 64;
            manager[
            Pane.SplitSolution(31376)] = 64;
            manager[
            Pane.SplitSolution(39847)] = 65;
            manager[
            Pane.SplitSolution(30698)] = 65;
            manager[
            Pane.SplitSolution(39854)] = 66;
            manager[
            Pane.SplitSolution(30701)] = 66;
            manager[
            Pane.SplitSolution(39861)] = 67;
            manager[
            Pane.SplitSolution(30704)] = 67;
            manager[
            Pane.SplitSolution(39868)] = 68;
            // Argument 28812, the smallest used anywhere in the method, shares value 68 with
            // 39868. It sits between 30704 and 30707, so the second run is not sorted.
            manager[
            Pane.SplitSolution(28812)] = 68;
            manager[
            Pane.SplitSolution(39875)] = 69;
            manager[
            Pane.SplitSolution(30707)] = 69;
            manager[
            Pane.SplitSolution(39882)] = 70;
            manager[
            Pane.SplitSolution(30710)] = 70;
            manager[
            Pane.SplitSolution(39889)] = 71;
            // Like 28812 above, 29210 breaks the rising second-argument sequence for value 71. The
            // pair 39889 and 29210 both map to 71.
            manager[
            Pane.SplitSolution(29210)] = 71;
            manager[
            Pane.SplitSolution(39896)] = 72;
            manager[
            Pane.SplitSolution(30713)] = 72;
            manager[
            Pane.SplitSolution(39903)] = 73;
            manager[
            Pane.SplitSolution(30716)] = 73;
            manager[
            Pane.SplitSolution(39910)] = 74;
            manager[
            Pane.SplitSolution(30719)] = 74;
            manager[
            Pane.SplitSolution(39917)] = 75;
            manager[
            Pane.SplitSolution(30722)] = 75;
            manager[
            Pane.SplitSolution(39924)] = 76;
            manager[
            Pane.SplitSolution(30725)] = 76;
            manager[
            Pane.SplitSolution(39931)] = 77;
            manager[
            Pane.SplitSolution(30728)] = 77;
            manager[
            Pane.SplitSolution(39938)] = 78;
            manager[
            Pane.SplitSolution(30731)] = 78;
            manager[
            Pane.SplitSolution(39945)] = 79;
            manager[
            Pane.SplitSolution(30734)] = 79;
            manager[
            Pane.SplitSolution(39952)] = 80;
            manager[
            Pane.SplitSolution(30737)] = 80;
            manager[
            Pane.SplitSolution(39961)] = 81;
            manager[
            Pane.SplitSolution(30740)] = 81;
            manager[
            Pane.SplitSolution(39968)] = 82;
            manager[
            Pane.SplitSolution(30743)] = 82;
            manager[
            Pane.SplitSolution(39977)] = 83;
            manager[
            Pane.SplitSolution(30746)] = 83;
            manager[
            Pane.SplitSolution(39984)] = 84;
            manager[
            Pane.SplitSolution(30749)] = 84;
            manager[
            Pane.SplitSolution(39991)] = 85;
            manager[
            Pane.SplitSolution(30752)] = 85;
            manager[
            Pane.SplitSolution(39998)] = 86;
            manager[
            Pane.SplitSolution(30755)] = 86;
            manager[
            Pane.SplitSolution(40005)] = 87;
            manager[
            Pane.SplitSolution(30758)] = 87;
            manager[
            Pane.SplitSolution(40012)] = 88;
            manager[
            Pane.SplitSolution(30761)] = 88;
            manager[
            Pane.SplitSolution(40019)] = 89;
            manager[
            Pane.SplitSolution(30764)] = 89;
            manager[
            Pane.SplitSolution(40026)] = 90;
            manager[
            Pane.SplitSolution(30767)] = 90;
            manager[
            Pane.SplitSolution(40033)] = 91;
            manager[
            Pane.SplitSolution(30770)] = 91;
            manager[
            Pane.SplitSolution(40040)] = 92;
            manager[
            Pane.SplitSolution(30789)] = 92;
            manager[
            Pane.SplitSolution(40047)] = 93;
            manager[
            Pane.SplitSolution(30796)] = 93;
            manager[
            Pane.SplitSolution(40054)] = 94;
            manager[
            Pane.SplitSolution(30817)] = 94;
            // Argument 31188 first appears here with value 95. It recurs six more times below,
            // with 97, 109, 111, 112, 117 and 125. Each indexer write replaces the one before it
            // for an identical key. So when SplitSolution returns the same string for the same
            // argument, that key ends at 125, and no key maps to 95 in the finished table.
            manager[
            Pane.SplitSolution(31188)] = 95;
            // Pairs resume for 96, with 40063 and 37162 sharing that value.
            manager[
            Pane.SplitSolution(40063)] = 96;
            manager[
            Pane.SplitSolution(37162)] = 96;
            manager[
            Pane.SplitSolution(40070)] = 97;
            // This rewrites the key from 31188 to 97, so the 95 written just above no longer
            // holds. Value 97 also stays reachable through the key from 40070, which the later
            // overwrites do not touch.
            manager[
            Pane.SplitSolution(31188)] = 97;
            manager[
            Pane.SplitSolution(40077)] = 98;
            manager[
            Pane.SplitSolution(31201)] = 98;
            manager[
            Pane.SplitSolution(40084)] = 99;
            manager[
            Pane.SplitSolution(30909)] = 99;
            manager[
            Pane.SplitSolution(40091)] = 100;
            manager[
            Pane.SplitSolution(31230)] = 100;
            manager[
            Pane.SplitSolution(40098)] = 101;
            manager[
            Pane.SplitSolution(31311)] = 101;
            manager[
            Pane.SplitSolution(40105)] = 102;
            manager[
            Pane.SplitSolution(31108)] = 102;
            manager[
            Pane.SplitSolution(40114)] = 103;
            manager[
            Pane.SplitSolution(31121)] = 103;
            manager[
            Pane.SplitSolution(40121)] = 104;
            manager[
            Pane.SplitSolution(31398)] = 104;
            manager[
            Pane.SplitSolution(40130)] = 105;
            manager[
            Pane.SplitSolution(31328)] = 105;
            manager[
            Pane.SplitSolution(40137)] = 106;
            manager[
            Pane.SplitSolution(32422)] = 106;
            manager[
            Pane.SplitSolution(40144)] = 107;
            manager[
            Pane.SplitSolution(31029)] = 107;
            manager[
            Pane.SplitSolution(40151)] = 108;
            manager[
            Pane.SplitSolution(31630)] = 108;
            manager[
            Pane.SplitSolution(40158)] = 109;
            // Another rewrite of the 31188 key, this time to 109. The key from 40158, written just
            // before it, keeps 109 in the table whatever happens to the 31188 entry later.
            manager[
            Pane.SplitSolution(31188)] = 109;
            // From value 110 through 127, each value is written once and the first-argument run
            // starting at 39407 pauses. Each of these numbers has at most one key, and for some of
            // them that key is later replaced.
            manager[
            Pane.SplitSolution(32535)] = 110;
            // Values 111 and 112 both go to the 31188 key, each replacing the last. If
            // SplitSolution returns the same string for every call with 31188, no lookup in the
            // finished table yields 111 or 112.
            manager[
            Pane.SplitSolution(31188)] = 111;
            manager[
            Pane.SplitSolution(31188)] = 112;
            // Arguments 30679, 30178 and 30977 give the single keys for 113, 114 and 115. None of
            // them appears again below, so these bindings survive to the end.
            manager[
            Pane.SplitSolution(30679)] = 113;
            manager[
            Pane.SplitSolution(30178)] = 114;
            manager[
            Pane.SplitSolution(30977)] = 115;
            manager[
            Pane.SplitSolution(31255)] = 116;
            // Value 117 is written to the 31188 key as well. The later write of 125 replaces it,
            // so 117 does not survive when the strings are equal.
            manager[
            Pane.SplitSolution(31188)] = 117;
            manager[
            Pane.SplitSolution(31095)] = 118;
            manager[
            Pane.SplitSolution(31563)] = 119;
            manager[
            Pane.SplitSolution(31419)] = 120;
            manager[
            Pane.SplitSolution(31783)] = 121;
            manager[
            Pane.SplitSolution(32887)] = 122;
            manager[
            Pane.SplitSolution(31056)] = 123;
            manager[
            Pane.SplitSolution(31708)] = 124;
            // This is the last write to the key from 31188, so 125 is what a lookup of that string
            // returns once the method ends. Moving any earlier 31188 line below this one would
            // change that result to the moved line's value.
            manager[
            Pane.SplitSolution(31188)] = 125;
            manager[
            Pane.SplitSolution(33000)] = 126;
            // Value 127 ends the single-key stretch. No line in the method writes 128, so a lookup
            // in this table never returns 128.
            manager[
            Pane.SplitSolution(32516)] = 127;
            // The paired pattern restarts at 129, and the first-argument run continues at 40165.
            // From here those first arguments rise by nine per value instead of seven.
            manager[
            Pane.SplitSolution(40165)] = 129;
            manager[
            Pane.SplitSolution(30838)] = 129;
            manager[
            Pane.SplitSolution(40174)] = 130;
            manager[
            Pane.SplitSolution(30859)] = 130;
            manager[
            Pane.SplitSolution(40183)] = 131;
            manager[
            Pane.SplitSolution(30868)] = 131;
            manager[
            Pane.SplitSolution(40192)] = 132;
            manager[
            Pane.SplitSolution(30937)] = 132;
            manager[
            Pane.SplitSolution(40201)] = 133;
            manager[
            Pane.SplitSolution(30902)] = 133;
            manager[
            Pane.SplitSolution(40210)] = 134;
            manager[
            Pane.SplitSolution(31888)] = 134;
            manager[
            Pane.SplitSolution(40219)] = 135;
            manager[
            Pane.SplitSolution(30922)] = 135;
            manager[
            Pane.SplitSolution(40228)] = 136;
            manager[
            Pane.SplitSolution(31473)] = 136;
            manager[
            Pane.SplitSolution(40237)] = 137;
            manager[
            Pane.SplitSolution(32064)] = 137;
            manager[
            Pane.SplitSolution(40246)] = 138;
            manager[
            Pane.SplitSolution(31581)] = 138;
            manager[
            Pane.SplitSolution(40255)] = 139;
            manager[
            Pane.SplitSolution(31002)] = 139;
            manager[
            Pane.SplitSolution(40264)] = 140;
            manager[
            Pane.SplitSolution(31757)] = 140;
            manager[
            Pane.SplitSolution(40273)] = 141;
            // This is the second write for argument 30276. Given equal strings, it replaces the 13
            // stored near the top with 141, leaving the key from 39489 as the only way to get 13.
            // Value 141 is reachable through both this key and the key from 40273.
            manager[
            Pane.SplitSolution(30276)] = 141;
            manager[
            Pane.SplitSolution(40282)] = 142;
            manager[
            Pane.SplitSolution(31981)] = 142;
            manager[
            Pane.SplitSolution(40291)] = 143;
            manager[
            Pane.SplitSolution(31430)] = 143;
            manager[
            Pane.SplitSolution(40300)] = 144;
            manager[
            Pane.SplitSolution(31907)] = 144;
            manager[
            Pane.SplitSolution(40309)] = 145;
            manager[
            Pane.SplitSolution(31824)] = 145;
            manager[
            Pane.SplitSolution(40318)] = 146;
            manager[
            Pane.SplitSolution(31958)] = 146;
            manager[
            Pane.SplitSolution(40327)] = 147;
            manager[
            Pane.SplitSolution(32037)] = 147;
            manager[
            Pane.SplitSolution(40336)] = 148;
            manager[
            Pane.SplitSolution(31387)] = 148;
            manager[
            Pane.SplitSolution(40345)] = 149;
            manager[
            Pane.SplitSolution(31778)] = 149;
            manager[
            Pane.SplitSolution(40354)] = 150;
            manager[
            Pane.SplitSolution(31169)] = 150;
            manager[
            Pane.SplitSolution(40363)] = 151;
            manager[
            Pane.SplitSolution(31140)] = 151;
            manager[
            Pane.SplitSolution(40372)] = 152;
            manager[
            Pane.SplitSolution(31499)] = 152;
            manager[
            Pane.SplitSolution(40381)] = 153;
            manager[
            Pane.SplitSolution(31734)] = 153;
            manager[
            Pane.SplitSolution(40390)] = 154;
            manager[
            Pane.SplitSolution(31635)] = 154;
            manager[
            Pane.SplitSolution(40399)] = 155;
            manager[
            Pane.SplitSolution(31282)] = 155;
            manager[
            Pane.SplitSolution(40408)] = 156;
            manager[
            Pane.SplitSolution(31854)] = 156;
            manager[
            Pane.SplitSolution(40417)] = 157;
            manager[
            Pane.SplitSolution(31809)] = 157;
            manager[
            Pane.SplitSolution(40426)] = 158;
            manager[
            Pane.SplitSolution(31931)] = 158;
            manager[
            Pane.SplitSolution(40435)] = 159;
            manager[
            Pane.SplitSolution(31351)] = 159;
            manager[
            Pane.SplitSolution(40444)] = 160;
            manager[
            Pane.SplitSolution(32138)] = 160;
            // The first argument jumps from 40444 to 40462 here, twice the usual step. The values
            // continue without a gap at 161.
            manager[
            Pane.SplitSolution(40462)] = 161;
            manager[
            Pane.SplitSolution(32096)] = 161;
            manager[
            Pane.SplitSolution(40471)] = 162;
            manager[
            Pane.SplitSolution(32162)] = 162;
            manager[
            Pane.SplitSolution(40480)] = 163;
            manager[
            Pane.SplitSolution(32119)] = 163;
            manager[
            Pane.SplitSolution(40489)] = 164;
            manager[
            Pane.SplitSolution(32151)] = 164;
            manager[
            Pane.SplitSolution(40498)] = 165;
            manager[
            Pane.SplitSolution(31576)] = 165;
            manager[
            Pane.SplitSolution(40507)] = 166;
            manager[
            Pane.SplitSolution(32175)] = 166;
            manager[
            Pane.SplitSolution(40516)] = 167;
            manager[
            Pane.SplitSolution(32247)] = 167;
            manager[
            Pane.SplitSolution(40525)] = 168;
            manager[
            Pane.SplitSolution(32192)] = 168;
            manager[
            Pane.SplitSolution(40534)] = 169;
            manager[
            Pane.SplitSolution(32205)] = 169;
            manager[
            Pane.SplitSolution(40543)] = 170;
            manager[
            Pane.SplitSolution(32228)] = 170;
            manager[
            Pane.SplitSolution(40552)] = 171;
            manager[
            Pane.SplitSolution(32315)] = 171;
            manager[
            Pane.SplitSolution(40561)] = 172;
            manager[
            Pane.SplitSolution(32260)] = 172;
            manager[
            Pane.SplitSolution(40570)] = 173;
            manager[
            Pane.SplitSolution(32273)] = 173;
            manager[
            Pane.SplitSolution(40579)] = 174;
            manager[
            Pane.SplitSolution(32296)] = 174;
            manager[
            Pane.SplitSolution(40588)] = 175;
            manager[
            Pane.SplitSolution(31802)] = 175;
            manager[
            Pane.SplitSolution(40597)] = 176;
            manager[
            Pane.SplitSolution(32328)] = 176;
            manager[
            Pane.SplitSolution(40606)] = 177;
            manager[
            Pane.SplitSolution(32396)] = 177;
            manager[
            Pane.SplitSolution(40615)] = 178;
            manager[
            Pane.SplitSolution(32341)] = 178;
            manager[
            Pane.SplitSolution(40624)] = 179;
            manager[
            Pane.SplitSolution(32354)] = 179;
            manager[
            Pane.SplitSolution(40633)] = 180;
            manager[
            Pane.SplitSolution(32409)] = 180;
            manager[
            Pane.SplitSolution(40642)] = 181;
            manager[
            Pane.SplitSolution(32377)] = 181;
            manager[
            Pane.SplitSolution(40651)] = 182;
            // Argument 32020 pairs with 40651 for 182. It is close to 32013, which appears later
            // for 207, but the two arguments differ, so the two writes do not collide.
            manager[
            Pane.SplitSolution(32020)] = 182;
            manager[
            Pane.SplitSolution(40660)] = 183;
            manager[
            Pane.SplitSolution(31617)] = 183;
            manager[
            Pane.SplitSolution(40669)] = 184;
            manager[
            Pane.SplitSolution(32490)] = 184;
            manager[
            Pane.SplitSolution(40678)] = 185;
            manager[
            Pane.SplitSolution(32435)] = 185;
            manager[
            Pane.SplitSolution(40687)] = 186;
            manager[
            Pane.SplitSolution(32448)] = 186;
            manager[
            Pane.SplitSolution(40696)] = 187;
            manager[
            Pane.SplitSolution(32471)] = 187;
            manager[
            Pane.SplitSolution(40705)] = 188;
            manager[
            Pane.SplitSolution(32503)] = 188;
            manager[
            Pane.SplitSolution(40714)] = 189;
            manager[
            Pane.SplitSolution(31843)] = 189;
            manager[
            Pane.SplitSolution(40723)] = 190;
            manager[
            Pane.SplitSolution(31713)] = 190;
            manager[
            Pane.SplitSolution(40732)] = 191;
            manager[
            Pane.SplitSolution(32603)] = 191;
            manager[
            Pane.SplitSolution(40741)] = 192;
            manager[
            Pane.SplitSolution(32548)] = 192;
            manager[
            Pane.SplitSolution(40750)] = 193;
            manager[
            Pane.SplitSolution(32561)] = 193;
            manager[
            Pane.SplitSolution(40759)] = 194;
            manager[
            Pane.SplitSolution(32627)] = 194;
            manager[
            Pane.SplitSolution(40768)] = 195;
            manager[
            Pane.SplitSolution(32584)] = 195;
            manager[
            Pane.SplitSolution(40777)] = 196;
            manager[
            Pane.SplitSolution(32616)] = 196;
            manager[
            Pane.SplitSolution(40786)] = 197;
            manager[
            Pane.SplitSolution(31660)] = 197;
            manager[
            Pane.SplitSolution(40795)] = 198;
            manager[
            Pane.SplitSolution(32640)] = 198;
            manager[
            Pane.SplitSolution(40804)] = 199;
            manager[
            Pane.SplitSolution(32712)] = 199;
            manager[
            Pane.SplitSolution(40813)] = 200;
            manager[
            Pane.SplitSolution(32657)] = 200;
            manager[
            Pane.SplitSolution(40822)] = 201;
            manager[
            Pane.SplitSolution(32670)] = 201;
            manager[
            Pane.SplitSolution(40831)] = 202;
            manager[
            Pane.SplitSolution(32693)] = 202;
            manager[
            Pane.SplitSolution(40840)] = 203;
            manager[
            Pane.SplitSolution(32780)] = 203;
            manager[
            Pane.SplitSolution(40849)] = 204;
            manager[
            Pane.SplitSolution(32725)] = 204;
            manager[
            Pane.SplitSolution(40858)] = 205;
            manager[
            Pane.SplitSolution(32738)] = 205;
            manager[
            Pane.SplitSolution(40867)] = 206;
            manager[
            Pane.SplitSolution(32761)] = 206;
            // Value 207 gets a single key, from 32013, which breaks the pairing for one value. The
            // first-argument run resumes at 40876 with 208, nine above 40867, so no first argument
            // is skipped.
            manager[
            Pane.SplitSolution(32013)] = 207;
            manager[
            Pane.SplitSolution(40876)] = 208;
            manager[
            Pane.SplitSolution(32793)] = 208;
            manager[
            Pane.SplitSolution(40885)] = 209;
            manager[
            Pane.SplitSolution(32861)] = 209;
            manager[
            Pane.SplitSolution(40894)] = 210;
            manager[
            Pane.SplitSolution(32806)] = 210;
            manager[
            Pane.SplitSolution(40903)] = 211;
            manager[
            Pane.SplitSolution(32819)] = 211;
            manager[
            Pane.SplitSolution(40912)] = 212;
            manager[
            Pane.SplitSolution(32874)] = 212;
            manager[
            Pane.SplitSolution(40921)] = 213;
            manager[
            Pane.SplitSolution(32842)] = 213;
            manager[
            Pane.SplitSolution(40930)] = 214;
            manager[
            Pane.SplitSolution(31875)] = 214;
            manager[
            Pane.SplitSolution(40939)] = 215;
            manager[
            Pane.SplitSolution(31695)] = 215;
            manager[
            Pane.SplitSolution(40948)] = 216;
            manager[
            Pane.SplitSolution(32955)] = 216;
            manager[
            Pane.SplitSolution(40957)] = 217;
            manager[
            Pane.SplitSolution(32900)] = 217;
            manager[
            Pane.SplitSolution(40966)] = 218;
            manager[
            Pane.SplitSolution(32913)] = 218;
            manager[
            Pane.SplitSolution(40975)] = 219;
            manager[
            Pane.SplitSolution(32936)] = 219;
            manager[
            Pane.SplitSolution(40984)] = 220;
            manager[
            Pane.SplitSolution(32968)] = 220;
            manager[
            Pane.SplitSolution(40993)] = 221;
            manager[
            Pane.SplitSolution(31920)] = 221;
            // The final write gives 222 to the string for 32981 alone, making it the largest value
            // in the table, and nothing after it can replace it. The method makes 422 writes in
            // total. If SplitSolution returns equal strings for equal arguments, then seven writes
            // for 31188 and two for 30276 mean the table ends with at most 415 distinct keys.
            manager[
            Pane.SplitSolution(32981)] = 222;
        }
    }
}
