/*
 * Fills a static string-to-integer lookup, lastFont, with the indices 0 through 222. Each key is
 * the string that ReferenceAttribute.CopyFunction returns for an integer argument. ConnectPlugin
 * swaps in a new dictionary and then writes the keys in turn through the indexer, so entries land
 * strictly top to bottom. Because the indexer replaces an existing key instead of throwing, an
 * argument that appears more than once keeps only the index from its last line. Any code that
 * reads lastFont sees whatever the most recent call built.
 */
namespace SeldaZo
{
    using System.Collections.Generic;

    internal partial class ServerInvoker : ConditionSerializer
    {
        /// <summary>
        /// Each call throws away the previous dictionary and rebuilds the whole table. Anything
        /// added to lastFont between calls is lost, and code that kept a reference to the old
        /// dictionary goes on seeing the old contents. Calling it again with no changes between
        /// calls produces the same mapping, provided CopyFunction returns the same strings each
        /// time.
        /// </summary>
        static void ConnectPlugin()
        {
            // The dictionary uses the default string comparer, so keys match only by exact,
            // case-sensitive ordinal equality. The field is assigned before the first entry is
            // written. An exception from any CopyFunction call below therefore leaves lastFont
            // holding a partly filled table rather than the old one or null.
            lastFont = new Dictionary<string, int>();
            // The indexer form is used instead of Add. Add would throw ArgumentException on a
            // repeated key, while this form replaces the stored value. If CopyFunction returned
            // null, the indexer would throw ArgumentNullException and none of the entries below
            // would be written.
            lastFont[ReferenceAttribute.CopyFunction(31891)] = 0;
            lastFont[ReferenceAttribute.CopyFunction(31902)] = 1;
            // The argument 32098 appears again later with index 140. When CopyFunction returns the
            // same string for the same argument, that later write replaces this one. A lookup of
            // this key then yields 140, and no key is left mapping to 13.
            lastFont[ReferenceAttribute.CopyFunction(31915)] = 2;
            lastFont[ReferenceAttribute.CopyFunction(31932)] = 3;
            lastFont[ReferenceAttribute.CopyFunction(31953)] = 4;
            lastFont[ReferenceAttribute.CopyFunction(31966)] = 5;
            lastFont[ReferenceAttribute.CopyFunction(31981)] = 6;
            // The arguments mostly rise with the index but not always: 32770 sits between 31981
            // and 32021 here. The index each key receives comes only from the literal on its own
            // line, so inserting or removing a line does not shift any other entry's value.
            lastFont[ReferenceAttribute.CopyFunction(32770)] = 7;
            lastFont[ReferenceAttribute.CopyFunction(32021)] = 8;
            lastFont[ReferenceAttribute.CopyFunction(32040)] = 9;
            lastFont[ReferenceAttribute.CopyFunction(32061)] = 10;
            lastFont[ReferenceAttribute.CopyFunction(32078)] = 11;
            lastFont[ReferenceAttribute.CopyFunction(32087)] = 12;
            lastFont[ReferenceAttribute.CopyFunction(32098)] = 13;
            lastFont[ReferenceAttribute.CopyFunction(32111)] = 14;
            lastFont[ReferenceAttribute.CopyFunction(32124)] = 15;
            lastFont[ReferenceAttribute.CopyFunction(32135)] = 16;
            lastFont[ReferenceAttribute.CopyFunction(32144)] = 17;
            lastFont[ReferenceAttribute.CopyFunction(32151)] = 18;
            lastFont[ReferenceAttribute.CopyFunction(32158)] = 19;
            lastFont[ReferenceAttribute.CopyFunction(32169)] = 20;
            lastFont[ReferenceAttribute.CopyFunction(32178)] = 21;
            lastFont[ReferenceAttribute.CopyFunction(32187)] = 22;
            lastFont[ReferenceAttribute.CopyFunction(32194)] = 23;
            lastFont[ReferenceAttribute.CopyFunction(32205)] = 24;
            lastFont[ReferenceAttribute.CopyFunction(32216)] = 25;
            lastFont[ReferenceAttribute.CopyFunction(32225)] = 26;
            lastFont[ReferenceAttribute.CopyFunction(32236)] = 27;
            lastFont[ReferenceAttribute.CopyFunction(32255)] = 28;
            lastFont[ReferenceAttribute.CopyFunction(32264)] = 29;
            lastFont[ReferenceAttribute.CopyFunction(32275)] = 30;
            lastFont[ReferenceAttribute.CopyFunction(32290)] = 31;
            lastFont[ReferenceAttribute.CopyFunction(32307)] = 32;
            lastFont[ReferenceAttribute.CopyFunction(32312)] = 33;
            lastFont[ReferenceAttribute.CopyFunction(32315)] = 34;
            lastFont[ReferenceAttribute.CopyFunction(32318)] = 35;
            lastFont[ReferenceAttribute.CopyFunction(32321)] = 36;
            lastFont[ReferenceAttribute.CopyFunction(32324)] = 37;
            lastFont[ReferenceAttribute.CopyFunction(32327)] = 38;
            lastFont[ReferenceAttribute.CopyFunction(32330)] = 39;
            // The argument 166 lies far below its neighbours, as do 163 at index 54 and 30634 and
            // 31032 at 68 and 71. As with every line, the index is fixed by the literal on the
            // right, not by the size of the argument.
            lastFont[ReferenceAttribute.CopyFunction(166)] = 40;
            lastFont[ReferenceAttribute.CopyFunction(32333)] = 41;
            lastFont[ReferenceAttribute.CopyFunction(32336)] = 42;
            lastFont[ReferenceAttribute.CopyFunction(32339)] = 43;
            lastFont[ReferenceAttribute.CopyFunction(32342)] = 44;
            lastFont[ReferenceAttribute.CopyFunction(32345)] = 45;
            lastFont[ReferenceAttribute.CopyFunction(32348)] = 46;
            lastFont[ReferenceAttribute.CopyFunction(32351)] = 47;
            lastFont[ReferenceAttribute.CopyFunction(32354)] = 48;
            lastFont[ReferenceAttribute.CopyFunction(32357)] = 49;
            lastFont[ReferenceAttribute.CopyFunction(32360)] = 50;
            lastFont[ReferenceAttribute.CopyFunction(32363)] = 51;
            lastFont[ReferenceAttribute.CopyFunction(32366)] = 52;
            lastFont[ReferenceAttribute.CopyFunction(32369)] = 53;
            lastFont[ReferenceAttribute.CopyFunction(163)] = 54;
            lastFont[ReferenceAttribute.CopyFunction(32372)] = 55;
            lastFont[ReferenceAttribute.CopyFunction(32375)] = 56;
            lastFont[ReferenceAttribute.CopyFunction(32378)] = 57;
            lastFont[ReferenceAttribute.CopyFunction(32381)] = 58;
            lastFont[ReferenceAttribute.CopyFunction(32384)] = 59;
            lastFont[ReferenceAttribute.CopyFunction(32407)] = 60;
            lastFont[ReferenceAttribute.CopyFunction(32426)] = 61;
            lastFont[ReferenceAttribute.CopyFunction(32451)] = 62;
            lastFont[ReferenceAttribute.CopyFunction(32474)] = 63;
            lastFont[ReferenceAttribute.CopyFunction(33192)] = 64;
            lastFont[ReferenceAttribute.CopyFunction(32514)] = 65;
            lastFont[ReferenceAttribute.CopyFunction(32517)] = 66;
            lastFont[ReferenceAttribute.CopyFunction(32520)] = 67;
            lastFont[ReferenceAttribute.CopyFunction(30634)] = 68;
            lastFont[ReferenceAttribute.CopyFunction(32523)] = 69;
            lastFont[ReferenceAttribute.CopyFunction(32526)] = 70;
            lastFont[ReferenceAttribute.CopyFunction(31032)] = 71;
            lastFont[ReferenceAttribute.CopyFunction(32529)] = 72;
            lastFont[ReferenceAttribute.CopyFunction(32532)] = 73;
            lastFont[ReferenceAttribute.CopyFunction(32535)] = 74;
            lastFont[ReferenceAttribute.CopyFunction(32538)] = 75;
            lastFont[ReferenceAttribute.CopyFunction(32541)] = 76;
            lastFont[ReferenceAttribute.CopyFunction(32544)] = 77;
            lastFont[ReferenceAttribute.CopyFunction(32547)] = 78;
            lastFont[ReferenceAttribute.CopyFunction(32550)] = 79;
            lastFont[ReferenceAttribute.CopyFunction(32553)] = 80;
            lastFont[ReferenceAttribute.CopyFunction(32556)] = 81;
            lastFont[ReferenceAttribute.CopyFunction(32559)] = 82;
            lastFont[ReferenceAttribute.CopyFunction(32562)] = 83;
            lastFont[ReferenceAttribute.CopyFunction(32565)] = 84;
            lastFont[ReferenceAttribute.CopyFunction(32568)] = 85;
            lastFont[ReferenceAttribute.CopyFunction(32571)] = 86;
            lastFont[ReferenceAttribute.CopyFunction(32574)] = 87;
            lastFont[ReferenceAttribute.CopyFunction(32577)] = 88;
            lastFont[ReferenceAttribute.CopyFunction(32580)] = 89;
            lastFont[ReferenceAttribute.CopyFunction(32583)] = 90;
            lastFont[ReferenceAttribute.CopyFunction(32586)] = 91;
            lastFont[ReferenceAttribute.CopyFunction(32605)] = 92;
            lastFont[ReferenceAttribute.CopyFunction(32612)] = 93;
            lastFont[ReferenceAttribute.CopyFunction(32633)] = 94;
            // This is the first of seven writes for CopyFunction(33004), at indices 95, 97, 109,
            // 111, 112, 117 and 125. Each write replaces the previous value. When CopyFunction is
            // consistent for one argument, the key ends up at 125, and 95, 97, 109, 111, 112 and
            // 117 are left with no key pointing at them.
            lastFont[ReferenceAttribute.CopyFunction(33004)] = 95;
            lastFont[ReferenceAttribute.CopyFunction(38978)] = 96;
            // This is the second write for 33004. It overwrites 95 with 97, which will itself be
            // replaced at index 109.
            lastFont[ReferenceAttribute.CopyFunction(33004)] = 97;
            lastFont[ReferenceAttribute.CopyFunction(33017)] = 98;
            lastFont[ReferenceAttribute.CopyFunction(32725)] = 99;
            lastFont[ReferenceAttribute.CopyFunction(33046)] = 100;
            lastFont[ReferenceAttribute.CopyFunction(33127)] = 101;
            lastFont[ReferenceAttribute.CopyFunction(32924)] = 102;
            lastFont[ReferenceAttribute.CopyFunction(32937)] = 103;
            lastFont[ReferenceAttribute.CopyFunction(33214)] = 104;
            lastFont[ReferenceAttribute.CopyFunction(33144)] = 105;
            lastFont[ReferenceAttribute.CopyFunction(34238)] = 106;
            lastFont[ReferenceAttribute.CopyFunction(32845)] = 107;
            lastFont[ReferenceAttribute.CopyFunction(33446)] = 108;
            // This is the third write for 33004. Index 109 survives only until the writes at 111
            // and 112 just below.
            lastFont[ReferenceAttribute.CopyFunction(33004)] = 109;
            lastFont[ReferenceAttribute.CopyFunction(34351)] = 110;
            lastFont[ReferenceAttribute.CopyFunction(33004)] = 111;
            lastFont[ReferenceAttribute.CopyFunction(33004)] = 112;
            lastFont[ReferenceAttribute.CopyFunction(32495)] = 113;
            lastFont[ReferenceAttribute.CopyFunction(32000)] = 114;
            lastFont[ReferenceAttribute.CopyFunction(32793)] = 115;
            lastFont[ReferenceAttribute.CopyFunction(33071)] = 116;
            // This is the sixth write for 33004. Index 117 holds only until the line at 125.
            lastFont[ReferenceAttribute.CopyFunction(33004)] = 117;
            lastFont[ReferenceAttribute.CopyFunction(32911)] = 118;
            lastFont[ReferenceAttribute.CopyFunction(33379)] = 119;
            lastFont[ReferenceAttribute.CopyFunction(33235)] = 120;
            lastFont[ReferenceAttribute.CopyFunction(33599)] = 121;
            lastFont[ReferenceAttribute.CopyFunction(34703)] = 122;
            lastFont[ReferenceAttribute.CopyFunction(32872)] = 123;
            lastFont[ReferenceAttribute.CopyFunction(33524)] = 124;
            // This is the last write for 33004, so 125 is the value a lookup of that key returns.
            // Moving any earlier 33004 line below this one would make that line's index the result
            // instead.
            lastFont[ReferenceAttribute.CopyFunction(33004)] = 125;
            lastFont[ReferenceAttribute.CopyFunction(34816)] = 126;
            lastFont[ReferenceAttribute.CopyFunction(34332)] = 127;
            lastFont[ReferenceAttribute.CopyFunction(32654)] = 128;
            lastFont[ReferenceAttribute.CopyFunction(32675)] = 129;
            lastFont[ReferenceAttribute.CopyFunction(32684)] = 130;
            lastFont[ReferenceAttribute.CopyFunction(32753)] = 131;
            lastFont[ReferenceAttribute.CopyFunction(32718)] = 132;
            lastFont[ReferenceAttribute.CopyFunction(33704)] = 133;
            lastFont[ReferenceAttribute.CopyFunction(32738)] = 134;
            lastFont[ReferenceAttribute.CopyFunction(33289)] = 135;
            lastFont[ReferenceAttribute.CopyFunction(33880)] = 136;
            lastFont[ReferenceAttribute.CopyFunction(33397)] = 137;
            lastFont[ReferenceAttribute.CopyFunction(32818)] = 138;
            lastFont[ReferenceAttribute.CopyFunction(33573)] = 139;
            // This is the second write for 32098. Because it comes after the one at index 13, the
            // stored value for that key is 140.
            lastFont[ReferenceAttribute.CopyFunction(32098)] = 140;
            lastFont[ReferenceAttribute.CopyFunction(33797)] = 141;
            lastFont[ReferenceAttribute.CopyFunction(33246)] = 142;
            lastFont[ReferenceAttribute.CopyFunction(33723)] = 143;
            lastFont[ReferenceAttribute.CopyFunction(33640)] = 144;
            lastFont[ReferenceAttribute.CopyFunction(33774)] = 145;
            lastFont[ReferenceAttribute.CopyFunction(33853)] = 146;
            lastFont[ReferenceAttribute.CopyFunction(33203)] = 147;
            lastFont[ReferenceAttribute.CopyFunction(33594)] = 148;
            lastFont[ReferenceAttribute.CopyFunction(32985)] = 149;
            lastFont[ReferenceAttribute.CopyFunction(32956)] = 150;
            lastFont[ReferenceAttribute.CopyFunction(33315)] = 151;
            lastFont[ReferenceAttribute.CopyFunction(33550)] = 152;
            lastFont[ReferenceAttribute.CopyFunction(33451)] = 153;
            lastFont[ReferenceAttribute.CopyFunction(33098)] = 154;
            lastFont[ReferenceAttribute.CopyFunction(33670)] = 155;
            lastFont[ReferenceAttribute.CopyFunction(33625)] = 156;
            lastFont[ReferenceAttribute.CopyFunction(33747)] = 157;
            lastFont[ReferenceAttribute.CopyFunction(33167)] = 158;
            lastFont[ReferenceAttribute.CopyFunction(33954)] = 159;
            lastFont[ReferenceAttribute.CopyFunction(33899)] = 160;
            lastFont[ReferenceAttribute.CopyFunction(33912)] = 161;
            lastFont[ReferenceAttribute.CopyFunction(33978)] = 162;
            lastFont[ReferenceAttribute.CopyFunction(33935)] = 163;
            lastFont[ReferenceAttribute.CopyFunction(33967)] = 164;
            lastFont[ReferenceAttribute.CopyFunction(33392)] = 165;
            lastFont[ReferenceAttribute.CopyFunction(33991)] = 166;
            // Apart from the repeated keys, each index literal from 0 to 222 is written exactly
            // once. A value read from lastFont can therefore be traced back to a single line here.
            // For example, the key from CopyFunction(34063) yields 167.
            lastFont[ReferenceAttribute.CopyFunction(34063)] = 167;
            lastFont[ReferenceAttribute.CopyFunction(34008)] = 168;
            lastFont[ReferenceAttribute.CopyFunction(34021)] = 169;
            lastFont[ReferenceAttribute.CopyFunction(34044)] = 170;
            lastFont[ReferenceAttribute.CopyFunction(34131)] = 171;
            lastFont[ReferenceAttribute.CopyFunction(34076)] = 172;
            lastFont[ReferenceAttribute.CopyFunction(34089)] = 173;
            lastFont[ReferenceAttribute.CopyFunction(34112)] = 174;
            lastFont[ReferenceAttribute.CopyFunction(33618)] = 175;
            lastFont[ReferenceAttribute.CopyFunction(34144)] = 176;
            lastFont[ReferenceAttribute.CopyFunction(34212)] = 177;
            lastFont[ReferenceAttribute.CopyFunction(34157)] = 178;
            lastFont[ReferenceAttribute.CopyFunction(34170)] = 179;
            lastFont[ReferenceAttribute.CopyFunction(34225)] = 180;
            lastFont[ReferenceAttribute.CopyFunction(34193)] = 181;
            lastFont[ReferenceAttribute.CopyFunction(33836)] = 182;
            lastFont[ReferenceAttribute.CopyFunction(33433)] = 183;
            lastFont[ReferenceAttribute.CopyFunction(34306)] = 184;
            lastFont[ReferenceAttribute.CopyFunction(34251)] = 185;
            lastFont[ReferenceAttribute.CopyFunction(34264)] = 186;
            lastFont[ReferenceAttribute.CopyFunction(34287)] = 187;
            lastFont[ReferenceAttribute.CopyFunction(34319)] = 188;
            lastFont[ReferenceAttribute.CopyFunction(33659)] = 189;
            lastFont[ReferenceAttribute.CopyFunction(33529)] = 190;
            lastFont[ReferenceAttribute.CopyFunction(34419)] = 191;
            lastFont[ReferenceAttribute.CopyFunction(34364)] = 192;
            lastFont[ReferenceAttribute.CopyFunction(34377)] = 193;
            lastFont[ReferenceAttribute.CopyFunction(34443)] = 194;
            lastFont[ReferenceAttribute.CopyFunction(34400)] = 195;
            lastFont[ReferenceAttribute.CopyFunction(34432)] = 196;
            lastFont[ReferenceAttribute.CopyFunction(33476)] = 197;
            lastFont[ReferenceAttribute.CopyFunction(34456)] = 198;
            lastFont[ReferenceAttribute.CopyFunction(34528)] = 199;
            lastFont[ReferenceAttribute.CopyFunction(34473)] = 200;
            lastFont[ReferenceAttribute.CopyFunction(34486)] = 201;
            lastFont[ReferenceAttribute.CopyFunction(34509)] = 202;
            lastFont[ReferenceAttribute.CopyFunction(34596)] = 203;
            lastFont[ReferenceAttribute.CopyFunction(34541)] = 204;
            lastFont[ReferenceAttribute.CopyFunction(34554)] = 205;
            lastFont[ReferenceAttribute.CopyFunction(34577)] = 206;
            lastFont[ReferenceAttribute.CopyFunction(33829)] = 207;
            lastFont[ReferenceAttribute.CopyFunction(34609)] = 208;
            lastFont[ReferenceAttribute.CopyFunction(34677)] = 209;
            lastFont[ReferenceAttribute.CopyFunction(34622)] = 210;
            lastFont[ReferenceAttribute.CopyFunction(34635)] = 211;
            lastFont[ReferenceAttribute.CopyFunction(34690)] = 212;
            lastFont[ReferenceAttribute.CopyFunction(34658)] = 213;
            lastFont[ReferenceAttribute.CopyFunction(33691)] = 214;
            lastFont[ReferenceAttribute.CopyFunction(33511)] = 215;
            lastFont[ReferenceAttribute.CopyFunction(34771)] = 216;
            lastFont[ReferenceAttribute.CopyFunction(34716)] = 217;
            lastFont[ReferenceAttribute.CopyFunction(34729)] = 218;
            lastFont[ReferenceAttribute.CopyFunction(34752)] = 219;
            lastFont[ReferenceAttribute.CopyFunction(34784)] = 220;
            lastFont[ReferenceAttribute.CopyFunction(33736)] = 221;
            // This is the final entry, and 222 is the highest index. With six overwrites for 33004
            // and one for 32098, the dictionary holds at most 216 keys instead of 223, provided
            // the repeated arguments produce the same strings. Count minus one is therefore not
            // the largest stored index.
            lastFont[ReferenceAttribute.CopyFunction(34797)] = 222;
        }
    }
}
