/*
 * Gives TeltanexType its starting settings and builds a shared lookup from strings to small
 * integer indices. The constructor sets two numeric members. ConnectPane fills the static
 * currentContainer: each key comes from PartitionStream.FindBuilder, called with a numeric
 * argument, and each value is that entry's position in the list, from 0 to 222. Because
 * currentContainer is static, one map serves every instance. Each call to ConnectPane swaps in a
 * new dictionary instead of adding to the old one. A lookup returns whatever index the last
 * assignment for that key left.
 */
using System.Collections.Generic;
namespace MivaFen.Render.Mono
{
	internal partial class TeltanexType : MenuStack
	{
		/// <summary>
		/// The constructor body runs after the MenuStack base constructor and after any field
		/// initializers. These two assignments therefore replace whatever values those earlier
		/// steps left in timerInstance and ReduceCondition.
		/// </summary>
		internal TeltanexType()
		{
			timerInstance = 2048;
			ReduceCondition = 256;
		}
	    /// <summary>
	    /// Builds the string-to-index map from scratch. It takes no arguments and returns nothing,
	    /// so its only effect is on the static currentContainer, which every TeltanexType instance
	    /// shares. Code that reads currentContainer needs this method to have run first. Before
	    /// that, the field holds whatever it was initialised to. Calling the method again builds a
	    /// fresh map rather than merging into the earlier one.
	    /// </summary>
	    private static void ConnectPane()
		{
			// The new dictionary is stored in the field before any entry is added, so a reader
			// during the fill sees a partial map. If FindBuilder throws, or returns null, the
			// method stops there and the field keeps the partial map, because the old one has
			// already been replaced. A null key makes the Dictionary indexer throw
			// ArgumentNullException. The default string comparer is ordinal and case-sensitive, so
			// keys that differ only in case are separate entries.
			currentContainer = new Dictionary<string, int>();
			// Every entry is written with the indexer, not Add, so a key that turns up again
			// replaces its earlier value instead of throwing ArgumentException. Values go up by
			// exactly one per line, so an entry's value is simply its position in this list,
			// starting at 0.
			currentContainer[PartitionStream.FindBuilder(29100)] = 0;
		    currentContainer[PartitionStream.FindBuilder(29111)] = 1;
		    currentContainer[PartitionStream.FindBuilder(29124)] = 2;
		    currentContainer[PartitionStream.FindBuilder(29141)] = 3;
		    currentContainer[PartitionStream.FindBuilder(29162)] = 4;
		    currentContainer[PartitionStream.FindBuilder(29175)] = 5;
		    currentContainer[PartitionStream.FindBuilder(29190)] = 6;
		    // The arguments are not in ascending order (29991 here comes after 29190 and before
		    // 29230). An index says nothing about the size of the number passed for it, only about
		    // where the line stands.
		    currentContainer[PartitionStream.FindBuilder(29991)] = 7;
		    currentContainer[PartitionStream.FindBuilder(29230)] = 8;
		    currentContainer[PartitionStream.FindBuilder(29249)] = 9;
		    currentContainer[PartitionStream.FindBuilder(29270)] = 10;
		    currentContainer[PartitionStream.FindBuilder(29287)] = 11;
		    currentContainer[PartitionStream.FindBuilder(29296)] = 12;
		    currentContainer[PartitionStream.FindBuilder(29307)] = 13;
		    currentContainer[PartitionStream.FindBuilder(29320)] = 14;
		    currentContainer[PartitionStream.FindBuilder(29333)] = 15;
		    currentContainer[PartitionStream.FindBuilder(29344)] = 16;
		    currentContainer[PartitionStream.FindBuilder(29353)] = 17;
		    currentContainer[PartitionStream.FindBuilder(29360)] = 18;
		    currentContainer[PartitionStream.FindBuilder(29367)] = 19;
		    currentContainer[PartitionStream.FindBuilder(29378)] = 20;
		    currentContainer[PartitionStream.FindBuilder(29387)] = 21;
		    currentContainer[PartitionStream.FindBuilder(29396)] = 22;
		    currentContainer[PartitionStream.FindBuilder(29403)] = 23;
		    currentContainer[PartitionStream.FindBuilder(29414)] = 24;
		    currentContainer[PartitionStream.FindBuilder(29425)] = 25;
		    currentContainer[PartitionStream.FindBuilder(29434)] = 26;
		    currentContainer[PartitionStream.FindBuilder(29445)] = 27;
		    currentContainer[PartitionStream.FindBuilder(29464)] = 28;
		    currentContainer[PartitionStream.FindBuilder(29473)] = 29;
		    currentContainer[PartitionStream.FindBuilder(29484)] = 30;
		    currentContainer[PartitionStream.FindBuilder(29499)] = 31;
		    // From index 33 to index 59 the argument goes up by 3 per line, from 29521 to 29599.
		    // Check: (29599 - 29521) / 3 = 26, and 33 + 26 = 59. Inserting or removing a line here
		    // moves every later index.
		    currentContainer[PartitionStream.FindBuilder(29516)] = 32;
		    currentContainer[PartitionStream.FindBuilder(29521)] = 33;
		    currentContainer[PartitionStream.FindBuilder(29524)] = 34;
		    currentContainer[PartitionStream.FindBuilder(29527)] = 35;
		    currentContainer[PartitionStream.FindBuilder(29530)] = 36;
		    currentContainer[PartitionStream.FindBuilder(29533)] = 37;
		    currentContainer[PartitionStream.FindBuilder(29536)] = 38;
		    currentContainer[PartitionStream.FindBuilder(29539)] = 39;
		    currentContainer[PartitionStream.FindBuilder(29542)] = 40;
		    currentContainer[PartitionStream.FindBuilder(29545)] = 41;
		    currentContainer[PartitionStream.FindBuilder(29548)] = 42;
		    currentContainer[PartitionStream.FindBuilder(29551)] = 43;
		    currentContainer[PartitionStream.FindBuilder(29554)] = 44;
		    currentContainer[PartitionStream.FindBuilder(29557)] = 45;
		    currentContainer[PartitionStream.FindBuilder(29560)] = 46;
		    currentContainer[PartitionStream.FindBuilder(29563)] = 47;
		    currentContainer[PartitionStream.FindBuilder(29566)] = 48;
		    currentContainer[PartitionStream.FindBuilder(29569)] = 49;
		    currentContainer[PartitionStream.FindBuilder(29572)] = 50;
		    currentContainer[PartitionStream.FindBuilder(29575)] = 51;
		    currentContainer[PartitionStream.FindBuilder(29578)] = 52;
		    currentContainer[PartitionStream.FindBuilder(29581)] = 53;
		    currentContainer[PartitionStream.FindBuilder(29584)] = 54;
		    currentContainer[PartitionStream.FindBuilder(29587)] = 55;
		    currentContainer[PartitionStream.FindBuilder(29590)] = 56;
		    currentContainer[PartitionStream.FindBuilder(29593)] = 57;
		    currentContainer[PartitionStream.FindBuilder(29596)] = 58;
		    currentContainer[PartitionStream.FindBuilder(29599)] = 59;
		    currentContainer[PartitionStream.FindBuilder(29622)] = 60;
		    currentContainer[PartitionStream.FindBuilder(29641)] = 61;
		    currentContainer[PartitionStream.FindBuilder(29666)] = 62;
		    currentContainer[PartitionStream.FindBuilder(29689)] = 63;
		    currentContainer[PartitionStream.FindBuilder(30413)] = 64;
		    // A second run in steps of 3 covers indices 65 to 91, with arguments 29729 to 29807.
		    // Check: (29807 - 29729) / 3 = 26, and 65 + 26 = 91.
		    currentContainer[PartitionStream.FindBuilder(29729)] = 65;
		    currentContainer[PartitionStream.FindBuilder(29732)] = 66;
		    currentContainer[PartitionStream.FindBuilder(29735)] = 67;
		    currentContainer[PartitionStream.FindBuilder(29738)] = 68;
		    currentContainer[PartitionStream.FindBuilder(29741)] = 69;
		    currentContainer[PartitionStream.FindBuilder(29744)] = 70;
		    currentContainer[PartitionStream.FindBuilder(29747)] = 71;
		    currentContainer[PartitionStream.FindBuilder(29750)] = 72;
		    currentContainer[PartitionStream.FindBuilder(29753)] = 73;
		    currentContainer[PartitionStream.FindBuilder(29756)] = 74;
		    currentContainer[PartitionStream.FindBuilder(29759)] = 75;
		    currentContainer[PartitionStream.FindBuilder(29762)] = 76;
		    currentContainer[PartitionStream.FindBuilder(29765)] = 77;
		    currentContainer[PartitionStream.FindBuilder(29768)] = 78;
		    currentContainer[PartitionStream.FindBuilder(29771)] = 79;
		    currentContainer[PartitionStream.FindBuilder(29774)] = 80;
		    currentContainer[PartitionStream.FindBuilder(29777)] = 81;
		    currentContainer[PartitionStream.FindBuilder(29780)] = 82;
		    currentContainer[PartitionStream.FindBuilder(29783)] = 83;
		    currentContainer[PartitionStream.FindBuilder(29786)] = 84;
		    currentContainer[PartitionStream.FindBuilder(29789)] = 85;
		    currentContainer[PartitionStream.FindBuilder(29792)] = 86;
		    currentContainer[PartitionStream.FindBuilder(29795)] = 87;
		    currentContainer[PartitionStream.FindBuilder(29798)] = 88;
		    currentContainer[PartitionStream.FindBuilder(29801)] = 89;
		    currentContainer[PartitionStream.FindBuilder(29804)] = 90;
		    currentContainer[PartitionStream.FindBuilder(29807)] = 91;
		    currentContainer[PartitionStream.FindBuilder(29826)] = 92;
		    currentContainer[PartitionStream.FindBuilder(29833)] = 93;
		    currentContainer[PartitionStream.FindBuilder(29854)] = 94;
		    // Argument 30225 first appears here with index 95. It is passed again for indices 97,
		    // 109, 111, 112, 117 and 125.
		    currentContainer[PartitionStream.FindBuilder(30225)] = 95;
		    currentContainer[PartitionStream.FindBuilder(36199)] = 96;
		    // This is the same argument as index 95. If FindBuilder returns equal strings for
		    // equal arguments, this line overwrites 95 with 97. Each later 30225 line overwrites
		    // again in turn, so only the final one, index 125, stays in the map. Indices 95, 97,
		    // 109, 111, 112 and 117 are then not values of any entry.
		    currentContainer[PartitionStream.FindBuilder(30225)] = 97;
		    currentContainer[PartitionStream.FindBuilder(30238)] = 98;
		    currentContainer[PartitionStream.FindBuilder(29946)] = 99;
		    currentContainer[PartitionStream.FindBuilder(30267)] = 100;
		    currentContainer[PartitionStream.FindBuilder(30348)] = 101;
		    currentContainer[PartitionStream.FindBuilder(30145)] = 102;
		    currentContainer[PartitionStream.FindBuilder(30158)] = 103;
		    currentContainer[PartitionStream.FindBuilder(30435)] = 104;
		    currentContainer[PartitionStream.FindBuilder(30365)] = 105;
		    currentContainer[PartitionStream.FindBuilder(31459)] = 106;
		    currentContainer[PartitionStream.FindBuilder(30066)] = 107;
		    currentContainer[PartitionStream.FindBuilder(30667)] = 108;
		    currentContainer[PartitionStream.FindBuilder(30225)] = 109;
		    currentContainer[PartitionStream.FindBuilder(31572)] = 110;
		    currentContainer[PartitionStream.FindBuilder(30225)] = 111;
		    currentContainer[PartitionStream.FindBuilder(30225)] = 112;
		    currentContainer[PartitionStream.FindBuilder(29710)] = 113;
		    currentContainer[PartitionStream.FindBuilder(29209)] = 114;
		    currentContainer[PartitionStream.FindBuilder(30014)] = 115;
		    currentContainer[PartitionStream.FindBuilder(30292)] = 116;
		    currentContainer[PartitionStream.FindBuilder(30225)] = 117;
		    currentContainer[PartitionStream.FindBuilder(30132)] = 118;
		    currentContainer[PartitionStream.FindBuilder(30600)] = 119;
		    currentContainer[PartitionStream.FindBuilder(30456)] = 120;
		    currentContainer[PartitionStream.FindBuilder(30820)] = 121;
		    currentContainer[PartitionStream.FindBuilder(31924)] = 122;
		    currentContainer[PartitionStream.FindBuilder(30093)] = 123;
		    currentContainer[PartitionStream.FindBuilder(30745)] = 124;
		    // This is the last line that passes 30225. Under the equal-key case it sets the
		    // surviving value for that key to 125.
		    currentContainer[PartitionStream.FindBuilder(30225)] = 125;
		    currentContainer[PartitionStream.FindBuilder(32037)] = 126;
		    currentContainer[PartitionStream.FindBuilder(31553)] = 127;
		    currentContainer[PartitionStream.FindBuilder(29875)] = 128;
		    currentContainer[PartitionStream.FindBuilder(29896)] = 129;
		    currentContainer[PartitionStream.FindBuilder(29905)] = 130;
		    currentContainer[PartitionStream.FindBuilder(29974)] = 131;
		    currentContainer[PartitionStream.FindBuilder(29939)] = 132;
		    currentContainer[PartitionStream.FindBuilder(30925)] = 133;
		    currentContainer[PartitionStream.FindBuilder(29959)] = 134;
		    currentContainer[PartitionStream.FindBuilder(30510)] = 135;
		    currentContainer[PartitionStream.FindBuilder(31101)] = 136;
		    currentContainer[PartitionStream.FindBuilder(30618)] = 137;
		    currentContainer[PartitionStream.FindBuilder(30039)] = 138;
		    currentContainer[PartitionStream.FindBuilder(30794)] = 139;
		    // Argument 29307 was already used for index 13. If it yields the same key again, this
		    // line replaces 13 with 140, and no entry keeps the value 13.
		    currentContainer[PartitionStream.FindBuilder(29307)] = 140;
		    currentContainer[PartitionStream.FindBuilder(31018)] = 141;
		    currentContainer[PartitionStream.FindBuilder(30467)] = 142;
		    currentContainer[PartitionStream.FindBuilder(30944)] = 143;
		    currentContainer[PartitionStream.FindBuilder(30861)] = 144;
		    currentContainer[PartitionStream.FindBuilder(30995)] = 145;
		    currentContainer[PartitionStream.FindBuilder(31074)] = 146;
		    currentContainer[PartitionStream.FindBuilder(30424)] = 147;
		    currentContainer[PartitionStream.FindBuilder(30815)] = 148;
		    currentContainer[PartitionStream.FindBuilder(30206)] = 149;
		    currentContainer[PartitionStream.FindBuilder(30177)] = 150;
		    currentContainer[PartitionStream.FindBuilder(30536)] = 151;
		    currentContainer[PartitionStream.FindBuilder(30771)] = 152;
		    currentContainer[PartitionStream.FindBuilder(30672)] = 153;
		    currentContainer[PartitionStream.FindBuilder(30319)] = 154;
		    currentContainer[PartitionStream.FindBuilder(30891)] = 155;
		    currentContainer[PartitionStream.FindBuilder(30846)] = 156;
		    currentContainer[PartitionStream.FindBuilder(30968)] = 157;
		    currentContainer[PartitionStream.FindBuilder(30388)] = 158;
		    currentContainer[PartitionStream.FindBuilder(31175)] = 159;
		    currentContainer[PartitionStream.FindBuilder(31120)] = 160;
		    currentContainer[PartitionStream.FindBuilder(31133)] = 161;
		    currentContainer[PartitionStream.FindBuilder(31199)] = 162;
		    currentContainer[PartitionStream.FindBuilder(31156)] = 163;
		    currentContainer[PartitionStream.FindBuilder(31188)] = 164;
		    currentContainer[PartitionStream.FindBuilder(30613)] = 165;
		    currentContainer[PartitionStream.FindBuilder(31212)] = 166;
		    currentContainer[PartitionStream.FindBuilder(31284)] = 167;
		    currentContainer[PartitionStream.FindBuilder(31229)] = 168;
		    currentContainer[PartitionStream.FindBuilder(31242)] = 169;
		    currentContainer[PartitionStream.FindBuilder(31265)] = 170;
		    currentContainer[PartitionStream.FindBuilder(31352)] = 171;
		    currentContainer[PartitionStream.FindBuilder(31297)] = 172;
		    currentContainer[PartitionStream.FindBuilder(31310)] = 173;
		    currentContainer[PartitionStream.FindBuilder(31333)] = 174;
		    currentContainer[PartitionStream.FindBuilder(30839)] = 175;
		    currentContainer[PartitionStream.FindBuilder(31365)] = 176;
		    currentContainer[PartitionStream.FindBuilder(31433)] = 177;
		    currentContainer[PartitionStream.FindBuilder(31378)] = 178;
		    currentContainer[PartitionStream.FindBuilder(31391)] = 179;
		    currentContainer[PartitionStream.FindBuilder(31446)] = 180;
		    currentContainer[PartitionStream.FindBuilder(31414)] = 181;
		    currentContainer[PartitionStream.FindBuilder(31057)] = 182;
		    currentContainer[PartitionStream.FindBuilder(30654)] = 183;
		    currentContainer[PartitionStream.FindBuilder(31527)] = 184;
		    currentContainer[PartitionStream.FindBuilder(31472)] = 185;
		    currentContainer[PartitionStream.FindBuilder(31485)] = 186;
		    currentContainer[PartitionStream.FindBuilder(31508)] = 187;
		    currentContainer[PartitionStream.FindBuilder(31540)] = 188;
		    currentContainer[PartitionStream.FindBuilder(30880)] = 189;
		    currentContainer[PartitionStream.FindBuilder(30750)] = 190;
		    currentContainer[PartitionStream.FindBuilder(31640)] = 191;
		    currentContainer[PartitionStream.FindBuilder(31585)] = 192;
		    currentContainer[PartitionStream.FindBuilder(31598)] = 193;
		    currentContainer[PartitionStream.FindBuilder(31664)] = 194;
		    currentContainer[PartitionStream.FindBuilder(31621)] = 195;
		    currentContainer[PartitionStream.FindBuilder(31653)] = 196;
		    currentContainer[PartitionStream.FindBuilder(30697)] = 197;
		    currentContainer[PartitionStream.FindBuilder(31677)] = 198;
		    currentContainer[PartitionStream.FindBuilder(31749)] = 199;
		    currentContainer[PartitionStream.FindBuilder(31694)] = 200;
		    currentContainer[PartitionStream.FindBuilder(31707)] = 201;
		    currentContainer[PartitionStream.FindBuilder(31730)] = 202;
		    currentContainer[PartitionStream.FindBuilder(31817)] = 203;
		    currentContainer[PartitionStream.FindBuilder(31762)] = 204;
		    currentContainer[PartitionStream.FindBuilder(31775)] = 205;
		    currentContainer[PartitionStream.FindBuilder(31798)] = 206;
		    currentContainer[PartitionStream.FindBuilder(31050)] = 207;
		    currentContainer[PartitionStream.FindBuilder(31830)] = 208;
		    currentContainer[PartitionStream.FindBuilder(31898)] = 209;
		    currentContainer[PartitionStream.FindBuilder(31843)] = 210;
		    currentContainer[PartitionStream.FindBuilder(31856)] = 211;
		    currentContainer[PartitionStream.FindBuilder(31911)] = 212;
		    currentContainer[PartitionStream.FindBuilder(31879)] = 213;
		    currentContainer[PartitionStream.FindBuilder(30912)] = 214;
		    currentContainer[PartitionStream.FindBuilder(30732)] = 215;
		    currentContainer[PartitionStream.FindBuilder(31992)] = 216;
		    currentContainer[PartitionStream.FindBuilder(31937)] = 217;
		    currentContainer[PartitionStream.FindBuilder(31950)] = 218;
		    currentContainer[PartitionStream.FindBuilder(31973)] = 219;
		    currentContainer[PartitionStream.FindBuilder(32005)] = 220;
		    currentContainer[PartitionStream.FindBuilder(30957)] = 221;
		    // This is the last entry, so values run from 0 to 222 over 223 assignments. The map
		    // holds at most 223 keys. If equal arguments give equal keys, the six repeats of 30225
		    // and the one repeat of 29307 bring it to at most 216 (223 - 7). Values 13, 95, 97,
		    // 109, 111, 112 and 117 are then absent. Different arguments that happened to give
		    // equal strings would shrink it further, again keeping the later index.
		    currentContainer[PartitionStream.FindBuilder(32018)] = 222;
		}
	}
}
