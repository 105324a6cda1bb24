namespace SeldaZo
{
    
    internal partial class TextFileSerializer : AspectOptions
    {
        /// <summary>
        /// Builds the table of known names read as version names, mapping each to a numeric code.
        /// Each call replaces the whole table with a new one, so a second call rebuilds it from
        /// scratch rather than adding to it. The field is assigned before any entry is added. Any
        /// reader on another thread must therefore not use the table until this method has
        /// returned, or it may find only part of the entries.
        /// </summary>
        private static void ConnectReference()
        {
            // The default comparer is ordinal and case-sensitive. A name only matches if its case
            // and characters equal the stored key exactly.
            versionList = new System.Collections.Generic.Dictionary<string, int>();
            // Entries go in through the indexer, not Add. If a later line yields a key already
            // present, it replaces the earlier code without raising an error. For any repeated
            // key, the last line in this method decides its code.
            versionList[StubSettings.RegisterTemplate(31891)] = 0;
            versionList[StubSettings.RegisterTemplate(31902)] = 1;
            versionList[StubSettings.RegisterTemplate(31915)] = 2;
            versionList[StubSettings.RegisterTemplate(31932)] = 3;
            versionList[StubSettings.RegisterTemplate(31953)] = 4;
            versionList[StubSettings.RegisterTemplate(31966)] = 5;
            versionList[StubSettings.RegisterTemplate(31981)] = 6;
            // The arguments to RegisterTemplate are not in ascending order, and they don't follow
            // the codes. The codes themselves run 0 to 222 in step with the lines, so keep that
            // order when inserting or removing a line.
            versionList[StubSettings.RegisterTemplate(32770)] = 7;
            versionList[StubSettings.RegisterTemplate(32021)] = 8;
            versionList[StubSettings.RegisterTemplate(32040)] = 9;
            versionList[StubSettings.RegisterTemplate(32061)] = 10;
            versionList[StubSettings.RegisterTemplate(32078)] = 11;
            versionList[StubSettings.RegisterTemplate(32087)] = 12;
            versionList[StubSettings.RegisterTemplate(32098)] = 13;
            versionList[StubSettings.RegisterTemplate(32111)] = 14;
            versionList[StubSettings.RegisterTemplate(32124)] = 15;
            versionList[StubSettings.RegisterTemplate(32135)] = 16;
            versionList[StubSettings.RegisterTemplate(32144)] = 17;
            versionList[StubSettings.RegisterTemplate(32151)] = 18;
            versionList[StubSettings.RegisterTemplate(32158)] = 19;
            versionList[StubSettings.RegisterTemplate(32169)] = 20;
            versionList[StubSettings.RegisterTemplate(32178)] = 21;
            versionList[StubSettings.RegisterTemplate(32187)] = 22;
            versionList[StubSettings.RegisterTemplate(32194)] = 23;
            versionList[StubSettings.RegisterTemplate(32205)] = 24;
            versionList[StubSettings.RegisterTemplate(32216)] = 25;
            versionList[StubSettings.RegisterTemplate(32225)] = 26;
            versionList[StubSettings.RegisterTemplate(32236)] = 27;
            versionList[StubSettings.RegisterTemplate(32255)] = 28;
            versionList[StubSettings.RegisterTemplate(32264)] = 29;
            versionList[StubSettings.RegisterTemplate(32275)] = 30;
            versionList[StubSettings.RegisterTemplate(32290)] = 31;
            versionList[StubSettings.RegisterTemplate(32307)] = 32;
            versionList[StubSettings.RegisterTemplate(32312)] = 33;
            versionList[StubSettings.RegisterTemplate(32315)] = 34;
            versionList[StubSettings.RegisterTemplate(32318)] = 35;
            versionList[StubSettings.RegisterTemplate(32321)] = 36;
            versionList[StubSettings.RegisterTemplate(32324)] = 37;
            versionList[StubSettings.RegisterTemplate(32327)] = 38;
            versionList[StubSettings.RegisterTemplate(32330)] = 39;
            // The arguments here and at code 54 are far below the others. Whatever
            // RegisterTemplate returns for them becomes a key the same way as any other.
            versionList[StubSettings.RegisterTemplate(166)] = 40;
            versionList[StubSettings.RegisterTemplate(32333)] = 41;
            versionList[StubSettings.RegisterTemplate(32336)] = 42;
            versionList[StubSettings.RegisterTemplate(32339)] = 43;
            versionList[StubSettings.RegisterTemplate(32342)] = 44;
            versionList[StubSettings.RegisterTemplate(32345)] = 45;
            versionList[StubSettings.RegisterTemplate(32348)] = 46;
            versionList[StubSettings.RegisterTemplate(32351)] = 47;
            versionList[StubSettings.RegisterTemplate(32354)] = 48;
            versionList[StubSettings.RegisterTemplate(32357)] = 49;
            versionList[StubSettings.RegisterTemplate(32360)] = 50;
            versionList[StubSettings.RegisterTemplate(32363)] = 51;
            versionList[StubSettings.RegisterTemplate(32366)] = 52;
            versionList[StubSettings.RegisterTemplate(32369)] = 53;
            versionList[StubSettings.RegisterTemplate(163)] = 54;
            versionList[StubSettings.RegisterTemplate(32372)] = 55;
            versionList[StubSettings.RegisterTemplate(32375)] = 56;
            versionList[StubSettings.RegisterTemplate(32378)] = 57;
            versionList[StubSettings.RegisterTemplate(32381)] = 58;
            versionList[StubSettings.RegisterTemplate(32384)] = 59;
            versionList[StubSettings.RegisterTemplate(32407)] = 60;
            versionList[StubSettings.RegisterTemplate(32426)] = 61;
            versionList[StubSettings.RegisterTemplate(32451)] = 62;
            versionList[StubSettings.RegisterTemplate(32474)] = 63;
            versionList[StubSettings.RegisterTemplate(33192)] = 64;
            versionList[StubSettings.RegisterTemplate(32514)] = 65;
            versionList[StubSettings.RegisterTemplate(32517)] = 66;
            versionList[StubSettings.RegisterTemplate(32520)] = 67;
            versionList[StubSettings.RegisterTemplate(30634)] = 68;
            versionList[StubSettings.RegisterTemplate(32523)] = 69;
            versionList[StubSettings.RegisterTemplate(32526)] = 70;
            versionList[StubSettings.RegisterTemplate(31032)] = 71;
            versionList[StubSettings.RegisterTemplate(32529)] = 72;
            versionList[StubSettings.RegisterTemplate(32532)] = 73;
            versionList[StubSettings.RegisterTemplate(32535)] = 74;
            versionList[StubSettings.RegisterTemplate(32538)] = 75;
            versionList[StubSettings.RegisterTemplate(32541)] = 76;
            versionList[StubSettings.RegisterTemplate(32544)] = 77;
            versionList[StubSettings.RegisterTemplate(32547)] = 78;
            versionList[StubSettings.RegisterTemplate(32550)] = 79;
            versionList[StubSettings.RegisterTemplate(32553)] = 80;
            versionList[StubSettings.RegisterTemplate(32556)] = 81;
            versionList[StubSettings.RegisterTemplate(32559)] = 82;
            versionList[StubSettings.RegisterTemplate(32562)] = 83;
            versionList[StubSettings.RegisterTemplate(32565)] = 84;
            versionList[StubSettings.RegisterTemplate(32568)] = 85;
            versionList[StubSettings.RegisterTemplate(32571)] = 86;
            versionList[StubSettings.RegisterTemplate(32574)] = 87;
            versionList[StubSettings.RegisterTemplate(32577)] = 88;
            versionList[StubSettings.RegisterTemplate(32580)] = 89;
            versionList[StubSettings.RegisterTemplate(32583)] = 90;
            versionList[StubSettings.RegisterTemplate(32586)] = 91;
            versionList[StubSettings.RegisterTemplate(32605)] = 92;
            versionList[StubSettings.RegisterTemplate(32612)] = 93;
            versionList[StubSettings.RegisterTemplate(32633)] = 94;
            // Argument 33004 is passed for codes 95, 97, 109, 111, 112, 117 and 125. If
            // RegisterTemplate returns equal strings for equal arguments, each later line replaces
            // the earlier code. The key is then left with 125, and no key maps to the other six
            // codes.
            versionList[StubSettings.RegisterTemplate(33004)] = 95;
            versionList[StubSettings.RegisterTemplate(38978)] = 96;
            // Argument 33004 appears again here, so this line follows the same last-write rule as
            // the lines for codes 95 and 97.
            versionList[StubSettings.RegisterTemplate(33004)] = 97;
            versionList[StubSettings.RegisterTemplate(33017)] = 98;
            versionList[StubSettings.RegisterTemplate(32725)] = 99;
            versionList[StubSettings.RegisterTemplate(33046)] = 100;
            versionList[StubSettings.RegisterTemplate(33127)] = 101;
            versionList[StubSettings.RegisterTemplate(32924)] = 102;
            versionList[StubSettings.RegisterTemplate(32937)] = 103;
            versionList[StubSettings.RegisterTemplate(33214)] = 104;
            versionList[StubSettings.RegisterTemplate(33144)] = 105;
            versionList[StubSettings.RegisterTemplate(34238)] = 106;
            versionList[StubSettings.RegisterTemplate(32845)] = 107;
            versionList[StubSettings.RegisterTemplate(33446)] = 108;
            versionList[StubSettings.RegisterTemplate(33004)] = 109;
            versionList[StubSettings.RegisterTemplate(34351)] = 110;
            versionList[StubSettings.RegisterTemplate(33004)] = 111;
            versionList[StubSettings.RegisterTemplate(33004)] = 112;
            versionList[StubSettings.RegisterTemplate(32495)] = 113;
            // Argument 32000 is only ten above 31981, which is passed for code 6. They are still
            // separate arguments, so nothing here makes their keys equal.
            versionList[StubSettings.RegisterTemplate(32000)] = 114;
            versionList[StubSettings.RegisterTemplate(32793)] = 115;
            versionList[StubSettings.RegisterTemplate(33071)] = 116;
            versionList[StubSettings.RegisterTemplate(33004)] = 117;
            versionList[StubSettings.RegisterTemplate(32911)] = 118;
            versionList[StubSettings.RegisterTemplate(33379)] = 119;
            versionList[StubSettings.RegisterTemplate(33235)] = 120;
            versionList[StubSettings.RegisterTemplate(33599)] = 121;
            versionList[StubSettings.RegisterTemplate(34703)] = 122;
            versionList[StubSettings.RegisterTemplate(32872)] = 123;
            versionList[StubSettings.RegisterTemplate(33524)] = 124;
            versionList[StubSettings.RegisterTemplate(33004)] = 125;
            versionList[StubSettings.RegisterTemplate(34816)] = 126;
            versionList[StubSettings.RegisterTemplate(34332)] = 127;
            versionList[StubSettings.RegisterTemplate(32654)] = 128;
            versionList[StubSettings.RegisterTemplate(32675)] = 129;
            versionList[StubSettings.RegisterTemplate(32684)] = 130;
            versionList[StubSettings.RegisterTemplate(32753)] = 131;
            versionList[StubSettings.RegisterTemplate(32718)] = 132;
            versionList[StubSettings.RegisterTemplate(33704)] = 133;
            versionList[StubSettings.RegisterTemplate(32738)] = 134;
            versionList[StubSettings.RegisterTemplate(33289)] = 135;
            versionList[StubSettings.RegisterTemplate(33880)] = 136;
            versionList[StubSettings.RegisterTemplate(33397)] = 137;
            versionList[StubSettings.RegisterTemplate(32818)] = 138;
            versionList[StubSettings.RegisterTemplate(33573)] = 139;
            // Argument 32098 was also passed for code 13. If it gives the same string again, this
            // line replaces that entry, and the name classifies as 140 rather than 13.
            versionList[StubSettings.RegisterTemplate(32098)] = 140;
            versionList[StubSettings.RegisterTemplate(33797)] = 141;
            versionList[StubSettings.RegisterTemplate(33246)] = 142;
            versionList[StubSettings.RegisterTemplate(33723)] = 143;
            versionList[StubSettings.RegisterTemplate(33640)] = 144;
            versionList[StubSettings.RegisterTemplate(33774)] = 145;
            versionList[StubSettings.RegisterTemplate(33853)] = 146;
            versionList[StubSettings.RegisterTemplate(33203)] = 147;
            versionList[StubSettings.RegisterTemplate(33594)] = 148;
            versionList[StubSettings.RegisterTemplate(32985)] = 149;
            versionList[StubSettings.RegisterTemplate(32956)] = 150;
            versionList[StubSettings.RegisterTemplate(33315)] = 151;
            versionList[StubSettings.RegisterTemplate(33550)] = 152;
            versionList[StubSettings.RegisterTemplate(33451)] = 153;
            versionList[StubSettings.RegisterTemplate(33098)] = 154;
            versionList[StubSettings.RegisterTemplate(33670)] = 155;
            versionList[StubSettings.RegisterTemplate(33625)] = 156;
            versionList[StubSettings.RegisterTemplate(33747)] = 157;
            versionList[StubSettings.RegisterTemplate(33167)] = 158;
            versionList[StubSettings.RegisterTemplate(33954)] = 159;
            versionList[StubSettings.RegisterTemplate(33899)] = 160;
            versionList[StubSettings.RegisterTemplate(33912)] = 161;
            versionList[StubSettings.RegisterTemplate(33978)] = 162;
            versionList[StubSettings.RegisterTemplate(33935)] = 163;
            versionList[StubSettings.RegisterTemplate(33967)] = 164;
            versionList[StubSettings.RegisterTemplate(33392)] = 165;
            versionList[StubSettings.RegisterTemplate(33991)] = 166;
            versionList[StubSettings.RegisterTemplate(34063)] = 167;
            versionList[StubSettings.RegisterTemplate(34008)] = 168;
            versionList[StubSettings.RegisterTemplate(34021)] = 169;
            versionList[StubSettings.RegisterTemplate(34044)] = 170;
            versionList[StubSettings.RegisterTemplate(34131)] = 171;
            versionList[StubSettings.RegisterTemplate(34076)] = 172;
            versionList[StubSettings.RegisterTemplate(34089)] = 173;
            versionList[StubSettings.RegisterTemplate(34112)] = 174;
            versionList[StubSettings.RegisterTemplate(33618)] = 175;
            versionList[StubSettings.RegisterTemplate(34144)] = 176;
            versionList[StubSettings.RegisterTemplate(34212)] = 177;
            versionList[StubSettings.RegisterTemplate(34157)] = 178;
            versionList[StubSettings.RegisterTemplate(34170)] = 179;
            versionList[StubSettings.RegisterTemplate(34225)] = 180;
            versionList[StubSettings.RegisterTemplate(34193)] = 181;
            versionList[StubSettings.RegisterTemplate(33836)] = 182;
            versionList[StubSettings.RegisterTemplate(33433)] = 183;
            versionList[StubSettings.RegisterTemplate(34306)] = 184;
            versionList[StubSettings.RegisterTemplate(34251)] = 185;
            versionList[StubSettings.RegisterTemplate(34264)] = 186;
            versionList[StubSettings.RegisterTemplate(34287)] = 187;
            versionList[StubSettings.RegisterTemplate(34319)] = 188;
            versionList[StubSettings.RegisterTemplate(33659)] = 189;
            versionList[StubSettings.RegisterTemplate(33529)] = 190;
            versionList[StubSettings.RegisterTemplate(34419)] = 191;
            versionList[StubSettings.RegisterTemplate(34364)] = 192;
            versionList[StubSettings.RegisterTemplate(34377)] = 193;
            versionList[StubSettings.RegisterTemplate(34443)] = 194;
            versionList[StubSettings.RegisterTemplate(34400)] = 195;
            versionList[StubSettings.RegisterTemplate(34432)] = 196;
            versionList[StubSettings.RegisterTemplate(33476)] = 197;
            versionList[StubSettings.RegisterTemplate(34456)] = 198;
            versionList[StubSettings.RegisterTemplate(34528)] = 199;
            versionList[StubSettings.RegisterTemplate(34473)] = 200;
            versionList[StubSettings.RegisterTemplate(34486)] = 201;
            versionList[StubSettings.RegisterTemplate(34509)] = 202;
            versionList[StubSettings.RegisterTemplate(34596)] = 203;
            versionList[StubSettings.RegisterTemplate(34541)] = 204;
            versionList[StubSettings.RegisterTemplate(34554)] = 205;
            versionList[StubSettings.RegisterTemplate(34577)] = 206;
            versionList[StubSettings.RegisterTemplate(33829)] = 207;
            versionList[StubSettings.RegisterTemplate(34609)] = 208;
            versionList[StubSettings.RegisterTemplate(34677)] = 209;
            versionList[StubSettings.RegisterTemplate(34622)] = 210;
            versionList[StubSettings.RegisterTemplate(34635)] = 211;
            versionList[StubSettings.RegisterTemplate(34690)] = 212;
            versionList[StubSettings.RegisterTemplate(34658)] = 213;
            versionList[StubSettings.RegisterTemplate(33691)] = 214;
            versionList[StubSettings.RegisterTemplate(33511)] = 215;
            versionList[StubSettings.RegisterTemplate(34771)] = 216;
            versionList[StubSettings.RegisterTemplate(34716)] = 217;
            versionList[StubSettings.RegisterTemplate(34729)] = 218;
            versionList[StubSettings.RegisterTemplate(34752)] = 219;
            versionList[StubSettings.RegisterTemplate(34784)] = 220;
            versionList[StubSettings.RegisterTemplate(33736)] = 221;
            // This is the last entry, so 222 is the highest code this table can hold. A reader
            // that sizes an array from the codes needs 223 slots.
            versionList[StubSettings.RegisterTemplate(34797)] = 222;
        }
        /// <summary>
        /// Builds the second table from the same arguments, in the same order, with the same codes
        /// as the version table. It is a separate Dictionary instance, so changing one table later
        /// does not change the other. A change to either method has to be repeated in the other, or
        /// the two tables will classify names differently. As with the first table, the field is
        /// assigned before the entries are added. Readers must wait until this method has returned.
        /// </summary>
        private static void InsertPath()
        {
            // This uses the same ordinal, case-sensitive default comparer as the version table. A
            // null key from RegisterTemplate would make the indexer throw ArgumentNullException,
            // and the table would be left part-filled.
            generatorList = new System.Collections.Generic.Dictionary<string, int>();
            // Entries are set through the indexer, so a repeated key keeps the code from its last
            // line. This matches the version table.
            generatorList[StubSettings.RegisterTemplate(31891)] = 0;
            generatorList[StubSettings.RegisterTemplate(31902)] = 1;
            generatorList[StubSettings.RegisterTemplate(31915)] = 2;
            generatorList[StubSettings.RegisterTemplate(31932)] = 3;
            generatorList[StubSettings.RegisterTemplate(31953)] = 4;
            generatorList[StubSettings.RegisterTemplate(31966)] = 5;
            generatorList[StubSettings.RegisterTemplate(31981)] = 6;
            generatorList[StubSettings.RegisterTemplate(32770)] = 7;
            generatorList[StubSettings.RegisterTemplate(32021)] = 8;
            generatorList[StubSettings.RegisterTemplate(32040)] = 9;
            generatorList[StubSettings.RegisterTemplate(32061)] = 10;
            generatorList[StubSettings.RegisterTemplate(32078)] = 11;
            generatorList[StubSettings.RegisterTemplate(32087)] = 12;
            generatorList[StubSettings.RegisterTemplate(32098)] = 13;
            generatorList[StubSettings.RegisterTemplate(32111)] = 14;
            generatorList[StubSettings.RegisterTemplate(32124)] = 15;
            generatorList[StubSettings.RegisterTemplate(32135)] = 16;
            generatorList[StubSettings.RegisterTemplate(32144)] = 17;
            generatorList[StubSettings.RegisterTemplate(32151)] = 18;
            generatorList[StubSettings.RegisterTemplate(32158)] = 19;
            generatorList[StubSettings.RegisterTemplate(32169)] = 20;
            generatorList[StubSettings.RegisterTemplate(32178)] = 21;
            generatorList[StubSettings.RegisterTemplate(32187)] = 22;
            generatorList[StubSettings.RegisterTemplate(32194)] = 23;
            generatorList[StubSettings.RegisterTemplate(32205)] = 24;
            generatorList[StubSettings.RegisterTemplate(32216)] = 25;
            generatorList[StubSettings.RegisterTemplate(32225)] = 26;
            generatorList[StubSettings.RegisterTemplate(32236)] = 27;
            generatorList[StubSettings.RegisterTemplate(32255)] = 28;
            generatorList[StubSettings.RegisterTemplate(32264)] = 29;
            generatorList[StubSettings.RegisterTemplate(32275)] = 30;
            generatorList[StubSettings.RegisterTemplate(32290)] = 31;
            generatorList[StubSettings.RegisterTemplate(32307)] = 32;
            generatorList[StubSettings.RegisterTemplate(32312)] = 33;
            generatorList[StubSettings.RegisterTemplate(32315)] = 34;
            generatorList[StubSettings.RegisterTemplate(32318)] = 35;
            generatorList[StubSettings.RegisterTemplate(32321)] = 36;
            generatorList[StubSettings.RegisterTemplate(32324)] = 37;
            generatorList[StubSettings.RegisterTemplate(32327)] = 38;
            generatorList[StubSettings.RegisterTemplate(32330)] = 39;
            generatorList[StubSettings.RegisterTemplate(166)] = 40;
            generatorList[StubSettings.RegisterTemplate(32333)] = 41;
            generatorList[StubSettings.RegisterTemplate(32336)] = 42;
            generatorList[StubSettings.RegisterTemplate(32339)] = 43;
            generatorList[StubSettings.RegisterTemplate(32342)] = 44;
            generatorList[StubSettings.RegisterTemplate(32345)] = 45;
            generatorList[StubSettings.RegisterTemplate(32348)] = 46;
            generatorList[StubSettings.RegisterTemplate(32351)] = 47;
            generatorList[StubSettings.RegisterTemplate(32354)] = 48;
            generatorList[StubSettings.RegisterTemplate(32357)] = 49;
            generatorList[StubSettings.RegisterTemplate(32360)] = 50;
            generatorList[StubSettings.RegisterTemplate(32363)] = 51;
            generatorList[StubSettings.RegisterTemplate(32366)] = 52;
            generatorList[StubSettings.RegisterTemplate(32369)] = 53;
            generatorList[StubSettings.RegisterTemplate(163)] = 54;
            generatorList[StubSettings.RegisterTemplate(32372)] = 55;
            generatorList[StubSettings.RegisterTemplate(32375)] = 56;
            generatorList[StubSettings.RegisterTemplate(32378)] = 57;
            generatorList[StubSettings.RegisterTemplate(32381)] = 58;
            generatorList[StubSettings.RegisterTemplate(32384)] = 59;
            generatorList[StubSettings.RegisterTemplate(32407)] = 60;
            generatorList[StubSettings.RegisterTemplate(32426)] = 61;
            generatorList[StubSettings.RegisterTemplate(32451)] = 62;
            generatorList[StubSettings.RegisterTemplate(32474)] = 63;
            generatorList[StubSettings.RegisterTemplate(33192)] = 64;
            generatorList[StubSettings.RegisterTemplate(32514)] = 65;
            generatorList[StubSettings.RegisterTemplate(32517)] = 66;
            generatorList[StubSettings.RegisterTemplate(32520)] = 67;
            generatorList[StubSettings.RegisterTemplate(30634)] = 68;
            generatorList[StubSettings.RegisterTemplate(32523)] = 69;
            generatorList[StubSettings.RegisterTemplate(32526)] = 70;
            generatorList[StubSettings.RegisterTemplate(31032)] = 71;
            generatorList[StubSettings.RegisterTemplate(32529)] = 72;
            generatorList[StubSettings.RegisterTemplate(32532)] = 73;
            generatorList[StubSettings.RegisterTemplate(32535)] = 74;
            generatorList[StubSettings.RegisterTemplate(32538)] = 75;
            generatorList[StubSettings.RegisterTemplate(32541)] = 76;
            generatorList[StubSettings.RegisterTemplate(32544)] = 77;
            generatorList[StubSettings.RegisterTemplate(32547)] = 78;
            generatorList[StubSettings.RegisterTemplate(32550)] = 79;
            generatorList[StubSettings.RegisterTemplate(32553)] = 80;
            generatorList[StubSettings.RegisterTemplate(32556)] = 81;
            generatorList[StubSettings.RegisterTemplate(32559)] = 82;
            generatorList[StubSettings.RegisterTemplate(32562)] = 83;
            generatorList[StubSettings.RegisterTemplate(32565)] = 84;
            generatorList[StubSettings.RegisterTemplate(32568)] = 85;
            generatorList[StubSettings.RegisterTemplate(32571)] = 86;
            generatorList[StubSettings.RegisterTemplate(32574)] = 87;
            generatorList[StubSettings.RegisterTemplate(32577)] = 88;
            generatorList[StubSettings.RegisterTemplate(32580)] = 89;
            generatorList[StubSettings.RegisterTemplate(32583)] = 90;
            generatorList[StubSettings.RegisterTemplate(32586)] = 91;
            generatorList[StubSettings.RegisterTemplate(32605)] = 92;
            generatorList[StubSettings.RegisterTemplate(32612)] = 93;
            generatorList[StubSettings.RegisterTemplate(32633)] = 94;
            // Argument 33004 recurs for codes 97, 109, 111, 112, 117 and 125. Under the last-write
            // rule, its key ends at 125 here as in the version table, so the two tables still
            // agree.
            generatorList[StubSettings.RegisterTemplate(33004)] = 95;
            generatorList[StubSettings.RegisterTemplate(38978)] = 96;
            generatorList[StubSettings.RegisterTemplate(33004)] = 97;
            generatorList[StubSettings.RegisterTemplate(33017)] = 98;
            generatorList[StubSettings.RegisterTemplate(32725)] = 99;
            generatorList[StubSettings.RegisterTemplate(33046)] = 100;
            generatorList[StubSettings.RegisterTemplate(33127)] = 101;
            generatorList[StubSettings.RegisterTemplate(32924)] = 102;
            generatorList[StubSettings.RegisterTemplate(32937)] = 103;
            generatorList[StubSettings.RegisterTemplate(33214)] = 104;
            generatorList[StubSettings.RegisterTemplate(33144)] = 105;
            generatorList[StubSettings.RegisterTemplate(34238)] = 106;
            generatorList[StubSettings.RegisterTemplate(32845)] = 107;
            generatorList[StubSettings.RegisterTemplate(33446)] = 108;
            generatorList[StubSettings.RegisterTemplate(33004)] = 109;
            generatorList[StubSettings.RegisterTemplate(34351)] = 110;
            generatorList[StubSettings.RegisterTemplate(33004)] = 111;
            generatorList[StubSettings.RegisterTemplate(33004)] = 112;
            generatorList[StubSettings.RegisterTemplate(32495)] = 113;
            generatorList[StubSettings.RegisterTemplate(32000)] = 114;
            generatorList[StubSettings.RegisterTemplate(32793)] = 115;
            generatorList[StubSettings.RegisterTemplate(33071)] = 116;
            generatorList[StubSettings.RegisterTemplate(33004)] = 117;
            generatorList[StubSettings.RegisterTemplate(32911)] = 118;
            generatorList[StubSettings.RegisterTemplate(33379)] = 119;
            generatorList[StubSettings.RegisterTemplate(33235)] = 120;
            generatorList[StubSettings.RegisterTemplate(33599)] = 121;
            generatorList[StubSettings.RegisterTemplate(34703)] = 122;
            generatorList[StubSettings.RegisterTemplate(32872)] = 123;
            generatorList[StubSettings.RegisterTemplate(33524)] = 124;
            generatorList[StubSettings.RegisterTemplate(33004)] = 125;
            generatorList[StubSettings.RegisterTemplate(34816)] = 126;
            generatorList[StubSettings.RegisterTemplate(34332)] = 127;
            generatorList[StubSettings.RegisterTemplate(32654)] = 128;
            generatorList[StubSettings.RegisterTemplate(32675)] = 129;
            generatorList[StubSettings.RegisterTemplate(32684)] = 130;
            generatorList[StubSettings.RegisterTemplate(32753)] = 131;
            generatorList[StubSettings.RegisterTemplate(32718)] = 132;
            generatorList[StubSettings.RegisterTemplate(33704)] = 133;
            generatorList[StubSettings.RegisterTemplate(32738)] = 134;
            generatorList[StubSettings.RegisterTemplate(33289)] = 135;
            generatorList[StubSettings.RegisterTemplate(33880)] = 136;
            generatorList[StubSettings.RegisterTemplate(33397)] = 137;
            generatorList[StubSettings.RegisterTemplate(32818)] = 138;
            generatorList[StubSettings.RegisterTemplate(33573)] = 139;
            // This repeats argument 32098 from code 13. As in the version table, the later line
            // replaces the earlier one if the strings match.
            generatorList[StubSettings.RegisterTemplate(32098)] = 140;
            generatorList[StubSettings.RegisterTemplate(33797)] = 141;
            generatorList[StubSettings.RegisterTemplate(33246)] = 142;
            generatorList[StubSettings.RegisterTemplate(33723)] = 143;
            generatorList[StubSettings.RegisterTemplate(33640)] = 144;
            generatorList[StubSettings.RegisterTemplate(33774)] = 145;
            generatorList[StubSettings.RegisterTemplate(33853)] = 146;
            generatorList[StubSettings.RegisterTemplate(33203)] = 147;
            generatorList[StubSettings.RegisterTemplate(33594)] = 148;
            generatorList[StubSettings.RegisterTemplate(32985)] = 149;
            generatorList[StubSettings.RegisterTemplate(32956)] = 150;
            generatorList[StubSettings.RegisterTemplate(33315)] = 151;
            generatorList[StubSettings.RegisterTemplate(33550)] = 152;
            generatorList[StubSettings.RegisterTemplate(33451)] = 153;
            generatorList[StubSettings.RegisterTemplate(33098)] = 154;
            generatorList[StubSettings.RegisterTemplate(33670)] = 155;
            generatorList[StubSettings.RegisterTemplate(33625)] = 156;
            generatorList[StubSettings.RegisterTemplate(33747)] = 157;
            generatorList[StubSettings.RegisterTemplate(33167)] = 158;
            generatorList[StubSettings.RegisterTemplate(33954)] = 159;
            generatorList[StubSettings.RegisterTemplate(33899)] = 160;
            generatorList[StubSettings.RegisterTemplate(33912)] = 161;
            generatorList[StubSettings.RegisterTemplate(33978)] = 162;
            generatorList[StubSettings.RegisterTemplate(33935)] = 163;
            generatorList[StubSettings.RegisterTemplate(33967)] = 164;
            generatorList[StubSettings.RegisterTemplate(33392)] = 165;
            generatorList[StubSettings.RegisterTemplate(33991)] = 166;
            generatorList[StubSettings.RegisterTemplate(34063)] = 167;
            generatorList[StubSettings.RegisterTemplate(34008)] = 168;
            generatorList[StubSettings.RegisterTemplate(34021)] = 169;
            generatorList[StubSettings.RegisterTemplate(34044)] = 170;
            generatorList[StubSettings.RegisterTemplate(34131)] = 171;
            generatorList[StubSettings.RegisterTemplate(34076)] = 172;
            generatorList[StubSettings.RegisterTemplate(34089)] = 173;
            generatorList[StubSettings.RegisterTemplate(34112)] = 174;
            generatorList[StubSettings.RegisterTemplate(33618)] = 175;
            generatorList[StubSettings.RegisterTemplate(34144)] = 176;
            generatorList[StubSettings.RegisterTemplate(34212)] = 177;
            generatorList[StubSettings.RegisterTemplate(34157)] = 178;
            generatorList[StubSettings.RegisterTemplate(34170)] = 179;
            generatorList[StubSettings.RegisterTemplate(34225)] = 180;
            generatorList[StubSettings.RegisterTemplate(34193)] = 181;
            generatorList[StubSettings.RegisterTemplate(33836)] = 182;
            generatorList[StubSettings.RegisterTemplate(33433)] = 183;
            generatorList[StubSettings.RegisterTemplate(34306)] = 184;
            generatorList[StubSettings.RegisterTemplate(34251)] = 185;
            generatorList[StubSettings.RegisterTemplate(34264)] = 186;
            generatorList[StubSettings.RegisterTemplate(34287)] = 187;
            generatorList[StubSettings.RegisterTemplate(34319)] = 188;
            generatorList[StubSettings.RegisterTemplate(33659)] = 189;
            generatorList[StubSettings.RegisterTemplate(33529)] = 190;
            generatorList[StubSettings.RegisterTemplate(34419)] = 191;
            generatorList[StubSettings.RegisterTemplate(34364)] = 192;
            generatorList[StubSettings.RegisterTemplate(34377)] = 193;
            generatorList[StubSettings.RegisterTemplate(34443)] = 194;
            generatorList[StubSettings.RegisterTemplate(34400)] = 195;
            generatorList[StubSettings.RegisterTemplate(34432)] = 196;
            generatorList[StubSettings.RegisterTemplate(33476)] = 197;
            generatorList[StubSettings.RegisterTemplate(34456)] = 198;
            generatorList[StubSettings.RegisterTemplate(34528)] = 199;
            generatorList[StubSettings.RegisterTemplate(34473)] = 200;
            generatorList[StubSettings.RegisterTemplate(34486)] = 201;
            generatorList[StubSettings.RegisterTemplate(34509)] = 202;
            generatorList[StubSettings.RegisterTemplate(34596)] = 203;
            generatorList[StubSettings.RegisterTemplate(34541)] = 204;
            generatorList[StubSettings.RegisterTemplate(34554)] = 205;
            generatorList[StubSettings.RegisterTemplate(34577)] = 206;
            generatorList[StubSettings.RegisterTemplate(33829)] = 207;
            generatorList[StubSettings.RegisterTemplate(34609)] = 208;
            generatorList[StubSettings.RegisterTemplate(34677)] = 209;
            generatorList[StubSettings.RegisterTemplate(34622)] = 210;
            generatorList[StubSettings.RegisterTemplate(34635)] = 211;
            generatorList[StubSettings.RegisterTemplate(34690)] = 212;
            generatorList[StubSettings.RegisterTemplate(34658)] = 213;
            generatorList[StubSettings.RegisterTemplate(33691)] = 214;
            generatorList[StubSettings.RegisterTemplate(33511)] = 215;
            generatorList[StubSettings.RegisterTemplate(34771)] = 216;
            generatorList[StubSettings.RegisterTemplate(34716)] = 217;
            generatorList[StubSettings.RegisterTemplate(34729)] = 218;
            generatorList[StubSettings.RegisterTemplate(34752)] = 219;
            generatorList[StubSettings.RegisterTemplate(34784)] = 220;
            generatorList[StubSettings.RegisterTemplate(33736)] = 221;
            // This is the final code, 222, the same bound as the version table. Both tables must
            // end on the same entry to stay in step.
            generatorList[StubSettings.RegisterTemplate(34797)] = 222;
        }
    }
}
