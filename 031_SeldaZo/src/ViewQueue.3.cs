namespace SeldaZo
{
	internal partial class ViewQueue
	{
		/// <summary>
		/// Fills generatorToken with key-to-code entries. Each entry's key comes from
		/// CommandResolver.OrderProcess and its value is a code from 0 to 222. The order of the
		/// assignments matters: when two calls yield the same key, the later assignment wins.
		/// Reordering or inserting lines can change which code a key resolves to.
		/// </summary>
		private static void ExtractContext()
		{
			// A new dictionary is built on every call rather than cleared, so a caller that kept a
			// reference to the previous instance still sees the old contents. It uses the default
			// string comparer, so lookups are case-sensitive and ordinal.
			generatorToken = new System.Collections.Generic.Dictionary<string, int>();
			
			// The indexer is used instead of Add, so a repeated key overwrites the earlier value
			// instead of throwing. If OrderProcess ever returned null here, the Dictionary indexer
			// would throw ArgumentNullException and the table would be left partly filled.
			generatorToken[CommandResolver.OrderProcess(31891)] = 0;
			generatorToken[CommandResolver.OrderProcess(31902)] = 1;
			generatorToken[CommandResolver.OrderProcess(31915)] = 2;
			generatorToken[CommandResolver.OrderProcess(31932)] = 3;
			generatorToken[CommandResolver.OrderProcess(31953)] = 4;
			generatorToken[CommandResolver.OrderProcess(31966)] = 5;
			generatorToken[CommandResolver.OrderProcess(31981)] = 6;
			generatorToken[CommandResolver.OrderProcess(32770)] = 7;
			generatorToken[CommandResolver.OrderProcess(32021)] = 8;
			generatorToken[CommandResolver.OrderProcess(32040)] = 9;
			generatorToken[CommandResolver.OrderProcess(32061)] = 10;
			generatorToken[CommandResolver.OrderProcess(32078)] = 11;
			generatorToken[CommandResolver.OrderProcess(32087)] = 12;
			// OrderProcess(32098) is assigned again further down with code 140. Because the later
			// write replaces this one, the key from 32098 resolves to 140 once the method
			// finishes, and code 13 is not reachable through this key.
			generatorToken[CommandResolver.OrderProcess(32098)] = 13;
			generatorToken[CommandResolver.OrderProcess(32111)] = 14;
			generatorToken[CommandResolver.OrderProcess(32124)] = 15;
			generatorToken[CommandResolver.OrderProcess(32135)] = 16;
			generatorToken[CommandResolver.OrderProcess(32144)] = 17;
			generatorToken[CommandResolver.OrderProcess(32151)] = 18;
			generatorToken[CommandResolver.OrderProcess(32158)] = 19;
			generatorToken[CommandResolver.OrderProcess(32169)] = 20;
			generatorToken[CommandResolver.OrderProcess(32178)] = 21;
			generatorToken[CommandResolver.OrderProcess(32187)] = 22;
			generatorToken[CommandResolver.OrderProcess(32194)] = 23;
			generatorToken[CommandResolver.OrderProcess(32205)] = 24;
			generatorToken[CommandResolver.OrderProcess(32216)] = 25;
			generatorToken[CommandResolver.OrderProcess(32225)] = 26;
			generatorToken[CommandResolver.OrderProcess(32236)] = 27;
			generatorToken[CommandResolver.OrderProcess(32255)] = 28;
			generatorToken[CommandResolver.OrderProcess(32264)] = 29;
			generatorToken[CommandResolver.OrderProcess(32275)] = 30;
			generatorToken[CommandResolver.OrderProcess(32290)] = 31;
			generatorToken[CommandResolver.OrderProcess(32307)] = 32;
			generatorToken[CommandResolver.OrderProcess(32312)] = 33;
			generatorToken[CommandResolver.OrderProcess(32315)] = 34;
			generatorToken[CommandResolver.OrderProcess(32318)] = 35;
			generatorToken[CommandResolver.OrderProcess(32321)] = 36;
			generatorToken[CommandResolver.OrderProcess(32324)] = 37;
			generatorToken[CommandResolver.OrderProcess(32327)] = 38;
			generatorToken[CommandResolver.OrderProcess(32330)] = 39;
			// This argument and the one mapped to 54 lie far outside the surrounding ascending
			// run. The table does not depend on arguments being sorted, only on the keys they
			// produce.
			generatorToken[CommandResolver.OrderProcess(166)] = 40;
			generatorToken[CommandResolver.OrderProcess(32333)] = 41;
			generatorToken[CommandResolver.OrderProcess(32336)] = 42;
			generatorToken[CommandResolver.OrderProcess(32339)] = 43;
			generatorToken[CommandResolver.OrderProcess(32342)] = 44;
			generatorToken[CommandResolver.OrderProcess(32345)] = 45;
			generatorToken[CommandResolver.OrderProcess(32348)] = 46;
			generatorToken[CommandResolver.OrderProcess(32351)] = 47;
			generatorToken[CommandResolver.OrderProcess(32354)] = 48;
			generatorToken[CommandResolver.OrderProcess(32357)] = 49;
			generatorToken[CommandResolver.OrderProcess(32360)] = 50;
			generatorToken[CommandResolver.OrderProcess(32363)] = 51;
			generatorToken[CommandResolver.OrderProcess(32366)] = 52;
			generatorToken[CommandResolver.OrderProcess(32369)] = 53;
			generatorToken[CommandResolver.OrderProcess(163)] = 54;
			generatorToken[CommandResolver.OrderProcess(32372)] = 55;
			generatorToken[CommandResolver.OrderProcess(32375)] = 56;
			generatorToken[CommandResolver.OrderProcess(32378)] = 57;
			generatorToken[CommandResolver.OrderProcess(32381)] = 58;
			generatorToken[CommandResolver.OrderProcess(32384)] = 59;
			generatorToken[CommandResolver.OrderProcess(32407)] = 60;
			generatorToken[CommandResolver.OrderProcess(32426)] = 61;
			generatorToken[CommandResolver.OrderProcess(32451)] = 62;
			generatorToken[CommandResolver.OrderProcess(32474)] = 63;
			generatorToken[CommandResolver.OrderProcess(33192)] = 64;
			generatorToken[CommandResolver.OrderProcess(32514)] = 65;
			generatorToken[CommandResolver.OrderProcess(32517)] = 66;
			generatorToken[CommandResolver.OrderProcess(32520)] = 67;
			generatorToken[CommandResolver.OrderProcess(30634)] = 68;
			generatorToken[CommandResolver.OrderProcess(32523)] = 69;
			generatorToken[CommandResolver.OrderProcess(32526)] = 70;
			generatorToken[CommandResolver.OrderProcess(31032)] = 71;
			generatorToken[CommandResolver.OrderProcess(32529)] = 72;
			generatorToken[CommandResolver.OrderProcess(32532)] = 73;
			generatorToken[CommandResolver.OrderProcess(32535)] = 74;
			generatorToken[CommandResolver.OrderProcess(32538)] = 75;
			generatorToken[CommandResolver.OrderProcess(32541)] = 76;
			generatorToken[CommandResolver.OrderProcess(32544)] = 77;
			generatorToken[CommandResolver.OrderProcess(32547)] = 78;
			generatorToken[CommandResolver.OrderProcess(32550)] = 79;
			generatorToken[CommandResolver.OrderProcess(32553)] = 80;
			generatorToken[CommandResolver.OrderProcess(32556)] = 81;
			generatorToken[CommandResolver.OrderProcess(32559)] = 82;
			generatorToken[CommandResolver.OrderProcess(32562)] = 83;
			generatorToken[CommandResolver.OrderProcess(32565)] = 84;
			generatorToken[CommandResolver.OrderProcess(32568)] = 85;
			generatorToken[CommandResolver.OrderProcess(32571)] = 86;
			generatorToken[CommandResolver.OrderProcess(32574)] = 87;
			generatorToken[CommandResolver.OrderProcess(32577)] = 88;
			generatorToken[CommandResolver.OrderProcess(32580)] = 89;
			generatorToken[CommandResolver.OrderProcess(32583)] = 90;
			generatorToken[CommandResolver.OrderProcess(32586)] = 91;
			generatorToken[CommandResolver.OrderProcess(32605)] = 92;
			generatorToken[CommandResolver.OrderProcess(32612)] = 93;
			generatorToken[CommandResolver.OrderProcess(32633)] = 94;
			// OrderProcess(33004) is assigned seven times, with codes 95, 97, 109, 111, 112, 117
			// and 125. Only the last assignment survives, so the key resolves to 125. Codes 95,
			// 97, 109, 111, 112 and 117 end up with no key mapping to them through this argument.
			generatorToken[CommandResolver.OrderProcess(33004)] = 95;
			// This sits between two writes of the same key from 33004. It does not affect which
			// value that key finally holds.
			generatorToken[CommandResolver.OrderProcess(38978)] = 96;
			generatorToken[CommandResolver.OrderProcess(33004)] = 97;
			generatorToken[CommandResolver.OrderProcess(33017)] = 98;
			generatorToken[CommandResolver.OrderProcess(32725)] = 99;
			generatorToken[CommandResolver.OrderProcess(33046)] = 100;
			generatorToken[CommandResolver.OrderProcess(33127)] = 101;
			generatorToken[CommandResolver.OrderProcess(32924)] = 102;
			generatorToken[CommandResolver.OrderProcess(32937)] = 103;
			generatorToken[CommandResolver.OrderProcess(33214)] = 104;
			generatorToken[CommandResolver.OrderProcess(33144)] = 105;
			generatorToken[CommandResolver.OrderProcess(34238)] = 106;
			generatorToken[CommandResolver.OrderProcess(32845)] = 107;
			generatorToken[CommandResolver.OrderProcess(33446)] = 108;
			generatorToken[CommandResolver.OrderProcess(33004)] = 109;
			generatorToken[CommandResolver.OrderProcess(34351)] = 110;
			generatorToken[CommandResolver.OrderProcess(33004)] = 111;
			generatorToken[CommandResolver.OrderProcess(33004)] = 112;
			generatorToken[CommandResolver.OrderProcess(32495)] = 113;
			generatorToken[CommandResolver.OrderProcess(32000)] = 114;
			generatorToken[CommandResolver.OrderProcess(32793)] = 115;
			generatorToken[CommandResolver.OrderProcess(33071)] = 116;
			generatorToken[CommandResolver.OrderProcess(33004)] = 117;
			generatorToken[CommandResolver.OrderProcess(32911)] = 118;
			generatorToken[CommandResolver.OrderProcess(33379)] = 119;
			generatorToken[CommandResolver.OrderProcess(33235)] = 120;
			generatorToken[CommandResolver.OrderProcess(33599)] = 121;
			generatorToken[CommandResolver.OrderProcess(34703)] = 122;
			generatorToken[CommandResolver.OrderProcess(32872)] = 123;
			generatorToken[CommandResolver.OrderProcess(33524)] = 124;
			// This is the final write for OrderProcess(33004), so this is the code a lookup of
			// that key returns. Any new assignment of the same argument placed after this line
			// would replace it.
			generatorToken[CommandResolver.OrderProcess(33004)] = 125;
			generatorToken[CommandResolver.OrderProcess(34816)] = 126;
			generatorToken[CommandResolver.OrderProcess(34332)] = 127;
			generatorToken[CommandResolver.OrderProcess(32654)] = 128;
			generatorToken[CommandResolver.OrderProcess(32675)] = 129;
			generatorToken[CommandResolver.OrderProcess(32684)] = 130;
			generatorToken[CommandResolver.OrderProcess(32753)] = 131;
			generatorToken[CommandResolver.OrderProcess(32718)] = 132;
			generatorToken[CommandResolver.OrderProcess(33704)] = 133;
			generatorToken[CommandResolver.OrderProcess(32738)] = 134;
			generatorToken[CommandResolver.OrderProcess(33289)] = 135;
			generatorToken[CommandResolver.OrderProcess(33880)] = 136;
			generatorToken[CommandResolver.OrderProcess(33397)] = 137;
			generatorToken[CommandResolver.OrderProcess(32818)] = 138;
			generatorToken[CommandResolver.OrderProcess(33573)] = 139;
			// This is the later of the two writes for OrderProcess(32098), so it replaces the code
			// 13 assigned near the top of the method.
			generatorToken[CommandResolver.OrderProcess(32098)] = 140;
			generatorToken[CommandResolver.OrderProcess(33797)] = 141;
			generatorToken[CommandResolver.OrderProcess(33246)] = 142;
			generatorToken[CommandResolver.OrderProcess(33723)] = 143;
			generatorToken[CommandResolver.OrderProcess(33640)] = 144;
			generatorToken[CommandResolver.OrderProcess(33774)] = 145;
			generatorToken[CommandResolver.OrderProcess(33853)] = 146;
			generatorToken[CommandResolver.OrderProcess(33203)] = 147;
			generatorToken[CommandResolver.OrderProcess(33594)] = 148;
			generatorToken[CommandResolver.OrderProcess(32985)] = 149;
			generatorToken[CommandResolver.OrderProcess(32956)] = 150;
			generatorToken[CommandResolver.OrderProcess(33315)] = 151;
			generatorToken[CommandResolver.OrderProcess(33550)] = 152;
			generatorToken[CommandResolver.OrderProcess(33451)] = 153;
			generatorToken[CommandResolver.OrderProcess(33098)] = 154;
			generatorToken[CommandResolver.OrderProcess(33670)] = 155;
			generatorToken[CommandResolver.OrderProcess(33625)] = 156;
			generatorToken[CommandResolver.OrderProcess(33747)] = 157;
			generatorToken[CommandResolver.OrderProcess(33167)] = 158;
			generatorToken[CommandResolver.OrderProcess(33954)] = 159;
			generatorToken[CommandResolver.OrderProcess(33899)] = 160;
			generatorToken[CommandResolver.OrderProcess(33912)] = 161;
			generatorToken[CommandResolver.OrderProcess(33978)] = 162;
			generatorToken[CommandResolver.OrderProcess(33935)] = 163;
			generatorToken[CommandResolver.OrderProcess(33967)] = 164;
			generatorToken[CommandResolver.OrderProcess(33392)] = 165;
			generatorToken[CommandResolver.OrderProcess(33991)] = 166;
			generatorToken[CommandResolver.OrderProcess(34063)] = 167;
			generatorToken[CommandResolver.OrderProcess(34008)] = 168;
			generatorToken[CommandResolver.OrderProcess(34021)] = 169;
			generatorToken[CommandResolver.OrderProcess(34044)] = 170;
			generatorToken[CommandResolver.OrderProcess(34131)] = 171;
			generatorToken[CommandResolver.OrderProcess(34076)] = 172;
			generatorToken[CommandResolver.OrderProcess(34089)] = 173;
			generatorToken[CommandResolver.OrderProcess(34112)] = 174;
			generatorToken[CommandResolver.OrderProcess(33618)] = 175;
			generatorToken[CommandResolver.OrderProcess(34144)] = 176;
			generatorToken[CommandResolver.OrderProcess(34212)] = 177;
			generatorToken[CommandResolver.OrderProcess(34157)] = 178;
			generatorToken[CommandResolver.OrderProcess(34170)] = 179;
			generatorToken[CommandResolver.OrderProcess(34225)] = 180;
			generatorToken[CommandResolver.OrderProcess(34193)] = 181;
			generatorToken[CommandResolver.OrderProcess(33836)] = 182;
			generatorToken[CommandResolver.OrderProcess(33433)] = 183;
			generatorToken[CommandResolver.OrderProcess(34306)] = 184;
			generatorToken[CommandResolver.OrderProcess(34251)] = 185;
			generatorToken[CommandResolver.OrderProcess(34264)] = 186;
			generatorToken[CommandResolver.OrderProcess(34287)] = 187;
			generatorToken[CommandResolver.OrderProcess(34319)] = 188;
			generatorToken[CommandResolver.OrderProcess(33659)] = 189;
			generatorToken[CommandResolver.OrderProcess(33529)] = 190;
			generatorToken[CommandResolver.OrderProcess(34419)] = 191;
			generatorToken[CommandResolver.OrderProcess(34364)] = 192;
			generatorToken[CommandResolver.OrderProcess(34377)] = 193;
			generatorToken[CommandResolver.OrderProcess(34443)] = 194;
			generatorToken[CommandResolver.OrderProcess(34400)] = 195;
			generatorToken[CommandResolver.OrderProcess(34432)] = 196;
			generatorToken[CommandResolver.OrderProcess(33476)] = 197;
			generatorToken[CommandResolver.OrderProcess(34456)] = 198;
			generatorToken[CommandResolver.OrderProcess(34528)] = 199;
			generatorToken[CommandResolver.OrderProcess(34473)] = 200;
			generatorToken[CommandResolver.OrderProcess(34486)] = 201;
			generatorToken[CommandResolver.OrderProcess(34509)] = 202;
			generatorToken[CommandResolver.OrderProcess(34596)] = 203;
			generatorToken[CommandResolver.OrderProcess(34541)] = 204;
			generatorToken[CommandResolver.OrderProcess(34554)] = 205;
			generatorToken[CommandResolver.OrderProcess(34577)] = 206;
			generatorToken[CommandResolver.OrderProcess(33829)] = 207;
			generatorToken[CommandResolver.OrderProcess(34609)] = 208;
			generatorToken[CommandResolver.OrderProcess(34677)] = 209;
			generatorToken[CommandResolver.OrderProcess(34622)] = 210;
			generatorToken[CommandResolver.OrderProcess(34635)] = 211;
			generatorToken[CommandResolver.OrderProcess(34690)] = 212;
			generatorToken[CommandResolver.OrderProcess(34658)] = 213;
			generatorToken[CommandResolver.OrderProcess(33691)] = 214;
			generatorToken[CommandResolver.OrderProcess(33511)] = 215;
			generatorToken[CommandResolver.OrderProcess(34771)] = 216;
			generatorToken[CommandResolver.OrderProcess(34716)] = 217;
			generatorToken[CommandResolver.OrderProcess(34729)] = 218;
			generatorToken[CommandResolver.OrderProcess(34752)] = 219;
			generatorToken[CommandResolver.OrderProcess(34784)] = 220;
			generatorToken[CommandResolver.OrderProcess(33736)] = 221;
			// This is the last entry and the highest code. If every argument produced a distinct
			// key, the table would hold 223 entries. Because of the overwrites above, it holds
			// fewer, so the entry count cannot be used as the number of codes. No code ever maps
			// to a value above 222.
			generatorToken[CommandResolver.OrderProcess(34797)] = 222;
		}
	}
}
