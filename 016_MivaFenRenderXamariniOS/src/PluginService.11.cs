/*
 * Builds a static lookup from strings to small integers. Each key is the string that
 * DiskCollection.ToggleOptions returns for a fixed integer argument, and each value is a position
 * from 0 to 222. BuildClient first puts a fresh, empty Dictionary into fontInstance and then
 * writes 223 entries, one per line, in rising value order. The map only has its full contents once
 * the method returns. No key appears as a literal here: every key is computed at run time by
 * ToggleOptions, so what a lookup can match depends entirely on what that method returns for these
 * arguments.
 */
namespace MivaFen.Render.Xamarin.iOS
{
	internal partial class PluginService : DirectoryResolver
	{
		/// <summary>
		/// Takes no arguments and returns nothing; its only effect is the dictionary it leaves in
		/// fontInstance. Each call builds the lookup from scratch and makes 223 calls to
		/// ToggleOptions. Running it a second time creates a new dictionary object, so any code
		/// still holding a reference to the earlier instance keeps the old map and does not see the
		/// rebuilt one.
		/// </summary>
		static void BuildClient()
		{
			// The new dictionary is stored in the field before any entry is added. Code that reads
			// fontInstance while this method runs, or after one of the lines below throws,
			// therefore sees a partly filled map rather than the previous one. The default string
			// comparer is used, so lookups are ordinal and case-sensitive: a string that differs
			// from a key only in letter case finds no entry.
			fontInstance = new System.Collections.Generic.Dictionary<string, int>();
      // Entries go through the indexer setter rather than Add, so a key that is already present
      // does not throw; the later line simply replaces the earlier value. A null key from
      // ToggleOptions would still throw ArgumentNullException and stop the build at that line. For
      // example, if this call returns some string s, then fontInstance[s] gives 0 until a later
      // line yields the same s.
      fontInstance[DiskCollection.ToggleOptions(30750)] = 0;
      fontInstance[DiskCollection.ToggleOptions(30761)] = 1;
      fontInstance[DiskCollection.ToggleOptions(30774)] = 2;
      fontInstance[DiskCollection.ToggleOptions(30791)] = 3;
      fontInstance[DiskCollection.ToggleOptions(30812)] = 4;
      fontInstance[DiskCollection.ToggleOptions(30825)] = 5;
      fontInstance[DiskCollection.ToggleOptions(30840)] = 6;
      // The stored values rise by exactly one per line, even where the ToggleOptions argument
      // jumps out of sequence, as it does here. The integer in parentheses is only an input to
      // ToggleOptions and is never stored, so it must not be confused with the value on the right
      // when entries are added or moved.
      fontInstance[DiskCollection.ToggleOptions(31614)] = 7;
      fontInstance[DiskCollection.ToggleOptions(30880)] = 8;
      fontInstance[DiskCollection.ToggleOptions(30899)] = 9;
      fontInstance[DiskCollection.ToggleOptions(30920)] = 10;
      fontInstance[DiskCollection.ToggleOptions(30937)] = 11;
      fontInstance[DiskCollection.ToggleOptions(30946)] = 12;
      fontInstance[DiskCollection.ToggleOptions(30957)] = 13;
      fontInstance[DiskCollection.ToggleOptions(30970)] = 14;
      fontInstance[DiskCollection.ToggleOptions(30983)] = 15;
      fontInstance[DiskCollection.ToggleOptions(30994)] = 16;
      fontInstance[DiskCollection.ToggleOptions(31003)] = 17;
      fontInstance[DiskCollection.ToggleOptions(31010)] = 18;
      fontInstance[DiskCollection.ToggleOptions(31017)] = 19;
      fontInstance[DiskCollection.ToggleOptions(31028)] = 20;
      fontInstance[DiskCollection.ToggleOptions(31037)] = 21;
      fontInstance[DiskCollection.ToggleOptions(31046)] = 22;
      fontInstance[DiskCollection.ToggleOptions(31053)] = 23;
      fontInstance[DiskCollection.ToggleOptions(31064)] = 24;
      fontInstance[DiskCollection.ToggleOptions(31075)] = 25;
      fontInstance[DiskCollection.ToggleOptions(31084)] = 26;
      fontInstance[DiskCollection.ToggleOptions(31095)] = 27;
      fontInstance[DiskCollection.ToggleOptions(31114)] = 28;
      fontInstance[DiskCollection.ToggleOptions(31123)] = 29;
      fontInstance[DiskCollection.ToggleOptions(31134)] = 30;
      fontInstance[DiskCollection.ToggleOptions(31149)] = 31;
      fontInstance[DiskCollection.ToggleOptions(31166)] = 32;
      fontInstance[DiskCollection.ToggleOptions(31171)] = 33;
      fontInstance[DiskCollection.ToggleOptions(31174)] = 34;
      fontInstance[DiskCollection.ToggleOptions(31177)] = 35;
      fontInstance[DiskCollection.ToggleOptions(31180)] = 36;
      fontInstance[DiskCollection.ToggleOptions(31183)] = 37;
      fontInstance[DiskCollection.ToggleOptions(31186)] = 38;
      fontInstance[DiskCollection.ToggleOptions(31189)] = 39;
      // The argument here is far outside the range of its neighbours, but this method treats it
      // like every other line: its string becomes a key and 40 becomes the value.
      fontInstance[DiskCollection.ToggleOptions(166)] = 40;
      fontInstance[DiskCollection.ToggleOptions(31192)] = 41;
      fontInstance[DiskCollection.ToggleOptions(31195)] = 42;
      fontInstance[DiskCollection.ToggleOptions(31198)] = 43;
      fontInstance[DiskCollection.ToggleOptions(31201)] = 44;
      fontInstance[DiskCollection.ToggleOptions(31204)] = 45;
      fontInstance[DiskCollection.ToggleOptions(31207)] = 46;
      fontInstance[DiskCollection.ToggleOptions(31210)] = 47;
      fontInstance[DiskCollection.ToggleOptions(31213)] = 48;
      fontInstance[DiskCollection.ToggleOptions(31216)] = 49;
      fontInstance[DiskCollection.ToggleOptions(31219)] = 50;
      fontInstance[DiskCollection.ToggleOptions(31222)] = 51;
      fontInstance[DiskCollection.ToggleOptions(31225)] = 52;
      fontInstance[DiskCollection.ToggleOptions(31228)] = 53;
      fontInstance[DiskCollection.ToggleOptions(163)] = 54;
      fontInstance[DiskCollection.ToggleOptions(31231)] = 55;
      fontInstance[DiskCollection.ToggleOptions(30680)] = 56;
      fontInstance[DiskCollection.ToggleOptions(31234)] = 57;
      fontInstance[DiskCollection.ToggleOptions(31237)] = 58;
      fontInstance[DiskCollection.ToggleOptions(31240)] = 59;
      fontInstance[DiskCollection.ToggleOptions(31263)] = 60;
      fontInstance[DiskCollection.ToggleOptions(31282)] = 61;
      fontInstance[DiskCollection.ToggleOptions(31307)] = 62;
      fontInstance[DiskCollection.ToggleOptions(31330)] = 63;
      // Lines can be reordered without changing the result, except where two lines yield the same
      // key. In that case whichever line runs last decides the value that key keeps.
      fontInstance[DiskCollection.ToggleOptions(32036)] = 64;
      fontInstance[DiskCollection.ToggleOptions(31370)] = 65;
      fontInstance[DiskCollection.ToggleOptions(31373)] = 66;
      fontInstance[DiskCollection.ToggleOptions(30689)] = 67;
      fontInstance[DiskCollection.ToggleOptions(31376)] = 68;
      fontInstance[DiskCollection.ToggleOptions(31379)] = 69;
      fontInstance[DiskCollection.ToggleOptions(31382)] = 70;
      fontInstance[DiskCollection.ToggleOptions(31385)] = 71;
      fontInstance[DiskCollection.ToggleOptions(30698)] = 72;
      fontInstance[DiskCollection.ToggleOptions(31388)] = 73;
      fontInstance[DiskCollection.ToggleOptions(31391)] = 74;
      fontInstance[DiskCollection.ToggleOptions(31394)] = 75;
      fontInstance[DiskCollection.ToggleOptions(30686)] = 76;
      fontInstance[DiskCollection.ToggleOptions(30683)] = 77;
      fontInstance[DiskCollection.ToggleOptions(31397)] = 78;
      fontInstance[DiskCollection.ToggleOptions(31400)] = 79;
      fontInstance[DiskCollection.ToggleOptions(31403)] = 80;
      fontInstance[DiskCollection.ToggleOptions(31406)] = 81;
      fontInstance[DiskCollection.ToggleOptions(31409)] = 82;
      fontInstance[DiskCollection.ToggleOptions(31412)] = 83;
      fontInstance[DiskCollection.ToggleOptions(31415)] = 84;
      fontInstance[DiskCollection.ToggleOptions(31418)] = 85;
      fontInstance[DiskCollection.ToggleOptions(30692)] = 86;
      fontInstance[DiskCollection.ToggleOptions(31421)] = 87;
      fontInstance[DiskCollection.ToggleOptions(31424)] = 88;
      fontInstance[DiskCollection.ToggleOptions(30695)] = 89;
      fontInstance[DiskCollection.ToggleOptions(31427)] = 90;
      fontInstance[DiskCollection.ToggleOptions(31430)] = 91;
      fontInstance[DiskCollection.ToggleOptions(31449)] = 92;
      fontInstance[DiskCollection.ToggleOptions(31456)] = 93;
      fontInstance[DiskCollection.ToggleOptions(31477)] = 94;
      // Argument 31848 is passed here and again on the lines for values 97, 109, 111, 112, 117 and
      // 125. If ToggleOptions returns the same string for the same argument, each of those lines
      // overwrites the previous one. That key then ends up mapped to 125, and those seven lines
      // add only one entry to the dictionary.
      fontInstance[DiskCollection.ToggleOptions(31848)] = 95;
      fontInstance[DiskCollection.ToggleOptions(37822)] = 96;
      fontInstance[DiskCollection.ToggleOptions(31848)] = 97;
      fontInstance[DiskCollection.ToggleOptions(31861)] = 98;
      fontInstance[DiskCollection.ToggleOptions(31569)] = 99;
      fontInstance[DiskCollection.ToggleOptions(31890)] = 100;
      fontInstance[DiskCollection.ToggleOptions(31971)] = 101;
      fontInstance[DiskCollection.ToggleOptions(31768)] = 102;
      fontInstance[DiskCollection.ToggleOptions(31781)] = 103;
      fontInstance[DiskCollection.ToggleOptions(32058)] = 104;
      fontInstance[DiskCollection.ToggleOptions(31988)] = 105;
      fontInstance[DiskCollection.ToggleOptions(33082)] = 106;
      fontInstance[DiskCollection.ToggleOptions(31689)] = 107;
      fontInstance[DiskCollection.ToggleOptions(32290)] = 108;
      fontInstance[DiskCollection.ToggleOptions(31848)] = 109;
      fontInstance[DiskCollection.ToggleOptions(33195)] = 110;
      fontInstance[DiskCollection.ToggleOptions(31848)] = 111;
      fontInstance[DiskCollection.ToggleOptions(31848)] = 112;
      // Values keep increasing without gaps through this part of the list. A reader can therefore
      // find an entry's value by its position after the start of the method, counting from 0 at
      // the first assignment.
      fontInstance[DiskCollection.ToggleOptions(31351)] = 113;
      fontInstance[DiskCollection.ToggleOptions(30859)] = 114;
      fontInstance[DiskCollection.ToggleOptions(31637)] = 115;
      fontInstance[DiskCollection.ToggleOptions(31915)] = 116;
      fontInstance[DiskCollection.ToggleOptions(31848)] = 117;
      fontInstance[DiskCollection.ToggleOptions(31755)] = 118;
      fontInstance[DiskCollection.ToggleOptions(32223)] = 119;
      fontInstance[DiskCollection.ToggleOptions(32079)] = 120;
      fontInstance[DiskCollection.ToggleOptions(32443)] = 121;
      fontInstance[DiskCollection.ToggleOptions(33547)] = 122;
      fontInstance[DiskCollection.ToggleOptions(31716)] = 123;
      fontInstance[DiskCollection.ToggleOptions(32368)] = 124;
      fontInstance[DiskCollection.ToggleOptions(31848)] = 125;
      fontInstance[DiskCollection.ToggleOptions(33660)] = 126;
      fontInstance[DiskCollection.ToggleOptions(33176)] = 127;
      fontInstance[DiskCollection.ToggleOptions(31498)] = 128;
      fontInstance[DiskCollection.ToggleOptions(31519)] = 129;
      fontInstance[DiskCollection.ToggleOptions(31528)] = 130;
      fontInstance[DiskCollection.ToggleOptions(31597)] = 131;
      fontInstance[DiskCollection.ToggleOptions(31562)] = 132;
      fontInstance[DiskCollection.ToggleOptions(32548)] = 133;
      fontInstance[DiskCollection.ToggleOptions(31582)] = 134;
      fontInstance[DiskCollection.ToggleOptions(32133)] = 135;
      fontInstance[DiskCollection.ToggleOptions(32724)] = 136;
      fontInstance[DiskCollection.ToggleOptions(32241)] = 137;
      fontInstance[DiskCollection.ToggleOptions(31662)] = 138;
      fontInstance[DiskCollection.ToggleOptions(32417)] = 139;
      // Argument 30957 was already used for value 13. By the same overwrite rule, an identical
      // returned string would leave 140 as its final value, because this line runs later.
      fontInstance[DiskCollection.ToggleOptions(30957)] = 140;
      fontInstance[DiskCollection.ToggleOptions(32641)] = 141;
      fontInstance[DiskCollection.ToggleOptions(32090)] = 142;
      fontInstance[DiskCollection.ToggleOptions(32567)] = 143;
      fontInstance[DiskCollection.ToggleOptions(32484)] = 144;
      fontInstance[DiskCollection.ToggleOptions(32618)] = 145;
      fontInstance[DiskCollection.ToggleOptions(32697)] = 146;
      fontInstance[DiskCollection.ToggleOptions(32047)] = 147;
      fontInstance[DiskCollection.ToggleOptions(32438)] = 148;
      fontInstance[DiskCollection.ToggleOptions(31829)] = 149;
      fontInstance[DiskCollection.ToggleOptions(31800)] = 150;
      fontInstance[DiskCollection.ToggleOptions(32159)] = 151;
      fontInstance[DiskCollection.ToggleOptions(32394)] = 152;
      fontInstance[DiskCollection.ToggleOptions(32295)] = 153;
      fontInstance[DiskCollection.ToggleOptions(31942)] = 154;
      fontInstance[DiskCollection.ToggleOptions(32514)] = 155;
      fontInstance[DiskCollection.ToggleOptions(32469)] = 156;
      fontInstance[DiskCollection.ToggleOptions(32591)] = 157;
      fontInstance[DiskCollection.ToggleOptions(32011)] = 158;
      fontInstance[DiskCollection.ToggleOptions(32798)] = 159;
      fontInstance[DiskCollection.ToggleOptions(32743)] = 160;
      fontInstance[DiskCollection.ToggleOptions(32756)] = 161;
      fontInstance[DiskCollection.ToggleOptions(32822)] = 162;
      fontInstance[DiskCollection.ToggleOptions(32779)] = 163;
      fontInstance[DiskCollection.ToggleOptions(32811)] = 164;
      fontInstance[DiskCollection.ToggleOptions(32236)] = 165;
      fontInstance[DiskCollection.ToggleOptions(32835)] = 166;
      fontInstance[DiskCollection.ToggleOptions(32907)] = 167;
      fontInstance[DiskCollection.ToggleOptions(32852)] = 168;
      fontInstance[DiskCollection.ToggleOptions(32865)] = 169;
      fontInstance[DiskCollection.ToggleOptions(32888)] = 170;
      // A lookup with a string that none of these lines produced finds nothing. The dictionary's
      // indexer getter throws KeyNotFoundException in that case, while TryGetValue returns false,
      // so the way callers read this map decides how an unknown key behaves.
      fontInstance[DiskCollection.ToggleOptions(32975)] = 171;
      fontInstance[DiskCollection.ToggleOptions(32920)] = 172;
      fontInstance[DiskCollection.ToggleOptions(32933)] = 173;
      fontInstance[DiskCollection.ToggleOptions(32956)] = 174;
      fontInstance[DiskCollection.ToggleOptions(32462)] = 175;
      fontInstance[DiskCollection.ToggleOptions(32988)] = 176;
      fontInstance[DiskCollection.ToggleOptions(33056)] = 177;
      fontInstance[DiskCollection.ToggleOptions(33001)] = 178;
      fontInstance[DiskCollection.ToggleOptions(33014)] = 179;
      fontInstance[DiskCollection.ToggleOptions(33069)] = 180;
      fontInstance[DiskCollection.ToggleOptions(33037)] = 181;
      fontInstance[DiskCollection.ToggleOptions(32680)] = 182;
      fontInstance[DiskCollection.ToggleOptions(32277)] = 183;
      fontInstance[DiskCollection.ToggleOptions(33150)] = 184;
      fontInstance[DiskCollection.ToggleOptions(33095)] = 185;
      fontInstance[DiskCollection.ToggleOptions(33108)] = 186;
      fontInstance[DiskCollection.ToggleOptions(33131)] = 187;
      fontInstance[DiskCollection.ToggleOptions(33163)] = 188;
      fontInstance[DiskCollection.ToggleOptions(32503)] = 189;
      fontInstance[DiskCollection.ToggleOptions(32373)] = 190;
      // Every line to the end follows the same pattern: one ToggleOptions call for the key and the
      // next integer for the value. A failure in any of these calls leaves all earlier entries in
      // place and none of the later ones.
      fontInstance[DiskCollection.ToggleOptions(33263)] = 191;
      fontInstance[DiskCollection.ToggleOptions(33208)] = 192;
      fontInstance[DiskCollection.ToggleOptions(33221)] = 193;
      fontInstance[DiskCollection.ToggleOptions(33287)] = 194;
      fontInstance[DiskCollection.ToggleOptions(33244)] = 195;
      fontInstance[DiskCollection.ToggleOptions(33276)] = 196;
      fontInstance[DiskCollection.ToggleOptions(32320)] = 197;
      fontInstance[DiskCollection.ToggleOptions(33300)] = 198;
      fontInstance[DiskCollection.ToggleOptions(33372)] = 199;
      fontInstance[DiskCollection.ToggleOptions(33317)] = 200;
      fontInstance[DiskCollection.ToggleOptions(33330)] = 201;
      fontInstance[DiskCollection.ToggleOptions(33353)] = 202;
      fontInstance[DiskCollection.ToggleOptions(33440)] = 203;
      fontInstance[DiskCollection.ToggleOptions(33385)] = 204;
      fontInstance[DiskCollection.ToggleOptions(33398)] = 205;
      fontInstance[DiskCollection.ToggleOptions(33421)] = 206;
      fontInstance[DiskCollection.ToggleOptions(32673)] = 207;
      fontInstance[DiskCollection.ToggleOptions(33453)] = 208;
      fontInstance[DiskCollection.ToggleOptions(33521)] = 209;
      fontInstance[DiskCollection.ToggleOptions(33466)] = 210;
      fontInstance[DiskCollection.ToggleOptions(33479)] = 211;
      fontInstance[DiskCollection.ToggleOptions(33534)] = 212;
      fontInstance[DiskCollection.ToggleOptions(33502)] = 213;
      fontInstance[DiskCollection.ToggleOptions(32535)] = 214;
      fontInstance[DiskCollection.ToggleOptions(32355)] = 215;
      fontInstance[DiskCollection.ToggleOptions(33615)] = 216;
      fontInstance[DiskCollection.ToggleOptions(33560)] = 217;
      fontInstance[DiskCollection.ToggleOptions(33573)] = 218;
      fontInstance[DiskCollection.ToggleOptions(33596)] = 219;
      fontInstance[DiskCollection.ToggleOptions(33628)] = 220;
      fontInstance[DiskCollection.ToggleOptions(32580)] = 221;
      // This is the last entry, with value 222. If no two lines yield the same key, the dictionary
      // holds 223 entries. Each repeated key lowers that count by one, while the highest value
      // stays 222. Values run without gaps from 0 to here, so an entry appended after this line
      // would continue that pattern at 223.
      fontInstance[DiskCollection.ToggleOptions(33641)] = 222;
		}
	}
}
