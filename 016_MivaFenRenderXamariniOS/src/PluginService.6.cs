/*
 * Builds a lookup table that maps strings to consecutive integer indexes and stores it in the
 * static field generatorAvailable. The keys are the strings that DiskCollection.ToggleOptions
 * returns for fixed numeric arguments. The values run from 0 to 222 in the order the lines are
 * written. SortResource allocates a fresh Dictionary and fills it through the indexer, so the
 * table never depends on what the field held before. Other members of the partial PluginService
 * class can map a key string to its index with a dictionary lookup, but only after SortResource
 * has run. Because the indexer overwrites, a key produced more than once keeps the value of its
 * last assignment.
 */
using System.Collections.Generic;


namespace MivaFen.Render.Xamarin.iOS
{
	partial class PluginService : DirectoryResolver
	{
		/// <summary>
		/// Rebuilds generatorAvailable from scratch on every call, so a second call throws away the
		/// previous table instead of merging into it. Any lookup into this table needs this method
		/// to have been called first; until then the field has not been given these entries.
		/// </summary>
		static void SortResource()
		{
			// The new, empty dictionary is assigned to the field before any entry is added, so the
			// field points at a table that grows one entry per line below. The default string
			// comparer is used, so keys match by exact, case-sensitive ordinal comparison.
			generatorAvailable = new Dictionary<string, int>();

			// Each line passes a fixed number to DiskCollection.ToggleOptions and stores the
			// returned string with the next index. After this line, a lookup with the string for
			// 30750 returns 0. The indexer adds a missing key and replaces an existing one rather
			// than throwing. A null key would throw ArgumentNullException and stop the fill
			// partway, leaving only the entries added so far.
			generatorAvailable[DiskCollection.ToggleOptions(30750)] = 0;
			generatorAvailable[DiskCollection.ToggleOptions(30761)] = 1;
			generatorAvailable[DiskCollection.ToggleOptions(30774)] = 2;
			generatorAvailable[DiskCollection.ToggleOptions(30791)] = 3;
			generatorAvailable[DiskCollection.ToggleOptions(30812)] = 4;
			generatorAvailable[DiskCollection.ToggleOptions(30825)] = 5;
			generatorAvailable[DiskCollection.ToggleOptions(30840)] = 6;
			// The arguments are not in ascending order, and the values follow line order rather
			// than argument order. Here 31614 receives 7, while 30880 on the next line receives 8.
			// Moving, inserting or deleting a line therefore shifts the index that later strings
			// map to.
			generatorAvailable[DiskCollection.ToggleOptions(31614)] = 7;
			generatorAvailable[DiskCollection.ToggleOptions(30880)] = 8;
			generatorAvailable[DiskCollection.ToggleOptions(30899)] = 9;
			generatorAvailable[DiskCollection.ToggleOptions(30920)] = 10;
			generatorAvailable[DiskCollection.ToggleOptions(30937)] = 11;
			generatorAvailable[DiskCollection.ToggleOptions(30946)] = 12;
			generatorAvailable[DiskCollection.ToggleOptions(30957)] = 13;
			generatorAvailable[DiskCollection.ToggleOptions(30970)] = 14;
			generatorAvailable[DiskCollection.ToggleOptions(30983)] = 15;
			generatorAvailable[DiskCollection.ToggleOptions(30994)] = 16;
			generatorAvailable[DiskCollection.ToggleOptions(31003)] = 17;
			generatorAvailable[DiskCollection.ToggleOptions(31010)] = 18;
			generatorAvailable[DiskCollection.ToggleOptions(31017)] = 19;
			generatorAvailable[DiskCollection.ToggleOptions(31028)] = 20;
			generatorAvailable[DiskCollection.ToggleOptions(31037)] = 21;
			generatorAvailable[DiskCollection.ToggleOptions(31046)] = 22;
			generatorAvailable[DiskCollection.ToggleOptions(31053)] = 23;
			generatorAvailable[DiskCollection.ToggleOptions(31064)] = 24;
			generatorAvailable[DiskCollection.ToggleOptions(31075)] = 25;
			generatorAvailable[DiskCollection.ToggleOptions(31084)] = 26;
			generatorAvailable[DiskCollection.ToggleOptions(31095)] = 27;
			generatorAvailable[DiskCollection.ToggleOptions(31114)] = 28;
			generatorAvailable[DiskCollection.ToggleOptions(31123)] = 29;
			generatorAvailable[DiskCollection.ToggleOptions(31134)] = 30;
			generatorAvailable[DiskCollection.ToggleOptions(31149)] = 31;
			generatorAvailable[DiskCollection.ToggleOptions(31166)] = 32;
			generatorAvailable[DiskCollection.ToggleOptions(31171)] = 33;
			generatorAvailable[DiskCollection.ToggleOptions(31174)] = 34;
			generatorAvailable[DiskCollection.ToggleOptions(31177)] = 35;
			generatorAvailable[DiskCollection.ToggleOptions(31180)] = 36;
			generatorAvailable[DiskCollection.ToggleOptions(31183)] = 37;
			generatorAvailable[DiskCollection.ToggleOptions(31186)] = 38;
			generatorAvailable[DiskCollection.ToggleOptions(31189)] = 39;
			// Small arguments such as 166 here and 163 further down sit among the larger ones. The
			// index still comes only from the position in this sequence, so this string maps to
			// 40.
			generatorAvailable[DiskCollection.ToggleOptions(166)] = 40;
			generatorAvailable[DiskCollection.ToggleOptions(31192)] = 41;
			generatorAvailable[DiskCollection.ToggleOptions(31195)] = 42;
			generatorAvailable[DiskCollection.ToggleOptions(31198)] = 43;
			generatorAvailable[DiskCollection.ToggleOptions(31201)] = 44;
			generatorAvailable[DiskCollection.ToggleOptions(31204)] = 45;
			generatorAvailable[DiskCollection.ToggleOptions(31207)] = 46;
			generatorAvailable[DiskCollection.ToggleOptions(31210)] = 47;
			generatorAvailable[DiskCollection.ToggleOptions(31213)] = 48;
			generatorAvailable[DiskCollection.ToggleOptions(31216)] = 49;
			generatorAvailable[DiskCollection.ToggleOptions(31219)] = 50;
			generatorAvailable[DiskCollection.ToggleOptions(31222)] = 51;
			generatorAvailable[DiskCollection.ToggleOptions(31225)] = 52;
			generatorAvailable[DiskCollection.ToggleOptions(31228)] = 53;
			generatorAvailable[DiskCollection.ToggleOptions(163)] = 54;
			generatorAvailable[DiskCollection.ToggleOptions(31231)] = 55;
			generatorAvailable[DiskCollection.ToggleOptions(30680)] = 56;
			generatorAvailable[DiskCollection.ToggleOptions(31234)] = 57;
			generatorAvailable[DiskCollection.ToggleOptions(31237)] = 58;
			generatorAvailable[DiskCollection.ToggleOptions(31240)] = 59;
			generatorAvailable[DiskCollection.ToggleOptions(31263)] = 60;
			generatorAvailable[DiskCollection.ToggleOptions(31282)] = 61;
			generatorAvailable[DiskCollection.ToggleOptions(31307)] = 62;
			generatorAvailable[DiskCollection.ToggleOptions(31330)] = 63;
			// Halfway through the table, the value is still just the line's position: 32036 gets
			// 64 because 64 lines precede it.
			generatorAvailable[DiskCollection.ToggleOptions(32036)] = 64;
			generatorAvailable[DiskCollection.ToggleOptions(31370)] = 65;
			generatorAvailable[DiskCollection.ToggleOptions(31373)] = 66;
			generatorAvailable[DiskCollection.ToggleOptions(30689)] = 67;
			generatorAvailable[DiskCollection.ToggleOptions(31376)] = 68;
			generatorAvailable[DiskCollection.ToggleOptions(31379)] = 69;
			generatorAvailable[DiskCollection.ToggleOptions(31382)] = 70;
			generatorAvailable[DiskCollection.ToggleOptions(31385)] = 71;
			generatorAvailable[DiskCollection.ToggleOptions(30698)] = 72;
			generatorAvailable[DiskCollection.ToggleOptions(31388)] = 73;
			generatorAvailable[DiskCollection.ToggleOptions(31391)] = 74;
			generatorAvailable[DiskCollection.ToggleOptions(31394)] = 75;
			generatorAvailable[DiskCollection.ToggleOptions(30686)] = 76;
			generatorAvailable[DiskCollection.ToggleOptions(30683)] = 77;
			generatorAvailable[DiskCollection.ToggleOptions(31397)] = 78;
			generatorAvailable[DiskCollection.ToggleOptions(31400)] = 79;
			generatorAvailable[DiskCollection.ToggleOptions(31403)] = 80;
			generatorAvailable[DiskCollection.ToggleOptions(31406)] = 81;
			generatorAvailable[DiskCollection.ToggleOptions(31409)] = 82;
			generatorAvailable[DiskCollection.ToggleOptions(31412)] = 83;
			generatorAvailable[DiskCollection.ToggleOptions(31415)] = 84;
			generatorAvailable[DiskCollection.ToggleOptions(31418)] = 85;
			generatorAvailable[DiskCollection.ToggleOptions(30692)] = 86;
			generatorAvailable[DiskCollection.ToggleOptions(31421)] = 87;
			generatorAvailable[DiskCollection.ToggleOptions(31424)] = 88;
			generatorAvailable[DiskCollection.ToggleOptions(30695)] = 89;
			generatorAvailable[DiskCollection.ToggleOptions(31427)] = 90;
			generatorAvailable[DiskCollection.ToggleOptions(31430)] = 91;
			generatorAvailable[DiskCollection.ToggleOptions(31449)] = 92;
			generatorAvailable[DiskCollection.ToggleOptions(31456)] = 93;
			generatorAvailable[DiskCollection.ToggleOptions(31477)] = 94;
			// 31848 is passed here and again for indexes 97, 109, 111, 112, 117 and 125. If
			// ToggleOptions returns the same string for the same argument, each later line
			// replaces this value. After the method ends, that string then maps to 125, and no key
			// holds indexes 95, 97, 109, 111, 112 or 117.
			generatorAvailable[DiskCollection.ToggleOptions(31848)] = 95;
			// The index assigned here, 96, survives only as long as no later line produces the
			// same string.
			generatorAvailable[DiskCollection.ToggleOptions(37822)] = 96;
			generatorAvailable[DiskCollection.ToggleOptions(31848)] = 97;
			generatorAvailable[DiskCollection.ToggleOptions(31861)] = 98;
			generatorAvailable[DiskCollection.ToggleOptions(31569)] = 99;
			generatorAvailable[DiskCollection.ToggleOptions(31890)] = 100;
			generatorAvailable[DiskCollection.ToggleOptions(31971)] = 101;
			generatorAvailable[DiskCollection.ToggleOptions(31768)] = 102;
			generatorAvailable[DiskCollection.ToggleOptions(31781)] = 103;
			generatorAvailable[DiskCollection.ToggleOptions(32058)] = 104;
			generatorAvailable[DiskCollection.ToggleOptions(31988)] = 105;
			generatorAvailable[DiskCollection.ToggleOptions(33082)] = 106;
			generatorAvailable[DiskCollection.ToggleOptions(31689)] = 107;
			generatorAvailable[DiskCollection.ToggleOptions(32290)] = 108;
			generatorAvailable[DiskCollection.ToggleOptions(31848)] = 109;
			generatorAvailable[DiskCollection.ToggleOptions(33195)] = 110;
			generatorAvailable[DiskCollection.ToggleOptions(31848)] = 111;
			generatorAvailable[DiskCollection.ToggleOptions(31848)] = 112;
			generatorAvailable[DiskCollection.ToggleOptions(31351)] = 113;
			generatorAvailable[DiskCollection.ToggleOptions(30859)] = 114;
			generatorAvailable[DiskCollection.ToggleOptions(31637)] = 115;
			generatorAvailable[DiskCollection.ToggleOptions(31915)] = 116;
			generatorAvailable[DiskCollection.ToggleOptions(31848)] = 117;
			generatorAvailable[DiskCollection.ToggleOptions(31755)] = 118;
			generatorAvailable[DiskCollection.ToggleOptions(32223)] = 119;
			generatorAvailable[DiskCollection.ToggleOptions(32079)] = 120;
			generatorAvailable[DiskCollection.ToggleOptions(32443)] = 121;
			generatorAvailable[DiskCollection.ToggleOptions(33547)] = 122;
			generatorAvailable[DiskCollection.ToggleOptions(31716)] = 123;
			generatorAvailable[DiskCollection.ToggleOptions(32368)] = 124;
			// This is the last use of 31848 in the sequence. If equal arguments give equal
			// strings, 125 is the value that remains for that string once the method finishes.
			generatorAvailable[DiskCollection.ToggleOptions(31848)] = 125;
			generatorAvailable[DiskCollection.ToggleOptions(33660)] = 126;
			generatorAvailable[DiskCollection.ToggleOptions(33176)] = 127;
			generatorAvailable[DiskCollection.ToggleOptions(31498)] = 128;
			generatorAvailable[DiskCollection.ToggleOptions(31519)] = 129;
			generatorAvailable[DiskCollection.ToggleOptions(31528)] = 130;
			generatorAvailable[DiskCollection.ToggleOptions(31597)] = 131;
			generatorAvailable[DiskCollection.ToggleOptions(31562)] = 132;
			generatorAvailable[DiskCollection.ToggleOptions(32548)] = 133;
			generatorAvailable[DiskCollection.ToggleOptions(31582)] = 134;
			generatorAvailable[DiskCollection.ToggleOptions(32133)] = 135;
			generatorAvailable[DiskCollection.ToggleOptions(32724)] = 136;
			generatorAvailable[DiskCollection.ToggleOptions(32241)] = 137;
			generatorAvailable[DiskCollection.ToggleOptions(31662)] = 138;
			generatorAvailable[DiskCollection.ToggleOptions(32417)] = 139;
			// 30957 was already used for index 13. Under the same condition, this line replaces 13
			// with 140, so no key holds 13. As a result, the dictionary's Count can end up smaller
			// than the 223 assignments made here.
			generatorAvailable[DiskCollection.ToggleOptions(30957)] = 140;
			generatorAvailable[DiskCollection.ToggleOptions(32641)] = 141;
			generatorAvailable[DiskCollection.ToggleOptions(32090)] = 142;
			generatorAvailable[DiskCollection.ToggleOptions(32567)] = 143;
			generatorAvailable[DiskCollection.ToggleOptions(32484)] = 144;
			generatorAvailable[DiskCollection.ToggleOptions(32618)] = 145;
			generatorAvailable[DiskCollection.ToggleOptions(32697)] = 146;
			generatorAvailable[DiskCollection.ToggleOptions(32047)] = 147;
			generatorAvailable[DiskCollection.ToggleOptions(32438)] = 148;
			generatorAvailable[DiskCollection.ToggleOptions(31829)] = 149;
			generatorAvailable[DiskCollection.ToggleOptions(31800)] = 150;
			generatorAvailable[DiskCollection.ToggleOptions(32159)] = 151;
			generatorAvailable[DiskCollection.ToggleOptions(32394)] = 152;
			generatorAvailable[DiskCollection.ToggleOptions(32295)] = 153;
			generatorAvailable[DiskCollection.ToggleOptions(31942)] = 154;
			generatorAvailable[DiskCollection.ToggleOptions(32514)] = 155;
			generatorAvailable[DiskCollection.ToggleOptions(32469)] = 156;
			generatorAvailable[DiskCollection.ToggleOptions(32591)] = 157;
			generatorAvailable[DiskCollection.ToggleOptions(32011)] = 158;
			generatorAvailable[DiskCollection.ToggleOptions(32798)] = 159;
			generatorAvailable[DiskCollection.ToggleOptions(32743)] = 160;
			generatorAvailable[DiskCollection.ToggleOptions(32756)] = 161;
			generatorAvailable[DiskCollection.ToggleOptions(32822)] = 162;
			generatorAvailable[DiskCollection.ToggleOptions(32779)] = 163;
			generatorAvailable[DiskCollection.ToggleOptions(32811)] = 164;
			generatorAvailable[DiskCollection.ToggleOptions(32236)] = 165;
			generatorAvailable[DiskCollection.ToggleOptions(32835)] = 166;
			// Nothing checks the values for uniqueness or order; each one is simply one greater
			// than the line above it, so 180 follows 179.
			generatorAvailable[DiskCollection.ToggleOptions(32907)] = 167;
			generatorAvailable[DiskCollection.ToggleOptions(32852)] = 168;
			generatorAvailable[DiskCollection.ToggleOptions(32865)] = 169;
			generatorAvailable[DiskCollection.ToggleOptions(32888)] = 170;
			generatorAvailable[DiskCollection.ToggleOptions(32975)] = 171;
			generatorAvailable[DiskCollection.ToggleOptions(32920)] = 172;
			generatorAvailable[DiskCollection.ToggleOptions(32933)] = 173;
			generatorAvailable[DiskCollection.ToggleOptions(32956)] = 174;
			generatorAvailable[DiskCollection.ToggleOptions(32462)] = 175;
			generatorAvailable[DiskCollection.ToggleOptions(32988)] = 176;
			generatorAvailable[DiskCollection.ToggleOptions(33056)] = 177;
			generatorAvailable[DiskCollection.ToggleOptions(33001)] = 178;
			generatorAvailable[DiskCollection.ToggleOptions(33014)] = 179;
			generatorAvailable[DiskCollection.ToggleOptions(33069)] = 180;
			generatorAvailable[DiskCollection.ToggleOptions(33037)] = 181;
			generatorAvailable[DiskCollection.ToggleOptions(32680)] = 182;
			generatorAvailable[DiskCollection.ToggleOptions(32277)] = 183;
			generatorAvailable[DiskCollection.ToggleOptions(33150)] = 184;
			generatorAvailable[DiskCollection.ToggleOptions(33095)] = 185;
			generatorAvailable[DiskCollection.ToggleOptions(33108)] = 186;
			generatorAvailable[DiskCollection.ToggleOptions(33131)] = 187;
			generatorAvailable[DiskCollection.ToggleOptions(33163)] = 188;
			generatorAvailable[DiskCollection.ToggleOptions(32503)] = 189;
			generatorAvailable[DiskCollection.ToggleOptions(32373)] = 190;
			generatorAvailable[DiskCollection.ToggleOptions(33263)] = 191;
			generatorAvailable[DiskCollection.ToggleOptions(33208)] = 192;
			generatorAvailable[DiskCollection.ToggleOptions(33221)] = 193;
			generatorAvailable[DiskCollection.ToggleOptions(33287)] = 194;
			generatorAvailable[DiskCollection.ToggleOptions(33244)] = 195;
			generatorAvailable[DiskCollection.ToggleOptions(33276)] = 196;
			generatorAvailable[DiskCollection.ToggleOptions(32320)] = 197;
			generatorAvailable[DiskCollection.ToggleOptions(33300)] = 198;
			generatorAvailable[DiskCollection.ToggleOptions(33372)] = 199;
			generatorAvailable[DiskCollection.ToggleOptions(33317)] = 200;
			generatorAvailable[DiskCollection.ToggleOptions(33330)] = 201;
			generatorAvailable[DiskCollection.ToggleOptions(33353)] = 202;
			generatorAvailable[DiskCollection.ToggleOptions(33440)] = 203;
			generatorAvailable[DiskCollection.ToggleOptions(33385)] = 204;
			generatorAvailable[DiskCollection.ToggleOptions(33398)] = 205;
			generatorAvailable[DiskCollection.ToggleOptions(33421)] = 206;
			generatorAvailable[DiskCollection.ToggleOptions(32673)] = 207;
			generatorAvailable[DiskCollection.ToggleOptions(33453)] = 208;
			generatorAvailable[DiskCollection.ToggleOptions(33521)] = 209;
			generatorAvailable[DiskCollection.ToggleOptions(33466)] = 210;
			generatorAvailable[DiskCollection.ToggleOptions(33479)] = 211;
			generatorAvailable[DiskCollection.ToggleOptions(33534)] = 212;
			generatorAvailable[DiskCollection.ToggleOptions(33502)] = 213;
			generatorAvailable[DiskCollection.ToggleOptions(32535)] = 214;
			generatorAvailable[DiskCollection.ToggleOptions(32355)] = 215;
			generatorAvailable[DiskCollection.ToggleOptions(33615)] = 216;
			generatorAvailable[DiskCollection.ToggleOptions(33560)] = 217;
			generatorAvailable[DiskCollection.ToggleOptions(33573)] = 218;
			generatorAvailable[DiskCollection.ToggleOptions(33596)] = 219;
			generatorAvailable[DiskCollection.ToggleOptions(33628)] = 220;
			generatorAvailable[DiskCollection.ToggleOptions(32580)] = 221;
			// The final assignment sets the highest index, 222, so the values written span 0
			// through 222 with no gaps in the code itself. A new entry appended after this line
			// would take 223 to keep the values consecutive.
			generatorAvailable[DiskCollection.ToggleOptions(33641)] = 222;
		}
	}
}
