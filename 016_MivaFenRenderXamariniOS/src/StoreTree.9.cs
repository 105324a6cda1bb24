/*
 * Builds two static lookup tables that map strings to small integer indices. Rebuild and
 * ProcessNetwork each create a new Dictionary<string, int> and store it in their own static field,
 * sessionInstance or uriLength. They then fill it with 223 assignments, taking each key from
 * StubStream.ResolveQueue and numbering the values 0 to 222 in line order. Both methods pass the
 * same arguments in the same order with the same numbers, so they fill their tables from the same
 * sequence of pairs. Neither method reads the other's table or looks at what its own field held
 * before; each call simply discards the old table.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.iOS
{
	internal partial class StoreTree : EditorHelper
	{
		/// <summary>
		/// Replaces sessionInstance with a newly filled string-to-index table. It takes no input
		/// and returns nothing. Each line turns one integer argument into a key with
		/// StubStream.ResolveQueue and stores a literal number against it, so the field assignment
		/// and the entries are the method's only effects. Calling it again builds another
		/// dictionary the same way. Anything still holding a reference to the previous dictionary
		/// keeps the previous entries.
		/// </summary>
		static void Rebuild()
		{
			// The field points at the new, empty dictionary before the first entry goes in, so the
			// table can be reached in partly filled form until the last line has run. The
			// parameterless constructor uses the default string comparer, which is ordinal and
			// case-sensitive. A lookup therefore finds an entry only when its string matches a
			// resolved key character for character.
			sessionInstance = new Dictionary<string, int>();

			// Entries go through the indexer rather than Add. The indexer inserts a missing key
			// and silently overwrites an existing one instead of throwing on a duplicate. A null
			// key from ResolveQueue would make the indexer throw ArgumentNullException, leaving
			// the entries before it in place and the rest absent.
			sessionInstance[StubStream.ResolveQueue(30750)] = 0;
			sessionInstance[StubStream.ResolveQueue(30761)] = 1;
			sessionInstance[StubStream.ResolveQueue(30774)] = 2;
			sessionInstance[StubStream.ResolveQueue(30791)] = 3;
			sessionInstance[StubStream.ResolveQueue(30812)] = 4;
			sessionInstance[StubStream.ResolveQueue(30825)] = 5;
			sessionInstance[StubStream.ResolveQueue(30840)] = 6;
			sessionInstance[StubStream.ResolveQueue(31614)] = 7;
			sessionInstance[StubStream.ResolveQueue(30880)] = 8;
			sessionInstance[StubStream.ResolveQueue(30899)] = 9;
			sessionInstance[StubStream.ResolveQueue(30920)] = 10;
			sessionInstance[StubStream.ResolveQueue(30937)] = 11;
			sessionInstance[StubStream.ResolveQueue(30946)] = 12;
			// Argument 30957 is passed again further down with 140. If both calls give the same
			// string, the later assignment overwrites this one, so that key ends the method mapped
			// to 140 and no key is left holding 13.
			sessionInstance[StubStream.ResolveQueue(30957)] = 13;
			sessionInstance[StubStream.ResolveQueue(30970)] = 14;
			sessionInstance[StubStream.ResolveQueue(30983)] = 15;
			sessionInstance[StubStream.ResolveQueue(30994)] = 16;
			sessionInstance[StubStream.ResolveQueue(31003)] = 17;
			sessionInstance[StubStream.ResolveQueue(31010)] = 18;
			sessionInstance[StubStream.ResolveQueue(31017)] = 19;
			sessionInstance[StubStream.ResolveQueue(31028)] = 20;
			sessionInstance[StubStream.ResolveQueue(31037)] = 21;
			sessionInstance[StubStream.ResolveQueue(31046)] = 22;
			sessionInstance[StubStream.ResolveQueue(31053)] = 23;
			sessionInstance[StubStream.ResolveQueue(31064)] = 24;
			sessionInstance[StubStream.ResolveQueue(31075)] = 25;
			sessionInstance[StubStream.ResolveQueue(31084)] = 26;
			sessionInstance[StubStream.ResolveQueue(31095)] = 27;
			sessionInstance[StubStream.ResolveQueue(31114)] = 28;
			sessionInstance[StubStream.ResolveQueue(31123)] = 29;
			sessionInstance[StubStream.ResolveQueue(31134)] = 30;
			sessionInstance[StubStream.ResolveQueue(31149)] = 31;
			sessionInstance[StubStream.ResolveQueue(31166)] = 32;
			sessionInstance[StubStream.ResolveQueue(31171)] = 33;
			sessionInstance[StubStream.ResolveQueue(31174)] = 34;
			sessionInstance[StubStream.ResolveQueue(31177)] = 35;
			sessionInstance[StubStream.ResolveQueue(31180)] = 36;
			sessionInstance[StubStream.ResolveQueue(31183)] = 37;
			sessionInstance[StubStream.ResolveQueue(31186)] = 38;
			sessionInstance[StubStream.ResolveQueue(31189)] = 39;
			// The value comes from the line's place in the list, not from the size of the
			// argument. The small argument 166 here still takes 40, and 163 below still takes 54,
			// even though their neighbours have much larger arguments.
			sessionInstance[StubStream.ResolveQueue(166)] = 40;
			sessionInstance[StubStream.ResolveQueue(31192)] = 41;
			sessionInstance[StubStream.ResolveQueue(31195)] = 42;
			sessionInstance[StubStream.ResolveQueue(31198)] = 43;
			sessionInstance[StubStream.ResolveQueue(31201)] = 44;
			sessionInstance[StubStream.ResolveQueue(31204)] = 45;
			sessionInstance[StubStream.ResolveQueue(31207)] = 46;
			sessionInstance[StubStream.ResolveQueue(31210)] = 47;
			sessionInstance[StubStream.ResolveQueue(31213)] = 48;
			sessionInstance[StubStream.ResolveQueue(31216)] = 49;
			sessionInstance[StubStream.ResolveQueue(31219)] = 50;
			sessionInstance[StubStream.ResolveQueue(31222)] = 51;
			sessionInstance[StubStream.ResolveQueue(31225)] = 52;
			sessionInstance[StubStream.ResolveQueue(31228)] = 53;
			sessionInstance[StubStream.ResolveQueue(163)] = 54;
			sessionInstance[StubStream.ResolveQueue(31231)] = 55;
			// Arguments under 30750, namely 30680, 30683, 30686, 30689, 30692, 30695 and 30698,
			// are scattered across values 56 to 89 out of numeric order. Each gets whatever
			// literal its line carries, so reordering arguments would change which string gets
			// which number.
			sessionInstance[StubStream.ResolveQueue(30680)] = 56;
			sessionInstance[StubStream.ResolveQueue(31234)] = 57;
			sessionInstance[StubStream.ResolveQueue(31237)] = 58;
			sessionInstance[StubStream.ResolveQueue(31240)] = 59;
			sessionInstance[StubStream.ResolveQueue(31263)] = 60;
			sessionInstance[StubStream.ResolveQueue(31282)] = 61;
			sessionInstance[StubStream.ResolveQueue(31307)] = 62;
			sessionInstance[StubStream.ResolveQueue(31330)] = 63;
			sessionInstance[StubStream.ResolveQueue(32036)] = 64;
			sessionInstance[StubStream.ResolveQueue(31370)] = 65;
			sessionInstance[StubStream.ResolveQueue(31373)] = 66;
			sessionInstance[StubStream.ResolveQueue(30689)] = 67;
			sessionInstance[StubStream.ResolveQueue(31376)] = 68;
			sessionInstance[StubStream.ResolveQueue(31379)] = 69;
			sessionInstance[StubStream.ResolveQueue(31382)] = 70;
			sessionInstance[StubStream.ResolveQueue(31385)] = 71;
			sessionInstance[StubStream.ResolveQueue(30698)] = 72;
			sessionInstance[StubStream.ResolveQueue(31388)] = 73;
			sessionInstance[StubStream.ResolveQueue(31391)] = 74;
			sessionInstance[StubStream.ResolveQueue(31394)] = 75;
			sessionInstance[StubStream.ResolveQueue(30686)] = 76;
			sessionInstance[StubStream.ResolveQueue(30683)] = 77;
			sessionInstance[StubStream.ResolveQueue(31397)] = 78;
			sessionInstance[StubStream.ResolveQueue(31400)] = 79;
			sessionInstance[StubStream.ResolveQueue(31403)] = 80;
			sessionInstance[StubStream.ResolveQueue(31406)] = 81;
			sessionInstance[StubStream.ResolveQueue(31409)] = 82;
			sessionInstance[StubStream.ResolveQueue(31412)] = 83;
			sessionInstance[StubStream.ResolveQueue(31415)] = 84;
			sessionInstance[StubStream.ResolveQueue(31418)] = 85;
			sessionInstance[StubStream.ResolveQueue(30692)] = 86;
			sessionInstance[StubStream.ResolveQueue(31421)] = 87;
			sessionInstance[StubStream.ResolveQueue(31424)] = 88;
			sessionInstance[StubStream.ResolveQueue(30695)] = 89;
			sessionInstance[StubStream.ResolveQueue(31427)] = 90;
			sessionInstance[StubStream.ResolveQueue(31430)] = 91;
			sessionInstance[StubStream.ResolveQueue(31449)] = 92;
			sessionInstance[StubStream.ResolveQueue(31456)] = 93;
			sessionInstance[StubStream.ResolveQueue(31477)] = 94;
			// Argument 31848 appears seven times in this table, with 95, 97, 109, 111, 112, 117
			// and 125. If the calls yield one string, each assignment replaces the one before. The
			// key then finishes at 125, and the other six numbers end up attached to no key at
			// all.
			sessionInstance[StubStream.ResolveQueue(31848)] = 95;
			sessionInstance[StubStream.ResolveQueue(37822)] = 96;
			sessionInstance[StubStream.ResolveQueue(31848)] = 97;
			sessionInstance[StubStream.ResolveQueue(31861)] = 98;
			sessionInstance[StubStream.ResolveQueue(31569)] = 99;
			sessionInstance[StubStream.ResolveQueue(31890)] = 100;
			sessionInstance[StubStream.ResolveQueue(31971)] = 101;
			sessionInstance[StubStream.ResolveQueue(31768)] = 102;
			sessionInstance[StubStream.ResolveQueue(31781)] = 103;
			sessionInstance[StubStream.ResolveQueue(32058)] = 104;
			sessionInstance[StubStream.ResolveQueue(31988)] = 105;
			sessionInstance[StubStream.ResolveQueue(33082)] = 106;
			sessionInstance[StubStream.ResolveQueue(31689)] = 107;
			sessionInstance[StubStream.ResolveQueue(32290)] = 108;
			sessionInstance[StubStream.ResolveQueue(31848)] = 109;
			sessionInstance[StubStream.ResolveQueue(33195)] = 110;
			sessionInstance[StubStream.ResolveQueue(31848)] = 111;
			sessionInstance[StubStream.ResolveQueue(31848)] = 112;
			sessionInstance[StubStream.ResolveQueue(31351)] = 113;
			sessionInstance[StubStream.ResolveQueue(30859)] = 114;
			sessionInstance[StubStream.ResolveQueue(31637)] = 115;
			sessionInstance[StubStream.ResolveQueue(31915)] = 116;
			sessionInstance[StubStream.ResolveQueue(31848)] = 117;
			sessionInstance[StubStream.ResolveQueue(31755)] = 118;
			sessionInstance[StubStream.ResolveQueue(32223)] = 119;
			sessionInstance[StubStream.ResolveQueue(32079)] = 120;
			sessionInstance[StubStream.ResolveQueue(32443)] = 121;
			sessionInstance[StubStream.ResolveQueue(33547)] = 122;
			sessionInstance[StubStream.ResolveQueue(31716)] = 123;
			sessionInstance[StubStream.ResolveQueue(32368)] = 124;
			// This is the last assignment for argument 31848, so it sets the value that key keeps
			// after the method returns. Moving or deleting this line would leave that key at 117,
			// the previous write.
			sessionInstance[StubStream.ResolveQueue(31848)] = 125;
			sessionInstance[StubStream.ResolveQueue(33660)] = 126;
			sessionInstance[StubStream.ResolveQueue(33176)] = 127;
			sessionInstance[StubStream.ResolveQueue(31498)] = 128;
			sessionInstance[StubStream.ResolveQueue(31519)] = 129;
			sessionInstance[StubStream.ResolveQueue(31528)] = 130;
			sessionInstance[StubStream.ResolveQueue(31597)] = 131;
			sessionInstance[StubStream.ResolveQueue(31562)] = 132;
			sessionInstance[StubStream.ResolveQueue(32548)] = 133;
			sessionInstance[StubStream.ResolveQueue(31582)] = 134;
			sessionInstance[StubStream.ResolveQueue(32133)] = 135;
			sessionInstance[StubStream.ResolveQueue(32724)] = 136;
			sessionInstance[StubStream.ResolveQueue(32241)] = 137;
			sessionInstance[StubStream.ResolveQueue(31662)] = 138;
			sessionInstance[StubStream.ResolveQueue(32417)] = 139;
			// This is the second use of argument 30957. Because it runs after the assignment of
			// 13, this line sets that key's final value, 140.
			sessionInstance[StubStream.ResolveQueue(30957)] = 140;
			sessionInstance[StubStream.ResolveQueue(32641)] = 141;
			sessionInstance[StubStream.ResolveQueue(32090)] = 142;
			sessionInstance[StubStream.ResolveQueue(32567)] = 143;
			sessionInstance[StubStream.ResolveQueue(32484)] = 144;
			sessionInstance[StubStream.ResolveQueue(32618)] = 145;
			sessionInstance[StubStream.ResolveQueue(32697)] = 146;
			sessionInstance[StubStream.ResolveQueue(32047)] = 147;
			sessionInstance[StubStream.ResolveQueue(32438)] = 148;
			sessionInstance[StubStream.ResolveQueue(31829)] = 149;
			sessionInstance[StubStream.ResolveQueue(31800)] = 150;
			sessionInstance[StubStream.ResolveQueue(32159)] = 151;
			sessionInstance[StubStream.ResolveQueue(32394)] = 152;
			sessionInstance[StubStream.ResolveQueue(32295)] = 153;
			sessionInstance[StubStream.ResolveQueue(31942)] = 154;
			sessionInstance[StubStream.ResolveQueue(32514)] = 155;
			sessionInstance[StubStream.ResolveQueue(32469)] = 156;
			sessionInstance[StubStream.ResolveQueue(32591)] = 157;
			sessionInstance[StubStream.ResolveQueue(32011)] = 158;
			sessionInstance[StubStream.ResolveQueue(32798)] = 159;
			sessionInstance[StubStream.ResolveQueue(32743)] = 160;
			sessionInstance[StubStream.ResolveQueue(32756)] = 161;
			sessionInstance[StubStream.ResolveQueue(32822)] = 162;
			sessionInstance[StubStream.ResolveQueue(32779)] = 163;
			sessionInstance[StubStream.ResolveQueue(32811)] = 164;
			sessionInstance[StubStream.ResolveQueue(32236)] = 165;
			sessionInstance[StubStream.ResolveQueue(32835)] = 166;
			sessionInstance[StubStream.ResolveQueue(32907)] = 167;
			sessionInstance[StubStream.ResolveQueue(32852)] = 168;
			sessionInstance[StubStream.ResolveQueue(32865)] = 169;
			sessionInstance[StubStream.ResolveQueue(32888)] = 170;
			sessionInstance[StubStream.ResolveQueue(32975)] = 171;
			sessionInstance[StubStream.ResolveQueue(32920)] = 172;
			sessionInstance[StubStream.ResolveQueue(32933)] = 173;
			sessionInstance[StubStream.ResolveQueue(32956)] = 174;
			sessionInstance[StubStream.ResolveQueue(32462)] = 175;
			sessionInstance[StubStream.ResolveQueue(32988)] = 176;
			sessionInstance[StubStream.ResolveQueue(33056)] = 177;
			sessionInstance[StubStream.ResolveQueue(33001)] = 178;
			sessionInstance[StubStream.ResolveQueue(33014)] = 179;
			sessionInstance[StubStream.ResolveQueue(33069)] = 180;
			sessionInstance[StubStream.ResolveQueue(33037)] = 181;
			sessionInstance[StubStream.ResolveQueue(32680)] = 182;
			sessionInstance[StubStream.ResolveQueue(32277)] = 183;
			sessionInstance[StubStream.ResolveQueue(33150)] = 184;
			sessionInstance[StubStream.ResolveQueue(33095)] = 185;
			sessionInstance[StubStream.ResolveQueue(33108)] = 186;
			sessionInstance[StubStream.ResolveQueue(33131)] = 187;
			sessionInstance[StubStream.ResolveQueue(33163)] = 188;
			sessionInstance[StubStream.ResolveQueue(32503)] = 189;
			sessionInstance[StubStream.ResolveQueue(32373)] = 190;
			sessionInstance[StubStream.ResolveQueue(33263)] = 191;
			sessionInstance[StubStream.ResolveQueue(33208)] = 192;
			sessionInstance[StubStream.ResolveQueue(33221)] = 193;
			sessionInstance[StubStream.ResolveQueue(33287)] = 194;
			sessionInstance[StubStream.ResolveQueue(33244)] = 195;
			sessionInstance[StubStream.ResolveQueue(33276)] = 196;
			sessionInstance[StubStream.ResolveQueue(32320)] = 197;
			sessionInstance[StubStream.ResolveQueue(33300)] = 198;
			sessionInstance[StubStream.ResolveQueue(33372)] = 199;
			sessionInstance[StubStream.ResolveQueue(33317)] = 200;
			sessionInstance[StubStream.ResolveQueue(33330)] = 201;
			sessionInstance[StubStream.ResolveQueue(33353)] = 202;
			sessionInstance[StubStream.ResolveQueue(33440)] = 203;
			sessionInstance[StubStream.ResolveQueue(33385)] = 204;
			sessionInstance[StubStream.ResolveQueue(33398)] = 205;
			sessionInstance[StubStream.ResolveQueue(33421)] = 206;
			sessionInstance[StubStream.ResolveQueue(32673)] = 207;
			sessionInstance[StubStream.ResolveQueue(33453)] = 208;
			sessionInstance[StubStream.ResolveQueue(33521)] = 209;
			sessionInstance[StubStream.ResolveQueue(33466)] = 210;
			sessionInstance[StubStream.ResolveQueue(33479)] = 211;
			sessionInstance[StubStream.ResolveQueue(33534)] = 212;
			sessionInstance[StubStream.ResolveQueue(33502)] = 213;
			sessionInstance[StubStream.ResolveQueue(32535)] = 214;
			sessionInstance[StubStream.ResolveQueue(32355)] = 215;
			sessionInstance[StubStream.ResolveQueue(33615)] = 216;
			sessionInstance[StubStream.ResolveQueue(33560)] = 217;
			sessionInstance[StubStream.ResolveQueue(33573)] = 218;
			sessionInstance[StubStream.ResolveQueue(33596)] = 219;
			sessionInstance[StubStream.ResolveQueue(33628)] = 220;
			sessionInstance[StubStream.ResolveQueue(32580)] = 221;
			// This is the last entry; the numbers written run 0 through 222 with none skipped, 223
			// assignments in all. The finished dictionary holds fewer than 223 keys whenever two
			// calls return equal strings, as the repeated arguments do if ResolveQueue answers the
			// same argument the same way. Count is then smaller than the highest value plus one.
			sessionInstance[StubStream.ResolveQueue(33641)] = 222;
		}

		/// <summary>
		/// Replaces uriLength with a table built exactly like Rebuild's: the same ResolveQueue
		/// arguments, in the same order, mapped to the same numbers 0 to 222. The two fields get
		/// separate dictionary objects. Changing or replacing one leaves the other untouched, and
		/// running one method does not refresh the other's table.
		/// </summary>
		static void ProcessNetwork()
		{
			// As in Rebuild, the field is assigned before any entry is added. The default ordinal,
			// case-sensitive comparer decides which strings count as the same key.
			uriLength = new Dictionary<string, int>();

			// The numbers are literals, not computed from position. Inserting or deleting a line
			// therefore does not renumber the lines after it, and any such change has to be made
			// by hand in both methods to keep the two tables alike. Duplicate keys here overwrite
			// just as they do in Rebuild.
			uriLength[StubStream.ResolveQueue(30750)] = 0;
			uriLength[StubStream.ResolveQueue(30761)] = 1;
			uriLength[StubStream.ResolveQueue(30774)] = 2;
			uriLength[StubStream.ResolveQueue(30791)] = 3;
			uriLength[StubStream.ResolveQueue(30812)] = 4;
			uriLength[StubStream.ResolveQueue(30825)] = 5;
			uriLength[StubStream.ResolveQueue(30840)] = 6;
			uriLength[StubStream.ResolveQueue(31614)] = 7;
			uriLength[StubStream.ResolveQueue(30880)] = 8;
			uriLength[StubStream.ResolveQueue(30899)] = 9;
			uriLength[StubStream.ResolveQueue(30920)] = 10;
			uriLength[StubStream.ResolveQueue(30937)] = 11;
			uriLength[StubStream.ResolveQueue(30946)] = 12;
			uriLength[StubStream.ResolveQueue(30957)] = 13;
			uriLength[StubStream.ResolveQueue(30970)] = 14;
			uriLength[StubStream.ResolveQueue(30983)] = 15;
			uriLength[StubStream.ResolveQueue(30994)] = 16;
			uriLength[StubStream.ResolveQueue(31003)] = 17;
			uriLength[StubStream.ResolveQueue(31010)] = 18;
			uriLength[StubStream.ResolveQueue(31017)] = 19;
			uriLength[StubStream.ResolveQueue(31028)] = 20;
			uriLength[StubStream.ResolveQueue(31037)] = 21;
			uriLength[StubStream.ResolveQueue(31046)] = 22;
			uriLength[StubStream.ResolveQueue(31053)] = 23;
			uriLength[StubStream.ResolveQueue(31064)] = 24;
			uriLength[StubStream.ResolveQueue(31075)] = 25;
			uriLength[StubStream.ResolveQueue(31084)] = 26;
			uriLength[StubStream.ResolveQueue(31095)] = 27;
			uriLength[StubStream.ResolveQueue(31114)] = 28;
			uriLength[StubStream.ResolveQueue(31123)] = 29;
			uriLength[StubStream.ResolveQueue(31134)] = 30;
			uriLength[StubStream.ResolveQueue(31149)] = 31;
			uriLength[StubStream.ResolveQueue(31166)] = 32;
			uriLength[StubStream.ResolveQueue(31171)] = 33;
			uriLength[StubStream.ResolveQueue(31174)] = 34;
			uriLength[StubStream.ResolveQueue(31177)] = 35;
			uriLength[StubStream.ResolveQueue(31180)] = 36;
			uriLength[StubStream.ResolveQueue(31183)] = 37;
			uriLength[StubStream.ResolveQueue(31186)] = 38;
			uriLength[StubStream.ResolveQueue(31189)] = 39;
			// The small arguments 166 here and 163 further down again take 40 and 54 purely by
			// their lines' literals, matching the numbers they get in sessionInstance.
			uriLength[StubStream.ResolveQueue(166)] = 40;
			uriLength[StubStream.ResolveQueue(31192)] = 41;
			uriLength[StubStream.ResolveQueue(31195)] = 42;
			uriLength[StubStream.ResolveQueue(31198)] = 43;
			uriLength[StubStream.ResolveQueue(31201)] = 44;
			uriLength[StubStream.ResolveQueue(31204)] = 45;
			uriLength[StubStream.ResolveQueue(31207)] = 46;
			uriLength[StubStream.ResolveQueue(31210)] = 47;
			uriLength[StubStream.ResolveQueue(31213)] = 48;
			uriLength[StubStream.ResolveQueue(31216)] = 49;
			uriLength[StubStream.ResolveQueue(31219)] = 50;
			uriLength[StubStream.ResolveQueue(31222)] = 51;
			uriLength[StubStream.ResolveQueue(31225)] = 52;
			uriLength[StubStream.ResolveQueue(31228)] = 53;
			uriLength[StubStream.ResolveQueue(163)] = 54;
			uriLength[StubStream.ResolveQueue(31231)] = 55;
			uriLength[StubStream.ResolveQueue(30680)] = 56;
			uriLength[StubStream.ResolveQueue(31234)] = 57;
			uriLength[StubStream.ResolveQueue(31237)] = 58;
			uriLength[StubStream.ResolveQueue(31240)] = 59;
			uriLength[StubStream.ResolveQueue(31263)] = 60;
			uriLength[StubStream.ResolveQueue(31282)] = 61;
			uriLength[StubStream.ResolveQueue(31307)] = 62;
			uriLength[StubStream.ResolveQueue(31330)] = 63;
			uriLength[StubStream.ResolveQueue(32036)] = 64;
			uriLength[StubStream.ResolveQueue(31370)] = 65;
			uriLength[StubStream.ResolveQueue(31373)] = 66;
			uriLength[StubStream.ResolveQueue(30689)] = 67;
			uriLength[StubStream.ResolveQueue(31376)] = 68;
			uriLength[StubStream.ResolveQueue(31379)] = 69;
			uriLength[StubStream.ResolveQueue(31382)] = 70;
			uriLength[StubStream.ResolveQueue(31385)] = 71;
			uriLength[StubStream.ResolveQueue(30698)] = 72;
			uriLength[StubStream.ResolveQueue(31388)] = 73;
			uriLength[StubStream.ResolveQueue(31391)] = 74;
			uriLength[StubStream.ResolveQueue(31394)] = 75;
			uriLength[StubStream.ResolveQueue(30686)] = 76;
			uriLength[StubStream.ResolveQueue(30683)] = 77;
			uriLength[StubStream.ResolveQueue(31397)] = 78;
			uriLength[StubStream.ResolveQueue(31400)] = 79;
			uriLength[StubStream.ResolveQueue(31403)] = 80;
			uriLength[StubStream.ResolveQueue(31406)] = 81;
			uriLength[StubStream.ResolveQueue(31409)] = 82;
			uriLength[StubStream.ResolveQueue(31412)] = 83;
			uriLength[StubStream.ResolveQueue(31415)] = 84;
			uriLength[StubStream.ResolveQueue(31418)] = 85;
			uriLength[StubStream.ResolveQueue(30692)] = 86;
			uriLength[StubStream.ResolveQueue(31421)] = 87;
			uriLength[StubStream.ResolveQueue(31424)] = 88;
			uriLength[StubStream.ResolveQueue(30695)] = 89;
			uriLength[StubStream.ResolveQueue(31427)] = 90;
			uriLength[StubStream.ResolveQueue(31430)] = 91;
			uriLength[StubStream.ResolveQueue(31449)] = 92;
			uriLength[StubStream.ResolveQueue(31456)] = 93;
			uriLength[StubStream.ResolveQueue(31477)] = 94;
			// This starts the 31848 repeats in this table: 95, 97, 109, 111, 112, 117 and 125. If
			// every call gives the same string they all write one key, and only the last write
			// survives.
			uriLength[StubStream.ResolveQueue(31848)] = 95;
			uriLength[StubStream.ResolveQueue(37822)] = 96;
			uriLength[StubStream.ResolveQueue(31848)] = 97;
			uriLength[StubStream.ResolveQueue(31861)] = 98;
			uriLength[StubStream.ResolveQueue(31569)] = 99;
			uriLength[StubStream.ResolveQueue(31890)] = 100;
			uriLength[StubStream.ResolveQueue(31971)] = 101;
			uriLength[StubStream.ResolveQueue(31768)] = 102;
			uriLength[StubStream.ResolveQueue(31781)] = 103;
			uriLength[StubStream.ResolveQueue(32058)] = 104;
			uriLength[StubStream.ResolveQueue(31988)] = 105;
			uriLength[StubStream.ResolveQueue(33082)] = 106;
			uriLength[StubStream.ResolveQueue(31689)] = 107;
			uriLength[StubStream.ResolveQueue(32290)] = 108;
			uriLength[StubStream.ResolveQueue(31848)] = 109;
			uriLength[StubStream.ResolveQueue(33195)] = 110;
			uriLength[StubStream.ResolveQueue(31848)] = 111;
			uriLength[StubStream.ResolveQueue(31848)] = 112;
			uriLength[StubStream.ResolveQueue(31351)] = 113;
			uriLength[StubStream.ResolveQueue(30859)] = 114;
			uriLength[StubStream.ResolveQueue(31637)] = 115;
			uriLength[StubStream.ResolveQueue(31915)] = 116;
			uriLength[StubStream.ResolveQueue(31848)] = 117;
			uriLength[StubStream.ResolveQueue(31755)] = 118;
			uriLength[StubStream.ResolveQueue(32223)] = 119;
			uriLength[StubStream.ResolveQueue(32079)] = 120;
			uriLength[StubStream.ResolveQueue(32443)] = 121;
			uriLength[StubStream.ResolveQueue(33547)] = 122;
			uriLength[StubStream.ResolveQueue(31716)] = 123;
			uriLength[StubStream.ResolveQueue(32368)] = 124;
			// This is the final write for 31848 here too, so that key ends at 125, the same value
			// it ends with in sessionInstance.
			uriLength[StubStream.ResolveQueue(31848)] = 125;
			uriLength[StubStream.ResolveQueue(33660)] = 126;
			uriLength[StubStream.ResolveQueue(33176)] = 127;
			uriLength[StubStream.ResolveQueue(31498)] = 128;
			uriLength[StubStream.ResolveQueue(31519)] = 129;
			uriLength[StubStream.ResolveQueue(31528)] = 130;
			uriLength[StubStream.ResolveQueue(31597)] = 131;
			uriLength[StubStream.ResolveQueue(31562)] = 132;
			uriLength[StubStream.ResolveQueue(32548)] = 133;
			uriLength[StubStream.ResolveQueue(31582)] = 134;
			uriLength[StubStream.ResolveQueue(32133)] = 135;
			uriLength[StubStream.ResolveQueue(32724)] = 136;
			uriLength[StubStream.ResolveQueue(32241)] = 137;
			uriLength[StubStream.ResolveQueue(31662)] = 138;
			uriLength[StubStream.ResolveQueue(32417)] = 139;
			// This repeat of 30957 overrides the 13 set near the top, leaving 140, as in Rebuild.
			uriLength[StubStream.ResolveQueue(30957)] = 140;
			uriLength[StubStream.ResolveQueue(32641)] = 141;
			uriLength[StubStream.ResolveQueue(32090)] = 142;
			uriLength[StubStream.ResolveQueue(32567)] = 143;
			uriLength[StubStream.ResolveQueue(32484)] = 144;
			uriLength[StubStream.ResolveQueue(32618)] = 145;
			uriLength[StubStream.ResolveQueue(32697)] = 146;
			uriLength[StubStream.ResolveQueue(32047)] = 147;
			uriLength[StubStream.ResolveQueue(32438)] = 148;
			uriLength[StubStream.ResolveQueue(31829)] = 149;
			uriLength[StubStream.ResolveQueue(31800)] = 150;
			uriLength[StubStream.ResolveQueue(32159)] = 151;
			uriLength[StubStream.ResolveQueue(32394)] = 152;
			uriLength[StubStream.ResolveQueue(32295)] = 153;
			uriLength[StubStream.ResolveQueue(31942)] = 154;
			uriLength[StubStream.ResolveQueue(32514)] = 155;
			uriLength[StubStream.ResolveQueue(32469)] = 156;
			uriLength[StubStream.ResolveQueue(32591)] = 157;
			uriLength[StubStream.ResolveQueue(32011)] = 158;
			uriLength[StubStream.ResolveQueue(32798)] = 159;
			uriLength[StubStream.ResolveQueue(32743)] = 160;
			uriLength[StubStream.ResolveQueue(32756)] = 161;
			uriLength[StubStream.ResolveQueue(32822)] = 162;
			uriLength[StubStream.ResolveQueue(32779)] = 163;
			uriLength[StubStream.ResolveQueue(32811)] = 164;
			uriLength[StubStream.ResolveQueue(32236)] = 165;
			uriLength[StubStream.ResolveQueue(32835)] = 166;
			uriLength[StubStream.ResolveQueue(32907)] = 167;
			uriLength[StubStream.ResolveQueue(32852)] = 168;
			uriLength[StubStream.ResolveQueue(32865)] = 169;
			uriLength[StubStream.ResolveQueue(32888)] = 170;
			uriLength[StubStream.ResolveQueue(32975)] = 171;
			uriLength[StubStream.ResolveQueue(32920)] = 172;
			uriLength[StubStream.ResolveQueue(32933)] = 173;
			uriLength[StubStream.ResolveQueue(32956)] = 174;
			uriLength[StubStream.ResolveQueue(32462)] = 175;
			uriLength[StubStream.ResolveQueue(32988)] = 176;
			uriLength[StubStream.ResolveQueue(33056)] = 177;
			uriLength[StubStream.ResolveQueue(33001)] = 178;
			uriLength[StubStream.ResolveQueue(33014)] = 179;
			uriLength[StubStream.ResolveQueue(33069)] = 180;
			uriLength[StubStream.ResolveQueue(33037)] = 181;
			uriLength[StubStream.ResolveQueue(32680)] = 182;
			uriLength[StubStream.ResolveQueue(32277)] = 183;
			uriLength[StubStream.ResolveQueue(33150)] = 184;
			uriLength[StubStream.ResolveQueue(33095)] = 185;
			uriLength[StubStream.ResolveQueue(33108)] = 186;
			uriLength[StubStream.ResolveQueue(33131)] = 187;
			uriLength[StubStream.ResolveQueue(33163)] = 188;
			uriLength[StubStream.ResolveQueue(32503)] = 189;
			uriLength[StubStream.ResolveQueue(32373)] = 190;
			uriLength[StubStream.ResolveQueue(33263)] = 191;
			uriLength[StubStream.ResolveQueue(33208)] = 192;
			uriLength[StubStream.ResolveQueue(33221)] = 193;
			uriLength[StubStream.ResolveQueue(33287)] = 194;
			uriLength[StubStream.ResolveQueue(33244)] = 195;
			uriLength[StubStream.ResolveQueue(33276)] = 196;
			uriLength[StubStream.ResolveQueue(32320)] = 197;
			uriLength[StubStream.ResolveQueue(33300)] = 198;
			uriLength[StubStream.ResolveQueue(33372)] = 199;
			uriLength[StubStream.ResolveQueue(33317)] = 200;
			uriLength[StubStream.ResolveQueue(33330)] = 201;
			uriLength[StubStream.ResolveQueue(33353)] = 202;
			uriLength[StubStream.ResolveQueue(33440)] = 203;
			uriLength[StubStream.ResolveQueue(33385)] = 204;
			uriLength[StubStream.ResolveQueue(33398)] = 205;
			uriLength[StubStream.ResolveQueue(33421)] = 206;
			uriLength[StubStream.ResolveQueue(32673)] = 207;
			uriLength[StubStream.ResolveQueue(33453)] = 208;
			uriLength[StubStream.ResolveQueue(33521)] = 209;
			uriLength[StubStream.ResolveQueue(33466)] = 210;
			uriLength[StubStream.ResolveQueue(33479)] = 211;
			uriLength[StubStream.ResolveQueue(33534)] = 212;
			uriLength[StubStream.ResolveQueue(33502)] = 213;
			uriLength[StubStream.ResolveQueue(32535)] = 214;
			uriLength[StubStream.ResolveQueue(32355)] = 215;
			uriLength[StubStream.ResolveQueue(33615)] = 216;
			uriLength[StubStream.ResolveQueue(33560)] = 217;
			uriLength[StubStream.ResolveQueue(33573)] = 218;
			uriLength[StubStream.ResolveQueue(33596)] = 219;
			uriLength[StubStream.ResolveQueue(33628)] = 220;
			uriLength[StubStream.ResolveQueue(32580)] = 221;
			// After this line the table matches the one Rebuild makes, entry for entry, provided
			// ResolveQueue returns the same strings for the same arguments on both runs.
			uriLength[StubStream.ResolveQueue(33641)] = 222;
		}
	}
}
