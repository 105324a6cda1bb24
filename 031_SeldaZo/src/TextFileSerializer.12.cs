/*
 * Builds a static lookup table that maps strings, each produced by passing a number to
 * StubSettings.RegisterTemplate, to integer codes from 0 to 222. JoinAction allocates a new
 * Dictionary and fills it with 422 indexer assignments, one per line and in order, so the table
 * does not exist before the first call and is rebuilt from scratch on every later call. Most codes
 * get two assignments with different arguments, so two keys resolve to the same number. A few
 * codes get a single key, and 128 gets none. Entries are written with the indexer rather than Add,
 * so a key that comes up again silently replaces the earlier code; the order of the lines
 * therefore decides the final contents.
 */
using System.Collections.Generic;
using System.Windows;

namespace SeldaZo
{
    internal partial class TextFileSerializer : AspectOptions
    {
        #region Static Members

        /// <summary>
        /// Static, so one table is shared by every instance. It is null until JoinAction assigns
        /// it, so a lookup made before that call throws NullReferenceException. No comparer is
        /// passed at construction, so keys use the default string equality, which is ordinal and
        /// case-sensitive. A string that differs from a stored key only in letter case or
        /// surrounding whitespace therefore finds nothing.
        /// </summary>
        static Dictionary<string, int> childOptions;
        /// <summary>
        /// Its only effect is to replace childOptions with a newly built table; it returns nothing
        /// and reads no other state. Each call evaluates all 422 RegisterTemplate calls again. Code
        /// that kept a reference to an earlier table keeps seeing that old object, not the new one.
        /// The field is assigned before any entry is added, so while the method is still running
        /// the field already points at a partly filled table.
        /// </summary>
        static void JoinAction()
        {
            // A fresh instance is created instead of clearing the old one, so entries from an
            // earlier run cannot linger. No initial capacity is given, so the table grows and
            // rehashes several times as the roughly four hundred entries below are added.
            childOptions = new Dictionary<string, int>();
            // Code 0 is the only code in the opening block with a single key; every code from 1 to
            // 94 gets a pair of lines. If RegisterTemplate ever returned null here or below, the
            // indexer would throw ArgumentNullException. The method would then stop partway,
            // leaving childOptions pointing at a table that holds only the entries written before
            // that line.
            childOptions[StubSettings.RegisterTemplate(31891)] = 0;
            // From here the lines come in pairs that share one code. For example, a lookup with
            // the key from RegisterTemplate(41223) and one with the key from
            // RegisterTemplate(31902) both return 1, so a caller cannot tell from the result which
            // of the two keys matched. Searching the values for 1 is also not unique, because it
            // finds two keys.
            childOptions[StubSettings.RegisterTemplate(41223)] = 1;
            childOptions[StubSettings.RegisterTemplate(31902)] = 1;
            childOptions[StubSettings.RegisterTemplate(41228)] = 2;
            childOptions[StubSettings.RegisterTemplate(31915)] = 2;
            childOptions[StubSettings.RegisterTemplate(41233)] = 3;
            childOptions[StubSettings.RegisterTemplate(31932)] = 3;
            childOptions[StubSettings.RegisterTemplate(41242)] = 4;
            childOptions[StubSettings.RegisterTemplate(31953)] = 4;
            childOptions[StubSettings.RegisterTemplate(41247)] = 5;
            childOptions[StubSettings.RegisterTemplate(31966)] = 5;
            childOptions[StubSettings.RegisterTemplate(41252)] = 6;
            childOptions[StubSettings.RegisterTemplate(31981)] = 6;
            childOptions[StubSettings.RegisterTemplate(41257)] = 7;
            childOptions[StubSettings.RegisterTemplate(32770)] = 7;
            childOptions[StubSettings.RegisterTemplate(41266)] = 8;
            childOptions[StubSettings.RegisterTemplate(32021)] = 8;
            childOptions[StubSettings.RegisterTemplate(41275)] = 9;
            childOptions[StubSettings.RegisterTemplate(32040)] = 9;
            childOptions[StubSettings.RegisterTemplate(41284)] = 10;
            childOptions[StubSettings.RegisterTemplate(32061)] = 10;
            childOptions[StubSettings.RegisterTemplate(41291)] = 11;
            childOptions[StubSettings.RegisterTemplate(32078)] = 11;
            childOptions[StubSettings.RegisterTemplate(41298)] = 12;
            childOptions[StubSettings.RegisterTemplate(32087)] = 12;
            childOptions[StubSettings.RegisterTemplate(41305)] = 13;
            // The argument 32098 is used again further down with code 141. If equal arguments give
            // equal strings, that later line overwrites this entry. Code 13 is then reachable only
            // through the key from RegisterTemplate(41305) on the line above.
            childOptions[StubSettings.RegisterTemplate(32098)] = 13;
            childOptions[StubSettings.RegisterTemplate(41312)] = 14;
            childOptions[StubSettings.RegisterTemplate(32111)] = 14;
            childOptions[StubSettings.RegisterTemplate(41319)] = 15;
            childOptions[StubSettings.RegisterTemplate(32124)] = 15;
            childOptions[StubSettings.RegisterTemplate(41326)] = 16;
            childOptions[StubSettings.RegisterTemplate(32135)] = 16;
            childOptions[StubSettings.RegisterTemplate(41335)] = 17;
            childOptions[StubSettings.RegisterTemplate(32144)] = 17;
            childOptions[StubSettings.RegisterTemplate(41342)] = 18;
            childOptions[StubSettings.RegisterTemplate(32151)] = 18;
            childOptions[StubSettings.RegisterTemplate(41349)] = 19;
            childOptions[StubSettings.RegisterTemplate(32158)] = 19;
            childOptions[StubSettings.RegisterTemplate(41356)] = 20;
            childOptions[StubSettings.RegisterTemplate(32169)] = 20;
            childOptions[StubSettings.RegisterTemplate(41363)] = 21;
            childOptions[StubSettings.RegisterTemplate(32178)] = 21;
            childOptions[StubSettings.RegisterTemplate(41370)] = 22;
            childOptions[StubSettings.RegisterTemplate(32187)] = 22;
            childOptions[StubSettings.RegisterTemplate(41377)] = 23;
            childOptions[StubSettings.RegisterTemplate(32194)] = 23;
            childOptions[StubSettings.RegisterTemplate(41384)] = 24;
            childOptions[StubSettings.RegisterTemplate(32205)] = 24;
            childOptions[StubSettings.RegisterTemplate(41391)] = 25;
            childOptions[StubSettings.RegisterTemplate(32216)] = 25;
            childOptions[StubSettings.RegisterTemplate(41398)] = 26;
            childOptions[StubSettings.RegisterTemplate(32225)] = 26;
            childOptions[StubSettings.RegisterTemplate(41405)] = 27;
            childOptions[StubSettings.RegisterTemplate(32236)] = 27;
            childOptions[StubSettings.RegisterTemplate(41412)] = 28;
            childOptions[StubSettings.RegisterTemplate(32255)] = 28;
            childOptions[StubSettings.RegisterTemplate(41419)] = 29;
            childOptions[StubSettings.RegisterTemplate(32264)] = 29;
            childOptions[StubSettings.RegisterTemplate(41424)] = 30;
            childOptions[StubSettings.RegisterTemplate(32275)] = 30;
            childOptions[StubSettings.RegisterTemplate(41429)] = 31;
            childOptions[StubSettings.RegisterTemplate(32290)] = 31;
            childOptions[StubSettings.RegisterTemplate(41434)] = 32;
            childOptions[StubSettings.RegisterTemplate(32307)] = 32;
            childOptions[StubSettings.RegisterTemplate(41439)] = 33;
            childOptions[StubSettings.RegisterTemplate(32312)] = 33;
            childOptions[StubSettings.RegisterTemplate(41446)] = 34;
            childOptions[StubSettings.RegisterTemplate(32315)] = 34;
            childOptions[StubSettings.RegisterTemplate(41453)] = 35;
            childOptions[StubSettings.RegisterTemplate(32318)] = 35;
            childOptions[StubSettings.RegisterTemplate(41460)] = 36;
            childOptions[StubSettings.RegisterTemplate(32321)] = 36;
            childOptions[StubSettings.RegisterTemplate(41467)] = 37;
            childOptions[StubSettings.RegisterTemplate(32324)] = 37;
            childOptions[StubSettings.RegisterTemplate(41474)] = 38;
            childOptions[StubSettings.RegisterTemplate(32327)] = 38;
            childOptions[StubSettings.RegisterTemplate(41481)] = 39;
            childOptions[StubSettings.RegisterTemplate(32330)] = 39;
            childOptions[StubSettings.RegisterTemplate(41488)] = 40;
            childOptions[StubSettings.RegisterTemplate(166)] = 40;
            childOptions[StubSettings.RegisterTemplate(41495)] = 41;
            childOptions[StubSettings.RegisterTemplate(32333)] = 41;
            childOptions[StubSettings.RegisterTemplate(41502)] = 42;
            childOptions[StubSettings.RegisterTemplate(32336)] = 42;
            childOptions[StubSettings.RegisterTemplate(41509)] = 43;
            childOptions[StubSettings.RegisterTemplate(32339)] = 43;
            childOptions[StubSettings.RegisterTemplate(41516)] = 44;
            childOptions[StubSettings.RegisterTemplate(32342)] = 44;
            childOptions[StubSettings.RegisterTemplate(41523)] = 45;
            childOptions[StubSettings.RegisterTemplate(32345)] = 45;
            childOptions[StubSettings.RegisterTemplate(41530)] = 46;
            childOptions[StubSettings.RegisterTemplate(32348)] = 46;
            childOptions[StubSettings.RegisterTemplate(41537)] = 47;
            childOptions[StubSettings.RegisterTemplate(32351)] = 47;
            childOptions[StubSettings.RegisterTemplate(41544)] = 48;
            childOptions[StubSettings.RegisterTemplate(32354)] = 48;
            childOptions[StubSettings.RegisterTemplate(41551)] = 49;
            childOptions[StubSettings.RegisterTemplate(32357)] = 49;
            childOptions[StubSettings.RegisterTemplate(41558)] = 50;
            childOptions[StubSettings.RegisterTemplate(32360)] = 50;
            childOptions[StubSettings.RegisterTemplate(41565)] = 51;
            childOptions[StubSettings.RegisterTemplate(32363)] = 51;
            childOptions[StubSettings.RegisterTemplate(41572)] = 52;
            childOptions[StubSettings.RegisterTemplate(32366)] = 52;
            childOptions[StubSettings.RegisterTemplate(41579)] = 53;
            childOptions[StubSettings.RegisterTemplate(32369)] = 53;
            childOptions[StubSettings.RegisterTemplate(41586)] = 54;
            childOptions[StubSettings.RegisterTemplate(163)] = 54;
            childOptions[StubSettings.RegisterTemplate(41593)] = 55;
            childOptions[StubSettings.RegisterTemplate(32372)] = 55;
            childOptions[StubSettings.RegisterTemplate(41600)] = 56;
            childOptions[StubSettings.RegisterTemplate(32375)] = 56;
            childOptions[StubSettings.RegisterTemplate(41607)] = 57;
            childOptions[StubSettings.RegisterTemplate(32378)] = 57;
            childOptions[StubSettings.RegisterTemplate(41614)] = 58;
            childOptions[StubSettings.RegisterTemplate(32381)] = 58;
            childOptions[StubSettings.RegisterTemplate(41621)] = 59;
            childOptions[StubSettings.RegisterTemplate(32384)] = 59;
            childOptions[StubSettings.RegisterTemplate(41628)] = 60;
            childOptions[StubSettings.RegisterTemplate(32407)] = 60;
            childOptions[StubSettings.RegisterTemplate(41635)] = 61;
            childOptions[StubSettings.RegisterTemplate(32426)] = 61;
            childOptions[StubSettings.RegisterTemplate(41642)] = 62;
            childOptions[StubSettings.RegisterTemplate(32451)] = 62;
            childOptions[StubSettings.RegisterTemplate(41649)] = 63;
            childOptions[StubSettings.RegisterTemplate(32474)] = 63;
            childOptions[StubSettings.RegisterTemplate(41656)] = 64;
            childOptions[StubSettings.RegisterTemplate(33192)] = 64;
            childOptions[StubSettings.RegisterTemplate(41663)] = 65;
            childOptions[StubSettings.RegisterTemplate(32514)] = 65;
            childOptions[StubSettings.RegisterTemplate(41670)] = 66;
            childOptions[StubSettings.RegisterTemplate(32517)] = 66;
            childOptions[StubSettings.RegisterTemplate(41677)] = 67;
            childOptions[StubSettings.RegisterTemplate(32520)] = 67;
            childOptions[StubSettings.RegisterTemplate(41684)] = 68;
            childOptions[StubSettings.RegisterTemplate(30634)] = 68;
            childOptions[StubSettings.RegisterTemplate(41691)] = 69;
            childOptions[StubSettings.RegisterTemplate(32523)] = 69;
            childOptions[StubSettings.RegisterTemplate(41698)] = 70;
            childOptions[StubSettings.RegisterTemplate(32526)] = 70;
            childOptions[StubSettings.RegisterTemplate(41705)] = 71;
            childOptions[StubSettings.RegisterTemplate(31032)] = 71;
            childOptions[StubSettings.RegisterTemplate(41712)] = 72;
            childOptions[StubSettings.RegisterTemplate(32529)] = 72;
            childOptions[StubSettings.RegisterTemplate(41719)] = 73;
            childOptions[StubSettings.RegisterTemplate(32532)] = 73;
            childOptions[StubSettings.RegisterTemplate(41726)] = 74;
            childOptions[StubSettings.RegisterTemplate(32535)] = 74;
            childOptions[StubSettings.RegisterTemplate(41733)] = 75;
            childOptions[StubSettings.RegisterTemplate(32538)] = 75;
            childOptions[StubSettings.RegisterTemplate(41740)] = 76;
            childOptions[StubSettings.RegisterTemplate(32541)] = 76;
            childOptions[StubSettings.RegisterTemplate(41747)] = 77;
            childOptions[StubSettings.RegisterTemplate(32544)] = 77;
            childOptions[StubSettings.RegisterTemplate(41754)] = 78;
            childOptions[StubSettings.RegisterTemplate(32547)] = 78;
            childOptions[StubSettings.RegisterTemplate(41761)] = 79;
            childOptions[StubSettings.RegisterTemplate(32550)] = 79;
            childOptions[StubSettings.RegisterTemplate(41768)] = 80;
            childOptions[StubSettings.RegisterTemplate(32553)] = 80;
            childOptions[StubSettings.RegisterTemplate(41777)] = 81;
            childOptions[StubSettings.RegisterTemplate(32556)] = 81;
            childOptions[StubSettings.RegisterTemplate(41784)] = 82;
            childOptions[StubSettings.RegisterTemplate(32559)] = 82;
            childOptions[StubSettings.RegisterTemplate(41793)] = 83;
            childOptions[StubSettings.RegisterTemplate(32562)] = 83;
            childOptions[StubSettings.RegisterTemplate(41800)] = 84;
            childOptions[StubSettings.RegisterTemplate(32565)] = 84;
            childOptions[StubSettings.RegisterTemplate(41807)] = 85;
            childOptions[StubSettings.RegisterTemplate(32568)] = 85;
            childOptions[StubSettings.RegisterTemplate(41814)] = 86;
            childOptions[StubSettings.RegisterTemplate(32571)] = 86;
            childOptions[StubSettings.RegisterTemplate(41821)] = 87;
            childOptions[StubSettings.RegisterTemplate(32574)] = 87;
            childOptions[StubSettings.RegisterTemplate(41828)] = 88;
            childOptions[StubSettings.RegisterTemplate(32577)] = 88;
            childOptions[StubSettings.RegisterTemplate(41835)] = 89;
            childOptions[StubSettings.RegisterTemplate(32580)] = 89;
            childOptions[StubSettings.RegisterTemplate(41842)] = 90;
            childOptions[StubSettings.RegisterTemplate(32583)] = 90;
            childOptions[StubSettings.RegisterTemplate(41849)] = 91;
            childOptions[StubSettings.RegisterTemplate(32586)] = 91;
            childOptions[StubSettings.RegisterTemplate(41856)] = 92;
            childOptions[StubSettings.RegisterTemplate(32605)] = 92;
            childOptions[StubSettings.RegisterTemplate(41863)] = 93;
            childOptions[StubSettings.RegisterTemplate(32612)] = 93;
            childOptions[StubSettings.RegisterTemplate(41870)] = 94;
            childOptions[StubSettings.RegisterTemplate(32633)] = 94;
            // Code 95 has only this one line. The argument 33004 is reused by later lines for
            // codes 97, 109, 111, 112, 117 and 125. If equal arguments give equal strings, each of
            // those lines replaces the value stored here, and code 95 ends up with no key at all.
            childOptions[StubSettings.RegisterTemplate(33004)] = 95;
            childOptions[StubSettings.RegisterTemplate(41879)] = 96;
            childOptions[StubSettings.RegisterTemplate(38978)] = 96;
            childOptions[StubSettings.RegisterTemplate(41886)] = 97;
            childOptions[StubSettings.RegisterTemplate(33004)] = 97;
            childOptions[StubSettings.RegisterTemplate(41893)] = 98;
            childOptions[StubSettings.RegisterTemplate(33017)] = 98;
            childOptions[StubSettings.RegisterTemplate(41900)] = 99;
            childOptions[StubSettings.RegisterTemplate(32725)] = 99;
            childOptions[StubSettings.RegisterTemplate(41907)] = 100;
            childOptions[StubSettings.RegisterTemplate(33046)] = 100;
            childOptions[StubSettings.RegisterTemplate(41914)] = 101;
            childOptions[StubSettings.RegisterTemplate(33127)] = 101;
            childOptions[StubSettings.RegisterTemplate(41921)] = 102;
            childOptions[StubSettings.RegisterTemplate(32924)] = 102;
            childOptions[StubSettings.RegisterTemplate(41930)] = 103;
            childOptions[StubSettings.RegisterTemplate(32937)] = 103;
            childOptions[StubSettings.RegisterTemplate(41937)] = 104;
            childOptions[StubSettings.RegisterTemplate(33214)] = 104;
            childOptions[StubSettings.RegisterTemplate(41946)] = 105;
            childOptions[StubSettings.RegisterTemplate(33144)] = 105;
            childOptions[StubSettings.RegisterTemplate(41953)] = 106;
            childOptions[StubSettings.RegisterTemplate(34238)] = 106;
            childOptions[StubSettings.RegisterTemplate(41960)] = 107;
            childOptions[StubSettings.RegisterTemplate(32845)] = 107;
            childOptions[StubSettings.RegisterTemplate(41967)] = 108;
            childOptions[StubSettings.RegisterTemplate(33446)] = 108;
            childOptions[StubSettings.RegisterTemplate(41974)] = 109;
            // Third use of 33004. It moves the shared entry to 109, so code 97 loses this key.
            // Code 109 will in turn keep only the key from RegisterTemplate(41974) once a later
            // 33004 line overwrites the entry.
            childOptions[StubSettings.RegisterTemplate(33004)] = 109;
            // Codes 110 through 127 each get exactly one line, unlike the pairs before and after.
            // Any collision in this stretch therefore leaves the affected code with no key instead
            // of a single remaining key.
            childOptions[StubSettings.RegisterTemplate(34351)] = 110;
            childOptions[StubSettings.RegisterTemplate(33004)] = 111;
            childOptions[StubSettings.RegisterTemplate(33004)] = 112;
            childOptions[StubSettings.RegisterTemplate(32495)] = 113;
            childOptions[StubSettings.RegisterTemplate(32000)] = 114;
            childOptions[StubSettings.RegisterTemplate(32793)] = 115;
            childOptions[StubSettings.RegisterTemplate(33071)] = 116;
            childOptions[StubSettings.RegisterTemplate(33004)] = 117;
            childOptions[StubSettings.RegisterTemplate(32911)] = 118;
            childOptions[StubSettings.RegisterTemplate(33379)] = 119;
            childOptions[StubSettings.RegisterTemplate(33235)] = 120;
            childOptions[StubSettings.RegisterTemplate(33599)] = 121;
            childOptions[StubSettings.RegisterTemplate(34703)] = 122;
            childOptions[StubSettings.RegisterTemplate(32872)] = 123;
            childOptions[StubSettings.RegisterTemplate(33524)] = 124;
            // Last use of 33004, so under the equal-string condition the entry for that key ends
            // at 125. Of the seven codes written through this argument (95, 97, 109, 111, 112,
            // 117, 125), only 125 keeps it. Moving any of those lines below this one would change
            // which code the key returns.
            childOptions[StubSettings.RegisterTemplate(33004)] = 125;
            childOptions[StubSettings.RegisterTemplate(34816)] = 126;
            childOptions[StubSettings.RegisterTemplate(34332)] = 127;
            // The codes jump from 127 to 129; no line assigns 128. No string resolves to 128, and
            // a search of the values for it finds nothing. From here to 206 the codes return to
            // pairs of lines.
            childOptions[StubSettings.RegisterTemplate(41981)] = 129;
            childOptions[StubSettings.RegisterTemplate(32654)] = 129;
            childOptions[StubSettings.RegisterTemplate(41990)] = 130;
            childOptions[StubSettings.RegisterTemplate(32675)] = 130;
            childOptions[StubSettings.RegisterTemplate(41999)] = 131;
            childOptions[StubSettings.RegisterTemplate(32684)] = 131;
            childOptions[StubSettings.RegisterTemplate(42008)] = 132;
            childOptions[StubSettings.RegisterTemplate(32753)] = 132;
            childOptions[StubSettings.RegisterTemplate(42017)] = 133;
            childOptions[StubSettings.RegisterTemplate(32718)] = 133;
            childOptions[StubSettings.RegisterTemplate(42026)] = 134;
            childOptions[StubSettings.RegisterTemplate(33704)] = 134;
            childOptions[StubSettings.RegisterTemplate(42035)] = 135;
            childOptions[StubSettings.RegisterTemplate(32738)] = 135;
            childOptions[StubSettings.RegisterTemplate(42044)] = 136;
            childOptions[StubSettings.RegisterTemplate(33289)] = 136;
            childOptions[StubSettings.RegisterTemplate(42053)] = 137;
            childOptions[StubSettings.RegisterTemplate(33880)] = 137;
            childOptions[StubSettings.RegisterTemplate(42062)] = 138;
            childOptions[StubSettings.RegisterTemplate(33397)] = 138;
            childOptions[StubSettings.RegisterTemplate(42071)] = 139;
            childOptions[StubSettings.RegisterTemplate(32818)] = 139;
            childOptions[StubSettings.RegisterTemplate(42080)] = 140;
            childOptions[StubSettings.RegisterTemplate(33573)] = 140;
            childOptions[StubSettings.RegisterTemplate(42089)] = 141;
            childOptions[StubSettings.RegisterTemplate(32098)] = 141;
            childOptions[StubSettings.RegisterTemplate(42098)] = 142;
            childOptions[StubSettings.RegisterTemplate(33797)] = 142;
            childOptions[StubSettings.RegisterTemplate(42107)] = 143;
            childOptions[StubSettings.RegisterTemplate(33246)] = 143;
            childOptions[StubSettings.RegisterTemplate(42116)] = 144;
            childOptions[StubSettings.RegisterTemplate(33723)] = 144;
            childOptions[StubSettings.RegisterTemplate(42125)] = 145;
            childOptions[StubSettings.RegisterTemplate(33640)] = 145;
            childOptions[StubSettings.RegisterTemplate(42134)] = 146;
            childOptions[StubSettings.RegisterTemplate(33774)] = 146;
            childOptions[StubSettings.RegisterTemplate(42143)] = 147;
            childOptions[StubSettings.RegisterTemplate(33853)] = 147;
            childOptions[StubSettings.RegisterTemplate(42152)] = 148;
            childOptions[StubSettings.RegisterTemplate(33203)] = 148;
            childOptions[StubSettings.RegisterTemplate(42161)] = 149;
            childOptions[StubSettings.RegisterTemplate(33594)] = 149;
            childOptions[StubSettings.RegisterTemplate(42170)] = 150;
            childOptions[StubSettings.RegisterTemplate(32985)] = 150;
            childOptions[StubSettings.RegisterTemplate(42179)] = 151;
            childOptions[StubSettings.RegisterTemplate(32956)] = 151;
            childOptions[StubSettings.RegisterTemplate(42188)] = 152;
            childOptions[StubSettings.RegisterTemplate(33315)] = 152;
            childOptions[StubSettings.RegisterTemplate(42197)] = 153;
            childOptions[StubSettings.RegisterTemplate(33550)] = 153;
            childOptions[StubSettings.RegisterTemplate(42206)] = 154;
            childOptions[StubSettings.RegisterTemplate(33451)] = 154;
            childOptions[StubSettings.RegisterTemplate(42215)] = 155;
            childOptions[StubSettings.RegisterTemplate(33098)] = 155;
            childOptions[StubSettings.RegisterTemplate(42224)] = 156;
            childOptions[StubSettings.RegisterTemplate(33670)] = 156;
            childOptions[StubSettings.RegisterTemplate(42233)] = 157;
            childOptions[StubSettings.RegisterTemplate(33625)] = 157;
            childOptions[StubSettings.RegisterTemplate(42242)] = 158;
            childOptions[StubSettings.RegisterTemplate(33747)] = 158;
            childOptions[StubSettings.RegisterTemplate(42251)] = 159;
            childOptions[StubSettings.RegisterTemplate(33167)] = 159;
            childOptions[StubSettings.RegisterTemplate(42260)] = 160;
            childOptions[StubSettings.RegisterTemplate(33954)] = 160;
            childOptions[StubSettings.RegisterTemplate(42278)] = 161;
            childOptions[StubSettings.RegisterTemplate(33912)] = 161;
            childOptions[StubSettings.RegisterTemplate(42287)] = 162;
            childOptions[StubSettings.RegisterTemplate(33978)] = 162;
            childOptions[StubSettings.RegisterTemplate(42296)] = 163;
            childOptions[StubSettings.RegisterTemplate(33935)] = 163;
            childOptions[StubSettings.RegisterTemplate(42305)] = 164;
            childOptions[StubSettings.RegisterTemplate(33967)] = 164;
            childOptions[StubSettings.RegisterTemplate(42314)] = 165;
            childOptions[StubSettings.RegisterTemplate(33392)] = 165;
            childOptions[StubSettings.RegisterTemplate(42323)] = 166;
            childOptions[StubSettings.RegisterTemplate(33991)] = 166;
            childOptions[StubSettings.RegisterTemplate(42332)] = 167;
            childOptions[StubSettings.RegisterTemplate(34063)] = 167;
            childOptions[StubSettings.RegisterTemplate(42341)] = 168;
            childOptions[StubSettings.RegisterTemplate(34008)] = 168;
            childOptions[StubSettings.RegisterTemplate(42350)] = 169;
            childOptions[StubSettings.RegisterTemplate(34021)] = 169;
            childOptions[StubSettings.RegisterTemplate(42359)] = 170;
            childOptions[StubSettings.RegisterTemplate(34044)] = 170;
            childOptions[StubSettings.RegisterTemplate(42368)] = 171;
            childOptions[StubSettings.RegisterTemplate(34131)] = 171;
            childOptions[StubSettings.RegisterTemplate(42377)] = 172;
            childOptions[StubSettings.RegisterTemplate(34076)] = 172;
            childOptions[StubSettings.RegisterTemplate(42386)] = 173;
            childOptions[StubSettings.RegisterTemplate(34089)] = 173;
            childOptions[StubSettings.RegisterTemplate(42395)] = 174;
            childOptions[StubSettings.RegisterTemplate(34112)] = 174;
            childOptions[StubSettings.RegisterTemplate(42404)] = 175;
            childOptions[StubSettings.RegisterTemplate(33618)] = 175;
            childOptions[StubSettings.RegisterTemplate(42413)] = 176;
            childOptions[StubSettings.RegisterTemplate(34144)] = 176;
            childOptions[StubSettings.RegisterTemplate(42422)] = 177;
            childOptions[StubSettings.RegisterTemplate(34212)] = 177;
            childOptions[StubSettings.RegisterTemplate(42431)] = 178;
            childOptions[StubSettings.RegisterTemplate(34157)] = 178;
            childOptions[StubSettings.RegisterTemplate(42440)] = 179;
            childOptions[StubSettings.RegisterTemplate(34170)] = 179;
            childOptions[StubSettings.RegisterTemplate(42449)] = 180;
            childOptions[StubSettings.RegisterTemplate(34225)] = 180;
            childOptions[StubSettings.RegisterTemplate(42458)] = 181;
            childOptions[StubSettings.RegisterTemplate(34193)] = 181;
            childOptions[StubSettings.RegisterTemplate(42467)] = 182;
            childOptions[StubSettings.RegisterTemplate(33836)] = 182;
            childOptions[StubSettings.RegisterTemplate(42476)] = 183;
            childOptions[StubSettings.RegisterTemplate(33433)] = 183;
            childOptions[StubSettings.RegisterTemplate(42485)] = 184;
            childOptions[StubSettings.RegisterTemplate(34306)] = 184;
            childOptions[StubSettings.RegisterTemplate(42494)] = 185;
            childOptions[StubSettings.RegisterTemplate(34251)] = 185;
            childOptions[StubSettings.RegisterTemplate(42503)] = 186;
            childOptions[StubSettings.RegisterTemplate(34264)] = 186;
            childOptions[StubSettings.RegisterTemplate(42512)] = 187;
            childOptions[StubSettings.RegisterTemplate(34287)] = 187;
            childOptions[StubSettings.RegisterTemplate(42521)] = 188;
            childOptions[StubSettings.RegisterTemplate(34319)] = 188;
            childOptions[StubSettings.RegisterTemplate(42530)] = 189;
            childOptions[StubSettings.RegisterTemplate(33659)] = 189;
            childOptions[StubSettings.RegisterTemplate(42539)] = 190;
            childOptions[StubSettings.RegisterTemplate(33529)] = 190;
            childOptions[StubSettings.RegisterTemplate(42548)] = 191;
            childOptions[StubSettings.RegisterTemplate(34419)] = 191;
            childOptions[StubSettings.RegisterTemplate(42557)] = 192;
            childOptions[StubSettings.RegisterTemplate(34364)] = 192;
            childOptions[StubSettings.RegisterTemplate(42566)] = 193;
            childOptions[StubSettings.RegisterTemplate(34377)] = 193;
            childOptions[StubSettings.RegisterTemplate(42575)] = 194;
            childOptions[StubSettings.RegisterTemplate(34443)] = 194;
            childOptions[StubSettings.RegisterTemplate(42584)] = 195;
            childOptions[StubSettings.RegisterTemplate(34400)] = 195;
            childOptions[StubSettings.RegisterTemplate(42593)] = 196;
            childOptions[StubSettings.RegisterTemplate(34432)] = 196;
            childOptions[StubSettings.RegisterTemplate(42602)] = 197;
            childOptions[StubSettings.RegisterTemplate(33476)] = 197;
            childOptions[StubSettings.RegisterTemplate(42611)] = 198;
            childOptions[StubSettings.RegisterTemplate(34456)] = 198;
            childOptions[StubSettings.RegisterTemplate(42620)] = 199;
            childOptions[StubSettings.RegisterTemplate(34528)] = 199;
            childOptions[StubSettings.RegisterTemplate(42629)] = 200;
            childOptions[StubSettings.RegisterTemplate(34473)] = 200;
            childOptions[StubSettings.RegisterTemplate(42638)] = 201;
            childOptions[StubSettings.RegisterTemplate(34486)] = 201;
            childOptions[StubSettings.RegisterTemplate(42647)] = 202;
            childOptions[StubSettings.RegisterTemplate(34509)] = 202;
            childOptions[StubSettings.RegisterTemplate(42656)] = 203;
            childOptions[StubSettings.RegisterTemplate(34596)] = 203;
            childOptions[StubSettings.RegisterTemplate(42665)] = 204;
            childOptions[StubSettings.RegisterTemplate(34541)] = 204;
            childOptions[StubSettings.RegisterTemplate(42674)] = 205;
            childOptions[StubSettings.RegisterTemplate(34554)] = 205;
            childOptions[StubSettings.RegisterTemplate(42683)] = 206;
            childOptions[StubSettings.RegisterTemplate(34577)] = 206;
            // Code 207 has a single line in the middle of the paired run, so it has only one key.
            // Its neighbours 206 and 208 each have two.
            childOptions[StubSettings.RegisterTemplate(33829)] = 207;
            childOptions[StubSettings.RegisterTemplate(42692)] = 208;
            childOptions[StubSettings.RegisterTemplate(34609)] = 208;
            childOptions[StubSettings.RegisterTemplate(42701)] = 209;
            childOptions[StubSettings.RegisterTemplate(34677)] = 209;
            childOptions[StubSettings.RegisterTemplate(42710)] = 210;
            childOptions[StubSettings.RegisterTemplate(34622)] = 210;
            childOptions[StubSettings.RegisterTemplate(42719)] = 211;
            childOptions[StubSettings.RegisterTemplate(34635)] = 211;
            childOptions[StubSettings.RegisterTemplate(42728)] = 212;
            childOptions[StubSettings.RegisterTemplate(34690)] = 212;
            childOptions[StubSettings.RegisterTemplate(42737)] = 213;
            childOptions[StubSettings.RegisterTemplate(34658)] = 213;
            childOptions[StubSettings.RegisterTemplate(42746)] = 214;
            childOptions[StubSettings.RegisterTemplate(33691)] = 214;
            childOptions[StubSettings.RegisterTemplate(42755)] = 215;
            childOptions[StubSettings.RegisterTemplate(33511)] = 215;
            childOptions[StubSettings.RegisterTemplate(42764)] = 216;
            childOptions[StubSettings.RegisterTemplate(34771)] = 216;
            childOptions[StubSettings.RegisterTemplate(42773)] = 217;
            childOptions[StubSettings.RegisterTemplate(34716)] = 217;
            childOptions[StubSettings.RegisterTemplate(42782)] = 218;
            childOptions[StubSettings.RegisterTemplate(34729)] = 218;
            childOptions[StubSettings.RegisterTemplate(42791)] = 219;
            childOptions[StubSettings.RegisterTemplate(34752)] = 219;
            childOptions[StubSettings.RegisterTemplate(42800)] = 220;
            childOptions[StubSettings.RegisterTemplate(34784)] = 220;
            childOptions[StubSettings.RegisterTemplate(42809)] = 221;
            childOptions[StubSettings.RegisterTemplate(33736)] = 221;
            // Last entry and highest code. Code 222 has only this one key. Once this line runs the
            // table is complete, and it holds no more than 422 entries, fewer if any two calls
            // produced equal strings. Reading a string that none of these lines produced through
            // the dictionary indexer throws KeyNotFoundException, while TryGetValue returns false
            // for it.
            childOptions[StubSettings.RegisterTemplate(34797)] = 222;
        }

        #endregion
    }
}
