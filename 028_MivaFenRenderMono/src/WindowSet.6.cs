/*
 * Builds two static lookup tables from string to integer: previousKeywords in HideQueue and
 * optionsMap in FreeReference. Each table is keyed by strings that AssistantSet.EditComponent
 * returns for a fixed list of integer ids, and each key's value is its running position, 0 through
 * 222. The two methods share their whole id list except for the id that supplies position 140, so
 * the tables come out nearly the same. Every call replaces the field with a fresh dictionary, so a
 * second call rebuilds the table rather than extending it. Neither method reads or alters the
 * other's field.
 */
namespace MivaFen.Render.Mono
{
	using MivaFen.Graphics;
	using MivaFen.Graphics.Colorspaces;
	using MivaFen.Internal;
	using global::System;
	using global::System.Collections.Generic;
	using global::System.IO;

	internal partial class WindowSet : MethodLoader
	{
		/// <summary>
		/// Fills previousKeywords with 223 indexer writes whose values run from 0 to 222 in source
		/// order, each value written exactly once. Each key comes from AssistantSet.EditComponent,
		/// called once per write with a literal id. Every write goes through the indexer rather
		/// than Add, so a key that comes back a second time silently takes the later value instead
		/// of throwing. The finished table can therefore hold fewer than 223 entries.
		/// </summary>
		private static void HideQueue()
		{
			// The field points at the new, empty dictionary before any entry goes in, so code that
			// reads previousKeywords while this method is still running sees a partly filled
			// table. The dictionary is created without a comparer, so keys are compared by exact,
			// case-sensitive ordinal equality, and a lookup string must match the returned key
			// character for character.
			previousKeywords = new Dictionary<string, int>();
			// Positions are dense and ordered: this first write stores 0, and each later line
			// stores one more than the line before, ending at 222. For example, the string
			// EditComponent returns for 29100 looks up to 0, and the string for 32018 looks up to
			// 222, provided no later write reused either key.
			previousKeywords[AssistantSet.EditComponent(29100)] = 0;
			previousKeywords[AssistantSet.EditComponent(29111)] = 1;
			previousKeywords[AssistantSet.EditComponent(29124)] = 2;
			previousKeywords[AssistantSet.EditComponent(29141)] = 3;
			previousKeywords[AssistantSet.EditComponent(29162)] = 4;
			previousKeywords[AssistantSet.EditComponent(29175)] = 5;
			previousKeywords[AssistantSet.EditComponent(29190)] = 6;
			// Ids and positions do not follow a formula: position 7 uses 29991, far above its
			// neighbours 29190 and 29230. Each pairing has to be read from this table and kept as
			// written.
			previousKeywords[AssistantSet.EditComponent(29991)] = 7;
			previousKeywords[AssistantSet.EditComponent(29230)] = 8;
			previousKeywords[AssistantSet.EditComponent(29249)] = 9;
			previousKeywords[AssistantSet.EditComponent(29270)] = 10;
			previousKeywords[AssistantSet.EditComponent(29287)] = 11;
			previousKeywords[AssistantSet.EditComponent(29296)] = 12;
			previousKeywords[AssistantSet.EditComponent(29307)] = 13;
			previousKeywords[AssistantSet.EditComponent(29320)] = 14;
			previousKeywords[AssistantSet.EditComponent(29333)] = 15;
			previousKeywords[AssistantSet.EditComponent(29344)] = 16;
			previousKeywords[AssistantSet.EditComponent(29353)] = 17;
			previousKeywords[AssistantSet.EditComponent(29360)] = 18;
			previousKeywords[AssistantSet.EditComponent(29367)] = 19;
			previousKeywords[AssistantSet.EditComponent(29378)] = 20;
			previousKeywords[AssistantSet.EditComponent(29387)] = 21;
			previousKeywords[AssistantSet.EditComponent(29396)] = 22;
			previousKeywords[AssistantSet.EditComponent(29403)] = 23;
			previousKeywords[AssistantSet.EditComponent(29414)] = 24;
			previousKeywords[AssistantSet.EditComponent(29425)] = 25;
			previousKeywords[AssistantSet.EditComponent(29434)] = 26;
			previousKeywords[AssistantSet.EditComponent(29445)] = 27;
			previousKeywords[AssistantSet.EditComponent(29464)] = 28;
			previousKeywords[AssistantSet.EditComponent(29473)] = 29;
			previousKeywords[AssistantSet.EditComponent(29484)] = 30;
			previousKeywords[AssistantSet.EditComponent(29499)] = 31;
			previousKeywords[AssistantSet.EditComponent(29516)] = 32;
			// From position 33 to 59 the ids advance by exactly three per position, from 29521 up
			// to 29599, and the same stride recurs for positions 65 to 91 (29729 to 29807).
			// Inserting or removing a line inside such a run shifts every later position by one.
			// Any edit must keep the positions dense and keep both methods matching.
			previousKeywords[AssistantSet.EditComponent(29521)] = 33;
			previousKeywords[AssistantSet.EditComponent(29524)] = 34;
			previousKeywords[AssistantSet.EditComponent(29527)] = 35;
			previousKeywords[AssistantSet.EditComponent(29530)] = 36;
			previousKeywords[AssistantSet.EditComponent(29533)] = 37;
			previousKeywords[AssistantSet.EditComponent(29536)] = 38;
			previousKeywords[AssistantSet.EditComponent(29539)] = 39;
			previousKeywords[AssistantSet.EditComponent(29542)] = 40;
			previousKeywords[AssistantSet.EditComponent(29545)] = 41;
			previousKeywords[AssistantSet.EditComponent(29548)] = 42;
			previousKeywords[AssistantSet.EditComponent(29551)] = 43;
			previousKeywords[AssistantSet.EditComponent(29554)] = 44;
			previousKeywords[AssistantSet.EditComponent(29557)] = 45;
			previousKeywords[AssistantSet.EditComponent(29560)] = 46;
			previousKeywords[AssistantSet.EditComponent(29563)] = 47;
			previousKeywords[AssistantSet.EditComponent(29566)] = 48;
			previousKeywords[AssistantSet.EditComponent(29569)] = 49;
			previousKeywords[AssistantSet.EditComponent(29572)] = 50;
			previousKeywords[AssistantSet.EditComponent(29575)] = 51;
			previousKeywords[AssistantSet.EditComponent(29578)] = 52;
			previousKeywords[AssistantSet.EditComponent(29581)] = 53;
			previousKeywords[AssistantSet.EditComponent(29584)] = 54;
			previousKeywords[AssistantSet.EditComponent(29587)] = 55;
			previousKeywords[AssistantSet.EditComponent(29590)] = 56;
			previousKeywords[AssistantSet.EditComponent(29593)] = 57;
			previousKeywords[AssistantSet.EditComponent(29596)] = 58;
			previousKeywords[AssistantSet.EditComponent(29599)] = 59;
			previousKeywords[AssistantSet.EditComponent(29622)] = 60;
			previousKeywords[AssistantSet.EditComponent(29641)] = 61;
			previousKeywords[AssistantSet.EditComponent(29666)] = 62;
			previousKeywords[AssistantSet.EditComponent(29689)] = 63;
			previousKeywords[AssistantSet.EditComponent(30413)] = 64;
			previousKeywords[AssistantSet.EditComponent(29729)] = 65;
			previousKeywords[AssistantSet.EditComponent(29732)] = 66;
			previousKeywords[AssistantSet.EditComponent(29735)] = 67;
			previousKeywords[AssistantSet.EditComponent(29738)] = 68;
			previousKeywords[AssistantSet.EditComponent(29741)] = 69;
			previousKeywords[AssistantSet.EditComponent(29744)] = 70;
			previousKeywords[AssistantSet.EditComponent(29747)] = 71;
			previousKeywords[AssistantSet.EditComponent(29750)] = 72;
			previousKeywords[AssistantSet.EditComponent(29753)] = 73;
			previousKeywords[AssistantSet.EditComponent(29756)] = 74;
			previousKeywords[AssistantSet.EditComponent(29759)] = 75;
			previousKeywords[AssistantSet.EditComponent(29762)] = 76;
			previousKeywords[AssistantSet.EditComponent(29765)] = 77;
			previousKeywords[AssistantSet.EditComponent(29768)] = 78;
			previousKeywords[AssistantSet.EditComponent(29771)] = 79;
			previousKeywords[AssistantSet.EditComponent(29774)] = 80;
			previousKeywords[AssistantSet.EditComponent(29777)] = 81;
			previousKeywords[AssistantSet.EditComponent(29780)] = 82;
			previousKeywords[AssistantSet.EditComponent(29783)] = 83;
			previousKeywords[AssistantSet.EditComponent(29786)] = 84;
			previousKeywords[AssistantSet.EditComponent(29789)] = 85;
			previousKeywords[AssistantSet.EditComponent(29792)] = 86;
			previousKeywords[AssistantSet.EditComponent(29795)] = 87;
			previousKeywords[AssistantSet.EditComponent(29798)] = 88;
			previousKeywords[AssistantSet.EditComponent(29801)] = 89;
			previousKeywords[AssistantSet.EditComponent(29804)] = 90;
			previousKeywords[AssistantSet.EditComponent(29807)] = 91;
			previousKeywords[AssistantSet.EditComponent(29826)] = 92;
			previousKeywords[AssistantSet.EditComponent(29833)] = 93;
			previousKeywords[AssistantSet.EditComponent(29854)] = 94;
			// Id 30225 first appears here for 95 and is passed again for 97, 109, 111, 112, 117
			// and 125. When those calls return equal strings, each write replaces the previous
			// value, so that key finishes at 125. The values 95, 97, 109, 111, 112 and 117 are
			// then left without a key of their own, and no lookup in this table returns them.
			previousKeywords[AssistantSet.EditComponent(30225)] = 95;
			previousKeywords[AssistantSet.EditComponent(36199)] = 96;
			// Writing 97 here overwrites the 95 stored two lines above under the same id, whenever
			// the two calls give equal strings.
			previousKeywords[AssistantSet.EditComponent(30225)] = 97;
			previousKeywords[AssistantSet.EditComponent(30238)] = 98;
			previousKeywords[AssistantSet.EditComponent(29946)] = 99;
			previousKeywords[AssistantSet.EditComponent(30267)] = 100;
			previousKeywords[AssistantSet.EditComponent(30348)] = 101;
			previousKeywords[AssistantSet.EditComponent(30145)] = 102;
			previousKeywords[AssistantSet.EditComponent(30158)] = 103;
			previousKeywords[AssistantSet.EditComponent(30435)] = 104;
			previousKeywords[AssistantSet.EditComponent(30365)] = 105;
			previousKeywords[AssistantSet.EditComponent(31459)] = 106;
			previousKeywords[AssistantSet.EditComponent(30066)] = 107;
			previousKeywords[AssistantSet.EditComponent(30667)] = 108;
			previousKeywords[AssistantSet.EditComponent(30225)] = 109;
			previousKeywords[AssistantSet.EditComponent(31572)] = 110;
			previousKeywords[AssistantSet.EditComponent(30225)] = 111;
			// Two consecutive writes under 30225 (111 on the line above, 112 here) leave only 112
			// for that key, until position 117 replaces it further down.
			previousKeywords[AssistantSet.EditComponent(30225)] = 112;

			// Counting continues at 113 in the same table; the blank line above changes nothing at
			// run time. Ids in this stretch are no longer in rising order, for example 29710, then
			// 29209, then 30014.
			previousKeywords[AssistantSet.EditComponent(29710)] = 113;
			previousKeywords[AssistantSet.EditComponent(29209)] = 114;
			previousKeywords[AssistantSet.EditComponent(30014)] = 115;
			previousKeywords[AssistantSet.EditComponent(30292)] = 116;
			// This write replaces the 112 that the same id received at the end of the first group.
			previousKeywords[AssistantSet.EditComponent(30225)] = 117;
			previousKeywords[AssistantSet.EditComponent(30132)] = 118;
			previousKeywords[AssistantSet.EditComponent(30600)] = 119;
			previousKeywords[AssistantSet.EditComponent(30456)] = 120;
			previousKeywords[AssistantSet.EditComponent(30820)] = 121;
			previousKeywords[AssistantSet.EditComponent(31924)] = 122;
			previousKeywords[AssistantSet.EditComponent(30093)] = 123;
			previousKeywords[AssistantSet.EditComponent(30745)] = 124;
			// This is the last write under 30225 in this method, so 125 is the value a lookup for
			// that string returns once the method has finished.
			previousKeywords[AssistantSet.EditComponent(30225)] = 125;
			previousKeywords[AssistantSet.EditComponent(32037)] = 126;
			previousKeywords[AssistantSet.EditComponent(31553)] = 127;
			previousKeywords[AssistantSet.EditComponent(29875)] = 128;
			previousKeywords[AssistantSet.EditComponent(29896)] = 129;
			previousKeywords[AssistantSet.EditComponent(29905)] = 130;
			previousKeywords[AssistantSet.EditComponent(29974)] = 131;
			previousKeywords[AssistantSet.EditComponent(29939)] = 132;
			previousKeywords[AssistantSet.EditComponent(30925)] = 133;
			previousKeywords[AssistantSet.EditComponent(29959)] = 134;
			previousKeywords[AssistantSet.EditComponent(30510)] = 135;
			previousKeywords[AssistantSet.EditComponent(31101)] = 136;
			previousKeywords[AssistantSet.EditComponent(30618)] = 137;
			previousKeywords[AssistantSet.EditComponent(30039)] = 138;
			previousKeywords[AssistantSet.EditComponent(30794)] = 139;
			// In this method position 140 uses id 31039, which appears nowhere else in either
			// list. FreeReference uses a different id for this position, so the two tables differ
			// in the key that carries 140.
			previousKeywords[AssistantSet.EditComponent(31039)] = 140;
			previousKeywords[AssistantSet.EditComponent(31018)] = 141;
			previousKeywords[AssistantSet.EditComponent(30467)] = 142;
			previousKeywords[AssistantSet.EditComponent(30944)] = 143;
			previousKeywords[AssistantSet.EditComponent(30861)] = 144;
			previousKeywords[AssistantSet.EditComponent(30995)] = 145;
			previousKeywords[AssistantSet.EditComponent(31074)] = 146;
			previousKeywords[AssistantSet.EditComponent(30424)] = 147;
			previousKeywords[AssistantSet.EditComponent(30815)] = 148;
			previousKeywords[AssistantSet.EditComponent(30206)] = 149;
			previousKeywords[AssistantSet.EditComponent(30177)] = 150;
			previousKeywords[AssistantSet.EditComponent(30536)] = 151;
			previousKeywords[AssistantSet.EditComponent(30771)] = 152;
			previousKeywords[AssistantSet.EditComponent(30672)] = 153;
			previousKeywords[AssistantSet.EditComponent(30319)] = 154;
			previousKeywords[AssistantSet.EditComponent(30891)] = 155;
			previousKeywords[AssistantSet.EditComponent(30846)] = 156;
			previousKeywords[AssistantSet.EditComponent(30968)] = 157;
			previousKeywords[AssistantSet.EditComponent(30388)] = 158;
			previousKeywords[AssistantSet.EditComponent(31175)] = 159;
			previousKeywords[AssistantSet.EditComponent(31120)] = 160;
			previousKeywords[AssistantSet.EditComponent(31133)] = 161;
			previousKeywords[AssistantSet.EditComponent(31199)] = 162;
			previousKeywords[AssistantSet.EditComponent(31156)] = 163;
			previousKeywords[AssistantSet.EditComponent(31188)] = 164;
			previousKeywords[AssistantSet.EditComponent(30613)] = 165;
			previousKeywords[AssistantSet.EditComponent(31212)] = 166;
			previousKeywords[AssistantSet.EditComponent(31284)] = 167;
			previousKeywords[AssistantSet.EditComponent(31229)] = 168;
			previousKeywords[AssistantSet.EditComponent(31242)] = 169;
			previousKeywords[AssistantSet.EditComponent(31265)] = 170;
			previousKeywords[AssistantSet.EditComponent(31352)] = 171;
			previousKeywords[AssistantSet.EditComponent(31297)] = 172;
			previousKeywords[AssistantSet.EditComponent(31310)] = 173;
			previousKeywords[AssistantSet.EditComponent(31333)] = 174;
			previousKeywords[AssistantSet.EditComponent(30839)] = 175;
			previousKeywords[AssistantSet.EditComponent(31365)] = 176;
			previousKeywords[AssistantSet.EditComponent(31433)] = 177;
			previousKeywords[AssistantSet.EditComponent(31378)] = 178;
			previousKeywords[AssistantSet.EditComponent(31391)] = 179;
			previousKeywords[AssistantSet.EditComponent(31446)] = 180;
			previousKeywords[AssistantSet.EditComponent(31414)] = 181;
			// The entries in this method come to 217: 223 positions minus the six values lost
			// under 30225. That count assumes every other id returns a string distinct from all
			// the rest. If Count comes out differently, EditComponent returned equal strings for
			// two different ids somewhere in the list.
			previousKeywords[AssistantSet.EditComponent(31057)] = 182;
			previousKeywords[AssistantSet.EditComponent(30654)] = 183;
			previousKeywords[AssistantSet.EditComponent(31527)] = 184;
			previousKeywords[AssistantSet.EditComponent(31472)] = 185;
			previousKeywords[AssistantSet.EditComponent(31485)] = 186;
			previousKeywords[AssistantSet.EditComponent(31508)] = 187;
			previousKeywords[AssistantSet.EditComponent(31540)] = 188;
			previousKeywords[AssistantSet.EditComponent(30880)] = 189;
			previousKeywords[AssistantSet.EditComponent(30750)] = 190;
			previousKeywords[AssistantSet.EditComponent(31640)] = 191;
			previousKeywords[AssistantSet.EditComponent(31585)] = 192;
			previousKeywords[AssistantSet.EditComponent(31598)] = 193;
			previousKeywords[AssistantSet.EditComponent(31664)] = 194;
			previousKeywords[AssistantSet.EditComponent(31621)] = 195;
			previousKeywords[AssistantSet.EditComponent(31653)] = 196;
			previousKeywords[AssistantSet.EditComponent(30697)] = 197;
			previousKeywords[AssistantSet.EditComponent(31677)] = 198;
			previousKeywords[AssistantSet.EditComponent(31749)] = 199;
			previousKeywords[AssistantSet.EditComponent(31694)] = 200;
			previousKeywords[AssistantSet.EditComponent(31707)] = 201;
			previousKeywords[AssistantSet.EditComponent(31730)] = 202;
			previousKeywords[AssistantSet.EditComponent(31817)] = 203;
			previousKeywords[AssistantSet.EditComponent(31762)] = 204;
			previousKeywords[AssistantSet.EditComponent(31775)] = 205;
			previousKeywords[AssistantSet.EditComponent(31798)] = 206;
			previousKeywords[AssistantSet.EditComponent(31050)] = 207;
			previousKeywords[AssistantSet.EditComponent(31830)] = 208;
			previousKeywords[AssistantSet.EditComponent(31898)] = 209;
			previousKeywords[AssistantSet.EditComponent(31843)] = 210;
			previousKeywords[AssistantSet.EditComponent(31856)] = 211;
			previousKeywords[AssistantSet.EditComponent(31911)] = 212;
			previousKeywords[AssistantSet.EditComponent(31879)] = 213;
			previousKeywords[AssistantSet.EditComponent(30912)] = 214;
			previousKeywords[AssistantSet.EditComponent(30732)] = 215;
			previousKeywords[AssistantSet.EditComponent(31992)] = 216;
			previousKeywords[AssistantSet.EditComponent(31937)] = 217;
			previousKeywords[AssistantSet.EditComponent(31950)] = 218;
			previousKeywords[AssistantSet.EditComponent(31973)] = 219;
			previousKeywords[AssistantSet.EditComponent(32005)] = 220;
			previousKeywords[AssistantSet.EditComponent(30957)] = 221;
			// Values stay within 0 to 222, so any array indexed by them needs 223 slots. The slots
			// for overwritten values have no key in this table pointing at them.
			previousKeywords[AssistantSet.EditComponent(32018)] = 222;
		}

