/*
 * Builds a static lookup from strings to small integer indices, plus a constructor that seeds two
 * per-instance values. No key is written in the source: each comes from
 * BitmapSerializer.ProcessBookmark given a numeric argument, and the value stored is that call's
 * position in a fixed sequence running from 0 to 222. RegisterConnection builds a fresh table each
 * time it runs, so anything that reads filterInitialized depends on that call having happened
 * first. The table is static and shared by every BitmapSet instance, while the constructor touches
 * only instance state and never fills the lookup.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Mono
{
	internal partial class BitmapSet : Selection
	{
	   /// <summary>
	   /// Stays null until RegisterConnection assigns it, so a read or lookup before that call ends
	   /// in a NullReferenceException. Each entry pairs a key returned by
	   /// BitmapSerializer.ProcessBookmark with an int between 0 and 222, and the int depends only
	   /// on where the assignment sits in RegisterConnection.
	   /// </summary>
	   static Dictionary<string, int> filterInitialized;

	   /// <summary>
	   /// Gives members declared elsewhere in the class or in Selection fixed starting values and
	   /// leaves the static table alone, so creating instances neither builds nor resets
	   /// filterInitialized.
	   /// </summary>
	   internal BitmapSet()
	   {
	       // Both assignments are constants, so every new instance starts with the same pair of
	       // values whether or not RegisterConnection has already run.
	       currentContainer = 2048;

	       GenerateBitmap = 256;
	   }

	   /// <summary>
	   /// Rebuilds the lookup from scratch: a new Dictionary replaces whatever the field held, then
	   /// 223 indexer writes run in sequence. Calling it a second time discards the previous table,
	   /// including any entries other code may have added to it.
	   /// </summary>
	   static void RegisterConnection()
	   {
	       // The dictionary must exist before the indexer writes below, which would otherwise
	       // throw on a null field. It uses the default string comparer, so later lookups match
	       // keys by exact, case-sensitive ordinal equality.
	       filterInitialized = new Dictionary<string, int>();

	       // Asks ProcessBookmark for a key and stores the next index under it. Writing through
	       // the indexer adds a new key or overwrites an existing one, so a repeated key never
	       // throws; a null key would throw ArgumentNullException and leave every later line
	       // unrun, with the table only partly filled.
	       filterInitialized[BitmapSerializer.ProcessBookmark(29100)] = 0;

	       filterInitialized[BitmapSerializer.ProcessBookmark(29111)] = 1;

	       filterInitialized[BitmapSerializer.ProcessBookmark(29124)] = 2;

	       filterInitialized[BitmapSerializer.ProcessBookmark(29141)] = 3;

	       filterInitialized[BitmapSerializer.ProcessBookmark(29162)] = 4;

	       filterInitialized[BitmapSerializer.ProcessBookmark(29175)] = 5;

	       filterInitialized[BitmapSerializer.ProcessBookmark(29190)] = 6;

	       // The stored value follows line position, not argument size: 29991 here maps to 7,
	       // while 29230 on the next line maps to 8. Reordering or inserting lines shifts the
	       // index of every key after the change.
	       filterInitialized[BitmapSerializer.ProcessBookmark(29991)] = 7;

	       filterInitialized[BitmapSerializer.ProcessBookmark(29230)] = 8;

	       filterInitialized[BitmapSerializer.ProcessBookmark(29249)] = 9;

	       filterInitialized[BitmapSerializer.ProcessBookmark(29270)] = 10;

	       filterInitialized[BitmapSerializer.ProcessBookmark(29287)] = 11;

	       filterInitialized[BitmapSerializer.ProcessBookmark(29296)] = 12;

	       filterInitialized[BitmapSerializer.ProcessBookmark(29307)] = 13;

	       filterInitialized[BitmapSerializer.ProcessBookmark(29320)] = 14;

	       filterInitialized[BitmapSerializer.ProcessBookmark(29333)] = 15;

	       filterInitialized[BitmapSerializer.ProcessBookmark(29344)] = 16;

	       filterInitialized[BitmapSerializer.ProcessBookmark(29353)] = 17;

	       filterInitialized[BitmapSerializer.ProcessBookmark(29360)] = 18;

	       filterInitialized[BitmapSerializer.ProcessBookmark(29367)] = 19;

	       filterInitialized[BitmapSerializer.ProcessBookmark(29378)] = 20;

	       filterInitialized[BitmapSerializer.ProcessBookmark(29387)] = 21;

	       filterInitialized[BitmapSerializer.ProcessBookmark(29396)] = 22;

	       filterInitialized[BitmapSerializer.ProcessBookmark(29403)] = 23;

	       filterInitialized[BitmapSerializer.ProcessBookmark(29414)] = 24;

	       filterInitialized[BitmapSerializer.ProcessBookmark(29425)] = 25;

	       filterInitialized[BitmapSerializer.ProcessBookmark(29434)] = 26;

	       filterInitialized[BitmapSerializer.ProcessBookmark(29445)] = 27;

	       filterInitialized[BitmapSerializer.ProcessBookmark(29464)] = 28;

	       filterInitialized[BitmapSerializer.ProcessBookmark(29473)] = 29;

	       filterInitialized[BitmapSerializer.ProcessBookmark(29484)] = 30;

	       filterInitialized[BitmapSerializer.ProcessBookmark(29499)] = 31;

	       filterInitialized[BitmapSerializer.ProcessBookmark(29516)] = 32;

	       // From here through index 59 the argument rises by 3 per line while the index rises by
	       // 1, so within this run only index = 33 + (argument − 29521) / 3; for example 29599
	       // gives 33 + 78 / 3 = 59, matching the last line of the run.
	       filterInitialized[BitmapSerializer.ProcessBookmark(29521)] = 33;

	       filterInitialized[BitmapSerializer.ProcessBookmark(29524)] = 34;

	       filterInitialized[BitmapSerializer.ProcessBookmark(29527)] = 35;

	       filterInitialized[BitmapSerializer.ProcessBookmark(29530)] = 36;

	       filterInitialized[BitmapSerializer.ProcessBookmark(29533)] = 37;

	       filterInitialized[BitmapSerializer.ProcessBookmark(29536)] = 38;

	       filterInitialized[BitmapSerializer.ProcessBookmark(29539)] = 39;

	       filterInitialized[BitmapSerializer.ProcessBookmark(29542)] = 40;

	       filterInitialized[BitmapSerializer.ProcessBookmark(29545)] = 41;

	       filterInitialized[BitmapSerializer.ProcessBookmark(29548)] = 42;

	       filterInitialized[BitmapSerializer.ProcessBookmark(29551)] = 43;

	       filterInitialized[BitmapSerializer.ProcessBookmark(29554)] = 44;

	       filterInitialized[BitmapSerializer.ProcessBookmark(29557)] = 45;

	       filterInitialized[BitmapSerializer.ProcessBookmark(29560)] = 46;

	       filterInitialized[BitmapSerializer.ProcessBookmark(29563)] = 47;

	       filterInitialized[BitmapSerializer.ProcessBookmark(29566)] = 48;

	       filterInitialized[BitmapSerializer.ProcessBookmark(29569)] = 49;

	       filterInitialized[BitmapSerializer.ProcessBookmark(29572)] = 50;

	       filterInitialized[BitmapSerializer.ProcessBookmark(29575)] = 51;

	       filterInitialized[BitmapSerializer.ProcessBookmark(29578)] = 52;

	       filterInitialized[BitmapSerializer.ProcessBookmark(29581)] = 53;

	       filterInitialized[BitmapSerializer.ProcessBookmark(29584)] = 54;

	       filterInitialized[BitmapSerializer.ProcessBookmark(29587)] = 55;

	       filterInitialized[BitmapSerializer.ProcessBookmark(29590)] = 56;

	       filterInitialized[BitmapSerializer.ProcessBookmark(29593)] = 57;

	       filterInitialized[BitmapSerializer.ProcessBookmark(29596)] = 58;

	       filterInitialized[BitmapSerializer.ProcessBookmark(29599)] = 59;

	       // The step-of-3 run ends here; 29622 maps to 60 and the gaps between arguments become
	       // uneven again.
	       filterInitialized[BitmapSerializer.ProcessBookmark(29622)] = 60;

	       filterInitialized[BitmapSerializer.ProcessBookmark(29641)] = 61;

	       filterInitialized[BitmapSerializer.ProcessBookmark(29666)] = 62;

	       filterInitialized[BitmapSerializer.ProcessBookmark(29689)] = 63;

	       filterInitialized[BitmapSerializer.ProcessBookmark(30413)] = 64;

	       // A second step-of-3 run starts here and lasts through index 91, with index = 65 +
	       // (argument − 29729) / 3 inside it; for example 29750 gives 65 + 21 / 3 = 72, which is
	       // the value stored for that argument below.
	       filterInitialized[BitmapSerializer.ProcessBookmark(29729)] = 65;

	       filterInitialized[BitmapSerializer.ProcessBookmark(29732)] = 66;

	       filterInitialized[BitmapSerializer.ProcessBookmark(29735)] = 67;

	       filterInitialized[BitmapSerializer.ProcessBookmark(29738)] = 68;

	       filterInitialized[BitmapSerializer.ProcessBookmark(29741)] = 69;

	       filterInitialized[BitmapSerializer.ProcessBookmark(29744)] = 70;

	       filterInitialized[BitmapSerializer.ProcessBookmark(29747)] = 71;

	       filterInitialized[BitmapSerializer.ProcessBookmark(29750)] = 72;

	       filterInitialized[BitmapSerializer.ProcessBookmark(29753)] = 73;

	       filterInitialized[BitmapSerializer.ProcessBookmark(29756)] = 74;

	       filterInitialized[BitmapSerializer.ProcessBookmark(29759)] = 75;

	       filterInitialized[BitmapSerializer.ProcessBookmark(29762)] = 76;

	       filterInitialized[BitmapSerializer.ProcessBookmark(29765)] = 77;

	       filterInitialized[BitmapSerializer.ProcessBookmark(29768)] = 78;

	       filterInitialized[BitmapSerializer.ProcessBookmark(29771)] = 79;

	       filterInitialized[BitmapSerializer.ProcessBookmark(29774)] = 80;

	       filterInitialized[BitmapSerializer.ProcessBookmark(29777)] = 81;

	       filterInitialized[BitmapSerializer.ProcessBookmark(29780)] = 82;

	       filterInitialized[BitmapSerializer.ProcessBookmark(29783)] = 83;

	       filterInitialized[BitmapSerializer.ProcessBookmark(29786)] = 84;

	       filterInitialized[BitmapSerializer.ProcessBookmark(29789)] = 85;

	       filterInitialized[BitmapSerializer.ProcessBookmark(29792)] = 86;

	       filterInitialized[BitmapSerializer.ProcessBookmark(29795)] = 87;

	       filterInitialized[BitmapSerializer.ProcessBookmark(29798)] = 88;

	       filterInitialized[BitmapSerializer.ProcessBookmark(29801)] = 89;

	       filterInitialized[BitmapSerializer.ProcessBookmark(29804)] = 90;

	       filterInitialized[BitmapSerializer.ProcessBookmark(29807)] = 91;

	       filterInitialized[BitmapSerializer.ProcessBookmark(29826)] = 92;

	       filterInitialized[BitmapSerializer.ProcessBookmark(29833)] = 93;

	       filterInitialized[BitmapSerializer.ProcessBookmark(29854)] = 94;

	       // From index 95 onward the arguments no longer rise with the index, so no formula links
	       // the two; the pairing exists only as these lines write it.
	       filterInitialized[BitmapSerializer.ProcessBookmark(30225)] = 95;

	       filterInitialized[BitmapSerializer.ProcessBookmark(36199)] = 96;

	       // The argument 30225 is passed at indices 95, 97, 109, 111, 112, 117 and 125. If
	       // ProcessBookmark returns equal strings for equal arguments, each of these writes
	       // replaces the last, the key ends up holding 125, and the other six values are never
	       // stored under any key.
	       filterInitialized[BitmapSerializer.ProcessBookmark(30225)] = 97;

	       filterInitialized[BitmapSerializer.ProcessBookmark(30238)] = 98;

	       filterInitialized[BitmapSerializer.ProcessBookmark(29946)] = 99;

	       filterInitialized[BitmapSerializer.ProcessBookmark(30267)] = 100;

	       filterInitialized[BitmapSerializer.ProcessBookmark(30348)] = 101;

	       filterInitialized[BitmapSerializer.ProcessBookmark(30145)] = 102;

	       filterInitialized[BitmapSerializer.ProcessBookmark(30158)] = 103;

	       filterInitialized[BitmapSerializer.ProcessBookmark(30435)] = 104;

	       filterInitialized[BitmapSerializer.ProcessBookmark(30365)] = 105;

	       filterInitialized[BitmapSerializer.ProcessBookmark(31459)] = 106;

	       filterInitialized[BitmapSerializer.ProcessBookmark(30066)] = 107;

	       filterInitialized[BitmapSerializer.ProcessBookmark(30667)] = 108;

	       filterInitialized[BitmapSerializer.ProcessBookmark(30225)] = 109;

	       filterInitialized[BitmapSerializer.ProcessBookmark(31572)] = 110;

	       filterInitialized[BitmapSerializer.ProcessBookmark(30225)] = 111;

	       filterInitialized[BitmapSerializer.ProcessBookmark(30225)] = 112;

	       filterInitialized[BitmapSerializer.ProcessBookmark(29710)] = 113;

	       // The argument 29209 lies between 29190 (index 6) and 29230 (index 8), yet it maps to
	       // 114, another case where the index comes from position rather than argument order.
	       filterInitialized[BitmapSerializer.ProcessBookmark(29209)] = 114;

	       filterInitialized[BitmapSerializer.ProcessBookmark(30014)] = 115;

	       filterInitialized[BitmapSerializer.ProcessBookmark(30292)] = 116;

	       filterInitialized[BitmapSerializer.ProcessBookmark(30225)] = 117;

	       filterInitialized[BitmapSerializer.ProcessBookmark(30132)] = 118;

	       filterInitialized[BitmapSerializer.ProcessBookmark(30600)] = 119;

	       filterInitialized[BitmapSerializer.ProcessBookmark(30456)] = 120;

	       filterInitialized[BitmapSerializer.ProcessBookmark(30820)] = 121;

	       filterInitialized[BitmapSerializer.ProcessBookmark(31924)] = 122;

	       filterInitialized[BitmapSerializer.ProcessBookmark(30093)] = 123;

	       filterInitialized[BitmapSerializer.ProcessBookmark(30745)] = 124;

	       filterInitialized[BitmapSerializer.ProcessBookmark(30225)] = 125;

	       filterInitialized[BitmapSerializer.ProcessBookmark(32037)] = 126;

	       filterInitialized[BitmapSerializer.ProcessBookmark(31553)] = 127;

	       filterInitialized[BitmapSerializer.ProcessBookmark(29875)] = 128;

	       filterInitialized[BitmapSerializer.ProcessBookmark(29896)] = 129;

	       filterInitialized[BitmapSerializer.ProcessBookmark(29905)] = 130;

	       filterInitialized[BitmapSerializer.ProcessBookmark(29974)] = 131;

	       filterInitialized[BitmapSerializer.ProcessBookmark(29939)] = 132;

	       filterInitialized[BitmapSerializer.ProcessBookmark(30925)] = 133;

	       filterInitialized[BitmapSerializer.ProcessBookmark(29959)] = 134;

	       filterInitialized[BitmapSerializer.ProcessBookmark(30510)] = 135;

	       filterInitialized[BitmapSerializer.ProcessBookmark(31101)] = 136;

	       filterInitialized[BitmapSerializer.ProcessBookmark(30618)] = 137;

	       filterInitialized[BitmapSerializer.ProcessBookmark(30039)] = 138;

	       filterInitialized[BitmapSerializer.ProcessBookmark(30794)] = 139;

	       // The argument 29307 was already passed at index 13. Under the same condition as the
	       // repeated 30225, this write replaces 13 with 140 for that key, so a lookup would
	       // return 140.
	       filterInitialized[BitmapSerializer.ProcessBookmark(29307)] = 140;

	       filterInitialized[BitmapSerializer.ProcessBookmark(31018)] = 141;

	       filterInitialized[BitmapSerializer.ProcessBookmark(30467)] = 142;

	       filterInitialized[BitmapSerializer.ProcessBookmark(30944)] = 143;

	       filterInitialized[BitmapSerializer.ProcessBookmark(30861)] = 144;

	       filterInitialized[BitmapSerializer.ProcessBookmark(30995)] = 145;

	       filterInitialized[BitmapSerializer.ProcessBookmark(31074)] = 146;

	       filterInitialized[BitmapSerializer.ProcessBookmark(30424)] = 147;

	       filterInitialized[BitmapSerializer.ProcessBookmark(30815)] = 148;

	       filterInitialized[BitmapSerializer.ProcessBookmark(30206)] = 149;

	       filterInitialized[BitmapSerializer.ProcessBookmark(30177)] = 150;

	       filterInitialized[BitmapSerializer.ProcessBookmark(30536)] = 151;

	       filterInitialized[BitmapSerializer.ProcessBookmark(30771)] = 152;

	       filterInitialized[BitmapSerializer.ProcessBookmark(30672)] = 153;

	       filterInitialized[BitmapSerializer.ProcessBookmark(30319)] = 154;

	       filterInitialized[BitmapSerializer.ProcessBookmark(30891)] = 155;

	       filterInitialized[BitmapSerializer.ProcessBookmark(30846)] = 156;

	       filterInitialized[BitmapSerializer.ProcessBookmark(30968)] = 157;

	       filterInitialized[BitmapSerializer.ProcessBookmark(30388)] = 158;

	       filterInitialized[BitmapSerializer.ProcessBookmark(31175)] = 159;

	       filterInitialized[BitmapSerializer.ProcessBookmark(31120)] = 160;

	       filterInitialized[BitmapSerializer.ProcessBookmark(31133)] = 161;

	       filterInitialized[BitmapSerializer.ProcessBookmark(31199)] = 162;

	       filterInitialized[BitmapSerializer.ProcessBookmark(31156)] = 163;

	       filterInitialized[BitmapSerializer.ProcessBookmark(31188)] = 164;

	       filterInitialized[BitmapSerializer.ProcessBookmark(30613)] = 165;

	       filterInitialized[BitmapSerializer.ProcessBookmark(31212)] = 166;

	       filterInitialized[BitmapSerializer.ProcessBookmark(31284)] = 167;

	       filterInitialized[BitmapSerializer.ProcessBookmark(31229)] = 168;

	       filterInitialized[BitmapSerializer.ProcessBookmark(31242)] = 169;

	       filterInitialized[BitmapSerializer.ProcessBookmark(31265)] = 170;

	       filterInitialized[BitmapSerializer.ProcessBookmark(31352)] = 171;

	       filterInitialized[BitmapSerializer.ProcessBookmark(31297)] = 172;

	       filterInitialized[BitmapSerializer.ProcessBookmark(31310)] = 173;

	       filterInitialized[BitmapSerializer.ProcessBookmark(31333)] = 174;

	       filterInitialized[BitmapSerializer.ProcessBookmark(30839)] = 175;

	       filterInitialized[BitmapSerializer.ProcessBookmark(31365)] = 176;

	       filterInitialized[BitmapSerializer.ProcessBookmark(31433)] = 177;

	       filterInitialized[BitmapSerializer.ProcessBookmark(31378)] = 178;

	       filterInitialized[BitmapSerializer.ProcessBookmark(31391)] = 179;

	       filterInitialized[BitmapSerializer.ProcessBookmark(31446)] = 180;

	       filterInitialized[BitmapSerializer.ProcessBookmark(31414)] = 181;

	       filterInitialized[BitmapSerializer.ProcessBookmark(31057)] = 182;

	       filterInitialized[BitmapSerializer.ProcessBookmark(30654)] = 183;

	       filterInitialized[BitmapSerializer.ProcessBookmark(31527)] = 184;

	       // The argument drops from 31527 to 31472 while the index rises from 184 to 185;
	       // swapping the two lines would swap their indices without any error.
	       filterInitialized[BitmapSerializer.ProcessBookmark(31472)] = 185;

	       filterInitialized[BitmapSerializer.ProcessBookmark(31485)] = 186;

	       filterInitialized[BitmapSerializer.ProcessBookmark(31508)] = 187;

	       filterInitialized[BitmapSerializer.ProcessBookmark(31540)] = 188;

	       filterInitialized[BitmapSerializer.ProcessBookmark(30880)] = 189;

	       filterInitialized[BitmapSerializer.ProcessBookmark(30750)] = 190;

	       filterInitialized[BitmapSerializer.ProcessBookmark(31640)] = 191;

	       filterInitialized[BitmapSerializer.ProcessBookmark(31585)] = 192;

	       filterInitialized[BitmapSerializer.ProcessBookmark(31598)] = 193;

	       filterInitialized[BitmapSerializer.ProcessBookmark(31664)] = 194;

	       filterInitialized[BitmapSerializer.ProcessBookmark(31621)] = 195;

	       filterInitialized[BitmapSerializer.ProcessBookmark(31653)] = 196;

	       filterInitialized[BitmapSerializer.ProcessBookmark(30697)] = 197;

	       filterInitialized[BitmapSerializer.ProcessBookmark(31677)] = 198;

	       filterInitialized[BitmapSerializer.ProcessBookmark(31749)] = 199;

	       filterInitialized[BitmapSerializer.ProcessBookmark(31694)] = 200;

	       filterInitialized[BitmapSerializer.ProcessBookmark(31707)] = 201;

	       filterInitialized[BitmapSerializer.ProcessBookmark(31730)] = 202;

	       filterInitialized[BitmapSerializer.ProcessBookmark(31817)] = 203;

	       filterInitialized[BitmapSerializer.ProcessBookmark(31762)] = 204;

	       filterInitialized[BitmapSerializer.ProcessBookmark(31775)] = 205;

	       filterInitialized[BitmapSerializer.ProcessBookmark(31798)] = 206;

	       // The argument 31050 lies far below its neighbours 31798 and 31830; the index 207 it
	       // receives comes only from the line's place in the sequence.
	       filterInitialized[BitmapSerializer.ProcessBookmark(31050)] = 207;

	       filterInitialized[BitmapSerializer.ProcessBookmark(31830)] = 208;

	       filterInitialized[BitmapSerializer.ProcessBookmark(31898)] = 209;

	       filterInitialized[BitmapSerializer.ProcessBookmark(31843)] = 210;

	       filterInitialized[BitmapSerializer.ProcessBookmark(31856)] = 211;

	       filterInitialized[BitmapSerializer.ProcessBookmark(31911)] = 212;

	       filterInitialized[BitmapSerializer.ProcessBookmark(31879)] = 213;

	       filterInitialized[BitmapSerializer.ProcessBookmark(30912)] = 214;

	       filterInitialized[BitmapSerializer.ProcessBookmark(30732)] = 215;

	       filterInitialized[BitmapSerializer.ProcessBookmark(31992)] = 216;

	       filterInitialized[BitmapSerializer.ProcessBookmark(31937)] = 217;

	       filterInitialized[BitmapSerializer.ProcessBookmark(31950)] = 218;

	       filterInitialized[BitmapSerializer.ProcessBookmark(31973)] = 219;

	       filterInitialized[BitmapSerializer.ProcessBookmark(32005)] = 220;

	       filterInitialized[BitmapSerializer.ProcessBookmark(30957)] = 221;

	       // Last write, giving index 222. The table then holds at most 223 entries, one fewer for
	       // each call whose string repeats an earlier key, so code that expects every index from
	       // 0 to 222 to be present under some key cannot count on it.
	       filterInitialized[BitmapSerializer.ProcessBookmark(32018)] = 222;
	   }
	}
}
