/*
 * Builds a lookup table from the strings returned by DeviceHelper.DisconnectOutline to consecutive
 * integer codes from 0 through 222, and stores it in QueueSite's shared static field
 * addressEnabled. The single static method builds the table in a fixed order, with one assignment
 * per code, and it replaces any table created earlier rather than adding to it. Code that reads
 * addressEnabled depends on this method having run first. After it runs, looking up a string
 * returns the code assigned to that string last.
 */
using System.Collections.Generic;
using System.Windows;

namespace SeldaZo
{
	internal partial class QueueSite : ActivatorCollection
	{
		/// <summary>
		/// Fills addressEnabled from scratch. It takes no input and returns nothing, so its only
		/// effect is the new dictionary left in the static field. Calling it again gives an equal
		/// table as long as DisconnectOutline returns the same strings for the same arguments.
		/// </summary>
		static void DisableTextFile()
		{
			// The old dictionary is replaced, not cleared, so any reader still holding the
			// previous instance keeps seeing its old entries. The field points at this new, empty
			// dictionary before any entry is added. With the default comparer, keys match only on
			// exact, case-sensitive string equality.
			addressEnabled = new Dictionary<string, int>();
			// Each line maps one returned string to the next code, starting at 0. The indexer
			// setter is used instead of Add, so a key that is already present is overwritten and
			// no exception is raised. A null key would throw ArgumentNullException and stop the
			// filling partway, leaving a partly built table in the field.
			addressEnabled[DeviceHelper.DisconnectOutline(31891)] = 0;
			addressEnabled[DeviceHelper.DisconnectOutline(31902)] = 1;
			addressEnabled[DeviceHelper.DisconnectOutline(31915)] = 2;
			addressEnabled[DeviceHelper.DisconnectOutline(31932)] = 3;
			addressEnabled[DeviceHelper.DisconnectOutline(31953)] = 4;
			addressEnabled[DeviceHelper.DisconnectOutline(31966)] = 5;
			addressEnabled[DeviceHelper.DisconnectOutline(31981)] = 6;
			addressEnabled[DeviceHelper.DisconnectOutline(32770)] = 7;
			addressEnabled[DeviceHelper.DisconnectOutline(32021)] = 8;
			addressEnabled[DeviceHelper.DisconnectOutline(32040)] = 9;
			addressEnabled[DeviceHelper.DisconnectOutline(32061)] = 10;
			addressEnabled[DeviceHelper.DisconnectOutline(32078)] = 11;
			addressEnabled[DeviceHelper.DisconnectOutline(32087)] = 12;
			addressEnabled[DeviceHelper.DisconnectOutline(32098)] = 13;
			addressEnabled[DeviceHelper.DisconnectOutline(32111)] = 14;
			addressEnabled[DeviceHelper.DisconnectOutline(32124)] = 15;
			addressEnabled[DeviceHelper.DisconnectOutline(32135)] = 16;
			addressEnabled[DeviceHelper.DisconnectOutline(32144)] = 17;
			addressEnabled[DeviceHelper.DisconnectOutline(32151)] = 18;
			addressEnabled[DeviceHelper.DisconnectOutline(32158)] = 19;
			addressEnabled[DeviceHelper.DisconnectOutline(32169)] = 20;
			addressEnabled[DeviceHelper.DisconnectOutline(32178)] = 21;
			addressEnabled[DeviceHelper.DisconnectOutline(32187)] = 22;
			addressEnabled[DeviceHelper.DisconnectOutline(32194)] = 23;
			addressEnabled[DeviceHelper.DisconnectOutline(32205)] = 24;
			addressEnabled[DeviceHelper.DisconnectOutline(32216)] = 25;
			addressEnabled[DeviceHelper.DisconnectOutline(32225)] = 26;
			addressEnabled[DeviceHelper.DisconnectOutline(32236)] = 27;
			addressEnabled[DeviceHelper.DisconnectOutline(32255)] = 28;
			addressEnabled[DeviceHelper.DisconnectOutline(32264)] = 29;
			addressEnabled[DeviceHelper.DisconnectOutline(32275)] = 30;
			addressEnabled[DeviceHelper.DisconnectOutline(32290)] = 31;
			addressEnabled[DeviceHelper.DisconnectOutline(32307)] = 32;
			addressEnabled[DeviceHelper.DisconnectOutline(32312)] = 33;
			addressEnabled[DeviceHelper.DisconnectOutline(32315)] = 34;
			addressEnabled[DeviceHelper.DisconnectOutline(32318)] = 35;
			addressEnabled[DeviceHelper.DisconnectOutline(32321)] = 36;
			addressEnabled[DeviceHelper.DisconnectOutline(32324)] = 37;
			addressEnabled[DeviceHelper.DisconnectOutline(32327)] = 38;
			addressEnabled[DeviceHelper.DisconnectOutline(32330)] = 39;
			// Codes follow the order of the lines, not the size of the argument. This argument and
			// the one for code 54 are far below their neighbours, and the ones for codes 7, 68 and
			// 71 are also out of order. Moving lines therefore changes which string receives which
			// code.
			addressEnabled[DeviceHelper.DisconnectOutline(166)] = 40;
			addressEnabled[DeviceHelper.DisconnectOutline(32333)] = 41;
			addressEnabled[DeviceHelper.DisconnectOutline(32336)] = 42;
			addressEnabled[DeviceHelper.DisconnectOutline(32339)] = 43;
			addressEnabled[DeviceHelper.DisconnectOutline(32342)] = 44;
			addressEnabled[DeviceHelper.DisconnectOutline(32345)] = 45;
			addressEnabled[DeviceHelper.DisconnectOutline(32348)] = 46;
			addressEnabled[DeviceHelper.DisconnectOutline(32351)] = 47;
			addressEnabled[DeviceHelper.DisconnectOutline(32354)] = 48;
			addressEnabled[DeviceHelper.DisconnectOutline(32357)] = 49;
			addressEnabled[DeviceHelper.DisconnectOutline(32360)] = 50;
			addressEnabled[DeviceHelper.DisconnectOutline(32363)] = 51;
			addressEnabled[DeviceHelper.DisconnectOutline(32366)] = 52;
			addressEnabled[DeviceHelper.DisconnectOutline(32369)] = 53;
			addressEnabled[DeviceHelper.DisconnectOutline(163)] = 54;
			addressEnabled[DeviceHelper.DisconnectOutline(32372)] = 55;
			addressEnabled[DeviceHelper.DisconnectOutline(32375)] = 56;
			addressEnabled[DeviceHelper.DisconnectOutline(32378)] = 57;
			addressEnabled[DeviceHelper.DisconnectOutline(32381)] = 58;
			addressEnabled[DeviceHelper.DisconnectOutline(32384)] = 59;
			addressEnabled[DeviceHelper.DisconnectOutline(32407)] = 60;
			addressEnabled[DeviceHelper.DisconnectOutline(32426)] = 61;
			addressEnabled[DeviceHelper.DisconnectOutline(32451)] = 62;
			addressEnabled[DeviceHelper.DisconnectOutline(32474)] = 63;
			addressEnabled[DeviceHelper.DisconnectOutline(33192)] = 64;
			addressEnabled[DeviceHelper.DisconnectOutline(32514)] = 65;
			addressEnabled[DeviceHelper.DisconnectOutline(32517)] = 66;
			addressEnabled[DeviceHelper.DisconnectOutline(32520)] = 67;
			addressEnabled[DeviceHelper.DisconnectOutline(30634)] = 68;
			addressEnabled[DeviceHelper.DisconnectOutline(32523)] = 69;
			addressEnabled[DeviceHelper.DisconnectOutline(32526)] = 70;
			addressEnabled[DeviceHelper.DisconnectOutline(31032)] = 71;
			addressEnabled[DeviceHelper.DisconnectOutline(32529)] = 72;
			addressEnabled[DeviceHelper.DisconnectOutline(32532)] = 73;
			addressEnabled[DeviceHelper.DisconnectOutline(32535)] = 74;
			addressEnabled[DeviceHelper.DisconnectOutline(32538)] = 75;
			addressEnabled[DeviceHelper.DisconnectOutline(32541)] = 76;
			addressEnabled[DeviceHelper.DisconnectOutline(32544)] = 77;
			addressEnabled[DeviceHelper.DisconnectOutline(32547)] = 78;
			addressEnabled[DeviceHelper.DisconnectOutline(32550)] = 79;
			addressEnabled[DeviceHelper.DisconnectOutline(32553)] = 80;
			addressEnabled[DeviceHelper.DisconnectOutline(32556)] = 81;
			addressEnabled[DeviceHelper.DisconnectOutline(32559)] = 82;
			addressEnabled[DeviceHelper.DisconnectOutline(32562)] = 83;
			addressEnabled[DeviceHelper.DisconnectOutline(32565)] = 84;
			addressEnabled[DeviceHelper.DisconnectOutline(32568)] = 85;
			addressEnabled[DeviceHelper.DisconnectOutline(32571)] = 86;
			addressEnabled[DeviceHelper.DisconnectOutline(32574)] = 87;
			addressEnabled[DeviceHelper.DisconnectOutline(32577)] = 88;
			addressEnabled[DeviceHelper.DisconnectOutline(32580)] = 89;
			addressEnabled[DeviceHelper.DisconnectOutline(32583)] = 90;
			addressEnabled[DeviceHelper.DisconnectOutline(32586)] = 91;
			addressEnabled[DeviceHelper.DisconnectOutline(32605)] = 92;
			addressEnabled[DeviceHelper.DisconnectOutline(32612)] = 93;
			addressEnabled[DeviceHelper.DisconnectOutline(32633)] = 94;
			// The argument 33004 appears again for codes 97, 109, 111, 112, 117 and 125. If those
			// calls all return the same string, each later line overwrites this one. For example,
			// the entry reads 95 here, 97 two lines down, 109 further on, and so on, ending at
			// 125.
			addressEnabled[DeviceHelper.DisconnectOutline(33004)] = 95;
			addressEnabled[DeviceHelper.DisconnectOutline(38978)] = 96;
			addressEnabled[DeviceHelper.DisconnectOutline(33004)] = 97;
			addressEnabled[DeviceHelper.DisconnectOutline(33017)] = 98;
			addressEnabled[DeviceHelper.DisconnectOutline(32725)] = 99;
			addressEnabled[DeviceHelper.DisconnectOutline(33046)] = 100;
			addressEnabled[DeviceHelper.DisconnectOutline(33127)] = 101;
			addressEnabled[DeviceHelper.DisconnectOutline(32924)] = 102;
			addressEnabled[DeviceHelper.DisconnectOutline(32937)] = 103;
			addressEnabled[DeviceHelper.DisconnectOutline(33214)] = 104;
			addressEnabled[DeviceHelper.DisconnectOutline(33144)] = 105;
			addressEnabled[DeviceHelper.DisconnectOutline(34238)] = 106;
			addressEnabled[DeviceHelper.DisconnectOutline(32845)] = 107;
			addressEnabled[DeviceHelper.DisconnectOutline(33446)] = 108;
			// This is the third assignment that passes 33004. Under the condition above, it only
			// replaces the value with 109 until the next assignment that passes the same argument.
			addressEnabled[DeviceHelper.DisconnectOutline(33004)] = 109;
			addressEnabled[DeviceHelper.DisconnectOutline(34351)] = 110;
			addressEnabled[DeviceHelper.DisconnectOutline(33004)] = 111;
			addressEnabled[DeviceHelper.DisconnectOutline(33004)] = 112;
			addressEnabled[DeviceHelper.DisconnectOutline(32495)] = 113;
			addressEnabled[DeviceHelper.DisconnectOutline(32000)] = 114;
			addressEnabled[DeviceHelper.DisconnectOutline(32793)] = 115;
			addressEnabled[DeviceHelper.DisconnectOutline(33071)] = 116;
			addressEnabled[DeviceHelper.DisconnectOutline(33004)] = 117;
			addressEnabled[DeviceHelper.DisconnectOutline(32911)] = 118;
			addressEnabled[DeviceHelper.DisconnectOutline(33379)] = 119;
			addressEnabled[DeviceHelper.DisconnectOutline(33235)] = 120;
			addressEnabled[DeviceHelper.DisconnectOutline(33599)] = 121;
			addressEnabled[DeviceHelper.DisconnectOutline(34703)] = 122;
			addressEnabled[DeviceHelper.DisconnectOutline(32872)] = 123;
			addressEnabled[DeviceHelper.DisconnectOutline(33524)] = 124;
			// This is the last line that passes 33004. If all seven calls returned one string, 125
			// is the value that stays in the table, and a lookup of that string never yields 95,
			// 97, 109, 111, 112 or 117.
			addressEnabled[DeviceHelper.DisconnectOutline(33004)] = 125;
			addressEnabled[DeviceHelper.DisconnectOutline(34816)] = 126;
			addressEnabled[DeviceHelper.DisconnectOutline(34332)] = 127;
			addressEnabled[DeviceHelper.DisconnectOutline(32654)] = 128;
			addressEnabled[DeviceHelper.DisconnectOutline(32675)] = 129;
			addressEnabled[DeviceHelper.DisconnectOutline(32684)] = 130;
			addressEnabled[DeviceHelper.DisconnectOutline(32753)] = 131;
			addressEnabled[DeviceHelper.DisconnectOutline(32718)] = 132;
			addressEnabled[DeviceHelper.DisconnectOutline(33704)] = 133;
			addressEnabled[DeviceHelper.DisconnectOutline(32738)] = 134;
			addressEnabled[DeviceHelper.DisconnectOutline(33289)] = 135;
			addressEnabled[DeviceHelper.DisconnectOutline(33880)] = 136;
			addressEnabled[DeviceHelper.DisconnectOutline(33397)] = 137;
			addressEnabled[DeviceHelper.DisconnectOutline(32818)] = 138;
			addressEnabled[DeviceHelper.DisconnectOutline(33573)] = 139;
			// 32098 was also passed for code 1. If both calls return the same string, this line
			// changes that entry from 1 to 140. The table then holds fewer entries than there are
			// lines, and code 1 cannot be reached by lookup.
			addressEnabled[DeviceHelper.DisconnectOutline(32098)] = 140;
			addressEnabled[DeviceHelper.DisconnectOutline(33797)] = 141;
			addressEnabled[DeviceHelper.DisconnectOutline(33246)] = 142;
			addressEnabled[DeviceHelper.DisconnectOutline(33723)] = 143;
			addressEnabled[DeviceHelper.DisconnectOutline(33640)] = 144;
			addressEnabled[DeviceHelper.DisconnectOutline(33774)] = 145;
			addressEnabled[DeviceHelper.DisconnectOutline(33853)] = 146;
			addressEnabled[DeviceHelper.DisconnectOutline(33203)] = 147;
			addressEnabled[DeviceHelper.DisconnectOutline(33594)] = 148;
			addressEnabled[DeviceHelper.DisconnectOutline(32985)] = 149;
			addressEnabled[DeviceHelper.DisconnectOutline(32956)] = 150;
			addressEnabled[DeviceHelper.DisconnectOutline(33315)] = 151;
			addressEnabled[DeviceHelper.DisconnectOutline(33550)] = 152;
			addressEnabled[DeviceHelper.DisconnectOutline(33451)] = 153;
			addressEnabled[DeviceHelper.DisconnectOutline(33098)] = 154;
			addressEnabled[DeviceHelper.DisconnectOutline(33670)] = 155;
			addressEnabled[DeviceHelper.DisconnectOutline(33625)] = 156;
			addressEnabled[DeviceHelper.DisconnectOutline(33747)] = 157;
			addressEnabled[DeviceHelper.DisconnectOutline(33167)] = 158;
			addressEnabled[DeviceHelper.DisconnectOutline(33954)] = 159;
			addressEnabled[DeviceHelper.DisconnectOutline(33899)] = 160;
			addressEnabled[DeviceHelper.DisconnectOutline(33912)] = 161;
			addressEnabled[DeviceHelper.DisconnectOutline(33978)] = 162;
			addressEnabled[DeviceHelper.DisconnectOutline(33935)] = 163;
			addressEnabled[DeviceHelper.DisconnectOutline(33967)] = 164;
			addressEnabled[DeviceHelper.DisconnectOutline(33392)] = 165;
			addressEnabled[DeviceHelper.DisconnectOutline(33991)] = 166;
			addressEnabled[DeviceHelper.DisconnectOutline(34063)] = 167;
			addressEnabled[DeviceHelper.DisconnectOutline(34008)] = 168;
			addressEnabled[DeviceHelper.DisconnectOutline(34021)] = 169;
			addressEnabled[DeviceHelper.DisconnectOutline(34044)] = 170;
			addressEnabled[DeviceHelper.DisconnectOutline(34131)] = 171;
			addressEnabled[DeviceHelper.DisconnectOutline(34076)] = 172;
			addressEnabled[DeviceHelper.DisconnectOutline(34089)] = 173;
			addressEnabled[DeviceHelper.DisconnectOutline(34112)] = 174;
			addressEnabled[DeviceHelper.DisconnectOutline(33618)] = 175;
			addressEnabled[DeviceHelper.DisconnectOutline(34144)] = 176;
			addressEnabled[DeviceHelper.DisconnectOutline(34212)] = 177;
			addressEnabled[DeviceHelper.DisconnectOutline(34157)] = 178;
			addressEnabled[DeviceHelper.DisconnectOutline(34170)] = 179;
			addressEnabled[DeviceHelper.DisconnectOutline(34225)] = 180;
			addressEnabled[DeviceHelper.DisconnectOutline(34193)] = 181;
			addressEnabled[DeviceHelper.DisconnectOutline(33836)] = 182;
			addressEnabled[DeviceHelper.DisconnectOutline(33433)] = 183;
			addressEnabled[DeviceHelper.DisconnectOutline(34306)] = 184;
			addressEnabled[DeviceHelper.DisconnectOutline(34251)] = 185;
			addressEnabled[DeviceHelper.DisconnectOutline(34264)] = 186;
			addressEnabled[DeviceHelper.DisconnectOutline(34287)] = 187;
			addressEnabled[DeviceHelper.DisconnectOutline(34319)] = 188;
			addressEnabled[DeviceHelper.DisconnectOutline(33659)] = 189;
			addressEnabled[DeviceHelper.DisconnectOutline(33529)] = 190;
			addressEnabled[DeviceHelper.DisconnectOutline(34419)] = 191;
			addressEnabled[DeviceHelper.DisconnectOutline(34364)] = 192;
			addressEnabled[DeviceHelper.DisconnectOutline(34377)] = 193;
			addressEnabled[DeviceHelper.DisconnectOutline(34443)] = 194;
			addressEnabled[DeviceHelper.DisconnectOutline(34400)] = 195;
			addressEnabled[DeviceHelper.DisconnectOutline(34432)] = 196;
			addressEnabled[DeviceHelper.DisconnectOutline(33476)] = 197;
			addressEnabled[DeviceHelper.DisconnectOutline(34456)] = 198;
			addressEnabled[DeviceHelper.DisconnectOutline(34528)] = 199;
			addressEnabled[DeviceHelper.DisconnectOutline(34473)] = 200;
			addressEnabled[DeviceHelper.DisconnectOutline(34486)] = 201;
			addressEnabled[DeviceHelper.DisconnectOutline(34509)] = 202;
			addressEnabled[DeviceHelper.DisconnectOutline(34596)] = 203;
			addressEnabled[DeviceHelper.DisconnectOutline(34541)] = 204;
			addressEnabled[DeviceHelper.DisconnectOutline(34554)] = 205;
			addressEnabled[DeviceHelper.DisconnectOutline(34577)] = 206;
			addressEnabled[DeviceHelper.DisconnectOutline(33829)] = 207;
			addressEnabled[DeviceHelper.DisconnectOutline(34609)] = 208;
			addressEnabled[DeviceHelper.DisconnectOutline(34677)] = 209;
			addressEnabled[DeviceHelper.DisconnectOutline(34622)] = 210;
			addressEnabled[DeviceHelper.DisconnectOutline(34635)] = 211;
			addressEnabled[DeviceHelper.DisconnectOutline(34690)] = 212;
			addressEnabled[DeviceHelper.DisconnectOutline(34658)] = 213;
			addressEnabled[DeviceHelper.DisconnectOutline(33691)] = 214;
			addressEnabled[DeviceHelper.DisconnectOutline(33511)] = 215;
			addressEnabled[DeviceHelper.DisconnectOutline(34771)] = 216;
			addressEnabled[DeviceHelper.DisconnectOutline(34716)] = 217;
			addressEnabled[DeviceHelper.DisconnectOutline(34729)] = 218;
			addressEnabled[DeviceHelper.DisconnectOutline(34752)] = 219;
			addressEnabled[DeviceHelper.DisconnectOutline(34784)] = 220;
			addressEnabled[DeviceHelper.DisconnectOutline(33736)] = 221;
			// Code 222 is the highest value set here. If every string were distinct, the codes
			// would run from 0 to 222 without gaps. A new entry that keeps the numbering
			// consecutive would take 223 and go after this line.
			addressEnabled[DeviceHelper.DisconnectOutline(34797)] = 222;
		}

	}
}
