/*
 * Builds two static lookup tables that map strings to the integer positions 0 through 222. Each
 * key is the string FormInvoker.ViewDomain returns for an integer argument. ExtractOutline fills
 * userDataCache and FreeClient fills dataLength. Each call replaces its field with a new
 * Dictionary, so a repeat call discards the earlier table and anything added to it since. Both
 * methods pass the same ViewDomain arguments in the same order and write the same values, except
 * at position 140, where the tables differ. Neither method reads the other's table, and this code
 * needs no particular call order between them.
 */
using System.Collections.Generic;

namespace SeldaZo
{
	internal partial class FileFactory : MethodService
    {
        /// <summary>
        /// Fills userDataCache with 223 indexer assignments, one for each value from 0 to 222, in
        /// ascending value order. It uses the indexer rather than Add, so a key produced twice does
        /// not throw. Instead the later write overwrites the earlier value, and the finished table
        /// holds the last value written for each distinct key. It can therefore hold fewer than 223
        /// entries.
        /// </summary>
        private static void ExtractOutline()
        {
            // The new dictionary goes into the static field before any entry is added, so code
            // that reads userDataCache while this method runs sees a partly filled table. Key
            // matching uses the default string comparer, which is ordinal and case-sensitive.
            userDataCache = new Dictionary<string, int>();
            // A key's value comes only from the literal on the right, not from the ViewDomain
            // argument. Here ViewDomain(31891) maps to 0 and ViewDomain(31902) to 1. The arguments
            // do not rise steadily, as ViewDomain(32770) taking 7 right after ViewDomain(31981) at
            // 6 shows. A null key from ViewDomain would make the Dictionary indexer throw
            // ArgumentNullException and leave the table only partly built.
            userDataCache[FormInvoker.ViewDomain(31891)] = 0;
            userDataCache[FormInvoker.ViewDomain(31902)] = 1;
            userDataCache[FormInvoker.ViewDomain(31915)] = 2;
            userDataCache[FormInvoker.ViewDomain(31932)] = 3;
            userDataCache[FormInvoker.ViewDomain(31953)] = 4;
            userDataCache[FormInvoker.ViewDomain(31966)] = 5;
            userDataCache[FormInvoker.ViewDomain(31981)] = 6;
            userDataCache[FormInvoker.ViewDomain(32770)] = 7;
            userDataCache[FormInvoker.ViewDomain(32021)] = 8;
            userDataCache[FormInvoker.ViewDomain(32040)] = 9;
            userDataCache[FormInvoker.ViewDomain(32061)] = 10;
            userDataCache[FormInvoker.ViewDomain(32078)] = 11;
            userDataCache[FormInvoker.ViewDomain(32087)] = 12;
            userDataCache[FormInvoker.ViewDomain(32098)] = 13;
            userDataCache[FormInvoker.ViewDomain(32111)] = 14;
            userDataCache[FormInvoker.ViewDomain(32124)] = 15;
            userDataCache[FormInvoker.ViewDomain(32135)] = 16;
            userDataCache[FormInvoker.ViewDomain(32144)] = 17;
            userDataCache[FormInvoker.ViewDomain(32151)] = 18;
            userDataCache[FormInvoker.ViewDomain(32158)] = 19;
            userDataCache[FormInvoker.ViewDomain(32169)] = 20;
            userDataCache[FormInvoker.ViewDomain(32178)] = 21;
            userDataCache[FormInvoker.ViewDomain(32187)] = 22;
            userDataCache[FormInvoker.ViewDomain(32194)] = 23;
            userDataCache[FormInvoker.ViewDomain(32205)] = 24;
            userDataCache[FormInvoker.ViewDomain(32216)] = 25;
            userDataCache[FormInvoker.ViewDomain(32225)] = 26;
            userDataCache[FormInvoker.ViewDomain(32236)] = 27;
            userDataCache[FormInvoker.ViewDomain(32255)] = 28;
            userDataCache[FormInvoker.ViewDomain(32264)] = 29;
            userDataCache[FormInvoker.ViewDomain(32275)] = 30;
            userDataCache[FormInvoker.ViewDomain(32290)] = 31;
            userDataCache[FormInvoker.ViewDomain(32307)] = 32;
            userDataCache[FormInvoker.ViewDomain(32312)] = 33;
            userDataCache[FormInvoker.ViewDomain(32315)] = 34;
            userDataCache[FormInvoker.ViewDomain(32318)] = 35;
            userDataCache[FormInvoker.ViewDomain(32321)] = 36;
            userDataCache[FormInvoker.ViewDomain(32324)] = 37;
            userDataCache[FormInvoker.ViewDomain(32327)] = 38;
            userDataCache[FormInvoker.ViewDomain(32330)] = 39;
            // The argument 166 sits among the 323xx run yet takes the next value in sequence, 40.
            // Each value is written as a literal, so moving or inserting a line renumbers nothing
            // else. Every later value stays as written.
            userDataCache[FormInvoker.ViewDomain(166)] = 40;
            userDataCache[FormInvoker.ViewDomain(32333)] = 41;
            userDataCache[FormInvoker.ViewDomain(32336)] = 42;
            userDataCache[FormInvoker.ViewDomain(32339)] = 43;
            userDataCache[FormInvoker.ViewDomain(32342)] = 44;
            userDataCache[FormInvoker.ViewDomain(32345)] = 45;
            userDataCache[FormInvoker.ViewDomain(32348)] = 46;
            userDataCache[FormInvoker.ViewDomain(32351)] = 47;
            userDataCache[FormInvoker.ViewDomain(32354)] = 48;
            userDataCache[FormInvoker.ViewDomain(32357)] = 49;
            userDataCache[FormInvoker.ViewDomain(32360)] = 50;
            userDataCache[FormInvoker.ViewDomain(32363)] = 51;
            userDataCache[FormInvoker.ViewDomain(32366)] = 52;
            userDataCache[FormInvoker.ViewDomain(32369)] = 53;
            // In the same way, 163 takes 54. Across the whole method each value from 0 to 222 is
            // written exactly once, so the set of values written has no gaps even though some keys
            // repeat.
            userDataCache[FormInvoker.ViewDomain(163)] = 54;
            userDataCache[FormInvoker.ViewDomain(32372)] = 55;
            userDataCache[FormInvoker.ViewDomain(32375)] = 56;
            userDataCache[FormInvoker.ViewDomain(32378)] = 57;
            userDataCache[FormInvoker.ViewDomain(32381)] = 58;
            userDataCache[FormInvoker.ViewDomain(32384)] = 59;
            userDataCache[FormInvoker.ViewDomain(32407)] = 60;
            userDataCache[FormInvoker.ViewDomain(32426)] = 61;
            userDataCache[FormInvoker.ViewDomain(32451)] = 62;
            userDataCache[FormInvoker.ViewDomain(32474)] = 63;
            userDataCache[FormInvoker.ViewDomain(33192)] = 64;
            userDataCache[FormInvoker.ViewDomain(32514)] = 65;
            userDataCache[FormInvoker.ViewDomain(32517)] = 66;
            userDataCache[FormInvoker.ViewDomain(32520)] = 67;
            // The arguments 30634 at 68 and 31032 at 71 fall outside the surrounding 325xx run. As
            // with 166 and 163, only the literal value on the right decides the mapping.
            userDataCache[FormInvoker.ViewDomain(30634)] = 68;
            userDataCache[FormInvoker.ViewDomain(32523)] = 69;
            userDataCache[FormInvoker.ViewDomain(32526)] = 70;
            userDataCache[FormInvoker.ViewDomain(31032)] = 71;
            userDataCache[FormInvoker.ViewDomain(32529)] = 72;
            userDataCache[FormInvoker.ViewDomain(32532)] = 73;
            userDataCache[FormInvoker.ViewDomain(32535)] = 74;
            userDataCache[FormInvoker.ViewDomain(32538)] = 75;
            userDataCache[FormInvoker.ViewDomain(32541)] = 76;
            userDataCache[FormInvoker.ViewDomain(32544)] = 77;
            userDataCache[FormInvoker.ViewDomain(32547)] = 78;
            userDataCache[FormInvoker.ViewDomain(32550)] = 79;
            userDataCache[FormInvoker.ViewDomain(32553)] = 80;
            userDataCache[FormInvoker.ViewDomain(32556)] = 81;
            userDataCache[FormInvoker.ViewDomain(32559)] = 82;
            userDataCache[FormInvoker.ViewDomain(32562)] = 83;
            userDataCache[FormInvoker.ViewDomain(32565)] = 84;
            userDataCache[FormInvoker.ViewDomain(32568)] = 85;
            userDataCache[FormInvoker.ViewDomain(32571)] = 86;
            userDataCache[FormInvoker.ViewDomain(32574)] = 87;
            userDataCache[FormInvoker.ViewDomain(32577)] = 88;
            userDataCache[FormInvoker.ViewDomain(32580)] = 89;
            userDataCache[FormInvoker.ViewDomain(32583)] = 90;
            userDataCache[FormInvoker.ViewDomain(32586)] = 91;
            userDataCache[FormInvoker.ViewDomain(32605)] = 92;
            userDataCache[FormInvoker.ViewDomain(32612)] = 93;
            userDataCache[FormInvoker.ViewDomain(32633)] = 94;
            // ViewDomain(33004) first appears here with 95. The same argument is written again at
            // 97, 109, 111, 112, 117 and 125. If ViewDomain returns equal strings for equal
            // arguments, each repeat overwrites the one before. That key then ends at 125, and no
            // key in this table maps to 95, 97, 109, 111, 112 or 117.
            userDataCache[FormInvoker.ViewDomain(33004)] = 95;
            // The argument 38978 appears only once in this method and is the largest one used. It
            // takes 96, between the first two writes of ViewDomain(33004).
            userDataCache[FormInvoker.ViewDomain(38978)] = 96;
            // This is the second write of ViewDomain(33004). Under equal strings for equal
            // arguments, it replaces the 95 written two lines above with 97.
            userDataCache[FormInvoker.ViewDomain(33004)] = 97;
            userDataCache[FormInvoker.ViewDomain(33017)] = 98;
            userDataCache[FormInvoker.ViewDomain(32725)] = 99;
            userDataCache[FormInvoker.ViewDomain(33046)] = 100;
            userDataCache[FormInvoker.ViewDomain(33127)] = 101;
            userDataCache[FormInvoker.ViewDomain(32924)] = 102;
            userDataCache[FormInvoker.ViewDomain(32937)] = 103;
            userDataCache[FormInvoker.ViewDomain(33214)] = 104;
            userDataCache[FormInvoker.ViewDomain(33144)] = 105;
            userDataCache[FormInvoker.ViewDomain(34238)] = 106;
            userDataCache[FormInvoker.ViewDomain(32845)] = 107;
            userDataCache[FormInvoker.ViewDomain(33446)] = 108;
            // This is the third write of ViewDomain(33004), which moves that key from 97 to 109.
            userDataCache[FormInvoker.ViewDomain(33004)] = 109;
            userDataCache[FormInvoker.ViewDomain(34351)] = 110;
            // This is the fourth write of ViewDomain(33004), moving it from 109 to 111.
            userDataCache[FormInvoker.ViewDomain(33004)] = 111;
            // This is the fifth write, back to back with the fourth, moving ViewDomain(33004) from
            // 111 to 112.
            userDataCache[FormInvoker.ViewDomain(33004)] = 112;
            userDataCache[FormInvoker.ViewDomain(32495)] = 113;
            userDataCache[FormInvoker.ViewDomain(32000)] = 114;
            userDataCache[FormInvoker.ViewDomain(32793)] = 115;
            userDataCache[FormInvoker.ViewDomain(33071)] = 116;
            // This is the sixth write of ViewDomain(33004), moving it from 112 to 117.
            userDataCache[FormInvoker.ViewDomain(33004)] = 117;
            userDataCache[FormInvoker.ViewDomain(32911)] = 118;
            userDataCache[FormInvoker.ViewDomain(33379)] = 119;
            userDataCache[FormInvoker.ViewDomain(33235)] = 120;
            userDataCache[FormInvoker.ViewDomain(33599)] = 121;
            userDataCache[FormInvoker.ViewDomain(34703)] = 122;
            userDataCache[FormInvoker.ViewDomain(32872)] = 123;
            userDataCache[FormInvoker.ViewDomain(33524)] = 124;
            // This is the seventh and last write of ViewDomain(33004), so 125 is the value that
            // key keeps in userDataCache.
            userDataCache[FormInvoker.ViewDomain(33004)] = 125;
            userDataCache[FormInvoker.ViewDomain(34816)] = 126;
            userDataCache[FormInvoker.ViewDomain(34332)] = 127;
            userDataCache[FormInvoker.ViewDomain(32654)] = 128;
            userDataCache[FormInvoker.ViewDomain(32675)] = 129;
            userDataCache[FormInvoker.ViewDomain(32684)] = 130;
            userDataCache[FormInvoker.ViewDomain(32753)] = 131;
            userDataCache[FormInvoker.ViewDomain(32718)] = 132;
            userDataCache[FormInvoker.ViewDomain(33704)] = 133;
            userDataCache[FormInvoker.ViewDomain(32738)] = 134;
            userDataCache[FormInvoker.ViewDomain(33289)] = 135;
            userDataCache[FormInvoker.ViewDomain(33880)] = 136;
            userDataCache[FormInvoker.ViewDomain(33397)] = 137;
            userDataCache[FormInvoker.ViewDomain(32818)] = 138;
            userDataCache[FormInvoker.ViewDomain(33573)] = 139;
            // In this table position 140 takes ViewDomain(33818). FreeClient writes a different
            // argument at this position, so the two tables can disagree both on this key and on
            // the key FreeClient uses here.
            userDataCache[FormInvoker.ViewDomain(33818)] = 140;
            userDataCache[FormInvoker.ViewDomain(33797)] = 141;
            userDataCache[FormInvoker.ViewDomain(33246)] = 142;
            userDataCache[FormInvoker.ViewDomain(33723)] = 143;
            userDataCache[FormInvoker.ViewDomain(33640)] = 144;
            userDataCache[FormInvoker.ViewDomain(33774)] = 145;
            userDataCache[FormInvoker.ViewDomain(33853)] = 146;
            userDataCache[FormInvoker.ViewDomain(33203)] = 147;
            userDataCache[FormInvoker.ViewDomain(33594)] = 148;
            userDataCache[FormInvoker.ViewDomain(32985)] = 149;
            userDataCache[FormInvoker.ViewDomain(32956)] = 150;
            userDataCache[FormInvoker.ViewDomain(33315)] = 151;
            userDataCache[FormInvoker.ViewDomain(33550)] = 152;
            userDataCache[FormInvoker.ViewDomain(33451)] = 153;
            userDataCache[FormInvoker.ViewDomain(33098)] = 154;
            userDataCache[FormInvoker.ViewDomain(33670)] = 155;
            userDataCache[FormInvoker.ViewDomain(33625)] = 156;
            userDataCache[FormInvoker.ViewDomain(33747)] = 157;
            userDataCache[FormInvoker.ViewDomain(33167)] = 158;
            userDataCache[FormInvoker.ViewDomain(33954)] = 159;
            userDataCache[FormInvoker.ViewDomain(33899)] = 160;
            userDataCache[FormInvoker.ViewDomain(33912)] = 161;
            userDataCache[FormInvoker.ViewDomain(33978)] = 162;
            userDataCache[FormInvoker.ViewDomain(33935)] = 163;
            userDataCache[FormInvoker.ViewDomain(33967)] = 164;
            userDataCache[FormInvoker.ViewDomain(33392)] = 165;
            userDataCache[FormInvoker.ViewDomain(33991)] = 166;
            userDataCache[FormInvoker.ViewDomain(34063)] = 167;
            userDataCache[FormInvoker.ViewDomain(34008)] = 168;
            userDataCache[FormInvoker.ViewDomain(34021)] = 169;
            userDataCache[FormInvoker.ViewDomain(34044)] = 170;
            userDataCache[FormInvoker.ViewDomain(34131)] = 171;
            userDataCache[FormInvoker.ViewDomain(34076)] = 172;
            userDataCache[FormInvoker.ViewDomain(34089)] = 173;
            userDataCache[FormInvoker.ViewDomain(34112)] = 174;
            userDataCache[FormInvoker.ViewDomain(33618)] = 175;
            userDataCache[FormInvoker.ViewDomain(34144)] = 176;
            userDataCache[FormInvoker.ViewDomain(34212)] = 177;
            userDataCache[FormInvoker.ViewDomain(34157)] = 178;
            userDataCache[FormInvoker.ViewDomain(34170)] = 179;
            userDataCache[FormInvoker.ViewDomain(34225)] = 180;
            userDataCache[FormInvoker.ViewDomain(34193)] = 181;
            userDataCache[FormInvoker.ViewDomain(33836)] = 182;
            userDataCache[FormInvoker.ViewDomain(33433)] = 183;
            userDataCache[FormInvoker.ViewDomain(34306)] = 184;
            userDataCache[FormInvoker.ViewDomain(34251)] = 185;
            userDataCache[FormInvoker.ViewDomain(34264)] = 186;
            userDataCache[FormInvoker.ViewDomain(34287)] = 187;
            userDataCache[FormInvoker.ViewDomain(34319)] = 188;
            userDataCache[FormInvoker.ViewDomain(33659)] = 189;
            userDataCache[FormInvoker.ViewDomain(33529)] = 190;
            userDataCache[FormInvoker.ViewDomain(34419)] = 191;
            userDataCache[FormInvoker.ViewDomain(34364)] = 192;
            userDataCache[FormInvoker.ViewDomain(34377)] = 193;
            userDataCache[FormInvoker.ViewDomain(34443)] = 194;
            userDataCache[FormInvoker.ViewDomain(34400)] = 195;
            userDataCache[FormInvoker.ViewDomain(34432)] = 196;
            userDataCache[FormInvoker.ViewDomain(33476)] = 197;
            userDataCache[FormInvoker.ViewDomain(34456)] = 198;
            userDataCache[FormInvoker.ViewDomain(34528)] = 199;
            userDataCache[FormInvoker.ViewDomain(34473)] = 200;
            userDataCache[FormInvoker.ViewDomain(34486)] = 201;
            userDataCache[FormInvoker.ViewDomain(34509)] = 202;
            userDataCache[FormInvoker.ViewDomain(34596)] = 203;
            userDataCache[FormInvoker.ViewDomain(34541)] = 204;
            userDataCache[FormInvoker.ViewDomain(34554)] = 205;
            userDataCache[FormInvoker.ViewDomain(34577)] = 206;
            userDataCache[FormInvoker.ViewDomain(33829)] = 207;
            userDataCache[FormInvoker.ViewDomain(34609)] = 208;
            userDataCache[FormInvoker.ViewDomain(34677)] = 209;
            userDataCache[FormInvoker.ViewDomain(34622)] = 210;
            userDataCache[FormInvoker.ViewDomain(34635)] = 211;
            userDataCache[FormInvoker.ViewDomain(34690)] = 212;
            userDataCache[FormInvoker.ViewDomain(34658)] = 213;
            userDataCache[FormInvoker.ViewDomain(33691)] = 214;
            userDataCache[FormInvoker.ViewDomain(33511)] = 215;
            userDataCache[FormInvoker.ViewDomain(34771)] = 216;
            userDataCache[FormInvoker.ViewDomain(34716)] = 217;
            userDataCache[FormInvoker.ViewDomain(34729)] = 218;
            userDataCache[FormInvoker.ViewDomain(34752)] = 219;
            userDataCache[FormInvoker.ViewDomain(34784)] = 220;
            userDataCache[FormInvoker.ViewDomain(33736)] = 221;
            // The highest value, 222, is written last, so values 0 through 222 are all assigned.
            // Count then equals 223 minus the number of overwritten keys. That gives at most 217
            // entries once the six rewrites of ViewDomain(33004) collapse, assuming equal
            // arguments give equal strings.
            userDataCache[FormInvoker.ViewDomain(34797)] = 222;
        }
        /// <summary>
        /// Fills dataLength the same way ExtractOutline fills userDataCache: 223 indexer writes of
        /// values 0 to 222 in ascending order. The arguments are the same except at position 140,
        /// which calls ViewDomain(32098), the argument already used at position 13. Because the
        /// indexer overwrites silently, that repeat and the seven writes of ViewDomain(33004)
        /// shrink the final table without raising an error.
        /// </summary>
        private static void FreeClient()
        {
            // This builds a separate instance from userDataCache, so entries changed in one table
            // never appear in the other. As before, the field is assigned before it is filled, and
            // keys match with the default ordinal, case-sensitive string comparison.
            dataLength = new Dictionary<string, int>();
            // Every line up to position 139 matches userDataCache position for position. For
            // example, ViewDomain(31891) maps to 0 and ViewDomain(32770) maps to 7 in both tables.
            dataLength[FormInvoker.ViewDomain(31891)] = 0;
            dataLength[FormInvoker.ViewDomain(31902)] = 1;
            dataLength[FormInvoker.ViewDomain(31915)] = 2;
            dataLength[FormInvoker.ViewDomain(31932)] = 3;
            dataLength[FormInvoker.ViewDomain(31953)] = 4;
            dataLength[FormInvoker.ViewDomain(31966)] = 5;
            dataLength[FormInvoker.ViewDomain(31981)] = 6;
            dataLength[FormInvoker.ViewDomain(32770)] = 7;
            dataLength[FormInvoker.ViewDomain(32021)] = 8;
            dataLength[FormInvoker.ViewDomain(32040)] = 9;
            dataLength[FormInvoker.ViewDomain(32061)] = 10;
            dataLength[FormInvoker.ViewDomain(32078)] = 11;
            dataLength[FormInvoker.ViewDomain(32087)] = 12;
            // ViewDomain(32098) takes 13 here, but the write at position 140 reuses this argument.
            // If equal arguments give equal strings, this key ends at 140 in dataLength while it
            // stays at 13 in userDataCache. No key in dataLength then maps to 13.
            dataLength[FormInvoker.ViewDomain(32098)] = 13;
            dataLength[FormInvoker.ViewDomain(32111)] = 14;
            dataLength[FormInvoker.ViewDomain(32124)] = 15;
            dataLength[FormInvoker.ViewDomain(32135)] = 16;
            dataLength[FormInvoker.ViewDomain(32144)] = 17;
            dataLength[FormInvoker.ViewDomain(32151)] = 18;
            dataLength[FormInvoker.ViewDomain(32158)] = 19;
            dataLength[FormInvoker.ViewDomain(32169)] = 20;
            dataLength[FormInvoker.ViewDomain(32178)] = 21;
            dataLength[FormInvoker.ViewDomain(32187)] = 22;
            dataLength[FormInvoker.ViewDomain(32194)] = 23;
            dataLength[FormInvoker.ViewDomain(32205)] = 24;
            dataLength[FormInvoker.ViewDomain(32216)] = 25;
            dataLength[FormInvoker.ViewDomain(32225)] = 26;
            dataLength[FormInvoker.ViewDomain(32236)] = 27;
            dataLength[FormInvoker.ViewDomain(32255)] = 28;
            dataLength[FormInvoker.ViewDomain(32264)] = 29;
            dataLength[FormInvoker.ViewDomain(32275)] = 30;
            dataLength[FormInvoker.ViewDomain(32290)] = 31;
            dataLength[FormInvoker.ViewDomain(32307)] = 32;
            dataLength[FormInvoker.ViewDomain(32312)] = 33;
            dataLength[FormInvoker.ViewDomain(32315)] = 34;
            dataLength[FormInvoker.ViewDomain(32318)] = 35;
            dataLength[FormInvoker.ViewDomain(32321)] = 36;
            dataLength[FormInvoker.ViewDomain(32324)] = 37;
            dataLength[FormInvoker.ViewDomain(32327)] = 38;
            dataLength[FormInvoker.ViewDomain(32330)] = 39;
            // The arguments 166 here and 163 at 54 keep the same values as in userDataCache,
            // because every value is written as a literal.
            dataLength[FormInvoker.ViewDomain(166)] = 40;
            dataLength[FormInvoker.ViewDomain(32333)] = 41;
            dataLength[FormInvoker.ViewDomain(32336)] = 42;
            dataLength[FormInvoker.ViewDomain(32339)] = 43;
            dataLength[FormInvoker.ViewDomain(32342)] = 44;
            dataLength[FormInvoker.ViewDomain(32345)] = 45;
            dataLength[FormInvoker.ViewDomain(32348)] = 46;
            dataLength[FormInvoker.ViewDomain(32351)] = 47;
            dataLength[FormInvoker.ViewDomain(32354)] = 48;
            dataLength[FormInvoker.ViewDomain(32357)] = 49;
            dataLength[FormInvoker.ViewDomain(32360)] = 50;
            dataLength[FormInvoker.ViewDomain(32363)] = 51;
            dataLength[FormInvoker.ViewDomain(32366)] = 52;
            dataLength[FormInvoker.ViewDomain(32369)] = 53;
            dataLength[FormInvoker.ViewDomain(163)] = 54;
            dataLength[FormInvoker.ViewDomain(32372)] = 55;
            dataLength[FormInvoker.ViewDomain(32375)] = 56;
            dataLength[FormInvoker.ViewDomain(32378)] = 57;
            dataLength[FormInvoker.ViewDomain(32381)] = 58;
            dataLength[FormInvoker.ViewDomain(32384)] = 59;
            dataLength[FormInvoker.ViewDomain(32407)] = 60;
            dataLength[FormInvoker.ViewDomain(32426)] = 61;
            dataLength[FormInvoker.ViewDomain(32451)] = 62;
            dataLength[FormInvoker.ViewDomain(32474)] = 63;
            dataLength[FormInvoker.ViewDomain(33192)] = 64;
            dataLength[FormInvoker.ViewDomain(32514)] = 65;
            dataLength[FormInvoker.ViewDomain(32517)] = 66;
            dataLength[FormInvoker.ViewDomain(32520)] = 67;
            // 30634 at 68 and 31032 at 71 also match the other table; only the right-hand literal
            // decides each value.
            dataLength[FormInvoker.ViewDomain(30634)] = 68;
            dataLength[FormInvoker.ViewDomain(32523)] = 69;
            dataLength[FormInvoker.ViewDomain(32526)] = 70;
            dataLength[FormInvoker.ViewDomain(31032)] = 71;
            dataLength[FormInvoker.ViewDomain(32529)] = 72;
            dataLength[FormInvoker.ViewDomain(32532)] = 73;
            dataLength[FormInvoker.ViewDomain(32535)] = 74;
            dataLength[FormInvoker.ViewDomain(32538)] = 75;
            dataLength[FormInvoker.ViewDomain(32541)] = 76;
            dataLength[FormInvoker.ViewDomain(32544)] = 77;
            dataLength[FormInvoker.ViewDomain(32547)] = 78;
            dataLength[FormInvoker.ViewDomain(32550)] = 79;
            dataLength[FormInvoker.ViewDomain(32553)] = 80;
            dataLength[FormInvoker.ViewDomain(32556)] = 81;
            dataLength[FormInvoker.ViewDomain(32559)] = 82;
            dataLength[FormInvoker.ViewDomain(32562)] = 83;
            dataLength[FormInvoker.ViewDomain(32565)] = 84;
            dataLength[FormInvoker.ViewDomain(32568)] = 85;
            dataLength[FormInvoker.ViewDomain(32571)] = 86;
            dataLength[FormInvoker.ViewDomain(32574)] = 87;
            dataLength[FormInvoker.ViewDomain(32577)] = 88;
            dataLength[FormInvoker.ViewDomain(32580)] = 89;
            dataLength[FormInvoker.ViewDomain(32583)] = 90;
            dataLength[FormInvoker.ViewDomain(32586)] = 91;
            dataLength[FormInvoker.ViewDomain(32605)] = 92;
            dataLength[FormInvoker.ViewDomain(32612)] = 93;
            dataLength[FormInvoker.ViewDomain(32633)] = 94;
            // ViewDomain(33004) first takes 95 here. It is rewritten at 97, 109, 111, 112, 117 and
            // 125, exactly as in ExtractOutline. Under equal strings for equal arguments, it ends
            // at 125.
            dataLength[FormInvoker.ViewDomain(33004)] = 95;
            // The argument 38978 is used only once in this method, so its key keeps 96.
            dataLength[FormInvoker.ViewDomain(38978)] = 96;
            // This second write of ViewDomain(33004) replaces 95 with 97.
            dataLength[FormInvoker.ViewDomain(33004)] = 97;
            dataLength[FormInvoker.ViewDomain(33017)] = 98;
            dataLength[FormInvoker.ViewDomain(32725)] = 99;
            dataLength[FormInvoker.ViewDomain(33046)] = 100;
            dataLength[FormInvoker.ViewDomain(33127)] = 101;
            dataLength[FormInvoker.ViewDomain(32924)] = 102;
            dataLength[FormInvoker.ViewDomain(32937)] = 103;
            dataLength[FormInvoker.ViewDomain(33214)] = 104;
            dataLength[FormInvoker.ViewDomain(33144)] = 105;
            dataLength[FormInvoker.ViewDomain(34238)] = 106;
            dataLength[FormInvoker.ViewDomain(32845)] = 107;
            dataLength[FormInvoker.ViewDomain(33446)] = 108;
            // This third write moves ViewDomain(33004) from 97 to 109.
            dataLength[FormInvoker.ViewDomain(33004)] = 109;
            dataLength[FormInvoker.ViewDomain(34351)] = 110;
            // This fourth write moves it from 109 to 111, and the next line moves it on to 112.
            dataLength[FormInvoker.ViewDomain(33004)] = 111;
            dataLength[FormInvoker.ViewDomain(33004)] = 112;
            dataLength[FormInvoker.ViewDomain(32495)] = 113;
            dataLength[FormInvoker.ViewDomain(32000)] = 114;
            dataLength[FormInvoker.ViewDomain(32793)] = 115;
            dataLength[FormInvoker.ViewDomain(33071)] = 116;
            // This sixth write moves ViewDomain(33004) from 112 to 117.
            dataLength[FormInvoker.ViewDomain(33004)] = 117;
            dataLength[FormInvoker.ViewDomain(32911)] = 118;
            dataLength[FormInvoker.ViewDomain(33379)] = 119;
            dataLength[FormInvoker.ViewDomain(33235)] = 120;
            dataLength[FormInvoker.ViewDomain(33599)] = 121;
            dataLength[FormInvoker.ViewDomain(34703)] = 122;
            dataLength[FormInvoker.ViewDomain(32872)] = 123;
            dataLength[FormInvoker.ViewDomain(33524)] = 124;
            // This seventh and last write leaves ViewDomain(33004) at 125, the same final value as
            // in userDataCache.
            dataLength[FormInvoker.ViewDomain(33004)] = 125;
            dataLength[FormInvoker.ViewDomain(34816)] = 126;
            dataLength[FormInvoker.ViewDomain(34332)] = 127;
            dataLength[FormInvoker.ViewDomain(32654)] = 128;
            dataLength[FormInvoker.ViewDomain(32675)] = 129;
            dataLength[FormInvoker.ViewDomain(32684)] = 130;
            dataLength[FormInvoker.ViewDomain(32753)] = 131;
            dataLength[FormInvoker.ViewDomain(32718)] = 132;
            dataLength[FormInvoker.ViewDomain(33704)] = 133;
            dataLength[FormInvoker.ViewDomain(32738)] = 134;
            dataLength[FormInvoker.ViewDomain(33289)] = 135;
            dataLength[FormInvoker.ViewDomain(33880)] = 136;
            dataLength[FormInvoker.ViewDomain(33397)] = 137;
            dataLength[FormInvoker.ViewDomain(32818)] = 138;
            dataLength[FormInvoker.ViewDomain(33573)] = 139;
            // At position 140 ExtractOutline uses ViewDomain(33818), but this table uses
            // ViewDomain(32098). The string for 33818 therefore gets no entry in dataLength. A
            // lookup of it through the indexer would throw KeyNotFoundException, and TryGetValue
            // would return false. Meanwhile the key for 32098 moves from 13 to 140.
            dataLength[FormInvoker.ViewDomain(32098)] = 140;
            // From here to the end, every line matches userDataCache again, so only positions 13
            // and 140 and the ViewDomain(33818) key set the two tables apart.
            dataLength[FormInvoker.ViewDomain(33797)] = 141;
            dataLength[FormInvoker.ViewDomain(33246)] = 142;
            dataLength[FormInvoker.ViewDomain(33723)] = 143;
            dataLength[FormInvoker.ViewDomain(33640)] = 144;
            dataLength[FormInvoker.ViewDomain(33774)] = 145;
            dataLength[FormInvoker.ViewDomain(33853)] = 146;
            dataLength[FormInvoker.ViewDomain(33203)] = 147;
            dataLength[FormInvoker.ViewDomain(33594)] = 148;
            dataLength[FormInvoker.ViewDomain(32985)] = 149;
            dataLength[FormInvoker.ViewDomain(32956)] = 150;
            dataLength[FormInvoker.ViewDomain(33315)] = 151;
            dataLength[FormInvoker.ViewDomain(33550)] = 152;
            dataLength[FormInvoker.ViewDomain(33451)] = 153;
            dataLength[FormInvoker.ViewDomain(33098)] = 154;
            dataLength[FormInvoker.ViewDomain(33670)] = 155;
            dataLength[FormInvoker.ViewDomain(33625)] = 156;
            dataLength[FormInvoker.ViewDomain(33747)] = 157;
            dataLength[FormInvoker.ViewDomain(33167)] = 158;
            dataLength[FormInvoker.ViewDomain(33954)] = 159;
            dataLength[FormInvoker.ViewDomain(33899)] = 160;
            dataLength[FormInvoker.ViewDomain(33912)] = 161;
            dataLength[FormInvoker.ViewDomain(33978)] = 162;
            dataLength[FormInvoker.ViewDomain(33935)] = 163;
            dataLength[FormInvoker.ViewDomain(33967)] = 164;
            dataLength[FormInvoker.ViewDomain(33392)] = 165;
            dataLength[FormInvoker.ViewDomain(33991)] = 166;
            dataLength[FormInvoker.ViewDomain(34063)] = 167;
            dataLength[FormInvoker.ViewDomain(34008)] = 168;
            dataLength[FormInvoker.ViewDomain(34021)] = 169;
            dataLength[FormInvoker.ViewDomain(34044)] = 170;
            dataLength[FormInvoker.ViewDomain(34131)] = 171;
            dataLength[FormInvoker.ViewDomain(34076)] = 172;
            dataLength[FormInvoker.ViewDomain(34089)] = 173;
            dataLength[FormInvoker.ViewDomain(34112)] = 174;
            dataLength[FormInvoker.ViewDomain(33618)] = 175;
            dataLength[FormInvoker.ViewDomain(34144)] = 176;
            dataLength[FormInvoker.ViewDomain(34212)] = 177;
            dataLength[FormInvoker.ViewDomain(34157)] = 178;
            dataLength[FormInvoker.ViewDomain(34170)] = 179;
            dataLength[FormInvoker.ViewDomain(34225)] = 180;
            dataLength[FormInvoker.ViewDomain(34193)] = 181;
            dataLength[FormInvoker.ViewDomain(33836)] = 182;
            dataLength[FormInvoker.ViewDomain(33433)] = 183;
            dataLength[FormInvoker.ViewDomain(34306)] = 184;
            dataLength[FormInvoker.ViewDomain(34251)] = 185;
            dataLength[FormInvoker.ViewDomain(34264)] = 186;
            dataLength[FormInvoker.ViewDomain(34287)] = 187;
            dataLength[FormInvoker.ViewDomain(34319)] = 188;
            dataLength[FormInvoker.ViewDomain(33659)] = 189;
            dataLength[FormInvoker.ViewDomain(33529)] = 190;
            dataLength[FormInvoker.ViewDomain(34419)] = 191;
            dataLength[FormInvoker.ViewDomain(34364)] = 192;
            dataLength[FormInvoker.ViewDomain(34377)] = 193;
            dataLength[FormInvoker.ViewDomain(34443)] = 194;
            dataLength[FormInvoker.ViewDomain(34400)] = 195;
            dataLength[FormInvoker.ViewDomain(34432)] = 196;
            dataLength[FormInvoker.ViewDomain(33476)] = 197;
            dataLength[FormInvoker.ViewDomain(34456)] = 198;
            dataLength[FormInvoker.ViewDomain(34528)] = 199;
            dataLength[FormInvoker.ViewDomain(34473)] = 200;
            dataLength[FormInvoker.ViewDomain(34486)] = 201;
            dataLength[FormInvoker.ViewDomain(34509)] = 202;
            dataLength[FormInvoker.ViewDomain(34596)] = 203;
            dataLength[FormInvoker.ViewDomain(34541)] = 204;
            dataLength[FormInvoker.ViewDomain(34554)] = 205;
            dataLength[FormInvoker.ViewDomain(34577)] = 206;
            dataLength[FormInvoker.ViewDomain(33829)] = 207;
            dataLength[FormInvoker.ViewDomain(34609)] = 208;
            dataLength[FormInvoker.ViewDomain(34677)] = 209;
            dataLength[FormInvoker.ViewDomain(34622)] = 210;
            dataLength[FormInvoker.ViewDomain(34635)] = 211;
            dataLength[FormInvoker.ViewDomain(34690)] = 212;
            dataLength[FormInvoker.ViewDomain(34658)] = 213;
            dataLength[FormInvoker.ViewDomain(33691)] = 214;
            dataLength[FormInvoker.ViewDomain(33511)] = 215;
            dataLength[FormInvoker.ViewDomain(34771)] = 216;
            dataLength[FormInvoker.ViewDomain(34716)] = 217;
            dataLength[FormInvoker.ViewDomain(34729)] = 218;
            dataLength[FormInvoker.ViewDomain(34752)] = 219;
            dataLength[FormInvoker.ViewDomain(34784)] = 220;
            dataLength[FormInvoker.ViewDomain(33736)] = 221;
            // The last write gives 222. With six rewrites of ViewDomain(33004) and one of
            // ViewDomain(32098), dataLength ends with at most 223 minus 7, which is 216 entries,
            // assuming equal arguments give equal strings.
            dataLength[FormInvoker.ViewDomain(34797)] = 222;
        }
    }
}
