/*
 * Builds a static lookup table, activeLine, that maps each string returned by
 * ReferenceAttribute.CopyFunction for a fixed list of integer arguments to a position number from
 * 0 through 222. The numbers follow the order in which the entries appear. The single method
 * replaces the field with a fresh dictionary and then fills it with 223 indexer assignments, so
 * code that reads activeLine after this method runs sees only these entries. Because entries are
 * written through the indexer rather than Add, a string that comes back a second time takes the
 * later number instead of raising an exception.
 */
namespace SeldaZo
{
    internal partial class ServerInvoker : ConditionSerializer
    {

        /// <summary>
        /// Discards whatever activeLine held and rebuilds it. It takes no input and returns
        /// nothing, so its only effect is on the shared static field. Calling it again gives the
        /// same mapping as long as CopyFunction keeps returning the same strings for the same
        /// arguments. A caller still holding a reference to the previous dictionary keeps that old
        /// object, not the new one.
        /// </summary>
        private static void RemovePackage()
        {
            // A new instance is assigned rather than the old one being cleared, so entries from an
            // earlier call cannot survive into the new table. The dictionary uses the default
            // string comparer, so lookups are ordinal and case-sensitive: a key that differs only
            // in letter case will not match.
            activeLine = new global::System.Collections.Generic.Dictionary<string, int>();
            // Each value is the entry's position in this list, starting at 0 and rising by one per
            // line. The integer passed to CopyFunction plays no part in the stored number. For
            // example, the string from CopyFunction(31891) maps to 0 and the one from
            // CopyFunction(31902) maps to 1.
            activeLine[ReferenceAttribute.CopyFunction(31891)] = 0;
            activeLine[ReferenceAttribute.CopyFunction(31902)] = 1;
            activeLine[ReferenceAttribute.CopyFunction(31915)] = 2;
            // The argument 32098 is passed again much further down, where it is given 140. If
            // CopyFunction returns the same string both times, that later write replaces this one.
            // The key then ends at 140, and 13 can never come back from a lookup.
            activeLine[ReferenceAttribute.CopyFunction(31932)] = 3;
            activeLine[ReferenceAttribute.CopyFunction(31953)] = 4;
            activeLine[ReferenceAttribute.CopyFunction(31966)] = 5;
            activeLine[ReferenceAttribute.CopyFunction(31981)] = 6;
            // The arguments are not in ascending order: 32770 here sits between 31981 and 32021.
            // Lookups depend only on the returned string. The order of the lines matters for two
            // things: which number each string receives, and which write wins when a key repeats.
            activeLine[ReferenceAttribute.CopyFunction(32770)] = 7;
            activeLine[ReferenceAttribute.CopyFunction(32021)] = 8;
            activeLine[ReferenceAttribute.CopyFunction(32040)] = 9;
            activeLine[ReferenceAttribute.CopyFunction(32061)] = 10;
            activeLine[ReferenceAttribute.CopyFunction(32078)] = 11;
            activeLine[ReferenceAttribute.CopyFunction(32087)] = 12;
            activeLine[ReferenceAttribute.CopyFunction(32098)] = 13;
            activeLine[ReferenceAttribute.CopyFunction(32111)] = 14;
            activeLine[ReferenceAttribute.CopyFunction(32124)] = 15;
            activeLine[ReferenceAttribute.CopyFunction(32135)] = 16;
            activeLine[ReferenceAttribute.CopyFunction(32144)] = 17;
            activeLine[ReferenceAttribute.CopyFunction(32151)] = 18;
            activeLine[ReferenceAttribute.CopyFunction(32158)] = 19;
            activeLine[ReferenceAttribute.CopyFunction(32169)] = 20;
            activeLine[ReferenceAttribute.CopyFunction(32178)] = 21;
            activeLine[ReferenceAttribute.CopyFunction(32187)] = 22;
            activeLine[ReferenceAttribute.CopyFunction(32194)] = 23;
            activeLine[ReferenceAttribute.CopyFunction(32205)] = 24;
            activeLine[ReferenceAttribute.CopyFunction(32216)] = 25;
            activeLine[ReferenceAttribute.CopyFunction(32225)] = 26;
            activeLine[ReferenceAttribute.CopyFunction(32236)] = 27;
            activeLine[ReferenceAttribute.CopyFunction(32255)] = 28;
            activeLine[ReferenceAttribute.CopyFunction(32264)] = 29;
            activeLine[ReferenceAttribute.CopyFunction(32275)] = 30;
            activeLine[ReferenceAttribute.CopyFunction(32290)] = 31;
            activeLine[ReferenceAttribute.CopyFunction(32307)] = 32;
            activeLine[ReferenceAttribute.CopyFunction(32312)] = 33;
            activeLine[ReferenceAttribute.CopyFunction(32315)] = 34;
            activeLine[ReferenceAttribute.CopyFunction(32318)] = 35;
            activeLine[ReferenceAttribute.CopyFunction(32321)] = 36;
            activeLine[ReferenceAttribute.CopyFunction(32324)] = 37;
            activeLine[ReferenceAttribute.CopyFunction(32327)] = 38;
            activeLine[ReferenceAttribute.CopyFunction(32330)] = 39;
            // Small arguments such as 166 here and 163 a little further down sit among much larger
            // ones. They are handled like every other entry, and the returned string gets the next
            // position number, 40 in this case.
            activeLine[ReferenceAttribute.CopyFunction(166)] = 40;
            activeLine[ReferenceAttribute.CopyFunction(32333)] = 41;
            activeLine[ReferenceAttribute.CopyFunction(32336)] = 42;
            activeLine[ReferenceAttribute.CopyFunction(32339)] = 43;
            activeLine[ReferenceAttribute.CopyFunction(32342)] = 44;
            activeLine[ReferenceAttribute.CopyFunction(32345)] = 45;
            activeLine[ReferenceAttribute.CopyFunction(32348)] = 46;
            activeLine[ReferenceAttribute.CopyFunction(32351)] = 47;
            activeLine[ReferenceAttribute.CopyFunction(32354)] = 48;
            activeLine[ReferenceAttribute.CopyFunction(32357)] = 49;
            activeLine[ReferenceAttribute.CopyFunction(32360)] = 50;
            activeLine[ReferenceAttribute.CopyFunction(32363)] = 51;
            activeLine[ReferenceAttribute.CopyFunction(32366)] = 52;
            activeLine[ReferenceAttribute.CopyFunction(32369)] = 53;
            activeLine[ReferenceAttribute.CopyFunction(163)] = 54;
            activeLine[ReferenceAttribute.CopyFunction(32372)] = 55;
            activeLine[ReferenceAttribute.CopyFunction(32375)] = 56;
            activeLine[ReferenceAttribute.CopyFunction(32378)] = 57;
            activeLine[ReferenceAttribute.CopyFunction(32381)] = 58;
            activeLine[ReferenceAttribute.CopyFunction(32384)] = 59;
            activeLine[ReferenceAttribute.CopyFunction(32407)] = 60;
            activeLine[ReferenceAttribute.CopyFunction(32426)] = 61;
            activeLine[ReferenceAttribute.CopyFunction(32451)] = 62;
            activeLine[ReferenceAttribute.CopyFunction(32474)] = 63;
            activeLine[ReferenceAttribute.CopyFunction(33192)] = 64;
            activeLine[ReferenceAttribute.CopyFunction(32514)] = 65;
            activeLine[ReferenceAttribute.CopyFunction(32517)] = 66;
            activeLine[ReferenceAttribute.CopyFunction(32520)] = 67;
            activeLine[ReferenceAttribute.CopyFunction(30634)] = 68;
            activeLine[ReferenceAttribute.CopyFunction(32523)] = 69;
            activeLine[ReferenceAttribute.CopyFunction(32526)] = 70;
            activeLine[ReferenceAttribute.CopyFunction(31032)] = 71;
            activeLine[ReferenceAttribute.CopyFunction(32529)] = 72;
            activeLine[ReferenceAttribute.CopyFunction(32532)] = 73;
            activeLine[ReferenceAttribute.CopyFunction(32535)] = 74;
            activeLine[ReferenceAttribute.CopyFunction(32538)] = 75;
            activeLine[ReferenceAttribute.CopyFunction(32541)] = 76;
            activeLine[ReferenceAttribute.CopyFunction(32544)] = 77;
            activeLine[ReferenceAttribute.CopyFunction(32547)] = 78;
            activeLine[ReferenceAttribute.CopyFunction(32550)] = 79;
            activeLine[ReferenceAttribute.CopyFunction(32553)] = 80;
            activeLine[ReferenceAttribute.CopyFunction(32556)] = 81;
            activeLine[ReferenceAttribute.CopyFunction(32559)] = 82;
            activeLine[ReferenceAttribute.CopyFunction(32562)] = 83;
            activeLine[ReferenceAttribute.CopyFunction(32565)] = 84;
            activeLine[ReferenceAttribute.CopyFunction(32568)] = 85;
            activeLine[ReferenceAttribute.CopyFunction(32571)] = 86;
            activeLine[ReferenceAttribute.CopyFunction(32574)] = 87;
            activeLine[ReferenceAttribute.CopyFunction(32577)] = 88;
            activeLine[ReferenceAttribute.CopyFunction(32580)] = 89;
            activeLine[ReferenceAttribute.CopyFunction(32583)] = 90;
            activeLine[ReferenceAttribute.CopyFunction(32586)] = 91;
            activeLine[ReferenceAttribute.CopyFunction(32605)] = 92;
            activeLine[ReferenceAttribute.CopyFunction(32612)] = 93;
            activeLine[ReferenceAttribute.CopyFunction(32633)] = 94;
            // First use of argument 33004, giving 95. The same argument is passed again for 97,
            // 109, 111, 112, 117 and 125, seven writes in all. With equal strings for an equal
            // argument, each write replaces the one before. After the method finishes that key
            // holds 125, and those seven lines add up to a single dictionary entry.
            activeLine[ReferenceAttribute.CopyFunction(33004)] = 95;
            activeLine[ReferenceAttribute.CopyFunction(38978)] = 96;
            // Second write with 33004. The indexer replaces 95 with 97 for the existing key,
            // whereas Dictionary.Add would throw ArgumentException on a key already present. The
            // indexer is what lets the repeated arguments through without stopping the method.
            activeLine[ReferenceAttribute.CopyFunction(33004)] = 97;
            activeLine[ReferenceAttribute.CopyFunction(33017)] = 98;
            activeLine[ReferenceAttribute.CopyFunction(32725)] = 99;
            activeLine[ReferenceAttribute.CopyFunction(33046)] = 100;
            activeLine[ReferenceAttribute.CopyFunction(33127)] = 101;
            activeLine[ReferenceAttribute.CopyFunction(32924)] = 102;
            activeLine[ReferenceAttribute.CopyFunction(32937)] = 103;
            activeLine[ReferenceAttribute.CopyFunction(33214)] = 104;
            activeLine[ReferenceAttribute.CopyFunction(33144)] = 105;
            activeLine[ReferenceAttribute.CopyFunction(34238)] = 106;
            activeLine[ReferenceAttribute.CopyFunction(32845)] = 107;
            activeLine[ReferenceAttribute.CopyFunction(33446)] = 108;
            // Third write with 33004, moving the key from 97 to 109. The entries between 97 and
            // 109 use other arguments, so they are unaffected and keep their own numbers.
            activeLine[ReferenceAttribute.CopyFunction(33004)] = 109;
            activeLine[ReferenceAttribute.CopyFunction(34351)] = 110;
            // The fourth and fifth writes with 33004 come on back-to-back lines, setting 110's
            // neighbours 111 and then 112. Only the second of the pair survives even briefly,
            // because nothing reads the dictionary between them inside this method.
            activeLine[ReferenceAttribute.CopyFunction(33004)] = 111;
            activeLine[ReferenceAttribute.CopyFunction(33004)] = 112;
            activeLine[ReferenceAttribute.CopyFunction(32495)] = 113;
            activeLine[ReferenceAttribute.CopyFunction(32000)] = 114;
            activeLine[ReferenceAttribute.CopyFunction(32793)] = 115;
            activeLine[ReferenceAttribute.CopyFunction(33071)] = 116;
            // Sixth write with 33004, setting the key to 117. It is not yet final, because one
            // more write with the same argument follows.
            activeLine[ReferenceAttribute.CopyFunction(33004)] = 117;
            activeLine[ReferenceAttribute.CopyFunction(32911)] = 118;
            activeLine[ReferenceAttribute.CopyFunction(33379)] = 119;
            activeLine[ReferenceAttribute.CopyFunction(33235)] = 120;
            activeLine[ReferenceAttribute.CopyFunction(33599)] = 121;
            activeLine[ReferenceAttribute.CopyFunction(34703)] = 122;
            activeLine[ReferenceAttribute.CopyFunction(32872)] = 123;
            activeLine[ReferenceAttribute.CopyFunction(33524)] = 124;
            // Last write with 33004. Its value, 125, is the one a lookup on that string returns,
            // so 95, 97, 109, 111, 112 and 117 never appear as values.
            activeLine[ReferenceAttribute.CopyFunction(33004)] = 125;
            activeLine[ReferenceAttribute.CopyFunction(34816)] = 126;
            activeLine[ReferenceAttribute.CopyFunction(34332)] = 127;
            activeLine[ReferenceAttribute.CopyFunction(32654)] = 128;
            activeLine[ReferenceAttribute.CopyFunction(32675)] = 129;
            activeLine[ReferenceAttribute.CopyFunction(32684)] = 130;
            activeLine[ReferenceAttribute.CopyFunction(32753)] = 131;
            activeLine[ReferenceAttribute.CopyFunction(32718)] = 132;
            activeLine[ReferenceAttribute.CopyFunction(33704)] = 133;
            activeLine[ReferenceAttribute.CopyFunction(32738)] = 134;
            activeLine[ReferenceAttribute.CopyFunction(33289)] = 135;
            activeLine[ReferenceAttribute.CopyFunction(33880)] = 136;
            activeLine[ReferenceAttribute.CopyFunction(33397)] = 137;
            activeLine[ReferenceAttribute.CopyFunction(32818)] = 138;
            activeLine[ReferenceAttribute.CopyFunction(33573)] = 139;
            // Second write with 32098. It overwrites the 13 set near the top, so a lookup on that
            // string returns 140. A caller that searches the values for 13 will not find it.
            activeLine[ReferenceAttribute.CopyFunction(32098)] = 140;
            activeLine[ReferenceAttribute.CopyFunction(33797)] = 141;
            activeLine[ReferenceAttribute.CopyFunction(33246)] = 142;
            activeLine[ReferenceAttribute.CopyFunction(33723)] = 143;
            activeLine[ReferenceAttribute.CopyFunction(33640)] = 144;
            activeLine[ReferenceAttribute.CopyFunction(33774)] = 145;
            activeLine[ReferenceAttribute.CopyFunction(33853)] = 146;
            activeLine[ReferenceAttribute.CopyFunction(33203)] = 147;
            activeLine[ReferenceAttribute.CopyFunction(33594)] = 148;
            activeLine[ReferenceAttribute.CopyFunction(32985)] = 149;
            activeLine[ReferenceAttribute.CopyFunction(32956)] = 150;
            activeLine[ReferenceAttribute.CopyFunction(33315)] = 151;
            activeLine[ReferenceAttribute.CopyFunction(33550)] = 152;
            activeLine[ReferenceAttribute.CopyFunction(33451)] = 153;
            activeLine[ReferenceAttribute.CopyFunction(33098)] = 154;
            activeLine[ReferenceAttribute.CopyFunction(33670)] = 155;
            activeLine[ReferenceAttribute.CopyFunction(33625)] = 156;
            activeLine[ReferenceAttribute.CopyFunction(33747)] = 157;
            activeLine[ReferenceAttribute.CopyFunction(33167)] = 158;
            activeLine[ReferenceAttribute.CopyFunction(33954)] = 159;
            activeLine[ReferenceAttribute.CopyFunction(33899)] = 160;
            activeLine[ReferenceAttribute.CopyFunction(33912)] = 161;
            activeLine[ReferenceAttribute.CopyFunction(33978)] = 162;
            activeLine[ReferenceAttribute.CopyFunction(33935)] = 163;
            activeLine[ReferenceAttribute.CopyFunction(33967)] = 164;
            activeLine[ReferenceAttribute.CopyFunction(33392)] = 165;
            activeLine[ReferenceAttribute.CopyFunction(33991)] = 166;
            activeLine[ReferenceAttribute.CopyFunction(34063)] = 167;
            activeLine[ReferenceAttribute.CopyFunction(34008)] = 168;
            activeLine[ReferenceAttribute.CopyFunction(34021)] = 169;
            activeLine[ReferenceAttribute.CopyFunction(34044)] = 170;
            activeLine[ReferenceAttribute.CopyFunction(34131)] = 171;
            activeLine[ReferenceAttribute.CopyFunction(34076)] = 172;
            activeLine[ReferenceAttribute.CopyFunction(34089)] = 173;
            activeLine[ReferenceAttribute.CopyFunction(34112)] = 174;
            activeLine[ReferenceAttribute.CopyFunction(33618)] = 175;
            activeLine[ReferenceAttribute.CopyFunction(34144)] = 176;
            activeLine[ReferenceAttribute.CopyFunction(34212)] = 177;
            activeLine[ReferenceAttribute.CopyFunction(34157)] = 178;
            activeLine[ReferenceAttribute.CopyFunction(34170)] = 179;
            activeLine[ReferenceAttribute.CopyFunction(34225)] = 180;
            activeLine[ReferenceAttribute.CopyFunction(34193)] = 181;
            activeLine[ReferenceAttribute.CopyFunction(33836)] = 182;
            activeLine[ReferenceAttribute.CopyFunction(33433)] = 183;
            activeLine[ReferenceAttribute.CopyFunction(34306)] = 184;
            activeLine[ReferenceAttribute.CopyFunction(34251)] = 185;
            activeLine[ReferenceAttribute.CopyFunction(34264)] = 186;
            activeLine[ReferenceAttribute.CopyFunction(34287)] = 187;
            activeLine[ReferenceAttribute.CopyFunction(34319)] = 188;
            activeLine[ReferenceAttribute.CopyFunction(33659)] = 189;
            activeLine[ReferenceAttribute.CopyFunction(33529)] = 190;
            activeLine[ReferenceAttribute.CopyFunction(34419)] = 191;
            activeLine[ReferenceAttribute.CopyFunction(34364)] = 192;
            activeLine[ReferenceAttribute.CopyFunction(34377)] = 193;
            activeLine[ReferenceAttribute.CopyFunction(34443)] = 194;
            activeLine[ReferenceAttribute.CopyFunction(34400)] = 195;
            activeLine[ReferenceAttribute.CopyFunction(34432)] = 196;
            activeLine[ReferenceAttribute.CopyFunction(33476)] = 197;
            activeLine[ReferenceAttribute.CopyFunction(34456)] = 198;
            activeLine[ReferenceAttribute.CopyFunction(34528)] = 199;
            activeLine[ReferenceAttribute.CopyFunction(34473)] = 200;
            activeLine[ReferenceAttribute.CopyFunction(34486)] = 201;
            activeLine[ReferenceAttribute.CopyFunction(34509)] = 202;
            activeLine[ReferenceAttribute.CopyFunction(34596)] = 203;
            activeLine[ReferenceAttribute.CopyFunction(34541)] = 204;
            activeLine[ReferenceAttribute.CopyFunction(34554)] = 205;
            activeLine[ReferenceAttribute.CopyFunction(34577)] = 206;
            activeLine[ReferenceAttribute.CopyFunction(33829)] = 207;
            activeLine[ReferenceAttribute.CopyFunction(34609)] = 208;
            activeLine[ReferenceAttribute.CopyFunction(34677)] = 209;
            activeLine[ReferenceAttribute.CopyFunction(34622)] = 210;
            activeLine[ReferenceAttribute.CopyFunction(34635)] = 211;
            activeLine[ReferenceAttribute.CopyFunction(34690)] = 212;
            activeLine[ReferenceAttribute.CopyFunction(34658)] = 213;
            activeLine[ReferenceAttribute.CopyFunction(33691)] = 214;
            activeLine[ReferenceAttribute.CopyFunction(33511)] = 215;
            activeLine[ReferenceAttribute.CopyFunction(34771)] = 216;
            activeLine[ReferenceAttribute.CopyFunction(34716)] = 217;
            activeLine[ReferenceAttribute.CopyFunction(34729)] = 218;
            activeLine[ReferenceAttribute.CopyFunction(34752)] = 219;
            activeLine[ReferenceAttribute.CopyFunction(34784)] = 220;
            activeLine[ReferenceAttribute.CopyFunction(33736)] = 221;
            // Last entry, giving 222, the highest number used, so every stored value lies between
            // 0 and 222. With equal strings for equal arguments, 7 of the 223 writes land on
            // existing keys: six extra for 33004 and one extra for 32098. The table then ends with
            // at most 216 keys, and fewer if distinct arguments happen to yield the same string.
            // The numbers 13, 95, 97, 109, 111, 112 and 117 are missing from its values, so the
            // values have gaps even though they were handed out without skipping.
            activeLine[ReferenceAttribute.CopyFunction(34797)] = 222;
        }
    }
}
