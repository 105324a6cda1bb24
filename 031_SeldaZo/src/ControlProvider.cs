/*
 * Builds two lookup tables from strings to integer positions, fontHandle and versionList, in a
 * partial class derived from AddinScope. Each table is filled by calling
 * DomainResolver.SearchEditor with a fixed integer argument and storing the returned string as a
 * key whose value is its place in the sequence, 0 through 222. DisconnectView and NavigateTextFile
 * run the same argument sequence with the same values. If SearchEditor returns the same string for
 * the same argument, the two tables end with equal contents. The instance constructor only sets
 * two fields and does not build either table, so the tables exist only after their static builder
 * has run.
 */
namespace SeldaZo
{
    internal partial class ControlProvider : AddinScope
    {
        /// <summary>
        /// Runs once per new instance and sets two inherited or partial-class fields to fixed
        /// values. It does not touch fontHandle or versionList, which are static and filled only by
        /// DisconnectView and NavigateTextFile.
        /// </summary>
        internal ControlProvider()
        {
            // The value 2048 is 2 to the 11th power, and 256 on the next line is 2 to the 8th.
            // Only the numbers are shown here, so a change must be checked against the code that
            // reads these fields.
            outputHandle = 2048;
            // Assigned after outputHandle. The two assignments do not depend on each other, so
            // their order has no effect here.
            HideDrive = 256;
        }
        /// <summary>
        /// Rebuilds fontHandle from scratch by writing 223 entries whose keys come from
        /// DomainResolver.SearchEditor and whose values run 0 to 222 in source order. Because it
        /// uses the indexer rather than Add, a repeated key does not throw. It overwrites the
        /// earlier value, so the last write for a key wins. With the default string comparer, keys
        /// match by exact ordinal equality, and a null key from SearchEditor would throw
        /// ArgumentNullException. The method returns nothing, and the table is reached only through
        /// the static field.
        /// </summary>
        static void DisconnectView()
        {
            // Assigns a new, empty dictionary before any entries are written, so a second call
            // discards every entry from the first instead of merging with it. Code that kept the
            // old reference keeps the old table. The default comparer makes lookups
            // case-sensitive.
            fontHandle = new System.Collections.Generic.Dictionary<string, int>();
            // Value 0 starts the sequence, and each following line adds one. The value equals the
            // line's position among the 223 writes, not anything derived from the argument. For
            // example, the argument 31891 is paired with 0 only because it comes first.
            fontHandle[DomainResolver.SearchEditor(31891)] = 0;
            fontHandle[DomainResolver.SearchEditor(31902)] = 1;
            fontHandle[DomainResolver.SearchEditor(31915)] = 2;
            fontHandle[DomainResolver.SearchEditor(31932)] = 3;
            fontHandle[DomainResolver.SearchEditor(31953)] = 4;
            fontHandle[DomainResolver.SearchEditor(31966)] = 5;
            fontHandle[DomainResolver.SearchEditor(31981)] = 6;
            // The argument 32770 breaks the rising run around it (31981 before, 32021 after). The
            // value 7 still follows from position alone, so reordering these lines would change
            // the values assigned.
            fontHandle[DomainResolver.SearchEditor(32770)] = 7;
            fontHandle[DomainResolver.SearchEditor(32021)] = 8;
            fontHandle[DomainResolver.SearchEditor(32040)] = 9;
            fontHandle[DomainResolver.SearchEditor(32061)] = 10;
            fontHandle[DomainResolver.SearchEditor(32078)] = 11;
            fontHandle[DomainResolver.SearchEditor(32087)] = 12;
            // The argument 32098 appears again with value 140 further down. If SearchEditor gives
            // the same string both times, the later write replaces this one, and lookups for that
            // key return 140, not 13.
            fontHandle[DomainResolver.SearchEditor(32098)] = 13;
            fontHandle[DomainResolver.SearchEditor(32111)] = 14;
            fontHandle[DomainResolver.SearchEditor(32124)] = 15;
            fontHandle[DomainResolver.SearchEditor(32135)] = 16;
            fontHandle[DomainResolver.SearchEditor(32144)] = 17;
            fontHandle[DomainResolver.SearchEditor(32151)] = 18;
            fontHandle[DomainResolver.SearchEditor(32158)] = 19;
            fontHandle[DomainResolver.SearchEditor(32169)] = 20;
            fontHandle[DomainResolver.SearchEditor(32178)] = 21;
            fontHandle[DomainResolver.SearchEditor(32187)] = 22;
            fontHandle[DomainResolver.SearchEditor(32194)] = 23;
            fontHandle[DomainResolver.SearchEditor(32205)] = 24;
            fontHandle[DomainResolver.SearchEditor(32216)] = 25;
            fontHandle[DomainResolver.SearchEditor(32225)] = 26;
            fontHandle[DomainResolver.SearchEditor(32236)] = 27;
            fontHandle[DomainResolver.SearchEditor(32255)] = 28;
            fontHandle[DomainResolver.SearchEditor(32264)] = 29;
            fontHandle[DomainResolver.SearchEditor(32275)] = 30;
            fontHandle[DomainResolver.SearchEditor(32290)] = 31;
            fontHandle[DomainResolver.SearchEditor(32307)] = 32;
            fontHandle[DomainResolver.SearchEditor(32312)] = 33;
            fontHandle[DomainResolver.SearchEditor(32315)] = 34;
            fontHandle[DomainResolver.SearchEditor(32318)] = 35;
            fontHandle[DomainResolver.SearchEditor(32321)] = 36;
            fontHandle[DomainResolver.SearchEditor(32324)] = 37;
            fontHandle[DomainResolver.SearchEditor(32327)] = 38;
            fontHandle[DomainResolver.SearchEditor(32330)] = 39;
            // The argument 166 sits among arguments that rise in steps of 3 (32330 before it,
            // 32333 after it). It still gets the next position value, 40, because the value counts
            // lines, not arguments.
            fontHandle[DomainResolver.SearchEditor(166)] = 40;
            fontHandle[DomainResolver.SearchEditor(32333)] = 41;
            fontHandle[DomainResolver.SearchEditor(32336)] = 42;
            fontHandle[DomainResolver.SearchEditor(32339)] = 43;
            fontHandle[DomainResolver.SearchEditor(32342)] = 44;
            fontHandle[DomainResolver.SearchEditor(32345)] = 45;
            fontHandle[DomainResolver.SearchEditor(32348)] = 46;
            fontHandle[DomainResolver.SearchEditor(32351)] = 47;
            fontHandle[DomainResolver.SearchEditor(32354)] = 48;
            fontHandle[DomainResolver.SearchEditor(32357)] = 49;
            fontHandle[DomainResolver.SearchEditor(32360)] = 50;
            fontHandle[DomainResolver.SearchEditor(32363)] = 51;
            fontHandle[DomainResolver.SearchEditor(32366)] = 52;
            fontHandle[DomainResolver.SearchEditor(32369)] = 53;
            // Like 166 above, the argument 163 interrupts the run of steps of 3 between 32369 and
            // 32372. Its entry takes position value 54.
            fontHandle[DomainResolver.SearchEditor(163)] = 54;
            fontHandle[DomainResolver.SearchEditor(32372)] = 55;
            fontHandle[DomainResolver.SearchEditor(32375)] = 56;
            fontHandle[DomainResolver.SearchEditor(32378)] = 57;
            fontHandle[DomainResolver.SearchEditor(32381)] = 58;
            fontHandle[DomainResolver.SearchEditor(32384)] = 59;
            fontHandle[DomainResolver.SearchEditor(32407)] = 60;
            fontHandle[DomainResolver.SearchEditor(32426)] = 61;
            fontHandle[DomainResolver.SearchEditor(32451)] = 62;
            fontHandle[DomainResolver.SearchEditor(32474)] = 63;
            // The argument 33192 is out of the rising run between 32474 and 32514. Its value is 64
            // by position.
            fontHandle[DomainResolver.SearchEditor(33192)] = 64;
            fontHandle[DomainResolver.SearchEditor(32514)] = 65;
            fontHandle[DomainResolver.SearchEditor(32517)] = 66;
            fontHandle[DomainResolver.SearchEditor(32520)] = 67;
            // The argument 30634 is below every neighbour here. Its key still takes value 68, the
            // next count in sequence.
            fontHandle[DomainResolver.SearchEditor(30634)] = 68;
            fontHandle[DomainResolver.SearchEditor(32523)] = 69;
            fontHandle[DomainResolver.SearchEditor(32526)] = 70;
            // The argument 31032 likewise falls outside the surrounding run and takes value 71 by
            // position.
            fontHandle[DomainResolver.SearchEditor(31032)] = 71;
            fontHandle[DomainResolver.SearchEditor(32529)] = 72;
            fontHandle[DomainResolver.SearchEditor(32532)] = 73;
            fontHandle[DomainResolver.SearchEditor(32535)] = 74;
            fontHandle[DomainResolver.SearchEditor(32538)] = 75;
            fontHandle[DomainResolver.SearchEditor(32541)] = 76;
            fontHandle[DomainResolver.SearchEditor(32544)] = 77;
            fontHandle[DomainResolver.SearchEditor(32547)] = 78;
            fontHandle[DomainResolver.SearchEditor(32550)] = 79;
            fontHandle[DomainResolver.SearchEditor(32553)] = 80;
            fontHandle[DomainResolver.SearchEditor(32556)] = 81;
            fontHandle[DomainResolver.SearchEditor(32559)] = 82;
            fontHandle[DomainResolver.SearchEditor(32562)] = 83;
            fontHandle[DomainResolver.SearchEditor(32565)] = 84;
            fontHandle[DomainResolver.SearchEditor(32568)] = 85;
            fontHandle[DomainResolver.SearchEditor(32571)] = 86;
            fontHandle[DomainResolver.SearchEditor(32574)] = 87;
            fontHandle[DomainResolver.SearchEditor(32577)] = 88;
            fontHandle[DomainResolver.SearchEditor(32580)] = 89;
            fontHandle[DomainResolver.SearchEditor(32583)] = 90;
            fontHandle[DomainResolver.SearchEditor(32586)] = 91;
            fontHandle[DomainResolver.SearchEditor(32605)] = 92;
            fontHandle[DomainResolver.SearchEditor(32612)] = 93;
            fontHandle[DomainResolver.SearchEditor(32633)] = 94;
            // This is the first of seven writes with the argument 33004, carrying the values 95,
            // 97, 109, 111, 112, 117 and 125. If SearchEditor returns one string for that
            // argument, each write replaces the previous one. Only 125, from the last of them,
            // survives.
            fontHandle[DomainResolver.SearchEditor(33004)] = 95;
            // The argument 38978 is the largest one passed in this method. Its value, 96, again
            // comes from position only.
            fontHandle[DomainResolver.SearchEditor(38978)] = 96;
            // This is the second write for the argument 33004. Its value 97 is overwritten later
            // if the key string is the same.
            fontHandle[DomainResolver.SearchEditor(33004)] = 97;
            fontHandle[DomainResolver.SearchEditor(33017)] = 98;
            // From this value (99) on, the arguments no longer rise in order. The values still
            // count up by one per line, so each value records a line's position, not a sorted rank
            // of the argument.
            fontHandle[DomainResolver.SearchEditor(32725)] = 99;
            fontHandle[DomainResolver.SearchEditor(33046)] = 100;
            fontHandle[DomainResolver.SearchEditor(33127)] = 101;
            fontHandle[DomainResolver.SearchEditor(32924)] = 102;
            fontHandle[DomainResolver.SearchEditor(32937)] = 103;
            fontHandle[DomainResolver.SearchEditor(33214)] = 104;
            fontHandle[DomainResolver.SearchEditor(33144)] = 105;
            fontHandle[DomainResolver.SearchEditor(34238)] = 106;
            fontHandle[DomainResolver.SearchEditor(32845)] = 107;
            fontHandle[DomainResolver.SearchEditor(33446)] = 108;
            // This is another write for 33004, with value 109. It is superseded by the later
            // writes of 111, 112, 117 and 125 when the key string repeats.
            fontHandle[DomainResolver.SearchEditor(33004)] = 109;
            fontHandle[DomainResolver.SearchEditor(34351)] = 110;
            fontHandle[DomainResolver.SearchEditor(33004)] = 111;
            // Two consecutive writes to the same argument (111 on the line above, then 112 here)
            // leave only 112 at this point, before later lines overwrite it again.
            fontHandle[DomainResolver.SearchEditor(33004)] = 112;
            fontHandle[DomainResolver.SearchEditor(32495)] = 113;
            // The argument 32000 appears only once in this method. Its key keeps value 114 unless
            // a different argument happens to yield an equal string.
            fontHandle[DomainResolver.SearchEditor(32000)] = 114;
            fontHandle[DomainResolver.SearchEditor(32793)] = 115;
            fontHandle[DomainResolver.SearchEditor(33071)] = 116;
            // This write for 33004 sets 117, which the write at value 125 later replaces.
            fontHandle[DomainResolver.SearchEditor(33004)] = 117;
            fontHandle[DomainResolver.SearchEditor(32911)] = 118;
            fontHandle[DomainResolver.SearchEditor(33379)] = 119;
            fontHandle[DomainResolver.SearchEditor(33235)] = 120;
            fontHandle[DomainResolver.SearchEditor(33599)] = 121;
            fontHandle[DomainResolver.SearchEditor(34703)] = 122;
            fontHandle[DomainResolver.SearchEditor(32872)] = 123;
            fontHandle[DomainResolver.SearchEditor(33524)] = 124;
            // This is the last write for the argument 33004, so 125 is the value a lookup returns
            // for that key. The earlier values 95, 97, 109, 111, 112 and 117 do not appear in the
            // final table.
            fontHandle[DomainResolver.SearchEditor(33004)] = 125;
            fontHandle[DomainResolver.SearchEditor(34816)] = 126;
            fontHandle[DomainResolver.SearchEditor(34332)] = 127;
            fontHandle[DomainResolver.SearchEditor(32654)] = 128;
            fontHandle[DomainResolver.SearchEditor(32675)] = 129;
            fontHandle[DomainResolver.SearchEditor(32684)] = 130;
            fontHandle[DomainResolver.SearchEditor(32753)] = 131;
            fontHandle[DomainResolver.SearchEditor(32718)] = 132;
            fontHandle[DomainResolver.SearchEditor(33704)] = 133;
            fontHandle[DomainResolver.SearchEditor(32738)] = 134;
            fontHandle[DomainResolver.SearchEditor(33289)] = 135;
            fontHandle[DomainResolver.SearchEditor(33880)] = 136;
            fontHandle[DomainResolver.SearchEditor(33397)] = 137;
            fontHandle[DomainResolver.SearchEditor(32818)] = 138;
            fontHandle[DomainResolver.SearchEditor(33573)] = 139;
            // This is the second write for the argument 32098. It replaces the value 13 from
            // earlier with 140. Across this method, the six repeats of 33004 and the one repeat of
            // 32098 mean that, with a stable SearchEditor, the 223 writes leave at most 216
            // distinct keys.
            fontHandle[DomainResolver.SearchEditor(32098)] = 140;
            fontHandle[DomainResolver.SearchEditor(33797)] = 141;
            fontHandle[DomainResolver.SearchEditor(33246)] = 142;
            fontHandle[DomainResolver.SearchEditor(33723)] = 143;
            fontHandle[DomainResolver.SearchEditor(33640)] = 144;
            fontHandle[DomainResolver.SearchEditor(33774)] = 145;
            fontHandle[DomainResolver.SearchEditor(33853)] = 146;
            fontHandle[DomainResolver.SearchEditor(33203)] = 147;
            fontHandle[DomainResolver.SearchEditor(33594)] = 148;
            fontHandle[DomainResolver.SearchEditor(32985)] = 149;
            fontHandle[DomainResolver.SearchEditor(32956)] = 150;
            fontHandle[DomainResolver.SearchEditor(33315)] = 151;
            fontHandle[DomainResolver.SearchEditor(33550)] = 152;
            fontHandle[DomainResolver.SearchEditor(33451)] = 153;
            fontHandle[DomainResolver.SearchEditor(33098)] = 154;
            fontHandle[DomainResolver.SearchEditor(33670)] = 155;
            fontHandle[DomainResolver.SearchEditor(33625)] = 156;
            fontHandle[DomainResolver.SearchEditor(33747)] = 157;
            fontHandle[DomainResolver.SearchEditor(33167)] = 158;
            fontHandle[DomainResolver.SearchEditor(33954)] = 159;
            fontHandle[DomainResolver.SearchEditor(33899)] = 160;
            fontHandle[DomainResolver.SearchEditor(33912)] = 161;
            fontHandle[DomainResolver.SearchEditor(33978)] = 162;
            fontHandle[DomainResolver.SearchEditor(33935)] = 163;
            fontHandle[DomainResolver.SearchEditor(33967)] = 164;
            fontHandle[DomainResolver.SearchEditor(33392)] = 165;
            fontHandle[DomainResolver.SearchEditor(33991)] = 166;
            fontHandle[DomainResolver.SearchEditor(34063)] = 167;
            fontHandle[DomainResolver.SearchEditor(34008)] = 168;
            fontHandle[DomainResolver.SearchEditor(34021)] = 169;
            fontHandle[DomainResolver.SearchEditor(34044)] = 170;
            fontHandle[DomainResolver.SearchEditor(34131)] = 171;
            fontHandle[DomainResolver.SearchEditor(34076)] = 172;
            fontHandle[DomainResolver.SearchEditor(34089)] = 173;
            fontHandle[DomainResolver.SearchEditor(34112)] = 174;
            fontHandle[DomainResolver.SearchEditor(33618)] = 175;
            fontHandle[DomainResolver.SearchEditor(34144)] = 176;
            fontHandle[DomainResolver.SearchEditor(34212)] = 177;
            fontHandle[DomainResolver.SearchEditor(34157)] = 178;
            fontHandle[DomainResolver.SearchEditor(34170)] = 179;
            fontHandle[DomainResolver.SearchEditor(34225)] = 180;
            fontHandle[DomainResolver.SearchEditor(34193)] = 181;
            fontHandle[DomainResolver.SearchEditor(33836)] = 182;
            fontHandle[DomainResolver.SearchEditor(33433)] = 183;
            fontHandle[DomainResolver.SearchEditor(34306)] = 184;
            fontHandle[DomainResolver.SearchEditor(34251)] = 185;
            fontHandle[DomainResolver.SearchEditor(34264)] = 186;
            fontHandle[DomainResolver.SearchEditor(34287)] = 187;
            fontHandle[DomainResolver.SearchEditor(34319)] = 188;
            fontHandle[DomainResolver.SearchEditor(33659)] = 189;
            fontHandle[DomainResolver.SearchEditor(33529)] = 190;
            fontHandle[DomainResolver.SearchEditor(34419)] = 191;
            fontHandle[DomainResolver.SearchEditor(34364)] = 192;
            fontHandle[DomainResolver.SearchEditor(34377)] = 193;
            fontHandle[DomainResolver.SearchEditor(34443)] = 194;
            fontHandle[DomainResolver.SearchEditor(34400)] = 195;
            fontHandle[DomainResolver.SearchEditor(34432)] = 196;
            fontHandle[DomainResolver.SearchEditor(33476)] = 197;
            fontHandle[DomainResolver.SearchEditor(34456)] = 198;
            fontHandle[DomainResolver.SearchEditor(34528)] = 199;
            fontHandle[DomainResolver.SearchEditor(34473)] = 200;
            fontHandle[DomainResolver.SearchEditor(34486)] = 201;
            fontHandle[DomainResolver.SearchEditor(34509)] = 202;
            fontHandle[DomainResolver.SearchEditor(34596)] = 203;
            fontHandle[DomainResolver.SearchEditor(34541)] = 204;
            fontHandle[DomainResolver.SearchEditor(34554)] = 205;
            fontHandle[DomainResolver.SearchEditor(34577)] = 206;
            fontHandle[DomainResolver.SearchEditor(33829)] = 207;
            fontHandle[DomainResolver.SearchEditor(34609)] = 208;
            fontHandle[DomainResolver.SearchEditor(34677)] = 209;
            fontHandle[DomainResolver.SearchEditor(34622)] = 210;
            fontHandle[DomainResolver.SearchEditor(34635)] = 211;
            fontHandle[DomainResolver.SearchEditor(34690)] = 212;
            fontHandle[DomainResolver.SearchEditor(34658)] = 213;
            fontHandle[DomainResolver.SearchEditor(33691)] = 214;
            fontHandle[DomainResolver.SearchEditor(33511)] = 215;
            fontHandle[DomainResolver.SearchEditor(34771)] = 216;
            fontHandle[DomainResolver.SearchEditor(34716)] = 217;
            fontHandle[DomainResolver.SearchEditor(34729)] = 218;
            fontHandle[DomainResolver.SearchEditor(34752)] = 219;
            fontHandle[DomainResolver.SearchEditor(34784)] = 220;
            fontHandle[DomainResolver.SearchEditor(33736)] = 221;
            // The final write gives value 222, the highest in the table. No bounds check is made,
            // so a reader that treats the values as indexes needs a target with at least 223 slots
            // to hold every possible value.
            fontHandle[DomainResolver.SearchEditor(34797)] = 222;
        }

