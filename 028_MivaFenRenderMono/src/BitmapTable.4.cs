/*
 * Builds two static lookup tables that turn strings into small integer indexes. CloseDevice fills
 * propStoreID and ProcessPane fills containerInstance. Each method creates a new
 * Dictionary<string,int>, then stores the strings returned by StubType.CleanVector for a fixed
 * list of integer arguments, paired with the values 0 through 222 in order. Neither method reads
 * the previous table or returns anything, so other code sees the result only through the static
 * field. The two argument lists match almost line for line but differ at index 140, so the same
 * string can map to different indexes in the two tables.
 */
namespace MivaFen.Render.Mono
{
	using System.Collections.Generic;
	internal partial class BitmapTable : TreeNodeInvoker
	{
		
		/// <summary>
		/// Rebuilds propStoreID from scratch each time it is called. It returns nothing and takes
		/// no input, so running it twice gives the same table, provided StubType.CleanVector
		/// returns the same string for the same argument. Any dictionary the field held before is
		/// replaced, not cleared, so code that kept a reference to the old instance keeps seeing
		/// the old contents.
		/// </summary>
		private static void CloseDevice()
		{
			// The field is assigned before any entry is added. Code that reads propStoreID while
			// the inserts below are still running sees a partly filled table. If any CleanVector
			// call returned null, the indexer would throw ArgumentNullException, and the field
			// would keep the entries added up to that point. The default string comparer applies,
			// so keys match ordinally and are case-sensitive.
			propStoreID = new Dictionary<string, int>();
			// Entries use the indexer, not Add, so a repeated key overwrites the earlier value
			// instead of throwing. Each value is one more than the last, so a key's value is its
			// position in this sequence, provided no later line reuses the key.
			propStoreID[StubType.CleanVector(29100)] = 0;
			propStoreID[StubType.CleanVector(29111)] = 1;
			propStoreID[StubType.CleanVector(29124)] = 2;
			propStoreID[StubType.CleanVector(29141)] = 3;
			propStoreID[StubType.CleanVector(29162)] = 4;
			propStoreID[StubType.CleanVector(29175)] = 5;
			propStoreID[StubType.CleanVector(29190)] = 6;
			propStoreID[StubType.CleanVector(29991)] = 7;
			propStoreID[StubType.CleanVector(29230)] = 8;
			propStoreID[StubType.CleanVector(29249)] = 9;
			propStoreID[StubType.CleanVector(29270)] = 10;
			propStoreID[StubType.CleanVector(29287)] = 11;
			propStoreID[StubType.CleanVector(29296)] = 12;
			propStoreID[StubType.CleanVector(29307)] = 13;
			propStoreID[StubType.CleanVector(29320)] = 14;
			propStoreID[StubType.CleanVector(29333)] = 15;
			propStoreID[StubType.CleanVector(29344)] = 16;
			propStoreID[StubType.CleanVector(29353)] = 17;
			propStoreID[StubType.CleanVector(29360)] = 18;
			propStoreID[StubType.CleanVector(29367)] = 19;
			propStoreID[StubType.CleanVector(29378)] = 20;
			propStoreID[StubType.CleanVector(29387)] = 21;
			propStoreID[StubType.CleanVector(29396)] = 22;
			propStoreID[StubType.CleanVector(29403)] = 23;
			propStoreID[StubType.CleanVector(29414)] = 24;
			propStoreID[StubType.CleanVector(29425)] = 25;
			propStoreID[StubType.CleanVector(29434)] = 26;
			propStoreID[StubType.CleanVector(29445)] = 27;
			propStoreID[StubType.CleanVector(29464)] = 28;
			propStoreID[StubType.CleanVector(29473)] = 29;
			propStoreID[StubType.CleanVector(29484)] = 30;
			propStoreID[StubType.CleanVector(29499)] = 31;
			propStoreID[StubType.CleanVector(29516)] = 32;
			// The value comes from where the line sits in the sequence, not from the argument
			// passed to CleanVector. Moving, inserting or deleting a line shifts the index of
			// every entry after it. Any code that stores or compares these indexes would then get
			// different numbers.
			propStoreID[StubType.CleanVector(29521)] = 33;
			propStoreID[StubType.CleanVector(29524)] = 34;
			propStoreID[StubType.CleanVector(29527)] = 35;
			propStoreID[StubType.CleanVector(29530)] = 36;
			propStoreID[StubType.CleanVector(29533)] = 37;
			propStoreID[StubType.CleanVector(29536)] = 38;
			propStoreID[StubType.CleanVector(29539)] = 39;
			propStoreID[StubType.CleanVector(29542)] = 40;
			propStoreID[StubType.CleanVector(29545)] = 41;
			propStoreID[StubType.CleanVector(29548)] = 42;
			propStoreID[StubType.CleanVector(29551)] = 43;
			propStoreID[StubType.CleanVector(29554)] = 44;
			propStoreID[StubType.CleanVector(29557)] = 45;
			propStoreID[StubType.CleanVector(29560)] = 46;
			propStoreID[StubType.CleanVector(29563)] = 47;
			propStoreID[StubType.CleanVector(29566)] = 48;
			propStoreID[StubType.CleanVector(29569)] = 49;
			propStoreID[StubType.CleanVector(29572)] = 50;
			propStoreID[StubType.CleanVector(29575)] = 51;
			propStoreID[StubType.CleanVector(29578)] = 52;
			propStoreID[StubType.CleanVector(29581)] = 53;
			propStoreID[StubType.CleanVector(29584)] = 54;
			propStoreID[StubType.CleanVector(29587)] = 55;
			propStoreID[StubType.CleanVector(29590)] = 56;
			propStoreID[StubType.CleanVector(29593)] = 57;
			propStoreID[StubType.CleanVector(29596)] = 58;
			propStoreID[StubType.CleanVector(29599)] = 59;
			propStoreID[StubType.CleanVector(29622)] = 60;
			propStoreID[StubType.CleanVector(29641)] = 61;
			propStoreID[StubType.CleanVector(29666)] = 62;
			propStoreID[StubType.CleanVector(29689)] = 63;
			// The argument here is out of step with its neighbours, but the index is still 64.
			// Only the order of the lines fixes the value, and argument size plays no part.
			propStoreID[StubType.CleanVector(30413)] = 64;
			propStoreID[StubType.CleanVector(29729)] = 65;
			propStoreID[StubType.CleanVector(29732)] = 66;
			propStoreID[StubType.CleanVector(29735)] = 67;
			propStoreID[StubType.CleanVector(29738)] = 68;
			propStoreID[StubType.CleanVector(29741)] = 69;
			propStoreID[StubType.CleanVector(29744)] = 70;
			propStoreID[StubType.CleanVector(29747)] = 71;
			propStoreID[StubType.CleanVector(29750)] = 72;
			propStoreID[StubType.CleanVector(29753)] = 73;
			propStoreID[StubType.CleanVector(29756)] = 74;
			propStoreID[StubType.CleanVector(29759)] = 75;
			propStoreID[StubType.CleanVector(29762)] = 76;
			propStoreID[StubType.CleanVector(29765)] = 77;
			propStoreID[StubType.CleanVector(29768)] = 78;
			propStoreID[StubType.CleanVector(29771)] = 79;
			propStoreID[StubType.CleanVector(29774)] = 80;
			propStoreID[StubType.CleanVector(29777)] = 81;
			propStoreID[StubType.CleanVector(29780)] = 82;
			propStoreID[StubType.CleanVector(29783)] = 83;
			propStoreID[StubType.CleanVector(29786)] = 84;
			propStoreID[StubType.CleanVector(29789)] = 85;
			propStoreID[StubType.CleanVector(29792)] = 86;
			propStoreID[StubType.CleanVector(29795)] = 87;
			propStoreID[StubType.CleanVector(29798)] = 88;
			propStoreID[StubType.CleanVector(29801)] = 89;
			propStoreID[StubType.CleanVector(29804)] = 90;
			propStoreID[StubType.CleanVector(29807)] = 91;
			propStoreID[StubType.CleanVector(29826)] = 92;
			propStoreID[StubType.CleanVector(29833)] = 93;
			propStoreID[StubType.CleanVector(29854)] = 94;
			// This argument is the first of several uses of 30225 in this method. It is passed for
			// indexes 95, 97, 109, 111, 112, 117 and 125. If CleanVector is deterministic, all
			// seven writes land on one key, and only the last value survives.
			propStoreID[StubType.CleanVector(30225)] = 95;
			propStoreID[StubType.CleanVector(36199)] = 96;
			// Second write for argument 30225. For a deterministic CleanVector this replaces the
			// 95 stored two lines above with 97, and the dictionary does not grow.
			propStoreID[StubType.CleanVector(30225)] = 97;
			propStoreID[StubType.CleanVector(30238)] = 98;
			propStoreID[StubType.CleanVector(29946)] = 99;
			propStoreID[StubType.CleanVector(30267)] = 100;
			propStoreID[StubType.CleanVector(30348)] = 101;
			propStoreID[StubType.CleanVector(30145)] = 102;
			propStoreID[StubType.CleanVector(30158)] = 103;
			propStoreID[StubType.CleanVector(30435)] = 104;
			propStoreID[StubType.CleanVector(30365)] = 105;
			propStoreID[StubType.CleanVector(31459)] = 106;
			propStoreID[StubType.CleanVector(30066)] = 107;
			propStoreID[StubType.CleanVector(30667)] = 108;
			// Another write to the 30225 key. The value 109 lasts only until the next reuse of
			// that argument.
			propStoreID[StubType.CleanVector(30225)] = 109;
			propStoreID[StubType.CleanVector(31572)] = 110;
			propStoreID[StubType.CleanVector(30225)] = 111;
			propStoreID[StubType.CleanVector(30225)] = 112;
			propStoreID[StubType.CleanVector(29710)] = 113;
			propStoreID[StubType.CleanVector(29209)] = 114;
			propStoreID[StubType.CleanVector(30014)] = 115;
			propStoreID[StubType.CleanVector(30292)] = 116;
			// Sixth write to the 30225 key. The count stays where it was, and the value 117 is
			// replaced again further down.
			propStoreID[StubType.CleanVector(30225)] = 117;
			propStoreID[StubType.CleanVector(30132)] = 118;
			propStoreID[StubType.CleanVector(30600)] = 119;
			propStoreID[StubType.CleanVector(30456)] = 120;
			propStoreID[StubType.CleanVector(30820)] = 121;
			propStoreID[StubType.CleanVector(31924)] = 122;
			propStoreID[StubType.CleanVector(30093)] = 123;
			propStoreID[StubType.CleanVector(30745)] = 124;
			// Last write for argument 30225, so a lookup of that string in propStoreID returns
			// 125. Worked out: seven writes to one key give six overwrites, so the table holds at
			// most 223 − 6 = 217 entries. The values 95, 97, 109, 111, 112 and 117 then cannot be
			// reached through this key.
			propStoreID[StubType.CleanVector(30225)] = 125;
			propStoreID[StubType.CleanVector(32037)] = 126;
			propStoreID[StubType.CleanVector(31553)] = 127;
			propStoreID[StubType.CleanVector(29875)] = 128;
			propStoreID[StubType.CleanVector(29896)] = 129;
			propStoreID[StubType.CleanVector(29905)] = 130;
			propStoreID[StubType.CleanVector(29974)] = 131;
			propStoreID[StubType.CleanVector(29939)] = 132;
			propStoreID[StubType.CleanVector(30925)] = 133;
			propStoreID[StubType.CleanVector(29959)] = 134;
			propStoreID[StubType.CleanVector(30510)] = 135;
			propStoreID[StubType.CleanVector(31101)] = 136;
			propStoreID[StubType.CleanVector(30618)] = 137;
			propStoreID[StubType.CleanVector(30039)] = 138;
			propStoreID[StubType.CleanVector(30794)] = 139;
			// In propStoreID, index 140 comes from argument 31039. ProcessPane uses 29307 at the
			// same position. So the string CleanVector(31039) has an entry here but none in
			// containerInstance, unless another argument produces the same string.
			propStoreID[StubType.CleanVector(31039)] = 140;
			propStoreID[StubType.CleanVector(31018)] = 141;
			propStoreID[StubType.CleanVector(30467)] = 142;
			propStoreID[StubType.CleanVector(30944)] = 143;
			propStoreID[StubType.CleanVector(30861)] = 144;
			propStoreID[StubType.CleanVector(30995)] = 145;
			propStoreID[StubType.CleanVector(31074)] = 146;
			propStoreID[StubType.CleanVector(30424)] = 147;
			propStoreID[StubType.CleanVector(30815)] = 148;
			propStoreID[StubType.CleanVector(30206)] = 149;
			propStoreID[StubType.CleanVector(30177)] = 150;
			propStoreID[StubType.CleanVector(30536)] = 151;
			propStoreID[StubType.CleanVector(30771)] = 152;
			propStoreID[StubType.CleanVector(30672)] = 153;
			propStoreID[StubType.CleanVector(30319)] = 154;
			propStoreID[StubType.CleanVector(30891)] = 155;
			propStoreID[StubType.CleanVector(30846)] = 156;
			propStoreID[StubType.CleanVector(30968)] = 157;
			propStoreID[StubType.CleanVector(30388)] = 158;
			propStoreID[StubType.CleanVector(31175)] = 159;
			propStoreID[StubType.CleanVector(31120)] = 160;
			propStoreID[StubType.CleanVector(31133)] = 161;
			propStoreID[StubType.CleanVector(31199)] = 162;
			propStoreID[StubType.CleanVector(31156)] = 163;
			propStoreID[StubType.CleanVector(31188)] = 164;
			propStoreID[StubType.CleanVector(30613)] = 165;
			propStoreID[StubType.CleanVector(31212)] = 166;
			propStoreID[StubType.CleanVector(31284)] = 167;
			propStoreID[StubType.CleanVector(31229)] = 168;
			propStoreID[StubType.CleanVector(31242)] = 169;
			propStoreID[StubType.CleanVector(31265)] = 170;
			propStoreID[StubType.CleanVector(31352)] = 171;
			propStoreID[StubType.CleanVector(31297)] = 172;
			propStoreID[StubType.CleanVector(31310)] = 173;
			propStoreID[StubType.CleanVector(31333)] = 174;
			propStoreID[StubType.CleanVector(30839)] = 175;
			propStoreID[StubType.CleanVector(31365)] = 176;
			propStoreID[StubType.CleanVector(31433)] = 177;
			propStoreID[StubType.CleanVector(31378)] = 178;
			// The indexes keep rising by one to the end of the method. The highest value, 222,
			// belongs to the last line, so the value range is 0 to 222, and some values inside it
			// go missing through the overwrites above.
			propStoreID[StubType.CleanVector(31391)] = 179;
			propStoreID[StubType.CleanVector(31446)] = 180;
			propStoreID[StubType.CleanVector(31414)] = 181;
			propStoreID[StubType.CleanVector(31057)] = 182;
			propStoreID[StubType.CleanVector(30654)] = 183;
			propStoreID[StubType.CleanVector(31527)] = 184;
			propStoreID[StubType.CleanVector(31472)] = 185;
			propStoreID[StubType.CleanVector(31485)] = 186;
			propStoreID[StubType.CleanVector(31508)] = 187;
			propStoreID[StubType.CleanVector(31540)] = 188;
			propStoreID[StubType.CleanVector(30880)] = 189;
			propStoreID[StubType.CleanVector(30750)] = 190;
			propStoreID[StubType.CleanVector(31640)] = 191;
			propStoreID[StubType.CleanVector(31585)] = 192;
			propStoreID[StubType.CleanVector(31598)] = 193;
			propStoreID[StubType.CleanVector(31664)] = 194;
			propStoreID[StubType.CleanVector(31621)] = 195;
			propStoreID[StubType.CleanVector(31653)] = 196;
			propStoreID[StubType.CleanVector(30697)] = 197;
			propStoreID[StubType.CleanVector(31677)] = 198;
			propStoreID[StubType.CleanVector(31749)] = 199;
			propStoreID[StubType.CleanVector(31694)] = 200;
			propStoreID[StubType.CleanVector(31707)] = 201;
			propStoreID[StubType.CleanVector(31730)] = 202;
			propStoreID[StubType.CleanVector(31817)] = 203;
			propStoreID[StubType.CleanVector(31762)] = 204;
			propStoreID[StubType.CleanVector(31775)] = 205;
			propStoreID[StubType.CleanVector(31798)] = 206;
			propStoreID[StubType.CleanVector(31050)] = 207;
			propStoreID[StubType.CleanVector(31830)] = 208;
			propStoreID[StubType.CleanVector(31898)] = 209;
			propStoreID[StubType.CleanVector(31843)] = 210;
			propStoreID[StubType.CleanVector(31856)] = 211;
			propStoreID[StubType.CleanVector(31911)] = 212;
			propStoreID[StubType.CleanVector(31879)] = 213;
			propStoreID[StubType.CleanVector(30912)] = 214;
			propStoreID[StubType.CleanVector(30732)] = 215;
			propStoreID[StubType.CleanVector(31992)] = 216;
			propStoreID[StubType.CleanVector(31937)] = 217;
			propStoreID[StubType.CleanVector(31950)] = 218;
			propStoreID[StubType.CleanVector(31973)] = 219;
			propStoreID[StubType.CleanVector(32005)] = 220;
			propStoreID[StubType.CleanVector(30957)] = 221;
			// Final entry, index 222. Callers that use the dictionary indexer get
			// KeyNotFoundException for a string none of these calls produced. TryGetValue returns
			// false instead.
			propStoreID[StubType.CleanVector(32018)] = 222;
		}
		
