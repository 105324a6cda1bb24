/*
 * Builds a table from strings to integer codes. ConnectForm replaces the static idDisposed field
 * with a new Dictionary<string, int> and fills it with one indexer assignment per entry, each key
 * being the string ConditionSet.ShowStub returns for a numeric argument. Most codes get two keys
 * and some get one. The codes run from 0 to 94 and from 129 to 222, and nothing between 95 and 128
 * is assigned. Because the indexer overwrites, a repeated key keeps whichever value is written
 * last, so the order of the statements is part of the table's meaning.
 */
namespace SeldaZo
{
	using System.Collections.Generic;

	internal partial class ToolboxLoader : QueueProvider
	{
		/// <summary>
		/// Takes no input and returns nothing; its only effect is the new dictionary left in
		/// idDisposed. Calling it again discards whatever a caller may have added to the previous
		/// instance and rebuilds the same table from scratch.
		/// </summary>
		private static void ConnectForm()
		{
			// The field is pointed at the new, empty dictionary before any entry is written, so
			// anything that reads idDisposed while this method is still running sees only the
			// entries added so far. No comparer is passed, so keys match by default string
			// equality, which is ordinal and case-sensitive.
			idDisposed = new System.Collections.Generic.Dictionary<string, int>();
			// Assignment through the indexer adds a key that is absent and replaces the value of a
			// key that is present, without throwing. Add would instead throw ArgumentException on
			// a duplicate, which the repeated arguments further down would trigger if they produce
			// the same string.
			idDisposed[ConditionSet.ShowStub(31891)] = 0;
			idDisposed[ConditionSet.ShowStub(31902)] = 1;
			// From here on, pairs of statements give two different ShowStub arguments the same
			// code: 38987 and 31915 both map to 2. A lookup of either resulting string returns 2,
			// so code reading the table cannot tell which of the two keys was used.
			idDisposed[ConditionSet.ShowStub(38987)] = 2;
			idDisposed[ConditionSet.ShowStub(31915)] = 2;
			idDisposed[ConditionSet.ShowStub(31932)] = 3;
			idDisposed[ConditionSet.ShowStub(39006)] = 4;
			idDisposed[ConditionSet.ShowStub(31953)] = 4;
			// Codes 5 and 6 each have a single key. Not every code needs two, and a reader that
			// builds a reverse table from code back to string should not assume a fixed number of
			// keys per code.
			idDisposed[ConditionSet.ShowStub(31966)] = 5;
			idDisposed[ConditionSet.ShowStub(31981)] = 6;
			idDisposed[ConditionSet.ShowStub(39029)] = 7;
			idDisposed[ConditionSet.ShowStub(32770)] = 7;
			idDisposed[ConditionSet.ShowStub(32021)] = 8;
			idDisposed[ConditionSet.ShowStub(32040)] = 9;
			idDisposed[ConditionSet.ShowStub(39046)] = 10;
			idDisposed[ConditionSet.ShowStub(32061)] = 10;
			idDisposed[ConditionSet.ShowStub(32078)] = 11;
			idDisposed[ConditionSet.ShowStub(32087)] = 12;
			idDisposed[ConditionSet.ShowStub(33818)] = 13;
			// ShowStub(32098) is also assigned 141 much later in this method. If both calls return
			// the same string, that later write replaces this 13, leaving code 13 reachable only
			// through ShowStub(33818)'s key.
			idDisposed[ConditionSet.ShowStub(32098)] = 13;
			idDisposed[ConditionSet.ShowStub(32111)] = 14;
			idDisposed[ConditionSet.ShowStub(32124)] = 15;
			idDisposed[ConditionSet.ShowStub(32135)] = 16;
			idDisposed[ConditionSet.ShowStub(32144)] = 17;
			idDisposed[ConditionSet.ShowStub(32151)] = 18;
			idDisposed[ConditionSet.ShowStub(32158)] = 19;
			idDisposed[ConditionSet.ShowStub(32169)] = 20;
			idDisposed[ConditionSet.ShowStub(32178)] = 21;
			idDisposed[ConditionSet.ShowStub(32187)] = 22;
			idDisposed[ConditionSet.ShowStub(32194)] = 23;
			idDisposed[ConditionSet.ShowStub(32205)] = 24;
			idDisposed[ConditionSet.ShowStub(32216)] = 25;
			idDisposed[ConditionSet.ShowStub(32225)] = 26;
			idDisposed[ConditionSet.ShowStub(32236)] = 27;
			idDisposed[ConditionSet.ShowStub(32255)] = 28;
			idDisposed[ConditionSet.ShowStub(32264)] = 29;
			idDisposed[ConditionSet.ShowStub(32275)] = 30;
			idDisposed[ConditionSet.ShowStub(32290)] = 31;
			// From code 32 onward, the pairs follow one pattern: an argument in the 38000 to 41000
			// range comes first and an argument in the 30000 to 34000 range comes second. A few
			// pairs break this pattern, so the pattern alone cannot tell a maintainer whether an
			// entry is missing.
			idDisposed[ConditionSet.ShowStub(39071)] = 32;
			idDisposed[ConditionSet.ShowStub(32307)] = 32;
			idDisposed[ConditionSet.ShowStub(39090)] = 33;
			idDisposed[ConditionSet.ShowStub(32312)] = 33;
			idDisposed[ConditionSet.ShowStub(39101)] = 34;
			idDisposed[ConditionSet.ShowStub(32315)] = 34;
			idDisposed[ConditionSet.ShowStub(39110)] = 35;
			idDisposed[ConditionSet.ShowStub(32318)] = 35;
			idDisposed[ConditionSet.ShowStub(38751)] = 36;
			idDisposed[ConditionSet.ShowStub(32321)] = 36;
			idDisposed[ConditionSet.ShowStub(39117)] = 37;
			idDisposed[ConditionSet.ShowStub(32324)] = 37;
			idDisposed[ConditionSet.ShowStub(39132)] = 38;
			idDisposed[ConditionSet.ShowStub(32327)] = 38;
			idDisposed[ConditionSet.ShowStub(39139)] = 39;
			idDisposed[ConditionSet.ShowStub(32330)] = 39;
			idDisposed[ConditionSet.ShowStub(39150)] = 40;
			// The argument 166 is far below its neighbours. It is still just another key for code
			// 40, and any argument works as long as its string differs from every other key, or it
			// will share or overwrite that entry.
			idDisposed[ConditionSet.ShowStub(166)] = 40;
			idDisposed[ConditionSet.ShowStub(39157)] = 41;
			idDisposed[ConditionSet.ShowStub(32333)] = 41;
			idDisposed[ConditionSet.ShowStub(39166)] = 42;
			idDisposed[ConditionSet.ShowStub(32336)] = 42;
			idDisposed[ConditionSet.ShowStub(39179)] = 43;
			idDisposed[ConditionSet.ShowStub(32339)] = 43;
			idDisposed[ConditionSet.ShowStub(39190)] = 44;
			idDisposed[ConditionSet.ShowStub(32342)] = 44;
			idDisposed[ConditionSet.ShowStub(39203)] = 45;
			idDisposed[ConditionSet.ShowStub(32345)] = 45;
			idDisposed[ConditionSet.ShowStub(39208)] = 46;
			idDisposed[ConditionSet.ShowStub(32348)] = 46;
			idDisposed[ConditionSet.ShowStub(39213)] = 47;
			idDisposed[ConditionSet.ShowStub(32351)] = 47;
			idDisposed[ConditionSet.ShowStub(39228)] = 48;
			idDisposed[ConditionSet.ShowStub(32354)] = 48;
			idDisposed[ConditionSet.ShowStub(39233)] = 49;
			idDisposed[ConditionSet.ShowStub(32357)] = 49;
			idDisposed[ConditionSet.ShowStub(39244)] = 50;
			idDisposed[ConditionSet.ShowStub(32360)] = 50;
			idDisposed[ConditionSet.ShowStub(39251)] = 51;
			idDisposed[ConditionSet.ShowStub(32363)] = 51;
			idDisposed[ConditionSet.ShowStub(39262)] = 52;
			idDisposed[ConditionSet.ShowStub(32366)] = 52;
			idDisposed[ConditionSet.ShowStub(39269)] = 53;
			idDisposed[ConditionSet.ShowStub(32369)] = 53;
			idDisposed[ConditionSet.ShowStub(39284)] = 54;
			// Code 54's second key comes from the small argument 163, the same kind of outlier as
			// the 166 used for code 40.
			idDisposed[ConditionSet.ShowStub(163)] = 54;
			idDisposed[ConditionSet.ShowStub(38702)] = 55;
			idDisposed[ConditionSet.ShowStub(32372)] = 55;
			idDisposed[ConditionSet.ShowStub(39297)] = 56;
			idDisposed[ConditionSet.ShowStub(32375)] = 56;
			idDisposed[ConditionSet.ShowStub(39302)] = 57;
			idDisposed[ConditionSet.ShowStub(32378)] = 57;
			idDisposed[ConditionSet.ShowStub(39309)] = 58;
			idDisposed[ConditionSet.ShowStub(32381)] = 58;
			// Code 59 has only the one key, so this statement alone decides whether a lookup can
			// ever return 59.
			idDisposed[ConditionSet.ShowStub(32384)] = 59;
			idDisposed[ConditionSet.ShowStub(39318)] = 60;
			idDisposed[ConditionSet.ShowStub(32407)] = 60;
			idDisposed[ConditionSet.ShowStub(32426)] = 61;
			idDisposed[ConditionSet.ShowStub(39337)] = 62;
			idDisposed[ConditionSet.ShowStub(32451)] = 62;
			idDisposed[ConditionSet.ShowStub(32474)] = 63;
			idDisposed[ConditionSet.ShowStub(39364)] = 64;
			idDisposed[ConditionSet.ShowStub(33192)] = 64;
			idDisposed[ConditionSet.ShowStub(39383)] = 65;
			idDisposed[ConditionSet.ShowStub(32514)] = 65;
			idDisposed[ConditionSet.ShowStub(39394)] = 66;
			idDisposed[ConditionSet.ShowStub(32517)] = 66;
			idDisposed[ConditionSet.ShowStub(39403)] = 67;
			idDisposed[ConditionSet.ShowStub(32520)] = 67;
			idDisposed[ConditionSet.ShowStub(39410)] = 68;
			idDisposed[ConditionSet.ShowStub(30634)] = 68;
			idDisposed[ConditionSet.ShowStub(39421)] = 69;
			idDisposed[ConditionSet.ShowStub(32523)] = 69;
			idDisposed[ConditionSet.ShowStub(39436)] = 70;
			idDisposed[ConditionSet.ShowStub(32526)] = 70;
			idDisposed[ConditionSet.ShowStub(39443)] = 71;
			idDisposed[ConditionSet.ShowStub(31032)] = 71;
			idDisposed[ConditionSet.ShowStub(39454)] = 72;
			idDisposed[ConditionSet.ShowStub(32529)] = 72;
			idDisposed[ConditionSet.ShowStub(39461)] = 73;
			idDisposed[ConditionSet.ShowStub(32532)] = 73;
			idDisposed[ConditionSet.ShowStub(39470)] = 74;
			idDisposed[ConditionSet.ShowStub(32535)] = 74;
			idDisposed[ConditionSet.ShowStub(39479)] = 75;
			idDisposed[ConditionSet.ShowStub(32538)] = 75;
			idDisposed[ConditionSet.ShowStub(39490)] = 76;
			idDisposed[ConditionSet.ShowStub(32541)] = 76;
			// ShowStub(33594) is assigned again later with 149. With identical strings, the later
			// write wins, and code 77 is left with only ShowStub(32544)'s key.
			idDisposed[ConditionSet.ShowStub(33594)] = 77;
			idDisposed[ConditionSet.ShowStub(32544)] = 77;
			idDisposed[ConditionSet.ShowStub(39503)] = 78;
			idDisposed[ConditionSet.ShowStub(32547)] = 78;
			idDisposed[ConditionSet.ShowStub(39508)] = 79;
			idDisposed[ConditionSet.ShowStub(32550)] = 79;
			idDisposed[ConditionSet.ShowStub(38680)] = 80;
			idDisposed[ConditionSet.ShowStub(32553)] = 80;
			idDisposed[ConditionSet.ShowStub(39523)] = 81;
			idDisposed[ConditionSet.ShowStub(32556)] = 81;
			idDisposed[ConditionSet.ShowStub(39534)] = 82;
			idDisposed[ConditionSet.ShowStub(32559)] = 82;
			idDisposed[ConditionSet.ShowStub(39541)] = 83;
			idDisposed[ConditionSet.ShowStub(32562)] = 83;
			idDisposed[ConditionSet.ShowStub(39552)] = 84;
			idDisposed[ConditionSet.ShowStub(32565)] = 84;
			idDisposed[ConditionSet.ShowStub(39559)] = 85;
			idDisposed[ConditionSet.ShowStub(32568)] = 85;
			idDisposed[ConditionSet.ShowStub(39574)] = 86;
			idDisposed[ConditionSet.ShowStub(32571)] = 86;
			idDisposed[ConditionSet.ShowStub(39587)] = 87;
			idDisposed[ConditionSet.ShowStub(32574)] = 87;
			idDisposed[ConditionSet.ShowStub(39598)] = 88;
			idDisposed[ConditionSet.ShowStub(32577)] = 88;
			idDisposed[ConditionSet.ShowStub(39603)] = 89;
			idDisposed[ConditionSet.ShowStub(32580)] = 89;
			idDisposed[ConditionSet.ShowStub(39610)] = 90;
			idDisposed[ConditionSet.ShowStub(32583)] = 90;
			// Codes 91, 92 and 93 each come from one statement. Code 94, which follows, is the
			// last code below the gap.
			idDisposed[ConditionSet.ShowStub(32586)] = 91;
			idDisposed[ConditionSet.ShowStub(32605)] = 92;
			idDisposed[ConditionSet.ShowStub(32612)] = 93;
			idDisposed[ConditionSet.ShowStub(39619)] = 94;
			idDisposed[ConditionSet.ShowStub(32633)] = 94;
			// The codes jump from 94 straight to 129. Any code from 95 to 128 never appears as a
			// value here, so a reader finding such a code can conclude it did not come from this
			// table.
			idDisposed[ConditionSet.ShowStub(39634)] = 129;
			idDisposed[ConditionSet.ShowStub(32654)] = 129;
			idDisposed[ConditionSet.ShowStub(39651)] = 130;
			idDisposed[ConditionSet.ShowStub(32675)] = 130;
			idDisposed[ConditionSet.ShowStub(38579)] = 131;
			idDisposed[ConditionSet.ShowStub(32684)] = 131;
			// Both arguments for code 132 lie in the 32000s, one of the pairs that does not follow
			// the usual order of a high argument first.
			idDisposed[ConditionSet.ShowStub(32701)] = 132;
			idDisposed[ConditionSet.ShowStub(32753)] = 132;
			idDisposed[ConditionSet.ShowStub(38562)] = 133;
			idDisposed[ConditionSet.ShowStub(32718)] = 133;
			idDisposed[ConditionSet.ShowStub(32725)] = 134;
			idDisposed[ConditionSet.ShowStub(33704)] = 134;
			idDisposed[ConditionSet.ShowStub(39664)] = 135;
			idDisposed[ConditionSet.ShowStub(32738)] = 135;
			idDisposed[ConditionSet.ShowStub(39673)] = 136;
			idDisposed[ConditionSet.ShowStub(33289)] = 136;
			idDisposed[ConditionSet.ShowStub(39688)] = 137;
			idDisposed[ConditionSet.ShowStub(33880)] = 137;
			idDisposed[ConditionSet.ShowStub(39699)] = 138;
			idDisposed[ConditionSet.ShowStub(33397)] = 138;
			idDisposed[ConditionSet.ShowStub(39710)] = 139;
			idDisposed[ConditionSet.ShowStub(32818)] = 139;
			idDisposed[ConditionSet.ShowStub(39729)] = 140;
			// ShowStub(33573) is written again later with 184. If it yields the same string both
			// times, code 140 keeps only ShowStub(39729)'s key.
			idDisposed[ConditionSet.ShowStub(33573)] = 140;
			idDisposed[ConditionSet.ShowStub(39748)] = 141;
			// This repeats the ShowStub(32098) argument first given code 13. With the same string,
			// the key now maps to 141, and this statement must stay after the earlier one for that
			// result.
			idDisposed[ConditionSet.ShowStub(32098)] = 141;
			idDisposed[ConditionSet.ShowStub(39763)] = 142;
			idDisposed[ConditionSet.ShowStub(33797)] = 142;
			idDisposed[ConditionSet.ShowStub(39784)] = 143;
			idDisposed[ConditionSet.ShowStub(33246)] = 143;
			// Codes 144 and 145 have one key each, between runs of paired codes.
			idDisposed[ConditionSet.ShowStub(33723)] = 144;
			idDisposed[ConditionSet.ShowStub(33640)] = 145;
			idDisposed[ConditionSet.ShowStub(39803)] = 146;
			idDisposed[ConditionSet.ShowStub(33774)] = 146;
			idDisposed[ConditionSet.ShowStub(38598)] = 147;
			idDisposed[ConditionSet.ShowStub(33853)] = 147;
			// ShowStub(33836) is reassigned later to 183. Code 148 then ends with only
			// ShowStub(33203)'s key if both calls give the same string.
			idDisposed[ConditionSet.ShowStub(33836)] = 148;
			idDisposed[ConditionSet.ShowStub(33203)] = 148;
			idDisposed[ConditionSet.ShowStub(39816)] = 149;
			// This is the second write for ShowStub(33594). With equal strings, this 149 replaces
			// the 77 set earlier, so a lookup of that key returns 149.
			idDisposed[ConditionSet.ShowStub(33594)] = 149;
			idDisposed[ConditionSet.ShowStub(38623)] = 150;
			idDisposed[ConditionSet.ShowStub(32985)] = 150;
			idDisposed[ConditionSet.ShowStub(33004)] = 151;
			idDisposed[ConditionSet.ShowStub(32956)] = 151;
			// ShowStub(33691) appears again later with 215, and that later write replaces this 152
			// when the strings match. Code 152 would then keep only ShowStub(33315)'s key.
			idDisposed[ConditionSet.ShowStub(33691)] = 152;
			idDisposed[ConditionSet.ShowStub(33315)] = 152;
			idDisposed[ConditionSet.ShowStub(38545)] = 153;
			idDisposed[ConditionSet.ShowStub(33550)] = 153;
			idDisposed[ConditionSet.ShowStub(39841)] = 154;
			idDisposed[ConditionSet.ShowStub(33451)] = 154;
			idDisposed[ConditionSet.ShowStub(38728)] = 155;
			idDisposed[ConditionSet.ShowStub(33098)] = 155;
			idDisposed[ConditionSet.ShowStub(33127)] = 156;
			idDisposed[ConditionSet.ShowStub(33670)] = 156;
			idDisposed[ConditionSet.ShowStub(39864)] = 157;
			idDisposed[ConditionSet.ShowStub(33625)] = 157;
			idDisposed[ConditionSet.ShowStub(39887)] = 158;
			idDisposed[ConditionSet.ShowStub(33747)] = 158;
			idDisposed[ConditionSet.ShowStub(39912)] = 159;
			idDisposed[ConditionSet.ShowStub(33167)] = 159;
			idDisposed[ConditionSet.ShowStub(39941)] = 160;
			idDisposed[ConditionSet.ShowStub(33954)] = 160;
			idDisposed[ConditionSet.ShowStub(39952)] = 161;
			idDisposed[ConditionSet.ShowStub(33899)] = 161;
			idDisposed[ConditionSet.ShowStub(39969)] = 162;
			idDisposed[ConditionSet.ShowStub(33912)] = 162;
			idDisposed[ConditionSet.ShowStub(39986)] = 163;
			idDisposed[ConditionSet.ShowStub(33978)] = 163;
			idDisposed[ConditionSet.ShowStub(40009)] = 164;
			idDisposed[ConditionSet.ShowStub(33935)] = 164;
			idDisposed[ConditionSet.ShowStub(40038)] = 165;
			idDisposed[ConditionSet.ShowStub(33967)] = 165;
			idDisposed[ConditionSet.ShowStub(40059)] = 166;
			idDisposed[ConditionSet.ShowStub(33392)] = 166;
			idDisposed[ConditionSet.ShowStub(40076)] = 167;
			idDisposed[ConditionSet.ShowStub(33991)] = 167;
			idDisposed[ConditionSet.ShowStub(40101)] = 168;
			idDisposed[ConditionSet.ShowStub(34063)] = 168;
			idDisposed[ConditionSet.ShowStub(40112)] = 169;
			idDisposed[ConditionSet.ShowStub(34008)] = 169;
			idDisposed[ConditionSet.ShowStub(40141)] = 170;
			idDisposed[ConditionSet.ShowStub(34021)] = 170;
			idDisposed[ConditionSet.ShowStub(40170)] = 171;
			idDisposed[ConditionSet.ShowStub(34044)] = 171;
			idDisposed[ConditionSet.ShowStub(40189)] = 172;
			idDisposed[ConditionSet.ShowStub(34131)] = 172;
			idDisposed[ConditionSet.ShowStub(40214)] = 173;
			idDisposed[ConditionSet.ShowStub(34076)] = 173;
			idDisposed[ConditionSet.ShowStub(40239)] = 174;
			idDisposed[ConditionSet.ShowStub(34089)] = 174;
			idDisposed[ConditionSet.ShowStub(40254)] = 175;
			idDisposed[ConditionSet.ShowStub(34112)] = 175;
			idDisposed[ConditionSet.ShowStub(40275)] = 176;
			idDisposed[ConditionSet.ShowStub(33618)] = 176;
			idDisposed[ConditionSet.ShowStub(40286)] = 177;
			idDisposed[ConditionSet.ShowStub(34144)] = 177;
			idDisposed[ConditionSet.ShowStub(40303)] = 178;
			idDisposed[ConditionSet.ShowStub(34212)] = 178;
			idDisposed[ConditionSet.ShowStub(40330)] = 179;
			idDisposed[ConditionSet.ShowStub(34157)] = 179;
			idDisposed[ConditionSet.ShowStub(40359)] = 180;
			idDisposed[ConditionSet.ShowStub(34170)] = 180;
			idDisposed[ConditionSet.ShowStub(38665)] = 181;
			idDisposed[ConditionSet.ShowStub(34225)] = 181;
			idDisposed[ConditionSet.ShowStub(38713)] = 182;
			idDisposed[ConditionSet.ShowStub(34193)] = 182;
			idDisposed[ConditionSet.ShowStub(40388)] = 183;
			// This is the later write for ShowStub(33836). It replaces the earlier 148, so a
			// lookup of that string returns 183.
			idDisposed[ConditionSet.ShowStub(33836)] = 183;
			// This is the later write for ShowStub(33573). It replaces the earlier 140 with 184,
			// and ShowStub(33433) is the other key for 184.
			idDisposed[ConditionSet.ShowStub(33573)] = 184;
			idDisposed[ConditionSet.ShowStub(33433)] = 184;
			idDisposed[ConditionSet.ShowStub(40403)] = 185;
			idDisposed[ConditionSet.ShowStub(34306)] = 185;
			idDisposed[ConditionSet.ShowStub(40424)] = 186;
			idDisposed[ConditionSet.ShowStub(34251)] = 186;
			idDisposed[ConditionSet.ShowStub(40443)] = 187;
			idDisposed[ConditionSet.ShowStub(34264)] = 187;
			idDisposed[ConditionSet.ShowStub(40468)] = 188;
			idDisposed[ConditionSet.ShowStub(34287)] = 188;
			idDisposed[ConditionSet.ShowStub(40493)] = 189;
			idDisposed[ConditionSet.ShowStub(34319)] = 189;
			idDisposed[ConditionSet.ShowStub(40514)] = 190;
			idDisposed[ConditionSet.ShowStub(33659)] = 190;
			idDisposed[ConditionSet.ShowStub(40541)] = 191;
			idDisposed[ConditionSet.ShowStub(33529)] = 191;
			idDisposed[ConditionSet.ShowStub(38795)] = 192;
			idDisposed[ConditionSet.ShowStub(34419)] = 192;
			idDisposed[ConditionSet.ShowStub(40566)] = 193;
			idDisposed[ConditionSet.ShowStub(34364)] = 193;
			idDisposed[ConditionSet.ShowStub(40585)] = 194;
			idDisposed[ConditionSet.ShowStub(34377)] = 194;
			idDisposed[ConditionSet.ShowStub(40610)] = 195;
			idDisposed[ConditionSet.ShowStub(34443)] = 195;
			idDisposed[ConditionSet.ShowStub(40637)] = 196;
			idDisposed[ConditionSet.ShowStub(34400)] = 196;
			idDisposed[ConditionSet.ShowStub(38646)] = 197;
			idDisposed[ConditionSet.ShowStub(34432)] = 197;
			idDisposed[ConditionSet.ShowStub(40664)] = 198;
			idDisposed[ConditionSet.ShowStub(33476)] = 198;
			idDisposed[ConditionSet.ShowStub(40687)] = 199;
			idDisposed[ConditionSet.ShowStub(34456)] = 199;
			idDisposed[ConditionSet.ShowStub(40710)] = 200;
			idDisposed[ConditionSet.ShowStub(34528)] = 200;
			idDisposed[ConditionSet.ShowStub(40733)] = 201;
			idDisposed[ConditionSet.ShowStub(34473)] = 201;
			idDisposed[ConditionSet.ShowStub(40760)] = 202;
			idDisposed[ConditionSet.ShowStub(34486)] = 202;
			idDisposed[ConditionSet.ShowStub(40787)] = 203;
			idDisposed[ConditionSet.ShowStub(34509)] = 203;
			idDisposed[ConditionSet.ShowStub(40814)] = 204;
			idDisposed[ConditionSet.ShowStub(34596)] = 204;
			idDisposed[ConditionSet.ShowStub(40837)] = 205;
			idDisposed[ConditionSet.ShowStub(34541)] = 205;
			idDisposed[ConditionSet.ShowStub(40862)] = 206;
			idDisposed[ConditionSet.ShowStub(34554)] = 206;
			idDisposed[ConditionSet.ShowStub(40885)] = 207;
			idDisposed[ConditionSet.ShowStub(34577)] = 207;
			// Code 208 has only this one key. It is the last single-key code before the pairs
			// resume at 209.
			idDisposed[ConditionSet.ShowStub(33829)] = 208;
			idDisposed[ConditionSet.ShowStub(40900)] = 209;
			idDisposed[ConditionSet.ShowStub(34609)] = 209;
			idDisposed[ConditionSet.ShowStub(38685)] = 210;
			idDisposed[ConditionSet.ShowStub(34677)] = 210;
			idDisposed[ConditionSet.ShowStub(40921)] = 211;
			idDisposed[ConditionSet.ShowStub(34622)] = 211;
			idDisposed[ConditionSet.ShowStub(40942)] = 212;
			idDisposed[ConditionSet.ShowStub(34635)] = 212;
			idDisposed[ConditionSet.ShowStub(40963)] = 213;
			idDisposed[ConditionSet.ShowStub(34690)] = 213;
			idDisposed[ConditionSet.ShowStub(40984)] = 214;
			idDisposed[ConditionSet.ShowStub(34658)] = 214;
			idDisposed[ConditionSet.ShowStub(41009)] = 215;
			// This is the second write for ShowStub(33691): with the same string, 152 becomes 215.
			// Moving this statement above the earlier one would reverse which value survives.
			idDisposed[ConditionSet.ShowStub(33691)] = 215;
			idDisposed[ConditionSet.ShowStub(41034)] = 216;
			idDisposed[ConditionSet.ShowStub(33511)] = 216;
			idDisposed[ConditionSet.ShowStub(41059)] = 217;
			idDisposed[ConditionSet.ShowStub(34771)] = 217;
			idDisposed[ConditionSet.ShowStub(41088)] = 218;
			idDisposed[ConditionSet.ShowStub(34716)] = 218;
			idDisposed[ConditionSet.ShowStub(41117)] = 219;
			idDisposed[ConditionSet.ShowStub(34729)] = 219;
			idDisposed[ConditionSet.ShowStub(41146)] = 220;
			idDisposed[ConditionSet.ShowStub(34752)] = 220;
			idDisposed[ConditionSet.ShowStub(41171)] = 221;
			idDisposed[ConditionSet.ShowStub(34784)] = 221;
			idDisposed[ConditionSet.ShowStub(41198)] = 222;
			// Code 222 is the highest value written. When the method returns, every key holds the
			// last value assigned to it above, and any other string is simply absent, so the
			// indexer throws KeyNotFoundException and TryGetValue returns false for it.
			idDisposed[ConditionSet.ShowStub(33736)] = 222;
		}
	}
}
