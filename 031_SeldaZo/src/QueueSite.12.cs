/*
 * Builds the static lookup `captionHandle`, which turns a string into a small integer index. Each
 * key is the string `DeviceHelper.DisconnectOutline` returns for a fixed integer argument, and
 * each value is the position of that statement in the sequence, counting from 0 up to 222. The
 * method replaces the field with a brand-new `Dictionary`, so any earlier contents are dropped
 * rather than merged. Keys are stored with the default ordinal, case-sensitive string comparer,
 * because no comparer is passed. Callers that read `captionHandle` get the mapping only after
 * `UnregisterTeltanex` has run, since nothing else shown here assigns the field.
 */
using System.Collections.Generic;

namespace SeldaZo
{
    partial class QueueSite : ActivatorCollection
    {
        /// <summary>
        /// Static and parameterless, with all of its effect in the shared `captionHandle` field.
        /// The field is assigned before any entry is added, so a lookup made while the method is
        /// still running sees only the entries added so far. Calling it again rebuilds an identical
        /// table, provided `DisconnectOutline` returns the same strings each time. Any reference to
        /// the old dictionary that someone kept stays valid but is no longer updated.
        /// </summary>
        static void UnregisterTeltanex()
        {
            // A fresh, empty dictionary is created on every call instead of clearing the old one.
            // A reference to the old dictionary therefore keeps its contents and is never affected
            // by this rebuild. Only code that reads the field afresh sees the new table.
            captionHandle = new Dictionary<string, int>();
            // Entries use the indexer rather than `Add`, so an argument, or a returned string,
            // that repeats a key already present replaces the earlier value instead of throwing.
            // The result is "last assignment wins": a key that occurs more than once keeps the
            // highest number it was given. A null returned from `DisconnectOutline` would make the
            // indexer throw `ArgumentNullException`, which would leave the field holding only the
            // entries added before that point.
            captionHandle[DeviceHelper.DisconnectOutline(31891)] = 0;
            captionHandle[DeviceHelper.DisconnectOutline(31902)] = 1;
            captionHandle[DeviceHelper.DisconnectOutline(31915)] = 2;
            captionHandle[DeviceHelper.DisconnectOutline(31932)] = 3;
            captionHandle[DeviceHelper.DisconnectOutline(31953)] = 4;
            captionHandle[DeviceHelper.DisconnectOutline(31966)] = 5;
            captionHandle[DeviceHelper.DisconnectOutline(31981)] = 6;
            captionHandle[DeviceHelper.DisconnectOutline(32770)] = 7;
            captionHandle[DeviceHelper.DisconnectOutline(32021)] = 8;
            captionHandle[DeviceHelper.DisconnectOutline(32040)] = 9;
            captionHandle[DeviceHelper.DisconnectOutline(32061)] = 10;
            captionHandle[DeviceHelper.DisconnectOutline(32078)] = 11;
            captionHandle[DeviceHelper.DisconnectOutline(32087)] = 12;
            // The argument 32098 shows up again further down with value 140. Because that later
            // assignment overwrites this one, looking up this string returns 140, not 13. No key
            // in the finished table maps to 13 by way of this argument.
            captionHandle[DeviceHelper.DisconnectOutline(32098)] = 13;
            captionHandle[DeviceHelper.DisconnectOutline(32111)] = 14;
            captionHandle[DeviceHelper.DisconnectOutline(32124)] = 15;
            captionHandle[DeviceHelper.DisconnectOutline(32135)] = 16;
            captionHandle[DeviceHelper.DisconnectOutline(32144)] = 17;
            captionHandle[DeviceHelper.DisconnectOutline(32151)] = 18;
            captionHandle[DeviceHelper.DisconnectOutline(32158)] = 19;
            captionHandle[DeviceHelper.DisconnectOutline(32169)] = 20;
            captionHandle[DeviceHelper.DisconnectOutline(32178)] = 21;
            captionHandle[DeviceHelper.DisconnectOutline(32187)] = 22;
            captionHandle[DeviceHelper.DisconnectOutline(32194)] = 23;
            captionHandle[DeviceHelper.DisconnectOutline(32205)] = 24;
            captionHandle[DeviceHelper.DisconnectOutline(32216)] = 25;
            captionHandle[DeviceHelper.DisconnectOutline(32225)] = 26;
            captionHandle[DeviceHelper.DisconnectOutline(32236)] = 27;
            captionHandle[DeviceHelper.DisconnectOutline(32255)] = 28;
            captionHandle[DeviceHelper.DisconnectOutline(32264)] = 29;
            captionHandle[DeviceHelper.DisconnectOutline(32275)] = 30;
            captionHandle[DeviceHelper.DisconnectOutline(32290)] = 31;
            captionHandle[DeviceHelper.DisconnectOutline(32307)] = 32;
            captionHandle[DeviceHelper.DisconnectOutline(32312)] = 33;
            captionHandle[DeviceHelper.DisconnectOutline(32315)] = 34;
            captionHandle[DeviceHelper.DisconnectOutline(32318)] = 35;
            captionHandle[DeviceHelper.DisconnectOutline(32321)] = 36;
            captionHandle[DeviceHelper.DisconnectOutline(32324)] = 37;
            captionHandle[DeviceHelper.DisconnectOutline(32327)] = 38;
            captionHandle[DeviceHelper.DisconnectOutline(32330)] = 39;
            // Most arguments rise in small steps, but this one, 166, and 163 a few lines below
            // stand well outside that run. They are passed through exactly as written. Their
            // values, 40 and 54, are still just their positions in the sequence.
            captionHandle[DeviceHelper.DisconnectOutline(166)] = 40;
            captionHandle[DeviceHelper.DisconnectOutline(32333)] = 41;
            captionHandle[DeviceHelper.DisconnectOutline(32336)] = 42;
            captionHandle[DeviceHelper.DisconnectOutline(32339)] = 43;
            captionHandle[DeviceHelper.DisconnectOutline(32342)] = 44;
            captionHandle[DeviceHelper.DisconnectOutline(32345)] = 45;
            captionHandle[DeviceHelper.DisconnectOutline(32348)] = 46;
            captionHandle[DeviceHelper.DisconnectOutline(32351)] = 47;
            captionHandle[DeviceHelper.DisconnectOutline(32354)] = 48;
            captionHandle[DeviceHelper.DisconnectOutline(32357)] = 49;
            captionHandle[DeviceHelper.DisconnectOutline(32360)] = 50;
            captionHandle[DeviceHelper.DisconnectOutline(32363)] = 51;
            captionHandle[DeviceHelper.DisconnectOutline(32366)] = 52;
            captionHandle[DeviceHelper.DisconnectOutline(32369)] = 53;
            captionHandle[DeviceHelper.DisconnectOutline(163)] = 54;
            captionHandle[DeviceHelper.DisconnectOutline(32372)] = 55;
            captionHandle[DeviceHelper.DisconnectOutline(32375)] = 56;
            captionHandle[DeviceHelper.DisconnectOutline(32378)] = 57;
            captionHandle[DeviceHelper.DisconnectOutline(32381)] = 58;
            captionHandle[DeviceHelper.DisconnectOutline(32384)] = 59;
            captionHandle[DeviceHelper.DisconnectOutline(32407)] = 60;
            captionHandle[DeviceHelper.DisconnectOutline(32426)] = 61;
            captionHandle[DeviceHelper.DisconnectOutline(32451)] = 62;
            captionHandle[DeviceHelper.DisconnectOutline(32474)] = 63;
            // From about here on, the arguments no longer rise steadily and some go back down. The
            // value written for each key does not depend on its argument at all; it is simply the
            // next integer in order. Moving or inserting a statement therefore changes the number
            // that every later key maps to.
            captionHandle[DeviceHelper.DisconnectOutline(33192)] = 64;
            captionHandle[DeviceHelper.DisconnectOutline(32514)] = 65;
            captionHandle[DeviceHelper.DisconnectOutline(32517)] = 66;
            captionHandle[DeviceHelper.DisconnectOutline(32520)] = 67;
            captionHandle[DeviceHelper.DisconnectOutline(30634)] = 68;
            captionHandle[DeviceHelper.DisconnectOutline(32523)] = 69;
            captionHandle[DeviceHelper.DisconnectOutline(32526)] = 70;
            captionHandle[DeviceHelper.DisconnectOutline(31032)] = 71;
            captionHandle[DeviceHelper.DisconnectOutline(32529)] = 72;
            captionHandle[DeviceHelper.DisconnectOutline(32532)] = 73;
            captionHandle[DeviceHelper.DisconnectOutline(32535)] = 74;
            captionHandle[DeviceHelper.DisconnectOutline(32538)] = 75;
            captionHandle[DeviceHelper.DisconnectOutline(32541)] = 76;
            captionHandle[DeviceHelper.DisconnectOutline(32544)] = 77;
            captionHandle[DeviceHelper.DisconnectOutline(32547)] = 78;
            captionHandle[DeviceHelper.DisconnectOutline(32550)] = 79;
            captionHandle[DeviceHelper.DisconnectOutline(32553)] = 80;
            captionHandle[DeviceHelper.DisconnectOutline(32556)] = 81;
            captionHandle[DeviceHelper.DisconnectOutline(32559)] = 82;
            captionHandle[DeviceHelper.DisconnectOutline(32562)] = 83;
            captionHandle[DeviceHelper.DisconnectOutline(32565)] = 84;
            captionHandle[DeviceHelper.DisconnectOutline(32568)] = 85;
            captionHandle[DeviceHelper.DisconnectOutline(32571)] = 86;
            captionHandle[DeviceHelper.DisconnectOutline(32574)] = 87;
            captionHandle[DeviceHelper.DisconnectOutline(32577)] = 88;
            captionHandle[DeviceHelper.DisconnectOutline(32580)] = 89;
            captionHandle[DeviceHelper.DisconnectOutline(32583)] = 90;
            captionHandle[DeviceHelper.DisconnectOutline(32586)] = 91;
            captionHandle[DeviceHelper.DisconnectOutline(32605)] = 92;
            captionHandle[DeviceHelper.DisconnectOutline(32612)] = 93;
            captionHandle[DeviceHelper.DisconnectOutline(32633)] = 94;
            // Argument 33004 is used seven times, for values 95, 97, 109, 111, 112, 117 and 125.
            // Each assignment overwrites the one before it, so the single resulting entry ends up
            // at 125. Values 95, 97, 109, 111, 112 and 117 are left with no key that maps to them.
            captionHandle[DeviceHelper.DisconnectOutline(33004)] = 95;
            captionHandle[DeviceHelper.DisconnectOutline(38978)] = 96;
            // Value 97 gets the same argument, 33004, as value 95 two lines above, so this line
            // replaces that entry's value instead of adding a new entry. Value 96 sits between
            // them under a different argument and is not affected.
            captionHandle[DeviceHelper.DisconnectOutline(33004)] = 97;
            captionHandle[DeviceHelper.DisconnectOutline(33017)] = 98;
            captionHandle[DeviceHelper.DisconnectOutline(32725)] = 99;
            captionHandle[DeviceHelper.DisconnectOutline(33046)] = 100;
            captionHandle[DeviceHelper.DisconnectOutline(33127)] = 101;
            captionHandle[DeviceHelper.DisconnectOutline(32924)] = 102;
            captionHandle[DeviceHelper.DisconnectOutline(32937)] = 103;
            captionHandle[DeviceHelper.DisconnectOutline(33214)] = 104;
            captionHandle[DeviceHelper.DisconnectOutline(33144)] = 105;
            captionHandle[DeviceHelper.DisconnectOutline(34238)] = 106;
            captionHandle[DeviceHelper.DisconnectOutline(32845)] = 107;
            captionHandle[DeviceHelper.DisconnectOutline(33446)] = 108;
            // This is the third use of 33004. It sets that entry to 109 for now, and later lines
            // raise it again.
            captionHandle[DeviceHelper.DisconnectOutline(33004)] = 109;
            captionHandle[DeviceHelper.DisconnectOutline(34351)] = 110;
            captionHandle[DeviceHelper.DisconnectOutline(33004)] = 111;
            // Two uses of 33004 in a row, values 111 and 112. Between them they add no entry and
            // only move the stored value from 111 to 112.
            captionHandle[DeviceHelper.DisconnectOutline(33004)] = 112;
            captionHandle[DeviceHelper.DisconnectOutline(32495)] = 113;
            captionHandle[DeviceHelper.DisconnectOutline(32000)] = 114;
            captionHandle[DeviceHelper.DisconnectOutline(32793)] = 115;
            captionHandle[DeviceHelper.DisconnectOutline(33071)] = 116;
            captionHandle[DeviceHelper.DisconnectOutline(33004)] = 117;
            captionHandle[DeviceHelper.DisconnectOutline(32911)] = 118;
            captionHandle[DeviceHelper.DisconnectOutline(33379)] = 119;
            captionHandle[DeviceHelper.DisconnectOutline(33235)] = 120;
            captionHandle[DeviceHelper.DisconnectOutline(33599)] = 121;
            captionHandle[DeviceHelper.DisconnectOutline(34703)] = 122;
            captionHandle[DeviceHelper.DisconnectOutline(32872)] = 123;
            captionHandle[DeviceHelper.DisconnectOutline(33524)] = 124;
            // This is the last use of 33004, so 125 is the value that key keeps once the method
            // ends. Counting the 7 uses of 33004 and the 2 of 32098, 7 of the 223 assignments only
            // overwrite an existing key. The table therefore holds at most 216 entries, and fewer
            // if `DisconnectOutline` returns equal strings for different arguments.
            captionHandle[DeviceHelper.DisconnectOutline(33004)] = 125;
            captionHandle[DeviceHelper.DisconnectOutline(34816)] = 126;
            captionHandle[DeviceHelper.DisconnectOutline(34332)] = 127;
            captionHandle[DeviceHelper.DisconnectOutline(32654)] = 128;
            captionHandle[DeviceHelper.DisconnectOutline(32675)] = 129;
            captionHandle[DeviceHelper.DisconnectOutline(32684)] = 130;
            captionHandle[DeviceHelper.DisconnectOutline(32753)] = 131;
            captionHandle[DeviceHelper.DisconnectOutline(32718)] = 132;
            captionHandle[DeviceHelper.DisconnectOutline(33704)] = 133;
            captionHandle[DeviceHelper.DisconnectOutline(32738)] = 134;
            captionHandle[DeviceHelper.DisconnectOutline(33289)] = 135;
            captionHandle[DeviceHelper.DisconnectOutline(33880)] = 136;
            captionHandle[DeviceHelper.DisconnectOutline(33397)] = 137;
            captionHandle[DeviceHelper.DisconnectOutline(32818)] = 138;
            captionHandle[DeviceHelper.DisconnectOutline(33573)] = 139;
            // This second use of 32098 overwrites the value 13 set near the top, and the key ends
            // up with 140. Values 13 and 140 thus share one key, and only 140 can be found through
            // it.
            captionHandle[DeviceHelper.DisconnectOutline(32098)] = 140;
            captionHandle[DeviceHelper.DisconnectOutline(33797)] = 141;
            captionHandle[DeviceHelper.DisconnectOutline(33246)] = 142;
            captionHandle[DeviceHelper.DisconnectOutline(33723)] = 143;
            captionHandle[DeviceHelper.DisconnectOutline(33640)] = 144;
            captionHandle[DeviceHelper.DisconnectOutline(33774)] = 145;
            captionHandle[DeviceHelper.DisconnectOutline(33853)] = 146;
            captionHandle[DeviceHelper.DisconnectOutline(33203)] = 147;
            captionHandle[DeviceHelper.DisconnectOutline(33594)] = 148;
            captionHandle[DeviceHelper.DisconnectOutline(32985)] = 149;
            captionHandle[DeviceHelper.DisconnectOutline(32956)] = 150;
            captionHandle[DeviceHelper.DisconnectOutline(33315)] = 151;
            captionHandle[DeviceHelper.DisconnectOutline(33550)] = 152;
            captionHandle[DeviceHelper.DisconnectOutline(33451)] = 153;
            captionHandle[DeviceHelper.DisconnectOutline(33098)] = 154;
            captionHandle[DeviceHelper.DisconnectOutline(33670)] = 155;
            captionHandle[DeviceHelper.DisconnectOutline(33625)] = 156;
            captionHandle[DeviceHelper.DisconnectOutline(33747)] = 157;
            captionHandle[DeviceHelper.DisconnectOutline(33167)] = 158;
            captionHandle[DeviceHelper.DisconnectOutline(33954)] = 159;
            captionHandle[DeviceHelper.DisconnectOutline(33899)] = 160;
            captionHandle[DeviceHelper.DisconnectOutline(33912)] = 161;
            captionHandle[DeviceHelper.DisconnectOutline(33978)] = 162;
            captionHandle[DeviceHelper.DisconnectOutline(33935)] = 163;
            captionHandle[DeviceHelper.DisconnectOutline(33967)] = 164;
            captionHandle[DeviceHelper.DisconnectOutline(33392)] = 165;
            captionHandle[DeviceHelper.DisconnectOutline(33991)] = 166;
            captionHandle[DeviceHelper.DisconnectOutline(34063)] = 167;
            captionHandle[DeviceHelper.DisconnectOutline(34008)] = 168;
            captionHandle[DeviceHelper.DisconnectOutline(34021)] = 169;
            captionHandle[DeviceHelper.DisconnectOutline(34044)] = 170;
            captionHandle[DeviceHelper.DisconnectOutline(34131)] = 171;
            captionHandle[DeviceHelper.DisconnectOutline(34076)] = 172;
            captionHandle[DeviceHelper.DisconnectOutline(34089)] = 173;
            captionHandle[DeviceHelper.DisconnectOutline(34112)] = 174;
            captionHandle[DeviceHelper.DisconnectOutline(33618)] = 175;
            captionHandle[DeviceHelper.DisconnectOutline(34144)] = 176;
            captionHandle[DeviceHelper.DisconnectOutline(34212)] = 177;
            captionHandle[DeviceHelper.DisconnectOutline(34157)] = 178;
            captionHandle[DeviceHelper.DisconnectOutline(34170)] = 179;
            captionHandle[DeviceHelper.DisconnectOutline(34225)] = 180;
            captionHandle[DeviceHelper.DisconnectOutline(34193)] = 181;
            captionHandle[DeviceHelper.DisconnectOutline(33836)] = 182;
            captionHandle[DeviceHelper.DisconnectOutline(33433)] = 183;
            captionHandle[DeviceHelper.DisconnectOutline(34306)] = 184;
            captionHandle[DeviceHelper.DisconnectOutline(34251)] = 185;
            captionHandle[DeviceHelper.DisconnectOutline(34264)] = 186;
            captionHandle[DeviceHelper.DisconnectOutline(34287)] = 187;
            captionHandle[DeviceHelper.DisconnectOutline(34319)] = 188;
            captionHandle[DeviceHelper.DisconnectOutline(33659)] = 189;
            captionHandle[DeviceHelper.DisconnectOutline(33529)] = 190;
            captionHandle[DeviceHelper.DisconnectOutline(34419)] = 191;
            captionHandle[DeviceHelper.DisconnectOutline(34364)] = 192;
            captionHandle[DeviceHelper.DisconnectOutline(34377)] = 193;
            captionHandle[DeviceHelper.DisconnectOutline(34443)] = 194;
            captionHandle[DeviceHelper.DisconnectOutline(34400)] = 195;
            captionHandle[DeviceHelper.DisconnectOutline(34432)] = 196;
            captionHandle[DeviceHelper.DisconnectOutline(33476)] = 197;
            captionHandle[DeviceHelper.DisconnectOutline(34456)] = 198;
            captionHandle[DeviceHelper.DisconnectOutline(34528)] = 199;
            captionHandle[DeviceHelper.DisconnectOutline(34473)] = 200;
            captionHandle[DeviceHelper.DisconnectOutline(34486)] = 201;
            captionHandle[DeviceHelper.DisconnectOutline(34509)] = 202;
            captionHandle[DeviceHelper.DisconnectOutline(34596)] = 203;
            captionHandle[DeviceHelper.DisconnectOutline(34541)] = 204;
            captionHandle[DeviceHelper.DisconnectOutline(34554)] = 205;
            captionHandle[DeviceHelper.DisconnectOutline(34577)] = 206;
            captionHandle[DeviceHelper.DisconnectOutline(33829)] = 207;
            captionHandle[DeviceHelper.DisconnectOutline(34609)] = 208;
            captionHandle[DeviceHelper.DisconnectOutline(34677)] = 209;
            captionHandle[DeviceHelper.DisconnectOutline(34622)] = 210;
            captionHandle[DeviceHelper.DisconnectOutline(34635)] = 211;
            captionHandle[DeviceHelper.DisconnectOutline(34690)] = 212;
            captionHandle[DeviceHelper.DisconnectOutline(34658)] = 213;
            captionHandle[DeviceHelper.DisconnectOutline(33691)] = 214;
            captionHandle[DeviceHelper.DisconnectOutline(33511)] = 215;
            captionHandle[DeviceHelper.DisconnectOutline(34771)] = 216;
            captionHandle[DeviceHelper.DisconnectOutline(34716)] = 217;
            captionHandle[DeviceHelper.DisconnectOutline(34729)] = 218;
            captionHandle[DeviceHelper.DisconnectOutline(34752)] = 219;
            captionHandle[DeviceHelper.DisconnectOutline(34784)] = 220;
            captionHandle[DeviceHelper.DisconnectOutline(33736)] = 221;
            // This last assignment gives the highest value, 222. Every stored value therefore lies
            // between 0 and 222, although not every number in that range has a key, because of the
            // overwrites above. Code that uses these values as indexes must allow for positions up
            // to 222.
            captionHandle[DeviceHelper.DisconnectOutline(34797)] = 222;
        }

    }
}
