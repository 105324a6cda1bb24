/*
 * Builds a shared lookup table that maps strings to small integer codes for the BitmapSet class,
 * which derives from Selection. The private static OpenMethod puts a new Dictionary<string, int>
 * into the static containerID field, then fills it with 223 indexer assignments, one per line,
 * storing the values 0 through 222 in order. No key is written inline: each one is the string
 * returned by BitmapSerializer.ProcessBookmark for an integer argument, so the key text only
 * exists at run time. Any other member that reads containerID sees this table only after
 * OpenMethod has run, and running it again throws away the old dictionary and rebuilds the table
 * from the start.
 */
namespace MivaFen.Render.Mono
{
	using System.Collections.Generic;
	using MivaFen.Graphics;
	using MivaFen.Rendering;
	using Mivoza.Runtime;

	internal partial class BitmapSet : Selection
	{
		/// <summary>
		/// Takes no arguments and returns nothing. Its only effect is the dictionary it leaves in
		/// the static containerID field. Being private and static, it can only be called from
		/// within BitmapSet and needs no instance, so every BitmapSet shares the table it builds.
		/// </summary>
		private static void OpenMethod()
		{
			// The field is assigned before any entry is added, so containerID points at the new
			// dictionary while it is still empty or half filled. If one of the ProcessBookmark
			// calls below throws, or returns null (the Dictionary indexer rejects a null key with
			// ArgumentNullException), the method stops there and containerID keeps only the
			// entries added so far. The dictionary uses the default string comparer, so keys match
			// only by exact, case-sensitive ordinal equality.
			BitmapSet.containerID = new Dictionary<string, int>();
			// Each line uses the indexer rather than Add, so a key that is already present is
			// overwritten instead of raising ArgumentException. If two ProcessBookmark calls
			// return equal strings, the later line wins: the key ends up with the higher value,
			// the lower value can no longer be found by lookup, and the dictionary holds fewer
			// than 223 entries. Here the string returned for argument 29100 gets value 0.
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(29100)] = 0;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(29111)] = 1;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(29124)] = 2;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(29141)] = 3;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(29162)] = 4;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(29175)] = 5;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(29190)] = 6;
			// The integer arguments do not rise in step with the values, and some are out of order
			// next to their neighbours. A value therefore cannot be worked out from its argument,
			// and each pairing has to be read from its own line.
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(29991)] = 7;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(29230)] = 8;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(29249)] = 9;
			// The value on each line is that line's position in the sequence, counting from 0 at
			// the first assignment. This is the eleventh assignment, so it stores 10. Inserting or
			// removing a line in the middle means renumbering every line after it to keep the
			// values contiguous.
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(29270)] = 10;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(29287)] = 11;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(29296)] = 12;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(29307)] = 13;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(29320)] = 14;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(29333)] = 15;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(29344)] = 16;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(29353)] = 17;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(29360)] = 18;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(29367)] = 19;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(29378)] = 20;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(29387)] = 21;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(29396)] = 22;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(29403)] = 23;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(29414)] = 24;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(29425)] = 25;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(29434)] = 26;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(29445)] = 27;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(29464)] = 28;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(29473)] = 29;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(29484)] = 30;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(29499)] = 31;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(29516)] = 32;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(29521)] = 33;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(29524)] = 34;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(29527)] = 35;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(29530)] = 36;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(29533)] = 37;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(29536)] = 38;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(29539)] = 39;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(29542)] = 40;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(29545)] = 41;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(29548)] = 42;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(29551)] = 43;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(29554)] = 44;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(29557)] = 45;
			// A lookup by a string that none of these lines produced finds nothing. TryGetValue
			// reports false and ContainsKey returns false, while a plain indexer read of such a
			// string throws KeyNotFoundException.
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(29560)] = 46;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(29563)] = 47;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(29566)] = 48;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(29569)] = 49;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(29572)] = 50;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(29575)] = 51;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(29578)] = 52;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(29581)] = 53;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(29584)] = 54;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(29587)] = 55;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(29590)] = 56;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(29593)] = 57;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(29596)] = 58;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(29599)] = 59;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(29622)] = 60;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(29641)] = 61;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(29666)] = 62;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(29689)] = 63;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(30413)] = 64;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(29729)] = 65;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(29732)] = 66;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(29735)] = 67;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(29738)] = 68;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(29741)] = 69;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(29744)] = 70;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(29747)] = 71;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(29750)] = 72;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(29753)] = 73;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(29756)] = 74;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(29759)] = 75;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(29762)] = 76;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(29765)] = 77;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(29768)] = 78;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(29771)] = 79;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(29774)] = 80;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(29777)] = 81;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(29780)] = 82;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(29783)] = 83;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(29786)] = 84;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(29789)] = 85;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(29792)] = 86;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(29795)] = 87;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(29798)] = 88;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(29801)] = 89;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(29804)] = 90;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(29807)] = 91;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(29826)] = 92;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(29833)] = 93;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(29854)] = 94;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(30225)] = 95;
			// Every value is a literal, not a computed one. Moving a line changes the code its key
			// receives and leaves every other entry untouched, except where keys coincide and the
			// later-line-wins rule decides which value survives.
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(36199)] = 96;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(30225)] = 97;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(30238)] = 98;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(29946)] = 99;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(30267)] = 100;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(30348)] = 101;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(30145)] = 102;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(30158)] = 103;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(30435)] = 104;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(30365)] = 105;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(31459)] = 106;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(30066)] = 107;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(30667)] = 108;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(30225)] = 109;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(31572)] = 110;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(30225)] = 111;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(30225)] = 112;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(29710)] = 113;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(29209)] = 114;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(30014)] = 115;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(30292)] = 116;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(30225)] = 117;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(30132)] = 118;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(30600)] = 119;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(30456)] = 120;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(30820)] = 121;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(31924)] = 122;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(30093)] = 123;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(30745)] = 124;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(30225)] = 125;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(32037)] = 126;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(31553)] = 127;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(29875)] = 128;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(29896)] = 129;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(29905)] = 130;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(29974)] = 131;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(29939)] = 132;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(30925)] = 133;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(29959)] = 134;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(30510)] = 135;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(31101)] = 136;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(30618)] = 137;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(30039)] = 138;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(30794)] = 139;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(29307)] = 140;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(31018)] = 141;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(30467)] = 142;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(30944)] = 143;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(30861)] = 144;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(30995)] = 145;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(31074)] = 146;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(30424)] = 147;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(30815)] = 148;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(30206)] = 149;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(30177)] = 150;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(30536)] = 151;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(30771)] = 152;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(30672)] = 153;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(30319)] = 154;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(30891)] = 155;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(30846)] = 156;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(30968)] = 157;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(30388)] = 158;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(31175)] = 159;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(31120)] = 160;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(31133)] = 161;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(31199)] = 162;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(31156)] = 163;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(31188)] = 164;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(30613)] = 165;
			// ProcessBookmark is called once per line on every run of OpenMethod. Nothing here
			// keeps the returned strings apart from storing them as dictionary keys, so each
			// rebuild asks for all of them again.
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(31212)] = 166;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(31284)] = 167;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(31229)] = 168;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(31242)] = 169;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(31265)] = 170;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(31352)] = 171;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(31297)] = 172;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(31310)] = 173;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(31333)] = 174;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(30839)] = 175;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(31365)] = 176;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(31433)] = 177;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(31378)] = 178;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(31391)] = 179;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(31446)] = 180;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(31414)] = 181;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(31057)] = 182;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(30654)] = 183;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(31527)] = 184;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(31472)] = 185;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(31485)] = 186;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(31508)] = 187;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(31540)] = 188;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(30880)] = 189;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(30750)] = 190;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(31640)] = 191;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(31585)] = 192;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(31598)] = 193;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(31664)] = 194;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(31621)] = 195;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(31653)] = 196;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(30697)] = 197;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(31677)] = 198;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(31749)] = 199;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(31694)] = 200;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(31707)] = 201;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(31730)] = 202;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(31817)] = 203;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(31762)] = 204;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(31775)] = 205;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(31798)] = 206;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(31050)] = 207;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(31830)] = 208;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(31898)] = 209;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(31843)] = 210;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(31856)] = 211;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(31911)] = 212;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(31879)] = 213;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(30912)] = 214;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(30732)] = 215;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(31992)] = 216;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(31937)] = 217;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(31950)] = 218;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(31973)] = 219;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(32005)] = 220;
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(30957)] = 221;
			// This is the last assignment and stores 222. When no keys coincide, the values run
			// from 0 to 222 with no gaps and the table holds 223 entries. An array indexed by
			// these values needs length 223, one more than the highest value.
			BitmapSet.containerID[BitmapSerializer.ProcessBookmark(32018)] = 222;
		}
	}
}
