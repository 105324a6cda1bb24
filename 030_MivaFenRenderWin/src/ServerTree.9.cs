/*
 * Builds a static lookup table that turns text returned by ViewResolver.JoinLine into integer
 * codes from 0 to 222. DeployToolbar replaces the shared currentOutput field with a new
 * Dictionary<string, int>. It then fills that dictionary one indexer assignment per statement.
 * Most codes are reached from two different JoinLine numbers, so two strings lead to the same
 * code, while a few codes have only one key. Because assignment overwrites, any text stored twice
 * ends with the code from the later statement, so the order of the statements is part of the
 * result.
 */
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;


namespace MivaFen.Render.Win
{
	internal partial class ServerTree : DeviceResolver
	{
        /// <summary>
        /// Rebuilds currentOutput from scratch; it takes no input and returns nothing, so its whole
        /// effect is the map it leaves in the static field. Each statement passes a fixed number to
        /// ViewResolver.JoinLine and uses the returned string as a key, so keys are only as
        /// distinct as the strings JoinLine returns. Two different numbers that yield equal text
        /// collapse into one entry holding the later code. If JoinLine returned null, the indexer
        /// would throw ArgumentNullException and end the fill partway, leaving a partial map in the
        /// field.
        /// </summary>
        private static void DeployToolbar()
		{
		    // The empty dictionary is stored in the field before any entry is added, so anything
		    // reading currentOutput while this method runs sees a partly filled map. A reference
		    // taken earlier to the previous dictionary keeps the old contents, not this new set.
		    // The default string comparer applies, so lookups are ordinal and case-sensitive: text
		    // that differs only in letter case is a different key.
		    currentOutput = new Dictionary<string, int>();
		    // Code 0 gets a single key. From code 1 on, entries mostly come in pairs: one key from
		    // the higher run of numbers that starts at 39407 and one from a lower number, both
		    // mapped to the same code.
		    currentOutput[ViewResolver.JoinLine(30069)] = 0;
		    // Worked example: looking up the text from JoinLine(39407) or from JoinLine(30080)
		    // yields 1, and both keys in the next pair yield 2. The indexer setter adds or
		    // overwrites instead of throwing as Add would, so a repeated key here never fails; it
		    // only changes which code the key ends with.
		    currentOutput[ViewResolver.JoinLine(39407)] = 1;
		    currentOutput[ViewResolver.JoinLine(30080)] = 1;
		    currentOutput[ViewResolver.JoinLine(39412)] = 2;
		    currentOutput[ViewResolver.JoinLine(30093)] = 2;
		    currentOutput[ViewResolver.JoinLine(39417)] = 3;
		    currentOutput[ViewResolver.JoinLine(30110)] = 3;
		    currentOutput[ViewResolver.JoinLine(39426)] = 4;
		    currentOutput[ViewResolver.JoinLine(30131)] = 4;
		    currentOutput[ViewResolver.JoinLine(39431)] = 5;
		    currentOutput[ViewResolver.JoinLine(30144)] = 5;
		    currentOutput[ViewResolver.JoinLine(39436)] = 6;
		    currentOutput[ViewResolver.JoinLine(30159)] = 6;
		    currentOutput[ViewResolver.JoinLine(39441)] = 7;
		    // This pair's second number, 30954, sits outside the rising order of the second keys
		    // around it. Order among distinct keys has no effect on lookups; position only matters
		    // when a key is stored more than once.
		    currentOutput[ViewResolver.JoinLine(30954)] = 7;
		    currentOutput[ViewResolver.JoinLine(39450)] = 8;
		    currentOutput[ViewResolver.JoinLine(30199)] = 8;
		    currentOutput[ViewResolver.JoinLine(39459)] = 9;
		    currentOutput[ViewResolver.JoinLine(30218)] = 9;
		    currentOutput[ViewResolver.JoinLine(39468)] = 10;
		    currentOutput[ViewResolver.JoinLine(30239)] = 10;
		    currentOutput[ViewResolver.JoinLine(39475)] = 11;
		    currentOutput[ViewResolver.JoinLine(30256)] = 11;
		    currentOutput[ViewResolver.JoinLine(39482)] = 12;
		    currentOutput[ViewResolver.JoinLine(30265)] = 12;
		    currentOutput[ViewResolver.JoinLine(39489)] = 13;
		    // JoinLine(30276) is stored again further down with code 141. If both calls return the
		    // same text, the key finishes with 141 and this 13 is replaced. The other key of this
		    // pair, from 39489, keeps 13 either way.
		    currentOutput[ViewResolver.JoinLine(30276)] = 13;
		    currentOutput[ViewResolver.JoinLine(39496)] = 14;
		    currentOutput[ViewResolver.JoinLine(30289)] = 14;
		    currentOutput[ViewResolver.JoinLine(39503)] = 15;
		    currentOutput[ViewResolver.JoinLine(30302)] = 15;
		    currentOutput[ViewResolver.JoinLine(39510)] = 16;
		    currentOutput[ViewResolver.JoinLine(30313)] = 16;
		    currentOutput[ViewResolver.JoinLine(39519)] = 17;
		    currentOutput[ViewResolver.JoinLine(30322)] = 17;
		    currentOutput[ViewResolver.JoinLine(39526)] = 18;
		    currentOutput[ViewResolver.JoinLine(30329)] = 18;
		    currentOutput[ViewResolver.JoinLine(39533)] = 19;
		    currentOutput[ViewResolver.JoinLine(30336)] = 19;
		    currentOutput[ViewResolver.JoinLine(39540)] = 20;
		    currentOutput[ViewResolver.JoinLine(30347)] = 20;
		    currentOutput[ViewResolver.JoinLine(39547)] = 21;
		    currentOutput[ViewResolver.JoinLine(30356)] = 21;
		    currentOutput[ViewResolver.JoinLine(39554)] = 22;
		    currentOutput[ViewResolver.JoinLine(30365)] = 22;
		    currentOutput[ViewResolver.JoinLine(39561)] = 23;
		    currentOutput[ViewResolver.JoinLine(30372)] = 23;
		    currentOutput[ViewResolver.JoinLine(39568)] = 24;
		    currentOutput[ViewResolver.JoinLine(30383)] = 24;
		    currentOutput[ViewResolver.JoinLine(39575)] = 25;
		    currentOutput[ViewResolver.JoinLine(30394)] = 25;
		    currentOutput[ViewResolver.JoinLine(39582)] = 26;
		    currentOutput[ViewResolver.JoinLine(30403)] = 26;
		    currentOutput[ViewResolver.JoinLine(39589)] = 27;
		    currentOutput[ViewResolver.JoinLine(30414)] = 27;
		    currentOutput[ViewResolver.JoinLine(39596)] = 28;
		    currentOutput[ViewResolver.JoinLine(30433)] = 28;
		    currentOutput[ViewResolver.JoinLine(39603)] = 29;
		    currentOutput[ViewResolver.JoinLine(30442)] = 29;
		    currentOutput[ViewResolver.JoinLine(39608)] = 30;
		    currentOutput[ViewResolver.JoinLine(30453)] = 30;
		    currentOutput[ViewResolver.JoinLine(39613)] = 31;
		    currentOutput[ViewResolver.JoinLine(30468)] = 31;
		    currentOutput[ViewResolver.JoinLine(39618)] = 32;
		    currentOutput[ViewResolver.JoinLine(30485)] = 32;
		    currentOutput[ViewResolver.JoinLine(39623)] = 33;
		    currentOutput[ViewResolver.JoinLine(30490)] = 33;
		    // For codes 34 through 59, the second-key numbers rise by exactly 3 per code, from
		    // 30493 to 30568. The first-key numbers keep rising by 7, so each code still gets one
		    // key from each run.
		    currentOutput[ViewResolver.JoinLine(39630)] = 34;
		    currentOutput[ViewResolver.JoinLine(30493)] = 34;
		    currentOutput[ViewResolver.JoinLine(39637)] = 35;
		    currentOutput[ViewResolver.JoinLine(30496)] = 35;
		    currentOutput[ViewResolver.JoinLine(39644)] = 36;
		    currentOutput[ViewResolver.JoinLine(30499)] = 36;
		    currentOutput[ViewResolver.JoinLine(39651)] = 37;
		    currentOutput[ViewResolver.JoinLine(30502)] = 37;
		    currentOutput[ViewResolver.JoinLine(39658)] = 38;
		    currentOutput[ViewResolver.JoinLine(30505)] = 38;
		    currentOutput[ViewResolver.JoinLine(39665)] = 39;
		    currentOutput[ViewResolver.JoinLine(30508)] = 39;
		    currentOutput[ViewResolver.JoinLine(39672)] = 40;
		    currentOutput[ViewResolver.JoinLine(30511)] = 40;
		    currentOutput[ViewResolver.JoinLine(39679)] = 41;
		    currentOutput[ViewResolver.JoinLine(30514)] = 41;
		    currentOutput[ViewResolver.JoinLine(39686)] = 42;
		    currentOutput[ViewResolver.JoinLine(30517)] = 42;
		    currentOutput[ViewResolver.JoinLine(39693)] = 43;
		    currentOutput[ViewResolver.JoinLine(30520)] = 43;
		    // A caller using TryGetValue gets false for any text not stored here, while the
		    // indexer getter would throw KeyNotFoundException. Either way, only strings exactly
		    // equal to one of these JoinLine results resolve to a code.
		    currentOutput[ViewResolver.JoinLine(39700)] = 44;
		    currentOutput[ViewResolver.JoinLine(30523)] = 44;
		    currentOutput[ViewResolver.JoinLine(39707)] = 45;
		    currentOutput[ViewResolver.JoinLine(30526)] = 45;
		    currentOutput[ViewResolver.JoinLine(39714)] = 46;
		    currentOutput[ViewResolver.JoinLine(30529)] = 46;
		    currentOutput[ViewResolver.JoinLine(39721)] = 47;
		    currentOutput[ViewResolver.JoinLine(30532)] = 47;
		    currentOutput[ViewResolver.JoinLine(39728)] = 48;
		    currentOutput[ViewResolver.JoinLine(30535)] = 48;
		    currentOutput[ViewResolver.JoinLine(39735)] = 49;
		    currentOutput[ViewResolver.JoinLine(30538)] = 49;
		    currentOutput[ViewResolver.JoinLine(39742)] = 50;
		    currentOutput[ViewResolver.JoinLine(30541)] = 50;
		    currentOutput[ViewResolver.JoinLine(39749)] = 51;
		    currentOutput[ViewResolver.JoinLine(30544)] = 51;
		    currentOutput[ViewResolver.JoinLine(39756)] = 52;
		    currentOutput[ViewResolver.JoinLine(30547)] = 52;
		    currentOutput[ViewResolver.JoinLine(39763)] = 53;
		    currentOutput[ViewResolver.JoinLine(30550)] = 53;
		    currentOutput[ViewResolver.JoinLine(39770)] = 54;
		    currentOutput[ViewResolver.JoinLine(30553)] = 54;
		    currentOutput[ViewResolver.JoinLine(39777)] = 55;
		    currentOutput[ViewResolver.JoinLine(30556)] = 55;
		    currentOutput[ViewResolver.JoinLine(39784)] = 56;
		    currentOutput[ViewResolver.JoinLine(30559)] = 56;
		    currentOutput[ViewResolver.JoinLine(39791)] = 57;
		    currentOutput[ViewResolver.JoinLine(30562)] = 57;
		    currentOutput[ViewResolver.JoinLine(39798)] = 58;
		    currentOutput[ViewResolver.JoinLine(30565)] = 58;
		    currentOutput[ViewResolver.JoinLine(39805)] = 59;
		    currentOutput[ViewResolver.JoinLine(30568)] = 59;
		    currentOutput[ViewResolver.JoinLine(39812)] = 60;
		    currentOutput[ViewResolver.JoinLine(30591)] = 60;
		    currentOutput[ViewResolver.JoinLine(39819)] = 61;
		    currentOutput[ViewResolver.JoinLine(30610)] = 61;
		    currentOutput[ViewResolver.JoinLine(39826)] = 62;
		    currentOutput[ViewResolver.JoinLine(30635)] = 62;
		    currentOutput[ViewResolver.JoinLine(39833)] = 63;
		    currentOutput[ViewResolver.JoinLine(30658)] = 63;
		    currentOutput[ViewResolver.JoinLine(39840)] = 64;
		    currentOutput[ViewResolver.JoinLine(31376)] = 64;
		    currentOutput[ViewResolver.JoinLine(39847)] = 65;
		    currentOutput[ViewResolver.JoinLine(30698)] = 65;
		    currentOutput[ViewResolver.JoinLine(39854)] = 66;
		    currentOutput[ViewResolver.JoinLine(30701)] = 66;
		    currentOutput[ViewResolver.JoinLine(39861)] = 67;
		    currentOutput[ViewResolver.JoinLine(30704)] = 67;
		    currentOutput[ViewResolver.JoinLine(39868)] = 68;
		    // The second key for code 68 comes from 28812, well below the numbers its neighbours
		    // use, and code 71 uses 29210 the same way. Each of these still maps only to its own
		    // code.
		    currentOutput[ViewResolver.JoinLine(28812)] = 68;
		    currentOutput[ViewResolver.JoinLine(39875)] = 69;
		    currentOutput[ViewResolver.JoinLine(30707)] = 69;
		    currentOutput[ViewResolver.JoinLine(39882)] = 70;
		    currentOutput[ViewResolver.JoinLine(30710)] = 70;
		    currentOutput[ViewResolver.JoinLine(39889)] = 71;
		    currentOutput[ViewResolver.JoinLine(29210)] = 71;
		    currentOutput[ViewResolver.JoinLine(39896)] = 72;
		    currentOutput[ViewResolver.JoinLine(30713)] = 72;
		    currentOutput[ViewResolver.JoinLine(39903)] = 73;
		    currentOutput[ViewResolver.JoinLine(30716)] = 73;
		    currentOutput[ViewResolver.JoinLine(39910)] = 74;
		    currentOutput[ViewResolver.JoinLine(30719)] = 74;
		    currentOutput[ViewResolver.JoinLine(39917)] = 75;
		    currentOutput[ViewResolver.JoinLine(30722)] = 75;
		    currentOutput[ViewResolver.JoinLine(39924)] = 76;
		    currentOutput[ViewResolver.JoinLine(30725)] = 76;
		    currentOutput[ViewResolver.JoinLine(39931)] = 77;
		    currentOutput[ViewResolver.JoinLine(30728)] = 77;
		    currentOutput[ViewResolver.JoinLine(39938)] = 78;
		    currentOutput[ViewResolver.JoinLine(30731)] = 78;
		    currentOutput[ViewResolver.JoinLine(39945)] = 79;
		    currentOutput[ViewResolver.JoinLine(30734)] = 79;
		    currentOutput[ViewResolver.JoinLine(39952)] = 80;
		    currentOutput[ViewResolver.JoinLine(30737)] = 80;
		    currentOutput[ViewResolver.JoinLine(39961)] = 81;
		    currentOutput[ViewResolver.JoinLine(30740)] = 81;
		    currentOutput[ViewResolver.JoinLine(39968)] = 82;
		    currentOutput[ViewResolver.JoinLine(30743)] = 82;
		    currentOutput[ViewResolver.JoinLine(39977)] = 83;
		    currentOutput[ViewResolver.JoinLine(30746)] = 83;
		    currentOutput[ViewResolver.JoinLine(39984)] = 84;
		    currentOutput[ViewResolver.JoinLine(30749)] = 84;
		    currentOutput[ViewResolver.JoinLine(39991)] = 85;
		    currentOutput[ViewResolver.JoinLine(30752)] = 85;
		    currentOutput[ViewResolver.JoinLine(39998)] = 86;
		    currentOutput[ViewResolver.JoinLine(30755)] = 86;
		    currentOutput[ViewResolver.JoinLine(40005)] = 87;
		    currentOutput[ViewResolver.JoinLine(30758)] = 87;
		    currentOutput[ViewResolver.JoinLine(40012)] = 88;
		    currentOutput[ViewResolver.JoinLine(30761)] = 88;
		    currentOutput[ViewResolver.JoinLine(40019)] = 89;
		    currentOutput[ViewResolver.JoinLine(30764)] = 89;
		    currentOutput[ViewResolver.JoinLine(40026)] = 90;
		    currentOutput[ViewResolver.JoinLine(30767)] = 90;
		    currentOutput[ViewResolver.JoinLine(40033)] = 91;
		    currentOutput[ViewResolver.JoinLine(30770)] = 91;
		    currentOutput[ViewResolver.JoinLine(40040)] = 92;
		    currentOutput[ViewResolver.JoinLine(30789)] = 92;
		    currentOutput[ViewResolver.JoinLine(40047)] = 93;
		    currentOutput[ViewResolver.JoinLine(30796)] = 93;
		    currentOutput[ViewResolver.JoinLine(40054)] = 94;
		    currentOutput[ViewResolver.JoinLine(30817)] = 94;
		    // Code 95 has only the key from JoinLine(31188), and the same number is passed again
		    // for codes 97, 109, 111, 112, 117 and 125. If JoinLine returns equal text for equal
		    // numbers, each later line overwrites the one before. When the method finishes, that
		    // text maps to 125, and no key holds 95 or any earlier code from this list.
		    currentOutput[ViewResolver.JoinLine(31188)] = 95;
		    currentOutput[ViewResolver.JoinLine(40063)] = 96;
		    currentOutput[ViewResolver.JoinLine(37162)] = 96;
		    currentOutput[ViewResolver.JoinLine(40070)] = 97;
		    // This pair's second key is the repeated 31188, so its 97 holds only until the later
		    // assignments replace it. The first key, from 40070, stays at 97.
		    currentOutput[ViewResolver.JoinLine(31188)] = 97;
		    currentOutput[ViewResolver.JoinLine(40077)] = 98;
		    currentOutput[ViewResolver.JoinLine(31201)] = 98;
		    currentOutput[ViewResolver.JoinLine(40084)] = 99;
		    currentOutput[ViewResolver.JoinLine(30909)] = 99;
		    currentOutput[ViewResolver.JoinLine(40091)] = 100;
		    currentOutput[ViewResolver.JoinLine(31230)] = 100;
		    currentOutput[ViewResolver.JoinLine(40098)] = 101;
		    currentOutput[ViewResolver.JoinLine(31311)] = 101;
		    currentOutput[ViewResolver.JoinLine(40105)] = 102;
		    currentOutput[ViewResolver.JoinLine(31108)] = 102;
		    currentOutput[ViewResolver.JoinLine(40114)] = 103;
		    currentOutput[ViewResolver.JoinLine(31121)] = 103;
		    currentOutput[ViewResolver.JoinLine(40121)] = 104;
		    currentOutput[ViewResolver.JoinLine(31398)] = 104;
		    currentOutput[ViewResolver.JoinLine(40130)] = 105;
		    currentOutput[ViewResolver.JoinLine(31328)] = 105;
		    currentOutput[ViewResolver.JoinLine(40137)] = 106;
		    currentOutput[ViewResolver.JoinLine(32422)] = 106;
		    currentOutput[ViewResolver.JoinLine(40144)] = 107;
		    currentOutput[ViewResolver.JoinLine(31029)] = 107;
		    currentOutput[ViewResolver.JoinLine(40151)] = 108;
		    currentOutput[ViewResolver.JoinLine(31630)] = 108;
		    currentOutput[ViewResolver.JoinLine(40158)] = 109;
		    // Code 109 again pairs a first-run key, from 40158, with 31188. The first key keeps
		    // 109; the 31188 text moves on to 111, 112, 117 and finally 125 in the statements
		    // below.
		    currentOutput[ViewResolver.JoinLine(31188)] = 109;
		    // Codes 110 through 127 are each assigned one key, with no partner from the run that
		    // starts at 39407. Among them, 111, 112, 117 and 125 reuse 31188, so under the
		    // condition noted above only 125 remains the value for that text.
		    currentOutput[ViewResolver.JoinLine(32535)] = 110;
		    currentOutput[ViewResolver.JoinLine(31188)] = 111;
		    currentOutput[ViewResolver.JoinLine(31188)] = 112;
		    currentOutput[ViewResolver.JoinLine(30679)] = 113;
		    currentOutput[ViewResolver.JoinLine(30178)] = 114;
		    currentOutput[ViewResolver.JoinLine(30977)] = 115;
		    currentOutput[ViewResolver.JoinLine(31255)] = 116;
		    currentOutput[ViewResolver.JoinLine(31188)] = 117;
		    currentOutput[ViewResolver.JoinLine(31095)] = 118;
		    currentOutput[ViewResolver.JoinLine(31563)] = 119;
		    currentOutput[ViewResolver.JoinLine(31419)] = 120;
		    currentOutput[ViewResolver.JoinLine(31783)] = 121;
		    currentOutput[ViewResolver.JoinLine(32887)] = 122;
		    currentOutput[ViewResolver.JoinLine(31056)] = 123;
		    currentOutput[ViewResolver.JoinLine(31708)] = 124;
		    currentOutput[ViewResolver.JoinLine(31188)] = 125;
		    currentOutput[ViewResolver.JoinLine(33000)] = 126;
		    currentOutput[ViewResolver.JoinLine(32516)] = 127;
		    // Pairing resumes here, and from this point the first-key numbers mostly rise by 9 per
		    // code instead of the 7 seen in the earlier pairs. The step has no effect beyond
		    // choosing which string JoinLine returns.
		    currentOutput[ViewResolver.JoinLine(40165)] = 129;
		    currentOutput[ViewResolver.JoinLine(30838)] = 129;
		    currentOutput[ViewResolver.JoinLine(40174)] = 130;
		    currentOutput[ViewResolver.JoinLine(30859)] = 130;
		    currentOutput[ViewResolver.JoinLine(40183)] = 131;
		    currentOutput[ViewResolver.JoinLine(30868)] = 131;
		    currentOutput[ViewResolver.JoinLine(40192)] = 132;
		    currentOutput[ViewResolver.JoinLine(30937)] = 132;
		    currentOutput[ViewResolver.JoinLine(40201)] = 133;
		    currentOutput[ViewResolver.JoinLine(30902)] = 133;
		    currentOutput[ViewResolver.JoinLine(40210)] = 134;
		    currentOutput[ViewResolver.JoinLine(31888)] = 134;
		    currentOutput[ViewResolver.JoinLine(40219)] = 135;
		    currentOutput[ViewResolver.JoinLine(30922)] = 135;
		    currentOutput[ViewResolver.JoinLine(40228)] = 136;
		    currentOutput[ViewResolver.JoinLine(31473)] = 136;
		    currentOutput[ViewResolver.JoinLine(40237)] = 137;
		    currentOutput[ViewResolver.JoinLine(32064)] = 137;
		    currentOutput[ViewResolver.JoinLine(40246)] = 138;
		    currentOutput[ViewResolver.JoinLine(31581)] = 138;
		    currentOutput[ViewResolver.JoinLine(40255)] = 139;
		    currentOutput[ViewResolver.JoinLine(31002)] = 139;
		    currentOutput[ViewResolver.JoinLine(40264)] = 140;
		    currentOutput[ViewResolver.JoinLine(31757)] = 140;
		    currentOutput[ViewResolver.JoinLine(40273)] = 141;
		    // JoinLine(30276) was already stored with code 13 earlier. Here the same text, if
		    // JoinLine repeats it, is reassigned to 141, and that is the value left after the
		    // method ends.
		    currentOutput[ViewResolver.JoinLine(30276)] = 141;
		    currentOutput[ViewResolver.JoinLine(40282)] = 142;
		    currentOutput[ViewResolver.JoinLine(31981)] = 142;
		    currentOutput[ViewResolver.JoinLine(40291)] = 143;
		    currentOutput[ViewResolver.JoinLine(31430)] = 143;
		    currentOutput[ViewResolver.JoinLine(40300)] = 144;
		    currentOutput[ViewResolver.JoinLine(31907)] = 144;
		    currentOutput[ViewResolver.JoinLine(40309)] = 145;
		    currentOutput[ViewResolver.JoinLine(31824)] = 145;
		    currentOutput[ViewResolver.JoinLine(40318)] = 146;
		    currentOutput[ViewResolver.JoinLine(31958)] = 146;
		    currentOutput[ViewResolver.JoinLine(40327)] = 147;
		    currentOutput[ViewResolver.JoinLine(32037)] = 147;
		    currentOutput[ViewResolver.JoinLine(40336)] = 148;
		    currentOutput[ViewResolver.JoinLine(31387)] = 148;
		    currentOutput[ViewResolver.JoinLine(40345)] = 149;
		    currentOutput[ViewResolver.JoinLine(31778)] = 149;
		    currentOutput[ViewResolver.JoinLine(40354)] = 150;
		    currentOutput[ViewResolver.JoinLine(31169)] = 150;
		    currentOutput[ViewResolver.JoinLine(40363)] = 151;
		    currentOutput[ViewResolver.JoinLine(31140)] = 151;
		    currentOutput[ViewResolver.JoinLine(40372)] = 152;
		    currentOutput[ViewResolver.JoinLine(31499)] = 152;
		    currentOutput[ViewResolver.JoinLine(40381)] = 153;
		    currentOutput[ViewResolver.JoinLine(31734)] = 153;
		    currentOutput[ViewResolver.JoinLine(40390)] = 154;
		    currentOutput[ViewResolver.JoinLine(31635)] = 154;
		    currentOutput[ViewResolver.JoinLine(40399)] = 155;
		    currentOutput[ViewResolver.JoinLine(31282)] = 155;
		    currentOutput[ViewResolver.JoinLine(40408)] = 156;
		    currentOutput[ViewResolver.JoinLine(31854)] = 156;
		    currentOutput[ViewResolver.JoinLine(40417)] = 157;
		    currentOutput[ViewResolver.JoinLine(31809)] = 157;
		    currentOutput[ViewResolver.JoinLine(40426)] = 158;
		    currentOutput[ViewResolver.JoinLine(31931)] = 158;
		    currentOutput[ViewResolver.JoinLine(40435)] = 159;
		    currentOutput[ViewResolver.JoinLine(31351)] = 159;
		    currentOutput[ViewResolver.JoinLine(40444)] = 160;
		    currentOutput[ViewResolver.JoinLine(32138)] = 160;
		    // The first-key number jumps by 18, from 40444 to 40462, instead of the usual 9. Each
		    // number is only used to fetch a key, so the spacing matters only through the strings
		    // it produces.
		    currentOutput[ViewResolver.JoinLine(40462)] = 161;
		    currentOutput[ViewResolver.JoinLine(32096)] = 161;
		    currentOutput[ViewResolver.JoinLine(40471)] = 162;
		    currentOutput[ViewResolver.JoinLine(32162)] = 162;
		    currentOutput[ViewResolver.JoinLine(40480)] = 163;
		    currentOutput[ViewResolver.JoinLine(32119)] = 163;
		    currentOutput[ViewResolver.JoinLine(40489)] = 164;
		    currentOutput[ViewResolver.JoinLine(32151)] = 164;
		    currentOutput[ViewResolver.JoinLine(40498)] = 165;
		    currentOutput[ViewResolver.JoinLine(31576)] = 165;
		    currentOutput[ViewResolver.JoinLine(40507)] = 166;
		    currentOutput[ViewResolver.JoinLine(32175)] = 166;
		    currentOutput[ViewResolver.JoinLine(40516)] = 167;
		    currentOutput[ViewResolver.JoinLine(32247)] = 167;
		    currentOutput[ViewResolver.JoinLine(40525)] = 168;
		    currentOutput[ViewResolver.JoinLine(32192)] = 168;
		    currentOutput[ViewResolver.JoinLine(40534)] = 169;
		    currentOutput[ViewResolver.JoinLine(32205)] = 169;
		    currentOutput[ViewResolver.JoinLine(40543)] = 170;
		    // Because two keys share each paired code, going from a code back to its text is
		    // ambiguous. The dictionary only maps text to code, so finding the text for 170 would
		    // mean scanning the entries, and the scan could hit either the 40543 string or the
		    // 32228 string.
		    currentOutput[ViewResolver.JoinLine(32228)] = 170;
		    currentOutput[ViewResolver.JoinLine(40552)] = 171;
		    currentOutput[ViewResolver.JoinLine(32315)] = 171;
		    currentOutput[ViewResolver.JoinLine(40561)] = 172;
		    currentOutput[ViewResolver.JoinLine(32260)] = 172;
		    currentOutput[ViewResolver.JoinLine(40570)] = 173;
		    currentOutput[ViewResolver.JoinLine(32273)] = 173;
		    currentOutput[ViewResolver.JoinLine(40579)] = 174;
		    currentOutput[ViewResolver.JoinLine(32296)] = 174;
		    currentOutput[ViewResolver.JoinLine(40588)] = 175;
		    currentOutput[ViewResolver.JoinLine(31802)] = 175;
		    currentOutput[ViewResolver.JoinLine(40597)] = 176;
		    currentOutput[ViewResolver.JoinLine(32328)] = 176;
		    currentOutput[ViewResolver.JoinLine(40606)] = 177;
		    currentOutput[ViewResolver.JoinLine(32396)] = 177;
		    currentOutput[ViewResolver.JoinLine(40615)] = 178;
		    currentOutput[ViewResolver.JoinLine(32341)] = 178;
		    currentOutput[ViewResolver.JoinLine(40624)] = 179;
		    currentOutput[ViewResolver.JoinLine(32354)] = 179;
		    currentOutput[ViewResolver.JoinLine(40633)] = 180;
		    currentOutput[ViewResolver.JoinLine(32409)] = 180;
		    currentOutput[ViewResolver.JoinLine(40642)] = 181;
		    currentOutput[ViewResolver.JoinLine(32377)] = 181;
		    currentOutput[ViewResolver.JoinLine(40651)] = 182;
		    currentOutput[ViewResolver.JoinLine(32020)] = 182;
		    currentOutput[ViewResolver.JoinLine(40660)] = 183;
		    currentOutput[ViewResolver.JoinLine(31617)] = 183;
		    currentOutput[ViewResolver.JoinLine(40669)] = 184;
		    currentOutput[ViewResolver.JoinLine(32490)] = 184;
		    currentOutput[ViewResolver.JoinLine(40678)] = 185;
		    currentOutput[ViewResolver.JoinLine(32435)] = 185;
		    currentOutput[ViewResolver.JoinLine(40687)] = 186;
		    currentOutput[ViewResolver.JoinLine(32448)] = 186;
		    currentOutput[ViewResolver.JoinLine(40696)] = 187;
		    currentOutput[ViewResolver.JoinLine(32471)] = 187;
		    currentOutput[ViewResolver.JoinLine(40705)] = 188;
		    currentOutput[ViewResolver.JoinLine(32503)] = 188;
		    currentOutput[ViewResolver.JoinLine(40714)] = 189;
		    currentOutput[ViewResolver.JoinLine(31843)] = 189;
		    currentOutput[ViewResolver.JoinLine(40723)] = 190;
		    currentOutput[ViewResolver.JoinLine(31713)] = 190;
		    currentOutput[ViewResolver.JoinLine(40732)] = 191;
		    currentOutput[ViewResolver.JoinLine(32603)] = 191;
		    currentOutput[ViewResolver.JoinLine(40741)] = 192;
		    currentOutput[ViewResolver.JoinLine(32548)] = 192;
		    currentOutput[ViewResolver.JoinLine(40750)] = 193;
		    currentOutput[ViewResolver.JoinLine(32561)] = 193;
		    currentOutput[ViewResolver.JoinLine(40759)] = 194;
		    currentOutput[ViewResolver.JoinLine(32627)] = 194;
		    currentOutput[ViewResolver.JoinLine(40768)] = 195;
		    currentOutput[ViewResolver.JoinLine(32584)] = 195;
		    currentOutput[ViewResolver.JoinLine(40777)] = 196;
		    currentOutput[ViewResolver.JoinLine(32616)] = 196;
		    currentOutput[ViewResolver.JoinLine(40786)] = 197;
		    currentOutput[ViewResolver.JoinLine(31660)] = 197;
		    currentOutput[ViewResolver.JoinLine(40795)] = 198;
		    currentOutput[ViewResolver.JoinLine(32640)] = 198;
		    currentOutput[ViewResolver.JoinLine(40804)] = 199;
		    currentOutput[ViewResolver.JoinLine(32712)] = 199;
		    currentOutput[ViewResolver.JoinLine(40813)] = 200;
		    currentOutput[ViewResolver.JoinLine(32657)] = 200;
		    currentOutput[ViewResolver.JoinLine(40822)] = 201;
		    currentOutput[ViewResolver.JoinLine(32670)] = 201;
		    currentOutput[ViewResolver.JoinLine(40831)] = 202;
		    currentOutput[ViewResolver.JoinLine(32693)] = 202;
		    currentOutput[ViewResolver.JoinLine(40840)] = 203;
		    currentOutput[ViewResolver.JoinLine(32780)] = 203;
		    currentOutput[ViewResolver.JoinLine(40849)] = 204;
		    currentOutput[ViewResolver.JoinLine(32725)] = 204;
		    currentOutput[ViewResolver.JoinLine(40858)] = 205;
		    currentOutput[ViewResolver.JoinLine(32738)] = 205;
		    currentOutput[ViewResolver.JoinLine(40867)] = 206;
		    currentOutput[ViewResolver.JoinLine(32761)] = 206;
		    // Code 207 gets a single key, from 32013, between two ordinary pairs. The first-key
		    // numbers continue at 40876 for code 208, the usual step of 9 after 40867.
		    currentOutput[ViewResolver.JoinLine(32013)] = 207;
		    currentOutput[ViewResolver.JoinLine(40876)] = 208;
		    currentOutput[ViewResolver.JoinLine(32793)] = 208;
		    currentOutput[ViewResolver.JoinLine(40885)] = 209;
		    currentOutput[ViewResolver.JoinLine(32861)] = 209;
		    currentOutput[ViewResolver.JoinLine(40894)] = 210;
		    currentOutput[ViewResolver.JoinLine(32806)] = 210;
		    currentOutput[ViewResolver.JoinLine(40903)] = 211;
		    currentOutput[ViewResolver.JoinLine(32819)] = 211;
		    currentOutput[ViewResolver.JoinLine(40912)] = 212;
		    currentOutput[ViewResolver.JoinLine(32874)] = 212;
		    currentOutput[ViewResolver.JoinLine(40921)] = 213;
		    currentOutput[ViewResolver.JoinLine(32842)] = 213;
		    currentOutput[ViewResolver.JoinLine(40930)] = 214;
		    currentOutput[ViewResolver.JoinLine(31875)] = 214;
		    currentOutput[ViewResolver.JoinLine(40939)] = 215;
		    currentOutput[ViewResolver.JoinLine(31695)] = 215;
		    currentOutput[ViewResolver.JoinLine(40948)] = 216;
		    currentOutput[ViewResolver.JoinLine(32955)] = 216;
		    currentOutput[ViewResolver.JoinLine(40957)] = 217;
		    currentOutput[ViewResolver.JoinLine(32900)] = 217;
		    currentOutput[ViewResolver.JoinLine(40966)] = 218;
		    currentOutput[ViewResolver.JoinLine(32913)] = 218;
		    currentOutput[ViewResolver.JoinLine(40975)] = 219;
		    currentOutput[ViewResolver.JoinLine(32936)] = 219;
		    currentOutput[ViewResolver.JoinLine(40984)] = 220;
		    currentOutput[ViewResolver.JoinLine(32968)] = 220;
		    currentOutput[ViewResolver.JoinLine(40993)] = 221;
		    currentOutput[ViewResolver.JoinLine(31920)] = 221;
		    // The last entry, code 222, again has only one key, and the method returns right after
		    // it. The dictionary in the field is neither copied nor made read-only, so any later
		    // code that writes to currentOutput changes the same table that lookups read.
		    currentOutput[ViewResolver.JoinLine(32981)] = 222;
		}
	}
}
