/*
 * Builds two static lookup tables that map strings returned by PathEditor.TestAddin to integer
 * positions. The file also has a constructor that sets two inherited size settings. ExtractQueue
 * fills childId and FindBitmap fills captionSet. Both run the same 223 assignments, with the same
 * arguments, in the same order, storing the values 0 through 222 by statement position, so the two
 * tables end up equal whenever TestAddin gives the same string for the same argument. Each builder
 * puts a new dictionary in its field rather than clearing the old one. Both fields start null, so
 * any lookup through either table needs its builder to have run first.
 */
namespace MivaFen.Render.Mono
{
	#pragma warning disable 436
    /// <summary>
    /// Derives from DirectoryOptions, through which it gets the two size members the constructor
    /// sets. The class adds only static state: the tables below belong to the type, every instance
    /// sees the same two tables, and creating an instance neither builds nor resets them.
    /// </summary>
    internal class PluginInvoker : DirectoryOptions
    {
        /// <summary>
        /// Maps TestAddin strings to integers from 0 to 222. In this class only ExtractQueue fills
        /// it, and it stays null until that runs. Keys use the default string comparer, which is
        /// ordinal and case-sensitive, so a key that differs only in letter case is not found.
        /// Reading a missing key through the indexer throws KeyNotFoundException, while TryGetValue
        /// returns false and leaves the out value at 0.
        /// </summary>
        private static System.Collections.Generic.Dictionary<string, int> childId;

        /// <summary>
        /// A second table with the same shape, filled only by FindBitmap. It is a separate
        /// Dictionary instance from childId, so adding, changing or removing an entry in one leaves
        /// the other untouched, even when their contents match after both builds.
        /// </summary>
        private static System.Collections.Generic.Dictionary<string, int> captionSet;

		/// <summary>
		/// Takes no arguments, so every instance starts with the same two sizes, and any other
		/// values must be assigned after construction. It does nothing else, and in particular it
		/// does not call either static builder.
		/// </summary>
		internal PluginInvoker()
		{
            // dataCache is declared by no member of this class, so the assignment lands on a
            // member inherited through DirectoryOptions. The value 2048 is eight times the 256 set
            // on the next line.
            this.dataCache = 2048;
            // AllocateOptions is likewise inherited. Neither assignment here reads the other
            // member, so each instance ends construction with 2048 and 256 whatever order the two
            // lines are in.
            this.AllocateOptions = 256;

		}

