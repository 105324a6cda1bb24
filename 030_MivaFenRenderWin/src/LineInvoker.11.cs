/*
 * Builds a lookup table from strings to small integer codes and stores it in the static field
 * reasonCollection of the partial class LineInvoker. Each key is the string that
 * ProjectList.DeployAspect returns for a fixed integer argument. Each value is a code from 0 to
 * 222. Most codes are reached from two different keys, so many strings collapse onto fewer codes.
 * CopyControl has to run before other code reads reasonCollection and expects entries in it.
 * Running it again swaps in a fresh table built from the same lines.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Win
{
    partial class LineInvoker: DatabaseSerializer
    {
        /// <summary>
        /// Takes no input and returns nothing; its only effect is to replace reasonCollection. Each
        /// line below makes one DeployAspect call and one dictionary write, in source order. That
        /// order decides the final contents whenever two lines produce the same key. The new
        /// dictionary goes into the field before the first entry is written. So if a DeployAspect
        /// call throws, the method stops there and reasonCollection keeps whatever entries were
        /// written up to that point.
        /// </summary>
        private static void CopyControl()
        {
            // A new Dictionary is created on every call rather than clearing the old one, so code
            // still holding a reference to the previous table keeps seeing the old contents. No
            // comparer is passed, so keys use default string equality, which is ordinal and
            // case-sensitive. Two strings that differ only in letter case are different keys.
            // Enumerating the table gives no guaranteed order, so anything that needs an order
            // must sort by key or code itself.
            reasonCollection = new Dictionary<string, int>();
            // Every line writes through the indexer. The indexer adds a key that is new and
            // replaces the value of a key already present, where Add would throw on a repeat. A
            // null key returned by DeployAspect would make the indexer throw
            // ArgumentNullException. Code 0 is the only code in this opening run that gets a
            // single key.
            reasonCollection[ProjectList.DeployAspect(30069)] = 0;
            // From here, lines come in pairs whose two keys share one code. DeployAspect(39407)
            // and DeployAspect(30080) both map to 1, and DeployAspect(39412) and
            // DeployAspect(30093) both map to 2. A lookup with either string of a pair gives the
            // same answer. The first argument of each pair rises steadily (39407, 39412, 39417,
            // ...), while the second follows no order. So a pair's position is set by its code,
            // not by either argument.
            reasonCollection[ProjectList.DeployAspect(39407)] = 1;
            reasonCollection[ProjectList.DeployAspect(30080)] = 1;
            reasonCollection[ProjectList.DeployAspect(39412)] = 2;
            reasonCollection[ProjectList.DeployAspect(30093)] = 2;
            reasonCollection[ProjectList.DeployAspect(39417)] = 3;
            reasonCollection[ProjectList.DeployAspect(30110)] = 3;
            reasonCollection[ProjectList.DeployAspect(39426)] = 4;
            reasonCollection[ProjectList.DeployAspect(30131)] = 4;
            reasonCollection[ProjectList.DeployAspect(39431)] = 5;
            reasonCollection[ProjectList.DeployAspect(30144)] = 5;
            reasonCollection[ProjectList.DeployAspect(39436)] = 6;
            reasonCollection[ProjectList.DeployAspect(30159)] = 6;
            reasonCollection[ProjectList.DeployAspect(39441)] = 7;
            // Up to code 94, each pair's code is one more than the pair before. A lookup returns
            // the value that was written, not a position, so moving a whole pair elsewhere changes
            // nothing unless one of its keys is also written on another line. These two lines map
            // both their strings to 7 wherever they sit in the method.
            reasonCollection[ProjectList.DeployAspect(30954)] = 7;
            reasonCollection[ProjectList.DeployAspect(39450)] = 8;
            reasonCollection[ProjectList.DeployAspect(30199)] = 8;
            reasonCollection[ProjectList.DeployAspect(39459)] = 9;
            reasonCollection[ProjectList.DeployAspect(30218)] = 9;
            reasonCollection[ProjectList.DeployAspect(39468)] = 10;
            reasonCollection[ProjectList.DeployAspect(30239)] = 10;
            reasonCollection[ProjectList.DeployAspect(39475)] = 11;
            reasonCollection[ProjectList.DeployAspect(30256)] = 11;
            reasonCollection[ProjectList.DeployAspect(39482)] = 12;
            reasonCollection[ProjectList.DeployAspect(30265)] = 12;
            reasonCollection[ProjectList.DeployAspect(39489)] = 13;
            // The argument 30276 is written again further down, where it is mapped to 141. If
            // DeployAspect returns the same string for the same argument, that later write
            // replaces this one, because every line goes through the indexer. A lookup of that
            // string then gives 141, and code 13 stays reachable through DeployAspect(39489).
            reasonCollection[ProjectList.DeployAspect(30276)] = 13;
            reasonCollection[ProjectList.DeployAspect(39496)] = 14;
            reasonCollection[ProjectList.DeployAspect(30289)] = 14;
            reasonCollection[ProjectList.DeployAspect(39503)] = 15;
            reasonCollection[ProjectList.DeployAspect(30302)] = 15;
            reasonCollection[ProjectList.DeployAspect(39510)] = 16;
            reasonCollection[ProjectList.DeployAspect(30313)] = 16;
            reasonCollection[ProjectList.DeployAspect(39519)] = 17;
            reasonCollection[ProjectList.DeployAspect(30322)] = 17;
            reasonCollection[ProjectList.DeployAspect(39526)] = 18;
            reasonCollection[ProjectList.DeployAspect(30329)] = 18;
            reasonCollection[ProjectList.DeployAspect(39533)] = 19;
            reasonCollection[ProjectList.DeployAspect(30336)] = 19;
            reasonCollection[ProjectList.DeployAspect(39540)] = 20;
            reasonCollection[ProjectList.DeployAspect(30347)] = 20;
            reasonCollection[ProjectList.DeployAspect(39547)] = 21;
            reasonCollection[ProjectList.DeployAspect(30356)] = 21;
            reasonCollection[ProjectList.DeployAspect(39554)] = 22;
            reasonCollection[ProjectList.DeployAspect(30365)] = 22;
            reasonCollection[ProjectList.DeployAspect(39561)] = 23;
            reasonCollection[ProjectList.DeployAspect(30372)] = 23;
            reasonCollection[ProjectList.DeployAspect(39568)] = 24;
            reasonCollection[ProjectList.DeployAspect(30383)] = 24;
            reasonCollection[ProjectList.DeployAspect(39575)] = 25;
            reasonCollection[ProjectList.DeployAspect(30394)] = 25;
            reasonCollection[ProjectList.DeployAspect(39582)] = 26;
            reasonCollection[ProjectList.DeployAspect(30403)] = 26;
            reasonCollection[ProjectList.DeployAspect(39589)] = 27;
            reasonCollection[ProjectList.DeployAspect(30414)] = 27;
            reasonCollection[ProjectList.DeployAspect(39596)] = 28;
            reasonCollection[ProjectList.DeployAspect(30433)] = 28;
            reasonCollection[ProjectList.DeployAspect(39603)] = 29;
            reasonCollection[ProjectList.DeployAspect(30442)] = 29;
            reasonCollection[ProjectList.DeployAspect(39608)] = 30;
            reasonCollection[ProjectList.DeployAspect(30453)] = 30;
            reasonCollection[ProjectList.DeployAspect(39613)] = 31;
            reasonCollection[ProjectList.DeployAspect(30468)] = 31;
            reasonCollection[ProjectList.DeployAspect(39618)] = 32;
            reasonCollection[ProjectList.DeployAspect(30485)] = 32;
            reasonCollection[ProjectList.DeployAspect(39623)] = 33;
            reasonCollection[ProjectList.DeployAspect(30490)] = 33;
            reasonCollection[ProjectList.DeployAspect(39630)] = 34;
            reasonCollection[ProjectList.DeployAspect(30493)] = 34;
            reasonCollection[ProjectList.DeployAspect(39637)] = 35;
            reasonCollection[ProjectList.DeployAspect(30496)] = 35;
            reasonCollection[ProjectList.DeployAspect(39644)] = 36;
            reasonCollection[ProjectList.DeployAspect(30499)] = 36;
            reasonCollection[ProjectList.DeployAspect(39651)] = 37;
            reasonCollection[ProjectList.DeployAspect(30502)] = 37;
            reasonCollection[ProjectList.DeployAspect(39658)] = 38;
            reasonCollection[ProjectList.DeployAspect(30505)] = 38;
            reasonCollection[ProjectList.DeployAspect(39665)] = 39;
            reasonCollection[ProjectList.DeployAspect(30508)] = 39;
            reasonCollection[ProjectList.DeployAspect(39672)] = 40;
            reasonCollection[ProjectList.DeployAspect(30511)] = 40;
            reasonCollection[ProjectList.DeployAspect(39679)] = 41;
            reasonCollection[ProjectList.DeployAspect(30514)] = 41;
            reasonCollection[ProjectList.DeployAspect(39686)] = 42;
            reasonCollection[ProjectList.DeployAspect(30517)] = 42;
            reasonCollection[ProjectList.DeployAspect(39693)] = 43;
            reasonCollection[ProjectList.DeployAspect(30520)] = 43;
            // Worked lookup once the method has run: TryGetValue with the string from
            // DeployAspect(39700) yields 44, and so does the string from DeployAspect(30523). A
            // string written on no line makes TryGetValue return false, and reading it through the
            // indexer throws KeyNotFoundException.
            reasonCollection[ProjectList.DeployAspect(39700)] = 44;
            reasonCollection[ProjectList.DeployAspect(30523)] = 44;
            reasonCollection[ProjectList.DeployAspect(39707)] = 45;
            reasonCollection[ProjectList.DeployAspect(30526)] = 45;
            reasonCollection[ProjectList.DeployAspect(39714)] = 46;
            reasonCollection[ProjectList.DeployAspect(30529)] = 46;
            reasonCollection[ProjectList.DeployAspect(39721)] = 47;
            reasonCollection[ProjectList.DeployAspect(30532)] = 47;
            reasonCollection[ProjectList.DeployAspect(39728)] = 48;
            reasonCollection[ProjectList.DeployAspect(30535)] = 48;
            reasonCollection[ProjectList.DeployAspect(39735)] = 49;
            reasonCollection[ProjectList.DeployAspect(30538)] = 49;
            // Most codes have two keys, so turning the table around into code-to-string cannot
            // keep both strings of a pair. Any reverse mapping built from it has to choose one
            // string per code, and with plain overwriting the later one in enumeration order wins.
            reasonCollection[ProjectList.DeployAspect(39742)] = 50;
            reasonCollection[ProjectList.DeployAspect(30541)] = 50;
            reasonCollection[ProjectList.DeployAspect(39749)] = 51;
            reasonCollection[ProjectList.DeployAspect(30544)] = 51;
            reasonCollection[ProjectList.DeployAspect(39756)] = 52;
            reasonCollection[ProjectList.DeployAspect(30547)] = 52;
            reasonCollection[ProjectList.DeployAspect(39763)] = 53;
            reasonCollection[ProjectList.DeployAspect(30550)] = 53;
            reasonCollection[ProjectList.DeployAspect(39770)] = 54;
            reasonCollection[ProjectList.DeployAspect(30553)] = 54;
            reasonCollection[ProjectList.DeployAspect(39777)] = 55;
            reasonCollection[ProjectList.DeployAspect(30556)] = 55;
            reasonCollection[ProjectList.DeployAspect(39784)] = 56;
            reasonCollection[ProjectList.DeployAspect(30559)] = 56;
            reasonCollection[ProjectList.DeployAspect(39791)] = 57;
            reasonCollection[ProjectList.DeployAspect(30562)] = 57;
            reasonCollection[ProjectList.DeployAspect(39798)] = 58;
            reasonCollection[ProjectList.DeployAspect(30565)] = 58;
            reasonCollection[ProjectList.DeployAspect(39805)] = 59;
            reasonCollection[ProjectList.DeployAspect(30568)] = 59;
            reasonCollection[ProjectList.DeployAspect(39812)] = 60;
            reasonCollection[ProjectList.DeployAspect(30591)] = 60;
            reasonCollection[ProjectList.DeployAspect(39819)] = 61;
            reasonCollection[ProjectList.DeployAspect(30610)] = 61;
            reasonCollection[ProjectList.DeployAspect(39826)] = 62;
            reasonCollection[ProjectList.DeployAspect(30635)] = 62;
            reasonCollection[ProjectList.DeployAspect(39833)] = 63;
            reasonCollection[ProjectList.DeployAspect(30658)] = 63;
            reasonCollection[ProjectList.DeployAspect(39840)] = 64;
            reasonCollection[ProjectList.DeployAspect(31376)] = 64;
            reasonCollection[ProjectList.DeployAspect(39847)] = 65;
            reasonCollection[ProjectList.DeployAspect(30698)] = 65;
            reasonCollection[ProjectList.DeployAspect(39854)] = 66;
            reasonCollection[ProjectList.DeployAspect(30701)] = 66;
            reasonCollection[ProjectList.DeployAspect(39861)] = 67;
            reasonCollection[ProjectList.DeployAspect(30704)] = 67;
            reasonCollection[ProjectList.DeployAspect(39868)] = 68;
            reasonCollection[ProjectList.DeployAspect(28812)] = 68;
            reasonCollection[ProjectList.DeployAspect(39875)] = 69;
            reasonCollection[ProjectList.DeployAspect(30707)] = 69;
            reasonCollection[ProjectList.DeployAspect(39882)] = 70;
            reasonCollection[ProjectList.DeployAspect(30710)] = 70;
            reasonCollection[ProjectList.DeployAspect(39889)] = 71;
            reasonCollection[ProjectList.DeployAspect(29210)] = 71;
            reasonCollection[ProjectList.DeployAspect(39896)] = 72;
            reasonCollection[ProjectList.DeployAspect(30713)] = 72;
            reasonCollection[ProjectList.DeployAspect(39903)] = 73;
            reasonCollection[ProjectList.DeployAspect(30716)] = 73;
            reasonCollection[ProjectList.DeployAspect(39910)] = 74;
            reasonCollection[ProjectList.DeployAspect(30719)] = 74;
            reasonCollection[ProjectList.DeployAspect(39917)] = 75;
            reasonCollection[ProjectList.DeployAspect(30722)] = 75;
            reasonCollection[ProjectList.DeployAspect(39924)] = 76;
            reasonCollection[ProjectList.DeployAspect(30725)] = 76;
            reasonCollection[ProjectList.DeployAspect(39931)] = 77;
            reasonCollection[ProjectList.DeployAspect(30728)] = 77;
            reasonCollection[ProjectList.DeployAspect(39938)] = 78;
            reasonCollection[ProjectList.DeployAspect(30731)] = 78;
            reasonCollection[ProjectList.DeployAspect(39945)] = 79;
            reasonCollection[ProjectList.DeployAspect(30734)] = 79;
            reasonCollection[ProjectList.DeployAspect(39952)] = 80;
            reasonCollection[ProjectList.DeployAspect(30737)] = 80;
            reasonCollection[ProjectList.DeployAspect(39961)] = 81;
            reasonCollection[ProjectList.DeployAspect(30740)] = 81;
            reasonCollection[ProjectList.DeployAspect(39968)] = 82;
            reasonCollection[ProjectList.DeployAspect(30743)] = 82;
            reasonCollection[ProjectList.DeployAspect(39977)] = 83;
            reasonCollection[ProjectList.DeployAspect(30746)] = 83;
            reasonCollection[ProjectList.DeployAspect(39984)] = 84;
            reasonCollection[ProjectList.DeployAspect(30749)] = 84;
            reasonCollection[ProjectList.DeployAspect(39991)] = 85;
            reasonCollection[ProjectList.DeployAspect(30752)] = 85;
            reasonCollection[ProjectList.DeployAspect(39998)] = 86;
            reasonCollection[ProjectList.DeployAspect(30755)] = 86;
            reasonCollection[ProjectList.DeployAspect(40005)] = 87;
            reasonCollection[ProjectList.DeployAspect(30758)] = 87;
            reasonCollection[ProjectList.DeployAspect(40012)] = 88;
            reasonCollection[ProjectList.DeployAspect(30761)] = 88;
            reasonCollection[ProjectList.DeployAspect(40019)] = 89;
            reasonCollection[ProjectList.DeployAspect(30764)] = 89;
            reasonCollection[ProjectList.DeployAspect(40026)] = 90;
            reasonCollection[ProjectList.DeployAspect(30767)] = 90;
            reasonCollection[ProjectList.DeployAspect(40033)] = 91;
            reasonCollection[ProjectList.DeployAspect(30770)] = 91;
            reasonCollection[ProjectList.DeployAspect(40040)] = 92;
            reasonCollection[ProjectList.DeployAspect(30789)] = 92;
            // The two-keys-per-code pattern holds only two more lines beyond this pair. Code 94 is
            // the last code in this stretch with both a rising first argument and a second
            // argument.
            reasonCollection[ProjectList.DeployAspect(40047)] = 93;
            reasonCollection[ProjectList.DeployAspect(30796)] = 93;
            reasonCollection[ProjectList.DeployAspect(40054)] = 94;
            reasonCollection[ProjectList.DeployAspect(30817)] = 94;
            // Code 95 gets a single key, made from argument 31188. The same argument is written
            // again below with codes 97, 109, 111, 112, 117 and 125. If DeployAspect returns the
            // same string each time, each write replaces the one before, and a lookup of that
            // string ends up returning 125.
            reasonCollection[ProjectList.DeployAspect(31188)] = 95;
            // Pairing resumes at code 96, with the first arguments continuing the rising sequence
            // from 40054 on. Code 97's second key is argument 31188 again, which a later write
            // replaces.
            reasonCollection[ProjectList.DeployAspect(40063)] = 96;
            reasonCollection[ProjectList.DeployAspect(37162)] = 96;
            reasonCollection[ProjectList.DeployAspect(40070)] = 97;
            reasonCollection[ProjectList.DeployAspect(31188)] = 97;
            reasonCollection[ProjectList.DeployAspect(40077)] = 98;
            reasonCollection[ProjectList.DeployAspect(31201)] = 98;
            reasonCollection[ProjectList.DeployAspect(40084)] = 99;
            reasonCollection[ProjectList.DeployAspect(30909)] = 99;
            reasonCollection[ProjectList.DeployAspect(40091)] = 100;
            reasonCollection[ProjectList.DeployAspect(31230)] = 100;
            reasonCollection[ProjectList.DeployAspect(40098)] = 101;
            reasonCollection[ProjectList.DeployAspect(31311)] = 101;
            reasonCollection[ProjectList.DeployAspect(40105)] = 102;
            reasonCollection[ProjectList.DeployAspect(31108)] = 102;
            reasonCollection[ProjectList.DeployAspect(40114)] = 103;
            reasonCollection[ProjectList.DeployAspect(31121)] = 103;
            reasonCollection[ProjectList.DeployAspect(40121)] = 104;
            reasonCollection[ProjectList.DeployAspect(31398)] = 104;
            reasonCollection[ProjectList.DeployAspect(40130)] = 105;
            reasonCollection[ProjectList.DeployAspect(31328)] = 105;
            reasonCollection[ProjectList.DeployAspect(40137)] = 106;
            reasonCollection[ProjectList.DeployAspect(32422)] = 106;
            reasonCollection[ProjectList.DeployAspect(40144)] = 107;
            reasonCollection[ProjectList.DeployAspect(31029)] = 107;
            reasonCollection[ProjectList.DeployAspect(40151)] = 108;
            reasonCollection[ProjectList.DeployAspect(31630)] = 108;
            reasonCollection[ProjectList.DeployAspect(40158)] = 109;
            reasonCollection[ProjectList.DeployAspect(31188)] = 109;
            // From here to code 127, each code is written by one line only, and the rising
            // first-argument sequence pauses. Codes 111, 112, 117 and 125 all use argument 31188.
            // Under the same-string condition above, only 125 remains attached to that string. The
            // other codes here keep their single keys, such as DeployAspect(32535) for 110.
            reasonCollection[ProjectList.DeployAspect(32535)] = 110;
            reasonCollection[ProjectList.DeployAspect(31188)] = 111;
            reasonCollection[ProjectList.DeployAspect(31188)] = 112;
            reasonCollection[ProjectList.DeployAspect(30679)] = 113;
            reasonCollection[ProjectList.DeployAspect(30178)] = 114;
            reasonCollection[ProjectList.DeployAspect(30977)] = 115;
            reasonCollection[ProjectList.DeployAspect(31255)] = 116;
            reasonCollection[ProjectList.DeployAspect(31188)] = 117;
            reasonCollection[ProjectList.DeployAspect(31095)] = 118;
            reasonCollection[ProjectList.DeployAspect(31563)] = 119;
            reasonCollection[ProjectList.DeployAspect(31419)] = 120;
            reasonCollection[ProjectList.DeployAspect(31783)] = 121;
            reasonCollection[ProjectList.DeployAspect(32887)] = 122;
            reasonCollection[ProjectList.DeployAspect(31056)] = 123;
            reasonCollection[ProjectList.DeployAspect(31708)] = 124;
            // This is the last write with argument 31188, so its code, 125, is what that string
            // finally maps to if DeployAspect returns equal strings for equal arguments. Moving an
            // earlier 31188 line below this one would change which code wins.
            reasonCollection[ProjectList.DeployAspect(31188)] = 125;
            reasonCollection[ProjectList.DeployAspect(33000)] = 126;
            reasonCollection[ProjectList.DeployAspect(32516)] = 127;
            // No line writes code 128, so after the method runs the codes span 0 to 222 with 128
            // absent. Pairs resume here. The rising first arguments now step by 9 (40165, 40174,
            // 40183, ...), where the earlier steps were mostly 7.
            reasonCollection[ProjectList.DeployAspect(40165)] = 129;
            reasonCollection[ProjectList.DeployAspect(30838)] = 129;
            reasonCollection[ProjectList.DeployAspect(40174)] = 130;
            reasonCollection[ProjectList.DeployAspect(30859)] = 130;
            reasonCollection[ProjectList.DeployAspect(40183)] = 131;
            reasonCollection[ProjectList.DeployAspect(30868)] = 131;
            reasonCollection[ProjectList.DeployAspect(40192)] = 132;
            reasonCollection[ProjectList.DeployAspect(30937)] = 132;
            reasonCollection[ProjectList.DeployAspect(40201)] = 133;
            reasonCollection[ProjectList.DeployAspect(30902)] = 133;
            reasonCollection[ProjectList.DeployAspect(40210)] = 134;
            reasonCollection[ProjectList.DeployAspect(31888)] = 134;
            reasonCollection[ProjectList.DeployAspect(40219)] = 135;
            reasonCollection[ProjectList.DeployAspect(30922)] = 135;
            reasonCollection[ProjectList.DeployAspect(40228)] = 136;
            reasonCollection[ProjectList.DeployAspect(31473)] = 136;
            reasonCollection[ProjectList.DeployAspect(40237)] = 137;
            reasonCollection[ProjectList.DeployAspect(32064)] = 137;
            reasonCollection[ProjectList.DeployAspect(40246)] = 138;
            reasonCollection[ProjectList.DeployAspect(31581)] = 138;
            reasonCollection[ProjectList.DeployAspect(40255)] = 139;
            reasonCollection[ProjectList.DeployAspect(31002)] = 139;
            reasonCollection[ProjectList.DeployAspect(40264)] = 140;
            reasonCollection[ProjectList.DeployAspect(31757)] = 140;
            reasonCollection[ProjectList.DeployAspect(40273)] = 141;
            // Argument 30276 was already written near the top with code 13. Under the same-string
            // condition this write replaces it, so that string maps to 141. Lines that run later
            // take precedence over earlier ones for the same key.
            reasonCollection[ProjectList.DeployAspect(30276)] = 141;
            reasonCollection[ProjectList.DeployAspect(40282)] = 142;
            reasonCollection[ProjectList.DeployAspect(31981)] = 142;
            reasonCollection[ProjectList.DeployAspect(40291)] = 143;
            reasonCollection[ProjectList.DeployAspect(31430)] = 143;
            reasonCollection[ProjectList.DeployAspect(40300)] = 144;
            reasonCollection[ProjectList.DeployAspect(31907)] = 144;
            reasonCollection[ProjectList.DeployAspect(40309)] = 145;
            reasonCollection[ProjectList.DeployAspect(31824)] = 145;
            reasonCollection[ProjectList.DeployAspect(40318)] = 146;
            reasonCollection[ProjectList.DeployAspect(31958)] = 146;
            reasonCollection[ProjectList.DeployAspect(40327)] = 147;
            reasonCollection[ProjectList.DeployAspect(32037)] = 147;
            reasonCollection[ProjectList.DeployAspect(40336)] = 148;
            reasonCollection[ProjectList.DeployAspect(31387)] = 148;
            reasonCollection[ProjectList.DeployAspect(40345)] = 149;
            reasonCollection[ProjectList.DeployAspect(31778)] = 149;
            reasonCollection[ProjectList.DeployAspect(40354)] = 150;
            reasonCollection[ProjectList.DeployAspect(31169)] = 150;
            reasonCollection[ProjectList.DeployAspect(40363)] = 151;
            reasonCollection[ProjectList.DeployAspect(31140)] = 151;
            reasonCollection[ProjectList.DeployAspect(40372)] = 152;
            reasonCollection[ProjectList.DeployAspect(31499)] = 152;
            reasonCollection[ProjectList.DeployAspect(40381)] = 153;
            reasonCollection[ProjectList.DeployAspect(31734)] = 153;
            reasonCollection[ProjectList.DeployAspect(40390)] = 154;
            reasonCollection[ProjectList.DeployAspect(31635)] = 154;
            reasonCollection[ProjectList.DeployAspect(40399)] = 155;
            reasonCollection[ProjectList.DeployAspect(31282)] = 155;
            reasonCollection[ProjectList.DeployAspect(40408)] = 156;
            reasonCollection[ProjectList.DeployAspect(31854)] = 156;
            reasonCollection[ProjectList.DeployAspect(40417)] = 157;
            reasonCollection[ProjectList.DeployAspect(31809)] = 157;
            reasonCollection[ProjectList.DeployAspect(40426)] = 158;
            reasonCollection[ProjectList.DeployAspect(31931)] = 158;
            reasonCollection[ProjectList.DeployAspect(40435)] = 159;
            reasonCollection[ProjectList.DeployAspect(31351)] = 159;
            reasonCollection[ProjectList.DeployAspect(40444)] = 160;
            reasonCollection[ProjectList.DeployAspect(32138)] = 160;
            // The first argument jumps by 18 here (40444 to 40462) instead of 9. The table does
            // not depend on these steps: each key is only hashed and compared as a string.
            reasonCollection[ProjectList.DeployAspect(40462)] = 161;
            reasonCollection[ProjectList.DeployAspect(32096)] = 161;
            reasonCollection[ProjectList.DeployAspect(40471)] = 162;
            reasonCollection[ProjectList.DeployAspect(32162)] = 162;
            reasonCollection[ProjectList.DeployAspect(40480)] = 163;
            reasonCollection[ProjectList.DeployAspect(32119)] = 163;
            reasonCollection[ProjectList.DeployAspect(40489)] = 164;
            reasonCollection[ProjectList.DeployAspect(32151)] = 164;
            reasonCollection[ProjectList.DeployAspect(40498)] = 165;
            reasonCollection[ProjectList.DeployAspect(31576)] = 165;
            reasonCollection[ProjectList.DeployAspect(40507)] = 166;
            reasonCollection[ProjectList.DeployAspect(32175)] = 166;
            reasonCollection[ProjectList.DeployAspect(40516)] = 167;
            reasonCollection[ProjectList.DeployAspect(32247)] = 167;
            reasonCollection[ProjectList.DeployAspect(40525)] = 168;
            reasonCollection[ProjectList.DeployAspect(32192)] = 168;
            reasonCollection[ProjectList.DeployAspect(40534)] = 169;
            reasonCollection[ProjectList.DeployAspect(32205)] = 169;
            reasonCollection[ProjectList.DeployAspect(40543)] = 170;
            reasonCollection[ProjectList.DeployAspect(32228)] = 170;
            reasonCollection[ProjectList.DeployAspect(40552)] = 171;
            reasonCollection[ProjectList.DeployAspect(32315)] = 171;
            reasonCollection[ProjectList.DeployAspect(40561)] = 172;
            reasonCollection[ProjectList.DeployAspect(32260)] = 172;
            reasonCollection[ProjectList.DeployAspect(40570)] = 173;
            reasonCollection[ProjectList.DeployAspect(32273)] = 173;
            reasonCollection[ProjectList.DeployAspect(40579)] = 174;
            reasonCollection[ProjectList.DeployAspect(32296)] = 174;
            reasonCollection[ProjectList.DeployAspect(40588)] = 175;
            reasonCollection[ProjectList.DeployAspect(31802)] = 175;
            reasonCollection[ProjectList.DeployAspect(40597)] = 176;
            reasonCollection[ProjectList.DeployAspect(32328)] = 176;
            reasonCollection[ProjectList.DeployAspect(40606)] = 177;
            reasonCollection[ProjectList.DeployAspect(32396)] = 177;
            reasonCollection[ProjectList.DeployAspect(40615)] = 178;
            reasonCollection[ProjectList.DeployAspect(32341)] = 178;
            reasonCollection[ProjectList.DeployAspect(40624)] = 179;
            reasonCollection[ProjectList.DeployAspect(32354)] = 179;
            reasonCollection[ProjectList.DeployAspect(40633)] = 180;
            reasonCollection[ProjectList.DeployAspect(32409)] = 180;
            reasonCollection[ProjectList.DeployAspect(40642)] = 181;
            reasonCollection[ProjectList.DeployAspect(32377)] = 181;
            reasonCollection[ProjectList.DeployAspect(40651)] = 182;
            reasonCollection[ProjectList.DeployAspect(32020)] = 182;
            reasonCollection[ProjectList.DeployAspect(40660)] = 183;
            reasonCollection[ProjectList.DeployAspect(31617)] = 183;
            reasonCollection[ProjectList.DeployAspect(40669)] = 184;
            reasonCollection[ProjectList.DeployAspect(32490)] = 184;
            reasonCollection[ProjectList.DeployAspect(40678)] = 185;
            // To add a code, append a new line or pair after the highest existing code, since a
            // later write replaces an earlier one for the same key. Check that no new string
            // equals an existing key. Otherwise the new line silently takes that key away from its
            // current code.
            reasonCollection[ProjectList.DeployAspect(32435)] = 185;
            reasonCollection[ProjectList.DeployAspect(40687)] = 186;
            reasonCollection[ProjectList.DeployAspect(32448)] = 186;
            reasonCollection[ProjectList.DeployAspect(40696)] = 187;
            reasonCollection[ProjectList.DeployAspect(32471)] = 187;
            reasonCollection[ProjectList.DeployAspect(40705)] = 188;
            reasonCollection[ProjectList.DeployAspect(32503)] = 188;
            reasonCollection[ProjectList.DeployAspect(40714)] = 189;
            reasonCollection[ProjectList.DeployAspect(31843)] = 189;
            reasonCollection[ProjectList.DeployAspect(40723)] = 190;
            reasonCollection[ProjectList.DeployAspect(31713)] = 190;
            reasonCollection[ProjectList.DeployAspect(40732)] = 191;
            reasonCollection[ProjectList.DeployAspect(32603)] = 191;
            reasonCollection[ProjectList.DeployAspect(40741)] = 192;
            reasonCollection[ProjectList.DeployAspect(32548)] = 192;
            reasonCollection[ProjectList.DeployAspect(40750)] = 193;
            reasonCollection[ProjectList.DeployAspect(32561)] = 193;
            reasonCollection[ProjectList.DeployAspect(40759)] = 194;
            reasonCollection[ProjectList.DeployAspect(32627)] = 194;
            reasonCollection[ProjectList.DeployAspect(40768)] = 195;
            reasonCollection[ProjectList.DeployAspect(32584)] = 195;
            reasonCollection[ProjectList.DeployAspect(40777)] = 196;
            reasonCollection[ProjectList.DeployAspect(32616)] = 196;
            reasonCollection[ProjectList.DeployAspect(40786)] = 197;
            reasonCollection[ProjectList.DeployAspect(31660)] = 197;
            reasonCollection[ProjectList.DeployAspect(40795)] = 198;
            reasonCollection[ProjectList.DeployAspect(32640)] = 198;
            reasonCollection[ProjectList.DeployAspect(40804)] = 199;
            reasonCollection[ProjectList.DeployAspect(32712)] = 199;
            reasonCollection[ProjectList.DeployAspect(40813)] = 200;
            reasonCollection[ProjectList.DeployAspect(32657)] = 200;
            reasonCollection[ProjectList.DeployAspect(40822)] = 201;
            reasonCollection[ProjectList.DeployAspect(32670)] = 201;
            reasonCollection[ProjectList.DeployAspect(40831)] = 202;
            reasonCollection[ProjectList.DeployAspect(32693)] = 202;
            reasonCollection[ProjectList.DeployAspect(40840)] = 203;
            reasonCollection[ProjectList.DeployAspect(32780)] = 203;
            reasonCollection[ProjectList.DeployAspect(40849)] = 204;
            reasonCollection[ProjectList.DeployAspect(32725)] = 204;
            reasonCollection[ProjectList.DeployAspect(40858)] = 205;
            reasonCollection[ProjectList.DeployAspect(32738)] = 205;
            reasonCollection[ProjectList.DeployAspect(40867)] = 206;
            reasonCollection[ProjectList.DeployAspect(32761)] = 206;
            // Code 207 gets one key, DeployAspect(32013), with no rising-sequence partner. The
            // next line carries on the rising sequence with 40876, nine past 40867, as if nothing
            // were skipped. Codes in this region can therefore have one key as well as two.
            reasonCollection[ProjectList.DeployAspect(32013)] = 207;
            reasonCollection[ProjectList.DeployAspect(40876)] = 208;
            reasonCollection[ProjectList.DeployAspect(32793)] = 208;
            reasonCollection[ProjectList.DeployAspect(40885)] = 209;
            reasonCollection[ProjectList.DeployAspect(32861)] = 209;
            reasonCollection[ProjectList.DeployAspect(40894)] = 210;
            reasonCollection[ProjectList.DeployAspect(32806)] = 210;
            reasonCollection[ProjectList.DeployAspect(40903)] = 211;
            reasonCollection[ProjectList.DeployAspect(32819)] = 211;
            reasonCollection[ProjectList.DeployAspect(40912)] = 212;
            reasonCollection[ProjectList.DeployAspect(32874)] = 212;
            reasonCollection[ProjectList.DeployAspect(40921)] = 213;
            reasonCollection[ProjectList.DeployAspect(32842)] = 213;
            reasonCollection[ProjectList.DeployAspect(40930)] = 214;
            reasonCollection[ProjectList.DeployAspect(31875)] = 214;
            reasonCollection[ProjectList.DeployAspect(40939)] = 215;
            reasonCollection[ProjectList.DeployAspect(31695)] = 215;
            reasonCollection[ProjectList.DeployAspect(40948)] = 216;
            reasonCollection[ProjectList.DeployAspect(32955)] = 216;
            reasonCollection[ProjectList.DeployAspect(40957)] = 217;
            reasonCollection[ProjectList.DeployAspect(32900)] = 217;
            reasonCollection[ProjectList.DeployAspect(40966)] = 218;
            reasonCollection[ProjectList.DeployAspect(32913)] = 218;
            reasonCollection[ProjectList.DeployAspect(40975)] = 219;
            reasonCollection[ProjectList.DeployAspect(32936)] = 219;
            reasonCollection[ProjectList.DeployAspect(40984)] = 220;
            reasonCollection[ProjectList.DeployAspect(32968)] = 220;
            reasonCollection[ProjectList.DeployAspect(40993)] = 221;
            reasonCollection[ProjectList.DeployAspect(31920)] = 221;
            // This last write gives code 222 a single key, DeployAspect(32981), and the method
            // then returns. reasonCollection is left holding every distinct string written above,
            // each mapped to the code of its last write, with 222 as the highest code.
            reasonCollection[ProjectList.DeployAspect(32981)] = 222;
        }
    }
}
