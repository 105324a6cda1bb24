/*
 * Builds two static lookup tables that map strings returned by ConditionSet.ShowStub to integer
 * indices, and sets two fixed instance values when a ToolboxLoader is created. ListProcess fills
 * idInitialized, and ChangeDockingPane fills queryHeader. Both methods use the same sequence of
 * ShowStub arguments paired with the same ascending indices 0 to 222, so after both run the two
 * tables hold equal content in separate dictionary instances. Each table exists only once its
 * method has run, because the field is assigned only there. Keys use the default string comparer
 * for Dictionary, which is ordinal and case-sensitive.
 */
using System;
using System.Collections.Generic;

using MivaFen;

#pragma warning disable 1591

namespace SeldaZo
{
    internal partial class ToolboxLoader: QueueProvider
    {
        /// <summary>
        /// Fills idInitialized with 223 assignments, one for each index from 0 to 222 in source
        /// order. The value stored for a key is its position in the list, not anything derived from
        /// the ShowStub argument. Because the indexer is used, order decides the outcome when two
        /// calls yield equal strings: the later index overwrites the earlier one and is the one a
        /// lookup returns. For that reason the table can end up with fewer than 223 entries.
        /// </summary>
        private static void ListProcess()
        {
            // The field is pointed at a new, empty dictionary rather than being cleared. Calling
            // the method again therefore rebuilds the same table instead of adding to it. Any code
            // still holding the previous dictionary keeps that old instance.
            idInitialized = new Dictionary<String, Int32>();
            // Assigning through the indexer, unlike Add, does not throw ArgumentException on a key
            // that already exists; it replaces the value. If ShowStub returned null here, the
            // dictionary would throw ArgumentNullException and the rest of the table would not be
            // filled.
            idInitialized[ConditionSet.ShowStub(31891)] = 0;
            idInitialized[ConditionSet.ShowStub(31902)] = 1;
            idInitialized[ConditionSet.ShowStub(31915)] = 2;
            idInitialized[ConditionSet.ShowStub(31932)] = 3;
            idInitialized[ConditionSet.ShowStub(31953)] = 4;
            idInitialized[ConditionSet.ShowStub(31966)] = 5;
            idInitialized[ConditionSet.ShowStub(31981)] = 6;
            idInitialized[ConditionSet.ShowStub(32770)] = 7;
            idInitialized[ConditionSet.ShowStub(32021)] = 8;
            idInitialized[ConditionSet.ShowStub(32040)] = 9;
            idInitialized[ConditionSet.ShowStub(32061)] = 10;
            idInitialized[ConditionSet.ShowStub(32078)] = 11;
            idInitialized[ConditionSet.ShowStub(32087)] = 12;
            idInitialized[ConditionSet.ShowStub(32098)] = 13;
            idInitialized[ConditionSet.ShowStub(32111)] = 14;
            idInitialized[ConditionSet.ShowStub(32124)] = 15;
            idInitialized[ConditionSet.ShowStub(32135)] = 16;
            idInitialized[ConditionSet.ShowStub(32144)] = 17;
            idInitialized[ConditionSet.ShowStub(32151)] = 18;
            idInitialized[ConditionSet.ShowStub(32158)] = 19;
            idInitialized[ConditionSet.ShowStub(32169)] = 20;
            idInitialized[ConditionSet.ShowStub(32178)] = 21;
            idInitialized[ConditionSet.ShowStub(32187)] = 22;
            idInitialized[ConditionSet.ShowStub(32194)] = 23;
            idInitialized[ConditionSet.ShowStub(32205)] = 24;
            idInitialized[ConditionSet.ShowStub(32216)] = 25;
            idInitialized[ConditionSet.ShowStub(32225)] = 26;
            idInitialized[ConditionSet.ShowStub(32236)] = 27;
            idInitialized[ConditionSet.ShowStub(32255)] = 28;
            idInitialized[ConditionSet.ShowStub(32264)] = 29;
            idInitialized[ConditionSet.ShowStub(32275)] = 30;
            idInitialized[ConditionSet.ShowStub(32290)] = 31;
            idInitialized[ConditionSet.ShowStub(32307)] = 32;
            idInitialized[ConditionSet.ShowStub(32312)] = 33;
            idInitialized[ConditionSet.ShowStub(32315)] = 34;
            idInitialized[ConditionSet.ShowStub(32318)] = 35;
            idInitialized[ConditionSet.ShowStub(32321)] = 36;
            idInitialized[ConditionSet.ShowStub(32324)] = 37;
            idInitialized[ConditionSet.ShowStub(32327)] = 38;
            idInitialized[ConditionSet.ShowStub(32330)] = 39;
            // The argument 166 falls far outside the rising run of arguments around it. The index
            // still follows position, giving 40, and nothing in this method depends on how large
            // the argument is.
            idInitialized[ConditionSet.ShowStub(166)] = 40;
            idInitialized[ConditionSet.ShowStub(32333)] = 41;
            idInitialized[ConditionSet.ShowStub(32336)] = 42;
            idInitialized[ConditionSet.ShowStub(32339)] = 43;
            idInitialized[ConditionSet.ShowStub(32342)] = 44;
            idInitialized[ConditionSet.ShowStub(32345)] = 45;
            idInitialized[ConditionSet.ShowStub(32348)] = 46;
            idInitialized[ConditionSet.ShowStub(32351)] = 47;
            idInitialized[ConditionSet.ShowStub(32354)] = 48;
            idInitialized[ConditionSet.ShowStub(32357)] = 49;
            idInitialized[ConditionSet.ShowStub(32360)] = 50;
            idInitialized[ConditionSet.ShowStub(32363)] = 51;
            idInitialized[ConditionSet.ShowStub(32366)] = 52;
            idInitialized[ConditionSet.ShowStub(32369)] = 53;
            // As with 166 earlier, the small argument 163 does not affect the stored value, which
            // is 54 by position.
            idInitialized[ConditionSet.ShowStub(163)] = 54;
            idInitialized[ConditionSet.ShowStub(32372)] = 55;
            idInitialized[ConditionSet.ShowStub(32375)] = 56;
            idInitialized[ConditionSet.ShowStub(32378)] = 57;
            idInitialized[ConditionSet.ShowStub(32381)] = 58;
            idInitialized[ConditionSet.ShowStub(32384)] = 59;
            idInitialized[ConditionSet.ShowStub(32407)] = 60;
            idInitialized[ConditionSet.ShowStub(32426)] = 61;
            idInitialized[ConditionSet.ShowStub(32451)] = 62;
            idInitialized[ConditionSet.ShowStub(32474)] = 63;
            idInitialized[ConditionSet.ShowStub(33192)] = 64;
            idInitialized[ConditionSet.ShowStub(32514)] = 65;
            idInitialized[ConditionSet.ShowStub(32517)] = 66;
            idInitialized[ConditionSet.ShowStub(32520)] = 67;
            // The arguments 30634 here and 31032 at index 71 also fall below the surrounding run.
            // They are stored at 68 and 71 purely by their place in the sequence.
            idInitialized[ConditionSet.ShowStub(30634)] = 68;
            idInitialized[ConditionSet.ShowStub(32523)] = 69;
            idInitialized[ConditionSet.ShowStub(32526)] = 70;
            idInitialized[ConditionSet.ShowStub(31032)] = 71;
            idInitialized[ConditionSet.ShowStub(32529)] = 72;
            idInitialized[ConditionSet.ShowStub(32532)] = 73;
            idInitialized[ConditionSet.ShowStub(32535)] = 74;
            idInitialized[ConditionSet.ShowStub(32538)] = 75;
            idInitialized[ConditionSet.ShowStub(32541)] = 76;
            idInitialized[ConditionSet.ShowStub(32544)] = 77;
            idInitialized[ConditionSet.ShowStub(32547)] = 78;
            idInitialized[ConditionSet.ShowStub(32550)] = 79;
            idInitialized[ConditionSet.ShowStub(32553)] = 80;
            idInitialized[ConditionSet.ShowStub(32556)] = 81;
            idInitialized[ConditionSet.ShowStub(32559)] = 82;
            idInitialized[ConditionSet.ShowStub(32562)] = 83;
            idInitialized[ConditionSet.ShowStub(32565)] = 84;
            idInitialized[ConditionSet.ShowStub(32568)] = 85;
            idInitialized[ConditionSet.ShowStub(32571)] = 86;
            idInitialized[ConditionSet.ShowStub(32574)] = 87;
            idInitialized[ConditionSet.ShowStub(32577)] = 88;
            idInitialized[ConditionSet.ShowStub(32580)] = 89;
            idInitialized[ConditionSet.ShowStub(32583)] = 90;
            idInitialized[ConditionSet.ShowStub(32586)] = 91;
            idInitialized[ConditionSet.ShowStub(32605)] = 92;
            idInitialized[ConditionSet.ShowStub(32612)] = 93;
            idInitialized[ConditionSet.ShowStub(32633)] = 94;
            // The argument 33004 appears again at indices 97, 109, 111, 112, 117 and 125. If those
            // calls return equal strings, each write replaces the previous one and the entry ends
            // at 125. In that case a lookup of that key never yields 95, 97, 109, 111, 112 or 117.
            idInitialized[ConditionSet.ShowStub(33004)] = 95;
            // The argument 38978 is the largest in the list. Its entry takes index 96, which sits
            // between the two earliest uses of 33004.
            idInitialized[ConditionSet.ShowStub(38978)] = 96;
            idInitialized[ConditionSet.ShowStub(33004)] = 97;
            idInitialized[ConditionSet.ShowStub(33017)] = 98;
            idInitialized[ConditionSet.ShowStub(32725)] = 99;
            idInitialized[ConditionSet.ShowStub(33046)] = 100;
            idInitialized[ConditionSet.ShowStub(33127)] = 101;
            idInitialized[ConditionSet.ShowStub(32924)] = 102;
            idInitialized[ConditionSet.ShowStub(32937)] = 103;
            idInitialized[ConditionSet.ShowStub(33214)] = 104;
            idInitialized[ConditionSet.ShowStub(33144)] = 105;
            idInitialized[ConditionSet.ShowStub(34238)] = 106;
            idInitialized[ConditionSet.ShowStub(32845)] = 107;
            idInitialized[ConditionSet.ShowStub(33446)] = 108;
            idInitialized[ConditionSet.ShowStub(33004)] = 109;
            idInitialized[ConditionSet.ShowStub(34351)] = 110;
            idInitialized[ConditionSet.ShowStub(33004)] = 111;
            idInitialized[ConditionSet.ShowStub(33004)] = 112;
            idInitialized[ConditionSet.ShowStub(32495)] = 113;
            idInitialized[ConditionSet.ShowStub(32000)] = 114;
            idInitialized[ConditionSet.ShowStub(32793)] = 115;
            idInitialized[ConditionSet.ShowStub(33071)] = 116;
            idInitialized[ConditionSet.ShowStub(33004)] = 117;
            idInitialized[ConditionSet.ShowStub(32911)] = 118;
            idInitialized[ConditionSet.ShowStub(33379)] = 119;
            idInitialized[ConditionSet.ShowStub(33235)] = 120;
            idInitialized[ConditionSet.ShowStub(33599)] = 121;
            idInitialized[ConditionSet.ShowStub(34703)] = 122;
            idInitialized[ConditionSet.ShowStub(32872)] = 123;
            idInitialized[ConditionSet.ShowStub(33524)] = 124;
            idInitialized[ConditionSet.ShowStub(33004)] = 125;
            idInitialized[ConditionSet.ShowStub(34816)] = 126;
            idInitialized[ConditionSet.ShowStub(34332)] = 127;
            idInitialized[ConditionSet.ShowStub(32654)] = 128;
            idInitialized[ConditionSet.ShowStub(32675)] = 129;
            idInitialized[ConditionSet.ShowStub(32684)] = 130;
            idInitialized[ConditionSet.ShowStub(32753)] = 131;
            idInitialized[ConditionSet.ShowStub(32718)] = 132;
            idInitialized[ConditionSet.ShowStub(33704)] = 133;
            idInitialized[ConditionSet.ShowStub(32738)] = 134;
            idInitialized[ConditionSet.ShowStub(33289)] = 135;
            idInitialized[ConditionSet.ShowStub(33880)] = 136;
            idInitialized[ConditionSet.ShowStub(33397)] = 137;
            idInitialized[ConditionSet.ShowStub(32818)] = 138;
            idInitialized[ConditionSet.ShowStub(33573)] = 139;
            // The argument 32098 was already used at index 13. If both calls give the same string,
            // this later write leaves the entry at 140, and index 13 is no longer reachable
            // through that key.
            idInitialized[ConditionSet.ShowStub(32098)] = 140;
            idInitialized[ConditionSet.ShowStub(33797)] = 141;
            idInitialized[ConditionSet.ShowStub(33246)] = 142;
            idInitialized[ConditionSet.ShowStub(33723)] = 143;
            idInitialized[ConditionSet.ShowStub(33640)] = 144;
            idInitialized[ConditionSet.ShowStub(33774)] = 145;
            idInitialized[ConditionSet.ShowStub(33853)] = 146;
            idInitialized[ConditionSet.ShowStub(33203)] = 147;
            idInitialized[ConditionSet.ShowStub(33594)] = 148;
            idInitialized[ConditionSet.ShowStub(32985)] = 149;
            idInitialized[ConditionSet.ShowStub(32956)] = 150;
            idInitialized[ConditionSet.ShowStub(33315)] = 151;
            idInitialized[ConditionSet.ShowStub(33550)] = 152;
            idInitialized[ConditionSet.ShowStub(33451)] = 153;
            idInitialized[ConditionSet.ShowStub(33098)] = 154;
            idInitialized[ConditionSet.ShowStub(33670)] = 155;
            idInitialized[ConditionSet.ShowStub(33625)] = 156;
            idInitialized[ConditionSet.ShowStub(33747)] = 157;
            idInitialized[ConditionSet.ShowStub(33167)] = 158;
            idInitialized[ConditionSet.ShowStub(33954)] = 159;
            idInitialized[ConditionSet.ShowStub(33899)] = 160;
            idInitialized[ConditionSet.ShowStub(33912)] = 161;
            idInitialized[ConditionSet.ShowStub(33978)] = 162;
            idInitialized[ConditionSet.ShowStub(33935)] = 163;
            idInitialized[ConditionSet.ShowStub(33967)] = 164;
            idInitialized[ConditionSet.ShowStub(33392)] = 165;
            idInitialized[ConditionSet.ShowStub(33991)] = 166;
            idInitialized[ConditionSet.ShowStub(34063)] = 167;
            idInitialized[ConditionSet.ShowStub(34008)] = 168;
            idInitialized[ConditionSet.ShowStub(34021)] = 169;
            idInitialized[ConditionSet.ShowStub(34044)] = 170;
            idInitialized[ConditionSet.ShowStub(34131)] = 171;
            idInitialized[ConditionSet.ShowStub(34076)] = 172;
            idInitialized[ConditionSet.ShowStub(34089)] = 173;
            idInitialized[ConditionSet.ShowStub(34112)] = 174;
            idInitialized[ConditionSet.ShowStub(33618)] = 175;
            idInitialized[ConditionSet.ShowStub(34144)] = 176;
            idInitialized[ConditionSet.ShowStub(34212)] = 177;
            idInitialized[ConditionSet.ShowStub(34157)] = 178;
            idInitialized[ConditionSet.ShowStub(34170)] = 179;
            idInitialized[ConditionSet.ShowStub(34225)] = 180;
            idInitialized[ConditionSet.ShowStub(34193)] = 181;
            idInitialized[ConditionSet.ShowStub(33836)] = 182;
            idInitialized[ConditionSet.ShowStub(33433)] = 183;
            idInitialized[ConditionSet.ShowStub(34306)] = 184;
            idInitialized[ConditionSet.ShowStub(34251)] = 185;
            idInitialized[ConditionSet.ShowStub(34264)] = 186;
            idInitialized[ConditionSet.ShowStub(34287)] = 187;
            idInitialized[ConditionSet.ShowStub(34319)] = 188;
            idInitialized[ConditionSet.ShowStub(33659)] = 189;
            idInitialized[ConditionSet.ShowStub(33529)] = 190;
            idInitialized[ConditionSet.ShowStub(34419)] = 191;
            idInitialized[ConditionSet.ShowStub(34364)] = 192;
            idInitialized[ConditionSet.ShowStub(34377)] = 193;
            idInitialized[ConditionSet.ShowStub(34443)] = 194;
            idInitialized[ConditionSet.ShowStub(34400)] = 195;
            idInitialized[ConditionSet.ShowStub(34432)] = 196;
            idInitialized[ConditionSet.ShowStub(33476)] = 197;
            idInitialized[ConditionSet.ShowStub(34456)] = 198;
            idInitialized[ConditionSet.ShowStub(34528)] = 199;
            idInitialized[ConditionSet.ShowStub(34473)] = 200;
            idInitialized[ConditionSet.ShowStub(34486)] = 201;
            idInitialized[ConditionSet.ShowStub(34509)] = 202;
            idInitialized[ConditionSet.ShowStub(34596)] = 203;
            idInitialized[ConditionSet.ShowStub(34541)] = 204;
            idInitialized[ConditionSet.ShowStub(34554)] = 205;
            // This is the final and highest index. The values run contiguously by position from 0
            // to 222, so an entry appended after this one would follow the pattern by taking 223.
            idInitialized[ConditionSet.ShowStub(34577)] = 206;
            idInitialized[ConditionSet.ShowStub(33829)] = 207;
            idInitialized[ConditionSet.ShowStub(34609)] = 208;
            idInitialized[ConditionSet.ShowStub(34677)] = 209;
            idInitialized[ConditionSet.ShowStub(34622)] = 210;
            idInitialized[ConditionSet.ShowStub(34635)] = 211;
            idInitialized[ConditionSet.ShowStub(34690)] = 212;
            idInitialized[ConditionSet.ShowStub(34658)] = 213;
            idInitialized[ConditionSet.ShowStub(33691)] = 214;
            idInitialized[ConditionSet.ShowStub(33511)] = 215;
            idInitialized[ConditionSet.ShowStub(34771)] = 216;
            idInitialized[ConditionSet.ShowStub(34716)] = 217;
            idInitialized[ConditionSet.ShowStub(34729)] = 218;
            idInitialized[ConditionSet.ShowStub(34752)] = 219;
            idInitialized[ConditionSet.ShowStub(34784)] = 220;
            idInitialized[ConditionSet.ShowStub(33736)] = 221;
            idInitialized[ConditionSet.ShowStub(34797)] = 222;
        }
        /// <summary>
        /// Because no base call is written, QueueProvider's parameterless constructor runs before
        /// this body, as C# requires for an implicit base(). The constructor then sets two instance
        /// values to fixed numbers and does not touch either static table.
        /// </summary>
        internal ToolboxLoader()
        {
            // The sum is a compile-time constant, 1992 + 56 = 2048, so every instance starts with
            // the same value.
            this.managerHeader = 1992 + 56;
            // The product is also folded at compile time: 64 * 4 = 256.
            this.RegisterFile = 64 * 4;
        }
        /// <summary>
        /// Fills queryHeader from the same list of ShowStub arguments and indices that ListProcess
        /// uses, entry for entry. The two lists are separate literal copies, so an edit to one is
        /// not reflected in the other. To keep the tables matching, change both. The same overwrite
        /// rules apply here: index order decides which value survives when keys repeat.
        /// </summary>
        private static void ChangeDockingPane()
        {
            // Creating its own dictionary instead of sharing the one in idInitialized means that
            // changing one table later leaves the other unchanged. Re-running this method likewise
            // discards the earlier queryHeader entries.
            queryHeader = new Dictionary<String, Int32>();
            // The first entry matches ListProcess: argument 31891 maps to 0, so both tables agree
            // on the key for each index as long as the two lists stay identical.
            queryHeader[ConditionSet.ShowStub(31891)] = 0;
            queryHeader[ConditionSet.ShowStub(31902)] = 1;
            queryHeader[ConditionSet.ShowStub(31915)] = 2;
            queryHeader[ConditionSet.ShowStub(31932)] = 3;
            queryHeader[ConditionSet.ShowStub(31953)] = 4;
            queryHeader[ConditionSet.ShowStub(31966)] = 5;
            queryHeader[ConditionSet.ShowStub(31981)] = 6;
            queryHeader[ConditionSet.ShowStub(32770)] = 7;
            queryHeader[ConditionSet.ShowStub(32021)] = 8;
            queryHeader[ConditionSet.ShowStub(32040)] = 9;
            queryHeader[ConditionSet.ShowStub(32061)] = 10;
            queryHeader[ConditionSet.ShowStub(32078)] = 11;
            queryHeader[ConditionSet.ShowStub(32087)] = 12;
            queryHeader[ConditionSet.ShowStub(32098)] = 13;
            queryHeader[ConditionSet.ShowStub(32111)] = 14;
            queryHeader[ConditionSet.ShowStub(32124)] = 15;
            queryHeader[ConditionSet.ShowStub(32135)] = 16;
            queryHeader[ConditionSet.ShowStub(32144)] = 17;
            queryHeader[ConditionSet.ShowStub(32151)] = 18;
            queryHeader[ConditionSet.ShowStub(32158)] = 19;
            queryHeader[ConditionSet.ShowStub(32169)] = 20;
            queryHeader[ConditionSet.ShowStub(32178)] = 21;
            queryHeader[ConditionSet.ShowStub(32187)] = 22;
            queryHeader[ConditionSet.ShowStub(32194)] = 23;
            queryHeader[ConditionSet.ShowStub(32205)] = 24;
            queryHeader[ConditionSet.ShowStub(32216)] = 25;
            queryHeader[ConditionSet.ShowStub(32225)] = 26;
            queryHeader[ConditionSet.ShowStub(32236)] = 27;
            queryHeader[ConditionSet.ShowStub(32255)] = 28;
            queryHeader[ConditionSet.ShowStub(32264)] = 29;
            queryHeader[ConditionSet.ShowStub(32275)] = 30;
            queryHeader[ConditionSet.ShowStub(32290)] = 31;
            queryHeader[ConditionSet.ShowStub(32307)] = 32;
            queryHeader[ConditionSet.ShowStub(32312)] = 33;
            queryHeader[ConditionSet.ShowStub(32315)] = 34;
            queryHeader[ConditionSet.ShowStub(32318)] = 35;
            queryHeader[ConditionSet.ShowStub(32321)] = 36;
            queryHeader[ConditionSet.ShowStub(32324)] = 37;
            queryHeader[ConditionSet.ShowStub(32327)] = 38;
            queryHeader[ConditionSet.ShowStub(32330)] = 39;
            // As in ListProcess, argument 166 gets index 40 by position alone.
            queryHeader[ConditionSet.ShowStub(166)] = 40;
            queryHeader[ConditionSet.ShowStub(32333)] = 41;
            queryHeader[ConditionSet.ShowStub(32336)] = 42;
            queryHeader[ConditionSet.ShowStub(32339)] = 43;
            queryHeader[ConditionSet.ShowStub(32342)] = 44;
            queryHeader[ConditionSet.ShowStub(32345)] = 45;
            queryHeader[ConditionSet.ShowStub(32348)] = 46;
            queryHeader[ConditionSet.ShowStub(32351)] = 47;
            queryHeader[ConditionSet.ShowStub(32354)] = 48;
            queryHeader[ConditionSet.ShowStub(32357)] = 49;
            queryHeader[ConditionSet.ShowStub(32360)] = 50;
            queryHeader[ConditionSet.ShowStub(32363)] = 51;
            queryHeader[ConditionSet.ShowStub(32366)] = 52;
            queryHeader[ConditionSet.ShowStub(32369)] = 53;
            // Argument 163 maps to 54 here, the same as in idInitialized.
            queryHeader[ConditionSet.ShowStub(163)] = 54;
            queryHeader[ConditionSet.ShowStub(32372)] = 55;
            queryHeader[ConditionSet.ShowStub(32375)] = 56;
            queryHeader[ConditionSet.ShowStub(32378)] = 57;
            queryHeader[ConditionSet.ShowStub(32381)] = 58;
            queryHeader[ConditionSet.ShowStub(32384)] = 59;
            queryHeader[ConditionSet.ShowStub(32407)] = 60;
            queryHeader[ConditionSet.ShowStub(32426)] = 61;
            queryHeader[ConditionSet.ShowStub(32451)] = 62;
            queryHeader[ConditionSet.ShowStub(32474)] = 63;
            queryHeader[ConditionSet.ShowStub(33192)] = 64;
            queryHeader[ConditionSet.ShowStub(32514)] = 65;
            queryHeader[ConditionSet.ShowStub(32517)] = 66;
            queryHeader[ConditionSet.ShowStub(32520)] = 67;
            queryHeader[ConditionSet.ShowStub(30634)] = 68;
            queryHeader[ConditionSet.ShowStub(32523)] = 69;
            queryHeader[ConditionSet.ShowStub(32526)] = 70;
            queryHeader[ConditionSet.ShowStub(31032)] = 71;
            queryHeader[ConditionSet.ShowStub(32529)] = 72;
            queryHeader[ConditionSet.ShowStub(32532)] = 73;
            queryHeader[ConditionSet.ShowStub(32535)] = 74;
            queryHeader[ConditionSet.ShowStub(32538)] = 75;
            queryHeader[ConditionSet.ShowStub(32541)] = 76;
            queryHeader[ConditionSet.ShowStub(32544)] = 77;
            queryHeader[ConditionSet.ShowStub(32547)] = 78;
            queryHeader[ConditionSet.ShowStub(32550)] = 79;
            queryHeader[ConditionSet.ShowStub(32553)] = 80;
            queryHeader[ConditionSet.ShowStub(32556)] = 81;
            queryHeader[ConditionSet.ShowStub(32559)] = 82;
            queryHeader[ConditionSet.ShowStub(32562)] = 83;
            queryHeader[ConditionSet.ShowStub(32565)] = 84;
            queryHeader[ConditionSet.ShowStub(32568)] = 85;
            queryHeader[ConditionSet.ShowStub(32571)] = 86;
            queryHeader[ConditionSet.ShowStub(32574)] = 87;
            queryHeader[ConditionSet.ShowStub(32577)] = 88;
            queryHeader[ConditionSet.ShowStub(32580)] = 89;
            queryHeader[ConditionSet.ShowStub(32583)] = 90;
            queryHeader[ConditionSet.ShowStub(32586)] = 91;
            queryHeader[ConditionSet.ShowStub(32605)] = 92;
            queryHeader[ConditionSet.ShowStub(32612)] = 93;
            queryHeader[ConditionSet.ShowStub(32633)] = 94;
            // The repeated argument 33004 behaves as it does in ListProcess. If the calls at 95,
            // 97, 109, 111, 112, 117 and 125 yield equal strings, only 125 remains.
            queryHeader[ConditionSet.ShowStub(33004)] = 95;
            queryHeader[ConditionSet.ShowStub(38978)] = 96;
            queryHeader[ConditionSet.ShowStub(33004)] = 97;
            queryHeader[ConditionSet.ShowStub(33017)] = 98;
            queryHeader[ConditionSet.ShowStub(32725)] = 99;
            queryHeader[ConditionSet.ShowStub(33046)] = 100;
            queryHeader[ConditionSet.ShowStub(33127)] = 101;
            queryHeader[ConditionSet.ShowStub(32924)] = 102;
            queryHeader[ConditionSet.ShowStub(32937)] = 103;
            queryHeader[ConditionSet.ShowStub(33214)] = 104;
            queryHeader[ConditionSet.ShowStub(33144)] = 105;
            queryHeader[ConditionSet.ShowStub(34238)] = 106;
            queryHeader[ConditionSet.ShowStub(32845)] = 107;
            queryHeader[ConditionSet.ShowStub(33446)] = 108;
            queryHeader[ConditionSet.ShowStub(33004)] = 109;
            queryHeader[ConditionSet.ShowStub(34351)] = 110;
            queryHeader[ConditionSet.ShowStub(33004)] = 111;
            queryHeader[ConditionSet.ShowStub(33004)] = 112;
            queryHeader[ConditionSet.ShowStub(32495)] = 113;
            queryHeader[ConditionSet.ShowStub(32000)] = 114;
            queryHeader[ConditionSet.ShowStub(32793)] = 115;
            queryHeader[ConditionSet.ShowStub(33071)] = 116;
            queryHeader[ConditionSet.ShowStub(33004)] = 117;
            queryHeader[ConditionSet.ShowStub(32911)] = 118;
            queryHeader[ConditionSet.ShowStub(33379)] = 119;
            queryHeader[ConditionSet.ShowStub(33235)] = 120;
            queryHeader[ConditionSet.ShowStub(33599)] = 121;
            queryHeader[ConditionSet.ShowStub(34703)] = 122;
            queryHeader[ConditionSet.ShowStub(32872)] = 123;
            queryHeader[ConditionSet.ShowStub(33524)] = 124;
            queryHeader[ConditionSet.ShowStub(33004)] = 125;
            queryHeader[ConditionSet.ShowStub(34816)] = 126;
            queryHeader[ConditionSet.ShowStub(34332)] = 127;
            queryHeader[ConditionSet.ShowStub(32654)] = 128;
            queryHeader[ConditionSet.ShowStub(32675)] = 129;
            queryHeader[ConditionSet.ShowStub(32684)] = 130;
            queryHeader[ConditionSet.ShowStub(32753)] = 131;
            queryHeader[ConditionSet.ShowStub(32718)] = 132;
            queryHeader[ConditionSet.ShowStub(33704)] = 133;
            queryHeader[ConditionSet.ShowStub(32738)] = 134;
            queryHeader[ConditionSet.ShowStub(33289)] = 135;
            queryHeader[ConditionSet.ShowStub(33880)] = 136;
            queryHeader[ConditionSet.ShowStub(33397)] = 137;
            queryHeader[ConditionSet.ShowStub(32818)] = 138;
            queryHeader[ConditionSet.ShowStub(33573)] = 139;
            // The second use of 32098, after index 13, leaves that key at 140 when both calls
            // return the same string. The result matches idInitialized.
            queryHeader[ConditionSet.ShowStub(32098)] = 140;
            queryHeader[ConditionSet.ShowStub(33797)] = 141;
            queryHeader[ConditionSet.ShowStub(33246)] = 142;
            queryHeader[ConditionSet.ShowStub(33723)] = 143;
            queryHeader[ConditionSet.ShowStub(33640)] = 144;
            queryHeader[ConditionSet.ShowStub(33774)] = 145;
            queryHeader[ConditionSet.ShowStub(33853)] = 146;
            queryHeader[ConditionSet.ShowStub(33203)] = 147;
            queryHeader[ConditionSet.ShowStub(33594)] = 148;
            queryHeader[ConditionSet.ShowStub(32985)] = 149;
            queryHeader[ConditionSet.ShowStub(32956)] = 150;
            queryHeader[ConditionSet.ShowStub(33315)] = 151;
            queryHeader[ConditionSet.ShowStub(33550)] = 152;
            queryHeader[ConditionSet.ShowStub(33451)] = 153;
            queryHeader[ConditionSet.ShowStub(33098)] = 154;
            queryHeader[ConditionSet.ShowStub(33670)] = 155;
            queryHeader[ConditionSet.ShowStub(33625)] = 156;
            queryHeader[ConditionSet.ShowStub(33747)] = 157;
            queryHeader[ConditionSet.ShowStub(33167)] = 158;
            queryHeader[ConditionSet.ShowStub(33954)] = 159;
            queryHeader[ConditionSet.ShowStub(33899)] = 160;
            queryHeader[ConditionSet.ShowStub(33912)] = 161;
            queryHeader[ConditionSet.ShowStub(33978)] = 162;
            queryHeader[ConditionSet.ShowStub(33935)] = 163;
            queryHeader[ConditionSet.ShowStub(33967)] = 164;
            queryHeader[ConditionSet.ShowStub(33392)] = 165;
            queryHeader[ConditionSet.ShowStub(33991)] = 166;
            queryHeader[ConditionSet.ShowStub(34063)] = 167;
            queryHeader[ConditionSet.ShowStub(34008)] = 168;
            queryHeader[ConditionSet.ShowStub(34021)] = 169;
            queryHeader[ConditionSet.ShowStub(34044)] = 170;
            queryHeader[ConditionSet.ShowStub(34131)] = 171;
            queryHeader[ConditionSet.ShowStub(34076)] = 172;
            queryHeader[ConditionSet.ShowStub(34089)] = 173;
            queryHeader[ConditionSet.ShowStub(34112)] = 174;
            queryHeader[ConditionSet.ShowStub(33618)] = 175;
            queryHeader[ConditionSet.ShowStub(34144)] = 176;
            queryHeader[ConditionSet.ShowStub(34212)] = 177;
            queryHeader[ConditionSet.ShowStub(34157)] = 178;
            queryHeader[ConditionSet.ShowStub(34170)] = 179;
            queryHeader[ConditionSet.ShowStub(34225)] = 180;
            queryHeader[ConditionSet.ShowStub(34193)] = 181;
            queryHeader[ConditionSet.ShowStub(33836)] = 182;
            queryHeader[ConditionSet.ShowStub(33433)] = 183;
            queryHeader[ConditionSet.ShowStub(34306)] = 184;
            queryHeader[ConditionSet.ShowStub(34251)] = 185;
            queryHeader[ConditionSet.ShowStub(34264)] = 186;
            queryHeader[ConditionSet.ShowStub(34287)] = 187;
            queryHeader[ConditionSet.ShowStub(34319)] = 188;
            queryHeader[ConditionSet.ShowStub(33659)] = 189;
            queryHeader[ConditionSet.ShowStub(33529)] = 190;
            queryHeader[ConditionSet.ShowStub(34419)] = 191;
            queryHeader[ConditionSet.ShowStub(34364)] = 192;
            queryHeader[ConditionSet.ShowStub(34377)] = 193;
            queryHeader[ConditionSet.ShowStub(34443)] = 194;
            queryHeader[ConditionSet.ShowStub(34400)] = 195;
            queryHeader[ConditionSet.ShowStub(34432)] = 196;
            queryHeader[ConditionSet.ShowStub(33476)] = 197;
            queryHeader[ConditionSet.ShowStub(34456)] = 198;
            queryHeader[ConditionSet.ShowStub(34528)] = 199;
            queryHeader[ConditionSet.ShowStub(34473)] = 200;
            queryHeader[ConditionSet.ShowStub(34486)] = 201;
            queryHeader[ConditionSet.ShowStub(34509)] = 202;
            queryHeader[ConditionSet.ShowStub(34596)] = 203;
            queryHeader[ConditionSet.ShowStub(34541)] = 204;
            queryHeader[ConditionSet.ShowStub(34554)] = 205;
            queryHeader[ConditionSet.ShowStub(34577)] = 206;
            queryHeader[ConditionSet.ShowStub(33829)] = 207;
            queryHeader[ConditionSet.ShowStub(34609)] = 208;
            queryHeader[ConditionSet.ShowStub(34677)] = 209;
            queryHeader[ConditionSet.ShowStub(34622)] = 210;
            queryHeader[ConditionSet.ShowStub(34635)] = 211;
            queryHeader[ConditionSet.ShowStub(34690)] = 212;
            queryHeader[ConditionSet.ShowStub(34658)] = 213;
            queryHeader[ConditionSet.ShowStub(33691)] = 214;
            queryHeader[ConditionSet.ShowStub(33511)] = 215;
            queryHeader[ConditionSet.ShowStub(34771)] = 216;
            queryHeader[ConditionSet.ShowStub(34716)] = 217;
            queryHeader[ConditionSet.ShowStub(34729)] = 218;
            queryHeader[ConditionSet.ShowStub(34752)] = 219;
            queryHeader[ConditionSet.ShowStub(34784)] = 220;
            queryHeader[ConditionSet.ShowStub(33736)] = 221;
            // This last write gives queryHeader the same highest index, 222, as idInitialized. A
            // lookup in either table therefore returns a value between 0 and 222 for any key that
            // is present.
            queryHeader[ConditionSet.ShowStub(34797)] = 222;
        }
    }
}
