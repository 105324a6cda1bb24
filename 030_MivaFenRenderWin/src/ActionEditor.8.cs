/*
 * Builds a static lookup table that maps strings to small integer codes from 0 to 222. Each string
 * comes from TextFile.OrderCondition, called with an integer id. UncheckTemplate allocates a fresh
 * Dictionary and fills it with one indexer assignment per line. Most codes get two lines, so a
 * lookup with either of two strings returns the same number. Because every write goes through the
 * indexer, a string that appears more than once keeps the value from its last assignment, which
 * makes the order of the lines part of the table's contents. The table is static, so every
 * ActionEditor instance sees whichever map the latest call built.
 */
using System.Collections.Generic;
using System.Drawing.Drawing2D;

namespace MivaFen.Render.Win
{
	/// <summary>
	/// Neither member here uses instance state. The table therefore does not depend on which editor
	/// object exists, or whether any exists at all, and it is built and read through the type
	/// alone.
	/// </summary>
	internal class ActionEditor : EditorToken
	{
		#region Private Members
        /// <summary>
        /// Shared by every instance and every thread because it is static. It stays null until
        /// UncheckTemplate first runs, so any read before that fails with NullReferenceException.
        /// Keys use the default string equality of Dictionary, which is ordinal and case-sensitive,
        /// so a string that differs from a stored key only in case or culture-equivalent form is
        /// not found. Reading an absent key through the indexer throws KeyNotFoundException, while
        /// TryGetValue returns false and leaves the out value at 0. Code 0 is a real code here, so
        /// that 0 cannot be told apart from a miss without the return value.
        /// </summary>
        static Dictionary<string, int> categorySet;
	    /// <summary>
	    /// Rebuilds the whole table on every call. It calls TextFile.OrderCondition once per line
	    /// below, so that cost is paid again each time. A second call produces the same contents
	    /// only if OrderCondition returns the same strings for the same ids as before. If any
	    /// OrderCondition call throws, the method stops there and the field keeps the partly filled
	    /// map that was already assigned to it.
	    /// </summary>
	    static void UncheckTemplate()
		{
            // A new instance is assigned instead of clearing the old one. Any reference copied
            // from the field earlier keeps pointing at the previous map, and entries that other
            // code added to the old map do not carry over. The new map is stored in the static
            // field before it is filled, so code that reads the field while this method is still
            // running sees a partial table.
            categorySet = new Dictionary<string, int>();
            // Code 0 gets a single key. The indexer adds a key when it is new and replaces the
            // value when the key already exists, unlike Add, which would throw ArgumentException
            // on a repeat. A null string returned by OrderCondition would throw
            // ArgumentNullException here and stop the rest of the table from being filled.
            categorySet[TextFile.OrderCondition(30031)] = 0;
            // From code 1 onward the lines come in pairs that write the same code under two
            // different strings. For example, the strings for ids 39348 and 30042 both map to 1,
            // so looking up either one returns 1.
            categorySet[TextFile.OrderCondition(39348)] = 1;
            categorySet[TextFile.OrderCondition(30042)] = 1;
            categorySet[TextFile.OrderCondition(39353)] = 2;
            categorySet[TextFile.OrderCondition(30055)] = 2;
            categorySet[TextFile.OrderCondition(39358)] = 3;
            categorySet[TextFile.OrderCondition(30072)] = 3;
            categorySet[TextFile.OrderCondition(39367)] = 4;
            categorySet[TextFile.OrderCondition(30093)] = 4;
            categorySet[TextFile.OrderCondition(39372)] = 5;
            categorySet[TextFile.OrderCondition(30106)] = 5;
            categorySet[TextFile.OrderCondition(39377)] = 6;
            categorySet[TextFile.OrderCondition(30121)] = 6;
            categorySet[TextFile.OrderCondition(39382)] = 7;
            categorySet[TextFile.OrderCondition(30895)] = 7;
            categorySet[TextFile.OrderCondition(39391)] = 8;
            categorySet[TextFile.OrderCondition(30161)] = 8;
            categorySet[TextFile.OrderCondition(39400)] = 9;
            categorySet[TextFile.OrderCondition(30180)] = 9;
            categorySet[TextFile.OrderCondition(39409)] = 10;
            categorySet[TextFile.OrderCondition(30201)] = 10;
            categorySet[TextFile.OrderCondition(39416)] = 11;
            categorySet[TextFile.OrderCondition(30218)] = 11;
            categorySet[TextFile.OrderCondition(39423)] = 12;
            categorySet[TextFile.OrderCondition(30227)] = 12;
            categorySet[TextFile.OrderCondition(39430)] = 13;
            // The string for id 30238 is stored with 13 here, but the same id is written again
            // further down with 141, and that later write replaces this value. After the method
            // finishes, a lookup of that string returns 141, and code 13 is reachable only through
            // the string for id 39430.
            categorySet[TextFile.OrderCondition(30238)] = 13;
            categorySet[TextFile.OrderCondition(39437)] = 14;
            categorySet[TextFile.OrderCondition(30251)] = 14;
            categorySet[TextFile.OrderCondition(39444)] = 15;
            categorySet[TextFile.OrderCondition(30264)] = 15;
            categorySet[TextFile.OrderCondition(39451)] = 16;
            categorySet[TextFile.OrderCondition(30275)] = 16;
            categorySet[TextFile.OrderCondition(39460)] = 17;
            categorySet[TextFile.OrderCondition(30284)] = 17;
            categorySet[TextFile.OrderCondition(39467)] = 18;
            categorySet[TextFile.OrderCondition(30291)] = 18;
            categorySet[TextFile.OrderCondition(39474)] = 19;
            categorySet[TextFile.OrderCondition(30298)] = 19;
            categorySet[TextFile.OrderCondition(39481)] = 20;
            categorySet[TextFile.OrderCondition(30309)] = 20;
            categorySet[TextFile.OrderCondition(39488)] = 21;
            categorySet[TextFile.OrderCondition(30318)] = 21;
            categorySet[TextFile.OrderCondition(39495)] = 22;
            categorySet[TextFile.OrderCondition(30327)] = 22;
            categorySet[TextFile.OrderCondition(39502)] = 23;
            categorySet[TextFile.OrderCondition(30334)] = 23;
            categorySet[TextFile.OrderCondition(39509)] = 24;
            categorySet[TextFile.OrderCondition(30345)] = 24;
            categorySet[TextFile.OrderCondition(39516)] = 25;
            categorySet[TextFile.OrderCondition(30356)] = 25;
            categorySet[TextFile.OrderCondition(39523)] = 26;
            categorySet[TextFile.OrderCondition(30365)] = 26;
            categorySet[TextFile.OrderCondition(39530)] = 27;
            categorySet[TextFile.OrderCondition(30376)] = 27;
            categorySet[TextFile.OrderCondition(39537)] = 28;
            categorySet[TextFile.OrderCondition(30395)] = 28;
            categorySet[TextFile.OrderCondition(39544)] = 29;
            categorySet[TextFile.OrderCondition(30404)] = 29;
            categorySet[TextFile.OrderCondition(39549)] = 30;
            categorySet[TextFile.OrderCondition(30415)] = 30;
            categorySet[TextFile.OrderCondition(39554)] = 31;
            categorySet[TextFile.OrderCondition(30430)] = 31;
            categorySet[TextFile.OrderCondition(39559)] = 32;
            categorySet[TextFile.OrderCondition(30447)] = 32;
            categorySet[TextFile.OrderCondition(39564)] = 33;
            categorySet[TextFile.OrderCondition(30452)] = 33;
            categorySet[TextFile.OrderCondition(39571)] = 34;
            categorySet[TextFile.OrderCondition(30455)] = 34;
            categorySet[TextFile.OrderCondition(39578)] = 35;
            categorySet[TextFile.OrderCondition(30458)] = 35;
            categorySet[TextFile.OrderCondition(39585)] = 36;
            categorySet[TextFile.OrderCondition(30461)] = 36;
            categorySet[TextFile.OrderCondition(39592)] = 37;
            categorySet[TextFile.OrderCondition(30464)] = 37;
            categorySet[TextFile.OrderCondition(39599)] = 38;
            categorySet[TextFile.OrderCondition(30467)] = 38;
            categorySet[TextFile.OrderCondition(39606)] = 39;
            categorySet[TextFile.OrderCondition(30470)] = 39;
            categorySet[TextFile.OrderCondition(39613)] = 40;
            categorySet[TextFile.OrderCondition(30473)] = 40;
            categorySet[TextFile.OrderCondition(39620)] = 41;
            categorySet[TextFile.OrderCondition(30476)] = 41;
            categorySet[TextFile.OrderCondition(39627)] = 42;
            categorySet[TextFile.OrderCondition(30479)] = 42;
            categorySet[TextFile.OrderCondition(39634)] = 43;
            // From code 1 to 94 the lines are consecutive pairs, each pair writing one code. Every
            // value is a literal, so inserting a new code here does not shift the codes after it.
            // Renumbering means editing each later line by hand, and both lines of a pair must
            // change together or the two strings will disagree.
            categorySet[TextFile.OrderCondition(30482)] = 43;
            categorySet[TextFile.OrderCondition(39641)] = 44;
            categorySet[TextFile.OrderCondition(30485)] = 44;
            categorySet[TextFile.OrderCondition(39648)] = 45;
            categorySet[TextFile.OrderCondition(30488)] = 45;
            categorySet[TextFile.OrderCondition(39655)] = 46;
            categorySet[TextFile.OrderCondition(30491)] = 46;
            categorySet[TextFile.OrderCondition(39662)] = 47;
            categorySet[TextFile.OrderCondition(30494)] = 47;
            categorySet[TextFile.OrderCondition(39669)] = 48;
            categorySet[TextFile.OrderCondition(30497)] = 48;
            categorySet[TextFile.OrderCondition(39676)] = 49;
            categorySet[TextFile.OrderCondition(30500)] = 49;
            categorySet[TextFile.OrderCondition(39683)] = 50;
            categorySet[TextFile.OrderCondition(30503)] = 50;
            categorySet[TextFile.OrderCondition(39690)] = 51;
            categorySet[TextFile.OrderCondition(30506)] = 51;
            categorySet[TextFile.OrderCondition(39697)] = 52;
            categorySet[TextFile.OrderCondition(30509)] = 52;
            categorySet[TextFile.OrderCondition(39704)] = 53;
            categorySet[TextFile.OrderCondition(30512)] = 53;
            categorySet[TextFile.OrderCondition(39711)] = 54;
            categorySet[TextFile.OrderCondition(30515)] = 54;
            categorySet[TextFile.OrderCondition(39718)] = 55;
            categorySet[TextFile.OrderCondition(30518)] = 55;
            categorySet[TextFile.OrderCondition(39725)] = 56;
            categorySet[TextFile.OrderCondition(29961)] = 56;
            categorySet[TextFile.OrderCondition(39732)] = 57;
            categorySet[TextFile.OrderCondition(30521)] = 57;
            categorySet[TextFile.OrderCondition(39739)] = 58;
            categorySet[TextFile.OrderCondition(30524)] = 58;
            categorySet[TextFile.OrderCondition(39746)] = 59;
            categorySet[TextFile.OrderCondition(30527)] = 59;
            categorySet[TextFile.OrderCondition(39753)] = 60;
            categorySet[TextFile.OrderCondition(30550)] = 60;
            categorySet[TextFile.OrderCondition(39760)] = 61;
            categorySet[TextFile.OrderCondition(30569)] = 61;
            categorySet[TextFile.OrderCondition(39767)] = 62;
            categorySet[TextFile.OrderCondition(30594)] = 62;
            categorySet[TextFile.OrderCondition(39774)] = 63;
            categorySet[TextFile.OrderCondition(30617)] = 63;
            categorySet[TextFile.OrderCondition(39781)] = 64;
            categorySet[TextFile.OrderCondition(31317)] = 64;
            categorySet[TextFile.OrderCondition(39788)] = 65;
            categorySet[TextFile.OrderCondition(30657)] = 65;
            categorySet[TextFile.OrderCondition(39795)] = 66;
            categorySet[TextFile.OrderCondition(30660)] = 66;
            categorySet[TextFile.OrderCondition(39802)] = 67;
            categorySet[TextFile.OrderCondition(29970)] = 67;
            categorySet[TextFile.OrderCondition(39809)] = 68;
            // The ids passed to OrderCondition are never stored; only the strings they produce
            // become keys. If two different ids produce equal strings, they collapse into one key
            // and the later line decides its code, exactly as with a repeated id.
            categorySet[TextFile.OrderCondition(28759)] = 68;
            categorySet[TextFile.OrderCondition(39816)] = 69;
            categorySet[TextFile.OrderCondition(30663)] = 69;
            categorySet[TextFile.OrderCondition(39823)] = 70;
            categorySet[TextFile.OrderCondition(30666)] = 70;
            categorySet[TextFile.OrderCondition(39830)] = 71;
            categorySet[TextFile.OrderCondition(29157)] = 71;
            categorySet[TextFile.OrderCondition(39837)] = 72;
            categorySet[TextFile.OrderCondition(29979)] = 72;
            categorySet[TextFile.OrderCondition(39844)] = 73;
            categorySet[TextFile.OrderCondition(30669)] = 73;
            categorySet[TextFile.OrderCondition(39851)] = 74;
            categorySet[TextFile.OrderCondition(30672)] = 74;
            categorySet[TextFile.OrderCondition(39858)] = 75;
            categorySet[TextFile.OrderCondition(30675)] = 75;
            categorySet[TextFile.OrderCondition(39865)] = 76;
            categorySet[TextFile.OrderCondition(29967)] = 76;
            categorySet[TextFile.OrderCondition(39872)] = 77;
            categorySet[TextFile.OrderCondition(29964)] = 77;
            categorySet[TextFile.OrderCondition(39879)] = 78;
            categorySet[TextFile.OrderCondition(30678)] = 78;
            categorySet[TextFile.OrderCondition(39886)] = 79;
            categorySet[TextFile.OrderCondition(30681)] = 79;
            categorySet[TextFile.OrderCondition(39893)] = 80;
            categorySet[TextFile.OrderCondition(30684)] = 80;
            categorySet[TextFile.OrderCondition(39902)] = 81;
            categorySet[TextFile.OrderCondition(30687)] = 81;
            categorySet[TextFile.OrderCondition(39909)] = 82;
            categorySet[TextFile.OrderCondition(30690)] = 82;
            categorySet[TextFile.OrderCondition(39918)] = 83;
            categorySet[TextFile.OrderCondition(30693)] = 83;
            categorySet[TextFile.OrderCondition(39925)] = 84;
            categorySet[TextFile.OrderCondition(30696)] = 84;
            categorySet[TextFile.OrderCondition(39932)] = 85;
            categorySet[TextFile.OrderCondition(30699)] = 85;
            categorySet[TextFile.OrderCondition(39939)] = 86;
            categorySet[TextFile.OrderCondition(29973)] = 86;
            categorySet[TextFile.OrderCondition(39946)] = 87;
            categorySet[TextFile.OrderCondition(30702)] = 87;
            categorySet[TextFile.OrderCondition(39953)] = 88;
            categorySet[TextFile.OrderCondition(30705)] = 88;
            categorySet[TextFile.OrderCondition(39960)] = 89;
            categorySet[TextFile.OrderCondition(29976)] = 89;
            categorySet[TextFile.OrderCondition(39967)] = 90;
            categorySet[TextFile.OrderCondition(30708)] = 90;
            categorySet[TextFile.OrderCondition(39974)] = 91;
            categorySet[TextFile.OrderCondition(30711)] = 91;
            categorySet[TextFile.OrderCondition(39981)] = 92;
            categorySet[TextFile.OrderCondition(30730)] = 92;
            categorySet[TextFile.OrderCondition(39988)] = 93;
            categorySet[TextFile.OrderCondition(30737)] = 93;
            categorySet[TextFile.OrderCondition(39995)] = 94;
            categorySet[TextFile.OrderCondition(30758)] = 94;
            // This is the first of seven writes of the string for id 31129. Its code becomes 95,
            // 97, 109, 111, 112, 117 and finally 125 as each write replaces the one before. Code
            // 95 has no other line, so once the later writes run, no key in the finished table
            // maps to 95.
            categorySet[TextFile.OrderCondition(31129)] = 95;
            categorySet[TextFile.OrderCondition(40004)] = 96;
            categorySet[TextFile.OrderCondition(37103)] = 96;
            categorySet[TextFile.OrderCondition(40011)] = 97;
            // This write moves the string for 31129 from 95 to 97. Code 97 keeps the string for id
            // 40011 as its other key, so lookups of that string still return 97 after the value
            // for 31129 changes again below.
            categorySet[TextFile.OrderCondition(31129)] = 97;
            categorySet[TextFile.OrderCondition(40018)] = 98;
            categorySet[TextFile.OrderCondition(31142)] = 98;
            categorySet[TextFile.OrderCondition(40025)] = 99;
            categorySet[TextFile.OrderCondition(30850)] = 99;
            categorySet[TextFile.OrderCondition(40032)] = 100;
            categorySet[TextFile.OrderCondition(31171)] = 100;
            categorySet[TextFile.OrderCondition(40039)] = 101;
            categorySet[TextFile.OrderCondition(31252)] = 101;
            categorySet[TextFile.OrderCondition(40046)] = 102;
            categorySet[TextFile.OrderCondition(31049)] = 102;
            categorySet[TextFile.OrderCondition(40055)] = 103;
            categorySet[TextFile.OrderCondition(31062)] = 103;
            categorySet[TextFile.OrderCondition(40062)] = 104;
            categorySet[TextFile.OrderCondition(31339)] = 104;
            categorySet[TextFile.OrderCondition(40071)] = 105;
            categorySet[TextFile.OrderCondition(31269)] = 105;
            categorySet[TextFile.OrderCondition(40078)] = 106;
            categorySet[TextFile.OrderCondition(32363)] = 106;
            categorySet[TextFile.OrderCondition(40085)] = 107;
            categorySet[TextFile.OrderCondition(30970)] = 107;
            categorySet[TextFile.OrderCondition(40092)] = 108;
            categorySet[TextFile.OrderCondition(31571)] = 108;
            categorySet[TextFile.OrderCondition(40099)] = 109;
            // Here the string for 31129 moves from 97 to 109. Code 109 keeps the string for id
            // 40099, so code 109 stays reachable even after the later writes take the 31129 string
            // elsewhere.
            categorySet[TextFile.OrderCondition(31129)] = 109;
            // From code 110 to 127 the pattern switches to one line per code, so each of these
            // codes can be reached through at most one string. Code 110 belongs to the string for
            // id 32476, which is not written again.
            categorySet[TextFile.OrderCondition(32476)] = 110;
            // Codes 111, 112 and 117 are given only to the string for 31129, and later writes
            // replace each of them. In the finished table, therefore, no key maps to 111, 112 or
            // 117.
            categorySet[TextFile.OrderCondition(31129)] = 111;
            // Two consecutive writes of the same key: this one replaces 111 with 112 at once, so
            // the pair leaves the string at 112 until its next write further down.
            categorySet[TextFile.OrderCondition(31129)] = 112;
            categorySet[TextFile.OrderCondition(30638)] = 113;
            categorySet[TextFile.OrderCondition(30140)] = 114;
            categorySet[TextFile.OrderCondition(30918)] = 115;
            categorySet[TextFile.OrderCondition(31196)] = 116;
            categorySet[TextFile.OrderCondition(31129)] = 117;
            categorySet[TextFile.OrderCondition(31036)] = 118;
            categorySet[TextFile.OrderCondition(31504)] = 119;
            categorySet[TextFile.OrderCondition(31360)] = 120;
            categorySet[TextFile.OrderCondition(31724)] = 121;
            categorySet[TextFile.OrderCondition(32828)] = 122;
            categorySet[TextFile.OrderCondition(30997)] = 123;
            categorySet[TextFile.OrderCondition(31649)] = 124;
            // This is the last write of the string for 31129, so its final code is 125. Moving any
            // earlier write of that id below this line would change which code lookups of that
            // string return, and would leave 125 unreachable.
            categorySet[TextFile.OrderCondition(31129)] = 125;
            categorySet[TextFile.OrderCondition(32941)] = 126;
            categorySet[TextFile.OrderCondition(32457)] = 127;
            // Code 128 is skipped because no line assigns it, so a lookup in this table can never
            // return 128. Pairs resume here: codes 129 to 206 are each written by two consecutive
            // lines.
            categorySet[TextFile.OrderCondition(40106)] = 129;
            categorySet[TextFile.OrderCondition(30779)] = 129;
            categorySet[TextFile.OrderCondition(40115)] = 130;
            categorySet[TextFile.OrderCondition(30800)] = 130;
            categorySet[TextFile.OrderCondition(40124)] = 131;
            categorySet[TextFile.OrderCondition(30809)] = 131;
            categorySet[TextFile.OrderCondition(40133)] = 132;
            categorySet[TextFile.OrderCondition(30878)] = 132;
            categorySet[TextFile.OrderCondition(40142)] = 133;
            categorySet[TextFile.OrderCondition(30843)] = 133;
            categorySet[TextFile.OrderCondition(40151)] = 134;
            categorySet[TextFile.OrderCondition(31829)] = 134;
            categorySet[TextFile.OrderCondition(40160)] = 135;
            categorySet[TextFile.OrderCondition(30863)] = 135;
            categorySet[TextFile.OrderCondition(40169)] = 136;
            categorySet[TextFile.OrderCondition(31414)] = 136;
            categorySet[TextFile.OrderCondition(40178)] = 137;
            categorySet[TextFile.OrderCondition(32005)] = 137;
            categorySet[TextFile.OrderCondition(40187)] = 138;
            categorySet[TextFile.OrderCondition(31522)] = 138;
            categorySet[TextFile.OrderCondition(40196)] = 139;
            categorySet[TextFile.OrderCondition(30943)] = 139;
            categorySet[TextFile.OrderCondition(40205)] = 140;
            categorySet[TextFile.OrderCondition(31698)] = 140;
            categorySet[TextFile.OrderCondition(40214)] = 141;
            // The string for 30238 was stored with 13 further up. This write replaces that value,
            // so the string's final code is 141, and code 141 ends up reachable through two
            // strings while code 13 keeps only one.
            categorySet[TextFile.OrderCondition(30238)] = 141;
            categorySet[TextFile.OrderCondition(40223)] = 142;
            categorySet[TextFile.OrderCondition(31922)] = 142;
            categorySet[TextFile.OrderCondition(40232)] = 143;
            categorySet[TextFile.OrderCondition(31371)] = 143;
            categorySet[TextFile.OrderCondition(40241)] = 144;
            categorySet[TextFile.OrderCondition(31848)] = 144;
            categorySet[TextFile.OrderCondition(40250)] = 145;
            categorySet[TextFile.OrderCondition(31765)] = 145;
            categorySet[TextFile.OrderCondition(40259)] = 146;
            categorySet[TextFile.OrderCondition(31899)] = 146;
            categorySet[TextFile.OrderCondition(40268)] = 147;
            categorySet[TextFile.OrderCondition(31978)] = 147;
            categorySet[TextFile.OrderCondition(40277)] = 148;
            categorySet[TextFile.OrderCondition(31328)] = 148;
            categorySet[TextFile.OrderCondition(40286)] = 149;
            categorySet[TextFile.OrderCondition(31719)] = 149;
            categorySet[TextFile.OrderCondition(40295)] = 150;
            categorySet[TextFile.OrderCondition(31110)] = 150;
            categorySet[TextFile.OrderCondition(40304)] = 151;
            categorySet[TextFile.OrderCondition(31081)] = 151;
            categorySet[TextFile.OrderCondition(40313)] = 152;
            categorySet[TextFile.OrderCondition(31440)] = 152;
            categorySet[TextFile.OrderCondition(40322)] = 153;
            categorySet[TextFile.OrderCondition(31675)] = 153;
            categorySet[TextFile.OrderCondition(40331)] = 154;
            categorySet[TextFile.OrderCondition(31576)] = 154;
            categorySet[TextFile.OrderCondition(40340)] = 155;
            categorySet[TextFile.OrderCondition(31223)] = 155;
            categorySet[TextFile.OrderCondition(40349)] = 156;
            categorySet[TextFile.OrderCondition(31795)] = 156;
            categorySet[TextFile.OrderCondition(40358)] = 157;
            categorySet[TextFile.OrderCondition(31750)] = 157;
            categorySet[TextFile.OrderCondition(40367)] = 158;
            categorySet[TextFile.OrderCondition(31872)] = 158;
            categorySet[TextFile.OrderCondition(40376)] = 159;
            categorySet[TextFile.OrderCondition(31292)] = 159;
            categorySet[TextFile.OrderCondition(40385)] = 160;
            categorySet[TextFile.OrderCondition(32079)] = 160;
            categorySet[TextFile.OrderCondition(40403)] = 161;
            categorySet[TextFile.OrderCondition(32037)] = 161;
            categorySet[TextFile.OrderCondition(40412)] = 162;
            categorySet[TextFile.OrderCondition(32103)] = 162;
            categorySet[TextFile.OrderCondition(40421)] = 163;
            categorySet[TextFile.OrderCondition(32060)] = 163;
            categorySet[TextFile.OrderCondition(40430)] = 164;
            categorySet[TextFile.OrderCondition(32092)] = 164;
            categorySet[TextFile.OrderCondition(40439)] = 165;
            categorySet[TextFile.OrderCondition(31517)] = 165;
            categorySet[TextFile.OrderCondition(40448)] = 166;
            categorySet[TextFile.OrderCondition(32116)] = 166;
            categorySet[TextFile.OrderCondition(40457)] = 167;
            categorySet[TextFile.OrderCondition(32188)] = 167;
            categorySet[TextFile.OrderCondition(40466)] = 168;
            categorySet[TextFile.OrderCondition(32133)] = 168;
            categorySet[TextFile.OrderCondition(40475)] = 169;
            categorySet[TextFile.OrderCondition(32146)] = 169;
            categorySet[TextFile.OrderCondition(40484)] = 170;
            categorySet[TextFile.OrderCondition(32169)] = 170;
            categorySet[TextFile.OrderCondition(40493)] = 171;
            categorySet[TextFile.OrderCondition(32256)] = 171;
            categorySet[TextFile.OrderCondition(40502)] = 172;
            categorySet[TextFile.OrderCondition(32201)] = 172;
            categorySet[TextFile.OrderCondition(40511)] = 173;
            categorySet[TextFile.OrderCondition(32214)] = 173;
            // Within a pair, the order of the two lines does not matter, since they write
            // different keys with the same value. Across codes, order matters only where a key
            // repeats, as with the strings for ids 31129 and 30238.
            categorySet[TextFile.OrderCondition(40520)] = 174;
            categorySet[TextFile.OrderCondition(32237)] = 174;
            categorySet[TextFile.OrderCondition(40529)] = 175;
            categorySet[TextFile.OrderCondition(31743)] = 175;
            categorySet[TextFile.OrderCondition(40538)] = 176;
            categorySet[TextFile.OrderCondition(32269)] = 176;
            categorySet[TextFile.OrderCondition(40547)] = 177;
            categorySet[TextFile.OrderCondition(32337)] = 177;
            categorySet[TextFile.OrderCondition(40556)] = 178;
            categorySet[TextFile.OrderCondition(32282)] = 178;
            categorySet[TextFile.OrderCondition(40565)] = 179;
            categorySet[TextFile.OrderCondition(32295)] = 179;
            categorySet[TextFile.OrderCondition(40574)] = 180;
            categorySet[TextFile.OrderCondition(32350)] = 180;
            categorySet[TextFile.OrderCondition(40583)] = 181;
            categorySet[TextFile.OrderCondition(32318)] = 181;
            categorySet[TextFile.OrderCondition(40592)] = 182;
            categorySet[TextFile.OrderCondition(31961)] = 182;
            categorySet[TextFile.OrderCondition(40601)] = 183;
            categorySet[TextFile.OrderCondition(31558)] = 183;
            categorySet[TextFile.OrderCondition(40610)] = 184;
            categorySet[TextFile.OrderCondition(32431)] = 184;
            categorySet[TextFile.OrderCondition(40619)] = 185;
            categorySet[TextFile.OrderCondition(32376)] = 185;
            categorySet[TextFile.OrderCondition(40628)] = 186;
            categorySet[TextFile.OrderCondition(32389)] = 186;
            categorySet[TextFile.OrderCondition(40637)] = 187;
            categorySet[TextFile.OrderCondition(32412)] = 187;
            categorySet[TextFile.OrderCondition(40646)] = 188;
            categorySet[TextFile.OrderCondition(32444)] = 188;
            categorySet[TextFile.OrderCondition(40655)] = 189;
            categorySet[TextFile.OrderCondition(31784)] = 189;
            categorySet[TextFile.OrderCondition(40664)] = 190;
            categorySet[TextFile.OrderCondition(31654)] = 190;
            categorySet[TextFile.OrderCondition(40673)] = 191;
            categorySet[TextFile.OrderCondition(32544)] = 191;
            categorySet[TextFile.OrderCondition(40682)] = 192;
            categorySet[TextFile.OrderCondition(32489)] = 192;
            categorySet[TextFile.OrderCondition(40691)] = 193;
            categorySet[TextFile.OrderCondition(32502)] = 193;
            categorySet[TextFile.OrderCondition(40700)] = 194;
            categorySet[TextFile.OrderCondition(32568)] = 194;
            categorySet[TextFile.OrderCondition(40709)] = 195;
            categorySet[TextFile.OrderCondition(32525)] = 195;
            categorySet[TextFile.OrderCondition(40718)] = 196;
            categorySet[TextFile.OrderCondition(32557)] = 196;
            categorySet[TextFile.OrderCondition(40727)] = 197;
            categorySet[TextFile.OrderCondition(31601)] = 197;
            categorySet[TextFile.OrderCondition(40736)] = 198;
            categorySet[TextFile.OrderCondition(32581)] = 198;
            categorySet[TextFile.OrderCondition(40745)] = 199;
            categorySet[TextFile.OrderCondition(32653)] = 199;
            categorySet[TextFile.OrderCondition(40754)] = 200;
            categorySet[TextFile.OrderCondition(32598)] = 200;
            categorySet[TextFile.OrderCondition(40763)] = 201;
            categorySet[TextFile.OrderCondition(32611)] = 201;
            categorySet[TextFile.OrderCondition(40772)] = 202;
            categorySet[TextFile.OrderCondition(32634)] = 202;
            categorySet[TextFile.OrderCondition(40781)] = 203;
            categorySet[TextFile.OrderCondition(32721)] = 203;
            categorySet[TextFile.OrderCondition(40790)] = 204;
            categorySet[TextFile.OrderCondition(32666)] = 204;
            categorySet[TextFile.OrderCondition(40799)] = 205;
            categorySet[TextFile.OrderCondition(32679)] = 205;
            categorySet[TextFile.OrderCondition(40808)] = 206;
            categorySet[TextFile.OrderCondition(32702)] = 206;
            // Code 207 gets a single line between two runs of pairs, so it is reachable only
            // through the string for id 31954. Codes 208 to 221 return to two lines each.
            categorySet[TextFile.OrderCondition(31954)] = 207;
            categorySet[TextFile.OrderCondition(40817)] = 208;
            categorySet[TextFile.OrderCondition(32734)] = 208;
            categorySet[TextFile.OrderCondition(40826)] = 209;
            categorySet[TextFile.OrderCondition(32802)] = 209;
            categorySet[TextFile.OrderCondition(40835)] = 210;
            categorySet[TextFile.OrderCondition(32747)] = 210;
            categorySet[TextFile.OrderCondition(40844)] = 211;
            categorySet[TextFile.OrderCondition(32760)] = 211;
            categorySet[TextFile.OrderCondition(40853)] = 212;
            categorySet[TextFile.OrderCondition(32815)] = 212;
            categorySet[TextFile.OrderCondition(40862)] = 213;
            categorySet[TextFile.OrderCondition(32783)] = 213;
            categorySet[TextFile.OrderCondition(40871)] = 214;
            categorySet[TextFile.OrderCondition(31816)] = 214;
            categorySet[TextFile.OrderCondition(40880)] = 215;
            categorySet[TextFile.OrderCondition(31636)] = 215;
            categorySet[TextFile.OrderCondition(40889)] = 216;
            categorySet[TextFile.OrderCondition(32896)] = 216;
            categorySet[TextFile.OrderCondition(40898)] = 217;
            categorySet[TextFile.OrderCondition(32841)] = 217;
            categorySet[TextFile.OrderCondition(40907)] = 218;
            categorySet[TextFile.OrderCondition(32854)] = 218;
            categorySet[TextFile.OrderCondition(40916)] = 219;
            categorySet[TextFile.OrderCondition(32877)] = 219;
            categorySet[TextFile.OrderCondition(40925)] = 220;
            categorySet[TextFile.OrderCondition(32909)] = 220;
            categorySet[TextFile.OrderCondition(40934)] = 221;
            categorySet[TextFile.OrderCondition(31861)] = 221;
            // The last line gives code 222 a single key, and 222 is the highest code written.
            // Values in the finished table therefore lie between 0 and 222, with 128 never
            // assigned and 95, 111, 112 and 117 left without a key because their only string was
            // overwritten.
            categorySet[TextFile.OrderCondition(32922)] = 222;
		}
		#endregion
	}
}
