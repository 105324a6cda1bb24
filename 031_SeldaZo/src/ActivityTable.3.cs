/*
 * Builds two static lookup tables that map strings returned by AspectStack.SelectPage to
 * consecutive integer indices, and exposes an array field through an overridden property.
 * ShowComponent fills parentCategory and DetachTreeNode fills windowCache, passing the same
 * arguments in the same order and assigning indices 0 through 222 in that order, so the two maps
 * end up with the same contents if SelectPage gives the same results. Each method replaces its
 * field with a new Dictionary before filling it, so calling it again discards the earlier entries
 * rather than adding to them. Neither table is read here; ChangeLine only hands back
 * pathCollection.
 */
namespace SeldaZo
{
    using MivaFen.Graphics.Fonts.Otf;
    using System.Collections.Generic;

    internal partial class ActivityTable : RegistryHelper
    {
        /// <summary>
        /// Rebuilds the static parentCategory map from scratch, with one indexer assignment per
        /// argument and index values counting up from 0 to 222 in source order. There is no guard
        /// against being called twice: a second call builds a new dictionary and swaps it in, and
        /// any code still holding the old reference keeps the old map. Because every write goes
        /// through the indexer rather than Add, no key can make this method throw for being a
        /// duplicate; the only failure the Dictionary itself raises here is a null key, which
        /// throws ArgumentNullException.
        /// </summary>
        private static void ShowComponent() {
            // A new instance is created here, not cleared, so the field is never left half-filled
            // from an earlier build. It is filled in place, though, so during the run the field
            // already points at the partly built map. The default string comparer applies, so keys
            // match ordinally and with case significance: two strings that differ only in letter
            // case become two separate entries.
            parentCategory = new Dictionary<string, int>();
            // The index is the position of this assignment in the sequence, starting at 0. A key
            // that appears only once keeps exactly this number, so looking up the string from
            // SelectPage(31891) gives 0 after the method returns.
            parentCategory[AspectStack.SelectPage(31891)] = 0;
            parentCategory[AspectStack.SelectPage(31902)] = 1;
            parentCategory[AspectStack.SelectPage(31915)] = 2;
            parentCategory[AspectStack.SelectPage(31932)] = 3;
            parentCategory[AspectStack.SelectPage(31953)] = 4;
            parentCategory[AspectStack.SelectPage(31966)] = 5;
            parentCategory[AspectStack.SelectPage(31981)] = 6;
            parentCategory[AspectStack.SelectPage(32770)] = 7;
            parentCategory[AspectStack.SelectPage(32021)] = 8;
            parentCategory[AspectStack.SelectPage(32040)] = 9;
            parentCategory[AspectStack.SelectPage(32061)] = 10;
            parentCategory[AspectStack.SelectPage(32078)] = 11;
            parentCategory[AspectStack.SelectPage(32087)] = 12;
            parentCategory[AspectStack.SelectPage(32098)] = 13;
            parentCategory[AspectStack.SelectPage(32111)] = 14;
            parentCategory[AspectStack.SelectPage(32124)] = 15;
            parentCategory[AspectStack.SelectPage(32135)] = 16;
            parentCategory[AspectStack.SelectPage(32144)] = 17;
            parentCategory[AspectStack.SelectPage(32151)] = 18;
            parentCategory[AspectStack.SelectPage(32158)] = 19;
            parentCategory[AspectStack.SelectPage(32169)] = 20;
            parentCategory[AspectStack.SelectPage(32178)] = 21;
            parentCategory[AspectStack.SelectPage(32187)] = 22;
            parentCategory[AspectStack.SelectPage(32194)] = 23;
            parentCategory[AspectStack.SelectPage(32205)] = 24;
            parentCategory[AspectStack.SelectPage(32216)] = 25;
            parentCategory[AspectStack.SelectPage(32225)] = 26;
            parentCategory[AspectStack.SelectPage(32236)] = 27;
            parentCategory[AspectStack.SelectPage(32255)] = 28;
            parentCategory[AspectStack.SelectPage(32264)] = 29;
            parentCategory[AspectStack.SelectPage(32275)] = 30;
            parentCategory[AspectStack.SelectPage(32290)] = 31;
            parentCategory[AspectStack.SelectPage(32307)] = 32;
            parentCategory[AspectStack.SelectPage(32312)] = 33;
            parentCategory[AspectStack.SelectPage(32315)] = 34;
            parentCategory[AspectStack.SelectPage(32318)] = 35;
            parentCategory[AspectStack.SelectPage(32321)] = 36;
            parentCategory[AspectStack.SelectPage(32324)] = 37;
            parentCategory[AspectStack.SelectPage(32327)] = 38;
            parentCategory[AspectStack.SelectPage(32330)] = 39;
            // The small arguments 166 here and 163 further on sit among arguments in the 32000s;
            // their position, not their size, decides the index. This entry gets 40 because it is
            // the forty-first assignment, between 39 and 41.
            parentCategory[AspectStack.SelectPage(166)] = 40;
            parentCategory[AspectStack.SelectPage(32333)] = 41;
            parentCategory[AspectStack.SelectPage(32336)] = 42;
            parentCategory[AspectStack.SelectPage(32339)] = 43;
            parentCategory[AspectStack.SelectPage(32342)] = 44;
            parentCategory[AspectStack.SelectPage(32345)] = 45;
            parentCategory[AspectStack.SelectPage(32348)] = 46;
            parentCategory[AspectStack.SelectPage(32351)] = 47;
            parentCategory[AspectStack.SelectPage(32354)] = 48;
            parentCategory[AspectStack.SelectPage(32357)] = 49;
            parentCategory[AspectStack.SelectPage(32360)] = 50;
            parentCategory[AspectStack.SelectPage(32363)] = 51;
            parentCategory[AspectStack.SelectPage(32366)] = 52;
            parentCategory[AspectStack.SelectPage(32369)] = 53;
            parentCategory[AspectStack.SelectPage(163)] = 54;
            parentCategory[AspectStack.SelectPage(32372)] = 55;
            parentCategory[AspectStack.SelectPage(32375)] = 56;
            parentCategory[AspectStack.SelectPage(32378)] = 57;
            parentCategory[AspectStack.SelectPage(32381)] = 58;
            parentCategory[AspectStack.SelectPage(32384)] = 59;
            parentCategory[AspectStack.SelectPage(32407)] = 60;
            parentCategory[AspectStack.SelectPage(32426)] = 61;
            parentCategory[AspectStack.SelectPage(32451)] = 62;
            parentCategory[AspectStack.SelectPage(32474)] = 63;
            parentCategory[AspectStack.SelectPage(33192)] = 64;
            parentCategory[AspectStack.SelectPage(32514)] = 65;
            parentCategory[AspectStack.SelectPage(32517)] = 66;
            parentCategory[AspectStack.SelectPage(32520)] = 67;
            // Arguments are not in rising order, so the index cannot be computed from the
            // argument. The string from SelectPage(30634) gets 68 only because of where this line
            // sits in the sequence.
            parentCategory[AspectStack.SelectPage(30634)] = 68;
            parentCategory[AspectStack.SelectPage(32523)] = 69;
            parentCategory[AspectStack.SelectPage(32526)] = 70;
            parentCategory[AspectStack.SelectPage(31032)] = 71;
            parentCategory[AspectStack.SelectPage(32529)] = 72;
            parentCategory[AspectStack.SelectPage(32532)] = 73;
            parentCategory[AspectStack.SelectPage(32535)] = 74;
            parentCategory[AspectStack.SelectPage(32538)] = 75;
            parentCategory[AspectStack.SelectPage(32541)] = 76;
            parentCategory[AspectStack.SelectPage(32544)] = 77;
            parentCategory[AspectStack.SelectPage(32547)] = 78;
            parentCategory[AspectStack.SelectPage(32550)] = 79;
            parentCategory[AspectStack.SelectPage(32553)] = 80;
            parentCategory[AspectStack.SelectPage(32556)] = 81;
            parentCategory[AspectStack.SelectPage(32559)] = 82;
            parentCategory[AspectStack.SelectPage(32562)] = 83;
            parentCategory[AspectStack.SelectPage(32565)] = 84;
            parentCategory[AspectStack.SelectPage(32568)] = 85;
            parentCategory[AspectStack.SelectPage(32571)] = 86;
            parentCategory[AspectStack.SelectPage(32574)] = 87;
            parentCategory[AspectStack.SelectPage(32577)] = 88;
            parentCategory[AspectStack.SelectPage(32580)] = 89;
            parentCategory[AspectStack.SelectPage(32583)] = 90;
            parentCategory[AspectStack.SelectPage(32586)] = 91;
            parentCategory[AspectStack.SelectPage(32605)] = 92;
            parentCategory[AspectStack.SelectPage(32612)] = 93;
            parentCategory[AspectStack.SelectPage(32633)] = 94;
            // The argument 33004 is passed here and again for indices 97, 109, 111, 112, 117 and
            // 125. When SelectPage returns the same string each time, every later write replaces
            // the value, so the entry ends at 125 and indices 95, 97, 109, 111, 112 and 117 are
            // not held by any key once the method finishes.
            parentCategory[AspectStack.SelectPage(33004)] = 95;
            parentCategory[AspectStack.SelectPage(38978)] = 96;
            // The second write for argument 33004 overwrites the 95 set two assignments earlier;
            // at this moment the entry reads 97, and later writes in the sequence move it again.
            parentCategory[AspectStack.SelectPage(33004)] = 97;
            parentCategory[AspectStack.SelectPage(33017)] = 98;
            parentCategory[AspectStack.SelectPage(32725)] = 99;
            parentCategory[AspectStack.SelectPage(33046)] = 100;
            parentCategory[AspectStack.SelectPage(33127)] = 101;
            parentCategory[AspectStack.SelectPage(32924)] = 102;
            parentCategory[AspectStack.SelectPage(32937)] = 103;
            parentCategory[AspectStack.SelectPage(33214)] = 104;
            parentCategory[AspectStack.SelectPage(33144)] = 105;
            parentCategory[AspectStack.SelectPage(34238)] = 106;
            parentCategory[AspectStack.SelectPage(32845)] = 107;
            parentCategory[AspectStack.SelectPage(33446)] = 108;
            parentCategory[AspectStack.SelectPage(33004)] = 109;
            parentCategory[AspectStack.SelectPage(34351)] = 110;
            parentCategory[AspectStack.SelectPage(33004)] = 111;
            // Two writes for the same argument in a row: index 111 is stored and then at once
            // replaced by 112 under the same key, assuming SelectPage returns equal strings for
            // equal arguments.
            parentCategory[AspectStack.SelectPage(33004)] = 112;
            parentCategory[AspectStack.SelectPage(32495)] = 113;
            parentCategory[AspectStack.SelectPage(32000)] = 114;
            parentCategory[AspectStack.SelectPage(32793)] = 115;
            parentCategory[AspectStack.SelectPage(33071)] = 116;
            parentCategory[AspectStack.SelectPage(33004)] = 117;
            parentCategory[AspectStack.SelectPage(32911)] = 118;
            parentCategory[AspectStack.SelectPage(33379)] = 119;
            parentCategory[AspectStack.SelectPage(33235)] = 120;
            parentCategory[AspectStack.SelectPage(33599)] = 121;
            parentCategory[AspectStack.SelectPage(34703)] = 122;
            parentCategory[AspectStack.SelectPage(32872)] = 123;
            parentCategory[AspectStack.SelectPage(33524)] = 124;
            // The last write for argument 33004 in this method, so 125 is the value the entry
            // keeps. Moving or removing this line changes that final value to the index of
            // whichever 33004 write is then last.
            parentCategory[AspectStack.SelectPage(33004)] = 125;
            parentCategory[AspectStack.SelectPage(34816)] = 126;
            parentCategory[AspectStack.SelectPage(34332)] = 127;
            parentCategory[AspectStack.SelectPage(32654)] = 128;
            parentCategory[AspectStack.SelectPage(32675)] = 129;
            parentCategory[AspectStack.SelectPage(32684)] = 130;
            parentCategory[AspectStack.SelectPage(32753)] = 131;
            parentCategory[AspectStack.SelectPage(32718)] = 132;
            parentCategory[AspectStack.SelectPage(33704)] = 133;
            parentCategory[AspectStack.SelectPage(32738)] = 134;
            parentCategory[AspectStack.SelectPage(33289)] = 135;
            parentCategory[AspectStack.SelectPage(33880)] = 136;
            parentCategory[AspectStack.SelectPage(33397)] = 137;
            parentCategory[AspectStack.SelectPage(32818)] = 138;
            parentCategory[AspectStack.SelectPage(33573)] = 139;
            // Argument 32098 was already used for index 13 near the start. This later write
            // replaces it, so the string from SelectPage(32098) maps to 140, and 13 is left with
            // no key.
            parentCategory[AspectStack.SelectPage(32098)] = 140;
            parentCategory[AspectStack.SelectPage(33797)] = 141;
            parentCategory[AspectStack.SelectPage(33246)] = 142;
            parentCategory[AspectStack.SelectPage(33723)] = 143;
            parentCategory[AspectStack.SelectPage(33640)] = 144;
            parentCategory[AspectStack.SelectPage(33774)] = 145;
            parentCategory[AspectStack.SelectPage(33853)] = 146;
            parentCategory[AspectStack.SelectPage(33203)] = 147;
            parentCategory[AspectStack.SelectPage(33594)] = 148;
            parentCategory[AspectStack.SelectPage(32985)] = 149;
            parentCategory[AspectStack.SelectPage(32956)] = 150;
            parentCategory[AspectStack.SelectPage(33315)] = 151;
            parentCategory[AspectStack.SelectPage(33550)] = 152;
            parentCategory[AspectStack.SelectPage(33451)] = 153;
            parentCategory[AspectStack.SelectPage(33098)] = 154;
            parentCategory[AspectStack.SelectPage(33670)] = 155;
            parentCategory[AspectStack.SelectPage(33625)] = 156;
            parentCategory[AspectStack.SelectPage(33747)] = 157;
            parentCategory[AspectStack.SelectPage(33167)] = 158;
            parentCategory[AspectStack.SelectPage(33954)] = 159;
            parentCategory[AspectStack.SelectPage(33899)] = 160;
            parentCategory[AspectStack.SelectPage(33912)] = 161;
            parentCategory[AspectStack.SelectPage(33978)] = 162;
            parentCategory[AspectStack.SelectPage(33935)] = 163;
            parentCategory[AspectStack.SelectPage(33967)] = 164;
            parentCategory[AspectStack.SelectPage(33392)] = 165;
            parentCategory[AspectStack.SelectPage(33991)] = 166;
            parentCategory[AspectStack.SelectPage(34063)] = 167;
            parentCategory[AspectStack.SelectPage(34008)] = 168;
            parentCategory[AspectStack.SelectPage(34021)] = 169;
            parentCategory[AspectStack.SelectPage(34044)] = 170;
            parentCategory[AspectStack.SelectPage(34131)] = 171;
            parentCategory[AspectStack.SelectPage(34076)] = 172;
            parentCategory[AspectStack.SelectPage(34089)] = 173;
            parentCategory[AspectStack.SelectPage(34112)] = 174;
            parentCategory[AspectStack.SelectPage(33618)] = 175;
            parentCategory[AspectStack.SelectPage(34144)] = 176;
            parentCategory[AspectStack.SelectPage(34212)] = 177;
            parentCategory[AspectStack.SelectPage(34157)] = 178;
            parentCategory[AspectStack.SelectPage(34170)] = 179;
            parentCategory[AspectStack.SelectPage(34225)] = 180;
            parentCategory[AspectStack.SelectPage(34193)] = 181;
            parentCategory[AspectStack.SelectPage(33836)] = 182;
            parentCategory[AspectStack.SelectPage(33433)] = 183;
            parentCategory[AspectStack.SelectPage(34306)] = 184;
            parentCategory[AspectStack.SelectPage(34251)] = 185;
            parentCategory[AspectStack.SelectPage(34264)] = 186;
            parentCategory[AspectStack.SelectPage(34287)] = 187;
            parentCategory[AspectStack.SelectPage(34319)] = 188;
            parentCategory[AspectStack.SelectPage(33659)] = 189;
            parentCategory[AspectStack.SelectPage(33529)] = 190;
            parentCategory[AspectStack.SelectPage(34419)] = 191;
            parentCategory[AspectStack.SelectPage(34364)] = 192;
            parentCategory[AspectStack.SelectPage(34377)] = 193;
            parentCategory[AspectStack.SelectPage(34443)] = 194;
            parentCategory[AspectStack.SelectPage(34400)] = 195;
            parentCategory[AspectStack.SelectPage(34432)] = 196;
            parentCategory[AspectStack.SelectPage(33476)] = 197;
            parentCategory[AspectStack.SelectPage(34456)] = 198;
            parentCategory[AspectStack.SelectPage(34528)] = 199;
            parentCategory[AspectStack.SelectPage(34473)] = 200;
            parentCategory[AspectStack.SelectPage(34486)] = 201;
            parentCategory[AspectStack.SelectPage(34509)] = 202;
            parentCategory[AspectStack.SelectPage(34596)] = 203;
            parentCategory[AspectStack.SelectPage(34541)] = 204;
            parentCategory[AspectStack.SelectPage(34554)] = 205;
            parentCategory[AspectStack.SelectPage(34577)] = 206;
            parentCategory[AspectStack.SelectPage(33829)] = 207;
            parentCategory[AspectStack.SelectPage(34609)] = 208;
            parentCategory[AspectStack.SelectPage(34677)] = 209;
            parentCategory[AspectStack.SelectPage(34622)] = 210;
            parentCategory[AspectStack.SelectPage(34635)] = 211;
            parentCategory[AspectStack.SelectPage(34690)] = 212;
            parentCategory[AspectStack.SelectPage(34658)] = 213;
            parentCategory[AspectStack.SelectPage(33691)] = 214;
            parentCategory[AspectStack.SelectPage(33511)] = 215;
            parentCategory[AspectStack.SelectPage(34771)] = 216;
            parentCategory[AspectStack.SelectPage(34716)] = 217;
            parentCategory[AspectStack.SelectPage(34729)] = 218;
            parentCategory[AspectStack.SelectPage(34752)] = 219;
            parentCategory[AspectStack.SelectPage(34784)] = 220;
            parentCategory[AspectStack.SelectPage(33736)] = 221;
            // Index 222 is the highest value written. Since some keys are written more than once,
            // the map holds fewer than 223 entries whenever SelectPage repeats a string, while the
            // largest index stays 222. Adding an entry means taking 223 here to keep the values
            // consecutive.
            parentCategory[AspectStack.SelectPage(34797)] = 222;
        }


