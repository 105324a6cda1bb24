/*
 * Builds two static lookup tables that map strings returned by PathEditor.TestAddin to integer
 * indexes, and exposes an overridden property that returns the windowToken array. SearchDeployment
 * fills variableSet and PublishPane fills currentTimer. Each method allocates a fresh
 * Dictionary<string, int> and assigns indexes 0 through 222 in order through the indexer. Both
 * methods write the same argument-to-index pairs, so the two tables hold equal contents while
 * remaining separate objects. Because the indexer overwrites instead of throwing, a key that
 * repeats keeps only the last index written for it.
 */
using System.Collections.Generic;
using MivaFen.Graphics.Fonts.Otf;
#pragma warning disable CS0612

namespace MivaFen.Render.Mono
{
	internal partial class PluginInvoker : DirectoryOptions
	{
		#region Methods

		/// <summary>
		/// Rebuilds variableSet from nothing on every call. It takes no input and returns nothing,
		/// so its only effect is to swap the field to a newly filled dictionary. Code that kept a
		/// reference to the previous dictionary goes on seeing the old object, not the new one.
		/// </summary>
		private static void SearchDeployment()
		{
			// Assigning the empty dictionary first means earlier entries are discarded rather than
			// merged. The field already points at the new table while the assignments below run,
			// so a reader in between sees a partly filled table. Keys use the default string
			// comparer, so lookups are ordinal and case-sensitive.
			variableSet = new Dictionary<string, int>();
			// Each line stores the string TestAddin returns for its argument under the next index,
			// rising by one per line from 0 here to 222 at the end. The arguments do not follow
			// index order, so a line's position, not its argument, fixes its index. A null key
			// makes the Dictionary indexer throw ArgumentNullException, which would leave the
			// field holding only the entries written before that line.
			variableSet[PathEditor.TestAddin(29062)] = 0;
			variableSet[PathEditor.TestAddin(29073)] = 1;
			variableSet[PathEditor.TestAddin(29086)] = 2;
			variableSet[PathEditor.TestAddin(29103)] = 3;
			variableSet[PathEditor.TestAddin(29124)] = 4;
			variableSet[PathEditor.TestAddin(29137)] = 5;
			variableSet[PathEditor.TestAddin(29152)] = 6;
			variableSet[PathEditor.TestAddin(29932)] = 7;
			variableSet[PathEditor.TestAddin(29192)] = 8;
			variableSet[PathEditor.TestAddin(29211)] = 9;
			variableSet[PathEditor.TestAddin(29232)] = 10;
			variableSet[PathEditor.TestAddin(29249)] = 11;
			variableSet[PathEditor.TestAddin(29258)] = 12;
			// First write for argument 29269, at index 13. A later line writes the same argument
			// with index 140, so if TestAddin returns equal strings for equal arguments, this
			// value does not survive to the end of the method.
			variableSet[PathEditor.TestAddin(29269)] = 13;
			variableSet[PathEditor.TestAddin(29282)] = 14;
			variableSet[PathEditor.TestAddin(29295)] = 15;
			variableSet[PathEditor.TestAddin(29306)] = 16;
			variableSet[PathEditor.TestAddin(29315)] = 17;
			variableSet[PathEditor.TestAddin(29322)] = 18;
			variableSet[PathEditor.TestAddin(29329)] = 19;
			variableSet[PathEditor.TestAddin(29340)] = 20;
			variableSet[PathEditor.TestAddin(29349)] = 21;
			variableSet[PathEditor.TestAddin(29358)] = 22;
			variableSet[PathEditor.TestAddin(29365)] = 23;
			variableSet[PathEditor.TestAddin(29376)] = 24;
			variableSet[PathEditor.TestAddin(29387)] = 25;
			variableSet[PathEditor.TestAddin(29396)] = 26;
			variableSet[PathEditor.TestAddin(29407)] = 27;
			variableSet[PathEditor.TestAddin(29426)] = 28;
			variableSet[PathEditor.TestAddin(29435)] = 29;
			variableSet[PathEditor.TestAddin(29446)] = 30;
			variableSet[PathEditor.TestAddin(29461)] = 31;
			variableSet[PathEditor.TestAddin(29478)] = 32;
			variableSet[PathEditor.TestAddin(29483)] = 33;
			variableSet[PathEditor.TestAddin(29486)] = 34;
			variableSet[PathEditor.TestAddin(29489)] = 35;
			variableSet[PathEditor.TestAddin(29492)] = 36;
			variableSet[PathEditor.TestAddin(29495)] = 37;
			variableSet[PathEditor.TestAddin(29498)] = 38;
			variableSet[PathEditor.TestAddin(29501)] = 39;
			variableSet[PathEditor.TestAddin(29504)] = 40;
			variableSet[PathEditor.TestAddin(29507)] = 41;
			variableSet[PathEditor.TestAddin(29510)] = 42;
			variableSet[PathEditor.TestAddin(29513)] = 43;
			variableSet[PathEditor.TestAddin(29516)] = 44;
			variableSet[PathEditor.TestAddin(29519)] = 45;
			variableSet[PathEditor.TestAddin(29522)] = 46;
			variableSet[PathEditor.TestAddin(29525)] = 47;
			variableSet[PathEditor.TestAddin(29528)] = 48;
			variableSet[PathEditor.TestAddin(29531)] = 49;
			variableSet[PathEditor.TestAddin(29534)] = 50;
			variableSet[PathEditor.TestAddin(29537)] = 51;
			variableSet[PathEditor.TestAddin(29540)] = 52;
			variableSet[PathEditor.TestAddin(29543)] = 53;
			variableSet[PathEditor.TestAddin(29546)] = 54;
			variableSet[PathEditor.TestAddin(29549)] = 55;
			variableSet[PathEditor.TestAddin(28992)] = 56;
			variableSet[PathEditor.TestAddin(29552)] = 57;
			variableSet[PathEditor.TestAddin(29555)] = 58;
			variableSet[PathEditor.TestAddin(29558)] = 59;
			variableSet[PathEditor.TestAddin(29581)] = 60;
			variableSet[PathEditor.TestAddin(29600)] = 61;
			variableSet[PathEditor.TestAddin(29625)] = 62;
			variableSet[PathEditor.TestAddin(29648)] = 63;
			variableSet[PathEditor.TestAddin(30354)] = 64;
			variableSet[PathEditor.TestAddin(29688)] = 65;
			variableSet[PathEditor.TestAddin(29691)] = 66;
			variableSet[PathEditor.TestAddin(29001)] = 67;
			variableSet[PathEditor.TestAddin(29694)] = 68;
			variableSet[PathEditor.TestAddin(29697)] = 69;
			variableSet[PathEditor.TestAddin(29700)] = 70;
			variableSet[PathEditor.TestAddin(29703)] = 71;
			variableSet[PathEditor.TestAddin(29010)] = 72;
			variableSet[PathEditor.TestAddin(29706)] = 73;
			variableSet[PathEditor.TestAddin(29709)] = 74;
			variableSet[PathEditor.TestAddin(29712)] = 75;
			variableSet[PathEditor.TestAddin(28998)] = 76;
			variableSet[PathEditor.TestAddin(28995)] = 77;
			variableSet[PathEditor.TestAddin(29715)] = 78;
			variableSet[PathEditor.TestAddin(29718)] = 79;
			variableSet[PathEditor.TestAddin(29721)] = 80;
			variableSet[PathEditor.TestAddin(29724)] = 81;
			variableSet[PathEditor.TestAddin(29727)] = 82;
			variableSet[PathEditor.TestAddin(29730)] = 83;
			variableSet[PathEditor.TestAddin(29733)] = 84;
			variableSet[PathEditor.TestAddin(29736)] = 85;
			variableSet[PathEditor.TestAddin(29004)] = 86;
			variableSet[PathEditor.TestAddin(29739)] = 87;
			variableSet[PathEditor.TestAddin(29742)] = 88;
			variableSet[PathEditor.TestAddin(29007)] = 89;
			variableSet[PathEditor.TestAddin(29745)] = 90;
			variableSet[PathEditor.TestAddin(29748)] = 91;
			variableSet[PathEditor.TestAddin(29767)] = 92;
			variableSet[PathEditor.TestAddin(29774)] = 93;
			variableSet[PathEditor.TestAddin(29795)] = 94;
			// First of seven writes with argument 30166, at indexes 95, 97, 109, 111, 112, 117 and
			// 125. Each write replaces the value stored by the one before it. After the method
			// finishes, a lookup of that string yields 125 and never 95, 97, 109, 111, 112 or 117,
			// provided TestAddin gives the same string each time.
			variableSet[PathEditor.TestAddin(30166)] = 95;
			variableSet[PathEditor.TestAddin(36140)] = 96;
			// Second write with argument 30166: the 95 stored two lines up becomes 97 here, and it
			// is replaced again further down.
			variableSet[PathEditor.TestAddin(30166)] = 97;
			variableSet[PathEditor.TestAddin(30179)] = 98;
			variableSet[PathEditor.TestAddin(29887)] = 99;
			variableSet[PathEditor.TestAddin(30208)] = 100;
			variableSet[PathEditor.TestAddin(30289)] = 101;
			variableSet[PathEditor.TestAddin(30086)] = 102;
			variableSet[PathEditor.TestAddin(30099)] = 103;
			variableSet[PathEditor.TestAddin(30376)] = 104;
			variableSet[PathEditor.TestAddin(30306)] = 105;
			variableSet[PathEditor.TestAddin(31400)] = 106;
			variableSet[PathEditor.TestAddin(30007)] = 107;
			variableSet[PathEditor.TestAddin(30608)] = 108;
			// Third write with argument 30166, replacing 97 with 109. Indexes 106 and 108 around
			// it belong to other arguments and are unaffected.
			variableSet[PathEditor.TestAddin(30166)] = 109;
			variableSet[PathEditor.TestAddin(31513)] = 110;
			// Writes with 30166 at indexes 111 and 112 come one after the other. The first value
			// is replaced on the very next line, and both give way to later writes.
			variableSet[PathEditor.TestAddin(30166)] = 111;
			variableSet[PathEditor.TestAddin(30166)] = 112;
			variableSet[PathEditor.TestAddin(29669)] = 113;
			variableSet[PathEditor.TestAddin(29171)] = 114;
			variableSet[PathEditor.TestAddin(29955)] = 115;
			variableSet[PathEditor.TestAddin(30233)] = 116;
			// Sixth write with argument 30166, storing 117; only the write at index 125 comes
			// after it.
			variableSet[PathEditor.TestAddin(30166)] = 117;
			variableSet[PathEditor.TestAddin(30073)] = 118;
			variableSet[PathEditor.TestAddin(30541)] = 119;
			variableSet[PathEditor.TestAddin(30397)] = 120;
			variableSet[PathEditor.TestAddin(30761)] = 121;
			variableSet[PathEditor.TestAddin(31865)] = 122;
			variableSet[PathEditor.TestAddin(30034)] = 123;
			variableSet[PathEditor.TestAddin(30686)] = 124;
			// Final write for argument 30166, so 125 is the index the finished table keeps for
			// that string.
			variableSet[PathEditor.TestAddin(30166)] = 125;
			variableSet[PathEditor.TestAddin(31978)] = 126;
			variableSet[PathEditor.TestAddin(31494)] = 127;
			variableSet[PathEditor.TestAddin(29816)] = 128;
			variableSet[PathEditor.TestAddin(29837)] = 129;
			variableSet[PathEditor.TestAddin(29846)] = 130;
			variableSet[PathEditor.TestAddin(29915)] = 131;
			variableSet[PathEditor.TestAddin(29880)] = 132;
			variableSet[PathEditor.TestAddin(30866)] = 133;
			variableSet[PathEditor.TestAddin(29900)] = 134;
			variableSet[PathEditor.TestAddin(30451)] = 135;
			variableSet[PathEditor.TestAddin(31042)] = 136;
			variableSet[PathEditor.TestAddin(30559)] = 137;
			variableSet[PathEditor.TestAddin(29980)] = 138;
			variableSet[PathEditor.TestAddin(30735)] = 139;
			// Second write for argument 29269, replacing the 13 stored earlier. With a repeatable
			// TestAddin result, a lookup of that string returns 140, and no other line in this
			// method stores the index 13.
			variableSet[PathEditor.TestAddin(29269)] = 140;
			variableSet[PathEditor.TestAddin(30959)] = 141;
			variableSet[PathEditor.TestAddin(30408)] = 142;
			variableSet[PathEditor.TestAddin(30885)] = 143;
			variableSet[PathEditor.TestAddin(30802)] = 144;
			variableSet[PathEditor.TestAddin(30936)] = 145;
			variableSet[PathEditor.TestAddin(31015)] = 146;
			variableSet[PathEditor.TestAddin(30365)] = 147;
			variableSet[PathEditor.TestAddin(30756)] = 148;
			variableSet[PathEditor.TestAddin(30147)] = 149;
			variableSet[PathEditor.TestAddin(30118)] = 150;
			variableSet[PathEditor.TestAddin(30477)] = 151;
			variableSet[PathEditor.TestAddin(30712)] = 152;
			variableSet[PathEditor.TestAddin(30613)] = 153;
			variableSet[PathEditor.TestAddin(30260)] = 154;
			variableSet[PathEditor.TestAddin(30832)] = 155;
			variableSet[PathEditor.TestAddin(30787)] = 156;
			variableSet[PathEditor.TestAddin(30909)] = 157;
			variableSet[PathEditor.TestAddin(30329)] = 158;
			variableSet[PathEditor.TestAddin(31116)] = 159;
			variableSet[PathEditor.TestAddin(31061)] = 160;
			variableSet[PathEditor.TestAddin(31074)] = 161;
			variableSet[PathEditor.TestAddin(31140)] = 162;
			variableSet[PathEditor.TestAddin(31097)] = 163;
			variableSet[PathEditor.TestAddin(31129)] = 164;
			variableSet[PathEditor.TestAddin(30554)] = 165;
			variableSet[PathEditor.TestAddin(31153)] = 166;
			variableSet[PathEditor.TestAddin(31225)] = 167;
			variableSet[PathEditor.TestAddin(31170)] = 168;
			variableSet[PathEditor.TestAddin(31183)] = 169;
			variableSet[PathEditor.TestAddin(31206)] = 170;
			variableSet[PathEditor.TestAddin(31293)] = 171;
			variableSet[PathEditor.TestAddin(31238)] = 172;
			variableSet[PathEditor.TestAddin(31251)] = 173;
			variableSet[PathEditor.TestAddin(31274)] = 174;
			variableSet[PathEditor.TestAddin(30780)] = 175;
			variableSet[PathEditor.TestAddin(31306)] = 176;
			variableSet[PathEditor.TestAddin(31374)] = 177;
			variableSet[PathEditor.TestAddin(31319)] = 178;
			variableSet[PathEditor.TestAddin(31332)] = 179;
			variableSet[PathEditor.TestAddin(31387)] = 180;
			variableSet[PathEditor.TestAddin(31355)] = 181;
			variableSet[PathEditor.TestAddin(30998)] = 182;
			variableSet[PathEditor.TestAddin(30595)] = 183;
			variableSet[PathEditor.TestAddin(31468)] = 184;
			variableSet[PathEditor.TestAddin(31413)] = 185;
			variableSet[PathEditor.TestAddin(31426)] = 186;
			variableSet[PathEditor.TestAddin(31449)] = 187;
			variableSet[PathEditor.TestAddin(31481)] = 188;
			variableSet[PathEditor.TestAddin(30821)] = 189;
			variableSet[PathEditor.TestAddin(30691)] = 190;
			variableSet[PathEditor.TestAddin(31581)] = 191;
			variableSet[PathEditor.TestAddin(31526)] = 192;
			variableSet[PathEditor.TestAddin(31539)] = 193;
			variableSet[PathEditor.TestAddin(31605)] = 194;
			variableSet[PathEditor.TestAddin(31562)] = 195;
			variableSet[PathEditor.TestAddin(31594)] = 196;
			variableSet[PathEditor.TestAddin(30638)] = 197;
			variableSet[PathEditor.TestAddin(31618)] = 198;
			variableSet[PathEditor.TestAddin(31690)] = 199;
			variableSet[PathEditor.TestAddin(31635)] = 200;
			variableSet[PathEditor.TestAddin(31648)] = 201;
			variableSet[PathEditor.TestAddin(31671)] = 202;
			variableSet[PathEditor.TestAddin(31758)] = 203;
			variableSet[PathEditor.TestAddin(31703)] = 204;
			variableSet[PathEditor.TestAddin(31716)] = 205;
			variableSet[PathEditor.TestAddin(31739)] = 206;
			variableSet[PathEditor.TestAddin(30991)] = 207;
			variableSet[PathEditor.TestAddin(31771)] = 208;
			variableSet[PathEditor.TestAddin(31839)] = 209;
			variableSet[PathEditor.TestAddin(31784)] = 210;
			variableSet[PathEditor.TestAddin(31797)] = 211;
			variableSet[PathEditor.TestAddin(31852)] = 212;
			variableSet[PathEditor.TestAddin(31820)] = 213;
			variableSet[PathEditor.TestAddin(30853)] = 214;
			variableSet[PathEditor.TestAddin(30673)] = 215;
			variableSet[PathEditor.TestAddin(31933)] = 216;
			variableSet[PathEditor.TestAddin(31878)] = 217;
			variableSet[PathEditor.TestAddin(31891)] = 218;
			variableSet[PathEditor.TestAddin(31914)] = 219;
			variableSet[PathEditor.TestAddin(31946)] = 220;
			variableSet[PathEditor.TestAddin(30898)] = 221;
			// Index 222 is the last entry. Seven lines share argument 30166 and two share 29269,
			// so the finished table holds at most 216 entries when TestAddin returns equal strings
			// for equal arguments. It holds fewer if other arguments also produce equal strings.
			// Each index is a literal, so appending a pair with 223 leaves every existing index
			// unchanged.
			variableSet[PathEditor.TestAddin(31959)] = 222;
		}
		#endregion

