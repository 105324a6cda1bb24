/*
 * Builds a static lookup table that turns strings into small integer codes. Each key is a string
 * returned by DeviceHelper.DisconnectOutline for an integer argument, and each value is the
 * literal stored next to it through the dictionary indexer. Most codes are given two keys, one
 * from each of two interleaved argument series, while a few codes get only one. The table sits in
 * one static field that stays null until ChangeResource runs, so that method must be called before
 * any lookup. Each later call swaps in a newly built dictionary.
 */
using System.Collections.Generic;

namespace SeldaZo
{
	/// <summary>
	/// Only a static table and its builder are declared here. Neither touches instance state, so
	/// every instance of the class sees the same mapping once it is built.
	/// </summary>
	internal class QueueSite : ActivatorCollection
	{
		/// <summary>
		/// String-to-code table. It has no initializer, so it is null until ChangeResource assigns
		/// it, and a lookup before then throws NullReferenceException. Reading an absent key
		/// through the indexer throws KeyNotFoundException, while TryGetValue reports the miss
		/// without throwing. The dictionary is created with the default string comparer, so keys
		/// match ordinally and case-sensitively.
		/// </summary>
		static Dictionary<string, int> managerCount;
		/// <summary>
		/// Rebuilds the table from scratch: it allocates a new dictionary and then runs each
		/// DisconnectOutline call in the written order, storing the literal beside it. The order
		/// matters because every store goes through the indexer. A later line whose call yields a
		/// string equal to an earlier key overwrites that key's code, where Add would have thrown.
		/// </summary>
		static void ChangeResource()
		{
			// A fresh dictionary on every call means codes from an earlier run never linger in the
			// new table. The field is assigned before the first store. If any DisconnectOutline
			// call threw, or returned null (which makes the indexer throw ArgumentNullException),
			// the field would be left holding the entries stored up to that point.
			managerCount = new Dictionary<string, int>();
			// Code 0 gets a single key. From the next line on, codes come in pairs: one key from a
			// rising series that starts at 41223 and one from a second series that starts at
			// 31902.
			managerCount[DeviceHelper.DisconnectOutline(31891)] = 0;
			// Worked example of the pairing: code 1 is stored under the string from argument 41223
			// and under the string from 31902, so a lookup with either string returns 1. Code 2
			// then uses 41228 and 31915, and so on.
			managerCount[DeviceHelper.DisconnectOutline(41223)] = 1;
			managerCount[DeviceHelper.DisconnectOutline(31902)] = 1;
			managerCount[DeviceHelper.DisconnectOutline(41228)] = 2;
			managerCount[DeviceHelper.DisconnectOutline(31915)] = 2;
			managerCount[DeviceHelper.DisconnectOutline(41233)] = 3;
			managerCount[DeviceHelper.DisconnectOutline(31932)] = 3;
			managerCount[DeviceHelper.DisconnectOutline(41242)] = 4;
			managerCount[DeviceHelper.DisconnectOutline(31953)] = 4;
			managerCount[DeviceHelper.DisconnectOutline(41247)] = 5;
			managerCount[DeviceHelper.DisconnectOutline(31966)] = 5;
			managerCount[DeviceHelper.DisconnectOutline(41252)] = 6;
			managerCount[DeviceHelper.DisconnectOutline(31981)] = 6;
			managerCount[DeviceHelper.DisconnectOutline(41257)] = 7;
			// For code 7, argument 32770 sits outside the otherwise rising run of the second
			// series (31981 before it, 32021 after it). It still supplies the second key, and the
			// code is unaffected.
			managerCount[DeviceHelper.DisconnectOutline(32770)] = 7;
			managerCount[DeviceHelper.DisconnectOutline(41266)] = 8;
			managerCount[DeviceHelper.DisconnectOutline(32021)] = 8;
			managerCount[DeviceHelper.DisconnectOutline(41275)] = 9;
			managerCount[DeviceHelper.DisconnectOutline(32040)] = 9;
			managerCount[DeviceHelper.DisconnectOutline(41284)] = 10;
			managerCount[DeviceHelper.DisconnectOutline(32061)] = 10;
			managerCount[DeviceHelper.DisconnectOutline(41291)] = 11;
			managerCount[DeviceHelper.DisconnectOutline(32078)] = 11;
			managerCount[DeviceHelper.DisconnectOutline(41298)] = 12;
			managerCount[DeviceHelper.DisconnectOutline(32087)] = 12;
			managerCount[DeviceHelper.DisconnectOutline(41305)] = 13;
			// Argument 32098 here stores code 13, and the same argument appears again further down
			// with code 141. If DisconnectOutline returns equal strings for equal arguments, that
			// later store replaces this one, and the key ends up mapped to 141.
			managerCount[DeviceHelper.DisconnectOutline(32098)] = 13;
			managerCount[DeviceHelper.DisconnectOutline(41312)] = 14;
			managerCount[DeviceHelper.DisconnectOutline(32111)] = 14;
			managerCount[DeviceHelper.DisconnectOutline(41319)] = 15;
			managerCount[DeviceHelper.DisconnectOutline(32124)] = 15;
			managerCount[DeviceHelper.DisconnectOutline(41326)] = 16;
			managerCount[DeviceHelper.DisconnectOutline(32135)] = 16;
			managerCount[DeviceHelper.DisconnectOutline(41335)] = 17;
			managerCount[DeviceHelper.DisconnectOutline(32144)] = 17;
			managerCount[DeviceHelper.DisconnectOutline(41342)] = 18;
			managerCount[DeviceHelper.DisconnectOutline(32151)] = 18;
			managerCount[DeviceHelper.DisconnectOutline(41349)] = 19;
			managerCount[DeviceHelper.DisconnectOutline(32158)] = 19;
			managerCount[DeviceHelper.DisconnectOutline(41356)] = 20;
			managerCount[DeviceHelper.DisconnectOutline(32169)] = 20;
			managerCount[DeviceHelper.DisconnectOutline(41363)] = 21;
			managerCount[DeviceHelper.DisconnectOutline(32178)] = 21;
			managerCount[DeviceHelper.DisconnectOutline(41370)] = 22;
			managerCount[DeviceHelper.DisconnectOutline(32187)] = 22;
			managerCount[DeviceHelper.DisconnectOutline(41377)] = 23;
			managerCount[DeviceHelper.DisconnectOutline(32194)] = 23;
			managerCount[DeviceHelper.DisconnectOutline(41384)] = 24;
			managerCount[DeviceHelper.DisconnectOutline(32205)] = 24;
			managerCount[DeviceHelper.DisconnectOutline(41391)] = 25;
			managerCount[DeviceHelper.DisconnectOutline(32216)] = 25;
			managerCount[DeviceHelper.DisconnectOutline(41398)] = 26;
			managerCount[DeviceHelper.DisconnectOutline(32225)] = 26;
			managerCount[DeviceHelper.DisconnectOutline(41405)] = 27;
			managerCount[DeviceHelper.DisconnectOutline(32236)] = 27;
			managerCount[DeviceHelper.DisconnectOutline(41412)] = 28;
			managerCount[DeviceHelper.DisconnectOutline(32255)] = 28;
			managerCount[DeviceHelper.DisconnectOutline(41419)] = 29;
			managerCount[DeviceHelper.DisconnectOutline(32264)] = 29;
			managerCount[DeviceHelper.DisconnectOutline(41424)] = 30;
			managerCount[DeviceHelper.DisconnectOutline(32275)] = 30;
			managerCount[DeviceHelper.DisconnectOutline(41429)] = 31;
			managerCount[DeviceHelper.DisconnectOutline(32290)] = 31;
			managerCount[DeviceHelper.DisconnectOutline(41434)] = 32;
			managerCount[DeviceHelper.DisconnectOutline(32307)] = 32;
			managerCount[DeviceHelper.DisconnectOutline(41439)] = 33;
			managerCount[DeviceHelper.DisconnectOutline(32312)] = 33;
			managerCount[DeviceHelper.DisconnectOutline(41446)] = 34;
			managerCount[DeviceHelper.DisconnectOutline(32315)] = 34;
			managerCount[DeviceHelper.DisconnectOutline(41453)] = 35;
			managerCount[DeviceHelper.DisconnectOutline(32318)] = 35;
			managerCount[DeviceHelper.DisconnectOutline(41460)] = 36;
			managerCount[DeviceHelper.DisconnectOutline(32321)] = 36;
			managerCount[DeviceHelper.DisconnectOutline(41467)] = 37;
			managerCount[DeviceHelper.DisconnectOutline(32324)] = 37;
			managerCount[DeviceHelper.DisconnectOutline(41474)] = 38;
			managerCount[DeviceHelper.DisconnectOutline(32327)] = 38;
			managerCount[DeviceHelper.DisconnectOutline(41481)] = 39;
			managerCount[DeviceHelper.DisconnectOutline(32330)] = 39;
			managerCount[DeviceHelper.DisconnectOutline(41488)] = 40;
			// The second key for code 40 comes from argument 166, far below the neighbouring 32xxx
			// arguments. Pairing still holds, with 41488 giving the other key for the same code.
			managerCount[DeviceHelper.DisconnectOutline(166)] = 40;
			managerCount[DeviceHelper.DisconnectOutline(41495)] = 41;
			managerCount[DeviceHelper.DisconnectOutline(32333)] = 41;
			managerCount[DeviceHelper.DisconnectOutline(41502)] = 42;
			managerCount[DeviceHelper.DisconnectOutline(32336)] = 42;
			managerCount[DeviceHelper.DisconnectOutline(41509)] = 43;
			managerCount[DeviceHelper.DisconnectOutline(32339)] = 43;
			managerCount[DeviceHelper.DisconnectOutline(41516)] = 44;
			managerCount[DeviceHelper.DisconnectOutline(32342)] = 44;
			managerCount[DeviceHelper.DisconnectOutline(41523)] = 45;
			managerCount[DeviceHelper.DisconnectOutline(32345)] = 45;
			managerCount[DeviceHelper.DisconnectOutline(41530)] = 46;
			managerCount[DeviceHelper.DisconnectOutline(32348)] = 46;
			managerCount[DeviceHelper.DisconnectOutline(41537)] = 47;
			managerCount[DeviceHelper.DisconnectOutline(32351)] = 47;
			managerCount[DeviceHelper.DisconnectOutline(41544)] = 48;
			managerCount[DeviceHelper.DisconnectOutline(32354)] = 48;
			managerCount[DeviceHelper.DisconnectOutline(41551)] = 49;
			managerCount[DeviceHelper.DisconnectOutline(32357)] = 49;
			managerCount[DeviceHelper.DisconnectOutline(41558)] = 50;
			managerCount[DeviceHelper.DisconnectOutline(32360)] = 50;
			managerCount[DeviceHelper.DisconnectOutline(41565)] = 51;
			managerCount[DeviceHelper.DisconnectOutline(32363)] = 51;
			managerCount[DeviceHelper.DisconnectOutline(41572)] = 52;
			managerCount[DeviceHelper.DisconnectOutline(32366)] = 52;
			managerCount[DeviceHelper.DisconnectOutline(41579)] = 53;
			managerCount[DeviceHelper.DisconnectOutline(32369)] = 53;
			managerCount[DeviceHelper.DisconnectOutline(41586)] = 54;
			// Argument 163, like 166 above, is the low outlier that supplies the second key, here
			// for code 54. Its partner from the first series is 41586.
			managerCount[DeviceHelper.DisconnectOutline(163)] = 54;
			managerCount[DeviceHelper.DisconnectOutline(41593)] = 55;
			managerCount[DeviceHelper.DisconnectOutline(32372)] = 55;
			managerCount[DeviceHelper.DisconnectOutline(41600)] = 56;
			managerCount[DeviceHelper.DisconnectOutline(32375)] = 56;
			managerCount[DeviceHelper.DisconnectOutline(41607)] = 57;
			managerCount[DeviceHelper.DisconnectOutline(32378)] = 57;
			managerCount[DeviceHelper.DisconnectOutline(41614)] = 58;
			managerCount[DeviceHelper.DisconnectOutline(32381)] = 58;
			managerCount[DeviceHelper.DisconnectOutline(41621)] = 59;
			managerCount[DeviceHelper.DisconnectOutline(32384)] = 59;
			managerCount[DeviceHelper.DisconnectOutline(41628)] = 60;
			managerCount[DeviceHelper.DisconnectOutline(32407)] = 60;
			managerCount[DeviceHelper.DisconnectOutline(41635)] = 61;
			managerCount[DeviceHelper.DisconnectOutline(32426)] = 61;
			managerCount[DeviceHelper.DisconnectOutline(41642)] = 62;
			managerCount[DeviceHelper.DisconnectOutline(32451)] = 62;
			managerCount[DeviceHelper.DisconnectOutline(41649)] = 63;
			managerCount[DeviceHelper.DisconnectOutline(32474)] = 63;
			managerCount[DeviceHelper.DisconnectOutline(41656)] = 64;
			// From code 64 on, the second series no longer climbs steadily. 33192 here and 30634
			// for code 68 fall outside the surrounding 325xx run, while the first series keeps
			// rising by seven per code.
			managerCount[DeviceHelper.DisconnectOutline(33192)] = 64;
			managerCount[DeviceHelper.DisconnectOutline(41663)] = 65;
			managerCount[DeviceHelper.DisconnectOutline(32514)] = 65;
			managerCount[DeviceHelper.DisconnectOutline(41670)] = 66;
			managerCount[DeviceHelper.DisconnectOutline(32517)] = 66;
			managerCount[DeviceHelper.DisconnectOutline(41677)] = 67;
			managerCount[DeviceHelper.DisconnectOutline(32520)] = 67;
			managerCount[DeviceHelper.DisconnectOutline(41684)] = 68;
			managerCount[DeviceHelper.DisconnectOutline(30634)] = 68;
			managerCount[DeviceHelper.DisconnectOutline(41691)] = 69;
			managerCount[DeviceHelper.DisconnectOutline(32523)] = 69;
			managerCount[DeviceHelper.DisconnectOutline(41698)] = 70;
			managerCount[DeviceHelper.DisconnectOutline(32526)] = 70;
			managerCount[DeviceHelper.DisconnectOutline(41705)] = 71;
			// Code 71 takes its second key from 31032, again off the 325xx run. Its first key
			// comes from 41705, seven above the 41698 used for code 70.
			managerCount[DeviceHelper.DisconnectOutline(31032)] = 71;
			managerCount[DeviceHelper.DisconnectOutline(41712)] = 72;
			managerCount[DeviceHelper.DisconnectOutline(32529)] = 72;
			managerCount[DeviceHelper.DisconnectOutline(41719)] = 73;
			managerCount[DeviceHelper.DisconnectOutline(32532)] = 73;
			managerCount[DeviceHelper.DisconnectOutline(41726)] = 74;
			managerCount[DeviceHelper.DisconnectOutline(32535)] = 74;
			managerCount[DeviceHelper.DisconnectOutline(41733)] = 75;
			managerCount[DeviceHelper.DisconnectOutline(32538)] = 75;
			managerCount[DeviceHelper.DisconnectOutline(41740)] = 76;
			managerCount[DeviceHelper.DisconnectOutline(32541)] = 76;
			managerCount[DeviceHelper.DisconnectOutline(41747)] = 77;
			managerCount[DeviceHelper.DisconnectOutline(32544)] = 77;
			managerCount[DeviceHelper.DisconnectOutline(41754)] = 78;
			managerCount[DeviceHelper.DisconnectOutline(32547)] = 78;
			managerCount[DeviceHelper.DisconnectOutline(41761)] = 79;
			managerCount[DeviceHelper.DisconnectOutline(32550)] = 79;
			managerCount[DeviceHelper.DisconnectOutline(41768)] = 80;
			managerCount[DeviceHelper.DisconnectOutline(32553)] = 80;
			managerCount[DeviceHelper.DisconnectOutline(41777)] = 81;
			managerCount[DeviceHelper.DisconnectOutline(32556)] = 81;
			managerCount[DeviceHelper.DisconnectOutline(41784)] = 82;
			managerCount[DeviceHelper.DisconnectOutline(32559)] = 82;
			managerCount[DeviceHelper.DisconnectOutline(41793)] = 83;
			managerCount[DeviceHelper.DisconnectOutline(32562)] = 83;
			managerCount[DeviceHelper.DisconnectOutline(41800)] = 84;
			managerCount[DeviceHelper.DisconnectOutline(32565)] = 84;
			managerCount[DeviceHelper.DisconnectOutline(41807)] = 85;
			managerCount[DeviceHelper.DisconnectOutline(32568)] = 85;
			managerCount[DeviceHelper.DisconnectOutline(41814)] = 86;
			managerCount[DeviceHelper.DisconnectOutline(32571)] = 86;
			managerCount[DeviceHelper.DisconnectOutline(41821)] = 87;
			managerCount[DeviceHelper.DisconnectOutline(32574)] = 87;
			managerCount[DeviceHelper.DisconnectOutline(41828)] = 88;
			managerCount[DeviceHelper.DisconnectOutline(32577)] = 88;
			managerCount[DeviceHelper.DisconnectOutline(41835)] = 89;
			managerCount[DeviceHelper.DisconnectOutline(32580)] = 89;
			managerCount[DeviceHelper.DisconnectOutline(41842)] = 90;
			managerCount[DeviceHelper.DisconnectOutline(32583)] = 90;
			managerCount[DeviceHelper.DisconnectOutline(41849)] = 91;
			managerCount[DeviceHelper.DisconnectOutline(32586)] = 91;
			managerCount[DeviceHelper.DisconnectOutline(41856)] = 92;
			// Codes 92 through 94 take second keys from 32605, 32612 and 32633. After code 94 the
			// alternation breaks for one entry.
			managerCount[DeviceHelper.DisconnectOutline(32605)] = 92;
			managerCount[DeviceHelper.DisconnectOutline(41863)] = 93;
			managerCount[DeviceHelper.DisconnectOutline(32612)] = 93;
			managerCount[DeviceHelper.DisconnectOutline(41870)] = 94;
			managerCount[DeviceHelper.DisconnectOutline(32633)] = 94;
			// Code 95 gets one key, from argument 33004, with no partner from the first series.
			// The same argument 33004 recurs for codes 97, 109, 111, 112, 117 and 125.
			managerCount[DeviceHelper.DisconnectOutline(33004)] = 95;
			managerCount[DeviceHelper.DisconnectOutline(41879)] = 96;
			// Code 96 returns to the paired pattern. 41879 follows 41870 from code 94 and gives
			// the first key, and 38978 gives the second.
			managerCount[DeviceHelper.DisconnectOutline(38978)] = 96;
			managerCount[DeviceHelper.DisconnectOutline(41886)] = 97;
			// Trace of the overwrite rule for argument 33004, assuming each call returns the same
			// string. The key is set to 95 above and replaced by 97 here. It is then replaced by
			// 109, 111, 112 and 117, and finally by 125, so after ChangeResource returns a lookup
			// with that string yields 125.
			managerCount[DeviceHelper.DisconnectOutline(33004)] = 97;
			managerCount[DeviceHelper.DisconnectOutline(41893)] = 98;
			managerCount[DeviceHelper.DisconnectOutline(33017)] = 98;
			managerCount[DeviceHelper.DisconnectOutline(41900)] = 99;
			managerCount[DeviceHelper.DisconnectOutline(32725)] = 99;
			managerCount[DeviceHelper.DisconnectOutline(41907)] = 100;
			managerCount[DeviceHelper.DisconnectOutline(33046)] = 100;
			managerCount[DeviceHelper.DisconnectOutline(41914)] = 101;
			managerCount[DeviceHelper.DisconnectOutline(33127)] = 101;
			managerCount[DeviceHelper.DisconnectOutline(41921)] = 102;
			managerCount[DeviceHelper.DisconnectOutline(32924)] = 102;
			managerCount[DeviceHelper.DisconnectOutline(41930)] = 103;
			managerCount[DeviceHelper.DisconnectOutline(32937)] = 103;
			managerCount[DeviceHelper.DisconnectOutline(41937)] = 104;
			managerCount[DeviceHelper.DisconnectOutline(33214)] = 104;
			managerCount[DeviceHelper.DisconnectOutline(41946)] = 105;
			managerCount[DeviceHelper.DisconnectOutline(33144)] = 105;
			managerCount[DeviceHelper.DisconnectOutline(41953)] = 106;
			// Code 106 pairs 41953 with 34238, one of the larger second-series arguments so far.
			// The first series keeps its step of seven through code 109.
			managerCount[DeviceHelper.DisconnectOutline(34238)] = 106;
			managerCount[DeviceHelper.DisconnectOutline(41960)] = 107;
			managerCount[DeviceHelper.DisconnectOutline(32845)] = 107;
			managerCount[DeviceHelper.DisconnectOutline(41967)] = 108;
			managerCount[DeviceHelper.DisconnectOutline(33446)] = 108;
			managerCount[DeviceHelper.DisconnectOutline(41974)] = 109;
			// Code 109 is the last pair before the single-key run. Its keys are 41974 and, once
			// more, 33004, whose final code is settled only by the store for 125 further down.
			managerCount[DeviceHelper.DisconnectOutline(33004)] = 109;
			// From code 110 through 127 each code gets exactly one store, and the arguments no
			// longer alternate between two series. Codes 111, 112, 117 and 125 all reuse argument
			// 33004.
			managerCount[DeviceHelper.DisconnectOutline(34351)] = 110;
			managerCount[DeviceHelper.DisconnectOutline(33004)] = 111;
			managerCount[DeviceHelper.DisconnectOutline(33004)] = 112;
			managerCount[DeviceHelper.DisconnectOutline(32495)] = 113;
			managerCount[DeviceHelper.DisconnectOutline(32000)] = 114;
			managerCount[DeviceHelper.DisconnectOutline(32793)] = 115;
			managerCount[DeviceHelper.DisconnectOutline(33071)] = 116;
			managerCount[DeviceHelper.DisconnectOutline(33004)] = 117;
			managerCount[DeviceHelper.DisconnectOutline(32911)] = 118;
			managerCount[DeviceHelper.DisconnectOutline(33379)] = 119;
			managerCount[DeviceHelper.DisconnectOutline(33235)] = 120;
			managerCount[DeviceHelper.DisconnectOutline(33599)] = 121;
			// Codes 122 and 126 use 34703 and 34816, the largest arguments in the single-key run.
			// Each is stored once, so their codes stand unless another call yields the same
			// string.
			managerCount[DeviceHelper.DisconnectOutline(34703)] = 122;
			managerCount[DeviceHelper.DisconnectOutline(32872)] = 123;
			managerCount[DeviceHelper.DisconnectOutline(33524)] = 124;
			managerCount[DeviceHelper.DisconnectOutline(33004)] = 125;
			managerCount[DeviceHelper.DisconnectOutline(34816)] = 126;
			managerCount[DeviceHelper.DisconnectOutline(34332)] = 127;
			// Pairing resumes at code 129. From here the first series runs 41981, 41990, 41999 and
			// so on, mostly in steps of nine, each beside a second-series argument for the same
			// code.
			managerCount[DeviceHelper.DisconnectOutline(41981)] = 129;
			managerCount[DeviceHelper.DisconnectOutline(32654)] = 129;
			managerCount[DeviceHelper.DisconnectOutline(41990)] = 130;
			managerCount[DeviceHelper.DisconnectOutline(32675)] = 130;
			managerCount[DeviceHelper.DisconnectOutline(41999)] = 131;
			managerCount[DeviceHelper.DisconnectOutline(32684)] = 131;
			managerCount[DeviceHelper.DisconnectOutline(42008)] = 132;
			managerCount[DeviceHelper.DisconnectOutline(32753)] = 132;
			managerCount[DeviceHelper.DisconnectOutline(42017)] = 133;
			managerCount[DeviceHelper.DisconnectOutline(32718)] = 133;
			managerCount[DeviceHelper.DisconnectOutline(42026)] = 134;
			managerCount[DeviceHelper.DisconnectOutline(33704)] = 134;
			managerCount[DeviceHelper.DisconnectOutline(42035)] = 135;
			managerCount[DeviceHelper.DisconnectOutline(32738)] = 135;
			managerCount[DeviceHelper.DisconnectOutline(42044)] = 136;
			managerCount[DeviceHelper.DisconnectOutline(33289)] = 136;
			managerCount[DeviceHelper.DisconnectOutline(42053)] = 137;
			managerCount[DeviceHelper.DisconnectOutline(33880)] = 137;
			managerCount[DeviceHelper.DisconnectOutline(42062)] = 138;
			managerCount[DeviceHelper.DisconnectOutline(33397)] = 138;
			managerCount[DeviceHelper.DisconnectOutline(42071)] = 139;
			managerCount[DeviceHelper.DisconnectOutline(32818)] = 139;
			managerCount[DeviceHelper.DisconnectOutline(42080)] = 140;
			managerCount[DeviceHelper.DisconnectOutline(33573)] = 140;
			managerCount[DeviceHelper.DisconnectOutline(42089)] = 141;
			// Argument 32098 again, now with code 141. Under equal strings for equal arguments,
			// this store replaces the 13 set near the top, so the key's final code is 141, while
			// code 141 keeps its own key from 42089 as well.
			managerCount[DeviceHelper.DisconnectOutline(32098)] = 141;
			managerCount[DeviceHelper.DisconnectOutline(42098)] = 142;
			managerCount[DeviceHelper.DisconnectOutline(33797)] = 142;
			managerCount[DeviceHelper.DisconnectOutline(42107)] = 143;
			managerCount[DeviceHelper.DisconnectOutline(33246)] = 143;
			managerCount[DeviceHelper.DisconnectOutline(42116)] = 144;
			managerCount[DeviceHelper.DisconnectOutline(33723)] = 144;
			managerCount[DeviceHelper.DisconnectOutline(42125)] = 145;
			managerCount[DeviceHelper.DisconnectOutline(33640)] = 145;
			managerCount[DeviceHelper.DisconnectOutline(42134)] = 146;
			managerCount[DeviceHelper.DisconnectOutline(33774)] = 146;
			managerCount[DeviceHelper.DisconnectOutline(42143)] = 147;
			managerCount[DeviceHelper.DisconnectOutline(33853)] = 147;
			managerCount[DeviceHelper.DisconnectOutline(42152)] = 148;
			managerCount[DeviceHelper.DisconnectOutline(33203)] = 148;
			managerCount[DeviceHelper.DisconnectOutline(42161)] = 149;
			managerCount[DeviceHelper.DisconnectOutline(33594)] = 149;
			managerCount[DeviceHelper.DisconnectOutline(42170)] = 150;
			managerCount[DeviceHelper.DisconnectOutline(32985)] = 150;
			managerCount[DeviceHelper.DisconnectOutline(42179)] = 151;
			managerCount[DeviceHelper.DisconnectOutline(32956)] = 151;
			managerCount[DeviceHelper.DisconnectOutline(42188)] = 152;
			managerCount[DeviceHelper.DisconnectOutline(33315)] = 152;
			managerCount[DeviceHelper.DisconnectOutline(42197)] = 153;
			managerCount[DeviceHelper.DisconnectOutline(33550)] = 153;
			managerCount[DeviceHelper.DisconnectOutline(42206)] = 154;
			managerCount[DeviceHelper.DisconnectOutline(33451)] = 154;
			managerCount[DeviceHelper.DisconnectOutline(42215)] = 155;
			managerCount[DeviceHelper.DisconnectOutline(33098)] = 155;
			managerCount[DeviceHelper.DisconnectOutline(42224)] = 156;
			managerCount[DeviceHelper.DisconnectOutline(33670)] = 156;
			managerCount[DeviceHelper.DisconnectOutline(42233)] = 157;
			managerCount[DeviceHelper.DisconnectOutline(33625)] = 157;
			managerCount[DeviceHelper.DisconnectOutline(42242)] = 158;
			managerCount[DeviceHelper.DisconnectOutline(33747)] = 158;
			managerCount[DeviceHelper.DisconnectOutline(42251)] = 159;
			managerCount[DeviceHelper.DisconnectOutline(33167)] = 159;
			managerCount[DeviceHelper.DisconnectOutline(42260)] = 160;
			managerCount[DeviceHelper.DisconnectOutline(33954)] = 160;
			// The first-series argument jumps by eighteen here (42260 to 42278) rather than nine.
			// The step of nine then continues, with 42287 for code 162.
			managerCount[DeviceHelper.DisconnectOutline(42278)] = 161;
			managerCount[DeviceHelper.DisconnectOutline(33912)] = 161;
			managerCount[DeviceHelper.DisconnectOutline(42287)] = 162;
			managerCount[DeviceHelper.DisconnectOutline(33978)] = 162;
			managerCount[DeviceHelper.DisconnectOutline(42296)] = 163;
			managerCount[DeviceHelper.DisconnectOutline(33935)] = 163;
			managerCount[DeviceHelper.DisconnectOutline(42305)] = 164;
			managerCount[DeviceHelper.DisconnectOutline(33967)] = 164;
			managerCount[DeviceHelper.DisconnectOutline(42314)] = 165;
			managerCount[DeviceHelper.DisconnectOutline(33392)] = 165;
			managerCount[DeviceHelper.DisconnectOutline(42323)] = 166;
			managerCount[DeviceHelper.DisconnectOutline(33991)] = 166;
			managerCount[DeviceHelper.DisconnectOutline(42332)] = 167;
			managerCount[DeviceHelper.DisconnectOutline(34063)] = 167;
			managerCount[DeviceHelper.DisconnectOutline(42341)] = 168;
			managerCount[DeviceHelper.DisconnectOutline(34008)] = 168;
			managerCount[DeviceHelper.DisconnectOutline(42350)] = 169;
			managerCount[DeviceHelper.DisconnectOutline(34021)] = 169;
			managerCount[DeviceHelper.DisconnectOutline(42359)] = 170;
			managerCount[DeviceHelper.DisconnectOutline(34044)] = 170;
			managerCount[DeviceHelper.DisconnectOutline(42368)] = 171;
			managerCount[DeviceHelper.DisconnectOutline(34131)] = 171;
			managerCount[DeviceHelper.DisconnectOutline(42377)] = 172;
			managerCount[DeviceHelper.DisconnectOutline(34076)] = 172;
			managerCount[DeviceHelper.DisconnectOutline(42386)] = 173;
			managerCount[DeviceHelper.DisconnectOutline(34089)] = 173;
			managerCount[DeviceHelper.DisconnectOutline(42395)] = 174;
			managerCount[DeviceHelper.DisconnectOutline(34112)] = 174;
			managerCount[DeviceHelper.DisconnectOutline(42404)] = 175;
			// Code 175 pairs 42404 with 33618, below the 34xxx arguments on either side. Pairing,
			// not argument order, is what fixes the code.
			managerCount[DeviceHelper.DisconnectOutline(33618)] = 175;
			managerCount[DeviceHelper.DisconnectOutline(42413)] = 176;
			managerCount[DeviceHelper.DisconnectOutline(34144)] = 176;
			managerCount[DeviceHelper.DisconnectOutline(42422)] = 177;
			managerCount[DeviceHelper.DisconnectOutline(34212)] = 177;
			managerCount[DeviceHelper.DisconnectOutline(42431)] = 178;
			managerCount[DeviceHelper.DisconnectOutline(34157)] = 178;
			managerCount[DeviceHelper.DisconnectOutline(42440)] = 179;
			managerCount[DeviceHelper.DisconnectOutline(34170)] = 179;
			managerCount[DeviceHelper.DisconnectOutline(42449)] = 180;
			managerCount[DeviceHelper.DisconnectOutline(34225)] = 180;
			managerCount[DeviceHelper.DisconnectOutline(42458)] = 181;
			managerCount[DeviceHelper.DisconnectOutline(34193)] = 181;
			managerCount[DeviceHelper.DisconnectOutline(42467)] = 182;
			managerCount[DeviceHelper.DisconnectOutline(33836)] = 182;
			managerCount[DeviceHelper.DisconnectOutline(42476)] = 183;
			managerCount[DeviceHelper.DisconnectOutline(33433)] = 183;
			managerCount[DeviceHelper.DisconnectOutline(42485)] = 184;
			managerCount[DeviceHelper.DisconnectOutline(34306)] = 184;
			managerCount[DeviceHelper.DisconnectOutline(42494)] = 185;
			managerCount[DeviceHelper.DisconnectOutline(34251)] = 185;
			managerCount[DeviceHelper.DisconnectOutline(42503)] = 186;
			managerCount[DeviceHelper.DisconnectOutline(34264)] = 186;
			managerCount[DeviceHelper.DisconnectOutline(42512)] = 187;
			managerCount[DeviceHelper.DisconnectOutline(34287)] = 187;
			managerCount[DeviceHelper.DisconnectOutline(42521)] = 188;
			managerCount[DeviceHelper.DisconnectOutline(34319)] = 188;
			managerCount[DeviceHelper.DisconnectOutline(42530)] = 189;
			managerCount[DeviceHelper.DisconnectOutline(33659)] = 189;
			managerCount[DeviceHelper.DisconnectOutline(42539)] = 190;
			managerCount[DeviceHelper.DisconnectOutline(33529)] = 190;
			managerCount[DeviceHelper.DisconnectOutline(42548)] = 191;
			managerCount[DeviceHelper.DisconnectOutline(34419)] = 191;
			managerCount[DeviceHelper.DisconnectOutline(42557)] = 192;
			managerCount[DeviceHelper.DisconnectOutline(34364)] = 192;
			managerCount[DeviceHelper.DisconnectOutline(42566)] = 193;
			managerCount[DeviceHelper.DisconnectOutline(34377)] = 193;
			managerCount[DeviceHelper.DisconnectOutline(42575)] = 194;
			managerCount[DeviceHelper.DisconnectOutline(34443)] = 194;
			managerCount[DeviceHelper.DisconnectOutline(42584)] = 195;
			managerCount[DeviceHelper.DisconnectOutline(34400)] = 195;
			managerCount[DeviceHelper.DisconnectOutline(42593)] = 196;
			managerCount[DeviceHelper.DisconnectOutline(34432)] = 196;
			managerCount[DeviceHelper.DisconnectOutline(42602)] = 197;
			managerCount[DeviceHelper.DisconnectOutline(33476)] = 197;
			managerCount[DeviceHelper.DisconnectOutline(42611)] = 198;
			managerCount[DeviceHelper.DisconnectOutline(34456)] = 198;
			managerCount[DeviceHelper.DisconnectOutline(42620)] = 199;
			managerCount[DeviceHelper.DisconnectOutline(34528)] = 199;
			managerCount[DeviceHelper.DisconnectOutline(42629)] = 200;
			managerCount[DeviceHelper.DisconnectOutline(34473)] = 200;
			managerCount[DeviceHelper.DisconnectOutline(42638)] = 201;
			managerCount[DeviceHelper.DisconnectOutline(34486)] = 201;
			managerCount[DeviceHelper.DisconnectOutline(42647)] = 202;
			managerCount[DeviceHelper.DisconnectOutline(34509)] = 202;
			managerCount[DeviceHelper.DisconnectOutline(42656)] = 203;
			managerCount[DeviceHelper.DisconnectOutline(34596)] = 203;
			managerCount[DeviceHelper.DisconnectOutline(42665)] = 204;
			managerCount[DeviceHelper.DisconnectOutline(34541)] = 204;
			managerCount[DeviceHelper.DisconnectOutline(42674)] = 205;
			managerCount[DeviceHelper.DisconnectOutline(34554)] = 205;
			managerCount[DeviceHelper.DisconnectOutline(42683)] = 206;
			managerCount[DeviceHelper.DisconnectOutline(34577)] = 206;
			// Code 207 gets a single key, from 33829, between the pairs for codes 206 and 208. The
			// first series continues from 42683 to 42692 without an entry for this code.
			managerCount[DeviceHelper.DisconnectOutline(33829)] = 207;
			managerCount[DeviceHelper.DisconnectOutline(42692)] = 208;
			managerCount[DeviceHelper.DisconnectOutline(34609)] = 208;
			managerCount[DeviceHelper.DisconnectOutline(42701)] = 209;
			managerCount[DeviceHelper.DisconnectOutline(34677)] = 209;
			managerCount[DeviceHelper.DisconnectOutline(42710)] = 210;
			managerCount[DeviceHelper.DisconnectOutline(34622)] = 210;
			managerCount[DeviceHelper.DisconnectOutline(42719)] = 211;
			managerCount[DeviceHelper.DisconnectOutline(34635)] = 211;
			managerCount[DeviceHelper.DisconnectOutline(42728)] = 212;
			managerCount[DeviceHelper.DisconnectOutline(34690)] = 212;
			managerCount[DeviceHelper.DisconnectOutline(42737)] = 213;
			managerCount[DeviceHelper.DisconnectOutline(34658)] = 213;
			managerCount[DeviceHelper.DisconnectOutline(42746)] = 214;
			// Codes 214 and 215 take second keys from 33691 and 33511, lower than the surrounding
			// 347xx arguments. Their first keys, 42746 and 42755, follow the step of nine.
			managerCount[DeviceHelper.DisconnectOutline(33691)] = 214;
			managerCount[DeviceHelper.DisconnectOutline(42755)] = 215;
			managerCount[DeviceHelper.DisconnectOutline(33511)] = 215;
			managerCount[DeviceHelper.DisconnectOutline(42764)] = 216;
			managerCount[DeviceHelper.DisconnectOutline(34771)] = 216;
			managerCount[DeviceHelper.DisconnectOutline(42773)] = 217;
			managerCount[DeviceHelper.DisconnectOutline(34716)] = 217;
			managerCount[DeviceHelper.DisconnectOutline(42782)] = 218;
			managerCount[DeviceHelper.DisconnectOutline(34729)] = 218;
			managerCount[DeviceHelper.DisconnectOutline(42791)] = 219;
			managerCount[DeviceHelper.DisconnectOutline(34752)] = 219;
			managerCount[DeviceHelper.DisconnectOutline(42800)] = 220;
			managerCount[DeviceHelper.DisconnectOutline(34784)] = 220;
			// Code 221 is the last paired code, using 42809 and 33736.
			managerCount[DeviceHelper.DisconnectOutline(42809)] = 221;
			managerCount[DeviceHelper.DisconnectOutline(33736)] = 221;
			// The final store gives code 222 a single key, from 34797. After it ChangeResource
			// returns, and managerCount holds one entry per distinct key string produced by the
			// calls above.
			managerCount[DeviceHelper.DisconnectOutline(34797)] = 222;
		}
	}
}
