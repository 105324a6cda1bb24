/*
 * Builds the cancelList map, which turns strings produced by TreeNodeList.DisposeToolbox into
 * integer codes from 0 to 222 with a single dictionary lookup. ResolveFunction is the only member
 * here. It puts a new, empty Dictionary<string,int> in cancelList, then writes one entry per line,
 * top to bottom, through the indexer. In the source, most codes are written under two different
 * keys, so either string of a pair resolves to the same number; a few codes get only one key. The
 * indexer overwrites instead of rejecting a repeated key, so line order decides the final value of
 * any key written more than once.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Mono {

partial class FunctionOptions : FileSite{
	/// <summary>
	/// Static and parameterless, so its only effect is replacing the cancelList member with a
	/// freshly filled map. Each call makes every DisposeToolbox call again and rebuilds the whole
	/// table. Nothing is merged with an earlier map, and entries added to the old one after a
	/// previous run are dropped.
	/// </summary>
	static void ResolveFunction() {
	// The new dictionary is stored before any entry is added. Anything reading cancelList while
	// this method is still running would see only the entries written so far. The constructor
	// takes no comparer, so keys use the default string equality: exact and case-sensitive, with
	// no trimming or culture rules.
	cancelList = new Dictionary<string, int>();
		// Code 0 gets a single key here, unlike the pairs that follow. The indexer setter adds a
		// missing key or replaces an existing one and never throws for duplicates, which Add
		// would. A null key would make the setter throw ArgumentNullException, so every
		// DisposeToolbox call in this list must return a non-null string for the map to be
		// completed.
		cancelList[TreeNodeList.DisposeToolbox(29100)] = 0;
		// From here on, entries mostly come in pairs: two lines in a row with different
		// DisposeToolbox arguments and the same code. For example, the strings from arguments
		// 38444 and 29111 both map to 1. A lookup of either one yields 1, so the code alone cannot
		// tell which of the two strings was looked up.
		cancelList[TreeNodeList.DisposeToolbox(38444)] = 1;
		cancelList[TreeNodeList.DisposeToolbox(29111)] = 1;
		cancelList[TreeNodeList.DisposeToolbox(38449)] = 2;
		cancelList[TreeNodeList.DisposeToolbox(29124)] = 2;
		cancelList[TreeNodeList.DisposeToolbox(38454)] = 3;
		cancelList[TreeNodeList.DisposeToolbox(29141)] = 3;
		cancelList[TreeNodeList.DisposeToolbox(38463)] = 4;
		cancelList[TreeNodeList.DisposeToolbox(29162)] = 4;
		cancelList[TreeNodeList.DisposeToolbox(38468)] = 5;
		cancelList[TreeNodeList.DisposeToolbox(29175)] = 5;
		cancelList[TreeNodeList.DisposeToolbox(38473)] = 6;
		cancelList[TreeNodeList.DisposeToolbox(29190)] = 6;
		cancelList[TreeNodeList.DisposeToolbox(38478)] = 7;
		// Same pair layout as the lines above. Looking up the string returned for 38478, or the
		// one returned for 29991, gives 7. Keys come only from DisposeToolbox output, so two
		// different arguments that happened to return equal strings would act like one key, and
		// the later line would win.
		cancelList[TreeNodeList.DisposeToolbox(29991)] = 7;
		cancelList[TreeNodeList.DisposeToolbox(38487)] = 8;
		cancelList[TreeNodeList.DisposeToolbox(29230)] = 8;
		cancelList[TreeNodeList.DisposeToolbox(38496)] = 9;
		cancelList[TreeNodeList.DisposeToolbox(29249)] = 9;
		cancelList[TreeNodeList.DisposeToolbox(38505)] = 10;
		cancelList[TreeNodeList.DisposeToolbox(29270)] = 10;
		cancelList[TreeNodeList.DisposeToolbox(38512)] = 11;
		cancelList[TreeNodeList.DisposeToolbox(29287)] = 11;
		cancelList[TreeNodeList.DisposeToolbox(38519)] = 12;
		cancelList[TreeNodeList.DisposeToolbox(29296)] = 12;
		cancelList[TreeNodeList.DisposeToolbox(38526)] = 13;
		// Argument 29307 is written again further down with code 141. The same argument is
		// expected to give the same string, so that later write replaces this one, and after the
		// method ends the key maps to 141 rather than 13. Code 13 then stays reachable only
		// through the string from 38526.
		cancelList[TreeNodeList.DisposeToolbox(29307)] = 13;
		cancelList[TreeNodeList.DisposeToolbox(38533)] = 14;
		cancelList[TreeNodeList.DisposeToolbox(29320)] = 14;
		cancelList[TreeNodeList.DisposeToolbox(38540)] = 15;
		cancelList[TreeNodeList.DisposeToolbox(29333)] = 15;
		cancelList[TreeNodeList.DisposeToolbox(38547)] = 16;
		cancelList[TreeNodeList.DisposeToolbox(29344)] = 16;
		cancelList[TreeNodeList.DisposeToolbox(38556)] = 17;
		cancelList[TreeNodeList.DisposeToolbox(29353)] = 17;
		cancelList[TreeNodeList.DisposeToolbox(38563)] = 18;
		cancelList[TreeNodeList.DisposeToolbox(29360)] = 18;
		cancelList[TreeNodeList.DisposeToolbox(38570)] = 19;
		cancelList[TreeNodeList.DisposeToolbox(29367)] = 19;
		cancelList[TreeNodeList.DisposeToolbox(38577)] = 20;
		cancelList[TreeNodeList.DisposeToolbox(29378)] = 20;
		cancelList[TreeNodeList.DisposeToolbox(38584)] = 21;
		cancelList[TreeNodeList.DisposeToolbox(29387)] = 21;
		cancelList[TreeNodeList.DisposeToolbox(38591)] = 22;
		cancelList[TreeNodeList.DisposeToolbox(29396)] = 22;
		cancelList[TreeNodeList.DisposeToolbox(38598)] = 23;
		cancelList[TreeNodeList.DisposeToolbox(29403)] = 23;
		cancelList[TreeNodeList.DisposeToolbox(38605)] = 24;
		cancelList[TreeNodeList.DisposeToolbox(29414)] = 24;
		cancelList[TreeNodeList.DisposeToolbox(38612)] = 25;
		cancelList[TreeNodeList.DisposeToolbox(29425)] = 25;
		cancelList[TreeNodeList.DisposeToolbox(38619)] = 26;
		cancelList[TreeNodeList.DisposeToolbox(29434)] = 26;
		cancelList[TreeNodeList.DisposeToolbox(38626)] = 27;
		cancelList[TreeNodeList.DisposeToolbox(29445)] = 27;
		cancelList[TreeNodeList.DisposeToolbox(38633)] = 28;
		cancelList[TreeNodeList.DisposeToolbox(29464)] = 28;
		cancelList[TreeNodeList.DisposeToolbox(38640)] = 29;
		cancelList[TreeNodeList.DisposeToolbox(29473)] = 29;
		cancelList[TreeNodeList.DisposeToolbox(38645)] = 30;
		cancelList[TreeNodeList.DisposeToolbox(29484)] = 30;
		cancelList[TreeNodeList.DisposeToolbox(38650)] = 31;
		cancelList[TreeNodeList.DisposeToolbox(29499)] = 31;
		cancelList[TreeNodeList.DisposeToolbox(38655)] = 32;
		cancelList[TreeNodeList.DisposeToolbox(29516)] = 32;
		cancelList[TreeNodeList.DisposeToolbox(38660)] = 33;
		cancelList[TreeNodeList.DisposeToolbox(29521)] = 33;
		cancelList[TreeNodeList.DisposeToolbox(38667)] = 34;
		cancelList[TreeNodeList.DisposeToolbox(29524)] = 34;
		cancelList[TreeNodeList.DisposeToolbox(38674)] = 35;
		cancelList[TreeNodeList.DisposeToolbox(29527)] = 35;
		cancelList[TreeNodeList.DisposeToolbox(38681)] = 36;
		cancelList[TreeNodeList.DisposeToolbox(29530)] = 36;
		cancelList[TreeNodeList.DisposeToolbox(38688)] = 37;
		cancelList[TreeNodeList.DisposeToolbox(29533)] = 37;
		cancelList[TreeNodeList.DisposeToolbox(38695)] = 38;
		cancelList[TreeNodeList.DisposeToolbox(29536)] = 38;
		cancelList[TreeNodeList.DisposeToolbox(38702)] = 39;
		cancelList[TreeNodeList.DisposeToolbox(29539)] = 39;
		cancelList[TreeNodeList.DisposeToolbox(38709)] = 40;
		cancelList[TreeNodeList.DisposeToolbox(29542)] = 40;
		cancelList[TreeNodeList.DisposeToolbox(38716)] = 41;
		cancelList[TreeNodeList.DisposeToolbox(29545)] = 41;
		cancelList[TreeNodeList.DisposeToolbox(38723)] = 42;
		cancelList[TreeNodeList.DisposeToolbox(29548)] = 42;
		cancelList[TreeNodeList.DisposeToolbox(38730)] = 43;
		cancelList[TreeNodeList.DisposeToolbox(29551)] = 43;
		cancelList[TreeNodeList.DisposeToolbox(38737)] = 44;
		cancelList[TreeNodeList.DisposeToolbox(29554)] = 44;
		cancelList[TreeNodeList.DisposeToolbox(38744)] = 45;
		cancelList[TreeNodeList.DisposeToolbox(29557)] = 45;
		cancelList[TreeNodeList.DisposeToolbox(38751)] = 46;
		cancelList[TreeNodeList.DisposeToolbox(29560)] = 46;
		cancelList[TreeNodeList.DisposeToolbox(38758)] = 47;
		cancelList[TreeNodeList.DisposeToolbox(29563)] = 47;
		cancelList[TreeNodeList.DisposeToolbox(38765)] = 48;
		cancelList[TreeNodeList.DisposeToolbox(29566)] = 48;
		cancelList[TreeNodeList.DisposeToolbox(38772)] = 49;
		cancelList[TreeNodeList.DisposeToolbox(29569)] = 49;
		cancelList[TreeNodeList.DisposeToolbox(38779)] = 50;
		cancelList[TreeNodeList.DisposeToolbox(29572)] = 50;
		cancelList[TreeNodeList.DisposeToolbox(38786)] = 51;
		cancelList[TreeNodeList.DisposeToolbox(29575)] = 51;
		cancelList[TreeNodeList.DisposeToolbox(38793)] = 52;
		cancelList[TreeNodeList.DisposeToolbox(29578)] = 52;
		cancelList[TreeNodeList.DisposeToolbox(38800)] = 53;
		cancelList[TreeNodeList.DisposeToolbox(29581)] = 53;
		cancelList[TreeNodeList.DisposeToolbox(38807)] = 54;
		cancelList[TreeNodeList.DisposeToolbox(29584)] = 54;
		cancelList[TreeNodeList.DisposeToolbox(38814)] = 55;
		cancelList[TreeNodeList.DisposeToolbox(29587)] = 55;
		cancelList[TreeNodeList.DisposeToolbox(38821)] = 56;
		cancelList[TreeNodeList.DisposeToolbox(29590)] = 56;
		cancelList[TreeNodeList.DisposeToolbox(38828)] = 57;
		cancelList[TreeNodeList.DisposeToolbox(29593)] = 57;
		cancelList[TreeNodeList.DisposeToolbox(38835)] = 58;
		cancelList[TreeNodeList.DisposeToolbox(29596)] = 58;
		cancelList[TreeNodeList.DisposeToolbox(38842)] = 59;
		cancelList[TreeNodeList.DisposeToolbox(29599)] = 59;
		cancelList[TreeNodeList.DisposeToolbox(38849)] = 60;
		cancelList[TreeNodeList.DisposeToolbox(29622)] = 60;
		cancelList[TreeNodeList.DisposeToolbox(38856)] = 61;
		cancelList[TreeNodeList.DisposeToolbox(29641)] = 61;
		cancelList[TreeNodeList.DisposeToolbox(38863)] = 62;
		cancelList[TreeNodeList.DisposeToolbox(29666)] = 62;
		cancelList[TreeNodeList.DisposeToolbox(38870)] = 63;
		cancelList[TreeNodeList.DisposeToolbox(29689)] = 63;
		cancelList[TreeNodeList.DisposeToolbox(38877)] = 64;
		// The pairs keep the same shape through this stretch: the first line of each pair takes an
		// argument that climbs from one pair to the next, and the second takes an argument from a
		// lower range. Inserting, removing or reordering a line shifts nothing else, because every
		// code is written as a literal and not counted up.
		cancelList[TreeNodeList.DisposeToolbox(30413)] = 64;
		cancelList[TreeNodeList.DisposeToolbox(38884)] = 65;
		cancelList[TreeNodeList.DisposeToolbox(29729)] = 65;
		cancelList[TreeNodeList.DisposeToolbox(38891)] = 66;
		cancelList[TreeNodeList.DisposeToolbox(29732)] = 66;
		cancelList[TreeNodeList.DisposeToolbox(38898)] = 67;
		cancelList[TreeNodeList.DisposeToolbox(29735)] = 67;
		cancelList[TreeNodeList.DisposeToolbox(38905)] = 68;
		cancelList[TreeNodeList.DisposeToolbox(29738)] = 68;
		cancelList[TreeNodeList.DisposeToolbox(38912)] = 69;
		cancelList[TreeNodeList.DisposeToolbox(29741)] = 69;
		cancelList[TreeNodeList.DisposeToolbox(38919)] = 70;
		cancelList[TreeNodeList.DisposeToolbox(29744)] = 70;
		cancelList[TreeNodeList.DisposeToolbox(38926)] = 71;
		cancelList[TreeNodeList.DisposeToolbox(29747)] = 71;
		cancelList[TreeNodeList.DisposeToolbox(38933)] = 72;
		cancelList[TreeNodeList.DisposeToolbox(29750)] = 72;
		cancelList[TreeNodeList.DisposeToolbox(38940)] = 73;
		cancelList[TreeNodeList.DisposeToolbox(29753)] = 73;
		cancelList[TreeNodeList.DisposeToolbox(38947)] = 74;
		cancelList[TreeNodeList.DisposeToolbox(29756)] = 74;
		cancelList[TreeNodeList.DisposeToolbox(38954)] = 75;
		cancelList[TreeNodeList.DisposeToolbox(29759)] = 75;
		cancelList[TreeNodeList.DisposeToolbox(38961)] = 76;
		cancelList[TreeNodeList.DisposeToolbox(29762)] = 76;
		cancelList[TreeNodeList.DisposeToolbox(38968)] = 77;
		cancelList[TreeNodeList.DisposeToolbox(29765)] = 77;
		cancelList[TreeNodeList.DisposeToolbox(38975)] = 78;
		cancelList[TreeNodeList.DisposeToolbox(29768)] = 78;
		cancelList[TreeNodeList.DisposeToolbox(38982)] = 79;
		cancelList[TreeNodeList.DisposeToolbox(29771)] = 79;
		cancelList[TreeNodeList.DisposeToolbox(38989)] = 80;
		cancelList[TreeNodeList.DisposeToolbox(29774)] = 80;
		cancelList[TreeNodeList.DisposeToolbox(38998)] = 81;
		cancelList[TreeNodeList.DisposeToolbox(29777)] = 81;
		cancelList[TreeNodeList.DisposeToolbox(39005)] = 82;
		cancelList[TreeNodeList.DisposeToolbox(29780)] = 82;
		cancelList[TreeNodeList.DisposeToolbox(39014)] = 83;
		cancelList[TreeNodeList.DisposeToolbox(29783)] = 83;
		cancelList[TreeNodeList.DisposeToolbox(39021)] = 84;
		cancelList[TreeNodeList.DisposeToolbox(29786)] = 84;
		cancelList[TreeNodeList.DisposeToolbox(39028)] = 85;
		cancelList[TreeNodeList.DisposeToolbox(29789)] = 85;
		cancelList[TreeNodeList.DisposeToolbox(39035)] = 86;
		cancelList[TreeNodeList.DisposeToolbox(29792)] = 86;
		cancelList[TreeNodeList.DisposeToolbox(39042)] = 87;
		cancelList[TreeNodeList.DisposeToolbox(29795)] = 87;
		cancelList[TreeNodeList.DisposeToolbox(39049)] = 88;
		cancelList[TreeNodeList.DisposeToolbox(29798)] = 88;
		cancelList[TreeNodeList.DisposeToolbox(39056)] = 89;
		cancelList[TreeNodeList.DisposeToolbox(29801)] = 89;
		cancelList[TreeNodeList.DisposeToolbox(39063)] = 90;
		cancelList[TreeNodeList.DisposeToolbox(29804)] = 90;
		cancelList[TreeNodeList.DisposeToolbox(39070)] = 91;
		cancelList[TreeNodeList.DisposeToolbox(29807)] = 91;
		cancelList[TreeNodeList.DisposeToolbox(39077)] = 92;
		cancelList[TreeNodeList.DisposeToolbox(29826)] = 92;
		cancelList[TreeNodeList.DisposeToolbox(39084)] = 93;
		cancelList[TreeNodeList.DisposeToolbox(29833)] = 93;
		cancelList[TreeNodeList.DisposeToolbox(39091)] = 94;
		cancelList[TreeNodeList.DisposeToolbox(29854)] = 94;
		// First of several writes using argument 30225, and the only line for code 95. Later lines
		// write the same argument with 97, 109, 111, 112, 117 and finally 125. With
		// same-argument-same-string, the key ends at 125 and no key is left mapping to 95.
		cancelList[TreeNodeList.DisposeToolbox(30225)] = 95;
		// Code 96 is a normal pair again. Its second key comes from argument 36199, which lies
		// well outside the range the other second-of-pair arguments have used so far. That has no
		// effect on the map, because only the returned string matters as a key.
		cancelList[TreeNodeList.DisposeToolbox(39100)] = 96;
		cancelList[TreeNodeList.DisposeToolbox(36199)] = 96;
		cancelList[TreeNodeList.DisposeToolbox(39107)] = 97;
		// Second write with argument 30225. It replaces the 95 stored a few lines up with 97. Code
		// 97 still has its own key from 39107, so lookups for that string are unaffected by the
		// overwriting that follows.
		cancelList[TreeNodeList.DisposeToolbox(30225)] = 97;
		cancelList[TreeNodeList.DisposeToolbox(39114)] = 98;
		cancelList[TreeNodeList.DisposeToolbox(30238)] = 98;
		cancelList[TreeNodeList.DisposeToolbox(39121)] = 99;
		cancelList[TreeNodeList.DisposeToolbox(29946)] = 99;
		cancelList[TreeNodeList.DisposeToolbox(39128)] = 100;
		cancelList[TreeNodeList.DisposeToolbox(30267)] = 100;
		cancelList[TreeNodeList.DisposeToolbox(39135)] = 101;
		cancelList[TreeNodeList.DisposeToolbox(30348)] = 101;
		cancelList[TreeNodeList.DisposeToolbox(39142)] = 102;
		cancelList[TreeNodeList.DisposeToolbox(30145)] = 102;
		cancelList[TreeNodeList.DisposeToolbox(39151)] = 103;
		cancelList[TreeNodeList.DisposeToolbox(30158)] = 103;
		cancelList[TreeNodeList.DisposeToolbox(39158)] = 104;
		cancelList[TreeNodeList.DisposeToolbox(30435)] = 104;
		cancelList[TreeNodeList.DisposeToolbox(39167)] = 105;
		cancelList[TreeNodeList.DisposeToolbox(30365)] = 105;
		cancelList[TreeNodeList.DisposeToolbox(39174)] = 106;
		cancelList[TreeNodeList.DisposeToolbox(31459)] = 106;
		cancelList[TreeNodeList.DisposeToolbox(39181)] = 107;
		cancelList[TreeNodeList.DisposeToolbox(30066)] = 107;
		cancelList[TreeNodeList.DisposeToolbox(39188)] = 108;
		cancelList[TreeNodeList.DisposeToolbox(30667)] = 108;
		cancelList[TreeNodeList.DisposeToolbox(39195)] = 109;
		// Third write with argument 30225, moving that key from 97 to 109. The first line of the
		// pair, with argument 39195, keeps 109 reachable even after this key moves on.
		cancelList[TreeNodeList.DisposeToolbox(30225)] = 109;
		// Codes 110 through 127 each get a single line instead of a pair. Any of these whose line
		// reuses argument 30225 keeps no key of its own once a later line overwrites that key.
		cancelList[TreeNodeList.DisposeToolbox(31572)] = 110;
		// Argument 30225 again, now mapped to 111. The next line replaces it with 112 right away,
		// so as written no lookup returns 111.
		cancelList[TreeNodeList.DisposeToolbox(30225)] = 111;
		// Overwrites the 111 just stored with 112. The key keeps changing on later lines, so 112
		// is not its final value either.
		cancelList[TreeNodeList.DisposeToolbox(30225)] = 112;
		cancelList[TreeNodeList.DisposeToolbox(29710)] = 113;
		cancelList[TreeNodeList.DisposeToolbox(29209)] = 114;
		cancelList[TreeNodeList.DisposeToolbox(30014)] = 115;
		cancelList[TreeNodeList.DisposeToolbox(30292)] = 116;
		// Argument 30225 again, written with 117, between single-key lines for 116 and 118. This
		// value is also replaced further down.
		cancelList[TreeNodeList.DisposeToolbox(30225)] = 117;
		cancelList[TreeNodeList.DisposeToolbox(30132)] = 118;
		cancelList[TreeNodeList.DisposeToolbox(30600)] = 119;
		cancelList[TreeNodeList.DisposeToolbox(30456)] = 120;
		cancelList[TreeNodeList.DisposeToolbox(30820)] = 121;
		cancelList[TreeNodeList.DisposeToolbox(31924)] = 122;
		cancelList[TreeNodeList.DisposeToolbox(30093)] = 123;
		cancelList[TreeNodeList.DisposeToolbox(30745)] = 124;
		// Last write with argument 30225, so after the method runs, looking up its string returns
		// 125. Moving any of the earlier 30225 lines below this one would change which code that
		// key ends with.
		cancelList[TreeNodeList.DisposeToolbox(30225)] = 125;
		cancelList[TreeNodeList.DisposeToolbox(32037)] = 126;
		// Code 127 is the last of the single-key run.
		cancelList[TreeNodeList.DisposeToolbox(31553)] = 127;
		// Pairs resume here at 129. No line in this method writes 128, so a reader of cancelList
		// never gets 128 from any key. A caller that treats codes as a dense range up to 222 has
		// to allow for that gap.
		cancelList[TreeNodeList.DisposeToolbox(39202)] = 129;
		cancelList[TreeNodeList.DisposeToolbox(29875)] = 129;
		cancelList[TreeNodeList.DisposeToolbox(39211)] = 130;
		cancelList[TreeNodeList.DisposeToolbox(29896)] = 130;
		cancelList[TreeNodeList.DisposeToolbox(39220)] = 131;
		cancelList[TreeNodeList.DisposeToolbox(29905)] = 131;
		cancelList[TreeNodeList.DisposeToolbox(39229)] = 132;
		cancelList[TreeNodeList.DisposeToolbox(29974)] = 132;
		cancelList[TreeNodeList.DisposeToolbox(39238)] = 133;
		cancelList[TreeNodeList.DisposeToolbox(29939)] = 133;
		cancelList[TreeNodeList.DisposeToolbox(39247)] = 134;
		cancelList[TreeNodeList.DisposeToolbox(30925)] = 134;
		cancelList[TreeNodeList.DisposeToolbox(39256)] = 135;
		cancelList[TreeNodeList.DisposeToolbox(29959)] = 135;
		cancelList[TreeNodeList.DisposeToolbox(39265)] = 136;
		cancelList[TreeNodeList.DisposeToolbox(30510)] = 136;
		cancelList[TreeNodeList.DisposeToolbox(39274)] = 137;
		cancelList[TreeNodeList.DisposeToolbox(31101)] = 137;
		cancelList[TreeNodeList.DisposeToolbox(39283)] = 138;
		cancelList[TreeNodeList.DisposeToolbox(30618)] = 138;
		cancelList[TreeNodeList.DisposeToolbox(39292)] = 139;
		cancelList[TreeNodeList.DisposeToolbox(30039)] = 139;
		cancelList[TreeNodeList.DisposeToolbox(39301)] = 140;
		cancelList[TreeNodeList.DisposeToolbox(30794)] = 140;
		cancelList[TreeNodeList.DisposeToolbox(39310)] = 141;
		// Argument 29307 was already written near the top with 13. This later write stores 141
		// under the same key, so the final map gives 141 for it. Code 141 also stays reachable
		// through the string from 39319.
		cancelList[TreeNodeList.DisposeToolbox(29307)] = 141;
		cancelList[TreeNodeList.DisposeToolbox(39319)] = 142;
		cancelList[TreeNodeList.DisposeToolbox(31018)] = 142;
		cancelList[TreeNodeList.DisposeToolbox(39328)] = 143;
		cancelList[TreeNodeList.DisposeToolbox(30467)] = 143;
		cancelList[TreeNodeList.DisposeToolbox(39337)] = 144;
		cancelList[TreeNodeList.DisposeToolbox(30944)] = 144;
		cancelList[TreeNodeList.DisposeToolbox(39346)] = 145;
		cancelList[TreeNodeList.DisposeToolbox(30861)] = 145;
		cancelList[TreeNodeList.DisposeToolbox(39355)] = 146;
		cancelList[TreeNodeList.DisposeToolbox(30995)] = 146;
		cancelList[TreeNodeList.DisposeToolbox(39364)] = 147;
		cancelList[TreeNodeList.DisposeToolbox(31074)] = 147;
		cancelList[TreeNodeList.DisposeToolbox(39373)] = 148;
		cancelList[TreeNodeList.DisposeToolbox(30424)] = 148;
		cancelList[TreeNodeList.DisposeToolbox(39382)] = 149;
		cancelList[TreeNodeList.DisposeToolbox(30815)] = 149;
		cancelList[TreeNodeList.DisposeToolbox(39391)] = 150;
		cancelList[TreeNodeList.DisposeToolbox(30206)] = 150;
		cancelList[TreeNodeList.DisposeToolbox(39400)] = 151;
		cancelList[TreeNodeList.DisposeToolbox(30177)] = 151;
		cancelList[TreeNodeList.DisposeToolbox(39409)] = 152;
		cancelList[TreeNodeList.DisposeToolbox(30536)] = 152;
		cancelList[TreeNodeList.DisposeToolbox(39418)] = 153;
		cancelList[TreeNodeList.DisposeToolbox(30771)] = 153;
		cancelList[TreeNodeList.DisposeToolbox(39427)] = 154;
		cancelList[TreeNodeList.DisposeToolbox(30672)] = 154;
		cancelList[TreeNodeList.DisposeToolbox(39436)] = 155;
		cancelList[TreeNodeList.DisposeToolbox(30319)] = 155;
		cancelList[TreeNodeList.DisposeToolbox(39445)] = 156;
		cancelList[TreeNodeList.DisposeToolbox(30891)] = 156;
		cancelList[TreeNodeList.DisposeToolbox(39454)] = 157;
		cancelList[TreeNodeList.DisposeToolbox(30846)] = 157;
		cancelList[TreeNodeList.DisposeToolbox(39463)] = 158;
		cancelList[TreeNodeList.DisposeToolbox(30968)] = 158;
		cancelList[TreeNodeList.DisposeToolbox(39472)] = 159;
		cancelList[TreeNodeList.DisposeToolbox(30388)] = 159;
		cancelList[TreeNodeList.DisposeToolbox(39481)] = 160;
		cancelList[TreeNodeList.DisposeToolbox(31175)] = 160;
		cancelList[TreeNodeList.DisposeToolbox(39499)] = 161;
		cancelList[TreeNodeList.DisposeToolbox(31133)] = 161;
		cancelList[TreeNodeList.DisposeToolbox(39508)] = 162;
		cancelList[TreeNodeList.DisposeToolbox(31199)] = 162;
		cancelList[TreeNodeList.DisposeToolbox(39517)] = 163;
		cancelList[TreeNodeList.DisposeToolbox(31156)] = 163;
		cancelList[TreeNodeList.DisposeToolbox(39526)] = 164;
		cancelList[TreeNodeList.DisposeToolbox(31188)] = 164;
		cancelList[TreeNodeList.DisposeToolbox(39535)] = 165;
		cancelList[TreeNodeList.DisposeToolbox(30613)] = 165;
		cancelList[TreeNodeList.DisposeToolbox(39544)] = 166;
		cancelList[TreeNodeList.DisposeToolbox(31212)] = 166;
		cancelList[TreeNodeList.DisposeToolbox(39553)] = 167;
		cancelList[TreeNodeList.DisposeToolbox(31284)] = 167;
		cancelList[TreeNodeList.DisposeToolbox(39562)] = 168;
		cancelList[TreeNodeList.DisposeToolbox(31229)] = 168;
		cancelList[TreeNodeList.DisposeToolbox(39571)] = 169;
		cancelList[TreeNodeList.DisposeToolbox(31242)] = 169;
		cancelList[TreeNodeList.DisposeToolbox(39580)] = 170;
		cancelList[TreeNodeList.DisposeToolbox(31265)] = 170;
		cancelList[TreeNodeList.DisposeToolbox(39589)] = 171;
		cancelList[TreeNodeList.DisposeToolbox(31352)] = 171;
		cancelList[TreeNodeList.DisposeToolbox(39598)] = 172;
		cancelList[TreeNodeList.DisposeToolbox(31297)] = 172;
		cancelList[TreeNodeList.DisposeToolbox(39607)] = 173;
		cancelList[TreeNodeList.DisposeToolbox(31310)] = 173;
		cancelList[TreeNodeList.DisposeToolbox(39616)] = 174;
		cancelList[TreeNodeList.DisposeToolbox(31333)] = 174;
		cancelList[TreeNodeList.DisposeToolbox(39625)] = 175;
		cancelList[TreeNodeList.DisposeToolbox(30839)] = 175;
		cancelList[TreeNodeList.DisposeToolbox(39634)] = 176;
		cancelList[TreeNodeList.DisposeToolbox(31365)] = 176;
		cancelList[TreeNodeList.DisposeToolbox(39643)] = 177;
		cancelList[TreeNodeList.DisposeToolbox(31433)] = 177;
		cancelList[TreeNodeList.DisposeToolbox(39652)] = 178;
		cancelList[TreeNodeList.DisposeToolbox(31378)] = 178;
		cancelList[TreeNodeList.DisposeToolbox(39661)] = 179;
		cancelList[TreeNodeList.DisposeToolbox(31391)] = 179;
		cancelList[TreeNodeList.DisposeToolbox(39670)] = 180;
		cancelList[TreeNodeList.DisposeToolbox(31446)] = 180;
		cancelList[TreeNodeList.DisposeToolbox(39679)] = 181;
		cancelList[TreeNodeList.DisposeToolbox(31414)] = 181;
		cancelList[TreeNodeList.DisposeToolbox(39688)] = 182;
		cancelList[TreeNodeList.DisposeToolbox(31057)] = 182;
		cancelList[TreeNodeList.DisposeToolbox(39697)] = 183;
		cancelList[TreeNodeList.DisposeToolbox(30654)] = 183;
		cancelList[TreeNodeList.DisposeToolbox(39706)] = 184;
		cancelList[TreeNodeList.DisposeToolbox(31527)] = 184;
		cancelList[TreeNodeList.DisposeToolbox(39715)] = 185;
		cancelList[TreeNodeList.DisposeToolbox(31472)] = 185;
		cancelList[TreeNodeList.DisposeToolbox(39724)] = 186;
		cancelList[TreeNodeList.DisposeToolbox(31485)] = 186;
		cancelList[TreeNodeList.DisposeToolbox(39733)] = 187;
		cancelList[TreeNodeList.DisposeToolbox(31508)] = 187;
		cancelList[TreeNodeList.DisposeToolbox(39742)] = 188;
		cancelList[TreeNodeList.DisposeToolbox(31540)] = 188;
		cancelList[TreeNodeList.DisposeToolbox(39751)] = 189;
		cancelList[TreeNodeList.DisposeToolbox(30880)] = 189;
		cancelList[TreeNodeList.DisposeToolbox(39760)] = 190;
		cancelList[TreeNodeList.DisposeToolbox(30750)] = 190;
		cancelList[TreeNodeList.DisposeToolbox(39769)] = 191;
		cancelList[TreeNodeList.DisposeToolbox(31640)] = 191;
		cancelList[TreeNodeList.DisposeToolbox(39778)] = 192;
		cancelList[TreeNodeList.DisposeToolbox(31585)] = 192;
		cancelList[TreeNodeList.DisposeToolbox(39787)] = 193;
		cancelList[TreeNodeList.DisposeToolbox(31598)] = 193;
		cancelList[TreeNodeList.DisposeToolbox(39796)] = 194;
		cancelList[TreeNodeList.DisposeToolbox(31664)] = 194;
		cancelList[TreeNodeList.DisposeToolbox(39805)] = 195;
		cancelList[TreeNodeList.DisposeToolbox(31621)] = 195;
		cancelList[TreeNodeList.DisposeToolbox(39814)] = 196;
		cancelList[TreeNodeList.DisposeToolbox(31653)] = 196;
		cancelList[TreeNodeList.DisposeToolbox(39823)] = 197;
		cancelList[TreeNodeList.DisposeToolbox(30697)] = 197;
		cancelList[TreeNodeList.DisposeToolbox(39832)] = 198;
		cancelList[TreeNodeList.DisposeToolbox(31677)] = 198;
		cancelList[TreeNodeList.DisposeToolbox(39841)] = 199;
		cancelList[TreeNodeList.DisposeToolbox(31749)] = 199;
		cancelList[TreeNodeList.DisposeToolbox(39850)] = 200;
		cancelList[TreeNodeList.DisposeToolbox(31694)] = 200;
		cancelList[TreeNodeList.DisposeToolbox(39859)] = 201;
		cancelList[TreeNodeList.DisposeToolbox(31707)] = 201;
		cancelList[TreeNodeList.DisposeToolbox(39868)] = 202;
		cancelList[TreeNodeList.DisposeToolbox(31730)] = 202;
		cancelList[TreeNodeList.DisposeToolbox(39877)] = 203;
		cancelList[TreeNodeList.DisposeToolbox(31817)] = 203;
		cancelList[TreeNodeList.DisposeToolbox(39886)] = 204;
		cancelList[TreeNodeList.DisposeToolbox(31762)] = 204;
		cancelList[TreeNodeList.DisposeToolbox(39895)] = 205;
		cancelList[TreeNodeList.DisposeToolbox(31775)] = 205;
		cancelList[TreeNodeList.DisposeToolbox(39904)] = 206;
		cancelList[TreeNodeList.DisposeToolbox(31798)] = 206;
		// Code 207 gets a single key, from argument 31050, instead of the usual pair. The pairs
		// continue on the next line with 208.
		cancelList[TreeNodeList.DisposeToolbox(31050)] = 207;
		// From 208 onward the pair layout continues, with the first argument of each pair still
		// rising by a fixed step of 9 from pair to pair.
		cancelList[TreeNodeList.DisposeToolbox(39913)] = 208;
		cancelList[TreeNodeList.DisposeToolbox(31830)] = 208;
		cancelList[TreeNodeList.DisposeToolbox(39922)] = 209;
		cancelList[TreeNodeList.DisposeToolbox(31898)] = 209;
		cancelList[TreeNodeList.DisposeToolbox(39931)] = 210;
		cancelList[TreeNodeList.DisposeToolbox(31843)] = 210;
		cancelList[TreeNodeList.DisposeToolbox(39940)] = 211;
		cancelList[TreeNodeList.DisposeToolbox(31856)] = 211;
		cancelList[TreeNodeList.DisposeToolbox(39949)] = 212;
		cancelList[TreeNodeList.DisposeToolbox(31911)] = 212;
		cancelList[TreeNodeList.DisposeToolbox(39958)] = 213;
		cancelList[TreeNodeList.DisposeToolbox(31879)] = 213;
		cancelList[TreeNodeList.DisposeToolbox(39967)] = 214;
		cancelList[TreeNodeList.DisposeToolbox(30912)] = 214;
		cancelList[TreeNodeList.DisposeToolbox(39976)] = 215;
		cancelList[TreeNodeList.DisposeToolbox(30732)] = 215;
		cancelList[TreeNodeList.DisposeToolbox(39985)] = 216;
		cancelList[TreeNodeList.DisposeToolbox(31992)] = 216;
		cancelList[TreeNodeList.DisposeToolbox(39994)] = 217;
		cancelList[TreeNodeList.DisposeToolbox(31937)] = 217;
		cancelList[TreeNodeList.DisposeToolbox(40003)] = 218;
		cancelList[TreeNodeList.DisposeToolbox(31950)] = 218;
		cancelList[TreeNodeList.DisposeToolbox(40012)] = 219;
		cancelList[TreeNodeList.DisposeToolbox(31973)] = 219;
		cancelList[TreeNodeList.DisposeToolbox(40021)] = 220;
		cancelList[TreeNodeList.DisposeToolbox(32005)] = 220;
		cancelList[TreeNodeList.DisposeToolbox(40030)] = 221;
		cancelList[TreeNodeList.DisposeToolbox(30957)] = 221;
		// Code 222 is the largest value in the map and has a single key. This is the last write,
		// so the map is complete only after this line runs. If any DisposeToolbox call above
		// throws, the method stops partway, and cancelList keeps a partly filled dictionary.
		cancelList[TreeNodeList.DisposeToolbox(32018)] = 222;
	}
}

}
