/*
 * Builds two static lookup tables for WindowSet, each mapping strings returned by
 * AssistantSet.EditComponent to small consecutive integers. EditGroup fills versionCache with the
 * values 0 through 223, and AttachDialog fills timerDisposed with 0 through 222. Both use the same
 * argument for each value, so the two tables agree on every pair they share and differ only in the
 * last pair EditGroup writes. Each method creates a fresh dictionary, stores it in its static
 * field at once, then writes entries through the indexer, so a later write with an equal key
 * replaces an earlier one. Neither method reads the other's table, so they can run in either
 * order.
 */
namespace MivaFen.Render.Mono
{
	using Glyphnet.Component.Match.Collect.Widget;
	using Localize.Component.Complete.Assist.Assistant;
	using Localize.UI.Assist.Define.Community;
	using System.Collections.Generic;
	
	
	internal partial class WindowSet : MethodLoader
	{
		
		/// <summary>
		/// Rebuilds versionCache from scratch with 224 indexer writes, one for each integer from 0
		/// to 223. Every key is the string AssistantSet.EditComponent returns for the literal
		/// argument on that line. The method takes no input and returns nothing; its only effect is
		/// to replace the static field. Calling it again gives a new dictionary with the same
		/// writes, so any reference to the old dictionary held elsewhere stays unchanged. Code that
		/// looks values up in versionCache relies on this method having run; otherwise the field
		/// holds whatever it held before.
		/// </summary>
		private static void EditGroup()
		{
			// The new dictionary goes into the static field before any entry is written. Code that
			// reads versionCache while this method is still running sees only the entries written
			// so far. Everything is in place only once the last line returns.
			versionCache = new Dictionary<string, int>();
			// A string found here maps to the integer on the right: a lookup with the string
			// EditComponent(29100) returns gives 0. The indexer is used instead of Add, so an
			// equal key later in the list overwrites this value rather than throwing
			// ArgumentException. If EditComponent ever returned null, this setter would throw
			// ArgumentNullException and the method would stop with the table only partly filled.
			versionCache[AssistantSet.EditComponent(29100)] = 0;
			versionCache[AssistantSet.EditComponent(29111)] = 1;
			versionCache[AssistantSet.EditComponent(29124)] = 2;
			versionCache[AssistantSet.EditComponent(29141)] = 3;
			versionCache[AssistantSet.EditComponent(29162)] = 4;
			versionCache[AssistantSet.EditComponent(29175)] = 5;
			versionCache[AssistantSet.EditComponent(29190)] = 6;
			// Each value is tied to the position of its line, not to the size of its argument.
			// Here 29991 gets 7, while the smaller 29230 on the next line gets 8. Sorting these
			// lines by argument would change which integer each string receives and break any code
			// that depends on those integers.
			versionCache[AssistantSet.EditComponent(29991)] = 7;
			versionCache[AssistantSet.EditComponent(29230)] = 8;
			versionCache[AssistantSet.EditComponent(29249)] = 9;
			versionCache[AssistantSet.EditComponent(29270)] = 10;
			versionCache[AssistantSet.EditComponent(29287)] = 11;
			versionCache[AssistantSet.EditComponent(29296)] = 12;
			versionCache[AssistantSet.EditComponent(29307)] = 13;
			versionCache[AssistantSet.EditComponent(29320)] = 14;
			versionCache[AssistantSet.EditComponent(29333)] = 15;
			versionCache[AssistantSet.EditComponent(29344)] = 16;
			versionCache[AssistantSet.EditComponent(29353)] = 17;
			versionCache[AssistantSet.EditComponent(29360)] = 18;
			versionCache[AssistantSet.EditComponent(29367)] = 19;
			versionCache[AssistantSet.EditComponent(29378)] = 20;
			versionCache[AssistantSet.EditComponent(29387)] = 21;
			versionCache[AssistantSet.EditComponent(29396)] = 22;
			versionCache[AssistantSet.EditComponent(29403)] = 23;
			versionCache[AssistantSet.EditComponent(29414)] = 24;
			versionCache[AssistantSet.EditComponent(29425)] = 25;
			versionCache[AssistantSet.EditComponent(29434)] = 26;
			versionCache[AssistantSet.EditComponent(29445)] = 27;
			versionCache[AssistantSet.EditComponent(29464)] = 28;
			versionCache[AssistantSet.EditComponent(29473)] = 29;
			versionCache[AssistantSet.EditComponent(29484)] = 30;
			versionCache[AssistantSet.EditComponent(29499)] = 31;
			versionCache[AssistantSet.EditComponent(29516)] = 32;
			// The integers on the right are literals, not counters. Inserting or removing a line
			// leaves every other pair as it is. A new entry needs an integer nobody else uses, and
			// the next unused one in this table is 224. Reusing a value already assigned would
			// make two strings look up to the same integer.
			versionCache[AssistantSet.EditComponent(29521)] = 33;
			versionCache[AssistantSet.EditComponent(29524)] = 34;
			versionCache[AssistantSet.EditComponent(29527)] = 35;
			versionCache[AssistantSet.EditComponent(29530)] = 36;
			versionCache[AssistantSet.EditComponent(29533)] = 37;
			versionCache[AssistantSet.EditComponent(29536)] = 38;
			versionCache[AssistantSet.EditComponent(29539)] = 39;
			versionCache[AssistantSet.EditComponent(29542)] = 40;
			versionCache[AssistantSet.EditComponent(29545)] = 41;
			versionCache[AssistantSet.EditComponent(29548)] = 42;
			versionCache[AssistantSet.EditComponent(29551)] = 43;
			versionCache[AssistantSet.EditComponent(29554)] = 44;
			versionCache[AssistantSet.EditComponent(29557)] = 45;
			versionCache[AssistantSet.EditComponent(29560)] = 46;
			versionCache[AssistantSet.EditComponent(29563)] = 47;
			versionCache[AssistantSet.EditComponent(29566)] = 48;
			versionCache[AssistantSet.EditComponent(29569)] = 49;
			versionCache[AssistantSet.EditComponent(29572)] = 50;
			versionCache[AssistantSet.EditComponent(29575)] = 51;
			versionCache[AssistantSet.EditComponent(29578)] = 52;
			versionCache[AssistantSet.EditComponent(29581)] = 53;
			versionCache[AssistantSet.EditComponent(29584)] = 54;
			versionCache[AssistantSet.EditComponent(29587)] = 55;
			versionCache[AssistantSet.EditComponent(29590)] = 56;
			versionCache[AssistantSet.EditComponent(29593)] = 57;
			versionCache[AssistantSet.EditComponent(29596)] = 58;
			versionCache[AssistantSet.EditComponent(29599)] = 59;
			versionCache[AssistantSet.EditComponent(29622)] = 60;
			versionCache[AssistantSet.EditComponent(29641)] = 61;
			versionCache[AssistantSet.EditComponent(29666)] = 62;
			versionCache[AssistantSet.EditComponent(29689)] = 63;
			// The argument 30413 falls outside the run of rising arguments around it, yet still
			// takes the next value in sequence, 64. The integer comes only from where the line
			// sits in the list, not from its argument.
			versionCache[AssistantSet.EditComponent(30413)] = 64;
			versionCache[AssistantSet.EditComponent(29729)] = 65;
			versionCache[AssistantSet.EditComponent(29732)] = 66;
			versionCache[AssistantSet.EditComponent(29735)] = 67;
			versionCache[AssistantSet.EditComponent(29738)] = 68;
			versionCache[AssistantSet.EditComponent(29741)] = 69;
			versionCache[AssistantSet.EditComponent(29744)] = 70;
			versionCache[AssistantSet.EditComponent(29747)] = 71;
			versionCache[AssistantSet.EditComponent(29750)] = 72;
			versionCache[AssistantSet.EditComponent(29753)] = 73;
			versionCache[AssistantSet.EditComponent(29756)] = 74;
			versionCache[AssistantSet.EditComponent(29759)] = 75;
			versionCache[AssistantSet.EditComponent(29762)] = 76;
			versionCache[AssistantSet.EditComponent(29765)] = 77;
			versionCache[AssistantSet.EditComponent(29768)] = 78;
			versionCache[AssistantSet.EditComponent(29771)] = 79;
			versionCache[AssistantSet.EditComponent(29774)] = 80;
			versionCache[AssistantSet.EditComponent(29777)] = 81;
			versionCache[AssistantSet.EditComponent(29780)] = 82;
			versionCache[AssistantSet.EditComponent(29783)] = 83;
			versionCache[AssistantSet.EditComponent(29786)] = 84;
			versionCache[AssistantSet.EditComponent(29789)] = 85;
			versionCache[AssistantSet.EditComponent(29792)] = 86;
			versionCache[AssistantSet.EditComponent(29795)] = 87;
			versionCache[AssistantSet.EditComponent(29798)] = 88;
			versionCache[AssistantSet.EditComponent(29801)] = 89;
			versionCache[AssistantSet.EditComponent(29804)] = 90;
			versionCache[AssistantSet.EditComponent(29807)] = 91;
			versionCache[AssistantSet.EditComponent(29826)] = 92;
			versionCache[AssistantSet.EditComponent(29833)] = 93;
			versionCache[AssistantSet.EditComponent(29854)] = 94;
			// EditComponent(30225) is used first here, giving 95. The same argument comes back on
			// later lines with 97, 109, 111, 112, 117 and 125, for seven writes in all. If
			// EditComponent returns equal strings for equal arguments, each of those writes
			// replaces the one before it.
			versionCache[AssistantSet.EditComponent(30225)] = 95;
			// The argument 36199 is much larger than its neighbours but is handled like any other:
			// its string maps to 96. Nothing in this method checks the size or range of an
			// argument.
			versionCache[AssistantSet.EditComponent(36199)] = 96;
			// The second write for argument 30225. If the key is the same string as on the
			// previous line but one, the value 95 is replaced by 97 and the dictionary's Count
			// does not grow. A lookup then no longer returns 95 for any key written so far.
			versionCache[AssistantSet.EditComponent(30225)] = 97;
			versionCache[AssistantSet.EditComponent(30238)] = 98;
			versionCache[AssistantSet.EditComponent(29946)] = 99;
			versionCache[AssistantSet.EditComponent(30267)] = 100;
			versionCache[AssistantSet.EditComponent(30348)] = 101;
			versionCache[AssistantSet.EditComponent(30145)] = 102;
			versionCache[AssistantSet.EditComponent(30158)] = 103;
			versionCache[AssistantSet.EditComponent(30435)] = 104;
			versionCache[AssistantSet.EditComponent(30365)] = 105;
			versionCache[AssistantSet.EditComponent(31459)] = 106;
			versionCache[AssistantSet.EditComponent(30066)] = 107;
			versionCache[AssistantSet.EditComponent(30667)] = 108;
			versionCache[AssistantSet.EditComponent(30225)] = 109;
			versionCache[AssistantSet.EditComponent(31572)] = 110;
			versionCache[AssistantSet.EditComponent(30225)] = 111;
			versionCache[AssistantSet.EditComponent(30225)] = 112;
			versionCache[AssistantSet.EditComponent(29710)] = 113;
			versionCache[AssistantSet.EditComponent(29209)] = 114;
			versionCache[AssistantSet.EditComponent(30014)] = 115;
			versionCache[AssistantSet.EditComponent(30292)] = 116;
			versionCache[AssistantSet.EditComponent(30225)] = 117;
			versionCache[AssistantSet.EditComponent(30132)] = 118;
			versionCache[AssistantSet.EditComponent(30600)] = 119;
			versionCache[AssistantSet.EditComponent(30456)] = 120;
			versionCache[AssistantSet.EditComponent(30820)] = 121;
			versionCache[AssistantSet.EditComponent(31924)] = 122;
			versionCache[AssistantSet.EditComponent(30093)] = 123;
			versionCache[AssistantSet.EditComponent(30745)] = 124;
			// The seventh and last write for argument 30225. After it, a lookup with that string
			// returns 125, because the dictionary keeps only the most recent value. Tracing the
			// chain: 95, then 97, 109, 111, 112, 117 and finally 125. Lookups on this key
			// therefore never return the earlier six integers.
			versionCache[AssistantSet.EditComponent(30225)] = 125;
			versionCache[AssistantSet.EditComponent(32037)] = 126;
			versionCache[AssistantSet.EditComponent(31553)] = 127;
			versionCache[AssistantSet.EditComponent(29875)] = 128;
			versionCache[AssistantSet.EditComponent(29896)] = 129;
			versionCache[AssistantSet.EditComponent(29905)] = 130;
			versionCache[AssistantSet.EditComponent(29974)] = 131;
			versionCache[AssistantSet.EditComponent(29939)] = 132;
			versionCache[AssistantSet.EditComponent(30925)] = 133;
			versionCache[AssistantSet.EditComponent(29959)] = 134;
			versionCache[AssistantSet.EditComponent(30510)] = 135;
			versionCache[AssistantSet.EditComponent(31101)] = 136;
			versionCache[AssistantSet.EditComponent(30618)] = 137;
			versionCache[AssistantSet.EditComponent(30039)] = 138;
			versionCache[AssistantSet.EditComponent(30794)] = 139;
			// Argument 29307 was already written with 13 near the top of the list. This write sets
			// it to 140, so with equal strings the table ends up returning 140 for that key.
			// Moving this line above the earlier one would make 13 the value that stays.
			versionCache[AssistantSet.EditComponent(29307)] = 140;
			versionCache[AssistantSet.EditComponent(31018)] = 141;
			versionCache[AssistantSet.EditComponent(30467)] = 142;
			versionCache[AssistantSet.EditComponent(30944)] = 143;
			versionCache[AssistantSet.EditComponent(30861)] = 144;
			versionCache[AssistantSet.EditComponent(30995)] = 145;
			versionCache[AssistantSet.EditComponent(31074)] = 146;
			versionCache[AssistantSet.EditComponent(30424)] = 147;
			versionCache[AssistantSet.EditComponent(30815)] = 148;
			versionCache[AssistantSet.EditComponent(30206)] = 149;
			versionCache[AssistantSet.EditComponent(30177)] = 150;
			versionCache[AssistantSet.EditComponent(30536)] = 151;
			versionCache[AssistantSet.EditComponent(30771)] = 152;
			versionCache[AssistantSet.EditComponent(30672)] = 153;
			versionCache[AssistantSet.EditComponent(30319)] = 154;
			versionCache[AssistantSet.EditComponent(30891)] = 155;
			versionCache[AssistantSet.EditComponent(30846)] = 156;
			versionCache[AssistantSet.EditComponent(30968)] = 157;
			versionCache[AssistantSet.EditComponent(30388)] = 158;
			versionCache[AssistantSet.EditComponent(31175)] = 159;
			versionCache[AssistantSet.EditComponent(31120)] = 160;
			versionCache[AssistantSet.EditComponent(31133)] = 161;
			versionCache[AssistantSet.EditComponent(31199)] = 162;
			versionCache[AssistantSet.EditComponent(31156)] = 163;
			versionCache[AssistantSet.EditComponent(31188)] = 164;
			versionCache[AssistantSet.EditComponent(30613)] = 165;
			versionCache[AssistantSet.EditComponent(31212)] = 166;
			versionCache[AssistantSet.EditComponent(31284)] = 167;
			versionCache[AssistantSet.EditComponent(31229)] = 168;
			versionCache[AssistantSet.EditComponent(31242)] = 169;
			versionCache[AssistantSet.EditComponent(31265)] = 170;
			versionCache[AssistantSet.EditComponent(31352)] = 171;
			versionCache[AssistantSet.EditComponent(31297)] = 172;
			versionCache[AssistantSet.EditComponent(31310)] = 173;
			versionCache[AssistantSet.EditComponent(31333)] = 174;
			versionCache[AssistantSet.EditComponent(30839)] = 175;
			versionCache[AssistantSet.EditComponent(31365)] = 176;
			versionCache[AssistantSet.EditComponent(31433)] = 177;
			versionCache[AssistantSet.EditComponent(31378)] = 178;
			versionCache[AssistantSet.EditComponent(31391)] = 179;
			versionCache[AssistantSet.EditComponent(31446)] = 180;
			versionCache[AssistantSet.EditComponent(31414)] = 181;
			versionCache[AssistantSet.EditComponent(31057)] = 182;
			versionCache[AssistantSet.EditComponent(30654)] = 183;
			// Lines through here keep the one-for-one pattern, so values 184 to 188 each depend
			// only on their own argument. Changing a single argument moves only that integer to a
			// different string and leaves the rest of the table alone.
			versionCache[AssistantSet.EditComponent(31527)] = 184;
			versionCache[AssistantSet.EditComponent(31472)] = 185;
			versionCache[AssistantSet.EditComponent(31485)] = 186;
			versionCache[AssistantSet.EditComponent(31508)] = 187;
			versionCache[AssistantSet.EditComponent(31540)] = 188;
			versionCache[AssistantSet.EditComponent(30880)] = 189;
			versionCache[AssistantSet.EditComponent(30750)] = 190;
			versionCache[AssistantSet.EditComponent(31640)] = 191;
			versionCache[AssistantSet.EditComponent(31585)] = 192;
			versionCache[AssistantSet.EditComponent(31598)] = 193;
			versionCache[AssistantSet.EditComponent(31664)] = 194;
			versionCache[AssistantSet.EditComponent(31621)] = 195;
			versionCache[AssistantSet.EditComponent(31653)] = 196;
			versionCache[AssistantSet.EditComponent(30697)] = 197;
			versionCache[AssistantSet.EditComponent(31677)] = 198;
			versionCache[AssistantSet.EditComponent(31749)] = 199;
			versionCache[AssistantSet.EditComponent(31694)] = 200;
			versionCache[AssistantSet.EditComponent(31707)] = 201;
			versionCache[AssistantSet.EditComponent(31730)] = 202;
			versionCache[AssistantSet.EditComponent(31817)] = 203;
			versionCache[AssistantSet.EditComponent(31762)] = 204;
			versionCache[AssistantSet.EditComponent(31775)] = 205;
			versionCache[AssistantSet.EditComponent(31798)] = 206;
			versionCache[AssistantSet.EditComponent(31050)] = 207;
			versionCache[AssistantSet.EditComponent(31830)] = 208;
			versionCache[AssistantSet.EditComponent(31898)] = 209;
			versionCache[AssistantSet.EditComponent(31843)] = 210;
			versionCache[AssistantSet.EditComponent(31856)] = 211;
			versionCache[AssistantSet.EditComponent(31911)] = 212;
			versionCache[AssistantSet.EditComponent(31879)] = 213;
			versionCache[AssistantSet.EditComponent(30912)] = 214;
			versionCache[AssistantSet.EditComponent(30732)] = 215;
			versionCache[AssistantSet.EditComponent(31992)] = 216;
			versionCache[AssistantSet.EditComponent(31937)] = 217;
			versionCache[AssistantSet.EditComponent(31950)] = 218;
			versionCache[AssistantSet.EditComponent(31973)] = 219;
			versionCache[AssistantSet.EditComponent(32005)] = 220;
			versionCache[AssistantSet.EditComponent(30957)] = 221;
			versionCache[AssistantSet.EditComponent(32018)] = 222;
			// This is the last write and the only one AttachDialog lacks. Only versionCache gets
			// the string for 31039 with value 223, while timerDisposed has no entry for it unless
			// that string equals one of its other keys. Reading a missing key through the indexer
			// throws KeyNotFoundException, while TryGetValue returns false.
			versionCache[AssistantSet.EditComponent(31039)] = 223;
		}
		
