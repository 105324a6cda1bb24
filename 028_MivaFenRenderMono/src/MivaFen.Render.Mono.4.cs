/*
 * Maps a character code to a byte array for the font in use, in two steps. The name array
 * userDataInstance gives the code's name, and the dictionary handlerPosition gives that name's
 * index into the parallel collection lineSet. OrderTreeNode chooses which dictionary and
 * collection are active by matching a normalized string against fixed keys, and it rebuilds a
 * one-record encoding table and a unit bounding box. SplitDomain and ExtractOutline fill two of
 * the dictionaries it can choose, so they must run before that choice and before any FindIcon
 * call. The other members remap a few codes, delegate glyph building, or search the name array by
 * name.
 */
namespace MivaFen.Render.Mono
{
	partial class BitmapTable : MivaFen.Render.Mono.TreeNodeInvoker
	{
		/// <summary>
		/// Builds the name-to-index table that OrderTreeNode installs as handlerPosition for one of
		/// its keys; lockPosition is the collection paired with it. The indices run from 0 to 222,
		/// so lockPosition needs at least 223 entries, or FindIcon will index past its end.
		/// </summary>
		static void SplitDomain()
		{
			// A new dictionary replaces any earlier one, so calling this again resets the table
			// instead of adding to it. handlerPosition keeps whatever instance it was last given,
			// so a dictionary OrderTreeNode has already selected is not swapped out until that
			// branch runs again.
			activeLock = new System.Collections.Generic.Dictionary<string, int>();
			// Entries are stored through the indexer rather than Add, so a key that repeats never
			// throws. The later assignment replaces the earlier index.
			activeLock [StubType.CleanVector(29100)] = 0;
			activeLock [StubType.CleanVector(29111)] = 1;
			activeLock [StubType.CleanVector(29124)] = 2;
			activeLock [StubType.CleanVector(29141)] = 3;
			activeLock [StubType.CleanVector(29162)] = 4;
			activeLock [StubType.CleanVector(29175)] = 5;
			activeLock [StubType.CleanVector(29190)] = 6;
			activeLock [StubType.CleanVector(29991)] = 7;
			activeLock [StubType.CleanVector(29230)] = 8;
			activeLock [StubType.CleanVector(29249)] = 9;
			activeLock [StubType.CleanVector(29270)] = 10;
			activeLock [StubType.CleanVector(29287)] = 11;
			activeLock [StubType.CleanVector(29296)] = 12;
			activeLock [StubType.CleanVector(29307)] = 13;
			activeLock [StubType.CleanVector(29320)] = 14;
			activeLock [StubType.CleanVector(29333)] = 15;
			activeLock [StubType.CleanVector(29344)] = 16;
			activeLock [StubType.CleanVector(29353)] = 17;
			activeLock [StubType.CleanVector(29360)] = 18;
			activeLock [StubType.CleanVector(29367)] = 19;
			activeLock [StubType.CleanVector(29378)] = 20;
			activeLock [StubType.CleanVector(29387)] = 21;
			activeLock [StubType.CleanVector(29396)] = 22;
			activeLock [StubType.CleanVector(29403)] = 23;
			activeLock [StubType.CleanVector(29414)] = 24;
			activeLock [StubType.CleanVector(29425)] = 25;
			activeLock [StubType.CleanVector(29434)] = 26;
			activeLock [StubType.CleanVector(29445)] = 27;
			activeLock [StubType.CleanVector(29464)] = 28;
			activeLock [StubType.CleanVector(29473)] = 29;
			activeLock [StubType.CleanVector(29484)] = 30;
			activeLock [StubType.CleanVector(29499)] = 31;
			activeLock [StubType.CleanVector(29516)] = 32;
			activeLock [StubType.CleanVector(29521)] = 33;
			activeLock [StubType.CleanVector(29524)] = 34;
			activeLock [StubType.CleanVector(29527)] = 35;
			activeLock [StubType.CleanVector(29530)] = 36;
			activeLock [StubType.CleanVector(29533)] = 37;
			activeLock [StubType.CleanVector(29536)] = 38;
			activeLock [StubType.CleanVector(29539)] = 39;
			activeLock [StubType.CleanVector(29542)] = 40;
			activeLock [StubType.CleanVector(29545)] = 41;
			activeLock [StubType.CleanVector(29548)] = 42;
			activeLock [StubType.CleanVector(29551)] = 43;
			activeLock [StubType.CleanVector(29554)] = 44;
			activeLock [StubType.CleanVector(29557)] = 45;
			activeLock [StubType.CleanVector(29560)] = 46;
			activeLock [StubType.CleanVector(29563)] = 47;
			activeLock [StubType.CleanVector(29566)] = 48;
			activeLock [StubType.CleanVector(29569)] = 49;
			activeLock [StubType.CleanVector(29572)] = 50;
			activeLock [StubType.CleanVector(29575)] = 51;
			activeLock [StubType.CleanVector(29578)] = 52;
			activeLock [StubType.CleanVector(29581)] = 53;
			activeLock [StubType.CleanVector(29584)] = 54;
			activeLock [StubType.CleanVector(29587)] = 55;
			activeLock [StubType.CleanVector(29590)] = 56;
			activeLock [StubType.CleanVector(29593)] = 57;
			activeLock [StubType.CleanVector(29596)] = 58;
			activeLock [StubType.CleanVector(29599)] = 59;
			activeLock [StubType.CleanVector(29622)] = 60;
			activeLock [StubType.CleanVector(29641)] = 61;
			activeLock [StubType.CleanVector(29666)] = 62;
			activeLock [StubType.CleanVector(29689)] = 63;
			activeLock [StubType.CleanVector(30413)] = 64;
			activeLock [StubType.CleanVector(29729)] = 65;
			activeLock [StubType.CleanVector(29732)] = 66;
			activeLock [StubType.CleanVector(29735)] = 67;
			activeLock [StubType.CleanVector(29738)] = 68;
			activeLock [StubType.CleanVector(29741)] = 69;
			activeLock [StubType.CleanVector(29744)] = 70;
			activeLock [StubType.CleanVector(29747)] = 71;
			activeLock [StubType.CleanVector(29750)] = 72;
			activeLock [StubType.CleanVector(29753)] = 73;
			activeLock [StubType.CleanVector(29756)] = 74;
			activeLock [StubType.CleanVector(29759)] = 75;
			activeLock [StubType.CleanVector(29762)] = 76;
			activeLock [StubType.CleanVector(29765)] = 77;
			activeLock [StubType.CleanVector(29768)] = 78;
			activeLock [StubType.CleanVector(29771)] = 79;
			activeLock [StubType.CleanVector(29774)] = 80;
			activeLock [StubType.CleanVector(29777)] = 81;
			activeLock [StubType.CleanVector(29780)] = 82;
			activeLock [StubType.CleanVector(29783)] = 83;
			activeLock [StubType.CleanVector(29786)] = 84;
			activeLock [StubType.CleanVector(29789)] = 85;
			activeLock [StubType.CleanVector(29792)] = 86;
			activeLock [StubType.CleanVector(29795)] = 87;
			activeLock [StubType.CleanVector(29798)] = 88;
			activeLock [StubType.CleanVector(29801)] = 89;
			activeLock [StubType.CleanVector(29804)] = 90;
			activeLock [StubType.CleanVector(29807)] = 91;
			activeLock [StubType.CleanVector(29826)] = 92;
			activeLock [StubType.CleanVector(29833)] = 93;
			activeLock [StubType.CleanVector(29854)] = 94;
			// This argument appears again at indices 97, 109, 111, 112, 117 and 125. If
			// CleanVector returns equal strings for equal arguments, each repeat overwrites the
			// last, and the stored index for this name ends up as 125.
			activeLock [StubType.CleanVector(30225)] = 95;
			activeLock [StubType.CleanVector(36199)] = 96;
			activeLock [StubType.CleanVector(30225)] = 97;
			activeLock [StubType.CleanVector(30238)] = 98;
			activeLock [StubType.CleanVector(29946)] = 99;
			activeLock [StubType.CleanVector(30267)] = 100;
			activeLock [StubType.CleanVector(30348)] = 101;
			activeLock [StubType.CleanVector(30145)] = 102;
			activeLock [StubType.CleanVector(30158)] = 103;
			activeLock [StubType.CleanVector(30435)] = 104;
			activeLock [StubType.CleanVector(30365)] = 105;
			activeLock [StubType.CleanVector(31459)] = 106;
			activeLock [StubType.CleanVector(30066)] = 107;
			activeLock [StubType.CleanVector(30667)] = 108;
			activeLock [StubType.CleanVector(30225)] = 109;
			activeLock [StubType.CleanVector(31572)] = 110;
			activeLock [StubType.CleanVector(30225)] = 111;
			activeLock [StubType.CleanVector(30225)] = 112;
			activeLock [StubType.CleanVector(29710)] = 113;
			activeLock [StubType.CleanVector(29209)] = 114;
			activeLock [StubType.CleanVector(30014)] = 115;
			activeLock [StubType.CleanVector(30292)] = 116;
			activeLock [StubType.CleanVector(30225)] = 117;
			activeLock [StubType.CleanVector(30132)] = 118;
			activeLock [StubType.CleanVector(30600)] = 119;
			activeLock [StubType.CleanVector(30456)] = 120;
			activeLock [StubType.CleanVector(30820)] = 121;
			activeLock [StubType.CleanVector(31924)] = 122;
			activeLock [StubType.CleanVector(30093)] = 123;
			activeLock [StubType.CleanVector(30745)] = 124;
			activeLock [StubType.CleanVector(30225)] = 125;
			activeLock [StubType.CleanVector(32037)] = 126;
			activeLock [StubType.CleanVector(31553)] = 127;
			activeLock [StubType.CleanVector(29875)] = 128;
			activeLock [StubType.CleanVector(29896)] = 129;
			activeLock [StubType.CleanVector(29905)] = 130;
			activeLock [StubType.CleanVector(29974)] = 131;
			activeLock [StubType.CleanVector(29939)] = 132;
			activeLock [StubType.CleanVector(30925)] = 133;
			activeLock [StubType.CleanVector(29959)] = 134;
			activeLock [StubType.CleanVector(30510)] = 135;
			activeLock [StubType.CleanVector(31101)] = 136;
			activeLock [StubType.CleanVector(30618)] = 137;
			activeLock [StubType.CleanVector(30039)] = 138;
			activeLock [StubType.CleanVector(30794)] = 139;
			// This argument was also used for index 13. Under the same overwrite rule the name
			// resolves to 140, so FindIcon reads lockPosition[140] for it and never
			// lockPosition[13].
			activeLock [StubType.CleanVector(29307)] = 140;
			activeLock [StubType.CleanVector(31018)] = 141;
			activeLock [StubType.CleanVector(30467)] = 142;
			activeLock [StubType.CleanVector(30944)] = 143;
			activeLock [StubType.CleanVector(30861)] = 144;
			activeLock [StubType.CleanVector(30995)] = 145;
			activeLock [StubType.CleanVector(31074)] = 146;
			activeLock [StubType.CleanVector(30424)] = 147;
			activeLock [StubType.CleanVector(30815)] = 148;
			activeLock [StubType.CleanVector(30206)] = 149;
			activeLock [StubType.CleanVector(30177)] = 150;
			activeLock [StubType.CleanVector(30536)] = 151;
			activeLock [StubType.CleanVector(30771)] = 152;
			activeLock [StubType.CleanVector(30672)] = 153;
			activeLock [StubType.CleanVector(30319)] = 154;
			activeLock [StubType.CleanVector(30891)] = 155;
			activeLock [StubType.CleanVector(30846)] = 156;
			activeLock [StubType.CleanVector(30968)] = 157;
			activeLock [StubType.CleanVector(30388)] = 158;
			activeLock [StubType.CleanVector(31175)] = 159;
			activeLock [StubType.CleanVector(31120)] = 160;
			activeLock [StubType.CleanVector(31133)] = 161;
			activeLock [StubType.CleanVector(31199)] = 162;
			activeLock [StubType.CleanVector(31156)] = 163;
			activeLock [StubType.CleanVector(31188)] = 164;
			activeLock [StubType.CleanVector(30613)] = 165;
			activeLock [StubType.CleanVector(31212)] = 166;
			activeLock [StubType.CleanVector(31284)] = 167;
			activeLock [StubType.CleanVector(31229)] = 168;
			activeLock [StubType.CleanVector(31242)] = 169;
			activeLock [StubType.CleanVector(31265)] = 170;
			activeLock [StubType.CleanVector(31352)] = 171;
			activeLock [StubType.CleanVector(31297)] = 172;
			activeLock [StubType.CleanVector(31310)] = 173;
			activeLock [StubType.CleanVector(31333)] = 174;
			activeLock [StubType.CleanVector(30839)] = 175;
			activeLock [StubType.CleanVector(31365)] = 176;
			activeLock [StubType.CleanVector(31433)] = 177;
			activeLock [StubType.CleanVector(31378)] = 178;
			activeLock [StubType.CleanVector(31391)] = 179;
			activeLock [StubType.CleanVector(31446)] = 180;
			activeLock [StubType.CleanVector(31414)] = 181;
			activeLock [StubType.CleanVector(31057)] = 182;
			activeLock [StubType.CleanVector(30654)] = 183;
			activeLock [StubType.CleanVector(31527)] = 184;
			activeLock [StubType.CleanVector(31472)] = 185;
			activeLock [StubType.CleanVector(31485)] = 186;
			activeLock [StubType.CleanVector(31508)] = 187;
			activeLock [StubType.CleanVector(31540)] = 188;
			activeLock [StubType.CleanVector(30880)] = 189;
			activeLock [StubType.CleanVector(30750)] = 190;
			activeLock [StubType.CleanVector(31640)] = 191;
			activeLock [StubType.CleanVector(31585)] = 192;
			activeLock [StubType.CleanVector(31598)] = 193;
			activeLock [StubType.CleanVector(31664)] = 194;
			activeLock [StubType.CleanVector(31621)] = 195;
			activeLock [StubType.CleanVector(31653)] = 196;
			activeLock [StubType.CleanVector(30697)] = 197;
			activeLock [StubType.CleanVector(31677)] = 198;
			activeLock [StubType.CleanVector(31749)] = 199;
			activeLock [StubType.CleanVector(31694)] = 200;
			activeLock [StubType.CleanVector(31707)] = 201;
			activeLock [StubType.CleanVector(31730)] = 202;
			activeLock [StubType.CleanVector(31817)] = 203;
			activeLock [StubType.CleanVector(31762)] = 204;
			activeLock [StubType.CleanVector(31775)] = 205;
			activeLock [StubType.CleanVector(31798)] = 206;
			activeLock [StubType.CleanVector(31050)] = 207;
			activeLock [StubType.CleanVector(31830)] = 208;
			activeLock [StubType.CleanVector(31898)] = 209;
			activeLock [StubType.CleanVector(31843)] = 210;
			activeLock [StubType.CleanVector(31856)] = 211;
			activeLock [StubType.CleanVector(31911)] = 212;
			activeLock [StubType.CleanVector(31879)] = 213;
			activeLock [StubType.CleanVector(30912)] = 214;
			activeLock [StubType.CleanVector(30732)] = 215;
			activeLock [StubType.CleanVector(31992)] = 216;
			activeLock [StubType.CleanVector(31937)] = 217;
			activeLock [StubType.CleanVector(31950)] = 218;
			activeLock [StubType.CleanVector(31973)] = 219;
			activeLock [StubType.CleanVector(32005)] = 220;
			activeLock [StubType.CleanVector(30957)] = 221;
			activeLock [StubType.CleanVector(32018)] = 222;
		}
		