		#region Methods

		/// <summary>
		/// Same construction as SearchDeployment, but it fills currentTimer. The two fields receive
		/// distinct dictionary objects, so adding or removing an entry in one leaves the other
		/// untouched. The two tables agree only while both methods carry identical
		/// argument-to-index pairs, so a change to one list must be repeated in the other.
		/// </summary>
		private static void PublishPane()
		{
			// Replacing the reference before filling it gives the same mid-fill visibility as
			// variableSet. Any earlier currentTimer contents are dropped rather than merged into
			// the new table.
			currentTimer = new Dictionary<string, int>();
			// Arguments and indexes match SearchDeployment line for line, so a string that maps to
			// i in variableSet maps to i in currentTimer too. The same null-key exception would
			// stop filling at the failing line.
			currentTimer[PathEditor.TestAddin(29062)] = 0;
			currentTimer[PathEditor.TestAddin(29073)] = 1;
			currentTimer[PathEditor.TestAddin(29086)] = 2;
			currentTimer[PathEditor.TestAddin(29103)] = 3;
			currentTimer[PathEditor.TestAddin(29124)] = 4;
			currentTimer[PathEditor.TestAddin(29137)] = 5;
			currentTimer[PathEditor.TestAddin(29152)] = 6;
			currentTimer[PathEditor.TestAddin(29932)] = 7;
			currentTimer[PathEditor.TestAddin(29192)] = 8;
			currentTimer[PathEditor.TestAddin(29211)] = 9;
			currentTimer[PathEditor.TestAddin(29232)] = 10;
			currentTimer[PathEditor.TestAddin(29249)] = 11;
			currentTimer[PathEditor.TestAddin(29258)] = 12;
			// First write for argument 29269 in this table; the write at index 140 below replaces
			// it.
			currentTimer[PathEditor.TestAddin(29269)] = 13;
			currentTimer[PathEditor.TestAddin(29282)] = 14;
			currentTimer[PathEditor.TestAddin(29295)] = 15;
			currentTimer[PathEditor.TestAddin(29306)] = 16;
			currentTimer[PathEditor.TestAddin(29315)] = 17;
			currentTimer[PathEditor.TestAddin(29322)] = 18;
			currentTimer[PathEditor.TestAddin(29329)] = 19;
			currentTimer[PathEditor.TestAddin(29340)] = 20;
			currentTimer[PathEditor.TestAddin(29349)] = 21;
			currentTimer[PathEditor.TestAddin(29358)] = 22;
			currentTimer[PathEditor.TestAddin(29365)] = 23;
			currentTimer[PathEditor.TestAddin(29376)] = 24;
			currentTimer[PathEditor.TestAddin(29387)] = 25;
			currentTimer[PathEditor.TestAddin(29396)] = 26;
			currentTimer[PathEditor.TestAddin(29407)] = 27;
			currentTimer[PathEditor.TestAddin(29426)] = 28;
			currentTimer[PathEditor.TestAddin(29435)] = 29;
			currentTimer[PathEditor.TestAddin(29446)] = 30;
			currentTimer[PathEditor.TestAddin(29461)] = 31;
			currentTimer[PathEditor.TestAddin(29478)] = 32;
			currentTimer[PathEditor.TestAddin(29483)] = 33;
			currentTimer[PathEditor.TestAddin(29486)] = 34;
			currentTimer[PathEditor.TestAddin(29489)] = 35;
			currentTimer[PathEditor.TestAddin(29492)] = 36;
			currentTimer[PathEditor.TestAddin(29495)] = 37;
			currentTimer[PathEditor.TestAddin(29498)] = 38;
			currentTimer[PathEditor.TestAddin(29501)] = 39;
			currentTimer[PathEditor.TestAddin(29504)] = 40;
			currentTimer[PathEditor.TestAddin(29507)] = 41;
			currentTimer[PathEditor.TestAddin(29510)] = 42;
			currentTimer[PathEditor.TestAddin(29513)] = 43;
			currentTimer[PathEditor.TestAddin(29516)] = 44;
			currentTimer[PathEditor.TestAddin(29519)] = 45;
			currentTimer[PathEditor.TestAddin(29522)] = 46;
			currentTimer[PathEditor.TestAddin(29525)] = 47;
			currentTimer[PathEditor.TestAddin(29528)] = 48;
			currentTimer[PathEditor.TestAddin(29531)] = 49;
			currentTimer[PathEditor.TestAddin(29534)] = 50;
			currentTimer[PathEditor.TestAddin(29537)] = 51;
			currentTimer[PathEditor.TestAddin(29540)] = 52;
			currentTimer[PathEditor.TestAddin(29543)] = 53;
			currentTimer[PathEditor.TestAddin(29546)] = 54;
			currentTimer[PathEditor.TestAddin(29549)] = 55;
			currentTimer[PathEditor.TestAddin(28992)] = 56;
			currentTimer[PathEditor.TestAddin(29552)] = 57;
			currentTimer[PathEditor.TestAddin(29555)] = 58;
			currentTimer[PathEditor.TestAddin(29558)] = 59;
			currentTimer[PathEditor.TestAddin(29581)] = 60;
			currentTimer[PathEditor.TestAddin(29600)] = 61;
			currentTimer[PathEditor.TestAddin(29625)] = 62;
			currentTimer[PathEditor.TestAddin(29648)] = 63;
			currentTimer[PathEditor.TestAddin(30354)] = 64;
			currentTimer[PathEditor.TestAddin(29688)] = 65;
			currentTimer[PathEditor.TestAddin(29691)] = 66;
			currentTimer[PathEditor.TestAddin(29001)] = 67;
			currentTimer[PathEditor.TestAddin(29694)] = 68;
			currentTimer[PathEditor.TestAddin(29697)] = 69;
			currentTimer[PathEditor.TestAddin(29700)] = 70;
			currentTimer[PathEditor.TestAddin(29703)] = 71;
			currentTimer[PathEditor.TestAddin(29010)] = 72;
			currentTimer[PathEditor.TestAddin(29706)] = 73;
			currentTimer[PathEditor.TestAddin(29709)] = 74;
			currentTimer[PathEditor.TestAddin(29712)] = 75;
			currentTimer[PathEditor.TestAddin(28998)] = 76;
			currentTimer[PathEditor.TestAddin(28995)] = 77;
			currentTimer[PathEditor.TestAddin(29715)] = 78;
			currentTimer[PathEditor.TestAddin(29718)] = 79;
			currentTimer[PathEditor.TestAddin(29721)] = 80;
			currentTimer[PathEditor.TestAddin(29724)] = 81;
			currentTimer[PathEditor.TestAddin(29727)] = 82;
			currentTimer[PathEditor.TestAddin(29730)] = 83;
			currentTimer[PathEditor.TestAddin(29733)] = 84;
			currentTimer[PathEditor.TestAddin(29736)] = 85;
			currentTimer[PathEditor.TestAddin(29004)] = 86;
			currentTimer[PathEditor.TestAddin(29739)] = 87;
			currentTimer[PathEditor.TestAddin(29742)] = 88;
			currentTimer[PathEditor.TestAddin(29007)] = 89;
			currentTimer[PathEditor.TestAddin(29745)] = 90;
			currentTimer[PathEditor.TestAddin(29748)] = 91;
			currentTimer[PathEditor.TestAddin(29767)] = 92;
			currentTimer[PathEditor.TestAddin(29774)] = 93;
			currentTimer[PathEditor.TestAddin(29795)] = 94;
			// First of the seven writes with argument 30166 in this table. As in variableSet, each
			// later write replaces this value until index 125 is stored.
			currentTimer[PathEditor.TestAddin(30166)] = 95;
			currentTimer[PathEditor.TestAddin(36140)] = 96;
			// Replaces the 95 written two lines up with 97 for argument 30166.
			currentTimer[PathEditor.TestAddin(30166)] = 97;
			currentTimer[PathEditor.TestAddin(30179)] = 98;
			currentTimer[PathEditor.TestAddin(29887)] = 99;
			currentTimer[PathEditor.TestAddin(30208)] = 100;
			currentTimer[PathEditor.TestAddin(30289)] = 101;
			currentTimer[PathEditor.TestAddin(30086)] = 102;
			currentTimer[PathEditor.TestAddin(30099)] = 103;
			currentTimer[PathEditor.TestAddin(30376)] = 104;
			currentTimer[PathEditor.TestAddin(30306)] = 105;
			currentTimer[PathEditor.TestAddin(31400)] = 106;
			currentTimer[PathEditor.TestAddin(30007)] = 107;
			currentTimer[PathEditor.TestAddin(30608)] = 108;
			// Argument 30166 again, replacing 97 with 109; the writes at 111 and 112 follow
			// shortly after.
			currentTimer[PathEditor.TestAddin(30166)] = 109;
			currentTimer[PathEditor.TestAddin(31513)] = 110;
			// Two back-to-back writes for argument 30166: 111 is overwritten by 112 on the next
			// line.
			currentTimer[PathEditor.TestAddin(30166)] = 111;
			currentTimer[PathEditor.TestAddin(30166)] = 112;
			currentTimer[PathEditor.TestAddin(29669)] = 113;
			currentTimer[PathEditor.TestAddin(29171)] = 114;
			currentTimer[PathEditor.TestAddin(29955)] = 115;
			currentTimer[PathEditor.TestAddin(30233)] = 116;
			// Sixth write for argument 30166, storing 117 until the write at index 125.
			currentTimer[PathEditor.TestAddin(30166)] = 117;
			currentTimer[PathEditor.TestAddin(30073)] = 118;
			currentTimer[PathEditor.TestAddin(30541)] = 119;
			currentTimer[PathEditor.TestAddin(30397)] = 120;
			currentTimer[PathEditor.TestAddin(30761)] = 121;
			currentTimer[PathEditor.TestAddin(31865)] = 122;
			currentTimer[PathEditor.TestAddin(30034)] = 123;
			currentTimer[PathEditor.TestAddin(30686)] = 124;
			// Last write for argument 30166 in currentTimer, so 125 is what a lookup of that
			// string returns once the method completes.
			currentTimer[PathEditor.TestAddin(30166)] = 125;
			currentTimer[PathEditor.TestAddin(31978)] = 126;
			currentTimer[PathEditor.TestAddin(31494)] = 127;
			currentTimer[PathEditor.TestAddin(29816)] = 128;
			currentTimer[PathEditor.TestAddin(29837)] = 129;
			currentTimer[PathEditor.TestAddin(29846)] = 130;
			currentTimer[PathEditor.TestAddin(29915)] = 131;
			currentTimer[PathEditor.TestAddin(29880)] = 132;
			currentTimer[PathEditor.TestAddin(30866)] = 133;
			currentTimer[PathEditor.TestAddin(29900)] = 134;
			currentTimer[PathEditor.TestAddin(30451)] = 135;
			currentTimer[PathEditor.TestAddin(31042)] = 136;
			currentTimer[PathEditor.TestAddin(30559)] = 137;
			currentTimer[PathEditor.TestAddin(29980)] = 138;
			currentTimer[PathEditor.TestAddin(30735)] = 139;
			// Replaces the 13 stored for argument 29269 with 140, matching the final state of
			// variableSet for the same key.
			currentTimer[PathEditor.TestAddin(29269)] = 140;
			currentTimer[PathEditor.TestAddin(30959)] = 141;
			currentTimer[PathEditor.TestAddin(30408)] = 142;
			currentTimer[PathEditor.TestAddin(30885)] = 143;
			currentTimer[PathEditor.TestAddin(30802)] = 144;
			currentTimer[PathEditor.TestAddin(30936)] = 145;
			currentTimer[PathEditor.TestAddin(31015)] = 146;
			currentTimer[PathEditor.TestAddin(30365)] = 147;
			currentTimer[PathEditor.TestAddin(30756)] = 148;
			currentTimer[PathEditor.TestAddin(30147)] = 149;
			currentTimer[PathEditor.TestAddin(30118)] = 150;
			currentTimer[PathEditor.TestAddin(30477)] = 151;
			currentTimer[PathEditor.TestAddin(30712)] = 152;
			currentTimer[PathEditor.TestAddin(30613)] = 153;
			currentTimer[PathEditor.TestAddin(30260)] = 154;
			currentTimer[PathEditor.TestAddin(30832)] = 155;
			currentTimer[PathEditor.TestAddin(30787)] = 156;
			currentTimer[PathEditor.TestAddin(30909)] = 157;
			currentTimer[PathEditor.TestAddin(30329)] = 158;
			currentTimer[PathEditor.TestAddin(31116)] = 159;
			currentTimer[PathEditor.TestAddin(31061)] = 160;
			currentTimer[PathEditor.TestAddin(31074)] = 161;
			currentTimer[PathEditor.TestAddin(31140)] = 162;
			currentTimer[PathEditor.TestAddin(31097)] = 163;
			currentTimer[PathEditor.TestAddin(31129)] = 164;
			currentTimer[PathEditor.TestAddin(30554)] = 165;
			currentTimer[PathEditor.TestAddin(31153)] = 166;
			currentTimer[PathEditor.TestAddin(31225)] = 167;
			currentTimer[PathEditor.TestAddin(31170)] = 168;
			currentTimer[PathEditor.TestAddin(31183)] = 169;
			currentTimer[PathEditor.TestAddin(31206)] = 170;
			currentTimer[PathEditor.TestAddin(31293)] = 171;
			currentTimer[PathEditor.TestAddin(31238)] = 172;
			currentTimer[PathEditor.TestAddin(31251)] = 173;
			currentTimer[PathEditor.TestAddin(31274)] = 174;
			currentTimer[PathEditor.TestAddin(30780)] = 175;
			currentTimer[PathEditor.TestAddin(31306)] = 176;
			currentTimer[PathEditor.TestAddin(31374)] = 177;
			currentTimer[PathEditor.TestAddin(31319)] = 178;
			currentTimer[PathEditor.TestAddin(31332)] = 179;
			currentTimer[PathEditor.TestAddin(31387)] = 180;
			currentTimer[PathEditor.TestAddin(31355)] = 181;
			currentTimer[PathEditor.TestAddin(30998)] = 182;
			currentTimer[PathEditor.TestAddin(30595)] = 183;
			currentTimer[PathEditor.TestAddin(31468)] = 184;
			currentTimer[PathEditor.TestAddin(31413)] = 185;
			currentTimer[PathEditor.TestAddin(31426)] = 186;
			currentTimer[PathEditor.TestAddin(31449)] = 187;
			currentTimer[PathEditor.TestAddin(31481)] = 188;
			currentTimer[PathEditor.TestAddin(30821)] = 189;
			currentTimer[PathEditor.TestAddin(30691)] = 190;
			currentTimer[PathEditor.TestAddin(31581)] = 191;
			currentTimer[PathEditor.TestAddin(31526)] = 192;
			currentTimer[PathEditor.TestAddin(31539)] = 193;
			currentTimer[PathEditor.TestAddin(31605)] = 194;
			currentTimer[PathEditor.TestAddin(31562)] = 195;
			currentTimer[PathEditor.TestAddin(31594)] = 196;
			currentTimer[PathEditor.TestAddin(30638)] = 197;
			currentTimer[PathEditor.TestAddin(31618)] = 198;
			currentTimer[PathEditor.TestAddin(31690)] = 199;
			currentTimer[PathEditor.TestAddin(31635)] = 200;
			currentTimer[PathEditor.TestAddin(31648)] = 201;
			currentTimer[PathEditor.TestAddin(31671)] = 202;
			currentTimer[PathEditor.TestAddin(31758)] = 203;
			currentTimer[PathEditor.TestAddin(31703)] = 204;
			currentTimer[PathEditor.TestAddin(31716)] = 205;
			currentTimer[PathEditor.TestAddin(31739)] = 206;
			currentTimer[PathEditor.TestAddin(30991)] = 207;
			currentTimer[PathEditor.TestAddin(31771)] = 208;
			currentTimer[PathEditor.TestAddin(31839)] = 209;
			currentTimer[PathEditor.TestAddin(31784)] = 210;
			currentTimer[PathEditor.TestAddin(31797)] = 211;
			currentTimer[PathEditor.TestAddin(31852)] = 212;
			currentTimer[PathEditor.TestAddin(31820)] = 213;
			currentTimer[PathEditor.TestAddin(30853)] = 214;
			currentTimer[PathEditor.TestAddin(30673)] = 215;
			currentTimer[PathEditor.TestAddin(31933)] = 216;
			currentTimer[PathEditor.TestAddin(31878)] = 217;
			currentTimer[PathEditor.TestAddin(31891)] = 218;
			currentTimer[PathEditor.TestAddin(31914)] = 219;
			currentTimer[PathEditor.TestAddin(31946)] = 220;
			currentTimer[PathEditor.TestAddin(30898)] = 221;
			// Last index, 222, which ends the same 223 assignments as the first method. Nothing
			// runs after this line, so the table is complete once it executes.
			currentTimer[PathEditor.TestAddin(31959)] = 222;
		}
		/// <summary>
		/// Expression-bodied override that reads windowToken on every access. Arrays are reference
		/// types, so callers receive the same array object rather than a copy, and element changes
		/// made through either name are visible through the other. If windowToken is reassigned,
		/// later reads return the new array.
		/// </summary>
		internal override OtfEncodingRecordTable[] ResolveMenuItem => windowToken;
		#endregion
	}
}
