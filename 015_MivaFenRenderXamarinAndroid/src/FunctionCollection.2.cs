/*
 * Builds a shared, static lookup from name strings to whole-number indices, and sets two starting
 * values on each new collection. ClearStore places a new Dictionary<string, int> in the static
 * field timerHandle. It then assigns indices 0 through 222 in source order, each keyed by the
 * string that ConfigSerializer.FormatMethod returns for an integer argument. Because the table is
 * static, every FunctionCollection instance sees the same one, and it has the contents listed here
 * only after ClearStore has run. The constructor does not call ClearStore, so creating a
 * collection leaves the table as it was.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Android
{
	/// <summary>
	/// Represents collection of functions.
	/// </summary>
	internal partial class FunctionCollection : XmlFileSerializer
	{
		//================================================================================================================

		#region Non-Public Methods

		/// <summary>
		/// Initializes a new instance of the function collection.
		/// </summary>
		internal FunctionCollection()
		{
			// Every new instance starts with activeUri at 2048, eight times the 256 given to
			// UnregisterToolbox on the next line. The constructor is internal, so only code in
			// this assembly can create collections and receive these starting values.
			activeUri = 2048;
			// This value is fixed per instance, like activeUri. It does not depend on timerHandle,
			// so it is set the same way whether or not the static table has been built.
			UnregisterToolbox = 256;
		}

		/// <summary>
		/// Builds the lookup table of function names.
		/// </summary>
		private static void ClearStore()
		{
			// Each call stores a fresh dictionary in the static field instead of emptying the old
			// one. Entries from an earlier call are dropped, and any reference taken to the
			// previous dictionary keeps its old contents. The default comparer for string keys is
			// ordinal and case-sensitive, so a lookup matches only a string identical character
			// for character to the one FormatMethod returned.
			timerHandle = new Dictionary<string, int>();
			// The indexer setter is used rather than Add, so a key that is already present has its
			// value replaced instead of raising an exception. The value is the entry's position in
			// this list, not anything derived from the FormatMethod argument: this first key gets
			// 0, the next 1, and so on.
			timerHandle[ConfigSerializer.FormatMethod(30788)] = 0;
			timerHandle[ConfigSerializer.FormatMethod(30799)] = 1;
			timerHandle[ConfigSerializer.FormatMethod(30812)] = 2;
			timerHandle[ConfigSerializer.FormatMethod(30829)] = 3;
			timerHandle[ConfigSerializer.FormatMethod(30850)] = 4;
			timerHandle[ConfigSerializer.FormatMethod(30863)] = 5;
			timerHandle[ConfigSerializer.FormatMethod(30878)] = 6;
			timerHandle[ConfigSerializer.FormatMethod(31673)] = 7;
			timerHandle[ConfigSerializer.FormatMethod(30918)] = 8;
			timerHandle[ConfigSerializer.FormatMethod(30937)] = 9;
			timerHandle[ConfigSerializer.FormatMethod(30958)] = 10;
			timerHandle[ConfigSerializer.FormatMethod(30975)] = 11;
			timerHandle[ConfigSerializer.FormatMethod(30984)] = 12;
			timerHandle[ConfigSerializer.FormatMethod(30995)] = 13;
			timerHandle[ConfigSerializer.FormatMethod(31008)] = 14;
			timerHandle[ConfigSerializer.FormatMethod(31021)] = 15;
			timerHandle[ConfigSerializer.FormatMethod(31032)] = 16;
			timerHandle[ConfigSerializer.FormatMethod(31041)] = 17;
			timerHandle[ConfigSerializer.FormatMethod(31048)] = 18;
			timerHandle[ConfigSerializer.FormatMethod(31055)] = 19;
			timerHandle[ConfigSerializer.FormatMethod(31066)] = 20;
			timerHandle[ConfigSerializer.FormatMethod(31075)] = 21;
			timerHandle[ConfigSerializer.FormatMethod(31084)] = 22;
			timerHandle[ConfigSerializer.FormatMethod(31091)] = 23;
			timerHandle[ConfigSerializer.FormatMethod(31102)] = 24;
			timerHandle[ConfigSerializer.FormatMethod(31113)] = 25;
			timerHandle[ConfigSerializer.FormatMethod(31122)] = 26;
			timerHandle[ConfigSerializer.FormatMethod(31133)] = 27;
			timerHandle[ConfigSerializer.FormatMethod(31152)] = 28;
			timerHandle[ConfigSerializer.FormatMethod(31161)] = 29;
			timerHandle[ConfigSerializer.FormatMethod(31172)] = 30;
			timerHandle[ConfigSerializer.FormatMethod(31187)] = 31;
			timerHandle[ConfigSerializer.FormatMethod(31204)] = 32;
			timerHandle[ConfigSerializer.FormatMethod(31209)] = 33;
			timerHandle[ConfigSerializer.FormatMethod(31212)] = 34;
			timerHandle[ConfigSerializer.FormatMethod(31215)] = 35;
			timerHandle[ConfigSerializer.FormatMethod(31218)] = 36;
			timerHandle[ConfigSerializer.FormatMethod(31221)] = 37;
			timerHandle[ConfigSerializer.FormatMethod(31224)] = 38;
			timerHandle[ConfigSerializer.FormatMethod(31227)] = 39;
			// The argument 166 falls far outside the rising run of arguments around it, but the
			// stored value is still 40 because values follow list position only. A maintainer
			// inserting an entry here must renumber every later value to keep the 0-to-222
			// sequence without gaps.
			timerHandle[ConfigSerializer.FormatMethod(166)] = 40;
			timerHandle[ConfigSerializer.FormatMethod(31230)] = 41;
			timerHandle[ConfigSerializer.FormatMethod(31233)] = 42;
			timerHandle[ConfigSerializer.FormatMethod(31236)] = 43;
			timerHandle[ConfigSerializer.FormatMethod(31239)] = 44;
			timerHandle[ConfigSerializer.FormatMethod(31242)] = 45;
			timerHandle[ConfigSerializer.FormatMethod(31245)] = 46;
			timerHandle[ConfigSerializer.FormatMethod(31248)] = 47;
			timerHandle[ConfigSerializer.FormatMethod(31251)] = 48;
			timerHandle[ConfigSerializer.FormatMethod(31254)] = 49;
			timerHandle[ConfigSerializer.FormatMethod(31257)] = 50;
			timerHandle[ConfigSerializer.FormatMethod(31260)] = 51;
			timerHandle[ConfigSerializer.FormatMethod(31263)] = 52;
			timerHandle[ConfigSerializer.FormatMethod(31266)] = 53;
			// Argument 163 is again out of step with its neighbours yet receives 54 by position.
			// Reordering these lines changes which index each string maps to, so any code that
			// compares looked-up values with fixed numbers depends on this exact order.
			timerHandle[ConfigSerializer.FormatMethod(163)] = 54;
			timerHandle[ConfigSerializer.FormatMethod(31269)] = 55;
			timerHandle[ConfigSerializer.FormatMethod(31272)] = 56;
			timerHandle[ConfigSerializer.FormatMethod(31275)] = 57;
			timerHandle[ConfigSerializer.FormatMethod(31278)] = 58;
			timerHandle[ConfigSerializer.FormatMethod(31281)] = 59;
			timerHandle[ConfigSerializer.FormatMethod(31304)] = 60;
			timerHandle[ConfigSerializer.FormatMethod(31323)] = 61;
			timerHandle[ConfigSerializer.FormatMethod(31348)] = 62;
			timerHandle[ConfigSerializer.FormatMethod(31371)] = 63;
			timerHandle[ConfigSerializer.FormatMethod(32095)] = 64;
			timerHandle[ConfigSerializer.FormatMethod(31411)] = 65;
			timerHandle[ConfigSerializer.FormatMethod(31414)] = 66;
			timerHandle[ConfigSerializer.FormatMethod(31417)] = 67;
			timerHandle[ConfigSerializer.FormatMethod(31420)] = 68;
			timerHandle[ConfigSerializer.FormatMethod(31423)] = 69;
			timerHandle[ConfigSerializer.FormatMethod(31426)] = 70;
			timerHandle[ConfigSerializer.FormatMethod(31429)] = 71;
			timerHandle[ConfigSerializer.FormatMethod(31432)] = 72;
			timerHandle[ConfigSerializer.FormatMethod(31435)] = 73;
			timerHandle[ConfigSerializer.FormatMethod(31438)] = 74;
			timerHandle[ConfigSerializer.FormatMethod(31441)] = 75;
			timerHandle[ConfigSerializer.FormatMethod(31444)] = 76;
			timerHandle[ConfigSerializer.FormatMethod(31447)] = 77;
			timerHandle[ConfigSerializer.FormatMethod(31450)] = 78;
			timerHandle[ConfigSerializer.FormatMethod(31453)] = 79;
			timerHandle[ConfigSerializer.FormatMethod(31456)] = 80;
			timerHandle[ConfigSerializer.FormatMethod(31459)] = 81;
			timerHandle[ConfigSerializer.FormatMethod(31462)] = 82;
			timerHandle[ConfigSerializer.FormatMethod(31465)] = 83;
			timerHandle[ConfigSerializer.FormatMethod(31468)] = 84;
			timerHandle[ConfigSerializer.FormatMethod(31471)] = 85;
			timerHandle[ConfigSerializer.FormatMethod(31474)] = 86;
			timerHandle[ConfigSerializer.FormatMethod(31477)] = 87;
			timerHandle[ConfigSerializer.FormatMethod(31480)] = 88;
			timerHandle[ConfigSerializer.FormatMethod(31483)] = 89;
			timerHandle[ConfigSerializer.FormatMethod(31486)] = 90;
			timerHandle[ConfigSerializer.FormatMethod(31489)] = 91;
			timerHandle[ConfigSerializer.FormatMethod(31508)] = 92;
			timerHandle[ConfigSerializer.FormatMethod(31515)] = 93;
			timerHandle[ConfigSerializer.FormatMethod(31536)] = 94;
			// Argument 31907 appears here for the first time, with value 95. It is passed again
			// for 97, 109, 111, 112, 117 and 125. If FormatMethod returns equal strings for equal
			// arguments, each later line overwrites this value.
			timerHandle[ConfigSerializer.FormatMethod(31907)] = 95;
			timerHandle[ConfigSerializer.FormatMethod(37881)] = 96;
			// This line repeats argument 31907 from two lines above. If the strings match, the key
			// already holding 95 now holds 97, and the dictionary gains no new entry. A lookup of
			// that string can therefore never return 95.
			timerHandle[ConfigSerializer.FormatMethod(31907)] = 97;
			timerHandle[ConfigSerializer.FormatMethod(31920)] = 98;
			timerHandle[ConfigSerializer.FormatMethod(31628)] = 99;
			timerHandle[ConfigSerializer.FormatMethod(31949)] = 100;
			timerHandle[ConfigSerializer.FormatMethod(32030)] = 101;
			timerHandle[ConfigSerializer.FormatMethod(31827)] = 102;
			timerHandle[ConfigSerializer.FormatMethod(31840)] = 103;
			timerHandle[ConfigSerializer.FormatMethod(32117)] = 104;
			timerHandle[ConfigSerializer.FormatMethod(32047)] = 105;
			timerHandle[ConfigSerializer.FormatMethod(33141)] = 106;
			timerHandle[ConfigSerializer.FormatMethod(31748)] = 107;
			timerHandle[ConfigSerializer.FormatMethod(32349)] = 108;
			timerHandle[ConfigSerializer.FormatMethod(31907)] = 109;
			// Argument 30995 was used earlier for value 13. For an equal string, the indexer
			// replaces 13 with 140, and after this line the key maps to 140. The earlier position
			// is then left without any key pointing to it.
			timerHandle[ConfigSerializer.FormatMethod(33254)] = 110;
			timerHandle[ConfigSerializer.FormatMethod(31907)] = 111;
			timerHandle[ConfigSerializer.FormatMethod(31907)] = 112;
			timerHandle[ConfigSerializer.FormatMethod(31392)] = 113;
			timerHandle[ConfigSerializer.FormatMethod(30897)] = 114;
			timerHandle[ConfigSerializer.FormatMethod(31696)] = 115;
			timerHandle[ConfigSerializer.FormatMethod(31974)] = 116;
			timerHandle[ConfigSerializer.FormatMethod(31907)] = 117;
			timerHandle[ConfigSerializer.FormatMethod(31814)] = 118;
			timerHandle[ConfigSerializer.FormatMethod(32282)] = 119;
			timerHandle[ConfigSerializer.FormatMethod(32138)] = 120;
			timerHandle[ConfigSerializer.FormatMethod(32502)] = 121;
			timerHandle[ConfigSerializer.FormatMethod(33606)] = 122;
			timerHandle[ConfigSerializer.FormatMethod(31775)] = 123;
			timerHandle[ConfigSerializer.FormatMethod(32427)] = 124;
			// This is the last line that passes 31907. For equal strings, the key ends at 125,
			// after passing through 95, 97, 109, 111, 112 and 117. The final value for a repeated
			// key is always the one on its lowest line in this method.
			timerHandle[ConfigSerializer.FormatMethod(31907)] = 125;
			timerHandle[ConfigSerializer.FormatMethod(33719)] = 126;
			timerHandle[ConfigSerializer.FormatMethod(33235)] = 127;
			timerHandle[ConfigSerializer.FormatMethod(31557)] = 128;
			timerHandle[ConfigSerializer.FormatMethod(31578)] = 129;
			timerHandle[ConfigSerializer.FormatMethod(31587)] = 130;
			timerHandle[ConfigSerializer.FormatMethod(31656)] = 131;
			timerHandle[ConfigSerializer.FormatMethod(31621)] = 132;
			timerHandle[ConfigSerializer.FormatMethod(32607)] = 133;
			timerHandle[ConfigSerializer.FormatMethod(31641)] = 134;
			timerHandle[ConfigSerializer.FormatMethod(32192)] = 135;
			timerHandle[ConfigSerializer.FormatMethod(32783)] = 136;
			timerHandle[ConfigSerializer.FormatMethod(32300)] = 137;
			timerHandle[ConfigSerializer.FormatMethod(31721)] = 138;
			timerHandle[ConfigSerializer.FormatMethod(32476)] = 139;
			// Values keep rising by exactly one per line through this part of the table, whatever
			// the argument. Any index from 0 to 222 that a caller uses can be traced to its line
			// by counting assignments from the top of the method.
			timerHandle[ConfigSerializer.FormatMethod(30995)] = 140;
			timerHandle[ConfigSerializer.FormatMethod(32700)] = 141;
			timerHandle[ConfigSerializer.FormatMethod(32149)] = 142;
			timerHandle[ConfigSerializer.FormatMethod(32626)] = 143;
			timerHandle[ConfigSerializer.FormatMethod(32543)] = 144;
			timerHandle[ConfigSerializer.FormatMethod(32677)] = 145;
			timerHandle[ConfigSerializer.FormatMethod(32756)] = 146;
			timerHandle[ConfigSerializer.FormatMethod(32106)] = 147;
			timerHandle[ConfigSerializer.FormatMethod(32497)] = 148;
			timerHandle[ConfigSerializer.FormatMethod(31888)] = 149;
			timerHandle[ConfigSerializer.FormatMethod(31859)] = 150;
			timerHandle[ConfigSerializer.FormatMethod(32218)] = 151;
			timerHandle[ConfigSerializer.FormatMethod(32453)] = 152;
			timerHandle[ConfigSerializer.FormatMethod(32354)] = 153;
			timerHandle[ConfigSerializer.FormatMethod(32001)] = 154;
			timerHandle[ConfigSerializer.FormatMethod(32573)] = 155;
			timerHandle[ConfigSerializer.FormatMethod(32528)] = 156;
			timerHandle[ConfigSerializer.FormatMethod(32650)] = 157;
			timerHandle[ConfigSerializer.FormatMethod(32070)] = 158;
			timerHandle[ConfigSerializer.FormatMethod(32857)] = 159;
			timerHandle[ConfigSerializer.FormatMethod(32802)] = 160;
			timerHandle[ConfigSerializer.FormatMethod(32815)] = 161;
			timerHandle[ConfigSerializer.FormatMethod(32881)] = 162;
			timerHandle[ConfigSerializer.FormatMethod(32838)] = 163;
			timerHandle[ConfigSerializer.FormatMethod(32870)] = 164;
			timerHandle[ConfigSerializer.FormatMethod(32295)] = 165;
			timerHandle[ConfigSerializer.FormatMethod(32894)] = 166;
			timerHandle[ConfigSerializer.FormatMethod(32966)] = 167;
			timerHandle[ConfigSerializer.FormatMethod(32911)] = 168;
			timerHandle[ConfigSerializer.FormatMethod(32924)] = 169;
			timerHandle[ConfigSerializer.FormatMethod(32947)] = 170;
			timerHandle[ConfigSerializer.FormatMethod(33034)] = 171;
			timerHandle[ConfigSerializer.FormatMethod(32979)] = 172;
			timerHandle[ConfigSerializer.FormatMethod(32992)] = 173;
			timerHandle[ConfigSerializer.FormatMethod(33015)] = 174;
			timerHandle[ConfigSerializer.FormatMethod(32521)] = 175;
			timerHandle[ConfigSerializer.FormatMethod(33047)] = 176;
			timerHandle[ConfigSerializer.FormatMethod(33115)] = 177;
			timerHandle[ConfigSerializer.FormatMethod(33060)] = 178;
			timerHandle[ConfigSerializer.FormatMethod(33073)] = 179;
			timerHandle[ConfigSerializer.FormatMethod(33128)] = 180;
			timerHandle[ConfigSerializer.FormatMethod(33096)] = 181;
			timerHandle[ConfigSerializer.FormatMethod(32739)] = 182;
			timerHandle[ConfigSerializer.FormatMethod(32336)] = 183;
			timerHandle[ConfigSerializer.FormatMethod(33209)] = 184;
			timerHandle[ConfigSerializer.FormatMethod(33154)] = 185;
			timerHandle[ConfigSerializer.FormatMethod(33167)] = 186;
			timerHandle[ConfigSerializer.FormatMethod(33190)] = 187;
			timerHandle[ConfigSerializer.FormatMethod(33222)] = 188;
			timerHandle[ConfigSerializer.FormatMethod(32562)] = 189;
			timerHandle[ConfigSerializer.FormatMethod(32432)] = 190;
			timerHandle[ConfigSerializer.FormatMethod(33322)] = 191;
			timerHandle[ConfigSerializer.FormatMethod(33267)] = 192;
			timerHandle[ConfigSerializer.FormatMethod(33280)] = 193;
			timerHandle[ConfigSerializer.FormatMethod(33346)] = 194;
			timerHandle[ConfigSerializer.FormatMethod(33303)] = 195;
			timerHandle[ConfigSerializer.FormatMethod(33335)] = 196;
			timerHandle[ConfigSerializer.FormatMethod(32379)] = 197;
			timerHandle[ConfigSerializer.FormatMethod(33359)] = 198;
			timerHandle[ConfigSerializer.FormatMethod(33431)] = 199;
			timerHandle[ConfigSerializer.FormatMethod(33376)] = 200;
			timerHandle[ConfigSerializer.FormatMethod(33389)] = 201;
			timerHandle[ConfigSerializer.FormatMethod(33412)] = 202;
			timerHandle[ConfigSerializer.FormatMethod(33499)] = 203;
			timerHandle[ConfigSerializer.FormatMethod(33444)] = 204;
			timerHandle[ConfigSerializer.FormatMethod(33457)] = 205;
			timerHandle[ConfigSerializer.FormatMethod(33480)] = 206;
			timerHandle[ConfigSerializer.FormatMethod(32732)] = 207;
			timerHandle[ConfigSerializer.FormatMethod(33512)] = 208;
			timerHandle[ConfigSerializer.FormatMethod(33580)] = 209;
			timerHandle[ConfigSerializer.FormatMethod(33525)] = 210;
			timerHandle[ConfigSerializer.FormatMethod(33538)] = 211;
			timerHandle[ConfigSerializer.FormatMethod(33593)] = 212;
			timerHandle[ConfigSerializer.FormatMethod(33561)] = 213;
			timerHandle[ConfigSerializer.FormatMethod(32594)] = 214;
			timerHandle[ConfigSerializer.FormatMethod(32414)] = 215;
			timerHandle[ConfigSerializer.FormatMethod(33674)] = 216;
			timerHandle[ConfigSerializer.FormatMethod(33619)] = 217;
			timerHandle[ConfigSerializer.FormatMethod(33632)] = 218;
			timerHandle[ConfigSerializer.FormatMethod(33655)] = 219;
			timerHandle[ConfigSerializer.FormatMethod(33687)] = 220;
			timerHandle[ConfigSerializer.FormatMethod(32639)] = 221;
			// This is the final assignment, so the stored values span 0 to 222 across 223
			// assignments. The dictionary holds at most 223 keys, fewer whenever repeated
			// arguments yield equal strings. A string not produced by any of these arguments is
			// absent, and reading it with the indexer throws KeyNotFoundException, while
			// TryGetValue returns false.
			timerHandle[ConfigSerializer.FormatMethod(33700)] = 222;
		}

		#endregion
	}
}