        #region Static methods
        /// <summary>
        /// Builds childId from scratch by creating a new dictionary and running 223 indexer
        /// assignments. The n-th statement, counting from zero, stores n under the string TestAddin
        /// returns for that statement's argument. The indexer setter adds a missing key and
        /// replaces the value of an existing key without throwing, so a repeated key ends with the
        /// value of its last assignment. Calling the method again runs all 223 TestAddin calls
        /// again and swaps in a new table, while code that kept the old reference still sees the
        /// old table.
        /// </summary>
        private static void ExtractQueue()
        {
            // The field points at the new, empty dictionary before any entry goes in. If TestAddin
            // throws partway through, childId keeps the partly filled table rather than the
            // previous table or null. The dictionary starts at default capacity and grows as
            // entries are added.
            childId = new System.Collections.Generic.Dictionary<string, int>();
            // Value 0 for the first statement. If TestAddin returned null here or on any later
            // line, the indexer would throw ArgumentNullException, because Dictionary keys cannot
            // be null, and every entry after that point would be missing.
            childId[PathEditor.TestAddin(29062)] = 0;
            childId[PathEditor.TestAddin(29073)] = 1;
            childId[PathEditor.TestAddin(29086)] = 2;
            childId[PathEditor.TestAddin(29103)] = 3;
            childId[PathEditor.TestAddin(29124)] = 4;
            childId[PathEditor.TestAddin(29137)] = 5;
            childId[PathEditor.TestAddin(29152)] = 6;
            childId[PathEditor.TestAddin(29932)] = 7;
            childId[PathEditor.TestAddin(29192)] = 8;
            childId[PathEditor.TestAddin(29211)] = 9;
            childId[PathEditor.TestAddin(29232)] = 10;
            childId[PathEditor.TestAddin(29249)] = 11;
            childId[PathEditor.TestAddin(29258)] = 12;
            // Argument 29269 is used again later with value 140. If TestAddin returns equal
            // strings for equal arguments, that later line replaces this 13, and after the build
            // no key maps to 13.
            childId[PathEditor.TestAddin(29269)] = 13;
            childId[PathEditor.TestAddin(29282)] = 14;
            childId[PathEditor.TestAddin(29295)] = 15;
            childId[PathEditor.TestAddin(29306)] = 16;
            childId[PathEditor.TestAddin(29315)] = 17;
            childId[PathEditor.TestAddin(29322)] = 18;
            childId[PathEditor.TestAddin(29329)] = 19;
            childId[PathEditor.TestAddin(29340)] = 20;
            childId[PathEditor.TestAddin(29349)] = 21;
            childId[PathEditor.TestAddin(29358)] = 22;
            childId[PathEditor.TestAddin(29365)] = 23;
            childId[PathEditor.TestAddin(29376)] = 24;
            childId[PathEditor.TestAddin(29387)] = 25;
            childId[PathEditor.TestAddin(29396)] = 26;
            childId[PathEditor.TestAddin(29407)] = 27;
            childId[PathEditor.TestAddin(29426)] = 28;
            childId[PathEditor.TestAddin(29435)] = 29;
            childId[PathEditor.TestAddin(29446)] = 30;
            childId[PathEditor.TestAddin(29461)] = 31;
            childId[PathEditor.TestAddin(29478)] = 32;
            childId[PathEditor.TestAddin(29483)] = 33;
            childId[PathEditor.TestAddin(29486)] = 34;
            childId[PathEditor.TestAddin(29489)] = 35;
            childId[PathEditor.TestAddin(29492)] = 36;
            childId[PathEditor.TestAddin(29495)] = 37;
            childId[PathEditor.TestAddin(29498)] = 38;
            childId[PathEditor.TestAddin(29501)] = 39;
            childId[PathEditor.TestAddin(29504)] = 40;
            childId[PathEditor.TestAddin(29507)] = 41;
            childId[PathEditor.TestAddin(29510)] = 42;
            childId[PathEditor.TestAddin(29513)] = 43;
            childId[PathEditor.TestAddin(29516)] = 44;
            childId[PathEditor.TestAddin(29519)] = 45;
            childId[PathEditor.TestAddin(29522)] = 46;
            childId[PathEditor.TestAddin(29525)] = 47;
            childId[PathEditor.TestAddin(29528)] = 48;
            childId[PathEditor.TestAddin(29531)] = 49;
            childId[PathEditor.TestAddin(29534)] = 50;
            childId[PathEditor.TestAddin(29537)] = 51;
            childId[PathEditor.TestAddin(29540)] = 52;
            childId[PathEditor.TestAddin(29543)] = 53;
            childId[PathEditor.TestAddin(29546)] = 54;
            childId[PathEditor.TestAddin(29549)] = 55;
            // Values follow statement order, not argument order. Argument 28992 is smaller than
            // every argument before it yet gets 56, so the integer for a key cannot be worked out
            // from the size of its argument.
            childId[PathEditor.TestAddin(28992)] = 56;
            childId[PathEditor.TestAddin(29552)] = 57;
            childId[PathEditor.TestAddin(29555)] = 58;
            childId[PathEditor.TestAddin(29558)] = 59;
            childId[PathEditor.TestAddin(29581)] = 60;
            childId[PathEditor.TestAddin(29600)] = 61;
            childId[PathEditor.TestAddin(29625)] = 62;
            childId[PathEditor.TestAddin(29648)] = 63;
            childId[PathEditor.TestAddin(30354)] = 64;
            childId[PathEditor.TestAddin(29688)] = 65;
            childId[PathEditor.TestAddin(29691)] = 66;
            childId[PathEditor.TestAddin(29001)] = 67;
            childId[PathEditor.TestAddin(29694)] = 68;
            childId[PathEditor.TestAddin(29697)] = 69;
            childId[PathEditor.TestAddin(29700)] = 70;
            childId[PathEditor.TestAddin(29703)] = 71;
            childId[PathEditor.TestAddin(29010)] = 72;
            childId[PathEditor.TestAddin(29706)] = 73;
            childId[PathEditor.TestAddin(29709)] = 74;
            childId[PathEditor.TestAddin(29712)] = 75;
            childId[PathEditor.TestAddin(28998)] = 76;
            childId[PathEditor.TestAddin(28995)] = 77;
            childId[PathEditor.TestAddin(29715)] = 78;
            childId[PathEditor.TestAddin(29718)] = 79;
            childId[PathEditor.TestAddin(29721)] = 80;
            childId[PathEditor.TestAddin(29724)] = 81;
            childId[PathEditor.TestAddin(29727)] = 82;
            childId[PathEditor.TestAddin(29730)] = 83;
            childId[PathEditor.TestAddin(29733)] = 84;
            childId[PathEditor.TestAddin(29736)] = 85;
            childId[PathEditor.TestAddin(29004)] = 86;
            childId[PathEditor.TestAddin(29739)] = 87;
            childId[PathEditor.TestAddin(29742)] = 88;
            childId[PathEditor.TestAddin(29007)] = 89;
            childId[PathEditor.TestAddin(29745)] = 90;
            childId[PathEditor.TestAddin(29748)] = 91;
            childId[PathEditor.TestAddin(29767)] = 92;
            childId[PathEditor.TestAddin(29774)] = 93;
            childId[PathEditor.TestAddin(29795)] = 94;
            // The first of seven assignments that use argument 30166, with the values 95, 97, 109,
            // 111, 112, 117 and 125. When equal arguments give equal strings, each of these
            // replaces the value before it, so the key holds 125 after the build, and 95, 97, 109,
            // 111, 112 and 117 are held by no key.
            childId[PathEditor.TestAddin(30166)] = 95;
            childId[PathEditor.TestAddin(36140)] = 96;
            childId[PathEditor.TestAddin(30166)] = 97;
            childId[PathEditor.TestAddin(30179)] = 98;
            childId[PathEditor.TestAddin(29887)] = 99;
            childId[PathEditor.TestAddin(30208)] = 100;
            childId[PathEditor.TestAddin(30289)] = 101;
            childId[PathEditor.TestAddin(30086)] = 102;
            childId[PathEditor.TestAddin(30099)] = 103;
            childId[PathEditor.TestAddin(30376)] = 104;
            childId[PathEditor.TestAddin(30306)] = 105;
            childId[PathEditor.TestAddin(31400)] = 106;
            childId[PathEditor.TestAddin(30007)] = 107;
            childId[PathEditor.TestAddin(30608)] = 108;
            childId[PathEditor.TestAddin(30166)] = 109;
            childId[PathEditor.TestAddin(31513)] = 110;
            childId[PathEditor.TestAddin(30166)] = 111;
            childId[PathEditor.TestAddin(30166)] = 112;
            childId[PathEditor.TestAddin(29669)] = 113;
            childId[PathEditor.TestAddin(29171)] = 114;
            childId[PathEditor.TestAddin(29955)] = 115;
            childId[PathEditor.TestAddin(30233)] = 116;
            childId[PathEditor.TestAddin(30166)] = 117;
            childId[PathEditor.TestAddin(30073)] = 118;
            childId[PathEditor.TestAddin(30541)] = 119;
            childId[PathEditor.TestAddin(30397)] = 120;
            childId[PathEditor.TestAddin(30761)] = 121;
            childId[PathEditor.TestAddin(31865)] = 122;
            childId[PathEditor.TestAddin(30034)] = 123;
            childId[PathEditor.TestAddin(30686)] = 124;
            // The last assignment that uses argument 30166, so 125 is the value that key keeps.
            // Deleting this line would leave the key at 117, from the earlier assignment that uses
            // the same argument.
            childId[PathEditor.TestAddin(30166)] = 125;
            childId[PathEditor.TestAddin(31978)] = 126;
            childId[PathEditor.TestAddin(31494)] = 127;
            childId[PathEditor.TestAddin(29816)] = 128;
            childId[PathEditor.TestAddin(29837)] = 129;
            childId[PathEditor.TestAddin(29846)] = 130;
            childId[PathEditor.TestAddin(29915)] = 131;
            childId[PathEditor.TestAddin(29880)] = 132;
            childId[PathEditor.TestAddin(30866)] = 133;
            childId[PathEditor.TestAddin(29900)] = 134;
            childId[PathEditor.TestAddin(30451)] = 135;
            childId[PathEditor.TestAddin(31042)] = 136;
            childId[PathEditor.TestAddin(30559)] = 137;
            childId[PathEditor.TestAddin(29980)] = 138;
            childId[PathEditor.TestAddin(30735)] = 139;
            // The second assignment that uses argument 29269, after the one storing 13. Because it
            // comes later, the key ends at 140. Swapping the order of the two lines would leave 13
            // in the table instead.
            childId[PathEditor.TestAddin(29269)] = 140;
            childId[PathEditor.TestAddin(30959)] = 141;
            childId[PathEditor.TestAddin(30408)] = 142;
            childId[PathEditor.TestAddin(30885)] = 143;
            childId[PathEditor.TestAddin(30802)] = 144;
            childId[PathEditor.TestAddin(30936)] = 145;
            childId[PathEditor.TestAddin(31015)] = 146;
            childId[PathEditor.TestAddin(30365)] = 147;
            childId[PathEditor.TestAddin(30756)] = 148;
            childId[PathEditor.TestAddin(30147)] = 149;
            childId[PathEditor.TestAddin(30118)] = 150;
            childId[PathEditor.TestAddin(30477)] = 151;
            childId[PathEditor.TestAddin(30712)] = 152;
            childId[PathEditor.TestAddin(30613)] = 153;
            childId[PathEditor.TestAddin(30260)] = 154;
            childId[PathEditor.TestAddin(30832)] = 155;
            childId[PathEditor.TestAddin(30787)] = 156;
            childId[PathEditor.TestAddin(30909)] = 157;
            childId[PathEditor.TestAddin(30329)] = 158;
            childId[PathEditor.TestAddin(31116)] = 159;
            childId[PathEditor.TestAddin(31061)] = 160;
            childId[PathEditor.TestAddin(31074)] = 161;
            childId[PathEditor.TestAddin(31140)] = 162;
            childId[PathEditor.TestAddin(31097)] = 163;
            childId[PathEditor.TestAddin(31129)] = 164;
            childId[PathEditor.TestAddin(30554)] = 165;
            childId[PathEditor.TestAddin(31153)] = 166;
            childId[PathEditor.TestAddin(31225)] = 167;
            childId[PathEditor.TestAddin(31170)] = 168;
            childId[PathEditor.TestAddin(31183)] = 169;
            childId[PathEditor.TestAddin(31206)] = 170;
            childId[PathEditor.TestAddin(31293)] = 171;
            childId[PathEditor.TestAddin(31238)] = 172;
            childId[PathEditor.TestAddin(31251)] = 173;
            childId[PathEditor.TestAddin(31274)] = 174;
            childId[PathEditor.TestAddin(30780)] = 175;
            childId[PathEditor.TestAddin(31306)] = 176;
            childId[PathEditor.TestAddin(31374)] = 177;
            childId[PathEditor.TestAddin(31319)] = 178;
            childId[PathEditor.TestAddin(31332)] = 179;
            childId[PathEditor.TestAddin(31387)] = 180;
            childId[PathEditor.TestAddin(31355)] = 181;
            childId[PathEditor.TestAddin(30998)] = 182;
            childId[PathEditor.TestAddin(30595)] = 183;
            childId[PathEditor.TestAddin(31468)] = 184;
            childId[PathEditor.TestAddin(31413)] = 185;
            childId[PathEditor.TestAddin(31426)] = 186;
            childId[PathEditor.TestAddin(31449)] = 187;
            childId[PathEditor.TestAddin(31481)] = 188;
            childId[PathEditor.TestAddin(30821)] = 189;
            childId[PathEditor.TestAddin(30691)] = 190;
            childId[PathEditor.TestAddin(31581)] = 191;
            childId[PathEditor.TestAddin(31526)] = 192;
            childId[PathEditor.TestAddin(31539)] = 193;
            childId[PathEditor.TestAddin(31605)] = 194;
            childId[PathEditor.TestAddin(31562)] = 195;
            childId[PathEditor.TestAddin(31594)] = 196;
            childId[PathEditor.TestAddin(30638)] = 197;
            childId[PathEditor.TestAddin(31618)] = 198;
            childId[PathEditor.TestAddin(31690)] = 199;
            childId[PathEditor.TestAddin(31635)] = 200;
            childId[PathEditor.TestAddin(31648)] = 201;
            childId[PathEditor.TestAddin(31671)] = 202;
            childId[PathEditor.TestAddin(31758)] = 203;
            childId[PathEditor.TestAddin(31703)] = 204;
            childId[PathEditor.TestAddin(31716)] = 205;
            childId[PathEditor.TestAddin(31739)] = 206;
            childId[PathEditor.TestAddin(30991)] = 207;
            childId[PathEditor.TestAddin(31771)] = 208;
            childId[PathEditor.TestAddin(31839)] = 209;
            childId[PathEditor.TestAddin(31784)] = 210;
            childId[PathEditor.TestAddin(31797)] = 211;
            childId[PathEditor.TestAddin(31852)] = 212;
            childId[PathEditor.TestAddin(31820)] = 213;
            childId[PathEditor.TestAddin(30853)] = 214;
            childId[PathEditor.TestAddin(30673)] = 215;
            childId[PathEditor.TestAddin(31933)] = 216;
            childId[PathEditor.TestAddin(31878)] = 217;
            childId[PathEditor.TestAddin(31891)] = 218;
            childId[PathEditor.TestAddin(31914)] = 219;
            childId[PathEditor.TestAddin(31946)] = 220;
            childId[PathEditor.TestAddin(30898)] = 221;
            // The last statement, with value 222. The method runs 223 assignments, but the repeats
            // on 30166 (six extra) and 29269 (one extra) leave 216 distinct arguments. So childId
            // ends with at most 216 entries, and fewer if different arguments give the same
            // string.
            childId[PathEditor.TestAddin(31959)] = 222;
        }
        
