/*
 * Builds a static lookup table that turns strings into small integer codes for QueueSite. LoadMenu
 * creates a fresh Dictionary<string, int> and fills it in one pass. Each key is the string
 * DeviceHelper.DisconnectOutline returns for an int argument, and each value is the next number
 * from 0 to 222 in statement order. Entries are set through the indexer, so a repeated argument
 * replaces the earlier value instead of throwing. The table can therefore end with fewer than 223
 * entries, and some codes may have no key. The table lives in the static field cancelCollection,
 * which every QueueSite instance shares, and it stays null until LoadMenu runs.
 */
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Threading;
using MivaFen;
using SeldaZo;
namespace SeldaZo
{
	internal partial class QueueSite : ActivatorCollection
	{
		/// <summary>
		/// Static, so all QueueSite instances and the static code of the partial class see one
		/// table. It is assigned only in LoadMenu here, so it is null before that call, and a
		/// lookup or TryGetValue made earlier throws NullReferenceException. Once filled, lookups
		/// use the default string comparer, which is ordinal and case-sensitive. The indexer throws
		/// KeyNotFoundException for a string that was never added, while TryGetValue returns false.
		/// </summary>
		private static Dictionary<string, int> cancelCollection;
		/// <summary>
		/// Takes no input and returns nothing; its whole effect is to replace cancelCollection.
		/// Each call builds a new dictionary rather than clearing the old one, so code holding a
		/// reference to an earlier table keeps seeing that earlier object. The values are literals
		/// that rise by one per statement. Adding or removing a statement leaves the other pairs
		/// unchanged only if those literals are left alone, and renumbering them changes the code
		/// that every later key yields.
		/// </summary>
		private static void LoadMenu()
		{
			// The new dictionary is assigned first, so the field holds an empty table, not null,
			// while the statements below run. If DisconnectOutline throws part way through, the
			// field keeps only the pairs added before the failure.
			cancelCollection = new Dictionary<string, int>();
			// The key is whatever string DisconnectOutline returns for the argument, and the code
			// is the literal on the right. For example, the string returned for 31891 maps to 0,
			// so a later cancelCollection lookup with that exact string yields 0. If two different
			// arguments produce equal strings, the later statement's code is the one kept for that
			// string.
			cancelCollection[DeviceHelper.DisconnectOutline(31891)] = 0;
			cancelCollection[DeviceHelper.DisconnectOutline(31902)] = 1;
			cancelCollection[DeviceHelper.DisconnectOutline(31915)] = 2;
			cancelCollection[DeviceHelper.DisconnectOutline(31932)] = 3;
			cancelCollection[DeviceHelper.DisconnectOutline(31953)] = 4;
			cancelCollection[DeviceHelper.DisconnectOutline(31966)] = 5;
			cancelCollection[DeviceHelper.DisconnectOutline(31981)] = 6;
			cancelCollection[DeviceHelper.DisconnectOutline(32770)] = 7;
			cancelCollection[DeviceHelper.DisconnectOutline(32021)] = 8;
			cancelCollection[DeviceHelper.DisconnectOutline(32040)] = 9;
			cancelCollection[DeviceHelper.DisconnectOutline(32061)] = 10;
			cancelCollection[DeviceHelper.DisconnectOutline(32078)] = 11;
			cancelCollection[DeviceHelper.DisconnectOutline(32087)] = 12;
			// Argument 32098 is used again further down with code 140. The second indexer
			// assignment replaces this one, so the string for 32098 ends up mapping to 140 and
			// code 13 is left with no key. This holds as long as DisconnectOutline returns the
			// same string for the same argument both times.
			cancelCollection[DeviceHelper.DisconnectOutline(32098)] = 13;
			cancelCollection[DeviceHelper.DisconnectOutline(32111)] = 14;
			cancelCollection[DeviceHelper.DisconnectOutline(32124)] = 15;
			cancelCollection[DeviceHelper.DisconnectOutline(32135)] = 16;
			cancelCollection[DeviceHelper.DisconnectOutline(32144)] = 17;
			cancelCollection[DeviceHelper.DisconnectOutline(32151)] = 18;
			cancelCollection[DeviceHelper.DisconnectOutline(32158)] = 19;
			cancelCollection[DeviceHelper.DisconnectOutline(32169)] = 20;
			cancelCollection[DeviceHelper.DisconnectOutline(32178)] = 21;
			cancelCollection[DeviceHelper.DisconnectOutline(32187)] = 22;
			cancelCollection[DeviceHelper.DisconnectOutline(32194)] = 23;
			cancelCollection[DeviceHelper.DisconnectOutline(32205)] = 24;
			cancelCollection[DeviceHelper.DisconnectOutline(32216)] = 25;
			cancelCollection[DeviceHelper.DisconnectOutline(32225)] = 26;
			cancelCollection[DeviceHelper.DisconnectOutline(32236)] = 27;
			cancelCollection[DeviceHelper.DisconnectOutline(32255)] = 28;
			cancelCollection[DeviceHelper.DisconnectOutline(32264)] = 29;
			cancelCollection[DeviceHelper.DisconnectOutline(32275)] = 30;
			cancelCollection[DeviceHelper.DisconnectOutline(32290)] = 31;
			cancelCollection[DeviceHelper.DisconnectOutline(32307)] = 32;
			cancelCollection[DeviceHelper.DisconnectOutline(32312)] = 33;
			cancelCollection[DeviceHelper.DisconnectOutline(32315)] = 34;
			cancelCollection[DeviceHelper.DisconnectOutline(32318)] = 35;
			cancelCollection[DeviceHelper.DisconnectOutline(32321)] = 36;
			cancelCollection[DeviceHelper.DisconnectOutline(32324)] = 37;
			cancelCollection[DeviceHelper.DisconnectOutline(32327)] = 38;
			cancelCollection[DeviceHelper.DisconnectOutline(32330)] = 39;
			cancelCollection[DeviceHelper.DisconnectOutline(166)] = 40;
			cancelCollection[DeviceHelper.DisconnectOutline(32333)] = 41;
			cancelCollection[DeviceHelper.DisconnectOutline(32336)] = 42;
			cancelCollection[DeviceHelper.DisconnectOutline(32339)] = 43;
			cancelCollection[DeviceHelper.DisconnectOutline(32342)] = 44;
			cancelCollection[DeviceHelper.DisconnectOutline(32345)] = 45;
			cancelCollection[DeviceHelper.DisconnectOutline(32348)] = 46;
			cancelCollection[DeviceHelper.DisconnectOutline(32351)] = 47;
			cancelCollection[DeviceHelper.DisconnectOutline(32354)] = 48;
			cancelCollection[DeviceHelper.DisconnectOutline(32357)] = 49;
			cancelCollection[DeviceHelper.DisconnectOutline(32360)] = 50;
			cancelCollection[DeviceHelper.DisconnectOutline(32363)] = 51;
			cancelCollection[DeviceHelper.DisconnectOutline(32366)] = 52;
			cancelCollection[DeviceHelper.DisconnectOutline(32369)] = 53;
			cancelCollection[DeviceHelper.DisconnectOutline(163)] = 54;
			cancelCollection[DeviceHelper.DisconnectOutline(32372)] = 55;
			cancelCollection[DeviceHelper.DisconnectOutline(32375)] = 56;
			cancelCollection[DeviceHelper.DisconnectOutline(32378)] = 57;
			cancelCollection[DeviceHelper.DisconnectOutline(32381)] = 58;
			cancelCollection[DeviceHelper.DisconnectOutline(32384)] = 59;
			cancelCollection[DeviceHelper.DisconnectOutline(32407)] = 60;
			cancelCollection[DeviceHelper.DisconnectOutline(32426)] = 61;
			cancelCollection[DeviceHelper.DisconnectOutline(32451)] = 62;
			cancelCollection[DeviceHelper.DisconnectOutline(32474)] = 63;
			cancelCollection[DeviceHelper.DisconnectOutline(33192)] = 64;
			cancelCollection[DeviceHelper.DisconnectOutline(32514)] = 65;
			cancelCollection[DeviceHelper.DisconnectOutline(32517)] = 66;
			cancelCollection[DeviceHelper.DisconnectOutline(32520)] = 67;
			cancelCollection[DeviceHelper.DisconnectOutline(30634)] = 68;
			cancelCollection[DeviceHelper.DisconnectOutline(32523)] = 69;
			cancelCollection[DeviceHelper.DisconnectOutline(32526)] = 70;
			cancelCollection[DeviceHelper.DisconnectOutline(31032)] = 71;
			cancelCollection[DeviceHelper.DisconnectOutline(32529)] = 72;
			cancelCollection[DeviceHelper.DisconnectOutline(32532)] = 73;
			cancelCollection[DeviceHelper.DisconnectOutline(32535)] = 74;
			cancelCollection[DeviceHelper.DisconnectOutline(32538)] = 75;
			cancelCollection[DeviceHelper.DisconnectOutline(32541)] = 76;
			cancelCollection[DeviceHelper.DisconnectOutline(32544)] = 77;
			cancelCollection[DeviceHelper.DisconnectOutline(32547)] = 78;
			cancelCollection[DeviceHelper.DisconnectOutline(32550)] = 79;
			cancelCollection[DeviceHelper.DisconnectOutline(32553)] = 80;
			cancelCollection[DeviceHelper.DisconnectOutline(32556)] = 81;
			cancelCollection[DeviceHelper.DisconnectOutline(32559)] = 82;
			cancelCollection[DeviceHelper.DisconnectOutline(32562)] = 83;
			cancelCollection[DeviceHelper.DisconnectOutline(32565)] = 84;
			cancelCollection[DeviceHelper.DisconnectOutline(32568)] = 85;
			cancelCollection[DeviceHelper.DisconnectOutline(32571)] = 86;
			cancelCollection[DeviceHelper.DisconnectOutline(32574)] = 87;
			cancelCollection[DeviceHelper.DisconnectOutline(32577)] = 88;
			cancelCollection[DeviceHelper.DisconnectOutline(32580)] = 89;
			cancelCollection[DeviceHelper.DisconnectOutline(32583)] = 90;
			cancelCollection[DeviceHelper.DisconnectOutline(32586)] = 91;
			cancelCollection[DeviceHelper.DisconnectOutline(32605)] = 92;
			cancelCollection[DeviceHelper.DisconnectOutline(32612)] = 93;
			cancelCollection[DeviceHelper.DisconnectOutline(32633)] = 94;
			// First of seven uses of argument 33004, here with code 95; the same argument is set
			// again for 97, 109, 111, 112, 117 and 125. Each indexer assignment overwrites the
			// previous value. After the method ends, that string maps to 125, and codes 95, 97,
			// 109, 111, 112 and 117 have no key pointing at them, again assuming one argument
			// always yields the same string.
			cancelCollection[DeviceHelper.DisconnectOutline(33004)] = 95;
			cancelCollection[DeviceHelper.DisconnectOutline(38978)] = 96;
			cancelCollection[DeviceHelper.DisconnectOutline(33004)] = 97;
			cancelCollection[DeviceHelper.DisconnectOutline(33017)] = 98;
			cancelCollection[DeviceHelper.DisconnectOutline(32725)] = 99;
			cancelCollection[DeviceHelper.DisconnectOutline(33046)] = 100;
			cancelCollection[DeviceHelper.DisconnectOutline(33127)] = 101;
			cancelCollection[DeviceHelper.DisconnectOutline(32924)] = 102;
			cancelCollection[DeviceHelper.DisconnectOutline(32937)] = 103;
			cancelCollection[DeviceHelper.DisconnectOutline(33214)] = 104;
			cancelCollection[DeviceHelper.DisconnectOutline(33144)] = 105;
			cancelCollection[DeviceHelper.DisconnectOutline(34238)] = 106;
			cancelCollection[DeviceHelper.DisconnectOutline(32845)] = 107;
			cancelCollection[DeviceHelper.DisconnectOutline(33446)] = 108;
			cancelCollection[DeviceHelper.DisconnectOutline(33004)] = 109;
			cancelCollection[DeviceHelper.DisconnectOutline(34351)] = 110;
			cancelCollection[DeviceHelper.DisconnectOutline(33004)] = 111;
			cancelCollection[DeviceHelper.DisconnectOutline(33004)] = 112;
			cancelCollection[DeviceHelper.DisconnectOutline(32495)] = 113;
			cancelCollection[DeviceHelper.DisconnectOutline(32000)] = 114;
			cancelCollection[DeviceHelper.DisconnectOutline(32793)] = 115;
			cancelCollection[DeviceHelper.DisconnectOutline(33071)] = 116;
			cancelCollection[DeviceHelper.DisconnectOutline(33004)] = 117;
			cancelCollection[DeviceHelper.DisconnectOutline(32911)] = 118;
			cancelCollection[DeviceHelper.DisconnectOutline(33379)] = 119;
			cancelCollection[DeviceHelper.DisconnectOutline(33235)] = 120;
			cancelCollection[DeviceHelper.DisconnectOutline(33599)] = 121;
			cancelCollection[DeviceHelper.DisconnectOutline(34703)] = 122;
			cancelCollection[DeviceHelper.DisconnectOutline(32872)] = 123;
			cancelCollection[DeviceHelper.DisconnectOutline(33524)] = 124;
			// Last assignment for argument 33004, so 125 is what a lookup of its string returns.
			// Moving any earlier 33004 statement below this one would change that result to the
			// moved statement's code.
			cancelCollection[DeviceHelper.DisconnectOutline(33004)] = 125;
			cancelCollection[DeviceHelper.DisconnectOutline(34816)] = 126;
			cancelCollection[DeviceHelper.DisconnectOutline(34332)] = 127;
			cancelCollection[DeviceHelper.DisconnectOutline(32654)] = 128;
			cancelCollection[DeviceHelper.DisconnectOutline(32675)] = 129;
			cancelCollection[DeviceHelper.DisconnectOutline(32684)] = 130;
			cancelCollection[DeviceHelper.DisconnectOutline(32753)] = 131;
			cancelCollection[DeviceHelper.DisconnectOutline(32718)] = 132;
			cancelCollection[DeviceHelper.DisconnectOutline(33704)] = 133;
			cancelCollection[DeviceHelper.DisconnectOutline(32738)] = 134;
			cancelCollection[DeviceHelper.DisconnectOutline(33289)] = 135;
			cancelCollection[DeviceHelper.DisconnectOutline(33880)] = 136;
			cancelCollection[DeviceHelper.DisconnectOutline(33397)] = 137;
			cancelCollection[DeviceHelper.DisconnectOutline(32818)] = 138;
			cancelCollection[DeviceHelper.DisconnectOutline(33573)] = 139;
			// Second use of argument 32098, so this 140 replaces the 13 set near the top of the
			// method.
			cancelCollection[DeviceHelper.DisconnectOutline(32098)] = 140;
			cancelCollection[DeviceHelper.DisconnectOutline(33797)] = 141;
			cancelCollection[DeviceHelper.DisconnectOutline(33246)] = 142;
			cancelCollection[DeviceHelper.DisconnectOutline(33723)] = 143;
			cancelCollection[DeviceHelper.DisconnectOutline(33640)] = 144;
			cancelCollection[DeviceHelper.DisconnectOutline(33774)] = 145;
			cancelCollection[DeviceHelper.DisconnectOutline(33853)] = 146;
			cancelCollection[DeviceHelper.DisconnectOutline(33203)] = 147;
			cancelCollection[DeviceHelper.DisconnectOutline(33594)] = 148;
			cancelCollection[DeviceHelper.DisconnectOutline(32985)] = 149;
			cancelCollection[DeviceHelper.DisconnectOutline(32956)] = 150;
			cancelCollection[DeviceHelper.DisconnectOutline(33315)] = 151;
			cancelCollection[DeviceHelper.DisconnectOutline(33550)] = 152;
			cancelCollection[DeviceHelper.DisconnectOutline(33451)] = 153;
			cancelCollection[DeviceHelper.DisconnectOutline(33098)] = 154;
			cancelCollection[DeviceHelper.DisconnectOutline(33670)] = 155;
			cancelCollection[DeviceHelper.DisconnectOutline(33625)] = 156;
			cancelCollection[DeviceHelper.DisconnectOutline(33747)] = 157;
			cancelCollection[DeviceHelper.DisconnectOutline(33167)] = 158;
			cancelCollection[DeviceHelper.DisconnectOutline(33954)] = 159;
			cancelCollection[DeviceHelper.DisconnectOutline(33899)] = 160;
			cancelCollection[DeviceHelper.DisconnectOutline(33912)] = 161;
			cancelCollection[DeviceHelper.DisconnectOutline(33978)] = 162;
			cancelCollection[DeviceHelper.DisconnectOutline(33935)] = 163;
			cancelCollection[DeviceHelper.DisconnectOutline(33967)] = 164;
			cancelCollection[DeviceHelper.DisconnectOutline(33392)] = 165;
			cancelCollection[DeviceHelper.DisconnectOutline(33991)] = 166;
			cancelCollection[DeviceHelper.DisconnectOutline(34063)] = 167;
			cancelCollection[DeviceHelper.DisconnectOutline(34008)] = 168;
			cancelCollection[DeviceHelper.DisconnectOutline(34021)] = 169;
			cancelCollection[DeviceHelper.DisconnectOutline(34044)] = 170;
			cancelCollection[DeviceHelper.DisconnectOutline(34131)] = 171;
			cancelCollection[DeviceHelper.DisconnectOutline(34076)] = 172;
			cancelCollection[DeviceHelper.DisconnectOutline(34089)] = 173;
			cancelCollection[DeviceHelper.DisconnectOutline(34112)] = 174;
			cancelCollection[DeviceHelper.DisconnectOutline(33618)] = 175;
			cancelCollection[DeviceHelper.DisconnectOutline(34144)] = 176;
			cancelCollection[DeviceHelper.DisconnectOutline(34212)] = 177;
			cancelCollection[DeviceHelper.DisconnectOutline(34157)] = 178;
			cancelCollection[DeviceHelper.DisconnectOutline(34170)] = 179;
			cancelCollection[DeviceHelper.DisconnectOutline(34225)] = 180;
			cancelCollection[DeviceHelper.DisconnectOutline(34193)] = 181;
			cancelCollection[DeviceHelper.DisconnectOutline(33836)] = 182;
			cancelCollection[DeviceHelper.DisconnectOutline(33433)] = 183;
			cancelCollection[DeviceHelper.DisconnectOutline(34306)] = 184;
			cancelCollection[DeviceHelper.DisconnectOutline(34251)] = 185;
			cancelCollection[DeviceHelper.DisconnectOutline(34264)] = 186;
			cancelCollection[DeviceHelper.DisconnectOutline(34287)] = 187;
			cancelCollection[DeviceHelper.DisconnectOutline(34319)] = 188;
			cancelCollection[DeviceHelper.DisconnectOutline(33659)] = 189;
			cancelCollection[DeviceHelper.DisconnectOutline(33529)] = 190;
			cancelCollection[DeviceHelper.DisconnectOutline(34419)] = 191;
			cancelCollection[DeviceHelper.DisconnectOutline(34364)] = 192;
			cancelCollection[DeviceHelper.DisconnectOutline(34377)] = 193;
			cancelCollection[DeviceHelper.DisconnectOutline(34443)] = 194;
			cancelCollection[DeviceHelper.DisconnectOutline(34400)] = 195;
			cancelCollection[DeviceHelper.DisconnectOutline(34432)] = 196;
			cancelCollection[DeviceHelper.DisconnectOutline(33476)] = 197;
			cancelCollection[DeviceHelper.DisconnectOutline(34456)] = 198;
			cancelCollection[DeviceHelper.DisconnectOutline(34528)] = 199;
			cancelCollection[DeviceHelper.DisconnectOutline(34473)] = 200;
			cancelCollection[DeviceHelper.DisconnectOutline(34486)] = 201;
			cancelCollection[DeviceHelper.DisconnectOutline(34509)] = 202;
			cancelCollection[DeviceHelper.DisconnectOutline(34596)] = 203;
			cancelCollection[DeviceHelper.DisconnectOutline(34541)] = 204;
			cancelCollection[DeviceHelper.DisconnectOutline(34554)] = 205;
			cancelCollection[DeviceHelper.DisconnectOutline(34577)] = 206;
			cancelCollection[DeviceHelper.DisconnectOutline(33829)] = 207;
			cancelCollection[DeviceHelper.DisconnectOutline(34609)] = 208;
			cancelCollection[DeviceHelper.DisconnectOutline(34677)] = 209;
			cancelCollection[DeviceHelper.DisconnectOutline(34622)] = 210;
			cancelCollection[DeviceHelper.DisconnectOutline(34635)] = 211;
			cancelCollection[DeviceHelper.DisconnectOutline(34690)] = 212;
			cancelCollection[DeviceHelper.DisconnectOutline(34658)] = 213;
			cancelCollection[DeviceHelper.DisconnectOutline(33691)] = 214;
			cancelCollection[DeviceHelper.DisconnectOutline(33511)] = 215;
			cancelCollection[DeviceHelper.DisconnectOutline(34771)] = 216;
			cancelCollection[DeviceHelper.DisconnectOutline(34716)] = 217;
			cancelCollection[DeviceHelper.DisconnectOutline(34729)] = 218;
			cancelCollection[DeviceHelper.DisconnectOutline(34752)] = 219;
			cancelCollection[DeviceHelper.DisconnectOutline(34784)] = 220;
			cancelCollection[DeviceHelper.DisconnectOutline(33736)] = 221;
			// Last pair, code 222. The literals run from 0 to 222 across 223 statements, but only
			// 216 distinct arguments appear because of the repeats noted above. When each argument
			// yields one fixed string, the dictionary ends with at most 216 entries, and fewer if
			// different arguments produce equal strings. Code that treats the values as dense
			// indexes should not count on every number from 0 to 222 having a key.
			cancelCollection[DeviceHelper.DisconnectOutline(34797)] = 222;
		}
	}
}
