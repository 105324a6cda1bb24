/*
 * Builds a static lookup table from strings to integer indices for the partial PluginService
 * class. GenerateView replaces the variableHeader field with a new Dictionary<string, int> and
 * fills it one statement at a time. Each key is the string DiskCollection.ToggleOptions returns
 * for a numeric argument, and each value is the next index, counting from 0 up to 222. Entries go
 * in through the indexer rather than Add, so a key produced more than once keeps only the index of
 * its last assignment and no exception is raised. Lookups into variableHeader depend on
 * GenerateView having run first, since it creates and fills the dictionary.
 */
using System.Collections.Generic;

using UIKit;
using MivaFen.Fonts;
using MivaFen.ObjectModel;

namespace MivaFen.Render.Xamarin.iOS
{
	partial class PluginService : DirectoryResolver
	{
		/// <summary>
		/// Takes no input and returns nothing; its only effect is on the static variableHeader
		/// field. The value stored by each statement equals that statement's position in the
		/// sequence, starting at zero, so the index a key ends up with is set purely by where its
		/// assignment sits.
		/// </summary>
		private static void GenerateView()
		{
            // A fresh dictionary is created on every call, so running GenerateView again discards
            // the previous table and rebuilds it rather than merging into it. It uses the default
            // string comparer, which is ordinal and case-sensitive, so a lookup key must match the
            // returned string exactly, including case.
            variableHeader = new Dictionary<string, int>();
            // Index 0. The indexer inserts a new key or overwrites an existing one. A null key
            // would throw ArgumentNullException, and any exception partway through would leave
            // variableHeader holding only the entries stored before it.
            variableHeader[DiskCollection.ToggleOptions(30750)] = 0;
            variableHeader[DiskCollection.ToggleOptions(30761)] = 1;
            variableHeader[DiskCollection.ToggleOptions(30774)] = 2;
            variableHeader[DiskCollection.ToggleOptions(30791)] = 3;
            variableHeader[DiskCollection.ToggleOptions(30812)] = 4;
            variableHeader[DiskCollection.ToggleOptions(30825)] = 5;
            variableHeader[DiskCollection.ToggleOptions(30840)] = 6;
            variableHeader[DiskCollection.ToggleOptions(31614)] = 7;
            variableHeader[DiskCollection.ToggleOptions(30880)] = 8;
            variableHeader[DiskCollection.ToggleOptions(30899)] = 9;
            variableHeader[DiskCollection.ToggleOptions(30920)] = 10;
            variableHeader[DiskCollection.ToggleOptions(30937)] = 11;
            variableHeader[DiskCollection.ToggleOptions(30946)] = 12;
            // Argument 30957 is used again for index 140. If ToggleOptions returns the same string
            // for the same argument, that later assignment replaces this one: looking the key up
            // yields 140, not 13, and no key is left mapping to 13.
            variableHeader[DiskCollection.ToggleOptions(30957)] = 13;
            variableHeader[DiskCollection.ToggleOptions(30970)] = 14;
            variableHeader[DiskCollection.ToggleOptions(30983)] = 15;
            variableHeader[DiskCollection.ToggleOptions(30994)] = 16;
            variableHeader[DiskCollection.ToggleOptions(31003)] = 17;
            variableHeader[DiskCollection.ToggleOptions(31010)] = 18;
            variableHeader[DiskCollection.ToggleOptions(31017)] = 19;
            variableHeader[DiskCollection.ToggleOptions(31028)] = 20;
            variableHeader[DiskCollection.ToggleOptions(31037)] = 21;
            variableHeader[DiskCollection.ToggleOptions(31046)] = 22;
            variableHeader[DiskCollection.ToggleOptions(31053)] = 23;
            variableHeader[DiskCollection.ToggleOptions(31064)] = 24;
            variableHeader[DiskCollection.ToggleOptions(31075)] = 25;
            variableHeader[DiskCollection.ToggleOptions(31084)] = 26;
            variableHeader[DiskCollection.ToggleOptions(31095)] = 27;
            variableHeader[DiskCollection.ToggleOptions(31114)] = 28;
            variableHeader[DiskCollection.ToggleOptions(31123)] = 29;
            variableHeader[DiskCollection.ToggleOptions(31134)] = 30;
            variableHeader[DiskCollection.ToggleOptions(31149)] = 31;
            variableHeader[DiskCollection.ToggleOptions(31166)] = 32;
            variableHeader[DiskCollection.ToggleOptions(31171)] = 33;
            variableHeader[DiskCollection.ToggleOptions(31174)] = 34;
            variableHeader[DiskCollection.ToggleOptions(31177)] = 35;
            variableHeader[DiskCollection.ToggleOptions(31180)] = 36;
            variableHeader[DiskCollection.ToggleOptions(31183)] = 37;
            variableHeader[DiskCollection.ToggleOptions(31186)] = 38;
            variableHeader[DiskCollection.ToggleOptions(31189)] = 39;
            // Values stay consecutive no matter which argument supplies the key. Inserting or
            // removing a statement anywhere shifts every later index by one unless the rest are
            // renumbered, which changes what a lookup of each later key returns.
            variableHeader[DiskCollection.ToggleOptions(166)] = 40;
            variableHeader[DiskCollection.ToggleOptions(31192)] = 41;
            variableHeader[DiskCollection.ToggleOptions(31195)] = 42;
            variableHeader[DiskCollection.ToggleOptions(31198)] = 43;
            variableHeader[DiskCollection.ToggleOptions(31201)] = 44;
            variableHeader[DiskCollection.ToggleOptions(31204)] = 45;
            variableHeader[DiskCollection.ToggleOptions(31207)] = 46;
            variableHeader[DiskCollection.ToggleOptions(31210)] = 47;
            variableHeader[DiskCollection.ToggleOptions(31213)] = 48;
            variableHeader[DiskCollection.ToggleOptions(31216)] = 49;
            variableHeader[DiskCollection.ToggleOptions(31219)] = 50;
            variableHeader[DiskCollection.ToggleOptions(31222)] = 51;
            variableHeader[DiskCollection.ToggleOptions(31225)] = 52;
            variableHeader[DiskCollection.ToggleOptions(31228)] = 53;
            variableHeader[DiskCollection.ToggleOptions(163)] = 54;
            variableHeader[DiskCollection.ToggleOptions(31231)] = 55;
            variableHeader[DiskCollection.ToggleOptions(30680)] = 56;
            variableHeader[DiskCollection.ToggleOptions(31234)] = 57;
            variableHeader[DiskCollection.ToggleOptions(31237)] = 58;
            variableHeader[DiskCollection.ToggleOptions(31240)] = 59;
            variableHeader[DiskCollection.ToggleOptions(31263)] = 60;
            variableHeader[DiskCollection.ToggleOptions(31282)] = 61;
            variableHeader[DiskCollection.ToggleOptions(31307)] = 62;
            variableHeader[DiskCollection.ToggleOptions(31330)] = 63;
            variableHeader[DiskCollection.ToggleOptions(32036)] = 64;
            variableHeader[DiskCollection.ToggleOptions(31370)] = 65;
            variableHeader[DiskCollection.ToggleOptions(31373)] = 66;
            variableHeader[DiskCollection.ToggleOptions(30689)] = 67;
            variableHeader[DiskCollection.ToggleOptions(31376)] = 68;
            variableHeader[DiskCollection.ToggleOptions(31379)] = 69;
            variableHeader[DiskCollection.ToggleOptions(31382)] = 70;
            variableHeader[DiskCollection.ToggleOptions(31385)] = 71;
            variableHeader[DiskCollection.ToggleOptions(30698)] = 72;
            variableHeader[DiskCollection.ToggleOptions(31388)] = 73;
            variableHeader[DiskCollection.ToggleOptions(31391)] = 74;
            variableHeader[DiskCollection.ToggleOptions(31394)] = 75;
            variableHeader[DiskCollection.ToggleOptions(30686)] = 76;
            variableHeader[DiskCollection.ToggleOptions(30683)] = 77;
            variableHeader[DiskCollection.ToggleOptions(31397)] = 78;
            variableHeader[DiskCollection.ToggleOptions(31400)] = 79;
            variableHeader[DiskCollection.ToggleOptions(31403)] = 80;
            variableHeader[DiskCollection.ToggleOptions(31406)] = 81;
            variableHeader[DiskCollection.ToggleOptions(31409)] = 82;
            variableHeader[DiskCollection.ToggleOptions(31412)] = 83;
            variableHeader[DiskCollection.ToggleOptions(31415)] = 84;
            variableHeader[DiskCollection.ToggleOptions(31418)] = 85;
            variableHeader[DiskCollection.ToggleOptions(30692)] = 86;
            variableHeader[DiskCollection.ToggleOptions(31421)] = 87;
            variableHeader[DiskCollection.ToggleOptions(31424)] = 88;
            variableHeader[DiskCollection.ToggleOptions(30695)] = 89;
            variableHeader[DiskCollection.ToggleOptions(31427)] = 90;
            variableHeader[DiskCollection.ToggleOptions(31430)] = 91;
            variableHeader[DiskCollection.ToggleOptions(31449)] = 92;
            variableHeader[DiskCollection.ToggleOptions(31456)] = 93;
            variableHeader[DiskCollection.ToggleOptions(31477)] = 94;
            // Argument 31848 first appears here with index 95 and recurs for 97, 109, 111, 112,
            // 117 and 125. When the same string comes back each time, each repeat overwrites the
            // stored value. After the method finishes, that key maps to 125, and none of 95, 97,
            // 109, 111, 112 or 117 can be reached by lookup.
            variableHeader[DiskCollection.ToggleOptions(31848)] = 95;
            variableHeader[DiskCollection.ToggleOptions(37822)] = 96;
            // Second use of argument 31848: the 95 stored two statements earlier is replaced by
            // 97.
            variableHeader[DiskCollection.ToggleOptions(31848)] = 97;
            variableHeader[DiskCollection.ToggleOptions(31861)] = 98;
            variableHeader[DiskCollection.ToggleOptions(31569)] = 99;
            variableHeader[DiskCollection.ToggleOptions(31890)] = 100;
            variableHeader[DiskCollection.ToggleOptions(31971)] = 101;
            variableHeader[DiskCollection.ToggleOptions(31768)] = 102;
            variableHeader[DiskCollection.ToggleOptions(31781)] = 103;
            variableHeader[DiskCollection.ToggleOptions(32058)] = 104;
            variableHeader[DiskCollection.ToggleOptions(31988)] = 105;
            variableHeader[DiskCollection.ToggleOptions(33082)] = 106;
            variableHeader[DiskCollection.ToggleOptions(31689)] = 107;
            variableHeader[DiskCollection.ToggleOptions(32290)] = 108;
            // Third use of argument 31848; 109 now replaces 97 and is itself overwritten below.
            variableHeader[DiskCollection.ToggleOptions(31848)] = 109;
            variableHeader[DiskCollection.ToggleOptions(33195)] = 110;
            // Fourth and fifth uses of argument 31848 follow back to back, moving the stored value
            // from 109 to 111 and then to 112.
            variableHeader[DiskCollection.ToggleOptions(31848)] = 111;
            variableHeader[DiskCollection.ToggleOptions(31848)] = 112;
            variableHeader[DiskCollection.ToggleOptions(31351)] = 113;
            variableHeader[DiskCollection.ToggleOptions(30859)] = 114;
            variableHeader[DiskCollection.ToggleOptions(31637)] = 115;
            variableHeader[DiskCollection.ToggleOptions(31915)] = 116;
            // Sixth use of argument 31848; 117 replaces 112 and still is not the final value for
            // that key.
            variableHeader[DiskCollection.ToggleOptions(31848)] = 117;
            variableHeader[DiskCollection.ToggleOptions(31755)] = 118;
            variableHeader[DiskCollection.ToggleOptions(32223)] = 119;
            variableHeader[DiskCollection.ToggleOptions(32079)] = 120;
            variableHeader[DiskCollection.ToggleOptions(32443)] = 121;
            variableHeader[DiskCollection.ToggleOptions(33547)] = 122;
            variableHeader[DiskCollection.ToggleOptions(31716)] = 123;
            variableHeader[DiskCollection.ToggleOptions(32368)] = 124;
            // Last assignment for argument 31848: 125 is the value that remains for that key once
            // the method returns, provided ToggleOptions yields the same string for equal
            // arguments.
            variableHeader[DiskCollection.ToggleOptions(31848)] = 125;
            variableHeader[DiskCollection.ToggleOptions(33660)] = 126;
            variableHeader[DiskCollection.ToggleOptions(33176)] = 127;
            variableHeader[DiskCollection.ToggleOptions(31498)] = 128;
            variableHeader[DiskCollection.ToggleOptions(31519)] = 129;
            variableHeader[DiskCollection.ToggleOptions(31528)] = 130;
            variableHeader[DiskCollection.ToggleOptions(31597)] = 131;
            variableHeader[DiskCollection.ToggleOptions(31562)] = 132;
            variableHeader[DiskCollection.ToggleOptions(32548)] = 133;
            variableHeader[DiskCollection.ToggleOptions(31582)] = 134;
            variableHeader[DiskCollection.ToggleOptions(32133)] = 135;
            variableHeader[DiskCollection.ToggleOptions(32724)] = 136;
            variableHeader[DiskCollection.ToggleOptions(32241)] = 137;
            variableHeader[DiskCollection.ToggleOptions(31662)] = 138;
            variableHeader[DiskCollection.ToggleOptions(32417)] = 139;
            // Second use of argument 30957: 140 replaces the 13 stored earlier for the same key,
            // so that key's index jumps from the low range to the high one.
            variableHeader[DiskCollection.ToggleOptions(30957)] = 140;
            variableHeader[DiskCollection.ToggleOptions(32641)] = 141;
            variableHeader[DiskCollection.ToggleOptions(32090)] = 142;
            variableHeader[DiskCollection.ToggleOptions(32567)] = 143;
            variableHeader[DiskCollection.ToggleOptions(32484)] = 144;
            variableHeader[DiskCollection.ToggleOptions(32618)] = 145;
            variableHeader[DiskCollection.ToggleOptions(32697)] = 146;
            variableHeader[DiskCollection.ToggleOptions(32047)] = 147;
            variableHeader[DiskCollection.ToggleOptions(32438)] = 148;
            variableHeader[DiskCollection.ToggleOptions(31829)] = 149;
            variableHeader[DiskCollection.ToggleOptions(31800)] = 150;
            variableHeader[DiskCollection.ToggleOptions(32159)] = 151;
            variableHeader[DiskCollection.ToggleOptions(32394)] = 152;
            variableHeader[DiskCollection.ToggleOptions(32295)] = 153;
            variableHeader[DiskCollection.ToggleOptions(31942)] = 154;
            variableHeader[DiskCollection.ToggleOptions(32514)] = 155;
            variableHeader[DiskCollection.ToggleOptions(32469)] = 156;
            variableHeader[DiskCollection.ToggleOptions(32591)] = 157;
            variableHeader[DiskCollection.ToggleOptions(32011)] = 158;
            variableHeader[DiskCollection.ToggleOptions(32798)] = 159;
            variableHeader[DiskCollection.ToggleOptions(32743)] = 160;
            variableHeader[DiskCollection.ToggleOptions(32756)] = 161;
            variableHeader[DiskCollection.ToggleOptions(32822)] = 162;
            variableHeader[DiskCollection.ToggleOptions(32779)] = 163;
            variableHeader[DiskCollection.ToggleOptions(32811)] = 164;
            // Reading a key that was never stored through the indexer throws KeyNotFoundException.
            // A caller that may pass an unknown string should use TryGetValue or ContainsKey,
            // which report absence instead of throwing.
            variableHeader[DiskCollection.ToggleOptions(32236)] = 165;
            variableHeader[DiskCollection.ToggleOptions(32835)] = 166;
            variableHeader[DiskCollection.ToggleOptions(32907)] = 167;
            variableHeader[DiskCollection.ToggleOptions(32852)] = 168;
            variableHeader[DiskCollection.ToggleOptions(32865)] = 169;
            variableHeader[DiskCollection.ToggleOptions(32888)] = 170;
            variableHeader[DiskCollection.ToggleOptions(32975)] = 171;
            variableHeader[DiskCollection.ToggleOptions(32920)] = 172;
            variableHeader[DiskCollection.ToggleOptions(32933)] = 173;
            variableHeader[DiskCollection.ToggleOptions(32956)] = 174;
            variableHeader[DiskCollection.ToggleOptions(32462)] = 175;
            variableHeader[DiskCollection.ToggleOptions(32988)] = 176;
            variableHeader[DiskCollection.ToggleOptions(33056)] = 177;
            variableHeader[DiskCollection.ToggleOptions(33001)] = 178;
            variableHeader[DiskCollection.ToggleOptions(33014)] = 179;
            variableHeader[DiskCollection.ToggleOptions(33069)] = 180;
            variableHeader[DiskCollection.ToggleOptions(33037)] = 181;
            variableHeader[DiskCollection.ToggleOptions(32680)] = 182;
            variableHeader[DiskCollection.ToggleOptions(32277)] = 183;
            variableHeader[DiskCollection.ToggleOptions(33150)] = 184;
            // Keys are inserted in index order, but Dictionary does not promise that enumeration
            // follows insertion order. Code that needs the index for a given string should look it
            // up by key rather than walk the entries and count positions.
            variableHeader[DiskCollection.ToggleOptions(33095)] = 185;
            variableHeader[DiskCollection.ToggleOptions(33108)] = 186;
            variableHeader[DiskCollection.ToggleOptions(33131)] = 187;
            variableHeader[DiskCollection.ToggleOptions(33163)] = 188;
            variableHeader[DiskCollection.ToggleOptions(32503)] = 189;
            variableHeader[DiskCollection.ToggleOptions(32373)] = 190;
            variableHeader[DiskCollection.ToggleOptions(33263)] = 191;
            variableHeader[DiskCollection.ToggleOptions(33208)] = 192;
            variableHeader[DiskCollection.ToggleOptions(33221)] = 193;
            variableHeader[DiskCollection.ToggleOptions(33287)] = 194;
            variableHeader[DiskCollection.ToggleOptions(33244)] = 195;
            variableHeader[DiskCollection.ToggleOptions(33276)] = 196;
            variableHeader[DiskCollection.ToggleOptions(32320)] = 197;
            variableHeader[DiskCollection.ToggleOptions(33300)] = 198;
            variableHeader[DiskCollection.ToggleOptions(33372)] = 199;
            variableHeader[DiskCollection.ToggleOptions(33317)] = 200;
            variableHeader[DiskCollection.ToggleOptions(33330)] = 201;
            variableHeader[DiskCollection.ToggleOptions(33353)] = 202;
            variableHeader[DiskCollection.ToggleOptions(33440)] = 203;
            variableHeader[DiskCollection.ToggleOptions(33385)] = 204;
            variableHeader[DiskCollection.ToggleOptions(33398)] = 205;
            variableHeader[DiskCollection.ToggleOptions(33421)] = 206;
            variableHeader[DiskCollection.ToggleOptions(32673)] = 207;
            variableHeader[DiskCollection.ToggleOptions(33453)] = 208;
            variableHeader[DiskCollection.ToggleOptions(33521)] = 209;
            variableHeader[DiskCollection.ToggleOptions(33466)] = 210;
            variableHeader[DiskCollection.ToggleOptions(33479)] = 211;
            variableHeader[DiskCollection.ToggleOptions(33534)] = 212;
            variableHeader[DiskCollection.ToggleOptions(33502)] = 213;
            variableHeader[DiskCollection.ToggleOptions(32535)] = 214;
            variableHeader[DiskCollection.ToggleOptions(32355)] = 215;
            variableHeader[DiskCollection.ToggleOptions(33615)] = 216;
            variableHeader[DiskCollection.ToggleOptions(33560)] = 217;
            variableHeader[DiskCollection.ToggleOptions(33573)] = 218;
            variableHeader[DiskCollection.ToggleOptions(33596)] = 219;
            variableHeader[DiskCollection.ToggleOptions(33628)] = 220;
            variableHeader[DiskCollection.ToggleOptions(32580)] = 221;
            // Index 222 is the last and highest value stored, giving 223 assignments in all. The
            // dictionary's Count falls short of that by one for each repeated key. The repeats of
            // 31848 (six extra) and 30957 (one extra) alone bring it to at most 216 when equal
            // arguments give equal strings.
            variableHeader[DiskCollection.ToggleOptions(33641)] = 222;
        }
	}
}
