/*
 * Builds two static lookup tables that map strings returned by PageConverter.PublishPlugin to
 * integer indices: SortDisk fills versionCollection and SplitDevice fills firstReason. Each method
 * creates a new Dictionary<string, int>, stores it in its static field, and then fills it by
 * calling PublishPlugin once per entry with a fixed integer argument. Each entry's index is its
 * position in the list, from 0 to 222. Both methods use the same arguments in the same order with
 * the same indices, so the tables match whenever PublishPlugin gives the same string for the same
 * argument. Lookups through either field need the matching method to have run first.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Mac
{
	partial class ReferenceAttribute : NodeTable
	{
		/// <summary>
		/// Both methods have no access modifier, so they are private and only code inside
		/// ReferenceAttribute, in any of its partial parts, can call them. Each call rebuilds
		/// versionCollection from scratch with 223 assignments. The indexer is used rather than
		/// Add, so a string that is already a key does not throw; the later index replaces the
		/// earlier one and the last assignment for a string wins. Lookups use the default string
		/// comparer, which is ordinal and case-sensitive, so a key matches only an exactly equal
		/// string.
		/// </summary>
		static void SortDisk()
		{
			// Creating a new instance before any insertion means a repeat call starts empty
			// instead of mixing with an earlier table. The old dictionary is dropped rather than
			// cleared, so any reference to it held elsewhere keeps the old contents.
			versionCollection = new Dictionary<string, int>();
			// The key is the string PublishPlugin returns for the argument, and the value is the
			// entry's position in this list: the string for 30750 maps to 0 and the one for 30761
			// maps to 1. If the call returns null, the indexer throws ArgumentNullException and
			// the table stays partly filled, with only the entries added before that point.
			versionCollection[PageConverter.PublishPlugin(30750)] = 0;
			versionCollection[PageConverter.PublishPlugin(30761)] = 1;
			versionCollection[PageConverter.PublishPlugin(30774)] = 2;
			versionCollection[PageConverter.PublishPlugin(30791)] = 3;
			versionCollection[PageConverter.PublishPlugin(30812)] = 4;
			versionCollection[PageConverter.PublishPlugin(30825)] = 5;
			versionCollection[PageConverter.PublishPlugin(30840)] = 6;
			versionCollection[PageConverter.PublishPlugin(31614)] = 7;
			versionCollection[PageConverter.PublishPlugin(30880)] = 8;
			versionCollection[PageConverter.PublishPlugin(30899)] = 9;
			versionCollection[PageConverter.PublishPlugin(30920)] = 10;
			versionCollection[PageConverter.PublishPlugin(30937)] = 11;
			versionCollection[PageConverter.PublishPlugin(30946)] = 12;
			versionCollection[PageConverter.PublishPlugin(30957)] = 13;
			versionCollection[PageConverter.PublishPlugin(30970)] = 14;
			versionCollection[PageConverter.PublishPlugin(30983)] = 15;
			versionCollection[PageConverter.PublishPlugin(30994)] = 16;
			versionCollection[PageConverter.PublishPlugin(31003)] = 17;
			versionCollection[PageConverter.PublishPlugin(31010)] = 18;
			versionCollection[PageConverter.PublishPlugin(31017)] = 19;
			versionCollection[PageConverter.PublishPlugin(31028)] = 20;
			versionCollection[PageConverter.PublishPlugin(31037)] = 21;
			versionCollection[PageConverter.PublishPlugin(31046)] = 22;
			versionCollection[PageConverter.PublishPlugin(31053)] = 23;
			versionCollection[PageConverter.PublishPlugin(31064)] = 24;
			versionCollection[PageConverter.PublishPlugin(31075)] = 25;
			versionCollection[PageConverter.PublishPlugin(31084)] = 26;
			versionCollection[PageConverter.PublishPlugin(31095)] = 27;
			versionCollection[PageConverter.PublishPlugin(31114)] = 28;
			versionCollection[PageConverter.PublishPlugin(31123)] = 29;
			versionCollection[PageConverter.PublishPlugin(31134)] = 30;
			versionCollection[PageConverter.PublishPlugin(31149)] = 31;
			versionCollection[PageConverter.PublishPlugin(31166)] = 32;
			versionCollection[PageConverter.PublishPlugin(31171)] = 33;
			// From index 33 the arguments step by 3 (31171, 31174, 31177 and so on up to 31228 at
			// index 53), except that 166 is placed at 40. The index still comes only from the
			// position in this list and not from the size of the argument.
			versionCollection[PageConverter.PublishPlugin(31174)] = 34;
			versionCollection[PageConverter.PublishPlugin(31177)] = 35;
			versionCollection[PageConverter.PublishPlugin(31180)] = 36;
			versionCollection[PageConverter.PublishPlugin(31183)] = 37;
			versionCollection[PageConverter.PublishPlugin(31186)] = 38;
			versionCollection[PageConverter.PublishPlugin(31189)] = 39;
			// A small argument among much larger ones shows that the index does not follow
			// argument order: the string for 166 maps to 40, and the one for 163 further down maps
			// to 54.
			versionCollection[PageConverter.PublishPlugin(166)] = 40;
			versionCollection[PageConverter.PublishPlugin(31192)] = 41;
			versionCollection[PageConverter.PublishPlugin(31195)] = 42;
			versionCollection[PageConverter.PublishPlugin(31198)] = 43;
			versionCollection[PageConverter.PublishPlugin(31201)] = 44;
			versionCollection[PageConverter.PublishPlugin(31204)] = 45;
			versionCollection[PageConverter.PublishPlugin(31207)] = 46;
			versionCollection[PageConverter.PublishPlugin(31210)] = 47;
			versionCollection[PageConverter.PublishPlugin(31213)] = 48;
			versionCollection[PageConverter.PublishPlugin(31216)] = 49;
			versionCollection[PageConverter.PublishPlugin(31219)] = 50;
			versionCollection[PageConverter.PublishPlugin(31222)] = 51;
			versionCollection[PageConverter.PublishPlugin(31225)] = 52;
			versionCollection[PageConverter.PublishPlugin(31228)] = 53;
			versionCollection[PageConverter.PublishPlugin(163)] = 54;
			versionCollection[PageConverter.PublishPlugin(31231)] = 55;
			// Arguments between 30680 and 30698 are spread out over indices 56, 67, 72, 76, 77, 86
			// and 89, not kept together. Whoever adds or moves an entry must keep its position,
			// because the position is the value callers get back.
			versionCollection[PageConverter.PublishPlugin(30680)] = 56;
			versionCollection[PageConverter.PublishPlugin(31234)] = 57;
			versionCollection[PageConverter.PublishPlugin(31237)] = 58;
			versionCollection[PageConverter.PublishPlugin(31240)] = 59;
			versionCollection[PageConverter.PublishPlugin(31263)] = 60;
			versionCollection[PageConverter.PublishPlugin(31282)] = 61;
			versionCollection[PageConverter.PublishPlugin(31307)] = 62;
			versionCollection[PageConverter.PublishPlugin(31330)] = 63;
			versionCollection[PageConverter.PublishPlugin(32036)] = 64;
			versionCollection[PageConverter.PublishPlugin(31370)] = 65;
			versionCollection[PageConverter.PublishPlugin(31373)] = 66;
			versionCollection[PageConverter.PublishPlugin(30689)] = 67;
			versionCollection[PageConverter.PublishPlugin(31376)] = 68;
			versionCollection[PageConverter.PublishPlugin(31379)] = 69;
			versionCollection[PageConverter.PublishPlugin(31382)] = 70;
			versionCollection[PageConverter.PublishPlugin(31385)] = 71;
			versionCollection[PageConverter.PublishPlugin(30698)] = 72;
			versionCollection[PageConverter.PublishPlugin(31388)] = 73;
			versionCollection[PageConverter.PublishPlugin(31391)] = 74;
			versionCollection[PageConverter.PublishPlugin(31394)] = 75;
			versionCollection[PageConverter.PublishPlugin(30686)] = 76;
			versionCollection[PageConverter.PublishPlugin(30683)] = 77;
			versionCollection[PageConverter.PublishPlugin(31397)] = 78;
			versionCollection[PageConverter.PublishPlugin(31400)] = 79;
			versionCollection[PageConverter.PublishPlugin(31403)] = 80;
			versionCollection[PageConverter.PublishPlugin(31406)] = 81;
			versionCollection[PageConverter.PublishPlugin(31409)] = 82;
			versionCollection[PageConverter.PublishPlugin(31412)] = 83;
			versionCollection[PageConverter.PublishPlugin(31415)] = 84;
			versionCollection[PageConverter.PublishPlugin(31418)] = 85;
			versionCollection[PageConverter.PublishPlugin(30692)] = 86;
			versionCollection[PageConverter.PublishPlugin(31421)] = 87;
			versionCollection[PageConverter.PublishPlugin(31424)] = 88;
			versionCollection[PageConverter.PublishPlugin(30695)] = 89;
			versionCollection[PageConverter.PublishPlugin(31427)] = 90;
			versionCollection[PageConverter.PublishPlugin(31430)] = 91;
			versionCollection[PageConverter.PublishPlugin(31449)] = 92;
			versionCollection[PageConverter.PublishPlugin(31456)] = 93;
			versionCollection[PageConverter.PublishPlugin(31477)] = 94;
			// The argument 31848 appears again at indices 97, 109, 111, 112, 117 and 125. If
			// PublishPlugin returns the same string for the same argument, each later assignment
			// overwrites the previous one. A lookup of that string then gives 125, and no key is
			// left for 95, 97, 109, 111, 112 or 117.
			versionCollection[PageConverter.PublishPlugin(31848)] = 95;
			// 37822 is the largest argument in the list. Its string maps to 96, between the first
			// two uses of 31848, and its own value is not affected by those repeats.
			versionCollection[PageConverter.PublishPlugin(37822)] = 96;
			versionCollection[PageConverter.PublishPlugin(31848)] = 97;
			versionCollection[PageConverter.PublishPlugin(31861)] = 98;
			versionCollection[PageConverter.PublishPlugin(31569)] = 99;
			versionCollection[PageConverter.PublishPlugin(31890)] = 100;
			versionCollection[PageConverter.PublishPlugin(31971)] = 101;
			versionCollection[PageConverter.PublishPlugin(31768)] = 102;
			versionCollection[PageConverter.PublishPlugin(31781)] = 103;
			versionCollection[PageConverter.PublishPlugin(32058)] = 104;
			versionCollection[PageConverter.PublishPlugin(31988)] = 105;
			versionCollection[PageConverter.PublishPlugin(33082)] = 106;
			versionCollection[PageConverter.PublishPlugin(31689)] = 107;
			versionCollection[PageConverter.PublishPlugin(32290)] = 108;
			versionCollection[PageConverter.PublishPlugin(31848)] = 109;
			versionCollection[PageConverter.PublishPlugin(33195)] = 110;
			versionCollection[PageConverter.PublishPlugin(31848)] = 111;
			versionCollection[PageConverter.PublishPlugin(31848)] = 112;
			versionCollection[PageConverter.PublishPlugin(31351)] = 113;
			// From here on the order of the arguments looks unrelated to their size (30859 at 114,
			// 31637 at 115), so the index still comes only from the place in the list.
			versionCollection[PageConverter.PublishPlugin(30859)] = 114;
			versionCollection[PageConverter.PublishPlugin(31637)] = 115;
			versionCollection[PageConverter.PublishPlugin(31915)] = 116;
			versionCollection[PageConverter.PublishPlugin(31848)] = 117;
			versionCollection[PageConverter.PublishPlugin(31755)] = 118;
			versionCollection[PageConverter.PublishPlugin(32223)] = 119;
			versionCollection[PageConverter.PublishPlugin(32079)] = 120;
			versionCollection[PageConverter.PublishPlugin(32443)] = 121;
			versionCollection[PageConverter.PublishPlugin(33547)] = 122;
			versionCollection[PageConverter.PublishPlugin(31716)] = 123;
			versionCollection[PageConverter.PublishPlugin(32368)] = 124;
			versionCollection[PageConverter.PublishPlugin(31848)] = 125;
			versionCollection[PageConverter.PublishPlugin(33660)] = 126;
			versionCollection[PageConverter.PublishPlugin(33176)] = 127;
			versionCollection[PageConverter.PublishPlugin(31498)] = 128;
			versionCollection[PageConverter.PublishPlugin(31519)] = 129;
			versionCollection[PageConverter.PublishPlugin(31528)] = 130;
			versionCollection[PageConverter.PublishPlugin(31597)] = 131;
			versionCollection[PageConverter.PublishPlugin(31562)] = 132;
			versionCollection[PageConverter.PublishPlugin(32548)] = 133;
			versionCollection[PageConverter.PublishPlugin(31582)] = 134;
			versionCollection[PageConverter.PublishPlugin(32133)] = 135;
			versionCollection[PageConverter.PublishPlugin(32724)] = 136;
			versionCollection[PageConverter.PublishPlugin(32241)] = 137;
			versionCollection[PageConverter.PublishPlugin(31662)] = 138;
			versionCollection[PageConverter.PublishPlugin(32417)] = 139;
			// 30957 was already used at index 13. If it returns the same string again, this
			// assignment replaces it, so that string maps to 140 and no key maps to 13. With the
			// six repeats of 31848, the table then holds 216 keys instead of 223, provided every
			// other argument gives a different string.
			versionCollection[PageConverter.PublishPlugin(30957)] = 140;
			versionCollection[PageConverter.PublishPlugin(32641)] = 141;
			versionCollection[PageConverter.PublishPlugin(32090)] = 142;
			versionCollection[PageConverter.PublishPlugin(32567)] = 143;
			versionCollection[PageConverter.PublishPlugin(32484)] = 144;
			versionCollection[PageConverter.PublishPlugin(32618)] = 145;
			versionCollection[PageConverter.PublishPlugin(32697)] = 146;
			versionCollection[PageConverter.PublishPlugin(32047)] = 147;
			versionCollection[PageConverter.PublishPlugin(32438)] = 148;
			versionCollection[PageConverter.PublishPlugin(31829)] = 149;
			versionCollection[PageConverter.PublishPlugin(31800)] = 150;
			versionCollection[PageConverter.PublishPlugin(32159)] = 151;
			versionCollection[PageConverter.PublishPlugin(32394)] = 152;
			versionCollection[PageConverter.PublishPlugin(32295)] = 153;
			versionCollection[PageConverter.PublishPlugin(31942)] = 154;
			versionCollection[PageConverter.PublishPlugin(32514)] = 155;
			versionCollection[PageConverter.PublishPlugin(32469)] = 156;
			versionCollection[PageConverter.PublishPlugin(32591)] = 157;
			versionCollection[PageConverter.PublishPlugin(32011)] = 158;
			versionCollection[PageConverter.PublishPlugin(32798)] = 159;
			versionCollection[PageConverter.PublishPlugin(32743)] = 160;
			versionCollection[PageConverter.PublishPlugin(32756)] = 161;
			versionCollection[PageConverter.PublishPlugin(32822)] = 162;
			versionCollection[PageConverter.PublishPlugin(32779)] = 163;
			versionCollection[PageConverter.PublishPlugin(32811)] = 164;
			versionCollection[PageConverter.PublishPlugin(32236)] = 165;
			versionCollection[PageConverter.PublishPlugin(32835)] = 166;
			versionCollection[PageConverter.PublishPlugin(32907)] = 167;
			versionCollection[PageConverter.PublishPlugin(32852)] = 168;
			versionCollection[PageConverter.PublishPlugin(32865)] = 169;
			versionCollection[PageConverter.PublishPlugin(32888)] = 170;
			versionCollection[PageConverter.PublishPlugin(32975)] = 171;
			versionCollection[PageConverter.PublishPlugin(32920)] = 172;
			versionCollection[PageConverter.PublishPlugin(32933)] = 173;
			versionCollection[PageConverter.PublishPlugin(32956)] = 174;
			versionCollection[PageConverter.PublishPlugin(32462)] = 175;
			versionCollection[PageConverter.PublishPlugin(32988)] = 176;
			versionCollection[PageConverter.PublishPlugin(33056)] = 177;
			versionCollection[PageConverter.PublishPlugin(33001)] = 178;
			versionCollection[PageConverter.PublishPlugin(33014)] = 179;
			versionCollection[PageConverter.PublishPlugin(33069)] = 180;
			versionCollection[PageConverter.PublishPlugin(33037)] = 181;
			versionCollection[PageConverter.PublishPlugin(32680)] = 182;
			versionCollection[PageConverter.PublishPlugin(32277)] = 183;
			versionCollection[PageConverter.PublishPlugin(33150)] = 184;
			versionCollection[PageConverter.PublishPlugin(33095)] = 185;
			versionCollection[PageConverter.PublishPlugin(33108)] = 186;
			versionCollection[PageConverter.PublishPlugin(33131)] = 187;
			versionCollection[PageConverter.PublishPlugin(33163)] = 188;
			versionCollection[PageConverter.PublishPlugin(32503)] = 189;
			versionCollection[PageConverter.PublishPlugin(32373)] = 190;
			versionCollection[PageConverter.PublishPlugin(33263)] = 191;
			versionCollection[PageConverter.PublishPlugin(33208)] = 192;
			versionCollection[PageConverter.PublishPlugin(33221)] = 193;
			versionCollection[PageConverter.PublishPlugin(33287)] = 194;
			versionCollection[PageConverter.PublishPlugin(33244)] = 195;
			versionCollection[PageConverter.PublishPlugin(33276)] = 196;
			versionCollection[PageConverter.PublishPlugin(32320)] = 197;
			versionCollection[PageConverter.PublishPlugin(33300)] = 198;
			versionCollection[PageConverter.PublishPlugin(33372)] = 199;
			versionCollection[PageConverter.PublishPlugin(33317)] = 200;
			versionCollection[PageConverter.PublishPlugin(33330)] = 201;
			versionCollection[PageConverter.PublishPlugin(33353)] = 202;
			versionCollection[PageConverter.PublishPlugin(33440)] = 203;
			versionCollection[PageConverter.PublishPlugin(33385)] = 204;
			versionCollection[PageConverter.PublishPlugin(33398)] = 205;
			versionCollection[PageConverter.PublishPlugin(33421)] = 206;
			versionCollection[PageConverter.PublishPlugin(32673)] = 207;
			versionCollection[PageConverter.PublishPlugin(33453)] = 208;
			versionCollection[PageConverter.PublishPlugin(33521)] = 209;
			versionCollection[PageConverter.PublishPlugin(33466)] = 210;
			versionCollection[PageConverter.PublishPlugin(33479)] = 211;
			versionCollection[PageConverter.PublishPlugin(33534)] = 212;
			versionCollection[PageConverter.PublishPlugin(33502)] = 213;
			versionCollection[PageConverter.PublishPlugin(32535)] = 214;
			versionCollection[PageConverter.PublishPlugin(32355)] = 215;
			versionCollection[PageConverter.PublishPlugin(33615)] = 216;
			versionCollection[PageConverter.PublishPlugin(33560)] = 217;
			versionCollection[PageConverter.PublishPlugin(33573)] = 218;
			versionCollection[PageConverter.PublishPlugin(33596)] = 219;
			versionCollection[PageConverter.PublishPlugin(33628)] = 220;
			versionCollection[PageConverter.PublishPlugin(32580)] = 221;
			// This last entry sets the highest index, 222. Code that range-checks values from this
			// table, or sizes an array with them, must allow values up to 222, even though the
			// dictionary's Count can be smaller because of the overwrites above.
			versionCollection[PageConverter.PublishPlugin(33641)] = 222;
		}

		/// <summary>
		/// Builds firstReason with the same argument sequence and the same indices as SortDisk,
		/// line for line. The results are the same too: repeated arguments leave the later index in
		/// place, and a null return stops the build partway. The two fields point to separate
		/// dictionaries, so changing one does not change the other, and keeping them equal means
		/// editing both lists together.
		/// </summary>
		static void SplitDevice()
		{
			// As in SortDisk, the field points to a new empty dictionary before the entries are
			// added. A repeat call therefore drops the previous table instead of adding to it.
			firstReason = new Dictionary<string, int>();
			// The first entry, like every other, pairs the string from PublishPlugin with its
			// position in the list. The string for 30750 maps to 0 here exactly as it does in
			// versionCollection.
			firstReason[PageConverter.PublishPlugin(30750)] = 0;
			firstReason[PageConverter.PublishPlugin(30761)] = 1;
			firstReason[PageConverter.PublishPlugin(30774)] = 2;
			firstReason[PageConverter.PublishPlugin(30791)] = 3;
			firstReason[PageConverter.PublishPlugin(30812)] = 4;
			firstReason[PageConverter.PublishPlugin(30825)] = 5;
			firstReason[PageConverter.PublishPlugin(30840)] = 6;
			firstReason[PageConverter.PublishPlugin(31614)] = 7;
			firstReason[PageConverter.PublishPlugin(30880)] = 8;
			firstReason[PageConverter.PublishPlugin(30899)] = 9;
			firstReason[PageConverter.PublishPlugin(30920)] = 10;
			firstReason[PageConverter.PublishPlugin(30937)] = 11;
			firstReason[PageConverter.PublishPlugin(30946)] = 12;
			firstReason[PageConverter.PublishPlugin(30957)] = 13;
			firstReason[PageConverter.PublishPlugin(30970)] = 14;
			firstReason[PageConverter.PublishPlugin(30983)] = 15;
			firstReason[PageConverter.PublishPlugin(30994)] = 16;
			firstReason[PageConverter.PublishPlugin(31003)] = 17;
			firstReason[PageConverter.PublishPlugin(31010)] = 18;
			firstReason[PageConverter.PublishPlugin(31017)] = 19;
			firstReason[PageConverter.PublishPlugin(31028)] = 20;
			firstReason[PageConverter.PublishPlugin(31037)] = 21;
			firstReason[PageConverter.PublishPlugin(31046)] = 22;
			firstReason[PageConverter.PublishPlugin(31053)] = 23;
			firstReason[PageConverter.PublishPlugin(31064)] = 24;
			firstReason[PageConverter.PublishPlugin(31075)] = 25;
			firstReason[PageConverter.PublishPlugin(31084)] = 26;
			firstReason[PageConverter.PublishPlugin(31095)] = 27;
			firstReason[PageConverter.PublishPlugin(31114)] = 28;
			firstReason[PageConverter.PublishPlugin(31123)] = 29;
			firstReason[PageConverter.PublishPlugin(31134)] = 30;
			firstReason[PageConverter.PublishPlugin(31149)] = 31;
			firstReason[PageConverter.PublishPlugin(31166)] = 32;
			firstReason[PageConverter.PublishPlugin(31171)] = 33;
			firstReason[PageConverter.PublishPlugin(31174)] = 34;
			firstReason[PageConverter.PublishPlugin(31177)] = 35;
			firstReason[PageConverter.PublishPlugin(31180)] = 36;
			firstReason[PageConverter.PublishPlugin(31183)] = 37;
			firstReason[PageConverter.PublishPlugin(31186)] = 38;
			firstReason[PageConverter.PublishPlugin(31189)] = 39;
			// As in the other table, the small argument 166 gets index 40 and 163 gets 54 further
			// down. The value comes from the place in this list, not from the argument.
			firstReason[PageConverter.PublishPlugin(166)] = 40;
			firstReason[PageConverter.PublishPlugin(31192)] = 41;
			firstReason[PageConverter.PublishPlugin(31195)] = 42;
			firstReason[PageConverter.PublishPlugin(31198)] = 43;
			firstReason[PageConverter.PublishPlugin(31201)] = 44;
			firstReason[PageConverter.PublishPlugin(31204)] = 45;
			firstReason[PageConverter.PublishPlugin(31207)] = 46;
			firstReason[PageConverter.PublishPlugin(31210)] = 47;
			firstReason[PageConverter.PublishPlugin(31213)] = 48;
			firstReason[PageConverter.PublishPlugin(31216)] = 49;
			firstReason[PageConverter.PublishPlugin(31219)] = 50;
			firstReason[PageConverter.PublishPlugin(31222)] = 51;
			firstReason[PageConverter.PublishPlugin(31225)] = 52;
			firstReason[PageConverter.PublishPlugin(31228)] = 53;
			firstReason[PageConverter.PublishPlugin(163)] = 54;
			firstReason[PageConverter.PublishPlugin(31231)] = 55;
			firstReason[PageConverter.PublishPlugin(30680)] = 56;
			firstReason[PageConverter.PublishPlugin(31234)] = 57;
			firstReason[PageConverter.PublishPlugin(31237)] = 58;
			firstReason[PageConverter.PublishPlugin(31240)] = 59;
			firstReason[PageConverter.PublishPlugin(31263)] = 60;
			firstReason[PageConverter.PublishPlugin(31282)] = 61;
			firstReason[PageConverter.PublishPlugin(31307)] = 62;
			firstReason[PageConverter.PublishPlugin(31330)] = 63;
			firstReason[PageConverter.PublishPlugin(32036)] = 64;
			firstReason[PageConverter.PublishPlugin(31370)] = 65;
			firstReason[PageConverter.PublishPlugin(31373)] = 66;
			firstReason[PageConverter.PublishPlugin(30689)] = 67;
			firstReason[PageConverter.PublishPlugin(31376)] = 68;
			firstReason[PageConverter.PublishPlugin(31379)] = 69;
			firstReason[PageConverter.PublishPlugin(31382)] = 70;
			firstReason[PageConverter.PublishPlugin(31385)] = 71;
			firstReason[PageConverter.PublishPlugin(30698)] = 72;
			firstReason[PageConverter.PublishPlugin(31388)] = 73;
			firstReason[PageConverter.PublishPlugin(31391)] = 74;
			firstReason[PageConverter.PublishPlugin(31394)] = 75;
			firstReason[PageConverter.PublishPlugin(30686)] = 76;
			firstReason[PageConverter.PublishPlugin(30683)] = 77;
			firstReason[PageConverter.PublishPlugin(31397)] = 78;
			firstReason[PageConverter.PublishPlugin(31400)] = 79;
			firstReason[PageConverter.PublishPlugin(31403)] = 80;
			firstReason[PageConverter.PublishPlugin(31406)] = 81;
			firstReason[PageConverter.PublishPlugin(31409)] = 82;
			firstReason[PageConverter.PublishPlugin(31412)] = 83;
			firstReason[PageConverter.PublishPlugin(31415)] = 84;
			firstReason[PageConverter.PublishPlugin(31418)] = 85;
			firstReason[PageConverter.PublishPlugin(30692)] = 86;
			firstReason[PageConverter.PublishPlugin(31421)] = 87;
			firstReason[PageConverter.PublishPlugin(31424)] = 88;
			firstReason[PageConverter.PublishPlugin(30695)] = 89;
			firstReason[PageConverter.PublishPlugin(31427)] = 90;
			firstReason[PageConverter.PublishPlugin(31430)] = 91;
			firstReason[PageConverter.PublishPlugin(31449)] = 92;
			firstReason[PageConverter.PublishPlugin(31456)] = 93;
			firstReason[PageConverter.PublishPlugin(31477)] = 94;
			// This is the first of seven uses of 31848 (95, 97, 109, 111, 112, 117, 125). With a
			// stable string from PublishPlugin, only 125 survives as the value for that key in
			// firstReason.
			firstReason[PageConverter.PublishPlugin(31848)] = 95;
			firstReason[PageConverter.PublishPlugin(37822)] = 96;
			firstReason[PageConverter.PublishPlugin(31848)] = 97;
			firstReason[PageConverter.PublishPlugin(31861)] = 98;
			firstReason[PageConverter.PublishPlugin(31569)] = 99;
			firstReason[PageConverter.PublishPlugin(31890)] = 100;
			firstReason[PageConverter.PublishPlugin(31971)] = 101;
			firstReason[PageConverter.PublishPlugin(31768)] = 102;
			firstReason[PageConverter.PublishPlugin(31781)] = 103;
			firstReason[PageConverter.PublishPlugin(32058)] = 104;
			firstReason[PageConverter.PublishPlugin(31988)] = 105;
			firstReason[PageConverter.PublishPlugin(33082)] = 106;
			firstReason[PageConverter.PublishPlugin(31689)] = 107;
			firstReason[PageConverter.PublishPlugin(32290)] = 108;
			firstReason[PageConverter.PublishPlugin(31848)] = 109;
			firstReason[PageConverter.PublishPlugin(33195)] = 110;
			firstReason[PageConverter.PublishPlugin(31848)] = 111;
			firstReason[PageConverter.PublishPlugin(31848)] = 112;
			firstReason[PageConverter.PublishPlugin(31351)] = 113;
			firstReason[PageConverter.PublishPlugin(30859)] = 114;
			firstReason[PageConverter.PublishPlugin(31637)] = 115;
			firstReason[PageConverter.PublishPlugin(31915)] = 116;
			firstReason[PageConverter.PublishPlugin(31848)] = 117;
			firstReason[PageConverter.PublishPlugin(31755)] = 118;
			firstReason[PageConverter.PublishPlugin(32223)] = 119;
			firstReason[PageConverter.PublishPlugin(32079)] = 120;
			firstReason[PageConverter.PublishPlugin(32443)] = 121;
			firstReason[PageConverter.PublishPlugin(33547)] = 122;
			firstReason[PageConverter.PublishPlugin(31716)] = 123;
			firstReason[PageConverter.PublishPlugin(32368)] = 124;
			firstReason[PageConverter.PublishPlugin(31848)] = 125;
			firstReason[PageConverter.PublishPlugin(33660)] = 126;
			firstReason[PageConverter.PublishPlugin(33176)] = 127;
			firstReason[PageConverter.PublishPlugin(31498)] = 128;
			firstReason[PageConverter.PublishPlugin(31519)] = 129;
			firstReason[PageConverter.PublishPlugin(31528)] = 130;
			firstReason[PageConverter.PublishPlugin(31597)] = 131;
			firstReason[PageConverter.PublishPlugin(31562)] = 132;
			firstReason[PageConverter.PublishPlugin(32548)] = 133;
			firstReason[PageConverter.PublishPlugin(31582)] = 134;
			firstReason[PageConverter.PublishPlugin(32133)] = 135;
			firstReason[PageConverter.PublishPlugin(32724)] = 136;
			firstReason[PageConverter.PublishPlugin(32241)] = 137;
			firstReason[PageConverter.PublishPlugin(31662)] = 138;
			firstReason[PageConverter.PublishPlugin(32417)] = 139;
			// The repeat of 30957 replaces index 13 with 140 here as well, so both tables end up
			// with the same overwritten entries and the same set of unused values.
			firstReason[PageConverter.PublishPlugin(30957)] = 140;
			firstReason[PageConverter.PublishPlugin(32641)] = 141;
			firstReason[PageConverter.PublishPlugin(32090)] = 142;
			firstReason[PageConverter.PublishPlugin(32567)] = 143;
			firstReason[PageConverter.PublishPlugin(32484)] = 144;
			firstReason[PageConverter.PublishPlugin(32618)] = 145;
			firstReason[PageConverter.PublishPlugin(32697)] = 146;
			firstReason[PageConverter.PublishPlugin(32047)] = 147;
			firstReason[PageConverter.PublishPlugin(32438)] = 148;
			firstReason[PageConverter.PublishPlugin(31829)] = 149;
			firstReason[PageConverter.PublishPlugin(31800)] = 150;
			firstReason[PageConverter.PublishPlugin(32159)] = 151;
			firstReason[PageConverter.PublishPlugin(32394)] = 152;
			firstReason[PageConverter.PublishPlugin(32295)] = 153;
			firstReason[PageConverter.PublishPlugin(31942)] = 154;
			firstReason[PageConverter.PublishPlugin(32514)] = 155;
			firstReason[PageConverter.PublishPlugin(32469)] = 156;
			firstReason[PageConverter.PublishPlugin(32591)] = 157;
			firstReason[PageConverter.PublishPlugin(32011)] = 158;
			firstReason[PageConverter.PublishPlugin(32798)] = 159;
			firstReason[PageConverter.PublishPlugin(32743)] = 160;
			firstReason[PageConverter.PublishPlugin(32756)] = 161;
			firstReason[PageConverter.PublishPlugin(32822)] = 162;
			firstReason[PageConverter.PublishPlugin(32779)] = 163;
			firstReason[PageConverter.PublishPlugin(32811)] = 164;
			firstReason[PageConverter.PublishPlugin(32236)] = 165;
			firstReason[PageConverter.PublishPlugin(32835)] = 166;
			firstReason[PageConverter.PublishPlugin(32907)] = 167;
			firstReason[PageConverter.PublishPlugin(32852)] = 168;
			firstReason[PageConverter.PublishPlugin(32865)] = 169;
			firstReason[PageConverter.PublishPlugin(32888)] = 170;
			firstReason[PageConverter.PublishPlugin(32975)] = 171;
			firstReason[PageConverter.PublishPlugin(32920)] = 172;
			firstReason[PageConverter.PublishPlugin(32933)] = 173;
			firstReason[PageConverter.PublishPlugin(32956)] = 174;
			firstReason[PageConverter.PublishPlugin(32462)] = 175;
			firstReason[PageConverter.PublishPlugin(32988)] = 176;
			firstReason[PageConverter.PublishPlugin(33056)] = 177;
			firstReason[PageConverter.PublishPlugin(33001)] = 178;
			firstReason[PageConverter.PublishPlugin(33014)] = 179;
			firstReason[PageConverter.PublishPlugin(33069)] = 180;
			firstReason[PageConverter.PublishPlugin(33037)] = 181;
			firstReason[PageConverter.PublishPlugin(32680)] = 182;
			firstReason[PageConverter.PublishPlugin(32277)] = 183;
			firstReason[PageConverter.PublishPlugin(33150)] = 184;
			firstReason[PageConverter.PublishPlugin(33095)] = 185;
			firstReason[PageConverter.PublishPlugin(33108)] = 186;
			firstReason[PageConverter.PublishPlugin(33131)] = 187;
			firstReason[PageConverter.PublishPlugin(33163)] = 188;
			firstReason[PageConverter.PublishPlugin(32503)] = 189;
			firstReason[PageConverter.PublishPlugin(32373)] = 190;
			firstReason[PageConverter.PublishPlugin(33263)] = 191;
			firstReason[PageConverter.PublishPlugin(33208)] = 192;
			firstReason[PageConverter.PublishPlugin(33221)] = 193;
			firstReason[PageConverter.PublishPlugin(33287)] = 194;
			firstReason[PageConverter.PublishPlugin(33244)] = 195;
			firstReason[PageConverter.PublishPlugin(33276)] = 196;
			firstReason[PageConverter.PublishPlugin(32320)] = 197;
			firstReason[PageConverter.PublishPlugin(33300)] = 198;
			firstReason[PageConverter.PublishPlugin(33372)] = 199;
			firstReason[PageConverter.PublishPlugin(33317)] = 200;
			firstReason[PageConverter.PublishPlugin(33330)] = 201;
			firstReason[PageConverter.PublishPlugin(33353)] = 202;
			firstReason[PageConverter.PublishPlugin(33440)] = 203;
			firstReason[PageConverter.PublishPlugin(33385)] = 204;
			firstReason[PageConverter.PublishPlugin(33398)] = 205;
			firstReason[PageConverter.PublishPlugin(33421)] = 206;
			firstReason[PageConverter.PublishPlugin(32673)] = 207;
			firstReason[PageConverter.PublishPlugin(33453)] = 208;
			firstReason[PageConverter.PublishPlugin(33521)] = 209;
			firstReason[PageConverter.PublishPlugin(33466)] = 210;
			firstReason[PageConverter.PublishPlugin(33479)] = 211;
			firstReason[PageConverter.PublishPlugin(33534)] = 212;
			firstReason[PageConverter.PublishPlugin(33502)] = 213;
			firstReason[PageConverter.PublishPlugin(32535)] = 214;
			firstReason[PageConverter.PublishPlugin(32355)] = 215;
			firstReason[PageConverter.PublishPlugin(33615)] = 216;
			firstReason[PageConverter.PublishPlugin(33560)] = 217;
			firstReason[PageConverter.PublishPlugin(33573)] = 218;
			firstReason[PageConverter.PublishPlugin(33596)] = 219;
			firstReason[PageConverter.PublishPlugin(33628)] = 220;
			firstReason[PageConverter.PublishPlugin(32580)] = 221;
			// The final assignment gives index 222, matching the last entry of versionCollection.
			// After this the table is complete, and lookups of strings not listed here find no
			// entry.
			firstReason[PageConverter.PublishPlugin(33641)] = 222;
		}

	}
}
