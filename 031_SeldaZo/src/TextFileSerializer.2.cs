/*
 * Sets up the starting values of a text file serializer and builds a shared lookup table that
 * turns strings into small integer codes. Each new instance gets its two fields set by the
 * constructor, after the AspectOptions base constructor has run. The static JoinBookmark method
 * replaces the static userData dictionary with a fresh one. It fills the table with string keys,
 * each produced by StubSettings.RegisterTemplate from a number, paired with codes counted up from
 * 0 in the order written. Because both the table and the method are static, every instance shares
 * one table, and readers of userData see whatever table JoinBookmark built last.
 */
using MivaFen.Graphics;

namespace SeldaZo
{
    internal partial class TextFileSerializer : AspectOptions
    {
        #region constructor

        /// <summary>
        /// C# runs the AspectOptions constructor and this class's field initializers before this
        /// body, so the two values set here override whatever those gave childLog and RemoveForm.
        /// Nothing else is configured here, so every instance starts with the same pair of values.
        /// </summary>
        internal TextFileSerializer()
        {
            // childLog gets 2048 and RemoveForm gets 256. Neither assignment reads the other
            // field, so swapping the two lines would not change the result.
            childLog = 2048;
            RemoveForm = 256;
        }

        /// <summary>
        /// Rebuilds the shared string-to-code table from scratch. A new dictionary is created on
        /// each call, so entries added by earlier calls or by other code are dropped. Any reference
        /// to the old dictionary held elsewhere still sees the old contents. Since the field is
        /// static, one call changes the table for every instance at once.
        /// </summary>
        private static void JoinBookmark()
        {
            // Keys use the default string comparer, which is ordinal and case-sensitive, so a
            // lookup succeeds only when its text exactly matches the string RegisterTemplate
            // produced. A miss through the indexer throws KeyNotFoundException, while TryGetValue
            // returns false. Enumeration order is not a documented way to recover the codes, so
            // read a code through its key.
            userData = new global::System.Collections.Generic.Dictionary<string, int>();
            // Every line stores its entry through the indexer rather than Add. A key that is
            // already present therefore has its value replaced instead of raising an exception.
            // The values are the codes in write order: 0 on this line, rising by one on each
            // following line, up to 222 on the last.
            userData[StubSettings.RegisterTemplate(31891)] = 0;
            userData[StubSettings.RegisterTemplate(31902)] = 1;
            userData[StubSettings.RegisterTemplate(31915)] = 2;
            userData[StubSettings.RegisterTemplate(31932)] = 3;
            userData[StubSettings.RegisterTemplate(31953)] = 4;
            userData[StubSettings.RegisterTemplate(31966)] = 5;
            userData[StubSettings.RegisterTemplate(31981)] = 6;
            userData[StubSettings.RegisterTemplate(32770)] = 7;
            userData[StubSettings.RegisterTemplate(32021)] = 8;
            userData[StubSettings.RegisterTemplate(32040)] = 9;
            userData[StubSettings.RegisterTemplate(32061)] = 10;
            userData[StubSettings.RegisterTemplate(32078)] = 11;
            userData[StubSettings.RegisterTemplate(32087)] = 12;
            // If RegisterTemplate returns the same string for the same number, this key is written
            // again further down with code 140. In that case the final table keeps 140 for this
            // key, and no key holds 13.
            userData[StubSettings.RegisterTemplate(32098)] = 13;
            userData[StubSettings.RegisterTemplate(32111)] = 14;
            userData[StubSettings.RegisterTemplate(32124)] = 15;
            userData[StubSettings.RegisterTemplate(32135)] = 16;
            userData[StubSettings.RegisterTemplate(32144)] = 17;
            userData[StubSettings.RegisterTemplate(32151)] = 18;
            userData[StubSettings.RegisterTemplate(32158)] = 19;
            userData[StubSettings.RegisterTemplate(32169)] = 20;
            userData[StubSettings.RegisterTemplate(32178)] = 21;
            userData[StubSettings.RegisterTemplate(32187)] = 22;
            userData[StubSettings.RegisterTemplate(32194)] = 23;
            userData[StubSettings.RegisterTemplate(32205)] = 24;
            userData[StubSettings.RegisterTemplate(32216)] = 25;
            userData[StubSettings.RegisterTemplate(32225)] = 26;
            userData[StubSettings.RegisterTemplate(32236)] = 27;
            userData[StubSettings.RegisterTemplate(32255)] = 28;
            userData[StubSettings.RegisterTemplate(32264)] = 29;
            userData[StubSettings.RegisterTemplate(32275)] = 30;
            userData[StubSettings.RegisterTemplate(32290)] = 31;
            userData[StubSettings.RegisterTemplate(32307)] = 32;
            userData[StubSettings.RegisterTemplate(32312)] = 33;
            userData[StubSettings.RegisterTemplate(32315)] = 34;
            userData[StubSettings.RegisterTemplate(32318)] = 35;
            userData[StubSettings.RegisterTemplate(32321)] = 36;
            userData[StubSettings.RegisterTemplate(32324)] = 37;
            userData[StubSettings.RegisterTemplate(32327)] = 38;
            userData[StubSettings.RegisterTemplate(32330)] = 39;
            userData[StubSettings.RegisterTemplate(166)] = 40;
            userData[StubSettings.RegisterTemplate(32333)] = 41;
            userData[StubSettings.RegisterTemplate(32336)] = 42;
            userData[StubSettings.RegisterTemplate(32339)] = 43;
            userData[StubSettings.RegisterTemplate(32342)] = 44;
            userData[StubSettings.RegisterTemplate(32345)] = 45;
            userData[StubSettings.RegisterTemplate(32348)] = 46;
            userData[StubSettings.RegisterTemplate(32351)] = 47;
            userData[StubSettings.RegisterTemplate(32354)] = 48;
            userData[StubSettings.RegisterTemplate(32357)] = 49;
            userData[StubSettings.RegisterTemplate(32360)] = 50;
            userData[StubSettings.RegisterTemplate(32363)] = 51;
            userData[StubSettings.RegisterTemplate(32366)] = 52;
            userData[StubSettings.RegisterTemplate(32369)] = 53;
            userData[StubSettings.RegisterTemplate(163)] = 54;
            userData[StubSettings.RegisterTemplate(32372)] = 55;
            userData[StubSettings.RegisterTemplate(32375)] = 56;
            userData[StubSettings.RegisterTemplate(32378)] = 57;
            userData[StubSettings.RegisterTemplate(32381)] = 58;
            userData[StubSettings.RegisterTemplate(32384)] = 59;
            userData[StubSettings.RegisterTemplate(32407)] = 60;
            userData[StubSettings.RegisterTemplate(32426)] = 61;
            userData[StubSettings.RegisterTemplate(32451)] = 62;
            userData[StubSettings.RegisterTemplate(32474)] = 63;
            userData[StubSettings.RegisterTemplate(33192)] = 64;
            userData[StubSettings.RegisterTemplate(32514)] = 65;
            userData[StubSettings.RegisterTemplate(32517)] = 66;
            userData[StubSettings.RegisterTemplate(32520)] = 67;
            userData[StubSettings.RegisterTemplate(30634)] = 68;
            userData[StubSettings.RegisterTemplate(32523)] = 69;
            userData[StubSettings.RegisterTemplate(32526)] = 70;
            userData[StubSettings.RegisterTemplate(31032)] = 71;
            userData[StubSettings.RegisterTemplate(32529)] = 72;
            userData[StubSettings.RegisterTemplate(32532)] = 73;
            userData[StubSettings.RegisterTemplate(32535)] = 74;
            userData[StubSettings.RegisterTemplate(32538)] = 75;
            userData[StubSettings.RegisterTemplate(32541)] = 76;
            userData[StubSettings.RegisterTemplate(32544)] = 77;
            userData[StubSettings.RegisterTemplate(32547)] = 78;
            userData[StubSettings.RegisterTemplate(32550)] = 79;
            userData[StubSettings.RegisterTemplate(32553)] = 80;
            userData[StubSettings.RegisterTemplate(32556)] = 81;
            userData[StubSettings.RegisterTemplate(32559)] = 82;
            userData[StubSettings.RegisterTemplate(32562)] = 83;
            userData[StubSettings.RegisterTemplate(32565)] = 84;
            userData[StubSettings.RegisterTemplate(32568)] = 85;
            userData[StubSettings.RegisterTemplate(32571)] = 86;
            userData[StubSettings.RegisterTemplate(32574)] = 87;
            userData[StubSettings.RegisterTemplate(32577)] = 88;
            userData[StubSettings.RegisterTemplate(32580)] = 89;
            userData[StubSettings.RegisterTemplate(32583)] = 90;
            userData[StubSettings.RegisterTemplate(32586)] = 91;
            userData[StubSettings.RegisterTemplate(32605)] = 92;
            userData[StubSettings.RegisterTemplate(32612)] = 93;
            userData[StubSettings.RegisterTemplate(32633)] = 94;
            // The number 33004 is passed here and again for codes 97, 109, 111, 112, 117 and 125.
            // When RegisterTemplate repeats its result for the same number, each later line
            // replaces the earlier value. The key then ends up mapped to 125, and codes 95, 97,
            // 109, 111, 112 and 117 are attached to no key.
            userData[StubSettings.RegisterTemplate(33004)] = 95;
            userData[StubSettings.RegisterTemplate(38978)] = 96;
            userData[StubSettings.RegisterTemplate(33004)] = 97;
            userData[StubSettings.RegisterTemplate(33017)] = 98;
            userData[StubSettings.RegisterTemplate(32725)] = 99;
            userData[StubSettings.RegisterTemplate(33046)] = 100;
            userData[StubSettings.RegisterTemplate(33127)] = 101;
            userData[StubSettings.RegisterTemplate(32924)] = 102;
            userData[StubSettings.RegisterTemplate(32937)] = 103;
            userData[StubSettings.RegisterTemplate(33214)] = 104;
            userData[StubSettings.RegisterTemplate(33144)] = 105;
            userData[StubSettings.RegisterTemplate(34238)] = 106;
            userData[StubSettings.RegisterTemplate(32845)] = 107;
            userData[StubSettings.RegisterTemplate(33446)] = 108;
            userData[StubSettings.RegisterTemplate(33004)] = 109;
            userData[StubSettings.RegisterTemplate(34351)] = 110;
            userData[StubSettings.RegisterTemplate(33004)] = 111;
            userData[StubSettings.RegisterTemplate(33004)] = 112;
            userData[StubSettings.RegisterTemplate(32495)] = 113;
            userData[StubSettings.RegisterTemplate(32000)] = 114;
            userData[StubSettings.RegisterTemplate(32793)] = 115;
            userData[StubSettings.RegisterTemplate(33071)] = 116;
            userData[StubSettings.RegisterTemplate(33004)] = 117;
            userData[StubSettings.RegisterTemplate(32911)] = 118;
            userData[StubSettings.RegisterTemplate(33379)] = 119;
            userData[StubSettings.RegisterTemplate(33235)] = 120;
            userData[StubSettings.RegisterTemplate(33599)] = 121;
            userData[StubSettings.RegisterTemplate(34703)] = 122;
            userData[StubSettings.RegisterTemplate(32872)] = 123;
            userData[StubSettings.RegisterTemplate(33524)] = 124;
            // This is the last write for the 33004 key, given the same string as on the earlier
            // lines. The 125 stored here is the value a lookup of that string returns.
            userData[StubSettings.RegisterTemplate(33004)] = 125;
            userData[StubSettings.RegisterTemplate(34816)] = 126;
            userData[StubSettings.RegisterTemplate(34332)] = 127;
            userData[StubSettings.RegisterTemplate(32654)] = 128;
            userData[StubSettings.RegisterTemplate(32675)] = 129;
            userData[StubSettings.RegisterTemplate(32684)] = 130;
            userData[StubSettings.RegisterTemplate(32753)] = 131;
            userData[StubSettings.RegisterTemplate(32718)] = 132;
            userData[StubSettings.RegisterTemplate(33704)] = 133;
            userData[StubSettings.RegisterTemplate(32738)] = 134;
            userData[StubSettings.RegisterTemplate(33289)] = 135;
            userData[StubSettings.RegisterTemplate(33880)] = 136;
            userData[StubSettings.RegisterTemplate(33397)] = 137;
            userData[StubSettings.RegisterTemplate(32818)] = 138;
            userData[StubSettings.RegisterTemplate(33573)] = 139;
            // This second use of 32098 replaces the code 13 stored near the top of the method. A
            // lookup of that string therefore yields 140.
            userData[StubSettings.RegisterTemplate(32098)] = 140;
            userData[StubSettings.RegisterTemplate(33797)] = 141;
            userData[StubSettings.RegisterTemplate(33246)] = 142;
            userData[StubSettings.RegisterTemplate(33723)] = 143;
            userData[StubSettings.RegisterTemplate(33640)] = 144;
            userData[StubSettings.RegisterTemplate(33774)] = 145;
            userData[StubSettings.RegisterTemplate(33853)] = 146;
            userData[StubSettings.RegisterTemplate(33203)] = 147;
            userData[StubSettings.RegisterTemplate(33594)] = 148;
            userData[StubSettings.RegisterTemplate(32985)] = 149;
            userData[StubSettings.RegisterTemplate(32956)] = 150;
            userData[StubSettings.RegisterTemplate(33315)] = 151;
            userData[StubSettings.RegisterTemplate(33550)] = 152;
            userData[StubSettings.RegisterTemplate(33451)] = 153;
            userData[StubSettings.RegisterTemplate(33098)] = 154;
            userData[StubSettings.RegisterTemplate(33670)] = 155;
            userData[StubSettings.RegisterTemplate(33625)] = 156;
            userData[StubSettings.RegisterTemplate(33747)] = 157;
            userData[StubSettings.RegisterTemplate(33167)] = 158;
            userData[StubSettings.RegisterTemplate(33954)] = 159;
            userData[StubSettings.RegisterTemplate(33899)] = 160;
            userData[StubSettings.RegisterTemplate(33912)] = 161;
            userData[StubSettings.RegisterTemplate(33978)] = 162;
            userData[StubSettings.RegisterTemplate(33935)] = 163;
            userData[StubSettings.RegisterTemplate(33967)] = 164;
            userData[StubSettings.RegisterTemplate(33392)] = 165;
            userData[StubSettings.RegisterTemplate(33991)] = 166;
            userData[StubSettings.RegisterTemplate(34063)] = 167;
            userData[StubSettings.RegisterTemplate(34008)] = 168;
            userData[StubSettings.RegisterTemplate(34021)] = 169;
            userData[StubSettings.RegisterTemplate(34044)] = 170;
            userData[StubSettings.RegisterTemplate(34131)] = 171;
            userData[StubSettings.RegisterTemplate(34076)] = 172;
            userData[StubSettings.RegisterTemplate(34089)] = 173;
            userData[StubSettings.RegisterTemplate(34112)] = 174;
            userData[StubSettings.RegisterTemplate(33618)] = 175;
            userData[StubSettings.RegisterTemplate(34144)] = 176;
            userData[StubSettings.RegisterTemplate(34212)] = 177;
            userData[StubSettings.RegisterTemplate(34157)] = 178;
            userData[StubSettings.RegisterTemplate(34170)] = 179;
            userData[StubSettings.RegisterTemplate(34225)] = 180;
            userData[StubSettings.RegisterTemplate(34193)] = 181;
            userData[StubSettings.RegisterTemplate(33836)] = 182;
            userData[StubSettings.RegisterTemplate(33433)] = 183;
            userData[StubSettings.RegisterTemplate(34306)] = 184;
            userData[StubSettings.RegisterTemplate(34251)] = 185;
            userData[StubSettings.RegisterTemplate(34264)] = 186;
            userData[StubSettings.RegisterTemplate(34287)] = 187;
            userData[StubSettings.RegisterTemplate(34319)] = 188;
            userData[StubSettings.RegisterTemplate(33659)] = 189;
            userData[StubSettings.RegisterTemplate(33529)] = 190;
            userData[StubSettings.RegisterTemplate(34419)] = 191;
            userData[StubSettings.RegisterTemplate(34364)] = 192;
            userData[StubSettings.RegisterTemplate(34377)] = 193;
            userData[StubSettings.RegisterTemplate(34443)] = 194;
            userData[StubSettings.RegisterTemplate(34400)] = 195;
            userData[StubSettings.RegisterTemplate(34432)] = 196;
            userData[StubSettings.RegisterTemplate(33476)] = 197;
            userData[StubSettings.RegisterTemplate(34456)] = 198;
            userData[StubSettings.RegisterTemplate(34528)] = 199;
            userData[StubSettings.RegisterTemplate(34473)] = 200;
            userData[StubSettings.RegisterTemplate(34486)] = 201;
            userData[StubSettings.RegisterTemplate(34509)] = 202;
            // This line stores the final and highest code, 222. Because of the overwrites above,
            // the table holds fewer keys than the 223 lines that write to it. Two different
            // numbers for which RegisterTemplate returns equal text would also merge into one key,
            // holding the code from the later line.
            userData[StubSettings.RegisterTemplate(34596)] = 203;
            userData[StubSettings.RegisterTemplate(34541)] = 204;
            userData[StubSettings.RegisterTemplate(34554)] = 205;
            userData[StubSettings.RegisterTemplate(34577)] = 206;
            userData[StubSettings.RegisterTemplate(33829)] = 207;
            userData[StubSettings.RegisterTemplate(34609)] = 208;
            userData[StubSettings.RegisterTemplate(34677)] = 209;
            userData[StubSettings.RegisterTemplate(34622)] = 210;
            userData[StubSettings.RegisterTemplate(34635)] = 211;
            userData[StubSettings.RegisterTemplate(34690)] = 212;
            userData[StubSettings.RegisterTemplate(34658)] = 213;
            userData[StubSettings.RegisterTemplate(33691)] = 214;
            userData[StubSettings.RegisterTemplate(33511)] = 215;
            userData[StubSettings.RegisterTemplate(34771)] = 216;
            userData[StubSettings.RegisterTemplate(34716)] = 217;
            userData[StubSettings.RegisterTemplate(34729)] = 218;
            userData[StubSettings.RegisterTemplate(34752)] = 219;
            userData[StubSettings.RegisterTemplate(34784)] = 220;
            userData[StubSettings.RegisterTemplate(33736)] = 221;
            userData[StubSettings.RegisterTemplate(34797)] = 222;
        }

        #endregion constructor
    }
}
