/*
 * Sets up a VectorSite, a DatabaseList subclass, by giving two members fixed sizes in its
 * constructor, and holds two static methods that each build a string-to-integer table. Each method
 * allocates a fresh Dictionary<string, int>, stores it in a static field, and fills it by calling
 * Activity.ExtractEditor with an integer argument to get each key, pairing the keys in order with
 * the values 0 through 222. Both methods pass the same arguments in the same order, so
 * categoryInitialized and windowInstance end up with matching contents whenever ExtractEditor
 * returns the same string for the same argument. Neither table is read in this file.
 */
#region

using System.Collections.Generic;

#endregion

namespace SeldaZo
{
    internal partial class VectorSite : DatabaseList
    {
        #region Constructors

        /// <summary>
        /// The constructor only assigns two instance members and builds no tables, so creating a
        /// VectorSite leaves categoryInitialized and windowInstance as they were; a caller that
        /// needs either table must run BatchBuildSolution or LoadProject itself.
        /// </summary>
        internal VectorSite()
        {
            // lockSet receives 2048, which is eight times the 256 given to RebuildTreeNode on the
            // next statement; changing one size here does not change the other.
            lockSet = 2048;

            // The two assignments do not depend on each other, so swapping their order gives the
            // same result.
            RebuildTreeNode = 256;
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Rebuilds categoryInitialized from scratch, with 223 indexer assignments whose values run
        /// 0, 1, 2 and so on up to 222 in statement order. Each key comes from a fresh
        /// Activity.ExtractEditor call, so every run of this method repeats all 223 calls. Because
        /// it replaces the field rather than clearing it, code still holding the old dictionary
        /// keeps the old contents.
        /// </summary>
        static void BatchBuildSolution()
        {
            // A new dictionary is created before any entry is written, so the table never mixes
            // entries from an earlier run with this one. It uses the default string comparer,
            // which is ordinal and case-sensitive: two keys that differ only in letter case become
            // separate entries.
            categoryInitialized = new Dictionary<string, int>();

            // Each statement turns an integer argument into a key through ExtractEditor and stores
            // the statement's position in the sequence as the value; the argument itself never
            // becomes the value. Keys must not be null, because the Dictionary indexer throws
            // ArgumentNullException on a null key and the table would stop partly filled.
            categoryInitialized[Activity.ExtractEditor(31891)] = 0;
            categoryInitialized[Activity.ExtractEditor(31902)] = 1;
            categoryInitialized[Activity.ExtractEditor(31915)] = 2;
            categoryInitialized[Activity.ExtractEditor(31932)] = 3;
            categoryInitialized[Activity.ExtractEditor(31953)] = 4;
            categoryInitialized[Activity.ExtractEditor(31966)] = 5;
            categoryInitialized[Activity.ExtractEditor(31981)] = 6;
            categoryInitialized[Activity.ExtractEditor(32770)] = 7;
            categoryInitialized[Activity.ExtractEditor(32021)] = 8;
            categoryInitialized[Activity.ExtractEditor(32040)] = 9;
            categoryInitialized[Activity.ExtractEditor(32061)] = 10;
            categoryInitialized[Activity.ExtractEditor(32078)] = 11;
            categoryInitialized[Activity.ExtractEditor(32087)] = 12;
            categoryInitialized[Activity.ExtractEditor(32098)] = 13;
            categoryInitialized[Activity.ExtractEditor(32111)] = 14;
            categoryInitialized[Activity.ExtractEditor(32124)] = 15;
            categoryInitialized[Activity.ExtractEditor(32135)] = 16;
            categoryInitialized[Activity.ExtractEditor(32144)] = 17;
            categoryInitialized[Activity.ExtractEditor(32151)] = 18;
            categoryInitialized[Activity.ExtractEditor(32158)] = 19;
            categoryInitialized[Activity.ExtractEditor(32169)] = 20;
            categoryInitialized[Activity.ExtractEditor(32178)] = 21;
            categoryInitialized[Activity.ExtractEditor(32187)] = 22;
            categoryInitialized[Activity.ExtractEditor(32194)] = 23;
            categoryInitialized[Activity.ExtractEditor(32205)] = 24;
            categoryInitialized[Activity.ExtractEditor(32216)] = 25;
            categoryInitialized[Activity.ExtractEditor(32225)] = 26;
            categoryInitialized[Activity.ExtractEditor(32236)] = 27;
            categoryInitialized[Activity.ExtractEditor(32255)] = 28;
            categoryInitialized[Activity.ExtractEditor(32264)] = 29;
            categoryInitialized[Activity.ExtractEditor(32275)] = 30;
            categoryInitialized[Activity.ExtractEditor(32290)] = 31;
            categoryInitialized[Activity.ExtractEditor(32307)] = 32;
            categoryInitialized[Activity.ExtractEditor(32312)] = 33;
            categoryInitialized[Activity.ExtractEditor(32315)] = 34;
            categoryInitialized[Activity.ExtractEditor(32318)] = 35;
            categoryInitialized[Activity.ExtractEditor(32321)] = 36;
            categoryInitialized[Activity.ExtractEditor(32324)] = 37;
            categoryInitialized[Activity.ExtractEditor(32327)] = 38;
            categoryInitialized[Activity.ExtractEditor(32330)] = 39;
            // The argument 166 falls well outside the surrounding run of larger arguments, yet its
            // entry still gets 40, the next number in sequence, because the value follows the
            // statement's position and not the argument.
            categoryInitialized[Activity.ExtractEditor(166)] = 40;
            categoryInitialized[Activity.ExtractEditor(32333)] = 41;
            categoryInitialized[Activity.ExtractEditor(32336)] = 42;
            categoryInitialized[Activity.ExtractEditor(32339)] = 43;
            categoryInitialized[Activity.ExtractEditor(32342)] = 44;
            categoryInitialized[Activity.ExtractEditor(32345)] = 45;
            categoryInitialized[Activity.ExtractEditor(32348)] = 46;
            categoryInitialized[Activity.ExtractEditor(32351)] = 47;
            categoryInitialized[Activity.ExtractEditor(32354)] = 48;
            categoryInitialized[Activity.ExtractEditor(32357)] = 49;
            categoryInitialized[Activity.ExtractEditor(32360)] = 50;
            categoryInitialized[Activity.ExtractEditor(32363)] = 51;
            categoryInitialized[Activity.ExtractEditor(32366)] = 52;
            categoryInitialized[Activity.ExtractEditor(32369)] = 53;
            // The argument 163 likewise sits outside the numeric run of its neighbours and still
            // receives 54 from its place in the order; moving this statement would change the
            // value its key receives.
            categoryInitialized[Activity.ExtractEditor(163)] = 54;
            categoryInitialized[Activity.ExtractEditor(32372)] = 55;
            categoryInitialized[Activity.ExtractEditor(32375)] = 56;
            categoryInitialized[Activity.ExtractEditor(32378)] = 57;
            categoryInitialized[Activity.ExtractEditor(32381)] = 58;
            categoryInitialized[Activity.ExtractEditor(32384)] = 59;
            categoryInitialized[Activity.ExtractEditor(32407)] = 60;
            categoryInitialized[Activity.ExtractEditor(32426)] = 61;
            categoryInitialized[Activity.ExtractEditor(32451)] = 62;
            categoryInitialized[Activity.ExtractEditor(32474)] = 63;
            categoryInitialized[Activity.ExtractEditor(33192)] = 64;
            categoryInitialized[Activity.ExtractEditor(32514)] = 65;
            categoryInitialized[Activity.ExtractEditor(32517)] = 66;
            categoryInitialized[Activity.ExtractEditor(32520)] = 67;
            categoryInitialized[Activity.ExtractEditor(30634)] = 68;
            categoryInitialized[Activity.ExtractEditor(32523)] = 69;
            categoryInitialized[Activity.ExtractEditor(32526)] = 70;
            categoryInitialized[Activity.ExtractEditor(31032)] = 71;
            categoryInitialized[Activity.ExtractEditor(32529)] = 72;
            categoryInitialized[Activity.ExtractEditor(32532)] = 73;
            categoryInitialized[Activity.ExtractEditor(32535)] = 74;
            categoryInitialized[Activity.ExtractEditor(32538)] = 75;
            categoryInitialized[Activity.ExtractEditor(32541)] = 76;
            categoryInitialized[Activity.ExtractEditor(32544)] = 77;
            categoryInitialized[Activity.ExtractEditor(32547)] = 78;
            categoryInitialized[Activity.ExtractEditor(32550)] = 79;
            categoryInitialized[Activity.ExtractEditor(32553)] = 80;
            categoryInitialized[Activity.ExtractEditor(32556)] = 81;
            categoryInitialized[Activity.ExtractEditor(32559)] = 82;
            categoryInitialized[Activity.ExtractEditor(32562)] = 83;
            categoryInitialized[Activity.ExtractEditor(32565)] = 84;
            categoryInitialized[Activity.ExtractEditor(32568)] = 85;
            categoryInitialized[Activity.ExtractEditor(32571)] = 86;
            categoryInitialized[Activity.ExtractEditor(32574)] = 87;
            categoryInitialized[Activity.ExtractEditor(32577)] = 88;
            categoryInitialized[Activity.ExtractEditor(32580)] = 89;
            categoryInitialized[Activity.ExtractEditor(32583)] = 90;
            categoryInitialized[Activity.ExtractEditor(32586)] = 91;
            categoryInitialized[Activity.ExtractEditor(32605)] = 92;
            categoryInitialized[Activity.ExtractEditor(32612)] = 93;
            categoryInitialized[Activity.ExtractEditor(32633)] = 94;
            // The argument 33004 is first used here with value 95. It is passed again for 97, 109,
            // 111, 112, 117 and 125, so these seven statements all write the same key if
            // ExtractEditor returns equal strings for equal arguments.
            categoryInitialized[Activity.ExtractEditor(33004)] = 95;
            categoryInitialized[Activity.ExtractEditor(38978)] = 96;
            // Writing an existing key through the indexer replaces its value instead of throwing,
            // so after this statement the key from 33004 maps to 97, not 95. The dictionary keeps
            // only the last value written for each key.
            categoryInitialized[Activity.ExtractEditor(33004)] = 97;
            categoryInitialized[Activity.ExtractEditor(33017)] = 98;
            categoryInitialized[Activity.ExtractEditor(32725)] = 99;
            categoryInitialized[Activity.ExtractEditor(33046)] = 100;
            categoryInitialized[Activity.ExtractEditor(33127)] = 101;
            categoryInitialized[Activity.ExtractEditor(32924)] = 102;
            categoryInitialized[Activity.ExtractEditor(32937)] = 103;
            categoryInitialized[Activity.ExtractEditor(33214)] = 104;
            categoryInitialized[Activity.ExtractEditor(33144)] = 105;
            categoryInitialized[Activity.ExtractEditor(34238)] = 106;
            categoryInitialized[Activity.ExtractEditor(32845)] = 107;
            categoryInitialized[Activity.ExtractEditor(33446)] = 108;
            // The key from 33004 is overwritten again here, moving from 97 to 109. Only the last
            // write counts, so values in between are never seen by later lookups.
            categoryInitialized[Activity.ExtractEditor(33004)] = 109;
            categoryInitialized[Activity.ExtractEditor(34351)] = 110;
            categoryInitialized[Activity.ExtractEditor(33004)] = 111;
            categoryInitialized[Activity.ExtractEditor(33004)] = 112;
            categoryInitialized[Activity.ExtractEditor(32495)] = 113;
            categoryInitialized[Activity.ExtractEditor(32000)] = 114;
            categoryInitialized[Activity.ExtractEditor(32793)] = 115;
            categoryInitialized[Activity.ExtractEditor(33071)] = 116;
            categoryInitialized[Activity.ExtractEditor(33004)] = 117;
            categoryInitialized[Activity.ExtractEditor(32911)] = 118;
            categoryInitialized[Activity.ExtractEditor(33379)] = 119;
            categoryInitialized[Activity.ExtractEditor(33235)] = 120;
            categoryInitialized[Activity.ExtractEditor(33599)] = 121;
            categoryInitialized[Activity.ExtractEditor(34703)] = 122;
            categoryInitialized[Activity.ExtractEditor(32872)] = 123;
            categoryInitialized[Activity.ExtractEditor(33524)] = 124;
            // This is the final write for the argument 33004, so once the method finishes, that
            // key maps to 125. The values 95, 97, 109, 111, 112 and 117 are left with no key of
            // their own. Reordering or removing any of these seven statements can change the
            // surviving value.
            categoryInitialized[Activity.ExtractEditor(33004)] = 125;
            categoryInitialized[Activity.ExtractEditor(34816)] = 126;
            categoryInitialized[Activity.ExtractEditor(34332)] = 127;
            categoryInitialized[Activity.ExtractEditor(32654)] = 128;
            categoryInitialized[Activity.ExtractEditor(32675)] = 129;
            categoryInitialized[Activity.ExtractEditor(32684)] = 130;
            categoryInitialized[Activity.ExtractEditor(32753)] = 131;
            categoryInitialized[Activity.ExtractEditor(32718)] = 132;
            categoryInitialized[Activity.ExtractEditor(33704)] = 133;
            categoryInitialized[Activity.ExtractEditor(32738)] = 134;
            categoryInitialized[Activity.ExtractEditor(33289)] = 135;
            categoryInitialized[Activity.ExtractEditor(33880)] = 136;
            categoryInitialized[Activity.ExtractEditor(33397)] = 137;
            categoryInitialized[Activity.ExtractEditor(32818)] = 138;
            categoryInitialized[Activity.ExtractEditor(33573)] = 139;
            // The argument 32098 was already used for value 13, so this later write replaces it
            // and the key ends at 140; looking up that key never returns 13.
            categoryInitialized[Activity.ExtractEditor(32098)] = 140;
            categoryInitialized[Activity.ExtractEditor(33797)] = 141;
            categoryInitialized[Activity.ExtractEditor(33246)] = 142;
            categoryInitialized[Activity.ExtractEditor(33723)] = 143;
            categoryInitialized[Activity.ExtractEditor(33640)] = 144;
            categoryInitialized[Activity.ExtractEditor(33774)] = 145;
            categoryInitialized[Activity.ExtractEditor(33853)] = 146;
            categoryInitialized[Activity.ExtractEditor(33203)] = 147;
            categoryInitialized[Activity.ExtractEditor(33594)] = 148;
            categoryInitialized[Activity.ExtractEditor(32985)] = 149;
            categoryInitialized[Activity.ExtractEditor(32956)] = 150;
            categoryInitialized[Activity.ExtractEditor(33315)] = 151;
            categoryInitialized[Activity.ExtractEditor(33550)] = 152;
            categoryInitialized[Activity.ExtractEditor(33451)] = 153;
            categoryInitialized[Activity.ExtractEditor(33098)] = 154;
            categoryInitialized[Activity.ExtractEditor(33670)] = 155;
            categoryInitialized[Activity.ExtractEditor(33625)] = 156;
            categoryInitialized[Activity.ExtractEditor(33747)] = 157;
            categoryInitialized[Activity.ExtractEditor(33167)] = 158;
            categoryInitialized[Activity.ExtractEditor(33954)] = 159;
            categoryInitialized[Activity.ExtractEditor(33899)] = 160;
            categoryInitialized[Activity.ExtractEditor(33912)] = 161;
            categoryInitialized[Activity.ExtractEditor(33978)] = 162;
            categoryInitialized[Activity.ExtractEditor(33935)] = 163;
            categoryInitialized[Activity.ExtractEditor(33967)] = 164;
            categoryInitialized[Activity.ExtractEditor(33392)] = 165;
            categoryInitialized[Activity.ExtractEditor(33991)] = 166;
            categoryInitialized[Activity.ExtractEditor(34063)] = 167;
            categoryInitialized[Activity.ExtractEditor(34008)] = 168;
            categoryInitialized[Activity.ExtractEditor(34021)] = 169;
            categoryInitialized[Activity.ExtractEditor(34044)] = 170;
            categoryInitialized[Activity.ExtractEditor(34131)] = 171;
            categoryInitialized[Activity.ExtractEditor(34076)] = 172;
            categoryInitialized[Activity.ExtractEditor(34089)] = 173;
            categoryInitialized[Activity.ExtractEditor(34112)] = 174;
            categoryInitialized[Activity.ExtractEditor(33618)] = 175;
            categoryInitialized[Activity.ExtractEditor(34144)] = 176;
            categoryInitialized[Activity.ExtractEditor(34212)] = 177;
            categoryInitialized[Activity.ExtractEditor(34157)] = 178;
            categoryInitialized[Activity.ExtractEditor(34170)] = 179;
            categoryInitialized[Activity.ExtractEditor(34225)] = 180;
            categoryInitialized[Activity.ExtractEditor(34193)] = 181;
            categoryInitialized[Activity.ExtractEditor(33836)] = 182;
            categoryInitialized[Activity.ExtractEditor(33433)] = 183;
            categoryInitialized[Activity.ExtractEditor(34306)] = 184;
            categoryInitialized[Activity.ExtractEditor(34251)] = 185;
            categoryInitialized[Activity.ExtractEditor(34264)] = 186;
            categoryInitialized[Activity.ExtractEditor(34287)] = 187;
            categoryInitialized[Activity.ExtractEditor(34319)] = 188;
            categoryInitialized[Activity.ExtractEditor(33659)] = 189;
            categoryInitialized[Activity.ExtractEditor(33529)] = 190;
            categoryInitialized[Activity.ExtractEditor(34419)] = 191;
            categoryInitialized[Activity.ExtractEditor(34364)] = 192;
            // From this point the arguments, mostly in the 33000 to 34800 range, keep receiving
            // consecutive values; the values depend only on statement order, not on whether the
            // arguments are in numeric order.
            categoryInitialized[Activity.ExtractEditor(34377)] = 193;
            categoryInitialized[Activity.ExtractEditor(34443)] = 194;
            categoryInitialized[Activity.ExtractEditor(34400)] = 195;
            categoryInitialized[Activity.ExtractEditor(34432)] = 196;
            categoryInitialized[Activity.ExtractEditor(33476)] = 197;
            categoryInitialized[Activity.ExtractEditor(34456)] = 198;
            categoryInitialized[Activity.ExtractEditor(34528)] = 199;
            categoryInitialized[Activity.ExtractEditor(34473)] = 200;
            categoryInitialized[Activity.ExtractEditor(34486)] = 201;
            categoryInitialized[Activity.ExtractEditor(34509)] = 202;
            categoryInitialized[Activity.ExtractEditor(34596)] = 203;
            categoryInitialized[Activity.ExtractEditor(34541)] = 204;
            categoryInitialized[Activity.ExtractEditor(34554)] = 205;
            categoryInitialized[Activity.ExtractEditor(34577)] = 206;
            categoryInitialized[Activity.ExtractEditor(33829)] = 207;
            categoryInitialized[Activity.ExtractEditor(34609)] = 208;
            categoryInitialized[Activity.ExtractEditor(34677)] = 209;
            categoryInitialized[Activity.ExtractEditor(34622)] = 210;
            categoryInitialized[Activity.ExtractEditor(34635)] = 211;
            categoryInitialized[Activity.ExtractEditor(34690)] = 212;
            categoryInitialized[Activity.ExtractEditor(34658)] = 213;
            categoryInitialized[Activity.ExtractEditor(33691)] = 214;
            categoryInitialized[Activity.ExtractEditor(33511)] = 215;
            categoryInitialized[Activity.ExtractEditor(34771)] = 216;
            categoryInitialized[Activity.ExtractEditor(34716)] = 217;
            categoryInitialized[Activity.ExtractEditor(34729)] = 218;
            categoryInitialized[Activity.ExtractEditor(34752)] = 219;
            categoryInitialized[Activity.ExtractEditor(34784)] = 220;
            categoryInitialized[Activity.ExtractEditor(33736)] = 221;
            // The last pairing gives 222, so the highest value in the table is 222. With 223
            // writes and the overwrites from the repeated arguments 33004 and 32098, the table
            // holds at most 216 distinct keys if ExtractEditor returns equal strings for equal
            // arguments. Reading a key that was never written through the indexer throws
            // KeyNotFoundException, so lookups of uncertain keys need TryGetValue or ContainsKey.
            categoryInitialized[Activity.ExtractEditor(34797)] = 222;
        }

        /// <summary>
        /// Rebuilds windowInstance with the same 223 argument-to-value pairs, in the same order,
        /// that BatchBuildSolution writes into categoryInitialized. The two methods write to
        /// separate static fields and share no dictionary instance, so editing one table later
        /// leaves the other unchanged. Any change to one method's list must be copied into the
        /// other for the two tables to keep matching.
        /// </summary>
        static void LoadProject()
        {
            // Assigning a newly created dictionary throws away whatever windowInstance held
            // before, so each call starts empty. The default ordinal, case-sensitive comparer
            // applies here too.
            windowInstance = new Dictionary<string, int>();

            // As in the other table, the value is the statement's position in the sequence,
            // starting at 0. A null key from ExtractEditor would throw from the indexer and leave
            // this table partly filled.
            windowInstance[Activity.ExtractEditor(31891)] = 0;
            windowInstance[Activity.ExtractEditor(31902)] = 1;
            windowInstance[Activity.ExtractEditor(31915)] = 2;
            windowInstance[Activity.ExtractEditor(31932)] = 3;
            windowInstance[Activity.ExtractEditor(31953)] = 4;
            windowInstance[Activity.ExtractEditor(31966)] = 5;
            windowInstance[Activity.ExtractEditor(31981)] = 6;
            windowInstance[Activity.ExtractEditor(32770)] = 7;
            windowInstance[Activity.ExtractEditor(32021)] = 8;
            windowInstance[Activity.ExtractEditor(32040)] = 9;
            windowInstance[Activity.ExtractEditor(32061)] = 10;
            windowInstance[Activity.ExtractEditor(32078)] = 11;
            windowInstance[Activity.ExtractEditor(32087)] = 12;
            windowInstance[Activity.ExtractEditor(32098)] = 13;
            windowInstance[Activity.ExtractEditor(32111)] = 14;
            windowInstance[Activity.ExtractEditor(32124)] = 15;
            windowInstance[Activity.ExtractEditor(32135)] = 16;
            windowInstance[Activity.ExtractEditor(32144)] = 17;
            windowInstance[Activity.ExtractEditor(32151)] = 18;
            windowInstance[Activity.ExtractEditor(32158)] = 19;
            windowInstance[Activity.ExtractEditor(32169)] = 20;
            windowInstance[Activity.ExtractEditor(32178)] = 21;
            windowInstance[Activity.ExtractEditor(32187)] = 22;
            windowInstance[Activity.ExtractEditor(32194)] = 23;
            windowInstance[Activity.ExtractEditor(32205)] = 24;
            windowInstance[Activity.ExtractEditor(32216)] = 25;
            windowInstance[Activity.ExtractEditor(32225)] = 26;
            windowInstance[Activity.ExtractEditor(32236)] = 27;
            windowInstance[Activity.ExtractEditor(32255)] = 28;
            windowInstance[Activity.ExtractEditor(32264)] = 29;
            windowInstance[Activity.ExtractEditor(32275)] = 30;
            windowInstance[Activity.ExtractEditor(32290)] = 31;
            windowInstance[Activity.ExtractEditor(32307)] = 32;
            windowInstance[Activity.ExtractEditor(32312)] = 33;
            windowInstance[Activity.ExtractEditor(32315)] = 34;
            windowInstance[Activity.ExtractEditor(32318)] = 35;
            windowInstance[Activity.ExtractEditor(32321)] = 36;
            windowInstance[Activity.ExtractEditor(32324)] = 37;
            windowInstance[Activity.ExtractEditor(32327)] = 38;
            windowInstance[Activity.ExtractEditor(32330)] = 39;
            // The small argument 166 again receives 40 from its position, matching its value in
            // categoryInitialized.
            windowInstance[Activity.ExtractEditor(166)] = 40;
            windowInstance[Activity.ExtractEditor(32333)] = 41;
            windowInstance[Activity.ExtractEditor(32336)] = 42;
            windowInstance[Activity.ExtractEditor(32339)] = 43;
            windowInstance[Activity.ExtractEditor(32342)] = 44;
            windowInstance[Activity.ExtractEditor(32345)] = 45;
            windowInstance[Activity.ExtractEditor(32348)] = 46;
            windowInstance[Activity.ExtractEditor(32351)] = 47;
            windowInstance[Activity.ExtractEditor(32354)] = 48;
            windowInstance[Activity.ExtractEditor(32357)] = 49;
            windowInstance[Activity.ExtractEditor(32360)] = 50;
            windowInstance[Activity.ExtractEditor(32363)] = 51;
            windowInstance[Activity.ExtractEditor(32366)] = 52;
            windowInstance[Activity.ExtractEditor(32369)] = 53;
            windowInstance[Activity.ExtractEditor(163)] = 54;
            windowInstance[Activity.ExtractEditor(32372)] = 55;
            windowInstance[Activity.ExtractEditor(32375)] = 56;
            windowInstance[Activity.ExtractEditor(32378)] = 57;
            windowInstance[Activity.ExtractEditor(32381)] = 58;
            windowInstance[Activity.ExtractEditor(32384)] = 59;
            windowInstance[Activity.ExtractEditor(32407)] = 60;
            windowInstance[Activity.ExtractEditor(32426)] = 61;
            windowInstance[Activity.ExtractEditor(32451)] = 62;
            windowInstance[Activity.ExtractEditor(32474)] = 63;
            windowInstance[Activity.ExtractEditor(33192)] = 64;
            windowInstance[Activity.ExtractEditor(32514)] = 65;
            windowInstance[Activity.ExtractEditor(32517)] = 66;
            windowInstance[Activity.ExtractEditor(32520)] = 67;
            windowInstance[Activity.ExtractEditor(30634)] = 68;
            windowInstance[Activity.ExtractEditor(32523)] = 69;
            windowInstance[Activity.ExtractEditor(32526)] = 70;
            windowInstance[Activity.ExtractEditor(31032)] = 71;
            windowInstance[Activity.ExtractEditor(32529)] = 72;
            windowInstance[Activity.ExtractEditor(32532)] = 73;
            windowInstance[Activity.ExtractEditor(32535)] = 74;
            windowInstance[Activity.ExtractEditor(32538)] = 75;
            windowInstance[Activity.ExtractEditor(32541)] = 76;
            windowInstance[Activity.ExtractEditor(32544)] = 77;
            windowInstance[Activity.ExtractEditor(32547)] = 78;
            windowInstance[Activity.ExtractEditor(32550)] = 79;
            windowInstance[Activity.ExtractEditor(32553)] = 80;
            windowInstance[Activity.ExtractEditor(32556)] = 81;
            windowInstance[Activity.ExtractEditor(32559)] = 82;
            windowInstance[Activity.ExtractEditor(32562)] = 83;
            windowInstance[Activity.ExtractEditor(32565)] = 84;
            windowInstance[Activity.ExtractEditor(32568)] = 85;
            windowInstance[Activity.ExtractEditor(32571)] = 86;
            windowInstance[Activity.ExtractEditor(32574)] = 87;
            windowInstance[Activity.ExtractEditor(32577)] = 88;
            windowInstance[Activity.ExtractEditor(32580)] = 89;
            windowInstance[Activity.ExtractEditor(32583)] = 90;
            windowInstance[Activity.ExtractEditor(32586)] = 91;
            windowInstance[Activity.ExtractEditor(32605)] = 92;
            windowInstance[Activity.ExtractEditor(32612)] = 93;
            windowInstance[Activity.ExtractEditor(32633)] = 94;
            // This is the first of seven writes for the argument 33004. The indexer overwrites
            // each time, so this key ends with the value 125 after the last of them.
            windowInstance[Activity.ExtractEditor(33004)] = 95;
            windowInstance[Activity.ExtractEditor(38978)] = 96;
            windowInstance[Activity.ExtractEditor(33004)] = 97;
            windowInstance[Activity.ExtractEditor(33017)] = 98;
            windowInstance[Activity.ExtractEditor(32725)] = 99;
            windowInstance[Activity.ExtractEditor(33046)] = 100;
            windowInstance[Activity.ExtractEditor(33127)] = 101;
            windowInstance[Activity.ExtractEditor(32924)] = 102;
            windowInstance[Activity.ExtractEditor(32937)] = 103;
            windowInstance[Activity.ExtractEditor(33214)] = 104;
            windowInstance[Activity.ExtractEditor(33144)] = 105;
            windowInstance[Activity.ExtractEditor(34238)] = 106;
            windowInstance[Activity.ExtractEditor(32845)] = 107;
            windowInstance[Activity.ExtractEditor(33446)] = 108;
            windowInstance[Activity.ExtractEditor(33004)] = 109;
            windowInstance[Activity.ExtractEditor(34351)] = 110;
            windowInstance[Activity.ExtractEditor(33004)] = 111;
            windowInstance[Activity.ExtractEditor(33004)] = 112;
            // The value 113 uses the argument 32495 and does not touch the repeated key, so values
            // from this point take effect again until the next reuse of 33004 at 117 and 125.
            windowInstance[Activity.ExtractEditor(32495)] = 113;
            windowInstance[Activity.ExtractEditor(32000)] = 114;
            windowInstance[Activity.ExtractEditor(32793)] = 115;
            windowInstance[Activity.ExtractEditor(33071)] = 116;
            windowInstance[Activity.ExtractEditor(33004)] = 117;
            windowInstance[Activity.ExtractEditor(32911)] = 118;
            windowInstance[Activity.ExtractEditor(33379)] = 119;
            windowInstance[Activity.ExtractEditor(33235)] = 120;
            windowInstance[Activity.ExtractEditor(33599)] = 121;
            windowInstance[Activity.ExtractEditor(34703)] = 122;
            windowInstance[Activity.ExtractEditor(32872)] = 123;
            windowInstance[Activity.ExtractEditor(33524)] = 124;
            windowInstance[Activity.ExtractEditor(33004)] = 125;
            windowInstance[Activity.ExtractEditor(34816)] = 126;
            windowInstance[Activity.ExtractEditor(34332)] = 127;
            windowInstance[Activity.ExtractEditor(32654)] = 128;
            windowInstance[Activity.ExtractEditor(32675)] = 129;
            windowInstance[Activity.ExtractEditor(32684)] = 130;
            windowInstance[Activity.ExtractEditor(32753)] = 131;
            windowInstance[Activity.ExtractEditor(32718)] = 132;
            windowInstance[Activity.ExtractEditor(33704)] = 133;
            windowInstance[Activity.ExtractEditor(32738)] = 134;
            windowInstance[Activity.ExtractEditor(33289)] = 135;
            windowInstance[Activity.ExtractEditor(33880)] = 136;
            windowInstance[Activity.ExtractEditor(33397)] = 137;
            windowInstance[Activity.ExtractEditor(32818)] = 138;
            windowInstance[Activity.ExtractEditor(33573)] = 139;
            // The argument 32098 was already written with value 13, so this write leaves that key
            // at 140, the same result as in categoryInitialized.
            windowInstance[Activity.ExtractEditor(32098)] = 140;
            windowInstance[Activity.ExtractEditor(33797)] = 141;
            windowInstance[Activity.ExtractEditor(33246)] = 142;
            windowInstance[Activity.ExtractEditor(33723)] = 143;
            windowInstance[Activity.ExtractEditor(33640)] = 144;
            windowInstance[Activity.ExtractEditor(33774)] = 145;
            windowInstance[Activity.ExtractEditor(33853)] = 146;
            windowInstance[Activity.ExtractEditor(33203)] = 147;
            windowInstance[Activity.ExtractEditor(33594)] = 148;
            windowInstance[Activity.ExtractEditor(32985)] = 149;
            windowInstance[Activity.ExtractEditor(32956)] = 150;
            windowInstance[Activity.ExtractEditor(33315)] = 151;
            windowInstance[Activity.ExtractEditor(33550)] = 152;
            windowInstance[Activity.ExtractEditor(33451)] = 153;
            windowInstance[Activity.ExtractEditor(33098)] = 154;
            windowInstance[Activity.ExtractEditor(33670)] = 155;
            windowInstance[Activity.ExtractEditor(33625)] = 156;
            windowInstance[Activity.ExtractEditor(33747)] = 157;
            windowInstance[Activity.ExtractEditor(33167)] = 158;
            windowInstance[Activity.ExtractEditor(33954)] = 159;
            windowInstance[Activity.ExtractEditor(33899)] = 160;
            windowInstance[Activity.ExtractEditor(33912)] = 161;
            windowInstance[Activity.ExtractEditor(33978)] = 162;
            windowInstance[Activity.ExtractEditor(33935)] = 163;
            windowInstance[Activity.ExtractEditor(33967)] = 164;
            windowInstance[Activity.ExtractEditor(33392)] = 165;
            windowInstance[Activity.ExtractEditor(33991)] = 166;
            windowInstance[Activity.ExtractEditor(34063)] = 167;
            windowInstance[Activity.ExtractEditor(34008)] = 168;
            windowInstance[Activity.ExtractEditor(34021)] = 169;
            windowInstance[Activity.ExtractEditor(34044)] = 170;
            windowInstance[Activity.ExtractEditor(34131)] = 171;
            windowInstance[Activity.ExtractEditor(34076)] = 172;
            windowInstance[Activity.ExtractEditor(34089)] = 173;
            windowInstance[Activity.ExtractEditor(34112)] = 174;
            windowInstance[Activity.ExtractEditor(33618)] = 175;
            windowInstance[Activity.ExtractEditor(34144)] = 176;
            windowInstance[Activity.ExtractEditor(34212)] = 177;
            windowInstance[Activity.ExtractEditor(34157)] = 178;
            windowInstance[Activity.ExtractEditor(34170)] = 179;
            windowInstance[Activity.ExtractEditor(34225)] = 180;
            windowInstance[Activity.ExtractEditor(34193)] = 181;
            windowInstance[Activity.ExtractEditor(33836)] = 182;
            windowInstance[Activity.ExtractEditor(33433)] = 183;
            windowInstance[Activity.ExtractEditor(34306)] = 184;
            windowInstance[Activity.ExtractEditor(34251)] = 185;
            windowInstance[Activity.ExtractEditor(34264)] = 186;
            windowInstance[Activity.ExtractEditor(34287)] = 187;
            windowInstance[Activity.ExtractEditor(34319)] = 188;
            windowInstance[Activity.ExtractEditor(33659)] = 189;
            windowInstance[Activity.ExtractEditor(33529)] = 190;
            windowInstance[Activity.ExtractEditor(34419)] = 191;
            windowInstance[Activity.ExtractEditor(34364)] = 192;
            windowInstance[Activity.ExtractEditor(34377)] = 193;
            windowInstance[Activity.ExtractEditor(34443)] = 194;
            windowInstance[Activity.ExtractEditor(34400)] = 195;
            windowInstance[Activity.ExtractEditor(34432)] = 196;
            windowInstance[Activity.ExtractEditor(33476)] = 197;
            windowInstance[Activity.ExtractEditor(34456)] = 198;
            windowInstance[Activity.ExtractEditor(34528)] = 199;
            windowInstance[Activity.ExtractEditor(34473)] = 200;
            windowInstance[Activity.ExtractEditor(34486)] = 201;
            windowInstance[Activity.ExtractEditor(34509)] = 202;
            windowInstance[Activity.ExtractEditor(34596)] = 203;
            windowInstance[Activity.ExtractEditor(34541)] = 204;
            windowInstance[Activity.ExtractEditor(34554)] = 205;
            windowInstance[Activity.ExtractEditor(34577)] = 206;
            windowInstance[Activity.ExtractEditor(33829)] = 207;
            windowInstance[Activity.ExtractEditor(34609)] = 208;
            windowInstance[Activity.ExtractEditor(34677)] = 209;
            windowInstance[Activity.ExtractEditor(34622)] = 210;
            windowInstance[Activity.ExtractEditor(34635)] = 211;
            windowInstance[Activity.ExtractEditor(34690)] = 212;
            windowInstance[Activity.ExtractEditor(34658)] = 213;
            windowInstance[Activity.ExtractEditor(33691)] = 214;
            windowInstance[Activity.ExtractEditor(33511)] = 215;
            windowInstance[Activity.ExtractEditor(34771)] = 216;
            windowInstance[Activity.ExtractEditor(34716)] = 217;
            windowInstance[Activity.ExtractEditor(34729)] = 218;
            windowInstance[Activity.ExtractEditor(34752)] = 219;
            windowInstance[Activity.ExtractEditor(34784)] = 220;
            windowInstance[Activity.ExtractEditor(33736)] = 221;
            // The table ends at value 222, so it ranges 0 to 222 with gaps where an overwritten
            // statement left a value without a key, such as 13 and 95. Reading a key not written
            // here through the indexer throws KeyNotFoundException.
            windowInstance[Activity.ExtractEditor(34797)] = 222;
        }

        #endregion Methods

    }
}
