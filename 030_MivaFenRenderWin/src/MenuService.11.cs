/*
 * Builds a lookup from strings to small integer codes and publishes it through the static
 * idEnabled member. RemoveSelection creates a fresh Dictionary<string, int> and stores it in
 * idEnabled straight away. It then fills the map with one indexer assignment per entry, each key
 * being whatever BuilderDesigner.RebuildEmulator returns for an integer argument. Most codes
 * between 1 and 221 are given two keys and the rest one, so the map is many-to-one: either key of
 * a pair looks up as the same number. Nothing in this method reads the dictionary back, and each
 * call replaces the previous instance rather than clearing it.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Win
{
    internal partial class MenuService : WindowTree
    {
        /// <summary>
        /// Runs as one straight sequence with no branches or loops, so the finished map depends
        /// only on the strings RebuildEmulator returns. Any exception from that call or from the
        /// indexer stops the sequence and leaves every later entry unset. The method touches only
        /// static members, so it needs no MenuService instance and affects every user of idEnabled
        /// at once.
        /// </summary>
        private static void RemoveSelection()
        {
            // The new dictionary is assigned to idEnabled before any entry is added. If a later
            // step throws, idEnabled therefore holds the partly filled map, not the previous one.
            // Code that reads idEnabled while this method runs sees the same growing instance. A
            // reference taken from an earlier call keeps pointing at the old map, which is neither
            // cleared nor changed here. No initial capacity is given, so the dictionary resizes as
            // entries arrive.
            idEnabled = new Dictionary<string, int>();
            // Every entry uses the indexer setter rather than Add, so a key that is already
            // present has its value overwritten instead of raising an exception, and the last
            // assignment for a given string wins. A null key would make the indexer throw
            // ArgumentNullException. With the default string comparer, lookups must match a key
            // exactly, including case. Code 0 is the only value in this opening part with a single
            // key; pairs follow.
            idEnabled[BuilderDesigner.RebuildEmulator(30069)] = 0;
            // From here on, entries come in pairs that share one value. The first argument of each
            // pair rises with the value (39407, 39412, 39417, 39426 …) in steps of 5 to 9, while
            // the second argument has no fixed order. For example, the strings built from 39407
            // and from 30080 both look up as 1.
            idEnabled[BuilderDesigner.RebuildEmulator(39407)] = 1;
            idEnabled[BuilderDesigner.RebuildEmulator(30080)] = 1;
            idEnabled[BuilderDesigner.RebuildEmulator(39412)] = 2;
            idEnabled[BuilderDesigner.RebuildEmulator(30093)] = 2;
            idEnabled[BuilderDesigner.RebuildEmulator(39417)] = 3;
            idEnabled[BuilderDesigner.RebuildEmulator(30110)] = 3;
            idEnabled[BuilderDesigner.RebuildEmulator(39426)] = 4;
            idEnabled[BuilderDesigner.RebuildEmulator(30131)] = 4;
            idEnabled[BuilderDesigner.RebuildEmulator(39431)] = 5;
            idEnabled[BuilderDesigner.RebuildEmulator(30144)] = 5;
            idEnabled[BuilderDesigner.RebuildEmulator(39436)] = 6;
            idEnabled[BuilderDesigner.RebuildEmulator(30159)] = 6;
            idEnabled[BuilderDesigner.RebuildEmulator(39441)] = 7;
            // The second argument of a pair need not fit its neighbours: 30954 falls between 30159
            // at code 6 and 30199 at code 8. Only the shared value ties the two keys together, not
            // any ordering of the arguments.
            idEnabled[BuilderDesigner.RebuildEmulator(30954)] = 7;
            idEnabled[BuilderDesigner.RebuildEmulator(39450)] = 8;
            idEnabled[BuilderDesigner.RebuildEmulator(30199)] = 8;
            idEnabled[BuilderDesigner.RebuildEmulator(39459)] = 9;
            idEnabled[BuilderDesigner.RebuildEmulator(30218)] = 9;
            idEnabled[BuilderDesigner.RebuildEmulator(39468)] = 10;
            idEnabled[BuilderDesigner.RebuildEmulator(30239)] = 10;
            idEnabled[BuilderDesigner.RebuildEmulator(39475)] = 11;
            idEnabled[BuilderDesigner.RebuildEmulator(30256)] = 11;
            idEnabled[BuilderDesigner.RebuildEmulator(39482)] = 12;
            idEnabled[BuilderDesigner.RebuildEmulator(30265)] = 12;
            idEnabled[BuilderDesigner.RebuildEmulator(39489)] = 13;
            // The argument 30276 is used again further down for code 141. If RebuildEmulator
            // returns equal strings for equal arguments, that later assignment replaces this 13.
            // Code 13 would then be left with only the key built from 39489.
            idEnabled[BuilderDesigner.RebuildEmulator(30276)] = 13;
            idEnabled[BuilderDesigner.RebuildEmulator(39496)] = 14;
            idEnabled[BuilderDesigner.RebuildEmulator(30289)] = 14;
            idEnabled[BuilderDesigner.RebuildEmulator(39503)] = 15;
            idEnabled[BuilderDesigner.RebuildEmulator(30302)] = 15;
            idEnabled[BuilderDesigner.RebuildEmulator(39510)] = 16;
            idEnabled[BuilderDesigner.RebuildEmulator(30313)] = 16;
            idEnabled[BuilderDesigner.RebuildEmulator(39519)] = 17;
            idEnabled[BuilderDesigner.RebuildEmulator(30322)] = 17;
            idEnabled[BuilderDesigner.RebuildEmulator(39526)] = 18;
            idEnabled[BuilderDesigner.RebuildEmulator(30329)] = 18;
            idEnabled[BuilderDesigner.RebuildEmulator(39533)] = 19;
            idEnabled[BuilderDesigner.RebuildEmulator(30336)] = 19;
            idEnabled[BuilderDesigner.RebuildEmulator(39540)] = 20;
            idEnabled[BuilderDesigner.RebuildEmulator(30347)] = 20;
            idEnabled[BuilderDesigner.RebuildEmulator(39547)] = 21;
            idEnabled[BuilderDesigner.RebuildEmulator(30356)] = 21;
            idEnabled[BuilderDesigner.RebuildEmulator(39554)] = 22;
            idEnabled[BuilderDesigner.RebuildEmulator(30365)] = 22;
            idEnabled[BuilderDesigner.RebuildEmulator(39561)] = 23;
            idEnabled[BuilderDesigner.RebuildEmulator(30372)] = 23;
            idEnabled[BuilderDesigner.RebuildEmulator(39568)] = 24;
            idEnabled[BuilderDesigner.RebuildEmulator(30383)] = 24;
            idEnabled[BuilderDesigner.RebuildEmulator(39575)] = 25;
            idEnabled[BuilderDesigner.RebuildEmulator(30394)] = 25;
            idEnabled[BuilderDesigner.RebuildEmulator(39582)] = 26;
            idEnabled[BuilderDesigner.RebuildEmulator(30403)] = 26;
            idEnabled[BuilderDesigner.RebuildEmulator(39589)] = 27;
            idEnabled[BuilderDesigner.RebuildEmulator(30414)] = 27;
            idEnabled[BuilderDesigner.RebuildEmulator(39596)] = 28;
            idEnabled[BuilderDesigner.RebuildEmulator(30433)] = 28;
            idEnabled[BuilderDesigner.RebuildEmulator(39603)] = 29;
            idEnabled[BuilderDesigner.RebuildEmulator(30442)] = 29;
            idEnabled[BuilderDesigner.RebuildEmulator(39608)] = 30;
            idEnabled[BuilderDesigner.RebuildEmulator(30453)] = 30;
            idEnabled[BuilderDesigner.RebuildEmulator(39613)] = 31;
            idEnabled[BuilderDesigner.RebuildEmulator(30468)] = 31;
            idEnabled[BuilderDesigner.RebuildEmulator(39618)] = 32;
            idEnabled[BuilderDesigner.RebuildEmulator(30485)] = 32;
            // For codes 33 to 59 the second arguments step by exactly 3, so each code N in that
            // span pairs with 30391 + 3·N. For example, 33 gives 30391 + 99 = 30490, and 59 gives
            // 30391 + 177 = 30568, matching the last pair of the run.
            idEnabled[BuilderDesigner.RebuildEmulator(39623)] = 33;
            idEnabled[BuilderDesigner.RebuildEmulator(30490)] = 33;
            idEnabled[BuilderDesigner.RebuildEmulator(39630)] = 34;
            idEnabled[BuilderDesigner.RebuildEmulator(30493)] = 34;
            idEnabled[BuilderDesigner.RebuildEmulator(39637)] = 35;
            idEnabled[BuilderDesigner.RebuildEmulator(30496)] = 35;
            idEnabled[BuilderDesigner.RebuildEmulator(39644)] = 36;
            idEnabled[BuilderDesigner.RebuildEmulator(30499)] = 36;
            idEnabled[BuilderDesigner.RebuildEmulator(39651)] = 37;
            idEnabled[BuilderDesigner.RebuildEmulator(30502)] = 37;
            idEnabled[BuilderDesigner.RebuildEmulator(39658)] = 38;
            idEnabled[BuilderDesigner.RebuildEmulator(30505)] = 38;
            idEnabled[BuilderDesigner.RebuildEmulator(39665)] = 39;
            idEnabled[BuilderDesigner.RebuildEmulator(30508)] = 39;
            idEnabled[BuilderDesigner.RebuildEmulator(39672)] = 40;
            idEnabled[BuilderDesigner.RebuildEmulator(30511)] = 40;
            idEnabled[BuilderDesigner.RebuildEmulator(39679)] = 41;
            idEnabled[BuilderDesigner.RebuildEmulator(30514)] = 41;
            idEnabled[BuilderDesigner.RebuildEmulator(39686)] = 42;
            idEnabled[BuilderDesigner.RebuildEmulator(30517)] = 42;
            idEnabled[BuilderDesigner.RebuildEmulator(39693)] = 43;
            idEnabled[BuilderDesigner.RebuildEmulator(30520)] = 43;
            idEnabled[BuilderDesigner.RebuildEmulator(39700)] = 44;
            idEnabled[BuilderDesigner.RebuildEmulator(30523)] = 44;
            idEnabled[BuilderDesigner.RebuildEmulator(39707)] = 45;
            idEnabled[BuilderDesigner.RebuildEmulator(30526)] = 45;
            idEnabled[BuilderDesigner.RebuildEmulator(39714)] = 46;
            idEnabled[BuilderDesigner.RebuildEmulator(30529)] = 46;
            idEnabled[BuilderDesigner.RebuildEmulator(39721)] = 47;
            idEnabled[BuilderDesigner.RebuildEmulator(30532)] = 47;
            idEnabled[BuilderDesigner.RebuildEmulator(39728)] = 48;
            idEnabled[BuilderDesigner.RebuildEmulator(30535)] = 48;
            idEnabled[BuilderDesigner.RebuildEmulator(39735)] = 49;
            idEnabled[BuilderDesigner.RebuildEmulator(30538)] = 49;
            idEnabled[BuilderDesigner.RebuildEmulator(39742)] = 50;
            idEnabled[BuilderDesigner.RebuildEmulator(30541)] = 50;
            idEnabled[BuilderDesigner.RebuildEmulator(39749)] = 51;
            idEnabled[BuilderDesigner.RebuildEmulator(30544)] = 51;
            idEnabled[BuilderDesigner.RebuildEmulator(39756)] = 52;
            idEnabled[BuilderDesigner.RebuildEmulator(30547)] = 52;
            idEnabled[BuilderDesigner.RebuildEmulator(39763)] = 53;
            idEnabled[BuilderDesigner.RebuildEmulator(30550)] = 53;
            idEnabled[BuilderDesigner.RebuildEmulator(39770)] = 54;
            idEnabled[BuilderDesigner.RebuildEmulator(30553)] = 54;
            idEnabled[BuilderDesigner.RebuildEmulator(39777)] = 55;
            idEnabled[BuilderDesigner.RebuildEmulator(30556)] = 55;
            idEnabled[BuilderDesigner.RebuildEmulator(39784)] = 56;
            idEnabled[BuilderDesigner.RebuildEmulator(30559)] = 56;
            idEnabled[BuilderDesigner.RebuildEmulator(39791)] = 57;
            idEnabled[BuilderDesigner.RebuildEmulator(30562)] = 57;
            idEnabled[BuilderDesigner.RebuildEmulator(39798)] = 58;
            idEnabled[BuilderDesigner.RebuildEmulator(30565)] = 58;
            idEnabled[BuilderDesigner.RebuildEmulator(39805)] = 59;
            idEnabled[BuilderDesigner.RebuildEmulator(30568)] = 59;
            idEnabled[BuilderDesigner.RebuildEmulator(39812)] = 60;
            idEnabled[BuilderDesigner.RebuildEmulator(30591)] = 60;
            idEnabled[BuilderDesigner.RebuildEmulator(39819)] = 61;
            idEnabled[BuilderDesigner.RebuildEmulator(30610)] = 61;
            idEnabled[BuilderDesigner.RebuildEmulator(39826)] = 62;
            idEnabled[BuilderDesigner.RebuildEmulator(30635)] = 62;
            idEnabled[BuilderDesigner.RebuildEmulator(39833)] = 63;
            idEnabled[BuilderDesigner.RebuildEmulator(30658)] = 63;
            idEnabled[BuilderDesigner.RebuildEmulator(39840)] = 64;
            idEnabled[BuilderDesigner.RebuildEmulator(31376)] = 64;
            idEnabled[BuilderDesigner.RebuildEmulator(39847)] = 65;
            idEnabled[BuilderDesigner.RebuildEmulator(30698)] = 65;
            idEnabled[BuilderDesigner.RebuildEmulator(39854)] = 66;
            // From code 65 the second arguments again step by 3 (30698, 30701, 30704 …), reaching
            // 30770 at code 91. Codes 68 and 71 take 28812 and 29210 instead, and the run then
            // carries on from where it stopped without skipping a step.
            idEnabled[BuilderDesigner.RebuildEmulator(30701)] = 66;
            idEnabled[BuilderDesigner.RebuildEmulator(39861)] = 67;
            idEnabled[BuilderDesigner.RebuildEmulator(30704)] = 67;
            idEnabled[BuilderDesigner.RebuildEmulator(39868)] = 68;
            idEnabled[BuilderDesigner.RebuildEmulator(28812)] = 68;
            idEnabled[BuilderDesigner.RebuildEmulator(39875)] = 69;
            idEnabled[BuilderDesigner.RebuildEmulator(30707)] = 69;
            idEnabled[BuilderDesigner.RebuildEmulator(39882)] = 70;
            idEnabled[BuilderDesigner.RebuildEmulator(30710)] = 70;
            idEnabled[BuilderDesigner.RebuildEmulator(39889)] = 71;
            idEnabled[BuilderDesigner.RebuildEmulator(29210)] = 71;
            // The first argument for codes 34 to 80 follows 39630 + 7·(code − 34). For example, 72
            // gives 39630 + 266 = 39896, the argument used here. At code 81 the step widens to 9,
            // from 39952 to 39961.
            idEnabled[BuilderDesigner.RebuildEmulator(39896)] = 72;
            idEnabled[BuilderDesigner.RebuildEmulator(30713)] = 72;
            idEnabled[BuilderDesigner.RebuildEmulator(39903)] = 73;
            idEnabled[BuilderDesigner.RebuildEmulator(30716)] = 73;
            idEnabled[BuilderDesigner.RebuildEmulator(39910)] = 74;
            idEnabled[BuilderDesigner.RebuildEmulator(30719)] = 74;
            idEnabled[BuilderDesigner.RebuildEmulator(39917)] = 75;
            idEnabled[BuilderDesigner.RebuildEmulator(30722)] = 75;
            idEnabled[BuilderDesigner.RebuildEmulator(39924)] = 76;
            idEnabled[BuilderDesigner.RebuildEmulator(30725)] = 76;
            idEnabled[BuilderDesigner.RebuildEmulator(39931)] = 77;
            idEnabled[BuilderDesigner.RebuildEmulator(30728)] = 77;
            idEnabled[BuilderDesigner.RebuildEmulator(39938)] = 78;
            idEnabled[BuilderDesigner.RebuildEmulator(30731)] = 78;
            idEnabled[BuilderDesigner.RebuildEmulator(39945)] = 79;
            idEnabled[BuilderDesigner.RebuildEmulator(30734)] = 79;
            idEnabled[BuilderDesigner.RebuildEmulator(39952)] = 80;
            idEnabled[BuilderDesigner.RebuildEmulator(30737)] = 80;
            idEnabled[BuilderDesigner.RebuildEmulator(39961)] = 81;
            idEnabled[BuilderDesigner.RebuildEmulator(30740)] = 81;
            idEnabled[BuilderDesigner.RebuildEmulator(39968)] = 82;
            idEnabled[BuilderDesigner.RebuildEmulator(30743)] = 82;
            idEnabled[BuilderDesigner.RebuildEmulator(39977)] = 83;
            idEnabled[BuilderDesigner.RebuildEmulator(30746)] = 83;
            idEnabled[BuilderDesigner.RebuildEmulator(39984)] = 84;
            idEnabled[BuilderDesigner.RebuildEmulator(30749)] = 84;
            idEnabled[BuilderDesigner.RebuildEmulator(39991)] = 85;
            idEnabled[BuilderDesigner.RebuildEmulator(30752)] = 85;
            idEnabled[BuilderDesigner.RebuildEmulator(39998)] = 86;
            idEnabled[BuilderDesigner.RebuildEmulator(30755)] = 86;
            idEnabled[BuilderDesigner.RebuildEmulator(40005)] = 87;
            idEnabled[BuilderDesigner.RebuildEmulator(30758)] = 87;
            idEnabled[BuilderDesigner.RebuildEmulator(40012)] = 88;
            idEnabled[BuilderDesigner.RebuildEmulator(30761)] = 88;
            idEnabled[BuilderDesigner.RebuildEmulator(40019)] = 89;
            idEnabled[BuilderDesigner.RebuildEmulator(30764)] = 89;
            idEnabled[BuilderDesigner.RebuildEmulator(40026)] = 90;
            idEnabled[BuilderDesigner.RebuildEmulator(30767)] = 90;
            idEnabled[BuilderDesigner.RebuildEmulator(40033)] = 91;
            idEnabled[BuilderDesigner.RebuildEmulator(30770)] = 91;
            idEnabled[BuilderDesigner.RebuildEmulator(40040)] = 92;
            idEnabled[BuilderDesigner.RebuildEmulator(30789)] = 92;
            idEnabled[BuilderDesigner.RebuildEmulator(40047)] = 93;
            idEnabled[BuilderDesigner.RebuildEmulator(30796)] = 93;
            idEnabled[BuilderDesigner.RebuildEmulator(40054)] = 94;
            idEnabled[BuilderDesigner.RebuildEmulator(30817)] = 94;
            // Code 95 gets one key only, from the argument 31188. The same argument is reused for
            // codes 97, 109, 111, 112, 117 and 125 below. If the same argument always yields the
            // same string, each of those assignments overwrites this one entry. When the method
            // finishes, that string maps to 125 and no key is left holding 95.
            idEnabled[BuilderDesigner.RebuildEmulator(31188)] = 95;
            // Pairs restart at code 96. Its second argument, 37162, lies far outside the 28812 to
            // 33000 span that every other argument below 39000 falls in.
            idEnabled[BuilderDesigner.RebuildEmulator(40063)] = 96;
            idEnabled[BuilderDesigner.RebuildEmulator(37162)] = 96;
            idEnabled[BuilderDesigner.RebuildEmulator(40070)] = 97;
            // This is the second use of 31188. Under the same assumption, the entry set to 95 just
            // above now holds 97.
            idEnabled[BuilderDesigner.RebuildEmulator(31188)] = 97;
            idEnabled[BuilderDesigner.RebuildEmulator(40077)] = 98;
            idEnabled[BuilderDesigner.RebuildEmulator(31201)] = 98;
            idEnabled[BuilderDesigner.RebuildEmulator(40084)] = 99;
            idEnabled[BuilderDesigner.RebuildEmulator(30909)] = 99;
            idEnabled[BuilderDesigner.RebuildEmulator(40091)] = 100;
            idEnabled[BuilderDesigner.RebuildEmulator(31230)] = 100;
            idEnabled[BuilderDesigner.RebuildEmulator(40098)] = 101;
            idEnabled[BuilderDesigner.RebuildEmulator(31311)] = 101;
            idEnabled[BuilderDesigner.RebuildEmulator(40105)] = 102;
            idEnabled[BuilderDesigner.RebuildEmulator(31108)] = 102;
            idEnabled[BuilderDesigner.RebuildEmulator(40114)] = 103;
            idEnabled[BuilderDesigner.RebuildEmulator(31121)] = 103;
            idEnabled[BuilderDesigner.RebuildEmulator(40121)] = 104;
            idEnabled[BuilderDesigner.RebuildEmulator(31398)] = 104;
            idEnabled[BuilderDesigner.RebuildEmulator(40130)] = 105;
            idEnabled[BuilderDesigner.RebuildEmulator(31328)] = 105;
            idEnabled[BuilderDesigner.RebuildEmulator(40137)] = 106;
            idEnabled[BuilderDesigner.RebuildEmulator(32422)] = 106;
            idEnabled[BuilderDesigner.RebuildEmulator(40144)] = 107;
            idEnabled[BuilderDesigner.RebuildEmulator(31029)] = 107;
            idEnabled[BuilderDesigner.RebuildEmulator(40151)] = 108;
            idEnabled[BuilderDesigner.RebuildEmulator(31630)] = 108;
            idEnabled[BuilderDesigner.RebuildEmulator(40158)] = 109;
            idEnabled[BuilderDesigner.RebuildEmulator(31188)] = 109;
            // Codes 110 to 127 receive one key each and have no partner from the rising
            // 39xxx–40xxx sequence. That sequence pauses at 40158 for code 109 and resumes at
            // 40165 for code 129.
            idEnabled[BuilderDesigner.RebuildEmulator(32535)] = 110;
            idEnabled[BuilderDesigner.RebuildEmulator(31188)] = 111;
            idEnabled[BuilderDesigner.RebuildEmulator(31188)] = 112;
            idEnabled[BuilderDesigner.RebuildEmulator(30679)] = 113;
            idEnabled[BuilderDesigner.RebuildEmulator(30178)] = 114;
            idEnabled[BuilderDesigner.RebuildEmulator(30977)] = 115;
            idEnabled[BuilderDesigner.RebuildEmulator(31255)] = 116;
            // Tracing 31188 through this block: it is set to 109 at the last pair, then to 111,
            // 112 and 117, and finally to 125 a few entries below. Only that final assignment
            // decides what a lookup of the string returns.
            idEnabled[BuilderDesigner.RebuildEmulator(31188)] = 117;
            idEnabled[BuilderDesigner.RebuildEmulator(31095)] = 118;
            idEnabled[BuilderDesigner.RebuildEmulator(31563)] = 119;
            idEnabled[BuilderDesigner.RebuildEmulator(31419)] = 120;
            idEnabled[BuilderDesigner.RebuildEmulator(31783)] = 121;
            idEnabled[BuilderDesigner.RebuildEmulator(32887)] = 122;
            idEnabled[BuilderDesigner.RebuildEmulator(31056)] = 123;
            idEnabled[BuilderDesigner.RebuildEmulator(31708)] = 124;
            idEnabled[BuilderDesigner.RebuildEmulator(31188)] = 125;
            idEnabled[BuilderDesigner.RebuildEmulator(33000)] = 126;
            idEnabled[BuilderDesigner.RebuildEmulator(32516)] = 127;
            // None of the stored values equals 128, because the sequence goes from 127 straight to
            // 129. Pairs resume here, and the first arguments now step by 9 instead of 7.
            idEnabled[BuilderDesigner.RebuildEmulator(40165)] = 129;
            idEnabled[BuilderDesigner.RebuildEmulator(30838)] = 129;
            // For codes 129 to 160 the first argument equals 40165 + 9·(code − 129). For example,
            // 144 gives 40165 + 135 = 40300, which is the argument paired with 31907 for that code
            // below.
            idEnabled[BuilderDesigner.RebuildEmulator(40174)] = 130;
            idEnabled[BuilderDesigner.RebuildEmulator(30859)] = 130;
            idEnabled[BuilderDesigner.RebuildEmulator(40183)] = 131;
            idEnabled[BuilderDesigner.RebuildEmulator(30868)] = 131;
            idEnabled[BuilderDesigner.RebuildEmulator(40192)] = 132;
            idEnabled[BuilderDesigner.RebuildEmulator(30937)] = 132;
            idEnabled[BuilderDesigner.RebuildEmulator(40201)] = 133;
            idEnabled[BuilderDesigner.RebuildEmulator(30902)] = 133;
            idEnabled[BuilderDesigner.RebuildEmulator(40210)] = 134;
            idEnabled[BuilderDesigner.RebuildEmulator(31888)] = 134;
            idEnabled[BuilderDesigner.RebuildEmulator(40219)] = 135;
            idEnabled[BuilderDesigner.RebuildEmulator(30922)] = 135;
            idEnabled[BuilderDesigner.RebuildEmulator(40228)] = 136;
            idEnabled[BuilderDesigner.RebuildEmulator(31473)] = 136;
            idEnabled[BuilderDesigner.RebuildEmulator(40237)] = 137;
            idEnabled[BuilderDesigner.RebuildEmulator(32064)] = 137;
            idEnabled[BuilderDesigner.RebuildEmulator(40246)] = 138;
            idEnabled[BuilderDesigner.RebuildEmulator(31581)] = 138;
            idEnabled[BuilderDesigner.RebuildEmulator(40255)] = 139;
            idEnabled[BuilderDesigner.RebuildEmulator(31002)] = 139;
            idEnabled[BuilderDesigner.RebuildEmulator(40264)] = 140;
            idEnabled[BuilderDesigner.RebuildEmulator(31757)] = 140;
            idEnabled[BuilderDesigner.RebuildEmulator(40273)] = 141;
            // This is the second use of 30276, which was first paired with code 13. If both calls
            // give equal strings, this later assignment is the one that stays, so that string
            // looks up as 141.
            idEnabled[BuilderDesigner.RebuildEmulator(30276)] = 141;
            idEnabled[BuilderDesigner.RebuildEmulator(40282)] = 142;
            idEnabled[BuilderDesigner.RebuildEmulator(31981)] = 142;
            idEnabled[BuilderDesigner.RebuildEmulator(40291)] = 143;
            idEnabled[BuilderDesigner.RebuildEmulator(31430)] = 143;
            idEnabled[BuilderDesigner.RebuildEmulator(40300)] = 144;
            idEnabled[BuilderDesigner.RebuildEmulator(31907)] = 144;
            idEnabled[BuilderDesigner.RebuildEmulator(40309)] = 145;
            idEnabled[BuilderDesigner.RebuildEmulator(31824)] = 145;
            idEnabled[BuilderDesigner.RebuildEmulator(40318)] = 146;
            idEnabled[BuilderDesigner.RebuildEmulator(31958)] = 146;
            idEnabled[BuilderDesigner.RebuildEmulator(40327)] = 147;
            idEnabled[BuilderDesigner.RebuildEmulator(32037)] = 147;
            idEnabled[BuilderDesigner.RebuildEmulator(40336)] = 148;
            idEnabled[BuilderDesigner.RebuildEmulator(31387)] = 148;
            idEnabled[BuilderDesigner.RebuildEmulator(40345)] = 149;
            idEnabled[BuilderDesigner.RebuildEmulator(31778)] = 149;
            idEnabled[BuilderDesigner.RebuildEmulator(40354)] = 150;
            idEnabled[BuilderDesigner.RebuildEmulator(31169)] = 150;
            idEnabled[BuilderDesigner.RebuildEmulator(40363)] = 151;
            idEnabled[BuilderDesigner.RebuildEmulator(31140)] = 151;
            idEnabled[BuilderDesigner.RebuildEmulator(40372)] = 152;
            idEnabled[BuilderDesigner.RebuildEmulator(31499)] = 152;
            idEnabled[BuilderDesigner.RebuildEmulator(40381)] = 153;
            idEnabled[BuilderDesigner.RebuildEmulator(31734)] = 153;
            idEnabled[BuilderDesigner.RebuildEmulator(40390)] = 154;
            idEnabled[BuilderDesigner.RebuildEmulator(31635)] = 154;
            idEnabled[BuilderDesigner.RebuildEmulator(40399)] = 155;
            idEnabled[BuilderDesigner.RebuildEmulator(31282)] = 155;
            idEnabled[BuilderDesigner.RebuildEmulator(40408)] = 156;
            idEnabled[BuilderDesigner.RebuildEmulator(31854)] = 156;
            idEnabled[BuilderDesigner.RebuildEmulator(40417)] = 157;
            idEnabled[BuilderDesigner.RebuildEmulator(31809)] = 157;
            idEnabled[BuilderDesigner.RebuildEmulator(40426)] = 158;
            idEnabled[BuilderDesigner.RebuildEmulator(31931)] = 158;
            idEnabled[BuilderDesigner.RebuildEmulator(40435)] = 159;
            idEnabled[BuilderDesigner.RebuildEmulator(31351)] = 159;
            idEnabled[BuilderDesigner.RebuildEmulator(40444)] = 160;
            idEnabled[BuilderDesigner.RebuildEmulator(32138)] = 160;
            // The first argument jumps by 18 here, from 40444 to 40462, instead of the usual 9.
            // The code value still rises by one, from 160 to 161, so no code is skipped.
            idEnabled[BuilderDesigner.RebuildEmulator(40462)] = 161;
            idEnabled[BuilderDesigner.RebuildEmulator(32096)] = 161;
            idEnabled[BuilderDesigner.RebuildEmulator(40471)] = 162;
            idEnabled[BuilderDesigner.RebuildEmulator(32162)] = 162;
            idEnabled[BuilderDesigner.RebuildEmulator(40480)] = 163;
            idEnabled[BuilderDesigner.RebuildEmulator(32119)] = 163;
            idEnabled[BuilderDesigner.RebuildEmulator(40489)] = 164;
            idEnabled[BuilderDesigner.RebuildEmulator(32151)] = 164;
            idEnabled[BuilderDesigner.RebuildEmulator(40498)] = 165;
            idEnabled[BuilderDesigner.RebuildEmulator(31576)] = 165;
            idEnabled[BuilderDesigner.RebuildEmulator(40507)] = 166;
            idEnabled[BuilderDesigner.RebuildEmulator(32175)] = 166;
            idEnabled[BuilderDesigner.RebuildEmulator(40516)] = 167;
            idEnabled[BuilderDesigner.RebuildEmulator(32247)] = 167;
            idEnabled[BuilderDesigner.RebuildEmulator(40525)] = 168;
            idEnabled[BuilderDesigner.RebuildEmulator(32192)] = 168;
            idEnabled[BuilderDesigner.RebuildEmulator(40534)] = 169;
            idEnabled[BuilderDesigner.RebuildEmulator(32205)] = 169;
            idEnabled[BuilderDesigner.RebuildEmulator(40543)] = 170;
            idEnabled[BuilderDesigner.RebuildEmulator(32228)] = 170;
            idEnabled[BuilderDesigner.RebuildEmulator(40552)] = 171;
            idEnabled[BuilderDesigner.RebuildEmulator(32315)] = 171;
            idEnabled[BuilderDesigner.RebuildEmulator(40561)] = 172;
            idEnabled[BuilderDesigner.RebuildEmulator(32260)] = 172;
            idEnabled[BuilderDesigner.RebuildEmulator(40570)] = 173;
            idEnabled[BuilderDesigner.RebuildEmulator(32273)] = 173;
            idEnabled[BuilderDesigner.RebuildEmulator(40579)] = 174;
            idEnabled[BuilderDesigner.RebuildEmulator(32296)] = 174;
            idEnabled[BuilderDesigner.RebuildEmulator(40588)] = 175;
            idEnabled[BuilderDesigner.RebuildEmulator(31802)] = 175;
            idEnabled[BuilderDesigner.RebuildEmulator(40597)] = 176;
            idEnabled[BuilderDesigner.RebuildEmulator(32328)] = 176;
            idEnabled[BuilderDesigner.RebuildEmulator(40606)] = 177;
            idEnabled[BuilderDesigner.RebuildEmulator(32396)] = 177;
            idEnabled[BuilderDesigner.RebuildEmulator(40615)] = 178;
            idEnabled[BuilderDesigner.RebuildEmulator(32341)] = 178;
            idEnabled[BuilderDesigner.RebuildEmulator(40624)] = 179;
            idEnabled[BuilderDesigner.RebuildEmulator(32354)] = 179;
            // Between codes 161 and 206 the first argument follows 40462 + 9·(code − 161). For
            // example, 180 gives 40462 + 171 = 40633, the argument on this entry.
            idEnabled[BuilderDesigner.RebuildEmulator(40633)] = 180;
            idEnabled[BuilderDesigner.RebuildEmulator(32409)] = 180;
            idEnabled[BuilderDesigner.RebuildEmulator(40642)] = 181;
            idEnabled[BuilderDesigner.RebuildEmulator(32377)] = 181;
            idEnabled[BuilderDesigner.RebuildEmulator(40651)] = 182;
            idEnabled[BuilderDesigner.RebuildEmulator(32020)] = 182;
            idEnabled[BuilderDesigner.RebuildEmulator(40660)] = 183;
            idEnabled[BuilderDesigner.RebuildEmulator(31617)] = 183;
            idEnabled[BuilderDesigner.RebuildEmulator(40669)] = 184;
            idEnabled[BuilderDesigner.RebuildEmulator(32490)] = 184;
            idEnabled[BuilderDesigner.RebuildEmulator(40678)] = 185;
            idEnabled[BuilderDesigner.RebuildEmulator(32435)] = 185;
            idEnabled[BuilderDesigner.RebuildEmulator(40687)] = 186;
            idEnabled[BuilderDesigner.RebuildEmulator(32448)] = 186;
            idEnabled[BuilderDesigner.RebuildEmulator(40696)] = 187;
            idEnabled[BuilderDesigner.RebuildEmulator(32471)] = 187;
            idEnabled[BuilderDesigner.RebuildEmulator(40705)] = 188;
            idEnabled[BuilderDesigner.RebuildEmulator(32503)] = 188;
            idEnabled[BuilderDesigner.RebuildEmulator(40714)] = 189;
            idEnabled[BuilderDesigner.RebuildEmulator(31843)] = 189;
            idEnabled[BuilderDesigner.RebuildEmulator(40723)] = 190;
            idEnabled[BuilderDesigner.RebuildEmulator(31713)] = 190;
            idEnabled[BuilderDesigner.RebuildEmulator(40732)] = 191;
            idEnabled[BuilderDesigner.RebuildEmulator(32603)] = 191;
            idEnabled[BuilderDesigner.RebuildEmulator(40741)] = 192;
            idEnabled[BuilderDesigner.RebuildEmulator(32548)] = 192;
            idEnabled[BuilderDesigner.RebuildEmulator(40750)] = 193;
            idEnabled[BuilderDesigner.RebuildEmulator(32561)] = 193;
            idEnabled[BuilderDesigner.RebuildEmulator(40759)] = 194;
            idEnabled[BuilderDesigner.RebuildEmulator(32627)] = 194;
            idEnabled[BuilderDesigner.RebuildEmulator(40768)] = 195;
            idEnabled[BuilderDesigner.RebuildEmulator(32584)] = 195;
            idEnabled[BuilderDesigner.RebuildEmulator(40777)] = 196;
            idEnabled[BuilderDesigner.RebuildEmulator(32616)] = 196;
            idEnabled[BuilderDesigner.RebuildEmulator(40786)] = 197;
            idEnabled[BuilderDesigner.RebuildEmulator(31660)] = 197;
            idEnabled[BuilderDesigner.RebuildEmulator(40795)] = 198;
            idEnabled[BuilderDesigner.RebuildEmulator(32640)] = 198;
            idEnabled[BuilderDesigner.RebuildEmulator(40804)] = 199;
            idEnabled[BuilderDesigner.RebuildEmulator(32712)] = 199;
            idEnabled[BuilderDesigner.RebuildEmulator(40813)] = 200;
            idEnabled[BuilderDesigner.RebuildEmulator(32657)] = 200;
            idEnabled[BuilderDesigner.RebuildEmulator(40822)] = 201;
            idEnabled[BuilderDesigner.RebuildEmulator(32670)] = 201;
            idEnabled[BuilderDesigner.RebuildEmulator(40831)] = 202;
            idEnabled[BuilderDesigner.RebuildEmulator(32693)] = 202;
            idEnabled[BuilderDesigner.RebuildEmulator(40840)] = 203;
            idEnabled[BuilderDesigner.RebuildEmulator(32780)] = 203;
            idEnabled[BuilderDesigner.RebuildEmulator(40849)] = 204;
            idEnabled[BuilderDesigner.RebuildEmulator(32725)] = 204;
            idEnabled[BuilderDesigner.RebuildEmulator(40858)] = 205;
            idEnabled[BuilderDesigner.RebuildEmulator(32738)] = 205;
            idEnabled[BuilderDesigner.RebuildEmulator(40867)] = 206;
            idEnabled[BuilderDesigner.RebuildEmulator(32761)] = 206;
            // Code 207 gets a single key from 32013 and takes nothing from the rising sequence.
            // That sequence moves from 40867 at code 206 to 40876 at code 208, just one step of 9
            // apart.
            idEnabled[BuilderDesigner.RebuildEmulator(32013)] = 207;
            idEnabled[BuilderDesigner.RebuildEmulator(40876)] = 208;
            idEnabled[BuilderDesigner.RebuildEmulator(32793)] = 208;
            idEnabled[BuilderDesigner.RebuildEmulator(40885)] = 209;
            idEnabled[BuilderDesigner.RebuildEmulator(32861)] = 209;
            idEnabled[BuilderDesigner.RebuildEmulator(40894)] = 210;
            idEnabled[BuilderDesigner.RebuildEmulator(32806)] = 210;
            idEnabled[BuilderDesigner.RebuildEmulator(40903)] = 211;
            idEnabled[BuilderDesigner.RebuildEmulator(32819)] = 211;
            idEnabled[BuilderDesigner.RebuildEmulator(40912)] = 212;
            idEnabled[BuilderDesigner.RebuildEmulator(32874)] = 212;
            idEnabled[BuilderDesigner.RebuildEmulator(40921)] = 213;
            idEnabled[BuilderDesigner.RebuildEmulator(32842)] = 213;
            idEnabled[BuilderDesigner.RebuildEmulator(40930)] = 214;
            idEnabled[BuilderDesigner.RebuildEmulator(31875)] = 214;
            idEnabled[BuilderDesigner.RebuildEmulator(40939)] = 215;
            idEnabled[BuilderDesigner.RebuildEmulator(31695)] = 215;
            // Codes 208 to 221 continue the step of 9 from 40876. For example, 216 gives 40876 +
            // 72 = 40948, which is paired here with 32955.
            idEnabled[BuilderDesigner.RebuildEmulator(40948)] = 216;
            idEnabled[BuilderDesigner.RebuildEmulator(32955)] = 216;
            idEnabled[BuilderDesigner.RebuildEmulator(40957)] = 217;
            idEnabled[BuilderDesigner.RebuildEmulator(32900)] = 217;
            idEnabled[BuilderDesigner.RebuildEmulator(40966)] = 218;
            idEnabled[BuilderDesigner.RebuildEmulator(32913)] = 218;
            idEnabled[BuilderDesigner.RebuildEmulator(40975)] = 219;
            idEnabled[BuilderDesigner.RebuildEmulator(32936)] = 219;
            idEnabled[BuilderDesigner.RebuildEmulator(40984)] = 220;
            idEnabled[BuilderDesigner.RebuildEmulator(32968)] = 220;
            idEnabled[BuilderDesigner.RebuildEmulator(40993)] = 221;
            idEnabled[BuilderDesigner.RebuildEmulator(31920)] = 221;
            // The last entry gives code 222 a single key, making 222 the largest value stored. In
            // total 422 assignments are made. Argument 31188 repeats six extra times and 30276
            // once, so if repeated arguments yield repeated strings, at most 415 entries remain in
            // idEnabled.
            idEnabled[BuilderDesigner.RebuildEmulator(32981)] = 222;
        }
    }
}
