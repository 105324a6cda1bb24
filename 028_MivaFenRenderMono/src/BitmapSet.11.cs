/*
 * Fills a static lookup table in BitmapSet that maps strings to integer codes. RebuildDeployment
 * swaps in a new dictionary on valuesInstance and stores one entry per assignment. Each key is the
 * string BitmapSerializer.ProcessBookmark returns for a numeric argument, and each value is the
 * position of that assignment in the run, counting from 0 up to 222. Entries go in through the
 * indexer, so a key produced more than once keeps its last value and raises no exception. The
 * method takes no input and returns nothing, so its only effect here is the new contents of
 * valuesInstance.
 */
namespace MivaFen.Render.Mono
{
	internal partial class BitmapSet : Selection
	{
		/// <summary>
		/// Rebuilds the whole table from scratch on every call rather than patching it, so calling
		/// it twice gives the same result as calling it once, as long as ProcessBookmark returns
		/// the same strings for the same arguments. The value stored with each key depends only on
		/// where its line sits in this method, not on the argument passed to ProcessBookmark.
		/// </summary>
		private static void RebuildDeployment()
		{
			// A new dictionary replaces the old one instead of clearing it, so any reference taken
			// to the previous dictionary keeps its old entries. With no comparer given, keys are
			// matched by the default string equality, which is ordinal and case-sensitive. Two
			// keys that differ only in letter case therefore stay separate entries.
			valuesInstance = new System.Collections.Generic.Dictionary<string, int> ();
			// Every following line has the same shape: the string from ProcessBookmark becomes the
			// key and the literal becomes the value. If ProcessBookmark returned null, the indexer
			// would throw ArgumentNullException. The method would then stop with valuesInstance
			// holding only the entries added before that line.
			valuesInstance[BitmapSerializer.ProcessBookmark(29100)] = 0;
			valuesInstance[BitmapSerializer.ProcessBookmark(29111)] = 1;
			valuesInstance[BitmapSerializer.ProcessBookmark(29124)] = 2;
			valuesInstance[BitmapSerializer.ProcessBookmark(29141)] = 3;
			valuesInstance[BitmapSerializer.ProcessBookmark(29162)] = 4;
			valuesInstance[BitmapSerializer.ProcessBookmark(29175)] = 5;
			valuesInstance[BitmapSerializer.ProcessBookmark(29190)] = 6;
			// The arguments are not in ascending order, but the values still follow line order.
			// For example, 29991 is stored with 7 and the smaller 29230 with 8 on the next line.
			// Reordering these lines would change which code each key receives, even if the set of
			// arguments stayed the same.
			valuesInstance[BitmapSerializer.ProcessBookmark(29991)] = 7;
			valuesInstance[BitmapSerializer.ProcessBookmark(29230)] = 8;
			valuesInstance[BitmapSerializer.ProcessBookmark(29249)] = 9;
			valuesInstance[BitmapSerializer.ProcessBookmark(29270)] = 10;
			valuesInstance[BitmapSerializer.ProcessBookmark(29287)] = 11;
			valuesInstance[BitmapSerializer.ProcessBookmark(29296)] = 12;
			valuesInstance[BitmapSerializer.ProcessBookmark(29307)] = 13;
			valuesInstance[BitmapSerializer.ProcessBookmark(29320)] = 14;
			valuesInstance[BitmapSerializer.ProcessBookmark(29333)] = 15;
			valuesInstance[BitmapSerializer.ProcessBookmark(29344)] = 16;
			valuesInstance[BitmapSerializer.ProcessBookmark(29353)] = 17;
			valuesInstance[BitmapSerializer.ProcessBookmark(29360)] = 18;
			valuesInstance[BitmapSerializer.ProcessBookmark(29367)] = 19;
			valuesInstance[BitmapSerializer.ProcessBookmark(29378)] = 20;
			valuesInstance[BitmapSerializer.ProcessBookmark(29387)] = 21;
			valuesInstance[BitmapSerializer.ProcessBookmark(29396)] = 22;
			valuesInstance[BitmapSerializer.ProcessBookmark(29403)] = 23;
			valuesInstance[BitmapSerializer.ProcessBookmark(29414)] = 24;
			valuesInstance[BitmapSerializer.ProcessBookmark(29425)] = 25;
			valuesInstance[BitmapSerializer.ProcessBookmark(29434)] = 26;
			valuesInstance[BitmapSerializer.ProcessBookmark(29445)] = 27;
			valuesInstance[BitmapSerializer.ProcessBookmark(29464)] = 28;
			valuesInstance[BitmapSerializer.ProcessBookmark(29473)] = 29;
			valuesInstance[BitmapSerializer.ProcessBookmark(29484)] = 30;
			valuesInstance[BitmapSerializer.ProcessBookmark(29499)] = 31;
			// From here to 29599 the arguments rise in steps of 3, while the values keep rising by
			// 1. The value follows the count of lines, not the size of the gap between arguments.
			valuesInstance[BitmapSerializer.ProcessBookmark(29516)] = 32;
			valuesInstance[BitmapSerializer.ProcessBookmark(29521)] = 33;
			valuesInstance[BitmapSerializer.ProcessBookmark(29524)] = 34;
			valuesInstance[BitmapSerializer.ProcessBookmark(29527)] = 35;
			valuesInstance[BitmapSerializer.ProcessBookmark(29530)] = 36;
			valuesInstance[BitmapSerializer.ProcessBookmark(29533)] = 37;
			valuesInstance[BitmapSerializer.ProcessBookmark(29536)] = 38;
			valuesInstance[BitmapSerializer.ProcessBookmark(29539)] = 39;
			valuesInstance[BitmapSerializer.ProcessBookmark(29542)] = 40;
			valuesInstance[BitmapSerializer.ProcessBookmark(29545)] = 41;
			valuesInstance[BitmapSerializer.ProcessBookmark(29548)] = 42;
			valuesInstance[BitmapSerializer.ProcessBookmark(29551)] = 43;
			valuesInstance[BitmapSerializer.ProcessBookmark(29554)] = 44;
			valuesInstance[BitmapSerializer.ProcessBookmark(29557)] = 45;
			valuesInstance[BitmapSerializer.ProcessBookmark(29560)] = 46;
			valuesInstance[BitmapSerializer.ProcessBookmark(29563)] = 47;
			valuesInstance[BitmapSerializer.ProcessBookmark(29566)] = 48;
			valuesInstance[BitmapSerializer.ProcessBookmark(29569)] = 49;
			valuesInstance[BitmapSerializer.ProcessBookmark(29572)] = 50;
			valuesInstance[BitmapSerializer.ProcessBookmark(29575)] = 51;
			valuesInstance[BitmapSerializer.ProcessBookmark(29578)] = 52;
			valuesInstance[BitmapSerializer.ProcessBookmark(29581)] = 53;
			valuesInstance[BitmapSerializer.ProcessBookmark(29584)] = 54;
			valuesInstance[BitmapSerializer.ProcessBookmark(29587)] = 55;
			valuesInstance[BitmapSerializer.ProcessBookmark(29590)] = 56;
			valuesInstance[BitmapSerializer.ProcessBookmark(29593)] = 57;
			valuesInstance[BitmapSerializer.ProcessBookmark(29596)] = 58;
			valuesInstance[BitmapSerializer.ProcessBookmark(29599)] = 59;
			valuesInstance[BitmapSerializer.ProcessBookmark(29622)] = 60;
			valuesInstance[BitmapSerializer.ProcessBookmark(29641)] = 61;
			valuesInstance[BitmapSerializer.ProcessBookmark(29666)] = 62;
			valuesInstance[BitmapSerializer.ProcessBookmark(29689)] = 63;
			// 30413 falls outside the neighbouring ascending run, yet it still takes 64, the next
			// value in sequence. Inserting a line anywhere above shifts the code of every line
			// after it by one.
			valuesInstance[BitmapSerializer.ProcessBookmark(30413)] = 64;
			valuesInstance[BitmapSerializer.ProcessBookmark(29729)] = 65;
			valuesInstance[BitmapSerializer.ProcessBookmark(29732)] = 66;
			valuesInstance[BitmapSerializer.ProcessBookmark(29735)] = 67;
			valuesInstance[BitmapSerializer.ProcessBookmark(29738)] = 68;
			valuesInstance[BitmapSerializer.ProcessBookmark(29741)] = 69;
			valuesInstance[BitmapSerializer.ProcessBookmark(29744)] = 70;
			valuesInstance[BitmapSerializer.ProcessBookmark(29747)] = 71;
			valuesInstance[BitmapSerializer.ProcessBookmark(29750)] = 72;
			valuesInstance[BitmapSerializer.ProcessBookmark(29753)] = 73;
			valuesInstance[BitmapSerializer.ProcessBookmark(29756)] = 74;
			valuesInstance[BitmapSerializer.ProcessBookmark(29759)] = 75;
			valuesInstance[BitmapSerializer.ProcessBookmark(29762)] = 76;
			valuesInstance[BitmapSerializer.ProcessBookmark(29765)] = 77;
			valuesInstance[BitmapSerializer.ProcessBookmark(29768)] = 78;
			valuesInstance[BitmapSerializer.ProcessBookmark(29771)] = 79;
			valuesInstance[BitmapSerializer.ProcessBookmark(29774)] = 80;
			valuesInstance[BitmapSerializer.ProcessBookmark(29777)] = 81;
			valuesInstance[BitmapSerializer.ProcessBookmark(29780)] = 82;
			valuesInstance[BitmapSerializer.ProcessBookmark(29783)] = 83;
			valuesInstance[BitmapSerializer.ProcessBookmark(29786)] = 84;
			valuesInstance[BitmapSerializer.ProcessBookmark(29789)] = 85;
			valuesInstance[BitmapSerializer.ProcessBookmark(29792)] = 86;
			valuesInstance[BitmapSerializer.ProcessBookmark(29795)] = 87;
			valuesInstance[BitmapSerializer.ProcessBookmark(29798)] = 88;
			valuesInstance[BitmapSerializer.ProcessBookmark(29801)] = 89;
			valuesInstance[BitmapSerializer.ProcessBookmark(29804)] = 90;
			valuesInstance[BitmapSerializer.ProcessBookmark(29807)] = 91;
			valuesInstance[BitmapSerializer.ProcessBookmark(29826)] = 92;
			valuesInstance[BitmapSerializer.ProcessBookmark(29833)] = 93;
			valuesInstance[BitmapSerializer.ProcessBookmark(29854)] = 94;
			// The argument 30225 also appears with 97, 109, 111, 112, 117 and 125. If
			// ProcessBookmark returns equal strings for equal arguments, each later assignment
			// overwrites this one. Tracing it: 95 here, then 97 on the second line below, and so
			// on until 125. A lookup of that key then yields 125, and no key maps to 95, 97, 109,
			// 111, 112 or 117.
			valuesInstance[BitmapSerializer.ProcessBookmark(30225)] = 95;
			valuesInstance[BitmapSerializer.ProcessBookmark(36199)] = 96;
			// This repeats the 30225 argument from two lines above. Under the same condition, the
			// value 95 is replaced by 97 here, and 97 is itself replaced further down.
			valuesInstance[BitmapSerializer.ProcessBookmark(30225)] = 97;
			valuesInstance[BitmapSerializer.ProcessBookmark(30238)] = 98;
			valuesInstance[BitmapSerializer.ProcessBookmark(29946)] = 99;
			valuesInstance[BitmapSerializer.ProcessBookmark(30267)] = 100;
			valuesInstance[BitmapSerializer.ProcessBookmark(30348)] = 101;
			valuesInstance[BitmapSerializer.ProcessBookmark(30145)] = 102;
			valuesInstance[BitmapSerializer.ProcessBookmark(30158)] = 103;
			valuesInstance[BitmapSerializer.ProcessBookmark(30435)] = 104;
			valuesInstance[BitmapSerializer.ProcessBookmark(30365)] = 105;
			valuesInstance[BitmapSerializer.ProcessBookmark(31459)] = 106;
			valuesInstance[BitmapSerializer.ProcessBookmark(30066)] = 107;
			valuesInstance[BitmapSerializer.ProcessBookmark(30667)] = 108;
			valuesInstance[BitmapSerializer.ProcessBookmark(30225)] = 109;
			valuesInstance[BitmapSerializer.ProcessBookmark(31572)] = 110;
			valuesInstance[BitmapSerializer.ProcessBookmark(30225)] = 111;
			valuesInstance[BitmapSerializer.ProcessBookmark(30225)] = 112;
			valuesInstance[BitmapSerializer.ProcessBookmark(29710)] = 113;
			valuesInstance[BitmapSerializer.ProcessBookmark(29209)] = 114;
			valuesInstance[BitmapSerializer.ProcessBookmark(30014)] = 115;
			valuesInstance[BitmapSerializer.ProcessBookmark(30292)] = 116;
			valuesInstance[BitmapSerializer.ProcessBookmark(30225)] = 117;
			valuesInstance[BitmapSerializer.ProcessBookmark(30132)] = 118;
			valuesInstance[BitmapSerializer.ProcessBookmark(30600)] = 119;
			valuesInstance[BitmapSerializer.ProcessBookmark(30456)] = 120;
			valuesInstance[BitmapSerializer.ProcessBookmark(30820)] = 121;
			valuesInstance[BitmapSerializer.ProcessBookmark(31924)] = 122;
			valuesInstance[BitmapSerializer.ProcessBookmark(30093)] = 123;
			valuesInstance[BitmapSerializer.ProcessBookmark(30745)] = 124;
			// This is the last assignment that uses 30225. Under the same condition, this line
			// sets the value that key finally holds when the method returns.
			valuesInstance[BitmapSerializer.ProcessBookmark(30225)] = 125;
			valuesInstance[BitmapSerializer.ProcessBookmark(32037)] = 126;
			valuesInstance[BitmapSerializer.ProcessBookmark(31553)] = 127;
			valuesInstance[BitmapSerializer.ProcessBookmark(29875)] = 128;
			valuesInstance[BitmapSerializer.ProcessBookmark(29896)] = 129;
			valuesInstance[BitmapSerializer.ProcessBookmark(29905)] = 130;
			valuesInstance[BitmapSerializer.ProcessBookmark(29974)] = 131;
			valuesInstance[BitmapSerializer.ProcessBookmark(29939)] = 132;
			valuesInstance[BitmapSerializer.ProcessBookmark(30925)] = 133;
			valuesInstance[BitmapSerializer.ProcessBookmark(29959)] = 134;
			valuesInstance[BitmapSerializer.ProcessBookmark(30510)] = 135;
			valuesInstance[BitmapSerializer.ProcessBookmark(31101)] = 136;
			valuesInstance[BitmapSerializer.ProcessBookmark(30618)] = 137;
			valuesInstance[BitmapSerializer.ProcessBookmark(30039)] = 138;
			valuesInstance[BitmapSerializer.ProcessBookmark(30794)] = 139;
			// 29307 was already used with value 13 near the top. If it yields the same string
			// again, this line replaces 13 with 140. Because of overwrites like this one, the
			// dictionary's Count can end below the 223 assignments made here.
			valuesInstance[BitmapSerializer.ProcessBookmark(29307)] = 140;
			valuesInstance[BitmapSerializer.ProcessBookmark(31018)] = 141;
			valuesInstance[BitmapSerializer.ProcessBookmark(30467)] = 142;
			valuesInstance[BitmapSerializer.ProcessBookmark(30944)] = 143;
			valuesInstance[BitmapSerializer.ProcessBookmark(30861)] = 144;
			valuesInstance[BitmapSerializer.ProcessBookmark(30995)] = 145;
			valuesInstance[BitmapSerializer.ProcessBookmark(31074)] = 146;
			valuesInstance[BitmapSerializer.ProcessBookmark(30424)] = 147;
			valuesInstance[BitmapSerializer.ProcessBookmark(30815)] = 148;
			valuesInstance[BitmapSerializer.ProcessBookmark(30206)] = 149;
			valuesInstance[BitmapSerializer.ProcessBookmark(30177)] = 150;
			valuesInstance[BitmapSerializer.ProcessBookmark(30536)] = 151;
			valuesInstance[BitmapSerializer.ProcessBookmark(30771)] = 152;
			valuesInstance[BitmapSerializer.ProcessBookmark(30672)] = 153;
			valuesInstance[BitmapSerializer.ProcessBookmark(30319)] = 154;
			valuesInstance[BitmapSerializer.ProcessBookmark(30891)] = 155;
			valuesInstance[BitmapSerializer.ProcessBookmark(30846)] = 156;
			valuesInstance[BitmapSerializer.ProcessBookmark(30968)] = 157;
			valuesInstance[BitmapSerializer.ProcessBookmark(30388)] = 158;
			valuesInstance[BitmapSerializer.ProcessBookmark(31175)] = 159;
			valuesInstance[BitmapSerializer.ProcessBookmark(31120)] = 160;
			valuesInstance[BitmapSerializer.ProcessBookmark(31133)] = 161;
			valuesInstance[BitmapSerializer.ProcessBookmark(31199)] = 162;
			valuesInstance[BitmapSerializer.ProcessBookmark(31156)] = 163;
			valuesInstance[BitmapSerializer.ProcessBookmark(31188)] = 164;
			valuesInstance[BitmapSerializer.ProcessBookmark(30613)] = 165;
			valuesInstance[BitmapSerializer.ProcessBookmark(31212)] = 166;
			valuesInstance[BitmapSerializer.ProcessBookmark(31284)] = 167;
			valuesInstance[BitmapSerializer.ProcessBookmark(31229)] = 168;
			valuesInstance[BitmapSerializer.ProcessBookmark(31242)] = 169;
			valuesInstance[BitmapSerializer.ProcessBookmark(31265)] = 170;
			valuesInstance[BitmapSerializer.ProcessBookmark(31352)] = 171;
			valuesInstance[BitmapSerializer.ProcessBookmark(31297)] = 172;
			valuesInstance[BitmapSerializer.ProcessBookmark(31310)] = 173;
			valuesInstance[BitmapSerializer.ProcessBookmark(31333)] = 174;
			valuesInstance[BitmapSerializer.ProcessBookmark(30839)] = 175;
			valuesInstance[BitmapSerializer.ProcessBookmark(31365)] = 176;
			valuesInstance[BitmapSerializer.ProcessBookmark(31433)] = 177;
			valuesInstance[BitmapSerializer.ProcessBookmark(31378)] = 178;
			valuesInstance[BitmapSerializer.ProcessBookmark(31391)] = 179;
			valuesInstance[BitmapSerializer.ProcessBookmark(31446)] = 180;
			valuesInstance[BitmapSerializer.ProcessBookmark(31414)] = 181;
			valuesInstance[BitmapSerializer.ProcessBookmark(31057)] = 182;
			valuesInstance[BitmapSerializer.ProcessBookmark(30654)] = 183;
			valuesInstance[BitmapSerializer.ProcessBookmark(31527)] = 184;
			valuesInstance[BitmapSerializer.ProcessBookmark(31472)] = 185;
			valuesInstance[BitmapSerializer.ProcessBookmark(31485)] = 186;
			valuesInstance[BitmapSerializer.ProcessBookmark(31508)] = 187;
			valuesInstance[BitmapSerializer.ProcessBookmark(31540)] = 188;
			// Values continue one per line regardless of repeated or out-of-order arguments. For
			// example, 31677 gets 198, and the next line's 31749 gets 199.
			valuesInstance[BitmapSerializer.ProcessBookmark(30880)] = 189;
			valuesInstance[BitmapSerializer.ProcessBookmark(30750)] = 190;
			valuesInstance[BitmapSerializer.ProcessBookmark(31640)] = 191;
			valuesInstance[BitmapSerializer.ProcessBookmark(31585)] = 192;
			valuesInstance[BitmapSerializer.ProcessBookmark(31598)] = 193;
			valuesInstance[BitmapSerializer.ProcessBookmark(31664)] = 194;
			valuesInstance[BitmapSerializer.ProcessBookmark(31621)] = 195;
			valuesInstance[BitmapSerializer.ProcessBookmark(31653)] = 196;
			valuesInstance[BitmapSerializer.ProcessBookmark(30697)] = 197;
			valuesInstance[BitmapSerializer.ProcessBookmark(31677)] = 198;
			valuesInstance[BitmapSerializer.ProcessBookmark(31749)] = 199;
			valuesInstance[BitmapSerializer.ProcessBookmark(31694)] = 200;
			valuesInstance[BitmapSerializer.ProcessBookmark(31707)] = 201;
			valuesInstance[BitmapSerializer.ProcessBookmark(31730)] = 202;
			valuesInstance[BitmapSerializer.ProcessBookmark(31817)] = 203;
			valuesInstance[BitmapSerializer.ProcessBookmark(31762)] = 204;
			valuesInstance[BitmapSerializer.ProcessBookmark(31775)] = 205;
			valuesInstance[BitmapSerializer.ProcessBookmark(31798)] = 206;
			valuesInstance[BitmapSerializer.ProcessBookmark(31050)] = 207;
			valuesInstance[BitmapSerializer.ProcessBookmark(31830)] = 208;
			valuesInstance[BitmapSerializer.ProcessBookmark(31898)] = 209;
			valuesInstance[BitmapSerializer.ProcessBookmark(31843)] = 210;
			valuesInstance[BitmapSerializer.ProcessBookmark(31856)] = 211;
			valuesInstance[BitmapSerializer.ProcessBookmark(31911)] = 212;
			valuesInstance[BitmapSerializer.ProcessBookmark(31879)] = 213;
			valuesInstance[BitmapSerializer.ProcessBookmark(30912)] = 214;
			valuesInstance[BitmapSerializer.ProcessBookmark(30732)] = 215;
			valuesInstance[BitmapSerializer.ProcessBookmark(31992)] = 216;
			valuesInstance[BitmapSerializer.ProcessBookmark(31937)] = 217;
			valuesInstance[BitmapSerializer.ProcessBookmark(31950)] = 218;
			valuesInstance[BitmapSerializer.ProcessBookmark(31973)] = 219;
			valuesInstance[BitmapSerializer.ProcessBookmark(32005)] = 220;
			valuesInstance[BitmapSerializer.ProcessBookmark(30957)] = 221;
			// This is the final entry, with 222 as the highest value. If a later assignment is
			// added with a key that ProcessBookmark has already produced, that key will take the
			// new value. Choosing the new value as 223 keeps the values running one per line.
			valuesInstance[BitmapSerializer.ProcessBookmark(32018)] = 222;
		}
	}

}
