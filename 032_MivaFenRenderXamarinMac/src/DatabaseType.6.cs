/*
 * Builds a static lookup table from strings to small integers, filling it with 223 assignments
 * whose values run from 0 to 222 in source order. Each key string comes from
 * DialogSet.HideCondition, called with an integer argument. The integers on the right are assigned
 * purely by position, so the number a string receives is its place in this list, not anything
 * derived from the argument passed to HideCondition. The table is stored in the static field
 * outputLength, which other code can consult after DeployStream has run. Entries are written with
 * the dictionary indexer, so repeated keys overwrite earlier values rather than raising an error.
 */
using System.Collections.Generic;
namespace MivaFen.Render.Xamarin.Mac
{
	internal partial class DatabaseType : ProjectEventArgs
	{
		/// <summary>
		/// Has no access modifier, so it is private to DatabaseType and is reached only from within
		/// this partial class. It takes no input and returns nothing; its whole effect is to
		/// replace the static outputLength field with a freshly filled dictionary. It does no
		/// locking, so concurrent calls or reads during a call have no ordering guarantee from this
		/// method.
		/// </summary>
		static void DeployStream()
		{
			// Assigns a new dictionary instead of clearing the old one, so each call discards all
			// earlier entries. Any code that kept a reference to the previous dictionary goes on
			// seeing the old contents. The default string comparer is used, so keys match by
			// exact, case-sensitive, ordinal comparison.
			outputLength = new Dictionary<string, int>();
			// Each line evaluates the HideCondition call first and then stores the value through
			// the indexer. The indexer adds the key if it is new and overwrites the value if the
			// key is already present. If HideCondition returned null here, the indexer would throw
			// ArgumentNullException, and the method would stop with the table only partly filled.
			outputLength[DialogSet.HideCondition(30788)] = 0;
			outputLength[DialogSet.HideCondition(30799)] = 1;
			outputLength[DialogSet.HideCondition(30812)] = 2;
			outputLength[DialogSet.HideCondition(30829)] = 3;
			outputLength[DialogSet.HideCondition(30850)] = 4;
			outputLength[DialogSet.HideCondition(30863)] = 5;
			outputLength[DialogSet.HideCondition(30878)] = 6;
			// The stored values follow line order, not the size of the argument. Here 31673
			// receives 7, although the arguments on either side, 30878 and 30918, are both smaller
			// than it. Reordering these lines would therefore renumber every key that moves.
			outputLength[DialogSet.HideCondition(31673)] = 7;
			outputLength[DialogSet.HideCondition(30918)] = 8;
			outputLength[DialogSet.HideCondition(30937)] = 9;
			outputLength[DialogSet.HideCondition(30958)] = 10;
			outputLength[DialogSet.HideCondition(30975)] = 11;
			outputLength[DialogSet.HideCondition(30984)] = 12;
			outputLength[DialogSet.HideCondition(30995)] = 13;
			outputLength[DialogSet.HideCondition(31008)] = 14;
			outputLength[DialogSet.HideCondition(31021)] = 15;
			outputLength[DialogSet.HideCondition(31032)] = 16;
			outputLength[DialogSet.HideCondition(31041)] = 17;
			outputLength[DialogSet.HideCondition(31048)] = 18;
			outputLength[DialogSet.HideCondition(31055)] = 19;
			outputLength[DialogSet.HideCondition(31066)] = 20;
			outputLength[DialogSet.HideCondition(31075)] = 21;
			outputLength[DialogSet.HideCondition(31084)] = 22;
			outputLength[DialogSet.HideCondition(31091)] = 23;
			outputLength[DialogSet.HideCondition(31102)] = 24;
			outputLength[DialogSet.HideCondition(31113)] = 25;
			outputLength[DialogSet.HideCondition(31122)] = 26;
			outputLength[DialogSet.HideCondition(31133)] = 27;
			outputLength[DialogSet.HideCondition(31152)] = 28;
			outputLength[DialogSet.HideCondition(31161)] = 29;
			outputLength[DialogSet.HideCondition(31172)] = 30;
			outputLength[DialogSet.HideCondition(31187)] = 31;
			outputLength[DialogSet.HideCondition(31204)] = 32;
			outputLength[DialogSet.HideCondition(31209)] = 33;
			outputLength[DialogSet.HideCondition(31212)] = 34;
			outputLength[DialogSet.HideCondition(31215)] = 35;
			outputLength[DialogSet.HideCondition(31218)] = 36;
			outputLength[DialogSet.HideCondition(31221)] = 37;
			outputLength[DialogSet.HideCondition(31224)] = 38;
			outputLength[DialogSet.HideCondition(31227)] = 39;
			// The argument 166 is far outside the range used by its neighbours, yet it still
			// receives 40 simply because of its position between 39 and 41.
			outputLength[DialogSet.HideCondition(166)] = 40;
			outputLength[DialogSet.HideCondition(31230)] = 41;
			outputLength[DialogSet.HideCondition(31233)] = 42;
			outputLength[DialogSet.HideCondition(31236)] = 43;
			outputLength[DialogSet.HideCondition(31239)] = 44;
			outputLength[DialogSet.HideCondition(31242)] = 45;
			outputLength[DialogSet.HideCondition(31245)] = 46;
			outputLength[DialogSet.HideCondition(31248)] = 47;
			outputLength[DialogSet.HideCondition(31251)] = 48;
			outputLength[DialogSet.HideCondition(31254)] = 49;
			outputLength[DialogSet.HideCondition(31257)] = 50;
			outputLength[DialogSet.HideCondition(31260)] = 51;
			outputLength[DialogSet.HideCondition(31263)] = 52;
			outputLength[DialogSet.HideCondition(31266)] = 53;
			// Like 166 above, the argument 163 is out of step with the surrounding arguments and
			// gets 54 only because of where this line sits.
			outputLength[DialogSet.HideCondition(163)] = 54;
			outputLength[DialogSet.HideCondition(31269)] = 55;
			outputLength[DialogSet.HideCondition(31272)] = 56;
			outputLength[DialogSet.HideCondition(31275)] = 57;
			outputLength[DialogSet.HideCondition(31278)] = 58;
			outputLength[DialogSet.HideCondition(31281)] = 59;
			outputLength[DialogSet.HideCondition(31304)] = 60;
			outputLength[DialogSet.HideCondition(31323)] = 61;
			outputLength[DialogSet.HideCondition(31348)] = 62;
			outputLength[DialogSet.HideCondition(31371)] = 63;
			outputLength[DialogSet.HideCondition(32095)] = 64;
			outputLength[DialogSet.HideCondition(31411)] = 65;
			outputLength[DialogSet.HideCondition(31414)] = 66;
			outputLength[DialogSet.HideCondition(31417)] = 67;
			outputLength[DialogSet.HideCondition(31420)] = 68;
			outputLength[DialogSet.HideCondition(31423)] = 69;
			outputLength[DialogSet.HideCondition(31426)] = 70;
			outputLength[DialogSet.HideCondition(31429)] = 71;
			outputLength[DialogSet.HideCondition(31432)] = 72;
			outputLength[DialogSet.HideCondition(31435)] = 73;
			outputLength[DialogSet.HideCondition(31438)] = 74;
			outputLength[DialogSet.HideCondition(31441)] = 75;
			outputLength[DialogSet.HideCondition(31444)] = 76;
			outputLength[DialogSet.HideCondition(31447)] = 77;
			outputLength[DialogSet.HideCondition(31450)] = 78;
			outputLength[DialogSet.HideCondition(31453)] = 79;
			outputLength[DialogSet.HideCondition(31456)] = 80;
			outputLength[DialogSet.HideCondition(31459)] = 81;
			outputLength[DialogSet.HideCondition(31462)] = 82;
			outputLength[DialogSet.HideCondition(31465)] = 83;
			outputLength[DialogSet.HideCondition(31468)] = 84;
			outputLength[DialogSet.HideCondition(31471)] = 85;
			outputLength[DialogSet.HideCondition(31474)] = 86;
			outputLength[DialogSet.HideCondition(31477)] = 87;
			outputLength[DialogSet.HideCondition(31480)] = 88;
			outputLength[DialogSet.HideCondition(31483)] = 89;
			outputLength[DialogSet.HideCondition(31486)] = 90;
			outputLength[DialogSet.HideCondition(31489)] = 91;
			outputLength[DialogSet.HideCondition(31508)] = 92;
			outputLength[DialogSet.HideCondition(31515)] = 93;
			outputLength[DialogSet.HideCondition(31536)] = 94;
			// Argument 31907 first appears here, with value 95. It is passed again on later lines
			// for 97, 109, 111, 112, 117 and 125. If those calls return the same string, each
			// later assignment overwrites this one, and only the last value remains.
			outputLength[DialogSet.HideCondition(31907)] = 95;
			outputLength[DialogSet.HideCondition(37881)] = 96;
			// This repeats the argument from two lines above. If the strings are equal, the 95
			// stored there is replaced by 97 here, and the key for 96 sits between the two writes.
			outputLength[DialogSet.HideCondition(31907)] = 97;
			outputLength[DialogSet.HideCondition(31920)] = 98;
			outputLength[DialogSet.HideCondition(31628)] = 99;
			outputLength[DialogSet.HideCondition(31949)] = 100;
			outputLength[DialogSet.HideCondition(32030)] = 101;
			outputLength[DialogSet.HideCondition(31827)] = 102;
			outputLength[DialogSet.HideCondition(31840)] = 103;
			outputLength[DialogSet.HideCondition(32117)] = 104;
			outputLength[DialogSet.HideCondition(32047)] = 105;
			outputLength[DialogSet.HideCondition(33141)] = 106;
			outputLength[DialogSet.HideCondition(31748)] = 107;
			outputLength[DialogSet.HideCondition(32349)] = 108;
			outputLength[DialogSet.HideCondition(31907)] = 109;
			outputLength[DialogSet.HideCondition(33254)] = 110;
			outputLength[DialogSet.HideCondition(31907)] = 111;
			// This is the second consecutive line with argument 31907, after the line that stores
			// 111. If the strings match, 111 is overwritten at once, so no key is left mapped to
			// 111 or 112 on that basis alone.
			outputLength[DialogSet.HideCondition(31907)] = 112;
			outputLength[DialogSet.HideCondition(31392)] = 113;
			outputLength[DialogSet.HideCondition(30897)] = 114;
			outputLength[DialogSet.HideCondition(31696)] = 115;
			outputLength[DialogSet.HideCondition(31974)] = 116;
			outputLength[DialogSet.HideCondition(31907)] = 117;
			outputLength[DialogSet.HideCondition(31814)] = 118;
			outputLength[DialogSet.HideCondition(32282)] = 119;
			outputLength[DialogSet.HideCondition(32138)] = 120;
			outputLength[DialogSet.HideCondition(32502)] = 121;
			outputLength[DialogSet.HideCondition(33606)] = 122;
			outputLength[DialogSet.HideCondition(31775)] = 123;
			outputLength[DialogSet.HideCondition(32427)] = 124;
			// This is the last use of argument 31907. If every call with that argument returns the
			// same string, the key ends up mapped to 125. In that case the values 95, 97, 109,
			// 111, 112 and 117 do not survive in the table.
			outputLength[DialogSet.HideCondition(31907)] = 125;
			outputLength[DialogSet.HideCondition(33719)] = 126;
			outputLength[DialogSet.HideCondition(33235)] = 127;
			outputLength[DialogSet.HideCondition(31557)] = 128;
			outputLength[DialogSet.HideCondition(31578)] = 129;
			outputLength[DialogSet.HideCondition(31587)] = 130;
			outputLength[DialogSet.HideCondition(31656)] = 131;
			outputLength[DialogSet.HideCondition(31621)] = 132;
			outputLength[DialogSet.HideCondition(32607)] = 133;
			outputLength[DialogSet.HideCondition(31641)] = 134;
			outputLength[DialogSet.HideCondition(32192)] = 135;
			outputLength[DialogSet.HideCondition(32783)] = 136;
			outputLength[DialogSet.HideCondition(32300)] = 137;
			outputLength[DialogSet.HideCondition(31721)] = 138;
			outputLength[DialogSet.HideCondition(32476)] = 139;
			// Argument 30995 was already used for value 13. If both calls return equal strings,
			// that key is left holding 140, and no entry maps to 13.
			outputLength[DialogSet.HideCondition(30995)] = 140;
			outputLength[DialogSet.HideCondition(32700)] = 141;
			outputLength[DialogSet.HideCondition(32149)] = 142;
			outputLength[DialogSet.HideCondition(32626)] = 143;
			outputLength[DialogSet.HideCondition(32543)] = 144;
			outputLength[DialogSet.HideCondition(32677)] = 145;
			outputLength[DialogSet.HideCondition(32756)] = 146;
			outputLength[DialogSet.HideCondition(32106)] = 147;
			outputLength[DialogSet.HideCondition(32497)] = 148;
			outputLength[DialogSet.HideCondition(31888)] = 149;
			outputLength[DialogSet.HideCondition(31859)] = 150;
			outputLength[DialogSet.HideCondition(32218)] = 151;
			outputLength[DialogSet.HideCondition(32453)] = 152;
			outputLength[DialogSet.HideCondition(32354)] = 153;
			outputLength[DialogSet.HideCondition(32001)] = 154;
			outputLength[DialogSet.HideCondition(32573)] = 155;
			outputLength[DialogSet.HideCondition(32528)] = 156;
			outputLength[DialogSet.HideCondition(32650)] = 157;
			outputLength[DialogSet.HideCondition(32070)] = 158;
			outputLength[DialogSet.HideCondition(32857)] = 159;
			outputLength[DialogSet.HideCondition(32802)] = 160;
			outputLength[DialogSet.HideCondition(32815)] = 161;
			outputLength[DialogSet.HideCondition(32881)] = 162;
			outputLength[DialogSet.HideCondition(32838)] = 163;
			outputLength[DialogSet.HideCondition(32870)] = 164;
			outputLength[DialogSet.HideCondition(32295)] = 165;
			outputLength[DialogSet.HideCondition(32894)] = 166;
			outputLength[DialogSet.HideCondition(32966)] = 167;
			outputLength[DialogSet.HideCondition(32911)] = 168;
			outputLength[DialogSet.HideCondition(32924)] = 169;
			outputLength[DialogSet.HideCondition(32947)] = 170;
			outputLength[DialogSet.HideCondition(33034)] = 171;
			outputLength[DialogSet.HideCondition(32979)] = 172;
			outputLength[DialogSet.HideCondition(32992)] = 173;
			outputLength[DialogSet.HideCondition(33015)] = 174;
			outputLength[DialogSet.HideCondition(32521)] = 175;
			outputLength[DialogSet.HideCondition(33047)] = 176;
			outputLength[DialogSet.HideCondition(33115)] = 177;
			outputLength[DialogSet.HideCondition(33060)] = 178;
			outputLength[DialogSet.HideCondition(33073)] = 179;
			outputLength[DialogSet.HideCondition(33128)] = 180;
			outputLength[DialogSet.HideCondition(33096)] = 181;
			outputLength[DialogSet.HideCondition(32739)] = 182;
			outputLength[DialogSet.HideCondition(32336)] = 183;
			outputLength[DialogSet.HideCondition(33209)] = 184;
			outputLength[DialogSet.HideCondition(33154)] = 185;
			outputLength[DialogSet.HideCondition(33167)] = 186;
			outputLength[DialogSet.HideCondition(33190)] = 187;
			outputLength[DialogSet.HideCondition(33222)] = 188;
			outputLength[DialogSet.HideCondition(32562)] = 189;
			outputLength[DialogSet.HideCondition(32432)] = 190;
			outputLength[DialogSet.HideCondition(33322)] = 191;
			outputLength[DialogSet.HideCondition(33267)] = 192;
			outputLength[DialogSet.HideCondition(33280)] = 193;
			outputLength[DialogSet.HideCondition(33346)] = 194;
			outputLength[DialogSet.HideCondition(33303)] = 195;
			outputLength[DialogSet.HideCondition(33335)] = 196;
			outputLength[DialogSet.HideCondition(32379)] = 197;
			outputLength[DialogSet.HideCondition(33359)] = 198;
			outputLength[DialogSet.HideCondition(33431)] = 199;
			outputLength[DialogSet.HideCondition(33376)] = 200;
			outputLength[DialogSet.HideCondition(33389)] = 201;
			outputLength[DialogSet.HideCondition(33412)] = 202;
			outputLength[DialogSet.HideCondition(33499)] = 203;
			outputLength[DialogSet.HideCondition(33444)] = 204;
			outputLength[DialogSet.HideCondition(33457)] = 205;
			outputLength[DialogSet.HideCondition(33480)] = 206;
			outputLength[DialogSet.HideCondition(32732)] = 207;
			outputLength[DialogSet.HideCondition(33512)] = 208;
			outputLength[DialogSet.HideCondition(33580)] = 209;
			outputLength[DialogSet.HideCondition(33525)] = 210;
			outputLength[DialogSet.HideCondition(33538)] = 211;
			// Final entry, storing 222, the largest value. The dictionary holds at most 223
			// entries, one per assignment. It holds fewer whenever HideCondition returns the same
			// string for more than one line, so the entry count cannot be read as the highest
			// value plus one.
			outputLength[DialogSet.HideCondition(33593)] = 212;
			outputLength[DialogSet.HideCondition(33561)] = 213;
			outputLength[DialogSet.HideCondition(32594)] = 214;
			outputLength[DialogSet.HideCondition(32414)] = 215;
			outputLength[DialogSet.HideCondition(33674)] = 216;
			outputLength[DialogSet.HideCondition(33619)] = 217;
			outputLength[DialogSet.HideCondition(33632)] = 218;
			outputLength[DialogSet.HideCondition(33655)] = 219;
			outputLength[DialogSet.HideCondition(33687)] = 220;
			outputLength[DialogSet.HideCondition(32639)] = 221;
			outputLength[DialogSet.HideCondition(33700)] = 222;
		}
	
	}
}
