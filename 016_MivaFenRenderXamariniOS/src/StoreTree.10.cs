/*
 * Builds a static lookup table from strings to small integers, filled once per call to
 * EnableAddin. Every key comes from StubStream.ResolveQueue, given an integer argument, and every
 * value is a number from 0 to 222. Most values get two keys: one from an ascending run of
 * arguments starting at 40067, and one from a scattered set mostly between 30680 and 33660.
 * Because entries are written with the indexer, a later line with an equal key replaces the
 * earlier value, so the order of the lines decides the final contents. Until EnableAddin runs, the
 * shared field is null.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.iOS {
	/// <summary>
	/// Holds only static state and one static setup method; StoreTree's instance members and the
	/// EditorHelper base take no part in building this table.
	/// </summary>
	internal class StoreTree : EditorHelper {
		/// <summary>
		/// Static, so one table is shared by every StoreTree and every caller. It stays null until
		/// EnableAddin assigns it, and each later call swaps in a new table. It is built without a
		/// custom comparer, so keys match by the default string equality, which is ordinal and
		/// case-sensitive. With the indexer, a string never registered here throws
		/// KeyNotFoundException, while TryGetValue returns false.
		/// </summary>
		private static Dictionary<string, int> handlerInstance;
		/// <summary>
		/// Fills the table in one pass of indexer assignments and returns nothing. It builds a
		/// fresh dictionary on each call, so a caller never sees entries left over from an earlier
		/// run. The indexer setter adds a new key or overwrites an existing one, so a repeated key
		/// does not throw here, whereas Dictionary.Add would throw ArgumentException on a repeat. A
		/// null string from ResolveQueue would throw ArgumentNullException and leave the field
		/// holding a partly filled table.
		/// </summary>
		private static void EnableAddin() {
			// The new dictionary is stored in the shared field before any entries exist. Code that
			// reads the field while this method runs can see a table that is still being filled.
			handlerInstance = new Dictionary<string, int> ();
			// Value 0 gets a single key, from argument 30750. Starting at the next line, values
			// come in pairs: first a key from the ascending 40xxx run, then a key from the
			// 30xxx–33xxx set.
			handlerInstance [StubStream.ResolveQueue (30750)] = 0;
			handlerInstance [StubStream.ResolveQueue (40067)] = 1;
			// Worked pair: ResolveQueue(40067) from the line above and ResolveQueue(30761) here
			// both map to 1. A lookup of either string returns 1. If the two calls produce the
			// same string, the table ends up with one entry, and its value is still 1.
			handlerInstance [StubStream.ResolveQueue (30761)] = 1;
			handlerInstance [StubStream.ResolveQueue (40072)] = 2;
			handlerInstance [StubStream.ResolveQueue (30774)] = 2;
			handlerInstance [StubStream.ResolveQueue (40077)] = 3;
			handlerInstance [StubStream.ResolveQueue (30791)] = 3;
			handlerInstance [StubStream.ResolveQueue (40086)] = 4;
			handlerInstance [StubStream.ResolveQueue (30812)] = 4;
			handlerInstance [StubStream.ResolveQueue (40091)] = 5;
			handlerInstance [StubStream.ResolveQueue (30825)] = 5;
			handlerInstance [StubStream.ResolveQueue (40096)] = 6;
			handlerInstance [StubStream.ResolveQueue (30840)] = 6;
			handlerInstance [StubStream.ResolveQueue (40101)] = 7;
			handlerInstance [StubStream.ResolveQueue (31614)] = 7;
			handlerInstance [StubStream.ResolveQueue (40110)] = 8;
			handlerInstance [StubStream.ResolveQueue (30880)] = 8;
			handlerInstance [StubStream.ResolveQueue (40119)] = 9;
			handlerInstance [StubStream.ResolveQueue (30899)] = 9;
			handlerInstance [StubStream.ResolveQueue (40128)] = 10;
			handlerInstance [StubStream.ResolveQueue (30920)] = 10;
			handlerInstance [StubStream.ResolveQueue (40135)] = 11;
			handlerInstance [StubStream.ResolveQueue (30937)] = 11;
			handlerInstance [StubStream.ResolveQueue (40142)] = 12;
			handlerInstance [StubStream.ResolveQueue (30946)] = 12;
			handlerInstance [StubStream.ResolveQueue (40149)] = 13;
			handlerInstance [StubStream.ResolveQueue (30957)] = 13;
			// The 40xxx arguments climb by small, uneven steps here, by 7 and by 9 elsewhere.
			// Their only role is to select a key. The number stored as the value is the second
			// literal on each line, not anything taken from the argument.
			handlerInstance [StubStream.ResolveQueue (40156)] = 14;
			handlerInstance [StubStream.ResolveQueue (30970)] = 14;
			handlerInstance [StubStream.ResolveQueue (40163)] = 15;
			handlerInstance [StubStream.ResolveQueue (30983)] = 15;
			handlerInstance [StubStream.ResolveQueue (40170)] = 16;
			handlerInstance [StubStream.ResolveQueue (30994)] = 16;
			handlerInstance [StubStream.ResolveQueue (40179)] = 17;
			handlerInstance [StubStream.ResolveQueue (31003)] = 17;
			handlerInstance [StubStream.ResolveQueue (40186)] = 18;
			handlerInstance [StubStream.ResolveQueue (31010)] = 18;
			handlerInstance [StubStream.ResolveQueue (40193)] = 19;
			handlerInstance [StubStream.ResolveQueue (31017)] = 19;
			handlerInstance [StubStream.ResolveQueue (40200)] = 20;
			handlerInstance [StubStream.ResolveQueue (31028)] = 20;
			handlerInstance [StubStream.ResolveQueue (40207)] = 21;
			handlerInstance [StubStream.ResolveQueue (31037)] = 21;
			handlerInstance [StubStream.ResolveQueue (40214)] = 22;
			handlerInstance [StubStream.ResolveQueue (31046)] = 22;
			handlerInstance [StubStream.ResolveQueue (40221)] = 23;
			handlerInstance [StubStream.ResolveQueue (31053)] = 23;
			handlerInstance [StubStream.ResolveQueue (40228)] = 24;
			handlerInstance [StubStream.ResolveQueue (31064)] = 24;
			handlerInstance [StubStream.ResolveQueue (40235)] = 25;
			handlerInstance [StubStream.ResolveQueue (31075)] = 25;
			handlerInstance [StubStream.ResolveQueue (40242)] = 26;
			handlerInstance [StubStream.ResolveQueue (31084)] = 26;
			handlerInstance [StubStream.ResolveQueue (40249)] = 27;
			handlerInstance [StubStream.ResolveQueue (31095)] = 27;
			handlerInstance [StubStream.ResolveQueue (40256)] = 28;
			handlerInstance [StubStream.ResolveQueue (31114)] = 28;
			handlerInstance [StubStream.ResolveQueue (40263)] = 29;
			handlerInstance [StubStream.ResolveQueue (31123)] = 29;
			handlerInstance [StubStream.ResolveQueue (40268)] = 30;
			handlerInstance [StubStream.ResolveQueue (31134)] = 30;
			handlerInstance [StubStream.ResolveQueue (40273)] = 31;
			handlerInstance [StubStream.ResolveQueue (31149)] = 31;
			handlerInstance [StubStream.ResolveQueue (40278)] = 32;
			handlerInstance [StubStream.ResolveQueue (31166)] = 32;
			handlerInstance [StubStream.ResolveQueue (40283)] = 33;
			handlerInstance [StubStream.ResolveQueue (31171)] = 33;
			handlerInstance [StubStream.ResolveQueue (40290)] = 34;
			handlerInstance [StubStream.ResolveQueue (31174)] = 34;
			handlerInstance [StubStream.ResolveQueue (40297)] = 35;
			handlerInstance [StubStream.ResolveQueue (31177)] = 35;
			handlerInstance [StubStream.ResolveQueue (40304)] = 36;
			handlerInstance [StubStream.ResolveQueue (31180)] = 36;
			handlerInstance [StubStream.ResolveQueue (40311)] = 37;
			handlerInstance [StubStream.ResolveQueue (31183)] = 37;
			handlerInstance [StubStream.ResolveQueue (40318)] = 38;
			handlerInstance [StubStream.ResolveQueue (31186)] = 38;
			handlerInstance [StubStream.ResolveQueue (40325)] = 39;
			handlerInstance [StubStream.ResolveQueue (31189)] = 39;
			handlerInstance [StubStream.ResolveQueue (40332)] = 40;
			// This second key comes from the small argument 166, outside the 30xxx–33xxx range of
			// its neighbours, and still maps to 40 alongside ResolveQueue(40332).
			handlerInstance [StubStream.ResolveQueue (166)] = 40;
			handlerInstance [StubStream.ResolveQueue (40339)] = 41;
			handlerInstance [StubStream.ResolveQueue (31192)] = 41;
			handlerInstance [StubStream.ResolveQueue (40346)] = 42;
			handlerInstance [StubStream.ResolveQueue (31195)] = 42;
			handlerInstance [StubStream.ResolveQueue (40353)] = 43;
			handlerInstance [StubStream.ResolveQueue (31198)] = 43;
			handlerInstance [StubStream.ResolveQueue (40360)] = 44;
			handlerInstance [StubStream.ResolveQueue (31201)] = 44;
			handlerInstance [StubStream.ResolveQueue (40367)] = 45;
			handlerInstance [StubStream.ResolveQueue (31204)] = 45;
			handlerInstance [StubStream.ResolveQueue (40374)] = 46;
			handlerInstance [StubStream.ResolveQueue (31207)] = 46;
			handlerInstance [StubStream.ResolveQueue (40381)] = 47;
			handlerInstance [StubStream.ResolveQueue (31210)] = 47;
			handlerInstance [StubStream.ResolveQueue (40388)] = 48;
			handlerInstance [StubStream.ResolveQueue (31213)] = 48;
			handlerInstance [StubStream.ResolveQueue (40395)] = 49;
			handlerInstance [StubStream.ResolveQueue (31216)] = 49;
			handlerInstance [StubStream.ResolveQueue (40402)] = 50;
			handlerInstance [StubStream.ResolveQueue (31219)] = 50;
			handlerInstance [StubStream.ResolveQueue (40409)] = 51;
			handlerInstance [StubStream.ResolveQueue (31222)] = 51;
			handlerInstance [StubStream.ResolveQueue (40416)] = 52;
			handlerInstance [StubStream.ResolveQueue (31225)] = 52;
			handlerInstance [StubStream.ResolveQueue (40423)] = 53;
			handlerInstance [StubStream.ResolveQueue (31228)] = 53;
			handlerInstance [StubStream.ResolveQueue (40430)] = 54;
			// Value 54 also takes its second key from a small argument, 163, just as value 40 does
			// with 166.
			handlerInstance [StubStream.ResolveQueue (163)] = 54;
			handlerInstance [StubStream.ResolveQueue (40437)] = 55;
			handlerInstance [StubStream.ResolveQueue (31231)] = 55;
			handlerInstance [StubStream.ResolveQueue (40444)] = 56;
			// The second keys for several values come from a cluster of low arguments: 30680 here
			// for 56, and 30689, 30698, 30686, 30683, 30692 and 30695 for 67, 72, 76, 77, 86 and
			// 89. These break the otherwise rising order of the second arguments.
			handlerInstance [StubStream.ResolveQueue (30680)] = 56;
			handlerInstance [StubStream.ResolveQueue (40451)] = 57;
			handlerInstance [StubStream.ResolveQueue (31234)] = 57;
			handlerInstance [StubStream.ResolveQueue (40458)] = 58;
			handlerInstance [StubStream.ResolveQueue (31237)] = 58;
			handlerInstance [StubStream.ResolveQueue (40465)] = 59;
			handlerInstance [StubStream.ResolveQueue (31240)] = 59;
			handlerInstance [StubStream.ResolveQueue (40472)] = 60;
			handlerInstance [StubStream.ResolveQueue (31263)] = 60;
			handlerInstance [StubStream.ResolveQueue (40479)] = 61;
			handlerInstance [StubStream.ResolveQueue (31282)] = 61;
			handlerInstance [StubStream.ResolveQueue (40486)] = 62;
			handlerInstance [StubStream.ResolveQueue (31307)] = 62;
			handlerInstance [StubStream.ResolveQueue (40493)] = 63;
			handlerInstance [StubStream.ResolveQueue (31330)] = 63;
			handlerInstance [StubStream.ResolveQueue (40500)] = 64;
			handlerInstance [StubStream.ResolveQueue (32036)] = 64;
			handlerInstance [StubStream.ResolveQueue (40507)] = 65;
			handlerInstance [StubStream.ResolveQueue (31370)] = 65;
			handlerInstance [StubStream.ResolveQueue (40514)] = 66;
			handlerInstance [StubStream.ResolveQueue (31373)] = 66;
			handlerInstance [StubStream.ResolveQueue (40521)] = 67;
			handlerInstance [StubStream.ResolveQueue (30689)] = 67;
			handlerInstance [StubStream.ResolveQueue (40528)] = 68;
			handlerInstance [StubStream.ResolveQueue (31376)] = 68;
			handlerInstance [StubStream.ResolveQueue (40535)] = 69;
			handlerInstance [StubStream.ResolveQueue (31379)] = 69;
			handlerInstance [StubStream.ResolveQueue (40542)] = 70;
			handlerInstance [StubStream.ResolveQueue (31382)] = 70;
			handlerInstance [StubStream.ResolveQueue (40549)] = 71;
			handlerInstance [StubStream.ResolveQueue (31385)] = 71;
			handlerInstance [StubStream.ResolveQueue (40556)] = 72;
			handlerInstance [StubStream.ResolveQueue (30698)] = 72;
			handlerInstance [StubStream.ResolveQueue (40563)] = 73;
			handlerInstance [StubStream.ResolveQueue (31388)] = 73;
			handlerInstance [StubStream.ResolveQueue (40570)] = 74;
			handlerInstance [StubStream.ResolveQueue (31391)] = 74;
			handlerInstance [StubStream.ResolveQueue (40577)] = 75;
			handlerInstance [StubStream.ResolveQueue (31394)] = 75;
			handlerInstance [StubStream.ResolveQueue (40584)] = 76;
			handlerInstance [StubStream.ResolveQueue (30686)] = 76;
			handlerInstance [StubStream.ResolveQueue (40591)] = 77;
			handlerInstance [StubStream.ResolveQueue (30683)] = 77;
			handlerInstance [StubStream.ResolveQueue (40598)] = 78;
			handlerInstance [StubStream.ResolveQueue (31397)] = 78;
			handlerInstance [StubStream.ResolveQueue (40605)] = 79;
			handlerInstance [StubStream.ResolveQueue (31400)] = 79;
			handlerInstance [StubStream.ResolveQueue (40612)] = 80;
			handlerInstance [StubStream.ResolveQueue (31403)] = 80;
			handlerInstance [StubStream.ResolveQueue (40621)] = 81;
			handlerInstance [StubStream.ResolveQueue (31406)] = 81;
			handlerInstance [StubStream.ResolveQueue (40628)] = 82;
			handlerInstance [StubStream.ResolveQueue (31409)] = 82;
			handlerInstance [StubStream.ResolveQueue (40637)] = 83;
			handlerInstance [StubStream.ResolveQueue (31412)] = 83;
			handlerInstance [StubStream.ResolveQueue (40644)] = 84;
			handlerInstance [StubStream.ResolveQueue (31415)] = 84;
			handlerInstance [StubStream.ResolveQueue (40651)] = 85;
			handlerInstance [StubStream.ResolveQueue (31418)] = 85;
			handlerInstance [StubStream.ResolveQueue (40658)] = 86;
			handlerInstance [StubStream.ResolveQueue (30692)] = 86;
			handlerInstance [StubStream.ResolveQueue (40665)] = 87;
			handlerInstance [StubStream.ResolveQueue (31421)] = 87;
			handlerInstance [StubStream.ResolveQueue (40672)] = 88;
			handlerInstance [StubStream.ResolveQueue (31424)] = 88;
			handlerInstance [StubStream.ResolveQueue (40679)] = 89;
			handlerInstance [StubStream.ResolveQueue (30695)] = 89;
			handlerInstance [StubStream.ResolveQueue (40686)] = 90;
			handlerInstance [StubStream.ResolveQueue (31427)] = 90;
			handlerInstance [StubStream.ResolveQueue (40693)] = 91;
			handlerInstance [StubStream.ResolveQueue (31430)] = 91;
			handlerInstance [StubStream.ResolveQueue (40700)] = 92;
			handlerInstance [StubStream.ResolveQueue (31449)] = 92;
			handlerInstance [StubStream.ResolveQueue (40707)] = 93;
			handlerInstance [StubStream.ResolveQueue (31456)] = 93;
			handlerInstance [StubStream.ResolveQueue (40714)] = 94;
			handlerInstance [StubStream.ResolveQueue (31477)] = 94;
			// Value 95 is registered with only one key, ResolveQueue(31848). The same argument
			// returns on later lines, so the value this string finally maps to depends on what
			// those lines write.
			handlerInstance [StubStream.ResolveQueue (31848)] = 95;
			handlerInstance [StubStream.ResolveQueue (40723)] = 96;
			// Argument 37822 lies far above the rest of the second-key set. It is still an
			// ordinary key for value 96.
			handlerInstance [StubStream.ResolveQueue (37822)] = 96;
			handlerInstance [StubStream.ResolveQueue (40730)] = 97;
			// Second use of argument 31848. If ResolveQueue gives the same string for the same
			// argument, this line replaces 95 with 97 rather than adding an entry.
			handlerInstance [StubStream.ResolveQueue (31848)] = 97;
			handlerInstance [StubStream.ResolveQueue (40737)] = 98;
			handlerInstance [StubStream.ResolveQueue (31861)] = 98;
			handlerInstance [StubStream.ResolveQueue (40744)] = 99;
			handlerInstance [StubStream.ResolveQueue (31569)] = 99;
			handlerInstance [StubStream.ResolveQueue (40751)] = 100;
			handlerInstance [StubStream.ResolveQueue (31890)] = 100;
			handlerInstance [StubStream.ResolveQueue (40758)] = 101;
			handlerInstance [StubStream.ResolveQueue (31971)] = 101;
			handlerInstance [StubStream.ResolveQueue (40765)] = 102;
			handlerInstance [StubStream.ResolveQueue (31768)] = 102;
			handlerInstance [StubStream.ResolveQueue (40774)] = 103;
			handlerInstance [StubStream.ResolveQueue (31781)] = 103;
			handlerInstance [StubStream.ResolveQueue (40781)] = 104;
			handlerInstance [StubStream.ResolveQueue (32058)] = 104;
			handlerInstance [StubStream.ResolveQueue (40790)] = 105;
			handlerInstance [StubStream.ResolveQueue (31988)] = 105;
			handlerInstance [StubStream.ResolveQueue (40797)] = 106;
			handlerInstance [StubStream.ResolveQueue (33082)] = 106;
			handlerInstance [StubStream.ResolveQueue (40804)] = 107;
			handlerInstance [StubStream.ResolveQueue (31689)] = 107;
			handlerInstance [StubStream.ResolveQueue (40811)] = 108;
			handlerInstance [StubStream.ResolveQueue (32290)] = 108;
			handlerInstance [StubStream.ResolveQueue (40818)] = 109;
			// Third use of 31848. Under the same condition the shared key now holds 109, and the
			// earlier values 95 and 97 are no longer what this string returns.
			handlerInstance [StubStream.ResolveQueue (31848)] = 109;
			// From here to value 127, each value gets a single key and the 40xxx run pauses. The
			// pairs resume at value 129 with argument 40825.
			handlerInstance [StubStream.ResolveQueue (33195)] = 110;
			// Argument 31848 appears again for 111, then 112 on the next line, 117 and 125 below.
			// Traced in order, it takes the values 95, 97, 109, 111, 112, 117 and 125. If the
			// string is the same each time, the last write leaves 125. In that case no key from
			// this argument still returns 95, 111, 112 or 117, and moving any of these lines would
			// change the result.
			handlerInstance [StubStream.ResolveQueue (31848)] = 111;
			handlerInstance [StubStream.ResolveQueue (31848)] = 112;
			// These single-key lines, down to value 127, take arguments from across the
			// 30xxx–33xxx range in no particular order. Each one only adds its key unless its
			// string equals one written earlier.
			handlerInstance [StubStream.ResolveQueue (31351)] = 113;
			handlerInstance [StubStream.ResolveQueue (30859)] = 114;
			handlerInstance [StubStream.ResolveQueue (31637)] = 115;
			handlerInstance [StubStream.ResolveQueue (31915)] = 116;
			handlerInstance [StubStream.ResolveQueue (31848)] = 117;
			handlerInstance [StubStream.ResolveQueue (31755)] = 118;
			handlerInstance [StubStream.ResolveQueue (32223)] = 119;
			handlerInstance [StubStream.ResolveQueue (32079)] = 120;
			handlerInstance [StubStream.ResolveQueue (32443)] = 121;
			handlerInstance [StubStream.ResolveQueue (33547)] = 122;
			handlerInstance [StubStream.ResolveQueue (31716)] = 123;
			handlerInstance [StubStream.ResolveQueue (32368)] = 124;
			// Last write with argument 31848. For any code reading the table after EnableAddin
			// returns, this is the value the string yields.
			handlerInstance [StubStream.ResolveQueue (31848)] = 125;
			handlerInstance [StubStream.ResolveQueue (33660)] = 126;
			handlerInstance [StubStream.ResolveQueue (33176)] = 127;
			// The paired pattern resumes. From here the 40xxx-style arguments climb by 9 per
			// value, starting at 40825 for 129, while the second key again comes from the
			// 30xxx–33xxx set.
			handlerInstance [StubStream.ResolveQueue (40825)] = 129;
			handlerInstance [StubStream.ResolveQueue (31498)] = 129;
			handlerInstance [StubStream.ResolveQueue (40834)] = 130;
			handlerInstance [StubStream.ResolveQueue (31519)] = 130;
			handlerInstance [StubStream.ResolveQueue (40843)] = 131;
			handlerInstance [StubStream.ResolveQueue (31528)] = 131;
			handlerInstance [StubStream.ResolveQueue (40852)] = 132;
			handlerInstance [StubStream.ResolveQueue (31597)] = 132;
			handlerInstance [StubStream.ResolveQueue (40861)] = 133;
			handlerInstance [StubStream.ResolveQueue (31562)] = 133;
			handlerInstance [StubStream.ResolveQueue (40870)] = 134;
			handlerInstance [StubStream.ResolveQueue (32548)] = 134;
			handlerInstance [StubStream.ResolveQueue (40879)] = 135;
			handlerInstance [StubStream.ResolveQueue (31582)] = 135;
			handlerInstance [StubStream.ResolveQueue (40888)] = 136;
			handlerInstance [StubStream.ResolveQueue (32133)] = 136;
			handlerInstance [StubStream.ResolveQueue (40897)] = 137;
			handlerInstance [StubStream.ResolveQueue (32724)] = 137;
			handlerInstance [StubStream.ResolveQueue (40906)] = 138;
			handlerInstance [StubStream.ResolveQueue (32241)] = 138;
			handlerInstance [StubStream.ResolveQueue (40915)] = 139;
			handlerInstance [StubStream.ResolveQueue (31662)] = 139;
			handlerInstance [StubStream.ResolveQueue (40924)] = 140;
			handlerInstance [StubStream.ResolveQueue (32417)] = 140;
			handlerInstance [StubStream.ResolveQueue (40933)] = 141;
			// Argument 30957 was already used at the start of the table, where it mapped to 13. If
			// the strings match, this later line replaces 13 with 141, and a lookup returns 141
			// after setup.
			handlerInstance [StubStream.ResolveQueue (30957)] = 141;
			handlerInstance [StubStream.ResolveQueue (40942)] = 142;
			handlerInstance [StubStream.ResolveQueue (32641)] = 142;
			handlerInstance [StubStream.ResolveQueue (40951)] = 143;
			handlerInstance [StubStream.ResolveQueue (32090)] = 143;
			handlerInstance [StubStream.ResolveQueue (40960)] = 144;
			handlerInstance [StubStream.ResolveQueue (32567)] = 144;
			handlerInstance [StubStream.ResolveQueue (40969)] = 145;
			handlerInstance [StubStream.ResolveQueue (32484)] = 145;
			handlerInstance [StubStream.ResolveQueue (40978)] = 146;
			handlerInstance [StubStream.ResolveQueue (32618)] = 146;
			handlerInstance [StubStream.ResolveQueue (40987)] = 147;
			handlerInstance [StubStream.ResolveQueue (32697)] = 147;
			handlerInstance [StubStream.ResolveQueue (40996)] = 148;
			handlerInstance [StubStream.ResolveQueue (32047)] = 148;
			handlerInstance [StubStream.ResolveQueue (41005)] = 149;
			handlerInstance [StubStream.ResolveQueue (32438)] = 149;
			handlerInstance [StubStream.ResolveQueue (41014)] = 150;
			handlerInstance [StubStream.ResolveQueue (31829)] = 150;
			handlerInstance [StubStream.ResolveQueue (41023)] = 151;
			handlerInstance [StubStream.ResolveQueue (31800)] = 151;
			handlerInstance [StubStream.ResolveQueue (41032)] = 152;
			handlerInstance [StubStream.ResolveQueue (32159)] = 152;
			handlerInstance [StubStream.ResolveQueue (41041)] = 153;
			handlerInstance [StubStream.ResolveQueue (32394)] = 153;
			handlerInstance [StubStream.ResolveQueue (41050)] = 154;
			handlerInstance [StubStream.ResolveQueue (32295)] = 154;
			handlerInstance [StubStream.ResolveQueue (41059)] = 155;
			handlerInstance [StubStream.ResolveQueue (31942)] = 155;
			handlerInstance [StubStream.ResolveQueue (41068)] = 156;
			handlerInstance [StubStream.ResolveQueue (32514)] = 156;
			handlerInstance [StubStream.ResolveQueue (41077)] = 157;
			handlerInstance [StubStream.ResolveQueue (32469)] = 157;
			handlerInstance [StubStream.ResolveQueue (41086)] = 158;
			handlerInstance [StubStream.ResolveQueue (32591)] = 158;
			handlerInstance [StubStream.ResolveQueue (41095)] = 159;
			handlerInstance [StubStream.ResolveQueue (32011)] = 159;
			handlerInstance [StubStream.ResolveQueue (41104)] = 160;
			handlerInstance [StubStream.ResolveQueue (32798)] = 160;
			// The first argument jumps from 41104 to 41122 here, a step of 18 instead of 9. It
			// still just selects the key for value 161, so the gap does not change any value.
			handlerInstance [StubStream.ResolveQueue (41122)] = 161;
			handlerInstance [StubStream.ResolveQueue (32756)] = 161;
			handlerInstance [StubStream.ResolveQueue (41131)] = 162;
			handlerInstance [StubStream.ResolveQueue (32822)] = 162;
			handlerInstance [StubStream.ResolveQueue (41140)] = 163;
			handlerInstance [StubStream.ResolveQueue (32779)] = 163;
			handlerInstance [StubStream.ResolveQueue (41149)] = 164;
			handlerInstance [StubStream.ResolveQueue (32811)] = 164;
			handlerInstance [StubStream.ResolveQueue (41158)] = 165;
			handlerInstance [StubStream.ResolveQueue (32236)] = 165;
			handlerInstance [StubStream.ResolveQueue (41167)] = 166;
			handlerInstance [StubStream.ResolveQueue (32835)] = 166;
			handlerInstance [StubStream.ResolveQueue (41176)] = 167;
			handlerInstance [StubStream.ResolveQueue (32907)] = 167;
			handlerInstance [StubStream.ResolveQueue (41185)] = 168;
			handlerInstance [StubStream.ResolveQueue (32852)] = 168;
			handlerInstance [StubStream.ResolveQueue (41194)] = 169;
			handlerInstance [StubStream.ResolveQueue (32865)] = 169;
			handlerInstance [StubStream.ResolveQueue (41203)] = 170;
			handlerInstance [StubStream.ResolveQueue (32888)] = 170;
			handlerInstance [StubStream.ResolveQueue (41212)] = 171;
			handlerInstance [StubStream.ResolveQueue (32975)] = 171;
			handlerInstance [StubStream.ResolveQueue (41221)] = 172;
			handlerInstance [StubStream.ResolveQueue (32920)] = 172;
			handlerInstance [StubStream.ResolveQueue (41230)] = 173;
			handlerInstance [StubStream.ResolveQueue (32933)] = 173;
			handlerInstance [StubStream.ResolveQueue (41239)] = 174;
			handlerInstance [StubStream.ResolveQueue (32956)] = 174;
			// Pairs keep the same shape through this stretch. Each value from 129 upward is
			// written twice, once per key, so removing either line of a pair drops only that key
			// and leaves the other still returning the value.
			handlerInstance [StubStream.ResolveQueue (41248)] = 175;
			handlerInstance [StubStream.ResolveQueue (32462)] = 175;
			handlerInstance [StubStream.ResolveQueue (41257)] = 176;
			handlerInstance [StubStream.ResolveQueue (32988)] = 176;
			handlerInstance [StubStream.ResolveQueue (41266)] = 177;
			handlerInstance [StubStream.ResolveQueue (33056)] = 177;
			handlerInstance [StubStream.ResolveQueue (41275)] = 178;
			handlerInstance [StubStream.ResolveQueue (33001)] = 178;
			handlerInstance [StubStream.ResolveQueue (41284)] = 179;
			handlerInstance [StubStream.ResolveQueue (33014)] = 179;
			handlerInstance [StubStream.ResolveQueue (41293)] = 180;
			handlerInstance [StubStream.ResolveQueue (33069)] = 180;
			handlerInstance [StubStream.ResolveQueue (41302)] = 181;
			handlerInstance [StubStream.ResolveQueue (33037)] = 181;
			handlerInstance [StubStream.ResolveQueue (41311)] = 182;
			handlerInstance [StubStream.ResolveQueue (32680)] = 182;
			handlerInstance [StubStream.ResolveQueue (41320)] = 183;
			handlerInstance [StubStream.ResolveQueue (32277)] = 183;
			handlerInstance [StubStream.ResolveQueue (41329)] = 184;
			handlerInstance [StubStream.ResolveQueue (33150)] = 184;
			handlerInstance [StubStream.ResolveQueue (41338)] = 185;
			handlerInstance [StubStream.ResolveQueue (33095)] = 185;
			handlerInstance [StubStream.ResolveQueue (41347)] = 186;
			handlerInstance [StubStream.ResolveQueue (33108)] = 186;
			handlerInstance [StubStream.ResolveQueue (41356)] = 187;
			handlerInstance [StubStream.ResolveQueue (33131)] = 187;
			handlerInstance [StubStream.ResolveQueue (41365)] = 188;
			handlerInstance [StubStream.ResolveQueue (33163)] = 188;
			handlerInstance [StubStream.ResolveQueue (41374)] = 189;
			handlerInstance [StubStream.ResolveQueue (32503)] = 189;
			handlerInstance [StubStream.ResolveQueue (41383)] = 190;
			handlerInstance [StubStream.ResolveQueue (32373)] = 190;
			// The second-key arguments cross 33000 in this region and keep rising, with some lower
			// ones mixed in, such as 32503 and 32373 above. Order among distinct keys does not
			// affect lookups, only order among equal keys does.
			handlerInstance [StubStream.ResolveQueue (41392)] = 191;
			handlerInstance [StubStream.ResolveQueue (33263)] = 191;
			handlerInstance [StubStream.ResolveQueue (41401)] = 192;
			handlerInstance [StubStream.ResolveQueue (33208)] = 192;
			handlerInstance [StubStream.ResolveQueue (41410)] = 193;
			handlerInstance [StubStream.ResolveQueue (33221)] = 193;
			handlerInstance [StubStream.ResolveQueue (41419)] = 194;
			handlerInstance [StubStream.ResolveQueue (33287)] = 194;
			handlerInstance [StubStream.ResolveQueue (41428)] = 195;
			handlerInstance [StubStream.ResolveQueue (33244)] = 195;
			handlerInstance [StubStream.ResolveQueue (41437)] = 196;
			handlerInstance [StubStream.ResolveQueue (33276)] = 196;
			handlerInstance [StubStream.ResolveQueue (41446)] = 197;
			handlerInstance [StubStream.ResolveQueue (32320)] = 197;
			handlerInstance [StubStream.ResolveQueue (41455)] = 198;
			handlerInstance [StubStream.ResolveQueue (33300)] = 198;
			handlerInstance [StubStream.ResolveQueue (41464)] = 199;
			handlerInstance [StubStream.ResolveQueue (33372)] = 199;
			handlerInstance [StubStream.ResolveQueue (41473)] = 200;
			handlerInstance [StubStream.ResolveQueue (33317)] = 200;
			handlerInstance [StubStream.ResolveQueue (41482)] = 201;
			handlerInstance [StubStream.ResolveQueue (33330)] = 201;
			handlerInstance [StubStream.ResolveQueue (41491)] = 202;
			handlerInstance [StubStream.ResolveQueue (33353)] = 202;
			handlerInstance [StubStream.ResolveQueue (41500)] = 203;
			handlerInstance [StubStream.ResolveQueue (33440)] = 203;
			handlerInstance [StubStream.ResolveQueue (41509)] = 204;
			handlerInstance [StubStream.ResolveQueue (33385)] = 204;
			handlerInstance [StubStream.ResolveQueue (41518)] = 205;
			handlerInstance [StubStream.ResolveQueue (33398)] = 205;
			handlerInstance [StubStream.ResolveQueue (41527)] = 206;
			handlerInstance [StubStream.ResolveQueue (33421)] = 206;
			// Value 207 gets a single key, from argument 32673. There is no 40xxx companion, and
			// the ascending run carries on at 41536 for 208.
			handlerInstance [StubStream.ResolveQueue (32673)] = 207;
			handlerInstance [StubStream.ResolveQueue (41536)] = 208;
			handlerInstance [StubStream.ResolveQueue (33453)] = 208;
			handlerInstance [StubStream.ResolveQueue (41545)] = 209;
			handlerInstance [StubStream.ResolveQueue (33521)] = 209;
			handlerInstance [StubStream.ResolveQueue (41554)] = 210;
			handlerInstance [StubStream.ResolveQueue (33466)] = 210;
			handlerInstance [StubStream.ResolveQueue (41563)] = 211;
			handlerInstance [StubStream.ResolveQueue (33479)] = 211;
			handlerInstance [StubStream.ResolveQueue (41572)] = 212;
			handlerInstance [StubStream.ResolveQueue (33534)] = 212;
			handlerInstance [StubStream.ResolveQueue (41581)] = 213;
			handlerInstance [StubStream.ResolveQueue (33502)] = 213;
			handlerInstance [StubStream.ResolveQueue (41590)] = 214;
			// Second keys drop back into the 32xxx range here and for 215 and 221. This does not
			// matter for distinct strings, since each assignment simply adds its own key.
			handlerInstance [StubStream.ResolveQueue (32535)] = 214;
			handlerInstance [StubStream.ResolveQueue (41599)] = 215;
			handlerInstance [StubStream.ResolveQueue (32355)] = 215;
			handlerInstance [StubStream.ResolveQueue (41608)] = 216;
			handlerInstance [StubStream.ResolveQueue (33615)] = 216;
			handlerInstance [StubStream.ResolveQueue (41617)] = 217;
			handlerInstance [StubStream.ResolveQueue (33560)] = 217;
			handlerInstance [StubStream.ResolveQueue (41626)] = 218;
			handlerInstance [StubStream.ResolveQueue (33573)] = 218;
			handlerInstance [StubStream.ResolveQueue (41635)] = 219;
			handlerInstance [StubStream.ResolveQueue (33596)] = 219;
			handlerInstance [StubStream.ResolveQueue (41644)] = 220;
			handlerInstance [StubStream.ResolveQueue (33628)] = 220;
			handlerInstance [StubStream.ResolveQueue (41653)] = 221;
			handlerInstance [StubStream.ResolveQueue (32580)] = 221;
			// Final entry: value 222 gets only the key from argument 33641. After this line the
			// table holds every key written above, with each repeated key keeping the value from
			// its last assignment. Its largest value is 222.
			handlerInstance [StubStream.ResolveQueue (33641)] = 222;
		}
	}
}