        /// <summary>
        /// Builds versionList using exactly the same argument order and values as DisconnectView
        /// uses for fontHandle. The two tables are separate dictionary objects, so changing one
        /// never changes the other. An edit to one argument list does not carry over, and after
        /// such an edit the two tables would no longer match. Repeated keys are handled the same
        /// way here: the indexer overwrites and the last write wins.
        /// </summary>
        static void NavigateTextFile()
        {
            // A new dictionary replaces any earlier versionList, so a repeated call starts from an
            // empty table rather than adding to stale entries.
            versionList = new System.Collections.Generic.Dictionary<string, int>();
            // The first entry takes value 0. As in DisconnectView, each later line adds one, up to
            // 222.
            versionList[DomainResolver.SearchEditor(31891)] = 0;
            versionList[DomainResolver.SearchEditor(31902)] = 1;
            versionList[DomainResolver.SearchEditor(31915)] = 2;
            versionList[DomainResolver.SearchEditor(31932)] = 3;
            versionList[DomainResolver.SearchEditor(31953)] = 4;
            versionList[DomainResolver.SearchEditor(31966)] = 5;
            versionList[DomainResolver.SearchEditor(31981)] = 6;
            versionList[DomainResolver.SearchEditor(32770)] = 7;
            versionList[DomainResolver.SearchEditor(32021)] = 8;
            versionList[DomainResolver.SearchEditor(32040)] = 9;
            versionList[DomainResolver.SearchEditor(32061)] = 10;
            versionList[DomainResolver.SearchEditor(32078)] = 11;
            versionList[DomainResolver.SearchEditor(32087)] = 12;
            // The argument 32098 repeats later with value 140. With a stable SearchEditor result,
            // 140 is the value that remains.
            versionList[DomainResolver.SearchEditor(32098)] = 13;
            versionList[DomainResolver.SearchEditor(32111)] = 14;
            versionList[DomainResolver.SearchEditor(32124)] = 15;
            versionList[DomainResolver.SearchEditor(32135)] = 16;
            versionList[DomainResolver.SearchEditor(32144)] = 17;
            versionList[DomainResolver.SearchEditor(32151)] = 18;
            versionList[DomainResolver.SearchEditor(32158)] = 19;
            versionList[DomainResolver.SearchEditor(32169)] = 20;
            versionList[DomainResolver.SearchEditor(32178)] = 21;
            versionList[DomainResolver.SearchEditor(32187)] = 22;
            versionList[DomainResolver.SearchEditor(32194)] = 23;
            versionList[DomainResolver.SearchEditor(32205)] = 24;
            versionList[DomainResolver.SearchEditor(32216)] = 25;
            versionList[DomainResolver.SearchEditor(32225)] = 26;
            versionList[DomainResolver.SearchEditor(32236)] = 27;
            versionList[DomainResolver.SearchEditor(32255)] = 28;
            versionList[DomainResolver.SearchEditor(32264)] = 29;
            versionList[DomainResolver.SearchEditor(32275)] = 30;
            versionList[DomainResolver.SearchEditor(32290)] = 31;
            versionList[DomainResolver.SearchEditor(32307)] = 32;
            versionList[DomainResolver.SearchEditor(32312)] = 33;
            versionList[DomainResolver.SearchEditor(32315)] = 34;
            versionList[DomainResolver.SearchEditor(32318)] = 35;
            versionList[DomainResolver.SearchEditor(32321)] = 36;
            versionList[DomainResolver.SearchEditor(32324)] = 37;
            versionList[DomainResolver.SearchEditor(32327)] = 38;
            versionList[DomainResolver.SearchEditor(32330)] = 39;
            versionList[DomainResolver.SearchEditor(166)] = 40;
            versionList[DomainResolver.SearchEditor(32333)] = 41;
            versionList[DomainResolver.SearchEditor(32336)] = 42;
            versionList[DomainResolver.SearchEditor(32339)] = 43;
            versionList[DomainResolver.SearchEditor(32342)] = 44;
            versionList[DomainResolver.SearchEditor(32345)] = 45;
            versionList[DomainResolver.SearchEditor(32348)] = 46;
            versionList[DomainResolver.SearchEditor(32351)] = 47;
            versionList[DomainResolver.SearchEditor(32354)] = 48;
            versionList[DomainResolver.SearchEditor(32357)] = 49;
            versionList[DomainResolver.SearchEditor(32360)] = 50;
            versionList[DomainResolver.SearchEditor(32363)] = 51;
            versionList[DomainResolver.SearchEditor(32366)] = 52;
            versionList[DomainResolver.SearchEditor(32369)] = 53;
            versionList[DomainResolver.SearchEditor(163)] = 54;
            versionList[DomainResolver.SearchEditor(32372)] = 55;
            versionList[DomainResolver.SearchEditor(32375)] = 56;
            versionList[DomainResolver.SearchEditor(32378)] = 57;
            versionList[DomainResolver.SearchEditor(32381)] = 58;
            versionList[DomainResolver.SearchEditor(32384)] = 59;
            versionList[DomainResolver.SearchEditor(32407)] = 60;
            versionList[DomainResolver.SearchEditor(32426)] = 61;
            versionList[DomainResolver.SearchEditor(32451)] = 62;
            versionList[DomainResolver.SearchEditor(32474)] = 63;
            versionList[DomainResolver.SearchEditor(33192)] = 64;
            versionList[DomainResolver.SearchEditor(32514)] = 65;
            versionList[DomainResolver.SearchEditor(32517)] = 66;
            versionList[DomainResolver.SearchEditor(32520)] = 67;
            versionList[DomainResolver.SearchEditor(30634)] = 68;
            versionList[DomainResolver.SearchEditor(32523)] = 69;
            versionList[DomainResolver.SearchEditor(32526)] = 70;
            versionList[DomainResolver.SearchEditor(31032)] = 71;
            versionList[DomainResolver.SearchEditor(32529)] = 72;
            versionList[DomainResolver.SearchEditor(32532)] = 73;
            versionList[DomainResolver.SearchEditor(32535)] = 74;
            versionList[DomainResolver.SearchEditor(32538)] = 75;
            versionList[DomainResolver.SearchEditor(32541)] = 76;
            versionList[DomainResolver.SearchEditor(32544)] = 77;
            versionList[DomainResolver.SearchEditor(32547)] = 78;
            versionList[DomainResolver.SearchEditor(32550)] = 79;
            versionList[DomainResolver.SearchEditor(32553)] = 80;
            versionList[DomainResolver.SearchEditor(32556)] = 81;
            versionList[DomainResolver.SearchEditor(32559)] = 82;
            versionList[DomainResolver.SearchEditor(32562)] = 83;
            versionList[DomainResolver.SearchEditor(32565)] = 84;
            versionList[DomainResolver.SearchEditor(32568)] = 85;
            versionList[DomainResolver.SearchEditor(32571)] = 86;
            versionList[DomainResolver.SearchEditor(32574)] = 87;
            versionList[DomainResolver.SearchEditor(32577)] = 88;
            versionList[DomainResolver.SearchEditor(32580)] = 89;
            versionList[DomainResolver.SearchEditor(32583)] = 90;
            versionList[DomainResolver.SearchEditor(32586)] = 91;
            versionList[DomainResolver.SearchEditor(32605)] = 92;
            versionList[DomainResolver.SearchEditor(32612)] = 93;
            versionList[DomainResolver.SearchEditor(32633)] = 94;
            // This is the first of the seven 33004 writes in this table (values 95, 97, 109, 111,
            // 112, 117, 125). Only the last, 125, remains after the method finishes.
            versionList[DomainResolver.SearchEditor(33004)] = 95;
            versionList[DomainResolver.SearchEditor(38978)] = 96;
            versionList[DomainResolver.SearchEditor(33004)] = 97;
            versionList[DomainResolver.SearchEditor(33017)] = 98;
            versionList[DomainResolver.SearchEditor(32725)] = 99;
            versionList[DomainResolver.SearchEditor(33046)] = 100;
            versionList[DomainResolver.SearchEditor(33127)] = 101;
            versionList[DomainResolver.SearchEditor(32924)] = 102;
            versionList[DomainResolver.SearchEditor(32937)] = 103;
            versionList[DomainResolver.SearchEditor(33214)] = 104;
            versionList[DomainResolver.SearchEditor(33144)] = 105;
            versionList[DomainResolver.SearchEditor(34238)] = 106;
            versionList[DomainResolver.SearchEditor(32845)] = 107;
            versionList[DomainResolver.SearchEditor(33446)] = 108;
            versionList[DomainResolver.SearchEditor(33004)] = 109;
            versionList[DomainResolver.SearchEditor(34351)] = 110;
            versionList[DomainResolver.SearchEditor(33004)] = 111;
            versionList[DomainResolver.SearchEditor(33004)] = 112;
            versionList[DomainResolver.SearchEditor(32495)] = 113;
            versionList[DomainResolver.SearchEditor(32000)] = 114;
            versionList[DomainResolver.SearchEditor(32793)] = 115;
            versionList[DomainResolver.SearchEditor(33071)] = 116;
            versionList[DomainResolver.SearchEditor(33004)] = 117;
            versionList[DomainResolver.SearchEditor(32911)] = 118;
            versionList[DomainResolver.SearchEditor(33379)] = 119;
            versionList[DomainResolver.SearchEditor(33235)] = 120;
            versionList[DomainResolver.SearchEditor(33599)] = 121;
            versionList[DomainResolver.SearchEditor(34703)] = 122;
            versionList[DomainResolver.SearchEditor(32872)] = 123;
            versionList[DomainResolver.SearchEditor(33524)] = 124;
            // This last 33004 write fixes that key at 125 for versionList, matching fontHandle.
            versionList[DomainResolver.SearchEditor(33004)] = 125;
            versionList[DomainResolver.SearchEditor(34816)] = 126;
            versionList[DomainResolver.SearchEditor(34332)] = 127;
            versionList[DomainResolver.SearchEditor(32654)] = 128;
            versionList[DomainResolver.SearchEditor(32675)] = 129;
            versionList[DomainResolver.SearchEditor(32684)] = 130;
            versionList[DomainResolver.SearchEditor(32753)] = 131;
            versionList[DomainResolver.SearchEditor(32718)] = 132;
            versionList[DomainResolver.SearchEditor(33704)] = 133;
            versionList[DomainResolver.SearchEditor(32738)] = 134;
            versionList[DomainResolver.SearchEditor(33289)] = 135;
            versionList[DomainResolver.SearchEditor(33880)] = 136;
            versionList[DomainResolver.SearchEditor(33397)] = 137;
            versionList[DomainResolver.SearchEditor(32818)] = 138;
            versionList[DomainResolver.SearchEditor(33573)] = 139;
            // The repeated 32098 write overwrites value 13 with 140, as in the other table.
            versionList[DomainResolver.SearchEditor(32098)] = 140;
            versionList[DomainResolver.SearchEditor(33797)] = 141;
            versionList[DomainResolver.SearchEditor(33246)] = 142;
            versionList[DomainResolver.SearchEditor(33723)] = 143;
            versionList[DomainResolver.SearchEditor(33640)] = 144;
            versionList[DomainResolver.SearchEditor(33774)] = 145;
            versionList[DomainResolver.SearchEditor(33853)] = 146;
            versionList[DomainResolver.SearchEditor(33203)] = 147;
            versionList[DomainResolver.SearchEditor(33594)] = 148;
            versionList[DomainResolver.SearchEditor(32985)] = 149;
            versionList[DomainResolver.SearchEditor(32956)] = 150;
            versionList[DomainResolver.SearchEditor(33315)] = 151;
            versionList[DomainResolver.SearchEditor(33550)] = 152;
            versionList[DomainResolver.SearchEditor(33451)] = 153;
            versionList[DomainResolver.SearchEditor(33098)] = 154;
            versionList[DomainResolver.SearchEditor(33670)] = 155;
            versionList[DomainResolver.SearchEditor(33625)] = 156;
            versionList[DomainResolver.SearchEditor(33747)] = 157;
            versionList[DomainResolver.SearchEditor(33167)] = 158;
            versionList[DomainResolver.SearchEditor(33954)] = 159;
            versionList[DomainResolver.SearchEditor(33899)] = 160;
            versionList[DomainResolver.SearchEditor(33912)] = 161;
            versionList[DomainResolver.SearchEditor(33978)] = 162;
            versionList[DomainResolver.SearchEditor(33935)] = 163;
            versionList[DomainResolver.SearchEditor(33967)] = 164;
            versionList[DomainResolver.SearchEditor(33392)] = 165;
            versionList[DomainResolver.SearchEditor(33991)] = 166;
            versionList[DomainResolver.SearchEditor(34063)] = 167;
            versionList[DomainResolver.SearchEditor(34008)] = 168;
            versionList[DomainResolver.SearchEditor(34021)] = 169;
            versionList[DomainResolver.SearchEditor(34044)] = 170;
            versionList[DomainResolver.SearchEditor(34131)] = 171;
            versionList[DomainResolver.SearchEditor(34076)] = 172;
            versionList[DomainResolver.SearchEditor(34089)] = 173;
            versionList[DomainResolver.SearchEditor(34112)] = 174;
            versionList[DomainResolver.SearchEditor(33618)] = 175;
            versionList[DomainResolver.SearchEditor(34144)] = 176;
            versionList[DomainResolver.SearchEditor(34212)] = 177;
            versionList[DomainResolver.SearchEditor(34157)] = 178;
            versionList[DomainResolver.SearchEditor(34170)] = 179;
            versionList[DomainResolver.SearchEditor(34225)] = 180;
            versionList[DomainResolver.SearchEditor(34193)] = 181;
            versionList[DomainResolver.SearchEditor(33836)] = 182;
            versionList[DomainResolver.SearchEditor(33433)] = 183;
            versionList[DomainResolver.SearchEditor(34306)] = 184;
            versionList[DomainResolver.SearchEditor(34251)] = 185;
            versionList[DomainResolver.SearchEditor(34264)] = 186;
            versionList[DomainResolver.SearchEditor(34287)] = 187;
            versionList[DomainResolver.SearchEditor(34319)] = 188;
            versionList[DomainResolver.SearchEditor(33659)] = 189;
            versionList[DomainResolver.SearchEditor(33529)] = 190;
            versionList[DomainResolver.SearchEditor(34419)] = 191;
            versionList[DomainResolver.SearchEditor(34364)] = 192;
            versionList[DomainResolver.SearchEditor(34377)] = 193;
            versionList[DomainResolver.SearchEditor(34443)] = 194;
            versionList[DomainResolver.SearchEditor(34400)] = 195;
            versionList[DomainResolver.SearchEditor(34432)] = 196;
            versionList[DomainResolver.SearchEditor(33476)] = 197;
            versionList[DomainResolver.SearchEditor(34456)] = 198;
            versionList[DomainResolver.SearchEditor(34528)] = 199;
            versionList[DomainResolver.SearchEditor(34473)] = 200;
            versionList[DomainResolver.SearchEditor(34486)] = 201;
            versionList[DomainResolver.SearchEditor(34509)] = 202;
            versionList[DomainResolver.SearchEditor(34596)] = 203;
            versionList[DomainResolver.SearchEditor(34541)] = 204;
            versionList[DomainResolver.SearchEditor(34554)] = 205;
            versionList[DomainResolver.SearchEditor(34577)] = 206;
            versionList[DomainResolver.SearchEditor(33829)] = 207;
            versionList[DomainResolver.SearchEditor(34609)] = 208;
            versionList[DomainResolver.SearchEditor(34677)] = 209;
            versionList[DomainResolver.SearchEditor(34622)] = 210;
            versionList[DomainResolver.SearchEditor(34635)] = 211;
            versionList[DomainResolver.SearchEditor(34690)] = 212;
            versionList[DomainResolver.SearchEditor(34658)] = 213;
            versionList[DomainResolver.SearchEditor(33691)] = 214;
            versionList[DomainResolver.SearchEditor(33511)] = 215;
            versionList[DomainResolver.SearchEditor(34771)] = 216;
            versionList[DomainResolver.SearchEditor(34716)] = 217;
            versionList[DomainResolver.SearchEditor(34729)] = 218;
            versionList[DomainResolver.SearchEditor(34752)] = 219;
            versionList[DomainResolver.SearchEditor(34784)] = 220;
            versionList[DomainResolver.SearchEditor(33736)] = 221;
            // The last value, 222, caps the range. As in DisconnectView, the 223 writes with their
            // repeats leave at most 216 distinct keys.
            versionList[DomainResolver.SearchEditor(34797)] = 222;
        }
    }
}
