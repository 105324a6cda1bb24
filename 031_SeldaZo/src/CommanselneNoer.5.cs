/*
 * Builds two static lookup tables that map strings, each produced by EditorTable.CloneMenu from an
 * integer argument, to integer positions counted up from 0 in the order of the assignments.
 * QuoteComponent fills parentCancel and PrintStub fills rootOutput. Both run through the same
 * argument sequence with the same values, except that PrintStub stops at 222 and has no assignment
 * for CloneMenu(33818), which QuoteComponent maps to 223. Each method first replaces its field
 * with a new empty dictionary, so a call discards whatever that field held before, and neither
 * method touches the other's field.
 */
using System.Collections.Generic;



namespace SeldaZo
{
	internal partial class CommanselneNoer : SolutionEditor
	{
		/// <summary>
		/// Rebuilds parentCancel from scratch and returns nothing, so callers read the result
		/// through the field. Entries are written with the indexer rather than Add, so a key that
		/// comes back a second time does not throw. It replaces the earlier value, and the last
		/// assignment for a string decides what a later lookup returns. For example, if
		/// CloneMenu(33004) yields the same string on each call, that key ends up mapped to 125,
		/// not 95.
		/// </summary>
		private static void QuoteComponent()
		{
            // The new dictionary is stored in the field before any entry is added. If a CloneMenu
            // call throws, or returns null (which the indexer rejects with ArgumentNullException),
            // the remaining assignments are skipped and the field keeps a partly filled table
            // rather than the previous one. Code reading parentCancel while this method runs
            // likewise sees an incomplete table. No comparer is passed, so keys match by the
            // default ordinal, case-sensitive string equality.
            parentCancel = new Dictionary<string, int>();
            // Values run 0, 1, 2 and so on in step with the lines, so a value is the position of
            // its line in this list; the CloneMenu arguments are not in order and do not determine
            // it. Inserting or deleting a line in the middle shifts every later value by one,
            // which changes the number that a lookup of each of those keys returns.
            parentCancel[EditorTable.CloneMenu(31891)] = 0;
            parentCancel[EditorTable.CloneMenu(31902)] = 1;
            parentCancel[EditorTable.CloneMenu(31915)] = 2;
            parentCancel[EditorTable.CloneMenu(31932)] = 3;
            parentCancel[EditorTable.CloneMenu(31953)] = 4;
            parentCancel[EditorTable.CloneMenu(31966)] = 5;
            parentCancel[EditorTable.CloneMenu(31981)] = 6;
            parentCancel[EditorTable.CloneMenu(32770)] = 7;
            parentCancel[EditorTable.CloneMenu(32021)] = 8;
            parentCancel[EditorTable.CloneMenu(32040)] = 9;
            parentCancel[EditorTable.CloneMenu(32061)] = 10;
            parentCancel[EditorTable.CloneMenu(32078)] = 11;
            parentCancel[EditorTable.CloneMenu(32087)] = 12;
            parentCancel[EditorTable.CloneMenu(32098)] = 13;
            parentCancel[EditorTable.CloneMenu(32111)] = 14;
            parentCancel[EditorTable.CloneMenu(32124)] = 15;
            parentCancel[EditorTable.CloneMenu(32135)] = 16;
            parentCancel[EditorTable.CloneMenu(32144)] = 17;
            parentCancel[EditorTable.CloneMenu(32151)] = 18;
            parentCancel[EditorTable.CloneMenu(32158)] = 19;
            parentCancel[EditorTable.CloneMenu(32169)] = 20;
            parentCancel[EditorTable.CloneMenu(32178)] = 21;
            parentCancel[EditorTable.CloneMenu(32187)] = 22;
            parentCancel[EditorTable.CloneMenu(32194)] = 23;
            parentCancel[EditorTable.CloneMenu(32205)] = 24;
            parentCancel[EditorTable.CloneMenu(32216)] = 25;
            parentCancel[EditorTable.CloneMenu(32225)] = 26;
            parentCancel[EditorTable.CloneMenu(32236)] = 27;
            parentCancel[EditorTable.CloneMenu(32255)] = 28;
            parentCancel[EditorTable.CloneMenu(32264)] = 29;
            parentCancel[EditorTable.CloneMenu(32275)] = 30;
            parentCancel[EditorTable.CloneMenu(32290)] = 31;
            parentCancel[EditorTable.CloneMenu(32307)] = 32;
            // From value 33 to 59 the arguments rise by exactly 3 (32312, 32315, up to 32384),
            // with 166 at value 40 and 163 at value 54 slotted in between. Because the values
            // still rise by 1, neither sequence can be computed from the other, and every pair has
            // to be kept on its own line.
            parentCancel[EditorTable.CloneMenu(32312)] = 33;
            parentCancel[EditorTable.CloneMenu(32315)] = 34;
            parentCancel[EditorTable.CloneMenu(32318)] = 35;
            parentCancel[EditorTable.CloneMenu(32321)] = 36;
            parentCancel[EditorTable.CloneMenu(32324)] = 37;
            parentCancel[EditorTable.CloneMenu(32327)] = 38;
            parentCancel[EditorTable.CloneMenu(32330)] = 39;
            parentCancel[EditorTable.CloneMenu(166)] = 40;
            parentCancel[EditorTable.CloneMenu(32333)] = 41;
            parentCancel[EditorTable.CloneMenu(32336)] = 42;
            parentCancel[EditorTable.CloneMenu(32339)] = 43;
            parentCancel[EditorTable.CloneMenu(32342)] = 44;
            parentCancel[EditorTable.CloneMenu(32345)] = 45;
            parentCancel[EditorTable.CloneMenu(32348)] = 46;
            parentCancel[EditorTable.CloneMenu(32351)] = 47;
            parentCancel[EditorTable.CloneMenu(32354)] = 48;
            parentCancel[EditorTable.CloneMenu(32357)] = 49;
            parentCancel[EditorTable.CloneMenu(32360)] = 50;
            parentCancel[EditorTable.CloneMenu(32363)] = 51;
            parentCancel[EditorTable.CloneMenu(32366)] = 52;
            parentCancel[EditorTable.CloneMenu(32369)] = 53;
            parentCancel[EditorTable.CloneMenu(163)] = 54;
            parentCancel[EditorTable.CloneMenu(32372)] = 55;
            parentCancel[EditorTable.CloneMenu(32375)] = 56;
            parentCancel[EditorTable.CloneMenu(32378)] = 57;
            parentCancel[EditorTable.CloneMenu(32381)] = 58;
            parentCancel[EditorTable.CloneMenu(32384)] = 59;
            parentCancel[EditorTable.CloneMenu(32407)] = 60;
            parentCancel[EditorTable.CloneMenu(32426)] = 61;
            parentCancel[EditorTable.CloneMenu(32451)] = 62;
            parentCancel[EditorTable.CloneMenu(32474)] = 63;
            parentCancel[EditorTable.CloneMenu(33192)] = 64;
            // A second run of arguments stepping by 3, from 32514 at value 65 to 32586 at value
            // 91, has 30634 at 68 and 31032 at 71 interleaved. As a check, 32529 sits at value 72,
            // and (32586 - 32529) / 3 = 19 more steps gives 72 + 19 = 91.
            parentCancel[EditorTable.CloneMenu(32514)] = 65;
            parentCancel[EditorTable.CloneMenu(32517)] = 66;
            parentCancel[EditorTable.CloneMenu(32520)] = 67;
            parentCancel[EditorTable.CloneMenu(30634)] = 68;
            parentCancel[EditorTable.CloneMenu(32523)] = 69;
            parentCancel[EditorTable.CloneMenu(32526)] = 70;
            parentCancel[EditorTable.CloneMenu(31032)] = 71;
            parentCancel[EditorTable.CloneMenu(32529)] = 72;
            parentCancel[EditorTable.CloneMenu(32532)] = 73;
            parentCancel[EditorTable.CloneMenu(32535)] = 74;
            parentCancel[EditorTable.CloneMenu(32538)] = 75;
            parentCancel[EditorTable.CloneMenu(32541)] = 76;
            parentCancel[EditorTable.CloneMenu(32544)] = 77;
            parentCancel[EditorTable.CloneMenu(32547)] = 78;
            parentCancel[EditorTable.CloneMenu(32550)] = 79;
            parentCancel[EditorTable.CloneMenu(32553)] = 80;
            parentCancel[EditorTable.CloneMenu(32556)] = 81;
            parentCancel[EditorTable.CloneMenu(32559)] = 82;
            parentCancel[EditorTable.CloneMenu(32562)] = 83;
            parentCancel[EditorTable.CloneMenu(32565)] = 84;
            parentCancel[EditorTable.CloneMenu(32568)] = 85;
            parentCancel[EditorTable.CloneMenu(32571)] = 86;
            parentCancel[EditorTable.CloneMenu(32574)] = 87;
            parentCancel[EditorTable.CloneMenu(32577)] = 88;
            parentCancel[EditorTable.CloneMenu(32580)] = 89;
            parentCancel[EditorTable.CloneMenu(32583)] = 90;
            parentCancel[EditorTable.CloneMenu(32586)] = 91;
            parentCancel[EditorTable.CloneMenu(32605)] = 92;
            parentCancel[EditorTable.CloneMenu(32612)] = 93;
            parentCancel[EditorTable.CloneMenu(32633)] = 94;
            // CloneMenu(33004) is first assigned here with 95 and assigned again with 97, 109,
            // 111, 112, 117 and 125. If those calls return equal strings, only the 125 assignment
            // survives, so a lookup of that string gives 125 and the earlier values cannot be
            // reached by key. The dictionary then holds fewer entries than there are lines.
            parentCancel[EditorTable.CloneMenu(33004)] = 95;
            parentCancel[EditorTable.CloneMenu(38978)] = 96;
            parentCancel[EditorTable.CloneMenu(33004)] = 97;
            parentCancel[EditorTable.CloneMenu(33017)] = 98;
            parentCancel[EditorTable.CloneMenu(32725)] = 99;
            parentCancel[EditorTable.CloneMenu(33046)] = 100;
            parentCancel[EditorTable.CloneMenu(33127)] = 101;
            parentCancel[EditorTable.CloneMenu(32924)] = 102;
            parentCancel[EditorTable.CloneMenu(32937)] = 103;
            parentCancel[EditorTable.CloneMenu(33214)] = 104;
            parentCancel[EditorTable.CloneMenu(33144)] = 105;
            parentCancel[EditorTable.CloneMenu(34238)] = 106;
            parentCancel[EditorTable.CloneMenu(32845)] = 107;
            parentCancel[EditorTable.CloneMenu(33446)] = 108;
            // Another assignment with argument 33004, followed by two more at values 111 and 112.
            // With equal strings from CloneMenu, each of these is replaced again by the later
            // assignments at 117 and 125.
            parentCancel[EditorTable.CloneMenu(33004)] = 109;
            parentCancel[EditorTable.CloneMenu(34351)] = 110;
            parentCancel[EditorTable.CloneMenu(33004)] = 111;
            parentCancel[EditorTable.CloneMenu(33004)] = 112;
            parentCancel[EditorTable.CloneMenu(32495)] = 113;
            parentCancel[EditorTable.CloneMenu(32000)] = 114;
            parentCancel[EditorTable.CloneMenu(32793)] = 115;
            parentCancel[EditorTable.CloneMenu(33071)] = 116;
            parentCancel[EditorTable.CloneMenu(33004)] = 117;
            parentCancel[EditorTable.CloneMenu(32911)] = 118;
            parentCancel[EditorTable.CloneMenu(33379)] = 119;
            parentCancel[EditorTable.CloneMenu(33235)] = 120;
            parentCancel[EditorTable.CloneMenu(33599)] = 121;
            parentCancel[EditorTable.CloneMenu(34703)] = 122;
            parentCancel[EditorTable.CloneMenu(32872)] = 123;
            parentCancel[EditorTable.CloneMenu(33524)] = 124;
            // This is the last assignment with argument 33004. With equal strings from CloneMenu,
            // 125 is the value a lookup returns. Removing this line would leave the next-latest
            // assignment, 117, as the result for that key.
            parentCancel[EditorTable.CloneMenu(33004)] = 125;
            parentCancel[EditorTable.CloneMenu(34816)] = 126;
            parentCancel[EditorTable.CloneMenu(34332)] = 127;
            parentCancel[EditorTable.CloneMenu(32654)] = 128;
            parentCancel[EditorTable.CloneMenu(32675)] = 129;
            parentCancel[EditorTable.CloneMenu(32684)] = 130;
            parentCancel[EditorTable.CloneMenu(32753)] = 131;
            parentCancel[EditorTable.CloneMenu(32718)] = 132;
            parentCancel[EditorTable.CloneMenu(33704)] = 133;
            parentCancel[EditorTable.CloneMenu(32738)] = 134;
            parentCancel[EditorTable.CloneMenu(33289)] = 135;
            parentCancel[EditorTable.CloneMenu(33880)] = 136;
            parentCancel[EditorTable.CloneMenu(33397)] = 137;
            parentCancel[EditorTable.CloneMenu(32818)] = 138;
            parentCancel[EditorTable.CloneMenu(33573)] = 139;
            // Argument 32098 was already used at value 13. If both calls give the same string,
            // this later line overwrites it, so the key reads 140 and value 13 is left with no key
            // in the table.
            parentCancel[EditorTable.CloneMenu(32098)] = 140;
            parentCancel[EditorTable.CloneMenu(33797)] = 141;
            parentCancel[EditorTable.CloneMenu(33246)] = 142;
            parentCancel[EditorTable.CloneMenu(33723)] = 143;
            parentCancel[EditorTable.CloneMenu(33640)] = 144;
            parentCancel[EditorTable.CloneMenu(33774)] = 145;
            parentCancel[EditorTable.CloneMenu(33853)] = 146;
            parentCancel[EditorTable.CloneMenu(33203)] = 147;
            parentCancel[EditorTable.CloneMenu(33594)] = 148;
            parentCancel[EditorTable.CloneMenu(32985)] = 149;
            parentCancel[EditorTable.CloneMenu(32956)] = 150;
            parentCancel[EditorTable.CloneMenu(33315)] = 151;
            parentCancel[EditorTable.CloneMenu(33550)] = 152;
            parentCancel[EditorTable.CloneMenu(33451)] = 153;
            parentCancel[EditorTable.CloneMenu(33098)] = 154;
            parentCancel[EditorTable.CloneMenu(33670)] = 155;
            parentCancel[EditorTable.CloneMenu(33625)] = 156;
            parentCancel[EditorTable.CloneMenu(33747)] = 157;
            parentCancel[EditorTable.CloneMenu(33167)] = 158;
            parentCancel[EditorTable.CloneMenu(33954)] = 159;
            parentCancel[EditorTable.CloneMenu(33899)] = 160;
            parentCancel[EditorTable.CloneMenu(33912)] = 161;
            parentCancel[EditorTable.CloneMenu(33978)] = 162;
            parentCancel[EditorTable.CloneMenu(33935)] = 163;
            parentCancel[EditorTable.CloneMenu(33967)] = 164;
            parentCancel[EditorTable.CloneMenu(33392)] = 165;
            parentCancel[EditorTable.CloneMenu(33991)] = 166;
            parentCancel[EditorTable.CloneMenu(34063)] = 167;
            parentCancel[EditorTable.CloneMenu(34008)] = 168;
            parentCancel[EditorTable.CloneMenu(34021)] = 169;
            parentCancel[EditorTable.CloneMenu(34044)] = 170;
            parentCancel[EditorTable.CloneMenu(34131)] = 171;
            parentCancel[EditorTable.CloneMenu(34076)] = 172;
            parentCancel[EditorTable.CloneMenu(34089)] = 173;
            parentCancel[EditorTable.CloneMenu(34112)] = 174;
            parentCancel[EditorTable.CloneMenu(33618)] = 175;
            parentCancel[EditorTable.CloneMenu(34144)] = 176;
            parentCancel[EditorTable.CloneMenu(34212)] = 177;
            parentCancel[EditorTable.CloneMenu(34157)] = 178;
            parentCancel[EditorTable.CloneMenu(34170)] = 179;
            parentCancel[EditorTable.CloneMenu(34225)] = 180;
            parentCancel[EditorTable.CloneMenu(34193)] = 181;
            parentCancel[EditorTable.CloneMenu(33836)] = 182;
            parentCancel[EditorTable.CloneMenu(33433)] = 183;
            parentCancel[EditorTable.CloneMenu(34306)] = 184;
            parentCancel[EditorTable.CloneMenu(34251)] = 185;
            parentCancel[EditorTable.CloneMenu(34264)] = 186;
            parentCancel[EditorTable.CloneMenu(34287)] = 187;
            parentCancel[EditorTable.CloneMenu(34319)] = 188;
            parentCancel[EditorTable.CloneMenu(33659)] = 189;
            parentCancel[EditorTable.CloneMenu(33529)] = 190;
            parentCancel[EditorTable.CloneMenu(34419)] = 191;
            parentCancel[EditorTable.CloneMenu(34364)] = 192;
            parentCancel[EditorTable.CloneMenu(34377)] = 193;
            parentCancel[EditorTable.CloneMenu(34443)] = 194;
            parentCancel[EditorTable.CloneMenu(34400)] = 195;
            parentCancel[EditorTable.CloneMenu(34432)] = 196;
            parentCancel[EditorTable.CloneMenu(33476)] = 197;
            parentCancel[EditorTable.CloneMenu(34456)] = 198;
            parentCancel[EditorTable.CloneMenu(34528)] = 199;
            parentCancel[EditorTable.CloneMenu(34473)] = 200;
            parentCancel[EditorTable.CloneMenu(34486)] = 201;
            parentCancel[EditorTable.CloneMenu(34509)] = 202;
            parentCancel[EditorTable.CloneMenu(34596)] = 203;
            parentCancel[EditorTable.CloneMenu(34541)] = 204;
            parentCancel[EditorTable.CloneMenu(34554)] = 205;
            parentCancel[EditorTable.CloneMenu(34577)] = 206;
            parentCancel[EditorTable.CloneMenu(33829)] = 207;
            parentCancel[EditorTable.CloneMenu(34609)] = 208;
            parentCancel[EditorTable.CloneMenu(34677)] = 209;
            parentCancel[EditorTable.CloneMenu(34622)] = 210;
            parentCancel[EditorTable.CloneMenu(34635)] = 211;
            parentCancel[EditorTable.CloneMenu(34690)] = 212;
            parentCancel[EditorTable.CloneMenu(34658)] = 213;
            parentCancel[EditorTable.CloneMenu(33691)] = 214;
            parentCancel[EditorTable.CloneMenu(33511)] = 215;
            parentCancel[EditorTable.CloneMenu(34771)] = 216;
            parentCancel[EditorTable.CloneMenu(34716)] = 217;
            parentCancel[EditorTable.CloneMenu(34729)] = 218;
            parentCancel[EditorTable.CloneMenu(34752)] = 219;
            parentCancel[EditorTable.CloneMenu(34784)] = 220;
            parentCancel[EditorTable.CloneMenu(33736)] = 221;
            parentCancel[EditorTable.CloneMenu(34797)] = 222;
            // This is the final entry. Values 0 through 223 are written, so a successful lookup
            // returns a number in that range. A string not produced by any of these calls is
            // absent: reading it through the indexer throws KeyNotFoundException, while
            // TryGetValue returns false.
            parentCancel[EditorTable.CloneMenu(33818)] = 223;
		}
		/// <summary>
		/// Rebuilds rootOutput with the same argument-to-value pairs that QuoteComponent uses for 0
		/// through 222, including the same repeated arguments. The overwrite behaviour therefore
		/// applies here too: with equal strings from CloneMenu, the 33004 key ends on 125 and the
		/// 32098 key on 140.
		/// </summary>
		private static void PrintStub() { 
            // As in QuoteComponent, the field points at the new, empty dictionary before it is
            // filled. An exception from CloneMenu, or a null key, stops the remaining assignments
            // and leaves rootOutput partly built.
            rootOutput = new Dictionary<string, int>();
            // CloneMenu is called again here rather than reusing the strings obtained in
            // QuoteComponent, so the two tables are built independently. To keep them matching, an
            // edit to an argument or value in one list has to be repeated in the other.
            rootOutput[EditorTable.CloneMenu(31891)] = 0;
            rootOutput[EditorTable.CloneMenu(31902)] = 1;
            rootOutput[EditorTable.CloneMenu(31915)] = 2;
            rootOutput[EditorTable.CloneMenu(31932)] = 3;
            rootOutput[EditorTable.CloneMenu(31953)] = 4;
            rootOutput[EditorTable.CloneMenu(31966)] = 5;
            rootOutput[EditorTable.CloneMenu(31981)] = 6;
            rootOutput[EditorTable.CloneMenu(32770)] = 7;
            rootOutput[EditorTable.CloneMenu(32021)] = 8;
            rootOutput[EditorTable.CloneMenu(32040)] = 9;
            rootOutput[EditorTable.CloneMenu(32061)] = 10;
            rootOutput[EditorTable.CloneMenu(32078)] = 11;
            rootOutput[EditorTable.CloneMenu(32087)] = 12;
            rootOutput[EditorTable.CloneMenu(32098)] = 13;
            rootOutput[EditorTable.CloneMenu(32111)] = 14;
            rootOutput[EditorTable.CloneMenu(32124)] = 15;
            rootOutput[EditorTable.CloneMenu(32135)] = 16;
            rootOutput[EditorTable.CloneMenu(32144)] = 17;
            rootOutput[EditorTable.CloneMenu(32151)] = 18;
            rootOutput[EditorTable.CloneMenu(32158)] = 19;
            rootOutput[EditorTable.CloneMenu(32169)] = 20;
            rootOutput[EditorTable.CloneMenu(32178)] = 21;
            rootOutput[EditorTable.CloneMenu(32187)] = 22;
            rootOutput[EditorTable.CloneMenu(32194)] = 23;
            rootOutput[EditorTable.CloneMenu(32205)] = 24;
            rootOutput[EditorTable.CloneMenu(32216)] = 25;
            rootOutput[EditorTable.CloneMenu(32225)] = 26;
            rootOutput[EditorTable.CloneMenu(32236)] = 27;
            rootOutput[EditorTable.CloneMenu(32255)] = 28;
            rootOutput[EditorTable.CloneMenu(32264)] = 29;
            rootOutput[EditorTable.CloneMenu(32275)] = 30;
            rootOutput[EditorTable.CloneMenu(32290)] = 31;
            rootOutput[EditorTable.CloneMenu(32307)] = 32;
            rootOutput[EditorTable.CloneMenu(32312)] = 33;
            rootOutput[EditorTable.CloneMenu(32315)] = 34;
            rootOutput[EditorTable.CloneMenu(32318)] = 35;
            rootOutput[EditorTable.CloneMenu(32321)] = 36;
            rootOutput[EditorTable.CloneMenu(32324)] = 37;
            rootOutput[EditorTable.CloneMenu(32327)] = 38;
            rootOutput[EditorTable.CloneMenu(32330)] = 39;
            rootOutput[EditorTable.CloneMenu(166)] = 40;
            rootOutput[EditorTable.CloneMenu(32333)] = 41;
            rootOutput[EditorTable.CloneMenu(32336)] = 42;
            rootOutput[EditorTable.CloneMenu(32339)] = 43;
            rootOutput[EditorTable.CloneMenu(32342)] = 44;
            rootOutput[EditorTable.CloneMenu(32345)] = 45;
            rootOutput[EditorTable.CloneMenu(32348)] = 46;
            rootOutput[EditorTable.CloneMenu(32351)] = 47;
            rootOutput[EditorTable.CloneMenu(32354)] = 48;
            rootOutput[EditorTable.CloneMenu(32357)] = 49;
            rootOutput[EditorTable.CloneMenu(32360)] = 50;
            rootOutput[EditorTable.CloneMenu(32363)] = 51;
            rootOutput[EditorTable.CloneMenu(32366)] = 52;
            rootOutput[EditorTable.CloneMenu(32369)] = 53;
            rootOutput[EditorTable.CloneMenu(163)] = 54;
            rootOutput[EditorTable.CloneMenu(32372)] = 55;
            rootOutput[EditorTable.CloneMenu(32375)] = 56;
            rootOutput[EditorTable.CloneMenu(32378)] = 57;
            rootOutput[EditorTable.CloneMenu(32381)] = 58;
            rootOutput[EditorTable.CloneMenu(32384)] = 59;
            rootOutput[EditorTable.CloneMenu(32407)] = 60;
            rootOutput[EditorTable.CloneMenu(32426)] = 61;
            rootOutput[EditorTable.CloneMenu(32451)] = 62;
            rootOutput[EditorTable.CloneMenu(32474)] = 63;
            rootOutput[EditorTable.CloneMenu(33192)] = 64;
            // The run stepping by 3 from 32514, with 30634 and 31032 interleaved, matches
            // parentCancel for values 65 through 91.
            rootOutput[EditorTable.CloneMenu(32514)] = 65;
            rootOutput[EditorTable.CloneMenu(32517)] = 66;
            rootOutput[EditorTable.CloneMenu(32520)] = 67;
            rootOutput[EditorTable.CloneMenu(30634)] = 68;
            rootOutput[EditorTable.CloneMenu(32523)] = 69;
            rootOutput[EditorTable.CloneMenu(32526)] = 70;
            rootOutput[EditorTable.CloneMenu(31032)] = 71;
            rootOutput[EditorTable.CloneMenu(32529)] = 72;
            rootOutput[EditorTable.CloneMenu(32532)] = 73;
            rootOutput[EditorTable.CloneMenu(32535)] = 74;
            rootOutput[EditorTable.CloneMenu(32538)] = 75;
            rootOutput[EditorTable.CloneMenu(32541)] = 76;
            rootOutput[EditorTable.CloneMenu(32544)] = 77;
            rootOutput[EditorTable.CloneMenu(32547)] = 78;
            rootOutput[EditorTable.CloneMenu(32550)] = 79;
            rootOutput[EditorTable.CloneMenu(32553)] = 80;
            rootOutput[EditorTable.CloneMenu(32556)] = 81;
            rootOutput[EditorTable.CloneMenu(32559)] = 82;
            rootOutput[EditorTable.CloneMenu(32562)] = 83;
            rootOutput[EditorTable.CloneMenu(32565)] = 84;
            rootOutput[EditorTable.CloneMenu(32568)] = 85;
            rootOutput[EditorTable.CloneMenu(32571)] = 86;
            rootOutput[EditorTable.CloneMenu(32574)] = 87;
            rootOutput[EditorTable.CloneMenu(32577)] = 88;
            rootOutput[EditorTable.CloneMenu(32580)] = 89;
            rootOutput[EditorTable.CloneMenu(32583)] = 90;
            rootOutput[EditorTable.CloneMenu(32586)] = 91;
            rootOutput[EditorTable.CloneMenu(32605)] = 92;
            rootOutput[EditorTable.CloneMenu(32612)] = 93;
            rootOutput[EditorTable.CloneMenu(32633)] = 94;
            // This repeats argument 33004 as in parentCancel. The lines with values 97, 109, 111,
            // 112, 117 and 125 reuse it, so with equal strings only the last of them stays.
            rootOutput[EditorTable.CloneMenu(33004)] = 95;
            rootOutput[EditorTable.CloneMenu(38978)] = 96;
            rootOutput[EditorTable.CloneMenu(33004)] = 97;
            rootOutput[EditorTable.CloneMenu(33017)] = 98;
            rootOutput[EditorTable.CloneMenu(32725)] = 99;
            rootOutput[EditorTable.CloneMenu(33046)] = 100;
            rootOutput[EditorTable.CloneMenu(33127)] = 101;
            rootOutput[EditorTable.CloneMenu(32924)] = 102;
            rootOutput[EditorTable.CloneMenu(32937)] = 103;
            rootOutput[EditorTable.CloneMenu(33214)] = 104;
            rootOutput[EditorTable.CloneMenu(33144)] = 105;
            rootOutput[EditorTable.CloneMenu(34238)] = 106;
            rootOutput[EditorTable.CloneMenu(32845)] = 107;
            rootOutput[EditorTable.CloneMenu(33446)] = 108;
            rootOutput[EditorTable.CloneMenu(33004)] = 109;
            rootOutput[EditorTable.CloneMenu(34351)] = 110;
            rootOutput[EditorTable.CloneMenu(33004)] = 111;
            rootOutput[EditorTable.CloneMenu(33004)] = 112;
            rootOutput[EditorTable.CloneMenu(32495)] = 113;
            rootOutput[EditorTable.CloneMenu(32000)] = 114;
            rootOutput[EditorTable.CloneMenu(32793)] = 115;
            rootOutput[EditorTable.CloneMenu(33071)] = 116;
            rootOutput[EditorTable.CloneMenu(33004)] = 117;
            rootOutput[EditorTable.CloneMenu(32911)] = 118;
            rootOutput[EditorTable.CloneMenu(33379)] = 119;
            rootOutput[EditorTable.CloneMenu(33235)] = 120;
            rootOutput[EditorTable.CloneMenu(33599)] = 121;
            rootOutput[EditorTable.CloneMenu(34703)] = 122;
            rootOutput[EditorTable.CloneMenu(32872)] = 123;
            rootOutput[EditorTable.CloneMenu(33524)] = 124;
            rootOutput[EditorTable.CloneMenu(33004)] = 125;
            rootOutput[EditorTable.CloneMenu(34816)] = 126;
            rootOutput[EditorTable.CloneMenu(34332)] = 127;
            rootOutput[EditorTable.CloneMenu(32654)] = 128;
            rootOutput[EditorTable.CloneMenu(32675)] = 129;
            rootOutput[EditorTable.CloneMenu(32684)] = 130;
            rootOutput[EditorTable.CloneMenu(32753)] = 131;
            rootOutput[EditorTable.CloneMenu(32718)] = 132;
            rootOutput[EditorTable.CloneMenu(33704)] = 133;
            rootOutput[EditorTable.CloneMenu(32738)] = 134;
            rootOutput[EditorTable.CloneMenu(33289)] = 135;
            rootOutput[EditorTable.CloneMenu(33880)] = 136;
            rootOutput[EditorTable.CloneMenu(33397)] = 137;
            rootOutput[EditorTable.CloneMenu(32818)] = 138;
            rootOutput[EditorTable.CloneMenu(33573)] = 139;
            // Reuses argument 32098 from value 13, overwriting it with 140 when CloneMenu returns
            // the same string for both calls.
            rootOutput[EditorTable.CloneMenu(32098)] = 140;
            rootOutput[EditorTable.CloneMenu(33797)] = 141;
            rootOutput[EditorTable.CloneMenu(33246)] = 142;
            rootOutput[EditorTable.CloneMenu(33723)] = 143;
            rootOutput[EditorTable.CloneMenu(33640)] = 144;
            rootOutput[EditorTable.CloneMenu(33774)] = 145;
            rootOutput[EditorTable.CloneMenu(33853)] = 146;
            rootOutput[EditorTable.CloneMenu(33203)] = 147;
            rootOutput[EditorTable.CloneMenu(33594)] = 148;
            rootOutput[EditorTable.CloneMenu(32985)] = 149;
            rootOutput[EditorTable.CloneMenu(32956)] = 150;
            rootOutput[EditorTable.CloneMenu(33315)] = 151;
            rootOutput[EditorTable.CloneMenu(33550)] = 152;
            rootOutput[EditorTable.CloneMenu(33451)] = 153;
            rootOutput[EditorTable.CloneMenu(33098)] = 154;
            rootOutput[EditorTable.CloneMenu(33670)] = 155;
            rootOutput[EditorTable.CloneMenu(33625)] = 156;
            rootOutput[EditorTable.CloneMenu(33747)] = 157;
            rootOutput[EditorTable.CloneMenu(33167)] = 158;
            rootOutput[EditorTable.CloneMenu(33954)] = 159;
            rootOutput[EditorTable.CloneMenu(33899)] = 160;
            rootOutput[EditorTable.CloneMenu(33912)] = 161;
            rootOutput[EditorTable.CloneMenu(33978)] = 162;
            rootOutput[EditorTable.CloneMenu(33935)] = 163;
            rootOutput[EditorTable.CloneMenu(33967)] = 164;
            rootOutput[EditorTable.CloneMenu(33392)] = 165;
            rootOutput[EditorTable.CloneMenu(33991)] = 166;
            rootOutput[EditorTable.CloneMenu(34063)] = 167;
            rootOutput[EditorTable.CloneMenu(34008)] = 168;
            rootOutput[EditorTable.CloneMenu(34021)] = 169;
            rootOutput[EditorTable.CloneMenu(34044)] = 170;
            rootOutput[EditorTable.CloneMenu(34131)] = 171;
            rootOutput[EditorTable.CloneMenu(34076)] = 172;
            rootOutput[EditorTable.CloneMenu(34089)] = 173;
            rootOutput[EditorTable.CloneMenu(34112)] = 174;
            rootOutput[EditorTable.CloneMenu(33618)] = 175;
            rootOutput[EditorTable.CloneMenu(34144)] = 176;
            rootOutput[EditorTable.CloneMenu(34212)] = 177;
            rootOutput[EditorTable.CloneMenu(34157)] = 178;
            rootOutput[EditorTable.CloneMenu(34170)] = 179;
            rootOutput[EditorTable.CloneMenu(34225)] = 180;
            rootOutput[EditorTable.CloneMenu(34193)] = 181;
            rootOutput[EditorTable.CloneMenu(33836)] = 182;
            rootOutput[EditorTable.CloneMenu(33433)] = 183;
            rootOutput[EditorTable.CloneMenu(34306)] = 184;
            rootOutput[EditorTable.CloneMenu(34251)] = 185;
            rootOutput[EditorTable.CloneMenu(34264)] = 186;
            rootOutput[EditorTable.CloneMenu(34287)] = 187;
            rootOutput[EditorTable.CloneMenu(34319)] = 188;
            rootOutput[EditorTable.CloneMenu(33659)] = 189;
            rootOutput[EditorTable.CloneMenu(33529)] = 190;
            rootOutput[EditorTable.CloneMenu(34419)] = 191;
            rootOutput[EditorTable.CloneMenu(34364)] = 192;
            rootOutput[EditorTable.CloneMenu(34377)] = 193;
            rootOutput[EditorTable.CloneMenu(34443)] = 194;
            rootOutput[EditorTable.CloneMenu(34400)] = 195;
            rootOutput[EditorTable.CloneMenu(34432)] = 196;
            rootOutput[EditorTable.CloneMenu(33476)] = 197;
            rootOutput[EditorTable.CloneMenu(34456)] = 198;
            rootOutput[EditorTable.CloneMenu(34528)] = 199;
            rootOutput[EditorTable.CloneMenu(34473)] = 200;
            rootOutput[EditorTable.CloneMenu(34486)] = 201;
            rootOutput[EditorTable.CloneMenu(34509)] = 202;
            rootOutput[EditorTable.CloneMenu(34596)] = 203;
            rootOutput[EditorTable.CloneMenu(34541)] = 204;
            rootOutput[EditorTable.CloneMenu(34554)] = 205;
            rootOutput[EditorTable.CloneMenu(34577)] = 206;
            rootOutput[EditorTable.CloneMenu(33829)] = 207;
            rootOutput[EditorTable.CloneMenu(34609)] = 208;
            rootOutput[EditorTable.CloneMenu(34677)] = 209;
            rootOutput[EditorTable.CloneMenu(34622)] = 210;
            rootOutput[EditorTable.CloneMenu(34635)] = 211;
            rootOutput[EditorTable.CloneMenu(34690)] = 212;
            rootOutput[EditorTable.CloneMenu(34658)] = 213;
            rootOutput[EditorTable.CloneMenu(33691)] = 214;
            rootOutput[EditorTable.CloneMenu(33511)] = 215;
            rootOutput[EditorTable.CloneMenu(34771)] = 216;
            rootOutput[EditorTable.CloneMenu(34716)] = 217;
            rootOutput[EditorTable.CloneMenu(34729)] = 218;
            rootOutput[EditorTable.CloneMenu(34752)] = 219;
            rootOutput[EditorTable.CloneMenu(34784)] = 220;
            rootOutput[EditorTable.CloneMenu(33736)] = 221;
            // This is the last entry of rootOutput, value 222. Unlike parentCancel, there is no
            // line for CloneMenu(33818). Unless another argument here produces the same string,
            // that key is absent: a lookup through the rootOutput indexer throws
            // KeyNotFoundException, while parentCancel returns 223 for it.
            rootOutput[EditorTable.CloneMenu(34797)] = 222;
		}
	}
}
