/*
 * Fills the static lookup cancelSet of ActionService with string keys mapped to small integer
 * codes from 0 to 222. Each key is whatever ProjectEventArgs.ConnectActivity returns for a fixed
 * integer argument. Most codes are written twice under two different arguments, so two different
 * strings lead to the same code. DeployBitmap has to run before any code reads cancelSet, and each
 * call replaces the whole table.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Win
{
	internal partial class ActionService : TreeNodeContext
	{
		/// <summary>
		/// Builds the table by direct indexer assignments in a fixed order and returns nothing; its
		/// only effect is the new dictionary left in the static cancelSet field. Order matters
		/// because a later write under a string that is already present replaces the earlier value
		/// without raising an error. There are 422 writes using 415 distinct arguments, so the
		/// finished dictionary holds at most 415 entries, and exactly 415 only if every distinct
		/// argument yields a distinct string. If ConnectActivity returns null or throws partway
		/// through, the method stops there and leaves cancelSet holding only the entries written so
		/// far.
		/// </summary>
		private static void DeployBitmap()
		{
			// The new dictionary is stored in the field before any entry is added, so code that
			// reads cancelSet during this method sees a partly filled table, while code still
			// holding the old reference keeps the old contents. No comparer is passed, so keys are
			// matched with the default string equality: ordinal and case-sensitive.
			cancelSet = new Dictionary<string, int>();
			// Code 0 is the only value in the low run with a single argument (30069); every code
			// from 1 to 94 gets two writes. Assigning through the indexer adds the key or
			// overwrites its value, while a null key would throw ArgumentNullException and end the
			// fill.
			cancelSet[ProjectEventArgs.ConnectActivity(30069)] = 0;
			// Pairs begin here: each code is first written under an argument from a steadily
			// rising series, which starts at 39407 for code 1 and ends at 40993 for code 221, and
			// is then written under a second, unrelated argument. The two strings only share the
			// code if they differ from each other and neither is overwritten later.
			cancelSet[ProjectEventArgs.ConnectActivity(39407)] = 1;
			cancelSet[ProjectEventArgs.ConnectActivity(30080)] = 1;
			cancelSet[ProjectEventArgs.ConnectActivity(39412)] = 2;
			cancelSet[ProjectEventArgs.ConnectActivity(30093)] = 2;
			cancelSet[ProjectEventArgs.ConnectActivity(39417)] = 3;
			cancelSet[ProjectEventArgs.ConnectActivity(30110)] = 3;
			cancelSet[ProjectEventArgs.ConnectActivity(39426)] = 4;
			cancelSet[ProjectEventArgs.ConnectActivity(30131)] = 4;
			cancelSet[ProjectEventArgs.ConnectActivity(39431)] = 5;
			cancelSet[ProjectEventArgs.ConnectActivity(30144)] = 5;
			cancelSet[ProjectEventArgs.ConnectActivity(39436)] = 6;
			cancelSet[ProjectEventArgs.ConnectActivity(30159)] = 6;
			cancelSet[ProjectEventArgs.ConnectActivity(39441)] = 7;
			cancelSet[ProjectEventArgs.ConnectActivity(30954)] = 7;
			cancelSet[ProjectEventArgs.ConnectActivity(39450)] = 8;
			cancelSet[ProjectEventArgs.ConnectActivity(30199)] = 8;
			cancelSet[ProjectEventArgs.ConnectActivity(39459)] = 9;
			cancelSet[ProjectEventArgs.ConnectActivity(30218)] = 9;
			cancelSet[ProjectEventArgs.ConnectActivity(39468)] = 10;
			cancelSet[ProjectEventArgs.ConnectActivity(30239)] = 10;
			cancelSet[ProjectEventArgs.ConnectActivity(39475)] = 11;
			cancelSet[ProjectEventArgs.ConnectActivity(30256)] = 11;
			cancelSet[ProjectEventArgs.ConnectActivity(39482)] = 12;
			cancelSet[ProjectEventArgs.ConnectActivity(30265)] = 12;
			cancelSet[ProjectEventArgs.ConnectActivity(39489)] = 13;
			// Argument 30276 receives code 13 here, but it is written again near the end with code
			// 141. If the call yields the same string both times, that string ends up mapped to
			// 141, and code 13 stays reachable only through the string from argument 39489.
			cancelSet[ProjectEventArgs.ConnectActivity(30276)] = 13;
			cancelSet[ProjectEventArgs.ConnectActivity(39496)] = 14;
			cancelSet[ProjectEventArgs.ConnectActivity(30289)] = 14;
			cancelSet[ProjectEventArgs.ConnectActivity(39503)] = 15;
			cancelSet[ProjectEventArgs.ConnectActivity(30302)] = 15;
			cancelSet[ProjectEventArgs.ConnectActivity(39510)] = 16;
			cancelSet[ProjectEventArgs.ConnectActivity(30313)] = 16;
			cancelSet[ProjectEventArgs.ConnectActivity(39519)] = 17;
			cancelSet[ProjectEventArgs.ConnectActivity(30322)] = 17;
			cancelSet[ProjectEventArgs.ConnectActivity(39526)] = 18;
			cancelSet[ProjectEventArgs.ConnectActivity(30329)] = 18;
			cancelSet[ProjectEventArgs.ConnectActivity(39533)] = 19;
			cancelSet[ProjectEventArgs.ConnectActivity(30336)] = 19;
			cancelSet[ProjectEventArgs.ConnectActivity(39540)] = 20;
			cancelSet[ProjectEventArgs.ConnectActivity(30347)] = 20;
			cancelSet[ProjectEventArgs.ConnectActivity(39547)] = 21;
			cancelSet[ProjectEventArgs.ConnectActivity(30356)] = 21;
			cancelSet[ProjectEventArgs.ConnectActivity(39554)] = 22;
			cancelSet[ProjectEventArgs.ConnectActivity(30365)] = 22;
			cancelSet[ProjectEventArgs.ConnectActivity(39561)] = 23;
			cancelSet[ProjectEventArgs.ConnectActivity(30372)] = 23;
			cancelSet[ProjectEventArgs.ConnectActivity(39568)] = 24;
			cancelSet[ProjectEventArgs.ConnectActivity(30383)] = 24;
			cancelSet[ProjectEventArgs.ConnectActivity(39575)] = 25;
			cancelSet[ProjectEventArgs.ConnectActivity(30394)] = 25;
			cancelSet[ProjectEventArgs.ConnectActivity(39582)] = 26;
			cancelSet[ProjectEventArgs.ConnectActivity(30403)] = 26;
			cancelSet[ProjectEventArgs.ConnectActivity(39589)] = 27;
			cancelSet[ProjectEventArgs.ConnectActivity(30414)] = 27;
			cancelSet[ProjectEventArgs.ConnectActivity(39596)] = 28;
			cancelSet[ProjectEventArgs.ConnectActivity(30433)] = 28;
			cancelSet[ProjectEventArgs.ConnectActivity(39603)] = 29;
			cancelSet[ProjectEventArgs.ConnectActivity(30442)] = 29;
			cancelSet[ProjectEventArgs.ConnectActivity(39608)] = 30;
			cancelSet[ProjectEventArgs.ConnectActivity(30453)] = 30;
			cancelSet[ProjectEventArgs.ConnectActivity(39613)] = 31;
			cancelSet[ProjectEventArgs.ConnectActivity(30468)] = 31;
			cancelSet[ProjectEventArgs.ConnectActivity(39618)] = 32;
			cancelSet[ProjectEventArgs.ConnectActivity(30485)] = 32;
			// From code 33 to code 59 the second arguments rise in steps of 3 (30490, 30493, …
			// 30568), while the first arguments keep rising by 7. Any string repeated inside a
			// pair would simply rewrite the same code, so a pair can never cancel itself.
			cancelSet[ProjectEventArgs.ConnectActivity(39623)] = 33;
			cancelSet[ProjectEventArgs.ConnectActivity(30490)] = 33;
			cancelSet[ProjectEventArgs.ConnectActivity(39630)] = 34;
			cancelSet[ProjectEventArgs.ConnectActivity(30493)] = 34;
			cancelSet[ProjectEventArgs.ConnectActivity(39637)] = 35;
			cancelSet[ProjectEventArgs.ConnectActivity(30496)] = 35;
			cancelSet[ProjectEventArgs.ConnectActivity(39644)] = 36;
			cancelSet[ProjectEventArgs.ConnectActivity(30499)] = 36;
			cancelSet[ProjectEventArgs.ConnectActivity(39651)] = 37;
			cancelSet[ProjectEventArgs.ConnectActivity(30502)] = 37;
			cancelSet[ProjectEventArgs.ConnectActivity(39658)] = 38;
			cancelSet[ProjectEventArgs.ConnectActivity(30505)] = 38;
			cancelSet[ProjectEventArgs.ConnectActivity(39665)] = 39;
			cancelSet[ProjectEventArgs.ConnectActivity(30508)] = 39;
			cancelSet[ProjectEventArgs.ConnectActivity(39672)] = 40;
			cancelSet[ProjectEventArgs.ConnectActivity(30511)] = 40;
			cancelSet[ProjectEventArgs.ConnectActivity(39679)] = 41;
			cancelSet[ProjectEventArgs.ConnectActivity(30514)] = 41;
			cancelSet[ProjectEventArgs.ConnectActivity(39686)] = 42;
			cancelSet[ProjectEventArgs.ConnectActivity(30517)] = 42;
			cancelSet[ProjectEventArgs.ConnectActivity(39693)] = 43;
			cancelSet[ProjectEventArgs.ConnectActivity(30520)] = 43;
			cancelSet[ProjectEventArgs.ConnectActivity(39700)] = 44;
			cancelSet[ProjectEventArgs.ConnectActivity(30523)] = 44;
			cancelSet[ProjectEventArgs.ConnectActivity(39707)] = 45;
			cancelSet[ProjectEventArgs.ConnectActivity(30526)] = 45;
			cancelSet[ProjectEventArgs.ConnectActivity(39714)] = 46;
			cancelSet[ProjectEventArgs.ConnectActivity(30529)] = 46;
			cancelSet[ProjectEventArgs.ConnectActivity(39721)] = 47;
			cancelSet[ProjectEventArgs.ConnectActivity(30532)] = 47;
			cancelSet[ProjectEventArgs.ConnectActivity(39728)] = 48;
			cancelSet[ProjectEventArgs.ConnectActivity(30535)] = 48;
			cancelSet[ProjectEventArgs.ConnectActivity(39735)] = 49;
			cancelSet[ProjectEventArgs.ConnectActivity(30538)] = 49;
			cancelSet[ProjectEventArgs.ConnectActivity(39742)] = 50;
			cancelSet[ProjectEventArgs.ConnectActivity(30541)] = 50;
			cancelSet[ProjectEventArgs.ConnectActivity(39749)] = 51;
			cancelSet[ProjectEventArgs.ConnectActivity(30544)] = 51;
			cancelSet[ProjectEventArgs.ConnectActivity(39756)] = 52;
			cancelSet[ProjectEventArgs.ConnectActivity(30547)] = 52;
			cancelSet[ProjectEventArgs.ConnectActivity(39763)] = 53;
			cancelSet[ProjectEventArgs.ConnectActivity(30550)] = 53;
			cancelSet[ProjectEventArgs.ConnectActivity(39770)] = 54;
			cancelSet[ProjectEventArgs.ConnectActivity(30553)] = 54;
			cancelSet[ProjectEventArgs.ConnectActivity(39777)] = 55;
			cancelSet[ProjectEventArgs.ConnectActivity(30556)] = 55;
			cancelSet[ProjectEventArgs.ConnectActivity(39784)] = 56;
			cancelSet[ProjectEventArgs.ConnectActivity(30559)] = 56;
			cancelSet[ProjectEventArgs.ConnectActivity(39791)] = 57;
			cancelSet[ProjectEventArgs.ConnectActivity(30562)] = 57;
			cancelSet[ProjectEventArgs.ConnectActivity(39798)] = 58;
			cancelSet[ProjectEventArgs.ConnectActivity(30565)] = 58;
			cancelSet[ProjectEventArgs.ConnectActivity(39805)] = 59;
			cancelSet[ProjectEventArgs.ConnectActivity(30568)] = 59;
			cancelSet[ProjectEventArgs.ConnectActivity(39812)] = 60;
			cancelSet[ProjectEventArgs.ConnectActivity(30591)] = 60;
			cancelSet[ProjectEventArgs.ConnectActivity(39819)] = 61;
			cancelSet[ProjectEventArgs.ConnectActivity(30610)] = 61;
			cancelSet[ProjectEventArgs.ConnectActivity(39826)] = 62;
			cancelSet[ProjectEventArgs.ConnectActivity(30635)] = 62;
			cancelSet[ProjectEventArgs.ConnectActivity(39833)] = 63;
			cancelSet[ProjectEventArgs.ConnectActivity(30658)] = 63;
			cancelSet[ProjectEventArgs.ConnectActivity(39840)] = 64;
			cancelSet[ProjectEventArgs.ConnectActivity(31376)] = 64;
			cancelSet[ProjectEventArgs.ConnectActivity(39847)] = 65;
			cancelSet[ProjectEventArgs.ConnectActivity(30698)] = 65;
			cancelSet[ProjectEventArgs.ConnectActivity(39854)] = 66;
			cancelSet[ProjectEventArgs.ConnectActivity(30701)] = 66;
			cancelSet[ProjectEventArgs.ConnectActivity(39861)] = 67;
			cancelSet[ProjectEventArgs.ConnectActivity(30704)] = 67;
			cancelSet[ProjectEventArgs.ConnectActivity(39868)] = 68;
			// The second argument of a pair is not always near its neighbours; 28812 here and
			// 29210 for code 71 lie far below the surrounding 307xx values. The code each key
			// receives comes only from its place in this list, not from the size of the argument.
			cancelSet[ProjectEventArgs.ConnectActivity(28812)] = 68;
			cancelSet[ProjectEventArgs.ConnectActivity(39875)] = 69;
			cancelSet[ProjectEventArgs.ConnectActivity(30707)] = 69;
			cancelSet[ProjectEventArgs.ConnectActivity(39882)] = 70;
			cancelSet[ProjectEventArgs.ConnectActivity(30710)] = 70;
			cancelSet[ProjectEventArgs.ConnectActivity(39889)] = 71;
			cancelSet[ProjectEventArgs.ConnectActivity(29210)] = 71;
			cancelSet[ProjectEventArgs.ConnectActivity(39896)] = 72;
			cancelSet[ProjectEventArgs.ConnectActivity(30713)] = 72;
			cancelSet[ProjectEventArgs.ConnectActivity(39903)] = 73;
			cancelSet[ProjectEventArgs.ConnectActivity(30716)] = 73;
			cancelSet[ProjectEventArgs.ConnectActivity(39910)] = 74;
			cancelSet[ProjectEventArgs.ConnectActivity(30719)] = 74;
			cancelSet[ProjectEventArgs.ConnectActivity(39917)] = 75;
			cancelSet[ProjectEventArgs.ConnectActivity(30722)] = 75;
			cancelSet[ProjectEventArgs.ConnectActivity(39924)] = 76;
			cancelSet[ProjectEventArgs.ConnectActivity(30725)] = 76;
			cancelSet[ProjectEventArgs.ConnectActivity(39931)] = 77;
			cancelSet[ProjectEventArgs.ConnectActivity(30728)] = 77;
			cancelSet[ProjectEventArgs.ConnectActivity(39938)] = 78;
			cancelSet[ProjectEventArgs.ConnectActivity(30731)] = 78;
			cancelSet[ProjectEventArgs.ConnectActivity(39945)] = 79;
			cancelSet[ProjectEventArgs.ConnectActivity(30734)] = 79;
			cancelSet[ProjectEventArgs.ConnectActivity(39952)] = 80;
			cancelSet[ProjectEventArgs.ConnectActivity(30737)] = 80;
			cancelSet[ProjectEventArgs.ConnectActivity(39961)] = 81;
			cancelSet[ProjectEventArgs.ConnectActivity(30740)] = 81;
			cancelSet[ProjectEventArgs.ConnectActivity(39968)] = 82;
			cancelSet[ProjectEventArgs.ConnectActivity(30743)] = 82;
			cancelSet[ProjectEventArgs.ConnectActivity(39977)] = 83;
			cancelSet[ProjectEventArgs.ConnectActivity(30746)] = 83;
			cancelSet[ProjectEventArgs.ConnectActivity(39984)] = 84;
			cancelSet[ProjectEventArgs.ConnectActivity(30749)] = 84;
			cancelSet[ProjectEventArgs.ConnectActivity(39991)] = 85;
			cancelSet[ProjectEventArgs.ConnectActivity(30752)] = 85;
			cancelSet[ProjectEventArgs.ConnectActivity(39998)] = 86;
			cancelSet[ProjectEventArgs.ConnectActivity(30755)] = 86;
			cancelSet[ProjectEventArgs.ConnectActivity(40005)] = 87;
			cancelSet[ProjectEventArgs.ConnectActivity(30758)] = 87;
			cancelSet[ProjectEventArgs.ConnectActivity(40012)] = 88;
			cancelSet[ProjectEventArgs.ConnectActivity(30761)] = 88;
			cancelSet[ProjectEventArgs.ConnectActivity(40019)] = 89;
			cancelSet[ProjectEventArgs.ConnectActivity(30764)] = 89;
			cancelSet[ProjectEventArgs.ConnectActivity(40026)] = 90;
			cancelSet[ProjectEventArgs.ConnectActivity(30767)] = 90;
			cancelSet[ProjectEventArgs.ConnectActivity(40033)] = 91;
			cancelSet[ProjectEventArgs.ConnectActivity(30770)] = 91;
			cancelSet[ProjectEventArgs.ConnectActivity(40040)] = 92;
			cancelSet[ProjectEventArgs.ConnectActivity(30789)] = 92;
			cancelSet[ProjectEventArgs.ConnectActivity(40047)] = 93;
			cancelSet[ProjectEventArgs.ConnectActivity(30796)] = 93;
			cancelSet[ProjectEventArgs.ConnectActivity(40054)] = 94;
			cancelSet[ProjectEventArgs.ConnectActivity(30817)] = 94;
			// Code 95 gets one write only, under argument 31188. That argument is reused six more
			// times below, with codes 97, 109, 111, 112, 117 and 125, and each write replaces the
			// previous value for whatever string it produces.
			cancelSet[ProjectEventArgs.ConnectActivity(31188)] = 95;
			cancelSet[ProjectEventArgs.ConnectActivity(40063)] = 96;
			cancelSet[ProjectEventArgs.ConnectActivity(37162)] = 96;
			cancelSet[ProjectEventArgs.ConnectActivity(40070)] = 97;
			// Second write under 31188: if the string is the same as before, its value changes
			// from 95 to 97. Code 97 also belongs to the string from 40070, which is not
			// overwritten later.
			cancelSet[ProjectEventArgs.ConnectActivity(31188)] = 97;
			cancelSet[ProjectEventArgs.ConnectActivity(40077)] = 98;
			cancelSet[ProjectEventArgs.ConnectActivity(31201)] = 98;
			cancelSet[ProjectEventArgs.ConnectActivity(40084)] = 99;
			cancelSet[ProjectEventArgs.ConnectActivity(30909)] = 99;
			cancelSet[ProjectEventArgs.ConnectActivity(40091)] = 100;
			cancelSet[ProjectEventArgs.ConnectActivity(31230)] = 100;
			cancelSet[ProjectEventArgs.ConnectActivity(40098)] = 101;
			cancelSet[ProjectEventArgs.ConnectActivity(31311)] = 101;
			cancelSet[ProjectEventArgs.ConnectActivity(40105)] = 102;
			cancelSet[ProjectEventArgs.ConnectActivity(31108)] = 102;
			cancelSet[ProjectEventArgs.ConnectActivity(40114)] = 103;
			cancelSet[ProjectEventArgs.ConnectActivity(31121)] = 103;
			cancelSet[ProjectEventArgs.ConnectActivity(40121)] = 104;
			cancelSet[ProjectEventArgs.ConnectActivity(31398)] = 104;
			cancelSet[ProjectEventArgs.ConnectActivity(40130)] = 105;
			cancelSet[ProjectEventArgs.ConnectActivity(31328)] = 105;
			cancelSet[ProjectEventArgs.ConnectActivity(40137)] = 106;
			cancelSet[ProjectEventArgs.ConnectActivity(32422)] = 106;
			cancelSet[ProjectEventArgs.ConnectActivity(40144)] = 107;
			cancelSet[ProjectEventArgs.ConnectActivity(31029)] = 107;
			cancelSet[ProjectEventArgs.ConnectActivity(40151)] = 108;
			cancelSet[ProjectEventArgs.ConnectActivity(31630)] = 108;
			cancelSet[ProjectEventArgs.ConnectActivity(40158)] = 109;
			// Third write under 31188, now with code 109. Code 109 also stays attached to the
			// string from 40158.
			cancelSet[ProjectEventArgs.ConnectActivity(31188)] = 109;
			// Codes 110 to 127 get one write each, with no matching argument from the rising
			// series. A lookup by any of these strings can therefore only lead to that single
			// code.
			cancelSet[ProjectEventArgs.ConnectActivity(32535)] = 110;
			// Fourth and fifth writes under 31188 (codes 111 and 112) come back to back, so only
			// 112 can survive from this pair of lines, and it too is replaced further down.
			cancelSet[ProjectEventArgs.ConnectActivity(31188)] = 111;
			cancelSet[ProjectEventArgs.ConnectActivity(31188)] = 112;
			cancelSet[ProjectEventArgs.ConnectActivity(30679)] = 113;
			cancelSet[ProjectEventArgs.ConnectActivity(30178)] = 114;
			cancelSet[ProjectEventArgs.ConnectActivity(30977)] = 115;
			cancelSet[ProjectEventArgs.ConnectActivity(31255)] = 116;
			// Sixth write under 31188, code 117, replacing 112 for that string.
			cancelSet[ProjectEventArgs.ConnectActivity(31188)] = 117;
			cancelSet[ProjectEventArgs.ConnectActivity(31095)] = 118;
			cancelSet[ProjectEventArgs.ConnectActivity(31563)] = 119;
			cancelSet[ProjectEventArgs.ConnectActivity(31419)] = 120;
			cancelSet[ProjectEventArgs.ConnectActivity(31783)] = 121;
			cancelSet[ProjectEventArgs.ConnectActivity(32887)] = 122;
			cancelSet[ProjectEventArgs.ConnectActivity(31056)] = 123;
			cancelSet[ProjectEventArgs.ConnectActivity(31708)] = 124;
			// Last write under 31188: when the method finishes, the string from that argument maps
			// to 125. Codes 95, 111, 112 and 117 were written under no other argument, so no key
			// keeps them unless a different argument yields that same string.
			cancelSet[ProjectEventArgs.ConnectActivity(31188)] = 125;
			cancelSet[ProjectEventArgs.ConnectActivity(33000)] = 126;
			// Code 127 is the last single entry of this run, and code 128 is never written
			// anywhere. Looking up a string expected to give 128 therefore finds no entry with
			// that value.
			cancelSet[ProjectEventArgs.ConnectActivity(32516)] = 127;
			// Pairs start again at code 129 and continue up to 206, each with one write from the
			// rising series followed by one other argument.
			cancelSet[ProjectEventArgs.ConnectActivity(40165)] = 129;
			cancelSet[ProjectEventArgs.ConnectActivity(30838)] = 129;
			cancelSet[ProjectEventArgs.ConnectActivity(40174)] = 130;
			cancelSet[ProjectEventArgs.ConnectActivity(30859)] = 130;
			cancelSet[ProjectEventArgs.ConnectActivity(40183)] = 131;
			cancelSet[ProjectEventArgs.ConnectActivity(30868)] = 131;
			cancelSet[ProjectEventArgs.ConnectActivity(40192)] = 132;
			cancelSet[ProjectEventArgs.ConnectActivity(30937)] = 132;
			cancelSet[ProjectEventArgs.ConnectActivity(40201)] = 133;
			cancelSet[ProjectEventArgs.ConnectActivity(30902)] = 133;
			cancelSet[ProjectEventArgs.ConnectActivity(40210)] = 134;
			cancelSet[ProjectEventArgs.ConnectActivity(31888)] = 134;
			cancelSet[ProjectEventArgs.ConnectActivity(40219)] = 135;
			cancelSet[ProjectEventArgs.ConnectActivity(30922)] = 135;
			cancelSet[ProjectEventArgs.ConnectActivity(40228)] = 136;
			cancelSet[ProjectEventArgs.ConnectActivity(31473)] = 136;
			cancelSet[ProjectEventArgs.ConnectActivity(40237)] = 137;
			cancelSet[ProjectEventArgs.ConnectActivity(32064)] = 137;
			cancelSet[ProjectEventArgs.ConnectActivity(40246)] = 138;
			cancelSet[ProjectEventArgs.ConnectActivity(31581)] = 138;
			cancelSet[ProjectEventArgs.ConnectActivity(40255)] = 139;
			cancelSet[ProjectEventArgs.ConnectActivity(31002)] = 139;
			cancelSet[ProjectEventArgs.ConnectActivity(40264)] = 140;
			cancelSet[ProjectEventArgs.ConnectActivity(31757)] = 140;
			cancelSet[ProjectEventArgs.ConnectActivity(40273)] = 141;
			// Second write under 30276 with code 141, overwriting the 13 written near the top.
			// Code 141 also stays on the string from 40273, so at most two strings end at 141, and
			// code 13 stays only on the string from 39489.
			cancelSet[ProjectEventArgs.ConnectActivity(30276)] = 141;
			cancelSet[ProjectEventArgs.ConnectActivity(40282)] = 142;
			cancelSet[ProjectEventArgs.ConnectActivity(31981)] = 142;
			cancelSet[ProjectEventArgs.ConnectActivity(40291)] = 143;
			cancelSet[ProjectEventArgs.ConnectActivity(31430)] = 143;
			cancelSet[ProjectEventArgs.ConnectActivity(40300)] = 144;
			cancelSet[ProjectEventArgs.ConnectActivity(31907)] = 144;
			cancelSet[ProjectEventArgs.ConnectActivity(40309)] = 145;
			cancelSet[ProjectEventArgs.ConnectActivity(31824)] = 145;
			cancelSet[ProjectEventArgs.ConnectActivity(40318)] = 146;
			cancelSet[ProjectEventArgs.ConnectActivity(31958)] = 146;
			cancelSet[ProjectEventArgs.ConnectActivity(40327)] = 147;
			cancelSet[ProjectEventArgs.ConnectActivity(32037)] = 147;
			cancelSet[ProjectEventArgs.ConnectActivity(40336)] = 148;
			cancelSet[ProjectEventArgs.ConnectActivity(31387)] = 148;
			cancelSet[ProjectEventArgs.ConnectActivity(40345)] = 149;
			cancelSet[ProjectEventArgs.ConnectActivity(31778)] = 149;
			cancelSet[ProjectEventArgs.ConnectActivity(40354)] = 150;
			cancelSet[ProjectEventArgs.ConnectActivity(31169)] = 150;
			cancelSet[ProjectEventArgs.ConnectActivity(40363)] = 151;
			cancelSet[ProjectEventArgs.ConnectActivity(31140)] = 151;
			cancelSet[ProjectEventArgs.ConnectActivity(40372)] = 152;
			cancelSet[ProjectEventArgs.ConnectActivity(31499)] = 152;
			cancelSet[ProjectEventArgs.ConnectActivity(40381)] = 153;
			cancelSet[ProjectEventArgs.ConnectActivity(31734)] = 153;
			cancelSet[ProjectEventArgs.ConnectActivity(40390)] = 154;
			cancelSet[ProjectEventArgs.ConnectActivity(31635)] = 154;
			cancelSet[ProjectEventArgs.ConnectActivity(40399)] = 155;
			cancelSet[ProjectEventArgs.ConnectActivity(31282)] = 155;
			cancelSet[ProjectEventArgs.ConnectActivity(40408)] = 156;
			cancelSet[ProjectEventArgs.ConnectActivity(31854)] = 156;
			cancelSet[ProjectEventArgs.ConnectActivity(40417)] = 157;
			cancelSet[ProjectEventArgs.ConnectActivity(31809)] = 157;
			cancelSet[ProjectEventArgs.ConnectActivity(40426)] = 158;
			cancelSet[ProjectEventArgs.ConnectActivity(31931)] = 158;
			cancelSet[ProjectEventArgs.ConnectActivity(40435)] = 159;
			cancelSet[ProjectEventArgs.ConnectActivity(31351)] = 159;
			cancelSet[ProjectEventArgs.ConnectActivity(40444)] = 160;
			cancelSet[ProjectEventArgs.ConnectActivity(32138)] = 160;
			// The rising series jumps from 40444 to 40462 here instead of its usual step of 9. The
			// codes still run on from 160 to 161 without a gap, so the size of the step between
			// arguments has no effect on the codes.
			cancelSet[ProjectEventArgs.ConnectActivity(40462)] = 161;
			cancelSet[ProjectEventArgs.ConnectActivity(32096)] = 161;
			cancelSet[ProjectEventArgs.ConnectActivity(40471)] = 162;
			cancelSet[ProjectEventArgs.ConnectActivity(32162)] = 162;
			cancelSet[ProjectEventArgs.ConnectActivity(40480)] = 163;
			cancelSet[ProjectEventArgs.ConnectActivity(32119)] = 163;
			cancelSet[ProjectEventArgs.ConnectActivity(40489)] = 164;
			cancelSet[ProjectEventArgs.ConnectActivity(32151)] = 164;
			cancelSet[ProjectEventArgs.ConnectActivity(40498)] = 165;
			cancelSet[ProjectEventArgs.ConnectActivity(31576)] = 165;
			cancelSet[ProjectEventArgs.ConnectActivity(40507)] = 166;
			cancelSet[ProjectEventArgs.ConnectActivity(32175)] = 166;
			cancelSet[ProjectEventArgs.ConnectActivity(40516)] = 167;
			cancelSet[ProjectEventArgs.ConnectActivity(32247)] = 167;
			cancelSet[ProjectEventArgs.ConnectActivity(40525)] = 168;
			cancelSet[ProjectEventArgs.ConnectActivity(32192)] = 168;
			cancelSet[ProjectEventArgs.ConnectActivity(40534)] = 169;
			cancelSet[ProjectEventArgs.ConnectActivity(32205)] = 169;
			cancelSet[ProjectEventArgs.ConnectActivity(40543)] = 170;
			cancelSet[ProjectEventArgs.ConnectActivity(32228)] = 170;
			cancelSet[ProjectEventArgs.ConnectActivity(40552)] = 171;
			cancelSet[ProjectEventArgs.ConnectActivity(32315)] = 171;
			cancelSet[ProjectEventArgs.ConnectActivity(40561)] = 172;
			cancelSet[ProjectEventArgs.ConnectActivity(32260)] = 172;
			cancelSet[ProjectEventArgs.ConnectActivity(40570)] = 173;
			cancelSet[ProjectEventArgs.ConnectActivity(32273)] = 173;
			cancelSet[ProjectEventArgs.ConnectActivity(40579)] = 174;
			cancelSet[ProjectEventArgs.ConnectActivity(32296)] = 174;
			cancelSet[ProjectEventArgs.ConnectActivity(40588)] = 175;
			cancelSet[ProjectEventArgs.ConnectActivity(31802)] = 175;
			cancelSet[ProjectEventArgs.ConnectActivity(40597)] = 176;
			cancelSet[ProjectEventArgs.ConnectActivity(32328)] = 176;
			cancelSet[ProjectEventArgs.ConnectActivity(40606)] = 177;
			cancelSet[ProjectEventArgs.ConnectActivity(32396)] = 177;
			cancelSet[ProjectEventArgs.ConnectActivity(40615)] = 178;
			cancelSet[ProjectEventArgs.ConnectActivity(32341)] = 178;
			cancelSet[ProjectEventArgs.ConnectActivity(40624)] = 179;
			cancelSet[ProjectEventArgs.ConnectActivity(32354)] = 179;
			cancelSet[ProjectEventArgs.ConnectActivity(40633)] = 180;
			// Pairing in this stretch works as before: each code from 177 to 188 gets one
			// rising-series argument and one argument in the 31xxx–32xxx range. No argument from
			// code 129 upward repeats in the second column apart from 30276.
			cancelSet[ProjectEventArgs.ConnectActivity(32409)] = 180;
			cancelSet[ProjectEventArgs.ConnectActivity(40642)] = 181;
			cancelSet[ProjectEventArgs.ConnectActivity(32377)] = 181;
			cancelSet[ProjectEventArgs.ConnectActivity(40651)] = 182;
			cancelSet[ProjectEventArgs.ConnectActivity(32020)] = 182;
			cancelSet[ProjectEventArgs.ConnectActivity(40660)] = 183;
			cancelSet[ProjectEventArgs.ConnectActivity(31617)] = 183;
			cancelSet[ProjectEventArgs.ConnectActivity(40669)] = 184;
			cancelSet[ProjectEventArgs.ConnectActivity(32490)] = 184;
			cancelSet[ProjectEventArgs.ConnectActivity(40678)] = 185;
			cancelSet[ProjectEventArgs.ConnectActivity(32435)] = 185;
			cancelSet[ProjectEventArgs.ConnectActivity(40687)] = 186;
			cancelSet[ProjectEventArgs.ConnectActivity(32448)] = 186;
			cancelSet[ProjectEventArgs.ConnectActivity(40696)] = 187;
			cancelSet[ProjectEventArgs.ConnectActivity(32471)] = 187;
			cancelSet[ProjectEventArgs.ConnectActivity(40705)] = 188;
			cancelSet[ProjectEventArgs.ConnectActivity(32503)] = 188;
			cancelSet[ProjectEventArgs.ConnectActivity(40714)] = 189;
			cancelSet[ProjectEventArgs.ConnectActivity(31843)] = 189;
			cancelSet[ProjectEventArgs.ConnectActivity(40723)] = 190;
			cancelSet[ProjectEventArgs.ConnectActivity(31713)] = 190;
			cancelSet[ProjectEventArgs.ConnectActivity(40732)] = 191;
			cancelSet[ProjectEventArgs.ConnectActivity(32603)] = 191;
			cancelSet[ProjectEventArgs.ConnectActivity(40741)] = 192;
			cancelSet[ProjectEventArgs.ConnectActivity(32548)] = 192;
			cancelSet[ProjectEventArgs.ConnectActivity(40750)] = 193;
			cancelSet[ProjectEventArgs.ConnectActivity(32561)] = 193;
			cancelSet[ProjectEventArgs.ConnectActivity(40759)] = 194;
			cancelSet[ProjectEventArgs.ConnectActivity(32627)] = 194;
			cancelSet[ProjectEventArgs.ConnectActivity(40768)] = 195;
			cancelSet[ProjectEventArgs.ConnectActivity(32584)] = 195;
			cancelSet[ProjectEventArgs.ConnectActivity(40777)] = 196;
			cancelSet[ProjectEventArgs.ConnectActivity(32616)] = 196;
			cancelSet[ProjectEventArgs.ConnectActivity(40786)] = 197;
			cancelSet[ProjectEventArgs.ConnectActivity(31660)] = 197;
			cancelSet[ProjectEventArgs.ConnectActivity(40795)] = 198;
			cancelSet[ProjectEventArgs.ConnectActivity(32640)] = 198;
			cancelSet[ProjectEventArgs.ConnectActivity(40804)] = 199;
			cancelSet[ProjectEventArgs.ConnectActivity(32712)] = 199;
			cancelSet[ProjectEventArgs.ConnectActivity(40813)] = 200;
			cancelSet[ProjectEventArgs.ConnectActivity(32657)] = 200;
			cancelSet[ProjectEventArgs.ConnectActivity(40822)] = 201;
			cancelSet[ProjectEventArgs.ConnectActivity(32670)] = 201;
			cancelSet[ProjectEventArgs.ConnectActivity(40831)] = 202;
			cancelSet[ProjectEventArgs.ConnectActivity(32693)] = 202;
			cancelSet[ProjectEventArgs.ConnectActivity(40840)] = 203;
			cancelSet[ProjectEventArgs.ConnectActivity(32780)] = 203;
			cancelSet[ProjectEventArgs.ConnectActivity(40849)] = 204;
			cancelSet[ProjectEventArgs.ConnectActivity(32725)] = 204;
			cancelSet[ProjectEventArgs.ConnectActivity(40858)] = 205;
			cancelSet[ProjectEventArgs.ConnectActivity(32738)] = 205;
			cancelSet[ProjectEventArgs.ConnectActivity(40867)] = 206;
			cancelSet[ProjectEventArgs.ConnectActivity(32761)] = 206;
			// Code 207 gets only one write, under 32013, without a rising-series partner. The next
			// line starts the pairs again, so codes 206 and 208 each keep two strings.
			cancelSet[ProjectEventArgs.ConnectActivity(32013)] = 207;
			cancelSet[ProjectEventArgs.ConnectActivity(40876)] = 208;
			cancelSet[ProjectEventArgs.ConnectActivity(32793)] = 208;
			cancelSet[ProjectEventArgs.ConnectActivity(40885)] = 209;
			cancelSet[ProjectEventArgs.ConnectActivity(32861)] = 209;
			cancelSet[ProjectEventArgs.ConnectActivity(40894)] = 210;
			cancelSet[ProjectEventArgs.ConnectActivity(32806)] = 210;
			cancelSet[ProjectEventArgs.ConnectActivity(40903)] = 211;
			cancelSet[ProjectEventArgs.ConnectActivity(32819)] = 211;
			cancelSet[ProjectEventArgs.ConnectActivity(40912)] = 212;
			cancelSet[ProjectEventArgs.ConnectActivity(32874)] = 212;
			cancelSet[ProjectEventArgs.ConnectActivity(40921)] = 213;
			cancelSet[ProjectEventArgs.ConnectActivity(32842)] = 213;
			cancelSet[ProjectEventArgs.ConnectActivity(40930)] = 214;
			cancelSet[ProjectEventArgs.ConnectActivity(31875)] = 214;
			cancelSet[ProjectEventArgs.ConnectActivity(40939)] = 215;
			cancelSet[ProjectEventArgs.ConnectActivity(31695)] = 215;
			cancelSet[ProjectEventArgs.ConnectActivity(40948)] = 216;
			// Codes 216 to 221 complete the last run of pairs, and their rising-series arguments
			// end at 40993.
			cancelSet[ProjectEventArgs.ConnectActivity(32955)] = 216;
			cancelSet[ProjectEventArgs.ConnectActivity(40957)] = 217;
			cancelSet[ProjectEventArgs.ConnectActivity(32900)] = 217;
			cancelSet[ProjectEventArgs.ConnectActivity(40966)] = 218;
			cancelSet[ProjectEventArgs.ConnectActivity(32913)] = 218;
			cancelSet[ProjectEventArgs.ConnectActivity(40975)] = 219;
			cancelSet[ProjectEventArgs.ConnectActivity(32936)] = 219;
			cancelSet[ProjectEventArgs.ConnectActivity(40984)] = 220;
			cancelSet[ProjectEventArgs.ConnectActivity(32968)] = 220;
			cancelSet[ProjectEventArgs.ConnectActivity(40993)] = 221;
			cancelSet[ProjectEventArgs.ConnectActivity(31920)] = 221;
			// The final write gives the highest code, 222, under one argument only. Counting all
			// writes, codes 0 to 222 appear except 128, which makes 222 distinct values, and 200
			// of them are written under two different arguments.
			cancelSet[ProjectEventArgs.ConnectActivity(32981)] = 222;
		}
	}
}
