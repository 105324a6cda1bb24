/*
 * Builds static lookup tables that map strings to small integer indices, and exposes the
 * firstVersion array of OtfEncodingRecordTable entries through an override. UncheckToolbox fills
 * the static field lineID and BatchBuildNetwork fills the static field sessionDisposed. Each
 * starts from a new Dictionary<string, int> and adds one entry per statement: the key is the
 * string IconManager.UpdateDrive returns for an integer argument, and the value is a literal that
 * counts statements from 0 to 222. Both builders pass the same arguments in the same order. A
 * table has to be built before any code reads it, and calling a builder again replaces its table
 * with a freshly filled one.
 */
using MivaFen.Graphics.Fonts.Otf;

using System.Collections.Generic;

namespace MivaFen.Render.Mono
{
	internal partial class MemoryAttribute : MenuItemSite
	{
		/// <summary>
		/// The getter returns the firstVersion field itself, not a copy. Every caller therefore
		/// shares one array, and a change made to an element through one caller is seen by every
		/// later reader of PublishDockingPane.
		/// </summary>
		internal override OtfEncodingRecordTable [] PublishDockingPane {
			get { return firstVersion; }
		}
		
		/// <summary>
		/// Builds the lineID table. A fresh dictionary goes into the static field, then 223
		/// statements each add one key from IconManager.UpdateDrive with a literal value equal to
		/// that statement's position. The method takes no input and returns nothing; its only
		/// effect is the new table.
		/// </summary>
		static void UncheckToolbox ()
		{
		// The new dictionary replaces whatever lineID held before, so entries from an earlier call
		// never carry over. No comparer is passed, so string keys use default ordinal,
		// case-sensitive equality, and keys that differ only in case are separate entries.
		lineID = new Dictionary <string, int> ();

		// The value does not come from the argument: this first statement stores 0 whatever
		// UpdateDrive returns for 29100. The indexer setter is used rather than Add, so a key
		// equal to one already present replaces the old value instead of throwing. A null key
		// would still throw ArgumentNullException.
		lineID [IconManager.UpdateDrive (29100)] = 0;

		lineID [IconManager.UpdateDrive (29111)] = 1;

		lineID [IconManager.UpdateDrive (29124)] = 2;

		lineID [IconManager.UpdateDrive (29141)] = 3;

		lineID [IconManager.UpdateDrive (29162)] = 4;

		lineID [IconManager.UpdateDrive (29175)] = 5;

		lineID [IconManager.UpdateDrive (29190)] = 6;

		// The arguments do not always rise. Here 29991 sits between 29190 and 29230, and the value
		// is still 7 because the literal values only count statements. Since the values are
		// literals, inserting a line means renumbering every later value by hand to keep the
		// sequence unbroken.
		lineID [IconManager.UpdateDrive (29991)] = 7;

		lineID [IconManager.UpdateDrive (29230)] = 8;

		lineID [IconManager.UpdateDrive (29249)] = 9;

		lineID [IconManager.UpdateDrive (29270)] = 10;

		lineID [IconManager.UpdateDrive (29287)] = 11;

		lineID [IconManager.UpdateDrive (29296)] = 12;

		lineID [IconManager.UpdateDrive (29307)] = 13;

		lineID [IconManager.UpdateDrive (29320)] = 14;

		lineID [IconManager.UpdateDrive (29333)] = 15;

		lineID [IconManager.UpdateDrive (29344)] = 16;

		lineID [IconManager.UpdateDrive (29353)] = 17;

		lineID [IconManager.UpdateDrive (29360)] = 18;

		lineID [IconManager.UpdateDrive (29367)] = 19;

		lineID [IconManager.UpdateDrive (29378)] = 20;

		lineID [IconManager.UpdateDrive (29387)] = 21;

		lineID [IconManager.UpdateDrive (29396)] = 22;

		lineID [IconManager.UpdateDrive (29403)] = 23;

		lineID [IconManager.UpdateDrive (29414)] = 24;

		lineID [IconManager.UpdateDrive (29425)] = 25;

		lineID [IconManager.UpdateDrive (29434)] = 26;

		lineID [IconManager.UpdateDrive (29445)] = 27;

		lineID [IconManager.UpdateDrive (29464)] = 28;

		lineID [IconManager.UpdateDrive (29473)] = 29;

		lineID [IconManager.UpdateDrive (29484)] = 30;

		lineID [IconManager.UpdateDrive (29499)] = 31;

		lineID [IconManager.UpdateDrive (29516)] = 32;

		// From index 33 through 59 the argument rises by 3 per entry, so index n uses 29521 + 3 ×
		// (n − 33). For n = 40 that is 29521 + 21 = 29542, which matches the entry below. For n =
		// 59 it gives 29599, the last entry of the run.
		lineID [IconManager.UpdateDrive (29521)] = 33;

		lineID [IconManager.UpdateDrive (29524)] = 34;

		lineID [IconManager.UpdateDrive (29527)] = 35;

		lineID [IconManager.UpdateDrive (29530)] = 36;

		lineID [IconManager.UpdateDrive (29533)] = 37;

		lineID [IconManager.UpdateDrive (29536)] = 38;

		lineID [IconManager.UpdateDrive (29539)] = 39;

		lineID [IconManager.UpdateDrive (29542)] = 40;

		lineID [IconManager.UpdateDrive (29545)] = 41;

		lineID [IconManager.UpdateDrive (29548)] = 42;

		lineID [IconManager.UpdateDrive (29551)] = 43;

		lineID [IconManager.UpdateDrive (29554)] = 44;

		lineID [IconManager.UpdateDrive (29557)] = 45;

		lineID [IconManager.UpdateDrive (29560)] = 46;

		lineID [IconManager.UpdateDrive (29563)] = 47;

		lineID [IconManager.UpdateDrive (29566)] = 48;

		lineID [IconManager.UpdateDrive (29569)] = 49;

		lineID [IconManager.UpdateDrive (29572)] = 50;

		lineID [IconManager.UpdateDrive (29575)] = 51;

		lineID [IconManager.UpdateDrive (29578)] = 52;

		lineID [IconManager.UpdateDrive (29581)] = 53;

		lineID [IconManager.UpdateDrive (29584)] = 54;

		lineID [IconManager.UpdateDrive (29587)] = 55;

		lineID [IconManager.UpdateDrive (29590)] = 56;

		lineID [IconManager.UpdateDrive (29593)] = 57;

		lineID [IconManager.UpdateDrive (29596)] = 58;

		lineID [IconManager.UpdateDrive (29599)] = 59;

		// The step of 3 ends after index 59. Indices 60 to 63 take 29622, 29641, 29666 and 29689,
		// which are gaps of 19, 25 and 23.
		lineID [IconManager.UpdateDrive (29622)] = 60;

		lineID [IconManager.UpdateDrive (29641)] = 61;

		lineID [IconManager.UpdateDrive (29666)] = 62;

		lineID [IconManager.UpdateDrive (29689)] = 63;

		// Index 64 takes 30413, which is out of line with its neighbours. From 65 the step-of-3
		// run starts again at 29729 and ends at 91 with 29729 + 3 × 26 = 29807.
		lineID [IconManager.UpdateDrive (30413)] = 64;

		lineID [IconManager.UpdateDrive (29729)] = 65;

		lineID [IconManager.UpdateDrive (29732)] = 66;

		lineID [IconManager.UpdateDrive (29735)] = 67;

		lineID [IconManager.UpdateDrive (29738)] = 68;

		lineID [IconManager.UpdateDrive (29741)] = 69;

		lineID [IconManager.UpdateDrive (29744)] = 70;

		lineID [IconManager.UpdateDrive (29747)] = 71;

		lineID [IconManager.UpdateDrive (29750)] = 72;

		lineID [IconManager.UpdateDrive (29753)] = 73;

		lineID [IconManager.UpdateDrive (29756)] = 74;

		lineID [IconManager.UpdateDrive (29759)] = 75;

		lineID [IconManager.UpdateDrive (29762)] = 76;

		lineID [IconManager.UpdateDrive (29765)] = 77;

		lineID [IconManager.UpdateDrive (29768)] = 78;

		lineID [IconManager.UpdateDrive (29771)] = 79;

		lineID [IconManager.UpdateDrive (29774)] = 80;

		lineID [IconManager.UpdateDrive (29777)] = 81;

		lineID [IconManager.UpdateDrive (29780)] = 82;

		lineID [IconManager.UpdateDrive (29783)] = 83;

		lineID [IconManager.UpdateDrive (29786)] = 84;

		lineID [IconManager.UpdateDrive (29789)] = 85;

		lineID [IconManager.UpdateDrive (29792)] = 86;

		lineID [IconManager.UpdateDrive (29795)] = 87;

		lineID [IconManager.UpdateDrive (29798)] = 88;

		lineID [IconManager.UpdateDrive (29801)] = 89;

		lineID [IconManager.UpdateDrive (29804)] = 90;

		lineID [IconManager.UpdateDrive (29807)] = 91;

		lineID [IconManager.UpdateDrive (29826)] = 92;

		lineID [IconManager.UpdateDrive (29833)] = 93;

		lineID [IconManager.UpdateDrive (29854)] = 94;

		// 30225 first appears here with value 95 and is passed again for 97, 109, 111, 112, 117
		// and 125. If UpdateDrive returns equal strings for equal arguments, each later statement
		// overwrites this entry. The key then ends up mapped to 125, and no key maps to 95, 97,
		// 109, 111, 112 or 117.
		lineID [IconManager.UpdateDrive (30225)] = 95;

		// 36199 is the largest argument in the sequence. As with every other entry, only the
		// statement's position decides the stored value, here 96.
		lineID [IconManager.UpdateDrive (36199)] = 96;

		// This is the second use of 30225. If UpdateDrive gives equal results, this replaces the
		// 95 stored two statements earlier with 97 and leaves the dictionary's Count unchanged,
		// because the setter updates an existing key.
		lineID [IconManager.UpdateDrive (30225)] = 97;

		lineID [IconManager.UpdateDrive (30238)] = 98;

		lineID [IconManager.UpdateDrive (29946)] = 99;

		lineID [IconManager.UpdateDrive (30267)] = 100;

		lineID [IconManager.UpdateDrive (30348)] = 101;

		lineID [IconManager.UpdateDrive (30145)] = 102;

		lineID [IconManager.UpdateDrive (30158)] = 103;

		lineID [IconManager.UpdateDrive (30435)] = 104;

		lineID [IconManager.UpdateDrive (30365)] = 105;

		lineID [IconManager.UpdateDrive (31459)] = 106;

		lineID [IconManager.UpdateDrive (30066)] = 107;

		lineID [IconManager.UpdateDrive (30667)] = 108;

		// This is the third use of 30225, giving 109 by the same overwrite. The two uses right
		// after index 110 replace it with 111 and then 112 in turn.
		lineID [IconManager.UpdateDrive (30225)] = 109;

		lineID [IconManager.UpdateDrive (31572)] = 110;

		lineID [IconManager.UpdateDrive (30225)] = 111;

		lineID [IconManager.UpdateDrive (30225)] = 112;

		lineID [IconManager.UpdateDrive (29710)] = 113;

		lineID [IconManager.UpdateDrive (29209)] = 114;

		lineID [IconManager.UpdateDrive (30014)] = 115;

		lineID [IconManager.UpdateDrive (30292)] = 116;

		lineID [IconManager.UpdateDrive (30225)] = 117;

		lineID [IconManager.UpdateDrive (30132)] = 118;

		lineID [IconManager.UpdateDrive (30600)] = 119;

		lineID [IconManager.UpdateDrive (30456)] = 120;

		lineID [IconManager.UpdateDrive (30820)] = 121;

		lineID [IconManager.UpdateDrive (31924)] = 122;

		lineID [IconManager.UpdateDrive (30093)] = 123;

		lineID [IconManager.UpdateDrive (30745)] = 124;

		// This is the last use of 30225. If UpdateDrive gives equal results, 125 is the value that
		// key keeps once the method returns.
		lineID [IconManager.UpdateDrive (30225)] = 125;

		// 32037 appears only here. Apart from 36199, it is the largest argument, and it keeps
		// value 126 because no later statement repeats it.
		lineID [IconManager.UpdateDrive (32037)] = 126;

		lineID [IconManager.UpdateDrive (31553)] = 127;

		lineID [IconManager.UpdateDrive (29875)] = 128;

		lineID [IconManager.UpdateDrive (29896)] = 129;

		lineID [IconManager.UpdateDrive (29905)] = 130;

		lineID [IconManager.UpdateDrive (29974)] = 131;

		lineID [IconManager.UpdateDrive (29939)] = 132;

		lineID [IconManager.UpdateDrive (30925)] = 133;

		lineID [IconManager.UpdateDrive (29959)] = 134;

		lineID [IconManager.UpdateDrive (30510)] = 135;

		lineID [IconManager.UpdateDrive (31101)] = 136;

		lineID [IconManager.UpdateDrive (30618)] = 137;

		lineID [IconManager.UpdateDrive (30039)] = 138;

		lineID [IconManager.UpdateDrive (30794)] = 139;

		// 29307 was also passed for index 13. If UpdateDrive gives equal results, this statement
		// moves that key from 13 to 140, so a lookup through lineID never yields 13.
		lineID [IconManager.UpdateDrive (29307)] = 140;

		lineID [IconManager.UpdateDrive (31018)] = 141;

		lineID [IconManager.UpdateDrive (30467)] = 142;

		lineID [IconManager.UpdateDrive (30944)] = 143;

		lineID [IconManager.UpdateDrive (30861)] = 144;

		lineID [IconManager.UpdateDrive (30995)] = 145;

		lineID [IconManager.UpdateDrive (31074)] = 146;

		lineID [IconManager.UpdateDrive (30424)] = 147;

		lineID [IconManager.UpdateDrive (30815)] = 148;

		lineID [IconManager.UpdateDrive (30206)] = 149;

		lineID [IconManager.UpdateDrive (30177)] = 150;

		lineID [IconManager.UpdateDrive (30536)] = 151;

		lineID [IconManager.UpdateDrive (30771)] = 152;

		lineID [IconManager.UpdateDrive (30672)] = 153;

		lineID [IconManager.UpdateDrive (30319)] = 154;

		lineID [IconManager.UpdateDrive (30891)] = 155;

		lineID [IconManager.UpdateDrive (30846)] = 156;

		lineID [IconManager.UpdateDrive (30968)] = 157;

		lineID [IconManager.UpdateDrive (30388)] = 158;

		lineID [IconManager.UpdateDrive (31175)] = 159;

		lineID [IconManager.UpdateDrive (31120)] = 160;

		lineID [IconManager.UpdateDrive (31133)] = 161;

		lineID [IconManager.UpdateDrive (31199)] = 162;

		lineID [IconManager.UpdateDrive (31156)] = 163;

		lineID [IconManager.UpdateDrive (31188)] = 164;

		lineID [IconManager.UpdateDrive (30613)] = 165;

		// Each remaining statement adds one more pair in the same way. A later lookup for a string
		// not produced here misses: the indexer throws KeyNotFoundException, while TryGetValue
		// returns false.
		lineID [IconManager.UpdateDrive (31212)] = 166;

		lineID [IconManager.UpdateDrive (31284)] = 167;

		lineID [IconManager.UpdateDrive (31229)] = 168;

		lineID [IconManager.UpdateDrive (31242)] = 169;

		lineID [IconManager.UpdateDrive (31265)] = 170;

		lineID [IconManager.UpdateDrive (31352)] = 171;

		lineID [IconManager.UpdateDrive (31297)] = 172;

		lineID [IconManager.UpdateDrive (31310)] = 173;

		lineID [IconManager.UpdateDrive (31333)] = 174;

		lineID [IconManager.UpdateDrive (30839)] = 175;

		lineID [IconManager.UpdateDrive (31365)] = 176;

		lineID [IconManager.UpdateDrive (31433)] = 177;

		lineID [IconManager.UpdateDrive (31378)] = 178;

		lineID [IconManager.UpdateDrive (31391)] = 179;

		lineID [IconManager.UpdateDrive (31446)] = 180;

		lineID [IconManager.UpdateDrive (31414)] = 181;

		lineID [IconManager.UpdateDrive (31057)] = 182;

		lineID [IconManager.UpdateDrive (30654)] = 183;

		lineID [IconManager.UpdateDrive (31527)] = 184;

		lineID [IconManager.UpdateDrive (31472)] = 185;

		lineID [IconManager.UpdateDrive (31485)] = 186;

		lineID [IconManager.UpdateDrive (31508)] = 187;

		lineID [IconManager.UpdateDrive (31540)] = 188;

		lineID [IconManager.UpdateDrive (30880)] = 189;

		lineID [IconManager.UpdateDrive (30750)] = 190;

		lineID [IconManager.UpdateDrive (31640)] = 191;

		lineID [IconManager.UpdateDrive (31585)] = 192;

		lineID [IconManager.UpdateDrive (31598)] = 193;

		lineID [IconManager.UpdateDrive (31664)] = 194;

		lineID [IconManager.UpdateDrive (31621)] = 195;

		lineID [IconManager.UpdateDrive (31653)] = 196;

		lineID [IconManager.UpdateDrive (30697)] = 197;

		lineID [IconManager.UpdateDrive (31677)] = 198;

		lineID [IconManager.UpdateDrive (31749)] = 199;

		lineID [IconManager.UpdateDrive (31694)] = 200;

		lineID [IconManager.UpdateDrive (31707)] = 201;

		lineID [IconManager.UpdateDrive (31730)] = 202;

		lineID [IconManager.UpdateDrive (31817)] = 203;

		lineID [IconManager.UpdateDrive (31762)] = 204;

		lineID [IconManager.UpdateDrive (31775)] = 205;

		lineID [IconManager.UpdateDrive (31798)] = 206;

		lineID [IconManager.UpdateDrive (31050)] = 207;

		lineID [IconManager.UpdateDrive (31830)] = 208;

		lineID [IconManager.UpdateDrive (31898)] = 209;

		lineID [IconManager.UpdateDrive (31843)] = 210;

		lineID [IconManager.UpdateDrive (31856)] = 211;

		lineID [IconManager.UpdateDrive (31911)] = 212;

		lineID [IconManager.UpdateDrive (31879)] = 213;

		lineID [IconManager.UpdateDrive (30912)] = 214;

		lineID [IconManager.UpdateDrive (30732)] = 215;

		lineID [IconManager.UpdateDrive (31992)] = 216;

		lineID [IconManager.UpdateDrive (31937)] = 217;

		lineID [IconManager.UpdateDrive (31950)] = 218;

		lineID [IconManager.UpdateDrive (31973)] = 219;

		lineID [IconManager.UpdateDrive (32005)] = 220;

		lineID [IconManager.UpdateDrive (30957)] = 221;

		// This is the final entry, 222. The table holds at most 223 keys. If each repeated
		// argument (30225 seven times, 29307 twice) yields a single key, the table ends with 223 −
		// 7 = 216 keys, while the largest value is still 222.
		lineID [IconManager.UpdateDrive (32018)] = 222;
}
		
