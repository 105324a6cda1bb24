/*
 * Builds a string-to-integer lookup table in the static field wrapperSet, replacing it with a new
 * Dictionary and filling it through 223 indexer assignments. Each key is the string returned by
 * ReferenceAttribute.CopyFunction for an integer argument, and the values run 0 to 222 in the
 * order of the assignments. Code that reads wrapperSet relies on CleanImage having run first to
 * find these entries. Each call builds a new table instead of adding to the old one.
 */
using System.Collections.Generic;
namespace SeldaZo
{
    internal partial class ServerInvoker : ConditionSerializer
    {
        /// <summary>
        /// Because the method is static and private, it needs no instance and only members of
        /// ServerInvoker can call it. The new dictionary is assigned to the field before any entry
        /// goes in, so the entries appear in the shared field one at a time while the method runs.
        /// </summary>
        static void CleanImage()
        {
            // A Dictionary<string, int> built without a comparer uses the default string equality,
            // which is ordinal and case-sensitive. Two keys that differ only in letter case are
            // therefore separate entries.
            wrapperSet = new Dictionary<string, int>();
            // Entries are set through the indexer, not Add, so a key that is already present is
            // overwritten instead of raising ArgumentException. A null key from CopyFunction would
            // throw ArgumentNullException and stop the method, leaving wrapperSet only partly
            // filled. Each line sets the next value in sequence, starting here at 0.
            wrapperSet[ReferenceAttribute.CopyFunction(31891)] = 0;
            wrapperSet[ReferenceAttribute.CopyFunction(31902)] = 1;
            wrapperSet[ReferenceAttribute.CopyFunction(31915)] = 2;
            // The argument 32098 is passed again later with value 140. If both calls return equal
            // strings, that later assignment replaces this 13 and no lookup can return 13 any
            // more.
            wrapperSet[ReferenceAttribute.CopyFunction(31932)] = 3;
            wrapperSet[ReferenceAttribute.CopyFunction(31953)] = 4;
            wrapperSet[ReferenceAttribute.CopyFunction(31966)] = 5;
            wrapperSet[ReferenceAttribute.CopyFunction(31981)] = 6;
            wrapperSet[ReferenceAttribute.CopyFunction(32770)] = 7;
            wrapperSet[ReferenceAttribute.CopyFunction(32021)] = 8;
            wrapperSet[ReferenceAttribute.CopyFunction(32040)] = 9;
            wrapperSet[ReferenceAttribute.CopyFunction(32061)] = 10;
            wrapperSet[ReferenceAttribute.CopyFunction(32078)] = 11;
            wrapperSet[ReferenceAttribute.CopyFunction(32087)] = 12;
            wrapperSet[ReferenceAttribute.CopyFunction(32098)] = 13;
            wrapperSet[ReferenceAttribute.CopyFunction(32111)] = 14;
            wrapperSet[ReferenceAttribute.CopyFunction(32124)] = 15;
            wrapperSet[ReferenceAttribute.CopyFunction(32135)] = 16;
            wrapperSet[ReferenceAttribute.CopyFunction(32144)] = 17;
            wrapperSet[ReferenceAttribute.CopyFunction(32151)] = 18;
            wrapperSet[ReferenceAttribute.CopyFunction(32158)] = 19;
            wrapperSet[ReferenceAttribute.CopyFunction(32169)] = 20;
            wrapperSet[ReferenceAttribute.CopyFunction(32178)] = 21;
            wrapperSet[ReferenceAttribute.CopyFunction(32187)] = 22;
            wrapperSet[ReferenceAttribute.CopyFunction(32194)] = 23;
            wrapperSet[ReferenceAttribute.CopyFunction(32205)] = 24;
            wrapperSet[ReferenceAttribute.CopyFunction(32216)] = 25;
            wrapperSet[ReferenceAttribute.CopyFunction(32225)] = 26;
            wrapperSet[ReferenceAttribute.CopyFunction(32236)] = 27;
            wrapperSet[ReferenceAttribute.CopyFunction(32255)] = 28;
            wrapperSet[ReferenceAttribute.CopyFunction(32264)] = 29;
            wrapperSet[ReferenceAttribute.CopyFunction(32275)] = 30;
            wrapperSet[ReferenceAttribute.CopyFunction(32290)] = 31;
            wrapperSet[ReferenceAttribute.CopyFunction(32307)] = 32;
            wrapperSet[ReferenceAttribute.CopyFunction(32312)] = 33;
            // Through this stretch the arguments rise in steps of 3 while the values rise by 1,
            // but the value depends only on the statement's position, not on the argument.
            wrapperSet[ReferenceAttribute.CopyFunction(32315)] = 34;
            wrapperSet[ReferenceAttribute.CopyFunction(32318)] = 35;
            wrapperSet[ReferenceAttribute.CopyFunction(32321)] = 36;
            wrapperSet[ReferenceAttribute.CopyFunction(32324)] = 37;
            wrapperSet[ReferenceAttribute.CopyFunction(32327)] = 38;
            wrapperSet[ReferenceAttribute.CopyFunction(32330)] = 39;
            // Arguments need not grow with the values. Here 166 sits between two much larger
            // arguments, and the value stays 40 because only the statement's position sets it.
            wrapperSet[ReferenceAttribute.CopyFunction(166)] = 40;
            wrapperSet[ReferenceAttribute.CopyFunction(32333)] = 41;
            wrapperSet[ReferenceAttribute.CopyFunction(32336)] = 42;
            wrapperSet[ReferenceAttribute.CopyFunction(32339)] = 43;
            wrapperSet[ReferenceAttribute.CopyFunction(32342)] = 44;
            wrapperSet[ReferenceAttribute.CopyFunction(32345)] = 45;
            wrapperSet[ReferenceAttribute.CopyFunction(32348)] = 46;
            wrapperSet[ReferenceAttribute.CopyFunction(32351)] = 47;
            wrapperSet[ReferenceAttribute.CopyFunction(32354)] = 48;
            wrapperSet[ReferenceAttribute.CopyFunction(32357)] = 49;
            wrapperSet[ReferenceAttribute.CopyFunction(32360)] = 50;
            wrapperSet[ReferenceAttribute.CopyFunction(32363)] = 51;
            wrapperSet[ReferenceAttribute.CopyFunction(32366)] = 52;
            wrapperSet[ReferenceAttribute.CopyFunction(32369)] = 53;
            // This is a second small argument, 163, placed among larger ones. As before, the value
            // 54 follows the sequence regardless of the argument.
            wrapperSet[ReferenceAttribute.CopyFunction(163)] = 54;
            wrapperSet[ReferenceAttribute.CopyFunction(32372)] = 55;
            wrapperSet[ReferenceAttribute.CopyFunction(32375)] = 56;
            wrapperSet[ReferenceAttribute.CopyFunction(32378)] = 57;
            wrapperSet[ReferenceAttribute.CopyFunction(32381)] = 58;
            wrapperSet[ReferenceAttribute.CopyFunction(32384)] = 59;
            wrapperSet[ReferenceAttribute.CopyFunction(32407)] = 60;
            wrapperSet[ReferenceAttribute.CopyFunction(32426)] = 61;
            wrapperSet[ReferenceAttribute.CopyFunction(32451)] = 62;
            wrapperSet[ReferenceAttribute.CopyFunction(32474)] = 63;
            wrapperSet[ReferenceAttribute.CopyFunction(33192)] = 64;
            wrapperSet[ReferenceAttribute.CopyFunction(32514)] = 65;
            wrapperSet[ReferenceAttribute.CopyFunction(32517)] = 66;
            wrapperSet[ReferenceAttribute.CopyFunction(32520)] = 67;
            wrapperSet[ReferenceAttribute.CopyFunction(30634)] = 68;
            wrapperSet[ReferenceAttribute.CopyFunction(32523)] = 69;
            wrapperSet[ReferenceAttribute.CopyFunction(32526)] = 70;
            wrapperSet[ReferenceAttribute.CopyFunction(31032)] = 71;
            wrapperSet[ReferenceAttribute.CopyFunction(32529)] = 72;
            wrapperSet[ReferenceAttribute.CopyFunction(32532)] = 73;
            wrapperSet[ReferenceAttribute.CopyFunction(32535)] = 74;
            wrapperSet[ReferenceAttribute.CopyFunction(32538)] = 75;
            wrapperSet[ReferenceAttribute.CopyFunction(32541)] = 76;
            wrapperSet[ReferenceAttribute.CopyFunction(32544)] = 77;
            wrapperSet[ReferenceAttribute.CopyFunction(32547)] = 78;
            wrapperSet[ReferenceAttribute.CopyFunction(32550)] = 79;
            wrapperSet[ReferenceAttribute.CopyFunction(32553)] = 80;
            wrapperSet[ReferenceAttribute.CopyFunction(32556)] = 81;
            wrapperSet[ReferenceAttribute.CopyFunction(32559)] = 82;
            wrapperSet[ReferenceAttribute.CopyFunction(32562)] = 83;
            wrapperSet[ReferenceAttribute.CopyFunction(32565)] = 84;
            wrapperSet[ReferenceAttribute.CopyFunction(32568)] = 85;
            wrapperSet[ReferenceAttribute.CopyFunction(32571)] = 86;
            wrapperSet[ReferenceAttribute.CopyFunction(32574)] = 87;
            wrapperSet[ReferenceAttribute.CopyFunction(32577)] = 88;
            wrapperSet[ReferenceAttribute.CopyFunction(32580)] = 89;
            wrapperSet[ReferenceAttribute.CopyFunction(32583)] = 90;
            wrapperSet[ReferenceAttribute.CopyFunction(32586)] = 91;
            wrapperSet[ReferenceAttribute.CopyFunction(32605)] = 92;
            wrapperSet[ReferenceAttribute.CopyFunction(32612)] = 93;
            wrapperSet[ReferenceAttribute.CopyFunction(32633)] = 94;
            // This is the first of seven calls with argument 33004, which assign values 95, 97,
            // 109, 111, 112, 117 and 125. If every one of those calls returns the same string,
            // each assignment overwrites the one before. The key then ends up mapped to 125, and
            // values 95, 97, 109, 111, 112 and 117 become unreachable by lookup.
            wrapperSet[ReferenceAttribute.CopyFunction(33004)] = 95;
            wrapperSet[ReferenceAttribute.CopyFunction(38978)] = 96;
            // This is the second call with 33004. If its result equals the earlier one, this 97
            // replaces the 95 set just before and is itself replaced further down.
            wrapperSet[ReferenceAttribute.CopyFunction(33004)] = 97;
            wrapperSet[ReferenceAttribute.CopyFunction(33017)] = 98;
            wrapperSet[ReferenceAttribute.CopyFunction(32725)] = 99;
            wrapperSet[ReferenceAttribute.CopyFunction(33046)] = 100;
            wrapperSet[ReferenceAttribute.CopyFunction(33127)] = 101;
            wrapperSet[ReferenceAttribute.CopyFunction(32924)] = 102;
            wrapperSet[ReferenceAttribute.CopyFunction(32937)] = 103;
            wrapperSet[ReferenceAttribute.CopyFunction(33214)] = 104;
            wrapperSet[ReferenceAttribute.CopyFunction(33144)] = 105;
            wrapperSet[ReferenceAttribute.CopyFunction(34238)] = 106;
            wrapperSet[ReferenceAttribute.CopyFunction(32845)] = 107;
            wrapperSet[ReferenceAttribute.CopyFunction(33446)] = 108;
            // This is the third call with 33004. Under equal results, the 97 stored earlier is
            // overwritten by 109.
            wrapperSet[ReferenceAttribute.CopyFunction(33004)] = 109;
            wrapperSet[ReferenceAttribute.CopyFunction(34351)] = 110;
            // This is the fourth call with 33004. Its value 111 holds only until the next
            // assignment directly below.
            wrapperSet[ReferenceAttribute.CopyFunction(33004)] = 111;
            // This is the fifth call with 33004, immediately replacing 111 with 112 when the
            // strings are equal.
            wrapperSet[ReferenceAttribute.CopyFunction(33004)] = 112;
            wrapperSet[ReferenceAttribute.CopyFunction(32495)] = 113;
            wrapperSet[ReferenceAttribute.CopyFunction(32000)] = 114;
            wrapperSet[ReferenceAttribute.CopyFunction(32793)] = 115;
            wrapperSet[ReferenceAttribute.CopyFunction(33071)] = 116;
            // This is the sixth call with 33004. With equal results the key now holds 117 until
            // the last such call.
            wrapperSet[ReferenceAttribute.CopyFunction(33004)] = 117;
            wrapperSet[ReferenceAttribute.CopyFunction(32911)] = 118;
            wrapperSet[ReferenceAttribute.CopyFunction(33379)] = 119;
            wrapperSet[ReferenceAttribute.CopyFunction(33235)] = 120;
            wrapperSet[ReferenceAttribute.CopyFunction(33599)] = 121;
            wrapperSet[ReferenceAttribute.CopyFunction(34703)] = 122;
            wrapperSet[ReferenceAttribute.CopyFunction(32872)] = 123;
            wrapperSet[ReferenceAttribute.CopyFunction(33524)] = 124;
            // This is the seventh and last call with 33004, so under equal results its value 125
            // is the one that remains in the table after the method returns.
            wrapperSet[ReferenceAttribute.CopyFunction(33004)] = 125;
            wrapperSet[ReferenceAttribute.CopyFunction(34816)] = 126;
            wrapperSet[ReferenceAttribute.CopyFunction(34332)] = 127;
            wrapperSet[ReferenceAttribute.CopyFunction(32654)] = 128;
            wrapperSet[ReferenceAttribute.CopyFunction(32675)] = 129;
            // This is the repeat of argument 32098. Because it comes after the first use, 140 is
            // the value that stays if both calls yield the same key.
            wrapperSet[ReferenceAttribute.CopyFunction(32684)] = 130;
            wrapperSet[ReferenceAttribute.CopyFunction(32753)] = 131;
            wrapperSet[ReferenceAttribute.CopyFunction(32718)] = 132;
            wrapperSet[ReferenceAttribute.CopyFunction(33704)] = 133;
            wrapperSet[ReferenceAttribute.CopyFunction(32738)] = 134;
            wrapperSet[ReferenceAttribute.CopyFunction(33289)] = 135;
            wrapperSet[ReferenceAttribute.CopyFunction(33880)] = 136;
            wrapperSet[ReferenceAttribute.CopyFunction(33397)] = 137;
            wrapperSet[ReferenceAttribute.CopyFunction(32818)] = 138;
            wrapperSet[ReferenceAttribute.CopyFunction(33573)] = 139;
            // From here on, neighbouring arguments jump about unevenly while the values still
            // climb by exactly one per statement. To insert an entry in the middle, you would have
            // to renumber every later value to keep the sequence unbroken.
            wrapperSet[ReferenceAttribute.CopyFunction(32098)] = 140;
            wrapperSet[ReferenceAttribute.CopyFunction(33797)] = 141;
            wrapperSet[ReferenceAttribute.CopyFunction(33246)] = 142;
            wrapperSet[ReferenceAttribute.CopyFunction(33723)] = 143;
            wrapperSet[ReferenceAttribute.CopyFunction(33640)] = 144;
            wrapperSet[ReferenceAttribute.CopyFunction(33774)] = 145;
            wrapperSet[ReferenceAttribute.CopyFunction(33853)] = 146;
            wrapperSet[ReferenceAttribute.CopyFunction(33203)] = 147;
            wrapperSet[ReferenceAttribute.CopyFunction(33594)] = 148;
            wrapperSet[ReferenceAttribute.CopyFunction(32985)] = 149;
            wrapperSet[ReferenceAttribute.CopyFunction(32956)] = 150;
            wrapperSet[ReferenceAttribute.CopyFunction(33315)] = 151;
            wrapperSet[ReferenceAttribute.CopyFunction(33550)] = 152;
            wrapperSet[ReferenceAttribute.CopyFunction(33451)] = 153;
            wrapperSet[ReferenceAttribute.CopyFunction(33098)] = 154;
            wrapperSet[ReferenceAttribute.CopyFunction(33670)] = 155;
            wrapperSet[ReferenceAttribute.CopyFunction(33625)] = 156;
            wrapperSet[ReferenceAttribute.CopyFunction(33747)] = 157;
            wrapperSet[ReferenceAttribute.CopyFunction(33167)] = 158;
            wrapperSet[ReferenceAttribute.CopyFunction(33954)] = 159;
            wrapperSet[ReferenceAttribute.CopyFunction(33899)] = 160;
            wrapperSet[ReferenceAttribute.CopyFunction(33912)] = 161;
            wrapperSet[ReferenceAttribute.CopyFunction(33978)] = 162;
            wrapperSet[ReferenceAttribute.CopyFunction(33935)] = 163;
            wrapperSet[ReferenceAttribute.CopyFunction(33967)] = 164;
            wrapperSet[ReferenceAttribute.CopyFunction(33392)] = 165;
            wrapperSet[ReferenceAttribute.CopyFunction(33991)] = 166;
            wrapperSet[ReferenceAttribute.CopyFunction(34063)] = 167;
            wrapperSet[ReferenceAttribute.CopyFunction(34008)] = 168;
            wrapperSet[ReferenceAttribute.CopyFunction(34021)] = 169;
            wrapperSet[ReferenceAttribute.CopyFunction(34044)] = 170;
            wrapperSet[ReferenceAttribute.CopyFunction(34131)] = 171;
            wrapperSet[ReferenceAttribute.CopyFunction(34076)] = 172;
            wrapperSet[ReferenceAttribute.CopyFunction(34089)] = 173;
            wrapperSet[ReferenceAttribute.CopyFunction(34112)] = 174;
            wrapperSet[ReferenceAttribute.CopyFunction(33618)] = 175;
            // The values are a dense run with no gaps, so readers could use them as array indexes
            // or counts. Removing an entry without renumbering would leave a hole in that run.
            wrapperSet[ReferenceAttribute.CopyFunction(34144)] = 176;
            wrapperSet[ReferenceAttribute.CopyFunction(34212)] = 177;
            wrapperSet[ReferenceAttribute.CopyFunction(34157)] = 178;
            wrapperSet[ReferenceAttribute.CopyFunction(34170)] = 179;
            wrapperSet[ReferenceAttribute.CopyFunction(34225)] = 180;
            wrapperSet[ReferenceAttribute.CopyFunction(34193)] = 181;
            wrapperSet[ReferenceAttribute.CopyFunction(33836)] = 182;
            wrapperSet[ReferenceAttribute.CopyFunction(33433)] = 183;
            wrapperSet[ReferenceAttribute.CopyFunction(34306)] = 184;
            wrapperSet[ReferenceAttribute.CopyFunction(34251)] = 185;
            wrapperSet[ReferenceAttribute.CopyFunction(34264)] = 186;
            wrapperSet[ReferenceAttribute.CopyFunction(34287)] = 187;
            wrapperSet[ReferenceAttribute.CopyFunction(34319)] = 188;
            wrapperSet[ReferenceAttribute.CopyFunction(33659)] = 189;
            // A key that never appears in this table is simply absent. Reading it through the
            // dictionary indexer throws KeyNotFoundException, while TryGetValue returns false and
            // gives 0.
            wrapperSet[ReferenceAttribute.CopyFunction(33529)] = 190;
            wrapperSet[ReferenceAttribute.CopyFunction(34419)] = 191;
            wrapperSet[ReferenceAttribute.CopyFunction(34364)] = 192;
            wrapperSet[ReferenceAttribute.CopyFunction(34377)] = 193;
            wrapperSet[ReferenceAttribute.CopyFunction(34443)] = 194;
            wrapperSet[ReferenceAttribute.CopyFunction(34400)] = 195;
            wrapperSet[ReferenceAttribute.CopyFunction(34432)] = 196;
            wrapperSet[ReferenceAttribute.CopyFunction(33476)] = 197;
            wrapperSet[ReferenceAttribute.CopyFunction(34456)] = 198;
            wrapperSet[ReferenceAttribute.CopyFunction(34528)] = 199;
            wrapperSet[ReferenceAttribute.CopyFunction(34473)] = 200;
            wrapperSet[ReferenceAttribute.CopyFunction(34486)] = 201;
            wrapperSet[ReferenceAttribute.CopyFunction(34509)] = 202;
            wrapperSet[ReferenceAttribute.CopyFunction(34596)] = 203;
            wrapperSet[ReferenceAttribute.CopyFunction(34541)] = 204;
            // Different arguments could still produce equal strings, depending on what
            // CopyFunction returns. In that case the later statement's value silently replaces the
            // earlier one, just as with a repeated argument.
            wrapperSet[ReferenceAttribute.CopyFunction(34554)] = 205;
            wrapperSet[ReferenceAttribute.CopyFunction(34577)] = 206;
            wrapperSet[ReferenceAttribute.CopyFunction(33829)] = 207;
            wrapperSet[ReferenceAttribute.CopyFunction(34609)] = 208;
            wrapperSet[ReferenceAttribute.CopyFunction(34677)] = 209;
            wrapperSet[ReferenceAttribute.CopyFunction(34622)] = 210;
            wrapperSet[ReferenceAttribute.CopyFunction(34635)] = 211;
            wrapperSet[ReferenceAttribute.CopyFunction(34690)] = 212;
            wrapperSet[ReferenceAttribute.CopyFunction(34658)] = 213;
            wrapperSet[ReferenceAttribute.CopyFunction(33691)] = 214;
            wrapperSet[ReferenceAttribute.CopyFunction(33511)] = 215;
            wrapperSet[ReferenceAttribute.CopyFunction(34771)] = 216;
            wrapperSet[ReferenceAttribute.CopyFunction(34716)] = 217;
            wrapperSet[ReferenceAttribute.CopyFunction(34729)] = 218;
            wrapperSet[ReferenceAttribute.CopyFunction(34752)] = 219;
            wrapperSet[ReferenceAttribute.CopyFunction(34784)] = 220;
            wrapperSet[ReferenceAttribute.CopyFunction(33736)] = 221;
            // This is the last assignment, with value 222, so the table holds at most 223 keys. If
            // the seven 33004 calls yield one key and the two 32098 calls yield one key, the count
            // drops to 223 − 6 − 1 = 216.
            wrapperSet[ReferenceAttribute.CopyFunction(34797)] = 222;
        }
    }
}
