/*
 * Builds the captionCount lookup, which maps the string that DiskCollection.ToggleOptions returns
 * for each integer argument to a small integer from 0 to 222. PrintNode creates a new Dictionary
 * and then runs 223 indexer assignments in a fixed order, each pairing one ToggleOptions result
 * with a literal value one higher than the line before it. Assignment through the indexer replaces
 * any existing entry, so a string that is reached more than once keeps the value from its last
 * line, and the finished table can hold fewer entries than there are lines. captionCount is static
 * state, and each run of PrintNode replaces it as a whole.
 */
using System.Collections.Generic;
using UIKit;

namespace MivaFen.Render.Xamarin.iOS
{
	internal partial class PluginService : DirectoryResolver
	{
		/// <summary>
		/// Rebuilds the table from scratch on every call and takes no input. It returns nothing:
		/// its only effect is to point captionCount at a newly filled dictionary, so entries from
		/// an earlier run do not carry over. Code that kept a reference to the earlier dictionary
		/// still sees that older instance.
		/// </summary>
		static void PrintNode()
		{
			// The dictionary uses the default string comparer, so key matching is ordinal and
			// case-sensitive, and a lookup string must equal a ToggleOptions result character for
			// character. No capacity is given, so the table grows as entries are added; this
			// affects speed, not content.
			captionCount = new Dictionary<string, int>();
			// Each value is a literal written on its line, not derived from the key or the line's
			// position. Moving lines therefore keeps every value unchanged, except where a key
			// repeats, because then the order decides which value survives. The indexer, unlike
			// Add, does not throw on a repeated key. A null key would throw ArgumentNullException.
			captionCount[DiskCollection.ToggleOptions(30750)] = 0;
			captionCount[DiskCollection.ToggleOptions(30761)] = 1;
			captionCount[DiskCollection.ToggleOptions(30774)] = 2;
			captionCount[DiskCollection.ToggleOptions(30791)] = 3;
			captionCount[DiskCollection.ToggleOptions(30812)] = 4;
			captionCount[DiskCollection.ToggleOptions(30825)] = 5;
			captionCount[DiskCollection.ToggleOptions(30840)] = 6;
			captionCount[DiskCollection.ToggleOptions(31614)] = 7;
			captionCount[DiskCollection.ToggleOptions(30880)] = 8;
			captionCount[DiskCollection.ToggleOptions(30899)] = 9;
			captionCount[DiskCollection.ToggleOptions(30920)] = 10;
			captionCount[DiskCollection.ToggleOptions(30937)] = 11;
			captionCount[DiskCollection.ToggleOptions(30946)] = 12;
			// The argument 30957 is passed again on the line that assigns 140. If ToggleOptions
			// returns the same string both times, that later line overwrites this 13, the key ends
			// at 140, and no key is left mapping to 13.
			captionCount[DiskCollection.ToggleOptions(30957)] = 13;
			captionCount[DiskCollection.ToggleOptions(30970)] = 14;
			captionCount[DiskCollection.ToggleOptions(30983)] = 15;
			captionCount[DiskCollection.ToggleOptions(30994)] = 16;
			captionCount[DiskCollection.ToggleOptions(31003)] = 17;
			captionCount[DiskCollection.ToggleOptions(31010)] = 18;
			captionCount[DiskCollection.ToggleOptions(31017)] = 19;
			captionCount[DiskCollection.ToggleOptions(31028)] = 20;
			captionCount[DiskCollection.ToggleOptions(31037)] = 21;
			captionCount[DiskCollection.ToggleOptions(31046)] = 22;
			captionCount[DiskCollection.ToggleOptions(31053)] = 23;
			captionCount[DiskCollection.ToggleOptions(31064)] = 24;
			captionCount[DiskCollection.ToggleOptions(31075)] = 25;
			captionCount[DiskCollection.ToggleOptions(31084)] = 26;
			captionCount[DiskCollection.ToggleOptions(31095)] = 27;
			captionCount[DiskCollection.ToggleOptions(31114)] = 28;
			captionCount[DiskCollection.ToggleOptions(31123)] = 29;
			captionCount[DiskCollection.ToggleOptions(31134)] = 30;
			captionCount[DiskCollection.ToggleOptions(31149)] = 31;
			captionCount[DiskCollection.ToggleOptions(31166)] = 32;
			captionCount[DiskCollection.ToggleOptions(31171)] = 33;
			captionCount[DiskCollection.ToggleOptions(31174)] = 34;
			captionCount[DiskCollection.ToggleOptions(31177)] = 35;
			captionCount[DiskCollection.ToggleOptions(31180)] = 36;
			captionCount[DiskCollection.ToggleOptions(31183)] = 37;
			captionCount[DiskCollection.ToggleOptions(31186)] = 38;
			captionCount[DiskCollection.ToggleOptions(31189)] = 39;
			// Arguments are neither increasing nor contiguous: 166 here and 163 for value 54 sit
			// among five-digit arguments. Values still rise by one per line whatever the argument
			// is.
			captionCount[DiskCollection.ToggleOptions(166)] = 40;
			captionCount[DiskCollection.ToggleOptions(31192)] = 41;
			captionCount[DiskCollection.ToggleOptions(31195)] = 42;
			captionCount[DiskCollection.ToggleOptions(31198)] = 43;
			captionCount[DiskCollection.ToggleOptions(31201)] = 44;
			captionCount[DiskCollection.ToggleOptions(31204)] = 45;
			captionCount[DiskCollection.ToggleOptions(31207)] = 46;
			captionCount[DiskCollection.ToggleOptions(31210)] = 47;
			captionCount[DiskCollection.ToggleOptions(31213)] = 48;
			captionCount[DiskCollection.ToggleOptions(31216)] = 49;
			captionCount[DiskCollection.ToggleOptions(31219)] = 50;
			captionCount[DiskCollection.ToggleOptions(31222)] = 51;
			captionCount[DiskCollection.ToggleOptions(31225)] = 52;
			captionCount[DiskCollection.ToggleOptions(31228)] = 53;
			captionCount[DiskCollection.ToggleOptions(163)] = 54;
			captionCount[DiskCollection.ToggleOptions(31231)] = 55;
			captionCount[DiskCollection.ToggleOptions(30680)] = 56;
			captionCount[DiskCollection.ToggleOptions(31234)] = 57;
			captionCount[DiskCollection.ToggleOptions(31237)] = 58;
			captionCount[DiskCollection.ToggleOptions(31240)] = 59;
			captionCount[DiskCollection.ToggleOptions(31263)] = 60;
			captionCount[DiskCollection.ToggleOptions(31282)] = 61;
			captionCount[DiskCollection.ToggleOptions(31307)] = 62;
			captionCount[DiskCollection.ToggleOptions(31330)] = 63;
			captionCount[DiskCollection.ToggleOptions(32036)] = 64;
			captionCount[DiskCollection.ToggleOptions(31370)] = 65;
			captionCount[DiskCollection.ToggleOptions(31373)] = 66;
			captionCount[DiskCollection.ToggleOptions(30689)] = 67;
			captionCount[DiskCollection.ToggleOptions(31376)] = 68;
			captionCount[DiskCollection.ToggleOptions(31379)] = 69;
			captionCount[DiskCollection.ToggleOptions(31382)] = 70;
			captionCount[DiskCollection.ToggleOptions(31385)] = 71;
			captionCount[DiskCollection.ToggleOptions(30698)] = 72;
			captionCount[DiskCollection.ToggleOptions(31388)] = 73;
			captionCount[DiskCollection.ToggleOptions(31391)] = 74;
			captionCount[DiskCollection.ToggleOptions(31394)] = 75;
			captionCount[DiskCollection.ToggleOptions(30686)] = 76;
			captionCount[DiskCollection.ToggleOptions(30683)] = 77;
			captionCount[DiskCollection.ToggleOptions(31397)] = 78;
			captionCount[DiskCollection.ToggleOptions(31400)] = 79;
			captionCount[DiskCollection.ToggleOptions(31403)] = 80;
			captionCount[DiskCollection.ToggleOptions(31406)] = 81;
			captionCount[DiskCollection.ToggleOptions(31409)] = 82;
			captionCount[DiskCollection.ToggleOptions(31412)] = 83;
			captionCount[DiskCollection.ToggleOptions(31415)] = 84;
			captionCount[DiskCollection.ToggleOptions(31418)] = 85;
			captionCount[DiskCollection.ToggleOptions(30692)] = 86;
			captionCount[DiskCollection.ToggleOptions(31421)] = 87;
			captionCount[DiskCollection.ToggleOptions(31424)] = 88;
			captionCount[DiskCollection.ToggleOptions(30695)] = 89;
			captionCount[DiskCollection.ToggleOptions(31427)] = 90;
			captionCount[DiskCollection.ToggleOptions(31430)] = 91;
			captionCount[DiskCollection.ToggleOptions(31449)] = 92;
			captionCount[DiskCollection.ToggleOptions(31456)] = 93;
			captionCount[DiskCollection.ToggleOptions(31477)] = 94;
			// First of seven lines that pass 31848, with values 95, 97, 109, 111, 112, 117 and
			// 125. When ToggleOptions returns the same string for the same argument, each of these
			// lines overwrites the one before. That key then finishes at 125, and none of the
			// other six values is reachable through any key.
			captionCount[DiskCollection.ToggleOptions(31848)] = 95;
			// The argument 37822 differs from the 31848 on the lines around it, so value 96 lands
			// on its own key and is not overwritten by the 31848 sequence.
			captionCount[DiskCollection.ToggleOptions(37822)] = 96;
			// Second 31848 line. It replaces the 95 set two lines up with 97 when the string
			// repeats.
			captionCount[DiskCollection.ToggleOptions(31848)] = 97;
			captionCount[DiskCollection.ToggleOptions(31861)] = 98;
			captionCount[DiskCollection.ToggleOptions(31569)] = 99;
			captionCount[DiskCollection.ToggleOptions(31890)] = 100;
			captionCount[DiskCollection.ToggleOptions(31971)] = 101;
			captionCount[DiskCollection.ToggleOptions(31768)] = 102;
			captionCount[DiskCollection.ToggleOptions(31781)] = 103;
			captionCount[DiskCollection.ToggleOptions(32058)] = 104;
			captionCount[DiskCollection.ToggleOptions(31988)] = 105;
			captionCount[DiskCollection.ToggleOptions(33082)] = 106;
			captionCount[DiskCollection.ToggleOptions(31689)] = 107;
			captionCount[DiskCollection.ToggleOptions(32290)] = 108;
			// Third 31848 line. The key now holds 109, and the next two 31848 lines follow at
			// once, moving it to 111 and then 112.
			captionCount[DiskCollection.ToggleOptions(31848)] = 109;
			captionCount[DiskCollection.ToggleOptions(33195)] = 110;
			captionCount[DiskCollection.ToggleOptions(31848)] = 111;
			captionCount[DiskCollection.ToggleOptions(31848)] = 112;
			captionCount[DiskCollection.ToggleOptions(31351)] = 113;
			captionCount[DiskCollection.ToggleOptions(30859)] = 114;
			captionCount[DiskCollection.ToggleOptions(31637)] = 115;
			captionCount[DiskCollection.ToggleOptions(31915)] = 116;
			// Sixth 31848 line, setting 117. Only the line for 125 can still change this key after
			// this point.
			captionCount[DiskCollection.ToggleOptions(31848)] = 117;
			captionCount[DiskCollection.ToggleOptions(31755)] = 118;
			captionCount[DiskCollection.ToggleOptions(32223)] = 119;
			captionCount[DiskCollection.ToggleOptions(32079)] = 120;
			captionCount[DiskCollection.ToggleOptions(32443)] = 121;
			captionCount[DiskCollection.ToggleOptions(33547)] = 122;
			captionCount[DiskCollection.ToggleOptions(31716)] = 123;
			captionCount[DiskCollection.ToggleOptions(32368)] = 124;
			// Last 31848 line, so under repeatable ToggleOptions results 125 is the value this key
			// keeps after the method returns. Deleting this line would leave the key at 117
			// instead.
			captionCount[DiskCollection.ToggleOptions(31848)] = 125;
			captionCount[DiskCollection.ToggleOptions(33660)] = 126;
			captionCount[DiskCollection.ToggleOptions(33176)] = 127;
			captionCount[DiskCollection.ToggleOptions(31498)] = 128;
			captionCount[DiskCollection.ToggleOptions(31519)] = 129;
			captionCount[DiskCollection.ToggleOptions(31528)] = 130;
			captionCount[DiskCollection.ToggleOptions(31597)] = 131;
			captionCount[DiskCollection.ToggleOptions(31562)] = 132;
			captionCount[DiskCollection.ToggleOptions(32548)] = 133;
			captionCount[DiskCollection.ToggleOptions(31582)] = 134;
			captionCount[DiskCollection.ToggleOptions(32133)] = 135;
			captionCount[DiskCollection.ToggleOptions(32724)] = 136;
			captionCount[DiskCollection.ToggleOptions(32241)] = 137;
			captionCount[DiskCollection.ToggleOptions(31662)] = 138;
			captionCount[DiskCollection.ToggleOptions(32417)] = 139;
			// Second use of 30957. As the later of the two lines, it replaces the 13 assigned near
			// the top, so the key ends at 140. Moving this line above that earlier one would
			// reverse the outcome and leave 13.
			captionCount[DiskCollection.ToggleOptions(30957)] = 140;
			captionCount[DiskCollection.ToggleOptions(32641)] = 141;
			captionCount[DiskCollection.ToggleOptions(32090)] = 142;
			captionCount[DiskCollection.ToggleOptions(32567)] = 143;
			captionCount[DiskCollection.ToggleOptions(32484)] = 144;
			captionCount[DiskCollection.ToggleOptions(32618)] = 145;
			captionCount[DiskCollection.ToggleOptions(32697)] = 146;
			captionCount[DiskCollection.ToggleOptions(32047)] = 147;
			captionCount[DiskCollection.ToggleOptions(32438)] = 148;
			captionCount[DiskCollection.ToggleOptions(31829)] = 149;
			captionCount[DiskCollection.ToggleOptions(31800)] = 150;
			captionCount[DiskCollection.ToggleOptions(32159)] = 151;
			captionCount[DiskCollection.ToggleOptions(32394)] = 152;
			captionCount[DiskCollection.ToggleOptions(32295)] = 153;
			captionCount[DiskCollection.ToggleOptions(31942)] = 154;
			captionCount[DiskCollection.ToggleOptions(32514)] = 155;
			captionCount[DiskCollection.ToggleOptions(32469)] = 156;
			captionCount[DiskCollection.ToggleOptions(32591)] = 157;
			// The arguments from the 140 line down to the end do not repeat any argument seen
			// before. Each of these lines therefore keeps its own value, unless ToggleOptions maps
			// different arguments to equal strings.
			captionCount[DiskCollection.ToggleOptions(32011)] = 158;
			captionCount[DiskCollection.ToggleOptions(32798)] = 159;
			captionCount[DiskCollection.ToggleOptions(32743)] = 160;
			captionCount[DiskCollection.ToggleOptions(32756)] = 161;
			captionCount[DiskCollection.ToggleOptions(32822)] = 162;
			captionCount[DiskCollection.ToggleOptions(32779)] = 163;
			captionCount[DiskCollection.ToggleOptions(32811)] = 164;
			captionCount[DiskCollection.ToggleOptions(32236)] = 165;
			captionCount[DiskCollection.ToggleOptions(32835)] = 166;
			captionCount[DiskCollection.ToggleOptions(32907)] = 167;
			captionCount[DiskCollection.ToggleOptions(32852)] = 168;
			captionCount[DiskCollection.ToggleOptions(32865)] = 169;
			captionCount[DiskCollection.ToggleOptions(32888)] = 170;
			captionCount[DiskCollection.ToggleOptions(32975)] = 171;
			captionCount[DiskCollection.ToggleOptions(32920)] = 172;
			captionCount[DiskCollection.ToggleOptions(32933)] = 173;
			captionCount[DiskCollection.ToggleOptions(32956)] = 174;
			captionCount[DiskCollection.ToggleOptions(32462)] = 175;
			captionCount[DiskCollection.ToggleOptions(32988)] = 176;
			captionCount[DiskCollection.ToggleOptions(33056)] = 177;
			captionCount[DiskCollection.ToggleOptions(33001)] = 178;
			captionCount[DiskCollection.ToggleOptions(33014)] = 179;
			captionCount[DiskCollection.ToggleOptions(33069)] = 180;
			captionCount[DiskCollection.ToggleOptions(33037)] = 181;
			captionCount[DiskCollection.ToggleOptions(32680)] = 182;
			captionCount[DiskCollection.ToggleOptions(32277)] = 183;
			captionCount[DiskCollection.ToggleOptions(33150)] = 184;
			captionCount[DiskCollection.ToggleOptions(33095)] = 185;
			captionCount[DiskCollection.ToggleOptions(33108)] = 186;
			captionCount[DiskCollection.ToggleOptions(33131)] = 187;
			captionCount[DiskCollection.ToggleOptions(33163)] = 188;
			captionCount[DiskCollection.ToggleOptions(32503)] = 189;
			captionCount[DiskCollection.ToggleOptions(32373)] = 190;
			captionCount[DiskCollection.ToggleOptions(33263)] = 191;
			captionCount[DiskCollection.ToggleOptions(33208)] = 192;
			captionCount[DiskCollection.ToggleOptions(33221)] = 193;
			captionCount[DiskCollection.ToggleOptions(33287)] = 194;
			captionCount[DiskCollection.ToggleOptions(33244)] = 195;
			captionCount[DiskCollection.ToggleOptions(33276)] = 196;
			captionCount[DiskCollection.ToggleOptions(32320)] = 197;
			captionCount[DiskCollection.ToggleOptions(33300)] = 198;
			captionCount[DiskCollection.ToggleOptions(33372)] = 199;
			captionCount[DiskCollection.ToggleOptions(33317)] = 200;
			captionCount[DiskCollection.ToggleOptions(33330)] = 201;
			captionCount[DiskCollection.ToggleOptions(33353)] = 202;
			captionCount[DiskCollection.ToggleOptions(33440)] = 203;
			captionCount[DiskCollection.ToggleOptions(33385)] = 204;
			captionCount[DiskCollection.ToggleOptions(33398)] = 205;
			captionCount[DiskCollection.ToggleOptions(33421)] = 206;
			captionCount[DiskCollection.ToggleOptions(32673)] = 207;
			captionCount[DiskCollection.ToggleOptions(33453)] = 208;
			captionCount[DiskCollection.ToggleOptions(33521)] = 209;
			captionCount[DiskCollection.ToggleOptions(33466)] = 210;
			captionCount[DiskCollection.ToggleOptions(33479)] = 211;
			captionCount[DiskCollection.ToggleOptions(33534)] = 212;
			captionCount[DiskCollection.ToggleOptions(33502)] = 213;
			captionCount[DiskCollection.ToggleOptions(32535)] = 214;
			captionCount[DiskCollection.ToggleOptions(32355)] = 215;
			captionCount[DiskCollection.ToggleOptions(33615)] = 216;
			captionCount[DiskCollection.ToggleOptions(33560)] = 217;
			captionCount[DiskCollection.ToggleOptions(33573)] = 218;
			captionCount[DiskCollection.ToggleOptions(33596)] = 219;
			captionCount[DiskCollection.ToggleOptions(33628)] = 220;
			captionCount[DiskCollection.ToggleOptions(32580)] = 221;
			// Final assignment, closing the value range at 222 after 223 lines. 31848 is passed
			// seven times and 30957 twice, which leaves 216 distinct arguments. The finished table
			// therefore holds at most 216 entries, and fewer if different arguments yield equal
			// strings.
			captionCount[DiskCollection.ToggleOptions(33641)] = 222;
		}
    }
}