		/// <summary>
		/// Builds the sessionDisposed table with the same arguments, order and literal values as
		/// UncheckToolbox, but into its own dictionary instance. Changing one table's contents
		/// never affects the other, and editing one builder's list leaves the other list as it was.
		/// </summary>
		static void BatchBuildNetwork ()
		{
		// Each call rebuilds sessionDisposed from an empty dictionary with default string
		// equality. Calling this builder twice, or calling it after UncheckToolbox, leaves no
		// stale or merged entries in this table.
		sessionDisposed = new Dictionary <string, int> ();

		// This is the same first pair as in lineID: the key from UpdateDrive(29100) gets 0.
		// UpdateDrive is called again here, rather than reusing the strings produced while
		// building lineID.
		sessionDisposed [IconManager.UpdateDrive (29100)] = 0;

		sessionDisposed [IconManager.UpdateDrive (29111)] = 1;

		sessionDisposed [IconManager.UpdateDrive (29124)] = 2;

		sessionDisposed [IconManager.UpdateDrive (29141)] = 3;

		sessionDisposed [IconManager.UpdateDrive (29162)] = 4;

		sessionDisposed [IconManager.UpdateDrive (29175)] = 5;

		sessionDisposed [IconManager.UpdateDrive (29190)] = 6;

		// As in lineID, 29991 breaks the rising order at index 7, and the value follows statement
		// position only.
		sessionDisposed [IconManager.UpdateDrive (29991)] = 7;

		sessionDisposed [IconManager.UpdateDrive (29230)] = 8;

		sessionDisposed [IconManager.UpdateDrive (29249)] = 9;

		sessionDisposed [IconManager.UpdateDrive (29270)] = 10;

		sessionDisposed [IconManager.UpdateDrive (29287)] = 11;

		sessionDisposed [IconManager.UpdateDrive (29296)] = 12;

		sessionDisposed [IconManager.UpdateDrive (29307)] = 13;

		sessionDisposed [IconManager.UpdateDrive (29320)] = 14;

		sessionDisposed [IconManager.UpdateDrive (29333)] = 15;

		sessionDisposed [IconManager.UpdateDrive (29344)] = 16;

		sessionDisposed [IconManager.UpdateDrive (29353)] = 17;

		sessionDisposed [IconManager.UpdateDrive (29360)] = 18;

		sessionDisposed [IconManager.UpdateDrive (29367)] = 19;

		sessionDisposed [IconManager.UpdateDrive (29378)] = 20;

		sessionDisposed [IconManager.UpdateDrive (29387)] = 21;

		sessionDisposed [IconManager.UpdateDrive (29396)] = 22;

		sessionDisposed [IconManager.UpdateDrive (29403)] = 23;

		sessionDisposed [IconManager.UpdateDrive (29414)] = 24;

		sessionDisposed [IconManager.UpdateDrive (29425)] = 25;

		sessionDisposed [IconManager.UpdateDrive (29434)] = 26;

		sessionDisposed [IconManager.UpdateDrive (29445)] = 27;

		sessionDisposed [IconManager.UpdateDrive (29464)] = 28;

		sessionDisposed [IconManager.UpdateDrive (29473)] = 29;

		sessionDisposed [IconManager.UpdateDrive (29484)] = 30;

		sessionDisposed [IconManager.UpdateDrive (29499)] = 31;

		sessionDisposed [IconManager.UpdateDrive (29516)] = 32;

		// This starts the step-of-3 run for indices 33 to 59, identical to the run in lineID:
		// index 33 uses 29521 and index 59 uses 29599.
		sessionDisposed [IconManager.UpdateDrive (29521)] = 33;

		sessionDisposed [IconManager.UpdateDrive (29524)] = 34;

		sessionDisposed [IconManager.UpdateDrive (29527)] = 35;

		sessionDisposed [IconManager.UpdateDrive (29530)] = 36;

		sessionDisposed [IconManager.UpdateDrive (29533)] = 37;

		sessionDisposed [IconManager.UpdateDrive (29536)] = 38;

		sessionDisposed [IconManager.UpdateDrive (29539)] = 39;

		sessionDisposed [IconManager.UpdateDrive (29542)] = 40;

		sessionDisposed [IconManager.UpdateDrive (29545)] = 41;

		sessionDisposed [IconManager.UpdateDrive (29548)] = 42;

		sessionDisposed [IconManager.UpdateDrive (29551)] = 43;

		sessionDisposed [IconManager.UpdateDrive (29554)] = 44;

		sessionDisposed [IconManager.UpdateDrive (29557)] = 45;

		sessionDisposed [IconManager.UpdateDrive (29560)] = 46;

		sessionDisposed [IconManager.UpdateDrive (29563)] = 47;

		sessionDisposed [IconManager.UpdateDrive (29566)] = 48;

		sessionDisposed [IconManager.UpdateDrive (29569)] = 49;

		sessionDisposed [IconManager.UpdateDrive (29572)] = 50;

		sessionDisposed [IconManager.UpdateDrive (29575)] = 51;

		sessionDisposed [IconManager.UpdateDrive (29578)] = 52;

		sessionDisposed [IconManager.UpdateDrive (29581)] = 53;

		sessionDisposed [IconManager.UpdateDrive (29584)] = 54;

		sessionDisposed [IconManager.UpdateDrive (29587)] = 55;

		sessionDisposed [IconManager.UpdateDrive (29590)] = 56;

		sessionDisposed [IconManager.UpdateDrive (29593)] = 57;

		sessionDisposed [IconManager.UpdateDrive (29596)] = 58;

		sessionDisposed [IconManager.UpdateDrive (29599)] = 59;

		sessionDisposed [IconManager.UpdateDrive (29622)] = 60;

		sessionDisposed [IconManager.UpdateDrive (29641)] = 61;

		sessionDisposed [IconManager.UpdateDrive (29666)] = 62;

		sessionDisposed [IconManager.UpdateDrive (29689)] = 63;

		// As in lineID, index 64 takes 30413, and the step-of-3 run starts again at 29729 for
		// index 65.
		sessionDisposed [IconManager.UpdateDrive (30413)] = 64;

		sessionDisposed [IconManager.UpdateDrive (29729)] = 65;

		sessionDisposed [IconManager.UpdateDrive (29732)] = 66;

		sessionDisposed [IconManager.UpdateDrive (29735)] = 67;

		sessionDisposed [IconManager.UpdateDrive (29738)] = 68;

		sessionDisposed [IconManager.UpdateDrive (29741)] = 69;

		sessionDisposed [IconManager.UpdateDrive (29744)] = 70;

		sessionDisposed [IconManager.UpdateDrive (29747)] = 71;

		sessionDisposed [IconManager.UpdateDrive (29750)] = 72;

		sessionDisposed [IconManager.UpdateDrive (29753)] = 73;

		sessionDisposed [IconManager.UpdateDrive (29756)] = 74;

		sessionDisposed [IconManager.UpdateDrive (29759)] = 75;

		sessionDisposed [IconManager.UpdateDrive (29762)] = 76;

		sessionDisposed [IconManager.UpdateDrive (29765)] = 77;

		sessionDisposed [IconManager.UpdateDrive (29768)] = 78;

		sessionDisposed [IconManager.UpdateDrive (29771)] = 79;

		sessionDisposed [IconManager.UpdateDrive (29774)] = 80;

		sessionDisposed [IconManager.UpdateDrive (29777)] = 81;

		sessionDisposed [IconManager.UpdateDrive (29780)] = 82;

		sessionDisposed [IconManager.UpdateDrive (29783)] = 83;

		sessionDisposed [IconManager.UpdateDrive (29786)] = 84;

		sessionDisposed [IconManager.UpdateDrive (29789)] = 85;

		sessionDisposed [IconManager.UpdateDrive (29792)] = 86;

		sessionDisposed [IconManager.UpdateDrive (29795)] = 87;

		sessionDisposed [IconManager.UpdateDrive (29798)] = 88;

		sessionDisposed [IconManager.UpdateDrive (29801)] = 89;

		sessionDisposed [IconManager.UpdateDrive (29804)] = 90;

		sessionDisposed [IconManager.UpdateDrive (29807)] = 91;

		sessionDisposed [IconManager.UpdateDrive (29826)] = 92;

		sessionDisposed [IconManager.UpdateDrive (29833)] = 93;

		sessionDisposed [IconManager.UpdateDrive (29854)] = 94;

		// Repeated arguments behave as in lineID. 30225 appears here for 95 and again for 97, 109,
		// 111, 112, 117 and 125, and if UpdateDrive gives equal results only 125 remains for that
		// key.
		sessionDisposed [IconManager.UpdateDrive (30225)] = 95;

		sessionDisposed [IconManager.UpdateDrive (36199)] = 96;

		// This second use of 30225 replaces 95 with 97 under equal UpdateDrive results, leaving
		// the key count as it was.
		sessionDisposed [IconManager.UpdateDrive (30225)] = 97;

		sessionDisposed [IconManager.UpdateDrive (30238)] = 98;

		sessionDisposed [IconManager.UpdateDrive (29946)] = 99;

		sessionDisposed [IconManager.UpdateDrive (30267)] = 100;

		sessionDisposed [IconManager.UpdateDrive (30348)] = 101;

		sessionDisposed [IconManager.UpdateDrive (30145)] = 102;

		sessionDisposed [IconManager.UpdateDrive (30158)] = 103;

		sessionDisposed [IconManager.UpdateDrive (30435)] = 104;

		sessionDisposed [IconManager.UpdateDrive (30365)] = 105;

		sessionDisposed [IconManager.UpdateDrive (31459)] = 106;

		sessionDisposed [IconManager.UpdateDrive (30066)] = 107;

		sessionDisposed [IconManager.UpdateDrive (30667)] = 108;

		sessionDisposed [IconManager.UpdateDrive (30225)] = 109;

		sessionDisposed [IconManager.UpdateDrive (31572)] = 110;

		sessionDisposed [IconManager.UpdateDrive (30225)] = 111;

		sessionDisposed [IconManager.UpdateDrive (30225)] = 112;

		sessionDisposed [IconManager.UpdateDrive (29710)] = 113;

		sessionDisposed [IconManager.UpdateDrive (29209)] = 114;

		sessionDisposed [IconManager.UpdateDrive (30014)] = 115;

		sessionDisposed [IconManager.UpdateDrive (30292)] = 116;

		sessionDisposed [IconManager.UpdateDrive (30225)] = 117;

		sessionDisposed [IconManager.UpdateDrive (30132)] = 118;

		sessionDisposed [IconManager.UpdateDrive (30600)] = 119;

		sessionDisposed [IconManager.UpdateDrive (30456)] = 120;

		sessionDisposed [IconManager.UpdateDrive (30820)] = 121;

		sessionDisposed [IconManager.UpdateDrive (31924)] = 122;

		sessionDisposed [IconManager.UpdateDrive (30093)] = 123;

		sessionDisposed [IconManager.UpdateDrive (30745)] = 124;

		sessionDisposed [IconManager.UpdateDrive (30225)] = 125;

		sessionDisposed [IconManager.UpdateDrive (32037)] = 126;

		sessionDisposed [IconManager.UpdateDrive (31553)] = 127;

		sessionDisposed [IconManager.UpdateDrive (29875)] = 128;

		sessionDisposed [IconManager.UpdateDrive (29896)] = 129;

		sessionDisposed [IconManager.UpdateDrive (29905)] = 130;

		sessionDisposed [IconManager.UpdateDrive (29974)] = 131;

		sessionDisposed [IconManager.UpdateDrive (29939)] = 132;

		sessionDisposed [IconManager.UpdateDrive (30925)] = 133;

		sessionDisposed [IconManager.UpdateDrive (29959)] = 134;

		sessionDisposed [IconManager.UpdateDrive (30510)] = 135;

		sessionDisposed [IconManager.UpdateDrive (31101)] = 136;

		sessionDisposed [IconManager.UpdateDrive (30618)] = 137;

		sessionDisposed [IconManager.UpdateDrive (30039)] = 138;

		sessionDisposed [IconManager.UpdateDrive (30794)] = 139;

		// 29307 repeats the argument used for index 13. If UpdateDrive gives equal results, that
		// key holds 140 afterwards, just as in lineID.
		sessionDisposed [IconManager.UpdateDrive (29307)] = 140;

		sessionDisposed [IconManager.UpdateDrive (31018)] = 141;

		sessionDisposed [IconManager.UpdateDrive (30467)] = 142;

		sessionDisposed [IconManager.UpdateDrive (30944)] = 143;

		sessionDisposed [IconManager.UpdateDrive (30861)] = 144;

		sessionDisposed [IconManager.UpdateDrive (30995)] = 145;

		sessionDisposed [IconManager.UpdateDrive (31074)] = 146;

		sessionDisposed [IconManager.UpdateDrive (30424)] = 147;

		sessionDisposed [IconManager.UpdateDrive (30815)] = 148;

		sessionDisposed [IconManager.UpdateDrive (30206)] = 149;

		sessionDisposed [IconManager.UpdateDrive (30177)] = 150;

		sessionDisposed [IconManager.UpdateDrive (30536)] = 151;

		sessionDisposed [IconManager.UpdateDrive (30771)] = 152;

		sessionDisposed [IconManager.UpdateDrive (30672)] = 153;

		sessionDisposed [IconManager.UpdateDrive (30319)] = 154;

		sessionDisposed [IconManager.UpdateDrive (30891)] = 155;

		sessionDisposed [IconManager.UpdateDrive (30846)] = 156;

		sessionDisposed [IconManager.UpdateDrive (30968)] = 157;

		sessionDisposed [IconManager.UpdateDrive (30388)] = 158;

		sessionDisposed [IconManager.UpdateDrive (31175)] = 159;

		sessionDisposed [IconManager.UpdateDrive (31120)] = 160;

		sessionDisposed [IconManager.UpdateDrive (31133)] = 161;

		sessionDisposed [IconManager.UpdateDrive (31199)] = 162;

		sessionDisposed [IconManager.UpdateDrive (31156)] = 163;

		sessionDisposed [IconManager.UpdateDrive (31188)] = 164;

		sessionDisposed [IconManager.UpdateDrive (30613)] = 165;

		sessionDisposed [IconManager.UpdateDrive (31212)] = 166;

		sessionDisposed [IconManager.UpdateDrive (31284)] = 167;

		sessionDisposed [IconManager.UpdateDrive (31229)] = 168;

		sessionDisposed [IconManager.UpdateDrive (31242)] = 169;

		sessionDisposed [IconManager.UpdateDrive (31265)] = 170;

		sessionDisposed [IconManager.UpdateDrive (31352)] = 171;

		sessionDisposed [IconManager.UpdateDrive (31297)] = 172;

		sessionDisposed [IconManager.UpdateDrive (31310)] = 173;

		sessionDisposed [IconManager.UpdateDrive (31333)] = 174;

		sessionDisposed [IconManager.UpdateDrive (30839)] = 175;

		sessionDisposed [IconManager.UpdateDrive (31365)] = 176;

		sessionDisposed [IconManager.UpdateDrive (31433)] = 177;

		sessionDisposed [IconManager.UpdateDrive (31378)] = 178;

		sessionDisposed [IconManager.UpdateDrive (31391)] = 179;

		sessionDisposed [IconManager.UpdateDrive (31446)] = 180;

		sessionDisposed [IconManager.UpdateDrive (31414)] = 181;

		sessionDisposed [IconManager.UpdateDrive (31057)] = 182;

		sessionDisposed [IconManager.UpdateDrive (30654)] = 183;

		sessionDisposed [IconManager.UpdateDrive (31527)] = 184;

		sessionDisposed [IconManager.UpdateDrive (31472)] = 185;

		sessionDisposed [IconManager.UpdateDrive (31485)] = 186;

		sessionDisposed [IconManager.UpdateDrive (31508)] = 187;

		sessionDisposed [IconManager.UpdateDrive (31540)] = 188;

		sessionDisposed [IconManager.UpdateDrive (30880)] = 189;

		sessionDisposed [IconManager.UpdateDrive (30750)] = 190;

		sessionDisposed [IconManager.UpdateDrive (31640)] = 191;

		sessionDisposed [IconManager.UpdateDrive (31585)] = 192;

		sessionDisposed [IconManager.UpdateDrive (31598)] = 193;

		sessionDisposed [IconManager.UpdateDrive (31664)] = 194;

		sessionDisposed [IconManager.UpdateDrive (31621)] = 195;

		sessionDisposed [IconManager.UpdateDrive (31653)] = 196;

		sessionDisposed [IconManager.UpdateDrive (30697)] = 197;

		sessionDisposed [IconManager.UpdateDrive (31677)] = 198;

		sessionDisposed [IconManager.UpdateDrive (31749)] = 199;

		sessionDisposed [IconManager.UpdateDrive (31694)] = 200;

		sessionDisposed [IconManager.UpdateDrive (31707)] = 201;

		sessionDisposed [IconManager.UpdateDrive (31730)] = 202;

		sessionDisposed [IconManager.UpdateDrive (31817)] = 203;

		sessionDisposed [IconManager.UpdateDrive (31762)] = 204;

		sessionDisposed [IconManager.UpdateDrive (31775)] = 205;

		sessionDisposed [IconManager.UpdateDrive (31798)] = 206;

		sessionDisposed [IconManager.UpdateDrive (31050)] = 207;

		sessionDisposed [IconManager.UpdateDrive (31830)] = 208;

		sessionDisposed [IconManager.UpdateDrive (31898)] = 209;

		sessionDisposed [IconManager.UpdateDrive (31843)] = 210;

		sessionDisposed [IconManager.UpdateDrive (31856)] = 211;

		sessionDisposed [IconManager.UpdateDrive (31911)] = 212;

		sessionDisposed [IconManager.UpdateDrive (31879)] = 213;

		sessionDisposed [IconManager.UpdateDrive (30912)] = 214;

		sessionDisposed [IconManager.UpdateDrive (30732)] = 215;

		sessionDisposed [IconManager.UpdateDrive (31992)] = 216;

		sessionDisposed [IconManager.UpdateDrive (31937)] = 217;

		sessionDisposed [IconManager.UpdateDrive (31950)] = 218;

		sessionDisposed [IconManager.UpdateDrive (31973)] = 219;

		sessionDisposed [IconManager.UpdateDrive (32005)] = 220;

		sessionDisposed [IconManager.UpdateDrive (30957)] = 221;

		// This is the last entry, 222. Afterwards sessionDisposed and lineID hold the same
		// key-value pairs whenever UpdateDrive returned the same strings during both builds.
		sessionDisposed [IconManager.UpdateDrive (32018)] = 222;
}
	}
}