		/// <summary>
		/// Builds the dictionary OrderTreeNode installs with childQuery as its collection. It uses
		/// the same sequence of CleanVector arguments and indices as SplitDomain, so the same
		/// repeated keys end on the same final indices.
		/// </summary>
		static void ExtractOutline()
		{
			// A new instance is created on every call, as in SplitDomain, so running this again
			// gives a fresh table. It does not change a reference OrderTreeNode has already copied
			// into handlerPosition.
			urlMap = new System.Collections.Generic.Dictionary<string, int>();
			urlMap [StubType.CleanVector(29100)] = 0;
			urlMap [StubType.CleanVector(29111)] = 1;
			urlMap [StubType.CleanVector(29124)] = 2;
			urlMap [StubType.CleanVector(29141)] = 3;
			urlMap [StubType.CleanVector(29162)] = 4;
			urlMap [StubType.CleanVector(29175)] = 5;
			urlMap [StubType.CleanVector(29190)] = 6;
			urlMap [StubType.CleanVector(29991)] = 7;
			urlMap [StubType.CleanVector(29230)] = 8;
			urlMap [StubType.CleanVector(29249)] = 9;
			urlMap [StubType.CleanVector(29270)] = 10;
			urlMap [StubType.CleanVector(29287)] = 11;
			urlMap [StubType.CleanVector(29296)] = 12;
			urlMap [StubType.CleanVector(29307)] = 13;
			urlMap [StubType.CleanVector(29320)] = 14;
			urlMap [StubType.CleanVector(29333)] = 15;
			urlMap [StubType.CleanVector(29344)] = 16;
			urlMap [StubType.CleanVector(29353)] = 17;
			urlMap [StubType.CleanVector(29360)] = 18;
			urlMap [StubType.CleanVector(29367)] = 19;
			urlMap [StubType.CleanVector(29378)] = 20;
			urlMap [StubType.CleanVector(29387)] = 21;
			urlMap [StubType.CleanVector(29396)] = 22;
			urlMap [StubType.CleanVector(29403)] = 23;
			urlMap [StubType.CleanVector(29414)] = 24;
			urlMap [StubType.CleanVector(29425)] = 25;
			urlMap [StubType.CleanVector(29434)] = 26;
			urlMap [StubType.CleanVector(29445)] = 27;
			urlMap [StubType.CleanVector(29464)] = 28;
			urlMap [StubType.CleanVector(29473)] = 29;
			urlMap [StubType.CleanVector(29484)] = 30;
			urlMap [StubType.CleanVector(29499)] = 31;
			urlMap [StubType.CleanVector(29516)] = 32;
			urlMap [StubType.CleanVector(29521)] = 33;
			urlMap [StubType.CleanVector(29524)] = 34;
			urlMap [StubType.CleanVector(29527)] = 35;
			urlMap [StubType.CleanVector(29530)] = 36;
			urlMap [StubType.CleanVector(29533)] = 37;
			urlMap [StubType.CleanVector(29536)] = 38;
			urlMap [StubType.CleanVector(29539)] = 39;
			urlMap [StubType.CleanVector(29542)] = 40;
			urlMap [StubType.CleanVector(29545)] = 41;
			urlMap [StubType.CleanVector(29548)] = 42;
			urlMap [StubType.CleanVector(29551)] = 43;
			urlMap [StubType.CleanVector(29554)] = 44;
			urlMap [StubType.CleanVector(29557)] = 45;
			urlMap [StubType.CleanVector(29560)] = 46;
			urlMap [StubType.CleanVector(29563)] = 47;
			urlMap [StubType.CleanVector(29566)] = 48;
			urlMap [StubType.CleanVector(29569)] = 49;
			urlMap [StubType.CleanVector(29572)] = 50;
			urlMap [StubType.CleanVector(29575)] = 51;
			urlMap [StubType.CleanVector(29578)] = 52;
			urlMap [StubType.CleanVector(29581)] = 53;
			urlMap [StubType.CleanVector(29584)] = 54;
			urlMap [StubType.CleanVector(29587)] = 55;
			urlMap [StubType.CleanVector(29590)] = 56;
			urlMap [StubType.CleanVector(29593)] = 57;
			urlMap [StubType.CleanVector(29596)] = 58;
			urlMap [StubType.CleanVector(29599)] = 59;
			urlMap [StubType.CleanVector(29622)] = 60;
			urlMap [StubType.CleanVector(29641)] = 61;
			urlMap [StubType.CleanVector(29666)] = 62;
			urlMap [StubType.CleanVector(29689)] = 63;
			urlMap [StubType.CleanVector(30413)] = 64;
			urlMap [StubType.CleanVector(29729)] = 65;
			urlMap [StubType.CleanVector(29732)] = 66;
			urlMap [StubType.CleanVector(29735)] = 67;
			urlMap [StubType.CleanVector(29738)] = 68;
			urlMap [StubType.CleanVector(29741)] = 69;
			urlMap [StubType.CleanVector(29744)] = 70;
			urlMap [StubType.CleanVector(29747)] = 71;
			urlMap [StubType.CleanVector(29750)] = 72;
			urlMap [StubType.CleanVector(29753)] = 73;
			urlMap [StubType.CleanVector(29756)] = 74;
			urlMap [StubType.CleanVector(29759)] = 75;
			urlMap [StubType.CleanVector(29762)] = 76;
			urlMap [StubType.CleanVector(29765)] = 77;
			urlMap [StubType.CleanVector(29768)] = 78;
			urlMap [StubType.CleanVector(29771)] = 79;
			urlMap [StubType.CleanVector(29774)] = 80;
			urlMap [StubType.CleanVector(29777)] = 81;
			urlMap [StubType.CleanVector(29780)] = 82;
			urlMap [StubType.CleanVector(29783)] = 83;
			urlMap [StubType.CleanVector(29786)] = 84;
			urlMap [StubType.CleanVector(29789)] = 85;
			urlMap [StubType.CleanVector(29792)] = 86;
			urlMap [StubType.CleanVector(29795)] = 87;
			urlMap [StubType.CleanVector(29798)] = 88;
			urlMap [StubType.CleanVector(29801)] = 89;
			urlMap [StubType.CleanVector(29804)] = 90;
			urlMap [StubType.CleanVector(29807)] = 91;
			urlMap [StubType.CleanVector(29826)] = 92;
			urlMap [StubType.CleanVector(29833)] = 93;
			urlMap [StubType.CleanVector(29854)] = 94;
			urlMap [StubType.CleanVector(30225)] = 95;
			urlMap [StubType.CleanVector(36199)] = 96;
			urlMap [StubType.CleanVector(30225)] = 97;
			urlMap [StubType.CleanVector(30238)] = 98;
			urlMap [StubType.CleanVector(29946)] = 99;
			urlMap [StubType.CleanVector(30267)] = 100;
			urlMap [StubType.CleanVector(30348)] = 101;
			urlMap [StubType.CleanVector(30145)] = 102;
			urlMap [StubType.CleanVector(30158)] = 103;
			urlMap [StubType.CleanVector(30435)] = 104;
			urlMap [StubType.CleanVector(30365)] = 105;
			urlMap [StubType.CleanVector(31459)] = 106;
			urlMap [StubType.CleanVector(30066)] = 107;
			urlMap [StubType.CleanVector(30667)] = 108;
			urlMap [StubType.CleanVector(30225)] = 109;
			urlMap [StubType.CleanVector(31572)] = 110;
			urlMap [StubType.CleanVector(30225)] = 111;
			urlMap [StubType.CleanVector(30225)] = 112;
			urlMap [StubType.CleanVector(29710)] = 113;
			urlMap [StubType.CleanVector(29209)] = 114;
			urlMap [StubType.CleanVector(30014)] = 115;
			urlMap [StubType.CleanVector(30292)] = 116;
			urlMap [StubType.CleanVector(30225)] = 117;
			urlMap [StubType.CleanVector(30132)] = 118;
			urlMap [StubType.CleanVector(30600)] = 119;
			urlMap [StubType.CleanVector(30456)] = 120;
			urlMap [StubType.CleanVector(30820)] = 121;
			urlMap [StubType.CleanVector(31924)] = 122;
			urlMap [StubType.CleanVector(30093)] = 123;
			urlMap [StubType.CleanVector(30745)] = 124;
			urlMap [StubType.CleanVector(30225)] = 125;
			urlMap [StubType.CleanVector(32037)] = 126;
			urlMap [StubType.CleanVector(31553)] = 127;
			urlMap [StubType.CleanVector(29875)] = 128;
			urlMap [StubType.CleanVector(29896)] = 129;
			urlMap [StubType.CleanVector(29905)] = 130;
			urlMap [StubType.CleanVector(29974)] = 131;
			urlMap [StubType.CleanVector(29939)] = 132;
			urlMap [StubType.CleanVector(30925)] = 133;
			urlMap [StubType.CleanVector(29959)] = 134;
			urlMap [StubType.CleanVector(30510)] = 135;
			urlMap [StubType.CleanVector(31101)] = 136;
			urlMap [StubType.CleanVector(30618)] = 137;
			urlMap [StubType.CleanVector(30039)] = 138;
			urlMap [StubType.CleanVector(30794)] = 139;
			urlMap [StubType.CleanVector(29307)] = 140;
			urlMap [StubType.CleanVector(31018)] = 141;
			urlMap [StubType.CleanVector(30467)] = 142;
			urlMap [StubType.CleanVector(30944)] = 143;
			urlMap [StubType.CleanVector(30861)] = 144;
			urlMap [StubType.CleanVector(30995)] = 145;
			urlMap [StubType.CleanVector(31074)] = 146;
			urlMap [StubType.CleanVector(30424)] = 147;
			urlMap [StubType.CleanVector(30815)] = 148;
			urlMap [StubType.CleanVector(30206)] = 149;
			urlMap [StubType.CleanVector(30177)] = 150;
			urlMap [StubType.CleanVector(30536)] = 151;
			urlMap [StubType.CleanVector(30771)] = 152;
			urlMap [StubType.CleanVector(30672)] = 153;
			urlMap [StubType.CleanVector(30319)] = 154;
			urlMap [StubType.CleanVector(30891)] = 155;
			urlMap [StubType.CleanVector(30846)] = 156;
			urlMap [StubType.CleanVector(30968)] = 157;
			urlMap [StubType.CleanVector(30388)] = 158;
			urlMap [StubType.CleanVector(31175)] = 159;
			urlMap [StubType.CleanVector(31120)] = 160;
			urlMap [StubType.CleanVector(31133)] = 161;
			urlMap [StubType.CleanVector(31199)] = 162;
			urlMap [StubType.CleanVector(31156)] = 163;
			urlMap [StubType.CleanVector(31188)] = 164;
			urlMap [StubType.CleanVector(30613)] = 165;
			urlMap [StubType.CleanVector(31212)] = 166;
			urlMap [StubType.CleanVector(31284)] = 167;
			urlMap [StubType.CleanVector(31229)] = 168;
			urlMap [StubType.CleanVector(31242)] = 169;
			urlMap [StubType.CleanVector(31265)] = 170;
			urlMap [StubType.CleanVector(31352)] = 171;
			urlMap [StubType.CleanVector(31297)] = 172;
			urlMap [StubType.CleanVector(31310)] = 173;
			urlMap [StubType.CleanVector(31333)] = 174;
			urlMap [StubType.CleanVector(30839)] = 175;
			urlMap [StubType.CleanVector(31365)] = 176;
			urlMap [StubType.CleanVector(31433)] = 177;
			urlMap [StubType.CleanVector(31378)] = 178;
			urlMap [StubType.CleanVector(31391)] = 179;
			urlMap [StubType.CleanVector(31446)] = 180;
			urlMap [StubType.CleanVector(31414)] = 181;
			urlMap [StubType.CleanVector(31057)] = 182;
			urlMap [StubType.CleanVector(30654)] = 183;
			urlMap [StubType.CleanVector(31527)] = 184;
			urlMap [StubType.CleanVector(31472)] = 185;
			urlMap [StubType.CleanVector(31485)] = 186;
			urlMap [StubType.CleanVector(31508)] = 187;
			urlMap [StubType.CleanVector(31540)] = 188;
			urlMap [StubType.CleanVector(30880)] = 189;
			urlMap [StubType.CleanVector(30750)] = 190;
			urlMap [StubType.CleanVector(31640)] = 191;
			urlMap [StubType.CleanVector(31585)] = 192;
			urlMap [StubType.CleanVector(31598)] = 193;
			urlMap [StubType.CleanVector(31664)] = 194;
			urlMap [StubType.CleanVector(31621)] = 195;
			urlMap [StubType.CleanVector(31653)] = 196;
			urlMap [StubType.CleanVector(30697)] = 197;
			urlMap [StubType.CleanVector(31677)] = 198;
			urlMap [StubType.CleanVector(31749)] = 199;
			urlMap [StubType.CleanVector(31694)] = 200;
			urlMap [StubType.CleanVector(31707)] = 201;
			urlMap [StubType.CleanVector(31730)] = 202;
			urlMap [StubType.CleanVector(31817)] = 203;
			urlMap [StubType.CleanVector(31762)] = 204;
			urlMap [StubType.CleanVector(31775)] = 205;
			urlMap [StubType.CleanVector(31798)] = 206;
			urlMap [StubType.CleanVector(31050)] = 207;
			urlMap [StubType.CleanVector(31830)] = 208;
			urlMap [StubType.CleanVector(31898)] = 209;
			urlMap [StubType.CleanVector(31843)] = 210;
			urlMap [StubType.CleanVector(31856)] = 211;
			urlMap [StubType.CleanVector(31911)] = 212;
			urlMap [StubType.CleanVector(31879)] = 213;
			urlMap [StubType.CleanVector(30912)] = 214;
			urlMap [StubType.CleanVector(30732)] = 215;
			urlMap [StubType.CleanVector(31992)] = 216;
			urlMap [StubType.CleanVector(31937)] = 217;
			urlMap [StubType.CleanVector(31950)] = 218;
			urlMap [StubType.CleanVector(31973)] = 219;
			urlMap [StubType.CleanVector(32005)] = 220;
			urlMap [StubType.CleanVector(30957)] = 221;
			urlMap [StubType.CleanVector(32018)] = 222;
		}
		
