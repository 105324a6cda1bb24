/*
 * Builds a lookup from strings to small integers and stores it in the static outputMap field,
 * which the PluginService partial class shares. Each key is the string
 * DiskCollection.ToggleOptions returns for an integer argument. Each value is simply the entry's
 * position in the list, from 0 to 222. The map is rebuilt from scratch on every call to
 * ReplaceClient, so nothing from an earlier map carries over. The indexer is used instead of Add,
 * so a key produced more than once keeps only its last assigned value, and the final map can hold
 * fewer than 223 entries.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.iOS
{
	internal partial class PluginService : DirectoryResolver
	{
		/// <summary>
		/// Takes no input and returns nothing; its only effect is the new dictionary it leaves in
		/// outputMap. A new instance is swapped in rather than the old one being cleared. Any
		/// caller still holding a reference to the previous dictionary therefore keeps seeing the
		/// old contents.
		/// </summary>
		private static void ReplaceClient()
		{
			// No comparer is passed, so lookups use default string equality, which is ordinal and
			// case-sensitive: keys that differ only in letter case are separate entries. The field
			// is assigned before any entry is added. If a ToggleOptions call throws, or returns
			// null so that the indexer throws ArgumentNullException, outputMap is left holding a
			// partly filled map.
			outputMap = new Dictionary<string, int>();
			// Each line pairs one ToggleOptions result with the next integer in sequence. The
			// value is a literal that does not depend on the argument, so adding a line changes no
			// other entry's value. Reusing an argument that already appears changes what that key
			// maps to.
			outputMap[DiskCollection.ToggleOptions(30750)] = 0;
			outputMap[DiskCollection.ToggleOptions(30761)] = 1;
			outputMap[DiskCollection.ToggleOptions(30774)] = 2;
			outputMap[DiskCollection.ToggleOptions(30791)] = 3;
			outputMap[DiskCollection.ToggleOptions(30812)] = 4;
			outputMap[DiskCollection.ToggleOptions(30825)] = 5;
			outputMap[DiskCollection.ToggleOptions(30840)] = 6;
			outputMap[DiskCollection.ToggleOptions(31614)] = 7;
			outputMap[DiskCollection.ToggleOptions(30880)] = 8;
			outputMap[DiskCollection.ToggleOptions(30899)] = 9;
			outputMap[DiskCollection.ToggleOptions(30920)] = 10;
			outputMap[DiskCollection.ToggleOptions(30937)] = 11;
			outputMap[DiskCollection.ToggleOptions(30946)] = 12;
			// The argument 30957 is passed again further down, with value 140. If both calls
			// return the same string, that later write replaces this one and the key ends mapped
			// to 140, not 13.
			outputMap[DiskCollection.ToggleOptions(30957)] = 13;
			outputMap[DiskCollection.ToggleOptions(30970)] = 14;
			outputMap[DiskCollection.ToggleOptions(30983)] = 15;
			outputMap[DiskCollection.ToggleOptions(30994)] = 16;
			outputMap[DiskCollection.ToggleOptions(31003)] = 17;
			outputMap[DiskCollection.ToggleOptions(31010)] = 18;
			outputMap[DiskCollection.ToggleOptions(31017)] = 19;
			outputMap[DiskCollection.ToggleOptions(31028)] = 20;
			outputMap[DiskCollection.ToggleOptions(31037)] = 21;
			outputMap[DiskCollection.ToggleOptions(31046)] = 22;
			outputMap[DiskCollection.ToggleOptions(31053)] = 23;
			outputMap[DiskCollection.ToggleOptions(31064)] = 24;
			outputMap[DiskCollection.ToggleOptions(31075)] = 25;
			outputMap[DiskCollection.ToggleOptions(31084)] = 26;
			outputMap[DiskCollection.ToggleOptions(31095)] = 27;
			outputMap[DiskCollection.ToggleOptions(31114)] = 28;
			outputMap[DiskCollection.ToggleOptions(31123)] = 29;
			outputMap[DiskCollection.ToggleOptions(31134)] = 30;
			outputMap[DiskCollection.ToggleOptions(31149)] = 31;
			outputMap[DiskCollection.ToggleOptions(31166)] = 32;
			outputMap[DiskCollection.ToggleOptions(31171)] = 33;
			outputMap[DiskCollection.ToggleOptions(31174)] = 34;
			outputMap[DiskCollection.ToggleOptions(31177)] = 35;
			outputMap[DiskCollection.ToggleOptions(31180)] = 36;
			outputMap[DiskCollection.ToggleOptions(31183)] = 37;
			outputMap[DiskCollection.ToggleOptions(31186)] = 38;
			outputMap[DiskCollection.ToggleOptions(31189)] = 39;
			// The arguments are not in ascending order; 166 here and 163 below sit among much
			// larger arguments. Argument order has no bearing on the values, which follow line
			// order only.
			outputMap[DiskCollection.ToggleOptions(166)] = 40;
			outputMap[DiskCollection.ToggleOptions(31192)] = 41;
			outputMap[DiskCollection.ToggleOptions(31195)] = 42;
			outputMap[DiskCollection.ToggleOptions(31198)] = 43;
			outputMap[DiskCollection.ToggleOptions(31201)] = 44;
			outputMap[DiskCollection.ToggleOptions(31204)] = 45;
			outputMap[DiskCollection.ToggleOptions(31207)] = 46;
			outputMap[DiskCollection.ToggleOptions(31210)] = 47;
			outputMap[DiskCollection.ToggleOptions(31213)] = 48;
			outputMap[DiskCollection.ToggleOptions(31216)] = 49;
			outputMap[DiskCollection.ToggleOptions(31219)] = 50;
			outputMap[DiskCollection.ToggleOptions(31222)] = 51;
			outputMap[DiskCollection.ToggleOptions(31225)] = 52;
			outputMap[DiskCollection.ToggleOptions(31228)] = 53;
			outputMap[DiskCollection.ToggleOptions(163)] = 54;
			outputMap[DiskCollection.ToggleOptions(31231)] = 55;
			outputMap[DiskCollection.ToggleOptions(30680)] = 56;
			outputMap[DiskCollection.ToggleOptions(31234)] = 57;
			outputMap[DiskCollection.ToggleOptions(31237)] = 58;
			outputMap[DiskCollection.ToggleOptions(31240)] = 59;
			outputMap[DiskCollection.ToggleOptions(31263)] = 60;
			outputMap[DiskCollection.ToggleOptions(31282)] = 61;
			outputMap[DiskCollection.ToggleOptions(31307)] = 62;
			outputMap[DiskCollection.ToggleOptions(31330)] = 63;
			outputMap[DiskCollection.ToggleOptions(32036)] = 64;
			outputMap[DiskCollection.ToggleOptions(31370)] = 65;
			outputMap[DiskCollection.ToggleOptions(31373)] = 66;
			outputMap[DiskCollection.ToggleOptions(30689)] = 67;
			outputMap[DiskCollection.ToggleOptions(31376)] = 68;
			outputMap[DiskCollection.ToggleOptions(31379)] = 69;
			outputMap[DiskCollection.ToggleOptions(31382)] = 70;
			outputMap[DiskCollection.ToggleOptions(31385)] = 71;
			outputMap[DiskCollection.ToggleOptions(30698)] = 72;
			outputMap[DiskCollection.ToggleOptions(31388)] = 73;
			outputMap[DiskCollection.ToggleOptions(31391)] = 74;
			outputMap[DiskCollection.ToggleOptions(31394)] = 75;
			outputMap[DiskCollection.ToggleOptions(30686)] = 76;
			outputMap[DiskCollection.ToggleOptions(30683)] = 77;
			outputMap[DiskCollection.ToggleOptions(31397)] = 78;
			outputMap[DiskCollection.ToggleOptions(31400)] = 79;
			outputMap[DiskCollection.ToggleOptions(31403)] = 80;
			outputMap[DiskCollection.ToggleOptions(31406)] = 81;
			outputMap[DiskCollection.ToggleOptions(31409)] = 82;
			outputMap[DiskCollection.ToggleOptions(31412)] = 83;
			outputMap[DiskCollection.ToggleOptions(31415)] = 84;
			outputMap[DiskCollection.ToggleOptions(31418)] = 85;
			outputMap[DiskCollection.ToggleOptions(30692)] = 86;
			outputMap[DiskCollection.ToggleOptions(31421)] = 87;
			outputMap[DiskCollection.ToggleOptions(31424)] = 88;
			outputMap[DiskCollection.ToggleOptions(30695)] = 89;
			outputMap[DiskCollection.ToggleOptions(31427)] = 90;
			outputMap[DiskCollection.ToggleOptions(31430)] = 91;
			outputMap[DiskCollection.ToggleOptions(31449)] = 92;
			outputMap[DiskCollection.ToggleOptions(31456)] = 93;
			outputMap[DiskCollection.ToggleOptions(31477)] = 94;
			// 31848 is passed seven times, for values 95, 97, 109, 111, 112, 117 and 125. If
			// ToggleOptions gives the same string for the same argument, each write replaces the
			// previous one and the key finishes at 125. A lookup then never returns any of the six
			// earlier values.
			outputMap[DiskCollection.ToggleOptions(31848)] = 95;
			outputMap[DiskCollection.ToggleOptions(37822)] = 96;
			// Replaces the value 95 written just above when both calls yield the same key; the
			// dictionary's Count does not grow.
			outputMap[DiskCollection.ToggleOptions(31848)] = 97;
			outputMap[DiskCollection.ToggleOptions(31861)] = 98;
			outputMap[DiskCollection.ToggleOptions(31569)] = 99;
			outputMap[DiskCollection.ToggleOptions(31890)] = 100;
			outputMap[DiskCollection.ToggleOptions(31971)] = 101;
			outputMap[DiskCollection.ToggleOptions(31768)] = 102;
			outputMap[DiskCollection.ToggleOptions(31781)] = 103;
			outputMap[DiskCollection.ToggleOptions(32058)] = 104;
			outputMap[DiskCollection.ToggleOptions(31988)] = 105;
			outputMap[DiskCollection.ToggleOptions(33082)] = 106;
			outputMap[DiskCollection.ToggleOptions(31689)] = 107;
			outputMap[DiskCollection.ToggleOptions(32290)] = 108;
			// Another repeat of 31848. It only changes that key's stored value, here to 109, and a
			// later repeat replaces it again.
			outputMap[DiskCollection.ToggleOptions(31848)] = 109;
			outputMap[DiskCollection.ToggleOptions(33195)] = 110;
			outputMap[DiskCollection.ToggleOptions(31848)] = 111;
			outputMap[DiskCollection.ToggleOptions(31848)] = 112;
			outputMap[DiskCollection.ToggleOptions(31351)] = 113;
			outputMap[DiskCollection.ToggleOptions(30859)] = 114;
			outputMap[DiskCollection.ToggleOptions(31637)] = 115;
			outputMap[DiskCollection.ToggleOptions(31915)] = 116;
			outputMap[DiskCollection.ToggleOptions(31848)] = 117;
			outputMap[DiskCollection.ToggleOptions(31755)] = 118;
			outputMap[DiskCollection.ToggleOptions(32223)] = 119;
			outputMap[DiskCollection.ToggleOptions(32079)] = 120;
			outputMap[DiskCollection.ToggleOptions(32443)] = 121;
			outputMap[DiskCollection.ToggleOptions(33547)] = 122;
			outputMap[DiskCollection.ToggleOptions(31716)] = 123;
			outputMap[DiskCollection.ToggleOptions(32368)] = 124;
			// This is the last use of 31848, so 125 is the value that key holds once the method
			// returns.
			outputMap[DiskCollection.ToggleOptions(31848)] = 125;
			outputMap[DiskCollection.ToggleOptions(33660)] = 126;
			outputMap[DiskCollection.ToggleOptions(33176)] = 127;
			outputMap[DiskCollection.ToggleOptions(31498)] = 128;
			outputMap[DiskCollection.ToggleOptions(31519)] = 129;
			outputMap[DiskCollection.ToggleOptions(31528)] = 130;
			outputMap[DiskCollection.ToggleOptions(31597)] = 131;
			outputMap[DiskCollection.ToggleOptions(31562)] = 132;
			outputMap[DiskCollection.ToggleOptions(32548)] = 133;
			outputMap[DiskCollection.ToggleOptions(31582)] = 134;
			outputMap[DiskCollection.ToggleOptions(32133)] = 135;
			outputMap[DiskCollection.ToggleOptions(32724)] = 136;
			outputMap[DiskCollection.ToggleOptions(32241)] = 137;
			outputMap[DiskCollection.ToggleOptions(31662)] = 138;
			outputMap[DiskCollection.ToggleOptions(32417)] = 139;
			// Repeats the argument used for value 13. This write comes later, so that key ends at
			// 140.
			outputMap[DiskCollection.ToggleOptions(30957)] = 140;
			outputMap[DiskCollection.ToggleOptions(32641)] = 141;
			outputMap[DiskCollection.ToggleOptions(32090)] = 142;
			outputMap[DiskCollection.ToggleOptions(32567)] = 143;
			outputMap[DiskCollection.ToggleOptions(32484)] = 144;
			outputMap[DiskCollection.ToggleOptions(32618)] = 145;
			outputMap[DiskCollection.ToggleOptions(32697)] = 146;
			outputMap[DiskCollection.ToggleOptions(32047)] = 147;
			outputMap[DiskCollection.ToggleOptions(32438)] = 148;
			outputMap[DiskCollection.ToggleOptions(31829)] = 149;
			outputMap[DiskCollection.ToggleOptions(31800)] = 150;
			outputMap[DiskCollection.ToggleOptions(32159)] = 151;
			outputMap[DiskCollection.ToggleOptions(32394)] = 152;
			outputMap[DiskCollection.ToggleOptions(32295)] = 153;
			outputMap[DiskCollection.ToggleOptions(31942)] = 154;
			outputMap[DiskCollection.ToggleOptions(32514)] = 155;
			outputMap[DiskCollection.ToggleOptions(32469)] = 156;
			outputMap[DiskCollection.ToggleOptions(32591)] = 157;
			outputMap[DiskCollection.ToggleOptions(32011)] = 158;
			outputMap[DiskCollection.ToggleOptions(32798)] = 159;
			outputMap[DiskCollection.ToggleOptions(32743)] = 160;
			outputMap[DiskCollection.ToggleOptions(32756)] = 161;
			outputMap[DiskCollection.ToggleOptions(32822)] = 162;
			outputMap[DiskCollection.ToggleOptions(32779)] = 163;
			// The written values climb by one per line up to 222. Because of the repeated
			// arguments, some numbers in that range, such as 13 and 95, may not appear as values
			// in the finished map.
			outputMap[DiskCollection.ToggleOptions(32811)] = 164;
			outputMap[DiskCollection.ToggleOptions(32236)] = 165;
			outputMap[DiskCollection.ToggleOptions(32835)] = 166;
			outputMap[DiskCollection.ToggleOptions(32907)] = 167;
			outputMap[DiskCollection.ToggleOptions(32852)] = 168;
			outputMap[DiskCollection.ToggleOptions(32865)] = 169;
			outputMap[DiskCollection.ToggleOptions(32888)] = 170;
			outputMap[DiskCollection.ToggleOptions(32975)] = 171;
			outputMap[DiskCollection.ToggleOptions(32920)] = 172;
			outputMap[DiskCollection.ToggleOptions(32933)] = 173;
			outputMap[DiskCollection.ToggleOptions(32956)] = 174;
			outputMap[DiskCollection.ToggleOptions(32462)] = 175;
			outputMap[DiskCollection.ToggleOptions(32988)] = 176;
			outputMap[DiskCollection.ToggleOptions(33056)] = 177;
			outputMap[DiskCollection.ToggleOptions(33001)] = 178;
			outputMap[DiskCollection.ToggleOptions(33014)] = 179;
			outputMap[DiskCollection.ToggleOptions(33069)] = 180;
			outputMap[DiskCollection.ToggleOptions(33037)] = 181;
			outputMap[DiskCollection.ToggleOptions(32680)] = 182;
			outputMap[DiskCollection.ToggleOptions(32277)] = 183;
			outputMap[DiskCollection.ToggleOptions(33150)] = 184;
			outputMap[DiskCollection.ToggleOptions(33095)] = 185;
			outputMap[DiskCollection.ToggleOptions(33108)] = 186;
			outputMap[DiskCollection.ToggleOptions(33131)] = 187;
			outputMap[DiskCollection.ToggleOptions(33163)] = 188;
			outputMap[DiskCollection.ToggleOptions(32503)] = 189;
			outputMap[DiskCollection.ToggleOptions(32373)] = 190;
			outputMap[DiskCollection.ToggleOptions(33263)] = 191;
			outputMap[DiskCollection.ToggleOptions(33208)] = 192;
			outputMap[DiskCollection.ToggleOptions(33221)] = 193;
			outputMap[DiskCollection.ToggleOptions(33287)] = 194;
			outputMap[DiskCollection.ToggleOptions(33244)] = 195;
			outputMap[DiskCollection.ToggleOptions(33276)] = 196;
			outputMap[DiskCollection.ToggleOptions(32320)] = 197;
			outputMap[DiskCollection.ToggleOptions(33300)] = 198;
			outputMap[DiskCollection.ToggleOptions(33372)] = 199;
			outputMap[DiskCollection.ToggleOptions(33317)] = 200;
			outputMap[DiskCollection.ToggleOptions(33330)] = 201;
			outputMap[DiskCollection.ToggleOptions(33353)] = 202;
			outputMap[DiskCollection.ToggleOptions(33440)] = 203;
			outputMap[DiskCollection.ToggleOptions(33385)] = 204;
			outputMap[DiskCollection.ToggleOptions(33398)] = 205;
			outputMap[DiskCollection.ToggleOptions(33421)] = 206;
			outputMap[DiskCollection.ToggleOptions(32673)] = 207;
			outputMap[DiskCollection.ToggleOptions(33453)] = 208;
			outputMap[DiskCollection.ToggleOptions(33521)] = 209;
			outputMap[DiskCollection.ToggleOptions(33466)] = 210;
			outputMap[DiskCollection.ToggleOptions(33479)] = 211;
			outputMap[DiskCollection.ToggleOptions(33534)] = 212;
			outputMap[DiskCollection.ToggleOptions(33502)] = 213;
			outputMap[DiskCollection.ToggleOptions(32535)] = 214;
			outputMap[DiskCollection.ToggleOptions(32355)] = 215;
			outputMap[DiskCollection.ToggleOptions(33615)] = 216;
			outputMap[DiskCollection.ToggleOptions(33560)] = 217;
			outputMap[DiskCollection.ToggleOptions(33573)] = 218;
			outputMap[DiskCollection.ToggleOptions(33596)] = 219;
			outputMap[DiskCollection.ToggleOptions(33628)] = 220;
			outputMap[DiskCollection.ToggleOptions(32580)] = 221;
			// Final entry, value 222. There are 223 writes, and the nine that use 31848 or 30957
			// land on only two keys, a net loss of seven. The map therefore holds at most 216
			// entries, and fewer if distinct arguments produce equal strings.
			outputMap[DiskCollection.ToggleOptions(33641)] = 222;
		}
	}
}