        /// <summary>
        /// Builds captionSet the same way ExtractQueue builds childId, with the same arguments, the
        /// same values and the same order. The same last-assignment rule therefore applies to the
        /// repeated arguments 30166 and 29269. The two lists are written out separately, so an
        /// entry changed in one method does not reach the other table. The tables stay equal only
        /// if both lists are edited in step.
        /// </summary>
        private static void FindBitmap()
        {
            // As in ExtractQueue, the field is replaced before filling. An exception from
            // TestAddin partway through leaves captionSet holding only the entries added up to
            // that point, and the previous table is no longer reachable through the field.
            captionSet = new System.Collections.Generic.Dictionary<string, int>();
            // TestAddin is called again for the same arguments ExtractQueue already used. Nothing
            // is shared between the two builds, so each table costs its own 223 calls, and neither
            // table is filled by calling the other builder.
            captionSet[PathEditor.TestAddin(29062)] = 0;
            captionSet[PathEditor.TestAddin(29073)] = 1;
            captionSet[PathEditor.TestAddin(29086)] = 2;
            captionSet[PathEditor.TestAddin(29103)] = 3;
            captionSet[PathEditor.TestAddin(29124)] = 4;
            captionSet[PathEditor.TestAddin(29137)] = 5;
            captionSet[PathEditor.TestAddin(29152)] = 6;
            captionSet[PathEditor.TestAddin(29932)] = 7;
            captionSet[PathEditor.TestAddin(29192)] = 8;
            captionSet[PathEditor.TestAddin(29211)] = 9;
            captionSet[PathEditor.TestAddin(29232)] = 10;
            captionSet[PathEditor.TestAddin(29249)] = 11;
            captionSet[PathEditor.TestAddin(29258)] = 12;
            captionSet[PathEditor.TestAddin(29269)] = 13;
            captionSet[PathEditor.TestAddin(29282)] = 14;
            captionSet[PathEditor.TestAddin(29295)] = 15;
            captionSet[PathEditor.TestAddin(29306)] = 16;
            captionSet[PathEditor.TestAddin(29315)] = 17;
            captionSet[PathEditor.TestAddin(29322)] = 18;
            captionSet[PathEditor.TestAddin(29329)] = 19;
            captionSet[PathEditor.TestAddin(29340)] = 20;
            captionSet[PathEditor.TestAddin(29349)] = 21;
            captionSet[PathEditor.TestAddin(29358)] = 22;
            captionSet[PathEditor.TestAddin(29365)] = 23;
            captionSet[PathEditor.TestAddin(29376)] = 24;
            captionSet[PathEditor.TestAddin(29387)] = 25;
            captionSet[PathEditor.TestAddin(29396)] = 26;
            captionSet[PathEditor.TestAddin(29407)] = 27;
            captionSet[PathEditor.TestAddin(29426)] = 28;
            captionSet[PathEditor.TestAddin(29435)] = 29;
            captionSet[PathEditor.TestAddin(29446)] = 30;
            captionSet[PathEditor.TestAddin(29461)] = 31;
            captionSet[PathEditor.TestAddin(29478)] = 32;
            captionSet[PathEditor.TestAddin(29483)] = 33;
            captionSet[PathEditor.TestAddin(29486)] = 34;
            captionSet[PathEditor.TestAddin(29489)] = 35;
            captionSet[PathEditor.TestAddin(29492)] = 36;
            captionSet[PathEditor.TestAddin(29495)] = 37;
            captionSet[PathEditor.TestAddin(29498)] = 38;
            captionSet[PathEditor.TestAddin(29501)] = 39;
            captionSet[PathEditor.TestAddin(29504)] = 40;
            captionSet[PathEditor.TestAddin(29507)] = 41;
            captionSet[PathEditor.TestAddin(29510)] = 42;
            captionSet[PathEditor.TestAddin(29513)] = 43;
            captionSet[PathEditor.TestAddin(29516)] = 44;
            captionSet[PathEditor.TestAddin(29519)] = 45;
            captionSet[PathEditor.TestAddin(29522)] = 46;
            captionSet[PathEditor.TestAddin(29525)] = 47;
            captionSet[PathEditor.TestAddin(29528)] = 48;
            captionSet[PathEditor.TestAddin(29531)] = 49;
            captionSet[PathEditor.TestAddin(29534)] = 50;
            captionSet[PathEditor.TestAddin(29537)] = 51;
            captionSet[PathEditor.TestAddin(29540)] = 52;
            captionSet[PathEditor.TestAddin(29543)] = 53;
            captionSet[PathEditor.TestAddin(29546)] = 54;
            captionSet[PathEditor.TestAddin(29549)] = 55;
            captionSet[PathEditor.TestAddin(28992)] = 56;
            captionSet[PathEditor.TestAddin(29552)] = 57;
            captionSet[PathEditor.TestAddin(29555)] = 58;
            captionSet[PathEditor.TestAddin(29558)] = 59;
            captionSet[PathEditor.TestAddin(29581)] = 60;
            captionSet[PathEditor.TestAddin(29600)] = 61;
            captionSet[PathEditor.TestAddin(29625)] = 62;
            captionSet[PathEditor.TestAddin(29648)] = 63;
            captionSet[PathEditor.TestAddin(30354)] = 64;
            captionSet[PathEditor.TestAddin(29688)] = 65;
            captionSet[PathEditor.TestAddin(29691)] = 66;
            captionSet[PathEditor.TestAddin(29001)] = 67;
            captionSet[PathEditor.TestAddin(29694)] = 68;
            captionSet[PathEditor.TestAddin(29697)] = 69;
            captionSet[PathEditor.TestAddin(29700)] = 70;
            captionSet[PathEditor.TestAddin(29703)] = 71;
            captionSet[PathEditor.TestAddin(29010)] = 72;
            captionSet[PathEditor.TestAddin(29706)] = 73;
            captionSet[PathEditor.TestAddin(29709)] = 74;
            captionSet[PathEditor.TestAddin(29712)] = 75;
            captionSet[PathEditor.TestAddin(28998)] = 76;
            captionSet[PathEditor.TestAddin(28995)] = 77;
            captionSet[PathEditor.TestAddin(29715)] = 78;
            captionSet[PathEditor.TestAddin(29718)] = 79;
            captionSet[PathEditor.TestAddin(29721)] = 80;
            captionSet[PathEditor.TestAddin(29724)] = 81;
            captionSet[PathEditor.TestAddin(29727)] = 82;
            captionSet[PathEditor.TestAddin(29730)] = 83;
            captionSet[PathEditor.TestAddin(29733)] = 84;
            captionSet[PathEditor.TestAddin(29736)] = 85;
            captionSet[PathEditor.TestAddin(29004)] = 86;
            captionSet[PathEditor.TestAddin(29739)] = 87;
            captionSet[PathEditor.TestAddin(29742)] = 88;
            captionSet[PathEditor.TestAddin(29007)] = 89;
            captionSet[PathEditor.TestAddin(29745)] = 90;
            captionSet[PathEditor.TestAddin(29748)] = 91;
            captionSet[PathEditor.TestAddin(29767)] = 92;
            captionSet[PathEditor.TestAddin(29774)] = 93;
            captionSet[PathEditor.TestAddin(29795)] = 94;
            // In this table the run on argument 30166 likewise collapses values 95 through 125 to
            // the last one, 125, when equal arguments give equal strings. The key's final value is
            // decided by whichever of its seven lines comes last.
            captionSet[PathEditor.TestAddin(30166)] = 95;
            captionSet[PathEditor.TestAddin(36140)] = 96;
            captionSet[PathEditor.TestAddin(30166)] = 97;
            captionSet[PathEditor.TestAddin(30179)] = 98;
            captionSet[PathEditor.TestAddin(29887)] = 99;
            captionSet[PathEditor.TestAddin(30208)] = 100;
            captionSet[PathEditor.TestAddin(30289)] = 101;
            captionSet[PathEditor.TestAddin(30086)] = 102;
            captionSet[PathEditor.TestAddin(30099)] = 103;
            captionSet[PathEditor.TestAddin(30376)] = 104;
            captionSet[PathEditor.TestAddin(30306)] = 105;
            captionSet[PathEditor.TestAddin(31400)] = 106;
            captionSet[PathEditor.TestAddin(30007)] = 107;
            captionSet[PathEditor.TestAddin(30608)] = 108;
            captionSet[PathEditor.TestAddin(30166)] = 109;
            captionSet[PathEditor.TestAddin(31513)] = 110;
            captionSet[PathEditor.TestAddin(30166)] = 111;
            captionSet[PathEditor.TestAddin(30166)] = 112;
            captionSet[PathEditor.TestAddin(29669)] = 113;
            captionSet[PathEditor.TestAddin(29171)] = 114;
            captionSet[PathEditor.TestAddin(29955)] = 115;
            captionSet[PathEditor.TestAddin(30233)] = 116;
            captionSet[PathEditor.TestAddin(30166)] = 117;
            captionSet[PathEditor.TestAddin(30073)] = 118;
            captionSet[PathEditor.TestAddin(30541)] = 119;
            captionSet[PathEditor.TestAddin(30397)] = 120;
            captionSet[PathEditor.TestAddin(30761)] = 121;
            captionSet[PathEditor.TestAddin(31865)] = 122;
            captionSet[PathEditor.TestAddin(30034)] = 123;
            captionSet[PathEditor.TestAddin(30686)] = 124;
            captionSet[PathEditor.TestAddin(30166)] = 125;
            captionSet[PathEditor.TestAddin(31978)] = 126;
            captionSet[PathEditor.TestAddin(31494)] = 127;
            captionSet[PathEditor.TestAddin(29816)] = 128;
            captionSet[PathEditor.TestAddin(29837)] = 129;
            captionSet[PathEditor.TestAddin(29846)] = 130;
            captionSet[PathEditor.TestAddin(29915)] = 131;
            captionSet[PathEditor.TestAddin(29880)] = 132;
            captionSet[PathEditor.TestAddin(30866)] = 133;
            captionSet[PathEditor.TestAddin(29900)] = 134;
            captionSet[PathEditor.TestAddin(30451)] = 135;
            captionSet[PathEditor.TestAddin(31042)] = 136;
            captionSet[PathEditor.TestAddin(30559)] = 137;
            captionSet[PathEditor.TestAddin(29980)] = 138;
            captionSet[PathEditor.TestAddin(30735)] = 139;
            // Replaces the 13 stored earlier for argument 29269, so under the same equal-string
            // condition a search of captionSet's values for 13 finds nothing.
            captionSet[PathEditor.TestAddin(29269)] = 140;
            captionSet[PathEditor.TestAddin(30959)] = 141;
            captionSet[PathEditor.TestAddin(30408)] = 142;
            captionSet[PathEditor.TestAddin(30885)] = 143;
            captionSet[PathEditor.TestAddin(30802)] = 144;
            captionSet[PathEditor.TestAddin(30936)] = 145;
            captionSet[PathEditor.TestAddin(31015)] = 146;
            captionSet[PathEditor.TestAddin(30365)] = 147;
            captionSet[PathEditor.TestAddin(30756)] = 148;
            captionSet[PathEditor.TestAddin(30147)] = 149;
            captionSet[PathEditor.TestAddin(30118)] = 150;
            captionSet[PathEditor.TestAddin(30477)] = 151;
            captionSet[PathEditor.TestAddin(30712)] = 152;
            captionSet[PathEditor.TestAddin(30613)] = 153;
            captionSet[PathEditor.TestAddin(30260)] = 154;
            captionSet[PathEditor.TestAddin(30832)] = 155;
            captionSet[PathEditor.TestAddin(30787)] = 156;
            captionSet[PathEditor.TestAddin(30909)] = 157;
            captionSet[PathEditor.TestAddin(30329)] = 158;
            captionSet[PathEditor.TestAddin(31116)] = 159;
            captionSet[PathEditor.TestAddin(31061)] = 160;
            captionSet[PathEditor.TestAddin(31074)] = 161;
            captionSet[PathEditor.TestAddin(31140)] = 162;
            captionSet[PathEditor.TestAddin(31097)] = 163;
            captionSet[PathEditor.TestAddin(31129)] = 164;
            captionSet[PathEditor.TestAddin(30554)] = 165;
            captionSet[PathEditor.TestAddin(31153)] = 166;
            captionSet[PathEditor.TestAddin(31225)] = 167;
            captionSet[PathEditor.TestAddin(31170)] = 168;
            captionSet[PathEditor.TestAddin(31183)] = 169;
            captionSet[PathEditor.TestAddin(31206)] = 170;
            captionSet[PathEditor.TestAddin(31293)] = 171;
            captionSet[PathEditor.TestAddin(31238)] = 172;
            captionSet[PathEditor.TestAddin(31251)] = 173;
            captionSet[PathEditor.TestAddin(31274)] = 174;
            captionSet[PathEditor.TestAddin(30780)] = 175;
            captionSet[PathEditor.TestAddin(31306)] = 176;
            captionSet[PathEditor.TestAddin(31374)] = 177;
            captionSet[PathEditor.TestAddin(31319)] = 178;
            captionSet[PathEditor.TestAddin(31332)] = 179;
            captionSet[PathEditor.TestAddin(31387)] = 180;
            captionSet[PathEditor.TestAddin(31355)] = 181;
            captionSet[PathEditor.TestAddin(30998)] = 182;
            captionSet[PathEditor.TestAddin(30595)] = 183;
            captionSet[PathEditor.TestAddin(31468)] = 184;
            captionSet[PathEditor.TestAddin(31413)] = 185;
            captionSet[PathEditor.TestAddin(31426)] = 186;
            captionSet[PathEditor.TestAddin(31449)] = 187;
            captionSet[PathEditor.TestAddin(31481)] = 188;
            captionSet[PathEditor.TestAddin(30821)] = 189;
            captionSet[PathEditor.TestAddin(30691)] = 190;
            captionSet[PathEditor.TestAddin(31581)] = 191;
            captionSet[PathEditor.TestAddin(31526)] = 192;
            captionSet[PathEditor.TestAddin(31539)] = 193;
            captionSet[PathEditor.TestAddin(31605)] = 194;
            captionSet[PathEditor.TestAddin(31562)] = 195;
            captionSet[PathEditor.TestAddin(31594)] = 196;
            captionSet[PathEditor.TestAddin(30638)] = 197;
            captionSet[PathEditor.TestAddin(31618)] = 198;
            captionSet[PathEditor.TestAddin(31690)] = 199;
            captionSet[PathEditor.TestAddin(31635)] = 200;
            captionSet[PathEditor.TestAddin(31648)] = 201;
            captionSet[PathEditor.TestAddin(31671)] = 202;
            captionSet[PathEditor.TestAddin(31758)] = 203;
            captionSet[PathEditor.TestAddin(31703)] = 204;
            captionSet[PathEditor.TestAddin(31716)] = 205;
            captionSet[PathEditor.TestAddin(31739)] = 206;
            captionSet[PathEditor.TestAddin(30991)] = 207;
            captionSet[PathEditor.TestAddin(31771)] = 208;
            captionSet[PathEditor.TestAddin(31839)] = 209;
            captionSet[PathEditor.TestAddin(31784)] = 210;
            captionSet[PathEditor.TestAddin(31797)] = 211;
            captionSet[PathEditor.TestAddin(31852)] = 212;
            captionSet[PathEditor.TestAddin(31820)] = 213;
            captionSet[PathEditor.TestAddin(30853)] = 214;
            captionSet[PathEditor.TestAddin(30673)] = 215;
            captionSet[PathEditor.TestAddin(31933)] = 216;
            captionSet[PathEditor.TestAddin(31878)] = 217;
            captionSet[PathEditor.TestAddin(31891)] = 218;
            captionSet[PathEditor.TestAddin(31914)] = 219;
            captionSet[PathEditor.TestAddin(31946)] = 220;
            captionSet[PathEditor.TestAddin(30898)] = 221;
            // The final entry, 222. Under the equal-string condition, the stored values run from 0
            // to 222 with gaps at 13, 95, 97, 109, 111, 112 and 117, exactly as in childId.
            captionSet[PathEditor.TestAddin(31959)] = 222;
        }
        #endregion
    }
}
