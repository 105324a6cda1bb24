/*
 * Builds a static lookup table from strings, each returned by PartitionStream.FindBuilder for a
 * fixed integer argument, to integer positions. SortDatabase is the only method here that writes
 * it. It replaces valuesPosition with a new Dictionary and fills it with one indexer assignment
 * per line, so any reader of the field relies on SortDatabase having run first. Most positions are
 * assigned two keys, so several strings resolve to the same number. The assigned positions run
 * from 0 to 94 and then from 129 to 222, with nothing in between.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Mono
{
	partial class TeltanexType:MenuStack
	{
		/// <summary>
		/// Shared by all instances because it is static. It stays null until SortDatabase runs, so
		/// a lookup made before that call throws NullReferenceException. Keys are compared with the
		/// default string equality, which is ordinal and case-sensitive, so a caller's string must
		/// match FindBuilder's output exactly to be found.
		/// </summary>
		static Dictionary<string, int> valuesPosition;

		/// <summary>
		/// Fills valuesPosition in straight-line code with no branching or validation, and the
		/// number stored for a key is whatever the last assignment to that key wrote. Each call
		/// builds a new dictionary, so a second call rebuilds the whole table instead of adding to
		/// it. Code that kept a reference to the earlier dictionary object keeps seeing that
		/// object, not the new one.
		/// </summary>
		private static void SortDatabase()
		{

			// The new instance has to exist before the first indexer write below, because the
			// static field starts out null and writing through it would throw
			// NullReferenceException. Replacing the instance on every call also drops any entries
			// a previous call stored.
			valuesPosition = new Dictionary<string, int>();

			// Each line uses the indexer rather than Add. The indexer inserts a missing key and
			// overwrites an existing one, whereas Add would throw ArgumentException on a repeated
			// key. If FindBuilder returned null, the indexer would throw ArgumentNullException and
			// stop the fill partway, leaving valuesPosition holding only the entries written
			// before that line.
			valuesPosition[PartitionStream.FindBuilder(29100)] = 0;
			valuesPosition[PartitionStream.FindBuilder(29111)] = 1;
			// From here on, pairs of lines often give one position two different arguments, so two
			// keys map to the same number. For example, the strings for 36208 and 29124 both
			// resolve to 2. If two such arguments yield equal strings, the pair collapses into a
			// single entry.
			valuesPosition[PartitionStream.FindBuilder(36208)] = 2;
			valuesPosition[PartitionStream.FindBuilder(29124)] = 2;
			valuesPosition[PartitionStream.FindBuilder(29141)] = 3;
			valuesPosition[PartitionStream.FindBuilder(36227)] = 4;
			valuesPosition[PartitionStream.FindBuilder(29162)] = 4;
			valuesPosition[PartitionStream.FindBuilder(29175)] = 5;
			valuesPosition[PartitionStream.FindBuilder(29190)] = 6;
			valuesPosition[PartitionStream.FindBuilder(36250)] = 7;
			valuesPosition[PartitionStream.FindBuilder(29991)] = 7;
			valuesPosition[PartitionStream.FindBuilder(29230)] = 8;
			valuesPosition[PartitionStream.FindBuilder(29249)] = 9;
			valuesPosition[PartitionStream.FindBuilder(36267)] = 10;
			valuesPosition[PartitionStream.FindBuilder(29270)] = 10;
			valuesPosition[PartitionStream.FindBuilder(29287)] = 11;
			valuesPosition[PartitionStream.FindBuilder(29296)] = 12;
			valuesPosition[PartitionStream.FindBuilder(31039)] = 13;
			// The argument 29307 maps to 13 here, but it is passed again further down with 141. If
			// FindBuilder returns equal strings for equal arguments, that later write replaces
			// this one and the key ends at 141, so only the key from 31039 still leads to 13.
			valuesPosition[PartitionStream.FindBuilder(29307)] = 13;
			// Positions 14 through 31 each get exactly one key, one line per number, rising by one
			// per line. Looking up any of these keys can only give back its single number.
			valuesPosition[PartitionStream.FindBuilder(29320)] = 14;
			valuesPosition[PartitionStream.FindBuilder(29333)] = 15;
			valuesPosition[PartitionStream.FindBuilder(29344)] = 16;
			valuesPosition[PartitionStream.FindBuilder(29353)] = 17;
			valuesPosition[PartitionStream.FindBuilder(29360)] = 18;
			valuesPosition[PartitionStream.FindBuilder(29367)] = 19;
			valuesPosition[PartitionStream.FindBuilder(29378)] = 20;
			valuesPosition[PartitionStream.FindBuilder(29387)] = 21;
			valuesPosition[PartitionStream.FindBuilder(29396)] = 22;
			valuesPosition[PartitionStream.FindBuilder(29403)] = 23;
			valuesPosition[PartitionStream.FindBuilder(29414)] = 24;
			valuesPosition[PartitionStream.FindBuilder(29425)] = 25;
			valuesPosition[PartitionStream.FindBuilder(29434)] = 26;
			valuesPosition[PartitionStream.FindBuilder(29445)] = 27;
			valuesPosition[PartitionStream.FindBuilder(29464)] = 28;
			valuesPosition[PartitionStream.FindBuilder(29473)] = 29;
			valuesPosition[PartitionStream.FindBuilder(29484)] = 30;
			valuesPosition[PartitionStream.FindBuilder(29499)] = 31;
			// From 32 to 58 every position gets a strict pair of lines. The first argument of each
			// pair lies between 35000 and 38000 and the second near 29500. From 29521 onward, the
			// second argument rises by 3 per pair, for example 29521 for 33 and 29524 for 34.
			valuesPosition[PartitionStream.FindBuilder(36292)] = 32;
			valuesPosition[PartitionStream.FindBuilder(29516)] = 32;
			valuesPosition[PartitionStream.FindBuilder(36311)] = 33;
			valuesPosition[PartitionStream.FindBuilder(29521)] = 33;
			valuesPosition[PartitionStream.FindBuilder(36322)] = 34;
			valuesPosition[PartitionStream.FindBuilder(29524)] = 34;
			valuesPosition[PartitionStream.FindBuilder(36331)] = 35;
			valuesPosition[PartitionStream.FindBuilder(29527)] = 35;
			// Within a pair the arguments need not follow the surrounding sequence, as 35972 shows
			// here. Dictionary lookups do not depend on insertion order, so the order of lines
			// only matters when the same key is written more than once.
			valuesPosition[PartitionStream.FindBuilder(35972)] = 36;
			valuesPosition[PartitionStream.FindBuilder(29530)] = 36;
			valuesPosition[PartitionStream.FindBuilder(36338)] = 37;
			valuesPosition[PartitionStream.FindBuilder(29533)] = 37;
			valuesPosition[PartitionStream.FindBuilder(36353)] = 38;
			valuesPosition[PartitionStream.FindBuilder(29536)] = 38;
			valuesPosition[PartitionStream.FindBuilder(36360)] = 39;
			valuesPosition[PartitionStream.FindBuilder(29539)] = 39;
			valuesPosition[PartitionStream.FindBuilder(36371)] = 40;
			valuesPosition[PartitionStream.FindBuilder(29542)] = 40;
			valuesPosition[PartitionStream.FindBuilder(36378)] = 41;
			valuesPosition[PartitionStream.FindBuilder(29545)] = 41;
			valuesPosition[PartitionStream.FindBuilder(36387)] = 42;
			valuesPosition[PartitionStream.FindBuilder(29548)] = 42;
			valuesPosition[PartitionStream.FindBuilder(36400)] = 43;
			valuesPosition[PartitionStream.FindBuilder(29551)] = 43;
			valuesPosition[PartitionStream.FindBuilder(36411)] = 44;
			valuesPosition[PartitionStream.FindBuilder(29554)] = 44;
			valuesPosition[PartitionStream.FindBuilder(36424)] = 45;
			valuesPosition[PartitionStream.FindBuilder(29557)] = 45;
			valuesPosition[PartitionStream.FindBuilder(36429)] = 46;
			valuesPosition[PartitionStream.FindBuilder(29560)] = 46;
			valuesPosition[PartitionStream.FindBuilder(36434)] = 47;
			valuesPosition[PartitionStream.FindBuilder(29563)] = 47;
			valuesPosition[PartitionStream.FindBuilder(36449)] = 48;
			valuesPosition[PartitionStream.FindBuilder(29566)] = 48;
			valuesPosition[PartitionStream.FindBuilder(36454)] = 49;
			valuesPosition[PartitionStream.FindBuilder(29569)] = 49;
			valuesPosition[PartitionStream.FindBuilder(36465)] = 50;
			valuesPosition[PartitionStream.FindBuilder(29572)] = 50;
			valuesPosition[PartitionStream.FindBuilder(36472)] = 51;
			valuesPosition[PartitionStream.FindBuilder(29575)] = 51;
			valuesPosition[PartitionStream.FindBuilder(36483)] = 52;
			valuesPosition[PartitionStream.FindBuilder(29578)] = 52;
			valuesPosition[PartitionStream.FindBuilder(36490)] = 53;
			valuesPosition[PartitionStream.FindBuilder(29581)] = 53;
			valuesPosition[PartitionStream.FindBuilder(36505)] = 54;
			valuesPosition[PartitionStream.FindBuilder(29584)] = 54;
			valuesPosition[PartitionStream.FindBuilder(35923)] = 55;
			valuesPosition[PartitionStream.FindBuilder(29587)] = 55;
			valuesPosition[PartitionStream.FindBuilder(36518)] = 56;
			valuesPosition[PartitionStream.FindBuilder(29590)] = 56;
			valuesPosition[PartitionStream.FindBuilder(36523)] = 57;
			valuesPosition[PartitionStream.FindBuilder(29593)] = 57;
			valuesPosition[PartitionStream.FindBuilder(36530)] = 58;
			valuesPosition[PartitionStream.FindBuilder(29596)] = 58;
			// 59 gets one key only, and so do 61 and 63 below, while 60 and 62 keep the two-key
			// pattern.
			valuesPosition[PartitionStream.FindBuilder(29599)] = 59;
			valuesPosition[PartitionStream.FindBuilder(36539)] = 60;
			valuesPosition[PartitionStream.FindBuilder(29622)] = 60;
			valuesPosition[PartitionStream.FindBuilder(29641)] = 61;
			valuesPosition[PartitionStream.FindBuilder(36558)] = 62;
			valuesPosition[PartitionStream.FindBuilder(29666)] = 62;
			valuesPosition[PartitionStream.FindBuilder(29689)] = 63;
			valuesPosition[PartitionStream.FindBuilder(36585)] = 64;
			valuesPosition[PartitionStream.FindBuilder(30413)] = 64;
			valuesPosition[PartitionStream.FindBuilder(36604)] = 65;
			valuesPosition[PartitionStream.FindBuilder(29729)] = 65;
			valuesPosition[PartitionStream.FindBuilder(36615)] = 66;
			valuesPosition[PartitionStream.FindBuilder(29732)] = 66;
			valuesPosition[PartitionStream.FindBuilder(36624)] = 67;
			valuesPosition[PartitionStream.FindBuilder(29735)] = 67;
			valuesPosition[PartitionStream.FindBuilder(36631)] = 68;
			valuesPosition[PartitionStream.FindBuilder(29738)] = 68;
			valuesPosition[PartitionStream.FindBuilder(36642)] = 69;
			valuesPosition[PartitionStream.FindBuilder(29741)] = 69;
			valuesPosition[PartitionStream.FindBuilder(36657)] = 70;
			valuesPosition[PartitionStream.FindBuilder(29744)] = 70;
			valuesPosition[PartitionStream.FindBuilder(36664)] = 71;
			valuesPosition[PartitionStream.FindBuilder(29747)] = 71;
			valuesPosition[PartitionStream.FindBuilder(36675)] = 72;
			valuesPosition[PartitionStream.FindBuilder(29750)] = 72;
			valuesPosition[PartitionStream.FindBuilder(36682)] = 73;
			valuesPosition[PartitionStream.FindBuilder(29753)] = 73;
			valuesPosition[PartitionStream.FindBuilder(36691)] = 74;
			valuesPosition[PartitionStream.FindBuilder(29756)] = 74;
			valuesPosition[PartitionStream.FindBuilder(36700)] = 75;
			valuesPosition[PartitionStream.FindBuilder(29759)] = 75;
			valuesPosition[PartitionStream.FindBuilder(36711)] = 76;
			valuesPosition[PartitionStream.FindBuilder(29762)] = 76;
			// 30815 maps to 77 here but is written again below with 149. If equal arguments give
			// equal strings, the later value wins, so the key from 29765 is the one left pointing
			// at 77.
			valuesPosition[PartitionStream.FindBuilder(30815)] = 77;
			valuesPosition[PartitionStream.FindBuilder(29765)] = 77;
			valuesPosition[PartitionStream.FindBuilder(36724)] = 78;
			valuesPosition[PartitionStream.FindBuilder(29768)] = 78;
			valuesPosition[PartitionStream.FindBuilder(36729)] = 79;
			valuesPosition[PartitionStream.FindBuilder(29771)] = 79;
			valuesPosition[PartitionStream.FindBuilder(35901)] = 80;
			valuesPosition[PartitionStream.FindBuilder(29774)] = 80;
			valuesPosition[PartitionStream.FindBuilder(36744)] = 81;
			valuesPosition[PartitionStream.FindBuilder(29777)] = 81;
			valuesPosition[PartitionStream.FindBuilder(36755)] = 82;
			valuesPosition[PartitionStream.FindBuilder(29780)] = 82;
			valuesPosition[PartitionStream.FindBuilder(36762)] = 83;
			valuesPosition[PartitionStream.FindBuilder(29783)] = 83;
			valuesPosition[PartitionStream.FindBuilder(36773)] = 84;
			valuesPosition[PartitionStream.FindBuilder(29786)] = 84;
			valuesPosition[PartitionStream.FindBuilder(36780)] = 85;
			valuesPosition[PartitionStream.FindBuilder(29789)] = 85;
			valuesPosition[PartitionStream.FindBuilder(36795)] = 86;
			valuesPosition[PartitionStream.FindBuilder(29792)] = 86;
			valuesPosition[PartitionStream.FindBuilder(36808)] = 87;
			valuesPosition[PartitionStream.FindBuilder(29795)] = 87;
			valuesPosition[PartitionStream.FindBuilder(36819)] = 88;
			valuesPosition[PartitionStream.FindBuilder(29798)] = 88;
			valuesPosition[PartitionStream.FindBuilder(36824)] = 89;
			valuesPosition[PartitionStream.FindBuilder(29801)] = 89;
			valuesPosition[PartitionStream.FindBuilder(36831)] = 90;
			valuesPosition[PartitionStream.FindBuilder(29804)] = 90;
			// 91, 92 and 93 each get a single key, and 94 is the last position before the
			// numbering jumps.
			valuesPosition[PartitionStream.FindBuilder(29807)] = 91;
			valuesPosition[PartitionStream.FindBuilder(29826)] = 92;
			valuesPosition[PartitionStream.FindBuilder(29833)] = 93;
			valuesPosition[PartitionStream.FindBuilder(36840)] = 94;
			valuesPosition[PartitionStream.FindBuilder(29854)] = 94;
			// Numbering resumes at 129. No line assigns any value from 95 through 128, so a number
			// read back from this table never falls in that range.
			valuesPosition[PartitionStream.FindBuilder(36855)] = 129;
			valuesPosition[PartitionStream.FindBuilder(29875)] = 129;
			valuesPosition[PartitionStream.FindBuilder(36872)] = 130;
			valuesPosition[PartitionStream.FindBuilder(29896)] = 130;
			valuesPosition[PartitionStream.FindBuilder(35800)] = 131;
			valuesPosition[PartitionStream.FindBuilder(29905)] = 131;
			valuesPosition[PartitionStream.FindBuilder(29922)] = 132;
			// The two arguments for 132 are out of step with their neighbours. Each is still an
			// independent key, so both strings resolve to 132 unless one of them is written again
			// later.
			valuesPosition[PartitionStream.FindBuilder(29974)] = 132;
			valuesPosition[PartitionStream.FindBuilder(35783)] = 133;
			valuesPosition[PartitionStream.FindBuilder(29939)] = 133;
			valuesPosition[PartitionStream.FindBuilder(29946)] = 134;
			valuesPosition[PartitionStream.FindBuilder(30925)] = 134;
			valuesPosition[PartitionStream.FindBuilder(36885)] = 135;
			valuesPosition[PartitionStream.FindBuilder(29959)] = 135;
			valuesPosition[PartitionStream.FindBuilder(36894)] = 136;
			valuesPosition[PartitionStream.FindBuilder(30510)] = 136;
			valuesPosition[PartitionStream.FindBuilder(36909)] = 137;
			valuesPosition[PartitionStream.FindBuilder(31101)] = 137;
			valuesPosition[PartitionStream.FindBuilder(36920)] = 138;
			valuesPosition[PartitionStream.FindBuilder(30618)] = 138;
			valuesPosition[PartitionStream.FindBuilder(36931)] = 139;
			valuesPosition[PartitionStream.FindBuilder(30039)] = 139;
			valuesPosition[PartitionStream.FindBuilder(36950)] = 140;
			valuesPosition[PartitionStream.FindBuilder(30794)] = 140;
			valuesPosition[PartitionStream.FindBuilder(36969)] = 141;
			// Repeats the 29307 argument already mapped to 13 above. Because this assignment runs
			// later, it sets the key's final value, 141.
			valuesPosition[PartitionStream.FindBuilder(29307)] = 141;
			valuesPosition[PartitionStream.FindBuilder(36984)] = 142;
			valuesPosition[PartitionStream.FindBuilder(31018)] = 142;
			valuesPosition[PartitionStream.FindBuilder(37005)] = 143;
			valuesPosition[PartitionStream.FindBuilder(30467)] = 143;
			// 144 and 145 each receive one key, breaking the paired layout used on both sides of
			// them.
			valuesPosition[PartitionStream.FindBuilder(30944)] = 144;
			valuesPosition[PartitionStream.FindBuilder(30861)] = 145;
			valuesPosition[PartitionStream.FindBuilder(37024)] = 146;
			valuesPosition[PartitionStream.FindBuilder(30995)] = 146;
			valuesPosition[PartitionStream.FindBuilder(35819)] = 147;
			valuesPosition[PartitionStream.FindBuilder(31074)] = 147;
			// 31057 is set to 148 here and to 183 further down. After the later write, 148 is
			// reached only through the key from 30424.
			valuesPosition[PartitionStream.FindBuilder(31057)] = 148;
			valuesPosition[PartitionStream.FindBuilder(30424)] = 148;
			valuesPosition[PartitionStream.FindBuilder(37037)] = 149;
			// Second write for the 30815 argument, replacing the 77 stored earlier with 149. So
			// 149 is reached both through 37037 and 30815.
			valuesPosition[PartitionStream.FindBuilder(30815)] = 149;
			valuesPosition[PartitionStream.FindBuilder(35844)] = 150;
			valuesPosition[PartitionStream.FindBuilder(30206)] = 150;
			valuesPosition[PartitionStream.FindBuilder(30225)] = 151;
			valuesPosition[PartitionStream.FindBuilder(30177)] = 151;
			valuesPosition[PartitionStream.FindBuilder(30912)] = 152;
			valuesPosition[PartitionStream.FindBuilder(30536)] = 152;
			// The first argument here, 35766, lies below the 36000 to 38000 run its neighbours
			// use. As with the other pairs, both strings look up 153.
			valuesPosition[PartitionStream.FindBuilder(35766)] = 153;
			valuesPosition[PartitionStream.FindBuilder(30771)] = 153;
			valuesPosition[PartitionStream.FindBuilder(37062)] = 154;
			valuesPosition[PartitionStream.FindBuilder(30672)] = 154;
			valuesPosition[PartitionStream.FindBuilder(35949)] = 155;
			valuesPosition[PartitionStream.FindBuilder(30319)] = 155;
			valuesPosition[PartitionStream.FindBuilder(30348)] = 156;
			valuesPosition[PartitionStream.FindBuilder(30891)] = 156;
			valuesPosition[PartitionStream.FindBuilder(37085)] = 157;
			valuesPosition[PartitionStream.FindBuilder(30846)] = 157;
			valuesPosition[PartitionStream.FindBuilder(37108)] = 158;
			valuesPosition[PartitionStream.FindBuilder(30968)] = 158;
			valuesPosition[PartitionStream.FindBuilder(37133)] = 159;
			valuesPosition[PartitionStream.FindBuilder(30388)] = 159;
			valuesPosition[PartitionStream.FindBuilder(37162)] = 160;
			valuesPosition[PartitionStream.FindBuilder(31175)] = 160;
			valuesPosition[PartitionStream.FindBuilder(37173)] = 161;
			valuesPosition[PartitionStream.FindBuilder(31120)] = 161;
			valuesPosition[PartitionStream.FindBuilder(37190)] = 162;
			valuesPosition[PartitionStream.FindBuilder(31133)] = 162;
			valuesPosition[PartitionStream.FindBuilder(37207)] = 163;
			valuesPosition[PartitionStream.FindBuilder(31199)] = 163;
			valuesPosition[PartitionStream.FindBuilder(37230)] = 164;
			valuesPosition[PartitionStream.FindBuilder(31156)] = 164;
			valuesPosition[PartitionStream.FindBuilder(37259)] = 165;
			valuesPosition[PartitionStream.FindBuilder(31188)] = 165;
			valuesPosition[PartitionStream.FindBuilder(37280)] = 166;
			valuesPosition[PartitionStream.FindBuilder(30613)] = 166;
			valuesPosition[PartitionStream.FindBuilder(37297)] = 167;
			valuesPosition[PartitionStream.FindBuilder(31212)] = 167;
			valuesPosition[PartitionStream.FindBuilder(37322)] = 168;
			valuesPosition[PartitionStream.FindBuilder(31284)] = 168;
			valuesPosition[PartitionStream.FindBuilder(37333)] = 169;
			valuesPosition[PartitionStream.FindBuilder(31229)] = 169;
			valuesPosition[PartitionStream.FindBuilder(37362)] = 170;
			valuesPosition[PartitionStream.FindBuilder(31242)] = 170;
			valuesPosition[PartitionStream.FindBuilder(37391)] = 171;
			valuesPosition[PartitionStream.FindBuilder(31265)] = 171;
			valuesPosition[PartitionStream.FindBuilder(37410)] = 172;
			valuesPosition[PartitionStream.FindBuilder(31352)] = 172;
			valuesPosition[PartitionStream.FindBuilder(37435)] = 173;
			valuesPosition[PartitionStream.FindBuilder(31297)] = 173;
			valuesPosition[PartitionStream.FindBuilder(37460)] = 174;
			valuesPosition[PartitionStream.FindBuilder(31310)] = 174;
			valuesPosition[PartitionStream.FindBuilder(37475)] = 175;
			valuesPosition[PartitionStream.FindBuilder(31333)] = 175;
			valuesPosition[PartitionStream.FindBuilder(37496)] = 176;
			valuesPosition[PartitionStream.FindBuilder(30839)] = 176;
			valuesPosition[PartitionStream.FindBuilder(37507)] = 177;
			valuesPosition[PartitionStream.FindBuilder(31365)] = 177;
			valuesPosition[PartitionStream.FindBuilder(37524)] = 178;
			valuesPosition[PartitionStream.FindBuilder(31433)] = 178;
			valuesPosition[PartitionStream.FindBuilder(37551)] = 179;
			valuesPosition[PartitionStream.FindBuilder(31378)] = 179;
			valuesPosition[PartitionStream.FindBuilder(37580)] = 180;
			valuesPosition[PartitionStream.FindBuilder(31391)] = 180;
			valuesPosition[PartitionStream.FindBuilder(35886)] = 181;
			valuesPosition[PartitionStream.FindBuilder(31446)] = 181;
			valuesPosition[PartitionStream.FindBuilder(35934)] = 182;
			valuesPosition[PartitionStream.FindBuilder(31414)] = 182;
			valuesPosition[PartitionStream.FindBuilder(37609)] = 183;
			// Another argument used twice: 31057 was given 148 above, and this later assignment
			// moves it to 183. Together with 37609 it now leads to 183.
			valuesPosition[PartitionStream.FindBuilder(31057)] = 183;
			// 30794 was mapped to 140 earlier, and this line moves it to 184. That leaves 36950 as
			// the key for 140, while 30794 and 30654 both lead to 184.
			valuesPosition[PartitionStream.FindBuilder(30794)] = 184;
			valuesPosition[PartitionStream.FindBuilder(30654)] = 184;
			valuesPosition[PartitionStream.FindBuilder(37624)] = 185;
			valuesPosition[PartitionStream.FindBuilder(31527)] = 185;
			valuesPosition[PartitionStream.FindBuilder(37645)] = 186;
			valuesPosition[PartitionStream.FindBuilder(31472)] = 186;
			valuesPosition[PartitionStream.FindBuilder(37664)] = 187;
			valuesPosition[PartitionStream.FindBuilder(31485)] = 187;
			valuesPosition[PartitionStream.FindBuilder(37689)] = 188;
			valuesPosition[PartitionStream.FindBuilder(31508)] = 188;
			valuesPosition[PartitionStream.FindBuilder(37714)] = 189;
			valuesPosition[PartitionStream.FindBuilder(31540)] = 189;
			valuesPosition[PartitionStream.FindBuilder(37735)] = 190;
			valuesPosition[PartitionStream.FindBuilder(30880)] = 190;
			valuesPosition[PartitionStream.FindBuilder(37762)] = 191;
			valuesPosition[PartitionStream.FindBuilder(30750)] = 191;
			valuesPosition[PartitionStream.FindBuilder(36016)] = 192;
			valuesPosition[PartitionStream.FindBuilder(31640)] = 192;
			valuesPosition[PartitionStream.FindBuilder(37787)] = 193;
			valuesPosition[PartitionStream.FindBuilder(31585)] = 193;
			valuesPosition[PartitionStream.FindBuilder(37806)] = 194;
			valuesPosition[PartitionStream.FindBuilder(31598)] = 194;
			valuesPosition[PartitionStream.FindBuilder(37831)] = 195;
			valuesPosition[PartitionStream.FindBuilder(31664)] = 195;
			valuesPosition[PartitionStream.FindBuilder(37858)] = 196;
			valuesPosition[PartitionStream.FindBuilder(31621)] = 196;
			valuesPosition[PartitionStream.FindBuilder(35867)] = 197;
			valuesPosition[PartitionStream.FindBuilder(31653)] = 197;
			valuesPosition[PartitionStream.FindBuilder(37885)] = 198;
			valuesPosition[PartitionStream.FindBuilder(30697)] = 198;
			valuesPosition[PartitionStream.FindBuilder(37908)] = 199;
			valuesPosition[PartitionStream.FindBuilder(31677)] = 199;
			valuesPosition[PartitionStream.FindBuilder(37931)] = 200;
			valuesPosition[PartitionStream.FindBuilder(31749)] = 200;
			valuesPosition[PartitionStream.FindBuilder(37954)] = 201;
			valuesPosition[PartitionStream.FindBuilder(31694)] = 201;
			valuesPosition[PartitionStream.FindBuilder(37981)] = 202;
			valuesPosition[PartitionStream.FindBuilder(31707)] = 202;
			valuesPosition[PartitionStream.FindBuilder(38008)] = 203;
			valuesPosition[PartitionStream.FindBuilder(31730)] = 203;
			valuesPosition[PartitionStream.FindBuilder(38035)] = 204;
			valuesPosition[PartitionStream.FindBuilder(31817)] = 204;
			valuesPosition[PartitionStream.FindBuilder(38058)] = 205;
			valuesPosition[PartitionStream.FindBuilder(31762)] = 205;
			valuesPosition[PartitionStream.FindBuilder(38083)] = 206;
			valuesPosition[PartitionStream.FindBuilder(31775)] = 206;
			valuesPosition[PartitionStream.FindBuilder(38106)] = 207;
			valuesPosition[PartitionStream.FindBuilder(31798)] = 207;
			// 208 has only one key, the only single-key position between 146 and 222.
			valuesPosition[PartitionStream.FindBuilder(31050)] = 208;
			valuesPosition[PartitionStream.FindBuilder(38121)] = 209;
			valuesPosition[PartitionStream.FindBuilder(31830)] = 209;
			valuesPosition[PartitionStream.FindBuilder(35906)] = 210;
			valuesPosition[PartitionStream.FindBuilder(31898)] = 210;
			valuesPosition[PartitionStream.FindBuilder(38142)] = 211;
			valuesPosition[PartitionStream.FindBuilder(31843)] = 211;
			valuesPosition[PartitionStream.FindBuilder(38163)] = 212;
			valuesPosition[PartitionStream.FindBuilder(31856)] = 212;
			valuesPosition[PartitionStream.FindBuilder(38184)] = 213;
			valuesPosition[PartitionStream.FindBuilder(31911)] = 213;
			valuesPosition[PartitionStream.FindBuilder(38205)] = 214;
			valuesPosition[PartitionStream.FindBuilder(31879)] = 214;
			valuesPosition[PartitionStream.FindBuilder(38230)] = 215;
			// 30912 was assigned 152 earlier, and this later write moves it to 215. That leaves
			// 30536 as the key for 152, while 38230 and 30912 both give 215.
			valuesPosition[PartitionStream.FindBuilder(30912)] = 215;
			valuesPosition[PartitionStream.FindBuilder(38255)] = 216;
			valuesPosition[PartitionStream.FindBuilder(30732)] = 216;
			valuesPosition[PartitionStream.FindBuilder(38280)] = 217;
			valuesPosition[PartitionStream.FindBuilder(31992)] = 217;
			valuesPosition[PartitionStream.FindBuilder(38309)] = 218;
			valuesPosition[PartitionStream.FindBuilder(31937)] = 218;
			valuesPosition[PartitionStream.FindBuilder(38338)] = 219;
			valuesPosition[PartitionStream.FindBuilder(31950)] = 219;
			valuesPosition[PartitionStream.FindBuilder(38367)] = 220;
			valuesPosition[PartitionStream.FindBuilder(31973)] = 220;
			valuesPosition[PartitionStream.FindBuilder(38392)] = 221;
			valuesPosition[PartitionStream.FindBuilder(32005)] = 221;
			// The last pair sets the highest position, 222. After this line the table is complete
			// and SortDatabase returns without any further processing or checking of what was
			// stored.
			valuesPosition[PartitionStream.FindBuilder(38419)] = 222;
			valuesPosition[PartitionStream.FindBuilder(30957)] = 222;
		}
	}
}
