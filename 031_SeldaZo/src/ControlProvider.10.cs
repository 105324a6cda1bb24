/*
 * Builds a static lookup table in the field nextSyncObject that maps strings returned by
 * DomainResolver.SearchEditor to integer codes from 0 to 222. RegisterDatabase replaces any
 * earlier table with a new Dictionary and fills it through the indexer, one statement per code.
 * Each code is the literal written in its statement and goes up by one from statement to
 * statement; it does not depend on the size of the argument passed to SearchEditor. Other members
 * can then turn such a string into its code, so their lookups depend on this method having run
 * first. Some arguments are repeated, and a later statement overwrites an earlier one, so the
 * finished table has fewer entries than there are statements.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace SeldaZo
{
    internal partial class ControlProvider : AddinScope
    {
        /// <summary>
        /// Takes no arguments and returns nothing; its whole effect is the dictionary it leaves in
        /// the static field nextSyncObject. A second call discards the previous dictionary and
        /// repeats all 223 assignments on a new one. Code that kept a reference to the old instance
        /// keeps reading that old instance, while the field now points at the new one.
        /// </summary>
        private static void RegisterDatabase()
        {
            // The new instance is created before any key is set, so no entry from an earlier call
            // survives. The parameterless constructor uses the default string comparer, which
            // compares keys ordinally and case-sensitively, so two strings that differ only in
            // letter case become separate keys.
            nextSyncObject = new Dictionary<string, int>();
            // Each statement uses the indexer setter rather than Add. When the key is already
            // present, the setter replaces the stored value instead of throwing ArgumentException,
            // so the later statement wins. A null string from SearchEditor would make the setter
            // throw ArgumentNullException and leave the table partly filled. Once the method has
            // finished, nextSyncObject[DomainResolver.SearchEditor(31915)] reads 2. Reading a
            // string that was never stored throws KeyNotFoundException, whereas TryGetValue
            // returns false for it.
            nextSyncObject[DomainResolver.SearchEditor(31891)] = 0;
            nextSyncObject[DomainResolver.SearchEditor(31902)] = 1;
            nextSyncObject[DomainResolver.SearchEditor(31915)] = 2;
            nextSyncObject[DomainResolver.SearchEditor(31932)] = 3;
            nextSyncObject[DomainResolver.SearchEditor(31953)] = 4;
            nextSyncObject[DomainResolver.SearchEditor(31966)] = 5;
            nextSyncObject[DomainResolver.SearchEditor(31981)] = 6;
            // Codes follow statement order, not the size of the argument. Here 32770 sits between
            // 31981 and 32021 and still gets 7, while the argument 32000, which would fall in that
            // gap, appears much further down with code 114.
            nextSyncObject[DomainResolver.SearchEditor(32770)] = 7;
            nextSyncObject[DomainResolver.SearchEditor(32021)] = 8;
            nextSyncObject[DomainResolver.SearchEditor(32040)] = 9;
            nextSyncObject[DomainResolver.SearchEditor(32061)] = 10;
            nextSyncObject[DomainResolver.SearchEditor(32078)] = 11;
            nextSyncObject[DomainResolver.SearchEditor(32087)] = 12;
            // The argument 32098 is used again later with code 140. If both calls return the same
            // string, that later statement replaces the 13 set here, so the key ends up mapped to
            // 140 and no lookup returns 13.
            nextSyncObject[DomainResolver.SearchEditor(32098)] = 13;
            nextSyncObject[DomainResolver.SearchEditor(32111)] = 14;
            nextSyncObject[DomainResolver.SearchEditor(32124)] = 15;
            nextSyncObject[DomainResolver.SearchEditor(32135)] = 16;
            nextSyncObject[DomainResolver.SearchEditor(32144)] = 17;
            nextSyncObject[DomainResolver.SearchEditor(32151)] = 18;
            nextSyncObject[DomainResolver.SearchEditor(32158)] = 19;
            nextSyncObject[DomainResolver.SearchEditor(32169)] = 20;
            nextSyncObject[DomainResolver.SearchEditor(32178)] = 21;
            nextSyncObject[DomainResolver.SearchEditor(32187)] = 22;
            nextSyncObject[DomainResolver.SearchEditor(32194)] = 23;
            nextSyncObject[DomainResolver.SearchEditor(32205)] = 24;
            nextSyncObject[DomainResolver.SearchEditor(32216)] = 25;
            nextSyncObject[DomainResolver.SearchEditor(32225)] = 26;
            nextSyncObject[DomainResolver.SearchEditor(32236)] = 27;
            nextSyncObject[DomainResolver.SearchEditor(32255)] = 28;
            nextSyncObject[DomainResolver.SearchEditor(32264)] = 29;
            nextSyncObject[DomainResolver.SearchEditor(32275)] = 30;
            nextSyncObject[DomainResolver.SearchEditor(32290)] = 31;
            nextSyncObject[DomainResolver.SearchEditor(32307)] = 32;
            nextSyncObject[DomainResolver.SearchEditor(32312)] = 33;
            nextSyncObject[DomainResolver.SearchEditor(32315)] = 34;
            nextSyncObject[DomainResolver.SearchEditor(32318)] = 35;
            nextSyncObject[DomainResolver.SearchEditor(32321)] = 36;
            nextSyncObject[DomainResolver.SearchEditor(32324)] = 37;
            nextSyncObject[DomainResolver.SearchEditor(32327)] = 38;
            nextSyncObject[DomainResolver.SearchEditor(32330)] = 39;
            // Arguments far below the rest of the range, such as 166 here and 163 a little further
            // on, are handled like any other argument. The code each one receives is just the
            // literal in its statement, here 40.
            nextSyncObject[DomainResolver.SearchEditor(166)] = 40;
            nextSyncObject[DomainResolver.SearchEditor(32333)] = 41;
            nextSyncObject[DomainResolver.SearchEditor(32336)] = 42;
            nextSyncObject[DomainResolver.SearchEditor(32339)] = 43;
            nextSyncObject[DomainResolver.SearchEditor(32342)] = 44;
            nextSyncObject[DomainResolver.SearchEditor(32345)] = 45;
            nextSyncObject[DomainResolver.SearchEditor(32348)] = 46;
            nextSyncObject[DomainResolver.SearchEditor(32351)] = 47;
            nextSyncObject[DomainResolver.SearchEditor(32354)] = 48;
            nextSyncObject[DomainResolver.SearchEditor(32357)] = 49;
            nextSyncObject[DomainResolver.SearchEditor(32360)] = 50;
            nextSyncObject[DomainResolver.SearchEditor(32363)] = 51;
            nextSyncObject[DomainResolver.SearchEditor(32366)] = 52;
            nextSyncObject[DomainResolver.SearchEditor(32369)] = 53;
            nextSyncObject[DomainResolver.SearchEditor(163)] = 54;
            nextSyncObject[DomainResolver.SearchEditor(32372)] = 55;
            nextSyncObject[DomainResolver.SearchEditor(32375)] = 56;
            nextSyncObject[DomainResolver.SearchEditor(32378)] = 57;
            nextSyncObject[DomainResolver.SearchEditor(32381)] = 58;
            nextSyncObject[DomainResolver.SearchEditor(32384)] = 59;
            nextSyncObject[DomainResolver.SearchEditor(32407)] = 60;
            nextSyncObject[DomainResolver.SearchEditor(32426)] = 61;
            nextSyncObject[DomainResolver.SearchEditor(32451)] = 62;
            nextSyncObject[DomainResolver.SearchEditor(32474)] = 63;
            nextSyncObject[DomainResolver.SearchEditor(33192)] = 64;
            nextSyncObject[DomainResolver.SearchEditor(32514)] = 65;
            nextSyncObject[DomainResolver.SearchEditor(32517)] = 66;
            nextSyncObject[DomainResolver.SearchEditor(32520)] = 67;
            nextSyncObject[DomainResolver.SearchEditor(30634)] = 68;
            nextSyncObject[DomainResolver.SearchEditor(32523)] = 69;
            nextSyncObject[DomainResolver.SearchEditor(32526)] = 70;
            nextSyncObject[DomainResolver.SearchEditor(31032)] = 71;
            nextSyncObject[DomainResolver.SearchEditor(32529)] = 72;
            nextSyncObject[DomainResolver.SearchEditor(32532)] = 73;
            nextSyncObject[DomainResolver.SearchEditor(32535)] = 74;
            nextSyncObject[DomainResolver.SearchEditor(32538)] = 75;
            nextSyncObject[DomainResolver.SearchEditor(32541)] = 76;
            nextSyncObject[DomainResolver.SearchEditor(32544)] = 77;
            nextSyncObject[DomainResolver.SearchEditor(32547)] = 78;
            nextSyncObject[DomainResolver.SearchEditor(32550)] = 79;
            nextSyncObject[DomainResolver.SearchEditor(32553)] = 80;
            nextSyncObject[DomainResolver.SearchEditor(32556)] = 81;
            nextSyncObject[DomainResolver.SearchEditor(32559)] = 82;
            nextSyncObject[DomainResolver.SearchEditor(32562)] = 83;
            nextSyncObject[DomainResolver.SearchEditor(32565)] = 84;
            nextSyncObject[DomainResolver.SearchEditor(32568)] = 85;
            nextSyncObject[DomainResolver.SearchEditor(32571)] = 86;
            nextSyncObject[DomainResolver.SearchEditor(32574)] = 87;
            nextSyncObject[DomainResolver.SearchEditor(32577)] = 88;
            nextSyncObject[DomainResolver.SearchEditor(32580)] = 89;
            nextSyncObject[DomainResolver.SearchEditor(32583)] = 90;
            nextSyncObject[DomainResolver.SearchEditor(32586)] = 91;
            // From this point the arguments no longer rise in small steps as in the statements
            // above, but the codes still climb by one. Each code is a literal, so inserting or
            // moving a statement does not renumber its neighbours. A new entry needs a code not
            // already written, because reusing one would give two different keys the same value.
            nextSyncObject[DomainResolver.SearchEditor(32605)] = 92;
            nextSyncObject[DomainResolver.SearchEditor(32612)] = 93;
            nextSyncObject[DomainResolver.SearchEditor(32633)] = 94;
            // The argument 33004 recurs for codes 95, 97, 109, 111, 112, 117 and 125. After this
            // statement its key holds 95, and each later statement with that argument overwrites
            // the value left by the one before. Provided SearchEditor returns the same string for
            // the same argument, only 125 remains when the method ends.
            nextSyncObject[DomainResolver.SearchEditor(33004)] = 95;
            // Between the repeats, other arguments still get their own codes. This one takes 96,
            // and the overwrites on the 33004 key do not touch it.
            nextSyncObject[DomainResolver.SearchEditor(38978)] = 96;
            // Second assignment to the 33004 key: the 95 stored above is replaced by 97.
            nextSyncObject[DomainResolver.SearchEditor(33004)] = 97;
            nextSyncObject[DomainResolver.SearchEditor(33017)] = 98;
            nextSyncObject[DomainResolver.SearchEditor(32725)] = 99;
            nextSyncObject[DomainResolver.SearchEditor(33046)] = 100;
            nextSyncObject[DomainResolver.SearchEditor(33127)] = 101;
            nextSyncObject[DomainResolver.SearchEditor(32924)] = 102;
            nextSyncObject[DomainResolver.SearchEditor(32937)] = 103;
            nextSyncObject[DomainResolver.SearchEditor(33214)] = 104;
            nextSyncObject[DomainResolver.SearchEditor(33144)] = 105;
            nextSyncObject[DomainResolver.SearchEditor(34238)] = 106;
            nextSyncObject[DomainResolver.SearchEditor(32845)] = 107;
            nextSyncObject[DomainResolver.SearchEditor(33446)] = 108;
            // Third assignment to the 33004 key: 97 is replaced by 109.
            nextSyncObject[DomainResolver.SearchEditor(33004)] = 109;
            nextSyncObject[DomainResolver.SearchEditor(34351)] = 110;
            // Fourth assignment to the 33004 key: 109 is replaced by 111.
            nextSyncObject[DomainResolver.SearchEditor(33004)] = 111;
            // Fifth assignment to the 33004 key, straight after the fourth: 111 is replaced by
            // 112. The key never holds 111 once this statement has run.
            nextSyncObject[DomainResolver.SearchEditor(33004)] = 112;
            nextSyncObject[DomainResolver.SearchEditor(32495)] = 113;
            nextSyncObject[DomainResolver.SearchEditor(32000)] = 114;
            nextSyncObject[DomainResolver.SearchEditor(32793)] = 115;
            nextSyncObject[DomainResolver.SearchEditor(33071)] = 116;
            // Sixth assignment to the 33004 key: 112 is replaced by 117.
            nextSyncObject[DomainResolver.SearchEditor(33004)] = 117;
            nextSyncObject[DomainResolver.SearchEditor(32911)] = 118;
            nextSyncObject[DomainResolver.SearchEditor(33379)] = 119;
            nextSyncObject[DomainResolver.SearchEditor(33235)] = 120;
            nextSyncObject[DomainResolver.SearchEditor(33599)] = 121;
            nextSyncObject[DomainResolver.SearchEditor(34703)] = 122;
            nextSyncObject[DomainResolver.SearchEditor(32872)] = 123;
            nextSyncObject[DomainResolver.SearchEditor(33524)] = 124;
            // Last assignment to the 33004 key: 117 is replaced by 125. No statement after this
            // one uses 33004, so 125 is the value a lookup with this string returns.
            nextSyncObject[DomainResolver.SearchEditor(33004)] = 125;
            nextSyncObject[DomainResolver.SearchEditor(34816)] = 126;
            nextSyncObject[DomainResolver.SearchEditor(34332)] = 127;
            nextSyncObject[DomainResolver.SearchEditor(32654)] = 128;
            nextSyncObject[DomainResolver.SearchEditor(32675)] = 129;
            nextSyncObject[DomainResolver.SearchEditor(32684)] = 130;
            nextSyncObject[DomainResolver.SearchEditor(32753)] = 131;
            nextSyncObject[DomainResolver.SearchEditor(32718)] = 132;
            nextSyncObject[DomainResolver.SearchEditor(33704)] = 133;
            nextSyncObject[DomainResolver.SearchEditor(32738)] = 134;
            nextSyncObject[DomainResolver.SearchEditor(33289)] = 135;
            nextSyncObject[DomainResolver.SearchEditor(33880)] = 136;
            nextSyncObject[DomainResolver.SearchEditor(33397)] = 137;
            nextSyncObject[DomainResolver.SearchEditor(32818)] = 138;
            nextSyncObject[DomainResolver.SearchEditor(33573)] = 139;
            // Second use of 32098, which was first given code 13. This assignment stores 140 in
            // its place, and no later statement uses 32098, so 140 is final for that key.
            nextSyncObject[DomainResolver.SearchEditor(32098)] = 140;
            nextSyncObject[DomainResolver.SearchEditor(33797)] = 141;
            nextSyncObject[DomainResolver.SearchEditor(33246)] = 142;
            nextSyncObject[DomainResolver.SearchEditor(33723)] = 143;
            nextSyncObject[DomainResolver.SearchEditor(33640)] = 144;
            nextSyncObject[DomainResolver.SearchEditor(33774)] = 145;
            nextSyncObject[DomainResolver.SearchEditor(33853)] = 146;
            nextSyncObject[DomainResolver.SearchEditor(33203)] = 147;
            nextSyncObject[DomainResolver.SearchEditor(33594)] = 148;
            nextSyncObject[DomainResolver.SearchEditor(32985)] = 149;
            nextSyncObject[DomainResolver.SearchEditor(32956)] = 150;
            nextSyncObject[DomainResolver.SearchEditor(33315)] = 151;
            nextSyncObject[DomainResolver.SearchEditor(33550)] = 152;
            nextSyncObject[DomainResolver.SearchEditor(33451)] = 153;
            nextSyncObject[DomainResolver.SearchEditor(33098)] = 154;
            nextSyncObject[DomainResolver.SearchEditor(33670)] = 155;
            nextSyncObject[DomainResolver.SearchEditor(33625)] = 156;
            nextSyncObject[DomainResolver.SearchEditor(33747)] = 157;
            nextSyncObject[DomainResolver.SearchEditor(33167)] = 158;
            nextSyncObject[DomainResolver.SearchEditor(33954)] = 159;
            nextSyncObject[DomainResolver.SearchEditor(33899)] = 160;
            nextSyncObject[DomainResolver.SearchEditor(33912)] = 161;
            nextSyncObject[DomainResolver.SearchEditor(33978)] = 162;
            nextSyncObject[DomainResolver.SearchEditor(33935)] = 163;
            nextSyncObject[DomainResolver.SearchEditor(33967)] = 164;
            nextSyncObject[DomainResolver.SearchEditor(33392)] = 165;
            nextSyncObject[DomainResolver.SearchEditor(33991)] = 166;
            nextSyncObject[DomainResolver.SearchEditor(34063)] = 167;
            nextSyncObject[DomainResolver.SearchEditor(34008)] = 168;
            nextSyncObject[DomainResolver.SearchEditor(34021)] = 169;
            nextSyncObject[DomainResolver.SearchEditor(34044)] = 170;
            nextSyncObject[DomainResolver.SearchEditor(34131)] = 171;
            nextSyncObject[DomainResolver.SearchEditor(34076)] = 172;
            nextSyncObject[DomainResolver.SearchEditor(34089)] = 173;
            nextSyncObject[DomainResolver.SearchEditor(34112)] = 174;
            nextSyncObject[DomainResolver.SearchEditor(33618)] = 175;
            nextSyncObject[DomainResolver.SearchEditor(34144)] = 176;
            nextSyncObject[DomainResolver.SearchEditor(34212)] = 177;
            nextSyncObject[DomainResolver.SearchEditor(34157)] = 178;
            nextSyncObject[DomainResolver.SearchEditor(34170)] = 179;
            nextSyncObject[DomainResolver.SearchEditor(34225)] = 180;
            nextSyncObject[DomainResolver.SearchEditor(34193)] = 181;
            nextSyncObject[DomainResolver.SearchEditor(33836)] = 182;
            nextSyncObject[DomainResolver.SearchEditor(33433)] = 183;
            nextSyncObject[DomainResolver.SearchEditor(34306)] = 184;
            nextSyncObject[DomainResolver.SearchEditor(34251)] = 185;
            nextSyncObject[DomainResolver.SearchEditor(34264)] = 186;
            nextSyncObject[DomainResolver.SearchEditor(34287)] = 187;
            nextSyncObject[DomainResolver.SearchEditor(34319)] = 188;
            nextSyncObject[DomainResolver.SearchEditor(33659)] = 189;
            nextSyncObject[DomainResolver.SearchEditor(33529)] = 190;
            nextSyncObject[DomainResolver.SearchEditor(34419)] = 191;
            nextSyncObject[DomainResolver.SearchEditor(34364)] = 192;
            nextSyncObject[DomainResolver.SearchEditor(34377)] = 193;
            nextSyncObject[DomainResolver.SearchEditor(34443)] = 194;
            nextSyncObject[DomainResolver.SearchEditor(34400)] = 195;
            nextSyncObject[DomainResolver.SearchEditor(34432)] = 196;
            nextSyncObject[DomainResolver.SearchEditor(33476)] = 197;
            nextSyncObject[DomainResolver.SearchEditor(34456)] = 198;
            nextSyncObject[DomainResolver.SearchEditor(34528)] = 199;
            nextSyncObject[DomainResolver.SearchEditor(34473)] = 200;
            nextSyncObject[DomainResolver.SearchEditor(34486)] = 201;
            nextSyncObject[DomainResolver.SearchEditor(34509)] = 202;
            nextSyncObject[DomainResolver.SearchEditor(34596)] = 203;
            nextSyncObject[DomainResolver.SearchEditor(34541)] = 204;
            nextSyncObject[DomainResolver.SearchEditor(34554)] = 205;
            nextSyncObject[DomainResolver.SearchEditor(34577)] = 206;
            nextSyncObject[DomainResolver.SearchEditor(33829)] = 207;
            // Codes near the end still come only from statement order. For example, 208 here goes
            // with 34609, and the next statement pairs 34677 with 209, although 34622 and 34635
            // come after it with 210 and 211.
            nextSyncObject[DomainResolver.SearchEditor(34609)] = 208;
            nextSyncObject[DomainResolver.SearchEditor(34677)] = 209;
            nextSyncObject[DomainResolver.SearchEditor(34622)] = 210;
            nextSyncObject[DomainResolver.SearchEditor(34635)] = 211;
            nextSyncObject[DomainResolver.SearchEditor(34690)] = 212;
            nextSyncObject[DomainResolver.SearchEditor(34658)] = 213;
            nextSyncObject[DomainResolver.SearchEditor(33691)] = 214;
            nextSyncObject[DomainResolver.SearchEditor(33511)] = 215;
            nextSyncObject[DomainResolver.SearchEditor(34771)] = 216;
            nextSyncObject[DomainResolver.SearchEditor(34716)] = 217;
            nextSyncObject[DomainResolver.SearchEditor(34729)] = 218;
            nextSyncObject[DomainResolver.SearchEditor(34752)] = 219;
            nextSyncObject[DomainResolver.SearchEditor(34784)] = 220;
            nextSyncObject[DomainResolver.SearchEditor(33736)] = 221;
            // The last statement sets the highest code, 222. There are 223 statements in all but
            // only 216 distinct arguments: 33004 is repeated six times and 32098 once. The
            // finished table therefore holds at most 216 entries, and fewer if different arguments
            // yield equal strings.
            nextSyncObject[DomainResolver.SearchEditor(34797)] = 222;
        }

    }
}
