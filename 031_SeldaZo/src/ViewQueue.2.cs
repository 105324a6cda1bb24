using System.Collections.Generic;

namespace SeldaZo
{
    internal partial class ViewQueue : DialogLayout
    {
        /// <summary>
        /// Sets the view's default sizes before any other setup runs.
        /// </summary>
        internal ViewQueue()
        {
            // handlerCollection starts at 2048 and CloseEditor at 256. These defaults hold until
            // something else assigns these members.
            handlerCollection = 2048;
            CloseEditor = 256;
        }

        /// <summary>
        /// Builds the outputList table from scratch. Each call assigns a new Dictionary to the
        /// static field, so any earlier table is replaced as a whole rather than merged.
        /// </summary>
        static void DisconnectStore()
        {
            // The table is created empty and filled with the indexer, not Add. Assigning a key
            // that is already present replaces its value instead of throwing, so a later line
            // silently wins over an earlier one for the same text.
            outputList = new Dictionary<string, int>();
            // Codes run from 0 to 222 in line order. Code 0 goes to the text for id 31891, code 1
            // to the text for 31902, and so on. A consumer that expects every code in that range
            // may not find all of them, because some keys are assigned more than once.
            outputList[CommandResolver.OrderProcess(31891)] = 0;
            outputList[CommandResolver.OrderProcess(31902)] = 1;
            outputList[CommandResolver.OrderProcess(31915)] = 2;
            outputList[CommandResolver.OrderProcess(31932)] = 3;
            outputList[CommandResolver.OrderProcess(31953)] = 4;
            outputList[CommandResolver.OrderProcess(31966)] = 5;
            outputList[CommandResolver.OrderProcess(31981)] = 6;
            // Ids are not in ascending order in several places, such as 32770 here between 31981
            // and 32021. The code attached to each key comes from its position in this list, not
            // from the id, so reordering lines changes which code a text maps to.
            outputList[CommandResolver.OrderProcess(32770)] = 7;
            outputList[CommandResolver.OrderProcess(32021)] = 8;
            outputList[CommandResolver.OrderProcess(32040)] = 9;
            outputList[CommandResolver.OrderProcess(32061)] = 10;
            outputList[CommandResolver.OrderProcess(32078)] = 11;
            outputList[CommandResolver.OrderProcess(32087)] = 12;
            outputList[CommandResolver.OrderProcess(32098)] = 13;
            outputList[CommandResolver.OrderProcess(32111)] = 14;
            outputList[CommandResolver.OrderProcess(32124)] = 15;
            outputList[CommandResolver.OrderProcess(32135)] = 16;
            outputList[CommandResolver.OrderProcess(32144)] = 17;
            outputList[CommandResolver.OrderProcess(32151)] = 18;
            outputList[CommandResolver.OrderProcess(32158)] = 19;
            outputList[CommandResolver.OrderProcess(32169)] = 20;
            outputList[CommandResolver.OrderProcess(32178)] = 21;
            outputList[CommandResolver.OrderProcess(32187)] = 22;
            outputList[CommandResolver.OrderProcess(32194)] = 23;
            outputList[CommandResolver.OrderProcess(32205)] = 24;
            outputList[CommandResolver.OrderProcess(32216)] = 25;
            outputList[CommandResolver.OrderProcess(32225)] = 26;
            outputList[CommandResolver.OrderProcess(32236)] = 27;
            outputList[CommandResolver.OrderProcess(32255)] = 28;
            outputList[CommandResolver.OrderProcess(32264)] = 29;
            outputList[CommandResolver.OrderProcess(32275)] = 30;
            outputList[CommandResolver.OrderProcess(32290)] = 31;
            outputList[CommandResolver.OrderProcess(32307)] = 32;
            outputList[CommandResolver.OrderProcess(32312)] = 33;
            outputList[CommandResolver.OrderProcess(32315)] = 34;
            outputList[CommandResolver.OrderProcess(32318)] = 35;
            outputList[CommandResolver.OrderProcess(32321)] = 36;
            outputList[CommandResolver.OrderProcess(32324)] = 37;
            outputList[CommandResolver.OrderProcess(32327)] = 38;
            outputList[CommandResolver.OrderProcess(32330)] = 39;
            // Ids 166 and 163 (the latter at code 54) lie far outside the neighbouring ids. They
            // still take the next code in sequence, 40 and 54 respectively.
            outputList[CommandResolver.OrderProcess(166)] = 40;
            outputList[CommandResolver.OrderProcess(32333)] = 41;
            outputList[CommandResolver.OrderProcess(32336)] = 42;
            outputList[CommandResolver.OrderProcess(32339)] = 43;
            outputList[CommandResolver.OrderProcess(32342)] = 44;
            outputList[CommandResolver.OrderProcess(32345)] = 45;
            outputList[CommandResolver.OrderProcess(32348)] = 46;
            outputList[CommandResolver.OrderProcess(32351)] = 47;
            outputList[CommandResolver.OrderProcess(32354)] = 48;
            outputList[CommandResolver.OrderProcess(32357)] = 49;
            outputList[CommandResolver.OrderProcess(32360)] = 50;
            outputList[CommandResolver.OrderProcess(32363)] = 51;
            outputList[CommandResolver.OrderProcess(32366)] = 52;
            outputList[CommandResolver.OrderProcess(32369)] = 53;
            outputList[CommandResolver.OrderProcess(163)] = 54;
            outputList[CommandResolver.OrderProcess(32372)] = 55;
            outputList[CommandResolver.OrderProcess(32375)] = 56;
            outputList[CommandResolver.OrderProcess(32378)] = 57;
            outputList[CommandResolver.OrderProcess(32381)] = 58;
            outputList[CommandResolver.OrderProcess(32384)] = 59;
            outputList[CommandResolver.OrderProcess(32407)] = 60;
            outputList[CommandResolver.OrderProcess(32426)] = 61;
            outputList[CommandResolver.OrderProcess(32451)] = 62;
            outputList[CommandResolver.OrderProcess(32474)] = 63;
            outputList[CommandResolver.OrderProcess(33192)] = 64;
            outputList[CommandResolver.OrderProcess(32514)] = 65;
            outputList[CommandResolver.OrderProcess(32517)] = 66;
            outputList[CommandResolver.OrderProcess(32520)] = 67;
            outputList[CommandResolver.OrderProcess(30634)] = 68;
            outputList[CommandResolver.OrderProcess(32523)] = 69;
            outputList[CommandResolver.OrderProcess(32526)] = 70;
            outputList[CommandResolver.OrderProcess(31032)] = 71;
            outputList[CommandResolver.OrderProcess(32529)] = 72;
            outputList[CommandResolver.OrderProcess(32532)] = 73;
            outputList[CommandResolver.OrderProcess(32535)] = 74;
            outputList[CommandResolver.OrderProcess(32538)] = 75;
            outputList[CommandResolver.OrderProcess(32541)] = 76;
            outputList[CommandResolver.OrderProcess(32544)] = 77;
            outputList[CommandResolver.OrderProcess(32547)] = 78;
            outputList[CommandResolver.OrderProcess(32550)] = 79;
            outputList[CommandResolver.OrderProcess(32553)] = 80;
            outputList[CommandResolver.OrderProcess(32556)] = 81;
            outputList[CommandResolver.OrderProcess(32559)] = 82;
            outputList[CommandResolver.OrderProcess(32562)] = 83;
            outputList[CommandResolver.OrderProcess(32565)] = 84;
            outputList[CommandResolver.OrderProcess(32568)] = 85;
            outputList[CommandResolver.OrderProcess(32571)] = 86;
            outputList[CommandResolver.OrderProcess(32574)] = 87;
            outputList[CommandResolver.OrderProcess(32577)] = 88;
            outputList[CommandResolver.OrderProcess(32580)] = 89;
            outputList[CommandResolver.OrderProcess(32583)] = 90;
            outputList[CommandResolver.OrderProcess(32586)] = 91;
            outputList[CommandResolver.OrderProcess(32605)] = 92;
            outputList[CommandResolver.OrderProcess(32612)] = 93;
            outputList[CommandResolver.OrderProcess(32633)] = 94;
            // The text from id 33004 is assigned here and again for codes 97, 109, 111, 112, 117
            // and 125. Because the indexer overwrites, the entry ends as 125. Lookups for that
            // text never return 95, 97, 109, 111, 112 or 117.
            outputList[CommandResolver.OrderProcess(33004)] = 95;
            outputList[CommandResolver.OrderProcess(38978)] = 96;
            outputList[CommandResolver.OrderProcess(33004)] = 97;
            outputList[CommandResolver.OrderProcess(33017)] = 98;
            outputList[CommandResolver.OrderProcess(32725)] = 99;
            outputList[CommandResolver.OrderProcess(33046)] = 100;
            outputList[CommandResolver.OrderProcess(33127)] = 101;
            outputList[CommandResolver.OrderProcess(32924)] = 102;
            outputList[CommandResolver.OrderProcess(32937)] = 103;
            outputList[CommandResolver.OrderProcess(33214)] = 104;
            outputList[CommandResolver.OrderProcess(33144)] = 105;
            outputList[CommandResolver.OrderProcess(34238)] = 106;
            outputList[CommandResolver.OrderProcess(32845)] = 107;
            outputList[CommandResolver.OrderProcess(33446)] = 108;
            outputList[CommandResolver.OrderProcess(33004)] = 109;
            outputList[CommandResolver.OrderProcess(34351)] = 110;
            outputList[CommandResolver.OrderProcess(33004)] = 111;
            outputList[CommandResolver.OrderProcess(33004)] = 112;
            outputList[CommandResolver.OrderProcess(32495)] = 113;
            outputList[CommandResolver.OrderProcess(32000)] = 114;
            outputList[CommandResolver.OrderProcess(32793)] = 115;
            outputList[CommandResolver.OrderProcess(33071)] = 116;
            outputList[CommandResolver.OrderProcess(33004)] = 117;
            outputList[CommandResolver.OrderProcess(32911)] = 118;
            outputList[CommandResolver.OrderProcess(33379)] = 119;
            outputList[CommandResolver.OrderProcess(33235)] = 120;
            outputList[CommandResolver.OrderProcess(33599)] = 121;
            outputList[CommandResolver.OrderProcess(34703)] = 122;
            outputList[CommandResolver.OrderProcess(32872)] = 123;
            outputList[CommandResolver.OrderProcess(33524)] = 124;
            outputList[CommandResolver.OrderProcess(33004)] = 125;
            outputList[CommandResolver.OrderProcess(34816)] = 126;
            outputList[CommandResolver.OrderProcess(34332)] = 127;
            outputList[CommandResolver.OrderProcess(32654)] = 128;
            outputList[CommandResolver.OrderProcess(32675)] = 129;
            outputList[CommandResolver.OrderProcess(32684)] = 130;
            outputList[CommandResolver.OrderProcess(32753)] = 131;
            outputList[CommandResolver.OrderProcess(32718)] = 132;
            outputList[CommandResolver.OrderProcess(33704)] = 133;
            outputList[CommandResolver.OrderProcess(32738)] = 134;
            outputList[CommandResolver.OrderProcess(33289)] = 135;
            outputList[CommandResolver.OrderProcess(33880)] = 136;
            outputList[CommandResolver.OrderProcess(33397)] = 137;
            outputList[CommandResolver.OrderProcess(32818)] = 138;
            outputList[CommandResolver.OrderProcess(33573)] = 139;
            // The text from id 32098 was already stored with code 13. This assignment replaces it,
            // so that text maps to 140 and code 13 is not reachable through this key.
            outputList[CommandResolver.OrderProcess(32098)] = 140;
            outputList[CommandResolver.OrderProcess(33797)] = 141;
            outputList[CommandResolver.OrderProcess(33246)] = 142;
            outputList[CommandResolver.OrderProcess(33723)] = 143;
            outputList[CommandResolver.OrderProcess(33640)] = 144;
            outputList[CommandResolver.OrderProcess(33774)] = 145;
            outputList[CommandResolver.OrderProcess(33853)] = 146;
            outputList[CommandResolver.OrderProcess(33203)] = 147;
            outputList[CommandResolver.OrderProcess(33594)] = 148;
            outputList[CommandResolver.OrderProcess(32985)] = 149;
            outputList[CommandResolver.OrderProcess(32956)] = 150;
            outputList[CommandResolver.OrderProcess(33315)] = 151;
            outputList[CommandResolver.OrderProcess(33550)] = 152;
            outputList[CommandResolver.OrderProcess(33451)] = 153;
            outputList[CommandResolver.OrderProcess(33098)] = 154;
            outputList[CommandResolver.OrderProcess(33670)] = 155;
            outputList[CommandResolver.OrderProcess(33625)] = 156;
            outputList[CommandResolver.OrderProcess(33747)] = 157;
            outputList[CommandResolver.OrderProcess(33167)] = 158;
            outputList[CommandResolver.OrderProcess(33954)] = 159;
            outputList[CommandResolver.OrderProcess(33899)] = 160;
            outputList[CommandResolver.OrderProcess(33912)] = 161;
            outputList[CommandResolver.OrderProcess(33978)] = 162;
            outputList[CommandResolver.OrderProcess(33935)] = 163;
            outputList[CommandResolver.OrderProcess(33967)] = 164;
            outputList[CommandResolver.OrderProcess(33392)] = 165;
            outputList[CommandResolver.OrderProcess(33991)] = 166;
            outputList[CommandResolver.OrderProcess(34063)] = 167;
            outputList[CommandResolver.OrderProcess(34008)] = 168;
            outputList[CommandResolver.OrderProcess(34021)] = 169;
            outputList[CommandResolver.OrderProcess(34044)] = 170;
            outputList[CommandResolver.OrderProcess(34131)] = 171;
            outputList[CommandResolver.OrderProcess(34076)] = 172;
            outputList[CommandResolver.OrderProcess(34089)] = 173;
            outputList[CommandResolver.OrderProcess(34112)] = 174;
            outputList[CommandResolver.OrderProcess(33618)] = 175;
            outputList[CommandResolver.OrderProcess(34144)] = 176;
            outputList[CommandResolver.OrderProcess(34212)] = 177;
            outputList[CommandResolver.OrderProcess(34157)] = 178;
            outputList[CommandResolver.OrderProcess(34170)] = 179;
            outputList[CommandResolver.OrderProcess(34225)] = 180;
            outputList[CommandResolver.OrderProcess(34193)] = 181;
            outputList[CommandResolver.OrderProcess(33836)] = 182;
            outputList[CommandResolver.OrderProcess(33433)] = 183;
            outputList[CommandResolver.OrderProcess(34306)] = 184;
            outputList[CommandResolver.OrderProcess(34251)] = 185;
            outputList[CommandResolver.OrderProcess(34264)] = 186;
            outputList[CommandResolver.OrderProcess(34287)] = 187;
            outputList[CommandResolver.OrderProcess(34319)] = 188;
            outputList[CommandResolver.OrderProcess(33659)] = 189;
            outputList[CommandResolver.OrderProcess(33529)] = 190;
            outputList[CommandResolver.OrderProcess(34419)] = 191;
            outputList[CommandResolver.OrderProcess(34364)] = 192;
            outputList[CommandResolver.OrderProcess(34377)] = 193;
            outputList[CommandResolver.OrderProcess(34443)] = 194;
            outputList[CommandResolver.OrderProcess(34400)] = 195;
            outputList[CommandResolver.OrderProcess(34432)] = 196;
            outputList[CommandResolver.OrderProcess(33476)] = 197;
            outputList[CommandResolver.OrderProcess(34456)] = 198;
            outputList[CommandResolver.OrderProcess(34528)] = 199;
            outputList[CommandResolver.OrderProcess(34473)] = 200;
            outputList[CommandResolver.OrderProcess(34486)] = 201;
            outputList[CommandResolver.OrderProcess(34509)] = 202;
            outputList[CommandResolver.OrderProcess(34596)] = 203;
            outputList[CommandResolver.OrderProcess(34541)] = 204;
            outputList[CommandResolver.OrderProcess(34554)] = 205;
            outputList[CommandResolver.OrderProcess(34577)] = 206;
            outputList[CommandResolver.OrderProcess(33829)] = 207;
            outputList[CommandResolver.OrderProcess(34609)] = 208;
            outputList[CommandResolver.OrderProcess(34677)] = 209;
            outputList[CommandResolver.OrderProcess(34622)] = 210;
            outputList[CommandResolver.OrderProcess(34635)] = 211;
            outputList[CommandResolver.OrderProcess(34690)] = 212;
            outputList[CommandResolver.OrderProcess(34658)] = 213;
            outputList[CommandResolver.OrderProcess(33691)] = 214;
            outputList[CommandResolver.OrderProcess(33511)] = 215;
            outputList[CommandResolver.OrderProcess(34771)] = 216;
            outputList[CommandResolver.OrderProcess(34716)] = 217;
            outputList[CommandResolver.OrderProcess(34729)] = 218;
            outputList[CommandResolver.OrderProcess(34752)] = 219;
            outputList[CommandResolver.OrderProcess(34784)] = 220;
            outputList[CommandResolver.OrderProcess(33736)] = 221;
            // With the repeats above, the finished table holds fewer than 223 entries. Seven
            // assignments share the id 33004 and two share 32098, which removes seven keys in
            // total: 223 assignments yield at most 216 distinct entries. There may be fewer still
            // if OrderProcess returns equal text for different ids.
            outputList[CommandResolver.OrderProcess(34797)] = 222;
        }

