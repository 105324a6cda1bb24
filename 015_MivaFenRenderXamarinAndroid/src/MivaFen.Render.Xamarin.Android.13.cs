/*
 * Builds a static lookup table that maps strings to integer codes 0 through 222, one code per
 * position in a fixed sequence of assignments. Each key is the string that
 * ConfigSerializer.FormatMethod returns for an integer argument, and each value is set by where
 * the line sits, not computed from that argument. The table lives in the shared static field
 * FunctionCollection.childUserData, so other code in FunctionCollection reads whatever the most
 * recent call of PrintActivator left there. Writes go through the Dictionary indexer, so a
 * repeated key overwrites the earlier entry instead of throwing, and the order of the lines
 * decides which code survives.
 */
namespace MivaFen.Render.Xamarin.Android
{
	using System.Collections.Generic;

	internal partial class FunctionCollection : XmlFileSerializer
	{
		/// <summary>
		/// Fills childUserData from scratch and returns nothing; its only effect is the new table
		/// in the static field. Calling it again builds a fresh dictionary and drops any entries
		/// made since the last call. No locking is done here, so any coordination with readers on
		/// other threads has to come from the callers.
		/// </summary>
		private static void PrintActivator()
		{
			// The new, empty dictionary is stored in the field before any entry is added. If a
			// FormatMethod call below throws, the field is left holding only the entries already
			// made, and the previous table is gone. The dictionary uses the default string
			// comparer, so lookups are ordinal and case-sensitive. A null key from FormatMethod
			// would make the indexer throw ArgumentNullException.
			FunctionCollection.childUserData = new Dictionary<string, int>();
			// Values start at 0 and rise by one per line, down to 222 on the last line, so there
			// are 223 assignments in all. Inserting or removing a line in the middle shifts the
			// code of every line after it by one. Any code elsewhere that depends on a particular
			// number must then change as well.
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(30788)] = 0;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(30799)] = 1;
			// The argument 30995 is used again further down with the value 140. Assuming
			// FormatMethod gives equal strings for equal arguments, the later write replaces this
			// one. A lookup of that string then yields 140, and the code 13 is not left in the
			// table.
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(30812)] = 2;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(30829)] = 3;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(30850)] = 4;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(30863)] = 5;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(30878)] = 6;
			// The arguments mostly rise from line to line, but some do not, such as 31673 here
			// between 30878 and 30918. The code given to a key depends only on the line's
			// position, so these arguments can't be sorted or regrouped without changing the
			// codes.
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(31673)] = 7;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(30918)] = 8;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(30937)] = 9;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(30958)] = 10;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(30975)] = 11;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(30984)] = 12;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(30995)] = 13;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(31008)] = 14;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(31021)] = 15;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(31032)] = 16;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(31041)] = 17;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(31048)] = 18;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(31055)] = 19;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(31066)] = 20;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(31075)] = 21;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(31084)] = 22;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(31091)] = 23;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(31102)] = 24;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(31113)] = 25;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(31122)] = 26;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(31133)] = 27;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(31152)] = 28;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(31161)] = 29;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(31172)] = 30;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(31187)] = 31;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(31204)] = 32;
			// From here the arguments step by 3 rather than by varying gaps. The values still go
			// up by one, so the code can't be worked out from the argument. The value 33 belongs
			// to this line because it comes 34th in the sequence.
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(31209)] = 33;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(31212)] = 34;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(31215)] = 35;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(31218)] = 36;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(31221)] = 37;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(31224)] = 38;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(31227)] = 39;
			// An argument far from its neighbours, such as 166 here or 163 further on, gets its
			// code in exactly the same way: the next number in the run, 40 for this line.
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(166)] = 40;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(31230)] = 41;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(31233)] = 42;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(31236)] = 43;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(31239)] = 44;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(31242)] = 45;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(31245)] = 46;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(31248)] = 47;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(31251)] = 48;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(31254)] = 49;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(31257)] = 50;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(31260)] = 51;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(31263)] = 52;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(31266)] = 53;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(163)] = 54;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(31269)] = 55;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(31272)] = 56;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(31275)] = 57;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(31278)] = 58;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(31281)] = 59;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(31304)] = 60;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(31323)] = 61;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(31348)] = 62;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(31371)] = 63;
			// Arguments from this point on jump about widely. A maintainer matching a string to
			// its code should count lines from the top, or read the literal value on the right,
			// and not guess from the argument.
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(32095)] = 64;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(31411)] = 65;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(31414)] = 66;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(31417)] = 67;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(31420)] = 68;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(31423)] = 69;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(31426)] = 70;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(31429)] = 71;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(31432)] = 72;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(31435)] = 73;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(31438)] = 74;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(31441)] = 75;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(31444)] = 76;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(31447)] = 77;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(31450)] = 78;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(31453)] = 79;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(31456)] = 80;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(31459)] = 81;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(31462)] = 82;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(31465)] = 83;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(31468)] = 84;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(31471)] = 85;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(31474)] = 86;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(31477)] = 87;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(31480)] = 88;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(31483)] = 89;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(31486)] = 90;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(31489)] = 91;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(31508)] = 92;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(31515)] = 93;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(31536)] = 94;
			// The argument 31907 first appears here with value 95 and is written again for 97,
			// 109, 111, 112, 117 and 125. Each indexer write replaces the one before, so if
			// FormatMethod is deterministic the entry that remains maps this string to 125. The
			// codes 95, 97, 109, 111, 112 and 117 are then held by no key.
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(31907)] = 95;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(37881)] = 96;
			// This second write of the 31907 string replaces 95 with 97 without an exception,
			// because indexer assignment adds or replaces, unlike Dictionary.Add, which throws on
			// a duplicate. Changing these lines to Add would make the method fail at this point.
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(31907)] = 97;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(31920)] = 98;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(31628)] = 99;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(31949)] = 100;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(32030)] = 101;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(31827)] = 102;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(31840)] = 103;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(32117)] = 104;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(32047)] = 105;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(33141)] = 106;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(31748)] = 107;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(32349)] = 108;
			// This is the same 31907 key again, now set to 109. Only the last of its seven writes,
			// the one with 125, decides the value a reader sees.
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(31907)] = 109;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(33254)] = 110;
			// The next two lines both write the 31907 key, giving 111 and then 112. Each is
			// overwritten in turn, so neither value is found through this table once the method
			// returns.
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(31907)] = 111;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(31907)] = 112;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(31392)] = 113;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(30897)] = 114;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(31696)] = 115;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(31974)] = 116;
			// The 31907 key is reassigned to 117 here. The final write with 125 still follows, so
			// 117 does not survive either.
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(31907)] = 117;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(31814)] = 118;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(32282)] = 119;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(32138)] = 120;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(32502)] = 121;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(33606)] = 122;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(31775)] = 123;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(32427)] = 124;
			// This is the last write of the 31907 key, so 125 is the value it keeps. Moving any
			// earlier line with the same argument below this one would change the surviving code.
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(31907)] = 125;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(33719)] = 126;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(33235)] = 127;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(31557)] = 128;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(31578)] = 129;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(31587)] = 130;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(31656)] = 131;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(31621)] = 132;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(32607)] = 133;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(31641)] = 134;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(32192)] = 135;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(32783)] = 136;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(32300)] = 137;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(31721)] = 138;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(32476)] = 139;
			// This second use of argument 30995 overwrites the 13 set near the top, leaving 140 as
			// its code. Reordering these two lines would swap which code remains.
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(30995)] = 140;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(32700)] = 141;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(32149)] = 142;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(32626)] = 143;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(32543)] = 144;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(32677)] = 145;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(32756)] = 146;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(32106)] = 147;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(32497)] = 148;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(31888)] = 149;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(31859)] = 150;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(32218)] = 151;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(32453)] = 152;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(32354)] = 153;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(32001)] = 154;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(32573)] = 155;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(32528)] = 156;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(32650)] = 157;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(32070)] = 158;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(32857)] = 159;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(32802)] = 160;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(32815)] = 161;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(32881)] = 162;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(32838)] = 163;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(32870)] = 164;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(32295)] = 165;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(32894)] = 166;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(32966)] = 167;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(32911)] = 168;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(32924)] = 169;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(32947)] = 170;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(33034)] = 171;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(32979)] = 172;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(32992)] = 173;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(33015)] = 174;
			// The code keeps rising by one per line here as well, while the arguments move around
			// out of order. The sequence has no gaps in the values, even where the arguments skip
			// back.
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(32521)] = 175;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(33047)] = 176;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(33115)] = 177;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(33060)] = 178;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(33073)] = 179;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(33128)] = 180;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(33096)] = 181;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(32739)] = 182;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(32336)] = 183;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(33209)] = 184;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(33154)] = 185;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(33167)] = 186;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(33190)] = 187;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(33222)] = 188;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(32562)] = 189;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(32432)] = 190;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(33322)] = 191;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(33267)] = 192;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(33280)] = 193;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(33346)] = 194;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(33303)] = 195;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(33335)] = 196;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(32379)] = 197;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(33359)] = 198;
			// Values keep rising by one even where arguments fall, as 33431 followed by 33376
			// shows. Only the line order, not the argument's size, fixes each code.
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(33431)] = 199;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(33376)] = 200;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(33389)] = 201;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(33412)] = 202;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(33499)] = 203;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(33444)] = 204;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(33457)] = 205;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(33480)] = 206;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(32732)] = 207;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(33512)] = 208;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(33580)] = 209;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(33525)] = 210;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(33538)] = 211;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(33593)] = 212;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(33561)] = 213;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(32594)] = 214;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(32414)] = 215;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(33674)] = 216;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(33619)] = 217;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(33632)] = 218;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(33655)] = 219;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(33687)] = 220;
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(32639)] = 221;
			// The final code is 222. Without the repeats, 223 distinct keys would be stored. With
			// the 31907 key written seven times and the 30995 key twice, and if equal arguments
			// give equal strings, at most 216 entries remain. A caller reading a string that was
			// never inserted through the indexer gets a KeyNotFoundException, while TryGetValue
			// returns false instead.
			FunctionCollection.childUserData[ConfigSerializer.FormatMethod(33700)] = 222;
		}
	}
}
