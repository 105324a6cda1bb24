/*
 * Builds a static map from the strings that ConfigSerializer.FormatMethod returns to integer
 * codes, where each code is simply the position of its line in the listing, counting from 0 up to
 * 222. BatchBuildForm does all the work in one pass: it allocates a new dictionary, stores it in
 * the shared static field currentFilter, then fills it with 223 indexer assignments in a fixed
 * order. The indexer overwrites an existing key instead of rejecting it, so the order of those
 * assignments decides which code a repeated key keeps, and the last assignment for a key wins.
 * Other members of the partial class that read currentFilter see the map built by the most recent
 * call.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Android
{
	partial class FunctionCollection : XmlFileSerializer
	{
		/// <summary>
		/// The method takes no parameters and returns nothing, so its only effect is on
		/// currentFilter. It reads no input except what FormatMethod yields for each numeric
		/// argument. Calling it again discards the previous map and builds a new one from scratch,
		/// so entries never pile up across calls; if FormatMethod gives the same strings each time,
		/// the rebuilt map holds the same pairs.
		/// </summary>
		static void BatchBuildForm()
		{
			// The field is replaced before any entry is written. Code that captured the earlier
			// dictionary keeps that old instance, while later reads of currentFilter get this new
			// one, which stays empty until the assignments below run. No comparer is passed, so
			// keys match by the default ordinal, case-sensitive string equality.
			currentFilter = new Dictionary<string, int>();
			// Each entry pairs the string FormatMethod returns for the argument with the line's
			// position in the sequence. The argument itself is not stored, and the arguments do
			// not rise in step with the codes. Using the indexer instead of Add means a key
			// already present is updated in place instead of throwing ArgumentException. A null
			// key from FormatMethod would still throw ArgumentNullException and leave the map
			// partly filled.
			currentFilter[ConfigSerializer.FormatMethod(30788)] = 0;
			currentFilter[ConfigSerializer.FormatMethod(30799)] = 1;
			currentFilter[ConfigSerializer.FormatMethod(30812)] = 2;
			currentFilter[ConfigSerializer.FormatMethod(30829)] = 3;
			currentFilter[ConfigSerializer.FormatMethod(30850)] = 4;
			currentFilter[ConfigSerializer.FormatMethod(30863)] = 5;
			currentFilter[ConfigSerializer.FormatMethod(30878)] = 6;
			currentFilter[ConfigSerializer.FormatMethod(31673)] = 7;
			currentFilter[ConfigSerializer.FormatMethod(30918)] = 8;
			currentFilter[ConfigSerializer.FormatMethod(30937)] = 9;
			currentFilter[ConfigSerializer.FormatMethod(30958)] = 10;
			currentFilter[ConfigSerializer.FormatMethod(30975)] = 11;
			currentFilter[ConfigSerializer.FormatMethod(30984)] = 12;
			// This argument is passed again for code 140 further down. If FormatMethod yields the
			// same string both times, that later line overwrites this entry, so the key ends at
			// 140, not 13, and no key keeps code 13.
			currentFilter[ConfigSerializer.FormatMethod(30995)] = 13;
			currentFilter[ConfigSerializer.FormatMethod(31008)] = 14;
			currentFilter[ConfigSerializer.FormatMethod(31021)] = 15;
			currentFilter[ConfigSerializer.FormatMethod(31032)] = 16;
			currentFilter[ConfigSerializer.FormatMethod(31041)] = 17;
			currentFilter[ConfigSerializer.FormatMethod(31048)] = 18;
			currentFilter[ConfigSerializer.FormatMethod(31055)] = 19;
			currentFilter[ConfigSerializer.FormatMethod(31066)] = 20;
			currentFilter[ConfigSerializer.FormatMethod(31075)] = 21;
			currentFilter[ConfigSerializer.FormatMethod(31084)] = 22;
			currentFilter[ConfigSerializer.FormatMethod(31091)] = 23;
			currentFilter[ConfigSerializer.FormatMethod(31102)] = 24;
			currentFilter[ConfigSerializer.FormatMethod(31113)] = 25;
			currentFilter[ConfigSerializer.FormatMethod(31122)] = 26;
			currentFilter[ConfigSerializer.FormatMethod(31133)] = 27;
			currentFilter[ConfigSerializer.FormatMethod(31152)] = 28;
			currentFilter[ConfigSerializer.FormatMethod(31161)] = 29;
			currentFilter[ConfigSerializer.FormatMethod(31172)] = 30;
			currentFilter[ConfigSerializer.FormatMethod(31187)] = 31;
			currentFilter[ConfigSerializer.FormatMethod(31204)] = 32;
			currentFilter[ConfigSerializer.FormatMethod(31209)] = 33;
			currentFilter[ConfigSerializer.FormatMethod(31212)] = 34;
			currentFilter[ConfigSerializer.FormatMethod(31215)] = 35;
			currentFilter[ConfigSerializer.FormatMethod(31218)] = 36;
			currentFilter[ConfigSerializer.FormatMethod(31221)] = 37;
			currentFilter[ConfigSerializer.FormatMethod(31224)] = 38;
			currentFilter[ConfigSerializer.FormatMethod(31227)] = 39;
			// The argument here is far below its neighbours, but the code still follows the
			// running count. This entry gets 40, one more than the line before, whatever the
			// argument's size.
			currentFilter[ConfigSerializer.FormatMethod(166)] = 40;
			currentFilter[ConfigSerializer.FormatMethod(31230)] = 41;
			currentFilter[ConfigSerializer.FormatMethod(31233)] = 42;
			currentFilter[ConfigSerializer.FormatMethod(31236)] = 43;
			currentFilter[ConfigSerializer.FormatMethod(31239)] = 44;
			currentFilter[ConfigSerializer.FormatMethod(31242)] = 45;
			currentFilter[ConfigSerializer.FormatMethod(31245)] = 46;
			currentFilter[ConfigSerializer.FormatMethod(31248)] = 47;
			currentFilter[ConfigSerializer.FormatMethod(31251)] = 48;
			currentFilter[ConfigSerializer.FormatMethod(31254)] = 49;
			currentFilter[ConfigSerializer.FormatMethod(31257)] = 50;
			currentFilter[ConfigSerializer.FormatMethod(31260)] = 51;
			currentFilter[ConfigSerializer.FormatMethod(31263)] = 52;
			currentFilter[ConfigSerializer.FormatMethod(31266)] = 53;
			// As with code 40, a small argument here still receives the next code in sequence, 54.
			currentFilter[ConfigSerializer.FormatMethod(163)] = 54;
			currentFilter[ConfigSerializer.FormatMethod(31269)] = 55;
			currentFilter[ConfigSerializer.FormatMethod(31272)] = 56;
			currentFilter[ConfigSerializer.FormatMethod(31275)] = 57;
			currentFilter[ConfigSerializer.FormatMethod(31278)] = 58;
			currentFilter[ConfigSerializer.FormatMethod(31281)] = 59;
			currentFilter[ConfigSerializer.FormatMethod(31304)] = 60;
			currentFilter[ConfigSerializer.FormatMethod(31323)] = 61;
			currentFilter[ConfigSerializer.FormatMethod(31348)] = 62;
			currentFilter[ConfigSerializer.FormatMethod(31371)] = 63;
			currentFilter[ConfigSerializer.FormatMethod(32095)] = 64;
			currentFilter[ConfigSerializer.FormatMethod(31411)] = 65;
			currentFilter[ConfigSerializer.FormatMethod(31414)] = 66;
			currentFilter[ConfigSerializer.FormatMethod(31417)] = 67;
			currentFilter[ConfigSerializer.FormatMethod(31420)] = 68;
			currentFilter[ConfigSerializer.FormatMethod(31423)] = 69;
			currentFilter[ConfigSerializer.FormatMethod(31426)] = 70;
			currentFilter[ConfigSerializer.FormatMethod(31429)] = 71;
			currentFilter[ConfigSerializer.FormatMethod(31432)] = 72;
			currentFilter[ConfigSerializer.FormatMethod(31435)] = 73;
			currentFilter[ConfigSerializer.FormatMethod(31438)] = 74;
			currentFilter[ConfigSerializer.FormatMethod(31441)] = 75;
			currentFilter[ConfigSerializer.FormatMethod(31444)] = 76;
			currentFilter[ConfigSerializer.FormatMethod(31447)] = 77;
			currentFilter[ConfigSerializer.FormatMethod(31450)] = 78;
			currentFilter[ConfigSerializer.FormatMethod(31453)] = 79;
			currentFilter[ConfigSerializer.FormatMethod(31456)] = 80;
			currentFilter[ConfigSerializer.FormatMethod(31459)] = 81;
			currentFilter[ConfigSerializer.FormatMethod(31462)] = 82;
			currentFilter[ConfigSerializer.FormatMethod(31465)] = 83;
			currentFilter[ConfigSerializer.FormatMethod(31468)] = 84;
			currentFilter[ConfigSerializer.FormatMethod(31471)] = 85;
			currentFilter[ConfigSerializer.FormatMethod(31474)] = 86;
			currentFilter[ConfigSerializer.FormatMethod(31477)] = 87;
			currentFilter[ConfigSerializer.FormatMethod(31480)] = 88;
			currentFilter[ConfigSerializer.FormatMethod(31483)] = 89;
			currentFilter[ConfigSerializer.FormatMethod(31486)] = 90;
			currentFilter[ConfigSerializer.FormatMethod(31489)] = 91;
			currentFilter[ConfigSerializer.FormatMethod(31508)] = 92;
			currentFilter[ConfigSerializer.FormatMethod(31515)] = 93;
			currentFilter[ConfigSerializer.FormatMethod(31536)] = 94;
			// Argument 31907 is passed here and again for codes 97, 109, 111, 112, 117 and 125. If
			// FormatMethod returns the same string each time, each later line overwrites this one.
			// After the method finishes, that key then maps to 125, and codes 95, 97, 109, 111,
			// 112 and 117 are held by no key.
			currentFilter[ConfigSerializer.FormatMethod(31907)] = 95;
			currentFilter[ConfigSerializer.FormatMethod(37881)] = 96;
			// This is the second assignment with the same argument as code 95. Under the
			// last-write rule traced above, the key holds 97 only until the line for code 109
			// runs.
			currentFilter[ConfigSerializer.FormatMethod(31907)] = 97;
			currentFilter[ConfigSerializer.FormatMethod(31920)] = 98;
			currentFilter[ConfigSerializer.FormatMethod(31628)] = 99;
			currentFilter[ConfigSerializer.FormatMethod(31949)] = 100;
			currentFilter[ConfigSerializer.FormatMethod(32030)] = 101;
			currentFilter[ConfigSerializer.FormatMethod(31827)] = 102;
			currentFilter[ConfigSerializer.FormatMethod(31840)] = 103;
			currentFilter[ConfigSerializer.FormatMethod(32117)] = 104;
			currentFilter[ConfigSerializer.FormatMethod(32047)] = 105;
			currentFilter[ConfigSerializer.FormatMethod(33141)] = 106;
			currentFilter[ConfigSerializer.FormatMethod(31748)] = 107;
			currentFilter[ConfigSerializer.FormatMethod(32349)] = 108;
			// This is the third write for argument 31907, and it is again only provisional. The
			// entries for codes 111 and 112 just below replace it before the loop of assignments
			// moves on.
			currentFilter[ConfigSerializer.FormatMethod(31907)] = 109;
			currentFilter[ConfigSerializer.FormatMethod(33254)] = 110;
			currentFilter[ConfigSerializer.FormatMethod(31907)] = 111;
			currentFilter[ConfigSerializer.FormatMethod(31907)] = 112;
			currentFilter[ConfigSerializer.FormatMethod(31392)] = 113;
			currentFilter[ConfigSerializer.FormatMethod(30897)] = 114;
			currentFilter[ConfigSerializer.FormatMethod(31696)] = 115;
			currentFilter[ConfigSerializer.FormatMethod(31974)] = 116;
			currentFilter[ConfigSerializer.FormatMethod(31907)] = 117;
			currentFilter[ConfigSerializer.FormatMethod(31814)] = 118;
			currentFilter[ConfigSerializer.FormatMethod(32282)] = 119;
			currentFilter[ConfigSerializer.FormatMethod(32138)] = 120;
			currentFilter[ConfigSerializer.FormatMethod(32502)] = 121;
			currentFilter[ConfigSerializer.FormatMethod(33606)] = 122;
			currentFilter[ConfigSerializer.FormatMethod(31775)] = 123;
			currentFilter[ConfigSerializer.FormatMethod(32427)] = 124;
			// This is the final assignment for argument 31907, so 125 is the code that key keeps
			// once the method returns, assuming FormatMethod maps equal arguments to equal
			// strings.
			currentFilter[ConfigSerializer.FormatMethod(31907)] = 125;
			currentFilter[ConfigSerializer.FormatMethod(33719)] = 126;
			currentFilter[ConfigSerializer.FormatMethod(33235)] = 127;
			currentFilter[ConfigSerializer.FormatMethod(31557)] = 128;
			currentFilter[ConfigSerializer.FormatMethod(31578)] = 129;
			currentFilter[ConfigSerializer.FormatMethod(31587)] = 130;
			currentFilter[ConfigSerializer.FormatMethod(31656)] = 131;
			currentFilter[ConfigSerializer.FormatMethod(31621)] = 132;
			currentFilter[ConfigSerializer.FormatMethod(32607)] = 133;
			currentFilter[ConfigSerializer.FormatMethod(31641)] = 134;
			currentFilter[ConfigSerializer.FormatMethod(32192)] = 135;
			currentFilter[ConfigSerializer.FormatMethod(32783)] = 136;
			currentFilter[ConfigSerializer.FormatMethod(32300)] = 137;
			currentFilter[ConfigSerializer.FormatMethod(31721)] = 138;
			currentFilter[ConfigSerializer.FormatMethod(32476)] = 139;
			// This line reassigns the key first written with code 13, since it uses the same
			// argument. Lookups of that string therefore return 140 after the method completes.
			currentFilter[ConfigSerializer.FormatMethod(30995)] = 140;
			currentFilter[ConfigSerializer.FormatMethod(32700)] = 141;
			currentFilter[ConfigSerializer.FormatMethod(32149)] = 142;
			currentFilter[ConfigSerializer.FormatMethod(32626)] = 143;
			currentFilter[ConfigSerializer.FormatMethod(32543)] = 144;
			currentFilter[ConfigSerializer.FormatMethod(32677)] = 145;
			currentFilter[ConfigSerializer.FormatMethod(32756)] = 146;
			currentFilter[ConfigSerializer.FormatMethod(32106)] = 147;
			currentFilter[ConfigSerializer.FormatMethod(32497)] = 148;
			currentFilter[ConfigSerializer.FormatMethod(31888)] = 149;
			currentFilter[ConfigSerializer.FormatMethod(31859)] = 150;
			currentFilter[ConfigSerializer.FormatMethod(32218)] = 151;
			currentFilter[ConfigSerializer.FormatMethod(32453)] = 152;
			currentFilter[ConfigSerializer.FormatMethod(32354)] = 153;
			currentFilter[ConfigSerializer.FormatMethod(32001)] = 154;
			currentFilter[ConfigSerializer.FormatMethod(32573)] = 155;
			currentFilter[ConfigSerializer.FormatMethod(32528)] = 156;
			currentFilter[ConfigSerializer.FormatMethod(32650)] = 157;
			currentFilter[ConfigSerializer.FormatMethod(32070)] = 158;
			currentFilter[ConfigSerializer.FormatMethod(32857)] = 159;
			currentFilter[ConfigSerializer.FormatMethod(32802)] = 160;
			currentFilter[ConfigSerializer.FormatMethod(32815)] = 161;
			currentFilter[ConfigSerializer.FormatMethod(32881)] = 162;
			currentFilter[ConfigSerializer.FormatMethod(32838)] = 163;
			currentFilter[ConfigSerializer.FormatMethod(32870)] = 164;
			currentFilter[ConfigSerializer.FormatMethod(32295)] = 165;
			currentFilter[ConfigSerializer.FormatMethod(32894)] = 166;
			currentFilter[ConfigSerializer.FormatMethod(32966)] = 167;
			currentFilter[ConfigSerializer.FormatMethod(32911)] = 168;
			currentFilter[ConfigSerializer.FormatMethod(32924)] = 169;
			currentFilter[ConfigSerializer.FormatMethod(32947)] = 170;
			currentFilter[ConfigSerializer.FormatMethod(33034)] = 171;
			currentFilter[ConfigSerializer.FormatMethod(32979)] = 172;
			currentFilter[ConfigSerializer.FormatMethod(32992)] = 173;
			currentFilter[ConfigSerializer.FormatMethod(33015)] = 174;
			currentFilter[ConfigSerializer.FormatMethod(32521)] = 175;
			currentFilter[ConfigSerializer.FormatMethod(33047)] = 176;
			currentFilter[ConfigSerializer.FormatMethod(33115)] = 177;
			currentFilter[ConfigSerializer.FormatMethod(33060)] = 178;
			currentFilter[ConfigSerializer.FormatMethod(33073)] = 179;
			currentFilter[ConfigSerializer.FormatMethod(33128)] = 180;
			currentFilter[ConfigSerializer.FormatMethod(33096)] = 181;
			currentFilter[ConfigSerializer.FormatMethod(32739)] = 182;
			currentFilter[ConfigSerializer.FormatMethod(32336)] = 183;
			currentFilter[ConfigSerializer.FormatMethod(33209)] = 184;
			currentFilter[ConfigSerializer.FormatMethod(33154)] = 185;
			currentFilter[ConfigSerializer.FormatMethod(33167)] = 186;
			currentFilter[ConfigSerializer.FormatMethod(33190)] = 187;
			currentFilter[ConfigSerializer.FormatMethod(33222)] = 188;
			currentFilter[ConfigSerializer.FormatMethod(32562)] = 189;
			currentFilter[ConfigSerializer.FormatMethod(32432)] = 190;
			currentFilter[ConfigSerializer.FormatMethod(33322)] = 191;
			currentFilter[ConfigSerializer.FormatMethod(33267)] = 192;
			currentFilter[ConfigSerializer.FormatMethod(33280)] = 193;
			currentFilter[ConfigSerializer.FormatMethod(33346)] = 194;
			currentFilter[ConfigSerializer.FormatMethod(33303)] = 195;
			currentFilter[ConfigSerializer.FormatMethod(33335)] = 196;
			currentFilter[ConfigSerializer.FormatMethod(32379)] = 197;
			currentFilter[ConfigSerializer.FormatMethod(33359)] = 198;
			currentFilter[ConfigSerializer.FormatMethod(33431)] = 199;
			currentFilter[ConfigSerializer.FormatMethod(33376)] = 200;
			currentFilter[ConfigSerializer.FormatMethod(33389)] = 201;
			currentFilter[ConfigSerializer.FormatMethod(33412)] = 202;
			currentFilter[ConfigSerializer.FormatMethod(33499)] = 203;
			currentFilter[ConfigSerializer.FormatMethod(33444)] = 204;
			currentFilter[ConfigSerializer.FormatMethod(33457)] = 205;
			currentFilter[ConfigSerializer.FormatMethod(33480)] = 206;
			currentFilter[ConfigSerializer.FormatMethod(32732)] = 207;
			currentFilter[ConfigSerializer.FormatMethod(33512)] = 208;
			currentFilter[ConfigSerializer.FormatMethod(33580)] = 209;
			currentFilter[ConfigSerializer.FormatMethod(33525)] = 210;
			currentFilter[ConfigSerializer.FormatMethod(33538)] = 211;
			currentFilter[ConfigSerializer.FormatMethod(33593)] = 212;
			currentFilter[ConfigSerializer.FormatMethod(33561)] = 213;
			currentFilter[ConfigSerializer.FormatMethod(32594)] = 214;
			currentFilter[ConfigSerializer.FormatMethod(32414)] = 215;
			currentFilter[ConfigSerializer.FormatMethod(33674)] = 216;
			currentFilter[ConfigSerializer.FormatMethod(33619)] = 217;
			currentFilter[ConfigSerializer.FormatMethod(33632)] = 218;
			currentFilter[ConfigSerializer.FormatMethod(33655)] = 219;
			currentFilter[ConfigSerializer.FormatMethod(33687)] = 220;
			currentFilter[ConfigSerializer.FormatMethod(32639)] = 221;
			// This is the last entry, code 222, and no step follows it. The finished map holds at
			// most 223 keys. The count falls below that when repeated arguments, such as 31907 and
			// 30995 above, or distinct arguments that FormatMethod turns into equal strings,
			// collapse onto one key.
			currentFilter[ConfigSerializer.FormatMethod(33700)] = 222;
		}
	}
}
