/*
 * Builds two static lookup tables that map strings obtained from ConditionSet.ShowStub to small
 * integer positions. NavigateControl fills nameDisposed and DeployTreeNode fills nextVersion, each
 * with a fresh Dictionary<string, int> and 223 assignments holding the values 0 through 222 in
 * order. The two methods pass the same ShowStub arguments in the same order except at position
 * 140, so the tables differ in a way that is easy to miss. Neither method reads the other's table
 * or depends on it having been built, so they can be called in either order. Repeated arguments
 * mean a table can hold fewer than 223 keys, because a later assignment replaces an earlier one.
 */
using System.Collections.Generic;
namespace SeldaZo
{
	partial class ToolboxLoader: QueueProvider
	{
		/// <summary>
		/// Rebuilds nameDisposed from scratch. Each call builds a new dictionary, so calling it
		/// again discards whatever the previous table held. A lookup for the string produced by
		/// ShowStub(31891) returns 0, and one for ShowStub(34797) returns 222. The stored value is
		/// the entry's position in this list and is not computed from the ShowStub argument, so
		/// reordering or inserting lines shifts every later value.
		/// </summary>
		static void NavigateControl ()
		{
			// The new dictionary is stored in the field before any entry is added. Code that reads
			// nameDisposed while this method is still running sees a partly filled table, not the
			// previous one.
			nameDisposed = new Dictionary<string, int> ();
			// Entries use the indexer rather than Add. An indexer assignment to a key that is
			// already present overwrites its value instead of throwing. This matters below, where
			// ShowStub(33004) is passed more than once and the last assignment decides the value.
			nameDisposed [ConditionSet.ShowStub (31891)] = 0;
			nameDisposed [ConditionSet.ShowStub (31902)] = 1;
			nameDisposed [ConditionSet.ShowStub (31915)] = 2;
			nameDisposed [ConditionSet.ShowStub (31932)] = 3;
			nameDisposed [ConditionSet.ShowStub (31953)] = 4;
			nameDisposed [ConditionSet.ShowStub (31966)] = 5;
			nameDisposed [ConditionSet.ShowStub (31981)] = 6;
			// The ShowStub arguments are not in ascending order, although the values are. Here
			// 32770 sits between 31981 and 32021, so the values cannot be recovered by sorting the
			// arguments; the mapping exists only as written.
			nameDisposed [ConditionSet.ShowStub (32770)] = 7;
			nameDisposed [ConditionSet.ShowStub (32021)] = 8;
			nameDisposed [ConditionSet.ShowStub (32040)] = 9;
			nameDisposed [ConditionSet.ShowStub (32061)] = 10;
			nameDisposed [ConditionSet.ShowStub (32078)] = 11;
			nameDisposed [ConditionSet.ShowStub (32087)] = 12;
			nameDisposed [ConditionSet.ShowStub (32098)] = 13;
			nameDisposed [ConditionSet.ShowStub (32111)] = 14;
			nameDisposed [ConditionSet.ShowStub (32124)] = 15;
			nameDisposed [ConditionSet.ShowStub (32135)] = 16;
			nameDisposed [ConditionSet.ShowStub (32144)] = 17;
			nameDisposed [ConditionSet.ShowStub (32151)] = 18;
			nameDisposed [ConditionSet.ShowStub (32158)] = 19;
			nameDisposed [ConditionSet.ShowStub (32169)] = 20;
			nameDisposed [ConditionSet.ShowStub (32178)] = 21;
			nameDisposed [ConditionSet.ShowStub (32187)] = 22;
			nameDisposed [ConditionSet.ShowStub (32194)] = 23;
			nameDisposed [ConditionSet.ShowStub (32205)] = 24;
			nameDisposed [ConditionSet.ShowStub (32216)] = 25;
			nameDisposed [ConditionSet.ShowStub (32225)] = 26;
			nameDisposed [ConditionSet.ShowStub (32236)] = 27;
			nameDisposed [ConditionSet.ShowStub (32255)] = 28;
			nameDisposed [ConditionSet.ShowStub (32264)] = 29;
			nameDisposed [ConditionSet.ShowStub (32275)] = 30;
			nameDisposed [ConditionSet.ShowStub (32290)] = 31;
			nameDisposed [ConditionSet.ShowStub (32307)] = 32;
			nameDisposed [ConditionSet.ShowStub (32312)] = 33;
			nameDisposed [ConditionSet.ShowStub (32315)] = 34;
			nameDisposed [ConditionSet.ShowStub (32318)] = 35;
			nameDisposed [ConditionSet.ShowStub (32321)] = 36;
			nameDisposed [ConditionSet.ShowStub (32324)] = 37;
			nameDisposed [ConditionSet.ShowStub (32327)] = 38;
			nameDisposed [ConditionSet.ShowStub (32330)] = 39;
			// A much smaller argument, 166, appears inside the run of 323xx arguments. Its value
			// is still positional: 40, the next number after 39.
			nameDisposed [ConditionSet.ShowStub (166)] = 40;
			nameDisposed [ConditionSet.ShowStub (32333)] = 41;
			nameDisposed [ConditionSet.ShowStub (32336)] = 42;
			nameDisposed [ConditionSet.ShowStub (32339)] = 43;
			nameDisposed [ConditionSet.ShowStub (32342)] = 44;
			nameDisposed [ConditionSet.ShowStub (32345)] = 45;
			nameDisposed [ConditionSet.ShowStub (32348)] = 46;
			nameDisposed [ConditionSet.ShowStub (32351)] = 47;
			nameDisposed [ConditionSet.ShowStub (32354)] = 48;
			nameDisposed [ConditionSet.ShowStub (32357)] = 49;
			nameDisposed [ConditionSet.ShowStub (32360)] = 50;
			nameDisposed [ConditionSet.ShowStub (32363)] = 51;
			nameDisposed [ConditionSet.ShowStub (32366)] = 52;
			nameDisposed [ConditionSet.ShowStub (32369)] = 53;
			// As at position 40, a small argument (163) receives the next value in sequence, 54.
			// The ShowStub argument never affects the number stored.
			nameDisposed [ConditionSet.ShowStub (163)] = 54;
			nameDisposed [ConditionSet.ShowStub (32372)] = 55;
			nameDisposed [ConditionSet.ShowStub (32375)] = 56;
			nameDisposed [ConditionSet.ShowStub (32378)] = 57;
			nameDisposed [ConditionSet.ShowStub (32381)] = 58;
			nameDisposed [ConditionSet.ShowStub (32384)] = 59;
			nameDisposed [ConditionSet.ShowStub (32407)] = 60;
			nameDisposed [ConditionSet.ShowStub (32426)] = 61;
			nameDisposed [ConditionSet.ShowStub (32451)] = 62;
			nameDisposed [ConditionSet.ShowStub (32474)] = 63;
			// The arguments jump ahead to 33192 for value 64 and then return to 32514 for 65. The
			// value column keeps counting upward by one regardless.
			nameDisposed [ConditionSet.ShowStub (33192)] = 64;
			nameDisposed [ConditionSet.ShowStub (32514)] = 65;
			nameDisposed [ConditionSet.ShowStub (32517)] = 66;
			nameDisposed [ConditionSet.ShowStub (32520)] = 67;
			// Two more out-of-run arguments, 30634 here and 31032 at value 71, still receive
			// consecutive values.
			nameDisposed [ConditionSet.ShowStub (30634)] = 68;
			nameDisposed [ConditionSet.ShowStub (32523)] = 69;
			nameDisposed [ConditionSet.ShowStub (32526)] = 70;
			nameDisposed [ConditionSet.ShowStub (31032)] = 71;
			nameDisposed [ConditionSet.ShowStub (32529)] = 72;
			nameDisposed [ConditionSet.ShowStub (32532)] = 73;
			nameDisposed [ConditionSet.ShowStub (32535)] = 74;
			nameDisposed [ConditionSet.ShowStub (32538)] = 75;
			nameDisposed [ConditionSet.ShowStub (32541)] = 76;
			nameDisposed [ConditionSet.ShowStub (32544)] = 77;
			nameDisposed [ConditionSet.ShowStub (32547)] = 78;
			nameDisposed [ConditionSet.ShowStub (32550)] = 79;
			nameDisposed [ConditionSet.ShowStub (32553)] = 80;
			nameDisposed [ConditionSet.ShowStub (32556)] = 81;
			nameDisposed [ConditionSet.ShowStub (32559)] = 82;
			nameDisposed [ConditionSet.ShowStub (32562)] = 83;
			nameDisposed [ConditionSet.ShowStub (32565)] = 84;
			nameDisposed [ConditionSet.ShowStub (32568)] = 85;
			nameDisposed [ConditionSet.ShowStub (32571)] = 86;
			nameDisposed [ConditionSet.ShowStub (32574)] = 87;
			nameDisposed [ConditionSet.ShowStub (32577)] = 88;
			nameDisposed [ConditionSet.ShowStub (32580)] = 89;
			nameDisposed [ConditionSet.ShowStub (32583)] = 90;
			nameDisposed [ConditionSet.ShowStub (32586)] = 91;
			nameDisposed [ConditionSet.ShowStub (32605)] = 92;
			nameDisposed [ConditionSet.ShowStub (32612)] = 93;
			nameDisposed [ConditionSet.ShowStub (32633)] = 94;
			// The first write under ShowStub(33004), with value 95. The same argument is passed
			// again for 97, 109, 111, 112, 117 and 125. If the calls return equal strings, each
			// later write replaces the earlier one and the key ends up at 125. Values 95, 97, 109,
			// 111, 112 and 117 are then not reachable from any key in nameDisposed.
			nameDisposed [ConditionSet.ShowStub (33004)] = 95;
			nameDisposed [ConditionSet.ShowStub (38978)] = 96;
			// A second write under ShowStub(33004) that replaces 95 with 97. This happens because
			// the indexer is used, as noted at the first entry.
			nameDisposed [ConditionSet.ShowStub (33004)] = 97;
			nameDisposed [ConditionSet.ShowStub (33017)] = 98;
			nameDisposed [ConditionSet.ShowStub (32725)] = 99;
			nameDisposed [ConditionSet.ShowStub (33046)] = 100;
			nameDisposed [ConditionSet.ShowStub (33127)] = 101;
			nameDisposed [ConditionSet.ShowStub (32924)] = 102;
			nameDisposed [ConditionSet.ShowStub (32937)] = 103;
			nameDisposed [ConditionSet.ShowStub (33214)] = 104;
			nameDisposed [ConditionSet.ShowStub (33144)] = 105;
			nameDisposed [ConditionSet.ShowStub (34238)] = 106;
			nameDisposed [ConditionSet.ShowStub (32845)] = 107;
			nameDisposed [ConditionSet.ShowStub (33446)] = 108;
			// Again ShowStub(33004), now replacing 97 with 109. Under the equal-string assumption,
			// the table has still gained no new key here.
			nameDisposed [ConditionSet.ShowStub (33004)] = 109;
			nameDisposed [ConditionSet.ShowStub (34351)] = 110;
			// Two consecutive writes under ShowStub(33004), with 111 and then 112. The second
			// immediately overwrites the first, so 111 is never visible after this method returns.
			nameDisposed [ConditionSet.ShowStub (33004)] = 111;
			nameDisposed [ConditionSet.ShowStub (33004)] = 112;
			nameDisposed [ConditionSet.ShowStub (32495)] = 113;
			// Argument 32000 lies numerically between entries near the start of the table but is
			// placed at value 114. The value depends on the line's position, not on its argument.
			nameDisposed [ConditionSet.ShowStub (32000)] = 114;
			nameDisposed [ConditionSet.ShowStub (32793)] = 115;
			nameDisposed [ConditionSet.ShowStub (33071)] = 116;
			// ShowStub(33004) again, with 117. Only the write at 125 further down survives.
			nameDisposed [ConditionSet.ShowStub (33004)] = 117;
			nameDisposed [ConditionSet.ShowStub (32911)] = 118;
			nameDisposed [ConditionSet.ShowStub (33379)] = 119;
			nameDisposed [ConditionSet.ShowStub (33235)] = 120;
			nameDisposed [ConditionSet.ShowStub (33599)] = 121;
			nameDisposed [ConditionSet.ShowStub (34703)] = 122;
			nameDisposed [ConditionSet.ShowStub (32872)] = 123;
			nameDisposed [ConditionSet.ShowStub (33524)] = 124;
			// This is the last of the seven writes under ShowStub(33004), so that key maps to 125
			// when the method returns. If every other argument yields a distinct string,
			// nameDisposed ends with 217 keys: 223 writes minus 6 overwrites.
			nameDisposed [ConditionSet.ShowStub (33004)] = 125;
			nameDisposed [ConditionSet.ShowStub (34816)] = 126;
			nameDisposed [ConditionSet.ShowStub (34332)] = 127;
			nameDisposed [ConditionSet.ShowStub (32654)] = 128;
			nameDisposed [ConditionSet.ShowStub (32675)] = 129;
			nameDisposed [ConditionSet.ShowStub (32684)] = 130;
			nameDisposed [ConditionSet.ShowStub (32753)] = 131;
			nameDisposed [ConditionSet.ShowStub (32718)] = 132;
			nameDisposed [ConditionSet.ShowStub (33704)] = 133;
			nameDisposed [ConditionSet.ShowStub (32738)] = 134;
			nameDisposed [ConditionSet.ShowStub (33289)] = 135;
			nameDisposed [ConditionSet.ShowStub (33880)] = 136;
			nameDisposed [ConditionSet.ShowStub (33397)] = 137;
			nameDisposed [ConditionSet.ShowStub (32818)] = 138;
			nameDisposed [ConditionSet.ShowStub (33573)] = 139;
			// Position 140 maps ShowStub(33818) here. DeployTreeNode uses ShowStub(32098) at the
			// same position instead, so a string found in one table may be missing from the other
			// or carry a different value.
			nameDisposed [ConditionSet.ShowStub (33818)] = 140;
			nameDisposed [ConditionSet.ShowStub (33797)] = 141;
			nameDisposed [ConditionSet.ShowStub (33246)] = 142;
			nameDisposed [ConditionSet.ShowStub (33723)] = 143;
			nameDisposed [ConditionSet.ShowStub (33640)] = 144;
			nameDisposed [ConditionSet.ShowStub (33774)] = 145;
			nameDisposed [ConditionSet.ShowStub (33853)] = 146;
			nameDisposed [ConditionSet.ShowStub (33203)] = 147;
			nameDisposed [ConditionSet.ShowStub (33594)] = 148;
			nameDisposed [ConditionSet.ShowStub (32985)] = 149;
			nameDisposed [ConditionSet.ShowStub (32956)] = 150;
			nameDisposed [ConditionSet.ShowStub (33315)] = 151;
			nameDisposed [ConditionSet.ShowStub (33550)] = 152;
			nameDisposed [ConditionSet.ShowStub (33451)] = 153;
			nameDisposed [ConditionSet.ShowStub (33098)] = 154;
			nameDisposed [ConditionSet.ShowStub (33670)] = 155;
			nameDisposed [ConditionSet.ShowStub (33625)] = 156;
			nameDisposed [ConditionSet.ShowStub (33747)] = 157;
			nameDisposed [ConditionSet.ShowStub (33167)] = 158;
			nameDisposed [ConditionSet.ShowStub (33954)] = 159;
			nameDisposed [ConditionSet.ShowStub (33899)] = 160;
			nameDisposed [ConditionSet.ShowStub (33912)] = 161;
			nameDisposed [ConditionSet.ShowStub (33978)] = 162;
			nameDisposed [ConditionSet.ShowStub (33935)] = 163;
			nameDisposed [ConditionSet.ShowStub (33967)] = 164;
			nameDisposed [ConditionSet.ShowStub (33392)] = 165;
			nameDisposed [ConditionSet.ShowStub (33991)] = 166;
			nameDisposed [ConditionSet.ShowStub (34063)] = 167;
			nameDisposed [ConditionSet.ShowStub (34008)] = 168;
			nameDisposed [ConditionSet.ShowStub (34021)] = 169;
			nameDisposed [ConditionSet.ShowStub (34044)] = 170;
			nameDisposed [ConditionSet.ShowStub (34131)] = 171;
			nameDisposed [ConditionSet.ShowStub (34076)] = 172;
			nameDisposed [ConditionSet.ShowStub (34089)] = 173;
			nameDisposed [ConditionSet.ShowStub (34112)] = 174;
			// The arguments keep their own irregular order (33618 between 34112 and 34144) while
			// the values continue from 174 to 175. Adding a line anywhere above shifts every value
			// from that point on.
			nameDisposed [ConditionSet.ShowStub (33618)] = 175;
			nameDisposed [ConditionSet.ShowStub (34144)] = 176;
			nameDisposed [ConditionSet.ShowStub (34212)] = 177;
			nameDisposed [ConditionSet.ShowStub (34157)] = 178;
			nameDisposed [ConditionSet.ShowStub (34170)] = 179;
			nameDisposed [ConditionSet.ShowStub (34225)] = 180;
			nameDisposed [ConditionSet.ShowStub (34193)] = 181;
			nameDisposed [ConditionSet.ShowStub (33836)] = 182;
			nameDisposed [ConditionSet.ShowStub (33433)] = 183;
			nameDisposed [ConditionSet.ShowStub (34306)] = 184;
			nameDisposed [ConditionSet.ShowStub (34251)] = 185;
			nameDisposed [ConditionSet.ShowStub (34264)] = 186;
			nameDisposed [ConditionSet.ShowStub (34287)] = 187;
			nameDisposed [ConditionSet.ShowStub (34319)] = 188;
			nameDisposed [ConditionSet.ShowStub (33659)] = 189;
			nameDisposed [ConditionSet.ShowStub (33529)] = 190;
			nameDisposed [ConditionSet.ShowStub (34419)] = 191;
			nameDisposed [ConditionSet.ShowStub (34364)] = 192;
			nameDisposed [ConditionSet.ShowStub (34377)] = 193;
			nameDisposed [ConditionSet.ShowStub (34443)] = 194;
			nameDisposed [ConditionSet.ShowStub (34400)] = 195;
			nameDisposed [ConditionSet.ShowStub (34432)] = 196;
			nameDisposed [ConditionSet.ShowStub (33476)] = 197;
			nameDisposed [ConditionSet.ShowStub (34456)] = 198;
			nameDisposed [ConditionSet.ShowStub (34528)] = 199;
			nameDisposed [ConditionSet.ShowStub (34473)] = 200;
			nameDisposed [ConditionSet.ShowStub (34486)] = 201;
			nameDisposed [ConditionSet.ShowStub (34509)] = 202;
			nameDisposed [ConditionSet.ShowStub (34596)] = 203;
			nameDisposed [ConditionSet.ShowStub (34541)] = 204;
			nameDisposed [ConditionSet.ShowStub (34554)] = 205;
			nameDisposed [ConditionSet.ShowStub (34577)] = 206;
			// Argument 33829 at value 207 is near ShowStub(33836) at 182 but is a separate call
			// and, with distinct strings, a separate key.
			nameDisposed [ConditionSet.ShowStub (33829)] = 207;
			nameDisposed [ConditionSet.ShowStub (34609)] = 208;
			nameDisposed [ConditionSet.ShowStub (34677)] = 209;
			nameDisposed [ConditionSet.ShowStub (34622)] = 210;
			nameDisposed [ConditionSet.ShowStub (34635)] = 211;
			nameDisposed [ConditionSet.ShowStub (34690)] = 212;
			nameDisposed [ConditionSet.ShowStub (34658)] = 213;
			nameDisposed [ConditionSet.ShowStub (33691)] = 214;
			nameDisposed [ConditionSet.ShowStub (33511)] = 215;
			nameDisposed [ConditionSet.ShowStub (34771)] = 216;
			nameDisposed [ConditionSet.ShowStub (34716)] = 217;
			nameDisposed [ConditionSet.ShowStub (34729)] = 218;
			nameDisposed [ConditionSet.ShowStub (34752)] = 219;
			nameDisposed [ConditionSet.ShowStub (34784)] = 220;
			nameDisposed [ConditionSet.ShowStub (33736)] = 221;
			// Last entry; it sets the highest value, 222. Any caller that uses these values as an
			// index into a sequence needs at least 223 slots to reach it.
			nameDisposed [ConditionSet.ShowStub (34797)] = 222;
		}
		/// <summary>
		/// Rebuilds nextVersion with the same pattern as NavigateControl: a fresh dictionary filled
		/// by indexer writes whose values count 0 through 222 in line order. It repeats the same
		/// 223 ShowStub calls on every invocation and does not reuse results from nameDisposed, so
		/// the two tables are independent objects. The only positional difference is at 140,
		/// described there.
		/// </summary>
		static void DeployTreeNode ()
		{
			// As in NavigateControl, the field is replaced before it is filled, so readers during
			// the fill see the new, incomplete dictionary.
			nextVersion = new Dictionary<string, int> ();
			// Identical to the first entry of nameDisposed: the ShowStub(31891) string maps to 0.
			// The indexer overwrites on a repeated key instead of throwing, which the repeated
			// arguments below depend on.
			nextVersion [ConditionSet.ShowStub (31891)] = 0;
			nextVersion [ConditionSet.ShowStub (31902)] = 1;
			nextVersion [ConditionSet.ShowStub (31915)] = 2;
			nextVersion [ConditionSet.ShowStub (31932)] = 3;
			nextVersion [ConditionSet.ShowStub (31953)] = 4;
			nextVersion [ConditionSet.ShowStub (31966)] = 5;
			nextVersion [ConditionSet.ShowStub (31981)] = 6;
			nextVersion [ConditionSet.ShowStub (32770)] = 7;
			nextVersion [ConditionSet.ShowStub (32021)] = 8;
			nextVersion [ConditionSet.ShowStub (32040)] = 9;
			nextVersion [ConditionSet.ShowStub (32061)] = 10;
			nextVersion [ConditionSet.ShowStub (32078)] = 11;
			nextVersion [ConditionSet.ShowStub (32087)] = 12;
			// ShowStub(32098) gets 13 here, but the same argument is written again at position 140
			// below. If both calls return equal strings, the key ends at 140 in nextVersion, while
			// in nameDisposed it keeps 13.
			nextVersion [ConditionSet.ShowStub (32098)] = 13;
			nextVersion [ConditionSet.ShowStub (32111)] = 14;
			nextVersion [ConditionSet.ShowStub (32124)] = 15;
			nextVersion [ConditionSet.ShowStub (32135)] = 16;
			nextVersion [ConditionSet.ShowStub (32144)] = 17;
			nextVersion [ConditionSet.ShowStub (32151)] = 18;
			nextVersion [ConditionSet.ShowStub (32158)] = 19;
			nextVersion [ConditionSet.ShowStub (32169)] = 20;
			nextVersion [ConditionSet.ShowStub (32178)] = 21;
			nextVersion [ConditionSet.ShowStub (32187)] = 22;
			nextVersion [ConditionSet.ShowStub (32194)] = 23;
			nextVersion [ConditionSet.ShowStub (32205)] = 24;
			nextVersion [ConditionSet.ShowStub (32216)] = 25;
			nextVersion [ConditionSet.ShowStub (32225)] = 26;
			nextVersion [ConditionSet.ShowStub (32236)] = 27;
			nextVersion [ConditionSet.ShowStub (32255)] = 28;
			nextVersion [ConditionSet.ShowStub (32264)] = 29;
			nextVersion [ConditionSet.ShowStub (32275)] = 30;
			nextVersion [ConditionSet.ShowStub (32290)] = 31;
			nextVersion [ConditionSet.ShowStub (32307)] = 32;
			nextVersion [ConditionSet.ShowStub (32312)] = 33;
			nextVersion [ConditionSet.ShowStub (32315)] = 34;
			nextVersion [ConditionSet.ShowStub (32318)] = 35;
			nextVersion [ConditionSet.ShowStub (32321)] = 36;
			nextVersion [ConditionSet.ShowStub (32324)] = 37;
			nextVersion [ConditionSet.ShowStub (32327)] = 38;
			nextVersion [ConditionSet.ShowStub (32330)] = 39;
			// Small argument 166 gets value 40, matching nameDisposed at the same position.
			nextVersion [ConditionSet.ShowStub (166)] = 40;
			nextVersion [ConditionSet.ShowStub (32333)] = 41;
			nextVersion [ConditionSet.ShowStub (32336)] = 42;
			nextVersion [ConditionSet.ShowStub (32339)] = 43;
			nextVersion [ConditionSet.ShowStub (32342)] = 44;
			nextVersion [ConditionSet.ShowStub (32345)] = 45;
			nextVersion [ConditionSet.ShowStub (32348)] = 46;
			nextVersion [ConditionSet.ShowStub (32351)] = 47;
			nextVersion [ConditionSet.ShowStub (32354)] = 48;
			nextVersion [ConditionSet.ShowStub (32357)] = 49;
			nextVersion [ConditionSet.ShowStub (32360)] = 50;
			nextVersion [ConditionSet.ShowStub (32363)] = 51;
			nextVersion [ConditionSet.ShowStub (32366)] = 52;
			nextVersion [ConditionSet.ShowStub (32369)] = 53;
			nextVersion [ConditionSet.ShowStub (163)] = 54;
			nextVersion [ConditionSet.ShowStub (32372)] = 55;
			nextVersion [ConditionSet.ShowStub (32375)] = 56;
			nextVersion [ConditionSet.ShowStub (32378)] = 57;
			nextVersion [ConditionSet.ShowStub (32381)] = 58;
			nextVersion [ConditionSet.ShowStub (32384)] = 59;
			nextVersion [ConditionSet.ShowStub (32407)] = 60;
			nextVersion [ConditionSet.ShowStub (32426)] = 61;
			nextVersion [ConditionSet.ShowStub (32451)] = 62;
			nextVersion [ConditionSet.ShowStub (32474)] = 63;
			nextVersion [ConditionSet.ShowStub (33192)] = 64;
			nextVersion [ConditionSet.ShowStub (32514)] = 65;
			nextVersion [ConditionSet.ShowStub (32517)] = 66;
			nextVersion [ConditionSet.ShowStub (32520)] = 67;
			// Out-of-run arguments 30634 (value 68) and 31032 (value 71) match their positions in
			// nameDisposed, so lookups of these two strings agree between the tables.
			nextVersion [ConditionSet.ShowStub (30634)] = 68;
			nextVersion [ConditionSet.ShowStub (32523)] = 69;
			nextVersion [ConditionSet.ShowStub (32526)] = 70;
			nextVersion [ConditionSet.ShowStub (31032)] = 71;
			nextVersion [ConditionSet.ShowStub (32529)] = 72;
			nextVersion [ConditionSet.ShowStub (32532)] = 73;
			nextVersion [ConditionSet.ShowStub (32535)] = 74;
			nextVersion [ConditionSet.ShowStub (32538)] = 75;
			nextVersion [ConditionSet.ShowStub (32541)] = 76;
			nextVersion [ConditionSet.ShowStub (32544)] = 77;
			nextVersion [ConditionSet.ShowStub (32547)] = 78;
			nextVersion [ConditionSet.ShowStub (32550)] = 79;
			nextVersion [ConditionSet.ShowStub (32553)] = 80;
			nextVersion [ConditionSet.ShowStub (32556)] = 81;
			nextVersion [ConditionSet.ShowStub (32559)] = 82;
			nextVersion [ConditionSet.ShowStub (32562)] = 83;
			nextVersion [ConditionSet.ShowStub (32565)] = 84;
			nextVersion [ConditionSet.ShowStub (32568)] = 85;
			nextVersion [ConditionSet.ShowStub (32571)] = 86;
			nextVersion [ConditionSet.ShowStub (32574)] = 87;
			nextVersion [ConditionSet.ShowStub (32577)] = 88;
			nextVersion [ConditionSet.ShowStub (32580)] = 89;
			nextVersion [ConditionSet.ShowStub (32583)] = 90;
			nextVersion [ConditionSet.ShowStub (32586)] = 91;
			nextVersion [ConditionSet.ShowStub (32605)] = 92;
			nextVersion [ConditionSet.ShowStub (32612)] = 93;
			nextVersion [ConditionSet.ShowStub (32633)] = 94;
			// The first of seven writes under ShowStub(33004), at 95, 97, 109, 111, 112, 117 and
			// 125, as in nameDisposed. With equal strings, the key ends at 125.
			nextVersion [ConditionSet.ShowStub (33004)] = 95;
			nextVersion [ConditionSet.ShowStub (38978)] = 96;
			nextVersion [ConditionSet.ShowStub (33004)] = 97;
			nextVersion [ConditionSet.ShowStub (33017)] = 98;
			nextVersion [ConditionSet.ShowStub (32725)] = 99;
			nextVersion [ConditionSet.ShowStub (33046)] = 100;
			nextVersion [ConditionSet.ShowStub (33127)] = 101;
			nextVersion [ConditionSet.ShowStub (32924)] = 102;
			nextVersion [ConditionSet.ShowStub (32937)] = 103;
			nextVersion [ConditionSet.ShowStub (33214)] = 104;
			nextVersion [ConditionSet.ShowStub (33144)] = 105;
			nextVersion [ConditionSet.ShowStub (34238)] = 106;
			nextVersion [ConditionSet.ShowStub (32845)] = 107;
			nextVersion [ConditionSet.ShowStub (33446)] = 108;
			nextVersion [ConditionSet.ShowStub (33004)] = 109;
			nextVersion [ConditionSet.ShowStub (34351)] = 110;
			// Consecutive writes under ShowStub(33004) with 111 and then 112. Only the final write
			// at 125 remains after the method finishes.
			nextVersion [ConditionSet.ShowStub (33004)] = 111;
			nextVersion [ConditionSet.ShowStub (33004)] = 112;
			nextVersion [ConditionSet.ShowStub (32495)] = 113;
			nextVersion [ConditionSet.ShowStub (32000)] = 114;
			nextVersion [ConditionSet.ShowStub (32793)] = 115;
			nextVersion [ConditionSet.ShowStub (33071)] = 116;
			nextVersion [ConditionSet.ShowStub (33004)] = 117;
			nextVersion [ConditionSet.ShowStub (32911)] = 118;
			nextVersion [ConditionSet.ShowStub (33379)] = 119;
			nextVersion [ConditionSet.ShowStub (33235)] = 120;
			nextVersion [ConditionSet.ShowStub (33599)] = 121;
			nextVersion [ConditionSet.ShowStub (34703)] = 122;
			nextVersion [ConditionSet.ShowStub (32872)] = 123;
			nextVersion [ConditionSet.ShowStub (33524)] = 124;
			// Last write under ShowStub(33004), value 125. This is the value a lookup of that
			// string returns in nextVersion, the same as in nameDisposed.
			nextVersion [ConditionSet.ShowStub (33004)] = 125;
			nextVersion [ConditionSet.ShowStub (34816)] = 126;
			nextVersion [ConditionSet.ShowStub (34332)] = 127;
			nextVersion [ConditionSet.ShowStub (32654)] = 128;
			nextVersion [ConditionSet.ShowStub (32675)] = 129;
			nextVersion [ConditionSet.ShowStub (32684)] = 130;
			nextVersion [ConditionSet.ShowStub (32753)] = 131;
			nextVersion [ConditionSet.ShowStub (32718)] = 132;
			nextVersion [ConditionSet.ShowStub (33704)] = 133;
			nextVersion [ConditionSet.ShowStub (32738)] = 134;
			nextVersion [ConditionSet.ShowStub (33289)] = 135;
			nextVersion [ConditionSet.ShowStub (33880)] = 136;
			nextVersion [ConditionSet.ShowStub (33397)] = 137;
			nextVersion [ConditionSet.ShowStub (32818)] = 138;
			nextVersion [ConditionSet.ShowStub (33573)] = 139;
			// Here position 140 passes 32098 where nameDisposed passes 33818. This repeats the
			// argument from value 13, so the key keeps 140, not 13. The ShowStub(33818) string is
			// never added to nextVersion, and with distinct strings otherwise the table holds 216
			// keys: 223 writes minus 6 overwrites for 33004 and 1 for 32098.
			nextVersion [ConditionSet.ShowStub (32098)] = 140;
			nextVersion [ConditionSet.ShowStub (33797)] = 141;
			nextVersion [ConditionSet.ShowStub (33246)] = 142;
			nextVersion [ConditionSet.ShowStub (33723)] = 143;
			nextVersion [ConditionSet.ShowStub (33640)] = 144;
			nextVersion [ConditionSet.ShowStub (33774)] = 145;
			nextVersion [ConditionSet.ShowStub (33853)] = 146;
			nextVersion [ConditionSet.ShowStub (33203)] = 147;
			nextVersion [ConditionSet.ShowStub (33594)] = 148;
			nextVersion [ConditionSet.ShowStub (32985)] = 149;
			nextVersion [ConditionSet.ShowStub (32956)] = 150;
			nextVersion [ConditionSet.ShowStub (33315)] = 151;
			nextVersion [ConditionSet.ShowStub (33550)] = 152;
			nextVersion [ConditionSet.ShowStub (33451)] = 153;
			nextVersion [ConditionSet.ShowStub (33098)] = 154;
			nextVersion [ConditionSet.ShowStub (33670)] = 155;
			nextVersion [ConditionSet.ShowStub (33625)] = 156;
			nextVersion [ConditionSet.ShowStub (33747)] = 157;
			nextVersion [ConditionSet.ShowStub (33167)] = 158;
			nextVersion [ConditionSet.ShowStub (33954)] = 159;
			nextVersion [ConditionSet.ShowStub (33899)] = 160;
			nextVersion [ConditionSet.ShowStub (33912)] = 161;
			nextVersion [ConditionSet.ShowStub (33978)] = 162;
			nextVersion [ConditionSet.ShowStub (33935)] = 163;
			nextVersion [ConditionSet.ShowStub (33967)] = 164;
			nextVersion [ConditionSet.ShowStub (33392)] = 165;
			nextVersion [ConditionSet.ShowStub (33991)] = 166;
			nextVersion [ConditionSet.ShowStub (34063)] = 167;
			nextVersion [ConditionSet.ShowStub (34008)] = 168;
			nextVersion [ConditionSet.ShowStub (34021)] = 169;
			nextVersion [ConditionSet.ShowStub (34044)] = 170;
			nextVersion [ConditionSet.ShowStub (34131)] = 171;
			nextVersion [ConditionSet.ShowStub (34076)] = 172;
			nextVersion [ConditionSet.ShowStub (34089)] = 173;
			nextVersion [ConditionSet.ShowStub (34112)] = 174;
			// Argument 33618 takes value 175, as in nameDisposed. From position 141 onward, the
			// two tables receive the same argument at each position.
			nextVersion [ConditionSet.ShowStub (33618)] = 175;
			nextVersion [ConditionSet.ShowStub (34144)] = 176;
			nextVersion [ConditionSet.ShowStub (34212)] = 177;
			nextVersion [ConditionSet.ShowStub (34157)] = 178;
			nextVersion [ConditionSet.ShowStub (34170)] = 179;
			nextVersion [ConditionSet.ShowStub (34225)] = 180;
			nextVersion [ConditionSet.ShowStub (34193)] = 181;
			nextVersion [ConditionSet.ShowStub (33836)] = 182;
			nextVersion [ConditionSet.ShowStub (33433)] = 183;
			nextVersion [ConditionSet.ShowStub (34306)] = 184;
			nextVersion [ConditionSet.ShowStub (34251)] = 185;
			nextVersion [ConditionSet.ShowStub (34264)] = 186;
			nextVersion [ConditionSet.ShowStub (34287)] = 187;
			nextVersion [ConditionSet.ShowStub (34319)] = 188;
			nextVersion [ConditionSet.ShowStub (33659)] = 189;
			nextVersion [ConditionSet.ShowStub (33529)] = 190;
			nextVersion [ConditionSet.ShowStub (34419)] = 191;
			nextVersion [ConditionSet.ShowStub (34364)] = 192;
			nextVersion [ConditionSet.ShowStub (34377)] = 193;
			nextVersion [ConditionSet.ShowStub (34443)] = 194;
			nextVersion [ConditionSet.ShowStub (34400)] = 195;
			nextVersion [ConditionSet.ShowStub (34432)] = 196;
			nextVersion [ConditionSet.ShowStub (33476)] = 197;
			nextVersion [ConditionSet.ShowStub (34456)] = 198;
			nextVersion [ConditionSet.ShowStub (34528)] = 199;
			nextVersion [ConditionSet.ShowStub (34473)] = 200;
			nextVersion [ConditionSet.ShowStub (34486)] = 201;
			nextVersion [ConditionSet.ShowStub (34509)] = 202;
			nextVersion [ConditionSet.ShowStub (34596)] = 203;
			nextVersion [ConditionSet.ShowStub (34541)] = 204;
			nextVersion [ConditionSet.ShowStub (34554)] = 205;
			nextVersion [ConditionSet.ShowStub (34577)] = 206;
			// Value 207 for ShowStub(33829), matching nameDisposed. Lines after position 140 line
			// up one for one with the first method.
			nextVersion [ConditionSet.ShowStub (33829)] = 207;
			nextVersion [ConditionSet.ShowStub (34609)] = 208;
			nextVersion [ConditionSet.ShowStub (34677)] = 209;
			nextVersion [ConditionSet.ShowStub (34622)] = 210;
			nextVersion [ConditionSet.ShowStub (34635)] = 211;
			nextVersion [ConditionSet.ShowStub (34690)] = 212;
			nextVersion [ConditionSet.ShowStub (34658)] = 213;
			nextVersion [ConditionSet.ShowStub (33691)] = 214;
			nextVersion [ConditionSet.ShowStub (33511)] = 215;
			nextVersion [ConditionSet.ShowStub (34771)] = 216;
			nextVersion [ConditionSet.ShowStub (34716)] = 217;
			nextVersion [ConditionSet.ShowStub (34729)] = 218;
			nextVersion [ConditionSet.ShowStub (34752)] = 219;
			nextVersion [ConditionSet.ShowStub (34784)] = 220;
			nextVersion [ConditionSet.ShowStub (33736)] = 221;
			// Final entry with the highest value, 222, identical to the last line of
			// NavigateControl. Both tables therefore use the same value range 0 to 222 even though
			// their key sets differ.
			nextVersion [ConditionSet.ShowStub (34797)] = 222;
		}
	}
}
