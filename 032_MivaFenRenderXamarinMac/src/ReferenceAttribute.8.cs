/*
 * Fills the shared static dictionary handlerPosition, mapping each string that
 * PageConverter.PublishPlugin returns for a fixed integer argument to a position number from 0 to
 * 222. AddGroup is the file's one method. It creates a new dictionary, points the field at it, and
 * then writes 223 entries in a single pass. Each position value is the literal written in its
 * statement and follows statement order, not argument order. The map is filled in place after the
 * field already refers to it, so the finished table exists once AddGroup returns.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Mac
{
	internal partial class ReferenceAttribute : NodeTable
	{
		/// <summary>
		/// Takes no input and returns nothing; its whole effect is to replace handlerPosition.
		/// Calling it again discards the earlier dictionary and builds a new one. If PublishPlugin
		/// returns the same strings each time, the contents come out equal, but any reference kept
		/// to the old dictionary still sees the old object.
		/// </summary>
		private static void AddGroup()
		{
			// A default string Dictionary compares keys by ordinal, case-sensitive equality, so a
			// lookup must use exactly the string PublishPlugin returned. The field is assigned
			// before any entry is written. A null key from PublishPlugin would throw
			// ArgumentNullException and leave this new map partly filled.
			handlerPosition = new Dictionary<string, int>();
			// The indexer setter is used rather than Add, so an existing key gets its value
			// replaced instead of throwing ArgumentException. Each statement therefore wins over
			// every earlier statement that produced an equal string. Positions start at 0 here and
			// rise by one per statement.
			handlerPosition[PageConverter.PublishPlugin(30750)] = 0;
			handlerPosition[PageConverter.PublishPlugin(30761)] = 1;
			handlerPosition[PageConverter.PublishPlugin(30774)] = 2;
			handlerPosition[PageConverter.PublishPlugin(30791)] = 3;
			handlerPosition[PageConverter.PublishPlugin(30812)] = 4;
			handlerPosition[PageConverter.PublishPlugin(30825)] = 5;
			handlerPosition[PageConverter.PublishPlugin(30840)] = 6;
			// Arguments do not rise in step with positions; 31614 sits here between 30840 and
			// 30880. Only the literal on the right sets the position. Reordering statements
			// without changing their literals leaves lookups unchanged, except where two
			// statements share a key and the later one decides.
			handlerPosition[PageConverter.PublishPlugin(31614)] = 7;
			handlerPosition[PageConverter.PublishPlugin(30880)] = 8;
			handlerPosition[PageConverter.PublishPlugin(30899)] = 9;
			handlerPosition[PageConverter.PublishPlugin(30920)] = 10;
			handlerPosition[PageConverter.PublishPlugin(30937)] = 11;
			handlerPosition[PageConverter.PublishPlugin(30946)] = 12;
			handlerPosition[PageConverter.PublishPlugin(30957)] = 13;
			handlerPosition[PageConverter.PublishPlugin(30970)] = 14;
			handlerPosition[PageConverter.PublishPlugin(30983)] = 15;
			handlerPosition[PageConverter.PublishPlugin(30994)] = 16;
			handlerPosition[PageConverter.PublishPlugin(31003)] = 17;
			handlerPosition[PageConverter.PublishPlugin(31010)] = 18;
			handlerPosition[PageConverter.PublishPlugin(31017)] = 19;
			handlerPosition[PageConverter.PublishPlugin(31028)] = 20;
			handlerPosition[PageConverter.PublishPlugin(31037)] = 21;
			handlerPosition[PageConverter.PublishPlugin(31046)] = 22;
			handlerPosition[PageConverter.PublishPlugin(31053)] = 23;
			handlerPosition[PageConverter.PublishPlugin(31064)] = 24;
			handlerPosition[PageConverter.PublishPlugin(31075)] = 25;
			handlerPosition[PageConverter.PublishPlugin(31084)] = 26;
			handlerPosition[PageConverter.PublishPlugin(31095)] = 27;
			handlerPosition[PageConverter.PublishPlugin(31114)] = 28;
			handlerPosition[PageConverter.PublishPlugin(31123)] = 29;
			handlerPosition[PageConverter.PublishPlugin(31134)] = 30;
			handlerPosition[PageConverter.PublishPlugin(31149)] = 31;
			handlerPosition[PageConverter.PublishPlugin(31166)] = 32;
			handlerPosition[PageConverter.PublishPlugin(31171)] = 33;
			handlerPosition[PageConverter.PublishPlugin(31174)] = 34;
			handlerPosition[PageConverter.PublishPlugin(31177)] = 35;
			handlerPosition[PageConverter.PublishPlugin(31180)] = 36;
			handlerPosition[PageConverter.PublishPlugin(31183)] = 37;
			handlerPosition[PageConverter.PublishPlugin(31186)] = 38;
			handlerPosition[PageConverter.PublishPlugin(31189)] = 39;
			// Small arguments such as 166 here and 163 at position 54 are mixed into the run; this
			// method handles them no differently from the larger ones.
			handlerPosition[PageConverter.PublishPlugin(166)] = 40;
			handlerPosition[PageConverter.PublishPlugin(31192)] = 41;
			handlerPosition[PageConverter.PublishPlugin(31195)] = 42;
			handlerPosition[PageConverter.PublishPlugin(31198)] = 43;
			handlerPosition[PageConverter.PublishPlugin(31201)] = 44;
			handlerPosition[PageConverter.PublishPlugin(31204)] = 45;
			handlerPosition[PageConverter.PublishPlugin(31207)] = 46;
			handlerPosition[PageConverter.PublishPlugin(31210)] = 47;
			handlerPosition[PageConverter.PublishPlugin(31213)] = 48;
			handlerPosition[PageConverter.PublishPlugin(31216)] = 49;
			handlerPosition[PageConverter.PublishPlugin(31219)] = 50;
			handlerPosition[PageConverter.PublishPlugin(31222)] = 51;
			handlerPosition[PageConverter.PublishPlugin(31225)] = 52;
			handlerPosition[PageConverter.PublishPlugin(31228)] = 53;
			handlerPosition[PageConverter.PublishPlugin(163)] = 54;
			handlerPosition[PageConverter.PublishPlugin(31231)] = 55;
			// 30680 and its close neighbours 30683, 30686, 30689, 30692, 30695 and 30698 are
			// scattered between positions 56 and 89 rather than grouped, again with the literal
			// alone deciding each value.
			handlerPosition[PageConverter.PublishPlugin(30680)] = 56;
			handlerPosition[PageConverter.PublishPlugin(31234)] = 57;
			handlerPosition[PageConverter.PublishPlugin(31237)] = 58;
			handlerPosition[PageConverter.PublishPlugin(31240)] = 59;
			handlerPosition[PageConverter.PublishPlugin(31263)] = 60;
			handlerPosition[PageConverter.PublishPlugin(31282)] = 61;
			handlerPosition[PageConverter.PublishPlugin(31307)] = 62;
			handlerPosition[PageConverter.PublishPlugin(31330)] = 63;
			handlerPosition[PageConverter.PublishPlugin(32036)] = 64;
			handlerPosition[PageConverter.PublishPlugin(31370)] = 65;
			handlerPosition[PageConverter.PublishPlugin(31373)] = 66;
			handlerPosition[PageConverter.PublishPlugin(30689)] = 67;
			handlerPosition[PageConverter.PublishPlugin(31376)] = 68;
			handlerPosition[PageConverter.PublishPlugin(31379)] = 69;
			handlerPosition[PageConverter.PublishPlugin(31382)] = 70;
			handlerPosition[PageConverter.PublishPlugin(31385)] = 71;
			handlerPosition[PageConverter.PublishPlugin(30698)] = 72;
			handlerPosition[PageConverter.PublishPlugin(31388)] = 73;
			handlerPosition[PageConverter.PublishPlugin(31391)] = 74;
			handlerPosition[PageConverter.PublishPlugin(31394)] = 75;
			handlerPosition[PageConverter.PublishPlugin(30686)] = 76;
			handlerPosition[PageConverter.PublishPlugin(30683)] = 77;
			handlerPosition[PageConverter.PublishPlugin(31397)] = 78;
			handlerPosition[PageConverter.PublishPlugin(31400)] = 79;
			handlerPosition[PageConverter.PublishPlugin(31403)] = 80;
			handlerPosition[PageConverter.PublishPlugin(31406)] = 81;
			handlerPosition[PageConverter.PublishPlugin(31409)] = 82;
			handlerPosition[PageConverter.PublishPlugin(31412)] = 83;
			handlerPosition[PageConverter.PublishPlugin(31415)] = 84;
			handlerPosition[PageConverter.PublishPlugin(31418)] = 85;
			handlerPosition[PageConverter.PublishPlugin(30692)] = 86;
			handlerPosition[PageConverter.PublishPlugin(31421)] = 87;
			handlerPosition[PageConverter.PublishPlugin(31424)] = 88;
			handlerPosition[PageConverter.PublishPlugin(30695)] = 89;
			handlerPosition[PageConverter.PublishPlugin(31427)] = 90;
			handlerPosition[PageConverter.PublishPlugin(31430)] = 91;
			handlerPosition[PageConverter.PublishPlugin(31449)] = 92;
			handlerPosition[PageConverter.PublishPlugin(31456)] = 93;
			handlerPosition[PageConverter.PublishPlugin(31477)] = 94;
			// Argument 31848 is passed seven times, for positions 95, 97, 109, 111, 112, 117 and
			// 125. If PublishPlugin returns one string for all those calls, they share one key. It
			// holds 95 after this statement and 97 after the next, and it ends at 125, so the
			// earlier six numbers never appear as values in the finished map.
			handlerPosition[PageConverter.PublishPlugin(31848)] = 95;
			handlerPosition[PageConverter.PublishPlugin(37822)] = 96;
			// Second use of 31848; under that condition this replaces the 95 set two statements
			// earlier.
			handlerPosition[PageConverter.PublishPlugin(31848)] = 97;
			handlerPosition[PageConverter.PublishPlugin(31861)] = 98;
			handlerPosition[PageConverter.PublishPlugin(31569)] = 99;
			handlerPosition[PageConverter.PublishPlugin(31890)] = 100;
			handlerPosition[PageConverter.PublishPlugin(31971)] = 101;
			handlerPosition[PageConverter.PublishPlugin(31768)] = 102;
			handlerPosition[PageConverter.PublishPlugin(31781)] = 103;
			handlerPosition[PageConverter.PublishPlugin(32058)] = 104;
			handlerPosition[PageConverter.PublishPlugin(31988)] = 105;
			handlerPosition[PageConverter.PublishPlugin(33082)] = 106;
			handlerPosition[PageConverter.PublishPlugin(31689)] = 107;
			handlerPosition[PageConverter.PublishPlugin(32290)] = 108;
			// Positions 109, 111 and 112 for 31848 follow close together, each replacing the value
			// the previous one stored under the same condition.
			handlerPosition[PageConverter.PublishPlugin(31848)] = 109;
			handlerPosition[PageConverter.PublishPlugin(33195)] = 110;
			handlerPosition[PageConverter.PublishPlugin(31848)] = 111;
			handlerPosition[PageConverter.PublishPlugin(31848)] = 112;
			handlerPosition[PageConverter.PublishPlugin(31351)] = 113;
			handlerPosition[PageConverter.PublishPlugin(30859)] = 114;
			handlerPosition[PageConverter.PublishPlugin(31637)] = 115;
			handlerPosition[PageConverter.PublishPlugin(31915)] = 116;
			handlerPosition[PageConverter.PublishPlugin(31848)] = 117;
			handlerPosition[PageConverter.PublishPlugin(31755)] = 118;
			handlerPosition[PageConverter.PublishPlugin(32223)] = 119;
			handlerPosition[PageConverter.PublishPlugin(32079)] = 120;
			handlerPosition[PageConverter.PublishPlugin(32443)] = 121;
			handlerPosition[PageConverter.PublishPlugin(33547)] = 122;
			handlerPosition[PageConverter.PublishPlugin(31716)] = 123;
			handlerPosition[PageConverter.PublishPlugin(32368)] = 124;
			// Last of the seven 31848 statements, so under that condition 125 is what a lookup of
			// that string returns.
			handlerPosition[PageConverter.PublishPlugin(31848)] = 125;
			handlerPosition[PageConverter.PublishPlugin(33660)] = 126;
			handlerPosition[PageConverter.PublishPlugin(33176)] = 127;
			handlerPosition[PageConverter.PublishPlugin(31498)] = 128;
			handlerPosition[PageConverter.PublishPlugin(31519)] = 129;
			handlerPosition[PageConverter.PublishPlugin(31528)] = 130;
			handlerPosition[PageConverter.PublishPlugin(31597)] = 131;
			handlerPosition[PageConverter.PublishPlugin(31562)] = 132;
			handlerPosition[PageConverter.PublishPlugin(32548)] = 133;
			handlerPosition[PageConverter.PublishPlugin(31582)] = 134;
			handlerPosition[PageConverter.PublishPlugin(32133)] = 135;
			handlerPosition[PageConverter.PublishPlugin(32724)] = 136;
			handlerPosition[PageConverter.PublishPlugin(32241)] = 137;
			handlerPosition[PageConverter.PublishPlugin(31662)] = 138;
			handlerPosition[PageConverter.PublishPlugin(32417)] = 139;
			// Argument 30957 was already used for position 13, so if both calls give the same
			// string this replaces 13 with 140. Suppose each argument maps to one string and
			// different arguments map to different strings. Then the map ends with 216 entries:
			// 223 statements minus six repeats of 31848 and one repeat of 30957.
			handlerPosition[PageConverter.PublishPlugin(30957)] = 140;
			handlerPosition[PageConverter.PublishPlugin(32641)] = 141;
			handlerPosition[PageConverter.PublishPlugin(32090)] = 142;
			handlerPosition[PageConverter.PublishPlugin(32567)] = 143;
			handlerPosition[PageConverter.PublishPlugin(32484)] = 144;
			handlerPosition[PageConverter.PublishPlugin(32618)] = 145;
			handlerPosition[PageConverter.PublishPlugin(32697)] = 146;
			handlerPosition[PageConverter.PublishPlugin(32047)] = 147;
			handlerPosition[PageConverter.PublishPlugin(32438)] = 148;
			handlerPosition[PageConverter.PublishPlugin(31829)] = 149;
			handlerPosition[PageConverter.PublishPlugin(31800)] = 150;
			handlerPosition[PageConverter.PublishPlugin(32159)] = 151;
			handlerPosition[PageConverter.PublishPlugin(32394)] = 152;
			handlerPosition[PageConverter.PublishPlugin(32295)] = 153;
			handlerPosition[PageConverter.PublishPlugin(31942)] = 154;
			handlerPosition[PageConverter.PublishPlugin(32514)] = 155;
			handlerPosition[PageConverter.PublishPlugin(32469)] = 156;
			handlerPosition[PageConverter.PublishPlugin(32591)] = 157;
			handlerPosition[PageConverter.PublishPlugin(32011)] = 158;
			handlerPosition[PageConverter.PublishPlugin(32798)] = 159;
			handlerPosition[PageConverter.PublishPlugin(32743)] = 160;
			handlerPosition[PageConverter.PublishPlugin(32756)] = 161;
			handlerPosition[PageConverter.PublishPlugin(32822)] = 162;
			handlerPosition[PageConverter.PublishPlugin(32779)] = 163;
			handlerPosition[PageConverter.PublishPlugin(32811)] = 164;
			handlerPosition[PageConverter.PublishPlugin(32236)] = 165;
			handlerPosition[PageConverter.PublishPlugin(32835)] = 166;
			handlerPosition[PageConverter.PublishPlugin(32907)] = 167;
			handlerPosition[PageConverter.PublishPlugin(32852)] = 168;
			handlerPosition[PageConverter.PublishPlugin(32865)] = 169;
			handlerPosition[PageConverter.PublishPlugin(32888)] = 170;
			handlerPosition[PageConverter.PublishPlugin(32975)] = 171;
			handlerPosition[PageConverter.PublishPlugin(32920)] = 172;
			handlerPosition[PageConverter.PublishPlugin(32933)] = 173;
			handlerPosition[PageConverter.PublishPlugin(32956)] = 174;
			handlerPosition[PageConverter.PublishPlugin(32462)] = 175;
			handlerPosition[PageConverter.PublishPlugin(32988)] = 176;
			handlerPosition[PageConverter.PublishPlugin(33056)] = 177;
			handlerPosition[PageConverter.PublishPlugin(33001)] = 178;
			handlerPosition[PageConverter.PublishPlugin(33014)] = 179;
			handlerPosition[PageConverter.PublishPlugin(33069)] = 180;
			handlerPosition[PageConverter.PublishPlugin(33037)] = 181;
			handlerPosition[PageConverter.PublishPlugin(32680)] = 182;
			handlerPosition[PageConverter.PublishPlugin(32277)] = 183;
			handlerPosition[PageConverter.PublishPlugin(33150)] = 184;
			handlerPosition[PageConverter.PublishPlugin(33095)] = 185;
			handlerPosition[PageConverter.PublishPlugin(33108)] = 186;
			handlerPosition[PageConverter.PublishPlugin(33131)] = 187;
			handlerPosition[PageConverter.PublishPlugin(33163)] = 188;
			handlerPosition[PageConverter.PublishPlugin(32503)] = 189;
			handlerPosition[PageConverter.PublishPlugin(32373)] = 190;
			handlerPosition[PageConverter.PublishPlugin(33263)] = 191;
			handlerPosition[PageConverter.PublishPlugin(33208)] = 192;
			handlerPosition[PageConverter.PublishPlugin(33221)] = 193;
			handlerPosition[PageConverter.PublishPlugin(33287)] = 194;
			handlerPosition[PageConverter.PublishPlugin(33244)] = 195;
			handlerPosition[PageConverter.PublishPlugin(33276)] = 196;
			handlerPosition[PageConverter.PublishPlugin(32320)] = 197;
			handlerPosition[PageConverter.PublishPlugin(33300)] = 198;
			handlerPosition[PageConverter.PublishPlugin(33372)] = 199;
			handlerPosition[PageConverter.PublishPlugin(33317)] = 200;
			handlerPosition[PageConverter.PublishPlugin(33330)] = 201;
			handlerPosition[PageConverter.PublishPlugin(33353)] = 202;
			handlerPosition[PageConverter.PublishPlugin(33440)] = 203;
			handlerPosition[PageConverter.PublishPlugin(33385)] = 204;
			handlerPosition[PageConverter.PublishPlugin(33398)] = 205;
			handlerPosition[PageConverter.PublishPlugin(33421)] = 206;
			handlerPosition[PageConverter.PublishPlugin(32673)] = 207;
			handlerPosition[PageConverter.PublishPlugin(33453)] = 208;
			handlerPosition[PageConverter.PublishPlugin(33521)] = 209;
			handlerPosition[PageConverter.PublishPlugin(33466)] = 210;
			handlerPosition[PageConverter.PublishPlugin(33479)] = 211;
			handlerPosition[PageConverter.PublishPlugin(33534)] = 212;
			handlerPosition[PageConverter.PublishPlugin(33502)] = 213;
			handlerPosition[PageConverter.PublishPlugin(32535)] = 214;
			handlerPosition[PageConverter.PublishPlugin(32355)] = 215;
			handlerPosition[PageConverter.PublishPlugin(33615)] = 216;
			handlerPosition[PageConverter.PublishPlugin(33560)] = 217;
			handlerPosition[PageConverter.PublishPlugin(33573)] = 218;
			handlerPosition[PageConverter.PublishPlugin(33596)] = 219;
			handlerPosition[PageConverter.PublishPlugin(33628)] = 220;
			handlerPosition[PageConverter.PublishPlugin(32580)] = 221;
			// Highest position, 222, written by the last of the 223 statements. A new entry placed
			// after it would take 223 to continue the run. Because values are literals, nothing
			// numbers a new entry automatically, and reusing an existing literal would give two
			// keys the same position.
			handlerPosition[PageConverter.PublishPlugin(33641)] = 222;
		}
	}
}
