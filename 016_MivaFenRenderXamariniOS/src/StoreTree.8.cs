/*
 * Builds two static lookup tables that map strings, each returned by StubStream.ResolveQueue for
 * an integer argument, to consecutive positions 0 through 222. ConnectToolbox fills
 * userDataInstance and QuoteQueue fills variableMap. Each method first replaces its field with a
 * new dictionary, then inserts entries in ascending value order. The two argument sequences match
 * line for line except at value 140, where QuoteQueue reuses the argument it already gave for
 * value 13. Neither method reads the other's table, so they can run in either order, but each
 * table holds its full contents only after its own method has returned.
 */
using CoreGraphics;
using Foundation;
using MivaFen.Graphics;
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.iOS
{
	partial class StoreTree : EditorHelper
	{
		/// <summary>
		/// Returns nothing and works only through the static field. Each line calls ResolveQueue
		/// first, then stores the literal position under the returned string, so a later lookup of
		/// that string gives back the line's position. Calling the method again builds a fresh
		/// table rather than adding to the existing one, so earlier contents never survive a second
		/// call.
		/// </summary>
		private static void ConnectToolbox()
		{
			// The new dictionary goes into the field before any entry is added. If a ResolveQueue
			// call throws, the field keeps only the entries added so far, not the previous table.
			// The same happens if a call returns null, because the Dictionary indexer rejects a
			// null key with ArgumentNullException. Keys use default string equality, which is
			// ordinal and case-sensitive, so strings that differ only in case become separate
			// entries.
			userDataInstance = new Dictionary<string, int>();
			// Entries are stored through the indexer rather than Add, so a key that comes back a
			// second time overwrites its earlier value instead of throwing. The last assignment
			// for any string decides its final position. For example, if two lines resolve to the
			// same string with values 10 and 20, a lookup returns 20, and the table holds one
			// entry fewer than the number of lines.
			userDataInstance[StubStream.ResolveQueue(30750)] = 0;
			userDataInstance[StubStream.ResolveQueue(30761)] = 1;
			userDataInstance[StubStream.ResolveQueue(30774)] = 2;
			userDataInstance[StubStream.ResolveQueue(30791)] = 3;
			userDataInstance[StubStream.ResolveQueue(30812)] = 4;
			userDataInstance[StubStream.ResolveQueue(30825)] = 5;
			userDataInstance[StubStream.ResolveQueue(30840)] = 6;
			userDataInstance[StubStream.ResolveQueue(31614)] = 7;
			userDataInstance[StubStream.ResolveQueue(30880)] = 8;
			userDataInstance[StubStream.ResolveQueue(30899)] = 9;
			userDataInstance[StubStream.ResolveQueue(30920)] = 10;
			userDataInstance[StubStream.ResolveQueue(30937)] = 11;
			userDataInstance[StubStream.ResolveQueue(30946)] = 12;
			userDataInstance[StubStream.ResolveQueue(30957)] = 13;
			userDataInstance[StubStream.ResolveQueue(30970)] = 14;
			userDataInstance[StubStream.ResolveQueue(30983)] = 15;
			userDataInstance[StubStream.ResolveQueue(30994)] = 16;
			userDataInstance[StubStream.ResolveQueue(31003)] = 17;
			userDataInstance[StubStream.ResolveQueue(31010)] = 18;
			userDataInstance[StubStream.ResolveQueue(31017)] = 19;
			userDataInstance[StubStream.ResolveQueue(31028)] = 20;
			userDataInstance[StubStream.ResolveQueue(31037)] = 21;
			userDataInstance[StubStream.ResolveQueue(31046)] = 22;
			userDataInstance[StubStream.ResolveQueue(31053)] = 23;
			userDataInstance[StubStream.ResolveQueue(31064)] = 24;
			userDataInstance[StubStream.ResolveQueue(31075)] = 25;
			userDataInstance[StubStream.ResolveQueue(31084)] = 26;
			userDataInstance[StubStream.ResolveQueue(31095)] = 27;
			userDataInstance[StubStream.ResolveQueue(31114)] = 28;
			userDataInstance[StubStream.ResolveQueue(31123)] = 29;
			userDataInstance[StubStream.ResolveQueue(31134)] = 30;
			userDataInstance[StubStream.ResolveQueue(31149)] = 31;
			userDataInstance[StubStream.ResolveQueue(31166)] = 32;
			userDataInstance[StubStream.ResolveQueue(31171)] = 33;
			userDataInstance[StubStream.ResolveQueue(31174)] = 34;
			userDataInstance[StubStream.ResolveQueue(31177)] = 35;
			userDataInstance[StubStream.ResolveQueue(31180)] = 36;
			userDataInstance[StubStream.ResolveQueue(31183)] = 37;
			userDataInstance[StubStream.ResolveQueue(31186)] = 38;
			userDataInstance[StubStream.ResolveQueue(31189)] = 39;
			// The argument here falls far outside the surrounding ascending run. The stored value
			// still follows the running count, 40, so a key's position depends on which line
			// registers it, not on the number passed to ResolveQueue.
			userDataInstance[StubStream.ResolveQueue(166)] = 40;
			userDataInstance[StubStream.ResolveQueue(31192)] = 41;
			userDataInstance[StubStream.ResolveQueue(31195)] = 42;
			userDataInstance[StubStream.ResolveQueue(31198)] = 43;
			userDataInstance[StubStream.ResolveQueue(31201)] = 44;
			userDataInstance[StubStream.ResolveQueue(31204)] = 45;
			userDataInstance[StubStream.ResolveQueue(31207)] = 46;
			userDataInstance[StubStream.ResolveQueue(31210)] = 47;
			userDataInstance[StubStream.ResolveQueue(31213)] = 48;
			userDataInstance[StubStream.ResolveQueue(31216)] = 49;
			userDataInstance[StubStream.ResolveQueue(31219)] = 50;
			userDataInstance[StubStream.ResolveQueue(31222)] = 51;
			userDataInstance[StubStream.ResolveQueue(31225)] = 52;
			userDataInstance[StubStream.ResolveQueue(31228)] = 53;
			userDataInstance[StubStream.ResolveQueue(163)] = 54;
			userDataInstance[StubStream.ResolveQueue(31231)] = 55;
			userDataInstance[StubStream.ResolveQueue(30680)] = 56;
			userDataInstance[StubStream.ResolveQueue(31234)] = 57;
			userDataInstance[StubStream.ResolveQueue(31237)] = 58;
			userDataInstance[StubStream.ResolveQueue(31240)] = 59;
			userDataInstance[StubStream.ResolveQueue(31263)] = 60;
			userDataInstance[StubStream.ResolveQueue(31282)] = 61;
			userDataInstance[StubStream.ResolveQueue(31307)] = 62;
			userDataInstance[StubStream.ResolveQueue(31330)] = 63;
			userDataInstance[StubStream.ResolveQueue(32036)] = 64;
			userDataInstance[StubStream.ResolveQueue(31370)] = 65;
			userDataInstance[StubStream.ResolveQueue(31373)] = 66;
			userDataInstance[StubStream.ResolveQueue(30689)] = 67;
			userDataInstance[StubStream.ResolveQueue(31376)] = 68;
			userDataInstance[StubStream.ResolveQueue(31379)] = 69;
			userDataInstance[StubStream.ResolveQueue(31382)] = 70;
			userDataInstance[StubStream.ResolveQueue(31385)] = 71;
			userDataInstance[StubStream.ResolveQueue(30698)] = 72;
			userDataInstance[StubStream.ResolveQueue(31388)] = 73;
			userDataInstance[StubStream.ResolveQueue(31391)] = 74;
			userDataInstance[StubStream.ResolveQueue(31394)] = 75;
			userDataInstance[StubStream.ResolveQueue(30686)] = 76;
			userDataInstance[StubStream.ResolveQueue(30683)] = 77;
			userDataInstance[StubStream.ResolveQueue(31397)] = 78;
			userDataInstance[StubStream.ResolveQueue(31400)] = 79;
			userDataInstance[StubStream.ResolveQueue(31403)] = 80;
			userDataInstance[StubStream.ResolveQueue(31406)] = 81;
			userDataInstance[StubStream.ResolveQueue(31409)] = 82;
			userDataInstance[StubStream.ResolveQueue(31412)] = 83;
			userDataInstance[StubStream.ResolveQueue(31415)] = 84;
			userDataInstance[StubStream.ResolveQueue(31418)] = 85;
			userDataInstance[StubStream.ResolveQueue(30692)] = 86;
			userDataInstance[StubStream.ResolveQueue(31421)] = 87;
			userDataInstance[StubStream.ResolveQueue(31424)] = 88;
			userDataInstance[StubStream.ResolveQueue(30695)] = 89;
			userDataInstance[StubStream.ResolveQueue(31427)] = 90;
			userDataInstance[StubStream.ResolveQueue(31430)] = 91;
			userDataInstance[StubStream.ResolveQueue(31449)] = 92;
			userDataInstance[StubStream.ResolveQueue(31456)] = 93;
			userDataInstance[StubStream.ResolveQueue(31477)] = 94;
			// Argument 31848 appears here for value 95 and again for 97, 109, 111, 112, 117 and
			// 125. If ResolveQueue returns the same string for the same argument, each repeat
			// overwrites the one before. That string then ends at 125, and no lookup in this table
			// returns 95, 97, 109, 111, 112 or 117.
			userDataInstance[StubStream.ResolveQueue(31848)] = 95;
			userDataInstance[StubStream.ResolveQueue(37822)] = 96;
			userDataInstance[StubStream.ResolveQueue(31848)] = 97;
			userDataInstance[StubStream.ResolveQueue(31861)] = 98;
			userDataInstance[StubStream.ResolveQueue(31569)] = 99;
			userDataInstance[StubStream.ResolveQueue(31890)] = 100;
			userDataInstance[StubStream.ResolveQueue(31971)] = 101;
			userDataInstance[StubStream.ResolveQueue(31768)] = 102;
			userDataInstance[StubStream.ResolveQueue(31781)] = 103;
			userDataInstance[StubStream.ResolveQueue(32058)] = 104;
			userDataInstance[StubStream.ResolveQueue(31988)] = 105;
			userDataInstance[StubStream.ResolveQueue(33082)] = 106;
			userDataInstance[StubStream.ResolveQueue(31689)] = 107;
			userDataInstance[StubStream.ResolveQueue(32290)] = 108;
			userDataInstance[StubStream.ResolveQueue(31848)] = 109;
			userDataInstance[StubStream.ResolveQueue(33195)] = 110;
			userDataInstance[StubStream.ResolveQueue(31848)] = 111;
			userDataInstance[StubStream.ResolveQueue(31848)] = 112;
			userDataInstance[StubStream.ResolveQueue(31351)] = 113;
			userDataInstance[StubStream.ResolveQueue(30859)] = 114;
			userDataInstance[StubStream.ResolveQueue(31637)] = 115;
			userDataInstance[StubStream.ResolveQueue(31915)] = 116;
			userDataInstance[StubStream.ResolveQueue(31848)] = 117;
			userDataInstance[StubStream.ResolveQueue(31755)] = 118;
			userDataInstance[StubStream.ResolveQueue(32223)] = 119;
			userDataInstance[StubStream.ResolveQueue(32079)] = 120;
			userDataInstance[StubStream.ResolveQueue(32443)] = 121;
			userDataInstance[StubStream.ResolveQueue(33547)] = 122;
			userDataInstance[StubStream.ResolveQueue(31716)] = 123;
			userDataInstance[StubStream.ResolveQueue(32368)] = 124;
			// This is the last line that uses 31848, so, given deterministic resolution, it fixes
			// that key's final value at 125. Moving or deleting this line changes what every
			// lookup of that string returns, while deleting one of the earlier repeats changes
			// nothing.
			userDataInstance[StubStream.ResolveQueue(31848)] = 125;
			userDataInstance[StubStream.ResolveQueue(33660)] = 126;
			userDataInstance[StubStream.ResolveQueue(33176)] = 127;
			userDataInstance[StubStream.ResolveQueue(31498)] = 128;
			userDataInstance[StubStream.ResolveQueue(31519)] = 129;
			userDataInstance[StubStream.ResolveQueue(31528)] = 130;
			userDataInstance[StubStream.ResolveQueue(31597)] = 131;
			userDataInstance[StubStream.ResolveQueue(31562)] = 132;
			userDataInstance[StubStream.ResolveQueue(32548)] = 133;
			userDataInstance[StubStream.ResolveQueue(31582)] = 134;
			userDataInstance[StubStream.ResolveQueue(32133)] = 135;
			userDataInstance[StubStream.ResolveQueue(32724)] = 136;
			userDataInstance[StubStream.ResolveQueue(32241)] = 137;
			userDataInstance[StubStream.ResolveQueue(31662)] = 138;
			userDataInstance[StubStream.ResolveQueue(32417)] = 139;
			// In this table value 140 is stored under ResolveQueue(32662). QuoteQueue stores 140
			// under a different argument and never passes 32662. A string resolved from 32662 is
			// therefore found in userDataInstance but not in variableMap, unless some other
			// argument yields the same string.
			userDataInstance[StubStream.ResolveQueue(32662)] = 140;
			userDataInstance[StubStream.ResolveQueue(32641)] = 141;
			userDataInstance[StubStream.ResolveQueue(32090)] = 142;
			userDataInstance[StubStream.ResolveQueue(32567)] = 143;
			userDataInstance[StubStream.ResolveQueue(32484)] = 144;
			userDataInstance[StubStream.ResolveQueue(32618)] = 145;
			userDataInstance[StubStream.ResolveQueue(32697)] = 146;
			userDataInstance[StubStream.ResolveQueue(32047)] = 147;
			userDataInstance[StubStream.ResolveQueue(32438)] = 148;
			userDataInstance[StubStream.ResolveQueue(31829)] = 149;
			userDataInstance[StubStream.ResolveQueue(31800)] = 150;
			userDataInstance[StubStream.ResolveQueue(32159)] = 151;
			userDataInstance[StubStream.ResolveQueue(32394)] = 152;
			userDataInstance[StubStream.ResolveQueue(32295)] = 153;
			userDataInstance[StubStream.ResolveQueue(31942)] = 154;
			userDataInstance[StubStream.ResolveQueue(32514)] = 155;
			userDataInstance[StubStream.ResolveQueue(32469)] = 156;
			userDataInstance[StubStream.ResolveQueue(32591)] = 157;
			userDataInstance[StubStream.ResolveQueue(32011)] = 158;
			userDataInstance[StubStream.ResolveQueue(32798)] = 159;
			userDataInstance[StubStream.ResolveQueue(32743)] = 160;
			userDataInstance[StubStream.ResolveQueue(32756)] = 161;
			userDataInstance[StubStream.ResolveQueue(32822)] = 162;
			userDataInstance[StubStream.ResolveQueue(32779)] = 163;
			userDataInstance[StubStream.ResolveQueue(32811)] = 164;
			userDataInstance[StubStream.ResolveQueue(32236)] = 165;
			userDataInstance[StubStream.ResolveQueue(32835)] = 166;
			userDataInstance[StubStream.ResolveQueue(32907)] = 167;
			userDataInstance[StubStream.ResolveQueue(32852)] = 168;
			userDataInstance[StubStream.ResolveQueue(32865)] = 169;
			userDataInstance[StubStream.ResolveQueue(32888)] = 170;
			userDataInstance[StubStream.ResolveQueue(32975)] = 171;
			userDataInstance[StubStream.ResolveQueue(32920)] = 172;
			userDataInstance[StubStream.ResolveQueue(32933)] = 173;
			userDataInstance[StubStream.ResolveQueue(32956)] = 174;
			userDataInstance[StubStream.ResolveQueue(32462)] = 175;
			userDataInstance[StubStream.ResolveQueue(32988)] = 176;
			userDataInstance[StubStream.ResolveQueue(33056)] = 177;
			userDataInstance[StubStream.ResolveQueue(33001)] = 178;
			userDataInstance[StubStream.ResolveQueue(33014)] = 179;
			userDataInstance[StubStream.ResolveQueue(33069)] = 180;
			userDataInstance[StubStream.ResolveQueue(33037)] = 181;
			userDataInstance[StubStream.ResolveQueue(32680)] = 182;
			userDataInstance[StubStream.ResolveQueue(32277)] = 183;
			userDataInstance[StubStream.ResolveQueue(33150)] = 184;
			userDataInstance[StubStream.ResolveQueue(33095)] = 185;
			userDataInstance[StubStream.ResolveQueue(33108)] = 186;
			userDataInstance[StubStream.ResolveQueue(33131)] = 187;
			userDataInstance[StubStream.ResolveQueue(33163)] = 188;
			userDataInstance[StubStream.ResolveQueue(32503)] = 189;
			userDataInstance[StubStream.ResolveQueue(32373)] = 190;
			userDataInstance[StubStream.ResolveQueue(33263)] = 191;
			userDataInstance[StubStream.ResolveQueue(33208)] = 192;
			userDataInstance[StubStream.ResolveQueue(33221)] = 193;
			userDataInstance[StubStream.ResolveQueue(33287)] = 194;
			userDataInstance[StubStream.ResolveQueue(33244)] = 195;
			userDataInstance[StubStream.ResolveQueue(33276)] = 196;
			userDataInstance[StubStream.ResolveQueue(32320)] = 197;
			userDataInstance[StubStream.ResolveQueue(33300)] = 198;
			userDataInstance[StubStream.ResolveQueue(33372)] = 199;
			userDataInstance[StubStream.ResolveQueue(33317)] = 200;
			userDataInstance[StubStream.ResolveQueue(33330)] = 201;
			userDataInstance[StubStream.ResolveQueue(33353)] = 202;
			userDataInstance[StubStream.ResolveQueue(33440)] = 203;
			userDataInstance[StubStream.ResolveQueue(33385)] = 204;
			userDataInstance[StubStream.ResolveQueue(33398)] = 205;
			userDataInstance[StubStream.ResolveQueue(33421)] = 206;
			userDataInstance[StubStream.ResolveQueue(32673)] = 207;
			userDataInstance[StubStream.ResolveQueue(33453)] = 208;
			userDataInstance[StubStream.ResolveQueue(33521)] = 209;
			userDataInstance[StubStream.ResolveQueue(33466)] = 210;
			userDataInstance[StubStream.ResolveQueue(33479)] = 211;
			userDataInstance[StubStream.ResolveQueue(33534)] = 212;
			userDataInstance[StubStream.ResolveQueue(33502)] = 213;
			userDataInstance[StubStream.ResolveQueue(32535)] = 214;
			userDataInstance[StubStream.ResolveQueue(32355)] = 215;
			userDataInstance[StubStream.ResolveQueue(33615)] = 216;
			userDataInstance[StubStream.ResolveQueue(33560)] = 217;
			userDataInstance[StubStream.ResolveQueue(33573)] = 218;
			userDataInstance[StubStream.ResolveQueue(33596)] = 219;
			userDataInstance[StubStream.ResolveQueue(33628)] = 220;
			userDataInstance[StubStream.ResolveQueue(32580)] = 221;
			// Value 222 is the highest position. It stays the largest stored value however many
			// keys collapse through repeats, so the dictionary's Count is not an upper bound on
			// the values it returns.
			userDataInstance[StubStream.ResolveQueue(33641)] = 222;
		}

		/// <summary>
		/// Builds variableMap by the same steps ConnectToolbox uses for userDataInstance, but into
		/// a separate dictionary object, so changing one table never affects the other. A string
		/// maps to the same position in both tables only because the two argument lists stay
		/// aligned line by line. An edit to one list that is not copied to the other makes the
		/// tables disagree for that string.
		/// </summary>
		private static void QuoteQueue()
		{
			// Allocating before filling means a repeated call discards the previous variableMap
			// entirely. An exception from ResolveQueue part way through leaves the field with a
			// partial table. No capacity is passed, so the dictionary grows by internal resizing
			// as entries are added.
			variableMap = new Dictionary<string, int>();
			// Values rise by exactly one per line, starting at 0. Inserting a line in the middle
			// shifts the meaning of every later value unless each following literal is renumbered
			// by hand. The same renumbering is then needed in ConnectToolbox to keep the two
			// tables in step.
			variableMap[StubStream.ResolveQueue(30750)] = 0;
			variableMap[StubStream.ResolveQueue(30761)] = 1;
			variableMap[StubStream.ResolveQueue(30774)] = 2;
			variableMap[StubStream.ResolveQueue(30791)] = 3;
			variableMap[StubStream.ResolveQueue(30812)] = 4;
			variableMap[StubStream.ResolveQueue(30825)] = 5;
			variableMap[StubStream.ResolveQueue(30840)] = 6;
			variableMap[StubStream.ResolveQueue(31614)] = 7;
			variableMap[StubStream.ResolveQueue(30880)] = 8;
			variableMap[StubStream.ResolveQueue(30899)] = 9;
			variableMap[StubStream.ResolveQueue(30920)] = 10;
			variableMap[StubStream.ResolveQueue(30937)] = 11;
			variableMap[StubStream.ResolveQueue(30946)] = 12;
			variableMap[StubStream.ResolveQueue(30957)] = 13;
			variableMap[StubStream.ResolveQueue(30970)] = 14;
			variableMap[StubStream.ResolveQueue(30983)] = 15;
			variableMap[StubStream.ResolveQueue(30994)] = 16;
			variableMap[StubStream.ResolveQueue(31003)] = 17;
			variableMap[StubStream.ResolveQueue(31010)] = 18;
			variableMap[StubStream.ResolveQueue(31017)] = 19;
			variableMap[StubStream.ResolveQueue(31028)] = 20;
			variableMap[StubStream.ResolveQueue(31037)] = 21;
			variableMap[StubStream.ResolveQueue(31046)] = 22;
			variableMap[StubStream.ResolveQueue(31053)] = 23;
			variableMap[StubStream.ResolveQueue(31064)] = 24;
			variableMap[StubStream.ResolveQueue(31075)] = 25;
			variableMap[StubStream.ResolveQueue(31084)] = 26;
			variableMap[StubStream.ResolveQueue(31095)] = 27;
			variableMap[StubStream.ResolveQueue(31114)] = 28;
			variableMap[StubStream.ResolveQueue(31123)] = 29;
			variableMap[StubStream.ResolveQueue(31134)] = 30;
			variableMap[StubStream.ResolveQueue(31149)] = 31;
			variableMap[StubStream.ResolveQueue(31166)] = 32;
			variableMap[StubStream.ResolveQueue(31171)] = 33;
			variableMap[StubStream.ResolveQueue(31174)] = 34;
			variableMap[StubStream.ResolveQueue(31177)] = 35;
			variableMap[StubStream.ResolveQueue(31180)] = 36;
			variableMap[StubStream.ResolveQueue(31183)] = 37;
			variableMap[StubStream.ResolveQueue(31186)] = 38;
			variableMap[StubStream.ResolveQueue(31189)] = 39;
			variableMap[StubStream.ResolveQueue(166)] = 40;
			variableMap[StubStream.ResolveQueue(31192)] = 41;
			variableMap[StubStream.ResolveQueue(31195)] = 42;
			variableMap[StubStream.ResolveQueue(31198)] = 43;
			variableMap[StubStream.ResolveQueue(31201)] = 44;
			variableMap[StubStream.ResolveQueue(31204)] = 45;
			variableMap[StubStream.ResolveQueue(31207)] = 46;
			variableMap[StubStream.ResolveQueue(31210)] = 47;
			variableMap[StubStream.ResolveQueue(31213)] = 48;
			variableMap[StubStream.ResolveQueue(31216)] = 49;
			variableMap[StubStream.ResolveQueue(31219)] = 50;
			variableMap[StubStream.ResolveQueue(31222)] = 51;
			variableMap[StubStream.ResolveQueue(31225)] = 52;
			variableMap[StubStream.ResolveQueue(31228)] = 53;
			variableMap[StubStream.ResolveQueue(163)] = 54;
			variableMap[StubStream.ResolveQueue(31231)] = 55;
			variableMap[StubStream.ResolveQueue(30680)] = 56;
			variableMap[StubStream.ResolveQueue(31234)] = 57;
			variableMap[StubStream.ResolveQueue(31237)] = 58;
			variableMap[StubStream.ResolveQueue(31240)] = 59;
			variableMap[StubStream.ResolveQueue(31263)] = 60;
			variableMap[StubStream.ResolveQueue(31282)] = 61;
			variableMap[StubStream.ResolveQueue(31307)] = 62;
			variableMap[StubStream.ResolveQueue(31330)] = 63;
			variableMap[StubStream.ResolveQueue(32036)] = 64;
			variableMap[StubStream.ResolveQueue(31370)] = 65;
			variableMap[StubStream.ResolveQueue(31373)] = 66;
			variableMap[StubStream.ResolveQueue(30689)] = 67;
			variableMap[StubStream.ResolveQueue(31376)] = 68;
			variableMap[StubStream.ResolveQueue(31379)] = 69;
			variableMap[StubStream.ResolveQueue(31382)] = 70;
			variableMap[StubStream.ResolveQueue(31385)] = 71;
			variableMap[StubStream.ResolveQueue(30698)] = 72;
			variableMap[StubStream.ResolveQueue(31388)] = 73;
			variableMap[StubStream.ResolveQueue(31391)] = 74;
			variableMap[StubStream.ResolveQueue(31394)] = 75;
			variableMap[StubStream.ResolveQueue(30686)] = 76;
			variableMap[StubStream.ResolveQueue(30683)] = 77;
			variableMap[StubStream.ResolveQueue(31397)] = 78;
			variableMap[StubStream.ResolveQueue(31400)] = 79;
			variableMap[StubStream.ResolveQueue(31403)] = 80;
			variableMap[StubStream.ResolveQueue(31406)] = 81;
			variableMap[StubStream.ResolveQueue(31409)] = 82;
			variableMap[StubStream.ResolveQueue(31412)] = 83;
			variableMap[StubStream.ResolveQueue(31415)] = 84;
			variableMap[StubStream.ResolveQueue(31418)] = 85;
			variableMap[StubStream.ResolveQueue(30692)] = 86;
			variableMap[StubStream.ResolveQueue(31421)] = 87;
			variableMap[StubStream.ResolveQueue(31424)] = 88;
			variableMap[StubStream.ResolveQueue(30695)] = 89;
			variableMap[StubStream.ResolveQueue(31427)] = 90;
			variableMap[StubStream.ResolveQueue(31430)] = 91;
			variableMap[StubStream.ResolveQueue(31449)] = 92;
			variableMap[StubStream.ResolveQueue(31456)] = 93;
			variableMap[StubStream.ResolveQueue(31477)] = 94;
			// As in the other table, argument 31848 is registered here for 95 and again for 97,
			// 109, 111, 112, 117 and 125. Given deterministic resolution, the line for 125 is the
			// one whose value survives.
			variableMap[StubStream.ResolveQueue(31848)] = 95;
			variableMap[StubStream.ResolveQueue(37822)] = 96;
			variableMap[StubStream.ResolveQueue(31848)] = 97;
			variableMap[StubStream.ResolveQueue(31861)] = 98;
			variableMap[StubStream.ResolveQueue(31569)] = 99;
			variableMap[StubStream.ResolveQueue(31890)] = 100;
			variableMap[StubStream.ResolveQueue(31971)] = 101;
			variableMap[StubStream.ResolveQueue(31768)] = 102;
			variableMap[StubStream.ResolveQueue(31781)] = 103;
			variableMap[StubStream.ResolveQueue(32058)] = 104;
			variableMap[StubStream.ResolveQueue(31988)] = 105;
			variableMap[StubStream.ResolveQueue(33082)] = 106;
			variableMap[StubStream.ResolveQueue(31689)] = 107;
			variableMap[StubStream.ResolveQueue(32290)] = 108;
			variableMap[StubStream.ResolveQueue(31848)] = 109;
			variableMap[StubStream.ResolveQueue(33195)] = 110;
			variableMap[StubStream.ResolveQueue(31848)] = 111;
			variableMap[StubStream.ResolveQueue(31848)] = 112;
			variableMap[StubStream.ResolveQueue(31351)] = 113;
			variableMap[StubStream.ResolveQueue(30859)] = 114;
			variableMap[StubStream.ResolveQueue(31637)] = 115;
			variableMap[StubStream.ResolveQueue(31915)] = 116;
			variableMap[StubStream.ResolveQueue(31848)] = 117;
			variableMap[StubStream.ResolveQueue(31755)] = 118;
			variableMap[StubStream.ResolveQueue(32223)] = 119;
			variableMap[StubStream.ResolveQueue(32079)] = 120;
			variableMap[StubStream.ResolveQueue(32443)] = 121;
			variableMap[StubStream.ResolveQueue(33547)] = 122;
			variableMap[StubStream.ResolveQueue(31716)] = 123;
			variableMap[StubStream.ResolveQueue(32368)] = 124;
			variableMap[StubStream.ResolveQueue(31848)] = 125;
			variableMap[StubStream.ResolveQueue(33660)] = 126;
			variableMap[StubStream.ResolveQueue(33176)] = 127;
			variableMap[StubStream.ResolveQueue(31498)] = 128;
			variableMap[StubStream.ResolveQueue(31519)] = 129;
			variableMap[StubStream.ResolveQueue(31528)] = 130;
			variableMap[StubStream.ResolveQueue(31597)] = 131;
			variableMap[StubStream.ResolveQueue(31562)] = 132;
			variableMap[StubStream.ResolveQueue(32548)] = 133;
			variableMap[StubStream.ResolveQueue(31582)] = 134;
			variableMap[StubStream.ResolveQueue(32133)] = 135;
			variableMap[StubStream.ResolveQueue(32724)] = 136;
			variableMap[StubStream.ResolveQueue(32241)] = 137;
			variableMap[StubStream.ResolveQueue(31662)] = 138;
			variableMap[StubStream.ResolveQueue(32417)] = 139;
			// This line reuses argument 30957, which was already stored for value 13. With
			// deterministic resolution the string is reassigned here, so variableMap returns 140
			// for it while userDataInstance returns 13. No string in variableMap then maps to 13.
			variableMap[StubStream.ResolveQueue(30957)] = 140;
			variableMap[StubStream.ResolveQueue(32641)] = 141;
			variableMap[StubStream.ResolveQueue(32090)] = 142;
			variableMap[StubStream.ResolveQueue(32567)] = 143;
			variableMap[StubStream.ResolveQueue(32484)] = 144;
			variableMap[StubStream.ResolveQueue(32618)] = 145;
			variableMap[StubStream.ResolveQueue(32697)] = 146;
			variableMap[StubStream.ResolveQueue(32047)] = 147;
			variableMap[StubStream.ResolveQueue(32438)] = 148;
			variableMap[StubStream.ResolveQueue(31829)] = 149;
			variableMap[StubStream.ResolveQueue(31800)] = 150;
			variableMap[StubStream.ResolveQueue(32159)] = 151;
			variableMap[StubStream.ResolveQueue(32394)] = 152;
			variableMap[StubStream.ResolveQueue(32295)] = 153;
			variableMap[StubStream.ResolveQueue(31942)] = 154;
			variableMap[StubStream.ResolveQueue(32514)] = 155;
			variableMap[StubStream.ResolveQueue(32469)] = 156;
			variableMap[StubStream.ResolveQueue(32591)] = 157;
			variableMap[StubStream.ResolveQueue(32011)] = 158;
			variableMap[StubStream.ResolveQueue(32798)] = 159;
			variableMap[StubStream.ResolveQueue(32743)] = 160;
			variableMap[StubStream.ResolveQueue(32756)] = 161;
			variableMap[StubStream.ResolveQueue(32822)] = 162;
			variableMap[StubStream.ResolveQueue(32779)] = 163;
			variableMap[StubStream.ResolveQueue(32811)] = 164;
			variableMap[StubStream.ResolveQueue(32236)] = 165;
			variableMap[StubStream.ResolveQueue(32835)] = 166;
			variableMap[StubStream.ResolveQueue(32907)] = 167;
			variableMap[StubStream.ResolveQueue(32852)] = 168;
			variableMap[StubStream.ResolveQueue(32865)] = 169;
			variableMap[StubStream.ResolveQueue(32888)] = 170;
			variableMap[StubStream.ResolveQueue(32975)] = 171;
			variableMap[StubStream.ResolveQueue(32920)] = 172;
			variableMap[StubStream.ResolveQueue(32933)] = 173;
			variableMap[StubStream.ResolveQueue(32956)] = 174;
			variableMap[StubStream.ResolveQueue(32462)] = 175;
			variableMap[StubStream.ResolveQueue(32988)] = 176;
			variableMap[StubStream.ResolveQueue(33056)] = 177;
			variableMap[StubStream.ResolveQueue(33001)] = 178;
			variableMap[StubStream.ResolveQueue(33014)] = 179;
			variableMap[StubStream.ResolveQueue(33069)] = 180;
			variableMap[StubStream.ResolveQueue(33037)] = 181;
			variableMap[StubStream.ResolveQueue(32680)] = 182;
			variableMap[StubStream.ResolveQueue(32277)] = 183;
			variableMap[StubStream.ResolveQueue(33150)] = 184;
			variableMap[StubStream.ResolveQueue(33095)] = 185;
			variableMap[StubStream.ResolveQueue(33108)] = 186;
			variableMap[StubStream.ResolveQueue(33131)] = 187;
			variableMap[StubStream.ResolveQueue(33163)] = 188;
			variableMap[StubStream.ResolveQueue(32503)] = 189;
			variableMap[StubStream.ResolveQueue(32373)] = 190;
			variableMap[StubStream.ResolveQueue(33263)] = 191;
			variableMap[StubStream.ResolveQueue(33208)] = 192;
			variableMap[StubStream.ResolveQueue(33221)] = 193;
			variableMap[StubStream.ResolveQueue(33287)] = 194;
			variableMap[StubStream.ResolveQueue(33244)] = 195;
			variableMap[StubStream.ResolveQueue(33276)] = 196;
			variableMap[StubStream.ResolveQueue(32320)] = 197;
			variableMap[StubStream.ResolveQueue(33300)] = 198;
			variableMap[StubStream.ResolveQueue(33372)] = 199;
			variableMap[StubStream.ResolveQueue(33317)] = 200;
			variableMap[StubStream.ResolveQueue(33330)] = 201;
			variableMap[StubStream.ResolveQueue(33353)] = 202;
			variableMap[StubStream.ResolveQueue(33440)] = 203;
			variableMap[StubStream.ResolveQueue(33385)] = 204;
			variableMap[StubStream.ResolveQueue(33398)] = 205;
			variableMap[StubStream.ResolveQueue(33421)] = 206;
			variableMap[StubStream.ResolveQueue(32673)] = 207;
			variableMap[StubStream.ResolveQueue(33453)] = 208;
			variableMap[StubStream.ResolveQueue(33521)] = 209;
			variableMap[StubStream.ResolveQueue(33466)] = 210;
			variableMap[StubStream.ResolveQueue(33479)] = 211;
			variableMap[StubStream.ResolveQueue(33534)] = 212;
			variableMap[StubStream.ResolveQueue(33502)] = 213;
			variableMap[StubStream.ResolveQueue(32535)] = 214;
			variableMap[StubStream.ResolveQueue(32355)] = 215;
			variableMap[StubStream.ResolveQueue(33615)] = 216;
			variableMap[StubStream.ResolveQueue(33560)] = 217;
			variableMap[StubStream.ResolveQueue(33573)] = 218;
			variableMap[StubStream.ResolveQueue(33596)] = 219;
			variableMap[StubStream.ResolveQueue(33628)] = 220;
			variableMap[StubStream.ResolveQueue(32580)] = 221;
			// Last entry, value 222. Suppose each distinct argument yields a distinct string and
			// equal arguments yield equal strings. Then userDataInstance ends with 217 entries
			// (223 lines minus six repeats of 31848). variableMap ends with 216, since the reuse
			// of 30957 removes one more entry. Both tables still top out at 222.
			variableMap[StubStream.ResolveQueue(33641)] = 222;
		}
	}
}
