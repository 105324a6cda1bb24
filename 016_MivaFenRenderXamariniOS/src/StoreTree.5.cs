/*
 * Two static methods each build a lookup table from strings to small integers and store it in a
 * static field of StoreTree: ToggleContext fills handlerHandle and ConnectBitmap fills
 * colorHandle. Every key comes from StubStream.ResolveQueue called with an integer argument, and
 * each value is that line's position in a run numbered 0 to 222. Both methods pass the same
 * arguments in the same order, so when ResolveQueue gives the same string for the same argument,
 * the two tables end with equal contents. Neither method reads its field's old table; each call
 * drops it and starts empty, so the field should be read only after the method returns.
 */
namespace MivaFen.Render.Xamarin.iOS
{
	internal partial class StoreTree : EditorHelper
	{
		/// <summary>
		/// Rebuilds handlerHandle from scratch. It takes no input and returns nothing, so its only
		/// effects are the new table left in the field and whatever each ResolveQueue call does.
		/// Calling it a second time repeats all 223 ResolveQueue calls and replaces the first table
		/// with a new one.
		/// </summary>
		private static void ToggleContext()
		{
			// The field points at the new, empty dictionary before any entry is added. Code that
			// reads handlerHandle while this method runs, or after a ResolveQueue call throws
			// partway through, therefore sees a partly filled table. The default string comparer
			// is used, so keys match by exact ordinal text, case included. No capacity is given,
			// so the dictionary grows and rehashes several times over the 223 assignments.
			handlerHandle = new System.Collections.Generic.Dictionary<string, int>();
			// Entries are stored with the indexer, not Add. A key that is already present has its
			// value replaced instead of raising an exception, which matters for the repeated
			// arguments further down. A null key from ResolveQueue would still throw
			// ArgumentNullException. For example, a later lookup of this string returns 0 unless a
			// later line assigns the same string again.
			handlerHandle[StubStream.ResolveQueue(30750)] = 0;
			handlerHandle[StubStream.ResolveQueue(30761)] = 1;
			handlerHandle[StubStream.ResolveQueue(30774)] = 2;
			handlerHandle[StubStream.ResolveQueue(30791)] = 3;
			handlerHandle[StubStream.ResolveQueue(30812)] = 4;
			handlerHandle[StubStream.ResolveQueue(30825)] = 5;
			handlerHandle[StubStream.ResolveQueue(30840)] = 6;
			handlerHandle[StubStream.ResolveQueue(31614)] = 7;
			handlerHandle[StubStream.ResolveQueue(30880)] = 8;
			handlerHandle[StubStream.ResolveQueue(30899)] = 9;
			handlerHandle[StubStream.ResolveQueue(30920)] = 10;
			handlerHandle[StubStream.ResolveQueue(30937)] = 11;
			handlerHandle[StubStream.ResolveQueue(30946)] = 12;
			// Argument 30957 appears here with value 13 and again later with value 140. If
			// ResolveQueue returns the same string both times, the later write wins. A lookup of
			// that string then gives 140, and the value 13 is never returned from the finished
			// table.
			handlerHandle[StubStream.ResolveQueue(30957)] = 13;
			handlerHandle[StubStream.ResolveQueue(30970)] = 14;
			handlerHandle[StubStream.ResolveQueue(30983)] = 15;
			handlerHandle[StubStream.ResolveQueue(30994)] = 16;
			handlerHandle[StubStream.ResolveQueue(31003)] = 17;
			handlerHandle[StubStream.ResolveQueue(31010)] = 18;
			handlerHandle[StubStream.ResolveQueue(31017)] = 19;
			handlerHandle[StubStream.ResolveQueue(31028)] = 20;
			handlerHandle[StubStream.ResolveQueue(31037)] = 21;
			handlerHandle[StubStream.ResolveQueue(31046)] = 22;
			handlerHandle[StubStream.ResolveQueue(31053)] = 23;
			handlerHandle[StubStream.ResolveQueue(31064)] = 24;
			handlerHandle[StubStream.ResolveQueue(31075)] = 25;
			handlerHandle[StubStream.ResolveQueue(31084)] = 26;
			handlerHandle[StubStream.ResolveQueue(31095)] = 27;
			handlerHandle[StubStream.ResolveQueue(31114)] = 28;
			handlerHandle[StubStream.ResolveQueue(31123)] = 29;
			handlerHandle[StubStream.ResolveQueue(31134)] = 30;
			handlerHandle[StubStream.ResolveQueue(31149)] = 31;
			handlerHandle[StubStream.ResolveQueue(31166)] = 32;
			handlerHandle[StubStream.ResolveQueue(31171)] = 33;
			handlerHandle[StubStream.ResolveQueue(31174)] = 34;
			handlerHandle[StubStream.ResolveQueue(31177)] = 35;
			handlerHandle[StubStream.ResolveQueue(31180)] = 36;
			handlerHandle[StubStream.ResolveQueue(31183)] = 37;
			handlerHandle[StubStream.ResolveQueue(31186)] = 38;
			handlerHandle[StubStream.ResolveQueue(31189)] = 39;
			// Values keep rising by one per line whatever the argument is. An argument far outside
			// the neighbouring range, as here, still just gets the next position, 40.
			handlerHandle[StubStream.ResolveQueue(166)] = 40;
			handlerHandle[StubStream.ResolveQueue(31192)] = 41;
			handlerHandle[StubStream.ResolveQueue(31195)] = 42;
			handlerHandle[StubStream.ResolveQueue(31198)] = 43;
			handlerHandle[StubStream.ResolveQueue(31201)] = 44;
			handlerHandle[StubStream.ResolveQueue(31204)] = 45;
			handlerHandle[StubStream.ResolveQueue(31207)] = 46;
			handlerHandle[StubStream.ResolveQueue(31210)] = 47;
			handlerHandle[StubStream.ResolveQueue(31213)] = 48;
			handlerHandle[StubStream.ResolveQueue(31216)] = 49;
			handlerHandle[StubStream.ResolveQueue(31219)] = 50;
			handlerHandle[StubStream.ResolveQueue(31222)] = 51;
			handlerHandle[StubStream.ResolveQueue(31225)] = 52;
			handlerHandle[StubStream.ResolveQueue(31228)] = 53;
			handlerHandle[StubStream.ResolveQueue(163)] = 54;
			handlerHandle[StubStream.ResolveQueue(31231)] = 55;
			// The arguments here drop below the 30750 that opened the run, scattered between
			// values 56 and 89. The values ignore this and stay strictly sequential, so each value
			// depends only on the line's place in the list, not on its argument.
			handlerHandle[StubStream.ResolveQueue(30680)] = 56;
			handlerHandle[StubStream.ResolveQueue(31234)] = 57;
			handlerHandle[StubStream.ResolveQueue(31237)] = 58;
			handlerHandle[StubStream.ResolveQueue(31240)] = 59;
			handlerHandle[StubStream.ResolveQueue(31263)] = 60;
			handlerHandle[StubStream.ResolveQueue(31282)] = 61;
			handlerHandle[StubStream.ResolveQueue(31307)] = 62;
			handlerHandle[StubStream.ResolveQueue(31330)] = 63;
			handlerHandle[StubStream.ResolveQueue(32036)] = 64;
			handlerHandle[StubStream.ResolveQueue(31370)] = 65;
			handlerHandle[StubStream.ResolveQueue(31373)] = 66;
			handlerHandle[StubStream.ResolveQueue(30689)] = 67;
			handlerHandle[StubStream.ResolveQueue(31376)] = 68;
			handlerHandle[StubStream.ResolveQueue(31379)] = 69;
			handlerHandle[StubStream.ResolveQueue(31382)] = 70;
			handlerHandle[StubStream.ResolveQueue(31385)] = 71;
			handlerHandle[StubStream.ResolveQueue(30698)] = 72;
			handlerHandle[StubStream.ResolveQueue(31388)] = 73;
			handlerHandle[StubStream.ResolveQueue(31391)] = 74;
			handlerHandle[StubStream.ResolveQueue(31394)] = 75;
			handlerHandle[StubStream.ResolveQueue(30686)] = 76;
			handlerHandle[StubStream.ResolveQueue(30683)] = 77;
			handlerHandle[StubStream.ResolveQueue(31397)] = 78;
			handlerHandle[StubStream.ResolveQueue(31400)] = 79;
			handlerHandle[StubStream.ResolveQueue(31403)] = 80;
			handlerHandle[StubStream.ResolveQueue(31406)] = 81;
			handlerHandle[StubStream.ResolveQueue(31409)] = 82;
			handlerHandle[StubStream.ResolveQueue(31412)] = 83;
			handlerHandle[StubStream.ResolveQueue(31415)] = 84;
			handlerHandle[StubStream.ResolveQueue(31418)] = 85;
			handlerHandle[StubStream.ResolveQueue(30692)] = 86;
			handlerHandle[StubStream.ResolveQueue(31421)] = 87;
			handlerHandle[StubStream.ResolveQueue(31424)] = 88;
			handlerHandle[StubStream.ResolveQueue(30695)] = 89;
			handlerHandle[StubStream.ResolveQueue(31427)] = 90;
			handlerHandle[StubStream.ResolveQueue(31430)] = 91;
			handlerHandle[StubStream.ResolveQueue(31449)] = 92;
			handlerHandle[StubStream.ResolveQueue(31456)] = 93;
			handlerHandle[StubStream.ResolveQueue(31477)] = 94;
			// Argument 31848 is assigned seven times in this run, with values 95, 97, 109, 111,
			// 112, 117 and 125. If equal arguments give equal strings, each write replaces the
			// previous one. After this line the key holds 95, after the next repeat it holds 97,
			// and so on until the last repeat leaves 125. The earlier numbers then appear nowhere
			// among the table's values.
			handlerHandle[StubStream.ResolveQueue(31848)] = 95;
			handlerHandle[StubStream.ResolveQueue(37822)] = 96;
			handlerHandle[StubStream.ResolveQueue(31848)] = 97;
			handlerHandle[StubStream.ResolveQueue(31861)] = 98;
			// The order of lines decides every value. Inserting or removing a line shifts the
			// value of every later key by one, and unless the same edit is made in ConnectBitmap,
			// the two tables no longer agree.
			handlerHandle[StubStream.ResolveQueue(31569)] = 99;
			handlerHandle[StubStream.ResolveQueue(31890)] = 100;
			handlerHandle[StubStream.ResolveQueue(31971)] = 101;
			handlerHandle[StubStream.ResolveQueue(31768)] = 102;
			handlerHandle[StubStream.ResolveQueue(31781)] = 103;
			handlerHandle[StubStream.ResolveQueue(32058)] = 104;
			handlerHandle[StubStream.ResolveQueue(31988)] = 105;
			handlerHandle[StubStream.ResolveQueue(33082)] = 106;
			handlerHandle[StubStream.ResolveQueue(31689)] = 107;
			handlerHandle[StubStream.ResolveQueue(32290)] = 108;
			// This is the third write for 31848: the 97 stored by the previous repeat is replaced
			// by 109. Keys from the lines with other arguments between the repeats keep their own
			// values.
			handlerHandle[StubStream.ResolveQueue(31848)] = 109;
			handlerHandle[StubStream.ResolveQueue(33195)] = 110;
			handlerHandle[StubStream.ResolveQueue(31848)] = 111;
			handlerHandle[StubStream.ResolveQueue(31848)] = 112;
			handlerHandle[StubStream.ResolveQueue(31351)] = 113;
			handlerHandle[StubStream.ResolveQueue(30859)] = 114;
			handlerHandle[StubStream.ResolveQueue(31637)] = 115;
			handlerHandle[StubStream.ResolveQueue(31915)] = 116;
			handlerHandle[StubStream.ResolveQueue(31848)] = 117;
			handlerHandle[StubStream.ResolveQueue(31755)] = 118;
			handlerHandle[StubStream.ResolveQueue(32223)] = 119;
			handlerHandle[StubStream.ResolveQueue(32079)] = 120;
			handlerHandle[StubStream.ResolveQueue(32443)] = 121;
			handlerHandle[StubStream.ResolveQueue(33547)] = 122;
			handlerHandle[StubStream.ResolveQueue(31716)] = 123;
			handlerHandle[StubStream.ResolveQueue(32368)] = 124;
			// This is the last write for 31848, so its final value is 125. Counting both repeated
			// arguments, the 223 assignments produce at most 216 distinct keys when ResolveQueue
			// is consistent per argument. There are fewer if two different arguments give the same
			// string.
			handlerHandle[StubStream.ResolveQueue(31848)] = 125;
			handlerHandle[StubStream.ResolveQueue(33660)] = 126;
			handlerHandle[StubStream.ResolveQueue(33176)] = 127;
			handlerHandle[StubStream.ResolveQueue(31498)] = 128;
			handlerHandle[StubStream.ResolveQueue(31519)] = 129;
			handlerHandle[StubStream.ResolveQueue(31528)] = 130;
			handlerHandle[StubStream.ResolveQueue(31597)] = 131;
			handlerHandle[StubStream.ResolveQueue(31562)] = 132;
			handlerHandle[StubStream.ResolveQueue(32548)] = 133;
			handlerHandle[StubStream.ResolveQueue(31582)] = 134;
			handlerHandle[StubStream.ResolveQueue(32133)] = 135;
			handlerHandle[StubStream.ResolveQueue(32724)] = 136;
			handlerHandle[StubStream.ResolveQueue(32241)] = 137;
			handlerHandle[StubStream.ResolveQueue(31662)] = 138;
			handlerHandle[StubStream.ResolveQueue(32417)] = 139;
			// This is the second write for 30957. From here on, the key that was set to 13 holds
			// 140.
			handlerHandle[StubStream.ResolveQueue(30957)] = 140;
			handlerHandle[StubStream.ResolveQueue(32641)] = 141;
			handlerHandle[StubStream.ResolveQueue(32090)] = 142;
			handlerHandle[StubStream.ResolveQueue(32567)] = 143;
			handlerHandle[StubStream.ResolveQueue(32484)] = 144;
			handlerHandle[StubStream.ResolveQueue(32618)] = 145;
			handlerHandle[StubStream.ResolveQueue(32697)] = 146;
			handlerHandle[StubStream.ResolveQueue(32047)] = 147;
			handlerHandle[StubStream.ResolveQueue(32438)] = 148;
			handlerHandle[StubStream.ResolveQueue(31829)] = 149;
			handlerHandle[StubStream.ResolveQueue(31800)] = 150;
			handlerHandle[StubStream.ResolveQueue(32159)] = 151;
			handlerHandle[StubStream.ResolveQueue(32394)] = 152;
			handlerHandle[StubStream.ResolveQueue(32295)] = 153;
			handlerHandle[StubStream.ResolveQueue(31942)] = 154;
			handlerHandle[StubStream.ResolveQueue(32514)] = 155;
			handlerHandle[StubStream.ResolveQueue(32469)] = 156;
			handlerHandle[StubStream.ResolveQueue(32591)] = 157;
			handlerHandle[StubStream.ResolveQueue(32011)] = 158;
			handlerHandle[StubStream.ResolveQueue(32798)] = 159;
			handlerHandle[StubStream.ResolveQueue(32743)] = 160;
			handlerHandle[StubStream.ResolveQueue(32756)] = 161;
			handlerHandle[StubStream.ResolveQueue(32822)] = 162;
			handlerHandle[StubStream.ResolveQueue(32779)] = 163;
			handlerHandle[StubStream.ResolveQueue(32811)] = 164;
			handlerHandle[StubStream.ResolveQueue(32236)] = 165;
			handlerHandle[StubStream.ResolveQueue(32835)] = 166;
			handlerHandle[StubStream.ResolveQueue(32907)] = 167;
			handlerHandle[StubStream.ResolveQueue(32852)] = 168;
			handlerHandle[StubStream.ResolveQueue(32865)] = 169;
			handlerHandle[StubStream.ResolveQueue(32888)] = 170;
			handlerHandle[StubStream.ResolveQueue(32975)] = 171;
			handlerHandle[StubStream.ResolveQueue(32920)] = 172;
			handlerHandle[StubStream.ResolveQueue(32933)] = 173;
			handlerHandle[StubStream.ResolveQueue(32956)] = 174;
			handlerHandle[StubStream.ResolveQueue(32462)] = 175;
			handlerHandle[StubStream.ResolveQueue(32988)] = 176;
			handlerHandle[StubStream.ResolveQueue(33056)] = 177;
			handlerHandle[StubStream.ResolveQueue(33001)] = 178;
			handlerHandle[StubStream.ResolveQueue(33014)] = 179;
			handlerHandle[StubStream.ResolveQueue(33069)] = 180;
			handlerHandle[StubStream.ResolveQueue(33037)] = 181;
			handlerHandle[StubStream.ResolveQueue(32680)] = 182;
			handlerHandle[StubStream.ResolveQueue(32277)] = 183;
			handlerHandle[StubStream.ResolveQueue(33150)] = 184;
			handlerHandle[StubStream.ResolveQueue(33095)] = 185;
			handlerHandle[StubStream.ResolveQueue(33108)] = 186;
			handlerHandle[StubStream.ResolveQueue(33131)] = 187;
			handlerHandle[StubStream.ResolveQueue(33163)] = 188;
			handlerHandle[StubStream.ResolveQueue(32503)] = 189;
			handlerHandle[StubStream.ResolveQueue(32373)] = 190;
			handlerHandle[StubStream.ResolveQueue(33263)] = 191;
			handlerHandle[StubStream.ResolveQueue(33208)] = 192;
			handlerHandle[StubStream.ResolveQueue(33221)] = 193;
			handlerHandle[StubStream.ResolveQueue(33287)] = 194;
			handlerHandle[StubStream.ResolveQueue(33244)] = 195;
			handlerHandle[StubStream.ResolveQueue(33276)] = 196;
			handlerHandle[StubStream.ResolveQueue(32320)] = 197;
			handlerHandle[StubStream.ResolveQueue(33300)] = 198;
			handlerHandle[StubStream.ResolveQueue(33372)] = 199;
			handlerHandle[StubStream.ResolveQueue(33317)] = 200;
			handlerHandle[StubStream.ResolveQueue(33330)] = 201;
			handlerHandle[StubStream.ResolveQueue(33353)] = 202;
			handlerHandle[StubStream.ResolveQueue(33440)] = 203;
			handlerHandle[StubStream.ResolveQueue(33385)] = 204;
			handlerHandle[StubStream.ResolveQueue(33398)] = 205;
			handlerHandle[StubStream.ResolveQueue(33421)] = 206;
			handlerHandle[StubStream.ResolveQueue(32673)] = 207;
			handlerHandle[StubStream.ResolveQueue(33453)] = 208;
			handlerHandle[StubStream.ResolveQueue(33521)] = 209;
			handlerHandle[StubStream.ResolveQueue(33466)] = 210;
			handlerHandle[StubStream.ResolveQueue(33479)] = 211;
			handlerHandle[StubStream.ResolveQueue(33534)] = 212;
			handlerHandle[StubStream.ResolveQueue(33502)] = 213;
			handlerHandle[StubStream.ResolveQueue(32535)] = 214;
			handlerHandle[StubStream.ResolveQueue(32355)] = 215;
			handlerHandle[StubStream.ResolveQueue(33615)] = 216;
			handlerHandle[StubStream.ResolveQueue(33560)] = 217;
			handlerHandle[StubStream.ResolveQueue(33573)] = 218;
			handlerHandle[StubStream.ResolveQueue(33596)] = 219;
			handlerHandle[StubStream.ResolveQueue(33628)] = 220;
			handlerHandle[StubStream.ResolveQueue(32580)] = 221;
			// The run ends at 222, the highest value either table holds. Because of the overwrites
			// above, the values present are 0 to 222 except 13, 95, 97, 109, 111, 112 and 117,
			// assuming equal arguments give equal strings.
			handlerHandle[StubStream.ResolveQueue(33641)] = 222;
		}

