/*
 * Builds a static lookup from strings to small integers for PluginService. Each key is whatever
 * DiskCollection.ToggleOptions returns for a numeric argument, and each value is a running index
 * from 0 to 222 given in call order. Code that later reads filterMap can turn such a string into
 * its index, for example to pick a branch or a table slot. RemoveReference must run before any
 * lookup, and running it again throws away the old dictionary and rebuilds it from scratch.
 */
namespace MivaFen.Render.Xamarin.iOS
{
	using System.Collections.Generic;
	using MivaFen;

	internal partial class PluginService : DirectoryResolver
	{
		/// <summary>
		/// Fills filterMap in one straight sequence with no branches, loops or early exits, so the
		/// result depends only on what ToggleOptions returns for each argument. The arguments are
		/// not in ascending order; the value stored is set by the call's position in the list and
		/// not by the argument. Adding an entry means picking both a ToggleOptions argument and a
		/// value that no other line already uses.
		/// </summary>
		private static void RemoveReference()
		{
			// A new dictionary is assigned first and then filled, so the field points at the new
			// map while entries are still being added. Code that reads filterMap during this run
			// sees only the entries added so far. It uses the default string comparer, so lookups
			// are ordinal and case-sensitive.
			filterMap = new Dictionary<string, int>();
			// Entries are written through the indexer and not with Add. A key that comes up again
			// does not throw; the later write replaces the earlier value. A null key would still
			// throw ArgumentNullException, because Dictionary does not accept null keys.
			filterMap[DiskCollection.ToggleOptions(30750)] = 0;
			filterMap[DiskCollection.ToggleOptions(30761)] = 1;
			filterMap[DiskCollection.ToggleOptions(30774)] = 2;
			filterMap[DiskCollection.ToggleOptions(30791)] = 3;
			filterMap[DiskCollection.ToggleOptions(30812)] = 4;
			filterMap[DiskCollection.ToggleOptions(30825)] = 5;
			filterMap[DiskCollection.ToggleOptions(30840)] = 6;
			filterMap[DiskCollection.ToggleOptions(31614)] = 7;
			filterMap[DiskCollection.ToggleOptions(30880)] = 8;
			filterMap[DiskCollection.ToggleOptions(30899)] = 9;
			filterMap[DiskCollection.ToggleOptions(30920)] = 10;
			filterMap[DiskCollection.ToggleOptions(30937)] = 11;
			filterMap[DiskCollection.ToggleOptions(30946)] = 12;
			// The same argument is passed again further down with value 140. If ToggleOptions
			// returns the same string both times, the later write replaces this 13, and no key
			// maps to 13 when the method ends.
			filterMap[DiskCollection.ToggleOptions(30957)] = 13;
			filterMap[DiskCollection.ToggleOptions(30970)] = 14;
			filterMap[DiskCollection.ToggleOptions(30983)] = 15;
			filterMap[DiskCollection.ToggleOptions(30994)] = 16;
			filterMap[DiskCollection.ToggleOptions(31003)] = 17;
			filterMap[DiskCollection.ToggleOptions(31010)] = 18;
			filterMap[DiskCollection.ToggleOptions(31017)] = 19;
			filterMap[DiskCollection.ToggleOptions(31028)] = 20;
			filterMap[DiskCollection.ToggleOptions(31037)] = 21;
			filterMap[DiskCollection.ToggleOptions(31046)] = 22;
			filterMap[DiskCollection.ToggleOptions(31053)] = 23;
			filterMap[DiskCollection.ToggleOptions(31064)] = 24;
			filterMap[DiskCollection.ToggleOptions(31075)] = 25;
			filterMap[DiskCollection.ToggleOptions(31084)] = 26;
			filterMap[DiskCollection.ToggleOptions(31095)] = 27;
			filterMap[DiskCollection.ToggleOptions(31114)] = 28;
			filterMap[DiskCollection.ToggleOptions(31123)] = 29;
			filterMap[DiskCollection.ToggleOptions(31134)] = 30;
			filterMap[DiskCollection.ToggleOptions(31149)] = 31;
			filterMap[DiskCollection.ToggleOptions(31166)] = 32;
			filterMap[DiskCollection.ToggleOptions(31171)] = 33;
			filterMap[DiskCollection.ToggleOptions(31174)] = 34;
			filterMap[DiskCollection.ToggleOptions(31177)] = 35;
			filterMap[DiskCollection.ToggleOptions(31180)] = 36;
			filterMap[DiskCollection.ToggleOptions(31183)] = 37;
			filterMap[DiskCollection.ToggleOptions(31186)] = 38;
			filterMap[DiskCollection.ToggleOptions(31189)] = 39;
			// This argument is far smaller than its neighbours, but only its position matters
			// here: it is the forty-first call, so its key maps to 40.
			filterMap[DiskCollection.ToggleOptions(166)] = 40;
			filterMap[DiskCollection.ToggleOptions(31192)] = 41;
			filterMap[DiskCollection.ToggleOptions(31195)] = 42;
			filterMap[DiskCollection.ToggleOptions(31198)] = 43;
			filterMap[DiskCollection.ToggleOptions(31201)] = 44;
			filterMap[DiskCollection.ToggleOptions(31204)] = 45;
			filterMap[DiskCollection.ToggleOptions(31207)] = 46;
			filterMap[DiskCollection.ToggleOptions(31210)] = 47;
			filterMap[DiskCollection.ToggleOptions(31213)] = 48;
			filterMap[DiskCollection.ToggleOptions(31216)] = 49;
			filterMap[DiskCollection.ToggleOptions(31219)] = 50;
			filterMap[DiskCollection.ToggleOptions(31222)] = 51;
			filterMap[DiskCollection.ToggleOptions(31225)] = 52;
			filterMap[DiskCollection.ToggleOptions(31228)] = 53;
			// The same holds here: this call is fifty-fifth in the list, so its key gets 54,
			// whatever the argument's size.
			filterMap[DiskCollection.ToggleOptions(163)] = 54;
			filterMap[DiskCollection.ToggleOptions(31231)] = 55;
			filterMap[DiskCollection.ToggleOptions(30680)] = 56;
			filterMap[DiskCollection.ToggleOptions(31234)] = 57;
			filterMap[DiskCollection.ToggleOptions(31237)] = 58;
			filterMap[DiskCollection.ToggleOptions(31240)] = 59;
			filterMap[DiskCollection.ToggleOptions(31263)] = 60;
			filterMap[DiskCollection.ToggleOptions(31282)] = 61;
			filterMap[DiskCollection.ToggleOptions(31307)] = 62;
			filterMap[DiskCollection.ToggleOptions(31330)] = 63;
			filterMap[DiskCollection.ToggleOptions(32036)] = 64;
			filterMap[DiskCollection.ToggleOptions(31370)] = 65;
			filterMap[DiskCollection.ToggleOptions(31373)] = 66;
			filterMap[DiskCollection.ToggleOptions(30689)] = 67;
			filterMap[DiskCollection.ToggleOptions(31376)] = 68;
			filterMap[DiskCollection.ToggleOptions(31379)] = 69;
			filterMap[DiskCollection.ToggleOptions(31382)] = 70;
			filterMap[DiskCollection.ToggleOptions(31385)] = 71;
			filterMap[DiskCollection.ToggleOptions(30698)] = 72;
			filterMap[DiskCollection.ToggleOptions(31388)] = 73;
			filterMap[DiskCollection.ToggleOptions(31391)] = 74;
			filterMap[DiskCollection.ToggleOptions(31394)] = 75;
			filterMap[DiskCollection.ToggleOptions(30686)] = 76;
			filterMap[DiskCollection.ToggleOptions(30683)] = 77;
			filterMap[DiskCollection.ToggleOptions(31397)] = 78;
			filterMap[DiskCollection.ToggleOptions(31400)] = 79;
			filterMap[DiskCollection.ToggleOptions(31403)] = 80;
			filterMap[DiskCollection.ToggleOptions(31406)] = 81;
			filterMap[DiskCollection.ToggleOptions(31409)] = 82;
			filterMap[DiskCollection.ToggleOptions(31412)] = 83;
			filterMap[DiskCollection.ToggleOptions(31415)] = 84;
			filterMap[DiskCollection.ToggleOptions(31418)] = 85;
			filterMap[DiskCollection.ToggleOptions(30692)] = 86;
			filterMap[DiskCollection.ToggleOptions(31421)] = 87;
			filterMap[DiskCollection.ToggleOptions(31424)] = 88;
			filterMap[DiskCollection.ToggleOptions(30695)] = 89;
			filterMap[DiskCollection.ToggleOptions(31427)] = 90;
			filterMap[DiskCollection.ToggleOptions(31430)] = 91;
			filterMap[DiskCollection.ToggleOptions(31449)] = 92;
			filterMap[DiskCollection.ToggleOptions(31456)] = 93;
			filterMap[DiskCollection.ToggleOptions(31477)] = 94;
			// This argument is the most repeated one in the list. It is passed for 95, 97, 109,
			// 111, 112, 117 and 125. When each call returns the same string, every write replaces
			// the one before it: 95 becomes 97, then 109, and so on, until the last write leaves
			// 125. A lookup of that string then returns 125, and none of the earlier values is
			// left in the map.
			filterMap[DiskCollection.ToggleOptions(31848)] = 95;
			filterMap[DiskCollection.ToggleOptions(37822)] = 96;
			// This is the second use of the repeated argument. It turns the 95 written two calls
			// earlier into 97. The 96 from the call in between belongs to a different argument and
			// is not affected.
			filterMap[DiskCollection.ToggleOptions(31848)] = 97;
			filterMap[DiskCollection.ToggleOptions(31861)] = 98;
			filterMap[DiskCollection.ToggleOptions(31569)] = 99;
			filterMap[DiskCollection.ToggleOptions(31890)] = 100;
			filterMap[DiskCollection.ToggleOptions(31971)] = 101;
			filterMap[DiskCollection.ToggleOptions(31768)] = 102;
			filterMap[DiskCollection.ToggleOptions(31781)] = 103;
			filterMap[DiskCollection.ToggleOptions(32058)] = 104;
			filterMap[DiskCollection.ToggleOptions(31988)] = 105;
			filterMap[DiskCollection.ToggleOptions(33082)] = 106;
			filterMap[DiskCollection.ToggleOptions(31689)] = 107;
			filterMap[DiskCollection.ToggleOptions(32290)] = 108;
			// This is the third use of the repeated argument, so the value it holds moves from 97
			// to 109.
			filterMap[DiskCollection.ToggleOptions(31848)] = 109;
			filterMap[DiskCollection.ToggleOptions(33195)] = 110;
			filterMap[DiskCollection.ToggleOptions(31848)] = 111;
			// These two consecutive uses of the repeated argument replace 109 with 111 and then
			// 112, so neither value stays in the map.
			filterMap[DiskCollection.ToggleOptions(31848)] = 112;
			filterMap[DiskCollection.ToggleOptions(31351)] = 113;
			filterMap[DiskCollection.ToggleOptions(30859)] = 114;
			filterMap[DiskCollection.ToggleOptions(31637)] = 115;
			filterMap[DiskCollection.ToggleOptions(31915)] = 116;
			// The repeated argument is used once more and its value moves to 117. Only the write
			// for 125 comes later.
			filterMap[DiskCollection.ToggleOptions(31848)] = 117;
			filterMap[DiskCollection.ToggleOptions(31755)] = 118;
			filterMap[DiskCollection.ToggleOptions(32223)] = 119;
			filterMap[DiskCollection.ToggleOptions(32079)] = 120;
			filterMap[DiskCollection.ToggleOptions(32443)] = 121;
			filterMap[DiskCollection.ToggleOptions(33547)] = 122;
			filterMap[DiskCollection.ToggleOptions(31716)] = 123;
			filterMap[DiskCollection.ToggleOptions(32368)] = 124;
			// This is the last write for the repeated argument, so its string ends up mapped to
			// 125 when the method returns.
			filterMap[DiskCollection.ToggleOptions(31848)] = 125;
			filterMap[DiskCollection.ToggleOptions(33660)] = 126;
			filterMap[DiskCollection.ToggleOptions(33176)] = 127;
			filterMap[DiskCollection.ToggleOptions(31498)] = 128;
			filterMap[DiskCollection.ToggleOptions(31519)] = 129;
			filterMap[DiskCollection.ToggleOptions(31528)] = 130;
			filterMap[DiskCollection.ToggleOptions(31597)] = 131;
			filterMap[DiskCollection.ToggleOptions(31562)] = 132;
			filterMap[DiskCollection.ToggleOptions(32548)] = 133;
			filterMap[DiskCollection.ToggleOptions(31582)] = 134;
			filterMap[DiskCollection.ToggleOptions(32133)] = 135;
			filterMap[DiskCollection.ToggleOptions(32724)] = 136;
			filterMap[DiskCollection.ToggleOptions(32241)] = 137;
			filterMap[DiskCollection.ToggleOptions(31662)] = 138;
			filterMap[DiskCollection.ToggleOptions(32417)] = 139;
			// This argument was also used for value 13 near the top of the list. Because this
			// write comes later, it wins when both calls give the same string, and the key ends up
			// mapped to 140.
			filterMap[DiskCollection.ToggleOptions(30957)] = 140;
			filterMap[DiskCollection.ToggleOptions(32641)] = 141;
			filterMap[DiskCollection.ToggleOptions(32090)] = 142;
			filterMap[DiskCollection.ToggleOptions(32567)] = 143;
			filterMap[DiskCollection.ToggleOptions(32484)] = 144;
			filterMap[DiskCollection.ToggleOptions(32618)] = 145;
			filterMap[DiskCollection.ToggleOptions(32697)] = 146;
			filterMap[DiskCollection.ToggleOptions(32047)] = 147;
			filterMap[DiskCollection.ToggleOptions(32438)] = 148;
			filterMap[DiskCollection.ToggleOptions(31829)] = 149;
			filterMap[DiskCollection.ToggleOptions(31800)] = 150;
			filterMap[DiskCollection.ToggleOptions(32159)] = 151;
			filterMap[DiskCollection.ToggleOptions(32394)] = 152;
			filterMap[DiskCollection.ToggleOptions(32295)] = 153;
			filterMap[DiskCollection.ToggleOptions(31942)] = 154;
			filterMap[DiskCollection.ToggleOptions(32514)] = 155;
			filterMap[DiskCollection.ToggleOptions(32469)] = 156;
			filterMap[DiskCollection.ToggleOptions(32591)] = 157;
			filterMap[DiskCollection.ToggleOptions(32011)] = 158;
			filterMap[DiskCollection.ToggleOptions(32798)] = 159;
			filterMap[DiskCollection.ToggleOptions(32743)] = 160;
			filterMap[DiskCollection.ToggleOptions(32756)] = 161;
			filterMap[DiskCollection.ToggleOptions(32822)] = 162;
			filterMap[DiskCollection.ToggleOptions(32779)] = 163;
			filterMap[DiskCollection.ToggleOptions(32811)] = 164;
			// Values keep rising by one per call regardless of the argument. If a line in this
			// block is reordered, the two keys swap their numbers, and any code that relies on a
			// particular key's value would see a different value.
			filterMap[DiskCollection.ToggleOptions(32236)] = 165;
			filterMap[DiskCollection.ToggleOptions(32835)] = 166;
			filterMap[DiskCollection.ToggleOptions(32907)] = 167;
			filterMap[DiskCollection.ToggleOptions(32852)] = 168;
			filterMap[DiskCollection.ToggleOptions(32865)] = 169;
			filterMap[DiskCollection.ToggleOptions(32888)] = 170;
			filterMap[DiskCollection.ToggleOptions(32975)] = 171;
			filterMap[DiskCollection.ToggleOptions(32920)] = 172;
			filterMap[DiskCollection.ToggleOptions(32933)] = 173;
			filterMap[DiskCollection.ToggleOptions(32956)] = 174;
			filterMap[DiskCollection.ToggleOptions(32462)] = 175;
			filterMap[DiskCollection.ToggleOptions(32988)] = 176;
			filterMap[DiskCollection.ToggleOptions(33056)] = 177;
			filterMap[DiskCollection.ToggleOptions(33001)] = 178;
			filterMap[DiskCollection.ToggleOptions(33014)] = 179;
			filterMap[DiskCollection.ToggleOptions(33069)] = 180;
			filterMap[DiskCollection.ToggleOptions(33037)] = 181;
			filterMap[DiskCollection.ToggleOptions(32680)] = 182;
			filterMap[DiskCollection.ToggleOptions(32277)] = 183;
			filterMap[DiskCollection.ToggleOptions(33150)] = 184;
			filterMap[DiskCollection.ToggleOptions(33095)] = 185;
			filterMap[DiskCollection.ToggleOptions(33108)] = 186;
			filterMap[DiskCollection.ToggleOptions(33131)] = 187;
			filterMap[DiskCollection.ToggleOptions(33163)] = 188;
			filterMap[DiskCollection.ToggleOptions(32503)] = 189;
			filterMap[DiskCollection.ToggleOptions(32373)] = 190;
			// From about here on, the arguments rise in short runs that then drop back. This only
			// changes the order of the keys passed to ToggleOptions. Each value is still the
			// previous one plus one.
			filterMap[DiskCollection.ToggleOptions(33263)] = 191;
			filterMap[DiskCollection.ToggleOptions(33208)] = 192;
			filterMap[DiskCollection.ToggleOptions(33221)] = 193;
			filterMap[DiskCollection.ToggleOptions(33287)] = 194;
			filterMap[DiskCollection.ToggleOptions(33244)] = 195;
			filterMap[DiskCollection.ToggleOptions(33276)] = 196;
			filterMap[DiskCollection.ToggleOptions(32320)] = 197;
			filterMap[DiskCollection.ToggleOptions(33300)] = 198;
			filterMap[DiskCollection.ToggleOptions(33372)] = 199;
			filterMap[DiskCollection.ToggleOptions(33317)] = 200;
			filterMap[DiskCollection.ToggleOptions(33330)] = 201;
			filterMap[DiskCollection.ToggleOptions(33353)] = 202;
			filterMap[DiskCollection.ToggleOptions(33440)] = 203;
			filterMap[DiskCollection.ToggleOptions(33385)] = 204;
			filterMap[DiskCollection.ToggleOptions(33398)] = 205;
			filterMap[DiskCollection.ToggleOptions(33421)] = 206;
			filterMap[DiskCollection.ToggleOptions(32673)] = 207;
			filterMap[DiskCollection.ToggleOptions(33453)] = 208;
			filterMap[DiskCollection.ToggleOptions(33521)] = 209;
			filterMap[DiskCollection.ToggleOptions(33466)] = 210;
			filterMap[DiskCollection.ToggleOptions(33479)] = 211;
			filterMap[DiskCollection.ToggleOptions(33534)] = 212;
			filterMap[DiskCollection.ToggleOptions(33502)] = 213;
			filterMap[DiskCollection.ToggleOptions(32535)] = 214;
			filterMap[DiskCollection.ToggleOptions(32355)] = 215;
			filterMap[DiskCollection.ToggleOptions(33615)] = 216;
			filterMap[DiskCollection.ToggleOptions(33560)] = 217;
			filterMap[DiskCollection.ToggleOptions(33573)] = 218;
			filterMap[DiskCollection.ToggleOptions(33596)] = 219;
			filterMap[DiskCollection.ToggleOptions(33628)] = 220;
			filterMap[DiskCollection.ToggleOptions(32580)] = 221;
			// This is the last and highest value, 222. There are 223 writes, but the repeated
			// arguments overwrite earlier entries. When ToggleOptions returns the same string for
			// the same argument, the map ends with fewer than 223 keys, and the values 13, 95, 97,
			// 109, 111, 112 and 117 are not found in it.
			filterMap[DiskCollection.ToggleOptions(33641)] = 222;
		}

	}
}
