/*
 * Builds a new lookup table in the static field queryDisposed that maps strings returned by
 * FormInvoker.ViewDomain to integers. ShowXmlFile takes no input and replaces the whole dictionary
 * on each call. It fills the dictionary with one indexer assignment per entry, so code that reads
 * queryDisposed finds the entries only after this method has run. Each value equals the
 * statement's position in the list, from 0 to 222, and does not follow the ViewDomain arguments,
 * which are not in ascending order. A key produced more than once keeps the value from its last
 * assignment and raises no error.
 */
using System.Collections.Generic;

namespace SeldaZo
{
    internal partial class FileFactory : MethodService
    {
        /// <summary>
        /// The method is static and parameterless, so its only effect is on class-level state.
        /// Calling it again drops the previous dictionary object, but any reference to that old
        /// object held elsewhere keeps the old contents.
        /// </summary>
        private static void ShowXmlFile()
        {
            // A new dictionary is created instead of clearing the old one, so no entry from an
            // earlier run survives. No comparer is passed, so the default string equality applies:
            // keys match by exact, case-sensitive character comparison.
            queryDisposed = new Dictionary<string, int>();
            // Assigning through the indexer adds the key if it is absent and replaces the value if
            // it is present, so duplicates never throw. Dictionary would throw
            // ArgumentNullException here if ViewDomain returned null.
            queryDisposed[FormInvoker.ViewDomain(31891)] = 0;
            queryDisposed[FormInvoker.ViewDomain(31902)] = 1;
            queryDisposed[FormInvoker.ViewDomain(31915)] = 2;
            queryDisposed[FormInvoker.ViewDomain(31932)] = 3;
            queryDisposed[FormInvoker.ViewDomain(31953)] = 4;
            queryDisposed[FormInvoker.ViewDomain(31966)] = 5;
            queryDisposed[FormInvoker.ViewDomain(31981)] = 6;
            queryDisposed[FormInvoker.ViewDomain(32770)] = 7;
            queryDisposed[FormInvoker.ViewDomain(32021)] = 8;
            queryDisposed[FormInvoker.ViewDomain(32040)] = 9;
            queryDisposed[FormInvoker.ViewDomain(32061)] = 10;
            queryDisposed[FormInvoker.ViewDomain(32078)] = 11;
            queryDisposed[FormInvoker.ViewDomain(32087)] = 12;
            // The argument 32098 is used again further down with value 140. If ViewDomain returns
            // the same string for the same argument, this key ends up mapped to 140, and no lookup
            // after the method finishes returns 13.
            queryDisposed[FormInvoker.ViewDomain(32098)] = 13;
            queryDisposed[FormInvoker.ViewDomain(32111)] = 14;
            queryDisposed[FormInvoker.ViewDomain(32124)] = 15;
            queryDisposed[FormInvoker.ViewDomain(32135)] = 16;
            queryDisposed[FormInvoker.ViewDomain(32144)] = 17;
            queryDisposed[FormInvoker.ViewDomain(32151)] = 18;
            queryDisposed[FormInvoker.ViewDomain(32158)] = 19;
            queryDisposed[FormInvoker.ViewDomain(32169)] = 20;
            queryDisposed[FormInvoker.ViewDomain(32178)] = 21;
            queryDisposed[FormInvoker.ViewDomain(32187)] = 22;
            queryDisposed[FormInvoker.ViewDomain(32194)] = 23;
            queryDisposed[FormInvoker.ViewDomain(32205)] = 24;
            queryDisposed[FormInvoker.ViewDomain(32216)] = 25;
            queryDisposed[FormInvoker.ViewDomain(32225)] = 26;
            queryDisposed[FormInvoker.ViewDomain(32236)] = 27;
            queryDisposed[FormInvoker.ViewDomain(32255)] = 28;
            queryDisposed[FormInvoker.ViewDomain(32264)] = 29;
            queryDisposed[FormInvoker.ViewDomain(32275)] = 30;
            queryDisposed[FormInvoker.ViewDomain(32290)] = 31;
            queryDisposed[FormInvoker.ViewDomain(32307)] = 32;
            queryDisposed[FormInvoker.ViewDomain(32312)] = 33;
            queryDisposed[FormInvoker.ViewDomain(32315)] = 34;
            queryDisposed[FormInvoker.ViewDomain(32318)] = 35;
            queryDisposed[FormInvoker.ViewDomain(32321)] = 36;
            queryDisposed[FormInvoker.ViewDomain(32324)] = 37;
            queryDisposed[FormInvoker.ViewDomain(32327)] = 38;
            queryDisposed[FormInvoker.ViewDomain(32330)] = 39;
            // The argument 166 breaks the pattern of nearby arguments, but that has no effect on
            // the value. The value is still 40 because it comes from the statement's position, not
            // from the argument.
            queryDisposed[FormInvoker.ViewDomain(166)] = 40;
            queryDisposed[FormInvoker.ViewDomain(32333)] = 41;
            queryDisposed[FormInvoker.ViewDomain(32336)] = 42;
            queryDisposed[FormInvoker.ViewDomain(32339)] = 43;
            queryDisposed[FormInvoker.ViewDomain(32342)] = 44;
            queryDisposed[FormInvoker.ViewDomain(32345)] = 45;
            queryDisposed[FormInvoker.ViewDomain(32348)] = 46;
            queryDisposed[FormInvoker.ViewDomain(32351)] = 47;
            queryDisposed[FormInvoker.ViewDomain(32354)] = 48;
            queryDisposed[FormInvoker.ViewDomain(32357)] = 49;
            queryDisposed[FormInvoker.ViewDomain(32360)] = 50;
            queryDisposed[FormInvoker.ViewDomain(32363)] = 51;
            queryDisposed[FormInvoker.ViewDomain(32366)] = 52;
            queryDisposed[FormInvoker.ViewDomain(32369)] = 53;
            // The argument 163 also falls outside the surrounding arguments. Its entry is distinct
            // from the one above only if ViewDomain(163) and ViewDomain(166) return different
            // strings.
            queryDisposed[FormInvoker.ViewDomain(163)] = 54;
            queryDisposed[FormInvoker.ViewDomain(32372)] = 55;
            queryDisposed[FormInvoker.ViewDomain(32375)] = 56;
            queryDisposed[FormInvoker.ViewDomain(32378)] = 57;
            queryDisposed[FormInvoker.ViewDomain(32381)] = 58;
            queryDisposed[FormInvoker.ViewDomain(32384)] = 59;
            queryDisposed[FormInvoker.ViewDomain(32407)] = 60;
            queryDisposed[FormInvoker.ViewDomain(32426)] = 61;
            queryDisposed[FormInvoker.ViewDomain(32451)] = 62;
            queryDisposed[FormInvoker.ViewDomain(32474)] = 63;
            queryDisposed[FormInvoker.ViewDomain(33192)] = 64;
            queryDisposed[FormInvoker.ViewDomain(32514)] = 65;
            queryDisposed[FormInvoker.ViewDomain(32517)] = 66;
            queryDisposed[FormInvoker.ViewDomain(32520)] = 67;
            // The arguments 30634 here and 31032 a few lines below are lower than their
            // neighbours. Each one still maps to the value of its own position, 68 and 71.
            queryDisposed[FormInvoker.ViewDomain(30634)] = 68;
            queryDisposed[FormInvoker.ViewDomain(32523)] = 69;
            queryDisposed[FormInvoker.ViewDomain(32526)] = 70;
            queryDisposed[FormInvoker.ViewDomain(31032)] = 71;
            queryDisposed[FormInvoker.ViewDomain(32529)] = 72;
            queryDisposed[FormInvoker.ViewDomain(32532)] = 73;
            queryDisposed[FormInvoker.ViewDomain(32535)] = 74;
            queryDisposed[FormInvoker.ViewDomain(32538)] = 75;
            queryDisposed[FormInvoker.ViewDomain(32541)] = 76;
            queryDisposed[FormInvoker.ViewDomain(32544)] = 77;
            queryDisposed[FormInvoker.ViewDomain(32547)] = 78;
            queryDisposed[FormInvoker.ViewDomain(32550)] = 79;
            queryDisposed[FormInvoker.ViewDomain(32553)] = 80;
            queryDisposed[FormInvoker.ViewDomain(32556)] = 81;
            queryDisposed[FormInvoker.ViewDomain(32559)] = 82;
            queryDisposed[FormInvoker.ViewDomain(32562)] = 83;
            queryDisposed[FormInvoker.ViewDomain(32565)] = 84;
            queryDisposed[FormInvoker.ViewDomain(32568)] = 85;
            queryDisposed[FormInvoker.ViewDomain(32571)] = 86;
            queryDisposed[FormInvoker.ViewDomain(32574)] = 87;
            queryDisposed[FormInvoker.ViewDomain(32577)] = 88;
            queryDisposed[FormInvoker.ViewDomain(32580)] = 89;
            queryDisposed[FormInvoker.ViewDomain(32583)] = 90;
            queryDisposed[FormInvoker.ViewDomain(32586)] = 91;
            queryDisposed[FormInvoker.ViewDomain(32605)] = 92;
            queryDisposed[FormInvoker.ViewDomain(32612)] = 93;
            queryDisposed[FormInvoker.ViewDomain(32633)] = 94;
            // This is the first of seven assignments that use argument 33004, with values 95, 97,
            // 109, 111, 112, 117 and 125. Each later assignment overwrites the one before it.
            queryDisposed[FormInvoker.ViewDomain(33004)] = 95;
            // Value 96 lies between two writes to the 33004 key. It keeps its own entry only if
            // ViewDomain(38978) yields a different string from ViewDomain(33004).
            queryDisposed[FormInvoker.ViewDomain(38978)] = 96;
            // This second write to the 33004 key replaces 95 with 97. Value 95 therefore cannot be
            // found through this key after the method returns.
            queryDisposed[FormInvoker.ViewDomain(33004)] = 97;
            queryDisposed[FormInvoker.ViewDomain(33017)] = 98;
            queryDisposed[FormInvoker.ViewDomain(32725)] = 99;
            queryDisposed[FormInvoker.ViewDomain(33046)] = 100;
            queryDisposed[FormInvoker.ViewDomain(33127)] = 101;
            queryDisposed[FormInvoker.ViewDomain(32924)] = 102;
            queryDisposed[FormInvoker.ViewDomain(32937)] = 103;
            queryDisposed[FormInvoker.ViewDomain(33214)] = 104;
            queryDisposed[FormInvoker.ViewDomain(33144)] = 105;
            queryDisposed[FormInvoker.ViewDomain(34238)] = 106;
            queryDisposed[FormInvoker.ViewDomain(32845)] = 107;
            queryDisposed[FormInvoker.ViewDomain(33446)] = 108;
            // This write replaces 97 with 109 on the 33004 key. The next two statements replace it
            // again with 111 and then 112.
            queryDisposed[FormInvoker.ViewDomain(33004)] = 109;
            queryDisposed[FormInvoker.ViewDomain(34351)] = 110;
            queryDisposed[FormInvoker.ViewDomain(33004)] = 111;
            queryDisposed[FormInvoker.ViewDomain(33004)] = 112;
            queryDisposed[FormInvoker.ViewDomain(32495)] = 113;
            queryDisposed[FormInvoker.ViewDomain(32000)] = 114;
            queryDisposed[FormInvoker.ViewDomain(32793)] = 115;
            queryDisposed[FormInvoker.ViewDomain(33071)] = 116;
            // The 33004 key is written a sixth time here, changing 112 to 117. One more write
            // follows further down.
            queryDisposed[FormInvoker.ViewDomain(33004)] = 117;
            queryDisposed[FormInvoker.ViewDomain(32911)] = 118;
            queryDisposed[FormInvoker.ViewDomain(33379)] = 119;
            queryDisposed[FormInvoker.ViewDomain(33235)] = 120;
            queryDisposed[FormInvoker.ViewDomain(33599)] = 121;
            queryDisposed[FormInvoker.ViewDomain(34703)] = 122;
            queryDisposed[FormInvoker.ViewDomain(32872)] = 123;
            queryDisposed[FormInvoker.ViewDomain(33524)] = 124;
            // This is the last write to the 33004 key, so 125 is the value it keeps. Removing this
            // line would leave 117 from the earlier write, and moving it above the line that
            // assigns 117 would leave 117 as well.
            queryDisposed[FormInvoker.ViewDomain(33004)] = 125;
            queryDisposed[FormInvoker.ViewDomain(34816)] = 126;
            queryDisposed[FormInvoker.ViewDomain(34332)] = 127;
            queryDisposed[FormInvoker.ViewDomain(32654)] = 128;
            queryDisposed[FormInvoker.ViewDomain(32675)] = 129;
            queryDisposed[FormInvoker.ViewDomain(32684)] = 130;
            queryDisposed[FormInvoker.ViewDomain(32753)] = 131;
            queryDisposed[FormInvoker.ViewDomain(32718)] = 132;
            queryDisposed[FormInvoker.ViewDomain(33704)] = 133;
            queryDisposed[FormInvoker.ViewDomain(32738)] = 134;
            queryDisposed[FormInvoker.ViewDomain(33289)] = 135;
            queryDisposed[FormInvoker.ViewDomain(33880)] = 136;
            queryDisposed[FormInvoker.ViewDomain(33397)] = 137;
            queryDisposed[FormInvoker.ViewDomain(32818)] = 138;
            queryDisposed[FormInvoker.ViewDomain(33573)] = 139;
            // This reuses the argument from the entry with value 13 and replaces that value with
            // 140. The final mapping for the key is 140, because this is the later statement.
            queryDisposed[FormInvoker.ViewDomain(32098)] = 140;
            queryDisposed[FormInvoker.ViewDomain(33797)] = 141;
            queryDisposed[FormInvoker.ViewDomain(33246)] = 142;
            queryDisposed[FormInvoker.ViewDomain(33723)] = 143;
            queryDisposed[FormInvoker.ViewDomain(33640)] = 144;
            queryDisposed[FormInvoker.ViewDomain(33774)] = 145;
            queryDisposed[FormInvoker.ViewDomain(33853)] = 146;
            queryDisposed[FormInvoker.ViewDomain(33203)] = 147;
            queryDisposed[FormInvoker.ViewDomain(33594)] = 148;
            // The values keep counting up by one per statement, and no value is skipped or
            // repeated in the list. The set of assigned values is exactly 0 through 222, although
            // seven of them are overwritten and cannot be looked up.
            queryDisposed[FormInvoker.ViewDomain(32985)] = 149;
            queryDisposed[FormInvoker.ViewDomain(32956)] = 150;
            queryDisposed[FormInvoker.ViewDomain(33315)] = 151;
            queryDisposed[FormInvoker.ViewDomain(33550)] = 152;
            queryDisposed[FormInvoker.ViewDomain(33451)] = 153;
            queryDisposed[FormInvoker.ViewDomain(33098)] = 154;
            queryDisposed[FormInvoker.ViewDomain(33670)] = 155;
            queryDisposed[FormInvoker.ViewDomain(33625)] = 156;
            queryDisposed[FormInvoker.ViewDomain(33747)] = 157;
            queryDisposed[FormInvoker.ViewDomain(33167)] = 158;
            queryDisposed[FormInvoker.ViewDomain(33954)] = 159;
            queryDisposed[FormInvoker.ViewDomain(33899)] = 160;
            queryDisposed[FormInvoker.ViewDomain(33912)] = 161;
            queryDisposed[FormInvoker.ViewDomain(33978)] = 162;
            queryDisposed[FormInvoker.ViewDomain(33935)] = 163;
            queryDisposed[FormInvoker.ViewDomain(33967)] = 164;
            queryDisposed[FormInvoker.ViewDomain(33392)] = 165;
            queryDisposed[FormInvoker.ViewDomain(33991)] = 166;
            queryDisposed[FormInvoker.ViewDomain(34063)] = 167;
            queryDisposed[FormInvoker.ViewDomain(34008)] = 168;
            queryDisposed[FormInvoker.ViewDomain(34021)] = 169;
            queryDisposed[FormInvoker.ViewDomain(34044)] = 170;
            queryDisposed[FormInvoker.ViewDomain(34131)] = 171;
            queryDisposed[FormInvoker.ViewDomain(34076)] = 172;
            queryDisposed[FormInvoker.ViewDomain(34089)] = 173;
            queryDisposed[FormInvoker.ViewDomain(34112)] = 174;
            queryDisposed[FormInvoker.ViewDomain(33618)] = 175;
            queryDisposed[FormInvoker.ViewDomain(34144)] = 176;
            queryDisposed[FormInvoker.ViewDomain(34212)] = 177;
            queryDisposed[FormInvoker.ViewDomain(34157)] = 178;
            // Two different arguments can still collide if ViewDomain turns them into equal
            // strings, and then the later statement wins as well. A new entry needs a value not
            // used above and an argument whose string is not already a key, or it silently
            // replaces an existing mapping.
            queryDisposed[FormInvoker.ViewDomain(34170)] = 179;
            queryDisposed[FormInvoker.ViewDomain(34225)] = 180;
            queryDisposed[FormInvoker.ViewDomain(34193)] = 181;
            queryDisposed[FormInvoker.ViewDomain(33836)] = 182;
            queryDisposed[FormInvoker.ViewDomain(33433)] = 183;
            queryDisposed[FormInvoker.ViewDomain(34306)] = 184;
            queryDisposed[FormInvoker.ViewDomain(34251)] = 185;
            queryDisposed[FormInvoker.ViewDomain(34264)] = 186;
            queryDisposed[FormInvoker.ViewDomain(34287)] = 187;
            queryDisposed[FormInvoker.ViewDomain(34319)] = 188;
            queryDisposed[FormInvoker.ViewDomain(33659)] = 189;
            queryDisposed[FormInvoker.ViewDomain(33529)] = 190;
            queryDisposed[FormInvoker.ViewDomain(34419)] = 191;
            queryDisposed[FormInvoker.ViewDomain(34364)] = 192;
            queryDisposed[FormInvoker.ViewDomain(34377)] = 193;
            queryDisposed[FormInvoker.ViewDomain(34443)] = 194;
            queryDisposed[FormInvoker.ViewDomain(34400)] = 195;
            queryDisposed[FormInvoker.ViewDomain(34432)] = 196;
            queryDisposed[FormInvoker.ViewDomain(33476)] = 197;
            queryDisposed[FormInvoker.ViewDomain(34456)] = 198;
            queryDisposed[FormInvoker.ViewDomain(34528)] = 199;
            queryDisposed[FormInvoker.ViewDomain(34473)] = 200;
            queryDisposed[FormInvoker.ViewDomain(34486)] = 201;
            queryDisposed[FormInvoker.ViewDomain(34509)] = 202;
            queryDisposed[FormInvoker.ViewDomain(34596)] = 203;
            // The values are literals, so inserting or removing a line does not renumber the
            // others. Code that relies on the values being contiguous would see a gap or a repeat
            // after such an edit.
            queryDisposed[FormInvoker.ViewDomain(34541)] = 204;
            queryDisposed[FormInvoker.ViewDomain(34554)] = 205;
            queryDisposed[FormInvoker.ViewDomain(34577)] = 206;
            queryDisposed[FormInvoker.ViewDomain(33829)] = 207;
            queryDisposed[FormInvoker.ViewDomain(34609)] = 208;
            queryDisposed[FormInvoker.ViewDomain(34677)] = 209;
            queryDisposed[FormInvoker.ViewDomain(34622)] = 210;
            // The final statement holds the highest value, 222, so the values span 0 to 222. The
            // dictionary holds at most 216 keys, because seven of the 223 assignments reuse an
            // argument already used: six for 33004 and one for 32098. There are fewer keys if
            // ViewDomain returns equal strings for different arguments.
            queryDisposed[FormInvoker.ViewDomain(34635)] = 211;
            queryDisposed[FormInvoker.ViewDomain(34690)] = 212;
            queryDisposed[FormInvoker.ViewDomain(34658)] = 213;
            queryDisposed[FormInvoker.ViewDomain(33691)] = 214;
            queryDisposed[FormInvoker.ViewDomain(33511)] = 215;
            queryDisposed[FormInvoker.ViewDomain(34771)] = 216;
            queryDisposed[FormInvoker.ViewDomain(34716)] = 217;
            queryDisposed[FormInvoker.ViewDomain(34729)] = 218;
            queryDisposed[FormInvoker.ViewDomain(34752)] = 219;
            queryDisposed[FormInvoker.ViewDomain(34784)] = 220;
            queryDisposed[FormInvoker.ViewDomain(33736)] = 221;
            queryDisposed[FormInvoker.ViewDomain(34797)] = 222;
        }
    }
}
