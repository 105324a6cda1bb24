/*
 * Builds a static lookup from strings to small integers and gives each new PluginService two fixed
 * numeric settings. The constructor writes 2048 and 256 into members declared elsewhere, either in
 * this partial class or in DirectoryResolver, so each instance starts with the same pair.
 * ExitXmlFile replaces the shared versionCount field with a fresh Dictionary. It fills the
 * dictionary by calling DiskCollection.ToggleOptions once per entry and pairing each returned
 * string with that entry's position in the sequence, from 0 up to 222. Because the field is
 * static, every caller reading versionCount sees the table built by the most recent run of
 * ExitXmlFile, and within this file only that method assigns it.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.iOS
{
	internal partial class PluginService : DirectoryResolver
	{
		/// <summary>
		/// Takes no arguments and only stores two constants. The implicit base constructor of
		/// DirectoryResolver runs before these assignments, so anything it sets in parentName or
		/// LoadNode is overwritten here.
		/// </summary>
		internal PluginService()
		{
			// Both values are fixed, so every instance starts with parentName at 2048 and LoadNode
			// at 256 until other code changes them.
			parentName = 2048;
			LoadNode = 256;
		}

		/// <summary>
		/// Static and parameterless, so it rebuilds one table shared by the whole type rather than
		/// one per instance. Calling it again discards the previous dictionary and repeats every
		/// ToggleOptions call. Code that kept a reference to the old dictionary goes on seeing the
		/// old contents.
		/// </summary>
		static void ExitXmlFile()
		{
			// Creating the dictionary first means every entry below goes into an empty table
			// rather than being merged into an earlier one. With no comparer given, string keys
			// compare case-sensitively and by ordinal value.
			versionCount = new Dictionary<string, int>();
			// Each line stores the string that ToggleOptions returns for one argument as a key,
			// and the value grows by one per line. The arguments do not rise in step with the
			// values: 30750 yields value 0 and 30761 yields 1, but 31614 later yields 7. The
			// indexer setter is used, so an existing key is overwritten instead of raising an
			// exception, while a null key throws ArgumentNullException.
			versionCount[DiskCollection.ToggleOptions(30750)] = 0;
			versionCount[DiskCollection.ToggleOptions(30761)] = 1;
			versionCount[DiskCollection.ToggleOptions(30774)] = 2;
			versionCount[DiskCollection.ToggleOptions(30791)] = 3;
			versionCount[DiskCollection.ToggleOptions(30812)] = 4;
			versionCount[DiskCollection.ToggleOptions(30825)] = 5;
			versionCount[DiskCollection.ToggleOptions(30840)] = 6;
			versionCount[DiskCollection.ToggleOptions(31614)] = 7;
			versionCount[DiskCollection.ToggleOptions(30880)] = 8;
			versionCount[DiskCollection.ToggleOptions(30899)] = 9;
			versionCount[DiskCollection.ToggleOptions(30920)] = 10;
			versionCount[DiskCollection.ToggleOptions(30937)] = 11;
			versionCount[DiskCollection.ToggleOptions(30946)] = 12;
			versionCount[DiskCollection.ToggleOptions(30957)] = 13;
			versionCount[DiskCollection.ToggleOptions(30970)] = 14;
			versionCount[DiskCollection.ToggleOptions(30983)] = 15;
			versionCount[DiskCollection.ToggleOptions(30994)] = 16;
			versionCount[DiskCollection.ToggleOptions(31003)] = 17;
			versionCount[DiskCollection.ToggleOptions(31010)] = 18;
			versionCount[DiskCollection.ToggleOptions(31017)] = 19;
			versionCount[DiskCollection.ToggleOptions(31028)] = 20;
			versionCount[DiskCollection.ToggleOptions(31037)] = 21;
			versionCount[DiskCollection.ToggleOptions(31046)] = 22;
			versionCount[DiskCollection.ToggleOptions(31053)] = 23;
			versionCount[DiskCollection.ToggleOptions(31064)] = 24;
			versionCount[DiskCollection.ToggleOptions(31075)] = 25;
			versionCount[DiskCollection.ToggleOptions(31084)] = 26;
			versionCount[DiskCollection.ToggleOptions(31095)] = 27;
			versionCount[DiskCollection.ToggleOptions(31114)] = 28;
			versionCount[DiskCollection.ToggleOptions(31123)] = 29;
			versionCount[DiskCollection.ToggleOptions(31134)] = 30;
			versionCount[DiskCollection.ToggleOptions(31149)] = 31;
			versionCount[DiskCollection.ToggleOptions(31166)] = 32;
			versionCount[DiskCollection.ToggleOptions(31171)] = 33;
			versionCount[DiskCollection.ToggleOptions(31174)] = 34;
			versionCount[DiskCollection.ToggleOptions(31177)] = 35;
			versionCount[DiskCollection.ToggleOptions(31180)] = 36;
			versionCount[DiskCollection.ToggleOptions(31183)] = 37;
			versionCount[DiskCollection.ToggleOptions(31186)] = 38;
			versionCount[DiskCollection.ToggleOptions(31189)] = 39;
			// Although 166 is far smaller than the arguments around it, it is treated like any
			// other: its string becomes the key for value 40, just as 163 does for 54.
			versionCount[DiskCollection.ToggleOptions(166)] = 40;
			versionCount[DiskCollection.ToggleOptions(31192)] = 41;
			versionCount[DiskCollection.ToggleOptions(31195)] = 42;
			versionCount[DiskCollection.ToggleOptions(31198)] = 43;
			versionCount[DiskCollection.ToggleOptions(31201)] = 44;
			versionCount[DiskCollection.ToggleOptions(31204)] = 45;
			versionCount[DiskCollection.ToggleOptions(31207)] = 46;
			versionCount[DiskCollection.ToggleOptions(31210)] = 47;
			versionCount[DiskCollection.ToggleOptions(31213)] = 48;
			versionCount[DiskCollection.ToggleOptions(31216)] = 49;
			versionCount[DiskCollection.ToggleOptions(31219)] = 50;
			versionCount[DiskCollection.ToggleOptions(31222)] = 51;
			versionCount[DiskCollection.ToggleOptions(31225)] = 52;
			versionCount[DiskCollection.ToggleOptions(31228)] = 53;
			versionCount[DiskCollection.ToggleOptions(163)] = 54;
			versionCount[DiskCollection.ToggleOptions(31231)] = 55;
			versionCount[DiskCollection.ToggleOptions(30680)] = 56;
			versionCount[DiskCollection.ToggleOptions(31234)] = 57;
			versionCount[DiskCollection.ToggleOptions(31237)] = 58;
			versionCount[DiskCollection.ToggleOptions(31240)] = 59;
			versionCount[DiskCollection.ToggleOptions(31263)] = 60;
			versionCount[DiskCollection.ToggleOptions(31282)] = 61;
			versionCount[DiskCollection.ToggleOptions(31307)] = 62;
			versionCount[DiskCollection.ToggleOptions(31330)] = 63;
			// The value depends only on the entry's position in this sequence, not on the
			// argument. Here 32036 maps to 64, while the neighbouring arguments 31330 and 31370
			// map to 63 and 65.
			versionCount[DiskCollection.ToggleOptions(32036)] = 64;
			versionCount[DiskCollection.ToggleOptions(31370)] = 65;
			versionCount[DiskCollection.ToggleOptions(31373)] = 66;
			versionCount[DiskCollection.ToggleOptions(30689)] = 67;
			versionCount[DiskCollection.ToggleOptions(31376)] = 68;
			versionCount[DiskCollection.ToggleOptions(31379)] = 69;
			versionCount[DiskCollection.ToggleOptions(31382)] = 70;
			versionCount[DiskCollection.ToggleOptions(31385)] = 71;
			versionCount[DiskCollection.ToggleOptions(30698)] = 72;
			versionCount[DiskCollection.ToggleOptions(31388)] = 73;
			versionCount[DiskCollection.ToggleOptions(31391)] = 74;
			versionCount[DiskCollection.ToggleOptions(31394)] = 75;
			versionCount[DiskCollection.ToggleOptions(30686)] = 76;
			versionCount[DiskCollection.ToggleOptions(30683)] = 77;
			versionCount[DiskCollection.ToggleOptions(31397)] = 78;
			versionCount[DiskCollection.ToggleOptions(31400)] = 79;
			versionCount[DiskCollection.ToggleOptions(31403)] = 80;
			versionCount[DiskCollection.ToggleOptions(31406)] = 81;
			versionCount[DiskCollection.ToggleOptions(31409)] = 82;
			versionCount[DiskCollection.ToggleOptions(31412)] = 83;
			versionCount[DiskCollection.ToggleOptions(31415)] = 84;
			versionCount[DiskCollection.ToggleOptions(31418)] = 85;
			versionCount[DiskCollection.ToggleOptions(30692)] = 86;
			versionCount[DiskCollection.ToggleOptions(31421)] = 87;
			versionCount[DiskCollection.ToggleOptions(31424)] = 88;
			versionCount[DiskCollection.ToggleOptions(30695)] = 89;
			versionCount[DiskCollection.ToggleOptions(31427)] = 90;
			versionCount[DiskCollection.ToggleOptions(31430)] = 91;
			versionCount[DiskCollection.ToggleOptions(31449)] = 92;
			versionCount[DiskCollection.ToggleOptions(31456)] = 93;
			versionCount[DiskCollection.ToggleOptions(31477)] = 94;
			// Argument 31848 first appears here, for value 95, and is passed again for 97, 109,
			// 111, 112, 117 and 125.
			versionCount[DiskCollection.ToggleOptions(31848)] = 95;
			versionCount[DiskCollection.ToggleOptions(37822)] = 96;
			// If ToggleOptions returns the same string for the same argument, this assignment
			// replaces 95 with 97 under that key. The later repeats replace it again, so the key
			// ends at 125 and the values 95, 97, 109, 111, 112 and 117 are held by no key.
			versionCount[DiskCollection.ToggleOptions(31848)] = 97;
			versionCount[DiskCollection.ToggleOptions(31861)] = 98;
			versionCount[DiskCollection.ToggleOptions(31569)] = 99;
			versionCount[DiskCollection.ToggleOptions(31890)] = 100;
			versionCount[DiskCollection.ToggleOptions(31971)] = 101;
			versionCount[DiskCollection.ToggleOptions(31768)] = 102;
			versionCount[DiskCollection.ToggleOptions(31781)] = 103;
			versionCount[DiskCollection.ToggleOptions(32058)] = 104;
			versionCount[DiskCollection.ToggleOptions(31988)] = 105;
			versionCount[DiskCollection.ToggleOptions(33082)] = 106;
			versionCount[DiskCollection.ToggleOptions(31689)] = 107;
			versionCount[DiskCollection.ToggleOptions(32290)] = 108;
			// Repeated arguments like this one mean the dictionary can end with fewer than 223
			// keys even though the values still run up to 222. A lookup of a repeated key returns
			// only the last value written to it.
			versionCount[DiskCollection.ToggleOptions(31848)] = 109;
			versionCount[DiskCollection.ToggleOptions(33195)] = 110;
			versionCount[DiskCollection.ToggleOptions(31848)] = 111;
			versionCount[DiskCollection.ToggleOptions(31848)] = 112;
			versionCount[DiskCollection.ToggleOptions(31351)] = 113;
			versionCount[DiskCollection.ToggleOptions(30859)] = 114;
			versionCount[DiskCollection.ToggleOptions(31637)] = 115;
			versionCount[DiskCollection.ToggleOptions(31915)] = 116;
			versionCount[DiskCollection.ToggleOptions(31848)] = 117;
			versionCount[DiskCollection.ToggleOptions(31755)] = 118;
			versionCount[DiskCollection.ToggleOptions(32223)] = 119;
			versionCount[DiskCollection.ToggleOptions(32079)] = 120;
			versionCount[DiskCollection.ToggleOptions(32443)] = 121;
			versionCount[DiskCollection.ToggleOptions(33547)] = 122;
			versionCount[DiskCollection.ToggleOptions(31716)] = 123;
			versionCount[DiskCollection.ToggleOptions(32368)] = 124;
			versionCount[DiskCollection.ToggleOptions(31848)] = 125;
			versionCount[DiskCollection.ToggleOptions(33660)] = 126;
			versionCount[DiskCollection.ToggleOptions(33176)] = 127;
			versionCount[DiskCollection.ToggleOptions(31498)] = 128;
			versionCount[DiskCollection.ToggleOptions(31519)] = 129;
			versionCount[DiskCollection.ToggleOptions(31528)] = 130;
			versionCount[DiskCollection.ToggleOptions(31597)] = 131;
			versionCount[DiskCollection.ToggleOptions(31562)] = 132;
			versionCount[DiskCollection.ToggleOptions(32548)] = 133;
			versionCount[DiskCollection.ToggleOptions(31582)] = 134;
			versionCount[DiskCollection.ToggleOptions(32133)] = 135;
			versionCount[DiskCollection.ToggleOptions(32724)] = 136;
			versionCount[DiskCollection.ToggleOptions(32241)] = 137;
			versionCount[DiskCollection.ToggleOptions(31662)] = 138;
			versionCount[DiskCollection.ToggleOptions(32417)] = 139;
			// Argument 30957 was already used for value 13. Under the same assumption, that key
			// now maps to 140 and value 13 no longer appears in the table.
			versionCount[DiskCollection.ToggleOptions(30957)] = 140;
			versionCount[DiskCollection.ToggleOptions(32641)] = 141;
			versionCount[DiskCollection.ToggleOptions(32090)] = 142;
			versionCount[DiskCollection.ToggleOptions(32567)] = 143;
			versionCount[DiskCollection.ToggleOptions(32484)] = 144;
			versionCount[DiskCollection.ToggleOptions(32618)] = 145;
			versionCount[DiskCollection.ToggleOptions(32697)] = 146;
			versionCount[DiskCollection.ToggleOptions(32047)] = 147;
			versionCount[DiskCollection.ToggleOptions(32438)] = 148;
			versionCount[DiskCollection.ToggleOptions(31829)] = 149;
			versionCount[DiskCollection.ToggleOptions(31800)] = 150;
			versionCount[DiskCollection.ToggleOptions(32159)] = 151;
			versionCount[DiskCollection.ToggleOptions(32394)] = 152;
			versionCount[DiskCollection.ToggleOptions(32295)] = 153;
			versionCount[DiskCollection.ToggleOptions(31942)] = 154;
			versionCount[DiskCollection.ToggleOptions(32514)] = 155;
			versionCount[DiskCollection.ToggleOptions(32469)] = 156;
			versionCount[DiskCollection.ToggleOptions(32591)] = 157;
			versionCount[DiskCollection.ToggleOptions(32011)] = 158;
			versionCount[DiskCollection.ToggleOptions(32798)] = 159;
			versionCount[DiskCollection.ToggleOptions(32743)] = 160;
			versionCount[DiskCollection.ToggleOptions(32756)] = 161;
			versionCount[DiskCollection.ToggleOptions(32822)] = 162;
			versionCount[DiskCollection.ToggleOptions(32779)] = 163;
			versionCount[DiskCollection.ToggleOptions(32811)] = 164;
			versionCount[DiskCollection.ToggleOptions(32236)] = 165;
			versionCount[DiskCollection.ToggleOptions(32835)] = 166;
			versionCount[DiskCollection.ToggleOptions(32907)] = 167;
			versionCount[DiskCollection.ToggleOptions(32852)] = 168;
			versionCount[DiskCollection.ToggleOptions(32865)] = 169;
			versionCount[DiskCollection.ToggleOptions(32888)] = 170;
			versionCount[DiskCollection.ToggleOptions(32975)] = 171;
			versionCount[DiskCollection.ToggleOptions(32920)] = 172;
			versionCount[DiskCollection.ToggleOptions(32933)] = 173;
			versionCount[DiskCollection.ToggleOptions(32956)] = 174;
			versionCount[DiskCollection.ToggleOptions(32462)] = 175;
			versionCount[DiskCollection.ToggleOptions(32988)] = 176;
			versionCount[DiskCollection.ToggleOptions(33056)] = 177;
			versionCount[DiskCollection.ToggleOptions(33001)] = 178;
			versionCount[DiskCollection.ToggleOptions(33014)] = 179;
			versionCount[DiskCollection.ToggleOptions(33069)] = 180;
			versionCount[DiskCollection.ToggleOptions(33037)] = 181;
			versionCount[DiskCollection.ToggleOptions(32680)] = 182;
			versionCount[DiskCollection.ToggleOptions(32277)] = 183;
			// A lookup with the string from ToggleOptions(33150) returns 184, as long as no later
			// entry produces the same string. For a string that was never added, the indexer
			// throws KeyNotFoundException, while TryGetValue returns false.
			versionCount[DiskCollection.ToggleOptions(33150)] = 184;
			versionCount[DiskCollection.ToggleOptions(33095)] = 185;
			versionCount[DiskCollection.ToggleOptions(33108)] = 186;
			versionCount[DiskCollection.ToggleOptions(33131)] = 187;
			versionCount[DiskCollection.ToggleOptions(33163)] = 188;
			versionCount[DiskCollection.ToggleOptions(32503)] = 189;
			versionCount[DiskCollection.ToggleOptions(32373)] = 190;
			versionCount[DiskCollection.ToggleOptions(33263)] = 191;
			versionCount[DiskCollection.ToggleOptions(33208)] = 192;
			versionCount[DiskCollection.ToggleOptions(33221)] = 193;
			versionCount[DiskCollection.ToggleOptions(33287)] = 194;
			versionCount[DiskCollection.ToggleOptions(33244)] = 195;
			versionCount[DiskCollection.ToggleOptions(33276)] = 196;
			versionCount[DiskCollection.ToggleOptions(32320)] = 197;
			versionCount[DiskCollection.ToggleOptions(33300)] = 198;
			versionCount[DiskCollection.ToggleOptions(33372)] = 199;
			versionCount[DiskCollection.ToggleOptions(33317)] = 200;
			versionCount[DiskCollection.ToggleOptions(33330)] = 201;
			versionCount[DiskCollection.ToggleOptions(33353)] = 202;
			versionCount[DiskCollection.ToggleOptions(33440)] = 203;
			versionCount[DiskCollection.ToggleOptions(33385)] = 204;
			versionCount[DiskCollection.ToggleOptions(33398)] = 205;
			versionCount[DiskCollection.ToggleOptions(33421)] = 206;
			versionCount[DiskCollection.ToggleOptions(32673)] = 207;
			versionCount[DiskCollection.ToggleOptions(33453)] = 208;
			versionCount[DiskCollection.ToggleOptions(33521)] = 209;
			versionCount[DiskCollection.ToggleOptions(33466)] = 210;
			versionCount[DiskCollection.ToggleOptions(33479)] = 211;
			versionCount[DiskCollection.ToggleOptions(33534)] = 212;
			versionCount[DiskCollection.ToggleOptions(33502)] = 213;
			versionCount[DiskCollection.ToggleOptions(32535)] = 214;
			versionCount[DiskCollection.ToggleOptions(32355)] = 215;
			versionCount[DiskCollection.ToggleOptions(33615)] = 216;
			versionCount[DiskCollection.ToggleOptions(33560)] = 217;
			versionCount[DiskCollection.ToggleOptions(33573)] = 218;
			versionCount[DiskCollection.ToggleOptions(33596)] = 219;
			versionCount[DiskCollection.ToggleOptions(33628)] = 220;
			versionCount[DiskCollection.ToggleOptions(32580)] = 221;
			// The last entry gives the highest value, 222. The true number of keys is
			// versionCount.Count, which reaches 223 only when every returned string differs; since
			// some arguments repeat, that can happen only if ToggleOptions returns different
			// strings for equal arguments.
			versionCount[DiskCollection.ToggleOptions(33641)] = 222;
		}
	}
}
