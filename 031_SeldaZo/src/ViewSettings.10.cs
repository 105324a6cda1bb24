/*
 * Builds a lookup table from strings to integer indices 0 through 222 and stores it in the static
 * field handlerMap. Each key is the string ProcessEditor.RebuildConfig returns for a fixed integer
 * argument. Each value is the position of that write in the sequence, not anything derived from
 * the argument. Code that reads handlerMap sees these entries only after this method has run.
 * Entries are written through the indexer, so if a key comes back more than once, the later index
 * replaces the earlier one.
 */
using System;
using System.Collections.Generic;

namespace SeldaZo
{
    internal partial class ViewSettings : SeldaZo.DomainToken
    {
        /// <summary>
        /// Takes no input and returns nothing. Its effects are replacing handlerMap and whatever
        /// RebuildConfig does during its 223 calls. Each call rebuilds the whole table from scratch
        /// and runs RebuildConfig again for every argument, so repeated calls repeat all of that
        /// work.
        /// </summary>
        private static void ConnectMethod()
        {
            // The field gets a fresh, empty dictionary before any entry is written, so entries
            // from an earlier run never carry over. Code that kept a reference to the previous
            // dictionary still sees that old object, not this one. The default equality comparer
            // for String is ordinal and case-sensitive, so two keys that differ only in letter
            // case count as separate entries.
            handlerMap = new Dictionary<String, Int32>();
            // The indexer setter is used instead of Add, so a key that is already present is
            // overwritten rather than causing an exception. If RebuildConfig returns null for an
            // argument, the setter throws ArgumentNullException. The method then stops, and
            // handlerMap is left holding only the entries written before that point, because the
            // new dictionary was assigned first.
            handlerMap[ProcessEditor.RebuildConfig(31891)] = 0;
            handlerMap[ProcessEditor.RebuildConfig(31902)] = 1;
            handlerMap[ProcessEditor.RebuildConfig(31915)] = 2;
            handlerMap[ProcessEditor.RebuildConfig(31932)] = 3;
            handlerMap[ProcessEditor.RebuildConfig(31953)] = 4;
            handlerMap[ProcessEditor.RebuildConfig(31966)] = 5;
            handlerMap[ProcessEditor.RebuildConfig(31981)] = 6;
            // The value comes from the position, not from the argument. The argument 32770 breaks
            // the rising run around it, with 31981 before and 32021 after, yet its key still maps
            // to 7, the next number in the sequence.
            handlerMap[ProcessEditor.RebuildConfig(32770)] = 7;
            handlerMap[ProcessEditor.RebuildConfig(32021)] = 8;
            handlerMap[ProcessEditor.RebuildConfig(32040)] = 9;
            handlerMap[ProcessEditor.RebuildConfig(32061)] = 10;
            handlerMap[ProcessEditor.RebuildConfig(32078)] = 11;
            handlerMap[ProcessEditor.RebuildConfig(32087)] = 12;
            handlerMap[ProcessEditor.RebuildConfig(32098)] = 13;
            handlerMap[ProcessEditor.RebuildConfig(32111)] = 14;
            handlerMap[ProcessEditor.RebuildConfig(32124)] = 15;
            handlerMap[ProcessEditor.RebuildConfig(32135)] = 16;
            handlerMap[ProcessEditor.RebuildConfig(32144)] = 17;
            handlerMap[ProcessEditor.RebuildConfig(32151)] = 18;
            handlerMap[ProcessEditor.RebuildConfig(32158)] = 19;
            handlerMap[ProcessEditor.RebuildConfig(32169)] = 20;
            handlerMap[ProcessEditor.RebuildConfig(32178)] = 21;
            handlerMap[ProcessEditor.RebuildConfig(32187)] = 22;
            handlerMap[ProcessEditor.RebuildConfig(32194)] = 23;
            handlerMap[ProcessEditor.RebuildConfig(32205)] = 24;
            handlerMap[ProcessEditor.RebuildConfig(32216)] = 25;
            handlerMap[ProcessEditor.RebuildConfig(32225)] = 26;
            handlerMap[ProcessEditor.RebuildConfig(32236)] = 27;
            handlerMap[ProcessEditor.RebuildConfig(32255)] = 28;
            handlerMap[ProcessEditor.RebuildConfig(32264)] = 29;
            handlerMap[ProcessEditor.RebuildConfig(32275)] = 30;
            handlerMap[ProcessEditor.RebuildConfig(32290)] = 31;
            handlerMap[ProcessEditor.RebuildConfig(32307)] = 32;
            // From here to value 59, the arguments rise in steps of three, from 32312 to 32384.
            // The values keep rising by one, so the step size between arguments has no effect on
            // the indices assigned.
            handlerMap[ProcessEditor.RebuildConfig(32312)] = 33;
            handlerMap[ProcessEditor.RebuildConfig(32315)] = 34;
            handlerMap[ProcessEditor.RebuildConfig(32318)] = 35;
            handlerMap[ProcessEditor.RebuildConfig(32321)] = 36;
            handlerMap[ProcessEditor.RebuildConfig(32324)] = 37;
            handlerMap[ProcessEditor.RebuildConfig(32327)] = 38;
            handlerMap[ProcessEditor.RebuildConfig(32330)] = 39;
            // The argument 166 is far below its neighbours, as is 163 for value 54 further down.
            // Both still get the next consecutive index, 40 and 54, because only the order of the
            // writes decides the value.
            handlerMap[ProcessEditor.RebuildConfig(166)] = 40;
            handlerMap[ProcessEditor.RebuildConfig(32333)] = 41;
            handlerMap[ProcessEditor.RebuildConfig(32336)] = 42;
            handlerMap[ProcessEditor.RebuildConfig(32339)] = 43;
            handlerMap[ProcessEditor.RebuildConfig(32342)] = 44;
            handlerMap[ProcessEditor.RebuildConfig(32345)] = 45;
            handlerMap[ProcessEditor.RebuildConfig(32348)] = 46;
            handlerMap[ProcessEditor.RebuildConfig(32351)] = 47;
            handlerMap[ProcessEditor.RebuildConfig(32354)] = 48;
            handlerMap[ProcessEditor.RebuildConfig(32357)] = 49;
            handlerMap[ProcessEditor.RebuildConfig(32360)] = 50;
            handlerMap[ProcessEditor.RebuildConfig(32363)] = 51;
            handlerMap[ProcessEditor.RebuildConfig(32366)] = 52;
            handlerMap[ProcessEditor.RebuildConfig(32369)] = 53;
            handlerMap[ProcessEditor.RebuildConfig(163)] = 54;
            handlerMap[ProcessEditor.RebuildConfig(32372)] = 55;
            handlerMap[ProcessEditor.RebuildConfig(32375)] = 56;
            handlerMap[ProcessEditor.RebuildConfig(32378)] = 57;
            handlerMap[ProcessEditor.RebuildConfig(32381)] = 58;
            handlerMap[ProcessEditor.RebuildConfig(32384)] = 59;
            handlerMap[ProcessEditor.RebuildConfig(32407)] = 60;
            handlerMap[ProcessEditor.RebuildConfig(32426)] = 61;
            handlerMap[ProcessEditor.RebuildConfig(32451)] = 62;
            handlerMap[ProcessEditor.RebuildConfig(32474)] = 63;
            handlerMap[ProcessEditor.RebuildConfig(33192)] = 64;
            handlerMap[ProcessEditor.RebuildConfig(32514)] = 65;
            handlerMap[ProcessEditor.RebuildConfig(32517)] = 66;
            handlerMap[ProcessEditor.RebuildConfig(32520)] = 67;
            handlerMap[ProcessEditor.RebuildConfig(30634)] = 68;
            handlerMap[ProcessEditor.RebuildConfig(32523)] = 69;
            handlerMap[ProcessEditor.RebuildConfig(32526)] = 70;
            handlerMap[ProcessEditor.RebuildConfig(31032)] = 71;
            handlerMap[ProcessEditor.RebuildConfig(32529)] = 72;
            handlerMap[ProcessEditor.RebuildConfig(32532)] = 73;
            handlerMap[ProcessEditor.RebuildConfig(32535)] = 74;
            handlerMap[ProcessEditor.RebuildConfig(32538)] = 75;
            handlerMap[ProcessEditor.RebuildConfig(32541)] = 76;
            handlerMap[ProcessEditor.RebuildConfig(32544)] = 77;
            handlerMap[ProcessEditor.RebuildConfig(32547)] = 78;
            handlerMap[ProcessEditor.RebuildConfig(32550)] = 79;
            handlerMap[ProcessEditor.RebuildConfig(32553)] = 80;
            handlerMap[ProcessEditor.RebuildConfig(32556)] = 81;
            handlerMap[ProcessEditor.RebuildConfig(32559)] = 82;
            handlerMap[ProcessEditor.RebuildConfig(32562)] = 83;
            handlerMap[ProcessEditor.RebuildConfig(32565)] = 84;
            handlerMap[ProcessEditor.RebuildConfig(32568)] = 85;
            handlerMap[ProcessEditor.RebuildConfig(32571)] = 86;
            handlerMap[ProcessEditor.RebuildConfig(32574)] = 87;
            handlerMap[ProcessEditor.RebuildConfig(32577)] = 88;
            handlerMap[ProcessEditor.RebuildConfig(32580)] = 89;
            handlerMap[ProcessEditor.RebuildConfig(32583)] = 90;
            handlerMap[ProcessEditor.RebuildConfig(32586)] = 91;
            handlerMap[ProcessEditor.RebuildConfig(32605)] = 92;
            handlerMap[ProcessEditor.RebuildConfig(32612)] = 93;
            handlerMap[ProcessEditor.RebuildConfig(32633)] = 94;
            // The argument 33004 is also used for values 97, 109, 111, 112, 117 and 125. If
            // RebuildConfig returns the same string for the same argument, each of those writes
            // replaces the one before. The key then ends up mapped to 125, and no lookup on that
            // key can return 95, 97, 109, 111, 112 or 117.
            handlerMap[ProcessEditor.RebuildConfig(33004)] = 95;
            handlerMap[ProcessEditor.RebuildConfig(38978)] = 96;
            handlerMap[ProcessEditor.RebuildConfig(33004)] = 97;
            handlerMap[ProcessEditor.RebuildConfig(33017)] = 98;
            handlerMap[ProcessEditor.RebuildConfig(32725)] = 99;
            handlerMap[ProcessEditor.RebuildConfig(33046)] = 100;
            handlerMap[ProcessEditor.RebuildConfig(33127)] = 101;
            handlerMap[ProcessEditor.RebuildConfig(32924)] = 102;
            handlerMap[ProcessEditor.RebuildConfig(32937)] = 103;
            handlerMap[ProcessEditor.RebuildConfig(33214)] = 104;
            handlerMap[ProcessEditor.RebuildConfig(33144)] = 105;
            // From here on, the arguments no longer rise with the values. For the contents of the
            // table, the order of the writes matters only where keys repeat. Lines with distinct
            // keys could be reordered without changing the table, provided each key keeps its
            // value.
            handlerMap[ProcessEditor.RebuildConfig(34238)] = 106;
            handlerMap[ProcessEditor.RebuildConfig(32845)] = 107;
            handlerMap[ProcessEditor.RebuildConfig(33446)] = 108;
            handlerMap[ProcessEditor.RebuildConfig(33004)] = 109;
            handlerMap[ProcessEditor.RebuildConfig(34351)] = 110;
            handlerMap[ProcessEditor.RebuildConfig(33004)] = 111;
            handlerMap[ProcessEditor.RebuildConfig(33004)] = 112;
            handlerMap[ProcessEditor.RebuildConfig(32495)] = 113;
            // The argument 32000 falls among the early arguments, between the ones written for
            // values 6 and 8. Its key still receives 114, since only its place in this sequence
            // counts.
            handlerMap[ProcessEditor.RebuildConfig(32000)] = 114;
            handlerMap[ProcessEditor.RebuildConfig(32793)] = 115;
            handlerMap[ProcessEditor.RebuildConfig(33071)] = 116;
            handlerMap[ProcessEditor.RebuildConfig(33004)] = 117;
            handlerMap[ProcessEditor.RebuildConfig(32911)] = 118;
            handlerMap[ProcessEditor.RebuildConfig(33379)] = 119;
            handlerMap[ProcessEditor.RebuildConfig(33235)] = 120;
            handlerMap[ProcessEditor.RebuildConfig(33599)] = 121;
            handlerMap[ProcessEditor.RebuildConfig(34703)] = 122;
            handlerMap[ProcessEditor.RebuildConfig(32872)] = 123;
            handlerMap[ProcessEditor.RebuildConfig(33524)] = 124;
            handlerMap[ProcessEditor.RebuildConfig(33004)] = 125;
            handlerMap[ProcessEditor.RebuildConfig(34816)] = 126;
            handlerMap[ProcessEditor.RebuildConfig(34332)] = 127;
            handlerMap[ProcessEditor.RebuildConfig(32654)] = 128;
            handlerMap[ProcessEditor.RebuildConfig(32675)] = 129;
            handlerMap[ProcessEditor.RebuildConfig(32684)] = 130;
            handlerMap[ProcessEditor.RebuildConfig(32753)] = 131;
            handlerMap[ProcessEditor.RebuildConfig(32718)] = 132;
            handlerMap[ProcessEditor.RebuildConfig(33704)] = 133;
            handlerMap[ProcessEditor.RebuildConfig(32738)] = 134;
            handlerMap[ProcessEditor.RebuildConfig(33289)] = 135;
            handlerMap[ProcessEditor.RebuildConfig(33880)] = 136;
            handlerMap[ProcessEditor.RebuildConfig(33397)] = 137;
            handlerMap[ProcessEditor.RebuildConfig(32818)] = 138;
            handlerMap[ProcessEditor.RebuildConfig(33573)] = 139;
            // The argument 32098 was already used for value 13. Under the same condition as the
            // repeated 33004 key, this write overwrites the earlier one, so a lookup on that key
            // returns 140 instead of 13.
            handlerMap[ProcessEditor.RebuildConfig(32098)] = 140;
            handlerMap[ProcessEditor.RebuildConfig(33797)] = 141;
            handlerMap[ProcessEditor.RebuildConfig(33246)] = 142;
            handlerMap[ProcessEditor.RebuildConfig(33723)] = 143;
            handlerMap[ProcessEditor.RebuildConfig(33640)] = 144;
            handlerMap[ProcessEditor.RebuildConfig(33774)] = 145;
            handlerMap[ProcessEditor.RebuildConfig(33853)] = 146;
            handlerMap[ProcessEditor.RebuildConfig(33203)] = 147;
            handlerMap[ProcessEditor.RebuildConfig(33594)] = 148;
            handlerMap[ProcessEditor.RebuildConfig(32985)] = 149;
            handlerMap[ProcessEditor.RebuildConfig(32956)] = 150;
            handlerMap[ProcessEditor.RebuildConfig(33315)] = 151;
            handlerMap[ProcessEditor.RebuildConfig(33550)] = 152;
            handlerMap[ProcessEditor.RebuildConfig(33451)] = 153;
            handlerMap[ProcessEditor.RebuildConfig(33098)] = 154;
            handlerMap[ProcessEditor.RebuildConfig(33670)] = 155;
            handlerMap[ProcessEditor.RebuildConfig(33625)] = 156;
            handlerMap[ProcessEditor.RebuildConfig(33747)] = 157;
            handlerMap[ProcessEditor.RebuildConfig(33167)] = 158;
            handlerMap[ProcessEditor.RebuildConfig(33954)] = 159;
            handlerMap[ProcessEditor.RebuildConfig(33899)] = 160;
            handlerMap[ProcessEditor.RebuildConfig(33912)] = 161;
            handlerMap[ProcessEditor.RebuildConfig(33978)] = 162;
            handlerMap[ProcessEditor.RebuildConfig(33935)] = 163;
            handlerMap[ProcessEditor.RebuildConfig(33967)] = 164;
            handlerMap[ProcessEditor.RebuildConfig(33392)] = 165;
            handlerMap[ProcessEditor.RebuildConfig(33991)] = 166;
            handlerMap[ProcessEditor.RebuildConfig(34063)] = 167;
            handlerMap[ProcessEditor.RebuildConfig(34008)] = 168;
            handlerMap[ProcessEditor.RebuildConfig(34021)] = 169;
            handlerMap[ProcessEditor.RebuildConfig(34044)] = 170;
            handlerMap[ProcessEditor.RebuildConfig(34131)] = 171;
            handlerMap[ProcessEditor.RebuildConfig(34076)] = 172;
            handlerMap[ProcessEditor.RebuildConfig(34089)] = 173;
            // Values keep rising by exactly one through to 222, so every integer from 0 to 222 is
            // written as a value once. A value can still be unreachable through lookups if a later
            // write took over its key.
            handlerMap[ProcessEditor.RebuildConfig(34112)] = 174;
            handlerMap[ProcessEditor.RebuildConfig(33618)] = 175;
            handlerMap[ProcessEditor.RebuildConfig(34144)] = 176;
            handlerMap[ProcessEditor.RebuildConfig(34212)] = 177;
            handlerMap[ProcessEditor.RebuildConfig(34157)] = 178;
            handlerMap[ProcessEditor.RebuildConfig(34170)] = 179;
            handlerMap[ProcessEditor.RebuildConfig(34225)] = 180;
            handlerMap[ProcessEditor.RebuildConfig(34193)] = 181;
            handlerMap[ProcessEditor.RebuildConfig(33836)] = 182;
            handlerMap[ProcessEditor.RebuildConfig(33433)] = 183;
            handlerMap[ProcessEditor.RebuildConfig(34306)] = 184;
            handlerMap[ProcessEditor.RebuildConfig(34251)] = 185;
            handlerMap[ProcessEditor.RebuildConfig(34264)] = 186;
            handlerMap[ProcessEditor.RebuildConfig(34287)] = 187;
            handlerMap[ProcessEditor.RebuildConfig(34319)] = 188;
            handlerMap[ProcessEditor.RebuildConfig(33659)] = 189;
            handlerMap[ProcessEditor.RebuildConfig(33529)] = 190;
            handlerMap[ProcessEditor.RebuildConfig(34419)] = 191;
            handlerMap[ProcessEditor.RebuildConfig(34364)] = 192;
            handlerMap[ProcessEditor.RebuildConfig(34377)] = 193;
            handlerMap[ProcessEditor.RebuildConfig(34443)] = 194;
            handlerMap[ProcessEditor.RebuildConfig(34400)] = 195;
            handlerMap[ProcessEditor.RebuildConfig(34432)] = 196;
            handlerMap[ProcessEditor.RebuildConfig(33476)] = 197;
            handlerMap[ProcessEditor.RebuildConfig(34456)] = 198;
            handlerMap[ProcessEditor.RebuildConfig(34528)] = 199;
            handlerMap[ProcessEditor.RebuildConfig(34473)] = 200;
            handlerMap[ProcessEditor.RebuildConfig(34486)] = 201;
            handlerMap[ProcessEditor.RebuildConfig(34509)] = 202;
            handlerMap[ProcessEditor.RebuildConfig(34596)] = 203;
            handlerMap[ProcessEditor.RebuildConfig(34541)] = 204;
            handlerMap[ProcessEditor.RebuildConfig(34554)] = 205;
            handlerMap[ProcessEditor.RebuildConfig(34577)] = 206;
            handlerMap[ProcessEditor.RebuildConfig(33829)] = 207;
            handlerMap[ProcessEditor.RebuildConfig(34609)] = 208;
            handlerMap[ProcessEditor.RebuildConfig(34677)] = 209;
            // This is the last write, and 222 is the highest index. With 223 writes, the table
            // holds at most 223 keys, and fewer when any keys repeat. A string that none of these
            // calls produced is absent: the dictionary's indexer getter throws
            // KeyNotFoundException for it, while TryGetValue returns false, which keeps an absent
            // key distinct from a genuine index 0.
            handlerMap[ProcessEditor.RebuildConfig(34622)] = 210;
            handlerMap[ProcessEditor.RebuildConfig(34635)] = 211;
            handlerMap[ProcessEditor.RebuildConfig(34690)] = 212;
            handlerMap[ProcessEditor.RebuildConfig(34658)] = 213;
            handlerMap[ProcessEditor.RebuildConfig(33691)] = 214;
            handlerMap[ProcessEditor.RebuildConfig(33511)] = 215;
            handlerMap[ProcessEditor.RebuildConfig(34771)] = 216;
            handlerMap[ProcessEditor.RebuildConfig(34716)] = 217;
            handlerMap[ProcessEditor.RebuildConfig(34729)] = 218;
            handlerMap[ProcessEditor.RebuildConfig(34752)] = 219;
            handlerMap[ProcessEditor.RebuildConfig(34784)] = 220;
            handlerMap[ProcessEditor.RebuildConfig(33736)] = 221;
            handlerMap[ProcessEditor.RebuildConfig(34797)] = 222;
        }
    }
}
