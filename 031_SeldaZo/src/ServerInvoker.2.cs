/*
 * Builds ServerInvoker instances with two fixed starting values, and rebuilds a shared
 * string-to-integer table held in parentWrapper. The table routine asks
 * ReferenceAttribute.CopyFunction for a string for each of 223 integer arguments. It stores each
 * string with that line's position in the sequence, counting from 0 to 222. The entries are
 * written through the indexer, so a string that comes back more than once keeps only the last
 * position it was given, and the table can end up with fewer than 223 keys. Each call discards the
 * previous dictionary and starts over.
 */
namespace SeldaZo
{
	using System.Collections.Generic;

	internal partial class ServerInvoker : ConditionSerializer
	{
		/// <summary>
		/// The body runs after field initializers and the base ConditionSerializer constructor, so
		/// the values set here are the ones a new instance starts with, whatever those earlier
		/// steps assigned.
		/// </summary>
		internal ServerInvoker()
		{
			// Fixed at 2048 with no parameter to vary it, so every instance built through this
			// constructor starts with the same colorToken.
			colorToken = 2048;
			// ShowAssistant likewise starts at 256 for each new instance; the constructor neither
			// reads nor checks either value.
			ShowAssistant = 256;
		}

		/// <summary>
		/// Static and parameterless, so it works only on shared state. It replaces parentWrapper
		/// with a freshly filled table and returns nothing. Calling it again gives a table with the
		/// same entries as long as CopyFunction returns the same strings for the same arguments.
		/// </summary>
		private static void UnregisterTreeNode()
		{
			// A new dictionary replaces the old one rather than clearing it, so code still holding
			// the previous reference keeps the old entries. The field is set before any entry is
			// added, so a read of parentWrapper during the fill sees only the entries written so
			// far. Keys use the default string comparer, which is ordinal and case-sensitive.
			parentWrapper = new Dictionary<string, int>();
			// Each line pairs the string CopyFunction returns for an argument with the next
			// position in the run. The value is the position, not the argument, so 31891 maps to 0
			// here. The indexer is used instead of Add, so a repeated key overwrites its earlier
			// value instead of throwing, while a null key would throw ArgumentNullException.
			parentWrapper[ReferenceAttribute.CopyFunction(31891)] = 0;
			parentWrapper[ReferenceAttribute.CopyFunction(31902)] = 1;
			parentWrapper[ReferenceAttribute.CopyFunction(31915)] = 2;
			parentWrapper[ReferenceAttribute.CopyFunction(31932)] = 3;
			parentWrapper[ReferenceAttribute.CopyFunction(31953)] = 4;
			parentWrapper[ReferenceAttribute.CopyFunction(31966)] = 5;
			parentWrapper[ReferenceAttribute.CopyFunction(31981)] = 6;
			parentWrapper[ReferenceAttribute.CopyFunction(32770)] = 7;
			parentWrapper[ReferenceAttribute.CopyFunction(32021)] = 8;
			parentWrapper[ReferenceAttribute.CopyFunction(32040)] = 9;
			parentWrapper[ReferenceAttribute.CopyFunction(32061)] = 10;
			parentWrapper[ReferenceAttribute.CopyFunction(32078)] = 11;
			parentWrapper[ReferenceAttribute.CopyFunction(32087)] = 12;
			parentWrapper[ReferenceAttribute.CopyFunction(32098)] = 13;
			parentWrapper[ReferenceAttribute.CopyFunction(32111)] = 14;
			parentWrapper[ReferenceAttribute.CopyFunction(32124)] = 15;
			parentWrapper[ReferenceAttribute.CopyFunction(32135)] = 16;
			parentWrapper[ReferenceAttribute.CopyFunction(32144)] = 17;
			parentWrapper[ReferenceAttribute.CopyFunction(32151)] = 18;
			parentWrapper[ReferenceAttribute.CopyFunction(32158)] = 19;
			parentWrapper[ReferenceAttribute.CopyFunction(32169)] = 20;
			parentWrapper[ReferenceAttribute.CopyFunction(32178)] = 21;
			parentWrapper[ReferenceAttribute.CopyFunction(32187)] = 22;
			parentWrapper[ReferenceAttribute.CopyFunction(32194)] = 23;
			parentWrapper[ReferenceAttribute.CopyFunction(32205)] = 24;
			parentWrapper[ReferenceAttribute.CopyFunction(32216)] = 25;
			parentWrapper[ReferenceAttribute.CopyFunction(32225)] = 26;
			parentWrapper[ReferenceAttribute.CopyFunction(32236)] = 27;
			parentWrapper[ReferenceAttribute.CopyFunction(32255)] = 28;
			parentWrapper[ReferenceAttribute.CopyFunction(32264)] = 29;
			parentWrapper[ReferenceAttribute.CopyFunction(32275)] = 30;
			parentWrapper[ReferenceAttribute.CopyFunction(32290)] = 31;
			parentWrapper[ReferenceAttribute.CopyFunction(32307)] = 32;
			parentWrapper[ReferenceAttribute.CopyFunction(32312)] = 33;
			parentWrapper[ReferenceAttribute.CopyFunction(32315)] = 34;
			parentWrapper[ReferenceAttribute.CopyFunction(32318)] = 35;
			parentWrapper[ReferenceAttribute.CopyFunction(32321)] = 36;
			parentWrapper[ReferenceAttribute.CopyFunction(32324)] = 37;
			parentWrapper[ReferenceAttribute.CopyFunction(32327)] = 38;
			parentWrapper[ReferenceAttribute.CopyFunction(32330)] = 39;
			// The small argument 166 sits among much larger ones; only the order of the lines
			// decides the value, so its string gets 40 because it is the forty-first entry.
			parentWrapper[ReferenceAttribute.CopyFunction(166)] = 40;
			parentWrapper[ReferenceAttribute.CopyFunction(32333)] = 41;
			parentWrapper[ReferenceAttribute.CopyFunction(32336)] = 42;
			parentWrapper[ReferenceAttribute.CopyFunction(32339)] = 43;
			parentWrapper[ReferenceAttribute.CopyFunction(32342)] = 44;
			parentWrapper[ReferenceAttribute.CopyFunction(32345)] = 45;
			parentWrapper[ReferenceAttribute.CopyFunction(32348)] = 46;
			parentWrapper[ReferenceAttribute.CopyFunction(32351)] = 47;
			parentWrapper[ReferenceAttribute.CopyFunction(32354)] = 48;
			parentWrapper[ReferenceAttribute.CopyFunction(32357)] = 49;
			parentWrapper[ReferenceAttribute.CopyFunction(32360)] = 50;
			parentWrapper[ReferenceAttribute.CopyFunction(32363)] = 51;
			parentWrapper[ReferenceAttribute.CopyFunction(32366)] = 52;
			parentWrapper[ReferenceAttribute.CopyFunction(32369)] = 53;
			// Same rule as above: argument 163 gets 54 purely from its place in the run.
			parentWrapper[ReferenceAttribute.CopyFunction(163)] = 54;
			parentWrapper[ReferenceAttribute.CopyFunction(32372)] = 55;
			parentWrapper[ReferenceAttribute.CopyFunction(32375)] = 56;
			parentWrapper[ReferenceAttribute.CopyFunction(32378)] = 57;
			parentWrapper[ReferenceAttribute.CopyFunction(32381)] = 58;
			parentWrapper[ReferenceAttribute.CopyFunction(32384)] = 59;
			parentWrapper[ReferenceAttribute.CopyFunction(32407)] = 60;
			parentWrapper[ReferenceAttribute.CopyFunction(32426)] = 61;
			parentWrapper[ReferenceAttribute.CopyFunction(32451)] = 62;
			parentWrapper[ReferenceAttribute.CopyFunction(32474)] = 63;
			// Values rise by exactly one per line with none skipped. Inserting or removing a line
			// in the middle would shift every later value by one and change what all following
			// keys map to.
			parentWrapper[ReferenceAttribute.CopyFunction(33192)] = 64;
			parentWrapper[ReferenceAttribute.CopyFunction(32514)] = 65;
			parentWrapper[ReferenceAttribute.CopyFunction(32517)] = 66;
			parentWrapper[ReferenceAttribute.CopyFunction(32520)] = 67;
			parentWrapper[ReferenceAttribute.CopyFunction(30634)] = 68;
			parentWrapper[ReferenceAttribute.CopyFunction(32523)] = 69;
			parentWrapper[ReferenceAttribute.CopyFunction(32526)] = 70;
			parentWrapper[ReferenceAttribute.CopyFunction(31032)] = 71;
			parentWrapper[ReferenceAttribute.CopyFunction(32529)] = 72;
			parentWrapper[ReferenceAttribute.CopyFunction(32532)] = 73;
			parentWrapper[ReferenceAttribute.CopyFunction(32535)] = 74;
			parentWrapper[ReferenceAttribute.CopyFunction(32538)] = 75;
			parentWrapper[ReferenceAttribute.CopyFunction(32541)] = 76;
			parentWrapper[ReferenceAttribute.CopyFunction(32544)] = 77;
			parentWrapper[ReferenceAttribute.CopyFunction(32547)] = 78;
			parentWrapper[ReferenceAttribute.CopyFunction(32550)] = 79;
			parentWrapper[ReferenceAttribute.CopyFunction(32553)] = 80;
			parentWrapper[ReferenceAttribute.CopyFunction(32556)] = 81;
			parentWrapper[ReferenceAttribute.CopyFunction(32559)] = 82;
			parentWrapper[ReferenceAttribute.CopyFunction(32562)] = 83;
			parentWrapper[ReferenceAttribute.CopyFunction(32565)] = 84;
			parentWrapper[ReferenceAttribute.CopyFunction(32568)] = 85;
			parentWrapper[ReferenceAttribute.CopyFunction(32571)] = 86;
			parentWrapper[ReferenceAttribute.CopyFunction(32574)] = 87;
			parentWrapper[ReferenceAttribute.CopyFunction(32577)] = 88;
			parentWrapper[ReferenceAttribute.CopyFunction(32580)] = 89;
			parentWrapper[ReferenceAttribute.CopyFunction(32583)] = 90;
			parentWrapper[ReferenceAttribute.CopyFunction(32586)] = 91;
			parentWrapper[ReferenceAttribute.CopyFunction(32605)] = 92;
			parentWrapper[ReferenceAttribute.CopyFunction(32612)] = 93;
			parentWrapper[ReferenceAttribute.CopyFunction(32633)] = 94;
			// Argument 33004 recurs for values 95, 97, 109, 111, 112, 117 and 125. If CopyFunction
			// gives the same string each time, that key is written seven times and a lookup
			// returns 125, the last value. Values 95, 97, 109, 111, 112 and 117 are then reachable
			// through no key.
			parentWrapper[ReferenceAttribute.CopyFunction(33004)] = 95;
			parentWrapper[ReferenceAttribute.CopyFunction(38978)] = 96;
			parentWrapper[ReferenceAttribute.CopyFunction(33004)] = 97;
			parentWrapper[ReferenceAttribute.CopyFunction(33017)] = 98;
			parentWrapper[ReferenceAttribute.CopyFunction(32725)] = 99;
			parentWrapper[ReferenceAttribute.CopyFunction(33046)] = 100;
			parentWrapper[ReferenceAttribute.CopyFunction(33127)] = 101;
			parentWrapper[ReferenceAttribute.CopyFunction(32924)] = 102;
			parentWrapper[ReferenceAttribute.CopyFunction(32937)] = 103;
			parentWrapper[ReferenceAttribute.CopyFunction(33214)] = 104;
			parentWrapper[ReferenceAttribute.CopyFunction(33144)] = 105;
			parentWrapper[ReferenceAttribute.CopyFunction(34238)] = 106;
			parentWrapper[ReferenceAttribute.CopyFunction(32845)] = 107;
			parentWrapper[ReferenceAttribute.CopyFunction(33446)] = 108;
			// Another write with 33004; under the same assumption it overwrites 97 with 109, and
			// later lines overwrite it again.
			parentWrapper[ReferenceAttribute.CopyFunction(33004)] = 109;
			parentWrapper[ReferenceAttribute.CopyFunction(34351)] = 110;
			parentWrapper[ReferenceAttribute.CopyFunction(33004)] = 111;
			parentWrapper[ReferenceAttribute.CopyFunction(33004)] = 112;
			parentWrapper[ReferenceAttribute.CopyFunction(32495)] = 113;
			// 32000 falls between 31981 and 32021 in argument order, yet its string gets 114,
			// because placement, not the argument, decides the value.
			parentWrapper[ReferenceAttribute.CopyFunction(32000)] = 114;
			parentWrapper[ReferenceAttribute.CopyFunction(32793)] = 115;
			parentWrapper[ReferenceAttribute.CopyFunction(33071)] = 116;
			parentWrapper[ReferenceAttribute.CopyFunction(33004)] = 117;
			parentWrapper[ReferenceAttribute.CopyFunction(32911)] = 118;
			parentWrapper[ReferenceAttribute.CopyFunction(33379)] = 119;
			parentWrapper[ReferenceAttribute.CopyFunction(33235)] = 120;
			parentWrapper[ReferenceAttribute.CopyFunction(33599)] = 121;
			parentWrapper[ReferenceAttribute.CopyFunction(34703)] = 122;
			parentWrapper[ReferenceAttribute.CopyFunction(32872)] = 123;
			parentWrapper[ReferenceAttribute.CopyFunction(33524)] = 124;
			parentWrapper[ReferenceAttribute.CopyFunction(33004)] = 125;
			parentWrapper[ReferenceAttribute.CopyFunction(34816)] = 126;
			parentWrapper[ReferenceAttribute.CopyFunction(34332)] = 127;
			parentWrapper[ReferenceAttribute.CopyFunction(32654)] = 128;
			parentWrapper[ReferenceAttribute.CopyFunction(32675)] = 129;
			parentWrapper[ReferenceAttribute.CopyFunction(32684)] = 130;
			parentWrapper[ReferenceAttribute.CopyFunction(32753)] = 131;
			parentWrapper[ReferenceAttribute.CopyFunction(32718)] = 132;
			parentWrapper[ReferenceAttribute.CopyFunction(33704)] = 133;
			parentWrapper[ReferenceAttribute.CopyFunction(32738)] = 134;
			parentWrapper[ReferenceAttribute.CopyFunction(33289)] = 135;
			parentWrapper[ReferenceAttribute.CopyFunction(33880)] = 136;
			parentWrapper[ReferenceAttribute.CopyFunction(33397)] = 137;
			parentWrapper[ReferenceAttribute.CopyFunction(32818)] = 138;
			parentWrapper[ReferenceAttribute.CopyFunction(33573)] = 139;
			// 32098 was already used for value 13. If it returns the same string again, this line
			// moves that key from 13 to 140, and no key maps to 13 afterwards, since no other line
			// assigns 13.
			parentWrapper[ReferenceAttribute.CopyFunction(32098)] = 140;
			parentWrapper[ReferenceAttribute.CopyFunction(33797)] = 141;
			parentWrapper[ReferenceAttribute.CopyFunction(33246)] = 142;
			parentWrapper[ReferenceAttribute.CopyFunction(33723)] = 143;
			parentWrapper[ReferenceAttribute.CopyFunction(33640)] = 144;
			parentWrapper[ReferenceAttribute.CopyFunction(33774)] = 145;
			parentWrapper[ReferenceAttribute.CopyFunction(33853)] = 146;
			parentWrapper[ReferenceAttribute.CopyFunction(33203)] = 147;
			parentWrapper[ReferenceAttribute.CopyFunction(33594)] = 148;
			parentWrapper[ReferenceAttribute.CopyFunction(32985)] = 149;
			parentWrapper[ReferenceAttribute.CopyFunction(32956)] = 150;
			parentWrapper[ReferenceAttribute.CopyFunction(33315)] = 151;
			parentWrapper[ReferenceAttribute.CopyFunction(33550)] = 152;
			parentWrapper[ReferenceAttribute.CopyFunction(33451)] = 153;
			parentWrapper[ReferenceAttribute.CopyFunction(33098)] = 154;
			parentWrapper[ReferenceAttribute.CopyFunction(33670)] = 155;
			parentWrapper[ReferenceAttribute.CopyFunction(33625)] = 156;
			parentWrapper[ReferenceAttribute.CopyFunction(33747)] = 157;
			parentWrapper[ReferenceAttribute.CopyFunction(33167)] = 158;
			parentWrapper[ReferenceAttribute.CopyFunction(33954)] = 159;
			parentWrapper[ReferenceAttribute.CopyFunction(33899)] = 160;
			parentWrapper[ReferenceAttribute.CopyFunction(33912)] = 161;
			parentWrapper[ReferenceAttribute.CopyFunction(33978)] = 162;
			parentWrapper[ReferenceAttribute.CopyFunction(33935)] = 163;
			parentWrapper[ReferenceAttribute.CopyFunction(33967)] = 164;
			parentWrapper[ReferenceAttribute.CopyFunction(33392)] = 165;
			parentWrapper[ReferenceAttribute.CopyFunction(33991)] = 166;
			parentWrapper[ReferenceAttribute.CopyFunction(34063)] = 167;
			parentWrapper[ReferenceAttribute.CopyFunction(34008)] = 168;
			parentWrapper[ReferenceAttribute.CopyFunction(34021)] = 169;
			parentWrapper[ReferenceAttribute.CopyFunction(34044)] = 170;
			parentWrapper[ReferenceAttribute.CopyFunction(34131)] = 171;
			parentWrapper[ReferenceAttribute.CopyFunction(34076)] = 172;
			parentWrapper[ReferenceAttribute.CopyFunction(34089)] = 173;
			parentWrapper[ReferenceAttribute.CopyFunction(34112)] = 174;
			parentWrapper[ReferenceAttribute.CopyFunction(33618)] = 175;
			parentWrapper[ReferenceAttribute.CopyFunction(34144)] = 176;
			parentWrapper[ReferenceAttribute.CopyFunction(34212)] = 177;
			parentWrapper[ReferenceAttribute.CopyFunction(34157)] = 178;
			parentWrapper[ReferenceAttribute.CopyFunction(34170)] = 179;
			parentWrapper[ReferenceAttribute.CopyFunction(34225)] = 180;
			parentWrapper[ReferenceAttribute.CopyFunction(34193)] = 181;
			parentWrapper[ReferenceAttribute.CopyFunction(33836)] = 182;
			parentWrapper[ReferenceAttribute.CopyFunction(33433)] = 183;
			parentWrapper[ReferenceAttribute.CopyFunction(34306)] = 184;
			parentWrapper[ReferenceAttribute.CopyFunction(34251)] = 185;
			parentWrapper[ReferenceAttribute.CopyFunction(34264)] = 186;
			parentWrapper[ReferenceAttribute.CopyFunction(34287)] = 187;
			parentWrapper[ReferenceAttribute.CopyFunction(34319)] = 188;
			parentWrapper[ReferenceAttribute.CopyFunction(33659)] = 189;
			parentWrapper[ReferenceAttribute.CopyFunction(33529)] = 190;
			parentWrapper[ReferenceAttribute.CopyFunction(34419)] = 191;
			parentWrapper[ReferenceAttribute.CopyFunction(34364)] = 192;
			parentWrapper[ReferenceAttribute.CopyFunction(34377)] = 193;
			parentWrapper[ReferenceAttribute.CopyFunction(34443)] = 194;
			parentWrapper[ReferenceAttribute.CopyFunction(34400)] = 195;
			parentWrapper[ReferenceAttribute.CopyFunction(34432)] = 196;
			parentWrapper[ReferenceAttribute.CopyFunction(33476)] = 197;
			parentWrapper[ReferenceAttribute.CopyFunction(34456)] = 198;
			parentWrapper[ReferenceAttribute.CopyFunction(34528)] = 199;
			parentWrapper[ReferenceAttribute.CopyFunction(34473)] = 200;
			parentWrapper[ReferenceAttribute.CopyFunction(34486)] = 201;
			parentWrapper[ReferenceAttribute.CopyFunction(34509)] = 202;
			parentWrapper[ReferenceAttribute.CopyFunction(34596)] = 203;
			parentWrapper[ReferenceAttribute.CopyFunction(34541)] = 204;
			parentWrapper[ReferenceAttribute.CopyFunction(34554)] = 205;
			parentWrapper[ReferenceAttribute.CopyFunction(34577)] = 206;
			parentWrapper[ReferenceAttribute.CopyFunction(33829)] = 207;
			parentWrapper[ReferenceAttribute.CopyFunction(34609)] = 208;
			parentWrapper[ReferenceAttribute.CopyFunction(34677)] = 209;
			parentWrapper[ReferenceAttribute.CopyFunction(34622)] = 210;
			parentWrapper[ReferenceAttribute.CopyFunction(34635)] = 211;
			parentWrapper[ReferenceAttribute.CopyFunction(34690)] = 212;
			parentWrapper[ReferenceAttribute.CopyFunction(34658)] = 213;
			parentWrapper[ReferenceAttribute.CopyFunction(33691)] = 214;
			parentWrapper[ReferenceAttribute.CopyFunction(33511)] = 215;
			parentWrapper[ReferenceAttribute.CopyFunction(34771)] = 216;
			parentWrapper[ReferenceAttribute.CopyFunction(34716)] = 217;
			parentWrapper[ReferenceAttribute.CopyFunction(34729)] = 218;
			parentWrapper[ReferenceAttribute.CopyFunction(34752)] = 219;
			parentWrapper[ReferenceAttribute.CopyFunction(34784)] = 220;
			parentWrapper[ReferenceAttribute.CopyFunction(33736)] = 221;
			// The run ends here at 222, the highest value stored. With the repeated arguments
			// above returning repeated strings, the finished table holds fewer than 223 keys. Any
			// other arguments that happen to yield equal strings would shrink it further, each
			// time keeping the later value.
			parentWrapper[ReferenceAttribute.CopyFunction(34797)] = 222;
		}
	}
}
