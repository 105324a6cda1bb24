/*
 * Builds two static lookup tables that map strings to small integer positions, and exposes a
 * stored array of OtfEncodingRecordTable through an overriding property. HideNode and
 * ConnectDatabase each create a new Dictionary<string, int>, fill it with the same sequence of
 * keys obtained from ConditionSet.ShowStub, and store it in containerLength and lastLog
 * respectively. Values run from 0 to 222 in assignment order, so an entry's value is its position
 * in that sequence unless a later assignment reuses its key. Neither method reads the old table,
 * so calling one again discards the previous contents and rebuilds from scratch. OpenBitmap
 * returns the parentWrapper field unchanged.
 */
using MivaFen.Graphics.Fonts.Otf;

namespace SeldaZo
{
	internal partial class ToolboxLoader : QueueProvider
	{
		/// <summary>
		/// Replaces containerLength with a new table built from 223 assignments carrying the values
		/// 0 through 222. It writes through the dictionary indexer, so a key that appears a second
		/// time overwrites its earlier value instead of throwing as Add would, and the finished
		/// table can hold fewer than 223 entries. The method returns nothing; callers see the
		/// result only through the static field.
		/// </summary>
		private static void HideNode()
		{
			// The new instance is stored in the field before any key is written. If a ShowStub
			// call throws partway through, containerLength is left pointing at a partly filled
			// table rather than at the previous one.
			containerLength = new System.Collections.Generic.Dictionary<string, int>();
			// Each line asks ConditionSet.ShowStub for the string tied to one numeric argument and
			// uses that string as a key. The value is the line's position in the sequence,
			// starting here at 0.
			containerLength[ConditionSet.ShowStub(31891)] = 0;
			containerLength[ConditionSet.ShowStub(31902)] = 1;
			containerLength[ConditionSet.ShowStub(31915)] = 2;
			containerLength[ConditionSet.ShowStub(31932)] = 3;
			containerLength[ConditionSet.ShowStub(31953)] = 4;
			containerLength[ConditionSet.ShowStub(31966)] = 5;
			containerLength[ConditionSet.ShowStub(31981)] = 6;
			containerLength[ConditionSet.ShowStub(32770)] = 7;
			containerLength[ConditionSet.ShowStub(32021)] = 8;
			containerLength[ConditionSet.ShowStub(32040)] = 9;
			containerLength[ConditionSet.ShowStub(32061)] = 10;
			containerLength[ConditionSet.ShowStub(32078)] = 11;
			containerLength[ConditionSet.ShowStub(32087)] = 12;
			containerLength[ConditionSet.ShowStub(32098)] = 13;
			containerLength[ConditionSet.ShowStub(32111)] = 14;
			containerLength[ConditionSet.ShowStub(32124)] = 15;
			containerLength[ConditionSet.ShowStub(32135)] = 16;
			containerLength[ConditionSet.ShowStub(32144)] = 17;
			containerLength[ConditionSet.ShowStub(32151)] = 18;
			containerLength[ConditionSet.ShowStub(32158)] = 19;
			containerLength[ConditionSet.ShowStub(32169)] = 20;
			containerLength[ConditionSet.ShowStub(32178)] = 21;
			containerLength[ConditionSet.ShowStub(32187)] = 22;
			containerLength[ConditionSet.ShowStub(32194)] = 23;
			containerLength[ConditionSet.ShowStub(32205)] = 24;
			containerLength[ConditionSet.ShowStub(32216)] = 25;
			containerLength[ConditionSet.ShowStub(32225)] = 26;
			containerLength[ConditionSet.ShowStub(32236)] = 27;
			containerLength[ConditionSet.ShowStub(32255)] = 28;
			containerLength[ConditionSet.ShowStub(32264)] = 29;
			containerLength[ConditionSet.ShowStub(32275)] = 30;
			containerLength[ConditionSet.ShowStub(32290)] = 31;
			containerLength[ConditionSet.ShowStub(32307)] = 32;
			containerLength[ConditionSet.ShowStub(32312)] = 33;
			containerLength[ConditionSet.ShowStub(32315)] = 34;
			containerLength[ConditionSet.ShowStub(32318)] = 35;
			containerLength[ConditionSet.ShowStub(32321)] = 36;
			containerLength[ConditionSet.ShowStub(32324)] = 37;
			containerLength[ConditionSet.ShowStub(32327)] = 38;
			containerLength[ConditionSet.ShowStub(32330)] = 39;
			// The arguments are not in ascending order, as with 166 here between 32330 and 32333.
			// A key's value therefore comes from where its line sits, not from the size of its
			// argument.
			containerLength[ConditionSet.ShowStub(166)] = 40;
			containerLength[ConditionSet.ShowStub(32333)] = 41;
			containerLength[ConditionSet.ShowStub(32336)] = 42;
			containerLength[ConditionSet.ShowStub(32339)] = 43;
			containerLength[ConditionSet.ShowStub(32342)] = 44;
			containerLength[ConditionSet.ShowStub(32345)] = 45;
			containerLength[ConditionSet.ShowStub(32348)] = 46;
			containerLength[ConditionSet.ShowStub(32351)] = 47;
			containerLength[ConditionSet.ShowStub(32354)] = 48;
			containerLength[ConditionSet.ShowStub(32357)] = 49;
			containerLength[ConditionSet.ShowStub(32360)] = 50;
			containerLength[ConditionSet.ShowStub(32363)] = 51;
			containerLength[ConditionSet.ShowStub(32366)] = 52;
			containerLength[ConditionSet.ShowStub(32369)] = 53;
			// Like 166 above, 163 sits out of numeric order; its value is 54 only because this is
			// the 55th assignment.
			containerLength[ConditionSet.ShowStub(163)] = 54;
			containerLength[ConditionSet.ShowStub(32372)] = 55;
			containerLength[ConditionSet.ShowStub(32375)] = 56;
			containerLength[ConditionSet.ShowStub(32378)] = 57;
			containerLength[ConditionSet.ShowStub(32381)] = 58;
			containerLength[ConditionSet.ShowStub(32384)] = 59;
			containerLength[ConditionSet.ShowStub(32407)] = 60;
			containerLength[ConditionSet.ShowStub(32426)] = 61;
			containerLength[ConditionSet.ShowStub(32451)] = 62;
			containerLength[ConditionSet.ShowStub(32474)] = 63;
			containerLength[ConditionSet.ShowStub(33192)] = 64;
			containerLength[ConditionSet.ShowStub(32514)] = 65;
			containerLength[ConditionSet.ShowStub(32517)] = 66;
			containerLength[ConditionSet.ShowStub(32520)] = 67;
			containerLength[ConditionSet.ShowStub(30634)] = 68;
			containerLength[ConditionSet.ShowStub(32523)] = 69;
			containerLength[ConditionSet.ShowStub(32526)] = 70;
			containerLength[ConditionSet.ShowStub(31032)] = 71;
			containerLength[ConditionSet.ShowStub(32529)] = 72;
			containerLength[ConditionSet.ShowStub(32532)] = 73;
			containerLength[ConditionSet.ShowStub(32535)] = 74;
			containerLength[ConditionSet.ShowStub(32538)] = 75;
			containerLength[ConditionSet.ShowStub(32541)] = 76;
			containerLength[ConditionSet.ShowStub(32544)] = 77;
			containerLength[ConditionSet.ShowStub(32547)] = 78;
			containerLength[ConditionSet.ShowStub(32550)] = 79;
			containerLength[ConditionSet.ShowStub(32553)] = 80;
			containerLength[ConditionSet.ShowStub(32556)] = 81;
			containerLength[ConditionSet.ShowStub(32559)] = 82;
			containerLength[ConditionSet.ShowStub(32562)] = 83;
			containerLength[ConditionSet.ShowStub(32565)] = 84;
			containerLength[ConditionSet.ShowStub(32568)] = 85;
			containerLength[ConditionSet.ShowStub(32571)] = 86;
			containerLength[ConditionSet.ShowStub(32574)] = 87;
			containerLength[ConditionSet.ShowStub(32577)] = 88;
			containerLength[ConditionSet.ShowStub(32580)] = 89;
			containerLength[ConditionSet.ShowStub(32583)] = 90;
			containerLength[ConditionSet.ShowStub(32586)] = 91;
			containerLength[ConditionSet.ShowStub(32605)] = 92;
			containerLength[ConditionSet.ShowStub(32612)] = 93;
			containerLength[ConditionSet.ShowStub(32633)] = 94;
			// Argument 33004 is passed here for value 95 and again for values 97, 109, 111, 112,
			// 117 and 125. If ShowStub yields the same string each time, each later assignment
			// overwrites the earlier one. That key then ends mapped to 125, and no key maps to 95,
			// 97, 109, 111, 112 or 117.
			containerLength[ConditionSet.ShowStub(33004)] = 95;
			containerLength[ConditionSet.ShowStub(38978)] = 96;
			// This is the second use of argument 33004. Under the overwrite rule, the 95 written
			// two lines earlier is replaced by 97 for that key.
			containerLength[ConditionSet.ShowStub(33004)] = 97;
			containerLength[ConditionSet.ShowStub(33017)] = 98;
			containerLength[ConditionSet.ShowStub(32725)] = 99;
			containerLength[ConditionSet.ShowStub(33046)] = 100;
			containerLength[ConditionSet.ShowStub(33127)] = 101;
			containerLength[ConditionSet.ShowStub(32924)] = 102;
			containerLength[ConditionSet.ShowStub(32937)] = 103;
			containerLength[ConditionSet.ShowStub(33214)] = 104;
			containerLength[ConditionSet.ShowStub(33144)] = 105;
			containerLength[ConditionSet.ShowStub(34238)] = 106;
			containerLength[ConditionSet.ShowStub(32845)] = 107;
			containerLength[ConditionSet.ShowStub(33446)] = 108;
			// This is the third use of argument 33004. With an equal string, that key's value
			// moves from 97 to 109 here.
			containerLength[ConditionSet.ShowStub(33004)] = 109;
			containerLength[ConditionSet.ShowStub(34351)] = 110;
			containerLength[ConditionSet.ShowStub(33004)] = 111;
			// These are back-to-back uses of argument 33004, so with an equal string the 111
			// written on the previous line survives for only one statement before becoming 112.
			containerLength[ConditionSet.ShowStub(33004)] = 112;
			containerLength[ConditionSet.ShowStub(32495)] = 113;
			containerLength[ConditionSet.ShowStub(32000)] = 114;
			containerLength[ConditionSet.ShowStub(32793)] = 115;
			containerLength[ConditionSet.ShowStub(33071)] = 116;
			// Argument 33004 again. With an equal string, 117 replaces 112 for that key and is
			// itself replaced later.
			containerLength[ConditionSet.ShowStub(33004)] = 117;
			containerLength[ConditionSet.ShowStub(32911)] = 118;
			containerLength[ConditionSet.ShowStub(33379)] = 119;
			containerLength[ConditionSet.ShowStub(33235)] = 120;
			containerLength[ConditionSet.ShowStub(33599)] = 121;
			containerLength[ConditionSet.ShowStub(34703)] = 122;
			containerLength[ConditionSet.ShowStub(32872)] = 123;
			containerLength[ConditionSet.ShowStub(33524)] = 124;
			// This is the last use of argument 33004, so its value 125 is the one that key keeps
			// when all seven calls return the same string.
			containerLength[ConditionSet.ShowStub(33004)] = 125;
			containerLength[ConditionSet.ShowStub(34816)] = 126;
			containerLength[ConditionSet.ShowStub(34332)] = 127;
			containerLength[ConditionSet.ShowStub(32654)] = 128;
			containerLength[ConditionSet.ShowStub(32675)] = 129;
			containerLength[ConditionSet.ShowStub(32684)] = 130;
			containerLength[ConditionSet.ShowStub(32753)] = 131;
			containerLength[ConditionSet.ShowStub(32718)] = 132;
			containerLength[ConditionSet.ShowStub(33704)] = 133;
			containerLength[ConditionSet.ShowStub(32738)] = 134;
			containerLength[ConditionSet.ShowStub(33289)] = 135;
			containerLength[ConditionSet.ShowStub(33880)] = 136;
			containerLength[ConditionSet.ShowStub(33397)] = 137;
			containerLength[ConditionSet.ShowStub(32818)] = 138;
			containerLength[ConditionSet.ShowStub(33573)] = 139;
			// Argument 32098 was already used for value 13. With an equal string, this assignment
			// changes that key's value from 13 to 140, and no key maps to 13 any longer.
			containerLength[ConditionSet.ShowStub(32098)] = 140;
			containerLength[ConditionSet.ShowStub(33797)] = 141;
			containerLength[ConditionSet.ShowStub(33246)] = 142;
			containerLength[ConditionSet.ShowStub(33723)] = 143;
			containerLength[ConditionSet.ShowStub(33640)] = 144;
			containerLength[ConditionSet.ShowStub(33774)] = 145;
			containerLength[ConditionSet.ShowStub(33853)] = 146;
			containerLength[ConditionSet.ShowStub(33203)] = 147;
			containerLength[ConditionSet.ShowStub(33594)] = 148;
			containerLength[ConditionSet.ShowStub(32985)] = 149;
			containerLength[ConditionSet.ShowStub(32956)] = 150;
			containerLength[ConditionSet.ShowStub(33315)] = 151;
			containerLength[ConditionSet.ShowStub(33550)] = 152;
			containerLength[ConditionSet.ShowStub(33451)] = 153;
			containerLength[ConditionSet.ShowStub(33098)] = 154;
			containerLength[ConditionSet.ShowStub(33670)] = 155;
			containerLength[ConditionSet.ShowStub(33625)] = 156;
			containerLength[ConditionSet.ShowStub(33747)] = 157;
			containerLength[ConditionSet.ShowStub(33167)] = 158;
			containerLength[ConditionSet.ShowStub(33954)] = 159;
			containerLength[ConditionSet.ShowStub(33899)] = 160;
			containerLength[ConditionSet.ShowStub(33912)] = 161;
			containerLength[ConditionSet.ShowStub(33978)] = 162;
			containerLength[ConditionSet.ShowStub(33935)] = 163;
			containerLength[ConditionSet.ShowStub(33967)] = 164;
			containerLength[ConditionSet.ShowStub(33392)] = 165;
			containerLength[ConditionSet.ShowStub(33991)] = 166;
			containerLength[ConditionSet.ShowStub(34063)] = 167;
			containerLength[ConditionSet.ShowStub(34008)] = 168;
			containerLength[ConditionSet.ShowStub(34021)] = 169;
			containerLength[ConditionSet.ShowStub(34044)] = 170;
			containerLength[ConditionSet.ShowStub(34131)] = 171;
			containerLength[ConditionSet.ShowStub(34076)] = 172;
			containerLength[ConditionSet.ShowStub(34089)] = 173;
			containerLength[ConditionSet.ShowStub(34112)] = 174;
			containerLength[ConditionSet.ShowStub(33618)] = 175;
			containerLength[ConditionSet.ShowStub(34144)] = 176;
			containerLength[ConditionSet.ShowStub(34212)] = 177;
			containerLength[ConditionSet.ShowStub(34157)] = 178;
			containerLength[ConditionSet.ShowStub(34170)] = 179;
			containerLength[ConditionSet.ShowStub(34225)] = 180;
			containerLength[ConditionSet.ShowStub(34193)] = 181;
			containerLength[ConditionSet.ShowStub(33836)] = 182;
			containerLength[ConditionSet.ShowStub(33433)] = 183;
			containerLength[ConditionSet.ShowStub(34306)] = 184;
			containerLength[ConditionSet.ShowStub(34251)] = 185;
			containerLength[ConditionSet.ShowStub(34264)] = 186;
			containerLength[ConditionSet.ShowStub(34287)] = 187;
			containerLength[ConditionSet.ShowStub(34319)] = 188;
			containerLength[ConditionSet.ShowStub(33659)] = 189;
			containerLength[ConditionSet.ShowStub(33529)] = 190;
			containerLength[ConditionSet.ShowStub(34419)] = 191;
			containerLength[ConditionSet.ShowStub(34364)] = 192;
			containerLength[ConditionSet.ShowStub(34377)] = 193;
			containerLength[ConditionSet.ShowStub(34443)] = 194;
			containerLength[ConditionSet.ShowStub(34400)] = 195;
			containerLength[ConditionSet.ShowStub(34432)] = 196;
			containerLength[ConditionSet.ShowStub(33476)] = 197;
			containerLength[ConditionSet.ShowStub(34456)] = 198;
			containerLength[ConditionSet.ShowStub(34528)] = 199;
			containerLength[ConditionSet.ShowStub(34473)] = 200;
			containerLength[ConditionSet.ShowStub(34486)] = 201;
			containerLength[ConditionSet.ShowStub(34509)] = 202;
			containerLength[ConditionSet.ShowStub(34596)] = 203;
			containerLength[ConditionSet.ShowStub(34541)] = 204;
			containerLength[ConditionSet.ShowStub(34554)] = 205;
			containerLength[ConditionSet.ShowStub(34577)] = 206;
			containerLength[ConditionSet.ShowStub(33829)] = 207;
			containerLength[ConditionSet.ShowStub(34609)] = 208;
			containerLength[ConditionSet.ShowStub(34677)] = 209;
			containerLength[ConditionSet.ShowStub(34622)] = 210;
			containerLength[ConditionSet.ShowStub(34635)] = 211;
			containerLength[ConditionSet.ShowStub(34690)] = 212;
			containerLength[ConditionSet.ShowStub(34658)] = 213;
			containerLength[ConditionSet.ShowStub(33691)] = 214;
			containerLength[ConditionSet.ShowStub(33511)] = 215;
			containerLength[ConditionSet.ShowStub(34771)] = 216;
			containerLength[ConditionSet.ShowStub(34716)] = 217;
			containerLength[ConditionSet.ShowStub(34729)] = 218;
			containerLength[ConditionSet.ShowStub(34752)] = 219;
			containerLength[ConditionSet.ShowStub(34784)] = 220;
			containerLength[ConditionSet.ShowStub(33736)] = 221;
			// This is the final entry, with value 222. If each repeated argument yields the same
			// string, the table holds at most 216 distinct keys: 223 assignments less six extra
			// uses of 33004 and one extra use of 32098.
			containerLength[ConditionSet.ShowStub(34797)] = 222;
		}


