/*
 * Builds a static lookup table, rootOutput, that maps strings produced by
 * DeviceHelper.DisconnectOutline to integer positions from 0 to 222. The single method
 * AllocateMemory creates a fresh Dictionary<string, int> and fills it entry by entry. For each
 * entry, it turns a numeric argument into a key through DisconnectOutline and stores the entry's
 * position as the value. Each call replaces the whole map, so code reading rootOutput sees entries
 * only after this method has run. Every entry is written through the indexer, so a key that comes
 * back more than once keeps only its last value instead of raising an error.
 */
using System.Collections.Generic;
	
namespace SeldaZo 
{
	internal partial class QueueSite : SeldaZo.ActivatorCollection
	{
	/// <summary>
	/// Returns nothing and works only by replacing the static field rootOutput, so its result is
	/// the map left there when it finishes. Each call starts from an empty map, so entries that
	/// other code added to rootOutput are lost once this runs again. It is private and static, so
	/// it can be reached only from inside QueueSite.
	/// </summary>
	private static void AllocateMemory()
	{
	// The field points at the new, empty map before any entry is written, so the map is filled in
	// place through the field. The parameterless constructor uses the default string comparer,
	// which matches keys by exact, case-sensitive ordinal comparison. No starting capacity is
	// given, so the map grows as the entries below are added.
	QueueSite.rootOutput = new System.Collections.Generic.Dictionary<string, int>();
	// Every entry follows one pattern: the int passed to DeviceHelper.DisconnectOutline produces
	// the key, and the value is the entry's position in this sequence. Here the key built from
	// 31891 gets 0, and the next one, from 31902, gets 1. If DisconnectOutline returned null, the
	// indexer would throw ArgumentNullException, and rootOutput would keep only the entries
	// written so far.
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(31891)] = 0;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(31902)] = 1;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(31915)] = 2;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(31932)] = 3;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(31953)] = 4;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(31966)] = 5;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(31981)] = 6;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(32770)] = 7;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(32021)] = 8;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(32040)] = 9;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(32061)] = 10;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(32078)] = 11;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(32087)] = 12;
	// The argument 32098 returns later with the value 140. Unlike Add, the indexer setter
	// overwrites rather than throwing. So if both calls yield the same string, the key ends with
	// 140 and the 13 stored here does not survive.
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(32098)] = 13;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(32111)] = 14;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(32124)] = 15;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(32135)] = 16;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(32144)] = 17;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(32151)] = 18;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(32158)] = 19;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(32169)] = 20;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(32178)] = 21;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(32187)] = 22;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(32194)] = 23;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(32205)] = 24;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(32216)] = 25;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(32225)] = 26;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(32236)] = 27;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(32255)] = 28;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(32264)] = 29;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(32275)] = 30;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(32290)] = 31;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(32307)] = 32;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(32312)] = 33;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(32315)] = 34;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(32318)] = 35;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(32321)] = 36;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(32324)] = 37;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(32327)] = 38;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(32330)] = 39;
	// Arguments do not rise steadily; 166 here, and 163 a few entries on, sit far below their
	// neighbours. Values are literal numbers, not computed from the argument. Inserting or
	// removing a line leaves the later values unchanged and opens a gap or a repeat in the 0 to
	// 222 range instead.
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(166)] = 40;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(32333)] = 41;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(32336)] = 42;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(32339)] = 43;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(32342)] = 44;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(32345)] = 45;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(32348)] = 46;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(32351)] = 47;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(32354)] = 48;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(32357)] = 49;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(32360)] = 50;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(32363)] = 51;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(32366)] = 52;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(32369)] = 53;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(163)] = 54;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(32372)] = 55;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(32375)] = 56;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(32378)] = 57;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(32381)] = 58;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(32384)] = 59;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(32407)] = 60;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(32426)] = 61;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(32451)] = 62;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(32474)] = 63;
	// 33192 sits out of step with the surrounding arguments, which climb by three. The order of
	// calls matters only for repeated keys, where the last write wins.
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(33192)] = 64;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(32514)] = 65;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(32517)] = 66;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(32520)] = 67;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(30634)] = 68;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(32523)] = 69;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(32526)] = 70;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(31032)] = 71;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(32529)] = 72;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(32532)] = 73;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(32535)] = 74;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(32538)] = 75;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(32541)] = 76;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(32544)] = 77;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(32547)] = 78;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(32550)] = 79;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(32553)] = 80;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(32556)] = 81;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(32559)] = 82;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(32562)] = 83;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(32565)] = 84;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(32568)] = 85;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(32571)] = 86;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(32574)] = 87;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(32577)] = 88;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(32580)] = 89;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(32583)] = 90;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(32586)] = 91;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(32605)] = 92;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(32612)] = 93;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(32633)] = 94;
	// The first of seven calls with 33004, which recur with 97, 109, 111, 112, 117 and 125. If
	// each of those calls gives the same string, the indexer keeps overwriting one key. That key
	// finishes mapped to 125, and none of 95, 97, 109, 111, 112 or 117 is left as a value in the
	// map.
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(33004)] = 95;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(38978)] = 96;
	// The 33004 argument again; under that same condition this write replaces 95 with 97. The
	// count of entries stays the same because no new key is added.
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(33004)] = 97;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(33017)] = 98;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(32725)] = 99;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(33046)] = 100;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(33127)] = 101;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(32924)] = 102;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(32937)] = 103;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(33214)] = 104;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(33144)] = 105;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(34238)] = 106;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(32845)] = 107;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(33446)] = 108;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(33004)] = 109;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(34351)] = 110;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(33004)] = 111;
	// Two back-to-back 33004 writes: under the same condition the key passes from 111 to 112
	// without the map growing.
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(33004)] = 112;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(32495)] = 113;
	// 32000 and 32495 sit below the 33000s around them. As with every entry, whether such a key
	// collides with another depends only on the string DisconnectOutline returns, not on the size
	// of the argument.
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(32000)] = 114;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(32793)] = 115;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(33071)] = 116;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(33004)] = 117;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(32911)] = 118;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(33379)] = 119;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(33235)] = 120;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(33599)] = 121;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(34703)] = 122;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(32872)] = 123;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(33524)] = 124;
	// Last use of 33004, so under that condition 125 is the value the key keeps once the method
	// ends.
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(33004)] = 125;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(34816)] = 126;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(34332)] = 127;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(32654)] = 128;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(32675)] = 129;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(32684)] = 130;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(32753)] = 131;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(32718)] = 132;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(33704)] = 133;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(32738)] = 134;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(33289)] = 135;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(33880)] = 136;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(33397)] = 137;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(32818)] = 138;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(33573)] = 139;
	// Second use of 32098; if DisconnectOutline returns the same string, this write replaces the
	// earlier 13 and leaves the key at 140.
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(32098)] = 140;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(33797)] = 141;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(33246)] = 142;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(33723)] = 143;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(33640)] = 144;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(33774)] = 145;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(33853)] = 146;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(33203)] = 147;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(33594)] = 148;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(32985)] = 149;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(32956)] = 150;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(33315)] = 151;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(33550)] = 152;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(33451)] = 153;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(33098)] = 154;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(33670)] = 155;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(33625)] = 156;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(33747)] = 157;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(33167)] = 158;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(33954)] = 159;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(33899)] = 160;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(33912)] = 161;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(33978)] = 162;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(33935)] = 163;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(33967)] = 164;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(33392)] = 165;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(33991)] = 166;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(34063)] = 167;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(34008)] = 168;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(34021)] = 169;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(34044)] = 170;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(34131)] = 171;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(34076)] = 172;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(34089)] = 173;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(34112)] = 174;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(33618)] = 175;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(34144)] = 176;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(34212)] = 177;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(34157)] = 178;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(34170)] = 179;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(34225)] = 180;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(34193)] = 181;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(33836)] = 182;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(33433)] = 183;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(34306)] = 184;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(34251)] = 185;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(34264)] = 186;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(34287)] = 187;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(34319)] = 188;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(33659)] = 189;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(33529)] = 190;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(34419)] = 191;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(34364)] = 192;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(34377)] = 193;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(34443)] = 194;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(34400)] = 195;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(34432)] = 196;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(33476)] = 197;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(34456)] = 198;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(34528)] = 199;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(34473)] = 200;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(34486)] = 201;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(34509)] = 202;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(34596)] = 203;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(34541)] = 204;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(34554)] = 205;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(34577)] = 206;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(33829)] = 207;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(34609)] = 208;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(34677)] = 209;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(34622)] = 210;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(34635)] = 211;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(34690)] = 212;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(34658)] = 213;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(33691)] = 214;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(33511)] = 215;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(34771)] = 216;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(34716)] = 217;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(34729)] = 218;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(34752)] = 219;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(34784)] = 220;
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(33736)] = 221;
	// The final and highest value, 222, so values span 0 to 222 and the map holds at most 223
	// entries. It holds fewer wherever keys repeat, as they would for 33004 and 32098. Nothing
	// after this checks the count or the keys, so the map stays exactly as these writes left it.
	QueueSite.rootOutput[DeviceHelper.DisconnectOutline(34797)] = 222;
	}
	
	
	}
}