		/// <summary>
		/// Builds colorHandle from exactly the same sequence of ResolveQueue arguments and values
		/// as ToggleContext, but into a separate dictionary object, so a later change to one table
		/// does not touch the other. If the two must stay in step, an edit to one argument list has
		/// to be repeated in the other at the same position.
		/// </summary>
		private static void ConnectBitmap()
		{
			// As with handlerHandle, the field is replaced first and filled afterwards. A reader
			// of colorHandle between this line and the method's return sees an incomplete table,
			// and any earlier table is no longer reachable through the field.
			colorHandle = new System.Collections.Generic.Dictionary<string, int>();
			// Indexer assignment again: repeated keys overwrite rather than throw. A null key
			// would throw ArgumentNullException and leave colorHandle holding only the entries
			// added so far.
			colorHandle[StubStream.ResolveQueue(30750)] = 0;
			colorHandle[StubStream.ResolveQueue(30761)] = 1;
			colorHandle[StubStream.ResolveQueue(30774)] = 2;
			colorHandle[StubStream.ResolveQueue(30791)] = 3;
			colorHandle[StubStream.ResolveQueue(30812)] = 4;
			colorHandle[StubStream.ResolveQueue(30825)] = 5;
			colorHandle[StubStream.ResolveQueue(30840)] = 6;
			colorHandle[StubStream.ResolveQueue(31614)] = 7;
			colorHandle[StubStream.ResolveQueue(30880)] = 8;
			colorHandle[StubStream.ResolveQueue(30899)] = 9;
			colorHandle[StubStream.ResolveQueue(30920)] = 10;
			colorHandle[StubStream.ResolveQueue(30937)] = 11;
			colorHandle[StubStream.ResolveQueue(30946)] = 12;
			// This is the same first write for 30957 as in handlerHandle, and it is overwritten
			// with 140 further down under the same condition.
			colorHandle[StubStream.ResolveQueue(30957)] = 13;
			colorHandle[StubStream.ResolveQueue(30970)] = 14;
			colorHandle[StubStream.ResolveQueue(30983)] = 15;
			colorHandle[StubStream.ResolveQueue(30994)] = 16;
			colorHandle[StubStream.ResolveQueue(31003)] = 17;
			colorHandle[StubStream.ResolveQueue(31010)] = 18;
			colorHandle[StubStream.ResolveQueue(31017)] = 19;
			colorHandle[StubStream.ResolveQueue(31028)] = 20;
			colorHandle[StubStream.ResolveQueue(31037)] = 21;
			colorHandle[StubStream.ResolveQueue(31046)] = 22;
			colorHandle[StubStream.ResolveQueue(31053)] = 23;
			colorHandle[StubStream.ResolveQueue(31064)] = 24;
			colorHandle[StubStream.ResolveQueue(31075)] = 25;
			colorHandle[StubStream.ResolveQueue(31084)] = 26;
			colorHandle[StubStream.ResolveQueue(31095)] = 27;
			colorHandle[StubStream.ResolveQueue(31114)] = 28;
			colorHandle[StubStream.ResolveQueue(31123)] = 29;
			colorHandle[StubStream.ResolveQueue(31134)] = 30;
			colorHandle[StubStream.ResolveQueue(31149)] = 31;
			colorHandle[StubStream.ResolveQueue(31166)] = 32;
			colorHandle[StubStream.ResolveQueue(31171)] = 33;
			colorHandle[StubStream.ResolveQueue(31174)] = 34;
			colorHandle[StubStream.ResolveQueue(31177)] = 35;
			colorHandle[StubStream.ResolveQueue(31180)] = 36;
			colorHandle[StubStream.ResolveQueue(31183)] = 37;
			colorHandle[StubStream.ResolveQueue(31186)] = 38;
			colorHandle[StubStream.ResolveQueue(31189)] = 39;
			colorHandle[StubStream.ResolveQueue(166)] = 40;
			colorHandle[StubStream.ResolveQueue(31192)] = 41;
			colorHandle[StubStream.ResolveQueue(31195)] = 42;
			colorHandle[StubStream.ResolveQueue(31198)] = 43;
			colorHandle[StubStream.ResolveQueue(31201)] = 44;
			colorHandle[StubStream.ResolveQueue(31204)] = 45;
			colorHandle[StubStream.ResolveQueue(31207)] = 46;
			colorHandle[StubStream.ResolveQueue(31210)] = 47;
			colorHandle[StubStream.ResolveQueue(31213)] = 48;
			colorHandle[StubStream.ResolveQueue(31216)] = 49;
			colorHandle[StubStream.ResolveQueue(31219)] = 50;
			colorHandle[StubStream.ResolveQueue(31222)] = 51;
			colorHandle[StubStream.ResolveQueue(31225)] = 52;
			colorHandle[StubStream.ResolveQueue(31228)] = 53;
			colorHandle[StubStream.ResolveQueue(163)] = 54;
			colorHandle[StubStream.ResolveQueue(31231)] = 55;
			// The below-range arguments begin here too, with the same sequential values 56 onward
			// as in handlerHandle.
			colorHandle[StubStream.ResolveQueue(30680)] = 56;
			colorHandle[StubStream.ResolveQueue(31234)] = 57;
			colorHandle[StubStream.ResolveQueue(31237)] = 58;
			colorHandle[StubStream.ResolveQueue(31240)] = 59;
			colorHandle[StubStream.ResolveQueue(31263)] = 60;
			colorHandle[StubStream.ResolveQueue(31282)] = 61;
			colorHandle[StubStream.ResolveQueue(31307)] = 62;
			colorHandle[StubStream.ResolveQueue(31330)] = 63;
			colorHandle[StubStream.ResolveQueue(32036)] = 64;
			colorHandle[StubStream.ResolveQueue(31370)] = 65;
			colorHandle[StubStream.ResolveQueue(31373)] = 66;
			colorHandle[StubStream.ResolveQueue(30689)] = 67;
			colorHandle[StubStream.ResolveQueue(31376)] = 68;
			colorHandle[StubStream.ResolveQueue(31379)] = 69;
			colorHandle[StubStream.ResolveQueue(31382)] = 70;
			colorHandle[StubStream.ResolveQueue(31385)] = 71;
			colorHandle[StubStream.ResolveQueue(30698)] = 72;
			colorHandle[StubStream.ResolveQueue(31388)] = 73;
			colorHandle[StubStream.ResolveQueue(31391)] = 74;
			colorHandle[StubStream.ResolveQueue(31394)] = 75;
			colorHandle[StubStream.ResolveQueue(30686)] = 76;
			colorHandle[StubStream.ResolveQueue(30683)] = 77;
			colorHandle[StubStream.ResolveQueue(31397)] = 78;
			colorHandle[StubStream.ResolveQueue(31400)] = 79;
			colorHandle[StubStream.ResolveQueue(31403)] = 80;
			colorHandle[StubStream.ResolveQueue(31406)] = 81;
			colorHandle[StubStream.ResolveQueue(31409)] = 82;
			colorHandle[StubStream.ResolveQueue(31412)] = 83;
			colorHandle[StubStream.ResolveQueue(31415)] = 84;
			colorHandle[StubStream.ResolveQueue(31418)] = 85;
			colorHandle[StubStream.ResolveQueue(30692)] = 86;
			colorHandle[StubStream.ResolveQueue(31421)] = 87;
			colorHandle[StubStream.ResolveQueue(31424)] = 88;
			colorHandle[StubStream.ResolveQueue(30695)] = 89;
			colorHandle[StubStream.ResolveQueue(31427)] = 90;
			colorHandle[StubStream.ResolveQueue(31430)] = 91;
			colorHandle[StubStream.ResolveQueue(31449)] = 92;
			colorHandle[StubStream.ResolveQueue(31456)] = 93;
			colorHandle[StubStream.ResolveQueue(31477)] = 94;
			// The seven 31848 writes start here as well. The value that survives is the one from
			// the last repeat, 125.
			colorHandle[StubStream.ResolveQueue(31848)] = 95;
			colorHandle[StubStream.ResolveQueue(37822)] = 96;
			colorHandle[StubStream.ResolveQueue(31848)] = 97;
			colorHandle[StubStream.ResolveQueue(31861)] = 98;
			colorHandle[StubStream.ResolveQueue(31569)] = 99;
			colorHandle[StubStream.ResolveQueue(31890)] = 100;
			colorHandle[StubStream.ResolveQueue(31971)] = 101;
			colorHandle[StubStream.ResolveQueue(31768)] = 102;
			colorHandle[StubStream.ResolveQueue(31781)] = 103;
			colorHandle[StubStream.ResolveQueue(32058)] = 104;
			colorHandle[StubStream.ResolveQueue(31988)] = 105;
			colorHandle[StubStream.ResolveQueue(33082)] = 106;
			colorHandle[StubStream.ResolveQueue(31689)] = 107;
			colorHandle[StubStream.ResolveQueue(32290)] = 108;
			// This is the third 31848 write, replacing 97 with 109 exactly as in handlerHandle.
			colorHandle[StubStream.ResolveQueue(31848)] = 109;
			colorHandle[StubStream.ResolveQueue(33195)] = 110;
			colorHandle[StubStream.ResolveQueue(31848)] = 111;
			colorHandle[StubStream.ResolveQueue(31848)] = 112;
			colorHandle[StubStream.ResolveQueue(31351)] = 113;
			colorHandle[StubStream.ResolveQueue(30859)] = 114;
			colorHandle[StubStream.ResolveQueue(31637)] = 115;
			colorHandle[StubStream.ResolveQueue(31915)] = 116;
			colorHandle[StubStream.ResolveQueue(31848)] = 117;
			colorHandle[StubStream.ResolveQueue(31755)] = 118;
			colorHandle[StubStream.ResolveQueue(32223)] = 119;
			colorHandle[StubStream.ResolveQueue(32079)] = 120;
			colorHandle[StubStream.ResolveQueue(32443)] = 121;
			colorHandle[StubStream.ResolveQueue(33547)] = 122;
			colorHandle[StubStream.ResolveQueue(31716)] = 123;
			colorHandle[StubStream.ResolveQueue(32368)] = 124;
			// This is the last 31848 write, leaving 125 as that key's value in colorHandle.
			colorHandle[StubStream.ResolveQueue(31848)] = 125;
			colorHandle[StubStream.ResolveQueue(33660)] = 126;
			colorHandle[StubStream.ResolveQueue(33176)] = 127;
			colorHandle[StubStream.ResolveQueue(31498)] = 128;
			colorHandle[StubStream.ResolveQueue(31519)] = 129;
			colorHandle[StubStream.ResolveQueue(31528)] = 130;
			colorHandle[StubStream.ResolveQueue(31597)] = 131;
			colorHandle[StubStream.ResolveQueue(31562)] = 132;
			colorHandle[StubStream.ResolveQueue(32548)] = 133;
			colorHandle[StubStream.ResolveQueue(31582)] = 134;
			colorHandle[StubStream.ResolveQueue(32133)] = 135;
			colorHandle[StubStream.ResolveQueue(32724)] = 136;
			colorHandle[StubStream.ResolveQueue(32241)] = 137;
			colorHandle[StubStream.ResolveQueue(31662)] = 138;
			colorHandle[StubStream.ResolveQueue(32417)] = 139;
			// This is the second 30957 write, leaving 140 for that key in colorHandle, just as in
			// handlerHandle.
			colorHandle[StubStream.ResolveQueue(30957)] = 140;
			colorHandle[StubStream.ResolveQueue(32641)] = 141;
			colorHandle[StubStream.ResolveQueue(32090)] = 142;
			colorHandle[StubStream.ResolveQueue(32567)] = 143;
			colorHandle[StubStream.ResolveQueue(32484)] = 144;
			colorHandle[StubStream.ResolveQueue(32618)] = 145;
			colorHandle[StubStream.ResolveQueue(32697)] = 146;
			colorHandle[StubStream.ResolveQueue(32047)] = 147;
			colorHandle[StubStream.ResolveQueue(32438)] = 148;
			colorHandle[StubStream.ResolveQueue(31829)] = 149;
			colorHandle[StubStream.ResolveQueue(31800)] = 150;
			colorHandle[StubStream.ResolveQueue(32159)] = 151;
			colorHandle[StubStream.ResolveQueue(32394)] = 152;
			colorHandle[StubStream.ResolveQueue(32295)] = 153;
			colorHandle[StubStream.ResolveQueue(31942)] = 154;
			colorHandle[StubStream.ResolveQueue(32514)] = 155;
			colorHandle[StubStream.ResolveQueue(32469)] = 156;
			colorHandle[StubStream.ResolveQueue(32591)] = 157;
			colorHandle[StubStream.ResolveQueue(32011)] = 158;
			colorHandle[StubStream.ResolveQueue(32798)] = 159;
			colorHandle[StubStream.ResolveQueue(32743)] = 160;
			colorHandle[StubStream.ResolveQueue(32756)] = 161;
			colorHandle[StubStream.ResolveQueue(32822)] = 162;
			colorHandle[StubStream.ResolveQueue(32779)] = 163;
			colorHandle[StubStream.ResolveQueue(32811)] = 164;
			colorHandle[StubStream.ResolveQueue(32236)] = 165;
			colorHandle[StubStream.ResolveQueue(32835)] = 166;
			colorHandle[StubStream.ResolveQueue(32907)] = 167;
			colorHandle[StubStream.ResolveQueue(32852)] = 168;
			colorHandle[StubStream.ResolveQueue(32865)] = 169;
			colorHandle[StubStream.ResolveQueue(32888)] = 170;
			colorHandle[StubStream.ResolveQueue(32975)] = 171;
			colorHandle[StubStream.ResolveQueue(32920)] = 172;
			colorHandle[StubStream.ResolveQueue(32933)] = 173;
			colorHandle[StubStream.ResolveQueue(32956)] = 174;
			colorHandle[StubStream.ResolveQueue(32462)] = 175;
			colorHandle[StubStream.ResolveQueue(32988)] = 176;
			colorHandle[StubStream.ResolveQueue(33056)] = 177;
			colorHandle[StubStream.ResolveQueue(33001)] = 178;
			colorHandle[StubStream.ResolveQueue(33014)] = 179;
			colorHandle[StubStream.ResolveQueue(33069)] = 180;
			colorHandle[StubStream.ResolveQueue(33037)] = 181;
			colorHandle[StubStream.ResolveQueue(32680)] = 182;
			colorHandle[StubStream.ResolveQueue(32277)] = 183;
			colorHandle[StubStream.ResolveQueue(33150)] = 184;
			colorHandle[StubStream.ResolveQueue(33095)] = 185;
			colorHandle[StubStream.ResolveQueue(33108)] = 186;
			colorHandle[StubStream.ResolveQueue(33131)] = 187;
			colorHandle[StubStream.ResolveQueue(33163)] = 188;
			colorHandle[StubStream.ResolveQueue(32503)] = 189;
			colorHandle[StubStream.ResolveQueue(32373)] = 190;
			colorHandle[StubStream.ResolveQueue(33263)] = 191;
			colorHandle[StubStream.ResolveQueue(33208)] = 192;
			colorHandle[StubStream.ResolveQueue(33221)] = 193;
			colorHandle[StubStream.ResolveQueue(33287)] = 194;
			colorHandle[StubStream.ResolveQueue(33244)] = 195;
			colorHandle[StubStream.ResolveQueue(33276)] = 196;
			colorHandle[StubStream.ResolveQueue(32320)] = 197;
			colorHandle[StubStream.ResolveQueue(33300)] = 198;
			colorHandle[StubStream.ResolveQueue(33372)] = 199;
			colorHandle[StubStream.ResolveQueue(33317)] = 200;
			colorHandle[StubStream.ResolveQueue(33330)] = 201;
			colorHandle[StubStream.ResolveQueue(33353)] = 202;
			colorHandle[StubStream.ResolveQueue(33440)] = 203;
			colorHandle[StubStream.ResolveQueue(33385)] = 204;
			colorHandle[StubStream.ResolveQueue(33398)] = 205;
			colorHandle[StubStream.ResolveQueue(33421)] = 206;
			colorHandle[StubStream.ResolveQueue(32673)] = 207;
			colorHandle[StubStream.ResolveQueue(33453)] = 208;
			colorHandle[StubStream.ResolveQueue(33521)] = 209;
			colorHandle[StubStream.ResolveQueue(33466)] = 210;
			colorHandle[StubStream.ResolveQueue(33479)] = 211;
			colorHandle[StubStream.ResolveQueue(33534)] = 212;
			colorHandle[StubStream.ResolveQueue(33502)] = 213;
			colorHandle[StubStream.ResolveQueue(32535)] = 214;
			colorHandle[StubStream.ResolveQueue(32355)] = 215;
			colorHandle[StubStream.ResolveQueue(33615)] = 216;
			colorHandle[StubStream.ResolveQueue(33560)] = 217;
			colorHandle[StubStream.ResolveQueue(33573)] = 218;
			colorHandle[StubStream.ResolveQueue(33596)] = 219;
			colorHandle[StubStream.ResolveQueue(33628)] = 220;
			colorHandle[StubStream.ResolveQueue(32580)] = 221;
			// This is the final entry, value 222. Code that reads either table with the indexer
			// gets KeyNotFoundException for any string not added here, whereas TryGetValue reports
			// false instead.
			colorHandle[StubStream.ResolveQueue(33641)] = 222;
		}
	}
}
