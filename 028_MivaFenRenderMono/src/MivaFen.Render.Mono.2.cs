/*
 * Builds two static tables that map strings to small integers, one table per method. Each table is
 * filled from the same fixed sequence of 223 assignments, with values running 0 through 222 in
 * order. Every key is the string that AssistantSet.EditComponent returns for a numeric argument,
 * so the keys exist only once those calls have run. Given the same strings, a key looked up in
 * either table returns the same number. Each method replaces its field with a new dictionary every
 * time it runs. So it has to run before any code reads that field, and running it again drops the
 * earlier table.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Mono
{
	internal partial class WindowSet : MethodLoader
	{
		/// <summary>
		/// Refills categoryList. The n-th assignment writes the value n, so the value stored for a
		/// key is that line's position in the sequence. The indexer setter is used rather than Add,
		/// so a repeated key does not throw; the later line overwrites the earlier value. Each
		/// value from 0 to 222 is written exactly once, so an overwritten value ends up held by no
		/// key. As a result the table can hold fewer than 223 entries, and the numbers it returns
		/// are not a complete run from 0 to 222.
		/// </summary>
		private static void EditControl()
		{
			// The new dictionary is stored in the field before any entry is added, so code reading
			// categoryList sees this table straight away, even while it is still empty or only
			// partly filled. If a later call throws, the method stops with the field holding that
			// partial table. One such case is a null key, which the Dictionary indexer rejects
			// with ArgumentNullException.
			categoryList = new Dictionary<string, int>();
			// Position 0 of the sequence. For example, a lookup with the string from
			// EditComponent(29100) returns 0, and the string from 29111 on the next line returns
			// 1. Every value is written out literally, so inserting or removing a line does not
			// renumber the lines after it; they keep their values until edited by hand.
			categoryList[AssistantSet.EditComponent(29100)] = 0;
			categoryList[AssistantSet.EditComponent(29111)] = 1;
			categoryList[AssistantSet.EditComponent(29124)] = 2;
			categoryList[AssistantSet.EditComponent(29141)] = 3;
			categoryList[AssistantSet.EditComponent(29162)] = 4;
			categoryList[AssistantSet.EditComponent(29175)] = 5;
			categoryList[AssistantSet.EditComponent(29190)] = 6;
			categoryList[AssistantSet.EditComponent(29991)] = 7;
			categoryList[AssistantSet.EditComponent(29230)] = 8;
			categoryList[AssistantSet.EditComponent(29249)] = 9;
			categoryList[AssistantSet.EditComponent(29270)] = 10;
			categoryList[AssistantSet.EditComponent(29287)] = 11;
			categoryList[AssistantSet.EditComponent(29296)] = 12;
			// Argument 29307 is used again further down, with the value 140. If both calls yield
			// the same string, this 13 is overwritten by 140, so a lookup with that key returns
			// 140 and no key keeps 13.
			categoryList[AssistantSet.EditComponent(29307)] = 13;
			categoryList[AssistantSet.EditComponent(29320)] = 14;
			categoryList[AssistantSet.EditComponent(29333)] = 15;
			categoryList[AssistantSet.EditComponent(29344)] = 16;
			categoryList[AssistantSet.EditComponent(29353)] = 17;
			categoryList[AssistantSet.EditComponent(29360)] = 18;
			categoryList[AssistantSet.EditComponent(29367)] = 19;
			categoryList[AssistantSet.EditComponent(29378)] = 20;
			categoryList[AssistantSet.EditComponent(29387)] = 21;
			categoryList[AssistantSet.EditComponent(29396)] = 22;
			categoryList[AssistantSet.EditComponent(29403)] = 23;
			categoryList[AssistantSet.EditComponent(29414)] = 24;
			categoryList[AssistantSet.EditComponent(29425)] = 25;
			categoryList[AssistantSet.EditComponent(29434)] = 26;
			categoryList[AssistantSet.EditComponent(29445)] = 27;
			categoryList[AssistantSet.EditComponent(29464)] = 28;
			categoryList[AssistantSet.EditComponent(29473)] = 29;
			categoryList[AssistantSet.EditComponent(29484)] = 30;
			categoryList[AssistantSet.EditComponent(29499)] = 31;
			categoryList[AssistantSet.EditComponent(29516)] = 32;
			categoryList[AssistantSet.EditComponent(29521)] = 33;
			categoryList[AssistantSet.EditComponent(29524)] = 34;
			categoryList[AssistantSet.EditComponent(29527)] = 35;
			categoryList[AssistantSet.EditComponent(29530)] = 36;
			categoryList[AssistantSet.EditComponent(29533)] = 37;
			categoryList[AssistantSet.EditComponent(29536)] = 38;
			categoryList[AssistantSet.EditComponent(29539)] = 39;
			categoryList[AssistantSet.EditComponent(29542)] = 40;
			categoryList[AssistantSet.EditComponent(29545)] = 41;
			categoryList[AssistantSet.EditComponent(29548)] = 42;
			categoryList[AssistantSet.EditComponent(29551)] = 43;
			categoryList[AssistantSet.EditComponent(29554)] = 44;
			categoryList[AssistantSet.EditComponent(29557)] = 45;
			categoryList[AssistantSet.EditComponent(29560)] = 46;
			categoryList[AssistantSet.EditComponent(29563)] = 47;
			categoryList[AssistantSet.EditComponent(29566)] = 48;
			categoryList[AssistantSet.EditComponent(29569)] = 49;
			categoryList[AssistantSet.EditComponent(29572)] = 50;
			categoryList[AssistantSet.EditComponent(29575)] = 51;
			categoryList[AssistantSet.EditComponent(29578)] = 52;
			categoryList[AssistantSet.EditComponent(29581)] = 53;
			categoryList[AssistantSet.EditComponent(29584)] = 54;
			categoryList[AssistantSet.EditComponent(29587)] = 55;
			categoryList[AssistantSet.EditComponent(29590)] = 56;
			categoryList[AssistantSet.EditComponent(29593)] = 57;
			categoryList[AssistantSet.EditComponent(29596)] = 58;
			categoryList[AssistantSet.EditComponent(29599)] = 59;
			categoryList[AssistantSet.EditComponent(29622)] = 60;
			categoryList[AssistantSet.EditComponent(29641)] = 61;
			categoryList[AssistantSet.EditComponent(29666)] = 62;
			categoryList[AssistantSet.EditComponent(29689)] = 63;
			categoryList[AssistantSet.EditComponent(30413)] = 64;
			categoryList[AssistantSet.EditComponent(29729)] = 65;
			categoryList[AssistantSet.EditComponent(29732)] = 66;
			categoryList[AssistantSet.EditComponent(29735)] = 67;
			categoryList[AssistantSet.EditComponent(29738)] = 68;
			categoryList[AssistantSet.EditComponent(29741)] = 69;
			categoryList[AssistantSet.EditComponent(29744)] = 70;
			categoryList[AssistantSet.EditComponent(29747)] = 71;
			categoryList[AssistantSet.EditComponent(29750)] = 72;
			categoryList[AssistantSet.EditComponent(29753)] = 73;
			categoryList[AssistantSet.EditComponent(29756)] = 74;
			categoryList[AssistantSet.EditComponent(29759)] = 75;
			categoryList[AssistantSet.EditComponent(29762)] = 76;
			categoryList[AssistantSet.EditComponent(29765)] = 77;
			categoryList[AssistantSet.EditComponent(29768)] = 78;
			categoryList[AssistantSet.EditComponent(29771)] = 79;
			categoryList[AssistantSet.EditComponent(29774)] = 80;
			categoryList[AssistantSet.EditComponent(29777)] = 81;
			categoryList[AssistantSet.EditComponent(29780)] = 82;
			categoryList[AssistantSet.EditComponent(29783)] = 83;
			categoryList[AssistantSet.EditComponent(29786)] = 84;
			categoryList[AssistantSet.EditComponent(29789)] = 85;
			categoryList[AssistantSet.EditComponent(29792)] = 86;
			categoryList[AssistantSet.EditComponent(29795)] = 87;
			categoryList[AssistantSet.EditComponent(29798)] = 88;
			categoryList[AssistantSet.EditComponent(29801)] = 89;
			categoryList[AssistantSet.EditComponent(29804)] = 90;
			categoryList[AssistantSet.EditComponent(29807)] = 91;
			categoryList[AssistantSet.EditComponent(29826)] = 92;
			categoryList[AssistantSet.EditComponent(29833)] = 93;
			categoryList[AssistantSet.EditComponent(29854)] = 94;
			// First of seven assignments that use argument 30225, with the values 95, 97, 109,
			// 111, 112, 117 and 125. If every call yields the same string, each later line
			// replaces the value before it. Traced in order the key holds 95, then 97, 109, 111,
			// 112, 117, and finally 125.
			categoryList[AssistantSet.EditComponent(30225)] = 95;
			categoryList[AssistantSet.EditComponent(36199)] = 96;
			// Second write for argument 30225: the 95 stored two lines above becomes 97, and value
			// 96 on the line between goes to a different argument's key. The 97 lasts only until
			// the write of 109 further down.
			categoryList[AssistantSet.EditComponent(30225)] = 97;
			categoryList[AssistantSet.EditComponent(30238)] = 98;
			categoryList[AssistantSet.EditComponent(29946)] = 99;
			categoryList[AssistantSet.EditComponent(30267)] = 100;
			categoryList[AssistantSet.EditComponent(30348)] = 101;
			categoryList[AssistantSet.EditComponent(30145)] = 102;
			categoryList[AssistantSet.EditComponent(30158)] = 103;
			categoryList[AssistantSet.EditComponent(30435)] = 104;
			categoryList[AssistantSet.EditComponent(30365)] = 105;
			categoryList[AssistantSet.EditComponent(31459)] = 106;
			categoryList[AssistantSet.EditComponent(30066)] = 107;
			categoryList[AssistantSet.EditComponent(30667)] = 108;
			// Third write for argument 30225, replacing 97 with 109. The writes below replace it
			// in turn, so a lookup never sees 109 once the method has finished.
			categoryList[AssistantSet.EditComponent(30225)] = 109;
			categoryList[AssistantSet.EditComponent(31572)] = 110;
			// Fourth write for argument 30225, replacing 109 with 111. The next line but one,
			// value 112, is the fifth write to the same key.
			categoryList[AssistantSet.EditComponent(30225)] = 111;
			// Fifth write for argument 30225, replacing 111 with 112. Values 110 and 113 on the
			// neighbouring lines use different arguments and are unaffected.
			categoryList[AssistantSet.EditComponent(30225)] = 112;
			categoryList[AssistantSet.EditComponent(29710)] = 113;
			categoryList[AssistantSet.EditComponent(29209)] = 114;
			categoryList[AssistantSet.EditComponent(30014)] = 115;
			categoryList[AssistantSet.EditComponent(30292)] = 116;
			// Sixth write for argument 30225, storing 117, which the line with value 125 below
			// replaces.
			categoryList[AssistantSet.EditComponent(30225)] = 117;
			categoryList[AssistantSet.EditComponent(30132)] = 118;
			categoryList[AssistantSet.EditComponent(30600)] = 119;
			categoryList[AssistantSet.EditComponent(30456)] = 120;
			categoryList[AssistantSet.EditComponent(30820)] = 121;
			categoryList[AssistantSet.EditComponent(31924)] = 122;
			categoryList[AssistantSet.EditComponent(30093)] = 123;
			categoryList[AssistantSet.EditComponent(30745)] = 124;
			// Last write for argument 30225 in categoryList, so with one string per argument a
			// lookup of that key returns 125. The values 95, 97, 109, 111, 112 and 117, each
			// written only once, are then held by no key.
			categoryList[AssistantSet.EditComponent(30225)] = 125;
			categoryList[AssistantSet.EditComponent(32037)] = 126;
			categoryList[AssistantSet.EditComponent(31553)] = 127;
			categoryList[AssistantSet.EditComponent(29875)] = 128;
			categoryList[AssistantSet.EditComponent(29896)] = 129;
			categoryList[AssistantSet.EditComponent(29905)] = 130;
			categoryList[AssistantSet.EditComponent(29974)] = 131;
			categoryList[AssistantSet.EditComponent(29939)] = 132;
			categoryList[AssistantSet.EditComponent(30925)] = 133;
			categoryList[AssistantSet.EditComponent(29959)] = 134;
			categoryList[AssistantSet.EditComponent(30510)] = 135;
			categoryList[AssistantSet.EditComponent(31101)] = 136;
			categoryList[AssistantSet.EditComponent(30618)] = 137;
			categoryList[AssistantSet.EditComponent(30039)] = 138;
			categoryList[AssistantSet.EditComponent(30794)] = 139;
			// Second write for argument 29307. If it yields the same string as the line with value
			// 13, the stored 13 becomes 140, and 140 is what lookups of that key return.
			categoryList[AssistantSet.EditComponent(29307)] = 140;
			categoryList[AssistantSet.EditComponent(31018)] = 141;
			categoryList[AssistantSet.EditComponent(30467)] = 142;
			categoryList[AssistantSet.EditComponent(30944)] = 143;
			categoryList[AssistantSet.EditComponent(30861)] = 144;
			categoryList[AssistantSet.EditComponent(30995)] = 145;
			categoryList[AssistantSet.EditComponent(31074)] = 146;
			categoryList[AssistantSet.EditComponent(30424)] = 147;
			categoryList[AssistantSet.EditComponent(30815)] = 148;
			categoryList[AssistantSet.EditComponent(30206)] = 149;
			categoryList[AssistantSet.EditComponent(30177)] = 150;
			categoryList[AssistantSet.EditComponent(30536)] = 151;
			categoryList[AssistantSet.EditComponent(30771)] = 152;
			categoryList[AssistantSet.EditComponent(30672)] = 153;
			categoryList[AssistantSet.EditComponent(30319)] = 154;
			categoryList[AssistantSet.EditComponent(30891)] = 155;
			categoryList[AssistantSet.EditComponent(30846)] = 156;
			categoryList[AssistantSet.EditComponent(30968)] = 157;
			categoryList[AssistantSet.EditComponent(30388)] = 158;
			categoryList[AssistantSet.EditComponent(31175)] = 159;
			categoryList[AssistantSet.EditComponent(31120)] = 160;
			categoryList[AssistantSet.EditComponent(31133)] = 161;
			categoryList[AssistantSet.EditComponent(31199)] = 162;
			categoryList[AssistantSet.EditComponent(31156)] = 163;
			categoryList[AssistantSet.EditComponent(31188)] = 164;
			categoryList[AssistantSet.EditComponent(30613)] = 165;
			categoryList[AssistantSet.EditComponent(31212)] = 166;
			categoryList[AssistantSet.EditComponent(31284)] = 167;
			categoryList[AssistantSet.EditComponent(31229)] = 168;
			categoryList[AssistantSet.EditComponent(31242)] = 169;
			categoryList[AssistantSet.EditComponent(31265)] = 170;
			categoryList[AssistantSet.EditComponent(31352)] = 171;
			categoryList[AssistantSet.EditComponent(31297)] = 172;
			categoryList[AssistantSet.EditComponent(31310)] = 173;
			categoryList[AssistantSet.EditComponent(31333)] = 174;
			categoryList[AssistantSet.EditComponent(30839)] = 175;
			categoryList[AssistantSet.EditComponent(31365)] = 176;
			categoryList[AssistantSet.EditComponent(31433)] = 177;
			categoryList[AssistantSet.EditComponent(31378)] = 178;
			categoryList[AssistantSet.EditComponent(31391)] = 179;
			categoryList[AssistantSet.EditComponent(31446)] = 180;
			categoryList[AssistantSet.EditComponent(31414)] = 181;
			categoryList[AssistantSet.EditComponent(31057)] = 182;
			categoryList[AssistantSet.EditComponent(30654)] = 183;
			categoryList[AssistantSet.EditComponent(31527)] = 184;
			categoryList[AssistantSet.EditComponent(31472)] = 185;
			categoryList[AssistantSet.EditComponent(31485)] = 186;
			categoryList[AssistantSet.EditComponent(31508)] = 187;
			categoryList[AssistantSet.EditComponent(31540)] = 188;
			categoryList[AssistantSet.EditComponent(30880)] = 189;
			categoryList[AssistantSet.EditComponent(30750)] = 190;
			categoryList[AssistantSet.EditComponent(31640)] = 191;
			categoryList[AssistantSet.EditComponent(31585)] = 192;
			categoryList[AssistantSet.EditComponent(31598)] = 193;
			categoryList[AssistantSet.EditComponent(31664)] = 194;
			categoryList[AssistantSet.EditComponent(31621)] = 195;
			categoryList[AssistantSet.EditComponent(31653)] = 196;
			categoryList[AssistantSet.EditComponent(30697)] = 197;
			categoryList[AssistantSet.EditComponent(31677)] = 198;
			categoryList[AssistantSet.EditComponent(31749)] = 199;
			categoryList[AssistantSet.EditComponent(31694)] = 200;
			categoryList[AssistantSet.EditComponent(31707)] = 201;
			categoryList[AssistantSet.EditComponent(31730)] = 202;
			categoryList[AssistantSet.EditComponent(31817)] = 203;
			categoryList[AssistantSet.EditComponent(31762)] = 204;
			categoryList[AssistantSet.EditComponent(31775)] = 205;
			categoryList[AssistantSet.EditComponent(31798)] = 206;
			categoryList[AssistantSet.EditComponent(31050)] = 207;
			categoryList[AssistantSet.EditComponent(31830)] = 208;
			categoryList[AssistantSet.EditComponent(31898)] = 209;
			categoryList[AssistantSet.EditComponent(31843)] = 210;
			categoryList[AssistantSet.EditComponent(31856)] = 211;
			categoryList[AssistantSet.EditComponent(31911)] = 212;
			categoryList[AssistantSet.EditComponent(31879)] = 213;
			categoryList[AssistantSet.EditComponent(30912)] = 214;
			categoryList[AssistantSet.EditComponent(30732)] = 215;
			categoryList[AssistantSet.EditComponent(31992)] = 216;
			categoryList[AssistantSet.EditComponent(31937)] = 217;
			categoryList[AssistantSet.EditComponent(31950)] = 218;
			categoryList[AssistantSet.EditComponent(31973)] = 219;
			categoryList[AssistantSet.EditComponent(32005)] = 220;
			categoryList[AssistantSet.EditComponent(30957)] = 221;
			// Final assignment, storing the largest value, 222. From the 223 assignments take away
			// the six repeat writes for 30225 and the one repeat for 29307. The result is 216
			// entries, provided each argument gives one string and different arguments give
			// different strings.
			categoryList[AssistantSet.EditComponent(32018)] = 222;
		}

		/// <summary>
		/// Refills cancelInstance with the same argument and value sequence that EditControl uses
		/// for categoryList, so the same overwrites happen here. The shown code does not tie the
		/// two sequences together. Changing a line here leaves categoryList as it was, and the same
		/// key would then return different numbers from the two tables.
		/// </summary>
		private static void DeployFile()
		{
			// As with categoryList, the field points at the new, still empty dictionary before the
			// first entry is added. An exception partway through, such as a null key, leaves
			// cancelInstance holding only the entries added so far.
			cancelInstance = new Dictionary<string, int>();
			// Position 0 of this sequence. For example, the string from EditComponent(29100) maps
			// to 0 here just as it does in categoryList, and the next line maps the string from
			// 29111 to 1.
			cancelInstance[AssistantSet.EditComponent(29100)] = 0;
			cancelInstance[AssistantSet.EditComponent(29111)] = 1;
			cancelInstance[AssistantSet.EditComponent(29124)] = 2;
			cancelInstance[AssistantSet.EditComponent(29141)] = 3;
			cancelInstance[AssistantSet.EditComponent(29162)] = 4;
			cancelInstance[AssistantSet.EditComponent(29175)] = 5;
			cancelInstance[AssistantSet.EditComponent(29190)] = 6;
			cancelInstance[AssistantSet.EditComponent(29991)] = 7;
			cancelInstance[AssistantSet.EditComponent(29230)] = 8;
			cancelInstance[AssistantSet.EditComponent(29249)] = 9;
			cancelInstance[AssistantSet.EditComponent(29270)] = 10;
			cancelInstance[AssistantSet.EditComponent(29287)] = 11;
			cancelInstance[AssistantSet.EditComponent(29296)] = 12;
			// Argument 29307 is used again below, with the value 140. If both calls give the same
			// string, this 13 is overwritten, so no key in cancelInstance keeps 13.
			cancelInstance[AssistantSet.EditComponent(29307)] = 13;
			cancelInstance[AssistantSet.EditComponent(29320)] = 14;
			cancelInstance[AssistantSet.EditComponent(29333)] = 15;
			cancelInstance[AssistantSet.EditComponent(29344)] = 16;
			cancelInstance[AssistantSet.EditComponent(29353)] = 17;
			cancelInstance[AssistantSet.EditComponent(29360)] = 18;
			cancelInstance[AssistantSet.EditComponent(29367)] = 19;
			cancelInstance[AssistantSet.EditComponent(29378)] = 20;
			cancelInstance[AssistantSet.EditComponent(29387)] = 21;
			cancelInstance[AssistantSet.EditComponent(29396)] = 22;
			cancelInstance[AssistantSet.EditComponent(29403)] = 23;
			cancelInstance[AssistantSet.EditComponent(29414)] = 24;
			cancelInstance[AssistantSet.EditComponent(29425)] = 25;
			cancelInstance[AssistantSet.EditComponent(29434)] = 26;
			cancelInstance[AssistantSet.EditComponent(29445)] = 27;
			cancelInstance[AssistantSet.EditComponent(29464)] = 28;
			cancelInstance[AssistantSet.EditComponent(29473)] = 29;
			cancelInstance[AssistantSet.EditComponent(29484)] = 30;
			cancelInstance[AssistantSet.EditComponent(29499)] = 31;
			cancelInstance[AssistantSet.EditComponent(29516)] = 32;
			cancelInstance[AssistantSet.EditComponent(29521)] = 33;
			cancelInstance[AssistantSet.EditComponent(29524)] = 34;
			cancelInstance[AssistantSet.EditComponent(29527)] = 35;
			cancelInstance[AssistantSet.EditComponent(29530)] = 36;
			cancelInstance[AssistantSet.EditComponent(29533)] = 37;
			cancelInstance[AssistantSet.EditComponent(29536)] = 38;
			cancelInstance[AssistantSet.EditComponent(29539)] = 39;
			cancelInstance[AssistantSet.EditComponent(29542)] = 40;
			cancelInstance[AssistantSet.EditComponent(29545)] = 41;
			cancelInstance[AssistantSet.EditComponent(29548)] = 42;
			cancelInstance[AssistantSet.EditComponent(29551)] = 43;
			cancelInstance[AssistantSet.EditComponent(29554)] = 44;
			cancelInstance[AssistantSet.EditComponent(29557)] = 45;
			cancelInstance[AssistantSet.EditComponent(29560)] = 46;
			cancelInstance[AssistantSet.EditComponent(29563)] = 47;
			cancelInstance[AssistantSet.EditComponent(29566)] = 48;
			cancelInstance[AssistantSet.EditComponent(29569)] = 49;
			cancelInstance[AssistantSet.EditComponent(29572)] = 50;
			cancelInstance[AssistantSet.EditComponent(29575)] = 51;
			cancelInstance[AssistantSet.EditComponent(29578)] = 52;
			cancelInstance[AssistantSet.EditComponent(29581)] = 53;
			cancelInstance[AssistantSet.EditComponent(29584)] = 54;
			cancelInstance[AssistantSet.EditComponent(29587)] = 55;
			cancelInstance[AssistantSet.EditComponent(29590)] = 56;
			cancelInstance[AssistantSet.EditComponent(29593)] = 57;
			cancelInstance[AssistantSet.EditComponent(29596)] = 58;
			cancelInstance[AssistantSet.EditComponent(29599)] = 59;
			cancelInstance[AssistantSet.EditComponent(29622)] = 60;
			cancelInstance[AssistantSet.EditComponent(29641)] = 61;
			cancelInstance[AssistantSet.EditComponent(29666)] = 62;
			cancelInstance[AssistantSet.EditComponent(29689)] = 63;
			cancelInstance[AssistantSet.EditComponent(30413)] = 64;
			cancelInstance[AssistantSet.EditComponent(29729)] = 65;
			cancelInstance[AssistantSet.EditComponent(29732)] = 66;
			cancelInstance[AssistantSet.EditComponent(29735)] = 67;
			cancelInstance[AssistantSet.EditComponent(29738)] = 68;
			cancelInstance[AssistantSet.EditComponent(29741)] = 69;
			cancelInstance[AssistantSet.EditComponent(29744)] = 70;
			cancelInstance[AssistantSet.EditComponent(29747)] = 71;
			cancelInstance[AssistantSet.EditComponent(29750)] = 72;
			cancelInstance[AssistantSet.EditComponent(29753)] = 73;
			cancelInstance[AssistantSet.EditComponent(29756)] = 74;
			cancelInstance[AssistantSet.EditComponent(29759)] = 75;
			cancelInstance[AssistantSet.EditComponent(29762)] = 76;
			cancelInstance[AssistantSet.EditComponent(29765)] = 77;
			cancelInstance[AssistantSet.EditComponent(29768)] = 78;
			cancelInstance[AssistantSet.EditComponent(29771)] = 79;
			cancelInstance[AssistantSet.EditComponent(29774)] = 80;
			cancelInstance[AssistantSet.EditComponent(29777)] = 81;
			cancelInstance[AssistantSet.EditComponent(29780)] = 82;
			cancelInstance[AssistantSet.EditComponent(29783)] = 83;
			cancelInstance[AssistantSet.EditComponent(29786)] = 84;
			cancelInstance[AssistantSet.EditComponent(29789)] = 85;
			cancelInstance[AssistantSet.EditComponent(29792)] = 86;
			cancelInstance[AssistantSet.EditComponent(29795)] = 87;
			cancelInstance[AssistantSet.EditComponent(29798)] = 88;
			cancelInstance[AssistantSet.EditComponent(29801)] = 89;
			cancelInstance[AssistantSet.EditComponent(29804)] = 90;
			cancelInstance[AssistantSet.EditComponent(29807)] = 91;
			cancelInstance[AssistantSet.EditComponent(29826)] = 92;
			cancelInstance[AssistantSet.EditComponent(29833)] = 93;
			cancelInstance[AssistantSet.EditComponent(29854)] = 94;
			// First of seven writes for argument 30225, storing 95. With one string per argument
			// it is overwritten by 97, 109, 111, 112 and 117 in turn, and finally by 125.
			cancelInstance[AssistantSet.EditComponent(30225)] = 95;
			cancelInstance[AssistantSet.EditComponent(36199)] = 96;
			// Second write for argument 30225, replacing 95 with 97. It is overwritten again at
			// the line storing 109.
			cancelInstance[AssistantSet.EditComponent(30225)] = 97;
			cancelInstance[AssistantSet.EditComponent(30238)] = 98;
			cancelInstance[AssistantSet.EditComponent(29946)] = 99;
			cancelInstance[AssistantSet.EditComponent(30267)] = 100;
			cancelInstance[AssistantSet.EditComponent(30348)] = 101;
			cancelInstance[AssistantSet.EditComponent(30145)] = 102;
			cancelInstance[AssistantSet.EditComponent(30158)] = 103;
			cancelInstance[AssistantSet.EditComponent(30435)] = 104;
			cancelInstance[AssistantSet.EditComponent(30365)] = 105;
			cancelInstance[AssistantSet.EditComponent(31459)] = 106;
			cancelInstance[AssistantSet.EditComponent(30066)] = 107;
			cancelInstance[AssistantSet.EditComponent(30667)] = 108;
			// Third write for argument 30225, storing 109. Like the writes before it, it is gone
			// once the method has finished, because later lines reuse the key.
			cancelInstance[AssistantSet.EditComponent(30225)] = 109;
			cancelInstance[AssistantSet.EditComponent(31572)] = 110;
			// Fourth write for argument 30225, storing 111. The next line immediately stores 112
			// under the same key.
			cancelInstance[AssistantSet.EditComponent(30225)] = 111;
			// Fifth write for argument 30225, replacing 111 with 112.
			cancelInstance[AssistantSet.EditComponent(30225)] = 112;
			cancelInstance[AssistantSet.EditComponent(29710)] = 113;
			cancelInstance[AssistantSet.EditComponent(29209)] = 114;
			cancelInstance[AssistantSet.EditComponent(30014)] = 115;
			cancelInstance[AssistantSet.EditComponent(30292)] = 116;
			// Sixth write for argument 30225, storing 117, which the line with value 125 replaces.
			cancelInstance[AssistantSet.EditComponent(30225)] = 117;
			cancelInstance[AssistantSet.EditComponent(30132)] = 118;
			cancelInstance[AssistantSet.EditComponent(30600)] = 119;
			cancelInstance[AssistantSet.EditComponent(30456)] = 120;
			cancelInstance[AssistantSet.EditComponent(30820)] = 121;
			cancelInstance[AssistantSet.EditComponent(31924)] = 122;
			cancelInstance[AssistantSet.EditComponent(30093)] = 123;
			cancelInstance[AssistantSet.EditComponent(30745)] = 124;
			// Last write for argument 30225 in cancelInstance, so 125 is the value that key
			// returns. The values 95, 97, 109, 111, 112 and 117 end up held by no key.
			cancelInstance[AssistantSet.EditComponent(30225)] = 125;
			cancelInstance[AssistantSet.EditComponent(32037)] = 126;
			cancelInstance[AssistantSet.EditComponent(31553)] = 127;
			cancelInstance[AssistantSet.EditComponent(29875)] = 128;
			cancelInstance[AssistantSet.EditComponent(29896)] = 129;
			cancelInstance[AssistantSet.EditComponent(29905)] = 130;
			cancelInstance[AssistantSet.EditComponent(29974)] = 131;
			cancelInstance[AssistantSet.EditComponent(29939)] = 132;
			cancelInstance[AssistantSet.EditComponent(30925)] = 133;
			cancelInstance[AssistantSet.EditComponent(29959)] = 134;
			cancelInstance[AssistantSet.EditComponent(30510)] = 135;
			cancelInstance[AssistantSet.EditComponent(31101)] = 136;
			cancelInstance[AssistantSet.EditComponent(30618)] = 137;
			cancelInstance[AssistantSet.EditComponent(30039)] = 138;
			cancelInstance[AssistantSet.EditComponent(30794)] = 139;
			// Second write for argument 29307, replacing 13 with 140 when both calls give the same
			// string. This matches what happens in categoryList at the same position.
			cancelInstance[AssistantSet.EditComponent(29307)] = 140;
			cancelInstance[AssistantSet.EditComponent(31018)] = 141;
			cancelInstance[AssistantSet.EditComponent(30467)] = 142;
			cancelInstance[AssistantSet.EditComponent(30944)] = 143;
			cancelInstance[AssistantSet.EditComponent(30861)] = 144;
			cancelInstance[AssistantSet.EditComponent(30995)] = 145;
			cancelInstance[AssistantSet.EditComponent(31074)] = 146;
			cancelInstance[AssistantSet.EditComponent(30424)] = 147;
			cancelInstance[AssistantSet.EditComponent(30815)] = 148;
			cancelInstance[AssistantSet.EditComponent(30206)] = 149;
			cancelInstance[AssistantSet.EditComponent(30177)] = 150;
			cancelInstance[AssistantSet.EditComponent(30536)] = 151;
			cancelInstance[AssistantSet.EditComponent(30771)] = 152;
			cancelInstance[AssistantSet.EditComponent(30672)] = 153;
			cancelInstance[AssistantSet.EditComponent(30319)] = 154;
			cancelInstance[AssistantSet.EditComponent(30891)] = 155;
			cancelInstance[AssistantSet.EditComponent(30846)] = 156;
			cancelInstance[AssistantSet.EditComponent(30968)] = 157;
			cancelInstance[AssistantSet.EditComponent(30388)] = 158;
			cancelInstance[AssistantSet.EditComponent(31175)] = 159;
			cancelInstance[AssistantSet.EditComponent(31120)] = 160;
			cancelInstance[AssistantSet.EditComponent(31133)] = 161;
			cancelInstance[AssistantSet.EditComponent(31199)] = 162;
			cancelInstance[AssistantSet.EditComponent(31156)] = 163;
			cancelInstance[AssistantSet.EditComponent(31188)] = 164;
			cancelInstance[AssistantSet.EditComponent(30613)] = 165;
			cancelInstance[AssistantSet.EditComponent(31212)] = 166;
			cancelInstance[AssistantSet.EditComponent(31284)] = 167;
			cancelInstance[AssistantSet.EditComponent(31229)] = 168;
			cancelInstance[AssistantSet.EditComponent(31242)] = 169;
			cancelInstance[AssistantSet.EditComponent(31265)] = 170;
			cancelInstance[AssistantSet.EditComponent(31352)] = 171;
			cancelInstance[AssistantSet.EditComponent(31297)] = 172;
			cancelInstance[AssistantSet.EditComponent(31310)] = 173;
			cancelInstance[AssistantSet.EditComponent(31333)] = 174;
			cancelInstance[AssistantSet.EditComponent(30839)] = 175;
			cancelInstance[AssistantSet.EditComponent(31365)] = 176;
			cancelInstance[AssistantSet.EditComponent(31433)] = 177;
			cancelInstance[AssistantSet.EditComponent(31378)] = 178;
			cancelInstance[AssistantSet.EditComponent(31391)] = 179;
			cancelInstance[AssistantSet.EditComponent(31446)] = 180;
			cancelInstance[AssistantSet.EditComponent(31414)] = 181;
			cancelInstance[AssistantSet.EditComponent(31057)] = 182;
			cancelInstance[AssistantSet.EditComponent(30654)] = 183;
			cancelInstance[AssistantSet.EditComponent(31527)] = 184;
			cancelInstance[AssistantSet.EditComponent(31472)] = 185;
			cancelInstance[AssistantSet.EditComponent(31485)] = 186;
			cancelInstance[AssistantSet.EditComponent(31508)] = 187;
			cancelInstance[AssistantSet.EditComponent(31540)] = 188;
			cancelInstance[AssistantSet.EditComponent(30880)] = 189;
			cancelInstance[AssistantSet.EditComponent(30750)] = 190;
			cancelInstance[AssistantSet.EditComponent(31640)] = 191;
			cancelInstance[AssistantSet.EditComponent(31585)] = 192;
			cancelInstance[AssistantSet.EditComponent(31598)] = 193;
			cancelInstance[AssistantSet.EditComponent(31664)] = 194;
			cancelInstance[AssistantSet.EditComponent(31621)] = 195;
			cancelInstance[AssistantSet.EditComponent(31653)] = 196;
			cancelInstance[AssistantSet.EditComponent(30697)] = 197;
			cancelInstance[AssistantSet.EditComponent(31677)] = 198;
			cancelInstance[AssistantSet.EditComponent(31749)] = 199;
			cancelInstance[AssistantSet.EditComponent(31694)] = 200;
			cancelInstance[AssistantSet.EditComponent(31707)] = 201;
			cancelInstance[AssistantSet.EditComponent(31730)] = 202;
			cancelInstance[AssistantSet.EditComponent(31817)] = 203;
			cancelInstance[AssistantSet.EditComponent(31762)] = 204;
			cancelInstance[AssistantSet.EditComponent(31775)] = 205;
			cancelInstance[AssistantSet.EditComponent(31798)] = 206;
			cancelInstance[AssistantSet.EditComponent(31050)] = 207;
			cancelInstance[AssistantSet.EditComponent(31830)] = 208;
			cancelInstance[AssistantSet.EditComponent(31898)] = 209;
			cancelInstance[AssistantSet.EditComponent(31843)] = 210;
			cancelInstance[AssistantSet.EditComponent(31856)] = 211;
			cancelInstance[AssistantSet.EditComponent(31911)] = 212;
			cancelInstance[AssistantSet.EditComponent(31879)] = 213;
			cancelInstance[AssistantSet.EditComponent(30912)] = 214;
			cancelInstance[AssistantSet.EditComponent(30732)] = 215;
			cancelInstance[AssistantSet.EditComponent(31992)] = 216;
			cancelInstance[AssistantSet.EditComponent(31937)] = 217;
			cancelInstance[AssistantSet.EditComponent(31950)] = 218;
			cancelInstance[AssistantSet.EditComponent(31973)] = 219;
			cancelInstance[AssistantSet.EditComponent(32005)] = 220;
			cancelInstance[AssistantSet.EditComponent(30957)] = 221;
			// Final assignment, storing 222. Under the same assumption about the strings,
			// cancelInstance ends with the same 216 entries as categoryList.
			cancelInstance[AssistantSet.EditComponent(32018)] = 222;
		}
	}
}
