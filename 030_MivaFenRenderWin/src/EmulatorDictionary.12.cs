/*
 * Builds a static lookup table that maps strings to small integer codes, with most codes reachable
 * from two different strings. The only method, TestProcess, replaces the shared outputAvailable
 * field with a fresh Dictionary<string, int> and fills it, taking every key from
 * ToolboxTable.ConnectConfig with an integer argument. Codes run from 0 to 222 with no entry
 * written for 128. Writes go through the indexer, so a key produced more than once keeps only its
 * last code, and the order of the statements decides those final values.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Win
{
    internal partial class EmulatorDictionary : StubResolver
    {
        /// <summary>
        /// Rebuilds outputAvailable from nothing on each call, so it does not matter whether an
        /// earlier call ran or what it stored. Nothing here reads the table; callers should do
        /// their lookups only after this method has returned. Each call creates a new dictionary
        /// instance, so code that saved a reference to the old instance keeps the old table rather
        /// than the new one.
        /// </summary>
        private static void TestProcess()
        {
            // The new dictionary is stored in the field before any entry is added. Code that reads
            // outputAvailable while this method is still running therefore sees a table that is
            // only partly filled. Because no comparer is passed, lookups use the default string
            // equality, which is ordinal and case-sensitive. Two strings that differ only in
            // letter case are separate keys and can map to different codes.
            outputAvailable = new System.Collections.Generic.Dictionary<string, int>();

            // Code 0 gets one key, while codes 1 through 94 each get two. Each key comes from
            // calling ConnectConfig with the literal shown, and the indexer stores whatever string
            // that call returns. If a call returns null, the Dictionary indexer throws
            // ArgumentNullException, and the table is left partly filled in the field.
            outputAvailable[ToolboxTable.ConnectConfig(30069)] = 0;
            // From here on, a code usually gets two consecutive writes. The first key's argument
            // climbs steadily from pair to pair (39407, 39412, 39417, ...), and the second key's
            // argument comes from a separate, unordered set. For example, the string for 39407 and
            // the string for 30080 both look up to 1. Reordering lines within a pair changes
            // nothing unless one of the keys also appears somewhere else in the method.
            outputAvailable[ToolboxTable.ConnectConfig(39407)] = 1;
            outputAvailable[ToolboxTable.ConnectConfig(30080)] = 1;
            outputAvailable[ToolboxTable.ConnectConfig(39412)] = 2;
            outputAvailable[ToolboxTable.ConnectConfig(30093)] = 2;
            outputAvailable[ToolboxTable.ConnectConfig(39417)] = 3;
            outputAvailable[ToolboxTable.ConnectConfig(30110)] = 3;
            outputAvailable[ToolboxTable.ConnectConfig(39426)] = 4;
            outputAvailable[ToolboxTable.ConnectConfig(30131)] = 4;
            outputAvailable[ToolboxTable.ConnectConfig(39431)] = 5;
            outputAvailable[ToolboxTable.ConnectConfig(30144)] = 5;
            outputAvailable[ToolboxTable.ConnectConfig(39436)] = 6;
            outputAvailable[ToolboxTable.ConnectConfig(30159)] = 6;
            outputAvailable[ToolboxTable.ConnectConfig(39441)] = 7;
            outputAvailable[ToolboxTable.ConnectConfig(30954)] = 7;
            outputAvailable[ToolboxTable.ConnectConfig(39450)] = 8;
            outputAvailable[ToolboxTable.ConnectConfig(30199)] = 8;
            outputAvailable[ToolboxTable.ConnectConfig(39459)] = 9;
            outputAvailable[ToolboxTable.ConnectConfig(30218)] = 9;
            outputAvailable[ToolboxTable.ConnectConfig(39468)] = 10;
            outputAvailable[ToolboxTable.ConnectConfig(30239)] = 10;
            outputAvailable[ToolboxTable.ConnectConfig(39475)] = 11;
            outputAvailable[ToolboxTable.ConnectConfig(30256)] = 11;
            outputAvailable[ToolboxTable.ConnectConfig(39482)] = 12;
            outputAvailable[ToolboxTable.ConnectConfig(30265)] = 12;
            outputAvailable[ToolboxTable.ConnectConfig(39489)] = 13;
            // The argument 30276 is used again further down, where the same key is given code 141.
            // Since the indexer overwrites instead of throwing, if ConnectConfig returns the same
            // string for the same argument, the later write wins. Looking up that string after the
            // method finishes then gives 141, not 13.
            outputAvailable[ToolboxTable.ConnectConfig(30276)] = 13;
            outputAvailable[ToolboxTable.ConnectConfig(39496)] = 14;
            outputAvailable[ToolboxTable.ConnectConfig(30289)] = 14;
            outputAvailable[ToolboxTable.ConnectConfig(39503)] = 15;
            outputAvailable[ToolboxTable.ConnectConfig(30302)] = 15;
            outputAvailable[ToolboxTable.ConnectConfig(39510)] = 16;
            outputAvailable[ToolboxTable.ConnectConfig(30313)] = 16;
            outputAvailable[ToolboxTable.ConnectConfig(39519)] = 17;
            outputAvailable[ToolboxTable.ConnectConfig(30322)] = 17;
            outputAvailable[ToolboxTable.ConnectConfig(39526)] = 18;
            outputAvailable[ToolboxTable.ConnectConfig(30329)] = 18;
            outputAvailable[ToolboxTable.ConnectConfig(39533)] = 19;
            outputAvailable[ToolboxTable.ConnectConfig(30336)] = 19;
            outputAvailable[ToolboxTable.ConnectConfig(39540)] = 20;
            outputAvailable[ToolboxTable.ConnectConfig(30347)] = 20;
            outputAvailable[ToolboxTable.ConnectConfig(39547)] = 21;
            outputAvailable[ToolboxTable.ConnectConfig(30356)] = 21;
            outputAvailable[ToolboxTable.ConnectConfig(39554)] = 22;
            outputAvailable[ToolboxTable.ConnectConfig(30365)] = 22;
            outputAvailable[ToolboxTable.ConnectConfig(39561)] = 23;
            outputAvailable[ToolboxTable.ConnectConfig(30372)] = 23;
            outputAvailable[ToolboxTable.ConnectConfig(39568)] = 24;
            outputAvailable[ToolboxTable.ConnectConfig(30383)] = 24;
            outputAvailable[ToolboxTable.ConnectConfig(39575)] = 25;
            outputAvailable[ToolboxTable.ConnectConfig(30394)] = 25;
            outputAvailable[ToolboxTable.ConnectConfig(39582)] = 26;
            outputAvailable[ToolboxTable.ConnectConfig(30403)] = 26;
            outputAvailable[ToolboxTable.ConnectConfig(39589)] = 27;
            outputAvailable[ToolboxTable.ConnectConfig(30414)] = 27;
            outputAvailable[ToolboxTable.ConnectConfig(39596)] = 28;
            outputAvailable[ToolboxTable.ConnectConfig(30433)] = 28;
            outputAvailable[ToolboxTable.ConnectConfig(39603)] = 29;
            outputAvailable[ToolboxTable.ConnectConfig(30442)] = 29;
            outputAvailable[ToolboxTable.ConnectConfig(39608)] = 30;
            outputAvailable[ToolboxTable.ConnectConfig(30453)] = 30;
            outputAvailable[ToolboxTable.ConnectConfig(39613)] = 31;
            outputAvailable[ToolboxTable.ConnectConfig(30468)] = 31;
            outputAvailable[ToolboxTable.ConnectConfig(39618)] = 32;
            outputAvailable[ToolboxTable.ConnectConfig(30485)] = 32;
            outputAvailable[ToolboxTable.ConnectConfig(39623)] = 33;
            outputAvailable[ToolboxTable.ConnectConfig(30490)] = 33;
            outputAvailable[ToolboxTable.ConnectConfig(39630)] = 34;
            outputAvailable[ToolboxTable.ConnectConfig(30493)] = 34;
            outputAvailable[ToolboxTable.ConnectConfig(39637)] = 35;
            outputAvailable[ToolboxTable.ConnectConfig(30496)] = 35;
            outputAvailable[ToolboxTable.ConnectConfig(39644)] = 36;
            outputAvailable[ToolboxTable.ConnectConfig(30499)] = 36;
            outputAvailable[ToolboxTable.ConnectConfig(39651)] = 37;
            outputAvailable[ToolboxTable.ConnectConfig(30502)] = 37;
            outputAvailable[ToolboxTable.ConnectConfig(39658)] = 38;
            outputAvailable[ToolboxTable.ConnectConfig(30505)] = 38;
            outputAvailable[ToolboxTable.ConnectConfig(39665)] = 39;
            outputAvailable[ToolboxTable.ConnectConfig(30508)] = 39;
            outputAvailable[ToolboxTable.ConnectConfig(39672)] = 40;
            outputAvailable[ToolboxTable.ConnectConfig(30511)] = 40;
            outputAvailable[ToolboxTable.ConnectConfig(39679)] = 41;
            outputAvailable[ToolboxTable.ConnectConfig(30514)] = 41;
            outputAvailable[ToolboxTable.ConnectConfig(39686)] = 42;
            outputAvailable[ToolboxTable.ConnectConfig(30517)] = 42;
            outputAvailable[ToolboxTable.ConnectConfig(39693)] = 43;
            outputAvailable[ToolboxTable.ConnectConfig(30520)] = 43;
            outputAvailable[ToolboxTable.ConnectConfig(39700)] = 44;
            outputAvailable[ToolboxTable.ConnectConfig(30523)] = 44;
            outputAvailable[ToolboxTable.ConnectConfig(39707)] = 45;
            outputAvailable[ToolboxTable.ConnectConfig(30526)] = 45;
            outputAvailable[ToolboxTable.ConnectConfig(39714)] = 46;
            outputAvailable[ToolboxTable.ConnectConfig(30529)] = 46;
            outputAvailable[ToolboxTable.ConnectConfig(39721)] = 47;
            outputAvailable[ToolboxTable.ConnectConfig(30532)] = 47;
            outputAvailable[ToolboxTable.ConnectConfig(39728)] = 48;
            outputAvailable[ToolboxTable.ConnectConfig(30535)] = 48;
            outputAvailable[ToolboxTable.ConnectConfig(39735)] = 49;
            outputAvailable[ToolboxTable.ConnectConfig(30538)] = 49;
            outputAvailable[ToolboxTable.ConnectConfig(39742)] = 50;
            outputAvailable[ToolboxTable.ConnectConfig(30541)] = 50;
            outputAvailable[ToolboxTable.ConnectConfig(39749)] = 51;
            outputAvailable[ToolboxTable.ConnectConfig(30544)] = 51;
            outputAvailable[ToolboxTable.ConnectConfig(39756)] = 52;
            outputAvailable[ToolboxTable.ConnectConfig(30547)] = 52;
            outputAvailable[ToolboxTable.ConnectConfig(39763)] = 53;
            outputAvailable[ToolboxTable.ConnectConfig(30550)] = 53;
            outputAvailable[ToolboxTable.ConnectConfig(39770)] = 54;
            outputAvailable[ToolboxTable.ConnectConfig(30553)] = 54;
            outputAvailable[ToolboxTable.ConnectConfig(39777)] = 55;
            outputAvailable[ToolboxTable.ConnectConfig(30556)] = 55;
            outputAvailable[ToolboxTable.ConnectConfig(39784)] = 56;
            outputAvailable[ToolboxTable.ConnectConfig(30559)] = 56;
            outputAvailable[ToolboxTable.ConnectConfig(39791)] = 57;
            outputAvailable[ToolboxTable.ConnectConfig(30562)] = 57;
            outputAvailable[ToolboxTable.ConnectConfig(39798)] = 58;
            outputAvailable[ToolboxTable.ConnectConfig(30565)] = 58;
            outputAvailable[ToolboxTable.ConnectConfig(39805)] = 59;
            outputAvailable[ToolboxTable.ConnectConfig(30568)] = 59;
            outputAvailable[ToolboxTable.ConnectConfig(39812)] = 60;
            outputAvailable[ToolboxTable.ConnectConfig(30591)] = 60;
            outputAvailable[ToolboxTable.ConnectConfig(39819)] = 61;
            outputAvailable[ToolboxTable.ConnectConfig(30610)] = 61;
            outputAvailable[ToolboxTable.ConnectConfig(39826)] = 62;
            outputAvailable[ToolboxTable.ConnectConfig(30635)] = 62;
            outputAvailable[ToolboxTable.ConnectConfig(39833)] = 63;
            outputAvailable[ToolboxTable.ConnectConfig(30658)] = 63;
            outputAvailable[ToolboxTable.ConnectConfig(39840)] = 64;
            // Some second-key arguments, such as 31376 here, 28812 and 29210, fall outside the
            // nearby run of second keys. They are still stored in the same way, under whatever
            // string ConnectConfig returns for them.
            outputAvailable[ToolboxTable.ConnectConfig(31376)] = 64;
            outputAvailable[ToolboxTable.ConnectConfig(39847)] = 65;
            outputAvailable[ToolboxTable.ConnectConfig(30698)] = 65;
            outputAvailable[ToolboxTable.ConnectConfig(39854)] = 66;
            outputAvailable[ToolboxTable.ConnectConfig(30701)] = 66;
            outputAvailable[ToolboxTable.ConnectConfig(39861)] = 67;
            outputAvailable[ToolboxTable.ConnectConfig(30704)] = 67;
            outputAvailable[ToolboxTable.ConnectConfig(39868)] = 68;
            outputAvailable[ToolboxTable.ConnectConfig(28812)] = 68;
            outputAvailable[ToolboxTable.ConnectConfig(39875)] = 69;
            outputAvailable[ToolboxTable.ConnectConfig(30707)] = 69;
            outputAvailable[ToolboxTable.ConnectConfig(39882)] = 70;
            outputAvailable[ToolboxTable.ConnectConfig(30710)] = 70;
            outputAvailable[ToolboxTable.ConnectConfig(39889)] = 71;
            outputAvailable[ToolboxTable.ConnectConfig(29210)] = 71;
            outputAvailable[ToolboxTable.ConnectConfig(39896)] = 72;
            outputAvailable[ToolboxTable.ConnectConfig(30713)] = 72;
            outputAvailable[ToolboxTable.ConnectConfig(39903)] = 73;
            outputAvailable[ToolboxTable.ConnectConfig(30716)] = 73;
            outputAvailable[ToolboxTable.ConnectConfig(39910)] = 74;
            outputAvailable[ToolboxTable.ConnectConfig(30719)] = 74;
            outputAvailable[ToolboxTable.ConnectConfig(39917)] = 75;
            outputAvailable[ToolboxTable.ConnectConfig(30722)] = 75;
            outputAvailable[ToolboxTable.ConnectConfig(39924)] = 76;
            outputAvailable[ToolboxTable.ConnectConfig(30725)] = 76;
            outputAvailable[ToolboxTable.ConnectConfig(39931)] = 77;
            outputAvailable[ToolboxTable.ConnectConfig(30728)] = 77;
            outputAvailable[ToolboxTable.ConnectConfig(39938)] = 78;
            outputAvailable[ToolboxTable.ConnectConfig(30731)] = 78;
            outputAvailable[ToolboxTable.ConnectConfig(39945)] = 79;
            outputAvailable[ToolboxTable.ConnectConfig(30734)] = 79;
            outputAvailable[ToolboxTable.ConnectConfig(39952)] = 80;
            outputAvailable[ToolboxTable.ConnectConfig(30737)] = 80;
            outputAvailable[ToolboxTable.ConnectConfig(39961)] = 81;
            outputAvailable[ToolboxTable.ConnectConfig(30740)] = 81;
            outputAvailable[ToolboxTable.ConnectConfig(39968)] = 82;
            outputAvailable[ToolboxTable.ConnectConfig(30743)] = 82;
            outputAvailable[ToolboxTable.ConnectConfig(39977)] = 83;
            outputAvailable[ToolboxTable.ConnectConfig(30746)] = 83;
            outputAvailable[ToolboxTable.ConnectConfig(39984)] = 84;
            outputAvailable[ToolboxTable.ConnectConfig(30749)] = 84;
            outputAvailable[ToolboxTable.ConnectConfig(39991)] = 85;
            outputAvailable[ToolboxTable.ConnectConfig(30752)] = 85;
            outputAvailable[ToolboxTable.ConnectConfig(39998)] = 86;
            outputAvailable[ToolboxTable.ConnectConfig(30755)] = 86;
            outputAvailable[ToolboxTable.ConnectConfig(40005)] = 87;
            outputAvailable[ToolboxTable.ConnectConfig(30758)] = 87;
            outputAvailable[ToolboxTable.ConnectConfig(40012)] = 88;
            outputAvailable[ToolboxTable.ConnectConfig(30761)] = 88;
            outputAvailable[ToolboxTable.ConnectConfig(40019)] = 89;
            outputAvailable[ToolboxTable.ConnectConfig(30764)] = 89;
            outputAvailable[ToolboxTable.ConnectConfig(40026)] = 90;
            outputAvailable[ToolboxTable.ConnectConfig(30767)] = 90;
            outputAvailable[ToolboxTable.ConnectConfig(40033)] = 91;
            outputAvailable[ToolboxTable.ConnectConfig(30770)] = 91;
            outputAvailable[ToolboxTable.ConnectConfig(40040)] = 92;
            outputAvailable[ToolboxTable.ConnectConfig(30789)] = 92;
            outputAvailable[ToolboxTable.ConnectConfig(40047)] = 93;
            outputAvailable[ToolboxTable.ConnectConfig(30796)] = 93;
            outputAvailable[ToolboxTable.ConnectConfig(40054)] = 94;
            outputAvailable[ToolboxTable.ConnectConfig(30817)] = 94;
            // Code 95 gets only the key from 31188, with no paired key, and that key is written
            // six more times below. Tracing the argument 31188 down the method, its code goes 95,
            // 97, 109, 111, 112, 117 and finally 125. Once the method returns, no key maps to 95
            // unless another argument happens to produce the same string.
            outputAvailable[ToolboxTable.ConnectConfig(31188)] = 95;
            outputAvailable[ToolboxTable.ConnectConfig(40063)] = 96;
            // Codes 96 through 109 go back to the two-key pattern, with the first-key arguments
            // still climbing (40063, 40070, ...). The second keys here are spread widely, from
            // 30909 up to 37162.
            outputAvailable[ToolboxTable.ConnectConfig(37162)] = 96;
            outputAvailable[ToolboxTable.ConnectConfig(40070)] = 97;
            // 31188 is the second key of code 97. The first key, from 40070, keeps 97 for good.
            // The 31188 key holds 97 only until the write two pairs later replaces it.
            outputAvailable[ToolboxTable.ConnectConfig(31188)] = 97;
            outputAvailable[ToolboxTable.ConnectConfig(40077)] = 98;
            outputAvailable[ToolboxTable.ConnectConfig(31201)] = 98;
            outputAvailable[ToolboxTable.ConnectConfig(40084)] = 99;
            outputAvailable[ToolboxTable.ConnectConfig(30909)] = 99;
            outputAvailable[ToolboxTable.ConnectConfig(40091)] = 100;
            outputAvailable[ToolboxTable.ConnectConfig(31230)] = 100;
            outputAvailable[ToolboxTable.ConnectConfig(40098)] = 101;
            outputAvailable[ToolboxTable.ConnectConfig(31311)] = 101;
            outputAvailable[ToolboxTable.ConnectConfig(40105)] = 102;
            outputAvailable[ToolboxTable.ConnectConfig(31108)] = 102;
            outputAvailable[ToolboxTable.ConnectConfig(40114)] = 103;
            outputAvailable[ToolboxTable.ConnectConfig(31121)] = 103;
            outputAvailable[ToolboxTable.ConnectConfig(40121)] = 104;
            outputAvailable[ToolboxTable.ConnectConfig(31398)] = 104;
            outputAvailable[ToolboxTable.ConnectConfig(40130)] = 105;
            outputAvailable[ToolboxTable.ConnectConfig(31328)] = 105;
            outputAvailable[ToolboxTable.ConnectConfig(40137)] = 106;
            outputAvailable[ToolboxTable.ConnectConfig(32422)] = 106;
            outputAvailable[ToolboxTable.ConnectConfig(40144)] = 107;
            outputAvailable[ToolboxTable.ConnectConfig(31029)] = 107;
            outputAvailable[ToolboxTable.ConnectConfig(40151)] = 108;
            outputAvailable[ToolboxTable.ConnectConfig(31630)] = 108;
            outputAvailable[ToolboxTable.ConnectConfig(40158)] = 109;
            // Code 109 is handled like 97. The key from 40158 keeps 109, while the 31188 key is
            // moved on to 111 and higher by the lines that follow.
            outputAvailable[ToolboxTable.ConnectConfig(31188)] = 109;
            // Codes 110 through 127 each get a single write and no paired key. Three of these
            // writes (111, 112 and 117) go to the 31188 key again. They are overwritten before the
            // method ends, so the last of them, 125, is the value that stays.
            outputAvailable[ToolboxTable.ConnectConfig(32535)] = 110;
            // Both this line and the next store under the 31188 key. Code 111 is therefore
            // replaced by 112 straight away, and 112 is replaced again further on.
            outputAvailable[ToolboxTable.ConnectConfig(31188)] = 111;
            outputAvailable[ToolboxTable.ConnectConfig(31188)] = 112;
            outputAvailable[ToolboxTable.ConnectConfig(30679)] = 113;
            outputAvailable[ToolboxTable.ConnectConfig(30178)] = 114;
            outputAvailable[ToolboxTable.ConnectConfig(30977)] = 115;
            outputAvailable[ToolboxTable.ConnectConfig(31255)] = 116;
            outputAvailable[ToolboxTable.ConnectConfig(31188)] = 117;
            outputAvailable[ToolboxTable.ConnectConfig(31095)] = 118;
            outputAvailable[ToolboxTable.ConnectConfig(31563)] = 119;
            outputAvailable[ToolboxTable.ConnectConfig(31419)] = 120;
            outputAvailable[ToolboxTable.ConnectConfig(31783)] = 121;
            outputAvailable[ToolboxTable.ConnectConfig(32887)] = 122;
            outputAvailable[ToolboxTable.ConnectConfig(31056)] = 123;
            outputAvailable[ToolboxTable.ConnectConfig(31708)] = 124;
            // This is the last write to the 31188 key, so 125 is what that string maps to once the
            // method finishes. Moving any earlier 31188 line below this one would change that
            // result.
            outputAvailable[ToolboxTable.ConnectConfig(31188)] = 125;
            outputAvailable[ToolboxTable.ConnectConfig(33000)] = 126;
            // Code 127 ends the single-key run. No line writes code 128, so after this method no
            // key maps to 128, and the next block starts at 129.
            outputAvailable[ToolboxTable.ConnectConfig(32516)] = 127;

            // Codes 129 through 160 return to the two-key pattern. First-key arguments here climb
            // by 9 each time, starting from 40165.
            outputAvailable[ToolboxTable.ConnectConfig(40165)] = 129;
            outputAvailable[ToolboxTable.ConnectConfig(30838)] = 129;
            outputAvailable[ToolboxTable.ConnectConfig(40174)] = 130;
            outputAvailable[ToolboxTable.ConnectConfig(30859)] = 130;
            outputAvailable[ToolboxTable.ConnectConfig(40183)] = 131;
            outputAvailable[ToolboxTable.ConnectConfig(30868)] = 131;
            outputAvailable[ToolboxTable.ConnectConfig(40192)] = 132;
            outputAvailable[ToolboxTable.ConnectConfig(30937)] = 132;
            outputAvailable[ToolboxTable.ConnectConfig(40201)] = 133;
            outputAvailable[ToolboxTable.ConnectConfig(30902)] = 133;
            outputAvailable[ToolboxTable.ConnectConfig(40210)] = 134;
            outputAvailable[ToolboxTable.ConnectConfig(31888)] = 134;
            outputAvailable[ToolboxTable.ConnectConfig(40219)] = 135;
            outputAvailable[ToolboxTable.ConnectConfig(30922)] = 135;
            outputAvailable[ToolboxTable.ConnectConfig(40228)] = 136;
            outputAvailable[ToolboxTable.ConnectConfig(31473)] = 136;
            outputAvailable[ToolboxTable.ConnectConfig(40237)] = 137;
            outputAvailable[ToolboxTable.ConnectConfig(32064)] = 137;
            outputAvailable[ToolboxTable.ConnectConfig(40246)] = 138;
            outputAvailable[ToolboxTable.ConnectConfig(31581)] = 138;
            outputAvailable[ToolboxTable.ConnectConfig(40255)] = 139;
            outputAvailable[ToolboxTable.ConnectConfig(31002)] = 139;
            outputAvailable[ToolboxTable.ConnectConfig(40264)] = 140;
            outputAvailable[ToolboxTable.ConnectConfig(31757)] = 140;
            outputAvailable[ToolboxTable.ConnectConfig(40273)] = 141;
            // This is the second write to the key from 30276, which first received code 13. If
            // ConnectConfig returns the same string for the same argument, this line sets that
            // key's final code to 141. Once the method finishes, code 13 is reachable only through
            // the key from 39489.
            outputAvailable[ToolboxTable.ConnectConfig(30276)] = 141;
            outputAvailable[ToolboxTable.ConnectConfig(40282)] = 142;
            outputAvailable[ToolboxTable.ConnectConfig(31981)] = 142;
            outputAvailable[ToolboxTable.ConnectConfig(40291)] = 143;
            outputAvailable[ToolboxTable.ConnectConfig(31430)] = 143;
            outputAvailable[ToolboxTable.ConnectConfig(40300)] = 144;
            outputAvailable[ToolboxTable.ConnectConfig(31907)] = 144;
            outputAvailable[ToolboxTable.ConnectConfig(40309)] = 145;
            outputAvailable[ToolboxTable.ConnectConfig(31824)] = 145;
            outputAvailable[ToolboxTable.ConnectConfig(40318)] = 146;
            outputAvailable[ToolboxTable.ConnectConfig(31958)] = 146;
            outputAvailable[ToolboxTable.ConnectConfig(40327)] = 147;
            outputAvailable[ToolboxTable.ConnectConfig(32037)] = 147;
            outputAvailable[ToolboxTable.ConnectConfig(40336)] = 148;
            outputAvailable[ToolboxTable.ConnectConfig(31387)] = 148;
            outputAvailable[ToolboxTable.ConnectConfig(40345)] = 149;
            outputAvailable[ToolboxTable.ConnectConfig(31778)] = 149;
            outputAvailable[ToolboxTable.ConnectConfig(40354)] = 150;
            outputAvailable[ToolboxTable.ConnectConfig(31169)] = 150;
            outputAvailable[ToolboxTable.ConnectConfig(40363)] = 151;
            outputAvailable[ToolboxTable.ConnectConfig(31140)] = 151;
            outputAvailable[ToolboxTable.ConnectConfig(40372)] = 152;
            outputAvailable[ToolboxTable.ConnectConfig(31499)] = 152;
            outputAvailable[ToolboxTable.ConnectConfig(40381)] = 153;
            outputAvailable[ToolboxTable.ConnectConfig(31734)] = 153;
            outputAvailable[ToolboxTable.ConnectConfig(40390)] = 154;
            outputAvailable[ToolboxTable.ConnectConfig(31635)] = 154;
            outputAvailable[ToolboxTable.ConnectConfig(40399)] = 155;
            outputAvailable[ToolboxTable.ConnectConfig(31282)] = 155;
            outputAvailable[ToolboxTable.ConnectConfig(40408)] = 156;
            outputAvailable[ToolboxTable.ConnectConfig(31854)] = 156;
            outputAvailable[ToolboxTable.ConnectConfig(40417)] = 157;
            outputAvailable[ToolboxTable.ConnectConfig(31809)] = 157;
            outputAvailable[ToolboxTable.ConnectConfig(40426)] = 158;
            outputAvailable[ToolboxTable.ConnectConfig(31931)] = 158;
            outputAvailable[ToolboxTable.ConnectConfig(40435)] = 159;
            outputAvailable[ToolboxTable.ConnectConfig(31351)] = 159;
            outputAvailable[ToolboxTable.ConnectConfig(40444)] = 160;
            outputAvailable[ToolboxTable.ConnectConfig(32138)] = 160;

            // The blank line above does not mark a gap, since this block goes on directly with
            // 161. First-key arguments keep climbing by 9 from 40462, and every code up to 206
            // gets two keys.
            outputAvailable[ToolboxTable.ConnectConfig(40462)] = 161;
            outputAvailable[ToolboxTable.ConnectConfig(32096)] = 161;
            outputAvailable[ToolboxTable.ConnectConfig(40471)] = 162;
            outputAvailable[ToolboxTable.ConnectConfig(32162)] = 162;
            outputAvailable[ToolboxTable.ConnectConfig(40480)] = 163;
            outputAvailable[ToolboxTable.ConnectConfig(32119)] = 163;
            outputAvailable[ToolboxTable.ConnectConfig(40489)] = 164;
            outputAvailable[ToolboxTable.ConnectConfig(32151)] = 164;
            outputAvailable[ToolboxTable.ConnectConfig(40498)] = 165;
            outputAvailable[ToolboxTable.ConnectConfig(31576)] = 165;
            outputAvailable[ToolboxTable.ConnectConfig(40507)] = 166;
            outputAvailable[ToolboxTable.ConnectConfig(32175)] = 166;
            outputAvailable[ToolboxTable.ConnectConfig(40516)] = 167;
            outputAvailable[ToolboxTable.ConnectConfig(32247)] = 167;
            outputAvailable[ToolboxTable.ConnectConfig(40525)] = 168;
            outputAvailable[ToolboxTable.ConnectConfig(32192)] = 168;
            outputAvailable[ToolboxTable.ConnectConfig(40534)] = 169;
            outputAvailable[ToolboxTable.ConnectConfig(32205)] = 169;
            outputAvailable[ToolboxTable.ConnectConfig(40543)] = 170;
            outputAvailable[ToolboxTable.ConnectConfig(32228)] = 170;
            outputAvailable[ToolboxTable.ConnectConfig(40552)] = 171;
            outputAvailable[ToolboxTable.ConnectConfig(32315)] = 171;
            outputAvailable[ToolboxTable.ConnectConfig(40561)] = 172;
            outputAvailable[ToolboxTable.ConnectConfig(32260)] = 172;
            outputAvailable[ToolboxTable.ConnectConfig(40570)] = 173;
            outputAvailable[ToolboxTable.ConnectConfig(32273)] = 173;
            outputAvailable[ToolboxTable.ConnectConfig(40579)] = 174;
            outputAvailable[ToolboxTable.ConnectConfig(32296)] = 174;
            outputAvailable[ToolboxTable.ConnectConfig(40588)] = 175;
            outputAvailable[ToolboxTable.ConnectConfig(31802)] = 175;
            outputAvailable[ToolboxTable.ConnectConfig(40597)] = 176;
            outputAvailable[ToolboxTable.ConnectConfig(32328)] = 176;
            outputAvailable[ToolboxTable.ConnectConfig(40606)] = 177;
            outputAvailable[ToolboxTable.ConnectConfig(32396)] = 177;
            outputAvailable[ToolboxTable.ConnectConfig(40615)] = 178;
            outputAvailable[ToolboxTable.ConnectConfig(32341)] = 178;
            outputAvailable[ToolboxTable.ConnectConfig(40624)] = 179;
            outputAvailable[ToolboxTable.ConnectConfig(32354)] = 179;
            outputAvailable[ToolboxTable.ConnectConfig(40633)] = 180;
            outputAvailable[ToolboxTable.ConnectConfig(32409)] = 180;
            outputAvailable[ToolboxTable.ConnectConfig(40642)] = 181;
            outputAvailable[ToolboxTable.ConnectConfig(32377)] = 181;
            outputAvailable[ToolboxTable.ConnectConfig(40651)] = 182;
            outputAvailable[ToolboxTable.ConnectConfig(32020)] = 182;
            outputAvailable[ToolboxTable.ConnectConfig(40660)] = 183;
            outputAvailable[ToolboxTable.ConnectConfig(31617)] = 183;
            outputAvailable[ToolboxTable.ConnectConfig(40669)] = 184;
            outputAvailable[ToolboxTable.ConnectConfig(32490)] = 184;
            outputAvailable[ToolboxTable.ConnectConfig(40678)] = 185;
            outputAvailable[ToolboxTable.ConnectConfig(32435)] = 185;
            outputAvailable[ToolboxTable.ConnectConfig(40687)] = 186;
            outputAvailable[ToolboxTable.ConnectConfig(32448)] = 186;
            outputAvailable[ToolboxTable.ConnectConfig(40696)] = 187;
            outputAvailable[ToolboxTable.ConnectConfig(32471)] = 187;
            outputAvailable[ToolboxTable.ConnectConfig(40705)] = 188;
            outputAvailable[ToolboxTable.ConnectConfig(32503)] = 188;
            outputAvailable[ToolboxTable.ConnectConfig(40714)] = 189;
            outputAvailable[ToolboxTable.ConnectConfig(31843)] = 189;
            outputAvailable[ToolboxTable.ConnectConfig(40723)] = 190;
            outputAvailable[ToolboxTable.ConnectConfig(31713)] = 190;
            outputAvailable[ToolboxTable.ConnectConfig(40732)] = 191;
            outputAvailable[ToolboxTable.ConnectConfig(32603)] = 191;
            outputAvailable[ToolboxTable.ConnectConfig(40741)] = 192;
            outputAvailable[ToolboxTable.ConnectConfig(32548)] = 192;
            outputAvailable[ToolboxTable.ConnectConfig(40750)] = 193;
            outputAvailable[ToolboxTable.ConnectConfig(32561)] = 193;
            outputAvailable[ToolboxTable.ConnectConfig(40759)] = 194;
            outputAvailable[ToolboxTable.ConnectConfig(32627)] = 194;
            outputAvailable[ToolboxTable.ConnectConfig(40768)] = 195;
            outputAvailable[ToolboxTable.ConnectConfig(32584)] = 195;
            outputAvailable[ToolboxTable.ConnectConfig(40777)] = 196;
            outputAvailable[ToolboxTable.ConnectConfig(32616)] = 196;
            outputAvailable[ToolboxTable.ConnectConfig(40786)] = 197;
            outputAvailable[ToolboxTable.ConnectConfig(31660)] = 197;
            outputAvailable[ToolboxTable.ConnectConfig(40795)] = 198;
            outputAvailable[ToolboxTable.ConnectConfig(32640)] = 198;
            outputAvailable[ToolboxTable.ConnectConfig(40804)] = 199;
            outputAvailable[ToolboxTable.ConnectConfig(32712)] = 199;
            outputAvailable[ToolboxTable.ConnectConfig(40813)] = 200;
            outputAvailable[ToolboxTable.ConnectConfig(32657)] = 200;
            outputAvailable[ToolboxTable.ConnectConfig(40822)] = 201;
            outputAvailable[ToolboxTable.ConnectConfig(32670)] = 201;
            outputAvailable[ToolboxTable.ConnectConfig(40831)] = 202;
            outputAvailable[ToolboxTable.ConnectConfig(32693)] = 202;
            outputAvailable[ToolboxTable.ConnectConfig(40840)] = 203;
            outputAvailable[ToolboxTable.ConnectConfig(32780)] = 203;
            outputAvailable[ToolboxTable.ConnectConfig(40849)] = 204;
            outputAvailable[ToolboxTable.ConnectConfig(32725)] = 204;
            outputAvailable[ToolboxTable.ConnectConfig(40858)] = 205;
            outputAvailable[ToolboxTable.ConnectConfig(32738)] = 205;
            outputAvailable[ToolboxTable.ConnectConfig(40867)] = 206;
            outputAvailable[ToolboxTable.ConnectConfig(32761)] = 206;
            // Code 207 gets one key only, from 32013. Its argument fits neither the climbing
            // first-key run nor the pairing before and after it, so looking up 207 finds a single
            // string.
            outputAvailable[ToolboxTable.ConnectConfig(32013)] = 207;
            // Codes 208 through 221 use the two-key pattern again. First-key arguments continue in
            // steps of 9 from 40876, and the second keys are all in the 31000 to 33000 range.
            outputAvailable[ToolboxTable.ConnectConfig(40876)] = 208;
            outputAvailable[ToolboxTable.ConnectConfig(32793)] = 208;
            outputAvailable[ToolboxTable.ConnectConfig(40885)] = 209;
            outputAvailable[ToolboxTable.ConnectConfig(32861)] = 209;
            outputAvailable[ToolboxTable.ConnectConfig(40894)] = 210;
            outputAvailable[ToolboxTable.ConnectConfig(32806)] = 210;
            outputAvailable[ToolboxTable.ConnectConfig(40903)] = 211;
            outputAvailable[ToolboxTable.ConnectConfig(32819)] = 211;
            outputAvailable[ToolboxTable.ConnectConfig(40912)] = 212;
            outputAvailable[ToolboxTable.ConnectConfig(32874)] = 212;
            outputAvailable[ToolboxTable.ConnectConfig(40921)] = 213;
            outputAvailable[ToolboxTable.ConnectConfig(32842)] = 213;
            outputAvailable[ToolboxTable.ConnectConfig(40930)] = 214;
            outputAvailable[ToolboxTable.ConnectConfig(31875)] = 214;
            outputAvailable[ToolboxTable.ConnectConfig(40939)] = 215;
            outputAvailable[ToolboxTable.ConnectConfig(31695)] = 215;
            outputAvailable[ToolboxTable.ConnectConfig(40948)] = 216;
            outputAvailable[ToolboxTable.ConnectConfig(32955)] = 216;
            outputAvailable[ToolboxTable.ConnectConfig(40957)] = 217;
            outputAvailable[ToolboxTable.ConnectConfig(32900)] = 217;
            outputAvailable[ToolboxTable.ConnectConfig(40966)] = 218;
            outputAvailable[ToolboxTable.ConnectConfig(32913)] = 218;
            outputAvailable[ToolboxTable.ConnectConfig(40975)] = 219;
            outputAvailable[ToolboxTable.ConnectConfig(32936)] = 219;
            outputAvailable[ToolboxTable.ConnectConfig(40984)] = 220;
            outputAvailable[ToolboxTable.ConnectConfig(32968)] = 220;
            outputAvailable[ToolboxTable.ConnectConfig(40993)] = 221;
            outputAvailable[ToolboxTable.ConnectConfig(31920)] = 221;
            // The last write gives code 222 to a single key, the one from 32981. With this line
            // the method ends, so 222 is the highest code in the table. A string that was never
            // written as a key has no entry at all, and reading it through the indexer throws
            // KeyNotFoundException.
            outputAvailable[ToolboxTable.ConnectConfig(32981)] = 222;
        }
    }
}
