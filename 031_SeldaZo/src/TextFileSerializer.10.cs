using System.Windows;

namespace SeldaZo
{
    internal partial class TextFileSerializer : AspectOptions
    {
        /// <summary>
        /// Maps each decoded key to the index assigned last for it. Filled only by DeployTemplate,
        /// which replaces the whole table on each call.
        /// </summary>
        static System.Collections.Generic.Dictionary<string, int> wrapperCount;
        /// <summary>
        /// Fills wrapperCount with indices 0 through 222, one per assignment. The assignments use
        /// the indexer, not Add, so a key that comes up again overwrites its earlier index instead
        /// of throwing ArgumentException. This makes the order of the lines part of the result:
        /// moving a line can change which index a repeated key ends up with.
        /// </summary>
        static void DeployTemplate()
        {
            // A new dictionary is built on each call, so no entries from an earlier call survive.
            // Readers holding the old instance keep seeing the old table.
            wrapperCount = new System.Collections.Generic.Dictionary<string, int>();
            // Each key comes from StubSettings.RegisterTemplate. If it returns null, the
            // Dictionary indexer throws ArgumentNullException and the table stays partly filled.
            wrapperCount[StubSettings.RegisterTemplate(31891)] = 0;
          wrapperCount[StubSettings.RegisterTemplate(31902)] = 1;
          wrapperCount[StubSettings.RegisterTemplate(31915)] = 2;
          wrapperCount[StubSettings.RegisterTemplate(31932)] = 3;
          wrapperCount[StubSettings.RegisterTemplate(31953)] = 4;
          wrapperCount[StubSettings.RegisterTemplate(31966)] = 5;
          wrapperCount[StubSettings.RegisterTemplate(31981)] = 6;
          wrapperCount[StubSettings.RegisterTemplate(32770)] = 7;
          wrapperCount[StubSettings.RegisterTemplate(32021)] = 8;
          wrapperCount[StubSettings.RegisterTemplate(32040)] = 9;
          wrapperCount[StubSettings.RegisterTemplate(32061)] = 10;
          wrapperCount[StubSettings.RegisterTemplate(32078)] = 11;
          wrapperCount[StubSettings.RegisterTemplate(32087)] = 12;
          // Key 32098 is assigned again later with 140. Its final index is 140, so 13 never comes
          // back from a lookup.
          wrapperCount[StubSettings.RegisterTemplate(32098)] = 13;
          wrapperCount[StubSettings.RegisterTemplate(32111)] = 14;
          wrapperCount[StubSettings.RegisterTemplate(32124)] = 15;
          wrapperCount[StubSettings.RegisterTemplate(32135)] = 16;
          wrapperCount[StubSettings.RegisterTemplate(32144)] = 17;
          wrapperCount[StubSettings.RegisterTemplate(32151)] = 18;
          wrapperCount[StubSettings.RegisterTemplate(32158)] = 19;
          wrapperCount[StubSettings.RegisterTemplate(32169)] = 20;
          wrapperCount[StubSettings.RegisterTemplate(32178)] = 21;
          wrapperCount[StubSettings.RegisterTemplate(32187)] = 22;
          wrapperCount[StubSettings.RegisterTemplate(32194)] = 23;
          wrapperCount[StubSettings.RegisterTemplate(32205)] = 24;
          wrapperCount[StubSettings.RegisterTemplate(32216)] = 25;
          wrapperCount[StubSettings.RegisterTemplate(32225)] = 26;
          wrapperCount[StubSettings.RegisterTemplate(32236)] = 27;
          wrapperCount[StubSettings.RegisterTemplate(32255)] = 28;
          wrapperCount[StubSettings.RegisterTemplate(32264)] = 29;
          wrapperCount[StubSettings.RegisterTemplate(32275)] = 30;
          wrapperCount[StubSettings.RegisterTemplate(32290)] = 31;
          wrapperCount[StubSettings.RegisterTemplate(32307)] = 32;
          wrapperCount[StubSettings.RegisterTemplate(32312)] = 33;
          wrapperCount[StubSettings.RegisterTemplate(32315)] = 34;
          wrapperCount[StubSettings.RegisterTemplate(32318)] = 35;
          wrapperCount[StubSettings.RegisterTemplate(32321)] = 36;
          wrapperCount[StubSettings.RegisterTemplate(32324)] = 37;
          wrapperCount[StubSettings.RegisterTemplate(32327)] = 38;
          wrapperCount[StubSettings.RegisterTemplate(32330)] = 39;
          wrapperCount[StubSettings.RegisterTemplate(166)] = 40;
          wrapperCount[StubSettings.RegisterTemplate(32333)] = 41;
          wrapperCount[StubSettings.RegisterTemplate(32336)] = 42;
          wrapperCount[StubSettings.RegisterTemplate(32339)] = 43;
          wrapperCount[StubSettings.RegisterTemplate(32342)] = 44;
          wrapperCount[StubSettings.RegisterTemplate(32345)] = 45;
          wrapperCount[StubSettings.RegisterTemplate(32348)] = 46;
          wrapperCount[StubSettings.RegisterTemplate(32351)] = 47;
          wrapperCount[StubSettings.RegisterTemplate(32354)] = 48;
          wrapperCount[StubSettings.RegisterTemplate(32357)] = 49;
          wrapperCount[StubSettings.RegisterTemplate(32360)] = 50;
          wrapperCount[StubSettings.RegisterTemplate(32363)] = 51;
          wrapperCount[StubSettings.RegisterTemplate(32366)] = 52;
          wrapperCount[StubSettings.RegisterTemplate(32369)] = 53;
          wrapperCount[StubSettings.RegisterTemplate(163)] = 54;
          wrapperCount[StubSettings.RegisterTemplate(32372)] = 55;
          wrapperCount[StubSettings.RegisterTemplate(32375)] = 56;
          wrapperCount[StubSettings.RegisterTemplate(32378)] = 57;
          wrapperCount[StubSettings.RegisterTemplate(32381)] = 58;
          wrapperCount[StubSettings.RegisterTemplate(32384)] = 59;
          wrapperCount[StubSettings.RegisterTemplate(32407)] = 60;
          wrapperCount[StubSettings.RegisterTemplate(32426)] = 61;
          wrapperCount[StubSettings.RegisterTemplate(32451)] = 62;
          wrapperCount[StubSettings.RegisterTemplate(32474)] = 63;
          wrapperCount[StubSettings.RegisterTemplate(33192)] = 64;
          wrapperCount[StubSettings.RegisterTemplate(32514)] = 65;
          wrapperCount[StubSettings.RegisterTemplate(32517)] = 66;
          wrapperCount[StubSettings.RegisterTemplate(32520)] = 67;
          wrapperCount[StubSettings.RegisterTemplate(30634)] = 68;
          wrapperCount[StubSettings.RegisterTemplate(32523)] = 69;
          wrapperCount[StubSettings.RegisterTemplate(32526)] = 70;
          wrapperCount[StubSettings.RegisterTemplate(31032)] = 71;
          wrapperCount[StubSettings.RegisterTemplate(32529)] = 72;
          wrapperCount[StubSettings.RegisterTemplate(32532)] = 73;
          wrapperCount[StubSettings.RegisterTemplate(32535)] = 74;
          wrapperCount[StubSettings.RegisterTemplate(32538)] = 75;
          wrapperCount[StubSettings.RegisterTemplate(32541)] = 76;
          wrapperCount[StubSettings.RegisterTemplate(32544)] = 77;
          wrapperCount[StubSettings.RegisterTemplate(32547)] = 78;
          wrapperCount[StubSettings.RegisterTemplate(32550)] = 79;
          wrapperCount[StubSettings.RegisterTemplate(32553)] = 80;
          wrapperCount[StubSettings.RegisterTemplate(32556)] = 81;
          wrapperCount[StubSettings.RegisterTemplate(32559)] = 82;
          wrapperCount[StubSettings.RegisterTemplate(32562)] = 83;
          wrapperCount[StubSettings.RegisterTemplate(32565)] = 84;
          wrapperCount[StubSettings.RegisterTemplate(32568)] = 85;
          wrapperCount[StubSettings.RegisterTemplate(32571)] = 86;
          wrapperCount[StubSettings.RegisterTemplate(32574)] = 87;
          wrapperCount[StubSettings.RegisterTemplate(32577)] = 88;
          wrapperCount[StubSettings.RegisterTemplate(32580)] = 89;
          wrapperCount[StubSettings.RegisterTemplate(32583)] = 90;
          wrapperCount[StubSettings.RegisterTemplate(32586)] = 91;
          wrapperCount[StubSettings.RegisterTemplate(32605)] = 92;
          wrapperCount[StubSettings.RegisterTemplate(32612)] = 93;
          wrapperCount[StubSettings.RegisterTemplate(32633)] = 94;
          // Key 33004 is assigned seven times, with 95, 97, 109, 111, 112, 117 and finally 125.
          // Only 125 remains, and the earlier values never come back from a lookup.
          wrapperCount[StubSettings.RegisterTemplate(33004)] = 95;
          wrapperCount[StubSettings.RegisterTemplate(38978)] = 96;
          // Overwrites the 95 set above for the same key. It is later overwritten again.
          wrapperCount[StubSettings.RegisterTemplate(33004)] = 97;
          wrapperCount[StubSettings.RegisterTemplate(33017)] = 98;
          wrapperCount[StubSettings.RegisterTemplate(32725)] = 99;
          wrapperCount[StubSettings.RegisterTemplate(33046)] = 100;
          wrapperCount[StubSettings.RegisterTemplate(33127)] = 101;
          wrapperCount[StubSettings.RegisterTemplate(32924)] = 102;
          wrapperCount[StubSettings.RegisterTemplate(32937)] = 103;
          wrapperCount[StubSettings.RegisterTemplate(33214)] = 104;
          wrapperCount[StubSettings.RegisterTemplate(33144)] = 105;
          wrapperCount[StubSettings.RegisterTemplate(34238)] = 106;
          wrapperCount[StubSettings.RegisterTemplate(32845)] = 107;
          wrapperCount[StubSettings.RegisterTemplate(33446)] = 108;
          // Another overwrite of key 33004. The value from this line does not survive either.
          wrapperCount[StubSettings.RegisterTemplate(33004)] = 109;
          wrapperCount[StubSettings.RegisterTemplate(34351)] = 110;
          // Key 33004 again. The next line replaces this value immediately.
          wrapperCount[StubSettings.RegisterTemplate(33004)] = 111;
          // Key 33004 again. It is overwritten once more further down.
          wrapperCount[StubSettings.RegisterTemplate(33004)] = 112;
          wrapperCount[StubSettings.RegisterTemplate(32495)] = 113;
          wrapperCount[StubSettings.RegisterTemplate(32000)] = 114;
          wrapperCount[StubSettings.RegisterTemplate(32793)] = 115;
          wrapperCount[StubSettings.RegisterTemplate(33071)] = 116;
          // Key 33004 again. It still changes before the method ends.
          wrapperCount[StubSettings.RegisterTemplate(33004)] = 117;
          wrapperCount[StubSettings.RegisterTemplate(32911)] = 118;
          wrapperCount[StubSettings.RegisterTemplate(33379)] = 119;
          wrapperCount[StubSettings.RegisterTemplate(33235)] = 120;
          wrapperCount[StubSettings.RegisterTemplate(33599)] = 121;
          wrapperCount[StubSettings.RegisterTemplate(34703)] = 122;
          wrapperCount[StubSettings.RegisterTemplate(32872)] = 123;
          wrapperCount[StubSettings.RegisterTemplate(33524)] = 124;
          // This is the last assignment for key 33004, so 125 is the index it keeps. Adding a
          // later line with the same argument would move it again.
          wrapperCount[StubSettings.RegisterTemplate(33004)] = 125;
          wrapperCount[StubSettings.RegisterTemplate(34816)] = 126;
          wrapperCount[StubSettings.RegisterTemplate(34332)] = 127;
          wrapperCount[StubSettings.RegisterTemplate(32654)] = 128;
          wrapperCount[StubSettings.RegisterTemplate(32675)] = 129;
          wrapperCount[StubSettings.RegisterTemplate(32684)] = 130;
          wrapperCount[StubSettings.RegisterTemplate(32753)] = 131;
          wrapperCount[StubSettings.RegisterTemplate(32718)] = 132;
          wrapperCount[StubSettings.RegisterTemplate(33704)] = 133;
          wrapperCount[StubSettings.RegisterTemplate(32738)] = 134;
          wrapperCount[StubSettings.RegisterTemplate(33289)] = 135;
          wrapperCount[StubSettings.RegisterTemplate(33880)] = 136;
          wrapperCount[StubSettings.RegisterTemplate(33397)] = 137;
          wrapperCount[StubSettings.RegisterTemplate(32818)] = 138;
          wrapperCount[StubSettings.RegisterTemplate(33573)] = 139;
          // Repeats the argument of index 13, so this line decides the key's final index: 140.
          wrapperCount[StubSettings.RegisterTemplate(32098)] = 140;
          wrapperCount[StubSettings.RegisterTemplate(33797)] = 141;
          wrapperCount[StubSettings.RegisterTemplate(33246)] = 142;
          wrapperCount[StubSettings.RegisterTemplate(33723)] = 143;
          wrapperCount[StubSettings.RegisterTemplate(33640)] = 144;
          wrapperCount[StubSettings.RegisterTemplate(33774)] = 145;
          wrapperCount[StubSettings.RegisterTemplate(33853)] = 146;
          wrapperCount[StubSettings.RegisterTemplate(33203)] = 147;
          wrapperCount[StubSettings.RegisterTemplate(33594)] = 148;
          wrapperCount[StubSettings.RegisterTemplate(32985)] = 149;
          wrapperCount[StubSettings.RegisterTemplate(32956)] = 150;
          wrapperCount[StubSettings.RegisterTemplate(33315)] = 151;
          wrapperCount[StubSettings.RegisterTemplate(33550)] = 152;
          wrapperCount[StubSettings.RegisterTemplate(33451)] = 153;
          wrapperCount[StubSettings.RegisterTemplate(33098)] = 154;
          wrapperCount[StubSettings.RegisterTemplate(33670)] = 155;
          wrapperCount[StubSettings.RegisterTemplate(33625)] = 156;
          wrapperCount[StubSettings.RegisterTemplate(33747)] = 157;
          wrapperCount[StubSettings.RegisterTemplate(33167)] = 158;
          wrapperCount[StubSettings.RegisterTemplate(33954)] = 159;
          wrapperCount[StubSettings.RegisterTemplate(33899)] = 160;
          wrapperCount[StubSettings.RegisterTemplate(33912)] = 161;
          wrapperCount[StubSettings.RegisterTemplate(33978)] = 162;
          wrapperCount[StubSettings.RegisterTemplate(33935)] = 163;
          wrapperCount[StubSettings.RegisterTemplate(33967)] = 164;
          wrapperCount[StubSettings.RegisterTemplate(33392)] = 165;
          wrapperCount[StubSettings.RegisterTemplate(33991)] = 166;
          wrapperCount[StubSettings.RegisterTemplate(34063)] = 167;
          wrapperCount[StubSettings.RegisterTemplate(34008)] = 168;
          wrapperCount[StubSettings.RegisterTemplate(34021)] = 169;
          wrapperCount[StubSettings.RegisterTemplate(34044)] = 170;
          wrapperCount[StubSettings.RegisterTemplate(34131)] = 171;
          wrapperCount[StubSettings.RegisterTemplate(34076)] = 172;
          wrapperCount[StubSettings.RegisterTemplate(34089)] = 173;
          wrapperCount[StubSettings.RegisterTemplate(34112)] = 174;
          wrapperCount[StubSettings.RegisterTemplate(33618)] = 175;
          wrapperCount[StubSettings.RegisterTemplate(34144)] = 176;
          wrapperCount[StubSettings.RegisterTemplate(34212)] = 177;
          wrapperCount[StubSettings.RegisterTemplate(34157)] = 178;
          wrapperCount[StubSettings.RegisterTemplate(34170)] = 179;
          wrapperCount[StubSettings.RegisterTemplate(34225)] = 180;
          wrapperCount[StubSettings.RegisterTemplate(34193)] = 181;
          wrapperCount[StubSettings.RegisterTemplate(33836)] = 182;
          wrapperCount[StubSettings.RegisterTemplate(33433)] = 183;
          wrapperCount[StubSettings.RegisterTemplate(34306)] = 184;
          wrapperCount[StubSettings.RegisterTemplate(34251)] = 185;
          wrapperCount[StubSettings.RegisterTemplate(34264)] = 186;
          wrapperCount[StubSettings.RegisterTemplate(34287)] = 187;
          wrapperCount[StubSettings.RegisterTemplate(34319)] = 188;
          wrapperCount[StubSettings.RegisterTemplate(33659)] = 189;
          wrapperCount[StubSettings.RegisterTemplate(33529)] = 190;
          wrapperCount[StubSettings.RegisterTemplate(34419)] = 191;
          wrapperCount[StubSettings.RegisterTemplate(34364)] = 192;
          wrapperCount[StubSettings.RegisterTemplate(34377)] = 193;
          wrapperCount[StubSettings.RegisterTemplate(34443)] = 194;
          wrapperCount[StubSettings.RegisterTemplate(34400)] = 195;
          wrapperCount[StubSettings.RegisterTemplate(34432)] = 196;
          wrapperCount[StubSettings.RegisterTemplate(33476)] = 197;
          wrapperCount[StubSettings.RegisterTemplate(34456)] = 198;
          wrapperCount[StubSettings.RegisterTemplate(34528)] = 199;
          wrapperCount[StubSettings.RegisterTemplate(34473)] = 200;
          wrapperCount[StubSettings.RegisterTemplate(34486)] = 201;
          wrapperCount[StubSettings.RegisterTemplate(34509)] = 202;
          wrapperCount[StubSettings.RegisterTemplate(34596)] = 203;
          wrapperCount[StubSettings.RegisterTemplate(34541)] = 204;
          wrapperCount[StubSettings.RegisterTemplate(34554)] = 205;
          wrapperCount[StubSettings.RegisterTemplate(34577)] = 206;
          // This is the highest index, 222. There are 223 assignments in all, but the repeats
          // above remove at least 7 of them, leaving at most 216 distinct keys. Indices 13, 95,
          // 97, 109, 111, 112 and 117 end up with no key. Different arguments that decode to the
          // same text would merge further, with the later line winning.
          wrapperCount[StubSettings.RegisterTemplate(33829)] = 207;
          wrapperCount[StubSettings.RegisterTemplate(34609)] = 208;
          wrapperCount[StubSettings.RegisterTemplate(34677)] = 209;
          wrapperCount[StubSettings.RegisterTemplate(34622)] = 210;
          wrapperCount[StubSettings.RegisterTemplate(34635)] = 211;
          wrapperCount[StubSettings.RegisterTemplate(34690)] = 212;
          wrapperCount[StubSettings.RegisterTemplate(34658)] = 213;
          wrapperCount[StubSettings.RegisterTemplate(33691)] = 214;
          wrapperCount[StubSettings.RegisterTemplate(33511)] = 215;
          wrapperCount[StubSettings.RegisterTemplate(34771)] = 216;
          wrapperCount[StubSettings.RegisterTemplate(34716)] = 217;
          wrapperCount[StubSettings.RegisterTemplate(34729)] = 218;
          wrapperCount[StubSettings.RegisterTemplate(34752)] = 219;
          wrapperCount[StubSettings.RegisterTemplate(34784)] = 220;
          wrapperCount[StubSettings.RegisterTemplate(33736)] = 221;
          wrapperCount[StubSettings.RegisterTemplate(34797)] = 222;
        }
    }
}
