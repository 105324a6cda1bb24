using System.Collections.Generic;

namespace SeldaZo
{
    partial class ActivityTable : RegistryHelper
    {
        /// <summary>
        /// Builds the name-to-code table held in currentVariable. Codes run from 0 to 222 in source
        /// order, but the table can hold fewer than 223 entries, because a repeated key keeps only
        /// its last code.
        /// </summary>
        static void AllocateWindow()
        {
            // A new dictionary is always created rather than cleared. Any caller that kept the
            // earlier reference keeps seeing the earlier contents. Keys use the default string
            // comparer, so matching is ordinal and case-sensitive.
            currentVariable = new Dictionary<string, int>();
            // Each line uses the indexer, not Add. A key that is already present is overwritten
            // instead of throwing. A null key from SelectPage would throw ArgumentNullException
            // and leave the table part-filled.
            currentVariable[AspectStack.SelectPage(31891)] = 0;
            currentVariable[AspectStack.SelectPage(31902)] = 1;
            currentVariable[AspectStack.SelectPage(31915)] = 2;
            currentVariable[AspectStack.SelectPage(31932)] = 3;
            currentVariable[AspectStack.SelectPage(31953)] = 4;
            currentVariable[AspectStack.SelectPage(31966)] = 5;
            currentVariable[AspectStack.SelectPage(31981)] = 6;
            currentVariable[AspectStack.SelectPage(32770)] = 7;
            currentVariable[AspectStack.SelectPage(32021)] = 8;
            currentVariable[AspectStack.SelectPage(32040)] = 9;
            currentVariable[AspectStack.SelectPage(32061)] = 10;
            currentVariable[AspectStack.SelectPage(32078)] = 11;
            currentVariable[AspectStack.SelectPage(32087)] = 12;
            currentVariable[AspectStack.SelectPage(32098)] = 13;
            currentVariable[AspectStack.SelectPage(32111)] = 14;
            currentVariable[AspectStack.SelectPage(32124)] = 15;
            currentVariable[AspectStack.SelectPage(32135)] = 16;
            currentVariable[AspectStack.SelectPage(32144)] = 17;
            currentVariable[AspectStack.SelectPage(32151)] = 18;
            currentVariable[AspectStack.SelectPage(32158)] = 19;
            currentVariable[AspectStack.SelectPage(32169)] = 20;
            currentVariable[AspectStack.SelectPage(32178)] = 21;
            currentVariable[AspectStack.SelectPage(32187)] = 22;
            currentVariable[AspectStack.SelectPage(32194)] = 23;
            currentVariable[AspectStack.SelectPage(32205)] = 24;
            currentVariable[AspectStack.SelectPage(32216)] = 25;
            currentVariable[AspectStack.SelectPage(32225)] = 26;
            currentVariable[AspectStack.SelectPage(32236)] = 27;
            currentVariable[AspectStack.SelectPage(32255)] = 28;
            currentVariable[AspectStack.SelectPage(32264)] = 29;
            currentVariable[AspectStack.SelectPage(32275)] = 30;
            currentVariable[AspectStack.SelectPage(32290)] = 31;
            currentVariable[AspectStack.SelectPage(32307)] = 32;
            currentVariable[AspectStack.SelectPage(32312)] = 33;
            currentVariable[AspectStack.SelectPage(32315)] = 34;
            currentVariable[AspectStack.SelectPage(32318)] = 35;
            currentVariable[AspectStack.SelectPage(32321)] = 36;
            currentVariable[AspectStack.SelectPage(32324)] = 37;
            currentVariable[AspectStack.SelectPage(32327)] = 38;
            currentVariable[AspectStack.SelectPage(32330)] = 39;
            // This line and the one that maps code 54 use ids far below their neighbours. The
            // returned string still goes into the same table, and only its text counts as the key.
            currentVariable[AspectStack.SelectPage(166)] = 40;
            currentVariable[AspectStack.SelectPage(32333)] = 41;
            currentVariable[AspectStack.SelectPage(32336)] = 42;
            currentVariable[AspectStack.SelectPage(32339)] = 43;
            currentVariable[AspectStack.SelectPage(32342)] = 44;
            currentVariable[AspectStack.SelectPage(32345)] = 45;
            currentVariable[AspectStack.SelectPage(32348)] = 46;
            currentVariable[AspectStack.SelectPage(32351)] = 47;
            currentVariable[AspectStack.SelectPage(32354)] = 48;
            currentVariable[AspectStack.SelectPage(32357)] = 49;
            currentVariable[AspectStack.SelectPage(32360)] = 50;
            currentVariable[AspectStack.SelectPage(32363)] = 51;
            currentVariable[AspectStack.SelectPage(32366)] = 52;
            currentVariable[AspectStack.SelectPage(32369)] = 53;
            currentVariable[AspectStack.SelectPage(163)] = 54;
            currentVariable[AspectStack.SelectPage(32372)] = 55;
            currentVariable[AspectStack.SelectPage(32375)] = 56;
            currentVariable[AspectStack.SelectPage(32378)] = 57;
            currentVariable[AspectStack.SelectPage(32381)] = 58;
            currentVariable[AspectStack.SelectPage(32384)] = 59;
            currentVariable[AspectStack.SelectPage(32407)] = 60;
            currentVariable[AspectStack.SelectPage(32426)] = 61;
            currentVariable[AspectStack.SelectPage(32451)] = 62;
            currentVariable[AspectStack.SelectPage(32474)] = 63;
            currentVariable[AspectStack.SelectPage(33192)] = 64;
            currentVariable[AspectStack.SelectPage(32514)] = 65;
            currentVariable[AspectStack.SelectPage(32517)] = 66;
            currentVariable[AspectStack.SelectPage(32520)] = 67;
            currentVariable[AspectStack.SelectPage(30634)] = 68;
            currentVariable[AspectStack.SelectPage(32523)] = 69;
            currentVariable[AspectStack.SelectPage(32526)] = 70;
            currentVariable[AspectStack.SelectPage(31032)] = 71;
            currentVariable[AspectStack.SelectPage(32529)] = 72;
            currentVariable[AspectStack.SelectPage(32532)] = 73;
            currentVariable[AspectStack.SelectPage(32535)] = 74;
            currentVariable[AspectStack.SelectPage(32538)] = 75;
            currentVariable[AspectStack.SelectPage(32541)] = 76;
            currentVariable[AspectStack.SelectPage(32544)] = 77;
            currentVariable[AspectStack.SelectPage(32547)] = 78;
            currentVariable[AspectStack.SelectPage(32550)] = 79;
            currentVariable[AspectStack.SelectPage(32553)] = 80;
            currentVariable[AspectStack.SelectPage(32556)] = 81;
            currentVariable[AspectStack.SelectPage(32559)] = 82;
            currentVariable[AspectStack.SelectPage(32562)] = 83;
            currentVariable[AspectStack.SelectPage(32565)] = 84;
            currentVariable[AspectStack.SelectPage(32568)] = 85;
            currentVariable[AspectStack.SelectPage(32571)] = 86;
            currentVariable[AspectStack.SelectPage(32574)] = 87;
            currentVariable[AspectStack.SelectPage(32577)] = 88;
            currentVariable[AspectStack.SelectPage(32580)] = 89;
            currentVariable[AspectStack.SelectPage(32583)] = 90;
            currentVariable[AspectStack.SelectPage(32586)] = 91;
            currentVariable[AspectStack.SelectPage(32605)] = 92;
            currentVariable[AspectStack.SelectPage(32612)] = 93;
            currentVariable[AspectStack.SelectPage(32633)] = 94;
            // SelectPage(33004) is also the key for codes 95 and 97 above. Each write here
            // replaces the code stored before it.
            currentVariable[AspectStack.SelectPage(33004)] = 95;
            // The table is order-dependent. Moving a line that repeats an id changes which code
            // that id's string finally maps to.
            currentVariable[AspectStack.SelectPage(38978)] = 96;
            currentVariable[AspectStack.SelectPage(33004)] = 97;
            currentVariable[AspectStack.SelectPage(33017)] = 98;
            currentVariable[AspectStack.SelectPage(32725)] = 99;
            currentVariable[AspectStack.SelectPage(33046)] = 100;
            currentVariable[AspectStack.SelectPage(33127)] = 101;
            currentVariable[AspectStack.SelectPage(32924)] = 102;
            // This is another write to the SelectPage(33004) key. It stays only until the
            // assignment of code 125 below replaces it.
            currentVariable[AspectStack.SelectPage(32937)] = 103;
            currentVariable[AspectStack.SelectPage(33214)] = 104;
            currentVariable[AspectStack.SelectPage(33144)] = 105;
            currentVariable[AspectStack.SelectPage(34238)] = 106;
            currentVariable[AspectStack.SelectPage(32845)] = 107;
            currentVariable[AspectStack.SelectPage(33446)] = 108;
            currentVariable[AspectStack.SelectPage(33004)] = 109;
            currentVariable[AspectStack.SelectPage(34351)] = 110;
            // This is the last write for SelectPage(33004), so that string ends up mapped to 125.
            // Lookups of it never return 95, 97, 109, 111, 112 or 117. With this one id taking
            // seven codes, the table holds at most 217 entries.
            currentVariable[AspectStack.SelectPage(33004)] = 111;
            currentVariable[AspectStack.SelectPage(33004)] = 112;
            currentVariable[AspectStack.SelectPage(32495)] = 113;
            currentVariable[AspectStack.SelectPage(32000)] = 114;
            currentVariable[AspectStack.SelectPage(32793)] = 115;
            currentVariable[AspectStack.SelectPage(33071)] = 116;
            currentVariable[AspectStack.SelectPage(33004)] = 117;
            currentVariable[AspectStack.SelectPage(32911)] = 118;
            currentVariable[AspectStack.SelectPage(33379)] = 119;
            currentVariable[AspectStack.SelectPage(33235)] = 120;
            currentVariable[AspectStack.SelectPage(33599)] = 121;
            currentVariable[AspectStack.SelectPage(34703)] = 122;
            currentVariable[AspectStack.SelectPage(32872)] = 123;
            currentVariable[AspectStack.SelectPage(33524)] = 124;
            currentVariable[AspectStack.SelectPage(33004)] = 125;
            currentVariable[AspectStack.SelectPage(34816)] = 126;
            currentVariable[AspectStack.SelectPage(34332)] = 127;
            currentVariable[AspectStack.SelectPage(32654)] = 128;
            currentVariable[AspectStack.SelectPage(32675)] = 129;
            currentVariable[AspectStack.SelectPage(32684)] = 130;
            currentVariable[AspectStack.SelectPage(32753)] = 131;
            currentVariable[AspectStack.SelectPage(32718)] = 132;
            currentVariable[AspectStack.SelectPage(33704)] = 133;
            currentVariable[AspectStack.SelectPage(32738)] = 134;
            currentVariable[AspectStack.SelectPage(33289)] = 135;
            currentVariable[AspectStack.SelectPage(33880)] = 136;
            currentVariable[AspectStack.SelectPage(33397)] = 137;
            currentVariable[AspectStack.SelectPage(32818)] = 138;
            currentVariable[AspectStack.SelectPage(33573)] = 139;
            // Codes are not in id order. Code 154 uses id 33098 while code 153 uses 33451, so
            // neither list can be re-sorted by id without changing the codes.
            currentVariable[AspectStack.SelectPage(33818)] = 140;
            currentVariable[AspectStack.SelectPage(33797)] = 141;
            currentVariable[AspectStack.SelectPage(33246)] = 142;
            currentVariable[AspectStack.SelectPage(33723)] = 143;
            currentVariable[AspectStack.SelectPage(33640)] = 144;
            currentVariable[AspectStack.SelectPage(33774)] = 145;
            currentVariable[AspectStack.SelectPage(33853)] = 146;
            currentVariable[AspectStack.SelectPage(33203)] = 147;
            currentVariable[AspectStack.SelectPage(33594)] = 148;
            currentVariable[AspectStack.SelectPage(32985)] = 149;
            currentVariable[AspectStack.SelectPage(32956)] = 150;
            currentVariable[AspectStack.SelectPage(33315)] = 151;
            currentVariable[AspectStack.SelectPage(33550)] = 152;
            currentVariable[AspectStack.SelectPage(33451)] = 153;
            currentVariable[AspectStack.SelectPage(33098)] = 154;
            currentVariable[AspectStack.SelectPage(33670)] = 155;
            currentVariable[AspectStack.SelectPage(33625)] = 156;
            currentVariable[AspectStack.SelectPage(33747)] = 157;
            currentVariable[AspectStack.SelectPage(33167)] = 158;
            currentVariable[AspectStack.SelectPage(33954)] = 159;
            currentVariable[AspectStack.SelectPage(33899)] = 160;
            currentVariable[AspectStack.SelectPage(33912)] = 161;
            currentVariable[AspectStack.SelectPage(33978)] = 162;
            currentVariable[AspectStack.SelectPage(33935)] = 163;
            currentVariable[AspectStack.SelectPage(33967)] = 164;
            currentVariable[AspectStack.SelectPage(33392)] = 165;
            currentVariable[AspectStack.SelectPage(33991)] = 166;
            currentVariable[AspectStack.SelectPage(34063)] = 167;
            currentVariable[AspectStack.SelectPage(34008)] = 168;
            currentVariable[AspectStack.SelectPage(34021)] = 169;
            currentVariable[AspectStack.SelectPage(34044)] = 170;
            currentVariable[AspectStack.SelectPage(34131)] = 171;
            currentVariable[AspectStack.SelectPage(34076)] = 172;
            currentVariable[AspectStack.SelectPage(34089)] = 173;
            currentVariable[AspectStack.SelectPage(34112)] = 174;
            currentVariable[AspectStack.SelectPage(33618)] = 175;
            currentVariable[AspectStack.SelectPage(34144)] = 176;
            currentVariable[AspectStack.SelectPage(34212)] = 177;
            currentVariable[AspectStack.SelectPage(34157)] = 178;
            currentVariable[AspectStack.SelectPage(34170)] = 179;
            currentVariable[AspectStack.SelectPage(34225)] = 180;
            currentVariable[AspectStack.SelectPage(34193)] = 181;
            currentVariable[AspectStack.SelectPage(33836)] = 182;
            currentVariable[AspectStack.SelectPage(33433)] = 183;
            currentVariable[AspectStack.SelectPage(34306)] = 184;
            currentVariable[AspectStack.SelectPage(34251)] = 185;
            currentVariable[AspectStack.SelectPage(34264)] = 186;
            currentVariable[AspectStack.SelectPage(34287)] = 187;
            currentVariable[AspectStack.SelectPage(34319)] = 188;
            currentVariable[AspectStack.SelectPage(33659)] = 189;
            currentVariable[AspectStack.SelectPage(33529)] = 190;
            currentVariable[AspectStack.SelectPage(34419)] = 191;
            currentVariable[AspectStack.SelectPage(34364)] = 192;
            currentVariable[AspectStack.SelectPage(34377)] = 193;
            currentVariable[AspectStack.SelectPage(34443)] = 194;
            currentVariable[AspectStack.SelectPage(34400)] = 195;
            currentVariable[AspectStack.SelectPage(34432)] = 196;
            currentVariable[AspectStack.SelectPage(33476)] = 197;
            currentVariable[AspectStack.SelectPage(34456)] = 198;
            currentVariable[AspectStack.SelectPage(34528)] = 199;
            currentVariable[AspectStack.SelectPage(34473)] = 200;
            currentVariable[AspectStack.SelectPage(34486)] = 201;
            currentVariable[AspectStack.SelectPage(34509)] = 202;
            currentVariable[AspectStack.SelectPage(34596)] = 203;
            currentVariable[AspectStack.SelectPage(34541)] = 204;
            currentVariable[AspectStack.SelectPage(34554)] = 205;
            currentVariable[AspectStack.SelectPage(34577)] = 206;
            currentVariable[AspectStack.SelectPage(33829)] = 207;
            currentVariable[AspectStack.SelectPage(34609)] = 208;
            currentVariable[AspectStack.SelectPage(34677)] = 209;
            currentVariable[AspectStack.SelectPage(34622)] = 210;
            currentVariable[AspectStack.SelectPage(34635)] = 211;
            currentVariable[AspectStack.SelectPage(34690)] = 212;
            currentVariable[AspectStack.SelectPage(34658)] = 213;
            currentVariable[AspectStack.SelectPage(33691)] = 214;
            currentVariable[AspectStack.SelectPage(33511)] = 215;
            currentVariable[AspectStack.SelectPage(34771)] = 216;
            currentVariable[AspectStack.SelectPage(34716)] = 217;
            currentVariable[AspectStack.SelectPage(34729)] = 218;
            currentVariable[AspectStack.SelectPage(34752)] = 219;
            currentVariable[AspectStack.SelectPage(34784)] = 220;
            currentVariable[AspectStack.SelectPage(33736)] = 221;
            currentVariable[AspectStack.SelectPage(34797)] = 222;
        }

