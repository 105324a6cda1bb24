/*
 * Builds a lookup from strings to small integer positions. One static method creates a new
 * Dictionary<string, int> and fills it with 223 assignments. Each key comes from
 * PaneStack.CloneDirectory called with an integer argument, and the values run from 0 to 222 in
 * source order. The finished dictionary is stored in the static field parentLine. The method reads
 * no input and keeps no other state, so its contents depend only on what CloneDirectory returns.
 * Every entry is written with the indexer rather than Add, so a key produced more than once keeps
 * the value of its last assignment instead of throwing.
 */
using System.Collections.Generic;
using System.Reflection.Emit;
using MivaFen.Graphics;
using MivaFen.Graphics.Color;
using MivaFen.Graphics.Drawing;
using MivaFen.Graphics.Font;
using MivaFen.Graphics.Pattern;
using MivaFen.Internal;
using MivaFen.Internal.Drawing;
using MivaFen.Internal.Extensions;
using MivaFen.Internal.Fonts;
using MivaFen.Internal.Fonts.TrueType;

namespace MivaFen.Render.Mono
{
	internal partial class DialogCollection : PluginResolver
	{
		/// <summary>
		/// Rebuilds parentLine from scratch each time it runs, and nothing here checks whether it
		/// ran before. A second call replaces the field with a new dictionary holding the same 223
		/// assignments. Any code still holding a reference to the earlier dictionary object keeps
		/// seeing that old object.
		/// </summary>
		private static void InsertAction()
		{
			// A fresh dictionary with the default string comparer, so keys match by exact,
			// case-sensitive ordinal comparison, and a string differing only in case finds
			// nothing. Creating it before the first indexer write means the writes below never
			// land in a dictionary left over from an earlier call.
			parentLine = new Dictionary<string, int>();
			// Each value is the position of its line in this sequence, starting at zero. Inserting
			// or removing a line therefore shifts every later value by one. If CloneDirectory
			// returned null for any argument, the indexer would throw ArgumentNullException,
			// leaving parentLine assigned but only partly filled.
			parentLine[PaneStack.CloneDirectory(29100)] = 0;
			parentLine[PaneStack.CloneDirectory(29111)] = 1;
			parentLine[PaneStack.CloneDirectory(29124)] = 2;
			parentLine[PaneStack.CloneDirectory(29141)] = 3;
			parentLine[PaneStack.CloneDirectory(29162)] = 4;
			parentLine[PaneStack.CloneDirectory(29175)] = 5;
			parentLine[PaneStack.CloneDirectory(29190)] = 6;
			parentLine[PaneStack.CloneDirectory(29991)] = 7;
			parentLine[PaneStack.CloneDirectory(29230)] = 8;
			parentLine[PaneStack.CloneDirectory(29249)] = 9;
			parentLine[PaneStack.CloneDirectory(29270)] = 10;
			parentLine[PaneStack.CloneDirectory(29287)] = 11;
			parentLine[PaneStack.CloneDirectory(29296)] = 12;
			parentLine[PaneStack.CloneDirectory(29307)] = 13;
			parentLine[PaneStack.CloneDirectory(29320)] = 14;
			parentLine[PaneStack.CloneDirectory(29333)] = 15;
			parentLine[PaneStack.CloneDirectory(29344)] = 16;
			parentLine[PaneStack.CloneDirectory(29353)] = 17;
			parentLine[PaneStack.CloneDirectory(29360)] = 18;
			parentLine[PaneStack.CloneDirectory(29367)] = 19;
			parentLine[PaneStack.CloneDirectory(29378)] = 20;
			parentLine[PaneStack.CloneDirectory(29387)] = 21;
			parentLine[PaneStack.CloneDirectory(29396)] = 22;
			parentLine[PaneStack.CloneDirectory(29403)] = 23;
			parentLine[PaneStack.CloneDirectory(29414)] = 24;
			parentLine[PaneStack.CloneDirectory(29425)] = 25;
			parentLine[PaneStack.CloneDirectory(29434)] = 26;
			parentLine[PaneStack.CloneDirectory(29445)] = 27;
			parentLine[PaneStack.CloneDirectory(29464)] = 28;
			parentLine[PaneStack.CloneDirectory(29473)] = 29;
			parentLine[PaneStack.CloneDirectory(29484)] = 30;
			parentLine[PaneStack.CloneDirectory(29499)] = 31;
			parentLine[PaneStack.CloneDirectory(29516)] = 32;
			// From index 33 through 59 the arguments step evenly by three, from 29521 to 29599.
			// Each line is still an independent assignment, so one can be edited without touching
			// its neighbours, as long as its key does not coincide with another key.
			parentLine[PaneStack.CloneDirectory(29521)] = 33;
			parentLine[PaneStack.CloneDirectory(29524)] = 34;
			parentLine[PaneStack.CloneDirectory(29527)] = 35;
			parentLine[PaneStack.CloneDirectory(29530)] = 36;
			parentLine[PaneStack.CloneDirectory(29533)] = 37;
			parentLine[PaneStack.CloneDirectory(29536)] = 38;
			parentLine[PaneStack.CloneDirectory(29539)] = 39;
			parentLine[PaneStack.CloneDirectory(29542)] = 40;
			parentLine[PaneStack.CloneDirectory(29545)] = 41;
			parentLine[PaneStack.CloneDirectory(29548)] = 42;
			parentLine[PaneStack.CloneDirectory(29551)] = 43;
			parentLine[PaneStack.CloneDirectory(29554)] = 44;
			parentLine[PaneStack.CloneDirectory(29557)] = 45;
			parentLine[PaneStack.CloneDirectory(29560)] = 46;
			parentLine[PaneStack.CloneDirectory(29563)] = 47;
			parentLine[PaneStack.CloneDirectory(29566)] = 48;
			parentLine[PaneStack.CloneDirectory(29569)] = 49;
			parentLine[PaneStack.CloneDirectory(29572)] = 50;
			parentLine[PaneStack.CloneDirectory(29575)] = 51;
			parentLine[PaneStack.CloneDirectory(29578)] = 52;
			parentLine[PaneStack.CloneDirectory(29581)] = 53;
			parentLine[PaneStack.CloneDirectory(29584)] = 54;
			parentLine[PaneStack.CloneDirectory(29587)] = 55;
			parentLine[PaneStack.CloneDirectory(29590)] = 56;
			parentLine[PaneStack.CloneDirectory(29593)] = 57;
			parentLine[PaneStack.CloneDirectory(29596)] = 58;
			parentLine[PaneStack.CloneDirectory(29599)] = 59;
			// Indices 60 to 64 break the step pattern. It resumes at index 65 with 29729 and steps
			// by three again up to 29807 at index 91.
			parentLine[PaneStack.CloneDirectory(29622)] = 60;
			parentLine[PaneStack.CloneDirectory(29641)] = 61;
			parentLine[PaneStack.CloneDirectory(29666)] = 62;
			parentLine[PaneStack.CloneDirectory(29689)] = 63;
			parentLine[PaneStack.CloneDirectory(30413)] = 64;
			parentLine[PaneStack.CloneDirectory(29729)] = 65;
			parentLine[PaneStack.CloneDirectory(29732)] = 66;
			parentLine[PaneStack.CloneDirectory(29735)] = 67;
			parentLine[PaneStack.CloneDirectory(29738)] = 68;
			parentLine[PaneStack.CloneDirectory(29741)] = 69;
			parentLine[PaneStack.CloneDirectory(29744)] = 70;
			parentLine[PaneStack.CloneDirectory(29747)] = 71;
			parentLine[PaneStack.CloneDirectory(29750)] = 72;
			parentLine[PaneStack.CloneDirectory(29753)] = 73;
			parentLine[PaneStack.CloneDirectory(29756)] = 74;
			parentLine[PaneStack.CloneDirectory(29759)] = 75;
			parentLine[PaneStack.CloneDirectory(29762)] = 76;
			parentLine[PaneStack.CloneDirectory(29765)] = 77;
			parentLine[PaneStack.CloneDirectory(29768)] = 78;
			parentLine[PaneStack.CloneDirectory(29771)] = 79;
			parentLine[PaneStack.CloneDirectory(29774)] = 80;
			parentLine[PaneStack.CloneDirectory(29777)] = 81;
			parentLine[PaneStack.CloneDirectory(29780)] = 82;
			parentLine[PaneStack.CloneDirectory(29783)] = 83;
			parentLine[PaneStack.CloneDirectory(29786)] = 84;
			parentLine[PaneStack.CloneDirectory(29789)] = 85;
			parentLine[PaneStack.CloneDirectory(29792)] = 86;
			parentLine[PaneStack.CloneDirectory(29795)] = 87;
			parentLine[PaneStack.CloneDirectory(29798)] = 88;
			parentLine[PaneStack.CloneDirectory(29801)] = 89;
			parentLine[PaneStack.CloneDirectory(29804)] = 90;
			parentLine[PaneStack.CloneDirectory(29807)] = 91;
			parentLine[PaneStack.CloneDirectory(29826)] = 92;
			parentLine[PaneStack.CloneDirectory(29833)] = 93;
			parentLine[PaneStack.CloneDirectory(29854)] = 94;
			// Argument 30225 is passed here for index 95, and again for 97, 109, 111, 112, 117 and
			// 125. When these calls yield equal strings, each later assignment replaces the
			// previous value, so the key ends up mapping to 125. Indices 95, 97, 109, 111, 112 and
			// 117 are then held by no key at all.
			parentLine[PaneStack.CloneDirectory(30225)] = 95;
			parentLine[PaneStack.CloneDirectory(36199)] = 96;
			// Index 96, set just before this repeat, takes its key from a separate argument. That
			// key is not changed by the repeated 30225 writes unless its string happens to be
			// equal to theirs.
			parentLine[PaneStack.CloneDirectory(30225)] = 97;
			parentLine[PaneStack.CloneDirectory(30238)] = 98;
			parentLine[PaneStack.CloneDirectory(29946)] = 99;
			parentLine[PaneStack.CloneDirectory(30267)] = 100;
			parentLine[PaneStack.CloneDirectory(30348)] = 101;
			parentLine[PaneStack.CloneDirectory(30145)] = 102;
			parentLine[PaneStack.CloneDirectory(30158)] = 103;
			parentLine[PaneStack.CloneDirectory(30435)] = 104;
			parentLine[PaneStack.CloneDirectory(30365)] = 105;
			parentLine[PaneStack.CloneDirectory(31459)] = 106;
			parentLine[PaneStack.CloneDirectory(30066)] = 107;
			parentLine[PaneStack.CloneDirectory(30667)] = 108;
			parentLine[PaneStack.CloneDirectory(30225)] = 109;
			parentLine[PaneStack.CloneDirectory(31572)] = 110;
			parentLine[PaneStack.CloneDirectory(30225)] = 111;
			parentLine[PaneStack.CloneDirectory(30225)] = 112;
			parentLine[PaneStack.CloneDirectory(29710)] = 113;
			parentLine[PaneStack.CloneDirectory(29209)] = 114;
			parentLine[PaneStack.CloneDirectory(30014)] = 115;
			parentLine[PaneStack.CloneDirectory(30292)] = 116;
			parentLine[PaneStack.CloneDirectory(30225)] = 117;
			parentLine[PaneStack.CloneDirectory(30132)] = 118;
			parentLine[PaneStack.CloneDirectory(30600)] = 119;
			parentLine[PaneStack.CloneDirectory(30456)] = 120;
			parentLine[PaneStack.CloneDirectory(30820)] = 121;
			parentLine[PaneStack.CloneDirectory(31924)] = 122;
			parentLine[PaneStack.CloneDirectory(30093)] = 123;
			parentLine[PaneStack.CloneDirectory(30745)] = 124;
			parentLine[PaneStack.CloneDirectory(30225)] = 125;
			parentLine[PaneStack.CloneDirectory(32037)] = 126;
			parentLine[PaneStack.CloneDirectory(31553)] = 127;
			parentLine[PaneStack.CloneDirectory(29875)] = 128;
			parentLine[PaneStack.CloneDirectory(29896)] = 129;
			parentLine[PaneStack.CloneDirectory(29905)] = 130;
			parentLine[PaneStack.CloneDirectory(29974)] = 131;
			parentLine[PaneStack.CloneDirectory(29939)] = 132;
			parentLine[PaneStack.CloneDirectory(30925)] = 133;
			parentLine[PaneStack.CloneDirectory(29959)] = 134;
			parentLine[PaneStack.CloneDirectory(30510)] = 135;
			parentLine[PaneStack.CloneDirectory(31101)] = 136;
			parentLine[PaneStack.CloneDirectory(30618)] = 137;
			parentLine[PaneStack.CloneDirectory(30039)] = 138;
			parentLine[PaneStack.CloneDirectory(30794)] = 139;
			// Argument 29307 was already used for index 13. With equal strings, this assignment
			// replaces 13 with 140, leaving index 13 held by no key, in the same way as the
			// repeated 30225 entries.
			parentLine[PaneStack.CloneDirectory(29307)] = 140;
			parentLine[PaneStack.CloneDirectory(31018)] = 141;
			parentLine[PaneStack.CloneDirectory(30467)] = 142;
			parentLine[PaneStack.CloneDirectory(30944)] = 143;
			parentLine[PaneStack.CloneDirectory(30861)] = 144;
			parentLine[PaneStack.CloneDirectory(30995)] = 145;
			parentLine[PaneStack.CloneDirectory(31074)] = 146;
			parentLine[PaneStack.CloneDirectory(30424)] = 147;
			parentLine[PaneStack.CloneDirectory(30815)] = 148;
			parentLine[PaneStack.CloneDirectory(30206)] = 149;
			parentLine[PaneStack.CloneDirectory(30177)] = 150;
			parentLine[PaneStack.CloneDirectory(30536)] = 151;
			parentLine[PaneStack.CloneDirectory(30771)] = 152;
			parentLine[PaneStack.CloneDirectory(30672)] = 153;
			parentLine[PaneStack.CloneDirectory(30319)] = 154;
			parentLine[PaneStack.CloneDirectory(30891)] = 155;
			parentLine[PaneStack.CloneDirectory(30846)] = 156;
			parentLine[PaneStack.CloneDirectory(30968)] = 157;
			parentLine[PaneStack.CloneDirectory(30388)] = 158;
			parentLine[PaneStack.CloneDirectory(31175)] = 159;
			parentLine[PaneStack.CloneDirectory(31120)] = 160;
			parentLine[PaneStack.CloneDirectory(31133)] = 161;
			parentLine[PaneStack.CloneDirectory(31199)] = 162;
			parentLine[PaneStack.CloneDirectory(31156)] = 163;
			parentLine[PaneStack.CloneDirectory(31188)] = 164;
			parentLine[PaneStack.CloneDirectory(30613)] = 165;
			parentLine[PaneStack.CloneDirectory(31212)] = 166;
			parentLine[PaneStack.CloneDirectory(31284)] = 167;
			parentLine[PaneStack.CloneDirectory(31229)] = 168;
			parentLine[PaneStack.CloneDirectory(31242)] = 169;
			parentLine[PaneStack.CloneDirectory(31265)] = 170;
			parentLine[PaneStack.CloneDirectory(31352)] = 171;
			parentLine[PaneStack.CloneDirectory(31297)] = 172;
			parentLine[PaneStack.CloneDirectory(31310)] = 173;
			parentLine[PaneStack.CloneDirectory(31333)] = 174;
			parentLine[PaneStack.CloneDirectory(30839)] = 175;
			parentLine[PaneStack.CloneDirectory(31365)] = 176;
			parentLine[PaneStack.CloneDirectory(31433)] = 177;
			parentLine[PaneStack.CloneDirectory(31378)] = 178;
			parentLine[PaneStack.CloneDirectory(31391)] = 179;
			parentLine[PaneStack.CloneDirectory(31446)] = 180;
			parentLine[PaneStack.CloneDirectory(31414)] = 181;
			parentLine[PaneStack.CloneDirectory(31057)] = 182;
			parentLine[PaneStack.CloneDirectory(30654)] = 183;
			parentLine[PaneStack.CloneDirectory(31527)] = 184;
			parentLine[PaneStack.CloneDirectory(31472)] = 185;
			parentLine[PaneStack.CloneDirectory(31485)] = 186;
			parentLine[PaneStack.CloneDirectory(31508)] = 187;
			parentLine[PaneStack.CloneDirectory(31540)] = 188;
			parentLine[PaneStack.CloneDirectory(30880)] = 189;
			parentLine[PaneStack.CloneDirectory(30750)] = 190;
			parentLine[PaneStack.CloneDirectory(31640)] = 191;
			parentLine[PaneStack.CloneDirectory(31585)] = 192;
			parentLine[PaneStack.CloneDirectory(31598)] = 193;
			parentLine[PaneStack.CloneDirectory(31664)] = 194;
			parentLine[PaneStack.CloneDirectory(31621)] = 195;
			parentLine[PaneStack.CloneDirectory(31653)] = 196;
			parentLine[PaneStack.CloneDirectory(30697)] = 197;
			parentLine[PaneStack.CloneDirectory(31677)] = 198;
			parentLine[PaneStack.CloneDirectory(31749)] = 199;
			parentLine[PaneStack.CloneDirectory(31694)] = 200;
			parentLine[PaneStack.CloneDirectory(31707)] = 201;
			parentLine[PaneStack.CloneDirectory(31730)] = 202;
			parentLine[PaneStack.CloneDirectory(31817)] = 203;
			parentLine[PaneStack.CloneDirectory(31762)] = 204;
			parentLine[PaneStack.CloneDirectory(31775)] = 205;
			parentLine[PaneStack.CloneDirectory(31798)] = 206;
			parentLine[PaneStack.CloneDirectory(31050)] = 207;
			parentLine[PaneStack.CloneDirectory(31830)] = 208;
			parentLine[PaneStack.CloneDirectory(31898)] = 209;
			parentLine[PaneStack.CloneDirectory(31843)] = 210;
			parentLine[PaneStack.CloneDirectory(31856)] = 211;
			parentLine[PaneStack.CloneDirectory(31911)] = 212;
			parentLine[PaneStack.CloneDirectory(31879)] = 213;
			parentLine[PaneStack.CloneDirectory(30912)] = 214;
			parentLine[PaneStack.CloneDirectory(30732)] = 215;
			parentLine[PaneStack.CloneDirectory(31992)] = 216;
			parentLine[PaneStack.CloneDirectory(31937)] = 217;
			parentLine[PaneStack.CloneDirectory(31950)] = 218;
			parentLine[PaneStack.CloneDirectory(31973)] = 219;
			parentLine[PaneStack.CloneDirectory(32005)] = 220;
			parentLine[PaneStack.CloneDirectory(30957)] = 221;
			// Final assignment, index 222. After 223 writes, Count is 223 only if every key is
			// distinct, and each coinciding key lowers it by one. If only the seven 30225 calls
			// and the two 29307 calls yield repeated strings, Count is 223 − 6 − 1 = 216.
			parentLine[PaneStack.CloneDirectory(32018)] = 222;
		}
	}
}
