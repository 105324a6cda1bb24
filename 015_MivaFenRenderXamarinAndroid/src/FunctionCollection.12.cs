/*
 * Builds a static lookup table that maps strings, each one returned by
 * ConfigSerializer.FormatMethod for an integer argument, to consecutive integer codes from 0 to
 * 222. DisposeDisk creates a fresh Dictionary and stores it in the shared static field
 * nameDisposed before filling it. It then adds the entries one at a time through the indexer, so
 * the order of the statements decides which code a repeated key keeps. Each call starts again from
 * an empty dictionary, so after a call the field holds only that call's entries.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Android
{
	internal partial class FunctionCollection : XmlFileSerializer
	{
		/// <summary>
		/// Rebuilds the table from scratch. It takes no input and returns nothing; its whole effect
		/// is the new dictionary left in nameDisposed. Every statement uses the indexer rather than
		/// Add, so an equal key seen a second time replaces the earlier value instead of throwing
		/// ArgumentException. The field is assigned before any entry is added. If FormatMethod
		/// returned null for some argument, the indexer would throw ArgumentNullException, and
		/// nameDisposed would keep the partly filled table built up to that statement.
		/// </summary>
		private static void DisposeDisk()
		{
			// A new instance replaces whatever nameDisposed held before, so entries from an
			// earlier call do not carry over into this one. No comparer is passed, so keys match
			// by default string equality, which is ordinal and case-sensitive. Two strings that
			// differ only in letter case therefore become separate entries.
			FunctionCollection.nameDisposed = new Dictionary<string, int>();
			// Codes start at 0 and rise by one per statement in source order. The stored number is
			// the statement's position in this list. It is not computed from the FormatMethod
			// argument, which is why the arguments can jump around while the codes stay
			// consecutive.
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(30788)] = 0;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(30799)] = 1;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(30812)] = 2;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(30829)] = 3;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(30850)] = 4;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(30863)] = 5;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(30878)] = 6;
			// The argument 31673 breaks the rising order of its neighbours, yet the code still
			// follows position: 7 sits between 6 and 8. Inserting, deleting or reordering
			// statements therefore renumbers every later code. Any consumer that stores or
			// compares these integers would see different values.
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(31673)] = 7;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(30918)] = 8;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(30937)] = 9;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(30958)] = 10;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(30975)] = 11;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(30984)] = 12;
			// The same argument, 30995, is written again further down with code 140. If
			// FormatMethod returns the same string for the same argument, that later write wins
			// and a lookup of this key yields 140, not 13. In that case no key in the finished
			// table maps to 13.
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(30995)] = 13;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(31008)] = 14;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(31021)] = 15;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(31032)] = 16;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(31041)] = 17;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(31048)] = 18;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(31055)] = 19;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(31066)] = 20;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(31075)] = 21;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(31084)] = 22;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(31091)] = 23;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(31102)] = 24;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(31113)] = 25;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(31122)] = 26;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(31133)] = 27;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(31152)] = 28;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(31161)] = 29;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(31172)] = 30;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(31187)] = 31;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(31204)] = 32;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(31209)] = 33;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(31212)] = 34;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(31215)] = 35;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(31218)] = 36;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(31221)] = 37;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(31224)] = 38;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(31227)] = 39;
			// The argument 166 is far below its neighbours, but the code assigned here, 40, is
			// still just the running position. The same holds for argument 163 further on, which
			// receives code 54.
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(166)] = 40;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(31230)] = 41;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(31233)] = 42;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(31236)] = 43;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(31239)] = 44;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(31242)] = 45;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(31245)] = 46;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(31248)] = 47;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(31251)] = 48;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(31254)] = 49;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(31257)] = 50;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(31260)] = 51;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(31263)] = 52;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(31266)] = 53;
			// Code 54 follows 53 and precedes 55 regardless of the small argument. Only the
			// statement's position matters for the value.
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(163)] = 54;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(31269)] = 55;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(31272)] = 56;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(31275)] = 57;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(31278)] = 58;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(31281)] = 59;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(31304)] = 60;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(31323)] = 61;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(31348)] = 62;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(31371)] = 63;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(32095)] = 64;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(31411)] = 65;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(31414)] = 66;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(31417)] = 67;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(31420)] = 68;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(31423)] = 69;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(31426)] = 70;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(31429)] = 71;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(31432)] = 72;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(31435)] = 73;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(31438)] = 74;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(31441)] = 75;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(31444)] = 76;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(31447)] = 77;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(31450)] = 78;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(31453)] = 79;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(31456)] = 80;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(31459)] = 81;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(31462)] = 82;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(31465)] = 83;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(31468)] = 84;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(31471)] = 85;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(31474)] = 86;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(31477)] = 87;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(31480)] = 88;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(31483)] = 89;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(31486)] = 90;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(31489)] = 91;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(31508)] = 92;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(31515)] = 93;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(31536)] = 94;
			// Argument 31907 first appears here with code 95 and recurs for codes 97, 109, 111,
			// 112, 117 and 125. If FormatMethod is deterministic, these seven statements all
			// target one key and each overwrites the last. When the method finishes, that key maps
			// to 125, and codes 95, 97, 109, 111, 112 and 117 belong to no key.
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(31907)] = 95;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(37881)] = 96;
			// Second write for argument 31907. Under a deterministic FormatMethod, the key stored
			// two statements earlier changes here from 95 to 97. Code 96, set just above for a
			// different argument, is not affected.
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(31907)] = 97;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(31920)] = 98;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(31628)] = 99;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(31949)] = 100;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(32030)] = 101;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(31827)] = 102;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(31840)] = 103;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(32117)] = 104;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(32047)] = 105;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(33141)] = 106;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(31748)] = 107;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(32349)] = 108;
			// Third write for argument 31907. It moves that key from 97 to 109, while the
			// neighbouring codes 108 and 110 go to other arguments.
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(31907)] = 109;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(33254)] = 110;
			// Fourth and fifth writes for argument 31907 come back to back here and on the next
			// line. The key briefly holds 111 and then 112, and only the later value survives the
			// next statement.
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(31907)] = 111;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(31907)] = 112;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(31392)] = 113;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(30897)] = 114;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(31696)] = 115;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(31974)] = 116;
			// Sixth write for argument 31907. It sets code 117, which a later statement replaces
			// in turn.
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(31907)] = 117;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(31814)] = 118;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(32282)] = 119;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(32138)] = 120;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(32502)] = 121;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(33606)] = 122;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(31775)] = 123;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(32427)] = 124;
			// Last write for argument 31907, so under a deterministic FormatMethod this is the
			// value that key keeps once the method returns: 125.
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(31907)] = 125;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(33719)] = 126;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(33235)] = 127;
			// From code 128 onward the arguments no longer follow their earlier rough rising
			// order. The codes still climb by exactly one per statement, so the mapping between
			// argument and code cannot be inferred from either number alone.
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(31557)] = 128;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(31578)] = 129;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(31587)] = 130;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(31656)] = 131;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(31621)] = 132;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(32607)] = 133;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(31641)] = 134;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(32192)] = 135;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(32783)] = 136;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(32300)] = 137;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(31721)] = 138;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(32476)] = 139;
			// Second write for argument 30995, the first having stored 13 near the top. This later
			// value, 140, is the one that survives, for the same overwrite reason as argument
			// 31907.
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(30995)] = 140;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(32700)] = 141;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(32149)] = 142;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(32626)] = 143;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(32543)] = 144;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(32677)] = 145;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(32756)] = 146;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(32106)] = 147;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(32497)] = 148;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(31888)] = 149;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(31859)] = 150;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(32218)] = 151;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(32453)] = 152;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(32354)] = 153;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(32001)] = 154;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(32573)] = 155;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(32528)] = 156;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(32650)] = 157;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(32070)] = 158;
			// A string that none of these statements produced is absent from the table. Reading it
			// through the Dictionary indexer throws KeyNotFoundException, while TryGetValue
			// returns false and leaves its out value at 0. That 0 is indistinguishable from the
			// real code 0 set at the top.
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(32857)] = 159;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(32802)] = 160;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(32815)] = 161;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(32881)] = 162;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(32838)] = 163;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(32870)] = 164;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(32295)] = 165;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(32894)] = 166;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(32966)] = 167;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(32911)] = 168;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(32924)] = 169;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(32947)] = 170;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(33034)] = 171;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(32979)] = 172;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(32992)] = 173;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(33015)] = 174;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(32521)] = 175;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(33047)] = 176;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(33115)] = 177;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(33060)] = 178;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(33073)] = 179;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(33128)] = 180;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(33096)] = 181;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(32739)] = 182;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(32336)] = 183;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(33209)] = 184;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(33154)] = 185;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(33167)] = 186;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(33190)] = 187;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(33222)] = 188;
			// Keys and codes are independent of each other here too. Code 189 is tied to argument
			// 32562 only by sitting in this position in the sequence.
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(32562)] = 189;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(32432)] = 190;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(33322)] = 191;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(33267)] = 192;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(33280)] = 193;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(33346)] = 194;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(33303)] = 195;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(33335)] = 196;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(32379)] = 197;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(33359)] = 198;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(33431)] = 199;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(33376)] = 200;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(33389)] = 201;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(33412)] = 202;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(33499)] = 203;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(33444)] = 204;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(33457)] = 205;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(33480)] = 206;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(32732)] = 207;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(33512)] = 208;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(33580)] = 209;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(33525)] = 210;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(33538)] = 211;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(33593)] = 212;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(33561)] = 213;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(32594)] = 214;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(32414)] = 215;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(33674)] = 216;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(33619)] = 217;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(33632)] = 218;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(33655)] = 219;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(33687)] = 220;
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(32639)] = 221;
			// Final and highest code, so stored values lie in the range 0 to 222 inclusive. All
			// 223 statements run, but seven of them rewrite an argument already used: six for
			// 31907 and one for 30995. Under a deterministic FormatMethod the table therefore
			// holds at most 216 keys, and fewer if different arguments yield equal strings. Count
			// is thus not a bound on the codes, since values reach 222 while Count is at most 216.
			FunctionCollection.nameDisposed[ConfigSerializer.FormatMethod(33700)] = 222;
		}
	}
}
