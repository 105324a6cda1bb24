/*
 * Builds a lookup table that turns strings returned by BitmapSerializer.ProcessBookmark into small
 * integer codes. AttachView creates a new Dictionary<string, int>, stores it in the static
 * uriDisposed field, then fills it with a long run of indexer writes: each passes a numeric
 * argument to ProcessBookmark and files the resulting string under a code. Most codes are written
 * twice in a row, once from an argument above 38000 and once from an argument below it, so two
 * different keys resolve to the same integer. Every write goes through the indexer rather than
 * Add, so a repeated key takes the later code and the last write in source order decides what
 * lookups return.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Mono
{
	internal partial class BitmapSet : Selection
	{
		/// <summary>
		/// Rebuilds the whole table on every call. It takes no input and returns nothing, and its
		/// only effect is to replace uriDisposed with a newly filled dictionary; nothing from any
		/// earlier map is carried over. Running it twice leaves the same contents as running it
		/// once, provided ProcessBookmark gives the same string for the same argument. Lookups into
		/// uriDisposed depend on this method having run first, since this is where the entries are
		/// created.
		/// </summary>
		private static void AttachView()
		{
			// The field points at the new, still empty dictionary before any entry is added. Code
			// that reads uriDisposed while this method runs therefore sees only the entries
			// written so far. With no comparer passed, string keys match by exact, case-sensitive
			// ordinal comparison, so two strings that differ only in case are separate keys.
			uriDisposed = new Dictionary<string, int>();
			// Code 0 gets a single key, unlike most codes below, which get two. Once the method
			// returns, looking up the string from ProcessBookmark(29100) yields 0. A string that
			// none of these calls produced is simply absent: the dictionary indexer would throw
			// KeyNotFoundException for it, and TryGetValue would return false.
			uriDisposed[BitmapSerializer.ProcessBookmark(29100)] = 0;
			// From here on, codes usually come in pairs, with the key from the higher argument
			// written first and the key from the lower argument second, both with the same value.
			// Example: the strings from ProcessBookmark(38444) and ProcessBookmark(29111) both map
			// to 1, so a lookup with either string returns the same integer. The dictionary hashes
			// the strings, so the order of entries has no effect on lookups.
			uriDisposed[BitmapSerializer.ProcessBookmark(38444)] = 1;
			uriDisposed[BitmapSerializer.ProcessBookmark(29111)] = 1;
			uriDisposed[BitmapSerializer.ProcessBookmark(38449)] = 2;
			uriDisposed[BitmapSerializer.ProcessBookmark(29124)] = 2;
			uriDisposed[BitmapSerializer.ProcessBookmark(38454)] = 3;
			uriDisposed[BitmapSerializer.ProcessBookmark(29141)] = 3;
			uriDisposed[BitmapSerializer.ProcessBookmark(38463)] = 4;
			uriDisposed[BitmapSerializer.ProcessBookmark(29162)] = 4;
			uriDisposed[BitmapSerializer.ProcessBookmark(38468)] = 5;
			uriDisposed[BitmapSerializer.ProcessBookmark(29175)] = 5;
			uriDisposed[BitmapSerializer.ProcessBookmark(38473)] = 6;
			uriDisposed[BitmapSerializer.ProcessBookmark(29190)] = 6;
			uriDisposed[BitmapSerializer.ProcessBookmark(38478)] = 7;
			// The lower arguments mostly rise with the code, but not strictly. Here 29991 is used
			// for code 7, and further down 30413 is used for code 64. Because keys are found by
			// their string value, an out-of-order argument changes nothing except which string
			// carries which code.
			uriDisposed[BitmapSerializer.ProcessBookmark(29991)] = 7;
			uriDisposed[BitmapSerializer.ProcessBookmark(38487)] = 8;
			uriDisposed[BitmapSerializer.ProcessBookmark(29230)] = 8;
			uriDisposed[BitmapSerializer.ProcessBookmark(38496)] = 9;
			uriDisposed[BitmapSerializer.ProcessBookmark(29249)] = 9;
			uriDisposed[BitmapSerializer.ProcessBookmark(38505)] = 10;
			uriDisposed[BitmapSerializer.ProcessBookmark(29270)] = 10;
			uriDisposed[BitmapSerializer.ProcessBookmark(38512)] = 11;
			uriDisposed[BitmapSerializer.ProcessBookmark(29287)] = 11;
			uriDisposed[BitmapSerializer.ProcessBookmark(38519)] = 12;
			uriDisposed[BitmapSerializer.ProcessBookmark(29296)] = 12;
			uriDisposed[BitmapSerializer.ProcessBookmark(38526)] = 13;
			// The lower argument written here for code 13 is written again much further down, with
			// code 141. If both calls give the same string, the later write replaces this one, and
			// the key from 38526 is the only one left holding 13.
			uriDisposed[BitmapSerializer.ProcessBookmark(29307)] = 13;
			uriDisposed[BitmapSerializer.ProcessBookmark(38533)] = 14;
			uriDisposed[BitmapSerializer.ProcessBookmark(29320)] = 14;
			uriDisposed[BitmapSerializer.ProcessBookmark(38540)] = 15;
			uriDisposed[BitmapSerializer.ProcessBookmark(29333)] = 15;
			uriDisposed[BitmapSerializer.ProcessBookmark(38547)] = 16;
			uriDisposed[BitmapSerializer.ProcessBookmark(29344)] = 16;
			uriDisposed[BitmapSerializer.ProcessBookmark(38556)] = 17;
			uriDisposed[BitmapSerializer.ProcessBookmark(29353)] = 17;
			uriDisposed[BitmapSerializer.ProcessBookmark(38563)] = 18;
			uriDisposed[BitmapSerializer.ProcessBookmark(29360)] = 18;
			uriDisposed[BitmapSerializer.ProcessBookmark(38570)] = 19;
			uriDisposed[BitmapSerializer.ProcessBookmark(29367)] = 19;
			uriDisposed[BitmapSerializer.ProcessBookmark(38577)] = 20;
			uriDisposed[BitmapSerializer.ProcessBookmark(29378)] = 20;
			uriDisposed[BitmapSerializer.ProcessBookmark(38584)] = 21;
			uriDisposed[BitmapSerializer.ProcessBookmark(29387)] = 21;
			uriDisposed[BitmapSerializer.ProcessBookmark(38591)] = 22;
			uriDisposed[BitmapSerializer.ProcessBookmark(29396)] = 22;
			uriDisposed[BitmapSerializer.ProcessBookmark(38598)] = 23;
			uriDisposed[BitmapSerializer.ProcessBookmark(29403)] = 23;
			uriDisposed[BitmapSerializer.ProcessBookmark(38605)] = 24;
			uriDisposed[BitmapSerializer.ProcessBookmark(29414)] = 24;
			uriDisposed[BitmapSerializer.ProcessBookmark(38612)] = 25;
			uriDisposed[BitmapSerializer.ProcessBookmark(29425)] = 25;
			uriDisposed[BitmapSerializer.ProcessBookmark(38619)] = 26;
			uriDisposed[BitmapSerializer.ProcessBookmark(29434)] = 26;
			uriDisposed[BitmapSerializer.ProcessBookmark(38626)] = 27;
			uriDisposed[BitmapSerializer.ProcessBookmark(29445)] = 27;
			uriDisposed[BitmapSerializer.ProcessBookmark(38633)] = 28;
			uriDisposed[BitmapSerializer.ProcessBookmark(29464)] = 28;
			uriDisposed[BitmapSerializer.ProcessBookmark(38640)] = 29;
			uriDisposed[BitmapSerializer.ProcessBookmark(29473)] = 29;
			uriDisposed[BitmapSerializer.ProcessBookmark(38645)] = 30;
			uriDisposed[BitmapSerializer.ProcessBookmark(29484)] = 30;
			uriDisposed[BitmapSerializer.ProcessBookmark(38650)] = 31;
			uriDisposed[BitmapSerializer.ProcessBookmark(29499)] = 31;
			uriDisposed[BitmapSerializer.ProcessBookmark(38655)] = 32;
			uriDisposed[BitmapSerializer.ProcessBookmark(29516)] = 32;
			uriDisposed[BitmapSerializer.ProcessBookmark(38660)] = 33;
			// Up to code 59, the lower arguments step by exactly 3 per code (29521 for 33 through
			// 29599 for 59). Over the same stretch the higher arguments step by 7 (38660 through
			// 38842). These steps are only arithmetic in the arguments; the value on the
			// right-hand side is what sets each entry's code.
			uriDisposed[BitmapSerializer.ProcessBookmark(29521)] = 33;
			uriDisposed[BitmapSerializer.ProcessBookmark(38667)] = 34;
			uriDisposed[BitmapSerializer.ProcessBookmark(29524)] = 34;
			uriDisposed[BitmapSerializer.ProcessBookmark(38674)] = 35;
			uriDisposed[BitmapSerializer.ProcessBookmark(29527)] = 35;
			uriDisposed[BitmapSerializer.ProcessBookmark(38681)] = 36;
			uriDisposed[BitmapSerializer.ProcessBookmark(29530)] = 36;
			uriDisposed[BitmapSerializer.ProcessBookmark(38688)] = 37;
			uriDisposed[BitmapSerializer.ProcessBookmark(29533)] = 37;
			uriDisposed[BitmapSerializer.ProcessBookmark(38695)] = 38;
			uriDisposed[BitmapSerializer.ProcessBookmark(29536)] = 38;
			uriDisposed[BitmapSerializer.ProcessBookmark(38702)] = 39;
			uriDisposed[BitmapSerializer.ProcessBookmark(29539)] = 39;
			uriDisposed[BitmapSerializer.ProcessBookmark(38709)] = 40;
			uriDisposed[BitmapSerializer.ProcessBookmark(29542)] = 40;
			uriDisposed[BitmapSerializer.ProcessBookmark(38716)] = 41;
			uriDisposed[BitmapSerializer.ProcessBookmark(29545)] = 41;
			uriDisposed[BitmapSerializer.ProcessBookmark(38723)] = 42;
			uriDisposed[BitmapSerializer.ProcessBookmark(29548)] = 42;
			uriDisposed[BitmapSerializer.ProcessBookmark(38730)] = 43;
			uriDisposed[BitmapSerializer.ProcessBookmark(29551)] = 43;
			uriDisposed[BitmapSerializer.ProcessBookmark(38737)] = 44;
			uriDisposed[BitmapSerializer.ProcessBookmark(29554)] = 44;
			uriDisposed[BitmapSerializer.ProcessBookmark(38744)] = 45;
			uriDisposed[BitmapSerializer.ProcessBookmark(29557)] = 45;
			uriDisposed[BitmapSerializer.ProcessBookmark(38751)] = 46;
			uriDisposed[BitmapSerializer.ProcessBookmark(29560)] = 46;
			uriDisposed[BitmapSerializer.ProcessBookmark(38758)] = 47;
			uriDisposed[BitmapSerializer.ProcessBookmark(29563)] = 47;
			uriDisposed[BitmapSerializer.ProcessBookmark(38765)] = 48;
			uriDisposed[BitmapSerializer.ProcessBookmark(29566)] = 48;
			uriDisposed[BitmapSerializer.ProcessBookmark(38772)] = 49;
			uriDisposed[BitmapSerializer.ProcessBookmark(29569)] = 49;
			uriDisposed[BitmapSerializer.ProcessBookmark(38779)] = 50;
			uriDisposed[BitmapSerializer.ProcessBookmark(29572)] = 50;
			uriDisposed[BitmapSerializer.ProcessBookmark(38786)] = 51;
			uriDisposed[BitmapSerializer.ProcessBookmark(29575)] = 51;
			uriDisposed[BitmapSerializer.ProcessBookmark(38793)] = 52;
			uriDisposed[BitmapSerializer.ProcessBookmark(29578)] = 52;
			uriDisposed[BitmapSerializer.ProcessBookmark(38800)] = 53;
			uriDisposed[BitmapSerializer.ProcessBookmark(29581)] = 53;
			uriDisposed[BitmapSerializer.ProcessBookmark(38807)] = 54;
			uriDisposed[BitmapSerializer.ProcessBookmark(29584)] = 54;
			uriDisposed[BitmapSerializer.ProcessBookmark(38814)] = 55;
			uriDisposed[BitmapSerializer.ProcessBookmark(29587)] = 55;
			uriDisposed[BitmapSerializer.ProcessBookmark(38821)] = 56;
			uriDisposed[BitmapSerializer.ProcessBookmark(29590)] = 56;
			uriDisposed[BitmapSerializer.ProcessBookmark(38828)] = 57;
			uriDisposed[BitmapSerializer.ProcessBookmark(29593)] = 57;
			uriDisposed[BitmapSerializer.ProcessBookmark(38835)] = 58;
			uriDisposed[BitmapSerializer.ProcessBookmark(29596)] = 58;
			uriDisposed[BitmapSerializer.ProcessBookmark(38842)] = 59;
			uriDisposed[BitmapSerializer.ProcessBookmark(29599)] = 59;
			uriDisposed[BitmapSerializer.ProcessBookmark(38849)] = 60;
			// At code 60 the lower arguments stop stepping by 3. They pick up a step of 3 again
			// from code 65 (29729) through code 91 (29807), while the higher side keeps stepping
			// mostly by 7, with a few steps of 9.
			uriDisposed[BitmapSerializer.ProcessBookmark(29622)] = 60;
			uriDisposed[BitmapSerializer.ProcessBookmark(38856)] = 61;
			uriDisposed[BitmapSerializer.ProcessBookmark(29641)] = 61;
			uriDisposed[BitmapSerializer.ProcessBookmark(38863)] = 62;
			uriDisposed[BitmapSerializer.ProcessBookmark(29666)] = 62;
			uriDisposed[BitmapSerializer.ProcessBookmark(38870)] = 63;
			uriDisposed[BitmapSerializer.ProcessBookmark(29689)] = 63;
			uriDisposed[BitmapSerializer.ProcessBookmark(38877)] = 64;
			uriDisposed[BitmapSerializer.ProcessBookmark(30413)] = 64;
			uriDisposed[BitmapSerializer.ProcessBookmark(38884)] = 65;
			uriDisposed[BitmapSerializer.ProcessBookmark(29729)] = 65;
			uriDisposed[BitmapSerializer.ProcessBookmark(38891)] = 66;
			uriDisposed[BitmapSerializer.ProcessBookmark(29732)] = 66;
			uriDisposed[BitmapSerializer.ProcessBookmark(38898)] = 67;
			uriDisposed[BitmapSerializer.ProcessBookmark(29735)] = 67;
			uriDisposed[BitmapSerializer.ProcessBookmark(38905)] = 68;
			uriDisposed[BitmapSerializer.ProcessBookmark(29738)] = 68;
			uriDisposed[BitmapSerializer.ProcessBookmark(38912)] = 69;
			uriDisposed[BitmapSerializer.ProcessBookmark(29741)] = 69;
			uriDisposed[BitmapSerializer.ProcessBookmark(38919)] = 70;
			uriDisposed[BitmapSerializer.ProcessBookmark(29744)] = 70;
			uriDisposed[BitmapSerializer.ProcessBookmark(38926)] = 71;
			uriDisposed[BitmapSerializer.ProcessBookmark(29747)] = 71;
			uriDisposed[BitmapSerializer.ProcessBookmark(38933)] = 72;
			uriDisposed[BitmapSerializer.ProcessBookmark(29750)] = 72;
			uriDisposed[BitmapSerializer.ProcessBookmark(38940)] = 73;
			uriDisposed[BitmapSerializer.ProcessBookmark(29753)] = 73;
			uriDisposed[BitmapSerializer.ProcessBookmark(38947)] = 74;
			uriDisposed[BitmapSerializer.ProcessBookmark(29756)] = 74;
			uriDisposed[BitmapSerializer.ProcessBookmark(38954)] = 75;
			uriDisposed[BitmapSerializer.ProcessBookmark(29759)] = 75;
			uriDisposed[BitmapSerializer.ProcessBookmark(38961)] = 76;
			uriDisposed[BitmapSerializer.ProcessBookmark(29762)] = 76;
			uriDisposed[BitmapSerializer.ProcessBookmark(38968)] = 77;
			uriDisposed[BitmapSerializer.ProcessBookmark(29765)] = 77;
			uriDisposed[BitmapSerializer.ProcessBookmark(38975)] = 78;
			uriDisposed[BitmapSerializer.ProcessBookmark(29768)] = 78;
			uriDisposed[BitmapSerializer.ProcessBookmark(38982)] = 79;
			uriDisposed[BitmapSerializer.ProcessBookmark(29771)] = 79;
			uriDisposed[BitmapSerializer.ProcessBookmark(38989)] = 80;
			uriDisposed[BitmapSerializer.ProcessBookmark(29774)] = 80;
			uriDisposed[BitmapSerializer.ProcessBookmark(38998)] = 81;
			uriDisposed[BitmapSerializer.ProcessBookmark(29777)] = 81;
			uriDisposed[BitmapSerializer.ProcessBookmark(39005)] = 82;
			uriDisposed[BitmapSerializer.ProcessBookmark(29780)] = 82;
			uriDisposed[BitmapSerializer.ProcessBookmark(39014)] = 83;
			uriDisposed[BitmapSerializer.ProcessBookmark(29783)] = 83;
			uriDisposed[BitmapSerializer.ProcessBookmark(39021)] = 84;
			uriDisposed[BitmapSerializer.ProcessBookmark(29786)] = 84;
			uriDisposed[BitmapSerializer.ProcessBookmark(39028)] = 85;
			uriDisposed[BitmapSerializer.ProcessBookmark(29789)] = 85;
			uriDisposed[BitmapSerializer.ProcessBookmark(39035)] = 86;
			uriDisposed[BitmapSerializer.ProcessBookmark(29792)] = 86;
			uriDisposed[BitmapSerializer.ProcessBookmark(39042)] = 87;
			uriDisposed[BitmapSerializer.ProcessBookmark(29795)] = 87;
			uriDisposed[BitmapSerializer.ProcessBookmark(39049)] = 88;
			uriDisposed[BitmapSerializer.ProcessBookmark(29798)] = 88;
			uriDisposed[BitmapSerializer.ProcessBookmark(39056)] = 89;
			uriDisposed[BitmapSerializer.ProcessBookmark(29801)] = 89;
			uriDisposed[BitmapSerializer.ProcessBookmark(39063)] = 90;
			uriDisposed[BitmapSerializer.ProcessBookmark(29804)] = 90;
			uriDisposed[BitmapSerializer.ProcessBookmark(39070)] = 91;
			uriDisposed[BitmapSerializer.ProcessBookmark(29807)] = 91;
			uriDisposed[BitmapSerializer.ProcessBookmark(39077)] = 92;
			uriDisposed[BitmapSerializer.ProcessBookmark(29826)] = 92;
			uriDisposed[BitmapSerializer.ProcessBookmark(39084)] = 93;
			uriDisposed[BitmapSerializer.ProcessBookmark(29833)] = 93;
			uriDisposed[BitmapSerializer.ProcessBookmark(39091)] = 94;
			uriDisposed[BitmapSerializer.ProcessBookmark(29854)] = 94;
			// Code 95 is written from the single argument 30225, and that argument is reused
			// several times below. Each indexer write replaces the previous value, so tracing that
			// key gives 95 here, then 97, 109, 111, 112, 117 and finally 125. After the method
			// returns, looking up the string from ProcessBookmark(30225) yields 125, provided the
			// call gives the same string each time.
			uriDisposed[BitmapSerializer.ProcessBookmark(30225)] = 95;
			uriDisposed[BitmapSerializer.ProcessBookmark(39100)] = 96;
			// 36199 is the only lower-side argument above 32037. It still pairs with 39100 for
			// code 96, exactly like the other pairs.
			uriDisposed[BitmapSerializer.ProcessBookmark(36199)] = 96;
			uriDisposed[BitmapSerializer.ProcessBookmark(39107)] = 97;
			uriDisposed[BitmapSerializer.ProcessBookmark(30225)] = 97;
			uriDisposed[BitmapSerializer.ProcessBookmark(39114)] = 98;
			uriDisposed[BitmapSerializer.ProcessBookmark(30238)] = 98;
			uriDisposed[BitmapSerializer.ProcessBookmark(39121)] = 99;
			uriDisposed[BitmapSerializer.ProcessBookmark(29946)] = 99;
			
			// Codes 100 to 109 keep the paired layout; the blank line above only groups entries.
			// The 30225 argument shows up again at code 109 and overwrites whatever that key held
			// before, as traced for code 95.
			uriDisposed[BitmapSerializer.ProcessBookmark(39128)] = 100;
			uriDisposed[BitmapSerializer.ProcessBookmark(30267)] = 100;
			uriDisposed[BitmapSerializer.ProcessBookmark(39135)] = 101;
			uriDisposed[BitmapSerializer.ProcessBookmark(30348)] = 101;
			uriDisposed[BitmapSerializer.ProcessBookmark(39142)] = 102;
			uriDisposed[BitmapSerializer.ProcessBookmark(30145)] = 102;
			uriDisposed[BitmapSerializer.ProcessBookmark(39151)] = 103;
			uriDisposed[BitmapSerializer.ProcessBookmark(30158)] = 103;
			uriDisposed[BitmapSerializer.ProcessBookmark(39158)] = 104;
			uriDisposed[BitmapSerializer.ProcessBookmark(30435)] = 104;
			uriDisposed[BitmapSerializer.ProcessBookmark(39167)] = 105;
			uriDisposed[BitmapSerializer.ProcessBookmark(30365)] = 105;
			uriDisposed[BitmapSerializer.ProcessBookmark(39174)] = 106;
			uriDisposed[BitmapSerializer.ProcessBookmark(31459)] = 106;
			uriDisposed[BitmapSerializer.ProcessBookmark(39181)] = 107;
			uriDisposed[BitmapSerializer.ProcessBookmark(30066)] = 107;
			uriDisposed[BitmapSerializer.ProcessBookmark(39188)] = 108;
			uriDisposed[BitmapSerializer.ProcessBookmark(30667)] = 108;
			uriDisposed[BitmapSerializer.ProcessBookmark(39195)] = 109;
			uriDisposed[BitmapSerializer.ProcessBookmark(30225)] = 109;

			// From code 110 through code 127, each code is written once, from a lower argument
			// only, with no partner key above 38000. Inside this block the 30225 key moves from
			// 111 to 112, then 117, then 125 in turn. Only the last of these writes survives, so
			// codes 111, 112 and 117 keep no key through that argument.
			uriDisposed[BitmapSerializer.ProcessBookmark(31572)] = 110;
			uriDisposed[BitmapSerializer.ProcessBookmark(30225)] = 111;
			uriDisposed[BitmapSerializer.ProcessBookmark(30225)] = 112;
			uriDisposed[BitmapSerializer.ProcessBookmark(29710)] = 113;
			uriDisposed[BitmapSerializer.ProcessBookmark(29209)] = 114;
			uriDisposed[BitmapSerializer.ProcessBookmark(30014)] = 115;
			uriDisposed[BitmapSerializer.ProcessBookmark(30292)] = 116;
			uriDisposed[BitmapSerializer.ProcessBookmark(30225)] = 117;
			uriDisposed[BitmapSerializer.ProcessBookmark(30132)] = 118;
			uriDisposed[BitmapSerializer.ProcessBookmark(30600)] = 119;
			uriDisposed[BitmapSerializer.ProcessBookmark(30456)] = 120;
			uriDisposed[BitmapSerializer.ProcessBookmark(30820)] = 121;
			uriDisposed[BitmapSerializer.ProcessBookmark(31924)] = 122;
			uriDisposed[BitmapSerializer.ProcessBookmark(30093)] = 123;
			uriDisposed[BitmapSerializer.ProcessBookmark(30745)] = 124;
			// This is the final write to the 30225 key anywhere in the method, so 125 is the value
			// that key holds once the table is built.
			uriDisposed[BitmapSerializer.ProcessBookmark(30225)] = 125;
			uriDisposed[BitmapSerializer.ProcessBookmark(32037)] = 126;
			uriDisposed[BitmapSerializer.ProcessBookmark(31553)] = 127;

			// Numbering resumes at 129 and the pairing returns. No write anywhere in this method
			// uses the value 128, so no key maps to it.
			uriDisposed[BitmapSerializer.ProcessBookmark(39202)] = 129;
			uriDisposed[BitmapSerializer.ProcessBookmark(29875)] = 129;
			uriDisposed[BitmapSerializer.ProcessBookmark(39211)] = 130;
			uriDisposed[BitmapSerializer.ProcessBookmark(29896)] = 130;
			uriDisposed[BitmapSerializer.ProcessBookmark(39220)] = 131;
			uriDisposed[BitmapSerializer.ProcessBookmark(29905)] = 131;
			uriDisposed[BitmapSerializer.ProcessBookmark(39229)] = 132;
			uriDisposed[BitmapSerializer.ProcessBookmark(29974)] = 132;
			uriDisposed[BitmapSerializer.ProcessBookmark(39238)] = 133;
			uriDisposed[BitmapSerializer.ProcessBookmark(29939)] = 133;
			uriDisposed[BitmapSerializer.ProcessBookmark(39247)] = 134;
			uriDisposed[BitmapSerializer.ProcessBookmark(30925)] = 134;
			uriDisposed[BitmapSerializer.ProcessBookmark(39256)] = 135;
			uriDisposed[BitmapSerializer.ProcessBookmark(29959)] = 135;
			uriDisposed[BitmapSerializer.ProcessBookmark(39265)] = 136;
			uriDisposed[BitmapSerializer.ProcessBookmark(30510)] = 136;
			uriDisposed[BitmapSerializer.ProcessBookmark(39274)] = 137;
			uriDisposed[BitmapSerializer.ProcessBookmark(31101)] = 137;
			uriDisposed[BitmapSerializer.ProcessBookmark(39283)] = 138;
			uriDisposed[BitmapSerializer.ProcessBookmark(30618)] = 138;
			uriDisposed[BitmapSerializer.ProcessBookmark(39292)] = 139;
			uriDisposed[BitmapSerializer.ProcessBookmark(30039)] = 139;
			uriDisposed[BitmapSerializer.ProcessBookmark(39301)] = 140;
			uriDisposed[BitmapSerializer.ProcessBookmark(30794)] = 140;
			uriDisposed[BitmapSerializer.ProcessBookmark(39310)] = 141;
			// This lower argument is the same one written for code 13 near the top. Because this
			// write comes later, a key shared by both calls ends up holding 141.
			uriDisposed[BitmapSerializer.ProcessBookmark(29307)] = 141;
			uriDisposed[BitmapSerializer.ProcessBookmark(39319)] = 142;
			uriDisposed[BitmapSerializer.ProcessBookmark(31018)] = 142;
			uriDisposed[BitmapSerializer.ProcessBookmark(39328)] = 143;
			uriDisposed[BitmapSerializer.ProcessBookmark(30467)] = 143;
			uriDisposed[BitmapSerializer.ProcessBookmark(39337)] = 144;
			uriDisposed[BitmapSerializer.ProcessBookmark(30944)] = 144;

			// Codes 145 to 164 follow the same pairing. Each higher argument is 9 above the one
			// before, while the lower arguments take no fixed order, which does not matter because
			// lookups match on the strings.
			uriDisposed[BitmapSerializer.ProcessBookmark(39346)] = 145;
			uriDisposed[BitmapSerializer.ProcessBookmark(30861)] = 145;
			uriDisposed[BitmapSerializer.ProcessBookmark(39355)] = 146;
			uriDisposed[BitmapSerializer.ProcessBookmark(30995)] = 146;
			uriDisposed[BitmapSerializer.ProcessBookmark(39364)] = 147;
			uriDisposed[BitmapSerializer.ProcessBookmark(31074)] = 147;
			uriDisposed[BitmapSerializer.ProcessBookmark(39373)] = 148;
			uriDisposed[BitmapSerializer.ProcessBookmark(30424)] = 148;
			uriDisposed[BitmapSerializer.ProcessBookmark(39382)] = 149;
			uriDisposed[BitmapSerializer.ProcessBookmark(30815)] = 149;
			uriDisposed[BitmapSerializer.ProcessBookmark(39391)] = 150;
			uriDisposed[BitmapSerializer.ProcessBookmark(30206)] = 150;
			uriDisposed[BitmapSerializer.ProcessBookmark(39400)] = 151;
			uriDisposed[BitmapSerializer.ProcessBookmark(30177)] = 151;
			uriDisposed[BitmapSerializer.ProcessBookmark(39409)] = 152;
			uriDisposed[BitmapSerializer.ProcessBookmark(30536)] = 152;
			uriDisposed[BitmapSerializer.ProcessBookmark(39418)] = 153;
			uriDisposed[BitmapSerializer.ProcessBookmark(30771)] = 153;
			uriDisposed[BitmapSerializer.ProcessBookmark(39427)] = 154;
			uriDisposed[BitmapSerializer.ProcessBookmark(30672)] = 154;
			uriDisposed[BitmapSerializer.ProcessBookmark(39436)] = 155;
			uriDisposed[BitmapSerializer.ProcessBookmark(30319)] = 155;
			uriDisposed[BitmapSerializer.ProcessBookmark(39445)] = 156;
			uriDisposed[BitmapSerializer.ProcessBookmark(30891)] = 156;
			uriDisposed[BitmapSerializer.ProcessBookmark(39454)] = 157;
			uriDisposed[BitmapSerializer.ProcessBookmark(30846)] = 157;
			uriDisposed[BitmapSerializer.ProcessBookmark(39463)] = 158;
			uriDisposed[BitmapSerializer.ProcessBookmark(30968)] = 158;
			uriDisposed[BitmapSerializer.ProcessBookmark(39472)] = 159;
			uriDisposed[BitmapSerializer.ProcessBookmark(30388)] = 159;
			uriDisposed[BitmapSerializer.ProcessBookmark(39481)] = 160;
			uriDisposed[BitmapSerializer.ProcessBookmark(31175)] = 160;
			// The higher argument jumps by 18 here instead of 9. The codes stay consecutive,
			// because each entry's code comes from the assigned value and not from its argument.
			uriDisposed[BitmapSerializer.ProcessBookmark(39499)] = 161;
			uriDisposed[BitmapSerializer.ProcessBookmark(31133)] = 161;
			uriDisposed[BitmapSerializer.ProcessBookmark(39508)] = 162;
			uriDisposed[BitmapSerializer.ProcessBookmark(31199)] = 162;
			uriDisposed[BitmapSerializer.ProcessBookmark(39517)] = 163;
			uriDisposed[BitmapSerializer.ProcessBookmark(31156)] = 163;
			uriDisposed[BitmapSerializer.ProcessBookmark(39526)] = 164;
			uriDisposed[BitmapSerializer.ProcessBookmark(31188)] = 164;

			// Pairs continue from 165 through 184 with the same structure: a higher-argument key
			// first, then a lower-argument key, both holding the same code.
			uriDisposed[BitmapSerializer.ProcessBookmark(39535)] = 165;
			uriDisposed[BitmapSerializer.ProcessBookmark(30613)] = 165;
			uriDisposed[BitmapSerializer.ProcessBookmark(39544)] = 166;
			uriDisposed[BitmapSerializer.ProcessBookmark(31212)] = 166;
			uriDisposed[BitmapSerializer.ProcessBookmark(39553)] = 167;
			uriDisposed[BitmapSerializer.ProcessBookmark(31284)] = 167;
			uriDisposed[BitmapSerializer.ProcessBookmark(39562)] = 168;
			uriDisposed[BitmapSerializer.ProcessBookmark(31229)] = 168;
			uriDisposed[BitmapSerializer.ProcessBookmark(39571)] = 169;
			uriDisposed[BitmapSerializer.ProcessBookmark(31242)] = 169;
			uriDisposed[BitmapSerializer.ProcessBookmark(39580)] = 170;
			uriDisposed[BitmapSerializer.ProcessBookmark(31265)] = 170;
			uriDisposed[BitmapSerializer.ProcessBookmark(39589)] = 171;
			uriDisposed[BitmapSerializer.ProcessBookmark(31352)] = 171;
			uriDisposed[BitmapSerializer.ProcessBookmark(39598)] = 172;
			uriDisposed[BitmapSerializer.ProcessBookmark(31297)] = 172;
			uriDisposed[BitmapSerializer.ProcessBookmark(39607)] = 173;
			uriDisposed[BitmapSerializer.ProcessBookmark(31310)] = 173;
			uriDisposed[BitmapSerializer.ProcessBookmark(39616)] = 174;
			uriDisposed[BitmapSerializer.ProcessBookmark(31333)] = 174;
			uriDisposed[BitmapSerializer.ProcessBookmark(39625)] = 175;
			uriDisposed[BitmapSerializer.ProcessBookmark(30839)] = 175;
			uriDisposed[BitmapSerializer.ProcessBookmark(39634)] = 176;
			uriDisposed[BitmapSerializer.ProcessBookmark(31365)] = 176;
			uriDisposed[BitmapSerializer.ProcessBookmark(39643)] = 177;
			uriDisposed[BitmapSerializer.ProcessBookmark(31433)] = 177;
			uriDisposed[BitmapSerializer.ProcessBookmark(39652)] = 178;
			uriDisposed[BitmapSerializer.ProcessBookmark(31378)] = 178;
			uriDisposed[BitmapSerializer.ProcessBookmark(39661)] = 179;
			uriDisposed[BitmapSerializer.ProcessBookmark(31391)] = 179;
			uriDisposed[BitmapSerializer.ProcessBookmark(39670)] = 180;
			uriDisposed[BitmapSerializer.ProcessBookmark(31446)] = 180;
			uriDisposed[BitmapSerializer.ProcessBookmark(39679)] = 181;
			uriDisposed[BitmapSerializer.ProcessBookmark(31414)] = 181;
			uriDisposed[BitmapSerializer.ProcessBookmark(39688)] = 182;
			uriDisposed[BitmapSerializer.ProcessBookmark(31057)] = 182;
			uriDisposed[BitmapSerializer.ProcessBookmark(39697)] = 183;
			uriDisposed[BitmapSerializer.ProcessBookmark(30654)] = 183;
			uriDisposed[BitmapSerializer.ProcessBookmark(39706)] = 184;
			uriDisposed[BitmapSerializer.ProcessBookmark(31527)] = 184;
			// Code 185 is split across the blank line below: its higher-argument key is written
			// here and its lower-argument partner just after the gap.
			uriDisposed[BitmapSerializer.ProcessBookmark(39715)] = 185;

			// This partner write completes code 185. Blank lines carry no meaning, so the pair
			// behaves exactly like the unsplit ones.
			uriDisposed[BitmapSerializer.ProcessBookmark(31472)] = 185;
			uriDisposed[BitmapSerializer.ProcessBookmark(39724)] = 186;
			uriDisposed[BitmapSerializer.ProcessBookmark(31485)] = 186;
			uriDisposed[BitmapSerializer.ProcessBookmark(39733)] = 187;
			uriDisposed[BitmapSerializer.ProcessBookmark(31508)] = 187;
			uriDisposed[BitmapSerializer.ProcessBookmark(39742)] = 188;
			uriDisposed[BitmapSerializer.ProcessBookmark(31540)] = 188;
			uriDisposed[BitmapSerializer.ProcessBookmark(39751)] = 189;
			uriDisposed[BitmapSerializer.ProcessBookmark(30880)] = 189;
			uriDisposed[BitmapSerializer.ProcessBookmark(39760)] = 190;
			uriDisposed[BitmapSerializer.ProcessBookmark(30750)] = 190;
			uriDisposed[BitmapSerializer.ProcessBookmark(39769)] = 191;
			uriDisposed[BitmapSerializer.ProcessBookmark(31640)] = 191;
			uriDisposed[BitmapSerializer.ProcessBookmark(39778)] = 192;
			uriDisposed[BitmapSerializer.ProcessBookmark(31585)] = 192;
			uriDisposed[BitmapSerializer.ProcessBookmark(39787)] = 193;
			uriDisposed[BitmapSerializer.ProcessBookmark(31598)] = 193;
			// Codes 189 to 204 keep pairing one higher and one lower argument, and the higher side
			// still advances by 9 each time.
			uriDisposed[BitmapSerializer.ProcessBookmark(39796)] = 194;
			uriDisposed[BitmapSerializer.ProcessBookmark(31664)] = 194;
			uriDisposed[BitmapSerializer.ProcessBookmark(39805)] = 195;
			uriDisposed[BitmapSerializer.ProcessBookmark(31621)] = 195;
			uriDisposed[BitmapSerializer.ProcessBookmark(39814)] = 196;
			uriDisposed[BitmapSerializer.ProcessBookmark(31653)] = 196;
			uriDisposed[BitmapSerializer.ProcessBookmark(39823)] = 197;
			uriDisposed[BitmapSerializer.ProcessBookmark(30697)] = 197;
			uriDisposed[BitmapSerializer.ProcessBookmark(39832)] = 198;
			uriDisposed[BitmapSerializer.ProcessBookmark(31677)] = 198;
			uriDisposed[BitmapSerializer.ProcessBookmark(39841)] = 199;
			uriDisposed[BitmapSerializer.ProcessBookmark(31749)] = 199;
			uriDisposed[BitmapSerializer.ProcessBookmark(39850)] = 200;
			uriDisposed[BitmapSerializer.ProcessBookmark(31694)] = 200;
			uriDisposed[BitmapSerializer.ProcessBookmark(39859)] = 201;
			uriDisposed[BitmapSerializer.ProcessBookmark(31707)] = 201;
			uriDisposed[BitmapSerializer.ProcessBookmark(39868)] = 202;
			uriDisposed[BitmapSerializer.ProcessBookmark(31730)] = 202;
			uriDisposed[BitmapSerializer.ProcessBookmark(39877)] = 203;
			uriDisposed[BitmapSerializer.ProcessBookmark(31817)] = 203;
			uriDisposed[BitmapSerializer.ProcessBookmark(39886)] = 204;
			uriDisposed[BitmapSerializer.ProcessBookmark(31762)] = 204;

			// The last group of pairs begins here and runs to code 221, apart from one single-key
			// code in the middle.
			uriDisposed[BitmapSerializer.ProcessBookmark(39895)] = 205;
			uriDisposed[BitmapSerializer.ProcessBookmark(31775)] = 205;
			uriDisposed[BitmapSerializer.ProcessBookmark(39904)] = 206;
			uriDisposed[BitmapSerializer.ProcessBookmark(31798)] = 206;
			// Code 207 gets a single key from a lower argument, with no partner above 38000. The
			// next pair resumes at code 208.
			uriDisposed[BitmapSerializer.ProcessBookmark(31050)] = 207;
			uriDisposed[BitmapSerializer.ProcessBookmark(39913)] = 208;
			uriDisposed[BitmapSerializer.ProcessBookmark(31830)] = 208;
			uriDisposed[BitmapSerializer.ProcessBookmark(39922)] = 209;
			uriDisposed[BitmapSerializer.ProcessBookmark(31898)] = 209;
			uriDisposed[BitmapSerializer.ProcessBookmark(39931)] = 210;
			uriDisposed[BitmapSerializer.ProcessBookmark(31843)] = 210;
			uriDisposed[BitmapSerializer.ProcessBookmark(39940)] = 211;
			uriDisposed[BitmapSerializer.ProcessBookmark(31856)] = 211;
			uriDisposed[BitmapSerializer.ProcessBookmark(39949)] = 212;
			uriDisposed[BitmapSerializer.ProcessBookmark(31911)] = 212;
			uriDisposed[BitmapSerializer.ProcessBookmark(39958)] = 213;
			uriDisposed[BitmapSerializer.ProcessBookmark(31879)] = 213;
			uriDisposed[BitmapSerializer.ProcessBookmark(39967)] = 214;
			uriDisposed[BitmapSerializer.ProcessBookmark(30912)] = 214;
			uriDisposed[BitmapSerializer.ProcessBookmark(39976)] = 215;
			uriDisposed[BitmapSerializer.ProcessBookmark(30732)] = 215;
			uriDisposed[BitmapSerializer.ProcessBookmark(39985)] = 216;
			uriDisposed[BitmapSerializer.ProcessBookmark(31992)] = 216;
			uriDisposed[BitmapSerializer.ProcessBookmark(39994)] = 217;
			uriDisposed[BitmapSerializer.ProcessBookmark(31937)] = 217;
			uriDisposed[BitmapSerializer.ProcessBookmark(40003)] = 218;
			uriDisposed[BitmapSerializer.ProcessBookmark(31950)] = 218;
			uriDisposed[BitmapSerializer.ProcessBookmark(40012)] = 219;
			uriDisposed[BitmapSerializer.ProcessBookmark(31973)] = 219;
			uriDisposed[BitmapSerializer.ProcessBookmark(40021)] = 220;
			uriDisposed[BitmapSerializer.ProcessBookmark(32005)] = 220;
			uriDisposed[BitmapSerializer.ProcessBookmark(40030)] = 221;
			uriDisposed[BitmapSerializer.ProcessBookmark(30957)] = 221;
			// The final write gives code 222 a single key. It is the highest code stored, so every
			// value in the finished table lies between 0 and 222, and 128 is never used.
			uriDisposed[BitmapSerializer.ProcessBookmark(32018)] = 222;
		}
	}
}