		/// <summary>
		/// Builds lastLog from the same argument sequence and values that HideNode uses for
		/// containerLength, entry for entry, but in a separate dictionary instance. Changing one
		/// table afterwards does not affect the other. The two lists are written out separately, so
		/// an edit to one does not carry over to the other and the tables would then disagree.
		/// </summary>
		private static void ConnectDatabase()
		{
			// As in HideNode, the field receives the new dictionary before it is filled, and each
			// call drops whatever lastLog held before. An exception from ShowStub partway through
			// leaves a partly filled table in the field.
			lastLog = new System.Collections.Generic.Dictionary<string, int>();
			// Value 0 goes to the first key. As in the other table, each key's value is its line's
			// position, counting from 0.
			lastLog[ConditionSet.ShowStub(31891)] = 0;
			lastLog[ConditionSet.ShowStub(31902)] = 1;
			lastLog[ConditionSet.ShowStub(31915)] = 2;
			lastLog[ConditionSet.ShowStub(31932)] = 3;
			lastLog[ConditionSet.ShowStub(31953)] = 4;
			lastLog[ConditionSet.ShowStub(31966)] = 5;
			lastLog[ConditionSet.ShowStub(31981)] = 6;
			lastLog[ConditionSet.ShowStub(32770)] = 7;
			lastLog[ConditionSet.ShowStub(32021)] = 8;
			lastLog[ConditionSet.ShowStub(32040)] = 9;
			lastLog[ConditionSet.ShowStub(32061)] = 10;
			lastLog[ConditionSet.ShowStub(32078)] = 11;
			lastLog[ConditionSet.ShowStub(32087)] = 12;
			lastLog[ConditionSet.ShowStub(32098)] = 13;
			lastLog[ConditionSet.ShowStub(32111)] = 14;
			lastLog[ConditionSet.ShowStub(32124)] = 15;
			lastLog[ConditionSet.ShowStub(32135)] = 16;
			lastLog[ConditionSet.ShowStub(32144)] = 17;
			lastLog[ConditionSet.ShowStub(32151)] = 18;
			lastLog[ConditionSet.ShowStub(32158)] = 19;
			lastLog[ConditionSet.ShowStub(32169)] = 20;
			lastLog[ConditionSet.ShowStub(32178)] = 21;
			lastLog[ConditionSet.ShowStub(32187)] = 22;
			lastLog[ConditionSet.ShowStub(32194)] = 23;
			lastLog[ConditionSet.ShowStub(32205)] = 24;
			lastLog[ConditionSet.ShowStub(32216)] = 25;
			lastLog[ConditionSet.ShowStub(32225)] = 26;
			lastLog[ConditionSet.ShowStub(32236)] = 27;
			lastLog[ConditionSet.ShowStub(32255)] = 28;
			lastLog[ConditionSet.ShowStub(32264)] = 29;
			lastLog[ConditionSet.ShowStub(32275)] = 30;
			lastLog[ConditionSet.ShowStub(32290)] = 31;
			lastLog[ConditionSet.ShowStub(32307)] = 32;
			lastLog[ConditionSet.ShowStub(32312)] = 33;
			lastLog[ConditionSet.ShowStub(32315)] = 34;
			lastLog[ConditionSet.ShowStub(32318)] = 35;
			lastLog[ConditionSet.ShowStub(32321)] = 36;
			lastLog[ConditionSet.ShowStub(32324)] = 37;
			lastLog[ConditionSet.ShowStub(32327)] = 38;
			lastLog[ConditionSet.ShowStub(32330)] = 39;
			// The argument 166 is out of numeric order here too. Its value 40 follows only from
			// its position, matching containerLength.
			lastLog[ConditionSet.ShowStub(166)] = 40;
			lastLog[ConditionSet.ShowStub(32333)] = 41;
			lastLog[ConditionSet.ShowStub(32336)] = 42;
			lastLog[ConditionSet.ShowStub(32339)] = 43;
			lastLog[ConditionSet.ShowStub(32342)] = 44;
			lastLog[ConditionSet.ShowStub(32345)] = 45;
			lastLog[ConditionSet.ShowStub(32348)] = 46;
			lastLog[ConditionSet.ShowStub(32351)] = 47;
			lastLog[ConditionSet.ShowStub(32354)] = 48;
			lastLog[ConditionSet.ShowStub(32357)] = 49;
			lastLog[ConditionSet.ShowStub(32360)] = 50;
			lastLog[ConditionSet.ShowStub(32363)] = 51;
			lastLog[ConditionSet.ShowStub(32366)] = 52;
			lastLog[ConditionSet.ShowStub(32369)] = 53;
			lastLog[ConditionSet.ShowStub(163)] = 54;
			lastLog[ConditionSet.ShowStub(32372)] = 55;
			lastLog[ConditionSet.ShowStub(32375)] = 56;
			lastLog[ConditionSet.ShowStub(32378)] = 57;
			lastLog[ConditionSet.ShowStub(32381)] = 58;
			lastLog[ConditionSet.ShowStub(32384)] = 59;
			lastLog[ConditionSet.ShowStub(32407)] = 60;
			lastLog[ConditionSet.ShowStub(32426)] = 61;
			lastLog[ConditionSet.ShowStub(32451)] = 62;
			lastLog[ConditionSet.ShowStub(32474)] = 63;
			lastLog[ConditionSet.ShowStub(33192)] = 64;
			lastLog[ConditionSet.ShowStub(32514)] = 65;
			lastLog[ConditionSet.ShowStub(32517)] = 66;
			lastLog[ConditionSet.ShowStub(32520)] = 67;
			lastLog[ConditionSet.ShowStub(30634)] = 68;
			lastLog[ConditionSet.ShowStub(32523)] = 69;
			lastLog[ConditionSet.ShowStub(32526)] = 70;
			lastLog[ConditionSet.ShowStub(31032)] = 71;
			lastLog[ConditionSet.ShowStub(32529)] = 72;
			lastLog[ConditionSet.ShowStub(32532)] = 73;
			lastLog[ConditionSet.ShowStub(32535)] = 74;
			lastLog[ConditionSet.ShowStub(32538)] = 75;
			lastLog[ConditionSet.ShowStub(32541)] = 76;
			lastLog[ConditionSet.ShowStub(32544)] = 77;
			lastLog[ConditionSet.ShowStub(32547)] = 78;
			lastLog[ConditionSet.ShowStub(32550)] = 79;
			lastLog[ConditionSet.ShowStub(32553)] = 80;
			lastLog[ConditionSet.ShowStub(32556)] = 81;
			lastLog[ConditionSet.ShowStub(32559)] = 82;
			lastLog[ConditionSet.ShowStub(32562)] = 83;
			lastLog[ConditionSet.ShowStub(32565)] = 84;
			lastLog[ConditionSet.ShowStub(32568)] = 85;
			lastLog[ConditionSet.ShowStub(32571)] = 86;
			lastLog[ConditionSet.ShowStub(32574)] = 87;
			lastLog[ConditionSet.ShowStub(32577)] = 88;
			lastLog[ConditionSet.ShowStub(32580)] = 89;
			lastLog[ConditionSet.ShowStub(32583)] = 90;
			lastLog[ConditionSet.ShowStub(32586)] = 91;
			lastLog[ConditionSet.ShowStub(32605)] = 92;
			lastLog[ConditionSet.ShowStub(32612)] = 93;
			lastLog[ConditionSet.ShowStub(32633)] = 94;
			// Argument 33004 appears here for value 95 and again for values 97, 109, 111, 112, 117
			// and 125, just as in HideNode. With an equal string each time, the indexer keeps only
			// the last value, 125, for that key.
			lastLog[ConditionSet.ShowStub(33004)] = 95;
			lastLog[ConditionSet.ShowStub(38978)] = 96;
			// With an equal string, this second use of 33004 replaces the 95 set two lines earlier
			// with 97.
			lastLog[ConditionSet.ShowStub(33004)] = 97;
			lastLog[ConditionSet.ShowStub(33017)] = 98;
			lastLog[ConditionSet.ShowStub(32725)] = 99;
			lastLog[ConditionSet.ShowStub(33046)] = 100;
			lastLog[ConditionSet.ShowStub(33127)] = 101;
			lastLog[ConditionSet.ShowStub(32924)] = 102;
			lastLog[ConditionSet.ShowStub(32937)] = 103;
			lastLog[ConditionSet.ShowStub(33214)] = 104;
			lastLog[ConditionSet.ShowStub(33144)] = 105;
			lastLog[ConditionSet.ShowStub(34238)] = 106;
			lastLog[ConditionSet.ShowStub(32845)] = 107;
			lastLog[ConditionSet.ShowStub(33446)] = 108;
			lastLog[ConditionSet.ShowStub(33004)] = 109;
			lastLog[ConditionSet.ShowStub(34351)] = 110;
			// These two consecutive uses of 33004 give 111 and then 112 to the same key when the
			// strings match, so 111 never survives the method.
			lastLog[ConditionSet.ShowStub(33004)] = 111;
			lastLog[ConditionSet.ShowStub(33004)] = 112;
			lastLog[ConditionSet.ShowStub(32495)] = 113;
			lastLog[ConditionSet.ShowStub(32000)] = 114;
			lastLog[ConditionSet.ShowStub(32793)] = 115;
			lastLog[ConditionSet.ShowStub(33071)] = 116;
			lastLog[ConditionSet.ShowStub(33004)] = 117;
			lastLog[ConditionSet.ShowStub(32911)] = 118;
			lastLog[ConditionSet.ShowStub(33379)] = 119;
			lastLog[ConditionSet.ShowStub(33235)] = 120;
			lastLog[ConditionSet.ShowStub(33599)] = 121;
			lastLog[ConditionSet.ShowStub(34703)] = 122;
			lastLog[ConditionSet.ShowStub(32872)] = 123;
			lastLog[ConditionSet.ShowStub(33524)] = 124;
			// This is the last use of 33004, so 125 is the value lastLog keeps for that key,
			// matching containerLength.
			lastLog[ConditionSet.ShowStub(33004)] = 125;
			lastLog[ConditionSet.ShowStub(34816)] = 126;
			lastLog[ConditionSet.ShowStub(34332)] = 127;
			lastLog[ConditionSet.ShowStub(32654)] = 128;
			lastLog[ConditionSet.ShowStub(32675)] = 129;
			lastLog[ConditionSet.ShowStub(32684)] = 130;
			lastLog[ConditionSet.ShowStub(32753)] = 131;
			lastLog[ConditionSet.ShowStub(32718)] = 132;
			lastLog[ConditionSet.ShowStub(33704)] = 133;
			lastLog[ConditionSet.ShowStub(32738)] = 134;
			lastLog[ConditionSet.ShowStub(33289)] = 135;
			lastLog[ConditionSet.ShowStub(33880)] = 136;
			lastLog[ConditionSet.ShowStub(33397)] = 137;
			lastLog[ConditionSet.ShowStub(32818)] = 138;
			lastLog[ConditionSet.ShowStub(33573)] = 139;
			// Argument 32098 already received value 13 near the top. With an equal string, this
			// line turns that into 140, as the matching line in HideNode does.
			lastLog[ConditionSet.ShowStub(32098)] = 140;
			lastLog[ConditionSet.ShowStub(33797)] = 141;
			lastLog[ConditionSet.ShowStub(33246)] = 142;
			lastLog[ConditionSet.ShowStub(33723)] = 143;
			lastLog[ConditionSet.ShowStub(33640)] = 144;
			lastLog[ConditionSet.ShowStub(33774)] = 145;
			lastLog[ConditionSet.ShowStub(33853)] = 146;
			lastLog[ConditionSet.ShowStub(33203)] = 147;
			lastLog[ConditionSet.ShowStub(33594)] = 148;
			lastLog[ConditionSet.ShowStub(32985)] = 149;
			lastLog[ConditionSet.ShowStub(32956)] = 150;
			lastLog[ConditionSet.ShowStub(33315)] = 151;
			lastLog[ConditionSet.ShowStub(33550)] = 152;
			lastLog[ConditionSet.ShowStub(33451)] = 153;
			lastLog[ConditionSet.ShowStub(33098)] = 154;
			lastLog[ConditionSet.ShowStub(33670)] = 155;
			lastLog[ConditionSet.ShowStub(33625)] = 156;
			lastLog[ConditionSet.ShowStub(33747)] = 157;
			lastLog[ConditionSet.ShowStub(33167)] = 158;
			lastLog[ConditionSet.ShowStub(33954)] = 159;
			lastLog[ConditionSet.ShowStub(33899)] = 160;
			lastLog[ConditionSet.ShowStub(33912)] = 161;
			lastLog[ConditionSet.ShowStub(33978)] = 162;
			lastLog[ConditionSet.ShowStub(33935)] = 163;
			lastLog[ConditionSet.ShowStub(33967)] = 164;
			lastLog[ConditionSet.ShowStub(33392)] = 165;
			lastLog[ConditionSet.ShowStub(33991)] = 166;
			lastLog[ConditionSet.ShowStub(34063)] = 167;
			lastLog[ConditionSet.ShowStub(34008)] = 168;
			lastLog[ConditionSet.ShowStub(34021)] = 169;
			lastLog[ConditionSet.ShowStub(34044)] = 170;
			lastLog[ConditionSet.ShowStub(34131)] = 171;
			lastLog[ConditionSet.ShowStub(34076)] = 172;
			lastLog[ConditionSet.ShowStub(34089)] = 173;
			lastLog[ConditionSet.ShowStub(34112)] = 174;
			lastLog[ConditionSet.ShowStub(33618)] = 175;
			lastLog[ConditionSet.ShowStub(34144)] = 176;
			lastLog[ConditionSet.ShowStub(34212)] = 177;
			lastLog[ConditionSet.ShowStub(34157)] = 178;
			lastLog[ConditionSet.ShowStub(34170)] = 179;
			lastLog[ConditionSet.ShowStub(34225)] = 180;
			lastLog[ConditionSet.ShowStub(34193)] = 181;
			lastLog[ConditionSet.ShowStub(33836)] = 182;
			lastLog[ConditionSet.ShowStub(33433)] = 183;
			lastLog[ConditionSet.ShowStub(34306)] = 184;
			lastLog[ConditionSet.ShowStub(34251)] = 185;
			lastLog[ConditionSet.ShowStub(34264)] = 186;
			lastLog[ConditionSet.ShowStub(34287)] = 187;
			lastLog[ConditionSet.ShowStub(34319)] = 188;
			lastLog[ConditionSet.ShowStub(33659)] = 189;
			lastLog[ConditionSet.ShowStub(33529)] = 190;
			lastLog[ConditionSet.ShowStub(34419)] = 191;
			lastLog[ConditionSet.ShowStub(34364)] = 192;
			lastLog[ConditionSet.ShowStub(34377)] = 193;
			lastLog[ConditionSet.ShowStub(34443)] = 194;
			lastLog[ConditionSet.ShowStub(34400)] = 195;
			lastLog[ConditionSet.ShowStub(34432)] = 196;
			lastLog[ConditionSet.ShowStub(33476)] = 197;
			lastLog[ConditionSet.ShowStub(34456)] = 198;
			lastLog[ConditionSet.ShowStub(34528)] = 199;
			lastLog[ConditionSet.ShowStub(34473)] = 200;
			lastLog[ConditionSet.ShowStub(34486)] = 201;
			lastLog[ConditionSet.ShowStub(34509)] = 202;
			lastLog[ConditionSet.ShowStub(34596)] = 203;
			lastLog[ConditionSet.ShowStub(34541)] = 204;
			lastLog[ConditionSet.ShowStub(34554)] = 205;
			lastLog[ConditionSet.ShowStub(34577)] = 206;
			lastLog[ConditionSet.ShowStub(33829)] = 207;
			lastLog[ConditionSet.ShowStub(34609)] = 208;
			lastLog[ConditionSet.ShowStub(34677)] = 209;
			lastLog[ConditionSet.ShowStub(34622)] = 210;
			lastLog[ConditionSet.ShowStub(34635)] = 211;
			lastLog[ConditionSet.ShowStub(34690)] = 212;
			lastLog[ConditionSet.ShowStub(34658)] = 213;
			lastLog[ConditionSet.ShowStub(33691)] = 214;
			lastLog[ConditionSet.ShowStub(33511)] = 215;
			lastLog[ConditionSet.ShowStub(34771)] = 216;
			lastLog[ConditionSet.ShowStub(34716)] = 217;
			lastLog[ConditionSet.ShowStub(34729)] = 218;
			lastLog[ConditionSet.ShowStub(34752)] = 219;
			lastLog[ConditionSet.ShowStub(34784)] = 220;
			lastLog[ConditionSet.ShowStub(33736)] = 221;
			// This is the last entry, value 222, which keeps lastLog's final contents identical to
			// containerLength's after both methods have run.
			lastLog[ConditionSet.ShowStub(34797)] = 222;
		}
		/// <summary>
		/// Overrides a read-only property of QueueProvider. There is no setter, so the returned
		/// array changes only when parentWrapper is reassigned in the class.
		/// </summary>
		internal override OtfEncodingRecordTable[] OpenBitmap
		{
            get
            {
                // Returns the array reference held in parentWrapper without copying it. A caller
                // that writes into an element changes what later callers of OpenBitmap see, and if
                // the field is null the property returns null.
                return parentWrapper;
            }
		}
	}
}