        /// <summary>
        /// Builds keywordsID with the same pairs and order as currentVariable, with one difference
        /// at code 140 below. A change to one list does not reach the other; each must be edited by
        /// hand.
        /// </summary>
        static void SortStream()
        {
            // As above, a fresh dictionary replaces the field. Lookups are ordinal, a repeated key
            // keeps its last code, and a null key throws partway through.
            keywordsID = new Dictionary<string, int>();
            keywordsID[AspectStack.SelectPage(31891)] = 0;
            keywordsID[AspectStack.SelectPage(31902)] = 1;
            keywordsID[AspectStack.SelectPage(31915)] = 2;
            keywordsID[AspectStack.SelectPage(31932)] = 3;
            keywordsID[AspectStack.SelectPage(31953)] = 4;
            keywordsID[AspectStack.SelectPage(31966)] = 5;
            keywordsID[AspectStack.SelectPage(31981)] = 6;
            keywordsID[AspectStack.SelectPage(32770)] = 7;
            keywordsID[AspectStack.SelectPage(32021)] = 8;
            keywordsID[AspectStack.SelectPage(32040)] = 9;
            keywordsID[AspectStack.SelectPage(32061)] = 10;
            keywordsID[AspectStack.SelectPage(32078)] = 11;
            keywordsID[AspectStack.SelectPage(32087)] = 12;
            keywordsID[AspectStack.SelectPage(32098)] = 13;
            keywordsID[AspectStack.SelectPage(32111)] = 14;
            keywordsID[AspectStack.SelectPage(32124)] = 15;
            keywordsID[AspectStack.SelectPage(32135)] = 16;
            keywordsID[AspectStack.SelectPage(32144)] = 17;
            keywordsID[AspectStack.SelectPage(32151)] = 18;
            keywordsID[AspectStack.SelectPage(32158)] = 19;
            keywordsID[AspectStack.SelectPage(32169)] = 20;
            keywordsID[AspectStack.SelectPage(32178)] = 21;
            keywordsID[AspectStack.SelectPage(32187)] = 22;
            keywordsID[AspectStack.SelectPage(32194)] = 23;
            keywordsID[AspectStack.SelectPage(32205)] = 24;
            keywordsID[AspectStack.SelectPage(32216)] = 25;
            keywordsID[AspectStack.SelectPage(32225)] = 26;
            keywordsID[AspectStack.SelectPage(32236)] = 27;
            keywordsID[AspectStack.SelectPage(32255)] = 28;
            keywordsID[AspectStack.SelectPage(32264)] = 29;
            keywordsID[AspectStack.SelectPage(32275)] = 30;
            keywordsID[AspectStack.SelectPage(32290)] = 31;
            keywordsID[AspectStack.SelectPage(32307)] = 32;
            keywordsID[AspectStack.SelectPage(32312)] = 33;
            keywordsID[AspectStack.SelectPage(32315)] = 34;
            keywordsID[AspectStack.SelectPage(32318)] = 35;
            keywordsID[AspectStack.SelectPage(32321)] = 36;
            keywordsID[AspectStack.SelectPage(32324)] = 37;
            keywordsID[AspectStack.SelectPage(32327)] = 38;
            keywordsID[AspectStack.SelectPage(32330)] = 39;
            keywordsID[AspectStack.SelectPage(166)] = 40;
            keywordsID[AspectStack.SelectPage(32333)] = 41;
            keywordsID[AspectStack.SelectPage(32336)] = 42;
            keywordsID[AspectStack.SelectPage(32339)] = 43;
            keywordsID[AspectStack.SelectPage(32342)] = 44;
            keywordsID[AspectStack.SelectPage(32345)] = 45;
            keywordsID[AspectStack.SelectPage(32348)] = 46;
            keywordsID[AspectStack.SelectPage(32351)] = 47;
            keywordsID[AspectStack.SelectPage(32354)] = 48;
            keywordsID[AspectStack.SelectPage(32357)] = 49;
            keywordsID[AspectStack.SelectPage(32360)] = 50;
            keywordsID[AspectStack.SelectPage(32363)] = 51;
            keywordsID[AspectStack.SelectPage(32366)] = 52;
            keywordsID[AspectStack.SelectPage(32369)] = 53;
            keywordsID[AspectStack.SelectPage(163)] = 54;
            keywordsID[AspectStack.SelectPage(32372)] = 55;
            keywordsID[AspectStack.SelectPage(32375)] = 56;
            keywordsID[AspectStack.SelectPage(32378)] = 57;
            keywordsID[AspectStack.SelectPage(32381)] = 58;
            keywordsID[AspectStack.SelectPage(32384)] = 59;
            keywordsID[AspectStack.SelectPage(32407)] = 60;
            keywordsID[AspectStack.SelectPage(32426)] = 61;
            keywordsID[AspectStack.SelectPage(32451)] = 62;
            keywordsID[AspectStack.SelectPage(32474)] = 63;
            keywordsID[AspectStack.SelectPage(33192)] = 64;
            keywordsID[AspectStack.SelectPage(32514)] = 65;
            keywordsID[AspectStack.SelectPage(32517)] = 66;
            keywordsID[AspectStack.SelectPage(32520)] = 67;
            keywordsID[AspectStack.SelectPage(30634)] = 68;
            keywordsID[AspectStack.SelectPage(32523)] = 69;
            keywordsID[AspectStack.SelectPage(32526)] = 70;
            keywordsID[AspectStack.SelectPage(31032)] = 71;
            keywordsID[AspectStack.SelectPage(32529)] = 72;
            keywordsID[AspectStack.SelectPage(32532)] = 73;
            keywordsID[AspectStack.SelectPage(32535)] = 74;
            keywordsID[AspectStack.SelectPage(32538)] = 75;
            keywordsID[AspectStack.SelectPage(32541)] = 76;
            keywordsID[AspectStack.SelectPage(32544)] = 77;
            keywordsID[AspectStack.SelectPage(32547)] = 78;
            keywordsID[AspectStack.SelectPage(32550)] = 79;
            keywordsID[AspectStack.SelectPage(32553)] = 80;
            keywordsID[AspectStack.SelectPage(32556)] = 81;
            keywordsID[AspectStack.SelectPage(32559)] = 82;
            keywordsID[AspectStack.SelectPage(32562)] = 83;
            keywordsID[AspectStack.SelectPage(32565)] = 84;
            keywordsID[AspectStack.SelectPage(32568)] = 85;
            keywordsID[AspectStack.SelectPage(32571)] = 86;
            keywordsID[AspectStack.SelectPage(32574)] = 87;
            keywordsID[AspectStack.SelectPage(32577)] = 88;
            keywordsID[AspectStack.SelectPage(32580)] = 89;
            keywordsID[AspectStack.SelectPage(32583)] = 90;
            keywordsID[AspectStack.SelectPage(32586)] = 91;
            keywordsID[AspectStack.SelectPage(32605)] = 92;
            keywordsID[AspectStack.SelectPage(32612)] = 93;
            keywordsID[AspectStack.SelectPage(32633)] = 94;
            // The SelectPage(33004) key repeats here at the same codes as in the other table. Its
            // final value is also 125, set by the last of those writes.
            keywordsID[AspectStack.SelectPage(33004)] = 95;
            keywordsID[AspectStack.SelectPage(38978)] = 96;
            keywordsID[AspectStack.SelectPage(33004)] = 97;
            keywordsID[AspectStack.SelectPage(33017)] = 98;
            keywordsID[AspectStack.SelectPage(32725)] = 99;
            keywordsID[AspectStack.SelectPage(33046)] = 100;
            keywordsID[AspectStack.SelectPage(33127)] = 101;
            keywordsID[AspectStack.SelectPage(32924)] = 102;
            keywordsID[AspectStack.SelectPage(32937)] = 103;
            keywordsID[AspectStack.SelectPage(33214)] = 104;
            keywordsID[AspectStack.SelectPage(33144)] = 105;
            keywordsID[AspectStack.SelectPage(34238)] = 106;
            keywordsID[AspectStack.SelectPage(32845)] = 107;
            keywordsID[AspectStack.SelectPage(33446)] = 108;
            keywordsID[AspectStack.SelectPage(33004)] = 109;
            keywordsID[AspectStack.SelectPage(34351)] = 110;
            keywordsID[AspectStack.SelectPage(33004)] = 111;
            keywordsID[AspectStack.SelectPage(33004)] = 112;
            keywordsID[AspectStack.SelectPage(32495)] = 113;
            keywordsID[AspectStack.SelectPage(32000)] = 114;
            keywordsID[AspectStack.SelectPage(32793)] = 115;
            keywordsID[AspectStack.SelectPage(33071)] = 116;
            keywordsID[AspectStack.SelectPage(33004)] = 117;
            keywordsID[AspectStack.SelectPage(32911)] = 118;
            keywordsID[AspectStack.SelectPage(33379)] = 119;
            keywordsID[AspectStack.SelectPage(33235)] = 120;
            keywordsID[AspectStack.SelectPage(33599)] = 121;
            keywordsID[AspectStack.SelectPage(34703)] = 122;
            keywordsID[AspectStack.SelectPage(32872)] = 123;
            keywordsID[AspectStack.SelectPage(33524)] = 124;
            keywordsID[AspectStack.SelectPage(33004)] = 125;
            keywordsID[AspectStack.SelectPage(34816)] = 126;
            keywordsID[AspectStack.SelectPage(34332)] = 127;
            keywordsID[AspectStack.SelectPage(32654)] = 128;
            keywordsID[AspectStack.SelectPage(32675)] = 129;
            keywordsID[AspectStack.SelectPage(32684)] = 130;
            keywordsID[AspectStack.SelectPage(32753)] = 131;
            keywordsID[AspectStack.SelectPage(32718)] = 132;
            keywordsID[AspectStack.SelectPage(33704)] = 133;
            keywordsID[AspectStack.SelectPage(32738)] = 134;
            keywordsID[AspectStack.SelectPage(33289)] = 135;
            keywordsID[AspectStack.SelectPage(33880)] = 136;
            keywordsID[AspectStack.SelectPage(33397)] = 137;
            keywordsID[AspectStack.SelectPage(32818)] = 138;
            keywordsID[AspectStack.SelectPage(33573)] = 139;
            // This line uses id 32098, which already mapped to code 13, where the other table uses
            // 33818 for code 140. In keywordsID the string for 32098 ends up as 140 and 13 is not
            // returned for it. The string for 33818 has no entry here unless another id yields the
            // same text.
            keywordsID[AspectStack.SelectPage(32098)] = 140;
            keywordsID[AspectStack.SelectPage(33797)] = 141;
            keywordsID[AspectStack.SelectPage(33246)] = 142;
            keywordsID[AspectStack.SelectPage(33723)] = 143;
            keywordsID[AspectStack.SelectPage(33640)] = 144;
            keywordsID[AspectStack.SelectPage(33774)] = 145;
            keywordsID[AspectStack.SelectPage(33853)] = 146;
            keywordsID[AspectStack.SelectPage(33203)] = 147;
            keywordsID[AspectStack.SelectPage(33594)] = 148;
            keywordsID[AspectStack.SelectPage(32985)] = 149;
            keywordsID[AspectStack.SelectPage(32956)] = 150;
            keywordsID[AspectStack.SelectPage(33315)] = 151;
            keywordsID[AspectStack.SelectPage(33550)] = 152;
            keywordsID[AspectStack.SelectPage(33451)] = 153;
            keywordsID[AspectStack.SelectPage(33098)] = 154;
            keywordsID[AspectStack.SelectPage(33670)] = 155;
            keywordsID[AspectStack.SelectPage(33625)] = 156;
            keywordsID[AspectStack.SelectPage(33747)] = 157;
            keywordsID[AspectStack.SelectPage(33167)] = 158;
            keywordsID[AspectStack.SelectPage(33954)] = 159;
            keywordsID[AspectStack.SelectPage(33899)] = 160;
            keywordsID[AspectStack.SelectPage(33912)] = 161;
            keywordsID[AspectStack.SelectPage(33978)] = 162;
            keywordsID[AspectStack.SelectPage(33935)] = 163;
            keywordsID[AspectStack.SelectPage(33967)] = 164;
            keywordsID[AspectStack.SelectPage(33392)] = 165;
            keywordsID[AspectStack.SelectPage(33991)] = 166;
            keywordsID[AspectStack.SelectPage(34063)] = 167;
            keywordsID[AspectStack.SelectPage(34008)] = 168;
            keywordsID[AspectStack.SelectPage(34021)] = 169;
            keywordsID[AspectStack.SelectPage(34044)] = 170;
            keywordsID[AspectStack.SelectPage(34131)] = 171;
            keywordsID[AspectStack.SelectPage(34076)] = 172;
            keywordsID[AspectStack.SelectPage(34089)] = 173;
            keywordsID[AspectStack.SelectPage(34112)] = 174;
            keywordsID[AspectStack.SelectPage(33618)] = 175;
            keywordsID[AspectStack.SelectPage(34144)] = 176;
            keywordsID[AspectStack.SelectPage(34212)] = 177;
            keywordsID[AspectStack.SelectPage(34157)] = 178;
            keywordsID[AspectStack.SelectPage(34170)] = 179;
            keywordsID[AspectStack.SelectPage(34225)] = 180;
            keywordsID[AspectStack.SelectPage(34193)] = 181;
            keywordsID[AspectStack.SelectPage(33836)] = 182;
            keywordsID[AspectStack.SelectPage(33433)] = 183;
            keywordsID[AspectStack.SelectPage(34306)] = 184;
            keywordsID[AspectStack.SelectPage(34251)] = 185;
            keywordsID[AspectStack.SelectPage(34264)] = 186;
            keywordsID[AspectStack.SelectPage(34287)] = 187;
            keywordsID[AspectStack.SelectPage(34319)] = 188;
            keywordsID[AspectStack.SelectPage(33659)] = 189;
            keywordsID[AspectStack.SelectPage(33529)] = 190;
            keywordsID[AspectStack.SelectPage(34419)] = 191;
            keywordsID[AspectStack.SelectPage(34364)] = 192;
            keywordsID[AspectStack.SelectPage(34377)] = 193;
            keywordsID[AspectStack.SelectPage(34443)] = 194;
            keywordsID[AspectStack.SelectPage(34400)] = 195;
            keywordsID[AspectStack.SelectPage(34432)] = 196;
            keywordsID[AspectStack.SelectPage(33476)] = 197;
            keywordsID[AspectStack.SelectPage(34456)] = 198;
            keywordsID[AspectStack.SelectPage(34528)] = 199;
            keywordsID[AspectStack.SelectPage(34473)] = 200;
            keywordsID[AspectStack.SelectPage(34486)] = 201;
            keywordsID[AspectStack.SelectPage(34509)] = 202;
            keywordsID[AspectStack.SelectPage(34596)] = 203;
            keywordsID[AspectStack.SelectPage(34541)] = 204;
            keywordsID[AspectStack.SelectPage(34554)] = 205;
            keywordsID[AspectStack.SelectPage(34577)] = 206;
            keywordsID[AspectStack.SelectPage(33829)] = 207;
            keywordsID[AspectStack.SelectPage(34609)] = 208;
            keywordsID[AspectStack.SelectPage(34677)] = 209;
            keywordsID[AspectStack.SelectPage(34622)] = 210;
            keywordsID[AspectStack.SelectPage(34635)] = 211;
            keywordsID[AspectStack.SelectPage(34690)] = 212;
            keywordsID[AspectStack.SelectPage(34658)] = 213;
            keywordsID[AspectStack.SelectPage(33691)] = 214;
            keywordsID[AspectStack.SelectPage(33511)] = 215;
            keywordsID[AspectStack.SelectPage(34771)] = 216;
            keywordsID[AspectStack.SelectPage(34716)] = 217;
            keywordsID[AspectStack.SelectPage(34729)] = 218;
            keywordsID[AspectStack.SelectPage(34752)] = 219;
            keywordsID[AspectStack.SelectPage(34784)] = 220;
            keywordsID[AspectStack.SelectPage(33736)] = 221;
            // After this line keywordsID holds at most 216 entries. That is 223 writes, less six
            // overwrites of the SelectPage(33004) key and one of the SelectPage(32098) key. The
            // count is lower still if different ids return equal strings.
            keywordsID[AspectStack.SelectPage(34797)] = 222;
        }
    }
}
