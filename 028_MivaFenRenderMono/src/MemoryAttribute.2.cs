/*
 * Sets two starting values on each new MemoryAttribute and fills two static string-to-int lookup
 * tables, nodeCache and lineCache. Each table is built by its own static method. The method
 * creates a new dictionary, stores it in the static field, then writes 223 entries whose keys come
 * from IconManager.UpdateDrive and whose values run 0 to 222 in write order. Both methods pass the
 * same arguments in the same order with the same values, so the two tables hold the same pairs as
 * long as UpdateDrive returns equal strings for equal arguments. Calling either method again
 * replaces the table it built before.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Mono
{
	internal partial class MemoryAttribute : MenuItemSite
	{
		/// <summary>
		/// The parameterless MenuItemSite constructor runs first, implicitly. The two assignments
		/// below then give every new instance the same fixed starting values, with nothing taken
		/// from arguments.
		/// </summary>
		internal MemoryAttribute ()
		{
			this.keywordsPosition = 2048;
			this.DisconnectAssistant = 256;
		}

		/// <summary>
		/// Rebuilds nodeCache from nothing. Every write uses the indexer rather than Add, so a key
		/// that is already present is overwritten instead of raising an exception, and the value
		/// left for a key is the one from its last write. Each value is the write's position in the
		/// sequence counted from 0; it is not worked out from the number passed to UpdateDrive.
		/// </summary>
		static void BatchBuildMethod ()
		{
            // The static field points at the new, empty dictionary before any entry is written.
            // Code that reads nodeCache while this method runs, or after UpdateDrive throws part
            // way, sees only the entries written so far. The dictionary uses the default string
            // equality, which is ordinal and case-sensitive, so a lookup must match the key text
            // exactly. A null key would make the indexer throw ArgumentNullException.
            MemoryAttribute.nodeCache = new System.Collections.Generic.Dictionary<string, int> ();
            // First entry: the string returned for 29100 maps to 0. From here each write stores a
            // value one higher than the write before it.
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (29100)] = 0;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (29111)] = 1;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (29124)] = 2;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (29141)] = 3;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (29162)] = 4;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (29175)] = 5;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (29190)] = 6;
            // The arguments are not in sorted order. 29991 comes between 29190 and 29230, yet it
            // gets 7 only because it is the eighth write. Every value is written as a literal, so
            // adding or removing a line changes no other entry's value. Keeping values equal to
            // write positions means renumbering by hand.
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (29991)] = 7;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (29230)] = 8;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (29249)] = 9;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (29270)] = 10;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (29287)] = 11;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (29296)] = 12;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (29307)] = 13;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (29320)] = 14;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (29333)] = 15;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (29344)] = 16;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (29353)] = 17;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (29360)] = 18;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (29367)] = 19;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (29378)] = 20;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (29387)] = 21;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (29396)] = 22;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (29403)] = 23;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (29414)] = 24;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (29425)] = 25;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (29434)] = 26;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (29445)] = 27;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (29464)] = 28;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (29473)] = 29;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (29484)] = 30;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (29499)] = 31;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (29516)] = 32;
            // From 29521 to 29599 the arguments rise by exactly 3 per write while the values rise
            // by 1. For example, 29530 maps to 36 and 29599 maps to 59.
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (29521)] = 33;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (29524)] = 34;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (29527)] = 35;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (29530)] = 36;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (29533)] = 37;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (29536)] = 38;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (29539)] = 39;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (29542)] = 40;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (29545)] = 41;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (29548)] = 42;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (29551)] = 43;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (29554)] = 44;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (29557)] = 45;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (29560)] = 46;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (29563)] = 47;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (29566)] = 48;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (29569)] = 49;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (29572)] = 50;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (29575)] = 51;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (29578)] = 52;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (29581)] = 53;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (29584)] = 54;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (29587)] = 55;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (29590)] = 56;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (29593)] = 57;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (29596)] = 58;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (29599)] = 59;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (29622)] = 60;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (29641)] = 61;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (29666)] = 62;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (29689)] = 63;
            // 30413 breaks the run and maps to 64. The next run, 29729 to 29807 in steps of 3,
            // covers values 65 to 91.
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (30413)] = 64;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (29729)] = 65;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (29732)] = 66;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (29735)] = 67;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (29738)] = 68;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (29741)] = 69;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (29744)] = 70;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (29747)] = 71;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (29750)] = 72;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (29753)] = 73;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (29756)] = 74;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (29759)] = 75;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (29762)] = 76;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (29765)] = 77;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (29768)] = 78;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (29771)] = 79;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (29774)] = 80;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (29777)] = 81;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (29780)] = 82;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (29783)] = 83;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (29786)] = 84;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (29789)] = 85;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (29792)] = 86;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (29795)] = 87;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (29798)] = 88;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (29801)] = 89;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (29804)] = 90;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (29807)] = 91;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (29826)] = 92;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (29833)] = 93;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (29854)] = 94;
            // First of seven writes that pass 30225, with values 95, 97, 109, 111, 112, 117 and
            // 125. Because the indexer overwrites, the key UpdateDrive returns for 30225 holds 125
            // once the method ends. A lookup of that key never yields any of the six earlier
            // values.
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (30225)] = 95;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (36199)] = 96;
            // Second write for 30225: it replaces the 95 stored two writes earlier with 97, and
            // later writes replace it again.
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (30225)] = 97;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (30238)] = 98;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (29946)] = 99;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (30267)] = 100;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (30348)] = 101;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (30145)] = 102;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (30158)] = 103;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (30435)] = 104;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (30365)] = 105;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (31459)] = 106;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (30066)] = 107;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (30667)] = 108;
            // Stores 109 for 30225 over the 97. Four more writes for the same argument follow.
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (30225)] = 109;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (31572)] = 110;
            // This write and the next both pass 30225, storing 111 and then 112, so only 112
            // remains after the pair.
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (30225)] = 111;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (30225)] = 112;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (29710)] = 113;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (29209)] = 114;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (30014)] = 115;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (30292)] = 116;
            // Sixth write for 30225, storing 117 over 112.
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (30225)] = 117;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (30132)] = 118;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (30600)] = 119;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (30456)] = 120;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (30820)] = 121;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (31924)] = 122;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (30093)] = 123;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (30745)] = 124;
            // Last write for 30225, so 125 is the value the finished table holds for that key.
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (30225)] = 125;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (32037)] = 126;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (31553)] = 127;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (29875)] = 128;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (29896)] = 129;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (29905)] = 130;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (29974)] = 131;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (29939)] = 132;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (30925)] = 133;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (29959)] = 134;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (30510)] = 135;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (31101)] = 136;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (30618)] = 137;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (30039)] = 138;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (30794)] = 139;
            // 29307 was already written with 13 near the start. This write replaces it, so the key
            // for 29307 ends at 140 and nothing in the finished table maps to 13. With the 30225
            // repeats, the 223 writes use 216 distinct arguments, so the table holds at most 216
            // entries if UpdateDrive returns equal strings for equal arguments.
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (29307)] = 140;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (31018)] = 141;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (30467)] = 142;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (30944)] = 143;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (30861)] = 144;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (30995)] = 145;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (31074)] = 146;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (30424)] = 147;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (30815)] = 148;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (30206)] = 149;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (30177)] = 150;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (30536)] = 151;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (30771)] = 152;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (30672)] = 153;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (30319)] = 154;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (30891)] = 155;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (30846)] = 156;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (30968)] = 157;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (30388)] = 158;
            // Arguments from here on mostly lie between 31100 and 32040 and are not in order of
            // size. For example, 31175 gets 159 and the smaller 31120 gets 160, because only write
            // position decides the value.
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (31175)] = 159;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (31120)] = 160;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (31133)] = 161;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (31199)] = 162;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (31156)] = 163;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (31188)] = 164;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (30613)] = 165;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (31212)] = 166;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (31284)] = 167;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (31229)] = 168;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (31242)] = 169;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (31265)] = 170;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (31352)] = 171;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (31297)] = 172;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (31310)] = 173;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (31333)] = 174;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (30839)] = 175;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (31365)] = 176;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (31433)] = 177;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (31378)] = 178;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (31391)] = 179;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (31446)] = 180;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (31414)] = 181;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (31057)] = 182;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (30654)] = 183;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (31527)] = 184;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (31472)] = 185;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (31485)] = 186;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (31508)] = 187;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (31540)] = 188;
            // Arguments below 31100, such as 30880 and 30750, still appear among the later writes,
            // and their values follow write position like the rest.
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (30880)] = 189;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (30750)] = 190;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (31640)] = 191;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (31585)] = 192;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (31598)] = 193;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (31664)] = 194;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (31621)] = 195;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (31653)] = 196;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (30697)] = 197;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (31677)] = 198;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (31749)] = 199;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (31694)] = 200;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (31707)] = 201;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (31730)] = 202;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (31817)] = 203;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (31762)] = 204;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (31775)] = 205;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (31798)] = 206;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (31050)] = 207;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (31830)] = 208;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (31898)] = 209;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (31843)] = 210;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (31856)] = 211;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (31911)] = 212;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (31879)] = 213;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (30912)] = 214;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (30732)] = 215;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (31992)] = 216;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (31937)] = 217;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (31950)] = 218;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (31973)] = 219;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (32005)] = 220;
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (30957)] = 221;
            // Final write, value 222, making 223 writes for values 0 through 222. Values 13, 95,
            // 97, 109, 111, 112 and 117 were overwritten, so searching the finished table by value
            // will not find them.
            MemoryAttribute.nodeCache[IconManager.UpdateDrive (32018)] = 222;
		}

		/// <summary>
		/// Builds lineCache with the same arguments, order and values that BatchBuildMethod uses
		/// for nodeCache. The two dictionaries are separate objects, so changing an entry in one
		/// after both are built leaves the other unchanged.
		/// </summary>
		static void ExitXmlFile ()
		{
            // As with nodeCache, the field holds the new empty dictionary before the first write.
            // A second call replaces the lineCache reference, and code still holding the old
            // dictionary keeps using that one.
            MemoryAttribute.lineCache = new System.Collections.Generic.Dictionary<string, int> ();
            // Starts the same sequence as nodeCache: 29100 maps to 0, and values rise by one per
            // write.
            MemoryAttribute.lineCache[IconManager.UpdateDrive (29100)] = 0;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (29111)] = 1;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (29124)] = 2;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (29141)] = 3;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (29162)] = 4;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (29175)] = 5;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (29190)] = 6;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (29991)] = 7;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (29230)] = 8;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (29249)] = 9;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (29270)] = 10;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (29287)] = 11;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (29296)] = 12;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (29307)] = 13;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (29320)] = 14;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (29333)] = 15;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (29344)] = 16;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (29353)] = 17;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (29360)] = 18;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (29367)] = 19;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (29378)] = 20;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (29387)] = 21;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (29396)] = 22;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (29403)] = 23;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (29414)] = 24;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (29425)] = 25;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (29434)] = 26;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (29445)] = 27;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (29464)] = 28;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (29473)] = 29;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (29484)] = 30;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (29499)] = 31;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (29516)] = 32;
            // Same step-of-3 run as in nodeCache, 29521 to 29599 for values 33 to 59.
            MemoryAttribute.lineCache[IconManager.UpdateDrive (29521)] = 33;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (29524)] = 34;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (29527)] = 35;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (29530)] = 36;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (29533)] = 37;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (29536)] = 38;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (29539)] = 39;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (29542)] = 40;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (29545)] = 41;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (29548)] = 42;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (29551)] = 43;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (29554)] = 44;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (29557)] = 45;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (29560)] = 46;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (29563)] = 47;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (29566)] = 48;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (29569)] = 49;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (29572)] = 50;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (29575)] = 51;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (29578)] = 52;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (29581)] = 53;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (29584)] = 54;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (29587)] = 55;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (29590)] = 56;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (29593)] = 57;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (29596)] = 58;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (29599)] = 59;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (29622)] = 60;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (29641)] = 61;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (29666)] = 62;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (29689)] = 63;
            // 30413 again breaks the run with 64. The step-of-3 run 29729 to 29807 that follows
            // covers 65 to 91.
            MemoryAttribute.lineCache[IconManager.UpdateDrive (30413)] = 64;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (29729)] = 65;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (29732)] = 66;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (29735)] = 67;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (29738)] = 68;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (29741)] = 69;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (29744)] = 70;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (29747)] = 71;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (29750)] = 72;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (29753)] = 73;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (29756)] = 74;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (29759)] = 75;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (29762)] = 76;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (29765)] = 77;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (29768)] = 78;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (29771)] = 79;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (29774)] = 80;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (29777)] = 81;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (29780)] = 82;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (29783)] = 83;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (29786)] = 84;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (29789)] = 85;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (29792)] = 86;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (29795)] = 87;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (29798)] = 88;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (29801)] = 89;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (29804)] = 90;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (29807)] = 91;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (29826)] = 92;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (29833)] = 93;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (29854)] = 94;
            // First of the seven writes for 30225 in this table. As in nodeCache, each later write
            // for it overwrites this one, ending at 125.
            MemoryAttribute.lineCache[IconManager.UpdateDrive (30225)] = 95;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (36199)] = 96;
            // Replaces 95 with 97 for the key returned for 30225.
            MemoryAttribute.lineCache[IconManager.UpdateDrive (30225)] = 97;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (30238)] = 98;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (29946)] = 99;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (30267)] = 100;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (30348)] = 101;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (30145)] = 102;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (30158)] = 103;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (30435)] = 104;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (30365)] = 105;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (31459)] = 106;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (30066)] = 107;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (30667)] = 108;
            // 30225 again, now storing 109.
            MemoryAttribute.lineCache[IconManager.UpdateDrive (30225)] = 109;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (31572)] = 110;
            // This and the next write both pass 30225, leaving 112 until the next write for it
            // further on.
            MemoryAttribute.lineCache[IconManager.UpdateDrive (30225)] = 111;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (30225)] = 112;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (29710)] = 113;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (29209)] = 114;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (30014)] = 115;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (30292)] = 116;
            // Sixth write for 30225, storing 117.
            MemoryAttribute.lineCache[IconManager.UpdateDrive (30225)] = 117;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (30132)] = 118;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (30600)] = 119;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (30456)] = 120;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (30820)] = 121;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (31924)] = 122;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (30093)] = 123;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (30745)] = 124;
            // Final write for 30225: like nodeCache, lineCache holds 125 for that key.
            MemoryAttribute.lineCache[IconManager.UpdateDrive (30225)] = 125;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (32037)] = 126;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (31553)] = 127;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (29875)] = 128;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (29896)] = 129;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (29905)] = 130;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (29974)] = 131;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (29939)] = 132;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (30925)] = 133;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (29959)] = 134;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (30510)] = 135;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (31101)] = 136;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (30618)] = 137;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (30039)] = 138;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (30794)] = 139;
            // Overwrites the 13 stored for 29307 near the start of this method with 140, so no key
            // in lineCache maps to 13.
            MemoryAttribute.lineCache[IconManager.UpdateDrive (29307)] = 140;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (31018)] = 141;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (30467)] = 142;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (30944)] = 143;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (30861)] = 144;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (30995)] = 145;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (31074)] = 146;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (30424)] = 147;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (30815)] = 148;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (30206)] = 149;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (30177)] = 150;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (30536)] = 151;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (30771)] = 152;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (30672)] = 153;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (30319)] = 154;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (30891)] = 155;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (30846)] = 156;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (30968)] = 157;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (30388)] = 158;
            // As in nodeCache, from here the value follows write position rather than argument
            // size: 31175 gets 159 and 31120 gets 160.
            MemoryAttribute.lineCache[IconManager.UpdateDrive (31175)] = 159;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (31120)] = 160;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (31133)] = 161;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (31199)] = 162;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (31156)] = 163;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (31188)] = 164;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (30613)] = 165;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (31212)] = 166;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (31284)] = 167;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (31229)] = 168;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (31242)] = 169;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (31265)] = 170;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (31352)] = 171;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (31297)] = 172;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (31310)] = 173;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (31333)] = 174;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (30839)] = 175;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (31365)] = 176;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (31433)] = 177;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (31378)] = 178;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (31391)] = 179;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (31446)] = 180;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (31414)] = 181;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (31057)] = 182;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (30654)] = 183;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (31527)] = 184;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (31472)] = 185;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (31485)] = 186;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (31508)] = 187;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (31540)] = 188;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (30880)] = 189;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (30750)] = 190;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (31640)] = 191;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (31585)] = 192;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (31598)] = 193;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (31664)] = 194;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (31621)] = 195;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (31653)] = 196;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (30697)] = 197;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (31677)] = 198;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (31749)] = 199;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (31694)] = 200;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (31707)] = 201;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (31730)] = 202;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (31817)] = 203;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (31762)] = 204;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (31775)] = 205;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (31798)] = 206;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (31050)] = 207;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (31830)] = 208;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (31898)] = 209;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (31843)] = 210;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (31856)] = 211;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (31911)] = 212;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (31879)] = 213;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (30912)] = 214;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (30732)] = 215;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (31992)] = 216;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (31937)] = 217;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (31950)] = 218;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (31973)] = 219;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (32005)] = 220;
            MemoryAttribute.lineCache[IconManager.UpdateDrive (30957)] = 221;
            // Last write, value 222. Once both methods have finished, lineCache and nodeCache hold
            // equal key-value pairs, provided UpdateDrive returned the same string for each
            // argument in both runs.
            MemoryAttribute.lineCache[IconManager.UpdateDrive (32018)] = 222;
		}
	}
}
