/*
 * Builds two static string-to-integer lookup tables and exposes an override that returns an array
 * of OTF encoding record tables. GenerateAspect fills previousColor and UncheckProcess fills
 * uriAvailable, using the same arguments to SelectionType.CopyPackage in the same order and the
 * same values 0 through 222. Each method replaces its field with a fresh dictionary, so it must
 * run before any lookup through that field, and running it again discards the earlier table.
 * FreeIcon does no work of its own: it hands back the array held in the field variable.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Android
{
	internal partial class SolutionAttribute : PackageDictionary
	{
		/// <summary>
		/// Rebuilds previousColor from scratch. Every key is a string returned by
		/// SelectionType.CopyPackage for a fixed integer, and every value is the entry's position
		/// in the sequence, counting from 0. The method reads no input and returns nothing; its
		/// only effect is the new dictionary stored in the static field. Code that holds a
		/// reference to an older previousColor dictionary keeps that old object, because this
		/// method creates a new one rather than clearing the existing one.
		/// </summary>
		static void GenerateAspect() 
		{
			// A new empty dictionary is created on every call, so entries from an earlier run are
			// never carried over. No comparer is passed, so the keys are compared with the default
			// string equality, which is ordinal and case-sensitive.
			previousColor = new Dictionary<string, int>();
			// The keys are written through the indexer, not Add. If CopyPackage returns a string
			// that is already a key, the value is overwritten instead of an exception being
			// thrown. If it returns null, the indexer throws ArgumentNullException and the table
			// is left partly filled. For example, previousColor[SelectionType.CopyPackage(30750)]
			// reads back as 0 once the method has finished.
			previousColor[SelectionType.CopyPackage(30750)] = 0;
			previousColor[SelectionType.CopyPackage(30761)] = 1;
			previousColor[SelectionType.CopyPackage(30774)] = 2;
			previousColor[SelectionType.CopyPackage(30791)] = 3;
			previousColor[SelectionType.CopyPackage(30812)] = 4;
			previousColor[SelectionType.CopyPackage(30825)] = 5;
			previousColor[SelectionType.CopyPackage(30840)] = 6;
			previousColor[SelectionType.CopyPackage(31614)] = 7;
			previousColor[SelectionType.CopyPackage(30880)] = 8;
			previousColor[SelectionType.CopyPackage(30899)] = 9;
			previousColor[SelectionType.CopyPackage(30920)] = 10;
			previousColor[SelectionType.CopyPackage(30937)] = 11;
			previousColor[SelectionType.CopyPackage(30946)] = 12;
			previousColor[SelectionType.CopyPackage(30957)] = 13;
			previousColor[SelectionType.CopyPackage(30970)] = 14;
			previousColor[SelectionType.CopyPackage(30983)] = 15;
			previousColor[SelectionType.CopyPackage(30994)] = 16;
			previousColor[SelectionType.CopyPackage(31003)] = 17;
			previousColor[SelectionType.CopyPackage(31010)] = 18;
			previousColor[SelectionType.CopyPackage(31017)] = 19;
			previousColor[SelectionType.CopyPackage(31028)] = 20;
			previousColor[SelectionType.CopyPackage(31037)] = 21;
			previousColor[SelectionType.CopyPackage(31046)] = 22;
			previousColor[SelectionType.CopyPackage(31053)] = 23;
			previousColor[SelectionType.CopyPackage(31064)] = 24;
			previousColor[SelectionType.CopyPackage(31075)] = 25;
			previousColor[SelectionType.CopyPackage(31084)] = 26;
			previousColor[SelectionType.CopyPackage(31095)] = 27;
			previousColor[SelectionType.CopyPackage(31114)] = 28;
			previousColor[SelectionType.CopyPackage(31123)] = 29;
			previousColor[SelectionType.CopyPackage(31134)] = 30;
			previousColor[SelectionType.CopyPackage(31149)] = 31;
			previousColor[SelectionType.CopyPackage(31166)] = 32;
			previousColor[SelectionType.CopyPackage(31171)] = 33;
			previousColor[SelectionType.CopyPackage(31174)] = 34;
			previousColor[SelectionType.CopyPackage(31177)] = 35;
			previousColor[SelectionType.CopyPackage(31180)] = 36;
			previousColor[SelectionType.CopyPackage(31183)] = 37;
			previousColor[SelectionType.CopyPackage(31186)] = 38;
			previousColor[SelectionType.CopyPackage(31189)] = 39;
			// The arguments are not in numeric order. Here 166 falls between 31189 and 31192, so
			// the stored value comes from the entry's place in this sequence, not from the size of
			// the argument.
			previousColor[SelectionType.CopyPackage(166)] = 40;
			previousColor[SelectionType.CopyPackage(31192)] = 41;
			previousColor[SelectionType.CopyPackage(31195)] = 42;
			previousColor[SelectionType.CopyPackage(31198)] = 43;
			previousColor[SelectionType.CopyPackage(31201)] = 44;
			previousColor[SelectionType.CopyPackage(31204)] = 45;
			previousColor[SelectionType.CopyPackage(31207)] = 46;
			previousColor[SelectionType.CopyPackage(31210)] = 47;
			previousColor[SelectionType.CopyPackage(31213)] = 48;
			previousColor[SelectionType.CopyPackage(31216)] = 49;
			previousColor[SelectionType.CopyPackage(31219)] = 50;
			previousColor[SelectionType.CopyPackage(31222)] = 51;
			previousColor[SelectionType.CopyPackage(31225)] = 52;
			previousColor[SelectionType.CopyPackage(31228)] = 53;
			previousColor[SelectionType.CopyPackage(163)] = 54;
			previousColor[SelectionType.CopyPackage(31231)] = 55;
			previousColor[SelectionType.CopyPackage(30680)] = 56;
			previousColor[SelectionType.CopyPackage(31234)] = 57;
			previousColor[SelectionType.CopyPackage(31237)] = 58;
			previousColor[SelectionType.CopyPackage(31240)] = 59;
			previousColor[SelectionType.CopyPackage(31263)] = 60;
			previousColor[SelectionType.CopyPackage(31282)] = 61;
			previousColor[SelectionType.CopyPackage(31307)] = 62;
			previousColor[SelectionType.CopyPackage(31330)] = 63;
			previousColor[SelectionType.CopyPackage(32036)] = 64;
			previousColor[SelectionType.CopyPackage(31370)] = 65;
			previousColor[SelectionType.CopyPackage(31373)] = 66;
			previousColor[SelectionType.CopyPackage(30689)] = 67;
			previousColor[SelectionType.CopyPackage(31376)] = 68;
			previousColor[SelectionType.CopyPackage(31379)] = 69;
			previousColor[SelectionType.CopyPackage(31382)] = 70;
			previousColor[SelectionType.CopyPackage(31385)] = 71;
			previousColor[SelectionType.CopyPackage(30698)] = 72;
			previousColor[SelectionType.CopyPackage(31388)] = 73;
			previousColor[SelectionType.CopyPackage(31391)] = 74;
			previousColor[SelectionType.CopyPackage(31394)] = 75;
			previousColor[SelectionType.CopyPackage(30686)] = 76;
			previousColor[SelectionType.CopyPackage(30683)] = 77;
			previousColor[SelectionType.CopyPackage(31397)] = 78;
			previousColor[SelectionType.CopyPackage(31400)] = 79;
			previousColor[SelectionType.CopyPackage(31403)] = 80;
			previousColor[SelectionType.CopyPackage(31406)] = 81;
			previousColor[SelectionType.CopyPackage(31409)] = 82;
			previousColor[SelectionType.CopyPackage(31412)] = 83;
			previousColor[SelectionType.CopyPackage(31415)] = 84;
			previousColor[SelectionType.CopyPackage(31418)] = 85;
			previousColor[SelectionType.CopyPackage(30692)] = 86;
			previousColor[SelectionType.CopyPackage(31421)] = 87;
			previousColor[SelectionType.CopyPackage(31424)] = 88;
			previousColor[SelectionType.CopyPackage(30695)] = 89;
			previousColor[SelectionType.CopyPackage(31427)] = 90;
			previousColor[SelectionType.CopyPackage(31430)] = 91;
			previousColor[SelectionType.CopyPackage(31449)] = 92;
			previousColor[SelectionType.CopyPackage(31456)] = 93;
			previousColor[SelectionType.CopyPackage(31477)] = 94;
			// Argument 31848 is passed again for values 97, 109, 111, 112, 117 and 125. If
			// CopyPackage returns the same string for the same argument, each later line
			// overwrites this one, and after the method ends that key reads 125 rather than 95.
			previousColor[SelectionType.CopyPackage(31848)] = 95;
			previousColor[SelectionType.CopyPackage(37822)] = 96;
			previousColor[SelectionType.CopyPackage(31848)] = 97;
			previousColor[SelectionType.CopyPackage(31861)] = 98;
			previousColor[SelectionType.CopyPackage(31569)] = 99;
			previousColor[SelectionType.CopyPackage(31890)] = 100;
			previousColor[SelectionType.CopyPackage(31971)] = 101;
			previousColor[SelectionType.CopyPackage(31768)] = 102;
			previousColor[SelectionType.CopyPackage(31781)] = 103;
			previousColor[SelectionType.CopyPackage(32058)] = 104;
			previousColor[SelectionType.CopyPackage(31988)] = 105;
			previousColor[SelectionType.CopyPackage(33082)] = 106;
			previousColor[SelectionType.CopyPackage(31689)] = 107;
			previousColor[SelectionType.CopyPackage(32290)] = 108;
			previousColor[SelectionType.CopyPackage(31848)] = 109;
			previousColor[SelectionType.CopyPackage(33195)] = 110;
			previousColor[SelectionType.CopyPackage(31848)] = 111;
			previousColor[SelectionType.CopyPackage(31848)] = 112;
			previousColor[SelectionType.CopyPackage(31351)] = 113;
			previousColor[SelectionType.CopyPackage(30859)] = 114;
			previousColor[SelectionType.CopyPackage(31637)] = 115;
			previousColor[SelectionType.CopyPackage(31915)] = 116;
			previousColor[SelectionType.CopyPackage(31848)] = 117;
			previousColor[SelectionType.CopyPackage(31755)] = 118;
			previousColor[SelectionType.CopyPackage(32223)] = 119;
			previousColor[SelectionType.CopyPackage(32079)] = 120;
			previousColor[SelectionType.CopyPackage(32443)] = 121;
			previousColor[SelectionType.CopyPackage(33547)] = 122;
			previousColor[SelectionType.CopyPackage(31716)] = 123;
			previousColor[SelectionType.CopyPackage(32368)] = 124;
			previousColor[SelectionType.CopyPackage(31848)] = 125;
			previousColor[SelectionType.CopyPackage(33660)] = 126;
			previousColor[SelectionType.CopyPackage(33176)] = 127;
			previousColor[SelectionType.CopyPackage(31498)] = 128;
			previousColor[SelectionType.CopyPackage(31519)] = 129;
			previousColor[SelectionType.CopyPackage(31528)] = 130;
			previousColor[SelectionType.CopyPackage(31597)] = 131;
			previousColor[SelectionType.CopyPackage(31562)] = 132;
			previousColor[SelectionType.CopyPackage(32548)] = 133;
			previousColor[SelectionType.CopyPackage(31582)] = 134;
			previousColor[SelectionType.CopyPackage(32133)] = 135;
			previousColor[SelectionType.CopyPackage(32724)] = 136;
			previousColor[SelectionType.CopyPackage(32241)] = 137;
			previousColor[SelectionType.CopyPackage(31662)] = 138;
			previousColor[SelectionType.CopyPackage(32417)] = 139;
			// Argument 30957 was already used for value 13. With the same reasoning, the later
			// assignment wins, so the key ends up holding 140.
			previousColor[SelectionType.CopyPackage(30957)] = 140;
			previousColor[SelectionType.CopyPackage(32641)] = 141;
			previousColor[SelectionType.CopyPackage(32090)] = 142;
			previousColor[SelectionType.CopyPackage(32567)] = 143;
			previousColor[SelectionType.CopyPackage(32484)] = 144;
			previousColor[SelectionType.CopyPackage(32618)] = 145;
			previousColor[SelectionType.CopyPackage(32697)] = 146;
			previousColor[SelectionType.CopyPackage(32047)] = 147;
			previousColor[SelectionType.CopyPackage(32438)] = 148;
			previousColor[SelectionType.CopyPackage(31829)] = 149;
			previousColor[SelectionType.CopyPackage(31800)] = 150;
			previousColor[SelectionType.CopyPackage(32159)] = 151;
			previousColor[SelectionType.CopyPackage(32394)] = 152;
			previousColor[SelectionType.CopyPackage(32295)] = 153;
			previousColor[SelectionType.CopyPackage(31942)] = 154;
			previousColor[SelectionType.CopyPackage(32514)] = 155;
			previousColor[SelectionType.CopyPackage(32469)] = 156;
			previousColor[SelectionType.CopyPackage(32591)] = 157;
			previousColor[SelectionType.CopyPackage(32011)] = 158;
			previousColor[SelectionType.CopyPackage(32798)] = 159;
			previousColor[SelectionType.CopyPackage(32743)] = 160;
			previousColor[SelectionType.CopyPackage(32756)] = 161;
			previousColor[SelectionType.CopyPackage(32822)] = 162;
			previousColor[SelectionType.CopyPackage(32779)] = 163;
			previousColor[SelectionType.CopyPackage(32811)] = 164;
			previousColor[SelectionType.CopyPackage(32236)] = 165;
			previousColor[SelectionType.CopyPackage(32835)] = 166;
			previousColor[SelectionType.CopyPackage(32907)] = 167;
			previousColor[SelectionType.CopyPackage(32852)] = 168;
			previousColor[SelectionType.CopyPackage(32865)] = 169;
			previousColor[SelectionType.CopyPackage(32888)] = 170;
			previousColor[SelectionType.CopyPackage(32975)] = 171;
			previousColor[SelectionType.CopyPackage(32920)] = 172;
			previousColor[SelectionType.CopyPackage(32933)] = 173;
			previousColor[SelectionType.CopyPackage(32956)] = 174;
			previousColor[SelectionType.CopyPackage(32462)] = 175;
			previousColor[SelectionType.CopyPackage(32988)] = 176;
			previousColor[SelectionType.CopyPackage(33056)] = 177;
			previousColor[SelectionType.CopyPackage(33001)] = 178;
			previousColor[SelectionType.CopyPackage(33014)] = 179;
			previousColor[SelectionType.CopyPackage(33069)] = 180;
			previousColor[SelectionType.CopyPackage(33037)] = 181;
			previousColor[SelectionType.CopyPackage(32680)] = 182;
			previousColor[SelectionType.CopyPackage(32277)] = 183;
			previousColor[SelectionType.CopyPackage(33150)] = 184;
			previousColor[SelectionType.CopyPackage(33095)] = 185;
			previousColor[SelectionType.CopyPackage(33108)] = 186;
			previousColor[SelectionType.CopyPackage(33131)] = 187;
			previousColor[SelectionType.CopyPackage(33163)] = 188;
			previousColor[SelectionType.CopyPackage(32503)] = 189;
			previousColor[SelectionType.CopyPackage(32373)] = 190;
			previousColor[SelectionType.CopyPackage(33263)] = 191;
			previousColor[SelectionType.CopyPackage(33208)] = 192;
			previousColor[SelectionType.CopyPackage(33221)] = 193;
			previousColor[SelectionType.CopyPackage(33287)] = 194;
			previousColor[SelectionType.CopyPackage(33244)] = 195;
			previousColor[SelectionType.CopyPackage(33276)] = 196;
			previousColor[SelectionType.CopyPackage(32320)] = 197;
			previousColor[SelectionType.CopyPackage(33300)] = 198;
			previousColor[SelectionType.CopyPackage(33372)] = 199;
			previousColor[SelectionType.CopyPackage(33317)] = 200;
			previousColor[SelectionType.CopyPackage(33330)] = 201;
			previousColor[SelectionType.CopyPackage(33353)] = 202;
			previousColor[SelectionType.CopyPackage(33440)] = 203;
			previousColor[SelectionType.CopyPackage(33385)] = 204;
			previousColor[SelectionType.CopyPackage(33398)] = 205;
			previousColor[SelectionType.CopyPackage(33421)] = 206;
			previousColor[SelectionType.CopyPackage(32673)] = 207;
			previousColor[SelectionType.CopyPackage(33453)] = 208;
			previousColor[SelectionType.CopyPackage(33521)] = 209;
			previousColor[SelectionType.CopyPackage(33466)] = 210;
			previousColor[SelectionType.CopyPackage(33479)] = 211;
			previousColor[SelectionType.CopyPackage(33534)] = 212;
			previousColor[SelectionType.CopyPackage(33502)] = 213;
			previousColor[SelectionType.CopyPackage(32535)] = 214;
			previousColor[SelectionType.CopyPackage(32355)] = 215;
			previousColor[SelectionType.CopyPackage(33615)] = 216;
			previousColor[SelectionType.CopyPackage(33560)] = 217;
			previousColor[SelectionType.CopyPackage(33573)] = 218;
			previousColor[SelectionType.CopyPackage(33596)] = 219;
			previousColor[SelectionType.CopyPackage(33628)] = 220;
			previousColor[SelectionType.CopyPackage(32580)] = 221;
			// The last assignment gives the highest value, 222. Repeated keys mean the dictionary
			// can hold fewer than 223 entries, so its Count should not be treated as one more than
			// the largest value.
			previousColor[SelectionType.CopyPackage(33641)] = 222;
		}

		/// <summary>
		/// Fills uriAvailable with the same argument-to-value pairs, in the same order, as
		/// GenerateAspect uses for previousColor. The two dictionaries are still separate objects,
		/// so changing an entry in one does not affect the other. Like GenerateAspect, it replaces
		/// the whole field on each call and returns nothing.
		/// </summary>
		static void UncheckProcess() 
		{
			// The dictionary is created fresh, with default ordinal string comparison. A string
			// that was never added is not found: the indexer getter throws KeyNotFoundException,
			// and TryGetValue returns false.
			uriAvailable = new Dictionary<string, int>();
			uriAvailable[SelectionType.CopyPackage(30750)] = 0;
			uriAvailable[SelectionType.CopyPackage(30761)] = 1;
			uriAvailable[SelectionType.CopyPackage(30774)] = 2;
			uriAvailable[SelectionType.CopyPackage(30791)] = 3;
			uriAvailable[SelectionType.CopyPackage(30812)] = 4;
			uriAvailable[SelectionType.CopyPackage(30825)] = 5;
			uriAvailable[SelectionType.CopyPackage(30840)] = 6;
			uriAvailable[SelectionType.CopyPackage(31614)] = 7;
			uriAvailable[SelectionType.CopyPackage(30880)] = 8;
			uriAvailable[SelectionType.CopyPackage(30899)] = 9;
			uriAvailable[SelectionType.CopyPackage(30920)] = 10;
			uriAvailable[SelectionType.CopyPackage(30937)] = 11;
			uriAvailable[SelectionType.CopyPackage(30946)] = 12;
			uriAvailable[SelectionType.CopyPackage(30957)] = 13;
			uriAvailable[SelectionType.CopyPackage(30970)] = 14;
			uriAvailable[SelectionType.CopyPackage(30983)] = 15;
			uriAvailable[SelectionType.CopyPackage(30994)] = 16;
			uriAvailable[SelectionType.CopyPackage(31003)] = 17;
			uriAvailable[SelectionType.CopyPackage(31010)] = 18;
			uriAvailable[SelectionType.CopyPackage(31017)] = 19;
			uriAvailable[SelectionType.CopyPackage(31028)] = 20;
			uriAvailable[SelectionType.CopyPackage(31037)] = 21;
			uriAvailable[SelectionType.CopyPackage(31046)] = 22;
			uriAvailable[SelectionType.CopyPackage(31053)] = 23;
			uriAvailable[SelectionType.CopyPackage(31064)] = 24;
			uriAvailable[SelectionType.CopyPackage(31075)] = 25;
			uriAvailable[SelectionType.CopyPackage(31084)] = 26;
			uriAvailable[SelectionType.CopyPackage(31095)] = 27;
			uriAvailable[SelectionType.CopyPackage(31114)] = 28;
			uriAvailable[SelectionType.CopyPackage(31123)] = 29;
			uriAvailable[SelectionType.CopyPackage(31134)] = 30;
			uriAvailable[SelectionType.CopyPackage(31149)] = 31;
			uriAvailable[SelectionType.CopyPackage(31166)] = 32;
			uriAvailable[SelectionType.CopyPackage(31171)] = 33;
			uriAvailable[SelectionType.CopyPackage(31174)] = 34;
			uriAvailable[SelectionType.CopyPackage(31177)] = 35;
			uriAvailable[SelectionType.CopyPackage(31180)] = 36;
			uriAvailable[SelectionType.CopyPackage(31183)] = 37;
			uriAvailable[SelectionType.CopyPackage(31186)] = 38;
			uriAvailable[SelectionType.CopyPackage(31189)] = 39;
			uriAvailable[SelectionType.CopyPackage(166)] = 40;
			uriAvailable[SelectionType.CopyPackage(31192)] = 41;
			uriAvailable[SelectionType.CopyPackage(31195)] = 42;
			uriAvailable[SelectionType.CopyPackage(31198)] = 43;
			uriAvailable[SelectionType.CopyPackage(31201)] = 44;
			uriAvailable[SelectionType.CopyPackage(31204)] = 45;
			uriAvailable[SelectionType.CopyPackage(31207)] = 46;
			uriAvailable[SelectionType.CopyPackage(31210)] = 47;
			uriAvailable[SelectionType.CopyPackage(31213)] = 48;
			uriAvailable[SelectionType.CopyPackage(31216)] = 49;
			uriAvailable[SelectionType.CopyPackage(31219)] = 50;
			uriAvailable[SelectionType.CopyPackage(31222)] = 51;
			uriAvailable[SelectionType.CopyPackage(31225)] = 52;
			uriAvailable[SelectionType.CopyPackage(31228)] = 53;
			uriAvailable[SelectionType.CopyPackage(163)] = 54;
			uriAvailable[SelectionType.CopyPackage(31231)] = 55;
			uriAvailable[SelectionType.CopyPackage(30680)] = 56;
			uriAvailable[SelectionType.CopyPackage(31234)] = 57;
			uriAvailable[SelectionType.CopyPackage(31237)] = 58;
			uriAvailable[SelectionType.CopyPackage(31240)] = 59;
			uriAvailable[SelectionType.CopyPackage(31263)] = 60;
			uriAvailable[SelectionType.CopyPackage(31282)] = 61;
			uriAvailable[SelectionType.CopyPackage(31307)] = 62;
			uriAvailable[SelectionType.CopyPackage(31330)] = 63;
			uriAvailable[SelectionType.CopyPackage(32036)] = 64;
			uriAvailable[SelectionType.CopyPackage(31370)] = 65;
			uriAvailable[SelectionType.CopyPackage(31373)] = 66;
			uriAvailable[SelectionType.CopyPackage(30689)] = 67;
			uriAvailable[SelectionType.CopyPackage(31376)] = 68;
			uriAvailable[SelectionType.CopyPackage(31379)] = 69;
			uriAvailable[SelectionType.CopyPackage(31382)] = 70;
			uriAvailable[SelectionType.CopyPackage(31385)] = 71;
			uriAvailable[SelectionType.CopyPackage(30698)] = 72;
			uriAvailable[SelectionType.CopyPackage(31388)] = 73;
			uriAvailable[SelectionType.CopyPackage(31391)] = 74;
			uriAvailable[SelectionType.CopyPackage(31394)] = 75;
			uriAvailable[SelectionType.CopyPackage(30686)] = 76;
			uriAvailable[SelectionType.CopyPackage(30683)] = 77;
			uriAvailable[SelectionType.CopyPackage(31397)] = 78;
			uriAvailable[SelectionType.CopyPackage(31400)] = 79;
			uriAvailable[SelectionType.CopyPackage(31403)] = 80;
			uriAvailable[SelectionType.CopyPackage(31406)] = 81;
			uriAvailable[SelectionType.CopyPackage(31409)] = 82;
			uriAvailable[SelectionType.CopyPackage(31412)] = 83;
			uriAvailable[SelectionType.CopyPackage(31415)] = 84;
			uriAvailable[SelectionType.CopyPackage(31418)] = 85;
			uriAvailable[SelectionType.CopyPackage(30692)] = 86;
			uriAvailable[SelectionType.CopyPackage(31421)] = 87;
			uriAvailable[SelectionType.CopyPackage(31424)] = 88;
			uriAvailable[SelectionType.CopyPackage(30695)] = 89;
			uriAvailable[SelectionType.CopyPackage(31427)] = 90;
			uriAvailable[SelectionType.CopyPackage(31430)] = 91;
			uriAvailable[SelectionType.CopyPackage(31449)] = 92;
			uriAvailable[SelectionType.CopyPackage(31456)] = 93;
			uriAvailable[SelectionType.CopyPackage(31477)] = 94;
			// Argument 31848 is repeated here for values 97, 109, 111, 112, 117 and 125, just as
			// in GenerateAspect. Because indexer assignment overwrites, only the last value, 125,
			// survives under that key if the returned strings are equal.
			uriAvailable[SelectionType.CopyPackage(31848)] = 95;
			uriAvailable[SelectionType.CopyPackage(37822)] = 96;
			uriAvailable[SelectionType.CopyPackage(31848)] = 97;
			uriAvailable[SelectionType.CopyPackage(31861)] = 98;
			uriAvailable[SelectionType.CopyPackage(31569)] = 99;
			uriAvailable[SelectionType.CopyPackage(31890)] = 100;
			uriAvailable[SelectionType.CopyPackage(31971)] = 101;
			uriAvailable[SelectionType.CopyPackage(31768)] = 102;
			uriAvailable[SelectionType.CopyPackage(31781)] = 103;
			uriAvailable[SelectionType.CopyPackage(32058)] = 104;
			uriAvailable[SelectionType.CopyPackage(31988)] = 105;
			uriAvailable[SelectionType.CopyPackage(33082)] = 106;
			uriAvailable[SelectionType.CopyPackage(31689)] = 107;
			uriAvailable[SelectionType.CopyPackage(32290)] = 108;
			uriAvailable[SelectionType.CopyPackage(31848)] = 109;
			uriAvailable[SelectionType.CopyPackage(33195)] = 110;
			uriAvailable[SelectionType.CopyPackage(31848)] = 111;
			uriAvailable[SelectionType.CopyPackage(31848)] = 112;
			uriAvailable[SelectionType.CopyPackage(31351)] = 113;
			uriAvailable[SelectionType.CopyPackage(30859)] = 114;
			uriAvailable[SelectionType.CopyPackage(31637)] = 115;
			uriAvailable[SelectionType.CopyPackage(31915)] = 116;
			uriAvailable[SelectionType.CopyPackage(31848)] = 117;
			uriAvailable[SelectionType.CopyPackage(31755)] = 118;
			uriAvailable[SelectionType.CopyPackage(32223)] = 119;
			uriAvailable[SelectionType.CopyPackage(32079)] = 120;
			uriAvailable[SelectionType.CopyPackage(32443)] = 121;
			uriAvailable[SelectionType.CopyPackage(33547)] = 122;
			uriAvailable[SelectionType.CopyPackage(31716)] = 123;
			uriAvailable[SelectionType.CopyPackage(32368)] = 124;
			uriAvailable[SelectionType.CopyPackage(31848)] = 125;
			uriAvailable[SelectionType.CopyPackage(33660)] = 126;
			uriAvailable[SelectionType.CopyPackage(33176)] = 127;
			uriAvailable[SelectionType.CopyPackage(31498)] = 128;
			uriAvailable[SelectionType.CopyPackage(31519)] = 129;
			uriAvailable[SelectionType.CopyPackage(31528)] = 130;
			uriAvailable[SelectionType.CopyPackage(31597)] = 131;
			uriAvailable[SelectionType.CopyPackage(31562)] = 132;
			uriAvailable[SelectionType.CopyPackage(32548)] = 133;
			uriAvailable[SelectionType.CopyPackage(31582)] = 134;
			uriAvailable[SelectionType.CopyPackage(32133)] = 135;
			uriAvailable[SelectionType.CopyPackage(32724)] = 136;
			uriAvailable[SelectionType.CopyPackage(32241)] = 137;
			uriAvailable[SelectionType.CopyPackage(31662)] = 138;
			uriAvailable[SelectionType.CopyPackage(32417)] = 139;
			// Argument 30957 appears a second time, and this assignment overwrites value 13 with
			// 140 under the same reasoning.
			uriAvailable[SelectionType.CopyPackage(30957)] = 140;
			uriAvailable[SelectionType.CopyPackage(32641)] = 141;
			uriAvailable[SelectionType.CopyPackage(32090)] = 142;
			uriAvailable[SelectionType.CopyPackage(32567)] = 143;
			uriAvailable[SelectionType.CopyPackage(32484)] = 144;
			uriAvailable[SelectionType.CopyPackage(32618)] = 145;
			uriAvailable[SelectionType.CopyPackage(32697)] = 146;
			uriAvailable[SelectionType.CopyPackage(32047)] = 147;
			uriAvailable[SelectionType.CopyPackage(32438)] = 148;
			uriAvailable[SelectionType.CopyPackage(31829)] = 149;
			uriAvailable[SelectionType.CopyPackage(31800)] = 150;
			uriAvailable[SelectionType.CopyPackage(32159)] = 151;
			uriAvailable[SelectionType.CopyPackage(32394)] = 152;
			uriAvailable[SelectionType.CopyPackage(32295)] = 153;
			uriAvailable[SelectionType.CopyPackage(31942)] = 154;
			uriAvailable[SelectionType.CopyPackage(32514)] = 155;
			uriAvailable[SelectionType.CopyPackage(32469)] = 156;
			uriAvailable[SelectionType.CopyPackage(32591)] = 157;
			uriAvailable[SelectionType.CopyPackage(32011)] = 158;
			uriAvailable[SelectionType.CopyPackage(32798)] = 159;
			uriAvailable[SelectionType.CopyPackage(32743)] = 160;
			uriAvailable[SelectionType.CopyPackage(32756)] = 161;
			uriAvailable[SelectionType.CopyPackage(32822)] = 162;
			uriAvailable[SelectionType.CopyPackage(32779)] = 163;
			uriAvailable[SelectionType.CopyPackage(32811)] = 164;
			uriAvailable[SelectionType.CopyPackage(32236)] = 165;
			uriAvailable[SelectionType.CopyPackage(32835)] = 166;
			uriAvailable[SelectionType.CopyPackage(32907)] = 167;
			uriAvailable[SelectionType.CopyPackage(32852)] = 168;
			uriAvailable[SelectionType.CopyPackage(32865)] = 169;
			uriAvailable[SelectionType.CopyPackage(32888)] = 170;
			uriAvailable[SelectionType.CopyPackage(32975)] = 171;
			uriAvailable[SelectionType.CopyPackage(32920)] = 172;
			uriAvailable[SelectionType.CopyPackage(32933)] = 173;
			uriAvailable[SelectionType.CopyPackage(32956)] = 174;
			uriAvailable[SelectionType.CopyPackage(32462)] = 175;
			uriAvailable[SelectionType.CopyPackage(32988)] = 176;
			uriAvailable[SelectionType.CopyPackage(33056)] = 177;
			uriAvailable[SelectionType.CopyPackage(33001)] = 178;
			uriAvailable[SelectionType.CopyPackage(33014)] = 179;
			uriAvailable[SelectionType.CopyPackage(33069)] = 180;
			uriAvailable[SelectionType.CopyPackage(33037)] = 181;
			uriAvailable[SelectionType.CopyPackage(32680)] = 182;
			uriAvailable[SelectionType.CopyPackage(32277)] = 183;
			uriAvailable[SelectionType.CopyPackage(33150)] = 184;
			uriAvailable[SelectionType.CopyPackage(33095)] = 185;
			uriAvailable[SelectionType.CopyPackage(33108)] = 186;
			uriAvailable[SelectionType.CopyPackage(33131)] = 187;
			uriAvailable[SelectionType.CopyPackage(33163)] = 188;
			uriAvailable[SelectionType.CopyPackage(32503)] = 189;
			uriAvailable[SelectionType.CopyPackage(32373)] = 190;
			uriAvailable[SelectionType.CopyPackage(33263)] = 191;
			uriAvailable[SelectionType.CopyPackage(33208)] = 192;
			uriAvailable[SelectionType.CopyPackage(33221)] = 193;
			uriAvailable[SelectionType.CopyPackage(33287)] = 194;
			uriAvailable[SelectionType.CopyPackage(33244)] = 195;
			uriAvailable[SelectionType.CopyPackage(33276)] = 196;
			uriAvailable[SelectionType.CopyPackage(32320)] = 197;
			uriAvailable[SelectionType.CopyPackage(33300)] = 198;
			uriAvailable[SelectionType.CopyPackage(33372)] = 199;
			uriAvailable[SelectionType.CopyPackage(33317)] = 200;
			uriAvailable[SelectionType.CopyPackage(33330)] = 201;
			uriAvailable[SelectionType.CopyPackage(33353)] = 202;
			uriAvailable[SelectionType.CopyPackage(33440)] = 203;
			uriAvailable[SelectionType.CopyPackage(33385)] = 204;
			uriAvailable[SelectionType.CopyPackage(33398)] = 205;
			uriAvailable[SelectionType.CopyPackage(33421)] = 206;
			uriAvailable[SelectionType.CopyPackage(32673)] = 207;
			uriAvailable[SelectionType.CopyPackage(33453)] = 208;
			uriAvailable[SelectionType.CopyPackage(33521)] = 209;
			uriAvailable[SelectionType.CopyPackage(33466)] = 210;
			uriAvailable[SelectionType.CopyPackage(33479)] = 211;
			uriAvailable[SelectionType.CopyPackage(33534)] = 212;
			uriAvailable[SelectionType.CopyPackage(33502)] = 213;
			uriAvailable[SelectionType.CopyPackage(32535)] = 214;
			uriAvailable[SelectionType.CopyPackage(32355)] = 215;
			uriAvailable[SelectionType.CopyPackage(33615)] = 216;
			uriAvailable[SelectionType.CopyPackage(33560)] = 217;
			uriAvailable[SelectionType.CopyPackage(33573)] = 218;
			uriAvailable[SelectionType.CopyPackage(33596)] = 219;
			uriAvailable[SelectionType.CopyPackage(33628)] = 220;
			uriAvailable[SelectionType.CopyPackage(32580)] = 221;
			// This is the final entry and matches the last line of GenerateAspect. Any edit to the
			// sequence has to be made in both methods if lookups through previousColor and
			// uriAvailable are to keep agreeing.
			uriAvailable[SelectionType.CopyPackage(33641)] = 222;
		}

		/// <summary>
		/// Overrides a property declared in the base type PackageDictionary, so callers that reach
		/// this object through the base type get this array. It is read-only here: there is no
		/// setter, and the value can only change through the field variable.
		/// </summary>
		internal override MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable[] FreeIcon 
		{ 
			get
			{
				// Returns the array reference held in variable, not a copy. Any change a caller
				// makes to its elements is therefore visible to every other reader of FreeIcon and
				// of the field itself.
				return variable;
			}
		}
	}
}
