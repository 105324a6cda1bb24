/*
 * Fills a shared map from strings to integers. Each key comes from CommandResolver.OrderProcess
 * called with an integer argument, and each value is numbered 0 through 222 in the order the
 * entries are written. The single method runs straight through with no branching: it builds a new
 * dictionary, stores it in the static field first, then writes every entry through that field.
 * Each write goes through the indexer, so a key produced more than once keeps only the last value
 * written for it. Any code that looks strings up in this map depends on this method having run
 * before it.
 */
using System;
using System.Collections.Generic;

namespace SeldaZo
{
    partial class ViewQueue : DialogLayout
    {
#pragma warning disable 693
        /// <summary>
        /// Takes no input and returns nothing; its only effect is replacing the static map. Calling
        /// it again throws away the earlier dictionary and its entries. Any reference held
        /// elsewhere to the old instance keeps the old contents and sees none of the new writes.
        /// </summary>
        private static void ConnectMenuItem()
        {
            // The dictionary uses the default string comparer, so lookups are ordinal and
            // case-sensitive: a string that differs from a key only in letter case is not found.
            // The field is assigned before any entry is added, so every write below lands in this
            // new instance.
            variableDisposed = new System.Collections.Generic.Dictionary<string, System.Int32>();
            // Each value equals the zero-based position of its write in this sequence. This first
            // write stores 0, the eleventh stores 0xa (10) and the last stores 0xde (222). The
            // list mixes decimal and hexadecimal literals; that is only notation and makes no
            // difference to the stored int.
            variableDisposed[CommandResolver.OrderProcess(31891)] = 0;
            variableDisposed[CommandResolver.OrderProcess(31902)] = 1;
            variableDisposed[CommandResolver.OrderProcess(31915)] = 2;
            variableDisposed[CommandResolver.OrderProcess(31932)] = 3;
            variableDisposed[CommandResolver.OrderProcess(31953)] = 4;
            variableDisposed[CommandResolver.OrderProcess(31966)] = 5;
            variableDisposed[CommandResolver.OrderProcess(31981)] = 6;
            // The argument 32770 breaks the mostly rising run of arguments around it. The stored
            // value still follows write order (7), so numbering tracks position in the list, not
            // the size of the argument.
            variableDisposed[CommandResolver.OrderProcess(32770)] = 7;
            variableDisposed[CommandResolver.OrderProcess(32021)] = 8;
            variableDisposed[CommandResolver.OrderProcess(32040)] = 9;
            variableDisposed[CommandResolver.OrderProcess(32061)] = 0xa;
            variableDisposed[CommandResolver.OrderProcess(32078)] = 0xb;
            variableDisposed[CommandResolver.OrderProcess(32087)] = 0xc;
            // Argument 32098 is passed again further down with value 140. The indexer overwrites
            // an existing key instead of throwing, as Add would. So if OrderProcess returns the
            // same string for the same argument, this key ends up holding 140 and no key keeps 0xd
            // from this write.
            variableDisposed[CommandResolver.OrderProcess(32098)] = 0xd;
            variableDisposed[CommandResolver.OrderProcess(32111)] = 0xe;
            variableDisposed[CommandResolver.OrderProcess(32124)] = 0xf;
            variableDisposed[CommandResolver.OrderProcess(32135)] = 0x10;
            variableDisposed[CommandResolver.OrderProcess(32144)] = 0x11;
            variableDisposed[CommandResolver.OrderProcess(32151)] = 0x12;
            variableDisposed[CommandResolver.OrderProcess(32158)] = 0x13;
            variableDisposed[CommandResolver.OrderProcess(32169)] = 0x14;
            variableDisposed[CommandResolver.OrderProcess(32178)] = 0x15;
            variableDisposed[CommandResolver.OrderProcess(32187)] = 0x16;
            variableDisposed[CommandResolver.OrderProcess(32194)] = 0x17;
            variableDisposed[CommandResolver.OrderProcess(32205)] = 0x18;
            variableDisposed[CommandResolver.OrderProcess(32216)] = 0x19;
            variableDisposed[CommandResolver.OrderProcess(32225)] = 0x1a;
            variableDisposed[CommandResolver.OrderProcess(32236)] = 0x1b;
            variableDisposed[CommandResolver.OrderProcess(32255)] = 0x1c;
            variableDisposed[CommandResolver.OrderProcess(32264)] = 0x1d;
            variableDisposed[CommandResolver.OrderProcess(32275)] = 0x1e;
            variableDisposed[CommandResolver.OrderProcess(32290)] = 0x1f;
            variableDisposed[CommandResolver.OrderProcess(32307)] = 0x20;
            // From here the arguments mostly rise by 3 at a time, broken by 166 and later 163. The
            // values keep counting up by one regardless of the argument.
            variableDisposed[CommandResolver.OrderProcess(32312)] = 0x21;
            variableDisposed[CommandResolver.OrderProcess(32315)] = 0x22;
            variableDisposed[CommandResolver.OrderProcess(32318)] = 0x23;
            variableDisposed[CommandResolver.OrderProcess(32321)] = 0x24;
            variableDisposed[CommandResolver.OrderProcess(32324)] = 0x25;
            variableDisposed[CommandResolver.OrderProcess(32327)] = 0x26;
            variableDisposed[CommandResolver.OrderProcess(32330)] = 0x27;
            // Argument 166 sits far outside the surrounding range of arguments. Its entry still
            // takes the next number, 40, right after 0x27 (39), so a key's value says nothing
            // about its argument.
            variableDisposed[CommandResolver.OrderProcess(166)] = 40;
            variableDisposed[CommandResolver.OrderProcess(32333)] = 41;
            variableDisposed[CommandResolver.OrderProcess(32336)] = 42;
            variableDisposed[CommandResolver.OrderProcess(32339)] = 43;
            variableDisposed[CommandResolver.OrderProcess(32342)] = 44;
            variableDisposed[CommandResolver.OrderProcess(32345)] = 45;
            variableDisposed[CommandResolver.OrderProcess(32348)] = 46;
            variableDisposed[CommandResolver.OrderProcess(32351)] = 47;
            variableDisposed[CommandResolver.OrderProcess(32354)] = 48;
            variableDisposed[CommandResolver.OrderProcess(32357)] = 0x31;
            variableDisposed[CommandResolver.OrderProcess(32360)] = 50;
            variableDisposed[CommandResolver.OrderProcess(32363)] = 0x33;
            variableDisposed[CommandResolver.OrderProcess(32366)] = 0x34;
            variableDisposed[CommandResolver.OrderProcess(32369)] = 0x35;
            variableDisposed[CommandResolver.OrderProcess(163)] = 0x36;
            variableDisposed[CommandResolver.OrderProcess(32372)] = 0x37;
            variableDisposed[CommandResolver.OrderProcess(32375)] = 0x38;
            variableDisposed[CommandResolver.OrderProcess(32378)] = 0x39;
            variableDisposed[CommandResolver.OrderProcess(32381)] = 0x3a;
            variableDisposed[CommandResolver.OrderProcess(32384)] = 0x3b;
            variableDisposed[CommandResolver.OrderProcess(32407)] = 0x3c;
            variableDisposed[CommandResolver.OrderProcess(32426)] = 0x3d;
            variableDisposed[CommandResolver.OrderProcess(32451)] = 0x3e;
            variableDisposed[CommandResolver.OrderProcess(32474)] = 0x3f;
            // Argument 33192 is out of step with its neighbours, but the value 0x40 (64) still
            // follows directly from this entry's position.
            variableDisposed[CommandResolver.OrderProcess(33192)] = 0x40;
            variableDisposed[CommandResolver.OrderProcess(32514)] = 0x41;
            variableDisposed[CommandResolver.OrderProcess(32517)] = 0x42;
            variableDisposed[CommandResolver.OrderProcess(32520)] = 0x43;
            variableDisposed[CommandResolver.OrderProcess(30634)] = 0x44;
            variableDisposed[CommandResolver.OrderProcess(32523)] = 0x45;
            variableDisposed[CommandResolver.OrderProcess(32526)] = 70;
            variableDisposed[CommandResolver.OrderProcess(31032)] = 0x47;
            variableDisposed[CommandResolver.OrderProcess(32529)] = 0x48;
            variableDisposed[CommandResolver.OrderProcess(32532)] = 0x49;
            variableDisposed[CommandResolver.OrderProcess(32535)] = 0x4a;
            variableDisposed[CommandResolver.OrderProcess(32538)] = 0x4b;
            variableDisposed[CommandResolver.OrderProcess(32541)] = 0x4c;
            variableDisposed[CommandResolver.OrderProcess(32544)] = 0x4d;
            variableDisposed[CommandResolver.OrderProcess(32547)] = 0x4e;
            variableDisposed[CommandResolver.OrderProcess(32550)] = 0x4f;
            variableDisposed[CommandResolver.OrderProcess(32553)] = 80;
            variableDisposed[CommandResolver.OrderProcess(32556)] = 0x51;
            variableDisposed[CommandResolver.OrderProcess(32559)] = 0x52;
            variableDisposed[CommandResolver.OrderProcess(32562)] = 0x53;
            variableDisposed[CommandResolver.OrderProcess(32565)] = 0x54;
            variableDisposed[CommandResolver.OrderProcess(32568)] = 0x55;
            variableDisposed[CommandResolver.OrderProcess(32571)] = 0x56;
            variableDisposed[CommandResolver.OrderProcess(32574)] = 0x57;
            variableDisposed[CommandResolver.OrderProcess(32577)] = 0x58;
            variableDisposed[CommandResolver.OrderProcess(32580)] = 0x59;
            variableDisposed[CommandResolver.OrderProcess(32583)] = 90;
            variableDisposed[CommandResolver.OrderProcess(32586)] = 0x5b;
            variableDisposed[CommandResolver.OrderProcess(32605)] = 0x5c;
            variableDisposed[CommandResolver.OrderProcess(32612)] = 0x5d;
            variableDisposed[CommandResolver.OrderProcess(32633)] = 0x5e;
            // Argument 33004 first appears here with 0x5f and recurs several times below, each
            // time paired with the next number in sequence. Each repeat replaces the previous
            // value under the indexer rule. Provided OrderProcess gives equal strings for equal
            // arguments, this key finishes at 125, the last value written for it. In that case
            // 0x5f, 0x61, 0x6d, 0x6f, 0x70 and 0x75 end up on no key from these writes.
            variableDisposed[CommandResolver.OrderProcess(33004)] = 0x5f;
            // Argument 38978 is the largest passed anywhere in the list; its entry takes 0x60
            // (96), again by position alone.
            variableDisposed[CommandResolver.OrderProcess(38978)] = 0x60;
            // A second write for argument 33004. The 0x5f just stored is replaced by 0x61 whenever
            // both calls yield the same string.
            variableDisposed[CommandResolver.OrderProcess(33004)] = 0x61;
            variableDisposed[CommandResolver.OrderProcess(33017)] = 0x62;
            variableDisposed[CommandResolver.OrderProcess(32725)] = 0x63;
            variableDisposed[CommandResolver.OrderProcess(33046)] = 100;
            variableDisposed[CommandResolver.OrderProcess(33127)] = 0x65;
            variableDisposed[CommandResolver.OrderProcess(32924)] = 0x66;
            variableDisposed[CommandResolver.OrderProcess(32937)] = 0x67;
            variableDisposed[CommandResolver.OrderProcess(33214)] = 0x68;
            variableDisposed[CommandResolver.OrderProcess(33144)] = 0x69;
            variableDisposed[CommandResolver.OrderProcess(34238)] = 0x6a;
            variableDisposed[CommandResolver.OrderProcess(32845)] = 0x6b;
            variableDisposed[CommandResolver.OrderProcess(33446)] = 0x6c;
            // Argument 33004 again; under the same condition this write replaces 0x61 with 0x6d.
            variableDisposed[CommandResolver.OrderProcess(33004)] = 0x6d;
            variableDisposed[CommandResolver.OrderProcess(34351)] = 110;
            variableDisposed[CommandResolver.OrderProcess(33004)] = 0x6f;
            // The two writes in a row for argument 33004 mean 0x6f is replaced at once by 0x70
            // when the strings match.
            variableDisposed[CommandResolver.OrderProcess(33004)] = 0x70;
            variableDisposed[CommandResolver.OrderProcess(32495)] = 0x71;
            // Arguments are not unique to any region of the list. 32000 falls inside the range
            // used near the top, yet its value is 0x72 (114), far from its neighbours there.
            variableDisposed[CommandResolver.OrderProcess(32000)] = 0x72;
            variableDisposed[CommandResolver.OrderProcess(32793)] = 0x73;
            variableDisposed[CommandResolver.OrderProcess(33071)] = 0x74;
            variableDisposed[CommandResolver.OrderProcess(33004)] = 0x75;
            variableDisposed[CommandResolver.OrderProcess(32911)] = 0x76;
            variableDisposed[CommandResolver.OrderProcess(33379)] = 0x77;
            variableDisposed[CommandResolver.OrderProcess(33235)] = 120;
            variableDisposed[CommandResolver.OrderProcess(33599)] = 0x79;
            variableDisposed[CommandResolver.OrderProcess(34703)] = 0x7a;
            variableDisposed[CommandResolver.OrderProcess(32872)] = 0x7b;
            variableDisposed[CommandResolver.OrderProcess(33524)] = 0x7c;
            // The constant expression 124 + 1 equals 125, the same as writing 125. This is the
            // last write for argument 33004, so 125 is the value that key keeps.
            variableDisposed[CommandResolver.OrderProcess(33004)] = (124 + 1);
            variableDisposed[CommandResolver.OrderProcess(34816)] = 126;
            variableDisposed[CommandResolver.OrderProcess(34332)] = 0x7f;
            // Values are literals, not computed from position. Inserting or removing a line
            // therefore renumbers nothing else, and any new entry needs a value chosen by hand.
            // Reusing a number gives two keys the same int.
            variableDisposed[CommandResolver.OrderProcess(32654)] = 0x80;
            variableDisposed[CommandResolver.OrderProcess(32675)] = 129;
            variableDisposed[CommandResolver.OrderProcess(32684)] = 130;
            variableDisposed[CommandResolver.OrderProcess(32753)] = 131;
            variableDisposed[CommandResolver.OrderProcess(32718)] = 132;
            variableDisposed[CommandResolver.OrderProcess(33704)] = 0x85;
            variableDisposed[CommandResolver.OrderProcess(32738)] = 134;
            variableDisposed[CommandResolver.OrderProcess(33289)] = 0x87;
            variableDisposed[CommandResolver.OrderProcess(33880)] = 0x88;
            variableDisposed[CommandResolver.OrderProcess(33397)] = 0x89;
            variableDisposed[CommandResolver.OrderProcess(32818)] = 0x8a;
            variableDisposed[CommandResolver.OrderProcess(33573)] = 0x8b;
            // This is the second write for argument 32098. Under the same condition it replaces
            // the 0xd stored near the top, so that key ends at 140.
            variableDisposed[CommandResolver.OrderProcess(32098)] = 140;
            variableDisposed[CommandResolver.OrderProcess(33797)] = 0x8d;
            variableDisposed[CommandResolver.OrderProcess(33246)] = 0x8e;
            variableDisposed[CommandResolver.OrderProcess(33723)] = 0x8f;
            variableDisposed[CommandResolver.OrderProcess(33640)] = 0x90;
            variableDisposed[CommandResolver.OrderProcess(33774)] = 0x91;
            variableDisposed[CommandResolver.OrderProcess(33853)] = 0x92;
            variableDisposed[CommandResolver.OrderProcess(33203)] = 0x93;
            variableDisposed[CommandResolver.OrderProcess(33594)] = 0x94;
            variableDisposed[CommandResolver.OrderProcess(32985)] = 0x95;
            variableDisposed[CommandResolver.OrderProcess(32956)] = 150;
            variableDisposed[CommandResolver.OrderProcess(33315)] = 0x97;
            variableDisposed[CommandResolver.OrderProcess(33550)] = 0x98;
            variableDisposed[CommandResolver.OrderProcess(33451)] = 0x99;
            variableDisposed[CommandResolver.OrderProcess(33098)] = 0x9a;
            // The constant expression 154 + 1 equals 155, just the next position after 0x9a (154).
            variableDisposed[CommandResolver.OrderProcess(33670)] = (154 + 1);
            variableDisposed[CommandResolver.OrderProcess(33625)] = 0x9c;
            variableDisposed[CommandResolver.OrderProcess(33747)] = 0x9d;
            variableDisposed[CommandResolver.OrderProcess(33167)] = 0x9e;
            variableDisposed[CommandResolver.OrderProcess(33954)] = 0x9f;
            variableDisposed[CommandResolver.OrderProcess(33899)] = 160;
            variableDisposed[CommandResolver.OrderProcess(33912)] = 0xa1;
            variableDisposed[CommandResolver.OrderProcess(33978)] = 0xa2;
            variableDisposed[CommandResolver.OrderProcess(33935)] = 0xa3;
            variableDisposed[CommandResolver.OrderProcess(33967)] = 0xa4;
            variableDisposed[CommandResolver.OrderProcess(33392)] = 0xa5;
            variableDisposed[CommandResolver.OrderProcess(33991)] = 0xa6;
            variableDisposed[CommandResolver.OrderProcess(34063)] = 0xa7;
            variableDisposed[CommandResolver.OrderProcess(34008)] = 0xa8;
            variableDisposed[CommandResolver.OrderProcess(34021)] = 0xa9;
            variableDisposed[CommandResolver.OrderProcess(34044)] = 170;
            variableDisposed[CommandResolver.OrderProcess(34131)] = 0xab;
            variableDisposed[CommandResolver.OrderProcess(34076)] = 0xac;
            variableDisposed[CommandResolver.OrderProcess(34089)] = 0xad;
            variableDisposed[CommandResolver.OrderProcess(34112)] = 0xae;
            // Argument 33618 drops back below its neighbours. Entries in this part of the list are
            // not sorted by argument, so finding a key's value means finding its line, not
            // searching a range.
            variableDisposed[CommandResolver.OrderProcess(33618)] = 0xaf;
            variableDisposed[CommandResolver.OrderProcess(34144)] = 0xb0;
            variableDisposed[CommandResolver.OrderProcess(34212)] = 0xb1;
            variableDisposed[CommandResolver.OrderProcess(34157)] = 0xb2;
            variableDisposed[CommandResolver.OrderProcess(34170)] = 0xb3;
            variableDisposed[CommandResolver.OrderProcess(34225)] = 180;
            variableDisposed[CommandResolver.OrderProcess(34193)] = 0xb5;
            variableDisposed[CommandResolver.OrderProcess(33836)] = 0xb6;
            variableDisposed[CommandResolver.OrderProcess(33433)] = 0xb7;
            variableDisposed[CommandResolver.OrderProcess(34306)] = 0xb8;
            variableDisposed[CommandResolver.OrderProcess(34251)] = 0xb9;
            variableDisposed[CommandResolver.OrderProcess(34264)] = 0xba;
            variableDisposed[CommandResolver.OrderProcess(34287)] = 0xbb;
            variableDisposed[CommandResolver.OrderProcess(34319)] = 0xbc;
            variableDisposed[CommandResolver.OrderProcess(33659)] = 0xbd;
            variableDisposed[CommandResolver.OrderProcess(33529)] = 190;
            variableDisposed[CommandResolver.OrderProcess(34419)] = 0xbf;
            variableDisposed[CommandResolver.OrderProcess(34364)] = 0xc0;
            // The constant expression 192 + 1 equals 193, continuing the count after 0xc0 (192).
            variableDisposed[CommandResolver.OrderProcess(34377)] = (192 + 1);
            variableDisposed[CommandResolver.OrderProcess(34443)] = 0xc2;
            variableDisposed[CommandResolver.OrderProcess(34400)] = 0xc3;
            variableDisposed[CommandResolver.OrderProcess(34432)] = 0xc4;
            variableDisposed[CommandResolver.OrderProcess(33476)] = 0xc5;
            variableDisposed[CommandResolver.OrderProcess(34456)] = 0xc6;
            variableDisposed[CommandResolver.OrderProcess(34528)] = 0xc7;
            variableDisposed[CommandResolver.OrderProcess(34473)] = 0xc8;
            variableDisposed[CommandResolver.OrderProcess(34486)] = 0xc9;
            variableDisposed[CommandResolver.OrderProcess(34509)] = 0xca;
            variableDisposed[CommandResolver.OrderProcess(34596)] = 0xcb;
            variableDisposed[CommandResolver.OrderProcess(34541)] = 0xcc;
            variableDisposed[CommandResolver.OrderProcess(34554)] = 0xcd;
            variableDisposed[CommandResolver.OrderProcess(34577)] = 0xce;
            // Argument 33829 breaks the rising run again, but the value 0xcf (207) still follows
            // write order.
            variableDisposed[CommandResolver.OrderProcess(33829)] = 0xcf;
            variableDisposed[CommandResolver.OrderProcess(34609)] = 0xd0;
            variableDisposed[CommandResolver.OrderProcess(34677)] = 0xd1;
            variableDisposed[CommandResolver.OrderProcess(34622)] = 0xd2;
            variableDisposed[CommandResolver.OrderProcess(34635)] = 0xd3;
            variableDisposed[CommandResolver.OrderProcess(34690)] = 0xd4;
            variableDisposed[CommandResolver.OrderProcess(34658)] = 0xd5;
            variableDisposed[CommandResolver.OrderProcess(33691)] = 0xd6;
            variableDisposed[CommandResolver.OrderProcess(33511)] = 0xd7;
            variableDisposed[CommandResolver.OrderProcess(34771)] = 0xd8;
            variableDisposed[CommandResolver.OrderProcess(34716)] = 0xd9;
            variableDisposed[CommandResolver.OrderProcess(34729)] = 0xda;
            variableDisposed[CommandResolver.OrderProcess(34752)] = 0xdb;
            variableDisposed[CommandResolver.OrderProcess(34784)] = 0xdc;
            variableDisposed[CommandResolver.OrderProcess(33736)] = 0xdd;
            // Final write, value 0xde (222), making 223 writes in all. When the repeated arguments
            // collapse onto shared keys, the dictionary holds fewer than 223 entries. The largest
            // stored value is still 222.
            variableDisposed[CommandResolver.OrderProcess(34797)] = 0xde;
        }
#pragma warning restore
    }

}