        /// <summary>
        /// Builds the static windowCache map with the same arguments and indices as ShowComponent,
        /// one assignment per line, 0 through 222 in source order. The two methods do not share
        /// their list, so an entry added, removed or renumbered in one leaves the two maps
        /// differing unless the same edit is made in the other.
        /// </summary>
        private static void DetachTreeNode() {
            // A fresh Dictionary replaces any earlier windowCache, so a second call starts empty
            // and rebuilds all entries rather than merging them with old ones. Like the other
            // table, it uses the default ordinal, case-sensitive string comparison.
            windowCache = new Dictionary<string, int>();
            // First assignment, so the string from SelectPage(31891) maps to 0, matching its value
            // in parentCategory.
            windowCache[AspectStack.SelectPage(31891)] = 0;
            windowCache[AspectStack.SelectPage(31902)] = 1;
            windowCache[AspectStack.SelectPage(31915)] = 2;
            windowCache[AspectStack.SelectPage(31932)] = 3;
            windowCache[AspectStack.SelectPage(31953)] = 4;
            windowCache[AspectStack.SelectPage(31966)] = 5;
            windowCache[AspectStack.SelectPage(31981)] = 6;
            windowCache[AspectStack.SelectPage(32770)] = 7;
            windowCache[AspectStack.SelectPage(32021)] = 8;
            windowCache[AspectStack.SelectPage(32040)] = 9;
            windowCache[AspectStack.SelectPage(32061)] = 10;
            windowCache[AspectStack.SelectPage(32078)] = 11;
            windowCache[AspectStack.SelectPage(32087)] = 12;
            // Argument 32098 gets 13 here but is written again for 140 later in this method, so
            // this value does not survive when the key comes out the same; the final lookup gives
            // 140.
            windowCache[AspectStack.SelectPage(32098)] = 13;
            windowCache[AspectStack.SelectPage(32111)] = 14;
            windowCache[AspectStack.SelectPage(32124)] = 15;
            windowCache[AspectStack.SelectPage(32135)] = 16;
            windowCache[AspectStack.SelectPage(32144)] = 17;
            windowCache[AspectStack.SelectPage(32151)] = 18;
            windowCache[AspectStack.SelectPage(32158)] = 19;
            windowCache[AspectStack.SelectPage(32169)] = 20;
            windowCache[AspectStack.SelectPage(32178)] = 21;
            windowCache[AspectStack.SelectPage(32187)] = 22;
            windowCache[AspectStack.SelectPage(32194)] = 23;
            windowCache[AspectStack.SelectPage(32205)] = 24;
            windowCache[AspectStack.SelectPage(32216)] = 25;
            windowCache[AspectStack.SelectPage(32225)] = 26;
            windowCache[AspectStack.SelectPage(32236)] = 27;
            windowCache[AspectStack.SelectPage(32255)] = 28;
            windowCache[AspectStack.SelectPage(32264)] = 29;
            windowCache[AspectStack.SelectPage(32275)] = 30;
            windowCache[AspectStack.SelectPage(32290)] = 31;
            windowCache[AspectStack.SelectPage(32307)] = 32;
            windowCache[AspectStack.SelectPage(32312)] = 33;
            windowCache[AspectStack.SelectPage(32315)] = 34;
            windowCache[AspectStack.SelectPage(32318)] = 35;
            windowCache[AspectStack.SelectPage(32321)] = 36;
            windowCache[AspectStack.SelectPage(32324)] = 37;
            windowCache[AspectStack.SelectPage(32327)] = 38;
            windowCache[AspectStack.SelectPage(32330)] = 39;
            // Same pattern as in ShowComponent: the argument 166 gets index 40 only from its place
            // in the sequence, not from its size.
            windowCache[AspectStack.SelectPage(166)] = 40;
            windowCache[AspectStack.SelectPage(32333)] = 41;
            windowCache[AspectStack.SelectPage(32336)] = 42;
            windowCache[AspectStack.SelectPage(32339)] = 43;
            windowCache[AspectStack.SelectPage(32342)] = 44;
            windowCache[AspectStack.SelectPage(32345)] = 45;
            windowCache[AspectStack.SelectPage(32348)] = 46;
            windowCache[AspectStack.SelectPage(32351)] = 47;
            windowCache[AspectStack.SelectPage(32354)] = 48;
            windowCache[AspectStack.SelectPage(32357)] = 49;
            windowCache[AspectStack.SelectPage(32360)] = 50;
            windowCache[AspectStack.SelectPage(32363)] = 51;
            windowCache[AspectStack.SelectPage(32366)] = 52;
            windowCache[AspectStack.SelectPage(32369)] = 53;
            windowCache[AspectStack.SelectPage(163)] = 54;
            windowCache[AspectStack.SelectPage(32372)] = 55;
            windowCache[AspectStack.SelectPage(32375)] = 56;
            windowCache[AspectStack.SelectPage(32378)] = 57;
            windowCache[AspectStack.SelectPage(32381)] = 58;
            windowCache[AspectStack.SelectPage(32384)] = 59;
            windowCache[AspectStack.SelectPage(32407)] = 60;
            windowCache[AspectStack.SelectPage(32426)] = 61;
            windowCache[AspectStack.SelectPage(32451)] = 62;
            windowCache[AspectStack.SelectPage(32474)] = 63;
            windowCache[AspectStack.SelectPage(33192)] = 64;
            windowCache[AspectStack.SelectPage(32514)] = 65;
            windowCache[AspectStack.SelectPage(32517)] = 66;
            windowCache[AspectStack.SelectPage(32520)] = 67;
            windowCache[AspectStack.SelectPage(30634)] = 68;
            windowCache[AspectStack.SelectPage(32523)] = 69;
            windowCache[AspectStack.SelectPage(32526)] = 70;
            windowCache[AspectStack.SelectPage(31032)] = 71;
            windowCache[AspectStack.SelectPage(32529)] = 72;
            windowCache[AspectStack.SelectPage(32532)] = 73;
            windowCache[AspectStack.SelectPage(32535)] = 74;
            windowCache[AspectStack.SelectPage(32538)] = 75;
            windowCache[AspectStack.SelectPage(32541)] = 76;
            windowCache[AspectStack.SelectPage(32544)] = 77;
            windowCache[AspectStack.SelectPage(32547)] = 78;
            windowCache[AspectStack.SelectPage(32550)] = 79;
            windowCache[AspectStack.SelectPage(32553)] = 80;
            windowCache[AspectStack.SelectPage(32556)] = 81;
            windowCache[AspectStack.SelectPage(32559)] = 82;
            windowCache[AspectStack.SelectPage(32562)] = 83;
            windowCache[AspectStack.SelectPage(32565)] = 84;
            windowCache[AspectStack.SelectPage(32568)] = 85;
            windowCache[AspectStack.SelectPage(32571)] = 86;
            windowCache[AspectStack.SelectPage(32574)] = 87;
            windowCache[AspectStack.SelectPage(32577)] = 88;
            windowCache[AspectStack.SelectPage(32580)] = 89;
            windowCache[AspectStack.SelectPage(32583)] = 90;
            windowCache[AspectStack.SelectPage(32586)] = 91;
            windowCache[AspectStack.SelectPage(32605)] = 92;
            windowCache[AspectStack.SelectPage(32612)] = 93;
            windowCache[AspectStack.SelectPage(32633)] = 94;
            // First of the writes for argument 33004 in this map, at 95; the later writes at 97,
            // 109, 111, 112, 117 and 125 replace it in turn.
            windowCache[AspectStack.SelectPage(33004)] = 95;
            windowCache[AspectStack.SelectPage(38978)] = 96;
            // Overwrites the 95 stored two lines up under the same argument; the indexer replaces
            // silently instead of throwing as Add would on a duplicate key.
            windowCache[AspectStack.SelectPage(33004)] = 97;
            windowCache[AspectStack.SelectPage(33017)] = 98;
            windowCache[AspectStack.SelectPage(32725)] = 99;
            windowCache[AspectStack.SelectPage(33046)] = 100;
            windowCache[AspectStack.SelectPage(33127)] = 101;
            windowCache[AspectStack.SelectPage(32924)] = 102;
            windowCache[AspectStack.SelectPage(32937)] = 103;
            windowCache[AspectStack.SelectPage(33214)] = 104;
            windowCache[AspectStack.SelectPage(33144)] = 105;
            windowCache[AspectStack.SelectPage(34238)] = 106;
            windowCache[AspectStack.SelectPage(32845)] = 107;
            windowCache[AspectStack.SelectPage(33446)] = 108;
            windowCache[AspectStack.SelectPage(33004)] = 109;
            windowCache[AspectStack.SelectPage(34351)] = 110;
            // Index 111 is written and then replaced by 112 on the next line for the same
            // argument, so neither lasts past the later 33004 writes.
            windowCache[AspectStack.SelectPage(33004)] = 111;
            windowCache[AspectStack.SelectPage(33004)] = 112;
            windowCache[AspectStack.SelectPage(32495)] = 113;
            windowCache[AspectStack.SelectPage(32000)] = 114;
            windowCache[AspectStack.SelectPage(32793)] = 115;
            windowCache[AspectStack.SelectPage(33071)] = 116;
            windowCache[AspectStack.SelectPage(33004)] = 117;
            windowCache[AspectStack.SelectPage(32911)] = 118;
            windowCache[AspectStack.SelectPage(33379)] = 119;
            windowCache[AspectStack.SelectPage(33235)] = 120;
            windowCache[AspectStack.SelectPage(33599)] = 121;
            windowCache[AspectStack.SelectPage(34703)] = 122;
            windowCache[AspectStack.SelectPage(32872)] = 123;
            windowCache[AspectStack.SelectPage(33524)] = 124;
            // Final write for argument 33004, so that key ends at 125 in windowCache just as it
            // does in parentCategory.
            windowCache[AspectStack.SelectPage(33004)] = 125;
            windowCache[AspectStack.SelectPage(34816)] = 126;
            windowCache[AspectStack.SelectPage(34332)] = 127;
            windowCache[AspectStack.SelectPage(32654)] = 128;
            windowCache[AspectStack.SelectPage(32675)] = 129;
            windowCache[AspectStack.SelectPage(32684)] = 130;
            windowCache[AspectStack.SelectPage(32753)] = 131;
            windowCache[AspectStack.SelectPage(32718)] = 132;
            windowCache[AspectStack.SelectPage(33704)] = 133;
            windowCache[AspectStack.SelectPage(32738)] = 134;
            windowCache[AspectStack.SelectPage(33289)] = 135;
            windowCache[AspectStack.SelectPage(33880)] = 136;
            windowCache[AspectStack.SelectPage(33397)] = 137;
            windowCache[AspectStack.SelectPage(32818)] = 138;
            windowCache[AspectStack.SelectPage(33573)] = 139;
            // Second use of argument 32098, which moves that key from 13 to 140; any reordering
            // that puts this line before the earlier one would leave the value at 13 instead.
            windowCache[AspectStack.SelectPage(32098)] = 140;
            windowCache[AspectStack.SelectPage(33797)] = 141;
            windowCache[AspectStack.SelectPage(33246)] = 142;
            windowCache[AspectStack.SelectPage(33723)] = 143;
            windowCache[AspectStack.SelectPage(33640)] = 144;
            windowCache[AspectStack.SelectPage(33774)] = 145;
            windowCache[AspectStack.SelectPage(33853)] = 146;
            windowCache[AspectStack.SelectPage(33203)] = 147;
            windowCache[AspectStack.SelectPage(33594)] = 148;
            windowCache[AspectStack.SelectPage(32985)] = 149;
            windowCache[AspectStack.SelectPage(32956)] = 150;
            windowCache[AspectStack.SelectPage(33315)] = 151;
            windowCache[AspectStack.SelectPage(33550)] = 152;
            windowCache[AspectStack.SelectPage(33451)] = 153;
            windowCache[AspectStack.SelectPage(33098)] = 154;
            windowCache[AspectStack.SelectPage(33670)] = 155;
            windowCache[AspectStack.SelectPage(33625)] = 156;
            windowCache[AspectStack.SelectPage(33747)] = 157;
            windowCache[AspectStack.SelectPage(33167)] = 158;
            windowCache[AspectStack.SelectPage(33954)] = 159;
            windowCache[AspectStack.SelectPage(33899)] = 160;
            windowCache[AspectStack.SelectPage(33912)] = 161;
            windowCache[AspectStack.SelectPage(33978)] = 162;
            windowCache[AspectStack.SelectPage(33935)] = 163;
            windowCache[AspectStack.SelectPage(33967)] = 164;
            windowCache[AspectStack.SelectPage(33392)] = 165;
            windowCache[AspectStack.SelectPage(33991)] = 166;
            windowCache[AspectStack.SelectPage(34063)] = 167;
            windowCache[AspectStack.SelectPage(34008)] = 168;
            windowCache[AspectStack.SelectPage(34021)] = 169;
            windowCache[AspectStack.SelectPage(34044)] = 170;
            windowCache[AspectStack.SelectPage(34131)] = 171;
            windowCache[AspectStack.SelectPage(34076)] = 172;
            windowCache[AspectStack.SelectPage(34089)] = 173;
            windowCache[AspectStack.SelectPage(34112)] = 174;
            windowCache[AspectStack.SelectPage(33618)] = 175;
            windowCache[AspectStack.SelectPage(34144)] = 176;
            windowCache[AspectStack.SelectPage(34212)] = 177;
            windowCache[AspectStack.SelectPage(34157)] = 178;
            windowCache[AspectStack.SelectPage(34170)] = 179;
            windowCache[AspectStack.SelectPage(34225)] = 180;
            windowCache[AspectStack.SelectPage(34193)] = 181;
            windowCache[AspectStack.SelectPage(33836)] = 182;
            windowCache[AspectStack.SelectPage(33433)] = 183;
            windowCache[AspectStack.SelectPage(34306)] = 184;
            windowCache[AspectStack.SelectPage(34251)] = 185;
            windowCache[AspectStack.SelectPage(34264)] = 186;
            windowCache[AspectStack.SelectPage(34287)] = 187;
            windowCache[AspectStack.SelectPage(34319)] = 188;
            windowCache[AspectStack.SelectPage(33659)] = 189;
            windowCache[AspectStack.SelectPage(33529)] = 190;
            windowCache[AspectStack.SelectPage(34419)] = 191;
            windowCache[AspectStack.SelectPage(34364)] = 192;
            windowCache[AspectStack.SelectPage(34377)] = 193;
            windowCache[AspectStack.SelectPage(34443)] = 194;
            windowCache[AspectStack.SelectPage(34400)] = 195;
            windowCache[AspectStack.SelectPage(34432)] = 196;
            windowCache[AspectStack.SelectPage(33476)] = 197;
            windowCache[AspectStack.SelectPage(34456)] = 198;
            windowCache[AspectStack.SelectPage(34528)] = 199;
            windowCache[AspectStack.SelectPage(34473)] = 200;
            windowCache[AspectStack.SelectPage(34486)] = 201;
            windowCache[AspectStack.SelectPage(34509)] = 202;
            windowCache[AspectStack.SelectPage(34596)] = 203;
            windowCache[AspectStack.SelectPage(34541)] = 204;
            windowCache[AspectStack.SelectPage(34554)] = 205;
            windowCache[AspectStack.SelectPage(34577)] = 206;
            windowCache[AspectStack.SelectPage(33829)] = 207;
            windowCache[AspectStack.SelectPage(34609)] = 208;
            windowCache[AspectStack.SelectPage(34677)] = 209;
            windowCache[AspectStack.SelectPage(34622)] = 210;
            windowCache[AspectStack.SelectPage(34635)] = 211;
            windowCache[AspectStack.SelectPage(34690)] = 212;
            windowCache[AspectStack.SelectPage(34658)] = 213;
            windowCache[AspectStack.SelectPage(33691)] = 214;
            windowCache[AspectStack.SelectPage(33511)] = 215;
            windowCache[AspectStack.SelectPage(34771)] = 216;
            windowCache[AspectStack.SelectPage(34716)] = 217;
            windowCache[AspectStack.SelectPage(34729)] = 218;
            windowCache[AspectStack.SelectPage(34752)] = 219;
            windowCache[AspectStack.SelectPage(34784)] = 220;
            windowCache[AspectStack.SelectPage(33736)] = 221;
            // Last and highest index, 222. Since both methods end on the same argument and index,
            // the two maps agree on their top entry as long as SelectPage returns the same string
            // for the same argument.
            windowCache[AspectStack.SelectPage(34797)] = 222;
        }

        /// <summary>
        /// Overrides the RegistryHelper member with a getter only, so callers cannot replace the
        /// array through this property. The getter returns the pathCollection array reference
        /// itself, so writing to an element of the returned array changes what every later caller
        /// of ChangeLine sees.
        /// </summary>
        internal override OtfEncodingRecordTable[] ChangeLine {
            // Nothing is computed or checked here: whatever pathCollection holds when the getter
            // runs is returned as it stands, including a reassigned array or an unset field.
            get { return pathCollection; }
        }
    }
}
