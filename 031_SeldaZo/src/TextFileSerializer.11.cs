/*
 * Builds a table that maps text keys to the integer codes 0 through 222 and stores it in the
 * static field containerInstance, so a caller can turn a string into a small index with one
 * dictionary lookup. Each key comes from StubSettings.RegisterTemplate, called with an integer
 * argument. The code a key gets is set by the position of its line, not by the argument.
 * SearchAction replaces any earlier table each time it runs. Because entries are written with the
 * indexer, a key produced more than once keeps the code from its last write.
 */
using System.Collections.Generic;
namespace SeldaZo
{
    internal partial class TextFileSerializer : AspectOptions
    {
        /// <summary>
        /// Takes no input and returns nothing; its whole effect is the new dictionary left in
        /// containerInstance. The method is static, so it fills one field shared by every instance
        /// of the class. Code that reads codes from containerInstance before this runs sees
        /// whatever the field held before, not this table.
        /// </summary>
        static void SearchAction()
        {
            // A fresh dictionary with the default string comparer, so key matching is ordinal and
            // case-sensitive: two keys that differ only in letter case get separate entries. The
            // field is assigned a new object before filling, so the old table is dropped whole
            // rather than merged, and no entry from a previous call survives.
            containerInstance = new Dictionary<string, int>();
            // Each line passes one integer argument to RegisterTemplate, uses the returned string
            // as the key and stores the next code as its value. The indexer is used instead of
            // Add, so a duplicate key overwrites the old value instead of throwing
            // ArgumentException. A null key would still make the indexer throw
            // ArgumentNullException and stop the fill partway, keeping the entries already written
            // and leaving every later code absent.
            containerInstance[StubSettings.RegisterTemplate(31891)] = 0;
            containerInstance[StubSettings.RegisterTemplate(31902)] = 1;
            containerInstance[StubSettings.RegisterTemplate(31915)] = 2;
            containerInstance[StubSettings.RegisterTemplate(31932)] = 3;
            containerInstance[StubSettings.RegisterTemplate(31953)] = 4;
            containerInstance[StubSettings.RegisterTemplate(31966)] = 5;
            containerInstance[StubSettings.RegisterTemplate(31981)] = 6;
            // The arguments do not rise in step with the codes, and this one jumps ahead of its
            // neighbours. The code is still 7 because only the line's position decides it. Moving
            // a line therefore renumbers that key, and where keys collide it can also change which
            // code survives.
            containerInstance[StubSettings.RegisterTemplate(32770)] = 7;
            containerInstance[StubSettings.RegisterTemplate(32021)] = 8;
            containerInstance[StubSettings.RegisterTemplate(32040)] = 9;
            containerInstance[StubSettings.RegisterTemplate(32061)] = 10;
            containerInstance[StubSettings.RegisterTemplate(32078)] = 11;
            containerInstance[StubSettings.RegisterTemplate(32087)] = 12;
            containerInstance[StubSettings.RegisterTemplate(32098)] = 13;
            containerInstance[StubSettings.RegisterTemplate(32111)] = 14;
            containerInstance[StubSettings.RegisterTemplate(32124)] = 15;
            containerInstance[StubSettings.RegisterTemplate(32135)] = 16;
            containerInstance[StubSettings.RegisterTemplate(32144)] = 17;
            containerInstance[StubSettings.RegisterTemplate(32151)] = 18;
            containerInstance[StubSettings.RegisterTemplate(32158)] = 19;
            containerInstance[StubSettings.RegisterTemplate(32169)] = 20;
            containerInstance[StubSettings.RegisterTemplate(32178)] = 21;
            containerInstance[StubSettings.RegisterTemplate(32187)] = 22;
            containerInstance[StubSettings.RegisterTemplate(32194)] = 23;
            containerInstance[StubSettings.RegisterTemplate(32205)] = 24;
            containerInstance[StubSettings.RegisterTemplate(32216)] = 25;
            containerInstance[StubSettings.RegisterTemplate(32225)] = 26;
            containerInstance[StubSettings.RegisterTemplate(32236)] = 27;
            containerInstance[StubSettings.RegisterTemplate(32255)] = 28;
            containerInstance[StubSettings.RegisterTemplate(32264)] = 29;
            containerInstance[StubSettings.RegisterTemplate(32275)] = 30;
            containerInstance[StubSettings.RegisterTemplate(32290)] = 31;
            containerInstance[StubSettings.RegisterTemplate(32307)] = 32;
            containerInstance[StubSettings.RegisterTemplate(32312)] = 33;
            // From here the arguments step by three for a stretch. Nothing in this method depends
            // on that spacing; only the number on the right of each line is what a lookup returns.
            containerInstance[StubSettings.RegisterTemplate(32315)] = 34;
            containerInstance[StubSettings.RegisterTemplate(32318)] = 35;
            containerInstance[StubSettings.RegisterTemplate(32321)] = 36;
            containerInstance[StubSettings.RegisterTemplate(32324)] = 37;
            containerInstance[StubSettings.RegisterTemplate(32327)] = 38;
            containerInstance[StubSettings.RegisterTemplate(32330)] = 39;
            // This argument is far below the ones around it but goes through the same call. The
            // key it yields depends on RegisterTemplate alone, and its code is 40 whatever that
            // key turns out to be.
            containerInstance[StubSettings.RegisterTemplate(166)] = 40;
            containerInstance[StubSettings.RegisterTemplate(32333)] = 41;
            containerInstance[StubSettings.RegisterTemplate(32336)] = 42;
            containerInstance[StubSettings.RegisterTemplate(32339)] = 43;
            containerInstance[StubSettings.RegisterTemplate(32342)] = 44;
            containerInstance[StubSettings.RegisterTemplate(32345)] = 45;
            containerInstance[StubSettings.RegisterTemplate(32348)] = 46;
            containerInstance[StubSettings.RegisterTemplate(32351)] = 47;
            containerInstance[StubSettings.RegisterTemplate(32354)] = 48;
            containerInstance[StubSettings.RegisterTemplate(32357)] = 49;
            containerInstance[StubSettings.RegisterTemplate(32360)] = 50;
            containerInstance[StubSettings.RegisterTemplate(32363)] = 51;
            containerInstance[StubSettings.RegisterTemplate(32366)] = 52;
            containerInstance[StubSettings.RegisterTemplate(32369)] = 53;
            // Another argument well below its neighbours. As at code 40, the stored value is
            // simply 54, the next code in sequence.
            containerInstance[StubSettings.RegisterTemplate(163)] = 54;
            containerInstance[StubSettings.RegisterTemplate(32372)] = 55;
            containerInstance[StubSettings.RegisterTemplate(32375)] = 56;
            containerInstance[StubSettings.RegisterTemplate(32378)] = 57;
            containerInstance[StubSettings.RegisterTemplate(32381)] = 58;
            containerInstance[StubSettings.RegisterTemplate(32384)] = 59;
            containerInstance[StubSettings.RegisterTemplate(32407)] = 60;
            containerInstance[StubSettings.RegisterTemplate(32426)] = 61;
            containerInstance[StubSettings.RegisterTemplate(32451)] = 62;
            containerInstance[StubSettings.RegisterTemplate(32474)] = 63;
            containerInstance[StubSettings.RegisterTemplate(33192)] = 64;
            containerInstance[StubSettings.RegisterTemplate(32514)] = 65;
            containerInstance[StubSettings.RegisterTemplate(32517)] = 66;
            containerInstance[StubSettings.RegisterTemplate(32520)] = 67;
            containerInstance[StubSettings.RegisterTemplate(30634)] = 68;
            containerInstance[StubSettings.RegisterTemplate(32523)] = 69;
            containerInstance[StubSettings.RegisterTemplate(32526)] = 70;
            containerInstance[StubSettings.RegisterTemplate(31032)] = 71;
            containerInstance[StubSettings.RegisterTemplate(32529)] = 72;
            containerInstance[StubSettings.RegisterTemplate(32532)] = 73;
            containerInstance[StubSettings.RegisterTemplate(32535)] = 74;
            containerInstance[StubSettings.RegisterTemplate(32538)] = 75;
            containerInstance[StubSettings.RegisterTemplate(32541)] = 76;
            containerInstance[StubSettings.RegisterTemplate(32544)] = 77;
            containerInstance[StubSettings.RegisterTemplate(32547)] = 78;
            containerInstance[StubSettings.RegisterTemplate(32550)] = 79;
            containerInstance[StubSettings.RegisterTemplate(32553)] = 80;
            containerInstance[StubSettings.RegisterTemplate(32556)] = 81;
            containerInstance[StubSettings.RegisterTemplate(32559)] = 82;
            containerInstance[StubSettings.RegisterTemplate(32562)] = 83;
            containerInstance[StubSettings.RegisterTemplate(32565)] = 84;
            containerInstance[StubSettings.RegisterTemplate(32568)] = 85;
            containerInstance[StubSettings.RegisterTemplate(32571)] = 86;
            containerInstance[StubSettings.RegisterTemplate(32574)] = 87;
            containerInstance[StubSettings.RegisterTemplate(32577)] = 88;
            containerInstance[StubSettings.RegisterTemplate(32580)] = 89;
            containerInstance[StubSettings.RegisterTemplate(32583)] = 90;
            containerInstance[StubSettings.RegisterTemplate(32586)] = 91;
            containerInstance[StubSettings.RegisterTemplate(32605)] = 92;
            containerInstance[StubSettings.RegisterTemplate(32612)] = 93;
            containerInstance[StubSettings.RegisterTemplate(32633)] = 94;
            // The argument 33004 is passed here and again for codes 97, 109, 111, 112, 117 and
            // 125. If RegisterTemplate returns the same string for the same argument, each later
            // write replaces the earlier one, so that key ends up mapped to 125. Codes 95, 97,
            // 109, 111, 112 and 117 would then not be the value of any key.
            containerInstance[StubSettings.RegisterTemplate(33004)] = 95;
            containerInstance[StubSettings.RegisterTemplate(38978)] = 96;
            // Second use of 33004. Under the same condition, this write replaces the 95 stored two
            // lines above with 97 and does not add an entry, so the dictionary's count stays the
            // same.
            containerInstance[StubSettings.RegisterTemplate(33004)] = 97;
            containerInstance[StubSettings.RegisterTemplate(33017)] = 98;
            containerInstance[StubSettings.RegisterTemplate(32725)] = 99;
            containerInstance[StubSettings.RegisterTemplate(33046)] = 100;
            containerInstance[StubSettings.RegisterTemplate(33127)] = 101;
            containerInstance[StubSettings.RegisterTemplate(32924)] = 102;
            containerInstance[StubSettings.RegisterTemplate(32937)] = 103;
            containerInstance[StubSettings.RegisterTemplate(33214)] = 104;
            containerInstance[StubSettings.RegisterTemplate(33144)] = 105;
            containerInstance[StubSettings.RegisterTemplate(34238)] = 106;
            containerInstance[StubSettings.RegisterTemplate(32845)] = 107;
            containerInstance[StubSettings.RegisterTemplate(33446)] = 108;
            // Third use of 33004. If the keys match, 109 overwrites 97, and the value keeps moving
            // as the later repeats are reached.
            containerInstance[StubSettings.RegisterTemplate(33004)] = 109;
            containerInstance[StubSettings.RegisterTemplate(34351)] = 110;
            containerInstance[StubSettings.RegisterTemplate(33004)] = 111;
            // Two uses of 33004 in a row. If they produce the same key, 111 is replaced by 112
            // immediately and is never visible to a lookup.
            containerInstance[StubSettings.RegisterTemplate(33004)] = 112;
            containerInstance[StubSettings.RegisterTemplate(32495)] = 113;
            containerInstance[StubSettings.RegisterTemplate(32000)] = 114;
            containerInstance[StubSettings.RegisterTemplate(32793)] = 115;
            containerInstance[StubSettings.RegisterTemplate(33071)] = 116;
            containerInstance[StubSettings.RegisterTemplate(33004)] = 117;
            containerInstance[StubSettings.RegisterTemplate(32911)] = 118;
            containerInstance[StubSettings.RegisterTemplate(33379)] = 119;
            containerInstance[StubSettings.RegisterTemplate(33235)] = 120;
            containerInstance[StubSettings.RegisterTemplate(33599)] = 121;
            containerInstance[StubSettings.RegisterTemplate(34703)] = 122;
            containerInstance[StubSettings.RegisterTemplate(32872)] = 123;
            containerInstance[StubSettings.RegisterTemplate(33524)] = 124;
            // Last write for argument 33004. If equal arguments give one key, a lookup of that key
            // returns 125. Moving this line above the write for 117 would leave 117 as the final
            // value instead.
            containerInstance[StubSettings.RegisterTemplate(33004)] = 125;
            containerInstance[StubSettings.RegisterTemplate(34816)] = 126;
            containerInstance[StubSettings.RegisterTemplate(34332)] = 127;
            containerInstance[StubSettings.RegisterTemplate(32654)] = 128;
            containerInstance[StubSettings.RegisterTemplate(32675)] = 129;
            containerInstance[StubSettings.RegisterTemplate(32684)] = 130;
            containerInstance[StubSettings.RegisterTemplate(32753)] = 131;
            containerInstance[StubSettings.RegisterTemplate(32718)] = 132;
            containerInstance[StubSettings.RegisterTemplate(33704)] = 133;
            containerInstance[StubSettings.RegisterTemplate(32738)] = 134;
            containerInstance[StubSettings.RegisterTemplate(33289)] = 135;
            containerInstance[StubSettings.RegisterTemplate(33880)] = 136;
            containerInstance[StubSettings.RegisterTemplate(33397)] = 137;
            containerInstance[StubSettings.RegisterTemplate(32818)] = 138;
            containerInstance[StubSettings.RegisterTemplate(33573)] = 139;
            // 32098 was already passed for code 13. If equal arguments give equal keys, this write
            // moves that key to 140 and code 13 drops out of the table. The dictionary then ends
            // with fewer than 223 entries, one fewer for each key that repeats.
            containerInstance[StubSettings.RegisterTemplate(32098)] = 140;
            containerInstance[StubSettings.RegisterTemplate(33797)] = 141;
            containerInstance[StubSettings.RegisterTemplate(33246)] = 142;
            containerInstance[StubSettings.RegisterTemplate(33723)] = 143;
            containerInstance[StubSettings.RegisterTemplate(33640)] = 144;
            containerInstance[StubSettings.RegisterTemplate(33774)] = 145;
            containerInstance[StubSettings.RegisterTemplate(33853)] = 146;
            containerInstance[StubSettings.RegisterTemplate(33203)] = 147;
            containerInstance[StubSettings.RegisterTemplate(33594)] = 148;
            containerInstance[StubSettings.RegisterTemplate(32985)] = 149;
            containerInstance[StubSettings.RegisterTemplate(32956)] = 150;
            containerInstance[StubSettings.RegisterTemplate(33315)] = 151;
            containerInstance[StubSettings.RegisterTemplate(33550)] = 152;
            containerInstance[StubSettings.RegisterTemplate(33451)] = 153;
            containerInstance[StubSettings.RegisterTemplate(33098)] = 154;
            containerInstance[StubSettings.RegisterTemplate(33670)] = 155;
            containerInstance[StubSettings.RegisterTemplate(33625)] = 156;
            containerInstance[StubSettings.RegisterTemplate(33747)] = 157;
            containerInstance[StubSettings.RegisterTemplate(33167)] = 158;
            containerInstance[StubSettings.RegisterTemplate(33954)] = 159;
            containerInstance[StubSettings.RegisterTemplate(33899)] = 160;
            containerInstance[StubSettings.RegisterTemplate(33912)] = 161;
            containerInstance[StubSettings.RegisterTemplate(33978)] = 162;
            containerInstance[StubSettings.RegisterTemplate(33935)] = 163;
            containerInstance[StubSettings.RegisterTemplate(33967)] = 164;
            // Codes continue in order regardless of how the arguments jump. Strings that none of
            // these calls produce have no entry: reading them through the indexer throws
            // KeyNotFoundException, while TryGetValue returns false and leaves the out value at
            // zero, which is also the real code of the first key.
            containerInstance[StubSettings.RegisterTemplate(33392)] = 165;
            containerInstance[StubSettings.RegisterTemplate(33991)] = 166;
            containerInstance[StubSettings.RegisterTemplate(34063)] = 167;
            containerInstance[StubSettings.RegisterTemplate(34008)] = 168;
            containerInstance[StubSettings.RegisterTemplate(34021)] = 169;
            containerInstance[StubSettings.RegisterTemplate(34044)] = 170;
            containerInstance[StubSettings.RegisterTemplate(34131)] = 171;
            containerInstance[StubSettings.RegisterTemplate(34076)] = 172;
            containerInstance[StubSettings.RegisterTemplate(34089)] = 173;
            containerInstance[StubSettings.RegisterTemplate(34112)] = 174;
            containerInstance[StubSettings.RegisterTemplate(33618)] = 175;
            containerInstance[StubSettings.RegisterTemplate(34144)] = 176;
            containerInstance[StubSettings.RegisterTemplate(34212)] = 177;
            containerInstance[StubSettings.RegisterTemplate(34157)] = 178;
            containerInstance[StubSettings.RegisterTemplate(34170)] = 179;
            containerInstance[StubSettings.RegisterTemplate(34225)] = 180;
            containerInstance[StubSettings.RegisterTemplate(34193)] = 181;
            containerInstance[StubSettings.RegisterTemplate(33836)] = 182;
            containerInstance[StubSettings.RegisterTemplate(33433)] = 183;
            containerInstance[StubSettings.RegisterTemplate(34306)] = 184;
            containerInstance[StubSettings.RegisterTemplate(34251)] = 185;
            containerInstance[StubSettings.RegisterTemplate(34264)] = 186;
            containerInstance[StubSettings.RegisterTemplate(34287)] = 187;
            containerInstance[StubSettings.RegisterTemplate(34319)] = 188;
            containerInstance[StubSettings.RegisterTemplate(33659)] = 189;
            // Codes keep increasing by one per line down to the end. The numeric order of the
            // arguments has no bearing on the codes, so there is no need to keep the arguments
            // sorted when adding or editing lines.
            containerInstance[StubSettings.RegisterTemplate(33529)] = 190;
            containerInstance[StubSettings.RegisterTemplate(34419)] = 191;
            containerInstance[StubSettings.RegisterTemplate(34364)] = 192;
            containerInstance[StubSettings.RegisterTemplate(34377)] = 193;
            containerInstance[StubSettings.RegisterTemplate(34443)] = 194;
            containerInstance[StubSettings.RegisterTemplate(34400)] = 195;
            containerInstance[StubSettings.RegisterTemplate(34432)] = 196;
            containerInstance[StubSettings.RegisterTemplate(33476)] = 197;
            containerInstance[StubSettings.RegisterTemplate(34456)] = 198;
            containerInstance[StubSettings.RegisterTemplate(34528)] = 199;
            containerInstance[StubSettings.RegisterTemplate(34473)] = 200;
            containerInstance[StubSettings.RegisterTemplate(34486)] = 201;
            containerInstance[StubSettings.RegisterTemplate(34509)] = 202;
            containerInstance[StubSettings.RegisterTemplate(34596)] = 203;
            containerInstance[StubSettings.RegisterTemplate(34541)] = 204;
            containerInstance[StubSettings.RegisterTemplate(34554)] = 205;
            containerInstance[StubSettings.RegisterTemplate(34577)] = 206;
            containerInstance[StubSettings.RegisterTemplate(33829)] = 207;
            containerInstance[StubSettings.RegisterTemplate(34609)] = 208;
            containerInstance[StubSettings.RegisterTemplate(34677)] = 209;
            containerInstance[StubSettings.RegisterTemplate(34622)] = 210;
            containerInstance[StubSettings.RegisterTemplate(34635)] = 211;
            containerInstance[StubSettings.RegisterTemplate(34690)] = 212;
            containerInstance[StubSettings.RegisterTemplate(34658)] = 213;
            containerInstance[StubSettings.RegisterTemplate(33691)] = 214;
            containerInstance[StubSettings.RegisterTemplate(33511)] = 215;
            containerInstance[StubSettings.RegisterTemplate(34771)] = 216;
            containerInstance[StubSettings.RegisterTemplate(34716)] = 217;
            containerInstance[StubSettings.RegisterTemplate(34729)] = 218;
            containerInstance[StubSettings.RegisterTemplate(34752)] = 219;
            containerInstance[StubSettings.RegisterTemplate(34784)] = 220;
            containerInstance[StubSettings.RegisterTemplate(33736)] = 221;
            // Final entry. Code 222 is the highest, so every value in the table lies between 0 and
            // 222, with gaps wherever a repeated key was overwritten. A new key added after this
            // line would take 223 without changing any existing code, while inserting one earlier
            // would shift the codes of every line below it.
            containerInstance[StubSettings.RegisterTemplate(34797)] = 222;
        }
    }
}