		/// <summary>
		/// Rebuilds containerInstance the same way CloseDevice rebuilds propStoreID: a fresh
		/// dictionary, then ordered inserts with values 0 to 222. The argument at index 140
		/// differs, which changes both the set of keys and the value stored for one of them.
		/// Repeated calls replace the field's dictionary each time, so earlier references keep
		/// their old instance.
		/// </summary>
		private static void ProcessPane()
		{
			// As with propStoreID, the new empty dictionary is visible through the field before
			// any key is added. An exception from a CleanVector call or a null key leaves
			// containerInstance holding only the entries added so far.
			containerInstance = new Dictionary<string, int>();
			// Same first key and value as in propStoreID. Up to index 139 both tables get the same
			// argument at each position, so for those keys the two tables give the same index.
			containerInstance[StubType.CleanVector(29100)] = 0;
			containerInstance[StubType.CleanVector(29111)] = 1;
			containerInstance[StubType.CleanVector(29124)] = 2;
			containerInstance[StubType.CleanVector(29141)] = 3;
			containerInstance[StubType.CleanVector(29162)] = 4;
			containerInstance[StubType.CleanVector(29175)] = 5;
			containerInstance[StubType.CleanVector(29190)] = 6;
			containerInstance[StubType.CleanVector(29991)] = 7;
			containerInstance[StubType.CleanVector(29230)] = 8;
			containerInstance[StubType.CleanVector(29249)] = 9;
			containerInstance[StubType.CleanVector(29270)] = 10;
			containerInstance[StubType.CleanVector(29287)] = 11;
			containerInstance[StubType.CleanVector(29296)] = 12;
			// Argument 29307 gets index 13 here, but it is used again at index 140 below. For a
			// deterministic CleanVector, 13 is overwritten, and a lookup of this string in
			// containerInstance returns 140. The same lookup in propStoreID returns 13.
			containerInstance[StubType.CleanVector(29307)] = 13;
			containerInstance[StubType.CleanVector(29320)] = 14;
			containerInstance[StubType.CleanVector(29333)] = 15;
			containerInstance[StubType.CleanVector(29344)] = 16;
			containerInstance[StubType.CleanVector(29353)] = 17;
			containerInstance[StubType.CleanVector(29360)] = 18;
			containerInstance[StubType.CleanVector(29367)] = 19;
			containerInstance[StubType.CleanVector(29378)] = 20;
			containerInstance[StubType.CleanVector(29387)] = 21;
			containerInstance[StubType.CleanVector(29396)] = 22;
			containerInstance[StubType.CleanVector(29403)] = 23;
			containerInstance[StubType.CleanVector(29414)] = 24;
			containerInstance[StubType.CleanVector(29425)] = 25;
			containerInstance[StubType.CleanVector(29434)] = 26;
			containerInstance[StubType.CleanVector(29445)] = 27;
			containerInstance[StubType.CleanVector(29464)] = 28;
			containerInstance[StubType.CleanVector(29473)] = 29;
			containerInstance[StubType.CleanVector(29484)] = 30;
			containerInstance[StubType.CleanVector(29499)] = 31;
			containerInstance[StubType.CleanVector(29516)] = 32;
			containerInstance[StubType.CleanVector(29521)] = 33;
			containerInstance[StubType.CleanVector(29524)] = 34;
			containerInstance[StubType.CleanVector(29527)] = 35;
			containerInstance[StubType.CleanVector(29530)] = 36;
			containerInstance[StubType.CleanVector(29533)] = 37;
			containerInstance[StubType.CleanVector(29536)] = 38;
			containerInstance[StubType.CleanVector(29539)] = 39;
			containerInstance[StubType.CleanVector(29542)] = 40;
			containerInstance[StubType.CleanVector(29545)] = 41;
			containerInstance[StubType.CleanVector(29548)] = 42;
			containerInstance[StubType.CleanVector(29551)] = 43;
			containerInstance[StubType.CleanVector(29554)] = 44;
			containerInstance[StubType.CleanVector(29557)] = 45;
			containerInstance[StubType.CleanVector(29560)] = 46;
			containerInstance[StubType.CleanVector(29563)] = 47;
			containerInstance[StubType.CleanVector(29566)] = 48;
			containerInstance[StubType.CleanVector(29569)] = 49;
			containerInstance[StubType.CleanVector(29572)] = 50;
			containerInstance[StubType.CleanVector(29575)] = 51;
			containerInstance[StubType.CleanVector(29578)] = 52;
			containerInstance[StubType.CleanVector(29581)] = 53;
			containerInstance[StubType.CleanVector(29584)] = 54;
			containerInstance[StubType.CleanVector(29587)] = 55;
			containerInstance[StubType.CleanVector(29590)] = 56;
			containerInstance[StubType.CleanVector(29593)] = 57;
			containerInstance[StubType.CleanVector(29596)] = 58;
			containerInstance[StubType.CleanVector(29599)] = 59;
			containerInstance[StubType.CleanVector(29622)] = 60;
			// Because values follow line order, keeping the two methods in the same order is what
			// keeps an index meaningful in both tables. Reordering lines in only one method makes
			// the same string map to different numbers.
			containerInstance[StubType.CleanVector(29641)] = 61;
			containerInstance[StubType.CleanVector(29666)] = 62;
			containerInstance[StubType.CleanVector(29689)] = 63;
			containerInstance[StubType.CleanVector(30413)] = 64;
			containerInstance[StubType.CleanVector(29729)] = 65;
			containerInstance[StubType.CleanVector(29732)] = 66;
			containerInstance[StubType.CleanVector(29735)] = 67;
			containerInstance[StubType.CleanVector(29738)] = 68;
			containerInstance[StubType.CleanVector(29741)] = 69;
			containerInstance[StubType.CleanVector(29744)] = 70;
			containerInstance[StubType.CleanVector(29747)] = 71;
			containerInstance[StubType.CleanVector(29750)] = 72;
			containerInstance[StubType.CleanVector(29753)] = 73;
			containerInstance[StubType.CleanVector(29756)] = 74;
			containerInstance[StubType.CleanVector(29759)] = 75;
			containerInstance[StubType.CleanVector(29762)] = 76;
			containerInstance[StubType.CleanVector(29765)] = 77;
			containerInstance[StubType.CleanVector(29768)] = 78;
			containerInstance[StubType.CleanVector(29771)] = 79;
			containerInstance[StubType.CleanVector(29774)] = 80;
			containerInstance[StubType.CleanVector(29777)] = 81;
			containerInstance[StubType.CleanVector(29780)] = 82;
			containerInstance[StubType.CleanVector(29783)] = 83;
			containerInstance[StubType.CleanVector(29786)] = 84;
			containerInstance[StubType.CleanVector(29789)] = 85;
			containerInstance[StubType.CleanVector(29792)] = 86;
			containerInstance[StubType.CleanVector(29795)] = 87;
			containerInstance[StubType.CleanVector(29798)] = 88;
			containerInstance[StubType.CleanVector(29801)] = 89;
			containerInstance[StubType.CleanVector(29804)] = 90;
			containerInstance[StubType.CleanVector(29807)] = 91;
			containerInstance[StubType.CleanVector(29826)] = 92;
			containerInstance[StubType.CleanVector(29833)] = 93;
			containerInstance[StubType.CleanVector(29854)] = 94;
			// First of seven uses of argument 30225, at the same positions as in propStoreID: 95,
			// 97, 109, 111, 112, 117 and 125. The last write, 125, is what a lookup returns.
			containerInstance[StubType.CleanVector(30225)] = 95;
			containerInstance[StubType.CleanVector(36199)] = 96;
			containerInstance[StubType.CleanVector(30225)] = 97;
			containerInstance[StubType.CleanVector(30238)] = 98;
			containerInstance[StubType.CleanVector(29946)] = 99;
			containerInstance[StubType.CleanVector(30267)] = 100;
			containerInstance[StubType.CleanVector(30348)] = 101;
			containerInstance[StubType.CleanVector(30145)] = 102;
			containerInstance[StubType.CleanVector(30158)] = 103;
			containerInstance[StubType.CleanVector(30435)] = 104;
			containerInstance[StubType.CleanVector(30365)] = 105;
			containerInstance[StubType.CleanVector(31459)] = 106;
			containerInstance[StubType.CleanVector(30066)] = 107;
			containerInstance[StubType.CleanVector(30667)] = 108;
			containerInstance[StubType.CleanVector(30225)] = 109;
			containerInstance[StubType.CleanVector(31572)] = 110;
			containerInstance[StubType.CleanVector(30225)] = 111;
			containerInstance[StubType.CleanVector(30225)] = 112;
			containerInstance[StubType.CleanVector(29710)] = 113;
			containerInstance[StubType.CleanVector(29209)] = 114;
			containerInstance[StubType.CleanVector(30014)] = 115;
			containerInstance[StubType.CleanVector(30292)] = 116;
			containerInstance[StubType.CleanVector(30225)] = 117;
			containerInstance[StubType.CleanVector(30132)] = 118;
			containerInstance[StubType.CleanVector(30600)] = 119;
			containerInstance[StubType.CleanVector(30456)] = 120;
			containerInstance[StubType.CleanVector(30820)] = 121;
			containerInstance[StubType.CleanVector(31924)] = 122;
			containerInstance[StubType.CleanVector(30093)] = 123;
			containerInstance[StubType.CleanVector(30745)] = 124;
			// Final write for argument 30225 in this table, leaving its value at 125 as in
			// propStoreID.
			containerInstance[StubType.CleanVector(30225)] = 125;
			containerInstance[StubType.CleanVector(32037)] = 126;
			containerInstance[StubType.CleanVector(31553)] = 127;
			containerInstance[StubType.CleanVector(29875)] = 128;
			containerInstance[StubType.CleanVector(29896)] = 129;
			containerInstance[StubType.CleanVector(29905)] = 130;
			containerInstance[StubType.CleanVector(29974)] = 131;
			containerInstance[StubType.CleanVector(29939)] = 132;
			containerInstance[StubType.CleanVector(30925)] = 133;
			containerInstance[StubType.CleanVector(29959)] = 134;
			containerInstance[StubType.CleanVector(30510)] = 135;
			containerInstance[StubType.CleanVector(31101)] = 136;
			containerInstance[StubType.CleanVector(30618)] = 137;
			containerInstance[StubType.CleanVector(30039)] = 138;
			containerInstance[StubType.CleanVector(30794)] = 139;
			// This position holds 29307, already used at index 13 above, so for a deterministic
			// CleanVector this line moves that key's value from 13 to 140 rather than adding a
			// key. Counting the six 30225 overwrites plus this one gives at most 223 − 7 = 216
			// entries. That is one fewer than propStoreID can hold, and no key here comes from
			// argument 31039.
			containerInstance[StubType.CleanVector(29307)] = 140;
			containerInstance[StubType.CleanVector(31018)] = 141;
			containerInstance[StubType.CleanVector(30467)] = 142;
			containerInstance[StubType.CleanVector(30944)] = 143;
			containerInstance[StubType.CleanVector(30861)] = 144;
			containerInstance[StubType.CleanVector(30995)] = 145;
			containerInstance[StubType.CleanVector(31074)] = 146;
			containerInstance[StubType.CleanVector(30424)] = 147;
			containerInstance[StubType.CleanVector(30815)] = 148;
			containerInstance[StubType.CleanVector(30206)] = 149;
			containerInstance[StubType.CleanVector(30177)] = 150;
			containerInstance[StubType.CleanVector(30536)] = 151;
			containerInstance[StubType.CleanVector(30771)] = 152;
			containerInstance[StubType.CleanVector(30672)] = 153;
			containerInstance[StubType.CleanVector(30319)] = 154;
			containerInstance[StubType.CleanVector(30891)] = 155;
			containerInstance[StubType.CleanVector(30846)] = 156;
			containerInstance[StubType.CleanVector(30968)] = 157;
			containerInstance[StubType.CleanVector(30388)] = 158;
			containerInstance[StubType.CleanVector(31175)] = 159;
			containerInstance[StubType.CleanVector(31120)] = 160;
			containerInstance[StubType.CleanVector(31133)] = 161;
			containerInstance[StubType.CleanVector(31199)] = 162;
			containerInstance[StubType.CleanVector(31156)] = 163;
			containerInstance[StubType.CleanVector(31188)] = 164;
			containerInstance[StubType.CleanVector(30613)] = 165;
			containerInstance[StubType.CleanVector(31212)] = 166;
			containerInstance[StubType.CleanVector(31284)] = 167;
			containerInstance[StubType.CleanVector(31229)] = 168;
			containerInstance[StubType.CleanVector(31242)] = 169;
			containerInstance[StubType.CleanVector(31265)] = 170;
			containerInstance[StubType.CleanVector(31352)] = 171;
			containerInstance[StubType.CleanVector(31297)] = 172;
			containerInstance[StubType.CleanVector(31310)] = 173;
			containerInstance[StubType.CleanVector(31333)] = 174;
			containerInstance[StubType.CleanVector(30839)] = 175;
			containerInstance[StubType.CleanVector(31365)] = 176;
			containerInstance[StubType.CleanVector(31433)] = 177;
			containerInstance[StubType.CleanVector(31378)] = 178;
			containerInstance[StubType.CleanVector(31391)] = 179;
			containerInstance[StubType.CleanVector(31446)] = 180;
			// From index 141 on, the arguments again match those in CloseDevice position by
			// position. So for these keys both tables give the same index, as long as neither
			// method is edited on its own.
			containerInstance[StubType.CleanVector(31414)] = 181;
			containerInstance[StubType.CleanVector(31057)] = 182;
			containerInstance[StubType.CleanVector(30654)] = 183;
			containerInstance[StubType.CleanVector(31527)] = 184;
			containerInstance[StubType.CleanVector(31472)] = 185;
			containerInstance[StubType.CleanVector(31485)] = 186;
			containerInstance[StubType.CleanVector(31508)] = 187;
			containerInstance[StubType.CleanVector(31540)] = 188;
			containerInstance[StubType.CleanVector(30880)] = 189;
			containerInstance[StubType.CleanVector(30750)] = 190;
			containerInstance[StubType.CleanVector(31640)] = 191;
			containerInstance[StubType.CleanVector(31585)] = 192;
			containerInstance[StubType.CleanVector(31598)] = 193;
			containerInstance[StubType.CleanVector(31664)] = 194;
			containerInstance[StubType.CleanVector(31621)] = 195;
			containerInstance[StubType.CleanVector(31653)] = 196;
			containerInstance[StubType.CleanVector(30697)] = 197;
			containerInstance[StubType.CleanVector(31677)] = 198;
			containerInstance[StubType.CleanVector(31749)] = 199;
			containerInstance[StubType.CleanVector(31694)] = 200;
			containerInstance[StubType.CleanVector(31707)] = 201;
			containerInstance[StubType.CleanVector(31730)] = 202;
			containerInstance[StubType.CleanVector(31817)] = 203;
			containerInstance[StubType.CleanVector(31762)] = 204;
			containerInstance[StubType.CleanVector(31775)] = 205;
			containerInstance[StubType.CleanVector(31798)] = 206;
			containerInstance[StubType.CleanVector(31050)] = 207;
			containerInstance[StubType.CleanVector(31830)] = 208;
			containerInstance[StubType.CleanVector(31898)] = 209;
			containerInstance[StubType.CleanVector(31843)] = 210;
			containerInstance[StubType.CleanVector(31856)] = 211;
			containerInstance[StubType.CleanVector(31911)] = 212;
			containerInstance[StubType.CleanVector(31879)] = 213;
			containerInstance[StubType.CleanVector(30912)] = 214;
			containerInstance[StubType.CleanVector(30732)] = 215;
			containerInstance[StubType.CleanVector(31992)] = 216;
			containerInstance[StubType.CleanVector(31937)] = 217;
			containerInstance[StubType.CleanVector(31950)] = 218;
			containerInstance[StubType.CleanVector(31973)] = 219;
			containerInstance[StubType.CleanVector(32005)] = 220;
			containerInstance[StubType.CleanVector(30957)] = 221;
			// Last entry, index 222, the same key and value as the final line of CloseDevice. A
			// string that none of these calls produced has no entry, so indexer lookups throw and
			// TryGetValue returns false.
			containerInstance[StubType.CleanVector(32018)] = 222;
		}
	}
	
}