		/// <summary>
		/// Exposes the encoding-record array that OrderTreeNode rebuilds on each call. Before the
		/// first call it holds whatever the field was given elsewhere, and afterwards it always
		/// contains exactly one record.
		/// </summary>
		internal override MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable[] UncheckTreeNode
		{
			get
			{
				return syncObjectPosition;
			}
		}
		
		/// <summary>
		/// Selects the active lookup pair for FindIcon. handlerPosition maps names to indices and
		/// lineSet holds the byte arrays those indices address. It then rebuilds the default
		/// encoding record and bounding box.
		/// </summary>
		internal void OrderTreeNode( string parentOptions)
		{
			// The first character is dropped before ExtractCommand sees the string. A null
			// argument throws NullReferenceException and an empty string throws
			// ArgumentOutOfRangeException from Substring, so callers must pass at least one
			// character.
			parentOptions = ExtractCommand(parentOptions.Substring(1));
			// The branches are tested in order and at most one runs. If no key matches,
			// handlerPosition and lineSet keep their previous values, and only the encoding record
			// and bounding box below are reset.
			if (parentOptions == StubType.CleanVector(40721))
			{
				// The dictionary and collection are always assigned together, because an index
				// from one dictionary is only meaningful in its own collection. Pairing a
				// dictionary with another branch's collection would return the wrong bytes or go
				// out of range.
				handlerPosition = logEnabled ;
				lineSet = lockMap ;
			}
			else if (parentOptions == StubType.CleanVector(40740))
			{
				handlerPosition = parentColor ;
				lineSet = colorHandle ;
			}
			else if (parentOptions == StubType.CleanVector(40769))
			{
				handlerPosition = uriLength ;
				lineSet = rootOptions ;
			}
			else if (parentOptions == StubType.CleanVector(40812))
			{
				handlerPosition = firstFilter ;
				lineSet = cancelDisposed ;
			}
			else if (parentOptions == StubType.CleanVector(40847))
			{
				handlerPosition = queryHandle ;
				lineSet = previousSession ;
			}
			else if (parentOptions == StubType.CleanVector(40862))
			{
				handlerPosition = colorPosition ;
				lineSet = sessionHandle ;
			}
			else if (parentOptions == StubType.CleanVector(40887))
			{
				// activeLock is the table SplitDomain builds. SplitDomain must have run before
				// this branch is taken, or FindIcon will look names up in whatever activeLock held
				// before.
				handlerPosition = activeLock ;
				lineSet = lockPosition ;
			}
			else if (parentOptions == StubType.CleanVector(40926))
			{
				// urlMap is the table ExtractOutline builds, so the same ordering rule applies:
				// ExtractOutline must run before this key is matched.
				handlerPosition = urlMap ;
				lineSet = childQuery ;
			}
			else if (parentOptions == StubType.CleanVector(40957))
			{
				handlerPosition = propStoreID ;
				lineSet = outputPosition ;
			}
			else if (parentOptions == StubType.CleanVector(40980))
			{
				handlerPosition = containerInstance ;
				lineSet = firstKeywords ;
			}
			else if (parentOptions == StubType.CleanVector(41001))
			{
				handlerPosition = nodeToken ;
				lineSet = previousMessage ;
			}
			else if (parentOptions == StubType.CleanVector(41034))
			{
				handlerPosition = lockCollection ;
				lineSet = reasonPosition ;
			}
			else if (parentOptions == StubType.CleanVector(40286))
			{
				// These last two keys also set UncheckEmulator to 4 and record the matched key in
				// EnableCondition. The other branches leave both fields as they were, so a value
				// from an earlier call persists if the font key changes.
				handlerPosition = generatorAvailable ;
				lineSet = filterMap ;
				UncheckEmulator = 4;
				EnableCondition = StubType.CleanVector(40286);
			}
			else if (parentOptions == StubType.CleanVector(40299))
			{
				handlerPosition = urlDisposed ;
				lineSet = colorInstance ;
				UncheckEmulator = 4;
				EnableCondition = StubType.CleanVector(40299);
			}
			
			// Everything from here runs on every call, whether or not a key matched. Each call
			// gives a new unit box from (0,0) to (1,1) and a new encoding table instead of keeping
			// the previous instances.
			rootUri = new MivaFen.Rendering.Core.BoundingBox(0, 0, 1, 1);
			// The table always holds exactly one record, and UncheckTreeNode returns this array as
			// it is.
			syncObjectPosition = new MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable[1];
			MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable encodingRecord = new MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable();
			// Under the OpenType cmap convention, platform 3 with encoding 1 is the Windows
			// Unicode BMP subtable, so codes are looked up as Unicode values.
			encodingRecord.PlatformID = (ushort) 3;
			encodingRecord.EncodingID = (ushort) 1;
			encodingRecord.Encoding = (MivaFen.Core.Encodings.PdfFontEncoding) 2;
			syncObjectPosition[0] = encodingRecord;
			// categorySet points to the same record object stored in the array, so a change made
			// through either reference is visible through the other.
			categorySet = encodingRecord;
		}
		