		/// <summary>
		/// Rebuilds timerDisposed the same way EditGroup builds versionCache. It makes the same
		/// EditComponent calls with the same arguments in the same order, and assigns the same
		/// integers from 0 to 222. Because the lists match, a string present in both tables gives
		/// the same integer from either one. The one difference is that this method stops one write
		/// earlier, so the string for 31039 is absent here. A change to one list must be copied to
		/// the other, or the two tables will give different integers for the same string.
		/// </summary>
		private static void AttachDialog()
		{
			// As in EditGroup, the empty dictionary is stored in the field before it is filled. A
			// reader during the call sees a partial table, and a repeated call drops the previous
			// dictionary instead of adding to it.
			timerDisposed = new Dictionary<string, int>();
			// Mirrors the first write of versionCache: the string from EditComponent(29100) maps
			// to 0. The indexer overwrites on equal keys instead of throwing, and the same null
			// rule applies.
			timerDisposed[AssistantSet.EditComponent(29100)] = 0;
			timerDisposed[AssistantSet.EditComponent(29111)] = 1;
			timerDisposed[AssistantSet.EditComponent(29124)] = 2;
			timerDisposed[AssistantSet.EditComponent(29141)] = 3;
			timerDisposed[AssistantSet.EditComponent(29162)] = 4;
			timerDisposed[AssistantSet.EditComponent(29175)] = 5;
			timerDisposed[AssistantSet.EditComponent(29190)] = 6;
			timerDisposed[AssistantSet.EditComponent(29991)] = 7;
			timerDisposed[AssistantSet.EditComponent(29230)] = 8;
			timerDisposed[AssistantSet.EditComponent(29249)] = 9;
			timerDisposed[AssistantSet.EditComponent(29270)] = 10;
			timerDisposed[AssistantSet.EditComponent(29287)] = 11;
			timerDisposed[AssistantSet.EditComponent(29296)] = 12;
			timerDisposed[AssistantSet.EditComponent(29307)] = 13;
			timerDisposed[AssistantSet.EditComponent(29320)] = 14;
			timerDisposed[AssistantSet.EditComponent(29333)] = 15;
			timerDisposed[AssistantSet.EditComponent(29344)] = 16;
			timerDisposed[AssistantSet.EditComponent(29353)] = 17;
			timerDisposed[AssistantSet.EditComponent(29360)] = 18;
			timerDisposed[AssistantSet.EditComponent(29367)] = 19;
			timerDisposed[AssistantSet.EditComponent(29378)] = 20;
			timerDisposed[AssistantSet.EditComponent(29387)] = 21;
			timerDisposed[AssistantSet.EditComponent(29396)] = 22;
			timerDisposed[AssistantSet.EditComponent(29403)] = 23;
			timerDisposed[AssistantSet.EditComponent(29414)] = 24;
			timerDisposed[AssistantSet.EditComponent(29425)] = 25;
			timerDisposed[AssistantSet.EditComponent(29434)] = 26;
			timerDisposed[AssistantSet.EditComponent(29445)] = 27;
			timerDisposed[AssistantSet.EditComponent(29464)] = 28;
			timerDisposed[AssistantSet.EditComponent(29473)] = 29;
			timerDisposed[AssistantSet.EditComponent(29484)] = 30;
			timerDisposed[AssistantSet.EditComponent(29499)] = 31;
			timerDisposed[AssistantSet.EditComponent(29516)] = 32;
			timerDisposed[AssistantSet.EditComponent(29521)] = 33;
			timerDisposed[AssistantSet.EditComponent(29524)] = 34;
			timerDisposed[AssistantSet.EditComponent(29527)] = 35;
			timerDisposed[AssistantSet.EditComponent(29530)] = 36;
			timerDisposed[AssistantSet.EditComponent(29533)] = 37;
			timerDisposed[AssistantSet.EditComponent(29536)] = 38;
			timerDisposed[AssistantSet.EditComponent(29539)] = 39;
			timerDisposed[AssistantSet.EditComponent(29542)] = 40;
			timerDisposed[AssistantSet.EditComponent(29545)] = 41;
			timerDisposed[AssistantSet.EditComponent(29548)] = 42;
			timerDisposed[AssistantSet.EditComponent(29551)] = 43;
			timerDisposed[AssistantSet.EditComponent(29554)] = 44;
			timerDisposed[AssistantSet.EditComponent(29557)] = 45;
			timerDisposed[AssistantSet.EditComponent(29560)] = 46;
			timerDisposed[AssistantSet.EditComponent(29563)] = 47;
			timerDisposed[AssistantSet.EditComponent(29566)] = 48;
			timerDisposed[AssistantSet.EditComponent(29569)] = 49;
			timerDisposed[AssistantSet.EditComponent(29572)] = 50;
			timerDisposed[AssistantSet.EditComponent(29575)] = 51;
			timerDisposed[AssistantSet.EditComponent(29578)] = 52;
			timerDisposed[AssistantSet.EditComponent(29581)] = 53;
			timerDisposed[AssistantSet.EditComponent(29584)] = 54;
			timerDisposed[AssistantSet.EditComponent(29587)] = 55;
			timerDisposed[AssistantSet.EditComponent(29590)] = 56;
			timerDisposed[AssistantSet.EditComponent(29593)] = 57;
			timerDisposed[AssistantSet.EditComponent(29596)] = 58;
			timerDisposed[AssistantSet.EditComponent(29599)] = 59;
			timerDisposed[AssistantSet.EditComponent(29622)] = 60;
			timerDisposed[AssistantSet.EditComponent(29641)] = 61;
			timerDisposed[AssistantSet.EditComponent(29666)] = 62;
			timerDisposed[AssistantSet.EditComponent(29689)] = 63;
			// As in the other table, 30413 takes 64 from its position alone. Keeping the two lists
			// in the same order line for line is what makes the integers agree between
			// versionCache and timerDisposed.
			timerDisposed[AssistantSet.EditComponent(30413)] = 64;
			timerDisposed[AssistantSet.EditComponent(29729)] = 65;
			timerDisposed[AssistantSet.EditComponent(29732)] = 66;
			timerDisposed[AssistantSet.EditComponent(29735)] = 67;
			timerDisposed[AssistantSet.EditComponent(29738)] = 68;
			timerDisposed[AssistantSet.EditComponent(29741)] = 69;
			timerDisposed[AssistantSet.EditComponent(29744)] = 70;
			timerDisposed[AssistantSet.EditComponent(29747)] = 71;
			timerDisposed[AssistantSet.EditComponent(29750)] = 72;
			timerDisposed[AssistantSet.EditComponent(29753)] = 73;
			timerDisposed[AssistantSet.EditComponent(29756)] = 74;
			timerDisposed[AssistantSet.EditComponent(29759)] = 75;
			timerDisposed[AssistantSet.EditComponent(29762)] = 76;
			timerDisposed[AssistantSet.EditComponent(29765)] = 77;
			timerDisposed[AssistantSet.EditComponent(29768)] = 78;
			timerDisposed[AssistantSet.EditComponent(29771)] = 79;
			timerDisposed[AssistantSet.EditComponent(29774)] = 80;
			timerDisposed[AssistantSet.EditComponent(29777)] = 81;
			timerDisposed[AssistantSet.EditComponent(29780)] = 82;
			timerDisposed[AssistantSet.EditComponent(29783)] = 83;
			timerDisposed[AssistantSet.EditComponent(29786)] = 84;
			timerDisposed[AssistantSet.EditComponent(29789)] = 85;
			timerDisposed[AssistantSet.EditComponent(29792)] = 86;
			timerDisposed[AssistantSet.EditComponent(29795)] = 87;
			timerDisposed[AssistantSet.EditComponent(29798)] = 88;
			timerDisposed[AssistantSet.EditComponent(29801)] = 89;
			timerDisposed[AssistantSet.EditComponent(29804)] = 90;
			timerDisposed[AssistantSet.EditComponent(29807)] = 91;
			timerDisposed[AssistantSet.EditComponent(29826)] = 92;
			timerDisposed[AssistantSet.EditComponent(29833)] = 93;
			timerDisposed[AssistantSet.EditComponent(29854)] = 94;
			// The first of seven writes using argument 30225, here with 95. The later ones on this
			// key give 97, 109, 111, 112, 117 and 125, in that order, matching versionCache step
			// by step.
			timerDisposed[AssistantSet.EditComponent(30225)] = 95;
			timerDisposed[AssistantSet.EditComponent(36199)] = 96;
			// With equal strings this replaces 95 with 97, so the dictionary gains no new key. The
			// same kind of overwrite happens again further down each time 30225 comes back.
			timerDisposed[AssistantSet.EditComponent(30225)] = 97;
			timerDisposed[AssistantSet.EditComponent(30238)] = 98;
			timerDisposed[AssistantSet.EditComponent(29946)] = 99;
			timerDisposed[AssistantSet.EditComponent(30267)] = 100;
			timerDisposed[AssistantSet.EditComponent(30348)] = 101;
			timerDisposed[AssistantSet.EditComponent(30145)] = 102;
			timerDisposed[AssistantSet.EditComponent(30158)] = 103;
			timerDisposed[AssistantSet.EditComponent(30435)] = 104;
			timerDisposed[AssistantSet.EditComponent(30365)] = 105;
			timerDisposed[AssistantSet.EditComponent(31459)] = 106;
			timerDisposed[AssistantSet.EditComponent(30066)] = 107;
			timerDisposed[AssistantSet.EditComponent(30667)] = 108;
			timerDisposed[AssistantSet.EditComponent(30225)] = 109;
			timerDisposed[AssistantSet.EditComponent(31572)] = 110;
			timerDisposed[AssistantSet.EditComponent(30225)] = 111;
			timerDisposed[AssistantSet.EditComponent(30225)] = 112;
			timerDisposed[AssistantSet.EditComponent(29710)] = 113;
			timerDisposed[AssistantSet.EditComponent(29209)] = 114;
			timerDisposed[AssistantSet.EditComponent(30014)] = 115;
			timerDisposed[AssistantSet.EditComponent(30292)] = 116;
			timerDisposed[AssistantSet.EditComponent(30225)] = 117;
			timerDisposed[AssistantSet.EditComponent(30132)] = 118;
			timerDisposed[AssistantSet.EditComponent(30600)] = 119;
			timerDisposed[AssistantSet.EditComponent(30456)] = 120;
			timerDisposed[AssistantSet.EditComponent(30820)] = 121;
			timerDisposed[AssistantSet.EditComponent(31924)] = 122;
			timerDisposed[AssistantSet.EditComponent(30093)] = 123;
			timerDisposed[AssistantSet.EditComponent(30745)] = 124;
			// The final write for argument 30225 in this table, leaving 125 as the value a lookup
			// returns. This matches the value versionCache ends with for the same key.
			timerDisposed[AssistantSet.EditComponent(30225)] = 125;
			timerDisposed[AssistantSet.EditComponent(32037)] = 126;
			timerDisposed[AssistantSet.EditComponent(31553)] = 127;
			timerDisposed[AssistantSet.EditComponent(29875)] = 128;
			timerDisposed[AssistantSet.EditComponent(29896)] = 129;
			timerDisposed[AssistantSet.EditComponent(29905)] = 130;
			timerDisposed[AssistantSet.EditComponent(29974)] = 131;
			timerDisposed[AssistantSet.EditComponent(29939)] = 132;
			timerDisposed[AssistantSet.EditComponent(30925)] = 133;
			timerDisposed[AssistantSet.EditComponent(29959)] = 134;
			timerDisposed[AssistantSet.EditComponent(30510)] = 135;
			timerDisposed[AssistantSet.EditComponent(31101)] = 136;
			timerDisposed[AssistantSet.EditComponent(30618)] = 137;
			timerDisposed[AssistantSet.EditComponent(30039)] = 138;
			timerDisposed[AssistantSet.EditComponent(30794)] = 139;
			// Argument 29307 appears for the second time, replacing the earlier 13 with 140. This
			// is the same result versionCache reaches, since both lists have these two writes at
			// the same positions.
			timerDisposed[AssistantSet.EditComponent(29307)] = 140;
			timerDisposed[AssistantSet.EditComponent(31018)] = 141;
			timerDisposed[AssistantSet.EditComponent(30467)] = 142;
			timerDisposed[AssistantSet.EditComponent(30944)] = 143;
			timerDisposed[AssistantSet.EditComponent(30861)] = 144;
			timerDisposed[AssistantSet.EditComponent(30995)] = 145;
			timerDisposed[AssistantSet.EditComponent(31074)] = 146;
			timerDisposed[AssistantSet.EditComponent(30424)] = 147;
			timerDisposed[AssistantSet.EditComponent(30815)] = 148;
			timerDisposed[AssistantSet.EditComponent(30206)] = 149;
			timerDisposed[AssistantSet.EditComponent(30177)] = 150;
			timerDisposed[AssistantSet.EditComponent(30536)] = 151;
			timerDisposed[AssistantSet.EditComponent(30771)] = 152;
			timerDisposed[AssistantSet.EditComponent(30672)] = 153;
			timerDisposed[AssistantSet.EditComponent(30319)] = 154;
			timerDisposed[AssistantSet.EditComponent(30891)] = 155;
			timerDisposed[AssistantSet.EditComponent(30846)] = 156;
			timerDisposed[AssistantSet.EditComponent(30968)] = 157;
			timerDisposed[AssistantSet.EditComponent(30388)] = 158;
			timerDisposed[AssistantSet.EditComponent(31175)] = 159;
			timerDisposed[AssistantSet.EditComponent(31120)] = 160;
			timerDisposed[AssistantSet.EditComponent(31133)] = 161;
			timerDisposed[AssistantSet.EditComponent(31199)] = 162;
			timerDisposed[AssistantSet.EditComponent(31156)] = 163;
			timerDisposed[AssistantSet.EditComponent(31188)] = 164;
			timerDisposed[AssistantSet.EditComponent(30613)] = 165;
			timerDisposed[AssistantSet.EditComponent(31212)] = 166;
			timerDisposed[AssistantSet.EditComponent(31284)] = 167;
			timerDisposed[AssistantSet.EditComponent(31229)] = 168;
			timerDisposed[AssistantSet.EditComponent(31242)] = 169;
			timerDisposed[AssistantSet.EditComponent(31265)] = 170;
			timerDisposed[AssistantSet.EditComponent(31352)] = 171;
			timerDisposed[AssistantSet.EditComponent(31297)] = 172;
			timerDisposed[AssistantSet.EditComponent(31310)] = 173;
			timerDisposed[AssistantSet.EditComponent(31333)] = 174;
			timerDisposed[AssistantSet.EditComponent(30839)] = 175;
			timerDisposed[AssistantSet.EditComponent(31365)] = 176;
			timerDisposed[AssistantSet.EditComponent(31433)] = 177;
			timerDisposed[AssistantSet.EditComponent(31378)] = 178;
			timerDisposed[AssistantSet.EditComponent(31391)] = 179;
			timerDisposed[AssistantSet.EditComponent(31446)] = 180;
			timerDisposed[AssistantSet.EditComponent(31414)] = 181;
			timerDisposed[AssistantSet.EditComponent(31057)] = 182;
			timerDisposed[AssistantSet.EditComponent(30654)] = 183;
			timerDisposed[AssistantSet.EditComponent(31527)] = 184;
			timerDisposed[AssistantSet.EditComponent(31472)] = 185;
			timerDisposed[AssistantSet.EditComponent(31485)] = 186;
			timerDisposed[AssistantSet.EditComponent(31508)] = 187;
			timerDisposed[AssistantSet.EditComponent(31540)] = 188;
			timerDisposed[AssistantSet.EditComponent(30880)] = 189;
			timerDisposed[AssistantSet.EditComponent(30750)] = 190;
			timerDisposed[AssistantSet.EditComponent(31640)] = 191;
			timerDisposed[AssistantSet.EditComponent(31585)] = 192;
			timerDisposed[AssistantSet.EditComponent(31598)] = 193;
			timerDisposed[AssistantSet.EditComponent(31664)] = 194;
			timerDisposed[AssistantSet.EditComponent(31621)] = 195;
			timerDisposed[AssistantSet.EditComponent(31653)] = 196;
			timerDisposed[AssistantSet.EditComponent(30697)] = 197;
			timerDisposed[AssistantSet.EditComponent(31677)] = 198;
			timerDisposed[AssistantSet.EditComponent(31749)] = 199;
			timerDisposed[AssistantSet.EditComponent(31694)] = 200;
			timerDisposed[AssistantSet.EditComponent(31707)] = 201;
			timerDisposed[AssistantSet.EditComponent(31730)] = 202;
			timerDisposed[AssistantSet.EditComponent(31817)] = 203;
			timerDisposed[AssistantSet.EditComponent(31762)] = 204;
			timerDisposed[AssistantSet.EditComponent(31775)] = 205;
			timerDisposed[AssistantSet.EditComponent(31798)] = 206;
			timerDisposed[AssistantSet.EditComponent(31050)] = 207;
			timerDisposed[AssistantSet.EditComponent(31830)] = 208;
			timerDisposed[AssistantSet.EditComponent(31898)] = 209;
			timerDisposed[AssistantSet.EditComponent(31843)] = 210;
			timerDisposed[AssistantSet.EditComponent(31856)] = 211;
			timerDisposed[AssistantSet.EditComponent(31911)] = 212;
			timerDisposed[AssistantSet.EditComponent(31879)] = 213;
			timerDisposed[AssistantSet.EditComponent(30912)] = 214;
			timerDisposed[AssistantSet.EditComponent(30732)] = 215;
			timerDisposed[AssistantSet.EditComponent(31992)] = 216;
			timerDisposed[AssistantSet.EditComponent(31937)] = 217;
			timerDisposed[AssistantSet.EditComponent(31950)] = 218;
			timerDisposed[AssistantSet.EditComponent(31973)] = 219;
			timerDisposed[AssistantSet.EditComponent(32005)] = 220;
			timerDisposed[AssistantSet.EditComponent(30957)] = 221;
			// This is the last write in timerDisposed, giving 222. The table has no write for 223,
			// so the highest value it can return is 222. In versionCache, 223 is reachable through
			// the string for 31039.
			timerDisposed[AssistantSet.EditComponent(32018)] = 222;
		}
	}
}