		/// <summary>
		/// Rebuilds optionsMap with the same pattern as HideQueue: 223 indexer writes, values 0 to
		/// 222 in order, keys from AssistantSet.EditComponent. Each call discards the previous
		/// table. The single difference in ids is at position 140. A change to either list has to
		/// be copied into the other by hand for the two tables to stay aligned.
		/// </summary>
		private static void FreeReference()
		{
			// As in HideQueue, the field is set before any entry is added, and the default
			// comparer makes keys case-sensitive and ordinal. The two methods write different
			// fields, so calling one does not reset the other.
			optionsMap = new Dictionary<string, int>();
			// Positions 0 through 139 use the same ids, in the same order, as HideQueue. For those
			// positions the two tables agree value for value, except where a later write in this
			// method moves a key.
			optionsMap[AssistantSet.EditComponent(29100)] = 0;
			optionsMap[AssistantSet.EditComponent(29111)] = 1;
			optionsMap[AssistantSet.EditComponent(29124)] = 2;
			optionsMap[AssistantSet.EditComponent(29141)] = 3;
			optionsMap[AssistantSet.EditComponent(29162)] = 4;
			optionsMap[AssistantSet.EditComponent(29175)] = 5;
			optionsMap[AssistantSet.EditComponent(29190)] = 6;
			optionsMap[AssistantSet.EditComponent(29991)] = 7;
			optionsMap[AssistantSet.EditComponent(29230)] = 8;
			optionsMap[AssistantSet.EditComponent(29249)] = 9;
			optionsMap[AssistantSet.EditComponent(29270)] = 10;
			optionsMap[AssistantSet.EditComponent(29287)] = 11;
			optionsMap[AssistantSet.EditComponent(29296)] = 12;
			// Id 29307 is written again at position 140 below. When both calls return equal
			// strings, the key ends up at 140 and value 13 has no key in optionsMap, while
			// previousKeywords keeps that key at 13.
			optionsMap[AssistantSet.EditComponent(29307)] = 13;
			optionsMap[AssistantSet.EditComponent(29320)] = 14;
			optionsMap[AssistantSet.EditComponent(29333)] = 15;
			optionsMap[AssistantSet.EditComponent(29344)] = 16;
			optionsMap[AssistantSet.EditComponent(29353)] = 17;
			optionsMap[AssistantSet.EditComponent(29360)] = 18;
			optionsMap[AssistantSet.EditComponent(29367)] = 19;
			optionsMap[AssistantSet.EditComponent(29378)] = 20;
			optionsMap[AssistantSet.EditComponent(29387)] = 21;
			optionsMap[AssistantSet.EditComponent(29396)] = 22;
			optionsMap[AssistantSet.EditComponent(29403)] = 23;
			optionsMap[AssistantSet.EditComponent(29414)] = 24;
			optionsMap[AssistantSet.EditComponent(29425)] = 25;
			optionsMap[AssistantSet.EditComponent(29434)] = 26;
			optionsMap[AssistantSet.EditComponent(29445)] = 27;
			optionsMap[AssistantSet.EditComponent(29464)] = 28;
			optionsMap[AssistantSet.EditComponent(29473)] = 29;
			optionsMap[AssistantSet.EditComponent(29484)] = 30;
			optionsMap[AssistantSet.EditComponent(29499)] = 31;
			optionsMap[AssistantSet.EditComponent(29516)] = 32;
			optionsMap[AssistantSet.EditComponent(29521)] = 33;
			optionsMap[AssistantSet.EditComponent(29524)] = 34;
			optionsMap[AssistantSet.EditComponent(29527)] = 35;
			optionsMap[AssistantSet.EditComponent(29530)] = 36;
			optionsMap[AssistantSet.EditComponent(29533)] = 37;
			optionsMap[AssistantSet.EditComponent(29536)] = 38;
			optionsMap[AssistantSet.EditComponent(29539)] = 39;
			optionsMap[AssistantSet.EditComponent(29542)] = 40;
			optionsMap[AssistantSet.EditComponent(29545)] = 41;
			optionsMap[AssistantSet.EditComponent(29548)] = 42;
			optionsMap[AssistantSet.EditComponent(29551)] = 43;
			optionsMap[AssistantSet.EditComponent(29554)] = 44;
			optionsMap[AssistantSet.EditComponent(29557)] = 45;
			optionsMap[AssistantSet.EditComponent(29560)] = 46;
			optionsMap[AssistantSet.EditComponent(29563)] = 47;
			optionsMap[AssistantSet.EditComponent(29566)] = 48;
			optionsMap[AssistantSet.EditComponent(29569)] = 49;
			optionsMap[AssistantSet.EditComponent(29572)] = 50;
			optionsMap[AssistantSet.EditComponent(29575)] = 51;
			optionsMap[AssistantSet.EditComponent(29578)] = 52;
			optionsMap[AssistantSet.EditComponent(29581)] = 53;
			optionsMap[AssistantSet.EditComponent(29584)] = 54;
			optionsMap[AssistantSet.EditComponent(29587)] = 55;
			optionsMap[AssistantSet.EditComponent(29590)] = 56;
			optionsMap[AssistantSet.EditComponent(29593)] = 57;
			optionsMap[AssistantSet.EditComponent(29596)] = 58;
			optionsMap[AssistantSet.EditComponent(29599)] = 59;
			optionsMap[AssistantSet.EditComponent(29622)] = 60;
			optionsMap[AssistantSet.EditComponent(29641)] = 61;
			optionsMap[AssistantSet.EditComponent(29666)] = 62;
			optionsMap[AssistantSet.EditComponent(29689)] = 63;
			optionsMap[AssistantSet.EditComponent(30413)] = 64;
			optionsMap[AssistantSet.EditComponent(29729)] = 65;
			optionsMap[AssistantSet.EditComponent(29732)] = 66;
			optionsMap[AssistantSet.EditComponent(29735)] = 67;
			optionsMap[AssistantSet.EditComponent(29738)] = 68;
			optionsMap[AssistantSet.EditComponent(29741)] = 69;
			optionsMap[AssistantSet.EditComponent(29744)] = 70;
			optionsMap[AssistantSet.EditComponent(29747)] = 71;
			optionsMap[AssistantSet.EditComponent(29750)] = 72;
			optionsMap[AssistantSet.EditComponent(29753)] = 73;
			optionsMap[AssistantSet.EditComponent(29756)] = 74;
			optionsMap[AssistantSet.EditComponent(29759)] = 75;
			optionsMap[AssistantSet.EditComponent(29762)] = 76;
			optionsMap[AssistantSet.EditComponent(29765)] = 77;
			optionsMap[AssistantSet.EditComponent(29768)] = 78;
			optionsMap[AssistantSet.EditComponent(29771)] = 79;
			optionsMap[AssistantSet.EditComponent(29774)] = 80;
			optionsMap[AssistantSet.EditComponent(29777)] = 81;
			optionsMap[AssistantSet.EditComponent(29780)] = 82;
			optionsMap[AssistantSet.EditComponent(29783)] = 83;
			optionsMap[AssistantSet.EditComponent(29786)] = 84;
			optionsMap[AssistantSet.EditComponent(29789)] = 85;
			optionsMap[AssistantSet.EditComponent(29792)] = 86;
			optionsMap[AssistantSet.EditComponent(29795)] = 87;
			optionsMap[AssistantSet.EditComponent(29798)] = 88;
			optionsMap[AssistantSet.EditComponent(29801)] = 89;
			optionsMap[AssistantSet.EditComponent(29804)] = 90;
			optionsMap[AssistantSet.EditComponent(29807)] = 91;
			optionsMap[AssistantSet.EditComponent(29826)] = 92;
			optionsMap[AssistantSet.EditComponent(29833)] = 93;
			optionsMap[AssistantSet.EditComponent(29854)] = 94;
			// These are the same seven writes under 30225 as in HideQueue (95, 97, 109, 111, 112,
			// 117 and 125), with the same outcome: only the last, 125, survives for that key.
			optionsMap[AssistantSet.EditComponent(30225)] = 95;
			optionsMap[AssistantSet.EditComponent(36199)] = 96;
			optionsMap[AssistantSet.EditComponent(30225)] = 97;
			optionsMap[AssistantSet.EditComponent(30238)] = 98;
			optionsMap[AssistantSet.EditComponent(29946)] = 99;
			optionsMap[AssistantSet.EditComponent(30267)] = 100;
			optionsMap[AssistantSet.EditComponent(30348)] = 101;
			optionsMap[AssistantSet.EditComponent(30145)] = 102;
			optionsMap[AssistantSet.EditComponent(30158)] = 103;
			optionsMap[AssistantSet.EditComponent(30435)] = 104;
			optionsMap[AssistantSet.EditComponent(30365)] = 105;
			optionsMap[AssistantSet.EditComponent(31459)] = 106;
			optionsMap[AssistantSet.EditComponent(30066)] = 107;
			optionsMap[AssistantSet.EditComponent(30667)] = 108;
			optionsMap[AssistantSet.EditComponent(30225)] = 109;
			optionsMap[AssistantSet.EditComponent(31572)] = 110;
			optionsMap[AssistantSet.EditComponent(30225)] = 111;
			optionsMap[AssistantSet.EditComponent(30225)] = 112;

			optionsMap[AssistantSet.EditComponent(29710)] = 113;
			optionsMap[AssistantSet.EditComponent(29209)] = 114;
			optionsMap[AssistantSet.EditComponent(30014)] = 115;
			optionsMap[AssistantSet.EditComponent(30292)] = 116;
			optionsMap[AssistantSet.EditComponent(30225)] = 117;
			optionsMap[AssistantSet.EditComponent(30132)] = 118;
			optionsMap[AssistantSet.EditComponent(30600)] = 119;
			optionsMap[AssistantSet.EditComponent(30456)] = 120;
			optionsMap[AssistantSet.EditComponent(30820)] = 121;
			optionsMap[AssistantSet.EditComponent(31924)] = 122;
			optionsMap[AssistantSet.EditComponent(30093)] = 123;
			optionsMap[AssistantSet.EditComponent(30745)] = 124;
			optionsMap[AssistantSet.EditComponent(30225)] = 125;
			optionsMap[AssistantSet.EditComponent(32037)] = 126;
			optionsMap[AssistantSet.EditComponent(31553)] = 127;
			optionsMap[AssistantSet.EditComponent(29875)] = 128;
			optionsMap[AssistantSet.EditComponent(29896)] = 129;
			optionsMap[AssistantSet.EditComponent(29905)] = 130;
			optionsMap[AssistantSet.EditComponent(29974)] = 131;
			optionsMap[AssistantSet.EditComponent(29939)] = 132;
			optionsMap[AssistantSet.EditComponent(30925)] = 133;
			optionsMap[AssistantSet.EditComponent(29959)] = 134;
			optionsMap[AssistantSet.EditComponent(30510)] = 135;
			optionsMap[AssistantSet.EditComponent(31101)] = 136;
			optionsMap[AssistantSet.EditComponent(30618)] = 137;
			optionsMap[AssistantSet.EditComponent(30039)] = 138;
			optionsMap[AssistantSet.EditComponent(30794)] = 139;
			// Here position 140 takes 29307, the id already used for 13, instead of the 31039 that
			// HideQueue uses, and 31039 appears nowhere in this method. If both 29307 calls return
			// equal strings, this write moves that key from 13 to 140, so optionsMap has one entry
			// fewer than previousKeywords: 216 against 217, under the same distinctness
			// assumption. The string for 31039 is then found only in previousKeywords.
			optionsMap[AssistantSet.EditComponent(29307)] = 140;
			optionsMap[AssistantSet.EditComponent(31018)] = 141;
			optionsMap[AssistantSet.EditComponent(30467)] = 142;
			optionsMap[AssistantSet.EditComponent(30944)] = 143;
			optionsMap[AssistantSet.EditComponent(30861)] = 144;
			optionsMap[AssistantSet.EditComponent(30995)] = 145;
			optionsMap[AssistantSet.EditComponent(31074)] = 146;
			optionsMap[AssistantSet.EditComponent(30424)] = 147;
			optionsMap[AssistantSet.EditComponent(30815)] = 148;
			optionsMap[AssistantSet.EditComponent(30206)] = 149;
			optionsMap[AssistantSet.EditComponent(30177)] = 150;
			optionsMap[AssistantSet.EditComponent(30536)] = 151;
			optionsMap[AssistantSet.EditComponent(30771)] = 152;
			optionsMap[AssistantSet.EditComponent(30672)] = 153;
			// From position 141 on, the ids match HideQueue line for line. The two tables
			// therefore differ only through position 140 and its effect on the key first written
			// at 13.
			optionsMap[AssistantSet.EditComponent(30319)] = 154;
			optionsMap[AssistantSet.EditComponent(30891)] = 155;
			optionsMap[AssistantSet.EditComponent(30846)] = 156;
			optionsMap[AssistantSet.EditComponent(30968)] = 157;
			optionsMap[AssistantSet.EditComponent(30388)] = 158;
			optionsMap[AssistantSet.EditComponent(31175)] = 159;
			optionsMap[AssistantSet.EditComponent(31120)] = 160;
			optionsMap[AssistantSet.EditComponent(31133)] = 161;
			optionsMap[AssistantSet.EditComponent(31199)] = 162;
			optionsMap[AssistantSet.EditComponent(31156)] = 163;
			optionsMap[AssistantSet.EditComponent(31188)] = 164;
			optionsMap[AssistantSet.EditComponent(30613)] = 165;
			optionsMap[AssistantSet.EditComponent(31212)] = 166;
			optionsMap[AssistantSet.EditComponent(31284)] = 167;
			optionsMap[AssistantSet.EditComponent(31229)] = 168;
			optionsMap[AssistantSet.EditComponent(31242)] = 169;
			optionsMap[AssistantSet.EditComponent(31265)] = 170;
			optionsMap[AssistantSet.EditComponent(31352)] = 171;
			optionsMap[AssistantSet.EditComponent(31297)] = 172;
			optionsMap[AssistantSet.EditComponent(31310)] = 173;
			optionsMap[AssistantSet.EditComponent(31333)] = 174;
			optionsMap[AssistantSet.EditComponent(30839)] = 175;
			optionsMap[AssistantSet.EditComponent(31365)] = 176;
			optionsMap[AssistantSet.EditComponent(31433)] = 177;
			optionsMap[AssistantSet.EditComponent(31378)] = 178;
			optionsMap[AssistantSet.EditComponent(31391)] = 179;
			optionsMap[AssistantSet.EditComponent(31446)] = 180;
			optionsMap[AssistantSet.EditComponent(31414)] = 181;
			optionsMap[AssistantSet.EditComponent(31057)] = 182;
			optionsMap[AssistantSet.EditComponent(30654)] = 183;
			optionsMap[AssistantSet.EditComponent(31527)] = 184;
			optionsMap[AssistantSet.EditComponent(31472)] = 185;
			optionsMap[AssistantSet.EditComponent(31485)] = 186;
			optionsMap[AssistantSet.EditComponent(31508)] = 187;
			optionsMap[AssistantSet.EditComponent(31540)] = 188;
			optionsMap[AssistantSet.EditComponent(30880)] = 189;
			optionsMap[AssistantSet.EditComponent(30750)] = 190;
			optionsMap[AssistantSet.EditComponent(31640)] = 191;
			optionsMap[AssistantSet.EditComponent(31585)] = 192;
			optionsMap[AssistantSet.EditComponent(31598)] = 193;
			optionsMap[AssistantSet.EditComponent(31664)] = 194;
			optionsMap[AssistantSet.EditComponent(31621)] = 195;
			optionsMap[AssistantSet.EditComponent(31653)] = 196;
			optionsMap[AssistantSet.EditComponent(30697)] = 197;
			optionsMap[AssistantSet.EditComponent(31677)] = 198;
			optionsMap[AssistantSet.EditComponent(31749)] = 199;
			optionsMap[AssistantSet.EditComponent(31694)] = 200;
			optionsMap[AssistantSet.EditComponent(31707)] = 201;
			optionsMap[AssistantSet.EditComponent(31730)] = 202;
			optionsMap[AssistantSet.EditComponent(31817)] = 203;
			optionsMap[AssistantSet.EditComponent(31762)] = 204;
			optionsMap[AssistantSet.EditComponent(31775)] = 205;
			optionsMap[AssistantSet.EditComponent(31798)] = 206;
			optionsMap[AssistantSet.EditComponent(31050)] = 207;
			optionsMap[AssistantSet.EditComponent(31830)] = 208;
			optionsMap[AssistantSet.EditComponent(31898)] = 209;
			optionsMap[AssistantSet.EditComponent(31843)] = 210;
			optionsMap[AssistantSet.EditComponent(31856)] = 211;
			optionsMap[AssistantSet.EditComponent(31911)] = 212;
			optionsMap[AssistantSet.EditComponent(31879)] = 213;
			optionsMap[AssistantSet.EditComponent(30912)] = 214;
			optionsMap[AssistantSet.EditComponent(30732)] = 215;
			optionsMap[AssistantSet.EditComponent(31992)] = 216;
			optionsMap[AssistantSet.EditComponent(31937)] = 217;
			optionsMap[AssistantSet.EditComponent(31950)] = 218;
			optionsMap[AssistantSet.EditComponent(31973)] = 219;
			optionsMap[AssistantSet.EditComponent(32005)] = 220;
			optionsMap[AssistantSet.EditComponent(30957)] = 221;
			// This last write, 222, uses the same id as in HideQueue. After the method returns,
			// optionsMap holds its full set of entries until FreeReference runs again or other
			// code changes it.
			optionsMap[AssistantSet.EditComponent(32018)] = 222;
		}
	}
}
