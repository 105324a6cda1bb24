/*
 * Builds a static lookup table that turns strings into small integer indices, and sets two fixed
 * size values on each new instance. The table lives in the static field handlerInstance, so all
 * instances of the class share it. SaveDirectory fills it in one pass: each key comes from
 * DeviceHelper.DisconnectOutline with a numeric argument, and the values count upward from 0 to
 * 222 in source order. Every entry uses the indexer rather than Add, so a repeated key replaces
 * the earlier value instead of throwing. Any code that reads handlerInstance depends on
 * SaveDirectory having run first; before that the field holds whatever it was given elsewhere.
 */
namespace SeldaZo
{
    using System.Collections.Generic;

    internal partial class QueueSite : ActivatorCollection
    {
        /// <summary>
        /// The constructor takes no arguments and only stores two constant values, so every
        /// instance starts with the same settings. Neither field is declared here; they come from
        /// another part of this partial class or from ActivatorCollection.
        /// </summary>
        internal QueueSite()
        {
            // parentAddress and ConnectMemory are set before the constructor returns, so members
            // that read them see these values on any fresh instance unless something later changes
            // them.
            this.parentAddress = 2048;
            this.ConnectMemory = 256;
        }

        /// <summary>
        /// Rebuilds the shared string-to-index map from scratch. It is private and static, so only
        /// this class can call it, and calling it again throws away the previous map and fills a
        /// new one. The method returns nothing. Its whole effect is the new dictionary left in
        /// handlerInstance.
        /// </summary>
        private static void SaveDirectory()
        {
            // A new dictionary is assigned to the shared field before any entry is added. Code
            // that reads handlerInstance while this method runs can therefore see a partly filled
            // map, and anyone holding the old reference keeps the old map unchanged.
            handlerInstance = new Dictionary<string, int>();

            // Each line maps the string returned for one argument to the next index. The position
            // of a line decides its value: the first line gives 0, the next gives 1, and so on.
            // Inserting or removing a line in the middle would shift the index of every line after
            // it. Because the indexer is used, a null key would throw ArgumentNullException and
            // leave the map partly filled.
            handlerInstance[DeviceHelper.DisconnectOutline(31891)] = 0;
            handlerInstance[DeviceHelper.DisconnectOutline(31902)] = 1;
            handlerInstance[DeviceHelper.DisconnectOutline(31915)] = 2;
            handlerInstance[DeviceHelper.DisconnectOutline(31932)] = 3;
            handlerInstance[DeviceHelper.DisconnectOutline(31953)] = 4;
            handlerInstance[DeviceHelper.DisconnectOutline(31966)] = 5;
            handlerInstance[DeviceHelper.DisconnectOutline(31981)] = 6;
            handlerInstance[DeviceHelper.DisconnectOutline(32770)] = 7;
            handlerInstance[DeviceHelper.DisconnectOutline(32021)] = 8;
            handlerInstance[DeviceHelper.DisconnectOutline(32040)] = 9;
            handlerInstance[DeviceHelper.DisconnectOutline(32061)] = 10;
            handlerInstance[DeviceHelper.DisconnectOutline(32078)] = 11;
            handlerInstance[DeviceHelper.DisconnectOutline(32087)] = 12;
            // The argument 32098 is used here for index 13 and again later for index 140. If
            // DisconnectOutline returns the same string for the same argument, this value is
            // overwritten and a lookup of that key yields 140, not 13.
            handlerInstance[DeviceHelper.DisconnectOutline(32098)] = 13;
            handlerInstance[DeviceHelper.DisconnectOutline(32111)] = 14;
            handlerInstance[DeviceHelper.DisconnectOutline(32124)] = 15;
            handlerInstance[DeviceHelper.DisconnectOutline(32135)] = 16;
            handlerInstance[DeviceHelper.DisconnectOutline(32144)] = 17;
            handlerInstance[DeviceHelper.DisconnectOutline(32151)] = 18;
            handlerInstance[DeviceHelper.DisconnectOutline(32158)] = 19;
            handlerInstance[DeviceHelper.DisconnectOutline(32169)] = 20;
            handlerInstance[DeviceHelper.DisconnectOutline(32178)] = 21;
            handlerInstance[DeviceHelper.DisconnectOutline(32187)] = 22;
            handlerInstance[DeviceHelper.DisconnectOutline(32194)] = 23;
            handlerInstance[DeviceHelper.DisconnectOutline(32205)] = 24;
            handlerInstance[DeviceHelper.DisconnectOutline(32216)] = 25;
            handlerInstance[DeviceHelper.DisconnectOutline(32225)] = 26;
            handlerInstance[DeviceHelper.DisconnectOutline(32236)] = 27;
            handlerInstance[DeviceHelper.DisconnectOutline(32255)] = 28;
            handlerInstance[DeviceHelper.DisconnectOutline(32264)] = 29;
            handlerInstance[DeviceHelper.DisconnectOutline(32275)] = 30;
            handlerInstance[DeviceHelper.DisconnectOutline(32290)] = 31;
            handlerInstance[DeviceHelper.DisconnectOutline(32307)] = 32;
            handlerInstance[DeviceHelper.DisconnectOutline(32312)] = 33;
            handlerInstance[DeviceHelper.DisconnectOutline(32315)] = 34;
            handlerInstance[DeviceHelper.DisconnectOutline(32318)] = 35;
            handlerInstance[DeviceHelper.DisconnectOutline(32321)] = 36;
            handlerInstance[DeviceHelper.DisconnectOutline(32324)] = 37;
            handlerInstance[DeviceHelper.DisconnectOutline(32327)] = 38;
            handlerInstance[DeviceHelper.DisconnectOutline(32330)] = 39;
            handlerInstance[DeviceHelper.DisconnectOutline(166)] = 40;
            handlerInstance[DeviceHelper.DisconnectOutline(32333)] = 41;
            handlerInstance[DeviceHelper.DisconnectOutline(32336)] = 42;
            handlerInstance[DeviceHelper.DisconnectOutline(32339)] = 43;
            handlerInstance[DeviceHelper.DisconnectOutline(32342)] = 44;
            handlerInstance[DeviceHelper.DisconnectOutline(32345)] = 45;
            handlerInstance[DeviceHelper.DisconnectOutline(32348)] = 46;
            handlerInstance[DeviceHelper.DisconnectOutline(32351)] = 47;
            handlerInstance[DeviceHelper.DisconnectOutline(32354)] = 48;
            handlerInstance[DeviceHelper.DisconnectOutline(32357)] = 49;
            handlerInstance[DeviceHelper.DisconnectOutline(32360)] = 50;
            handlerInstance[DeviceHelper.DisconnectOutline(32363)] = 51;
            handlerInstance[DeviceHelper.DisconnectOutline(32366)] = 52;
            handlerInstance[DeviceHelper.DisconnectOutline(32369)] = 53;
            handlerInstance[DeviceHelper.DisconnectOutline(163)] = 54;
            handlerInstance[DeviceHelper.DisconnectOutline(32372)] = 55;
            handlerInstance[DeviceHelper.DisconnectOutline(32375)] = 56;
            handlerInstance[DeviceHelper.DisconnectOutline(32378)] = 57;
            handlerInstance[DeviceHelper.DisconnectOutline(32381)] = 58;
            handlerInstance[DeviceHelper.DisconnectOutline(32384)] = 59;
            handlerInstance[DeviceHelper.DisconnectOutline(32407)] = 60;
            handlerInstance[DeviceHelper.DisconnectOutline(32426)] = 61;
            handlerInstance[DeviceHelper.DisconnectOutline(32451)] = 62;
            handlerInstance[DeviceHelper.DisconnectOutline(32474)] = 63;
            handlerInstance[DeviceHelper.DisconnectOutline(33192)] = 64;
            handlerInstance[DeviceHelper.DisconnectOutline(32514)] = 65;
            handlerInstance[DeviceHelper.DisconnectOutline(32517)] = 66;
            handlerInstance[DeviceHelper.DisconnectOutline(32520)] = 67;
            handlerInstance[DeviceHelper.DisconnectOutline(30634)] = 68;
            handlerInstance[DeviceHelper.DisconnectOutline(32523)] = 69;
            handlerInstance[DeviceHelper.DisconnectOutline(32526)] = 70;
            handlerInstance[DeviceHelper.DisconnectOutline(31032)] = 71;
            handlerInstance[DeviceHelper.DisconnectOutline(32529)] = 72;
            handlerInstance[DeviceHelper.DisconnectOutline(32532)] = 73;
            handlerInstance[DeviceHelper.DisconnectOutline(32535)] = 74;
            handlerInstance[DeviceHelper.DisconnectOutline(32538)] = 75;
            handlerInstance[DeviceHelper.DisconnectOutline(32541)] = 76;
            handlerInstance[DeviceHelper.DisconnectOutline(32544)] = 77;
            handlerInstance[DeviceHelper.DisconnectOutline(32547)] = 78;
            handlerInstance[DeviceHelper.DisconnectOutline(32550)] = 79;
            handlerInstance[DeviceHelper.DisconnectOutline(32553)] = 80;
            handlerInstance[DeviceHelper.DisconnectOutline(32556)] = 81;
            handlerInstance[DeviceHelper.DisconnectOutline(32559)] = 82;
            handlerInstance[DeviceHelper.DisconnectOutline(32562)] = 83;
            handlerInstance[DeviceHelper.DisconnectOutline(32565)] = 84;
            handlerInstance[DeviceHelper.DisconnectOutline(32568)] = 85;
            handlerInstance[DeviceHelper.DisconnectOutline(32571)] = 86;
            handlerInstance[DeviceHelper.DisconnectOutline(32574)] = 87;
            handlerInstance[DeviceHelper.DisconnectOutline(32577)] = 88;
            handlerInstance[DeviceHelper.DisconnectOutline(32580)] = 89;
            handlerInstance[DeviceHelper.DisconnectOutline(32583)] = 90;
            handlerInstance[DeviceHelper.DisconnectOutline(32586)] = 91;
            handlerInstance[DeviceHelper.DisconnectOutline(32605)] = 92;
            handlerInstance[DeviceHelper.DisconnectOutline(32612)] = 93;
            handlerInstance[DeviceHelper.DisconnectOutline(32633)] = 94;
            // The argument 33004 first appears here with index 95. It is reused at indices 97,
            // 109, 111, 112, 117 and 125, and each reuse overwrites the previous value for the
            // same key.
            handlerInstance[DeviceHelper.DisconnectOutline(33004)] = 95;
            handlerInstance[DeviceHelper.DisconnectOutline(38978)] = 96;
            // Reusing 33004 here sets its entry to 97, replacing the 95 stored two lines above. No
            // new key is added, so the dictionary count does not grow.
            handlerInstance[DeviceHelper.DisconnectOutline(33004)] = 97;
            handlerInstance[DeviceHelper.DisconnectOutline(33017)] = 98;
            handlerInstance[DeviceHelper.DisconnectOutline(32725)] = 99;
            handlerInstance[DeviceHelper.DisconnectOutline(33046)] = 100;
            handlerInstance[DeviceHelper.DisconnectOutline(33127)] = 101;
            handlerInstance[DeviceHelper.DisconnectOutline(32924)] = 102;
            handlerInstance[DeviceHelper.DisconnectOutline(32937)] = 103;
            handlerInstance[DeviceHelper.DisconnectOutline(33214)] = 104;
            handlerInstance[DeviceHelper.DisconnectOutline(33144)] = 105;
            handlerInstance[DeviceHelper.DisconnectOutline(34238)] = 106;
            handlerInstance[DeviceHelper.DisconnectOutline(32845)] = 107;
            handlerInstance[DeviceHelper.DisconnectOutline(33446)] = 108;
            // The same key again: its value moves from 97 to 109, then 111 and 112 on the lines
            // just below. No other key ever receives the skipped values, so a lookup can never
            // return them.
            handlerInstance[DeviceHelper.DisconnectOutline(33004)] = 109;
            handlerInstance[DeviceHelper.DisconnectOutline(34351)] = 110;
            handlerInstance[DeviceHelper.DisconnectOutline(33004)] = 111;
            handlerInstance[DeviceHelper.DisconnectOutline(33004)] = 112;
            handlerInstance[DeviceHelper.DisconnectOutline(32495)] = 113;
            handlerInstance[DeviceHelper.DisconnectOutline(32000)] = 114;
            handlerInstance[DeviceHelper.DisconnectOutline(32793)] = 115;
            handlerInstance[DeviceHelper.DisconnectOutline(33071)] = 116;
            handlerInstance[DeviceHelper.DisconnectOutline(33004)] = 117;
            handlerInstance[DeviceHelper.DisconnectOutline(32911)] = 118;
            handlerInstance[DeviceHelper.DisconnectOutline(33379)] = 119;
            handlerInstance[DeviceHelper.DisconnectOutline(33235)] = 120;
            handlerInstance[DeviceHelper.DisconnectOutline(33599)] = 121;
            handlerInstance[DeviceHelper.DisconnectOutline(34703)] = 122;
            handlerInstance[DeviceHelper.DisconnectOutline(32872)] = 123;
            handlerInstance[DeviceHelper.DisconnectOutline(33524)] = 124;
            // This is the last of the seven assignments for 33004, so after the method ends that
            // key maps to 125. For example, with 95, 97, 109, 111, 112, 117 and 125 written in
            // that order, only 125 remains.
            handlerInstance[DeviceHelper.DisconnectOutline(33004)] = 125;
            handlerInstance[DeviceHelper.DisconnectOutline(34816)] = 126;
            handlerInstance[DeviceHelper.DisconnectOutline(34332)] = 127;
            handlerInstance[DeviceHelper.DisconnectOutline(32654)] = 128;
            handlerInstance[DeviceHelper.DisconnectOutline(32675)] = 129;
            handlerInstance[DeviceHelper.DisconnectOutline(32684)] = 130;
            handlerInstance[DeviceHelper.DisconnectOutline(32753)] = 131;
            handlerInstance[DeviceHelper.DisconnectOutline(32718)] = 132;
            handlerInstance[DeviceHelper.DisconnectOutline(33704)] = 133;
            handlerInstance[DeviceHelper.DisconnectOutline(32738)] = 134;
            handlerInstance[DeviceHelper.DisconnectOutline(33289)] = 135;
            handlerInstance[DeviceHelper.DisconnectOutline(33880)] = 136;
            handlerInstance[DeviceHelper.DisconnectOutline(33397)] = 137;
            handlerInstance[DeviceHelper.DisconnectOutline(32818)] = 138;
            handlerInstance[DeviceHelper.DisconnectOutline(33573)] = 139;
            // The second use of 32098 sets that key to 140, replacing the 13 from earlier in the
            // method. Reordering these two lines would swap which value survives.
            handlerInstance[DeviceHelper.DisconnectOutline(32098)] = 140;
            handlerInstance[DeviceHelper.DisconnectOutline(33797)] = 141;
            handlerInstance[DeviceHelper.DisconnectOutline(33246)] = 142;
            handlerInstance[DeviceHelper.DisconnectOutline(33723)] = 143;
            handlerInstance[DeviceHelper.DisconnectOutline(33640)] = 144;
            handlerInstance[DeviceHelper.DisconnectOutline(33774)] = 145;
            handlerInstance[DeviceHelper.DisconnectOutline(33853)] = 146;
            handlerInstance[DeviceHelper.DisconnectOutline(33203)] = 147;
            handlerInstance[DeviceHelper.DisconnectOutline(33594)] = 148;
            handlerInstance[DeviceHelper.DisconnectOutline(32985)] = 149;
            handlerInstance[DeviceHelper.DisconnectOutline(32956)] = 150;
            handlerInstance[DeviceHelper.DisconnectOutline(33315)] = 151;
            handlerInstance[DeviceHelper.DisconnectOutline(33550)] = 152;
            handlerInstance[DeviceHelper.DisconnectOutline(33451)] = 153;
            handlerInstance[DeviceHelper.DisconnectOutline(33098)] = 154;
            handlerInstance[DeviceHelper.DisconnectOutline(33670)] = 155;
            handlerInstance[DeviceHelper.DisconnectOutline(33625)] = 156;
            handlerInstance[DeviceHelper.DisconnectOutline(33747)] = 157;
            handlerInstance[DeviceHelper.DisconnectOutline(33167)] = 158;
            handlerInstance[DeviceHelper.DisconnectOutline(33954)] = 159;
            handlerInstance[DeviceHelper.DisconnectOutline(33899)] = 160;
            handlerInstance[DeviceHelper.DisconnectOutline(33912)] = 161;
            handlerInstance[DeviceHelper.DisconnectOutline(33978)] = 162;
            handlerInstance[DeviceHelper.DisconnectOutline(33935)] = 163;
            handlerInstance[DeviceHelper.DisconnectOutline(33967)] = 164;
            handlerInstance[DeviceHelper.DisconnectOutline(33392)] = 165;
            handlerInstance[DeviceHelper.DisconnectOutline(33991)] = 166;
            handlerInstance[DeviceHelper.DisconnectOutline(34063)] = 167;
            handlerInstance[DeviceHelper.DisconnectOutline(34008)] = 168;
            handlerInstance[DeviceHelper.DisconnectOutline(34021)] = 169;
            handlerInstance[DeviceHelper.DisconnectOutline(34044)] = 170;
            handlerInstance[DeviceHelper.DisconnectOutline(34131)] = 171;
            handlerInstance[DeviceHelper.DisconnectOutline(34076)] = 172;
            handlerInstance[DeviceHelper.DisconnectOutline(34089)] = 173;
            handlerInstance[DeviceHelper.DisconnectOutline(34112)] = 174;
            handlerInstance[DeviceHelper.DisconnectOutline(33618)] = 175;
            handlerInstance[DeviceHelper.DisconnectOutline(34144)] = 176;
            handlerInstance[DeviceHelper.DisconnectOutline(34212)] = 177;
            handlerInstance[DeviceHelper.DisconnectOutline(34157)] = 178;
            handlerInstance[DeviceHelper.DisconnectOutline(34170)] = 179;
            handlerInstance[DeviceHelper.DisconnectOutline(34225)] = 180;
            handlerInstance[DeviceHelper.DisconnectOutline(34193)] = 181;
            handlerInstance[DeviceHelper.DisconnectOutline(33836)] = 182;
            handlerInstance[DeviceHelper.DisconnectOutline(33433)] = 183;
            handlerInstance[DeviceHelper.DisconnectOutline(34306)] = 184;
            handlerInstance[DeviceHelper.DisconnectOutline(34251)] = 185;
            handlerInstance[DeviceHelper.DisconnectOutline(34264)] = 186;
            handlerInstance[DeviceHelper.DisconnectOutline(34287)] = 187;
            handlerInstance[DeviceHelper.DisconnectOutline(34319)] = 188;
            handlerInstance[DeviceHelper.DisconnectOutline(33659)] = 189;
            handlerInstance[DeviceHelper.DisconnectOutline(33529)] = 190;
            handlerInstance[DeviceHelper.DisconnectOutline(34419)] = 191;
            handlerInstance[DeviceHelper.DisconnectOutline(34364)] = 192;
            handlerInstance[DeviceHelper.DisconnectOutline(34377)] = 193;
            handlerInstance[DeviceHelper.DisconnectOutline(34443)] = 194;
            handlerInstance[DeviceHelper.DisconnectOutline(34400)] = 195;
            handlerInstance[DeviceHelper.DisconnectOutline(34432)] = 196;
            handlerInstance[DeviceHelper.DisconnectOutline(33476)] = 197;
            handlerInstance[DeviceHelper.DisconnectOutline(34456)] = 198;
            handlerInstance[DeviceHelper.DisconnectOutline(34528)] = 199;
            handlerInstance[DeviceHelper.DisconnectOutline(34473)] = 200;
            handlerInstance[DeviceHelper.DisconnectOutline(34486)] = 201;
            handlerInstance[DeviceHelper.DisconnectOutline(34509)] = 202;
            handlerInstance[DeviceHelper.DisconnectOutline(34596)] = 203;
            // The final entry takes index 222, the highest value in the map. After this line the
            // map is complete, and handlerInstance keeps this dictionary until SaveDirectory runs
            // again or other code replaces it.
            handlerInstance[DeviceHelper.DisconnectOutline(34541)] = 204;
            handlerInstance[DeviceHelper.DisconnectOutline(34554)] = 205;
            handlerInstance[DeviceHelper.DisconnectOutline(34577)] = 206;
            handlerInstance[DeviceHelper.DisconnectOutline(33829)] = 207;
            handlerInstance[DeviceHelper.DisconnectOutline(34609)] = 208;
            handlerInstance[DeviceHelper.DisconnectOutline(34677)] = 209;
            handlerInstance[DeviceHelper.DisconnectOutline(34622)] = 210;
            handlerInstance[DeviceHelper.DisconnectOutline(34635)] = 211;
            handlerInstance[DeviceHelper.DisconnectOutline(34690)] = 212;
            handlerInstance[DeviceHelper.DisconnectOutline(34658)] = 213;
            handlerInstance[DeviceHelper.DisconnectOutline(33691)] = 214;
            handlerInstance[DeviceHelper.DisconnectOutline(33511)] = 215;
            handlerInstance[DeviceHelper.DisconnectOutline(34771)] = 216;
            handlerInstance[DeviceHelper.DisconnectOutline(34716)] = 217;
            handlerInstance[DeviceHelper.DisconnectOutline(34729)] = 218;
            handlerInstance[DeviceHelper.DisconnectOutline(34752)] = 219;
            handlerInstance[DeviceHelper.DisconnectOutline(34784)] = 220;
            handlerInstance[DeviceHelper.DisconnectOutline(33736)] = 221;
            handlerInstance[DeviceHelper.DisconnectOutline(34797)] = 222;

        }

    }
}
