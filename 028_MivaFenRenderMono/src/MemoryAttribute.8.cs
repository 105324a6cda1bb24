/*
 * Builds two static lookup tables that map strings to small integers. ProcessRegistry fills
 * activeSyncObject and DeployServer fills nextData. Each method creates a new Dictionary<string,
 * int>, stores it in its field, and then makes 223 writes with values 0 through 222. Each key
 * comes from IconManager.UpdateDrive called with an integer argument, and both methods pass the
 * same argument for each value. The tables therefore hold the same contents if UpdateDrive returns
 * the same string for the same argument. Writes use the indexer, so a key produced twice keeps its
 * last value without raising an exception.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Mono
{
	internal partial class MemoryAttribute : MenuItemSite
	{
		#region Prcoess Registry
		/// <summary>
		/// Replaces activeSyncObject with a newly built table instead of clearing the old one. Any
		/// code still holding the previous dictionary keeps seeing its old contents after this
		/// runs. Calling the method twice builds a second, separate dictionary.
		/// </summary>
		private static void ProcessRegistry()
		{
			// The field is assigned before any entry is written. It holds an empty dictionary
			// until the writes below finish. The default string comparer is ordinal and
			// case-sensitive, so a lookup key must match UpdateDrive's result character for
			// character.
			activeSyncObject = new Dictionary<string, int>();
			// Each value equals the zero-based position of its line in this list: the first write
			// stores 0 and the 24th stores 23. If UpdateDrive returned null, the indexer would
			// throw ArgumentNullException and the method would stop, leaving only the earlier
			// entries stored.
			activeSyncObject[IconManager.UpdateDrive(29100)] = 0;
			activeSyncObject[IconManager.UpdateDrive(29111)] = 1;
			activeSyncObject[IconManager.UpdateDrive(29124)] = 2;
			activeSyncObject[IconManager.UpdateDrive(29141)] = 3;
			activeSyncObject[IconManager.UpdateDrive(29162)] = 4;
			activeSyncObject[IconManager.UpdateDrive(29175)] = 5;
			activeSyncObject[IconManager.UpdateDrive(29190)] = 6;
			// The arguments do not rise in step with the values: 29991 falls between 29190 and
			// 29230 here. Sorting the lines by argument would therefore change which value each
			// key gets.
			activeSyncObject[IconManager.UpdateDrive(29991)] = 7;
			activeSyncObject[IconManager.UpdateDrive(29230)] = 8;
			activeSyncObject[IconManager.UpdateDrive(29249)] = 9;
			activeSyncObject[IconManager.UpdateDrive(29270)] = 10;
			activeSyncObject[IconManager.UpdateDrive(29287)] = 11;
			activeSyncObject[IconManager.UpdateDrive(29296)] = 12;
			activeSyncObject[IconManager.UpdateDrive(29307)] = 13;
			activeSyncObject[IconManager.UpdateDrive(29320)] = 14;
			activeSyncObject[IconManager.UpdateDrive(29333)] = 15;
			activeSyncObject[IconManager.UpdateDrive(29344)] = 16;
			activeSyncObject[IconManager.UpdateDrive(29353)] = 17;
			activeSyncObject[IconManager.UpdateDrive(29360)] = 18;
			activeSyncObject[IconManager.UpdateDrive(29367)] = 19;
			activeSyncObject[IconManager.UpdateDrive(29378)] = 20;
			activeSyncObject[IconManager.UpdateDrive(29387)] = 21;
			activeSyncObject[IconManager.UpdateDrive(29396)] = 22;
			activeSyncObject[IconManager.UpdateDrive(29403)] = 23;
			activeSyncObject[IconManager.UpdateDrive(29414)] = 24;
			activeSyncObject[IconManager.UpdateDrive(29425)] = 25;
			activeSyncObject[IconManager.UpdateDrive(29434)] = 26;
			activeSyncObject[IconManager.UpdateDrive(29445)] = 27;
			activeSyncObject[IconManager.UpdateDrive(29464)] = 28;
			activeSyncObject[IconManager.UpdateDrive(29473)] = 29;
			activeSyncObject[IconManager.UpdateDrive(29484)] = 30;
			activeSyncObject[IconManager.UpdateDrive(29499)] = 31;
			activeSyncObject[IconManager.UpdateDrive(29516)] = 32;
			// Values are literal numbers, not a counter. Moving, adding or removing a line does
			// not renumber the lines after it, so every edit has to set its value by hand.
			activeSyncObject[IconManager.UpdateDrive(29521)] = 33;
			activeSyncObject[IconManager.UpdateDrive(29524)] = 34;
			activeSyncObject[IconManager.UpdateDrive(29527)] = 35;
			activeSyncObject[IconManager.UpdateDrive(29530)] = 36;
			activeSyncObject[IconManager.UpdateDrive(29533)] = 37;
			activeSyncObject[IconManager.UpdateDrive(29536)] = 38;
			activeSyncObject[IconManager.UpdateDrive(29539)] = 39;
			activeSyncObject[IconManager.UpdateDrive(29542)] = 40;
			activeSyncObject[IconManager.UpdateDrive(29545)] = 41;
			activeSyncObject[IconManager.UpdateDrive(29548)] = 42;
			activeSyncObject[IconManager.UpdateDrive(29551)] = 43;
			activeSyncObject[IconManager.UpdateDrive(29554)] = 44;
			activeSyncObject[IconManager.UpdateDrive(29557)] = 45;
			activeSyncObject[IconManager.UpdateDrive(29560)] = 46;
			activeSyncObject[IconManager.UpdateDrive(29563)] = 47;
			activeSyncObject[IconManager.UpdateDrive(29566)] = 48;
			activeSyncObject[IconManager.UpdateDrive(29569)] = 49;
			activeSyncObject[IconManager.UpdateDrive(29572)] = 50;
			activeSyncObject[IconManager.UpdateDrive(29575)] = 51;
			activeSyncObject[IconManager.UpdateDrive(29578)] = 52;
			activeSyncObject[IconManager.UpdateDrive(29581)] = 53;
			activeSyncObject[IconManager.UpdateDrive(29584)] = 54;
			activeSyncObject[IconManager.UpdateDrive(29587)] = 55;
			activeSyncObject[IconManager.UpdateDrive(29590)] = 56;
			activeSyncObject[IconManager.UpdateDrive(29593)] = 57;
			activeSyncObject[IconManager.UpdateDrive(29596)] = 58;
			activeSyncObject[IconManager.UpdateDrive(29599)] = 59;
			activeSyncObject[IconManager.UpdateDrive(29622)] = 60;
			activeSyncObject[IconManager.UpdateDrive(29641)] = 61;
			activeSyncObject[IconManager.UpdateDrive(29666)] = 62;
			activeSyncObject[IconManager.UpdateDrive(29689)] = 63;
			// Another argument out of sequence: value 64 uses 30413, between runs that step by 3.
			// The position of this line still fixes the value, not the size of the argument.
			activeSyncObject[IconManager.UpdateDrive(30413)] = 64;
			activeSyncObject[IconManager.UpdateDrive(29729)] = 65;
			activeSyncObject[IconManager.UpdateDrive(29732)] = 66;
			activeSyncObject[IconManager.UpdateDrive(29735)] = 67;
			activeSyncObject[IconManager.UpdateDrive(29738)] = 68;
			activeSyncObject[IconManager.UpdateDrive(29741)] = 69;
			activeSyncObject[IconManager.UpdateDrive(29744)] = 70;
			activeSyncObject[IconManager.UpdateDrive(29747)] = 71;
			activeSyncObject[IconManager.UpdateDrive(29750)] = 72;
			activeSyncObject[IconManager.UpdateDrive(29753)] = 73;
			activeSyncObject[IconManager.UpdateDrive(29756)] = 74;
			activeSyncObject[IconManager.UpdateDrive(29759)] = 75;
			activeSyncObject[IconManager.UpdateDrive(29762)] = 76;
			activeSyncObject[IconManager.UpdateDrive(29765)] = 77;
			activeSyncObject[IconManager.UpdateDrive(29768)] = 78;
			activeSyncObject[IconManager.UpdateDrive(29771)] = 79;
			activeSyncObject[IconManager.UpdateDrive(29774)] = 80;
			activeSyncObject[IconManager.UpdateDrive(29777)] = 81;
			activeSyncObject[IconManager.UpdateDrive(29780)] = 82;
			activeSyncObject[IconManager.UpdateDrive(29783)] = 83;
			activeSyncObject[IconManager.UpdateDrive(29786)] = 84;
			activeSyncObject[IconManager.UpdateDrive(29789)] = 85;
			activeSyncObject[IconManager.UpdateDrive(29792)] = 86;
			activeSyncObject[IconManager.UpdateDrive(29795)] = 87;
			activeSyncObject[IconManager.UpdateDrive(29798)] = 88;
			activeSyncObject[IconManager.UpdateDrive(29801)] = 89;
			activeSyncObject[IconManager.UpdateDrive(29804)] = 90;
			activeSyncObject[IconManager.UpdateDrive(29807)] = 91;
			activeSyncObject[IconManager.UpdateDrive(29826)] = 92;
			activeSyncObject[IconManager.UpdateDrive(29833)] = 93;
			activeSyncObject[IconManager.UpdateDrive(29854)] = 94;
			// Argument 30225 first appears here with value 95 and is used again for 97, 109, 111,
			// 112, 117 and 125. If UpdateDrive returns the same string each time, each later write
			// replaces the one before. That key then ends at 125, and 95, 97, 109, 111, 112 and
			// 117 never appear as values.
			activeSyncObject[IconManager.UpdateDrive(30225)] = 95;
			activeSyncObject[IconManager.UpdateDrive(36199)] = 96;
			// The second write for argument 30225. The indexer treats a repeated key as an
			// overwrite and does not fail, whereas Dictionary.Add would throw ArgumentException on
			// the same key.
			activeSyncObject[IconManager.UpdateDrive(30225)] = 97;
			activeSyncObject[IconManager.UpdateDrive(30238)] = 98;
			activeSyncObject[IconManager.UpdateDrive(29946)] = 99;
			activeSyncObject[IconManager.UpdateDrive(30267)] = 100;
			activeSyncObject[IconManager.UpdateDrive(30348)] = 101;
			activeSyncObject[IconManager.UpdateDrive(30145)] = 102;
			activeSyncObject[IconManager.UpdateDrive(30158)] = 103;
			activeSyncObject[IconManager.UpdateDrive(30435)] = 104;
			activeSyncObject[IconManager.UpdateDrive(30365)] = 105;
			activeSyncObject[IconManager.UpdateDrive(31459)] = 106;
			activeSyncObject[IconManager.UpdateDrive(30066)] = 107;
			activeSyncObject[IconManager.UpdateDrive(30667)] = 108;
			// The third write for argument 30225. If the string matches, the value 97 stored two
			// lines above is replaced by 109.
			activeSyncObject[IconManager.UpdateDrive(30225)] = 109;
			activeSyncObject[IconManager.UpdateDrive(31572)] = 110;
			// Lines for values 111 and 112 pass the same argument back to back. With a matching
			// string, 111 is written and then replaced at once by 112.
			activeSyncObject[IconManager.UpdateDrive(30225)] = 111;
			activeSyncObject[IconManager.UpdateDrive(30225)] = 112;
			activeSyncObject[IconManager.UpdateDrive(29710)] = 113;
			activeSyncObject[IconManager.UpdateDrive(29209)] = 114;
			activeSyncObject[IconManager.UpdateDrive(30014)] = 115;
			activeSyncObject[IconManager.UpdateDrive(30292)] = 116;
			// Argument 30225 again, for value 117. Only the last of its writes can survive in the
			// table.
			activeSyncObject[IconManager.UpdateDrive(30225)] = 117;
			activeSyncObject[IconManager.UpdateDrive(30132)] = 118;
			activeSyncObject[IconManager.UpdateDrive(30600)] = 119;
			activeSyncObject[IconManager.UpdateDrive(30456)] = 120;
			activeSyncObject[IconManager.UpdateDrive(30820)] = 121;
			activeSyncObject[IconManager.UpdateDrive(31924)] = 122;
			activeSyncObject[IconManager.UpdateDrive(30093)] = 123;
			activeSyncObject[IconManager.UpdateDrive(30745)] = 124;
			// The last use of argument 30225. If its strings match, 125 is the value the key ends
			// with after this method returns.
			activeSyncObject[IconManager.UpdateDrive(30225)] = 125;
			activeSyncObject[IconManager.UpdateDrive(32037)] = 126;
			activeSyncObject[IconManager.UpdateDrive(31553)] = 127;
			activeSyncObject[IconManager.UpdateDrive(29875)] = 128;
			activeSyncObject[IconManager.UpdateDrive(29896)] = 129;
			activeSyncObject[IconManager.UpdateDrive(29905)] = 130;
			activeSyncObject[IconManager.UpdateDrive(29974)] = 131;
			activeSyncObject[IconManager.UpdateDrive(29939)] = 132;
			activeSyncObject[IconManager.UpdateDrive(30925)] = 133;
			activeSyncObject[IconManager.UpdateDrive(29959)] = 134;
			activeSyncObject[IconManager.UpdateDrive(30510)] = 135;
			activeSyncObject[IconManager.UpdateDrive(31101)] = 136;
			activeSyncObject[IconManager.UpdateDrive(30618)] = 137;
			activeSyncObject[IconManager.UpdateDrive(30039)] = 138;
			activeSyncObject[IconManager.UpdateDrive(30794)] = 139;
			// Argument 29307 was already used for value 13. If it yields the same string, this
			// write leaves that key at 140, and 13 disappears from the values.
			activeSyncObject[IconManager.UpdateDrive(29307)] = 140;
			activeSyncObject[IconManager.UpdateDrive(31018)] = 141;
			activeSyncObject[IconManager.UpdateDrive(30467)] = 142;
			activeSyncObject[IconManager.UpdateDrive(30944)] = 143;
			activeSyncObject[IconManager.UpdateDrive(30861)] = 144;
			activeSyncObject[IconManager.UpdateDrive(30995)] = 145;
			activeSyncObject[IconManager.UpdateDrive(31074)] = 146;
			activeSyncObject[IconManager.UpdateDrive(30424)] = 147;
			activeSyncObject[IconManager.UpdateDrive(30815)] = 148;
			activeSyncObject[IconManager.UpdateDrive(30206)] = 149;
			activeSyncObject[IconManager.UpdateDrive(30177)] = 150;
			activeSyncObject[IconManager.UpdateDrive(30536)] = 151;
			activeSyncObject[IconManager.UpdateDrive(30771)] = 152;
			activeSyncObject[IconManager.UpdateDrive(30672)] = 153;
			activeSyncObject[IconManager.UpdateDrive(30319)] = 154;
			activeSyncObject[IconManager.UpdateDrive(30891)] = 155;
			activeSyncObject[IconManager.UpdateDrive(30846)] = 156;
			activeSyncObject[IconManager.UpdateDrive(30968)] = 157;
			activeSyncObject[IconManager.UpdateDrive(30388)] = 158;
			activeSyncObject[IconManager.UpdateDrive(31175)] = 159;
			activeSyncObject[IconManager.UpdateDrive(31120)] = 160;
			activeSyncObject[IconManager.UpdateDrive(31133)] = 161;
			activeSyncObject[IconManager.UpdateDrive(31199)] = 162;
			activeSyncObject[IconManager.UpdateDrive(31156)] = 163;
			activeSyncObject[IconManager.UpdateDrive(31188)] = 164;
			activeSyncObject[IconManager.UpdateDrive(30613)] = 165;
			activeSyncObject[IconManager.UpdateDrive(31212)] = 166;
			activeSyncObject[IconManager.UpdateDrive(31284)] = 167;
			activeSyncObject[IconManager.UpdateDrive(31229)] = 168;
			activeSyncObject[IconManager.UpdateDrive(31242)] = 169;
			activeSyncObject[IconManager.UpdateDrive(31265)] = 170;
			activeSyncObject[IconManager.UpdateDrive(31352)] = 171;
			activeSyncObject[IconManager.UpdateDrive(31297)] = 172;
			activeSyncObject[IconManager.UpdateDrive(31310)] = 173;
			activeSyncObject[IconManager.UpdateDrive(31333)] = 174;
			activeSyncObject[IconManager.UpdateDrive(30839)] = 175;
			activeSyncObject[IconManager.UpdateDrive(31365)] = 176;
			activeSyncObject[IconManager.UpdateDrive(31433)] = 177;
			activeSyncObject[IconManager.UpdateDrive(31378)] = 178;
			activeSyncObject[IconManager.UpdateDrive(31391)] = 179;
			activeSyncObject[IconManager.UpdateDrive(31446)] = 180;
			activeSyncObject[IconManager.UpdateDrive(31414)] = 181;
			activeSyncObject[IconManager.UpdateDrive(31057)] = 182;
			// The arguments from here on are still not in value order: 30654 gets 183 while nearby
			// lines use 315xx arguments. A change has to be made on the line that carries the
			// wanted value.
			activeSyncObject[IconManager.UpdateDrive(30654)] = 183;
			activeSyncObject[IconManager.UpdateDrive(31527)] = 184;
			activeSyncObject[IconManager.UpdateDrive(31472)] = 185;
			activeSyncObject[IconManager.UpdateDrive(31485)] = 186;
			activeSyncObject[IconManager.UpdateDrive(31508)] = 187;
			activeSyncObject[IconManager.UpdateDrive(31540)] = 188;
			activeSyncObject[IconManager.UpdateDrive(30880)] = 189;
			activeSyncObject[IconManager.UpdateDrive(30750)] = 190;
			activeSyncObject[IconManager.UpdateDrive(31640)] = 191;
			activeSyncObject[IconManager.UpdateDrive(31585)] = 192;
			activeSyncObject[IconManager.UpdateDrive(31598)] = 193;
			activeSyncObject[IconManager.UpdateDrive(31664)] = 194;
			activeSyncObject[IconManager.UpdateDrive(31621)] = 195;
			activeSyncObject[IconManager.UpdateDrive(31653)] = 196;
			activeSyncObject[IconManager.UpdateDrive(30697)] = 197;
			activeSyncObject[IconManager.UpdateDrive(31677)] = 198;
			activeSyncObject[IconManager.UpdateDrive(31749)] = 199;
			activeSyncObject[IconManager.UpdateDrive(31694)] = 200;
			activeSyncObject[IconManager.UpdateDrive(31707)] = 201;
			activeSyncObject[IconManager.UpdateDrive(31730)] = 202;
			activeSyncObject[IconManager.UpdateDrive(31817)] = 203;
			activeSyncObject[IconManager.UpdateDrive(31762)] = 204;
			activeSyncObject[IconManager.UpdateDrive(31775)] = 205;
			activeSyncObject[IconManager.UpdateDrive(31798)] = 206;
			activeSyncObject[IconManager.UpdateDrive(31050)] = 207;
			activeSyncObject[IconManager.UpdateDrive(31830)] = 208;
			activeSyncObject[IconManager.UpdateDrive(31898)] = 209;
			activeSyncObject[IconManager.UpdateDrive(31843)] = 210;
			activeSyncObject[IconManager.UpdateDrive(31856)] = 211;
			activeSyncObject[IconManager.UpdateDrive(31911)] = 212;
			activeSyncObject[IconManager.UpdateDrive(31879)] = 213;
			activeSyncObject[IconManager.UpdateDrive(30912)] = 214;
			activeSyncObject[IconManager.UpdateDrive(30732)] = 215;
			activeSyncObject[IconManager.UpdateDrive(31992)] = 216;
			activeSyncObject[IconManager.UpdateDrive(31937)] = 217;
			activeSyncObject[IconManager.UpdateDrive(31950)] = 218;
			activeSyncObject[IconManager.UpdateDrive(31973)] = 219;
			activeSyncObject[IconManager.UpdateDrive(32005)] = 220;
			activeSyncObject[IconManager.UpdateDrive(30957)] = 221;
			// The last write, value 222, making 223 writes in all. The dictionary has 223 entries
			// only if every key is distinct. If the repeated arguments 30225 and 29307 each yield
			// a single string, it has at most 216.
			activeSyncObject[IconManager.UpdateDrive(32018)] = 222;
		}
		#endregion

		#region Deploy Server
		/// <summary>
		/// Builds nextData the same way ProcessRegistry builds activeSyncObject, with the same
		/// argument for every value from 0 to 222. Each call creates its own dictionary instance,
		/// so the two fields never start out sharing one object. Calling it again replaces the
		/// previous table rather than clearing it.
		/// </summary>
		private static void DeployServer()
		{
			// As with activeSyncObject, the field gets its new, empty dictionary first and is
			// filled afterwards. The same ordinal, case-sensitive string comparison applies to
			// lookups.
			nextData = new Dictionary<string, int>();
			// Values again match the zero-based line position, as in ProcessRegistry. A null key
			// here would likewise throw ArgumentNullException partway through and leave nextData
			// partly filled.
			nextData[IconManager.UpdateDrive(29100)] = 0;
			nextData[IconManager.UpdateDrive(29111)] = 1;
			nextData[IconManager.UpdateDrive(29124)] = 2;
			nextData[IconManager.UpdateDrive(29141)] = 3;
			nextData[IconManager.UpdateDrive(29162)] = 4;
			nextData[IconManager.UpdateDrive(29175)] = 5;
			nextData[IconManager.UpdateDrive(29190)] = 6;
			// The same out-of-order argument, 29991, as the matching line in ProcessRegistry.
			// Changing an argument in only one of the two methods makes the tables give different
			// values for that key.
			nextData[IconManager.UpdateDrive(29991)] = 7;
			nextData[IconManager.UpdateDrive(29230)] = 8;
			nextData[IconManager.UpdateDrive(29249)] = 9;
			nextData[IconManager.UpdateDrive(29270)] = 10;
			nextData[IconManager.UpdateDrive(29287)] = 11;
			nextData[IconManager.UpdateDrive(29296)] = 12;
			nextData[IconManager.UpdateDrive(29307)] = 13;
			nextData[IconManager.UpdateDrive(29320)] = 14;
			nextData[IconManager.UpdateDrive(29333)] = 15;
			nextData[IconManager.UpdateDrive(29344)] = 16;
			nextData[IconManager.UpdateDrive(29353)] = 17;
			nextData[IconManager.UpdateDrive(29360)] = 18;
			nextData[IconManager.UpdateDrive(29367)] = 19;
			nextData[IconManager.UpdateDrive(29378)] = 20;
			nextData[IconManager.UpdateDrive(29387)] = 21;
			nextData[IconManager.UpdateDrive(29396)] = 22;
			nextData[IconManager.UpdateDrive(29403)] = 23;
			nextData[IconManager.UpdateDrive(29414)] = 24;
			nextData[IconManager.UpdateDrive(29425)] = 25;
			nextData[IconManager.UpdateDrive(29434)] = 26;
			nextData[IconManager.UpdateDrive(29445)] = 27;
			nextData[IconManager.UpdateDrive(29464)] = 28;
			nextData[IconManager.UpdateDrive(29473)] = 29;
			nextData[IconManager.UpdateDrive(29484)] = 30;
			nextData[IconManager.UpdateDrive(29499)] = 31;
			nextData[IconManager.UpdateDrive(29516)] = 32;
			nextData[IconManager.UpdateDrive(29521)] = 33;
			nextData[IconManager.UpdateDrive(29524)] = 34;
			nextData[IconManager.UpdateDrive(29527)] = 35;
			nextData[IconManager.UpdateDrive(29530)] = 36;
			nextData[IconManager.UpdateDrive(29533)] = 37;
			nextData[IconManager.UpdateDrive(29536)] = 38;
			nextData[IconManager.UpdateDrive(29539)] = 39;
			nextData[IconManager.UpdateDrive(29542)] = 40;
			nextData[IconManager.UpdateDrive(29545)] = 41;
			nextData[IconManager.UpdateDrive(29548)] = 42;
			nextData[IconManager.UpdateDrive(29551)] = 43;
			nextData[IconManager.UpdateDrive(29554)] = 44;
			nextData[IconManager.UpdateDrive(29557)] = 45;
			nextData[IconManager.UpdateDrive(29560)] = 46;
			nextData[IconManager.UpdateDrive(29563)] = 47;
			nextData[IconManager.UpdateDrive(29566)] = 48;
			nextData[IconManager.UpdateDrive(29569)] = 49;
			nextData[IconManager.UpdateDrive(29572)] = 50;
			nextData[IconManager.UpdateDrive(29575)] = 51;
			nextData[IconManager.UpdateDrive(29578)] = 52;
			nextData[IconManager.UpdateDrive(29581)] = 53;
			nextData[IconManager.UpdateDrive(29584)] = 54;
			nextData[IconManager.UpdateDrive(29587)] = 55;
			nextData[IconManager.UpdateDrive(29590)] = 56;
			nextData[IconManager.UpdateDrive(29593)] = 57;
			nextData[IconManager.UpdateDrive(29596)] = 58;
			nextData[IconManager.UpdateDrive(29599)] = 59;
			nextData[IconManager.UpdateDrive(29622)] = 60;
			nextData[IconManager.UpdateDrive(29641)] = 61;
			nextData[IconManager.UpdateDrive(29666)] = 62;
			nextData[IconManager.UpdateDrive(29689)] = 63;
			// Value 64 again uses 30413. The two methods line up value by value, so comparing them
			// line for line shows any difference.
			nextData[IconManager.UpdateDrive(30413)] = 64;
			nextData[IconManager.UpdateDrive(29729)] = 65;
			nextData[IconManager.UpdateDrive(29732)] = 66;
			nextData[IconManager.UpdateDrive(29735)] = 67;
			nextData[IconManager.UpdateDrive(29738)] = 68;
			nextData[IconManager.UpdateDrive(29741)] = 69;
			nextData[IconManager.UpdateDrive(29744)] = 70;
			nextData[IconManager.UpdateDrive(29747)] = 71;
			nextData[IconManager.UpdateDrive(29750)] = 72;
			nextData[IconManager.UpdateDrive(29753)] = 73;
			nextData[IconManager.UpdateDrive(29756)] = 74;
			nextData[IconManager.UpdateDrive(29759)] = 75;
			nextData[IconManager.UpdateDrive(29762)] = 76;
			nextData[IconManager.UpdateDrive(29765)] = 77;
			nextData[IconManager.UpdateDrive(29768)] = 78;
			nextData[IconManager.UpdateDrive(29771)] = 79;
			nextData[IconManager.UpdateDrive(29774)] = 80;
			nextData[IconManager.UpdateDrive(29777)] = 81;
			nextData[IconManager.UpdateDrive(29780)] = 82;
			nextData[IconManager.UpdateDrive(29783)] = 83;
			nextData[IconManager.UpdateDrive(29786)] = 84;
			nextData[IconManager.UpdateDrive(29789)] = 85;
			nextData[IconManager.UpdateDrive(29792)] = 86;
			nextData[IconManager.UpdateDrive(29795)] = 87;
			nextData[IconManager.UpdateDrive(29798)] = 88;
			nextData[IconManager.UpdateDrive(29801)] = 89;
			nextData[IconManager.UpdateDrive(29804)] = 90;
			nextData[IconManager.UpdateDrive(29807)] = 91;
			nextData[IconManager.UpdateDrive(29826)] = 92;
			nextData[IconManager.UpdateDrive(29833)] = 93;
			nextData[IconManager.UpdateDrive(29854)] = 94;
			// Argument 30225 begins its repeated run here too, for values 95, 97, 109, 111, 112,
			// 117 and 125. With equal strings, nextData keeps only 125 for that key, just as
			// activeSyncObject does.
			nextData[IconManager.UpdateDrive(30225)] = 95;
			nextData[IconManager.UpdateDrive(36199)] = 96;
			// The indexer overwrites the entry written two lines above when the strings are equal.
			// No exception stops the remaining writes.
			nextData[IconManager.UpdateDrive(30225)] = 97;
			nextData[IconManager.UpdateDrive(30238)] = 98;
			nextData[IconManager.UpdateDrive(29946)] = 99;
			nextData[IconManager.UpdateDrive(30267)] = 100;
			nextData[IconManager.UpdateDrive(30348)] = 101;
			nextData[IconManager.UpdateDrive(30145)] = 102;
			nextData[IconManager.UpdateDrive(30158)] = 103;
			nextData[IconManager.UpdateDrive(30435)] = 104;
			nextData[IconManager.UpdateDrive(30365)] = 105;
			nextData[IconManager.UpdateDrive(31459)] = 106;
			nextData[IconManager.UpdateDrive(30066)] = 107;
			nextData[IconManager.UpdateDrive(30667)] = 108;
			nextData[IconManager.UpdateDrive(30225)] = 109;
			nextData[IconManager.UpdateDrive(31572)] = 110;
			// The back-to-back pair for values 111 and 112, as in ProcessRegistry. With matching
			// strings, only 112 is left after the second write.
			nextData[IconManager.UpdateDrive(30225)] = 111;
			nextData[IconManager.UpdateDrive(30225)] = 112;
			nextData[IconManager.UpdateDrive(29710)] = 113;
			nextData[IconManager.UpdateDrive(29209)] = 114;
			nextData[IconManager.UpdateDrive(30014)] = 115;
			nextData[IconManager.UpdateDrive(30292)] = 116;
			nextData[IconManager.UpdateDrive(30225)] = 117;
			nextData[IconManager.UpdateDrive(30132)] = 118;
			nextData[IconManager.UpdateDrive(30600)] = 119;
			nextData[IconManager.UpdateDrive(30456)] = 120;
			nextData[IconManager.UpdateDrive(30820)] = 121;
			nextData[IconManager.UpdateDrive(31924)] = 122;
			nextData[IconManager.UpdateDrive(30093)] = 123;
			nextData[IconManager.UpdateDrive(30745)] = 124;
			// The final write for argument 30225. Under equal strings it decides that key's value
			// in nextData.
			nextData[IconManager.UpdateDrive(30225)] = 125;
			nextData[IconManager.UpdateDrive(32037)] = 126;
			nextData[IconManager.UpdateDrive(31553)] = 127;
			nextData[IconManager.UpdateDrive(29875)] = 128;
			nextData[IconManager.UpdateDrive(29896)] = 129;
			nextData[IconManager.UpdateDrive(29905)] = 130;
			nextData[IconManager.UpdateDrive(29974)] = 131;
			nextData[IconManager.UpdateDrive(29939)] = 132;
			nextData[IconManager.UpdateDrive(30925)] = 133;
			nextData[IconManager.UpdateDrive(29959)] = 134;
			nextData[IconManager.UpdateDrive(30510)] = 135;
			nextData[IconManager.UpdateDrive(31101)] = 136;
			nextData[IconManager.UpdateDrive(30618)] = 137;
			nextData[IconManager.UpdateDrive(30039)] = 138;
			nextData[IconManager.UpdateDrive(30794)] = 139;
			// The second use of argument 29307. If both calls return the same string, value 13 is
			// replaced by 140 in nextData too.
			nextData[IconManager.UpdateDrive(29307)] = 140;
			nextData[IconManager.UpdateDrive(31018)] = 141;
			nextData[IconManager.UpdateDrive(30467)] = 142;
			nextData[IconManager.UpdateDrive(30944)] = 143;
			nextData[IconManager.UpdateDrive(30861)] = 144;
			nextData[IconManager.UpdateDrive(30995)] = 145;
			nextData[IconManager.UpdateDrive(31074)] = 146;
			nextData[IconManager.UpdateDrive(30424)] = 147;
			nextData[IconManager.UpdateDrive(30815)] = 148;
			nextData[IconManager.UpdateDrive(30206)] = 149;
			nextData[IconManager.UpdateDrive(30177)] = 150;
			nextData[IconManager.UpdateDrive(30536)] = 151;
			nextData[IconManager.UpdateDrive(30771)] = 152;
			nextData[IconManager.UpdateDrive(30672)] = 153;
			nextData[IconManager.UpdateDrive(30319)] = 154;
			nextData[IconManager.UpdateDrive(30891)] = 155;
			nextData[IconManager.UpdateDrive(30846)] = 156;
			nextData[IconManager.UpdateDrive(30968)] = 157;
			nextData[IconManager.UpdateDrive(30388)] = 158;
			nextData[IconManager.UpdateDrive(31175)] = 159;
			nextData[IconManager.UpdateDrive(31120)] = 160;
			nextData[IconManager.UpdateDrive(31133)] = 161;
			nextData[IconManager.UpdateDrive(31199)] = 162;
			nextData[IconManager.UpdateDrive(31156)] = 163;
			nextData[IconManager.UpdateDrive(31188)] = 164;
			nextData[IconManager.UpdateDrive(30613)] = 165;
			nextData[IconManager.UpdateDrive(31212)] = 166;
			nextData[IconManager.UpdateDrive(31284)] = 167;
			nextData[IconManager.UpdateDrive(31229)] = 168;
			nextData[IconManager.UpdateDrive(31242)] = 169;
			nextData[IconManager.UpdateDrive(31265)] = 170;
			nextData[IconManager.UpdateDrive(31352)] = 171;
			nextData[IconManager.UpdateDrive(31297)] = 172;
			nextData[IconManager.UpdateDrive(31310)] = 173;
			nextData[IconManager.UpdateDrive(31333)] = 174;
			nextData[IconManager.UpdateDrive(30839)] = 175;
			nextData[IconManager.UpdateDrive(31365)] = 176;
			nextData[IconManager.UpdateDrive(31433)] = 177;
			nextData[IconManager.UpdateDrive(31378)] = 178;
			nextData[IconManager.UpdateDrive(31391)] = 179;
			nextData[IconManager.UpdateDrive(31446)] = 180;
			nextData[IconManager.UpdateDrive(31414)] = 181;
			nextData[IconManager.UpdateDrive(31057)] = 182;
			// Argument 30654 with value 183 matches ProcessRegistry. Keeping each argument-value
			// pair identical across the methods keeps the two tables' lookups identical.
			nextData[IconManager.UpdateDrive(30654)] = 183;
			nextData[IconManager.UpdateDrive(31527)] = 184;
			nextData[IconManager.UpdateDrive(31472)] = 185;
			nextData[IconManager.UpdateDrive(31485)] = 186;
			nextData[IconManager.UpdateDrive(31508)] = 187;
			nextData[IconManager.UpdateDrive(31540)] = 188;
			nextData[IconManager.UpdateDrive(30880)] = 189;
			nextData[IconManager.UpdateDrive(30750)] = 190;
			nextData[IconManager.UpdateDrive(31640)] = 191;
			nextData[IconManager.UpdateDrive(31585)] = 192;
			nextData[IconManager.UpdateDrive(31598)] = 193;
			nextData[IconManager.UpdateDrive(31664)] = 194;
			nextData[IconManager.UpdateDrive(31621)] = 195;
			nextData[IconManager.UpdateDrive(31653)] = 196;
			nextData[IconManager.UpdateDrive(30697)] = 197;
			nextData[IconManager.UpdateDrive(31677)] = 198;
			nextData[IconManager.UpdateDrive(31749)] = 199;
			nextData[IconManager.UpdateDrive(31694)] = 200;
			nextData[IconManager.UpdateDrive(31707)] = 201;
			nextData[IconManager.UpdateDrive(31730)] = 202;
			nextData[IconManager.UpdateDrive(31817)] = 203;
			nextData[IconManager.UpdateDrive(31762)] = 204;
			nextData[IconManager.UpdateDrive(31775)] = 205;
			nextData[IconManager.UpdateDrive(31798)] = 206;
			nextData[IconManager.UpdateDrive(31050)] = 207;
			nextData[IconManager.UpdateDrive(31830)] = 208;
			nextData[IconManager.UpdateDrive(31898)] = 209;
			nextData[IconManager.UpdateDrive(31843)] = 210;
			nextData[IconManager.UpdateDrive(31856)] = 211;
			nextData[IconManager.UpdateDrive(31911)] = 212;
			nextData[IconManager.UpdateDrive(31879)] = 213;
			nextData[IconManager.UpdateDrive(30912)] = 214;
			nextData[IconManager.UpdateDrive(30732)] = 215;
			nextData[IconManager.UpdateDrive(31992)] = 216;
			nextData[IconManager.UpdateDrive(31937)] = 217;
			nextData[IconManager.UpdateDrive(31950)] = 218;
			nextData[IconManager.UpdateDrive(31973)] = 219;
			nextData[IconManager.UpdateDrive(32005)] = 220;
			nextData[IconManager.UpdateDrive(30957)] = 221;
			// The last write, value 222, completing 223 writes. The final entry count depends on
			// how many of UpdateDrive's results coincide, as it does for activeSyncObject.
			nextData[IconManager.UpdateDrive(32018)] = 222;
		}
		#endregion
	}
}