        /// <summary>
        /// Builds the rootOutput table using the same ids and codes, in the same order, as
        /// DisconnectStore does for outputList. The two tables end up with identical contents, so a
        /// change to one list has to be mirrored in the other to keep them equal.
        /// </summary>
        static void AllocateImage()
        {
            // Like outputList, this table is replaced wholesale on each call and filled through
            // the overwriting indexer. Repeated keys therefore keep the last code assigned to
            // them.
            rootOutput = new Dictionary<string, int>();
            // The same non-null rule applies here. If one key fails, the exception leaves
            // rootOutput holding only the entries assigned before that line, because the new
            // Dictionary has already been stored in the field.
            rootOutput[CommandResolver.OrderProcess(31891)] = 0;
            rootOutput[CommandResolver.OrderProcess(31902)] = 1;
            rootOutput[CommandResolver.OrderProcess(31915)] = 2;
            rootOutput[CommandResolver.OrderProcess(31932)] = 3;
            rootOutput[CommandResolver.OrderProcess(31953)] = 4;
            rootOutput[CommandResolver.OrderProcess(31966)] = 5;
            rootOutput[CommandResolver.OrderProcess(31981)] = 6;
            rootOutput[CommandResolver.OrderProcess(32770)] = 7;
            rootOutput[CommandResolver.OrderProcess(32021)] = 8;
            rootOutput[CommandResolver.OrderProcess(32040)] = 9;
            rootOutput[CommandResolver.OrderProcess(32061)] = 10;
            rootOutput[CommandResolver.OrderProcess(32078)] = 11;
            rootOutput[CommandResolver.OrderProcess(32087)] = 12;
            rootOutput[CommandResolver.OrderProcess(32098)] = 13;
            rootOutput[CommandResolver.OrderProcess(32111)] = 14;
            rootOutput[CommandResolver.OrderProcess(32124)] = 15;
            rootOutput[CommandResolver.OrderProcess(32135)] = 16;
            rootOutput[CommandResolver.OrderProcess(32144)] = 17;
            rootOutput[CommandResolver.OrderProcess(32151)] = 18;
            rootOutput[CommandResolver.OrderProcess(32158)] = 19;
            rootOutput[CommandResolver.OrderProcess(32169)] = 20;
            rootOutput[CommandResolver.OrderProcess(32178)] = 21;
            rootOutput[CommandResolver.OrderProcess(32187)] = 22;
            rootOutput[CommandResolver.OrderProcess(32194)] = 23;
            rootOutput[CommandResolver.OrderProcess(32205)] = 24;
            rootOutput[CommandResolver.OrderProcess(32216)] = 25;
            rootOutput[CommandResolver.OrderProcess(32225)] = 26;
            rootOutput[CommandResolver.OrderProcess(32236)] = 27;
            rootOutput[CommandResolver.OrderProcess(32255)] = 28;
            rootOutput[CommandResolver.OrderProcess(32264)] = 29;
            rootOutput[CommandResolver.OrderProcess(32275)] = 30;
            rootOutput[CommandResolver.OrderProcess(32290)] = 31;
            rootOutput[CommandResolver.OrderProcess(32307)] = 32;
            rootOutput[CommandResolver.OrderProcess(32312)] = 33;
            rootOutput[CommandResolver.OrderProcess(32315)] = 34;
            rootOutput[CommandResolver.OrderProcess(32318)] = 35;
            rootOutput[CommandResolver.OrderProcess(32321)] = 36;
            rootOutput[CommandResolver.OrderProcess(32324)] = 37;
            rootOutput[CommandResolver.OrderProcess(32327)] = 38;
            rootOutput[CommandResolver.OrderProcess(32330)] = 39;
            rootOutput[CommandResolver.OrderProcess(166)] = 40;
            rootOutput[CommandResolver.OrderProcess(32333)] = 41;
            rootOutput[CommandResolver.OrderProcess(32336)] = 42;
            rootOutput[CommandResolver.OrderProcess(32339)] = 43;
            rootOutput[CommandResolver.OrderProcess(32342)] = 44;
            rootOutput[CommandResolver.OrderProcess(32345)] = 45;
            rootOutput[CommandResolver.OrderProcess(32348)] = 46;
            rootOutput[CommandResolver.OrderProcess(32351)] = 47;
            rootOutput[CommandResolver.OrderProcess(32354)] = 48;
            rootOutput[CommandResolver.OrderProcess(32357)] = 49;
            rootOutput[CommandResolver.OrderProcess(32360)] = 50;
            rootOutput[CommandResolver.OrderProcess(32363)] = 51;
            rootOutput[CommandResolver.OrderProcess(32366)] = 52;
            rootOutput[CommandResolver.OrderProcess(32369)] = 53;
            rootOutput[CommandResolver.OrderProcess(163)] = 54;
            rootOutput[CommandResolver.OrderProcess(32372)] = 55;
            rootOutput[CommandResolver.OrderProcess(32375)] = 56;
            rootOutput[CommandResolver.OrderProcess(32378)] = 57;
            rootOutput[CommandResolver.OrderProcess(32381)] = 58;
            rootOutput[CommandResolver.OrderProcess(32384)] = 59;
            rootOutput[CommandResolver.OrderProcess(32407)] = 60;
            rootOutput[CommandResolver.OrderProcess(32426)] = 61;
            rootOutput[CommandResolver.OrderProcess(32451)] = 62;
            rootOutput[CommandResolver.OrderProcess(32474)] = 63;
            rootOutput[CommandResolver.OrderProcess(33192)] = 64;
            rootOutput[CommandResolver.OrderProcess(32514)] = 65;
            rootOutput[CommandResolver.OrderProcess(32517)] = 66;
            rootOutput[CommandResolver.OrderProcess(32520)] = 67;
            rootOutput[CommandResolver.OrderProcess(30634)] = 68;
            rootOutput[CommandResolver.OrderProcess(32523)] = 69;
            rootOutput[CommandResolver.OrderProcess(32526)] = 70;
            rootOutput[CommandResolver.OrderProcess(31032)] = 71;
            rootOutput[CommandResolver.OrderProcess(32529)] = 72;
            rootOutput[CommandResolver.OrderProcess(32532)] = 73;
            rootOutput[CommandResolver.OrderProcess(32535)] = 74;
            rootOutput[CommandResolver.OrderProcess(32538)] = 75;
            rootOutput[CommandResolver.OrderProcess(32541)] = 76;
            rootOutput[CommandResolver.OrderProcess(32544)] = 77;
            rootOutput[CommandResolver.OrderProcess(32547)] = 78;
            rootOutput[CommandResolver.OrderProcess(32550)] = 79;
            rootOutput[CommandResolver.OrderProcess(32553)] = 80;
            rootOutput[CommandResolver.OrderProcess(32556)] = 81;
            rootOutput[CommandResolver.OrderProcess(32559)] = 82;
            rootOutput[CommandResolver.OrderProcess(32562)] = 83;
            rootOutput[CommandResolver.OrderProcess(32565)] = 84;
            rootOutput[CommandResolver.OrderProcess(32568)] = 85;
            rootOutput[CommandResolver.OrderProcess(32571)] = 86;
            rootOutput[CommandResolver.OrderProcess(32574)] = 87;
            rootOutput[CommandResolver.OrderProcess(32577)] = 88;
            rootOutput[CommandResolver.OrderProcess(32580)] = 89;
            rootOutput[CommandResolver.OrderProcess(32583)] = 90;
            rootOutput[CommandResolver.OrderProcess(32586)] = 91;
            rootOutput[CommandResolver.OrderProcess(32605)] = 92;
            rootOutput[CommandResolver.OrderProcess(32612)] = 93;
            rootOutput[CommandResolver.OrderProcess(32633)] = 94;
            // Id 33004 recurs for codes 97, 109, 111, 112, 117 and 125. The final value for its
            // text is 125, exactly as in outputList.
            rootOutput[CommandResolver.OrderProcess(33004)] = 95;
            rootOutput[CommandResolver.OrderProcess(38978)] = 96;
            rootOutput[CommandResolver.OrderProcess(33004)] = 97;
            rootOutput[CommandResolver.OrderProcess(33017)] = 98;
            rootOutput[CommandResolver.OrderProcess(32725)] = 99;
            rootOutput[CommandResolver.OrderProcess(33046)] = 100;
            rootOutput[CommandResolver.OrderProcess(33127)] = 101;
            rootOutput[CommandResolver.OrderProcess(32924)] = 102;
            rootOutput[CommandResolver.OrderProcess(32937)] = 103;
            rootOutput[CommandResolver.OrderProcess(33214)] = 104;
            rootOutput[CommandResolver.OrderProcess(33144)] = 105;
            rootOutput[CommandResolver.OrderProcess(34238)] = 106;
            rootOutput[CommandResolver.OrderProcess(32845)] = 107;
            rootOutput[CommandResolver.OrderProcess(33446)] = 108;
            rootOutput[CommandResolver.OrderProcess(33004)] = 109;
            rootOutput[CommandResolver.OrderProcess(34351)] = 110;
            rootOutput[CommandResolver.OrderProcess(33004)] = 111;
            rootOutput[CommandResolver.OrderProcess(33004)] = 112;
            rootOutput[CommandResolver.OrderProcess(32495)] = 113;
            rootOutput[CommandResolver.OrderProcess(32000)] = 114;
            rootOutput[CommandResolver.OrderProcess(32793)] = 115;
            rootOutput[CommandResolver.OrderProcess(33071)] = 116;
            rootOutput[CommandResolver.OrderProcess(33004)] = 117;
            rootOutput[CommandResolver.OrderProcess(32911)] = 118;
            rootOutput[CommandResolver.OrderProcess(33379)] = 119;
            rootOutput[CommandResolver.OrderProcess(33235)] = 120;
            rootOutput[CommandResolver.OrderProcess(33599)] = 121;
            rootOutput[CommandResolver.OrderProcess(34703)] = 122;
            rootOutput[CommandResolver.OrderProcess(32872)] = 123;
            rootOutput[CommandResolver.OrderProcess(33524)] = 124;
            rootOutput[CommandResolver.OrderProcess(33004)] = 125;
            rootOutput[CommandResolver.OrderProcess(34816)] = 126;
            rootOutput[CommandResolver.OrderProcess(34332)] = 127;
            rootOutput[CommandResolver.OrderProcess(32654)] = 128;
            rootOutput[CommandResolver.OrderProcess(32675)] = 129;
            rootOutput[CommandResolver.OrderProcess(32684)] = 130;
            rootOutput[CommandResolver.OrderProcess(32753)] = 131;
            rootOutput[CommandResolver.OrderProcess(32718)] = 132;
            rootOutput[CommandResolver.OrderProcess(33704)] = 133;
            rootOutput[CommandResolver.OrderProcess(32738)] = 134;
            rootOutput[CommandResolver.OrderProcess(33289)] = 135;
            rootOutput[CommandResolver.OrderProcess(33880)] = 136;
            rootOutput[CommandResolver.OrderProcess(33397)] = 137;
            rootOutput[CommandResolver.OrderProcess(32818)] = 138;
            rootOutput[CommandResolver.OrderProcess(33573)] = 139;
            // Id 32098 was first given code 13. This line overwrites it, so the text ends up with
            // 140 here too.
            rootOutput[CommandResolver.OrderProcess(32098)] = 140;
            rootOutput[CommandResolver.OrderProcess(33797)] = 141;
            rootOutput[CommandResolver.OrderProcess(33246)] = 142;
            rootOutput[CommandResolver.OrderProcess(33723)] = 143;
            rootOutput[CommandResolver.OrderProcess(33640)] = 144;
            rootOutput[CommandResolver.OrderProcess(33774)] = 145;
            rootOutput[CommandResolver.OrderProcess(33853)] = 146;
            rootOutput[CommandResolver.OrderProcess(33203)] = 147;
            rootOutput[CommandResolver.OrderProcess(33594)] = 148;
            rootOutput[CommandResolver.OrderProcess(32985)] = 149;
            rootOutput[CommandResolver.OrderProcess(32956)] = 150;
            rootOutput[CommandResolver.OrderProcess(33315)] = 151;
            rootOutput[CommandResolver.OrderProcess(33550)] = 152;
            rootOutput[CommandResolver.OrderProcess(33451)] = 153;
            rootOutput[CommandResolver.OrderProcess(33098)] = 154;
            rootOutput[CommandResolver.OrderProcess(33670)] = 155;
            rootOutput[CommandResolver.OrderProcess(33625)] = 156;
            rootOutput[CommandResolver.OrderProcess(33747)] = 157;
            rootOutput[CommandResolver.OrderProcess(33167)] = 158;
            rootOutput[CommandResolver.OrderProcess(33954)] = 159;
            rootOutput[CommandResolver.OrderProcess(33899)] = 160;
            rootOutput[CommandResolver.OrderProcess(33912)] = 161;
            rootOutput[CommandResolver.OrderProcess(33978)] = 162;
            rootOutput[CommandResolver.OrderProcess(33935)] = 163;
            rootOutput[CommandResolver.OrderProcess(33967)] = 164;
            rootOutput[CommandResolver.OrderProcess(33392)] = 165;
            rootOutput[CommandResolver.OrderProcess(33991)] = 166;
            rootOutput[CommandResolver.OrderProcess(34063)] = 167;
            rootOutput[CommandResolver.OrderProcess(34008)] = 168;
            rootOutput[CommandResolver.OrderProcess(34021)] = 169;
            rootOutput[CommandResolver.OrderProcess(34044)] = 170;
            rootOutput[CommandResolver.OrderProcess(34131)] = 171;
            rootOutput[CommandResolver.OrderProcess(34076)] = 172;
            rootOutput[CommandResolver.OrderProcess(34089)] = 173;
            rootOutput[CommandResolver.OrderProcess(34112)] = 174;
            rootOutput[CommandResolver.OrderProcess(33618)] = 175;
            rootOutput[CommandResolver.OrderProcess(34144)] = 176;
            rootOutput[CommandResolver.OrderProcess(34212)] = 177;
            rootOutput[CommandResolver.OrderProcess(34157)] = 178;
            rootOutput[CommandResolver.OrderProcess(34170)] = 179;
            rootOutput[CommandResolver.OrderProcess(34225)] = 180;
            rootOutput[CommandResolver.OrderProcess(34193)] = 181;
            rootOutput[CommandResolver.OrderProcess(33836)] = 182;
            rootOutput[CommandResolver.OrderProcess(33433)] = 183;
            rootOutput[CommandResolver.OrderProcess(34306)] = 184;
            rootOutput[CommandResolver.OrderProcess(34251)] = 185;
            rootOutput[CommandResolver.OrderProcess(34264)] = 186;
            rootOutput[CommandResolver.OrderProcess(34287)] = 187;
            rootOutput[CommandResolver.OrderProcess(34319)] = 188;
            rootOutput[CommandResolver.OrderProcess(33659)] = 189;
            rootOutput[CommandResolver.OrderProcess(33529)] = 190;
            rootOutput[CommandResolver.OrderProcess(34419)] = 191;
            rootOutput[CommandResolver.OrderProcess(34364)] = 192;
            rootOutput[CommandResolver.OrderProcess(34377)] = 193;
            rootOutput[CommandResolver.OrderProcess(34443)] = 194;
            rootOutput[CommandResolver.OrderProcess(34400)] = 195;
            rootOutput[CommandResolver.OrderProcess(34432)] = 196;
            rootOutput[CommandResolver.OrderProcess(33476)] = 197;
            rootOutput[CommandResolver.OrderProcess(34456)] = 198;
            rootOutput[CommandResolver.OrderProcess(34528)] = 199;
            rootOutput[CommandResolver.OrderProcess(34473)] = 200;
            rootOutput[CommandResolver.OrderProcess(34486)] = 201;
            rootOutput[CommandResolver.OrderProcess(34509)] = 202;
            rootOutput[CommandResolver.OrderProcess(34596)] = 203;
            rootOutput[CommandResolver.OrderProcess(34541)] = 204;
            rootOutput[CommandResolver.OrderProcess(34554)] = 205;
            rootOutput[CommandResolver.OrderProcess(34577)] = 206;
            rootOutput[CommandResolver.OrderProcess(33829)] = 207;
            rootOutput[CommandResolver.OrderProcess(34609)] = 208;
            rootOutput[CommandResolver.OrderProcess(34677)] = 209;
            rootOutput[CommandResolver.OrderProcess(34622)] = 210;
            rootOutput[CommandResolver.OrderProcess(34635)] = 211;
            rootOutput[CommandResolver.OrderProcess(34690)] = 212;
            rootOutput[CommandResolver.OrderProcess(34658)] = 213;
            rootOutput[CommandResolver.OrderProcess(33691)] = 214;
            rootOutput[CommandResolver.OrderProcess(33511)] = 215;
            rootOutput[CommandResolver.OrderProcess(34771)] = 216;
            rootOutput[CommandResolver.OrderProcess(34716)] = 217;
            rootOutput[CommandResolver.OrderProcess(34729)] = 218;
            rootOutput[CommandResolver.OrderProcess(34752)] = 219;
            rootOutput[CommandResolver.OrderProcess(34784)] = 220;
            rootOutput[CommandResolver.OrderProcess(33736)] = 221;
            rootOutput[CommandResolver.OrderProcess(34797)] = 222;
        }
    }
}