		/// <summary>
		/// Returns the code unchanged unless it is one of five values that are mapped to fixed
		/// small numbers. For example, 8217 returns 146, 8211 returns 150, and 65 falls through and
		/// returns 65.
		/// </summary>
		internal override int BatchBuildDirectory( int parentOptions)
		{
			// This value is checked before the switch and gives the only result outside the 145 to
			// 148 range. The four switch cases cover the remaining remapped codes.
			if (parentOptions == 8211)
			{
				parentOptions =  150;
			}
			else 
			{
				switch (parentOptions)
				{
					case 8216:  parentOptions =  145; break;
					case 8217:  parentOptions =  146; break;
					case 8220:  parentOptions =  147; break;
					case 8221:  parentOptions =  148; break;
					// Any other code, including negative or very large ones, is returned as given,
					// so this method never rejects input.
					default: break;
				}
			}
			return parentOptions;
		}
		
		/// <summary>
		/// Builds a glyph for a code by creating a new DialogEditor bound to this table on every
		/// call and passing it the code and the path object. No editor is cached, so any state it
		/// holds lasts only for this call.
		/// </summary>
		protected override MivaFen.Rendering.Core.Fonts.GlyphDefinition CheckDirectory(int parentOptions,  double valuesPosition,  MivaFen.Rendering.Core.ExtensibleGraphicPath addressCollection)
		{
			DialogEditor editor = new DialogEditor(this);
			return editor.CleanVector(parentOptions, addressCollection);
		}
		
