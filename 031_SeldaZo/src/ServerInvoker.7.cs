/*
 * Builds a lookup table from strings to small integers and stores it in the static field
 * cancelCount. GenerateWindow creates a fresh Dictionary, then makes 223 indexer assignments. Each
 * assignment pairs the string that ReferenceAttribute.CopyFunction returns for an integer argument
 * with the next number from 0 through 222. A string that comes back more than once keeps only the
 * last number written for it, so the finished table can hold fewer than 223 entries. A lookup made
 * before this method runs does not see these entries.
 */
namespace SeldaZo
{
	using System.Collections.Generic;
	
	internal partial class ServerInvoker: ConditionSerializer
	{
		/// <summary>
		/// Private, static and parameterless, so it is callable only from within ServerInvoker and
		/// works solely on static state. Each call replaces cancelCount with a newly built
		/// dictionary rather than adding to the old one. A caller that kept a reference to the
		/// previous dictionary keeps seeing that old object, while later reads of the field see the
		/// new one. Repeated calls give identical contents only if CopyFunction returns the same
		/// strings each time.
		/// </summary>
		private static void GenerateWindow()
		{
			// The dictionary uses the default string comparer, so keys match by exact,
			// case-sensitive content, and two strings that differ only in case become separate
			// entries. The new dictionary is stored in the field before it is filled, so a read of
			// cancelCount from another thread during the writes below could see a partly populated
			// table.
			cancelCount = new Dictionary<string, int>();
			// Each key is whatever string CopyFunction yields for the argument; the argument
			// itself is never stored. Worked example: this line maps the string for 31891 to 0 and
			// the next line maps the string for 31902 to 1, so each value is the position of its
			// assignment in the sequence, not something derived from the argument. The indexer
			// overwrites a repeated key where Add would throw ArgumentException. A null key makes
			// the indexer throw ArgumentNullException, which stops the build with cancelCount
			// holding only the entries written so far.
			cancelCount[ReferenceAttribute.CopyFunction(31891)] = 0;
			cancelCount[ReferenceAttribute.CopyFunction(31902)] = 1;
			cancelCount[ReferenceAttribute.CopyFunction(31915)] = 2;
			cancelCount[ReferenceAttribute.CopyFunction(31932)] = 3;
			cancelCount[ReferenceAttribute.CopyFunction(31953)] = 4;
			cancelCount[ReferenceAttribute.CopyFunction(31966)] = 5;
			cancelCount[ReferenceAttribute.CopyFunction(31981)] = 6;
			cancelCount[ReferenceAttribute.CopyFunction(32770)] = 7;
			cancelCount[ReferenceAttribute.CopyFunction(32021)] = 8;
			cancelCount[ReferenceAttribute.CopyFunction(32040)] = 9;
			cancelCount[ReferenceAttribute.CopyFunction(32061)] = 10;
			cancelCount[ReferenceAttribute.CopyFunction(32078)] = 11;
			cancelCount[ReferenceAttribute.CopyFunction(32087)] = 12;
			cancelCount[ReferenceAttribute.CopyFunction(32098)] = 13;
			cancelCount[ReferenceAttribute.CopyFunction(32111)] = 14;
			cancelCount[ReferenceAttribute.CopyFunction(32124)] = 15;
			cancelCount[ReferenceAttribute.CopyFunction(32135)] = 16;
			cancelCount[ReferenceAttribute.CopyFunction(32144)] = 17;
			cancelCount[ReferenceAttribute.CopyFunction(32151)] = 18;
			cancelCount[ReferenceAttribute.CopyFunction(32158)] = 19;
			cancelCount[ReferenceAttribute.CopyFunction(32169)] = 20;
			cancelCount[ReferenceAttribute.CopyFunction(32178)] = 21;
			cancelCount[ReferenceAttribute.CopyFunction(32187)] = 22;
			cancelCount[ReferenceAttribute.CopyFunction(32194)] = 23;
			cancelCount[ReferenceAttribute.CopyFunction(32205)] = 24;
			cancelCount[ReferenceAttribute.CopyFunction(32216)] = 25;
			cancelCount[ReferenceAttribute.CopyFunction(32225)] = 26;
			cancelCount[ReferenceAttribute.CopyFunction(32236)] = 27;
			cancelCount[ReferenceAttribute.CopyFunction(32255)] = 28;
			cancelCount[ReferenceAttribute.CopyFunction(32264)] = 29;
			cancelCount[ReferenceAttribute.CopyFunction(32275)] = 30;
			cancelCount[ReferenceAttribute.CopyFunction(32290)] = 31;
			cancelCount[ReferenceAttribute.CopyFunction(32307)] = 32;
			cancelCount[ReferenceAttribute.CopyFunction(32312)] = 33;
			cancelCount[ReferenceAttribute.CopyFunction(32315)] = 34;
			cancelCount[ReferenceAttribute.CopyFunction(32318)] = 35;
			cancelCount[ReferenceAttribute.CopyFunction(32321)] = 36;
			cancelCount[ReferenceAttribute.CopyFunction(32324)] = 37;
			cancelCount[ReferenceAttribute.CopyFunction(32327)] = 38;
			cancelCount[ReferenceAttribute.CopyFunction(32330)] = 39;
			// The small argument 166 stands apart from the rising arguments around it, but the
			// stored value is still 40, because numbering follows only the order of the
			// assignments.
			cancelCount[ReferenceAttribute.CopyFunction(166)] = 40;
			cancelCount[ReferenceAttribute.CopyFunction(32333)] = 41;
			cancelCount[ReferenceAttribute.CopyFunction(32336)] = 42;
			cancelCount[ReferenceAttribute.CopyFunction(32339)] = 43;
			cancelCount[ReferenceAttribute.CopyFunction(32342)] = 44;
			cancelCount[ReferenceAttribute.CopyFunction(32345)] = 45;
			cancelCount[ReferenceAttribute.CopyFunction(32348)] = 46;
			cancelCount[ReferenceAttribute.CopyFunction(32351)] = 47;
			cancelCount[ReferenceAttribute.CopyFunction(32354)] = 48;
			cancelCount[ReferenceAttribute.CopyFunction(32357)] = 49;
			cancelCount[ReferenceAttribute.CopyFunction(32360)] = 50;
			cancelCount[ReferenceAttribute.CopyFunction(32363)] = 51;
			cancelCount[ReferenceAttribute.CopyFunction(32366)] = 52;
			cancelCount[ReferenceAttribute.CopyFunction(32369)] = 53;
			cancelCount[ReferenceAttribute.CopyFunction(163)] = 54;
			cancelCount[ReferenceAttribute.CopyFunction(32372)] = 55;
			cancelCount[ReferenceAttribute.CopyFunction(32375)] = 56;
			cancelCount[ReferenceAttribute.CopyFunction(32378)] = 57;
			cancelCount[ReferenceAttribute.CopyFunction(32381)] = 58;
			cancelCount[ReferenceAttribute.CopyFunction(32384)] = 59;
			cancelCount[ReferenceAttribute.CopyFunction(32407)] = 60;
			cancelCount[ReferenceAttribute.CopyFunction(32426)] = 61;
			cancelCount[ReferenceAttribute.CopyFunction(32451)] = 62;
			cancelCount[ReferenceAttribute.CopyFunction(32474)] = 63;
			cancelCount[ReferenceAttribute.CopyFunction(33192)] = 64;
			cancelCount[ReferenceAttribute.CopyFunction(32514)] = 65;
			cancelCount[ReferenceAttribute.CopyFunction(32517)] = 66;
			cancelCount[ReferenceAttribute.CopyFunction(32520)] = 67;
			cancelCount[ReferenceAttribute.CopyFunction(30634)] = 68;
			cancelCount[ReferenceAttribute.CopyFunction(32523)] = 69;
			cancelCount[ReferenceAttribute.CopyFunction(32526)] = 70;
			cancelCount[ReferenceAttribute.CopyFunction(31032)] = 71;
			cancelCount[ReferenceAttribute.CopyFunction(32529)] = 72;
			cancelCount[ReferenceAttribute.CopyFunction(32532)] = 73;
			cancelCount[ReferenceAttribute.CopyFunction(32535)] = 74;
			cancelCount[ReferenceAttribute.CopyFunction(32538)] = 75;
			cancelCount[ReferenceAttribute.CopyFunction(32541)] = 76;
			cancelCount[ReferenceAttribute.CopyFunction(32544)] = 77;
			cancelCount[ReferenceAttribute.CopyFunction(32547)] = 78;
			cancelCount[ReferenceAttribute.CopyFunction(32550)] = 79;
			cancelCount[ReferenceAttribute.CopyFunction(32553)] = 80;
			cancelCount[ReferenceAttribute.CopyFunction(32556)] = 81;
			cancelCount[ReferenceAttribute.CopyFunction(32559)] = 82;
			cancelCount[ReferenceAttribute.CopyFunction(32562)] = 83;
			cancelCount[ReferenceAttribute.CopyFunction(32565)] = 84;
			cancelCount[ReferenceAttribute.CopyFunction(32568)] = 85;
			cancelCount[ReferenceAttribute.CopyFunction(32571)] = 86;
			cancelCount[ReferenceAttribute.CopyFunction(32574)] = 87;
			cancelCount[ReferenceAttribute.CopyFunction(32577)] = 88;
			cancelCount[ReferenceAttribute.CopyFunction(32580)] = 89;
			cancelCount[ReferenceAttribute.CopyFunction(32583)] = 90;
			cancelCount[ReferenceAttribute.CopyFunction(32586)] = 91;
			cancelCount[ReferenceAttribute.CopyFunction(32605)] = 92;
			cancelCount[ReferenceAttribute.CopyFunction(32612)] = 93;
			cancelCount[ReferenceAttribute.CopyFunction(32633)] = 94;
			cancelCount[ReferenceAttribute.CopyFunction(33004)] = 95;
			cancelCount[ReferenceAttribute.CopyFunction(38978)] = 96;
			// Argument 33004 was already passed for value 95 and is passed again for 109, 111,
			// 112, 117 and 125. If CopyFunction gives the same string for the same argument, that
			// key is set to 95, then 97, and so on, and ends at 125. In that case values 95, 97,
			// 109, 111, 112 and 117 do not appear in the finished table. Moving or deleting one of
			// these lines changes the surviving number only if it is the last of them.
			cancelCount[ReferenceAttribute.CopyFunction(33004)] = 97;
			cancelCount[ReferenceAttribute.CopyFunction(33017)] = 98;
			cancelCount[ReferenceAttribute.CopyFunction(32725)] = 99;
			cancelCount[ReferenceAttribute.CopyFunction(33046)] = 100;
			cancelCount[ReferenceAttribute.CopyFunction(33127)] = 101;
			cancelCount[ReferenceAttribute.CopyFunction(32924)] = 102;
			cancelCount[ReferenceAttribute.CopyFunction(32937)] = 103;
			cancelCount[ReferenceAttribute.CopyFunction(33214)] = 104;
			cancelCount[ReferenceAttribute.CopyFunction(33144)] = 105;
			cancelCount[ReferenceAttribute.CopyFunction(34238)] = 106;
			cancelCount[ReferenceAttribute.CopyFunction(32845)] = 107;
			cancelCount[ReferenceAttribute.CopyFunction(33446)] = 108;
			cancelCount[ReferenceAttribute.CopyFunction(33004)] = 109;
			cancelCount[ReferenceAttribute.CopyFunction(34351)] = 110;
			cancelCount[ReferenceAttribute.CopyFunction(33004)] = 111;
			cancelCount[ReferenceAttribute.CopyFunction(33004)] = 112;
			cancelCount[ReferenceAttribute.CopyFunction(32495)] = 113;
			cancelCount[ReferenceAttribute.CopyFunction(32000)] = 114;
			cancelCount[ReferenceAttribute.CopyFunction(32793)] = 115;
			cancelCount[ReferenceAttribute.CopyFunction(33071)] = 116;
			cancelCount[ReferenceAttribute.CopyFunction(33004)] = 117;
			cancelCount[ReferenceAttribute.CopyFunction(32911)] = 118;
			cancelCount[ReferenceAttribute.CopyFunction(33379)] = 119;
			cancelCount[ReferenceAttribute.CopyFunction(33235)] = 120;
			cancelCount[ReferenceAttribute.CopyFunction(33599)] = 121;
			cancelCount[ReferenceAttribute.CopyFunction(34703)] = 122;
			cancelCount[ReferenceAttribute.CopyFunction(32872)] = 123;
			cancelCount[ReferenceAttribute.CopyFunction(33524)] = 124;
			cancelCount[ReferenceAttribute.CopyFunction(33004)] = 125;
			cancelCount[ReferenceAttribute.CopyFunction(34816)] = 126;
			cancelCount[ReferenceAttribute.CopyFunction(34332)] = 127;
			cancelCount[ReferenceAttribute.CopyFunction(32654)] = 128;
			cancelCount[ReferenceAttribute.CopyFunction(32675)] = 129;
			cancelCount[ReferenceAttribute.CopyFunction(32684)] = 130;
			cancelCount[ReferenceAttribute.CopyFunction(32753)] = 131;
			cancelCount[ReferenceAttribute.CopyFunction(32718)] = 132;
			cancelCount[ReferenceAttribute.CopyFunction(33704)] = 133;
			cancelCount[ReferenceAttribute.CopyFunction(32738)] = 134;
			cancelCount[ReferenceAttribute.CopyFunction(33289)] = 135;
			cancelCount[ReferenceAttribute.CopyFunction(33880)] = 136;
			cancelCount[ReferenceAttribute.CopyFunction(33397)] = 137;
			cancelCount[ReferenceAttribute.CopyFunction(32818)] = 138;
			cancelCount[ReferenceAttribute.CopyFunction(33573)] = 139;
			// Argument 32098 was first passed for value 13. If the same string comes back here,
			// its entry ends up holding 140 instead of 13, and 13 disappears from the table's
			// values.
			cancelCount[ReferenceAttribute.CopyFunction(32098)] = 140;
			cancelCount[ReferenceAttribute.CopyFunction(33797)] = 141;
			cancelCount[ReferenceAttribute.CopyFunction(33246)] = 142;
			cancelCount[ReferenceAttribute.CopyFunction(33723)] = 143;
			cancelCount[ReferenceAttribute.CopyFunction(33640)] = 144;
			cancelCount[ReferenceAttribute.CopyFunction(33774)] = 145;
			cancelCount[ReferenceAttribute.CopyFunction(33853)] = 146;
			cancelCount[ReferenceAttribute.CopyFunction(33203)] = 147;
			cancelCount[ReferenceAttribute.CopyFunction(33594)] = 148;
			cancelCount[ReferenceAttribute.CopyFunction(32985)] = 149;
			cancelCount[ReferenceAttribute.CopyFunction(32956)] = 150;
			cancelCount[ReferenceAttribute.CopyFunction(33315)] = 151;
			cancelCount[ReferenceAttribute.CopyFunction(33550)] = 152;
			cancelCount[ReferenceAttribute.CopyFunction(33451)] = 153;
			cancelCount[ReferenceAttribute.CopyFunction(33098)] = 154;
			cancelCount[ReferenceAttribute.CopyFunction(33670)] = 155;
			cancelCount[ReferenceAttribute.CopyFunction(33625)] = 156;
			cancelCount[ReferenceAttribute.CopyFunction(33747)] = 157;
			cancelCount[ReferenceAttribute.CopyFunction(33167)] = 158;
			cancelCount[ReferenceAttribute.CopyFunction(33954)] = 159;
			cancelCount[ReferenceAttribute.CopyFunction(33899)] = 160;
			cancelCount[ReferenceAttribute.CopyFunction(33912)] = 161;
			cancelCount[ReferenceAttribute.CopyFunction(33978)] = 162;
			cancelCount[ReferenceAttribute.CopyFunction(33935)] = 163;
			cancelCount[ReferenceAttribute.CopyFunction(33967)] = 164;
			cancelCount[ReferenceAttribute.CopyFunction(33392)] = 165;
			cancelCount[ReferenceAttribute.CopyFunction(33991)] = 166;
			cancelCount[ReferenceAttribute.CopyFunction(34063)] = 167;
			cancelCount[ReferenceAttribute.CopyFunction(34008)] = 168;
			cancelCount[ReferenceAttribute.CopyFunction(34021)] = 169;
			cancelCount[ReferenceAttribute.CopyFunction(34044)] = 170;
			cancelCount[ReferenceAttribute.CopyFunction(34131)] = 171;
			cancelCount[ReferenceAttribute.CopyFunction(34076)] = 172;
			cancelCount[ReferenceAttribute.CopyFunction(34089)] = 173;
			cancelCount[ReferenceAttribute.CopyFunction(34112)] = 174;
			cancelCount[ReferenceAttribute.CopyFunction(33618)] = 175;
			cancelCount[ReferenceAttribute.CopyFunction(34144)] = 176;
			cancelCount[ReferenceAttribute.CopyFunction(34212)] = 177;
			cancelCount[ReferenceAttribute.CopyFunction(34157)] = 178;
			cancelCount[ReferenceAttribute.CopyFunction(34170)] = 179;
			cancelCount[ReferenceAttribute.CopyFunction(34225)] = 180;
			cancelCount[ReferenceAttribute.CopyFunction(34193)] = 181;
			cancelCount[ReferenceAttribute.CopyFunction(33836)] = 182;
			cancelCount[ReferenceAttribute.CopyFunction(33433)] = 183;
			cancelCount[ReferenceAttribute.CopyFunction(34306)] = 184;
			cancelCount[ReferenceAttribute.CopyFunction(34251)] = 185;
			cancelCount[ReferenceAttribute.CopyFunction(34264)] = 186;
			cancelCount[ReferenceAttribute.CopyFunction(34287)] = 187;
			cancelCount[ReferenceAttribute.CopyFunction(34319)] = 188;
			cancelCount[ReferenceAttribute.CopyFunction(33659)] = 189;
			cancelCount[ReferenceAttribute.CopyFunction(33529)] = 190;
			cancelCount[ReferenceAttribute.CopyFunction(34419)] = 191;
			cancelCount[ReferenceAttribute.CopyFunction(34364)] = 192;
			cancelCount[ReferenceAttribute.CopyFunction(34377)] = 193;
			cancelCount[ReferenceAttribute.CopyFunction(34443)] = 194;
			cancelCount[ReferenceAttribute.CopyFunction(34400)] = 195;
			cancelCount[ReferenceAttribute.CopyFunction(34432)] = 196;
			cancelCount[ReferenceAttribute.CopyFunction(33476)] = 197;
			cancelCount[ReferenceAttribute.CopyFunction(34456)] = 198;
			cancelCount[ReferenceAttribute.CopyFunction(34528)] = 199;
			cancelCount[ReferenceAttribute.CopyFunction(34473)] = 200;
			cancelCount[ReferenceAttribute.CopyFunction(34486)] = 201;
			cancelCount[ReferenceAttribute.CopyFunction(34509)] = 202;
			cancelCount[ReferenceAttribute.CopyFunction(34596)] = 203;
			cancelCount[ReferenceAttribute.CopyFunction(34541)] = 204;
			cancelCount[ReferenceAttribute.CopyFunction(34554)] = 205;
			cancelCount[ReferenceAttribute.CopyFunction(34577)] = 206;
			cancelCount[ReferenceAttribute.CopyFunction(33829)] = 207;
			cancelCount[ReferenceAttribute.CopyFunction(34609)] = 208;
			cancelCount[ReferenceAttribute.CopyFunction(34677)] = 209;
			cancelCount[ReferenceAttribute.CopyFunction(34622)] = 210;
			cancelCount[ReferenceAttribute.CopyFunction(34635)] = 211;
			cancelCount[ReferenceAttribute.CopyFunction(34690)] = 212;
			cancelCount[ReferenceAttribute.CopyFunction(34658)] = 213;
			cancelCount[ReferenceAttribute.CopyFunction(33691)] = 214;
			cancelCount[ReferenceAttribute.CopyFunction(33511)] = 215;
			cancelCount[ReferenceAttribute.CopyFunction(34771)] = 216;
			cancelCount[ReferenceAttribute.CopyFunction(34716)] = 217;
			cancelCount[ReferenceAttribute.CopyFunction(34729)] = 218;
			cancelCount[ReferenceAttribute.CopyFunction(34752)] = 219;
			cancelCount[ReferenceAttribute.CopyFunction(34784)] = 220;
			cancelCount[ReferenceAttribute.CopyFunction(33736)] = 221;
			// This is the last of the 223 writes, so the string for this argument keeps 222, the
			// largest value in the table. Because of the overwrites noted above, cancelCount.Count
			// can be below 223 even though the largest value is still 222.
			cancelCount[ReferenceAttribute.CopyFunction(34797)] = 222;
		}
	}
}