		/// <summary>
		/// Returns the byte array for a character code, or null when there is none. It chains three
		/// lookups: code to name through userDataInstance, name to index through the active
		/// handlerPosition, and index to bytes through lineSet.
		/// </summary>
		internal byte[] FindIcon( int parentOptions)
		{
			// Null is the result on every miss: a code of 256 or more, an empty name slot, or a
			// name missing from the active dictionary.
			byte[] bundleCollection = null;
			// Only the upper bound is checked. A negative code reaches the userDataInstance
			// indexer, and a code below 256 still needs userDataInstance to be at least that long.
			if (parentOptions < 256)
			{
				string iconName = null;
				// For example, code 65 reads slot 65. If that slot is null the method returns null
				// without consulting the dictionary.
				iconName = userDataInstance[parentOptions];
				if (iconName != null)
				{
					int position = 0;
					// This depends on OrderTreeNode having set handlerPosition to a dictionary. If
					// the name maps to, say, 33, the result is lineSet[33], whatever instance
					// lineSet was last given.
					if (handlerPosition.TryGetValue(iconName, out position))
					{
						bundleCollection = lineSet [position];
					}
				}
			}
			// The array returned is the element stored in lineSet, not a new buffer.
			return bundleCollection;
		}
		
		/// <summary>
		/// Searches the name array from slot 0 for the first entry equal to the given name and
		/// returns that slot. It is the reverse of the first step in FindIcon.
		/// </summary>
		internal override int UnregisterIcon( string parentOptions)
		{
			// 0 is also the result when nothing matches, so a return of 0 cannot tell a name found
			// in slot 0 from a name that is absent.
			int index = 0;
			for (int position = 0; position < userDataInstance.Length; position ++)
			{
				// String equality compares contents, and the first match wins, so a name stored in
				// several slots always yields the lowest one. A null argument matches the first
				// empty slot.
				if (userDataInstance[position] == parentOptions)
				{
					index = position;
					break;
				}
			}
			return index;
		}
	}
}
